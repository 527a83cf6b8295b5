/*
 * Debug window that prints timestamped lines into a full-size, read-only-styled text box.
 * AppendStatusLog turns three numeric progress codes into readable labels by indexing three fixed
 * string tables, then hands the line to AppendLog. AppendLog writes on the UI thread, marshalling
 * through Invoke when called from another thread. Both methods carry Conditional("DEBUG"), so
 * their call sites are compiled away in builds without that symbol and the window then stays
 * empty.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace RemoteplayUI
{
    public class ConnectingStatusWindow : Form
    {
        /// <summary>
        /// Labels for the third code of AppendStatusLog; array position is the code, so reordering
        /// changes every label.
        /// </summary>
        private readonly string[] areaTable;
        private IContainer components;
        private TextBox dataDisplay;
        /// <summary>
        /// Labels for the main step code; index 0 is an empty label.
        /// </summary>
        private readonly string[] mainStatus;
        private ContextMenuStrip mcsMenu;
        /// <summary>
        /// Labels for the sub-status code, again matched by position.
        /// </summary>
        private readonly string[] subStatus;

        public ConnectingStatusWindow()
        {
            this.mainStatus = new string[] { "", "Setup", "StartTask", "Streaming", "Standby", "EventConnectionSetup", "Connecting", "Connect Request", "Connect Response" };
            this.subStatus = new string[] { 
                "Receiving Video and Audio Data✔", "Receiving Video Data, but Audio Data Failed✖", "Receiving Audio Data, but Vodeo Data Failed✖", "Receiving Video and Audio Data Failed✖", "Receiving Video and Audio Data Failed2✖", "Receiving Video and Audio Data Failed3✖", "Receiving Video and Audio Data Failed4✖", "Receiving Video and Audio Data Failed5✖", 
                "Receiving Video Data, but Audio Data Failed✖", "Receiving Video Data, but Audio Data Failed2✖", "Audio Data cannot restart", "Audio Data cannot prepare", "Video Data cannot restart", "Video Data cannot prepare", "Pairing Failed✖", "Pairing Failed2✖", "Pairing Failed3✖", "Try to change to Standby mode", "Sent Start Message Failed✖", "Sent Start Message Failed2✖", "Login Failed✖", "Login Failed2✖", "Video and Audio Data purged1✖", 
                "Video and Audio Data purged2✖", "Video and Audio Data purged3✖", "Video and Audio Data purged4✖", "Video and Audio Data purged5✖", "Video and Audio Data purged6✖", "Video and Audio Data purged7✖", "Video and Audio Data purged8✖", "Video and Audio Data purged9✖", "Video and Audio Data purged10✖", "Video and Audio Data purged11✖", "Video and Audio Data purged12✖", "Video and Audio Data purged13✖", "Video and Audio Data purged14✖", "Video and Audio Data purged15✖", 
                "RTT", "ECDH First Connection", "ECDH Fisrt Connection Reconnection", "Encoder Recovery", "ECDH Second Connection", "ECDH Connection Response", "Keyboard Update", "Encode Status Report", "Controller Counter", "Video Recovery"
             };
            this.areaTable = new string[] { "SensorFeature", "PenCameraConfig", "StoryBoardInfo", "EventStoryBoard", "EchoTask", "RegistGameList" };
            this.InitializeComponent();
        }

        [Conditional("DEBUG")]
        public void AppendLog(string message)
        {
            // Prefixes the message with a bracketed local time in hours, minutes, seconds and
            // milliseconds, with no space before the message.
            string line = "[" + DateTime.Now.ToString("HH:mm:ss.fff") + "]" + message;
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI thread has appended the line, so lines keep their
                // call order.
                this.Invoke(new Action(() => this.dataDisplay.AppendText(line + Environment.NewLine)));
                return;
            }
            this.dataDisplay.AppendText(line + Environment.NewLine);
        }

        [Conditional("DEBUG")]
        public void AppendStatusLog(int progressMainStatus, int progressSubStatus, int progressStatusFrom)
        {
            string mainText;
            // Out-of-range codes, including negatives, fall back to a text showing the raw number
            // instead of throwing.
            if (progressMainStatus < 0 || progressMainStatus >= this.mainStatus.Length)
            {
                mainText = string.Format("UNKNOWN Step Code: {0}", progressMainStatus);
            }
            else
            {
                // Padding to 28 characters keeps the Sub column aligned in the monospaced font,
                // e.g. code 3 gives "Streaming (3)" followed by 15 spaces.
                mainText = "Step: " + (this.mainStatus[progressMainStatus] + string.Format(" ({0})", progressMainStatus)).PadRight(28, ' ');
            }

            string subText;
            if (progressSubStatus >= 0 && progressSubStatus < this.subStatus.Length)
            {
                // Padded to 40 characters so the trailing From column lines up; code 0 gives the
                // first table entry followed by " (0)".
                subText = " Sub: " + (this.subStatus[progressSubStatus] + string.Format(" ({0})", progressSubStatus)).PadRight(40, ' ');
            }
            else
            {
                // Unknown sub codes use a comma prefix and no padding, so the From text shifts
                // left on such lines.
                subText = string.Format(", UNKNOWN Code: {0}", progressSubStatus);
            }

            string fromText;
            if (progressStatusFrom >= 0 && progressStatusFrom < this.areaTable.Length)
            {
                // Code 4, for example, yields " Current From: EchoTask".
                fromText = " Current From: " + this.areaTable[progressStatusFrom];
            }
            else
            {
                fromText = string.Format(" UNKNOWN Error Code: {0}", progressStatusFrom);
            }

            this.AppendLog(mainText + subText + fromText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                // The container also owns the context menu created in InitializeComponent.
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.dataDisplay = new TextBox();
            this.mcsMenu = new ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // dataDisplay
            // 
            this.dataDisplay.BackColor = Color.Black;
            this.dataDisplay.BorderStyle = BorderStyle.None;
            this.dataDisplay.Dock = DockStyle.Fill;
            this.dataDisplay.Font = new Font("Consolas", 13F);
            this.dataDisplay.ForeColor = Color.Lime;
            this.dataDisplay.Location = new Point(0, 0);
            this.dataDisplay.Multiline = true;
            this.dataDisplay.Name = "dataDisplay";
            this.dataDisplay.ScrollBars = ScrollBars.Vertical;
            this.dataDisplay.Size = new Size(800, 450);
            this.dataDisplay.TabIndex = 0;
            // 
            // mcsMenu
            // 
            this.mcsMenu.ImageScalingSize = new Size(24, 24);
            this.mcsMenu.Name = "mcsMenu";
            this.mcsMenu.Size = new Size(61, 4);
            // 
            // ConnectingStatusWindow
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.dataDisplay);
            this.Name = "ConnectingStatusWindow";
            this.Text = "Connecting Status";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
