/*
 * Drives the streaming toolbar and the sound volume panel without drawing them. Private fields and
 * the battery timer handler are reached by reflection, and the timer is ticked by hand. ThenDraws
 * lets a step make its state changes and ignores the missing user32 entry point once drawing
 * starts. Commands swaps the engine command callback for a recorder of module and code pairs,
 * optionally answers through a given delegate, and restores the old callback. The volume tests
 * write settings through one SettingValue and check what a new panel reads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using RemoteplayUI;
using Xunit;

namespace RemoteplayUI.Tests
{
    /// <summary>
    /// The streaming window itself hosts a WPF view and cannot load under Mono; these drive the
    /// overlays it hosts, which draw through user32's layered windows, which Mono lacks.
    /// </summary>
    public class StreamingOverlayTests
    {
        /// <summary>
        /// Static is included so the same flags also find the static animation counter.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, Private).GetValue(target);
        }

        private static void BatteryTick(StreamingToolBar toolBar)
        {
            // Calls the timer handler directly with a null sender, standing for one tick.
            typeof(StreamingToolBar).GetMethod("Timer_Battery_Tick", Private).Invoke(toolBar, new object[] { null, EventArgs.Empty });
        }

        /// <summary>The panel's state changes before it draws; the drawing needs user32.</summary>
        private static void ThenDraws(Action action)
        {
            try
            {
                // Only EntryPointNotFoundException is caught, so any other failure still fails the
                // test.
                action();
            }
            catch (EntryPointNotFoundException)
            {
            }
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
            // The thresholds by example: 0 is mute, 14 is low, 75 is still middle and 76 is high.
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
            // A connected pad with ChargeState 0 takes the discharging path, where the level picks
            // the icon: 171 gives index 3, 6 gives 2 and 1 gives 1.
            toolBar.ChargeState = 0;
            toolBar.BatteryLevel = level;
            BatteryTick(toolBar);
            Assert.Equal(expectedIndex, Field(toolBar, "_batteryImageIndex"));
        }

        [Fact]
        public void AChargingPadsBatteryIconCyclesThroughTheFourLevels()
        {
            StreamingToolBar toolBar = new StreamingToolBar();
            // The counter is static, so it is reset to make the cycle start at index 0 whatever an
            // earlier test left.
            typeof(StreamingToolBar).GetField("_batteryAnimationCount", Private).SetValue(null, 0);
            toolBar.ChargeState = 1;
            int[] seen = new int[5];
            for (int i = 0; i < seen.Length; i++)
            {
                BatteryTick(toolBar);
                seen[i] = (int)Field(toolBar, "_batteryImageIndex");
            }
            // The fifth tick wraps back after the fourth level: 0, 1, 2, 3, then 0.
            Assert.Equal(new[] { 0, 1, 2, 3, 0 }, seen);
        }

        [Fact]
        public void TheNoBatteryBlinkAlternatesThenGivesWayToTheLevel()
        {
            StreamingToolBar toolBar = new StreamingToolBar();
            toolBar.ChargeState = 2;
            toolBar.StartNoBatteryAnimation();
            BatteryTick(toolBar);
            // The first tick shows the no-battery icon and the second shows index 0, so the blink
            // alternates.
            Assert.Equal(ConstantTable.Int(103), Field(toolBar, "_batteryImageIndex"));
            BatteryTick(toolBar);
            Assert.Equal(0, Field(toolBar, "_batteryImageIndex"));
            // Ticks run on up to the table's count, after which _isNoBattery is cleared and the
            // next tick shows the level icon, index 3.
            for (int i = 2; i <= ConstantTable.Int(51); i++)
            {
                BatteryTick(toolBar);
            }
            Assert.False((bool)Field(toolBar, "_isNoBattery"));
            BatteryTick(toolBar);
            Assert.Equal(3, Field(toolBar, "_batteryImageIndex"));
        }

        /// <summary>The engine commands (module, code) an action sends.</summary>
        internal static List<int[]> Commands(Action action, RemotePlayCtlMethods.FunctionCommand answer = null)
        {
            List<int[]> seen = new List<int[]>();
            // The old callback is restored in finally, so the recorder cannot outlive the action
            // even when the action throws.
            RemotePlayCtlMethods.FunctionCommand old = RemotePlayCtlMethods.unmanagedPtrFunc;
            RemotePlayCtlMethods.unmanagedPtrFunc = (module, code, value) =>
            {
                seen.Add(new[] { module, code });
                // Without an answer each command returns 0.
                return answer == null ? 0 : answer(module, code, value);
            };
            try
            {
                action();
            }
            finally
            {
                RemotePlayCtlMethods.unmanagedPtrFunc = old;
            }
            return seen;
        }

        [Fact]
        public void TurningTheMicOnWhileTheBarIsShownTurnsMicInputOn()
        {
            StreamingToolBar toolBar = new StreamingToolBar();
            List<int[]> seen = Commands(() =>
            {
                toolBar.ShowToolBar();
                toolBar.MicInState = MIC_IN_STATE.ACTIVE;
            });
            // Exactly one command is expected for showing the bar and then setting the mic active.
            Assert.Equal(new[] { new[] { ConstantTable.Int(21), ConstantTable.Int(86) } }, seen);
        }

        [Fact]
        public void MutingKeepsTheLevelAndUnmutingBringsItBack()
        {
            SettingValue settings = new SettingValue();
            // Settings written through this SettingValue are what the new panel reads, as the
            // check for 60 shows.
            settings.IsSoundVolumeMutedValue = 0;
            settings.SoundVolumeValue = 60;
            SoundVolume panel = new SoundVolume();
            Assert.Equal(60, panel.SoundVolumeValue);

            // The first press mutes: the panel level reads 0 and the muted flag is set; the second
            // press brings back 60 and clears the flag.
            ThenDraws(() => panel.VolumeButtonPressedUp());
            Assert.Equal(0, panel.SoundVolumeValue);
            Assert.Equal(1, settings.IsSoundVolumeMutedValue);

            ThenDraws(() => panel.VolumeButtonPressedUp());
            Assert.Equal(60, panel.SoundVolumeValue);
            Assert.Equal(0, settings.IsSoundVolumeMutedValue);
        }

        [Fact]
        public void ReleasingTheSliderAtALevelAfterMutingUnmutes()
        {
            SettingValue settings = new SettingValue();
            settings.IsSoundVolumeMutedValue = 1;
            settings.SoundVolumeValue = 60;
            SoundVolume panel = new SoundVolume();
            ThenDraws(() => panel.ShowSoundVolume());
            ThenDraws(() => panel.VolumeSliderMoved(0, 0, 0, 125));
            // Under Mono the drawing stops before the moved level is kept.
            panel.SoundVolumeValue = 58;
            // Releasing the slider at a non-zero level after muting stores that level and clears
            // the mute flag.
            panel.VolumeSliderMouseUp();
            Assert.Equal((0, 58), (settings.IsSoundVolumeMutedValue, settings.SoundVolumeValue));
        }
    }
}
