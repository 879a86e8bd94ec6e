/*
 * Holds the fetched notifications together with the user's read and dismissed ids and the last
 * fetch time, all under one lock so the polling thread and UI callers can share it. Ids compare
 * case-insensitively everywhere. Each call that alters state writes it at once to a JSON file
 * through a temporary file. The constructor only records the path, so Load must be called to
 * restore saved state. Merge replaces the item list on each fetch and drops read or dismissed ids
 * whose item has left the feed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace EVRALIX.EE.Notifications
{
    public class NotificationStore
    {
        private readonly object _sync = new object();
        private readonly string _filePath;

        private List<NotificationItem> _items = new List<NotificationItem>();
        private HashSet<string> _readIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private HashSet<string> _dismissedIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public DateTime? LastFetchUtc { get; private set; }

        public NotificationStore(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("filePath cannot be null or empty", nameof(filePath));
            _filePath = filePath;
        }

        /// <summary>Per-user, per-product persistence path.</summary>
        public static string GetDefaultFilePath(string productVersion)
        {
            // The version is trimmed and appended to the folder name, so " 3 " gives "EEMS3", and
            // a null or blank version gives "EEMS".
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "EVRALIX",
                "EEMS" + (string.IsNullOrWhiteSpace(productVersion) ? string.Empty : productVersion.Trim()),
                "notifications.json");
        }

        /// <summary>Loads the persisted file; missing/corrupt state resets to a fresh empty state.</summary>
        public void Load()
        {
            lock (_sync)
            {
                try
                {
                    // A missing file, or a body that deserializes to null, leaves the current
                    // in-memory state unchanged.
                    if (!File.Exists(_filePath))
                        return;

                    string json = File.ReadAllText(_filePath);
                    var state = JsonConvert.DeserializeObject<PersistedState>(json);
                    if (state == null)
                        return;

                    // Items without an Id are dropped, since every lookup keys on it.
                    _items = state.Items?.Where(i => i != null && !string.IsNullOrEmpty(i.Id)).ToList()
                             ?? new List<NotificationItem>();
                    _readIds = new HashSet<string>(state.ReadIds ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
                    _dismissedIds = new HashSet<string>(state.DismissedIds ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
                    LastFetchUtc = state.LastFetchUtc;
                }
                catch
                {
                    // Corrupt or unreadable: reset to fresh empty state.
                    _items = new List<NotificationItem>();
                    _readIds.Clear();
                    _dismissedIds.Clear();
                    LastFetchUtc = null;
                }
            }
        }

        /// <summary>
        /// Reconciles a fetched list into the state: replaces the items with the fetched list,
        /// and prunes read and dismissed ids of items no longer in it.
        /// Returns the items that are genuinely new this fetch (in list, active, Id not previously known).
        /// </summary>
        public IReadOnlyList<NotificationItem> Merge(IEnumerable<NotificationItem> fetched, DateTime nowUtc)
        {
            lock (_sync)
            {
                // When ids repeat within one fetch, only the first occurrence is kept, with ids
                // matched case-insensitively.
                var incoming = (fetched ?? Enumerable.Empty<NotificationItem>())
                    .Where(i => i != null && !string.IsNullOrEmpty(i.Id))
                    .GroupBy(i => i.Id, StringComparer.OrdinalIgnoreCase)
                    .Select(g => g.First())
                    .ToList();

                // "Known" means present in the stored list before this fetch. An item that left
                // the feed and later returns is therefore new again, and its read or dismissed
                // marks have already been pruned.
                var knownIds = new HashSet<string>(
                    _items.Select(i => i.Id),
                    StringComparer.OrdinalIgnoreCase);

                // A notification already banked that was still future-dated at the last fetch
                // (stored clock skew or publish-time delay) was never reported: forget the id so it
                // qualifies as genuinely new once its publish time passes.
                foreach (var i in _items.Where(i => i.PublishAtUtc > (LastFetchUtc ?? nowUtc)))
                    knownIds.Remove(i.Id);

                // Example: a fetch at 12:00 stored an item publishing at 14:00. At an 18:00 fetch
                // its id was removed from knownIds above, and it is now active, so it is reported.
                // At the next fetch LastFetchUtc is 18:00, 14:00 is not after that, and the item
                // stays known. Dismissed ids are never reported.
                var genuinelyNew = incoming
                    .Where(i => i.IsActive(nowUtc) && !knownIds.Contains(i.Id) && !_dismissedIds.Contains(i.Id))
                    .ToList();

                // State is replaced wholesale by the fetched list.
                _items = incoming;
                // Set before saving, so the file and the next Merge's future-dated check use this
                // same time.
                LastFetchUtc = nowUtc;

                var liveIds = new HashSet<string>(_items.Select(i => i.Id), StringComparer.OrdinalIgnoreCase);
                // Pruning runs after genuinelyNew is computed, so the dismissed check above still
                // sees ids from before this fetch.
                _readIds.RemoveWhere(id => !liveIds.Contains(id));
                _dismissedIds.RemoveWhere(id => !liveIds.Contains(id));

                SaveNoLock();
                return genuinelyNew;
            }
        }

        /// <summary>Active items: not expired and not dismissed by the user.</summary>
        public IReadOnlyList<NotificationItem> GetActive(DateTime nowUtc)
        {
            lock (_sync)
            {
                // Newest first. Dismissed items are left to GetDismissed, and expired items appear
                // in neither list, even when dismissed.
                return _items
                    .Where(i => i.IsActive(nowUtc) && !_dismissedIds.Contains(i.Id))
                    .OrderByDescending(i => i.PublishAtUtc)
                    .ToList();
            }
        }

        /// <summary>User-dismissed items still within their window (the Dismissed folder).</summary>
        public IReadOnlyList<NotificationItem> GetDismissed(DateTime nowUtc)
        {
            lock (_sync)
            {
                return _items
                    .Where(i => i.IsActive(nowUtc) && _dismissedIds.Contains(i.Id))
                    .OrderByDescending(i => i.PublishAtUtc)
                    .ToList();
            }
        }

        public int GetDismissedCount(DateTime nowUtc)
        {
            lock (_sync)
            {
                return _items.Count(i => i.IsActive(nowUtc) && _dismissedIds.Contains(i.Id));
            }
        }

        public bool IsRead(string id)
        {
            lock (_sync)
            {
                return id != null && _readIds.Contains(id);
            }
        }

        public int GetUnreadCount(DateTime nowUtc)
        {
            lock (_sync)
            {
                // Uses the same filter as GetActive and also drops read ids, so the count matches
                // the unread part of the visible list.
                return _items.Count(i => i.IsActive(nowUtc)
                                         && !_dismissedIds.Contains(i.Id)
                                         && !_readIds.Contains(i.Id));
            }
        }

        public void MarkRead(string id)
        {
            if (string.IsNullOrEmpty(id)) return;
            lock (_sync)
            {
                // Ids are accepted even when no stored item has them; such entries are dropped at
                // the next Merge. The file is written only when the set actually changed.
                if (_readIds.Add(id))
                    SaveNoLock();
            }
        }

        public void MarkAllRead(DateTime nowUtc)
        {
            lock (_sync)
            {
                bool changed = false;
                // Touches only active items, including dismissed ones, because the filter checks
                // the time window alone.
                foreach (var id in _items.Where(i => i.IsActive(nowUtc)).Select(i => i.Id))
                    changed |= _readIds.Add(id);

                if (changed)
                    SaveNoLock();
            }
        }

        public void MarkAllUnread(DateTime nowUtc)
        {
            lock (_sync)
            {
                bool changed = false;
                // Like MarkAllRead, only active items lose their read mark; marks on inactive
                // items are kept.
                foreach (var id in _items.Where(i => i.IsActive(nowUtc)).Select(i => i.Id))
                    changed |= _readIds.Remove(id);

                if (changed)
                    SaveNoLock();
            }
        }

        /// <summary>Moves an item into the Dismissed folder (persistent user action).</summary>
        public void Dismiss(string id)
        {
            if (string.IsNullOrEmpty(id)) return;
            lock (_sync)
            {
                // Any non-empty id is stored; dismissal hides the item from GetActive and the
                // unread count, and GetDismissed shows it while it stays active.
                if (_dismissedIds.Add(id))
                    SaveNoLock();
            }
        }

        /// <summary>Returns a dismissed item to the main list (persistent user action).</summary>
        public void Undismiss(string id)
        {
            if (string.IsNullOrEmpty(id)) return;
            lock (_sync)
            {
                if (_dismissedIds.Remove(id))
                    SaveNoLock();
            }
        }

        /// <summary>
        /// Must run with _sync held, as every caller here does, so the snapshot matches one
        /// consistent state. Writing a ".tmp" file first and then replacing or moving it into place
        /// means an interrupted write never overwrites the last good file. Any failure leaves the
        /// in-memory change in effect but unsaved.
        /// </summary>
        private void SaveNoLock()
        {
            try
            {
                var state = new PersistedState
                {
                    Items = _items,
                    ReadIds = _readIds.ToList(),
                    DismissedIds = _dismissedIds.ToList(),
                    LastFetchUtc = LastFetchUtc
                };

                string dir = Path.GetDirectoryName(_filePath);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);

                string tempPath = _filePath + ".tmp";
                File.WriteAllText(tempPath, JsonConvert.SerializeObject(state, Formatting.Indented));

                if (File.Exists(_filePath))
                    File.Replace(tempPath, _filePath, null);
                else
                    File.Move(tempPath, _filePath);
            }
            catch
            {
                // Storage failure must never break the caller (UX-only feature).
            }
        }

        /// <summary>
        /// The property initializers give empty lists when a key is absent from the file; an
        /// explicit null still comes through, and Load's null checks cover that case.
        /// </summary>
        private sealed class PersistedState
        {
            [JsonProperty("lastFetchUtc")] public DateTime? LastFetchUtc { get; set; }
            [JsonProperty("items")] public List<NotificationItem> Items { get; set; } = new List<NotificationItem>();
            [JsonProperty("readIds")] public List<string> ReadIds { get; set; } = new List<string>();
            [JsonProperty("dismissedIds")] public List<string> DismissedIds { get; set; } = new List<string>();
        }
    }
}
