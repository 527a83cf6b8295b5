using System;

namespace RemoteplayUI
{
    /// <summary>
    /// Carries what the general settings view asks the settings dialog to do.
    /// </summary>
    public class SettingWpfEventArgs : EventArgs
    {
        public SETTING_WPF_EVENT result;
    }

    /// <summary>
    /// Carries the video-quality view's change: the HDR choice, or the index chosen in a list.
    /// </summary>
    public class SettingVideoQualityWpfEventArgs : EventArgs
    {
        public SETTING_VIDEO_QUALITY_WPF_EVENT result;
        public bool isHdrEnabled;
        public int selectedIndex;
    }

    /// <summary>
    /// Carries what the information view asks the settings dialog to do.
    /// </summary>
    public class SettingInformationWpfEventArgs : EventArgs
    {
        public SETTING_INFORMATION_WPF_EVENT result;
    }

    /// <summary>
    /// Carries the tool bar's change of state to the streaming window.
    /// </summary>
    public class StreamingToolBarEventArgs : EventArgs
    {
        public STREAMING_TOOLBAR_EVENT result;
    }
}
