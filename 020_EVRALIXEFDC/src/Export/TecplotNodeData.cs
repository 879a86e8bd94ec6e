using System;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Represents node coordinates for Tecplot export.
    /// All nodes come from 3D mesh - pure 3D representation.
    /// Written each timestep (nodes move vertically with free surface).
    /// </summary>
    public class TecplotNodeData
    {
        /// <summary>
        /// Node X coordinates (easting) [meters or lat/long]
        /// </summary>
        public double[] X { get; set; }

        /// <summary>
        /// Node Y coordinates (northing) [meters or lat/long]
        /// </summary>
        public double[] Y { get; set; }

        /// <summary>
        /// Node Z coordinates (vertical elevation) [meters above datum]
        /// </summary>
        public double[] Z { get; set; }

        /// <summary>
        /// Gets the number of nodes in this dataset
        /// </summary>
        public int Count => X?.Length ?? 0;

        /// <summary>
        /// Initializes a new instance with coordinate arrays
        /// </summary>
        public TecplotNodeData(double[] x, double[] y, double[] z)
        {
            // Each coordinate array is checked before it is stored, so a null throws before any
            // later property is set.
            X = x ?? throw new ArgumentNullException("x");
            Y = y ?? throw new ArgumentNullException("y");
            Z = z ?? throw new ArgumentNullException("z");

            // Equal lengths are required because Count reads only X; a shorter Y or Z would
            // otherwise be indexed past its end.
            if (x.Length != y.Length || x.Length != z.Length)
                throw new ArgumentException("X, Y, Z arrays must have same length");
        }

        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public TecplotNodeData()
        {
        }

        /// <summary>
        /// Validate node data consistency
        /// </summary>
        public void Validate()
        {
            // The parameterless constructor leaves all three arrays null, so Validate repeats the
            // null and length checks of the other constructor.
            if (X == null || Y == null || Z == null)
                throw new ArgumentNullException("X, Y, Z arrays cannot be null");

            if (X.Length != Y.Length || X.Length != Z.Length)
                throw new ArgumentException(
                    $"Node coordinate array length mismatch: X={X.Length}, Y={Y.Length}, Z={Z.Length}");

            // An empty mesh is rejected here even though the constructor accepts zero-length
            // arrays.
            if (Count == 0)
                throw new ArgumentException("Node data cannot be empty");
        }
    }
}
