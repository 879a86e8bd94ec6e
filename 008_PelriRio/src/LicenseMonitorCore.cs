namespace PelriRio
{
    /// <summary>
    /// High-level license state used by periodic re-validation host services.
    /// </summary>
    public enum LicenseMonitorStatus
    {
        Ok,                  // Active and within check-in window
        OfflineGrace,        // No new confirmation; grace window active
        OfflineWarning,      // No new confirmation; grace enters warning zone
        OfflineExpired,      // Grace window elapsed
        CheckInWarning,      // Server expects user soon
        CheckInOverdue,      // Server demands immediate check-in
        /// <summary>
        /// Only Expired and Revoked carry a server verdict. The Offline values come from local
        /// grace timing and never justify clearing the licence.
        /// </summary>
        Expired,             // Server confirmed the license is expired
        Revoked              // Server confirmed the license was revoked
    }

    /// <summary>
    /// Trust state for the hidden LicenseTerms record beside an activation file. The activation key
    /// remains the authority; the record only explains why a license was revoked.
    /// </summary>
    public enum LicenseRecordTrust
    {
        Trusted,
        Unsigned,   // Legacy/local/import compatibility record (activation MAC lacks record signing).
        /// <summary>
        /// A Tampered record never decides validity, because the activation key remains
        /// authoritative.
        /// </summary>
        Tampered    // Present/readable but malformed or forged; never trusted.
    }
}
