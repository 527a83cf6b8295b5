/*
 * Runs a settings dialog: a WinForms form whose tabs host three WPF panels (general, video
 * quality, information), plus a debug tab that is built and then removed before display. User
 * edits are collected in one SettingValue instance, which the OK button writes and the Cancel
 * button cancels. When the form is shown it checks the stored sign-in token on a worker thread
 * and, depending on the result, pushes either the account id, access token and region record or
 * empty values to the native layer through RemotePlayCtlMethods.unmanagedPtr. Sign-out clears the
 * same values and closes the form. A NAT type check started from the Information tab sets
 * ProcessingClickBusy, which keeps the form open until NotifyNatTypeCheckResult or
 * NotifyStopComplete clears it. SettingResult tells the caller why the form closed.
 */
using RemoteplayUI.Properties;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Threading.Tasks;
using System.Diagnostics;

namespace RemoteplayUI
{
    public class Setting : Form
    {
        const int WM_USER_SETTING = 1095;
        const uint WM_KEYDOWN = 256u;

        /// <summary>
        /// Created only when the general panel raises its sign-out event. It is disposed in
        /// signOutAsync, or right away if it fails to initialize. SignOut reads it from a worker
        /// thread.
        /// </summary>
        SignInOutWebView WebView;
        /// <summary>
        /// Created in settingShown, not in the constructor, so validateToken, getAccountInfo and
        /// SignOut must not run before the form has been shown.
        /// </summary>
        OAuth2Base localUserInfo;
        const int SIGN_IN_RETRY_COUNT = 1;
        /// <summary>
        /// Supplies the client id and secret used for token validation and sign-out. Like
        /// localUserInfo, it is created in settingShown.
        /// </summary>
        NpInfo npInfo;
        /// <summary>
        /// NotifyRemoveComplete acts only when this is true. initComponent sets it to false.
        /// </summary>
        bool bNeedRestart;
        /// <summary>
        /// True while a NAT type check started from the Information tab is in flight. While it is
        /// set, OK, Cancel and any close attempt send the native command ConstantTable.Int(61)
        /// instead of closing. NotifyNatTypeCheckResult and NotifyStopComplete clear it.
        /// </summary>
        bool ProcessingClickBusy;
        /// <summary>
        /// Holds the pending edits from every tab. Panel events write into it, WriteSetting commits
        /// it on OK, and CancelSetting drops it on Cancel.
        /// </summary>
        SettingValue settingValue;
        /// <summary>
        /// Screen DPI divided by 96, for example 1.5 at 144 DPI. Fonts and the tab header width are
        /// multiplied by it. It is static, so each new instance recomputes it for all instances.
        /// </summary>
        static float scale_ratio;
        /// <summary>
        /// Starts as SETTING_RESULT_OK. The IP-address button, sign-out and NotifyRemoveComplete
        /// overwrite it with other values, so the caller can read why the form closed through
        /// SettingResult.
        /// </summary>
        SETTING_RESULT mSettingResult;

        const int SETTING_WIDTH = 362;
        const int SETTING_HEIGHT = 284;
        /// <summary>
        /// The last non-negative resolution index reported by the video-quality panel. Negative
        /// indexes never reach it.
        /// </summary>
        int selectedResolutionIndex;
        /// <summary>
        /// Whichever of the OK and Cancel buttons last received focus, recorded by bfocusEnter.
        /// </summary>
        Control focusedControl;

        private System.ComponentModel.IContainer components;
        private Label labelBandWidth;
        private TextBox textBoxBandWidth;
        private Label labelFps;
        private ComboBox comboBoxFPS;
        private TabControl tabControl;
        private TabPage tabPageGeneral;
        private TabPage tabPageInformation;
        private Button ApplyButton;
        private new Button CancelButton;
        private TabPage tabPageDebug;
        private Label labelIpAddress;
        private TextBox textBoxIpAddress;
        private Button buttonIpAddress;
        private TabPage tabPageVideoQuality;
        private ElementHost elementHostGeneral;
        private ElementHost elementHostVideoQuality;
        private ElementHost elementHostInformation;
        private SettingWPF settingWpf;
        private SettingVideoQualityWPF settingVideoQualityWpf;
        private SettingInformationWPF settingInformationWpf;
        private Label labelDebug;
        private Button buttonDebug;

        /// <summary>
        /// The fallback bandwidth used when the bandwidth box holds text that does not parse as an
        /// int.
        /// </summary>
        private int BandWidthInitValue = ConstantTable.Int(128);

        public Setting()
        {
            // Passes 0 as the NAT type, so the Information tab starts from that value.
            initComponent(0);
        }

        public Setting(int nattype)
        {
            // nattype is handed unchanged to settingInformationWpf.Init as the initial value on
            // the Information tab.
            initComponent(nattype);
        }

