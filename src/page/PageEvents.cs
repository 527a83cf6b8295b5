using System;

namespace RemoteplayUI.page
{
    public delegate void ConnectingEventHandler(object sender, ConnectingEventArgs e);

    public delegate void ConnectingWpfEventHandler(object sender, ConnectingWpfEventArgs e);

    public delegate void ConnectionTargetEventHandler(object sender, ConnectionTargetEventArgs e);

    public delegate void ConnectionTargetWpfEventHandler(object sender, ConnectionTargetWpfEventArgs e);

    public delegate void EnterPassCodeEventHandler(object sender, EnterPassCodeEventArgs e);

    public delegate void EnterPassCodeWpfEventHandler(object sender, EnterPassCodeWpfEventArgs e);

    public delegate void PlatformPrivacyEventHandler(object sender, PlatformPrivacyEventArgs e);

    public delegate void PlatformPrivacyWpfEventHandler(object sender, PlatformPrivacyWpfEventArgs e);

    public delegate void RegisterGuideEventHandler(object sender, RegisterGuideEventArgs e);

    public delegate void RegisterGuideWpfEventHandler(object sender, RegisterGuideWpfEventArgs e);

    public delegate void SelectTargetWpfEventHandler(object sender, SelectTargetWpfEventArgs e);

    public delegate void StartSignInEventHandler(object sender, StartSignInEventArgs e);

    public delegate void StartSignInWpfEventHandler(object sender, StartSignInWpfEventArgs e);

    public delegate void StartupEventHandler(object sender, StartUpEventArgs e);

    public delegate void StartupWpfEventHandler(object sender, StartUpWpfEventArgs e);

    public delegate void StreamingEventHandler(object sender, StreamingEventArgs e);

    /// <summary>
    /// Raised by the target picker on both the start page and the connection target page.
    /// </summary>
    public class SelectTargetWpfEventArgs : EventArgs
    {
        public SELECT_TARGET_WPF_EVENT result;
    }

