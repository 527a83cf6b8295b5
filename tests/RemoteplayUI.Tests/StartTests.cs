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
        public bool IsEnabledLaunch() => StartUp.isEnabledLaunch();

        public void DisposeLaunchInfo() => StartUp.disposeLaunchInfo();
    }

    public class StartTests
    {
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
            AppDomain other = AppDomain.CreateDomain("second", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                SecondLaunch second = (SecondLaunch)other.CreateInstanceAndUnwrap(
                    typeof(SecondLaunch).Assembly.FullName, typeof(SecondLaunch).FullName);
                Assert.True(StartUp.isEnabledLaunch());
                Assert.False(OnOwnThread(() => second.IsEnabledLaunch()));
                StartUp.disposeLaunchInfo();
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
            Engine.UiWindow = IntPtr.Zero;
            // The pages host WPF views, which Mono cannot load; the window stays up without them.
            ThreadExceptionEventHandler pagesFail = (sender, e) => { };
            System.Windows.Forms.Application.ThreadException += pagesFail;
            StartUp.StartRemotePlayUI(0x1234);
            for (int i = 0; i < 200 && Engine.UiWindow == IntPtr.Zero; i++)
            {
                Thread.Sleep(100);
            }
            Assert.NotEqual(IntPtr.Zero, Engine.UiWindow);
            Assert.True(Engine.Initialised);
            Assert.False(Engine.Finalised.WaitOne(0));

            const int WM_CLOSE = 0x0010;
            Engine.Post(WM_CLOSE, 0, 0);
            Assert.True(Engine.Finalised.WaitOne(20000), "closing the main window did not finalise the engine");
            Assert.False(Engine.Initialised);
            System.Windows.Forms.Application.ThreadException -= pagesFail;
        }
    }
}
