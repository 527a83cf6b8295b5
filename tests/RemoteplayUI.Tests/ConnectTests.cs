using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using RemoteplayHost;
using Xunit;

namespace RemoteplayUI.Tests
{
    /// <summary>
    /// The connect pages host WPF views, which Mono cannot load; these tests make the engine calls
    /// those pages make and read the answers and events as the pages read them.
    /// </summary>
    public class ConnectTests : IDisposable
    {
        /// <summary>Stands where the main window stands: it receives the engine's events.</summary>
        private class UiWindow : Form
        {
            public readonly List<string> Seen = new List<string>();

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == Engine.WM_REMOTEPLAY_NOTIFY)
                {
                    Seen.Add((int)m.WParam + ":" + (int)m.LParam);
                }
                base.WndProc(ref m);
            }
        }

        private readonly UiWindow window = new UiWindow();

        public ConnectTests()
        {
            Engine.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "engine-state.ini"));
            Engine.Install();
            Engine.UiWindow = window.Handle;
            // Signed in with the account the registered consoles belong to.
            RemotePlayCtlMethods.setaccountidPtr(Engine.KnownAccountId);
        }

        public void Dispose()
        {
            window.Dispose();
        }

        /// <summary>The events delivered since the last call, as "wParam:lParam".</summary>
        private string Events()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            string seen = string.Join(" ", window.Seen);
            window.Seen.Clear();
            return seen;
        }

        private static int ReadInt(int module, int code)
        {
            IntPtr ptr = Marshal.AllocCoTaskMem(4);
            RemotePlayCtlMethods.unmanagedPtr(module, code, ptr);
            int value = Marshal.ReadInt32(ptr);
            Marshal.FreeCoTaskMem(ptr);
            return value;
        }

        private static void SendPasscode(params int[] digits)
        {
            IntPtr ptr = Marshal.AllocCoTaskMem(16);
            Marshal.Copy(digits, 0, ptr, 4);
            RemotePlayCtlMethods.inputpassPtr(ptr);
            Marshal.FreeCoTaskMem(ptr);
        }

        private static void SendRegistrationCode(string code)
        {
            IntPtr ptr = Marshal.StringToHGlobalUni(code);
            RemotePlayCtlMethods.unmanagedPtr(21, 23, ptr);
            Marshal.FreeHGlobal(ptr);
        }

        [Fact]
        public void TheSearchFindsTheTargetAndAsksForThePasscodeWhichStartsTheStreamOnlyWhenItMatches()
        {
            RemotePlayCtlMethods.clistartPtr();
            // Found, connecting, passcode required: the connecting page's 3, 13 and 6.
            Assert.Equal("3:0 13:0 6:0", Events());

            SendPasscode(1, 2, 3, 5);
            // The passcode page's own answer: 1 with 0 shows the error text.
            Assert.Equal("1:0", Events());

            SendPasscode(1, 2, 3, 4);
            // Accepted, then the bandwidth check and the stream for the connecting page.
            Assert.Equal("1:1 8:0 9:0", Events());
        }

        [Fact]
        public void ARegistrationCodeRegistersTheConsoleOnlyWhenItIsTheCodeTheConsoleShows()
        {
            RemotePlayCtlMethods.setSelectedDeviceListIndexPtr(1);
            SendRegistrationCode(new string('0', 54));
            Assert.Equal("0:0", Events());
            Assert.Equal(NativeDefine.RP_RESULT_AUTH_ERROR, ReadInt((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_GET_CONNECT_RESULT));

            SendRegistrationCode(Engine.RegistrationCode.ToUpperInvariant());
            Assert.Equal("5:0 3:0 13:0 6:0", Events());

            // The device list, read as DeviceList reads it, now shows the console as registered.
            int size = Marshal.SizeOf<DeviceList.DeviceInfo>();
            IntPtr buffer = Marshal.AllocHGlobal(size * 2);
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_HOME, NativeDefine.HOME_GET_DEVICE_LIST,
                new DeviceListRequest { aod = IntPtr.Zero, aoe = 2, aof = buffer });
            DeviceList.DeviceInfo study = Marshal.PtrToStructure<DeviceList.DeviceInfo>(new IntPtr(buffer.ToInt64() + size));
            Marshal.FreeHGlobal(buffer);
            Assert.Equal(1u, study.index);
            Assert.True(study.isRegisteredDeviceData);
            Assert.Equal(Engine.Consoles[1].Name, study.deviceNameStr);
        }

        [Fact]
        public void AnAccountAtItsLimitGetsTheDeviceCountToChooseTheDeviceToReplace()
        {
            Engine.Slots = 0;
            Assert.Equal(0, ReadInt((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_IS_AVAILABLE_ACCOUNT_ID));

            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_SET_REGISTER_STATE,
                new RegisterStateInfo { State = 6, Reserved = 0 });
            Assert.Equal(NativeDefine.WMMESSAGE_SEARCH_FINISH_RESULT + ":" + Engine.Consoles.Count, Events());
        }

        [Fact]
        public void AConsoleThatFailsWithAnEngineErrorGivesThatErrorToTheErrorDialog()
        {
            string ini = Path.GetTempFileName();
            File.WriteAllText(ini, "[console]\nname = Den\nkind = 1\nregistered = 1\nerror = 80001013\n[target]\nindex = 0\n");
            Engine.Load(ini);
            File.Delete(ini);

            RemotePlayCtlMethods.clistartPtr();
            Assert.Equal("0:0", Events());
            // Not one of the results the connecting page handles itself, so it opens the error dialog,
            // which reads the last error.
            Assert.Equal(unchecked((int)0x80001013), ReadInt((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_GET_CONNECT_RESULT));
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf<ErrorInfo>());
            RemotePlayCtlMethods.unmanagedPtr(NativeDefine.PARAM_GROUP_UI, NativeDefine.PARAM_LAST_ERROR, ptr);
            ErrorInfo error = Marshal.PtrToStructure<ErrorInfo>(ptr);
            Marshal.FreeHGlobal(ptr);
            Assert.Equal(0x80001013u, error.err);
        }
    }
}
