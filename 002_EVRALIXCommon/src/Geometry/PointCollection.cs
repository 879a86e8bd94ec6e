/*
 * Keeps an ordered list of points together with running aggregates. m_centroid holds the
 * coordinate sum rather than the mean, m_count holds the count used to average it, and m_bounds is
 * passed each new point through Bounds.Check. Add, insert, remove and change methods adjust these
 * alongside the list, so Centroid stays cheap. Edits made through the list from the Points getter,
 * through the enumerator or through a point's own setters bypass the aggregates. The class also
 * offers tolerance-based picking, insertion onto the nearest segment, reprojection and coordinate
 * output for GeoJSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using OpenTK.Graphics.OpenGL;

using EVRALIX.Common.OpenGL;
using System.Linq;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.CoordinateSystems;

namespace EVRALIX.Common.Geometry
{
    public class PointCollection : IEnumerable<Point3D>
    {
        protected List<Point3D> m_points = new List<Point3D>();
        /// <summary>
        /// Running sum of all coordinates, not the centroid itself; Centroid divides it by m_count.
        /// </summary>
        protected Point3D m_centroid = new Point3D(0, 0, 0);
        protected Bounds m_bounds = new Bounds();
        protected CoordinateSystem _coordSys;
        public CoordinateSystem CoordSys
        {
            get { return _coordSys; }
            set { _coordSys = value; }
        }

        protected int m_count;
        public int PointCount
        {
            get
            {
                // Reading this property resyncs m_count with the list length, which Centroid uses.
                m_count = m_points.Count;
                return m_count;
            }
        }
        public List<Point3D> Points
        {
            get { return m_points; }
            set
            {
                // Replacing the list rebuilds bounds, sum and count from scratch; a null list
                // leaves them empty.
                m_points = value;
                m_centroid = new Point3D(0, 0, 0);
                m_bounds = new Bounds();
                m_count = 0;
                if (value != null)
                {
                    m_bounds.Check(value);
                    foreach (Point3D pt in value)
                        m_centroid.Add(pt);
                    m_count = value.Count;
                }
            }
        }
        public Point3D[] ToArray()
        {
            return m_points.ToArray();
        }

        public Bounds Bounds
        {
            get { return m_bounds; }
        }

        public Point3D Centroid
        {
            get
            {
                // Averages the running sum. With points (0,0,0) and (2,4,6), the sum is (2,4,6)
                // and the result is (1,2,3). Returns null when the count is zero.
                if (m_count >= 1)
                    return new Point3D(m_centroid.X / m_count,
                                       m_centroid.Y / m_count,
                                       m_centroid.Z / m_count);
                return null;
            }
        }

        public Point3D this[int index]
        {
            get
            {
                // Out-of-range reads return null instead of throwing; VertexAt has no such guard.
                if (index < 0 || index >= m_points.Count)
                    return null;
                return m_points[index];
            }
            set
            {
                if (index >= 0 && index < m_points.Count)
                {
                    // Adjusts the running sum by the difference between the new and old
                    // coordinates, so no full recomputation is needed. Out-of-range writes are
                    // ignored.
                    m_centroid.X += (value.X - m_points[index].X);
                    m_centroid.Y += (value.Y - m_points[index].Y);
                    m_centroid.Z += (value.Z - m_points[index].Z);
                    m_points[index] = value;
                    m_bounds.Check(value);
                }
            }
        }

        public virtual Point3D VertexAt(int index)
        {
            return m_points[index];
        }

        public virtual void Clear()
        {
            m_points.Clear();
            m_centroid.X = 0;
            m_centroid.Y = 0;
            m_centroid.Z = 0;
            m_count = 0;
        }
        /// <summary>
        /// Only the order changes; the sum, count and bounds do not depend on order.
        /// </summary>
        public virtual void Reverse()
        {
            m_points.Reverse();
        }
        public virtual void Add(Point3D vertex)
        {
            m_points.Add(vertex);
            m_bounds.Check(vertex);
            m_centroid.Add(vertex);
            m_count++;
        }
        public virtual void Add(double x, double y, double z=0)
        {
            Add(new Point3D(x, y, z));
        }
        public virtual void AddPoints(List<Point3D> vertices)
        {
            if (vertices != null)
            {
                m_points.AddRange(vertices);
                m_bounds.Check(vertices);
                foreach (Point3D pt in vertices)
                    m_centroid.Add(pt);
                m_count += vertices.Count;
            }
        }
        public virtual void InsertPoint(int index, Point3D vertex)
        {
            m_points.Insert(index, vertex);
            m_bounds.Check(vertex);
            m_centroid.Add(vertex);
            m_count++;
        }
        public virtual int InsertPoint(Point3D vertex, double eps)
        {
            // Inserts the vertex after the first segment it lies near under NearSegment's scaled
            // test (distance times eps under 5) and returns its new index, or -1. With fewer than
            // two points there are no segments, so the result is -1.
            for (int i = 0; i < m_points.Count - 1; i++)
            {
                if (vertex.NearSegment(m_points[i],
                                        m_points[i + 1],
                                        eps))
                {
                    InsertPoint(i + 1, vertex);
                    return i + 1;
                }
            }
            return -1;
        }

        public virtual Point3D GetPointAt(Point3D pt, float tolerance)
        {
            // Returns the first point within tolerance by planar distance, so when points overlap,
            // list order decides.
            for (int currPoint = 0; currPoint < m_points.Count; currPoint++)
            {
                if (m_points[currPoint].IsCloseTo(pt, tolerance))
                {
                    return m_points[currPoint];
                }
            }
            return null;
        }
        public virtual int NearPoint(Point3D vertex, double eps)
        {
            // Returns the index of the start vertex of the first segment the vertex lies near, not
            // the index of a matching point.
            for (int i = 0; i < m_points.Count - 1; i++)
            {
                if (vertex.NearSegment(m_points[i],
                                        m_points[i + 1], eps))
                {
                    return i;
                }
            }
            return -1;
        }
        public virtual int Remove(Point3D pt)
        {
            // IndexOf uses Point3D.Equals, which matches within 0.000001 on each axis, so the
            // first point equal within that tolerance is removed.
            int index = m_points.IndexOf(pt);
            if(index >= 0)
            { 
                RemoveAt(index);
            }
            return index;
        }
        public virtual int RemovePoint(Point3D vertex, double eps)
        {
            // Removes the first point passing NearPoint's scaled test (distance times eps under
            // 10) and returns its former index, or -1.
            for (int i = 0; i < m_points.Count; i++)
            {
                if (m_points[i].NearPoint(vertex, eps))
                {
                    RemoveAt(i);
                    return i;
                }
            }
            return -1;
        }
        public virtual void RemoveAt(int index)
        {
            // Subtracts the point from the running sum before removing it; out-of-range indexes
            // are ignored.
            if (index >= 0 && index < m_points.Count)
            {
                m_centroid.X -= m_points[index].X;
                m_centroid.Y -= m_points[index].Y;
                m_centroid.Z -= m_points[index].Z;
                m_points.RemoveAt(index);
                m_count--;
            }
        }
        public virtual void ChangePoint(int index, float X, float Y)
        {
            // Changes the stored point object in place, so every holder of that reference sees the
            // move. Only X, Y and their sums change; Z keeps its value.
            if (index >= 0 && index < m_points.Count)
            {
                m_centroid.X += (X - m_points[index].X);
                m_centroid.Y += (Y - m_points[index].Y);
                m_points[index].X = X;
                m_points[index].Y = Y;
                m_bounds.Check(m_points[index]);
            }
        }
        public virtual void ChangePoint(int index, Point3D pt)
        {
            if (index >= 0 && index < m_points.Count)
            {
                m_centroid.X += (pt.X - m_points[index].X);
                m_centroid.Y += (pt.Y - m_points[index].Y);
                m_points[index].X = pt.X;
                m_points[index].Y = pt.Y;
                m_bounds.Check(m_points[index]);
            }
        }
        public virtual void ChangeCoordSys(ICoordinateTransformation trans)
        {
            // Transforms X and Y of every point and rebuilds the X and Y sums from the new values;
            // the Z sum is kept because Z is not transformed. The bounds are replaced by their
            // transformed copy, and CoordSys becomes the target system. A null transformation does
            // nothing.
            if (trans == null)
                return;
            double x, y;
            double sx = 0, sy = 0;

            foreach (Point3D p in m_points)
            {
                (x, y) = Cartography.Transform(trans, p.X, p.Y);
                p.X = x;
                p.Y = y;
                sx += x;
                sy += y;
            }
            m_centroid.X = sx;
            m_centroid.Y = sy;
            m_bounds = m_bounds.Transform(trans);
            _coordSys = trans.TargetCS;
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public IEnumerator<Point3D> GetEnumerator()
        {
            return m_points.GetEnumerator();
        }
        public virtual string ToJSON()
        {
            // Builds a bracketed array of [x,y,z] triples in invariant culture, or "[]" when
            // empty. Polygon.ToJSON nests these arrays directly.
            string coords = "";
            int nPts = m_points.Count;
            if (nPts > 0)
            {
                string[] XY = new string[nPts];
                for (int n = 0; n < nPts; n++)
                {
                    XY[n] = String.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0},{1},{2}]", m_points[n].X, m_points[n].Y, m_points[n].Z);
                }
                coords = String.Join(",", XY);
            }
            return "[" + coords + "]";
        }
    }
}
