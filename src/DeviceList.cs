/*
 * Shows a borderless device picker over a WPF list. The constructor asks the native layer to fill
 * an unmanaged buffer with DeviceInfo records, capped at DEVICE_LIST_MAX_ENTRIES, then copies each
 * record into device_list and adds a row showing its name and a reformatted login time. A
 * selection event maps the row position back to that record's index and registration flag, which
 * the caller reads through SelectedIndex and IsRegisteredDeviceData after an OK close. A timer
 * closes the dialog with Retry if the text size or theme differs from the values captured at
 * construction, and it is stopped when the form closes.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace RemoteplayUI
{
    // ─────────────────────────────────────────────────────────────────────────
    // DeviceList.cs
    // WinForms Form wrapping DeviceListWPF.xaml.
    //
    // Lists the devices returned by the native layer and reports the
    // selected device to the caller.
    // ─────────────────────────────────────────────────────────────────────────
    public class DeviceList : System.Windows.Forms.Form
    {
        private bool register_flag;  // true: registered device, false: not registered
        private int device_num;

        /// <summary>
        /// Stays -1 unless a device is picked, so it is still -1 after a cancel or a Retry close.
        /// </summary>
        private int selected_index = -1;

        /// <summary>
        /// The field order and fixed string sizes must match the native record. ByValTStr stores
        /// each string inline with its last character kept for the terminator.
        /// </summary>
        public struct DeviceInfo
        {
            public int deviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 130)]
            public string deviceNameStr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string latestLoginStr;
            /// <summary>
            /// The native index, reported through SelectedIndex; it is not the row position.
            /// </summary>
            public uint index;
            public bool isRegisteredDeviceData;
        }

        // ── Device list entries ─────────────────────────────────────────
        private System.Collections.Generic.List<DeviceInfo> device_list = new System.Collections.Generic.List<DeviceInfo>();
        // ─────────────────────────────────────────────────────────────

        private static float scale_factor;

        // ── Resizing constants ──────────────────────────────────────────────────
        private const int RESIZE_MULTIPLIER = 5;
        private const int RANGE = 1000;
        private System.Windows.Forms.Timer refresh_timer;

        // ── Designer-generated controls ─────────────────────────────────────────
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost;
        private DeviceListWPF userControl;

        public DeviceList(int deviceNum, string titleString, string buttonString)
        {
            InitializeComponent();
            System.Drawing.Graphics graphics = this.CreateGraphics();
            scale_factor = graphics.DpiX / GlobalDef.DEVICE_LIST_BASE_DPI;
            graphics.Dispose();
            // A snapshot of the text size and theme, taken at construction; the refresh timer
            // compares against it.
            large_text = ThemeTable.Singleton().getLargeText();
            light_theme = ThemeTable.Singleton().isLightTheme();

            // Caps the count at the maximum. With a maximum of 10, a request for 12 gives 10, and
            // 0 gives an empty list.
            device_num = deviceNum > GlobalDef.DEVICE_LIST_MAX_ENTRIES ? GlobalDef.DEVICE_LIST_MAX_ENTRIES : deviceNum;

            this.Text = "";
            this.userControl.Init(scale_factor, titleString, buttonString);
            this.userControl.DeviceListWpfEvent += new DeviceListWpfEventHandler(OnDeviceListWpfEvent);

            // ── Marshal from native struct array into device_array[] ───────
            DeviceInfo[] device_array = new DeviceInfo[device_num];
            // Marshaled size of one record, used both to size the buffer and as the stride between
            // entries.
            int entrySize = System.Runtime.InteropServices.Marshal.SizeOf<DeviceInfo>(default);
            IntPtr hGlobal = System.Runtime.InteropServices.Marshal.AllocHGlobal(device_num * entrySize);
                try
                {
                    DeviceListRequest request = new DeviceListRequest()
                    {
                        aod = IntPtr.Zero,
                        count = device_num,
                        buffer = hGlobal,
                    };
                    // The native call fills the buffer; count tells it how many entries the buffer
                    // holds.
                    RemotePlayCtlMethods.unmanagedPtr((int)MODULE_ID.MODULE_ID_HOME, NativeDefine.HOME_GET_DEVICE_LIST, request);
                    string loginDateText = "";
                    for (int i = 0; i < device_num; i++)
                    {
                        // Entry i starts i × entrySize bytes into the buffer; for example, entry 2
                        // is at hGlobal + 2 × entrySize.
                        device_array[i] = (DeviceInfo)Marshal.PtrToStructure(new IntPtr(hGlobal.ToInt64() + (entrySize * i)), typeof(DeviceInfo));
                        device_list.Add((device_array[i]));
                        loginDateText = device_array[i].latestLoginStr;
                        // Parses the login text using current-culture rules, pairs it with the
                        // local UTC offset for that time, and prints it as yyyy/MM/dd HH:mm:ss.
                        // Text that does not parse throws FormatException out of the constructor.
                        DateTime login_time = Convert.ToDateTime(loginDateText); DateTimeOffset login_offset = new DateTimeOffset(login_time, TimeZoneInfo.Local.GetUtcOffset(login_time)); loginDateText = login_offset.LocalDateTime.ToString("yyyy/MM/dd HH:mm:ss");
                        this.userControl.AddListItem(device_array[i].deviceNameStr, loginDateText);
                    }
                    this.userControl.UpdateListHeight(loginDateText);
                }
                finally
                {
                    // Runs even if marshaling or date parsing throws, so the unmanaged buffer is
                    // always freed.
                    Marshal.FreeHGlobal(hGlobal);
                }

            // ── Device refresh timer ───────────────────────────────────────
            this.refresh_timer = new System.Windows.Forms.Timer();
            this.refresh_timer.Interval = GlobalDef.DEVICE_REFRESH_TIMER_INTERVAL;
            this.refresh_timer.Tick += new System.EventHandler(this.OnDeviceRefreshTimerTick);
            // Polling starts in the constructor, before the form is shown.
            this.refresh_timer.Start();
        }

        public int SelectedIndex { get { return this.selected_index; } }
        public bool IsRegisteredDeviceData { get { return this.register_flag; } }

        private void AdjustWindowSize(float scaleFactor, int deviceNum)
        {
            if(this.userControl != null)
            {
                this.userControl.UpdateLayout();
                // UpdateLayout forces a WPF measure first, so the reported height is current. The
                // device-independent height is then converted to pixels.
                int clientHeight = (int)(this.userControl.GetDeviceListHeight() * scaleFactor);
                this.elementHost.Height = clientHeight;
                this.Height = clientHeight;
            }
        }

        private void OnAnimationCompleted(object send, System.EventArgs e)
        {
            Close();
        }

        private void OnDeviceListWpfEvent(object send, DeviceListWpfEventArgs e)
        {
            switch (e.result)
            {
                case DEVICE_LIST_WPF_EVENT.EVENT_SELECTED_DEVICE:
                    // e.selectedIndex is a row position. Rows were added in the same order as
                    // device_list, so that position finds the matching record.
                    this.selected_index = (int)(this.device_list[e.selectedIndex]).index;
                    this.register_flag = (this.device_list[e.selectedIndex]).isRegisteredDeviceData;
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                    break;
                case DEVICE_LIST_WPF_EVENT.EVENT_CANCEL:
                    // No DialogResult is set here; closing a modal form this way gives the caller
                    // Cancel.
                    Close();
                    break;
                default:
                    break;
            }
        }

        // ── Device refresh timer ──────────────────────────────────
        private double large_text;
        private bool light_theme = false;

        /// <summary>
        /// OnDeviceRefreshTimerTick
        /// Queries the current text size and theme.
        /// If either changed from the values at dialog construction, closes the
        /// dialog with DialogResult.Retry, so no device ID is selected.
        /// </summary>
        private void OnDeviceRefreshTimerTick(object? sender, System.EventArgs e)
        {
            bool need_refresh = false;

            double curr_large_text = ThemeTable.Singleton().getLargeText();
            // Compared for exact equality, so any change in the reported value triggers a refresh.
            if (this.large_text != curr_large_text)
            {
                // Text size changed
                need_refresh = true;
            }

            bool curr_light_theme = ThemeTable.Singleton().isLightTheme();
            if (this.light_theme != curr_light_theme)
            {
                // Theme changed
                need_refresh = true;
            }

            // Closing with Retry tells the caller to rebuild the dialog in the new text size and
            // theme; no selection is reported.
            if (need_refresh)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Retry;
                Close();
            }
        }
        // ─────────────────────────────────────────────────────────────────────────

        private void OnShown(object send, EventArgs e)
        {
            int oldFormHeight = this.Height;
            AdjustWindowSize(scale_factor, device_num);
            // Moves the form down by half the height it lost, plus half the caption height, to
            // keep it centred. For example, going from 163 to 103 with a caption of 23 gives (60 +
            // 23) / 2 = 41 after integer division.
            int movingAmount = (oldFormHeight - this.Height + System.Windows.Forms.SystemInformation.CaptionHeight) / 2;
            this.Location = new System.Drawing.Point(Location.X, Location.Y + movingAmount);
            this.Update();
        }

        private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Stopped on closing, so no Tick can set a result or call Close on a form that is
            // already closing.
            this.refresh_timer.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.userControl = new DeviceListWPF();
            this.SuspendLayout();
            // elementHost
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(532, 163);
            this.elementHost.TabIndex = 1;
            this.elementHost.Text = "elementHost";
            this.elementHost.Child = this.userControl;
            // DeviceList (Form)
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(532, 163);
            this.Controls.Add(this.elementHost);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceList";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DeviceList";
            this.ResumeLayout(false);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Shown += new System.EventHandler(this.OnShown);
        }
    }
}
