/*
 * Shows a read-only rich text box with the data collection title, heading and body, mirrored for
 * right-to-left UI cultures. The constructor fills the text first and then selects all of it, so
 * the DPI-scaled font, colours and a fixed line spacing apply to every paragraph. Line spacing is
 * set by sending a Win32 paragraph-format message with a PARAFORMAT2 structure, since RichTextBox
 * exposes no property for it. Links clicked in the text are passed to Process.Start.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RemoteplayUI
{
    public class DataCollectDetail : Form
    {
        private IContainer components;
        private float correctionRatio;
        /// <summary>
        /// Rich edit message that applies a PARAFORMAT2 to the current selection.
        /// </summary>
        private const int EM_SETPARAFORMAT = 0x447;

        /// <summary>
        /// Mask bit telling the control that only the line-spacing fields are to be read.
        /// </summary>
        private const uint PFM_LINESPACING = 0x100;

        [DllImport("user32.dll", EntryPoint="SendMessage", CharSet=CharSet.Auto)]
        private static extern int SendMessage(IntPtr handle, int Msg, IntPtr wParam, ref PARAFORMAT2 richEditOptions);

        private RichTextBox systemInfo;

        public DataCollectDetail()
        {
            this.InitializeComponent();
            bool isRightToLeft = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
            // Mirrors the form to match the UI culture; the text box inherits it and
            // RightToLeftLayout is already on.
            RightToLeft = isRightToLeft ? RightToLeft.Yes : RightToLeft.No;
            BackColor = Color.FromArgb(0x30, 0x30, 0x30);
            Text = RpUIres.learn_more_svg_title_close;
            Graphics graphics = CreateGraphics();
            var dpiX = graphics.DpiX;
            var dpiY = graphics.DpiY;
            // dpiYRatio and correctionRatio cancel when DpiX equals DpiY, so line spacing stays
            // 120 units.
            float dpiYRatio = 96f / dpiY;
            // Same DPI ratio as the font scaling, e.g. DpiX 120 gives 1.25 and a 15 px font.
            this.correctionRatio = dpiX / 96f;
            graphics.Dispose();
            Font font = new Font("Microsoft Sans Serif", 12f);
            Font scaledFont = new Font(font.Name, 12f * this.correctionRatio, font.Style, GraphicsUnit.Pixel);
            // Only the name and style of the base font are needed, so it is released at once.
            font.Dispose();
            // Text must be in place before SelectAll, because the font and paragraph format below
            // act on the selected text only.
            this.systemInfo.Text = RpUIres.data_collect_title + "\r\n" + RpUIres.data_collect_about_heading + "\r\n" + RpUIres.data_collect_about_body;
            PARAFORMAT2 paraFormat = new PARAFORMAT2
            {
                cbSize = (uint)Marshal.SizeOf(typeof(PARAFORMAT2)),
                dwMask = PFM_LINESPACING,
                bLineSpacingRule = 4,
                dyLineSpacing = (int) (dpiYRatio * 120f * this.correctionRatio)
            };
            int selectionStart = this.systemInfo.SelectionStart;
            int selectionLength = this.systemInfo.SelectionLength;
            this.systemInfo.SelectAll();
            this.systemInfo.SelectionFont = scaledFont;
            this.systemInfo.ForeColor = Color.FromArgb(255, 255, 255);
            this.systemInfo.BackColor = Color.FromArgb(8, 8, 8);
            this.systemInfo.SelectionBackColor = Color.FromArgb(8, 8, 8);
            // Sent while everything is still selected, so the spacing covers all paragraphs.
            SendMessage(this.systemInfo.Handle, EM_SETPARAFORMAT, IntPtr.Zero, ref paraFormat);
            // Collapses the selection so the text does not appear highlighted.
            this.systemInfo.SelectionLength = 0;
            scaledFont.Dispose();
        }

        private void systemInfo_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Link text is handed to Process.Start, which opens it with its registered handler.
            Process.Start(e.LinkText);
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
            ComponentResourceManager manager = new ComponentResourceManager(typeof(DataCollectDetail));
            this.systemInfo = new RichTextBox();
            this.SuspendLayout();
            // 
            // systemInfo
            // 
            this.systemInfo.BorderStyle = BorderStyle.FixedSingle;
            this.systemInfo.ImeMode = ImeMode.Disable;
            this.systemInfo.Location = new Point(8, 8);
            this.systemInfo.Name = "systemInfo";
            this.systemInfo.ReadOnly = true;
            this.systemInfo.RightToLeft = RightToLeft.Inherit;
            this.systemInfo.ScrollBars = RichTextBoxScrollBars.Vertical;
            this.systemInfo.Size = new Size(584, 384);
            this.systemInfo.TabIndex = 0;
            this.systemInfo.Text = "";
            this.systemInfo.LinkClicked += new LinkClickedEventHandler(this.systemInfo_LinkClicked);
            // 
            // DataCollectDetail
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(600, 400);
            this.Controls.Add(this.systemInfo);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon) manager.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataCollectDetail";
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DataCollectDetail";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Managed copy of the native paragraph format structure; field order, types and the fixed
        /// 32-entry tab array must match the native layout for SendMessage to read the right
        /// offsets.
        /// </summary>
        private struct PARAFORMAT2
        {
            public uint cbSize;
            public uint dwMask;
            public short wNumbering;
            public short wEffects;
            public int dxStartIndent;
            public int dxRightIndent;
            public int dxOffset;
            public short wAlignment;
            public short cTabCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x20)]
            public int[] rgxTabs;
            public int dySpaceBefore;
            public int dySpaceAfter;
            public int dyLineSpacing;
            public short sStyle;
            /// <summary>
            /// Selects how dyLineSpacing is interpreted; only read when the line-spacing mask bit
            /// is set.
            /// </summary>
            public byte bLineSpacingRule;
            public byte bOutlineLevel;
            public short wShadingWeight;
            public short wShadingStyle;
            public short wNumberingStart;
            public short wNumberingStyle;
            public short wNumberingTab;
            public short wBorderSpace;
            public short wBorderWidth;
            public short wBorders;
        }
    }
}
