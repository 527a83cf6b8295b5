/*
 * Applies the current UI culture's right-to-left setting to WinForms forms, WinForms user controls
 * and WPF user controls. Each method checks IsRtl afresh on every call.
 */
using System.Windows.Forms;

namespace RemoteplayUI
{
    public static class LocaleChecker
    {
        /// <summary>
        /// Uses CurrentUICulture, the display language, so number and date format settings do not
        /// affect the result.
        /// </summary>
        public static bool IsRtl()
        {
            bool result = false;

            if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Sets both properties, because WinForms mirrors a form's layout only when
        /// RightToLeftLayout is set along with RightToLeft.
        /// </summary>
        public static void AdjustFontAndLayoutForWindowsForm(Form form)
        {
            // Font를 고려해야할 것들에 대하여 일단 여기에 모아놓는다.
            // . : form.RightToLeft
            // . : form.RightToLeftLayout

            bool isRtl = IsRtl();

            // Both outcomes are written explicitly, so a form adjusted again after the culture
            // changes goes back to left-to-right.
            if (isRtl)
            {
                form.RightToLeft = RightToLeft.Yes;
                form.RightToLeftLayout = true;
            }
            else
            {
                form.RightToLeft = RightToLeft.No;
                form.RightToLeftLayout = false;
            }
        }

        /// <summary>
        /// Only RightToLeft is set here; the child controls take the direction from it.
        /// </summary>
        public static void AdjustFontForUserControl(UserControl userControl)
        {
            // Font를 고려해야할 것들에 대하여 일단 여기에 모아놓는다.
            // . : userControl.RightToLeft

            if (IsRtl())
            {
                userControl.RightToLeft = RightToLeft.Yes;
            }
            else
            {
                userControl.RightToLeft = RightToLeft.No;
            }

        }

        /// <summary>
        /// FlowDirection is inherited in WPF, so setting it once on the control mirrors its whole
        /// element tree.
        /// </summary>
        public static void AdjustFontAndLayoutForWindowsControls(System.Windows.Controls.UserControl userControl)
        {
            // .FlowDirection = FlowDirection.LeftToRight; or FlowDirection.RightToLeft;

            if (IsRtl())
            {
                userControl.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            } else
            {
                userControl.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }

    }
}
