using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using RemoteplayUI.page;

namespace RemoteplayUI
{
    /// <summary>
    /// The streaming window (the pages call it StreamingForm). Its handle is the engine's video
    /// window, and the engine posts COMMON_STREAMING_CALL_BACK to it with a STREAMING_RESULT or
    /// COMMON_API code, which the streaming page reads. The engine's events, WM_REMOTEPLAY_NOTIFY
    /// with an RpEvent code in WParam and its value in LParam (quality, prohibited content, pad,
    /// mic, controller update), go to the main window, which hands them on to LocalWndProc. The
    /// overlays take no input of their own: the pointer over this window is turned into their calls
    /// here.
    /// </summary>
    public class Form2 : Form
    {
        public const string MS_SHELL_DLG = "MS Shell Dlg";
        public const int COMMON_STREAMING_CALL_BACK = 1096;
        private const int WM_REMOTEPLAY_NOTIFY = 1095;
        // Same as the connecting page's: the connection target 0 is a PS4.
        private const int HOST_TYPE_PS4 = 0;
        // Heights and sizes at 96 DPI: the tool bar strip at the bottom and the volume panel.
        private const int TOOLBAR_HEIGHT = 80;
        private const int VOLUME_PANEL_WIDTH = 81;
        private const int VOLUME_PANEL_HEIGHT = 238;
        // The tool bar's lowest battery level still drawn as half full is above this.
        private const int LOW_BATTERY_LEVEL = 5;
        private const int BATTERY_CHARGE_STATE_DISCHARGING = 0;
        private const int PAD_BATTERY_INTERVAL = 5000;

        private enum ToolBarButton
        {
            None,
            Ps,
            Share,
            Option,
            FullScreen,
            MicIn,
            Volume,
        }

        public event Form2EventHandler Form2Event;

        private Streaming streamingPage;
        /// <summary>
        /// The ElementHost of the prohibited-content view. It is held as a Control, and the view is
        /// reached through it, so that this class carries no WPF-typed field: the engine test
        /// console keeps a Form2 field and must load under Mono, where WPF does not exist.
        /// </summary>
        private Control prohibitHost;
        private StreamingToolBar toolBar;
        private SoundVolume soundVolume;
        private AlertMessage alertMessage;
        private LowQualityMessage lowQualityMessage;
        private Timer batteryTimer;
        private SettingValue settingValue;
        private float dpiScale;
        private float toolBarRatio;
        private bool loaded;
        private bool toolBarShown;
        private bool volumeFading;
        private bool volumeDragging;
        private bool isLowBattery;
        private ToolBarButton pressedButton;
        private Point normalLocation;
        private Size normalClientSize;
        private Rectangle fullScreenRestoreBounds;
        private FormWindowState fullScreenRestoreState;
        private bool closeAsked;
        private FORM2_EVENT closeResult;

        /// <summary>
        /// True from the moment the window is going away (the user chose to close it, or the
        /// session ended), so the streaming page shows no disconnect dialog over it.
        /// </summary>
        public bool IsClosingStreamingWindow { get; private set; }

        public Form2()
        {
            InitializeComponent();
            settingValue = new SettingValue();
            StartPosition = FormStartPosition.Manual;
            normalLocation = new Point(settingValue.WindowPositionX, settingValue.WindowPositionY);
            normalClientSize = new Size(settingValue.WindowWidthSize, settingValue.WindowHeightSize);
            Location = normalLocation;
            ClientSize = normalClientSize;
            if (settingValue.WindowMaxSize)
            {
                WindowState = FormWindowState.Maximized;
            }

            streamingPage.SetScreenForm(this);
            streamingPage.StreamingEvent += new StreamingEventHandler(StreamingPage_StreamingEvent);
            ProhibitView().ProhibitContentsWpfEvent += new ProhibitContentsWpfEventHandler(ProhibitView_ProhibitContentsWpfEvent);

            toolBar = new StreamingToolBar();
            toolBar.StreamingToolBarEvent += new StreamingToolBarEventHandler(ToolBar_StreamingToolBarEvent);
            soundVolume = new SoundVolume();
            alertMessage = new AlertMessage(this);
            lowQualityMessage = new LowQualityMessage();
            batteryTimer = new Timer();
            batteryTimer.Interval = PAD_BATTERY_INTERVAL;
            batteryTimer.Tick += new EventHandler(BatteryTimer_Tick);

            // The tool bar lays out its buttons with the screen DPI over ConstantTable.Float(1);
            // the hit test below uses the same ratio.
            Graphics graphics = CreateGraphics();
            dpiScale = graphics.DpiX / 96f;
            toolBarRatio = graphics.DpiX / ConstantTable.Float(1);
            graphics.Dispose();
            Padding = new Padding(0, 0, 0, (int)(TOOLBAR_HEIGHT * dpiScale));
        }

