/*
 * Fills a fixed WPF layout with localized resource strings chosen by error type: a heading, a
 * message, a hint title and up to four bulleted hint rows. UpdateErrorString first resets every
 * text and row through ClearViews. It then asks the native automation module for a status code,
 * and for some types makes further native queries. Each type's branch then sets texts and
 * collapses the rows it does not use. The method ends with UpdateLayout so that GetViewHeight,
 * read afterwards by the hosting dialog, measures the new content.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RemoteplayUI
{
    /// <summary>
    /// ConnectionErrorDialogWPF.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ConnectionErrorDialogWPF : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// HintDialog casts its HINT_TYPE straight to this enum, so values 0 to 8 must stay
        /// numerically aligned with it; a value with no member here, such as HINT_TYPE_PASSCODE
        /// (9), matches no branch and leaves the views as ClearViews left them.
        /// </summary>
        public enum CONNECTION_ERROR_TYPE : uint
        {
            NOT_FOUND = 0,
            PRIMARY_DEVICE_NOT_FOUND = 1,
            PRIMARY_DEVICE_NOT_FOUND_REGISTERED_DEVICE = 2,
            CAN_DEVICE_NOT_FOUND = 3,
            CAN_ERROR = 4,
            DUID_NOT_FOUND = 5,
            MIC_START_HOST_ERROR = 6,
            MIC_START_CLIENT_ERROR = 7,
            CONNECTION_HINT = 8,
        }

        /// <summary>
        /// Marshalled as one unmanaged block for the GET_MIC_TEST_RESULT query, so the field order
        /// and the int size of each field fix its layout: 15 ints, which makes Marshal.SizeOf 60
        /// bytes.
        /// </summary>
        public struct ErrorInfo
        {
            public int ErrorCode;
            public int DisconnectReason;     // ThrAllInfo -> PloitResultNotiInfo -> LinkDisonnectType
            public int ConnectPathType;      // 연결 경로 =    (THRRLTYConnectPathType)ploResultNoti.PloitLinkInfo.LinkType;     // THRRLTYConnectPathType 
            public int GoodNetwork;     // 연결 품질이 좋음
            public int fBadQualityReason;   // 연결 품질이 안좋음
            public int bandWidth;           // ThrAllInfo -> PloitEtcInfoResultNotiInfo -> fBandWidth
            public int loss;        //ThrAllInfo -> PloitEtcInfoResultNotiInfo -> iSentLoss
            public int rtt;         //ThrAllInfo -> PloitEtcInfoResultNotiInfo -> iRTT;
            public int clValid;     //ThrAllInfo.client.valid   (-120~81) -> 에러유무 0~1
            public int cldbm;       //ThrAllInfo.client.dbm
            public int clPercent;       //ThrAllInfo.client.percentage
            public int svValid;     //ThrAllInfo.server.valid
            public int svdbm;   //ThrAllInfo.server.dbm
            public int svPercent;       //ThrAllInfo.server.percentage

            public int exceptionalErrorCode;
        }

        public ConnectionErrorDialogWPF()
        {
            // Must run first: it creates the named elements that every other method here writes
            // to.
            InitializeComponent();

            // Sets FlowDirection on the control itself, so WPF inheritance mirrors every child row
            // for right-to-left cultures.
            LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
        }


        /// <summary>
        /// Safe to call again with another type, because ClearViews restores every text and
        /// visibility before the branch for the new type runs.
        /// </summary>
        public void UpdateErrorString( CONNECTION_ERROR_TYPE type )
        {
            ClearViews();

            uint errorCode = 0;

            // Four-byte buffer for the native call to write an int into; it is freed right after
            // the value is read.
            IntPtr pQuery = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            // pQuery 에 에러내용의 Id 를 받는 Call
            RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_AUTOMATION, (int)SdkInterface.CallbackAction.GET_INFORMATION_FOR_CONNECTION_ERROR, pQuery);

            // Read as int and cast to uint, so any nonzero result, negative ones included, counts
            // as not connected below.
            errorCode = (uint)Marshal.PtrToStructure<int>(pQuery);
            Marshal.FreeCoTaskMem(pQuery);

            // This flag picks between the normal texts and the all-devices variants, and it also
            // decides which branch the primary-device types take.
            bool bAtLeastOneHostConnected = errorCode == 0;     // Thr_Cmn.h -> THRRespCode -> Resp_OK

            // With no host connected, the primary-device types have no text of their own and take
            // the not-found texts for all devices.
            if (type == CONNECTION_ERROR_TYPE.NOT_FOUND
                || (!bAtLeastOneHostConnected && (type == CONNECTION_ERROR_TYPE.PRIMARY_DEVICE_NOT_FOUND
                    || type == CONNECTION_ERROR_TYPE.PRIMARY_DEVICE_NOT_FOUND_REGISTERED_DEVICE)))
            {
                // Example: for NOT_FOUND with status 0, the heading is CONN_ERROR_NOT_FOUND and
                // two hint rows show; with a nonzero status, the all-devices texts are used and a
                // third row shows CONN_NOT_FOUND_2.
                ConnectError.Text = bAtLeastOneHostConnected ? RpUIres.CONN_ERROR_NOT_FOUND : RpUIres.CONN_ERROR_NOT_FOUND_ALL_DEVICES;
                HintTitle.Text = RpUIres.HINT_TITLE_CONNECTION;

                HintBullet1.Text = RpUIres.STRING_FOR_BULLET_HINT;
                HintDescription1.Text =
                    bAtLeastOneHostConnected ? RpUIres.CONN_NOT_FOUND_1 : RpUIres.CONN_NOT_FOUND_1_ALL_DEVICES;

                HintBullet2.Text = RpUIres.STRING_FOR_BULLET_HINT;
                HintDescription2.Text = bAtLeastOneHostConnected ? RpUIres.CONN_NOT_FOUND_3 : RpUIres.CONN_NOT_FOUND_3_ALL_DEVICES;

                // Collapsed rather than filled; its text stays empty from ClearViews.
                ErrorMessage.Visibility = Visibility.Collapsed;

                if (bAtLeastOneHostConnected)
                {
                    // Row three is collapsed only in the connected case; the not-connected case
                    // uses it for the extra hint.
                    BulletDecoratorHint3.Visibility = Visibility.Collapsed;
                } else
                {
                    HintBullet3.Text = RpUIres.STRING_FOR_BULLET_HINT;
                    HintDescription3.Text = RpUIres.CONN_NOT_FOUND_2;
                }


                /* 다음 BulletDecorator Component 비활성화*/
                BulletDecoratorHint4.Visibility = Visibility.Collapsed;
            }
            else if (type == CONNECTION_ERROR_TYPE.PRIMARY_DEVICE_NOT_FOUND
                && bAtLeastOneHostConnected)
            {
                // NO Devices Error                                                 
                ConnectError.Text = RpUIres.CONN_NO_DEVICES;
                // In this branch only the heading, the message and the hint title show, because
                // all four hint rows are collapsed.
                ErrorMessage.Text = RpUIres.CONN_ERROR_NO_DEVICE;
                HintTitle.Text = RpUIres.HINT_TITLE_NO_DEVICES;

                /* 다음 BulletDecorator Component 비활성화*/
                BulletDecoratorHint1.Visibility = Visibility.Collapsed;
                BulletDecoratorHint2.Visibility = Visibility.Collapsed;
                BulletDecoratorHint3.Visibility = Visibility.Collapsed;
                BulletDecoratorHint4.Visibility = Visibility.Collapsed;
            }
            else if (type == CONNECTION_ERROR_TYPE.PRIMARY_DEVICE_NOT_FOUND_REGISTERED_DEVICE
                && bAtLeastOneHostConnected)
            {
                // Reached only when a host is connected; the not-connected case for this type goes
                // to the first branch instead.
                ConnectError.Text = RpUIres.CONN_ERROR_NOT_FOUND;
                HintTitle.Text = RpUIres.HINT_INTERNET_CONNECTION;
                HintDescription1.Text = RpUIres.HINT_DUID_NOT_FOUND_NOT_LOGIN;

                ErrorMessage.Visibility = Visibility.Collapsed;
                // Only the bullet glyph is hidden, while its row stays visible, so the single hint
                // shows as plain text.
                HintBullet1.Visibility = Visibility.Collapsed;

                /* 다음 BulletDecorator Component 비활성화*/
                BulletDecoratorHint2.Visibility = Visibility.Collapsed;
                BulletDecoratorHint3.Visibility = Visibility.Collapsed;
                BulletDecoratorHint4.Visibility = Visibility.Collapsed;
            }
            else if (type == CONNECTION_ERROR_TYPE.CAN_DEVICE_NOT_FOUND)
            {
                // This branch and the ones after it do not look at the connection status, except
                // where a text choice uses it.
                ConnectError.Text = RpUIres.MIC_START_CLIENT_ERROR;
                ErrorMessage.Text = RpUIres.MIC_START_ERROR;
                HintTitle.Text = RpUIres.HINT_TITLE_CONNECTION;
                HintBullet1.Text = RpUIres.STRING_FOR_BULLET_HINT;
                HintDescription1.Text = RpUIres.NO_SUPPORT_WIRELESS_CONTROLLER_1;

                HintBullet2.Text = RpUIres.STRING_FOR_BULLET_HINT;
                HintDescription2.Text = RpUIres.NO_SUPPORT_WIRELESS_CONTROLLER_2;

                HintBullet3.Text = RpUIres.STRING_FOR_BULLET_HINT;

                BulletDecoratorHint3.Visibility = Visibility.Collapsed;
                /* 다음 BulletDecorator Component 비활성화*/
                BulletDecoratorHint4.Visibility = Visibility.Collapsed;
            }
            else if (type == CONNECTION_ERROR_TYPE.CAN_ERROR)
            {
                ConnectError.Text = RpUIres.CONN_ERROR_NOT_FOUND_ALL_DEVICES;
                ErrorMessage.Visibility = Visibility.Collapsed;
                HintTitle.Text = RpUIres.HINT_INTERNET_CONNECTION;
                // Same pattern as the registered-device branch: one hint row, shown without its
                // bullet.
                HintBullet1.Visibility = Visibility.Collapsed;
                HintDescription1.Text = RpUIres.NO_SUPPORT_WIRELESS_CONTROLLER_1;

                /* 다음 BulletDecorator Component 비활성화*/
                BulletDecoratorHint2.Visibility = Visibility.Collapsed;
                BulletDecoratorHint3.Visibility = Visibility.Collapsed;
                BulletDecoratorHint4.Visibility = Visibility.Collapsed;
            }
            else if (type == CONNECTION_ERROR_TYPE.DUID_NOT_FOUND)
            {
                // In this branch only the heading, the message and the hint title show.
                ConnectError.Text = RpUIres.MIC_START_CLIENT_ERROR;
                ErrorMessage.Text = RpUIres.MIC_TEST_TITLE_HARDWARE_PRODUCT;
                HintTitle.Text = RpUIres.CAN_ERROR_TITLE;

                /* 다음 BulletDecorator Component 비활성화*/
                BulletDecoratorHint1.Visibility = Visibility.Collapsed;
                BulletDecoratorHint2.Visibility = Visibility.Collapsed;
                BulletDecoratorHint3.Visibility = Visibility.Collapsed;
                BulletDecoratorHint4.Visibility = Visibility.Collapsed;
            }
            else if (type == CONNECTION_ERROR_TYPE.MIC_START_HOST_ERROR)
            {
                ConnectError.Text = RpUIres.MIC_START_HOST_ERROR;
                ErrorMessage.Visibility = Visibility.Collapsed;
                HintTitle.Text = RpUIres.HINT_TITLE_CONNECTION;
                HintBullet1.Text = RpUIres.STRING_FOR_BULLET_HINT;
                // Besides the not-found group, this is the only text that depends on the status
                // code queried above.
                HintDescription1.Text = bAtLeastOneHostConnected ? RpUIres.HINT_SYSTEM_RELOAD : RpUIres.CAN_ERROR_NOT_FOUND_1;

                HintBullet2.Text = RpUIres.STRING_FOR_BULLET_HINT;
                HintDescription2.Text = RpUIres.CAN_ERROR_NOT_FOUND;

                /* 다음 BulletDecorator Component 비활성화*/
                BulletDecoratorHint3.Visibility = Visibility.Collapsed;
                BulletDecoratorHint4.Visibility = Visibility.Collapsed;
            }
            else if (type == CONNECTION_ERROR_TYPE.MIC_START_CLIENT_ERROR)
            {
                // Uses the same heading resource as MIC_START_HOST_ERROR; the two types differ in
                // their hint rows.
                ConnectError.Text = RpUIres.MIC_START_HOST_ERROR;
                ErrorMessage.Visibility = Visibility.Collapsed;
                HintTitle.Text = RpUIres.HINT_INTERNET_CONNECTION;
                HintBullet1.Visibility = Visibility.Collapsed;
                HintDescription1.Text = RpUIres.STRING_NOT_CONN_MIC_GUEST;

                /* 다음 BulletDecorator Component 비활성화*/
                BulletDecoratorHint2.Visibility = Visibility.Collapsed;
                BulletDecoratorHint3.Visibility = Visibility.Collapsed;
                BulletDecoratorHint4.Visibility = Visibility.Collapsed;
            }
            else if (type == CONNECTION_ERROR_TYPE.CONNECTION_HINT)
            {
                // This type makes two more native queries before it fills its rows.
                ConnectError.Text = RpUIres.MIC_ERROR;
                ErrorMessage.Visibility = Visibility.Collapsed;
                HintTitle.Text = RpUIres.HINT_TITLE_CONNECTION;

                // Call GetAutomationFunctionGetMicTestResult() for details
                IntPtr pErrorInfo = Marshal.AllocHGlobal(Marshal.SizeOf(new ErrorInfo{ }));        //< FUNC_SET_MIC_TEST_RESULT
                Marshal.StructureToPtr(new ErrorInfo { }, pErrorInfo, false);
                RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_AUTOMATION, (int)SdkInterface.CallbackAction.GET_MIC_TEST_RESULT, pErrorInfo);
                Marshal.PtrToStructure<ErrorInfo>(pErrorInfo);
                // Freed with FreeHGlobal to match AllocHGlobal, while the int queries pair
                // AllocCoTaskMem with FreeCoTaskMem; each block must be released by its own
                // allocator.
                Marshal.FreeHGlobal(pErrorInfo);

                int hardReset = 0;

                // Get a call back from com for Mic reset default value 
                IntPtr pQuery1 = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
                // Same four-byte query pattern as the status code above; here a nonzero result
                // means a reset hint is needed.
                RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_AUTOMATION, (int)SdkInterface.CallbackAction.GET_HARDWARE_RESET_NECESSARY, pQuery1);
                hardReset = Marshal.PtrToStructure<int>(pQuery1);
                Marshal.FreeCoTaskMem(pQuery1);

                // When it is nonzero, row one carries the reset hint; otherwise row one is
                // collapsed, so this type shows either three or four rows.
                if (hardReset != 0)
                {
                    HintBullet1.Text = RpUIres.STRING_FOR_BULLET_HINT;
                    HintDescription1.Text = RpUIres.CAN_ERROR_NEED_HARDRESET_PAD;
                }
                else
                {
                    BulletDecoratorHint1.Visibility = Visibility.Collapsed;
                }

                HintBullet2.Text = RpUIres.STRING_FOR_BULLET_HINT;
                HintDescription2.Text = RpUIres.CAN_ERROR_CONSOLE_NOT_DETECT;

                HintBullet3.Text = RpUIres.STRING_FOR_BULLET_HINT;
                HintDescription3.Text = RpUIres.CAN_ERROR_UNPLUG_CABLE;


                HintBullet4.Text = RpUIres.STRING_FOR_BULLET_HINT;
                HintDescription4.Text = RpUIres.CAN_ERROR_3D_CAMERA_NOT_DETECT;

            }

             /*
             줄수변화에 의한 html뷰 재출력(?)에 의한 렉을 제거하기 위해 다음을 호출,
            설명이 잘 안되지만 별다른 시간이 지체되는 수행을 하지 않는다.
            */
            UpdateLayout();
        }

        /*
            GetErrorViewHeight()
            연결 창의 높이를 알아오기 위함.
         */
        public double GetViewHeight()
        {
            // ActualHeight is in device-independent units and is only valid after layout. Example:
            // a height of 200 with margins of 10 and 20 gives 230, and HintDialog scales that by
            // its DPI ratio, so at a ratio of 1.5 it becomes 345 pixels.
            return ErrorHintView.ActualHeight + ErrorHintView.Margin.Top + ErrorHintView.Margin.Bottom;
        }

        /// <summary>
        /// Clears the texts and shows every row again, so a row collapsed for an earlier type does
        /// not stay hidden.
        /// </summary>
        private void ClearViews()
        {
            ConnectError.Text = "";
            ErrorMessage.Text = "";
            // Several branches collapse ErrorMessage, and two hide HintBullet1 alone, so both are
            // made visible again here along with the four rows.
            ErrorMessage.Visibility = Visibility.Visible;
            HintBullet1.Visibility = Visibility.Visible;
            BulletDecoratorHint1.Visibility = Visibility.Visible;
            BulletDecoratorHint2.Visibility = Visibility.Visible;
            BulletDecoratorHint3.Visibility = Visibility.Visible;
            BulletDecoratorHint4.Visibility = Visibility.Visible;

            HintTitle.Text = "";

            HintBullet1.Text = "";
            HintDescription1.Text = "";

            HintBullet2.Text = "";
            HintDescription2.Text = "";

            HintBullet3.Text = "";
            HintDescription3.Text = "";

            HintBullet4.Text = "";
            HintDescription4.Text = "";
        }

    }
}
