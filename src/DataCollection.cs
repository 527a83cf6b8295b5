/*
 * Shows a modal dialog, hosting a WPF control in a WinForms form, where the user picks one of two
 * data-collection levels. The constructor reads the stored value from a SettingValue, turns
 * anything other than the two known constants into the limited level, and checks the matching
 * radio button. Radio changes come back through DataCollectionWpfEvent into dataCollectionValue.
 * OK writes that value back, makes a native call whose registry mode depends on it, and closes
 * with DialogResult.OK, while Cancel closes without writing. The form starts at hiding opacity and
 * becomes visible only in OnShown, once the WPF content has a measured height.
 */
#nullable disable
using System;

namespace RemoteplayUI
{
    // ─────────────────────────────────────────────────────────────────────────
    // DataCollection.cs
    // WinForms Form wrapping the DataCollectionWPF.xaml UserControl.
    //
    // dataCollectionValue:
    //   Stores the user's selection value until the Form closes.
    //   Initialised to _FULLDATA_ or _LIMITEDDATA_ in the constructor so that
    //   pressing OK without changing the selection returns the existing value.
    //   Written to the SettingValue when OK is clicked.
    // ─────────────────────────────────────────────────────────────────────────
    public class DataCollection : System.Windows.Forms.Form
    {
        /// <summary>
        /// Ratio of the screen's horizontal DPI to GlobalDef.DEVICE_LIST_BASE_DPI. If DpiX were
        /// twice the base, it would be 2.0 and every scaled size would double. The field is static,
        /// so each new instance overwrites it, and SetDecisionMode uses whatever the latest
        /// constructor measured.
        /// </summary>
        private static float scaleFactor;
        private SettingValue setting_value;
        /// <summary>
        /// The pending selection. It changes with each radio event but reaches setting_value only
        /// in OnOkClick.
        /// </summary>
        private int dataCollectionValue;

        // ── Designer-generated controls ──────────────────────────────────────
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Integration.ElementHost elementHost;
        private DataCollectionWPF dataCollectionWpf;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel panel;
        // ─────────────────────────────────────────────────────────────────────

        public DataCollection()
        {
            InitializeComponent();
            this.setting_value = new SettingValue();

            // A Graphics is created on the form only to read DpiX, and it is disposed straight
            // after.
            System.Drawing.Graphics graphics = this.CreateGraphics();
            float dpiX = graphics.DpiX;
            DataCollection.scaleFactor = dpiX / GlobalDef.DEVICE_LIST_BASE_DPI;
            graphics.Dispose();

            this.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.panel.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);

            this.Text = RpUIres.DATA_COLLECTION;

            System.Drawing.Font _sysFont = System.Windows.Forms.SystemInformation.MenuFont;
            // The size is given in pixels, which form auto-scaling does not adjust, so the
            // constant is multiplied by the DPI ratio by hand.
            System.Drawing.Font font = new System.Drawing.Font(
                _sysFont.Name,
                GlobalDef.DATA_COLLECTION_BUTTON_FONT_SIZE * DataCollection.scaleFactor,
                _sysFont.Style,
                System.Drawing.GraphicsUnit.Pixel
            );
            this.cancelButton.Font = font;
            this.cancelButton.Text = RpUIres.CANCEL;
            this.cancelButton.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.cancelButton.AutoSize = true;

            this.okButton.Font = font;
            this.okButton.Text = RpUIres.OK;
            this.okButton.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.okButton.AutoSize = true;

            // Places OK to the left of Cancel, using the OK width produced by AutoSize. For
            // example, with Cancel at 299, OK 106 wide and a scaled margin of 10, OK's left edge
            // is 183.
            this.okButton.Left = this.cancelButton.Left
                - this.okButton.Size.Width
                - (int)(GlobalDef.DATA_COLLECTION_OKBUTTON_MARGIN_X * DataCollection.scaleFactor);

            LocaleChecker.AdjustFontAndLayoutForWindowsForm(this);

            this.dataCollectionValue = this.setting_value.DataCollectionValue;
            // A stored value that matches neither constant is shown as limited, and pressing OK
            // without a change would then write limited.
            if (this.dataCollectionValue != SettingValue._FULLDATA_
                && this.dataCollectionValue != SettingValue._LIMITEDDATA_)
            {
                this.dataCollectionValue = SettingValue._LIMITEDDATA_;
            }

            // The handler is attached before the initial value is pushed, so any event raised by
            // that push already finds a subscriber.
            this.dataCollectionWpf.DataCollectionWpfEvent += new DataCollectionWpfEventHandler(this.OnDataCollectionWpfEvent);
            this.dataCollectionWpf.SetRadioButtonValue(this.dataCollectionValue);

