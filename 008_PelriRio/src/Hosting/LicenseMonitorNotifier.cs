/*
 * Raises heartbeat-status and license-clear events on the thread that owns the given control, so
 * WinForms handlers can touch the UI directly.
 */
using System;
using System.Windows.Forms;

namespace PelriRio.Hosting
{
    public class LicenseMonitorNotifier : ILicenseMonitorNotifier
    {
        private readonly Control _syncControl;

        public event EventHandler<LicenseMonitorEventArgs>? HeartbeatStatusChanged;

        public event EventHandler? LicenseClearRequested;

        public LicenseMonitorNotifier(Control syncControl)
        {
            _syncControl = syncControl ?? throw new ArgumentNullException(nameof(syncControl));
        }

        public void Notify(LicenseMonitorStatus status, string? message = null)
        {
            var args = new LicenseMonitorEventArgs(status, message);

            // From a background thread, the event is posted with BeginInvoke and the call returns
            // without waiting. The control's handle must already exist for this to work.
            if (_syncControl.InvokeRequired)
            {
                _syncControl.BeginInvoke(new Action(() =>
                    HeartbeatStatusChanged?.Invoke(this, args)));
                return;
            }

            HeartbeatStatusChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Uses the same marshalling as Notify and passes empty event arguments.
        /// </summary>
        public void RequestLicenseClear()
        {
            if (_syncControl.InvokeRequired)
            {
                _syncControl.BeginInvoke(new Action(() =>
                    LicenseClearRequested?.Invoke(this, EventArgs.Empty)));
                return;
            }

            LicenseClearRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
