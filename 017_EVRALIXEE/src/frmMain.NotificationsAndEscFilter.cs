/*
 * Sets up the main form's notification feature. A loaded store and a service are built from
 * Act_Program.ProdVersion, with a toast manager and a bell button hosted in its own ToolStrip to
 * the right of timeControl1 inside pnlTop. Service events are marshalled onto the form's thread
 * with BeginInvoke, where they update the bell's unread badge or show toasts. Clicking the bell or
 * a toast opens one reusable notification center window. A nested message filter stops TimeControl
 * playback when Esc is pressed.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Controls;
using EVRALIX.EE.Notifications;

namespace EVRALIX.EE
{
    public partial class frmMain : Form
    {
        #region Notifications

        // Filters WM_KEYDOWN VK_ESCAPE so that Esc stops animation playback.
        private sealed class AnimationEscFilter : System.Windows.Forms.IMessageFilter
        {
            private const int WM_KEYDOWN = 0x0100;
            private const int VK_ESCAPE = 0x1B;
            private readonly EVRALIX.Controls.TimeControl _tc;
            internal AnimationEscFilter(EVRALIX.Controls.TimeControl tc) { _tc = tc; }
            public bool PreFilterMessage(ref System.Windows.Forms.Message m)
            {
                // Esc is consumed only while the TimeControl is playing; otherwise false is
                // returned and the key reaches controls normally.
                if (m.Msg == WM_KEYDOWN && (int)m.WParam == VK_ESCAPE && _tc.Play)
                {
                    _tc.PlayOrStop(false);
                    // Returning true swallows this keystroke, so no control receives the Esc that
                    // stopped playback.
                    return true;
                }
                return false;
            }
        }

        private void InitializeNotifications()
        {
            try
            {
                string path = NotificationStore.GetDefaultFilePath(Act_Program.ProdVersion);
                string legacyPath = NotificationStore.GetLegacyFilePath(Act_Program.ProdVersion);
                var store = new NotificationStore(path, legacyPath);
                // The store is loaded before it is handed to the service.
                store.Load();

                _notificationService = new NotificationService(
                    new HttpNotificationProvider(),
                    store,
                    Act_Program.ProdVersion,
                    PelriRio.LicInfo.Policy);

                _toastManager = new ToastManager(this);
                _toastManager.ToastClicked += (s, item) => ShowNotificationCenter();

                // The bell is square, with its side equal to the TimeControl's height, so both
                // line up in the top panel.
                int bellSize = timeControl1.Height;

                _notificationBell = new NotificationBellButton
                {
                    Size = new System.Drawing.Size(bellSize, bellSize),
                    Image = EVRALIX.Common.Graphics.Icons.Render("notification", timeControl1.ImageScalingSize)
                };
                _notificationBell.Click += (s, e) => ShowNotificationCenter();

                // Host the bell in its own ToolStrip.
                _bellHost = new ToolStrip
                {
                    Dock = DockStyle.None,
                    AutoSize = false,
                    GripStyle = ToolStripGripStyle.Hidden,
                    RenderMode = timeControl1.RenderMode,
                    ImageScalingSize = timeControl1.ImageScalingSize,
                    BackColor = timeControl1.BackColor,
                    Padding = new Padding(0)
                };
                _bellHost.Items.Add(_notificationBell);
                pnlTop.Controls.Add(_bellHost);

                PositionBellHost();
                // Re-running the positioning on each pnlTop layout pass keeps the host aligned
                // when the panel resizes.
                pnlTop.Layout += (s, e) => PositionBellHost();

                // Handlers are attached before Start, so events raised once the service runs reach
                // the form.
                _notificationService.NotificationsChanged += OnNotificationsChanged;
                _notificationService.NewNotificationsArrived += OnNewNotificationsArrived;

                FormClosed +=
                    (s, e) => _notificationService?.Dispose();

                _notificationService.Start();
                // The initial badge count is set directly rather than waiting for a change event.
                UpdateNotificationBadge();
            }
            catch (Exception)
            {
            }
        }

        // The host's bounds are recalculated on every layout pass of pnlTop,
        // which keeps the bell at the TimeControl's right edge.
        private void PositionBellHost()
        {
            if (_bellHost == null || timeControl1 == null)
                return;

            // If the host has been detached from pnlTop, it is re-added and brought to the front
            // so siblings do not cover it.
            if (_bellHost.Parent != pnlTop)
            {
                pnlTop.Controls.Add(_bellHost);
                _bellHost.BringToFront();
            }

            _bellHost.Height = timeControl1.Height;
            // Strip is just big enough to contain its single button.
            _bellHost.Width = _notificationBell.Width + 4;

            // For example, if timeControl1.Right is 300 and Top is 4, the host goes to (302, 4),
            // leaving a 2-pixel gap.
            var target = new System.Drawing.Point(
                timeControl1.Right + 2,
                timeControl1.Top);

            // Location is assigned only when it differs, which avoids redundant moves during
            // repeated layout passes.
            if (_bellHost.Location != target)
                _bellHost.Location = target;
        }

        private void OnNotificationsChanged(object sender, EventArgs e)
        {
            // BeginInvoke needs a window handle, so events arriving before the handle exists or
            // after disposal are dropped.
            if (!IsHandleCreated || IsDisposed)
                return;

            BeginInvoke(new Action(UpdateNotificationBadge));
        }

        private void OnNewNotificationsArrived(object sender, NewNotificationsEventArgs e)
        {
            if (!IsHandleCreated || IsDisposed)
                return;

            BeginInvoke(new Action(() =>
            {
                foreach (var item in e.Items)
                {
                    // Items below Info severity produce no toast.
                    if (item.Severity >= NotificationSeverity.Info)
                        _toastManager.Show(item);
                }
            }));
        }

        private void UpdateNotificationBadge()
        {
            if (_notificationBell == null || _notificationService == null)
                return;

            _notificationBell.UnreadCount = _notificationService.UnreadCount;
        }

        private void ShowNotificationCenter()
        {
            if (_notificationService == null)
                return;

            // One center instance is reused and is rebuilt only if none exists yet or the previous
            // one was disposed by closing.
            if (_notificationCenter == null || _notificationCenter.IsDisposed)
            {
                _notificationCenter = new frmNotificationCenter(_notificationService);

                // With a client width of 1000 and a center width of 300, x is 692 and y is 8 below
                // tspMain. PointToScreen converts this client point, so the window opens near the
                // form's top-right corner.
                var anchor = PointToScreen(new System.Drawing.Point(
                    ClientSize.Width - _notificationCenter.Width - 8,
                    tspMain.Bottom + 8));
                _notificationCenter.Location = anchor;
            }

            if (!_notificationCenter.Visible)
                _notificationCenter.Show(this);

            _notificationCenter.Activate();
        }

        #endregion
    }
}
