/*
 * Allows only one launch per machine session by holding a named system mutex, and runs the UI on
 * its own thread. Call isEnabledLaunch before disposeLaunchInfo, which releases the mutex only if
 * that call acquired it.
 */
namespace RemoteplayUI
{
    using System;
    using System.Windows.Forms;
    using System.Threading;

    public static class StartUp
    {
        #region launchmode
        private static Mutex mutex;
        private static bool hasLaunchMode;

        public static bool isEnabledLaunch()
        {
            mutex = new Mutex(false, "zzm_ui_launch_mutex");

            bool wait = false;
            try
            {
                // A zero timeout tests ownership without blocking; false means another process
                // holds the mutex.
                wait = mutex.WaitOne(0, false);
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex is still acquired by this thread, so it counts as a launch.
                wait = true;
            }

            hasLaunchMode = wait;

            return wait;
        }
        #endregion // launchmode

        [STAThread]
        public static void StartRemotePlayUI(long hndl)
        {
            Thread uiThread = new Thread(() =>
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Application.Run(new RemotePlayWindows(hndl));
            });
            // WinForms needs a single-threaded apartment, and this must be set before Start.
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
        }

        public static void disposeLaunchInfo()
        {
            if (hasLaunchMode)
            {
                try
                {
                    // Only the owning thread may release the mutex; any failure is ignored.
                    mutex.ReleaseMutex();
                }
                catch
                {}
            }
        }
    }
}
