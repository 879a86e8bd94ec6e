/*
 * Shows at most three notification toasts owned by a form and stacks them upward from the
 * bottom-right corner of the owner's screen working area. The _visible list is the shared state:
 * Show adds to it, each toast's close handler removes from it, and Reposition restacks what
 * remains by list index so gaps close.
 */
using EVRALIX.EE.Notifications;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public class ToastManager
    {
        private const int MaxVisible = 3;
        private const int Spacing = 10;

        private readonly Form _owner;
        private readonly List<NotificationToast> _visible = new();

        public event EventHandler<NotificationItem> ToastClicked;

        public ToastManager(Form owner)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        public void Show(NotificationItem item)
        {
            // A null item, a fourth toast, or an Id already showing (compared ignoring case) is
            // dropped, not queued.
            if (item == null || _visible.Count >= MaxVisible) return;
            if (_visible.Any(t => string.Equals(t.Item.Id, item.Id, StringComparison.OrdinalIgnoreCase))) return;

            var toast = new NotificationToast(item);
            toast.ToastClicked += (s, it) => ToastClicked?.Invoke(this, it);
            toast.FormClosed += (s, e) =>
            {
                _visible.Remove(toast);
                Reposition();
            };
            _visible.Add(toast);
            // The toast is added first, so Count - 1 is its slot.
            Position(toast, _visible.Count - 1);
            toast.Show(_owner);
        }

        private void Position(NotificationToast toast, int index)
        {
            var screen = Screen.FromControl(_owner).WorkingArea;
            int x = screen.Right - toast.Width - Spacing;
            // Each slot sits one toast height plus spacing above the one below it; for an 80-pixel
            // toast, index 0 gets y = Bottom - 90 and index 1 gets Bottom - 180.
            int y = screen.Bottom - (toast.Height + Spacing) * (index + 1);
            toast.Location = new System.Drawing.Point(x, y);
        }

        private void Reposition()
        {
            for (int i = 0; i < _visible.Count; i++)
                Position(_visible[i], i);
        }
    }
}
