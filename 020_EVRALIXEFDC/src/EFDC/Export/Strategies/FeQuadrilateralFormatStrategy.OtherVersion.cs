using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EVRALIX.EFDC.Abstractions;

namespace EFDC.Export.Strategies;

/// <summary>
/// Strategy for formatting FE-Quadrilateral (4-node planar element) zone data
/// </summary>
/// <remarks>
/// <para>
/// <b>Tecplot Format:</b> FEQUADRILATERAL (Finite Element Quadrilateral)
/// </para>
/// <para>
/// <b>Use Case:</b> 2D planar simulations with quadrilateral elements
/// </para>
/// <para>
/// <b>Node Count:</b> 4 nodes per cell
/// </para>
/// <para>
/// <b>Node Order:</b> cell nodes are written in the order [0,3,2,1]
/// </para>
/// </remarks>
public class FeQuadrilateralFormatStrategy : ITecplotFormatStrategy
{
    /// <summary>
    /// Gets the Tecplot zone type identifier
    /// </summary>
    public string ZoneType => "FEQUADRILATERAL";

    /// <summary>
    /// Gets the number of nodes per cell (4 for quadrilateral)
    /// </summary>
    public int NodesPerCell => 4;

    /// <summary>
    /// Gets the element type string for Tecplot header
    /// </summary>
    public string ElementTypeString => "ET=QUADRILATERAL";

    /// <summary>
    /// Node order mapping from the cell's node order to the written order
    /// </summary>
    private static readonly int[] NodeOrderMapping = { 0, 3, 2, 1 };

    /// <summary>
    /// Writes FE-Quadrilateral connectivity data to the specified writer
    /// </summary>
    /// <param name="writer">The stream writer to write to</param>
    /// <param name="cells">Collection of cells to write</param>
    /// <param name="stringBuilder">Pre-allocated StringBuilder for performance</param>
    /// <remarks>
    /// <para>Format: Each cell produces one line with 4 tab-separated node indices</para>
    /// <para>Only outputs connectivity for active cells</para>
    /// </remarks>
    public void WriteConnectivity(
        StreamWriter writer,
        IReadOnlyList<ICellData> cells,
        StringBuilder stringBuilder)
    {
        // Same argument rules as the brick strategy: only a null builder is tolerated.
        if (writer == null)
            throw new ArgumentNullException(nameof(writer));
        if (cells == null)
            throw new ArgumentNullException(nameof(cells));
        if (stringBuilder == null)
            stringBuilder = new StringBuilder(256);

        foreach (var cell in cells)
        {
            // Inactive cells are skipped, so the number of lines written can be less than
            // cells.Count and must match the element count given in the zone header.
            if (!cell.IsActive)
                continue;

            stringBuilder.Clear();
            for (int j = 0; j < NodesPerCell; j++)
            {
                // Separated by tabs, not spaces as in the brick output.
                if (j > 0)
                    stringBuilder.Append('\t');
                // Nodes are reordered through NodeOrderMapping, reversing the winding after the
                // first node. Example: stored ids 10,11,12,13 are written as "11 14 13 12".
                stringBuilder.Append(cell.NodeIds[NodeOrderMapping[j]] + 1); // 1-based node indexing
            }
            writer.WriteLine(stringBuilder.ToString());
        }
    }

    /// <summary>
    /// Validates that a cell has the correct number of node IDs for FE-Quadrilateral format
    /// </summary>
    /// <param name="cell">The cell to validate</param>
    /// <returns>True if cell has exactly 4 node IDs, false otherwise</returns>
    /// <remarks>
    /// <para>This method ensures the cell data is compatible with 4-node FE-Quadrilateral format</para>
    /// </remarks>
    public bool ValidateCell(ICellData cell)
    {
        // Length must be exactly 4; a null cell or id array fails rather than throwing.
        if (cell == null) return false;
        if (cell.NodeIds == null) return false;
        if (cell.NodeIds.Length != NodesPerCell) return false;
        return true;
    }
}
