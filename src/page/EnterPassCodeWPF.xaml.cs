/*
 * A WPF view for the passcode page that shows a description line and four asterisk images, one for
 * each entered digit. Its Cancel button raises EnterPassCodeWpfEvent, which the hosting WinForms
 * page turns into a user cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RemoteplayUI;

namespace RemoteplayUI.page
{
	/// <summary>
	/// EnterPassCodeWPF.xaml の相互作用ロジック
	/// </summary>
	public partial class EnterPassCodeWPF : UserControl
	{
		public event EnterPassCodeWpfEventHandler EnterPassCodeWpfEvent;

		public EnterPassCodeWPF()
		{
			this.InitializeComponent();

			// Insert code required on object creation below this point.
			LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
			
			DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
		}

		public void SetPassCodeDescription(string str)
		{
			this.EnterPassCodeTextBlock.Text = str;
		}

		private void OnCancelButtonClicked(object sender, RoutedEventArgs e)
		{
			EnterPassCodeWpfEventArgs returnEvent = new EnterPassCodeWpfEventArgs();
			returnEvent.result = ENTER_PASSCODE_WPF_EVENT.ENTER_PASSCODE_WPF_EVENT_CANCEL;
			EnterPassCodeWpfEvent(sender, returnEvent);
		}

		public void updatePasscodeImageVisibility(int passcodeNum)
		{
			// Asterisk n is shown when passcodeNum is at least n; for example, 2 shows the first
			// two. Hidden rather than Collapsed keeps the positions of the others fixed.
			this.ImageAstar1.Visibility = passcodeNum > 0 ? Visibility.Visible : Visibility.Hidden;
			this.ImageAstar2.Visibility = passcodeNum > 1 ? Visibility.Visible : Visibility.Hidden;
			this.ImageAstar3.Visibility = passcodeNum > 2 ? Visibility.Visible : Visibility.Hidden;
			this.ImageAstar4.Visibility = passcodeNum > 3 ? Visibility.Visible : Visibility.Hidden;
		}

	}

	public class EnterPassCodeWpfEventArgs: EventArgs
	{
		public ENTER_PASSCODE_WPF_EVENT result;
	}
}
