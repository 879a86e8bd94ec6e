/*
 * Shows at most one modal license-lock dialog at a time for an owner form. Lock maps a monitor
 * status to a title and decides whether revalidation is offered. It then either refreshes the
 * dialog already open or opens a new one. Unlock closes the tracked dialog.
 */
using System;
using System.Windows.Forms;

namespace PelriRio
{
    public class LicenseLockController
    {
        private readonly Form _owner;
        private readonly ActLicense _license;
        private frmLicenseLock? _current;

        public LicenseLockController(Form owner, ActLicense license)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
            _license = license;
        }

        public void Lock(LicenseMonitorStatus status, string? message)
        {
            var (title, canRevalidate) = Describe(status);

            // A dialog is already tracked, so later statuses only refresh its content instead of
            // stacking a second modal.
            if (_current != null)
            {
                _current.UpdateContent(title, message, canRevalidate);
                return;
            }

            // The revalidate callback exists only for statuses that allow it. It triggers an
            // immediate check on the license, and a null license makes it do nothing.
            var lockForm = new frmLicenseLock(canRevalidate
                ? () => { _license?.TriggerValidationNow(); }
                : null);

            lockForm.UpdateContent(title, message, canRevalidate);
            // The form is tracked before ShowDialog, because ShowDialog blocks; a Lock or Unlock
            // reached while it is open must find this form.
            _current = lockForm;

            lockForm.ShowDialog(_owner);
        }

        public void Unlock()
        {
            var form = _current;
            if (form == null) return;

            // The field is cleared before closing, so a Lock call during the close opens a fresh
            // dialog instead of updating the closing one.
            _current = null;
            form.CloseForReal();
        }

        private static (string Title, bool CanRevalidate) Describe(LicenseMonitorStatus status)
        {
            // Only Revoked forbids revalidation; every other status, including unlisted ones,
            // allows it.
            return status switch
            {
                LicenseMonitorStatus.Revoked => ("License Revoked", false),
                LicenseMonitorStatus.Expired => ("License Expired", true),
                LicenseMonitorStatus.CheckInOverdue => ("License Check-In Required", true),
                _ => ("License Check", true)
            };
        }
    }
}
