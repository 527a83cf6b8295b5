using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace RemoteplayUI
{
    /// <summary>
    /// The sign-in client. It exchanges an authorization code for a token at the sign-in service
    /// of NpInfo, checks the token, and reads the account, the profile base address and the
    /// personal data with it. The token and what was read with it are static: every screen makes
    /// its own instance and expects the one signed-in account, until sign-out clears it.
    /// Requests are form-encoded, answers JSON; an answer with an error status is a refusal
    /// (RESULT_OTHER_ERROR), no answer at all a network error.
    /// </summary>
    public class OAuth2Base
    {
        private static string m_AccessToken = "";
        private static string m_RefreshToken = "";
        private static string m_AccountId = "";
        private static string m_OnlineId = "";
        private static string m_UserRegion = "";
        private static string m_CommunityDomain = "";
        private static int m_Age;
        private static bool m_SubAccount;
        private static string m_UserProfileBaseUrl = "";
        private static string m_UserFirstName = "";
        private static string m_UserLastName = "";
        private static bool m_PlusMember;
        private static string m_AvatarUrl = "";

        private NpInfo npInfo = new NpInfo();

        public string AccessToken { get { return m_AccessToken; } set { m_AccessToken = value; } }
        public string RefreshToken { get { return m_RefreshToken; } set { m_RefreshToken = value; } }
        public string AccountId { get { return m_AccountId; } set { m_AccountId = value; } }
        public string OnlineId { get { return m_OnlineId; } set { m_OnlineId = value; } }
        public string UserRegion { get { return m_UserRegion; } set { m_UserRegion = value; } }
        public string UserProfileBaseUrl { get { return m_UserProfileBaseUrl; } set { m_UserProfileBaseUrl = value; } }
        public string CommunityDomain { get { return m_CommunityDomain; } }
        public int Age { get { return m_Age; } }
        public bool SubAccount { get { return m_SubAccount; } }
        public string UserFirstName { get { return m_UserFirstName; } }
        public string UserLastName { get { return m_UserLastName; } }
        public bool PlusMember { get { return m_PlusMember; } }
        public string AvatarUrl { get { return m_AvatarUrl; } }

        /// <summary>
        /// grantType 1: authCode is the authorization code from the sign-in page (the only kind
        /// the callers exchange). On success the token is kept and also handed back.
        /// </summary>
        public OAUTH_GET_RESULT GetAccessToken(int grantType, string authCode, string clientId, string clientSecret, out string accessToken)
        {
            OAUTH_GET_RESULT result = Request(npInfo.AuthApiUri, Basic(clientId, clientSecret),
                "grant_type=authorization_code&code=" + Uri.EscapeDataString(authCode), answer =>
            {
                AccessToken = (string)answer["access_token"];
                RefreshToken = (string)answer["refresh_token"];
            });
            accessToken = result == OAUTH_GET_RESULT.RESULT_OK ? AccessToken : "";
            return result;
        }

        /// <summary>True while the service still knows the kept token for this client.</summary>
        public bool ValidateToken(string clientId, string clientSecret)
        {
            return AccessToken.Length > 0 && Request(npInfo.GetBaseUrl + Uri.EscapeDataString(AccessToken),
                Basic(clientId, clientSecret), null, answer => { }) == OAUTH_GET_RESULT.RESULT_OK;
        }

        public OAUTH_GET_RESULT GetAccountInfo(string accessToken)
        {
            return Request(npInfo.AccountInfoUrl, "Bearer " + accessToken, null, answer =>
            {
                AccountId = (string)answer["accountId"];
                OnlineId = (string)answer["onlineId"];
                UserRegion = (string)answer["region"];
                m_CommunityDomain = (string)answer["communityDomain"];
                m_Age = Convert.ToInt32(answer["age"]);
                m_SubAccount = Convert.ToBoolean(answer["subAccount"]);
            });
        }

        public OAUTH_GET_RESULT GetUserProfileBaseUrl(string accessToken)
        {
            return Request(npInfo.UseraccountUri, "Bearer " + accessToken, null, answer =>
            {
                UserProfileBaseUrl = (string)answer["url"];
            });
        }

        /// <summary>Reads from the profile base address that GetUserProfileBaseUrl kept.</summary>
        public OAUTH_GET_RESULT GetUserProfilePersonalData(string accessToken)
        {
            return Request(UserProfileBaseUrl + "/v1/users/me/profile", "Bearer " + accessToken, null, answer =>
            {
                m_UserFirstName = (string)answer["firstName"];
                m_UserLastName = (string)answer["lastName"];
                m_PlusMember = Convert.ToBoolean(answer["plusMember"]);
                m_AvatarUrl = (string)answer["avatarUrl"];
            });
        }

        /// <summary>Forgets the token and everything read with it (sign-out).</summary>
        public void ClearSettingCache()
        {
            m_AccessToken = m_RefreshToken = m_AccountId = m_OnlineId = m_UserRegion = m_CommunityDomain = "";
            m_UserProfileBaseUrl = m_UserFirstName = m_UserLastName = m_AvatarUrl = "";
            m_Age = 0;
            m_SubAccount = m_PlusMember = false;
        }

        private static string Basic(string clientId, string clientSecret)
        {
            return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + clientSecret));
        }

        /// <summary>
        /// GET, or POST of the form when there is one; read takes the fields it needs from the
        /// JSON answer, and a missing field counts as a refusal.
        /// </summary>
        private static OAUTH_GET_RESULT Request(string url, string authorization, string form, Action<Dictionary<string, object>> read)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Headers[HttpRequestHeader.Authorization] = authorization;
                if (form != null)
                {
                    byte[] body = Encoding.UTF8.GetBytes(form);
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    read(new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(reader.ReadToEnd()));
                }
                return OAUTH_GET_RESULT.RESULT_OK;
            }
            catch (WebException e)
            {
                if (e.Response == null)
                {
                    return OAUTH_GET_RESULT.OAUTH_GET_NETWORK_ERROR;
                }
                e.Response.Close();
                return OAUTH_GET_RESULT.RESULT_OTHER_ERROR;
            }
            catch (Exception)
            {
                return OAUTH_GET_RESULT.RESULT_OTHER_ERROR;
            }
        }
    }
}
