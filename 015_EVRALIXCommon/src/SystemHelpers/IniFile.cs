using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Reads and writes Windows-style INI files through a small caching layer.
    ///
    ///   - Lookups are case-insensitive for section and key names; among duplicate keys the first wins.
    ///   - A write replaces the first matching key in the target section, or appends the key at the end
    ///     of the section, ahead of any blank lines that separate it from the next one.  A missing
    ///     section is appended at the end of the file.
    ///   - Lines starting with ';' or '#' are treated as comments.
    ///
    /// Reads go through a cached parsed snapshot that is invalidated by the file's LastWriteTimeUtc,
    /// its Length, or a write made through this class in the same process, so edits made with other
    /// tools are still picked up.
    /// </summary>
    public partial class IniFile : IDisposable
    {
        /// <summary>
        /// Reads let StreamReader detect a byte-order mark, so files saved as UTF-16 or UTF-32 with
        /// a mark still parse. Every write saves as UTF-8.
        /// </summary>
        private static readonly Encoding s_encoding = Encoding.UTF8;
        /// <summary>
        /// One lock covers every instance and every path. It serialises all reads and writes in the
        /// process and guards s_writeGenerations, which is a plain Dictionary, as well as each
        /// instance's m_cache.
        /// </summary>
        private static readonly object s_fileLock = new object();

        /// <summary>
        /// Process-local version of each ini file's contents, bumped whenever the library writes the
        /// file.  Keyed by path (ordinal, case-insensitive like Windows paths).
        /// </summary>
        private static readonly Dictionary<string, long> s_writeGenerations = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The retry loops run from attempt 0 to s_maxRetries. That gives six tries with up to five
        /// 100 ms pauses, about half a second, before the last IOException is let through.
        /// </summary>
        private const int s_maxRetries = 5;
        private const int s_retryDelayMs = 100;

        private readonly string m_Filename;

        /// <summary>
        /// The most recently parsed view of the file, or null when nothing is parsed yet.  Replaced
        /// wholesale, never mutated after publication.
        /// </summary>
        private Snapshot m_cache;

        /// <summary>
        /// Open an ini given a filename.  No I/O is performed - the file is only read when a public
        /// method is called (and then at most once per change).
        /// </summary>
        public IniFile(string Filename)
        {
            // Not validated here. A name that FileInfo rejects reads as a missing file, so reads
            // return their defaults and only a write surfaces the error.
            m_Filename = Filename;
        }

        /// <summary>
        /// The file name supplied to the constructor.
        /// </summary>
        public string FileName
        {
            get { return m_Filename; }
        }

        /// <summary>
        /// Everything in a section as key/value pairs (duplicate keys collapsed, first one wins).
        /// </summary>
        public Dictionary<string, string> ReadSection(string Section)
        {
            // This uses the default comparer, so unlike ReadString this result is case-sensitive:
            // "Key" and "key" both appear when the file holds both.
            Dictionary<string, string> items = new Dictionary<string, string>();

            List<KeyValuePair<string, string>> entries;
            lock (s_fileLock)
            {
                entries = GetSnapshot().GetEntries(Section);
            }

            // A section absent from the file gives an empty result. A null Section gives the key
            // lines that come before the first header.
            if (entries == null)
            {
                return items;
            }

            // The snapshot's list is never changed after publication, so it can be walked outside
            // the lock.
            foreach (KeyValuePair<string, string> pair in entries)
            {
                if (!items.ContainsKey(pair.Key))
                {
                    items.Add(pair.Key, pair.Value);
                }
            }

            return items;
        }

        /// <summary>
        /// Return the value for a given section and key, or Default when missing.
        /// </summary>
        public string ReadString(string Section, string Key, string Default)
        {
            string result = Default;

            // A null Key returns Default without touching the file.
            if (Key != null)
            {
                lock (s_fileLock)
                {
                    Dictionary<string, string> lookup = GetSnapshot().GetLookup(Section);
                    string value;
                    if (lookup != null && lookup.TryGetValue(Key, out value))
                    {
                        result = value;
                    }
                    else
                    {
                        result = Default;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Set a string value in the given section and key.
        /// </summary>
        public void WriteString(string Section, string Key, string Value)
        {
            // Runs outside the lock, because creating the directory again is harmless:
            // CreateDirectory on an existing directory does nothing.
            EnsureDirectory();

            lock (s_fileLock)
            {
                // Re-read from disk rather than trusting a snapshot: the file may have been edited
                // by another tool since we last looked, and writing a stale view would silently
                // discard that change.
                List<string> lines = ReadAllLinesCore();
                ApplyWrite(lines, Section, Key, Value);
                WriteAllLinesAtomic(lines);
                // Bumped only after the write succeeds. Changing "1" to "0" keeps the same Length
                // and can land within the same LastWriteTimeUtc tick, so without the bump a cached
                // snapshot could keep serving the old value.
                BumpWriteGeneration(m_Filename);
            }
        }

        /// <summary>
        /// Performs the WriteString core operation on the supplied lines.  Shared by WriteString
        /// and Batch so they cannot drift apart.
        /// </summary>
        private static void ApplyWrite(List<string> lines, string Section, string Key, string Value)
        {
            // Only the first [Section] block is searched and written, although reads merge every
            // block with that name.
            int sectionLine = FindSectionLine(lines, Section);

            if (sectionLine < 0)
            {
                // A missing section is created at EOF, separated by a blank line when the file
                // does not already end with one.
                if (lines.Count > 0 && !string.IsNullOrWhiteSpace(lines[lines.Count - 1]))
                {
                    lines.Add(string.Empty);
                }

                lines.Add("[" + Section + "]");
                lines.Add(Key + "=" + Value);
                return;
            }

            int nextSectionLine = FindNextSectionLine(lines, sectionLine + 1);
            // The key is searched only up to the next header, that is, inside this block.
            int keyLine = FindKeyLine(lines, sectionLine + 1, nextSectionLine, Key);

            if (keyLine >= 0)
            {
                // The whole line is rewritten, so the original spacing around '=' and the stored
                // key's casing are replaced by the caller's.
                lines[keyLine] = Key + "=" + Value;
                return;
            }

            // Append at the end of the target section, ahead of trailing blank lines.
            int insertAt = nextSectionLine;
            // For example, "[S]", "a=1", "", "[T]" gives nextSectionLine 3, and insertAt backs up
            // to 2, producing "[S]", "a=1", "K=V", "", "[T]". The loop stops at sectionLine + 1,
            // so an empty section gets the key right under its header.
            while (insertAt > sectionLine + 1 && string.IsNullOrWhiteSpace(lines[insertAt - 1]))
            {
                insertAt--;
            }

            lines.Insert(insertAt, Key + "=" + Value);
        }

        private static void ApplyRemoveNumberedKeys(List<string> lines, string Section, string prefix)
        {
            int sectionLine = FindSectionLine(lines, Section);
            if (sectionLine < 0)
            {
                return;
            }

            int nextSectionLine = FindNextSectionLine(lines, sectionLine + 1);
            // Walks backwards so that RemoveAt never shifts a line not yet visited. Only the first
            // block of the section is touched.
            for (int i = nextSectionLine - 1; i > sectionLine; i--)
            {
                string key, value;
                if (TryParseKeyValue(lines[i], out key, out value) && IsNumberedKey(key, prefix))
                {
                    lines.RemoveAt(i);
                }
            }
        }

        private static bool IsNumberedKey(string key, string prefix)
        {
            // The key must have at least one character after the prefix. With prefix "Item",
            // "Item3" and "item12" match, while "Item", "ItemA" and "Item3a" do not.
            if (key.Length <= prefix.Length)
            {
                return false;
            }

            if (!key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            for (int i = prefix.Length; i < key.Length; i++)
            {
                // char.IsDigit accepts any Unicode decimal digit, not only 0-9.
                if (!char.IsDigit(key[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Return a DateTime value for a given section and key.
        /// </summary>
        public DateTime ReadDateTime(string Section, string Key, DateTime Default)
        {
            DateTime Result;

            // A missing key and an unparsable value both yield Default. The text is parsed with
            // the current culture.
            if (!DateTime.TryParse(ReadString(Section, Key, Default.ToString()), out Result))
            {
                Result = Default;
            }

            return Result;
        }

        /// <summary>
        /// Set a DateTime value in the given section and key.
        /// </summary>
        public void WriteDateTime(string Section, string Key, DateTime Value)
        {
            WriteString(Section, Key, Value.ToString(StringConstants.FormatDateTime));
        }

        /// <summary>
        /// Return double value for a given section and key.
        /// </summary>
        public double ReadDouble(string Section, string Key, double Default)
        {
            double Result;

            // This method and WriteDouble both use the current culture's number format.
            if (!double.TryParse(ReadString(Section, Key, Default.ToString()), out Result))
            {
                Result = Default;
            }

            return Result;
        }

        /// <summary>
        /// Return float value for a given section and key.
        /// </summary>
        public float ReadFloat(string Section, string Key, float Default)
        {
            float Result;

            if (!float.TryParse(ReadString(Section, Key, Default.ToString()), out Result))
            {
                Result = Default;
            }

            return Result;
        }

        /// <summary>
        /// Set a float value in the given section and key.
        /// </summary>
        public void WriteFloat(string Section, string Key, float Value)
        {
            WriteString(Section, Key, Value.ToString());
        }

        /// <summary>
        /// Set a double value in the given section and key.
        /// </summary>
        public void WriteDouble(string Section, string Key, double Value)
        {
            WriteString(Section, Key, Value.ToString());
        }

        /// <summary>
        /// Return float array of values for a given section and key.
        /// </summary>
        public float[] ReadFloatArray(string Section, string Key)
        {
            string s = ReadString(Section, Key, "");

            try
            {
                // The missing-key default "" splits to one empty element, which float.Parse
                // rejects. So a missing key, an empty value or any bad element returns null rather
                // than an array.
                return Array.ConvertAll(s.Split('#'), float.Parse);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Save float array of values for a given section and key.
        /// </summary>
        public void WriteFloatArray(string Section, string Key, float[] Value)
        {
            string s = "";

            for (int i = 0; i < Value.Length; i++)
            {
                s = s + Value[i].ToString() + "#";
            }

            // For example, {1.5, 2} is saved as "1.5#2" under a culture that uses '.' for
            // decimals. An empty array saves "", which ReadFloatArray returns as null.
            WriteString(Section, Key, s == "" ? "" : s.Substring(0, s.Length - 1));
        }

        /// <summary>
        /// Return integer value for a given section and key.
        /// </summary>
        public int ReadInteger(string Section, string Key, int Default)
        {
            int Result;

            if (!int.TryParse(ReadString(Section, Key, Default.ToString()), out Result))
            {
                Result = Default;
            }

            return Result;
        }

        /// <summary>
        /// Set an Integer value in the given section and key.
        /// </summary>
        public void WriteInteger(string Section, string Key, int Value)
        {
            WriteString(Section, Key, Value.ToString());
        }

        /// <summary>
        /// Set a boolean value in the given section and key.
        /// </summary>
        public void WriteBoolean2(string Section, string Key, bool Value)
        {
            // Writes "True" or "False". ReadBoolean reads both by their first letter.
            WriteString(Section, Key, Value.ToString());
        }

        /// <summary>
        /// Return a boolean value for a given section and key.
        /// Values starting with y/t (any case) or "-1"/"1" are true - everything else is false.
        /// </summary>
        public bool ReadBoolean(string Section, string Key, bool Default)
        {
            string Result = ReadString(Section, Key, "").Trim();

            if (string.IsNullOrEmpty(Result))
            {
                return Default;
            }

            // Apart from the "-1" prefix, only the first character decides. "yes", "True", "1",
            // "10" and "-1" are true; "0", "no" and "N" are false.
            string s = Result.Substring(0, 1).ToUpper();
            return (s == "Y" || s == "T" || Result.StartsWith("-1") || s == "1");
        }

        /// <summary>
        /// Set a boolean value in the given section and key.
        /// </summary>
        public void WriteBoolean(string Section, string Key, bool Value)
        {
            WriteString(Section, Key, Value ? "1" : "0");
        }

        /// <summary>
        /// Does nothing; every write goes to disk immediately.
        /// </summary>
        public void Flush()
        {
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Begin a multi-key update of this file.  Reads the file once and applies every
        /// Batch.WriteString/Batch.RemoveNumberedKeys against the working image, which is written
        /// once when the batch is committed (on Dispose or explicit Batch.Commit).  Use this instead
        /// of repeated WriteString calls when updating many keys at once.
        /// </summary>
        public Batch BeginBatch()
        {
            // The file is read here, not at commit. Anything written to it between this call and
            // Commit is replaced by the batch's image.
            return new Batch(this);
        }

        /// <summary>
        /// Reads every line of the file, retrying briefly while another process holds it open.
        /// Returns an empty list when the file or its directory does not exist.
        /// </summary>
        private List<string> ReadAllLinesCore()
        {
            for (int attempt = 0; attempt <= s_maxRetries; attempt++)
            {
                try
                {
                    // FileShare.ReadWrite lets the read succeed while another process has the file
                    // open for writing.
                    using (FileStream stream = new FileStream(m_Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (StreamReader reader = new StreamReader(stream, s_encoding, true))
                    {
                        List<string> lines = new List<string>();
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            lines.Add(line);
                        }
                        return lines;
                    }
                }
                catch (FileNotFoundException)
                {
                    // A missing file or directory reads as empty, so a later write creates the
                    // file instead of failing.
                    return new List<string>();
                }
                catch (DirectoryNotFoundException)
                {
                    return new List<string>();
                }
                catch (IOException) when (attempt < s_maxRetries)
                {
                    Thread.Sleep(s_retryDelayMs);
                }
                // Any other exception (access denied, path too long, ...) propagates so callers see
                // the true cause instead of a spurious parse failure.
            }

            return new List<string>();
        }

        /// <summary>
        /// Writes lines to disk by way of a temporary file in the same directory, so a failed write
        /// never truncates or half-writes the real file.  On any failure the original file is
        /// restored from the pre-write backup and the temporary file removed.
        /// </summary>
        private void WriteAllLinesAtomic(List<string> lines)
        {
            // Random names in the same directory keep the temp file on the same volume, which
            // File.Replace requires, and keep concurrent writers from colliding.
            string tempPath = m_Filename + "." + Guid.NewGuid().ToString("N") + ".tmp";
            string backupPath = m_Filename + "." + Guid.NewGuid().ToString("N") + ".bak";
            bool hadOriginal = false;

            // A backup exists only when this copy succeeds. Without one, a failed write cannot
            // restore the original.
            if (File.Exists(m_Filename))
            {
                try
                {
                    File.Copy(m_Filename, backupPath, true);
                    hadOriginal = true;
                }
                catch (IOException)
                {
                    // Still in use - carry on without a backup.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }

            try
            {
                for (int attempt = 0; attempt <= s_maxRetries; attempt++)
                {
                    try
                    {
                        // WriteAllLines ends every line with a newline, the last one included.
                        File.WriteAllLines(tempPath, lines, s_encoding);

                        if (File.Exists(m_Filename))
                        {
                            // Swaps the temp file into place of the original in one step and keeps
                            // no backup of its own.
                            File.Replace(tempPath, m_Filename, null);
                        }
                        else
                        {
                            // If another process creates the file in the meantime, Move throws
                            // IOException and the retry takes the Replace branch.
                            File.Move(tempPath, m_Filename);
                        }

                        return;
                    }
                    catch (IOException) when (attempt < s_maxRetries)
                    {
                        TryDelete(tempPath);
                        Thread.Sleep(s_retryDelayMs);
                    }
                }
            }
            catch
            {
                // Reached on the final IOException or any other failure. Removes the temp file,
                // puts the backup back, then rethrows the original exception.
                TryDelete(tempPath);

                if (hadOriginal)
                {
                    try
                    {
                        File.Copy(backupPath, m_Filename, true);
                    }
                    catch
                    {
                    }
                }

                throw;
            }
            finally
            {
                // The backup is deleted on success and on failure alike.
                if (hadOriginal)
                {
                    TryDelete(backupPath);
                }
            }
        }

        private static void TryDelete(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch
            {
                // best effort cleanup only
            }
        }

        /// <summary>
        /// Returns the current parsed view of the file, re-reading from disk only when the file's
        /// existence, LastWriteTimeUtc or Length has changed since the last parse, or when this
        /// process has written the file through the library since then.
        ///
        /// Callers hold s_fileLock; the returned Snapshot is replaced, never mutated afterwards.
        /// </summary>
        private Snapshot GetSnapshot()
        {
            // These defaults describe a missing file, so two checks of a still-missing file
            // compare equal and skip a reparse.
            bool exists = false;
            DateTime writeTimeUtc = default(DateTime);
            long length = 0;

            try
            {
                FileInfo info = new FileInfo(m_Filename);
                if (info.Exists)
                {
                    exists = true;
                    writeTimeUtc = info.LastWriteTimeUtc;
                    length = info.Length;
                }
            }
            catch (ArgumentException)
            {
            }
            catch (PathTooLongException)
            {
            }
            catch (NotSupportedException)
            {
            }

            // Read under s_fileLock, which every caller of GetSnapshot holds.
            long generation = s_writeGenerations.TryGetValue(m_Filename ?? string.Empty, out long g) ? g : 0;

            Snapshot current = m_cache;
            // All four must match. An edit by another tool changes the time or length; a write
            // through this class in this process changes the generation even when time and length
            // stay the same.
            if (current != null &&
                current.Exists == exists &&
                current.WriteTimeUtc == writeTimeUtc &&
                current.Length == length &&
                current.WriteGeneration == generation)
            {
                return current;
            }

            Snapshot snapshot = new Snapshot
            {
                Exists = exists,
                WriteTimeUtc = writeTimeUtc,
                Length = length,
                WriteGeneration = generation,
            };

            // A missing file leaves the snapshot empty: named sections look up as null, and the
            // preamble as an empty list.
            if (exists)
            {
                string currentSection = null;
                foreach (string line in ReadAllLinesCore())
                {
                    string section;
                    if (TryParseSectionHeader(line, out section))
                    {
                        // Key lines before the first header are recorded with a null section,
                        // which Snapshot keeps as the preamble.
                        currentSection = section;
                        continue;
                    }

                    string key, value;
                    if (TryParseKeyValue(line, out key, out value))
                    {
                        snapshot.Add(currentSection, key, value);
                    }
                }
            }

            // The cache belongs to this instance, but the generation is shared by path, so a write
            // through any instance invalidates it.
            m_cache = snapshot;
            return snapshot;
        }

        /// <summary>One more write to this ini file by the library in this process; invalidates
        /// every snapshot parsed before now (including other IniFile instances for the same path).</summary>
        private static void BumpWriteGeneration(string path)
        {
            string key = path ?? string.Empty;
            s_writeGenerations[key] = (s_writeGenerations.TryGetValue(key, out long g) ? g : 0) + 1;
        }

        /// <summary>Creates the file's directory when needed.  Deliberately does not create the file
        /// itself - missing files are read as empty and only materialize on the first write.</summary>
        private void EnsureDirectory()
        {
            string directory = Path.GetDirectoryName(m_Filename);
            // A bare file name has no directory part, so nothing is created.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        #region Line parsing

        private static bool TryParseSectionHeader(string line, out string name)
        {
            name = null;
            string trimmed = line.Trim();
            // "[ Name ]" yields "Name", and "[]" yields an empty name. "[a] ; note" does not end
            // with ']', so it is not a header. Because it starts with '[', it is not a key line
            // either, so it is ignored.
            if (trimmed.Length >= 2 && trimmed[0] == '[' && trimmed[trimmed.Length - 1] == ']')
            {
                name = trimmed.Substring(1, trimmed.Length - 2).Trim();
                return true;
            }
            return false;
        }

        private static bool TryParseKeyValue(string line, out string key, out string value)
        {
            key = null;
            value = null;

            string trimmed = line.Trim();
            // A line starting with '[' is never a key, even "[x=1".
            if (trimmed.Length == 0 || trimmed[0] == ';' || trimmed[0] == '#' || trimmed[0] == '[')
            {
                return false;
            }

            int eq = trimmed.IndexOf('=');
            if (eq < 0)
            {
                return false;
            }

            // Only the first '=' splits the line. The key is trimmed, but the value keeps any
            // spaces after '=' because only the whole line was trimmed: "Name = Foo " gives key
            // "Name" and value " Foo". Inline ';' text stays part of the value.
            key = trimmed.Substring(0, eq).Trim();
            value = trimmed.Substring(eq + 1);
            return true;
        }

        private static int FindSectionLine(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string name;
                if (TryParseSectionHeader(lines[i], out name) && string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        private static int FindNextSectionLine(List<string> lines, int from)
        {
            for (int i = from; i < lines.Count; i++)
            {
                string name;
                if (TryParseSectionHeader(lines[i], out name))
                {
                    return i;
                }
            }
            // With no later header, the section runs to the end of the file.
            return lines.Count;
        }

        private static int FindKeyLine(List<string> lines, int from, int to, string key)
        {
            for (int i = from; i < to; i++)
            {
                string k, v;
                if (TryParseKeyValue(lines[i], out k, out v) && string.Equals(k, key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        /// <summary>
        /// Accumulates WriteString/RemoveNumberedKeys calls against one file read and publishes them
        /// in a single atomic write.  Dispose commits an uncommitted batch.
        /// </summary>
        public sealed class Batch : IDisposable
        {
            private readonly IniFile m_file;
            private readonly List<string> m_lines;
            private bool m_committed;

            internal Batch(IniFile file)
            {
                m_file = file;
                lock (s_fileLock)
                {
                    // Read under the shared lock, so it never interleaves with a write made
                    // through this class in this process.
                    m_lines = file.ReadAllLinesCore();
                }
            }

            /// <summary>
            /// Same semantics as IniFile.WriteString, applied against the batch's working image.
            /// </summary>
            public void WriteString(string section, string key, string value)
            {
                // Touches only this batch's private image: no lock and no I/O. Nothing here is
                // synchronised, so use a Batch from one thread at a time.
                ApplyWrite(m_lines, section, key, value);
            }

            /// <summary>
            /// Removes every key in the section whose name is the given prefix followed only by digits.
            /// </summary>
            public void RemoveNumberedKeys(string section, string prefix)
            {
                ApplyRemoveNumberedKeys(m_lines, section, prefix);
            }

            /// <summary>
            /// Writes the accumulated image to disk (atomically, same as other writes).
            /// </summary>
            public void Commit()
            {
                if (m_committed)
                {
                    return;
                }
                // Set before writing, so if the write throws, a later Commit or Dispose does
                // nothing and the edits are dropped.
                m_committed = true;

                m_file.EnsureDirectory();
                lock (s_fileLock)
                {
                    m_file.WriteAllLinesAtomic(m_lines);
                    BumpWriteGeneration(m_file.m_Filename);
                }
            }

            public void Dispose()
            {
                // Commits even when a using block is left by an exception, so the edits made up to
                // that point are written.
                Commit();
            }
        }

        /// <summary>
        /// Ordered, case-insensitive view of a parsed ini file.  A section name may appear more than
        /// once in a file, so one bucket is kept per section name and repeated blocks are merged into it.
        /// </summary>
        private sealed class Snapshot
        {
            /// <summary>Named [sections]; values per section preserve file order.</summary>
            private readonly Dictionary<string, List<KeyValuePair<string, string>>> m_entries =
                new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);

            /// <summary>Case-insensitive first-wins map per named section (built in tandem with m_entries).</summary>
            private readonly Dictionary<string, Dictionary<string, string>> m_lookups =
                new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

            /// <summary>Key=value lines before any [section] header.</summary>
            private readonly List<KeyValuePair<string, string>> m_preamble = new List<KeyValuePair<string, string>>();

            private readonly Dictionary<string, string> m_preambleLookup =
                new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public bool Exists;
            public DateTime WriteTimeUtc;
            public long Length;
            public long WriteGeneration;

            /// <summary>Appends one line payload to the bucket for <paramref name="section"/>, or preamble when null.</summary>
            public void Add(string section, string key, string value)
            {
                List<KeyValuePair<string, string>> list;
                Dictionary<string, string> lookup;
                if (section == null)
                {
                    list = m_preamble;
                    lookup = m_preambleLookup;
                }
                else if (!m_entries.TryGetValue(section, out list))
                {
                    list = new List<KeyValuePair<string, string>>();
                    lookup = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    m_entries.Add(section, list);
                    m_lookups.Add(section, lookup);
                }
                else
                {
                    lookup = m_lookups[section];
                }

                list.Add(new KeyValuePair<string, string>(key, value));
                // Every row goes into the ordered list, but the lookup keeps only the first value
                // per key, compared case-insensitively.
                if (!lookup.ContainsKey(key))
                {
                    lookup.Add(key, value);
                }
            }

            /// <summary>Key/value rows for <paramref name="section"/>, or preamble when null; null if missing.</summary>
            public List<KeyValuePair<string, string>> GetEntries(string section)
            {
                if (section == null)
                {
                    return m_preamble;
                }

                List<KeyValuePair<string, string>> list;
                return m_entries.TryGetValue(section, out list) ? list : null;
            }

            /// <summary>First-wins lookup dictionary for <paramref name="section"/>, or null if missing.</summary>
            public Dictionary<string, string> GetLookup(string section)
            {
                if (section == null)
                {
                    return m_preambleLookup;
                }

                Dictionary<string, string> lookup;
                return m_lookups.TryGetValue(section, out lookup) ? lookup : null;
            }
        }
    }
}
