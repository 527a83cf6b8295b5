/*
 * Hosts a WPF sign-in view inside a WinForms control and runs the account sign-in flow, reporting
 * outcomes as START_SIGN_IN_RESULT values through StartSignInEvent. When the WPF view raises its
 * enable-sign-in event, the button is disabled. Then either the stored token is reused through
 * ReSignInGetAccountInfo, or a web view sign-in yields an auth code for SignInGetAccountInfo.
 * These lookups run on a thread-pool task and set SettingValue.IsSignIn and AccountInfo.
 * Afterwards the UI side passes the account id, access token and account data to
 * RemotePlayCtlMethods.unmanagedPtr. LocalWndProc turns WM_REMOTEPLAY_NOTIFY messages into further
 * results and re-enables the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace RemoteplayUI.page
{
	public class StartSignIn : UserControl
	{
		/// <summary>
		/// Subscribers get every result this control produces; the args carry only the result
		/// value.
		/// </summary>
		public event StartSignInEventHandler StartSignInEvent;

		/// <summary>
		/// The DPI scale is taken relative to 120 dpi, the same baseline as AutoScaleDimensions, so
		/// a 144 dpi screen gives 144 / 120 = 1.2 for the WPF view. The Graphics object is only
		/// needed for that reading and is disposed at once.
		/// </summary>
		public StartSignIn()
		{
			this.InitializeComponent();
			Graphics graphics = base.CreateGraphics();
			float dpiX = graphics.DpiX;
			float dpiScale = dpiX / 120f;
			graphics.Dispose();
			this.setting = new SettingValue();
			new UserControlUtil();
			this.oauth2Base = new OAuth2Base();
			this.npInfo = new NpInfo();
			this.startSignIn_WPF.Init(dpiScale);
			this.startSignIn_WPF.StartSignInWpfEvent += this.StartSignIn_WPF_StartSignInWpfEvent;
		}

		/// <summary>
		/// The owner has to forward window messages here; only WM_REMOTEPLAY_NOTIFY is handled, and
		/// its WParam selects the result.
		/// </summary>
		public void LocalWndProc(ref System.Windows.Forms.Message m)
		{
			if (m.Msg == PInvoke.WM_REMOTEPLAY_NOTIFY)
			{
				int notifyCode = (int)m.WParam;
				// Codes 4099 and 4130 are matched in this branch and 4131 in the other; any other
				// code, such as 4100, raises no event and leaves the button as it is.
				if (notifyCode <= 4130)
				{
					if (notifyCode != 4099)
					{
						if (notifyCode == 4130)
						{
							StartSignInEventArgs startSignInEventArgs = new StartSignInEventArgs();
							startSignInEventArgs.result = START_SIGN_IN_RESULT.START_SIGN_SCREENSHOT_CONFIRM;
							this.StartSignInEvent(this, startSignInEventArgs);
							this.SetEnableSignInButton(true);
						}
					}
					else
					{
						StartSignInEventArgs startSignInEventArgs = new StartSignInEventArgs();
						startSignInEventArgs.result = START_SIGN_IN_RESULT.START_SIGN_SCREENSOR_CONFIRM;
						this.StartSignInEvent(this, startSignInEventArgs);
						this.SetEnableSignInButton(true);
					}
				}
				else if (notifyCode == 4131)
				{
					SettingValue settingValue = new SettingValue();
					settingValue.DataCollectionValue = (int)m.LParam;
					StartSignInEventArgs startSignInEventArgs = new StartSignInEventArgs();
					startSignInEventArgs.result = START_SIGN_IN_RESULT.START_SIGN_DATA_COLLECTION_DETAILS;
					this.StartSignInEvent(this, startSignInEventArgs);
					this.SetEnableSignInButton(true);
				}
			}
		}

		/// <summary>
		/// The button is disabled before the flow starts so it cannot be clicked again while a
		/// sign-in runs; it is enabled again only through SetEnableSignInButton.
		/// </summary>
		private void StartSignIn_WPF_StartSignInWpfEvent(object sender, StartSignInWpfEventArgs e)
		{
			if (e.result == START_SIGN_IN_WPF_EVENT.START_SIGN_IN_WPF_ENABLE_SIGNIN_BUTTON)
			{
				this.startSignIn_WPF.SignInButton.IsEnabled = false;
				this.Call_StartSignIn_OkButton_Click_async();
			}
		}

		/// <summary>
		/// Re-sign-in with the token already held: the network lookups run on a worker thread, then
		/// the results are pushed to the native side. The outcome goes out through the event, and
		/// the returned 0 carries nothing.
		/// </summary>
		private async Task<int> StartSignIn_Click_Async()
		{
			await Task.Run<OAUTH_GET_RESULT>(new Func<OAUTH_GET_RESULT>(this.ReSignInGetAccountInfo));
			StartSignInEventArgs startSignInEventArgs = new StartSignInEventArgs();
			if (SettingValue.IsSignIn)
			{
				// Each string is copied to UTF-16 unmanaged memory and freed in finally right
				// after the call, so the pointer is valid only during that call.
				IntPtr accountIdPtr = Marshal.StringToHGlobalUni(this.oauth2Base.AccountId.ToString());
				try
				{
					RemotePlayCtlMethods.unmanagedPtr(0, 87, accountIdPtr);
				}
				finally
				{
					Marshal.FreeHGlobal(accountIdPtr);
				}
				IntPtr accessTokenPtr = Marshal.StringToHGlobalUni(this.oauth2Base.AccessToken.ToString());
				try
				{
					RemotePlayCtlMethods.unmanagedPtr(0, 63, accessTokenPtr);
				}
				finally
				{
					Marshal.FreeHGlobal(accessTokenPtr);
				}
				om_common_account_data accountData = default(om_common_account_data);
				accountData.Region = this.oauth2Base.UserRegion.ToString();
				accountData.OnlineId = this.oauth2Base.OnlineId.ToString();
				accountData.CommunityDomain = this.oauth2Base.CommunityDomain.ToString();
				// The block is sized from the marshalled struct and freshly allocated, which is
				// why StructureToPtr is given false and frees nothing old.
				IntPtr accountDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf<om_common_account_data>(accountData));
				Marshal.StructureToPtr<om_common_account_data>(accountData, accountDataPtr, false);
				RemotePlayCtlMethods.unmanagedPtr(0, 206, accountDataPtr);
				Marshal.FreeHGlobal(accountDataPtr);
			}
			else
			{
				// On failure the same three calls are made with empty values in place of the
				// account data.
				IntPtr emptyPtr = Marshal.StringToHGlobalUni("");
				try
				{
					RemotePlayCtlMethods.unmanagedPtr(0, 87, emptyPtr);
					RemotePlayCtlMethods.unmanagedPtr(0, 63, emptyPtr);
				}
				finally
				{
					Marshal.FreeHGlobal(emptyPtr);
				}
				om_common_account_data emptyAccountData = default(om_common_account_data);
				emptyAccountData.Region = "";
				emptyAccountData.OnlineId = "";
				emptyAccountData.CommunityDomain = "";
				IntPtr emptyAccountDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf<om_common_account_data>(emptyAccountData));
				Marshal.StructureToPtr<om_common_account_data>(emptyAccountData, emptyAccountDataPtr, false);
				RemotePlayCtlMethods.unmanagedPtr(0, 206, emptyAccountDataPtr);
				Marshal.FreeHGlobal(emptyAccountDataPtr);
			}
			// IsSignIn comes from ReSignInGetAccountInfo, which sets it once the base URL step
			// succeeds. A later personal-data or avatar failure therefore still reports
			// START_SIGN_IN_OK.
			startSignInEventArgs.result = (SettingValue.IsSignIn ? START_SIGN_IN_RESULT.START_SIGN_IN_OK : START_SIGN_IN_RESULT.START_SIGN_IN_FAILED);
			this.StartSignInEvent(this, startSignInEventArgs);
			return 0;
		}

		/// <summary>
		/// Fresh sign-in after the web view has produced an auth code. It first reads the
		/// previously stored account through a key-value struct that the native call fills in and
		/// that is read back with PtrToStructure.
		/// </summary>
		private async Task<int> StartSignIn_OkButton_Click_Async()
		{
			Func<OAUTH_GET_RESULT> func = new Func<OAUTH_GET_RESULT>(this.SignInGetAccountInfo);
			om_common_keyvalue_dataStr lastAccount = default(om_common_keyvalue_dataStr);
			try
			{
				lastAccount.Key = 207;
				IntPtr lastAccountPtr = Marshal.AllocHGlobal(Marshal.SizeOf<om_common_keyvalue_dataStr>(lastAccount));
				Marshal.StructureToPtr<om_common_keyvalue_dataStr>(lastAccount, lastAccountPtr, false);
				RemotePlayCtlMethods.unmanagedPtr(0, 208, lastAccountPtr);
				lastAccount = Marshal.PtrToStructure<om_common_keyvalue_dataStr>(lastAccountPtr);
				Marshal.FreeHGlobal(lastAccountPtr);
			}
			catch
			{
				// Any failure while marshalling is treated like a negative result code, meaning no
				// previous account.
				lastAccount.Value = null;
				lastAccount.ResultCode = -1;
			}
			// A negative code drops the stored value; only a non-negative one leads to the call
			// made before the token exchange.
			if (lastAccount.ResultCode < 0)
			{
				lastAccount.Value = null;
			}
			else
			{
				RemotePlayCtlMethods.unmanagedPtr(0, 72, 0);
			}
			OAUTH_GET_RESULT result = await Task.Run<OAUTH_GET_RESULT>(func);
			StartSignInEventArgs startSignInEventArgs = new StartSignInEventArgs();
			if (SettingValue.IsSignIn)
			{
				bool isSameAccount = false;
				// START_SIGN_IN_SAME_ACCOUNT is chosen only when the stored value equals the new
				// AccountId string; with no stored value the result is START_SIGN_IN_OK.
				if (lastAccount.Value != null)
				{
					isSameAccount = lastAccount.Value.Equals(this.oauth2Base.AccountId.ToString());
				}
				if (isSameAccount)
				{
					startSignInEventArgs.result = START_SIGN_IN_RESULT.START_SIGN_IN_SAME_ACCOUNT;
				}
				else
				{
					startSignInEventArgs.result = START_SIGN_IN_RESULT.START_SIGN_IN_OK;
				}
				IntPtr accountIdPtr = Marshal.StringToHGlobalUni(this.oauth2Base.AccountId.ToString());
				try
				{
					RemotePlayCtlMethods.unmanagedPtr(0, 87, accountIdPtr);
				}
				finally
				{
					Marshal.FreeHGlobal(accountIdPtr);
				}
				IntPtr accessTokenPtr = Marshal.StringToHGlobalUni(this.oauth2Base.AccessToken.ToString());
				try
				{
					RemotePlayCtlMethods.unmanagedPtr(0, 63, accessTokenPtr);
				}
				finally
				{
					Marshal.FreeHGlobal(accessTokenPtr);
				}
				om_common_account_data accountData = default(om_common_account_data);
				accountData.Region = this.oauth2Base.UserRegion.ToString();
				accountData.OnlineId = this.oauth2Base.OnlineId.ToString();
				accountData.CommunityDomain = this.oauth2Base.CommunityDomain.ToString();
				IntPtr accountDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf<om_common_account_data>(accountData));
				Marshal.StructureToPtr<om_common_account_data>(accountData, accountDataPtr, false);
				RemotePlayCtlMethods.unmanagedPtr(0, 206, accountDataPtr);
				Marshal.FreeHGlobal(accountDataPtr);
			}
			else
			{
				// Only OAUTH_GET_NETWORK_ERROR shows the network text; every other failure shows
				// the generic sign-in error. The modal dialog blocks until closed before FAILED is
				// raised, and unlike the re-sign-in path no empty values are sent.
				if (result == OAUTH_GET_RESULT.OAUTH_GET_NETWORK_ERROR)
				{
					NormalMessage normalMessage = new NormalMessage(RpUIres.NetworkErrorMessage, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK);
					normalMessage.ShowDialog();
					normalMessage.Dispose();
				}
				else
				{
					NormalMessage normalMessage = new NormalMessage(RpUIres.SignInErrorMessage, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK);
					normalMessage.ShowDialog();
					normalMessage.Dispose();
				}
				startSignInEventArgs.result = START_SIGN_IN_RESULT.START_SIGN_IN_FAILED;
			}
			this.StartSignInEvent(this, startSignInEventArgs);
			return 0;
		}

		/// <summary>
		/// Entry point for a button press. A token that passes ValidateToken takes the re-sign-in
		/// path; otherwise a new web view replaces any earlier one, which is disposed first.
		/// </summary>
		private async void Call_StartSignIn_OkButton_Click_async()
		{
			if (!this.oauth2Base.ValidateToken(this.npInfo.NpClientId, this.npInfo.NpClientSecret))
			{
				try
				{
					if (this.signInOutWebView != null)
					{
						this.signInOutWebView.Dispose();
					}
					this.signInOutWebView = new SignInOutWebView();
					if (!await this.signInOutWebView.WaitInitialize())
					{
						NormalMessage normalMessage = new NormalMessage(RpUIres.SignInErrorMessage, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK);
						normalMessage.ShowDialog();
						normalMessage.Dispose();
						StartSignInEventArgs startSignInEventArgs = new StartSignInEventArgs();
						startSignInEventArgs.result = START_SIGN_IN_RESULT.START_SIGN_IN_FAILED;
						this.StartSignInEvent(this, startSignInEventArgs);
						return;
					}
					this.signInOutWebView.SignIn(this.npInfo.NpClientId);
					// Result and AuthCode are read after Close, so they must stay readable once
					// the view is closed.
					this.signInOutWebView.Close();
					// Success needs Result 0 and a non-empty AuthCode; anything else reports
					// FAILED without a dialog.
					if (this.signInOutWebView.Result == 0 && this.signInOutWebView.AuthCode != null && this.signInOutWebView.AuthCode.Length > 0)
					{
						// Awaited, so that a failure reaches the catch below; SignInGetAccountInfo
						// reads AuthCode from signInOutWebView, so that field must not be replaced
						// while this runs.
						await this.StartSignIn_OkButton_Click_Async();
					}
					else
					{
						StartSignInEventArgs startSignInEventArgs = new StartSignInEventArgs();
						startSignInEventArgs.result = START_SIGN_IN_RESULT.START_SIGN_IN_FAILED;
						this.StartSignInEvent(this, startSignInEventArgs);
					}
				}
				catch (Exception)
				{
					// Exceptions from the web view or from the awaited sign-in all become a FAILED
					// result.
					StartSignInEventArgs startSignInEventArgs = new StartSignInEventArgs();
					startSignInEventArgs.result = START_SIGN_IN_RESULT.START_SIGN_IN_FAILED;
					this.StartSignInEvent(this, startSignInEventArgs);
				}
			}
			else
			{
				this.StartSignIn_Click_Async();
			}
		}

		public void SetEnableSignInButton(bool isEnabled)
		{
			this.startSignIn_WPF.SignInButton.IsEnabled = isEnabled;
		}

		/// <summary>
		/// Sends whatever Age, SubAccount and UserRegion oauth2Base currently holds, then reads the
		/// struct back and returns the ResultCode the native call wrote into it.
		/// </summary>
		public int startAccountCheck()
		{
			om_common_keyvalue_dataInt accountCheckData = default(om_common_keyvalue_dataInt);
			accountCheckData.Age = this.oauth2Base.Age;
			accountCheckData.IsSub = this.oauth2Base.SubAccount;
			accountCheckData.Region = this.oauth2Base.UserRegion.ToString();
			IntPtr accountCheckPtr = Marshal.AllocHGlobal(Marshal.SizeOf<om_common_keyvalue_dataInt>(accountCheckData));
			Marshal.StructureToPtr<om_common_keyvalue_dataInt>(accountCheckData, accountCheckPtr, false);
			RemotePlayCtlMethods.unmanagedPtr(0, 156, accountCheckPtr);
			accountCheckData = Marshal.PtrToStructure<om_common_keyvalue_dataInt>(accountCheckPtr);
			int resultCode = accountCheckData.ResultCode;
			Marshal.FreeHGlobal(accountCheckPtr);
			return resultCode;
		}

		/// <summary>
		/// components is never assigned by InitializeComponent, so the null check is what keeps
		/// this from throwing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The ElementHost fills the 210 x 211 control and hosts the WPF view; the 120 dpi
		/// AutoScale baseline matches the divisor used in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.startSignIn_WPF = new StartSignInWPF();
			base.SuspendLayout();
			this.elementHost1.Location = new System.Drawing.Point(0, 0);
			this.elementHost1.Name = "SigninScreenViewer";
			this.elementHost1.Size = new System.Drawing.Size(210, 211);
			this.elementHost1.TabIndex = 35;
			this.elementHost1.TabStop = false;
			this.elementHost1.Text = "SigninScreenViewer";
			this.elementHost1.Child = this.startSignIn_WPF;
			this.AutoScaleDimensions = new SizeF(120f, 120f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.Controls.Add(this.elementHost1);
			this.Name = "StartSignIn";
			this.Size = new System.Drawing.Size(210, 211);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Runs on a worker thread. IsSignIn is cleared first so an early failure leaves it false.
		/// Each step runs only while the result is still RESULT_OK, so the first failing step's
		/// result is returned.
		/// </summary>
		private OAUTH_GET_RESULT ReSignInGetAccountInfo()
		{
			SettingValue.IsSignIn = false;
			OAUTH_GET_RESULT result = this.oauth2Base.GetAccountInfo(this.oauth2Base.AccessToken);
			if (result == OAUTH_GET_RESULT.RESULT_OK)
			{
				result = this.oauth2Base.GetUserProfileBaseUrl(this.oauth2Base.AccessToken);
			}
			if (result == OAUTH_GET_RESULT.RESULT_OK)
			{
				SettingValue.IsSignIn = true;
				AccountInfo.GetInstance.OnlineId = this.oauth2Base.OnlineId;
				result = this.oauth2Base.GetUserProfilePersonalData(this.oauth2Base.AccessToken);
			}
			if (result == OAUTH_GET_RESULT.RESULT_OK)
			{
				AccountInfo.GetInstance.UserFirstName = this.oauth2Base.UserFirstName;
				AccountInfo.GetInstance.UserLastName = this.oauth2Base.UserLastName;
				AccountInfo.GetInstance.PlusMember = this.oauth2Base.PlusMember;
				GetAvatarIcon getAvatarIcon = new GetAvatarIcon();
				if (getAvatarIcon.DownloadAvatar(this.oauth2Base.AvatarUrl) == 0)
				{
					AccountInfo.GetInstance.AvatarIcon = getAvatarIcon.AvatarIcon;
				}
				else
				{
					result = OAUTH_GET_RESULT.OAUTH_GET_AVATAR_DOWNLOAD_ERROR;
				}
			}
			// UserRegion is copied whatever the outcome, including after a failure.
			SettingValue settingValue = new SettingValue();
			settingValue.UserRegion = this.oauth2Base.UserRegion;
			return result;
		}

		/// <summary>
		/// Exchanges the web view's AuthCode for a token. GetAccountInfo is passed
		/// oauth2Base.AccessToken, while the profile calls get the accessToken returned by this
		/// exchange.
		/// </summary>
		private OAUTH_GET_RESULT SignInGetAccountInfo()
		{
			string accessToken;
			OAUTH_GET_RESULT result = this.oauth2Base.GetAccessToken(1, this.signInOutWebView.AuthCode, this.npInfo.NpClientId, this.npInfo.NpClientSecret, out accessToken);
			// Cleared after the token request, so the flag reflects only this attempt.
			SettingValue.IsSignIn = false;
			if (result == OAUTH_GET_RESULT.RESULT_OK)
			{
				result = this.oauth2Base.GetAccountInfo(this.oauth2Base.AccessToken);
			}
			if (result == OAUTH_GET_RESULT.RESULT_OK)
			{
				SettingValue.IsSignIn = true;
				AccountInfo.GetInstance.OnlineId = this.oauth2Base.OnlineId;
				result = this.oauth2Base.GetUserProfileBaseUrl(accessToken);
			}
			if (result == OAUTH_GET_RESULT.RESULT_OK)
			{
				SettingValue.IsSignIn = true;
				result = this.oauth2Base.GetUserProfilePersonalData(accessToken);
			}
			if (result == OAUTH_GET_RESULT.RESULT_OK)
			{
				AccountInfo.GetInstance.UserFirstName = this.oauth2Base.UserFirstName;
				AccountInfo.GetInstance.UserLastName = this.oauth2Base.UserLastName;
				AccountInfo.GetInstance.PlusMember = this.oauth2Base.PlusMember;
				GetAvatarIcon getAvatarIcon = new GetAvatarIcon();
				if (getAvatarIcon.DownloadAvatar(this.oauth2Base.AvatarUrl) == 0)
				{
					AccountInfo.GetInstance.AvatarIcon = getAvatarIcon.AvatarIcon;
				}
				else
				{
					result = OAUTH_GET_RESULT.OAUTH_GET_AVATAR_DOWNLOAD_ERROR;
				}
			}
			SettingValue settingValue = new SettingValue();
			settingValue.UserRegion = this.oauth2Base.UserRegion;
			return result;
		}

		private SettingValue setting;

		/// <summary>
		/// Shared by both sign-in paths and startAccountCheck; it holds the token and profile data
		/// from the last lookup.
		/// </summary>
		private OAuth2Base oauth2Base;

		private NpInfo npInfo;

		/// <summary>
		/// Replaced on each web sign-in and read by SignInGetAccountInfo for its AuthCode.
		/// </summary>
		private SignInOutWebView signInOutWebView;

		private IContainer components;

		private System.Windows.Forms.Integration.ElementHost elementHost1;

		private StartSignInWPF startSignIn_WPF;
	}
}
