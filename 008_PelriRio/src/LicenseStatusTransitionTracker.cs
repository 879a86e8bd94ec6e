namespace PelriRio
{
    public class LicenseStatusTransitionTracker
    {
        /// <summary>
        /// Null until the first call, so the first status is always handled.
        /// </summary>
        private LicenseMonitorStatus? _lastHandled;

        // True only when the status differs from the one handled last.
        public bool ShouldHandle(LicenseMonitorStatus newStatus)
        {
            if (_lastHandled == newStatus)
            {
                return false;
            }

            _lastHandled = newStatus;
            return true;
        }
    }
}
