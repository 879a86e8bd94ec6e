/*
 * Supplies the OidcClient browser step: InvokeAsync opens a WinForms window hosting a WebView2
 * control and navigates to the start URL. It returns a success result holding the first navigation
 * URL that begins with the end URL, or a user-cancel result if the window is closed first.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using IdentityModel.OidcClient.Browser;

using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Claims;
using System;

namespace PelriRio
{
    using System.Threading;
    using System.Threading.Tasks;


    public class WebViewBrowserChromium(Func<Form> formFactory) : IBrowser
    {
        /// <summary>
        /// Called once per InvokeAsync, so each sign-in gets a new window.
        /// </summary>
        private readonly Func<Form> _formFactory = formFactory;

        /// <summary>
        /// The default form factory titles and sizes the window from these arguments. It takes the
        /// window icon from the executable path when the assembly location is an empty string.
        /// </summary>
        public WebViewBrowserChromium(string title = "Authenticating...",
                              int width = 1024, int height = 768)
      : this(() => new Form
      {
          Name = "WebAuthentication",
          Text = title,
          Width = width,
          Height = height,
          Icon = Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location.Length > 0 ? Assembly.GetExecutingAssembly().Location : Application.ExecutablePath)
      })
        {
        }

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            var tcs = new TaskCompletionSource<BrowserResult>();

            // Every call uses the same user data folder under local application data, so browser
            // data such as cookies carries over between sign-ins.
            string userDataFolderName = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "EVRALIX");

            CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null, userDataFolderName);

            // Create a new window with a webview control
            var window = _formFactory();
            var webView = new WebView2 { Dock = DockStyle.Fill };

            // Must finish before the Navigate call below, since CoreWebView2 is null until
            // initialization completes.
            await webView.EnsureCoreWebView2Async(environment);

            webView.NavigationStarting += (sender, e) =>
            {
                if (e.Uri.StartsWith(options.EndUrl))
                {
                    tcs.SetResult(new BrowserResult
                    {
                        ResultType = BrowserResultType.Success,
                        Response = e.Uri.ToString()
                    });

                    // Closing the window raises Closing, which sees the task already completed and
                    // does not set a second result.
                    window.Close();
                }
            };

            window.Closing += (sender, e) =>
            {
                if (!tcs.Task.IsCompleted)
                {
                    // The user closed the window before the login process completed
                    tcs.SetResult(new BrowserResult
                    {
                        ResultType = BrowserResultType.UserCancel
                    });
                }
            };

            window.Controls.Add(webView);
            window.Show();

            webView.CoreWebView2.Navigate(options.StartUrl);

            var result = await tcs.Task;
            return result;
        }
    }


}
