/*
 * Keeps one shared BindViewModel in step with the system's app theme and text size. The static
 * constructor builds a dark and a light brush for each color slot, plus three font ratios. The
 * instance constructor then creates the view model and a SystemInformationHelper, picks dark or
 * light from AppsUseLightThemeState, and applies fonts. getCurrentTheme repeats both steps only
 * when the helper reports an update. Images are re-read from resources and re-encoded on every
 * application, mirrored for right-to-left locales, while the brushes are shared static objects.
 */
using ColorRGBA = System.Drawing.Color;
using System.Windows.Media;
using System.Windows.Media.Imaging;

class ThemeTable {
    /// <summary>
    /// Created on the first Singleton call; nothing in this class resets it.
    /// </summary>
    private static ThemeTable sInstance = null;

    /// <summary>
    /// The one view model this instance fills. It is handed out by getInstanceOfViewModelTheme and
    /// never replaced, so existing bindings keep tracking it.
    /// </summary>
    private RemoteplayUI.BindViewModel instanceOfViewModel;
    /// <summary>
    /// Source of the theme state and text size; its values are read again here only after
    /// UpdateSystemInformation returns true in getCurrentTheme.
    /// </summary>
    private SystemInformationService.SystemInformationHelper instanceOfHelper;

    /// <summary>
    /// Dark and light brushes for each of the thirteen view-model color slots, created once in the
    /// static constructor and shared by every instance. Because the same objects are assigned
    /// again, BindViewModel's reference check suppresses redundant events.
    /// </summary>
    private static SolidColorBrush darkPageBackgroundColor;
    private static SolidColorBrush lightPageBackgroundColor;
    private static SolidColorBrush darkListBackgroundColor;
    private static SolidColorBrush lightListBackgroundColor;
    private static SolidColorBrush darkListItemHilightColor;
    private static SolidColorBrush lightListItemHilightColor;
    private static SolidColorBrush darkPrimaryTextColor;
    private static SolidColorBrush lightPrimaryTextColor;
    private static SolidColorBrush darkSecondaryTextColor;
    private static SolidColorBrush lightSecondaryTextColor;
    private static SolidColorBrush darkAccentTextColor;
    private static SolidColorBrush lightAccentTextColor;
    private static SolidColorBrush darkDisableTextColor;
    private static SolidColorBrush lightDisableTextColor;
    private static SolidColorBrush darkPrimaryButtonBackgroundColor;
    private static SolidColorBrush lightPrimaryButtonBackgroundColor;
    private static SolidColorBrush darkPrimaryButtonForegroundColor;
    private static SolidColorBrush lightPrimaryButtonForegroundColor;
    private static SolidColorBrush darkPlaceholderColor;
    private static SolidColorBrush lightPlaceholderColor;
    private static SolidColorBrush darkPrimaryButtonBackgroundDisableColor;
    private static SolidColorBrush lightPrimaryButtonBackgroundDisableColor;
    private static SolidColorBrush darkTextFieldBackgroundColor;
    private static SolidColorBrush lightTextFieldBackgroundColor;
    private static SolidColorBrush darkTextFieldStrokeColor;
    private static SolidColorBrush lightTextFieldStrokeColor;

    /// <summary>
    /// Multipliers applied to the helper's LargeText to get the small, normal and large font sizes.
    /// </summary>
    private static double SMALLFONTRATIO;
    private static double NORMALFONTRATIO;
    private static double LARGEFONTRATIO;

    /// <summary>
    /// The first call constructs the instance, which reads the system state and fills the view
    /// model. Later calls return that instance without refreshing it, so getCurrentTheme must be
    /// called to pick up changes.
    /// </summary>
    public static ThemeTable Singleton() {
        if (sInstance == null) {
            sInstance = new ThemeTable();
        }
        return sInstance;
    }

    /// <summary>
    /// Public, so code can also build separate instances, each with its own view model and helper
    /// that Singleton callers never see. The static constructor has already run by this point,
    /// which is why the dark and light brushes are non-null here.
    /// </summary>
    public ThemeTable() {
        instanceOfViewModel = new RemoteplayUI.BindViewModel();
        instanceOfHelper = new SystemInformationService.SystemInformationHelper();

        // A state of exactly 0 selects the dark theme; any other value, for example 1, takes the
        // light branch.
        applySetting(instanceOfHelper.AppsUseLightThemeState == 0);
        // Fonts are applied after colors and images, and the same order is kept in
        // getCurrentTheme.
        applyFont();
    }

