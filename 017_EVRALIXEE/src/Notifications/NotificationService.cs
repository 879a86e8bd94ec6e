/*
 * Runs a background cycle that pulls items from a provider, keeps only those whose audience
 * matches this client, merges them into a NotificationStore and raises events. It also exposes the
 * store's read and dismiss state to callers. Start launches RunLoopAsync once, and each pass calls
 * FetchOnceAsync and then waits a jittered interval. Dispose cancels the shared token source,
 * which ends the pending delay or fetch, and then disposes the provider if it is disposable.
 * Queries read the store at the current UTC time, and each mutator raises NotificationsChanged on
 * the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EVRALIX.EE.Notifications
{
    /// <summary>
    /// Args for <see cref="NotificationService.NewNotificationsArrived"/>: the items newly
    /// added by the last merge.
    /// </summary>
    public class NewNotificationsEventArgs : EventArgs
    {
        public IReadOnlyList<NotificationItem> Items { get; }
        public NewNotificationsEventArgs(IReadOnlyList<NotificationItem> items) { Items = items; }
    }

    /// <summary>
    /// Fetch loop and public API. <see cref="Start"/> runs a background task that delays,
    /// fetches, delays, fetches (with ±10 % jitter) until disposed.
    /// </summary>
    public class NotificationService : IDisposable
    {
        private static readonly TimeSpan DefaultInitialDelay = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan DefaultFetchInterval = TimeSpan.FromHours(6);
        private const double JitterFraction = 0.1;

        /// <summary>
        /// When these events are raised from the fetch loop they fire on a thread-pool thread, so
        /// UI handlers must marshal back to their own thread.
        /// </summary>
        public event EventHandler NotificationsChanged;
        public event EventHandler<NewNotificationsEventArgs> NewNotificationsArrived;

        private readonly INotificationProvider _provider;
        private readonly NotificationStore _store;
        private readonly string _clientVersion;
        private readonly string _licenseType;
        private readonly TimeSpan _initialDelay;
        private readonly TimeSpan _fetchInterval;
        private readonly Random _random = new Random();
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private Task _loopTask;
        private bool _disposed;

        public NotificationService(INotificationProvider provider, NotificationStore store,
            string clientVersion = null, string licenseType = null,
            TimeSpan? initialDelay = null, TimeSpan? fetchInterval = null)
        {
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
            _store = store ?? throw new ArgumentNullException(nameof(store));
            _clientVersion = clientVersion;
            _licenseType = licenseType;
            _initialDelay = initialDelay ?? DefaultInitialDelay;
            _fetchInterval = fetchInterval ?? DefaultFetchInterval;
        }

        public void Start()
        {
            // Calling Start twice, or after Dispose, does nothing, so at most one loop runs per
            // instance.
            if (_loopTask != null || _disposed) return;
            _loopTask = Task.Run(() => RunLoopAsync(_cts.Token));
        }

        public IReadOnlyList<NotificationItem> GetActiveNotifications() => _store.GetActive(DateTime.UtcNow);
        public IReadOnlyList<NotificationItem> GetDismissedNotifications() => _store.GetDismissed(DateTime.UtcNow);
        public int UnreadCount => _store.GetUnreadCount(DateTime.UtcNow);
        public int DismissedCount => _store.GetDismissedCount(DateTime.UtcNow);
        public bool IsRead(string id) => _store.IsRead(id);

        public void MarkRead(string id) { _store.MarkRead(id); RaiseChanged(); }
        public void MarkAllRead() { _store.MarkAllRead(DateTime.UtcNow); RaiseChanged(); }
        public void MarkAllUnread() { _store.MarkAllUnread(DateTime.UtcNow); RaiseChanged(); }
        public void Dismiss(string id) { _store.Dismiss(id); RaiseChanged(); }
        public void Undismiss(string id) { _store.Undismiss(id); RaiseChanged(); }

        private async Task RunLoopAsync(CancellationToken ct)
        {
            try
            {
                await Task.Delay(_initialDelay, ct);
                while (!ct.IsCancellationRequested)
                {
                    await FetchOnceAsync(ct);
                    // FetchOnceAsync swallows fetch failures, so the loop still reaches this delay
                    // and tries again after the next interval.
                    await Task.Delay(ApplyJitter(_fetchInterval), ct);
                }
            }
            catch (OperationCanceledException) { /* Dispose / exit */ }
            catch (Exception) { /* never surface provider failures to the loop */ }
        }

        private async Task FetchOnceAsync(CancellationToken ct)
        {
            // Cancellation is rethrown only when the loop's own token was cancelled. An
            // OperationCanceledException from another source, such as the HttpClient timeout,
            // falls into the general catch, and the loop carries on.
            try
            {
                // A null result is treated as an empty list, and null entries are dropped before
                // the merge.
                IReadOnlyList<NotificationItem> remote = await _provider.FetchAsync(ct);
                // Drop items whose audience this client doesn't match.
                var matched = (remote ?? new List<NotificationItem>())
                    .Where(i => i != null && (i.Audience == null || i.Audience.Matches(_clientVersion, _licenseType)))
                    .ToList();

                IReadOnlyList<NotificationItem> arrived = _store.Merge(matched, DateTime.UtcNow);
                // NotificationsChanged is raised after every successful merge, even when nothing
                // is new. NewNotificationsArrived fires only when Merge returns at least one item.
                RaiseChanged();
                if (arrived.Count > 0)
                    NewNotificationsArrived?.Invoke(this, new NewNotificationsEventArgs(arrived));
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested) { throw; }
            catch (Exception) { /* offline/malformed: keep last list, never break the UI */ }
        }

        private TimeSpan ApplyJitter(TimeSpan interval)
        {
            double factor;
            // Example: NextDouble 0.25 gives a factor of 1 + (-0.5 × 0.1) = 0.95, so a 6 h
            // interval becomes 5.7 h. Factors always fall within [0.9, 1.1).
            lock (_random) factor = 1.0 + (_random.NextDouble() * 2.0 - 1.0) * JitterFraction;
            return TimeSpan.FromMilliseconds(interval.TotalMilliseconds * factor);
        }

        private void RaiseChanged() => NotificationsChanged?.Invoke(this, EventArgs.Empty);

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            try
            {
                // Cancelling first makes the loop's pending Task.Delay throw
                // OperationCanceledException, which RunLoopAsync treats as a normal exit. The loop
                // task itself is not awaited.
                _cts.Cancel();
                _cts.Dispose();
                (_provider as IDisposable)?.Dispose();
            }
            catch { /* disposal is best-effort */ }
        }
    }
}
