/*
 * A Windows Forms host for the connection target screen that embeds the WPF ConnectionTargetWPF
 * through an ElementHost and turns its events and native replies into ConnectionTargetEvent
 * results. SetConnectionTargetType records the mode and, in connect mode, asks the native PC
 * message module for the registered device count; the reply comes back as a window message handled
 * by LocalWndProc, which stores it in registeredDeviceCount. CheckDeviceList then branches on that
 * stored count: a hint dialog for none, a direct query for one, and a device list dialog for
 * several. UpdateVideoSettingValue sends resolution, frame rate and bitrate from SettingValue,
 * choosing the PPR or non-PPR set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using RemoteplayUI;
using System.Runtime.InteropServices;

namespace RemoteplayUI.page
{
	/// <summary>
	/// 接続先選択画面
	/// </summary>
	public class ConnectionTarget : UserControl
	{
		/// <summary>
		/// イベントデリゲートを生成
		/// </summary>
		public event ConnectionTargetEventHandler ConnectionTargetEvent;

		/// <summary>
		/// MostRecentlyUsedデバイスのインデックス
		/// </summary>
		private int registeredDeviceCount = (int)DEVICE_LIST_INDEX.DEVICE_LIST_INDEX_INVALID;

		/// <summary>
		/// ウィンドウハンドル
		/// </summary>
		private Control windowHandle;
		
		/// <summary>
	    /// 接続プロセス開始の時のタイプ
	    /// </summary>
		private CONNECTION_TARGET_TYPE connectionTargetType = CONNECTION_TARGET_TYPE.CONNECTION_TARGET_TYPE_CONNECT;
	    
	    /// <summary>
	    /// PCメッセージ送受信モジュールの設定
	    /// </summary>
	    private const uint PC_MESSAGE_MDL_SET = 5;

		/// <summary>
		/// 静止画復号処理能力[解像度]のデフォルト値
		/// </summary>
		private const int DEFAULT_RESOLUTION = 0;

		/// <summary>
		/// 設定値
		/// </summary>
		private SettingValue settingValue;
		
		/// <summary>
		/// WPFアプリケーション
		/// </summary>
		private System.Windows.Forms.Integration.ElementHost ehost;
		
		/// <summary>
		/// 接続先選択WPF
		/// </summary>
		private page.ConnectionTargetWPF connectionTargetWpf;

		/// <summary>
		/// Stays null unless designer code assigns it; Dispose checks for that before disposing it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ConnectionTarget()
		{
			// この呼び出しはデザイナ用です。
			InitializeComponent();
			
			Graphics gra = this.CreateGraphics();
			float dpiX = gra.DpiX;
			float dpiY = gra.DpiY;
			//サイズ調整用変数（いらない）
			float multiply_width = (float)ScreenSize.SCREEN_WIDTH / dpiX;
			float multiply_height = (float)ScreenSize.SCREEN_HEIGHT / dpiY;
			//Form Resolution Adjust
			float resolutionAdjust = ((dpiX / (float)ScreenSize.STANDARD_RESOLUTION));
			gra.Dispose();
			
			// Initialize value
			settingValue = new SettingValue();

			// The WPF child is created in InitializeComponent, so these subscriptions must come
			// after that call or they would dereference a null field.
			connectionTargetWpf.ConnectionTargetWpfEvent += new ConnectionTargetWpfEventHandler(ConnectionTarget_ConnectionTargetWpfEvent);
			connectionTargetWpf.SelectTarget.SelectTargetWpfEvent += new SelectTargetWpfEventHandler(SelectTarget_SelectTargetWpfEvent);
			
		}
		
		/// <summary>
		/// 接続画面を設定する
		/// </summary>
		/// <param name="type">接続プロセス開始の時のタイプ
		/// <list type="bullet">
		/// <item><description>CONNECTION_TARGET_TYPE_REGIST → DualShock4お試し</description></item>
		/// <item><description>CONNECTION_TARGET_TYPE_CONNECT  → ゲーム画面(スタート時)</description></item>
		/// </list>
		/// </param>
		public void SetConnectionTargetType(CONNECTION_TARGET_TYPE type)
		{
			// Resetting to the invalid index first means a reply not yet received reads as
			// negative, both in CheckDeviceList and in the cancel path of the selection handler.
			registeredDeviceCount = (int)DEVICE_LIST_INDEX.DEVICE_LIST_INDEX_INVALID;

			//登録デバイス数通知要求メッセージ送信
			if (type == CONNECTION_TARGET_TYPE.CONNECTION_TARGET_TYPE_CONNECT)
			{
			    // Only connect mode asks for the device count; in register mode the count keeps
			    // the invalid value.
			    DevNum devNum = new DevNum();
			    devNum.mdl_type = (int)PC_MESSAGE_MDL_TYPE.PC_MESSAGE_MDL_TYPE_DEVICE_DISCOVERY;
			    devNum.send_id = (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_REQ_DEVICE_DISCOVERY;
			    // The request struct is copied into unmanaged memory for the native call and freed
			    // right after it returns, so the pointer is valid only during that call.
			    IntPtr devNumPtr = Marshal.AllocHGlobal(Marshal.SizeOf(devNum));
			    Marshal.StructureToPtr(devNum, devNumPtr, false);
			    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_REQ_DEVICE_NUM, devNumPtr);
			    Marshal.FreeHGlobal(devNumPtr);
			}
			
			// Stored so the selection handler can later tell register mode from connect mode when
			// it builds its result.
			connectionTargetType = type;
		}
		
		/// <summary>
		/// WndProcをオーバーライド
		/// </summary>
		/// <param name="m">起こったことを知らせるMessageオブジェクト</param>
		public void LocalWndProc(ref Message m)
		{
			// Only the device discovery callback is handled; every other message falls through and
			// is ignored.
			switch (m.Msg)
			{
			//登録デバイス数通知コールバック
			case (int)PC_MESSAGE_MODULE_CALLBACK_MESSAGE_ID.PC_MESSAGE_MODULE_CALLBACK_MESSAGE_ID_DEVICE_DISCOVERY:
				switch (m.WParam.ToInt32())
				{
				case (int)PC_MESSAGE_RESULT_CODE.PC_MESSAGE_RESULT_CODE_DEVICE_DISCOVERY:
						//However, if it is -1, set 0.
						int devicenum = m.LParam.ToInt32();
						// Any negative value, not only -1, is clamped, so CheckDeviceList shows
						// the no-device hint instead of a list; until this message arrives the
						// count keeps the invalid value set in SetConnectionTargetType.
						registeredDeviceCount = devicenum >= 0 ? devicenum : 0;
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
		/// 接続先選択WPF.設定用のコントロールハンドラを取得
		/// </summary>
		/// <param name="sender">親</param>
		/// <param name="e">薄い引数</param>
		void ConnectionTarget_ConnectWpfEvent(object sender, EventArgs e)
		{
			this.windowHandle = (Control)sender;
		}

		/// <summary>
		/// デバイスリストの数を確認する
		/// </summary>
		public void CheckDeviceList()
		{
			// イベントオブジェクトを生成
			ConnectionTargetEventArgs _event = new ConnectionTargetEventArgs();

			// Zero or negative covers both no registered device and a count never received. The
			// hint dialog decides the result, OK keeps waiting and anything else cancels, and the
			// event is raised here before the early return.
			if (registeredDeviceCount <= 0)
			{
				//登録デバイスがない場合はヒントを表示
				HintDialog hintDialog = new HintDialog(HintDialog.HINT_TYPE.PRIMARY_DEVICE_NOT_FOUND);
				hintDialog.ShowDialog();

				if (hintDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					// リモートプレイ続行
					_event.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_WAIT;
				}
				else
				{
					//リモートプレイキャンセル
					_event.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_CANCEL;
				}
				ConnectionTargetEvent(this, _event);
				hintDialog.Dispose();
				return;
			}

			if (registeredDeviceCount == 1)
			{
			    //登録デバイスが1台の場合、選択デバイス情報の取得要求送信
			    SelectedDevice selectedDevice;
			    // Buffer for the native side to fill with the selected device; it is read back
			    // with PtrToStructure and freed in finally even if the native call throws.
			    IntPtr selectedDevicePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SelectedDevice)));

			    try
			    {
			        // device_index carries the stored count, which is 1 in this branch.
			        SelectedDeviceRequest selectedDeviceStruct = new SelectedDeviceRequest
			        {
			            device_handle = IntPtr.Zero,
			            device_index = registeredDeviceCount,
			            selected_device = selectedDevicePtr
			        };
			        RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_GET_SELECTED_DEVICE, selectedDeviceStruct);
			        selectedDevice = (SelectedDevice)Marshal.PtrToStructure(selectedDevicePtr, typeof(SelectedDevice));
			    }
			    finally
			    {
			        Marshal.FreeHGlobal(selectedDevicePtr);
			    }

				// A registered device reports OK_NO_DATA with no index; otherwise OK carries the
				// device list index, matching the choices made in the multiple device branch.
				if (selectedDevice.is_registered)
				{
					_event.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_OK_NO_DATA;
				}
				else
				{
					_event.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_OK;
					_event.selectedDeviceListIndex = (int)selectedDevice.device_list_index;
				}
			}
			else
			{
				//登録デバイスが複数の場合、デバイスリストを表示
				DeviceList deviceList;
				// The device list dialog is rebuilt and shown again for as long as it closes with
				// Retry, with the WPF dimmer shown behind it during each pass.
				do
				{
					deviceList = new DeviceList(registeredDeviceCount, RpUIres.A11U0014, RpUIres.A11U0007);
					this.connectionTargetWpf.SetBackgroundDimmerVisibility(true);
					deviceList.ShowDialog();
					deviceList.Dispose();
					
					connectionTargetWpf.SetBackgroundDimmerVisibility(false);
				} while (deviceList.DialogResult == System.Windows.Forms.DialogResult.Retry);

				// Cancel and OK set a result; any other dialog result leaves result at its default
				// value and the event below still fires.
				if (deviceList.DialogResult == System.Windows.Forms.DialogResult.Cancel)
				{
					//キャンセル
					_event.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_CANCEL;
				}
				else if(deviceList.DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					// With registered data, the chosen index is sent to the native side as a host
					// number request and the event carries no index; without it, the index is
					// returned in selectedDeviceListIndex.
					if (deviceList.IsRegisteredDeviceData == true)
					{
						//決定(データ存在)
						_event.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_OK_NO_DATA;
						//ホストリスト番号通知要求
						RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_HOST_NUM, deviceList.SelectedIndex);
					}
					else
					{
						//決定(データなし)
						_event.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_OK;
						_event.selectedDeviceListIndex = deviceList.SelectedIndex;
					}
				}
			}
			
			// Reached from the single and multiple device branches; the zero-count branch raised
			// its own event and returned.
			ConnectionTargetEvent(this, _event);
		}

		/// <summary>
		/// ビデオ設定値を更新する。
		/// </summary>
		public void UpdateVideoSettingValue()
		{
			// チェック PPRであるか
	    	IntPtr isPprPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
	    	RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_GET_PPR, isPprPtr);
	    	int isPpr = Marshal.PtrToStructure<int>(isPprPtr);
	    	Marshal.FreeCoTaskMem(isPprPtr);
	    	// isPHR is true when the native PPR flag equals its false value; the non-PPR setting
	    	// values are then used, otherwise the PPR ones.
	    	bool isPHR = isPpr == (int)BELRAVEL_PPR_VALUE.BELRAVEL_PPR_VALUE_FALSE;
			
			//解像度
			switch ((isPHR) ? settingValue.ResolutionValue : settingValue.PprResolutionValue)
			{
				// A stored resolution index matching none of these four cases sends no resolution
				// message.
				case (int)ResolutionSettingIndex.RESOLUTION_SETTING_360:
					RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_RESOLUTION, (int)VIDEO_RESOLUTION_TYPE.VIDEO_RESOLUTION_TYPE_360P);
					break;
				case (int)ResolutionSettingIndex.RESOLUTION_SETTING_540:
					RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_RESOLUTION, (int)VIDEO_RESOLUTION_TYPE.VIDEO_RESOLUTION_TYPE_540P);
					break;
				case (int)ResolutionSettingIndex.RESOLUTION_SETTING_720:
					RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_RESOLUTION, (int)VIDEO_RESOLUTION_TYPE.VIDEO_RESOLUTION_TYPE_720P);
					break;
				case (int)ResolutionSettingIndex.RESOLUTION_SETTING_1080:
					RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_RESOLUTION, (int)VIDEO_RESOLUTION_TYPE.VIDEO_RESOLUTION_TYPE_1080P);
					break;
			}

			//fps
			int fps = (isPHR) ? settingValue.FpsValue : (int)RESOLUTION_PARAMETER_MODE_FPS.RESOLUTION_PARAMETER_MODE_FPS_60FPS;
			// In PPR mode the frame rate is fixed at 60 and the user setting is ignored; a value
			// matching none of the cases sends no frame rate message.
			switch (fps)
			{
				case (int)RESOLUTION_PARAMETER_MODE_FPS.RESOLUTION_PARAMETER_MODE_FPS_30FPS:
					RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_FPS, (int)RESOLUTION_PARAMETER_MODE_FPS.RESOLUTION_PARAMETER_MODE_FPS_30FPS);
					break;
				
				case (int)RESOLUTION_PARAMETER_MODE_FPS.RESOLUTION_PARAMETER_MODE_FPS_60FPS:
					RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_FPS, (int)RESOLUTION_PARAMETER_MODE_FPS.RESOLUTION_PARAMETER_MODE_FPS_60FPS);
					break;
				
				case (int)RESOLUTION_PARAMETER_MODE_FPS.RESOLUTION_PARAMETER_MODE_FPS_120FPS:
					RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_FPS, (int)RESOLUTION_PARAMETER_MODE_FPS.RESOLUTION_PARAMETER_MODE_FPS_120FPS);
					break;
				default:
					break;
			}
			
			// 設定中のビットレート
			int bandwidth = (isPHR) ? settingValue.BandWidthValue : settingValue.PprBandWidthValue;
			// Unlike resolution and frame rate, the bitrate is sent on every call without being
			// matched against known values.
			RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_BITRATE, bandwidth);
		}

		/// <summary>
		/// 選択WPFから変更が飛んだら入ります。
		/// </summary>
		/// <param name="sender">親</param>
		/// <param name="e">SelectTargetWpfEventArgsオブジェクト</param>
		private void SelectTarget_SelectTargetWpfEvent(object sender, SelectTargetWpfEventArgs e)
		{
			// OK and CANCEL from the WPF selection become ConnectionTargetEvent results; any other
			// value raises nothing.
			switch (e.result)
			{
				case SELECT_TARGET_WPF_EVENT.SELECT_TARGET_WPF_EVENT_OK:
					ConnectionTargetEventArgs okResult = new ConnectionTargetEventArgs();
					//OKの応答
					okResult.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_OK;
					// In register mode an OK first clears the host registry on the native side and
					// reports WAIT instead of OK.
					if (connectionTargetType == CONNECTION_TARGET_TYPE.CONNECTION_TARGET_TYPE_REGIST)
					{
						//ホストリスト管理台帳クリア要求メッセージ送信
						RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_CLEAR_HOST_REGISTRY, 0);
						
						okResult.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_WAIT;
					}
					ConnectionTargetEvent(sender, okResult);
					break;

				case SELECT_TARGET_WPF_EVENT.SELECT_TARGET_WPF_EVENT_CANCEL:
					// イベントオブジェクトを生成
					ConnectionTargetEventArgs result = new ConnectionTargetEventArgs();
					NormalMessage normalMessage = new NormalMessage(RpUIres.A11U0005, RpUIres.A11U0011, MESSAGE_DIALOG_SHOW_TYPE.MESSAGE_DIALOG_SHOW_TYPE_CLOSED, 0, true);
					normalMessage.ShowDialog();
					normalMessage.Dispose();

					// When the confirmation dialog returns OK, the method returns without raising
					// any event and the selection screen stays as it is.
					if (normalMessage.NormalMessageResult == MESSAGE_DIALOG_RESULT.RESULT_OK)
					{
						return;
					}
					
					// Register mode clears the host registry and reports WAIT, as the OK path
					// does; connect mode reports RESET instead.
					if (connectionTargetType == CONNECTION_TARGET_TYPE.CONNECTION_TARGET_TYPE_REGIST)
					{
						//ホストリスト台帳クリア要求メッセージ送信
		    			RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_PC_MESSAGE, (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_CLEAR_HOST_REGISTRY, 0);
						
						result.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_WAIT;
					}
					else
					{
						// A negative count shows the wait dialog before the reset is reported.
						if (registeredDeviceCount < 0)
						{
							WaitDialog waitDialog = new WaitDialog();
							waitDialog.ShowDialog();
							waitDialog.Dispose();
						}

						//キャンセルの応答
						result.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_RESET;
					}
					
					ConnectionTargetEvent(sender, result);
					break;
				
				default:
					break;
					
			}
		}

		/// <summary>
		/// 接続先選択WPFからのイベント
		/// </summary>
		/// <param name="sender">親</param>
		/// <param name="e">ConnectionTargetWpfEventArgsオブジェクト</param>
		private void ConnectionTarget_ConnectionTargetWpfEvent(object sender, ConnectionTargetWpfEventArgs e)
		{
			// Only the BACK result is forwarded, and it is reported as CANCEL; other WPF results
			// raise nothing.
			if (e.result == CONNECTION_TARGET_WPF_EVENT.CONNECTION_TARGET_WPF_EVENT_BACK)
			{
				ConnectionTargetEventArgs cancelResult = new ConnectionTargetEventArgs();
				cancelResult.result = CONNECTION_TARGET_RESULT.CONNECTION_TARGET_RESULT_CANCEL;
				ConnectionTargetEvent(sender, cancelResult);
			}
		}
				
		/// <summary>
		/// デストラクタ
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on explicit disposal, not from a finalizer; the
			// base class then releases the control and its child ElementHost.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.ehost = new ElementHost();
			this.connectionTargetWpf = new page.ConnectionTargetWPF();
			this.SuspendLayout();
			// 
			// ehost
			// 
			this.ehost.Location = new System.Drawing.Point(0, 0);
			this.ehost.Margin = new System.Windows.Forms.Padding(7);
			this.ehost.Name = "ehost";
			this.ehost.Size = new System.Drawing.Size(210, 211);
			this.ehost.TabIndex = 0;
			this.ehost.TabStop = false;
			this.ehost.Text = "elementHost1";
			this.ehost.Child = this.connectionTargetWpf;
				// 
				// ConnectionTarget
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
				this.BackColor = System.Drawing.Color.White;
				this.Controls.Add(this.ehost);
				this.Name = "ConnectionTarget";
				this.Size = new System.Drawing.Size(210, 211);
				this.ResumeLayout(false);
			
		}
		#endregion
	}
	
	
}
