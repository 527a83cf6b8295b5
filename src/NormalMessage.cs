/*
 * Shows a dialog with a title and message drawn by a hosted WPF control and one or two buttons,
 * and stores which button was clicked in NormalMessageResult. The constructor picks the button
 * texts and layout from MESSAGE_DIALOG_SHOW_TYPE and places the buttons right to left from the
 * host's width, with margins scaled by DPI. The form starts fully transparent, and its Shown
 * handler fits the host to the WPF content's height before making the form visible. Closing the
 * form any other way leaves RESULT_CANCEL as the result.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace RemoteplayUI
{

	// ２つボタン付きのメッセージボックス
	public class NormalMessage : Form
	{
		/// <summary>
		/// Closing the window without clicking a button leaves this at RESULT_CANCEL.
		/// </summary>
		private MESSAGE_DIALOG_RESULT result = MESSAGE_DIALOG_RESULT.RESULT_CANCEL;
		private MESSAGE_DIALOG_SHOW_TYPE type;
		private int focusType;
		/// <summary>
		/// Static, so it is shared by all instances: each constructor overwrites it, and the Shown
		/// handler uses whatever value is current at that moment.
		/// </summary>
		private static float dpi;
		private bool m_validCloseButton = false;
		public NormalMessage() : this(null, 0, 0, true) { }
		public NormalMessage(string str, MESSAGE_DIALOG_SHOW_TYPE type) : this(str, type, 0, true) { }

		public NormalMessage(string str, MESSAGE_DIALOG_SHOW_TYPE type, int focus, bool validCloseButton = true) : this(str, null, type, focus, validCloseButton) { }

		/// <summary>
		/// title may be null. With SHOW_OK only buttonNG is shown, and it carries the OK text.
		/// </summary>
		public NormalMessage(string title, string message, MESSAGE_DIALOG_SHOW_TYPE type, int focus, bool validCloseButton = true)
		{
			InitializeComponent();
			//メッセージの上部分固定
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.BackColor = Color.FromArgb(0x30, 0x30, 0x30);
			this.Text = RpUIres.ceq;

			// Must be set before CreateGraphics below, because creating the window handle reads
			// CreateParams, which checks this flag.
			m_validCloseButton = validCloseButton;
			this.type = type;
			focusType = focus;

			using (var g = CreateGraphics())
			{
				var dpi_x = g.DpiX;
				dpi = dpi_x / RPConditionsWindow.ORIGINAL_GAUGE_DPI_SMALL;
			}


			Font font = new Font(new Utf8ToUnicode().Convert_Utf8_To_Unicode(多言語対応KeyTable.MSGothicBytes), 12);
			Font ButtonFont = new Font(font.Name, 12 * dpi, font.Style, GraphicsUnit.Pixel);
			font.Dispose();

			dialogMessage.Init(title, message);
			LocaleChecker.AdjustFontAndLayoutForWindowsForm(this);
			ClientSize = new Size(elementHost1.Width, this.ClientSize.Height);

			// OKボタンのサイズフォントの設定
			buttonNG.ForeColor = Color.FromArgb(0x00, 0x00, 0x00);
			buttonNG.BackColor = Color.FromArgb(0x30, 0x30, 0x30);


			buttonNG.Font = ButtonFont;

			// With SHOW_OK, buttonNG acts as the only button, and clicking it gives RESULT_OK
			// through the default case in ButtonNGClick.
			if (type == MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK)
			{
				buttonNG.Text = RpUIres.ceg;
				buttonOK.Hide();
			}
			else if (type == MESSAGE_DIALOG_SHOW_TYPE.MDST_YESNO_FOCUS_NO)
			{
				buttonNG.Text = RpUIres.bzu;
				buttonOK.Text = RpUIres.cgj;
			}
			else if (type == MESSAGE_DIALOG_SHOW_TYPE.SHOW_YESNO)
			{
				buttonNG.Text = RpUIres.cdg;
				buttonOK.Text = RpUIres.chc;
			}
			else
			{
				buttonNG.Text = RpUIres.cdg;
			}

			buttonNG.AutoSize = true;
			// AutoSize is set first so that Width reflects the text. With a host 651 px wide, a
			// button 80 px wide and a dpi factor of 1.5, Left is 651 − (80 + 15) = 556.
			buttonNG.Left = this.elementHost1.Width - (buttonNG.Width + (int)(10f * dpi));
			buttonNG.Update();

			if (type == MESSAGE_DIALOG_SHOW_TYPE.SHOW_YESNO || type == MESSAGE_DIALOG_SHOW_TYPE.MDST_YESNO_FOCUS_NO)
			{
				//Yesボタンのサイズフォントの設定
				buttonOK.ForeColor = Color.FromArgb(0x00, 0x00, 0x00);
				buttonOK.BackColor = Color.FromArgb(0x30, 0x30, 0x30);
				buttonOK.Font = ButtonFont;
				buttonOK.AutoSize = true;
				buttonOK.Update();

				//Yesボタンの位置の調整
				buttonOK.Left = buttonNG.Left - buttonOK.Size.Width - (int)(10f * dpi);
			}



			//ダイアログをフェードインさせる
			Opacity = 0;
		}




		private void NormalMessage_Load(object sender, System.EventArgs e)
		{
			// A focus value of 2 gives focus to buttonNG; any other value keeps the default focus,
			// which follows TabIndex order.
			if (focusType == 2)
				this.ActiveControl = buttonNG;
		}

		private void ButtonNGClick(object sender, System.EventArgs e)
		{
			switch (type)
			{
				case MESSAGE_DIALOG_SHOW_TYPE.SHOW_YESNO:
					result = MESSAGE_DIALOG_RESULT.RESULT_NO;
					break;
				case MESSAGE_DIALOG_SHOW_TYPE.MDST_YESNO_FOCUS_NO:
					result = MESSAGE_DIALOG_RESULT.MDR_NO_FOCUS_NO;
					break;
				default:
					result = MESSAGE_DIALOG_RESULT.RESULT_OK;
					break;
			}
			Close();
		}

		private void ButtonOKClick(object sender, System.EventArgs e)
		{
			// The FOCUS_NO variant returns its own Yes code so callers can tell which kind of
			// dialog the answer came from.
			result = (type == MESSAGE_DIALOG_SHOW_TYPE.MDST_YESNO_FOCUS_NO) ? MESSAGE_DIALOG_RESULT.MDR_YES_FOCUS_NO : MESSAGE_DIALOG_RESULT.RESULT_YES;
			Close();
		}

		//ダイアログの結果
		public MESSAGE_DIALOG_RESULT NormalMessageResult
		{
			get { return result; }
		}


		protected override CreateParams CreateParams
		{
			get
			{
				var param = base.CreateParams;
				if (!m_validCloseButton)
				{
					// Extra class-style bits are added only when the close button is not allowed.
					param.ClassStyle |= 0x200 | 0x80000;
				}
				return param;
			}
		}

		private void NormalMessage_Shown(object sender, EventArgs e)
		{
			resizeElement(dpi);
			// Form.Opacity treats values above 1.0 as fully opaque.
			Opacity = 100;
		}

		private void resizeElement(float Dpi)
		{
			int height = (int)(dialogMessage.GetHeight() * Dpi);
			int oldHeight = this.elementHost1.Height;
			this.elementHost1.Height = height;
			// The form grows or shrinks by the same amount as the host. For example, if the host
			// goes from 250 to 180 px, the form gets 70 px shorter.
			this.Height -= oldHeight - this.elementHost1.Height;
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
			}

			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NormalMessage));
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.dialogMessage = new DialogMessageWPF();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonNG = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// elementHost1
			// 
			this.elementHost1.Location = new System.Drawing.Point(0, 0);
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Size = new System.Drawing.Size(651, 250);
			this.elementHost1.TabIndex = 3;
			this.elementHost1.TabStop = false;
			this.elementHost1.Text = "elementHost1";
			this.elementHost1.Child = this.dialogMessage;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonOK.AutoSize = true;
			this.buttonOK.ForeColor = System.Drawing.Color.Black;
			this.buttonOK.Location = new System.Drawing.Point(487, 213);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Padding = new System.Windows.Forms.Padding(7, 0, 7, 0);
			this.buttonOK.Size = new System.Drawing.Size(61, 24);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "はい";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.ButtonOKClick);
			// 
			// buttonNG
			// 
			this.buttonNG.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonNG.AutoSize = true;
			this.buttonNG.ForeColor = System.Drawing.Color.Black;
			this.buttonNG.Location = new System.Drawing.Point(556, 213);
			this.buttonNG.Name = "buttonNG";
			this.buttonNG.Padding = new System.Windows.Forms.Padding(7, 0, 7, 0);
			this.buttonNG.Size = new System.Drawing.Size(61, 24);
			this.buttonNG.TabIndex = 2;
			this.buttonNG.Text = "いいえ";
			this.buttonNG.UseVisualStyleBackColor = true;
			this.buttonNG.Click += new System.EventHandler(this.ButtonNGClick);
			// 
			// NormalMessage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(651, 250);
			this.Controls.Add(this.buttonNG);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.elementHost1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "NormalMessage";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.NormalMessage_Load);
			this.Shown += new System.EventHandler(this.NormalMessage_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Integration.ElementHost elementHost1;
		private DialogMessageWPF dialogMessage;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonNG;
	}
}
