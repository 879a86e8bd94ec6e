using EVRALIX.Controls;
using EVRALIX.EE.Notifications;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE;

public partial class frmMain : Form
{
    #region Notifications

    /// <summary>Initializes the notification service, toast manager, and bell button.</summary>
    private void InitializeNotifications()
    {
        try
        {
            var store = new NotificationStore(NotificationStore.GetDefaultFilePath(Act_Program.ProdVersion));
            store.Load();

            var provider = new HttpNotificationProvider(null);
            _notificationService = new NotificationService(provider, store, Act_Program.ProdVersion);

            _toastManager = new ToastManager(this);
            _toastManager.ToastClicked += (_, _) => ShowNotificationCenter();

            // Create bell button, hosted in its own ToolStrip inside pnlTop.
            _notificationBell = new NotificationBellButton
            {
                Size = new Size(timeControl1.Height, timeControl1.Height),
                Image = (Image)LoadImage("notification_bell"),
            };
            _notificationBell.Click += (_, _) => ShowNotificationCenter();

            _bellHost = new ToolStrip
            {
                Dock = DockStyle.None,
                AutoSize = false,
                GripStyle = ToolStripGripStyle.Hidden,
                RenderMode = timeControl1.RenderMode,
                ImageScalingSize = timeControl1.ImageScalingSize,
                BackColor = timeControl1.BackColor,
                Padding = new Padding(0),
            };
            _bellHost.Items.Add(_notificationBell);
            pnlTop.Controls.Add(_bellHost);
            // The host is shown, and the bell is placed and sized here.
            _bellHost.Visible = true;

            PositionBellHost();
            pnlTop.Layout += (_, _) => PositionBellHost();

            _notificationService.NotificationsChanged += OnNotificationsChanged;
            _notificationService.NewNotificationsArrived += OnNewNotificationsArrived;

            // The service is disposed on close so its checking stops with the form.
            FormClosed += (_, _) => _notificationService?.Dispose();

            _notificationService.Start();
            UpdateNotificationBadge();
        }
        catch (Exception)
        {
            // Notification system is non-critical — don't crash the app
        }
    }

    /// <summary>
    /// Places the bell host to the right of the TimeControl inside <c>pnlTop</c>.
    /// </summary>
    private void PositionBellHost()
    {
        if (_bellHost == null || timeControl1 == null)
            return;

        // Re-adds the host if something has detached it from pnlTop, and brings it to the front so
        // other controls in the panel don't cover it.
        if (_bellHost.Parent != pnlTop)
        {
            pnlTop.Controls.Add(_bellHost);
            _bellHost.BringToFront();
        }

        _bellHost.Height = timeControl1.Height;
        // Four extra pixels give the ToolStrip room around the bell so the button isn't clipped.
        _bellHost.Width = _notificationBell.Width + 4;

        var newLocation = new Point(timeControl1.Right + 2, timeControl1.Top);
        // The location is only assigned when it changes, because pnlTop.Layout calls this method
        // again and an unconditional assignment could trigger further layout passes.
        if (_bellHost.Location != newLocation)
            _bellHost.Location = newLocation;
    }

    /// <summary>Called when notification state changes — dispatches to UI thread.</summary>
    private void OnNotificationsChanged(object sender, EventArgs e)
    {
        // Without a window handle BeginInvoke throws, so events that arrive before the handle
        // exists or after disposal are dropped.
        if (!IsHandleCreated || IsDisposed)
            return;

        // BeginInvoke marshals the badge update onto the UI thread and returns without waiting, so
        // the raising thread is never blocked by the form.
        BeginInvoke(new Action(UpdateNotificationBadge));
    }

    /// <summary>Called when genuinely new notifications arrive — shows toast popups.</summary>
    private void OnNewNotificationsArrived(object sender, NewNotificationsEventArgs e)
    {
        if (!IsHandleCreated || IsDisposed)
            return;

        // Toasts are created on the UI thread, and the loop runs there too, so the handler returns
        // at once.
        BeginInvoke(new Action(() =>
        {
            foreach (var item in e.Items)
            {
                // Only items at Info severity or above become toasts; anything ranked lower still
                // changes the badge count but never pops up.
                if (item.Severity >= NotificationSeverity.Info)
                    _toastManager.Show(item);
            }
        }));
    }

    /// <summary>Updates the bell button badge count.</summary>
    private void UpdateNotificationBadge()
    {
        if (_notificationBell == null || _notificationService == null)
            return;

        _notificationBell.UnreadCount = _notificationService.UnreadCount;
    }

    /// <summary>Opens (or creates) the notification center popup.</summary>
    private void ShowNotificationCenter()
    {
        if (_notificationService == null)
            return;

        // A closed center is disposed, so a fresh one is built and placed; an open one is reused
        // and only activated.
        if (_notificationCenter == null || _notificationCenter.IsDisposed)
        {
            _notificationCenter = new frmNotificationCenter(_notificationService);

            // Position: right-aligned, just below the top strip's bottom edge
            var screenPos = PointToScreen(new Point(
                ClientSize.Width - _notificationCenter.Width - 8,
                tspMain.Bottom + 8));
            _notificationCenter.Location = screenPos;
        }

        if (!_notificationCenter.Visible)
            _notificationCenter.Show(this);

        _notificationCenter.Activate();
    }

    #endregion
}
