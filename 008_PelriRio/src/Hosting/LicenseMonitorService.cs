using KeyLib;
using Microsoft.Extensions.Hosting;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PelriRio.Hosting;

/// <summary>
/// Hosted loop that validates the licence at startup and then every jittered ValidateInterval.
/// Transient failures go through a retry ladder and then the offline tiers. Fatal answers are
/// confirmed by a second check before the app locks.
/// </summary>
public class LicenseMonitorService : BackgroundService
{
    /// <summary>
    /// Fatal results are rechecked after a random delay between these two bounds.
    /// </summary>
    private static readonly TimeSpan FatalRecheckDelayMin = TimeSpan.FromMinutes(2);
    private static readonly TimeSpan FatalRecheckDelayMax = TimeSpan.FromMinutes(5);
    /// <summary>
    /// Used when no check-in has succeeded this run. Check-in is then forced once under half of
    /// this remains, so 3.5 days before the deadline.
    /// </summary>
    private static readonly TimeSpan AssumedCheckInPeriodWhenUnknown = TimeSpan.FromDays(7);
    /// <summary>
    /// Plus or minus 10%: a 60-minute interval becomes anything from 54 to 66 minutes.
    /// </summary>
    private const double JitterFraction = 0.10;
    /// <summary>
    /// Caps how often an environment change can restart the retry ladder within one cycle, so a
    /// flapping link cannot retry forever.
    /// </summary>
    private const int MaxLadderResetsPerCycle = 2;
    private const int MaxLoggedDetailLength = 300;

    private readonly KeygenWrapper _keygen;
    private readonly LicenseRuntimeConfig _config;
    private readonly ILicenseMonitorNotifier _notifier;
    private readonly LicenseMonitorStateStore _stateStore;
    private readonly string _machineId;
    private readonly string _machineFingerprint;
    private readonly string _licenseKey;
    private readonly Func<bool> _isFatalExpiryExempt;

    private DateTime? _lastSuccessfulValidationUtc;
    private DateTime? _nextCheckInUtc;
    private TimeSpan? _lastKnownCheckInPeriod;
    private bool _rollbackDetected;
    private LicenseMonitorStatus? _lastNotifiedStatus;
    /// <summary>
    /// An int rather than a bool so Interlocked.Exchange can set and consume it atomically across
    /// threads.
    /// </summary>
    private int _environmentChanged;

    // Cancelled by TriggerValidationNow (e.g. on resume) to cut a sleep short.
    private volatile CancellationTokenSource? _wakeSignal;

    public LicenseMonitorService(
        KeygenWrapper keygen,
        LicenseRuntimeConfig config,
        ILicenseMonitorNotifier notifier,
        LicenseMonitorStateStore stateStore,
        string machineId,
        string machineFingerprint,
        string licenseKey,
        Func<bool>? isFatalExpiryExempt = null)
    {
        _keygen = keygen ?? throw new ArgumentNullException(nameof(keygen));
        _config = config ?? throw new ArgumentNullException(nameof(config));
        _notifier = notifier ?? throw new ArgumentNullException(nameof(notifier));
        _stateStore = stateStore ?? throw new ArgumentNullException(nameof(stateStore));
        if (string.IsNullOrWhiteSpace(machineId))
            throw new ArgumentException("machineId cannot be null or empty", nameof(machineId));
        _machineId = machineId;
        // Null becomes empty. Describe skips redaction for an empty key.
        _machineFingerprint = machineFingerprint ?? string.Empty;
        _licenseKey = licenseKey ?? string.Empty;
        // Without a delegate, expiry is never exempt.
        _isFatalExpiryExempt = isFatalExpiryExempt ?? (static () => false);
    }

