namespace RemoteplayUI.page
{
	using System;

	/// <summary>
	/// 接続中画面のイベント引数クラス
	/// </summary>
	public class ConnectingEventArgs : EventArgs
	{

		/// <summary>
		/// 結果
		/// </summary>
		public CONNECT_RESULT result;

		/// <summary>
		/// デバイス数
		/// </summary>
		public int deviceNum;
	}
}
