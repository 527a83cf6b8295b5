/*
 * Declares the vocabulary shared between the UI and a native streaming engine: enums for dialog
 * results, UI events, setting indexes, button bits, request codes and engine events, plus a static
 * table of delegate slots through which calls cross into unmanaged code. Every delegate field of
 * RemotePlayCtlMethods starts as null and must be assigned before its first use, or invoking it
 * throws NullReferenceException. Generic commands go through the three unmanagedPtr overloads,
 * which all end in the single (module, code, IntPtr) delegate. The handler delegates follow the
 * usual (sender, args) event pattern, each with its own EventArgs type.
 */
namespace RemoteplayUI
{
    /// <summary>
    /// Members with no initializer start at 0 and count up by one, so EVENT_RADIO_BUTTON_CHECKED is
    /// 0.
    /// </summary>
    public enum DATA_COLLECTION_WPF_EVENT : uint
    {
        EVENT_RADIO_BUTTON_CHECKED,
    }
    /// <summary>
    /// EVENT_SELECTED_DEVICE is 0 and EVENT_CANCEL is 1. default(DEVICE_LIST_WPF_EVENT) is
    /// therefore the selection value, so a field that was never set reads as a selection, not as a
    /// cancel.
    /// </summary>
    public enum DEVICE_LIST_WPF_EVENT : uint
    {
        EVENT_SELECTED_DEVICE,
        EVENT_CANCEL,
    }
    /// <summary>
    /// Handlers get the raising object as sender and the event data in e, matching the standard
    /// .NET event shape so they can be wired with += and -=.
    /// </summary>
    public delegate void DataCollectionWpfEventHandler(object sender, DataCollectionWpfEventArgs e);

    public delegate void DeviceListWpfEventHandler(object sender, DeviceListWpfEventArgs e);

    /// <summary>
    /// The implicit values run from RESULT_OK = 0 to ERROR_DIALOG_RESULT_RESETED = 6. RESULT_OK is
    /// also the default value, so an unset result field reads as OK.
    /// </summary>
    public enum ERROR_DIALOG_RESULT : uint
    {
        RESULT_OK,
        RESULT_SUGGEST,
        RESULT_APPLICATION_CLOSE,
        RESULT_UPDATE_CHECK,
        CANCEL,
        ERROR_DIALOG_RESULT_LOG_OUTPUT,
        ERROR_DIALOG_RESULT_RESETED,
    }
    /// <summary>
    /// EVENT_SHUTDOWN is 0 and EVENT_CONSOLE_STANDBY is 1. Inserting a member before them would
    /// renumber both and change any value stored or passed as a number.
    /// </summary>
    public enum FORM2_EVENT : uint
    {
        EVENT_SHUTDOWN,
        EVENT_CONSOLE_STANDBY,
    }
    public delegate void Form2EventHandler(object sender, Form2EventArgs e);

    /// <summary>
    /// These are setting indexes, not frame rates. FPS_SETTING_60 is 1, not 60. The third member is
    /// written in hex, but it is simply 2.
    /// </summary>
    public enum FpsSettingIndex
    {
        FPS_SETTING_30 = 0,
        FPS_SETTING_60 = 1,
        FPS_SETTING_VARIABLE = 0x00000002,
    }
    /// <summary>
    /// Each member is a distinct single bit, so several buttons can be combined in one int mask.
    /// For example, CROSS | UP gives 0x4000 | 0x10 = 0x4010. A button is tested with (mask &amp;
    /// (int)KeyCode.X) != 0. The enum has no [Flags] attribute, so ToString on a combined value
    /// prints the number rather than the member names.
    /// </summary>
    public enum KeyCode
    {
        BELRAVEL_KEY_CODE_SHARE = 0x00000001,
        BELRAVEL_KEY_CODE_L3 = 0x00000002,
        BELRAVEL_KEY_CODE_R3 = 0x00000004,
        BELRAVEL_KEY_CODE_OPTION = 0x00000008,
        BELRAVEL_KEY_CODE_UP = 0x00000010,
        BELRAVEL_KEY_CODE_RIGHT = 0x00000020,
        BELRAVEL_KEY_CODE_DOWN = 0x00000040,
        BELRAVEL_KEY_CODE_LEFT = 0x00000080,
        BELRAVEL_KEY_CODE_L2 = 0x00000100,
        BELRAVEL_KEY_CODE_R2 = 0x00000200,
        BELRAVEL_KEY_CODE_L1 = 0x00000400,
        BELRAVEL_KEY_CODE_R1 = 0x00000800,
        BELRAVEL_KEY_CODE_TRIANGLE = 0x00001000,
        BELRAVEL_KEY_CODE_CIRCLE = 0x00002000,
        BELRAVEL_KEY_CODE_CROSS = 0x00004000,
        BELRAVEL_KEY_CODE_SQUARE = 0x00008000,
        BELRAVEL_KEY_CODE_PS = 0x00010000,
        BELRAVEL_KEY_CODE_TOUCH_PAD = 0x00100000,
        BELRAVEL_KEY_CODE_ENTER = 0x01000000,
        BELRAVEL_KEY_CODE_ESC = 0x02000000,
        /// <summary>
        /// 0x08000000 is 134217728, which is below int.MaxValue, so the unchecked cast leaves the
        /// value unchanged and this stays one bit like the others.
        /// </summary>
        BELRAVEL_KEY_CODE_INTERCEPTED = unchecked((int)0x08000000),
    }
    /// <summary>
    /// The implicit values run from RESULT_OK = 0 through MDR_YES_FOCUS_NO = 7. The two MDR_
    /// members follow RESULT_CANCEL and take 6 and 7.
    /// </summary>
    public enum MESSAGE_DIALOG_RESULT : uint
    {
        RESULT_OK,
        RESULT_YES,
        RESULT_NO,
        RESULT_RETRY,
        RESULT_BACK,
        RESULT_CANCEL,
        MDR_NO_FOCUS_NO,
        MDR_YES_FOCUS_NO,
    }