    protected override async System.Threading.Tasks.Task ExecuteAsync(System.Threading.CancellationToken stoppingToken)
    {
        // Restores the persisted clock before the first cycle, so offline time counts across
        // restarts.
        var loaded = _stateStore.Load();
        _lastSuccessfulValidationUtc = loaded.LastSuccessUtc;
        _nextCheckInUtc = loaded.NextCheckInUtc;
        _rollbackDetected = loaded.RollbackDetected;

        LicenseMonitorLog.Info(
            $"Monitor started. lastSuccess={FormatUtc(_lastSuccessfulValidationUtc)}, " +
            $"nextCheckIn={FormatUtc(_nextCheckInUtc)}, rollbackDetected={_rollbackDetected}");

        // Immediate check at startup
        await RunValidationCycleAsync(stoppingToken);

        while (!stoppingToken.IsCancellationRequested)
        {
            await WaitForNextCycleAsync(stoppingToken);

            // WaitInterruptiblyAsync swallows cancellation, so shutdown has to be checked again
            // here.
            if (stoppingToken.IsCancellationRequested) break;

            await RunValidationCycleAsync(stoppingToken);
        }
    }

    /// <summary>
    /// Waits out a jittered validate interval, but can be cut short by
    /// <see cref="TriggerValidationNow"/>. Returns when the interval elapses
    /// or the service is cancelled.
    /// </summary>
    internal Task WaitForNextCycleAsync(CancellationToken stoppingToken)
        => WaitInterruptiblyAsync(ApplyJitter(_config.ValidateInterval), stoppingToken);

    private async Task WaitInterruptiblyAsync(TimeSpan delay, CancellationToken stoppingToken)
    {
        // Linked to stoppingToken, so either shutdown or TriggerValidationNow ends the delay.
        using var wakeCts = CancellationTokenSource.CreateLinkedTokenSource(stoppingToken);
        // Only a wait in progress can be cut short. A trigger that arrives while no wait is active
        // has no effect.
        _wakeSignal = wakeCts;
        try
        {
            await DelayAsync(delay, wakeCts.Token);
        }
        catch (OperationCanceledException)
        {
            // Woken early, or service shutting down — caller decides.
        }
        finally
        {
            _wakeSignal = null;
        }
    }

    /// <summary>
    /// Cuts a sleep short so the next validation cycle runs immediately.
    /// Called on resume from suspend/hibernate.
    /// </summary>
    public void TriggerValidationNow()
    {
        // Another thread may read the source just before the wait disposes it, so Cancel can hit a
        // disposed instance.
        try { _wakeSignal?.Cancel(); }
        catch (ObjectDisposedException) { /* service already shut down */ }
    }

    /// <summary>
    /// Something relevant to re-validation changed (resume, network up) —
    /// run the next cycle immediately and let the retry ladder restart
    /// once it notices the change.
    /// </summary>
    public void NotifyEnvironmentChanged()
    {
        // The flag is set before waking the wait, so the woken ladder step already sees it.
        System.Threading.Interlocked.Exchange(ref _environmentChanged, 1);
        TriggerValidationNow();
    }

    /// <summary>
    /// True once per environment change — consumed at most once per cycle.
    /// </summary>
    private bool ConsumeEnvironmentChange()
        => System.Threading.Interlocked.Exchange(ref _environmentChanged, 0) == 1;

    private void Notify(LicenseMonitorStatus status, string? message = null)
    {
        // Remembered so a provisional offline notice can be compared against what is already
        // shown.
        _lastNotifiedStatus = status;
        _notifier.Notify(status, message);
    }

    /// <summary>
    /// Urgency order of the statuses this monitor raises, used to keep a
    /// provisional failure from replacing a more urgent status already shown.
    /// </summary>
    private static int Severity(LicenseMonitorStatus status) => status switch
    {
        LicenseMonitorStatus.Ok => 0,
        LicenseMonitorStatus.OfflineGrace => 1,
        LicenseMonitorStatus.CheckInWarning => 2,
        LicenseMonitorStatus.OfflineWarning => 3,
        LicenseMonitorStatus.OfflineExpired => 4,
        LicenseMonitorStatus.CheckInOverdue => 4,
        LicenseMonitorStatus.Expired => 5,
        LicenseMonitorStatus.Revoked => 6,
        _ => 0
    };

    /// <summary>
    /// Virtual so tests can replace real sleeping.
    /// </summary>
    protected virtual System.Threading.Tasks.Task DelayAsync(TimeSpan delay, System.Threading.CancellationToken token)
        => System.Threading.Tasks.Task.Delay(delay, token);

