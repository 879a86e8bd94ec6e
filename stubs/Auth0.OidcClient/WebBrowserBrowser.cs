// Stand-in for Auth0.OidcClient.WinForms' browser window. The sign-in service cannot be had, so
// the browser opens nothing and reports an error.
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Browser;

namespace Auth0.OidcClient
{
    public class WebBrowserBrowser : IBrowser
    {
        public WebBrowserBrowser(string title = "Authenticating...", int width = 1024, int height = 768) { }

        public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default) =>
            Task.FromResult(new BrowserResult { ResultType = BrowserResultType.UnknownError, Error = Auth0Client.NotAvailable });
    }
}
