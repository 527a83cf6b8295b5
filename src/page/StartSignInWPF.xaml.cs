/*
 * User control that starts sign-in: the constructor applies locale font and layout fixes and binds
 * the theme view model, Init fills in the texts and sets whether the button is enabled, and a
 * click raises StartSignInWpfEvent with a result value.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace RemoteplayUI.page
{
	public partial class StartSignInWPF : UserControl, IComponentConnector
	{
		public event StartSignInWpfEventHandler StartSignInWpfEvent;

		public StartSignInWPF()
		{
			InitializeComponent();
			LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
			DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
		}

		public void Init(float scale)
		{
			TextBlockWelcome.Text = RpUIres.cha;
			TextBlockGuide.Text = RpUIres.cbk;
			SignInButton.Content = RpUIres.cfx;
			// The button is enabled only when bs.bwr(1) returns a nonzero value; zero disables it.
			SignInButton.IsEnabled = bs.bwr(1) != 0;
		}

		private void SignInButton_Click(object sender, RoutedEventArgs e)
		{
			StartSignInWpfEventArgs startSignInWpfEventArgs = new StartSignInWpfEventArgs();
			// The integer from bs.bwr(0) becomes the event result through a direct enum cast.
			startSignInWpfEventArgs.result = (START_SIGN_IN_WPF_EVENT)bs.bwr(0);
			StartSignInWpfEvent(sender, startSignInWpfEventArgs);
		}
	}
}