    internal void SeedStateForTesting(DateTime? lastSuccessfulValidationUtc, DateTime? nextCheckInUtc, bool rollbackDetected)
    {
        _lastSuccessfulValidationUtc = lastSuccessfulValidationUtc;
        _nextCheckInUtc = nextCheckInUtc;
        _rollbackDetected = rollbackDetected;
    }

    public static TimeSpan ApplyJitter(TimeSpan interval)
    {
        // NextDouble 0.75 gives 1 + 0.5 × 0.10 = 1.05, i.e. 5% longer.
        var jitter = 1 + ((new Random().NextDouble() * 2 - 1) * JitterFraction);
        return TimeSpan.FromTicks((long)(interval.Ticks * jitter));
    }

    internal async System.Threading.Tasks.Task RunValidationCycleAsync(System.Threading.CancellationToken stoppingToken)
    {
        // One validation per backoff entry plus a final one. Three delays give four attempts, and
        // then the real offline tier.
        var backoff = _config.RetryBackoff ?? LicenseRuntimeConfig.DefaultRetryBackoff;
        var ladderResets = 0;
        for (var attempt = 0; ; attempt++)
        {
            if (stoppingToken.IsCancellationRequested) return;

            // A null response, from a thrown call, falls through to the transient path.
            var response = await TryValidateAsync();

            if (response?.Status == "Success")
            {
                await HandleSuccessAsync();
                return;
            }

            // Checked before the fatal test. CHECKIN_OVERDUE is cured by checking in, not by
            // locking.
            if (response?.ErrorCode == "CHECKIN_OVERDUE")
            {
                LicenseMonitorLog.Warn("Server reports CHECKIN_OVERDUE — attempting immediate cure");
                await HandleCheckInOverdueAsync();
                return;
            }

            if (IsFatalError(response?.ErrorCode))
            {
                // An exempt expiry counts as a full success, including the opportunistic check-in.
                if (IsExemptExpiry(response?.ErrorCode))
                {
                    LicenseMonitorLog.Info(
                        "LICENSE_EXPIRED ignored: this build's release date does not exceed the license's maintenance date.");
                    await HandleSuccessAsync();
                    return;
                }

                await HandleFatalAsync(stoppingToken);
                return;
            }

            // The first transient failure of a ladder shows a soft, provisional
            // offline indicator; the real offline tier is only notified once
            // the retries are exhausted.
            if (attempt == 0)
                HandleOffline(DateTime.UtcNow, provisional: true);

            if (attempt < backoff.Length)
            {
                // A trigger or environment change during this backoff ends it early, so the next
                // attempt runs at once.
                await WaitInterruptiblyAsync(backoff[attempt], stoppingToken);
                if (stoppingToken.IsCancellationRequested) return;

                // An environment change (resume, network up) during the ladder
                // restarts it, up to the allowance, instead of exhausting the
                // ladder on a link that has just come back.
                if (ConsumeEnvironmentChange() && ladderResets < MaxLadderResetsPerCycle)
                {
                    ladderResets++;
                    LicenseMonitorLog.Info($"Retry ladder restarted after an environment change (reset {ladderResets}/{MaxLadderResetsPerCycle})");
                    // A restart repeats attempt 0, which raises the provisional offline notice
                    // again.
                    attempt = -1; // the for-loop increment lands on 0
                    continue;
                }
            }
            else
            {
                // Only here, after the whole ladder, is the true grace, warning or expired tier
                // shown.
                HandleOffline(DateTime.UtcNow);
                return;
            }
        }
    }

    private async System.Threading.Tasks.Task<KeyLib.HeartbeatResponse?> TryValidateAsync()
    {
        try
        {
            // Any exception is mapped to null, so a crash in the call counts as a transient
            // failure, never a fatal one.
            return await _keygen.CheckLicenseStatusAsync(_licenseKey, _machineFingerprint);
        }
        catch
        {
            return null;
        }
    }

