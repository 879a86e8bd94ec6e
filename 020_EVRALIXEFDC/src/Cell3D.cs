using System.Runtime.Serialization;
using EVRALIX.Common.Geometry;
using EVRALIX.Data.Components;
using EVRALIX.EFDC.Abstractions;

namespace EVRALIX.EFDC;

/// <summary>
/// Represents a 3D cell with 8 corner nodes for multi-layer hydrodynamic modeling
/// </summary>
public class Cell3D : IMeshCell
{
    /// <summary>
    /// Direct reference to parent 2D cell
    /// </summary>
    public Cell BaseCell { get; set; }

    /// <summary>
    /// Reference to the parent 3D grid
    /// </summary>
    [IgnoreDataMember]
    [System.Text.Json.Serialization.JsonIgnore]
    public Grid3D ParentGrid { get; set; }

    /// <summary>
    /// Float value (e.g., bathymetry) for mesh elements
    /// </summary>
    public float Value { get; set; }

    /// <summary>
    /// Storage for 8 element nodes, for now, these can just be 2D, allowing warping.
    /// </summary>
    public List<Node3D> CornerNodes { get; set; }

    /// <summary>
    /// Slot order is East, West, North, South, Up, Down; FaceNeighbors and the properties below
    /// rely on it.
    /// </summary>
    private Cell3D[] m_neighbors = new Cell3D[6];

    public Cell3D East
    {
        get { return m_neighbors[0]; }
        set { m_neighbors[0] = value; }
    }

    public Cell3D West
    {
        get { return m_neighbors[1]; }
        set { m_neighbors[1] = value; }
    }

    public Cell3D North
    {
        get { return m_neighbors[2]; }
        set { m_neighbors[2] = value; }
    }

    public Cell3D South
    {
        get { return m_neighbors[3]; }
        set { m_neighbors[3] = value; }
    }

    /// <summary>
    /// Cell above in the multi-layer hydrodynamic model
    /// </summary>
    public Cell3D Up
    {
        get { return m_neighbors[4]; }
        set { m_neighbors[4] = value; }
    }

    /// <summary>
    /// Cell below in the multi-layer hydrodynamic model
    /// </summary>
    public Cell3D Down
    {
        get { return m_neighbors[5]; }
        set { m_neighbors[5] = value; }
    }

    public Cell3D[] Neighbors
    {
        // Returns the live array, so writes through it change this cell's neighbours.
        get { return this.m_neighbors; }
    }

    /// <summary>
    /// Position in 3D grid
    /// </summary>
    public int I { get; set; }
    public int J { get; set; }
    public int K { get; set; }

    /// <summary>
    /// Get the cell index (inherits from base cell if available)
    /// </summary>
    public CellIndex3D CellIndex3D
    {
        get
        {
            if (BaseCell != null)
            {
                // K is passed through unchanged; only the 2D part comes from the base cell.
                return CellIndex3D.From(BaseCell.CellIndex, K);
            }
            return new CellIndex3D(I + 1, J + 1, K, 0); // Convert from 0-based to 1-based
        }
    }

    /// <summary>
    /// Indices of the 8 corner nodes that define this cell's geometry
    /// </summary>
    public int[] NodeIds { get; set; }

    /// <summary>
    /// Layer fraction - what fraction of the water column this cell spans
    /// </summary>
    public float LayerFraction { get; set; }

    /// <summary>
    /// Layer thickness in this cell
    /// </summary>
    public float LayerThickness { get; set; }

    /// <summary>
    /// Cell center coordinates (computed from node positions)
    /// </summary>
    [IgnoreDataMember]
    public double Xc { get; set; }

    [IgnoreDataMember]
    public double Yc { get; set; }

    [IgnoreDataMember]
    public double Zc { get; set; }

    /// <summary>
    /// Whether this cell is active in the model
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// Get the number of nodes for this cell (IMeshCell interface)
    /// </summary>
    public int NodeCount => 8; // 3D cells always have 8 nodes

    /// <summary>
    /// Create a new 3D cell
    /// </summary>
    public Cell3D()
    {
        NodeIds = new int[8];
        CornerNodes = new List<Node3D>(8);
        IsActive = true;
    }

