/*
 * Carries the license monitor's saved timestamps and rollback flag between the state store and the
 * monitoring service.
 */
using System;

namespace PelriRio.Hosting;

public sealed class LicenseMonitorState
{
    public DateTime? LastSuccessUtc { get; set; }

    public DateTime? NextCheckInUtc { get; set; }

    /// <summary>
    /// The monitor sets this to the current UTC time on every save.
    /// </summary>
    public DateTime MaxObservedUtc { get; set; }

    public DateTime? LastVerifiedClockUtc { get; set; }

    public bool RollbackDetected { get; set; }

    public bool IsPersisted { get; set; }
}
