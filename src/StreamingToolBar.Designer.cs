namespace RemoteplayUI
{
    partial class StreamingToolBar
    {
        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing == true)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>Required method for Designer support - do not modify
        /// the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            this.label1 = new global::System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = global::System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Font = new global::System.Drawing.Font("MS UI Gothic", ConstantTable.Float(3), global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(ConstantTable.Int(13))));
            this.label1.ForeColor = global::System.Drawing.SystemColors.Control;
            this.label1.Location = new global::System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new global::System.Drawing.Size(ConstantTable.Int(14), ConstantTable.Int(15));
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // StreamingToolBar
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(ConstantTable.Float(1), ConstantTable.Float(1));
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new global::System.Drawing.Size(ConstantTable.Int(16), ConstantTable.Int(230));
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Streaming_Form";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Streaming_Form";
            this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.Streaming_Form_FormClosing);
            this.Load += new global::System.EventHandler(this.Streaming_Form_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private global::System.ComponentModel.IContainer components = null;
        private global::System.Windows.Forms.Label label1;
    }
}
