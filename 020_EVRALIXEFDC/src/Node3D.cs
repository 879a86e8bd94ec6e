using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC.Abstractions;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Represents a node in the 3D HorizontalGrid where multiple cells can connect
    /// </summary>
    public class Node3D : INodeData
    {

        // Node identification
        public int Id { get; set; }        // Unique node ID

        // Position
        public double X { get; set; }      // X coordinate
        public double Y { get; set; }      // Y coordinate
        public double Z { get; set; }      // Elevation

        // Grid indices
        public int I { get; set; }         // Grid i-index
        public int J { get; set; }         // Grid j-index
        public int K { get; set; }         // Grid k-index (0 to KC)

        // Node data
        public float[] Values { get; set; }                

        // Cell connectivity - initialized in constructors
        public List<Cell3D> ConnectedCells { get; set; }

        // Node neighbors
        public List<Node3D> Neighbors { get; set; }

        // For efficient elevation updating
        private List<(Cell3D cell, bool isTopFace)> _contributingCells;

        // Constructors
        public Node3D()
        {
            ConnectedCells = new List<Cell3D>();
            Neighbors = new List<Node3D>();
        }

        public Node3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
            ConnectedCells = new List<Cell3D>();
            Neighbors = new List<Node3D>();
        }

        public Node3D(int id, double x, double y, double z, int i, int j, int k)
        {
            Id = id;
            X = x;
            Y = y;
            Z = z;
            I = i;
            J = j;
            K = k;
            ConnectedCells = new List<Cell3D>();
            Neighbors = new List<Node3D>();
        }

        public Node3D(int id, Point3D point, int i, int j, int k)
        {
            Id = id;
            X = point.X;
            Y = point.Y;
            Z = point.Z;
            I = i;
            J = j;
            K = k;
            ConnectedCells = new List<Cell3D>();
            Neighbors = new List<Node3D>();
        }

        /// <summary>
        /// Convert to Point3D
        /// </summary>
        public Point3D ToPoint3D()
        {
            return new Point3D(X, Y, Z);
        }

        /// <summary>
        /// Calculate node index from grid indices
        /// </summary>
        public static int CalculateNodeIndex(int i, int j, int k, int nI, int nJ)
        {
            // i varies fastest, with nI + 1 nodes per row and (nI + 1)(nJ + 1) per level. For
            // example, nI 3, nJ 2 and (1, 2, 1) give 1 + 8 + 12 = 21.
            return i + (nI + 1) * j + (nI + 1) * (nJ + 1) * k;
        }

        /// <summary>
        /// Calculate grid indices from node index
        /// </summary>
        public static void CalculateGridIndices(int nodeIndex, int nI, int nJ, out int i, out int j, out int k)
        {
            // Inverse of CalculateNodeIndex. For example, 21 with nI 3 and nJ 2 gives k 1,
            // remainder 9, j 2 and i 1.
            int nodesPerLevel = (nI + 1) * (nJ + 1);
            k = nodeIndex / nodesPerLevel;
            int remainder = nodeIndex % nodesPerLevel;
            j = remainder / (nI + 1);
            i = remainder % (nI + 1);
        }

        /// <summary>
        /// Calculate Euclidean distance to another node
        /// </summary>
        public double DistanceTo(Node3D other)
        {
            double dx = X - other.X;
            double dy = Y - other.Y;
            double dz = Z - other.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public override string ToString()
        {
            return $"Node[{Id}] ({I},{J},{K}) = ({X:F3}, {Y:F3}, {Z:F3})";
        }

        public override bool Equals(object obj)
        {
            if (obj is Node3D node)
            {
                // Equality is by position within 1e-6 on each axis. Id and grid indices are
                // ignored.
                return Math.Abs(X - node.X) < 1e-6 &&
                       Math.Abs(Y - node.Y) < 1e-6 &&
                       Math.Abs(Z - node.Z) < 1e-6;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Initialize contribution map for efficient elevation updates
        /// </summary>
        public void InitializeContributionMap()
        {
            _contributingCells = new List<(Cell3D, bool)>();
        }

        /// <summary>
        /// Add a cell that contributes to this node's elevation
        /// </summary>
        public void AddContributingCell(Cell3D cell, bool isTopFace)
        {
            // The list is created on first use, so nodes that never get a contributor keep it
            // null.
            if (_contributingCells == null)
                InitializeContributionMap();

            // Duplicates are not checked. A cell added twice is counted twice in the average.
            _contributingCells.Add((cell, isTopFace));
        }

        /// <summary>
        /// Add elevation from a specific cell
        /// </summary>
        public void ContributeElevation(Cell3D cell, double elevation, bool isTopFace)
        {
            // This is now handled in UpdateElevation
        }

        /// <summary>
        /// Update node elevation based on depth and bottom changes
        /// </summary>
        public void UpdateElevation(float[] depth, float[] bottom)
        {
            // Nodes without contributors keep their current Z.
            if (_contributingCells == null || _contributingCells.Count == 0)
                return;

            double totalElevation = 0;
            int contributionCount = 0;

            foreach (var (cell, isTopFace) in _contributingCells)
            {
                // Cells with no base cell, or whose ID - 1 falls outside depth, are skipped.
                // bottom is indexed the same way.
                if (cell.BaseCell == null) continue;

                int baseCellId = cell.BaseCell.ID - 1;
                if (baseCellId < 0 || baseCellId >= depth.Length) continue;

                // Top face nodes sit at level K+1, bottom face nodes at K
                int kLevel = isTopFace ? (cell.K + 1) : cell.K;
                double nodeElevation = cell.CalculateNodeElevation(kLevel, depth[baseCellId], bottom[baseCellId]);
                totalElevation += nodeElevation;
                contributionCount++;
            }

            // Update the node's Z coordinate with the average
            if (contributionCount > 0)
            {
                // If every contributor was skipped, Z is left unchanged.
                Z = totalElevation / contributionCount;
            }
        }

        /// <summary>
        /// Get the number of cells contributing to this node's elevation
        /// </summary>
        public int GetContributingCellCount()
        {
            return _contributingCells != null ? _contributingCells.Count : 0;
        }
    }
}
