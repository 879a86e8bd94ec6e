/*
 * Queues log messages for a background thread that appends each one to application.log beside the
 * executable and echoes it to the console under a per-key cap. Log tags a message with its
 * caller's file and line, and LogKeyed with a caller-chosen key; either way the queued entry is
 * "key | message". WriteLog runs only on the thread started by the static constructor: it splits
 * that entry, writes the message to the file, then counts warnings and errors per key under
 * logCountLock.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace EVRALIX.Common.SystemHelpers
{
    public static class LimitedLogger
    {
        /// <summary>
        /// Per key, how many counted messages have reached the console; once a key's value equals
        /// MaxLogs, its messages go only to the file.
        /// </summary>
        private static readonly Dictionary<string, int> logCounts = new Dictionary<string, int>();
        private static readonly object logCountLock = new object();
        private const int MaxLogs = 5;
        private static readonly string logFilePath = Path.Combine(System.AppContext.BaseDirectory, "application.log");
        private static readonly object fileLock = new object();
        private static readonly ConcurrentQueue<string> logQueue = new ConcurrentQueue<string>();
        private static readonly Thread logThread;
        private static bool isRunning = true;

        static LimitedLogger()
        {
            // Background, so the polling loop does not keep the process alive at exit; entries
            // still queued at that point are not written.
            logThread = new Thread(ProcessLogQueue) { IsBackground = true };
            logThread.Start();
        }

        private static void ProcessLogQueue()
        {
            while (isRunning)
            {
                if (logQueue.TryDequeue(out var logEntry))
                {
                    WriteLog(logEntry);
                }
                else
                {
                    // Empty queue: back off 10 ms rather than spin.
                    Thread.Sleep(10);
                }
            }
        }

        public static void Log(string format, params object[] args)
        {
            EnqueueLog(string.Format(format, args));
        }

        public static void Log(params object[] values)
        {
            if (values == null || values.Length == 0)
            {
                return;
            }
            EnqueueLog(string.Join(" ", values));
        }

        /// <summary>
        /// Use for high-rate messages to avoid thousands of identical console lines.  Every message
        /// is written to the log file, but once 5 warnings or errors with the same key have been
        /// shown, further console output for that key is suppressed.
        /// Any '|' in the key is replaced with '/' because '|' separates the key from the message.
        /// </summary>
        public static void LogKeyed(string key, string message)
        {
            logQueue.Enqueue(key.Replace('|', '/') + " | " + message);
        }

        /// <summary>
        /// Captures the caller's file and line as the key and queues the entry.
        /// </summary>
        private static void EnqueueLog(string message)
        {
            // Frame 0 is this method and frame 1 the Log overload, so frame 2 is Log's caller;
            // without debug symbols the file name is null and the key falls back to UnknownFile:0.
            var stackFrame = new System.Diagnostics.StackTrace(true).GetFrame(2);
            string fileName = stackFrame?.GetFileName() ?? "UnknownFile";
            int lineNumber = stackFrame?.GetFileLineNumber() ?? 0;
            string logEntry = $"{fileName}:{lineNumber}" + " | " + message;
            logQueue.Enqueue(logEntry);
        }

        private static void WriteLog(string logEntry)
        {
            // The limit of two keeps any '|' inside the message itself; only the first one
            // separates key from message.
            string[] parts = logEntry.Split(new[] {'|'}, 2);
            if (parts.Length != 2)
            {
                return;
            }
            string key = parts[0].Trim();
            string message = parts[1].Trim();

            // write entry to file (no limit)
            try
            {
                lock (fileLock)
                {
                    File.AppendAllText(logFilePath, message + System.Environment.NewLine);
                }
            }
            catch (System.Exception ex)
            {
                System.Console.Error.WriteLine("Error writing log file: " + ex.Message);
            }

            lock (logCountLock)
            {
                if (!logCounts.TryGetValue(key, out int count))
                {
                    count = 0;
                }
                if (count < MaxLogs)
                {
                    System.Console.WriteLine(message);
                    // Only these words count toward the cap, so plain messages under one key print
                    // every time. Example: the fifth "Error" for a key raises count to 5 and
                    // prints the suppression notice once; later entries with that key skip the
                    // console.
                    if (message.Contains("Warning") || message.Contains("Error") || message.Contains("Weighting factors"))
                    {
                        count++;
                    }
                    if (count == MaxLogs)
                    {
                        System.Console.WriteLine("Warning: Further logs suppressed (see " + logFilePath + ")");
                    }
                    logCounts[key] = count;
                }
            }
        }

        /// <summary>
        /// Clearing the counts lets suppressed keys print to the console again.
        /// </summary>
        public static void Reset()
        {
            lock (logCountLock)
            {
                logCounts.Clear();
            }
        }

        public static void DeleteLogFile()
        {
            while (!logQueue.IsEmpty)
            {
                Thread.Sleep(10);
            }
            lock (fileLock)
            {
                if (File.Exists(logFilePath))
                {
                    File.Delete(logFilePath);
                }
            }
        }
    }
}