    public enum CONNECT_RESULT : uint
    {
        CONNECT_RESULT_SUCCESS,
        CONNECT_RESULT_BACK,
        CONNECT_RESULT_RETRY,
        CONNECT_RESULT_CLOSE,
        CONNECT_RESULT_PIN_RETRY,
        CONNECT_RESULT_PIN_ERROR,
        CONNECT_RESULT_PIN_ERROR_DIFFERENT_NETWORK,
        CONNECT_RESULT_AUTH_ERROR,
        CONNECT_RESULT_ALREADY_CONNECTED,
        CONNECT_RESULT_CONNECT_LIMIT,
        CONNECT_RESULT_CONSOLE_CONNECT,
        CONNECT_RESULT_DEVICE_NOT_FOUND,
        CONNECT_RESULT_DUID_NOT_FOUND,
        CONNECT_RESULT_NETWORK_DISCONNECT,
        CONNECT_RESULT_NOT_FOUND,
        CONNECT_RESULT_NOT_FOUND_RETRYING,
    }
    public enum CONNECT_TYPE : uint
    {
        CONNECT_TYPE_SEARCH,
        CONNECT_TYPE_MANUAL,
        CONNECT_TYPE_IP,
    }
    /// <summary>
    /// The Register button raises REGISTER, which the connecting page handles as a retry.
    /// </summary>
    public enum CONNECTING_WPF_EVENT : uint
    {
        CONNECTING_WPF_EVENT_REGISTER,
        CONNECTING_WPF_EVENT_CANCEL,
    }
    public enum CONNECTION_TARGET_TYPE : uint
    {
        CONNECTION_TARGET_TYPE_CONNECT,
        CONNECTION_TARGET_TYPE_REGIST,
    }
    public enum CONNECTION_TARGET_RESULT : uint
    {
        CONNECTION_TARGET_RESULT_OK,
        CONNECTION_TARGET_RESULT_OK_NO_DATA,
        CONNECTION_TARGET_RESULT_CANCEL,
        CONNECTION_TARGET_RESULT_WAIT,
        CONNECTION_TARGET_RESULT_RESET,
    }
    public enum CONNECTION_TARGET_WPF_EVENT : uint
    {
        CONNECTION_TARGET_WPF_EVENT_BACK,
    }
    public enum ENTER_PASSCODE_RESULT : uint
    {
        ENTER_PASSCODE_RESULT_SUCCESS,
        ENTER_PASSCODE_RESULT_ERROR,
        ENTER_PASSCODE_RESULT_USER_CANCEL,
    }
    public enum ENTER_PASSCODE_WPF_EVENT : uint
    {
        ENTER_PASSCODE_WPF_EVENT_CANCEL,
    }
    public enum PLATFORM_PRIVACY_RESULT : uint
    {
        PLATFORM_PRIVACY_RESULT_PROCESSING_COMPLETED,
    }
    /// <summary>
    /// FINISH is the confirm button and MODIFY the button that opens the data collection choice.
    /// </summary>
    public enum PLATFORM_PRIVACY_WPF_EVENT : uint
    {
        PLATFORM_PRIVACY_WPF_EVENT_FINISH,
        PLATFORM_PRIVACY_WPF_EVENT_MODIFY,
    }
    /// <summary>
    /// 1 is the only decided value that SettingValue keeps besides the undecided -1.
    /// </summary>
    public enum DataCollectionResult
    {
        DATA_COLLECTION_RESULT_DECISION_SELECT = 1,
    }
    public enum REGISTER_MODE : uint
    {
        REGISTER_MODE_BY_NOT_FOUND,
        REGISTER_MODE_BY_SKIP,
        REGISTER_MODE_BY_RETRY,
    }
    public enum REGISTER_GUIDE_RESULT : uint
    {
        REGISTER_GUIDE_RESULT_REGISTER,
        REGISTER_GUIDE_RESULT_CANCEL,
    }
    public enum REGISTER_GUIDE_WPF_EVENT : uint
    {
        REGISTER_GUIDE_WPF_EVENT_REGISTER,
        REGISTER_GUIDE_WPF_EVENT_CANCEL,
    }
    public enum START_SIGN_IN_RESULT : uint
    {
        START_SIGN_IN_OK,
        START_SIGN_IN_FAILED,
        START_SIGN_IN_SAME_ACCOUNT,
        START_SIGN_SCREENSHOT_CONFIRM,
        START_SIGN_SCREENSOR_CONFIRM,
        START_SIGN_DATA_COLLECTION_DETAILS,
    }
    /// <summary>
    /// The sign-in view raises this as a number (0), so its first member must stay first.
    /// </summary>
    public enum START_SIGN_IN_WPF_EVENT : uint
    {
        START_SIGN_IN_WPF_ENABLE_SIGNIN_BUTTON,
    }
    public enum STARTUP_RESULT : uint
    {
        STARTUP_RESULT_CONNECT,
        STARTUP_RESULT_CONNECT_IP,
        STARTUP_RESULT_DISCONNECT,
        STARTUP_RESULT_FAIL,
        STARTUP_RESULT_FAIL_CONNECT_ALREADY,
        STARTUP_RESULT_FAIL_CONNECT_OTHER,
        STARTUP_RESULT_RETURN_KEYWAIT,
        STARTUP_RESULT_SKIP_UPDATE,
        STARTUP_RESULT_UPDATE_FINISH,
    }
    public enum STARTUP_WPF_EVENT : uint
    {
        EVENT_START_CONNECTION,
        EVENT_OTHER_CONNECTION,
        EVENT_CONNECT_DS4,
        EVENT_SETTINGS,
    }
    /// <summary>
    /// OK is the picker's change of target and CANCEL its connect/back choice; the start page and
    /// the connection target page read the same two values.
    /// </summary>
    public enum SELECT_TARGET_WPF_EVENT : uint
    {
        SELECT_TARGET_WPF_EVENT_OK,
        SELECT_TARGET_WPF_EVENT_CANCEL,
    }
    /// <summary>
    /// These and COMMON_API share one switch on the streaming callback's WParam, so the two enums
    /// must not overlap: STREAMING_RESULT takes 0 to 2 and COMMON_API starts at 3.
    /// </summary>
    public enum STREAMING_RESULT : uint
    {
        END_SUCCESSFULLY,
        ERR_DISCONNECTED,
        REQUEST_REAUTHENTICATE,
    }
    public enum COMMON_API : uint
    {
        COMMON_SET_DROP_RATE = 3,
        COMMON_LOW_QUALITY,
    }
    public enum DEVICE_LIST_INDEX
    {
        DEVICE_LIST_INDEX_INVALID = -1,
    }
}
