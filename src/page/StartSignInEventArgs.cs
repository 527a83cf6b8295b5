/*
 * Carries the START_SIGN_IN_RESULT that StartSignIn reports through StartSignInEvent.
 */
using System;

namespace RemoteplayUI.page
{
	public class StartSignInEventArgs : EventArgs
	{
		public START_SIGN_IN_RESULT result;
	}
}
