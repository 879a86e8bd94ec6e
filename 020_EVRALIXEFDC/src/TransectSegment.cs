/*
 * Represents one piece of a transect between two points, with distances along the transect at each
 * end. Its normal vector splits velocities into normal and along-segment parts and gives the flow
 * through the segment, and segments sort by mid distance.
 */
using System;
using EVRALIX.Common.Geometry;

namespace EVRALIX.EFDC
{
    public class TransectSegment : IComparable
    {

        public Point3D BeginPoint;

        public Point3D EndPoint;

        public Point3D MidPoint;

        public double BeginDist;

        public double EndDist;

        /// <summary>
        /// Distance of the segment's middle along the transect, used for sorting.
        /// </summary>
        public double Dist => 0.5 * (BeginDist + EndDist);

        public double Length;

        public double Nx;

        public double Ny;

        public int CellId = -1;

        public TransectSegment()
        {

        }

        public TransectSegment(int id, Point3D pt1, Point3D pt2, double dist1, double dist2)
        {
            this.CellId = id;

            this.SetPoints(pt1, pt2, dist1, dist2);

        }

        public void SetPoints(Point3D pt1, Point3D pt2, double dist1, double dist2)
        {
            this.BeginPoint = pt1;
            this.EndPoint = pt2;
            this.BeginDist = dist1;
            this.EndDist = dist2;
            this.Length = Math.Abs(dist2 - dist1);
            this.MidPoint = new Point3D(0.5 * (this.BeginPoint.X + this.EndPoint.X),
                                        0.5 * (this.BeginPoint.Y + this.EndPoint.Y),
                                        0.5 * (this.BeginPoint.Z + this.EndPoint.Z));
            var dx = this.EndPoint.X - this.BeginPoint.X;
            var dy = this.EndPoint.Y - this.BeginPoint.Y;

            // Length comes from the distance difference, not from the coordinates, and the normal
            // is (-dy, dx)/Length; e.g. (0,0) to (3,4) with distances 0 and 5 gives Nx -0.8, Ny
            // 0.6. A zero Length gives non-finite normals.
            this.Nx = -dy / Length;
            this.Ny =  dx / Length;
        }

        public void Rotate(double Vx, double Vy, out double Vn, out double Vs)
        {
            // With the normal above, velocity (3, 4) gives Vn 0 and Vs -5.
            Vn = Nx * Vx + Ny * Vy;
            Vs = -Ny * Vx + Nx * Vy;
        }

        public double Flux(double Vx, double Vy, double Vz, double depth, FluxType type = FluxType.Total)
        {
            Rotate(Vx, Vy, out double Vn, out double Vs);

            // The result is Length × depth × Vn, the normal-direction flow through the segment's
            // vertical face.
            var area = this.Length * depth;

            return area * Vn;
        }

        public int CompareTo(object obj)
        {
            // Orders by Dist; this segment sorts before anything that is not a segment.
            if (obj is TransectSegment)
            {
                return this.Dist.CompareTo((obj as TransectSegment).Dist);

            }
            return -1;
        }

        public override string ToString()
        {
            return string.Format("{0}\t{1:F2}\t{2:F2}\t{3:F2}\t{4:F2}\t{5:F2}\t{6:F2}",
                CellId, BeginPoint.X, BeginPoint.Y, BeginDist, EndPoint.X, EndPoint.Y, EndDist);
        }
    }
}
