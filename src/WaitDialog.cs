namespace RemoteplayUI
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shown modally while a page waits for the device count from the engine. The main window
    /// closes it when the count arrives.
    /// </summary>
    public class WaitDialog : Form
    {
        public WaitDialog()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(240, 40);
            ProgressBar progressBar = new ProgressBar();
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.Dock = DockStyle.Fill;
            this.Controls.Add(progressBar);
        }
    }
}
