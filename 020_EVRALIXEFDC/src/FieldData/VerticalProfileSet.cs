using EVRALIX.EFDC.Export;

namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Canonical, cell-indexed, vertical-profile field data set.
    /// Retains the complete vertical profile per computational cell.
    /// </summary>
    public sealed record VerticalProfileSet() : FieldProduct
    {
        /// <summary>
        /// Scalar (magnitude) profiles keyed by cell index.
        /// Null if this set contains vector-only data.
        /// </summary>
        public float[][] Values { get; init; }

        /// <summary>
        /// Vector component profiles keyed by cell index.
        /// Null if this set contains scalar-only data.
        /// </summary>
        public float[][][] VectorComponents { get; init; }

        /// <summary>
        /// Which coordinate axis the vector components represent.
        /// </summary>
        public FieldComponentAxis ComponentAxis { get; init; }

        /// <summary>
        /// Direction of the vertical axis in the profile arrays.
        /// </summary>
        public VerticalAxisOrientation Orientation { get; init; }

        /// <summary>
        /// Number of vertical layers per cell.
        /// </summary>
        public int LayerCount { get; init; }

        /// <summary>
        /// Per-cell first-active-layer index.
        /// </summary>
        public int[] FirstActiveLayer { get; init; }

        /// <summary>
        /// Returns true if scalar or vector profiles are present.
        /// </summary>
        public override bool HasValues => Values != null || VectorComponents != null;

        /// <summary>
        /// Simulation time this data was extracted for.
        /// </summary>
        public TimeRef Time { get; init; }

        /// <summary>
        /// Convenience accessor for scalar profile at a given cell.
        /// </summary>
        public float[] ProfileAt(int cell) =>
            Values?[cell];

        /// <summary>
        /// Returns the first-active layer for a given cell.
        /// </summary>
        public int FirstActiveLayerAt(int cell) =>
            FirstActiveLayer != null && cell < FirstActiveLayer.Length
                ? FirstActiveLayer[cell]
                : 1;
    }
}
