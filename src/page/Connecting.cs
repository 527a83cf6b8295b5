/*
 * Drives the page shown while a connection to a host is searched for and set up. It keeps three
 * small state fields: search phase, finish event and request state. A native layer updates them
 * through window messages routed into LocalWndProc, and DispSearchStatus redraws the status text
 * after each change. SetSearchType must run first to pick the mode, read the host type and reset
 * the states. OpenScreen then starts the sign-in timer and the WPF animation. Connect results are
 * read back in CheckConnectResult and, like every other outcome, leave the page as a
 * CONNECT_RESULT raised through ConnectingEvent. Sign-in runs off the UI thread and ends in
 * OdaRegistryLogin, which hands the account ID and access token to the native layer.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using RemoteplayUI;

namespace RemoteplayUI.page
{
    /// <summary>
    /// Every state change comes from SetSearchType, the dialog helpers, clicks in the embedded WPF
    /// view or native notifications. Every outcome leaves through ConnectingEvent, which is raised
    /// without a null check, so the owner must subscribe before any of these paths run.
    /// </summary>
    public class Connecting : System.Windows.Forms.UserControl
    {
        #region 定数
        /// <summary>
        /// LocalWndProc handles only window messages with this id. Their WParam carries the event
        /// type and LParam an event-specific value.
        /// </summary>
        private const int WM_REMOTEPLAY_NOTIFY = 1095;     // ネイティブからの通知メッセージ
        private const uint NOTIFY_BUFFER_SIZE = 256u;
        /// <summary>
        /// Host type values read back from the native layer in SetSearchType. Zero sets isPs4Host,
        /// and any other value clears it.
        /// </summary>
        private const int HOST_TYPE_PS4 = 0;
        private const int HOST_TYPE_PS5 = 1;

        private const int REQUEST_ID_FIRST = 1;
        private const int REQUEST_ID_SECOND = 2;
        private const uint RETRY_COUNT_MAX = 5u;

        private const int ADD_SPACE_SIZE = 16;
        private const int SPACE_SIZE = 6;
        private const int SPACE_MARGIN = 2;
        private const int H_SPACE_SIZE = 14;
        private const int V_SPACE_SIZE = 31;
        private const int BUTTON_HEIGHT = 7;
        private const int TEXT_MARGIN = 6;
        /// <summary>
        /// Divides the leftover margin in MakeGrayscaleDot; the worked example is there.
        /// </summary>
        private const int DOT_OFFSET_DIVISOR = 10;

        /// <summary>
        /// The search phase shown on screen. Together with searchingFinishEvent it selects which
        /// description DispSearchLogin or DispSearchRp draws.
        /// </summary>
        private enum searchingStatus : uint
        {
            SEARCHSTATUS_SEARCHING = 0u,        // 探索中
            SEARCHSTATUS_WAITING = 1u,          // 待ち受け中
            SEARCHSTATUS_CONNECTING = 2u,       // 接続処理中
        }

        /// <summary>
        /// Refines searchingState. NONE and TIMEOUT are read only in the SEARCHING phase, and FOUND
        /// and CONNECTED only in the CONNECTING phase.
        /// </summary>
        private enum searchingEventStatus : uint
        {
            SEARCHFINISH_NONE = 0u,             // 状態なし
            SEARCHFINISH_TIMEOUT = 1u,          // 時間切れ
            SEARCHFINISH_FOUND = 2u,            // 見つかった
            SEARCHFINISH_CONNECTED = 3u,        // 接続済み
            SEARCHFINISH_ERROR = 4u,
        }

        /// <summary>
        /// Records what the user or caller asked for and decides how CheckConnectResult and
        /// notification 10 read a result. The buttons set CANCEL and RETRY_ACCEPTED while the
        /// native abort is still pending, so the next result is reported as BACK or RETRY whatever
        /// its error code. Most end paths reset the value to NONE.
        /// </summary>
        private enum requestStatus : uint
        {
            REQUEST_NONE = 0u,
            REQUEST_RETRYING = 1u,
            REQUEST_MANUAL = 2u,
            REQUEST_RETRY_ACCEPTED = 3u,
            REQUEST_SEARCHING = 4u,
            REQUEST_CANCEL = 5u,
            REQUEST_CONNECTED = 6u,
        }

        private delegate void UpdateDelegate();
        #endregion

        #region プライベート
        /// <summary>
        /// Starts at SEARCHING, the enum default. SetSearchType, SetManualRegisteringState and the
        /// notifications in LocalWndProc move it.
        /// </summary>
        private searchingStatus searchingState;
        private searchingEventStatus searchingFinishEvent;
        /// <summary>
        /// Starts at REQUEST_NONE, which the search branch of SetSearchType needs to begin a fresh
        /// search; ClearStatus restores it.
        /// </summary>
        private requestStatus requestState;
        /// <summary>
        /// Set while a registration search is open. CheckConnectResult takes the sign-in path for a
        /// not-found result only while this is set, and timeout handling clears it.
        /// </summary>
        private bool IsRegistService;
        /// <summary>
        /// The manual branch of SetSearchType sets this. Timer1_Tick counts ticks only while it is
        /// set, then clears it and starts the sign-in check once.
        /// </summary>
        private bool isWaitingSignInCheck;
        private int tickCount;
        /// <summary>
        /// Selects host-specific strings, dialogs and registration steps throughout. It starts true
        /// and gets its real value only when SetSearchType queries the native host type.
        /// </summary>
        private bool isPs4Host;
        private CONNECT_TYPE connectType;
        /// <summary>
        /// Guards CheckConnectResult against a second error dialog while the modal one runs its own
        /// message loop and can receive another result.
        /// </summary>
        private bool isErrorDialogShowing;
        private System.Windows.Forms.Timer Timer1;
        /// <summary>
        /// Holds the access token, account ID, region and profile data used by the sign-in steps
        /// and by every token registration in this class.
        /// </summary>
        private OAuth2Base oauth;
        private NpInfo npinfo;
        /// <summary>
        /// The last control that received focus; LostFocusEventHandler restores it as
        /// ActiveControl.
        /// </summary>
        private Control lastForcus;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Panel panelLoading;
        private System.Windows.Forms.ProgressBar progressBarSearching;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private ConnectingWPF connectingWpf;
        #endregion

        #region パブリックイベントハンドラー
        /// <summary>
        /// The only output of the page. Each outcome is a ConnectingEventArgs carrying a
        /// CONNECT_RESULT, plus a device count for the connection-limit case.
        /// </summary>
        public event ConnectingEventHandler ConnectingEvent;
        #endregion

        #region 関数
        /// <summary>
        /// Passed by reference to the SendMessage import with sequential layout. Data is marshaled
        /// inline as 32 ints rather than as a pointer, so field order and sizes must match the
        /// native structure exactly.
        /// </summary>
        private struct REMOTEPLAY_STATUS_INFO
        {
            public uint dwConnectMode;
            public uint dwConnectionState;
            public short abResult;
            public short cdResult;
            public int EBootResult;
            public int GStandby1;
            public int HStandby2;
            public short FStatus1;
            public short FStatus2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] Data;
            public int Param1;
            public int Param2;
            public int Param3;
            public short IStatus;
            public byte JOption;
            public byte KArrival;
            public short Reserved00;
            public short Reserved01;
            public short Reserved02;
            public short Reserved03;
            public short Reserved04;
            public short Reserved05;
            public short Reserved06;
            public short Reserved07;
        }

        /// <summary>
        /// Filled by getRegisteredDeviceInfoPtr in OdaRegistryLogin. The bools are marshaled as
        /// single bytes and the name as an inline fixed buffer of 130 characters, so the managed
        /// layout must match the native one exactly.
        /// </summary>
        public struct RegisteredDeviceInfo
        {
            [MarshalAs(UnmanagedType.U1)]
            public bool isValidData;
            public int deviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 130)]
            public string deviceNameStr;
            [MarshalAs(UnmanagedType.U1)]
            public bool isAvailableDuid;
        }

        /// <summary>
        /// Win32 SendMessage is synchronous and takes the status structure by reference, so the
        /// receiver can read or fill it before the call returns.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        /*メソッドをインポートします*/
        private static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref REMOTEPLAY_STATUS_INFO lParam);
        #endregion

        #region インスタンス
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Connecting()
        {
            // Double buffering, with all painting done in WM_PAINT, stops flicker while the
            // overlay and status text change.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
            // Font adjustment needs the designer controls to exist, so it must follow
            // InitializeComponent.
            LocaleChecker.AdjustFontForUserControl(this);
            // A provisional overlay colour; ConnectingWpf_Init later replaces it with the theme
            // page background.
            panelLoading.BackColor = Color.FromArgb(8, 8, 8);

            UserControlUtil util = new UserControlUtil();
            labelDescription.Text = RpUIres.CONNECT_DESCRIPTION;
            labelDescription.BackColor = Color.Transparent;
            labelDescription.ForeColor = Color.FromArgb(255, 0, 0, 0);
            // The loading overlay stays hidden until a cancel or retry request shows it while the
            // native abort runs.
            panelLoading.Hide();
            //初期化
            oauth = new OAuth2Base();
            npinfo = new NpInfo();
            IsRegistService = false;
            isWaitingSignInCheck = false;
            tickCount = 0;
            connectType = CONNECT_TYPE.CONNECT_TYPE_MANUAL;
            // Until SetSearchType reads the real host type, the page behaves as isPs4Host.
            int hostType = HOST_TYPE_PS4;
            isPs4Host = hostType == HOST_TYPE_PS4;
            isErrorDialogShowing = false;
            // A 100 ms UI timer. OpenScreen starts it and CloseScreen stops it, and it does work
            // only while isWaitingSignInCheck is set.
            Timer1 = new System.Windows.Forms.Timer();
            Timer1.Interval = 100;
            Timer1.Tick += new System.EventHandler(this.Timer1_Tick); //実行するメソッドを登録する
            // Right-to-left locales mirror the marquee progress bar as well.
            if (LocaleChecker.IsRtl())
                progressBarSearching.RightToLeftLayout = true;
            //WPF初期化
            connectingWpf.ConnectingWpfEvent += new ConnectingWpfEventHandler(connectingWPF_Clicked);
        }
        #endregion

        /// <summary>
        /// 更新テーマ色
        /// </summary>
        public void UpdateThemeColor()
        {
            // Refreshes the WPF images for the current theme and host, then reapplies colours,
            // font size and label layout.
            connectingWpf.UpdateDotImage();
            connectingWpf.UpdateHostIcon(isPs4Host);
            ConnectingWpf_Init();
        }

        #region Register_Button 関数
        /// <summary>
        /// フォーカスを受けた場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void GotFocusEventHandler(object sender, System.EventArgs e)
        {
            //フォーカスを受けたButtonを記録する
            lastForcus = (Control)sender;
        }

        /// <summary>
        /// フォーカスアウトした場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LostFocusEventHandler(object sender, System.EventArgs e)
        {
            //最後にフォーカスがあるコントローラをこのフォームのActiveControlとして記録しておく
            ActiveControl = lastForcus;
        }
        #endregion

        #region action 初期化
        /// <summary>
        /// 画像のトリミング関数
        /// </summary>
        /// <param name="targetImage">処理対象画像</param>
        /// <param name="width">サイズ幅</param>
        /// <param name="height">サイズ高さ</param>
        /// <returns>処理後画像</returns>
        private Bitmap trimmingImage(Image targetImage, int width, int height)
        {
            int startX = 0;
            int startY = 0;
            int getWidth = width;
            int getHeight = height;

            // The whole source image is drawn stretched into a width-by-height rectangle at the
            // origin. A 400x300 source with 200x150 requested is scaled by one half, not cut off.
            Rectangle destRect = new Rectangle(startX, startY, getWidth, getHeight);

            Bitmap bmp = new Bitmap(width, height);
            // Copying the source DPI keeps the physical size of the result consistent when it is
            // drawn at its own resolution.
            bmp.SetResolution(targetImage.HorizontalResolution, targetImage.VerticalResolution);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                // SourceCopy writes source pixels, alpha included, instead of blending them with
                // the empty bitmap underneath.
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (ImageAttributes ia = new ImageAttributes())
                {
                    // Tiling the source for sampling stops high-quality bicubic filtering from
                    // pulling transparent pixels in at the image borders, which would leave a
                    // faint edge.
                    ia.SetWrapMode(System.Drawing.Drawing2D.WrapMode.Tile);
                    g.DrawImage(targetImage, destRect, 0, 0, targetImage.Width, targetImage.Height, GraphicsUnit.Pixel, ia);
                }
            }

            return bmp;
        }

        /// <summary>
        /// 画像をグレースケール化する
        /// </summary>
        /// <param name="mOriginalImage">処理対象画像</param>
        /// <param name="mTransparent">透明度</param>
        /// <returns>処理後画像</returns>
        private static System.Drawing.Image MakeGrayscale3(System.Drawing.Image mOriginalImage, float mTransparent)
        {
            // Bitmapオブジェクトを作る
            System.Drawing.Bitmap mBitmap =
                new System.Drawing.Bitmap(mOriginalImage.Width, mOriginalImage.Height);
            // Graphicsオブジェクト得る
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(mBitmap);
            //グレースケール用ColorMatrixをつくる
            System.Drawing.Imaging.ColorMatrix mColorMatrix = new System.Drawing.Imaging.ColorMatrix();
            // The matrix scales each colour channel by 0.4 and alpha by mTransparent, with no
            // mixing between channels. A pixel (200,100,50) at alpha 255 with mTransparent 0.5
            // becomes (80,40,20) at alpha about 127.
            mColorMatrix.Matrix00 = mColorMatrix.Matrix11 = mColorMatrix.Matrix22 = (float)0.4;
            mColorMatrix.Matrix33 = mTransparent;
            mColorMatrix.Matrix44 = (float)0.4;
            //ImageAttributesオブジェクトにColorMatrixをセット
            System.Drawing.Imaging.ImageAttributes mImgAttributes = new System.Drawing.Imaging.ImageAttributes();
            mImgAttributes.SetColorMatrix(mColorMatrix);
            //ColorMatrixを反映したImageAttributesオブジェクトを使い画像を描画
            g.DrawImage(mOriginalImage, new System.Drawing.Rectangle(0, 0, mOriginalImage.Width, mOriginalImage.Height), 0, 0, mOriginalImage.Width, mOriginalImage.Height, System.Drawing.GraphicsUnit.Pixel, mImgAttributes);
            // The Graphics is released before MakeTransparent so that all drawing into the bitmap
            // has finished when it is changed.
            g.Dispose();
            mBitmap.MakeTransparent();

            return mBitmap;

        }

        /// <summary>
        /// 画像を縮小して描画する
        /// </summary>
        /// <param name="mOriginalImage">処理対象画像</param>
        /// <param name="mScale">縮小率</param>
        /// <returns>処理後画像</returns>
        private static System.Drawing.Image MakeGrayscaleDot(System.Drawing.Image mOriginalImage, float mScale)
        {
            System.Drawing.Bitmap newBitmap
            = new System.Drawing.Bitmap(mOriginalImage.Width, mOriginalImage.Height);

            // Graphics オブジェクトを作る
            System.Drawing.Graphics g
                = System.Drawing.Graphics.FromImage(newBitmap);

            //倍率
            double xyScale;
            // The square root turns an area ratio into a side ratio. An mScale of 0.25 gives
            // xyScale 0.5, so the result covers a quarter of the original area.
            xyScale = Math.Sqrt(mScale);


            //左オフセット
            float lOffset;
            // The offsets are in pre-scale units because they pass through the ScaleTransform
            // below. For width 100 and xyScale 0.5: (100 - 50) / 10 = 5, drawn at 2.5 device
            // pixels, so the image sits near the top-left rather than centred.
            lOffset = (mOriginalImage.Width - (mOriginalImage.Width * (float)xyScale)) / DOT_OFFSET_DIVISOR;

            //上オフセット
            float tOffset;
            tOffset = (mOriginalImage.Height - (mOriginalImage.Height * (float)xyScale)) / DOT_OFFSET_DIVISOR;

            g.ResetTransform();
            // The scale applies to both the position and the size in the following DrawImage, so
            // the full-size rectangle comes out xyScale times smaller.
            g.ScaleTransform((float)xyScale, (float)xyScale);

            //画像を描画
            g.DrawImage(mOriginalImage, new RectangleF(lOffset, tOffset, mOriginalImage.Width, mOriginalImage.Height));

            g.Dispose();

            newBitmap.MakeTransparent();

            return newBitmap;


        }

        /// <summary>
        /// リモートプレイ状態の指定
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ip_addr"></param>
        public void SetSearchType(CONNECT_TYPE type, string ip_addr = "")
        {
            // The mode is stored first because CheckConnectResult later uses it to map an
            // authentication error.
            connectType = type;
            // The native layer writes the host type into a four-byte CoTaskMem buffer, which is
            // copied out before the buffer is freed.
            IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_GET_HOST_TYPE, ptr);
            int hostType;
            hostType = Marshal.PtrToStructure<int>(ptr);
            Marshal.FreeCoTaskMem(ptr);
            isPs4Host = hostType == HOST_TYPE_PS4;

            // Search mode resets the finish event so the searching text shows. With no prior
            // request, a fresh search starts and the native searching state is cleared. After a
            // PIN retry or manual registering (REQUEST_RETRYING), the page goes straight to the
            // waiting text. Any other request state is kept as it is.
            if (type == CONNECT_TYPE.CONNECT_TYPE_SEARCH)
            {
                searchingState = searchingStatus.SEARCHSTATUS_SEARCHING;
                searchingFinishEvent = searchingEventStatus.SEARCHFINISH_NONE;
                if (requestState == requestStatus.REQUEST_NONE)
                {
                    requestState = requestStatus.REQUEST_SEARCHING;
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_OWN_SEARCHING_STATE_CLEAR, 0);
                    IsRegistService = true;
                }
                else if (requestState == requestStatus.REQUEST_RETRYING)
                {
                    searchingState = searchingStatus.SEARCHSTATUS_WAITING;
                    IsRegistService = true;
                }
            }
            else if (type == CONNECT_TYPE.CONNECT_TYPE_MANUAL)
            {
                // Manual mode starts already timed out, so the time-finish text and, for
                // isPs4Host, the register button appear at once. It also arms the timer that
                // starts sign-in about 600 ms later while the timer runs.
                searchingState = searchingStatus.SEARCHSTATUS_SEARCHING;
                requestState = requestStatus.REQUEST_MANUAL;
                searchingFinishEvent = searchingEventStatus.SEARCHFINISH_TIMEOUT;
                IsRegistService = false;
                isWaitingSignInCheck = true;
                tickCount = 0;
            }
            else
            {
                //IP直指定
                searchingState = searchingStatus.SEARCHSTATUS_SEARCHING;
                requestState = requestStatus.REQUEST_SEARCHING;
                searchingFinishEvent = searchingEventStatus.SEARCHFINISH_NONE;
                IsRegistService = false;
                IntPtr ipAddressIntPtr = Marshal.StringToHGlobalUni(ip_addr);
                try
                {
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_OWN_SDK_PEER_ADDR_SET, ipAddressIntPtr);
                }
                finally
                {
                    // The unmanaged copy is freed as soon as the call returns or throws, so the
                    // native side can rely on it only during the call.
                    Marshal.FreeHGlobal(ipAddressIntPtr);
                }
            }
            // The buttons are re-enabled here because CloseScreen and CancelRequest disable them.
            connectingWpf.CancelButton.IsEnabled = true;
            connectingWpf.RegisterButton.IsEnabled = true;
            connectingWpf.UpdateHostIcon(isPs4Host);
            ConnectingWpf_Init();
            // Hiding the overlay and redrawing come last so the screen shows the states set above.
            panelLoading.Hide();
            //再描画
            DispSearchStatus();
        }

        /// <summary>
        /// 画面オープン
        /// </summary>
        public void OpenScreen()
        {
            // Starting the timer is what lets a pending manual-mode sign-in check fire; the WPF
            // view starts its own animation.
            Timer1.Start();
            connectingWpf.ConnectingStart();
        }

        /// <summary>
        /// 画面クローズ
        /// </summary>
        public void CloseScreen()
        {
            // Disables both buttons so no click lands on a closed page. Stopping the timer pauses
            // a pending sign-in countdown, which resumes from its current tick when OpenScreen
            // starts the timer again.
            connectingWpf.CancelButton.IsEnabled = false;
            connectingWpf.RegisterButton.IsEnabled = false;
            panelLoading.Hide();
            connectingWpf.CloseScreen();
            Timer1.Stop();
            
        }

        /// <summary>
        /// 状態をクリアする
        /// </summary>
        public void ClearStatus()
        {
            // Only the request state is reset. The search phase, finish event and IsRegistService
            // keep their values until the next SetSearchType.
            requestState = requestStatus.REQUEST_NONE;
        }

        /// <summary>
        /// マニュアル登録状態に設定する
        /// </summary>
        public void SetManualRegisteringState()
        {
            // Puts the page in the state of a retried search: the waiting text shows, and a later
            // not-found result is reported as NOT_FOUND_RETRYING by CheckConnectResult.
            requestState = requestStatus.REQUEST_RETRYING;
            searchingState = searchingStatus.SEARCHSTATUS_WAITING;
            IsRegistService = true;
            UpdateScreenString();
        }


        /// <summary>
        /// 画面描画を更新する
        /// </summary>
        public void UpdateScreenString()
        {
            DispSearchStatus();
        }

        /// <summary>
        /// PIN入力エラーの画面を開く
        /// </summary>
        public void OpenPinErrorDialog()
        {
            String message;

            // The message depends on the host type: isPs4Host gets the registering-failure text,
            // any other host the PIN format error.
            if (isPs4Host)
            {
                message = RpUIres.CONNECT_REGISTERING_MESSAGE_FAIL;
            }
            else
            {
                message = RpUIres.PIN_FORMAT_ERROR_REGISTER;
            }
            NormalMessage msgDialog = new NormalMessage(null, message, MESSAGE_DIALOG_SHOW_TYPE.SHOW_YESNO, 0, true);
            msgDialog.ShowDialog();
            msgDialog.Dispose();

            ConnectingEventArgs ck = new ConnectingEventArgs();
            // Only the NO answer asks for another PIN attempt (PIN_RETRY); every other way of
            // closing the dialog, YES included, maps to BACK.
            ck.result = (msgDialog.NormalMessageResult == MESSAGE_DIALOG_RESULT.RESULT_NO) ? CONNECT_RESULT.CONNECT_RESULT_PIN_RETRY : CONNECT_RESULT.CONNECT_RESULT_BACK;
            ConnectingEvent(this, ck);
        }

        /// <summary>
        /// 異なるネットワークにより接続タイムアウトになったときの処理
        /// </summary>
        public void OpenPinErrorByDifferentNetworkDialog()
        {
            String title = RpUIres.CONNECT_TIMEOUT_DIFFERENT_MESSAGE_TITLE;
            String message = RpUIres.CONNECT_TIMEOUT_DIFFERENT_STRING;
            // The host-specific title and message replace the defaults only for isPs4Host. The
            // dialog offers only OK, and the page asks for a retry afterwards in every case.
            if (isPs4Host)
            {
                title = RpUIres.CONNECT_TIMEOUT_DIFFERENT_MESSAGE_TITLE_PS4;
                message = RpUIres.CONNECT_TIMEOUT_DIFFERENT_STRING_PS4;
            }

            NormalMessage ck_msg = new NormalMessage(title, message, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK, 0, true);
            ck_msg.ShowDialog();
            ck_msg.Dispose();

            ConnectingEventArgs ck = new ConnectingEventArgs();
            ck.result = CONNECT_RESULT.CONNECT_RESULT_RETRY;
            ConnectingEvent(this, ck);
        }

        /// <summary>
        /// RPデバイスが検索されないときの処理
        /// </summary>
        public void OpenDeviceNotFoundErrorDialog()
        {
            // Shown modally; however it closes, the page returns BACK.
            HintDialog hintDialog = new HintDialog(HintDialog.HINT_TYPE.NOT_FOUND);

            hintDialog.ShowDialog();
            hintDialog.Dispose();

            ConnectingEventArgs ck = new ConnectingEventArgs();
            ck.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
            ConnectingEvent(this, ck);
        }

        /// <summary>
        /// RPデバイス一個が検索されないときの処理
        /// </summary>
        /// <param name="isRegisteredDevice"></param>
        public void OpenPrimaryDeviceNotFoundErrorDialog(bool isRegisteredDevice)
        {
            HintDialog hintDialog;
            // The hint variant depends on whether the missing device is already registered.
            if (isRegisteredDevice)
            {
                hintDialog = new HintDialog(HintDialog.HINT_TYPE.PRIMARY_DEVICE_NOT_FOUND_REGISTERED_DEVICE);
            }
            else
            {
                hintDialog = new HintDialog(HintDialog.HINT_TYPE.PRIMARY_DEVICE_NOT_FOUND);
            }

            hintDialog.ShowDialog();
            hintDialog.Dispose();

            ConnectingEventArgs ck = new ConnectingEventArgs();

            // On OK the request becomes REQUEST_RETRYING before RETRY is raised. A following
            // not-found result is then reported as NOT_FOUND_RETRYING instead of going through the
            // search branches of CheckConnectResult.
            if (hintDialog.DialogResult == DialogResult.OK)
            {
                requestState = requestStatus.REQUEST_RETRYING;
                ck.result = CONNECT_RESULT.CONNECT_RESULT_RETRY;
            }
            else
            {
                ck.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
            }

            ConnectingEvent(this, ck);
        }

        /// <summary>
        /// 登録済みデバイスが見つからないときのエラーダイアログ
        /// </summary>
        public void OpenCanRegisteredDeviceNotFoundErrorDialog()
        {
            HintDialog hintDialog = new HintDialog(HintDialog.HINT_TYPE.CAN_DEVICE_NOT_FOUND);

            hintDialog.ShowDialog();
            hintDialog.Dispose();

            // BACK is the default, and only OK turns it into RETRY; requestState is left unchanged
            // either way.
            ConnectingEventArgs ck = new ConnectingEventArgs();
            ck.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
            if (hintDialog.DialogResult == DialogResult.OK)
            {
                ck.result = CONNECT_RESULT.CONNECT_RESULT_RETRY;
            }
            ConnectingEvent(this, ck);
        }

        /// <summary>
        /// Remote Play一般エラーダイアログ
        /// </summary>
        public void OpenCanErrorDialog()
        {
            HintDialog hintDialog = new HintDialog(HintDialog.HINT_TYPE.CAN_ERROR);

            hintDialog.ShowDialog();
            hintDialog.Dispose();

            ConnectingEventArgs ck = new ConnectingEventArgs();
            // The result is BACK in every case, whatever button closes the hint.
            ck.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
            ConnectingEvent(this, ck);
        }

        //Canが見つからないときのエラーダイアログ
        public void OpenDeviceNotInCanFoundErrorDialog()
        {
            HintDialog hintDialog = new HintDialog(HintDialog.HINT_TYPE.CAN_DEVICE_NOT_FOUND);

            hintDialog.ShowDialog();
            hintDialog.Dispose();

            // Uses the same hint type and mapping as OpenCanRegisteredDeviceNotFoundErrorDialog:
            // OK retries, anything else goes back.
            ConnectingEventArgs ck = new ConnectingEventArgs();
            ck.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
            if (hintDialog.DialogResult == DialogResult.OK)
            {
                ck.result = CONNECT_RESULT.CONNECT_RESULT_RETRY;
            }
            ConnectingEvent(this, ck);
        }
        #endregion

        #region action
        /// <summary>
        /// テーマ色と説明文のレイアウトを反映する
        /// </summary>
        private void ConnectingWpf_Init()
        {
            // Theme colours come from WPF brushes and are converted channel by channel into GDI
            // colours for the WinForms overlay and label.
            Color backGroundColor = Color.FromArgb(
                (int)ThemeTable.Singleton().getInstanceOfViewModelTheme().PageBackgroundColor.Color.A,
                (int)ThemeTable.Singleton().getInstanceOfViewModelTheme().PageBackgroundColor.Color.R,
                (int)ThemeTable.Singleton().getInstanceOfViewModelTheme().PageBackgroundColor.Color.G,
                (int)ThemeTable.Singleton().getInstanceOfViewModelTheme().PageBackgroundColor.Color.B);
            panelLoading.BackColor = backGroundColor;

            Color primaryColor = Color.FromArgb(
                (int)ThemeTable.Singleton().getInstanceOfViewModelTheme().PrimaryTextColor.Color.A,
                (int)ThemeTable.Singleton().getInstanceOfViewModelTheme().PrimaryTextColor.Color.R,
                (int)ThemeTable.Singleton().getInstanceOfViewModelTheme().PrimaryTextColor.Color.G,
                (int)ThemeTable.Singleton().getInstanceOfViewModelTheme().PrimaryTextColor.Color.B);
            labelDescription.ForeColor = primaryColor;
            // DPI is read from a Graphics of this control. labelFontScale is the ratio to 96 DPI,
            // so 144 DPI gives 1.5.
            Graphics gfx = CreateGraphics();
            float surfaceDpiX = gfx.DpiX;
            float surfaceDpiY = gfx.DpiY;

            float logdpix = 96 / surfaceDpiX;
            float logdpiY = 96 / surfaceDpiY;

            float labelFontScale = surfaceDpiX / 96;
            gfx.Dispose();

            Font origFont = new Font("メイリオ", 12);
            // The size is given in pixels and scaled by hand because GraphicsUnit.Pixel skips
            // automatic DPI scaling. A theme SmallFontSize of 12 at 144 DPI gives an 18-pixel
            // font; only the family of the temporary 12-point font is reused.
            Font newFont = new Font(origFont.Name, (float)ThemeTable.Singleton().getInstanceOfViewModelTheme().SmallFontSize * labelFontScale, origFont.Style, GraphicsUnit.Pixel);
            labelDescription.Font = newFont;

            string orgDescriptionTxt = RpUIres.CONNECT_DESCRIPTION;
            // Measuring against a width limit wraps the text the way the label will. A 245-pixel
            // label at scale 1.5 measures against 367 pixels (367.5 truncated).
            int descriptionWidth = (int)(labelDescription.Width * labelFontScale);
            Bitmap descriptionflbitmap = new Bitmap(descriptionWidth, this.Height);
            Graphics descriptiongs = Graphics.FromImage(descriptionflbitmap);
            StringFormat drawFormat = new StringFormat();
            descriptiongs.DrawString(orgDescriptionTxt, newFont, System.Drawing.Brushes.Black, 5, 5, drawFormat);
            SizeF descriptionsizef = descriptiongs.MeasureString(orgDescriptionTxt, newFont, descriptionWidth, drawFormat);
            descriptiongs.Dispose();
            drawFormat.Dispose();
            descriptionflbitmap.Dispose();
            origFont.Dispose();

            // The label grows to the wrapped height plus 17 scaled pixels. For a measured height
            // of 60 at scale 1.5, it becomes (int)(60 + 25.5) = 85 pixels high.
            labelDescription.Height = (int)(descriptionsizef.Height + 17 * labelFontScale);
            // The label is placed 53 scaled pixels above the progress bar. With the bar at Y 246,
            // height 85 and scale 1.5, its top becomes (int)(246 - 85 - 79.5) = 81.
            labelDescription.Location = new Point(labelDescription.Location.X, (int)(progressBarSearching.Location.Y - labelDescription.Height - 53 * labelFontScale));
        }

        /// <summary>
        /// ログインしてアカウントIDを取得する
        /// </summary>
        private void SignInLogin()
        {
            //トークンの有効性チェック
            if (oauth.ValidateToken(npinfo.NpClientId, npinfo.NpClientSecret) != true)
            {
                //画面にエラーを記載
                this.Invoke(new MethodInvoker(()
                    => ConnectingEvent(this, new ConnectingEventArgs { result = CONNECT_RESULT.CONNECT_RESULT_NETWORK_DISCONNECT })));
                // Validating the token blocks, so this method normally runs on a pool thread, and
                // both outcomes go back through Invoke: failure raises NETWORK_DISCONNECT, success
                // starts CheckTokenValidThread on the UI thread, where its awaits resume. When
                // CheckConnectResult calls this method on the UI thread, Invoke runs the delegate
                // directly.
                return;
            }

            //ログイン
            this.Invoke(new MethodInvoker(() => CheckTokenValidThread()));
        }

        /// <summary>
        /// 探索状況を描画する(PS4)
        /// </summary>
        private void DispSearchLogin()
        {
            // The status text for the isPs4Host case. A combination the switch does not list, such
            // as SEARCHING with FOUND, passes the initial values through unchanged.
            String desc = "";
            String btnMessage = "";

            // The phase picks the message and the finish event refines it; SEARCHING with TIMEOUT
            // is the only combination that also sets button text.
            switch (searchingState)
            {
                case searchingStatus.SEARCHSTATUS_SEARCHING:
                    if (searchingFinishEvent == searchingEventStatus.SEARCHFINISH_NONE)
                    {
                        desc = RpUIres.CONNECTING_SEARCHING_MSG_DESCRIPTION;
                    }
                    else if (searchingFinishEvent == searchingEventStatus.SEARCHFINISH_TIMEOUT)
                    {
                        desc = RpUIres.CONNECTING_TIME_FINISH_MSG_DESCRIPTION;
                        btnMessage = RpUIres.CONNECTING_TIME_FINISH_BTN_MESSAGE;
                    }
                    break;
                case searchingStatus.SEARCHSTATUS_WAITING:
                    desc = RpUIres.CONNECTING_WAITING_MSG_DESCRIPTION_PS4;
                    break;
                case searchingStatus.SEARCHSTATUS_CONNECTING:
                    if (searchingFinishEvent == searchingEventStatus.SEARCHFINISH_FOUND)
                    {
                        desc = RpUIres.CONNECTING_FOUND_MSG_DESCRIPTION_PS4;
                    }
                    else if (searchingFinishEvent == searchingEventStatus.SEARCHFINISH_CONNECTED)
                    {
                        desc = RpUIres.CONNECTING_CONNECTED_MSG_DESCRIPTION;
                    }
                    break;
            }

            // The register button is hidden by default. It is shown only for a manual request that
            // timed out in the SEARCHING phase, which is exactly the state the manual branch of
            // SetSearchType creates.
            connectingWpf.RegisterButton.Visibility = System.Windows.Visibility.Hidden;
            if ((searchingState == searchingStatus.SEARCHSTATUS_SEARCHING)
                && (searchingFinishEvent == searchingEventStatus.SEARCHFINISH_TIMEOUT)
                && (requestState == requestStatus.REQUEST_MANUAL))
            {
                // マニュアル登録で時間切れの場合は登録ボタンを表示する
                connectingWpf.RegisterButton.Visibility = System.Windows.Visibility.Visible;
            }
            connectingWpf.StringAnimation(desc, btnMessage);
        }

        /// <summary>
        /// 探索状況を描画する
        /// </summary>
        private void DispSearchRp()
        {
            String desc = "";
            String btnMessage = "";

            // Same mapping as DispSearchLogin, but with the general waiting and found strings. The
            // register button is hidden afterwards in every state, even after a manual timeout.
            switch (searchingState)
            {
                case searchingStatus.SEARCHSTATUS_SEARCHING:
                    if (searchingFinishEvent == searchingEventStatus.SEARCHFINISH_NONE)
                    {
                        desc = RpUIres.CONNECTING_SEARCHING_MSG_DESCRIPTION;
                    }
                    else if (searchingFinishEvent == searchingEventStatus.SEARCHFINISH_TIMEOUT)
                    {
                        desc = RpUIres.CONNECTING_TIME_FINISH_MSG_DESCRIPTION;
                        btnMessage = RpUIres.CONNECTING_TIME_FINISH_BTN_MESSAGE;
                    }
                    break;
                case searchingStatus.SEARCHSTATUS_WAITING:
                    desc = RpUIres.CONNECTING_WAITING_MSG_DESCRIPTION;
                    break;
                case searchingStatus.SEARCHSTATUS_CONNECTING:
                    if (searchingFinishEvent == searchingEventStatus.SEARCHFINISH_FOUND)
                    {
                        desc = RpUIres.CONNECTING_FOUND_MSG_DESCRIPTION;
                    }
                    else if (searchingFinishEvent == searchingEventStatus.SEARCHFINISH_CONNECTED)
                    {
                        desc = RpUIres.CONNECTING_CONNECTED_MSG_DESCRIPTION;
                    }
                    break;
                default:
                    break;
            }
            connectingWpf.StringAnimation(desc, btnMessage);
            connectingWpf.RegisterButton.Visibility = System.Windows.Visibility.Hidden;

        }

        /// <summary>
        /// 探索状況を描画する
        /// </summary>
        private void DispSearchStatus()
        {
            // isPs4Host alone selects the renderer, so the redraw matches the host only after
            // SetSearchType has read the host type.
            if (isPs4Host)
            {
                DispSearchLogin();
                return;
            }
            DispSearchRp();
        }

        /// <summary>
        /// 再登録要求を受け付ける
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DispRetryRequest(object sender, System.EventArgs e)
        {
            // The abort runs in the background and its task is discarded. The overlay covers the
            // page, and RETRY_ACCEPTED makes the next connect result or event 10 report RETRY.
            _ = CancelSearchAsync();
            panelLoading.Show();
            requestState = requestStatus.REQUEST_RETRY_ACCEPTED;
        }

        /// <summary>
        /// キャンセル要求を受け付ける
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DispCancelRequest(object sender, System.EventArgs e)
        {
            // Same as DispRetryRequest, but REQUEST_CANCEL makes the pending result report BACK.
            _ = CancelSearchAsync();
            panelLoading.Show();
            requestState = requestStatus.REQUEST_CANCEL;
        }

        /// <summary>
        /// 全てのサーチをキャンセルする
        /// </summary>
        public void CancelRequest()
        {
            // The variant for the owner. It also disables both buttons so that no later click can
            // overwrite the cancel state.
            _ = CancelSearchAsync();
            connectingWpf.RegisterButton.IsEnabled = false;
            connectingWpf.CancelButton.IsEnabled = false;
            panelLoading.Show();
            requestState = requestStatus.REQUEST_CANCEL;
        }

        /// <summary>
        /// 探索中のサーチを停止する
        /// </summary>
        private async Task<int> CancelSearchAsync()
        {
            // The blocking native abort runs on a pool thread so the UI thread stays free to
            // receive the notifications it causes. The returned zero carries no information.
            await Task.Run(() =>
            {
                RemotePlayCtlMethods.conabrtPtr();
                return 0;
            });
            return 0;
        }

        //コールバック関数
        private void connectingWPF_Clicked(object sender, ConnectingWpfEventArgs e)
        {
            // Clicks from the WPF view go through Invoke so the handlers touch WinForms controls
            // on their own thread; other event values are ignored.
            switch (e.result)
            {
                // Register Button Push
                case CONNECTING_WPF_EVENT.CONNECTING_WPF_EVENT_REGISTER:
                    this.Invoke(new Action<object, EventArgs>(DispRetryRequest), new object[] { sender, new System.EventArgs() });
                    break;
                // Cancel Button Push
                case CONNECTING_WPF_EVENT.CONNECTING_WPF_EVENT_CANCEL:
                    this.Invoke(new Action<object, EventArgs>(DispCancelRequest), new object[] { sender, new System.EventArgs() });
                    break;
            }
        }

        /// <summary>
        /// ログイン処理
        /// </summary>
        private void StartSignInCheck()
        {
            // The connectivity check and token validation block, so they run on a pool thread and
            // report back through Invoke.
            System.Threading.Tasks.Task.Run(() => CheckNetworkAndSignIn());
        }

        /// <summary>
        /// ネットワーク接続を確認してログインする
        /// </summary>
        private void CheckNetworkAndSignIn()
        {
            // Without internet access, a message is shown on the UI thread and the page returns
            // BACK; requestState is not reset here.
            if (NetworkConnectivityChecker.IsConnectedInternet())
            {
                SignInLogin();
                return;
            }
            this.Invoke(new MethodInvoker(() =>
            {
                NormalMessage ck_msg = new NormalMessage(RpUIres.NETWORK_DISCONNECT_MESSAGE, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK);
                ck_msg.ShowDialog();
                ck_msg.Dispose();
                ConnectingEventArgs ck = new ConnectingEventArgs();
                ck.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
                ConnectingEvent(this, ck);
            }));
        }

        /// <summary>
        /// ログイン確認待ちタイマー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer1_Tick(object sender, System.EventArgs e)
        {
            // Counts 100 ms ticks only while armed and starts the check on the sixth tick, about
            // 600 ms after arming. The flag is cleared first, so the check fires once.
            if (isWaitingSignInCheck)
            {
                tickCount = tickCount + 1;
                if (tickCount > 5)
                {
                    isWaitingSignInCheck = false;
                    tickCount = 0;
                    StartSignInCheck();
                }
            }
        }

        /// <summary>
        /// 接続結果を取得して処理する
        /// </summary>
        private void CheckConnectResult()
        {
            // A default-initialised structure is copied into unmanaged memory so the native call
            // starts from known values. It is read back and the memory freed before any branch
            // runs.
            ConnectResultInfo resultInfo = new ConnectResultInfo();
            IntPtr resultIntPtr = Marshal.AllocHGlobal(Marshal.SizeOf<ConnectResultInfo>(resultInfo));
            Marshal.StructureToPtr(resultInfo, resultIntPtr, false);
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_GET_CONNECT_RESULT, resultIntPtr);
            resultInfo = Marshal.PtrToStructure<ConnectResultInfo>(resultIntPtr);
            Marshal.FreeHGlobal(resultIntPtr);

            // Request states set by the buttons are checked before the error code, so a retry or
            // cancel overrides whatever result the aborted search produced.
            if (requestState == requestStatus.REQUEST_RETRY_ACCEPTED)
            {
                requestState = requestStatus.REQUEST_RETRYING;
                ConnectingEventArgs retryArgs = new ConnectingEventArgs();
                retryArgs.result = CONNECT_RESULT.CONNECT_RESULT_RETRY;
                ConnectingEvent(this, retryArgs);
                return;
            }
            // After a retry, a not-found result reports NOT_FOUND_RETRYING and leaves the state as
            // RETRYING.
            if ((requestState == requestStatus.REQUEST_RETRYING) && (resultInfo.ErrorCode == NativeDefine.RP_RESULT_NOT_FOUND))
            {
                ConnectingEventArgs notFoundArgs = new ConnectingEventArgs();
                notFoundArgs.result = CONNECT_RESULT.CONNECT_RESULT_NOT_FOUND_RETRYING;
                ConnectingEvent(this, notFoundArgs);
                return;
            }
            if (requestState == requestStatus.REQUEST_CANCEL)
            {
                requestState = requestStatus.REQUEST_NONE;
                ConnectingEventArgs cancelArgs = new ConnectingEventArgs();
                cancelArgs.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
                ConnectingEvent(this, cancelArgs);
                return;
            }

            // A not-found result in a fresh search takes one of three paths. A waiting search
            // reports NOT_FOUND_RETRYING. An open registration search checks connectivity, queries
            // the native account count, starts sign-in and switches to the timed-out display. A
            // plain search reports NOT_FOUND and resets the state.
            if (resultInfo.ErrorCode == NativeDefine.RP_RESULT_NOT_FOUND)
            {
                if (requestState == requestStatus.REQUEST_SEARCHING)
                {
                    if (IsRegistService)
                    {
                        ConnectingEventArgs ck = new ConnectingEventArgs();
                        if (searchingState == searchingStatus.SEARCHSTATUS_WAITING)
                        {
                            ck.result = CONNECT_RESULT.CONNECT_RESULT_NOT_FOUND_RETRYING;
                            ConnectingEvent(this, ck);
                            return;
                        }
                        if (!NetworkConnectivityChecker.IsConnectedInternet())
                        {
                            NormalMessage ck_msg = new NormalMessage(RpUIres.NETWORK_DISCONNECT_MESSAGE, RpUIres.NETWORK_DISCONNECT_DESCRIPTION, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK, 0, true);
                            ck_msg.ShowDialog();
                            ck_msg.Dispose();
                            requestState = requestStatus.REQUEST_NONE;
                            ck.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
                            ConnectingEvent(this, ck);
                            return;
                        }
                        // The native layer writes the count into a four-byte buffer. When
                        // isPs4Host is clear and the count is negative, the method returns without
                        // updating the display.
                        int deviceCount = 0;
                        IntPtr countIntPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
                        RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_IS_AVAILABLE_ACCOUNT_ID, countIntPtr);
                        deviceCount = Marshal.PtrToStructure<int>(countIntPtr);
                        Marshal.FreeCoTaskMem(countIntPtr);
                        // SignInLogin runs synchronously here on the UI thread. Token validation
                        // and, through Invoke, the start of CheckTokenValidThread up to its first
                        // await happen before the display switches to timed-out.
                        SignInLogin();
                        if (isPs4Host || deviceCount >= 0)
                        {
                            IsRegistService = false;
                            searchingFinishEvent = searchingEventStatus.SEARCHFINISH_TIMEOUT;
                            DispSearchStatus();
                            return;
                        }
                        return;
                    }
                    ConnectingEventArgs failArgs = new ConnectingEventArgs();
                    requestState = requestStatus.REQUEST_NONE;
                    failArgs.result = CONNECT_RESULT.CONNECT_RESULT_NOT_FOUND;
                    ConnectingEvent(this, failArgs);
                    return;
                }
                // A manual request that finds nothing becomes REQUEST_RETRYING, so a not-found
                // after the PIN retry takes the NOT_FOUND_RETRYING path. The reported error
                // depends on the host type.
                if (requestState == requestStatus.REQUEST_MANUAL)
                {
                    ConnectingEventArgs manualArgs = new ConnectingEventArgs();
                    requestState = requestStatus.REQUEST_RETRYING;
                    if (isPs4Host)
                    {
                        manualArgs.result = CONNECT_RESULT.CONNECT_RESULT_PIN_ERROR;
                    }
                    else
                    {
                        manualArgs.result = CONNECT_RESULT.CONNECT_RESULT_PIN_ERROR_DIFFERENT_NETWORK;
                    }
                    ConnectingEvent(this, manualArgs);
                    return;
                }
            }
            else if (resultInfo.ErrorCode == NativeDefine.RP_RESULT_AUTH_ERROR)
            {
                ConnectingEventArgs authArgs = new ConnectingEventArgs { result = CONNECT_RESULT.CONNECT_RESULT_AUTH_ERROR };
                // An authentication error maps to a PIN error for manual connection and to an auth
                // error otherwise; for a direct-IP connection the state is left unchanged.
                if (connectType == CONNECT_TYPE.CONNECT_TYPE_MANUAL)
                {
                    authArgs.result = CONNECT_RESULT.CONNECT_RESULT_PIN_ERROR;
                    requestState = requestStatus.REQUEST_NONE;
                }
                else if (connectType == CONNECT_TYPE.CONNECT_TYPE_SEARCH)
                {
                    authArgs.result = CONNECT_RESULT.CONNECT_RESULT_AUTH_ERROR;
                    requestState = requestStatus.REQUEST_NONE;
                }
                ConnectingEvent(this, authArgs);
                return;
            }
            else if (resultInfo.ErrorCode == NativeDefine.RP_RESULT_ALREADY_CONNECTED)
            {
                // An already-connected result is reported as it is, and requestState is left
                // untouched.
                ConnectingEventArgs connectedArgs = new ConnectingEventArgs();
                connectedArgs.result = CONNECT_RESULT.CONNECT_RESULT_ALREADY_CONNECTED;
                ConnectingEvent(this, connectedArgs);
                return;
            }
            else if (resultInfo.ErrorCode == NativeDefine.RP_RESULT_DUID_NOT_FOUND)
            {
                // Only hosts other than isPs4Host report a missing DUID. For isPs4Host the result
                // ends here, without the error dialog.
                if (!isPs4Host)
                {
                    requestState = requestStatus.REQUEST_NONE;
                    ConnectingEventArgs duidArgs = new ConnectingEventArgs();
                    duidArgs.result = CONNECT_RESULT.CONNECT_RESULT_DUID_NOT_FOUND;
                    ConnectingEvent(this, duidArgs);
                }
                return;
            }

            // エラーダイアログ表示中は何もしない
            if (isErrorDialogShowing)
            {
                // ShowDialog below runs a nested message loop, so another connect result can
                // re-enter this method; while the flag is set, that second result is dropped.
                return;
            }
            // Every result not handled above ends here, including a not-found result in a request
            // state other than SEARCHING, MANUAL or RETRYING. The request is reset and the modal
            // error dialog decides the outcome.
            requestState = requestStatus.REQUEST_NONE;
            ErrorDialog errorDialog = new ErrorDialog();
            isErrorDialogShowing = true;
            errorDialog.ShowDialog(this);
            // RESULT_SUGGEST shows a connection hint first and still ends in BACK below, because
            // it is not the close result.
            if (errorDialog.ErrorDialogResult == ERROR_DIALOG_RESULT.RESULT_SUGGEST)
            {
                HintDialog hintDialog = new HintDialog(HintDialog.HINT_TYPE.CONNECTION_HINT);
                hintDialog.ShowDialog(this);
                hintDialog.Dispose();
            }
            // Closing the application is the only dialog result that does not end in BACK.
            if (errorDialog.ErrorDialogResult == ERROR_DIALOG_RESULT.RESULT_APPLICATION_CLOSE)
            {
                ConnectingEventArgs closeArgs = new ConnectingEventArgs();
                closeArgs.result = CONNECT_RESULT.CONNECT_RESULT_CLOSE;
                ConnectingEvent(this, closeArgs);
            }
            else
            {
                if (errorDialog.ErrorDialogResult == ERROR_DIALOG_RESULT.ERROR_DIALOG_RESULT_LOG_OUTPUT)
                {
                    // Log output passes the common documents folder and the product version parts
                    // of this assembly to the native layer before going back.
                    var fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    //INI情報保存
                    INI_FILE_Struct ini_set_data = new INI_FILE_Struct
                    {
                        ini_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
                        major_version = fileVersionInfo.ProductMajorPart,
                        minor_version = fileVersionInfo.ProductMinorPart,
                        build_version = fileVersionInfo.ProductBuildPart
                    };
                    IntPtr inifileIntPtr = Marshal.AllocHGlobal(Marshal.SizeOf<INI_FILE_Struct>(ini_set_data));
                    Marshal.StructureToPtr(ini_set_data, inifileIntPtr, false);
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_FUNCTION_TEST_SET_ARGS, inifileIntPtr);
                    Marshal.FreeHGlobal(inifileIntPtr);
                }
                ConnectingEventArgs backArgs = new ConnectingEventArgs();
                backArgs.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
                ConnectingEvent(this, backArgs);
            }
            // The guard is cleared only after the owner's handler has returned, so results that
            // arrive during that handler are dropped as well.
            errorDialog.Dispose();
            isErrorDialogShowing = false;
        }

        /// <summary>
        /// 処理メイン
        /// </summary>
        /// <param name="m"></param>
        public void LocalWndProc(ref Message m)
        {
            // Called with each message the owner forwards; anything but the native notification id
            // is ignored.
            if (m.Msg != WM_REMOTEPLAY_NOTIFY)
            {
                return;
            }

            // The event type travels in WParam and is matched against fixed numbers. A negative
            // int becomes a large uint and reaches the default branch.
            uint eventType = (uint)(int)m.WParam;
            switch (eventType)
            {
                // Event 0 fetches and interprets the connect result.
                case 0:
                    // 接続結果
                    CheckConnectResult();
                    break;
                // Event 2 ends any open registration search and shows the timed-out text, keeping
                // the current phase.
                case 2:
                    // 探索時間切れ
                    IsRegistService = false;
                    searchingFinishEvent = searchingEventStatus.SEARCHFINISH_TIMEOUT;
                    DispSearchStatus();
                    break;
                // Event 3 moves to the connecting phase with the found text.
                case 3:
                    searchingState = searchingStatus.SEARCHSTATUS_CONNECTING;
                    searchingFinishEvent = searchingEventStatus.SEARCHFINISH_FOUND;
                    DispSearchStatus();
                    break;
                // Event 5 redraws only when the phase actually changes, so repeated notifications
                // cause no redraw.
                case 5:
                    if (searchingState != searchingStatus.SEARCHSTATUS_WAITING)
                    {
                        searchingState = searchingStatus.SEARCHSTATUS_WAITING;
                        DispSearchStatus();
                    }
                    break;
                // Event 6 notifies the owner first, then shows the connected text within the
                // current phase.
                case 6:
                    {
                        ConnectingEventArgs ck = new ConnectingEventArgs();
                        ck.result = CONNECT_RESULT.CONNECT_RESULT_CONSOLE_CONNECT;
                        ConnectingEvent(this, ck);
                        searchingFinishEvent = searchingEventStatus.SEARCHFINISH_CONNECTED;
                        DispSearchStatus();
                    }
                    break;
                // Event 7 carries a flag in LParam. Only a non-zero value marks the finish as
                // connected, and the phase is left unchanged.
                case 7:
                    if ((int)m.LParam != 0)
                    {
                        searchingFinishEvent = searchingEventStatus.SEARCHFINISH_CONNECTED;
                        DispSearchStatus();
                    }
                    break;
                case 8:
                    // Events 8 and 13 both switch to the connecting phase with the connected text.
                    searchingState = searchingStatus.SEARCHSTATUS_CONNECTING;
                    searchingFinishEvent = searchingEventStatus.SEARCHFINISH_CONNECTED;
                    DispSearchStatus();
                    break;
                case 9:
                    {
                        // Event 9 marks the request as connected, so a later event 10 resets it to
                        // NONE, and reports success.
                        requestState = requestStatus.REQUEST_CONNECTED;
                        ConnectingEventArgs ck = new ConnectingEventArgs();
                        ck.result = CONNECT_RESULT.CONNECT_RESULT_SUCCESS;
                        ConnectingEvent(this, ck);
                    }
                    break;
                case 10:
                    // Event 10 closes a request. Finished searches and connections return to NONE,
                    // a pending retry is reported as RETRY and a pending cancel as BACK. This
                    // matches the first checks in CheckConnectResult.
                    if ((requestState == requestStatus.REQUEST_SEARCHING) || (requestState == requestStatus.REQUEST_CONNECTED))
                    {
                        requestState = requestStatus.REQUEST_NONE;
                    }
                    if (requestState == requestStatus.REQUEST_RETRY_ACCEPTED)
                    {
                        requestState = requestStatus.REQUEST_RETRYING;
                        ConnectingEventArgs ck = new ConnectingEventArgs();
                        ck.result = CONNECT_RESULT.CONNECT_RESULT_RETRY;
                        ConnectingEvent(this, ck);
                        break;
                    }
                    if (requestState == requestStatus.REQUEST_CANCEL)
                    {
                        requestState = requestStatus.REQUEST_NONE;
                        ConnectingEventArgs ck = new ConnectingEventArgs();
                        ck.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
                        ConnectingEvent(this, ck);
                    }
                    break;
                case 13:
                    searchingState = searchingStatus.SEARCHSTATUS_CONNECTING;
                    searchingFinishEvent = searchingEventStatus.SEARCHFINISH_CONNECTED;
                    DispSearchStatus();
                    break;
                // These event numbers are consumed with no action, so they never reach the
                // comparison in the default branch.
                case 1:
                case 4:
                case 11:
                case 12:
                    break;
                default:
                    // Any other event is compared with the native search-finish id; LParam then
                    // carries the device count for the connection-limit result.
                    if (eventType == NativeDefine.WMMESSAGE_SEARCH_FINISH_RESULT)
                    {
                        int deviceNum = (int)m.LParam;
                        ConnectingEventArgs e = new ConnectingEventArgs();
                        e.result = CONNECT_RESULT.CONNECT_RESULT_CONNECT_LIMIT;
                        e.deviceNum = deviceNum;
                        ConnectingEvent(this, e);
                    }
                    break;
            }
        }

        /// <summary>
        /// DUIDが見つからないときの処理
        /// </summary>
        /// <param name="deviceNum"></param>
        public void OpenDuidNotFoundError(int deviceNum)
        {
            // Nothing is done for isPs4Host.
            if (isPs4Host)
            {
                return;
            }
            // With no devices to choose from, the owner gets DEVICE_NOT_FOUND. The event is raised
            // before requestState is reset.
            if (deviceNum <= 0)
            {
                ConnectingEventArgs e = new ConnectingEventArgs();
                e.result = CONNECT_RESULT.CONNECT_RESULT_DEVICE_NOT_FOUND;
                ConnectingEvent(this, e);
                requestState = requestStatus.REQUEST_NONE;
                return;
            }

            HintDialog hintDialog = new HintDialog(HintDialog.HINT_TYPE.DUID_NOT_FOUND);
            hintDialog.ShowDialog();
            hintDialog.Dispose();
            // Cancelling the hint aborts the native search and shows the overlay. Event 10 or the
            // next connect result then reports BACK.
            if (hintDialog.DialogResult == DialogResult.Cancel)
            {
                CancelSearchAsync();
                panelLoading.Show();
                requestState = requestStatus.REQUEST_CANCEL;
                return;
            }

            DeviceList registerList;
            // A new device list is created for each Retry result, because a disposed dialog cannot
            // be shown again. The WPF view is dimmed only while the list is open.
            do
            {
                registerList = new DeviceList(deviceNum, RpUIres.DEVICE_LIST_DESCRIPTION, RpUIres.CONNECT_LIMIT);
                connectingWpf.SetBackgroundDimmerVisibility(true);
                registerList.ShowDialog();
                registerList.Dispose();
                connectingWpf.SetBackgroundDimmerVisibility(false);
            } while (registerList.DialogResult == DialogResult.Retry);

            if (registerList.DialogResult == DialogResult.Cancel)
            {
                CancelSearchAsync();
                panelLoading.Show();
                requestState = requestStatus.REQUEST_CANCEL;
                return;
            }
            // Any result other than OK or Cancel leaves all state as it is.
            if (registerList.DialogResult != DialogResult.OK)
            {
                return;
            }

            // The chosen list index goes to the native layer before the token is registered. The
            // display then shows the timed-out text, as after a normal registration search.
            RemotePlayCtlMethods.setSelectedDeviceListIndexPtr(registerList.SelectedIndex);
            IntPtr accessTokenIntPtr = Marshal.StringToHGlobalUni(oauth.AccessToken.ToString());
            try
            {
                // TokenLength counts UTF-16 characters including the terminator that
                // StringToHGlobalUni appends, so a 40-character token gives 41. The buffer is
                // freed in finally and is valid only during the call.
                AccountIdListRegisterData reg_data = new AccountIdListRegisterData
                {
                    Reserved = IntPtr.Zero,
                    TokenLength = oauth.AccessToken.Length + 1,
                    AccessToken = accessTokenIntPtr
                };
                RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_ACCOUNT_ID_LIST_REGISTER, reg_data);
            }
            finally
            {
                Marshal.FreeHGlobal(accessTokenIntPtr);
            }
            IsRegistService = false;
            searchingFinishEvent = searchingEventStatus.SEARCHFINISH_TIMEOUT;
            DispSearchStatus();
        }

        /// <summary>
        /// アカウントエラー通知を知らせる
        /// </summary>
        void OpenAccountError()
        {
            // Ends the flow with BACK without changing any state.
            ConnectingEventArgs e = new ConnectingEventArgs();
            e.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
            ConnectingEvent(this, e);
        }

        /// <summary>
        /// トークン取得とリージョン情報取得をする
        /// </summary>
        private OAUTH_GET_RESULT CheckAccountInfo()
        {
            // The profile URL is fetched only after the account info succeeds, so the result of
            // the first failing step is returned. Both calls use the same access token.
            OAUTH_GET_RESULT result = oauth.GetAccountInfo(oauth.AccessToken);
            if (result == OAUTH_GET_RESULT.RESULT_OK)
            {
                result = oauth.GetUserProfileBaseUrl(oauth.AccessToken);
            }
            SettingValue value = new SettingValue();
            value.UserRegion = oauth.UserRegion;
            return result;
        }

        /// <summary>
        /// トークン取得
        /// </summary>
        private async Task<int> CheckTokenValidThread()
        {
            // The account lookup blocks, so it runs on a pool thread. This method is started
            // through Invoke on the UI thread, so the code after the await resumes there and can
            // show dialogs.
            OAUTH_GET_RESULT result = await Task.Run(() => CheckAccountInfo());

            // The request state is read after the await. A cancel pressed during the lookup sends
            // a success into the account-ID-only branch below.
            if ((requestState == requestStatus.REQUEST_MANUAL)
                || (requestState == requestStatus.REQUEST_SEARCHING)
                )
            {
                if (result == OAUTH_GET_RESULT.RESULT_OK)
                {
                    SettingValue.IsSignIn = true;
                    // アカウントIDができたのでログイン処理を開始する
                    OdaRegistryLogin();
                }
                else
                {
                    //ログイン失敗通知
                    NormalMessage ck_msg = new NormalMessage(RpUIres.CONNECT_REGISTERING_MESSAGE_FAIL, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK);
                    ck_msg.ShowDialog();
                    ck_msg.Dispose();
                    requestState = requestStatus.REQUEST_NONE;
                    SettingValue.IsSignIn = false;
                    ConnectingEventArgs ck = new ConnectingEventArgs();
                    ck.result = CONNECT_RESULT.CONNECT_RESULT_BACK;
                    ConnectingEvent(this, ck);
                }
            }
            else if (result == OAUTH_GET_RESULT.RESULT_OK)
            {
                // Outside a manual or searching request, a successful lookup only hands the
                // account ID to the native layer.
                IntPtr accountIdIntPtr = Marshal.StringToHGlobalUni(oauth.AccountId.ToString());
                try
                {
                    RemotePlayCtlMethods.setaccountidPtr(Marshal.PtrToStringUni(accountIdIntPtr));
                }
                finally
                {
                    Marshal.FreeHGlobal(accountIdIntPtr);
                }
                SettingValue.IsSignIn = true;
            }
            else
            {
                SettingValue.IsSignIn = false;
            }

            return 0;
        }

        /// <summary>
        /// アカウント情報とトークンを登録する。
        /// </summary>
        private void OdaRegistryLogin()
        {
            // The account ID, access token and token info are pushed before any branch, so each
            // branch below can rely on them being set.
            IntPtr accountIdIntPtr = Marshal.StringToHGlobalUni(oauth.AccountId.ToString());
            //アカウントIDをセットする
            try
            {
                RemotePlayCtlMethods.setaccountidPtr(Marshal.PtrToStringUni(accountIdIntPtr));
            }
            finally
            {
                Marshal.FreeHGlobal(accountIdIntPtr);
            }
            //アクセストークンをセットする
            IntPtr accessTokenIntPtr = Marshal.StringToHGlobalUni(oauth.AccessToken.ToString());
            try
            {
                RemotePlayCtlMethods.setAccessTokenPtr(Marshal.PtrToStringUni(accessTokenIntPtr));
            }
            finally
            {
                Marshal.FreeHGlobal(accessTokenIntPtr);
            }

            TokenInfo tokenInfo = new TokenInfo();
            tokenInfo.UserRegion = oauth.UserRegion.ToString();
            tokenInfo.OnlineId = oauth.OnlineId.ToString();
            tokenInfo.CommunityDomain = oauth.CommunityDomain.ToString();
            // The structure goes into freshly allocated memory, so there are no old contents to
            // release (hence false), and the memory is freed after the call.
            IntPtr tokenInfoIntPtr = Marshal.AllocHGlobal(Marshal.SizeOf<TokenInfo>(tokenInfo));
            Marshal.StructureToPtr(tokenInfo, tokenInfoIntPtr, false);
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_SET_TOKEN_INFO, tokenInfoIntPtr);
            Marshal.FreeHGlobal(tokenInfoIntPtr);

            // For isPs4Host no device checks are made: the token is registered and the method
            // ends.
            if (isPs4Host)
            {
                IntPtr registerTokenIntPtr = Marshal.StringToHGlobalUni(oauth.AccessToken.ToString());
                try
                {
                    AccountIdListRegisterData reg_data = new AccountIdListRegisterData
                    {
                        Reserved = IntPtr.Zero,
                        TokenLength = oauth.AccessToken.Length + 1,
                        AccessToken = registerTokenIntPtr
                    };
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_ACCOUNT_ID_LIST_REGISTER, reg_data);
                }
                finally
                {
                    Marshal.FreeHGlobal(registerTokenIntPtr);
                }
                return;
            }

            // RP登録しているかどうかのフラグ取得
            IntPtr registeredIntPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_IS_USER_REGISTERED, registeredIntPtr);
            int isRegisterFlag = Marshal.PtrToStructure<int>(registeredIntPtr);
            Marshal.FreeCoTaskMem(registeredIntPtr);
            // A zero flag means token registration right away; a non-zero flag continues to the
            // account and device checks.
            if (isRegisterFlag == 0)
            {
                // RP登録していないので、登録処理へ
                IntPtr registerTokenIntPtr = Marshal.StringToHGlobalUni(oauth.AccessToken.ToString());
                try
                {
                    AccountIdListRegisterData reg_data = new AccountIdListRegisterData
                    {
                        Reserved = IntPtr.Zero,
                        TokenLength = oauth.AccessToken.Length + 1,
                        AccessToken = registerTokenIntPtr
                    };
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_ACCOUNT_ID_LIST_REGISTER, reg_data);
                }
                finally
                {
                    Marshal.FreeHGlobal(registerTokenIntPtr);
                }
                return;
            }

            IntPtr isAvaIntPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_IS_AVAILABLE_ACCOUNT_ID, isAvaIntPtr);
            int isAccountIdAvailable = Marshal.PtrToStructure<int>(isAvaIntPtr);
            Marshal.FreeCoTaskMem(isAvaIntPtr);
            // A positive available-account count also registers directly. Zero or negative moves
            // on to the stored device info.
            if (isAccountIdAvailable > 0)
            {
                IntPtr registerTokenIntPtr = Marshal.StringToHGlobalUni(oauth.AccessToken.ToString());
                try
                {
                    AccountIdListRegisterData reg_data = new AccountIdListRegisterData
                    {
                        Reserved = IntPtr.Zero,
                        TokenLength = oauth.AccessToken.Length + 1,
                        AccessToken = registerTokenIntPtr
                    };
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_ACCOUNT_ID_LIST_REGISTER, reg_data);
                }
                finally
                {
                    Marshal.FreeHGlobal(registerTokenIntPtr);
                }
                return;
            }

            // 登録済みデバイス情報を取得
            RegisteredDeviceInfo assignedDeviceInfo = new RegisteredDeviceInfo();
            bool isAvailableDuid = false;
            IntPtr assignedDiviceIntPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf<RegisteredDeviceInfo>(assignedDeviceInfo));
            RemotePlayCtlMethods.getRegisteredDeviceInfoPtr(assignedDiviceIntPtr);
            assignedDeviceInfo = Marshal.PtrToStructure<RegisteredDeviceInfo>(assignedDiviceIntPtr);
            isAvailableDuid = assignedDeviceInfo.isAvailableDuid;
            Marshal.FreeCoTaskMem(assignedDiviceIntPtr);

            // Device type 0 registers directly; for any other type, the DUID flag decides.
            if (assignedDeviceInfo.deviceType == 0)
            {
                IntPtr registerTokenIntPtr = Marshal.StringToHGlobalUni(oauth.AccessToken.ToString());
                try
                {
                    AccountIdListRegisterData reg_data = new AccountIdListRegisterData
                    {
                        Reserved = IntPtr.Zero,
                        TokenLength = oauth.AccessToken.Length + 1,
                        AccessToken = registerTokenIntPtr
                    };
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_ACCOUNT_ID_LIST_REGISTER, reg_data);
                }
                finally
                {
                    Marshal.FreeHGlobal(registerTokenIntPtr);
                }
                return;
            }

            // With a usable DUID, the first list entry is selected and the token registered. The
            // display then switches to the timed-out state, as at the end of
            // OpenDuidNotFoundError.
            if (isAvailableDuid)
            {
                RemotePlayCtlMethods.setSelectedDeviceListIndexPtr(0);
                IntPtr registerTokenIntPtr = Marshal.StringToHGlobalUni(oauth.AccessToken.ToString());
                try
                {
                    AccountIdListRegisterData reg_data = new AccountIdListRegisterData
                    {
                        Reserved = IntPtr.Zero,
                        TokenLength = oauth.AccessToken.Length + 1,
                        AccessToken = registerTokenIntPtr
                    };
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_ACCOUNT_ID_LIST_REGISTER, reg_data);
                }
                finally
                {
                    Marshal.FreeHGlobal(registerTokenIntPtr);
                }
                IsRegistService = false;
                searchingFinishEvent = searchingEventStatus.SEARCHFINISH_TIMEOUT;
                DispSearchStatus();
                return;
            }

            // In the remaining case, only a register state is set in the native layer and no token
            // is registered here.
            RegisterStateInfo stateInfo = new RegisterStateInfo();
            stateInfo.State = 6;
            stateInfo.Reserved = 0;
            IntPtr stateIntPtr = Marshal.AllocHGlobal(Marshal.SizeOf<RegisterStateInfo>(stateInfo));
            Marshal.StructureToPtr(stateInfo, stateIntPtr, false);
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_ODA, NativeDefine.ODA_SET_REGISTER_STATE, stateIntPtr);
            Marshal.FreeHGlobal(stateIntPtr);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is released only when called from Dispose(); the base class
            // then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //ソフトウェアレイアウト
        private void InitializeComponent()
        {
            this.labelDescription = new System.Windows.Forms.Label();
            this.panelLoading = new System.Windows.Forms.Panel();
            this.progressBarSearching = new System.Windows.Forms.ProgressBar();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.connectingWpf = new RemoteplayUI.page.ConnectingWPF();
            this.panelLoading.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.ForeColor = System.Drawing.Color.Black;
            this.labelDescription.Location = new System.Drawing.Point(243, 244);
            this.labelDescription.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(245, 69);
            this.labelDescription.TabIndex = 64;
            this.labelDescription.Text = "PS5とのペアリング中です。\r\nSTART/OPTIONボタンを４秒以上長\r\n押ししリモートプレイ待機状態を作っ\r\nて下さい";
            // 
            // panelLoading
            // 
            this.panelLoading.Controls.Add(this.progressBarSearching);
            this.panelLoading.Controls.Add(this.labelDescription);
            this.panelLoading.Location = new System.Drawing.Point(0, 0);
            this.panelLoading.Name = "panelLoading";
            this.panelLoading.Size = new System.Drawing.Size(210, 211);
            this.panelLoading.TabIndex = 67;
            // 
            // progressBarSearching
            // 
            this.progressBarSearching.Location = new System.Drawing.Point(243, 246);
            this.progressBarSearching.Name = "progressBarSearching";
            this.progressBarSearching.Size = new System.Drawing.Size(245, 66);
            this.progressBarSearching.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarSearching.TabIndex = 55;
            // 
            // elementHost1
            // 
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(210, 211);
            this.elementHost1.TabIndex = 136;
            this.elementHost1.TabStop = false;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.connectingWpf;
            // 
            // Connecting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelLoading);
            this.Controls.Add(this.elementHost1);
            this.Name = "Connecting";
            this.Size = new System.Drawing.Size(210, 211);
            this.panelLoading.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
