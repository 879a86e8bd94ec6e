/*
 * Sends anonymous usage events to PostHog through one static client that starts only when
 * telemetry is enabled, either by the stored user setting or because an activated demo license
 * locks it on. Init must run first; it records that startup happened, so OnLicenseResolved can
 * start the client later once a license makes Enabled true. Capture stamps each event with the
 * per-installation id, a rolling session id and privacy flags, and drops it when the client is
 * absent or telemetry is off. Shutdown detaches the client under SyncRoot, then flushes and
 * disposes it within a bounded wait. Shared static state is guarded by SyncRoot, and public
 * members swallow their own failures.
 */
using PostHog;
using EVRALIX.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EVRALIX.EE
{
    /// <summary>
    /// Anonymous usage telemetry, sent through PostHog.
    ///
    /// Anonymity contract:
    ///   * The ONLY identifier we ever send is a random UUIDv4 minted on this machine and kept in
    ///     the application settings.
    ///   * No person properties, so we never create user profiles or run geo-lookups.
    /// </summary>
    public static class Telemetry
    {
        /// <summary>PostHog project API key.</summary>
        private const string ProjectApiKey = "<POSTHOG_PROJECT_API_KEY>";
        private const string HostUrl = "https://us.i.posthog.com";

        /// <summary>
        /// Setting name for the persisted installation id; InstallId reads it and rewrites it when
        /// the stored value is unusable.
        /// </summary>
        private const string InstallIdKey = "TelemetryInstallId";
        /// <summary>
        /// Setting holding "1" or "0"; a missing value reads as 1, so telemetry starts enabled.
        /// </summary>
        private const string EnabledKey = "TelemetryEnabled";

        /// <summary>
        /// Bounds exit latency while letting sessions end with a terminal flush attempt.
        /// </summary>
        private static readonly TimeSpan ShutdownTimeout = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Segments one long-running process into separate usage sessions without losing
        /// attribution for activity during a working day.
        /// </summary>
        private static readonly TimeSpan MaxSessionLength = TimeSpan.FromHours(23);

        /// <summary>
        /// Guards the client, the cached consent flag, the session id and start time, and the
        /// install id.
        /// </summary>
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Null until Init succeeds and again after Shutdown; Capture treats null as "drop the
        /// event".
        /// </summary>
        private static IPostHogClient _client;
        private static string _installId;
        /// <summary>
        /// Null means the stored consent has not been read yet; the getter fills it on first use
        /// and the setter overwrites it.
        /// </summary>
        private static bool? _enabled;
        private static string _sessionId;
        /// <summary>
        /// Set by Init even when it returns early, so OnLicenseResolved knows startup has happened
        /// and may retry.
        /// </summary>
        private static bool _initAttempted;
        private static DateTime _sessionStartUtc;

        /// <summary>True when the session carries an activated demo license: usage telemetry is locked on.</summary>
        public static bool IsLockedOn
        {
            get
            {
                // Any failure reading the license info counts as not locked on, so the user's
                // stored choice applies.
                try { return PelriRio.LicInfo.IsActivated && PelriRio.LicInfo.IsDemo; }
                catch { return false; }
            }
        }

        // ------------------------------------------------------------------
        // Consent + identity
        // ------------------------------------------------------------------

        /// <summary>True when events are collected and sent. On for demo sessions; otherwise the user's choice.</summary>
        public static bool Enabled
        {
            get
            {
                // A locked-on session returns true without reading or caching the setting, so the
                // stored choice is left untouched.
                if (IsLockedOn) return true;
                try
                {
                    lock (SyncRoot)
                    {
                        // Read once and cached; later reads come from the cache until the setter
                        // changes it.
                        if (_enabled == null) _enabled = CommonLib.GetSetting(EnabledKey, 1) != 0;   // default ON
                        return _enabled.Value;
                    }
                }
                catch { return false; }
            }
            set
            {
                try
                {
                    lock (SyncRoot)
                    {
                        // Cache and stored value change together under the lock. Disabling does
                        // not stop the client; Capture checks Enabled on each call and drops
                        // events instead. While IsLockedOn is true the getter ignores the saved
                        // value.
                        _enabled = value;
                        CommonLib.SaveSetting(EnabledKey, value ? "1" : "0");
                    }
                }
                catch { }
            }
        }

        // ------------------------------------------------------------------
        // Lifecycle
        // ------------------------------------------------------------------

        /// <summary>
        /// Call once at app start. Order doesn't matter: if Enabled is already true the client starts
        /// here, otherwise OnLicenseResolved() starts it when a demo license activates.
        /// </summary>
        public static void Init()
        {
            // Recorded before any early return so a later OnLicenseResolved call can start the
            // client once Enabled becomes true.
            _initAttempted = true;

            try
            {
                // Unlocked fast path; the check is repeated inside the lock so two concurrent
                // callers cannot create two clients.
                if (_client != null) return;                // already running
                if (string.IsNullOrEmpty(ProjectApiKey)) return;
                // When telemetry is off no client is created; a later OnLicenseResolved call runs
                // Init again.
                if (!Enabled) return;

                lock (SyncRoot)
                {
                    if (_client != null) return;

                    _client = new PostHogClient(new PostHogOptions
                    {
                        ProjectToken = ProjectApiKey,
                        HostUrl = new Uri(HostUrl),
                        // Keep retries small so a flaky network can never hold up shutdown.
                        MaxRetries = 1
                    });
                }
            }
            catch
            {
                // A failed construction leaves the field null, so Capture keeps treating telemetry
                // as not started.
                _client = null;                              // telemetry failure must never surface
            }
        }

        /// <summary>
        /// Called whenever the license info refreshes. When a demo license is active, telemetry is
        /// locked on (it can no longer be disabled), so the client starts here if the app's normal
        /// startup didn't start it.
        /// </summary>
        public static void OnLicenseResolved()
        {
            // A license refresh before startup has called Init starts nothing; Init then evaluates
            // the license state itself.
            if (_initAttempted)
                Init();
        }

        /// <summary>Send one event. Never throws, never blocks the caller for long.</summary>
        public static void Capture(string eventName, Dictionary<string, object> properties = null)
        {
            try
            {
                // Read once into a local so a Shutdown that nulls the field mid-call cannot cause
                // a null dereference here.
                IPostHogClient client = _client;
                if (client == null || string.IsNullOrEmpty(eventName) || !Enabled) return;

                // The caller's dictionary is copied, so the reserved keys below never mutate it;
                // they also overwrite caller entries with the same names.
                var props = properties == null
                    ? new Dictionary<string, object>()
                    : new Dictionary<string, object>(properties);

                // No person profiles: we never identify users, so don't create or update them.
                props["$process_person_profile"] = false;
                // Ties events into per-session funnels in PostHog.
                props["$session_id"] = CurrentSessionId;
                // Never enrich events with the sender's IP address or geolocation. PostHog would
                // otherwise apply its project-default geo-IP enrichment and attach
                // $geoip_* properties to every event.
                props["$geoip_disable"] = true;

                client.Capture(InstallId, eventName, props);
            }
            catch { }
        }

        /// <summary>Flush anything queued and stop. Call on application exit; never throws.</summary>
        public static void Shutdown()
        {
            IPostHogClient client;
            // Swapping the field to null under the lock makes later Capture calls drop events and
            // a second Shutdown return at once.
            lock (SyncRoot)
            {
                client = _client;
                _client = null;
            }
            if (client == null) return;

            try
            {
                // Give up after ShutdownTimeout: a lost event is acceptable, a hung exit is not.
                Task.Run(() =>
                {
                    // Flush and dispose run on a pool thread; if Wait times out, this method
                    // returns while that work continues in the background.
                    try { client.FlushAsync().GetAwaiter().GetResult(); }
                    catch { }
                    finally { try { client.Dispose(); } catch { } }
                }).Wait(ShutdownTimeout);
            }
            catch { }
        }

        /// <summary>Session id for this process, rolled once it has been live for MaxSessionLength.</summary>
        private static string CurrentSessionId
        {
            get
            {
                lock (SyncRoot)
                {
                    var now = DateTime.UtcNow;
                    // Rolls when no id exists or the session is at least MaxSessionLength old:
                    // with a start at hour 0, an event at hour 22 reuses the id, while one at hour
                    // 23 mints a new id and resets the start.
                    if (_sessionId == null || now - _sessionStartUtc >= MaxSessionLength)
                    {
                        _sessionStartUtc = now;
                        _sessionId = NewSessionId(now);
                    }
                    return _sessionId;
                }
            }
        }

        /// <summary>
        /// PostHog convention: 128-bit UUID whose first 48 bits are the session start time in epoch
        /// milliseconds. PostHog reads the embedded timestamp to locate, sort, and bound sessions, so
        /// it must match the real start time.
        /// </summary>
        private static string NewSessionId(DateTime timestampUtc)
        {
            // Milliseconds since the Unix epoch as lowercase hex, zero-padded on the left to 12
            // digits, i.e. the leading 48 bits of the id.
            var timestampHex = ((long)(timestampUtc - DateTime.UnixEpoch).TotalMilliseconds).ToString("x12");
            // A dash-free GUID supplies 32 random hex digits, of which the first 18 are used; with
            // timestampHex "0123456789ab" the result reads "01234567-89ab-7rrr-8rrr-rrrrrrrrrrrr",
            // 36 characters in the 8-4-4-4-12 layout.
            var randomHex = Guid.NewGuid().ToString("N");
            // Version 7 ("7" after the dash group) and RFC 4122 variant 10xx ("8" after it).
            return $"{timestampHex.Substring(0, 8)}-{timestampHex.Substring(8, 4)}-7{randomHex.Substring(0, 3)}" +
                   $"-8{randomHex.Substring(3, 3)}-{randomHex.Substring(6, 12)}";
        }

        /// <summary>Anonymous per-installation id, minted once and stored in the application settings.</summary>
        private static string InstallId
        {
            get
            {
                // Lock-free read after the first call; the lock below only serialises the first
                // lookup or mint.
                if (_installId != null) return _installId;
                lock (SyncRoot)
                {
                    if (_installId != null) return _installId;

                    // A missing, empty or unparseable stored value is replaced by a fresh GUID in
                    // hyphenated "D" form and saved, so the id stays the same across runs once
                    // written.
                    string existing = CommonLib.GetSetting(InstallIdKey, String.Empty);
                    if (!Guid.TryParse(existing, out Guid id))
                    {
                        id = Guid.NewGuid();
                        existing = id.ToString("D");
                        CommonLib.SaveSetting(InstallIdKey, existing);
                    }
                    _installId = existing;
                    return _installId;
                }
            }
        }
    }
}
