using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace RemoteplayUI
{
    /// <summary>
    /// A window that shows the sign-in service's pages (NpInfo.AuthUrl, NpInfo.SignOutUrl) in
    /// WebView2. SignIn shows the sign-in page modally until the service sends the browser to
    /// RedirectUri with an authorization code (AuthCode, Result 0) or the window is closed
    /// (Result -1). SignOut opens the sign-out page without showing the window;
    /// ProccessingSignInOut waits, off the UI thread, until that page has loaded (Result 0) or
    /// failed (-1).
    /// </summary>
    public class SignInOutWebView : Form
    {
        /// <summary>Where the service sends the code; the navigation is caught, never loaded.</summary>
        private const string RedirectUri = "https://remoteplayui.invalid/signin";

        private WebView2 webView = new WebView2();
        private ManualResetEvent finished = new ManualResetEvent(false);
        private NpInfo npInfo = new NpInfo();
        private bool signingOut;

        public int Result { get; private set; } = -1;

        public string AuthCode { get; private set; }

        public SignInOutWebView()
        {
            webView.Dock = DockStyle.Fill;
            webView.CreationProperties = new CoreWebView2CreationProperties
            {
                UserDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RemoteplayUI"),
            };
            Controls.Add(webView);
            ClientSize = new System.Drawing.Size(480, 640);
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>False when WebView2 cannot start (no runtime, no user data folder).</summary>
        public async Task<bool> WaitInitialize()
        {
            try
            {
                await webView.EnsureCoreWebView2Async();
                webView.CoreWebView2.NavigationStarting += WebView_NavigationStarting;
                webView.CoreWebView2.NavigationCompleted += WebView_NavigationCompleted;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Returns when the window has closed, with Result and AuthCode set.</summary>
        public void SignIn(string clientId)
        {
            webView.CoreWebView2.Navigate(npInfo.AuthUrl + "response_type=code&client_id=" + Uri.EscapeDataString(clientId)
                + "&redirect_uri=" + Uri.EscapeDataString(RedirectUri));
            ShowDialog();
        }

        public void SignOut(string clientId)
        {
            signingOut = true;
            webView.CoreWebView2.Navigate(npInfo.SignOutUrl + "client_id=" + Uri.EscapeDataString(clientId));
        }

        public int ProccessingSignInOut()
        {
            finished.WaitOne();
            return Result;
        }

        private void WebView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            if (!e.Uri.StartsWith(RedirectUri, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            e.Cancel = true;
            foreach (string pair in new Uri(e.Uri).Query.TrimStart('?').Split('&'))
            {
                if (pair.StartsWith("code="))
                {
                    AuthCode = Uri.UnescapeDataString(pair.Substring("code=".Length));
                    Result = 0;
                }
            }
            Close();
        }

        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (signingOut)
            {
                Result = e.IsSuccess ? 0 : -1;
                finished.Set();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            finished.Set();
            base.OnFormClosed(e);
        }
    }
}
