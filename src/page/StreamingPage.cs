/*
 * A WinForms UserControl hosted by Form2, which forwards window messages to LocalWndProc. The
 * WParam of a COMMON_STREAMING_CALL_BACK message selects the action. A normal end raises
 * StreamingEvent. An abnormal disconnect calls the native library, shows a modal ErrorDialog that
 * can open a locale-specific FAQ page, and then raises StreamingEvent. Drop-rate and low-quality
 * messages update local fields. SetScreenForm must be called before an error message arrives,
 * because the error path reads ownerForm.
 */
using RemoteplayUI.page;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

namespace RemoteplayUI.page
{
    public class StreamingEventArgs : EventArgs
    {
        public STREAMING_RESULT       result;
    }

    /// <summary>
    /// Streaming ウィンドウ　サポート
    /// </summary>
    public class  Streaming : System.Windows.Forms.UserControl
    {
        public event StreamingEventHandler StreamingEvent;
        /// <summary>
        /// Starts as full quality with a zero drop rate; overwritten by SetScreenSetting or by
        /// callback messages in LocalWndProc.
        /// </summary>
        private bool isLowQualityStreaming = false;
        private double retDropRate = 0.0;
        /// <summary>
        /// Set by SetScreenForm; it owns the error dialog and is checked for
        /// IsClosingStreamingWindow, so a null value would throw on the error path.
        /// </summary>
        private Form2 ownerForm;

        public Streaming() {
            InitializeComponent();
        }

        public void SetScreenSetting(bool isLowQuality, double dropRate)
        {
            isLowQualityStreaming = isLowQuality;
            retDropRate = dropRate;
        }

        public void SetScreenForm(Form2 form)
        {
            ownerForm = form;
        }


        /// <summary>
        /// Makes the same native call as the REQUEST_REAUTHENTICATE callback case.
        /// </summary>
        void errButton_Click(object sender, EventArgs e)
        {
            RemotePlayCtlMethods.unmanagedPtr(21,
             61, 0);
        }
        

        /// <summary>
        /// Does nothing while the owner window is closing. Otherwise it blocks on the modal dialog
        /// and acts only when the user picks the suggest result.
        /// </summary>
        void StreamingErrorEvent() {
            if (ownerForm.IsClosingStreamingWindow == false) {
                ErrorDialog errorDialog = new ErrorDialog();
                errorDialog.ShowDialog(ownerForm);

                if (errorDialog.ErrorDialogResult == ERROR_DIALOG_RESULT.RESULT_SUGGEST)
                {
                    try
                    {
                        CultureInfo ci = CultureInfo.CurrentUICulture;

                        Dictionary<string, string> langToUrl = new Dictionary<string, string>()
                        {
                            {"ja-JP",  "https://support.example/jp/faq"},

                            {"ja",     "https://support.example/jp/faq"},
                            {"en-US",  "https://support.example/us/faq"},
                            {"en-AU",  "https://support.example/au/faq"},
                            {"en-CA",  "https://support.example/us/faq"},
                            {"en-GB",  "https://support.example/gb/faq"},
                            {"en-NZ",  "https://support.example/au/faq"},
                            {"en",     "https://support.example/gb/faq"},

                            {"en-HK",  "https://support.example/hk/faq"},
                            {"hk",     "https://support.example/hk/faq"},
                            {"en-SG",  "https://support.example/sg/faq"},
                            {"sg",     "https://support.example/sg/faq"},
                            {"en-IN",  "https://support.example/in/faq"},
                            {"in",     "https://support.example/in/faq"},
                            {"bg",     "https://support.example/bg/faq"},
                            {"fi",     "https://support.example/fi/faq"},

                            {"no",     "https://support.example/no/faq"},
                            {"sv",     "https://support.example/se/faq"},
                            {"tr",     "https://support.example/tr/faq"},
                            {"ru",     "https://support.example/ru/faq"},

                            {"ar",     "https://support.example/ar/faq"},

                            {"es-MX",  "https://support.example/la/faq"},
                            {"es-CO",  "https://support.example/la/faq"},
                            {"es-CL",  "https://support.example/la/faq"},
                            {"es-AR",  "https://support.example/la/faq"},
                            {"es-121", "https://support.example/la/faq"},
                            {"es-419", "https://support.example/la/faq"},

                            {"es-XL",  "https://support.example/latam/faq"},
                            {"pt-BR",  "https://support.example/br/faq"}
                        };

                        //表示中の言語がない場合は、デフォルト文言へのURL
                        string defaultUrl = "https://support.example/faq";

                        // 言語から FAQページのURLを取得してブラウザを呼び出し
                        string targetUrl = "";

                        // The full culture name is tried first and the two-letter language code
                        // second. For example, "en-AU" matches directly, "en-IE" falls back to
                        // "en", and "fr-FR" matches neither, so it uses the default page.
                        if (langToUrl.ContainsKey(ci.Name))
                        {
                            langToUrl.TryGetValue(ci.Name, out targetUrl);
                        }
                        else if (langToUrl.ContainsKey(ci.TwoLetterISOLanguageName))
                        {
                            langToUrl.TryGetValue(ci.TwoLetterISOLanguageName, out targetUrl);
                        }
                        // With no match targetUrl stays empty, so the default page is used.
                        if (targetUrl.Length <= 0) {
                            targetUrl = defaultUrl;
                        }
                        // Opens the chosen page through the shell; any exception from the lookup
                        // or from this call is caught and ignored below.
                        System.Diagnostics.Process.Start(targetUrl);
                    }
                    catch (Exception e)
                    {
                        //起動時点で 言語情報のCultureInfo取得 が出来てるなら、このエラー出るはずないのでなにもしない。
                    }
                }
                // The dialog is disposed only after its result has been read, and only in the
                // branch that created it.
                errorDialog.Dispose();
            }
        }

