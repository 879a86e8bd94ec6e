using System;
using System.IO;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>File name and file helpers the forms call as FileHelpers.*.</summary>
    public static class FileHelpers
    {
        public static bool DeleteFile(string fileName) => Utilities.DeleteFile(fileName);

        public static string SanitizeFileName(string fileName, char replacement = '_') => Utilities.SanitizeFileName(fileName, replacement);

        /// <summary>True when path is the folder or lies inside it.</summary>
        public static bool IsUnderFolder(string path, string folder)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(folder)) return false;
            string p = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string f = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return p.Equals(f, StringComparison.OrdinalIgnoreCase)
                || p.StartsWith(f + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
