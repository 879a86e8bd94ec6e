using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using System;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Store data for a single transect section
    /// </summary>
    public class TransectSegment : IComparable
    {
        public int CellId = -1;
        public Point3D BeginPoint;
        public Point3D EndPoint;
        public Point3D MidPoint;
        public double BeginDist;
        public double EndDist;
        public double Dist { get { return .5 * (BeginDist + EndDist); } }
        public double Length;
        public double Nx;
        public double Ny;

        /// <summary>
        /// New instance
        /// </summary>
        public TransectSegment() { }

        /// <summary>
        /// New instance using coordinates
        /// </summary>
        /// <param name="id"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="dist1"></param>
        /// <param name="dist2"></param>
        public TransectSegment(int id, Point3D pt1, Point3D pt2, double dist1, double dist2)
        {
            CellId = id;
            SetPoints(pt1, pt2, dist1, dist2);
        }

        /// <summary>
        /// Set coordinate values
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="dist1"></param>
        /// <param name="dist2"></param>
        public void SetPoints(Point3D pt1, Point3D pt2, double dist1, double dist2)
        {
            BeginPoint = pt1;
            EndPoint = pt2;
            BeginDist = dist1;
            EndDist = dist2;
            // Length is the distance along the transect, not the span between the points, so the
            // normal is unit length only when the two agree. A zero length makes Nx and Ny
            // infinite or NaN.
            Length = Math.Abs(dist2 - dist1);

            // compute midpoint
            MidPoint = new Point3D((BeginPoint.X + EndPoint.X) * 0.5, (BeginPoint.Y + EndPoint.Y) * 0.5, (BeginPoint.Z + EndPoint.Z) * 0.5);
            // compute rotation constants
            double xx = EndPoint.X - BeginPoint.X;
            double yy = EndPoint.Y - BeginPoint.Y;
            // The normal is the segment direction rotated 90 degrees counterclockwise, e.g. an
            // eastward segment gives (0, 1).
            Nx = -yy / Length;
            Ny =  xx / Length;
        }

        /// <summary>
        /// Rotate velocity components
        /// </summary>
        /// <param name="Vx"></param>
        /// <param name="Vy"></param>
        /// <param name="Vn"></param>
        /// <param name="Vs"></param>
        public void Rotate(double Vx, double Vy, out double Vn, out double Vs)
        {
            // Vn is the normal component and Vs the along-segment component in the same rotated
            // frame.
            Vn = Nx * Vx + Ny * Vy;
            Vs = -Ny * Vx + Nx * Vy;
        }

        /// <summary>
        /// Compute flux given Vx, Vy, and Vz components
        /// </summary>
        /// <param name="Vx"></param>
        /// <param name="Vy"></param>
        /// <param name="Vz"></param>
        /// <param name="depth"></param>
        public double Flux(double Vx, double Vy, double Vz,double depth, FluxType type = FluxType.Total)
        {
            double Vn, Vs;
            Rotate(Vx, Vy,out Vn, out Vs);
            double flux = 0;
            double Vel = Vz;
            // Flux is the normal velocity times Length times depth. Vz and the flux type do not
            // change the result.
            double Area =  Length* depth;
            flux = Area * Vn;
            return flux;
        }

        /// <summary>
        /// Compare by distance
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Non-segments always sort before segments.
            if (obj is TransectSegment == false)
                return -1;

            return this.Dist.CompareTo((obj as TransectSegment).Dist);
        }

        /// <summary>
        /// Export line string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0}\t{1:F2}\t{2:F2}\t{3:F2}\t{4:F2}\t{5:F2}\t{6:F2}", CellId, BeginPoint.X, BeginPoint.Y, BeginDist, EndPoint.X, EndPoint.Y, EndDist);
        }
    }
}
