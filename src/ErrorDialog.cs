/*
 * Builds an error window whose text comes from the last error reported by the native remote-play
 * layer through RemotePlayCtlMethods. The constructor styles and positions the buttons for the
 * current DPI, reads an ErrorInfo struct and an error mode through unmanaged buffers, and maps the
 * error code, sometimes with its data field, to resource strings. Those strings go to a hosted WPF
 * message control. The form starts at the hiding opacity, and its Shown handler fits the message
 * area to the WPF content height before making it visible. Button clicks set the result that
 * callers read from ErrorDialogResult.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace RemoteplayUI
{
    /// <summary>
    /// Windows Forms dialog whose message area is a WPF control inside an ElementHost, with OK and
    /// Cancel buttons along the bottom right.
    /// </summary>
    public class ErrorDialog : Form
    {
        /// <summary>
        /// Starts as CANCEL in the constructor; only the OK click and one error case change it.
        /// </summary>
        ERROR_DIALOG_RESULT m_DialogResult;
        /// <summary>
        /// Static, so it is shared by every instance and overwritten by each constructor; the Shown
        /// handler reads it later to convert WPF units to pixels.
        /// </summary>
        static float dpiScale;

        /// <summary>
        /// Each error constant is named after its own value and compared with ErrorInfo.err in the
        /// constructor's switch.
        /// </summary>
        const uint ERROR_80001001 = 0x80001001;
        const uint ERROR_80001002 = 0x80001002;

        const uint ERROR_80001003 = 0x80001003;
        const uint ERROR_80001004 = 0x80001004;
        const uint ERROR_80001006 = 0x80001006;
        const uint ERROR_80001007 = 0x80001007;
        const uint ERROR_80001008 = 0x80001008;
        const uint ERROR_80001009 = 0x80001009;
        const uint ERROR_8000100A = 0x8000100A;
        const uint ERROR_8000100B = 0x8000100B;
        const uint ERROR_8000100C = 0x8000100C;
        const uint ERROR_8000100D = 0x8000100D;
        const uint ERROR_8000100F = 0x8000100F;
        const uint ERROR_80001010 = 0x80001010;
        const uint ERROR_80001011 = 0x80001011;
        const uint ERROR_80001012 = 0x80001012;
        const uint ERROR_80001013 = 0x80001013;
        const uint ERROR_80001014 = 0x80001014;
        const uint ERROR_80001015 = 0x80001015;
        const uint ERROR_80001016 = 0x80001016;
        const uint ERROR_80001017 = 0x80001017;
        const uint ERROR_80001018 = 0x80001018;

        const uint ERROR_8000101D = 0x8000101D;
        const uint ERROR_8000101E = 0x8000101E;
        const uint ERROR_8000101F = 0x8000101F;
        const uint ERROR_80001FFF = 0x80001FFF;

        /// <summary>
        /// Values compared with ErrorInfo.cat; every branch of that switch reads the same title
        /// string.
        /// </summary>
        const uint CATEGORY_UNKNOWN = 1;
        const uint CATEGORY_CONNECTION = 2;
        const uint CATEGORY_SERVER = 3;
        const uint CATEGORY_SERVER_MAINTENANCE = 4;
        const uint CATEGORY_DEVICE = 5;
        const uint ERROR_81221101 = 0x81221101;
        const uint ERROR_81221102 = 0x81221102;
        const uint ERROR_81221103 = 0x81221103;
        const uint ERROR_81221104 = 0x81221104;
        const uint ERROR_81221105 = 0x81221105;
        const uint ERROR_81221106 = 0x81221106;

        const int ERROR_NONE = 0;

        /// <summary>
        /// Designer container disposed in Dispose; it stays null unless the designer adds
        /// components to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        /// <summary>
        /// WPF control that lays out the message and detail text; its measured height drives the
        /// form's height.
        /// </summary>
        private DialogMessageWPF m_DialogMessageWPF;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CancelButton;

        /// <summary>
        /// All native reads and text choices happen here, so the dialog shows the error that was
        /// current when it was constructed, not when it is shown.
        /// </summary>
        public ErrorDialog()
        {
            InitializeComponent();

            MaximizeBox = false;

            MinimizeBox = false;

            {
                this.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
                this.Text = RpUIres.ErrorDialogTitle;
                Graphics graphics = this.CreateGraphics();
                float resolutionDensity_X = graphics.DpiX;
                // Horizontal DPI over 96 gives the scale; at 144 DPI it is 1.5, so the 12 px font
                // becomes 18 px and the 24 px button gaps become 36 px.
                dpiScale = resolutionDensity_X / (96.0f);
                graphics.Dispose();
                System.Drawing.Font baseFont = new System.Drawing.Font("Meiryo UI", 12.0f);
                // The base font is used only for its family name; the real font is sized in pixels
                // so that it scales by dpiScale rather than through point sizes.
                System.Drawing.Font font = new System.Drawing.Font(baseFont.Name, 12.0f * dpiScale, baseFont.Style, System.Drawing.GraphicsUnit.Pixel);
                baseFont.Dispose();
                // Makes the client area exactly as wide as the message host, keeping its current
                // height.
                this.ClientSize = new System.Drawing.Size(elementHost1.Width, this.ClientSize.Height);
                CancelButton.ForeColor = System.Drawing.Color.FromArgb(0,0,0);
                CancelButton.BackColor = System.Drawing.Color.FromArgb(48,48,48);
                CancelButton.Font = font;
                CancelButton.Text = RpUIres.StringCancelButton;
                CancelButton.AutoSize = true;
                // Cancel's right edge sits 24 scaled pixels inside the host's right edge; AutoSize
                // has already sized it to fit the new text and font.
                CancelButton.Left = elementHost1.Width - (CancelButton.Width + (int)(24 * dpiScale));
                CancelButton.Update();
                OkButton.ForeColor = System.Drawing.Color.FromArgb(0,0,0);
                OkButton.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
                OkButton.Font = font;
                OkButton.Text = RpUIres.StringOkButton;
                OkButton.AutoSize = true;
                OkButton.Update();
                // OK is placed left of Cancel with the same scaled gap, so Cancel must be
                // positioned first.
                OkButton.Left = CancelButton.Left - OkButton.Size.Width - (int)(24 * dpiScale);
                m_DialogResult = ERROR_DIALOG_RESULT.CANCEL;
            }

            ErrorInfo emptyErrorInfo = default(ErrorInfo);
            // The buffer is sized for ErrorInfo and filled with a default struct before the native
            // call, so fields the call leaves alone read back as zero.
            IntPtr errorInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(emptyErrorInfo));
            Marshal.StructureToPtr(emptyErrorInfo, errorInfoPtr, false);
            // The native side writes the last error into the buffer; it is copied back into a
            // managed struct before the buffer is freed.
            RemotePlayCtlMethods.unmanagedPtr(NativeDefine.PARAM_GROUP_UI, NativeDefine.PARAM_LAST_ERROR, errorInfoPtr);
            ErrorInfo errorInfo = (ErrorInfo)Marshal.PtrToStructure(errorInfoPtr, typeof(ErrorInfo));
            Marshal.FreeHGlobal(errorInfoPtr);
            // A buffer the size of an int receives the error mode; mode 0 selects the first string
            // of each pair below, any other value the second.
            IntPtr modePtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr(NativeDefine.PARAM_GROUP_UI, NativeDefine.PARAM_ERROR_MODE, modePtr);
            int mode = (int)Marshal.PtrToStructure(modePtr, typeof(int));
            Marshal.FreeCoTaskMem(modePtr);

            bool useDefaultMessage = mode == 0;
            string message = null;
            string detail = null;

            // When this stays false, the OK button is hidden and only Cancel can close the dialog.
            bool showErrorCode = false;
            switch (errorInfo.err)
            {
                case ERROR_80001001:
                    message = useDefaultMessage ? RpUIres.CurlId111 : RpUIres.CurlId112;
                    break;
                case ERROR_80001002:
                    message = useDefaultMessage ? RpUIres.CurlId11f : RpUIres.CurlId120;
                    detail = RpUIres.StringServerMaintenanceRetry;
                    break;
                case ERROR_80001003:
                    message = useDefaultMessage ? RpUIres.CurlId124 : RpUIres.ErrorId121;
                    detail = useDefaultMessage ? RpUIres.CurlId125 : RpUIres.ErrorId122;
                    break;
                case ERROR_80001004:
                    message = useDefaultMessage ? RpUIres.CurlId124 : RpUIres.ErrorId121;
                    detail = useDefaultMessage ? RpUIres.CurlId126 : RpUIres.CurlId113;
                    break;
                case ERROR_80001006:
                    message = useDefaultMessage ? RpUIres.CurlId142 : RpUIres.CurlId147;
                    break;
                case ERROR_80001007:
                    message = useDefaultMessage ? RpUIres.CurlId134 : RpUIres.CurlId130;
                    break;
                case ERROR_80001008:
                    // A data value of 0 shows the plain message; otherwise its hex code is
                    // appended, for example data 0x1A adds "AppCode:001A".
                    if (errorInfo.data == 0)
                    {
                        message = RpUIres.CurlId124;
                        showErrorCode = true;
                    }
                    else
                    {
                        message = string.Format(RpUIres.CurlId124 + "\nAppCode:{0}", errorInfo.data.ToString("X4"));
                        showErrorCode = true;
                    }
                    break;
                case ERROR_80001009:
                    message = useDefaultMessage ? RpUIres.UnknownFormData : RpUIres.UnknownStringFormat;
                    break;
                case ERROR_8000100C:
                    message = RpUIres.PythonCommonError;
                    showErrorCode = true;
                    break;
                case ERROR_8000100D:
                    {
                        message = useDefaultMessage ? RpUIres.UnknownStringFormatRestart : RpUIres.UnknownStringMessage;
                        string deviceDetail = "";
                        // Data values 1, 4, 5 and 6 share one text, 2 and 3 have their own, and
                        // any other value leaves the prefix empty before the code line is added.
                        switch (errorInfo.data)
                        {
                            case 1:
                            case 4:
                            case 5:
                            case 6:
                                deviceDetail = RpUIres.UnknownLibrarySystemError;
                                break;
                            case 2:
                                deviceDetail = RpUIres.ErrorDeviceAlreadyConnected;
                                break;
                            case 3:
                                deviceDetail = RpUIres.ErrorDeviceConnectionNg;
                                break;
                        }
                        // The hex code is always appended, so data 2 yields the already-connected
                        // text followed by "Code:0002".
                        deviceDetail += string.Format("\nCode:{0}", errorInfo.data.ToString("X4"));
                        detail = deviceDetail;
                        showErrorCode = true;
                        break;
                    }
                case ERROR_80001010:
                    message = useDefaultMessage ? RpUIres.CurlId124 : RpUIres.ErrorId121;
                    detail = useDefaultMessage ? RpUIres.MessageServerBase : RpUIres.MessageServerError;
                    break;
                case ERROR_80001011:
                    message = RpUIres.ErrorMessageScreenSharingEndFormat;
                    // This is the only error that sets EXIT. It survives Cancel, because
                    // OnClick_CancelButton does not overwrite the result.
                    m_DialogResult = ERROR_DIALOG_RESULT.RESULT_APPLICATION_CLOSE;
                    break;
                case ERROR_80001012:
                    message = useDefaultMessage ? RpUIres.CurlId124 : RpUIres.ErrorId121;
                    detail = useDefaultMessage ? RpUIres.UnknownStringError111 : RpUIres.InformationReceiveError;
                    break;
                case ERROR_80001013:
                    message = useDefaultMessage ? RpUIres.UnknownErrorMessageInitialize : RpUIres.ErrorMessageInitialize;
                    break;
                case ERROR_80001014:
                    message = RpUIres.UxMessage;
                    break;
                case ERROR_80001016:
                    message = useDefaultMessage ? RpUIres.MessageServerBase : RpUIres.MessageServerError;
                    break;
                case ERROR_80001017:
                    message = RpUIres.MessageReceiveError;
                    detail = useDefaultMessage ? RpUIres.MessageReceiveErrorDetail : RpUIres.MessageReceiveErrorDetailAlt;
                    break;
                case ERROR_80001018:
                    message = useDefaultMessage ? RpUIres.CurlId111 : RpUIres.CurlId112;
                    detail = RpUIres.ConnectionErrorDetail;
                    break;
                case ERROR_8000101D:
                    message = useDefaultMessage ? RpUIres.UnknownErrorMessageInitialize : RpUIres.ErrorMessageInitialize;
                    break;
                case ERROR_8000101E:
                    message = RpUIres.ErrorMessageIdp;
                    detail = RpUIres.IdpErrorMessage;
                    break;
                case ERROR_8000101F:
                    message = useDefaultMessage ? RpUIres.UnknownStringFormatRestart : RpUIres.UnknownStringMessage;
                    break;
                case ERROR_80001FFF:
                    {
                        // With data 0 the error code itself is shown, so 0x80001FFF appears as
                        // "AppCode:80001FFF"; X4 sets only a minimum of four digits.
                        if (errorInfo.data == 0)
                        {
                            message = string.Format(RpUIres.UnknownErrorCodeFormat + "\nAppCode:{0}", errorInfo.err.ToString("X4"));
                        } 
                        else
                        {
                            message = string.Format(RpUIres.UnknownErrorCodeFormat + "\nAppCode:{0}", errorInfo.data.ToString("X4"));
                        }
                        break;
                    }
                // Codes with no case of their own, such as 8000100A, 8000100B, 8000100F, 80001015
                // and the 812211xx constants, land here and show the OK button.
                default:
                    message = useDefaultMessage ? RpUIres.UnknownStringFormatRestart : RpUIres.UnknownStringMessage;
                    showErrorCode = true;
                    break;
            }
            // Detail stays null for cases that set only a message.
            m_DialogMessageWPF.Init(message, detail);
            if (!showErrorCode)
            {
                OkButton.Hide();
            }
            else
            {
                // The WPF control adjusts its layout to the error-code state; this runs after Init
                // so the text is already in place.
                m_DialogMessageWPF.UpdateMessageLayoutForErrorCode();
            }
            switch (errorInfo.cat)
            {
                case CATEGORY_UNKNOWN:
                    _ = RpUIres.UnknownTitle;
                break;

                case CATEGORY_CONNECTION:
                    _ = RpUIres.UnknownTitle;
                break;

                case CATEGORY_SERVER:
                    _ = RpUIres.UnknownTitle;
                break;

                case CATEGORY_SERVER_MAINTENANCE:
                    _ = RpUIres.UnknownTitle;
                break;

                case CATEGORY_DEVICE:
                    _ = RpUIres.UnknownTitle;
                break;

                default:
                    _ = RpUIres.UnknownTitle;
                    break;
            }
            // Runs after every size and position set above, so its locale adjustments are the last
            // changes to the layout.
            LocaleChecker.AdjustFontAndLayoutForWindowsForm(this);
            // The form stays at the hiding opacity until ErrorDialog_Show has fitted the height.
            Opacity = GlobalDef.HIDING_OPACITY;
        }

        /// <summary>
        /// Read-only view of the outcome; it holds CANCEL unless OK was clicked or the error case
        /// set the close result.
        /// </summary>
        public ERROR_DIALOG_RESULT ErrorDialogResult
        {
            get
            {
                return m_DialogResult;
            }
        }

        /// <summary>
        /// The only place RESULT_OK is set; Close follows, so the result is fixed before the form
        /// closes.
        /// </summary>
        private void OnClick_OkButton(object sender, EventArgs e)
        {
            m_DialogResult = ERROR_DIALOG_RESULT.RESULT_OK;
            Close();
        }

        /// <summary>
        /// Closes without touching m_DialogResult, so Cancel leaves whatever the constructor
        /// stored.
        /// </summary>
        private void OnClick_CancelButton(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Keyboard focus starts on Cancel even when OK is visible.
        /// </summary>
        private void ErrorDialog_Load(object sender, EventArgs e)
        {
            ActiveControl = CancelButton;
        }

        /// <summary>
        /// Shown fires after layout, when the WPF content can report its height; resizing happens
        /// before opacity rises.
        /// </summary>
        private void ErrorDialog_Show(object sender, EventArgs e)
        {
            UpdateHeightOfErrorMessage(dpiScale);
            Opacity = GlobalDef.SHOWING_OPACITY;
        }

        /// <summary>
        /// Brings the host's height to the WPF content height in pixels and changes the form's
        /// height by the same amount, so the anchored buttons move with it.
        /// </summary>
        private void UpdateHeightOfErrorMessage(float dpiScale)
        {
            // WPF height in device-independent units times dpiScale gives pixels; a 120-unit
            // height at scale 1.5 is 180.
            int height = (int)(this.m_DialogMessageWPF.GetHeight() * dpiScale);
            if (height != elementHost1.Height)
            {
                int prevHeight = elementHost1.Height;
                elementHost1.Height = height;
                // With a host of 161 and a new height of 180, prevHeight minus the new height is
                // -19, so the form grows by 19 pixels.
                Height -= prevHeight - elementHost1.Height;
            }
        }

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets Form release the
        /// window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout at 96 DPI: a 464 by 161 message host at the top and two
        /// bottom-right-anchored buttons; the constructor then overrides button colors, text, fonts
        /// and positions.
        /// </summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorDialog));
            elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            m_DialogMessageWPF = new DialogMessageWPF();
            OkButton = new System.Windows.Forms.Button();
            CancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            elementHost1.Location = new System.Drawing.Point(0, 0);
            elementHost1.Name = "elementHost1";
            elementHost1.Size = new System.Drawing.Size(464, 161);
            elementHost1.TabIndex = 3;
            elementHost1.TabStop = false;
            elementHost1.Text = "elementHost1";
            elementHost1.Child = m_DialogMessageWPF;
            // 
            // OkButton
            // 
            OkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            OkButton.AutoSize = true;
            OkButton.ForeColor = System.Drawing.Color.Black;
            OkButton.Location = new System.Drawing.Point(246, 180);
            OkButton.Name = "OkButton";
            OkButton.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            OkButton.Size = new System.Drawing.Size(90, 29);
            OkButton.TabIndex = 1;
            OkButton.Text = "OkButton";
            OkButton.UseVisualStyleBackColor = true;
            OkButton.Click += new System.EventHandler(OnClick_OkButton);
            // 
            // CancelButton
            // 
            CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            CancelButton.AutoSize = true;
            CancelButton.ForeColor = System.Drawing.Color.Black;
            CancelButton.Location = new System.Drawing.Point(360, 180);
            CancelButton.Name = "CancelButton";
            CancelButton.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            CancelButton.Size = new System.Drawing.Size(90, 29);
            CancelButton.TabIndex = 2;
            CancelButton.Text = "CancelButton";
            CancelButton.UseVisualStyleBackColor = true;
            CancelButton.Click += new System.EventHandler(OnClick_CancelButton);
            // 
            // ErrorDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(464, 221);
            this.Controls.Add(CancelButton);
            this.Controls.Add(OkButton);
            this.Controls.Add(elementHost1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.Name = "ErrorDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(ErrorDialog_Load);
            this.Shown += new System.EventHandler(ErrorDialog_Show);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
