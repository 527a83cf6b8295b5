/*
 * Drives the start page: a WinForms user control hosts a WPF view, turns the view's button events
 * into native configuration calls, and reports each outcome to subscribers through StartUpEvent as
 * a STARTUP_RESULT. Pressing start sets startupType and calls RemotePlayStart, which disables the
 * buttons and runs CheckStartUpState on a worker thread. That method pushes the video settings
 * with UpdateDs4, checks connectivity and the pending-update flag, and uses Invoke to show dialogs
 * and raise the event on the UI thread. A Forms timer polls the native DS4 state value while the
 * page is active. LocalWndProc turns WM_DEVICECHANGE messages into deviceCount updates, Setting
 * dialog notifications or a new start check, and CheckDeviceList reads deviceCount to choose the
 * next screen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using static RemoteplayUI.ResourceUtil;
using static RemoteplayUI.ServerApi.servertypes;
using static RemoteplayUI.WinApi;
using RegisteredDeviceInfo = RemoteplayUI.page.Connecting.RegisteredDeviceInfo;

namespace RemoteplayUI.page
{
    /// <summary>
    /// Holds state shared across threads: startupType and deviceCount are written on the UI thread
    /// and read or reset by CheckStartUpState on a worker thread.
    /// </summary>
    public class StartUp : UserControl
    {
        //SendMessage用定数
        private const int WM_APP_KEYINPUT = 1095;
        private const uint WM_KEYDOWN = 0x0100;
        private const int RIM_TYPEMOUSE = 0;

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref tagRAWINPUT lParam);

        ///アクションファンクション定義用enum
        private enum SATARTUP_PROC_TYPE : uint
        {
            START_UP,
            START_CONNECTION,
            OTHER_CONNECTION,
            CANCEL,
            OTHER_REQUEST,
        }
        /// <summary>
        /// Chooses the branch CheckStartUpState takes, and each shown caller sets it just before
        /// RemotePlayStart. START_UP is only the initial value: CheckStartUpState has no case for
        /// it, so a check run in this state raises args with the result left at its default.
        /// </summary>
        private SATARTUP_PROC_TYPE startupType = SATARTUP_PROC_TYPE.START_UP;
        private const int CHECK_WAIT_TIME = 1000;
        private const uint CHECK_RETRY_COUNT = 5;

        /// <summary>
        /// Backing delegate for StartUpEvent. The methods below invoke it directly without a null
        /// check, so a subscriber must be attached before any result is raised.
        /// </summary>
        private StartupEventHandler StartUpHandler;
        public event StartupEventHandler StartUpEvent
        {
            // Adds without a lock: the current delegate is combined with value and published with
            // CompareExchange. The loop retries whenever another thread replaced the delegate
            // between the read and the swap, so concurrent subscriptions are not lost.
            add
            {
                StartupEventHandler prev_handler;
                StartupEventHandler chg_handler;
                do
                {
                    prev_handler = this.StartUpHandler;
                    chg_handler = (StartupEventHandler)Delegate.Combine(prev_handler, value);
                } while (Interlocked.CompareExchange(
                    ref this.StartUpHandler, chg_handler, prev_handler) !=
                    prev_handler);
            }
            // Uses the same compare-and-swap retry as add, but with Delegate.Remove; removing a
            // handler that is not attached leaves the delegate unchanged.
            remove
            {
                StartupEventHandler prev_handler;
                StartupEventHandler chg_handler;
                do
                {
                    prev_handler = this.StartUpHandler;
                    chg_handler = (StartupEventHandler)Delegate.Remove(
                        prev_handler, value);
                } while (Interlocked.CompareExchange(
                    ref this.StartUpHandler, chg_handler, prev_handler) !=
                    prev_handler);
            }
        }
        private Setting settingPage;
        private SettingValue settingValue;
        private OAuth2Base Oauth2Base;
        private NpInfo NpInfoBase;
        /// <summary>
        /// Display scale relative to 96 DPI, so 144 DPI gives 1.5. The field is static, so every
        /// StartUp instance shares the value computed by the latest constructor.
        /// </summary>
        private static float m_viewScaling;
        /// <summary>
        /// Set by SetUpdateResult. When it is true and the internet check passes, CheckStartUpState
        /// shows the download notice instead of raising a connection result.
        /// </summary>
        private bool IsUpdate = false;
        /// <summary>
        /// A Forms timer, so Tick runs on the UI thread. It polls the DS4 state and is stopped
        /// whenever the page hands off to a connection, a sign-out or a start check.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Handles button events from the WPF view. The start and other-connection cases set
        /// startupType before RemotePlayStart, because the worker thread reads it to pick the
        /// result.
        /// </summary>
        private void StartUpWpfEvent(object sender, StartUpWpfEventArgs e)
        {
            switch (e.result)
            {
                case STARTUP_WPF_EVENT.EVENT_CONNECT_DS4:
                    // The dialog is modal and is disposed as soon as it closes; this case raises
                    // no result.
                    NormalMessage normalMessage = new NormalMessage(RpUIres.StartConnectDualSenseWirelessControllerConnectimpossible, RpUIres.DualsensewirelesscontrollerConnecttoUSBconnection, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK, 0, true);
                    normalMessage.ShowDialog(this);
                    normalMessage.Dispose();
                    break;
                case STARTUP_WPF_EVENT.EVENT_SETTINGS:
                    // settingPage is kept in a field because LocalWndProc forwards device
                    // notifications to it. It is cleared when the dialog is disposed below, and
                    // notifications that arrive while it is null go nowhere.
                    settingPage = new Setting();
                    settingPage.ShowDialog(this);
                    {
                        switch (settingPage.SettingResult)
                        {
                            // IP-direct stops polling and pushes the current video settings with
                            // UpdateDs4 before reporting the address, so the native side uses
                            // those settings for that connection.
                            case SETTING_RESULT.SETTING_RESULT_IP_DIRECT:
                                timer.Stop();
                                UpdateDs4();
                                StartUpEventArgs args = new StartUpEventArgs();
                                args.result = STARTUP_RESULT.STARTUP_RESULT_CONNECT_IP;
                                args.ip_Value = settingValue.IpAddressValue;
                                StartUpHandler(sender, args);
                                break;
                            // Sign-out stops polling and reports a disconnect; any other setting
                            // result leaves the timer running and raises nothing.
                            case SETTING_RESULT.SETTING_RESULT_SIGN_OUT:
                                timer.Stop();
                                StartUpEventArgs argsDisconnect = new StartUpEventArgs();
                                argsDisconnect.result = STARTUP_RESULT.STARTUP_RESULT_DISCONNECT;
                                StartUpHandler(sender, argsDisconnect);
                                break;
                            default:
                                break;
                        }
                        settingPage.Dispose();
                        settingPage = null;
                    }
                    break;
                case STARTUP_WPF_EVENT.EVENT_START_CONNECTION:
                    startupType = SATARTUP_PROC_TYPE.START_CONNECTION;
                    RemotePlayStart();
                    break;
                case STARTUP_WPF_EVENT.EVENT_OTHER_CONNECTION:
                    startupType = SATARTUP_PROC_TYPE.OTHER_REQUEST;
                    RemotePlayStart();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Number of devices reported by the DBT_DEVICECOUNT message. -1 means no count has arrived
        /// since the last reset, and CheckDeviceList treats it the same as zero.
        /// </summary>
        private int deviceCount = -1;
        /// <summary>
        /// Overload selected by argument type for the select-target view: OK starts an other-device
        /// connection, and cancel runs the CANCEL branch, which sends a play request.
        /// </summary>
        private void StartUpWpfEvent(object sender, SelectTargetWpfEventArgs e)
        {
            switch (e.result)
            {
                case SELECT_TARGET_WPF_EVENT.SELECT_TARGET_WPF_EVENT_OK:
                    startupType = SATARTUP_PROC_TYPE.OTHER_CONNECTION;
                    RemotePlayStart();
                    break;
                case SELECT_TARGET_WPF_EVENT.SELECT_TARGET_WPF_EVENT_CANCEL:
                    startupType = SATARTUP_PROC_TYPE.CANCEL;
                    RemotePlayStart();
                    break;
                default:
                    break;
            }
        }
        //WPF化
        private System.Windows.Forms.Integration.ElementHost ehmMain;
        private StartUpWPF StartUpWPF;
        //-----
        public StartUp()
        {
            // Must run first, because it creates StartUpWPF, which the Init call and the event
            // wiring below use.
            InitializeComponent();
            settingValue = new SettingValue();
            // Reads this control's horizontal DPI to derive m_viewScaling before the WPF view is
            // initialized with it.
            Graphics g = this.CreateGraphics();
            float _dpiX = g.DpiX;
            m_viewScaling = _dpiX / 96f;
            g.Dispose();
            timer = new System.Windows.Forms.Timer();
            // The timer is only configured here; StartUpScrrenInit and UserControl_Enter start it.
            timer.Interval = appSystemConstants.STARTUP_CHECK_UPDATE_TIMER_TICK;
            timer.Tick += new EventHandler(Timer_Tick);
            LocaleChecker.AdjustFontForUserControl(this);

            Oauth2Base = new OAuth2Base();
            NpInfoBase = new NpInfo();

            //WPF化
            StartUpWPF.Init(m_viewScaling);
            StartUpWPF.StartUpWpfEvent += new StartupWpfEventHandler(StartUpWpfEvent);
            StartUpWPF.SelectTarget.SelectTargetWpfEvent += new SelectTargetWpfEventHandler(StartUpWpfEvent);
            //-----
        }

        /// <summary>
        /// Prepares the page each time it is shown or a device arrives. It applies the
        /// data-collection choice, re-initializes the WPF view, starts polling and shows the DS4
        /// state at once instead of waiting for the first tick.
        /// </summary>
        public void StartUpScrrenInit()
        {
            // Agree values enable the native flag and disagree values disable it; any other value
            // leaves the flag unchanged.
            switch (settingValue.DataCollectionValue)
            {
                case SettingValue.SETTING_VALUE_DATA_COLLECT_AGREE:
                case SettingValue.SETTING_VALUE_DATA_COLLECT_AGREE2:
                case SettingValue.SETTING_VALUE_DATA_COLLECT_AGREE4:
                    RemotePlayCtlMethods.enablebiPtr(true);
                    break;
                case SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE:
                case SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE2:
                case SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE3:
                case SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE4:
                    RemotePlayCtlMethods.enablebiPtr(false);
                    break;
                default:
                    break;
            }
            StartUpWPF.Init(m_viewScaling);
            timer.Start();

            //show Ds4 status
            IntPtr ptrDs4State = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_UI_CONFIG, NativeDefine.UICONFIG_GET_DS4_ESTIMATED, ptrDs4State);
            int ds4State = Marshal.PtrToStructure<int>(ptrDs4State);
            Marshal.FreeCoTaskMem(ptrDs4State);
            if (0 == ds4State)
            {
                StartUpWPF.SetConnectMode(StartUpWPF.CONNECT_DS4_MODE.DISCONNECT_DS4);
            }
            else
            {
                StartUpWPF.SetConnectMode(StartUpWPF.CONNECT_DS4_MODE.CONNECT_DS4);
            }
        }

        /// <summary>
        /// Re-enables the buttons that RemotePlayStart disables and restarts polling whenever the
        /// control gains focus.
        /// </summary>
        private void UserControl_Enter(object sender, EventArgs e)
        {
            this.StartUpWPF.StartButton.IsEnabled = true;
            this.StartUpWPF.SettingsButton.IsEnabled = true;
            timer.Start();
        }

        public void StartUpScrrenTerminate()
        {
            timer.Stop();
        }

        /// <summary>
        /// Pushes the saved video settings to the native side before a connection, choosing the set
        /// from the native profile type. The default type uses ResolutionValue, FramerateValue and
        /// BandWidthValue; any other type uses the Ppr resolution and bandwidth and fixes the frame
        /// rate at 30 fps.
        /// </summary>
        private void UpdateDs4()
        {
            IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_UI_CONFIG, NativeDefine.UICONFIG_GET_DS4_TYPE, ptr);
            int profileType = Marshal.PtrToStructure<int>(ptr);
            Marshal.FreeCoTaskMem(ptr);
            bool isDefault = profileType == (int)SettingValue.DS4_CONTROLLER_TYPE_VALUE.DS4_CONTROLLER_TYPE_DEFAULT;
            // WESELEST maps to 540p, the same as the explicit 540p value. A value that matches no
            // case sends nothing, so the native side keeps its previous resolution.
            switch (isDefault ? settingValue.ResolutionValue : settingValue.PprResolutionValue)
            {
                case SettingValue.RESOLUTION_VALUE_WESELEST:
                    RemotePlayCtlMethods.setvideoresPtr(SettingValue.REMOTE_PLAY_RESOLUTION_540P);
                    break;
                case SettingValue.RESOLUTION_VALUE_360P:
                    RemotePlayCtlMethods.setvideoresPtr(SettingValue.REMOTE_PLAY_RESOLUTION_360P);
                    break;
                case SettingValue.RESOLUTION_VALUE_540P:
                    RemotePlayCtlMethods.setvideoresPtr(SettingValue.REMOTE_PLAY_RESOLUTION_540P);
                    break;
                case SettingValue.RESOLUTION_VALUE_720P:
                    RemotePlayCtlMethods.setvideoresPtr(SettingValue.REMOTE_PLAY_RESOLUTION_720P);
                    break;
            };
            // For example, a non-default profile whose FramerateValue is 60 fps still sends
            // REMOTE_PLAY_FPS_30FPS, because the saved frame rate is ignored for that profile.
            int framerate = isDefault ? settingValue.FramerateValue : SettingValue.FRAMERATE_VALUE_30FPS;
            switch (framerate)
            {
                case SettingValue.FRAMERATE_VALUE_WESELEST:
                    RemotePlayCtlMethods.setvideofpsPtr(SettingValue.REMOTE_PLAY_FPS_WESELEST);
                    break;
                case SettingValue.FRAMERATE_VALUE_30FPS:
                    RemotePlayCtlMethods.setvideofpsPtr(SettingValue.REMOTE_PLAY_FPS_30FPS);
                    break;
                case SettingValue.FRAMERATE_VALUE_60FPS:
                    RemotePlayCtlMethods.setvideofpsPtr(SettingValue.REMOTE_PLAY_FPS_60FPS);
                    break;
            };
            // The bandwidth value is passed to the native side unchanged, with no mapping.
            int bitrate = isDefault ? settingValue.BandWidthValue : settingValue.PprBandWidthValue;
            RemotePlayCtlMethods.setbwspeedPtr(bitrate);
            // Repeats the data-collection mapping from StartUpScrrenInit so the native flag is
            // current just before connecting.
            switch (settingValue.DataCollectionValue)
            {
                case SettingValue.SETTING_VALUE_DATA_COLLECT_AGREE:
                case SettingValue.SETTING_VALUE_DATA_COLLECT_AGREE2:
                case SettingValue.SETTING_VALUE_DATA_COLLECT_AGREE4:
                    RemotePlayCtlMethods.enablebiPtr(true);
                    break;
                case SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE:
                case SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE2:
                case SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE3:
                case SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE4:
                    RemotePlayCtlMethods.enablebiPtr(false);
                    break;
            }
            
            // HDR is enabled only when the saved value equals SETTING_VALUE_HDR_DS4_ON.
            RemotePlayCtlMethods.setEnableHdrStreamPtr(settingValue.EnableHdrValue == SettingValue.SETTING_VALUE_HDR_DS4_ON);
        }

        /// <summary>
        /// Runs the start check on a thread-pool thread, then re-enables the start-page buttons.
        /// Invoke keeps the button change on the UI thread whichever thread the continuation
        /// resumes on. Returns false for the offline and pending-update cases.
        /// </summary>
        private async Task<bool> ReadCheckFinishFileAsync()
        {
            bool ret = await Task.Run(new Func<bool>(CheckStartUpState));
            this.Invoke(new MethodInvoker(() => StartUpWPF.SetStartPageButtonEnable(true)));
            return ret;
        }

        /// <summary>
        /// Worker-thread body of the start check. The order matters: settings are pushed with
        /// UpdateDs4 and polling is stopped, then the offline case is handled, then a pending
        /// update, and only then the normal mapping from startupType to a result. Dialogs and the
        /// StartUpEvent call go through Invoke because this runs off the UI thread.
        /// </summary>
        private bool CheckStartUpState()
        {
            StartUpEventArgs args = new StartUpEventArgs();
            IntPtr getCommonDataPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_UI_CONFIG, NativeDefine.UICONFIG_IS_COMMON_DATA_VALID, getCommonDataPtr);
            Marshal.FreeCoTaskMem(getCommonDataPtr);

            //ds4情報更新
            UpdateDs4();
            timer.Stop();
            // Offline handling: START_CONNECTION still connects, OTHER_REQUEST skips the update
            // step, and OTHER_CONNECTION or CANCEL send the user back to the key-wait screen. The
            // data-collection flag is also switched off.
            if (!NetworkConnectivityChecker.IsConnectedInternet())
            {
                switch (startupType)
                {
                    case SATARTUP_PROC_TYPE.START_CONNECTION:
                        Ds4Update();
                        args.result = STARTUP_RESULT.STARTUP_RESULT_CONNECT;
                        break;
                    case SATARTUP_PROC_TYPE.OTHER_REQUEST:
                        args.result = STARTUP_RESULT.STARTUP_RESULT_SKIP_UPDATE;
                        break;
                    case SATARTUP_PROC_TYPE.OTHER_CONNECTION:
                    case SATARTUP_PROC_TYPE.CANCEL:
                        args.result = STARTUP_RESULT.STARTUP_RESULT_RETURN_KEYWAIT;
                        break;
                }
                RemotePlayCtlMethods.enablebiPtr(false);
                // For CANCEL the other-device message is shown first, and cancelling it returns
                // without raising any result.
                this.Invoke(new MethodInvoker(() =>
                {
                    if (startupType == SATARTUP_PROC_TYPE.CANCEL)
                    {
                        NormalMessage connectMessage = new NormalMessage(RpUIres.ConnectToOtherDeviceTitle, RpUIres.ConnectToOtherDeviceMessage, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK, 0, true);
                        connectMessage.ShowDialog();
                        connectMessage.Dispose();
                        if (connectMessage.NormalMessageResult == MESSAGE_DIALOG_RESULT.RESULT_CANCEL)
                        {
                            return;
                        }
                    }
                    StartUpHandler(this, args);
                }));
                return false;
            }

            // A pending update takes priority over every startupType, and the download notice
            // raises the result itself.
            if (IsUpdate)
            {
                this.Invoke(new MethodInvoker(() => CheckDownloadNotice()));
                return false;
            }
            // Online mapping: START_CONNECTION updates the connection target and connects, while
            // each of the other types reports its own failure result for the subscriber to tell
            // apart.
            switch (startupType)
            {
                case SATARTUP_PROC_TYPE.START_CONNECTION:
                    Ds4Update();
                    args.result = STARTUP_RESULT.STARTUP_RESULT_CONNECT;
                    break;
                case SATARTUP_PROC_TYPE.OTHER_REQUEST:
                    args.result = STARTUP_RESULT.STARTUP_RESULT_FAIL_CONNECT_ALREADY;
                    break;
                case SATARTUP_PROC_TYPE.OTHER_CONNECTION:
                    args.result = STARTUP_RESULT.STARTUP_RESULT_FAIL;
                    break;
                case SATARTUP_PROC_TYPE.CANCEL:
                    args.result = STARTUP_RESULT.STARTUP_RESULT_FAIL_CONNECT_OTHER;
                    // Resets the count so the deviceCount < 0 checks below hold until a
                    // DBT_DEVICECOUNT message reports the new count. The play-request command is
                    // then sent to the native side.
                    deviceCount = -1;
                    SendCommandStruct output = new SendCommandStruct
                    {
                        command = (int)E_COMMAND_ID.COMMAND_RM_PLAY_REQUEST,
                        subNo = 0x0,
                    };
                    // Copies the command into unmanaged memory for the native call and frees it
                    // afterwards. fDeleteOld is false because the block was just allocated.
                    IntPtr commandPtr = Marshal.AllocHGlobal(Marshal.SizeOf<SendCommandStruct>(output));
                    Marshal.StructureToPtr<SendCommandStruct>(output, commandPtr, false);
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_UI_CONFIG, NativeDefine.UICONFIG_SEND_REMOTE_PLAY_COMMAND, commandPtr);
                    Marshal.FreeHGlobal(commandPtr);
                    break;
                default:
                    break;
            }
            // Back on the UI thread. If no device count has arrived yet, cancelling the message
            // aborts; otherwise a WaitDialog is shown before the result is raised. If a count
            // arrived while the message was open, the wait is skipped.
            this.Invoke(new MethodInvoker(() =>
            {
                if (startupType == SATARTUP_PROC_TYPE.CANCEL)
                {
                    NormalMessage connectMessage = new NormalMessage(RpUIres.ConnectToOtherDeviceTitle, RpUIres.ConnectToOtherDeviceMessage, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK, 0, true);
                    connectMessage.ShowDialog();
                    connectMessage.Dispose();
                    if (deviceCount < 0 && connectMessage.NormalMessageResult == MESSAGE_DIALOG_RESULT.RESULT_CANCEL)
                    {
                        return;
                    }
                    if (deviceCount < 0)
                    {
                        WaitDialog waitDialog = new WaitDialog();
                        waitDialog.ShowDialog();
                        waitDialog.Dispose();
                    }
                }
                StartUpHandler(this, args);
            }));
            return true;
        }

        //---------------
        public void CheckDeviceList()
        {
            StartUpEventArgs args = new StartUpEventArgs();
            if (deviceCount <= 0)
            {
                HintDialog hintDialog = new HintDialog(HintDialog.HINT_TYPE.PRIMARY_DEVICE_NOT_FOUND);
                hintDialog.ShowDialog();
                if (hintDialog.DialogResult == DialogResult.OK)
                {
                    args.result = STARTUP_RESULT.STARTUP_RESULT_RETURN_KEYWAIT;
                    StartUpHandler(this, args);
                }
                hintDialog.Dispose();
                return;
            }
            if (deviceCount == 1)
            {
                // With a single device, the native call fills ptrOut with a
                // ResponseGetRegisteredDevice, which is read before the finally block frees it. An
                // existing registration connects; otherwise the result is a failure and the
                // returned index becomes the selected device.
                ResponseGetRegisteredDevice response = new ResponseGetRegisteredDevice();
                IntPtr ptrOut = Marshal.AllocHGlobal(Marshal.SizeOf<ResponseGetRegisteredDevice>(response));
                try
                {
                    RegisteredDeviceInformationChange registeredDeviceInfo = new RegisteredDeviceInformationChange
                    {
                        input = IntPtr.Zero,
                        index = deviceCount,
                        output = ptrOut,
                    };
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_UI_CONFIG, NativeDefine.UICONFIG_REGISTERED_DEVICE_INFORMATION_CHANGED, registeredDeviceInfo);
                    response = (ResponseGetRegisteredDevice)Marshal.PtrToStructure(ptrOut, response.GetType());
                }
                finally
                {
                    Marshal.FreeHGlobal(ptrOut);
                }
                if (response.isExisted)
                {
                    args.result = STARTUP_RESULT.STARTUP_RESULT_CONNECT;
                }
                else
                {
                    args.result = STARTUP_RESULT.STARTUP_RESULT_FAIL;
                    RemotePlayCtlMethods.setSelectedDeviceListIndexPtr((int)response.index);
                }
            }
            else
            {
                DeviceList deviceList;
                // Reopens the list each time it closes with Retry, dimming the background only
                // while the list is shown.
                do
                {
                    deviceList = new DeviceList(deviceCount, RpUIres.NoRemotePlayDevice, RpUIres.ReturnToMainPage);
                    StartUpWPF.SetBackgroundDimmerVisibility(true);
                    deviceList.ShowDialog();
                    deviceList.Dispose();
                    StartUpWPF.SetBackgroundDimmerVisibility(false);
                } while (deviceList.DialogResult == DialogResult.Retry);

                // Cancel leaves without raising any result. OK selects the chosen index and
                // reports connect for registered data, or failure otherwise.
                if (deviceList.DialogResult == DialogResult.Cancel)
                {
                    return;
                }
                if (deviceList.DialogResult == DialogResult.OK)
                {
                    if (deviceList.IsRegisteredDeviceData)
                    {
                        args.result = STARTUP_RESULT.STARTUP_RESULT_CONNECT;
                        RemotePlayCtlMethods.setSelectedDeviceListIndexPtr(deviceList.SelectedIndex);
                    }
                    else
                    {
                        args.result = STARTUP_RESULT.STARTUP_RESULT_FAIL;
                        RemotePlayCtlMethods.setSelectedDeviceListIndexPtr(deviceList.SelectedIndex);
                    }
                }
            }
            StartUpHandler(this, args);
        }
        /// <summary>
        /// The check runs asynchronously, so this returns at once; the buttons stay disabled until
        /// ReadCheckFinishFileAsync re-enables them.
        /// </summary>
        public void RemotePlayStart()
        {
            //シェアシーク中はボタン無効化して開始
            StartUpWPF.SetStartPageButtonEnable(false);
            ReadCheckFinishFileAsync();
        }

        /// <summary>
        /// Connects straight to the registered device and skips the start check. It sets the native
        /// connection target from the registered device type, stops polling, pushes the video
        /// settings and raises a connect result.
        /// </summary>
        public void RemotePlayStartConnectToRegisterdDevice()
        {
            RegisteredDeviceInfo registeredDeviceInfo = new RegisteredDeviceInfo();
            // The native call fills this buffer, and the struct is read before the memory is
            // freed.
            IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf<RegisteredDeviceInfo>(registeredDeviceInfo));
            RemotePlayCtlMethods.getRegisteredDeviceInfoPtr(ptr);
            registeredDeviceInfo = (RegisteredDeviceInfo)Marshal.PtrToStructure(ptr, registeredDeviceInfo.GetType());
            RemotePlayCtlMethods.setConnecttionTargetPtr(registeredDeviceInfo.deviceType);
            Marshal.FreeCoTaskMem(ptr);
            timer.Stop();
            UpdateDs4();
            StartUpEventArgs args = new StartUpEventArgs();
            args.result = STARTUP_RESULT.STARTUP_RESULT_CONNECT;
            StartUpHandler(this, args);
        }
        /// <summary>
        /// Selects the same target as RemotePlayStartConnectToRegisterdDevice but neither stops the
        /// timer nor raises a result. CheckStartUpState calls it before reporting a connect.
        /// </summary>
        private void Ds4Update()
        {
            RegisteredDeviceInfo registeredDeviceInfo = new RegisteredDeviceInfo();
            IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf<RegisteredDeviceInfo>(registeredDeviceInfo));
            RemotePlayCtlMethods.getRegisteredDeviceInfoPtr(ptr);
            registeredDeviceInfo = (RegisteredDeviceInfo)Marshal.PtrToStructure(ptr, registeredDeviceInfo.GetType());
            RemotePlayCtlMethods.setConnecttionTargetPtr(registeredDeviceInfo.deviceType);
            Marshal.FreeCoTaskMem(ptr);
            UpdateDs4();
        }
        // ダイアログ表示時にエラーになるためInvokeで呼び出す
        private void CheckDownloadNotice()
        {
            StartUpEventArgs args = new StartUpEventArgs();
            string downloadUrl = string.Empty;
            string sha256Str = string.Empty;

            // The empty struct is copied into unmanaged memory so the native call can fill in the
            // download URL and the SHA-256 string. Both are read back before the block is freed.
            DownloadStrings downloadStrings = new DownloadStrings();
            IntPtr downloadStringsPtr = Marshal.AllocHGlobal(Marshal.SizeOf<DownloadStrings>(downloadStrings));
            Marshal.StructureToPtr<DownloadStrings>(downloadStrings, downloadStringsPtr, false);
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_UI_CONFIG, NativeDefine.UICONFIG_GET_BOOT_APP_DESC, downloadStringsPtr);
            DownloadStrings sendOutput = Marshal.PtrToStructure<DownloadStrings>(downloadStringsPtr);
            Marshal.FreeHGlobal(downloadStringsPtr);

            downloadUrl = sendOutput.downloadUrl.ToString();
            sha256Str = sendOutput.downloadSha256.ToString();
            NormalMessage clientDownloadNotice = new NormalMessage(RpUIres.ClientDownloadNotice, MESSAGE_DIALOG_SHOW_TYPE.SHOW_YESNO, (int)BUTTON_TYPE.YESNO, false);
            clientDownloadNotice.ShowDialog();
            MESSAGE_DIALOG_RESULT ret = clientDownloadNotice.NormalMessageResult;
            clientDownloadNotice.Dispose();
            // Yes runs the download dialog with the URL and hash, then reports that the update
            // finished.
            if (ret == MESSAGE_DIALOG_RESULT.RESULT_YES)
            {
                DownloadProgress downloadProgress = new DownloadProgress
                {
                    DownloadUrl = downloadUrl,
                    Sha256Str = sha256Str
                };
                downloadProgress.ShowDialog();
                downloadProgress.Dispose();
                args.result = STARTUP_RESULT.STARTUP_RESULT_UPDATE_FINISH;
                StartUpHandler(this, args);
                return;
            }
            else if (ret == MESSAGE_DIALOG_RESULT.RESULT_NO)
            {
                // No shows a cancellation notice, then checks whether the common data is valid. A
                // positive value lets startup skip the update; any other value returns to the
                // key-wait screen.
                NormalMessage cancellationNotice = new NormalMessage(RpUIres.CancellationNotice, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK);
                cancellationNotice.ShowDialog();
                cancellationNotice.Dispose();

                IntPtr getCommonDataPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
                RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_UI_CONFIG, NativeDefine.UICONFIG_IS_COMMON_DATA_VALID, getCommonDataPtr);
                var isCommonDataValid = Marshal.PtrToStructure<int>(getCommonDataPtr);
                Marshal.FreeCoTaskMem(getCommonDataPtr);
                if (isCommonDataValid > 0)
                {
                    args.result = STARTUP_RESULT.STARTUP_RESULT_SKIP_UPDATE;
                }
                else
                {
                    args.result = STARTUP_RESULT.STARTUP_RESULT_RETURN_KEYWAIT;
                }
                StartUpHandler(this, args);
                return;
            }

        }
        /// <summary>
        /// Polls the same native DS4 state value as StartUpScrrenInit on each tick: zero shows the
        /// disconnected mode, and any other value shows the connected one.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_UI_CONFIG, NativeDefine.UICONFIG_GET_DS4_ESTIMATED, ptr);
            var ds4State = Marshal.PtrToStructure<int>(ptr);
            Marshal.FreeCoTaskMem(ptr);
            if (ds4State == 0)
            {
                StartUpWPF.SetConnectMode(StartUpWPF.CONNECT_DS4_MODE.DISCONNECT_DS4);
            }
            else
            {
                StartUpWPF.SetConnectMode(StartUpWPF.CONNECT_DS4_MODE.CONNECT_DS4);
            }
        }
        /// <summary>
        /// Receives window messages from the hosting form. Only WM_DEVICECHANGE is handled, and its
        /// wParam carries the DBT_ codes that select each case.
        /// </summary>
        public void LocalWndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_DEVICECHANGE:
                    switch ((int)(uint)m.WParam)
                    {
                        // Fetches the NAT type check result and passes it on only if a Setting
                        // dialog is open; with no dialog the result is dropped.
                        case DBT_CONFIGCHANGED:
                            {
                                NatTypeCheckResult natResult = new NatTypeCheckResult();
                                IntPtr ptrSend = Marshal.AllocHGlobal(Marshal.SizeOf(natResult));
                                Marshal.StructureToPtr(natResult, ptrSend, false);
                                RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_UI_CONFIG, NativeDefine.UICONFIG_GET_NAT_TYPE_CHECK_RESULT, ptrSend);
                                NatTypeCheckResult sendOutput = Marshal.PtrToStructure<NatTypeCheckResult>(ptrSend);
                                Marshal.FreeHGlobal(ptrSend);
                                settingPage?.NotifyNatTypeCheckResult(sendOutput.natType, sendOutput.delayType);
                                break;
                            }
                        // Re-runs StartUpScrrenInit, which also restarts the timer, then forwards
                        // lParam to an open Setting dialog.
                        case DBT_DEVICEARRIVAL:
                            StartUpScrrenInit();
                            settingPage?.NotifyRemoveComplete((int)m.LParam);
                            break;
                        case DBT_DEVICEREMOVECOMPLETE:
                            settingPage?.NotifyStopComplete();
                            break;
                        case DBT_DEVICEQUERYREMOVE:
                            // Starts a connection only when the common data is valid and lParam
                            // carries the DBT_CONFIGCHANGED bit or the DBT_FROMSQUAREPLAY bit. The
                            // two bits are tested separately, so either one is enough.
                            IntPtr getCommonDataPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
                            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_UI_CONFIG, NativeDefine.UICONFIG_IS_COMMON_DATA_VALID, getCommonDataPtr);
                            var isCommonDataValid = Marshal.PtrToStructure<int>(getCommonDataPtr);
                            Marshal.FreeCoTaskMem(getCommonDataPtr);
                            if (isCommonDataValid > 0)
                            {
                                if ((((int)m.LParam & DBT_CONFIGCHANGED) == DBT_CONFIGCHANGED) || (((int)m.LParam & DBT_FROMSQUAREPLAY) == DBT_FROMSQUAREPLAY))
                                {
                                    startupType = SATARTUP_PROC_TYPE.START_CONNECTION;
                                    RemotePlayStart();
                                }
                            }
                            break;
                        case DBT_DEVICECOUNT:
                            {
                                // Negative counts are clamped to zero, so -2 stores 0 and 3 stores
                                // 3. After this message deviceCount stays above -1 until
                                // CheckStartUpState resets it.
                                int lParam = (int)m.LParam;
                                deviceCount = lParam >= 0 ? lParam : 0;
                                break;
                            }
                        case DBT_REMOVECOUNT:
                            // Negative counts are ignored. A count of zero turns the DISPLAYED_2
                            // data-collection state into DISAGREE3.
                            int count = (int)m.LParam;
                            if (count < 0)
                            {
                                break;
                            }

                            SettingValue sv = new SettingValue();
                            if (count == 0)
                            {
                                if (sv.DataCollectionValue == SettingValue.SETTING_VALUE_DATA_COLLECT_DISPLAYED_2)
                                {
                                    sv.DataCollectionValue = SettingValue.SETTING_VALUE_DATA_COLLECT_DISAGREE3;
                                }
                            }

                            if (!sv.DisplayedHWKeyboardNoticeValue)
                            {

                                int majorVersion = sv.GetBootAppMajorVersion();
                                int minorVersion = sv.GetBootAppMinorVersion();
                                // && binds tighter than ||, so the notice is marked as displayed
                                // for version 4.4 or later: 4.3 does not qualify, while 4.4 and
                                // 5.0 do.
                                if (majorVersion == 4 && minorVersion >= 4 || majorVersion > 4)
                                {
                                    sv.DisplayedHWKeyboardNoticeValue = true;
                                }
                            }
                            // Records this assembly's product version, formatted from its four
                            // parts with RemoteplayUIVersion, as the account-confirmed version.
                            var fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                            string thisVersion = string.Format(NativeDefine.RemoteplayUIVersion, fvi.ProductMajorPart, fvi.ProductMinorPart, fvi.ProductBuildPart, fvi.ProductPrivatePart);
                            sv.AccountConfirmedVersionValue = thisVersion;
                        break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the flag that CheckStartUpState reads, so it must be called before the check runs
        /// for the download notice to appear.
        /// </summary>
        public void SetUpdateResult(bool isNeedUpdate)
        {
            IsUpdate = isNeedUpdate;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout: one ElementHost hosting the StartUpWPF view, sized with
        /// orgToControlWidth and orgToControlHeight from the screen constants and one pixel
        /// narrower than the full width. It also hooks Enter to UserControl_Enter.
        /// </summary>
        private void InitializeComponent()
        {
            //WPF化
            this.ehmMain = new System.Windows.Forms.Integration.ElementHost();
            this.StartUpWPF = new StartUpWPF();
            this.SuspendLayout();
            // 
            // ehm_main
            // 
            this.ehmMain.Location = new Point(0, 0);
            this.ehmMain.Name = "ehm_main";
            this.ehmMain.Size = new Size(orgToControlWidth(SCREEN_WIDTH) - 1, orgToControlHeight(SCREEN_HEIGHT));
            this.ehmMain.TabIndex = 2;
            this.ehmMain.Text = "ehm_main";
            this.ehmMain.Child = this.StartUpWPF;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ehmMain);
            this.Name = "StartUp";
            //-----
            this.Size = new System.Drawing.Size(orgToControlWidth(SCREEN_WIDTH) - 1, orgToControlHeight(SCREEN_HEIGHT));
            this.Enter += new System.EventHandler(this.UserControl_Enter);
            this.ResumeLayout(false);
        }

        private struct tagRAWINPUT
        {
            public uint dwType;
            public uint dwSize;
            public short usFlags;
            public short usReserved;
            public int hDevice;
            public int wParam;
            public int ulButtons;
            public short usButtonFlags;
            public short usButtonData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] ulRawButtons;
            public int lLastX;
            public int lLastY;
            public int ulExtraInformation;
            public short usMakeCode;
            public byte bReserved1;
            public byte bReserved2;
            public short data0;
            public short data1;
            public short data2;
            public short data3;
            public short data4;
            public short data5;
            public short data6;
            public short data7;
        }
    }
}
