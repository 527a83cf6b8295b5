/*
 * Exercises the sign-in code against a local sign-in service that each test instance starts. The
 * constructor points the setting variable at that service, stubs the engine's configuration
 * callback and resets NpInfo and cached OAuth2Base state before every test, and Dispose stops the
 * service and clears the variable. SignInPage posts credentials to the service's authorize page
 * and takes the code from the redirect. The tests exchange that code for a token and check that
 * the token is shared by later OAuth2Base instances and is refused when reused or never issued.
 * They also check that a stopped service is a network error and that endpoints follow the engine
 * environment. A second class checks how the stored version setting is split into major and minor
 * numbers.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using RemoteplaySignIn;
using Xunit;

namespace RemoteplayUI.Tests
{
    public class SignInTests : IDisposable
    {
        private const string Setting = "REMOTEPLAYUI_SIGNIN_SERVICE";
        private const string ClientId = "client-7f3a";
        private const string ClientSecret = "secret-19c2";
        /// <summary>
        /// Built from account.ini beside the test binaries; its Address feeds both the setting
        /// variable and the expected endpoint URIs.
        /// </summary>
        private readonly SignInService service = new SignInService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "account.ini"));

        public SignInTests()
        {
            // Set before NpInfo.Initialise so the endpoints it builds point at the local service,
            // which the endpoint test asserts.
            Environment.SetEnvironmentVariable(Setting, service.Address);
            EngineEnvironment("sp-int");
            new NpInfo().Initialise();
            // The first test shows a token obtained by one instance is seen by another, so cached
            // state is cleared here to keep tests apart.
            new OAuth2Base().ClearSettingCache();
        }

        public void Dispose()
        {
            service.Dispose();
            Environment.SetEnvironmentVariable(Setting, null);
        }

        /// <summary>The engine's configuration: client id, client secret, environment.</summary>
        private static void EngineEnvironment(string environment)
        {
            // Replaces the native configuration call: it appends the test client id, secret and
            // given environment to the caller's builders and returns 0.
            RemotePlayCtlMethods.getnpconfPtr = (id, secret, env) => { id.Append(ClientId); secret.Append(ClientSecret); env.Append(environment); return 0; };
        }

        /// <summary>What the browser does on the service's sign-in page; the code from the redirect, or null.</summary>
        private static string SignInPage(string password)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new NpInfo().AuthUrl);
            request.Method = "POST";
            // Redirects are not followed, so the Location header that carries the code can be read
            // from this response.
            request.AllowAutoRedirect = false;
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] body = Encoding.UTF8.GetBytes("client_id=" + ClientId + "&redirect_uri=https%3A%2F%2Fapp.invalid%2F&sign_in_id=player1%40example.com&password=" + Uri.EscapeDataString(password));
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (WebResponse response = request.GetResponse())
            {
                string location = response.Headers["Location"];
                // No Location header, as after a wrong password, gives null; otherwise everything
                // after code= is returned, so a Location ending in ?code=abc gives abc.
                return location == null ? null : location.Substring(location.IndexOf("code=") + "code=".Length);
            }
        }

        [Fact]
        public void TheCodeBecomesATokenThatEveryInstanceUsesForAccountAndProfileUntilSignOut()
        {
            string token;
            Assert.Equal(OAUTH_GET_RESULT.RESULT_OK, new OAuth2Base().GetAccessToken(1, SignInPage("correct horse"), ClientId, ClientSecret, out token));
            OAuth2Base other = new OAuth2Base();
            // A fresh instance sees the token obtained through a different one.
            Assert.Equal(token, other.AccessToken);
            Assert.True(other.ValidateToken(ClientId, ClientSecret));
            Assert.Equal(OAUTH_GET_RESULT.RESULT_OK, other.GetAccountInfo(other.AccessToken));
            Assert.Equal(OAUTH_GET_RESULT.RESULT_OK, other.GetUserProfileBaseUrl(token));
            Assert.Equal(OAUTH_GET_RESULT.RESULT_OK, other.GetUserProfilePersonalData(token));
            Assert.Equal(("7261535512847493011", "Player_One", "gb", "eu", 27, false), (other.AccountId, other.OnlineId, other.UserRegion, other.CommunityDomain, other.Age, other.SubAccount));
            Assert.Equal(("Alex", "Morgan", true), (other.UserFirstName, other.UserLastName, other.PlusMember));
            Assert.StartsWith(other.UserProfileBaseUrl, other.AvatarUrl);

            // Signing out at the service ends the token, so validation and the account lookup with
            // it fail afterwards.
            new WebClient().DownloadString(new NpInfo().SignOutUrl + "client_id=" + ClientId);
            Assert.False(other.ValidateToken(ClientId, ClientSecret));
            Assert.Equal(OAUTH_GET_RESULT.RESULT_OTHER_ERROR, other.GetAccountInfo(token));
        }

        [Fact]
        public void ACodeTheServiceDidNotIssueOrAlreadyExchangedIsRefused()
        {
            string token;
            Assert.Null(SignInPage("wrong"));
            // A code the service never issued is refused with RESULT_OTHER_ERROR, and the out
            // token is set to empty.
            Assert.Equal(OAUTH_GET_RESULT.RESULT_OTHER_ERROR, new OAuth2Base().GetAccessToken(1, "6c1d0e5f", ClientId, ClientSecret, out token));
            Assert.Equal("", token);
            string code = SignInPage("correct horse");
            Assert.Equal(OAUTH_GET_RESULT.RESULT_OK, new OAuth2Base().GetAccessToken(1, code, ClientId, ClientSecret, out token));
            // The same code exchanged a second time is refused.
            Assert.Equal(OAUTH_GET_RESULT.RESULT_OTHER_ERROR, new OAuth2Base().GetAccessToken(1, code, ClientId, ClientSecret, out token));
        }

        [Fact]
        public void NoServiceIsANetworkErrorNotARefusal()
        {
            // With the service stopped the request cannot connect, which must be told apart from a
            // refusal; Dispose then disposes the service a second time.
            service.Dispose();
            Assert.Equal(OAUTH_GET_RESULT.OAUTH_GET_NETWORK_ERROR, new OAuth2Base().GetAccessToken(1, "6c1d0e5f", ClientId, ClientSecret, out _));
        }

        [Fact]
        public void EndpointsFollowTheEngineEnvironmentUnlessTheSettingPointsAtThisMachine()
        {
            NpInfo npInfo = new NpInfo();
            Assert.Equal(service.Address + "/2.0/oauth/token", npInfo.AuthApiUri);
            Assert.Equal(service.Address + "/api/v1/oauth/authorize?", npInfo.AuthUrl);
            Assert.Equal((ClientId, ClientSecret), (npInfo.NpClientId, npInfo.NpClientSecret));

            // With the setting cleared, every URI is https and contains .sp-int. or .e1-np. only
            // for the matching environment, and neither for the empty one.
            Environment.SetEnvironmentVariable(Setting, null);
            foreach (string environment in new[] { "sp-int", "e1-np", "" })
            {
                EngineEnvironment(environment);
                npInfo.Initialise();
                foreach (string uri in new[] { npInfo.AuthApiUri, npInfo.SignOutUrl, npInfo.AccountInfoUrl })
                {
                    Assert.StartsWith("https://", uri);
                    Assert.Equal((environment == "sp-int", environment == "e1-np"), (uri.Contains(".sp-int."), uri.Contains(".e1-np.")));
                }
            }
        }
    }

    public class BootAppVersionTests
    {
        [Theory]
        [InlineData("4.3.0.0", 4, 3)]
        [InlineData("4.10.2.0", 4, 10)]
        [InlineData("5.0", 5, 0)]
        public void MinorVersionIsTheSecondNumberAlone(string version, int major, int minor)
        {
            SettingValue setting = new SettingValue();
            // The stored value is kept so it can be written back after the check.
            string stored = setting.AccountConfirmedVersionValue;
            setting.AccountConfirmedVersionValue = version;
            Assert.Equal((major, minor), (setting.GetBootAppMajorVersion(), setting.GetBootAppMinorVersion()));
            setting.AccountConfirmedVersionValue = stored;
        }
    }
}