    private async System.Threading.Tasks.Task HandleFatalAsync(System.Threading.CancellationToken stoppingToken)
    {
        // A fatal validate result is never trusted at face value — a server
        // glitch would lock the app for every user at once. Confirm after a
        // jittered 2–5 minute delay; only a failed recheck ends the session.
        var span = FatalRecheckDelayMax - FatalRecheckDelayMin;
        // NextDouble 0.5 gives 2 + 3 × 0.5 = 3.5 minutes.
        var delay = FatalRecheckDelayMin + TimeSpan.FromTicks((long)(span.Ticks * new Random().NextDouble()));
        try
        {
            await DelayAsync(delay, stoppingToken);
        }
        catch (System.OperationCanceledException)
        {
            // On shutdown the pending fatal result is dropped without notifying.
            return;
        }

        // A single recheck with no retry ladder. A failed request here counts as transient.
        var recheck = await TryValidateAsync();

        switch (EvaluateFatalRecheck(recheck?.Status, recheck?.ErrorCode))
        {
            case FatalConfirmationOutcome.ResolvedSuccess:
                await HandleSuccessAsync();
                break;

            case FatalConfirmationOutcome.ConfirmedRevoked:
                // ConfirmedRevoked covers every fatal code, so expiry is split out here.
                if (recheck?.ErrorCode == "LICENSE_EXPIRED")
                {
                    if (IsExemptExpiry(recheck.ErrorCode))
                    {
                        LicenseMonitorLog.Info(
                            "LICENSE_EXPIRED ignored on recheck: this build's release date does not exceed the license's maintenance date.");
                        await HandleSuccessAsync();
                    }
                    else
                    {
                        // Expiry locks without clearing the license key: an
                        // expired plan is fixed in place by renewal, not
                        // re-activation.
                        LicenseMonitorLog.Warn("Fatal confirmed as LICENSE_EXPIRED — locking WITHOUT clearing the license");
                        Notify(LicenseMonitorStatus.Expired,
                            "Your license has expired. Please renew your license, then click Retry.");
                    }
                }
                else
                {
                    Notify(LicenseMonitorStatus.Revoked,
                        "Your license has been revoked or this machine was removed from it.");
                    // The only path in this service that asks for the stored licence to be
                    // cleared.
                    _notifier.RequestLicenseClear();
                }
                break;

            case FatalConfirmationOutcome.ResolvedTransient:
                // The server is unreachable — a degraded connection, not a
                // revocation. Fall into the offline tiers like any network
                // outage.
                HandleOffline(DateTime.UtcNow);
                break;
        }
    }

    /// <summary>
    /// Outcome of re-checking the license after a fatal validate answer.
    /// </summary>
    public static FatalConfirmationOutcome EvaluateFatalRecheck(string? recheckStatus, string? recheckErrorCode)
    {
        // Success wins. Anything that is not a known fatal code, null included, counts as
        // transient.
        if (recheckStatus == "Success") return FatalConfirmationOutcome.ResolvedSuccess;
        if (!IsFatalError(recheckErrorCode)) return FatalConfirmationOutcome.ResolvedTransient;
        return FatalConfirmationOutcome.ConfirmedRevoked;
    }

    /// <summary>
    /// Self-cure attempt when the server reports <c>CHECKIN_OVERDUE</c>:
    /// a confirmed check-in immediately followed by a re-validate. If the
    /// re-validate still fails, locks as <c>CheckInOverdue</c> — but the
    /// license key is NEVER cleared for this reason. Only a confirmed fatal
    /// result, handled in <see cref="HandleFatalAsync"/>, ends a session.
    /// </summary>
    private async System.Threading.Tasks.Task HandleCheckInOverdueAsync()
    {
        CheckInResponse? checkInResponse;
        try
        {
            checkInResponse = await _keygen.CheckInAsync(_licenseKey, _machineFingerprint);
        }
        catch (Exception ex)
        {
            LicenseMonitorLog.Warn($"Cure check-in threw: {ex.Message}");
            checkInResponse = null;
        }

        if (checkInResponse?.Status == "Success")
        {
            // Without a NextCheckIn date the previous deadline and period are kept.
            if (checkInResponse.ActivatedData?.NextCheckIn is { } serverCheckIn)
            {
                // The period is measured from local now, so it depends on the local clock agreeing
                // with the server.
                _lastKnownCheckInPeriod = serverCheckIn - DateTime.UtcNow;
                _nextCheckInUtc = checkInResponse.ActivatedData.NextCheckIn;
            }
            LicenseMonitorLog.Info($"Cure check-in OK: nextCheckIn={FormatUtc(_nextCheckInUtc)}");

            // A single re-validate. Any failure here, transient or fatal, locks as CheckInOverdue.
            var validateResponse = await TryValidateAsync();
            if (validateResponse?.Status == "Success")
            {
                LicenseMonitorLog.Info("Cure re-validate: Success — resuming normally");
                await HandleSuccessAsync();
                return;
            }

            LicenseMonitorLog.Warn($"Cure re-validate returned {DescribeValidateOutcome(validateResponse)}");
        }
        else
        {
            // A null response was already logged by the catch above.
            if (checkInResponse != null)
                LicenseMonitorLog.Warn($"Cure check-in FAILED: {DescribeFailure(checkInResponse)}");
        }

        LicenseMonitorLog.Warn("Cure failed — locking (CheckInOverdue, license NOT cleared)");
        Notify(LicenseMonitorStatus.CheckInOverdue,
            "Your license needs to check in with the server. Please stay connected to the Internet and try again.");
    }

