/*
 * Fits a two-dimensional affine map X = A·x + B·y + C, Y = D·x + E·y + F to pairs of input and
 * output points by least squares, and applies it forwards or backwards. Add and Update keep
 * running sums and the raw pairs. Finalize solves for the six coefficients and stores them in one
 * array that the properties and XCoord, YCoord and Transform read. Init clears the sums and pairs
 * but not the coefficients, so the order is Init, Add or Update, then Finalize before
 * transforming.
 */
using System;
using System.IO;

namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// Find affine transformation
    /// </summary>
    public class Affine
    {
        /// <summary>
        /// The raw pairs are kept in step with the sums so that Update can remove an old pair's
        /// share and the two-point case can use them.
        /// </summary>
        protected System.Collections.Generic.List<double> m_Xin = new System.Collections.Generic.List<double>();
        protected System.Collections.Generic.List<double> m_Yin = new System.Collections.Generic.List<double>();
        protected System.Collections.Generic.List<double> m_Xout = new System.Collections.Generic.List<double>();
        protected System.Collections.Generic.List<double> m_Yout = new System.Collections.Generic.List<double>();

        /// <summary>
        /// The array order is A, B, D, E, C, F: the linear terms of X, then of Y, then both
        /// offsets. It starts as the identity.
        /// </summary>
        protected double[] m_trans = { 1, 0, 0, 1, 0, 0 };

        /// <summary>
        /// The point count and the sums Finalize needs; m_sx1y2, for example, is the sum of x1·y2.
        /// </summary>
        protected int m_count = 0;
        protected double m_sx1 = 0.0;
        protected double m_sy1 = 0.0;
        protected double m_sx2 = 0.0;
        protected double m_sy2 = 0.0;

        protected double m_sx1x1 = 0.0;
        protected double m_sy1y1 = 0.0;
        protected double m_sx1y1 = 0.0;
        protected double m_sx1x2 = 0.0;
        protected double m_sx2y1 = 0.0;
        protected double m_sx1y2 = 0.0;
        protected double m_sy1y2 = 0.0;

        /// <summary>
        /// Returns the live array rather than a copy; the setter stores the caller's array, which
        /// needs at least six values. Finalize replaces the array, so a reference taken earlier
        /// stops following the map.
        /// </summary>
        public double[] Coefficients 
        {
            get
            {
                return m_trans;
            }
            set 
            {
                m_trans = value;
            }
        }

        /// <summary>
        /// C and F sit at indices 4 and 5, while D and E sit at 2 and 3.
        /// </summary>
        public double A
        {
            get
            {
                return m_trans[0];
            }
            set
            {
                m_trans[0] = value;
            }
        }

        public double B
        {
            get
            {
                return m_trans[1];
            }
            set
            {
                m_trans[1] = value;
            }
        }
        public double C
        {
            get
            {
                return m_trans[4];
            }
            set
            {
                m_trans[4] = value;
            }
        }

        public double D
        {
            get
            {
                return m_trans[2];
            }
            set
            {
                m_trans[2] = value;
            }
        }

        public double E
        {
            get
            {
                return m_trans[3];
            }
            set
            {
                m_trans[3] = value;
            }
        }
        public double F
        {
            get
            {
                return m_trans[5];
            }
            set
            {
                m_trans[5] = value;
            }
        }

        public int Count { get { return m_count; } }

        public double[,] Data
        {
            get
            {
                double[,] data = new double[m_count, 4];
                for (int i = 0; i < m_count; i++)
                {
                    data[i, 0] = m_Xin[i];
                    data[i, 1] = m_Yin[i];
                    data[i, 2] = m_Xout[i];
                    data[i, 3] = m_Yout[i];

                }
                return data;
            }
        }

        public Affine()
        {
            Init();
        }

        /// <summary>
        /// Initialize the transformation
        /// </summary>
        public void Init()
        {
            // The coefficients are untouched, so the old map stays in use until Finalize runs
            // again.
            m_count = 0;
            m_sx1 = 0.0;
            m_sy1 = 0.0;
            m_sx2 = 0.0;
            m_sy2 = 0.0;

            m_sx1x1 = 0.0;
            m_sy1y1 = 0.0;
            m_sx1y1 = 0.0;
            m_sx1x2 = 0.0;
            m_sx2y1 = 0.0;
            m_sx1y2 = 0.0;
            m_sy1y2 = 0.0;

            m_Xin.Clear();
            m_Yin.Clear();
            m_Xout.Clear();
            m_Yout.Clear();
        }

        /// <summary>
        /// Add a pair of X and Y coordinates to the input and put the conponding coordinates to the output
        /// </summary>
        /// <param name="x1">X coord of input</param>
        /// <param name="y1">Y coord of input</param>
        /// <param name="x2">X coord of output</param>
        /// <param name="y2">Y coord of output</param>
        public void Add(double x1, double y1, double x2, double y2)
        {
            // Adding the same pair twice counts it twice in every sum.
            m_count++;
            m_sx1 += x1;
            m_sy1 += y1;
            m_sx2 += x2;
            m_sy2 += y2;
            m_sx1x1 += x1 * x1;
            m_sy1y1 += y1 * y1;
            m_sx1y1 += x1 * y1;
            m_sx1x2 += x1 * x2;
            m_sx2y1 += x2 * y1;
            m_sx1y2 += x1 * y2;
            m_sy1y2 += y1 * y2;

            m_Xin.Add(x1);
            m_Yin.Add(y1);
            m_Xout.Add(x2);
            m_Yout.Add(y2);
        }

        public void Update(int idx, double x1, double y1, double x2, double y2)
        {
            // An index outside 0..Count−1 is ignored.
            if (idx >= 0 && idx < m_count)
            {
                double x01, y01, x02, y02;
                x01 = m_Xin[idx];
                y01 = m_Yin[idx];
                x02 = m_Xout[idx];
                y02 = m_Yout[idx];

                // Each sum gets the difference between the new and old contributions, so it
                // matches what Add calls on the new pairs would have built.
                m_sx1 += x1 - x01;
                m_sy1 += y1 - y01;
                m_sx2 += x2 - x02;
                m_sy2 += y2 - y02;
                m_sx1x1 += x1 * x1 - x01 * x01;
                m_sy1y1 += y1 * y1 - y01 * y01;
                m_sx1y1 += x1 * y1 - x01 * y01;
                m_sx1x2 += x1 * x2 - x01 * x02;
                m_sx2y1 += x2 * y1 - x02 * y01;
                m_sx1y2 += x1 * y2 - x01 * y02;
                m_sy1y2 += y1 * y2 - y01 * y02;

                m_Xin[idx] = x1;
                m_Yin[idx] = y1;
                m_Xout[idx] = x2;
                m_Yout[idx] = y2;
            }
        }

        /// <summary>
        /// Apply affine transformation in line to the coordinates
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Add(double x, double y)
        {
            // The output is the current map applied to the input, so the pair lies exactly on that
            // map.
            Add(x, y, XCoord(x, y), YCoord(x, y));
        }

        /// <summary>
        /// Finalize the calculation - conclude all equations
        /// </summary>
        public double[] Finalize()
        {
            // The identity is reset here, so an unsolvable case returns the identity, not the
            // previous map.
            m_trans = new double[] { 1, 0, 0, 1, 0, 0 };
            if (m_count > 2)
            {
                //the calculation algorithm is taken from http://www.hpmuseum.org/software/hpp/400curvefit.jpg

                double v1 = (double)m_count * m_sx1x1 - (m_sx1 * m_sx1);
                // Each value is n·Σ(products) − (product of the sums). v1, v1a and v2 form the
                // normal matrix, and v3, v5, v4 and v4a are the right-hand sides for X and Y.
                double v1a = (double)m_count * m_sy1y1 - (m_sy1 * m_sy1);
                double v2 = (double)m_count * m_sx1y1 - (m_sx1 * m_sy1);
                double v3 = (double)m_count * m_sx1x2 - (m_sx1 * m_sx2);
                double v5 = (double)m_count * m_sx2y1 - (m_sx2 * m_sy1);
                double v4 = (double)m_count * m_sx1y2 - (m_sx1 * m_sy2);
                double v4a = (double)m_count * m_sy1y2 - (m_sy1 * m_sy2);

                // The determinant is zero when all input points lie on one line, and then the
                // identity is kept.
                double v12 = (v1 * v1a) - (v2 * v2);

                if (m_count > 2 && Math.Abs(v12) > 0.000000001)
                {
                    v12 = 1 / v12;
                    // This is Cramer's rule. For (0,0)->(1,2), (1,0)->(3,2), (0,1)->(1,5) the
                    // values are v1 = v1a = 2, v2 = −1, v3 = 4, v5 = −2 and the determinant is 3.
                    // So A = (2·4 − (−1)(−2))/3 = 2, B = (2·(−2) − (−1)·4)/3 = 0 and C = (5 − 2·1
                    // − 0·1)/3 = 1.
                    m_trans[0] = v12 * ((v1a * v3) - (v2 * v5));
                    m_trans[1] = v12 * ((v1 * v5) - (v2 * v3));
                    // The offset makes the mean input map onto the mean output.
                    m_trans[4] = (m_sx2 - m_trans[0] * m_sx1 - m_trans[1] * m_sy1) / (double)m_count;

                    m_trans[2] = v12 * ((v1a * v4) - (v2 * v4a));
                    m_trans[3] = v12 * ((v1 * v4a) - (v2 * v4));
                    m_trans[5] = (m_sy2 - m_trans[2] * m_sx1 - m_trans[3] * m_sy1) / (double)m_count;
                }
            }
            else if (m_count == 2 && m_Xin[1] != m_Xin[0] && m_Yin[1] != m_Yin[0])
            {
                // With two pairs, only a scale and an offset per axis are fitted. For
                // (0,0)->(10,20) and (2,4)->(14,28) this gives A = 4/2 = 2, E = 8/4 = 2, C = 10
                // and F = 20. Two pairs that share an x or a y, or fewer than two pairs, keep the
                // identity.
                m_trans[0] = (m_Xout[1] - m_Xout[0]) / (m_Xin[1] - m_Xin[0]);
                m_trans[1] = 0.0;
                m_trans[2] = 0.0;
                m_trans[3] = (m_Yout[1] - m_Yout[0]) / (m_Yin[1] - m_Yin[0]);

                m_trans[4] = m_Xout[0] - m_Xin[0] * m_trans[0];
                m_trans[5] = m_Yout[0] - m_Yin[0] * m_trans[3];
            }

            return m_trans;
        }

        /// <summary>
        /// Apply transformation to one point (X coord)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public double XCoord(double x, double y)
        {
            return m_trans[0] * x + m_trans[1] * y + m_trans[4];
        }

        /// <summary>
        /// Apply transformation to one point (Y coord)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public double YCoord(double x, double y)
        {
            return m_trans[2] * x + m_trans[3] * y + m_trans[5];
        }

        public void Transform(double x, double y, out double X, out double Y)
        {
            X = m_trans[0] * x + m_trans[1] * y + m_trans[4];
            Y = m_trans[2] * x + m_trans[3] * y + m_trans[5];
        }
        public static void Forward(double[] trans, double xi, double yi, out double xo, out double yo)
        {
            xo = trans[0] * xi + trans[1] * yi + trans[4];
            yo = trans[2] * xi + trans[3] * yi + trans[5];
        }

        public static void Backward(double[] trans, double xi, double yi, out double xo, out double yo)
        {
            // Both outputs stay NaN when A·E − B·D is within 1e-15 of zero, because such a map has
            // no inverse.
            xo = double.NaN;
            yo = double.NaN;
            double A, B, C, D, E, F, DEN;

            A = trans[0];
            B = trans[1];
            C = trans[4];
            D = trans[2];
            E = trans[3];
            F = trans[5];

            DEN = A * E - B * D;

            if (Math.Abs(DEN) > 1e-15)
            {
                double DENi = 1.0 / DEN;
                // This computes x = (E·(X−C) − B·(Y−F))/DEN and y = (A·(Y−F) − D·(X−C))/DEN. With
                // A = E = 2, B = D = 0, C = 10 and F = 20, the point (14,28) returns to (2,4).
                xo = -(B * yi - E * xi - B * F + C * E) * DENi;
                yo = (A * yi - D * xi - A * F + C * D) * DENi;
            }
        }

        /// <summary>
        /// Load transformation parameters from a file
        /// </summary>
        /// <param name="FileName"></param>
        public void ReadFileWorld(string FileName)
        {
            // A missing file leaves the coefficients as they are.
            if (!File.Exists(FileName)) return;

            using (var reader = new StreamReader(new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                for (int i = 0; i < 6; i++)
                {
                    string text;
                    text = reader.ReadLine();
                    double.TryParse(text, out m_trans[i == 1 ? 2 : (i == 2 ? 1 : i)]);
                }
            }
        }

        public void SaveFileWorld(string FileName)
        {
            var sw = new StreamWriter(FileName);
            for (int i = 0; i < 6; i++)
            {
                // Writes one value per line in world-file order A, D, B, E, C, F, matching what
                // ReadFileWorld reads. The format uses the current culture.
                sw.WriteLine("{0}", m_trans[i == 1 ? 2 : (i == 2 ? 1 : i)]);
            }
            // Close flushes the buffered lines and releases the file.
            sw.Close();

        }
    }
}
