/*
 * Runs an OIDC sign-in inside a WebView2 window and reports how it ended. InvokeAsync opens a
 * fresh form from the factory and navigates to the start URL. If a navigation begins at the end
 * URL, it returns success with that full URL as the response. If the window closes first, it
 * returns a user cancel.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using IdentityModel.OidcClient.Browser;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace PelriRio
{
    public class WebViewBrowserChromium : IBrowser
    {
        private readonly Func<Form> _formFactory;

        public WebViewBrowserChromium(Func<Form> formFactory)
        {
            _formFactory = formFactory;
        }
        
        /// <summary>
        /// The default factory builds a plain form with the given title and size and applies the
        /// dialog icon. A new form is built on every call.
        /// </summary>
        public WebViewBrowserChromium(string title = "Authenticating...", int width = 1024, int height = 768):
            this(() =>
            {
                var form = new Form()
                {
                    Name = "WebAuthentication",
                    Text = title,
                    Width = width,
                    Height = height
                };
                Icons.ApplyDialogIcon(form);
                return form;
            })
        {
        }

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = new CancellationToken())
        {
            var tcs = new TaskCompletionSource<BrowserResult>();
            // Every sign-in uses this same WebView2 user data folder, so browser cookies and
            // sessions carry over between calls.
            var userDataDir = AppDataPaths.WebView2Dir;

            Directory.CreateDirectory(userDataDir);
            var env = await CoreWebView2Environment.CreateAsync(null, userDataDir);

            var window = _formFactory.Invoke();

            var webView = new WebView2() { Dock = DockStyle.Fill };
            await webView.EnsureCoreWebView2Async(env);
            webView.NavigationStarting += (sender, e) =>
            {
                if (e.Uri.StartsWith(options.EndUrl))
                {
                    tcs.SetResult(new BrowserResult()
                    {
                        ResultType = BrowserResultType.Success,
                        Response = e.Uri.ToString()
                    });
                    
                    // The result is set before Close so that the Closing handler finds the task
                    // completed and skips SetResult, which would throw if called a second time.
                    window.Close();
                }
            };
            window.Closing += (sender, e) => {
                if (!tcs.Task.IsCompleted)
                {
                    tcs.SetResult(new BrowserResult()
                    {
                        ResultType = BrowserResultType.UserCancel
                    });
                }
            };
            window.Controls.Add(webView);

            // Show is non-modal, so the await below lets the form run on the caller's message loop
            // until one of the handlers completes the task.
            window.Show();

            webView.CoreWebView2.Navigate(options.StartUrl);

            var result = await tcs.Task;

            return result;
        }
    }
}