    /// <summary>
    /// Create a new 3D cell with specified indices
    /// </summary>
    public Cell3D(int i, int j, int k)
    {
        this.I = i;
        this.J = j;
        this.K = k;
        NodeIds = new int[8];
        CornerNodes = new List<Node3D>(8);
        IsActive = true;
    }

    /// <summary>
    /// Create cell with known node indices
    /// </summary>
    /// <param name="nodeIds">8 node indices in order [bottom: 0,1,2,3], [top: 4,5,6,7]</param>
    public Cell3D(int i, int j, int k, int[] nodeIds)
    {
        // A null array throws here before the length check can report.
        if (nodeIds.Length != 8)
            throw new ArgumentException("Cell3D requires exactly 8 node IDs");

        this.I = i;
        this.J = j;
        this.K = k;
        // The caller's array is kept, not copied, so later changes to it show here.
        NodeIds = nodeIds;
        CornerNodes = new List<Node3D>(8);
        IsActive = true;
    }

    /// <summary>
    /// Set the 8 corner nodes for this cell
    /// </summary>
    /// <param name="n0">Bottom node 0</param>
    /// <param name="n1">Bottom node 1</param>
    /// <param name="n2">Bottom node 2</param>
    /// <param name="n3">Bottom node 3</param>
    /// <param name="n4">Top node 4</param>
    /// <param name="n5">Top node 5</param>
    /// <param name="n6">Top node 6</param>
    /// <param name="n7">Top node 7</param>
    public void SetNodes(int n0, int n1, int n2, int n3, int n4, int n5, int n6, int n7)
    {
        NodeIds[0] = n0;
        NodeIds[1] = n1;
        NodeIds[2] = n2;
        NodeIds[3] = n3;
        NodeIds[4] = n4;
        NodeIds[5] = n5;
        NodeIds[6] = n6;
        NodeIds[7] = n7;
    }

    /// <summary>
    /// Get the four bottom face nodes
    /// </summary>
    /// <returns>Array of 4 node indices for bottom face</returns>
    public int[] GetBottomFaceNodes()
    {
        return new int[] { NodeIds[0], NodeIds[1], NodeIds[2], NodeIds[3] };
    }

    /// <summary>
    /// Get the four top face nodes
    /// </summary>
    /// <returns>Array of 4 node indices for top face</returns>
    public int[] GetTopFaceNodes()
    {
        return new int[] { NodeIds[4], NodeIds[5], NodeIds[6], NodeIds[7] };
    }

    /// <summary>
    /// Calculate 3D volume of this cell - inherits from base 2D cell if available
    /// </summary>
    /// <param name="nodes">Array of all nodes in the mesh</param>
    /// <returns>Cell volume</returns>
    public double CalculateVolume(Node3D[] nodes)
    {
        // Use base cell geometry if available
        if (BaseCell != null)
        {
            // The sign of Area depends on vertex winding, so only its magnitude is used.
            var baseArea = Math.Abs(BaseCell.Area);

            // Volume = area * layer thickness (cell's actual thickness in this layer)
            return baseArea * LayerThickness;
        }

        // Original calculation - requires node access for full geometric calculation
        // Simplified calculation - assumes regular hexahedral cell

        // Calculate bottom face area using shoelace formula
        double bottomArea = 0;
        // Shoelace sum over the bottom face; nodes 0-3 must walk the perimeter in order, e.g. a
        // unit square gives 2, halved to 1.
        for (int i = 0; i < 4; i++)
        {
            int j = (i + 1) % 4;
            var ni = nodes[NodeIds[i]];
            var nj = nodes[NodeIds[j]];
            bottomArea += (ni.X * nj.Y - nj.X * ni.Y);
        }
        bottomArea = Math.Abs(bottomArea) / 2.0;

        // Calculate average height
        double avgHeight = 0;
        double avgBottomZ = 0, avgTopZ = 0;

        for (int i = 0; i < 4; i++)
        {
            avgBottomZ += nodes[NodeIds[i]].Z;
            // Top node i + 4 sits above bottom node i.
            avgTopZ += nodes[NodeIds[i + 4]].Z;
        }

        avgBottomZ /= 4;
        avgTopZ /= 4;
        avgHeight = avgTopZ - avgBottomZ;

        return bottomArea * avgHeight;
    }

