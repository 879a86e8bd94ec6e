/*
 * Keeps a local cache of fetched notifications, plus the ids the user has read or dismissed, and
 * persists all of it as one indented JSON file. Load restores that state, Merge swaps in each new
 * fetch and reports the items that just became visible, and the query and marking methods filter
 * items by IsActive and the two id sets. Every member shares this state under the single _sync
 * lock. Each method that changes anything writes the whole state through SaveNoLock while still
 * holding the lock. Id matching ignores case everywhere.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json;

namespace EVRALIX.EE.Notifications
{
    public class NotificationStore
    {
        private readonly string _filePath;
        private readonly string _legacyFilePath;
        private readonly object _sync = new object();
        private List<NotificationItem> _items = new();
        /// <summary>
        /// Both id sets must keep the case-insensitive comparer whenever they are rebuilt, as Load
        /// does, or lookups against item ids would start to miss.
        /// </summary>
        private HashSet<string> _readIds = new(StringComparer.OrdinalIgnoreCase);
        private HashSet<string> _dismissedIds = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set by each Merge; the next Merge uses it to find stored items whose publish time was
        /// still in the future at that fetch.
        /// </summary>
        public DateTime? LastFetchUtc { get; private set; }

        public NotificationStore(string filePath, string legacyFilePath = null)
        {
            _legacyFilePath = legacyFilePath;
            // The legacy path is stored before this check, but a blank primary path still aborts
            // construction.
            if (string.IsNullOrWhiteSpace(filePath)) throw new ArgumentException("filePath cannot be null or empty", nameof(filePath));
            _filePath = filePath;
        }

        public static string GetDefaultFilePath(string productVersion) {
            var cacheDir = AppDataPaths.CacheDirOf(productVersion);
            return Path.Combine(cacheDir, "notifications.json");
        }

        public static string GetLegacyFilePath(string productVersion) {
            // The version is trimmed, and a null version yields a folder named just "EEMS".
            return Path.Combine(AppDataPaths.LegacyEvralixRoot, "EEMS" + productVersion?.Trim(), "notifications.json");
        }

        public void Load()
        {
            lock (_sync)
            {
                try
                {
                    // If no file exists at the path ResolveForRead returns for the primary and
                    // legacy candidates, the empty in-memory defaults stay as they are.
                    string readPath = AppDataPaths.ResolveForRead(_filePath, new[] { _legacyFilePath });
                    if (!File.Exists(readPath)) return;
                    var json = File.ReadAllText(readPath);
                    var persisted = JsonConvert.DeserializeObject<PersistedState>(json);
                    if (persisted == null) return;
                    // Stored items with a null or empty Id are dropped, and a missing list becomes
                    // empty.
                    _items = persisted.Items?.Where(i => i != null && !string.IsNullOrEmpty(i.Id)).ToList() ?? new List<NotificationItem>();
                    _readIds = new HashSet<string>(persisted.ReadIds ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
                    _dismissedIds = new HashSet<string>(persisted.DismissedIds ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
                    LastFetchUtc = persisted.LastFetchUtc;
                }
                catch (Exception)
                {
                    // Any read or parse failure resets to a blank state, discarding whatever was
                    // assigned before the exception.
                    _items = new List<NotificationItem>();
                    _readIds.Clear();
                    _dismissedIds.Clear();
                    LastFetchUtc = null;
                }
            }
        }

        /// <summary>
        /// Replaces the item set with the freshly fetched list, de-duping by Id.
        /// Newly active items are returned so the caller can show pop-ups only for new notifications.
        /// </summary>
        public IReadOnlyList<NotificationItem> Merge(IEnumerable<NotificationItem> fetched, DateTime nowUtc)
        {
            lock (_sync)
            {
                // Deduplication keeps the first occurrence per id without regard to case, so "A1"
                // followed by "a1" keeps only "A1".
                var incoming = (fetched ?? Enumerable.Empty<NotificationItem>())
                    .Where(i => i != null && !string.IsNullOrEmpty(i.Id))
                    .GroupBy(i => i.Id, StringComparer.OrdinalIgnoreCase)
                    .Select(g => g.First())
                    .ToList();

                // Ids that were pending (publish time still in the future) in the previous fetch. If one
                // is still in this fetch, its publish time has now elapsed, so it should be told to the
                // user as newly-active rather than treated as "known". (Items that left the feed cannot
                // resurface here because _items is replaced wholesale below.)
                var knownIds = new HashSet<string>(_items.Select(i => i.Id), StringComparer.OrdinalIgnoreCase);
                // On the first merge there is no previous fetch, so nowUtc stands in and any
                // stored item published after now counts as pending. Example: fetch at 10:00
                // stores X publishing at 11:00; a merge at 12:00 that still contains X drops it
                // from knownIds, so X is returned if IsActive holds at 12:00.
                var prevFetchUtc = LastFetchUtc ?? nowUtc;
                foreach (var wasPending in _items.Where(i => i.PublishAtUtc > prevFetchUtc))
                    knownIds.Remove(wasPending.Id);

                // Dismissed items are never returned here, even when they are new.
                var newlyActive = incoming
                    .Where(i => i.IsActive(nowUtc) && !knownIds.Contains(i.Id) && !_dismissedIds.Contains(i.Id))
                    .ToList();

                _items = incoming;
                LastFetchUtc = nowUtc;

                // Drop read/dismissed markers for items that no longer exist in the feed.
                var liveIds = new HashSet<string>(_items.Select(i => i.Id), StringComparer.OrdinalIgnoreCase);
                // Pruning is case-insensitive through liveIds, so a marker differing from the feed
                // id only in case survives.
                _readIds.RemoveWhere(id => !liveIds.Contains(id));
                _dismissedIds.RemoveWhere(id => !liveIds.Contains(id));

                // Merge always saves, even when nothing changed, because LastFetchUtc moves
                // forward.
                SaveNoLock();
                return newlyActive;
            }
        }

        public IReadOnlyList<NotificationItem> GetActive(DateTime nowUtc)
        {
            lock (_sync)
            {
                // Newest publish time comes first.
                return _items
                    .Where(i => i.IsActive(nowUtc) && !_dismissedIds.Contains(i.Id))
                    .OrderByDescending(i => i.PublishAtUtc)
                    .ToList();
            }
        }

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

        /// <summary>Count of active notifications the user has hidden.</summary>
        public int GetDismissedCount(DateTime nowUtc)
        {
            lock (_sync)
            {
                return _items.Count(i => i.IsActive(nowUtc) && _dismissedIds.Contains(i.Id));
            }
        }

        /// <summary>
        /// A null id is reported as unread instead of throwing.
        /// </summary>
        public bool IsRead(string id) { lock (_sync) return id != null && _readIds.Contains(id); }

        public int GetUnreadCount(DateTime nowUtc)
        {
            lock (_sync)
            {
                // Unread means active, not dismissed and not in the read set.
                return _items.Count(i => i.IsActive(nowUtc) && !_dismissedIds.Contains(i.Id) && !_readIds.Contains(i.Id));
            }
        }

        public void MarkRead(string id)
        {
            // Null or empty ids are ignored before taking the lock.
            if (string.IsNullOrEmpty(id)) return;
            lock (_sync)
            {
                // The file is written only when the id was not already marked.
                if (_readIds.Add(id))
                    SaveNoLock();
            }
        }

        /// <summary>Marks every currently active notification as read.</summary>
        public void MarkAllRead(DateTime nowUtc)
        {
            lock (_sync)
            {
                bool changed = false;
                foreach (var item in _items.Where(i => i.IsActive(nowUtc)))
                    changed |= _readIds.Add(item.Id);
                if (changed)
                    SaveNoLock();
            }
        }

        /// <summary>Marks every currently active notification as unread.</summary>
        public void MarkAllUnread(DateTime nowUtc)
        {
            lock (_sync)
            {
                bool changed = false;
                foreach (var item in _items.Where(i => i.IsActive(nowUtc)))
                    changed |= _readIds.Remove(item.Id);
                if (changed)
                    SaveNoLock();
            }
        }

        /// <summary>Hides a notification locally.</summary>
        public void Dismiss(string id)
        {
            if (string.IsNullOrEmpty(id)) return;
            lock (_sync)
            {
                // The id need not belong to a stored item; if it is missing from the next fetch,
                // Merge removes it.
                if (_dismissedIds.Add(id))
                    SaveNoLock();
            }
        }

        /// <summary>Restores a previously hidden notification.</summary>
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
        /// Callers must already hold _sync, since this reads the shared collections without
        /// locking.
        /// </summary>
        private void SaveNoLock()
        {
            try
            {
                var persisted = new PersistedState
                {
                    Items = _items,
                    ReadIds = _readIds.ToList(),
                    DismissedIds = _dismissedIds.ToList(),
                    LastFetchUtc = LastFetchUtc
                };
                var dir = Path.GetDirectoryName(_filePath);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                // Writing to a temporary file first keeps the existing file intact if
                // serialization or the write fails; File.Replace needs an existing destination, so
                // a plain move is used the first time.
                var tmp = _filePath + ".tmp";
                File.WriteAllText(tmp, JsonConvert.SerializeObject(persisted, Formatting.Indented));
                if (File.Exists(_filePath)) File.Replace(tmp, _filePath, null);
                else File.Move(tmp, _filePath);
            }
            catch (Exception)
            {
                // Read/dismissed state is best-effort; if writing it fails the user may be re-prompted.
            }
        }

        /// <summary>
        /// The JSON property names here define the on-disk format that Load reads back.
        /// </summary>
        private sealed class PersistedState
        {
            [JsonProperty("items")] public List<NotificationItem> Items { get; set; } = new();
            [JsonProperty("readIds")] public List<string> ReadIds { get; set; } = new();
            [JsonProperty("dismissedIds")] public List<string> DismissedIds { get; set; } = new();
            [JsonProperty("lastFetchUtc")] public DateTime? LastFetchUtc { get; set; }
        }
    }
}
