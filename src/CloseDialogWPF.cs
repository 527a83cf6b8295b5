/*
 * WPF content of the close dialog: a title text, a checkbox with a clickable label, and
 * measurements the hosting form uses to size itself in device-independent units.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace RemoteplayUI
{
    public partial class CloseDialogWPF : UserControl
    {
        public CloseDialogWPF()
        {
            InitializeComponent();
        }

        private void TextBlockCheckBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the label flips the checkbox; an indeterminate (null) state stays null.
            this.CheckBox.IsChecked = this.CheckBox.IsChecked == null ? (bool?)null : !this.CheckBox.IsChecked.GetValueOrDefault();
        }

        public double GetHeight()
        {
            // Sums ViewMessage margins, the title's height and margins, and the checkbox area
            // height; the caller multiplies by its DPI ratio.
            return (((this.ViewMessage.Margin.Bottom + this.ViewMessage.Margin.Top) + ((this.TextBlockTitle.ActualHeight + this.TextBlockTitle.Margin.Bottom) + this.TextBlockTitle.Margin.Top)) + this.CheckBoxArea.ActualHeight);
        }

        /// <summary>
        /// Bottom paddings of both text blocks, which the caller subtracts from GetHeight.
        /// </summary>
        public double GetTextPadding()
        {
            return this.TextBlockTitle.Padding.Bottom + this.TextBlockCheckBox.Padding.Bottom;
        }

        public void Init(bool enableConsoleInRestMode)
        {
            this.TextBlockTitle.Text = RpUIres.quit_msg;
            this.TextBlockCheckBox.Text = RpUIres.remote_play_sleep_mode_start_setting;
            // Initial check state comes from the caller's setting.
            this.CheckBox.IsChecked = new bool?(enableConsoleInRestMode);
        }
    }
}
