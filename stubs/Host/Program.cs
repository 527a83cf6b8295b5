// Stand-in for the native host program that loads RemoteplayUI.dll and holds the streaming
// engine. It does only the host's part: it fills RemotePlayCtlMethods with the stand-in engine
// (Engine.cs), checks the launch lock, hands the UI the handle of a window of its own, hands on
// the keys typed on its console, waits while the UI's window is open, then releases the lock.
namespace RemoteplayHost
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using RemoteplayUI;
    using RemoteplaySignIn;

    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            Engine.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "engine-state.ini"));
            Engine.Install();
            // The stand-in sign-in service; the setting points the UI's sign-in endpoints at it.
            SignInService signIn = new SignInService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "account.ini"));
            Environment.SetEnvironmentVariable("REMOTEPLAYUI_SIGNIN_SERVICE", signIn.Address);
            if (!StartUp.isEnabledLaunch())
            {
                Console.Error.WriteLine("RemoteplayUI is already running.");
                return 1;
            }
            // A real host reports what goes wrong on the UI thread in its log.
            Application.ThreadException += (sender, e) => Console.Error.WriteLine(e.Exception);
            if (Array.IndexOf(args, "--console") >= 0)
            {
                // The engine test console instead of the UI. It hands the engine no window (its
                // skip_native), so the engine answers its commands and reports to nobody.
                using (Remoteplay console = new Remoteplay())
                {
                    Application.Run(console);
                }
                StartUp.disposeLaunchInfo();
                return 0;
            }
            // The host's keyboard hook: what is typed on its console reaches the UI as the engine's
            // notify message with wParam 256 (a key down), a digit in lParam, any other key -1 (cancel).
            Thread keys = new Thread(() =>
            {
                int key;
                while ((key = Console.Read()) >= 0)
                {
                    if (key != '\r' && key != '\n')
                    {
                        Engine.Post(Engine.WM_REMOTEPLAY_NOTIFY, 256, key >= '0' && key <= '9' ? key - '0' : -1);
                    }
                }
            }) { IsBackground = true };
            keys.Start();
            using (Form hostWindow = new Form())
            {
                hostWindow.Text = "RemoteplayHost";
                Engine.HostWindow = hostWindow.Handle;
                StartUp.StartRemotePlayUI(hostWindow.Handle.ToInt64());
                // The UI runs on its own thread; the engine is finalised when its window closes.
                Engine.Finalised.WaitOne();
            }
            StartUp.disposeLaunchInfo();
            return 0;
        }
    }
}
