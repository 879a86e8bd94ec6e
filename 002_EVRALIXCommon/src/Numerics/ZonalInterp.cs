/*
 * Speeds up inverse-distance interpolation by sorting samples into a grid of rectangular zones, so
 * an estimate visits only the zones around the query point. The constructor lays out the grid.
 * AddPoint files each sample into its zone and grows the bounding box that CheckInside tests.
 * Interpolate searches the 3 × 3 block of zones around (Xp, Yp), keeps the nearest Neighbors
 * samples in each of Sectors angular sectors, and weights them by 1/distance^Power. Samples must
 * be added before Interpolate, and Power, Neighbors and Sectors are read fresh on each call.
 */
using EVRALIX.Common.Geometry;
using System;
using System.Collections.Generic;

namespace EVRALIX.Common.Numerics
{
    public class ZonalInterp
    {
        protected int m_NX;
        protected int m_NY;
        protected int m_NZ;
        protected double m_X1;
        protected double m_Y1;
        protected double m_X2;
        protected double m_Y2;
        protected double m_DX;
        protected double m_DY;
        protected double m_minX;
        protected double m_minY;
        protected double m_maxX;
        protected double m_maxY;
        /// <summary>
        /// One sample list per zone, indexed nx * m_NY + ny.
        /// </summary>
        protected List<Point3D>[] m_points;
        protected int m_pointCount;
        protected bool m_useZones;
        /// <summary>
        /// Search cutoff: samples at or beyond the larger of dX and dY from the query point are
        /// ignored, even when zoning is off.
        /// </summary>
        protected double m_maxDist;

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

        protected double m_power = 3;
        protected int m_neighbors = 3;
        protected int m_sectors = 4;
        /// <summary>
        /// With zones on, the cell size shrinks so a whole number of cells spans the range, plus
        /// one padding cell on each side. For x1 = 0, x2 = 10, dX = 3: nZone = 3, m_DX ≈ 3.333,
        /// boundaries run from -3.333 to 13.333, and m_NX = 5. With zones off, or a non-positive
        /// step or range, that axis is one unbounded cell.
        /// </summary>
        public ZonalInterp(double x1, double y1, double x2, double y2, double dX, double dY, bool useZones)
        {
            m_X1 = x1;
            m_Y1 = y1;
            m_X2 = x2;
            m_Y2 = y2;
            m_useZones = useZones;
            m_maxDist = dX > dY ? dX : dY;

            // Build zone info
            int nZone;
            List<double> zoneX = new List<double>();
            List<double> zoneY = new List<double>();

            // X-Zones
            if (useZones && dX > 0 && x2 > x1)
            {
                nZone = (int)((x2 - x1) / dX);
                m_DX = (x2 - x1) / nZone;

                zoneX.Add(x1 - m_DX);
                for (int i = 0; i <= nZone; i++)
                    zoneX.Add(x1 + i * m_DX);
                zoneX.Add(x2 + m_DX);
            }
            else
            {
                m_DX = 0;
                zoneX.Add(double.MinValue);
                zoneX.Add(double.MaxValue);
            }
            // Y-Zones
            if (useZones && dY > 0 && y2 > y1)
            {
                nZone = (int)((y2 - y1) / dY);
                m_DY = (y2 - y1) / nZone;

                zoneY.Add(y1 - m_DY);
                for (int i = 0; i <= nZone; i++)
                    zoneY.Add(y1 + i * m_DY);
                zoneY.Add(y2 + m_DY);
            }
            else
            {
                m_DY = 0;
                zoneY.Add(double.MinValue);
                zoneY.Add(double.MaxValue);
            }

            // Calculate array size
            m_NX = zoneX.Count - 1;
            m_NY = zoneY.Count - 1;
            m_NZ = m_NX * m_NY;

            // Writes the zone count and grid dimensions to standard output on every construction.
            Console.WriteLine("{0} = {1} x {2}", m_NZ, m_NX, m_NY);

            // Allocate the arrays
            m_points = new List<Point3D>[m_NZ];
            for (int n = 0; n < m_NZ; n++)
                m_points[n] = new List<Point3D>();

            // Inverted bounds, so CheckInside returns false until a point is added and the first
            // AddPoint sets all four.
            m_minX = double.MaxValue;
            m_minY = double.MaxValue;
            m_maxX = double.MinValue;
            m_maxY = double.MinValue;
        }