    /// <summary>
    /// Calculate cell center coordinates from node coordinates
    /// </summary>
    /// <param name="nodes">Array of all nodes in the mesh</param>
    public void CalculateCentroid(Node3D[] nodes)
    {
        Xc = 0;
        Yc = 0;
        Zc = 0;

        for (int i = 0; i < 8; i++)
        {
            Xc += nodes[NodeIds[i]].X;
            Yc += nodes[NodeIds[i]].Y;
            Zc += nodes[NodeIds[i]].Z;
        }

        Xc /= 8.0;
        Yc /= 8.0;
        Zc /= 8.0;
    }

    /// <summary>
    /// Returns the stored centre, which is zero until CalculateCentroid has run.
    /// </summary>
    public EVRALIX.Common.Geometry.Point3D GetCentroid()
    {
        return new EVRALIX.Common.Geometry.Point3D(Xc, Yc, Zc);
    }

    public EVRALIX.Common.Geometry.Point3D GetCentroid(Node3D[] nodes)
    {
        // Ensure centroid is calculated
        if (Xc == 0 && Yc == 0 && Zc == 0) // Simple check
        {
            CalculateCentroid(nodes);
        }
        return new EVRALIX.Common.Geometry.Point3D(Xc, Yc, Zc);
    }

    /// <summary>
    /// Check if this cell shares a face with another cell
    /// </summary>
    /// <param name="other">Other cell to check</param>
    /// <returns>True if cells share a face</returns>
    public bool SharesFaceWith(Cell3D other)
    {
        // Two cells share a face if they have exactly 4 common nodes
        int commonNodes = 0;

        // Each id in this cell that appears anywhere in the other is counted once.
        foreach (int nodeId in this.NodeIds)
        {
            foreach (int otherId in other.NodeIds)
            {
                if (nodeId == otherId)
                {
                    commonNodes++;
                    break;
                }
            }
        }

        // Exactly four, so a cell compared with itself (eight) returns false.
        return commonNodes == 4;
    }

    /// <summary>
    /// Check if this cell shares an edge with another cell
    /// </summary>
    /// <param name="other">Other cell to check</param>
    /// <returns>True if cells share an edge</returns>
    public bool SharesEdgeWith(Cell3D other)
    {
        // Two cells share an edge if they have exactly 2 common nodes
        int commonNodes = 0;

        foreach (int nodeId in this.NodeIds)
        {
            foreach (int otherId in other.NodeIds)
            {
                if (nodeId == otherId)
                {
                    commonNodes++;
                    break;
                }
            }
        }

        // Exactly two, so cells sharing a face (four) are not reported here.
        return commonNodes == 2;
    }

    /// <summary>
    /// Get all face-adjacent cells (cells sharing a face)
    /// </summary>
    public List<Cell3D> FaceNeighbors
    {
        get
        {
            var neighbors = new List<Cell3D>();
            if (East != null) neighbors.Add(East);
            if (West != null) neighbors.Add(West);
            if (North != null) neighbors.Add(North);
            if (South != null) neighbors.Add(South);
            if (Up != null) neighbors.Add(Up);
            if (Down != null) neighbors.Add(Down);
            return neighbors;
        }
    }

    /// <summary>
    /// Utility method to get string representation
    /// </summary>
    public override string ToString()
    {
        return $"Cell3D ({I},{J},{K}) - Nodes[{string.Join(",", NodeIds)}]";
    }

    /// <summary>
    /// Utility method for equality comparison
    /// </summary>
    public override bool Equals(object obj)
    {
        // Identity is the I, J, K position only; BaseCell, nodes and values are ignored.
        if (obj is not Cell3D other) return false;

        return I == other.I && J == other.J && K == other.K;
    }

