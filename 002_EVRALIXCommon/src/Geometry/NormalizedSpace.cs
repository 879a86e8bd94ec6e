namespace EVRALIX.Common.Geometry
{
    using OpenTK.Mathematics;

    ///<summary>
    /// The parameters that map data-space coordinates onto a normalized
    /// display space in which the longer x/y side of the data spans 2.
    /// </summary>
    public sealed class NormalizedSpace
    {
        public Vector3d Scale { get; set; } = new Vector3d(1.0, 1.0, 1.0);

        public Vector3d Shift { get; set; } = new Vector3d(0.0, 0.0, 0.0);

        ///<summary>
        /// Recomputes the space from new data bounds and a centre. x/y are
        /// scaled so the longer side of the data fits onto span 2, and each
        /// axis is then multiplied by its exaggeration.
        /// </summary>
        public void Recompute(double minX, double minY, double maxX, double maxY,
                              double centerZ, Vector3 exaggeration)
        {
            double centerX = 0.5 * (minX + maxX);
            double centerY = 0.5 * (minY + maxY);

            // The floor of 1 stops a zero-width extent, such as a single point, from dividing by
            // zero in the fit.
            double dx = System.Math.Max(maxX - minX, 1.0);
            double dy = System.Math.Max(maxY - minY, 1.0);

            // Example: dx = 200 and dy = 50 give fit = 0.01, so x spans -1..1 and y spans
            // -0.25..0.25 before exaggeration.
            double fit = dy < dx ? 2.0 / dx : 2.0 / dy;

            Vector3d scale = new Vector3d(fit * exaggeration.X,
                                          fit * exaggeration.Y,
                                          fit * exaggeration.Z);

            this.Scale = scale;
            // The centre of the data maps onto the origin.
            this.Shift = new Vector3d(-scale.X * centerX, -scale.Y * centerY, -scale.Z * centerZ);
        }
    }
}
