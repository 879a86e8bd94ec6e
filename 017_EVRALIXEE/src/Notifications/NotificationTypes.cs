/*
 * JSON helpers and targeting rules for notifications. An enum converter falls back to zero on
 * values it cannot read. An audience filter checks a client version against an optional dotted
 * min/max range and an optional license-type list. Versions are split into integer parts, with "*"
 * as a wildcard, and compared part by part with padding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.EE.Notifications
{
    /// <summary>
    /// Tolerant string-enum converter: an unknown value deserializes to the enum's
    /// underlying-zero member instead of throwing. Forward compatibility - an older
    /// client must not crash (or drop the item) on a value a newer feed writer added.
    /// </summary>
    public class TolerantStringEnumConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                // Any JsonSerializationException from the base takes the fallback, not only an
                // unknown name; a null for a non-nullable enum does too.
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException)
            {
                // For a nullable enum this returns the zero value of the underlying enum, not
                // null.
                Type enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;
                return Enum.ToObject(enumType, 0);
            }
        }
    }

    public class NotificationAudience
    {
        [JsonProperty("minVersion")] public string MinVersion { get; set; }
        [JsonProperty("maxVersion")] public string MaxVersion { get; set; }
        [JsonProperty("licenseTypes")] public List<string> LicenseTypes { get; set; }

        public bool Matches(string clientVersion, string licenseType)
        {
            if (!VersionInRange(clientVersion, MinVersion, MaxVersion))
                return false;

            // A null or empty list allows every license type. A non-empty list rejects a client
            // with no license type and otherwise needs a case-insensitive match.
            if (LicenseTypes != null && LicenseTypes.Count > 0)
            {
                if (string.IsNullOrEmpty(licenseType))
                    return false;
                if (!LicenseTypes.Any(t => string.Equals(t, licenseType, StringComparison.OrdinalIgnoreCase)))
                    return false;
            }

            return true;
        }

        private static bool VersionInRange(string client, string min, string max)
        {
            var clientParts = ParseParts(client, 0);
            if (clientParts == null) return true; // no parseable client version -> don't over-filter

            if (!string.IsNullOrWhiteSpace(min))
            {
                // Min is padded with zeros: client "7.2" against min "7.2.1" compares 0 < 1 and is
                // rejected. A bound that cannot be parsed is ignored.
                var minParts = ParseParts(min, 0);
                if (minParts != null && Compare(clientParts, minParts, 0) < 0)
                    return false;
            }

            if (!string.IsNullOrWhiteSpace(max))
            {
                // Example: max "7.*" parses to [7, int.MaxValue]. Client "7.4.2" compares 4 <
                // int.MaxValue and passes, while "8.0" fails on 8 > 7. A max of "7.2" is padded
                // with int.MaxValue, so "7.2.5" passes as well.
                var maxParts = ParseParts(max, int.MaxValue); // "*" means unbounded
                // Client padded with 0 passes "7.*" trivially
                if (maxParts != null && Compare(clientParts, maxParts, int.MaxValue) > 0)
                    return false;
            }

            return true;
        }

        private static int[] ParseParts(string version, int wildcardValue)
        {
            if (string.IsNullOrWhiteSpace(version))
                return null;
            var tokens = version.Trim().Split('.');
            var parts = new int[tokens.Length];
            for (int i = 0; i < tokens.Length; i++)
            {
                // "*" takes the caller's wildcard value, so in a min it counts as 0. Any other
                // non-integer token, such as the empty one in "7.", makes the whole version
                // unparseable.
                if (tokens[i] == "*")
                    parts[i] = wildcardValue;
                else if (!int.TryParse(tokens[i], out parts[i]))
                    return null;
            }
            return parts;
        }

        /// <summary>Compares dotted parts; missing parts of a count as zero, missing parts of b as padB.</summary>
        private static int Compare(int[] a, int[] b, int padB)
        {
            int len = Math.Max(a.Length, b.Length);
            for (int i = 0; i < len; i++)
            {
                int va = i < a.Length ? a[i] : 0;
                int vb = i < b.Length ? b[i] : padB;
                if (va != vb) return va.CompareTo(vb);
            }
            return 0;
        }
    }
}
