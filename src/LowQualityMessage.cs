/*
 * Builds a speech-bubble bitmap around a text message and shows it as a borderless popup whose
 * pixels carry their own transparency. ShowMesage scales every layout constant by a DPI factor,
 * measures the wrapped text, and composes a background from the left piece, the pin, the stretched
 * middle piece and the right piece. It then draws the text centred over that background into the
 * `bitmap` field. BitmapDrawInvoke moves the call onto the UI thread, and BitmapDraw resizes the
 * form and pushes the bitmap with UpdateLayeredWindow at DisplayPosX/DisplayPosY, so the position
 * must be set before ShowMesage. The form keeps the resource images and the last composed bitmaps
 * and disposes them together.
 */
using RemoteplayUI.Properties;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RemoteplayUI
{
    /// <summary>
    /// Popup form that shows only a composed bubble image: its content comes from
    /// UpdateLayeredWindow, not from normal painting.
    /// </summary>
    public class LowQualityMessage : Form
    {
        #region win32

        #region user32.dll and gdi32.dll

        /// <summary>
        /// A DC from GetDC must go back through ReleaseDC, and one from CreateCompatibleDC must be
        /// freed with DeleteDC; BitmapDraw pairs each of them in its finally block.
        /// </summary>
        [DllImport("user32", SetLastError = true)]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("User32", SetLastError = true)]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern int DeleteObject(IntPtr hobject);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern int DeleteDC(IntPtr hdc);



        /// <summary>
        /// With ULW_ALPHA the window takes its content and per-pixel alpha from the source DC, and
        /// the position and size passed here also move and resize the window in the same call.
        /// </summary>
        [DllImport("user32", SetLastError = true)]
        public static extern int UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, [In] ref Point pptDst, [In] ref Size psize,
                                                      IntPtr hdcSrc, [In] ref Point pptSrc, Int32 crKey, [In] ref BLENDFUNCTION
                                                      pblend, Int32 dwFlags);
        #endregion user32.dll and gdi32.dll

        #region win32 const
        internal const uint GCL_STYLE = 0x00000000;
        internal const uint WS_OVERLAPPEDWINDOW = 0x00CF0000;
        internal const uint WS_CHILD = 0x40000000;
        internal const uint WS_POPUP = 0x80000000;
        internal const uint WS_VISIBLE = 0x10000000;
        internal const uint CS_VREDRAW = 0x00000001;
        internal const uint CS_HREDRAW = 0x00000002;
        internal const uint WS_EX_DLGMODALFRAME = 0x00000001;
        internal const uint WS_EX_NOREDIRECTIONBITMAP = 0x00200000;
        internal const uint WS_EX_LAYERED = 0x00080000;
        internal const uint WS_EX_TRANSPARENT = 0x00000020;
        internal const uint WS_EX_APPWINDOW = 0x00040000;
        internal const uint WS_BORDER = 0x00800000;


        /// <summary>
        /// Sequential layout packed to one byte matches the four-byte Win32 BLENDFUNCTION passed by
        /// reference to UpdateLayeredWindow.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }
        public const byte AC_SRC_OVER = 0x00;
        public const byte AC_SRC_ALPHA = 0x01;
        public const int ULW_ALPHA = 0x00000002;


        internal const uint WM_CREATE = 0x00000001;
        internal const uint WM_DESTROY = 0x00000002;
        internal const uint WM_MOVE = 0x00000003;
        internal const uint WM_PAINT = 0x0000000F;
        internal const uint WM_SIZE = 0x00000005;
        internal const uint WM_LBUTTONDOWN = 0x00000201;
        internal const uint WM_LBUTTONUP = 0x00000202;
        internal const uint WM_LBUTTONDBLCLK = 0x00000203;
        internal const uint WM_RBUTTONDOWN = 0x00000204;
        internal const uint WM_RBUTTONUP = 0x00000205;
        internal const uint WM_RBUTTONDBLCLK = 0x00000206;
        internal const uint WM_KEYDOWN = 0x00000100;
        internal const uint WM_KEYUP = 0x00000101;
        internal const uint WM_CHAR = 0x00000102;
        internal const uint TIMER_ELAPSE = 370;
        internal const uint STATE_NONE = 0;
        internal const uint STATE_SHOW = 1;
        internal const uint STATE_HIDE = 2;

        #endregion win32 const
        #endregion win32

        /// <summary>
        /// 描画するビットマップ
        /// </summary>
        private Bitmap bitmap;

        /// <summary>
        /// 通知ウィンドウの背景
        /// </summary>
        private Bitmap LowQualityMessageBackground;

        //吹出し画像
        private Bitmap LowQualityMessageImageL;
        private Bitmap LowQualityMessageImageC;
        /// <summary>
        /// Despite its name, this image is stretched across the middle of the bubble, and ImageC is
        /// drawn as the pin.
        /// </summary>
        private Bitmap LowQualityMessageImageR;
        /// <summary>
        /// Drawn last, at the right edge of the bubble.
        /// </summary>
        private Bitmap LowQualityMessageErrorImage;

        /// <summary>
        /// 左パディング
        /// </summary>
        internal const int LOW_QUALITY_MESSAAGE_LEFT_PADDING = 24;

        /// <summary>
        /// 右パディング
        /// </summary>
        internal const int LOW_QUALITY_MESSAAGE_RIGHT_PADDING = 24;

        /// <summary>
        /// 左、右の画像の大きさ
        /// </summary>
        internal const int LOW_QUALITY_MESSAAGE_SIDE_IMAGE_SIZE = 12;

        /// <summary>
        /// 吹き出しのピンの大きさ
        /// </summary>
        internal const int LOW_QUALITY_MESSAAGE_PIN_SIZE = 8;

        /// <summary>
        /// 縦の余白
        /// </summary>
        internal const int LOW_QUALITY_MESSAAGE_VERTICAL_MARGIN = 48;

        /// <summary>
        /// エラーのX位置
        /// </summary>
        internal const int LOW_QUALITY_MESSAAGE_ERROR_POSX = 20;
        internal const int LOW_QUALITY_MESSAAGE_ERROR_POSX_TXT = 14;
        internal const int LOW_QUALITY_MESSAAGE_ERROR_SIZE_X = 16;
        internal const int LOW_QUALITY_MESSAAGE_ERROR_SIZE_Y = 2;
        internal const int LOW_QUALITY_MESSAAGE_ERROR_POSY = 3;

        /// <summary>
        /// バーのdpi値
        /// </summary>
        private float DpiImageBar_;

        /// <summary>
        /// X座標
        /// </summary>
        private int displayPosX_ = 0;

        /// <summary>
        /// Y座標
        /// </summary>
        private int displayPosY_ = 0;

        /// <summary>
        /// Stays null here, so Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Lets BitmapDrawInvoke pass itself to Control.Invoke when it is called off the UI thread.
        /// </summary>
        private delegate void BitmapDrawInvokeDelege(Bitmap m);

        /// <summary>
        /// X座標
        /// </summary>
        public int DisplayPosX
        {
            get { return displayPosX_; }
            // Setting this does not move the window; the value is read by the next BitmapDraw or
            // MoveWindow.
            set { displayPosX_ = value; }
        }
        /// <summary>
        /// Y座標
        /// </summary>
        public int DisplayPosY
        {
            get { return displayPosY_; }
            set { displayPosY_ = value; }
        }



        /// <summary>
        /// Copies a 32-bit bitmap into a memory DC and hands it to UpdateLayeredWindow, which
        /// replaces the window's whole image and places it at DisplayPosX/DisplayPosY. Must run on
        /// the UI thread, which is why callers go through BitmapDrawInvoke.
        /// </summary>
        private void BitmapDraw(Bitmap m)
        {
            IntPtr phDC_Screen;
            IntPtr phDC_Memory = IntPtr.Zero;
            IntPtr phBmp__Memory = IntPtr.Zero;
            IntPtr phBmp__Other = IntPtr.Zero;

            phDC_Screen = IntPtr.Zero;

            try
            {
                // Reading Handle creates the window handle if it does not exist yet.
                phDC_Screen = GetDC(this.Handle);
                phDC_Memory = CreateCompatibleDC(phDC_Screen);
                // Each call creates a new GDI bitmap, which the finally block deletes.
                phBmp__Memory = m.GetHbitmap(Color.FromArgb(0x00000000));
                // The bitmap that was selected before is kept so it can be put back before ours is
                // deleted.
                phBmp__Other = SelectObject(phDC_Memory, phBmp__Memory);

                BLENDFUNCTION bf = new BLENDFUNCTION();
                bf.BlendOp = AC_SRC_OVER;
                bf.BlendFlags = 0x00;
                // A constant alpha of 255 leaves each pixel's own alpha as the only source of
                // transparency.
                bf.SourceConstantAlpha = 255;
                bf.AlphaFormat = AC_SRC_ALPHA;

                // The form is sized to the bitmap first, so the size passed below matches the
                // source image exactly.
                this.Size = new Size(m.Width, m.Height);

                Point p1 = new Point(this.DisplayPosX, this.DisplayPosY);
                Size size = new Size(this.Width, this.Height);
                // Copying starts at the top-left corner of the memory DC.
                Point p2 = new Point(0, 0);
                // The return value is not checked, so a failed update leaves the previous image on
                // screen with no error.
                UpdateLayeredWindow(this.Handle, phDC_Screen, ref p1, ref size, phDC_Memory, ref p2, 0, ref bf, ULW_ALPHA);
            }
            finally
            {
                // Cleanup order matters: the screen DC is released, the original bitmap is
                // selected back so ours is no longer in use in the memory DC, and only then are
                // the bitmap and the DC deleted.
                if (phDC_Screen != IntPtr.Zero) ReleaseDC(this.Handle, phDC_Screen);
                if (phBmp__Memory != IntPtr.Zero)
                {
                    SelectObject(phDC_Memory, phBmp__Other);
                    DeleteObject(phBmp__Memory);
                }
                if (phDC_Memory != IntPtr.Zero) DeleteDC(phDC_Memory);
            }
        }



        //LayeredWindowを描画
        private void BitmapDrawInvoke(Bitmap m)
        {
            // Invoke is synchronous, so the caller waits until drawing is done and the bitmap must
            // not be disposed before then.
            if (this.InvokeRequired)
            {
                BitmapDrawInvokeDelege bb = new BitmapDrawInvokeDelege(BitmapDrawInvoke);
                this.Invoke(bb, new object[] { m });
            }
            else
            {
                BitmapDraw(m);
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LowQualityMessage()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the adjustment sees the designer's controls and
            // fonts.
            LocaleChecker.AdjustFontAndLayoutForWindowsForm(this);

            LowQualityMessageImageC = Resources.quality_dialog_c;
            LowQualityMessageImageL = Resources.quality_dialog_l;
            LowQualityMessageErrorImage = Resources.quality_dialog_error;
            LowQualityMessageImageR = Resources.quality_dialog_r;


        }

        /// <summary>
        /// 吹き出しを作る
        /// </summary>
        /// <param name="message">メッセージ</param>
        /// <param name="windowWidth">windoｗ幅</param>
        public void ShowMesage(string message, int windowWidth)
        {
            // Recomputed on every call, so a change of display DPI is picked up the next time a
            // message is shown.
            using (var g = CreateGraphics())
            {
                var dpi_x = g.DpiX;
                // Every constant in device-independent units is multiplied by DpiImageBar_.
                DpiImageBar_ = dpi_x / RPConditionsWindow.ORIGINAL_GAUGE_DPI_SMALL;
            }

            // Only the family name and style of this font are used; its size of 24 is replaced in
            // the next line.
            using (var font = new Font(new Utf8ToUnicode().Convert_Utf8_To_Unicode(多言語対応KeyTable.MSGothicBytes), 24f))
            {
                // The size is in pixels: the theme's normal font size times the scale, so a theme
                // size of 12 at a scale of 1.5 gives 18 px.
                using (var MessageFont = new Font(font.Name, (float)ThemeTable.Singleton().getInstanceOfViewModelTheme().NormalFontSize * DpiImageBar_, font.Style, GraphicsUnit.Pixel))
                {

                    // The previous message bitmap is released before a new one is built, because
                    // each call replaces it.
                    if (bitmap != null)
                        bitmap.Dispose();

                    //文字の大きさを計る
                    SizeF MessageSize;
                    float h = 0f;
                    // Wrap width for the text. For example, a windowWidth of 420 at a scale of 1.0
                    // gives 400 px. A windowWidth of 20 or less gives zero or a negative width,
                    // and the Bitmap constructor below throws ArgumentException.
                    int textWidth = (int)((windowWidth - LOW_QUALITY_MESSAAGE_ERROR_POSX) * DpiImageBar_);
                    using (var work = new Bitmap(textWidth, Height))
                    {
                        using (var gr = Graphics.FromImage(work))
                        {
                            var sf = new StringFormat();
                            gr.DrawString(message, MessageFont, Brushes.Black, 24f, 24f, sf);
                            // Measuring with a width makes the text wrap at textWidth, so long
                            // messages grow in height rather than width.
                            MessageSize = gr.MeasureString(message, MessageFont, textWidth, sf);
                            sf.Dispose();
                        }
                        h = MessageSize.Height;
                        // Bubble size is 24s + text width + 24s across and (48 + text height) × s
                        // down. With s = 1, a width of 300 and a height of 40, this gives 348 ×
                        // 88.
                        bitmap = new Bitmap((int)(LOW_QUALITY_MESSAAGE_LEFT_PADDING * DpiImageBar_ + MessageSize.Width + LOW_QUALITY_MESSAAGE_RIGHT_PADDING * DpiImageBar_),
                                        (int)(((LOW_QUALITY_MESSAAGE_VERTICAL_MARGIN + h) * DpiImageBar_)));
                    }

                    if (LowQualityMessageBackground != null)
                        LowQualityMessageBackground.Dispose();


                    // The background is rebuilt for every message at the new bubble size.
                    LowQualityMessageBackground = new Bitmap(bitmap.Width, bitmap.Height);

                    using (Graphics gr = Graphics.FromImage(LowQualityMessageBackground))
                    {
                        //左にくっついてる画像を表示する
                        gr.DrawImage(LowQualityMessageImageL,
                            0,
                            0,
                            (int)(LOW_QUALITY_MESSAAGE_LEFT_PADDING * DpiImageBar_),
                            bitmap.Height);

                        //ピン
                        var pinX = (int)((LowQualityMessageImageC.Width - LowQualityMessageImageC.Width * (ThemeTable.Singleton().getLargeText() - 76) / 60) * DpiImageBar_);
                        var pinWidth = (int)(LOW_QUALITY_MESSAAGE_PIN_SIZE * (float)ThemeTable.Singleton().getLargeText() * DpiImageBar_);
                        var pinHeight = (int)(48 * ThemeTable.Singleton().getLargeText() * DpiImageBar_);
                        // The pin is drawn at the top. Its x position comes from ImageC's width
                        // and the theme's getLargeText value, and its width and height scale
                        // linearly with getLargeText.
                        gr.DrawImage(
                            LowQualityMessageImageC,
                            pinX,
                            0,
                            pinWidth,
                            pinHeight);

                        //真ん中を伸ばして描画
                        var posx = (int)(LOW_QUALITY_MESSAAGE_ERROR_POSX * DpiImageBar_);
                        var sizex = (int)(MessageSize.Width - LOW_QUALITY_MESSAAGE_ERROR_POSX * DpiImageBar_);
                        // The middle spans from 20s up to the text width. With s = 1 and a text
                        // width of 300, it runs from x = 20 to x = 300.
                        var middleRect = new Rectangle(posx, 0, sizex, bitmap.Height);
                        // The source rectangle leaves out the image's last pixel column. After
                        // this, the right piece is drawn starting 20s from the right edge and 24s
                        // wide.
                        gr.DrawImage(LowQualityMessageImageR, middleRect, 0, 0, LowQualityMessageImageR.Size.Width - 1, LowQualityMessageImageR.Size.Height, GraphicsUnit.Pixel);

                        //右
                        gr.DrawImage(LowQualityMessageErrorImage, (int)(bitmap.Width - LOW_QUALITY_MESSAAGE_ERROR_POSX * DpiImageBar_), 0,
                                     (int)(LOW_QUALITY_MESSAAGE_LEFT_PADDING * DpiImageBar_),
                                     bitmap.Height);
                    }

                    using (Graphics gr = Graphics.FromImage(bitmap))
                    {
                        // Pixels that the background does not cover keep alpha 0 and so stay
                        // see-through in the layered window.
                        gr.Clear(Color.Transparent);
                        gr.DrawImage(LowQualityMessageBackground, 0, 0);

                        StringFormat sf = new StringFormat();
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        // The text box starts at (24s, 24s), is one pixel wider than the measured
                        // text and h × s tall, and the text is centred both ways inside it.
                        RectangleF r = new RectangleF((int)(LOW_QUALITY_MESSAAGE_LEFT_PADDING * DpiImageBar_), 24 * DpiImageBar_, (int)MessageSize.Width + 1, h * DpiImageBar_);

                        using (Brush b = new SolidBrush(Color.FromArgb(255, 0x00, 0x00, 0x00)))
                        {
                            gr.DrawString(message, MessageFont, b, r, sf);
                        }
                        sf.Dispose();
                    }

                    // The bitmap stays in the field after it is drawn, so the next call or Dispose
                    // frees it.
                    BitmapDrawInvoke(bitmap);
                }
            }


        }



        /// <summary>
        /// タブウィンド属性に変える
        /// </summary>
        protected override CreateParams CreateParams
        {
            // WS_EX_LAYERED is needed for UpdateLayeredWindow. WS_EX_TOOLWINDOW keeps the popup
            // out of the taskbar and Alt+Tab, and WS_POPUP gives a window with no caption.
            get
            {
                const int WS_EX_TOOLWINDOW = 0x00000080;
                var cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TOOLWINDOW |
                              unchecked((int)WS_EX_LAYERED);
                cp.Style |= unchecked((int)WS_POPUP);
                return cp;
            }
        }

        /// <summary>
        /// 背景を塗らないようにしている
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }


        /// <summary>
        /// Moves the existing window to the stored coordinates without redrawing the bubble.
        /// </summary>
        public void MoveWindow()
        {
            Location = new Point(DisplayPosX, DisplayPosY);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                bitmap?.Dispose();
                LowQualityMessageBackground?.Dispose();
                // These four images are assigned in the constructor, so they are disposed here
                // without null checks.
                LowQualityMessageImageL.Dispose();
                LowQualityMessageImageC.Dispose();
                LowQualityMessageImageR.Dispose();
                LowQualityMessageErrorImage.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a borderless form kept out of the taskbar with a placeholder client size of 284 ×
        /// 20; BitmapDraw later resizes it to match the bubble bitmap.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = System.Drawing.SystemColors.Control;
            this.label1.Location = new System.Drawing.Point(2, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // LowQualityMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(284, 20);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LowQualityMessage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "LowQualityMessage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
