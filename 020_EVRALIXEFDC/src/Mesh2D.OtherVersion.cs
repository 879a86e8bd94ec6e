using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.EFDC.Abstractions;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Represents a 2D unstructured mesh derived from a Grid3D base.
    /// 
    /// Purpose: Build computational mesh geometry, perform spatial interpolations to nodes,
    /// and compute derived fields for visualization and analysis.
    /// 
    /// Architectural Role: Serves as data contract between Grid (domain) and Presenter (visualization).
    /// Grid owns geometry; Mesh2D owns derived data and analysis results.
    /// </summary>
    public class Mesh2D : IMeshData, IDataInterpolator
    {
        // Grid dimensions
        public int NI;
        public int NJ;

        // Elements (cells) in the mesh
        public List<Cell> Cells;

        /// <summary>
        /// Gets the nodes of the mesh (typed as Node2D for 2D visualization).
        /// </summary>
        public Node2D[] Nodes { get; private set; }

        /// <summary>
        /// Gets the total number of nodes in the mesh.
        /// </summary>
        public int NodeCount => Nodes?.Length ?? 0;

        /// <summary>
        /// Gets the source base layer.
        /// This is the only Grid dependency.
        /// </summary>
        public Grid3D SourceGrid { get; private set; }

        /// <summary>
        /// Private constructor - use static Build method.
        /// </summary>
        private Mesh2D(Grid3D grid3D)
        {
            SourceGrid = grid3D ?? throw new ArgumentNullException(nameof(grid3D));
            NI = grid3D.NI;
            NJ = grid3D.NJ;
            Cells = grid3D.BaseGrid.Cells ?? throw new ArgumentNullException(nameof(grid3D.BaseGrid.Cells));
        }

        #region Builder Methods

        /// <summary>
        /// Creates a Mesh2D from the base layer of a Grid3D.
        /// </summary>
        internal static Mesh2D Build(Grid3D grid3D)
        {
            // Node coordinates and cell node IDs must exist before connectivity, which reads
            // cell.NodeIds.
            var mesh = new Mesh2D(grid3D);
            mesh.BuildNodes();
            mesh.BuildConnectivity();
            return mesh;
        }

        /// <summary>
        /// Builds the node array from cell corner coordinates.
        /// </summary>
        private void BuildNodes()
        {
            // Fails on an empty or null cell list; the constructor already rejects a null list.
            if (Cells == null || Cells.Count == 0)
                throw new System.InvalidOperationException("Grid has no cells.");

            // A grid of NI by NJ cells has NI+1 by NJ+1 corner positions, e.g. 75x40 cells give
            // 76x41 = 3,116 possible nodes.
            int nodeCountI = NI + 1;
            int nodeCountJ = NJ + 1;

            // Track which nodes have been assigned
            int[,] nodeMap = new int[nodeCountI, nodeCountJ];
            int[,] nodeContributions = new int[nodeCountI, nodeCountJ];

            // Initialize node map with -1 (not yet created)
            for (int i = 0; i < nodeCountI; i++)
            {
                for (int j = 0; j < nodeCountJ; j++)
                {
                    nodeMap[i, j] = -1;
                }
            }

            // Accumulate nodes from cells (first pass)
            var nodeList = AccumulateNodesFromCells(nodeMap, nodeContributions);

            // Average node coordinates (interior nodes contributed by multiple cells)
            AverageNodeCoordinates(nodeList, nodeContributions);

            // Convert to array
            Nodes = nodeList.ToArray();

            // Second pass: Assign nodeMap back to cells
            AssignNodesToCells(nodeMap);
        }

        /// <summary>
        /// First pass: accumulate node coordinates from all active cells.
        /// Creates new nodes as needed and sums contributions for averaging.
        /// </summary>
        private List<Node2D> AccumulateNodesFromCells(int[,] nodeMap, int[,] nodeContributions)
        {
            var nodeList = new List<Node2D>((NI + 1) * (NJ + 1));
            int nodeCount = 0;

            for (int cellIdx = 0; cellIdx < Cells.Count; cellIdx++)
            {
                var cell = Cells[cellIdx];
                if (cell == null || !cell.IsActive)
                    continue;

                // Col and Row are 1-based, so the cell's lower-left corner sits at index Col-1,
                // Row-1 in the node map.
                int gridBaseI = cell.Col - 1;
                int gridBaseJ = cell.Row - 1;

                // Process each corner
                for (int corner = 0; corner < 4; corner++)
                {
                    int cellIOffset, cellJOffset;
                    GetCornerOffsets(corner, cell.Area, out cellIOffset, out cellJOffset);

                    int gridI = gridBaseI + cellIOffset;
                    int gridJ = gridBaseJ + cellJOffset;

                    double cornerX = cell.Nodes[corner].Item1;
                    double cornerY = cell.Nodes[corner].Item2;

                    // -1 marks a corner position no active cell has touched yet.
                    if (nodeMap[gridI, gridJ] == -1)
                    {
                        // Create new node
                        var node = new Node2D(nodeCount, cornerX, cornerY, gridI, gridJ);
                        node.ConnectedCells.Add(cell);
                        nodeList.Add(node);
                        nodeMap[gridI, gridJ] = nodeCount;
                        nodeContributions[gridI, gridJ] = 1;
                        nodeCount++;
                    }
                    else
                    {
                        // Accumulate contribution to existing node
                        int existingIdx = nodeMap[gridI, gridJ];
                        var node = nodeList[existingIdx];
                        // Coordinates are summed here and only become a mean after
                        // AverageNodeCoordinates runs.
                        node.X += cornerX;
                        node.Y += cornerY;
                        nodeContributions[gridI, gridJ]++;

                        // Add cell to node's parent list if not already present
                        if (!node.ConnectedCells.Contains(cell))
                        {
                            node.ConnectedCells.Add(cell);
                        }
                    }
                }
            }

            return nodeList;
        }

        /// <summary>
        /// Second pass: average coordinates for interior nodes contributed by multiple cells.
        /// </summary>
        private void AverageNodeCoordinates(List<Node2D> nodeList, int[,] nodeContributions)
        {
            foreach (var node in nodeList)
            {
                int contributions = nodeContributions[node.I, node.J];
                // Single-contribution nodes already hold the raw corner, so dividing by 1 is
                // skipped.
                if (contributions > 1)
                {
                    node.X /= contributions;
                    node.Y /= contributions;
                }
            }
        }

        /// <summary>
        /// Assigns node IDs to cells using the nodeMap from node creation.
        /// </summary>
        private void AssignNodesToCells(int[,] nodeMap)
        {
            foreach (var cell in Cells)
            {
                if (cell == null || !cell.IsActive)
                    continue;

                int cellBaseI = cell.Col - 1;
                int cellBaseJ = cell.Row - 1;

                // Extract node IDs for all four corners
                int[] nodeIds = new int[4];
                for (int corner = 0; corner < 4; corner++)
                {
                    int cellIOffset, cellJOffset;
                    GetCornerOffsets(corner, cell.Area, out cellIOffset, out cellJOffset);

                    int gridI = cellBaseI + cellIOffset;
                    int gridJ = cellBaseJ + cellJOffset;

                    nodeIds[corner] = nodeMap[gridI, gridJ];
                }

                cell.SetNodeIds(nodeIds);
            }
        }

        /// <summary>
        /// Gets the corner offsets based on cell area sign.
        /// Corner 0: bottom-left, Corner 1: bottom-right, Corner 2: top-right, Corner 3: top-left
        /// </summary>
        private void GetCornerOffsets(int corner, double area, out int ci, out int cj)
        {
            if (area > 0)
            {
                ci = corner >= 2 ? 1 : 0;
                cj = (corner == 1 || corner == 2) ? 1 : 0;
            }
            else
            {
                cj = corner >= 2 ? 1 : 0;
                ci = (corner == 1 || corner == 2) ? 1 : 0;
            }
        }

        /// <summary>
        /// Populates node neighbor lists.
        /// Must be called after all nodes and cells are assigned.
        /// </summary>
        private void BuildConnectivity()
        {
            // Build neighbor lists for each node
            for (int i = 0; i < NodeCount; i++)
            {
                var node = Nodes[i];
                var neighbors = new HashSet<Node2D>();

                // Find all cells connected to this node
                foreach (var cell in node.ConnectedCells)
                {
                    // Look at the other nodes in this cell
                    foreach (int nodeId in cell.NodeIds)
                    {
                        // Excludes the node itself; an ID of -1 would still pass this check and
                        // index out of range.
                        if (nodeId != i && nodeId < NodeCount)
                        {
                            neighbors.Add(Nodes[nodeId]);
                        }
                    }
                }

                node.Neighbors.Clear();
                node.Neighbors.AddRange(neighbors);
            }
        }

        #endregion Builder Methods

        #region Interpolation Methods

        /// <summary>
        /// Interpolates cell-centered parameter values to nodes using simple averaging.
        /// Each node receives the average value from all connected cells.
        /// 
        /// Preferred pattern: Returns float[parameter][node] array.
        /// </summary>
        /// <param name="parameterValues">Cell-centered parameter values: [parameter][cellIndex]</param>
        /// <returns>Interpolated values: [parameter][nodeIndex]</returns>
        public float[][] InterpolateParameterValuesToNodes(float[][] parameterValues)
        {
            // An empty array is reported as a null argument as well.
            if (parameterValues == null || parameterValues.Length == 0)
                throw new ArgumentNullException(nameof(parameterValues));

            int parameterCount = parameterValues.Length;
            float[][] interpolatedValues = new float[parameterCount][];

            // Initialize interpolated values
            for (int p = 0; p < parameterCount; p++)
            {
                interpolatedValues[p] = new float[NodeCount];
            }

            // For each parameter
            for (int p = 0; p < parameterCount; p++)
            {
                // For each node: average all connected cell values
                for (int nodeIdx = 0; nodeIdx < NodeCount; nodeIdx++)
                {
                    var node = Nodes[nodeIdx];

                    // Nodes with no connected cells get 0 rather than a NaN from a division by
                    // zero.
                    if (node.ConnectedCells.Count == 0)
                    {
                        interpolatedValues[p][nodeIdx] = 0f;
                        continue;
                    }

                    double sum = 0;
                    foreach (var cell in node.ConnectedCells)
                    {
                        // Requires parameter arrays indexed by ID-1, and every connected cell ID
                        // must fall inside them.
                        int cellIdx = cell.ID - 1;  // Cells are 1-indexed, arrays are 0-indexed
                        sum += parameterValues[p][cellIdx];
                    }

                    // Each connected cell counts equally, e.g. cells 2.0 and 4.0 give 3.0 at a
                    // shared node.
                    interpolatedValues[p][nodeIdx] = (float)(sum / node.ConnectedCells.Count);
                }
            }

            // Store values in Node2D.InterpolatedValues
            for (int nodeIdx = 0; nodeIdx < NodeCount; nodeIdx++)
            {
                // Overwrites any earlier values, so nodes always hold the result of the latest
                // call.
                Nodes[nodeIdx].InterpolatedValues = new float[parameterCount];
                for (int p = 0; p < parameterCount; p++)
                {
                    Nodes[nodeIdx].InterpolatedValues[p] = interpolatedValues[p][nodeIdx];
                }
            }

            return interpolatedValues;
        }
        /// <summary>
        /// Interpolates a single set of cell-centered values to nodes using simple averaging.
        /// </summary>
        public float[] InterpolateParameterValuesToNodes(float[] parameterValues)
        {
            if (parameterValues == null || parameterValues.Length == 0)
                throw new ArgumentNullException(nameof(parameterValues));
            
            float[] interpolatedValues = new float[NodeCount];
            
            // For each node: average all connected cell values
            for (int nodeIdx = 0; nodeIdx < NodeCount; nodeIdx++)
            {
                var node = Nodes[nodeIdx];
                
                if (node.ConnectedCells.Count == 0)
                {
                    interpolatedValues[nodeIdx] = 0f;
                    continue;
                }
            
                double sum = 0;
                foreach (var cell in node.ConnectedCells)
                {
                    int cellIdx = cell.ID - 1;  // Cells are 1-indexed, arrays are 0-indexed
                    sum += parameterValues[cellIdx];
                }
            
                interpolatedValues[nodeIdx] = (float)(sum / node.ConnectedCells.Count);
            }

            return interpolatedValues;
        }
        #endregion Interpolation Methods

        #region Dynamic Updates

        /// <summary>
        /// Updates node elevations from cell values.
        /// Typically called once per timestep with new wse values.
        /// </summary>
        /// <param name="z">Cell-centered values for zeta (wse)</param>
        public void UpdateNodeElevations(float[] z)
        {
            for (int nodeIdx = 0; nodeIdx < NodeCount; nodeIdx++)
            {
                // Nodes must be updated before centroids, which read node elevations.
                Nodes[nodeIdx].UpdateElevation(z);
            }

            // Update cell centroids with new node elevations
            foreach (var cell in SourceGrid.GetActiveCells())
            {
                cell.CalculateCentroid(Nodes);
            }
        }

        #endregion Dynamic Updates

        #region Diagnostics

        /// <summary>
        /// Prints cell information for debugging.
        /// </summary>
        public void PrintCellInfo(int cellId, string[] variableNames, float[][] parameterValues)
        {
            // Indexes the list position directly, not by the 1-based cell ID.
            var cell = Cells[cellId];
            for (int i = 0; i < cell.NodeIds.Length; i++)
            {
                PrintNodeInfo(cell.NodeIds[i], variableNames, parameterValues);
            }
        }

        /// <summary>
        /// Prints node information for debugging.
        /// </summary>
        public void PrintNodeInfo(int nodeId, string[] variableNames, float[][] parameterValues)
        {
            if (nodeId < 0 || nodeId >= Nodes.Length)
            {
                Console.WriteLine($"Invalid nodeId: {nodeId}");
                return;
            }

            var node = Nodes[nodeId];
            Console.WriteLine($"--- Node {nodeId} ---");
            Console.WriteLine($"X={node.X:F6}, Y={node.Y:F6}");

            Console.WriteLine("Connected Cells: " + string.Join(", ", node.ConnectedCells.Select(c => c.ID)));

            double sumX = 0, sumY = 0;
            int totalCorners = 0;
            
            for (int i = 0; i < node.ConnectedCells.Count; i++)
            {
                var cell = node.ConnectedCells[i];
                Console.WriteLine($"  Cell {cell.ID}:");
                for (int corner = 0; corner < 4; corner++)
                {
                    double x = cell.Nodes[corner].Item1;
                    double y = cell.Nodes[corner].Item2;
                    Console.WriteLine($"    Corner {corner}: ({x:F6}, {y:F6})");
                    sumX += x;
                    sumY += y;
                    totalCorners++;
                }
                
                // Print parameter values for this cell
                if (parameterValues != null && variableNames != null)
                {
                    for (int paramIdx = 0; paramIdx < variableNames.Length && paramIdx < parameterValues.Length; paramIdx++)
                    {
                        // Parameter arrays are indexed by cell ID-1, as in interpolation.
                        float val = parameterValues[paramIdx][cell.ID - 1];
                        Console.WriteLine($"    {variableNames[paramIdx]} = {val:F3}");
                    }
                }
                Console.WriteLine();
            }

            if (totalCorners > 0)
            {
                // Averages every corner of every connected cell, not just the corner at this node,
                // so it differs from the node's own position.
                sumX /= totalCorners;
                sumY /= totalCorners;
                Console.WriteLine($"Average of all connected corners: X={sumX:F6}, Y={sumY:F6}");
            }

            // Print interpolated nodal values if available
            if (node.InterpolatedValues != null)
            {
                for (int i = 0; i < node.InterpolatedValues.Length; i++)
                {
                    string name = variableNames != null && i < variableNames.Length 
                        ? variableNames[i] 
                        : $"Param[{i}]";
                    Console.WriteLine($"{name}@Node = {node.InterpolatedValues[i]:F3}");
                }
            }
        }

        #endregion Diagnostics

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
            return Cells.Where(c => c != null && c.IsActive).ToList();
        }

        /// <summary>
        /// IMeshData: Get count of active cells.
        /// </summary>
        int IMeshData.ActiveCellCount => Cells.Count(c => c != null && c.IsActive);

        /// <summary>
        /// IMeshData: Get data interpolator (this mesh implements it).
        /// </summary>
        IDataInterpolator IMeshData.DataInterpolator => this;

        /// <summary>
        /// IDataInterpolator: Interpolate cell data to nodes using simple averaging.
        /// Note: Only the first parameter array is interpolated. For multiple parameters,
        /// use the existing InterpolateParameterValuesToNodes(float[][]) method.
        /// </summary>
        float[] IDataInterpolator.InterpolateCellDataToNodes(float[][] cellData)
        {
            if (cellData == null || cellData.Length == 0)
                throw new ArgumentNullException(nameof(cellData));

            // Single parameter interpolation using the existing method
            var cellDataArray = cellData[0];
            var parameterValues = new float[][] { cellDataArray };
            // Goes through the multi-parameter path, so it also overwrites each node's
            // InterpolatedValues.
            var result = this.InterpolateParameterValuesToNodes(parameterValues);
            return result[0];
        }

        #endregion IMeshData Implementation
    }
}
