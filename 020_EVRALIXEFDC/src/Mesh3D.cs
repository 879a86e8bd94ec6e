using EVRALIX.EFDC.Abstractions;

namespace EVRALIX.EFDC;

/// <summary>
/// Main class representing the 3D unstructured mesh derived from a structured 3D grid.
/// Implements IMeshData interface for I/O compatibility.
/// </summary>
public class Mesh3D : IMeshData, IDataInterpolator
{
    /// <summary>
    /// Source 3D grid from which this mesh was derived.
    /// </summary>
    public Grid3D SourceGrid { get; private set; }

    /// <summary>
    /// All unique nodes in the mesh.
    /// </summary>
    public Node3D[] Nodes { get; private set; }

    /// <summary>
    /// 3D array of cells indexed by [I, J, K].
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
    /// Number of I-direction cells.
    /// </summary>
    public int NI => SourceGrid.NI;

    /// <summary>
    /// Number of J-direction cells.
    /// </summary>
    public int NJ => SourceGrid.NJ;

    /// <summary>
    /// Number of K-direction layers.
    /// </summary>
    public int NK => SourceGrid.NK;

    /// <summary>
    /// Private constructor - use Build method to create instances.
    /// </summary>
    private Mesh3D(Grid3D grid3D)
    {
        SourceGrid = grid3D ?? throw new ArgumentNullException(nameof(grid3D));
    }

    /// <summary>
    /// Builds the 3D mesh from a source 3D grid.
    /// This is the main entry point for mesh construction.
    /// </summary>
    /// <param name="grid3D">The source 3D grid to build the mesh from.</param>
    /// <returns>A new Mesh3D instance with complete topology.</returns>
    internal static Mesh3D Build(Grid3D grid3D)
    {
        var mesh = new Mesh3D(grid3D);
        
        // Connectivity reads each cell's NodeIds and the Nodes array, so nodes must be built
        // first.
        mesh.BuildNodes();
        mesh.BuildConnectivity();
        
        return mesh;
    }

    /// <summary>
    /// Build all unique nodes from cell corners in 3D.
    /// Each 2D node (I,J) exists at (NK+1) layers, creating a potentially large node count.
    /// </summary>
    private void BuildNodes()
    {
        int niNodes = NI + 1;
        int njNodes = NJ + 1;
        int nkNodes = NK + 1;
        
        // 3D node map: [K, I, J] -> nodeId
        var nodeMap = new int[nkNodes, niNodes, njNodes];
        var nodeContributions = new int[nkNodes, niNodes, njNodes];
        
        // Initialize node map with -1
        for (int k = 0; k < nkNodes; k++)
        {
            for (int i = 0; i < niNodes; i++)
            {
                for (int j = 0; j < njNodes; j++)
                {
                    nodeMap[k, i, j] = -1;
                    nodeContributions[k, i, j] = 0;
                }
            }
        }

        var nodeList = new List<Node3D>();
        int nodeCount = 0;

        // Iterate over cells and process corners
        foreach (var cell3D in SourceGrid.GetActiveCells())
        {
            var baseCell = cell3D.BaseCell;
            if (baseCell == null) continue;
            
            int i = cell3D.I;
            int j = cell3D.J;
            var k = cell3D.K;
            
            // Get cell elevations
            float depth = baseCell.Depth;
            float bottomElevation = baseCell.BELV;

            // Process all 4 corners in 3D
            // Each corner creates 2 nodes: one at bottom Z, one at top Z
            for (int corner = 0; corner < 4; corner++)
            {
                // Calculate node position first
                SourceGrid.GetCornerOffsets(corner, baseCell.Area, out int offsetI, out int offsetJ);
                
                int nodeI = i + offsetI;
                int nodeJ = j + offsetJ;

                // Get node x,y from the base cell corner
                double nodeX = baseCell.Nodes[corner].Item1;
                double nodeY = baseCell.Nodes[corner].Item2;

                // Calculate node elevations for bottom and top
                double zBottom = cell3D.CalculateNodeElevation(k, depth, bottomElevation);
                double zTop = cell3D.CalculateNodeElevation(k + 1, depth, bottomElevation);

                // Create/accumulate bottom node at layer k
                CreateOrAccumulateNode(nodeMap, nodeContributions, nodeList, ref nodeCount,
                                       nodeI, nodeJ, k, nodeX, nodeY, zBottom);

                // Create/accumulate top node at layer k+1
                CreateOrAccumulateNode(nodeMap, nodeContributions, nodeList, ref nodeCount,
                                       nodeI, nodeJ, k + 1, nodeX, nodeY, zTop);
            }
        }

        // Average accumulated node values
        for (int i = 0; i < nodeList.Count; i++)
        {
            var node = nodeList[i];
            int contributions = nodeContributions[node.K, node.I, node.J];
            if (contributions > 1)
            {
                node.X = node.X / contributions;
                node.Y = node.Y / contributions;
                node.Z = node.Z / contributions;
            }
        }

        Nodes = nodeList.ToArray();

        // Set node IDs in cells
        foreach (var cell3D in SourceGrid.GetActiveCells())
        {
            int i = cell3D.I;
            int j = cell3D.J;
            var k = cell3D.K;
            var baseCell = cell3D.BaseCell;
            if (baseCell == null) continue;

            // Slots 0-3 are the bottom corners at layer k and slots 4-7 are the same corners at
            // layer k+1. CornerNodes and the contribution map rely on this order.
            var cornerNodeIds = new int[8];
            
            // Uses the same corner order and offsets as the creation pass, and skips the same
            // cells. So every nodeMap entry read here was filled there and is never -1.
            for (int corner = 0; corner < 4; corner++)
            {
                SourceGrid.GetCornerOffsets(corner, baseCell.Area, out int offsetI, out int offsetJ);
                int nodeI = i + offsetI;
                int nodeJ = j + offsetJ;

                // Bottom nodes (indices 0-3)
                cornerNodeIds[corner] = nodeMap[k, nodeI, nodeJ];
                // Top nodes (indices 4-7)
                cornerNodeIds[corner + 4] = nodeMap[k + 1, nodeI, nodeJ];
            }

            cell3D.SetNodes(cornerNodeIds[0], cornerNodeIds[1], cornerNodeIds[2], cornerNodeIds[3],
                            cornerNodeIds[4], cornerNodeIds[5], cornerNodeIds[6], cornerNodeIds[7]);
            
            // Calculate cell centroid after nodes are set
            cell3D.CalculateCentroid(Nodes);
        }
    }

