/*
 * Shows a modal close-confirmation form: a hosted WPF panel with a message and a standby checkbox,
 * plus Shutdown and Standby buttons below it. The constructor scales the button font and lays out
 * the buttons right to left from the DPI ratio, fills the panel, and keeps the form at hiding
 * opacity. When the form is shown, AdjustWindowSize fits the host and form height to the measured
 * WPF content and makes the form visible. After the dialog closes, callers read
 * NeedConsoleStandby, which only the Standby button sets.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace RemoteplayUI
{
    public class CloseDialog : Form
    {
        private IContainer components;
        private Button buttonClose;
        private Button buttonStandby;
        /// <summary>
        /// Horizontal DPI divided by 96, so 1.0 at 96 DPI and 1.5 at 144 DPI; used for the font,
        /// the button gaps and the WPF heights.
        /// </summary>
        private float dpiRatio;
        /// <summary>
        /// Stays false unless the Standby button records the checkbox state.
        /// </summary>
        private bool needConsoleStandby;
        private CloseDialogWPF wpf;
        private ElementHost wpfHost;

        public CloseDialog(bool enableConsoleInRestMode)
        {
            InitializeComponent();
            Graphics graphics = CreateGraphics();
            var dpiX = graphics.DpiX;
            this.dpiRatio = dpiX / 96f;
            graphics.Dispose();
            Font font = new Font("Microsoft Sans Serif", 12f);
            // Pixel-unit font at 12 times the ratio, e.g. 18 px at 144 DPI.
            Font scaledFont = new Font(font.Name, 12f * this.dpiRatio, font.Style, GraphicsUnit.Pixel);
            LocaleChecker.AdjustFontAndLayoutForWindowsForm(this);
            Text = RpUIres.learn_more_svg_title_close;
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = Color.FromArgb(48, 48, 48);
            ClientSize = new System.Drawing.Size(wpfHost.Width, ClientSize.Height);
            wpf.Init(enableConsoleInRestMode);
            Update();
            buttonClose.ForeColor = Color.FromArgb(0, 0, 0);
            buttonClose.BackColor = Color.FromArgb(48, 48, 48);
            buttonClose.Font = scaledFont;
            buttonClose.Text = RpUIres.dialog_button_shutdown;
            // AutoSize is set after Font and Text, so the widths read below fit the localized
            // label.
            buttonClose.AutoSize = true;
            // Right-aligns the Shutdown button with a 13 px gap scaled by the ratio; the Standby
            // button's position depends on this value, so it must be set first.
            buttonClose.Left = wpfHost.Width - (buttonClose.Width + (int) (13f * this.dpiRatio));
            buttonClose.Update();
            buttonStandby.ForeColor = Color.FromArgb(0, 0, 0);
            buttonStandby.BackColor = Color.FromArgb(48, 48, 48);
            buttonStandby.Font = scaledFont;
            buttonStandby.Text = RpUIres.dialog_button_standby;
            buttonStandby.AutoSize = true;
            // Places Standby to the left of Shutdown with the same scaled gap.
            buttonStandby.Left = (buttonClose.Left - buttonStandby.Size.Width) - ((int) (13f * this.dpiRatio));
            buttonStandby.Update();
            Opacity = GlobalDef.HIDING_OPACITY;
        }

        /// <summary>
        /// Shrinks or grows the form by exactly the change in host height, e.g. host 150 and fitted
        /// height 110 take 40 off the form; the bottom-right anchored buttons move with the bottom
        /// edge.
        /// </summary>
        private void AdjustWindowSize(float ratio)
        {
            int contentHeight = (int) (wpf.GetHeight() * ratio);
            int height = wpfHost.Height;
            // Text padding reported by the panel is taken off the measured height, both converted
            // to pixels by the ratio.
            int tpViewMessageTextHeight = contentHeight - ((int) (wpf.GetTextPadding() * ratio));
            wpfHost.Height = tpViewMessageTextHeight;
            Height -= height - wpfHost.Height;
            Opacity = GlobalDef.SHOWING_OPACITY;
            Update();
        }

        private void buttonStandby_Click(object sender, EventArgs e)
        {
            // Only this path stores the checkbox; the button also carries DialogResult.OK for
            // callers of ShowDialog.
            this.needConsoleStandby = wpf.CheckBox.IsChecked.Value;
            Close();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void CloseDialog_Shown(object sender, EventArgs e)
        {
            // Runs on Shown, after WPF has laid out the panel, so the ActualHeight values that
            // GetHeight reads are filled in.
            AdjustWindowSize(this.dpiRatio);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(CloseDialog));
            wpfHost = new ElementHost();
            wpf = new CloseDialogWPF();
            buttonClose = new Button();
            buttonStandby = new Button();
            SuspendLayout();
            // 
            // wpfHost
            // 
            wpfHost.Location = new System.Drawing.Point(0, 0);
            wpfHost.Name = "wpfHost";
            wpfHost.Size = new System.Drawing.Size(484, 150);
            wpfHost.TabIndex = 3;
            wpfHost.TabStop = false;
            wpfHost.Text = "wpfHost";
            wpfHost.Child = wpf;
            // 
            // buttonClose
            // 
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.AutoSize = true;
            buttonClose.ForeColor = Color.Black;
            buttonClose.Location = new System.Drawing.Point(374, 160);
            buttonClose.Margin = new Padding(0, 8, 0, 8);
            buttonClose.Name = "buttonClose";
            buttonClose.Padding = new Padding(10, 0, 10, 0);
            buttonClose.Size = new System.Drawing.Size(97, 24);
            buttonClose.TabIndex = 2;
            buttonClose.Text = "Shutdown";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += new EventHandler(buttonClose_Click);
            // 
            // buttonStandby
            // 
            buttonStandby.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonStandby.AutoSize = true;
            buttonStandby.DialogResult = DialogResult.OK;
            buttonStandby.ForeColor = Color.Black;
            buttonStandby.Location = new System.Drawing.Point(264, 160);
            buttonStandby.Margin = new Padding(0, 8, 0, 8);
            buttonStandby.Name = "buttonStandby";
            buttonStandby.Padding = new Padding(10, 0, 10, 0);
            buttonStandby.Size = new System.Drawing.Size(97, 24);
            buttonStandby.TabIndex = 1;
            buttonStandby.Text = "Standby";
            buttonStandby.UseVisualStyleBackColor = true;
            buttonStandby.Click += new EventHandler(buttonStandby_Click);
            // 
            // CloseDialog
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(484, 200);
            Controls.Add(wpfHost);
            Controls.Add(buttonStandby);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon) manager.GetObject("$this.Icon");
            Name = "CloseDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "CloseDialog";
            Shown += new EventHandler(CloseDialog_Shown);
            ResumeLayout(false);
            PerformLayout();
        }

        public bool NeedConsoleStandby
        {
            get { return needConsoleStandby; }
        }
    }
}
