using System;
using System.Collections.Generic;
using System.IO;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// The files that make up a deck on disk, and the comparison of two of those
    /// sets that runs one deck against the previous one.
    ///
    /// The deck is the *.jnp files in the folder; only those are compared.
    /// </summary>
    public static class DeckSet
    {
        /// <summary>The deck itself, which is always ordered first.</summary>
        public const string MainDeck = "efdcplus.jnp";

        private const string Pattern = "*.jnp";

        /// <summary>
        /// Names of the deck files in a folder, read off the folder rather than off
        /// the deck, and ordered with the main deck first.
        /// </summary>
        public static List<string> Names(string folder)
        {
            var names = new List<string>();
            // An empty, unset or missing folder yields no names, so Compare treats every file on
            // the other side as one-sided.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return names;
            foreach (var file in Directory.EnumerateFiles(folder, Pattern))
            {
                names.Add(Path.GetFileName(file));
            }
            // The main deck comes first, then the rest by name, ignoring case.
            names.Sort(Order);
            return names;
        }

        /// <summary>
        /// Compares every deck file between two folders, name against name.
        ///
        /// A file present in only one of them is reported as such and otherwise
        /// left alone: nothing in it can be compared.
        /// </summary>
        public static List<DeckFileDiff> Compare(string previousFolder, string currentFolder)
        {
            // Case-insensitive sets make "Foo.jnp" and "foo.jnp" one file. The union keeps the
            // previous folder's spelling.
            var earlier = new HashSet<string>(Names(previousFolder), StringComparer.OrdinalIgnoreCase);
            var later = new HashSet<string>(Names(currentFolder), StringComparer.OrdinalIgnoreCase);

            var union = new List<string>(earlier);
            foreach (var name in later)
            {
                if (!earlier.Contains(name)) union.Add(name);
            }
            union.Sort(Order);

            var results = new List<DeckFileDiff>();
            foreach (var name in union)
            {
                var inEarlier = earlier.Contains(name);
                var inLater = later.Contains(name);
                if (inEarlier && inLater)
                {
                    // Only files on both sides get a field comparison. An unreadable copy reads as
                    // empty, so all its fields show as added or removed.
                    results.Add(new DeckFileDiff(
                        name,
                        JnpDiff.Compare(Read(previousFolder, name), Read(currentFolder, name))));
                }
                else
                {
                    // Exactly one of inLater and inEarlier is true here, and they become
                    // OnlyInCurrent and OnlyInPrevious.
                    results.Add(new DeckFileDiff(name, null, inLater, inEarlier));
                }
            }
            return results;
        }

        /// <summary>
        /// Copies the deck files of a folder wholesale into another folder.
        ///
        /// Deck files in the target that no longer exist in the source are removed,
        /// so that the copy holds exactly the source's deck.
        /// </summary>
        public static void Capture(string folder, string into)
        {
            Directory.CreateDirectory(into);

            // Stale files are looked up by name in the source, so a missing source folder removes
            // every deck file from the target.
            foreach (var name in Names(into))
            {
                if (!File.Exists(Path.Combine(folder, name))) File.Delete(Path.Combine(into, name));
            }

            foreach (var name in Names(folder))
            {
                // Overwrite is on, so a file already in the target is replaced.
                File.Copy(Path.Combine(folder, name), Path.Combine(into, name), true);
            }
        }

        /// <summary>efdcplus.jnp first, then whatever else, by name.</summary>
        private static int Order(string left, string right)
        {
            var mainLeft = string.Equals(left, MainDeck, StringComparison.OrdinalIgnoreCase);
            var mainRight = string.Equals(right, MainDeck, StringComparison.OrdinalIgnoreCase);
            // The main deck sorts ahead of everything, whatever its case.
            if (mainLeft != mainRight) return mainLeft ? -1 : 1;
            return StringComparer.OrdinalIgnoreCase.Compare(left, right);
        }

        private static string Read(string folder, string name)
        {
            try
            {
                return File.ReadAllText(Path.Combine(folder, name));
            }
            catch (IOException)
            {
                // Read failures become empty text, which JnpDiff reads as a deck with no fields.
                return string.Empty;
            }
            catch (UnauthorizedAccessException)
            {
                return string.Empty;
            }
        }
    }
}
