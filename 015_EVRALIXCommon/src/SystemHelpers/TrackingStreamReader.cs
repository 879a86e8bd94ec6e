using System.IO;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// A <see cref="TelemetryStreamReader"/> that keeps a running line counter while it reads.
    /// The count only advances on a <see cref="ReadLine"/> call that actually returns a line.
    /// </summary>
    public class TrackingStreamReader : TelemetryStreamReader
    {
        public TrackingStreamReader(string path)
            : base(path)
        {
        }

        public TrackingStreamReader(Stream stream)
            : base(stream)
        {
        }

        /// <summary>
        /// 1-based number of the last line this reader returned (0 before the first read).
        /// </summary>
        public int LineNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// Only this method counts lines. Other read methods of the base class are not overridden,
        /// so text read through them leaves LineNumber unchanged.
        /// </summary>
        public override string ReadLine()
        {
            string line = base.ReadLine();

            // Null marks end of stream. After three lines are read the count is 3, and later calls
            // keep it at 3.
            if (line != null)
            {
                this.LineNumber++;
            }

            return line;
        }
    }
}
