using System.Windows;
using System.Windows.Controls;

namespace RemoteplayUI
{
    /// <summary>
    /// The information tab: the user agreement and data collection links and the NAT type line.
    /// </summary>
    public partial class SettingInformationWPF : UserControl
    {
        public event SettingInformationWpfEventHandler SettingInformationWpfEvent;

        public SettingInformationWPF()
        {
            InitializeComponent();
            LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
            DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
        }

        /// <summary>
        /// The NAT type line stays empty until the check of the information tab reports.
        /// </summary>
        public void Init(int nattype)
        {
            ButtonUserAgreement.Content = RpUIres.SettingUserAgreement;
            ButtonDataCollection.Content = RpUIres.DATA_COLLECTION;
            TextBlockNatType.Text = "";
        }

        public void updateNatType(string natType)
        {
            TextBlockNatType.Text = natType;
        }

        private void ButtonUserAgreement_Click(object sender, RoutedEventArgs e)
        {
            SettingInformationWpfEventArgs event_param = new SettingInformationWpfEventArgs();
            event_param.result = SETTING_INFORMATION_WPF_EVENT.EVENT_SHOW_USER_AGREEMENT;
            SettingInformationWpfEvent(sender, event_param);
        }

        private void ButtonDataCollection_Click(object sender, RoutedEventArgs e)
        {
            SettingInformationWpfEventArgs event_param = new SettingInformationWpfEventArgs();
            event_param.result = SETTING_INFORMATION_WPF_EVENT.EVENT_SHOW_APP_DATA_COLLECTION;
            SettingInformationWpfEvent(sender, event_param);
        }
    }
}
