// Stand-in: a managed replacement for kernel32.dll's private profile (INI file) functions, which
// Mono on Linux does not provide. Written from the declarations and callers in
// 002_EVRALIXCommon/src/SystemHelpers/IniFile.cs: same names and signatures, strings passed as
// UTF-16 bytes as the W entry points do. It reads and writes the INI file on disk each call.
using System.Text;

namespace Kernel32
{
    /// <summary>
    /// Reads and writes INI files: "[Section]" lines, "Key=Value" lines, names compared without
    /// case, values trimmed and freed of one pair of enclosing quotes, ';' lines kept as comments.
    /// Lengths are counted in UTF-16 characters, as the W functions count them.
    /// </summary>
    public static class PrivateProfile
    {
        static readonly object sync = new object();

        /// <summary>
        /// Copies the section's "key=value" entries, each ending in a null character and the list
        /// in a second one, into the buffer as UTF-16. Returns the characters copied without the
        /// last null; nSize - 2 when the buffer is too small.
        /// </summary>
        public static int GetPrivateProfileSection(string lpAppName, byte[] lpszReturnBuffer, int nSize, string FileName)
        {
            var entries = new List<string>();
            lock (sync)
            {
                var lines = Load(FileName, out _);
                int start = FindSection(lines, lpAppName);
                if (start >= 0)
                    for (int i = start + 1; i < lines.Count && !IsSection(lines[i]); i++)
                    {
                        if (IsBlankOrComment(lines[i]))
                            continue;
                        int eq = lines[i].IndexOf('=');
                        entries.Add(eq < 0 ? lines[i].Trim() : lines[i].Substring(0, eq).Trim() + "=" + Unquote(lines[i].Substring(eq + 1)));
                    }
            }
            return CopyList(entries, lpszReturnBuffer, nSize);
        }

        /// <summary>
        /// Copies the key's value (or Default) into the buffer as UTF-16, null-terminated. With a
        /// null Key, copies the section's key names; with a null Section, the section names (each
        /// null-terminated, the list ending in a second null). Returns the characters copied
        /// without the terminating null; nSize - 1 (nSize - 2 for lists) when cut short.
        /// </summary>
        public static int GetPrivateProfileString(string Section, string Key, string Default, byte[] retVal, int nSize, string FileName)
        {
            var names = new List<string>();
            string value = null;
            lock (sync)
            {
                var lines = Load(FileName, out _);
                if (Section == null)
                {
                    foreach (var line in lines)
                        if (IsSection(line))
                            names.Add(SectionName(line));
                }
                else
                {
                    int start = FindSection(lines, Section);
                    if (Key == null)
                    {
                        if (start >= 0)
                            for (int i = start + 1; i < lines.Count && !IsSection(lines[i]); i++)
                                if (!IsBlankOrComment(lines[i]))
                                    names.Add(KeyName(lines[i]));
                    }
                    else if (start >= 0)
                    {
                        int k = FindKey(lines, start, Key);
                        if (k >= 0)
                            value = KeyValue(lines[k]);
                    }
                }
            }
            if (Section == null || Key == null)
                return CopyList(names, retVal, nSize);
            if (value == null)
                value = (Default ?? "").TrimEnd(' ');
            int size = Capacity(retVal, nSize);
            if (size <= 0)
                return 0;
            int n = Math.Min(value.Length, size - 1);
            Put(value.Substring(0, n) + "\0", retVal, 0);
            return n;
        }

        /// <summary>
        /// Sets Key=Value in Section, adding the section or key where missing. A null Value
        /// deletes the key, a null Key the whole section. Value is UTF-16 text (up to a first null
        /// character). Returns non-zero on success, 0 when the file cannot be written.
        /// </summary>
        public static int WritePrivateProfileString(string Section, string Key, byte[] Value, string FileName)
        {
            if (Section == null)
                return 1; // all null: a flush; every write already went to disk
            string value = null;
            if (Value != null)
            {
                value = Encoding.Unicode.GetString(Value);
                int end = value.IndexOf('\0');
                if (end >= 0)
                    value = value.Substring(0, end);
            }
            lock (sync)
            {
                var lines = Load(FileName, out Encoding encoding);
                int start = FindSection(lines, Section);
                if (Key == null)
                {
                    if (start < 0)
                        return 1;
                    int end = start + 1;
                    while (end < lines.Count && !IsSection(lines[end]))
                        end++;
                    lines.RemoveRange(start, end - start);
                }
                else if (value == null)
                {
                    int k = start < 0 ? -1 : FindKey(lines, start, Key);
                    if (k < 0)
                        return 1;
                    lines.RemoveAt(k);
                }
                else if (start < 0)
                {
                    lines.Add("[" + Section + "]");
                    lines.Add(Key + "=" + value);
                }
                else
                {
                    int k = FindKey(lines, start, Key);
                    if (k >= 0)
                        lines[k] = KeyName(lines[k]) + "=" + value;
                    else
                    {
                        // after the section's last non-blank line
                        int last = start;
                        for (int i = start + 1; i < lines.Count && !IsSection(lines[i]); i++)
                            if (lines[i].Trim().Length > 0)
                                last = i;
                        lines.Insert(last + 1, Key + "=" + value);
                    }
                }
                try
                {
                    var text = new StringBuilder();
                    foreach (var line in lines)
                        text.Append(line).Append("\r\n");
                    File.WriteAllText(FullPath(FileName), text.ToString(), encoding);
                    return 1;
                }
                catch (IOException) { return 0; }
                catch (UnauthorizedAccessException) { return 0; }
            }
        }

