/*
 * Builds the start-up page as a WPF UserControl. Init asks the native control library for the
 * registered device count. When the count is positive, Init reads a RegisteredDeviceInfo record
 * and labels the start button with the device name; otherwise it shows the not-registered view.
 * Each button click becomes a StartUpWpfEventArgs carrying a STARTUP_WPF_EVENT value and is raised
 * through StartUpWpfEvent, so the host decides what happens next. The host also drives the page
 * through public setters for button enablement, the other-connection button's visibility and a
 * dimmer overlay.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using RegisteredDeviceInfo = RemoteplayUI.page.Connecting.RegisteredDeviceInfo;

namespace RemoteplayUI.page
{
    public class StartUpEventArgs : EventArgs {
        public STARTUP_RESULT result;
        public string ip_Value;
    }

    /// <summary>
    /// Payload of StartUpWpfEvent; each click handler below sets result to say which button was
    /// pressed.
    /// </summary>
    public class StartUpWpfEventArgs : EventArgs {
        public STARTUP_WPF_EVENT result;
    }

    /// <summary>
    /// StartUpWpfPage.xaml の相互作用ロジック
    /// </summary>
    public partial class StartUpWPF : UserControl
    {
        /// <summary>
        /// DISCONNECT_DS4 has no explicit value, so it takes 1.
        /// </summary>
        public enum CONNECT_DS4_MODE : uint
        {
            CONNECT_DS4     = 0,    // DS4を接続する
            DISCONNECT_DS4 ,        // DS4を切断する
        }

        /// <summary>
        /// The click handlers call Invoke without a null check, so a handler must be subscribed
        /// before any button can be clicked.
        /// </summary>
        public event StartupWpfEventHandler StartUpWpfEvent;

        /// <summary>
        /// InitializeComponent must run first so the named controls exist before the theme and the
        /// locale font adjustment are applied.
        /// </summary>
        public StartUpWPF() {
            InitializeComponent();
            DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
            LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);

        }
        public void Init(float scale){
            TextBlockSettingsToolTip.Text = RpUIres.cfv;
            TextBlockControllerToolTip.Text = RpUIres.bzo;
            AutomationProperties.SetName(SettingsButton, RpUIres.cfv);
            AutomationProperties.SetName(ControllerButton, RpUIres.bzo);

            // Unmanaged buffer the size of an int; the native call writes the registered device
            // count into it, and it is freed as soon as the value is read.
            IntPtr deviceCountPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr(21,
                31, deviceCountPtr);
            int registeredDeviceCount = Marshal.ReadInt32(deviceCountPtr);
            Marshal.FreeCoTaskMem(deviceCountPtr);
            // A count of zero or less falls to the else branch and shows the not-registered view.
            if (registeredDeviceCount > 0)
            {
               RegisteredDeviceInfo deviceInfo = new RegisteredDeviceInfo();
               // The buffer is sized to the struct. PtrToStructure builds a managed copy, so
               // deviceNameStr stays usable after the buffer is freed.
               IntPtr devicePointer = Marshal.AllocCoTaskMem(Marshal.SizeOf(deviceInfo));
               RemotePlayCtlMethods.unmanagedPtr(21,
                90, devicePointer);
                deviceInfo = (RegisteredDeviceInfo)Marshal.PtrToStructure(devicePointer, deviceInfo.GetType());
                string settingDeviceName = deviceInfo.deviceNameStr;
                Marshal.FreeCoTaskMem(devicePointer);
                StartButton.Content = settingDeviceName;
                OtherConnectionButton.Content = RpUIres.cei;
                AutomationProperties.SetName(StartButton, settingDeviceName);
                AutomationProperties.SetName(OtherConnectionButton, RpUIres.cei);

                RegisteredDeviceView.Visibility = Visibility.Visible;
                NotRegisteredDeviceView.Visibility = Visibility.Collapsed;
                TextBlockDescription.Text = RpUIres.cfr;

            }
            else
            {
               RegisteredDeviceView.Visibility = Visibility.Collapsed;
               NotRegisteredDeviceView.Visibility = Visibility.Visible;
               TextBlockDescription.Text = RpUIres.caw;
            }

            // Buttons are re-enabled and the layout is updated so the visibility changes above
            // take effect at once.
            SetStartPageButtonEnable(true);
            UpdateLayout();
        }

        /// <summary>
        /// 他の接続ボタンのテキストを更新
        /// </summary>
        /// <param name="text">表示テキスト</param>
        public void UpdateOthierConnectionButton(string text)
        {
            OtherConnectionButton.Content = text;
        }

        /// <summary>
        /// Also covers the two target-selection buttons inside SelectTarget, so one call locks or
        /// unlocks every interactive control on the page.
        /// </summary>
        public void SetStartPageButtonEnable(bool isEnabled) {
            OtherConnectionButton.IsEnabled = isEnabled;
            StartButton.IsEnabled = isEnabled;
            SettingsButton.IsEnabled = isEnabled;
            ControllerButton.IsEnabled = isEnabled;
            SelectTarget.ButtonPpr.IsEnabled = isEnabled;
            SelectTarget.ButtonPs4.IsEnabled = isEnabled;
        }

        /// <summary>
        /// 実行ボタンの表示・非表示変更
        /// </summary>
        public void SetOtherConnectionButtonVisiblity(bool isEnabled)
        {
            // Hidden, unlike Collapsed, keeps the button's space in the layout, so neighbouring
            // controls do not shift.
            OtherConnectionButton.Visibility = isEnabled ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// DS4の接続設定
        /// </summary>
        public void SetConnectMode(CONNECT_DS4_MODE mode)
        {
        }

        /// <summary>
        /// 暗転画面の表示設定
        /// </summary>
        /// <param name="isVisible">表示設定</param>
        public void SetBackgroundDimmerVisibility(bool isVisible)
        {
            // Collapsed removes the overlay from layout entirely when it is not shown.
            DimmerView.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OtherConnectionButton_Click(object sender, RoutedEventArgs e)
        {
            StartUpWpfEventArgs event_param = new StartUpWpfEventArgs();
            event_param.result = STARTUP_WPF_EVENT.EVENT_OTHER_CONNECTION;
            StartUpWpfEvent.Invoke(sender, event_param);
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            StartUpWpfEventArgs event_param = new StartUpWpfEventArgs();
            event_param.result = STARTUP_WPF_EVENT.EVENT_START_CONNECTION;
            StartUpWpfEvent.Invoke(sender, event_param);
        }

        private void ControllerButton_Click(object sender, RoutedEventArgs e)
        {
            StartUpWpfEventArgs event_param = new StartUpWpfEventArgs();
            event_param.result = STARTUP_WPF_EVENT.EVENT_CONNECT_DS4;

            StartUpWpfEvent.Invoke(sender, event_param);
        }

        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            StartUpWpfEventArgs event_param = new StartUpWpfEventArgs();

            event_param.result = STARTUP_WPF_EVENT.EVENT_SETTINGS;
            StartUpWpfEvent.Invoke(sender, event_param);
        }
    }
}
