using System.IO;
using System.Text;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Drop-in for the file-path StreamReader constructors that records each opened path to
    /// <see cref="FileReadLog"/>.
    /// </summary>
    public class TelemetryStreamReader : StreamReader
    {
        public TelemetryStreamReader(string path)
            : base(path)
        {
            // The path is noted only after the base constructor has opened the file, so a path
            // that fails to open, such as a missing file, is never logged.
            FileReadLog.Note(path);
        }

        public TelemetryStreamReader(string path, Encoding encoding)
            : base(path, encoding)
        {
            FileReadLog.Note(path);
        }

        public TelemetryStreamReader(string path, bool detectEncodingFromByteOrderMarks)
            : base(path, detectEncodingFromByteOrderMarks)
        {
            FileReadLog.Note(path);
        }

        /// <summary>
        /// Stream overload: notes the backing FileStream's path when available; for other
        /// streams a null path is passed.
        /// </summary>
        public TelemetryStreamReader(Stream stream)
            : base(stream)
        {
            // A null stream makes the base constructor throw before this runs.
            FileReadLog.Note(PathOf(stream));
        }

        public TelemetryStreamReader(Stream stream, Encoding encoding)
            : base(stream, encoding)
        {
            FileReadLog.Note(PathOf(stream));
        }

        private static string PathOf(Stream stream) => (stream as FileStream)?.Name;
    }
}
