using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Finds runs of changes that are the same change to a parameter of a list of
    /// things, so that they can be read, and later shown, as one.
    /// </summary>
    /// <remarks>
    /// Every member of a group shares its path except for one segment, which is
    /// replaced by a wildcard: every weir's coefficient, every structure's elevation.
    /// </remarks>
    public static class DeckChangeGrouping
    {
        /// <summary>Fewer than this and grouping the rows is not worth the run's place.</summary>
        public const int MinimumGroup = 3;

        /// <summary>
        /// Groups the changes, greedily by the largest group, without losing the
        /// order the report itself lists them in.
        ///
        /// Every change comes back exactly once, as a single-member group when it
        /// belongs to none.
        /// </summary>
        /// <remarks>
        /// The largest group wins; among groups of equal size the one varying at the
        /// shallower path position wins.
        /// </remarks>
        /// <param name="changes">The changes, in document order.</param>
        /// <param name="byValue">
        /// Whether the two values are part of the group's identity. When true, only
        /// runs that agree on their before and after values are grouped together.
        /// </param>
        public static List<DeckChangeGroup> Group(IReadOnlyList<DeckChange> changes, bool byValue = true)
        {
            // This records which group each grouped change landed in. Changes absent from it come
            // out as single rows.
            var owner = new Dictionary<DeckChange, DeckChangeGroup>();
            var remaining = new HashSet<DeckChange>(changes);

            // No group can form from fewer than MinimumGroup leftovers, and each pass removes at
            // least that many, so the loop ends.
            while (remaining.Count >= MinimumGroup)
            {
                string best = null;
                List<DeckChange> bestMembers = null;
                var bestSegment = 0;

                // These are rebuilt every pass from the remaining changes only, so a change taken
                // by a larger group never counts towards a smaller one.
                var keys = new Dictionary<string, List<DeckChange>>(StringComparer.Ordinal);
                var segments = new Dictionary<string, int>(StringComparer.Ordinal);

                foreach (var change in changes)
                {
                    if (!remaining.Contains(change)) continue;
                    var parts = change.Path.Split('.');
                    for (var i = 0; i < parts.Length; i++)
                    {
                        // Each change files under one key per path segment: "a[1].b" yields
                        // "a[*].b" and "a[1].*". A change is therefore a candidate at every
                        // position that could vary.
                        var key = WildcardKey(parts, i, change, byValue);
                        if (!keys.TryGetValue(key, out var members))
                        {
                            keys[key] = members = new List<DeckChange>();
                            // This is the position the key's wildcard stands at.
                            segments[key] = i;
                        }
                        members.Add(change);
                    }
                }

                foreach (var candidate in keys)
                {
                    if (candidate.Value.Count < MinimumGroup) continue;
                    // Ties break on segment, then on ordinal key, so the choice does not depend on
                    // dictionary order.
                    if (best == null
                        || Beats(candidate.Value.Count, segments[candidate.Key], candidate.Key,
                                 bestMembers.Count, bestSegment, best))
                    {
                        best = candidate.Key;
                        bestMembers = candidate.Value;
                        bestSegment = segments[candidate.Key];
                    }
                }

                if (best == null) break;

                // Members keep document order because they were collected by walking the changes
                // in order.
                var group = Build(bestMembers, bestSegment);
                foreach (var change in bestMembers)
                {
                    owner[change] = group;
                    remaining.Remove(change);
                }
            }

            var result = new List<DeckChangeGroup>();
            var emitted = new HashSet<DeckChangeGroup>();
            // The walk is in document order, and a group is emitted once, where its first member
            // appears.
            foreach (var change in changes)
            {
                if (owner.TryGetValue(change, out var group))
                {
                    if (emitted.Add(group)) result.Add(group);
                }
                else
                {
                    result.Add(new DeckChangeGroup(change.Path, change.Before, change.After,
                                                   Array.Empty<string>(), string.Empty, change.Inactive));
                }
            }
            return result;
        }

        private static bool Beats(int count, int segment, string key, int bestCount, int bestSegment, string bestKey)
        {
            if (count != bestCount) return count > bestCount;
            if (segment != bestSegment) return segment < bestSegment;
            return string.CompareOrdinal(key, bestKey) < 0;
        }

        private static DeckChangeGroup Build(List<DeckChange> members, int segment)
        {
            var segments = members[0].Path.Split('.');
            // For "model.weirs[4].coef" varying at segment 1, the noun is "model"; varying at
            // segment 0, it is empty.
            var noun = segment > 0 ? segments[segment - 1] : string.Empty;

            var wildcard = (string[])segments.Clone();
            wildcard[segment] = Wildcard(segments[segment]);

            var names = new List<string>();
            var seen = new HashSet<string>(StringComparer.Ordinal);
            // This starts true and any active member clears it. The key also carries the flag, so
            // all members agree anyway.
            var inactive = true;
            var sameBefore = true;
            var sameAfter = true;

            foreach (var change in members)
            {
                var name = change.Path.Split('.')[segment];
                if (seen.Add(name)) names.Add(name);
                if (!change.Inactive) inactive = false;
                // With byValue the key already holds both values, so this only fires when grouping
                // ignored them. One disagreement empties both Before and After.
                if (!string.Equals(change.Before, members[0].Before, StringComparison.Ordinal)
                    || !string.Equals(change.After, members[0].After, StringComparison.Ordinal))
                {
                    sameBefore = false;
                    sameAfter = false;
                }
            }

            return new DeckChangeGroup(
                string.Join(".", wildcard),
                sameBefore ? members[0].Before : string.Empty,
                sameAfter ? members[0].After : string.Empty,
                names,
                noun,
                inactive);
        }

        /// <summary>
        /// How the changes agree -- which segment varies between them, what they say,
        /// and whether they are switched off.
        /// </summary>
        private static string WildcardKey(string[] segments, int index, DeckChange change, bool byValue)
        {
            var key = new StringBuilder();
            for (var i = 0; i < segments.Length; i++)
            {
                if (i > 0) key.Append('.');
                key.Append(i == index ? Wildcard(segments[i]) : segments[i]);
            }
            // NUL separators keep the path, Before and After from running together, so "1" and
            // "23" differ from "12" and "3".
            if (byValue) key.Append('\0').Append(change.Before).Append('\0').Append(change.After);
            // The inactive flag is always part of the key, so active and switched-off changes
            // never share a group.
            key.Append('\0').Append(change.Inactive ? '1' : '0');
            return key.ToString();
        }

        /// <summary>
        /// <c>structures[0]</c> becomes <c>structures[*]</c>, keeping the bracket,
        /// so that a group path reads as a path rather than as a counter.
        /// </summary>
        private static string Wildcard(string segment)
        {
            var open = segment.IndexOf('[');
            // A segment with nothing before its bracket, or with no closing bracket, becomes a
            // bare "*", and so does a plain name such as "weir".
            if (open <= 0 || !segment.EndsWith("]", StringComparison.Ordinal)) return "*";
            return segment.Substring(0, open) + "[*]";
        }
    }
}
