/*
 * Runs an interactive OpenID Connect sign-in through one shared Auth0 client and records the
 * outcome in the static LicInfo license settings. The private constructor builds the client once
 * from a decoded domain and a decrypted client id, and callers reach it through GetAuthSession.
 * Each SignIn overload checks connectivity, runs LoginAsync, turns the result into a bool with
 * HandleResult, then marks LicInfo as a demo session and writes it to the INI file.
 */
using Auth0.OidcClient;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using PelriRio;
using IdentityModel.OidcClient;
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
        /// Created once when the type is first initialized, so every caller shares one client and
        /// one options object, and option changes made in SignIn persist across calls.
        /// </summary>
        static readonly AuthSession instance = new AuthSession();
        Auth0Client client;
        Auth0ClientOptions clientOptions;

        /// <summary>
        /// Because this runs in a static field initializer, a bad domain or client id surfaces as a
        /// type initialization failure on first access to AuthSession.
        /// </summary>
        private AuthSession()
        {
            string d = "aHR0cHM6Ly9sb2dpbi5kc2ktaW50LmNvbS8=";
            string i = "<ENCRYPTED_AUTH0_CLIENT_ID>";
            Encryption Enc = new Encryption("<ENCRYPTION_PASSPHRASE>");

            d = Encoding.UTF8.GetString(Convert.FromBase64String(d));
            i = Enc.Decrypt(i);
            
            clientOptions = new Auth0ClientOptions
            {
                Domain = d,
                ClientId = i,
                Browser = new WebViewBrowserChromium("Authenticating...",1024, 768)
            };

            client = new Auth0Client(clientOptions);
        }

        public static AuthSession GetAuthSession()
        {
            return instance;
        }

        /// <summary>
        /// Returns true only when the login completed without error. No network returns false
        /// before any UI opens; any exception is reported to Sentry, logged through act and shown,
        /// and also yields false.
        /// </summary>
        public async Task<bool> SignIn(ActLicense act)
        {

            if (NetHelpers.IsNetworkAvailable() == false)
            {
                MessageBox.Show("Please check your internet connection and try again.", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                clientOptions.PostLogoutRedirectUri = clientOptions.RedirectUri;

                if (clientOptions.Browser == null)
                {
                    clientOptions.Browser = new WebBrowserBrowser("Authenticating...", 1024, 768);
                }
                

                LoginResult loginResult = await client.LoginAsync();
                bool result = HandleResult(loginResult);

                // These values are written whatever the outcome, so a failed or cancelled login
                // stores IsLoggedIn and IsActivated as false.
                LicInfo.Policy = LicSetting.PolicyDemo;
                LicInfo.IsLoggedIn = result;
                LicInfo.IsActivated = result;
                LicInfo.WriteIniFile(LicSetting.Lic_Setting, "LicenseInfo", "");

                return result;

            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                SentrySdk.CaptureException(ex);
                act.WriteLog(("Sign In error: " + ex.Message), false);
                MessageBox.Show("Demo mode encountered an error. " + ex.Message + "\nPlease close the application and try again.!", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }


        }

        /// <summary>
        /// Same flow as the ActLicense overload, but shows messages through DialogService, sets
        /// FeatFNO instead of Policy and writes with FNO.Lic_Setting; the catch falls through to
        /// the shared return false.
        /// </summary>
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
                if (clientOptions.Browser == null)
                {
                    clientOptions.Browser = new WebBrowserBrowser("Authenticating...", 1024, 768);
                }
                var loginResult = await client.LoginAsync();
                bool res = HandleResult(loginResult);

                LicInfo.FeatFNO = FNO.FeatDEMO;
                LicInfo.IsLoggedIn = res;
                LicInfo.IsActivated = res;
                LicInfo.WriteIniFile(FNO.Lic_Setting, "LicenseInfo");
                return res;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                SentrySdk.CaptureException(ex);
                act.WriteLog("Sign In error: " + ex.Message);

                DialogService.Show("Demo mode encountered an error. " + ex.Message + "\nPlease close the application and try again.!",
                             "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return false;
        }

        
        /// <summary>
        /// Any error yields false; a "UserCancel" error returns at once without a message, so
        /// closing the login window is silent, while every other error is shown first.
        /// </summary>
        bool HandleResult(LoginResult loginResult)
        {
            bool result = false;
            
            if (loginResult.IsError)
            {
                if (loginResult.Error == "UserCancel")
                {

                    return false;
                }

                MessageBox.Show("An error occurred during login: " + loginResult.Error, "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {

                result = true;
            }
            

            
            return result;
        }

        /// <summary>
        /// Declared async void, so callers cannot await completion and an exception from
        /// LogoutAsync is not returned to them.
        /// </summary>
        public async void SignOut()
        {
            await client.LogoutAsync();
        }
    }
}
