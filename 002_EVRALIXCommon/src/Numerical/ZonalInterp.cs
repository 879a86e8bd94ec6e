/*
 * Buckets scattered points into a grid of rectangular zones and answers IDW queries from only the
 * 3×3 block of zones around each query point. Points are added one at a time with AddPoint, which
 * also tracks their bounding box for CheckInside. Interpolate then splits the plane into angular
 * sectors and keeps the nearest valid points per sector within MaxDist.
 */
using EVRALIX.Common.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

// For each zone you need 9 surrounding zones.

namespace EVRALIX.Common.Numerical
{
    public class ZonalInterp
    {
        protected int m_NX, m_NY, m_NZ;
        protected double m_X1, m_Y1, m_X2, m_Y2, m_DX, m_DY;
        protected double m_minX, m_minY, m_maxX, m_maxY;
        protected List<Point3D>[] m_points;
        protected int m_pointCount;
        protected bool m_useZones;
        protected double m_maxDist;
        public double MaxDist
        {
            get { return m_maxDist; }
            set { m_maxDist = value; }
        }
        public double Power
        {
            get { return m_power; }
            set { m_power = value; }
        }
        public int Neighbors
        {
            get { return m_neighbors; }
            set { m_neighbors = value; }
        }
        public int Sectors
        {
            get { return m_sectors; }
            set { m_sectors = value; }
        }
        public int PointCount
        {
            get { return m_pointCount; }
        }

        // IDW constants. Can be reset by whatever program is calling it.
        protected double m_power = 3.0;
        protected int m_neighbors = 3;
        protected int m_sectors = 4;

        /// <summary>
        /// The grid has one extra zone on each side of [x1, x2] and [y1, y2]. With zones disabled,
        /// or a non-positive step or span, that axis is a single zone covering all values. MaxDist
        /// defaults to the larger step.
        /// </summary>
        public ZonalInterp(double x1, double y1, double x2, double y2, double dX, double dY, bool useZones)
        {
            m_X1 = x1; m_Y1 = y1; m_X2 = x2; m_Y2 = y2;
            m_useZones = useZones;
            m_maxDist = dX > dY ? dX : dY;
            int i;

            List<double> xTmp = new List<double>();
            List<double> yTmp = new List<double>();
            if (useZones && dX > 0 && x2 > x1)
            {
                // The step is stretched so a whole number of cells fits the span. For x1 = 0, x2 =
                // 10 and dX = 3: 3 cells of 3.333, and boundaries -3.33, 0, 3.33, 6.67, 10 and
                // 13.33 give 5 columns.
                i = (int)((x2 - x1) / dX);
                m_DX = (x2 - x1) / i;
                xTmp.Add(x1 - m_DX);
                for (int n = 0; n <= i; n++)
                    xTmp.Add(x1 + n * m_DX);
                xTmp.Add(x2 + m_DX);
            }
            else
            {
                m_DX = 0;
                xTmp.Add(Double.MinValue);
                xTmp.Add(Double.MaxValue);
            }

            if (useZones && dY > 0 && y2 > y1)
            {
                i = (int)((y2 - y1) / dY);
                m_DY = (y2 - y1) / i;
                yTmp.Add(y1 - m_DY);
                for (int n = 0; n <= i; n++)
                    yTmp.Add(y1 + n * m_DY);
                yTmp.Add(y2 + m_DY);
            }
            else
            {
                m_DY = 0;
                yTmp.Add(Double.MinValue);
                yTmp.Add(Double.MaxValue);
            }

            m_NX = xTmp.Count - 1;
            m_NY = yTmp.Count - 1;
            m_NZ = m_NX * m_NY;
            Console.WriteLine("{0} = {1} x {2}", m_NZ, m_NX, m_NY);

            m_points = new List<Point3D>[m_NZ];
            for (i = 0; i < m_NZ; i++)
                m_points[i] = new List<Point3D>();
            m_minX = Double.MaxValue;
            m_minY = Double.MaxValue;
            m_maxX = Double.MinValue;
            m_maxY = Double.MinValue;
        }

        public bool CheckInside(double x, double y)
        {
            return ((x >= m_minX && x <= m_maxX) && (y >= m_minY) && (y <= m_maxY));
        }

        public int GetZone(double x, double y)
        {
            // The +1 skips the margin column that lies before x1.
            int ix = (m_useZones && m_DX > 0) ? (int)((x - m_X1) / m_DX) + 1 : 0;
            int iy = (m_useZones && m_DY > 0) ? (int)((y - m_Y1) / m_DY) + 1 : 0;
            
            if (ix < 0 || ix >= m_NX || iy < 0 || iy >= m_NY)
                return -1;
            // Zones are numbered column by column: index = ix × NY + iy. Positions outside the
            // grid give -1, and AddPoint drops such points silently.
            return ix * m_NY + iy;
        }

