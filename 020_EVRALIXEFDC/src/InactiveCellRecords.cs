using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Tracks per-cell records that reference cells which have since been deactivated, so that a
    /// one-line diagnostic can be reported instead of logging every single skipped record.
    /// </summary>
    public sealed class InactiveCellRecords
    {
        private readonly string _fileName;

        // Active cell IDs touched by this file, collected during the read so the matching cells can
        // be audited afterwards without reparsing the file.
        private readonly HashSet<int> _covered = new HashSet<int>();

        // Summary-only bookkeeping for skipped records referencing non-existent cells.
        private int _count;
        /// <summary>
        /// These hold the indices as passed to the first failed Resolve, and only that one.
        /// </summary>
        private int _firstCol;
        private int _firstRow;

        public InactiveCellRecords(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>Number of records that referenced a missing cell.</summary>
        public int Count => _count;

        /// <summary>
        /// Resolves the cell at grid index [i, j]. Returns the cell (also recorded for the coverage
        /// audit), or null when there is no cell there; such records are counted for the summary.
        /// </summary>
        public Cell Resolve(Grid grid, int i, int j)
        {
            // A null grid resolves nothing, so every record counts as a miss.
            var cell = grid?.Cell(i, j);
            if (cell is not null)
            {
                _covered.Add(cell.ID);
                return cell;
            }

            if (_count == 0) { _firstCol = i; _firstRow = j; }
            _count++;
            return null;
        }

        /// <summary>
        /// Reports any active cell that this file never addressed as a single summary line,
        /// additionally raised as a read error when requested.
        /// </summary>
        public void ReportUncovered(Grid grid, bool asError = false)
        {
            // With nothing resolved, every active cell would be reported, so the audit is skipped.
            if (grid is null || _covered.Count == 0)
                return;

            Cell first = null;
            int count = 0;
            foreach (var cell in grid.Cells)
            {
                // Coverage is by ID, so a cell listed twice in the file still counts once.
                if (cell is null || !cell.IsActive || _covered.Contains(cell.ID))
                    continue;

                first ??= cell;
                count++;
            }

            if (count == 0)
                return;

            var message = $"{_fileName}: {count} active cell(s) have no entry, first at [{first.Col},{first.Row}].";

            // The message is always logged. The error is added on top when asked.
            if (asError)
                IODiagnostic.Instance.AddError("Error reading " + message);
            LimitedLogger.Log(message);
        }

        /// <summary>Emits a single summary line for the skipped records.</summary>
        public void Report()
        {
            if (_count == 0) return;
            LimitedLogger.Log(
                $"{_fileName}: skipped {_count} record(s) for cells that are no longer active, " +
                $"first at [{_firstCol},{_firstRow}].");
        }
    }
}
