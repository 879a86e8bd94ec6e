namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// A component-wise 2-D velocity field.
    /// </summary>
    public sealed record VectorField : FieldProduct
    {
        /// <summary>The East and North components, each 2-D.
        /// </summary>
        public float[][] Components
        {
            get;

            // East reads slot 0 and North slot 1, and a shorter array yields null for the missing
            // one. HasValues is still true for any non-null array, even an empty one.
            init;
        }

        /// <summary>The East component.
        /// </summary>
        /// <value>The East component.</value>
        public float[] East => Components == null || Components.Length == 0 ? null : Components[0];

        /// <summary>The North component.
        /// </summary>
        /// <value>The North component.</value>
        public float[] North => Components == null || Components.Length <= 1 ? null : Components[1];

        /// <inheritdoc />
        public override bool HasValues => Components != null;

        /// <summary>The ordinal time at which this field was sampled.
        /// </summary>
        public TimeRef Time
        {
            get;

            init;
        }
    }
}
