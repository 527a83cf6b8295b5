/*
 * Hosts the WPF platform privacy view and turns its events into a completion result for the owner.
 * FINISH reports completion at once. MODIFY opens the data collection dialog in decision mode and
 * reports completion only when that dialog closes with OK; otherwise no event is raised and the
 * page stays open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Drawing;

namespace RemoteplayUI.page
{
	public class PlatformPrivacy : System.Windows.Forms.UserControl
	{
		public event PlatformPrivacyEventHandler PlatformPrivacyEvent;

		private SettingValue setting_value;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Integration.ElementHost elementHost1;
		private PlatformPrivacyWPF wpfPlatformPrivacy1;

		public PlatformPrivacy()
		{
			InitializeComponent();
			
			LocaleChecker.AdjustFontForUserControl(this);

			// In right-to-left locales the host is pinned to the top-left origin.
			if (LocaleChecker.IsRtl())
			{
				this.elementHost1.Location = new System.Drawing.Point(0, 0);
			}

			// 拡大(100%)アップキャスト係数
			Graphics g = CreateGraphics();
			// DPI scale factor; for example, 120 dpi gives 1.25.
			float f = g.DpiX / 96.0f;
			g.Dispose();

			Font m_menufont = SystemInformation.MenuFont;
			Font font = new Font(m_menufont.Name, 12F * f, m_menufont.Style, GraphicsUnit.Pixel);
			font.Dispose();

			this.setting_value = new SettingValue();
			this.wpfPlatformPrivacy1.PlatformPrivacyWpfEvent += OnPlatformPrivacyWpfEvent;
		}
		private void OnPlatformPrivacyWpfEvent(System.Object sender, PlatformPrivacyWpfEventArgs e)
		{
			if (PLATFORM_PRIVACY_WPF_EVENT.PLATFORM_PRIVACY_WPF_EVENT_FINISH == e.result)
			{
				SettingValue settingValue = new SettingValue();
				settingValue.DataCollectionValue = (int)DataCollectionResult.DATA_COLLECTION_RESULT_DECISION_SELECT;	// OK を選択
				PlatformPrivacyEventArgs returnEvent = new PlatformPrivacyEventArgs();
				returnEvent.result = PLATFORM_PRIVACY_RESULT.PLATFORM_PRIVACY_RESULT_PROCESSING_COMPLETED;
				// The WPF control that sent the event is passed on as the sender, not this page.
				PlatformPrivacyEvent(sender, returnEvent);
			}
			else if (PLATFORM_PRIVACY_WPF_EVENT.PLATFORM_PRIVACY_WPF_EVENT_MODIFY == e.result)
			{
				DataCollection dataCollection = new DataCollection();
				dataCollection.SetDecisionMode(DATA_COLLECTION_MODE.DECISION);
				dataCollection.ShowDialog(this);
				// Closing the dialog any other way raises nothing, so the user stays on this page.
				if (DialogResult.OK == dataCollection.DialogResult)
				{
					PlatformPrivacyEventArgs returnEvent = new PlatformPrivacyEventArgs();
					returnEvent.result = PLATFORM_PRIVACY_RESULT.PLATFORM_PRIVACY_RESULT_PROCESSING_COMPLETED;
					PlatformPrivacyEvent(sender, returnEvent);

				}
				// The dialog is disposed whether or not OK was chosen.
				dataCollection.Dispose();
			}
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.wpfPlatformPrivacy1 = new RemoteplayUI.page.PlatformPrivacyWPF();
			this.SuspendLayout();
			// 
			// elementHost1
			// 
			this.elementHost1.Location = new System.Drawing.Point(0, 0);
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Size = new System.Drawing.Size(210, 211);
			this.elementHost1.TabIndex = 3;
			this.elementHost1.Text = "elementHost1";
			this.elementHost1.Child = this.wpfPlatformPrivacy1;
			// 
			// PlatformPrivacy
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.elementHost1);
			this.Name = "PlatformPrivacy";
			this.Size = new System.Drawing.Size(210, 211);
			this.ResumeLayout(false);

		}
		#endregion
	}

	public class PlatformPrivacyEventArgs: EventArgs
	{
		public PLATFORM_PRIVACY_RESULT result;
	}
}
