/*
 * Defines the numbers and data shapes the UI uses to talk to the native engine. These are module
 * ids and per-module codes for RemotePlayCtlMethods.unmanagedPtr, window message ids the engine
 * posts, result and mode enums, and structs marshalled across the call. A call names a module,
 * then a code within it, and passes a struct whose field order must match the engine's, because
 * LayoutKind.Sequential keeps declaration order. The same small integers repeat across modules:
 * ODA_GET_HOST_TYPE, UICONFIG_GET_DS4_ESTIMATED and HOME_GET_DEVICE_LIST are all 1. A code
 * therefore means something only when paired with its module.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace RemoteplayUI
{
    /// <summary>
    /// Module numbers of RemotePlayCtlMethods.unmanagedPtr(module, code, value). The callers write
    /// modules 0 and 21 as numbers; NativeDefine.PARAM_GROUP_UI (106) and
    /// CESAStat.CESA_SYSTEM_EVENT_TYPE.SOUND (107) are modules too.
    /// </summary>
    public enum MODULE_ID
    {
        /// <summary>
        /// The ids start at 100 and run to 105 here; 106 and 107 are taken by
        /// NativeDefine.PARAM_GROUP_UI and CESAStat.CESA_SYSTEM_EVENT_TYPE.SOUND, so a new member
        /// given either value would collide with those modules.
        /// </summary>
        MODULE_ID_PC_MESSAGE = 100,
        MODULE_ID_UI_CONFIG = 101,
        MODULE_ID_ODA = 102,
        MODULE_ID_REGISTRY = 103,
        MODULE_ID_AUTOMATION = 104,
        MODULE_ID_HOME = 105,
    }

    /// <summary>
    /// Codes and values of the engine calls, each distinct within its module.
    /// </summary>
    public static class NativeDefine
    {
        // MODULE_ID_UI_CONFIG
        public const int UICONFIG_GET_DS4_ESTIMATED = 1;
        public const int UICONFIG_GET_DS4_TYPE = 2;
        public const int UICONFIG_IS_COMMON_DATA_VALID = 3;
        public const int UICONFIG_SEND_REMOTE_PLAY_COMMAND = 4;
        public const int UICONFIG_REGISTERED_DEVICE_INFORMATION_CHANGED = 5;
        public const int UICONFIG_GET_BOOT_APP_DESC = 6;
        public const int UICONFIG_GET_NAT_TYPE_CHECK_RESULT = 7;
        // MODULE_ID_ODA
        public const int ODA_GET_HOST_TYPE = 1;
        public const int ODA_OWN_SEARCHING_STATE_CLEAR = 2;
        public const int ODA_OWN_SDK_PEER_ADDR_SET = 3;
        public const int ODA_GET_CONNECT_RESULT = 4;
        public const int ODA_IS_AVAILABLE_ACCOUNT_ID = 5;
        public const int ODA_FUNCTION_TEST_SET_ARGS = 6;
        public const int ODA_ACCOUNT_ID_LIST_REGISTER = 7;
        public const int ODA_SET_TOKEN_INFO = 8;
        public const int ODA_IS_USER_REGISTERED = 9;
        public const int ODA_SET_REGISTER_STATE = 10;
        // MODULE_ID_REGISTRY
        public const int DISP_STR_IDENTIFY_SWITCH = 1;
        // MODULE_ID_HOME (RegistryDef.MODE.REGKEY_PATH_OFF_CONNECT_SUPPORT_FIRST_MENU is 2)
        public const int HOME_GET_DEVICE_LIST = 1;
        // PARAM_GROUP_UI is a module
        public const int PARAM_GROUP_UI = 106;
        /// <summary>
        /// These codes belong to module 106, so they reuse the numbers 1 and 2 without clashing
        /// with UICONFIG_GET_DS4_ESTIMATED or UICONFIG_GET_DS4_TYPE. PARAM_LAST_ERROR is answered
        /// through ErrorInfo.
        /// </summary>
        public const int PARAM_LAST_ERROR = 1;
        public const int PARAM_ERROR_MODE = 2;

        // ConnectResultInfo.ErrorCode; 0 is no error
        public const int RP_RESULT_NOT_FOUND = 1;
        public const int RP_RESULT_AUTH_ERROR = 2;
        public const int RP_RESULT_ALREADY_CONNECTED = 3;
        public const int RP_RESULT_DUID_NOT_FOUND = 4;

        /// <summary>
        /// WParam of message 1095 to Connecting, one past the RpEvent codes; LParam is the device
        /// count.
        /// </summary>
        public const uint WMMESSAGE_SEARCH_FINISH_RESULT = 61;

        public const string RemoteplayUIVersion = "{0}.{1}.{2}.{3}";
    }

    public enum PC_MESSAGE_SEND_ID
    {
        PC_MESSAGE_SEND_ID_REQ_DEVICE_NUM = 1,
        PC_MESSAGE_SEND_ID_REQ_DEVICE_DISCOVERY = 2,
        PC_MESSAGE_SEND_ID_GET_SELECTED_DEVICE = 3,
        PC_MESSAGE_SEND_ID_HOST_NUM = 4,
        PC_MESSAGE_SEND_ID_GET_PPR = 5,
        PC_MESSAGE_SEND_ID_VIDEO_RESOLUTION = 6,
        PC_MESSAGE_SEND_ID_VIDEO_FPS = 7,
        PC_MESSAGE_SEND_ID_VIDEO_BITRATE = 8,
        PC_MESSAGE_SEND_ID_CLEAR_HOST_REGISTRY = 9,
    }
    public enum PC_MESSAGE_MDL_TYPE
    {
        PC_MESSAGE_MDL_TYPE_DEVICE_DISCOVERY = 1,
    }
    /// <summary>
    /// The window message the engine posts with the registered-device count in LParam.
    /// </summary>
    public enum PC_MESSAGE_MODULE_CALLBACK_MESSAGE_ID
    {
        /// <summary>
        /// The value 1096 is the same number as Form2.COMMON_STREAMING_CALL_BACK, so a handler that
        /// checks only the message number cannot tell the two apart.
        /// </summary>
        PC_MESSAGE_MODULE_CALLBACK_MESSAGE_ID_DEVICE_DISCOVERY = 1096,
    }
    public enum PC_MESSAGE_RESULT_CODE
    {
        PC_MESSAGE_RESULT_CODE_DEVICE_DISCOVERY = 1,
    }
    public enum VIDEO_RESOLUTION_TYPE
    {
        /// <summary>
        /// Resolutions are numbered from 1, so a zero or default value of this enum matches no
        /// named resolution.
        /// </summary>
        VIDEO_RESOLUTION_TYPE_360P = 1,
        VIDEO_RESOLUTION_TYPE_540P = 2,
        VIDEO_RESOLUTION_TYPE_720P = 3,
        VIDEO_RESOLUTION_TYPE_1080P = 4,
    }
    /// <summary>
    /// Compared with SettingValue.FpsValue (0 to 2) and sent as is.
    /// </summary>
    public enum RESOLUTION_PARAMETER_MODE_FPS
    {
        /// <summary>
        /// Unlike the resolution type, these start at 0 because they are compared directly with
        /// SettingValue.FpsValue, which runs from 0 to 2; value 1, for example, is 60 fps on both
        /// sides.
        /// </summary>
        RESOLUTION_PARAMETER_MODE_FPS_30FPS = 0,
        RESOLUTION_PARAMETER_MODE_FPS_60FPS = 1,
        RESOLUTION_PARAMETER_MODE_FPS_120FPS = 2,
    }
    public enum BELRAVEL_PPR_VALUE
    {
        BELRAVEL_PPR_VALUE_FALSE = 0,
    }
    public enum E_COMMAND_ID
    {
        COMMAND_RM_PLAY_REQUEST = 1,
    }

    public static class RegistryDef
    {
        public enum MODE
        {
            REGEDIT_VALUE_NORMAL = 0,
            REGEDIT_VALUE_OPTIONAL = 1,
            REGKEY_PATH_OFF_CONNECT_SUPPORT_FIRST_MENU = 2,
        }
    }
    public static class CESAStat
    {
        public enum CESA_SYSTEM_EVENT_TYPE
        {
            SOUND = 107,
        }
        public enum CESA_SYSTEM_EVENT_ID
        {
            VOLUME_UPDATE = 1,
        }
    }
    public static class SdkInterface
    {
        public enum CallbackAction
        {
            GET_INFORMATION_FOR_CONNECTION_ERROR = 1,
            GET_MIC_TEST_RESULT = 2,
            GET_HARDWARE_RESET_NECESSARY = 3,
        }
    }

    // ── Structs passed to the engine. Strings the UI sends are pointers (LPWStr); strings the
    // engine writes are inline buffers. ─────────────────────────────────────────────────────
    [StructLayout(LayoutKind.Sequential)]
    public struct SendCommandStruct
    {
        public int command;
        public int subNo;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct RegisteredDeviceInformationChange
    {
        /// <summary>
        /// Both pointers are raw IntPtr values, so the caller must allocate and fill the memory
        /// they point to and keep it alive until the engine call returns.
        /// </summary>
        public IntPtr input;
        public int index;
        public IntPtr output;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct ResponseGetRegisteredDevice
    {
        /// <summary>
        /// With default marshalling a bool field becomes a 4-byte Win32 BOOL, not one byte. The
        /// same holds for is_registered, IsSub, plc and srt, so the native layout must use 4-byte
        /// booleans there.
        /// </summary>
        public bool isExisted;
        public uint index;
    }
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DownloadStrings
    {
        /// <summary>
        /// SizeConst counts characters, including the terminating null. With CharSet.Unicode this
        /// reserves 2048 bytes inline, and the engine can write a URL of at most 1023 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string downloadUrl;
        /// <summary>
        /// A SHA-256 digest in hex is 64 characters, plus one for the terminator. DownloadProgress
        /// compares it with the file's hash ignoring case.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string downloadSha256;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct NatTypeCheckResult
    {
        public int natType;
        public int delayType;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct DevNum
    {
        public int mdl_type;
        public int send_id;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct SelectedDeviceRequest
    {
        public IntPtr device_handle;
        public int device_index;
        public IntPtr selected_device;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct SelectedDevice
    {
        public bool is_registered;
        public uint device_list_index;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct ConnectResultInfo
    {
        public int ErrorCode;
    }
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct INI_FILE_Struct
    {
        /// <summary>
        /// An inline buffer of 260 characters, so the engine can write a path of at most 259
        /// characters plus its null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string ini_path;
        public int major_version;
        public int minor_version;
        public int build_version;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct TokenInfo
    {
        /// <summary>
        /// These strings go to the engine as pointers to UTF-16 text rather than inline buffers, so
        /// the struct's size does not change with the text's length.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string UserRegion;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string OnlineId;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string CommunityDomain;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct AccountIdListRegisterData
    {
        public IntPtr Reserved;
        public int TokenLength;
        public IntPtr AccessToken;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct RegisterStateInfo
    {
        public int State;
        public int Reserved;
    }
    /// <summary>
    /// Code 206 (modules 0 and 21).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct om_common_account_data
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Region;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string OnlineId;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string CommunityDomain;
    }
    /// <summary>
    /// Code 208: Key in, Value and ResultCode written back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct om_common_keyvalue_dataStr
    {
        public int Key;
        /// <summary>
        /// The engine writes at most 255 characters here plus the terminator. The field sits
        /// between the two ints, so its 512 inline bytes fix where ResultCode is read back.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Value;
        public int ResultCode;
    }
    /// <summary>
    /// Code 156: Age, IsSub and Region in, ResultCode written back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct om_common_keyvalue_dataInt
    {
        public int Age;
        public bool IsSub;
        /// <summary>
        /// The only string field here, it is sent as a pointer while Age and IsSub are inline.
        /// ResultCode therefore follows a pointer-sized field, and its offset differs between
        /// 32-bit and 64-bit processes.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Region;
        public int ResultCode;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct DETECT_SETTING
    {
        public int add_bitrate_value;
        public bool plc;
        public bool srt;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct CONTROLLER_INFO
    {
        public int appVerLow;
        public int appVerHigh;
    }
    /// <summary>
    /// PARAM_LAST_ERROR: error code, its data and its category.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ErrorInfo
    {
        public uint err;
        public uint data;
        public uint cat;
    }
    /// <summary>
    /// MODULE_ID_HOME / HOME_GET_DEVICE_LIST: count entries of DeviceList.DeviceInfo are written to
    /// buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DeviceListRequest
    {
        /// <summary>
        /// Count is the number of entries and not a byte size. The buffer must hold count times the
        /// marshalled size of DeviceList.DeviceInfo.
        /// </summary>
        public IntPtr aod;
        public int count;
        public IntPtr buffer;
    }
    /// <summary>
    /// The sign-in configuration that getnpconfPtr fills.
    /// </summary>
    public class CONFIG
    {
        /// <summary>
        /// Each StringBuilder gives the native side a writable buffer, and its 256-character
        /// capacity is the most the engine can write into npenv, npClientId or npClientSecret.
        /// </summary>
        public StringBuilder npenv = new StringBuilder(256);
        public StringBuilder npClientId = new StringBuilder(256);
        public StringBuilder npClientSecret = new StringBuilder(256);
    }
}
