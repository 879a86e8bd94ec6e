namespace PelriRio.Hosting
{
    /// <summary>
    /// Surfaces license-monitor status transitions and authoritative fatal invalidations to the user.
    /// Implementations may show UI, clear license state, etc. Must not throw; notifiers should handle
    /// their own errors.
    /// </summary>
    public interface ILicenseMonitorNotifier
    {
        /// <summary>
        /// Reports a status transition. Implementations decide what UI (if any) to surface.
        /// </summary>
        void Notify(LicenseMonitorStatus status, string? message = null);

        /// <summary>
        /// Requests that the local license file be cleared after a connected check-in has confirmed the
        /// license is Revoked or Expired. Offline expiry, a transient connectivity blip, or a clock
        /// rollback must never call it.
        /// </summary>
        void RequestLicenseClear();
    }

    /// <summary>
    /// Outcome of the confirm-before-fatal re-verification. ConfirmedRevoked is the only outcome that
    /// leads to <see cref="ILicenseMonitorNotifier.RequestLicenseClear"/>.
    /// </summary>
    public enum FatalConfirmationOutcome
    {
        /// <summary>The re-check still asserts Revoked/Expired. The only outcome that may clear.</summary>
        ConfirmedRevoked,
        /// <summary>The re-check succeeded. Keep running.</summary>
        ResolvedSuccess,
        /// <summary>The re-check hit a transport/connectivity error and could not confirm. Keep running.</summary>
        ResolvedTransient
    }
}
