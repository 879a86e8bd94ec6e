using System;
using Newtonsoft.Json;

namespace EVRALIX.EE.Notifications
{
    /// <summary>
    /// One entry in the news feed. Read-state and dismiss-state are NOT persisted on the
    /// item — they live in the local store keyed by <see cref="Id"/>.
    /// </summary>
    public class NotificationItem
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("type")] [JsonConverter(typeof(TolerantStringEnumConverter))] public NotificationType Type { get; set; }
        [JsonProperty("severity")] [JsonConverter(typeof(TolerantStringEnumConverter))] public NotificationSeverity Severity { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("summary")] public string Summary { get; set; }
        [JsonProperty("linkUrl")] public string LinkUrl { get; set; }
        /// <summary>
        /// A missing publishAtUtc deserializes to DateTime.MinValue, so the item counts as already
        /// published.
        /// </summary>
        [JsonProperty("publishAtUtc")] public DateTime PublishAtUtc { get; set; }
        [JsonProperty("expireAtUtc")] public DateTime? ExpireAtUtc { get; set; }
        [JsonProperty("audience")] public NotificationAudience Audience { get; set; }

        /// <summary>
        /// The publish time is inclusive and the expiry exclusive: an item whose expiry equals now
        /// is inactive.
        /// </summary>
        public bool IsActive(DateTime nowUtc) =>
            PublishAtUtc <= nowUtc && (!ExpireAtUtc.HasValue || ExpireAtUtc.Value > nowUtc);
    }
}
