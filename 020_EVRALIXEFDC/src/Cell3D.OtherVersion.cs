using System;
using EVRALIX.EFDC.Abstractions;

namespace EVRALIX.EFDC
{
    using EVRALIX.Common.Geometry;
    public class Cell3D : ICellData
    {
        public int I { get; set; }
        public int J { get; set; }
        public int K { get; set; }
        public int[] NodeIds { get; set; }
        public Cell BaseCell { get; set; }
        public Grid3D ParentGrid { get; set; }

        /// <summary>
        /// Fraction of water depth (0-1) for this layer.
        /// </summary>
        public float LayerFraction { get; set; }

        /// <summary>
        /// Actual thickness in meters.
        /// </summary>
        public float LayerThickness { get; set; }  // Actual thickness in meters
        
        public double Xc { get; set; }
        public double Yc { get; set; }
        public double Zc { get; set; }
        public bool IsActive { get; set; }
        
        // Number of nodes
        public int NodeCount => 8;

        // Current value being displayed
        public float Value { get; set; }

        // 3D representation
        public System.Collections.Generic.List<Node3D> CornerNodes { get; set; }
        
        // Computed neighbor relationships
        private Cell3D[] m_neighbors = new Cell3D[6];
        
        /// <summary>
        /// East neighbor (+I)
        /// </summary>
        public Cell3D East 
        { 
            get { return m_neighbors[0]; } 
            set { m_neighbors[0] = value; } 
        }
        
        /// <summary>
        /// West neighbor (-I)
        /// </summary>
        public Cell3D West 
        { 
            get { return m_neighbors[1]; } 
            set { m_neighbors[1] = value; } 
        }
        
        /// <summary>
        /// North neighbor (+J)
        /// </summary>
        public Cell3D North 
        { 
            get { return m_neighbors[2]; } 
            set { m_neighbors[2] = value; } 
        }
        
        /// <summary>
        /// South neighbor (-J)
        /// </summary>
        public Cell3D South 
        { 
            get { return m_neighbors[3]; } 
            set { m_neighbors[3] = value; } 
        }
        
        /// <summary>
        /// Up neighbor (+K)
        /// </summary>
        public Cell3D Up 
        { 
            get { return m_neighbors[4]; } 
            set { m_neighbors[4] = value; } 
        }
        
        /// <summary>
        /// Down neighbor (-K)
        /// </summary>
        public Cell3D Down 
        { 
            get { return m_neighbors[5]; } 
            set { m_neighbors[5] = value; } 
        }
        
        /// <summary>
        /// Array of all neighbors
        /// </summary>
        public Cell3D[] Neighbors => m_neighbors;
        
        /// <summary>
        /// Get all face-sharing neighbors (not diagonal)
        /// </summary>
        public System.Collections.Generic.List<Cell3D> FaceNeighbors
        {
            get
            {
                // The list is rebuilt on every access, in the order East, West, North, South, Up,
                // Down, and it skips unset neighbours.
                System.Collections.Generic.List<Cell3D> neighbors = new System.Collections.Generic.List<Cell3D>();
                if (East != null) neighbors.Add(East);
                if (West != null) neighbors.Add(West);
                if (North != null) neighbors.Add(North);
                if (South != null) neighbors.Add(South);
                if (Up != null) neighbors.Add(Up);
                if (Down != null) neighbors.Add(Down);
                return neighbors;
            }
        }

        public Cell3D()
        {
            NodeIds = new int[8];
            CornerNodes = new System.Collections.Generic.List<Node3D>(8);
            IsActive = true;
        }
        
        public Cell3D(int i, int j, int k)
        {
            I = i;
            J = j;
            K = k;
            NodeIds = new int[8];
            CornerNodes = new System.Collections.Generic.List<Node3D>(8);
            IsActive = true;
        }
        
