/*
 * Carries the sign-in page's click result to StartSignInWpfEvent handlers.
 */
using System;

namespace RemoteplayUI.page
{
	public class StartSignInWpfEventArgs : EventArgs
	{
		public START_SIGN_IN_WPF_EVENT result;
	}
}
