/*
 * Holds a single process-wide Auth0 client, built once when the class is first used, and runs
 * interactive sign-in and sign-out through it. SignIn checks the network and runs the browser
 * login. HandleResult turns the login result into a boolean, which SignIn stores as both the
 * logged-in and activated flags of LicInfo before calling WriteIniFile. An exception during
 * sign-in is sent to Sentry, written to the supplied Act_License log and shown in a dialog, and
 * SignIn then returns false.
 */
using Auth0.OidcClient;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using Sentry;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PelriRio
{
    public sealed class AuthSession
    {
        /// <summary>
        /// Created by the static initializer; GetAuthSession returns this same instance on every
        /// call.
        /// </summary>
        private static readonly AuthSession instance = new AuthSession();

        private Auth0Client client;
        /// <summary>
        /// Kept after construction so SignIn can set the logout redirect and browser on the same
        /// options object the client was built with.
        /// </summary>
        private Auth0ClientOptions clientOptions;

        /// <summary>
        /// The domain is decoded as Base64 UTF-8 text and the client ID passes through
        /// Encryption.Decrypt, so input that cannot be decoded throws here and the type fails to
        /// initialize.
        /// </summary>
        private AuthSession()
        {
            string domain = "";
            string clientId = "YOUR_ENCRYPTED_CLIENT_ID";
            var crypt = new Encryption("YOUR_ENCRYPTION_PASSWORD");
            domain = Encoding.UTF8.GetString(Convert.FromBase64String(domain));
            clientId = crypt.Decrypt(clientId);
            clientOptions = new Auth0ClientOptions
            {
                Domain = domain,
                ClientId = clientId,
                Browser = new WebViewBrowserChromium("Authenticating...", 1024, 768)
            };
            client = new Auth0Client(clientOptions);
        }

        public static AuthSession GetAuthSession()
        {
            return instance;
        }

        public async Task<bool> SignIn(Act_License act)
        {
            if (!NetHelpers.IsNetworkAvailable())
            {
                DialogService.Show("Please check your internet connection and try again.", "EEMS",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                clientOptions.PostLogoutRedirectUri = clientOptions.RedirectUri;
                // The constructor already sets a Chromium browser, so this branch runs only if
                // Browser was set to null after construction.
                if (clientOptions.Browser == null)
                {
                    clientOptions.Browser = new WebBrowserBrowser("Authenticating...", 1024, 768);
                }
                var loginResult = await client.LoginAsync();
                bool res = HandleResult(loginResult);

                // These run whether or not login succeeded: the feature level is always set to
                // FNO.FeatDEMO, and a failed or cancelled login sets both flags to false before
                // WriteIniFile is called.
                LicInfo.FeatFNO = FNO.FeatDEMO;
                LicInfo.IsLoggedIn = res;
                LicInfo.IsActivated = res;
                LicInfo.WriteIniFile(FNO.Lic_Setting, "LicenseInfo");
                return res;
            }
            catch (Exception ex)
            {
                // The cursor is set back to the default only on this path, not before the
                // successful return.
                Cursor.Current = Cursors.Default;
                SentrySdk.CaptureException(ex);
                act.WriteLog("Sign In error: " + ex.Message);

                DialogService.Show("Demo mode encountered an error. " + ex.Message + "\nPlease close the application and try again.!",
                             "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the result has no error. A "UserCancel" error returns false
        /// without a dialog, and any other error shows its text before false is returned.
        /// </summary>
        private bool HandleResult(IdentityModel.OidcClient.LoginResult loginResult)
        {
            bool res = false;
            if (loginResult.IsError)
            {
                if (loginResult.Error == "UserCancel")
                {
                    return false;
                }
                DialogService.Show("An error occurred during login: " + loginResult.Error, "EEMS",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Because the method is async void, callers cannot await the logout, and an exception from
        /// LogoutAsync is not passed back to them.
        /// </summary>
        public async void SignOut()
        {
            await client.LogoutAsync();
        }
    }
}
