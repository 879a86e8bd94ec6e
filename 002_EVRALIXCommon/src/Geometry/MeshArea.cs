/*
 * Turns a set of spline edges into one ordered ring of boundary points and a centroid, and answers
 * containment and drawing for that region. Add records an edge and clears the ready flag.
 * GetPoints chains the edges end to end into m_points, computes m_centroid and sets the flag
 * again. The Points getter and Draw call GetPoints lazily when that state is stale, so callers can
 * add edges and read points without an explicit rebuild.
 */
using System.Collections.Generic;
using EVRALIX.Common.OpenGL;
using ProjNet.CoordinateSystems.Transformations;
using OpenTK.Graphics.OpenGL;
using System.Drawing;
using System.Linq;

namespace EVRALIX.Common.Geometry
{
    public class MeshArea
    {
        /// <summary>
        /// Ordered boundary chain; a point shared by two joined splines appears only once between
        /// them.
        /// </summary>
        protected List<Point3D> m_points;
        protected Point3D m_centroid;
        protected bool m_customCentroid;
        /// <summary>
        /// Set by GetPoints only when the chain has more than two points; Add clears it.
        /// </summary>
        protected bool m_ready;

        public List<Spline> Edges = new List<Spline>();
        public int ID { get; set; }
        protected string m_name = "";

        public MeshArea()
        {
        }

        public List<Point3D> Points
        {
            get
            {
                if (m_points == null || m_points.Count < Edges.Count
                    || !m_ready || m_centroid == null)
                {
                    GetPoints();
                }
                return m_points;
            }
        }

        public void Add(Spline line)
        {
            // List.Contains keeps the same spline from being added, and later chained, twice.
            if (!Edges.Contains(line))
            {
                Edges.Add(line);
                m_ready = false;
            }
        }

        public void GetPoints()
        {
            int n1, n2;
            List<Spline> tmp = new List<Spline>();
            tmp.AddRange(Edges);
            m_points = m_points ?? new List<Point3D>();
            m_points.Clear();
            // Each pass tries every remaining spline against both ends of the chain. A spline that
            // touches neither end waits for a later pass, and the loop stops when a pass attaches
            // nothing, so disconnected splines are left out of the ring.
            while (tmp.Count > 0)
            {
                int remaining = tmp.Count;
                for (int i = 0; i < tmp.Count; i++)
                {
                    Spline s1 = tmp[i];
                    n2 = s1.Controls.Count;

                    n1 = m_points.Count;
                    if (n1 == 0)
                    {
                        // The first spline seeds the chain with all its control points in their
                        // own order.
                        m_points.AddRange(s1.Controls);
                        tmp.Remove(s1);
                    }
                    else if (s1.Begin.Equals(m_points[0]))
                    {
                        // Begin meets the head: controls 1..n-1 are each inserted at index 0, so
                        // they land reversed in front and the shared point is not repeated. For
                        // example, head (0,0) and spline (0,0),(0,1),(0,2) give
                        // (0,2),(0,1),(0,0),...
                        for (int j = 1; j < n2; j++)
                        {
                            m_points.Insert(0, s1.Controls[j]);
                        }
                        tmp.Remove(s1);
                    }
                    else if (s1.Begin.Equals(m_points[n1 - 1]))
                    {
                        m_points.AddRange(s1.Controls.Skip(1).ToArray());
                        tmp.Remove(s1);
                    }
                    else if (s1.End.Equals(m_points[0]))
                    {
                        // End meets the head: inserting from n-2 down to 0 at index 0 leaves the
                        // controls in their own order ahead of the chain, without the shared last
                        // point.
                        for (int j = n2 - 2; j >= 0; j--)
                        {
                            m_points.Insert(0, s1.Controls[j]);
                        }
                        tmp.Remove(s1);
                    }
                    else if (s1.End.Equals(m_points[n1 - 1]))
                    {
                        // End meets the tail: the controls are appended in reverse, without the
                        // shared last point.
                        for (int j = n2 - 2; j >= 0; j--)
                        {
                            m_points.Add(s1.Controls[j]);
                        }
                        tmp.Remove(s1);
                    }

                    // A head equal to the tail means the ring has closed, so the rest of this pass
                    // is skipped.
                    if (m_points[0].Equals(m_points[m_points.Count - 1]))
                    {
                        break;
                    }
                }

                if (tmp.Count == remaining)
                {
                    break;
                }
            }

            // The centroid is the mean X and Y of the chain (a closing duplicate counts twice)
            // with Z 0. For example, (0,0),(2,0),(2,2),(0,2) gives (1,1).
            double xsum = 0.0, ysum = 0.0, n = 0.0;
            foreach (Point3D p in m_points)
            {
                xsum += p.X; ysum += p.Y; n++;
            }
            if (n > 0.0)
            {
                m_centroid = new Point3D(xsum / n, ysum / n, 0.0);
            }

            m_ready = n > 2;
        }

        public bool Contains(Point3D point, bool winding = false)
        {
            List<Point3D> pts = Points;
            return PointInPolygon.CrossingsTest(point, pts, winding);
        }

        public void Draw()
        {
            if (m_centroid == null || !m_ready)
            {
                GetPoints();
            }
            if (m_centroid == null) return;
            // No GL.Begin is issued here, so the caller must have a primitive open for this
            // centroid vertex to be drawn.
            GL.Vertex2(m_centroid.X, m_centroid.Y);
        }

        /// <summary>
        /// Draw area with specified contour color and width
        /// </summary>
        public void DrawOutline(Viewer viewer, ICoordinateTransformation trans, Color lineColor, 
            float lineThickness, float markerSize = 6f)
        {
            foreach (Spline spline in Edges)
            {
                spline.Draw(viewer, trans, lineColor, lineThickness, markerSize);
            }
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(m_name))
            {
                // The ID is zero-padded to three digits, so ID 7 gives "Area007".
                return string.Format("Area{0:D3}", ID);
            }
            return m_name;
        }
    }
}
