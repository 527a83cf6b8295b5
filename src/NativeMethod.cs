namespace RemoteplayUI
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>Defines the NativeMethod</summary>
    internal class NativeMethod
    {
        /// <summary>Defines the ID_IDC_TESTAPPROUND</summary>
        public const int ID_IDC_TESTAPPROUND = 65535;

        /// <summary>Defines the ID_IDS_SESSIONSEND</summary>
        public const int ID_IDS_SESSIONSEND = 1024;

        /// <summary>Defines the m_hGlobalWinHook</summary>
        static int m_hGlobalWinHook;

        /// <summary>The RegisterWindowMessage</summary>
        /// <param name="lpString">The lpString<see cref="string"/></param>
        /// <returns>The <see cref="int"/></returns>
        [DllImport("User32.dll")]
        public static extern int RegisterWindowMessage(
            string lpString
        );

        /// <summary>The FindWindow</summary>
        /// <param name="lpClassName">The lpClassName<see cref="string"/></param>
        /// <param name="lpWindowName">The lpWindowName<see cref="string"/></param>
        /// <returns>The <see cref="int"/></returns>
        [DllImport("User32.dll")]
        public static extern int FindWindow(
            string lpClassName,
            string lpWindowName
        );

        /// <summary>The PostMessage</summary>
        /// <param name="hWnd">The hWnd<see cref="int"/></param>
        /// <param name="Msg">The Msg<see cref="int"/></param>
        /// <param name="wParam">The wParam<see cref="int"/></param>
        /// <param name="lParam">The lParam<see cref="int"/></param>
        /// <returns>The <see cref="int"/></returns>
        [DllImport("User32.dll")]
        public static extern int PostMessage(
            int hWnd,
            int Msg,
            int wParam,
            int lParam
        );

        // SendMsgでLPARAMの変わりにStringを渡すとき用
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr PostMessage(
            int hWnd,
            int Msg,
            int wParam,
            IntPtr lParam
        );

        // SendMsgでLPARAMの変わりにCOPYDATASTRUCTを渡すとき用
        [DllImport("User32.dll")]
        public static extern int PostMessage(
            int hWnd,
            int Msg,
            int wParam,
            ref COPYDATASTRUCT lParam
        );

        /// <summary>The SendMessage</summary>
        /// <param name="hWnd">The hWnd<see cref="int"/></param>
        /// <param name="Msg">The Msg<see cref="int"/></param>
        /// <param name="wParam">The wParam<see cref="int"/></param>
        /// <param name="lParam">The lParam<see cref="int"/></param>
        /// <returns>The <see cref="int"/></returns>
        [DllImport("User32.dll")]
        public static extern int SendMessage(
            int hWnd,
            int Msg,
            int wParam,
            int lParam
        );

        // SendMsgでLPARAMの変わりにStringを渡すとき用
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(
            int hWnd,
            int Msg,
            int wParam,
            IntPtr lParam
        );

        /// <summary>The SendMessage</summary>
        /// <param name="hWnd">The hWnd<see cref="int"/></param>
        /// <param name="Msg">The Msg<see cref="int"/></param>
        /// <param name="wParam">The wParam<see cref="int"/></param>
        /// <param name="lParam">The lParam<see cref="COPYDATASTRUCT"/></param>
        /// <returns>The <see cref="int"/></returns>
        // SendMsgでLPARAMの変わりにCOPYDATASTRUCTを渡すとき用
        [DllImport("User32.dll")]
        public static extern int SendMessage(
            int hWnd,
            int Msg,
            int wParam,
            ref COPYDATASTRUCT lParam
        );
        /// <summary>The SetGlobalWinHook</summary>
        /// <param name="m_hGlobalDlg">The m_hGlobalDlg<see cref="long"/></param>
        public static void SetGlobalWinHook(long m_hGlobalDlg)
        {
            // The cast keeps only the low 32 bits of the value, so 0x100000010 is stored as 0x10.
            // Every overload below without an hWnd argument sends to this handle. Until this
            // method runs, the handle is 0.
            m_hGlobalWinHook = (int)m_hGlobalDlg;
        }

        /// <summary>The PostMessage</summary>
        /// <param name="Msg">The Msg<see cref="int"/></param>
        /// <param name="wParam">The wParam<see cref="int"/></param>
        /// <param name="lParam">The lParam<see cref="int"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int PostMessage(int Msg, int wParam, int lParam)
        {
            // This returns as soon as the message is queued and does not wait for the host window
            // to handle it. If no handle has been set, Win32 treats a zero hWnd in PostMessage as
            // the calling thread's own message queue, so the host never receives the message.
            return PostMessage(m_hGlobalWinHook, Msg, wParam, lParam);
        }

        /// <summary>
        /// The memory behind lParam must stay valid until the host reads it. The posted call
        /// returns before that happens, so the caller must not free or reuse the buffer right after
        /// this returns.
        /// </summary>
        public static IntPtr PostMessage(int Msg, int wParam, IntPtr lParam)
        {
            // The return is nonzero when the message was queued and zero when posting failed. A
            // zero result says nothing about whether the host handled the message.
            return PostMessage(m_hGlobalWinHook, Msg, wParam, lParam);
        }

        /// <summary>The PostMessage</summary>
        /// <param name="Msg">The Msg<see cref="int"/></param>
        /// <param name="wParam">The wParam<see cref="int"/></param>
        /// <param name="lParam">The lParam<see cref="COPYDATASTRUCT"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int PostMessage(int Msg, int wParam, COPYDATASTRUCT lParam)
        {
            // lParam carries the struct's address, which is valid only during this call.
            // Whatever lpData points to must stay valid for as long as the host may read it.
            // Because posting does not wait, that time runs past this call.
            return PostMessage(m_hGlobalWinHook, Msg, wParam, ref lParam);
        }

        /// <summary>The SendMessage</summary>
        /// <param name="Msg">The Msg<see cref="int"/></param>
        /// <param name="wParam">The wParam<see cref="int"/></param>
        /// <param name="lParam">The lParam<see cref="int"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int SendMessage(int Msg, int wParam, int lParam)
        {
            // This blocks the calling thread until the host window's procedure returns, and the
            // result is that procedure's return value. If this is called from the UI thread while
            // the host is waiting on this process, both sides can stop responding. With a zero
            // handle there is no target window, and the call returns without reaching the host.
            return SendMessage(m_hGlobalWinHook, Msg, wParam, lParam);
        }

        // SendMsgでLPARAMの変わりにStringを渡すとき用
        public static int SendMessage(int Msg, int wParam, IntPtr lParam)
        {
            // The host reads the data behind lParam while this call is still blocked. A buffer
            // that lives only for the duration of the call is therefore enough. The buffer must
            // still be pinned or unmanaged memory so the garbage collector cannot move it.
            return SendMessage(m_hGlobalWinHook, Msg, wParam, lParam);
        }

        /// <summary>The SendMessage</summary>
        /// <param name="Msg">The Msg<see cref="int"/></param>
        /// <param name="wParam">The wParam<see cref="int"/></param>
        /// <param name="lParam">The lParam<see cref="COPYDATASTRUCT"/></param>
        /// <returns>The <see cref="int"/></returns>
        public static int SendMessage(int Msg, int wParam, COPYDATASTRUCT lParam)
        {
            // The host reads cbData as a byte count for lpData, not a character count. A
            // 10-character Unicode string therefore needs cbData of 20, or 22 if the terminating
            // null is included.
            return SendMessage(m_hGlobalWinHook, Msg, wParam, ref lParam);
        }
        /// <summary>Defines the COPYDATASTRUCT</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            /// <summary>Defines the dwData</summary>
            public IntPtr dwData;

            /// <summary>Defines the cbData</summary>
            public int cbData;

            /// <summary>Defines the lpData</summary>
            public IntPtr lpData;
        }
        /// <summary>Defines the BYTERGB</summary>
        public struct BYTERGB
        {
            /// <summary>Defines the r</summary>
            public int r;

            /// <summary>Defines the g</summary>
            public int g;

            /// <summary>Defines the b</summary>
            public int b;
        }

        /// <summary>Defines the INTARRAYPARAM</summary>
        public struct INTARRAYPARAM
        {
            /// <summary>Defines the Param1</summary>
            public int Param1;

            /// <summary>Defines the Param2</summary>
            public int Param2;

            /// <summary>Defines the Param3</summary>
            public int Param3;

            /// <summary>Defines the Param4</summary>
            public int Param4;

            /// <summary>Defines the Param5</summary>
            public int Param5;

            /// <summary>Defines the Param6</summary>
            public int Param6;

            /// <summary>Defines the Param7</summary>
            public int Param7;

            /// <summary>Defines the Param8</summary>
            public int Param8;

            /// <summary>Defines the Param9</summary>
            public int Param9;

            /// <summary>Defines the Param10</summary>
            public int Param10;

            /// <summary>Defines the Param11</summary>
            public int Param11;

            /// <summary>Defines the Param12</summary>
            public int Param12;

            /// <summary>Defines the Param13</summary>
            public int Param13;

            /// <summary>Defines the Param14</summary>
            public int Param14;

            /// <summary>Defines the Param15</summary>
            public int Param15;
        }

        /// <summary>Defines the INTBOOLPARAM</summary>
        public struct INTBOOLPARAM
        {
            /// <summary>Defines the Num</summary>
            public int Num;

            /// <summary>Defines the b_first</summary>
            public bool b_first;

            /// <summary>Defines the b_second</summary>
            public bool b_second;
        }

        /// <summary>Defines the XYPOINT</summary>
        public struct XYPOINT
        {
            /// <summary>Defines the x_point</summary>
            public int x_point;

            /// <summary>Defines the y_point</summary>
            public int y_point;
        }

        /// <summary>Defines the XYPOINTWORLD</summary>
        public struct XYPOINTWORLD
        {
            /// <summary>Defines the x_world</summary>
            public int x_world;

            /// <summary>Defines the y_world</summary>
            public int y_world;
        }

        /// <summary>Defines the LNGSTRING</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LNGSTRING
        {
            /// <summary>Defines the TGT_LNG_SET</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string TGT_LNG_SET;

            /// <summary>Defines the ENG_KEY_SET</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string ENG_KEY_SET;

            /// <summary>Defines the Japanese</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string Japanese;
        }

        /// <summary>Defines the STRTRIPLEPARAM</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct STRTRIPLEPARAM
        {
            /// <summary>Defines the szFirst</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string szFirst;

            /// <summary>Defines the szSecond</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string szSecond;

            /// <summary>Defines the szThird</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string szThird;
        }

        /// <summary>Defines the STRCMDPARAM</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct STRCMDPARAM
        {
            /// <summary>Defines the cmdStr</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string cmdStr;

            /// <summary>Defines the RGB</summary>
            public int RGB;

            /// <summary>Defines the ms</summary>
            public int ms;
        }

        /// <summary>Defines the STRCMDPARAM_LEN</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct STRCMDPARAM_LEN
        {
            /// <summary>Defines the cmdStr</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string cmdStr;

            /// <summary>Defines the Num</summary>
            public int Num;

            /// <summary>Defines the b_default_path</summary>
            public bool b_default_path;

            /// <summary>Defines the dummy</summary>
            public int dummy;
        }

        /// <summary>Defines the WITHRGB</summary>
        public struct WITHRGB
        {
            /// <summary>Defines the rgbvalue</summary>
            public int rgbvalue;

            /// <summary>Defines the b_with_rgb</summary>
            public bool b_with_rgb;
        }

        /// <summary>Defines the REPEATPARAM</summary>
        public struct REPEATPARAM
        {
            /// <summary>Defines the Length</summary>
            public int Length;

            /// <summary>Defines the b_Repeat</summary>
            public bool b_Repeat;

            /// <summary>Defines the Threshold</summary>
            public int Threshold;
        }

        /// <summary>Defines the RECVFILESTATE</summary>
        public struct RECVFILESTATE
        {
            /// <summary>Defines the nMax</summary>
            public int nMax;

            /// <summary>Defines the n_Accept</summary>
            public int n_Accept;
        }

        /// <summary>Defines the STRRECVFILE</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct STRRECVFILE
        {
            /// <summary>Defines the RecvFName</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string RecvFName;

            /// <summary>Defines the RecvTime</summary>
            public int RecvTime;

            /// <summary>Defines the RecvLength</summary>
            public int RecvLength;

            /// <summary>Defines the OpenMode</summary>
            public int OpenMode;
        }

        /// <summary>Defines the STRPAIRPARAM</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct STRPAIRPARAM
        {
            /// <summary>Defines the szSource</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string szSource;

            /// <summary>Defines the szTarget</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string szTarget;
        }

        /// <summary>Defines the MESSSEND</summary>
        public struct MESSSEND
        {
            /// <summary>Defines the hWnd</summary>
            public int hWnd;

            /// <summary>Defines the ExecCode</summary>
            public int ExecCode;
        }

        /// <summary>Defines the DEVICEPARAM</summary>
        public struct DEVICEPARAM
        {
            /// <summary>Defines the Index</summary>
            public int Index;

            /// <summary>Defines the szName</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 130)]
            public string szName;

            /// <summary>Defines the szId</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string szId;

            /// <summary>Defines the Flags</summary>
            public uint Flags;

            /// <summary>Defines the b_enable</summary>
            public bool b_enable;
        }

        /// <summary>Defines the INTTRIPLEPARAM</summary>
        public struct INTTRIPLEPARAM
        {
            /// <summary>Defines the nFirst</summary>
            public int nFirst;

            /// <summary>Defines the nSecond</summary>
            public int nSecond;

            /// <summary>Defines the nThird</summary>
            public int nThird;
        }
    }
}
