using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace RemoteplayUI.page
{
	public class StartSignInWPF : UserControl, IComponentConnector
	{
		internal TextBlock TextBlockWelcome;

		internal TextBlock TextBlockGuide;

		internal Button SignInButton;

		internal Image StartImage;

		private bool _contentLoaded;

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
			SignInButton.IsEnabled = bs.bwr(1) != 0;
		}

		private void SignInButton_Click(object sender, RoutedEventArgs e)
		{
			StartSignInWpfEventArgs startSignInWpfEventArgs = new StartSignInWpfEventArgs();
			startSignInWpfEventArgs.result = (START_SIGN_IN_WPF_EVENT)bs.bwr(0);
			StartSignInWpfEvent(sender, startSignInWpfEventArgs);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = bs.bwr(1) != 0;
			Uri resourceLocator = new Uri(bp.bwo(11073), (UriKind)bs.bwr(5));
			Application.LoadComponent(this, resourceLocator);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId - bs.bwr(1))
			{
			case 0:
				TextBlockWelcome = (TextBlock)target;
				break;
			case 1:
				TextBlockGuide = (TextBlock)target;
				break;
			case 2:
				SignInButton = (Button)target;
				SignInButton.Click += SignInButton_Click;
				break;
			case 3:
				StartImage = (Image)target;
				break;
			default:
				_contentLoaded = bs.bwr(1) != 0;
				break;
			}
		}
	}
}
