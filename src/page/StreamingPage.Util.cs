/*
 * Lays out WinForms buttons along a bottom bar at the control's DPI. Each method reads the DPI
 * scale from a Graphics object, applies a 12-pixel menu-font face scaled by it, sets the text and
 * a dark background, lets AutoSize resize the button, and then centres it vertically. The
 * two-button variants place the first button with the single-button method and put the second
 * beside it, 13 scaled pixels away. The RTL helpers mirror a control's horizontal position within
 * its parent.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RemoteplayUI.page
{
    public class UserControlUtil {

        /// <summary>
        /// 右下ボタンをレイアウト調整
        /// </summary>
        /// <param name="targetButton">レイアウト調整するボタン</param>
        /// <param name="dispStr">ボタンに表示する文字列</param>
        public void AdjustRightBottomButton(Button targetButton, string dispStr) {
            // The Graphics object is used only to read DpiX and is disposed straight away; scale
            // is 1.0 at 96 DPI and 1.5 at 144 DPI.
            Graphics g = targetButton.CreateGraphics();
            float scale = g.DpiX / 96;
            g.Dispose();

            Font tmpFont = SystemInformation.MenuFont;
            // The font size is in pixels, so it grows with scale: 12 px at 96 DPI and 18 px at 144
            // DPI.
            Font iFont = new Font(tmpFont.Name, 12.0f * scale, tmpFont.Style, GraphicsUnit.Pixel);

            targetButton.Font = iFont;
            targetButton.Text = dispStr;
            targetButton.BackColor = System.Drawing.Color.FromArgb(0x30, 0x30, 0x30);
            targetButton.AutoSize = true;
            targetButton.Update();
            // Height is read only after the font, text and AutoSize are set, so the centring uses
            // the resized button. Height / 2 is integer division. At scale 1 with height 31: 56 +
            // 5.7 - 15 = 46.7, truncated to 46.
            targetButton.Top = (int)((56 * scale) + (57 * scale / 10) - targetButton.Size.Height / 2);
        }

        /// <summary>
        /// 右2個下ボタンをレイアウト調整
        /// </summary>
        /// <param name="targetButton1">左側ボタン</param>
        /// <param name="dispStr1">左側ボタンのテキスト</param>
        /// <param name="targetButton2">右側ボタン</param>
        /// <param name="dispStr2">右側ボタンのテキスト</param>
        public void Adjust2RightBottomButton(Button targetButton1, string dispStr1, Button targetButton2, string dispStr2) {

            AdjustRightBottomButton(targetButton1, dispStr1);

            Graphics g = targetButton2.CreateGraphics();
            float scale = g.DpiX / 96;
            g.Dispose();

            Font tmpFont = SystemInformation.MenuFont;
            Font iFont = new Font(tmpFont.Name, 12.0f * scale, tmpFont.Style, GraphicsUnit.Pixel);

            targetButton2.Font = iFont;
            targetButton2.Text = dispStr2;
            targetButton2.BackColor = System.Drawing.Color.FromArgb(0x30, 0x30, 0x30);
            targetButton2.AutoSize = true;
            targetButton2.Update();
            // The second button goes to the left of the first. Example at scale 1: button1.Left
            // 400, width 80 gives 400 - 80 - 13 = 307.
            targetButton2.Left = targetButton1.Left - targetButton2.Size.Width - (int)(13 * scale);
            targetButton2.Top = (int)((56 * scale) + (57 * scale / 10) - targetButton2.Size.Height / 2);
        }

        /// <summary>
        /// 左下ボタンをレイアウト調整
        /// </summary>
        /// <param name="targetButton">レイアウト調整するボタン</param>
        /// <param name="dispStr">ボタンに表示する文字列</param>
        public void AdjustLeftBottomButton(Button targetButton, string dispStr) {
            Graphics g = targetButton.CreateGraphics();
            float scale = g.DpiX / 96;
            g.Dispose();

            Font tmpFont = SystemInformation.MenuFont;
            Font iFont = new Font(tmpFont.Name, 12.0f * scale, tmpFont.Style, GraphicsUnit.Pixel);

            targetButton.Font = iFont;
            targetButton.Text = dispStr;
            targetButton.BackColor = System.Drawing.Color.FromArgb(0x30, 0x30, 0x30);
            targetButton.AutoSize = true;
            targetButton.Update();
            targetButton.Top = (int)((56 * scale) + (57 * scale / 10) - targetButton.Size.Height / 2);
        }

        /// <summary>
        /// 左2個下ボタンをレイアウト調整
        /// </summary>
        /// <param name="targetButton1">左側ボタン</param>
        /// <param name="dispStr1">左側ボタンのテキスト</param>
        /// <param name="targetButton2">右側ボタン</param>
        /// <param name="dispStr2">右側ボタンのテキスト</param>
        public void Adjust2LeftBottomButton(Button targetButton1, string dispStr1, Button targetButton2, string dispStr2) {

            AdjustLeftBottomButton(targetButton1, dispStr1);

            Graphics g = targetButton2.CreateGraphics();
            float scale = g.DpiX / 96;
            g.Dispose();

            Font tmpFont = SystemInformation.MenuFont;
            Font iFont = new Font(tmpFont.Name, 12.0f * scale, tmpFont.Style, GraphicsUnit.Pixel);

            targetButton2.Font = iFont;
            targetButton2.Text = dispStr2;
            targetButton2.BackColor = System.Drawing.Color.FromArgb(0x30, 0x30, 0x30);
            targetButton2.AutoSize = true;
            targetButton2.Update();
            // The mirror of the right-side case: the second button starts 13 scaled pixels past
            // the first button's right edge.
            targetButton2.Left = targetButton1.Left + targetButton1.Size.Width + (int)(13 * scale);
            targetButton2.Top = (int)((56 * scale) + (57 * scale / 10) - targetButton2.Size.Height / 2);
        }

        /// <summary>
        /// Moves the button so its gap to the parent's right edge equals its old gap to the left
        /// edge. Example: parent 500, Left 20, width 100 gives Right 120, so the new Left is 380
        /// and the button ends at 480.
        /// </summary>
        public void ReplaceButtonWithRtlLayout(Button targetButton, int parentControlSize)
        {
            var aRight = parentControlSize - targetButton.Right;
            targetButton.Left = aRight;
        }

        public void ReplaceLabelWithRtlLayout(Label targetLabel, int parentControlSize)
        {
            var aRight = parentControlSize - targetLabel.Right;
            targetLabel.Left = aRight;
        }
    }
}
