/*
 * WPF control that shows privacy and data-collection text from resource strings. A link opens a
 * modal detail dialog, and two buttons tell the host through PlatformPrivacyWpfEvent whether the
 * user finished or wants to change settings.
 */
namespace RemoteplayUI.page
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using RemoteplayUI;

    public partial class PlatformPrivacyWPF : UserControl
    {
        public event PlatformPrivacyWpfEventHandler PlatformPrivacyWpfEvent;

        public PlatformPrivacyWPF()
        {
          this.InitializeComponent();
          LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
          // The theme view model from the shared ThemeTable becomes the binding source for the
          // whole control.
          DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
          ConfirmButton.Content = RpUIres.can;
          ModifySettingButton.Content = RpUIres.cda;
          DataCollection.Text = RpUIres.ccv;
          CollectionDetail.Text = RpUIres.bzs;
          BrowseBlock1.Text = RpUIres.bzn;
        }

        private void HyperLinkText_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
          // The dialog runs modally and is disposed once it closes.
          using (DataCollectDetail dataCollectDetail = new DataCollectDetail())
            dataCollectDetail.ShowDialog();
        }

        private void Button_Closure_Click(object sender, RoutedEventArgs e)
        {
          PlatformPrivacyWpfEventArgs eventArgs = new PlatformPrivacyWpfEventArgs();
          eventArgs.result = PLATFORM_PRIVACY_WPF_EVENT.PLATFORM_PRIVACY_WPF_EVENT_FINISH;
          // The event is invoked directly, so the host must subscribe before either button can be
          // clicked.
          this.PlatformPrivacyWpfEvent(this, eventArgs);
        }

        private void ModifySettingButton_Click(object sender, RoutedEventArgs e)
        {
          PlatformPrivacyWpfEventArgs eventArgs = new PlatformPrivacyWpfEventArgs();
          eventArgs.result = PLATFORM_PRIVACY_WPF_EVENT.PLATFORM_PRIVACY_WPF_EVENT_MODIFY;
          this.PlatformPrivacyWpfEvent(this, eventArgs);
        }
    }
}
