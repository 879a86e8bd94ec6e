using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EVRALIX.EFDC.Abstractions;

namespace EFDC.Export.Strategies
{
    /// <summary>
    /// Implements FEBRICK format strategy for 3D hexahedral (box-shaped) elements.
    /// Each element must have exactly 8 corner nodes.
    /// </summary>
    /// <remarks>
    /// FEBRICK is used for 3D EFDC models with hexahedral (brick) cells.
    /// </remarks>
    public class FeBrickFormatStrategy : ITecplotFormatStrategy
    {
        /// <summary>
        /// Number of corner nodes of a brick element.
        /// </summary>
        private const int BrickNodeCount = 8;

        /// <summary>
        /// Gets the Tecplot zone type identifier for brick elements.
        /// </summary>
        public string ZoneType => "FEBRICK";

        /// <summary>
        /// Gets the number of nodes per cell (always 8 for brick elements).
        /// </summary>
        public int NodesPerCell => BrickNodeCount;

        /// <summary>
        /// Gets the element type string for Tecplot header (ET=BRICK).
        /// </summary>
        public string ElementTypeString => "ET=BRICK";

        /// <summary>
        /// Writes connectivity information for brick cells.
        /// Nodes are written in the order stored in each cell.
        /// </summary>
        /// <param name="writer">Stream writer for output</param>
        /// <param name="cells">List of cells to write</param>
        /// <param name="stringBuilder">Reusable StringBuilder for formatting</param>
        /// <exception cref="ArgumentNullException">Thrown when writer or cells is null</exception>
        public void WriteConnectivity(StreamWriter writer, IReadOnlyList<IMeshCell> cells, StringBuilder stringBuilder)
        {
            // Null writer or cells fail fast, before anything is written.
            if (writer == null)
                throw new ArgumentNullException(nameof(writer));

            if (cells == null)
                throw new ArgumentNullException(nameof(cells));

            // Use provided StringBuilder or create a new one
            if (stringBuilder == null)
                stringBuilder = new StringBuilder(256);

            // Every cell is written, active or not. A cell with fewer than 8 NodeIds throws
            // IndexOutOfRangeException, so callers are expected to pass only cells that pass
            // ValidateCell.
            foreach (var cell in cells)
            {
                // Clear the StringBuilder for reuse
                stringBuilder.Clear();

                // Write all 8 nodes in the correct order
                for (int i = 0; i < NodesPerCell; i++)
                {
                    // The separator goes only between values, so a line has no leading or trailing
                    // space, e.g. "1 2 3 4 5 6 7 8" for NodeIds 0..7.
                    if (i > 0)
                        stringBuilder.Append(' ');

                    // Tecplot uses 1-based indexing, NodeIds are 0-based
                    stringBuilder.Append(cell.NodeIds[i] + 1);
                }

                writer.WriteLine(stringBuilder.ToString());
            }
        }

        /// <summary>
        /// Validates that a cell has exactly 8 nodes.
        /// </summary>
        /// <param name="cell">Cell to validate</param>
        /// <returns>True if cell is valid, false otherwise</returns>
        public bool ValidateCell(IMeshCell cell)
        {
            // A null cell or null NodeIds reports invalid instead of throwing.
            if (cell == null)
                return false;

            if (cell.NodeIds == null)
                return false;

            // The count must be exact: 4 or 9 node ids are both rejected.
            return cell.NodeIds.Length == BrickNodeCount;
        }
    }
}
