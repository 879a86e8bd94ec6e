/*
 * Keeps an ordered list of points plus a parallel list of running distances, where entry i is the
 * distance along the line from the first point to point i. Add extends both lists by one step,
 * while UpdateLength rebuilds the distances from the points; distances use only X and Y.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX.Common.Geometry
{
    public class Polyline
    {
        protected List<Point3D> m_points = new();
        /// <summary>
        /// Running totals, one per point, with the first entry 0.
        /// </summary>
        protected List<double> m_lengths = new();
        protected string m_name;
        protected int m_id;
        
        public string Name { get => m_name; set => m_name = value; }
        public double Length
        {
            get
            {
                if (m_lengths.Count >= 1)
                {
                    return m_lengths[m_lengths.Count - 1];
                }
                return 0;
            }
        }
        
        public Point3D First
        {
            get
            {
                if (m_points.Count >= 1)
                {
                    return m_points[0];
                }
                return null;
            }
        }

        public Point3D Last
        {
            get
            {
                if (m_points.Count >= 1)
                {
                    return m_points[m_points.Count - 1];
                }
                return null;
            }
        }
        
        public void Add(Point3D pt)
        {
            // Starts from the current total; for example, adding (3,4) after (0,0) gives 0 + 5 =
            // 5.
            double step = Length;
            if (m_points.Count > 0)
            {
                var m_last = Last;
                var dx = pt.X - m_last.X;
                var dy = pt.Y - m_last.Y;
                step += Math.Sqrt((dx * dx) + (dy * dy));
            }
            m_points.Add(pt);
            m_lengths.Add(step);
        }

        public void UpdateLength()
        {
            // With zero or one point the existing distances are left unchanged.
            if (m_points.Count > 1)
            {
                var m_f = m_points[0];
                double prev = 0;
                m_lengths.Clear();
                m_lengths.Add(prev);
                for (int i = 1; i < m_points.Count; i++)
                {
                    var dx = m_points[i].X - m_f.X;
                    var dy = m_points[i].Y - m_f.Y;
                    prev += Math.Sqrt((dx * dx) + (dy * dy));
                    m_lengths.Add(prev);
                    // Moves the reference to the current point so each step measures one segment.
                    m_f = m_points[i];
                }
            }
        }
    }
}
