// Stand-in for the native streaming engine that the host program holds. It fills the entry
// points of RemotePlayCtlMethods, keeps a plain state read from engine-state.ini and what the UI
// sends it, and posts its events to the UI window through that window's own message queue.
namespace RemoteplayHost
{
    using System;
    using System.Collections.Generic;
    using System.IO;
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
            RemotePlayCtlMethods.initPtr = (hwnd, text) => { UiWindow = hwnd; Initialised = true; return 0; };
            RemotePlayCtlMethods.sendmainwindowhandlePtr = hwnd => { UiWindow = hwnd; return 0; };
            RemotePlayCtlMethods.finPtr = () => { Initialised = false; Finalised.Set(); return 0; };
        }

        /// <summary>
        /// Posts a message to the UI window. Mono has no user32 PostMessage, so this goes through
        /// the window's own queue in System.Windows.Forms (XplatUI), which delivers it to WndProc.
        /// </summary>
        public static void Post(int msg, int wParam, int lParam)
        {
            Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type msgType = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo post = xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
                null, new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
            post.Invoke(null, new object[] { UiWindow, Enum.ToObject(msgType, msg), (IntPtr)wParam, (IntPtr)lParam });
        }

        /// <summary>Posts an engine event (an RpEvent code with its value) to the UI window.</summary>
        public static void Notify(RpEvent code, int value)
        {
            Post(WM_REMOTEPLAY_NOTIFY, (int)code, value);
        }
    }
}
