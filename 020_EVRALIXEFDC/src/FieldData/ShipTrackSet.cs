using System.Collections.Generic;

namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Every ship's position at a single time step, aligned with the mesh
    /// snapshot taken at the same step.
    /// </summary>
    public sealed record ShipTrackSet : FieldProduct
    {
        /// <summary>The per-ship track samples.
        /// </summary>
        public IReadOnlyList<ShipInfo> Ships
        {
            get;

            // HasValues needs at least one ship, so a null list and an empty list both read as no
            // values.
            init;
        }

        /// <summary>The MMSI of the ship whose track anchors the mesh
        /// coverage snapshots.
        /// </summary>
        public long ActiveMSSI
        {
            get;

            // Nothing here checks that this MMSI appears in Ships.
            init;
        }
        /// <inheritdoc />
        public override bool HasValues => Ships != null && Ships.Count > 0;
    }
}