            this.okButton.Click += new System.EventHandler(this.OnOkClick);
            this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
            this.Shown += new System.EventHandler(this.OnShown);
            // The form stays nearly invisible until OnShown has resized it to the real content
            // height.
            this.Opacity = GlobalDef.HIDING_OPACITY;
        }

        // ── Layout adjustment on show ─────────────────────────────────────────

        private void OnShown(object sender, EventArgs e)
        {
            // getViewHeight returns WPF device-independent units, and the scale factor converts
            // them to pixels. It is read here, after the form is shown, because WPF's ActualHeight
            // is zero before a layout pass.
            int clientHeight = (int)(this.dataCollectionWpf.getViewHeight() * DataCollection.scaleFactor);
            int old_element_height = this.elementHost.Height;
            this.elementHost.Height = clientHeight;
            this.elementHost.Update();
            // The panel is sized as the host height plus a scaled gap.
            this.panel.Height = this.elementHost.Height
                + (int)(GlobalDef.DATA_COLLECTION_UC_GAP * DataCollection.scaleFactor);
            this.panel.Update();
            // The form changes by the same amount as the host. If the host goes from 254 to 200,
            // the form shrinks by 54. If it goes to 300, the difference is negative and the form
            // grows by 46.
            this.Height = this.Height - (old_element_height - clientHeight);
            this.Opacity = GlobalDef.SHOWING_OPACITY;
            this.Update();
        }

        // ── Public method ─────────────────────────────────────────────────────

        /// <summary>
        /// Updates the OK button label for the given mode and recalculates the
        /// button layout.
        /// </summary>
        public void SetDecisionMode(DATA_COLLECTION_MODE mode)
        {
            if (this.okButton != null)
            {
                if (mode == DATA_COLLECTION_MODE.DECISION)
                    this.okButton.Text = RpUIres.DECISION;
                else
                    this.okButton.Text = RpUIres.OK;

                // Repeated because the new label changes the AutoSize width of OK, and the button
                // must stay the same margin left of Cancel.
                this.okButton.Left = this.cancelButton.Left
                    - this.okButton.Size.Width
                    - (int)(GlobalDef.DATA_COLLECTION_OKBUTTON_MARGIN_X * DataCollection.scaleFactor);
            }
        }

        // ── WPF radio-button event ────────────────────────────────────────────

        private void OnDataCollectionWpfEvent(object sender, DataCollectionWpfEventArgs e)
        {
            // Only radio-checked events change the selection. checked_index carries one of the two
            // SettingValue constants.
            if (e.result == DATA_COLLECTION_WPF_EVENT.EVENT_RADIO_BUTTON_CHECKED)
                this.dataCollectionValue = e.checked_index;
        }

        // ── Dialog buttons ────────────────────────────────────────────────────

