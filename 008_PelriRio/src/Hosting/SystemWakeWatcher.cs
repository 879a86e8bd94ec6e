using System;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace PelriRio.Hosting
{
    /// <summary>
    /// Observes OS resume-from-sleep and network-availability events and turns them into a single
    /// callback. A long sleep (the laptop case) means the host's scheduled monitor was suspended with the
    /// machine; without an event-driven trigger the next check could be up to the full grace window away,
    /// because the host only sleeps until the next known check time. Waking the monitor early on resume
    /// keeps re-validation prompt and also immediately notices a revocation that happened while offline.
    ///
    /// Resume and network-change events routinely arrive in bursts, so triggers are coalesced with a small
    /// debounce so the monitor runs once per burst, not once per event.
    /// </summary>
    public sealed class SystemWakeWatcher : IDisposable
    {
        /// <summary>
        /// With resume at 10:00:00 and network at 10:00:20, only one callback runs. A trigger at
        /// 10:00:31 fires again.
        /// </summary>
        internal static readonly TimeSpan DebouncePeriod = TimeSpan.FromSeconds(30);

        private readonly Action _onWake;
        private readonly object _gate = new();
        private DateTime? _lastTriggeredUtc;
        private bool _disposed;

        public SystemWakeWatcher(Action onWake)
        {
            _onWake = onWake ?? throw new ArgumentNullException(nameof(onWake));
            try
            {
                // These are static events, so Dispose must remove the handlers or they keep this
                // instance alive and calling back.
                SystemEvents.PowerModeChanged += OnPowerModeChanged;
                NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
            }
            catch (Exception ex)
            {
                // Subscription is best-effort: the scheduled loop and mid-session heartbeat still bound
                // detection even if wake events cannot be observed on this machine.
                LicenseMonitorLog.Warn("Wake watcher could not subscribe to system events: " + ex.Message);
            }
        }

        private void OnPowerModeChanged(object? sender, PowerModeChangedEventArgs e)
        {
            // Suspend and status-change notifications are ignored. Only a resume can trigger.
            if (e.Mode != PowerModes.Resume) return;
            Raise("power resume");
        }

        private void OnNetworkAvailabilityChanged(object? sender, NetworkAvailabilityEventArgs e)
        {
            // Losing the network never triggers. Only regaining it does.
            if (!e.IsAvailable) return;
            Raise("network available");
        }

        private void Raise(string reason)
        {
            // Suppressed triggers return before logging, so a burst writes one log line.
            if (!TryTrigger(DateTime.UtcNow)) return;
            LicenseMonitorLog.Info($"Wake signal ({reason}) — re-validating");
            try
            {
                // This runs on the OS event thread. The catch keeps handler exceptions out of the
                // event source.
                _onWake();
            }
            catch (Exception ex)
            {
                LicenseMonitorLog.Warn("Wake signal handler threw: " + ex.Message);
            }
        }

        /// <summary>
        /// Records a trigger unless one already fired within <see cref="DebouncePeriod"/>. Returns false
        /// for ignored triggers. Internal so the debounce logic is unit-testable without real OS events.
        /// </summary>
        internal bool TryTrigger(DateTime nowUtc)
        {
            lock (_gate)
            {
                // Once disposed, an event already in flight is dropped.
                if (_disposed) return false;
                // The first trigger always passes. The window counts from the last accepted
                // trigger, so a steady stream still fires every 30 seconds.
                if (_lastTriggeredUtc.HasValue && nowUtc - _lastTriggeredUtc.Value < DebouncePeriod)
                    return false;
                _lastTriggeredUtc = nowUtc;
                return true;
            }
        }

        public void Dispose()
        {
            lock (_gate)
            {
                if (_disposed) return;
                // The flag is set under the lock and handlers are removed outside it, so a second
                // Dispose returns early.
                _disposed = true;
            }
            try
            {
                SystemEvents.PowerModeChanged -= OnPowerModeChanged;
                NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailabilityChanged;
            }
            catch (Exception ex)
            {
                LicenseMonitorLog.Warn("Wake watcher could not unsubscribe from system events: " + ex.Message);
            }
        }
    }
}