        public bool CheckInside(double x, double y)
        {
            return (x >= m_minX && x <= m_maxX && y >= m_minY && y <= m_maxY);
        }
        public int GetZone(double x, double y)
        {
            // The +1 skips the padding cell below x1. With x1 = 0 and m_DX ≈ 3.333, x = 5 goes to
            // cell 2, which spans 3.333 to 6.667. With zones off, both indices are 0 and every
            // point lands in the single zone.
            int nx = m_useZones && m_DX > 0 ? (int)((x - m_X1) / m_DX) + 1 : 0;
            int ny = m_useZones && m_DY > 0 ? (int)((y - m_Y1) / m_DY) + 1 : 0;

            if (nx < 0 || nx >= m_NX || ny < 0 || ny >= m_NY) return -1;

            return (nx * m_NY + ny);
        }
        public void AddPoint(Point3D pt)
        {
            // Find the zone and add the points
            int zoneID = GetZone(pt.X, pt.Y);
            // Points outside the grid are dropped without being counted or widening the bounds.
            if (zoneID >= 0 && zoneID < m_NZ)
            {
                m_points[zoneID].Add(pt);
                m_pointCount++;
                // Expected data range
                if (m_minX > pt.X) m_minX = pt.X;
                if (m_minY > pt.Y) m_minY = pt.Y;
                if (m_maxX < pt.X) m_maxX = pt.X;
                if (m_maxY < pt.Y) m_maxY = pt.Y;
            }
        }
        /// <summary>
        /// Returns defaultvalue when the query lies outside the grid or no valid sample lies within
        /// m_maxDist.
        /// </summary>
        public double Interpolate(double Xp, double Yp, double defaultvalue)
        {
            // Find the zone number
            int nx = 0, ny = 0;
            if (m_useZones)
            {
                // Find the zone number
                nx = m_DX > 0 ? (int)((Xp - m_X1) / m_DX) : 0;
                ny = m_DY > 0 ? (int)((Yp - m_Y1) / m_DY) : 0;
                if (nx < 0 || nx >= m_NX || ny < 0 || ny >= m_NY) return defaultvalue;
            }

            // The clamp is written back to the field, so Neighbors reads 2 afterwards.
            if (m_neighbors < 2) m_neighbors = 2;

            double dcur, dy, dx;
            double distMin = 0.00000001;

            // Allocate the arrays
            Point3D[][] nb_pt = new Point3D[m_sectors][];
            double[][] nb_dst = new double[m_sectors][];
            double[][] nb_vl = new double[m_sectors][];
            for (int nd = 0; nd < m_sectors; nd++)
            {
                nb_pt[nd] = new Point3D[m_neighbors];
                nb_dst[nd] = new double[m_neighbors];
                nb_vl[nd] = new double[m_neighbors];

                for (int m = 0; m < m_neighbors; m++)
                {
                    nb_pt[nd][m] = null;
                    nb_dst[nd][m] = 1 / distMin;
                }
            }

            // Set the search direction
            double ramin = Math.PI / (0.5 * m_sectors);

            // find nb closest point
            for (int iz = nx; iz < nx + 3 && iz < m_NX; iz++)
            {
                for (int jz = ny; jz < ny + 3 && jz < m_NY; jz++)
                {
                    List<Point3D> points = m_points[iz * m_NY + jz];
                    foreach (Point3D pt in points)
                    {
                        // NaN, values at or below -999, and values at or above 1e15 count as
                        // missing.
                        if ((!double.IsNaN(pt.Z)) && pt.Z > -999 && pt.Z < 1e15)
                        {
                            dx = pt.X - Xp;
                            dy = pt.Y - Yp;
                            dcur = Math.Sqrt(dx * dx + dy * dy);

                            if (dcur < m_maxDist)
                            {
                                double a = Math.Atan2(dy, dx);
                                // With 4 sectors each spans π/2. A negative angle wraps by adding
                                // m_sectors, so -π/4 gives floor(-0.5) = -1, which becomes sector
                                // 3.
                                int sector = (int)Math.Floor(a / ramin);
                                if (a < 0) sector += m_sectors;

                                for (int m = 0; m < m_neighbors; m++)
                                {
                                    if (dcur < nb_dst[sector][m])
                                    {
                                        for (int im = m_neighbors - 1; im > m; im--)
                                        {
                                            nb_pt[sector][im] = nb_pt[sector][im - 1];
                                            nb_dst[sector][im] = nb_dst[sector][im - 1];
                                            nb_vl[sector][im] = nb_vl[sector][im - 1];
                                        }
                                        nb_pt[sector][m] = pt;
                                        nb_dst[sector][m] = dcur;
                                        nb_vl[sector][m] = pt.Z;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // interpolate
            double value;
            double zv = 0;
            double pv = 0;
            int cnt = 0;
            for (int nd = 0; nd < m_sectors; nd++)
            {
                for (int m = 0; m < m_neighbors; m++)
                {
                    // A null point marks an empty slot. The weighting matches the other
                    // inverse-distance routines, with distances clamped to distMin before the
                    // power.
                    if (nb_pt[nd][m] != null)
                    {
                        dcur = nb_dst[nd][m];
                        if (dcur < distMin) dcur = distMin;
                        dcur = Math.Pow(dcur, m_power);
                        if (dcur <= 0) dcur = distMin;
                        value = 1 / dcur;

                        pv += value;
                        zv += value * nb_vl[nd][m];
                        cnt++;
                    }
                }
            }

            // no interpolation performed
            if (cnt <= 0) return defaultvalue;
            return zv / pv;
        }
    }
}
