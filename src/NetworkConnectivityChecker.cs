using System.Net;
using System.Runtime.InteropServices;

namespace RemoteplayUI
{
	/// <summary>
	/// ネットワーク接続がなされているかチェックする
	/// </summary>
	public static class NetworkConnectivityChecker
	{
		/// <summary>
		/// Local network using LAN.
		/// </summary>
		const int INTERNET_CONNECTION_LAN = 0x02;

		/// <summary>
		/// Local network using a local modem.
		/// </summary>
		const int INTERNET_CONNECTION_MODEM = 0x01;

		/// <summary>
		/// Local system is in offline mode.
		/// </summary>
		const int INTERNET_CONNECTION_OFFLINE = 0x20;

		/// <summary>
		/// Local system uses a proxy server to connect to the Internet.
		/// </summary>
		const int INTERNET_CONNECTION_PROXY = 0x04;

		/// <summary>
		/// Local system has installed/configured Remote Access Service (RAS).
		/// </summary>
		const int INTERNET_CONNECTION_RAS_INSTALLED = 0x10;

		/// <summary>
		/// Local system has a valid connection to the Internet, but it might or might not be currently connected.
		/// </summary>
		const int INTERNET_CONNECTION_CONFIGURED = 0x40;

		const int INTERNET_CONNECTION_MODEM_BUSY = 0x08;



		[DllImport("wininet.dll")]
		private extern static bool InternetGetConnectedState(
		out int Description, int ReservedValue);
		// This function is used to get the state of the connection of local system to Internet.
		//Description
		//[out] Address of a DWORD that receives the connection description. 
		//      The connection description may include these values:
		//INTERNET_CONNECTION_CONFIGURED 
		//              Local system has a valid connection to the Internet, but it might or might not be currently connected.
		//INTERNET_CONNECTION_LAN 
		//              Local system uses a local area network to connect to the Internet.
		//INTERNET_CONNECTION_MODEM 
		//              Local system uses a modem to connect to the Internet.
		//INTERNET_CONNECTION_MODEM_BUSY 
		//              No longer used.
		//INTERNET_CONNECTION_OFFLINE 
		//              Local system is in offline mode.
		//INTERNET_CONNECTION_PROXY 
		//              Local system uses a proxy server to connect to the Internet.
		//INTERNET_CONNECTION_RAS_INSTALLED 
		//              Local system has RAS installed.
		// ReservedValue................This parameter is reserved and must be 0.
		//Return Value[TRUE]: Connection Exists.
		//[FALSE]: Connection Doesn't exists.


		/// <summary>
		/// Checks for connectivity over the network. 
		/// </summary>
		/// <returns>
		/// Return true if connection exists, false if doesn't.
		/// </returns>
		public static bool IsConnectedInternet()
		{
			int desc = 0;

			// Check for an internet connection.
			bool internetConnState = InternetGetConnectedState(out desc, 0);

			if (!internetConnState)
				return false; // We definately arn't connected if this failed.

			// Examine the connection description to determine
			// the real connection state.
			if ((desc & INTERNET_CONNECTION_OFFLINE) != 0)
			{
				return false;
			}

			// HttpWebResponseオブジェクト
			HttpWebResponse hret = null;


			try
			{
				//要求を送信する場所
				string website = System.Environment.GetEnvironmentVariable("REMOTEPLAYUI_SIGNIN_SERVICE") ?? "http://connectivity-check.example";

				//要求オブジェクトを取得
				var WebReq = (HttpWebRequest)WebRequest.Create(website);

				//httpメソッドを指定
				WebReq.Method = "GET";

				//要求の制限時間を指定
				WebReq.Timeout = 1000;

				//サーバーからの応答を受け取るための受信オブジェクト
				hret = (HttpWebResponse)WebReq.GetResponse();
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				// The response is closed so its connection goes back to the pool; leaving it open
				// can exhaust the per-host connection limit.
				if (hret != null)
				{
					hret.Close();
				}
			}
		}


	}
}
