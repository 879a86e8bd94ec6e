using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.EFDC.Abstractions;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Represents an unstructured 3D mesh built from a Grid3D volume.
    /// Computational engine that builds connectivity and depends only on Grid3D.
    /// All nodes and cells are owned by Grid3D.Cells (source of truth).
    /// 
    /// Purpose: Build 3D mesh structures, manage node-cell connectivity, and facilitate data flow.
    /// Architectural Role: Core computational mesh and data contract for 3D rendering and analysis.
    /// </summary>
    public class Mesh3D : IMeshData, IDataInterpolator
    {
        /// <summary>
        /// Grid3D reference - the ONLY dependency for Mesh3D.
        /// All nodes, cells, and topology exist in Grid3D.Cells.
        /// Mesh3D is purely a computational engine.
        /// </summary>
        public Grid3D SourceGrid { get; private set; }

        /// <summary>
        /// The 3D nodes array (typed view of Grid3D.Cells.Nodes).
        /// Derived from Grid3D during Build.
        /// </summary>
        public Node3D[] Nodes { get; private set; }

        /// <summary>
        /// Convenience accessor: 3D cells array (from SourceGrid).
        /// </summary>
        public Cell3D[,,] Cells => SourceGrid.Cells;

        /// <summary>
        /// Total number of nodes in the mesh.
        /// </summary>
        public int NodeCount => Nodes?.Length ?? 0;

        /// <summary>
        /// Total number of cells in the mesh.
        /// </summary>
        public int CellCount => SourceGrid.CellCount;

        /// <summary>
        /// Grid topology accessors (from Grid).
        /// </summary>
        public int NI => SourceGrid.NI;
        public int NJ => SourceGrid.NJ;
        public int NK => SourceGrid.NK;

        #region Construction

        /// <summary>
        /// Private constructor - use static Build method.
        /// </summary>
        private Mesh3D(Grid3D grid3D)
        {
            SourceGrid = grid3D ?? throw new ArgumentNullException(nameof(grid3D));
        }

        /// <summary>
        /// Creates a Mesh3D from a Grid3D.
        /// Entry point for mesh construction.
        /// Grid3D is the sole dependency.
        /// </summary>
        internal static Mesh3D Build(Grid3D grid3D)
        {
            var mesh = new Mesh3D(grid3D);

            // Step 1: Build nodes from cell corner coordinates (updates Grid3D.Cells[].Nodes)
            mesh.BuildNodes();

            // Step 2: Build 3D connectivity (node neighbors, cell-node relationships)
            mesh.BuildConnectivity();

            return mesh;
        }

        /// <summary>
        /// Builds nodes by accumulating cell corner coordinates.
        /// Updates Grid3D.Cells.Nodes directly (source of truth).
        /// Creates Mesh3D.Nodes array as typed view for convenience.
        /// 
        /// Node Count Formula: (NI+1) * (NJ+1) * (NK+1)
        /// Total Nodes for 75x40 grid with 11 layers: 76 * 41 * 12 = 37,392 nodes
        /// </summary>
        private void BuildNodes()
        {
            // One more node layer than cell layers, because each layer k has nodes at levels k and
            // k+1, giving (NI+1)(NJ+1)(NK+1) slots.
            int nodeCountI = NI + 1;
            int nodeCountJ = NJ + 1;
            int nodeCountK = NK + 1;

            // Indexed [k, i, j], with level first.
            int[,,] nodeMap = new int[nodeCountK, nodeCountI, nodeCountJ];
            int[,,] nodeContributions = new int[nodeCountK, nodeCountI, nodeCountJ];

            // Initialize node map with -1 (not yet created)
            for (int k = 0; k < nodeCountK; k++)
            {
                for (int i = 0; i < nodeCountI; i++)
                {
                    for (int j = 0; j < nodeCountJ; j++)
                    {
                        nodeMap[k, i, j] = -1;
                    }
                }
            }

            // Build node list and accumulate coordinates
            var nodeList = new List<Node3D>();
            int nodeCount = 0;

            // Process all active 3D cells to extract node coordinates
            foreach (var cell3d in SourceGrid.GetActiveCells())
            {
                var baseCell = cell3d.BaseCell;
                if (baseCell == null)
                    continue;

                int cellI = cell3d.I;
                int cellJ = cell3d.J;
                int k = cell3d.K;
                
                float depth = baseCell.Depth;
                float bottom = baseCell.BELV;

                for (int corner = 0; corner < 4; corner++)
                {
                    int cellIOffset, cellJOffset;
                    // Uses the grid's corner rule, which must match the one used below when node
                    // IDs are read back.
                    SourceGrid.GetCornerOffsets(corner, baseCell.Area, out cellIOffset, out cellJOffset);

                    int gridI = cellI + cellIOffset;
                    int gridJ = cellJ + cellJOffset;

                    double cornerX = baseCell.Nodes[corner].Item1;
                    double cornerY = baseCell.Nodes[corner].Item2;

                    // Create node at TOP (k)
                    double topZ = cell3d.CalculateNodeElevation(k, depth, bottom);
                    // The top node is at level k and the bottom at level k+1, so vertically
                    // stacked cells share their boundary level.
                    CreateOrAccumulateNode(nodeMap, nodeContributions, nodeList, ref nodeCount, 
                        gridI, gridJ, k, cornerX, cornerY, topZ);

                    // Create node at BOTTOM (k+1)
                    double bottomZ = cell3d.CalculateNodeElevation(k + 1, depth, bottom);
                    CreateOrAccumulateNode(nodeMap, nodeContributions, nodeList, ref nodeCount, 
                        gridI, gridJ, k + 1, cornerX, cornerY, bottomZ);
                }
            }

            // Average coordinates for interior nodes (contributed by multiple cells)
            for (int i = 0; i < nodeList.Count; i++)
            {
                var node = nodeList[i];
                int contributions = nodeContributions[node.K, node.I, node.J];
                // X, Y and Z are each averaged over all contributing corners, so a shared level's
                // elevation is the mean of what the cells above and below computed.
                if (contributions > 1)
                {
                    node.X /= contributions;
                    node.Y /= contributions;
                    node.Z /= contributions;
                }
            }

            // Convert to array and update both Grid3D and Mesh3D
            Nodes = nodeList.ToArray();

            // Update Grid3D cells with node indices (source of truth update)
            foreach (var cell3d in SourceGrid.GetActiveCells())
            {
                int cellI = cell3d.I;
                int cellJ = cell3d.J;
                int k = cell3d.K;
                var baseCell = cell3d.BaseCell;
                
                if (baseCell == null)
                    continue;

                // Slots 0-3 are the top corners at level k and 4-7 the bottom corners at k+1, in
                // the same corner order.
                int[] nodeIds = new int[8];

                // Each corner has a top and bottom node
                for (int corner = 0; corner < 4; corner++)
                {
                    int cellIOffset, cellJOffset;
                    SourceGrid.GetCornerOffsets(corner, baseCell.Area, out cellIOffset, out cellJOffset);

                    int gridI = cellI + cellIOffset;
                    int gridJ = cellJ + cellJOffset;

                    // Top node at (k)
                    nodeIds[corner] = nodeMap[k, gridI, gridJ];
                    
                    // Bottom node at (k+1)
                    nodeIds[corner + 4] = nodeMap[k + 1, gridI, gridJ];
                }

                cell3d.SetNodes(
                    nodeIds[0], nodeIds[1], nodeIds[2], nodeIds[3],  // Top 4
                    nodeIds[4], nodeIds[5], nodeIds[6], nodeIds[7]   // Bottom 4
                );

                // Recalculate centroid with node Z coordinates
                cell3d.CalculateCentroid(Nodes);
            }
        }

        /// <summary>
        /// Helper: Create a new node or accumulate coordinates for an existing node.
        /// </summary>
        private void CreateOrAccumulateNode(
            int[,,] nodeMap,
            int[,,] nodeContributions,
            List<Node3D> nodeList,
            ref int nodeCount,
            int gridI,
            int gridJ,
            int k,
            double x,
            double y,
            double z)
        {
            if (nodeMap[k, gridI, gridJ] == -1)
            {
                // Create new node
                var node = new Node3D(nodeCount, x, y, z, gridI, gridJ, k);
                nodeList.Add(node);
                nodeMap[k, gridI, gridJ] = nodeCount;
                nodeContributions[k, gridI, gridJ] = 1;
                nodeCount++;
            }
            else
            {
                // Accumulate contribution to existing node
                int existingIdx = nodeMap[k, gridI, gridJ];
                var node = nodeList[existingIdx];
                node.X += x;
                node.Y += y;
                node.Z += z;
                nodeContributions[k, gridI, gridJ]++;
            }
        }

        /// <summary>
        /// Builds 3D node connectivity from cell-node relationships.
        /// Must be called after cells are assigned to nodes.
        /// </summary>
        private void BuildConnectivity()
        {
            // Steps depend on each other: neighbours read ConnectedCells and the corner and
            // contribution maps read NodeIds, so clearing must run first to let a rebuild start
            // fresh.
            ClearConnectivity();
            BuildNodeCellConnections();
            BuildNodeNeighborConnections();
            PopulateCellCornerNodes();
            BuildContributionMap();
        }

        private void ClearConnectivity()
        {
            foreach (var node in Nodes)
            {
                node.ConnectedCells.Clear();
                node.Neighbors.Clear();
            }
            foreach (var cell in SourceGrid.GetActiveCells())
            {
                cell.CornerNodes.Clear();
            }
        }

        private void BuildNodeCellConnections()
        {
            foreach (var cell in SourceGrid.GetActiveCells())
            {
                foreach (int nodeId in cell.NodeIds)
                {
                    // Contains keeps a cell from being added twice if two of its slots hold the
                    // same node ID.
                    if (!Nodes[nodeId].ConnectedCells.Contains(cell))
                        Nodes[nodeId].ConnectedCells.Add(cell);
                }
            }
        }

        private void BuildNodeNeighborConnections()
        {
            for (int i = 0; i < NodeCount; i++)
            {
                var node = Nodes[i];
                var neighbors = new HashSet<Node3D>();
                foreach (var cell in node.ConnectedCells)
                {
                    foreach (int nodeId in cell.NodeIds)
                    {
                        if (nodeId != i)
                            neighbors.Add(Nodes[nodeId]);
                    }
                }
                // Appends without clearing here; ClearConnectivity must run first or neighbours
                // build up on each rebuild.
                node.Neighbors.AddRange(neighbors);
            }
        }

        private void PopulateCellCornerNodes()
        {
            foreach (var cell in SourceGrid.GetActiveCells())
            {
                cell.CornerNodes.Clear();
                for (int i = 0; i < 8; i++)
                {
                    cell.CornerNodes.Add(Nodes[cell.NodeIds[i]]);
                }
            }
        }

        /// <summary>
        /// Records each cell as a top or bottom contributor of a node; slots 0-3 are top and 4-7
        /// bottom.
        /// </summary>
        private void BuildContributionMap()
        {
            foreach (var node in Nodes)
            {
                node.InitializeContributionMap();
            }
            foreach (var cell in SourceGrid.GetActiveCells())
            {
                for (int corner = 0; corner < 4; corner++)
                {
                    int nodeId = cell.NodeIds[corner];
                    Nodes[nodeId].AddContributingCell(cell, isBottom: false);
                }
                for (int corner = 4; corner < 8; corner++)
                {
                    int nodeId = cell.NodeIds[corner];
                    Nodes[nodeId].AddContributingCell(cell, isBottom: true);
                }
            }
        }

        #endregion Construction

        #region Interpolation

        /// <summary>
        /// Interpolates cell-centered data to nodes using simple averaging.
        /// Takes cellData[K][cellIndex] and outputs nodeData[nodeIndex].
        /// </summary>
        public float[] InterpolateNodeValuesFromCellData(float[][] cellData)
        {
            if (cellData == null)
                throw new System.ArgumentNullException(nameof(cellData));
            // One data array per layer, indexed by layer K and then by base-cell ID-1.
            if (cellData.Length != NK)
                throw new System.ArgumentException($"cellData must have {NK} layers, but has {cellData.Length}");

            float[] result = new float[NodeCount];

            for (int nodeIdx = 0; nodeIdx < NodeCount; nodeIdx++)
            {
                var node = Nodes[nodeIdx];
                if (node.ConnectedCells.Count == 0)
                {
                    result[nodeIdx] = 0f;
                    continue;
                }

                double sum = 0;
                int count = 0;

                foreach (var cell3d in node.ConnectedCells)
                {
                    if (cell3d.BaseCell != null)
                    {
                        int cellIdx = cell3d.BaseCell.ID - 1;  // Cells are 1-indexed
                        // Cells whose ID falls outside their layer's array are skipped, and the
                        // mean uses only the counted cells.
                        if (cellIdx >= 0 && cellIdx < cellData[cell3d.K].Length)
                        {
                            sum += cellData[cell3d.K][cellIdx];
                            count++;
                        }
                    }
                }

                result[nodeIdx] = count > 0 ? (float)(sum / count) : 0f;
            }

            return result;
        }
        #endregion Interpolation

        #region Dynamic Updates

        /// <summary>
        /// Updates node elevations from cell values for a single timestep.
        /// Recalculates all Z-coordinates based on dynamic WSE.
        /// </summary>
        /// <param name="depth">depth of water</param>
        /// <param name="bottom">Cell-centered values for ZBOT (bottom elevation)</param>
        public void UpdateNodeElevations(float[] depth, float[] bottom)
        {
            // Both arrays are passed to every node; their indexing is defined by
            // Node3D.UpdateElevation.
            if (depth == null || bottom == null)
                throw new ArgumentNullException("depth and bottom arrays cannot be null");

            // Update all node elevations
            for (int i = 0; i < NodeCount; i++)
            {
                Nodes[i].UpdateElevation(depth, bottom);
            }

            // Update all cell centroids to reflect new node elevations
            foreach (var cell in SourceGrid.GetActiveCells())
            {
                cell.CalculateCentroid(Nodes);
            }
        }

        #endregion Dynamic Updates

        #region Analysis

        /// <summary>
        /// Validates the mesh structure.
        /// Returns true if valid, false if issues found.
        /// </summary>
        public bool ValidateMesh(out List<string> errors)
        {
            errors = new List<string>();
            bool valid = true;

            // Check all nodes have connected cells
            for (int i = 0; i < NodeCount; i++)
            {
                if (Nodes[i].ConnectedCells.Count == 0)
                {
                    errors.Add($"Node {i} has no connected cells");
                    valid = false;
                }
            }

            // Check all cells have valid nodes
            foreach (var cell in SourceGrid.GetActiveCells())
            {
                if (cell.CornerNodes.Count != 8)
                {
                    errors.Add($"Cell ({cell.I},{cell.J},{cell.K}) has {cell.CornerNodes.Count} corner nodes, expected 8");
                    valid = false;
                }

                foreach (int nodeId in cell.NodeIds)
                {
                    if (nodeId < 0 || nodeId >= NodeCount)
                    {
                        errors.Add($"Cell ({cell.I},{cell.J},{cell.K}) references invalid node {nodeId}");
                        valid = false;
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// Gets boundary nodes (nodes with fewer than 20 neighbors).
        /// </summary>
        public List<Node3D> GetBoundaryNodes()
        {
            var boundary = new List<Node3D>();
            foreach (var node in Nodes)
            {
                // 20 is a fixed neighbour-count threshold; nodes on the grid edge or at the top or
                // bottom level have fewer neighbours than interior ones.
                if (node.Neighbors.Count < 20)
                    boundary.Add(node);
            }
            return boundary;
        }

        /// <summary>
        /// Gets all nodes connected within a specified distance (neighbors of neighbors).
        /// </summary>
        /// <param name="node">Starting node</param>
        /// <param name="distance">Connectivity distance</param>
        /// <returns>List of neighboring nodes at specified distance</returns>
        public List<Node3D> GetNodeNeighbors(Node3D node, int distance)
        {
            // Distance 1 returns the direct neighbours; larger distances return only the ring
            // found at exactly that many steps, not the nodes nearer in.
            if (distance == 1)
                return new List<Node3D>(node.Neighbors);

            var visited = new HashSet<Node3D> { node };
            var current = new List<Node3D> { node };

            // Distance 0 or less runs no step and returns the start node itself.
            for (int d = 0; d < distance; d++)
            {
                var next = new List<Node3D>();
                foreach (var n in current)
                {
                    foreach (var neighbor in n.Neighbors)
                    {
                        if (visited.Add(neighbor))
                            next.Add(neighbor);
                    }
                }
                current = next;
            }

            return current;
        }

        /// <summary>
        /// Gets nodes in a specified layer.
        /// </summary>
        public List<Node3D> GetNodesAtLayer(int k)
        {
            return Nodes.Where(n => n.K == k).ToList();
        }

        #endregion Analysis

        #region IMeshData Implementation

        /// <summary>
        /// IMeshData: Get all nodes as INodeData.
        /// </summary>
        INodeData[] IMeshData.GetNodes() => Nodes;

        /// <summary>
        /// IMeshData: Get all active cells as ICellData.
        /// </summary>
        IReadOnlyList<ICellData> IMeshData.GetActiveCells()
        {
            return SourceGrid.GetActiveCells();
        }

        /// <summary>
        /// IMeshData: Get count of active cells.
        /// </summary>
        int IMeshData.ActiveCellCount => SourceGrid.GetActiveCells().Count;

        /// <summary>
        /// IMeshData: Get data interpolator (this mesh implements it).
        /// </summary>
        IDataInterpolator IMeshData.DataInterpolator => this;

        /// <summary>
        /// IDataInterpolator: Interpolate cell data to nodes using simple averaging.
        /// </summary>
        float[] IDataInterpolator.InterpolateCellDataToNodes(float[][] cellData)
        {
            return InterpolateNodeValuesFromCellData(cellData);
        }

        #endregion IMeshData Implementation

        #region String Representation

        public override string ToString()
            => $"Mesh3D: {NI}x{NJ}x{NK} cells, {NodeCount} nodes";

        #endregion String Representation
    }
}
