using System.IO;

namespace PelriRio
{
    // Rotates a log file once it has grown past a size limit.
    internal static class LogFile
    {
        // 2 MB
        public const long MaxSizeBytes = 2L * 1024 * 1024;

        // Moves an oversized log aside to "<path>.old", replacing any earlier archive.
        public static void RotateIfOversized(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }

            // A file of exactly 2 MB is kept. Only a strictly larger one rotates.
            if (new FileInfo(path).Length <= MaxSizeBytes)
            {
                return;
            }

            // Keep a single archived generation.
            var archive = path + ".old";

            // The earlier archive is deleted first because File.Move without overwrite throws if
            // the target exists. Exceptions from Delete or Move reach the caller.
            if (File.Exists(archive))
            {
                File.Delete(archive);
            }

            File.Move(path, archive);
        }
    }
}
