/*
 * A borderless, always-on-top popup that shows one notification's title and summary beside a strip
 * coloured by severity. It appears without taking focus. A click on the body, title or summary
 * raises ToastClicked with the item and then closes. The ✕ closes it without raising the event,
 * and an 8-second Windows Forms timer closes it if nobody does. With a manual start position, the
 * caller must set Location before showing it.
 */
using System;
using Timer = System.Windows.Forms.Timer;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EE.Notifications;

namespace EVRALIX.EE
{
    /// <summary>
    /// Frameless toast. Click raises ToastClicked and closes the toast.
    /// Auto-closes after a few seconds.
    /// </summary>
    internal class NotificationToast : Form
    {
        /// <summary>
        /// Auto-close delay in milliseconds (8 seconds).
        /// </summary>
        private const int AutoCloseMs = 8000;
        private readonly Timer _timer;

        public NotificationItem Item { get; }

        public event EventHandler<NotificationItem> ToastClicked;

        /// <summary>
        /// Returning true lets the toast appear without taking keyboard focus from the window the
        /// user is working in.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public NotificationToast(NotificationItem item)
        {
            Item = item;

            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(360, 96);
            BackColor = Color.White;
            Font = new Font("Segoe UI", 9f);
            Cursor = Cursors.Hand;

            // Critical items get a red strip; every other severity gets orange.
            Panel accent = new Panel
            {
                BackColor = item.Severity == NotificationSeverity.Critical
                    ? Color.FromArgb(217, 48, 37)
                    : Color.FromArgb(232, 145, 12),
                Dock = DockStyle.Left,
                Width = 4
            };

            // Width minus 48 keeps the title and summary clear of the close glyph at Width - 26.
            Label lblTitle = new Label
            {
                Text = item.Title,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                AutoEllipsis = true,
                Location = new Point(14, 10),
                Size = new Size(Width - 48, 18)
            };

            Label lblSummary = new Label
            {
                Text = item.Summary ?? string.Empty,
                ForeColor = Color.FromArgb(80, 80, 80),
                AutoEllipsis = true,
                Location = new Point(14, 32),
                Size = new Size(Width - 48, 48)
            };

            Label lblClose = new Label
            {
                Text = "✕",
                ForeColor = Color.Gray,
                AutoSize = false,
                Size = new Size(20, 20),
                Location = new Point(Width - 26, 6),
                TextAlign = ContentAlignment.MiddleCenter
            };
            // The close glyph only closes; it does not raise ToastClicked.
            lblClose.Click += (s, e) => Close();

            Controls.Add(lblTitle);
            Controls.Add(lblSummary);
            Controls.Add(lblClose);
            Controls.Add(accent);

            // Draws a 1-pixel silver frame; Width - 1 and Height - 1 keep the right and bottom
            // edges inside the form.
            Paint += (s, e) =>
            {
                e.Graphics.DrawRectangle(Pens.Silver, 0, 0, Width - 1, Height - 1);
            };

            // A single local handler serves all three click targets. It raises the event before
            // closing.
            void OnClick(object s, EventArgs e)
            {
                ToastClicked?.Invoke(this, Item);
                Close();
            }
            Click += OnClick;
            lblTitle.Click += OnClick;
            lblSummary.Click += OnClick;

            // The Windows Forms timer ticks on the UI thread, so its Close call needs no
            // marshalling.
            _timer = new Timer { Interval = AutoCloseMs };
            _timer.Tick += (s, e) => Close();
            _timer.Start();

            // The timer is disposed when the form closes by any path, which stops further ticks.
            FormClosed += (s, e) => _timer.Dispose();
        }
    }
}