    private async System.Threading.Tasks.Task HandleSuccessAsync()
    {
        var now = DateTime.UtcNow;
        _lastSuccessfulValidationUtc = now;
        // Only a success clears the rollback flag. The saved state leaves RollbackDetected at its
        // default.
        _rollbackDetected = false;
        // Save the clock observation BEFORE the check-in: a failed check-in
        // right after success must not discard the fresh success timestamp.
        _stateStore.Save(new LicenseMonitorState
        {
            LastSuccessUtc = now,
            NextCheckInUtc = _nextCheckInUtc,
            MaxObservedUtc = now
        });

        // Runs before Ok is shown. A check-in failure is only logged and still ends in Ok.
        await TryOpportunisticCheckInAsync(now);

        Notify(LicenseMonitorStatus.Ok);
    }

    private async System.Threading.Tasks.Task TryOpportunisticCheckInAsync(DateTime now)
    {
        // With no known deadline, a check-in is always attempted.
        if (_nextCheckInUtc is { } deadline)
        {
            var remaining = deadline - now;
            var period = _lastKnownCheckInPeriod ?? AssumedCheckInPeriodWhenUnknown;
            // Half the period: a 14-day period checks in once under 7 days remain. Past-due
            // deadlines give a negative remaining and always check in.
            var threshold = TimeSpan.FromTicks(period.Ticks / 2);

            if (remaining >= threshold)
            {
                var periodNote = _lastKnownCheckInPeriod.HasValue ? "known" : "assumed";
                LicenseMonitorLog.Info($"Check-in skipped: nextCheckIn={FormatUtc(_nextCheckInUtc)}, remaining={FormatHours(remaining)}h, " +
                    $"threshold={FormatHours(threshold)}h (period={FormatHours(period)}h {periodNote})");
                return;
            }

            LicenseMonitorLog.Info($"Check-in triggered: remaining {FormatHours(remaining)}h < threshold {FormatHours(threshold)}h");
        }
        else
        {
            LicenseMonitorLog.Info("Check-in triggered: no known deadline");
        }

        try
        {
            var result = await _keygen.CheckInAsync(_licenseKey, _machineFingerprint);

            // A success without a NextCheckIn date is logged as a failure and leaves the deadline
            // unchanged.
            if (result?.Status == "Success" && result.ActivatedData?.NextCheckIn.HasValue == true)
            {
                _lastKnownCheckInPeriod = result.ActivatedData.NextCheckIn.Value - now;
                _nextCheckInUtc = result.ActivatedData.NextCheckIn;
                // Saved again so the new deadline survives a restart.
                _stateStore.Save(new LicenseMonitorState
                {
                    LastSuccessUtc = _lastSuccessfulValidationUtc,
                    NextCheckInUtc = _nextCheckInUtc,
                    MaxObservedUtc = now
                });
                LicenseMonitorLog.Info($"Check-in OK: nextCheckIn={FormatUtc(_nextCheckInUtc)} (period={FormatHours(_lastKnownCheckInPeriod.Value)}h), state saved");
            }
            else
            {
                LicenseMonitorLog.Warn($"Check-in FAILED: {DescribeFailure(result)}");
            }
        }
        catch (Exception ex)
        {
            LicenseMonitorLog.Warn($"Check-in threw: {ex.Message}");
        }
    }

