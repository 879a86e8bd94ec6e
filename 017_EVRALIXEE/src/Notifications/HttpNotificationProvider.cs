using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EVRALIX.EE.Notifications
{
    /// <summary>
    /// Provider that pulls the notification feed from an HTTPS location with an ETag
    /// conditional GET. Network failures, non-success responses and oversized bodies all
    /// propagate as exceptions; the service catches them and keeps its last merged list
    /// intact, meaning the app is fully usable offline. A <see cref="HttpStatusCode.NotModified"/>
    /// response returns the previously parsed result.
    /// </summary>
    public class HttpNotificationProvider : INotificationProvider, IDisposable
    {
        public const string DefaultFeedUrl = "https://vendor.example/eems/notifications/v1.json";

        // A handful of small entries; cap the body to 256 KB so a misbehaving feed can't balloon.
        private const int MaxResponseBytes = 256 * 1024;

        /// <summary>
        /// One client per provider is reused for every fetch and disposed with the provider.
        /// </summary>
        private readonly HttpClient _http;
        private readonly string _feedUrl;
        private string _etag;
        private System.Collections.Generic.IReadOnlyList<NotificationItem> _lastResult = new System.Collections.Generic.List<NotificationItem>();

        public HttpNotificationProvider(string feedUrl = null)
        {
            _feedUrl = string.IsNullOrWhiteSpace(feedUrl) ? DefaultFeedUrl : feedUrl;
            // With the default buffered send, a body over MaxResponseBytes makes SendAsync throw
            // HttpRequestException, and a timeout surfaces as TaskCanceledException.
            _http = new HttpClient
            {
                Timeout = TimeSpan.FromSeconds(10),
                MaxResponseContentBufferSize = MaxResponseBytes
            };
            _http.DefaultRequestHeaders.Add("app-identifier", "eems-app");
        }

        public async Task<System.Collections.Generic.IReadOnlyList<NotificationItem>> FetchAsync(CancellationToken cancellationToken)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, _feedUrl))
            {
                // A conditional request is sent only after an earlier fetch stored an ETag.
                if (!string.IsNullOrEmpty(_etag)) request.Headers.TryAddWithoutValidation("If-None-Match", _etag);

                using (HttpResponseMessage response = await _http.SendAsync(request, cancellationToken))
                {
                    // This check must precede EnsureSuccessStatusCode, because 304 is outside 2xx
                    // and would otherwise throw.
                    if (response.StatusCode == HttpStatusCode.NotModified) return _lastResult;

                    response.EnsureSuccessStatusCode();
                    string json = await response.Content.ReadAsStringAsync(cancellationToken);
                    var parsed = NotificationFeedParser.Parse(json);
                    // The ETag and cache are updated only after Parse succeeds, so a body that
                    // fails to parse forces a full fetch next time. A response without an ETag
                    // clears it.
                    _etag = response.Headers.ETag?.Tag;
                    _lastResult = parsed;
                    return parsed;
                }
            }
        }

        public void Dispose() => _http.Dispose();
    }
}
