/*
 * Fetches the notification feed over HTTP as a conditional GET and passes the body to
 * NotificationFeedParser. The entity tag and the parsed list from the last successful fetch are
 * kept as a pair, so a 304 reply returns the same list again without parsing anything.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EVRALIX.EE.Notifications
{
    public class HttpNotificationProvider : INotificationProvider, IDisposable
    {
        public const string DefaultFeedUrl = "https://notifications.example/eems/notifications/v1.json";

        /// <summary>
        /// Caps how much of the response body HttpClient buffers; a larger body makes the send
        /// throw instead of returning.
        /// </summary>
        private const int MaxResponseBytes = 256 * 1024;

        private readonly HttpClient _http;
        private readonly string _feedUrl;
        private string _etag;
        private System.Collections.Generic.IReadOnlyList<NotificationItem> _lastResult
            = new System.Collections.Generic.List<NotificationItem>();

        public HttpNotificationProvider(string feedUrl = null)
        {
            _feedUrl = string.IsNullOrWhiteSpace(feedUrl) ? DefaultFeedUrl : feedUrl;
            // The 10-second Timeout cancels independently of the caller's token, so a timeout
            // surfaces as a cancellation the caller did not request.
            _http = new HttpClient
            {
                Timeout = TimeSpan.FromSeconds(10),
                MaxResponseContentBufferSize = MaxResponseBytes
            };
            _http.DefaultRequestHeaders.Add("app-identifier", "eems-app");
        }

        public async Task<System.Collections.Generic.IReadOnlyList<NotificationItem>> FetchAsync(
            CancellationToken cancellationToken)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, _feedUrl))
            {
                if (!string.IsNullOrEmpty(_etag))
                    request.Headers.TryAddWithoutValidation("If-None-Match", _etag); // incl. quotes

                using (var response = await _http.SendAsync(request, cancellationToken))
                {
                    if (response.StatusCode == HttpStatusCode.NotModified)
                        return _lastResult; // nothing new; already reconciled
                    response.EnsureSuccessStatusCode();

                    string json = await response.Content.ReadAsStringAsync(cancellationToken);
                    var items = NotificationFeedParser.Parse(json);
                    // The tag and cached list change only after parsing succeeds, so a body that
                    // fails to parse never becomes the cached result; a reply without an ETag
                    // header clears the tag and makes the next request unconditional.
                    _etag = response.Headers.ETag?.Tag;
                    _lastResult = items;
                    return items;
                }
            }
        }

        public void Dispose() => _http.Dispose();
    }
}
