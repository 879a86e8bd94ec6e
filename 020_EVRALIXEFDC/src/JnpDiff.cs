using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Compares two decks field by field.
    /// Flattens each deck to dotted leaf paths -- "model_inputs.eems_time_step",
    /// "model_physics[8].power_plant" -- and reports which leaves were added,
    /// removed, or changed, in the terms a modeller set the fields in.
    /// </summary>
    /// <remarks>
    /// Field comparison answers what a modeller did between one edition and the
    /// next of a deck:
    ///   - which settings they touched (eeorden_x changed, 0.1 -> 0.0, say)
    ///   - which elements were added or removed
    ///
    /// Numbers are compared within <see cref="RelativeTolerance"/>. String
    /// comparison is exact, because case and whitespace are part of a path, a
    /// file name, a date, and a reason.
    /// </remarks>
    public static class JnpDiff
    {
        /// <summary>
        /// Numbers are compared as numbers, so that a deck rewritten by another
        /// tool reports a setting changed only when its value moved by more than
        /// this relative amount.
        /// </summary>
        public const double RelativeTolerance = 1e-10;

        /// <summary>
        /// The leaves the engine writes itself. They name the engine that ran, and
        /// reporting them would drown the settings a modeller changed.
        /// </summary>
        private static readonly HashSet<string> Stamped = new HashSet<string>(StringComparer.Ordinal)
        {
            "version_id.eems_version",
            "version_id.eems_date"
        };

        /// <summary>
        /// This is the leaf that switches a branch on or off; see SwitchedOff.
        /// </summary>
        private const string EnabledLeaf = "enabled";

        /// <summary>
        /// Compares the two decks field by field.
        ///
        /// Text that is not a valid deck reads as having no fields at all.
        /// </summary>
        public static DeckDiff Compare(string previousJson, string currentJson)
        {
            var diff = new DeckDiff();

            // Invalid or empty text gives no leaves, so every leaf of the other deck reads as
            // added or removed.
            var before = Flatten(previousJson);
            var after = Flatten(currentJson);

            // Stamps are read before the loops skip those leaves, so they stay out of the change
            // lists but still reach VersionMoved.
            diff.VersionBefore = Stamp(before);
            diff.VersionAfter = Stamp(after);

            foreach (var leaf in before)
            {
                if (Stamped.Contains(leaf.Key)) continue;

                if (!after.TryGetValue(leaf.Key, out var now))
                {
                    // Removed and added leaves are never marked inactive; only changed values are
                    // checked against a switched-off branch.
                    diff.Removed.Add(new DeckChange(leaf.Key, DeckChangeKind.Removed, Render(leaf.Value), string.Empty));
                }
                else if (!SameValue(leaf.Value, now))
                {
                    // Both decks are consulted, so a branch switched on or off in this edit still
                    // counts as active.
                    diff.Changed.Add(new DeckChange(leaf.Key, DeckChangeKind.Changed, Render(leaf.Value), Render(now),
                        inactive: SwitchedOff(leaf.Key, before, after)));
                }
            }

            foreach (var leaf in after)
            {
                if (Stamped.Contains(leaf.Key)) continue;
                if (!before.ContainsKey(leaf.Key))
                {
                    diff.Added.Add(new DeckChange(leaf.Key, DeckChangeKind.Added, string.Empty, Render(leaf.Value)));
                }
            }

            return diff;
        }

        /// <summary>
        /// Whether a change happened inside a branch that is switched off.
        ///
        /// A branch is switched off when its <c>enabled</c> leaf is false in both
        /// decks; any enclosing branch switched off that way makes the change
        /// inactive, because a value there can be rewritten and still do nothing.
        /// </summary>
        private static bool SwitchedOff(string path, Dictionary<string, JValue> before, Dictionary<string, JValue> after)
        {
            // Every enclosing prefix is tried: for "a.b[2].c" it checks "a.enabled" and then
            // "a.b[2].enabled".
            for (var cut = path.IndexOf('.'); cut > 0; cut = path.IndexOf('.', cut + 1))
            {
                var guard = path.Substring(0, cut) + "." + EnabledLeaf;
                // Only a real boolean false counts. A string "false", or a leaf missing on either
                // side, switches nothing off.
                if (before.TryGetValue(guard, out var was) && after.TryGetValue(guard, out var now)
                    && was.Type == JTokenType.Boolean && now.Type == JTokenType.Boolean
                    && !was.Value<bool>() && !now.Value<bool>())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Flattens a deck to its leaves, keyed by dotted path with bracketed list indices.
        /// Arrays are flattened inline (each element uses its index), not recursed as new sub-diffs.
        /// </summary>
        public static Dictionary<string, JValue> Flatten(string json)
        {
            var leaves = new Dictionary<string, JValue>(StringComparer.Ordinal);
            // Whitespace-only text is an empty deck, not a parse error.
            if (string.IsNullOrWhiteSpace(json)) return leaves;

            try
            {
                var root = JToken.Parse(json);
                Walk(root, new StringBuilder(), leaves);
            }
            catch (JsonException)
            {
                // Leaves already gathered are dropped, so text that fails to parse never yields a
                // partial deck.
                leaves.Clear();
            }

            return leaves;
        }

        private static void Walk(JToken node, StringBuilder path, Dictionary<string, JValue> leaves)
        {
            if (node is JObject obj)
            {
                foreach (var property in obj.Properties())
                {
                    // One builder is shared by the whole walk. Cutting it back to this length
                    // restores the parent's path for the next sibling.
                    var length = path.Length;
                    if (length > 0) path.Append('.');
                    path.Append(property.Name);

                    Walk(property.Value, path, leaves);

                    path.Length = length;
                }
                return;
            }

            if (node is JArray array)
            {
                for (var i = 0; i < array.Count; i++)
                {
                    var length = path.Length;
                    // Indices join with no dot, giving "model_physics[8]". Nested lists give
                    // "a[0][1]".
                    path.Append('[').Append(i.ToString(CultureInfo.InvariantCulture)).Append(']');

                    Walk(array[i], path, leaves);

                    path.Length = length;
                }
                return;
            }

            if (node is JValue value)
            {
                // Empty objects and lists produce no leaf, so adding or removing one is not
                // reported.
                leaves[path.ToString()] = value;
            }
        }

        /// <summary>
        /// Compares two leaves despite their having been read separately.
        /// Numbers are compared within <see cref="RelativeTolerance"/>, because the same value serialised
        /// from single and double precision does not print the same way; all other values are compared exactly.
        /// </summary>
        private static bool SameValue(JValue a, JValue b)
        {
            if (IsNumber(a) && IsNumber(b))
            {
                // Integer and float leaves both go through double, so 1 and 1.0 are the same
                // value.
                var x = a.Value<double>();
                var y = b.Value<double>();
                // Two NaNs count as equal, and NaN against any number counts as changed.
                if (double.IsNaN(x) || double.IsNaN(y)) return double.IsNaN(x) && double.IsNaN(y);

                // The tolerance is relative above magnitude 1 and an absolute 1e-10 below it. So
                // 1000 against 1000.00000005 is the same (5e-8 within 1e-7), and so are 0 and
                // 1e-12.
                return Math.Abs(x - y) <= RelativeTolerance * Math.Max(1.0, Math.Max(Math.Abs(x), Math.Abs(y)));
            }

            // Everything else compares by rendered text, so the string "1" equals the number 1,
            // and the string "true" equals true.
            return string.Equals(Render(a), Render(b), StringComparison.Ordinal);
        }

        private static bool IsNumber(JValue value) => value.Type == JTokenType.Integer || value.Type == JTokenType.Float;

        private static string Render(JValue value)
        {
            if (value is null || value.Type == JTokenType.Null) return "null";
            if (value.Type == JTokenType.Boolean) return value.Value<bool>() ? "true" : "false";
            // Numbers show 15 significant digits in invariant culture, so the text does not depend
            // on the machine's locale.
            if (IsNumber(value)) return value.Value<double>().ToString("G15", CultureInfo.InvariantCulture);

            var s = value.Value<string>() ?? string.Empty;
            // An empty string shows as "(empty)" rather than as nothing.
            return s.Length == 0 ? "(empty)" : s;
        }

        /// <summary>
        /// <c>version_id.eems_version</c> and <c>version_id.eems_date</c> -- what the engine stamps --
        /// are removed from the diff by <see cref="Stamped"/> and reported as the deck's version instead.
        /// </summary>
        private static string Stamp(Dictionary<string, JValue> leaves)
        {
            leaves.TryGetValue("version_id.eems_version", out var version);
            leaves.TryGetValue("version_id.eems_date", out var date);

            var v = version is null ? string.Empty : Render(version);
            var d = date is null ? string.Empty : Render(date);

            // No stamp gives an empty string and a version with no date gives the version alone.
            // Otherwise the result is "version (date)".
            if (v.Length == 0 && d.Length == 0) return string.Empty;
            if (d.Length == 0) return v;
            return $"{v} ({d})";
        }
    }
}
