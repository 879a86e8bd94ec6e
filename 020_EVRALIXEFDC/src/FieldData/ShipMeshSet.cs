using System.Collections.Generic;

namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Time-resolved mesh snapshots for the cells near the active ship track,
    /// with the track's anchor cell's grid offsets.
    /// </summary>
    public sealed record ShipMeshSet : FieldProduct
    {
        /// <summary>One mesh coverage slab per ship time step.
        /// </summary>
        public IReadOnlyList<float[, ,]> Snapshots
        {
            get;

            // HasValues only tests this for null, so an empty list still reports values.
            init;
        }

        /// <summary>The track's anchor cell's grid offsets.
        /// </summary>
        public int[] X0
        {
            // HasValues ignores X0 and Y0, so either can be null while the set reports values.
            get;

            init;
        }

        /// <summary>The track's anchor cell's grid offsets.
        /// </summary>
        public int[] Y0
        {
            get;

            init;
        }
        /// <inheritdoc />
        public override bool HasValues => Snapshots != null;
    }
}
