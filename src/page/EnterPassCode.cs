/*
 * Hosts the WPF passcode guide in a WinForms page, collects four digits and hands the finished
 * code to the native remote-play layer. Digits arrive through InputPassCodeKeyEnter, either called
 * directly or from LocalWndProc when a WM_REMOTEPLAY_NOTIFY message carries WM_KEYDOWN as its
 * wParam. After the fourth digit, isPassCodeComplete is set, and the next three-second timer tick
 * copies the buffer to unmanaged memory and submits it. The native side answers with another
 * notify message, which makes the page retry with an error prompt, report success, or show the
 * error dialog. StartPassCode resets the state and starts the timer, and every outcome leaves
 * through EnterPassCodeEvent.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Drawing;

namespace RemoteplayUI.page
{
	public class EnterPassCode : UserControl
	{
		public event EnterPassCodeEventHandler EnterPassCodeEvent;

		const int WM_REMOTEPLAY_NOTIFY = 1095;
		const uint WM_KEYDOWN = 256u;
		const int PASSCODE_NG = 0;
		/// <summary>
		/// Holds the entered digits in order; passcode_num is both the count stored and the next
		/// write index, from 0 to 4.
		/// </summary>
		private int[] passcode_buf = new int[4];
		private int passcode_num = 0;
		/// <summary>
		/// Set when the page restarts after a rejected code, so that the first new digit swaps the
		/// error text back to the normal prompt.
		/// </summary>
		private bool isPassCodeError = false;
		/// <summary>
		/// Set after the fourth digit and cleared by the timer once the code is submitted, so a
		/// partial code is never sent.
		/// </summary>
		private bool isPassCodeComplete = false;
		private System.Windows.Forms.Timer timer1;
		private float fontScale;

#pragma warning disable 0649
		/// <summary>
		/// ウィンドウメッセージの格納使用構造体
		/// </summary>
		private struct MSGST
		{
			/// <summary>
			/// ハンドル
			/// </summary>
			public uint hwnd;

			/// <summary>
			/// メッセージID
			/// </summary>
			public uint message;

			/// <summary>
			/// wパラメータ
			/// </summary>
			public System.Int16 wParam;

			/// <summary>
			/// lパラメータ
			/// </summary>
			public System.Int16 lParam;

			/// <summary>
			/// 時間
			/// </summary>
			public int time;

			/// <summary>
			/// ポイントのxパラメータ
			/// </summary>
			public int pt_x;

			/// <summary>
			/// ポイントのyパラメータ
			/// </summary>
			public int pt_y;

			/// <summary>
			/// プライベートデータ
			/// </summary>
			public System.Int16 lPrivate;

			/// <summary>
			/// プライベートデータ
			/// </summary>
			public System.Int16 lPrivate2;

			/// <summary>
			/// 画面キーボードに使用
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public int[] lData;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public int value1;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public int value2;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public int value3;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public short value4;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public byte value5;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public byte value6;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public System.Int16 value7;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public System.Int16 value8;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public System.Int16 value9;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public System.Int16 value10;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public System.Int16 value11;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public System.Int16 value12;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public System.Int16 value13;

			/// <summary>
			/// 予備(メッセージ依存)
			/// </summary>
			public System.Int16 value14;
		} // MSGST

#pragma warning restore 0649

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int SendMessage(System.IntPtr hwnd, int wMsg, IntPtr wParam, ref MSGST lParam);

		private RichTextBox textBox1;
		private ElementHost elementHost1;
		private EnterPassCodeWPF wpfPasscodeGuide1;
		private IContainer components;

		public EnterPassCode()
		{
			//
			// これは Windows フォーム デザイナーのサポートに必要です。
			//
			InitializeComponent();

			// 拡大(100%)アップキャスト係数
			Graphics g = CreateGraphics();
			float dpiX = g.DpiX;
			float dpiY = g.DpiY;
			float xScale = 96.0f / dpiX;
			float yScale = 96.0f / dpiY;
			// Ratio of the screen DPI to 96; for example, 144 dpi gives 1.5.
			this.fontScale = dpiX / 96.0f;
			g.Dispose();

			wpfPasscodeGuide1.EnterPassCodeWpfEvent += OnEnterPassCodeWpfEvent;

			// タイマー設定
			this.timer1 = new System.Windows.Forms.Timer();
			// A finished code waits for the next tick, so it is submitted up to three seconds
			// after the fourth digit.
			this.timer1.Interval = 3000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (isPassCodeComplete)
			{
				// Four ints are copied into CoTaskMem for the native call, and the memory is freed
				// as soon as the call returns.
				IntPtr passcodePtr = Marshal.AllocCoTaskMem((System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)) * 4));
				Marshal.Copy(passcode_buf, 0, passcodePtr, 4);
				RemotePlayCtlMethods.inputpassPtr(passcodePtr);
				Marshal.FreeCoTaskMem(passcodePtr);
				// Cleared so later ticks do not resubmit the same code; the timer itself keeps
				// running.
				isPassCodeComplete = false;
			}
		}
		public void StartPassCode(bool isError)
		{
			// 拡大(100%)アップキャスト係数
			Graphics g = CreateGraphics();
			float dpiX = g.DpiX;
			float dpiY = g.DpiY;
			float xScale = 96.0f / dpiX;
			float yScale = 96.0f / dpiY;
			this.fontScale = dpiX / 96.0f;
			g.Dispose();

			Font m_menufont = SystemInformation.MenuFont;

			{
				// Clears the count and hides all four asterisks; earlier digits stay in the buffer
				// but will be overwritten.
				this.passcode_num = 0;
				this.isPassCodeError = isError;
				this.isPassCodeComplete = false;
				wpfPasscodeGuide1.updatePasscodeImageVisibility(passcode_num);
				if (isError)
				{
					wpfPasscodeGuide1.SetPassCodeDescription(RpUIres.ResourceManager.GetString("RPUI_PASSCODE_ERR", RpUIres.Culture));
				}
				else
				{
					// Reads an int switch from the native registry module; 0 selects the one-sided
					// PIN message and any other value selects the normal one.
					System.IntPtr switchValuePtr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.Int32)));
					RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_REGISTRY, NativeDefine.DISP_STR_IDENTIFY_SWITCH, switchValuePtr);
					int result = (int)System.Runtime.InteropServices.Marshal.PtrToStructure(switchValuePtr, typeof(System.Int32));
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem(switchValuePtr);
					var description = result == 0 ? RpUIres.ResourceManager.GetString("RPUI_SEARCHTARGET_PIN_CODE_MESSAGE_ONESIDE", RpUIres.Culture) : RpUIres.ResourceManager.GetString("RPUI_SEARCHTARGET_PIN_CODE_MESSAGE", RpUIres.Culture);
					wpfPasscodeGuide1.SetPassCodeDescription(description);
				}
			}
			timer1.Start();
		}

		private void NotifyUserCancel()
		{
			// Stopping the timer first keeps a pending code from being submitted after the cancel.
			this.timer1.Stop();
			EnterPassCodeEventArgs returnEvent = new EnterPassCodeEventArgs();
			returnEvent.result = ENTER_PASSCODE_RESULT.ENTER_PASSCODE_RESULT_USER_CANCEL;
			EnterPassCodeEvent(this, returnEvent);
		}

		private void OnEnterPassCodeWpfEvent(System.Object sender, EnterPassCodeWpfEventArgs e)
		{
			if (e.result == ENTER_PASSCODE_WPF_EVENT.ENTER_PASSCODE_WPF_EVENT_CANCEL)
			{
				this.timer1.Stop();
				EnterPassCodeEventArgs returnEvent = new EnterPassCodeEventArgs();
				returnEvent.result = ENTER_PASSCODE_RESULT.ENTER_PASSCODE_RESULT_USER_CANCEL;
				EnterPassCodeEvent(this, returnEvent);
			}
		}

		public void InputPassCodeKeyEnter(int keyvalue)
		{
			//数字ボタンの受付
			if ((0 <= keyvalue) && (keyvalue <= 9))
			{
				//エラー画面を消す
				if (isPassCodeError)
				{
					this.isPassCodeError = false;

					string Description;
					System.IntPtr switchValuePtr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.Int32)));
					RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_REGISTRY, NativeDefine.DISP_STR_IDENTIFY_SWITCH, switchValuePtr);
					int result = (int)System.Runtime.InteropServices.Marshal.PtrToStructure(switchValuePtr, typeof(System.Int32));
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem(switchValuePtr);
					Description = result == 0 ? RpUIres.ResourceManager.GetString("RPUI_SEARCHTARGET_PIN_CODE_MESSAGE_ONESIDE", RpUIres.Culture) : RpUIres.ResourceManager.GetString("RPUI_SEARCHTARGET_PIN_CODE_MESSAGE", RpUIres.Culture);

					wpfPasscodeGuide1.SetPassCodeDescription(Description);
				}

				//ボタンを押す処理
				if (passcode_num <= 3)
				{
					this.passcode_buf[passcode_num] = keyvalue;
					passcode_num = passcode_num + 1;
					wpfPasscodeGuide1.updatePasscodeImageVisibility(passcode_num);
					//入力が完了していた場合
					if (passcode_num > 3)
					{
						isPassCodeComplete = true;
						return;
					}
				}
			}
			//キャンセルの受付
			if (keyvalue < 0)
			{
				// userCancel
				NotifyUserCancel();
			}
		}

		public void SetFocus()
		{
			// Focus goes to the 1x1 read-only text box, so the page holds keyboard focus without
			// showing an input field.
			ActiveControl = this.textBox1;
		}

		/// <summary>
		/// The owner's window procedure must forward messages here. Only WM_REMOTEPLAY_NOTIFY is
		/// handled, and it is dispatched on wParam.
		/// </summary>
		public void LocalWndProc(ref System.Windows.Forms.Message m)
		{
			switch (m.Msg)
			{
				case WM_REMOTEPLAY_NOTIFY:
					switch ((uint)m.WParam.ToInt32())
					{
						// wParam 0 stops the timer and shows the error dialog, plus the passcode
						// hint if the user chooses the suggestion, before reporting an error.
						case 0:
							this.timer1.Stop();
							ErrorDialog errorDialog = new ErrorDialog();
							errorDialog.ShowDialog(this);
							if (errorDialog.ErrorDialogResult == ERROR_DIALOG_RESULT.RESULT_SUGGEST)
							{
								HintDialog hintDialog = new HintDialog(HintDialog.HINT_TYPE.HINT_TYPE_PASSCODE);
								hintDialog.ShowDialog(this);
								hintDialog.Dispose();
							}
							EnterPassCodeEventArgs errorEvent = new EnterPassCodeEventArgs();
							errorEvent.result = ENTER_PASSCODE_RESULT.ENTER_PASSCODE_RESULT_ERROR;
							EnterPassCodeEvent(this, errorEvent);
							errorDialog.Dispose();
							break;
						case 1:
							// With wParam 1, an lParam equal to PASSCODE_NG restarts entry with
							// the error prompt; any other value reports success.
							if (m.LParam.ToInt32() == PASSCODE_NG)
							{
								StartPassCode(true);
							}
							else
							{
								this.timer1.Stop();
								EnterPassCodeEventArgs returnEvent = new EnterPassCodeEventArgs();
								returnEvent.result = ENTER_PASSCODE_RESULT.ENTER_PASSCODE_RESULT_SUCCESS;
								EnterPassCodeEvent(this, returnEvent);
							}
							break;
						// For this wParam, lParam carries the key value.
						case WM_KEYDOWN:
							InputPassCodeKeyEnter(m.LParam.ToInt32());
							break;
					}
					break;
			}
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// The timer is created in the constructor outside components, so it is disposed
				// here on its own.
				this.timer1.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.RichTextBox();
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.wpfPasscodeGuide1 = new RemoteplayUI.page.EnterPassCodeWPF();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.BackColor = System.Drawing.Color.Black;
			this.textBox1.ForeColor = System.Drawing.Color.Transparent;
			this.textBox1.Location = new System.Drawing.Point(0, 0);
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ShortcutsEnabled = false;
			this.textBox1.Size = new System.Drawing.Size(1, 1);
			this.textBox1.TabIndex = 0;
			this.textBox1.TabStop = false;
			this.textBox1.Text = "";
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			// 
			// elementHost1
			// 
			this.elementHost1.Location = new System.Drawing.Point(0, 0);
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Size = new System.Drawing.Size(210, 211);
			this.elementHost1.TabIndex = 1;
			this.elementHost1.TabStop = false;
			this.elementHost1.Text = "elementHost1";
			this.elementHost1.Child = this.wpfPasscodeGuide1;
			// 
			// EnterPassCode
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.elementHost1);
			this.Name = "EnterPassCode";
			this.Size = new System.Drawing.Size(210, 211);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

	}

	public class EnterPassCodeEventArgs : EventArgs
	{
		public ENTER_PASSCODE_RESULT result;
	}
}
