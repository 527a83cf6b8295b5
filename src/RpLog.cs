/*
 * Debug-only logging that writes each message to a timestamped text file and to the console. Both
 * methods carry Conditional("DEBUG"), so calls to them are dropped from builds that do not define
 * DEBUG. The shared static logFileName is fixed on the first call and reused by every later call.
 * Setting enable to false silences both outputs, but the file name is still assigned.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace RemoteplayUI
{
    public static class RpLog
    {
        public static bool enable = true;
        public static string logFileName = null;

        [Conditional("DEBUG")]
        public static void Debug(string msg)
        {
            if (logFileName == null)
            {
                var date = System.DateTime.Now;
                // The name is relative, so the file lands in the current working directory, with a
                // name of the form remoteplayuiclr_yyyyMMdd-HHmmss.txt.
                logFileName = "remoteplayuiclr_" + date.ToString("yyyyMMdd-HHmmss") + ".txt";
            }
            if (enable)
            {
                // Any exception from the file write is swallowed, so logging never throws, and the
                // console line is still written.
                try
                {
                    File.AppendAllText(logFileName, msg + Environment.NewLine);
                }
                catch { }
                Console.WriteLine(msg);
            }
        }

        [Conditional("DEBUG")]
        public static void Error(string msg, int viewStackLevel = 1)
        {
            if (logFileName == null)
            {
                var date = System.DateTime.Now;
                logFileName = "remoteplayuiclr_" + date.ToString("yyyyMMdd-HHmmss") + ".txt";
            }
            if (enable)
            {
                try
                {
                    File.AppendAllText(logFileName, msg + Environment.NewLine);
                }
                catch { }
                Console.WriteLine(msg);
            }
        }
    }
}
