/*
 * Shows an optional title and message, each collapsed when its text is null or empty, and reports
 * the height they occupy. The constructor applies locale font adjustments and binds to a fixed set
 * of colors and font sizes rather than the theme table. Init runs before GetHeight, which depends
 * on layout having produced actual heights.
 */
namespace RemoteplayUI
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Markup;

    public partial class DialogMessageWPF : UserControl, IComponentConnector
    {
        public DialogMessageWPF()
        {
            this.InitializeComponent();
            LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
            // The anonymous object exposes the same property names as DeviceListItem, so the same
            // bindings resolve here with fixed values.
            this.DataContext =
                new
                {
                    PrimaryTextColor = new SolidColorBrush(Color.FromArgb(33, 33, 33, 33)),
                    SecondaryTextColor = new SolidColorBrush(Color.FromArgb(20, 0, 0, 0)),
                    ListItemHilightColor = new SolidColorBrush(Color.FromArgb(42, 0, 0, 0)),
                    NormalFontSize = 16.0,
                    SmallFontSize = 13.0,
                };
        }

        /// <summary>
        /// Null and empty title or message are treated alike: the text block is collapsed and its
        /// text left as it was.
        /// </summary>
        public void Init(string title, string message)
        {
            if (title != null)
            {
                if (title.Length > 0)
                {
                    this.TextBlockTitle.Text = title;
                    this.TextBlockTitle.Visibility = Visibility.Visible;
                }
                else
                {
                    this.TextBlockTitle.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                this.TextBlockTitle.Visibility = Visibility.Collapsed;
            }

            if (message != null && message.Length > 0)
            {
                this.TextBlockMessage.Text = message;
                this.TextBlockMessage.Visibility = Visibility.Visible;
            }
            else
            {
                this.TextBlockMessage.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Forces centered, left-to-right message text, whatever alignment and direction it had
        /// before.
        /// </summary>
        public void UpdateMessageLayoutForErrorCode()
        {
            this.TextBlockMessage.TextAlignment = TextAlignment.Center;
            this.TextBlockMessage.FlowDirection = FlowDirection.LeftToRight;
        }

        /// <summary>
        /// Adds the message height and its top margin only when the message is visible; the title's
        /// ActualHeight is added as is, which is 0 once a collapsed title has been laid out.
        /// </summary>
        public double GetHeight()
        {
            double actualHeight = this.TextBlockTitle.ActualHeight;
            if (this.TextBlockMessage.Visibility == Visibility.Visible)
            {
                actualHeight +=
                    this.TextBlockMessage.ActualHeight
                    + this.TextBlockMessage.Margin.Top;
            }

            return actualHeight
                + this.ViewMessage.Margin.Bottom
                + this.ViewMessage.Margin.Top;
        }
    }
}
