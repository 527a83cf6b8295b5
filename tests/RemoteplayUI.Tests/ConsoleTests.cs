using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using RemoteplayHost;
using Xunit;

namespace RemoteplayUI.Tests
{
    /// <summary>The engine test console, driven through its controls as a user drives it.</summary>
    public class ConsoleTests
    {
        [Fact]
        public void StartingASessionSendsModeFrameRateAndBitrateThenTheSessionTextAndStoresThem()
        {
            Engine.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "engine-state.ini"));
            Engine.Install();
            List<string> sent = new List<string>();
            RemotePlayCtlMethods.FunctionCommand engine = RemotePlayCtlMethods.unmanagedPtrFunc;
            RemotePlayCtlMethods.unmanagedPtrFunc = (module, code, value) =>
            {
                sent.Add(module + ":" + code + ":" + (code == 2 ? Marshal.PtrToStringUni(value) : value.ToString()));
                return engine(module, code, value);
            };
            // Mono has no user32, so the console's Load stops at its GetClassName call.
            ThreadExceptionEventHandler noUser32 = (sender, e) => { };
            Application.ThreadException += noUser32;
            bool hadKey = Registry.CurrentUser.OpenSubKey("bgcolor") != null;
            try
            {
                using (Remoteplay console = new Remoteplay())
                {
                    console.Show();
                    Application.DoEvents();
                    console.Controls.Find("default_rendezvous", true)[0].Text = "Living Room";
                    ((ComboBox)console.Controls.Find("config", true)[0]).SelectedIndex = 1;
                    console.Controls.Find("input_text1", true)[0].Text = "8000";
                    ((ComboBox)console.Controls.Find("network", true)[0]).SelectedIndex = 1;
                    ((Button)console.Controls.Find("show_start1", true)[0]).PerformClick();
                    Application.DoEvents();

                    Assert.Equal(new[] { "0:3:1", "0:5:1", "0:4:8000", "0:2:Living Room" }, sent.ToArray());
                    using (RegistryKey stored = Registry.CurrentUser.OpenSubKey("bgcolor"))
                    {
                        Assert.Equal("Living Room", stored.GetValue("RKsession"));
                        Assert.Equal(1, stored.GetValue("RKmodeIndex"));
                        Assert.Equal(8000, stored.GetValue("RKbitrate"));
                        Assert.Equal(1, stored.GetValue("RKmicIndex"));
                    }
                }
            }
            finally
            {
                Application.ThreadException -= noUser32;
                RemotePlayCtlMethods.unmanagedPtrFunc = engine;
                if (!hadKey)
                {
                    Registry.CurrentUser.DeleteSubKeyTree("bgcolor", false);
                }
            }
        }

        [Fact]
        public void SessionMessagesBeforeLoadAndWithoutTheStreamingWindowAreHandled()
        {
            // Handle creation sends 129 (WM_NCCREATE) with WParam 0 before Load creates the timer;
            // and skip_native leaves the console without its streaming window.
            List<Exception> thrown = new List<Exception>();
            ThreadExceptionEventHandler record = (sender, e) => thrown.Add(e.Exception);
            Application.ThreadException += record;
            try
            {
                using (Remoteplay console = new Remoteplay())
                {
                    IntPtr handle = console.Handle;
                    foreach (int code in new[] { 0, 11, 12 })
                    {
                        Engine.PostTo(handle, 129, code, 0);
                    }
                    Application.DoEvents();
                    Assert.Empty(thrown);
                }
            }
            finally
            {
                Application.ThreadException -= record;
            }
        }
    }
}
