using System;
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;

namespace RemoteplayUI
{
    public partial class HintDialog : Form
    {
        public enum HINT_TYPE : uint
        {
            NOT_FOUND = 0,
            PRIMARY_DEVICE_NOT_FOUND = 1,
            PRIMARY_DEVICE_NOT_FOUND_REGISTERED_DEVICE = 2,
            CAN_DEVICE_NOT_FOUND = 3,
            CAN_ERROR = 4,
            DUID_NOT_FOUND = 5,
            MIC_START_HOST_ERROR = 6,
            MIC_START_CLIENT_ERROR = 7,
            CONNECTION_HINT = 8,
            HINT_TYPE_PASSCODE = 9,
        }

        static private float hintDialogDpiRatio;

        static private HINT_TYPE hint_type;


        /// <summary>
        /// Builds the dialog for one hint type; the type is passed straight to the WPF view, so
        /// both enums must keep the same numeric values.
        /// </summary>
        public HintDialog(HINT_TYPE type)
        {
            InitializeComponent();

            // DPI 얻기
            Graphics g = this.CreateGraphics();
            float dpiX = g.DpiX;
            // DPI scale factor relative to 96: at 144 DPI the ratio is 1.5, so a 12 px font
            // becomes 18 px and a 10 px gap becomes 15 px.
            hintDialogDpiRatio = dpiX / 96;
            g.Dispose();

            hint_type = type;

            Font buttonFont = new Font("맑은 고딕", 12.0f);
            Font newFont = new Font(buttonFont.Name, 12.0f*hintDialogDpiRatio, buttonFont.Style, GraphicsUnit.Pixel);

            this.Text = RpUIres.KREMOTEPLAY;
            this.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);

            // The cast relies on HINT_TYPE and CONNECTION_ERROR_TYPE sharing the same members and
            // values.
            blackConnectionErrorView.UpdateErrorString((ConnectionErrorDialogWPF.CONNECTION_ERROR_TYPE)type);

            //
            // Localized
            LocaleChecker.AdjustFontAndLayoutForWindowsForm(this);

            // 가로 크기를 elementHost 크기에 맞추기.
            ClientSize = new System.Drawing.Size(
                elementHost1.Width,
                ClientSize.Height);

            string closeButtonText = RpUIres.GENERAL_BUTTON_OK;
            string retryButtonText = null;
            // Only these three types get a second button; every other type hides buttonRetry and
            // keeps a single OK button.
            switch (type)
            {
                case HINT_TYPE.CAN_DEVICE_NOT_FOUND:
                    closeButtonText = RpUIres.BUTTON_CLOSE;
                    retryButtonText = RpUIres.BUTTON_RETRY_CAN;
                    break;
                case HINT_TYPE.DUID_NOT_FOUND:
                    closeButtonText = RpUIres.BUTTON_CLOSE;
                    retryButtonText = RpUIres.BUTTON_RETRY_CAN_ERROR;
                    break;
                case HINT_TYPE.PRIMARY_DEVICE_NOT_FOUND:
                    closeButtonText = RpUIres.BUTTON_CLOSE;
                    retryButtonText = RpUIres.BUTTON_TRY_CONNECTING;
                    break;
                default:
                    buttonRetry.Hide();
                    break;
            }

            buttonClose.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            buttonClose.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            buttonClose.Font = newFont;
            buttonClose.Text = closeButtonText;
            buttonClose.AutoSize = true;
            // Right-aligns the button inside the hosted view with a margin of 10 px scaled by DPI;
            // this needs AutoSize to have taken effect first.
            buttonClose.Left = elementHost1.Width - (buttonClose.Width + (int)(10*hintDialogDpiRatio));
            buttonClose.Update();

            if (retryButtonText != null)
            {
                buttonRetry.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
                buttonRetry.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
                buttonRetry.Font = newFont;
                buttonRetry.Text = retryButtonText;
                buttonRetry.AutoSize = true;
                buttonRetry.Update();
                // Placed to the left of buttonClose, so buttonClose's Left must already be final.
                buttonRetry.Left = buttonClose.Left - buttonRetry.Size.Width - (int)(10*hintDialogDpiRatio);
            }

            this.Opacity = 1;

        }

        /// <summary>
        /// Bound to buttonClose in the designer; it sets Cancel before Close so the caller sees
        /// Cancel.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // 취소버튼 - Close 전에 두어야 cancel로 취급된다.
            DialogResult = DialogResult.Cancel;

            Close();
        }


        /// <summary>
        /// Bound to buttonRetry in the designer; OK is what the caller treats as retry.
        /// </summary>
        private void buttonRetry_Click(object sender, EventArgs e)
        {
            // 재시도버튼 - Close 전에 두어야 retry로 취급된다.
            DialogResult = DialogResult.OK;

            Close();
        }

        private void HintDialog_Shown(object sender, EventArgs e)
        {
            // dpi 에 맞게 창의 크기가 확장될 경우, UI컨트롤들도 px단위로 크기를 조절하여야 한다.
            ResizeUiByDpi(hintDialogDpiRatio);
            
            // Opacity changes only after resizing, once the final layout is in place.
            this.Opacity = 0.95;
        }

        private void ResizeUiByDpi(float dpiRatio)
        {
            // ErrorHintView에 스크롤 바 안생기게 조정.
            RemoteplayUI.ConnectionErrorDialogWPF cedw = elementHost1.Child as RemoteplayUI.ConnectionErrorDialogWPF;

            // The WPF height is in 96-DPI units, so it is scaled to pixels: a 200-unit view at
            // ratio 1.25 gives 250 px.
            int newHeight = ((int)(cedw.GetViewHeight() * dpiRatio));

            int lastHeight = elementHost1.Height;
            elementHost1.Height = newHeight;

            // The form shrinks or grows by the same amount the host changed, so the buttons below
            // keep their spacing.
            this.Height = this.Height - (lastHeight - elementHost1.Height);

            this.Update();

        }

        private void HintDialog_Load(object sender, EventArgs e)
        {
            // Focus goes to the second button when it is visible, otherwise to the only remaining
            // button.
            if (buttonRetry.Visible)
            {
                this.ActiveControl = buttonRetry;   //setting active control
            }
            else
            {
                this.ActiveControl = buttonClose;   //setting active control
            }


        }
    }
}
