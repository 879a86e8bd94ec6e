/*
 * A tool window that lists notifications from a NotificationService as cards, with a search box, a
 * filter of All, Unread or Dismissed, a sort order, and bulk read actions. Every change ends in
 * RebuildList. It re-reads the service, applies the filter, search and order, disposes the old
 * cards and builds new ones. Service changes arrive through NotificationsChanged and are queued
 * onto the UI thread. Typing in the search box is debounced by a 200 ms timer before a rebuild.
 */
using System;
using Timer = System.Windows.Forms.Timer;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EVRALIX.EE.Notifications;

namespace EVRALIX.EE
{
    /// <summary>
    /// Notification center window. Click any non-link part of an item to open it,
    /// click the ✕ to dismiss it (or the ↩ in the dismissed view to restore it).
    /// The list updates in place every time the service raises NotificationsChanged.
    /// </summary>
    public class frmNotificationCenter : Form
    {
        private readonly NotificationService _service;
        private readonly FlowLayoutPanel _list;
        private readonly Label _lblEmpty;
        /// <summary>
        /// Kept in a field so the exact same delegate can be unsubscribed when the form closes.
        /// </summary>
        private readonly EventHandler _changedHandler;
        /// <summary>
        /// One ToolTip is shared by every card's close glyph; DisposeCards clears each child's
        /// entry before disposing the card.
        /// </summary>
        private readonly ToolTip _toolTip = new ToolTip();
        private TextBox _txtSearch;
        private Label _btnClearSearch;
        private Button _btnFilterSort;
        private ContextMenuStrip _filterSortMenu;
        private ToolStripMenuItem _miAll, _miUnread, _miDismissed;
        private ToolStripMenuItem _miNewest, _miOldest;
        private Timer _searchTimer;
        /// <summary>
        /// Starts at All, the default enum value.
        /// </summary>
        private FilterMode _filterMode;
        /// <summary>
        /// False keeps the order the service returns, which the menu labels Newest on Top; true
        /// reverses that list.
        /// </summary>
        private bool _oldestFirst;
        /// <summary>
        /// The last search text actually applied; ApplySearch compares against it to skip needless
        /// rebuilds.
        /// </summary>
        private string _searchText = string.Empty;

        private enum FilterMode { All, Unread, Dismissed }
        private static readonly Color UnreadBackColor = Color.FromArgb(232, 242, 254);
        private static readonly Color ReadBackColor = Color.White;

        /// <summary>
        /// Win32 SendMessage, used only to send EM_SETCUEBANNER to the search box so it shows
        /// placeholder text.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);
        private const int EM_SETCUEBANNER = 0x1501;

        public frmNotificationCenter(NotificationService service)
        {
            _service = service ?? throw new ArgumentNullException(nameof(service));

            Text = "Notifications";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            MaximizeBox = false;
            MinimizeBox = false;
            KeyPreview = true;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(420, 560);
            BackColor = Color.White;
            Font = new Font("Segoe UI", 9f);

            Panel toolbar = BuildToolbar();

            Panel divider = new Panel
            {
                Dock = DockStyle.Top,
                Height = 1,
                BackColor = Color.FromArgb(225, 225, 225)
            };

            _list = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
                BackColor = Color.FromArgb(248, 248, 248),
                Padding = new Padding(6)
            };

            _lblEmpty = new Label
            {
                Text = "You're all caught up.",
                ForeColor = Color.Gray,
                AutoSize = true,
                Margin = new Padding(12)
            };

            // WinForms re-adds docked controls in reverse z-order, so the bottom-most
            // Add call ends up at the top of the form.
            Controls.Add(_list);
            Controls.Add(divider);
            Controls.Add(toolbar);

            // The event may be raised off the UI thread, so the rebuild is queued with
            // BeginInvoke. It is skipped when there is no handle yet or the form is disposed,
            // because BeginInvoke needs a live handle.
            _changedHandler = (s, e) =>
            {
                if (IsHandleCreated && !IsDisposed) BeginInvoke(new Action(RebuildList));
            };
            _service.NotificationsChanged += _changedHandler;
            // Unsubscribes on close so the service no longer holds a reference to this closed
            // window.
            FormClosed += (s, e) => _service.NotificationsChanged -= _changedHandler;

            // The search box has no native handle yet at this point, so ApplyCueBanner defers
            // sending the message.
            ApplyCueBanner();
            // Fills the list once, with the current service state, before the form is shown.
            RebuildList();
        }