        public void AddPoint(Point3D pt)
        {
            int iZone = GetZone(pt.X, pt.Y);
            if (iZone >= 0 && iZone < m_NZ)
            {
                m_points[iZone].Add(pt);
                m_pointCount++;

                if (m_minX > pt.X) m_minX = pt.X;
                if (m_minY > pt.Y) m_minY = pt.Y;
                if (m_maxX < pt.X) m_maxX = pt.X;
                if (m_maxY < pt.Y) m_maxY = pt.Y;
            }
        }

        /// <summary>
        /// Returns defaultvalue when the point's column or row is off the grid, or when no valid
        /// point is found. Valid means Z is not NaN, is above -999 and below 1e15, and the point is
        /// closer than MaxDist.
        /// </summary>
        public double Interpolate(double Xp, double Yp, double defaultvalue)
        {
            // Make sure the point is inside the zone
            int xZone = 0;
            int yZone = 0;
            if (m_useZones)
            {
                // No +1 here, so xZone and yZone are the column and row just before the point's
                // own. The loops below therefore cover the 3×3 block centred on it.
                xZone = m_DX > 0 ? (int)((Xp - m_X1) / m_DX) : 0;
                yZone = m_DY > 0 ? (int)((Yp - m_Y1) / m_DY) : 0;

                if (xZone < 0 || xZone >= m_NX || yZone < 0 || yZone >= m_NY)
                    return defaultvalue;
            }

            // This also writes the clamped value back to the Neighbors property.
            if (m_neighbors < 2) m_neighbors = 2;


            double dist, xTmp, yTmp;
            int i, j, n;
            double small = 0.00000001;
            double noData = -999.0;

            double w, sumWeights = 0;
            double sum;

            // Determine sector angle
            double theta_incr = Math.PI / (0.5 * m_sectors);

            // Make data points to hold sectors and neighbors for each
            Point3D[][] dataPoints = new Point3D[m_sectors][];
            double[][] radii = new double[m_sectors][];
            double[][] zValue = new double[m_sectors][];
            for (i = 0; i < m_sectors; i++)
            {
                dataPoints[i] = new Point3D[m_neighbors];
                radii[i] = new double[m_neighbors];
                zValue[i] = new double[m_neighbors];

                for (j = 0; j < m_neighbors; j++)
                {
                    dataPoints[i][j] = null;
                    radii[i][j] = 1.0 / small;
                }
            }

            int n3;
            // With zones disabled, NX and NY are 1, so this scans the single bucket holding every
            // point.
            for (int ix = xZone; ix < xZone + 3 && ix < m_NX; ix++)
            {
                for (int iy = yZone; iy < yZone + 3 && iy < m_NY; iy++)
                {
                    List<Point3D> points = m_points[(ix * m_NY) + iy];

                    // Get the points and add to the same sector amd neighbor as the original
                    foreach (Point3D pt in points)
                    {
                        if (Double.IsNaN(pt.Z) || pt.Z <= noData || pt.Z >= 1.0e15)
                            continue;

                        xTmp = pt.X - Xp;
                        yTmp = pt.Y - Yp;
                        dist = Math.Sqrt((xTmp * xTmp) + (yTmp * yTmp));

                        if (dist >= m_maxDist)
                            continue;

                        double theta = Math.Atan2(yTmp, xTmp);
                        // Sector numbering matches Interpolate_XYZ_Field: angles from Atan2 are
                        // floored to sector widths of 2π / Sectors, and negative angles are
                        // wrapped.
                        int iSect = (int)Math.Floor(theta / theta_incr);
                        if (theta < 0)
                            iSect += m_sectors;

                        for (n = 0; n < m_neighbors; n++)
                        {
                            // Each sector keeps its own list of nearest distances sorted
                            // ascending; the farthest entry falls off when a closer point is
                            // inserted.
                            if (dist < radii[iSect][n])
                            {
                                // shift all trailing radii up one (overwrite previous)
                                for (n3 = m_neighbors - 1; n3 > n; n3--)
                                {
                                    dataPoints[iSect][n3] = dataPoints[iSect][n3 - 1];
                                    radii[iSect][n3] = radii[iSect][n3 - 1];
                                    zValue[iSect][n3] = zValue[iSect][n3 - 1];
                                }
                                dataPoints[iSect][n] = pt;
                                radii[iSect][n] = dist;
                                zValue[iSect][n] = pt.Z;
                                break;
                            }
                        }
                    }
                }
            }

            sum = 0.0;
            sumWeights = 0;
            int cnt = 0;

            // Weights are 1 / d^Power, with distance floored at 1e-8, summed over every filled
            // slot of every sector.
            for (i = 0; i < m_sectors; i++)
            {
                for (j = 0; j < m_neighbors; j++)
                {
                    if (dataPoints[i][j] != null)
                    {
                        dist = radii[i][j];
                        if (dist < small) dist = small;
                        dist = Math.Pow(dist, m_power);    // Power of the radii.
                        if (dist <= 0) dist = small;
                        w = 1.0 / dist;

                        sumWeights += w;    // Sum of weights
                        sum += zValue[i][j] * w;   // Sum of actual data.
                        cnt++;
                    }
                }
            }

            if (cnt <= 0)    // This prevents us from dividing by zero.
                return defaultvalue;
            else
                return sum / sumWeights;
        }
    }
}
