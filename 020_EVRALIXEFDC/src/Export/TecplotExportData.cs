using System;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Domain-agnostic export data representation for Tecplot format.
    /// 
    /// This abstraction decouples EFDC domain objects (CellT, Node3D) from the writer layer,
    /// allowing any strategy to export data without depending on EFDC-specific types.
    /// 
    /// DESIGN:
    /// - Node coordinates are stored as separate arrays (X, Y, Z)
    /// - Parameter values use explicit per-node interpolation
    /// - Cell-to-node connectivity uses explicit integer arrays
    /// - Strategy-provided cell defines element structure at export-time
    /// </summary>
    public class TecplotExportData
    {
        /// <summary>
        /// 3D node coordinates (X, Y, Z) in linear arrays.
        /// Count should match node count in connectivity.
        /// </summary>
        public TecplotNodeData Nodes { get; set; }

        /// <summary>
        /// Cell-to-node connectivity mapping indices into Nodes array.
        /// Count should match cell count elsewhere in data.
        /// </summary>
        public TecplotConnectivityData Connectivity { get; set; }

        /// <summary>
        /// Parameter values per parameter per node (already interpolated to node centers).
        /// First dimension: parameter (e.g., Dissolved Oxygen, Temperature)
        /// Second dimension: node index
        /// </summary>
        public float[][] NodeValues { get; set; }

        /// <summary>
        /// Parameter names corresponding to NodeValues arrays.
        /// Must match the order of values in NodeValues.
        /// </summary>
        public string[] VariableNames { get; set; }

        /// <summary>
        /// Zone name (e.g., "Timestep_42" or meaningful identifier).
        /// Used in Tecplot file to identify data set.
        /// </summary>
        public string ZoneName { get; set; }

        /// <summary>
        /// Simulation time for this timestep (used for SOLTIME in Tecplot).
        /// </summary>
        public double Time { get; set; }

        /// <summary>
        /// Title of the exported dataset (appears in .plt file header).
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Space-separated variable names.
        /// May be identical to VarName array but in joined format.
        /// Provided for compatibility with some writers.
        /// </summary>
        public string VariablesString { get; set; }

        /// <summary>
        /// Validates that all arrays are non-null and have consistent dimensions.
        /// Call before using in any writer to catch invalid data early.
        /// 
        /// VALIDATION RULES:
        /// - Nodes must not be null and count > 0
        /// - Connectivity must not be null and cell count > 0
        /// - NodeValues must not be null and count > 0
        /// - VariableNames must not be null and count > 0
        /// - NodeValues count must equal VariableNames count
        /// - All NodeValues arrays must have same length as Nodes
        /// - All Connectivity arrays must have same length (nodesPerCell)
        /// </summary>
        public void Validate()
        {
            if (Nodes == null)
                throw new ArgumentNullException(nameof(Nodes));

            if (Connectivity == null)
                throw new ArgumentNullException(nameof(Connectivity));

            // At least one value array is required, so coordinates alone are rejected.
            if (NodeValues == null || NodeValues.Length == 0)
                throw new ArgumentException("NodeValues cannot be null or empty");

            if (VariableNames == null || VariableNames.Length == 0)
                throw new ArgumentException("VariableNames cannot be null or empty");

            // Each timestep becomes a named zone, so a blank name is rejected.
            if (string.IsNullOrWhiteSpace(ZoneName))
                throw new ArgumentException("ZoneName cannot be null or empty");

            // The structural checks run first, so Nodes.Count below is nonzero and the same for X,
            // Y and Z.
            Nodes.Validate();
            Connectivity.Validate();

            int nodeCount = Nodes.Count;
            // Each value array needs one entry per node. For example, 500 nodes need 500 floats
            // per parameter.
            for (int i = 0; i < NodeValues.Length; i++)
            {
                if (NodeValues[i].Length != nodeCount)
                {
                    throw new ArgumentException(
                        $"NodeValues[{i}] has {NodeValues[i].Length} values, expected {nodeCount}");
                }
            }

            // Names and arrays pair by position. A velocity parameter supplies three arrays, so it
            // also needs three names.
            if (VariableNames.Length != NodeValues.Length)
            {
                throw new ArgumentException(
                    $"VariableNames has {VariableNames.Length} names, but NodeValues has {NodeValues.Length} arrays");
            }
        }
    }

    /// <summary>
    /// Node coordinate data in SOA (structure of arrays) format.
    /// More cache-friendly for writing to file formats.
    /// </summary>
    public class TecplotNodeData
    {
        /// <summary>
        /// X coordinates of all nodes (in mesh units, typically meters or feet)
        /// </summary>
        public double[] X { get; set; }

        /// <summary>
        /// Y coordinates of all nodes
        /// </summary>
        public double[] Y { get; set; }

        /// <summary>
        /// Z coordinates of all nodes (elevations)
        /// </summary>
        public double[] Z { get; set; }

        /// <summary>
        /// Number of nodes (inferred from X array length, should match Y and Z).
        /// </summary>
        public int Count => X?.Length ?? 0;

        /// <summary>
        /// Constructs node data from three coordinate arrays.
        /// </summary>
        /// <param name="x">X coordinates</param>
        /// <param name="y">Y coordinates</param>
        /// <param name="z">Z coordinates</param>
        public TecplotNodeData(double[] x, double[] y, double[] z)
        {
            // Null arrays are rejected here. The parameterless constructor leaves them null until
            // they are assigned and Validate runs.
            X = x ?? throw new ArgumentNullException(nameof(x));
            Y = y ?? throw new ArgumentNullException(nameof(y));
            Z = z ?? throw new ArgumentNullException(nameof(z));

            if (x.Length != y.Length || x.Length != z.Length)
            {
                throw new ArgumentException("X, Y, Z arrays must have same length");
            }
        }

        /// <summary>
        /// Parameterless constructor for object initialization.
        /// </summary>
        public TecplotNodeData()
        {
        }

        /// <summary>
        /// Validates array lengths are consistent.
        /// </summary>
        public void Validate()
        {
            if (X == null || Y == null || Z == null)
                throw new ArgumentNullException("X, Y, Z arrays cannot be null");

            if (X.Length != Y.Length || X.Length != Z.Length)
            {
                throw new ArgumentException(
                    $"Node coordinate array length mismatch: X={X.Length}, Y={Y.Length}, Z={Z.Length}");
            }

            // Count is the length of X, so this rejects three empty arrays.
            if (Count == 0)
                throw new ArgumentException("Node data cannot be empty");
        }
    }

    /// <summary>
    /// Cell-to-node connectivity in 2D array format.
    /// Outer dimension: cell index (length = number of active cells)
    /// Inner dimension: node index within cell (length = nodesPerCell, 4 for quad or 8 for hex)
    /// </summary>
    public class TecplotConnectivityData
    {
        /// <summary>
        /// Cell-to-node mapping where each element contains array of node indices.
        /// Access as: CellNodeIds[cellIndex][nodeIndexWithinCell]
        /// </summary>
        public int[][] CellNodeIds { get; set; }

        /// <summary>
        /// Number of nodes per cell (8 for 3D hexa cells, 4 for quadrilaterals).
        /// </summary>
        public int NodesPerCell { get; set; }

        /// <summary>
        /// Number of cells (outer dimension of CellNodeIds).
        /// </summary>
        public int CellCount => CellNodeIds?.Length ?? 0;

        /// <summary>
        /// Constructs connectivity from 2D array.
        /// </summary>
        /// <param name="cellNodeIds">Cell→node mapping (first dim=cells, second dim=nodes per cell)</param>
        /// <param name="nodesPerCell">Expected nodes per cell (should match all cell arrays)</param>
        public TecplotConnectivityData(int[][] cellNodeIds, int nodesPerCell)
        {
            CellNodeIds = cellNodeIds ?? throw new ArgumentNullException(nameof(cellNodeIds));
            NodesPerCell = nodesPerCell;

            // Every cell must have exactly nodesPerCell ids. Whether NodesPerCell is 4 or 8 is
            // checked only in Validate.
            foreach (var cellNodes in cellNodeIds)
            {
                if (cellNodes.Length != nodesPerCell)
                {
                    throw new ArgumentException(
                        $"Expected {nodesPerCell} nodes per cell, but found cell with {cellNodes.Length} nodes");
                }
            }
        }

        /// <summary>
        /// Parameterless constructor for object initialization.
        /// </summary>
        public TecplotConnectivityData()
        {
        }

        /// <summary>
        /// Validates that connectivity arrays are consistent and indices are valid.
        /// </summary>
        public void Validate()
        {
            // Zero cells is an error, because an export must define at least one element.
            if (CellNodeIds == null || CellNodeIds.Length == 0)
                throw new ArgumentException("CellNodeIds cannot be null or empty");

            // Only quads (4) and bricks (8) map to the element types the writers create.
            if (NodesPerCell != 4 && NodesPerCell != 8)
                throw new ArgumentException($"NodesPerCell must be 4 (quadrilateral) or 8 (hexahedral), got {NodesPerCell}");

            for (int i = 0; i < CellNodeIds.Length; i++)
            {
                if (CellNodeIds[i] == null)
                    throw new ArgumentNullException($"CellNodeIds[{i}] is null");

                // Every cell must match NodesPerCell, because the writers copy exactly that many
                // ids per cell.
                if (CellNodeIds[i].Length != NodesPerCell)
                {
                    throw new ArgumentException(
                        $"Cell {i} has {CellNodeIds[i].Length} nodes, expected {NodesPerCell}");
                }
            }
        }
    }
}
