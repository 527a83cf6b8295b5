/*
 * Holds the theme values the UI binds to: thirteen brushes, twelve images and three font sizes,
 * each behind a property whose setter raises PropertyChanged so bound elements redraw. ThemeTable
 * writes every one of these properties when it applies a dark or light theme and recomputes fonts;
 * this class never picks values itself. Brush and font setters skip the event when the new value
 * equals the old one, while image setters raise it on every assignment. All events go through one
 * helper that builds the event arguments from a property name string.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace RemoteplayUI
{
    /// <summary>
    /// Implements INotifyPropertyChanged so that a binding to an instance refreshes when a property
    /// is reassigned. The instance is created by ThemeTable and handed out through
    /// getInstanceOfViewModelTheme, and every property stays null or zero until ThemeTable's
    /// constructor fills it.
    /// </summary>
    public class BindViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised once per changed property, with the name as written in the setter; it stays null
        /// while no binding has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing fields for the brushes; each holds the exact brush object last assigned, which
        /// ThemeTable takes from its static dark or light set.
        /// </summary>
        private SolidColorBrush pageBackgroundColor;
        private SolidColorBrush listBackgroundColor;
        private SolidColorBrush primaryTextColor;
        private SolidColorBrush secondaryTextColor;
        private SolidColorBrush disableTextColor;
        private SolidColorBrush primaryButtonBackgroundColor;
        private SolidColorBrush primaryButtonForegroundColor;
        private SolidColorBrush accentTextColor;
        private SolidColorBrush textFieldBackgroundColor;
        private SolidColorBrush textFieldStrokeColor;
        private SolidColorBrush listItemHilightColor;
        private SolidColorBrush placeholderColor;
        private SolidColorBrush primaryButtonBackgroundDisableColor;

        /// <summary>
        /// Backing fields for the images; each is replaced by a newly decoded ImageSource whenever
        /// ThemeTable applies a theme.
        /// </summary>
        private ImageSource topImage;
        private ImageSource settingsIcon;
        private ImageSource controllerIcon;
        private ImageSource backIcon;
        private ImageSource ps4ButtonIcon;
        private ImageSource ps5ButtonIcon;
        private ImageSource asteriskImage;
        private ImageSource passcodeGuideImage;
        private ImageSource clientImage;
        private ImageSource connectingDotImage;
        private ImageSource hostPS5Image;
        private ImageSource hostPS4Image;

        /// <summary>
        /// Font sizes computed by ThemeTable as a fixed ratio times the helper's LargeText value;
        /// they are 0 until the first applyFont.
        /// </summary>
        private double smallFontSize;
        private double normalFontSize;
        private double largeFontSize;

        /// <summary>
        /// Each setter passes its name as a literal, so the string must match the property name
        /// exactly or bindings on that property never refresh; CallerMemberName only supplies a
        /// name when a caller omits it. A null PropertyChanged means no subscribers, and then no
        /// event is raised.
        /// </summary>
        void NotifyPropertiesChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Set by applyFont to 0.7 times LargeText; for a LargeText of 20 that gives 14.
        /// </summary>
        public double SmallFontSize
        {
            get
            {
                return smallFontSize;
            }
            set
            {
                // Plain double comparison: the event fires only when the size actually changes, so
                // a refresh with an unchanged text size raises nothing for the fonts. A NaN
                // compares unequal to itself and would raise the event on every assignment.
                if (smallFontSize != value)
                {
                    smallFontSize = value;
                    NotifyPropertiesChanged("SmallFontSize");
                }
            }
        }
        /// <summary>
        /// Set to 0.85 times LargeText, so 17 when LargeText is 20.
        /// </summary>
        public double NormalFontSize
        {
            get
            {
                return normalFontSize;
            }
            set
            {
                if (normalFontSize != value)
                {
                    normalFontSize = value;
                    NotifyPropertiesChanged("NormalFontSize");
                }
            }
        }
        /// <summary>
        /// Uses a ratio of 1.0, so it equals LargeText itself.
        /// </summary>
        public double LargeFontSize
        {
            get
            {
                return largeFontSize;
            }
            set
            {
                if (largeFontSize != value)
                {
                    largeFontSize = value;
                    NotifyPropertiesChanged("LargeFontSize");
                }
            }
        }

        /// <summary>
        /// The dark theme assigns a near-black brush and the light theme a light grey one, both at
        /// alpha 0x99.
        /// </summary>
        public SolidColorBrush PageBackgroundColor
        {
            get
            {
                return pageBackgroundColor;
            }
            set
            {
                // SolidColorBrush does not overload !=, so this is a reference check: assigning
                // the same brush object raises nothing, but a different brush with an identical
                // color still raises the event. ThemeTable reuses static brush objects, so
                // reapplying the same theme leaves brush bindings quiet.
                if (pageBackgroundColor != value)
                {
                    pageBackgroundColor = value;
                    NotifyPropertiesChanged("PageBackgroundColor");
                }
            }
        }
        /// <summary>
        /// Same reference rule as the other brush setters; only a switch between the dark and light
        /// instance triggers a refresh.
        /// </summary>
        public SolidColorBrush ListBackgroundColor
        {
            get
            {
                return listBackgroundColor;
            }
            set
            {
                if (listBackgroundColor != value)
                {
                    listBackgroundColor = value;
                    NotifyPropertiesChanged("ListBackgroundColor");
                }
            }
        }
        /// <summary>
        /// The dark theme pairs white text with the dark page brush, and the light theme pairs
        /// black text with the light one, both at alpha 0x99.
        /// </summary>
        public SolidColorBrush PrimaryTextColor
        {
            get
            {
                return primaryTextColor;
            }
            set
            {
                if (primaryTextColor != value)
                {
                    primaryTextColor = value;
                    NotifyPropertiesChanged("PrimaryTextColor");
                }
            }
        }
        public SolidColorBrush SecondaryTextColor
        {
            get
            {
                return secondaryTextColor;
            }
            set
            {
                if (secondaryTextColor != value)
                {
                    secondaryTextColor = value;
                    NotifyPropertiesChanged("SecondaryTextColor");
                }
            }
        }
        public SolidColorBrush AccentTextColor
        {
            get
            {
                return accentTextColor;
            }
            set
            {
                if (accentTextColor != value)
                {
                    accentTextColor = value;
                    NotifyPropertiesChanged("AccentTextColor");
                }
            }
        }
        /// <summary>
        /// Receives the dark or light disabled-text brush in the same applySetting pass as the
        /// other text colors.
        /// </summary>
        public SolidColorBrush DisableTextColor
        {
            get
            {
                return disableTextColor;
            }
            set
            {
                if (disableTextColor != value)
                {
                    disableTextColor = value;
                    NotifyPropertiesChanged("DisableTextColor");
                }
            }
        }

        /// <summary>
        /// Its dark value has the same color as the dark primary text brush, but it is a separate
        /// object, so the two bindings never share a brush instance.
        /// </summary>
        public SolidColorBrush PrimaryButtonBackgroundColor
        {
            get
            {
                return primaryButtonBackgroundColor;
            }
            set
            {
                if (primaryButtonBackgroundColor != value)
                {
                    primaryButtonBackgroundColor = value;
                    NotifyPropertiesChanged("PrimaryButtonBackgroundColor");
                }
            }
        }
        public SolidColorBrush PrimaryButtonForegroundColor
        {
            get
            {
                return primaryButtonForegroundColor;
            }
            set
            {
                if (primaryButtonForegroundColor != value)
                {
                    primaryButtonForegroundColor = value;
                    NotifyPropertiesChanged("PrimaryButtonForegroundColor");
                }
            }
        }
        /// <summary>
        /// The only brush whose dark value is fully opaque (alpha 0xFF); its light value uses alpha
        /// 0x99 like most of the others.
        /// </summary>
        public SolidColorBrush PrimaryButtonBackgroundDisableColor
        {
            get
            {
                return primaryButtonBackgroundDisableColor;
            }
            set
            {
                if (primaryButtonBackgroundDisableColor != value)
                {
                    primaryButtonBackgroundDisableColor = value;
                    NotifyPropertiesChanged("PrimaryButtonBackgroundDisableColor");
                }
            }
        }
        public SolidColorBrush TextFieldBackgroundColor
        {
            get
            {
                return textFieldBackgroundColor;
            }
            set
            {
                if (textFieldBackgroundColor != value)
                {
                    textFieldBackgroundColor = value;
                    NotifyPropertiesChanged("TextFieldBackgroundColor");
                }
            }
        }
        public SolidColorBrush TextFieldStrokeColor
        {
            get
            {
                return textFieldStrokeColor;
            }
            set
            {
                if (textFieldStrokeColor != value)
                {
                    textFieldStrokeColor = value;
                    NotifyPropertiesChanged("TextFieldStrokeColor");
                }
            }
        }
        /// <summary>
        /// Both its dark and light brushes use alpha 0x1F, which is far more transparent than any
        /// other brush here.
        /// </summary>
        public SolidColorBrush ListItemHilightColor
        {
            get
            {
                return listItemHilightColor;
            }
            set
            {
                if (listItemHilightColor != value)
                {
                    listItemHilightColor = value;
                    NotifyPropertiesChanged("ListItemHilightColor");
                }
            }
        }
        public SolidColorBrush PlaceholderColor
        {
            get
            {
                return placeholderColor;
            }
            set
            {
                if (placeholderColor != value)
                {
                    placeholderColor = value;
                    NotifyPropertiesChanged("PlaceholderColor");
                }
            }
        }

        /// <summary>
        /// Image setters have no equality check, so every assignment raises PropertyChanged.
        /// ThemeTable decodes a new ImageSource on each theme application, and this is how bound
        /// images learn that they must reload.
        /// </summary>
        public ImageSource TopImage
        {
            get
            {
                return topImage;
            }
            set
            {
                topImage = value;
                NotifyPropertiesChanged("TopImage");
            }
        }
        public ImageSource SettingsIcon
        {
            get
            {
                return settingsIcon;
            }
            set
            {
                settingsIcon = value;
                NotifyPropertiesChanged("SettingsIcon");
            }
        }
        public ImageSource ControllerIcon
        {
            get
            {
                return controllerIcon;
            }
            set
            {
                controllerIcon = value;
                NotifyPropertiesChanged("ControllerIcon");
            }
        }
        public ImageSource BackIcon
        {
            get
            {
                return backIcon;
            }
            set
            {
                backIcon = value;
                NotifyPropertiesChanged("BackIcon");
            }
        }
        /// <summary>
        /// Like the other icons, it gets the resource ending in _black under the dark theme and the
        /// one ending in _white under the light theme.
        /// </summary>
        public ImageSource Ps4ButtonIcon
        {
            get
            {
                return ps4ButtonIcon;
            }
            set
            {
                ps4ButtonIcon = value;
                NotifyPropertiesChanged("Ps4ButtonIcon");
            }
        }
        public ImageSource Ps5ButtonIcon
        {
            get
            {
                return ps5ButtonIcon;
            }
            set
            {
                ps5ButtonIcon = value;
                NotifyPropertiesChanged("Ps5ButtonIcon");
            }
        }
        /// <summary>
        /// It is decoded through drawingBitmapToImageSource, so on a right-to-left locale it
        /// arrives mirrored, like every other image here.
        /// </summary>
        public ImageSource AsteriskImage
        {
            get
            {
                return asteriskImage;
            }
            set
            {
                asteriskImage = value;
                NotifyPropertiesChanged("AsteriskImage");
            }
        }
        public ImageSource PasscodeGuideImage
        {
            get
            {
                return passcodeGuideImage;
            }
            set
            {
                passcodeGuideImage = value;
                NotifyPropertiesChanged("PasscodeGuideImage");
            }
        }
        public ImageSource ClientImage
        {
            get
            {
                return clientImage;
            }
            set
            {
                clientImage = value;
                NotifyPropertiesChanged("ClientImage");
            }
        }
        /// <summary>
        /// Takes the opposite variant from the icons: the dark theme assigns the _white dot
        /// resource and the light theme the _black one.
        /// </summary>
        public ImageSource ConnectingDotImage
        {
            get
            {
                return connectingDotImage;
            }
            set
            {
                connectingDotImage = value;
                NotifyPropertiesChanged("ConnectingDotImage");
            }
        }
        /// <summary>
        /// The dark theme uses the resource without a color suffix and the light theme the one
        /// ending in _black.
        /// </summary>
        public ImageSource HostPS5Image
        {
            get
            {
                return hostPS5Image;
            }
            set
            {
                hostPS5Image = value;
                NotifyPropertiesChanged("HostPS5Image");
            }
        }

        /// <summary>
        /// Follows the same suffix rule as HostPS5Image, and both are reassigned together on every
        /// theme change.
        /// </summary>
        public ImageSource HostPS4Image
        {
            get
            {
                return hostPS4Image;
            }
            set
            {
                hostPS4Image = value;
                NotifyPropertiesChanged("HostPS4Image");
            }
        }
	}
}
