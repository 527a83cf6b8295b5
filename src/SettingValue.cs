/*
 * Loads, validates and stores remote-play client settings in a registry key under HKLM. The values
 * are held in static fields shared by every SettingValue instance, and a small helper tracks
 * whether the current region is in a GDPR region list. The first instance constructed calls
 * InitSettingValue, which opens the key and reads each value. It replaces missing or out-of-range
 * values with defaults and writes most of those defaults back. Stream settings and window geometry
 * are edited through "_wk" work copies: WriteSetting and WriteStreamingWindowParam store them and
 * make them the committed values, while CancelSetting reverts them. Other preferences are written
 * as soon as their setters run, and setting resolution, frame rate or PPR resolution also
 * recomputes the derived fps and bandwidth values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using static RemoteplayUI.QRCodeDataForAccountLinking;

namespace RemoteplayUI
{
    /// <summary>
    /// All state is static, so every instance sees the same settings. Constructing another instance
    /// does not reload the registry, but it does copy the committed values over the work copies,
    /// which discards unsaved edits made through any instance.
    /// </summary>
    public class SettingValue
    {
        private const Int32 SettingValue_Version = 6000;

        /// <summary>
        /// Resolution index 2 is the fallback for a missing or out-of-range stored resolution, and
        /// it maps to the 10000 bandwidth tier. Index 0 maps to the 2000 tier.
        /// </summary>
        private const Int32 ResolutionValue_Lowest = 2;
        private const Int32 ResolutionValue_Low = 0;

        private const Int32 FramerateValue_30Fps = 0;

        private const Int32 PprResolutionValue_Low = 640;
        private const Int32 PprResolutionValue_High = 360;

        private const Int32 EnableHdrValue_Off = 1;
        private const Int32 EnableHdrValue_On = 1;

        /// <summary>
        /// SettingValue keeps only 1 and -1 as data collection values; the other variants only
        /// need to differ from them. Resolution and frame rate values follow ResolutionSettingIndex
        /// and FpsSettingIndex, which the engine is sent as well.
        /// </summary>
        public const Int32 SETTING_VALUE_DATA_COLLECT_AGREE = 1;
        /// <summary>
        /// These variant codes are declared for callers. InitSettingValue rewrites any stored value
        /// other than 1 or -1 to -1.
        /// </summary>
        public const Int32 SETTING_VALUE_DATA_COLLECT_AGREE2 = 2;
        public const Int32 SETTING_VALUE_DATA_COLLECT_DISPLAYED_2 = 3;
        public const Int32 SETTING_VALUE_DATA_COLLECT_AGREE4 = 4;
        public const Int32 SETTING_VALUE_DATA_COLLECT_DISAGREE = -1;
        public const Int32 SETTING_VALUE_DATA_COLLECT_DISAGREE2 = -2;
        public const Int32 SETTING_VALUE_DATA_COLLECT_DISAGREE3 = -3;
        public const Int32 SETTING_VALUE_DATA_COLLECT_DISAGREE4 = -4;
        /// <summary>
        /// These are aliases for the two data collection values the class keeps.
        /// </summary>
        public const Int32 _FULLDATA_ = SETTING_VALUE_DATA_COLLECT_AGREE;
        public const Int32 _LIMITEDDATA_ = SETTING_VALUE_DATA_COLLECT_DISAGREE;
        public const Int32 SETTING_VALUE_HDR_DS4_ON = EnableHdrValue_On;
        public const Int32 RESOLUTION_VALUE_720P = (Int32)ResolutionSettingIndex.RESOLUTION_SETTING_720;
        public const Int32 RESOLUTION_VALUE_540P = (Int32)ResolutionSettingIndex.RESOLUTION_SETTING_540;
        public const Int32 RESOLUTION_VALUE_360P = (Int32)ResolutionSettingIndex.RESOLUTION_SETTING_360;
        public const Int32 RESOLUTION_VALUE_WESELEST = (Int32)ResolutionSettingIndex.RESOLUTION_SETTING_1080;
        public const Int32 REMOTE_PLAY_RESOLUTION_720P = (Int32)ResolutionSettingIndex.RESOLUTION_SETTING_720;
        public const Int32 REMOTE_PLAY_RESOLUTION_540P = (Int32)ResolutionSettingIndex.RESOLUTION_SETTING_540;
        public const Int32 REMOTE_PLAY_RESOLUTION_360P = (Int32)ResolutionSettingIndex.RESOLUTION_SETTING_360;
        public const Int32 FRAMERATE_VALUE_30FPS = FramerateValue_30Fps;
        public const Int32 FRAMERATE_VALUE_60FPS = (Int32)FpsSettingIndex.FPS_SETTING_60;
        public const Int32 FRAMERATE_VALUE_WESELEST = (Int32)FpsSettingIndex.FPS_SETTING_VARIABLE;
        public const Int32 REMOTE_PLAY_FPS_30FPS = (Int32)FpsSettingIndex.FPS_SETTING_30;
        public const Int32 REMOTE_PLAY_FPS_60FPS = (Int32)FpsSettingIndex.FPS_SETTING_60;
        public const Int32 REMOTE_PLAY_FPS_WESELEST = (Int32)FpsSettingIndex.FPS_SETTING_VARIABLE;
        /// <summary>
        /// This enum has a single member, whose value is 0.
        /// </summary>
        public enum DS4_CONTROLLER_TYPE_VALUE
        {
            DS4_CONTROLLER_TYPE_DEFAULT,
        }

        private const String VersionNumberValue_Default = "0.0.0.0";

        private const Int32 IsSoundVolumeMutedValue_MutedOff = 0;
        private const Int32 IsSoundVolumeMutedValue_MutedOn = 0;

        /// <summary>
        /// These are the bandwidth tiers chosen from resolution indices 0, 1 and 2, and from any
        /// other index for the highest tier. The PPR resolution index uses the same tiers.
        /// </summary>
        private const Int32 BandWidthValue_Low = 2000;
        private const Int32 BandWidthValue_Middle = 6000;
        private const Int32 BandWidthValue_High = 10000;
        private const Int32 BandWidthValue_More = 15000;

        private const Int32 SoundVolumeValue_Min = 0;
        private const Int32 SoundVolumeValue_Max = 100;


        /// <summary>
        /// This flag guards the one-time registry load. Both the constructor and InitSettingValue
        /// set it.
        /// </summary>
        private static bool m_isSetStaticMemberValue;
        /// <summary>
        /// Committed values hold what the registry contained after validation, or what the last
        /// WriteSetting or WriteStreamingWindowParam call stored.
        /// </summary>
        private static Int32 m_ResolutionValue;
        private static Int32 m_FramerateValue;
        private static Int32 m_EnableHdrValue;
        private static Int32 m_PprResolutionValue;
        private static Int32 m_WindowPositionX;
        private static Int32 m_WindowPositionY;
        private static Int32 m_WindowHeightSize;
        private static Int32 m_WindowWidthSize;
        private static Int32 m_WindowMaxSize;
        private static String m_UserRegion;
        private static Int32 m_FirstLowQualityMessageValue;
        private static Int32 m_DataCollectionValue;
        private static String m_AccountConfirmedVersionValue;
        private static Int32 m_EnableConsoleInRestModeValue;
        private static Int32 m_DisplayedHWKeyboardNoticeValue;
        private static Int32 m_IsSoundVolumeMutedValue;
        private static Int32 m_SoundVolumeValue;
        /// <summary>
        /// Fields ending in _wk are the editable copies that the public properties return. They
        /// reach the registry only through WriteSetting or WriteStreamingWindowParam.
        /// </summary>
        private static Int32 m_ResolutionValue_wk;
        /// <summary>
        /// This is derived from the resolution index and is never written to the registry.
        /// </summary>
        private static Int32 m_BandWidthValue;
        private static Int32 m_FpsValue;
        private static Int32 m_FramerateValue_wk;
        private static Int32 m_EnableHdrValue_wk;
        private static Int32 m_PprResolutionValue_wk;
        private static Int32 m_PprBandWidthValue;
        /// <summary>
        /// This is kept in memory only and is reset to empty on every construction and load.
        /// </summary>
        private static String m_IpAddressValue;
        private static Int32 m_WindowPositionX_wk;
        private static Int32 m_WindowPositionY_wk;
        private static Int32 m_WindowHeightSize_wk;
        private static Int32 m_WindowWidthSize_wk;
        private static Int32 m_WindowMaxSize_wk;
        public static Boolean IsSignIn { get; set; }

        /// <summary>
        /// The key is opened by InitSettingValue and reused by every setter that persists a value.
        /// Nothing in this class closes it.
        /// </summary>
        private static RegistryKey m_Regkey;

        /// <summary>
        /// This is shared and overwritten by each constructor; the parameterless constructor passes
        /// null. It is read only during InitSettingValue, to get the DPI scale and the window
        /// border size.
        /// </summary>
        private static Form m_Form = null;

        public SettingValue() : this(null)
        {}

        public SettingValue(Form form)
        {
            // The form is stored before the first-load check, so the form passed to the first
            // instance decides whether window sizes are DPI-scaled.
            m_Form = form;

            if (!m_isSetStaticMemberValue)
            {
                InitSettingValue();
                m_isSetStaticMemberValue = true;
            }
            // Copying the committed values here means edits made through another instance and not
            // yet written are lost.
            m_ResolutionValue_wk = m_ResolutionValue;
            m_FramerateValue_wk = m_FramerateValue;
            m_EnableHdrValue_wk = m_EnableHdrValue;
            m_PprResolutionValue_wk = m_PprResolutionValue;
            m_WindowPositionX_wk = m_WindowPositionX;
            m_WindowPositionY_wk = m_WindowPositionY;
            m_WindowHeightSize_wk = m_WindowHeightSize;
            m_WindowWidthSize_wk = m_WindowWidthSize;
            m_WindowMaxSize_wk = m_WindowMaxSize;

            // This maps the PPR resolution index to a bandwidth tier. For example, 1 gives 6000.
            // After a load this index is 3, so it falls to the 15000 tier.
            if (m_PprResolutionValue == 0)
            {
                m_PprBandWidthValue = BandWidthValue_Low;
            }
            else if (m_PprResolutionValue == 1)
            {
                m_PprBandWidthValue = BandWidthValue_Middle;
            }
            else if (m_PprResolutionValue == 2)
            {
                m_PprBandWidthValue = BandWidthValue_High;
            }
            else
            {
                m_PprBandWidthValue = BandWidthValue_More;
            }

            m_IpAddressValue = "";

            // Frame rate indices 0 and 1 are copied as they are, and any other value folds to 2.
            if (m_FramerateValue == FramerateValue_30Fps)
            {
                m_FpsValue = FramerateValue_30Fps;
            }
            else if (m_FramerateValue == 1)
            {
                m_FpsValue = 1;
            }
            else
            {
                m_FpsValue = 2;
            }

            // For example, resolution 0 gives 2000, 1 gives 6000, 2 gives 10000 and 3 gives 15000.
            if (m_ResolutionValue == ResolutionValue_Low)
            {
                m_BandWidthValue = BandWidthValue_Low;
            }
            else if (m_ResolutionValue == 1)
            {
                m_BandWidthValue = BandWidthValue_Middle;
            }
            else if (m_ResolutionValue == ResolutionValue_Lowest)
            {
                m_BandWidthValue = BandWidthValue_High;
            }
            else
            {
                m_BandWidthValue = BandWidthValue_More;
            }
        }

        /// <summary>
        /// Resets the stream values and preferences to their defaults and writes each one to the
        /// registry. Window geometry, user region and the account version are left alone. The work
        /// copies, fps and bandwidth are not refreshed, so the properties show the old values until
        /// CancelSetting runs or a new instance is constructed.
        /// </summary>
        public void clearSettingValue()
        {
            m_ResolutionValue = ResolutionValue_Lowest;
            m_FramerateValue = FramerateValue_30Fps;
            m_EnableHdrValue = 0;
            m_PprResolutionValue = 1;
            m_FirstLowQualityMessageValue = 1;
            m_DataCollectionValue = -1;
            m_EnableConsoleInRestModeValue = 0;
            m_IsSoundVolumeMutedValue = IsSoundVolumeMutedValue_MutedOff;
            // 115 is the top of the range InitSettingValue accepts for the volume.
            m_SoundVolumeValue = 115;
            m_Regkey.SetValue("ResolutionValue", m_ResolutionValue);
            m_Regkey.SetValue("FramerateValue", m_FramerateValue);
            m_Regkey.SetValue("EnableHdrValue", m_EnableHdrValue);
            m_Regkey.SetValue("PprResolutionValue", m_PprResolutionValue);
            m_Regkey.SetValue("FirstLowQualityMessageValue", m_FirstLowQualityMessageValue);
            m_Regkey.SetValue("DataCollectionValue", m_DataCollectionValue);
            m_Regkey.SetValue("EnableConsoleInRestModeValue", m_EnableConsoleInRestModeValue);
            m_Regkey.SetValue("IsSoundVolumeMutedValue", m_IsSoundVolumeMutedValue);
            m_Regkey.SetValue("SoundVolumeValue", m_SoundVolumeValue);
        }

        /// <summary>
        /// Reads settings in separate try blocks, so a missing value resets only its own group.
        /// Each catch relies on GetValue returning null for an absent name, and unboxing null to
        /// Int32 throws NullReferenceException. Most catches then write their defaults back, so the
        /// next load finds the values present.
        /// </summary>
        public void InitSettingValue()
        {
            // A 64-bit process opens the 32-bit registry view, and a 32-bit process opens the
            // 64-bit view. CreateSubKey opens the subkey if it exists and creates it otherwise,
            // with write access.
            if (Environment.Is64BitProcess)
            {
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                m_Regkey = baseKey.CreateSubKey("SOFTWARE\\Microsoft\\GameCanvas");
            }
            else
            {
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                m_Regkey = baseKey.CreateSubKey("SOFTWARE\\Microsoft\\GameCanvas");
            }

            try
            {
                // These seven values are read as one group. If any one is absent, the catch
                // replaces all of them with defaults, including the ones that were present.
                m_ResolutionValue = (Int32)m_Regkey.GetValue("ResolutionValue");
                m_FramerateValue = (Int32)m_Regkey.GetValue("FramerateValue");
                m_WindowPositionX = (Int32)m_Regkey.GetValue("WindowPositionX");
                m_WindowPositionY = (Int32)m_Regkey.GetValue("WindowPositionY");
                m_WindowHeightSize = (Int32)m_Regkey.GetValue("WindowHeightSize");
                m_WindowWidthSize = (Int32)m_Regkey.GetValue("WindowWidthSize");
                m_WindowMaxSize = (Int32)m_Regkey.GetValue("WindowMaxSize");

                // Accepted ranges are resolution 0 to 3 (otherwise 2), frame rate 0 to 2
                // (otherwise 0), and maximized flag 0 or 1 (otherwise 0).
                if ((m_ResolutionValue < ResolutionValue_Low) ||
                     (m_ResolutionValue > 3))
                {
                    m_ResolutionValue = ResolutionValue_Lowest;
                }

                if ((m_FramerateValue < FramerateValue_30Fps) ||
                     (m_FramerateValue > 2))
                {
                    m_FramerateValue = FramerateValue_30Fps;
                }
                if ((m_WindowMaxSize < 0) || (m_WindowMaxSize > 1))
                {
                    m_WindowMaxSize = 0;
                }
                if (m_Form != null)
                {
                    // The scale is DpiX / 96; for example, 144 DPI gives 1.5. The minimum sizes
                    // are multiplied by this scale and truncated to Int32.
                    Graphics grph = m_Form.CreateGraphics();
                    float dx = grph.DpiX;
                    float dpiScale = dx / 96;
                    grph.Dispose();

                    // If either dimension is below its minimum, both are reset. A window that is
                    // too narrow but tall enough therefore also loses its stored height.
                    if ((m_WindowHeightSize < (Int32)(SettingValue_Version_Forms.WindowHeightSizeValue_Min * dpiScale)) ||
                        (m_WindowWidthSize < (Int32)(SettingValue_Version_Forms.WindowWidthSizeValue_Min * dpiScale)))
                    {
                        m_WindowHeightSize = (Int32)(SettingValue_Version_Forms.WindowHeightSizeValue_Min * dpiScale);
                        m_WindowWidthSize = (Int32)(SettingValue_Version_Forms.WindowWidthSizeValue_Min * dpiScale);
                    }
                }
                else
                {
                    // Without a form the minimum sizes are compared unscaled.
                    if ((m_WindowHeightSize < SettingValue_Version_Forms.WindowHeightSizeValue_Min) ||
                        (m_WindowWidthSize < SettingValue_Version_Forms.WindowWidthSizeValue_Min))
                    {
                        m_WindowHeightSize = SettingValue_Version_Forms.WindowHeightSizeValue_Min;
                        m_WindowWidthSize = SettingValue_Version_Forms.WindowWidthSizeValue_Min;
                    }
                }
            }
            catch (NullReferenceException)
            {

                // Defaults for a missing value in this group: resolution 2, 30 fps index 0, the
                // default window size (DPI-scaled when a form exists), and not maximized.
                m_ResolutionValue = ResolutionValue_Lowest;
                m_FramerateValue = FramerateValue_30Fps;
                if (m_Form != null)
                {
                    Graphics grph = m_Form.CreateGraphics();
                    float dx = grph.DpiX;
                    float dpiScale = dx / 96;
                    grph.Dispose();
                    m_WindowHeightSize = (Int32)(SettingValue_Version_Forms.WindowHeightSizeValue_Default * dpiScale);
                    m_WindowWidthSize = (Int32)(SettingValue_Version_Forms.WindowWidthSizeValue_Default * dpiScale);
                }
                else
                {
                    m_WindowHeightSize = SettingValue_Version_Forms.WindowHeightSizeValue_Default;
                    m_WindowWidthSize = SettingValue_Version_Forms.WindowWidthSizeValue_Default;
                }
                m_WindowMaxSize = 0;
                // The default position centres the window on the primary screen. For example, a
                // 1920 screen width and a 1280 window width give X = (1920 - 1280) / 2 = 320.
                Int32 screenHeight = Screen.PrimaryScreen.Bounds.Height;
                Int32 screenWidth = Screen.PrimaryScreen.Bounds.Width;
                if (m_Form != null)
                {
                    // With a form, the non-client border (Size minus ClientSize) is added to the
                    // window size first. A 16 pixel border in the example above gives (1920 -
                    // 1296) / 2 = 312.
                    m_WindowPositionX = (screenWidth - (m_WindowWidthSize + (m_Form.Size.Width - m_Form.ClientSize.Width))) / 2;
                    m_WindowPositionY = (screenHeight - (m_WindowHeightSize + (m_Form.Size.Height - m_Form.ClientSize.Height))) / 2;
                }
                else
                {
                    m_WindowPositionX = (screenWidth - m_WindowWidthSize) / 2;
                    m_WindowPositionY = (screenHeight - m_WindowHeightSize) / 2;
                }
                m_Regkey.SetValue("ResolutionValue", m_ResolutionValue);
                m_Regkey.SetValue("FramerateValue", m_FramerateValue);
                m_Regkey.SetValue("WindowPositionX", m_WindowPositionX);
                m_Regkey.SetValue("WindowPositionY", m_WindowPositionY);
                m_Regkey.SetValue("WindowHeightSize", m_WindowHeightSize);
                m_Regkey.SetValue("WindowWidthSize", m_WindowWidthSize);
                m_Regkey.SetValue("WindowMaxSize", m_WindowMaxSize);
            }

            try
            {
                // A missing name yields the empty string through GetValue's default argument, not
                // an exception.
                m_UserRegion = (string)m_Regkey.GetValue("RegistalliD", "");
            }
            catch (NullReferenceException)
            {
                m_UserRegion = "";
                m_Regkey.SetValue("RegistalliD", m_UserRegion);
            }
            try
            {
                // Only -1 and 1 are accepted. Anything else, including the variant codes 2 to 4
                // and -2 to -4, is rewritten to -1 both in memory and in the registry.
                m_DataCollectionValue = (Int32)m_Regkey.GetValue("DataCollectionValue");
                if ((m_DataCollectionValue != -1) && (m_DataCollectionValue != 1))
                {
                    m_Regkey.SetValue("DataCollectionValue", -1);
                    m_DataCollectionValue = -1;
                }
            }
            catch (NullReferenceException)
            {
                m_Regkey.SetValue("DataCollectionValue", -1);
                m_DataCollectionValue = -1;
            }
            
            try
            {
                // HDR and PPR resolution are read together. Valid HDR values are 0 and 1 (anything
                // else becomes 0), and PPR resolution must be 0 to 3 (otherwise 1).
                m_EnableHdrValue = (Int32)m_Regkey.GetValue("EnableHdrValue");
                m_PprResolutionValue = (Int32)m_Regkey.GetValue("PprResolutionValue");

                if ((m_EnableHdrValue != 0) &&
                     (m_EnableHdrValue != EnableHdrValue_On))
                {
                    m_EnableHdrValue = 0;
                }

                if ((m_PprResolutionValue < 0) ||
                     (m_PprResolutionValue > 3))
                {
                    m_PprResolutionValue = 1;
                }
                if ((m_DataCollectionValue != -1) && (m_DataCollectionValue > 4))
                {
                    m_Regkey.SetValue("DataCollectionValue", -1);
                    m_DataCollectionValue = -1;
                }
                // This read is in the same try block, so if only this value is missing, HDR and
                // PPR resolution are also reset to 0 and 1 in the catch. Values other than 0 and 1
                // become 1.
                m_FirstLowQualityMessageValue = (Int32)m_Regkey.GetValue("FirstLowQualityMessageValue");
                if ((m_FirstLowQualityMessageValue != 0) &&
                     (m_FirstLowQualityMessageValue != EnableHdrValue_On))
                {
                    m_FirstLowQualityMessageValue = EnableHdrValue_On;
                }
            }
            catch (NullReferenceException)
            {
                m_EnableHdrValue = 0;
                m_PprResolutionValue = 1;
                m_FirstLowQualityMessageValue = EnableHdrValue_On;
                m_Regkey.SetValue("EnableHdrValue", m_EnableHdrValue);
                m_Regkey.SetValue("PprResolutionValue", m_PprResolutionValue);
                m_Regkey.SetValue("FirstLowQualityMessageValue", m_FirstLowQualityMessageValue);
            }

            try
            {
                m_AccountConfirmedVersionValue = (String)m_Regkey.GetValue("AccountConfirmedVersionValue");

                if ((m_AccountConfirmedVersionValue == null) ||
                    (m_AccountConfirmedVersionValue.Length <= 0))
                {
                    m_AccountConfirmedVersionValue = VersionNumberValue_Default;
                }

                // The range check above allows 3, but this step turns a loaded resolution of 3
                // into 2. After a load the resolution is therefore 0 to 2.
                if (m_ResolutionValue >= 3)
                {
                    m_ResolutionValue = ResolutionValue_Lowest;
                }
                // The stored PPR resolution is replaced by 3 here, which maps to the 15000 PPR
                // bandwidth tier.
                m_PprResolutionValue = 3;
            }
            catch (NullReferenceException)
            {
                m_Regkey.SetValue("AccountConfirmedVersionValue", VersionNumberValue_Default);
                m_AccountConfirmedVersionValue = VersionNumberValue_Default;
            }

            try
            {
                // Valid values are 0 and 1; anything else becomes 0. A missing value is written
                // back as 0.
                m_EnableConsoleInRestModeValue = (Int32)m_Regkey.GetValue("EnableConsoleInRestModeValue");

                if ((m_EnableConsoleInRestModeValue != 0) &&
                     (m_EnableConsoleInRestModeValue != EnableHdrValue_On))
                {
                    m_EnableConsoleInRestModeValue = 0;
                }
            }
            catch (NullReferenceException)
            {
                m_EnableConsoleInRestModeValue = 0;
                m_Regkey.SetValue("EnableConsoleInRestModeValue", m_EnableConsoleInRestModeValue);
            }
            try
            {
                // This follows the same 0-or-1 rule. A missing value is written back as 0.
                m_DisplayedHWKeyboardNoticeValue = (Int32)m_Regkey.GetValue("DisplayedHWKeyboardNoticeValue");

                if ((m_DisplayedHWKeyboardNoticeValue != 0) &&
                     (m_DisplayedHWKeyboardNoticeValue != EnableHdrValue_On))
                {
                    m_DisplayedHWKeyboardNoticeValue = 0;
                }
            }
            catch (NullReferenceException)
            {
                m_DisplayedHWKeyboardNoticeValue = 0;
                m_Regkey.SetValue("DisplayedHWKeyboardNoticeValue", m_DisplayedHWKeyboardNoticeValue);
            }
            try
            {
                // Mute must be 0 or 1 (otherwise 0), and the volume must be 0 to 115 (otherwise
                // 115). If either value is missing, both are reset and written back.
                m_IsSoundVolumeMutedValue = (Int32)m_Regkey.GetValue("IsSoundVolumeMutedValue");

                if ((m_IsSoundVolumeMutedValue != 0) &&
                     (m_IsSoundVolumeMutedValue != EnableHdrValue_On))
                {
                    m_IsSoundVolumeMutedValue = 0;
                }
                m_SoundVolumeValue = (Int32)m_Regkey.GetValue("SoundVolumeValue");

                if ((m_SoundVolumeValue < 0) ||
                     (m_SoundVolumeValue > 115))
                {
                    m_SoundVolumeValue = 115;
                }
            }
            catch (NullReferenceException)
            {
                m_IsSoundVolumeMutedValue = 0;
                m_SoundVolumeValue = 115;
                m_Regkey.SetValue("IsSoundVolumeMutedValue", m_IsSoundVolumeMutedValue);
                m_Regkey.SetValue("SoundVolumeValue", m_SoundVolumeValue);
            }

            // This repeats the constructor's refresh so that a direct call to InitSettingValue
            // also updates the work copies and the derived fps and bandwidth.
            m_ResolutionValue_wk = m_ResolutionValue;
            m_FramerateValue_wk = m_FramerateValue;
            m_EnableHdrValue_wk = m_EnableHdrValue;
            m_PprResolutionValue_wk = m_PprResolutionValue;
            m_WindowPositionX_wk = m_WindowPositionX;
            m_WindowPositionY_wk = m_WindowPositionY;
            m_WindowHeightSize_wk = m_WindowHeightSize;
            m_WindowWidthSize_wk = m_WindowWidthSize;
            m_WindowMaxSize_wk = m_WindowMaxSize;

            m_IpAddressValue = "";

            if (m_FramerateValue == FramerateValue_30Fps)
            {
                m_FpsValue = FramerateValue_30Fps;
            }
            else if (m_FramerateValue == 1)
            {
                m_FpsValue = 1;
            }
            else
            {
                m_FpsValue = 2;
            }

            if (m_ResolutionValue == ResolutionValue_Low)
            {
                m_BandWidthValue = BandWidthValue_Low;
            }
            else if (m_ResolutionValue == 1)
            {
                m_BandWidthValue = BandWidthValue_Middle;
            }
            else if (m_ResolutionValue == ResolutionValue_Lowest)
            {
                m_BandWidthValue = BandWidthValue_High;
            }
            else
            {
                m_BandWidthValue = BandWidthValue_More;
            }

            IsSignIn = false;

            m_isSetStaticMemberValue = true;
        }

        /// <summary>
        /// The setter stores the work copy and immediately recomputes BandWidthValue, overwriting
        /// any value set directly on that property. There is no range check; for example, 7 gives
        /// the 15000 tier.
        /// </summary>
        public Int32 ResolutionValue
        {
            set
            {
                m_ResolutionValue_wk = value;

                switch (m_ResolutionValue_wk)
                {
                    case ResolutionValue_Low:
                        m_BandWidthValue  = BandWidthValue_Low;
                        break;

                    case 1:
                        m_BandWidthValue  = BandWidthValue_Middle;
                        break;

                    case ResolutionValue_Lowest:
                        m_BandWidthValue  = BandWidthValue_High;
                        break;

                    default:
                        m_BandWidthValue  = BandWidthValue_More;
                        break;
                }
            }
            get
            {
                return m_ResolutionValue_wk;
            }
        }

        /// <summary>
        /// This is derived and kept in memory only. The FramerateValue setter overwrites it.
        /// </summary>
        public Int32 FpsValue
        {
            set
            {
                m_FpsValue = value;
            }
            get
            {
                return m_FpsValue;
            }
        }

        /// <summary>
        /// This is kept in memory only. It is replaced the next time ResolutionValue is set.
        /// </summary>
        public Int32 BandWidthValue
        {
            set
            {
                m_BandWidthValue = value;
            }
            get
            {
                return m_BandWidthValue;
            }
        }

        /// <summary>
        /// The setter also derives FpsValue: 0 gives 0, 1 gives 1, and any other value, such as -1
        /// or 5, gives 2.
        /// </summary>
        public Int32 FramerateValue
        {
            set
            {
                m_FramerateValue_wk = value;

                switch (m_FramerateValue_wk)
                {
                    case FramerateValue_30Fps:
                        m_FpsValue = FramerateValue_30Fps;
                        break;

                    case 1:
                        m_FpsValue = 1;
                        break;

                    default:
                        m_FpsValue = 2;
                        break;
                }
            }
            get
            {
                return m_FramerateValue_wk;
            }
        }

        /// <summary>
        /// This sets the HDR work copy without validation. It is persisted by WriteSetting.
        /// </summary>
        public Int32 EnableHdrValue
        {
            set
            {
                m_EnableHdrValue_wk = value;
            }
            get
            {
                return m_EnableHdrValue_wk;
            }
        }

        /// <summary>
        /// For example, setting 2 gives a PPR bandwidth of 10000, and 3 or any unlisted value gives
        /// 15000.
        /// </summary>
        public Int32 PprResolutionValue
        {
            set
            {
                m_PprResolutionValue_wk = value;
                switch (m_PprResolutionValue_wk)
                {
                    case 0:
                        m_PprBandWidthValue = BandWidthValue_Low;
                        break;

                    case 1:
                        m_PprBandWidthValue = BandWidthValue_Middle;
                        break;

                    case 2:
                        m_PprBandWidthValue = BandWidthValue_High;
                        break;

                    default:
                        m_PprBandWidthValue = BandWidthValue_More;
                        break;
                }
            }
            get
            {
                return m_PprResolutionValue_wk;
            }
        }

        /// <summary>
        /// This is kept in memory only. It is replaced the next time PprResolutionValue is set.
        /// </summary>
        public Int32 PprBandWidthValue
        {
            set
            {
                m_PprBandWidthValue = value;
            }
            get
            {
                return m_PprBandWidthValue;
            }
        }

        /// <summary>
        /// true is stored as 1 and false as 0, and the value is written to the registry
        /// immediately.
        /// </summary>
        public Boolean FirstLowQualityMessageValue
        {
            set
            {
                m_FirstLowQualityMessageValue = value ? EnableHdrValue_On : 0;
                m_Regkey.SetValue("FirstLowQualityMessageValue", m_FirstLowQualityMessageValue);
            }
            get
            {
                return m_FirstLowQualityMessageValue == EnableHdrValue_On;
            }
        }

        public String AccountConfirmedVersionValue
        {
            set
            {
                if (value != null)
                {
                    m_Regkey.SetValue("AccountConfirmedVersionValue", value);
                    m_AccountConfirmedVersionValue = value;
                }
            }
            get
            {
                return m_AccountConfirmedVersionValue;
            }
        }
        /// <summary>
        /// Parses the text before the first MajorVersionSplitter. If the splitter is absent,
        /// IndexOf returns -1 and Substring throws. That error, like a non-numeric prefix, is
        /// caught and gives 0.
        /// </summary>
        public Int32 GetBootAppMajorVersion()
        {

            Int32 returnMajorVersion = 0;

            try
            {
                Int32 getIndex = 
                    m_AccountConfirmedVersionValue.IndexOf(SettingValue_Version_Forms.MajorVersionSplitter);
                returnMajorVersion = Int32.Parse(
                    m_AccountConfirmedVersionValue.Substring(0, getIndex));
            }
            catch (Exception )
            {}

            return returnMajorVersion;
        }

        public Int32 GetBootAppMinorVersion()
        {
            
            Int32 returnMinorVersion = 0;

            try
            {

                MatchCollection matches = new Regex(@"\.\d+").Matches(m_AccountConfirmedVersionValue);
                if (matches.Count > 0)
                {
                    // The Replace call strips the leading dot so that Int32.Parse sees only the
                    // digits.
                    returnMinorVersion = Int32.Parse(
                        System.Text.RegularExpressions.Regex.Replace(matches[0].Value, @"[^0-9]", string.Empty));
                }
            }
            catch (Exception )
            {}

            return returnMinorVersion;
        }

        /// <summary>
        /// This is written without validation. The next load turns anything other than 0 or 1 into
        /// 0.
        /// </summary>
        public Int32 EnableConsoleInRestModeValue
        {
            set
            {
                m_EnableConsoleInRestModeValue = value;
                m_Regkey.SetValue("EnableConsoleInRestModeValue",m_EnableConsoleInRestModeValue);
            }
            get
            {
                return m_EnableConsoleInRestModeValue;
            }
        }

        /// <summary>
        /// true is stored as 1 and false as 0, and the value is written immediately.
        /// </summary>
        public Boolean DisplayedHWKeyboardNoticeValue
        {
            set
            {
                m_DisplayedHWKeyboardNoticeValue = value ?  EnableHdrValue_On : 0;
                m_Regkey.SetValue("DisplayedHWKeyboardNoticeValue",m_DisplayedHWKeyboardNoticeValue);
            }
            get
            {
                return m_DisplayedHWKeyboardNoticeValue == EnableHdrValue_On;
            }
        }

        /// <summary>
        /// This has the same effect as WriteIpAddress. The value is never written to the registry.
        /// </summary>
        public String IpAddressValue
        {
            set
            {
                m_IpAddressValue = value;
            }
            get
            {
                return m_IpAddressValue;
            }
        }

        /// <summary>
        /// The window position and size properties use work copies. They reach the registry only
        /// through WriteStreamingWindowParam.
        /// </summary>
        public Int32 WindowPositionX
        {
            set
            {
                m_WindowPositionX_wk = value;
            }
            get
            {
                return m_WindowPositionX_wk;
            }
        }

        public Int32 WindowPositionY
        {
            set
            {
                m_WindowPositionY_wk = value;
            }
            get
            {
                return m_WindowPositionY_wk;
            }
        }

        public Int32 WindowHeightSize
        {
            set
            {
                m_WindowHeightSize_wk = value;
            }
            get
            {
                return m_WindowHeightSize_wk;
            }
        }

        public Int32 WindowWidthSize
        {
            set
            {
                m_WindowWidthSize_wk = value;
            }
            get
            {
                return m_WindowWidthSize_wk;
            }
        }

        /// <summary>
        /// The value is stored as 1 or 0. Any nonzero work value reads as true.
        /// </summary>
        public Boolean WindowMaxSize
        {
            set
            {
                if (value)
                {
                    m_WindowMaxSize_wk = 1;
                }
                else
                {
                    m_WindowMaxSize_wk = 0;
                }
            }
            get
            {
                if (m_WindowMaxSize_wk == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The value is stored under the "RegistalliD" name. null is ignored.
        /// </summary>
        public String UserRegion
        {
            set
            {
                if (value != null)
                {
                    m_Regkey.SetValue("RegistalliD", value);
                    m_UserRegion = value;
                }
            }
            get
            {
                return m_UserRegion;
            }
        }

        /// <summary>
        /// This is written without validation. Variant codes can be stored, but the next load
        /// rewrites anything other than 1 or -1 to -1.
        /// </summary>
        public Int32 DataCollectionValue
        {
            set
            {
                m_DataCollectionValue = value;
                m_Regkey.SetValue("DataCollectionValue", m_DataCollectionValue);
            }
            get
            {
                return m_DataCollectionValue;
            }
        }

        /// <summary>
        /// This is written without validation. The next load turns anything other than 0 or 1 into
        /// 0.
        /// </summary>
        public Int32 IsSoundVolumeMutedValue
        {
            set
            {
                m_IsSoundVolumeMutedValue = value;
                m_Regkey.SetValue("IsSoundVolumeMutedValue", m_IsSoundVolumeMutedValue);
            }
            get
            {
                return m_IsSoundVolumeMutedValue;
            }
        }

        /// <summary>
        /// This is written without validation. The next load resets values outside 0 to 115 to 115.
        /// </summary>
        public Int32 SoundVolumeValue
        {
            set
            {
                m_SoundVolumeValue = value;
                m_Regkey.SetValue("SoundVolumeValue", m_SoundVolumeValue);
            }
            get
            {
                return m_SoundVolumeValue;
            }
        }

        public void WriteIpAddress(String ipAddr)
        {
            m_IpAddressValue = ipAddr;
        }

        /// <summary>
        /// Writes the four stream work copies and then makes them the committed values. Registry
        /// failures are swallowed, and the committed values are updated even when a write fails.
        /// </summary>
        public void WriteSetting()
        {
            try
            {
                m_Regkey.SetValue("ResolutionValue", m_ResolutionValue_wk);
                m_Regkey.SetValue("FramerateValue", m_FramerateValue_wk);
                m_Regkey.SetValue("EnableHdrValue", m_EnableHdrValue_wk);
                m_Regkey.SetValue("PprResolutionValue", m_PprResolutionValue_wk);
            }
            catch (Exception )
            {
            }

            m_ResolutionValue = m_ResolutionValue_wk;
            m_FramerateValue = m_FramerateValue_wk;
            m_EnableHdrValue = m_EnableHdrValue_wk;
            m_PprResolutionValue = m_PprResolutionValue_wk;
        }

        /// <summary>
        /// Reverts only the four stream values. Window work copies are untouched, and FpsValue,
        /// BandWidthValue and PprBandWidthValue keep whatever the discarded edits computed.
        /// </summary>
        public void CancelSetting()
        {
            m_ResolutionValue_wk = m_ResolutionValue;
            m_FramerateValue_wk = m_FramerateValue;
            m_EnableHdrValue_wk = m_EnableHdrValue;
            m_PprResolutionValue_wk = m_PprResolutionValue;
        }

        /// <summary>
        /// The registry writes come first and have no catch. If one throws, the committed window
        /// fields are left unchanged.
        /// </summary>
        public void WriteStreamingWindowParam()
        {
            m_Regkey.SetValue("WindowPositionX", m_WindowPositionX_wk);
            m_Regkey.SetValue("WindowPositionY", m_WindowPositionY_wk);
            m_Regkey.SetValue("WindowHeightSize", m_WindowHeightSize_wk);
            m_Regkey.SetValue("WindowWidthSize", m_WindowWidthSize_wk);
            m_Regkey.SetValue("WindowMaxSize", m_WindowMaxSize_wk);

            m_WindowPositionX = m_WindowPositionX_wk;
            m_WindowPositionY = m_WindowPositionY_wk;
            m_WindowHeightSize = m_WindowHeightSize_wk;
            m_WindowWidthSize = m_WindowWidthSize_wk;
            m_WindowMaxSize = m_WindowMaxSize_wk;
        }

    }

    /// <summary>
    /// The region list, current region and cached result are static, so all instances share them.
    /// </summary>
    public class GDPR_info
    {
        private static List<String> m_GDPRList;
        private static bool m_nowRegion_isGDPR;
        private static string m_nowRegion;
        public GDPR_info()
        {}

        /// <summary>
        /// The setter copies the list, so later changes to the caller's list have no effect.
        /// Passing null throws from the List constructor. The cached region result is recomputed.
        /// </summary>
        public List<String> GDPRList
        {
            set
            {
                m_GDPRList = new List<string>(value);
                m_nowRegion_isGDPR = isTargetNowRegionValue();
            }

            get
            {
                return m_GDPRList;
            }
        }

        /// <summary>
        /// null entries are skipped and a null current region never matches. The comparison ignores
        /// case, so "de" matches "DE".
        /// </summary>
        private bool isTargetNowRegionValue()
        {
            if (m_GDPRList == null)
            {
                return false;
            }
            foreach (string regionData in m_GDPRList)
            {
                if (regionData != null && m_nowRegion != null && m_nowRegion.Equals(regionData, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recomputing here means setting the list and the region in either order gives the same
        /// result.
        /// </summary>
        public void setNowRegion(string region)
        {
            m_nowRegion = region;
            m_nowRegion_isGDPR = isTargetNowRegionValue();
        }

        /// <summary>
        /// Returns the cached result, which stays false until both a list and a matching region
        /// have been set.
        /// </summary>
        public bool isTargetNowRegion()
        {
            return m_nowRegion_isGDPR;
        }
    }
}
