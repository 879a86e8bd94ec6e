/*
 * Keeps at most three notification toasts stacked upward from the bottom-right corner of the
 * owner's monitor work area. Show drops an item when it is null, when the stack is full, or when
 * its id (compared ignoring case) is already shown. When a toast closes, it leaves the list and
 * the rest are moved down to fill the gap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EE.Notifications;

namespace EVRALIX.EE
{
    /// <summary>
    /// Owns the stack of slide-in toasts. Places them in the monitor's work area
    /// and repositions the rest as toasts close.
    /// </summary>
    public class ToastManager
    {
        private readonly Form _owner;
        /// <summary>
        /// A toast's index in this list is its slot counted from the bottom, with slot 0 the
        /// lowest.
        /// </summary>
        private readonly List<NotificationToast> _visible = new List<NotificationToast>();
        /// <summary>
        /// Items that arrive while three toasts are visible are discarded, not queued.
        /// </summary>
        private const int MaxVisible = 3;
        private const int Spacing = 10;

        public event EventHandler<NotificationItem> ToastClicked;

        public ToastManager(Form owner)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        public void Show(NotificationItem item)
        {
            if (item == null) return;
            if (_visible.Count >= MaxVisible) return;

            // Avoid showing the same item twice if the store fires for an existing id.
            if (_visible.Any(t => string.Equals(t.Item.Id, item.Id, StringComparison.OrdinalIgnoreCase)))
                return;

            var toast = new NotificationToast(item);
            // Each toast's click is raised again with the manager as sender, so subscribers need
            // only this one event.
            toast.ToastClicked += (s, it) => ToastClicked?.Invoke(this, it);
            toast.FormClosed += (s, e) =>
            {
                _visible.Remove(toast);
                Reposition();
            };
            _visible.Add(toast);
            // The toast is positioned before Show, so it appears in its final slot.
            Position(toast, _visible.Count - 1);
            toast.Show(_owner);
        }

        private void Position(NotificationToast toast, int index)
        {
            var screen = Screen.FromControl(_owner).WorkingArea;
            int x = screen.Right - toast.Width - Spacing;
            // With a work-area bottom of 1040 and a toast height of 100, slot 0 gets y = 1040 -
            // 110 = 930 and slot 1 gets y = 820.
            int y = screen.Bottom - (toast.Height + Spacing) * (index + 1);
            toast.Location = new System.Drawing.Point(x, y);
        }

        private void Reposition()
        {
            // The remaining toasts keep their order and are packed downward from slot 0.
            for (int i = 0; i < _visible.Count; i++)
                Position(_visible[i], i);
        }
    }
}
