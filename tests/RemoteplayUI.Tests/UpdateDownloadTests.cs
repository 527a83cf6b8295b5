/*
 * Serves a four-byte file from a local HTTP listener and runs the update download dialog against
 * it with a SHA-256 that does not match those bytes. The dialog runs on its own STA thread and
 * must close with Abort within 20 s. The downloaded file must then be gone from the temp folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RemoteplayUI.Tests
{
    public class UpdateDownloadTests
    {
        [Fact]
        public void AnUpdateWhoseSha256DoesNotMatchIsRefusedAndDeleted()
        {
            // Port 0 lets the system pick a free port, which is then released for the HttpListener
            // to bind.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/update-setup.bin";
            using (HttpListener server = new HttpListener())
            {
                server.Prefixes.Add("http://127.0.0.1:" + port + "/");
                server.Start();
                Thread serve = new Thread(() =>
                {
                    // Serves one request only; serve.Join waits for this thread to end.
                    HttpListenerContext context = server.GetContext();
                    byte[] body = new byte[] { 1, 2, 3, 4 };
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                serve.Start();
                // As in the program: the host makes its window on its own thread, the UI runs on another.
                new Control().Dispose();
                DialogResult result = DialogResult.None;
                Thread ui = new Thread(() =>
                {
                    using (DownloadProgress download = new DownloadProgress { DownloadUrl = url, Sha256Str = new string('0', 64) })
                    {
                        result = download.ShowDialog();
                    }
                }) { IsBackground = true };
                // The dialog runs in a single-threaded apartment, as Windows Forms needs.
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Assert.True(ui.Join(20000), "the dialog never learnt that the download ended");
                Assert.Equal(DialogResult.Abort, result);
                serve.Join();
            }
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "update-setup.bin")));
        }
    }
}
