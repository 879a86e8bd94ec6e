/*
 * Pairs a float level with the list of 3D points that outline that region; the list is stored by
 * reference.
 */
using EVRALIX.Common.Geometry;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    public class ContourRegion
    {
        public float Value;
        public List<Point3D> Points;
        public ContourRegion(float z, List<Point3D> pts)
        {
            Value = z;
            Points = pts;
        }
    }
}
