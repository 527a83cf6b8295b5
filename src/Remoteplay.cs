/*
 * Windows Forms window that starts and stops a remote play session through
 * RemotePlayCtlMethods.unmanagedPtr, keeps its settings under a current-user registry key, and
 * shows session events and traffic statistics. Clicks on SessionBt or disconnect send the saved
 * settings through apply_settings, then a start or stop command. The native side reports back
 * through window messages 129 and 135, which WndProc turns into log lines, labels and state
 * changes. A login_status field, state, carries the session through init, connecting, connected
 * and disconnecting, and the session buttons and message handlers check it before acting. While
 * streaming, a 500 ms timer shows elapsed time and sends a periodic command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RemoteplayUI
{
	public class Remoteplay : Form
	{
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern int GetClassName(IntPtr hWnd, StringBuilder s, int nMaxCount);

		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		public static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

		/// <summary>
		/// Sets the defaults before InitializeComponent, then opens or creates the registry subkey
		/// that Load and the change handlers read and write. The UI culture is forced to en-US; if
		/// that fails, the error is only shown in a message box and construction still completes.
		/// </summary>
		public Remoteplay()
		{
			this.title_text = Ui.formChangeTitle;
			this.bitrate_setting_default = 10000;
			this.mic_setting_default = 1;
			// With skip_native true, Load does not call initPtr or create subform, and
			// app_win32_event sends no exit command. subform then stays null, so WndProc reaches
			// it only through the null-conditional operator.
			this.skip_native = true;
			this.InitializeComponent();
			this.cs = Registry.CurrentUser.CreateSubKey(Ui.bgcolor);
			// A new form starts in login_session_init, so the first click on SessionBt or
			// disconnect starts a session.
			this.state = Remoteplay.login_status.login_session_init;
			this.debug_start = false;
			try
			{
				CultureInfo cultureInfo = new CultureInfo("en-US");
				Thread.CurrentThread.CurrentUICulture = cultureInfo;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Runs on the Load event wired at the end of InitializeComponent. It resets label texts,
		/// reads the saved settings back into the controls, and creates the elapsed-time timer
		/// without starting it; WndProc starts it when streaming begins.
		/// </summary>
		private void Remoteplay_Load(object sender, EventArgs e)
		{
			this.window_title.Text = Ui.window_title;
			this.session.Text = Ui.login_status_8;
			this.bitrate_lb.Text = Ui.login_status_7;
			this.mode.Text = Ui.login_status_3;
			this.time_lb.Text = Ui.latency;
			this.lowquality_lb.Text = Ui.login_status_12;
			this.sent_lb.Text = Ui.sent_title;
			this.received_lb.Text = Ui.received_title;
			this.SessionBt.Text = Ui.session_create;
			this.name_version_lb.Text = Ui.login_status_13;
			this.frame_rate_lb.Text = Ui.login_status_3;
			this.encode_time_lb.Text = Ui.login_status_8;
			this.debug.Text = Ui.debug;
			this.add_bitrate_lb.Text = Ui.login_status_6;
			this.plc_changed.Text = Ui.plc_initialize;
			this.srt_changed.Text = Ui.srt_initialize;
			this.clr_log_bt.Text = Ui.log_clear;
			this.idle_btn.Text = Ui.stop;
			this.fn_bt.Text = Ui.bitrate_change;
			this.fn_btn.Text = Ui.execution;
			this.disconnect.Text = Ui.start_connect;
			StringBuilder stringBuilder = new StringBuilder(128);
			// Reading base.Handle creates the window handle if it does not exist yet, and initPtr
			// receives that handle when native calls are enabled.
			IntPtr handle = base.Handle;
			Remoteplay.GetClassName(handle, stringBuilder, stringBuilder.Capacity);
			if (!this.skip_native)
			{
				RemotePlayCtlMethods.initPtr(handle, "");
				this.subform = new Form2();
				this.subform.Form2Event += new Form2EventHandler(this.form2_sendevent);
			}
			string sessionNo;
			int modeIndex;
			int bitrate;
			int selectedIndex;
			int addBitrate;
			int plcEnabled;
			int srtEnabled;
			try
			{
				// GetValue without a default returns null for a missing value, and unboxing null
				// to int throws NullReferenceException. The session values are stored together, so
				// if one of them is missing, all fall back to the defaults below together; the
				// values stored on their own have their own default.
				sessionNo = (string)this.cs.GetValue(Ui.RKsession, "");
				modeIndex = (int)this.cs.GetValue(Ui.RKmodeIndex);
				bitrate = (int)this.cs.GetValue(Ui.RKbitrate);
				selectedIndex = (int)this.cs.GetValue(Ui.RKmicIndex);
				// This value is the one add_bitrate_TextBox_TextChanged stores. It defaults to
				// mic_setting_default (1) when the registry value is absent.
				addBitrate = (int)this.cs.GetValue(Ui.RKdisconnect, this.mic_setting_default);
				// The checkbox handlers write these flags as DWORDs; a missing value reads as 0.
				plcEnabled = (int)this.cs.GetValue(Ui.RKplc_enabled, 0);
				srtEnabled = (int)this.cs.GetValue(Ui.RKadd_bitrate_enabled, 0);
			}
			catch (NullReferenceException)
			{
				sessionNo = "";
				modeIndex = 0;
				bitrate = this.bitrate_setting_default;
				selectedIndex = 0;
				addBitrate = this.mic_setting_default;
				plcEnabled = 0;
				srtEnabled = 0;
			}
			this.sessionNo_Tb.Text = sessionNo;
			// SelectedIndex accepts only -1 up to the item count minus one, so the stored index
			// must be -1 to 2 here and -1 to 1 for add_bitrate_comboBox; anything else throws
			// ArgumentOutOfRangeException.
			this.mode_comboBox.SelectedIndex = modeIndex;
			this.birate_TextBox.Text = bitrate.ToString();
			this.add_bitrate_comboBox.SelectedIndex = selectedIndex;
			// Setting the text here fires add_bitrate_TextBox_TextChanged, which writes the value
			// straight back to the registry.
			this.add_bitrate_TextBox.Text = addBitrate.ToString();
			// Any nonzero stored value counts as checked. Turning a box on here also fires its
			// CheckedChanged handler, which rewrites the flag.
			this.plc_changed.Checked = ((uint)plcEnabled > 0U);
			this.srt_changed.Checked = ((uint)srtEnabled > 0U);
			this.timer1 = new System.Windows.Forms.Timer();
			// With a 500 ms interval, each whole second of elapsed time is seen about twice.
			// timer_count therefore relies on record_start to act only once per mark.
			this.timer1.Interval = 500;
			this.timer1.Tick += new EventHandler(this.timer_count);
			this.record_start = false;
			Application.ApplicationExit += new EventHandler(this.app_win32_event);
		}

		/// <summary>
		/// Sends the exit command when native calls are enabled. The handler then removes itself so
		/// the command is not sent again from this subscription.
		/// </summary>
		private void app_win32_event(object sender, EventArgs e)
		{
			if (!this.skip_native)
			{
				RemotePlayCtlMethods.unmanagedPtr(0, 7, 0);
			}
			Application.ApplicationExit -= new EventHandler(this.app_win32_event);
		}

		private void form2_sendevent(object sender, Form2EventArgs e)
		{
		}

		/// <summary>
		/// Works as a start/stop toggle driven by state. In init it clears the counters, saves the
		/// fields, applies the settings and sends command 2 with the session text. While connecting
		/// or connected it ends any debug run and sends command 6. In login_disconnecting a click
		/// does nothing until WndProc returns the state to init.
		/// </summary>
		private void SessionBt_Click(object sender, EventArgs e)
		{
			if (this.state == Remoteplay.login_status.login_session_init)
			{
				this.sent_value = 0UL;
				this.received_value = 0UL;
				this.received_value_lb.Text = this.received_value.ToString(Ui.viewport);
				this.sent_value_lb.Text = this.sent_value.ToString(Ui.viewport);
				this.lowqualityLb.Text = Ui.value_reset;
				this.frame_rate.Text = Ui.value_reset;
				this.encode_time.Text = Ui.value_reset;
				this.cs.SetValue(Ui.RKsession, this.sessionNo_Tb.Text);
				this.cs.SetValue(Ui.RKmodeIndex, this.mode_comboBox.SelectedIndex);
				// A bitrate that fails to parse, such as "abc" or an empty box, is saved as the
				// default 10000, and the text box is left unchanged.
				int bitrate = this.bitrate_setting_default;
				try
				{
					bitrate = int.Parse(this.birate_TextBox.Text);
				}
				catch
				{
					bitrate = this.bitrate_setting_default;
				}
				this.cs.SetValue(Ui.RKbitrate, bitrate);
				this.cs.SetValue(Ui.RKmicIndex, this.add_bitrate_comboBox.SelectedIndex);
				// apply_settings parses the bitrate text again with the same fallback, so the
				// saved value and the value sent agree.
				this.apply_settings();
				// The session text is copied into unmanaged memory as null-terminated UTF-16. The
				// finally block frees it even if the call throws, so the native side can use the
				// buffer only during the call.
				IntPtr intPtr = Marshal.StringToHGlobalUni(this.sessionNo_Tb.Text);
				try
				{
					RemotePlayCtlMethods.unmanagedPtr(0, 2, intPtr);
				}
				finally
				{
					Marshal.FreeHGlobal(intPtr);
				}
				// The state moves to connecting without waiting for a reply. Event 9 later sets
				// connected, and event 0 or 10 resets it to init.
				this.state = Remoteplay.login_status.login_connecting;
				this.status_title.Text = Ui.token_create1;
				this.SessionBt.Text = Ui.token_create;
				return;
			}
			if (this.state == Remoteplay.login_status.login_connecting || this.state == Remoteplay.login_status.login_connected)
			{
				// A running debug session is stopped with command 60 before the stop command.
				// WndProc and disconnect_Click use the same order.
				if (this.debug_start)
				{
					RemotePlayCtlMethods.unmanagedPtr(0, 60, 0);
					this.debug_start = false;
					this.debug.Text = Ui.debug;
				}
				this.status_title.Text = Ui.terminate;
				this.SessionBt.ForeColor = Color.FromKnownColor(KnownColor.BlueViolet);
				RemotePlayCtlMethods.unmanagedPtr(0, 6, 0);
				// The state stays disconnecting until event 0 or 10 arrives; WndProc then restores
				// the button texts and colors.
				this.state = Remoteplay.login_status.login_disconnecting;
			}
		}

		/// <summary>
		/// Toggles a debug run, which is allowed only while connected. A click during a run sends
		/// 60 to stop it. A click with no run needs at least one of srt_changed or plc_changed
		/// checked, then sends 54 with a DETECT_SETTING block.
		/// </summary>
		private void debug_Click(object sender, EventArgs e)
		{
			if (this.state != Remoteplay.login_status.login_connected)
			{
				MessageBox.Show(Ui.login_status_2, Ui.yes_start, MessageBoxButtons.OK);
				return;
			}
			if (this.debug_start)
			{
				RemotePlayCtlMethods.unmanagedPtr(0, 60, 0);
				this.debug_start = false;
				this.debug.Text = Ui.debug;
				return;
			}
			bool srt = this.srt_changed.Checked;
			bool plc = this.plc_changed.Checked;
			if (!srt && !plc)
			{
				MessageBox.Show(Ui.login_status_1, Ui.yes_start, MessageBoxButtons.OK);
				return;
			}
			int addBitrate;
			try
			{
				// A non-numeric value is replaced by 1 and written back to the box. That write
				// fires the TextChanged handler, which saves it.
				addBitrate = int.Parse(this.add_bitrate_TextBox.Text.ToString());
			}
			catch
			{
				addBitrate = this.mic_setting_default;
				this.add_bitrate_TextBox.Text = addBitrate.ToString();
			}
			RemoteplayUI.DETECT_SETTING structure = default(RemoteplayUI.DETECT_SETTING);
			structure.add_bitrate_value = addBitrate;
			structure.plc = plc;
			structure.srt = srt;
			// The block is sized by the struct's marshalled layout, and fDeleteOld is false
			// because the memory is freshly allocated. It is freed right after the call, so the
			// native side can read it only during the call.
			IntPtr intPtr = Marshal.AllocHGlobal(Marshal.SizeOf<RemoteplayUI.DETECT_SETTING>(structure));
			Marshal.StructureToPtr<RemoteplayUI.DETECT_SETTING>(structure, intPtr, false);
			RemotePlayCtlMethods.unmanagedPtr(0, 54, intPtr);
			Marshal.FreeHGlobal(intPtr);
			this.debug_start = true;
			this.debug.Text = Ui.token_create;
		}

		/// <summary>
		/// Sends three settings as separate commands, each value in the third argument. Command 3
		/// gets the mode in reverse order: index 0 sends 2 and index 2 sends 0. Command 5 gets the
		/// add_bitrate_comboBox index, and command 4 gets the parsed bitrate. With no selection
		/// (index -1), commands 3 and 5 are skipped, while command 4 is still sent.
		/// </summary>
		private void apply_settings()
		{
			switch (this.mode_comboBox.SelectedIndex)
			{
			case 0:
				RemotePlayCtlMethods.unmanagedPtr(0, 3, 2);
				break;
			case 1:
				RemotePlayCtlMethods.unmanagedPtr(0, 3, 1);
				break;
			case 2:
				RemotePlayCtlMethods.unmanagedPtr(0, 3, 0);
				break;
			}
			int selectedIndex = this.add_bitrate_comboBox.SelectedIndex;
			if (selectedIndex == 0)
			{
				RemotePlayCtlMethods.unmanagedPtr(0, 5, 0);
			}
			else if (selectedIndex == 1)
			{
				RemotePlayCtlMethods.unmanagedPtr(0, 5, 1);
			}
			int bitrate = this.bitrate_setting_default;
			try
			{
				bitrate = int.Parse(this.birate_TextBox.Text);
			}
			catch
			{
				bitrate = this.bitrate_setting_default;
			}
			RemotePlayCtlMethods.unmanagedPtr(0, 4, bitrate);
		}

		/// <summary>
		/// Message 129 carries an event code in WParam and sometimes a value in LParam. Message 135
		/// carries a statistic selector in WParam and its value in LParam. Every message, handled
		/// or not, still reaches base.WndProc at the end.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 129)
			{
				uint eventCode = (uint)((int)m.WParam);
				switch (eventCode)
				{
				// Events 0 and 10 share one path: the timer stops and the state returns to init.
				// From connecting or connected, it shows the error dialog and ends any debug run.
				// From disconnecting, it resets the buttons directly.
				case 0U:
				case 10U:
					this.add_log((eventCode == 0U) ? Ui.log_session_error : Ui.log_stream_end);
					this.timer1?.Stop();
					this.subform?.Hide();
					// This branch sets state to login_session_init, so the disconnecting branch
					// below cannot also run for the same message.
					if (this.state == Remoteplay.login_status.login_connecting || this.state == Remoteplay.login_status.login_connected)
					{
						this.state = Remoteplay.login_status.login_session_init;
						this.show_error_dialog();
						if (this.debug_start)
						{
							RemotePlayCtlMethods.unmanagedPtr(0, 60, 0);
							this.debug_start = false;
							this.debug.Text = Ui.debug;
						}
					}
					if (this.state == Remoteplay.login_status.login_disconnecting)
					{
						this.state = Remoteplay.login_status.login_session_init;
						this.status_title.Text = Ui.disconnect;
						this.SessionBt.Text = Ui.session_create;
						this.SessionBt.ForeColor = Color.FromKnownColor(KnownColor.InactiveCaption);
						this.disconnect.Text = Ui.start_connect;
						this.disconnect.ForeColor = Color.FromKnownColor(KnownColor.InactiveCaption);
					}
					break;
				case 1U:
					this.add_log(Ui.log_online);
					this.status_title.Text = Ui.ONLINE;
					break;
				case 2U:
					this.add_log(Ui.log_internet_offline);
					this.status_title.Text = Ui.INTERNET_OFFLINE;
					break;
				case 3U:
					this.add_log(Ui.log_login_timeout);
					this.status_title.Text = Ui.LOGIN_TIMEOUT;
					break;
				case 4U:
					this.add_log(Ui.log_control_comlost);
					this.status_title.Text = Ui.CONTROL_COMLOST;
					break;
				case 5U:
					this.add_log(Ui.log_stream_connpossible);
					this.status_title.Text = Ui.STREAM_CONNPOSSIBLE;
					break;
				case 6U:
					this.add_log(Ui.log_stream_connpossible1);
					this.status_title.Text = Ui.STREAM_CONNPOSSIBLE1;
					this.status_changed(false);
					break;
				case 7U:
					if ((int)m.LParam == 0)
					{
						this.status_changed(true);
					}
					break;
				case 8U:
					this.add_log(Ui.log_login);
					this.status_title.Text = Ui.LOGIN;
					break;
				case 9U:
				{
					// frameWidth and frameHeight are this form's border and caption overhead. For
					// example, a 150x200 window with a 134x161 client area gives 16 and 39, which
					// are added to each mode's base size.
					Size size = base.Size;
					Size clientSize = base.ClientRectangle.Size;
					int frameWidth = size.Width - clientSize.Width;
					int frameHeight = size.Height - clientSize.Height;
					// Each mode index picks a base client size for subform. Any index other than 0
					// or 1, including -1, uses the third size.
					if (this.mode_comboBox.SelectedIndex == 0)
					{
						this.subform?.Size = new Size(130 + frameWidth, 49 + frameHeight);
					}
					else if (this.mode_comboBox.SelectedIndex == 1)
					{
						this.subform?.Size = new Size(131 + frameWidth, 132 + frameHeight);
					}
					else
					{
						this.subform?.Size = new Size(133 + frameWidth, 134 + frameHeight);
					}
					this.subform?.ShowProhibit(false);
					this.subform?.ShowLowQualityIcon(false);
					this.subform?.Show();
					this.add_log(Ui.log_stream_start);
					this.status_title.Text = Ui.STREAMING;
					// timer_count measures elapsed time from this value, which is reset each time
					// streaming starts.
					this.Startdatetime = DateTime.Now;
					this.timer1.Start();
					// Event 9 is the only place that sets login_connected, which debug_Click
					// requires.
					this.state = Remoteplay.login_status.login_connected;
					break;
				}
				case 11U:
					this.add_log(Ui.category + m.LParam.ToString() + Ui.RKcategory);
					this.lowqualityLb.Text = m.LParam.ToString();
					// LParam 0 or below shows the low-quality icon; for example, 3 hides it and 0
					// shows it.
					if ((int)m.LParam <= 0)
					{
						this.subform?.ShowLowQualityIcon(true);
					}
					else
					{
						this.subform?.ShowLowQualityIcon(false);
					}
					break;
				case 12U:
					this.add_log(Ui.category1 + m.LParam.ToString() + Ui.RKcategory);
					if ((int)m.LParam == 0)
					{
						this.subform?.ShowProhibit(false);
					}
					else
					{
						this.subform?.ShowProhibit(true);
					}
					break;
				}
			}
			// Selectors 30 and 31 add to the running sent and received totals. Selectors 32 and 33
			// replace the frame rate and encode time labels. Other selectors are ignored.
			if (m.Msg == 135)
			{
				switch ((int)m.WParam - 30)
				{
				case 0:
					// The total is a ulong, so it can grow past 32 bits. Only SessionBt_Click
					// clears it, when it starts a session.
					this.sent_value += (uint)((int)m.LParam);
					this.sent_value_lb.Text = this.sent_value.ToString(Ui.viewport);
					break;
				case 1:
					this.received_value += (uint)((int)m.LParam);
					this.received_value_lb.Text = this.received_value.ToString(Ui.viewport);
					break;
				case 2:
					this.frame_rate.Text = m.LParam.ToString();
					break;
				case 3:
					this.encode_time.Text = m.LParam.ToString();
					break;
				}
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Shows ErrorDialog modally. If it reports ERROR_DIALOG_RESULT_RESETED, the controls stay
		/// as they are; otherwise the status and both buttons return to their disconnected text and
		/// color.
		/// </summary>
		private void show_error_dialog()
		{
			ErrorDialog errorDialog = new ErrorDialog();
			errorDialog.ShowDialog(this);
			if (errorDialog.ErrorDialogResult == ERROR_DIALOG_RESULT.ERROR_DIALOG_RESULT_RESETED)
			{
				return;
			}
			this.status_title.Text = Ui.disconnect;
			this.SessionBt.Text = Ui.session_create;
			this.SessionBt.ForeColor = Color.FromKnownColor(KnownColor.InactiveCaption);
			this.disconnect.Text = Ui.start_connect;
			this.disconnect.ForeColor = Color.FromKnownColor(KnownColor.InactiveCaption);
		}

		private void add_log(string inputText)
		{
			// Each entry starts with the current local time. Entries accumulate until clr_bt_Click
			// clears the list.
			this.appInfoListBox.Items.Add(Ui.infomation + DateTime.Now.ToString() + Ui.log_success + inputText);
		}

		private void clr_bt_Click(object sender, EventArgs e)
		{
			this.appInfoListBox.Items.Clear();
		}

		/// <summary>
		/// Updates the elapsed-time label. While this process owns the foreground window, it sends
		/// command 65 once at each 0 and 30 second mark of the elapsed minute. For example, ticks
		/// at 1:30.2 and 1:30.7 send only once, and the latch is cleared again by 1:31.
		/// </summary>
		private void timer_count(object sender, EventArgs e)
		{
			TimeSpan timeSpan = DateTime.Now - this.Startdatetime;
			this.time_count.Text = Ui.infomation + timeSpan.ToString(Ui.time) + Ui.RKcategory;
			if (timeSpan.Seconds != 0 && timeSpan.Seconds != 30)
			{
				this.record_start = false;
			}
			int foregroundProcessId;
			Remoteplay.GetWindowThreadProcessId(Remoteplay.GetForegroundWindow(), out foregroundProcessId);
			// The foreground window's process is matched by name, not id, so another process with
			// the same name also counts.
			if (Process.GetProcessById(foregroundProcessId).ProcessName == Process.GetCurrentProcess().ProcessName && !this.record_start)
			{
				if (timeSpan.Seconds == 0 || timeSpan.Seconds == 30)
				{
					this.record_start = true;
					RemotePlayCtlMethods.unmanagedPtr(0, 65, 0);
				}
			}
		}

		/// <summary>
		/// Passes a zeroed CONTROLLER_INFO to command 64 for the native side to fill. It reads the
		/// struct back from the same block before freeing it, then shows appVerLow and appVerHigh.
		/// </summary>
		private void showMessage_bt_Click(object sender, EventArgs e)
		{
			RemoteplayUI.CONTROLLER_INFO controller_INFO = default(RemoteplayUI.CONTROLLER_INFO);
			IntPtr intPtr = Marshal.AllocHGlobal(Marshal.SizeOf<RemoteplayUI.CONTROLLER_INFO>(controller_INFO));
			Marshal.StructureToPtr<RemoteplayUI.CONTROLLER_INFO>(controller_INFO, intPtr, false);
			RemotePlayCtlMethods.unmanagedPtr(0, 64, intPtr);
			controller_INFO = Marshal.PtrToStructure<RemoteplayUI.CONTROLLER_INFO>(intPtr);
			Marshal.FreeHGlobal(intPtr);
			MessageBox.Show(this.title_text + Environment.NewLine + Ui.info_version + controller_INFO.appVerLow.ToString() + Ui.info_name + controller_INFO.appVerHigh.ToString() + Ui.RKcategory, Ui.category3, MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		private void fn_btn_Click(object sender, EventArgs e)
		{
			RemotePlayCtlMethods.unmanagedPtr(0, 67, 0);
		}

		private void fn_bt_Click(object sender, EventArgs e)
		{
			RemotePlayCtlMethods.unmanagedPtr(0, 117, 0);
		}

		private void idle_btn_Click(object sender, EventArgs e)
		{
			RemotePlayCtlMethods.unmanagedPtr(0, 136, 0);
		}

		/// <summary>
		/// Saves the checkbox as a DWORD (true becomes 1) on each change so Load can restore it;
		/// the srt handler does the same under its own key.
		/// </summary>
		private void plc_changed_changed(object sender, EventArgs e)
		{
			this.cs.SetValue(Ui.RKplc_enabled, this.plc_changed.Checked, RegistryValueKind.DWord);
		}

		private void srt_changed_changed(object sender, EventArgs e)
		{
			this.cs.SetValue(Ui.RKadd_bitrate_enabled, this.srt_changed.Checked, RegistryValueKind.DWord);
		}

		/// <summary>
		/// Saves the box on every edit. Text that doesn't parse, including an empty box, is
		/// replaced by "1"; that write fires this handler again, which parses 1 and stores it.
		/// </summary>
		private void add_bitrate_TextBox_TextChanged(object sender, EventArgs e)
		{
			int addBitrate;
			try
			{
				addBitrate = int.Parse(this.add_bitrate_TextBox.Text.ToString());
			}
			catch
			{
				addBitrate = this.mic_setting_default;
				this.add_bitrate_TextBox.Text = addBitrate.ToString();
			}
			this.cs.SetValue(Ui.RKdisconnect, addBitrate);
		}

		/// <summary>
		/// A second start/stop path. In init it asks command 31 for a 32-bit value, then saves and
		/// applies the settings as SessionBt_Click does. It sends command 15 only when that value
		/// is nonzero, and it neither sends command 2 nor resets the counters. The stop path
		/// matches SessionBt_Click but also recolors this button.
		/// </summary>
		private void disconnect_Click(object sender, EventArgs e)
		{
			if (this.state == Remoteplay.login_status.login_session_init)
			{
				// The native call writes an int into this block, and the value is read before the
				// block is freed.
				IntPtr intPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
				RemotePlayCtlMethods.unmanagedPtr(0, 31, intPtr);
				int num = Marshal.ReadInt32(intPtr);
				Marshal.FreeCoTaskMem(intPtr);
				this.cs.SetValue(Ui.RKsession, this.sessionNo_Tb.Text);
				this.cs.SetValue(Ui.RKmodeIndex, this.mode_comboBox.SelectedIndex);
				int bitrate = this.bitrate_setting_default;
				try
				{
					bitrate = int.Parse(this.birate_TextBox.Text);
				}
				catch
				{
					bitrate = this.bitrate_setting_default;
				}
				this.cs.SetValue(Ui.RKbitrate, bitrate);
				this.cs.SetValue(Ui.RKmicIndex, this.add_bitrate_comboBox.SelectedIndex);
				this.apply_settings();
				if (num != 0)
				{
					RemotePlayCtlMethods.unmanagedPtr(0, 15, 0);
				}
				this.state = Remoteplay.login_status.login_connecting;
				this.status_title.Text = Ui.token_create1;
				this.SessionBt.Text = Ui.token_create;
				this.disconnect.Text = Ui.token_create;
				return;
			}
			if (this.state == Remoteplay.login_status.login_connecting || this.state == Remoteplay.login_status.login_connected)
			{
				if (this.debug_start)
				{
					RemotePlayCtlMethods.unmanagedPtr(0, 60, 0);
					this.debug_start = false;
					this.debug.Text = Ui.debug;
				}
				this.status_title.Text = Ui.terminate;
				this.SessionBt.ForeColor = Color.FromKnownColor(KnownColor.BlueViolet);
				this.disconnect.ForeColor = Color.FromKnownColor(KnownColor.BlueViolet);
				RemotePlayCtlMethods.unmanagedPtr(0, 6, 0);
				this.state = Remoteplay.login_status.login_disconnecting;
			}
		}

		private void status_changed(bool value = false)
		{
		}

		/// <summary>
		/// The designer container is released only on an explicit Dispose.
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
		/// Builds every control and wires the click, text, checkbox and Load handlers. Layout is
		/// suspended while the properties are set and resumed at the end, so it runs once.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Remoteplay));
			this.SessionBt = new Button();
			this.window_title = new Label();
			this.sessionNo_Tb = new TextBox();
			this.session = new Label();
			this.birate_TextBox = new TextBox();
			this.bitrate_lb = new Label();
			this.mode = new Label();
			this.status_title = new Label();
			this.appInfoListBox = new ListBox();
			this.log_lb = new Label();
			this.clr_log_bt = new Button();
			this.time_lb = new Label();
			this.time_count = new Label();
			this.name_version_lb = new Label();
			this.lowqualityLb = new Label();
			this.mode_comboBox = new ComboBox();
			this.add_bitrate_comboBox = new ComboBox();
			this.lowquality_lb = new Label();
			this.sent_lb = new Label();
			this.sent_value_lb = new Label();
			this.received_lb = new Label();
			this.received_value_lb = new Label();
			this.debug = new Button();
			this.menuStrip1 = new ToolStrip();
			this.showMessage_bt = new ToolStripLabel();
			this.frame_rate_lb = new Label();
			this.frame_rate = new Label();
			this.encode_time_lb = new Label();
			this.encode_time = new Label();
			this.fn_bt = new Button();
			this.fn_btn = new Button();
			this.idle_btn = new Button();
			this.add_bitrate_TextBox = new TextBox();
			this.add_bitrate_lb = new Label();
			this.plc_changed = new CheckBox();
			this.srt_changed = new CheckBox();
			this.disconnect = new Button();
			this.menuStrip1.SuspendLayout();
			base.SuspendLayout();
			this.SessionBt.Location = new Point(73, 137);
			this.SessionBt.Name = Ui.show_start1;
			this.SessionBt.Size = new Size(138, 69);
			this.SessionBt.TabIndex = 4;
			this.SessionBt.Text = Ui.show_start2;
			this.SessionBt.UseVisualStyleBackColor = true;
			this.SessionBt.Click += new EventHandler(this.SessionBt_Click);
			this.window_title.AutoSize = true;
			this.window_title.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.window_title.Location = new Point(71, 10);
			this.window_title.Name = Ui.RKprintsetting1;
			this.window_title.Size = new Size(139, 55);
			this.window_title.TabIndex = 5;
			this.window_title.Text = Ui.window_title;
			this.sessionNo_Tb.Location = new Point(73, 17);
			this.sessionNo_Tb.Name = Ui.default_rendezvous;
			this.sessionNo_Tb.Size = new Size(138, 24);
			this.sessionNo_Tb.TabIndex = 0;
			this.session.AutoSize = true;
			this.session.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.session.Location = new Point(73, 22);
			this.session.Name = Ui.input_text;
			this.session.Size = new Size(140, 55);
			this.session.TabIndex = 6;
			this.session.Text = Ui.login_status_8;
			this.birate_TextBox.Location = new Point(73, 141);
			this.birate_TextBox.Name = Ui.input_text1;
			this.birate_TextBox.Size = new Size(142, 24);
			this.birate_TextBox.TabIndex = 2;
			this.bitrate_lb.AutoSize = true;
			this.bitrate_lb.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.bitrate_lb.Location = new Point(71, 143);
			this.bitrate_lb.Name = Ui.check_setting;
			this.bitrate_lb.Size = new Size(144, 55);
			this.bitrate_lb.TabIndex = 7;
			this.bitrate_lb.Text = Ui.login_status_7;
			this.mode.AutoSize = true;
			this.mode.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.mode.Location = new Point(73, 145);
			this.mode.Name = Ui.ip_adress;
			this.mode.Size = new Size(71, 55);
			this.mode.TabIndex = 54;
			this.mode.Text = Ui.login_status_3;
			this.status_title.AutoSize = true;
			this.status_title.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.status_title.Location = new Point(146, 19);
			this.status_title.Name = Ui.delay;
			this.status_title.Size = new Size(147, 55);
			this.status_title.TabIndex = 60;
			this.status_title.Text = Ui.disconnect;
			this.appInfoListBox.FormattingEnabled = true;
			this.appInfoListBox.ItemHeight = 55;
			this.appInfoListBox.Location = new Point(148, 149);
			this.appInfoListBox.Name = Ui.configuration;
			this.appInfoListBox.Size = new Size(150, 151);
			this.appInfoListBox.TabIndex = 51;
			this.log_lb.AutoSize = true;
			this.log_lb.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.log_lb.Location = new Point(148, 152);
			this.log_lb.Name = Ui.max;
			this.log_lb.Size = new Size(118, 55);
			this.log_lb.TabIndex = 64;
			this.log_lb.Text = Ui.log;
			this.clr_log_bt.Location = new Point(153, 154);
			this.clr_log_bt.Name = Ui.latency2;
			this.clr_log_bt.Size = new Size(143, 69);
			this.clr_log_bt.TabIndex = 55;
			this.clr_log_bt.Text = Ui.log_clear1;
			this.clr_log_bt.UseVisualStyleBackColor = true;
			this.clr_log_bt.Click += new EventHandler(this.clr_bt_Click);
			this.time_lb.AutoSize = true;
			this.time_lb.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.time_lb.Location = new Point(155, 118);
			this.time_lb.Name = Ui.usage;
			this.time_lb.Size = new Size(156, 55);
			this.time_lb.TabIndex = 65;
			this.time_lb.Text = Ui.latency;
			this.time_count.AutoSize = true;
			this.time_count.Location = new Point(146, 107);
			this.time_count.Name = Ui.server;
			this.time_count.Size = new Size(88, 55);
			this.time_count.TabIndex = 66;
			this.time_count.Text = Ui.target;
			this.name_version_lb.AutoSize = true;
			this.name_version_lb.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.name_version_lb.Location = new Point(110, 10);
			this.name_version_lb.Name = Ui.ip;
			this.name_version_lb.Size = new Size(17, 55);
			this.name_version_lb.TabIndex = 67;
			this.name_version_lb.Text = Ui.login_status_13;
			this.lowqualityLb.AutoSize = true;
			this.lowqualityLb.Location = new Point(157, 19);
			this.lowqualityLb.Name = Ui.message;
			this.lowqualityLb.Size = new Size(64, 55);
			this.lowqualityLb.TabIndex = 117;
			this.lowqualityLb.Text = Ui.login_status_9;
			this.mode_comboBox.FormattingEnabled = true;
			this.mode_comboBox.Items.AddRange(new object[]
			{
				Ui.msdefault,
				Ui.bison,
				Ui.defaultconfig
			});
			this.mode_comboBox.Location = new Point(73, 108);
			this.mode_comboBox.Name = Ui.config;
			this.mode_comboBox.Size = new Size(142, 31);
			this.mode_comboBox.TabIndex = 136;
			this.mode_comboBox.Text = Ui.defaultconfig;
			this.add_bitrate_comboBox.FormattingEnabled = true;
			this.add_bitrate_comboBox.Items.AddRange(new object[]
			{
				Ui.port,
				Ui.port1
			});
			this.add_bitrate_comboBox.Location = new Point(73, 158);
			this.add_bitrate_comboBox.Name = Ui.network;
			this.add_bitrate_comboBox.Size = new Size(142, 31);
			this.add_bitrate_comboBox.TabIndex = 23;
			this.add_bitrate_comboBox.Text = Ui.port;
			this.lowquality_lb.AutoSize = true;
			this.lowquality_lb.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.lowquality_lb.Location = new Point(155, 10);
			this.lowquality_lb.Name = Ui.main;
			this.lowquality_lb.Size = new Size(19, 55);
			this.lowquality_lb.TabIndex = 24;
			this.lowquality_lb.Text = Ui.login_status_12;
			this.sent_lb.AutoSize = true;
			this.sent_lb.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.sent_lb.Location = new Point(155, 145);
			this.sent_lb.Name = Ui.sent_name;
			this.sent_lb.Size = new Size(46, 55);
			this.sent_lb.TabIndex = 31;
			this.sent_lb.Text = Ui.sent_title;
			this.sent_value_lb.AutoSize = true;
			this.sent_value_lb.Location = new Point(146, 159);
			this.sent_value_lb.Name = Ui.log1;
			this.sent_value_lb.Size = new Size(64, 55);
			this.sent_value_lb.TabIndex = 15;
			this.sent_value_lb.Text = Ui.login_status_9;
			this.received_lb.AutoSize = true;
			this.received_lb.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.received_lb.Location = new Point(155, 160);
			this.received_lb.Name = Ui.received_name;
			this.received_lb.Size = new Size(46, 55);
			this.received_lb.TabIndex = 68;
			this.received_lb.Text = Ui.received_title;
			this.received_value_lb.AutoSize = true;
			this.received_value_lb.Location = new Point(146, 161);
			this.received_value_lb.Name = Ui.content;
			this.received_value_lb.Size = new Size(64, 55);
			this.received_value_lb.TabIndex = 69;
			this.received_value_lb.Text = Ui.login_status_9;
			this.debug.Location = new Point(99, 162);
			this.debug.Name = Ui.debug_name;
			this.debug.Size = new Size(163, 69);
			this.debug.TabIndex = 57;
			this.debug.Text = Ui.debug;
			this.debug.UseVisualStyleBackColor = true;
			this.debug.Click += new EventHandler(this.debug_Click);
			this.menuStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.showMessage_bt
			});
			this.menuStrip1.Location = new Point(0, 0);
			this.menuStrip1.Name = Ui.menu_name;
			this.menuStrip1.Size = new Size(164, 25);
			this.menuStrip1.TabIndex = 70;
			this.menuStrip1.Text = Ui.menu_name;
			this.showMessage_bt.Name = Ui.show_message_name;
			this.showMessage_bt.Size = new Size(83, 68);
			this.showMessage_bt.Text = Ui.category3;
			this.showMessage_bt.Click += new EventHandler(this.showMessage_bt_Click);
			this.frame_rate_lb.AutoSize = true;
			this.frame_rate_lb.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.frame_rate_lb.Location = new Point(110, 91);
			this.frame_rate_lb.Name = Ui.ip_set;
			this.frame_rate_lb.Size = new Size(71, 55);
			this.frame_rate_lb.TabIndex = 71;
			this.frame_rate_lb.Text = Ui.login_status_3;
			this.frame_rate.AutoSize = true;
			this.frame_rate.Location = new Point(157, 107);
			this.frame_rate.Name = Ui.port2;
			this.frame_rate.Size = new Size(64, 55);
			this.frame_rate.TabIndex = 72;
			this.frame_rate.Text = Ui.login_status_9;
			this.encode_time_lb.AutoSize = true;
			this.encode_time_lb.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.encode_time_lb.Location = new Point(110, 165);
			this.encode_time_lb.Name = Ui.guidance;
			this.encode_time_lb.Size = new Size(140, 55);
			this.encode_time_lb.TabIndex = 73;
			this.encode_time_lb.Text = Ui.login_status_8;
			this.encode_time.AutoSize = true;
			this.encode_time.Location = new Point(157, 115);
			this.encode_time.Name = Ui.port3;
			this.encode_time.Size = new Size(64, 55);
			this.encode_time.TabIndex = 30;
			this.encode_time.Text = Ui.login_status_9;
			this.fn_bt.Location = new Point(166, 167);
			this.fn_bt.Name = Ui.title_text;
			this.fn_bt.Size = new Size(143, 69);
			this.fn_bt.TabIndex = 71;
			this.fn_bt.Text = Ui.bitrate_change;
			this.fn_bt.UseVisualStyleBackColor = true;
			this.fn_bt.Click += new EventHandler(this.fn_bt_Click);
			this.fn_btn.Location = new Point(168, 167);
			this.fn_btn.Name = Ui.latency1;
			this.fn_btn.Size = new Size(143, 69);
			this.fn_btn.TabIndex = 72;
			this.fn_btn.Text = Ui.execution;
			this.fn_btn.UseVisualStyleBackColor = true;
			this.fn_btn.Click += new EventHandler(this.fn_btn_Click);
			this.idle_btn.Location = new Point(153, 167);
			this.idle_btn.Name = Ui.login_status_5;
			this.idle_btn.Size = new Size(143, 69);
			this.idle_btn.TabIndex = 73;
			this.idle_btn.Text = Ui.stop;
			this.idle_btn.UseVisualStyleBackColor = true;
			this.idle_btn.Click += new EventHandler(this.idle_btn_Click);
			this.add_bitrate_TextBox.Location = new Point(169, 158);
			this.add_bitrate_TextBox.Name = Ui.str_ip;
			this.add_bitrate_TextBox.Size = new Size(85, 24);
			this.add_bitrate_TextBox.TabIndex = 10;
			this.add_bitrate_TextBox.TextChanged += new EventHandler(this.add_bitrate_TextBox_TextChanged);
			this.add_bitrate_lb.AutoSize = true;
			this.add_bitrate_lb.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.add_bitrate_lb.Location = new Point(157, 159);
			this.add_bitrate_lb.Name = Ui.file;
			this.add_bitrate_lb.Size = new Size(170, 55);
			this.add_bitrate_lb.TabIndex = 75;
			this.add_bitrate_lb.Text = Ui.login_status_6;
			this.plc_changed.AutoSize = true;
			this.plc_changed.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.plc_changed.Location = new Point(101, 36);
			this.plc_changed.Name = Ui.msdefault1;
			this.plc_changed.Size = new Size(143, 117);
			this.plc_changed.TabIndex = 76;
			this.plc_changed.Text = Ui.plc_initialize;
			this.plc_changed.UseVisualStyleBackColor = true;
			this.plc_changed.CheckedChanged += new EventHandler(this.plc_changed_changed);
			this.srt_changed.AutoSize = true;
			this.srt_changed.Font = new Font(Ui.RKprintsetting, 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.srt_changed.Location = new Point(101, 39);
			this.srt_changed.Name = Ui.srt;
			this.srt_changed.Size = new Size(43, 117);
			this.srt_changed.TabIndex = 77;
			this.srt_changed.Text = Ui.srt_initialize;
			this.srt_changed.UseVisualStyleBackColor = true;
			this.srt_changed.CheckedChanged += new EventHandler(this.srt_changed_changed);
			this.disconnect.Location = new Point(29, 167);
			this.disconnect.Name = Ui.default_rendezvous1;
			this.disconnect.Size = new Size(56, 69);
			this.disconnect.TabIndex = 30;
			this.disconnect.Text = Ui.show_start2;
			this.disconnect.UseVisualStyleBackColor = true;
			this.disconnect.Click += new EventHandler(this.disconnect_Click);
			base.AutoScaleDimensions = new SizeF(17f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Info;
			base.ClientSize = new Size(164, 171);
			base.Controls.Add(this.disconnect);
			base.Controls.Add(this.srt_changed);
			base.Controls.Add(this.plc_changed);
			base.Controls.Add(this.add_bitrate_lb);
			base.Controls.Add(this.add_bitrate_TextBox);
			base.Controls.Add(this.idle_btn);
			base.Controls.Add(this.fn_btn);
			base.Controls.Add(this.fn_bt);
			base.Controls.Add(this.encode_time);
			base.Controls.Add(this.encode_time_lb);
			base.Controls.Add(this.frame_rate);
			base.Controls.Add(this.frame_rate_lb);
			base.Controls.Add(this.menuStrip1);
			base.Controls.Add(this.debug);
			base.Controls.Add(this.received_value_lb);
			base.Controls.Add(this.received_lb);
			base.Controls.Add(this.sent_value_lb);
			base.Controls.Add(this.sent_lb);
			base.Controls.Add(this.lowquality_lb);
			base.Controls.Add(this.add_bitrate_comboBox);
			base.Controls.Add(this.mode_comboBox);
			base.Controls.Add(this.lowqualityLb);
			base.Controls.Add(this.name_version_lb);
			base.Controls.Add(this.time_count);
			base.Controls.Add(this.time_lb);
			base.Controls.Add(this.clr_log_bt);
			base.Controls.Add(this.log_lb);
			base.Controls.Add(this.appInfoListBox);
			base.Controls.Add(this.status_title);
			base.Controls.Add(this.mode);
			base.Controls.Add(this.bitrate_lb);
			base.Controls.Add(this.birate_TextBox);
			base.Controls.Add(this.session);
			base.Controls.Add(this.sessionNo_Tb);
			base.Controls.Add(this.window_title);
			base.Controls.Add(this.SessionBt);
			base.Icon = (Icon)componentResourceManager.GetObject(Ui.sample);
			base.Name = Ui.main_display;
			this.Text = Ui.formChangeTitle;
			base.Load += new EventHandler(this.Remoteplay_Load);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private string title_text;

		/// <summary>
		/// Every saved setting is read and written through this key, which the constructor opens
		/// under the current user.
		/// </summary>
		private RegistryKey cs;

		/// <summary>
		/// The 10000 fallback is used whenever birate_TextBox doesn't parse or the registry lacks
		/// the session values.
		/// </summary>
		private int bitrate_setting_default;

		/// <summary>
		/// The fallback of 1 covers the add-bitrate value when it is missing from the registry or
		/// its text doesn't parse.
		/// </summary>
		private int mic_setting_default;

		private System.Windows.Forms.Timer timer1;

		private DateTime Startdatetime;

		private ulong sent_value;

		private ulong received_value;

		private bool skip_native;

		private Form2 subform;

		private RemotePlayWindows parent;

		private Remoteplay.login_status state;

		/// <summary>
		/// True between a debug start (command 54) and its stop (command 60). Every stop path
		/// checks it, so 60 is sent only when a debug run is active.
		/// </summary>
		private bool debug_start;

		/// <summary>
		/// A latch that lets timer_count send command 65 only once per 0 or 30 second mark.
		/// </summary>
		private bool record_start;

		private IContainer components;

		private Button SessionBt;

		private Label window_title;

		private TextBox sessionNo_Tb;

		private Label session;

		private TextBox birate_TextBox;

		private Label bitrate_lb;

		private Label mode;

		private Label status_title;

		private ListBox appInfoListBox;

		private Label log_lb;

		private Button clr_log_bt;

		private Label time_lb;

		private Label time_count;

		private Label name_version_lb;

		private Label lowqualityLb;

		private ComboBox mode_comboBox;

		private ComboBox add_bitrate_comboBox;

		private Label lowquality_lb;

		private Label sent_lb;

		private Label sent_value_lb;

		private Label received_lb;

		private Label received_value_lb;

		private Button debug;

		private ToolStrip menuStrip1;

		private ToolStripLabel showMessage_bt;

		private Label frame_rate_lb;

		private Label frame_rate;

		private Label encode_time_lb;

		private Label encode_time;

		private Button fn_bt;

		private Button fn_btn;

		private Button idle_btn;

		private TextBox add_bitrate_TextBox;

		private Label add_bitrate_lb;

		private CheckBox plc_changed;

		private CheckBox srt_changed;

		private Button disconnect;

		/// <summary>
		/// Init moves to connecting after a start click, then to connected on event 9. A stop click
		/// sets disconnecting, and event 0 or 10 returns connecting, connected or disconnecting to
		/// init.
		/// </summary>
		private enum login_status : uint
		{
			login_session_init,
			login_connecting,
			login_connected,
			login_disconnecting
		}
	}
}
