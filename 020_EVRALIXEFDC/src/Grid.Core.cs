using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A Grid is the primary container of the computational cells. The cells know their indexes (col, row) and connectors
    /// </summary>
    public partial class Grid
    {
        #region Fields (18) 

        protected int m_ColCnt;
        protected int m_RowCnt;
        protected int m_CelCnt;// number of influencial cells
        protected int m_MskCnt;// number of influencial cells
        protected int[,] m_CellMap;
        protected int m_blocks;
        protected Point3D m_centroid = null;
        public int LVC = 0;// 1 = 0-left; 2=1-left
        public int LDM;// 1 = FORTRAN; 2= return arrays indexed (col,row)
        #endregion Fields

        #region Properties (7) 

        public int[,] CellMap
        {
            get { return m_CellMap; }
            set { m_CellMap = value; }


        }

        public int MaskCount
        {
            get
            {
                // The mask count is recomputed on every read.
                UpdateMasks();
                return m_MskCnt;
            }
        }

        /// <summary>
        /// Number of influential u faces in the NS direction
        /// </summary>
        public int MapNSCount
        {
            get { return NS.Count; }
        }

        /// <summary>
        /// Number of influential v faces in the EW direction
        /// </summary>
        public int MapEWCount
        {
            get { return EW.Count; }
        }

        #endregion Properties

        public int ISMASK = 0;// 0 = no grid mask file; Else gridded mask file;
        public int NBLOCKED = 0;
        public int ISPGNS = 0;
        /// <summary>
        /// Use the WGS-84 datum; 0 = no; 1 = yes utm; 2 = yes lat long in m; 3 = yes in degrees (nonconformal)
        /// </summary>
        public int ISWGS84 = 0;


        public int IGRIDH = 0;
        public int INESTH = 0;
        public int IGRIDV = 0;
        public int ISHOUSATONIC = 0;

        /// <summary>
        /// Flag determining which cell attribute list (horizontal or vertical) is used for evaluation
        /// </summary>
        public bool IsTriangularCells = false;

        #region Constructors (2) 
        public Grid(Model model)
        {
            Model = model;
            m_ColCnt = 0;
            m_RowCnt = 0;
            m_CelCnt = 0;
            KC = 1;
            Decomp = new Decomposition(this);
        }

        public Grid(int ColCnt, int RowCnt)
        {
            m_ColCnt = ColCnt;
            m_RowCnt = RowCnt;
            m_CelCnt = 0;
            KC = 1;
            ArrayResize.Resize2D(ref m_CellMap, m_ColCnt, m_RowCnt);
        }
        #endregion Constructors

        // IC, JC, LC are all synonymous with ColCnt, RowCnt, and CellCount property...

        #region Methods (7) 
        public int IC
        {
            get { return m_ColCnt; }
            set
            {
                if (m_ColCnt == value) return;
                m_ColCnt = value;
                ArrayResize.Resize2D(ref m_CellMap, m_ColCnt, m_RowCnt);
            }
        }
        public int JC
        {
            get { return m_RowCnt; }
            set
            {
                if (m_RowCnt == value) return;
                m_RowCnt = value;
                ArrayResize.Resize2D(ref m_CellMap, m_ColCnt, m_RowCnt);
            }
        }
        public int LC
        {
            get { return m_CelCnt; }

            set
            {

                // Changing the cell count resizes the map with the unchanged column and row
                // counts.
                if (m_CelCnt == value) return;
                m_CelCnt = value;
                ArrayResize.Resize2D(ref m_CellMap, m_ColCnt, m_RowCnt);
            }
        }

        public List<Cell> GetIsolatedCells()
        {
            List<Cell> cells = new List<Cell>();
            for (int cc = 0; cc < LC; cc++)
            {
                Cell cell = Cells[cc];// cell index is zero-based
                Cell cue = cell.North;
                Cell cun = cell.South;
                Cell cve = cell.East;
                Cell cvn = cell.West;
                // A cell is listed when its bottom layer KL is below the bottom layer of every
                // neighbour, capped at KC. With no neighbours, any cell with KL < KC counts.
                int lb = KC;
                if (cue != null && cue.KL < lb)
                    lb = cue.KL;
                if (cun != null && cun.KL < lb)
                    lb = cun.KL;
                if (cve != null && cve.KL < lb)
                    lb = cve.KL;
                if (cvn != null && cvn.KL < lb)
                    lb = cvn.KL;
                if (cell.KL < lb)
                    cells.Add(cell);
            }
            return cells;
        }
        public int KC
        {
            get { return m_LyrCnt; }
            set
            {
                m_LyrCnt = value;
            }
        }

        public bool IsNonGeographic
        {
            get
            {
                // The grid counts as non-geographic when the coordinates are declared
                // degrees-as-plain (3), or when no datum is given and the model has no UTM zone.
                return ISWGS84 == 3 || (ISWGS84 == 0 && this.Model.UTMZ == 0);
            }
        }

        public bool isInside(double x, double y)
        {
            foreach (Cell c in Cells)
            {
                if (c.Contains(x, y, false))
                    return true;
            }
            return false;
        }

        // External domain parition -- from OLD MPI-EFDC
        public int[] UpdateCellDomainIndex(int[] hcuts, int[] vcuts)
        {

            if (hcuts == null || vcuts == null)
                return null;

            int cntGlobalBlocks = hcuts.Length * vcuts.Length;
            int[] blockCount = new int[cntGlobalBlocks];

            // sum all the active cells (grid blocks)
            int bi = 0;// block index
            int di = 0;// domain index

            int yj = 0, yi = 0;
            int yj1 = 0, yi1 = 0;
            int act_count;

            for (int bj = 0; bj < vcuts.Length; bj++)
            {
                // The cut arrays give block widths, and these running sums give each block's
                // exclusive end column and row, clamped to the grid size.
                yj1 = yj1 + vcuts[bj];
                if (yj1 > JC) yj1 = JC;

                yi1 = 0;
                yi = 0;
                for (int bi1 = 0; bi1 < hcuts.Length; bi1++)
                {
                    // Domain numbers are one-based and given only to blocks that hold cells. A
                    // block with no cells gives its number back, so the next non-empty block
                    // reuses it.
                    di++;
                    yi1 = yi1 + hcuts[bi1];
                    if (yi1 > IC) yi1 = IC;

                    act_count = 0;
                    for (int y1 = yj; y1 < yj1; y1++)
                    {
                        for (int x1 = yi; x1 < yi1; x1++)
                        {
                            //current index
                            int L = m_CellMap[x1, y1];
                            // Map entries of 0 or less (for example -1 from RemoveAt, -9 from
                            // AddCell/DeleteCell) mark positions without a cell.
                            if (L > 0 && L <= m_CelCnt)
                            {
                                Cell cc = m_Cells[L - 1];
                                cc.Domain = di;
                                act_count++;
                            }
                        }
                    }
                    yi = yi1;
                    // blockCount is filled in block order, row-major over vcuts then hcuts, and
                    // includes the empty blocks.
                    blockCount[bi++] = act_count;
                    if (act_count == 0) di--; // then discount this domain
                }// for_bi1
                yj = yj1;
            }//for_bj

            return blockCount;
        }

        /// <summary>
        /// Reference to the cells universe.
        /// </summary>
        public List<Cell> Cells
        {
            get
            {
                return m_Cells;
            }
        }
        public double Width
        {
            get
            {
                return (Xmax - Xmin);
            }
        }
        public double Height
        {
            get
            {
                return (Ymax - Ymin);
            }
        }

        public double Area
        {
            get
            {
                return m_Cells.Where(c => c.IsActive).Sum(c => c.DX * c.DY);
            }
        }
        // The active region for either a uniform orthogonal mesh, a stair-step curvilinear mesh, or a nonuniform orthogonal mesh...
        public double Zmin
        {
            get
            {
                if (Stats == null)
                    GridStatistics();
                return Stats[2, 1];
            }
        }
        public double Zmax
        {
            get
            {
                if (Stats == null)
                    GridStatistics();
                return Stats[2, 2];
            }
        }

        public int UtmZone
        {
            get
            {
                if (ISWGS84 == 0)
                    return Model.UTMZ;
                if (ISWGS84 == 1)
                {
                    double x = 0.5 * (Xmin + Xmax);
                    double y = 0.5 * (Ymin + Ymax);
                    return Cartography.GetZone(x, y);
                }
                return 0;// not defined
            }
        }
        public Point3D Centroid
        {
            get
            {
                // This is cached on first access and is not recomputed when the extents change,
                // except that ConvertToCoordSys replaces it.
                if (m_centroid == null)
                {
                    double x = 0.5 * (Xmin + Xmax);
                    double y = 0.5 * (Ymin + Ymax);
                    // With ISWGS84 == 1 the extents are in degrees, so the midpoint is projected
                    // to UTM in its own zone.
                    if (ISWGS84 == 1)
                    {
                        Projection proj = new Projection();
                        proj.Zone = Projection.UtmZone(x, y);
                        proj.Geo_2_UTM(x, y, ref x, ref y);
                    }
                    m_centroid = new Point3D(x, y, 0);
                }
                return m_centroid;
            }
        }
        /// <summary>
        /// Retorn the active extents as a rectangle.
        /// </summary>
        public RectangleF GridRect
        {
            get
            {
                return new RectangleF((float)Xmin, (float)Ymin, (float)(Xmax - Xmin), (float)(Ymax - Ymin));
            }
        }

        /// <summary>
        /// returns a row packed bottom elevation array
        /// </summary>
        public float[] SGZBottom
        {
            get
            {
                float[] q = new float[m_CelCnt];
                for (int r = 0; r < m_CelCnt; r++)
                    q[r] = m_Cells[r].KL;
                return q;
            }
        }
        /// <summary>
        /// Data for Layers for SGZ
        /// </summary>
        public float[] SGZLayers
        {
            get
            {
                float[] q = new float[m_CelCnt];
                // This is the number of active layers from the cell's bottom layer KL up to KC.
                // For example, KC = 10 and KL = 3 give 8.
                for (int r = 0; r < m_CelCnt; r++)
                    q[r] = KC - m_Cells[r].KL + 1;
                return q;
            }
        }

        /// <summary>
        /// Data for Layers for the General Vertical Coordinates in WASP
        /// </summary>
        public float[] GVCLayers
        {
            get
            {
                float[] q = new float[m_CelCnt];
                if (optGVC == 1)
                {
                    for (int r = 0; r < m_CelCnt; r++)
                        q[r] = KC - m_Cells[r].KL + 1;
                }
                else if (optGVC == 2)// zeta
                {
                    for (int r = 0; r < m_CelCnt; r++) q[r] = m_Cells[r].iGVC;
                }
                else if (optGVC == 3)// Hybrid sigma-zeta
                {
                    for (int r = 0; r < m_CelCnt; r++)
                    {
                        if (m_Cells[r].iGVC == 2) // zeta
                            q[r] = KC - KSig + 1;// the corresponding zeta layer for a sigma layer
                        else if (m_Cells[r].iGVC == 1) // sigma
                            DialogService.Show("Not yet implemented!");
                        else // bottom layer at the bed surface
                            q[r] = KC + 1;
                    }
                }
                return q;
            }
        }

        public int[] GetCells(List<OverlayLayer> polygons = null)
        {
            if (polygons != null && polygons.Count > 0)
            {
                List<int> L = new List<int>();
                // D stops a cell from being added twice when it lies inside more than one polygon.
                // Only the cell centres are tested.
                bool[] D = new bool[LC];
                foreach (OverlayLayer grp in polygons)
                {
                    foreach (var g in grp.Objects)
                    {
                        if (g is EVRALIX.Common.Geometry.Polyline3D)
                        {
                            Polyline3D p3d = g as Polyline3D;
                            for (int r = 0; r < LC; r++)
                            {
                                if (Cells[r].IsActive && !D[r] && PointInPolygon.CrossingsTest(new Point3D(Cells[r].Xc, Cells[r].Yc, 0), p3d.Points, false))
                                {
                                    D[r] = true;// in the match list
                                    L.Add(r);
                                }
                            }
                        }
                    }
                }
                return L == null ? null : L.ToArray();
            }
            // Without polygons this returns null rather than all cells, and callers must handle
            // that.
            return null;
        }
        /// <summary>
        /// returns a row packed array of bottom elevations
        /// </summary>
        public float[] BottomElevation
        {
            get
            {
                float[] q = new float[m_CelCnt];
                for (int r = 0; r < m_CelCnt; r++)
                    q[r] = (float)m_Cells[r].BELV;
                return q;
            }
        }
        /// <summary>
        /// returns a row packed array of depths
        /// </summary>
        public float[] WaterDepth
        {
            get
            {
                float[] q = new float[m_CelCnt];
                for (int r = 0; r < m_CelCnt; r++)
                    q[r] = (float)((Cell)m_Cells[r]).Depth;
                return q;
            }
        }

        /// <summary>
        /// returns a row packed surface elevations array
        /// </summary>
        public float[] SurfaceElevation
        {
            get
            {
                float[] q = new float[m_CelCnt];
                for (int r = 0; r < m_CelCnt; r++)
                    q[r] = m_Cells[r].SurfaceElevation;
                return q;
            }
        }

        /// <summary>
        /// returns the vertical layer coordinate (z value) at cell given a valid layer k.
        /// </summary>
        public float ZZ(Cell cell, int k)
        {
            if (cell == null) return 0;
            // k is zero-based against cell.DZC. Any k outside that array returns 0, the same value
            // as a null cell.
            if (k < 0 || k >= cell.DZC.Length)
                return 0f;
            float zs = 0;
            int kl = cell.KL - 1;// SGZminus1
            // This sums the full thicknesses of the layers below k, from the cell's bottom layer
            // KL (one-based, so KL - 1 here), and then adds half of layer k. The result is the
            // layer midpoint as a fraction of depth, measured from the bed.
            for (; kl < k; kl++)
            {
                zs += (float)cell.DZC[kl];
            }
            zs += 0.5f * (float)cell.DZC[kl];
            return zs;
        }
        /// <summary>
        /// returns a row packed array of roughness parameters
        /// </summary>
        public float[] Roughness
        {
            get
            {
                float[] q = new float[m_CelCnt];
                for (int r = 0; r < m_CelCnt; r++)
                    q[r] = (float)m_Cells[r].Rough;
                return q;
            }
        }

        /// <summary>
        /// returns a row packed GRID ANGLE, FORTRAN uses degrees from East towards North
        /// </summary>
        public float[] CellAngle
        {
            get
            {
                double rad1, rad2, rad;
                float[] q = new float[m_CelCnt];
                for (int r = 0; r < m_CelCnt; r++)
                {
                    // rad1 is the direction of the cell's U axis, and rad2 is the V axis turned
                    // back by 90 degrees. For an orthogonal cell the two angles are equal.
                    rad1 = Math.Atan2(m_Cells[r].CUN, m_Cells[r].CUE);
                    rad2 = Math.Atan2(-m_Cells[r].CVE, m_Cells[r].CVN);
                    // The cast to float rounds the angle to single precision before the result is
                    // converted to degrees.
                    rad = (float)(0.5d * (rad1 + rad2));
                    // When the two angles fall on opposite sides of the +/-180 degree cut, a plain
                    // average points the opposite way. For example, 170 and -170 average to 0, and
                    // adding PI gives 180.
                    if (Math.Sign(rad1) != Math.Sign(rad2) && Math.Abs(rad1) > Math.PI * 0.5)
                    {
                        rad = rad + Math.PI;
                    }
                    q[r] = (float)(rad * 180d / Math.PI);
                }
                return q;
            }
        }

        public double OrthogonalMean = 0;
        public float[] OrthogonalDeviation(bool PositiveOrthogonal = true)
        {
            double a, b, c, d, e, f1, g, th;
            Cell cell;
            float[] q = new float[m_CelCnt];
            // Every element is overwritten in the loop, so a value stays NaN only if the loop is
            // cut short.
            for (int r = 0; r < m_CelCnt; r++) q[r] = float.NaN;
            int nc = 0;
            OrthogonalMean = 0;
            // With ISWGS84 == 1 the node coordinates are geographic, so unit 1 has getdx/getdy
            // return metres. Otherwise the coordinates are used as plain distances.
            int unitDist = ISWGS84 == 1 ? 1 : 0; // meters
            for (int r = 0; r < m_CelCnt; r++)
            {
                cell = m_Cells[r];
                //------------------------------------------------
                // recalulate using the geolocations
                d = 0.5 * (Cartography.getdx(cell.Nodes[1].Item1, cell.Nodes[1].Item2, cell.Nodes[2].Item1, cell.Nodes[2].Item2, unitDist) +
                        Cartography.getdx(cell.Nodes[0].Item1, cell.Nodes[0].Item2, cell.Nodes[3].Item1, cell.Nodes[3].Item2, unitDist));
                e = 0.5 * (Cartography.getdy(cell.Nodes[1].Item1, cell.Nodes[1].Item2, cell.Nodes[2].Item1, cell.Nodes[2].Item2, unitDist) +
                    Cartography.getdy(cell.Nodes[0].Item1, cell.Nodes[0].Item2, cell.Nodes[3].Item1, cell.Nodes[3].Item2, unitDist));
                f1 = 0.5 * (Cartography.getdx(cell.Nodes[3].Item1, cell.Nodes[3].Item2, cell.Nodes[2].Item1, cell.Nodes[2].Item2, unitDist) +
                        Cartography.getdx(cell.Nodes[0].Item1, cell.Nodes[0].Item2, cell.Nodes[1].Item1, cell.Nodes[1].Item2, unitDist));
                g = 0.5 * (Cartography.getdy(cell.Nodes[3].Item1, cell.Nodes[3].Item2, cell.Nodes[2].Item1, cell.Nodes[2].Item2, unitDist) +
                    Cartography.getdy(cell.Nodes[0].Item1, cell.Nodes[0].Item2, cell.Nodes[1].Item1, cell.Nodes[1].Item2, unitDist));
                // a and b are the squared lengths of the two mean edge vectors (d,e) and (f1,g),
                // and c is their dot product. The angle between them is acos(c / sqrt(a*b)).
                a = d * d + e * e;
                b = f1 * f1 + g * g;
                c = d * f1 + e * g;
                // A zero-length side would divide by zero, so th is forced to 0. That cell then
                // reports a deviation of 90.
                if (a == 0 || b == 0) th = 0;
                else th = Math.Acos(c / Math.Sqrt(a * b)) * 180 / Math.PI;
                if (PositiveOrthogonal)
                    q[r] = (float)Math.Abs(90 - th);
                else
                {
                    // range [-90 to 90]
                    q[r] = (float)(90 - th);
                    // These wraps can never trigger, because 90 - th already lies in [-90, 90]
                    // since acos returns 0..180 degrees.
                    if (q[r] < -180) q[r] = q[r] + 180;
                    if (q[r] > 180) q[r] = q[r] - 180;
                }
                nc++;

                OrthogonalMean = OrthogonalMean + q[r];
            }
            if (nc > 0)
                OrthogonalMean = OrthogonalMean / nc;
            return q;
        }



        /// <summary>
        /// returns a row packed CFL time step based on the flood wave celerity C = 2*Sqrt(gravity * depth);
        /// </summary>
        public float[] CFL
        {
            get
            {
                double grav = 9.81f;
                float[] q = new float[m_CelCnt];
                for (int r = 0; r < m_CelCnt; r++)
                    if (m_Cells[r].Depth > 0)
                    {
                        double celerant = 2 * Math.Sqrt(grav * m_Cells[r].Depth);
                        // The time step is the harmonic cell size, 1/sqrt(1/DX^2 + 1/DY^2),
                        // divided by 2*sqrt(g*h). For example, DX = DY = 100 and h = 10 give 70.7
                        // / 19.8, about 3.57 s.
                        double tmp = 1d / Math.Sqrt(1f / (m_Cells[r].DX * m_Cells[r].DX) + 1f / (m_Cells[r].DY * m_Cells[r].DY)) / celerant;
                        q[r] = (float)tmp;
                    }
                return q;
            }
        }
        public double CFL_Min
        {
            get
            {
                // This uses a different gravity constant than the CFL array (9.81), so the minimum
                // may differ slightly from the smallest entry of CFL.
                double grav = 9.8071;
                float[] q = new float[m_CelCnt];
                // If no cell is wet, double.MaxValue is returned unchanged.
                double minQ = double.MaxValue;
                for (int r = 0; r < m_CelCnt; r++)
                    if (m_Cells[r].Depth > 0)
                    {
                        double celerant = 2 * Math.Sqrt(grav * m_Cells[r].Depth);
                        double tmp = 1d / Math.Sqrt(1f / (m_Cells[r].DX * m_Cells[r].DX) + 1f / (m_Cells[r].DY * m_Cells[r].DY)) / celerant;
                        if (tmp < minQ)
                            minQ = tmp;
                    }
                return minQ;
            }
        }

        public float[] Veg
        {
            get
            {
                float[] q = new float[m_CelCnt];
                for (int r = 0; r < m_CelCnt; r++)
                    q[r] = (float)m_Cells[r].Veg;
                return q;
            }
        }
        public void ConvertToCoordSys(ICoordinateTransformation trans)
        {
            if (trans != null)
            {
                // The extents are reset to sentinels and rebuilt from the corner nodes after each
                // cell is converted.
                Xmin = 1e9;
                Ymin = Xmin;
                Xmax = -Xmin;
                Ymax = -Ymin;
                double x = 0;
                double y = 0;
                int nc = 0;
                for (int r = 0; r < m_CelCnt; r++)
                {
                    Cell c = Cell(r + 1);
                    if (c != null)
                    {
                        c.ConvertToCoordSys(trans);
                        for (int k = 0; k < 4; k++)
                        {
                            if (Xmin > c.Nodes[k].Item1) Xmin = c.Nodes[k].Item1;
                            if (Xmax < c.Nodes[k].Item1) Xmax = c.Nodes[k].Item1;
                            if (Ymin > c.Nodes[k].Item2) Ymin = c.Nodes[k].Item2;
                            if (Ymax < c.Nodes[k].Item2) Ymax = c.Nodes[k].Item2;
                        }
                        x = x + c.Xc;
                        y = y + c.Yc;
                        nc++;
                    }
                }
                // The centroid is the mean of the cell centres. With no cells nc is 0, which gives
                // NaN coordinates.
                m_centroid = new Point3D(x / nc, y / nc, 0);
            }
        }
        public int NumberOfActiveCells(int hskip = 1)
        {
            int result = 0;
            // hskip steps through the list order. Values below 1 would never end the loop.
            for (int i = 0; i < Cells.Count; i += hskip)
            {
                if (Cells[i].IsActive)
                    result++;
            }
            return result;
        }
        /// <summary>
        /// Get the number of computational cells for KC layers
        /// </summary>
        public int NumComputationalCells()
        {
            int result = 0;
            for (int i = 0; i < LC; i++)
            {
                if (Cells[i].IsActive)
                    result = result + (KC - Cells[i].KL + 1);
            }
            return result;
        }

        public int Ind2SubI(int L)
        {
            if (L <= 0 || L > m_CelCnt)
                return -1;
            else return m_Cells[L - 1].Col;
        }

        public int Ind2SubJ(int L)
        {
            if (L <= 0 || L > m_CelCnt)
                return -1;
            else return m_Cells[L - 1].Row;
        }

        public int Sub2Ind(int i, int j)
        {
            // i and j are one-based, and the map is stored zero-based. The result is a one-based
            // cell number, or a zero or negative marker for an empty slot, or -1 when out of
            // range.
            if (i <= 0 || i > m_ColCnt || j <= 0 || j > m_RowCnt)
                return -1;
            return m_CellMap[i - 1, j - 1];
        }

        /// <summary>
        /// Expects the indecies to be in row and column 1 based indexes.
        /// </summary>
        public void RemoveAt(int i, int j)
        {
            if (i > 0 && i <= m_ColCnt && j > 0 && j <= m_RowCnt)
            {
                // The cell object is only marked inactive and stays in m_Cells. DeleteCells later
                // removes it and renumbers.
                int L = m_CellMap[i - 1, j - 1];
                if (L > 0 && L <= m_CelCnt)
                    m_Cells[L - 1].IsActive = false;
                m_CellMap[i - 1, j - 1] = -1;
            }
        }
        /// <summary>
        /// Expects the indecies to be in row and column 1 based indexes.
        /// </summary>
        public Cell Cell(int i, int j)
        {
            try
            {
                int L = Sub2Ind(i, j); // 1-index based
                if (L > 0 && L <= m_CelCnt)
                {
                    return m_Cells[L - 1];
                }
            }
            catch (Exception e)
            {
                EVRALIX.Common.ErrorHelpers.Instance.GenericErrorHandler(e);
                System.Console.WriteLine("Unable to retrieve cell at position I:" + i + " J:" + j);
            }

            return null;
        }

        /// <summary>
        /// Retrieve a cell at a one-based index linear coordinate
        /// </summary>
        public Cell Cell(int L)
        {
            if (L > 0 && L <= m_CelCnt)
                return m_Cells[L - 1];
            return null;
        }

        /// <summary>
        /// Returns the given zero-based cell indices followed by the indices of their north and east neighbours.
        /// </summary>
        public int[] VelocityCells(int[] cells = null)
        {
            // With cells == null the result is null. Otherwise each listed cell's index comes
            // first, and the north and east neighbour indices are appended at the end.
            int cnt = cells == null ? LC : cells.Length;
            int[] result = null;
            int total = cnt;
            if (cells != null)
            {
                if (cnt > cells.Length)
                    cnt = cells.Length;
                result = new int[cnt];
                for (int r = 0; r < cnt; r++)
                {
                    Cell cell = Cells[cells[r]];
                    Cell north = cell.North;
                    Cell east = cell.East;
                    result[r] = cells[r];
                    if (north != null)
                    {
                        total++;
                        ArrayResize.Resize1D(ref result, total);
                        // Cell IDs are one-based, so subtracting 1 gives the zero-based list
                        // index.
                        result[total - 1] = north.ID - 1;
                    }
                    if (east != null)
                    {
                        total++;
                        ArrayResize.Resize1D(ref result, total);
                        result[total - 1] = east.ID - 1;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds a cell at the 1-based column and row, growing the cell map near its border, and renumbers all cells.
        /// Returns the 1-based index of the new cell, or -1 if none was added.
        /// </summary>
        public int AddCell(int col, int row, ref Cell result)
        {
            int newIndex = -1;
            IsCellMapChanged = false;
            CellIndices = new List<int>();
            result = null;
            bool resized = false;
            int rowCnt = m_RowCnt;
            int colCnt = m_ColCnt;
            int rowShift = 0;
            int colShift = 0;
            // The map grows by one row or column whenever the new cell lies within two positions
            // of an edge, so a border ring of non-cells always stays. Near the low edge the old
            // map is shifted by one so the new slot sits at index 0.
            if (row < 3)
            {
                rowShift = 1;
                rowCnt++;
                resized = true;
            }
            // If both edges are near, as on a tiny grid, this sets the shift back to 0, and the
            // dimension grows by two with no shift.
            if (row > m_RowCnt - 2)
            {
                rowShift = 0;
                rowCnt++;
                resized = true;
            }
            if (col < 3)
            {
                colShift = 1;
                colCnt++;
                resized = true;
            }
            if (col > m_ColCnt - 2)
            {
                colShift = 0;
                colCnt++;
                resized = true;
            }
            if (resized)
            {
                int[,] map = new int[colCnt, rowCnt];
                for (int j = 0; j < rowCnt; j++)
                {
                    for (int i = 0; i < colCnt; i++)
                    {
                        int i0 = i - colShift;
                        int j0 = j - rowShift;
                        if (i0 >= 0 && i0 < m_ColCnt && j0 >= 0 && j0 < m_RowCnt)
                            map[i, j] = m_CellMap[i0, j0];
                        else
                            map[i, j] = -9;
                    }
                }
                m_CellMap = map;
                m_RowCnt = rowCnt;
                m_ColCnt = colCnt;
            }
            List<Cell> cells = new List<Cell>();
            int cnt = 0;
            // All cells are renumbered in row-major order (columns inside rows), starting at 1.
            // The order of m_Cells therefore always follows the map scan.
            for (int j = 0; j < rowCnt; j++)
            {
                for (int i = 0; i < colCnt; i++)
                {
                    int L = m_CellMap[i, j];
                    if (L > 0)
                    {
                        cnt++;
                        // CellIndices records, for each new position, the zero-based index of the
                        // cell in the old list. -1 marks the inserted cell, which UpdateCellArray
                        // fills with the default value.
                        CellIndices.Add(L - 1);
                        m_CellMap[i, j] = cnt;
                        Cell cell = m_Cells[L - 1];
                        cell.ID = cnt;
                        cell.Row = j + 1;
                        cell.Col = i + 1;
                        // result keeps the inserted cell once it is found; until then it follows
                        // the last cell found in the scan.
                        if (newIndex < 0)
                            result = cell;
                        cells.Add(cell);
                    }
                    else if (col + colShift == i + 1 && row + rowShift == j + 1)
                    {
                        CellIndices.Add(-1);
                        m_CellMap[i, j] = ++cnt;
                        Cell cell = new Cell(this, cnt, i + 1, j + 1, 5);
                        result = cell;
                        cells.Add(cell);
                        newIndex = cnt;
                    }
                    else
                        m_CellMap[i, j] = L;
                }
            }
            IsCellMapChanged = resized || m_CelCnt != cnt;
            m_Cells = cells;
            m_CelCnt = cnt;
            // Cell numbers have changed, so the model must rebuild its indices before listeners
            // reorder their arrays through CellIndices.
            Model.UpdateCellIndices();
            if (IsCellMapChanged && OnCellMapChanged != null)
                OnCellMapChanged(this, new CellMapEventArgs(CellMapAction.Add, newIndex, CellIndices));
            return newIndex;
        }

        /// <summary>
        /// Removes all inactive cells from the grid and renumbers the remaining cells.
        /// </summary>
        public void DeleteCells()
        {
            IsCellMapChanged = false;
            CellIndices = new List<int>();
            List<Cell> cells = new List<Cell>();
            Cell cell = null;
            int cnt = 0;
            for (int j = 0; j < m_RowCnt; j++)
            {
                for (int i = 0; i < m_ColCnt; i++)
                {
                    int L = m_CellMap[i, j];
                    if (L > 0 && L <= m_CelCnt)
                    {
                        cell = m_Cells[L - 1];
                        if (cell.IsActive)
                        {
                            cnt++;
                            m_CellMap[i, j] = cnt;
                            cell.ID = cnt;
                            cell.Row = j + 1;
                            cell.Col = i + 1;
                            cells.Add(cell);
                            CellIndices.Add(L - 1);
                        }
                        else
                            m_CellMap[i, j] = -9;
                    }
                    else
                        m_CellMap[i, j] = L;
                }
            }
            // Only a change in the cell count raises the event. Renumbering that keeps the count
            // the same does not.
            IsCellMapChanged = m_CelCnt != cnt;
            m_Cells = cells;
            m_CelCnt = cnt;
            Model.UpdateCellIndices();
            if (IsCellMapChanged && OnCellMapChanged != null)
                OnCellMapChanged(this, new CellMapEventArgs(CellMapAction.Remove, -1, CellIndices));
        }

        /// <summary>
        /// Reorders a [time][cell][layer] array to the current cell indices; new cells are filled with value.
        /// </summary>
        public void UpdateCellArray(ref float[][][] data, float value = float.NaN)
        {
            List<int> indices = CellIndices;
            if (indices == null || data == null)
                return;
            int cnt = indices.Count;
            int n = data.Length;
            float[][][] result = new float[n][][];
            for (int t = 0; t < n; t++)
            {
                result[t] = new float[cnt][];
                for (int r = 0; r < cnt; r++)
                {
                    int L = indices[r];
                    // Positions that come from an old cell take over its layer array by reference
                    // rather than a copy.
                    if (L >= 0 && L < data[t].Length)
                        result[t][r] = data[t][L];
                    else if (data[t].Length > 0 && data[t] != null && data[t][0] != null && L == -1)
                    {
                        int kc = data[t][0].Length;
                        result[t][r] = new float[kc];
                        for (int k = 0; k < kc; k++)
                            result[t][r][k] = value;
                    }
                }
            }
            data = result;
        }

        /// <summary>
        /// Reorders a [cell][layer] array to the current cell indices; new cells are filled with value.
        /// </summary>
        public void UpdateCellArray<T>(ref T[][] data, T value)
        {
            List<int> indices = CellIndices;
            if (indices == null || data == null)
                return;
            int cnt = indices.Count;
            T[][] result = new T[cnt][];
            for (int r = 0; r < cnt; r++)
            {
                int L = indices[r];
                if (L >= 0 && L < data.Length)
                    result[r] = data[L];
                else if (data.Length > 0)
                {
                    // If the first entry is null, the layer count falls back to KC.
                    int kc = data[0] != null ? data[0].Length : KC;
                    result[r] = new T[kc];
                    for (int k = 0; k < kc; k++)
                        result[r][k] = value;
                }
            }
            data = result;
        }

        /// <summary>
        /// Reorders a cell array to the current cell indices; new cells get value.
        /// </summary>
        public void UpdateCellArray<T>(ref T[] data, T value)
        {
            List<int> indices = CellIndices;
            if (indices == null || data == null || data.Length == 0)
                return;
            int cnt = indices.Count;
            T[] result = new T[cnt];
            for (int r = 0; r < cnt; r++)
            {
                int L = indices[r];
                // Any index out of range, including -1 for a new cell, takes the default value.
                result[r] = L >= 0 && L < data.Length ? data[L] : value;
            }
            data = result;
        }

        /// <summary>
        /// Expects the indecies to be in row and column 1 based indexes.
        /// </summary>
        public Annotation Location(int i, int j)
        {
            Cell cell = Cell(i, j);
            if (cell == null)
                return null;
            return cell.Location();
        }

        /// <summary>
        /// Builds a layer holding the polygons of all cells.
        /// </summary>
        public EFDC_Layer OverlayLayer(int id)
        {
            EFDC_Layer layer = new EFDC_Layer(id);
            layer.LineStyle = new Pen(Color.Silver);
            layer.IsVisible = true;
            layer.IsLabeled = false;
            layer.IsMarkerVisible = false;
            foreach (Cell c in Cells)
                layer.Objects.Add(c.Polygon());
            return layer;
        }

        /// <summary>
        /// Expects the indecies to be in row and column 1 based indexes.
        /// </summary>
        public int Code(int i, int j)
        {
            // There is no range check here, so i and j outside 1..IC or 1..JC throw. For empty
            // slots the negated map marker is returned, for example 9 for -9.
            int L = m_CellMap[i - 1, j - 1];
            if (L > 0 && L <= m_CelCnt)
                return m_Cells[L - 1].Code;
            return -L;
        }

        public float MinDxDy()
        {
            if (Stats == null)
                GridStatistics();
            float min = (float)Math.Min(Stats[0, 1], Stats[1, 1]);
            // A zero or negative minimum is replaced by 1, so callers can divide by the result.
            if (min <= 0)
                min = 1;
            return min;
        }

        public float MinBottomElevation()
        {
            if (Stats == null)
                GridStatistics();
            return (float)Stats[2, 1];
        }

        /// <summary>
        /// Returns the water column layer containing the given elevation.
        /// </summary>
        public int GetWCLayer(Cell cell, float elev)
        {
            if (cell == null)
                return 0;
            if (elev <= cell.BELV)
                return cell.KL;
            // Elevations at or above the water surface map to the top layer KC; at or below the
            // bed they map to the cell's bottom layer KL.
            if (elev >= cell.BELV + cell.Depth)
                return KC;
            float sum = 0;
            int k = cell.KL - 1;
            for (; k < KC; k++)
            {
                sum += cell.DZC[k];
                // DZC holds fractions of the depth, so the running sum times Depth gives a height
                // above the bed. For example, DZC of 0.25 per layer and Depth 4 give a first-layer
                // top at BELV + 1.
                float z = (float)(cell.BELV + sum * cell.Depth);
                if (z >= elev)
                    break;
            }
            // k is zero-based (it starts at KL - 1), so it is returned one-based like the early
            // returns above.
            return k < KC ? k + 1 : KC;
        }

        public double GetMaxDXDY()
        {
            float max = float.MinValue;
            foreach (Cell c in Cells)
            {
                max = Math.Max(max, c.DX);
                max = Math.Max(max, c.DY);
            }
            // Also when there are no cells, 1 is returned instead of float.MinValue.
            if (max <= 0)
                max = 1;
            return max;
        }

        /// <summary>
        /// Sets lKC layers of equal thickness.
        /// </summary>
        public void SetUniformDZC(int lKC)
        {
            m_LyrCnt = lKC;
            DZC = new float[m_LyrCnt];
            if (m_LyrCnt > 0)
            {
                float dz = 1f / m_LyrCnt;
                for (int k = 0; k < m_LyrCnt; k++)
                    DZC[k] = dz;
                // This puts the float rounding remainder into the top layer so the thicknesses add
                // up to exactly 1. For example, with 3 layers each dz is about 0.33333334f, and
                // the last layer takes whatever 3 * dz leaves off 1.
                DZC[m_LyrCnt - 1] = DZC[m_LyrCnt - 1] + (1f - DZC[m_LyrCnt - 1] * m_LyrCnt);
            }
            // This must run after m_LyrCnt and DZC are set, because the model resizes its layer
            // arrays from them.
            Model.ResizeWCLayers();
        }

        public void MakeValid()
        {
            foreach (Cell c in Cells)
                c.MakeValid();
        }

        #endregion Methods

        #region New Model
        public int ISCO = 1;

        /// <summary>
        /// Number of layers (assume constant thickness)
        /// </summary>
        public int NDM = 1;
        public float[] DZC = new float[1] { 1.0f };
        public int MINKV = 2;
        #endregion Now Model

        #region UPgrade Methods

        protected int m_LyrCnt = 1;
        protected List<Cell> m_Cells = new List<Cell>();

        /// <summary>
        /// Reverses the ROW order
        /// </summary>
        protected bool m_FlipI = true;
        /// <summary>
        /// // Reverses the COL order
        /// </summary>
        protected bool m_FlipJ = true;// for EFDC


        protected int m_iMin = int.MaxValue;
        protected int m_iMax = int.MinValue;
        protected int m_jMin = int.MaxValue;
        protected int m_jMax = int.MinValue;
        public List<NorthSouthConnector> NS = new List<NorthSouthConnector>();// influential u faces
        public List<EastWestConnector> EW = new List<EastWestConnector>();// influential v faces
        public int optGVC = 1;// 1 = sigma; 2 = zeta; 3 = hybrid
        public List<GridBlock> Blocks = new List<GridBlock>();
        private double m_time = double.NaN;

        public int IMin
        { get { return m_iMin; } }
        public int IMax
        { get { return m_iMax; } }
        public int JMin
        { get { return m_jMin; } }
        public int JMax
        { get { return m_jMax; } }
        public int NumBlocks
        { get { return m_blocks; } }

        public event EventHandler<CellMapEventArgs> OnCellMapChanged;

        /// <summary>
        /// The model of which this grid is a member.
        /// </summary>
        public Model Model;
        /// <summary>
        /// The decomposition structure for the grid.
        /// </summary>
        public Decomposition Decomp;
        /// <summary>
        /// The MPI communication graph structure for the grid.
        /// </summary>
        public SubDomainTopology MpiGraph;

        /// <summary>
        /// The extreme extents of the grid.
        /// </summary>
        public double Xmin;
        public double Xmax;
        public double Ymin;
        public double Ymax;

        /// <summary>
        /// 3D array of statistics for each column in the grid:row:statistics.
        /// </summary>
        public double[,] Stats;

        public bool IsReady = false;// set to true when grid is finished building or is loaded from a file.

        public double ConvCentroid = 1;// conversion factor for processing the baroclinic slab..has to do with the DZ, if the slab is in meters and the 3d model is in meters, this value will return as 1; see ARBS.cs

        public int SGZMin = 0;// 0 uniform, >0 is the top of the first grid layer below the minimum bottom elevation

        public float SGZThick = 0;// (m) set SGZ floor user specified depth - tells EFDC what depth should be ground layer, regardles of how thick it ends up==============================
        public double SGZHPDelta = 0; // (m) thickness of so-called Fortran transition zone
        public float GridXcc = 0;// UWAT3C = center-cell=0; cell-edge=1
        public float GridYcc = 0;
        public float GridXOff = 0;
        public float GridYOff = 0;
        public float GridRotate = 0;
        public bool IsGridRotate = false;
        public bool IsGridCentroid = false;

        public bool IsCellMapChanged = false;
        public List<int> CellIndices = null;// by order, contains the previous index for each cell in the new list, if -1, then it is a new cell

        #region VERTICAL GRID CHARACTERICTICS
        /// <summary>
        /// value representing the control points for the sigma transformation and is required regardless of whether GVC=SGC or FAC
        /// </summary>
        public int KSig = 0;

        public ProjNet.CoordinateSystems.CoordinateSystem CoordSys = null;// by default, all models are in UTM coordinates until converted by some reprojection method, such as BuildGeodesicMesh

        #region Mesh
        public int VertexCount = 0;
        /// <summary>
        /// Expects the I,J indeces for each cell vertex index
        /// </summary>
        public int[,] VertexMap = null;// each cell line to the 3D vertex index
        /// <summary>
        /// maps 0- to 1-based indecies
        /// </summary>
        public int[] VertexIndex = null;
        public OpenTK.Mathematics.Vector3[] VertexBed = null;
        public OpenTK.Mathematics.Vector3[] VertexWSEL = null;
        #endregion

        public OpenTK.Mathematics.Vector3[] VertexWC = null;
        public int VertexWCCount = 0;
        /// <summary>
        /// Maps a 3D vertex index for a layer K, or for all wc layers, give (Col, Row, wc-layer)
        /// </summary>
        public int[,,] VertexWCMap = null;
        /// <summary>
        /// Expects the I,J indeces for each cell column index
        /// </summary>
        public int[,] VertexWCIndex = null;// each cell line to the index in the 3D vertex collection

        #endregion VERTICAL GRID CHARACTERICTICS
        public void ChangeTriangularCells()
        {
            string msg = IsTriangularCells ? "Restore all Triangular cells on the border to quadrilateral cells?" :
                "Convert the staggered border cells to triangular cells?";
            var r = DialogService.Show(msg, "Triangular cells on the border", MessageBoxButtons.YesNo);

            if (r == System.Windows.Forms.DialogResult.No) return;

            UpdateTriangularCells(m_Cells, IsTriangularCells);
            // The flag is toggled only after the conversion, and the current value tells
            // UpdateTriangularCells which direction to go.
            IsTriangularCells = !IsTriangularCells;
        }

        #endregion UPgrade Methods
    }
}
