/*
 * Appends timestamped lines, tagged with a level, to one log file shared by the whole process.
 * Initialize sets or clears the target path. Info and Warn go through Write, which does nothing
 * until a usable path is set. A single lock serializes path changes, rotation and appends.
 */
using System;
using System.IO;

namespace PelriRio.Hosting
{
    /// <summary>
    /// Process-wide file diagnostics for license monitoring.
    /// </summary>
    public static class LicenseMonitorLog
    {
        private static readonly object Gate = new object();
        private static string? _filePath;

        public static void Initialize(string directory, string fileName)
        {
            lock (Gate)
            {
                // A blank directory or file name switches logging off rather than throwing.
                if (string.IsNullOrWhiteSpace(directory) || string.IsNullOrWhiteSpace(fileName))
                {
                    _filePath = null;
                    return;
                }

                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch
                {
                    // logging stays best-effort
                }

                // The path is set even if creating the directory failed, so later writes fail
                // inside Write and are swallowed there.
                _filePath = Path.Combine(directory, fileName);
            }
        }

        public static void Info(string message) => Write("INFO", message);

        public static void Warn(string message) => Write("WARN", message);

        private static void Write(string level, string message)
        {
            try
            {
                lock (Gate)
                {
                    var path = _filePath;
                    if (string.IsNullOrEmpty(path))
                    {
                        return;
                    }

                    LogFile.RotateIfOversized(path);
                    // Each line starts with a UTC timestamp to the millisecond, followed by the
                    // level in square brackets.
                    var line = $"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fff} UTC [{level}] {message}";
                    File.AppendAllLines(path, new[] { line });
                }
            }
            catch
            {
                // never throw from logging
            }
        }
    }
}
