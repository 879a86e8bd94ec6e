using System.Collections.Generic;
using System.IO;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Anonymous record of the kinds of files the program read, for the telemetry summary: an
    /// input file of a known name is kept by name, any other file only by its extension, so no
    /// path or project name is kept. Drain hands the tokens over and starts a new record.
    /// </summary>
    public static class FileReadLog
    {
        static readonly object s_lock = new object();
        static List<string> s_tokens = new List<string>();

        public static void Note(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            string ext = Path.GetExtension(path).ToLowerInvariant();
            Add(string.IsNullOrEmpty(ext) ? "(none)" : ext);
        }

        public static void NoteKnownName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return;
            Add(Path.GetFileName(fileName).ToLowerInvariant());
        }

        public static List<string> Drain()
        {
            lock (s_lock)
            {
                List<string> tokens = s_tokens;
                s_tokens = new List<string>();
                return tokens;
            }
        }

        static void Add(string token)
        {
            lock (s_lock)
            {
                if (!s_tokens.Contains(token)) s_tokens.Add(token);
            }
        }
    }
}