        /// <summary>
        /// WndProc　ローカル版　StreamingForm内で使用し、自身がStreamingPageであることの区別を行う。
        /// そのため、Invokeも使わないので、ThreadSafe未確認は要注意
        /// </summary>
        public void LocalWndProc(ref Message m) {
            // Only COMMON_STREAMING_CALL_BACK is handled; every other message falls through with
            // no action and is not passed to any base handler.
            switch (m.Msg)
            {
                case Form2.COMMON_STREAMING_CALL_BACK:
                    // WParam is narrowed to int and then cast to uint so it can be compared
                    // against the enum-valued case labels.
                    int param = (int)m.WParam;
                    switch ((uint)param)
                    { //コールバックされてきたので、コールバック処理
                        case (uint)STREAMING_RESULT.END_SUCCESSFULLY://正常切断
                            StreamingEventArgs event_param = new StreamingEventArgs();
                            event_param.result = STREAMING_RESULT.END_SUCCESSFULLY;
                            // Invoked without a null check, so the host must subscribe to
                            // StreamingEvent before streaming callbacks arrive.
                            StreamingEvent.Invoke(this, event_param);
                            break;
                        case (uint)STREAMING_RESULT.ERR_DISCONNECTED://異常切断
                            // Order matters: the native call runs first, then the modal dialog
                            // blocks, and the host is notified of the disconnect only after the
                            // user closes the dialog.
                            RemotePlayCtlMethods.unmanagedPtr(21,
                                37, 0);
                            StreamingErrorEvent();

                            StreamingEventArgs event_param_err = new StreamingEventArgs();
                            event_param_err.result = STREAMING_RESULT.ERR_DISCONNECTED;
                            StreamingEvent.Invoke(this, event_param_err);

                            break;
                        case (uint)COMMON_API.COMMON_SET_DROP_RATE:
                            // Buffer sized for a double. The native call writes the drop rate into
                            // it, the value is copied out, the buffer is freed, and streaming is
                            // marked as low quality.
                            IntPtr intptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(double)));
                            RemotePlayCtlMethods.unmanagedPtr(21,
                                10, intptr);
                            retDropRate = Marshal.PtrToStructure<double>(intptr);
                            Marshal.FreeCoTaskMem(intptr);
                            isLowQualityStreaming = true;

                            break;
                        case (uint)COMMON_API.COMMON_LOW_QUALITY://低画質切替が入った場合

                            isLowQualityStreaming = true;

                            break;
                        case (int)STREAMING_RESULT.REQUEST_REAUTHENTICATE:
                            RemotePlayCtlMethods.unmanagedPtr(21,
                                61, 0);
                            break;
                    }

                    break;

            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed child resources are released only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.errButton = new System.Windows.Forms.Button();
            this.errLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //  
            // errButton  
            //  
            this.errButton.ForeColor = System.Drawing.Color.Black;
            this.errButton.Location = new System.Drawing.Point(249, 250);
            this.errButton.Name = "errButton";
            this.errButton.Size = new System.Drawing.Size(251, 69);
            this.errButton.TabIndex = 0;
            this.errButton.Text = "errButton";
            this.errButton.UseVisualStyleBackColor = true;
            this.errButton.Click += new System.EventHandler(this.errButton_Click);
            // 
            // errLabel
            // 
            this.errLabel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.errLabel.Location = new System.Drawing.Point(0, 252);
            this.errLabel.Name = "errLabel";
            this.errLabel.Size = new System.Drawing.Size(253, 84);
            this.errLabel.TabIndex = 60;
            // 
            // Streaming
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.errButton);
            this.Controls.Add(this.errLabel);
            this.Name = "StreamingPage";
            this.Size = new System.Drawing.Size(253, 334);

            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// The button and label are created and positioned in InitializeComponent; clicking the
        /// button triggers the native call in errButton_Click.
        /// </summary>
        private Button errButton;
        private Label errLabel;
    }
}
