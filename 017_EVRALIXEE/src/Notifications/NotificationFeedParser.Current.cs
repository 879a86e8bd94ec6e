using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace EVRALIX.EE.Notifications
{
    /// <summary>
    /// Caps the parsed list at 50 items and drops entries missing id, title or summary.
    /// </summary>
    public static class NotificationFeedParser
    {
        private const int MaxItems = 50;

        /// <summary>
        /// Parses JSON of shape { "notifications": [ { ... }, ... ] }.
        /// Items that fail to deserialize are skipped.
        /// </summary>
        public static List<NotificationItem> Parse(string json)
        {
            var result = new List<NotificationItem>();
            if (string.IsNullOrWhiteSpace(json))
                return result;
            // Accept both the envelope { "notifications": [...] } and a
            // bare top-level array [...].
            JToken root = JToken.Parse(json);
            // A root that is neither an array nor an object holding a "notifications" array yields
            // an empty list.
            var array = root as JArray ?? root["notifications"] as JArray;
            if (array == null)
                return result;

            foreach (var token in array)
            {
                // Counts accepted items only, so skipped entries do not use up the 50 slots.
                if (result.Count >= MaxItems)
                    break;

                try
                {
                    var item = token.ToObject<NotificationItem>();
                    // Id, title and summary are required because the store keys on Id and the list
                    // shows title and summary.
                    if (item == null
                        || string.IsNullOrWhiteSpace(item.Id)
                        || string.IsNullOrWhiteSpace(item.Title)
                        || string.IsNullOrWhiteSpace(item.Summary))
                    {
                        continue;
                    }
                    result.Add(item);
                }
                catch (Exception)
                {
                    // Tolerant deserialization: skip the malformed item, keep the rest.
                }
            }
            return result;
        }
    }
}
