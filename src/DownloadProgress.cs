namespace RemoteplayUI
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Downloads the update from the address the engine gives, checks it against its SHA-256 and
    /// starts it. DialogResult is OK when the installer was started, Abort when the download or
    /// the check failed.
    /// </summary>
    public class DownloadProgress : Form
    {
        public string DownloadUrl { get; set; }

        public string Sha256Str { get; set; }

        private readonly ProgressBar progressBar = new ProgressBar();

        private readonly WebClient webClient = new WebClient();

        private string filePath;

        private SynchronizationContext threadContext;

        public DownloadProgress()
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 40);
            this.progressBar.Dock = DockStyle.Fill;
            this.Controls.Add(this.progressBar);
            this.webClient.DownloadProgressChanged += (sender, e) => this.progressBar.Value = e.ProgressPercentage;
            this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.DownloadFileCompleted);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Uri uri = new Uri(this.DownloadUrl);
            this.filePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(uri.LocalPath));
            // The client and its request report, and go on, through the context of the thread they run
            // on. The thread's own context is not always bound to this thread (under Mono it is one for the
            // process, bound to the thread that made the first control), so while the download runs this
            // thread's context hands all of it to this dialog's window.
            this.threadContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new DialogContext(this));
            this.webClient.DownloadFileAsync(uri, this.filePath);
        }

        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            SynchronizationContext.SetSynchronizationContext(this.threadContext);
            if (e.Error == null && IsSha256Of(this.filePath, this.Sha256Str))
            {
                Process.Start(this.filePath);
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                File.Delete(this.filePath);
                this.DialogResult = DialogResult.Abort;
            }
        }

        private static bool IsSha256Of(string path, string sha256)
        {
            using (SHA256 sha = SHA256.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                string hash = BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", "");
                return string.Equals(hash, sha256, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>Hands each callback of the download to the dialog's own thread, in order.</summary>
        private sealed class DialogContext : SynchronizationContext
        {
            private readonly Control dialog;

            public DialogContext(Control dialog)
            {
                this.dialog = dialog;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                this.dialog.BeginInvoke(d, state);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.webClient.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
