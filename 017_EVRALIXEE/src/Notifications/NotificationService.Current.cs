/*
 * Runs a background polling loop that pulls notifications from a provider, keeps those whose
 * audience matches this client's version and license type, and merges them into a
 * NotificationStore. After each successful fetch it raises NotificationsChanged, plus
 * NewNotificationsArrived when the store reports items not seen before. User actions such as
 * reading or dismissing go straight to the store and also raise NotificationsChanged. Fetch-driven
 * events fire on a thread-pool thread, action-driven ones on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EVRALIX.EE.Notifications
{
    /// <summary>
    /// Carries only the items the store classed as genuinely new in one merge, not the full list.
    /// </summary>
    public class NewNotificationsEventArgs : EventArgs
    {
        public IReadOnlyList<NotificationItem> Items { get; }

        public NewNotificationsEventArgs(IReadOnlyList<NotificationItem> items)
        {
            Items = items;
        }
    }

    public class NotificationService : IDisposable
    {
        private static readonly TimeSpan DefaultInitialDelay = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan DefaultFetchInterval = TimeSpan.FromHours(6);
        private const double JitterFraction = 0.1;

        private readonly INotificationProvider _provider;
        private readonly NotificationStore _store;
        private readonly string _clientVersion;
        private readonly string _licenseType;
        private readonly TimeSpan _initialDelay;
        private readonly TimeSpan _fetchInterval;

        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private readonly Random _random = new Random();
        private Task _loopTask;
        private bool _disposed;

        public event EventHandler NotificationsChanged;
        public event EventHandler<NewNotificationsEventArgs> NewNotificationsArrived;

        public NotificationService(
            INotificationProvider provider,
            NotificationStore store,
            string clientVersion = null,
            string licenseType = null,
            TimeSpan? initialDelay = null,
            TimeSpan? fetchInterval = null)
        {
            // Provider and store are required; a null version lets every version check pass, and a
            // null license type fails any audience that lists license types.
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
            _store = store ?? throw new ArgumentNullException(nameof(store));
            _clientVersion = clientVersion;
            _licenseType = licenseType;
            _initialDelay = initialDelay ?? DefaultInitialDelay;
            _fetchInterval = fetchInterval ?? DefaultFetchInterval;
        }

        /// <summary>Begins the background fetch loop. Idempotent.</summary>
        public void Start()
        {
            // The loop starts at most once per instance; after Dispose, or once the loop has
            // ended, Start does nothing.
            if (_loopTask != null || _disposed)
                return;
            _loopTask = Task.Run(() => RunLoopAsync(_cts.Token));
        }

        public IReadOnlyList<NotificationItem> GetActiveNotifications()
        {
            return _store.GetActive(DateTime.UtcNow);
        }

        public IReadOnlyList<NotificationItem> GetDismissedNotifications()
        {
            return _store.GetDismissed(DateTime.UtcNow);
        }

        public int UnreadCount => _store.GetUnreadCount(DateTime.UtcNow);

        public int DismissedCount => _store.GetDismissedCount(DateTime.UtcNow);

        public bool IsRead(string id) => _store.IsRead(id);

        public void MarkRead(string id)
        {
            _store.MarkRead(id);
            RaiseChanged();
        }

        public void MarkAllRead()
        {
            _store.MarkAllRead(DateTime.UtcNow);
            RaiseChanged();
        }

        public void MarkAllUnread()
        {
            _store.MarkAllUnread(DateTime.UtcNow);
            RaiseChanged();
        }

        /// <summary>Moves a notification to the Dismissed folder (persistent user action).</summary>
        public void Dismiss(string id)
        {
            _store.Dismiss(id);
            RaiseChanged();
        }

        /// <summary>Returns a notification from the Dismissed folder back to the main list.</summary>
        public void Undismiss(string id)
        {
            _store.Undismiss(id);
            RaiseChanged();
        }

        /// <summary>
        /// Cancelling the token, which Dispose does, ends the loop from either delay or from an
        /// in-flight fetch. Any other exception that reaches here also ends the loop, and no later
        /// Start call restarts it.
        /// </summary>
        private async Task RunLoopAsync(CancellationToken ct)
        {
            try
            {
                await Task.Delay(_initialDelay, ct);
                while (!ct.IsCancellationRequested)
                {
                    await FetchOnceAsync(ct);
                    await Task.Delay(ApplyJitter(_fetchInterval), ct);
                }
            }
            catch (OperationCanceledException)
            {
                // Normal shutdown path.
            }
            catch (Exception)
            {
            }
        }

        private async Task FetchOnceAsync(CancellationToken ct)
        {
            // Only a cancellation of the loop's own token propagates; a provider timeout or any
            // other failure is absorbed, and the loop just waits for the next interval.
            try
            {
                // A null result is treated as an empty list, which the store then reconciles as
                // every item having left the feed.
                var fetched = await _provider.FetchAsync(ct) ?? new List<NotificationItem>();
                var filtered = fetched
                    .Where(i => i != null
                                && (i.Audience == null || i.Audience.Matches(_clientVersion, _licenseType)))
                    .ToList();

                var genuinelyNew = _store.Merge(filtered, DateTime.UtcNow);

                // Raised on every successful fetch, even when nothing in the store changed.
                RaiseChanged();
                if (genuinelyNew.Count > 0)
                    NewNotificationsArrived?.Invoke(this, new NewNotificationsEventArgs(genuinelyNew));
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                throw; // surfaces in the loop's cancellation handling
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Spreads fetches by up to 10% either way: with the 6-hour default and NextDouble() =
        /// 0.75, factor = 1 + (0.5 × 0.1) = 1.05, so the next wait is 6.3 hours; the range runs
        /// from 5.4 hours to just under 6.6.
        /// </summary>
        private TimeSpan ApplyJitter(TimeSpan interval)
        {
            double factor;
            // Random is not thread-safe, so each use locks on the instance.
            lock (_random)
            {
                factor = 1.0 + ((_random.NextDouble() * 2.0 - 1.0) * JitterFraction);
            }
            return TimeSpan.FromMilliseconds(interval.TotalMilliseconds * factor);
        }

        private void RaiseChanged()
        {
            NotificationsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The loop task is not awaited; cancelling the token lets it finish on its own. Exceptions
        /// during teardown are ignored.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            try
            {
                _cts.Cancel();
                _cts.Dispose();
                (_provider as IDisposable)?.Dispose();
            }
            catch { }
        }
    }
}
