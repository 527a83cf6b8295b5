/*
 * Windows Forms wrapper that hosts the WPF registration view in an ElementHost and turns its
 * events into RegisterGuideEvent for the host. SetRegisterMode reads an int from the native layer
 * through RemotePlayCtlMethods.unmanagedPtr and uses it, together with the mode, to choose the
 * guide and detail texts. When the view reports a register request, the PIN is handed to native
 * code in an unmanaged UTF-16 buffer before the host is told. A cancel goes straight to the host.
 */
namespace RemoteplayUI.page
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using RemoteplayUI;

    public class RegisterGuide : UserControl
    {
        private const int WM_REMOTEPLAY_NOTIFY = 1095;
        private const uint RPFD_PINCODE_LENGTH = 256;
        private const int WP_COMMON_VALUE = 0;
        private REGISTER_MODE m_registerMode;
        private IContainer components;
        private ElementHost elementHost1;
        private RegisterGuideWPF registerGuideWpf1;

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref RegisterGuide.SCALE_FACTOR lParam);

        public event RegisterGuideEventHandler RegisterGuideEvent;

        public RegisterGuide()
        {
          this.InitializeComponent();
          // InitializeComponent must run first because it creates registerGuideWpf1. Without this
          // subscription, Enter, the register button and back would never reach the host.
          this.registerGuideWpf1.RegisterGuideWpfEvent += new RegisterGuideWpfEventHandler(this.RegisterGuide_OnRegisterGuideWpfEvent);
          LocaleChecker.AdjustFontForUserControl(this);
        }

        public void SetRegisterMode(REGISTER_MODE mode)
        {
          this.m_registerMode = mode;
          // A buffer the size of one int is passed to the native call, read back as an int, and
          // freed before any branch below.
          IntPtr valuePtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof (int)));
          RemotePlayCtlMethods.unmanagedPtr(21, 118, valuePtr);
          int value = Marshal.PtrToStructure<int>(valuePtr);
          Marshal.FreeCoTaskMem(valuePtr);
          // flag is true when the native value is zero, and it picks the first text of each pair.
          bool flag = value == 0;
          // For example, REGISTER_MODE_BY_NOT_FOUND with a value of 0 shows cfb over ceu, and any
          // other value shows cdv over cbo. RETRY has no detail text, and any other mode leaves
          // the texts as they were. Each SetDispText call also resets the box to its placeholder.
          switch (mode)
          {
            case REGISTER_MODE.REGISTER_MODE_BY_NOT_FOUND:
              this.registerGuideWpf1.SetDispText(flag ? RpUIres.cfb : RpUIres.cdv, flag ? RpUIres.ceu : RpUIres.cbo);
              break;
            case REGISTER_MODE.REGISTER_MODE_BY_SKIP:
              this.registerGuideWpf1.SetDispText(flag ? RpUIres.cfb : RpUIres.cfa, flag ? RpUIres.ceu : RpUIres.cbo);
              break;
            case REGISTER_MODE.REGISTER_MODE_BY_RETRY:
              this.registerGuideWpf1.SetDispText(flag ? RpUIres.ceu : RpUIres.cbo, "");
              break;
          }
          Marshal.SizeOf(typeof (RegisterGuide.SCALE_FACTOR));
          using (Graphics graphics = this.CreateGraphics())
          {
            float dpiX = graphics.DpiX;
            float dpiY = graphics.DpiY;
            float num4 = 96f / dpiX;
            float num5 = 96f / dpiY;
            float num6 = dpiX / 96f;
          }
          UserControlUtil userControlUtil = new UserControlUtil();
        }

        public void SetFocus()
        {
          this.registerGuideWpf1.RegisterTextBox.Focus();
        }

        public void UpdateThemeColor()
        {
          this.registerGuideWpf1.UpdateTextBoxColor();
        }

        public void AdjustLayout()
        {
          this.registerGuideWpf1.AdjustTextBoxAlignmentIfNeeded();
        }

        private void RegisterGuide_OnRegisterGuideWpfEvent(object sender, RegisterGuideWpfEventArgs e)
        {
          switch (e.result)
          {
            case REGISTER_GUIDE_WPF_EVENT.REGISTER_GUIDE_WPF_EVENT_REGISTER:
              // StringToHGlobalUni copies the PIN into unmanaged memory, and the finally block
              // frees it even if the native call throws.
              IntPtr pinCodePtr = Marshal.StringToHGlobalUni(e.pinCode);
              try
              {
                RemotePlayCtlMethods.unmanagedPtr(21, 23, pinCodePtr);
              }
              finally
              {
                Marshal.FreeHGlobal(pinCodePtr);
              }
              // The host hears of the registration only after the native call has returned.
              RegisterGuideEventArgs registerArgs = new RegisterGuideEventArgs();
              registerArgs.result = REGISTER_GUIDE_RESULT.REGISTER_GUIDE_RESULT_REGISTER;
              this.RegisterGuideEvent(this, registerArgs);
              break;
            // Cancel makes no native call.
            case REGISTER_GUIDE_WPF_EVENT.REGISTER_GUIDE_WPF_EVENT_CANCEL:
              RegisterGuideEventArgs cancelArgs = new RegisterGuideEventArgs();
              cancelArgs.result = REGISTER_GUIDE_RESULT.REGISTER_GUIDE_RESULT_CANCEL;
              this.RegisterGuideEvent(this, cancelArgs);
              break;
          }
        }

        /// <summary>
        /// Disposes the designer components, then lets the base class release the hosted controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
          if (disposing && this.components != null)
            this.components.Dispose();
          base.Dispose(disposing);
        }

        /// <summary>
        /// The ElementHost fills the 210 by 211 control, and DPI auto-scaling from a 96 DPI design
        /// base resizes both together.
        /// </summary>
        private void InitializeComponent()
        {
          this.elementHost1 = new ElementHost();
          this.registerGuideWpf1 = new RegisterGuideWPF();
          this.SuspendLayout();
          this.elementHost1.Location = new Point(0, 0);
          this.elementHost1.Name = "elementHost1";
          this.elementHost1.Size = new Size(210, 211);
          this.elementHost1.TabIndex = 0;
          this.elementHost1.TabStop = false;
          this.elementHost1.Text = "elementHost1";
          this.elementHost1.Child = this.registerGuideWpf1;
          this.AutoScaleDimensions = new SizeF(96f, 96f);
          this.AutoScaleMode = AutoScaleMode.Dpi;
          this.BackColor = Color.White;
          this.Controls.Add(this.elementHost1);
          this.Name = "RegisterGuide";
          this.Size = new Size(210, 211);
          this.ResumeLayout(false);
          this.PerformLayout();
        }

        private struct SCALE_FACTOR
        {
            public uint cbSize;
            public uint dwFlags;
            public short wOrientation;
            public short wResolution;
            public int dx;
            public int dy;
            public int dpi;
            public short horzLogicalPixels;
            public short vertLogicalPixels;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] reserve;
            public int flags1;
            public int flags2;
            public int flags3;
            public short humanInterface;
            public byte penDeviceSupport;
            public byte reserved2;
            public short displaySizeInInch;
            public short displayOrientation;
            public short padding1;
            public short padding2;
            public short padding3;
            public short padding4;
            public short l_scale;
            public short t_scale;
        }
    }
}
