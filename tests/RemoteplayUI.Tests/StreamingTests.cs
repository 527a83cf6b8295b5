using System;
using System.Reflection;
using System.Windows.Forms;
using RemoteplayUI;
using RemoteplayUI.page;
using Xunit;

namespace RemoteplayUI.Tests
{
    /// <summary>
    /// The streaming window itself hosts a WPF view and cannot load under Mono; these drive the
    /// parts it hosts. The overlays draw through user32's layered windows, which Mono lacks.
    /// </summary>
    public class StreamingTests
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, Private).GetValue(target);
        }

        private static void BatteryTick(StreamingToolBar toolBar)
        {
            typeof(StreamingToolBar).GetMethod("Timer_Battery_Tick", Private).Invoke(toolBar, new object[] { null, EventArgs.Empty });
        }

        /// <summary>The panel's state changes before it draws; the drawing needs user32.</summary>
        private static void ThenDraws(Action action)
        {
            try
            {
                action();
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        private static Message Callback(uint code)
        {
            return Message.Create(IntPtr.Zero, Form2.COMMON_STREAMING_CALL_BACK, (IntPtr)code, IntPtr.Zero);
        }

        [Fact]
        public void TheEndOfTheSessionIsReportedAsEndedSuccessfully()
        {
            Streaming page = new Streaming();
            STREAMING_RESULT? seen = null;
            page.StreamingEvent += (s, e) => seen = e.result;
            Message m = Callback((uint)STREAMING_RESULT.END_SUCCESSFULLY);
            page.LocalWndProc(ref m);
            Assert.Equal(STREAMING_RESULT.END_SUCCESSFULLY, seen);
        }

        [Fact]
        public void ThePageReadsOnlyTheStreamingCallbackNotTheEngineNotify()
        {
            Streaming page = new Streaming();
            bool raised = false;
            page.StreamingEvent += (s, e) => raised = true;
            const int WM_REMOTEPLAY_NOTIFY = 1095;
            Message m = Message.Create(IntPtr.Zero, WM_REMOTEPLAY_NOTIFY, (IntPtr)STREAMING_RESULT.END_SUCCESSFULLY, IntPtr.Zero);
            page.LocalWndProc(ref m);
            Assert.False(raised);
        }

        [Theory]
        [InlineData(0, SOUND_VOLUME_STATE.MUTE)]
        [InlineData(14, SOUND_VOLUME_STATE.SOUND_LOW)]
        [InlineData(75, SOUND_VOLUME_STATE.SOUND_MIDDLE)]
        [InlineData(76, SOUND_VOLUME_STATE.SOUND_HI)]
        public void TheToolBarsVolumeIconFollowsTheLevel(int volume, SOUND_VOLUME_STATE expected)
        {
            StreamingToolBar toolBar = new StreamingToolBar();
            toolBar.SoundVolume = volume;
            Assert.Equal(expected, Field(toolBar, "_SoundVolumeState"));
        }

        [Theory]
        [InlineData(171, 3)]
        [InlineData(6, 2)]
        [InlineData(1, 1)]
        public void ADischargingPadsBatteryIconFollowsItsLevel(int level, int expectedIndex)
        {
            StreamingToolBar toolBar = new StreamingToolBar();
            toolBar.BatteryConnected = true;
            toolBar.ChargeState = 0;
            toolBar.BatteryLevel = level;
            BatteryTick(toolBar);
            Assert.Equal(expectedIndex, Field(toolBar, "_batteryImageIndex"));
        }

        [Fact]
        public void AChargingPadsBatteryIconCyclesThroughTheFourLevels()
        {
            StreamingToolBar toolBar = new StreamingToolBar();
            typeof(StreamingToolBar).GetField("_batteryAnimationCount", Private).SetValue(null, 0);
            toolBar.ChargeState = 1;
            int[] seen = new int[5];
            for (int i = 0; i < seen.Length; i++)
            {
                BatteryTick(toolBar);
                seen[i] = (int)Field(toolBar, "_batteryImageIndex");
            }
            Assert.Equal(new[] { 0, 1, 2, 3, 0 }, seen);
        }

        [Fact]
        public void TheNoBatteryBlinkAlternatesThenGivesWayToTheLevel()
        {
            StreamingToolBar toolBar = new StreamingToolBar();
            toolBar.ChargeState = 2;
            toolBar.StartNoBatteryAnimation();
            BatteryTick(toolBar);
            Assert.Equal(ConstantTable.Int(103), Field(toolBar, "_batteryImageIndex"));
            BatteryTick(toolBar);
            Assert.Equal(0, Field(toolBar, "_batteryImageIndex"));
            for (int i = 2; i <= ConstantTable.Int(51); i++)
            {
                BatteryTick(toolBar);
            }
            Assert.False((bool)Field(toolBar, "_isNoBattery"));
            BatteryTick(toolBar);
            Assert.Equal(3, Field(toolBar, "_batteryImageIndex"));
        }

        [Fact]
        public void MutingKeepsTheLevelAndUnmutingBringsItBack()
        {
            SettingValue settings = new SettingValue();
            settings.IsSoundVolumeMutedValue = 0;
            settings.SoundVolumeValue = 60;
            SoundVolume panel = new SoundVolume();
            Assert.Equal(60, panel.SoundVolumeValue);

            ThenDraws(() => panel.VolumeButtonPressedUp());
            Assert.Equal(0, panel.SoundVolumeValue);
            Assert.Equal(1, settings.IsSoundVolumeMutedValue);

            ThenDraws(() => panel.VolumeButtonPressedUp());
            Assert.Equal(60, panel.SoundVolumeValue);
            Assert.Equal(0, settings.IsSoundVolumeMutedValue);
        }
    }
}