    /// <summary>
    /// The values run from SHOW_OK = 0 to MESSAGE_DIALOG_SHOW_TYPE_CLOSED = 4. MDST_YESNO_FOCUS_NO
    /// sits at 3, after the three plain show types.
    /// </summary>
    public enum MESSAGE_DIALOG_SHOW_TYPE : uint
    {
        SHOW_OK,
        SHOW_YESNO,
        SHOW_RETRYBACK,
        MDST_YESNO_FOCUS_NO,
        MESSAGE_DIALOG_SHOW_TYPE_CLOSED,
    }
    /// <summary>
    /// The values are explicit, 0 through 4, so reordering the members does not change what each
    /// number means. MUTE = 0 is the default.
    /// </summary>
    public enum MIC_IN_STATE
    {
        MUTE = 0,
        ACTIVE = 1,
        NO_MIC = 2,
        PROHIBIT = 3,
        INVALID = 4,
    }
    /// <summary>
    /// The four ids are consecutive, 32769 to 32772. Message handling compares incoming ids against
    /// these exact numbers, so each must stay distinct.
    /// </summary>
    public enum MessageID
    {
        INTERFACE_MESSAGE_ID = 32769,
        INTERFACE_MESSAGE_SIZE_EVENT = 32770,
        INTERFACE_MESSAGE_REQUEST_MSG = 32771,
        INTERFACE_MESSAGE_DESTROY_WINDOWS = 32772,
    }
    /// <summary>
    /// The implicit values run from RESULT_OK = 0 to OAUTH_GET_AVATAR_DOWNLOAD_ERROR = 5. Only
    /// RESULT_OK is zero, so a nonzero value marks a case other than success.
    /// </summary>
    public enum OAUTH_GET_RESULT : uint
    {
        RESULT_OK,
        RESULT_CLOSED,
        RESULT_MAINTENANCE,
        RESULT_OTHER_ERROR,
        OAUTH_GET_NETWORK_ERROR,
        OAUTH_GET_AVATAR_DOWNLOAD_ERROR,
    }
    /// <summary>
    /// Several separate settings share this one enum and reuse the same numbers. For example,
    /// INPUT_TYPE_DEFAULT, LINE_TYPE_SINGLE, INPUT_MODE_NORMAL and AUTO_CAPITALIZATION_OFF are all
    /// 0. A value alone cannot tell which setting it belongs to, and Enum.GetName or ToString on a
    /// shared value may return any of its aliased names. Interpret a value by the field it came
    /// from.
    /// </summary>
    public enum OSK_PARAM
    {
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_INPUT_TYPE_DEFAULT = 0,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_INPUT_TYPE_BASIC_LATIN = 1,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_INPUT_TYPE_NUMBER = 2,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_INPUT_TYPE_EXTENDED_NUMBER = 3,
        /// <summary>
        /// URL and MAIL start at 0x100 and 0x101, so they do not overlap the input types 0 through
        /// 3 in the same group.
        /// </summary>
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_INPUT_TYPE_URL = 0x00000100,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_INPUT_TYPE_MAIL = 0x00000101,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_LINE_TYPE_SINGLE = 0,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_LINE_TYPE_MULTIPLE = 1,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_INPUT_MODE_NORMAL = 0,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_INPUT_MODE_PASSWORD = 1,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_ENTER_KEY_LABEL_DEFAULT = 0,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_ENTER_KEY_LABEL_SEND = 1,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_ENTER_KEY_LABEL_SEARCH = 2,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_ENTER_KEY_LABEL_GO = 3,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_AUTO_CAPITALIZATION_OFF = 0,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_AUTO_CAPITALIZATION_ON = 1,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_FILTER_RESULT_NOT_APPLIED = 0,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_FILTER_RESULT_APPLIED = 1,
        /// <summary>
        /// The start options are distinct bits, 1, 2 and 4, so they combine with OR. For example,
        /// USE_DESIGNATED_LANGUAGE | PROHIBIT_COPY_AND_PASTE is 5.
        /// </summary>
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_START_OPTION_USE_DESIGNATED_LANGUAGE = 1,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_START_OPTION_DISABLE_LEARNING_FUNCTION = 0x00000002,
        BELRAVEL_REMOTE_PLAY_CLIENT_OSK_START_OPTION_PROHIBIT_COPY_AND_PASTE = 0x00000004,
    }
    /// <summary>
    /// EVENT_HOME_BUTTON_CLICKED is 0 and EVENT_CANCEL is 1.
    /// </summary>
    public enum PROHIBIT_CONTENTS_WPF_EVENT : uint
    {
        EVENT_HOME_BUTTON_CLICKED,
        EVENT_CANCEL,
    }
    public delegate void ProhibitContentsWpfEventHandler(object sender, ProhibitContentsWpfEventArgs e);

