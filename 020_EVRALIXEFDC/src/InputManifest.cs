using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using System.Linq;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A list of the input files in a run's folder and a fingerprint of each one, so
    /// that two runs can be compared on their inputs.
    /// </summary>
    public static class InputManifest
    {
        /// <summary>
        /// Largest difference, in units of the last digit printed, that two printings
        /// of the same number may show.
        /// </summary>
        private const double LastDigitAllowance = 10.0;

        /// <summary>Largest relative difference that two printings of the same number may show.</summary>
        private const double RelativeAllowance = 1e-5;

        /// <summary>
        /// Files that are never part of the manifest: engine output and log files,
        /// and efdc.inp.
        /// </summary>
        private static readonly HashSet<string> Excluded = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "EFDC.EE",
            "EFDC_LOG.HTML",
            "EFDC_LOG.EE",
            "efdc.inp"
        };

        /// <summary>
        /// Every input in the folder, by bare file name, as a fingerprint of its content.
        ///
        /// Card decks are fingerprinted over their meaningful lines rather than over
        /// their bytes, so that comments and blank lines do not count as changes.
        /// Files that cannot be read are left out.
        /// </summary>
        public static SortedDictionary<string, string> Build(string workPath)
        {
            // Keys are case-insensitive and kept sorted, so a file renamed only in case is the
            // same file.
            var map = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(workPath) || !Directory.Exists(workPath)) return map;

            // Only top-level files are listed; subfolders are not searched.
            foreach (var file in Directory.EnumerateFiles(workPath))
            {
                var name = Path.GetFileName(file);
                // Deck files (.jnp) are left out here; DeckSet compares those field by field.
                if (IsExcluded(name)) continue;

                try
                {
                    // A file that cannot be read is missing from the map, so Compare reports it as
                    // added or removed rather than the whole scan failing.
                    map[name] = Fingerprint(file);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }

            return map;
        }

        private static bool IsExcluded(string name)
            => Excluded.Contains(name) || string.Equals(Path.GetExtension(name), ".jnp", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// A hex SHA-1 fingerprint of a file: over its meaningful lines for a card
        /// deck, over its bytes for everything else.
        /// </summary>
        private static string Fingerprint(string path)
        {
            using var hash = SHA1.Create();

            if (!IsCardDeck(path))
            {
                using var stream = File.OpenRead(path);
                // ToHexString gives upper-case hex, and Compare matches fingerprints ignoring
                // case.
                return BitConverter.ToString(hash.ComputeHash(stream)).Replace("-", "");
            }

            var read = new StringBuilder();
            foreach (var line in MeaningfulLines(path))
            {
                // Lines are trimmed and rejoined with '\n', so line endings and outer spaces never
                // change the fingerprint. Spacing inside a line still does.
                read.Append(line).Append('\n');
            }
            return BitConverter.ToString(hash.ComputeHash(Encoding.UTF8.GetBytes(read.ToString()))).Replace("-", "");
        }

        /// <summary>
        /// The cards of a deck that mean something to it: comments, divider lines, and
        /// blank lines removed, and what remains trimmed of both ends.
        /// </summary>
        private static IEnumerable<string> MeaningfulLines(string path)
        {
            foreach (var raw in File.ReadLines(path))
            {
                var line = raw.Trim();
                // '*' starts a comment card. The test runs after trimming, so an indented comment
                // is dropped too.
                if (line.Length == 0 || line[0] == '*') continue;

                // A run of dashes separates cards, it is not one.
                if (line[0] == '-' && line.All(c => c == '-')) continue;

                // A line such as "-1.5" starts with a dash but is data, and is kept.
                yield return line;
            }
        }

        /// <summary>
        /// Whether a file is a card deck, which is read line by line rather than byte by byte.
        /// </summary>
        private static bool IsCardDeck(string path)
            => string.Equals(Path.GetExtension(path), ".inp", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The comparison two maps are read by.
        ///
        /// Every file is named -- added, removed, or changed.
        /// </summary>
        public static (List<string> added, List<string> removed, List<string> changed) Compare(
            IDictionary<string, string> previous, IDictionary<string, string> current)
        {
            var added = new List<string>();
            var removed = new List<string>();
            var changed = new List<string>();

            foreach (var entry in current)
            {
                // Names are matched with the dictionaries' own comparers, and maps from Build
                // ignore case.
                if (!previous.TryGetValue(entry.Key, out var before)) added.Add(entry.Key);
                else if (!string.Equals(before, entry.Value, StringComparison.OrdinalIgnoreCase)) changed.Add(entry.Key);
            }
            foreach (var entry in previous)
            {
                if (!current.ContainsKey(entry.Key)) removed.Add(entry.Key);
            }

            // Each list comes out in alphabetical order, ignoring case, whatever order the
            // dictionaries hold.
            added.Sort(StringComparer.OrdinalIgnoreCase);
            removed.Sort(StringComparer.OrdinalIgnoreCase);
            changed.Sort(StringComparer.OrdinalIgnoreCase);
            return (added, removed, changed);
        }

        /// <summary>
        /// The comparison of the inputs of two folders. A card deck whose only
        /// difference is how its numbers are printed is not reported as changed.
        /// </summary>
        public static (List<string> added, List<string> removed, List<string> changed) CompareFolders(
            string previousFolder, string currentFolder)
        {
            var result = Compare(Build(previousFolder), Build(currentFolder));
            // Only changed names are re-read, and only .inp pairs can drop out. Any read error
            // keeps the file as changed.
            result.changed.RemoveAll(name =>
                OnlyPrintPrecision(Path.Combine(previousFolder, name), Path.Combine(currentFolder, name)));
            return result;
        }

        /// <summary>
        /// Describes how two copies of a card deck differ: how many data lines
        /// differ, and whether only in how their numbers are printed, or the line
        /// counts when cards were added or removed. Empty when nothing can be said.
        /// </summary>
        public static string DescribeDifference(string previous, string current)
        {
            try
            {
                // Only card decks (.inp) get a description; anything else gives empty.
                if (!IsCardDeck(previous) || !IsCardDeck(current)) return string.Empty;
                if (!File.Exists(previous) || !File.Exists(current)) return string.Empty;

                var lines = 0;
                var differing = 0;
                var precision = 0;

                // File.ReadLines is lazy, so read errors surface in MoveNext, inside this try.
                using var left = MeaningfulLines(previous).GetEnumerator();
                using var right = MeaningfulLines(current).GetEnumerator();
                while (true)
                {
                    // Both sides advance in step, so each line is compared with the line at the
                    // same position in the other copy.
                    var leftMore = left.MoveNext();
                    var rightMore = right.MoveNext();

                    // A card added or removed is not a difference in what a card holds.
                    if (leftMore != rightMore) return LineCounts(previous, current);
                    if (!leftMore) break;

                    lines += 1;
                    // Lines equal after trimming count towards the total, but neither as differing
                    // nor as reprints.
                    if (string.Equals(left.Current, right.Current, StringComparison.Ordinal)) continue;

                    differing += 1;
                    // A differing line that passes LinesMatch differs only in how its numbers are
                    // printed.
                    if (LinesMatch(left.Current, right.Current)) precision += 1;
                }

                // The cards are the same throughout, for example when only comments or blank lines
                // changed, so there is nothing to say.
                if (differing == 0) return string.Empty;

                // This gives, for example, "3 of 1,204 data lines differ", with counts in
                // invariant N0 grouping.
                var message = Count(differing) + " of " + Count(lines) + " data lines differ";
                // This is added only when every differing line is a reprint; a single real change
                // leaves it off.
                if (precision == differing) message += ", in how the numbers are printed only";
                return message;
            }
            catch (IOException)
            {
                return string.Empty;
            }
            catch (UnauthorizedAccessException)
            {
                return string.Empty;
            }
        }

        private static string LineCounts(string previous, string current)
            => Count(MeaningfulLines(previous).Count()) + " to " + Count(MeaningfulLines(current).Count()) + " data lines";

        private static string Count(int value) => value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// What has changed in each of the named files, by name.
        ///
        /// Files for which <see cref="DescribeDifference"/> has nothing to say are left out.
        /// </summary>
        public static Dictionary<string, string> Details(string previousFolder, string currentFolder,
            IEnumerable<string> names)
        {
            var details = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Without both folders no file can be described, so the map stays empty.
            if (string.IsNullOrEmpty(previousFolder) || string.IsNullOrEmpty(currentFolder)) return details;

            foreach (var name in names)
            {
                var description = DescribeDifference(Path.Combine(previousFolder, name), Path.Combine(currentFolder, name));
                // Names with nothing to say are left out rather than mapped to an empty string.
                if (description.Length > 0) details[name] = description;
            }
            return details;
        }

        /// <summary>
        /// Whether two card decks hold the same cards with the same numbers in them,
        /// and only the way those numbers are printed differs.
        /// </summary>
        private static bool OnlyPrintPrecision(string previous, string current)
        {
            try
            {
                // Files other than .inp are never treated as reprints, so they stay changed.
                if (!IsCardDeck(previous) || !IsCardDeck(current)) return false;
                if (!File.Exists(previous) || !File.Exists(current)) return false;

                using var left = MeaningfulLines(previous).GetEnumerator();
                using var right = MeaningfulLines(current).GetEnumerator();
                while (true)
                {
                    var leftMore = left.MoveNext();
                    var rightMore = right.MoveNext();
                    // A card added or removed is a real change, never a reprint.
                    if (leftMore != rightMore) return false;
                    // Both copies ran out together, with every line matching.
                    if (!leftMore) return true;
                    if (!LinesMatch(left.Current, right.Current)) return false;
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static bool LinesMatch(string previous, string current)
        {
            if (string.Equals(previous, current, StringComparison.Ordinal)) return true;

            // Split(null) splits on any whitespace and drops empties, so column spacing and tabs
            // do not matter.
            var left = previous.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var right = current.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // A different number of columns is never a reprint.
            if (left.Length != right.Length) return false;

            for (var i = 0; i < left.Length; i++)
            {
                if (string.Equals(left[i], right[i], StringComparison.Ordinal)) continue;
                // Columns that are not numbers must match exactly, because TryParse fails for them
                // in ColumnsMatch.
                if (!ColumnsMatch(left[i], right[i])) return false;
            }
            return true;
        }

        private static bool ColumnsMatch(string previous, string current)
        {
            // Exponent forms, including a D exponent, are never treated as reprints; such columns
            // must match exactly.
            if (previous.IndexOfAny(Exponent) >= 0 || current.IndexOfAny(Exponent) >= 0) return false;
            if (!double.TryParse(previous, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var a)) return false;
            if (!double.TryParse(current, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var b)) return false;

            var precision = DecimalsPrinted(previous);
            var otherPrecision = DecimalsPrinted(current);
            // Without a decimal point the numbers must be equal, so "5" and "5.0" match but "5"
            // and "5.1" do not.
            if (precision < 0 || otherPrecision < 0) return a == b;

            // Two printings of the same number agree to within a few units in the last
            // digit the coarser of them shows, and to within a small relative amount.
            var difference = Math.Abs(a - b);
            // LastDigitAllowance also serves as the base. With 2 and 3 decimals shown, the coarser
            // is 2, giving 10^-2 = 0.01.
            var resolution = Math.Pow(LastDigitAllowance, -Math.Min(precision, otherPrecision));
            // Both bounds must hold. "12345.67" against "12345.671" differs by 0.001, under 10 ×
            // 0.01 = 0.1 and under 1e-5 × 12345.671 ≈ 0.12. Near zero the relative bound rules, so
            // "0.0" against "0.001" fails.
            return difference <= LastDigitAllowance * resolution && difference <= RelativeAllowance * Math.Max(Math.Abs(a), Math.Abs(b));
        }

        /// <summary>The decimal places a printed column shows, or -1 where it has an exponent or no decimal point.</summary>
        private static int DecimalsPrinted(string column)
        {
            if (column.IndexOfAny(Exponent) >= 0) return -1;
            var point = column.IndexOf('.');
            // This counts the characters after the point: "12.340" gives 3, and "12." gives 0.
            return point < 0 ? -1 : column.Length - point - 1;
        }

        private static readonly char[] Exponent = { 'e', 'E', 'd', 'D' };
    }
}
