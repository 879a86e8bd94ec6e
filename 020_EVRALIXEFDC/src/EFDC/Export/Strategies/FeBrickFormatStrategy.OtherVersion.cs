using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EVRALIX.EFDC.Abstractions;

namespace EFDC.Export.Strategies;

/// <summary>
/// Strategy for formatting FE-Brick (8-node hexahedron) zone data
/// </summary>
/// <remarks>
/// <para>
/// <b>Tecplot Format:</b> FEBRICK (Finite Element Brick)
/// </para>
/// <para>
/// <b>Use Case:</b> 3D volumetric simulations with hexahedral elements
/// </para>
/// <para>
/// <b>Node Count:</b> 8 nodes per cell
/// </para>
/// </remarks>
public class FeBrickFormatStrategy : ITecplotFormatStrategy
{
    /// <summary>
    /// Gets the Tecplot zone type identifier
    /// </summary>
    public string ZoneType => "FEBRICK";

    /// <summary>
    /// Gets the number of nodes per cell (8 for hexahedron)
    /// </summary>
    public int NodesPerCell => 8;

    /// <summary>
    /// Gets the element type string for Tecplot header
    /// </summary>
    public string ElementTypeString => "ET=BRICK";

    /// <summary>
    /// Writes FE-Brick connectivity data to the specified writer
    /// </summary>
    /// <param name="writer">The stream writer to write to</param>
    /// <param name="cells">Collection of cells to write</param>
    /// <param name="stringBuilder">Pre-allocated StringBuilder for performance</param>
    /// <remarks>
    /// <para>Format: Each cell produces one line with 8 space-separated node indices</para>
    /// </remarks>
    public void WriteConnectivity(
        StreamWriter writer,
        IReadOnlyList<ICellData> cells,
        StringBuilder stringBuilder)
    {
        // Null writer or cells throws, but a null builder is replaced, so callers may pass null to
        // skip reuse.
        if (writer == null)
            throw new ArgumentNullException(nameof(writer));
        if (cells == null)
            throw new ArgumentNullException(nameof(cells));
        if (stringBuilder == null)
            stringBuilder = new StringBuilder(256);

        // An empty cell list writes nothing. Every cell is written, active or not, unlike the
        // quadrilateral strategy.
        foreach (var cell in cells)
        {
            // The builder is shared across cells, so it must be cleared or each line would carry
            // the previous cell's indices.
            stringBuilder.Clear();
            for (int j = 0; j < NodesPerCell; j++)
            {
                if (j > 0)
                    stringBuilder.Append(' ');
                // Only the first 8 ids are read; fewer than 8 throws IndexOutOfRangeException, so
                // ValidateCell is not called here. Example: stored ids 0..7 are written as "1 2 3
                // 4 5 6 7 8".
                stringBuilder.Append(cell.NodeIds[j] + 1); // 1-based node indexing
            }
            writer.WriteLine(stringBuilder.ToString());
        }
    }

    /// <summary>
    /// Validates that a cell has the correct number of node IDs for FE-Brick format
    /// </summary>
    /// <param name="cell">The cell to validate</param>
    /// <returns>True if cell has exactly 8 node IDs, false otherwise</returns>
    /// <remarks>
    /// <para>This method ensures the cell data is compatible with 8-node FE-Brick format</para>
    /// </remarks>
    public bool ValidateCell(ICellData cell)
    {
        // A null cell, null id array or any length other than 8 fails; extra ids are not accepted.
        if (cell == null) return false;
        if (cell.NodeIds == null) return false;
        if (cell.NodeIds.Length != NodesPerCell) return false;
        return true;
    }
}
