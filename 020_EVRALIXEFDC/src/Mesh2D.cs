/*
 * Turns the cell grid into a node mesh. Corners of plotted cells that fall on the same point of an
 * (NI+1) by (NJ+1) lattice merge into one node placed at the mean of those corners. Build runs
 * BuildNodes, which also writes each cell's NodeIds, before BuildConnectivity, which reads them.
 * Cell values are then averaged onto nodes, and ComputeNodeElevations yields bed and water heights
 * that BuildTriangleIndices needs to split each cell into two triangles. Nodes are numbered in
 * creation order, so a node's position in Nodes equals its Id.
 */
using EVRALIX.EFDC.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC
{
    public class Mesh2D : IMeshData, IDataInterpolator
    {
        /// <summary>
        /// Columns and rows of the cell grid; the node lattice has one more point in each
        /// direction.
        /// </summary>
        public int NI;
        public int NJ;
        public Node2D[] Nodes { get; private set; }
        public int NodeCount => Nodes?.Length ?? 0;

        /// <summary>Bottom elevation at each node (z).</summary>
        public float[] NodeBedZ { get; private set; }

        /// <summary>Water-surface elevation at each node (z).</summary>
        public float[] NodeWselZ { get; private set; }
        /// <summary>
        /// Set by BuildTriangleIndices: three node positions per triangle, two triangles per cell.
        /// </summary>
        public int[] TriangleIndices { get; private set; }

        /// <summary>
        /// The loops over Cells skip null or unplotted entries rather than removing them, so
        /// positions stay aligned with the per-cell arrays given to ComputeNodeElevations.
        /// </summary>
        public List<Cell> Cells;
        
        /// <summary>Source grid for implementing IMeshData interface.</summary>
        public Grid3D SourceGrid { get; private set; }

        private Mesh2D(Grid3D grid3D)
        {
            SourceGrid = grid3D ?? throw new ArgumentNullException(nameof(grid3D));
            NI = grid3D.NI;
            NJ = grid3D.NJ;
            Cells = grid3D.BaseGrid.Cells ?? throw new ArgumentNullException("grid3D.BaseGrid.Cells");
        }

        /// <summary>
        /// SourceGrid stays null on this path, so GetActiveCells falls back to filtering Cells.
        /// </summary>
        private Mesh2D(Grid grid)
        {
            NI = grid.ControlData.GridHorizontal.NumberOfColumns;
            NJ = grid.ControlData.GridHorizontal.NumberOfRows;
            Cells = grid.Cells ?? throw new ArgumentNullException("grid.Cells");
        }

        internal static Mesh2D Build(Grid3D grid3D)
        {
            var mesh = new Mesh2D(grid3D);
            mesh.BuildNodes();
            mesh.BuildConnectivity();
            return mesh;
        }

        public static Mesh2D Build(Grid grid)
        {
            var mesh = new Mesh2D(grid);
            mesh.BuildNodes();
            mesh.BuildConnectivity();
            return mesh;
        }

        private void BuildNodes()
        {
            if (Cells == null || Cells.Count == 0)
                throw new InvalidOperationException("Grid has no cells.");

            // A corner lands on [Col-1+ci, Row-1+cj], so a cell in column NI reaches index NI and
            // the lattice needs one extra point per direction; -1 in nodeMap marks a point with no
            // node yet.
            int numI = NI + 1;
            int numJ = NJ + 1;
            int[,] nodeMap = new int[numI, numJ];
            int[,] nodeContributions = new int[numI, numJ];

            for (int i = 0; i < numI; i++)
                for (int j = 0; j < numJ; j++)
                    nodeMap[i, j] = -1;

            var nodeList = AccumulateNodesFromCells(nodeMap, nodeContributions);
            AverageNodeCoordinates(nodeList, nodeContributions);
            Nodes = nodeList.ToArray();
            AssignNodesToCells(nodeMap);
        }

        private List<Node2D> AccumulateNodesFromCells(int[,] nodeMap, int[,] nodeContributions)
        {
            var nodeList = new List<Node2D>((NI + 1) * (NJ + 1));
            int nodeCounter = 0;

            for (int cellIdx = 0; cellIdx < Cells.Count; cellIdx++)
            {
                var cell = Cells[cellIdx];
                if (cell == null || !cell.IsPlotted) continue;

                int baseI = cell.Col - 1;
                int baseJ = cell.Row - 1;

                for (int k = 0; k < 4; k++)
                {
                    // AssignNodesToCells uses the same offsets, so the node each corner feeds is
                    // the node stored in the cell's NodeIds.
                    GetCornerOffsets(k, cell.Area, out int ci, out int cj);
                    int i = baseI + ci;
                    int j = baseJ + cj;

                    // Use the cell's native corner coordinates.
                    double x = cell.Nodes[k].Item1;
                    double y = cell.Nodes[k].Item2;

                    // The first cell to reach a lattice point creates the node with its corner;
                    // later cells add to X and Y as a running sum. Example: corners at x 10.0 and
                    // 10.2 give sum 20.2 and count 2, averaged later to 10.1.
                    if (nodeMap[i, j] == -1)
                    {
                        var node = new Node2D(nodeCounter, x, y, i, j);
                        node.ConnectedCells.Add(cell);
                        nodeList.Add(node);
                        nodeMap[i, j] = nodeCounter;
                        nodeContributions[i, j] = 1;
                        nodeCounter++;
                    }
                    else
                    {
                        int nodeIdx = nodeMap[i, j];
                        var existingNode = nodeList[nodeIdx];
                        existingNode.X += x;
                        existingNode.Y += y;
                        nodeContributions[i, j]++;
                        // Each cell is listed once per node, which keeps the later per-node
                        // averages unweighted across cells.
                        if (!existingNode.ConnectedCells.Contains(cell))
                            existingNode.ConnectedCells.Add(cell);
                    }
                }
            }
            return nodeList;
        }

        private void AverageNodeCoordinates(List<Node2D> nodeList, int[,] nodeContributions)
        {
            foreach (var node in nodeList)
            {
                int count = nodeContributions[node.I, node.J];
                // A node reached by one corner already holds that corner's coordinates.
                if (count > 1)
                {
                    node.X /= count;
                    node.Y /= count;
                }
            }
        }

        private void AssignNodesToCells(int[,] nodeMap)
        {
            foreach (var cell in Cells)
            {
                if (cell == null || !cell.IsPlotted) continue;
                int baseI = cell.Col - 1;
                int baseJ = cell.Row - 1;
                int[] ids = new int[4];
                for (int k = 0; k < 4; k++)
                {
                    GetCornerOffsets(k, cell.Area, out int ci, out int cj);
                    int i = baseI + ci;
                    int j = baseJ + cj;
                    ids[k] = nodeMap[i, j];
                }
                cell.NodeIds = ids;
            }
        }

        private void GetCornerOffsets(int corner, double area, out int ci, out int cj)
        {
            if (area > 0)
            {
                ci = (corner >= 2) ? 1 : 0;
                cj = (corner > 0 && corner < 3) ? 1 : 0;
            }
            else
            {
                cj = (corner >= 2) ? 1 : 0;
                ci = (corner > 0 && corner < 3) ? 1 : 0;
            }
        }

        /// <summary>
        /// Neighbours are all other nodes of every cell the node touches, diagonal corners
        /// included, so an interior node with four plotted cells gets eight. The set merges nodes
        /// shared by two cells.
        /// </summary>
        private void BuildConnectivity()
        {
            for (int i = 0; i < NodeCount; i++)
            {
                var currentNode = Nodes[i];
                var neighborSet = new HashSet<Node2D>();
                foreach (var cell in currentNode.ConnectedCells)
                {
                    foreach (int nodeId in cell.NodeIds)
                    {
                        if (nodeId != i && nodeId < NodeCount)
                            neighborSet.Add(Nodes[nodeId]);
                    }
                }
                currentNode.Neighbors.Clear();
                currentNode.Neighbors.AddRange(neighborSet);
            }
        }

        /// <summary>
        /// Each parameter array is indexed by cell ID minus one; a node gets the plain mean over
        /// its connected cells, or 0 with none. Example: cells with 2.0 and 4.0 give 3.0. An empty
        /// input throws like a null one.
        /// </summary>
        public float[][] InterpolateParameterValuesToNodes(float[][] parameterValues)
        {
            if (parameterValues == null || parameterValues.Length == 0)
                throw new ArgumentNullException(nameof(parameterValues));

            int paramCount = parameterValues.Length;
            var nodeValues = new float[paramCount][];
            for (int i = 0; i < paramCount; i++)
                nodeValues[i] = new float[NodeCount];

            for (int p = 0; p < paramCount; p++)
            {
                for (int n = 0; n < NodeCount; n++)
                {
                    var node = Nodes[n];
                    if (node.ConnectedCells.Count == 0)
                    {
                        nodeValues[p][n] = 0f;
                        continue;
                    }

                    double sum = 0.0;
                    foreach (var cell in node.ConnectedCells)
                    {
                        int cellIdx = cell.ID - 1;
                        sum += parameterValues[p][cellIdx];
                    }
                    nodeValues[p][n] = (float)(sum / node.ConnectedCells.Count);
                }
            }

            // Copies the results into each node in parameter order, replacing earlier values; the
            // returned array stays in [parameter][node] order.
            for (int n = 0; n < NodeCount; n++)
            {
                Nodes[n].InterpolatedValues = new float[paramCount];
                for (int p = 0; p < paramCount; p++)
                {
                    Nodes[n].InterpolatedValues[p] = nodeValues[p][n];
                }
            }

            return nodeValues;
        }

        public void PrintCellInfo(int cellId, string[] variableNames, float[][] parameterValues)
        {
            // cellId indexes the Cells list by position, not by cell ID.
            var cell = Cells[cellId];
            for (int i = 0; i < cell.NodeIds.Length; i++)
            {
                PrintNodeInfo(cell.NodeIds[i], variableNames, parameterValues);
            }
        }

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

            // This mean covers all four corners of every connected cell, not only the shared
            // corner, so it is not the value AverageNodeCoordinates produced.
            double sumX = 0.0;
            double sumY = 0.0;
            int count = 0;

            for (int i = 0; i < node.ConnectedCells.Count; i++)
            {
                var cell = node.ConnectedCells[i];
                Console.WriteLine($"  Cell {cell.ID}:");
                for (int j = 0; j < 4; j++)
                {
                    var x = cell.Nodes[j].Item1;
                    var y = cell.Nodes[j].Item2;
                    Console.WriteLine($"    Corner {j}: ({x:F6}, {y:F6})");
                    sumX += x;
                    sumY += y;
                    count++;
                }
                if (parameterValues != null && variableNames != null)
                {
                    for (int p = 0; p < variableNames.Length && p < parameterValues.Length; p++)
                    {
                        float v = parameterValues[p][cell.ID - 1];
                        Console.WriteLine($"    {variableNames[p]} = {v:F3}");
                    }
                }
                Console.WriteLine();
            }

            if (count > 0)
            {
                sumX /= count;
                sumY /= count;
                Console.WriteLine($"Average of all connected corners: X={sumX:F6}, Y={sumY:F6}");
            }

            if (node.InterpolatedValues != null)
            {
                for (int p = 0; p < node.InterpolatedValues.Length; p++)
                {
                    string name = variableNames != null && p < variableNames.Length ? variableNames[p] : $"Param[{p}]";
                    Console.WriteLine($"{name}@Node = {node.InterpolatedValues[p]:F3}");
                }
            }
        }

        /// <summary>
        /// Compute bed and water-surface elevations for each node given the cell arrays.
        /// </summary>
        /// <param name="depth">Water depth per cell, or null to use each cell's own depth.</param>
        /// <param name="bottom">Bottom elevation per cell, or null to use each cell's own bottom elevation.</param>
        /// <param name="hoff">Depth at or below which a cell is treated as dry.</param>
        public void ComputeNodeElevations(float[] depth, float[] bottom, float hoff)
        {
            var sumBed = new float[NodeCount];
            var sumWsel = new float[NodeCount];
            var count = new int[NodeCount];
            var countWsel = new int[NodeCount];

            // Accumulate contributions from each cell
            for (var ci = 0; ci < Cells.Count; ci++)
            {
                var cell = Cells[ci];
                if (cell == null || !cell.IsPlotted) continue;

                // Arrays here are indexed by position in Cells, unlike the interpolation methods,
                // which use ID minus one; a null or short array falls back to the cell's BELV or
                // Depth.
                var bathyBottom = bottom != null && ci < bottom.Length ? bottom[ci] : cell.BELV;
                var depthValue = depth != null && ci < depth.Length ? depth[ci] : cell.Depth;
                var waterElevation = bathyBottom + depthValue;
                // A cell at or below hoff still adds its bottom to the bed average but no water
                // level; a node with only dry cells keeps water surface 0. Example: bottoms 1.0
                // and 2.0, depths 0.5 and 0.0, hoff 0.01 give bed 1.5 and water 1.5.
                bool isDry = depthValue <= hoff;

                for (int k = 0; k < 4; k++)
                {
                    var nodeId = cell.NodeIds[k];
                    if (nodeId < 0 || nodeId >= NodeCount) continue;

                    // Bed – always use bottom
                    sumBed[nodeId] += bathyBottom;
                    count[nodeId]++;

                    // Water surface – use only if not dry
                    if (!isDry)
                    {
                        sumWsel[nodeId] += waterElevation;
                        countWsel[nodeId]++;
                    }
                }
            }

            // Average
            for (var ni = 0; ni < NodeCount; ni++)
            {
                if (count[ni] > 0)
                    sumBed[ni] /= count[ni];
                if (countWsel[ni] > 0)
                    sumWsel[ni] /= countWsel[ni];
                // else leave sumWsel[ni] = 0
            }

            NodeBedZ   = sumBed;
            NodeWselZ  = sumWsel;
        }

        /// <summary>
        /// Limits are inclusive, zero-based column and row indices; the defaults take every plotted
        /// cell. One pass sizes the array, a second fills it, so the return equals six times the
        /// cells in range.
        /// </summary>
        public int BuildTriangleIndices(
            int i1 = 0, int i2 = int.MaxValue,
            int j1 = 0, int j2 = int.MaxValue)
        {
            if (NodeBedZ is null)
                throw new InvalidOperationException("Must call ComputeNodeElevations before BuildTriangleIndices");

            // Pass 1: count the cells in range; each cell needs 6 indices (two triangles)
            int triangleCount = 0;
            for (int i = 0; i < Cells.Count; i++)
            {
                var cell = Cells[i];
                if (cell is not null && cell.IsPlotted)
                {
                    int c = cell.Col - 1; int r = cell.Row - 1;
                    if (c >= i1 && c <= i2 && r >= j1 && r <= j2) triangleCount++;
                }
            }

            var cellIndices = new int[triangleCount * 6];

            // Pass 2: split each cell along the diagonal with the smaller bed-elevation difference
            int idx = 0;
            for (int i = 0; i < Cells.Count; i++)
            {
                var cell = Cells[i];
                if (cell is not null && cell.IsPlotted)
                {
                    int c = cell.Col - 1; int r = cell.Row - 1;
                    if (c >= i1 && c <= i2 && r >= j1 && r <= j2)
                    {
                        int n0 = cell.NodeIds[0],
                            n1 = cell.NodeIds[1],
                            n2 = cell.NodeIds[2],
                            n3 = cell.NodeIds[3];

                        // The split follows the diagonal with the smaller bed difference, ties
                        // going to n0–n2. Example: beds 1, 2, 5, 2 at n0 to n3 give 4 against 0,
                        // so both triangles share edge n1–n3.
                        if (Math.Abs(NodeBedZ![n2] - NodeBedZ![n0]) >
                            Math.Abs(NodeBedZ![n3] - NodeBedZ![n1]))
                        {
                            // (n3,n2,n1) + (n1,n0,n3)
                            cellIndices[idx++] = n3; cellIndices[idx++] = n2; cellIndices[idx++] = n1;
                            cellIndices[idx++] = n1; cellIndices[idx++] = n0; cellIndices[idx++] = n3;
                        }
                        else
                        {
                            // (n2,n1,n0) + (n0,n3,n2)
                            cellIndices[idx++] = n2; cellIndices[idx++] = n1; cellIndices[idx++] = n0;
                            cellIndices[idx++] = n0; cellIndices[idx++] = n3; cellIndices[idx++] = n2;
                        }
                    }
                }
            }

            TriangleIndices = cellIndices;
            return idx; // represents 6*triangleCount
        }

        /// <summary>
        /// Interpolate cell-centered data to mesh nodes.
        /// For each mesh node, averages values from all neighboring active cells.
        /// </summary>
        /// <param name="cellData">Data array indexed by cell ID minus one</param>
        /// <returns>Node-indexed array with interpolated values</returns>
        public float[] InterpolateCellDataToNodes(float[] cellData)
        {
            if (cellData == null)
                throw new ArgumentNullException(nameof(cellData));

            var nodeValues = new float[NodeCount];

            for (int nodeIdx = 0; nodeIdx < NodeCount; nodeIdx++)
            {
                var node = Nodes[nodeIdx];

                // Unlike InterpolateParameterValuesToNodes, a node with no cells, or with only NaN
                // or out-of-range values, gets NaN instead of 0.
                if (node.ConnectedCells.Count == 0)
                {
                    nodeValues[nodeIdx] = float.NaN;
                    continue;
                }

                // Average all non-NaN values from connected cells
                double sum = 0.0;
                int count = 0;

                foreach (var cell in node.ConnectedCells)
                {
                    int cellIdx = cell.ID - 1;
                    if (cellIdx >= 0 && cellIdx < cellData.Length && !float.IsNaN(cellData[cellIdx]))
                    {
                        sum += cellData[cellIdx];
                        count++;
                    }
                }

                nodeValues[nodeIdx] = count > 0 ? (float)(sum / count) : float.NaN;
            }

            return nodeValues;
        }

        #region IMeshData Implementation

        int IMeshData.ActiveCellCount => Cells?.Count(c => c != null && c.IsPlotted) ?? 0;

        INodeData[] IMeshData.GetNodes() => Nodes;

        IReadOnlyList<IMeshCell> IMeshData.GetActiveCells()
        {
            // Use source grid if available
            if (SourceGrid != null)
            {
                return SourceGrid.GetActiveCells();
            }

            // Fallback: wrap Cells directly
            return Cells?.Where(c => c != null && c.IsPlotted).Cast<IMeshCell>().ToList() ?? new List<IMeshCell>();
        }

        IDataInterpolator IMeshData.DataInterpolator => this;

        /// <summary>
        /// Only cellData[0] is used, through InterpolateParameterValuesToNodes, so cell-less nodes
        /// get 0 rather than NaN and each node's InterpolatedValues shrinks to one entry.
        /// </summary>
        float[] IDataInterpolator.InterpolateCellDataToNodes(float[][] cellData)
        {
            // Interpolate first cell data array
            if (cellData == null || cellData.Length == 0)
                throw new ArgumentNullException(nameof(cellData));

            var result = InterpolateParameterValuesToNodes(new[] { cellData[0] });
            return result[0];
        }

        #endregion
    }
}
