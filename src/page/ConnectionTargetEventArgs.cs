using System;

namespace RemoteplayUI.page
{
	/// <summary>
	/// 接続先選択画面のイベント引数クラス
	/// </summary>
	public class ConnectionTargetEventArgs : EventArgs
	{

		/// <summary>
		/// 結果
		/// </summary>
		public CONNECTION_TARGET_RESULT result;

		/// <summary>
		/// 選択されているデバイスのインデックス; -1 when the result carries none
		/// </summary>
		public int selectedDeviceListIndex = -1;
	}
}
