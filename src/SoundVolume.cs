/*
 * Shows a borderless layered popup with a volume bar and icon, composes each frame and pushes it
 * to the window with UpdateLayeredWindow, and keeps the level in a SettingValue. Outside code
 * drives it: ShowSoundVolume draws at full opacity, VolumeSliderMoved maps a pointer position to a
 * level from 0 to 115, and the button methods toggle mute. A worker thread from SoundVolumeStart
 * waits for FadeHideSoundVolume, then runs hideSoundVolume on the UI thread until a 500 ms fade
 * hides the form. Level 0 is saved as the muted flag. The thread, its state and the stopwatch are
 * static, shared by every instance.
 */
namespace RemoteplayUI
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using ThreadState = System.Threading.ThreadState;

    /// <summary>
    /// SoundVolume.
    /// </summary>
    public class SoundVolume : Form
    {
        /// <summary>
        /// set delegate soundVolume.
        /// </summary>
        /// <param name="m">Bitmap.</param>
        private delegate void DelegateDrawColor(Bitmap m);

        // API から戻り値や引数定義を定数化
        internal const uint WS_OVERLAPPED = 0x00000000;
        internal const uint WS_OVERLAPPEDWINDOW = 0x00CF0000;
        internal const uint WS_CHILD = 0x40000000;
        internal const uint WS_POPUP = 0x80000000;
        internal const uint WS_VISIBLE = 0x10000000;

        internal const uint CS_VREDRAW = 0x00000001;
        internal const uint CS_HREDRAW = 0x00000002;

        internal const uint WS_EX_DLGMODALFRAME = 0x00000001;
        internal const uint WS_EX_NOREDIRECTIONBITMAP = 0x00200000;
        internal const uint WS_EX_TRANSPARENT = 0x00000020;
        internal const uint WS_EX_LAYERED = 0x00080000;
        internal const uint WS_EX_APPWINDOW = 0x00040000;
        internal const uint WS_BORDER = 0x00800000;

        internal const uint WM_CREATE = 0x0001;
        internal const uint WM_DESTROY = 0x0002;
        internal const uint WM_MOVE = 0x0003;
        internal const uint WM_PAINT = 0x000F;
        internal const uint WM_SIZE = 0x0005;

        internal const uint WM_LBUTTONDOWN = 0x0201;
        internal const uint WM_LBUTTONUP = 0x0202;
        internal const uint WM_LBUTTONDBLCLK = 0x0203;
        internal const uint WM_RBUTTONDOWN = 0x0204;
        internal const uint WM_RBUTTONUP = 0x0205;
        internal const uint WM_RBUTTONDBLCLK = 0x0206;

        internal const uint WM_KEYDOWN = 0x0100;
        internal const uint WM_KEYUP = 0x0101;
        internal const uint WM_CHAR = 0x0102;
        internal const uint WM_CUSTOM_NOTIFY = 0x0172;

        internal const uint WHITE_BRUSH = 0;
        internal const uint LTGRAY_BRUSH = 1;
        internal const uint GRAY_BRUSH = 2;

        /// <summary>
        /// Blend settings for drawColor: AC_SRC_OVER places the source over what is behind the
        /// window, AC_SRC_ALPHA tells UpdateLayeredWindow to use each source pixel's own alpha, and
        /// ULW_ALPHA makes it apply the BLENDFUNCTION instead of a color key.
        /// </summary>
        public const byte AC_SRC_OVER = 0x00;
        public const byte AC_SRC_ALPHA = 0x01;
        public const int ULW_ALPHA = 0x00000002;

        internal const int BITMAPINFO_SIZE = 40;
        internal const int BITMAPV5HEADER_SIZE = 124;
        internal const int MARGIN_SIZE = 20;
        internal const int BORDER_SIZE_X = 2;
        internal const int BORDER_SIZE_Y = 2;
        internal const int ICON_SIZE = 64;
        internal const int BYTES_PER_PIXEL = 4;
        internal const int BITS_PER_PIXEL = 32;
        internal const int BUTTON_SIZE = 32;
        internal const int CHANNEL_COUNT = 4;

        /// <summary>
        /// set.
        /// </summary>
        internal const int TRANSPARENCY = 84;

        /// <summary>
        /// Length of the fade-out in milliseconds; hideSoundVolume measures elapsed time against
        /// it, so 250 ms elapsed gives alpha 0.5 and anything from 500 ms on hides the form.
        /// </summary>
        private const int SV_FADE_TIMEEND = 500;

        /// <summary>
        /// SoundVolumeValue.
        /// </summary>
        private SettingValue mSoundVolumeSettingFile;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap backGroundImage;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap soundVolumeReflectionImage;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap pushedBackGroundImage;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap pushedSoundVolumeReflectionImage;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap mutedBackGroundImage;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap mutedSoundVolumeReflectionImage;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap twelveBackGroundImage;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap twelveSoundVolumeReflectionImage;

        /// <summary>
        /// Is it Pushed.
        /// </summary>
        private bool isPushing;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap soundVolumeOnValueImage;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap soundVolumeLightingValueImage;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap soundVolumeOnImage;

        /// <summary>
        /// Bitmap.
        /// </summary>
        private Bitmap soundVolumeValueImage;

        /// <summary>
        /// DisplayScale.
        /// </summary>
        private float displayScale;

        /// <summary>
        /// ValueChanged.
        /// </summary>
        private bool isValueChanged;

        /// <summary>
        /// ParentThread.
        /// </summary>
        private static Thread mParentThread;

        /// <summary>
        /// ParentThreadState.
        /// </summary>
        private static ThreadState mParentThreadState;

        /// <summary>
        /// Stopwatch.
        /// </summary>
        private static Stopwatch mStopwatch;

        /// <summary>
        /// isFadeRequested.
        /// </summary>
        private bool isFadeRequested;

        /// <summary>
        /// SoundVolume_X.
        /// </summary>
        private int soundVolume_x_;

        /// <summary>
        /// SoundVolume_Y.
        /// </summary>
        private int soundVolume_y_;

        /// <summary>
        /// SoundVolumeValue.
        /// </summary>
        private int soundVolume_value_;

        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer mComponents = null;

        // 構造体や型
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            /// <summary>
            /// Field order and Pack = 1 give the four single-byte layout that UpdateLayeredWindow
            /// reads by reference; drawColor fills all four fields before each call.
            /// </summary>
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        /// <summary>
        /// Screen X used by MoveWindow and as the destination point in every drawColor call;
        /// setting it does not move the window until one of those runs.
        /// </summary>
        public int DisplayPosX
        {
            get
            {
                return soundVolume_x_;
            }

            set
            {
                soundVolume_x_ = value;
            }
        }

        /// <summary>
        /// Screen Y, paired with DisplayPosX in MoveWindow and drawColor.
        /// </summary>
        public int DisplayPosY
        {
            get
            {
                return soundVolume_y_;
            }

            set
            {
                soundVolume_y_ = value;
            }
        }

        /// <summary>
        /// Current level; VolumeSliderMoved keeps it within 0 to 115, 0 also stands for muted, and
        /// the float addBackGround overload and every save path read it.
        /// </summary>
        public int SoundVolumeValue
        {
            get
            {
                return soundVolume_value_;
            }

            set
            {
                soundVolume_value_ = value;
            }
        }

        /// <summary>
        /// isVisible.
        /// </summary>
        /// <returns>true if visible.</returns>
        public bool isVisible()
        {
            return this.Visible;
        }

        /// <summary>
        /// Win32 entry points drawColor uses to get the window's device context, select a GDI
        /// bitmap into a memory context, push it to the layered window and release each handle
        /// afterwards.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetDC", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DeleteObject(IntPtr hobject);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DeleteDC(IntPtr hdc);

        /// <summary>
        /// With ULW_ALPHA the window takes its pixels and per-pixel alpha from hdcSrc starting at
        /// pptSrc, is sized to psize and placed at pptDst; crKey is not used in that mode.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "UpdateLayeredWindow", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, [In] ref System.Drawing.Point pptDst, [In] ref System.Drawing.Size psize, IntPtr hdcSrc, [In] ref System.Drawing.Point pptSrc, int crKey, [In] ref BLENDFUNCTION pblend, int dwFlags);

        /// <summary>
        /// draw color.
        /// </summary>
        /// <param name="m">Bitmap.</param>
        private void drawColor(Bitmap m)
        {
            // Handles start at zero so the finally block can tell which ones were actually
            // obtained if an earlier step throws.
            IntPtr mainDeviceContext = IntPtr.Zero;
            IntPtr memoryDeviceContext = IntPtr.Zero;
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr hOldBitmap = IntPtr.Zero;

            try
            {
                // The window DC serves as the reference for a compatible memory DC; the pixels
                // that reach the screen come from the GDI bitmap selected into that memory DC.
                mainDeviceContext = GetDC(this.Handle);
                memoryDeviceContext = CreateCompatibleDC(mainDeviceContext);
                // GetHbitmap makes a new GDI bitmap from the composited frame; the fully
                // transparent background color lets the pixel alpha carry over for the layered
                // blend. This method owns the handle and deletes it in finally.
                hBitmap = m.GetHbitmap(Color.FromArgb(0));
                // The previous bitmap is kept so it can be selected back before the new one is
                // deleted.
                hOldBitmap = SelectObject(memoryDeviceContext, hBitmap);

                BLENDFUNCTION blend = default(BLENDFUNCTION);
                blend.BlendOp = AC_SRC_OVER;
                blend.BlendFlags = 0;
                // 255 adds no constant fade on top; fading is already baked into the bitmap alpha
                // by addBackGround(float).
                blend.SourceConstantAlpha = 255;
                blend.AlphaFormat = AC_SRC_ALPHA;

                // The form is resized to the bitmap so the size read back on the next line matches
                // the source; at displayScale 1 that is 81 by 238.
                this.Size = new Size(m.Width, m.Height);
                Point dstTopLeft = new Point(this.DisplayPosX, this.DisplayPosY);
                Size size = new Size(this.Width, this.Height);
                Point srcTopLeft = new Point(0, 0);

                UpdateLayeredWindow(this.Handle, mainDeviceContext, ref dstTopLeft, ref size, memoryDeviceContext, ref srcTopLeft, 0, ref blend, SoundVolume.ULW_ALPHA);
            }
            finally
            {
                // Cleanup runs in reverse order of acquisition and skips any handle that stayed
                // zero.
                if (mainDeviceContext != IntPtr.Zero)
                {
                    ReleaseDC(this.Handle, mainDeviceContext);
                }

                if (hBitmap != IntPtr.Zero)
                {
                    // A GDI object cannot be deleted while selected into a DC, so the old bitmap
                    // goes back in first.
                    SelectObject(memoryDeviceContext, hOldBitmap);
                    DeleteObject(hBitmap);
                }

                if (memoryDeviceContext != IntPtr.Zero)
                {
                    DeleteDC(memoryDeviceContext);
                }
            }
        }

        /// <summary>
        /// invokedrawColor.
        /// </summary>
        /// <param name="m">Bitmap.</param>
        private void invokeDrawColor(Bitmap m)
        {
            // Public methods may be called from any thread; this re-enters itself through Invoke
            // on the thread that owns the form so Handle and Size are touched there, and Invoke
            // waits until drawColor has finished.
            if (this.InvokeRequired)
            {
                DelegateDrawColor delegateDrawColor = new DelegateDrawColor(invokeDrawColor);
                object[] arrayobject = { m };
                this.Invoke(delegateDrawColor, arrayobject);
            }
            else
            {
                drawColor(m);
            }
        }

        /// <summary>
        /// soundVolumeClosingFunction.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">FormClosingEventArgs.</param>
        private void soundVolumeClosingFunction(object sender, FormClosingEventArgs e)
        {
            // Closing the form asks the worker loop to stop; it exits at its next check of the
            // shared state.
            mParentThreadState = ThreadState.StopRequested;
        }

        public SoundVolume()
        {
            this.InitializeComponent();
            // Scale factor for every drawing coordinate, from the horizontal DPI divided by
            // CoordinateConverter.DpiDefaultDensity; at a DPI equal to that constant each layout
            // number is used as written.
            Graphics g = this.CreateGraphics();
            var dpiX = g.DpiX;

            this.displayScale = dpiX / CoordinateConverter.DpiDefaultDensity;
            g.Dispose();

            this.mSoundVolumeSettingFile = new SettingValue();
            // Starting while muted shows an empty bar, while the stored level stays in the
            // settings for the next unmute.
            if (this.mSoundVolumeSettingFile.IsSoundVolumeMutedValue == 1)
            {
                this.SoundVolumeValue = 0;
            }
            else
            {
                this.SoundVolumeValue = this.mSoundVolumeSettingFile.SoundVolumeValue;
            }

            this.isFadeRequested = false;
            // The stopwatch is static, so each new instance replaces the one that all instances
            // read.
            mStopwatch = new Stopwatch();
            this.backGroundImage = RemoteplayUI.Properties.Resources.BackGround;
            // Each icon gets a copy with alpha scaled to TRANSPARENCY / 100 = 0.84; drawValue
            // picks that copy while isPushing is set.
            this.soundVolumeReflectionImage = this.colorToColorMatrix(TRANSPARENCY / 100.0f, RemoteplayUI.Properties.Resources.BackGround);
            this.pushedBackGroundImage = RemoteplayUI.Properties.Resources.PushBackGround;
            this.pushedSoundVolumeReflectionImage = this.colorToColorMatrix(TRANSPARENCY / 100.0f, RemoteplayUI.Properties.Resources.PushBackGround);
            this.mutedBackGroundImage = RemoteplayUI.Properties.Resources.MutedBackGround;
            this.mutedSoundVolumeReflectionImage = this.colorToColorMatrix(TRANSPARENCY / 100.0f, RemoteplayUI.Properties.Resources.MutedBackGround);
            this.twelveBackGroundImage = RemoteplayUI.Properties.Resources.twelveBackGround;
            this.twelveSoundVolumeReflectionImage = this.colorToColorMatrix(TRANSPARENCY / 100.0f, RemoteplayUI.Properties.Resources.twelveBackGround);
            this.isPushing = false;

            // Starts hidden; ShowSoundVolume is what first draws and shows it.
            this.Visible = false;
        }

        /// <summary>
        /// CreateParams for transparent.
        /// </summary>
        protected override CreateParams CreateParams
        {
            // 透過処理に必須
            get
            {
                // WS_EX_LAYERED is required before UpdateLayeredWindow accepts this window, and
                // together with WS_EX_TRANSPARENT it lets mouse input pass through to whatever
                // lies beneath.
                var param = base.CreateParams;
                param.ExStyle |= (int)(WS_EX_LAYERED | WS_EX_TRANSPARENT);
                param.Style |= (int)WS_VISIBLE;

                return param;
            }
        }

        /// <summary>
        /// Do Nothing.
        /// </summary>
        /// <param name="pevent">PaintEventArgs.</param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// Thread initialized and Run.
        /// </summary>
        public void SoundVolumeStart()
        {
            // State is set to Running before the thread starts, otherwise the worker's loop
            // condition could fail at once and it would exit. Each call starts a new thread and
            // overwrites the static handle.
            mParentThreadState = ThreadState.Running;
            mParentThread = new Thread(this.threadSoundVolume);
            mParentThread.Start();
        }

        /// <summary>
        /// Thread Stop.
        /// </summary>
        public void SoundVolumeStop()
        {
            // Only requests a stop; the worker finishes its current sleep or Invoke, leaves its
            // loops and sets the state to Stopped.
            mParentThreadState = ThreadState.StopRequested;
        }

        /// <summary>
        /// hideSoundVolume.
        /// </summary>
        private void hideSoundVolume()
        {
            // Called on the UI thread by the worker every CoordinateConverter.DefaultTimerRatio
            // milliseconds while a fade runs; the stopwatch was reset when the fade began.
            long elapsedTime = mStopwatch.ElapsedMilliseconds;

            float time = elapsedTime / (float)SV_FADE_TIMEEND;

            float transparency;

            // Alpha falls linearly from 1 to 0: at 200 ms it is 1 - 200 / 500 = 0.6, and past 500
            // ms it is held at 0 instead of going negative.
            if (time > 1.0f)
            {
                transparency = 0;
            }
            else
            {
                transparency = 1.0f - (elapsedTime / (float)SV_FADE_TIMEEND);
            }

            // Checked again because ShowSoundVolume or ResetHideSoundVolume may have cancelled the
            // fade after the worker queued this call; drawing then would overwrite their
            // full-opacity frame.
            if (this.isFadeRequested)
            {
                this.addBackGround(transparency);
            }

            // Clearing the flag here is what ends the worker's inner loop and lets it save any
            // changed level.
            if (elapsedTime >= SV_FADE_TIMEEND)
            {
                this.Visible = false;
                this.isFadeRequested = false;
            }
        }

        /// <summary>
        /// threadSoundVolume.
        /// </summary>
        private void threadSoundVolume()
        {
            // Runs until SoundVolumeStop or form closing changes the shared state; while no fade
            // is pending it polls every CoordinateConverter.DefaultMouseOverTimerRatio
            // milliseconds.
            while (mParentThreadState == ThreadState.Running)
            {
                if (this.isFadeRequested == true)
                {
                    // Restarting the stopwatch makes each fade begin at full opacity regardless of
                    // earlier fades.
                    mStopwatch.Reset();
                    mStopwatch.Start();
                    while ((mParentThreadState == ThreadState.Running) && (this.isFadeRequested == true))
                    {
                        try
                        {
                            // Invoke runs hideSoundVolume on the form's thread and waits for it;
                            // if the form has been disposed the exception is swallowed and the
                            // loop keeps polling until the state changes.
                            this.Invoke(new DelegateVoidVoidFunction(this.hideSoundVolume));
                        }
                        catch (ObjectDisposedException)
                        {
                        }

                        int waitMillisecond = CoordinateConverter.DefaultTimerRatio;
                        Thread.Sleep(waitMillisecond);
                    }

                    // Saves once per fade, after it ends or is cancelled: a level of 0 only sets
                    // the muted flag, so the last nonzero level survives for unmuting.
                    if (this.isValueChanged == true)
                    {
                        if (this.SoundVolumeValue == 0)
                        {
                            this.mSoundVolumeSettingFile.IsSoundVolumeMutedValue = 1;
                        }
                        else
                        {
                            this.mSoundVolumeSettingFile.SoundVolumeValue = this.SoundVolumeValue;
                            this.mSoundVolumeSettingFile.IsSoundVolumeMutedValue = 0;
                        }
                    }

                    // Reset even when nothing was saved so the next fade starts with no pending
                    // change.
                    this.isValueChanged = false;
                }
                else
                {
                    Thread.Sleep(CoordinateConverter.DefaultMouseOverTimerRatio);
                }
            }

            // イレギュラー時、即時終了用
            mParentThreadState = ThreadState.Stopped;
        }

        /// <summary>
        /// show SV .
        /// </summary>
        public void ShowSoundVolume()
        {
            // Already showing at full opacity means there is nothing to do; a visible form that is
            // fading falls through, which cancels the fade.
            if ((this.Visible == true) && (this.isFadeRequested == false))
            {
                return;
            }

            // Clears any pending change, then addBackGround(1.0f) draws every layer at full
            // opacity with the current SoundVolumeValue.
            this.Visible = true;
            this.isFadeRequested = false;
            this.isValueChanged = false;
            this.addBackGround(1.0f);
        }

        /// <summary>
        /// Hide sv.
        /// </summary>
        public void HideSoundVolume()
        {
            // Hides at once without a fade; clearing isFadeRequested also ends a fade loop running
            // in the worker.
            this.isFadeRequested = false;
            this.Visible = false;
            // Same save rule as the worker and VolumeSliderMouseUp: 0 sets only the muted flag,
            // any other level is stored and clears the flag.
            if (this.isValueChanged == true)
            {
                if (this.SoundVolumeValue == 0)
                {
                    this.mSoundVolumeSettingFile.IsSoundVolumeMutedValue = 1;
                }
                else
                {
                    this.mSoundVolumeSettingFile.SoundVolumeValue = this.SoundVolumeValue;
                    this.mSoundVolumeSettingFile.IsSoundVolumeMutedValue = 0;
                }
            }

            this.isValueChanged = false;
        }

        /// <summary>
        /// Draws nothing itself; if the worker is not running, the flag stays set and the window
        /// stays visible until another method clears it.
        /// </summary>
        public void FadeHideSoundVolume()
        {
            // Setting this flag is what tells the worker thread to start the 500 ms fade-out.
            this.isFadeRequested = true;
        }

        /// <summary>
        /// Cancels a fade in progress and redraws at full opacity; with no fade pending it does
        /// nothing.
        /// </summary>
        public void ResetHideSoundVolume()
        {
            if (this.isFadeRequested == true)
            {
                this.isFadeRequested = false;
                this.addBackGround(1.0f);
            }
        }

        public void VolumeSliderMoved(int top_x, int top_y, int pos_x, int pos_y)
        {
            if (this.Visible == false)
            {
                return;
            }

            // Maps the pointer's distance below top_y to a level, with the bar starting 30 scaled
            // pixels down and running 190 scaled pixels, higher positions giving higher levels. At
            // scale 1 a pointer 125 pixels below top_y gives position 95, 95 / 190 * 115 = 57.5
            // truncated to 57, so volume is 115 - 57 = 58.
            float position = pos_y - top_y;
            this.isValueChanged = true;
            position = position - (30 * this.displayScale);
            int volume;
            volume = 115 - (int)((position / (190 * this.displayScale)) * 115);
            // Pointer positions above or below the bar are clamped to 115 and 0.
            if (volume > 115)
            {
                volume = 115;
            }

            if (volume < 0)
            {
                volume = 0;
            }

            // Drawn before SoundVolumeValue is updated; the int overload uses its argument, not
            // the property.
            this.addBackGround(volume);
            this.SoundVolumeValue = volume;
            // Reports the level through RemotePlayCtlMethods.unmanagedPtr with the SOUND and
            // VOLUME_UPDATE ids on every move, while saving waits for mouse-up, hide or fade.
            RemotePlayCtlMethods.unmanagedPtr((int)CESAStat.CESA_SYSTEM_EVENT_TYPE.SOUND, (int)CESAStat.CESA_SYSTEM_EVENT_ID.VOLUME_UPDATE, this.SoundVolumeValue);
        }

        public void VolumeButtonPressed()
        {
            // isPushing makes drawValue use the 0.84-alpha icon copies until VolumeButtonPressedUp
            // clears it.
            this.isPushing = true;
            this.addBackGround(1.0f);
        }

        public void VolumeButtonPressedUp()
        {
            this.isPushing = false;
            // Toggles from the saved mute flag, not from the shown level. Muting leaves the saved
            // level untouched, so unmuting restores it: with saved level 80, muting shows 0 and
            // unmuting shows 80 again.
            if (this.mSoundVolumeSettingFile.IsSoundVolumeMutedValue == 0)
            {
                this.mSoundVolumeSettingFile.IsSoundVolumeMutedValue = 1;
                this.SoundVolumeValue = 0;
            }
            else
            {
                this.mSoundVolumeSettingFile.IsSoundVolumeMutedValue = 0;
                this.SoundVolumeValue = this.mSoundVolumeSettingFile.SoundVolumeValue;
            }

            // The float call rebuilds the background and output bitmaps with isPushing now
            // cleared; the int call then redraws icon and bar for the new level at full brush
            // alpha.
            this.addBackGround(1.0f);
            this.addBackGround(this.SoundVolumeValue);
            RemotePlayCtlMethods.unmanagedPtr((int)CESAStat.CESA_SYSTEM_EVENT_TYPE.SOUND, (int)CESAStat.CESA_SYSTEM_EVENT_ID.VOLUME_UPDATE, this.SoundVolumeValue);
        }

        /// <summary>
        /// With no slider move since the last save this only clears the flag.
        /// </summary>
        public void VolumeSliderMouseUp()
        {
            // Saves when the drag ends, using the same rule as the fade: 0 becomes the muted flag,
            // and anything else becomes the stored level and clears the flag.
            if (this.isValueChanged == true)
            {
                if (this.SoundVolumeValue == 0)
                {
                    this.mSoundVolumeSettingFile.IsSoundVolumeMutedValue = 1;
                }
                else
                {
                    this.mSoundVolumeSettingFile.SoundVolumeValue = this.SoundVolumeValue;
                    this.mSoundVolumeSettingFile.IsSoundVolumeMutedValue = 0;
                }
            }

            this.isValueChanged = false;
        }

        public void MoveWindow()
        {
            // Moves the form to the stored position without redrawing; drawColor also places the
            // window at this same point on every frame.
            this.Location = new Point(this.DisplayPosX, this.DisplayPosY);
        }

        /// <summary>
        /// Redraws icon and bar for sv_value, keeps the last background layer, composites into
        /// soundVolumeOnValueImage and shows it. It reuses soundVolumeLightingValueImage and
        /// soundVolumeOnValueImage, which only the float overload creates, so that overload must
        /// have run first.
        /// </summary>
        private void addBackGround(int sv_value)
        {
            // 81 by 238 is the unscaled frame size; at displayScale 1.5 it becomes 121 by 357.
            int w = (int)(81 * this.displayScale);
            int h = (int)(238 * this.displayScale);
            int v = sv_value;
            this.drawValue(v);

            if (this.soundVolumeValueImage != null)
            {
                this.soundVolumeValueImage.Dispose();
            }

            // A fresh transparent bitmap each time, so the previous bar never shows through.
            this.soundVolumeValueImage = new Bitmap(w, h);

            Graphics graphVolume = Graphics.FromImage(this.soundVolumeValueImage);

            // 妥協
            SolidBrush brushVolume = new SolidBrush(Color.FromArgb(255, 227, 227, 227));

            // At level 0 no bar or marker is drawn, leaving only the icon drawValue chose.
            if (v > 0)
            {
                // The bar top drops 190 / 115 scaled pixels per level below 115. At scale 1 and v
                // = 58, offset_y = 1.652 * 57 ≈ 94.2, so the bar runs from y 124.2 with height 190
                // - 1 - 94.2 ≈ 94.8, ending at 219; at v = 115 it spans the full 189 pixels from y
                // 30.
                float offset_y = (190.0f / 115.0f) * (115 - v) * this.displayScale;
                RectangleF volumeRegion = new RectangleF((38 * this.displayScale), (30 * this.displayScale) + offset_y, (10 * this.displayScale), (190 * this.displayScale) - (1.0f * this.displayScale) - offset_y);
                graphVolume.FillRectangle(brushVolume, volumeRegion);

                Image topPart = RemoteplayUI.Properties.Resources.TopSlider;
                // DrawImage with three points maps the source onto a parallelogram given by its
                // upper-left, upper-right and lower-left corners; here that is a fixed 10 by 2
                // scaled strip at y 46 whatever the level.
                PointF topLeftPoint = new PointF(38 * this.displayScale, 46 * this.displayScale);
                PointF topRightPoint = new PointF(48 * this.displayScale, 46 * this.displayScale);
                PointF bottomLeftPoint = new PointF((38 * this.displayScale), 48 * this.displayScale);
                PointF[] topParralelogram = { topLeftPoint, topRightPoint, bottomLeftPoint };
                RectangleF topRegion = new RectangleF(0, 0, topPart.Width, topPart.Height);
                graphVolume.DrawImage(topPart, topParralelogram, topRegion, GraphicsUnit.Pixel);

                Image logo = RemoteplayUI.Properties.Resources.PS_Cross;
                // The marker follows the bar top: 10 scaled pixels wide at x 15 and 1.6 scaled
                // pixels high, centred on y 30 + offset_y.
                PointF circleTopLeftPoint = new PointF(15 * this.displayScale, (30 * this.displayScale) - (8 * this.displayScale / 10) + offset_y);
                PointF circleTopRightPoint = new PointF(25 * this.displayScale, (30 * this.displayScale) - (8 * this.displayScale / 10) + offset_y);
                PointF circleBottomLeftPoint = new PointF(15 * this.displayScale, (30 * this.displayScale) + (8 * this.displayScale / 10) + offset_y);
                PointF[] logoParralelogram = { circleTopLeftPoint, circleTopRightPoint, circleBottomLeftPoint };
                RectangleF logoRegion = new RectangleF(0, 0, logo.Width, logo.Height);
                graphVolume.DrawImage(logo, logoParralelogram, logoRegion, GraphicsUnit.Pixel);
            }

            graphVolume.Dispose();
            brushVolume.Dispose();

            // Layers stack background first, then icon, then bar; the shared output bitmap is
            // cleared first because it still holds the previous frame.
            Graphics g = Graphics.FromImage(this.soundVolumeOnValueImage);
            g.Clear(Color.Transparent);
            g.DrawImage(this.soundVolumeLightingValueImage, 0, 0);
            g.DrawImage(this.soundVolumeOnImage, 0, 0);
            g.DrawImage(this.soundVolumeValueImage, 0, 0);
            g.Dispose();
            this.invokeDrawColor(this.soundVolumeOnValueImage);
        }

        /// <summary>
        /// addBackGround.
        /// </summary>
        /// <param name="transparency">transparency.</param>
        private void addBackGround(float transparency)
        {
            // Full redraw with each layer's alpha scaled by transparency, from 1.0 when showing
            // down to 0 at the end of a fade; it builds the bitmaps the int overload reuses.
            int w = (int)(81 * this.displayScale);
            int h = (int)(238 * this.displayScale);

            if (this.soundVolumeOnValueImage != null)
            {
                this.soundVolumeOnValueImage.Dispose();
            }

            // Replaced on each call so its size follows displayScale; the int overload only draws
            // into it.
            this.soundVolumeOnValueImage = new Bitmap(w, h);
            System.Drawing.Imaging.ColorMatrix cm = new System.Drawing.Imaging.ColorMatrix();

            // Identity color matrix except Matrix33, which multiplies each pixel's alpha: at 0.6
            // an alpha of 255 becomes about 153.
            cm.Matrix00 = 1.0f;
            cm.Matrix11 = 1.0f;
            cm.Matrix22 = 1.0f;
            cm.Matrix33 = transparency;
            cm.Matrix44 = 1.0f;
            System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
            ia.SetColorMatrix(cm);
            if (this.soundVolumeLightingValueImage != null)
            {
                this.soundVolumeLightingValueImage.Dispose();
            }

            this.soundVolumeLightingValueImage = new Bitmap(w, h);

            Graphics g = Graphics.FromImage(this.soundVolumeLightingValueImage);

            // Three destination points stretch the whole background resource over the 81 by 238
            // scaled frame.
            Image backgroundImage = RemoteplayUI.Properties.Resources.soundVolumeBackGround;
            PointF backgroundLUPoint = new PointF(0.0f, 0.0f);
            PointF backgroundRUPoint = new PointF(81 * this.displayScale, 0.0f);
            PointF backgroundLBPoint = new PointF(0.0f, 238 * this.displayScale);
            PointF[] parallelogramPoints = { backgroundLUPoint, backgroundRUPoint, backgroundLBPoint };
            RectangleF backgroundRectangle = new RectangleF(0, 0, backgroundImage.Width, backgroundImage.Height);
            g.DrawImage(backgroundImage, parallelogramPoints, backgroundRectangle, GraphicsUnit.Pixel, ia);

            Image logo = RemoteplayUI.Properties.Resources.soundVolumeLogo;
            // The logo fills x 38 to 48 and y 30 to 48 scaled, at the top of the bar column.
            PointF logoLUPoint = new PointF(38 * this.displayScale, 30 * this.displayScale);
            PointF logoRUPoint = new PointF(48 * this.displayScale, 30 * this.displayScale);
            PointF logoLBPoint = new PointF(38 * this.displayScale, 48 * this.displayScale);
            PointF[] logoParallelogramPoints = { logoLUPoint, logoRUPoint, logoLBPoint };
            RectangleF logoRectangle = new RectangleF(0, 0, logo.Width, logo.Height);
            g.DrawImage(logo, logoParallelogramPoints, logoRectangle, GraphicsUnit.Pixel, ia);
            g.Dispose();

            // soundvolume
            this.drawValue(this.SoundVolumeValue);

            if (this.soundVolumeValueImage != null)
            {
                this.soundVolumeValueImage.Dispose();
            }

            this.soundVolumeValueImage = new Bitmap(w, h);

            Graphics graphVolume = Graphics.FromImage(this.soundVolumeValueImage);

            // 妥協
            SolidBrush brushVolume = new SolidBrush(Color.FromArgb((int)(255 * transparency), 227, 227, 227));

            // Brush alpha follows the fade too: transparency 0.6 gives (int)(255 * 0.6) = 153.
            // Geometry matches the int overload but uses SoundVolumeValue, and the images go
            // through ia so they fade with the rest.
            if (this.SoundVolumeValue > 0)
            {
                float offset_y = (190.0f / 115.0f) * (115 - this.SoundVolumeValue) * this.displayScale;
                RectangleF volumeRegion = new RectangleF((38 * this.displayScale), (30 * this.displayScale) + offset_y, (10 * this.displayScale), (190 * this.displayScale) - (1.0f * this.displayScale) - offset_y);
                graphVolume.FillRectangle(brushVolume, volumeRegion);

                Image topPart = RemoteplayUI.Properties.Resources.TopSlider;
                PointF topLeftPoint = new PointF(38 * this.displayScale, 46 * this.displayScale);
                PointF topRightPoint = new PointF(48 * this.displayScale, 46 * this.displayScale);
                PointF bottomLeftPoint = new PointF((38 * this.displayScale), 48 * this.displayScale);
                PointF[] topParralelogram = { topLeftPoint, topRightPoint, bottomLeftPoint };
                RectangleF topRegion = new RectangleF(0, 0, topPart.Width, topPart.Height);
                graphVolume.DrawImage(topPart, topParralelogram, topRegion, GraphicsUnit.Pixel, ia);

                Image crossLogo = RemoteplayUI.Properties.Resources.PS_Cross;
                PointF circleTopLeftPoint = new PointF(15 * this.displayScale, (30 * this.displayScale) - (8 * this.displayScale / 10) + offset_y);
                PointF circleTopRightPoint = new PointF(25 * this.displayScale, (30 * this.displayScale) - (8 * this.displayScale / 10) + offset_y);
                PointF circleBottomLeftPoint = new PointF(15 * this.displayScale, (30 * this.displayScale) + (8 * this.displayScale / 10) + offset_y);
                PointF[] logoParralelogram = { circleTopLeftPoint, circleTopRightPoint, circleBottomLeftPoint };
                RectangleF logoRegion = new RectangleF(0, 0, crossLogo.Width, crossLogo.Height);
                graphVolume.DrawImage(crossLogo, logoParralelogram, logoRegion, GraphicsUnit.Pixel, ia);
            }

            graphVolume.Dispose();
            brushVolume.Dispose();
            // ia is disposed only after the last faded DrawImage above.
            ia.Dispose();

            // The icon from drawValue is drawn without ia, so during a fade it keeps its own alpha
            // while background and bar fade.
            Graphics composite = Graphics.FromImage(this.soundVolumeOnValueImage);
            composite.Clear(Color.Transparent);
            composite.DrawImage(this.soundVolumeLightingValueImage, 0, 0);
            composite.DrawImage(this.soundVolumeOnImage, 0, 0);
            composite.DrawImage(this.soundVolumeValueImage, 0, 0);
            composite.Dispose();
            this.invokeDrawColor(this.soundVolumeOnValueImage);
        }

        /// <summary>
        /// Returns a new bitmap of the same size with alpha multiplied by calc_transparency and RGB
        /// unchanged; with 0.84 a pixel of alpha 200 becomes 168. The caller owns the result.
        /// </summary>
        private Bitmap colorToColorMatrix(float calc_transparency, Bitmap origin_image)
        {
            // 描画先とするImageオブジェクトを作成する
            Bitmap canvas = new Bitmap(origin_image.Width, origin_image.Height);

            // ImageAttributesオブジェクトを作成
            System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();

            // ColorMatrixオブジェクトを作成
            System.Drawing.Imaging.ColorMatrix cm =
                new System.Drawing.Imaging.ColorMatrix(
                    new float[][]
                    {
                        new float[] { 1.0f, 0.0f, 0.0f, 0.0f, 0.0f },
                        new float[] { 0.0f, 1.0f, 0.0f, 0.0f, 0.0f },
                        new float[] { 0.0f, 0.0f, 1.0f, 0.0f, 0.0f },
                        new float[] { 0.0f, 0.0f, 0.0f, calc_transparency, 0.0f },
                        new float[] { 0.0f, 0.0f, 0.0f, 0.0f, 1.0f }
                });

            // ColorMatrixを設定
            ia.SetColorMatrix(cm, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);

            // 描画先ImageのGraphicsを取得
            Graphics override_graphics = Graphics.FromImage(canvas);

            // 半透明で描画
            override_graphics.DrawImage(origin_image, new Rectangle(0, 0, canvas.Width, canvas.Height), 0, 0, canvas.Width, canvas.Height, GraphicsUnit.Pixel, ia);

            // Graphicsを破棄する
            override_graphics.Dispose();

            return canvas;
        }

        /// <summary>
        /// Replaces soundVolumeOnImage with a frame-sized bitmap holding only the icon for level v:
        /// 0 uses the twelve images, 1 to 14 the muted images, 15 to 75 the pushed images, above 75
        /// the plain background images, and a negative v falls into the 1 to 14 branch. While
        /// isPushing is set each range uses its 0.84-alpha copy.
        /// </summary>
        private void drawValue(int v)
        {
            int w = (int)(81 * this.displayScale);
            int h = (int)(238 * this.displayScale);
            if (this.soundVolumeOnImage != null)
            {
                this.soundVolumeOnImage.Dispose();
            }

            this.soundVolumeOnImage = new Bitmap(w, h);

            Graphics g = Graphics.FromImage(this.soundVolumeOnImage);

            Bitmap image = this.backGroundImage;
            if (v == 0)
            {
                if (this.isPushing == true)
                {
                    image = this.twelveSoundVolumeReflectionImage;
                }
                else
                {
                    image = this.twelveBackGroundImage;
                }
            }
            else if (v <= 14)
            {
                if (this.isPushing == true)
                {
                    image = this.mutedSoundVolumeReflectionImage;
                }
                else
                {
                    image = this.mutedBackGroundImage;
                }
            }
            else if (v <= 75)
            {
                if (this.isPushing == true)
                {
                    image = this.pushedSoundVolumeReflectionImage;
                }
                else
                {
                    image = this.pushedBackGroundImage;
                }
            }
            else
            {
                if (this.isPushing == true)
                {
                    image = this.soundVolumeReflectionImage;
                }
                else
                {
                    image = this.backGroundImage;
                }
            }

            // The chosen image is scaled into a 46 by 46 box at (8, 48), all multiplied by
            // displayScale, whatever the resource's own size.
            g.DrawImage(image, (int)(8 * this.displayScale), (int)(48 * this.displayScale), (int)(46 * this.displayScale), (int)(46 * this.displayScale));
            g.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.mComponents != null))
            {
                this.mComponents.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Borderless, without control box, kept off the taskbar, with DPI autoscaling from an 81
        /// by 238 client size; drawColor later resizes the form to each frame. FormClosing is
        /// hooked so closing the form stops the worker.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(14F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(81, 238);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SoundVolume";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SoundVolume";
            this.FormClosing += this.soundVolumeClosingFunction;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Delegate voidvoid.
        /// </summary>
        private delegate void DelegateVoidVoidFunction();
    }
}
