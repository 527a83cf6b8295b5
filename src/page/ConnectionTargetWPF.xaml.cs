/*
 * Shows the guide text for connecting to a remote target, applies the locale font adjustments and
 * the shared theme view model, and reports a back-button press to the owning page through
 * ConnectionTargetWpfEvent. The host can also show or collapse a dimmer overlay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RemoteplayUI;

namespace RemoteplayUI.page
{
	/// <summary>
	/// ConnectionTargetWPF.xaml の相互作用ロジック
	/// </summary>
	public partial class ConnectionTargetWPF : UserControl
	{
		public event ConnectionTargetWpfEventHandler ConnectionTargetWpfEvent;

		public ConnectionTargetWPF()
		{
			this.InitializeComponent();

			// Insert code required on object creation below this point.
			LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);

			DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();

			ConnectTargetGuide.Text = RpUIres.ResourceManager.GetString("RPUI_PC_REMOTE_CONNECT_GUIDE", RpUIres.Culture);
		}


		public void SetBackgroundDimmerVisibility(System.Boolean isVisible)
		{
			// Collapsed rather than Hidden, so the dimmer takes no layout space while it is off.
			ConnectTargetDimmer.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
		}

		private void OnBackButtonClicked(object sender, RoutedEventArgs e)
		{
			ConnectionTargetWpfEventArgs returnEvent = new ConnectionTargetWpfEventArgs();
			returnEvent.result = CONNECTION_TARGET_WPF_EVENT.CONNECTION_TARGET_WPF_EVENT_BACK;
			// The clicked control, not this page, is passed on as the sender.
			ConnectionTargetWpfEvent(sender, returnEvent);
		}


	}

	public class ConnectionTargetWpfEventArgs: EventArgs
	{
		public CONNECTION_TARGET_WPF_EVENT result;
	}
}
