/*
 * Shows a titled list of device names with their login dates above a cancel button, and reports
 * the user's choice through DeviceListWpfEvent. The caller calls Init first, then AddListItem for
 * each entry, then one of the UpdateListHeight overloads to size the list from measured text.
 * GetDeviceListHeight then sums title, list and button heights and caps the total at
 * MaxDialogHeight by shrinking the list. A left mouse press on the list, Enter or Space on a
 * selected item, and the cancel button each raise the event with an EVENT_SELECTED_DEVICE or
 * EVENT_CANCEL result.
 */
namespace RemoteplayUI
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Markup;

    public partial class DeviceListWPF : UserControl, IComponentConnector, IStyleConnector
    {
        private const int ItemHeight = 40;
        private const int LineSpacing = 2;
        private const int DateTextWidth = 360;
        /// <summary>
        /// Cap on the total height of title, list and button, used by UpdateListHeight(string) and
        /// GetDeviceListHeight.
        /// </summary>
        private const double MaxDialogHeight = 123.8;

        /// <summary>
        /// Raised for selections and for cancel; handlers read result first, because selectedIndex
        /// only carries meaning for EVENT_SELECTED_DEVICE.
        /// </summary>
        public event DeviceListWpfEventHandler DeviceListWpfEvent;

        /// <summary>
        /// Row model bound by the list's item template; besides the text it carries the theme's
        /// brushes and font sizes so each row can bind to them directly.
        /// </summary>
        public class DeviceListItem
        {
            private string deviceName;

            private string loginDate;

            private SolidColorBrush primaryTextColor;

            private SolidColorBrush secondaryTextColor;

            private SolidColorBrush listItemHilightColor;

            private double smallFontSize;

            private double normalFontSize;

            /// <summary>
            /// Reads the theme's colors and font sizes once, when the row is created.
            /// </summary>
            public DeviceListItem(string name, string date)
            {
                this.DeviceName = name;
                this.LoginDate = date;
                this.PrimaryTextColor = ThemeTable.Singleton().getInstanceOfViewModelTheme().PrimaryTextColor;
                this.SecondaryTextColor = ThemeTable.Singleton().getInstanceOfViewModelTheme().SecondaryTextColor;
                this.ListItemHilightColor = ThemeTable.Singleton().getInstanceOfViewModelTheme().ListItemHilightColor;
                this.NormalFontSize = ThemeTable.Singleton().getInstanceOfViewModelTheme().NormalFontSize;
                this.SmallFontSize = ThemeTable.Singleton().getInstanceOfViewModelTheme().SmallFontSize;
            }

            public string DeviceName
            {
                get { return this.deviceName; }
                set { this.deviceName = value; }
            }

            public string LoginDate
            {
                get { return this.loginDate; }
                set { this.loginDate = value; }
            }

            public SolidColorBrush PrimaryTextColor
            {
                get { return this.primaryTextColor; }
                set { this.primaryTextColor = value; }
            }

            public SolidColorBrush SecondaryTextColor
            {
                get { return this.secondaryTextColor; }
                set { this.secondaryTextColor = value; }
            }

            public SolidColorBrush ListItemHilightColor
            {
                get { return this.listItemHilightColor; }
                set { this.listItemHilightColor = value; }
            }

            public double SmallFontSize
            {
                get { return this.smallFontSize; }
                set { this.smallFontSize = value; }
            }

            public double NormalFontSize
            {
                get { return this.normalFontSize; }
                set { this.normalFontSize = value; }
            }
        }

        /// <summary>
        /// Backing store for the list box; Init binds it as ItemsSource, so rows added later appear
        /// without further calls.
        /// </summary>
        private ObservableCollection<DeviceListItem> deviceListItems =
            new ObservableCollection<DeviceListItem>();
        public DeviceListWPF()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Must run before the list is used: it binds the theme as DataContext and the item
        /// collection as the list's source.
        /// </summary>
        public void Init(float scale, string titleString, string buttonString)
        {
            this.CancelButton.Content = buttonString;
            this.TextBlockTitle.Text = titleString;
            this.DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
            this.listBoxDeviceList.ItemsSource = this.deviceListItems;
            this.UpdateLayout();
            // Passing true makes the handler run even after an inner element has marked the mouse
            // press handled, as list items do when a click selects them.
            this.listBoxDeviceList.AddHandler(
                UIElement.MouseDownEvent,
                new MouseButtonEventHandler(this.ListBoxDeviceList_MouseDown),
                true);
        }

        /// <summary>
        /// A null name or date is dropped silently, so the list can hold fewer rows than calls.
        /// </summary>
        public void AddListItem(string deviceNameStr, string loginDateStr)
        {
            if (deviceNameStr == null || loginDateStr == null)
            {
                return;
            }

            this.deviceListItems.Add(new DeviceListItem(deviceNameStr, loginDateStr));
        }

        /// <summary>
        /// Gives each row the title text's height at the title font plus 5, plus 6 overall; for 3
        /// rows with text 20 high the list becomes 3 * 25 + 6 = 81.
        /// </summary>
        public void UpdateListHeight()
        {
            int itemCount = this.deviceListItems.Count;
            FormattedText formattedText =
                new FormattedText(
                    this.TextBlockTitle.Text,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(
                        this.TextBlockTitle.FontFamily,
                        this.TextBlockTitle.FontStyle,
                        this.TextBlockTitle.FontWeight,
                        this.TextBlockTitle.FontStretch),
                    this.TextBlockTitle.FontSize,
                    Brushes.Black,
                    VisualTreeHelper.GetDpi(this).DpiScaleX);
            double listHeight =
                itemCount
                * (formattedText.Height + 5.0)
                + 6.0;
            this.listBoxDeviceList.Height = listHeight;
        }

        /// <summary>
        /// Sizes rows for date text that may wrap at DateTextWidth, then decides how scrolling
        /// behaves depending on whether the list fits under MaxDialogHeight.
        /// </summary>
        public void UpdateListHeight(string dateString)
        {
            int itemCount = this.deviceListItems.Count;
            FormattedText formattedText =
                new FormattedText(
                    dateString,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(
                        this.TextBlockTitle.FontFamily,
                        this.TextBlockTitle.FontStyle,
                        this.TextBlockTitle.FontWeight,
                        this.TextBlockTitle.FontStretch),
                    ThemeTable.Singleton().getInstanceOfViewModelTheme().NormalFontSize,
                    Brushes.Black,
                    VisualTreeHelper.GetDpi(this).DpiScaleX);
            // Lines per row are the truncated width / 360 + 2; a 500-wide date gives (int)3.39 = 3
            // lines, so with text 20 high a row is 3 * 22 + 5 = 71, and 2 rows give 148.
            double listHeight =
                ((int)(formattedText.Width / DateTextWidth + 2.0)
                * (formattedText.Height + 2.0)
                + 5.0) * itemCount + 6.0;
            FormattedText titleText =
                new FormattedText(
                    this.TextBlockTitle.Text,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(
                        this.TextBlockTitle.FontFamily,
                        this.TextBlockTitle.FontStyle,
                        this.TextBlockTitle.FontWeight,
                        this.TextBlockTitle.FontStretch),
                    ThemeTable.Singleton().getInstanceOfViewModelTheme().NormalFontSize,
                    Brushes.Black,
                    VisualTreeHelper.GetDpi(this).DpiScaleX);
            // Estimates the title's wrapped line count the same way, from its width at the normal
            // font size over the title block's width.
            int titleLineCount = (int)(titleText.Width / this.TextBlockTitle.Width + 2.0);
            double titleHeight =
                this.TextBlockTitle.Margin.Top
                + titleLineCount * titleText.Height
                + this.TextBlockTitle.Margin.Bottom;
            double cancelButtonHeight =
                this.CancelButton.Margin.Top
                + this.CancelButton.Margin.Bottom
                + this.CancelButton.Height;
            // If the list fits in the space left after title and button, it only gets a right
            // margin of 2; otherwise its vertical scroll bar is disabled.
            if (MaxDialogHeight - (titleHeight + cancelButtonHeight) > listHeight)
            {
                this.listBoxDeviceList.Margin =
                    new Thickness(
                        this.listBoxDeviceList.Margin.Left,
                        this.listBoxDeviceList.Margin.Top,
                        2.0,
                        this.listBoxDeviceList.Margin.Bottom);
            }
            else
            {
                // The ScrollViewer lives inside the list box's template, so it has to be found in
                // the visual tree; if none is found the scroll setting is skipped.
                ScrollViewer scrollViewer =
                    this.FindScrollViewer(this.listBoxDeviceList) as ScrollViewer;
                if (scrollViewer != null)
                {
                    scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
            }

            // The computed height is applied in both cases.
            this.listBoxDeviceList.Height = listHeight;
        }

        /// <summary>
        /// Depth-first search that returns the first element whose type is exactly ScrollViewer, so
        /// subclasses do not match; returns null when none is found or m is null.
        /// </summary>
        private Visual FindScrollViewer(Visual m)
        {
            if (m != null)
            {
                if (m.GetType() == typeof(ScrollViewer))
                {
                    return m;
                }

                Visual visual = null;
                // Applying the template first creates the templated children, so the search also
                // works before the control has been laid out.
                if (m is FrameworkElement)
                {
                    (m as FrameworkElement).ApplyTemplate();
                }

                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(m); i++)
                {
                    Visual m2 =
                        VisualTreeHelper.GetChild(m, i) as Visual;
                    visual = this.FindScrollViewer(m2);
                    if (visual != null)
                    {
                        break;
                    }
                }

                return visual;
            }

            return null;
        }

        /// <summary>
        /// Adds title, list and button heights plus their vertical margins; when an ActualHeight is
        /// 2 or less (not laid out yet) it falls back to LineHeight, 29 per row, or the button's
        /// Height.
        /// </summary>
        public double GetDeviceListHeight()
        {
            double totalHeight =
                this.TextBlockTitle.Margin.Bottom
                + this.TextBlockTitle.Margin.Top;
            double titleHeight =
                this.TextBlockTitle.ActualHeight > 2.0
                    ? this.TextBlockTitle.ActualHeight
                    : this.TextBlockTitle.LineHeight;
            totalHeight += titleHeight;
            double listHeight =
                this.listBoxDeviceList.ActualHeight > 2.0
                    ? this.listBoxDeviceList.ActualHeight
                    : 29.0 * this.deviceListItems.Count;
            totalHeight += listHeight;
            double cancelButtonHeight =
                this.CancelButton.ActualHeight > 2.0
                    ? this.CancelButton.ActualHeight
                    : this.CancelButton.Height;
            totalHeight += cancelButtonHeight;
            double cancelButtonMargins =
                this.CancelButton.Margin.Bottom
                + this.CancelButton.Margin.Top;
            totalHeight += cancelButtonMargins;
            // If the total exceeds the cap, the list is shortened by the excess and the cap is
            // returned; a total of 150 shortens the list by 26.2 and returns 123.8.
            if (MaxDialogHeight < totalHeight)
            {
                this.listBoxDeviceList.Height = this.listBoxDeviceList.ActualHeight
                    - (totalHeight - MaxDialogHeight);
                totalHeight = MaxDialogHeight;
                // Re-runs layout so the list's new height takes effect.
                this.listBoxDeviceList.UpdateLayout();
            }

            return totalHeight;
        }

        /// <summary>
        /// Fires only for the left button and only while an item is selected.
        /// </summary>
        private void ListBoxDeviceList_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && this.listBoxDeviceList.SelectedIndex >= 0)
            {
                DeviceListWpfEventArgs deviceListWpfEventArgs =
                    new DeviceListWpfEventArgs();
                deviceListWpfEventArgs.result =
                    DEVICE_LIST_WPF_EVENT.EVENT_SELECTED_DEVICE;
                deviceListWpfEventArgs.selectedIndex =
                    this.listBoxDeviceList.SelectedIndex;
                this.DeviceListWpfEvent(sender, deviceListWpfEventArgs);
            }
        }

        private void ListBoxItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ignores the event unless the key is reported as down.
            if ((e.KeyStates & KeyStates.Down) != KeyStates.Down)
            {
                return;
            }

            Key key = e.Key;
            // Only Enter or Space with a selected item counts as choosing a device.
            if ((key != Key.Enter && key != Key.Space) || this.listBoxDeviceList.SelectedIndex < 0)
            {
                return;
            }

            DeviceListWpfEventArgs deviceListWpfEventArgs =
                new DeviceListWpfEventArgs();
            deviceListWpfEventArgs.result =
                DEVICE_LIST_WPF_EVENT.EVENT_SELECTED_DEVICE;
            deviceListWpfEventArgs.selectedIndex =
                this.listBoxDeviceList.SelectedIndex;
            this.DeviceListWpfEvent(sender, deviceListWpfEventArgs);
        }

        /// <summary>
        /// Sends EVENT_CANCEL and leaves selectedIndex at its default of 0, so receivers must not
        /// read it for this result.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DeviceListWpfEvent(
                sender,
                new DeviceListWpfEventArgs()
                {
                    result = DEVICE_LIST_WPF_EVENT.EVENT_CANCEL,
                });
        }
    }
}
