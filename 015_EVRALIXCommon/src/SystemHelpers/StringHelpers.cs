using System.Collections.Generic;
using System.IO;

namespace EVRALIX.Common.SystemHelpers
{
    public static class StringHelpers
    {
        public static string TrimCRLF(this string header)
        {
            // Strips any run of trailing CR and LF, so "abc\r\n\n" becomes "abc". A null header
            // throws.
            while (header.EndsWith("\r") || header.EndsWith("\n"))
                header = header.Substring(0, header.Length - 1);

            return header;
        }

        public static string printOriginalHeader(List<string> header)
        {
            StringWriter sw = new StringWriter();
            // Lines are joined with the platform newline, and the last one gets none. The list
            // needs at least one element, or header[-1] throws.
            for (int i = 0; i < header.Count - 1; i++)
                sw.WriteLine(header[i]);
            sw.Write(header[header.Count - 1]);
            return sw.ToString();
        }

        /// <summary>
        /// Returns true if all of the strings in the string array str appear in the list of strings
        /// </summary>
        /// <param name="list"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool containString(List<string> list, params string[] str)
        {
            bool allStringsFound = true;
            // Every string is checked, even after a miss. An empty str gives true.
            for (int i = 0; i < str.Length; i++)
            {
                // Use a case-insensitive match so file format headers aren't dependent on their casing
                allStringsFound = list.Exists(x => string.Equals(x, str[i], System.StringComparison.OrdinalIgnoreCase)) && allStringsFound;
            }
            return allStringsFound;
        }
    }
}
