using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace EVRALIX.EE.Notifications
{
    /// <summary>
    /// Parses the JSON feed into items. One malformed entry never drops the rest of the
    /// feed, and unknown enum strings degrade to the enum's zero value via
    /// <see cref="TolerantStringEnumConverter"/>.
    /// </summary>
    public static class NotificationFeedParser
    {
        // Cap on the number of items read from one feed; entries beyond it are ignored.
        private const int MaxItems = 50;

        public static System.Collections.Generic.List<NotificationItem> Parse(string json)
        {
            var items = new System.Collections.Generic.List<NotificationItem>();
            // Empty input yields an empty list, while invalid JSON throws from JToken.Parse.
            if (string.IsNullOrWhiteSpace(json)) return items;

            JToken root = JToken.Parse(json);
            // The root may be a bare array or an object with a "notifications" array; any other
            // shape yields an empty list.
            JArray array = root as JArray ?? (root?["notifications"] as JArray);
            if (array == null) return items;

            foreach (JToken entry in array)
            {
                // The cap counts accepted items only: with 60 entries of which 5 are rejected, the
                // first 50 valid ones are kept.
                if (items.Count >= MaxItems) break;
                try
                {
                    NotificationItem item = entry.ToObject<NotificationItem>();
                    // Entries missing an id, title or summary are dropped silently.
                    if (item == null || string.IsNullOrWhiteSpace(item.Id) ||
                        string.IsNullOrWhiteSpace(item.Title) || string.IsNullOrWhiteSpace(item.Summary))
                        continue;
                    items.Add(item);
                }
                catch (Exception) { /* one bad entry never drops the feed */ }
            }
            return items;
        }
    }
}
