// Stand-in for the native host program that loads RemoteplayUI.dll and holds the streaming
// engine. It does only the host's part: it fills RemotePlayCtlMethods with the stand-in engine
// (Engine.cs), checks the launch lock, hands the UI the handle of a window of its own, waits
// while the UI's window is open, then releases the lock.
namespace RemoteplayHost
{
    using System;
    using System.IO;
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
                // The engine test console instead of the UI; the engine reports to its window.
                using (Remoteplay console = new Remoteplay())
                {
                    Engine.UiWindow = console.Handle;
                    Application.Run(console);
                }
                StartUp.disposeLaunchInfo();
                return 0;
            }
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