    /// <summary>
    /// Helper method to create or accumulate a node at a specific grid position and layer.
    /// </summary>
    private void CreateOrAccumulateNode(int[,,] nodeMap, int[,,] nodeContributions, 
                                        List<Node3D> nodeList, ref int nodeCount,
                                        int gridI, int gridJ, int k, 
                                        double x, double y, double z)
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
            // Accumulate for averaging
            int nodeId = nodeMap[k, gridI, gridJ];
            // Node ids are assigned in creation order, so an id is also this node's index in
            // nodeList. While building, X, Y and Z hold running sums and are divided later.
            var node = nodeList[nodeId];
            node.X += x;
            node.Y += y;
            node.Z += z;
            nodeContributions[k, gridI, gridJ]++;
        }
    }

    /// <summary>
    /// Build topological connections between cells and nodes in 3D.
    /// </summary>
    private void BuildConnectivity()
    {
        // Clear existing connectivity
        ClearConnectivity();

        // Build node-cell connections
        BuildNodeCellConnections();

        // Build node-neighbor connections
        BuildNodeNeighborConnections();

        // Populate CornerNodes for each cell
        PopulateCellCornerNodes();

        // Build contribution maps for interpolation in 3D
        BuildContributionMap();
    }

    /// <summary>
    /// Clear all connectivity information.
    /// </summary>
    private void ClearConnectivity()
    {
        // Makes BuildConnectivity repeatable without duplicating list entries.
        foreach (var node in Nodes)
        {
            node.ConnectedCells.Clear();
            node.Neighbors.Clear();
        }

        foreach (var cell3D in SourceGrid.GetActiveCells())
        {
            cell3D.CornerNodes.Clear();
        }
    }

    /// <summary>
    /// Build connections from nodes to cells in 3D.
    /// </summary>
    private void BuildNodeCellConnections()
    {
        // For each active cell, register connection with its 8 corner nodes
        foreach (var cell3D in SourceGrid.GetActiveCells())
        {
            // A node lists each cell at most once, even when a cell repeats a node id. Each cell
            // therefore counts once in interpolation.
            foreach (int nodeId in cell3D.NodeIds)
            {
                // Only add cell if not already in node's list (tetrahedrons can share nodeIds)
                if (!Nodes[nodeId].ConnectedCells.Contains(cell3D))
                {
                    Nodes[nodeId].ConnectedCells.Add(cell3D);
                }
            }
        }
    }

    /// <summary>
    /// Build neighbor connections between nodes.
    /// </summary>
    private void BuildNodeNeighborConnections()
    {
        for (int i = 0; i < NodeCount; i++)
        {
            var currentNode = Nodes[i];

            // Use HashSet for faster duplicate checking
            var neighborSet = new HashSet<Node3D>();

            // For each cell connected to this node
            foreach (var cell3D in currentNode.ConnectedCells)
            {
                // A node is a neighbor when it shares any cell, not only an edge. The comparison
                // with i relies on node id being equal to the array index.
                foreach (int nodeId in cell3D.NodeIds)
                {
                    if (nodeId != i)
                    {
                        neighborSet.Add(Nodes[nodeId]);
                    }
                }
            }

            // Transfer to node's Neighbors list
            currentNode.Neighbors.AddRange(neighborSet);
        }
    }

    /// <summary>
    /// Populate CornerNodes list for each cell.
    /// </summary>
    private void PopulateCellCornerNodes()
    {
        foreach (var cell3D in SourceGrid.GetActiveCells())
        {
            cell3D.CornerNodes.Clear();
            for (int i = 0; i < 8; i++)
            {
                cell3D.CornerNodes.Add(Nodes[cell3D.NodeIds[i]]);
            }
        }
    }

    /// <summary>
    /// Build contribution maps for interpolation in 3D.
    /// </summary>
    private void BuildContributionMap()
    {
        // Initialize contribution maps
        foreach (var node in Nodes)
        {
            node.InitializeContributionMap();
        }

        // For each cell, determine which nodes it can contribute to
        foreach (var cell3D in SourceGrid.GetActiveCells())
        {
            // Bottom nodes (indices 0-3)
            for (int corner = 0; corner < 4; corner++)
            {
                int nodeId = cell3D.NodeIds[corner];
                // The flag is true only for the cell's top corners, 4-7. It tells the node whether
                // it sits on the cell's top face or its bottom face.
                Nodes[nodeId].AddContributingCell(cell3D, false);
            }

            // Top nodes (indices 4-7)
            for (int corner = 4; corner < 8; corner++)
            {
                int nodeId = cell3D.NodeIds[corner];
                Nodes[nodeId].AddContributingCell(cell3D, true);
            }
        }
    }

    /// <summary>
    /// Interpolate cell data to node locations using geometric averaging in 3D.
    /// </summary>
    public float[] InterpolateNodeValuesFromCellData(float[][] cellData)
    {
        if (cellData == null)
            throw new ArgumentNullException(nameof(cellData));
        
        // One array per cell layer. The layer is chosen by each cell's K.
        if (cellData.Length != NK)
            throw new ArgumentException($"cellData must have {NK} layers, but has {cellData.Length}");

        var nodeValues = new float[NodeCount];

        // For each node in 3D space
        for (int i = 0; i < NodeCount; i++)
        {
            var node = Nodes[i];
            
            if (node.ConnectedCells.Count == 0)
            {
                nodeValues[i] = 0.0f;
                continue;
            }

            double sumValues = 0.0;
            int validCells = 0;

            // Average values from all connected cells
            // Each 3D cell knows its K layer, so we can directly access the appropriate layer data
            foreach (var cell3D in node.ConnectedCells)
            {
                if (cell3D.BaseCell != null)
                {
                    // Cell IDs are 1-based, while the cellData arrays are 0-based. Out-of-range
                    // IDs are skipped rather than throwing.
                    int cellId = cell3D.BaseCell.ID - 1;
                    if (cellId >= 0 && cellId < cellData[cell3D.K].Length)
                    {
                        sumValues += cellData[cell3D.K][cellId];
                        validCells++;
                    }
                }
            }

            // Plain mean with every cell weighted equally. For example, cells holding 2 and 4 give
            // 3. A node with no usable cell gets 0, the same as a real zero.
            nodeValues[i] = validCells > 0 ? (float)(sumValues / validCells) : 0.0f;
        }

        return nodeValues;
    }

    /// <summary>
    /// Update node elevations based on current water depth and bottom elevations in 3D.
    /// </summary>
    /// <param name="depth">Array of water depth per cell</param>
    /// <param name="bottom">Array of bottom elevation per cell</param>
    public void UpdateNodeElevations(float[] depth, float[] bottom)
    {
        if (depth == null || bottom == null)
            throw new ArgumentNullException("depth and bottom arrays cannot be null");
            
        // Update elevations for all nodes
        for (int i = 0; i < NodeCount; i++)
        {
            Nodes[i].UpdateElevation(depth, bottom);
        }
        
        // Recalculate cell centroids after node elevations change
        foreach (var cell3D in SourceGrid.GetActiveCells())
        {
            cell3D.CalculateCentroid(Nodes);
        }
    }

    /// <summary>
    /// Validate mesh connectivity and geometry in 3D.
    /// </summary>
    public bool ValidateMesh(out List<string> errors)
    {
        // Collects every problem instead of stopping at the first.
        errors = new List<string>();
        bool isValid = true;

        // Check that all nodes are connected
        for (int i = 0; i < NodeCount; i++)
        {
            if (Nodes[i].ConnectedCells.Count == 0)
            {
                errors.Add($"Node {i} has no connected cells");
                isValid = false;
            }
        }

        // Check that all active cells have valid nodes
        foreach (var cell3D in SourceGrid.GetActiveCells())
        {
            if (cell3D.CornerNodes.Count != 8)
            {
                errors.Add($"Cell ({cell3D.I},{cell3D.J},{cell3D.K}) has {cell3D.CornerNodes.Count} corner nodes, expected 8");
                isValid = false;
            }

            // Check node indices are valid
            foreach (int nodeId in cell3D.NodeIds)
            {
                if (nodeId < 0 || nodeId >= NodeCount)
                {
                    errors.Add($"Cell ({cell3D.I},{cell3D.J},{cell3D.K}) references invalid node {nodeId}");
                    isValid = false;
                }
            }
        }

        return isValid;
    }

    /// <summary>
    /// Get all boundary nodes (nodes with fewer than 20 neighbors).
    /// </summary>
    public List<Node3D> GetBoundaryNodes()
    {
        var boundaryNodes = new List<Node3D>();
        
        foreach (var node in Nodes)
        {
            // Neighbors include every other corner of every shared cell, diagonals too. A node
            // inside a full 2x2x2 block of cells has 3x3x3 - 1 = 26 neighbors. On a flat face it
            // has 2x3x3 - 1 = 17, and on an edge 11, so fewer than 20 marks the outer surface.
            if (node.Neighbors.Count < 20)
            {
                boundaryNodes.Add(node);
            }
        }

        return boundaryNodes;
    }

    /// <summary>
    /// Get the nodes reached at a certain neighborhood distance from a given node.
    /// </summary>
    /// <param name="node">The starting node</param>
    /// <param name="distance">Neighbor distance (1 = direct neighbors only)</param>
    /// <returns>List of nodes first reached at the specified distance</returns>
    public List<Node3D> GetNodeNeighbors(Node3D node, int distance)
    {
        // Distance 1 returns a copy, so the caller cannot alter node.Neighbors.
        if (distance == 1)
        {
            return new List<Node3D>(node.Neighbors);
        }

        // The start node is marked visited and never appears in the result. Only nodes first
        // reached at exactly the given distance are returned. Distance 0 or less returns the start
        // node itself, and an exhausted search returns an empty list.
        var visitedNodeIds = new HashSet<Node3D>() { node };
        var currentLevelNodes = new List<Node3D>() { node };

        // Breadth-first search up to specified distance
        for (int d = 0; d < distance; d++)
        {
            var nextLevelNodes = new List<Node3D>();
            foreach (var currentNode in currentLevelNodes)
            {
                foreach (var neighbor in currentNode.Neighbors)
                {
                    if (visitedNodeIds.Add(neighbor))
                    {
                        nextLevelNodes.Add(neighbor);
                    }
                }
            }
            currentLevelNodes = nextLevelNodes;
        }
        return currentLevelNodes;
    }

    /// <summary>
    /// Gets all nodes at a specific K layer.
    /// </summary>
    public List<Node3D> GetNodesAtLayer(int k)
    {
        // Node layers run 0..NK, one more than the cell layers.
        return Nodes.Where(n => n.K == k).ToList();
    }

    /// <inheritdoc />
    /// <remarks>
    /// For 3D meshes, returns the number of active 3D cells across all layers.
    /// </remarks>
    int IMeshData.ActiveCellCount => SourceGrid.GetActiveCells().Count;

    /// <inheritdoc />
    /// <remarks>
    /// Returns nodes as INodeData interface for I/O compatibility.
    /// </remarks>
    INodeData[] IMeshData.GetNodes() => Nodes;

    /// <inheritdoc />
    /// <remarks>
    /// Returns active 3D cells as IMeshCell interface for I/O compatibility.
    /// </remarks>
    IReadOnlyList<IMeshCell> IMeshData.GetActiveCells() => SourceGrid.GetActiveCells();

    /// <inheritdoc />
    /// <remarks>
    /// Returns this mesh as the data interpolator since Mesh3D implements IDataInterpolator.
    /// </remarks>
    IDataInterpolator IMeshData.DataInterpolator => this;

    /// <inheritdoc />
    /// <remarks>
    /// Delegates to InterpolateNodeValuesFromCellData for geometric averaging in 3D.
    /// </remarks>
    float[] IDataInterpolator.InterpolateCellDataToNodes(float[][] cellData)
    {
        return InterpolateNodeValuesFromCellData(cellData);
    }

    public override string ToString()
    {
        return $"Mesh3D: {NI}x{NJ}x{NK} cells, {NodeCount} nodes";
    }
}
