/*
 * Puts the stored video quality choices into the tab's controls and reports each change to the
 * dialog through one event, tagged with which setting changed and carrying its new check state or
 * list index.
 */
using System.Windows;
using System.Windows.Controls;

namespace RemoteplayUI
{
    /// <summary>
    /// The video quality tab: HDR, resolution level and frame rate level. The dialog subscribes
    /// after Init, so the changes that Init itself causes are raised to no one.
    /// </summary>
    public partial class SettingVideoQualityWPF : UserControl
    {
        public event SettingVideoQualityWpfEventHandler SettingVideoQualityWpfEvent;

        public SettingVideoQualityWPF()
        {
            InitializeComponent();
            LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
            DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
        }

        /// <summary>
        /// Labels are set before values; assigning SelectedIndex raises SelectionChanged, so Init
        /// itself reaches the handlers below just as a user edit would.
        /// </summary>
        public void Init(bool hdrEnabled, int resolution, int framerate)
        {
            CheckBoxHdr.Content = RpUIres.SettingHdr;
            ((ComboBoxItem)ComboBoxFramerate.Items[(int)FpsSettingIndex.FPS_SETTING_VARIABLE]).Content = RpUIres.SettingFramerateVariable;
            CheckBoxHdr.IsChecked = hdrEnabled;
            // The indices are used directly as list positions: a resolution of 1 selects the
            // second item.
            ComboBoxResolution.SelectedIndex = resolution;
            ComboBoxFramerate.SelectedIndex = framerate;
        }

        private void CheckBoxHdr_Changed(object sender, RoutedEventArgs e)
        {
            // The null-conditional call skips raising when no handler is attached instead of
            // throwing.
            SettingVideoQualityWpfEvent?.Invoke(sender, new SettingVideoQualityWpfEventArgs
            {
                result = SETTING_VIDEO_QUALITY_WPF_EVENT.EVENT_HDR_SETTING_CHANGED,
                isHdrEnabled = CheckBoxHdr.IsChecked == true,
            });
        }

        private void ComboBoxResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // selectedIndex is -1 when the list has no selection.
            SettingVideoQualityWpfEvent?.Invoke(sender, new SettingVideoQualityWpfEventArgs
            {
                result = SETTING_VIDEO_QUALITY_WPF_EVENT.EVENT_PS4_RESOLUTION_CHANGED,
                selectedIndex = ComboBoxResolution.SelectedIndex,
            });
        }

        private void ComboBoxFramerate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SettingVideoQualityWpfEvent?.Invoke(sender, new SettingVideoQualityWpfEventArgs
            {
                result = SETTING_VIDEO_QUALITY_WPF_EVENT.EVENT_PS4_FRAME_RATE_CHANGED,
                selectedIndex = ComboBoxFramerate.SelectedIndex,
            });
        }
    }
}