    /// <summary>
    /// Utility method for hash code generation
    /// </summary>
    public override int GetHashCode()
    {
        // Must stay consistent with Equals, which compares only I, J and K.
        return I.GetHashCode() ^ J.GetHashCode() ^ K.GetHashCode();
    }

    #region EFDC-Specific Elevation Methods

    /// <summary>
    /// Calculate node elevation using EFDC-specific logic for proper handling of
    /// dry/wet cells and extrapolation beyond boundaries.
    /// </summary>
    /// <param name="layerIndex">The K index of the node layer (0 to KC)</param>
    /// <param name="depth">Water depth at this cell</param>
    /// <param name="bottom">Bottom elevation at this cell</param>
    /// <returns>EFDC-calculated elevation for this node layer</returns>
    public double CalculateNodeElevation(int layerIndex, float depth, float bottom)
    {
        // If we don't have EFDC-specific information, fall back to simple calculation
        if (BaseCell == null || ParentGrid == null)
            return layerIndex;

        // KL is shifted down by one to give the node layer of the cell's bottom; layers below it
        // are extrapolated, not wet.
        int klbot = BaseCell.KL - 1;
        float[] cumulativeDZC = ParentGrid.GetCumulativeDZC();
        int kmax = ParentGrid.NK;

        // Bottom node - uses actual bottom elevation
        if (layerIndex == klbot)
            return bottom;

        // Cap nodes - uses actual surface elevation
        if (layerIndex >= kmax)
            return bottom + depth;

        // Interior and extrapolated nodes
        if (layerIndex < klbot)
        {
            // Extrapolated node below bottom - extend linearly using layer spacing
            return bottom - (klbot - layerIndex);
        }
        else
        {
            // Interior nodes between klbot and kmax
            // Calculate using DZC layer fractions
            float layerSum = cumulativeDZC[kmax] - cumulativeDZC[klbot];
            // Fraction of the wet column reached at this node, e.g. cumulative 0.2 at klbot, 1.0
            // at NK and 0.6 here gives 0.5; with bottom -10 and depth 4 the node sits at -8.
            float thisLayerSum = cumulativeDZC[layerIndex] - cumulativeDZC[klbot];

            if (layerSum > 0)
            {
                float fraction = thisLayerSum / layerSum;
                return bottom + depth * fraction;
            }
            else
            {
                // Fallback: uniform spacing
                return bottom + (depth * (layerIndex - klbot)) / (double)(kmax - klbot);
            }
        }
    }

    /// <summary>
    /// Update this cell's corner nodes with EFDC-specific elevations.
    /// This method should be called after the cell geometry is built.
    /// </summary>
    /// <param name="depth">Water depth at this cell</param>
    /// <param name="bottom">Bottom elevation at this cell</param>
    /// <param name="allNodes">Array of all nodes in the grid</param>
    public void UpdateCornerNodeElevations(float depth, float bottom, Node3D[] allNodes)
    {
        if (allNodes == null || ParentGrid == null)
            return;

        // Calculate elevations for bottom and top layers of this cell
        double bottomElevation = CalculateNodeElevation(K, depth, bottom);
        double topElevation = CalculateNodeElevation(K + 1, depth, bottom);

        // Update layer thickness for this cell
        LayerThickness = this.LayerFraction * depth;

        // Update the 4 bottom corner nodes with shared node logic
        for (int i = 0; i < 4; i++)
        {
            int nodeIndex = NodeIds[i];
            // Out-of-range node ids are skipped without error, leaving those nodes unchanged.
            if (nodeIndex >= 0 && nodeIndex < allNodes.Length)
            {
                // Shared nodes receive a contribution from every cell that touches them; the flag
                // marks bottom (false) or top (true) faces.
                allNodes[nodeIndex].ContributeElevation(this, bottomElevation, false);
            }
        }

        // Update the 4 top corner nodes with shared node logic
        for (int i = 4; i < 8; i++)
        {
            int nodeIndex = NodeIds[i];
            if (nodeIndex >= 0 && nodeIndex < allNodes.Length)
            {
                allNodes[nodeIndex].ContributeElevation(this, topElevation, true);
            }
        }
    }

    #endregion
}