        private void OnOkClick(object sender, EventArgs e)
        {
            // Each known value maps to a registry mode passed to the native home module, full to
            // optional and limited to normal. Any other value makes no native call.
            this.setting_value.DataCollectionValue = this.dataCollectionValue;

            switch (this.setting_value.DataCollectionValue)
            {
                case SettingValue._FULLDATA_:
                    RemotePlayCtlMethods.unmanagedPtr(
                        (int)MODULE_ID.MODULE_ID_HOME,
                        (int)RemoteplayUI.RegistryDef.MODE.REGKEY_PATH_OFF_CONNECT_SUPPORT_FIRST_MENU,
                        (int)RemoteplayUI.RegistryDef.MODE.REGEDIT_VALUE_OPTIONAL);
                    break;
                case SettingValue._LIMITEDDATA_:
                    RemotePlayCtlMethods.unmanagedPtr(
                        (int)MODULE_ID.MODULE_ID_HOME,
                        (int)RemoteplayUI.RegistryDef.MODE.REGKEY_PATH_OFF_CONNECT_SUPPORT_FIRST_MENU,
                        (int)RemoteplayUI.RegistryDef.MODE.REGEDIT_VALUE_NORMAL);
                    break;
                default:
                    break;
            }

            // DialogResult is set before Close, so the caller of ShowDialog receives OK.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            // Nothing is written to setting_value, so the stored choice stays as it was.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(DataCollection));
            this.cancelButton    = new System.Windows.Forms.Button();
            this.okButton        = new System.Windows.Forms.Button();
            this.elementHost     = new System.Windows.Forms.Integration.ElementHost();
            this.dataCollectionWpf     = new DataCollectionWPF();
            this.panel           = new System.Windows.Forms.Panel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // cancelButton
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.ForeColor = System.Drawing.Color.Black;
            this.cancelButton.Location  = new System.Drawing.Point(299, 305);
            this.cancelButton.MinimumSize = new System.Drawing.Size(100, 0);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(106, 57);
            this.cancelButton.TabIndex = 61;
            this.cancelButton.Text = "Carcel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // okButton
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.ForeColor = System.Drawing.Color.Black;
            this.okButton.Location = new System.Drawing.Point(187, 305);
            this.okButton.MinimumSize = new System.Drawing.Size(100, 0);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(106, 57);
            this.okButton.TabIndex = 55;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // elementHost
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Name   = "elementHost";
            this.elementHost.Size   = new System.Drawing.Size(540, 254);
            this.elementHost.TabIndex = 64;
            this.elementHost.Text   = "elementHost";
            this.elementHost.Child  = this.dataCollectionWpf;
            // panel
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel.Controls.Add(this.elementHost);
            this.panel.Location = new System.Drawing.Point(12, 12);
            this.panel.Name     = "panel";
            this.panel.Size     = new System.Drawing.Size(530, 280);
            this.panel.TabIndex = 2;
            // DataCollection (Form)
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode  = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize     = new System.Drawing.Size(565, 374);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon       = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name        = "DataCollection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text        = "DataCollection";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    // ─────────────────────────────────────────────────────────────────────────
    // DataCollectionWPF.cs
    // Code-behind of the DataCollectionWPF.xaml UserControl
    // ─────────────────────────────────────────────────────────────────────────
    public partial class DataCollectionWPF : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised synchronously by OnRadioChecked each time a radio button becomes checked.
        /// </summary>
        public event DataCollectionWpfEventHandler DataCollectionWpfEvent;

        public DataCollectionWPF()
        {
            InitializeComponent();

            DataCollectionTitle.Text = RpUIres.DATA_COLLECTION_TITLE;

            FullData.Content         = RpUIres.DC_REGISTFULL_RADIO_BUTTON;
            FullDataDetail.Text      = RpUIres.DC_REGISTFULL_RADIO_EXP;

            LimitedData.Content      = RpUIres.DC_REGISTLIMITED_RADIO_BUTTON;
            LimitedDetail.Text       = RpUIres.DC_REGISTLIMITED_RADIO_EXP;

            Description.Text         = RpUIres.DATA_COLLECTION_UC_DESCRIPTION;

            BrowseBlock1.Text        = RpUIres.DATA_COLLECTION_UC_HYPERLINK1;

            LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
        }

        /// <summary>
        /// Any value other than the two constants clears both radio buttons.
        /// </summary>
        public void SetRadioButtonValue(int value)
        {
            switch (value)
            {
                case SettingValue._LIMITEDDATA_:
                    LimitedData.IsChecked = true;
                    break;
                case SettingValue._FULLDATA_:
                    FullData.IsChecked = true;
                    break;
                default:
                    LimitedData.IsChecked = false;
                    FullData.IsChecked = false;
                    break;
            }
            return;
        }

        private void OnRadioChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            DataCollectionWpfEventArgs args = new DataCollectionWpfEventArgs();

            args.result = DATA_COLLECTION_WPF_EVENT.EVENT_RADIO_BUTTON_CHECKED;
            // The sender is identified by its Name. Any radio button not named FullData reports
            // the limited value.
            if (((System.Windows.Controls.RadioButton)sender).Name == "FullData")
                args.checked_index = SettingValue._FULLDATA_;
            else
                args.checked_index = SettingValue._LIMITEDDATA_;

            this.DataCollectionWpfEvent(this, args);
            return;
        }

        /// <summary>
        /// Handles a hyperlink navigation request by opening DataCollectDetail modally and
        /// disposing it once closed. The navigation target itself is not opened.
        /// </summary>
        private void OnshowDialog(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            var dc_detail = new DataCollectDetail();
            dc_detail.ShowDialog();
            dc_detail.Dispose();
        }

        /// <summary>
        /// Total content height in device-independent units: the panel's rendered height plus the
        /// vertical margins of both RootPanel and RootView.
        /// </summary>
        public double getViewHeight()
        {
            return RootPanel.ActualHeight
                 + RootPanel.Margin.Bottom + RootPanel.Margin.Top
                 + RootView.Margin.Bottom + RootView.Margin.Top;
        }
    }

    /// <summary>
    /// Payload of DataCollectionWpfEvent. result names the kind of event, and checked_index is
    /// filled only for radio-checked events.
    /// </summary>
    public class DataCollectionWpfEventArgs : EventArgs
    {
        public DATA_COLLECTION_WPF_EVENT result;
        public int increase_size;
        public int checked_index;
    }
}
