// Stand-in for Microsoft.Web.WebView2.Core. The served WebView2 package needs the Windows-only
// WebView2 runtime (WebView2Loader.dll) and throws under Mono, so this plain stand-in takes its
// place: the environment and the core are created, navigations load nothing and complete
// without success, scripts return JSON null, and no page ever posts a message. Only the members
// that 008, 013 and 017 call.
using System.Threading;

namespace Microsoft.Web.WebView2.Core
{
    /// <summary>Thrown by the real control when no WebView2 runtime is installed (never here).</summary>
    public class WebView2RuntimeNotFoundException : Exception
    {
        public WebView2RuntimeNotFoundException() { }
        public WebView2RuntimeNotFoundException(string message) : base(message) { }
    }

    /// <summary>Options of an environment (none are used).</summary>
    public class CoreWebView2EnvironmentOptions
    {
    }

    /// <summary>The browser environment: the folders it was asked for.</summary>
    public class CoreWebView2Environment
    {
        CoreWebView2Environment(string browserExecutableFolder, string userDataFolder)
        {
            BrowserExecutableFolder = browserExecutableFolder;
            UserDataFolder = userDataFolder;
        }

        public string BrowserExecutableFolder { get; }
        public string UserDataFolder { get; }

        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null,
            CoreWebView2EnvironmentOptions options = null)
        {
            return Task.FromResult(new CoreWebView2Environment(browserExecutableFolder, userDataFolder));
        }

        /// <summary>A response for WebResourceRequested handlers.</summary>
        public CoreWebView2WebResourceResponse CreateWebResourceResponse(Stream content, int statusCode, string reasonPhrase, string headers)
        {
            return new CoreWebView2WebResourceResponse(content, statusCode, reasonPhrase, headers);
        }
    }

    /// <summary>Settings of a core.</summary>
    public class CoreWebView2Settings
    {
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
    }

    /// <summary>Kinds of resources a WebResourceRequested filter matches.</summary>
    public enum CoreWebView2WebResourceContext
    {
        All,
        Document,
    }

    /// <summary>The browser core of a WebView2 control. No engine: nothing is loaded or shown.</summary>
    public class CoreWebView2
    {
        readonly Action<string> navigated;

        internal CoreWebView2(CoreWebView2Environment environment, Action<string> navigated)
        {
            Environment = environment;
            this.navigated = navigated;
        }

        public CoreWebView2Environment Environment { get; }
        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();
        public string Source { get; private set; } = "about:blank";

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;
        public event EventHandler<CoreWebView2NewWindowRequestedEventArgs> NewWindowRequested;
        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;
        public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;

        /// <summary>Starts a navigation; it completes later, without success (nothing is loaded).</summary>
        public void Navigate(string uri)
        {
            Source = uri;
            navigated(uri);
        }

        /// <summary>Shows the given HTML: a navigation like Navigate.</summary>
        public void NavigateToString(string htmlContent)
        {
            Navigate("about:blank");
        }

        /// <summary>No script engine: the result is the JSON null.</summary>
        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            return Task.FromResult("null");
        }

        /// <summary>Nothing to print.</summary>
        public void ShowPrintUI()
        {
        }

        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext resourceContext)
        {
        }

        internal void RaiseNavigationCompleted(CoreWebView2NavigationCompletedEventArgs e)
        {
            NavigationCompleted?.Invoke(this, e);
        }
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2InitializationCompletedEventArgs(Exception exception)
        {
            InitializationException = exception;
        }

        public bool IsSuccess => InitializationException == null;
        public Exception InitializationException { get; }
    }

    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
        internal CoreWebView2NavigationStartingEventArgs(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }
        public bool Cancel { get; set; }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2NavigationCompletedEventArgs(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; }
    }

    public class CoreWebView2NewWindowRequestedEventArgs : EventArgs
    {
        public string Uri { get; }
        public bool Handled { get; set; }
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        public string Source { get; }

        public string TryGetWebMessageAsString()
        {
            return null;
        }
    }

    public class CoreWebView2WebResourceRequest
    {
        public string Uri { get; }
    }

    public class CoreWebView2WebResourceResponse
    {
        internal CoreWebView2WebResourceResponse(Stream content, int statusCode, string reasonPhrase, string headers)
        {
            Content = content;
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
        }

        public Stream Content { get; set; }
        public int StatusCode { get; set; }
        public string ReasonPhrase { get; set; }
    }

    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
    {
        public CoreWebView2WebResourceRequest Request { get; }
        public CoreWebView2WebResourceResponse Response { get; set; }
        public CoreWebView2WebResourceContext ResourceContext { get; }
    }
}
