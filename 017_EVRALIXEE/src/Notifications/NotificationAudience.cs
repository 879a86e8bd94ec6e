/*
 * Decides whether a notification targets this client by testing an optional version range and an
 * optional license list. Matches runs the range test first. VersionInRange turns each dotted
 * version into an int array with ParseParts and orders the arrays with Compare. A '*' segment or a
 * missing trailing segment takes the low or high value that suits the bound being tested.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace EVRALIX.EE.Notifications
{
    /// <summary>
    /// Version/license filter attached to a notification. Null or empty fields match anything;
    /// an unparseable client version matches everything (never strand a notification).
    /// </summary>
    public class NotificationAudience
    {
        [JsonProperty("minVersion")] public string MinVersion { get; set; }
        [JsonProperty("maxVersion")] public string MaxVersion { get; set; }
        [JsonProperty("licenseTypes")] public System.Collections.Generic.List<string> LicenseTypes { get; set; }

        public bool Matches(string clientVersion, string licenseType)
        {
            if (!VersionInRange(clientVersion, MinVersion, MaxVersion)) return false;

            // A null or empty list accepts any license, including a null one; a non-empty list
            // needs a non-empty licenseType that equals one entry, ignoring case.
            if (LicenseTypes != null && LicenseTypes.Count > 0)
            {
                if (string.IsNullOrEmpty(licenseType)) return false;
                if (!LicenseTypes.Any(t => string.Equals(t, licenseType, StringComparison.OrdinalIgnoreCase)))
                    return false;
            }
            return true;
        }

        // A '*' segment acts as a wildcard: lowest for the minimum, highest for the maximum.
        private static bool VersionInRange(string client, string min, string max)
        {
            int[] clientParts = ParseParts(client, 0);
            if (clientParts == null) return true;

            if (!string.IsNullOrWhiteSpace(min))
            {
                int[] minParts = ParseParts(min, 0);
                // A bound that fails to parse is skipped, so it never excludes the client.
                if (minParts != null && Compare(clientParts, minParts, 0) < 0) return false;
            }
            if (!string.IsNullOrWhiteSpace(max))
            {
                int[] maxParts = ParseParts(max, int.MaxValue);
                // Example: max "3" parses to [3] and is padded with int.MaxValue, so client "3.2"
                // compares 2 with int.MaxValue and stays in range; max "2.*" becomes [2,
                // int.MaxValue] and admits every 2.x.
                if (maxParts != null && Compare(clientParts, maxParts, int.MaxValue) > 0) return false;
            }
            return true;
        }

        private static int[] ParseParts(string version, int wildcardValue)
        {
            if (string.IsNullOrWhiteSpace(version)) return null;
            string[] pieces = version.Trim().Split('.');
            var parts = new int[pieces.Length];
            for (int i = 0; i < pieces.Length; i++)
            {
                // Any non-numeric segment rejects the whole string, including the empty segment in
                // "1..2".
                if (pieces[i] == "*") parts[i] = wildcardValue;
                else if (!int.TryParse(pieces[i], out parts[i])) return null;
            }
            return parts;
        }

        private static int Compare(int[] a, int[] b, int padB)
        {
            int n = Math.Max(a.Length, b.Length);
            for (int i = 0; i < n; i++)
            {
                // The client side always pads with 0, so client "3" equals min "3.0.0".
                int x = i < a.Length ? a[i] : 0;
                int y = i < b.Length ? b[i] : padB;
                if (x != y) return x.CompareTo(y);
            }
            return 0;
        }
    }
}