    internal void HandleOffline(DateTime now, bool provisional = false)
    {
        var evaluation = EvaluateOffline(
            _lastSuccessfulValidationUtc,
            _rollbackDetected,
            now,
            _config.OfflineGracePeriod,
            _config.OfflineWarningPeriod);

        // Set only on the first offline observation with no stored success and no rollback.
        // Persisting it starts an offline clock that survives restarts.
        if (evaluation.NewLastSuccessfulValidationUtc is { } firstOffline)
        {
            _lastSuccessfulValidationUtc = evaluation.NewLastSuccessfulValidationUtc;
            _stateStore.Save(new LicenseMonitorState
            {
                LastSuccessUtc = _lastSuccessfulValidationUtc,
                NextCheckInUtc = _nextCheckInUtc,
                MaxObservedUtc = now
            });
        }

        // Stays zero when there is still no reference time, as in the rollback case.
        var offlineFor = _lastSuccessfulValidationUtc.HasValue
            ? now - _lastSuccessfulValidationUtc.Value
            : TimeSpan.Zero;

        var notify = evaluation.Status;

        // The provisional path shows grace at most, even if the tier is already warning or
        // expired. Only the exhausted ladder shows the real tier.
        if (provisional)
        {
            // A provisional transient failure is not a confirmed outage: it
            // never replaces a more urgent status that is already shown.
            if (_lastNotifiedStatus.HasValue && Severity(_lastNotifiedStatus.Value) > Severity(LicenseMonitorStatus.OfflineGrace))
            {
                LicenseMonitorLog.Info($"Offline (provisional, first failure): would be {evaluation.Status}, suppressed — {_lastNotifiedStatus} already notified. " +
                    $"offlineFor={FormatHours(offlineFor)}h, lastSuccess={FormatUtc(_lastSuccessfulValidationUtc)}");
                return;
            }

            notify = LicenseMonitorStatus.OfflineGrace;
        }

        LicenseMonitorLog.Info($"Offline{(provisional ? " (provisional, first failure)" : " (retries exhausted)")}: notifying {notify}{(notify == evaluation.Status ? "" : $" (tier would be {evaluation.Status})")}, " +
            $"offlineFor={FormatHours(offlineFor)}h, lastSuccess={FormatUtc(_lastSuccessfulValidationUtc)}, " +
            $"grace={FormatHours(_config.OfflineGracePeriod)}h, warning={FormatHours(_config.OfflineWarningPeriod)}h");

        // OfflineExpired, and any other status, fall into the default branch.
        switch (notify)
        {
            case LicenseMonitorStatus.OfflineGrace:
                Notify(LicenseMonitorStatus.OfflineGrace, "You are currently offline. The license is running in grace mode.");
                break;
            case LicenseMonitorStatus.OfflineWarning:
                Notify(LicenseMonitorStatus.OfflineWarning, "You have been offline for over a week. Please reconnect soon to avoid losing access.");
                break;
            default:
                Notify(LicenseMonitorStatus.OfflineExpired, "The application has been offline for too long. Please reconnect to the Internet.");
                break;
        }
    }

    /// <summary>
    /// Decides which status a loss of Internet should be reported as, and how
    /// the "last success" clock should be updated. On the very first offline
    /// observation the clock is started and the grace tier is reported; later
    /// observations fall back to whatever is stored.
    /// </summary>
    public static OfflineEvaluation EvaluateOffline(
        DateTime? lastSuccessfulValidationUtc,
        bool rollbackDetected,
        DateTime now,
        TimeSpan gracePeriod,
        TimeSpan warningPeriod)
    {
        // No known past validation: without rollback, the first observation
        // starts the clock → treated as grace. With rollbackDetected, there
        // is no stable time reference → expired.
        if (lastSuccessfulValidationUtc is null)
        {
            // The returned timestamp is non-null only for the grace case, which tells
            // HandleOffline to persist it.
            return rollbackDetected
                ? new OfflineEvaluation(LicenseMonitorStatus.OfflineExpired, null)
                : new OfflineEvaluation(LicenseMonitorStatus.OfflineGrace, now);
        }

        // A now earlier than the last success gives a negative duration, which is classified as
        // grace.
        var tier = ClassifyOfflineTier(now - lastSuccessfulValidationUtc.Value, gracePeriod, warningPeriod);
        return new OfflineEvaluation(tier, null);
    }

