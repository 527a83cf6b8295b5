namespace RemoteplayUI.page
{
	using System;

	/// <summary>
	/// 接続中画面のイベント引数クラス
	/// </summary>
	public class ConnectingWpfEventArgs : EventArgs
	{

		/// <summary>
		/// 結果
		/// </summary>
		public CONNECTING_WPF_EVENT result;
	}
}