        /// <summary>
        /// Toolbar: search box + a "Filter &amp; Sort" button that opens
        /// an All/Unread/Dismissed + Newest/Oldest + Read-all/Unread-all menu.
        /// </summary>
        private Panel BuildToolbar()
        {
            // ClientSize is already 420 wide here, so the button lands at x = 420 - 98 = 322.
            int w = ClientSize.Width;
            Panel toolbar = new Panel { Dock = DockStyle.Top, Height = 38, BackColor = Color.White };

            _btnFilterSort = new Button
            {
                Text = "All  ▾",
                FlatStyle = FlatStyle.System,
                TextAlign = ContentAlignment.MiddleCenter,
                Size = new Size(90, 24),
                Location = new Point(w - 90 - 8, 7)
            };
            // The menu opens directly under the button, aligned with its left edge.
            _btnFilterSort.Click += (s, e) => _filterSortMenu.Show(_btnFilterSort, new Point(0, _btnFilterSort.Height));

            // With the button at 322, the box is 322 - 36 = 286 pixels wide and ends at x = 294.
            _txtSearch = new TextBox
            {
                Location = new Point(8, 8),
                Width = _btnFilterSort.Left - 8 - 18 - 2 - 8 // clear button + small gap, with right margin
            };
            _txtSearch.TextChanged += OnSearchTextChanged;

            // The clear glyph starts hidden; OnSearchTextChanged shows it only while the box holds
            // text.
            _btnClearSearch = new Label
            {
                Text = "✕",
                ForeColor = Color.Gray,
                AutoSize = false,
                Size = new Size(18, 18),
                TextAlign = ContentAlignment.MiddleCenter,
                Cursor = Cursors.Hand,
                Visible = false,
                Location = new Point(_txtSearch.Right + 2, 9)
            };
            _btnClearSearch.Click += (s, e) => ClearSearch();
            _toolTip.SetToolTip(_btnClearSearch, "Clear search");

            toolbar.Controls.Add(_txtSearch);
            toolbar.Controls.Add(_btnClearSearch);
            toolbar.Controls.Add(_btnFilterSort);

            _miAll = MakeMenuItem("All", () => SetFilter(FilterMode.All));
            _miUnread = MakeMenuItem("Unread", () => SetFilter(FilterMode.Unread));
            _miDismissed = MakeMenuItem("Dismissed", () => SetFilter(FilterMode.Dismissed));
            _miNewest = MakeMenuItem("Newest on Top", () => SetSort(false));
            _miOldest = MakeMenuItem("Oldest on Top", () => SetSort(true));
            // The bulk actions only call the service; the list is not rebuilt here.
            ToolStripMenuItem miMarkAllRead = MakeMenuItem("Mark all as read", () => _service.MarkAllRead());
            ToolStripMenuItem miMarkAllUnread = MakeMenuItem("Mark all as unread", () => _service.MarkAllUnread());

            _filterSortMenu = new ContextMenuStrip();
            _filterSortMenu.Items.AddRange(new ToolStripItem[]
            {
                MakeHeader("Filter"),
                _miAll, _miUnread, _miDismissed,
                new ToolStripSeparator(),
                MakeHeader("Sort"),
                _miNewest, _miOldest,
                new ToolStripSeparator(),
                MakeHeader("Actions"),
                miMarkAllRead, miMarkAllUnread
            });

            // Debounce: each keystroke restarts the timer, so the search applies 200 ms after the
            // last one. Tick stops the timer first so it fires only once.
            _searchTimer = new Timer { Interval = 200 };
            _searchTimer.Tick += (s, e) => { _searchTimer.Stop(); ApplySearch(); };

            return toolbar;
        }

        /// <summary>
        /// A disabled, bold menu item used as a section label that cannot be clicked.
        /// </summary>
        private static ToolStripMenuItem MakeHeader(string text)
        {
            return new ToolStripMenuItem(text)
            {
                Enabled = false,
                Font = new Font("Segoe UI", 8.25f, FontStyle.Bold)
            };
        }