    /// <summary>
    /// Maps an offline duration onto the grace / warning / expired tiers.
    /// Boundaries are inclusive: exactly at the grace period is still grace,
    /// exactly at the warning period is still warning.
    /// </summary>
    public static LicenseMonitorStatus ClassifyOfflineTier(TimeSpan offlineDuration, TimeSpan gracePeriod, TimeSpan warningPeriod)
    {
        // With grace 3 days and warning 7 days: exactly 3 days is grace, 5 days is warning, and 7
        // days plus a tick is expired.
        if (offlineDuration <= gracePeriod) return LicenseMonitorStatus.OfflineGrace;
        if (offlineDuration <= warningPeriod) return LicenseMonitorStatus.OfflineWarning;
        return LicenseMonitorStatus.OfflineExpired;
    }

    private bool IsExemptExpiry(string? errorCode)
        => errorCode == "LICENSE_EXPIRED" && _isFatalExpiryExempt();

    /// <summary>
    /// Unknown and null codes are not fatal, so they are retried as transient.
    /// </summary>
    public static bool IsFatalError(string? errorCode) => errorCode switch
    {
        "LICENSE_REVOKED" => true,
        "LICENSE_SUSPENDED" => true,
        "LICENSE_EXPIRED" => true,
        "ACCESS_DENIED" => true,
        "MACHINE_NOT_FOUND" => true,
        "LICENSE_NOT_FOUND" => true,
        _ => false
    };

    /// <summary>
    /// "u" formats without converting time zones. Values here are already UTC.
    /// </summary>
    private static string FormatUtc(DateTime? value) => value?.ToString("u") ?? "none";
    /// <summary>
    /// One decimal: 90 minutes prints as "1.5".
    /// </summary>
    private static string FormatHours(TimeSpan value) => value.TotalHours.ToString("F1");

    /// <summary>Log-safe rendering of a failed check-in response.</summary>
    private string DescribeFailure(KeyLib.CheckInResponse? result)
        => result is null
            ? "no response"
            : Describe(result.ErrorCode, result.Status, result.Exception, _licenseKey);

    /// <summary>Log-safe rendering of a failed validate response.</summary>
    private string DescribeValidateOutcome(KeyLib.HeartbeatResponse? response)
        => response is null
            ? "no response"
            : Describe(response.ErrorCode, response.Status, response.Exception, _licenseKey);

    /// <summary>
    /// Log-safe rendering of a failed server response: error code and/or
    /// HTTP status plus the response <c>exception</c> text, with the license
    /// key redacted and the detail collapsed to one truncated line. No
    /// localized message text — that's for the UI; this is the audit trail
    /// for support (why did check-in fail? what did the server say?).
    /// </summary>
    internal static string Describe(string? errorCode, string? status, string? detail, string secret)
    {
        // The error code is preferred, then status, then a fixed fallback.
        var prefix = !string.IsNullOrWhiteSpace(errorCode) ? errorCode
                   : !string.IsNullOrWhiteSpace(status) ? status
                   : "unknown error";

        if (string.IsNullOrWhiteSpace(detail)) return prefix;

        // The key is redacted before collapsing and truncating, so a key cut at the 300-character
        // limit is still replaced.
        if (!string.IsNullOrEmpty(secret))
            detail = detail.Replace(secret, "***", StringComparison.OrdinalIgnoreCase);

        // A null separator splits on any whitespace, so newlines and runs of spaces become single
        // spaces.
        detail = string.Join(" ", detail.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries));
        // A 350-character detail keeps its first 300 characters plus an ellipsis.
        if (detail.Length > MaxLoggedDetailLength)
            detail = detail.Substring(0, MaxLoggedDetailLength) + "…";

        // Skip the detail when it only repeats the prefix.
        if (prefix == detail) return prefix;
        return prefix + " — " + detail;
    }
}
