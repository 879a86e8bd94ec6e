/*
 * Reports export progress in two places: a WinForms progress bar and console text. Calls are
 * expected in order: OnExportStarted once per parameter, then OnTimestepProcessing for each
 * timestep followed by OnTimestepCompleted or OnTimestepSkipped, then OnExportCompleted. The
 * counter m_currentTimestep moves forward only in OnTimestepProcessing. Both the console counter
 * and the bar's Value are taken from it. Every change to the bar goes through UpdateProgressBar,
 * so the export can run on a background thread.
 */
using System;
using System.Windows.Forms;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Combined progress reporter that updates a WinForms progress bar and shows console output
    /// </summary>
    public class CombinedProgressReporter : IExportProgressReporter
    {
        private readonly ProgressBar m_progressBar;
        private readonly bool m_verbose;
        /// <summary>
        /// Number of OnTimestepProcessing calls since the last OnExportStarted; the bar's Maximum
        /// is totalTimesteps, so the bar fills when this reaches the expected count.
        /// </summary>
        private int m_currentTimestep;
        private int m_totalTimesteps;

        public CombinedProgressReporter(ProgressBar progressBar, bool verbose = false)
        {
            m_progressBar = progressBar ?? throw new ArgumentNullException(nameof(progressBar));
            m_verbose = verbose;
        }

        public void OnExportStarted(string parameterName, int totalTimesteps)
        {
            // Resetting both counters here lets one reporter instance be reused for several
            // parameters in a row.
            m_totalTimesteps = totalTimesteps;
            m_currentTimestep = 0;

            UpdateProgressBar(() =>
            {
                m_progressBar.Minimum = 0;
                // The bar's Value is later set straight to m_currentTimestep, so Maximum must
                // match the count unit rather than a percentage.
                m_progressBar.Maximum = totalTimesteps;
                m_progressBar.Value = 0;
                m_progressBar.Visible = true;
            });

            Console.WriteLine($"\n=== Exporting {parameterName} ===");
            Console.WriteLine($"Total timesteps to export: {totalTimesteps}");
        }

        public void OnTimestepProcessing(int timestepId, double time)
        {
            m_currentTimestep++;

            if (m_verbose)
            {
                Console.WriteLine($"\n[{m_currentTimestep}/{m_totalTimesteps}] Processing timestep {timestepId} at time {time:F2}...");
            }
            else
            {
                // Simple progress indicator for non-verbose mode
                if (m_currentTimestep % 10 == 0)
                {
                    // The \r returns to the start of the line so each update overwrites the last;
                    // with 25 timesteps this prints at 10 and 20 only, and OnExportCompleted
                    // writes the closing newline.
                    Console.Write($"\rProgress: {m_currentTimestep}/{m_totalTimesteps}");
                }
            }
        }

        public void OnTimestepCompleted(int timestepId, double time)
        {
            UpdateProgressBar(() =>
            {
                // Once Value reaches Maximum no further writes happen; with BeginInvoke the lambda
                // reads m_currentTimestep when it runs, so it may show a later count than when
                // queued.
                if (m_progressBar.Value < m_progressBar.Maximum)
                {
                    m_progressBar.Value = m_currentTimestep;
                }
            });

            if (m_verbose)
            {
                Console.WriteLine($"  Successfully exported timestep {timestepId}");
            }
        }

        public void OnTimestepSkipped(int timestepId, string reason)
        {
            // Update progress bar
            UpdateProgressBar(() =>
            {
                // This does not advance the counter; it relies on OnTimestepProcessing having
                // already counted the skipped timestep.
                if (m_progressBar.Value < m_progressBar.Maximum)
                {
                    m_progressBar.Value = m_currentTimestep;
                }
            });

            // Always report skipped timesteps in console
            Console.WriteLine($"  WARNING: Skipped timestep {timestepId} - {reason}");
        }

        public void OnExportCompleted(ExportResult result)
        {
            // Update progress bar to 100%
            UpdateProgressBar(() =>
            {
                // Forces a full bar before hiding it, whatever count was reached, such as after
                // skipped timesteps or an early stop.
                m_progressBar.Value = m_progressBar.Maximum;
                m_progressBar.Visible = false;
            });

            // Console output summary
            if (!m_verbose)
            {
                // In verbose mode every line already ends in a newline; in the other mode the \r
                // progress line does not.
                Console.WriteLine(); // Add newline after progress indicator
            }

            Console.WriteLine("\n=== Export Summary ===");
            // The status depends only on result.Success; the counts below are printed either way.
            Console.WriteLine($"Status: {(result.Success ? "SUCCESS" : "COMPLETED WITH ERRORS")}");
            Console.WriteLine($"Timesteps exported: {result.TimestepsExported}");

            if (result.TimestepsSkipped > 0)
            {
                Console.WriteLine($"Timesteps skipped: {result.TimestepsSkipped}");
            }

            if (result.TimeRange.HasValue)
            {
                Console.WriteLine($"Time range: {result.TimeRange.Value.Item1:F2} to {result.TimeRange.Value.Item2:F2}");
            }

            Console.WriteLine($"Output file: {result.OutputPath}");

            if (result.Warnings.Count > 0)
            {
                Console.WriteLine($"\nWarnings ({result.Warnings.Count}):");
                foreach (var warning in result.Warnings)
                {
                    Console.WriteLine($"  - {warning}");
                }
            }

            if (result.Errors.Count > 0)
            {
                Console.WriteLine($"\nErrors ({result.Errors.Count}):");
                foreach (var error in result.Errors)
                {
                    Console.WriteLine($"  - {error}");
                }
            }
        }

        public void OnWarning(string message)
        {
            Console.WriteLine($"  WARNING: {message}");
        }

        public void OnElevationsUpdated(int timestepId, double minZ, double maxZ)
        {
            if (m_verbose)
            {
                Console.WriteLine($"  Elevations updated - Z range: [{minZ:F3}, {maxZ:F3}]");
            }
        }

        /// <summary>
        /// Thread-safe method to update the progress bar
        /// Handles both UI thread and background thread scenarios
        /// </summary>
        private void UpdateProgressBar(Action updateAction)
        {
            // InvokeRequired is true when called off the thread that owns the control; BeginInvoke
            // queues the action on the UI thread without waiting, so the export thread never
            // blocks on the UI.
            if (m_progressBar.InvokeRequired)
            {
                m_progressBar.BeginInvoke(updateAction);
            }
            else
            {
                updateAction();
            }
        }
    }
}
