/*
 * One feed entry as read from JSON, with a time window that decides whether it is currently shown.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.EE.Notifications
{
    public class NotificationItem
    {
        [JsonProperty("id")] public string Id { get; set; }

        /// <summary>
        /// Unknown type or severity strings become the enum's zero value instead of failing the
        /// whole item.
        /// </summary>
        [JsonProperty("type")]
        [JsonConverter(typeof(TolerantStringEnumConverter))]
        public NotificationType Type { get; set; }

        [JsonProperty("severity")]
        [JsonConverter(typeof(TolerantStringEnumConverter))]
        public NotificationSeverity Severity { get; set; }

        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("summary")] public string Summary { get; set; }
        [JsonProperty("linkUrl")] public string LinkUrl { get; set; }

        /// <summary>
        /// Non-nullable, so an entry without publishAtUtc keeps DateTime.MinValue and counts as
        /// already published.
        /// </summary>
        [JsonProperty("publishAtUtc")] public DateTime PublishAtUtc { get; set; }
        [JsonProperty("expireAtUtc")] public DateTime? ExpireAtUtc { get; set; }
        [JsonProperty("audience")] public NotificationAudience Audience { get; set; }

        /// <summary>
        /// Publish time is inclusive and expiry exclusive: with publish 10:00 and expiry 12:00,
        /// 11:59 is active but 12:00 is not.
        /// </summary>
        public bool IsActive(DateTime nowUtc)
        {
            if (PublishAtUtc > nowUtc)
                return false;
            if (ExpireAtUtc != null)
                return ExpireAtUtc.Value > nowUtc;
            return true;
        }
    }
}