    public RemoteplayUI.BindViewModel getInstanceOfViewModelTheme() {
        return instanceOfViewModel;
    }

    /// <summary>
    /// Returns nothing and refreshes the view model in place. When UpdateSystemInformation returns
    /// false, no theme or font work is done at all, so no events fire.
    /// </summary>
    public void getCurrentTheme() {
        if (instanceOfHelper.UpdateSystemInformation()) {
            applySetting(instanceOfHelper.AppsUseLightThemeState == 0);
            applyFont();
        }
    }

    /// <summary>
    /// Assigns every brush and image slot from one side of the table. Brushes for an unchanged
    /// theme are the same objects and raise no event, while each image is decoded anew and always
    /// raises one.
    /// </summary>
    private void applySetting(bool isDarkMode) {
        if (isDarkMode == true) {
            instanceOfViewModel.PageBackgroundColor = darkPageBackgroundColor;
            instanceOfViewModel.ListBackgroundColor = darkListBackgroundColor;
            instanceOfViewModel.PrimaryTextColor = darkPrimaryTextColor;
            instanceOfViewModel.SecondaryTextColor = darkSecondaryTextColor;
            instanceOfViewModel.DisableTextColor = darkDisableTextColor;
            instanceOfViewModel.PrimaryButtonBackgroundColor = darkPrimaryButtonBackgroundColor;
            instanceOfViewModel.PrimaryButtonForegroundColor = darkPrimaryButtonForegroundColor;
            instanceOfViewModel.AccentTextColor = darkAccentTextColor;
            instanceOfViewModel.TextFieldBackgroundColor = darkTextFieldBackgroundColor;
            instanceOfViewModel.TextFieldStrokeColor = darkTextFieldStrokeColor;
            instanceOfViewModel.ListItemHilightColor = darkListItemHilightColor;
            instanceOfViewModel.PlaceholderColor = darkPlaceholderColor;
            instanceOfViewModel.PrimaryButtonBackgroundDisableColor = darkPrimaryButtonBackgroundDisableColor;
            instanceOfViewModel.TopImage = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_ps_top_black);
            instanceOfViewModel.SettingsIcon = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_settings_black);
            instanceOfViewModel.ControllerIcon = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_controller_black);
            instanceOfViewModel.BackIcon = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_back_black);
            instanceOfViewModel.Ps4ButtonIcon = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_ps_black);
            instanceOfViewModel.Ps5ButtonIcon = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_ps_5_black);
            instanceOfViewModel.AsteriskImage = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.chat_password_asterisk_black);
            instanceOfViewModel.PasscodeGuideImage = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.chat_password_guide_black);
            instanceOfViewModel.ClientImage = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_user_black);
            instanceOfViewModel.ConnectingDotImage = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.settings_history_dot_white);
            instanceOfViewModel.HostPS4Image = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.quickaccess_host_images_ps4);
            instanceOfViewModel.HostPS5Image = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.quickaccess_host_images_ps5);
        } else {
            instanceOfViewModel.PageBackgroundColor = lightPageBackgroundColor;
            instanceOfViewModel.ListBackgroundColor = lightListBackgroundColor;
            instanceOfViewModel.PrimaryTextColor = lightPrimaryTextColor;
            instanceOfViewModel.SecondaryTextColor = lightSecondaryTextColor;
            instanceOfViewModel.DisableTextColor = lightDisableTextColor;
            instanceOfViewModel.PrimaryButtonBackgroundColor = lightPrimaryButtonBackgroundColor;
            instanceOfViewModel.PrimaryButtonForegroundColor = lightPrimaryButtonForegroundColor;
            instanceOfViewModel.AccentTextColor = lightAccentTextColor;
            instanceOfViewModel.TextFieldBackgroundColor = lightTextFieldBackgroundColor;
            instanceOfViewModel.TextFieldStrokeColor = lightTextFieldStrokeColor;
            instanceOfViewModel.ListItemHilightColor = lightListItemHilightColor;
            instanceOfViewModel.PlaceholderColor = lightPlaceholderColor;
            instanceOfViewModel.PrimaryButtonBackgroundDisableColor = lightPrimaryButtonBackgroundDisableColor;
            instanceOfViewModel.TopImage = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_ps_top_white);
            instanceOfViewModel.SettingsIcon = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_settings_white);
            instanceOfViewModel.ControllerIcon = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_controller_white);
            instanceOfViewModel.BackIcon = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_back_white);
            instanceOfViewModel.Ps4ButtonIcon = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_ps_white);
            instanceOfViewModel.Ps5ButtonIcon = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_ps_5_white);
            instanceOfViewModel.AsteriskImage = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.chat_password_asterisk_white);
            instanceOfViewModel.PasscodeGuideImage = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.chat_password_guide_white);
            instanceOfViewModel.ClientImage = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.common_user_white);
            instanceOfViewModel.ConnectingDotImage = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.settings_history_dot_black);
            instanceOfViewModel.HostPS4Image = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.quickaccess_host_images_ps4_black);
            instanceOfViewModel.HostPS5Image = drawingBitmapToImageSource(RemoteplayUI.Properties.Resources.quickaccess_host_images_ps5_black);
        }
    }

    /// <summary>
    /// Sets the three UI font sizes from the system text size. At 100 % text scale they are about
    /// 13, 16 and 18.67 device-independent pixels.
    /// </summary>
    private void applyFont() {
        // Example: with a LargeText of 20 the sizes are 14, 17 and 20. Unchanged sizes raise no
        // events, because the font setters compare values.
        instanceOfViewModel.SmallFontSize = SMALLFONTRATIO * instanceOfHelper.LargeText;
        instanceOfViewModel.NormalFontSize = NORMALFONTRATIO * instanceOfHelper.LargeText;
        instanceOfViewModel.LargeFontSize = LARGEFONTRATIO * instanceOfHelper.LargeText;

        // The caption font height is the default size times the text size, truncated to a
        // whole number by the uint cast; a fractional result is rounded down, not to nearest.
        uint captionFontHeight = (uint)(instanceOfHelper.LargeText * NativeMethods.DEFAULTFONTSIZE);
        // Hands the truncated height, cast to int, to the native call together with the device and
        // caption-font constants. This runs on every applyFont, including refreshes where the text
        // size did not change.
        NativeMethods.Win32SetSystemFontHeight(NativeMethods.DEVICENAME, NativeMethods.SYSTEMFONT_CAPTION, (int)captionFontHeight);
    }

    /// <summary>
    /// Reads the helper without calling UpdateSystemInformation, so it reflects the last refresh.
    /// It compares against SystemInformationConstants.SYSTEM_INFORMATION_TRUE rather than using the
    /// 0 test that chooses dark mode.
    /// </summary>
    public bool isLightTheme() {
        return instanceOfHelper.AppsUseLightThemeState == SystemInformationConstants.SYSTEM_INFORMATION_TRUE;
    }

    /// <summary>
    /// Also returns the last-read value without refreshing; it is the same multiplier applyFont
    /// uses.
    /// </summary>
    public double getLargeText() {
        return instanceOfHelper.LargeText;
    }

    /// <summary>
    /// Converts a resource bitmap to a WPF image by round-tripping it through PNG in memory. A null
    /// bitmap yields a null image, which bound elements receive as no image.
    /// </summary>
    private ImageSource drawingBitmapToImageSource(System.Drawing.Bitmap bitmapIcon) {
        if (bitmapIcon == null) {
            return null;
        }

        var imageStream = new System.IO.MemoryStream();

        if (RemoteplayUI.LocaleChecker.IsRtl()) {
            // RotateFlip changes the passed bitmap itself before it is encoded, so the encoded PNG
            // and the returned image are both mirrored left to right.
            bitmapIcon.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
        }

        bitmapIcon.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
        // A PNG encoded from one bitmap holds a single image, so the first frame is the whole
        // picture.
        return new PngBitmapDecoder(imageStream, BitmapCreateOptions.None, BitmapCacheOption.Default).Frames[0];
    }

    /// <summary>
    /// Runs once, before the first ThemeTable instance or static member is used, so the brushes
    /// exist before any constructor calls applySetting. Color here is System.Windows.Media.Color,
    /// whose FromArgb takes alpha first, then the red, green and blue bytes.
    /// </summary>
    static ThemeTable() {
        darkPageBackgroundColor = new SolidColorBrush(Color.FromArgb(0x99, 0x9, 0x9, 0x9));
        lightPageBackgroundColor = new SolidColorBrush(Color.FromArgb(0x99, 0xE1, 0xE1, 0xE1));
        darkListBackgroundColor = new SolidColorBrush(Color.FromArgb(0x99, 0x2F, 0x2F, 0x2F));
        lightListBackgroundColor = new SolidColorBrush(Color.FromArgb(0x99, 0xE1, 0xE1, 0xE1));
        darkListItemHilightColor = new SolidColorBrush(Color.FromArgb(0x1F, 0x10, 0x10, 0x10));
        lightListItemHilightColor = new SolidColorBrush(Color.FromArgb(0x1F, 0x0, 0x0, 0x0));
        darkPrimaryTextColor = new SolidColorBrush(Color.FromArgb(0x99, 0xFF, 0xFF, 0xFF));
        lightPrimaryTextColor = new SolidColorBrush(Color.FromArgb(0x99, 0x0, 0x0, 0x0));
        darkSecondaryTextColor = new SolidColorBrush(Color.FromArgb(0x99, 0xBD, 0xBD, 0xBD));
        lightSecondaryTextColor = new SolidColorBrush(Color.FromArgb(0x99, 0x63, 0x63, 0x63));
        darkAccentTextColor = new SolidColorBrush(Color.FromArgb(0x99, 0xB0, 0xD6, 0x72));
        lightAccentTextColor = new SolidColorBrush(Color.FromArgb(0x99, 0x0, 0x8D, 0x69));
        darkDisableTextColor = new SolidColorBrush(Color.FromArgb(0x99, 0x26, 0x4F, 0x53));
        lightDisableTextColor = new SolidColorBrush(Color.FromArgb(0x99, 0x27, 0x28, 0x29));
        darkPrimaryButtonBackgroundColor = new SolidColorBrush(Color.FromArgb(0x99, 0xFF, 0xFF, 0xFF));
        lightPrimaryButtonBackgroundColor = new SolidColorBrush(Color.FromArgb(0x99, 0x0, 0x6E, 0x64));
        darkPrimaryButtonForegroundColor = new SolidColorBrush(Color.FromArgb(0x99, 0x0, 0x0, 0x0));
        lightPrimaryButtonForegroundColor = new SolidColorBrush(Color.FromArgb(0x99, 0xFF, 0xFF, 0xFF));
        darkPlaceholderColor = new SolidColorBrush(Color.FromArgb(0x99, 0xBF, 0x20, 0x24));
        lightPlaceholderColor = new SolidColorBrush(Color.FromArgb(0x99, 0x64, 0x11, 0x14));
        darkPrimaryButtonBackgroundDisableColor = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20));
        lightPrimaryButtonBackgroundDisableColor = new SolidColorBrush(Color.FromArgb(0x99, 0xA3, 0xA6, 0xA3));
        darkTextFieldBackgroundColor = new SolidColorBrush(Color.FromArgb(0x99, 0x1D, 0x0A, 0x1E));
        lightTextFieldBackgroundColor = new SolidColorBrush(Color.FromArgb(0x99, 0x0, 0x0, 0x0));
        darkTextFieldStrokeColor = new SolidColorBrush(Color.FromArgb(0x99, 0x20, 0x20, 0x20));
        lightTextFieldStrokeColor = new SolidColorBrush(Color.FromArgb(0x99, 0x21, 0x21, 0x21));

        // Small is 70 % and normal 85 % of LargeText, while large uses LargeText unchanged.
        SMALLFONTRATIO = 0.7;
        NORMALFONTRATIO = 0.85;
        LARGEFONTRATIO = 1.0;
    }
}
