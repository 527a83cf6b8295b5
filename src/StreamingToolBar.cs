/*
 * Draws a borderless toolbar with per-pixel alpha for a streaming view and slides it in and out.
 * Callers set button, battery, microphone and volume state through properties. A UI timer asks
 * ChangeCheck whether anything shown differs from the snapshot taken by UpdateLastState; if so,
 * draw_toolbar composes every icon onto a back buffer and SetBitmap pushes it to the screen
 * through UpdateLayeredWindow. ShowToolBar and HideToolBar only set flags: a background thread
 * started in Streaming_Form_Load sees them, Invokes Streaming_Form_Drawing to step the slide, and
 * raises StreamingToolBarEvent when it ends. Two more timers step the battery icon and the
 * microphone level animation, and Streaming_Form_Load creates the mic timer and level queue that
 * MicInState and MicVolumeDetected depend on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using RemoteplayUI.Properties;

namespace RemoteplayUI
{
    public partial class StreamingToolBar : Form
    {
        /// <summary>
        /// Win32 window-style, class-style, hit-test, message and show-window values, kept under
        /// their SDK names.
        /// </summary>
        internal const uint WS_OVERLAPPED = 0x00000000;
        internal const uint WS_OVERLAPPEDWINDOW = 0x00CF0000;
        internal const uint WS_CHILD = 0x40000000;
        internal const uint WS_POPUP = 0x80000000;
        internal const uint WS_VISIBLE = 0x10000000;
        internal const uint CS_VREDRAW = 0x0001;
        internal const uint CS_HREDRAW = 0x0002;
        internal const uint WS_EX_DLGMODALFRAME = 0x00000001;
        internal const uint WS_EX_NOREDIRECTIONBITMAP = 0x00200000;
        internal const uint WS_EX_TRANSPARENT = 0x00000020;
        internal const uint WS_EX_LAYERED = 0x00080000;
        internal const uint WS_EX_APPWINDOW = 0x00040000;
        internal const uint WS_BORDER = 0x00800000;
        internal const uint HTCLIENT = 1;
        internal const uint HTCAPTION = 2;
        internal const uint HTSYSMENU = 3;
        internal const uint WM_PAINT = 0x000F;
        internal const uint WM_SIZE = 0x0005;
        internal const uint WM_LBUTTONDOWN = 0x0201;
        internal const uint WM_LBUTTONUP = 0x0202;
        internal const uint WM_LBUTTONDBLCLK = 0x0203;
        internal const uint WM_RBUTTONDOWN = 0x0204;
        internal const uint WM_RBUTTONUP = 0x0205;
        internal const uint WM_RBUTTONDBLCLK = 0x0206;
        internal const uint WM_KEYDOWN = 0x0100;
        internal const uint WM_KEYUP = 0x0101;
        internal const uint WM_CHAR = 0x0102;
        internal const uint MSG_TOOLBAR_UPDATE = 370;
        internal const uint SW_HIDE = 0;
        internal const uint SW_SHOWNORMAL = 1;
        internal const uint SW_SHOWMINIMIZED = 2;

        private const int HWND_TOPMOST = -1;
        private const int HWND_NOTOPMOST = -2;
        private const int ANIMATION_DIVISION = 10;

        // バッテリーアイコンのアニメーション用カウンタ
        static int _batteryAnimationCount;

        private const int DEFAULT_WINDOW_SIZE = 200;

        /// <summary>
        /// Charge-state codes matched against ChargeState in Timer_Battery_Tick; ERROR, UNKNOWN and
        /// OTHER share one branch there, and any code outside 0–6 leaves the icon index unchanged.
        /// </summary>
        private const int BATTERY_CHARGE_STATE_DISCHARGING = 0;
        private const int BATTERY_CHARGE_STATE_CHARGING = 1;
        private const int BATTERY_CHARGE_STATE_FULLY_CHARGED = 2;
        private const int BATTERY_CHARGE_STATE_ERROR = 3;
        private const int BATTERY_CHARGE_STATE_UNSUPPORTED = 4;
        private const int BATTERY_CHARGE_STATE_UNKNOWN = 5;
        private const int BATTERY_CHARGE_STATE_OTHER = 6;

        /// <summary>
        /// Backing field for StreamingToolBarEvent, swapped without locks by the add and remove
        /// accessors and invoked directly by Streaming_Form_Drawing when a slide finishes.
        /// </summary>
        private StreamingToolBarEventHandler __StreamingToolBarEventHandlerEvent;

        /// <summary>
        /// Values copied into BLENDFUNCTION and passed as the UpdateLayeredWindow flag in
        /// SetBitmap, so that the alpha channel of the bitmap is used per pixel.
        /// </summary>
        public const Byte AC_SRC_OVER = 0x00;
        public const Byte AC_SRC_ALPHA = 0x01;
        public const Int32 ULW_ALPHA = 0x00000002;

        // ツールバーの再描画要否を確認するタイマー
        private System.Windows.Forms.Timer __tmrToolBarAnimation;
        // バッテリーアイコンのアニメーション用タイマー
        private System.Windows.Forms.Timer __tmrBatteryAnimation;
        // ツールバーのマイクボタンのアニメーションを再生するタイマー
        private System.Windows.Forms.Timer __tmrMicInButtonAnimation;
        // ツールバーのマイクボタンのアニメーション用入力レベルキュー
        private System.Collections.Generic.Queue<int> __MicInLevelQueue;
        // ツールバーの最終描画結果のビットマップ
        private Bitmap __bmpToolBarBackBuffer;
        // ツールバーの最終描画結果のビットマップが作り直されたか否か
        private bool __IsSetToolBarBackBuffer;
        // ツールバーの背景のビットマップ
        private Bitmap __bmpToolBarBackGroundBuffer;

        // ツールバーの背景のビットマップが作り直されたか否か
        private bool __IsSetToolBarBackGroundBuffer;

        // プレイステーションボタン
        private Bitmap __bmpPsButtonPressedBuffer;
        /// <summary>
        /// Normal PS bitmap straight from resources; the pressed variant above is a copy made by
        /// OpacityChange in the constructor.
        /// </summary>
        private Bitmap __bmpPsButtonBackBuffer;
        /// <summary>
        /// Each _last* field holds the value used at the last timer-driven draw; ChangeCheck
        /// compares them with the live values and UpdateLastState refreshes them.
        /// </summary>
        private bool _lastPsPressed;

        // シェアボタン
        private Bitmap __bmpShareButtonPressed;
        private Bitmap __bmpShareButton;
        private bool _lastSharePressed;

        // オプションボタン
        private Bitmap __bmpOptionalButtonPressed;
        private Bitmap __bmpOptionalButton;

        // アクティブ状態のシェア/オプションボタン
        private Bitmap __bmpShareButtonActivePressed;
        private Bitmap __bmpShareButtonActive;
        private Bitmap __bmpOptionalButtonActivePressed;
        private Bitmap __bmpOptionalButtonActive;
        private bool _lastOptionPressed;

        // フルスクリーンボタンビットマップ
        private Bitmap _screen_full_normal_button;
        private Bitmap _screen_full_pressed_button;
        private Bitmap _screen_not_full_normal_button;
        private Bitmap _screen_not_full_pressed_button;
        private bool _lastFullScreenMode;
        private bool _lastFullScreenButtonPressed;

        // バッテリーアイコン
        private Bitmap _batteryEmpty;
        private Bitmap _batteryNearEmpty;
        private Bitmap _batteryHalfFull;
        private Bitmap _batteryFull;
        private Bitmap _noBattery;

        /// <summary>
        /// Icon selector written by Timer_Battery_Tick (0–3, -1 or ConstantTable.Int(103)) and read
        /// by draw_toolbar as an offset from ConstantTable.Int(103).
        /// </summary>
        private int _batteryImageIndex;
        private int _lastBatteryImageIndex;
        /// <summary>
        /// Part of the ChangeCheck snapshot, so connecting or disconnecting a battery forces a
        /// redraw.
        /// </summary>
        private bool _lastBatteryConnected;
        /// <summary>
        /// True while the no-battery blink from StartNoBatteryAnimation runs; it makes the battery
        /// timer alternate the index, makes draw_toolbar draw the battery even when disconnected,
        /// and makes ChangeCheck report a change on every tick.
        /// </summary>
        private bool _isNoBattery;

        // マイクボタンのビットマップ
        private Bitmap _mic_mute_normal_button;
        private Bitmap _mic_mute_pressed_button;
        private Bitmap _mic_ok_normal_button;
        private Bitmap _mic_ok_pressed_button;
        private Bitmap _mic_level_low_normal_button;
        private Bitmap _mic_level_low_pressed_button;
        private Bitmap _mic_level_high_normal_button;
        private Bitmap _mic_level_high_pressed_button;
        private Bitmap _mic_na_normal_button;
        private Bitmap _mic_na_button;
        private Bitmap _mic_busy_normal_button;
        private Bitmap _mic_busy_button;

        // マイクボタンの表示状態
        private MicInButtonState __MicInButtonState;
        /// <summary>
        /// Snapshot of __MicInButtonState, so each step of the mic level animation triggers a
        /// redraw.
        /// </summary>
        private MicInButtonState _lastMicInButtonState;
        private bool _lastMicInButtonPressed;
        private bool _lastIsProhibitMode;

        // システム内音量ボタンのビットマップ
        private Bitmap _volume_max_normal_button;
        private Bitmap _volume_max_pressed_button;
        private Bitmap _volume_middle_normal_button;
        private Bitmap _volume_middle_pressed_button;
        private Bitmap _volume_low_normal_button;
        private Bitmap _volume_low_pressed_button;
        private Bitmap _volume_mute_normal_button;
        private Bitmap _volume_mute_pressed_button;
        private bool _lastIsVolumeButtonPressed;

        // システム内音量状態
        private SOUND_VOLUME_STATE _SoundVolumeState;

        // 直前のシステム内音量状態
        private SOUND_VOLUME_STATE _LastSoundVolumeState;

        // 表示アニメーション中か否か
        private bool _showMode;
        // 非表示アニメーション中か否か
        private bool _hideMode;

        /// <summary>
        /// Set by ShowToolBar and cleared when a hide completes, on close or on
        /// StopStreamingToolBar; the MicInState setter and the mic timer call
        /// RemotePlayCtlMethods.unmanagedPtr with ConstantTable.Int(86) only while it is true.
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// Screen DPI divided by the design DPI from ConstantTable.Float(1); every size and offset
        /// in draw_toolbar is multiplied by it.
        /// </summary>
        private float _dpiRatio;

        /// <summary>
        /// Static, so every instance shares the one drawing thread and its run state; a second Load
        /// would replace the thread reference.
        /// </summary>
        private static Thread _windowThread;
        /// <summary>
        /// Polled by Window_thread; setting StopRequested ends its outer loop after the current
        /// sleep or drawing pass.
        /// </summary>
        private static System.Threading.ThreadState _windowThreadState;

        /// <summary>
        /// Measures the elapsed time of the current slide; Window_thread restarts it when a slide
        /// begins, and ShowToolBar or HideToolBar restart it when they reverse a slide in flight.
        /// </summary>
        private static Stopwatch _sw;
        /// <summary>
        /// Point at which the slide is treated as finished: ConstantTable.Int(109) for a fresh
        /// slide, or the time already spent when a slide is reversed.
        /// </summary>
        private static long _delayTime;

        /// <summary>
        /// Slide fraction from the last animation frame (0 in place, 1 shifted one full height
        /// down); timer redraws reuse it so the icons stay where the slide left them.
        /// </summary>
        private static float _animation;

        /// <summary>
        /// Screen position and size supplied by the caller; SetBitmap places the layered window at
        /// DisplayPosX/DisplayPosY, and ResizeWindow sizes the buffers from the width and height.
        /// </summary>
        private int _DisplayPosX;
        private int _DisplayPosY;
        private int _DisplaySizeWidth;
        private int _DisplaySizeHeight;

        /// <summary>
        /// Chooses between the full-screen and not-full-screen button bitmaps in draw_toolbar.
        /// </summary>
        private bool _fullscreenMode;
        private bool _fullScreenButtonPressed;

        /// <summary>
        /// When true, draw_toolbar leaves out the PS, share, option and volume buttons.
        /// </summary>
        private bool _isProhibitMode;

        /// <summary>
        /// Pressed flags set by the owner; draw_toolbar swaps in the dimmed OpacityChange copies
        /// while a flag is true.
        /// </summary>
        private bool _psPressed;
        private bool _optionPressed;
        private bool _sharePressed;

        /// <summary>
        /// Battery inputs from the owner; the battery timer turns level and charge state into
        /// _batteryImageIndex.
        /// </summary>
        private bool _batteryConnected;
        private int  _batteryLevel;
        private int  _chargeState;

        /// <summary>
        /// Last value given to MicInState; the setter compares the old value with the new one to
        /// decide which transition calls to make.
        /// </summary>
        private MIC_IN_STATE _mic_in_state;

        private bool _isMicInButtonPressed;

        private bool _isVolumeButtonPressed;

        /// <summary>
        /// Raw value stored by SoundVolume; only the derived _SoundVolumeState affects drawing and
        /// ChangeCheck.
        /// </summary>
        private int _volume;

        /////////////////////////////////////////////////////////////////
        //                   Win32 API functions used                  //
        /////////////////////////////////////////////////////////////////
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DeleteObject(IntPtr hobject);

        [DllImport("gdi32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DeleteDC(IntPtr hdc);

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, [In]ref System.Drawing.Point pptDst, [In]ref System.Drawing.Size psize, IntPtr hdcSrc, [In]ref System.Drawing.Point pptSrc, Int32 crKey, [In]ref BLENDFUNCTION pblend, Int32 dwFlags);

        /// <summary>
        /// Subscribers receive EVENT_SHOW_TOOLBAR_COMPLETE or EVENT_HIDE_TOOLBAR_COMPLETE from
        /// Streaming_Form_Drawing on the UI thread.
        /// </summary>
        public event StreamingToolBarEventHandler StreamingToolBarEvent
        {
            add
            {
                StreamingToolBarEventHandler handler = __StreamingToolBarEventHandlerEvent;
                StreamingToolBarEventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    // Lock-free add: build the combined delegate from the snapshot, then
                    // CompareExchange installs it only if the field still holds that snapshot;
                    // otherwise the loop retries with the newer value returned.
                    StreamingToolBarEventHandler nextHandler = (StreamingToolBarEventHandler)Delegate.Combine(prevHandler, value);
                    handler = Interlocked.CompareExchange(ref __StreamingToolBarEventHandlerEvent, nextHandler, prevHandler);
                } while ((object)handler != (object)prevHandler);
            }
            remove
            {
                StreamingToolBarEventHandler handler = __StreamingToolBarEventHandlerEvent;
                StreamingToolBarEventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    // Same retry pattern as add; removing a handler that was never added leaves
                    // the list as it was, and the loop exits after one pass.
                    StreamingToolBarEventHandler nextHandler = (StreamingToolBarEventHandler)Delegate.Remove(prevHandler, value);
                    handler = Interlocked.CompareExchange(ref __StreamingToolBarEventHandlerEvent, nextHandler, prevHandler);
                } while ((object)handler != (object)prevHandler);
            }
        }

        /// <summary>
        /// Position and size are only stored here; they take effect at the next SetBitmap,
        /// Streaming_Form_Moved or ResizeWindow call.
        /// </summary>
        public int DisplayPosX
        {
            get { return _DisplayPosX; }
            set { this._DisplayPosX = value; }
        }
        public int DisplayPosY
        {
            get { return _DisplayPosY; }
            set { this._DisplayPosY = value; }
        }
        public int DisplaySizeWidth
        {
            get { return _DisplaySizeWidth; }
            set { this._DisplaySizeWidth = value; }
        }
        public int DisplaySizeHeight
        {
            get { return _DisplaySizeHeight; }
            set { this._DisplaySizeHeight = value; }
        }

        /// <summary>
        /// Like the other display flags below, setting this does not redraw; the toolbar timer
        /// picks up the change at its next tick through ChangeCheck.
        /// </summary>
        public bool IsFullScreenMode
        {
            get { return _fullscreenMode; }
            set { this._fullscreenMode = value; }
        }
        public bool IsFullScreenButtonPressed
        {
            get { return _fullScreenButtonPressed; }
            set { this._fullScreenButtonPressed = value; }
        }
        /// <summary>
        /// Also part of the ChangeCheck snapshot, so toggling it redraws the toolbar with the
        /// hidden buttons added or removed.
        /// </summary>
        public bool IsProhibitMode
        {
            get { return _isProhibitMode; }
            set { this._isProhibitMode = value; }
        }

        public bool PsPressed
        {
            get { return _psPressed; }
            set { this._psPressed = value; }
        }
        public bool OptionPressed
        {
            get { return _optionPressed; }
            set { this._optionPressed = value; }
        }
        public bool SharePressed
        {
            get { return _sharePressed; }
            set { this._sharePressed = value; }
        }

        /// <summary>
        /// Read by both the battery timer and draw_toolbar; when false, no battery icon is drawn
        /// unless the no-battery blink is running.
        /// </summary>
        public bool BatteryConnected
        {
            get { return _batteryConnected; }
            set { this._batteryConnected = value; }
        }
        public int BatteryLevel
        {
            get { return _batteryLevel; }
            set { this._batteryLevel = value; }
        }
        /// <summary>
        /// Matched against the BATTERY_CHARGE_STATE_* codes on each battery tick.
        /// </summary>
        public int ChargeState
        {
            get { return _chargeState; }
            set { this._chargeState = value; }
        }
        /// <summary>
        /// Beyond storing the value, the setter reacts to transitions and maps the state to the
        /// button image.
        /// </summary>
        public MIC_IN_STATE MicInState
        {
            get { return _mic_in_state; }
            set
            {
                // Leaving MUTE, NO_MIC or PROHIBIT for ACTIVE while the toolbar is shown makes the
                // same ConstantTable.Int(86) call that ShowToolBar makes for an active mic.
                if (_mic_in_state == MIC_IN_STATE.MUTE || _mic_in_state == MIC_IN_STATE.NO_MIC || _mic_in_state == MIC_IN_STATE.PROHIBIT)
                {
                    if (value == MIC_IN_STATE.ACTIVE && _isActive)
                    {
                        RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(86), 0);
                    }
                }
                else if (_mic_in_state == MIC_IN_STATE.ACTIVE)
                {
                    // Leaving ACTIVE for MUTE, NO_MIC or PROHIBIT halts the level animation and
                    // makes the ConstantTable.Int(17) call that a completed hide also makes; this
                    // needs the timer and queue created in Streaming_Form_Load.
                    if (value == MIC_IN_STATE.MUTE || value == MIC_IN_STATE.NO_MIC || value == MIC_IN_STATE.PROHIBIT)
                    {
                        // Stopping the timer before clearing the queue keeps a pending tick from
                        // dequeuing a stale level into __MicInButtonState.
                        __tmrMicInButtonAnimation.Stop();
                        __MicInLevelQueue.Clear();
                        RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(17), 0);
                    }
                }

                // The new value is stored before the mapping below, whatever the transition was;
                // setting the same value again repeats only the mapping.
                _mic_in_state = value;
                // MUTE maps to the Mute image, NO_MIC to NotAvailable, PROHIBIT to Busy and ACTIVE
                // to Ok; any other value leaves the button state as it was.
                if (_mic_in_state == MIC_IN_STATE.MUTE)
                {
                    __MicInButtonState = MicInButtonState.Mute;
                    return;
                }
                if (_mic_in_state == MIC_IN_STATE.NO_MIC)
                {
                    __MicInButtonState = MicInButtonState.NotAvailable;
                    return;
                }
                if (_mic_in_state == MIC_IN_STATE.PROHIBIT)
                {
                    __MicInButtonState = MicInButtonState.Busy;
                    return;
                }
                // ACTIVE resets to Ok, which also cuts off a level image left by an earlier
                // animation.
                if (_mic_in_state == MIC_IN_STATE.ACTIVE)
                {
                    __MicInButtonState = MicInButtonState.Ok;
                }
            }
        }
        public bool IsMicInButtonPressed
        {
            get { return _isMicInButtonPressed; }
            set { this._isMicInButtonPressed = value; }
        }
        public bool IsVolumeButtonPressed
        {
            get { return _isVolumeButtonPressed; }
            set { this._isVolumeButtonPressed = value; }
        }

        /// <summary>
        /// Write-only; sorts the volume into one of four bands so only band changes trigger a
        /// redraw.
        /// </summary>
        public int SoundVolume
        {
            set
            {
                this._volume = value;

                // Exactly 0 is MUTE; for example, SoundVolume = 0 returns here with the mute icon
                // selected.
                if (_volume == 0)
                {
                    _SoundVolumeState = SOUND_VOLUME_STATE.MUTE;
                    return;
                }
                // Values from 1 up to ConstantTable.Int(14) are LOW, and a negative value also
                // lands here because it fails only the zero test.
                if (_volume <= ConstantTable.Int(14))
                {
                    _SoundVolumeState = SOUND_VOLUME_STATE.SOUND_LOW;
                    return;
                }
                // The next band runs up to ConstantTable.Int(75) inclusive; the tests run in
                // order, so each value gets the first band whose upper bound it does not exceed.
                if (_volume <= ConstantTable.Int(75))
                {
                    _SoundVolumeState = SOUND_VOLUME_STATE.SOUND_MIDDLE;
                    return;
                }

                // Anything above every bound is the loudest band.
                _SoundVolumeState = SOUND_VOLUME_STATE.SOUND_HI;
            }
        }

        /// <summary>Updates the current layered window with the given bitmap</summary>
        private void SetBitmap(Bitmap pBitmap)
        {

            // All handles start as Zero so the finally block can tell which of them were actually
            // created if a step throws.
            IntPtr screenDc = IntPtr.Zero;
            IntPtr memDc = IntPtr.Zero;
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr oldBitmap = IntPtr.Zero;

            try
            {
                // Device context of this window, used as the destination and as the template for
                // the memory DC.
                screenDc = GetDC(this.Handle);
                memDc = CreateCompatibleDC(screenDc);
                // Converts the managed bitmap to a GDI bitmap handle; the background colour is
                // fully transparent, and the handle must be deleted in finally.
                hBitmap = pBitmap.GetHbitmap(Color.FromArgb(0));
                // The previous bitmap of the memory DC is kept so it can be put back before
                // hBitmap is deleted, since a GDI object still selected into a DC should not be
                // deleted.
                oldBitmap = SelectObject(memDc, hBitmap);

                BLENDFUNCTION blend = new BLENDFUNCTION();
                blend.BlendOp = AC_SRC_OVER;
                blend.BlendFlags = 0;
                // Constant alpha from ConstantTable applied on top of the per-pixel alpha that
                // AC_SRC_ALPHA enables.
                blend.SourceConstantAlpha = (byte)ConstantTable.Int(8);
                blend.AlphaFormat = AC_SRC_ALPHA;

                // Resizing the form first makes this.Width/Height below equal the bitmap
                // dimensions, so the layered window matches the image.
                Size = new Size(pBitmap.Width, pBitmap.Height);

                // Position comes from the Display* fields rather than Left/Top, so each redraw
                // also moves the window to the caller's coordinates.
                System.Drawing.Point topPos = new System.Drawing.Point(DisplayPosX, DisplayPosY);
                System.Drawing.Size size = new System.Drawing.Size(this.Width, this.Height);
                System.Drawing.Point pointSource = new System.Drawing.Point(0, 0);

                UpdateLayeredWindow(
                    this.Handle,     // Handle to the layered window
                    screenDc,       // Handle to the screen DC
                    ref topPos,      // New screen position
                    ref size,        // Size of the window
                    memDc,          // Handle to the layered window surface DC
                    ref pointSource,    // Layered window surface DC origin
                    0,              // Color key
                    ref blend,       // Pointer to blend function to use
                    ULW_ALPHA       // Indicates we are using alpha
                    );
            }
            finally
            {
                // Cleanup runs in reverse order of acquisition and skips any handle that was never
                // obtained.
                if (screenDc != IntPtr.Zero)
                    ReleaseDC(this.Handle, screenDc);
                if (hBitmap != IntPtr.Zero)
                {
                    // Restores the original bitmap of the memory DC before freeing hBitmap.
                    SelectObject(memDc, oldBitmap);
                    DeleteObject(hBitmap);
                }
                if (memDc != IntPtr.Zero)
                    DeleteDC(memDc);
            }
        }

        /// <summary>
        /// Entry point for draw_toolbar; it makes sure SetBitmap runs on the thread that owns the
        /// window handle.
        /// </summary>
        private void PrivateSetBitmap(Bitmap bitmap)
        {
            if (InvokeRequired)
            {
                SetBitmapDelegate d = new SetBitmapDelegate(PrivateSetBitmap);
                // Invoke blocks until the UI thread has run PrivateSetBitmap again, which then
                // takes the else branch.
                Invoke(d, bitmap);
            }
            else
            {
                SetBitmap(bitmap);
            }
        }

        //コンストラクタ
        public StreamingToolBar()
        {
            // Must run first: it creates label1 and sets the client size that Streaming_Form_Load
            // later copies into the buffers.
            InitializeComponent();

            // Both flags start false and are set by Streaming_Form_Load once the buffers exist,
            // which makes the first timer tick draw.
            __IsSetToolBarBackBuffer = false;
            __IsSetToolBarBackGroundBuffer = false;

            using (Graphics g = CreateGraphics())
            {
                float dpiX = g.DpiX;

                // For example, when DpiX equals ConstantTable.Float(1) the ratio is 1 and
                // draw_toolbar uses its sizes unscaled.
                _dpiRatio = dpiX / ConstantTable.Float(1);
            }

            // プレイステーションボタン
            __bmpPsButtonBackBuffer = Resources.ps_button;

            // シェア/オプションボタン
            __bmpShareButton = Resources.share_button;
            // Share and option each keep a normal and an "active" bitmap; draw_toolbar picks the
            // active pair when the state read through RemotePlayCtlMethods is above zero.
            __bmpOptionalButton = Resources.option_button;
            __bmpShareButtonActive = Resources.share_active_button;
            __bmpOptionalButtonActive = Resources.option_active_button;

            // フルスクリーン
            _screen_full_normal_button = Resources.screen_full_button;
            _screen_not_full_normal_button = Resources.screen_not_full_button;

            // バッテリー
            _batteryEmpty = Resources.batteryEmpty;
            // Four fill levels plus a no-battery image, matched to index offsets 1–5 in
            // draw_toolbar.
            _batteryNearEmpty = Resources.batteryNearEmpty;
            _batteryHalfFull = Resources.batteryHalfFull;
            _batteryFull = Resources.batteryFull;
            _noBattery = Resources.batteryNone;

            //マイクボタンのビットマップ
            _mic_mute_normal_button = Resources.mic_mute_button;
            _mic_ok_normal_button = Resources.mic_ok_button;
            _mic_level_low_normal_button = Resources.mic_level_low_button;
            _mic_level_high_normal_button = Resources.mic_level_high_button;
            _mic_na_normal_button = Resources.mic_na_button;
            // The busy image reuses the mute resource; only its pressed-state copy below is
            // dimmed.
            _mic_busy_normal_button = Resources.mic_mute_button;

            // 押下時のビットマップ
            __bmpPsButtonPressedBuffer = OpacityChange(ConstantTable.Float(38), Resources.ps_button);
            __bmpShareButtonPressed = OpacityChange(ConstantTable.Float(38), Resources.share_button);
            __bmpOptionalButtonPressed = OpacityChange(ConstantTable.Float(38), Resources.option_button);
            __bmpShareButtonActivePressed = OpacityChange(ConstantTable.Float(38), Resources.share_active_button);
            __bmpOptionalButtonActivePressed = OpacityChange(ConstantTable.Float(38), Resources.option_active_button);
            _mic_ok_pressed_button = OpacityChange(ConstantTable.Float(38), Resources.mic_ok_button);
            _mic_level_low_pressed_button = OpacityChange(ConstantTable.Float(38), Resources.mic_level_low_button);
            _mic_level_high_pressed_button = OpacityChange(ConstantTable.Float(38), Resources.mic_level_high_button);
            _mic_mute_pressed_button = OpacityChange(ConstantTable.Float(38), Resources.mic_mute_button);
            _mic_na_button = OpacityChange(ConstantTable.Float(38), Resources.mic_na_button);
            _mic_busy_button = OpacityChange(ConstantTable.Float(38), Resources.mic_mute_button);
            _screen_not_full_pressed_button = OpacityChange(ConstantTable.Float(38), Resources.screen_not_full_button);
            _screen_full_pressed_button = OpacityChange(ConstantTable.Float(38), Resources.screen_full_button);

            // システム内音量のボタン
            _volume_max_normal_button = Resources.volume_max_button;
            // Volume buttons follow the same normal/dimmed pairing for each of the four bands of
            // SoundVolume.
            _volume_max_pressed_button = OpacityChange(ConstantTable.Float(38), Resources.volume_max_button);
            _volume_middle_normal_button = Resources.volume_middle_button;
            _volume_middle_pressed_button = OpacityChange(ConstantTable.Float(38), Resources.volume_middle_button);
            _volume_low_normal_button = Resources.volume_low_button;
            _volume_low_pressed_button = OpacityChange(ConstantTable.Float(38), Resources.volume_low_button);
            _volume_mute_normal_button = Resources.volume_mute_button;
            _volume_mute_pressed_button = OpacityChange(ConstantTable.Float(38), Resources.volume_mute_button);

            // The toolbar starts inactive; ShowToolBar switches it on.
            _isActive = false;
        }

        /// <summary>CreateParamsメソッド</summary>
        /// <remarks>
        /// 上書き時にはベースクラスのCreateParamsで取得したCreateParams構造体にスタイルを設定して
        /// 戻り値を返却するようにしてください。
        /// </remarks>
        protected override CreateParams CreateParams
        {
            get
            {
                // Starts from the base parameters so the styles set in the designer are kept, then
                // adds bits from ConstantTable.
                var cp = base.CreateParams;

                // Extended style bits are ORed in, so nothing the base class set is cleared.
                cp.ExStyle |= ConstantTable.Int(9) | ConstantTable.Int(10);

                cp.Style |= ConstantTable.Int(11);
                return cp;
            }
        }

        /*
        ペイントイベント(および表示系の処理)を上書きして透過PNG画像を効果的に利用する

        ペイントは、WM_ERASEBKGNDやOnPaintBackgroundによる背景の描画のあと、描画図形の塗りつぶし
        を呼び出してくる。これによりウィンドウは白紙になるので、ちらつきの原因にもなっている。
        これを回避するには、OnPaintBackgroundイベントメソッドを無視すれば良い。
        */
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // ベースの処理は行わない。
        }

        //フォームロード処理
        private void Streaming_Form_Load(object sender, System.EventArgs e)
        {
            // Reloading replaces any earlier buffers, disposing the old ones first.
            if (__bmpToolBarBackBuffer != null)
            {
                __bmpToolBarBackBuffer.Dispose();
            }
            __bmpToolBarBackBuffer = new Bitmap(Width, Height);
            // Flags the back buffer as new, so ChangeCheck reports a change on the next tick even
            // if no input changed.
            __IsSetToolBarBackBuffer = true;

            if (__bmpToolBarBackGroundBuffer != null)
            {
                __bmpToolBarBackGroundBuffer.Dispose();
            }
            __bmpToolBarBackGroundBuffer = new Bitmap(Width, Height);

            // Pre-renders the background once; draw_toolbar then only copies this bitmap at the
            // slide offset.
            Graphics graphics = Graphics.FromImage(__bmpToolBarBackGroundBuffer);

            Image image = Resources.toolbar_background;

            // TileFlipXY mirrors the tiles when the destination is larger than the source area, so
            // the background fills any toolbar width.
            ImageAttributes imageAttributes = new ImageAttributes();
            //設定を適用するラップモードを指定
            imageAttributes.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);

            Rectangle drawRectangle = new Rectangle(0, 0, this.Size.Width, this.Size.Height);

            // The source rectangle uses one pixel less than the image width and its full height.
            graphics.DrawImage(image, drawRectangle, 0, 0, image.Size.Width - 1, image.Size.Height, GraphicsUnit.Pixel, imageAttributes);

            graphics.Dispose();

            __IsSetToolBarBackGroundBuffer = true;

            // Redraw poll: every ConstantTable.Int(117) ms it redraws only if ChangeCheck finds a
            // difference.
            __tmrToolBarAnimation = new System.Windows.Forms.Timer();
            __tmrToolBarAnimation.Interval = ConstantTable.Int(117);
            __tmrToolBarAnimation.Tick += new EventHandler(__ToolBarBackBufferAnimationTimer_Tick);
            __tmrToolBarAnimation.Start();

            // Battery icon timer, running from Load until close or StopStreamingToolBar.
            __tmrBatteryAnimation = new System.Windows.Forms.Timer();
            __tmrBatteryAnimation.Interval = ConstantTable.Int(124);
            __tmrBatteryAnimation.Tick += new EventHandler(Timer_Battery_Tick);
            __tmrBatteryAnimation.Start();

            // Created but not started; MicVolumeDetected starts it, and it stops itself once the
            // level queue is empty.
            __tmrMicInButtonAnimation = new System.Windows.Forms.Timer();
            __tmrMicInButtonAnimation.Interval = ConstantTable.Int(46);
            __tmrMicInButtonAnimation.Tick += new EventHandler(Timer_mic_in_animation_Tick);
            __MicInLevelQueue = new Queue<int>();

            // The stopwatch is not started here; Window_thread resets and starts it when a slide
            // begins.
            _sw = new Stopwatch();

            // Set before the thread starts so its loop condition holds on the first check.
            _windowThreadState = System.Threading.ThreadState.Running;

            // The drawing thread only polls flags and Invokes back to the UI thread; it never
            // touches the bitmaps itself.
            _windowThread = new Thread(this.Window_thread);

            _windowThread.Start();

            // No slide is pending at load; the toolbar stays in its current place until
            // ShowToolBar or HideToolBar is called.
            _showMode = false;

            _hideMode = false;
        }

        // 表示/非表示アニメーションの1コマ分の描画
        private void Streaming_Form_Drawing()
        {
            // One animation frame, always run on the UI thread through Invoke from Window_thread.
            long elapsedTime = _sw.ElapsedMilliseconds;
            long elapsedTime2;

            // Past _delayTime the slide is complete, so progress is pinned at the full duration
            // ConstantTable.Int(109).
            if (_delayTime < elapsedTime)
            {
                elapsedTime2 = ConstantTable.Int(109);
            }
            else
            {
                // Otherwise the progress is the full duration minus the time still remaining. For
                // a fresh slide _delayTime equals ConstantTable.Int(109), so the progress equals
                // the elapsed time; if a hide had run 30 ms when ShowToolBar reversed it,
                // _delayTime is 30 and the show starts 30 ms short of completion.
                elapsedTime2 = ConstantTable.Int(109) - _delayTime + elapsedTime;
            }

            float fp;

            // Progress becomes a fraction of ConstantTable.Float(50): showing moves fp from 1 down
            // to 0, hiding moves it from 0 up to 1, clamped once the ratio passes 1.
            if (_showMode)
            {
                fp = elapsedTime2 / ConstantTable.Float(50) > 1.0f ? 0.0f : 1.0f - elapsedTime2 / ConstantTable.Float(50);
            }
            else
            {
                fp = elapsedTime2 / ConstantTable.Float(50) > 1.0f ? 1.0f : elapsedTime2 / ConstantTable.Float(50);
            }

            // draw_toolbar turns fp into a downward offset of fp times the height, so 0 draws the
            // toolbar in place and 1 pushes it a whole height down.
            this.draw_toolbar(fp);

            // Kept so the toolbar timer redraws at the same slide position between frames and
            // after the slide ends.
            _animation = fp;

            // Below the full duration the slide is still running; the thread calls again after a 1
            // ms sleep.
            if (elapsedTime2 < ConstantTable.Int(109))
            {
                return;
            }

            StreamingToolBarEventArgs __streaming_toolbar_event_args = new StreamingToolBarEventArgs();

            if (_showMode)
            {
                __streaming_toolbar_event_args.result = STREAMING_TOOLBAR_EVENT.EVENT_SHOW_TOOLBAR_COMPLETE;
            }
            else
            {
                // On hide completion an active mic's level animation is cut off and the button
                // returns to the plain Ok image.
                if (_mic_in_state == MIC_IN_STATE.ACTIVE)
                {
                    __tmrMicInButtonAnimation.Stop();
                    __MicInLevelQueue.Clear();

                    __MicInButtonState = MicInButtonState.Ok;
                }

                _isActive = false;

                // Completing a hide makes the ConstantTable.Int(17) call, paired with the
                // ConstantTable.Int(86) call made when showing with an active mic.
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(17), 0);
                __streaming_toolbar_event_args.result = STREAMING_TOOLBAR_EVENT.EVENT_HIDE_TOOLBAR_COMPLETE;
            }

            // Raised on the UI thread, before the mode flags are cleared below.
            __StreamingToolBarEventHandlerEvent(this, __streaming_toolbar_event_args);

            // Clearing both flags ends the inner loop of Window_thread, which goes back to idle
            // polling.
            _showMode = false;

            _hideMode = false;
        }

        /// <summary>
        /// Runs until _windowThreadState leaves Running; it only decides when frames are due, while
        /// drawing happens on the UI thread.
        /// </summary>
        private void Window_thread()
        {
            while (_windowThreadState == System.Threading.ThreadState.Running)
            {
                // A new slide restarts the stopwatch, which Streaming_Form_Drawing measures
                // against _delayTime.
                if (_showMode || _hideMode)
                {
                    _sw.Reset();
                    _sw.Start();

                    // Frames keep coming as long as either flag is set, so a reversal by
                    // ShowToolBar or HideToolBar continues in the same loop with the restarted
                    // stopwatch.
                    while (_windowThreadState == System.Threading.ThreadState.Running && (_showMode || _hideMode))
                    {
                        try
                        {
                            // Invoke blocks until the frame is drawn, so frames never overlap each
                            // other or the timer redraws.
                            this.Invoke(new UpdateDelegate(Streaming_Form_Drawing));
                        }
                        catch (ObjectDisposedException)       // messsage: Cannot access a disposed object. で例外が出る時がある
                        {
                        }
                        // A short sleep between frames lets the UI thread process other messages.
                        Thread.Sleep(1);
                    }
                }
                else
                {
                    // When idle, flags are polled at the toolbar timer interval, so a new slide
                    // can start up to that long after it is requested.
                    Thread.Sleep(ConstantTable.Int(117));
                }
            }

            _windowThreadState = (System.Threading.ThreadState)ConstantTable.Int(117);
        }

        /// <summary>
        /// Starts a slide into view; it returns at once, and completion arrives as
        /// EVENT_SHOW_TOOLBAR_COMPLETE.
        /// </summary>
        public void ShowToolBar()
        {
            // An already active mic gets the same ConstantTable.Int(86) call the MicInState setter
            // makes when a mic turns active during display.
            if (_mic_in_state == MIC_IN_STATE.ACTIVE)
            {
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(86), 0);
            }

            _isActive = true;

            _showMode = true;
            // Fresh slide: the full duration is the finish point.
            _delayTime = ConstantTable.Int(109);

            // Reversing a hide in progress: the time it had run becomes the finish point and the
            // stopwatch restarts, so the show covers only the distance already travelled.
            if (_hideMode)
            {
                _delayTime = _sw.ElapsedMilliseconds;

                _sw.Reset();
                _sw.Start();

                // Clearing hide mode here means the finishing frame takes the show branch.
                _hideMode = false;
            }
        }

        /// <summary>
        /// Mirror of ShowToolBar for sliding out; completion arrives as
        /// EVENT_HIDE_TOOLBAR_COMPLETE, at which point _isActive is cleared.
        /// </summary>
        public void HideToolBar()
        {
            _hideMode = true;
            _delayTime = ConstantTable.Int(109);

            // Reversing a show in progress works the same way: the time already spent becomes the
            // remaining span of the hide.
            if (_showMode)
            {
                _delayTime = _sw.ElapsedMilliseconds;

                _sw.Reset();
                _sw.Start();

                _showMode = false;
            }
        }

        /// <summary>
        /// Moves the form to the stored position without redrawing; SetBitmap also uses the same
        /// fields on every redraw.
        /// </summary>
        public void Streaming_Form_Moved()
        {
            this.Top = DisplayPosY;
            this.Left = DisplayPosX;
        }

        /// <summary>
        /// Applies the stored size and position; with enableResize the buffers are rebuilt at that
        /// size.
        /// </summary>
        public void ResizeWindow(bool enableResize)
        {
            this.Width = this.DisplaySizeWidth;
            this.Height = this.DisplaySizeHeight;

            this.Top = this.DisplayPosY;
            this.Left = this.DisplayPosX;

            // Without this the old buffers keep their old size while the window takes the new one.
            if (enableResize)
            {
                if (__bmpToolBarBackBuffer != null)
                {
                    __bmpToolBarBackBuffer.Dispose();
                }
                __bmpToolBarBackBuffer = new Bitmap(this.DisplaySizeWidth, this.DisplaySizeHeight);
                // Like Load, flagging the new buffers forces the next tick to redraw.
                __IsSetToolBarBackBuffer = true;

                if (__bmpToolBarBackGroundBuffer != null)
                {
                    __bmpToolBarBackGroundBuffer.Dispose();
                }

                // The background is rebuilt the same way as in Streaming_Form_Load, but sized from
                // DisplaySizeWidth/DisplaySizeHeight instead of the form size.
                __bmpToolBarBackGroundBuffer = new Bitmap(this.DisplaySizeWidth, this.DisplaySizeHeight);

                Graphics graphics = Graphics.FromImage(__bmpToolBarBackGroundBuffer);

                Image image = Resources.toolbar_background;

                ImageAttributes imageAttributes = new ImageAttributes();
                //設定を適用するラップモードを指定
                imageAttributes.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);

                Rectangle drawRectangle = new Rectangle(0, 0, this.DisplaySizeWidth, this.DisplaySizeHeight);

                graphics.DrawImage(image, drawRectangle, 0, 0, image.Size.Width - 1, image.Size.Height, GraphicsUnit.Pixel, imageAttributes);

                graphics.Dispose();
                image.Dispose();
                imageAttributes.Dispose();

                __IsSetToolBarBackGroundBuffer = true;
            }
        }

        //フォームクロージングイベント
        private void Streaming_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing because the owner closes is cancelled, so the toolbar survives its owner's
            // close request; any other reason shuts it down.
            if (e.CloseReason == CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                return;
            }

            // Asks the drawing thread to leave its loop, then clears the slide and active flags so
            // it stops requesting frames.
            _windowThreadState = System.Threading.ThreadState.StopRequested;

            _showMode = false;
            _hideMode = false;
            _isActive = false;

            // Timers are stopped, disposed and nulled, which lets StopStreamingToolBar skip them
            // safely afterwards.
            if (__tmrToolBarAnimation != null)
            {
                __tmrToolBarAnimation.Stop();
                __tmrToolBarAnimation.Dispose();
                __tmrToolBarAnimation = null;
            }
            if (__tmrBatteryAnimation != null)
            {
                __tmrBatteryAnimation.Stop();
                __tmrBatteryAnimation.Dispose();
                __tmrBatteryAnimation = null;
            }
        }

        //バッテリーアイコンのタイマー処理
        private void Timer_Battery_Tick(object sender, System.EventArgs e)
        {
            // No-battery blink: even ticks select index ConstantTable.Int(103) and odd ticks
            // select 0, taking priority over the charge state.
            if (_isNoBattery)
            {
                if (_batteryAnimationCount % 2 == 0)
                {
                    _batteryImageIndex = ConstantTable.Int(103);
                }
                else if (_batteryAnimationCount % 2 == 1)
                {
                    _batteryImageIndex = 0;
                }

                // After the counter passes ConstantTable.Int(51) ticks the blink ends and normal
                // charge-state handling resumes on the next tick.
                _batteryAnimationCount += 1;
                if (_batteryAnimationCount > ConstantTable.Int(51))
                {
                    _isNoBattery = false;
                    _batteryAnimationCount = 0;
                }
                return;
            }

            // The charge-state switch runs only when no blink is active; every branch returns
            // after setting the index or leaving it.
            switch (ChargeState)
            {
            case BATTERY_CHARGE_STATE_DISCHARGING:
                // Thresholds are tested in order and the first one exceeded wins; a level of 0
                // fails all three and falls through to the check below.
                if (BatteryLevel > ConstantTable.Int(170))
                {
                    _batteryImageIndex = 3;
                    return;
                }
                if (BatteryLevel > 5)
                {
                    _batteryImageIndex = 2;
                    return;
                }
                if (BatteryLevel > 0)
                {
                    _batteryImageIndex = 1;
                    return;
                }
                // Reached only with a level of zero or below: a negative level with a connected
                // battery keeps the previous index, while zero or a disconnected battery gives 0.
                if (BatteryLevel != 0 && BatteryConnected)
                {
                    return;
                }
                _batteryImageIndex = 0;
                return;

            case BATTERY_CHARGE_STATE_CHARGING:
                // Charging cycles the index 0, 1, 2, 3 on successive ticks, so the icon steps
                // through its fill levels.
                if (_batteryAnimationCount == 0)
                {
                    _batteryImageIndex = 0;
                }
                else if (_batteryAnimationCount == 1)
                {
                    _batteryImageIndex = 1;
                }
                else if (_batteryAnimationCount == 2)
                {
                    _batteryImageIndex = 2;
                }
                else
                {
                    _batteryImageIndex = 3;
                }
                _batteryAnimationCount += 1;
                // The modulo wraps the counter from 3 back to 0; for example counter 3 shows index
                // 3 and the next tick starts again at 0.
                _batteryAnimationCount %= 4;
                return;

            case BATTERY_CHARGE_STATE_FULLY_CHARGED:
                _batteryImageIndex = 3;
                return;

            // Index -1 is more than one below ConstantTable.Int(103) when that value is zero or
            // above; in that case it matches no battery case in draw_toolbar.
            case BATTERY_CHARGE_STATE_UNSUPPORTED:
                _batteryImageIndex = -1;
                return;

            // These states share one index value with the even-tick image of the no-battery blink.
            case BATTERY_CHARGE_STATE_ERROR:
            case BATTERY_CHARGE_STATE_UNKNOWN:
            case BATTERY_CHARGE_STATE_OTHER:
                _batteryImageIndex = ConstantTable.Int(103);
                return;

            // An unknown state leaves the previous icon in place.
            default:
                return;
            }
        }

        /// <summary>
        /// One step of the mic level animation per tick of ConstantTable.Int(46) ms: 0 maps to Ok,
        /// 1 to LevelLow, 2 to LevelHigh; other values change nothing.
        /// </summary>
        private void Timer_mic_in_animation_Tick(object sender, System.EventArgs e)
        {
            if (__MicInLevelQueue.Count > 0)
            {
                // Each tick consumes one level and returns, so the timer keeps running until a
                // tick finds the queue empty.
                switch (__MicInLevelQueue.Dequeue())
                {
                case 0:
                    __MicInButtonState = MicInButtonState.Ok;
                    return;
                case 1:
                    __MicInButtonState = MicInButtonState.LevelLow;
                    return;
                case 2:
                    __MicInButtonState = MicInButtonState.LevelHigh;
                    return;
                default:
                    return;
                }
            }

            // Queue exhausted: the animation ends and MicVolumeDetected may queue a new sequence.
            __tmrMicInButtonAnimation.Stop();

            // If the mic is still active and the toolbar shown, the ConstantTable.Int(86) call is
            // made again.
            if (_mic_in_state == MIC_IN_STATE.ACTIVE && _isActive)
            {
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(86), 0);
            }
        }

        /// <summary>
        /// Periodic redraw used between slides, and for changes that need no slide.
        /// </summary>
        private void __ToolBarBackBufferAnimationTimer_Tick(object sender, System.EventArgs e)
        {
            // While the form is hidden, nothing is drawn and the snapshot is not updated, so
            // changes are picked up once it becomes visible.
            if (!this.Visible)
                return;

            if (ChangeCheck())
            {
                // Redraws at the last slide fraction, so a toolbar that is hidden or part-way
                // through a slide is not jumped back into place.
                draw_toolbar(_animation);
                // The snapshot is taken after drawing, so inputs that change during the draw are
                // caught on the next tick.
                UpdateLastState();
            }
        }

        /// <summary>
        /// Starts one level pulse per detection; while a pulse is still playing, further calls are
        /// ignored.
        /// </summary>
        public void MicVolumeDetected()
        {
            if (__MicInLevelQueue.Count != 0)
                return;

            // The pulse shows low, high, low, then holds Ok for two ticks, so at
            // ConstantTable.Int(46) ms per tick it runs five ticks before the queue empties.
            __MicInLevelQueue.Enqueue(1);
            __MicInLevelQueue.Enqueue(2);
            __MicInLevelQueue.Enqueue(1);
            __MicInLevelQueue.Enqueue(0);
            __MicInLevelQueue.Enqueue(0);

            // The queue must be filled before the timer starts, or the first tick would find it
            // empty and stop again.
            __tmrMicInButtonAnimation.Start();
        }

        //ToolBarの描画処理
        private void draw_toolbar(float pa_variation = 0.0f)
        {
            // Vertical slide shift in pixels; for example a height of 60 at fraction 0.25 pushes
            // every element 15 px down.
            int offset = (int)(DisplaySizeHeight * pa_variation);

            // Design sizes from ConstantTable are multiplied by _dpiRatio and truncated to int, so
            // every icon scales with screen DPI.
            int widthOfPsButton = (int)(ConstantTable.Float(6) * _dpiRatio);
            int heightOfPsButton = (int)(ConstantTable.Float(6) * _dpiRatio);
            // Every y position includes the slide offset, so the whole layout moves together with
            // the background.
            int yPositionOfPsButton = (int)(ConstantTable.Float(51) * _dpiRatio) + offset;
            // Gap kept between the PS button and each of the share and option buttons.
            int spaceOfPsButton = (int)(ConstantTable.Float(30) * _dpiRatio);

            // Share and option use one shared size and y position.
            int widthOfShareFrameButton = (int)(ConstantTable.Float(2) * _dpiRatio);
            int heightOfShareFrameButton = (int)(ConstantTable.Float(2) * _dpiRatio);
            int yPositionOfShareFrameButton = (int)(ConstantTable.Float(2) * _dpiRatio) + offset;

            int widthOfFullScreenButton = (int)(ConstantTable.Float(6) * _dpiRatio);
            int heightOfFullScreenButton = (int)(ConstantTable.Float(6) * _dpiRatio);
            int marginOfFullScreenButton = (int)(ConstantTable.Float(6) * _dpiRatio);
            int yPositionOfFullScreenButton = (int)(ConstantTable.Float(51) * _dpiRatio) + offset;

            int widthOfBatteryIcon = (int)(ConstantTable.Float(6) * _dpiRatio);
            int heightOfBatteryIcon = (int)(ConstantTable.Float(6) * _dpiRatio);
            int yPositionOfBatteryIcon = (int)(ConstantTable.Float(51) * _dpiRatio) + offset;
            int xPositionOfBatteryIcon = (int)(ConstantTable.Float(6) * _dpiRatio);

            // Mic and volume buttons share one size and y position; they differ in their right
            // margins.
            int widthOfMicInButton = (int)(ConstantTable.Float(27) * _dpiRatio);
            int heightOfMicInButton = (int)(ConstantTable.Float(27) * _dpiRatio);
            int marginOfMicInButton = (int)(ConstantTable.Float(1) * _dpiRatio);
            int yPositionOfMicInButton = (int)(ConstantTable.Float(52) * _dpiRatio) + offset;

            int widthOfAudioVolumeButton = (int)(ConstantTable.Float(27) * _dpiRatio);
            int heightOfAudioVolumeButton = (int)(ConstantTable.Float(27) * _dpiRatio);
            int marginOfAudioVolumeButton = (int)(ConstantTable.Float(28) * _dpiRatio);
            int yPositionOfAudioVolumeButton = (int)(ConstantTable.Float(52) * _dpiRatio) + offset;

            // Draws onto the back buffer kept between calls; ResizeWindow or Load must have
            // created it at the current size.
            Graphics g = Graphics.FromImage(__bmpToolBarBackBuffer);

            // Clearing to transparent first makes the slid-off area fully see-through under
            // per-pixel alpha.
            g.Clear(Color.Transparent);  // Transparencyを持つので

            // The pre-rendered background goes down first, at the slide offset, and every icon is
            // drawn on top of it.
            g.DrawImage(__bmpToolBarBackGroundBuffer, 0, offset);

            Size clientSize;
            int pos_x;

            // Prohibit mode leaves out the PS, share and option buttons, and the volume button
            // further down.
            if (!IsProhibitMode)
            {
                // Draw Ps button
                clientSize = this.ClientSize;
                // Centred horizontally; for example a 400 px client width and a 40 px button give
                // x = 180.
                int pos_ps = (clientSize.Width - widthOfPsButton) / 2;
                if (PsPressed)
                {
                    g.DrawImage(__bmpPsButtonPressedBuffer, pos_ps, yPositionOfPsButton, widthOfPsButton, heightOfPsButton);
                }
                else
                {
                    g.DrawImage(__bmpPsButtonBackBuffer, pos_ps, yPositionOfPsButton, widthOfPsButton, heightOfPsButton);
                }

                // シェア/オプションボタンのアクティブ状態を取得
                IntPtr activeStatePtr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(
                    System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)));

                // The share/option active state is read through RemotePlayCtlMethods on every
                // draw, using a one-int buffer from the COM task allocator.
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(118), activeStatePtr);

                // The int is read back out of the buffer after the call and before the buffer is
                // freed.
                int activeState = System.Runtime.InteropServices.Marshal.PtrToStructure<int>(activeStatePtr);

                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(activeStatePtr);
                // Any value above zero counts as active; zero or negative selects the normal
                // share/option images.
                bool buttonsActive = activeState > 0;

                // シェアボタン
                int pos_share = pos_ps - spaceOfPsButton - widthOfShareFrameButton;

                // The share button sits left of the PS button, one gap plus its own width from the
                // PS left edge; its four images cover pressed and active combinations.
                if (SharePressed)
                {
                    if (buttonsActive)
                    {
                        g.DrawImage(__bmpShareButtonActivePressed, pos_share, yPositionOfShareFrameButton, widthOfShareFrameButton, heightOfShareFrameButton);
                    }
                    else
                    {
                        g.DrawImage(__bmpShareButtonPressed, pos_share, yPositionOfShareFrameButton, widthOfShareFrameButton, heightOfShareFrameButton);
                    }
                }
                else if (buttonsActive)
                {
                    g.DrawImage(__bmpShareButtonActive, pos_share, yPositionOfShareFrameButton, widthOfShareFrameButton, heightOfShareFrameButton);
                }
                else
                {
                    g.DrawImage(__bmpShareButton, pos_share, yPositionOfShareFrameButton, widthOfShareFrameButton, heightOfShareFrameButton);
                }

                // オプションボタン
                clientSize = ClientSize;
                // (width + PS width) / 2 is the PS right edge, so the option button starts one gap
                // to the right of it; with 400 and 40 that edge is 220.
                int pos_option = (clientSize.Width + widthOfPsButton) / 2 + spaceOfPsButton;

                if (OptionPressed)
                {
                    if (buttonsActive)
                    {
                        g.DrawImage(__bmpOptionalButtonActivePressed, pos_option, yPositionOfShareFrameButton, widthOfShareFrameButton, heightOfShareFrameButton);
                    }
                    else
                    {
                        g.DrawImage(__bmpOptionalButtonPressed, pos_option, yPositionOfShareFrameButton, widthOfShareFrameButton, heightOfShareFrameButton);
                    }
                }
                else if (buttonsActive)
                {
                    g.DrawImage(__bmpOptionalButtonActive, pos_option, yPositionOfShareFrameButton, widthOfShareFrameButton, heightOfShareFrameButton);
                }
                else
                {
                    g.DrawImage(__bmpOptionalButton, pos_option, yPositionOfShareFrameButton, widthOfShareFrameButton, heightOfShareFrameButton);
                }
            }

            // フルスクリーンボタン
            clientSize = ClientSize;
            // Right-aligned with its margin; the mode decides which pair of images is used, and
            // the pressed flag picks within that pair.
            pos_x = clientSize.Width - widthOfFullScreenButton - marginOfFullScreenButton;
            if (IsFullScreenMode)
            {
                if (IsFullScreenButtonPressed)
                {
                    g.DrawImage(_screen_not_full_pressed_button, pos_x, yPositionOfFullScreenButton, widthOfFullScreenButton, heightOfFullScreenButton);
                }
                else
                {
                    g.DrawImage(_screen_not_full_normal_button, pos_x, yPositionOfFullScreenButton, widthOfFullScreenButton, heightOfFullScreenButton);
                }
            }
            else if (IsFullScreenButtonPressed)
            {
                g.DrawImage(_screen_full_pressed_button, pos_x, yPositionOfFullScreenButton, widthOfFullScreenButton, heightOfFullScreenButton);
            }
            else
            {
                g.DrawImage(_screen_full_normal_button, pos_x, yPositionOfFullScreenButton, widthOfFullScreenButton, heightOfFullScreenButton);
            }

            // マイクIN
            clientSize = ClientSize;
            // The mic button is right-aligned with its own margin, which sets it apart from the
            // full-screen and volume buttons.
            int pos_mic = clientSize.Width - widthOfMicInButton - marginOfMicInButton;

            // Hidden has no case here, so in that state no mic button is drawn.
            switch (__MicInButtonState)
            {
            case MicInButtonState.Mute:
                if (IsMicInButtonPressed)
                    g.DrawImage(_mic_mute_pressed_button, pos_mic, yPositionOfMicInButton, widthOfMicInButton, heightOfMicInButton);
                else
                    g.DrawImage(_mic_mute_normal_button, pos_mic, yPositionOfMicInButton, widthOfMicInButton, heightOfMicInButton);
                break;

            case MicInButtonState.Ok:
                if (IsMicInButtonPressed)
                    g.DrawImage(_mic_ok_pressed_button, pos_mic, yPositionOfMicInButton, widthOfMicInButton, heightOfMicInButton);
                else
                    g.DrawImage(_mic_ok_normal_button, pos_mic, yPositionOfMicInButton, widthOfMicInButton, heightOfMicInButton);
                break;

            case MicInButtonState.LevelLow:
                if (IsMicInButtonPressed)
                    g.DrawImage(_mic_level_low_pressed_button, pos_mic, yPositionOfMicInButton, widthOfMicInButton, heightOfMicInButton);
                else
                    g.DrawImage(_mic_level_low_normal_button, pos_mic, yPositionOfMicInButton, widthOfMicInButton, heightOfMicInButton);
                break;

            case MicInButtonState.LevelHigh:
                if (IsMicInButtonPressed)
                    g.DrawImage(_mic_level_high_pressed_button, pos_mic, yPositionOfMicInButton, widthOfMicInButton, heightOfMicInButton);
                else
                    g.DrawImage(_mic_level_high_normal_button, pos_mic, yPositionOfMicInButton, widthOfMicInButton, heightOfMicInButton);
                break;

            // NotAvailable and Busy always draw their dimmed bitmaps, whatever the pressed flag
            // says.
            case MicInButtonState.NotAvailable:
                g.DrawImage(_mic_na_button, pos_mic, yPositionOfMicInButton, widthOfMicInButton, heightOfMicInButton);
                break;

            case MicInButtonState.Busy:
                g.DrawImage(_mic_busy_button, pos_mic, yPositionOfMicInButton, widthOfMicInButton, heightOfMicInButton);
                break;
            }

            // バッテリー
            int pos_battery = xPositionOfBatteryIcon;

            // The blink draws the icon even with no battery connected; otherwise a disconnected
            // battery draws nothing.
            if (BatteryConnected || _isNoBattery)
            {
                // Draws the icon whose index lies 1 to 5 above ConstantTable.Int(103): no-battery,
                // empty, near-empty, half, full; any other index, including ConstantTable.Int(103)
                // itself, draws no battery icon.
                switch (_batteryImageIndex - ConstantTable.Int(103))
                {
                case 1:
                    g.DrawImage(_noBattery, pos_battery, yPositionOfBatteryIcon, widthOfBatteryIcon, heightOfBatteryIcon);
                    break;
                case 2:
                    g.DrawImage(_batteryEmpty, pos_battery, yPositionOfBatteryIcon, widthOfBatteryIcon, heightOfBatteryIcon);
                    break;
                case 3:
                    g.DrawImage(_batteryNearEmpty, pos_battery, yPositionOfBatteryIcon, widthOfBatteryIcon, heightOfBatteryIcon);
                    break;
                case 4:
                    g.DrawImage(_batteryHalfFull, pos_battery, yPositionOfBatteryIcon, widthOfBatteryIcon, heightOfBatteryIcon);
                    break;
                case 5:
                    g.DrawImage(_batteryFull, pos_battery, yPositionOfBatteryIcon, widthOfBatteryIcon, heightOfBatteryIcon);
                    break;
                }
            }

            // オーディオ
            if (!IsProhibitMode)
            {
                clientSize = ClientSize;
                // Right-aligned with its own margin, the volume button sits beside the mic button
                // in the same row.
                int pos_volume = clientSize.Width - widthOfAudioVolumeButton - marginOfAudioVolumeButton;

                switch (_SoundVolumeState)
                {
                case SOUND_VOLUME_STATE.MUTE:
                    if (IsVolumeButtonPressed)
                        g.DrawImage(_volume_mute_pressed_button, pos_volume, yPositionOfAudioVolumeButton, widthOfAudioVolumeButton, heightOfAudioVolumeButton);
                    else
                        g.DrawImage(_volume_mute_normal_button, pos_volume, yPositionOfAudioVolumeButton, widthOfAudioVolumeButton, heightOfAudioVolumeButton);
                    break;

                case SOUND_VOLUME_STATE.SOUND_LOW:
                    if (IsVolumeButtonPressed)
                        g.DrawImage(_volume_low_pressed_button, pos_volume, yPositionOfAudioVolumeButton, widthOfAudioVolumeButton, heightOfAudioVolumeButton);
                    else
                        g.DrawImage(_volume_low_normal_button, pos_volume, yPositionOfAudioVolumeButton, widthOfAudioVolumeButton, heightOfAudioVolumeButton);
                    break;

                case SOUND_VOLUME_STATE.SOUND_MIDDLE:
                    if (IsVolumeButtonPressed)
                        g.DrawImage(_volume_middle_pressed_button, pos_volume, yPositionOfAudioVolumeButton, widthOfAudioVolumeButton, heightOfAudioVolumeButton);
                    else
                        g.DrawImage(_volume_middle_normal_button, pos_volume, yPositionOfAudioVolumeButton, widthOfAudioVolumeButton, heightOfAudioVolumeButton);
                    break;

                case SOUND_VOLUME_STATE.SOUND_HI:
                    if (IsVolumeButtonPressed)
                        g.DrawImage(_volume_max_pressed_button, pos_volume, yPositionOfAudioVolumeButton, widthOfAudioVolumeButton, heightOfAudioVolumeButton);
                    else
                        g.DrawImage(_volume_max_normal_button, pos_volume, yPositionOfAudioVolumeButton, widthOfAudioVolumeButton, heightOfAudioVolumeButton);
                    break;
                }
            }

            // The Graphics is released before the bitmap is handed to GDI in SetBitmap.
            g.Dispose();

            // Pushes the finished frame to the layered window, marshalling to the UI thread if
            // needed.
            PrivateSetBitmap(__bmpToolBarBackBuffer);
        }

        // 前回描画時から表示内容が変わったか否か
        private bool ChangeCheck()
        {
            // Freshly built buffers always count as a change, so a load or resize redraws once
            // even with identical inputs.
            if (__IsSetToolBarBackBuffer || __IsSetToolBarBackGroundBuffer)
            {
                return true;
            }

            if (_lastPsPressed != PsPressed)
            {
                return true;
            }

            // Any single displayed input that differs from its snapshot is enough to redraw.
            if (_lastSharePressed != SharePressed
                || _lastOptionPressed != OptionPressed
                || _lastFullScreenMode != IsFullScreenMode
                || _lastFullScreenButtonPressed != IsFullScreenButtonPressed
                || _lastBatteryConnected != BatteryConnected
                || _lastBatteryImageIndex != _batteryImageIndex
                || _lastMicInButtonState != __MicInButtonState
                || _lastMicInButtonPressed != IsMicInButtonPressed
                || _lastIsProhibitMode != IsProhibitMode)
            {
                return true;
            }

            // The blink forces a redraw on every tick while it runs.
            if (_isNoBattery)
            {
                return true;
            }

            if (_lastIsVolumeButtonPressed != IsVolumeButtonPressed)
            {
                return true;
            }

            // Only the volume band is compared; a volume change within the same band does not
            // redraw.
            if (_SoundVolumeState != _LastSoundVolumeState)
            {
                return true;
            }

            // Nothing shown has changed, so the tick skips the redraw.
            return false;
        }

        // 描画した表示内容を保持する
        private void UpdateLastState()
        {
            // Clears the buffer-rebuilt flags, so the next redraw again depends on input changes.
            __IsSetToolBarBackBuffer = false;
            __IsSetToolBarBackGroundBuffer = false;

            // Captures exactly the values that ChangeCheck compares; adding a new displayed input
            // requires touching both methods.
            _lastPsPressed = PsPressed;
            _lastSharePressed = SharePressed;
            _lastOptionPressed = OptionPressed;
            _lastFullScreenMode = IsFullScreenMode;
            _lastFullScreenButtonPressed = IsFullScreenButtonPressed;
            _lastBatteryConnected = BatteryConnected;
            _lastBatteryImageIndex = _batteryImageIndex;
            _lastMicInButtonState = __MicInButtonState;
            _lastMicInButtonPressed = IsMicInButtonPressed;
            _lastIsProhibitMode = IsProhibitMode;
            _lastIsVolumeButtonPressed = IsVolumeButtonPressed;
            _LastSoundVolumeState = _SoundVolumeState;
        }

        /// <summary>
        /// ビットマップ画像の不透明度を変更する
        /// </summary>
        /// <param name="pa_var">不透明度の倍率</param>
        /// <param name="bmpsrc">ビットマップ画像オブジェクト</param>
        /// <returns>ビットマップ画像オブジェクト</returns>
        private Bitmap OpacityChange(float pa_var, Bitmap bmpsrc)
        {
            // The result is a new bitmap of the same size owned by the caller; the source bitmap
            // is left unchanged.
            Bitmap bmpdest = new Bitmap(bmpsrc.Width, bmpsrc.Height);

            using (Graphics grp = Graphics.FromImage(bmpdest))
            {
                // Identity colour matrix except the alpha row, which scales alpha by pa_var; for
                // example 0.5 turns an alpha of 255 into about 128, while colours stay the same.
                float[][] matrixItems = { new float[]{1.0f, 0, 0, 0, 0},
                                          new float[]{0, 1.0f, 0, 0, 0},
                                          new float[]{0, 0, 1.0f, 0, 0},
                                          new float[]{0, 0, 0, pa_var, 0},
                                          new float[]{0, 0, 0, 0, 1.0f} };

                ColorMatrix colorMatrix = new ColorMatrix(matrixItems);

                //ImageAttributesオブジェクトの作成
                ImageAttributes imageAtributes = new ImageAttributes();

                //ColorMatrixを設定
                imageAtributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                //画像を指定された位置、大きさで描画
                int width = bmpdest.Width;
                int height = bmpdest.Height;
                // Drawing the full source rectangle with these attributes writes the scaled-alpha
                // copy at 1:1 size.
                grp.DrawImage(bmpsrc, new Rectangle(0, 0, width, height), 0.0f, 0.0f, (float)width, (float)height, GraphicsUnit.Pixel, imageAtributes);
            }

            return bmpdest;
        }

        /// <summary>
        /// Halts the toolbar without closing the form: slide flags are cleared, the redraw and
        /// battery timers are stopped but kept, and the drawing thread is asked to exit.
        /// </summary>
        public void StopStreamingToolBar()
        {
            _showMode = false;
            _hideMode = false;
            _isActive = false;

            // Null checks cover a call after FormClosing has already disposed the timers.
            if (__tmrToolBarAnimation != null)
                __tmrToolBarAnimation.Stop();

            if (__tmrBatteryAnimation != null)
                __tmrBatteryAnimation.Stop();

            // The thread leaves its loop at its next state check, after any sleep or frame it is
            // already in.
            _windowThreadState = System.Threading.ThreadState.StopRequested;
        }

        /// <summary>
        /// Arms the blink; the battery timer alternates the icon and ends it after
        /// ConstantTable.Int(51) ticks.
        /// </summary>
        public void StartNoBatteryAnimation()
        {
            // Resetting the shared counter here makes the blink start on its even step, whatever a
            // charging cycle had left in it.
            _isNoBattery = true;
            _batteryAnimationCount = 0;
        }

        /////////////////////////////////////////////////////////////////
        //                   Structs used in the WIN32 API             //
        /////////////////////////////////////////////////////////////////
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            /// <summary>
            /// Field order and byte size follow the Win32 BLENDFUNCTION layout that
            /// UpdateLayeredWindow reads through the ref parameter.
            /// </summary>
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        // マイクボタンの表示状態
        private enum MicInButtonState : int
        {
            Mute = 0,
            Ok = 1,
            LevelLow = 2,
            LevelHigh = 3,
            NotAvailable = 4,
            Busy = 5,
            /// <summary>
            /// No case in draw_toolbar handles Hidden, so this state draws no mic button.
            /// </summary>
            Hidden = 6,
        }

        /// <summary>
        /// Delegate types passed to Invoke, used to run SetBitmap and the animation frame on the UI
        /// thread.
        /// </summary>
        private delegate void SetBitmapDelegate(Bitmap bitmap);
        private delegate void UpdateDelegate();
    }
}
