using System;
using System.Diagnostics;
using System.IO;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Lightweight frame/phase timing instrumentation for rendering.
    ///
    /// Off by default and designed to be cheap when off: callers wrap a block in
    /// <c>using (RenderTiming.Begin("phase")) { ... }</c> and, when disabled, that is exactly
    /// one static-bool read and a struct being constructed and disposed - no string formatting,
    /// no Stopwatch read, no I/O.  When enabled, every recorded section is written as one
    /// parseable line (see <see cref="Emit"/>) and also sent to <see cref="System.Diagnostics.Trace"/>.
    /// Failures while writing the log are ignored.
    ///
    /// Enable by environment variable <c>EEMS_RENDER_TIMING</c>:
    ///   unset / "0" / "false"     -> disabled (default)
    ///   "1"                       -> enabled, log to <c>render-timing.log</c> next to the executable
    ///   a path to an existing directory -> enabled, log to <c>render-timing.log</c> inside it
    ///   a file path whose directory exists -> enabled, log to exactly that file path
    ///   any other non-empty value -> enabled, log to <c>render-timing.log</c> next to the executable
    ///
    /// Parse the log with:
    ///   grep -E '^RT\t' render-timing.log
    /// </summary>
    public static class RenderTiming
    {
        private const string EnvVarName = "EEMS_RENDER_TIMING";

        private static readonly object s_sync = new object();

        // Lazily opened, kept open for the life of the process so per-section cost is one locked
        // WriteLine rather than an open/close.
        private static StreamWriter s_writer;
        private static string s_writerPath;
        private static string s_logPath;

        /// <summary>
        /// Each Scope captures this at Begin, so a section spanning NextFrame is reported under the
        /// frame it started in.
        /// </summary>
        private static int s_frame;

        /// <summary>
        /// True when instrumentation is on.  Settable at runtime; defaults from the
        /// <c>EEMS_RENDER_TIMING</c> environment variable at first use.
        /// </summary>
        public static bool Enabled { get; set; } = ComputeInitialEnabled();

        /// <summary>Full path of the log file currently in use (or that will be used on first emit).</summary>
        public static string LogPath
        {
            // Resolved once and cached, so later changes to the environment variable are not seen.
            get { return s_logPath ?? (s_logPath = ResolveLogPath()); }
            set
            {
                lock (s_sync)
                {
                    if (s_logPath == value)
                    {
                        return;
                    }
                    // Assigning null makes the next read resolve the path again from the
                    // environment variable.
                    s_logPath = value;
                    // Closing the writer here makes the next line reopen at the new path.
                    s_writer?.Dispose();
                    s_writer = null;
                    s_writerPath = null;
                }
            }
        }

        private static bool ComputeInitialEnabled()
        {
            string value = Environment.GetEnvironmentVariable(EnvVarName);
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            // "0" or "false", in any case, disables timing. Any other value, "no" included,
            // enables it.
            return !value.Equals("0", StringComparison.OrdinalIgnoreCase) &&
                   !value.Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        private static string ResolveLogPath()
        {
            string defaultPath = Path.Combine(AppContext.BaseDirectory, "render-timing.log");
            string value = Environment.GetEnvironmentVariable(EnvVarName);
            if (string.IsNullOrEmpty(value))
            {
                return defaultPath;
            }
            // An existing directory is checked first, so such a value is never treated as a file
            // name.
            try
            {
                // An existing directory means "put render-timing.log there".
                if (Directory.Exists(value))
                {
                    return Path.Combine(value, "render-timing.log");
                }
                // Otherwise treat a path value as an explicit log file, provided its directory exists.
                string directory = Path.GetDirectoryName(value);
                // A bare value such as "1" has no directory part and falls back to the default
                // path.
                if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
                {
                    return value;
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is PathTooLongException || ex is NotSupportedException)
            {
            }
            return defaultPath;
        }

        /// <summary>Advances the frame counter; call once per rendered frame (before any timed sections).</summary>
        public static void NextFrame()
        {
            // Not synchronised. The counter only labels lines.
            s_frame++;
        }

        /// <summary>
        /// Starts timing a phase.  The returned scope emits its line on <see cref="Scope.Dispose"/>.
        /// When disabled this returns a default struct and costs effectively nothing.
        /// </summary>
        public static Scope Begin(string phase)
        {
            if (!Enabled)
            {
                // default(Scope) has _active false, so its Dispose does nothing.
                return default;
            }
            return new Scope(s_frame, phase, null);
        }

        /// <summary>
        /// Like <see cref="Begin(string)"/> but lets the caller supply free-form detail (counts, sizes, ...).
        /// Pass ';'-separated <c>key=value</c> pairs so the column stays machine-readable.
        /// </summary>
        public static Scope Begin(string phase, string detail)
        {
            if (!Enabled)
            {
                return default;
            }
            return new Scope(s_frame, phase, detail);
        }

        /// <summary>Flushes any buffered output.  Safe to call at exit.</summary>
        public static void Flush()
        {
            try
            {
                lock (s_sync)
                {
                    s_writer?.Flush();
                }
            }
            catch
            {
                // Never let instrumentation failure surface to the app.
            }
        }

        /// <summary>
        /// Phase and detail must contain no tabs or newlines, or a record no longer maps to one
        /// line of five columns. For example, 12.3456 ms is written as 12.346.
        /// </summary>
        private static void Emit(int frame, string phase, double elapsedMs, string detail)
        {
            // One self-describing, tab-separated line:  RT <frame> <phase> <ms> <detail>
            string line = $"RT\t{frame}\t{phase}\t{elapsedMs:F3}\t{detail ?? string.Empty}";
            // Trace gets the line even when the file write fails.
            Trace.WriteLine(line);
            WriteLine(line);
        }

        private static void WriteLine(string line)
        {
            try
            {
                lock (s_sync)
                {
                    string target = LogPath;
                    // Reopened when LogPath has changed between emits.
                    if (s_writer == null || s_writerPath != target)
                    {
                        s_writer?.Dispose();
                        // Append keeps earlier runs, and ReadWrite sharing lets other tools read
                        // the file while it is open. AutoFlush pushes each line to the file
                        // without an explicit Flush.
                        s_writer = new StreamWriter(new FileStream(target, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                        {
                            AutoFlush = true,
                        };
                        s_writerPath = target;
                    }
                    s_writer.WriteLine(line);
                }
            }
            catch
            {
                // Never let instrumentation failure surface to the app.
            }
        }

        /// <summary>
        /// A timing scope.  Construction captures a Stopwatch timestamp (or nothing, when disabled);
        /// disposal computes the elapsed milliseconds and emits the line.  Being a readonly struct it
        /// allocates nothing, so <c>using</c>-wrapping a hot loop is safe when disabled.
        /// </summary>
        public readonly struct Scope : IDisposable
        {
            private readonly bool _active;
            private readonly long _start;
            private readonly int _frame;
            private readonly string _phase;
            private readonly string _detail;

            internal Scope(int frame, string phase, string detail)
            {
                _active = true;
                _start = Stopwatch.GetTimestamp();
                _frame = frame;
                _phase = phase;
                _detail = detail;
            }

            public void Dispose()
            {
                if (!_active)
                {
                    return;
                }
                // For example, a Frequency of 10,000,000 and a 25,000-tick delta give 2.5 ms.
                double elapsedMs = (Stopwatch.GetTimestamp() - _start) * 1000.0 / Stopwatch.Frequency;
                Emit(_frame, _phase, elapsedMs, _detail);
            }
        }
    }
}
