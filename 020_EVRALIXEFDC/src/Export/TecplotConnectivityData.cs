using System;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Represents mesh connectivity (cell topology) for Tecplot export.
    /// Defines how nodes connect to form cells. Written once (constant for full run).
    /// </summary>
    public class TecplotConnectivityData
    {
        /// <summary>
        /// For each cell, the global node IDs that form the cell corners.
        /// Structure: CellNodeIds[cellIndex][0..nodesPerCell-1] = nodeID
        /// Node IDs are 0-based indices into the Nodes array.
        /// </summary>
        public int[][] CellNodeIds { get; set; }

        /// <summary>
        /// Number of nodes per cell (4 for quad, 8 for hex)
        /// </summary>
        public int NodesPerCell { get; set; }

        /// <summary>
        /// Gets the number of cells
        /// </summary>
        public int CellCount => CellNodeIds?.Length ?? 0;

        /// <summary>
        /// Initializes a new instance with connectivity data
        /// </summary>
        public TecplotConnectivityData(int[][] cellNodeIds, int nodesPerCell)
        {
            // Cells are stored before the loop runs, so on a length mismatch the exception is
            // thrown with CellNodeIds already assigned.
            CellNodeIds = cellNodeIds ?? throw new ArgumentNullException("cellNodeIds");
            NodesPerCell = nodesPerCell;

            // Validate all cells have consistent node counts
            foreach (int[] cell in cellNodeIds)
            {
                // Every cell must hold exactly nodesPerCell IDs. A null cell is not checked here
                // and throws on its Length.
                if (cell.Length != nodesPerCell)
                    throw new ArgumentException(
                        $"Expected {nodesPerCell} nodes per cell, but found cell with {cell.Length} nodes");
            }
        }

        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public TecplotConnectivityData()
        {
        }

        /// <summary>
        /// Validate connectivity structure
        /// </summary>
        public void Validate()
        {
            if (CellNodeIds == null || CellNodeIds.Length == 0)
                throw new ArgumentException("CellNodeIds cannot be null or empty");

            // Only 4 and 8 are accepted, yet the constructor does not check this, so a wrong
            // NodesPerCell is caught only by Validate.
            if (NodesPerCell != 4 && NodesPerCell != 8)
                throw new ArgumentException(
                    $"NodesPerCell must be 4 (quadrilateral) or 8 (hexahedral), got {NodesPerCell}");

            for (int c = 0; c < CellNodeIds.Length; c++)
            {
                // This null check runs before the length check so a null cell gives a clear
                // message and not a null dereference.
                if (CellNodeIds[c] == null)
                    throw new ArgumentNullException($"CellNodeIds[{c}] is null");

                if (CellNodeIds[c].Length != NodesPerCell)
                    throw new ArgumentException(
                        $"Cell {c} has {CellNodeIds[c].Length} nodes, expected {NodesPerCell}");
            }
        }
    }
}