        /// <summary>
        /// The order matters here. initializeComponent must run first because it creates every
        /// control used below. scale_ratio is computed before any font is sized. The debug page is
        /// removed before the tab inits, so the remaining tab indexes are 0 general, 1 video
        /// quality and 2 information, which tabControl_SelectedIndexChanged relies on.
        /// </summary>
        private void initComponent(int nattype)
        {
            initializeComponent();
            MaximizeBox = false;
            MinimizeBox = false;

            // CreateGraphics reports the form's device DPI. For example, 120 DPI gives 1.25, so a
            // 12-pixel font becomes 15 pixels.
            Graphics graphics = CreateGraphics();
            scale_ratio = graphics.DpiX / 96f;
            graphics.Dispose();

            BackColor = Color.FromArgb(ConstantTable.Int(48), ConstantTable.Int(48), ConstantTable.Int(48));
            Text = RpUIres.SettingWindowTitle;
            Font menuFont = SystemInformation.MenuFont;
            // The size is in pixels and multiplied by scale_ratio, so the text grows with DPI
            // instead of relying on point-to-pixel conversion.
            Font tabPageFont = new Font(menuFont.Name, ConstantTable.Float(12) * scale_ratio, menuFont.Style, GraphicsUnit.Pixel);
            mSettingResult = SETTING_RESULT.SETTING_RESULT_OK;
            settingValue = new SettingValue();
            bNeedRestart = false;
            ProcessingClickBusy = false;
            tabControl.Font = tabPageFont;
            // With OwnerDrawFixed, WinForms no longer paints the tab headers; tabControl_DrawItem
            // draws each one.
            tabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
            tabControl.DrawItem += new DrawItemEventHandler(tabControl_DrawItem);

            LocaleChecker.AdjustFontAndLayoutForWindowsForm(this);
            tabControl.RightToLeftLayout = LocaleChecker.IsRtl();

            // Index 3 is the debug page, which initializeComponent adds last. Its controls still
            // exist after removal: the frame-rate event keeps writing to the bandwidth box and FPS
            // combo, and their handlers keep updating settingValue.
            tabControl.TabPages.Remove(tabControl.TabPages[3]);

            initGeneralTab();
            initVideoQualityTab();
            initInformationTab(nattype);

            // Both buttons report focus to bfocusEnter, which keeps the last one in
            // focusedControl.
            ApplyButton.Enter += new EventHandler(bfocusEnter);
            CancelButton.Enter += new EventHandler(bfocusEnter);

            ApplyButton.Font = tabPageFont;
            ApplyButton.BackColor = Color.FromArgb(ConstantTable.Int(48), ConstantTable.Int(48), ConstantTable.Int(48));
            ApplyButton.Text = RpUIres.dlgOK;
            // AutoSize lets each button grow to fit the localized OK or Cancel text and the
            // DPI-scaled font.
            ApplyButton.AutoSize = true;
            ApplyButton.Update();

            CancelButton.Font = tabPageFont;
            CancelButton.BackColor = Color.FromArgb(ConstantTable.Int(48), ConstantTable.Int(48), ConstantTable.Int(48));
            CancelButton.Text = RpUIres.dlgCancel;
            CancelButton.AutoSize = true;
            CancelButton.Update();
            return;
        }
        public SETTING_RESULT SettingResult
        { get => mSettingResult; }

        /// <summary>
        /// Paints one tab header. The selected tab gets a darker fill than the others, and the
        /// label is drawn in black over the fill across the tab's full bounds. A new brush is made
        /// on each call and disposed at the end.
        /// </summary>
        void tabControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            string tabName = ((TabControl)sender).TabPages[e.Index].Text;
            Color itemColor;
            Brush brush;

            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                itemColor = Color.FromArgb(0, 0, 0);
                brush = new SolidBrush(Color.FromArgb(ConstantTable.Int(8), ConstantTable.Int(8), ConstantTable.Int(8)));
            }
            else
            {
                itemColor = Color.FromArgb(0, 0, 0);
                brush = new SolidBrush(Color.FromArgb(ConstantTable.Int(48), ConstantTable.Int(48), ConstantTable.Int(48)));
            }

            int tabWidth = (int)(ConstantTable.Float(35) * scale_ratio);
            Bitmap img = new Bitmap(tabWidth, e.Bounds.Height);
            Graphics g = Graphics.FromImage(img);
            StringFormat sf = new StringFormat();
            g.MeasureString(tabName, e.Font, tabWidth, sf);
            sf.Dispose();
            g.Dispose();
            img.Dispose();
            SizeF stringSize = TextRenderer.MeasureText(e.Graphics, tabName, e.Font);

