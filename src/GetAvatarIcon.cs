using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Media.Imaging;

namespace RemoteplayUI
{
    public class GetAvatarIcon
    {
        WebClient myWebClient;
        /// <summary>
        /// Set only after a download decodes into a Bitmap; a failed download leaves the previous
        /// value in place.
        /// </summary>
        public Bitmap AvatarIcon // 다운로드 성공시 글로벌 접근자로 아바타 아이콘이 셋팅됨
        {
            get; set;
        }

        public GetAvatarIcon()
        {

        }

        // -1 실패, 0성공
        public int DownloadAvatar(string url)
        {
            // Checking connectivity first avoids a blocking network call when the machine is
            // offline.
            if (!NetworkConnectivityChecker.IsConnectedInternet())
            {
                return -1;
            }

            return DownloadImage(url);
        }

        // -1 실패, 0성공
        int DownloadImage(string myUrl)
        {
            Uri url = new Uri(myUrl);

            myWebClient = new WebClient();
            if (myWebClient == null) return -1;


            try
            {         
                myWebClient = new WebClient();

                // Download image into memory as array of bytes and it's pretty fast.

                // 아마도 원할하지 않는 네트워크 인 경우 이 부분에서 wait 되게 된다.
                byte[] bytes = myWebClient.DownloadData(url);

                // This stream is read by the BitmapImage below; the Bitmap reads a stream of its
                // own, which it keeps for as long as it lives.
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    // Then, convert the DB24 byte array to an Image
                    // 중요 코드 payload: byte array to BitmapImage
                    // We can convert to ICON directly but both WinForm PictureBox and WPF Image can deal with BitmapImage.
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    // OnLoad decodes the whole image during EndInit, so the BitmapImage no longer
                    // needs the stream afterwards.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = ms;
                    image.EndInit();
                    // Freezing makes the image read-only and lets other threads use it.
                    image.Freeze();

                    // WinForm PictureBox 때문에 비트맵으로 변환하여 셋팅한다.
                    this.AvatarIcon = new Bitmap(new MemoryStream(bytes));
                    return 0;                
                
                }
            }
            catch (WebException ex)
            {
                var status = ex.Status;
            }
            catch (Exception ex)
            {
                return -1;
            }


            // Reached when a WebException is caught, because that handler does not return.
            return -1;
       }
    }
}
