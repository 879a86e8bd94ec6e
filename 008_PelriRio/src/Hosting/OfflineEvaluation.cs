/*
 * Immutable result of an offline evaluation, holding the resulting status and an optional new
 * last-successful-validation time.
 */
using System;

namespace PelriRio.Hosting
{
    public readonly struct OfflineEvaluation
    {
        public LicenseMonitorStatus Status { get; }

        public DateTime? NewLastSuccessfulValidationUtc { get; }

        public OfflineEvaluation(LicenseMonitorStatus status, DateTime? newLastSuccessfulValidationUtc)
        {
            Status = status;
            NewLastSuccessfulValidationUtc = newLastSuccessfulValidationUtc;
        }
    }
}
