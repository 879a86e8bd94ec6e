/*
 * Carries a license monitor status and an optional message to event handlers.
 */
using System;

namespace PelriRio
{
    public class LicenseMonitorEventArgs : EventArgs
    {
        public LicenseMonitorStatus Status { get; }
        public string? Message { get; }

        public LicenseMonitorEventArgs(LicenseMonitorStatus status, string? message = null)
        {
            Status = status;
            Message = message;
        }
    }
}
