namespace RemoteplayUI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using RemoteplayUI.page;

    /// <summary>
    /// The main window of the UI, run by StartUp.StartRemotePlayUI on its STA thread. It hands its
    /// own handle to the engine, creates the pages, subscribes their events, shows one page at a
    /// time by the results they report, and routes the engine's window messages to the page that
    /// is shown.
    /// </summary>
    public class RemotePlayWindows : Form
    {
        /// <summary>The engine's notify message; wParam carries an RpEvent code.</summary>
        private const int WM_REMOTEPLAY_NOTIFY = 1095;

        private const int WM_SETTINGCHANGE = 0x001A;

        private delegate void PageWndProc(ref Message m);

        /// <summary>The LocalWndProc of the page that is shown; null while no page takes messages.</summary>
        private PageWndProc shownPageWndProc;

        private UserControl shownPage;

        private page.PlatformPrivacy platformPrivacy;
        private page.StartSignIn startSignIn;
        private page.StartUp startUp;
        private page.ConnectionTarget connectionTarget;
        private page.Connecting connecting;
        private page.RegisterGuide registerGuide;
        private page.EnterPassCode enterPassCode;
        private Form2 streamingForm;
        private ConnectingStatusWindow connectingStatusWindow;

        /// <summary>The engine's update check result; it may arrive before the start page exists.</summary>
        private bool isNeedUpdate;

        public RemotePlayWindows(long hndl)
        {
            NativeMethod.SetGlobalWinHook(hndl);
            this.Text = RpUIres.KREMOTEPLAY;
            this.ClientSize = new System.Drawing.Size(1024, 768);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RemotePlayCtlMethods.initPtr(this.Handle, "");
            RemotePlayCtlMethods.sendmainwindowhandlePtr(this.Handle);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.ShowConnectingStatusWindow();
            // The pages are made once the window runs its message loop, so that the window and its
            // handle exist before the first page talks to the engine.
            this.BeginInvoke(new MethodInvoker(this.StartScreens));
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (this.startUp != null)
            {
                this.StopStartPage();
            }
            RemotePlayCtlMethods.finPtr();
            base.OnFormClosed(e);
        }

        private void StopStartPage()
        {
            this.startUp.StartUpScrrenTerminate();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SETTINGCHANGE)
            {
                this.SystemSettingsChanged();
            }
            if (m.Msg == WM_REMOTEPLAY_NOTIFY && (int)m.WParam == (int)RpEvent.BELRAVEL_RP_EVENT_CHECK_UPDATE_RESULT)
            {
                this.UpdateChecked((int)m.LParam != 0);
            }
            if (m.Msg == WM_REMOTEPLAY_NOTIFY && (int)m.WParam == (int)RpEvent.BELRAVEL_RP_EVENT_SEND_PROGRESS_STATUS)
            {
                this.ConnectingProgressStatus();
            }
            if (this.shownPageWndProc != null)
            {
                this.shownPageWndProc(ref m);
                if (m.Msg == (int)PC_MESSAGE_MODULE_CALLBACK_MESSAGE_ID.PC_MESSAGE_MODULE_CALLBACK_MESSAGE_ID_DEVICE_DISCOVERY ||
                    (m.Msg == WinApi.WM_DEVICECHANGE && (int)m.WParam == WinApi.DBT_DEVICECOUNT))
                {
                    this.DeviceCountArrived();
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>Hands a change of theme or text size to the views.</summary>
        private void SystemSettingsChanged()
        {
            ThemeTable.Singleton().getCurrentTheme();
            if (this.connecting != null)
            {
                this.connecting.UpdateThemeColor();
                this.registerGuide.UpdateThemeColor();
                this.registerGuide.AdjustLayout();
            }
        }

        private void UpdateChecked(bool isNeedUpdate)
        {
            this.isNeedUpdate = isNeedUpdate;
            if (this.startUp != null)
            {
                this.startUp.SetUpdateResult(isNeedUpdate);
            }
        }

        /// <summary>Logs the stage the connection has reached (DEBUG builds only).</summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void ConnectingProgressStatus()
        {
            int mainStatus;
            int subStatus;
            int statusFrom;
            RemotePlayCtlMethods.getConnectingProgressStatusPtr(out mainStatus, out subStatus, out statusFrom);
            this.connectingStatusWindow.AppendStatusLog(mainStatus, subStatus, statusFrom);
        }

        /// <summary>
        /// The device count has arrived: it ends the wait dialog of the page that shows one, or
        /// lets the connection target page check its list.
        /// </summary>
        private void DeviceCountArrived()
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is WaitDialog)
                {
                    form.Close();
                    return;
                }
            }
            if (this.shownPage == this.connectionTarget)
            {
                this.connectionTarget.CheckDeviceList();
            }
        }

        /// <summary>
        /// Reads the configuration and the stored settings, creates every page with its event
        /// subscribed, and shows the page that the stored state calls for.
        /// </summary>
        private void StartScreens()
        {
            new NpInfo().Initialise();
            SettingValue settingValue = new SettingValue(this);
            settingValue.InitSettingValue();

            this.platformPrivacy = new page.PlatformPrivacy();
            this.platformPrivacy.PlatformPrivacyEvent += new PlatformPrivacyEventHandler(this.PlatformPrivacyEvent);
            this.startSignIn = new page.StartSignIn();
            this.startSignIn.StartSignInEvent += new StartSignInEventHandler(this.StartSignInEvent);
            this.startUp = new page.StartUp();
            this.startUp.StartUpEvent += new StartupEventHandler(this.StartUpEvent);
            this.startUp.SetUpdateResult(this.isNeedUpdate);
            this.connectionTarget = new page.ConnectionTarget();
            this.connectionTarget.ConnectionTargetEvent += new ConnectionTargetEventHandler(this.ConnectionTargetEvent);
            this.connecting = new page.Connecting();
            this.connecting.ConnectingEvent += new ConnectingEventHandler(this.ConnectingEvent);
            this.registerGuide = new page.RegisterGuide();
            this.registerGuide.RegisterGuideEvent += new RegisterGuideEventHandler(this.RegisterGuideEvent);
            this.enterPassCode = new page.EnterPassCode();
            this.enterPassCode.EnterPassCodeEvent += new EnterPassCodeEventHandler(this.EnterPassCodeEvent);
            foreach (UserControl pageControl in new UserControl[] { this.platformPrivacy, this.startSignIn, this.startUp,
                this.connectionTarget, this.connecting, this.registerGuide, this.enterPassCode })
            {
                pageControl.Dock = DockStyle.Fill;
                pageControl.Visible = false;
                this.Controls.Add(pageControl);
            }

            // Consent is given once the privacy page has stored its decision.
            if (settingValue.DataCollectionValue != (int)DataCollectionResult.DATA_COLLECTION_RESULT_DECISION_SELECT)
            {
                this.ShowPage(this.platformPrivacy, null);
            }
            else if (!SettingValue.IsSignIn)
            {
                this.ShowSignIn();
            }
            else
            {
                this.ShowStartPage();
            }
        }

        /// <summary>The log of connection stages, shown in DEBUG builds only.</summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void ShowConnectingStatusWindow()
        {
            this.connectingStatusWindow = new ConnectingStatusWindow();
            this.connectingStatusWindow.Show(this);
        }

        private void ShowPage(UserControl pageControl, PageWndProc wndProc)
        {
            if (this.shownPage == this.startUp && pageControl != this.startUp)
            {
                this.startUp.StartUpScrrenTerminate();
            }
            if (this.shownPage != null && this.shownPage != pageControl)
            {
                this.shownPage.Visible = false;
            }
            this.shownPage = pageControl;
            this.shownPageWndProc = wndProc;
            pageControl.Visible = true;
            pageControl.Focus();
        }

        private void ShowSignIn()
        {
            this.ShowPage(this.startSignIn, this.startSignIn.LocalWndProc);
            this.startSignIn.SetEnableSignInButton(true);
        }

        private void ShowStartPage()
        {
            this.ShowPage(this.startUp, this.startUp.LocalWndProc);
            this.startUp.StartUpScrrenInit();
        }

        /// <summary>Shows the connecting page and starts the search or connection the type names.</summary>
        private void ShowConnecting(CONNECT_TYPE type, string ipAddress)
        {
            this.ShowPage(this.connecting, this.connecting.LocalWndProc);
            this.connecting.SetSearchType(type, ipAddress);
            this.connecting.OpenScreen();
            if (type == CONNECT_TYPE.CONNECT_TYPE_SEARCH)
            {
                RemotePlayCtlMethods.clistartPtr();
            }
            else if (type == CONNECT_TYPE.CONNECT_TYPE_IP)
            {
                RemotePlayCtlMethods.constartPtr(ipAddress);
            }
        }

        private void ShowRegisterGuide(REGISTER_MODE mode)
        {
            this.ShowPage(this.registerGuide, null);
            this.registerGuide.SetRegisterMode(mode);
            this.registerGuide.AdjustLayout();
            this.registerGuide.SetFocus();
        }

        private void LeaveConnecting()
        {
            this.connecting.CloseScreen();
            this.connecting.ClearStatus();
        }

        private void PlatformPrivacyEvent(object sender, PlatformPrivacyEventArgs e)
        {
            if (e.result == PLATFORM_PRIVACY_RESULT.PLATFORM_PRIVACY_RESULT_PROCESSING_COMPLETED)
            {
                this.ShowSignIn();
            }
        }

        private void StartSignInEvent(object sender, StartSignInEventArgs e)
        {
            switch (e.result)
            {
                case START_SIGN_IN_RESULT.START_SIGN_IN_OK:
                case START_SIGN_IN_RESULT.START_SIGN_IN_SAME_ACCOUNT:
                    // The engine checks the account; one it refuses stays on the sign-in page.
                    if (this.startSignIn.startAccountCheck() != 0)
                    {
                        this.startSignIn.SetEnableSignInButton(true);
                        break;
                    }
                    this.ShowStartPage();
                    break;
                case START_SIGN_IN_RESULT.START_SIGN_IN_FAILED:
                    this.startSignIn.SetEnableSignInButton(true);
                    break;
                case START_SIGN_IN_RESULT.START_SIGN_DATA_COLLECTION_DETAILS:
                    using (DataCollectDetail detail = new DataCollectDetail())
                    {
                        detail.ShowDialog(this);
                    }
                    break;
            }
        }

        private void StartUpEvent(object sender, StartUpEventArgs e)
        {
            switch (e.result)
            {
                case STARTUP_RESULT.STARTUP_RESULT_CONNECT:
                    this.ShowConnecting(CONNECT_TYPE.CONNECT_TYPE_SEARCH, "");
                    break;
                case STARTUP_RESULT.STARTUP_RESULT_CONNECT_IP:
                    this.ShowConnecting(CONNECT_TYPE.CONNECT_TYPE_IP, e.ip_Value);
                    break;
                case STARTUP_RESULT.STARTUP_RESULT_DISCONNECT:
                    this.ShowSignIn();
                    break;
                case STARTUP_RESULT.STARTUP_RESULT_FAIL:
                    this.ShowRegisterGuide(REGISTER_MODE.REGISTER_MODE_BY_NOT_FOUND);
                    break;
                case STARTUP_RESULT.STARTUP_RESULT_FAIL_CONNECT_ALREADY:
                    this.ShowPage(this.connectionTarget, this.connectionTarget.LocalWndProc);
                    this.connectionTarget.SetConnectionTargetType(CONNECTION_TARGET_TYPE.CONNECTION_TARGET_TYPE_CONNECT);
                    break;
                case STARTUP_RESULT.STARTUP_RESULT_FAIL_CONNECT_OTHER:
                    // The device count has arrived by now (the wait dialog closes on it).
                    this.startUp.CheckDeviceList();
                    break;
                case STARTUP_RESULT.STARTUP_RESULT_RETURN_KEYWAIT:
                    this.ShowStartPage();
                    break;
                case STARTUP_RESULT.STARTUP_RESULT_SKIP_UPDATE:
                    this.startUp.SetUpdateResult(false);
                    this.startUp.RemotePlayStartConnectToRegisterdDevice();
                    break;
                case STARTUP_RESULT.STARTUP_RESULT_UPDATE_FINISH:
                    // The downloaded installer takes over.
                    this.Close();
                    break;
            }
        }

        private void ConnectionTargetEvent(object sender, ConnectionTargetEventArgs e)
        {
            switch (e.result)
            {
                case CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_OK_NO_DATA:
                    // A registered device is chosen: connect to it with the video settings.
                    this.connectionTarget.UpdateVideoSettingValue();
                    this.ShowConnecting(CONNECT_TYPE.CONNECT_TYPE_SEARCH, "");
                    break;
                case CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_OK:
                    // A device that is not registered yet is chosen: register it first. The picker's
                    // OK carries no index.
                    if (e.selectedDeviceListIndex >= 0)
                    {
                        RemotePlayCtlMethods.setSelectedDeviceListIndexPtr(e.selectedDeviceListIndex);
                    }
                    this.ShowRegisterGuide(REGISTER_MODE.REGISTER_MODE_BY_NOT_FOUND);
                    break;
                case CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_WAIT:
                    // Ask again; the page checks the list once the count arrives.
                    this.connectionTarget.SetConnectionTargetType(CONNECTION_TARGET_TYPE.CONNECTION_TARGET_TYPE_CONNECT);
                    break;
                case CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_CANCEL:
                case CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_RESET:
                    this.ShowStartPage();
                    break;
            }
        }

        private void ConnectingEvent(object sender, ConnectingEventArgs e)
        {
            switch (e.result)
            {
                case CONNECT_RESULT.CONNECT_RESULT_SUCCESS:
                    this.LeaveConnecting();
                    this.ShowStreaming();
                    break;
                case CONNECT_RESULT.CONNECT_RESULT_CONSOLE_CONNECT:
                    this.ShowPage(this.enterPassCode, this.enterPassCode.LocalWndProc);
                    this.enterPassCode.StartPassCode(false);
                    this.enterPassCode.SetFocus();
                    break;
                case CONNECT_RESULT.CONNECT_RESULT_RETRY:
                    this.ShowConnecting(CONNECT_TYPE.CONNECT_TYPE_SEARCH, "");
                    break;
                case CONNECT_RESULT.CONNECT_RESULT_PIN_RETRY:
                    this.LeaveConnecting();
                    this.ShowRegisterGuide(REGISTER_MODE.REGISTER_MODE_BY_RETRY);
                    break;
                case CONNECT_RESULT.CONNECT_RESULT_PIN_ERROR:
                    this.connecting.OpenPinErrorDialog();
                    break;
                case CONNECT_RESULT.CONNECT_RESULT_PIN_ERROR_DIFFERENT_NETWORK:
                    this.connecting.OpenPinErrorByDifferentNetworkDialog();
                    break;
                case CONNECT_RESULT.CONNECT_RESULT_NOT_FOUND:
                case CONNECT_RESULT.CONNECT_RESULT_DEVICE_NOT_FOUND:
                    this.connecting.OpenDeviceNotFoundErrorDialog();
                    break;
                case CONNECT_RESULT.CONNECT_RESULT_NOT_FOUND_RETRYING:
                    this.connecting.OpenPrimaryDeviceNotFoundErrorDialog(true);
                    break;
                case CONNECT_RESULT.CONNECT_RESULT_DUID_NOT_FOUND:
                    // The assigned console is not found: choose among the registered ones.
                    this.connecting.OpenDuidNotFoundError(RegisteredDeviceCount());
                    break;
                case CONNECT_RESULT.CONNECT_RESULT_CONNECT_LIMIT:
                    this.connecting.OpenDuidNotFoundError(e.deviceNum);
                    break;
                case CONNECT_RESULT.CONNECT_RESULT_CLOSE:
                    this.Close();
                    break;
                default:
                    // BACK, and the results that end the attempt: auth error, already connected,
                    // network disconnect.
                    this.LeaveConnecting();
                    this.ShowStartPage();
                    break;
            }
        }

        private void RegisterGuideEvent(object sender, RegisterGuideEventArgs e)
        {
            if (e.result == REGISTER_GUIDE_RESULT.REGISTER_GUIDE_RESULT_REGISTER)
            {
                // The code is with the engine, which registers and then connects.
                this.ShowConnecting(CONNECT_TYPE.CONNECT_TYPE_MANUAL, "");
            }
            else
            {
                this.ShowStartPage();
            }
        }

        private void EnterPassCodeEvent(object sender, EnterPassCodeEventArgs e)
        {
            switch (e.result)
            {
                case ENTER_PASSCODE_RESULT.ENTER_PASSCODE_RESULT_SUCCESS:
                    // The connection goes on; the connecting page reports its end.
                    this.ShowPage(this.connecting, this.connecting.LocalWndProc);
                    break;
                case ENTER_PASSCODE_RESULT.ENTER_PASSCODE_RESULT_USER_CANCEL:
                    this.ShowPage(this.connecting, this.connecting.LocalWndProc);
                    this.connecting.CancelRequest();
                    break;
                default:
                    this.LeaveConnecting();
                    this.ShowStartPage();
                    break;
            }
        }

        /// <summary>The number of consoles registered with this PC, asked as the start page asks it.</summary>
        private static int RegisteredDeviceCount()
        {
            IntPtr countPointer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr(21, 31, countPointer);
            int count = Marshal.ReadInt32(countPointer);
            Marshal.FreeCoTaskMem(countPointer);
            return count;
        }

        /// <summary>Hands over to the streaming window until it closes.</summary>
        private void ShowStreaming()
        {
            this.streamingForm = new Form2();
            // The engine's events come to this window; the streaming window takes them while it is shown.
            this.shownPageWndProc = this.streamingForm.LocalWndProc;
            this.streamingForm.Form2Event += new Form2EventHandler(this.Form2Event);
            this.streamingForm.FormClosed += new FormClosedEventHandler(this.StreamingFormClosed);
            this.Hide();
            this.streamingForm.Show();
        }

        private void Form2Event(object sender, Form2EventArgs e)
        {
            // Shut down or rest mode: the session and the program end with the streaming window.
            this.streamingForm.FormClosed -= new FormClosedEventHandler(this.StreamingFormClosed);
            this.Close();
        }

        private void StreamingFormClosed(object sender, FormClosedEventArgs e)
        {
            // The stream has ended: back to the start page.
            this.streamingForm = null;
            this.Show();
            this.ShowStartPage();
        }
    }
}
