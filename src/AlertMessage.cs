/*
 * Shows alerts one at a time as a borderless layered popup, centred horizontally over the area
 * given by DisplayPosX, DisplayPosY and DisplayWidth. ShowAlert queues an alert type and starts
 * DisplayAlert when nothing was queued. DisplayAlert picks the icon and text, measures the wrapped
 * text, and has ShowAlertIcon or ShowAlertText build the bubble bitmap from the left, centre and
 * right skin images. It then pushes that bitmap to the window through UpdateLayeredWindow. A
 * WinForms timer hides the window, drops the queue head and shows the next queued alert, so the
 * head of queAlerts is the alert on screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Timers;

namespace RemoteplayUI
{
	public partial class AlertMessage : Form
	{
		/// <summary>
		/// Mirrors the native BLENDFUNCTION passed by reference to UpdateLayeredWindow, so the four
		/// byte fields must keep this order and packing.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		public int DisplayPosX
		{
			get { return displayPosX; }
			set { displayPosX = value; }
		}

		public int DisplayPosY
		{
			get { return displayPosY; }
			set { displayPosY = value; }
		}

		public int DisplayWidth
		{
			get { return displayWidth; }
			set { displayWidth = value; }
		}

		internal const uint WS_CHILDWINDOW = 0x0;
		internal const uint WS_OVERLAPPEDWINDOW = 0x00CF0000;
		internal const uint WS_CHILD = 0x40000000;
		internal const uint WS_POPUP = 0x80000000;
		internal const uint WS_VISIBLE = 0x10000000;

		internal const uint DONT_RESOLVE_DLL_REFERENCES = 0x00000001;
		internal const uint LOAD_LIBRARY_AS_DATAFILE = 0x00000002;

		internal const uint WS_EX_DLGMODALFRAME = 0x00000001;
		internal const uint WS_EX_NOREDIRECTIONBITMAP = 0x00200000;
		internal const uint WS_EX_TRANSPARENT = 0x00000020;
		internal const uint WS_EX_LAYERED = 0x00080000;
		internal const uint WS_EX_APPWINDOW = 0x00040000;
		internal const uint WS_BORDER = 0x00800000;
		internal const uint WS_EX_TOOLWINDOW = 0x00000080;
		internal const uint WS_CLIPCHILDREN = 0x02000000;

		internal const uint SIZE_MINIMIZED = 1;
		internal const uint SIZE_MAXIMIZED = 2;
		internal const uint SIZE_MAXSHOW = 3;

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
		internal const uint WM_ALERT_NOTIFY = 0x0172;

		internal const uint IMAGE_BITMAP = 0;
		internal const uint IMAGE_ICON = 1;
		internal const uint IMAGE_CURSOR = 2;

		public const byte AC_SRC_OVER = 0x00;
		public const byte AC_SRC_ALPHA = 0x01;
		public const int ULW_ALPHA = 0x02;

		private const int ALERT_DISPLAY_TIME_SHORT = 5000;
		private const int ALERT_DISPLAY_TIME = 8000;

		internal const int BUBBLE_ICON_WIDTH = 24;
		internal const int BUBBLE_ICON_HEIGHT = 24;
		internal const int BUBBLE_PADDING = 16;
		internal const int BUBBLE_EDGE = 24;
		internal const int BUBBLE_HALF_EDGE = 12;
		internal const int BUBBLE_MIN_WIDTH = 64;
		internal const int BUBBLE_TEXT_OFFSET = 16;
		internal const int BUBBLE_LINE_GAP = 6;
		internal const int BUBBLE_CORNER = 4;
		// The layout below is built from the bubble sizes above: the frame edges, the icon with
		// the space after it, and padding above and below the text. FONT_RES is the 96 DPI base.
		internal const int FONT_RES = 96;
		/// <summary>
		/// At 96 DPI (font_scaling 1) these give SMALL_ALLOWANCE 48, SMALL_ALLOWANCE_ICON 48 + 24 +
		/// 16 = 88, ICON_AFTER_X 40 and IMAGE_HEIGHT 32; the bubble builders multiply them by
		/// font_scaling.
		/// </summary>
		internal const int EDGE_WIDTH = BUBBLE_EDGE;
		internal const int SMALL_ALLOWANCE = BUBBLE_EDGE * 2;
		internal const int ICON_SIZE = BUBBLE_ICON_WIDTH;
		internal const int ICON_DIVIDER = 2;
		internal const int SPACE_ICON_AFTER = BUBBLE_TEXT_OFFSET;
		internal const int ICON_AFTER_X = BUBBLE_EDGE + SPACE_ICON_AFTER;
		internal const int SMALL_ALLOWANCE_ICON = SMALL_ALLOWANCE + ICON_SIZE + SPACE_ICON_AFTER;
		internal const int IMAGE_HEIGHT = BUBBLE_PADDING * 2;
		internal const int MARGIN_TOP_SMALL = BUBBLE_LINE_GAP;
		internal const int MAX_RIGHT_MARGIN = BUBBLE_MIN_WIDTH;

		/// <summary>
		/// These GDI and user32 imports are called from SetLayeredBitmap to push a per-pixel-alpha
		/// bitmap onto the layered window.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetDC", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("gdi32.dll", EntryPoint = "SelectObject", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("user32.dll", EntryPoint = "ReleaseDC", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int DeleteObject(IntPtr hobject);

		[DllImport("gdi32.dll", EntryPoint = "DeleteDC", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int DeleteDC(IntPtr hdc);

		[DllImport("user32.dll", EntryPoint = "UpdateLayeredWindow", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, [In] ref Point pptDst, [In] ref Size psize, IntPtr hdcSrc, [In] ref Point pptSrc, int crKey, [In] ref BLENDFUNCTION pblend, int dwFlags);

		/// <summary>
		/// Lets UpdateWindow re-invoke itself on the UI thread with the same bitmap argument.
		/// </summary>
		private delegate void DelegateHandle_Update(Bitmap bitmap);

		/// <summary>
		/// imageBubble is the finished bubble handed to the window, and messageImage is the frame
		/// drawn without text; each alert replaces both and the previous ones are disposed first.
		/// </summary>
		Bitmap imageBubble, messageImage;
		Bitmap imageLeftGeneral, imageCenterGeneral, imageRightGeneral;
		Bitmap imageIcon;
		/// <summary>
		/// Ratio of the screen's horizontal DPI to 96, set once in the constructor; at 144 DPI it
		/// is 1.5 and every layout constant is scaled by it.
		/// </summary>
		float font_scaling;
		System.Windows.Forms.Timer disappearTimer = null;
		Form2 mainForm = null;
		/// <summary>
		/// Pending alerts; the head stays queued while it is shown and is removed only by the timer
		/// tick.
		/// </summary>
		System.Collections.Generic.Queue<AlertIconType> queAlerts = null;
		int displayPosX = 0, displayPosY = 0, displayWidth = 0;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Selects the bitmap's GDI handle into a memory DC compatible with the window's DC,
		/// resizes the form to the bitmap and calls UpdateLayeredWindow with alpha blending. This
		/// only works because CreateParams adds WS_EX_LAYERED.
		/// </summary>
		private void SetLayeredBitmap(Bitmap bitmap)
		{
			IntPtr screenDc = IntPtr.Zero;
			IntPtr memDc = IntPtr.Zero;
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr oldBitmap = IntPtr.Zero;
			try
			{
				screenDc = GetDC(this.Handle);
				memDc = CreateCompatibleDC(screenDc);
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				oldBitmap = SelectObject(memDc, hBitmap);

				BLENDFUNCTION blend = new BLENDFUNCTION();
				blend.BlendOp = AC_SRC_OVER;
				blend.BlendFlags = 0;
				// Constant alpha 255 leaves the bitmap's own per-pixel alpha untouched, and
				// AC_SRC_ALPHA with ULW_ALPHA makes the window use that alpha channel.
				blend.SourceConstantAlpha = 255;
				blend.AlphaFormat = AC_SRC_ALPHA;

				this.Size = new Size(bitmap.Width, bitmap.Height);
				// Centres the bubble over the display area, e.g. DisplayPosX 100, DisplayWidth 800
				// and a 300 px bitmap give x = 100 + 400 - 150 = 350.
				Point topPos = new Point(DisplayPosX + DisplayWidth / 2 - bitmap.Width / 2, DisplayPosY);
				Size size = new Size(this.Width, this.Height);
				Point pointSource = new Point(0, 0);
				UpdateLayeredWindow(this.Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, ULW_ALPHA);
			}
			finally
			{
				// Cleanup runs even if a step above throws, and each handle is released only if it
				// was obtained.
				if (screenDc != IntPtr.Zero)
				{
					ReleaseDC(this.Handle, screenDc);
				}
				// The original bitmap is selected back into the memory DC before the HBITMAP is
				// deleted, because a GDI object should not be deleted while it is still selected
				// into a DC.
				if (hBitmap != IntPtr.Zero)
				{
					SelectObject(memDc, oldBitmap);
					DeleteObject(hBitmap);
				}
				if (memDc != IntPtr.Zero)
				{
					DeleteDC(memDc);
				}
			}
		}

		/// <summary>
		/// Invoke blocks until the UI thread has run SetLayeredBitmap, so the bitmap stays in use
		/// only for the duration of the call.
		/// </summary>
		private void UpdateWindow(Bitmap bitmap)
		{
			if (this.InvokeRequired)
			{
				DelegateHandle_Update handler = new DelegateHandle_Update(UpdateWindow);
				this.Invoke(handler, new object[] { bitmap });
				return;
			}
			SetLayeredBitmap(bitmap);
		}

		/// <summary>
		/// The DPI scale is read once here, so a later DPI change does not alter font_scaling for
		/// this instance.
		/// </summary>
		public AlertMessage(Form2 form)
		{
			InitializeComponent();
			mainForm = form;
			Graphics g = CreateGraphics();
			font_scaling = g.DpiX / FONT_RES;
			g.Dispose();
			queAlerts = new System.Collections.Generic.Queue<AlertIconType>();
			label1.BackColor = Color.Transparent;
			imageLeftGeneral = Properties.Resources.chj;
			imageCenterGeneral = Properties.Resources.chi;
			imageRightGeneral = Properties.Resources.chk;
			LocaleChecker.AdjustFontAndLayoutForWindowsForm(this);
		}
		
		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				CreateParams param = base.CreateParams;
				param.ExStyle |= (int)(WS_EX_LAYERED | WS_EX_TOOLWINDOW);    //タスクトレイのみのアイコン・ウィンドウ外のレイヤードスタイル
				param.Style|= (int)(WS_CLIPCHILDREN);
				return param;
			}
		}

		/// <summary>
		/// Left empty so no background is painted; what the user sees comes only from the layered
		/// bitmap.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		/// <summary>
		/// Both branches enqueue, but only an alert arriving at an empty queue is displayed at
		/// once. For example, three quick calls show the first, and the other two wait for the
		/// timer ticks.
		/// </summary>
		public void ShowAlert(AlertIconType iconType)
		{
			if( queAlerts.Count <= 0 )
			{
				//表示しているアラートがない場合にのみリストに追加
				queAlerts.Enqueue(iconType);
			}
			else
			{
				//表示中の場合はリストに追加のみ
				queAlerts.Enqueue(iconType);
				return;
			}

		   DisplayAlert(iconType);
		}

		private void DisplayAlert(AlertIconType iconType)
		{
			// Records whether the main form was the active form, so that it can be reactivated
			// once the alert window has been made visible.
			Form activeFrom = Form.ActiveForm;

			//アラートで前面にある↑↓
			bool isOldTopMost = false;
			if (activeFrom == mainForm)
			{
				isOldTopMost = true;
			}
			this.Visible = true;

			string messageText = null;
			Font tmpFont = new Font(Form2.MS_SHELL_DLG, 32);
			// The pixel size is the theme's normal font size times font_scaling, e.g. 12 at 144
			// DPI gives 18 px.
			Font font = new Font(tmpFont.Name, (float)ThemeTable.Singleton().getInstanceOfViewModelTheme().NormalFontSize * font_scaling, tmpFont.Style, GraphicsUnit.Pixel);

			// Alerts default to 8000 ms on screen, and the two controller update alerts override
			// this with 24000 ms.
			int timerInterval = ALERT_DISPLAY_TIME;

			switch (iconType)
			{
				case AlertIconType.TYPE_CONTROLLER_DISCONNECTED:
					imageIcon = Properties.Resources.chm;
					messageText = RpUIres.cbe;
					break;

				case AlertIconType.TYPE_CONTROLLER_LOW_BATTERY:
					imageIcon = Properties.Resources.chn;
					messageText = RpUIres.bzv;
					break;

				case AlertIconType.TYPE_MIC_OFF:
					messageText = RpUIres.ccz;
					imageIcon = Properties.Resources.chh;
					break;

				case AlertIconType.TYPE_NO_MIC:
					messageText = RpUIres.ccz;
					imageIcon = Properties.Resources.chh;
					break;

				case AlertIconType.TYPE_CONTROLLER_UPDATE_BOND:
					messageText = RpUIres.cgn;
					imageIcon = null;
					timerInterval = 24000;
					break;

				case AlertIconType.TYPE_CONTROLLER_UPDATE_HUNT:
					messageText = RpUIres.cgo;
					imageIcon = null;
					timerInterval = 24000;
					break;
			}

			// Caps the text width at the display width minus MAX_RIGHT_MARGIN, scaled, e.g. (800 -
			// 64) × 1 = 736. DisplayWidth must exceed 64, since a Bitmap with a width of zero or
			// less throws.
			int maxTextWidth = (int)((this.DisplayWidth - MAX_RIGHT_MARGIN) * font_scaling);
			Bitmap vBmp = new Bitmap(maxTextWidth, this.Height);
			Graphics g = Graphics.FromImage(vBmp);

			StringFormat format = new StringFormat();
			g.DrawString(messageText, font, Brushes.Black, 5, 5, format);
			// Measuring with a width limit wraps the text, so the returned height grows with the
			// number of lines and the width never exceeds maxTextWidth.
			SizeF size = g.MeasureString(messageText, font, maxTextWidth, format);
			format.Dispose();
			g.Dispose();

			vBmp.Dispose();

			// The builders below assign a new imageBubble, so the previous one is released here.
			if (imageBubble != null)
			{
				imageBubble.Dispose();
			}

			if (imageIcon != null)
			{
				ShowAlertIcon(messageText, font, (int)size.Width, (int)size.Height);
			}
			else
			{
				ShowAlertText(messageText, font, (int)size.Width, (int)size.Height);
			}
			font.Dispose();
			tmpFont.Dispose();

			// The bubble must be built before this call, because UpdateWindow sizes and positions
			// the window from it.
			UpdateWindow(imageBubble);

			if (isOldTopMost == true)
			{
				mainForm.Activate();
			}

			// Each alert gets a fresh timer with its own interval, and any previous timer is
			// disposed first.
			if (disappearTimer != null)
			{
				disappearTimer.Dispose();
			}
			disappearTimer = new System.Windows.Forms.Timer();
			disappearTimer.Interval = timerInterval;
			disappearTimer.Tick += new EventHandler(OnDisappearTimerTick);
			disappearTimer.Start();
		}
		/// <summary>
		/// Sizes the bubble as the measured text plus both edges. At scale 1, text of 200×20 gives
		/// a 248×52 bitmap with a 200 px centre strip starting at x = 24.
		/// </summary>
		private void ShowAlertText(string strShowText, Font font, int iTextWidth, int iTextHeight)
		{
			int iWidth = (int)(iTextWidth + SMALL_ALLOWANCE * font_scaling);
			int iHeight = (int)((IMAGE_HEIGHT + iTextHeight) * font_scaling);
			imageBubble = new Bitmap(iWidth, iHeight);
			int vLogWinWidth = imageBubble.Width - (int)(SMALL_ALLOWANCE * font_scaling);
			if (messageImage != null)
			{
				messageImage.Dispose();
			}

			messageImage = new Bitmap(imageBubble.Width, imageBubble.Height);
			Graphics g = Graphics.FromImage(messageImage);
			g.DrawImage(imageLeftGeneral, 0, 0, (int)(EDGE_WIDTH * font_scaling), imageBubble.Height);
			Rectangle rect = new Rectangle((int)(EDGE_WIDTH * font_scaling), 0, vLogWinWidth, imageBubble.Height);
			// The centre skin image is stretched over the gap between the edge pieces, sampling
			// its source width minus one column.
			g.DrawImage(imageCenterGeneral, rect, 0, 0, imageCenterGeneral.Size.Width - 1, imageCenterGeneral.Size.Height, GraphicsUnit.Pixel);
			g.DrawImage(imageRightGeneral, (int)(imageBubble.Width - EDGE_WIDTH * font_scaling), 0, (int)(EDGE_WIDTH * font_scaling), imageBubble.Height);
			g.Dispose();

			
			// The finished bubble is cleared to transparent, so only the frame and text carry
			// alpha for UpdateLayeredWindow.
			g = Graphics.FromImage(imageBubble);
			g.Clear(Color.Transparent);
			g.DrawImage(messageImage, 0, 0);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;

			if (LocaleChecker.IsRtl())
			{
				format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
			}

			format.LineAlignment = StringAlignment.Center;
			// The text box spans the centre strip plus one pixel; MARGIN_TOP_SMALL is added
			// unscaled, so the text sits 6 px lower at any DPI.
			RectangleF rectF = new RectangleF((int)(EDGE_WIDTH * font_scaling), MARGIN_TOP_SMALL, vLogWinWidth + 1, imageBubble.Height);
			Brush brush = new SolidBrush(Color.FromArgb(255, 64, 64, 64));
			g.DrawString(strShowText, font, brush, rectF, format);
			format.Dispose();
			brush.Dispose();
			g.Dispose();
		}
		/// <summary>
		/// Adds room for the icon and its gap. At scale 1, text of 200×20 gives a 288×52 bitmap,
		/// the icon at x = 24 and y = (52 - 24) / 2 = 14, and the right edge at 288 - 40 = 248.
		/// </summary>
		private void ShowAlertIcon(string strShowText, Font font, int iTextWidth, int iTextHeight)
		{
			int iWidth = (int)(SMALL_ALLOWANCE_ICON * font_scaling + iTextWidth);
			int iHeight = (int)((IMAGE_HEIGHT + iTextHeight) * font_scaling);

			imageBubble = new Bitmap(iWidth, iHeight);

			int vLogWinWidth = imageBubble.Width - (int)(SMALL_ALLOWANCE * font_scaling);
			if (messageImage != null)
			{
				messageImage.Dispose();
			}

			messageImage = new Bitmap(imageBubble.Width, imageBubble.Height);
			Graphics g = Graphics.FromImage(messageImage);
			g.DrawImage(imageLeftGeneral, 0, 0, (int)(EDGE_WIDTH * font_scaling), imageBubble.Height);
			Rectangle rect = new Rectangle((int)(EDGE_WIDTH * font_scaling), 0, vLogWinWidth - (int)(SPACE_ICON_AFTER * font_scaling), imageBubble.Height);
			g.DrawImage(imageCenterGeneral, rect, 0, 0, imageCenterGeneral.Size.Width - 1 - (int)(SPACE_ICON_AFTER * font_scaling), imageCenterGeneral.Size.Height, GraphicsUnit.Pixel);
			int iconTop = (int)((imageBubble.Height - ICON_SIZE * font_scaling) / ICON_DIVIDER);
			g.DrawImage(imageIcon, (int)(EDGE_WIDTH * font_scaling), iconTop, (int)(ICON_SIZE * font_scaling), (int)(ICON_SIZE * font_scaling));
			g.DrawImage(imageRightGeneral, (int)(imageBubble.Width - ICON_AFTER_X * font_scaling), 0, (int)(EDGE_WIDTH * font_scaling), imageBubble.Height);
			g.Dispose();


			g = Graphics.FromImage(imageBubble);
			g.Clear(Color.Transparent);
			g.DrawImage(messageImage, 0, 0);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			// At scale 1 in the example above, the text box starts at x = 48, right after the
			// icon, and is 240 + 1 - 40 = 201 px wide.
			RectangleF rectF = new RectangleF((int)(SMALL_ALLOWANCE * font_scaling), MARGIN_TOP_SMALL, vLogWinWidth + 1 - ICON_AFTER_X * font_scaling, imageBubble.Height);
			Brush brush = new SolidBrush(Color.FromArgb(255, 64, 64, 64));
			g.DrawString(strShowText, font, brush, rectF, format);
			format.Dispose();
			brush.Dispose();
			g.Dispose();
		}

		/// <summary>
		/// The alert just shown is dequeued, and the next one is peeked rather than dequeued so
		/// that it stays at the head while on screen. Hiding first also covers the case where
		/// nothing follows.
		/// </summary>
		private void OnDisappearTimerTick(object iSender, EventArgs e)
		{
			this.Visible = false;
			disappearTimer.Stop();

			//表示したアラートを捨てる
			queAlerts.Dequeue();
			if (queAlerts.Count <= 0)
			{
				//アラート一覧もなし
				return;
			}

			//ローカルのアラート一覧から先頭を取り出して表示
			AlertIconType nextIconType = queAlerts.Peek();

			DisplayAlert(nextIconType);
		}

		/// <summary>
		/// Only stops and releases the timer; the window's visibility and the queued alerts are
		/// left as they are.
		/// </summary>
		public void StopAlertMessage()
		{
			if (disappearTimer != null)
			{
				disappearTimer.Stop();
				disappearTimer.Dispose();
				disappearTimer = null;
			}
		}

		/// <summary>
		/// Uses the same centring formula as SetLayeredBitmap, with the form's current size, and
		/// only while the alert is visible.
		/// </summary>
		public void ResizeWindow()
		{
			if (this.Visible)
			{
				this.Location = new Point(DisplayPosX + DisplayWidth / 2 - this.Size.Width / 2, DisplayPosY);
			}
		}

		public void MoveWindow()
		{
			if (this.Visible)
			{
				this.Location = new Point(DisplayPosX + DisplayWidth / 2 - this.Size.Width / 2, DisplayPosY);
			}
		}

		/// <summary>
		/// Showing the form with an empty queue is undone at once, so a bare Visible = true cannot
		/// display a stale bubble.
		/// </summary>
		private void OnVisibleChanged(object iSender, EventArgs e)
		{
			if (this.Visible == true)
			{
				//可視状態だけ対応
				if (queAlerts.Count == 0)
				{
					//表示アラートがない場合は隠しておく
					this.Visible = false;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// label1 is added as a control, but the alert text itself is drawn into the bubble bitmap.
		/// The form is borderless, kept out of the taskbar, and DPI-autoscaled from a 96 DPI
		/// design.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();

			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.ForeColor = System.Drawing.SystemColors.Control;
			this.label1.Location = new System.Drawing.Point(2, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(0, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "label1";
			this.AutoScaleDimensions   = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode         = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize            = new System.Drawing.Size(399, 28);
			this.ControlBox            = false;
			this.Controls.Add(this.label1);
			this.FormBorderStyle       = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox           = false;
			this.MinimizeBox           = false;
			this.Name                  = "AlertMessageForm";
			this.ShowIcon              = false;
			this.ShowInTaskbar         = false;
			this.Text                  = "AlertMessageForm";
			this.VisibleChanged       += new System.EventHandler(this.OnVisibleChanged);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
