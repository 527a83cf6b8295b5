/*
 * Resolves the sign-in and account endpoints the UI uses, plus the client id and secret, from
 * values the native engine supplies. Initialise reads the configuration, picks one of three fixed
 * endpoint groups by the environment token, and can then rewrite every endpoint onto a local
 * sign-in service named by an environment variable. The results go into static fields, which the
 * read-only properties return unchanged. Because the fields are static, they hold null until
 * Initialise has run, and every instance sees the values from the most recent Initialise call.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace RemoteplayUI
{
    /// <summary>
    /// Holds the endpoints for the test, preprod and live psnapi environments and the client id and secret read from the configuration.
    /// </summary>
    public class NpInfo
    {
        /// <summary>
        /// Used only by Npenv, which returns it as a fixed value.
        /// </summary>
        private const int NPENV_TYPE_TEST = 0;

        // https://auth.api.sp-int.sonyentertainmentnetwork.com/2.0/oauth/token
        private const string NP_AUTH_URI_TEST = @"https://auth.api.sp-int.sonyentertainmentnetwork.com/2.0/oauth/token";        
        // https://ca.sp-int.account.sony.com/api/v1/oauth/authorize?
        private const string NP_AUTHORIZATION_URI_TEST = @"https://ca.sp-int.account.sony.com/api/v1/oauth/authorize?";
        // https://ca.sp-int.account.sony.com/api/v1/signout?
        private const string NP_LOGOUT_URI_TEST = @"https://ca.sp-int.account.sony.com/api/v1/signout?";        
        // https://auth.api.sp-int.sonyentertainmentnetwork.com/2.0/oauth/token/
        private const string NP_DEACTIVATE_URI_TEST = @"https://auth.api.sp-int.sonyentertainmentnetwork.com/2.0/oauth/token/";
        // https://asm.sp-int.community.playstation.net/asm/v1/apps/me/baseUrls/userProfile
        private const string NP_USERACCOUNT_URI_TEST = @"https://asm.sp-int.community.playstation.net/asm/v1/apps/me/baseUrls/userProfile";
        // https://auth.api.sp-int.sonyentertainmentnetwork.com/2.0/oauth/cancel
        private const string NP_CANCEL_URI_TEST = @"https://auth.api.sp-int.sonyentertainmentnetwork.com/2.0/oauth/cancel";                        
        // https://vl.api.sp-int.km.playstation.net/vl/api/v1/s2s/users/me/info
        private const string NP_ACCOUNT_INFO_TEST = @"https://vl.api.sp-int.km.playstation.net/vl/api/v1/s2s/users/me/info";
        
        // https://auth.api.sonyentertainmentnetwork.com/2.0/oauth/token
        private const string NP_AUTH_URI_LIVE = @"https://auth.api.sonyentertainmentnetwork.com/2.0/oauth/token";
        // https://ca.account.sony.com/api/v1/oauth/authorize?
        private const string NP_AUTHORIZATION_URI_LIVE = @"https://ca.account.sony.com/api/v1/oauth/authorize?";
        // https://ca.account.sony.com/api/v1/signout?
        private const string NP_LOGOUT_URI_LIVE = @"https://ca.account.sony.com/api/v1/signout?";
        // https://auth.api.sonyentertainmentnetwork.com/2.0/oauth/token/
        private const string NP_DEACTIVATE_URI_LIVE = @"https://auth.api.sonyentertainmentnetwork.com/2.0/oauth/token/";
        // https://asm.np.community.playstation.net/asm/v1/apps/me/baseUrls/userProfile
        private const string NP_USERACCOUNT_URI_LIVE = @"https://asm.np.community.playstation.net/asm/v1/apps/me/baseUrls/userProfile";
        // https://auth.api.sonyentertainmentnetwork.com/2.0/oauth/cancel
        private const string NP_CANCEL_URI_LIVE = @"https://auth.api.sonyentertainmentnetwork.com/2.0/oauth/cancel";
        // https://vl.api.np.km.playstation.net/vl/api/v1/s2s/users/me/info
        private const string NP_ACCOUNT_INFO_LIVE = @"https://vl.api.np.km.playstation.net/vl/api/v1/s2s/users/me/info";

        // https://auth.api.e1-np.sonyentertainmentnetwork.com/2.0/oauth/token
        private const string NP_AUTH_URI_PREPROD = @"https://auth.api.e1-np.sonyentertainmentnetwork.com/2.0/oauth/token";
        // https://ca.e1-np.account.sony.com/api/v1/oauth/authorize?
        private const string NP_AUTHORIZATION_URI_PREPROD = @"https://ca.e1-np.account.sony.com/api/v1/oauth/authorize?";
        // https://ca.e1-np.account.sony.com/api/v1/signout?
        private const string NP_LOGOUT_URI_PREPROD = @"https://ca.e1-np.account.sony.com/api/v1/signout?";
        // https://auth.api.e1-np.sonyentertainmentnetwork.com/2.0/oauth/token/
        private const string NP_DEACTIVATE_URI_PREPROD = @"https://auth.api.e1-np.sonyentertainmentnetwork.com/2.0/oauth/token/";
        // https://asm.e1-np.community.playstation.net/asm/v1/apps/me/baseUrls/userProfile
        private const string NP_USERACCOUNT_URI_PREPROD = @"https://asm.e1-np.community.playstation.net/asm/v1/apps/me/baseUrls/userProfile";
        // https://auth.api.e1-np.sonyentertainmentnetwork.com/2.0/oauth/cancel
        private const string NP_CANCEL_URI_PREPROD = @"https://auth.api.e1-np.sonyentertainmentnetwork.com/2.0/oauth/cancel";
        // https://vl.api.e1-np.km.playstation.net/vl/api/v1/s2s/users/me/info
        private const string NP_ACCOUNT_INFO_PREPROD = @"https://vl.api.e1-np.km.playstation.net/vl/api/v1/s2s/users/me/info";

        /// <summary>
        /// Static, so the credentials are shared by every NpInfo instance and are replaced whenever
        /// any instance calls Initialise.
        /// </summary>
        private static string NP_CLIENT_ID;
        private static string NP_CLIENT_SECRET;

        /// <summary>
        /// The active endpoint set, filled by Initialise from one of the three constant groups
        /// above and possibly rewritten for a local sign-in service. Each property below returns
        /// one of these fields.
        /// </summary>
        private static string NPAUTH_API;
        private static string NPAUTHORIZATION_API;
        private static string NPLOGOUT_API;
        private static string NP_USERACCOUNT_API;
        private static string GET_BASEURL;
        private static string NP_ACCOUNT_CANCEL_API;
        private static string NP_ACCOUNT_INFO_API;

        /// <summary>
        /// Environment tokens compared against the engine's npenv value. Any other value, including
        /// an empty one, selects the live group.
        /// </summary>
        private const string SS5_NPENV_TEST = "sp-int";
        private const string SS5_NPENV_PREPROD = "e1-np";

        public NpInfo()
        {

        }

        /// <summary>
        /// Fills all nine static fields in a fixed order: environment group first, then the
        /// optional local rewrite, then the credentials. Call it before reading any property, or
        /// the properties return null.
        /// </summary>
        public void Initialise()
        {
            // The body ends in an unconditional break, so it runs exactly once per call.
            while (true)
            {
                // The engine fills the client id, the client secret and the environment.
                CONFIG config = new CONFIG();
                int configReadAllResult = RemotePlayCtlMethods.getnpconfPtr(config.npClientId, config.npClientSecret, config.npenv);

                // Exact, case-sensitive string match. For example, "SP-INT" falls through to the
                // live group.
                if (config.npenv.ToString() == SS5_NPENV_TEST)
                {
                    NPAUTH_API = NP_AUTH_URI_TEST;
                    NPAUTHORIZATION_API = NP_AUTHORIZATION_URI_TEST;
                    NPLOGOUT_API = NP_LOGOUT_URI_TEST;
                    NP_USERACCOUNT_API = NP_USERACCOUNT_URI_TEST;
                    GET_BASEURL = NP_DEACTIVATE_URI_TEST;
                    NP_ACCOUNT_CANCEL_API = NP_CANCEL_URI_TEST;
                    NP_ACCOUNT_INFO_API = NP_ACCOUNT_INFO_TEST;
                }
                else if (config.npenv.ToString() == SS5_NPENV_PREPROD)
                {
                    // Preprod mirrors the test branch field for field, so the same seven fields
                    // are set in every branch and none keeps a value from a previous call.
                    NPAUTH_API = NP_AUTH_URI_PREPROD;
                    NPAUTHORIZATION_API = NP_AUTHORIZATION_URI_PREPROD;
                    NPLOGOUT_API = NP_LOGOUT_URI_PREPROD;
                    NP_USERACCOUNT_API = NP_USERACCOUNT_URI_PREPROD;
                    GET_BASEURL = NP_DEACTIVATE_URI_PREPROD;
                    NP_ACCOUNT_CANCEL_API = NP_CANCEL_URI_PREPROD;
                    NP_ACCOUNT_INFO_API = NP_ACCOUNT_INFO_PREPROD;
                }
                else
                {
                    // Fallback for any token that matched neither constant.
                    NPAUTH_API = NP_AUTH_URI_LIVE;
                    NPAUTHORIZATION_API = NP_AUTHORIZATION_URI_LIVE;
                    NPLOGOUT_API = NP_LOGOUT_URI_LIVE;
                    NP_USERACCOUNT_API = NP_USERACCOUNT_URI_LIVE;
                    GET_BASEURL = NP_DEACTIVATE_URI_LIVE;
                    NP_ACCOUNT_CANCEL_API = NP_CANCEL_URI_LIVE;
                    NP_ACCOUNT_INFO_API = NP_ACCOUNT_INFO_LIVE;
                }
                // REMOTEPLAYUI_SIGNIN_SERVICE (http://host:port) points every endpoint at a sign-in
                // service on this machine, keeping each endpoint's path.
                string signInService = Environment.GetEnvironmentVariable("REMOTEPLAYUI_SIGNIN_SERVICE");
                // The rewrite must come after the environment branches, because it works on
                // whichever group was just chosen. An empty but defined variable is not null, so
                // it still rewrites, and each endpoint is reduced to its bare path, such as
                // "/2.0/oauth/token".
                if (signInService != null)
                {
                    Func<string, string> local = uri => signInService.TrimEnd('/') + uri.Substring(uri.IndexOf('/', "https://".Length));
                    NPAUTH_API = local(NPAUTH_API);
                    NPAUTHORIZATION_API = local(NPAUTHORIZATION_API);
                    NPLOGOUT_API = local(NPLOGOUT_API);
                    NP_USERACCOUNT_API = local(NP_USERACCOUNT_API);
                    GET_BASEURL = local(GET_BASEURL);
                    NP_ACCOUNT_CANCEL_API = local(NP_ACCOUNT_CANCEL_API);
                    NP_ACCOUNT_INFO_API = local(NP_ACCOUNT_INFO_API);
                }

                // string.Copy gives fresh string instances, so the stored values stay separate
                // from the buffers the configuration object holds.
                NP_CLIENT_ID = string.Copy(config.npClientId.ToString());
                NP_CLIENT_SECRET = string.Copy(config.npClientSecret.ToString());
                break;
            }
        }

        /// <summary>
        /// Returns the test constant 0. Initialise never changes what this property reports.
        /// </summary>
        public int Npenv
        {
            get
            {
                return NPENV_TYPE_TEST;
            }
        }

        /// <summary>
        /// Null until Initialise has run, and after that whatever text the engine placed in the
        /// configuration's client id.
        /// </summary>
        public string NpClientId
        {
            get
            {
                return NP_CLIENT_ID;
            }
        }

        public string NpClientSecret
        {
            get
            {
                return NP_CLIENT_SECRET;
            }
        }

        /// <summary>
        /// Token endpoint for the selected environment, or its path on the local sign-in service
        /// when the override variable is set.
        /// </summary>
        public string AuthApiUri
        {
            get
            {
                return NPAUTH_API;
            }
        }

        public string AuthUrl
        {
            get
            {
                return NPAUTHORIZATION_API;
            }
        }

        public string SignOutUrl
        {
            get
            {
                return NPLOGOUT_API;
            }
        }


        public string UseraccountUri
        {
            get
            {
                return NP_USERACCOUNT_API;
            }
        }

        /// <summary>
        /// Holds the group's deactivate endpoint, which is the token endpoint with a trailing
        /// slash, not a user-profile base URL.
        /// </summary>
        public string GetBaseUrl
        {
            get
            {
                return GET_BASEURL;
            }
        }

        public string CancelUrl
        {
            get
            {
                return NP_ACCOUNT_CANCEL_API;
            }
        }

        /// <summary>
        /// Like every endpoint property, this reflects the environment and override in effect at
        /// the last Initialise call.
        /// </summary>
        public string AccountInfoUrl
        {
            get
            {
                return NP_ACCOUNT_INFO_API;
            }
        }

    }
}