        /// <summary>
        /// The form IniFile declares to flush the profile cache (all three first arguments 0).
        /// Every write already went to disk, so there is nothing left to do.
        /// </summary>
        public static int FlushPrivateProfileString(int Section, int Key, int lpString, string FileName)
        {
            return 1;
        }

        /// <summary>
        /// The key's value read as a decimal integer (its leading digits; 0 when it has none), or
        /// Default when the section or key is missing.
        /// </summary>
        public static int GetPrivateProfileInt(string Section, string Key, int Default, string FileName)
        {
            string value;
            lock (sync)
            {
                var lines = Load(FileName, out _);
                int start = FindSection(lines, Section);
                int k = start < 0 ? -1 : FindKey(lines, start, Key);
                if (k < 0)
                    return Default;
                value = KeyValue(lines[k]);
            }
            int pos = 0;
            bool negative = false;
            if (pos < value.Length && (value[pos] == '-' || value[pos] == '+'))
                negative = value[pos++] == '-';
            long result = 0;
            while (pos < value.Length && value[pos] >= '0' && value[pos] <= '9' && result <= int.MaxValue)
                result = result * 10 + (value[pos++] - '0');
            return unchecked((int)(negative ? -result : result));
        }

        static string FullPath(string fileName)
        {
            return Path.GetFullPath(fileName);
        }

        /// <summary>The file's lines (none when it does not exist) and the encoding to write it back in.</summary>
        static List<string> Load(string fileName, out Encoding encoding)
        {
            encoding = new UTF8Encoding(false);
            var lines = new List<string>();
            string path = fileName == null ? null : FullPath(fileName);
            if (path == null || !File.Exists(path))
                return lines;
            byte[] bytes;
            try { bytes = File.ReadAllBytes(path); }
            catch (IOException) { return lines; }
            catch (UnauthorizedAccessException) { return lines; }
            string text;
            if (bytes.Length >= 2 && bytes[0] == 0xFF && bytes[1] == 0xFE)
            {
                encoding = Encoding.Unicode;
                text = Encoding.Unicode.GetString(bytes, 2, bytes.Length - 2);
            }
            else if (bytes.Length >= 3 && bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF)
            {
                encoding = new UTF8Encoding(true);
                text = Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3);
            }
            else
            {
                try { text = new UTF8Encoding(false, true).GetString(bytes); }
                catch (DecoderFallbackException)
                {
                    // not UTF-8: an ANSI file; Latin-1 keeps every byte as it was
                    encoding = Encoding.GetEncoding(28591);
                    text = encoding.GetString(bytes);
                }
            }
            using (var reader = new StringReader(text))
                for (string line; (line = reader.ReadLine()) != null;)
                    lines.Add(line);
            return lines;
        }

        static bool IsSection(string line)
        {
            string t = line.TrimStart();
            return t.StartsWith("[") && t.IndexOf(']') > 0;
        }

        static string SectionName(string line)
        {
            string t = line.TrimStart();
            return t.Substring(1, t.IndexOf(']') - 1).Trim();
        }

        static bool IsBlankOrComment(string line)
        {
            string t = line.Trim();
            return t.Length == 0 || t[0] == ';';
        }

        static string KeyName(string line)
        {
            int eq = line.IndexOf('=');
            return (eq < 0 ? line : line.Substring(0, eq)).Trim();
        }

        static string KeyValue(string line)
        {
            int eq = line.IndexOf('=');
            return eq < 0 ? "" : Unquote(line.Substring(eq + 1));
        }

        static string Unquote(string value)
        {
            value = value.Trim();
            if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                value = value.Substring(1, value.Length - 2);
            return value;
        }

        static int FindSection(List<string> lines, string section)
        {
            if (section == null)
                return -1;
            section = section.Trim();
            for (int i = 0; i < lines.Count; i++)
                if (IsSection(lines[i]) && string.Equals(SectionName(lines[i]), section, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        static int FindKey(List<string> lines, int sectionLine, string key)
        {
            if (key == null)
                return -1;
            key = key.Trim();
            for (int i = sectionLine + 1; i < lines.Count && !IsSection(lines[i]); i++)
                if (!IsBlankOrComment(lines[i]) && lines[i].IndexOf('=') >= 0
                    && string.Equals(KeyName(lines[i]), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        /// <summary>Characters the buffer holds: nSize, but never past the array's end.</summary>
        static int Capacity(byte[] buffer, int nSize)
        {
            return buffer == null ? 0 : Math.Min(nSize, buffer.Length / 2);
        }

        static void Put(string text, byte[] buffer, int charIndex)
        {
            Encoding.Unicode.GetBytes(text, 0, text.Length, buffer, charIndex * 2);
        }

        /// <summary>Null-separated list ending in a second null; whole entries only when cut short.</summary>
        static int CopyList(List<string> entries, byte[] buffer, int nSize)
        {
            int size = Capacity(buffer, nSize);
            if (size < 2)
            {
                if (size == 1)
                    Put("\0", buffer, 0);
                return 0;
            }
            int used = 0;
            foreach (var entry in entries)
            {
                if (used + entry.Length + 1 > size - 1)
                {
                    // cut short: copy what fits, end with two nulls, report nSize - 2
                    string part = entry.Substring(0, Math.Max(0, size - 2 - used));
                    Put(part + "\0\0", buffer, used);
                    return size - 2;
                }
                Put(entry + "\0", buffer, used);
                used += entry.Length + 1;
            }
            Put("\0", buffer, used);
            return used;
        }
    }
}
