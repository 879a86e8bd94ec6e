namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Canonical scalar, cell-indexed 3D volume field.
    /// </summary>
    public sealed record VolumeField() : FieldProduct
    {
        /// <summary>
        /// Values[cell][layer] — scalar values profiled over cells and layers.
        /// </summary>
        public float[][] Values { get; init; }

        /// <summary>
        /// Depth values.
        /// </summary>
        public float[] Depth { get; init; }

        /// <summary>
        /// Bottom values.
        /// </summary>
        public float[] Bottom { get; init; }

        /// <summary>
        /// Returns true if scalar values are present.
        /// </summary>
        public override bool HasValues => Values != null;

        /// <summary>
        /// Simulation time this data was extracted for.
        /// </summary>
        public TimeRef Time { get; init; }
    }
}
