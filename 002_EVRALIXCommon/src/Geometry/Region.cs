/*
 * Holds a name, an id, points and polylines in protected lists that start empty.
 */
using System.Collections.Generic;

namespace EVRALIX.Common.Geometry
{
    public class Region
    {
        public Region() { }
        protected List<Point3D> m_points = new();
        protected List<Polyline> m_lines = new();
        protected string m_name;
        protected int m_id;
    }
}
