/*
 * Shows a borderless splash window that starts with a bundled picture and then tries to replace it
 * with a web page rendered in WebView2. Load sets the title, starts browser setup without waiting
 * for it, and keeps the picture on top. Once the browser core is ready, it loads the remote splash
 * page, or goes straight to locally built HTML when no network is detected. A failed navigation
 * falls back once to the local HTML. After any completed navigation that is not followed by a
 * fallback, the picture is hidden and a script fills template placeholders with license details
 * and makes clicks close the form. In loading mode the window closes itself three seconds after
 * being shown and shows no click hint.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using PelriRio;
using Microsoft.Web.WebView2.Core;
using Sentry;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmSplashScreen : Form
    {
        /// <summary>
        /// License whose release, title and presence decide the text written into the page; when
        /// null, the page shows "Loading..." and an empty release name.
        /// </summary>
        private ActLicense m_lic;
        /// <summary>
        /// Passing loading as true selects the self-closing mode: the form closes after three
        /// seconds, and the version line and click hint are left out.
        /// </summary>
        public frmSplashScreen(ActLicense lic,bool loading=false)
        {
            InitializeComponent();
            this.ApplyDialogIcon();
            m_loading = loading;
            m_lic = lic;
        }

        private void frm_SplashScreen_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = Act_Program.ProdNameVersion;
                // InitializeBrowswer is async void, so Load carries on before the browser exists;
                // the picture brought forward here covers that gap until NavigationCompleted hides
                // it.
                InitializeBrowswer();
                picSplashScreenDefault.Visible = true;
                picSplashScreenDefault.BringToFront();
                // Keeps the designer's 701 by 477 proportion for the current width; for example, a
                // width of 1000 gives a height of about 680.
                float a = 477.0f / 701;
                this.Height=(int)(this.Width*a);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Receives messages posted by the page's click listener; only the exact string "close"
        /// closes the form, and any other message is ignored.
        /// </summary>
        private void WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            var message = e.TryGetWebMessageAsString();
            if (message == "close")
            {
                Close();
            }
        }

        /// <summary>
        /// A timestamp query is appended to this address at navigation, so each request uses a
        /// distinct URL.
        /// </summary>
        string SplashScreenURL = "https://splash.example";

        string ReleaseName = "";
        string CopyrightYear = "";
        string Version = "";

        /// <summary>
        /// Runs after a navigation completes, on whichever page loaded, remote or offline, and
        /// replaces the first occurrence of each @ placeholder in the body's HTML.
        /// </summary>
        private async void UpdateHtmlContent()
        {
            CopyrightYear = $"© Copyright {DateTime.Now.Year}";
            ReleaseName = m_lic?.ProdRelease ?? "";
            string Expiration = "Loading...";
            // Without a license, Expiration stays "Loading..." and Version keeps its earlier
            // value, which is empty at start.
            if (m_lic != null)
            {
                Version = m_loading ? "" : m_lic.LicenseTitle();
                // Only subscription licenses show a day countdown; other licenses get an empty
                // line.
                if (LicInfo.IsSubscription)
                {
                    Expiration = GetRemainingDay();
                }
                else
                {
                    Expiration = "";
                }
            }

            // Each replace reads the body's current HTML, so the four steps run in order, each
            // working on the result of the previous one.
            var script = $"\r\n                // Replace template placeholders\r\n                document.body.innerHTML = document.body.innerHTML.replace('@releasename', '{ReleaseName}');\r\n                document.body.innerHTML = document.body.innerHTML.replace('@copyright', '{CopyrightYear}');\r\n                document.body.innerHTML = document.body.innerHTML.replace('@version', '{Version}');\r\n                document.body.innerHTML = document.body.innerHTML.replace('@text', '{Expiration}'); ";

            // The hint overlay sets pointerEvents to none so clicks on it still reach the document
            // listener added below.
            script += m_loading ? "" : " const overlay = document.createElement('div');\r\n                overlay.innerText = 'Click anywhere to close this splash screen';\r\n                overlay.style.position = 'fixed';\r\n                overlay.style.bottom = '3px';\r\n                overlay.style.left = '0';\r\n                overlay.style.width = '100%';\r\n                overlay.style.textAlign = 'center';\r\n                overlay.style.fontSize = '13px';\r\n                overlay.style.color = '#d9e4ec';\r\n                overlay.style.fontFamily = 'Segoe UI, sans-serif';\r\n                overlay.style.pointerEvents = 'none';\r\n                document.body.appendChild(overlay);";

            script += "document.addEventListener('click', function() {\r\n                        chrome.webview.postMessage('close');\r\n                    });";

            // The handler is attached before the script runs, so a click made right after
            // injection is still delivered.
            wbSplashScreen.CoreWebView2.WebMessageReceived += WebMessageReceived;

            await wbSplashScreen.CoreWebView2.ExecuteScriptAsync(script);
        }

        bool m_loading = false;
        /// <summary>
        /// Set once the offline HTML has been requested; this limits a failing navigation to a
        /// single fallback and keeps the code from looping.
        /// </summary>
        bool m_offlineFallbackTried = false;

        /// <summary>
        /// Creates the WebView2 environment only when CommonLib still holds none, then reuses the
        /// stored one; EnsureCoreWebView2Async then raises CoreWebView2InitializationCompleted,
        /// which starts navigation.
        /// </summary>
        private async void InitializeBrowswer()
        {
            try
            {
                if (CommonLib.WebView2Environment == null)
                {
                    string UserDataFolder = AppDataPaths.WebView2Dir;
                    // Ensure the user data folder exists
                    if (!Directory.Exists(UserDataFolder))
                    {
                        Directory.CreateDirectory(UserDataFolder);
                    }
                    if (Directory.Exists(UserDataFolder))
                    {
                        CommonLib.WebView2Environment = await CoreWebView2Environment.CreateAsync(null, UserDataFolder);
                    }
                }
                await wbSplashScreen.EnsureCoreWebView2Async(CommonLib.WebView2Environment);
            }
            catch (Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException)
            {
                // When the runtime is missing, the user is offered a download page opened through
                // the shell; no navigation happens, so the bundled picture stays visible.
                var result = DialogService.Show("WebView2 Runtime is not installed. Do you want to download and install it now?", "WebView2 Runtime Not Found",
                    buttons: MessageBoxButtons.YesNo, icon: MessageBoxIcon.Warning);

                if (result == DialogResult.Yes)
                {
                    var ps = new ProcessStartInfo("https://go.microsoft.com/fwlink/p/?LinkId=2124703")
                    {
                        UseShellExecute = true
                    };
                    Process.Start(ps);
                }
               
            }
            catch (FileNotFoundException ex)
            {
                LimitedLogger.Log("Warning:" + ex.Message);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }


        private string GetRemainingDay()
        {
            string Expiration = "";
            // Dates are OLE Automation values counted in fractional days; adding 1 before rounding
            // counts today. For example, 10.4 days left gives 11, and 0.3 days left gives 1, shown
            // as "1 day remaining".
            double RemainingDays = Math.Round(LicInfo.ExpirationDate- DateTime.Now.ToOADate() + 1);
            if (RemainingDays > 1)
            {
                Expiration = string.Format("{0} days remaining ({1})", RemainingDays, DateTime.FromOADate(LicInfo.ExpirationDate).ToString("yyyy-MM-dd"));
            }
            else if (RemainingDays == 1)
            {
                Expiration = string.Format("{0} day remaining ({1})", RemainingDays, DateTime.FromOADate(LicInfo.ExpirationDate).ToString("yyyy-MM-dd"));
            }
            else
            {
                // Any result below 1, including an expiry already past, shows zero.
                Expiration = string.Format("0 days remaining");
            }
            return Expiration;
        }


        /// <summary>
        /// In loading mode the form closes 3000 ms after first being shown, whether or not the page
        /// has loaded; a click can close it earlier.
        /// </summary>
        private async void frmSplashScreen_Shown(object sender, EventArgs e)
        {
            if (m_loading)
            {
                await Task.Delay(3000);
                Close();
            }

        }

        private void wbSplashScreen_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // If initialization fails, nothing navigates and the picture remains.
            if (e.IsSuccess)
            {
                if (NetHelpers.IsNetworkAvailable())
                {
                    string requestUrl = SplashScreenURL + "?t=" + DateTime.Now.Ticks.ToString();
                    wbSplashScreen.Source = new Uri(requestUrl);
                }
                else
                {
                    m_offlineFallbackTried = true;
                    // Marks the fallback as used so that a failure of the offline page itself does
                    // not start another fallback.
                    wbSplashScreen.CoreWebView2.NavigateToString(BuildOfflineHtml());
                }
            }
        }

        private void wbSplashScreen_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // A failed remote load switches once to the offline page; a second failure falls
            // through and still runs the display steps below.
            if (!e.IsSuccess)
            {
                if (!m_offlineFallbackTried)
                {
                    m_offlineFallbackTried = true;
                    wbSplashScreen.CoreWebView2.NavigateToString(BuildOfflineHtml());
                    return;
                }
            }

            picSplashScreenDefault.Visible = false;
            picSplashScreenDefault.SendToBack();
            UpdateHtmlContent();
            wbSplashScreen.BringToFront();
        }

        /// <summary>
        /// Embeds the form's bundled picture as a base64 JPEG data URI, so the offline page needs
        /// no network or external files; if there is no image or saving it fails, the image source
        /// is left empty.
        /// </summary>
        private string BuildOfflineHtml()
        {
            string imageSrc = "";

            try
            {
                if (picSplashScreenDefault.Image != null)
                {
                    using (var ms = new System.IO.MemoryStream())
                    {
                        picSplashScreenDefault.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        imageSrc = "data:image/jpeg;base64," + Convert.ToBase64String(ms.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }

            string html = @"<!DOCTYPE html>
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
            // Only @img is filled here; the text placeholders stay in the page for
            // UpdateHtmlContent to replace after it loads.
            html = html.Replace("@img", imageSrc);
            return html;
        }

        private void wbSplashScreen_Click(object sender, EventArgs e)
        {
            // Clicks on the control itself close the splash, while clicks inside the page arrive
            // through the script message instead.
            Close();
        }

        private void picSplashScreenDefault_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
