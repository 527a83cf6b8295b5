using System;

namespace RemoteplayUI
{
    public enum AlertIconType : uint
    {
        TYPE_CONTROLLER_DISCONNECTED,
        TYPE_CONTROLLER_LOW_BATTERY,
        TYPE_MIC_OFF,
        TYPE_NO_MIC,
        TYPE_CONTROLLER_UPDATE_BOND,
        TYPE_CONTROLLER_UPDATE_HUNT,
    }
    /// <summary>
    /// DECISION labels the OK button with the decision text (first-run privacy flow); Setting
    /// keeps the plain OK text.
    /// </summary>
    public enum DATA_COLLECTION_MODE : uint
    {
        DECISION,
        Setting,
    }
    /// <summary>
    /// Passed as NormalMessage's focus value, where only 2 moves the focus.
    /// </summary>
    public enum BUTTON_TYPE
    {
        YESNO,
    }
    public class SettingWpfEventArgs : EventArgs
    {
        public SETTING_WPF_EVENT result;
    }
    public class SettingVideoQualityWpfEventArgs : EventArgs
    {
        public SETTING_VIDEO_QUALITY_WPF_EVENT result;
        public bool isHdrEnabled;
        /// <summary>
        /// May be negative when nothing is selected.
        /// </summary>
        public int selectedIndex;
    }
    public class SettingInformationWpfEventArgs : EventArgs
    {
        public SETTING_INFORMATION_WPF_EVENT result;
    }
    public class StreamingToolBarEventArgs : EventArgs
    {
        public STREAMING_TOOLBAR_EVENT result;
    }

    /// <summary>
    /// DEVICE_LIST_BASE_DPI is the 96 DPI base. The button and gap sizes are the ones the other
    /// dialogs use (12 px font, 10 px spacing).
    /// </summary>
    public static class GlobalDef
    {
        public const int DEVICE_LIST_BASE_DPI = 96;
        public const int DATA_COLLECTION_BUTTON_FONT_SIZE = 12;
        public const int DATA_COLLECTION_OKBUTTON_MARGIN_X = 10;
        public const int DATA_COLLECTION_UC_GAP = 10;
        public const double HIDING_OPACITY = 0.0;
        public const double SHOWING_OPACITY = 1.0;
        public const int DEVICE_LIST_MAX_ENTRIES = 10;
        public const int DEVICE_REFRESH_TIMER_INTERVAL = 1000;
    }
    public static class RPConditionsWindow
    {
        public const int ORIGINAL_GAUGE_DPI = 96;
        public const int ORIGINAL_GAUGE_DPI_SMALL = 96;
    }
    /// <summary>
    /// The timer ratios are the milliseconds the volume thread sleeps between fade steps and
    /// between polls.
    /// </summary>
    public static class CoordinateConverter
    {
        public const int DpiDefaultDensity = 96;
        public const int DefaultTimerRatio = 10;
        public const int DefaultMouseOverTimerRatio = 100;
    }
    /// <summary>
    /// The pages' design size (210 x 211) and the 96 DPI base.
    /// </summary>
    public static class ScreenSize
    {
        public const int SCREEN_WIDTH = 210;
        public const int SCREEN_HEIGHT = 211;
        public const int STANDARD_RESOLUTION = 96;
    }
    /// <summary>
    /// The sign-in page reads the engine's notify message.
    /// </summary>
    public static class PInvoke
    {
        public const int WM_REMOTEPLAY_NOTIFY = 1095;
    }
    public static class appSystemConstants
    {
        public const int STARTUP_CHECK_UPDATE_TIMER_TICK = 1000;
    }
    /// <summary>
    /// The start page is laid out in its design size; AutoScaleMode.Dpi scales it, so the
    /// conversion keeps the number.
    /// </summary>
    public static partial class ResourceUtil
    {
        public const int SCREEN_WIDTH = ScreenSize.SCREEN_WIDTH;
        public const int SCREEN_HEIGHT = ScreenSize.SCREEN_HEIGHT;

        public static int orgToControlWidth(int width)
        {
            return width;
        }

        public static int orgToControlHeight(int height)
        {
            return height;
        }
    }
    /// <summary>
    /// WM_DEVICECHANGE and the first four DBT codes keep their Windows values. DBT_DEVICECOUNT,
    /// DBT_REMOVECOUNT and the DBT_FROMSQUAREPLAY flag are the engine's own and are sent by it with
    /// WM_DEVICECHANGE; the flag shares no bit with DBT_CONFIGCHANGED.
    /// </summary>
    public static partial class WinApi
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_CONFIGCHANGED = 0x0018;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEQUERYREMOVE = 0x8001;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        public const int DBT_DEVICECOUNT = 0x8100;
        public const int DBT_REMOVECOUNT = 0x8101;
        public const int DBT_FROMSQUAREPLAY = 0x0100;
    }
    /// <summary>
    /// Holds the minimum and default window sizes that SettingValue also uses without a form
    /// (49 x 130 and 131 x 130) and the splitter of its "0.0.0.0" version strings.
    /// </summary>
    public static class QRCodeDataForAccountLinking
    {
        public static class SettingValue_Version_Forms
        {
            public const int WindowHeightSizeValue_Min = 49;
            public const int WindowWidthSizeValue_Min = 130;
            public const int WindowHeightSizeValue_Default = 131;
            public const int WindowWidthSizeValue_Default = 130;
            public const char MajorVersionSplitter = '.';
        }
    }
}

namespace RemoteplayUI.ServerApi
{
    public static partial class servertypes
    {
    }
}