    /// <summary>
    /// Holds one public static delegate slot per engine entry point. Callers invoke a slot as if it
    /// were a method. The slots are mutable and shared across the whole process, so replacing one
    /// affects every caller from then on.
    /// </summary>
    public static class RemotePlayCtlMethods
    {
        /// <summary>
        /// Takes a window handle and a string marshalled as null-terminated UTF-16, as declared in
        /// Function1.
        /// </summary>
        public static Function1 initPtr;
        public static Function2 sendvideohPtr;
        public static Function3 constartPtr;
        public static Function4 setvideoresPtr;
        public static Function5 setbwspeedPtr;
        public static Function6 setvideofpsPtr;
        public static Function7 conabrtPtr;
        public static Function8 finPtr;
        public static Function9 startcapPtr;
        public static Function10 stopcapPtr;
        public static Function13 geterrPtr;
        public static Function14 getcliverPtr;
        public static Function15 resizewinPtr;
        public static Function16 senddeterPtr;
        public static Function101 sendPadPtr;
        public static Function102 togloPtr;
        public static Function103 swloPtr;
        public static Function104 mvloPtr;
        public static Function105 startpinPtr;
        public static Function106 inputpassPtr;
        public static Function107 isps4regPtr;
        public static Function108 clistartPtr;
        public static Function109 starthomePtr;
        public static Function110 startinetPtr;
        public static Function111 startdiagnatPtr;
        public static Function113 getpadbatPtr;
        public static Function114 getnpconfPtr;
        public static Function115 removeregkeyPtr;
        public static Function116 isoppadPtr;
        public static Function117 getfpsPtr;
        public static Function118 getnatPtr;
        public static Function119 getratevaluePtr;
        public static Function120 videotermPtr;
        public static Function121 setoidPtr;
        public static Function122 isconpadPtr;
        public static Function123 setoskPtr;
        public static Function124 setoskinPtr;
        public static Function125 notifyoskstopPtr;
        public static Function126 getoskparam;
        public static Function127 getoskfilterPtr;
        public static Function128 susvideoPtr;
        public static Function129 resvideoPtr;
        public static Function130 iswifiPtr;
        public static Function131 startmicPtr;
        public static Function132 stopmicPtr;
        public static Function133 setmutPtr;
        public static Function134 regmicvolPtr;
        public static Function135 unregmicvolPtr;
        public static Function136 enablebiPtr;
        public static Function137 sendmainwindowhandlePtr;
        public static Function138 getoskDisplayedTextPtr;
        public static Function139 setConnecttionTargetPtr;
        public static Function140 setaccountidPtr;
        public static Function141 isHdrSupportedPtr;
        public static Function142 setEnableHdrStreamPtr;
        public static Function143 getRegisteredDeviceInfoPtr;
        public static Function144 requestDeviceListPtr;
        public static Function145 getDeviceListPtr;
        public static Function146 setAccessTokenPtr;
        public static Function147 setSelectedDeviceListIndexPtr;
        public static Function148 getConnecttionTargetPtr;
        public static Function149 getSelectedDeviceListIndexPtr;
        public static Function150 requestTargetOnStandbyPtr;
        public static Function151 requestTargetToHomeScreenPtr;
        public static Function152 checkUpdatePtr;
        public static Function153 getUpdateInfoPtr;
        public static Function154 setMuteStatePtr;
        public static Function155 getPadInfomationPtr;
        public static Function156 getAccountIdPtr;
        public static Function157 IsChildAccountPtr;
        public static Function158 isConnectedStandardPs4Ptr;
        public static Function159 setLockKeyboardPtr;
        public static Function160 addKeyboardPtr;
        public static Function161 removeKeyboardPtr;
        public static Function162 setKeyboardDataPtr;
        public static Function163 resetKeyboardDataPtr;
        public static Function164 enableKeyboardInputPtr;
        public static Function165 setTextScalePtr;
        public static Function166 setVolumeForAppSpeakerPtr;
        public static Function167 getVolumeForAppSpeakerPtr;
        public static Function168 setNpIdInfoPtr;
        public static Function169 getConnectingProgressStatusPtr;
        /// <summary>
        /// The generic engine entry (module, code, value). The host fills unmanagedPtrFunc. The
        /// int form passes its value as a pointer-sized number; the struct form passes a pointer to
        /// a copy of the struct that is freed when the call returns.
        /// </summary>
        public static FunctionCommand unmanagedPtrFunc;
        /// <summary>
        /// The explicit int-to-IntPtr conversion sign-extends to pointer width, so 7 arrives as 7
        /// and -1 arrives with all bits set. Nothing is allocated here.
        /// </summary>
        public static int unmanagedPtr(int module, int code, int value) { return unmanagedPtrFunc(module, code, (System.IntPtr)value); }
        /// <summary>
        /// The IntPtr is passed unchanged, so the caller keeps ownership of whatever memory it
        /// points to.
        /// </summary>
        public static int unmanagedPtr(int module, int code, System.IntPtr value) { return unmanagedPtrFunc(module, code, value); }
        /// <summary>
        /// The struct constraint lets the value be copied into unmanaged memory. The callee sees
        /// that copy, never the caller's variable.
        /// </summary>
        public static int unmanagedPtr<T>(int module, int code, T value) where T : struct
        {
            // Marshal.SizeOf<T> gives the unmanaged size, which can differ from the managed size.
            // ErrorInfo, with 15 ints, needs 60 bytes.
            System.IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf<T>());
            try
            {
                // fDeleteOld is false because freshly allocated memory holds no earlier structure
                // whose contents would need releasing.
                System.Runtime.InteropServices.Marshal.StructureToPtr(value, ptr, false);
                // The buffer is live only for the length of this call. The callee must copy
                // anything it needs before returning, and any result comes back only through the
                // int.
                return unmanagedPtrFunc(module, code, ptr);
            }
            finally
            {
                // The finally block runs on a normal return and when the delegate throws, so the
                // buffer is released in both cases and never outlives the call.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            }
        }
        /// <summary>
        /// This is the shape shared by all three unmanagedPtr overloads: module and code select the
        /// command, value carries its argument, and the int is the callee's result.
        /// </summary>
        public delegate int FunctionCommand(int module, int code, System.IntPtr value);
        /// <summary>
        /// A struct with only int fields gets sequential layout by default. The field order here is
        /// therefore the order in unmanaged memory, and reordering or inserting a field shifts
        /// every value the native side writes. It is filled through the out parameter of
        /// Function13.
        /// </summary>
        public struct ErrorInfo
        {
            public int ErrorCode;
            public int DisconnectReason;
            public int ConnectPathType;
            public int GoodNetwork;
            public int fBadQualityReason;
            public int bandWidth;
            public int loss;
            public int rtt;
            public int clValid;
            public int cldbm;
            public int clPercent;
            public int svValid;
            public int svdbm;
            public int svPercent;
            public int exceptionalErrorCode;
        }
        /// <summary>
        /// Strings marked LPWStr are marshalled as null-terminated UTF-16 copies that last only for
        /// the call.
        /// </summary>
        public delegate int Function1(System.IntPtr windowHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string text);
        public delegate int Function10();
        public delegate int Function101(int padData);
        public delegate int Function102();
        public delegate int Function103();
        public delegate int Function104();
        public delegate int Function105([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pinCode);
        public delegate int Function106(System.IntPtr passCode);
        public delegate int Function107();
        public delegate int Function108();
        public delegate int Function109();
        public delegate int Function110([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string target);
        public delegate int Function111();
        /// <summary>
        /// Out parameters need no initial value; the three ints hold what the callee wrote once the
        /// call returns.
        /// </summary>
        public delegate int Function113(out int firstValue, out int secondValue, out int thirdValue);
        /// <summary>
        /// A StringBuilder marshalled as LPWStr hands the callee a buffer sized from the builder's
        /// Capacity. The text is copied back up to the first null, so each builder needs enough
        /// capacity before the call.
        /// </summary>
        public delegate int Function114([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder firstValue, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder secondValue, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder thirdValue);
        public delegate int Function115();
        public delegate int Function116();
        /// <summary>
        /// The double is written by the callee through the out parameter.
        /// </summary>
        public delegate int Function117(out double fps);
        public delegate int Function118(out int natType, out int result);
        public delegate int Function119(out double rate);
        public delegate int Function120();
        public delegate int Function121([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string onlineId);
        public delegate int Function122();
        public delegate int Function123(int setting);
        public delegate int Function124(System.IntPtr handle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string text);
        public delegate int Function125(int reason);
        public delegate int Function126(System.IntPtr param, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder text);
        public delegate int Function127(System.IntPtr result);
        public delegate int Function128();
        public delegate int Function129();
        public delegate int Function13(out ErrorInfo errorinfo);
        /// <summary>
        /// With no MarshalAs attribute, the bool return uses the default 4-byte Win32 BOOL
        /// marshalling, where any nonzero value becomes true.
        /// </summary>
        public delegate bool Function130();
        public delegate int Function131();
        public delegate int Function132();
        /// <summary>
        /// The bool argument is likewise sent as a 4-byte BOOL, 0 or 1.
        /// </summary>
        public delegate int Function133(bool mute);
        public delegate int Function134();
        public delegate int Function135();
        public delegate int Function136(bool enable);
        public delegate int Function137(System.IntPtr windowHandle);
        public delegate int Function138(System.IntPtr handle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder text);
        public delegate int Function139(int target);
        public delegate int Function14(out int major, out int minor);
        public delegate int Function140([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string accountId);
        public delegate bool Function141();
        public delegate int Function142(bool settingDisplay);
        public delegate int Function143(System.IntPtr hRecentDeviceList);
        /// <summary>
        /// Both arguments are unsigned, so a negative int must be cast explicitly and would wrap to
        /// a large value.
        /// </summary>
        public delegate int Function144(uint searchFlag, uint cacheTimeMsec);
        /// <summary>
        /// The list is passed as a raw handle together with a count, so the memory behind
        /// hDeviceList belongs to the caller.
        /// </summary>
        public delegate int Function145(System.IntPtr hDeviceList, uint deviceMaxCount);
        public delegate int Function146([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string accessToken);
        public delegate int Function147(int listIndex);
        /// <summary>
        /// The index comes back through the out parameter; the int return is separate from it.
        /// </summary>
        public delegate int Function148(out int listIndex);
        public delegate int Function149();
        public delegate int Function15(int width, int height);
        public delegate int Function150();
        public delegate int Function151();
        public delegate int Function152([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string url, int major, int minor, int micro);
        public delegate int Function153([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder newVersion, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder releaseNote);
        public delegate int Function154(int status);
        public delegate int Function155(out int padBatteryState, out bool isOptionDetected);
        /// <summary>
        /// The buffer and its length are passed together, so the length given should match the
        /// builder's capacity.
        /// </summary>
        public delegate int Function156([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder accountId, uint length);
        public delegate int Function157(int user, bool showProfile, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string verificationMode);
        public delegate bool Function158();
        public delegate int Function159(bool forceDisplay);
        public delegate int Function16();
        /// <summary>
        /// Function160 through Function165 all take a uint named lockKeyboard, and Function164 adds
        /// a bool.
        /// </summary>
        public delegate int Function160(uint lockKeyboard);
        public delegate int Function161(uint lockKeyboard);
        public delegate int Function162(uint lockKeyboard);
        public delegate int Function163(uint lockKeyboard);
        public delegate int Function164(uint lockKeyboard, bool enableFlag);
        public delegate int Function165(uint lockKeyboard);
        public delegate int Function166(int volume);
        public delegate int Function167(out int volume);
        public delegate int Function168([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string localUserIdList, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string onlineUserIdList, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string iconPath);
        public delegate int Function169(out int cameraConnectingStatus, out int micConnectingStatus, out int keyboardConnectingStatus);
        public delegate int Function2(System.IntPtr videoWindowHandle);
        public delegate int Function3([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string target);
        public delegate int Function4(int resolution);
        public delegate int Function5(int speed);
        public delegate int Function6(int fps);
        public delegate int Function7();
        public delegate int Function8();
        public delegate int Function9(int captureType, bool firstFlag, bool secondFlag);
    }
    /// <summary>
    /// The values are explicit and run from 0 to 83 with no gaps, so adding a member at the end
    /// renumbers nothing. REQUEST_IS_CHILD_ACCOUNT lacks the MSG_ part of the name but still holds
    /// its place at 69.
    /// </summary>
    public enum RequestMsg
    {
        REQUEST_MSG_INITIALISE = 0,
        REQUEST_MSG_SEND_VIDEO_WINDOW_HANDLE = 1,
        REQUEST_MSG_CONNECT_START = 2,
        REQUEST_MSG_SET_VIDEO_RESOLUTION_TYPE = 3,
        REQUEST_MSG_SET_BANDWIDTH_SPEED = 4,
        REQUEST_MSG_SET_VIDEO_FPS_TYPE = 5,
        REQUEST_MSG_CONNECT_ABORT = 6,
        REQUEST_MSG_FINALIZE = 7,
        REQUEST_MSG_START_CAPTURE = 8,
        REQUEST_MSG_STOP_CAPTURE = 9,
        REQUEST_MSG_GET_RP_ERROR_INFO = 10,
        REQUEST_MSG_GET_CLIENT_VERSION_INFO = 11,
        REQUEST_MSG_RESIZE_WINDOW = 12,
        REQUEST_MSG_SEND_DETERMENT_SSEVENT = 13,
        REQUEST_MSG_SET_PAD_DATA = 14,
        REQUEST_MSG_TOGGLE_LOGOVERLAY = 15,
        REQUEST_MSG_SWITCH_LOGOVERLAY = 16,
        REQUEST_MSG_MOVE_LOGOVERLAY = 17,
        REQUEST_MSG_START_WITH_PIN_CODE = 18,
        REQUEST_MSG_INPUT_PASS_CODE = 19,
        REQUEST_MSG_IS_PS4_REGISTERED = 20,
        REQUEST_MSG_START_VIA_HOME_NETWORK = 21,
        REQUEST_MSG_START_CONCURRENT = 22,
        REQUEST_MSG_START_VIA_INTERNET = 23,
        REQUEST_MSG_DIAGNOSE_NATTYPE = 24,
        REQUEST_MSG_CHECK_APPLICATION_UPDATE = 25,
        REQUEST_MSG_GET_PAD_BATTERY_STATE = 26,
        REQUEST_MSG_GET_NP_CONFIG = 27,
        REQUEST_MSG_REMOVE_REGISTER_KEY = 28,
        REQUEST_MSG_IS_OPERATED_PAD = 29,
        REQUEST_MSG_GET_FPS_VALUE = 30,
        REQUEST_MSG_GET_NAT_TYPE_RESULT = 31,
        REQUEST_MSG_GET_DROP_RATE_VALUE = 32,
        REQUEST_MSG_VIDEO_TERMINATE = 33,
        REQUEST_MSG_SET_ONLINE_ID = 34,
        REQUEST_MSG_IS_CONNECTED_PAD = 35,
        REQUEST_MSG_SET_REMOTEOSK_SETTING = 36,
        REQUEST_MSG_SET_OSK_INPUT_TEXT = 37,
        REQUEST_MSG_NOTIFY_REMOTEOSK_STOP = 38,
        REQUEST_MSG_GET_REMOTEOSK_START_PARAM = 39,
        REQUEST_MSG_GET_REMOTEOSK_FILTER_RESULT = 40,
        REQUEST_MSG_SUSPEND_VIDEO = 41,
        REQUEST_MSG_RESUME_VIDEO = 42,
        REQUEST_MSG_IS_USE_WIFI_SETTING = 43,
        REQUEST_MSG_START_MICIN = 44,
        REQUEST_MSG_STOP_MICIN = 45,
        REQUEST_MSG_SET_MICIN_MUTE_MODE = 46,
        REQUEST_MSG_REGISTER_NOTIFY_MIC_VOLUME = 47,
        REQUEST_MSG_UNREGISTER_NOTIFY_MIC_VOLUME = 48,
        REQUEST_MSG_SET_ENABLE_SEND_BI = 49,
        REQUEST_MSG_SEND_MAIN_WINDOW_HANDLE = 50,
        REQUEST_MSG_SET_CONNECTION_TARGET = 51,
        REQUEST_MSG_SET_ACCOUNT_ID = 52,
        REQUEST_MSG_IS_HDR_SUPPORTED = 53,
        REQUEST_MSG_SET_ENABLE_HDR_STREAM = 54,
        REQUEST_MSG_GET_REGISTERED_DEVICE_INFO = 55,
        REQUEST_MSG_REQUEST_DEVICE_LIST = 56,
        REQUEST_MSG_GET_DEVICE_LIST = 57,
        REQUEST_MSG_SET_ACCESS_TOKEN = 58,
        REQUEST_MSG_SET_SELECTED_DEVICE_LIST_INDEX = 59,
        REQUEST_MSG_GET_CONNECTION_TARGET = 60,
        REQUEST_MSG_GET_SELECTED_DEVICE_LIST_INDEX = 61,
        REQUEST_MSG_REQUEST_TARGET_ON_STANDBY = 62,
        REQUEST_MSG_REQUEST_TARGET_HOME_SCREEN = 63,
        REQUEST_MSG_CHECK_UPDATE = 64,
        REQUEST_MSG_GET_UPDATE_INFO = 65,
        REQUEST_MSG_SET_MIC_STATE_MUTE = 66,
        REQUEST_MSG_GET_PAD_INFORMATION = 67,
        REQUEST_MSG_GET_ACCOUNT_ID = 68,
        REQUEST_IS_CHILD_ACCOUNT = 69,
        REQUEST_MSG_IS_CONNECTED_STANDARD_PS4 = 70,
        REQUEST_MSG_SET_LOCK_KEYBOARD = 71,
        REQUEST_MSG_ADD_KEYBOARD = 72,
        REQUEST_MSG_REMOVE_KEYBOARD = 73,
        REQUEST_MSG_SET_KEYBOARD_DATA = 74,
        REQUEST_MSG_RESET_KEYBOARD_DATA = 75,
        REQUEST_MSG_ENABLE_KEYBOARD_INPUT = 76,
        REQUEST_MSG_SET_TEXT_SCALE_PTR = 77,
        REQUEST_MSG_SET_VOLUME_FOR_APP_SPEAKER = 78,
        REQUEST_MSG_SET_NP_INFO = 79,
        REQUEST_MSG_GET_PROGRESS_STATUS = 80,
        REQUEST_MSG_MIC_WRITE_DATA = 81,
        REQUEST_MSG_SEND_KEYBOARD_KEYRESET_DATA = 82,
        REQUEST_MSG_GET_PROTOCOL_VERSION = 83,
    }
    /// <summary>
    /// These are indexes, not pixel heights, and their order is not sorted by size.
    /// RESOLUTION_SETTING_1080 is 3, above RESOLUTION_SETTING_720 at 0, yet RESOLUTION_SETTING_360
    /// at 2 is above RESOLUTION_SETTING_540 at 1. Comparing indexes therefore does not compare
    /// resolutions.
    /// </summary>
    public enum ResolutionSettingIndex
    {
        RESOLUTION_SETTING_720 = 0,
        RESOLUTION_SETTING_540 = 1,
        RESOLUTION_SETTING_360 = 2,
        RESOLUTION_SETTING_1080 = 3,
    }
    /// <summary>
    /// General, mic and keyboard event codes share one numbering from 0 to 60, so a single switch
    /// on the value can tell all of them apart.
    /// </summary>
    public enum RpEvent
    {
        BELRAVEL_RP_EVENT_ERROR = 0,
        BELRAVEL_RP_EVENT_START_SEARCH_NEARBY = 1,
        BELRAVEL_RP_EVENT_START_SEARCH_INTERNET = 2,
        BELRAVEL_RP_EVENT_TURNING_ON_PS4 = 3,
        BELRAVEL_RP_EVENT_PIN_CODE_IS_REQUIRED = 4,
        BELRAVEL_RP_EVENT_START_DEVICE_REGISTRATION = 5,
        BELRAVEL_RP_EVENT_PASSCODE_IS_REQUIRED = 6,
        BELRAVEL_RP_EVENT_RESULT_PASSCODE = 7,
        BELRAVEL_RP_EVENT_START_BANDWIDTH_CHECK = 8,
        BELRAVEL_RP_EVENT_START_STREAMING = 9,
        BELRAVEL_RP_EVENT_STOP_COMPLETE = 10,
        BELRAVEL_RP_EVENT_NETWORK_QUALITY = 11,
        BELRAVEL_RP_EVENT_PROHIBIT_STATUS = 12,
        BELRAVEL_RP_EVENT_START_CONNECTING = 13,
        BELRAVEL_RP_EVENT_PASS_CODE_BUTTON = 14,
        BELRAVEL_RP_EVENT_PAD_CONNECTED = 15,
        BELRAVEL_RP_EVENT_PAD_DISCONNECTED = 16,
        BELRAVEL_RP_EVENT_NAT_TYPE_INFORMATION = 17,
        BELRAVEL_RP_EVENT_AUDIO_PARAM = 18,
        BELRAVEL_RP_EVENT_RESULT_REMOVE_REGISTERKEY = 19,
        BELRAVEL_RP_EVENT_FPS_INFORMATION = 20,
        BELRAVEL_RP_EVENT_LOW_PERFORMANCE_RENDERING_VIDEO = 21,
        BELRAVEL_RP_EVENT_VIDEO_QUEUE_FLUSH = 22,
        BELRAVEL_RP_EVENT_BUTTON = 23,
        BELRAVEL_RP_EVENT_OSK_START = 24,
        BELRAVEL_RP_EVENT_OSK_STOP = 25,
        BELRAVEL_RP_EVENT_OSK_FILTER_RESULT = 26,
        BELRAVEL_RP_EVENT_OSK_DISPLAYED_TEXT = 27,
        BELRAVEL_RP_EVENT_MIC = 28,
        /// <summary>
        /// The mic codes occupy 29 through 34, directly after BELRAVEL_RP_EVENT_MIC at 28.
        /// </summary>
        BELRAVEL_RP_MIC_EVENT_CODE_START_SUCCESS = 29,
        BELRAVEL_RP_MIC_EVENT_CODE_START_FAIL = 30,
        BELRAVEL_RP_MIC_EVENT_CODE_STOP_COMPLETE = 31,
        BELRAVEL_RP_MIC_EVENT_CODE_DISCONNECT = 32,
        BELRAVEL_RP_MIC_EVENT_MIC_CONNECT_CHANGE = 33,
        BELRAVEL_RP_MIC_EVENT_MIC_VOLUME_DETECTED = 34,
        BELRAVEL_RP_EVENT_CHECK_APP_UPDATE_RESULT = 35,
        BELRAVEL_RP_EVENT_RECEIVE_AUDIO_SIZE = 36,
        BELRAVEL_RP_EVENT_RECEIVE_VIDEO_SIZE = 37,
        BELRAVEL_RP_EVENT_FPS_VALUE = 38,
        BELRAVEL_RP_EVENT_RESOLUTION_VALUE = 39,
        BELRAVEL_RP_EVENT_DEVICE_LIST_RESULT = 40,
        BELRAVEL_RP_EVENT_TARGET_ON_STANDBY_RESULT = 41,
        BELRAVEL_RP_EVENT_AV_CAPTURE_RESULT = 42,
        BELRAVEL_RP_EVENT_PRESSED_MUTE_BUTTON = 43,
        BELRAVEL_RP_EVENT_CHECK_UPDATE_RESULT = 44,
        BELRAVEL_RP_EVENT_TARGET_STATUS_INFORMATION = 45,
        BELRAVEL_RP_EVENT_PASSCODE_IS_REQUIRED_FOR_MULTI_PAD = 46,
        BELRAVEL_RP_EVENT_RESULT_LOGIN_FOR_MULTI_PAD = 47,
        BELRAVEL_RP_EVENT_PRESSED_OPTIONS_BUTTON = 48,
        BELRAVEL_RP_EVENT_TARGET_SYSTEM_UI_DISP_INFO = 49,
        BELRAVEL_RP_EVENT_IS_CHILD_ACCOUNT_RESULT = 50,
        BELRAVEL_RP_EVENT_UPDATE_CONTROLLER_FW_VERSION = 51,
        BELRAVEL_RP_EVENT_DEVICE_INPUT_PROHIBITION_STATUS = 52,
        BELRAVEL_RP_EVENT_SEND_PROGRESS_STATUS = 53,
        BELRAVEL_RP_EVENT_VIDEO_START = 54,
        /// <summary>
        /// The keyboard codes occupy 55 through 60, at the end of the numbering.
        /// </summary>
        BELRAVEL_RP_KEYBOARD_EVENT_CODE_START_SUCCESS = 55,
        BELRAVEL_RP_KEYBOARD_EVENT_CODE_START_FAIL = 56,
        BELRAVEL_RP_KEYBOARD_EVENT_CODE_STOP_COMPLETE = 57,
        BELRAVEL_RP_KEYBOARD_EVENT_CODE_DISCONNECT = 58,
        BELRAVEL_RP_KEYBOARD_EVENT_NOTIFY_PRESSED_KEY = 59,
        BELRAVEL_RP_KEYBOARD_EVENT_INPUT_DATA_DURING_INPUT_PROHIBITIONT = 60,
    }
    /// <summary>
    /// EVENT_SHOW_USER_AGREEMENT is 0 and EVENT_SHOW_APP_DATA_COLLECTION is 1.
    /// </summary>
    public enum SETTING_INFORMATION_WPF_EVENT : uint
    {
        EVENT_SHOW_USER_AGREEMENT,
        EVENT_SHOW_APP_DATA_COLLECTION,
    }
    /// <summary>
    /// SETTING_RESULT_OK is 0 and the default. The three other outcomes take 1 through 3.
    /// </summary>
    public enum SETTING_RESULT : uint
    {
        SETTING_RESULT_OK,
        SETTING_RESULT_CHANGE_PS4,
        SETTING_RESULT_IP_DIRECT,
        SETTING_RESULT_SIGN_OUT,
    }
    /// <summary>
    /// The implicit values run 0 to 2, so each change kind is a distinct number.
    /// </summary>
    public enum SETTING_VIDEO_QUALITY_WPF_EVENT : uint
    {
        EVENT_PS4_RESOLUTION_CHANGED,
        EVENT_PS4_FRAME_RATE_CHANGED,
        EVENT_HDR_SETTING_CHANGED,
    }
    /// <summary>
    /// The single member is 0, so default(SETTING_WPF_EVENT) is EVENT_SIGNOUT.
    /// </summary>
    public enum SETTING_WPF_EVENT : uint
    {
        EVENT_SIGNOUT,
    }

    /// <summary>
    /// The explicit values rise with loudness, from MUTE = 0 to SOUND_HI = 3, so comparing numbers
    /// ranks the levels.
    /// </summary>
    public enum SOUND_VOLUME_STATE
    {
        MUTE = 0,
        SOUND_LOW = 1,
        SOUND_MIDDLE = 2,
        SOUND_HI = 3,
    }
    /// <summary>
    /// EVENT_SHOW_TOOLBAR_COMPLETE is 0 and EVENT_HIDE_TOOLBAR_COMPLETE is 1.
    /// </summary>
    public enum STREAMING_TOOLBAR_EVENT : uint
    {
        EVENT_SHOW_TOOLBAR_COMPLETE,
        EVENT_HIDE_TOOLBAR_COMPLETE,
    }
    /// <summary>
    /// These are the same (sender, args) shape as the other handlers, each bound to its own
    /// EventArgs type.
    /// </summary>
    public delegate void SettingInformationWpfEventHandler(object sender, SettingInformationWpfEventArgs e);

    public delegate void SettingVideoQualityWpfEventHandler(object sender, SettingVideoQualityWpfEventArgs e);

    public delegate void SettingWpfEventHandler(object sender, SettingWpfEventArgs e);

    public delegate void StreamingToolBarEventHandler(object sender, StreamingToolBarEventArgs e);

    /// <summary>
    /// None is an explicit third value, 2, and is not the default. default(Theme) is Dark, which is
    /// 0.
    /// </summary>
    public enum Theme
    {
        Dark = 0,
        Light = 1,
        None = 2,
    }
}