        public void ShowProhibit(bool show)
        {
            if (show)
            {
                int target;
                RemotePlayCtlMethods.getConnecttionTargetPtr(out target);
                ProhibitView().Init(dpiScale, target == HOST_TYPE_PS4);
                soundVolume.HideSoundVolume();
            }
            toolBar.IsProhibitMode = show;
            prohibitHost.Visible = show;
        }

        /// <summary>
        /// The message is shown once until the next sign-out, which re-arms
        /// FirstLowQualityMessageValue; hiding always hides it. A minimised window has no width
        /// to lay the message out in, so it waits for a later report.
        /// </summary>
        public void ShowLowQualityIcon(bool show)
        {
            if (!show)
            {
                lowQualityMessage.Hide();
                return;
            }
            if (settingValue.FirstLowQualityMessageValue && WindowState != FormWindowState.Minimized)
            {
                settingValue.FirstLowQualityMessageValue = false;
                lowQualityMessage.Show();
                lowQualityMessage.ShowMesage(RpUIres.quality_lowered_msg, ClientSize.Width);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RemotePlayCtlMethods.sendvideohPtr(Handle);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            toolBar.Owner = this;
            soundVolume.Owner = this;
            alertMessage.Owner = this;
            lowQualityMessage.Owner = this;
            // Show runs the tool bar's Load, which starts its timers and its pacing thread; the
            // bar then slides in, and out again once the pointer is elsewhere.
            toolBar.Show();
            soundVolume.SoundVolumeStart();
            loaded = true;
            LayoutOverlays(true);
            SlideToolBar(true);
            ApplySoundVolume();
            UpdatePadBattery();
            batteryTimer.Start();
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            KeepNormalBounds();
            LayoutOverlays(false);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            KeepNormalBounds();
            if (IsHandleCreated && WindowState != FormWindowState.Minimized)
            {
                RemotePlayCtlMethods.resizewinPtr(ClientSize.Width, ClientSize.Height);
            }
            LayoutOverlays(true);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            streamingPage.LocalWndProc(ref m);
        }

        /// <summary>The main window's messages while this window is shown: it takes the engine's events.</summary>
        public void LocalWndProc(ref Message m)
        {
            // The overlays are placed and sized once the window has loaded.
            if (m.Msg == WM_REMOTEPLAY_NOTIFY && loaded)
            {
                EngineEvent((RpEvent)(int)m.WParam, (int)m.LParam);
            }
        }

        /// <summary>
        /// Only a close by the user asks, and only then is Form2Event raised; a close because the
        /// session ended just closes. An owned tool bar refuses its owner's close, which marks
        /// this close cancelled: it is closed here instead.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!IsClosingStreamingWindow)
            {
                IsClosingStreamingWindow = true;
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    closeAsked = true;
                    closeResult = FORM2_EVENT.EVENT_SHUTDOWN;
                    CloseDialog closeDialog = new CloseDialog(settingValue.EnableConsoleInRestModeValue == 1);
                    closeDialog.ShowDialog(this);
                    settingValue.EnableConsoleInRestModeValue = closeDialog.NeedConsoleStandby ? 1 : 0;
                    if (closeDialog.NeedConsoleStandby)
                    {
                        closeResult = FORM2_EVENT.EVENT_CONSOLE_STANDBY;
                        RemotePlayCtlMethods.requestTargetOnStandbyPtr();
                    }
                    closeDialog.Dispose();
                }
            }
            e.Cancel = false;
            base.OnFormClosing(e);