        public Cell3D(int i, int j, int k, int[] nodeIds)
        {
            // Only this constructor checks the length. A null array throws NullReferenceException
            // here, before the check.
            if (nodeIds.Length != 8)
                throw new ArgumentException("Cell3D requires exactly 8 node IDs");
                
            I = i;
            J = j;
            K = k;
            NodeIds = nodeIds;
            CornerNodes = new System.Collections.Generic.List<Node3D>(8);
            IsActive = true;
        }

        // Method to define nodes for a cell
        public void SetNodes(int n0, int n1, int n2, int n3, int n4, int n5, int n6, int n7)
        {
            // SetNodes writes into the existing array, so an array passed to the constructor is
            // changed in place.
            NodeIds[0] = n0;
            NodeIds[1] = n1;
            NodeIds[2] = n2;
            NodeIds[3] = n3;
            NodeIds[4] = n4;
            NodeIds[5] = n5;
            NodeIds[6] = n6;
            NodeIds[7] = n7;
        }
        
        // Get bottom face node IDs
        public int[] GetBottomFaceNodes()
        {
            // Nodes 0-3 form the bottom face and 4-7 the top. Volume and elevation code relies on
            // this layout.
            return new int[] { NodeIds[0], NodeIds[1], NodeIds[2], NodeIds[3] };
        }
        
        // Get top face node IDs
        public int[] GetTopFaceNodes()
        {
            return new int[] { NodeIds[4], NodeIds[5], NodeIds[6], NodeIds[7] };
        }
        
        // Calculate volume (approximate for non-rectangular cells)
        public double CalculateVolume(Node3D[] nodes)
        {
            // Fast path for grid cells: use pre-computed base cell area * layer thickness
            if (BaseCell != null)
            {
                // The planform area is taken as positive regardless of node winding in the base
                // cell, so a clockwise cell never yields negative volume.
                double cellArea = Math.Abs(BaseCell.Area);
                return cellArea * LayerThickness;
            }

            // Fallback: compute geometrically from nodes (for non-grid cells)
            double area = 0;
            for (int i = 0; i < 4; i++)
            {
                // The shoelace sum wraps from node 3 back to node 0 and assumes the bottom four
                // nodes form the quad in perimeter order.
                int next = (i + 1) % 4;
                Node3D n1 = nodes[NodeIds[i]];
                Node3D n2 = nodes[NodeIds[next]];
                // Only X and Y enter here, so the area is the footprint projected on the
                // horizontal plane even if the bottom face is tilted.
                area += (n1.X * n2.Y - n2.X * n1.Y);
            }
            area = Math.Abs(area) / 2.0;

            double avgBottomZ = 0, avgTopZ = 0;
            for (int i = 0; i < 4; i++)
            {
                avgBottomZ += nodes[NodeIds[i]].Z;
                avgTopZ += nodes[NodeIds[i + 4]].Z;
            }
            avgBottomZ /= 4;
            avgTopZ /= 4;

            // Thickness comes from the mean corner heights. A top face below the bottom face gives
            // a negative volume.
            double layerThickness = avgTopZ - avgBottomZ;
            return area * layerThickness;
        }
        
        // Calculate centroid
        public void CalculateCentroid(INodeData[] nodes)
        {
            Xc = 0; Yc = 0; Zc = 0;
            for (int i = 0; i < 8; i++)
            {
                // NodeIds index directly into the nodes array, so every id must be a valid
                // position in it.
                Xc += nodes[NodeIds[i]].X;
                Yc += nodes[NodeIds[i]].Y;
                Zc += nodes[NodeIds[i]].Z;
            }
            Xc /= 8;
            Yc /= 8;
            Zc /= 8;
        }
        
        public Point3D GetCentroid()
        {
            return new Point3D(Xc, Yc, Zc);
        }
        
        public Point3D GetCentroid(Node3D[] nodes)
        {
            // Calculate centroid from nodes if not already computed
            if (Xc == 0 && Yc == 0 && Zc == 0)
            {
                INodeData[] _nodes = nodes;
                CalculateCentroid(_nodes);
            }
            return new Point3D(Xc, Yc, Zc);
        }
        
