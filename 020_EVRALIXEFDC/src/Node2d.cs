using EVRALIX.EFDC.Abstractions;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Represents a grid node at (I,J)
    /// </summary>
    public class Node2D : INodeData
    {
        /// <summary>
        /// Id is the index in Mesh2D.Nodes, and I, J is the lattice position.
        /// </summary>
        public int Id { get; set; }
        public int I;
        public int J;
        /// <summary>
        /// While the mesh is built, X and Y hold running sums of corner coordinates until they are
        /// averaged.
        /// </summary>
        public double X { get; set; }
        public double Y { get; set; }
        public double Z => 0.0;  // 2D data has no vertical coordinate

        public List<Cell> ConnectedCells { get; set; } = new();
        public List<Node2D> Neighbors { get; set; } = new();
        public float[] InterpolatedValues;

        public Node2D(int id, double x, double y, int i, int j)
        {
            Id = id;
            X = x;
            Y = y;
            I = i;
            J = j;
        }
    }
}
