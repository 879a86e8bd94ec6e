/*
 * Groups points, polylines and regions with a name and id; every list starts empty and only
 * derived types reach them.
 */
using System.Collections.Generic;

namespace EVRALIX.Common.Geometry
{
    public class Mesh
    {
        public Mesh() { }
        protected List<Point3D> m_points = new();
        protected List<Polyline> m_lines = new();
        protected List<Region> m_regions = new();
        protected string m_name;
        protected int m_id;
    }
}
