using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace RemoteplayUI.Tests
{
    /// <summary>
    /// The settings store's rules, on the registry key SettingValue keeps; every test puts the key's
    /// values and the store back as they were. The key itself stays, as the store keeps it open.
    /// </summary>
    public class SettingValueTests : IDisposable
    {
        private const string KeyPath = @"SOFTWARE\Microsoft\GameCanvas";
        private readonly RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
            Environment.Is64BitProcess ? RegistryView.Registry32 : RegistryView.Registry64);
        private readonly Dictionary<string, object> saved = new Dictionary<string, object>();
        private readonly bool signedIn = SettingValue.IsSignIn;
        private readonly RegistryKey key;

        public SettingValueTests()
        {
            key = baseKey.CreateSubKey(KeyPath);
            foreach (string name in key.GetValueNames())
            {
                saved[name] = key.GetValue(name);
            }
            new SettingValue().InitSettingValue();
        }

        private void RestoreKey()
        {
            foreach (string name in key.GetValueNames().Where(n => !saved.ContainsKey(n)))
            {
                key.DeleteValue(name);
            }
            foreach (KeyValuePair<string, object> value in saved)
            {
                key.SetValue(value.Key, value.Value);
            }
        }

        public void Dispose()
        {
            RestoreKey();
            new SettingValue().InitSettingValue();
            RestoreKey();
            SettingValue.IsSignIn = signedIn;
            // The key is not closed: under Mono, closing it also ends the store's own handle. Nor is it
            // deleted: the store would go on writing to a deleted key.
        }

        private static (int, int, int) Quality(SettingValue setting)
        {
            return (setting.ResolutionValue, setting.FramerateValue, setting.EnableHdrValue);
        }

        private (int, int, int) Stored()
        {
            return ((int)key.GetValue("ResolutionValue"), (int)key.GetValue("FramerateValue"), (int)key.GetValue("EnableHdrValue"));
        }

        [Theory]
        [InlineData(0, 0, 2000, 0)]
        [InlineData(1, 1, 6000, 1)]
        [InlineData(2, 2, 10000, 2)]
        [InlineData(3, 5, 15000, 2)]
        public void BandwidthAndFrameRateFollowTheChosenLevels(int resolution, int framerate, int bandwidth, int fps)
        {
            SettingValue setting = new SettingValue();
            setting.ResolutionValue = resolution;
            setting.FramerateValue = framerate;
            Assert.Equal((bandwidth, fps), (setting.BandWidthValue, setting.FpsValue));
        }

        [Fact]
        public void WriteSettingCommitsTheWorkingCopyAndCancelSettingDropsIt()
        {
            SettingValue setting = new SettingValue();
            setting.ResolutionValue = 2;
            setting.FramerateValue = 0;
            setting.EnableHdrValue = 0;
            setting.WriteSetting();

            setting.ResolutionValue = 1;
            setting.FramerateValue = 1;
            setting.EnableHdrValue = 1;
            setting.CancelSetting();
            Assert.Equal((2, 0, 0), Quality(setting));
            Assert.Equal((2, 0, 0), Stored());

            setting.ResolutionValue = 1;
            setting.FramerateValue = 1;
            setting.EnableHdrValue = 1;
            setting.WriteSetting();
            Assert.Equal((1, 1, 1), Quality(new SettingValue()));
            Assert.Equal((1, 1, 1), Stored());
        }

        [Theory]
        [InlineData(1, 1, 6000)]
        [InlineData(3, 2, 10000)]
        public void CommittedQualityIsReadBackAfterARestart(int written, int readBack, int bandwidth)
        {
            SettingValue setting = new SettingValue();
            setting.ResolutionValue = written;
            setting.FramerateValue = 1;
            setting.EnableHdrValue = 1;
            setting.WriteSetting();

            setting.InitSettingValue();
            Assert.Equal((readBack, 1, 1), Quality(setting));
            Assert.Equal((bandwidth, 1), (setting.BandWidthValue, setting.FpsValue));
        }

        [Theory]
        [InlineData(SettingValue._FULLDATA_, SettingValue._FULLDATA_)]
        [InlineData(SettingValue.SETTING_VALUE_DATA_COLLECT_DISPLAYED_2, SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE)]
        [InlineData(null, SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE)]
        public void LoaderKeepsOnlyTheTwoDataCollectionChoices(int? stored, int loaded)
        {
            SettingValue setting = new SettingValue();
            if (stored.HasValue)
            {
                setting.DataCollectionValue = stored.Value;
            }
            else
            {
                key.DeleteValue("DataCollectionValue");
            }

            setting.InitSettingValue();
            Assert.Equal(loaded, setting.DataCollectionValue);
            Assert.Equal(loaded, (int)key.GetValue("DataCollectionValue"));
        }
    }

    public class DataCollectDetailTests
    {
        [Fact]
        public void OpensWithTheDataCollectionTextReadOnly()
        {
            ResourceManager strings = new ResourceManager("RemoteplayUI.Properties.RpUIres", typeof(DataCollectDetail).Assembly);
            using (DataCollectDetail detail = new DataCollectDetail())
            {
                detail.Show();
                Application.DoEvents();
                RichTextBox text = detail.Controls.OfType<RichTextBox>().Single();
                Assert.True(text.ReadOnly);
                Assert.True(text.ForeColor.GetBrightness() - text.BackColor.GetBrightness() > 0.5f);
                Assert.Equal(strings.GetString("learn_more_svg_title_close"), detail.Text);
                string[] lines = text.Text.Replace("\r\n", "\n").Split('\n');
                Assert.Equal(new[] { strings.GetString("data_collect_title"), strings.GetString("data_collect_about_heading") },
                    lines.Take(2).ToArray());
                Assert.Contains(strings.GetString("data_collect_about_body").Replace("\r\n", "\n"), text.Text.Replace("\r\n", "\n"));
                detail.Close();
            }
        }
    }
}
