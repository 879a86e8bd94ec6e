// Stand-in for Auth0.OidcClient's client. The Auth0 sign-in service cannot be had, so no sign-in
// is ever granted: LoginAsync answers with an error result and opens no browser.
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;

namespace Auth0.OidcClient
{
    public class Auth0ClientOptions
    {
        public string Domain { get; set; }
        public string ClientId { get; set; }
        public IBrowser Browser { get; set; }
        public string RedirectUri { get; set; }
        public string PostLogoutRedirectUri { get; set; }
    }

    public class Auth0Client
    {
        public const string NotAvailable = "The sign-in service is not available.";

        public Auth0Client(Auth0ClientOptions options)
        {
            Options = options;
        }

        public Auth0ClientOptions Options { get; }

        public Task<LoginResult> LoginAsync() => Task.FromResult(new LoginResult(NotAvailable, NotAvailable));

        public Task<BrowserResultType> LogoutAsync() => Task.FromResult(BrowserResultType.UnknownError);
    }
}