        private static ToolStripMenuItem MakeMenuItem(string text, Action onClick)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            // Wraps the action so menu items can be built inline from lambdas.
            item.Click += (s, e) => onClick();
            return item;
        }

        private void OnSearchTextChanged(object sender, EventArgs e)
        {
            // Shows the clear glyph as soon as there is text, without waiting for the debounce.
            _btnClearSearch.Visible = _txtSearch.Text.Length > 0;
            _searchTimer.Stop();
            _searchTimer.Start();
        }

        private void ApplySearch()
        {
            // Skips the rebuild when the text matches what was last applied, for example after
            // typing a letter and deleting it again.
            if (_txtSearch.Text == _searchText) return;
            _searchText = _txtSearch.Text;
            RebuildList();
        }

        private void ClearSearch()
        {
            // Stops any pending tick. Setting Text below raises TextChanged, which restarts the
            // timer, but that later tick finds the text equal to _searchText and does nothing.
            _searchTimer.Stop();
            _txtSearch.Text = string.Empty;
            _searchText = string.Empty;
            RebuildList();
            _txtSearch.Focus();
        }

        private void SetFilter(FilterMode mode)
        {
            _filterMode = mode;
            DeferredRebuild();
        }

        private void SetSort(bool oldestFirst)
        {
            _oldestFirst = oldestFirst;
            DeferredRebuild();
        }

        /// <summary>Rebuild asynchronously so a menu click can finish closing its dropdown safely.</summary>
        private void DeferredRebuild()
        {
            if (IsHandleCreated && !IsDisposed) BeginInvoke(new Action(RebuildList));
            else RebuildList();
        }

        /// <summary>
        /// Refreshes the menu item counts, check marks and button caption before each rebuild. The
        /// caption is the enum name, such as "Unread  ▾".
        /// </summary>
        private void SyncFilterSortUi()
        {
            int all = _service.GetActiveNotifications().Count;
            int unread = _service.UnreadCount;
            int dismissed = _service.DismissedCount;
            _miAll.Text = $"All ({all})";
            _miUnread.Text = $"Unread ({unread})";
            _miDismissed.Text = $"Dismissed ({dismissed})";

            _miAll.Checked = _filterMode == FilterMode.All;
            _miUnread.Checked = _filterMode == FilterMode.Unread;
            _miDismissed.Checked = _filterMode == FilterMode.Dismissed;
            _miNewest.Checked = !_oldestFirst;
            _miOldest.Checked = _oldestFirst;
            _btnFilterSort.Text = _filterMode + "  ▾";
        }

        /// <summary>
        /// Rebuilds the card list from the service's current data. It picks the dismissed or active
        /// set, narrows it to unread items and to search matches, and orders the result before
        /// replacing the cards.
        /// </summary>
        private void RebuildList()
        {
            SyncFilterSortUi();

            bool dismissedView = _filterMode == FilterMode.Dismissed;
            IEnumerable<NotificationItem> items = dismissedView
                ? _service.GetDismissedNotifications()
                : _service.GetActiveNotifications();

            // The Unread filter works on the active set only, since dismissedView is false in this
            // mode.
            if (_filterMode == FilterMode.Unread)
                items = items.Where(i => !_service.IsRead(i.Id));

            // The query is trimmed, so text made only of spaces counts as no search.
            string query = _searchText.Trim();
            if (query.Length > 0)
                items = items.Where(i => MatchesSearch(i, query));

            // The lazy filters run here. The list is then copied so it can be reversed for
            // oldest-first.
            List<NotificationItem> ordered = items.ToList();
            if (_oldestFirst) ordered.Reverse();

            // Suspending layout avoids a relayout on every card that is removed or added.
            _list.SuspendLayout();
            // The old cards are disposed before clearing. _lblEmpty is reused across
            // rebuilds and is only ever added alone.
            DisposeCards();
            _list.Controls.Clear();

            if (ordered.Count == 0)
            {
                _lblEmpty.Text = EmptyStateText(dismissedView, query.Length > 0);
                _list.Controls.Add(_lblEmpty);
            }
            else
            {
                foreach (NotificationItem item in ordered)
                    _list.Controls.Add(BuildItemPanel(item, dismissedView));
            }

            _list.ResumeLayout();
        }

        /// <summary>
        /// Copies the controls to a list first, because disposing a card removes it from
        /// _list.Controls during the loop. _lblEmpty is skipped so it can be reused.
        /// </summary>
        private void DisposeCards()
        {
            foreach (Control card in _list.Controls.Cast<Control>().ToList())
            {
                if (card == _lblEmpty) continue;
                List<Font> fonts = new List<Font>();
                foreach (Control child in card.Controls)
                {
                    _toolTip.SetToolTip(child, null);
                    // Fonts set per label are collected for disposal. Children without their own
                    // font share the form's Font, match it by reference, and are left alone.
                    if (!ReferenceEquals(child.Font, Font)) fonts.Add(child.Font);
                }
                card.Dispose();
                // The collected fonts are disposed after their card, so no live label still uses
                // them.
                foreach (Font f in fonts) f.Dispose();
            }
        }

        private string EmptyStateText(bool dismissedView, bool searching)
        {
            // The search message takes priority, so a search in the dismissed view that finds
            // nothing says no match.
            if (searching) return "No notifications match your search.";
            if (dismissedView) return "No dismissed notifications.";
            return "You're all caught up.";
        }

        /// <summary>
        /// Matches on title, summary, or the displayed type label. For example, "known" finds a
        /// KnownIssue item through "KNOWN ISSUE".
        /// </summary>
        private bool MatchesSearch(NotificationItem item, string query)
        {
            return Contains(item.Title, query)
                || Contains(item.Summary, query)
                || Contains(FormatType(item.Type), query);
        }

        /// <summary>
        /// Case-insensitive ordinal substring test; null or empty text never matches.
        /// </summary>
        private static bool Contains(string text, string query)
        {
            return !string.IsNullOrEmpty(text)
                && text.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Builds one card. It stacks the title, the type-and-time line, the summary and an
        /// optional link from the top, measuring wrapped heights so the card fits its content, then
        /// adds the accent strip and the dismiss or restore glyph.
        /// </summary>
        private Panel BuildItemPanel(NotificationItem item, bool dismissedView)
        {
            bool read = _service.IsRead(item.Id);

            // For example, a list client width of 420 gives 420 - 12 - 8 = 400 for the card and
            // 400 - 14 - 26 = 360 for the text.
            int panelWidth = _list.ClientSize.Width - _list.Padding.Horizontal - 8;
            int accentWidth = 4;
            int innerLeft = accentWidth + 10;
            // Leaves 10 pixels of right padding plus 16 for the close glyph.
            int innerWidth = panelWidth - innerLeft - 10 - 16;

            Panel card = new Panel
            {
                Width = panelWidth,
                BackColor = read ? ReadBackColor : UnreadBackColor,
                Margin = new Padding(3),
                Cursor = Cursors.Hand,
                Tag = item.Id
            };

            int y = 10;

            Label lblTitle = new Label
            {
                Text = item.Title,
                Font = new Font("Segoe UI", 9.5f, read ? FontStyle.Regular : FontStyle.Bold),
                AutoSize = false,
                Location = new Point(innerLeft, y)
            };
            // Title height is measured at the text width so long titles wrap instead of being cut
            // off.
            lblTitle.Size = new Size(innerWidth, MeasureHeight(lblTitle, innerWidth));
            y += lblTitle.Height + 2;

            Label lblType = new Label
            {
                Text = FormatType(item.Type) + "  ·  " + FormatRelativeTime(item.PublishAtUtc),
                ForeColor = Color.FromArgb(120, 120, 120),
                Font = new Font("Segoe UI", 8f),
                AutoSize = false,
                Location = new Point(innerLeft, y),
                Size = new Size(innerWidth, 15)
            };
            y += lblType.Height + 4;

            Label lblSummary = new Label
            {
                Text = item.Summary ?? string.Empty,
                ForeColor = Color.FromArgb(70, 70, 70),
                AutoSize = false,
                Location = new Point(innerLeft, y)
            };
            lblSummary.Size = new Size(innerWidth, MeasureHeight(lblSummary, innerWidth));
            y += lblSummary.Height;

            card.Controls.Add(lblTitle);
            card.Controls.Add(lblType);
            card.Controls.Add(lblSummary);

            // The link is only added when the item has a LinkUrl; clicking it goes through
            // OpenItem, like a click on the card.
            if (!string.IsNullOrEmpty(item.LinkUrl))
            {
                y += 4;
                LinkLabel link = new LinkLabel
                {
                    Text = "Read more",
                    AutoSize = true,
                    Font = new Font("Segoe UI", 8.5f),
                    Location = new Point(innerLeft, y)
                };
                link.LinkClicked += (s, e) => OpenItem(item);
                card.Controls.Add(link);
                y += link.Height;
            }

            // Finalize height before positioning controls that depend on it.
            card.Height = y + 10;

            // The accent strip spans the card's full height, so it must be created after
            // card.Height is set.
            Panel accent = new Panel
            {
                BackColor = SeverityColor(item.Severity),
                Location = new Point(0, 0),
                Size = new Size(accentWidth, card.Height)
            };
            card.Controls.Add(accent);

            // The dismissed view shows a restore glyph that calls Undismiss; the other views show
            // ✕, which calls Dismiss. Neither rebuilds the list here.
            string actionGlyph = dismissedView ? "↩" : "✕";
            Label lblClose = new Label
            {
                Text = actionGlyph,
                ForeColor = Color.Gray,
                Font = new Font("Segoe UI", 8f),
                AutoSize = false,
                Size = new Size(16, 16),
                Location = new Point(panelWidth - 20, 6),
                TextAlign = ContentAlignment.MiddleCenter,
                Cursor = Cursors.Hand
            };
            if (dismissedView)
            {
                _toolTip.SetToolTip(lblClose, "Restore");
                lblClose.Click += (s, e) => _service.Undismiss(item.Id);
            }
            else
            {
                _toolTip.SetToolTip(lblClose, "Dismiss");
                lblClose.Click += (s, e) => _service.Dismiss(item.Id);
            }
            card.Controls.Add(lblClose);
            // Keeps the glyph above every other child of the card.
            lblClose.BringToFront();

            // The close glyph has no OpenItem handler, so dismissing or restoring does not mark
            // the item read.
            card.Click += (s, e) => OpenItem(item);
            lblTitle.Click += (s, e) => OpenItem(item);
            lblSummary.Click += (s, e) => OpenItem(item);
            lblType.Click += (s, e) => OpenItem(item);

            return card;
        }

        /// <summary>
        /// Marks the item read first, then opens its link only if one is set; TryOpen's result is
        /// not used.
        /// </summary>
        private void OpenItem(NotificationItem item)
        {
            _service.MarkRead(item.Id);
            if (!string.IsNullOrEmpty(item.LinkUrl))
                NotificationLinkOpener.TryOpen(item.LinkUrl);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+F focuses the search box and selects its text from anywhere in the window.
            if (keyData == (Keys.Control | Keys.F))
            {
                _txtSearch.Focus();
                _txtSearch.SelectAll();
                return true;
            }
            // Escape clears the search only while the box has focus and holds text; otherwise the
            // key gets the normal handling.
            if (keyData == Keys.Escape && _txtSearch.Focused && _txtSearch.Text.Length > 0)
            {
                ClearSearch();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// EM_SETCUEBANNER needs the native handle, so the message waits for HandleCreated if the
        /// handle does not exist yet.
        /// </summary>
        private void ApplyCueBanner()
        {
            if (_txtSearch == null) return;
            if (_txtSearch.IsHandleCreated) SetCueBanner();
            else _txtSearch.HandleCreated += (s, e) => SetCueBanner();
        }

        private void SetCueBanner()
        {
            // wParam 1 keeps the placeholder visible even while the box has focus.
            SendMessage(_txtSearch.Handle, EM_SETCUEBANNER, 1, "Search notifications…");
        }

        /// <summary>
        /// Measures wrapped text at the given width with unlimited height and adds 2 pixels. It
        /// never returns less than one line of the font, so an empty summary still gets a row.
        /// </summary>
        private static int MeasureHeight(Label label, int width)
        {
            Size proposed = new Size(width, int.MaxValue);
            Size measured = TextRenderer.MeasureText(label.Text, label.Font, proposed,
                TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
            return Math.Max(measured.Height + 2, label.Font.Height);
        }

        private static Color SeverityColor(NotificationSeverity severity)
        {
            // Critical is red, Important orange, and every other severity blue.
            switch (severity)
            {
                case NotificationSeverity.Critical:
                    return Color.FromArgb(217, 48, 37);
                case NotificationSeverity.Important:
                    return Color.FromArgb(232, 145, 12);
                default:
                    return Color.FromArgb(66, 133, 244);
            }
        }

        private static string FormatType(NotificationType type)
        {
            // KnownIssue gets a space between its words; other types show their enum name in upper
            // case.
            if (type == NotificationType.KnownIssue)
                return "KNOWN ISSUE";
            return type.ToString().ToUpperInvariant();
        }

        /// <summary>
        /// Examples: 90 minutes old gives TotalHours 1.5, so "1 h ago"; 45 days old falls through
        /// to a local date. A publish time in the future gives a negative age and shows "just now".
        /// </summary>
        private static string FormatRelativeTime(DateTime publishUtc)
        {
            TimeSpan age = DateTime.UtcNow - publishUtc;
            if (age.TotalMinutes < 1) return "just now";
            if (age.TotalHours < 1) return $"{(int)age.TotalMinutes} min ago";
            if (age.TotalDays < 1) return $"{(int)age.TotalHours} h ago";
            if (age.TotalDays < 30) return $"{(int)age.TotalDays} d ago";
            return publishUtc.ToLocalTime().ToString("MMM d, yyyy");
        }
    }
}