            settingValue.WindowPositionX = normalLocation.X;
            settingValue.WindowPositionY = normalLocation.Y;
            settingValue.WindowWidthSize = normalClientSize.Width;
            settingValue.WindowHeightSize = normalClientSize.Height;
            settingValue.WindowMaxSize = WindowState == FormWindowState.Maximized;
            settingValue.WriteStreamingWindowParam();

            // Hiding the panel ends a fade and saves a changed volume before its thread stops.
            batteryTimer.Stop();
            toolBar.StopStreamingToolBar();
            soundVolume.HideSoundVolume();
            soundVolume.SoundVolumeStop();
            alertMessage.StopAlertMessage();
            toolBar.Close();
            soundVolume.Close();
            alertMessage.Close();
            lowQualityMessage.Close();
        }

        /// <summary>
        /// Form2Event goes out before FormClosed, so a subscriber knows the user's choice first.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (closeAsked)
            {
                Form2EventArgs args = new Form2EventArgs();
                args.result = closeResult;
                Form2Event?.Invoke(this, args);
            }
            base.OnFormClosed(e);
        }

        /// <summary>
        /// The session is over either way; a disconnect has already shown its dialog. During the
        /// user's own close the window is already going.
        /// </summary>
        private void StreamingPage_StreamingEvent(object sender, StreamingEventArgs e)
        {
            if (!IsClosingStreamingWindow && (e.result == STREAMING_RESULT.END_SUCCESSFULLY || e.result == STREAMING_RESULT.ERR_DISCONNECTED))
            {
                IsClosingStreamingWindow = true;
                Close();
            }
        }

        private void ProhibitView_ProhibitContentsWpfEvent(object sender, ProhibitContentsWpfEventArgs e)
        {
            if (e.result == PROHIBIT_CONTENTS_WPF_EVENT.EVENT_HOME_BUTTON_CLICKED)
            {
                RemotePlayCtlMethods.requestTargetToHomeScreenPtr();
            }
        }

        private void ToolBar_StreamingToolBarEvent(object sender, StreamingToolBarEventArgs e)
        {
            if (e.result == STREAMING_TOOLBAR_EVENT.EVENT_HIDE_TOOLBAR_COMPLETE && soundVolume.isVisible())
            {
                soundVolume.HideSoundVolume();
            }
        }

        private void BatteryTimer_Tick(object sender, EventArgs e)
        {
            UpdatePadBattery();
        }

        /// <summary>
        /// The engine's three battery values are: pad connected (non-zero), level, charge state.
        /// Falling to a low level while discharging raises one alert and the tool bar's blink.
        /// </summary>
        private void UpdatePadBattery()
        {
            int connected;
            int level;
            int chargeState;
            RemotePlayCtlMethods.getpadbatPtr(out connected, out level, out chargeState);
            toolBar.BatteryConnected = connected != 0;
            toolBar.BatteryLevel = level;
            toolBar.ChargeState = chargeState;
            bool low = connected != 0 && chargeState == BATTERY_CHARGE_STATE_DISCHARGING && level <= LOW_BATTERY_LEVEL;
            if (low && !isLowBattery)
            {
                alertMessage.ShowAlert(AlertIconType.TYPE_CONTROLLER_LOW_BATTERY);
                toolBar.StartNoBatteryAnimation();
            }
            isLowBattery = low;
        }

        private void EngineEvent(RpEvent code, int value)
        {
            switch (code)
            {
                // As in the test console: zero or less is low quality.
                case RpEvent.BELRAVEL_RP_EVENT_NETWORK_QUALITY:
                    ShowLowQualityIcon(value <= 0);
                    break;
                case RpEvent.BELRAVEL_RP_EVENT_PROHIBIT_STATUS:
                    ShowProhibit(value != 0);
                    break;
                case RpEvent.BELRAVEL_RP_EVENT_PAD_CONNECTED:
                    UpdatePadBattery();
                    break;
                case RpEvent.BELRAVEL_RP_EVENT_PAD_DISCONNECTED:
                    toolBar.BatteryConnected = false;
                    alertMessage.ShowAlert(AlertIconType.TYPE_CONTROLLER_DISCONNECTED);
                    break;
                case RpEvent.BELRAVEL_RP_MIC_EVENT_CODE_START_SUCCESS:
                    toolBar.MicInState = MIC_IN_STATE.ACTIVE;
                    break;
                case RpEvent.BELRAVEL_RP_MIC_EVENT_CODE_STOP_COMPLETE:
                    toolBar.MicInState = MIC_IN_STATE.MUTE;
                    alertMessage.ShowAlert(AlertIconType.TYPE_MIC_OFF);
                    break;
                // The value of a connect change is non-zero when a mic is there.
                case RpEvent.BELRAVEL_RP_MIC_EVENT_MIC_CONNECT_CHANGE:
                    if (value != 0)
                    {
                        if (toolBar.MicInState == MIC_IN_STATE.NO_MIC)
                        {
                            toolBar.MicInState = MIC_IN_STATE.MUTE;
                        }
                        break;
                    }
                    toolBar.MicInState = MIC_IN_STATE.NO_MIC;
                    alertMessage.ShowAlert(AlertIconType.TYPE_NO_MIC);
                    break;
                case RpEvent.BELRAVEL_RP_MIC_EVENT_CODE_START_FAIL:
                case RpEvent.BELRAVEL_RP_MIC_EVENT_CODE_DISCONNECT:
                    toolBar.MicInState = MIC_IN_STATE.NO_MIC;
                    alertMessage.ShowAlert(AlertIconType.TYPE_NO_MIC);
                    break;
                case RpEvent.BELRAVEL_RP_MIC_EVENT_MIC_VOLUME_DETECTED:
                    if (toolBar.MicInState == MIC_IN_STATE.ACTIVE)
                    {
                        toolBar.MicVolumeDetected();
                    }
                    break;
                case RpEvent.BELRAVEL_RP_EVENT_PRESSED_MUTE_BUTTON:
                    ToggleMic();
                    break;
                case RpEvent.BELRAVEL_RP_EVENT_DEVICE_INPUT_PROHIBITION_STATUS:
                    toolBar.MicInState = (value != 0) ? MIC_IN_STATE.PROHIBIT : MIC_IN_STATE.MUTE;
                    break;
                // The value tells the two kinds of controller apart: 0 is the first.
                case RpEvent.BELRAVEL_RP_EVENT_UPDATE_CONTROLLER_FW_VERSION:
                    alertMessage.ShowAlert((value == 0) ? AlertIconType.TYPE_CONTROLLER_UPDATE_BOND : AlertIconType.TYPE_CONTROLLER_UPDATE_HUNT);
                    break;
            }
        }

        /// <summary>
        /// The mic button and the pad's mute button: the engine answers a start or a stop with a
        /// mic event, which sets the tool bar's state.
        /// </summary>
        private void ToggleMic()
        {
            switch (toolBar.MicInState)
            {
                case MIC_IN_STATE.ACTIVE:
                    RemotePlayCtlMethods.stopmicPtr();
                    break;
                case MIC_IN_STATE.MUTE:
                    RemotePlayCtlMethods.startmicPtr();
                    break;
                case MIC_IN_STATE.NO_MIC:
                    alertMessage.ShowAlert(AlertIconType.TYPE_NO_MIC);
                    break;
            }
        }

        private void ApplySoundVolume()
        {
            toolBar.SoundVolume = soundVolume.SoundVolumeValue;
            RemotePlayCtlMethods.setVolumeForAppSpeakerPtr(soundVolume.SoundVolumeValue);
        }

        /// <summary>
        /// Full screen covers the screen the window is on without a frame; leaving it puts back
        /// the frame, the bounds and the state it had. The mode is on while the bounds change, so
        /// that they are not kept as the window's own.
        /// </summary>
        private void SetFullScreen(bool fullScreen)
        {
            if (fullScreen)
            {
                fullScreenRestoreState = WindowState;
                WindowState = FormWindowState.Normal;
                fullScreenRestoreBounds = Bounds;
                toolBar.IsFullScreenMode = true;
                FormBorderStyle = FormBorderStyle.None;
                Bounds = Screen.FromControl(this).Bounds;
                return;
            }
            FormBorderStyle = FormBorderStyle.Sizable;
            Bounds = fullScreenRestoreBounds;
            WindowState = fullScreenRestoreState;
            toolBar.IsFullScreenMode = false;
        }

        /// <summary>
        /// Position and client size to save: only those of the plain window, not maximised,
        /// minimised or full screen.
        /// </summary>
        private void KeepNormalBounds()
        {
            if (toolBar != null && WindowState == FormWindowState.Normal && !toolBar.IsFullScreenMode)
            {
                normalLocation = Location;
                normalClientSize = ClientSize;
            }
        }

        /// <summary>
        /// The tool bar spans the bottom of the client area, the volume panel stands on it above
        /// its volume button, and the alert and the low-quality message sit at the top.
        /// </summary>
        private void LayoutOverlays(bool resized)
        {
            if (!loaded || WindowState == FormWindowState.Minimized || ClientSize.Width <= 0)
            {
                return;
            }
            Point origin = PointToScreen(Point.Empty);
            int toolBarHeight = (int)(TOOLBAR_HEIGHT * dpiScale);
            toolBar.DisplayPosX = origin.X;
            toolBar.DisplayPosY = origin.Y + ClientSize.Height - toolBarHeight;
            toolBar.DisplaySizeWidth = ClientSize.Width;
            toolBar.DisplaySizeHeight = toolBarHeight;
            if (resized)
            {
                toolBar.ResizeWindow(true);
            }
            else
            {
                toolBar.Streaming_Form_Moved();
            }

            Rectangle volumeButton = ToolBarButtonBounds(ToolBarButton.Volume);
            soundVolume.DisplayPosX = volumeButton.X + volumeButton.Width / 2 - (int)(VOLUME_PANEL_WIDTH * dpiScale) / 2;
            soundVolume.DisplayPosY = toolBar.DisplayPosY - (int)(VOLUME_PANEL_HEIGHT * dpiScale);
            soundVolume.MoveWindow();

            alertMessage.DisplayPosX = origin.X;
            alertMessage.DisplayPosY = origin.Y;
            alertMessage.DisplayWidth = ClientSize.Width;
            if (resized)
            {
                alertMessage.ResizeWindow();
            }
            else
            {
                alertMessage.MoveWindow();
            }

            lowQualityMessage.DisplayPosX = origin.X;
            lowQualityMessage.DisplayPosY = origin.Y;
            lowQualityMessage.MoveWindow();
        }

        private Rectangle VolumePanelBounds()
        {
            return new Rectangle(soundVolume.DisplayPosX, soundVolume.DisplayPosY, (int)(VOLUME_PANEL_WIDTH * dpiScale), (int)(VOLUME_PANEL_HEIGHT * dpiScale));
        }

        /// <summary>
        /// A button's screen rectangle with the tool bar fully shown, from the same sizes and
        /// positions as StreamingToolBar.draw_toolbar.
        /// </summary>
        private Rectangle ToolBarButtonBounds(ToolBarButton button)
        {
            int width = toolBar.DisplaySizeWidth;
            int psSize = (int)(ConstantTable.Float(6) * toolBarRatio);
            int psY = (int)(ConstantTable.Float(51) * toolBarRatio);
            int psSpace = (int)(ConstantTable.Float(30) * toolBarRatio);
            int shareSize = (int)(ConstantTable.Float(2) * toolBarRatio);
            int shareY = (int)(ConstantTable.Float(2) * toolBarRatio);
            int fullScreenMargin = (int)(ConstantTable.Float(6) * toolBarRatio);
            int micSize = (int)(ConstantTable.Float(27) * toolBarRatio);
            int micMargin = (int)(ConstantTable.Float(1) * toolBarRatio);
            int micY = (int)(ConstantTable.Float(52) * toolBarRatio);
            int volumeMargin = (int)(ConstantTable.Float(28) * toolBarRatio);
            Rectangle bounds = Rectangle.Empty;
            switch (button)
            {
                case ToolBarButton.Ps:
                    bounds = new Rectangle((width - psSize) / 2, psY, psSize, psSize);
                    break;
                case ToolBarButton.Share:
                    bounds = new Rectangle((width - psSize) / 2 - psSpace - shareSize, shareY, shareSize, shareSize);
                    break;
                case ToolBarButton.Option:
                    bounds = new Rectangle((width + psSize) / 2 + psSpace, shareY, shareSize, shareSize);
                    break;
                case ToolBarButton.FullScreen:
                    bounds = new Rectangle(width - psSize - fullScreenMargin, psY, psSize, psSize);
                    break;
                case ToolBarButton.MicIn:
                    bounds = new Rectangle(width - micSize - micMargin, micY, micSize, micSize);
                    break;
                case ToolBarButton.Volume:
                    bounds = new Rectangle(width - micSize - volumeMargin, micY, micSize, micSize);
                    break;
            }
            bounds.Offset(toolBar.DisplayPosX, toolBar.DisplayPosY);
            return bounds;
        }

        /// <summary>
        /// In prohibit mode the tool bar draws only full screen, mic and battery.
        /// </summary>
        private ToolBarButton ToolBarButtonAt(Point screen)
        {
            ToolBarButton[] buttons = toolBar.IsProhibitMode
                ? new[] { ToolBarButton.FullScreen, ToolBarButton.MicIn }
                : new[] { ToolBarButton.Ps, ToolBarButton.Share, ToolBarButton.Option, ToolBarButton.FullScreen, ToolBarButton.MicIn, ToolBarButton.Volume };
            foreach (ToolBarButton button in buttons)
            {
                if (ToolBarButtonBounds(button).Contains(screen))
                {
                    return button;
                }
            }
            return ToolBarButton.None;
        }

        /// <summary>
        /// The tool bar slides in while the pointer is over its strip or the volume panel; the
        /// panel shows over the volume button and fades once the pointer has left both.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Point screen = PointToScreen(e.Location);
            if (volumeDragging)
            {
                soundVolume.VolumeSliderMoved(soundVolume.DisplayPosX, soundVolume.DisplayPosY, screen.X, screen.Y);
                ApplySoundVolume();
                return;
            }
            bool overVolume = ToolBarButtonAt(screen) == ToolBarButton.Volume
                || (soundVolume.isVisible() && VolumePanelBounds().Contains(screen));
            if (overVolume)
            {
                if (!soundVolume.isVisible())
                {
                    soundVolume.ShowSoundVolume();
                }
                else if (volumeFading)
                {
                    soundVolume.ResetHideSoundVolume();
                }
                volumeFading = false;
            }
            else if (soundVolume.isVisible() && !volumeFading)
            {
                soundVolume.FadeHideSoundVolume();
                volumeFading = true;
            }
            Rectangle strip = new Rectangle(toolBar.DisplayPosX, toolBar.DisplayPosY, toolBar.DisplaySizeWidth, toolBar.DisplaySizeHeight);
            SlideToolBar(overVolume || strip.Contains(screen));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (volumeDragging)
            {
                return;
            }
            if (soundVolume.isVisible() && !volumeFading)
            {
                soundVolume.FadeHideSoundVolume();
                volumeFading = true;
            }
            SlideToolBar(false);
        }

        private void SlideToolBar(bool show)
        {
            if (show == toolBarShown)
            {
                return;
            }
            toolBarShown = show;
            if (show)
            {
                toolBar.ShowToolBar();
            }
            else
            {
                toolBar.HideToolBar();
            }
        }

        /// <summary>
        /// A press on the volume panel moves its slider; a press on a tool bar button draws it
        /// pressed, and the PS, share and options buttons send their key to the console.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            Point screen = PointToScreen(e.Location);
            if (soundVolume.isVisible() && VolumePanelBounds().Contains(screen))
            {
                volumeDragging = true;
                soundVolume.VolumeSliderMoved(soundVolume.DisplayPosX, soundVolume.DisplayPosY, screen.X, screen.Y);
                ApplySoundVolume();
                return;
            }
            pressedButton = toolBarShown ? ToolBarButtonAt(screen) : ToolBarButton.None;
            switch (pressedButton)
            {
                case ToolBarButton.Ps:
                    toolBar.PsPressed = true;
                    RemotePlayCtlMethods.sendPadPtr((int)KeyCode.BELRAVEL_KEY_CODE_PS);
                    break;
                case ToolBarButton.Share:
                    toolBar.SharePressed = true;
                    RemotePlayCtlMethods.sendPadPtr((int)KeyCode.BELRAVEL_KEY_CODE_SHARE);
                    break;
                case ToolBarButton.Option:
                    toolBar.OptionPressed = true;
                    RemotePlayCtlMethods.sendPadPtr((int)KeyCode.BELRAVEL_KEY_CODE_OPTION);
                    break;
                case ToolBarButton.FullScreen:
                    toolBar.IsFullScreenButtonPressed = true;
                    break;
                case ToolBarButton.MicIn:
                    toolBar.IsMicInButtonPressed = true;
                    break;
                case ToolBarButton.Volume:
                    toolBar.IsVolumeButtonPressed = true;
                    soundVolume.VolumeButtonPressed();
                    break;
            }
        }

        /// <summary>
        /// A release lets the key go (no key bits), or does the button's action: full screen,
        /// mic on or off, mute on or off.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (volumeDragging)
            {
                volumeDragging = false;
                soundVolume.VolumeSliderMouseUp();
                return;
            }
            switch (pressedButton)
            {
                case ToolBarButton.Ps:
                    toolBar.PsPressed = false;
                    RemotePlayCtlMethods.sendPadPtr(0);
                    break;
                case ToolBarButton.Share:
                    toolBar.SharePressed = false;
                    RemotePlayCtlMethods.sendPadPtr(0);
                    break;
                case ToolBarButton.Option:
                    toolBar.OptionPressed = false;
                    RemotePlayCtlMethods.sendPadPtr(0);
                    break;
                case ToolBarButton.FullScreen:
                    toolBar.IsFullScreenButtonPressed = false;
                    SetFullScreen(!toolBar.IsFullScreenMode);
                    break;
                case ToolBarButton.MicIn:
                    toolBar.IsMicInButtonPressed = false;
                    ToggleMic();
                    break;
                case ToolBarButton.Volume:
                    toolBar.IsVolumeButtonPressed = false;
                    soundVolume.VolumeButtonPressedUp();
                    ApplySoundVolume();
                    break;
            }
            pressedButton = ToolBarButton.None;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && batteryTimer != null)
            {
                batteryTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private ProhibitContentsWPF ProhibitView()
        {
            return (ProhibitContentsWPF)((ElementHost)prohibitHost).Child;
        }

        /// <summary>
        /// The streaming page has no view of its own here (its button is a debug one), so it is
        /// held hidden; the prohibited-content view covers all but the tool bar strip. The window
        /// is sized from the saved settings and scales its overlays itself, so it does not
        /// auto-scale.
        /// </summary>
        private void InitializeComponent()
        {
            streamingPage = new Streaming();
            ElementHost elementHost = new ElementHost();
            prohibitHost = elementHost;
            SuspendLayout();
            streamingPage.Name = "streamingPage";
            streamingPage.Visible = false;
            prohibitHost.Dock = DockStyle.Fill;
            prohibitHost.Name = "prohibitHost";
            prohibitHost.TabStop = false;
            prohibitHost.Visible = false;
            elementHost.Child = new ProhibitContentsWPF();
            BackColor = Color.Black;
            Controls.Add(prohibitHost);
            Controls.Add(streamingPage);
            Name = "Form2";
            Text = "Form2";
            ResumeLayout(false);
        }
    }
}