            // The fill must come before DrawText, or the background would paint over the label.
            e.Graphics.FillRectangle(brush, e.Bounds);
            TextRenderer.DrawText(e.Graphics, tabName, e.Font, e.Bounds, itemColor);
            brush.Dispose();
            return;
        }

        /// <summary>
        /// Runs once the form is first displayed. It creates the OAuth and client-info objects,
        /// then starts validateSignIn without awaiting it. Because the task is discarded, the form
        /// stays responsive while the token check runs. Its continuations resume on the UI thread.
        /// </summary>
        private void settingShown(object sender, EventArgs e)
        {
            localUserInfo = new OAuth2Base();
            npInfo = new NpInfo();
            _ = validateSignIn();
        }

        /// <summary>
        /// Any text that does not parse, including an empty box, falls back to BandWidthInitValue,
        /// so BandWidthValue always holds a number.
        /// </summary>
        private void textBoxBandWidth_TextChanged(object sender, EventArgs e)
        {
            int result = BandWidthInitValue;
            if (!int.TryParse(textBoxBandWidth.Text, out result))
            {
                result = BandWidthInitValue;
            }
            settingValue.BandWidthValue = result;
        }


        /// <summary>
        /// Stores the combo's index (0 to 2 for its three items), not a frame-rate number.
        /// SelectionChangeCommitted fires only on user choice, not when code sets SelectedIndex.
        /// </summary>
        private void selectFps_SelectionChangeCommitted(object sender, EventArgs e)
        {
            settingValue.FpsValue = comboBoxFPS.SelectedIndex;
        }

        /// <summary>
        /// Settings are written before the busy check, so OK commits the edits even while a NAT
        /// check is running. In that case the form stays open after command ConstantTable.Int(61)
        /// is sent, and NotifyStopComplete later clears the flag and closes it.
        /// </summary>
        void buttonOK_Click(object sender, EventArgs e)
        {
            settingValue.WriteSetting();
            if (ProcessingClickBusy == true)
            {
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(61), 0);
            }
            else
            {
                Close();
            }
            return;
        }

        /// <summary>
        /// Mirrors buttonOK_Click, except that the pending edits are dropped by CancelSetting
        /// instead of written.
        /// </summary>
        void buttonCancel_Click(object sender, EventArgs e)
        {
            settingValue.CancelSetting();
            if (ProcessingClickBusy == true)
            {
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(61), 0);
            }
            else
            {
                Close();
            }
            return;
        }

        /// <summary>
        /// Catches every close path, including the title-bar button and each Close() call in this
        /// class. While a NAT check is running it sends command ConstantTable.Int(61) and cancels
        /// the close, so sign-out or NotifyRemoveComplete cannot close the form until the flag is
        /// cleared.
        /// </summary>
        private void formClosingProcess(object sender, FormClosingEventArgs e)
        {
            if (ProcessingClickBusy == true)
            {
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(61), 0);
                e.Cancel = true;
            }
            return;
        }

        /// <summary>
        /// The result is set before Close so the caller sees SETTING_RESULT_IP_DIRECT. The text box
        /// content is passed to WriteIpAddress as typed, with no checks here.
        /// </summary>
        private void buttonIpAddress_Click(object sender, EventArgs e)
        {
            mSettingResult = SETTING_RESULT.SETTING_RESULT_IP_DIRECT;
            settingValue.WriteIpAddress(textBoxIpAddress.Text);
            Close();
        }

        private void buttonDebug_Click(object sender, EventArgs e)
        {
        }

        private void bfocusEnter(object sender, EventArgs e)
        {
            focusedControl = (Control)sender;
            return;
        }

        /// <summary>
        /// Only the Information tab, index 2 once the debug page is removed, starts a NAT check.
        /// When offline, it shows the failure text without calling the native layer. Otherwise it
        /// sends command ConstantTable.Int(57) with a pointer to an int-sized buffer. A zero
        /// written back marks the check as started: the busy flag is set and "checking" is shown
        /// until NotifyNatTypeCheckResult arrives. Any other value shows failure.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl.SelectedIndex != 2)
            {
                return;
            }

            if (!NetworkConnectivityChecker.IsConnectedInternet())
            {
                settingInformationWpf.updateNatType(RpUIres.NatTypeFailed);
                return;
            }

            int result = 0;
            // The buffer is unmanaged memory so the native call can write an int into it. It is
            // read with PtrToStructure before FreeCoTaskMem releases it.
            IntPtr pResult = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(57), pResult);
            result = Marshal.PtrToStructure<int>(pResult);
            Marshal.FreeCoTaskMem(pResult);

            if (result == 0)
            {
                ProcessingClickBusy = true;
                settingInformationWpf.updateNatType(RpUIres.NatTypeChecking);
            }
            else
            {
                settingInformationWpf.updateNatType(RpUIres.NatTypeFailed);
            }
        }

        /// <summary>
        /// Each tab init builds its own scaled font the same way initComponent does. The event
        /// handler is attached after Init, and account info and the icon are refreshed afterwards,
        /// with the icon sized by scale_ratio.
        /// </summary>
        private void initGeneralTab()
        {
            Font menuFont = SystemInformation.MenuFont;
            Font tabPageFont = new Font(menuFont.Name, ConstantTable.Float(12) * scale_ratio, menuFont.Style, GraphicsUnit.Pixel);
            tabPageGeneral.Font = tabPageFont;
            tabPageGeneral.Text = RpUIres.SettingTabGeneral;
            settingWpf.Init();
            settingWpf.SettingWpfEvent += new SettingWpfEventHandler(settingWpf_SettingWpfEvent);
            settingWpf.UpdateAccountInfo();
            settingWpf.UpdateIcon(scale_ratio);
        }

        private void initVideoQualityTab()
        {
            Font menuFont = SystemInformation.MenuFont;
            Font tabPageFont = new Font(menuFont.Name, ConstantTable.Float(12) * scale_ratio, menuFont.Style, GraphicsUnit.Pixel);
            tabPageVideoQuality.Font = tabPageFont;
            tabPageVideoQuality.Text = RpUIres.SettingTabVideoQuality;
            // The stored HDR flag is an int. Only the value 1 counts as enabled; any other value
            // shows HDR off.
            settingVideoQualityWpf.Init(settingValue.EnableHdrValue == 1, settingValue.ResolutionValue, settingValue.FramerateValue);
            settingVideoQualityWpf.SettingVideoQualityWpfEvent += new SettingVideoQualityWpfEventHandler(settingVideoQualityWpf_SettingVideoQualityWpfEvent);
        }

        private void initInformationTab(int nattype)
        {
            Font menuFont = SystemInformation.MenuFont;
            Font tabPageFont = new Font(menuFont.Name, ConstantTable.Float(12) * scale_ratio, menuFont.Style, GraphicsUnit.Pixel);
            tabPageInformation.Font = tabPageFont;
            tabPageInformation.Text = RpUIres.SettingTabInformation;
            settingInformationWpf.Init(nattype);
            settingInformationWpf.SettingInformationWpfEvent += new SettingInformationWpfEventHandler(settingInformationWpf_SettingInformationWpfEvent);
        }

        /// <summary>
        /// Only the sign-out event is handled, and only when signed in. Focus moves to the first
        /// tab page first. If the web view fails to initialize, an error dialog is shown and the
        /// view is disposed. Otherwise it signs out with the client id, hides the view and starts
        /// signOutAsync. That task yields at its first await, so command ConstantTable.Int(104) is
        /// sent before the rest of signOutAsync runs.
        /// </summary>
        private async void settingWpf_SettingWpfEvent(object sender, SettingWpfEventArgs e)
        {
            if (e.result != SETTING_WPF_EVENT.EVENT_SIGNOUT)
            {
                return;
            }
            tabControl.TabPages[0].Focus();
            if (!SettingValue.IsSignIn)
            {
                return;
            }

            WebView = new SignInOutWebView();
            if (!await WebView.WaitInitialize())
            {
                NormalMessage message = new NormalMessage(RpUIres.SignOutError, MESSAGE_DIALOG_SHOW_TYPE.SHOW_OK);
                message.ShowDialog();
                message.Dispose();
                WebView.Dispose();
                return;
            }
            WebView.SignOut(npInfo.NpClientId);
            WebView.Hide();
            _ = signOutAsync();
            RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(104), 0);
        }

        /// <summary>
        /// Dispatches on the panel's event kind. An HDR change is stored as 1 or 0. A resolution
        /// change with a negative index is ignored. A frame-rate change stores the index and then
        /// copies BandWidthValue and FpsValue back into the hidden debug controls.
        /// </summary>
        private void settingVideoQualityWpf_SettingVideoQualityWpfEvent(object sender, SettingVideoQualityWpfEventArgs e)
        {
            if (e.result == SETTING_VIDEO_QUALITY_WPF_EVENT.EVENT_HDR_SETTING_CHANGED)
            {
                settingValue.EnableHdrValue = e.isHdrEnabled ? 1 : 0;
                return;
            }
            if (e.result == SETTING_VIDEO_QUALITY_WPF_EVENT.EVENT_PS4_RESOLUTION_CHANGED)
            {
                if (e.selectedIndex < 0)
                {
                    return;
                }
                selectedResolutionIndex = e.selectedIndex;
                settingValue.ResolutionValue = e.selectedIndex;
                return;
            }
            if (e.result == SETTING_VIDEO_QUALITY_WPF_EVENT.EVENT_PS4_FRAME_RATE_CHANGED)
            {
                settingValue.FramerateValue = e.selectedIndex;
                // When the new text differs, setting Text fires textBoxBandWidth_TextChanged,
                // which writes the parsed value back into settingValue.BandWidthValue.
                textBoxBandWidth.Text = settingValue.BandWidthValue.ToString();
                // The FPS combo holds three items, so FpsValue must be between -1 and 2, or
                // setting SelectedIndex throws ArgumentOutOfRangeException.
                comboBoxFPS.SelectedIndex = settingValue.FpsValue;
            }
        }

        /// <summary>
        /// A user-agreement request hands a table string to Process.Start, which opens it through
        /// the shell. A data-collection request shows a DataCollection dialog in setting mode,
        /// modal to this form, and disposes it when it closes.
        /// </summary>
        private void settingInformationWpf_SettingInformationWpfEvent(object sender, SettingInformationWpfEventArgs e)
        {
            if (e.result == SETTING_INFORMATION_WPF_EVENT.EVENT_SHOW_USER_AGREEMENT)
            {
                Process.Start(StringTable.Get(22821));
                return;
            }
            if (e.result == SETTING_INFORMATION_WPF_EVENT.EVENT_SHOW_APP_DATA_COLLECTION)
            {
                DataCollection dataCollection = new DataCollection();
                dataCollection.SetDecisionMode(DATA_COLLECTION_MODE.Setting);
                dataCollection.ShowDialog(this);
                dataCollection.Dispose();
            }
        }

        /// <summary>
        /// Acts only when bNeedRestart is true. DialogResult.Abort is set before Close so a caller
        /// using ShowDialog gets Abort back.
        /// </summary>
        public void NotifyRemoveComplete(int result)
        {
            if (bNeedRestart == true)
            {
                DialogResult = DialogResult.Abort;
                Close();
                mSettingResult = SETTING_RESULT.SETTING_RESULT_CHANGE_PS4;
            }
        }

        /// <summary>
        /// On returncode 0, the placeholder token from the string table inside NatTypeResult is
        /// replaced with the number; for example, nattype 2 puts "2" in its place. Any other code
        /// is shown in the error-code text using the table's format string. The busy flag is
        /// cleared in both cases, so OK, Cancel and close work normally again.
        /// </summary>
        public void NotifyNatTypeCheckResult(int nattype, int returncode)
        {
            if (returncode == 0)
            {
                string natTypeText = RpUIres.NatTypeResult.Replace(StringTable.Get(25878), nattype.ToString());
                settingInformationWpf.updateNatType(natTypeText);
            }
            else
            {
                string errorText = string.Format(RpUIres.ErrorCode + StringTable.Get(22879), returncode.ToString(StringTable.Get(25998)));
                settingInformationWpf.updateNatType(errorText);
            }
            ProcessingClickBusy = false;
        }

        /// <summary>
        /// The flag must be cleared before Close, or formClosingProcess would cancel this close as
        /// well.
        /// </summary>
        public void NotifyStopComplete()
        {
            ProcessingClickBusy = false;
            Close();
        }

        /// <summary>
        /// Chooses one of three paths. If not signed in or offline, the sign-out button is
        /// disabled. If the token is invalid, which is checked on a worker thread, the button is
        /// enabled and the sign-in flag is cleared. If the token is valid, account and region
        /// loading starts without being awaited. The return value is always 0.
        /// </summary>
        private async Task<int> validateSignIn()
        {
            Func<bool> validate = new Func<bool>(validateToken);
            if (!SettingValue.IsSignIn || !NetworkConnectivityChecker.IsConnectedInternet())
            {
                settingWpf.BrowseBlockSignOut.IsEnabled = false;
            }
            else if (!await Task.Run(validate))
            {
                settingWpf.BrowseBlockSignOut.IsEnabled = true;
                SettingValue.IsSignIn = false;
            }
            else
            {
                _ = getAccountAndRegionInfo();
            }
            return 0;
        }

        /// <summary>
        /// SignOut runs on a worker thread because it blocks inside WebView.ProccessingSignInOut.
        /// The rest runs back on the UI thread. It disables the sign-out button and clears the
        /// sign-in state and account display. It then sends empty values for the same native
        /// commands (87, 63, 206) that getAccountAndRegionInfo fills, clears the cached account
        /// info and settingValue, disposes the web view, and closes with SETTING_RESULT_SIGN_OUT.
        /// It returns SignOut's value.
        /// </summary>
        private async Task<int> signOutAsync()
        {
            int blocked = await Task.Run(() => SignOut());
            settingWpf.BrowseBlockSignOut.IsEnabled = false;
            settingWpf.BrowseBlockSignOut.Focus();
            SettingValue.IsSignIn = false;
            settingWpf.ClearAccountInfo();
            RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(72), 0);
            settingValue.FirstLowQualityMessageValue = true;
            // StringToHGlobalUni allocates an unmanaged UTF-16 copy. The finally block frees it
            // even if a native call throws.
            IntPtr pEmpty = Marshal.StringToHGlobalUni("");
            try
            {
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(87), pEmpty);
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(63), pEmpty);
            }
            finally
            {
                Marshal.FreeHGlobal(pEmpty);
            }
            var AccountRegionInfo = new om_common_account_data();
            AccountRegionInfo.Region = "";
            AccountRegionInfo.OnlineId = "";
            AccountRegionInfo.CommunityDomain = "";
            // The block is sized to the struct's marshalled layout. StructureToPtr is called with
            // false because the memory is fresh and holds nothing to release. The pointer is freed
            // right after the call, so it is valid only during that call.
            IntPtr pAccountRegionInfo = Marshal.AllocHGlobal(Marshal.SizeOf(AccountRegionInfo));
            Marshal.StructureToPtr(AccountRegionInfo, pAccountRegionInfo, false);
            RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(206), pAccountRegionInfo);
            Marshal.FreeHGlobal(pAccountRegionInfo);
            AccountInfo.GetInstance.ClearInfo();
            settingValue.clearSettingValue();
            WebView.Dispose();
            // DialogResult.Abort tells a ShowDialog caller the dialog ended by sign-out rather
            // than OK or Cancel.
            DialogResult = DialogResult.Abort;
            Close();
            mSettingResult = SETTING_RESULT.SETTING_RESULT_SIGN_OUT;
            return blocked;
        }

        /// <summary>
        /// Releases the designer component container, if one was created, before the base form
        /// disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control, including the debug page, while layout is suspended on the form
        /// and each tab page. This avoids a relayout after each property change. Layout is resumed
        /// at the end in reverse nesting order.
        /// </summary>
        private void initializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Setting));
            labelBandWidth = new Label();
            textBoxBandWidth = new TextBox();
            labelFps = new Label();
            comboBoxFPS = new ComboBox();
            tabControl = new TabControl();
            tabPageGeneral = new TabPage();
            elementHostGeneral = new ElementHost();
            settingWpf = new SettingWPF();
            tabPageVideoQuality = new TabPage();
            elementHostVideoQuality = new ElementHost();
            settingVideoQualityWpf = new SettingVideoQualityWPF();
            tabPageInformation = new TabPage();
            elementHostInformation = new ElementHost();
            settingInformationWpf = new SettingInformationWPF();
            tabPageDebug = new TabPage();
            buttonDebug = new Button();
            labelDebug = new Label();
            buttonIpAddress = new Button();
            textBoxIpAddress = new TextBox();
            labelIpAddress = new Label();
            ApplyButton = new Button();
            CancelButton = new Button();
            tabControl.SuspendLayout();
            tabPageGeneral.SuspendLayout();
            tabPageVideoQuality.SuspendLayout();
            tabPageInformation.SuspendLayout();
            tabPageDebug.SuspendLayout();
            SuspendLayout();
            // labelBandWidth
            labelBandWidth.AutoSize = true;
            labelBandWidth.Font = new Font(StringTable.Get(27629), ConstantTable.Float(18), FontStyle.Bold, GraphicsUnit.Point, (byte)ConstantTable.Int(13));
            labelBandWidth.ForeColor = Color.Black;
            labelBandWidth.Location = new Point(ConstantTable.Int(31), ConstantTable.Int(182));
            labelBandWidth.Name = StringTable.Get(31157);
            labelBandWidth.Size = new Size(ConstantTable.Int(144), ConstantTable.Int(55));
            labelBandWidth.TabIndex = ConstantTable.Int(24);
            labelBandWidth.Text = StringTable.Get(26093);
            // textBoxBandWidth
            textBoxBandWidth.BackColor = Color.White;
            textBoxBandWidth.Font = new Font(StringTable.Get(27629), ConstantTable.Float(12), FontStyle.Regular, GraphicsUnit.Point, (byte)ConstantTable.Int(13));
            textBoxBandWidth.ForeColor = Color.Black;
            textBoxBandWidth.Location = new Point(ConstantTable.Int(68), ConstantTable.Int(212));
            textBoxBandWidth.Name = StringTable.Get(31140);
            textBoxBandWidth.Size = new Size(ConstantTable.Int(142), ConstantTable.Int(69));
            textBoxBandWidth.TabIndex = ConstantTable.Int(31);
            textBoxBandWidth.TextChanged += new EventHandler(textBoxBandWidth_TextChanged);
            // labelFps
            labelFps.AutoSize = true;
            labelFps.Font = new Font(StringTable.Get(27629), ConstantTable.Float(18), FontStyle.Bold, GraphicsUnit.Point, (byte)ConstantTable.Int(13));
            labelFps.ForeColor = Color.Black;
            labelFps.Location = new Point(ConstantTable.Int(31), ConstantTable.Int(142));
            labelFps.Name = StringTable.Get(31172);
            labelFps.Size = new Size(ConstantTable.Int(71), ConstantTable.Int(55));
            labelFps.TabIndex = ConstantTable.Int(15);
            labelFps.Text = StringTable.Get(26109);
            // comboBoxFPS
            comboBoxFPS.BackColor = Color.White;
            comboBoxFPS.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFPS.Font = new Font(StringTable.Get(27629), ConstantTable.Float(12), FontStyle.Regular, GraphicsUnit.Point, (byte)ConstantTable.Int(13));
            comboBoxFPS.ForeColor = Color.Black;
            comboBoxFPS.FormattingEnabled = true;
            comboBoxFPS.Items.AddRange(new object[] {
                StringTable.Get(30821),
                StringTable.Get(30824),
                StringTable.Get(22889)});
            comboBoxFPS.Location = new Point(ConstantTable.Int(68), ConstantTable.Int(168));
            comboBoxFPS.Name = StringTable.Get(30827);
            comboBoxFPS.Size = new Size(ConstantTable.Int(142), ConstantTable.Int(57));
            comboBoxFPS.TabIndex = ConstantTable.Int(68);
            comboBoxFPS.SelectionChangeCommitted += new EventHandler(selectFps_SelectionChangeCommitted);
            // tabControl
            tabControl.Controls.Add(tabPageGeneral);
            tabControl.Controls.Add(tabPageVideoQuality);
            tabControl.Controls.Add(tabPageInformation);
            tabControl.Controls.Add(tabPageDebug);
            tabControl.Location = new Point(ConstantTable.Int(54), ConstantTable.Int(54));
            tabControl.Name = StringTable.Get(22901);
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(ConstantTable.Int(186), ConstantTable.Int(124));
            tabControl.TabIndex = 0;
            tabControl.SelectedIndexChanged += new EventHandler(tabControl_SelectedIndexChanged);
            // tabPageGeneral
            tabPageGeneral.BackColor = Color.White;
            tabPageGeneral.Controls.Add(elementHostGeneral);
            tabPageGeneral.Location = new Point(ConstantTable.Int(7), ConstantTable.Int(68));
            tabPageGeneral.Name = StringTable.Get(22916);
            tabPageGeneral.Size = new Size(ConstantTable.Int(186), ConstantTable.Int(213));
            tabPageGeneral.TabIndex = 0;
            tabPageGeneral.Text = StringTable.Get(22927);
            // elementHostGeneral
            elementHostGeneral.Location = new Point(0, 0);
            elementHostGeneral.Name = StringTable.Get(22935);
            elementHostGeneral.Size = new Size(ConstantTable.Int(186), ConstantTable.Int(213));
            elementHostGeneral.TabIndex = ConstantTable.Int(79);
            elementHostGeneral.Text = StringTable.Get(22935);
            elementHostGeneral.Child = settingWpf;
            // tabPageVideoQuality
            tabPageVideoQuality.BackColor = Color.White;
            tabPageVideoQuality.Controls.Add(elementHostVideoQuality);
            tabPageVideoQuality.Cursor = Cursors.Default;
            tabPageVideoQuality.Location = new Point(ConstantTable.Int(7), ConstantTable.Int(68));
            tabPageVideoQuality.Name = StringTable.Get(22957);
            tabPageVideoQuality.Size = new Size(ConstantTable.Int(186), ConstantTable.Int(213));
            tabPageVideoQuality.TabIndex = ConstantTable.Int(24);
            tabPageVideoQuality.Text = StringTable.Get(22973);
            // elementHostVideoQuality
            elementHostVideoQuality.Location = new Point(0, 0);
            elementHostVideoQuality.Name = StringTable.Get(22986);
            elementHostVideoQuality.Size = new Size(ConstantTable.Int(186), ConstantTable.Int(213));
            elementHostVideoQuality.TabIndex = ConstantTable.Int(79);
            elementHostVideoQuality.Text = StringTable.Get(22986);
            elementHostVideoQuality.Child = settingVideoQualityWpf;
            // tabPageInformation
            tabPageInformation.BackColor = Color.White;
            tabPageInformation.Controls.Add(elementHostInformation);
            tabPageInformation.Location = new Point(ConstantTable.Int(7), ConstantTable.Int(68));
            tabPageInformation.Name = StringTable.Get(23013);
            tabPageInformation.Size = new Size(ConstantTable.Int(186), ConstantTable.Int(213));
            tabPageInformation.TabIndex = ConstantTable.Int(23);
            tabPageInformation.Text = StringTable.Get(23028);
            // elementHostInformation
            elementHostInformation.Location = new Point(0, 0);
            elementHostInformation.Name = StringTable.Get(22528);
            elementHostInformation.Size = new Size(ConstantTable.Int(186), ConstantTable.Int(213));
            elementHostInformation.TabIndex = ConstantTable.Int(79);
            elementHostInformation.Text = StringTable.Get(22528);
            elementHostInformation.Child = settingInformationWpf;
            // tabPageDebug
            tabPageDebug.BackColor = Color.White;
            tabPageDebug.Controls.Add(buttonDebug);
            tabPageDebug.Controls.Add(labelDebug);
            tabPageDebug.Controls.Add(buttonIpAddress);
            tabPageDebug.Controls.Add(textBoxIpAddress);
            tabPageDebug.Controls.Add(labelIpAddress);
            tabPageDebug.Controls.Add(labelBandWidth);
            tabPageDebug.Controls.Add(textBoxBandWidth);
            tabPageDebug.Controls.Add(labelFps);
            tabPageDebug.Controls.Add(comboBoxFPS);
            tabPageDebug.Location = new Point(ConstantTable.Int(7), ConstantTable.Int(68));
            tabPageDebug.Name = StringTable.Get(22554);
            tabPageDebug.Size = new Size(ConstantTable.Int(186), ConstantTable.Int(214));
            tabPageDebug.TabIndex = 2;
            tabPageDebug.Text = StringTable.Get(22564);
            // buttonDebug
            buttonDebug.ForeColor = Color.Black;
            buttonDebug.Location = new Point(ConstantTable.Int(68), ConstantTable.Int(215));
            buttonDebug.Name = StringTable.Get(22570);
            buttonDebug.Size = new Size(ConstantTable.Int(138), ConstantTable.Int(69));
            buttonDebug.TabIndex = ConstantTable.Int(71);
            buttonDebug.Text = StringTable.Get(22603);
            buttonDebug.UseVisualStyleBackColor = true;
            buttonDebug.Click += new EventHandler(buttonDebug_Click);
            // labelDebug
            labelDebug.AutoSize = true;
            labelDebug.Font = new Font(StringTable.Get(27629), ConstantTable.Float(18), FontStyle.Bold, GraphicsUnit.Point, (byte)ConstantTable.Int(13));
            labelDebug.ForeColor = Color.Black;
            labelDebug.Location = new Point(ConstantTable.Int(31), ConstantTable.Int(216));
            labelDebug.Name = StringTable.Get(22608);
            labelDebug.Size = new Size(ConstantTable.Int(217), ConstantTable.Int(55));
            labelDebug.TabIndex = ConstantTable.Int(70);
            labelDebug.Text = StringTable.Get(22636);
            // buttonIpAddress
            buttonIpAddress.ForeColor = Color.Black;
            buttonIpAddress.Location = new Point(ConstantTable.Int(218), ConstantTable.Int(10));
            buttonIpAddress.Name = StringTable.Get(31092);
            buttonIpAddress.Size = new Size(ConstantTable.Int(138), ConstantTable.Int(69));
            buttonIpAddress.TabIndex = ConstantTable.Int(25);
            buttonIpAddress.Text = StringTable.Get(31104);
            buttonIpAddress.UseVisualStyleBackColor = true;
            buttonIpAddress.Click += new EventHandler(buttonIpAddress_Click);
            // textBoxIpAddress
            textBoxIpAddress.BackColor = Color.White;
            textBoxIpAddress.Font = new Font(StringTable.Get(27629), ConstantTable.Float(12), FontStyle.Regular, GraphicsUnit.Point, (byte)ConstantTable.Int(13));
            textBoxIpAddress.ForeColor = Color.Black;
            textBoxIpAddress.Location = new Point(ConstantTable.Int(68), ConstantTable.Int(30));
            textBoxIpAddress.Name = StringTable.Get(31110);
            textBoxIpAddress.Size = new Size(ConstantTable.Int(138), ConstantTable.Int(69));
            textBoxIpAddress.TabIndex = ConstantTable.Int(57);
            // labelIpAddress
            labelIpAddress.AutoSize = true;
            labelIpAddress.Font = new Font(StringTable.Get(27629), ConstantTable.Float(18), FontStyle.Bold, GraphicsUnit.Point, (byte)ConstantTable.Int(13));
            labelIpAddress.ForeColor = Color.Black;
            labelIpAddress.Location = new Point(ConstantTable.Int(31), ConstantTable.Int(15));
            labelIpAddress.Name = StringTable.Get(31204);
            labelIpAddress.Size = new Size(ConstantTable.Int(139), ConstantTable.Int(55));
            labelIpAddress.TabIndex = ConstantTable.Int(69);
            labelIpAddress.Text = StringTable.Get(26071);
            // ApplyButton
            ApplyButton.Anchor = (AnchorStyles)ConstantTable.Int(51);
            ApplyButton.ForeColor = Color.Black;
            ApplyButton.Location = new Point(ConstantTable.Int(49), ConstantTable.Int(219));
            ApplyButton.Name = StringTable.Get(26682);
            ApplyButton.Size = new Size(ConstantTable.Int(108), ConstantTable.Int(57));
            ApplyButton.TabIndex = 1;
            ApplyButton.Text = StringTable.Get(22661);
            ApplyButton.UseVisualStyleBackColor = true;
            ApplyButton.Click += new EventHandler(buttonOK_Click);
            // CancelButton
            CancelButton.Anchor = (AnchorStyles)ConstantTable.Int(51);
            CancelButton.ForeColor = Color.Black;
            CancelButton.Location = new Point(ConstantTable.Int(220), ConstantTable.Int(219));
            CancelButton.Name = StringTable.Get(22664);
            CancelButton.Size = new Size(ConstantTable.Int(108), ConstantTable.Int(57));
            CancelButton.TabIndex = 2;
            CancelButton.Text = StringTable.Get(22684);
            CancelButton.UseVisualStyleBackColor = true;
            CancelButton.Click += new EventHandler(buttonCancel_Click);
            // Setting
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.Gray;
            ClientSize = new Size(ConstantTable.Int(221), ConstantTable.Int(222));
            Controls.Add(tabControl);
            Controls.Add(CancelButton);
            Controls.Add(ApplyButton);
            ForeColor = Color.Black;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject(StringTable.Get(26699));
            MaximizeBox = false;
            Name = StringTable.Get(22927);
            StartPosition = (FormStartPosition)ConstantTable.Int(7);
            Text = StringTable.Get(22927);
            // Closing and first-display handlers are attached here. settingShown therefore runs
            // only after the whole constructor, including the tab inits, has finished.
            FormClosing += new FormClosingEventHandler(formClosingProcess);
            Shown += new EventHandler(settingShown);
            tabControl.ResumeLayout(false);
            tabPageGeneral.ResumeLayout(false);
            tabPageVideoQuality.ResumeLayout(false);
            tabPageInformation.ResumeLayout(false);
            tabPageDebug.ResumeLayout(false);
            tabPageDebug.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Called through Task.Run from validateSignIn, so it runs off the UI thread. It uses the
        /// client id and secret loaded into npInfo.
        /// </summary>
        bool validateToken()
        {
            return localUserInfo.ValidateToken(npInfo.NpClientId, npInfo.NpClientSecret);
        }

        /// <summary>
        /// Runs on a worker thread. The profile base URL is fetched only if account info succeeded,
        /// so the result is the first failure or the second call's result. The user region is then
        /// copied into a SettingValue.
        /// </summary>
        OAUTH_GET_RESULT getAccountInfo()
        {
            OAUTH_GET_RESULT ret = localUserInfo.GetAccountInfo(localUserInfo.AccessToken);

            if (ret == OAUTH_GET_RESULT.RESULT_OK)
            {
                ret = localUserInfo.GetUserProfileBaseUrl(localUserInfo.AccessToken);
            }

            var settings = new SettingValue();
            settings.UserRegion = localUserInfo.UserRegion;
            return ret;
        }

        /// <summary>
        /// Fetches account data off the UI thread, then updates the native layer on the UI thread.
        /// On success it sends the account id (command 87), the access token (command 63) and the
        /// region record (command 206), and enables sign-out. On failure it sends empty values for
        /// those same three commands and disables sign-out, so the native side never keeps stale
        /// account data.
        /// </summary>
        private async Task<int> getAccountAndRegionInfo()
        {

            OAUTH_GET_RESULT ret = await Task.Run(() => getAccountInfo());

            if (ret == OAUTH_GET_RESULT.RESULT_OK)
            {
                SettingValue.IsSignIn = true;
                settingWpf.BrowseBlockSignOut.IsEnabled = true;
                IntPtr pAccountId = Marshal.StringToHGlobalUni(localUserInfo.AccountId.ToString());
                try
                {
                    RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(87), pAccountId);
                }
                finally
                {
                    Marshal.FreeHGlobal(pAccountId);
                }
                IntPtr pAccessToken = Marshal.StringToHGlobalUni(localUserInfo.AccessToken.ToString());
                try
                {
                    RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(63), pAccessToken);
                }
                finally
                {
                    Marshal.FreeHGlobal(pAccessToken);
                }
                var RegionInfo = new om_common_account_data();
                RegionInfo.Region = localUserInfo.UserRegion.ToString();
                RegionInfo.OnlineId = localUserInfo.OnlineId.ToString();
                RegionInfo.CommunityDomain = localUserInfo.CommunityDomain.ToString();
                // The same pattern as in signOutAsync: a fresh unmanaged block holds the
                // marshalled record only for the length of the native call.
                IntPtr pRegionInfo = Marshal.AllocHGlobal(Marshal.SizeOf(RegionInfo));
                Marshal.StructureToPtr(RegionInfo, pRegionInfo, false);
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(206), pRegionInfo);
                Marshal.FreeHGlobal(pRegionInfo);
            }
            else
            {
                SettingValue.IsSignIn = false;
                IntPtr pEmpty = Marshal.StringToHGlobalUni("");
                try
                {
                    RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(87), pEmpty);
                    RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(63), pEmpty);
                }
                finally
                {
                    Marshal.FreeHGlobal(pEmpty);
                }
                var RegionInfo = new om_common_account_data();
                RegionInfo.Region = "";
                RegionInfo.OnlineId = "";
                RegionInfo.CommunityDomain = "";
                IntPtr pRegionInfo = Marshal.AllocHGlobal(Marshal.SizeOf(RegionInfo));
                Marshal.StructureToPtr(RegionInfo, pRegionInfo, false);
                RemotePlayCtlMethods.unmanagedPtr(ConstantTable.Int(21), ConstantTable.Int(206), pRegionInfo);
                Marshal.FreeHGlobal(pRegionInfo);
                settingWpf.BrowseBlockSignOut.IsEnabled = false;
            }
            settingWpf.BrowseBlockSignOut.Focus();
            return 0;
        }

        /// <summary>
        /// Runs on a worker thread from signOutAsync. It waits for the web view's sign-in/out
        /// processing, blanks every token and identity field on localUserInfo, clears its setting
        /// cache, and returns the value ProccessingSignInOut produced.
        /// </summary>
        int SignOut()
        {
            int blocked = WebView.ProccessingSignInOut();

            localUserInfo.RefreshToken = "";
            localUserInfo.OnlineId = "";
            localUserInfo.AccessToken = "";
            localUserInfo.UserProfileBaseUrl = "";
            localUserInfo.UserRegion = "";
            localUserInfo.AccountId = "";

            localUserInfo.ClearSettingCache();
            var settings = new SettingValue();
            settings.UserRegion = localUserInfo.UserRegion;
            return blocked;
        }

        /// <summary>
        /// A struct with no explicit layout attribute, so it uses sequential layout. Fields marshal
        /// in declaration order with default packing.
        /// </summary>
        private struct SDCURL
        {
            public uint DwLength;
            public uint Type;
            public short NCert;
            public short NTrust;
            public int PCert;
            public int LpClientContext;
            public int HBody;
            public short NUrl;
            public short NBlock;
            /// <summary>
            /// Marshals as exactly 32 inline ints. An array shorter than SizeConst makes
            /// StructureToPtr throw.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] Reserved;
            public int DwCheckType;
            public int DwFilterCategory;
            public int HMatch;
            public short NMatch;
            public byte NMatchScope;
            public byte NMaxMacroIterations;
            public short NSearchVersion;
            public short NLicense;
            public short NTitle;
            public short NMime;
            public short NVersion;
            public short NLang;
            public short NOtherInfo;
        }
    }
}
