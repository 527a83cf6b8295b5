/*
 * Feeds window messages to the streaming page's LocalWndProc, as the streaming window does, and
 * checks how it reacts. A COMMON_STREAMING_CALL_BACK message carries a code in WParam. The page
 * then raises StreamingEvent for a result, reads the drop rate from the engine, or sends an engine
 * command. A different message id with the same payload is ignored.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RemoteplayHost;
using RemoteplayUI;
using RemoteplayUI.page;
using Xunit;

namespace RemoteplayUI.Tests
{
    /// <summary>
    /// The streaming page as the streaming window hands it the engine's callback. A disconnect
    /// opens the error dialog over that window, which hosts WPF: that path is checked by reading.
    /// </summary>
    public class StreamingPageTests
    {
        private static Message Callback(uint code)
        {
            // The code goes in WParam, and the handle and LParam stay zero.
            return Message.Create(IntPtr.Zero, Form2.COMMON_STREAMING_CALL_BACK, (IntPtr)code, IntPtr.Zero);
        }

        [Fact]
        public void TheEndOfTheSessionIsReportedAsEndedSuccessfully()
        {
            Streaming page = new Streaming();
            STREAMING_RESULT? seen = null;
            page.StreamingEvent += (s, e) => seen = e.result;
            Message m = Callback((uint)STREAMING_RESULT.END_SUCCESSFULLY);
            page.LocalWndProc(ref m);
            Assert.Equal(STREAMING_RESULT.END_SUCCESSFULLY, seen);
        }

        [Fact]
        public void ThePageReadsOnlyTheStreamingCallbackNotTheEngineNotify()
        {
            Streaming page = new Streaming();
            bool raised = false;
            page.StreamingEvent += (s, e) => raised = true;
            const int WM_REMOTEPLAY_NOTIFY = 1095;
            // Same payload as the first test but a different message id, so the event must stay
            // unraised.
            Message m = Message.Create(IntPtr.Zero, WM_REMOTEPLAY_NOTIFY, (IntPtr)STREAMING_RESULT.END_SUCCESSFULLY, IntPtr.Zero);
            page.LocalWndProc(ref m);
            Assert.False(raised);
        }

        [Fact]
        public void ANewDropRateIsReadFromTheEngineAndMarksTheStreamLowQuality()
        {
            Engine.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "engine-state.ini"));
            Engine.Install();
            Streaming page = new Streaming();
            Message m = Callback((uint)COMMON_API.COMMON_SET_DROP_RATE);
            page.LocalWndProc(ref m);
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
            // The rate the page keeps equals the engine state file's value, parsed with the
            // invariant culture so the decimal point reads the same everywhere.
            Assert.Equal(double.Parse(Engine.Value("engine", "drop_rate"), System.Globalization.CultureInfo.InvariantCulture),
                typeof(Streaming).GetField("retDropRate", Private).GetValue(page));
            Assert.True((bool)typeof(Streaming).GetField("isLowQualityStreaming", Private).GetValue(page));
        }

        [Fact]
        public void AReauthenticationRequestAsksTheEngineToStop()
        {
            Streaming page = new Streaming();
            Message m = Callback((uint)STREAMING_RESULT.REQUEST_REAUTHENTICATE);
            // A reauthentication request sends exactly one engine command, module 21 with code 61.
            Assert.Equal(new[] { new[] { 21, 61 } }, StreamingOverlayTests.Commands(() => page.LocalWndProc(ref m)));
        }
    }
}
