/*
 * Fits a six-coefficient affine transform between two sets of planar points by least squares, then
 * applies it forward or backward. Add and Update keep running sums alongside the stored point
 * pairs, and Finalize solves the normal equations from those sums into m_trans, where X = t0·x +
 * t1·y + t4 and Y = t2·x + t3·y + t5. XCoord, YCoord and Transform read m_trans, so they reflect
 * the last Finalize or Coefficients assignment. Init clears the points and sums but leaves the
 * coefficients unchanged. The static Forward and Backward methods apply or invert any six-entry
 * array in the same layout.
 */
using System;
using System.Collections.Generic;

using EVRALIX.Common.Mapping;

namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// Object to hold 6-parameter affine transform between inertial and mercator coordinates.
    /// </summary>
    public class Affine
    {
        /// <summary>
        /// Running sums over all pairs of x1, y1, x2, y2 and the products Finalize needs. Add and
        /// Update keep them current, so fitting does not rescan the lists.
        /// </summary>
        protected int m_count;
        protected double m_sx1;
        protected double m_sy1;
        protected double m_sx2;
        protected double m_sy2;
        protected double m_sx1x1;
        protected double m_sy1y1;
        protected double m_sx1y1;
        protected double m_sx1x2;
        protected double m_sx2y1;
        protected double m_sx1y2;
        protected double m_sy1y2;

        /// <summary>
        /// Parallel lists that hold the raw pairs at matching indices. Update reads the old values
        /// from them to back out their contributions, and Data copies them.
        /// </summary>
        protected List<double> m_Xin = new List<double>();
        protected List<double> m_Yin = new List<double>();
        protected List<double> m_Xout = new List<double>();
        protected List<double> m_Yout = new List<double>();
        /// <summary>
        /// Starts as the identity, in order t0 to t5.
        /// </summary>
        protected double[] m_trans = new[] { 1.0, 0.0, 0.0, 1.0, 0.0, 0.0 };

        public Affine()
        {
            Init();
        }

        /// <summary>
        /// Affine transformation coefficients.
        /// </summary>
        public double[] Coefficients
        { get { return m_trans; } set { m_trans = value; } }

        /// <summary>
        /// Number of points used to calculate affine transforms.
        ///  </summary>
        public int Count
        { get { return m_count; } }

        /// <summary>
        /// Transform data points.
        /// </summary>
        public double[,] Data
        {
            get
            {
                // Rows follow insertion order, and the columns are x1, y1, x2, y2.
                double[,] d = new double[m_count, 4];
                for (int i = 0; i < m_count; i++)
                {
                    d[i, 0] = m_Xin[i];
                    d[i, 1] = m_Yin[i];
                    d[i, 2] = m_Xout[i];
                    d[i, 3] = m_Yout[i];
                }
                return d;
            }
        }

        public void Init()
        {
            m_count = 0; m_sx1 = 0.0; m_sy1 = 0.0; m_sx2 = 0.0; m_sy2 = 0.0;
            m_sx1x1 = 0.0; m_sy1y1 = 0.0; m_sx1y1 = 0.0; m_sx1x2 = 0.0; m_sx2y1 = 0.0;
            m_sx1y2 = 0.0; m_sy1y2 = 0.0;
            m_Xin.Clear(); m_Yin.Clear(); m_Xout.Clear(); m_Yout.Clear();
        }

        /// <summary>
        /// There is no duplicate check, so adding the same pair twice weights it double in the fit.
        /// </summary>
        public void Add(double x1, double y1, double x2, double y2)
        {
            m_count++;
            m_sx1 += x1; m_sy1 += y1; m_sx2 += x2; m_sy2 += y2;
            m_sx1x1 += x1 * x1; m_sy1y1 += y1 * y1; m_sx1y1 += x1 * y1; m_sx1x2 += x1 * x2;
            m_sx2y1 += x2 * y1; m_sx1y2 += x1 * y2; m_sy1y2 += y1 * y2;
            m_Xin.Add(x1); m_Yin.Add(y1); m_Xout.Add(x2); m_Yout.Add(y2);
        }

        public void Update(int idx, double x1, double y1, double x2, double y2)
        {
            // An out-of-range index is ignored without error.
            if (idx >= 0 && idx < m_count)
            {
                double oldx1 = m_Xin[idx];
                double oldy1 = m_Yin[idx];
                double oldx2 = m_Xout[idx];
                double oldy2 = m_Yout[idx];
                // Each sum gets the new contribution minus the old one, the same result as
                // removing the pair and adding it again.
                m_sx1 += x1 - oldx1; m_sy1 += y1 - oldy1; m_sx2 += x2 - oldx2; m_sy2 += y2 - oldy2;
                m_sx1x1 += x1 * x1 - oldx1 * oldx1;
                m_sy1y1 += y1 * y1 - oldy1 * oldy1;
                m_sx1y1 += x1 * y1 - oldx1 * oldy1;
                m_sx1x2 += x1 * x2 - oldx1 * oldx2;
                m_sx2y1 += x2 * y1 - oldx2 * oldy1;
                m_sx1y2 += x1 * y2 - oldx1 * oldy2;
                m_sy1y2 += y1 * y2 - oldy1 * oldy2;
                m_Xin[idx] = x1; m_Yin[idx] = y1; m_Xout[idx] = x2; m_Yout[idx] = y2;
            }
        }

        public double[] Finalize()
        {
            // A fresh identity, which is returned unchanged when there are fewer than two points
            // or the inputs are degenerate.
            m_trans = new[] { 1.0, 0.0, 0.0, 1.0, 0.0, 0.0 };
            if (m_count > 2)
            {
                // Centered sums: n·Σxx − (Σx)² equals n² times the variance, and each mixed term
                // likewise gives n² times a covariance.
                double oxx = (double)m_count * m_sx1x1 - m_sx1 * m_sx1;
                double oyy = (double)m_count * m_sy1y1 - m_sy1 * m_sy1;
                double oxy = (double)m_count * m_sx1y1 - m_sx1 * m_sy1;
                double oxu = (double)m_count * m_sx1x2 - m_sx1 * m_sx2;
                double oyu = (double)m_count * m_sx2y1 - m_sx2 * m_sy1;
                double oxv = (double)m_count * m_sx1y2 - m_sx1 * m_sy2;
                double oyv = (double)m_count * m_sy1y2 - m_sy1 * m_sy2;
                // d is the determinant of the centered input matrix. It is near zero when all
                // input points lie on one straight line, and then the identity is kept. The 1e-9
                // bound is absolute, so whether it is hit depends on coordinate scale.
                double d = oxx * oyy - oxy * oxy;
                if (m_count > 2 && Math.Abs(d) > 1e-9)
                {
                    d = 1.0 / d;
                    // Cramer's rule on [oxx oxy; oxy oyy]·[t0; t1] = [oxu; oyu]. t2 and t3 below
                    // use the v terms the same way.
                    m_trans[0] = d * (oyy * oxu - oxy * oyu);
                    m_trans[1] = d * (oxx * oyu - oxy * oxu);
                    // The offset makes the fit pass through the centroid: t4 = mean x2 − t0·mean
                    // x1 − t1·mean y1.
                    m_trans[4] = (m_sx2 - m_trans[0] * m_sx1 - m_trans[1] * m_sy1) / (double)m_count;
                    m_trans[2] = d * (oyy * oxv - oxy * oyv);
                    m_trans[3] = d * (oxx * oyv - oxy * oxv);
                    m_trans[5] = (m_sy2 - m_trans[2] * m_sx1 - m_trans[3] * m_sy1) / (double)m_count;
                }
            }
            else if (m_count == 2 && m_Xin[1] != m_Xin[0] && m_Yin[1] != m_Yin[0])
            {
                // Two points give per-axis scale and offset with no rotation or shear.
                // (0,0)->(10,20) and (1,2)->(12,24) give t0=2, t3=2, t4=10, t5=20. Equal input x
                // or y keeps the identity.
                m_trans[0] = (m_Xout[1] - m_Xout[0]) / (m_Xin[1] - m_Xin[0]);
                m_trans[1] = 0.0;
                m_trans[2] = 0.0;
                m_trans[3] = (m_Yout[1] - m_Yout[0]) / (m_Yin[1] - m_Yin[0]);
                m_trans[4] = m_Xout[0] - m_Xin[0] * m_trans[0];
                m_trans[5] = m_Yout[0] - m_Yin[0] * m_trans[3];

            }
            // The returned array is the stored m_trans itself, so changing it changes later
            // transforms.
            return m_trans;
        }

        public double XCoord(double x, double y)
        { return m_trans[0] * x + m_trans[1] * y + m_trans[4]; }

        public double YCoord(double x, double y)
        { return m_trans[2] * x + m_trans[3] * y + m_trans[5]; }

        public void Transform(double x, double y, out double X, out double Y)
        {
            X = m_trans[0] * x + m_trans[1] * y + m_trans[4];
            Y = m_trans[2] * x + m_trans[3] * y + m_trans[5];

        }

        /// <summary>
        /// Same formula as Transform, but on a caller-supplied array of at least six entries.
        /// </summary>
        static public void Forward(double[] trans, double xi, double yi, out double xo, out double yo)
        {
            xo = trans[0] * xi + trans[1] * yi + trans[4];
            yo = trans[2] * xi + trans[3] * yi + trans[5];
        }

        static public void Backward(double[] trans, double xi, double yi, out double xo, out double yo)
        {
            xo = double.NaN;
            yo = double.NaN;
            double a = trans[0], b = trans[1], c = trans[4];
            double d = trans[2], e = trans[3], f = trans[5];
            // Outputs stay NaN when |det| ≤ 1e-15. Otherwise x = (e(xi − c) − b(yi − f))/det and y
            // = (a(yi − f) − d(xi − c))/det. For example, with {2,0,0,2,10,20}, (14,24) maps back
            // to (2,2).
            double det = a * e - b * d;
            if (Math.Abs(det) > 1e-15)
            {
                double mult = 1.0 / det;
                xo = -(b * yi - e * xi - b * f + c * e) * mult;
                yo = (a * yi - d * xi - a * f + c * d) * mult;
            }
        }


        /// <summary>
        /// Writes t0, t2, t1, t3, t4, t5 one per line (world-file order A, D, B, E, C, F),
        /// formatted with the current culture.
        /// </summary>
        public void SaveFileWorld(String FileName)
        {
            // The file is created, or overwritten if it already exists.
            System.IO.StreamWriter World = new System.IO.StreamWriter(FileName);

            for (int c = 0; c < 6; c++)
                World.WriteLine("{0}", m_trans[c == 1 ? 2 : (c == 2 ? 1 : c)]);

            World.Close();
        }
        
    }
}
