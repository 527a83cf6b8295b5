using System.Drawing;

namespace RemoteplayUI
{
    /// <summary>
    /// The signed-in user as the screens show it: one shared instance, filled by the sign-in page
    /// from OAuth2Base and GetAvatarIcon, and emptied at sign-out.
    /// </summary>
    public class AccountInfo
    {
        public static AccountInfo GetInstance { get; } = new AccountInfo();

        private AccountInfo()
        {
        }

        public string OnlineId { get; set; }

        public string UserFirstName { get; set; }

        public string UserLastName { get; set; }

        public bool PlusMember { get; set; }

        public Bitmap AvatarIcon { get; set; }

        public void ClearInfo()
        {
            OnlineId = null;
            UserFirstName = null;
            UserLastName = null;
            PlusMember = false;
            AvatarIcon = null;
        }
    }
}
