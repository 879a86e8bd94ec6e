/*
 * Shows a borderless splash form. A stretched default picture covers the form while a WebView2
 * starts on an environment shared through CommonLib. When the browser is ready, it loads the
 * remote splash page, or HTML built from the default picture when offline or when loading fails.
 * After navigation it hides the picture and injects script that fills placeholders with license
 * details. That script also makes any click in the page close the form through a web message. In
 * loading mode it omits the version and click hint and closes by itself three seconds after being
 * shown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using PelriRio;
using System.Diagnostics;
using System.Threading.Tasks;
using EVRALIX.Common.SystemHelpers;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using Sentry;

namespace EVRALIX.EE
{
    public partial class frmSplashScreen : Form
    {
        /// <summary>
        /// License used for the placeholder text and link targets; it may be null, in which case
        /// the page shows "Loading..." and no version.
        /// </summary>
        Act_License m_lic;
        /// <summary>
        /// True while the splash is shown during startup: auto-close, blank version, no click hint
        /// overlay.
        /// </summary>
        bool m_loading;
        /// <summary>
        /// Set before any offline navigation so that the completion of the offline page is not
        /// itself treated as a failure to fall back from, limiting the fallback to one attempt.
        /// </summary>
        bool m_offlineFallbackTried;
        string SplashScreenURL = "https://splash.example";


        /// <summary>
        /// Placeholder values substituted into the page by UpdateHtmlContent.
        /// </summary>
        string ReleaseName = "";
        string CopyrightYear = "";
        string Version = "";

        public frmSplashScreen(Act_License lic, bool loading = false)
        {
            InitializeComponent();
            m_loading = loading;
            m_lic = lic;
        }

        /// <summary>
        /// Calls the browser setup without awaiting it; the setup's async work finishes after this
        /// handler returns, so the picture is shown first.
        /// </summary>
        private void frm_SplashScreen_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = Act_Program.ProdNameVersion;

                // Initialize the browser
                InitializeBrowswer();

                // The default picture stays on top until NavigationCompleted swaps in the web
                // view.
                picSplashScreenDefault.Visible = true;
                picSplashScreenDefault.BringToFront();

                // Keeps the designed 701x477 aspect ratio, about 0.68, so a form 1000 pixels wide
                // gets a height of 680.
                float ratio = 477 / (float)701;
                this.Height = (int)(this.Width * ratio);

            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);

            }
        }

        /// <summary>
        /// Receives the 'close' message posted by the click listener injected in UpdateHtmlContent.
        /// </summary>
        private void WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (e.TryGetWebMessageAsString() == "close")
            {
                this.Close();
            }
        }
        /// <summary>
        /// Runs after each navigation that reaches the swap step, whether it loaded the remote or
        /// the offline page; both carry the same @ placeholders.
        /// </summary>
        private async void UpdateHtmlContent()
        {
            CopyrightYear = string.Format("© Copyright {0}", DateTime.Now.Year);
            ReleaseName = m_lic?.ProdRelease;

            string remainingDay = "Loading...";

            if (m_lic != null)
            {
                // The version line is left blank while loading.
                Version = m_loading ? "" : m_lic.LicenseTitle();

                // Only trial, multi-trial and rental licenses show a countdown; other licenses
                // blank the @text line.
                if (m_lic.IsFeatTrial() || m_lic.IsFeatMultiTrial() || m_lic.IsFeatRental())
                {
                    remainingDay = GetRemainingDay();
                }
                else
                {
                    remainingDay = "";
                }
            }
            // JavaScript string replace with a string pattern changes only the first occurrence of
            // each placeholder; values are escaped to fit inside the single-quoted literals.
            string script = $@"
                // Replace template placeholders
                document.body.innerHTML = document.body.innerHTML.replace('@releasename', '{HttpUtility.JavaScriptStringEncode(ReleaseName)}');
                document.body.innerHTML = document.body.innerHTML.replace('@copyright', '{HttpUtility.JavaScriptStringEncode(CopyrightYear)}');
                document.body.innerHTML = document.body.innerHTML.replace('@version', '{HttpUtility.JavaScriptStringEncode(Version)}');
                document.body.innerHTML = document.body.innerHTML.replace('@text', '{HttpUtility.JavaScriptStringEncode(remainingDay)}'); ";

            // The hint overlay ignores pointer events, so clicks on it still reach the document
            // listener below.
            script += (m_loading) ? "" : @" const overlay = document.createElement('div');
                overlay.innerText = 'Click anywhere to close this splash screen';
                overlay.style.position = 'fixed';
                overlay.style.bottom = '3px';
                overlay.style.left = '0';
                overlay.style.width = '100%';
                overlay.style.textAlign = 'center';
                overlay.style.fontSize = '13px';
                overlay.style.color = '#888';
                overlay.style.fontFamily = 'Segoe UI, sans-serif';
                overlay.style.pointerEvents = 'none';
                document.body.appendChild(overlay);";

            script += @"document.addEventListener('click', function() {
                        chrome.webview.postMessage('close');
                    });";
            // The handler is attached here, before the script runs, so the message from the first
            // click is received.
            wbSplashScreen.CoreWebView2.WebMessageReceived += WebMessageReceived;
            await wbSplashScreen.CoreWebView2.ExecuteScriptAsync(script);

        }

        /// <summary>
        /// Creates the shared WebView2 environment once, with its user data folder under
        /// LocalApplicationData\EVRALIX, and later callers reuse it. Success continues in
        /// wbSplashScreen_CoreWebView2InitializationCompleted.
        /// </summary>
        private async void InitializeBrowswer()
        {
            try
            {
                if (EVRALIX.Common.CommonLib.WebView2Environment == null)
                {
                    string folderPath = Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                            "EVRALIX"
                        );

                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }

                    if (Directory.Exists(folderPath))
                    {
                        // If the folder still does not exist, the environment stays null and
                        // EnsureCoreWebView2Async falls back to the default environment.
                        EVRALIX.Common.CommonLib.WebView2Environment = await CoreWebView2Environment.CreateAsync(null, folderPath, null);
                    }
                }

                await wbSplashScreen.EnsureCoreWebView2Async(EVRALIX.Common.CommonLib.WebView2Environment);
            }

            catch (WebView2RuntimeNotFoundException)
            {
                // Without the runtime no page is ever loaded, so the default picture remains the
                // splash. Choosing Yes opens the download page in the default browser.
                var result = DialogService.Show(
                    "WebView2 Runtime is not installed. Do you want to download and install it now?",
                    "WebView2 Runtime Not Found",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = "https://go.microsoft.com/fwlink/p/?LinkId=2124703",
                        UseShellExecute = true
                    });
                }
            }

            catch (FileNotFoundException ex)
            {
                Console.WriteLine("Warning:" + ex.Message);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }


        /// <summary>
        /// The expiration date is an OLE Automation date in days. Example: expiring 0.3 days from
        /// now gives Math.Round(1.3) = 1, so "1 day remaining". Expiring 2 days from now gives 3
        /// days. A date 2 days past gives -1, shown as "0 days remaining". Math.Round rounds
        /// midpoints to even, so 2.5 becomes 2.
        /// </summary>
        private string GetRemainingDay()
        {
            string result = "";

            double remainingDay = Math.Round(PelriRio.LicInfo.ExpirationDate - DateTime.Now.ToOADate() + 1);

            if (remainingDay > 1)
            {
                result = string.Format("{0} days remaining ({1})", remainingDay, DateTime.FromOADate(PelriRio.LicInfo.ExpirationDate).ToString("yyyy-MM-dd"));
            }
            else if (remainingDay == 1)
            {
                result = string.Format("{0} day remaining ({1})", remainingDay, DateTime.FromOADate(PelriRio.LicInfo.ExpirationDate).ToString("yyyy-MM-dd"));
            }
            else
            {
                result = string.Format("0 days remaining");
            }

            return result;
        }

        private void picEEUrl_Click(object sender, EventArgs e)
        {
            if (m_lic != null)
            { EVRALIX.Common.NetHelpers.Open(m_lic.webUrl); }
        }

        private void picEVRALIXUrl_Click(object sender, EventArgs e)
        {
            if (m_lic != null)
            { EVRALIX.Common.NetHelpers.Open(m_lic.evralixUrl); }
        }



        /// <summary>
        /// Outside loading mode the form stays open until the user clicks it.
        /// </summary>
        private async void frmSplashScreen_Shown(object sender, EventArgs e)
        {

            if (m_loading)
            {
                await Task.Delay(3000);
                this.Close();
            }
        }

        /// <summary>
        /// If initialization fails, nothing navigates and the default picture remains.
        /// </summary>
        private void wbSplashScreen_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                if (EVRALIX.Common.NetHelpers.IsNetworkAvailable())
                {
                    // The tick count gives every request a distinct query string, so a cached copy
                    // of the page is not reused.
                    string url = SplashScreenURL + "?t=" + DateTime.Now.Ticks.ToString();
                    wbSplashScreen.Source = new Uri(url);
                }
                else
                {
                    m_offlineFallbackTried = true;
                    wbSplashScreen.CoreWebView2.NavigateToString(BuildOfflineHtml());
                }
            }
        }

        private void wbSplashScreen_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // The first failed navigation switches to the offline page. A failure after that still
            // falls through and shows the web view.
            if (!e.IsSuccess && !m_offlineFallbackTried)
            {
                m_offlineFallbackTried = true;
                wbSplashScreen.CoreWebView2.NavigateToString(BuildOfflineHtml());
                return;
            }

            picSplashScreenDefault.Visible = false;
            picSplashScreenDefault.SendToBack();
            UpdateHtmlContent();
            wbSplashScreen.BringToFront();
        }

        private string BuildOfflineHtml()
        {
            string imgBase64 = "";
            try
            {
                if (picSplashScreenDefault.Image != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        picSplashScreenDefault.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        imgBase64 = "data:image/jpeg;base64," + Convert.ToBase64String(ms.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);

            }

            string template = @"<!DOCTYPE html>
<html lang=""en"">
<head>
    <meta charset=""UTF-8"">
    <meta name=""viewport"" content=""width=device-width, initial-scale=1.0"">
    <title>Splash Screen</title>
    <style>
        body, html {
            margin: 0;
            padding: 0;
            height: 100%;
            justify-content: center;
            align-items: center;
            background-color: #fff;
            font-family: Roboto, Helvetica, Arial, Verdana, sans-serif;
            font-size: 16px;
        }
        .splash-container {
            position: relative;
            max-width: 100vw;
            max-height: 100vh;
            display: flex;
            justify-content: center;
            align-items: center;
            overflow: hidden;
        }
        .splash-container img {
            width: 100%;
            height: auto;
            max-width: 100vw;
            max-height: 100vh;
            object-fit: cover;
        }
        h3 {
            position: absolute;
            top: 65%;
            left: 50%;
            transform: translate(-50%, -50%);
            color: #404040;
            font-size: 1.2rem;
        }
        .bottom-left {
            position: absolute;
            bottom: 5%;
            left: 5%;
            color: #404040;
            font-size: 1rem;
            font-weight: bold;
        }
        .bottom-left p {
            margin: 0.2em 0;
        }
        @media (min-width: 768px) {
            h3 { font-size: 1.4rem; }
            .bottom-left { font-size: 1.1rem; }
        }
        @media screen and (min-resolution: 2dppx) {
            h3 { font-size: 1.3rem; }
            .bottom-left { font-size: 1.1rem; }
        }
    </style>
</head>
<body>
    <div class=""splash-container"">
        <img src=""@img"" alt=""Splash Screen"">
        <h3>@text</h3>
        <div class=""bottom-left"">
            <p style=""font-size: 1.1rem""><b>@version</b></p>
            <p>@releasename</p>
            <p>@copyright</p>
        </div>
    </div>
</body>
</html>";

            // string.Replace substitutes every occurrence, but the template has a single @img.
            return template.Replace("@img", imgBase64);
        }

        private void wbSplashScreen_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void picSplashScreenDefault_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }


}
