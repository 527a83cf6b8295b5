using System;
using System.Windows;
using System.Windows.Controls;

namespace RemoteplayUI.page
{
    /// <summary>
    /// The target picker of the start page and the connection target page. ButtonPpr raises OK
    /// (the usual target), ButtonPs4 raises CANCEL (the other target, which both pages confirm).
    /// </summary>
    public partial class SelectTargetWPF : UserControl
    {
        public event SelectTargetWpfEventHandler SelectTargetWpfEvent;

        public SelectTargetWPF()
        {
            InitializeComponent();
            LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
            DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
        }

        private void ButtonPpr_Click(object sender, RoutedEventArgs e)
        {
            SelectTargetWpfEventArgs event_param = new SelectTargetWpfEventArgs();
            event_param.result = SELECT_TARGET_WPF_EVENT.SELECT_TARGET_WPF_EVENT_OK;
            SelectTargetWpfEvent(sender, event_param);
        }

        private void ButtonPs4_Click(object sender, RoutedEventArgs e)
        {
            SelectTargetWpfEventArgs event_param = new SelectTargetWpfEventArgs();
            event_param.result = SELECT_TARGET_WPF_EVENT.SELECT_TARGET_WPF_EVENT_CANCEL;
            SelectTargetWpfEvent(sender, event_param);
        }
    }
}
