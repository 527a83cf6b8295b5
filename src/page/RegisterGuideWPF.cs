/*
 * WPF view for typing a 54-character hexadecimal PIN. A placeholder string fills the box while
 * nothing is entered; m_isPincodeEntered tracks this and also decides the text colour. Key,
 * text-input and command handlers filter what can reach the box. TextChanged enables the register
 * button only at exactly 54 characters, and the button, or Enter at that length, raises
 * RegisterGuideWpfEvent with the text.
 */
namespace RemoteplayUI.page
{
    using System;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using RemoteplayUI;

    public partial class RegisterGuideWPF : UserControl
    {
        /// <summary>
        /// True once the box holds user-typed text rather than the placeholder. It controls whether
        /// the primary or the placeholder colour is used.
        /// </summary>
        private bool m_isPincodeEntered;
        private const double MIN_WINDOW_HEIGHT = 120.0;
        private const double REGISTER_DETAIL_OFFSET = 32.0;
        /// <summary>
        /// Gap kept between the bottom of RegisterDetail and the top of the text box when the two
        /// would overlap.
        /// </summary>
        private const double REGISTER_TEXTBOX_OFFSET = 20.0;

        public event RegisterGuideWpfEventHandler RegisterGuideWpfEvent;

        public RegisterGuideWPF()
        {
          this.InitializeComponent();
          LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
          // Starts disabled; TextChanged enables it only once the text is exactly 54 characters
          // long.
          this.RegisterButton.IsEnabled = false;
          this.DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
        }

        /// <summary>
        /// Resets the box to its placeholder state. Its size scales with the theme's large text
        /// value, so a value of 2 gives a 28 by 30 box.
        /// </summary>
        public void SetDispText(string guideStr, string detailStr)
        {
          this.RegisterGuide.Text = guideStr;
          this.RegisterDetail.Text = detailStr;
          this.RegisterTextBox.Text = RpUIres.cbm;
          this.RegisterTextBox.Foreground = ThemeTable.Singleton().getInstanceOfViewModelTheme().PlaceholderColor;
          this.RegisterTextBox.Width = ThemeTable.Singleton().getLargeText() * 14.0;
          this.RegisterTextBox.Height = ThemeTable.Singleton().getLargeText() * 15.0;
          this.RegisterButton.Content = RpUIres.cej;
          this.m_isPincodeEntered = false;
        }

        private void registerTextBox_KeyDown(object sender, KeyEventArgs e)
        {
          // Enter with a full 54-character PIN registers just like the button. With shorter input
          // the key falls through, and Enter is swallowed below.
          if (e.Key == Key.Return && this.RegisterTextBox.Text.Length == 54)
          {
            RegisterGuideWpfEventArgs eventArgs = new RegisterGuideWpfEventArgs();
            eventArgs.result = REGISTER_GUIDE_WPF_EVENT.REGISTER_GUIDE_WPF_EVENT_REGISTER;
            eventArgs.pinCode = this.RegisterTextBox.Text;
            this.RegisterGuideWpfEvent(sender, eventArgs);
            e.Handled = true;
          }
          if (e.Key == Key.Back)
            return;
          if (Key.D0 <= e.Key && e.Key <= Key.D9 || Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9)
          {
            // The first digit clears the placeholder so that the digit is not appended to it.
            if (this.RegisterTextBox.Text == RpUIres.cbm)
              this.RegisterTextBox.Text = "";
            return;
          }
          // Every other key, letters included, is marked handled.
          e.Handled = true;
        }

        private void RegisterTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
          if (this.RegisterButton == null)
            return;
          if (InputMethod.Current.ImeState != InputMethodState.Off)
            InputMethod.Current.ImeState = InputMethodState.Off;
          // Non-empty text that is not all hex digits leaves the button state and the colour as
          // they are.
          if (this.RegisterTextBox != null && this.RegisterTextBox.Text.Length > 0 && !Regex.IsMatch(this.RegisterTextBox.Text.ToString(), "^[a-fA-F0-9]+$"))
            return;
          int length = this.RegisterTextBox.Text.Length;
          // Exactly 54 characters enables the button; 53 or 55 disables it.
          if (length == 54)
          {
            this.RegisterButton.IsEnabled = true;
          }
          else
          {
            // Deleting all typed text brings the placeholder back. Assigning Text here raises
            // TextChanged again before the flag is cleared.
            if (this.m_isPincodeEntered && length == 0)
            {
              this.RegisterTextBox.Text = RpUIres.cbm;
              this.RegisterTextBox.Foreground = ThemeTable.Singleton().getInstanceOfViewModelTheme().PlaceholderColor;
              this.m_isPincodeEntered = false;
              return;
            }
            this.RegisterButton.IsEnabled = false;
          }
          // Any accepted non-empty text counts as typed input and gets the primary colour.
          if (length > 0)
          {
            this.RegisterTextBox.Foreground = ThemeTable.Singleton().getInstanceOfViewModelTheme().PrimaryTextColor;
            this.m_isPincodeEntered = true;
          }
        }

