// Stand-in for Microsoft.Web.WebView2.WinForms.WebView2. The served control needs the Windows-only
// WebView2 runtime and throws under Mono, so this plain control takes its place: it paints its
// background and shows no page. EnsureCoreWebView2Async succeeds and raises
// CoreWebView2InitializationCompleted; each navigation raises NavigationStarting and later
// NavigationCompleted without success, because nothing is loaded. Only the members that 008, 013
// and 017 call.
using System.ComponentModel;
using System.Threading;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    /// <summary>Creation settings the designer sets (to null).</summary>
    public class CoreWebView2CreationProperties
    {
    }

    /// <summary>A browser control with no engine.</summary>
    public class WebView2 : Control, ISupportInitialize
    {
        Color defaultBackgroundColor = Color.White;

        public WebView2()
        {
            BackColor = defaultBackgroundColor;
        }

        /// <summary>Null until EnsureCoreWebView2Async has run.</summary>
        [Browsable(false)]
        public CoreWebView2 CoreWebView2 { get; private set; }

        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public Color DefaultBackgroundColor
        {
            get => defaultBackgroundColor;
            set { defaultBackgroundColor = value; BackColor = value; }
        }

        public double ZoomFactor { get; set; } = 1.0;

        public bool AllowExternalDrop { get; set; } = true;

        /// <summary>The page shown; setting it navigates there.</summary>
        public Uri Source
        {
            get => CoreWebView2 == null ? null : new Uri(CoreWebView2.Source);
            set
            {
                if (CoreWebView2 == null)
                    EnsureCoreWebView2Async();
                CoreWebView2.Navigate(value.AbsoluteUri);
            }
        }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;
        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        /// <summary>Creates the core once and raises CoreWebView2InitializationCompleted.</summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2(environment, Navigated);
                CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(null));
            }
            return Task.CompletedTask;
        }

        public void NavigateToString(string htmlContent)
        {
            if (CoreWebView2 == null)
                throw new InvalidOperationException("CoreWebView2 is not initialized yet.");
            CoreWebView2.NavigateToString(htmlContent);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        /// <summary>
        /// A navigation was asked for: NavigationStarting now, NavigationCompleted (not a success:
        /// nothing is loaded) once the caller has returned, as the real control raises it later.
        /// </summary>
        void Navigated(string uri)
        {
            NavigationStarting?.Invoke(this, new CoreWebView2NavigationStartingEventArgs(uri));
            var core = CoreWebView2;
            SendOrPostCallback completed = _ =>
            {
                var e = new CoreWebView2NavigationCompletedEventArgs(false);
                core.RaiseNavigationCompleted(e);
                NavigationCompleted?.Invoke(this, e);
            };
            var context = SynchronizationContext.Current;
            if (context != null)
                context.Post(completed, null);
            else
                completed(null);
        }
    }
}
