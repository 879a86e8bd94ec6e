namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// A component-wise 3-D velocity field, with the vertical geometry
    /// needed to interpret it.
    /// </summary>
    public sealed record VectorVolumeField : FieldProduct
    {
        /// <summary>The East and North components, each 3-D.
        /// </summary>
        public float[][][] Components
        {
            get;

            // HasValues needs Components, Depth and Bottom all non-null. Their lengths and the
            // number of components are not checked.
            init;
        }

        /// <summary>Each cell's depth.
        /// </summary>
        public float[] Depth
        {
            get;

            init;
        }

        /// <summary>Each cell's bottom elevation.
        /// </summary>
        public float[] Bottom
        {
            get;

            init;
        }
        /// <inheritdoc />
        public override bool HasValues => Components != null && Depth != null && Bottom != null;

        /// <summary>The ordinal time at which this field was sampled.
        /// </summary>
        public TimeRef Time
        {
            get;

            // Left unset, this defaults to index 0 with IsInitialCondition false.
            init;
        }
    }
}
