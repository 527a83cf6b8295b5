/*
 * Code-behind for a themed user control that shows a description and a single home button. The
 * constructor binds the theme view model and adjusts fonts and layout for the locale. Init then
 * fills in the texts. A click raises ProhibitContentsWpfEvent carrying EVENT_HOME_BUTTON_CLICKED.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RemoteplayUI
{
    /// <summary>
    /// ProhibitContentsWPF.xaml の相互作用ロジック
    /// </summary>
    public partial class ProhibitContentsWPF : UserControl
    {
        public event ProhibitContentsWpfEventHandler ProhibitContentsWpfEvent;
        public ProhibitContentsWPF()
        {
            InitializeComponent();

            this.DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
            LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
        }

        public void Init(float scale, bool isConnectionTargetPs4)
        {
            TextBlockHomeDescription.Text = RpUIres.cdp;
            // The home button label depends on the connection target: one resource string for PS4
            // targets, another for all others.
            TextBlockHomeButton.Text = (isConnectionTargetPs4) ? RpUIres.cbx : RpUIres.cby;
            TextBlockHomeButton.IsEnabled = (true);
        }
        private void HomeButton_Click1(object sender, RoutedEventArgs e)
        {
            ProhibitContentsWpfEventArgs ea = new ProhibitContentsWpfEventArgs();
            ea.result = PROHIBIT_CONTENTS_WPF_EVENT.EVENT_HOME_BUTTON_CLICKED;
            // Subscribers receive the original sender and the args, whose result identifies the
            // click.
            ProhibitContentsWpfEvent(sender, ea);
        }
    }
    public class ProhibitContentsWpfEventArgs : EventArgs
    {
        public PROHIBIT_CONTENTS_WPF_EVENT result;
    }
}
