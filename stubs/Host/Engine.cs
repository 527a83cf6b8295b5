// Stand-in for the native streaming engine that the host program holds. It fills the entry
// points of RemotePlayCtlMethods, keeps a plain state read from engine-state.ini (the consoles
// this PC knows, the connection target, the registration code and passcode the console accepts,
// the account it is registered to) and what the UI sends it, answers queries from that state, and
// posts the events that follow a command to the UI window through that window's own message queue.
namespace RemoteplayHost
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using RemoteplayUI;

    public static class Engine
    {
        /// <summary>The engine's notify message: an RpEvent code in wParam, its value in lParam.</summary>
        public const int WM_REMOTEPLAY_NOTIFY = 1095;

        /// <summary>Each [section] of the data file, in order, as its key = value pairs.</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Sections =
            new List<KeyValuePair<string, Dictionary<string, string>>>();

        public static IntPtr HostWindow;
        public static IntPtr UiWindow;
        public static bool Initialised;
        public static readonly ManualResetEvent Finalised = new ManualResetEvent(false);

        public static void Load(string path)
        {
            Sections.Clear();
            Dictionary<string, string> current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new Dictionary<string, string>();
                    Sections.Add(new KeyValuePair<string, Dictionary<string, string>>(line.Substring(1, line.Length - 2), current));
                    continue;
                }
                int eq = line.IndexOf('=');
                if (current != null && eq > 0)
                {
                    current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            ReadState();
        }

        /// <summary>The first section of that name.</summary>
        public static Dictionary<string, string> Section(string name)
        {
            foreach (var s in Sections)
            {
                if (s.Key == name)
                {
                    return s.Value;
                }
            }
            return new Dictionary<string, string>();
        }

        public static void Install()
        {
            Finalised.Reset();
            RemotePlayCtlMethods.initPtr = (hwnd, text) =>
            {
                UiWindow = hwnd;
                Initialised = true;
                // The engine's own update check: an update is on offer when the data file names one.
                Notify(RpEvent.BELRAVEL_RP_EVENT_CHECK_UPDATE_RESULT, Value("update", "url").Length > 0 ? 1 : 0);
                return 0;
            };
            RemotePlayCtlMethods.sendmainwindowhandlePtr = hwnd => { UiWindow = hwnd; return 0; };
            RemotePlayCtlMethods.finPtr = () => { Initialised = false; Finalised.Set(); return 0; };
            RemotePlayCtlMethods.unmanagedPtrFunc = Command;
            RemotePlayCtlMethods.clistartPtr = () => { Connect(TargetConsole()); return 0; };
            RemotePlayCtlMethods.constartPtr = target => { Connect(Consoles.Find(c => c.Address == target || c.Name == target)); return 0; };
            RemotePlayCtlMethods.conabrtPtr = () => { Abort(); return 0; };
            RemotePlayCtlMethods.inputpassPtr = InputPasscode;
            RemotePlayCtlMethods.setSelectedDeviceListIndexPtr = index => { Target = index; return 0; };
            RemotePlayCtlMethods.getRegisteredDeviceInfoPtr = ptr => { WriteRegisteredDevice(ptr); return 0; };
            RemotePlayCtlMethods.getConnectingProgressStatusPtr = (out int step, out int sub, out int from) =>
            {
                step = ProgressStatus[0];
                sub = ProgressStatus[1];
                from = ProgressStatus[2];
                return 0;
            };
            RemotePlayCtlMethods.geterrPtr = (out RemotePlayCtlMethods.ErrorInfo info) => { info = new RemotePlayCtlMethods.ErrorInfo { ErrorCode = LastError }; return 0; };
            RemotePlayCtlMethods.setaccountidPtr = id => { AccountId = id == "" ? null : id; return 0; };
            RemotePlayCtlMethods.setAccessTokenPtr = token => { AccessToken = token == "" ? null : token; return 0; };
            RemotePlayCtlMethods.setConnecttionTargetPtr = kind => Set("connection target kind", kind);
            RemotePlayCtlMethods.setvideoresPtr = v => Set("resolution", v);
            RemotePlayCtlMethods.setvideofpsPtr = v => Set("fps", v);
            RemotePlayCtlMethods.setbwspeedPtr = v => Set("bitrate", v);
            RemotePlayCtlMethods.setEnableHdrStreamPtr = on => Set("hdr", on ? 1 : 0);
            RemotePlayCtlMethods.enablebiPtr = on => Set("data collection", on ? 1 : 0);
            InstallStreaming();
            RemotePlayCtlMethods.getnpconfPtr = (id, secret, env) =>
            {
                id.Append(Value("np", "client_id"));
                secret.Append(Value("np", "client_secret"));
                env.Append(Value("np", "env"));
                return 0;
            };
        }

        /// <summary>Posts a message to the UI window.</summary>
        public static void Post(int msg, int wParam, int lParam)
        {
            PostTo(UiWindow, msg, wParam, lParam);
        }

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Posts a message to one window of the UI. Mono has no user32 PostMessage, so there this goes
        /// through the window's own queue in System.Windows.Forms (XplatUI), which delivers it to
        /// WndProc; .NET Framework has no XplatUI, and there user32 posts it.
        /// </summary>
        public static void PostTo(IntPtr window, int msg, int wParam, int lParam)
        {
            if (window == IntPtr.Zero)
            {
                return;
            }
            Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
            if (xplat == null)
            {
                PostMessage(window, msg, (IntPtr)wParam, (IntPtr)lParam);
                return;
            }
            Type msgType = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo post = xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
                null, new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
            post.Invoke(null, new object[] { window, Enum.ToObject(msgType, msg), (IntPtr)wParam, (IntPtr)lParam });
        }

        /// <summary>Posts an engine event (an RpEvent code with its value) to the UI window.</summary>
        public static void Notify(RpEvent code, int value)
        {
            Post(WM_REMOTEPLAY_NOTIFY, (int)code, value);
        }

        // ── State: read from the data file, then changed by what the UI sends ──────────────────

        /// <summary>A console this PC knows. Kind is its host type (0 or 1, the connecting page's HOST_TYPE_*).</summary>
        public class Device
        {
            public string Name;
            public int Kind;
            public string LastLogin;
            public bool Registered;
            public string Address;
            /// <summary>The engine error (0x8000xxxx) that ends a connection to it; 0 for none.</summary>
            public int Error;
        }

        public static readonly List<Device> Consoles = new List<Device>();
        /// <summary>The connection target: an index into Consoles, -1 for none.</summary>
        public static int Target = -1;
        public static string RegistrationCode = "";
        public static string Passcode = "";
        /// <summary>The account the registered consoles belong to.</summary>
        public static string KnownAccountId;
        public static string AccountId;
        public static string AccessToken;
        public static string OnlineId;
        public static string Region;
        public static string RegisteredToken;
        public static string PeerAddress;
        /// <summary>How many more PCs the account may be assigned to; 0 once the limit is reached.</summary>
        public static int Slots;
        /// <summary>
        /// NativeDefine.RP_RESULT_* or the engine error (0x8000xxxx) of the last connect or register
        /// attempt; 0 is none.
        /// </summary>
        public static int LastError;
        public static bool Streaming;
        /// <summary>Where the connect has got to: its step, sub-status and area, as the progress reports them.</summary>
        public static int[] ProgressStatus = new int[3];
        public static bool NatCheckRunning;
        /// <summary>The settings and commands the UI has sent, by name.</summary>
        public static readonly Dictionary<string, int> Settings = new Dictionary<string, int>();

        public static string Value(string section, string key, string fallback = "")
        {
            string v;
            return Section(section).TryGetValue(key, out v) ? v : fallback;
        }

        public static int Number(string section, string key)
        {
            int v;
            return int.TryParse(Value(section, key), out v) ? v : 0;
        }

        private static void ReadState()
        {
            Consoles.Clear();
            foreach (var s in Sections)
            {
                if (s.Key == "console")
                {
                    string v;
                    Consoles.Add(new Device
                    {
                        Name = s.Value.TryGetValue("name", out v) ? v : "",
                        Kind = s.Value.TryGetValue("kind", out v) && v == "1" ? 1 : 0,
                        LastLogin = s.Value["last_login"],
                        Registered = s.Value.TryGetValue("registered", out v) && v == "1",
                        Address = s.Value.TryGetValue("address", out v) ? v : "",
                        Error = s.Value.TryGetValue("error", out v) && v.Length > 0 ? (int)Convert.ToUInt32(v, 16) : 0,
                    });
                }
            }
            Target = Section("target").ContainsKey("index") ? Number("target", "index") : -1;
            RegistrationCode = Value("register", "code");
            Passcode = Value("register", "passcode");
            KnownAccountId = Value("account", "account_id", null);
            Slots = Number("account", "slots");
        }

        private static int Set(string name, int value)
        {
            Settings[name] = value;
            return 0;
        }

        public static Device TargetConsole()
        {
            return Target >= 0 && Target < Consoles.Count ? Consoles[Target] : null;
        }

        private static int RegisteredCount()
        {
            return Consoles.FindAll(c => c.Registered).Count;
        }

        private static void WriteInt(IntPtr ptr, int value)
        {
            Marshal.WriteInt32(ptr, value);
        }

        private static string ReadString(IntPtr ptr)
        {
            string s = Marshal.PtrToStringUni(ptr);
            return string.IsNullOrEmpty(s) ? null : s;
        }

        // ── Connecting, registering, streaming ───────────────────────────────────────────────

        /// <summary>
        /// Connects to a registered console of the known account: the connecting events, then the
        /// passcode request if the console has one, else the stream. Otherwise the attempt ends with
        /// an error event whose cause the UI reads with ODA_GET_CONNECT_RESULT.
        /// </summary>
        public static void Connect(Device console)
        {
            LastError = console == null ? NativeDefine.RP_RESULT_NOT_FOUND
                : !console.Registered ? NativeDefine.RP_RESULT_DUID_NOT_FOUND
                : Streaming ? NativeDefine.RP_RESULT_ALREADY_CONNECTED
                : (AccountId == null || (KnownAccountId != null && AccountId != KnownAccountId)) ? NativeDefine.RP_RESULT_AUTH_ERROR
                : console.Error;
            if (LastError != 0)
            {
                Notify(RpEvent.BELRAVEL_RP_EVENT_ERROR, 0);
                return;
            }
            Target = Consoles.IndexOf(console);
            Notify(RpEvent.BELRAVEL_RP_EVENT_TURNING_ON_PS4, 0);
            Notify(RpEvent.BELRAVEL_RP_EVENT_START_CONNECTING, 0);
            // Steps: 6 connecting, 7 connect request, 8 connect response; 3 streaming.
            Progress(6);
            Progress(7);
            Progress(8);
            if (Passcode.Length > 0)
            {
                Notify(RpEvent.BELRAVEL_RP_EVENT_PASSCODE_IS_REQUIRED, 0);
                return;
            }
            Stream();
        }

        private static void Stream()
        {
            Device c = TargetConsole();
            if (c != null)
            {
                c.LastLogin = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            }
            Streaming = true;
            Progress(3);
            Notify(RpEvent.BELRAVEL_RP_EVENT_START_BANDWIDTH_CHECK, 0);
            Notify(RpEvent.BELRAVEL_RP_EVENT_START_STREAMING, 0);
        }

        /// <summary>Reports a step of the connect, with no sub-status, from the first area.</summary>
        private static void Progress(int step)
        {
            ProgressStatus = new[] { step, 0, 0 };
            Notify(RpEvent.BELRAVEL_RP_EVENT_SEND_PROGRESS_STATUS, 0);
        }

        public static void Abort()
        {
            if (Streaming && VideoWindow != IntPtr.Zero)
            {
                // The stream ends normally: the streaming window hears it on its callback message.
                PostTo(VideoWindow, COMMON_STREAMING_CALL_BACK, (int)RemoteplayUI.page.STREAMING_RESULT.END_SUCCESSFULLY, 0);
            }
            Streaming = false;
            Notify(RpEvent.BELRAVEL_RP_EVENT_STOP_COMPLETE, 0);
        }

        // ── The streaming window: video handle, pad, mic, volume, home screen, standby ─────────

        /// <summary>The streaming window's callback message (Form2.COMMON_STREAMING_CALL_BACK).</summary>
        public const int COMMON_STREAMING_CALL_BACK = 1096;

        /// <summary>The streaming window, handed over as the video window; zero until then.</summary>
        public static IntPtr VideoWindow;

        private static void InstallStreaming()
        {
            RemotePlayCtlMethods.sendvideohPtr = hwnd => { VideoWindow = hwnd; StreamState(); return 0; };
            RemotePlayCtlMethods.resizewinPtr = (w, h) => { Set("video width", w); return Set("video height", h); };
            RemotePlayCtlMethods.getpadbatPtr = (out int connected, out int level, out int chargeState) =>
            {
                connected = Number("controller", "connected");
                level = Number("controller", "battery");
                chargeState = Number("controller", "charge_state");
                return 0;
            };
            RemotePlayCtlMethods.getConnecttionTargetPtr = (out int kind) =>
            {
                kind = TargetConsole() != null ? TargetConsole().Kind : 0;
                return 0;
            };
            RemotePlayCtlMethods.sendPadPtr = bits => Set("pad", bits);
            RemotePlayCtlMethods.startmicPtr = () => Mic(1, RpEvent.BELRAVEL_RP_MIC_EVENT_CODE_START_SUCCESS);
            RemotePlayCtlMethods.stopmicPtr = () => Mic(0, RpEvent.BELRAVEL_RP_MIC_EVENT_CODE_STOP_COMPLETE);
            RemotePlayCtlMethods.setVolumeForAppSpeakerPtr = volume => Set("volume", volume);
            RemotePlayCtlMethods.requestTargetToHomeScreenPtr = () =>
            {
                // The console leaves the prohibited content for its home screen.
                Section("stream")["prohibited"] = "0";
                Notify(RpEvent.BELRAVEL_RP_EVENT_PROHIBIT_STATUS, 0);
                return 0;
            };
            RemotePlayCtlMethods.requestTargetOnStandbyPtr = () =>
            {
                Streaming = false;
                Notify(RpEvent.BELRAVEL_RP_EVENT_TARGET_ON_STANDBY_RESULT, 0);
                return 0;
            };
        }

        /// <summary>What the stream shows as it starts: the pad, the network quality, prohibited content.</summary>
        private static void StreamState()
        {
            if (Number("controller", "connected") != 0)
            {
                Notify(RpEvent.BELRAVEL_RP_EVENT_PAD_CONNECTED, 0);
            }
            Notify(RpEvent.BELRAVEL_RP_EVENT_NETWORK_QUALITY, Number("stream", "quality"));
            if (Number("stream", "quality") <= 0)
            {
                PostTo(VideoWindow, COMMON_STREAMING_CALL_BACK, (int)RemoteplayUI.page.COMMON_API.COMMON_LOW_QUALITY, 0);
            }
            Notify(RpEvent.BELRAVEL_RP_EVENT_PROHIBIT_STATUS, Number("stream", "prohibited"));
        }

        private static int Mic(int on, RpEvent answer)
        {
            Set("mic", on);
            Notify(answer, 0);
            return 0;
        }

        /// <summary>Registers the target console with the code it shows, then connects to it.</summary>
        private static void Register(string code)
        {
            Device console = TargetConsole() ?? Consoles.Find(c => !c.Registered);
            if (console == null || !string.Equals(code, RegistrationCode, StringComparison.OrdinalIgnoreCase))
            {
                LastError = console == null ? NativeDefine.RP_RESULT_NOT_FOUND : NativeDefine.RP_RESULT_AUTH_ERROR;
                Notify(RpEvent.BELRAVEL_RP_EVENT_ERROR, 0);
                return;
            }
            console.Registered = true;
            KnownAccountId = AccountId;
            Notify(RpEvent.BELRAVEL_RP_EVENT_START_DEVICE_REGISTRATION, 0);
            Connect(console);
        }

        /// <summary>
        /// The four digits of the passcode page. Its answer is that page's own message: wParam 1,
        /// lParam 0 for a refused passcode, 1 for the accepted one; the stream follows.
        /// </summary>
        private static int InputPasscode(IntPtr digits)
        {
            int[] d = new int[4];
            Marshal.Copy(digits, d, 0, 4);
            bool ok = string.Join("", d) == Passcode;
            Post(WM_REMOTEPLAY_NOTIFY, 1, ok ? 1 : 0);
            if (ok)
            {
                Stream();
            }
            return 0;
        }

        // ── The generic entry: RemotePlayCtlMethods.unmanagedPtr(module, code, value) ─────────

        private static int Command(int module, int code, IntPtr value)
        {
            switch (module)
            {
                case 0:
                case 21:
                    return Common(code, value);
                case (int)MODULE_ID.MODULE_ID_PC_MESSAGE:
                    return PcMessage(code, value);
                case (int)MODULE_ID.MODULE_ID_UI_CONFIG:
                    return UiConfig(code, value);
                case (int)MODULE_ID.MODULE_ID_ODA:
                    return Oda(code, value);
                case (int)MODULE_ID.MODULE_ID_REGISTRY:
                    // DISP_STR_IDENTIFY_SWITCH: the console kind picks the passcode page's text.
                    WriteInt(value, TargetConsole() != null ? TargetConsole().Kind : 0);
                    return 0;
                case (int)MODULE_ID.MODULE_ID_AUTOMATION:
                    return Automation(code, value);
                case (int)MODULE_ID.MODULE_ID_HOME:
                    if (code == NativeDefine.HOME_GET_DEVICE_LIST)
                    {
                        WriteDeviceList(value);
                        return 0;
                    }
                    return Set("data collection menu", (int)value);
                case NativeDefine.PARAM_GROUP_UI:
                    if (code == NativeDefine.PARAM_LAST_ERROR)
                    {
                        Marshal.StructureToPtr(new ErrorInfo { err = (uint)LastError }, value, false);
                    }
                    else
                    {
                        WriteInt(value, Number("engine", "error_mode"));
                    }
                    return 0;
                case (int)CESAStat.CESA_SYSTEM_EVENT_TYPE.SOUND:
                    return Set("volume", (int)value);
            }
            return -1;
        }

        /// <summary>Modules 0 and 21 share their codes (the pages write 21, the test console 0).</summary>
        private static int Common(int code, IntPtr value)
        {
            switch (code)
            {
                case 2:
                    // Test console: connect to the console named by the session text.
                    Connect(Consoles.Find(c => c.Name == ReadString(value) || c.Address == ReadString(value)));
                    return 0;
                case 15:
                    Connect(TargetConsole());
                    return 0;
                case 3: return Set("resolution", (int)value);
                case 4: return Set("bitrate", (int)value);
                case 5: return Set("fps", (int)value);
                case 6:
                case 61:
                    if (NatCheckRunning)
                    {
                        NatCheckRunning = false;
                        Post(WinApi.WM_DEVICECHANGE, WinApi.DBT_DEVICEREMOVECOMPLETE, 0);
                    }
                    else
                    {
                        Abort();
                    }
                    return 0;
                case 7:
                    return RemotePlayCtlMethods.finPtr();
                case 10:
                    double rate = double.Parse(Value("engine", "drop_rate", "0"), System.Globalization.CultureInfo.InvariantCulture);
                    Marshal.WriteInt64(value, BitConverter.DoubleToInt64Bits(rate));
                    return 0;
                case 17: return Set("mic", 0);
                case 86: return Set("mic", 1);
                case 23:
                    Register(ReadString(value));
                    return 0;
                case 31:
                    WriteInt(value, RegisteredCount());
                    return 0;
                case 37:
                    Streaming = false;
                    return 0;
                case 54:
                    DETECT_SETTING detect = Marshal.PtrToStructure<DETECT_SETTING>(value);
                    return Set("detect bitrate", detect.add_bitrate_value);
                case 57:
                    // NAT type check: 0 = started; the result follows as DBT_CONFIGCHANGED.
                    WriteInt(value, NatCheckRunning ? 1 : 0);
                    NatCheckRunning = true;
                    Post(WinApi.WM_DEVICECHANGE, WinApi.DBT_CONFIGCHANGED, 0);
                    return 0;
                case 63:
                    AccessToken = ReadString(value);
                    return 0;
                case 64:
                    Marshal.StructureToPtr(new CONTROLLER_INFO { appVerLow = Number("engine", "version_minor"),
                        appVerHigh = Number("engine", "version_major") }, value, false);
                    return 0;
                case 72:
                case 104:
                    // Signed out: the engine forgets the account.
                    AccountId = null;
                    AccessToken = null;
                    OnlineId = null;
                    Region = null;
                    return 0;
                case 87:
                    AccountId = ReadString(value);
                    return 0;
                case 90:
                    WriteRegisteredDevice(value);
                    return 0;
                case 118:
                    WriteInt(value, TargetConsole() != null ? TargetConsole().Kind : 0);
                    return 0;
                case 156:
                    om_common_keyvalue_dataInt age = Marshal.PtrToStructure<om_common_keyvalue_dataInt>(value);
                    age.ResultCode = age.Age >= Number("account", "min_age") ? 0 : -1;
                    Marshal.StructureToPtr(age, value, false);
                    return 0;
                case 206:
                    om_common_account_data account = Marshal.PtrToStructure<om_common_account_data>(value);
                    OnlineId = account.OnlineId;
                    Region = account.Region;
                    return 0;
                case 208:
                    // Key 207: the account signed in last.
                    om_common_keyvalue_dataStr last = Marshal.PtrToStructure<om_common_keyvalue_dataStr>(value);
                    last.Value = AccountId ?? KnownAccountId;
                    last.ResultCode = last.Value == null ? -1 : 0;
                    Marshal.StructureToPtr(last, value, false);
                    return 0;
            }
            return Set("command " + code, (int)value.ToInt64());
        }

        private static int PcMessage(int code, IntPtr value)
        {
            switch (code)
            {
                case (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_REQ_DEVICE_NUM:
                    Post((int)PC_MESSAGE_MODULE_CALLBACK_MESSAGE_ID.PC_MESSAGE_MODULE_CALLBACK_MESSAGE_ID_DEVICE_DISCOVERY,
                        (int)PC_MESSAGE_RESULT_CODE.PC_MESSAGE_RESULT_CODE_DEVICE_DISCOVERY, Consoles.Count);
                    return 0;
                case (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_GET_SELECTED_DEVICE:
                    // device_index counts from 1.
                    SelectedDeviceRequest request = Marshal.PtrToStructure<SelectedDeviceRequest>(value);
                    int i = Math.Max(0, Math.Min(request.device_index, Consoles.Count) - 1);
                    if (Consoles.Count > 0 && Consoles[i].Registered)
                    {
                        Target = i;
                    }
                    Marshal.StructureToPtr(new SelectedDevice { is_registered = Consoles.Count > 0 && Consoles[i].Registered,
                        device_list_index = (uint)i }, request.selected_device, false);
                    return 0;
                case (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_HOST_NUM:
                    Target = (int)value;
                    return 0;
                case (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_GET_PPR:
                    WriteInt(value, Number("engine", "ppr"));
                    return 0;
                case (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_RESOLUTION: return Set("resolution", (int)value);
                case (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_FPS: return Set("fps", (int)value);
                case (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_VIDEO_BITRATE: return Set("bitrate", (int)value);
                case (int)PC_MESSAGE_SEND_ID.PC_MESSAGE_SEND_ID_CLEAR_HOST_REGISTRY:
                    Target = -1;
                    return 0;
            }
            return -1;
        }

        private static int UiConfig(int code, IntPtr value)
        {
            switch (code)
            {
                case NativeDefine.UICONFIG_GET_DS4_ESTIMATED:
                    WriteInt(value, Number("controller", "connected"));
                    return 0;
                case NativeDefine.UICONFIG_GET_DS4_TYPE:
                    WriteInt(value, Number("controller", "type"));
                    return 0;
                case NativeDefine.UICONFIG_IS_COMMON_DATA_VALID:
                    WriteInt(value, AccountId != null ? 1 : 0);
                    return 0;
                case NativeDefine.UICONFIG_SEND_REMOTE_PLAY_COMMAND:
                    // The play request is answered with the count of consoles to choose from.
                    if (Marshal.PtrToStructure<SendCommandStruct>(value).command == (int)E_COMMAND_ID.COMMAND_RM_PLAY_REQUEST)
                    {
                        Post(WinApi.WM_DEVICECHANGE, WinApi.DBT_DEVICECOUNT, Consoles.Count);
                    }
                    return 0;
                case NativeDefine.UICONFIG_REGISTERED_DEVICE_INFORMATION_CHANGED:
                    // index counts from 1.
                    RegisteredDeviceInformationChange change = Marshal.PtrToStructure<RegisteredDeviceInformationChange>(value);
                    int i = Math.Max(0, Math.Min(change.index, Consoles.Count) - 1);
                    bool registered = Consoles.Count > 0 && Consoles[i].Registered;
                    if (registered)
                    {
                        Target = i;
                    }
                    Marshal.StructureToPtr(new ResponseGetRegisteredDevice { isExisted = registered, index = (uint)i }, change.output, false);
                    return 0;
                case NativeDefine.UICONFIG_GET_BOOT_APP_DESC:
                    Marshal.StructureToPtr(new DownloadStrings { downloadUrl = Value("update", "url"), downloadSha256 = Value("update", "sha256") }, value, false);
                    return 0;
                case NativeDefine.UICONFIG_GET_NAT_TYPE_CHECK_RESULT:
                    NatCheckRunning = false;
                    Marshal.StructureToPtr(new NatTypeCheckResult { natType = Number("engine", "nat_type"), delayType = 0 }, value, false);
                    return 0;
            }
            return -1;
        }

        private static int Oda(int code, IntPtr value)
        {
            switch (code)
            {
                case NativeDefine.ODA_GET_HOST_TYPE:
                    WriteInt(value, TargetConsole() != null ? TargetConsole().Kind : 0);
                    return 0;
                case NativeDefine.ODA_OWN_SEARCHING_STATE_CLEAR:
                    LastError = 0;
                    return 0;
                case NativeDefine.ODA_OWN_SDK_PEER_ADDR_SET:
                    PeerAddress = ReadString(value);
                    return 0;
                case NativeDefine.ODA_GET_CONNECT_RESULT:
                    Marshal.StructureToPtr(new ConnectResultInfo { ErrorCode = LastError }, value, false);
                    return 0;
                case NativeDefine.ODA_IS_AVAILABLE_ACCOUNT_ID:
                    WriteInt(value, AccountId != null ? Slots : 0);
                    return 0;
                case NativeDefine.ODA_FUNCTION_TEST_SET_ARGS:
                    INI_FILE_Struct ini = Marshal.PtrToStructure<INI_FILE_Struct>(value);
                    return Set("log version", ini.major_version * 10000 + ini.minor_version * 100 + ini.build_version);
                case NativeDefine.ODA_ACCOUNT_ID_LIST_REGISTER:
                    RegisteredToken = ReadString(Marshal.PtrToStructure<AccountIdListRegisterData>(value).AccessToken);
                    return 0;
                case NativeDefine.ODA_SET_TOKEN_INFO:
                    OnlineId = Marshal.PtrToStructure<TokenInfo>(value).OnlineId;
                    return 0;
                case NativeDefine.ODA_IS_USER_REGISTERED:
                    WriteInt(value, AccountId != null && AccountId == KnownAccountId ? 1 : 0);
                    return 0;
                case NativeDefine.ODA_SET_REGISTER_STATE:
                    // State 6: the account has reached its limit; the UI picks the device to replace
                    // from the list of this many.
                    if (Marshal.PtrToStructure<RegisterStateInfo>(value).State == 6)
                    {
                        Post(WM_REMOTEPLAY_NOTIFY, (int)NativeDefine.WMMESSAGE_SEARCH_FINISH_RESULT, Consoles.Count);
                    }
                    return Set("register state", Marshal.PtrToStructure<RegisterStateInfo>(value).State);
            }
            return -1;
        }

        private static int Automation(int code, IntPtr value)
        {
            switch (code)
            {
                case (int)SdkInterface.CallbackAction.GET_INFORMATION_FOR_CONNECTION_ERROR:
                    // 0 when this PC has been connected to a console before.
                    WriteInt(value, Consoles.Exists(c => c.LastLogin.Length > 0) ? 0 : 1);
                    return 0;
                case (int)SdkInterface.CallbackAction.GET_MIC_TEST_RESULT:
                    Marshal.StructureToPtr(new RemotePlayCtlMethods.ErrorInfo { ErrorCode = LastError }, value, false);
                    return 0;
                case (int)SdkInterface.CallbackAction.GET_HARDWARE_RESET_NECESSARY:
                    WriteInt(value, Number("controller", "hard_reset"));
                    return 0;
            }
            return -1;
        }

        // The page types are kept out of Command: they hold WPF hosts, which Mono cannot load.

        private static void WriteRegisteredDevice(IntPtr ptr)
        {
            Device c = TargetConsole() ?? Consoles.Find(x => x.Registered);
            Marshal.StructureToPtr(new RemoteplayUI.page.Connecting.RegisteredDeviceInfo
            {
                isValidData = c != null,
                deviceType = c != null ? c.Kind : 0,
                deviceNameStr = c != null ? c.Name : "",
                isAvailableDuid = c != null && c.Registered,
            }, ptr, false);
        }

        private static void WriteDeviceList(IntPtr ptr)
        {
            DeviceListRequest request = Marshal.PtrToStructure<DeviceListRequest>(ptr);
            int size = Marshal.SizeOf<DeviceList.DeviceInfo>();
            for (int i = 0; i < request.count && i < Consoles.Count; i++)
            {
                Marshal.StructureToPtr(new DeviceList.DeviceInfo
                {
                    deviceType = Consoles[i].Kind,
                    deviceNameStr = Consoles[i].Name,
                    latestLoginStr = Consoles[i].LastLogin,
                    index = (uint)i,
                    isRegisteredDeviceData = Consoles[i].Registered,
                }, new IntPtr(request.buffer.ToInt64() + size * i), false);
            }
        }
    }
}
