using Microsoft.Win32;

/// <summary>
/// The system state ThemeTable reads: the current user's app theme (light or dark) and the text
/// size from the accessibility settings.
/// </summary>
namespace SystemInformationService
{
    public class SystemInformationHelper
    {
        private const string PERSONALIZE_KEY = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";
        private const string ACCESSIBILITY_KEY = @"Software\Microsoft\Accessibility";

        /// <summary>
        /// 1 for the light app theme, 0 for dark. Windows treats a missing value as light.
        /// </summary>
        public int AppsUseLightThemeState { get; private set; }

        /// <summary>
        /// The text size: the text size factor (the registry holds its percentage) times 14 points, in
        /// device-independent pixels; 18.67 at 100 %.
        /// </summary>
        public double LargeText { get; private set; }

        public SystemInformationHelper()
        {
            UpdateSystemInformation();
        }

        /// <summary>
        /// Reads both values again and tells whether either changed since the last read.
        /// </summary>
        public bool UpdateSystemInformation()
        {
            int theme = ReadDword(PERSONALIZE_KEY, "AppsUseLightTheme", SystemInformationConstants.SYSTEM_INFORMATION_TRUE);
            double largeText = ReadDword(ACCESSIBILITY_KEY, "TextScaleFactor", 100) / 100.0 * 14 * 96 / 72;
            bool changed = theme != AppsUseLightThemeState || largeText != LargeText;
            AppsUseLightThemeState = theme;
            LargeText = largeText;
            return changed;
        }

        private static int ReadDword(string keyName, string valueName, int defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                object value = key?.GetValue(valueName);
                return value is int ? (int)value : defaultValue;
            }
        }
    }
}

public static class SystemInformationConstants
{
    public const int SYSTEM_INFORMATION_TRUE = 1;
}

/// <summary>
/// ThemeTable's font members: it hands the caption font height on for the display device, which
/// this program keeps nothing of.
/// </summary>
public static partial class NativeMethods
{
    public const int DEFAULTFONTSIZE = 12;
    public const string DEVICENAME = "DISPLAY";
    public const int SYSTEMFONT_CAPTION = 0;

    public static void Win32SetSystemFontHeight(string deviceName, int systemFont, int height)
    {
    }
}
