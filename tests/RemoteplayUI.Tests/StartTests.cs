/*
 * Checks UI startup: the single-launch lock in StartUp and the main window's life with the test
 * Engine. The assembly attribute runs all tests one at a time. A second launch is imitated by a
 * separate AppDomain, whose StartUp statics are its own, and calls into it go through a proxy on a
 * new thread. The window tests start the UI, poll for up to about 20 s for the engine's window
 * handle or the status window, then post WM_CLOSE and wait for Engine.Finalised.
 */
using System;
using System.Threading;
using RemoteplayHost;
using RemoteplayUI;
using Xunit;

// Mono's Windows Forms is not safe with UI on two threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RemoteplayUI.Tests
{
    /// <summary>A second launch, with statics of its own as a second host process has.</summary>
    public class SecondLaunch : MarshalByRefObject
    {
        /// <summary>
        /// Runs inside the other AppDomain, so it reads and changes that domain's StartUp state,
        /// not the test's.
        /// </summary>
        public bool IsEnabledLaunch() => StartUp.isEnabledLaunch();

        public void DisposeLaunchInfo() => StartUp.disposeLaunchInfo();
    }

    public class StartTests
    {
        /// <summary>
        /// Runs f on a new thread, blocks until that thread ends and returns what f produced.
        /// </summary>
        private static T OnOwnThread<T>(Func<T> f)
        {
            T result = default(T);
            Thread t = new Thread(() => result = f());
            t.Start();
            t.Join();
            return result;
        }

        [Fact]
        public void SecondLaunchIsRefusedWhileTheFirstHoldsTheLockAndAdmittedOnceReleased()
        {
            // The same setup information lets the second domain load this test assembly.
            AppDomain other = AppDomain.CreateDomain("second", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                SecondLaunch second = (SecondLaunch)other.CreateInstanceAndUnwrap(
                    typeof(SecondLaunch).Assembly.FullName, typeof(SecondLaunch).FullName);
                // The check in this domain takes the lock, so the other domain is refused until
                // disposeLaunchInfo releases it.
                Assert.True(StartUp.isEnabledLaunch());
                Assert.False(OnOwnThread(() => second.IsEnabledLaunch()));
                StartUp.disposeLaunchInfo();
                // The second domain releases its own hold as well, so no lock is left for later
                // tests.
                Assert.True(OnOwnThread(() => { bool ok = second.IsEnabledLaunch(); second.DisposeLaunchInfo(); return ok; }));
            }
            finally
            {
                AppDomain.Unload(other);
            }
        }

        [Fact]
        public void MainWindowHandsItsHandleToTheEngineAndClosingItFinalisesTheEngine()
        {
            Engine.Install();
            // Zeroed before start so the loop below only ends on the handle this launch hands
            // over.
            Engine.UiWindow = IntPtr.Zero;
            // The pages host WPF views, which Mono cannot load; the window stays up without them.
            ThreadExceptionEventHandler pagesFail = (sender, e) => { };
            System.Windows.Forms.Application.ThreadException += pagesFail;
            StartUp.StartRemotePlayUI(0x1234);
            // Polls up to 200 times at 100 ms, about 20 s, for the handle.
            for (int i = 0; i < 200 && Engine.UiWindow == IntPtr.Zero; i++)
            {
                Thread.Sleep(100);
            }
            Assert.NotEqual(IntPtr.Zero, Engine.UiWindow);
            Assert.True(Engine.Initialised);
            // WaitOne(0) reads the event without blocking: the engine must not be finalised while
            // the window is open.
            Assert.False(Engine.Finalised.WaitOne(0));

            const int WM_CLOSE = 0x0010;
            // Closing the window must finalise the engine within 20 s.
            Engine.Post(WM_CLOSE, 0, 0);
            Assert.True(Engine.Finalised.WaitOne(20000), "closing the main window did not finalise the engine");
            Assert.False(Engine.Initialised);
            System.Windows.Forms.Application.ThreadException -= pagesFail;
        }

        [Fact]
        public void TheStagesOfAConnectAreLoggedInTheDebugStatusWindow()
        {
            // Unlike the previous test, engine state is loaded from engine-state.ini before
            // Install.
            Engine.Load(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "engine-state.ini"));
            Engine.Install();
            Engine.UiWindow = IntPtr.Zero;
            ThreadExceptionEventHandler pagesFail = (sender, e) => { };
            System.Windows.Forms.Application.ThreadException += pagesFail;
            StartUp.StartRemotePlayUI(0x1234);
            ConnectingStatusWindow log = null;
            for (int i = 0; i < 200 && log == null; i++)
            {
                Thread.Sleep(100);
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
                {
                    // Each poll scans all open forms; ?? keeps the first status window found.
                    log = log ?? form as ConnectingStatusWindow;
                }
            }
            Assert.NotNull(log);

            // Signed in with the account the consoles belong to, the connect reaches the console.
            RemotePlayCtlMethods.setaccountidPtr(Engine.KnownAccountId);
            RemotePlayCtlMethods.clistartPtr();
            string text = "";
            for (int i = 0; i < 200 && !text.Contains("Connect Response (8)"); i++)
            {
                Thread.Sleep(100);
                // The text is read through Invoke so that it is fetched on the window's own UI
                // thread.
                text = (string)log.Invoke(new Func<string>(() => log.Controls[0].Text));
            }
            Assert.Contains("Step: Connect Response (8)", text);

            const int WM_CLOSE = 0x0010;
            Engine.Post(WM_CLOSE, 0, 0);
            Assert.True(Engine.Finalised.WaitOne(20000));
            System.Windows.Forms.Application.ThreadException -= pagesFail;
        }
    }
}
