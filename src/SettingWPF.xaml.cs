/*
 * Shows the signed-in account, read from the shared AccountInfo instance, and turns the sign-out
 * button into an event for the dialog. Init empties the fields and disables the button;
 * UpdateAccountInfo and UpdateIcon refill them, and ClearAccountInfo empties them again.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace RemoteplayUI
{
    /// <summary>
    /// The general tab of the settings dialog: the signed-in account and the sign-out button.
    /// </summary>
    public partial class SettingWPF : UserControl
    {
        public event SettingWpfEventHandler SettingWpfEvent;

        public SettingWPF()
        {
            InitializeComponent();
            LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
            DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();
        }

        /// <summary>
        /// Sign-out stays disabled until the dialog has checked the sign-in state.
        /// </summary>
        public void Init()
        {
            // Clearing first keeps a previous account's name and avatar from showing before the
            // next update.
            ClearAccountInfo();
            BrowseBlockSignOut.Content = RpUIres.SettingSignOut;
            BrowseBlockSignOut.IsEnabled = false;
        }

        public void UpdateAccountInfo()
        {
            TextBlockOnlineId.Text = AccountInfo.GetInstance.OnlineId;
            RunFirstName.Text = AccountInfo.GetInstance.UserFirstName;
            RunLastName.Text = AccountInfo.GetInstance.UserLastName;
        }

        /// <summary>
        /// Shows the avatar, decoded at the icon's size in device pixels.
        /// </summary>
        public void UpdateIcon(float scale)
        {
            System.Drawing.Bitmap avatarIcon = AccountInfo.GetInstance.AvatarIcon;
            // With no avatar, the image is emptied instead of decoded.
            if (avatarIcon == null)
            {
                ImageAvatar.Source = null;
                return;
            }
            // BitmapImage cannot take a System.Drawing.Bitmap, so the avatar is encoded as PNG
            // into memory and decoded from there.
            MemoryStream imageStream = new MemoryStream();
            avatarIcon.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
            // Save leaves the stream at its end; without rewinding, the decoder would read no
            // data.
            imageStream.Position = 0;
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad decodes everything at EndInit, which lets the stream be disposed right after;
            // with lazy loading the dispose would leave nothing to read.
            image.CacheOption = BitmapCacheOption.OnLoad;
            // The width in device-independent pixels times the display scale, truncated: a 64-unit
            // icon at scale 1.5 decodes 96 pixels wide, with the height following the aspect
            // ratio.
            image.DecodePixelWidth = (int)(ImageAvatar.Width * scale);
            image.StreamSource = imageStream;
            image.EndInit();
            imageStream.Dispose();
            ImageAvatar.Source = image;
        }

        public void ClearAccountInfo()
        {
            TextBlockOnlineId.Text = "";
            RunFirstName.Text = "";
            RunLastName.Text = "";
            ImageAvatar.Source = null;
        }

        private void BrowseBlockSignOut_Click(object sender, RoutedEventArgs e)
        {
            SettingWpfEventArgs event_param = new SettingWpfEventArgs();
            event_param.result = SETTING_WPF_EVENT.EVENT_SIGNOUT;
            SettingWpfEvent(sender, event_param);
        }
    }
}