        public void UpdateTextBoxColor()
        {
          this.RegisterTextBox.Foreground = this.m_isPincodeEntered ? ThemeTable.Singleton().getInstanceOfViewModelTheme().PrimaryTextColor : ThemeTable.Singleton().getInstanceOfViewModelTheme().PlaceholderColor;
        }

        /// <summary>
        /// Resizes the box, then compares positions in RegisterGuideRoot coordinates and pushes the
        /// box down if RegisterDetail reaches into it.
        /// </summary>
        public void AdjustTextBoxAlignmentIfNeeded()
        {
          this.RegisterTextBox.Width = ThemeTable.Singleton().getLargeText() * 14.0;
          this.RegisterTextBox.Height = ThemeTable.Singleton().getLargeText() * 15.0;
          this.RegisterTextBox.Margin = new Thickness(4.0);
          // Layout must be updated so that TranslatePoint sees the new size and margin.
          this.RegisterTextBox.UpdateLayout();
          Point point = this.RegisterDetail.TranslatePoint(new Point(4.0, 4.0), this.RegisterGuideRoot);
          double detailBottom = point.Y + this.RegisterDetail.RenderSize.Height;
          point = this.RegisterTextBox.TranslatePoint(new Point(4.0, 4.0), this.RegisterGuideRoot);
          double textBoxTop = point.Y;
          if (detailBottom < textBoxTop)
            return;
          // For example, a detail bottom of 100 and a box top of 90 give 100 + 20 - 90 = 30, so
          // the top margin becomes 180.
          double overlap = detailBottom + REGISTER_TEXTBOX_OFFSET - textBoxTop;
          this.RegisterTextBox.Margin = new Thickness(4.0, 6.0 * overlap, 4.0, 4.0);
          this.RegisterTextBox.UpdateLayout();
        }

        private void textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
          // Hex or empty input passes unchanged.
          if (Regex.IsMatch(e.Text, "^[a-fA-F0-9]+$") || e.Text.Length <= 0)
            return;
          e.Handled = true;
          int length = e.Text.Length;
          TextBox textBox = sender as TextBox;
          int caretIndex = textBox.CaretIndex;
          // The rejected text is removed from the whole box, and the caret moves back by its
          // length, clamped at 0. For example, input 'g' with the caret at 5 leaves the caret at
          // 4.
          textBox.Text = textBox.Text.Replace(e.Text.ToString(), string.Empty);
          textBox.CaretIndex = Math.Max(0, caretIndex - length);
        }

        private void RegisterTextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
          // Only paste is blocked; other commands run normally.
          if (e.Command != ApplicationCommands.Paste)
            return;
          e.Handled = true;
        }

        private void Register_PreviewKeyDown(object sender, KeyEventArgs e)
        {
          // While the placeholder is shown, Backspace and Right are swallowed so that the
          // placeholder cannot be edited.
          if (this.RegisterTextBox.Text != RpUIres.cbm)
            return;
          if (e.Key == Key.Back || e.Key == Key.Right)
            e.Handled = true;
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
          RegisterGuideWpfEventArgs eventArgs = new RegisterGuideWpfEventArgs();
          eventArgs.result = REGISTER_GUIDE_WPF_EVENT.REGISTER_GUIDE_WPF_EVENT_CANCEL;
          this.RegisterGuideWpfEvent(sender, eventArgs);
        }

        private void RegisterButton_Click(object sender, RoutedEventArgs e)
        {
          RegisterGuideWpfEventArgs eventArgs = new RegisterGuideWpfEventArgs();
          eventArgs.result = REGISTER_GUIDE_WPF_EVENT.REGISTER_GUIDE_WPF_EVENT_REGISTER;
          // The event's sender is the button, not this control.
          eventArgs.pinCode = this.RegisterTextBox.Text;
          this.RegisterGuideWpfEvent(sender, eventArgs);
        }
    }
}
