using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EVRALIX.EFDC.Abstractions;

namespace EFDC.Export.Strategies
{
    /// <summary>
    /// Implements FEQUADRILATERAL format strategy for 2D quadrilateral elements.
    /// Each element must have exactly 4 corner nodes.
    /// </summary>
    /// <remarks>
    /// FEQUADRILATERAL is used for 2D models and surface layers of 3D models.
    /// Node ordering follows EFDC_Explorer's convention: reversed order (1 4 3 2).
    /// </remarks>
    public class FeQuadrilateralFormatStrategy : ITecplotFormatStrategy
    {
        /// <summary>
        /// Number of corner nodes of a quadrilateral element.
        /// </summary>
        private const int QuadrilateralNodeCount = 4;

        /// <summary>
        /// Node ordering mapping for EFDC quad format: indices represent (1 4 3 2) order.
        /// This matches EFDC_Explorer's reversed node order convention.
        /// </summary>
        private static readonly int[] NodeOrderMapping = new[] { 0, 3, 2, 1 };

        /// <summary>
        /// Gets the Tecplot zone type identifier for quadrilateral elements.
        /// </summary>
        public string ZoneType => "FEQUADRILATERAL";

        /// <summary>
        /// Gets the number of nodes per cell (always 4 for quadrilateral elements).
        /// </summary>
        public int NodesPerCell => QuadrilateralNodeCount;

        /// <summary>
        /// Gets the element type string for Tecplot header (ET=QUADRILATERAL).
        /// </summary>
        public string ElementTypeString => "ET=QUADRILATERAL";

        /// <summary>
        /// Writes connectivity information for quadrilateral cells.
        /// Skips inactive cells and uses per-element remapping for EFDC node order (1 4 3 2).
        /// </summary>
        /// <param name="writer">Stream writer for output</param>
        /// <param name="cells">List of cells to write</param>
        /// <param name="stringBuilder">Reusable StringBuilder for formatting</param>
        /// <exception cref="ArgumentNullException">Thrown when writer or cells is null</exception>
        public void WriteConnectivity(StreamWriter writer, IReadOnlyList<IMeshCell> cells, StringBuilder stringBuilder)
        {
            if (writer == null)
                throw new ArgumentNullException(nameof(writer));

            if (cells == null)
                throw new ArgumentNullException(nameof(cells));

            // Use provided StringBuilder or create a new one
            if (stringBuilder == null)
                stringBuilder = new StringBuilder(256);

            // Inactive cells produce no line, so the number of lines written is the count of
            // active cells, not cells.Count. A null entry throws on IsActive.
            foreach (var cell in cells)
            {
                if (!cell.IsActive)
                    continue;

                // Clear the StringBuilder for reuse
                stringBuilder.Clear();

                // Write all 4 nodes in the correct order with per-element remapping
                // Map from standard (0,1,2,3) to EFDC reversed order (0,3,2,1)
                // NodeIds are 0-based, but Tecplot uses 1-based indexing
                for (int i = 0; i < NodesPerCell; i++)
                {
                    // Values are tab-separated here, unlike the space-separated brick output.
                    if (i > 0)
                        stringBuilder.Append('\t');

                    // The 1-based ids are written in mapped order. For NodeIds {10, 11, 12, 13},
                    // the line is "11\t14\t13\t12". A cell with fewer than 4 NodeIds throws.
                    stringBuilder.Append(cell.NodeIds[NodeOrderMapping[i]] + 1);
                }

                writer.WriteLine(stringBuilder.ToString());
            }
        }

        /// <summary>
        /// Validates that a cell has exactly 4 nodes.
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

            // The count must be exact, so an 8-node brick cell is rejected here.
            return cell.NodeIds.Length == QuadrilateralNodeCount;
        }
    }
}