        /// <summary>
        /// Check if this cell shares a face with another cell (not just an edge or corner)
        /// </summary>
        public bool SharesFaceWith(Cell3D other)
        {
            int sharedCount = 0;
            // Each of this cell's ids is counted at most once because of the break. Duplicate ids
            // inside NodeIds would each count separately.
            foreach (int node in NodeIds)
            {
                foreach (int otherNode in other.NodeIds)
                {
                    if (node == otherNode)
                    {
                        sharedCount++;
                        break;
                    }
                }
            }
            
            // Face-sharing cells will have exactly 4 shared nodes
            return sharedCount == 4;
        }
        
        /// <summary>
        /// Check if this cell shares an edge with another cell (for reference)
        /// </summary>
        public bool SharesEdgeWith(Cell3D other)
        {
            int sharedCount = 0;
            foreach (int node in NodeIds)
            {
                foreach (int otherNode in other.NodeIds)
                {
                    if (node == otherNode)
                    {
                        sharedCount++;
                        break;
                    }
                }
            }
            
            // Edge-sharing cells will have exactly 2 shared nodes
            return sharedCount == 2;
        }
        
        public override string ToString()
        {
            return $"Cell3D ({I},{J},{K}) - Nodes[{string.Join(",", NodeIds)}]";
        }
        
        public override bool Equals(object obj)
        {
            if (!(obj is Cell3D other)) return false;
            // Equality uses the I, J, K indices only. Node ids and neighbours are ignored, so two
            // cells at the same position compare equal.
            return I == other.I && J == other.J && K == other.K;
        }
        
        public override int GetHashCode()
        {
            // The XOR hash stays consistent with Equals, but permuted indices such as (1,2,3) and
            // (3,2,1) collide.
            return I.GetHashCode() ^ J.GetHashCode() ^ K.GetHashCode();
        }

        /// <summary>
        /// Calculates the Z elevation of a node at a given layer index and depth.
        /// The base (ground) layer is placed at Bot (bathymetry), and the water surface at Bot + Depth.
        /// Layers between ground and surface are interpolated by the cumulative sigma thickness fractions.
        /// </summary>
        public double CalculateNodeElevation(int layerIndex, float depth, float bottom)
        {
            // If we don't have the mesh context, just fall back to relative index scaling
            if (BaseCell == null || ParentGrid == null)
                return (double)layerIndex;

            // KL is treated as a one-based ground layer, so groundNk is the zero-based layer index
            // whose nodes sit on the bathymetry.
            int groundNk = BaseCell.KL - 1;
            // The lookups below read indices groundNk through NK, so this array needs at least NK
            // + 1 entries.
            float[] cumDZC = ParentGrid.GetCumulativeDZC();
            int numLayers = ParentGrid.NK;

            // Ground: exactly at bathymetry
            if (layerIndex == groundNk)
                return (double)bottom;

            // Surface: above bathymetry by depth
            if (layerIndex >= numLayers)
                return bottom + depth;
                
            // Below ground: offset by layer index difference
            if (layerIndex < groundNk)
                return bottom - (groundNk - layerIndex);

            // Water column layers
            // The difference between max layers and ground layers forms the total range.
            float totalRange = cumDZC[numLayers] - cumDZC[groundNk];
            // The position comes from cumulative layer fractions measured from the ground layer.
            // With cumDZC[ground]=0.2, cumDZC[NK]=1.0 and cumDZC[layer]=0.6, fraction = 0.4/0.8 =
            // 0.5, which puts the node at mid-depth.
            float myRange = cumDZC[layerIndex] - cumDZC[groundNk];
            
            // If the cumulative fractions do not grow above the ground layer, the ratio would
            // divide by zero, so the linear spread below is used.
            if (totalRange > 0)
            {
                float fraction = myRange / totalRange;
                return bottom + depth * fraction;
            }
            
            // Fallback for degenerate single-layer boundaries
            return bottom + (double)(depth * (layerIndex - groundNk)) / (double)(numLayers - groundNk);
        }
    }
}
