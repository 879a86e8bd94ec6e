/*
 * Models one quadrilateral grid cell: its index, type code, centre, size, rotation cosines, bed
 * elevation and depth, four corner nodes with per-node elevations, links to eight neighbours, and
 * mask bits for its west and south faces. Geometry starts from the Nodes array: GetUtmCorners
 * projects it to metres when the owning Grid is geographic, and GetArea and ComputeDXDY derive
 * signed area, DX, DY and a rotation from those corners. The Angle setter turns that rotation into
 * CUE, CUN, CVE and CVN. Reverse, Rotate, AutoRotate, RotateCorners and MakeValid reorder or
 * rebuild the corners so their order agrees with the area sign and with the neighbours. Code
 * selects a triangle or quad outline in GetPoints, which the outline, single-colour and
 * value-shaded Draw overloads and IsPointInside read.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.EFDC.Abstractions;
using EVRALIX.EFDC.Reports.Summaries;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Color = System.Drawing.Color;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class Cell : ICellData
    {
        #region Variables  
        /// <summary>
        /// Unique ID
        /// </summary>
        public int ID;
        /// <summary>
        /// Row 
        /// </summary>
        public int Row;
        /// <summary>
        /// Column
        /// </summary>
        public int Col;
        /// <summary>
        /// Type of Cell, default 0, active 1, inactive
        /// </summary>
        public int Code;
        /// <summary>
        /// Subdomain 
        /// </summary>
        public int Block;
        /// <summary>
        /// x, easting
        /// </summary>
        public double Xc;
        /// <summary>
        /// y, northing
        /// </summary>
        public double Yc;
        /// <summary>
        /// Size in x
        /// </summary>
        public float DX;
        /// <summary>
        /// Size in Y
        /// </summary>
        public float DY;
        /// <summary>
        /// Depth at point dx, dy
        /// </summary>
        public float Depthdxdy;
        /// <summary>
        /// Reference depth, the upper depth in CE, HP, DryDepth or DepthHD,  Used for Selection Only
        /// </summary>
        public float Depth;
        /// <summary>
        /// Bottom Elevation of Cell - depth of lower boundary at i,j
        /// </summary>
        public float BELV;
        /// <summary>
        /// Selection Height, an editable value defaults to surface elevation used for selection and visualization
        /// </summary>
        public float selec_height;
        /// <summary>
        /// Number of wetted layers at cell center (KC), face w (KCBW), face s (KCBW)
        /// </summary>
        public int iGVC;
        /// <summary>
        /// Scale layer thicknesses to scale selected layer thickness at cell center
        /// </summary>
        public float ZScale2;
        /// <summary>
        /// Relative thicknesses of each cell(kc) at face i,j
        /// </summary>
        public float[] DZC;
        /// <summary>
        /// East = Cos(Psi) or CUE(i,j) 
        /// </summary>
        public float CUE;

        /// <summary>
        /// East = -Sin(Psi) or CVE(i,j)
        /// </summary>
        public float CVE;

        /// <summary>
        /// North = Sin(Psi) or CUN(i,j)
        /// </summary>
        public float CUN;

        /// <summary>
        /// North = Cos(Psi) or CVN(i,j)
        /// </summary>
        public float CVN;

        /// <summary>
        /// Vegetation Height
        /// </summary>
        public int Veg;

        /// <summary>
        /// Cleared together with BLDRAFTU and BLSILLU by ClearWestMasks; the V counterparts are
        /// cleared by ClearSouthMasks.
        /// </summary>
        public float BLANCHORU;

        public float BLANCHORV;
        public float BLDRAFTU;
        public float BLDRAFTV;
        public float BLSILLU;
        public float BLSILLV;
        public float FCORC;
        public Grid Grid;
        /// <summary>
        /// Bit 1 holds the west-face mask and bit 2 the south-face mask, read and toggled through
        /// MaskedWest and MaskedSouth.
        /// </summary>
        public int Masks;
        public int TextureId;
        public bool IsSelected;
        public bool IsDry;
        /// <summary>
        /// Cell being edited, set by Properties and written back by PropertiesUpdate, so Properties
        /// must run first.
        /// </summary>
        private Cell m_cell;
        /// <summary>
        /// Neighbour getters return null for an inactive neighbour, and every Draw overload returns
        /// at once when this is false.
        /// </summary>
        public bool IsActive
        {
            get => m_active;
            set => m_active = value;
        }
        /// <summary>
        /// Reports 0 when NodeIds has been set to null through SetNodeIds.
        /// </summary>
        public int NodeCount => NodeIds?.Length ?? 0;
        public int Domain = 1;
        /// <summary>
        /// Four corners; CellCornersRect and MakeValid lay them out at angle 0 as SW, NW, NE, SE,
        /// and that order gives a positive GetArea.
        /// </summary>
        public (double x, double y)[] Nodes = new (double X, double Y)[4];
        public int[] NodeIds { get; set; } = new int[4];
        /// <summary>
        /// Per-node elevation, permuted in step with Nodes by Reverse, Rotate, AutoRotate and
        /// RotateCorners so each z stays with its corner.
        /// </summary>
        public float[] Zn = new float[4];
        public float Rough = 0.01f;
        protected bool m_active = true;
        #endregion
        #region SGZ
        // Sigma Z Parameters
        public int KL = 1;               // Lowest active layer
        // Z scale should be redone when Cell KL changes
        public float ZScale = 1f;          // Inverse of the sum of DZC
        #endregion
        /// <summary>
        /// Neighbors in all eight directions S,W,N,E - clockwise starting at Southwest
        /// </summary>
        public Cell[] Neighbors = new Cell[8];
        /// <summary>
        /// Holds arbitrary attached objects; nothing in this class reads it.
        /// </summary>
        public List<object> Objects = new List<object>();

        /// <summary>
        /// Editor helper shared by Properties and PropertiesUpdate to bind and write back the data
        /// grid rows.
        /// </summary>
        EE_EditCell m_EditCell = new EE_EditCell();

        #region Constructors
        /// <summary>
        /// Leaves Grid null; GetUtmCorners then skips projection, while Radius and GetPoints(false)
        /// dereference Grid.
        /// </summary>
        public Cell() { }


        /// <summary>
        /// Set the cell node ids.
        /// </summary>
        public void SetNodeIds(int[] nodeIds)
        {
            this.NodeIds = nodeIds;
        }

        /// <summary>
        /// Note the argument order: i becomes Col and j becomes Row.
        /// </summary>
        public Cell(Grid grid, int id, int i, int j, int type)
        {
            Grid = grid;
            ID = id;
            Col = i;
            Row = j;
            Code = type;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Neighbors runs clockwise from index 0 = SW; even slots are corner neighbours and odd
        /// slots edge neighbours, which AutoRotate relies on. Each getter hides an inactive
        /// neighbour, while the setter stores any value.
        /// </summary>
        public Cell SouthWest
        {
            get { return Neighbors[0] != null && Neighbors[0].IsActive ? Neighbors[0] : null; }
            set => Neighbors[0] = value;
        }
        public Cell West
        {
            get { return Neighbors[1] != null && Neighbors[1].IsActive ? Neighbors[1] : null; }
            set => Neighbors[1] = value;
        }
        public Cell NorthWest
        {
            get { return Neighbors[2] != null && Neighbors[2].IsActive ? Neighbors[2] : null; }
            set => Neighbors[2] = value;
        }
        public Cell North
        {
            get { return Neighbors[3] != null && Neighbors[3].IsActive ? Neighbors[3] : null; }
            set => Neighbors[3] = value;
        }
        public Cell NorthEast
        {
            get { return Neighbors[4] != null && Neighbors[4].IsActive ? Neighbors[4] : null; }
            set => Neighbors[4] = value;
        }
        public Cell East
        {
            get { return Neighbors[5] != null && Neighbors[5].IsActive ? Neighbors[5] : null; }
            set => Neighbors[5] = value;
        }
        public Cell SouthEast
        {
            get { return Neighbors[6] != null && Neighbors[6].IsActive ? Neighbors[6] : null; }
            set => Neighbors[6] = value;
        }
        public Cell South
        {
            get { return Neighbors[7] != null && Neighbors[7].IsActive ? Neighbors[7] : null; }
            set => Neighbors[7] = value;
        }

        /// <summary>
        /// Places the annotation at the water surface (BELV + Depth), not at the bed.
        /// </summary>
        public Annotation Location()
        {
            return new Annotation(Xc, Yc, SurfaceElevation);
        }

        /// <summary>
        /// The setter flips bit 1 only when the stored state differs, so other bits survive; e.g.
        /// Masks = 3 with MaskedWest = false gives 3 ^ 1 = 2.
        /// </summary>
        public bool MaskedWest
        {
            get => (Masks & 1) > 0;
            set => Masks = (((Masks & 1) > 0) == value) ? Masks : Masks ^ 1;
        }
        public bool MaskedSouth
        {
            get => (Masks & 2) > 0;
            set => Masks = (((Masks & 2) > 0) == value) ? Masks : Masks ^ 2;
        }
        /// <summary>
        /// Water-surface elevation: bed elevation plus depth.
        /// </summary>
        public float SurfaceElevation => BELV + Depth;
        /// <summary>
        /// Computed value used to determine if cell has a value selected or is within a
        /// plane, polyline or polygon.
        /// </summary>
        public float SelectionHeight
        {
            // Zero means unset: the first read stores SurfaceElevation, so assigning exactly 0 is
            // replaced by the surface on the next read.
            get
            {
                if (selec_height == 0)
                {
                    selec_height = SurfaceElevation;
                }
                return selec_height;
            }
            set => selec_height = value;
        }
        /// <summary>
        /// Signed area in metres squared, recomputed from the corners on every read.
        /// </summary>
        public double Area => GetArea();
        /// <summary>
        /// Reading rebuilds the angle from the direction cosines; writing recomputes all four
        /// cosines through ComputeRotation.
        /// </summary>
        public double Angle { get => ComputeAngle(); set => ComputeRotation(value); }
        #endregion

        #region Methods
        /// <summary>
        /// Clears the mask bits and zeroes the three face parameters on both faces.
        /// </summary>
        public void ClearMasks()
        {
            ClearWestMasks();
            ClearSouthMasks();
        }

        public void ClearWestMasks()
        {
            MaskedWest = false;
            BLANCHORU = 0;
            BLDRAFTU = 0;
            BLSILLU = 0;
        }

        public void ClearSouthMasks()
        {
            MaskedSouth = false;
            BLANCHORV = 0;
            BLDRAFTV = 0;
            BLSILLV = 0;
        }
        /// <summary>
        /// Returns the shortest of the four sides, in metres. Geographic nodes are first converted
        /// with the mean node latitude as reference; e.g. sides 10, 12, 10, 12 give 10.
        /// </summary>
        public double Radius(EVRALIX.Common.OpenGL.Viewer viewer)
        {
            (double x, double y)[] nodes = new (double X, double Y)[4];
            double refLatitude = (Nodes[0].y + Nodes[1].y + Nodes[2].y + Nodes[3].y) / 4;
            if (Grid.ISWGS84 == 1)
            {
                for (int i = 0; i < 4; i++)
                {
                    nodes[i] = EVRALIX.Common.Geometry.Geometry.LatLonToMeters(Nodes[i].x, Nodes[i].y, refLatitude);
                } 
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    nodes[i] = (Nodes[i].x, Nodes[i].y);
                } 
                // No transform
            }

            var d1 = Distance(nodes[0], nodes[1]);
            var d2 = Distance(nodes[1], nodes[2]);
            var d3 = Distance(nodes[2], nodes[3]);
            var d4 = Distance(nodes[3], nodes[0]);
            var radius = Math.Min(Math.Min(d1, d2), Math.Min(d3, d4));
            return radius;
        }

        /// <summary>
        /// Plain Euclidean distance, so inputs must already be in metres.
        /// </summary>
        double Distance((double X, double Y) a, (double X, double Y) b)
        {
            var x = a.X - b.X;
            var y = a.Y - b.Y;
            return Math.Sqrt(x * x + y * y);
        }
        /// <summary>
        /// Returns [0] = x values and [1] = y values of the four nodes. A null Grid makes the ?.
        /// comparison false, so the nodes come back untransformed.
        /// </summary>
        public double[][] GetUtmCorners()
        {
            var xyArray = new double[2][];
            xyArray[0] = new double[4];
            xyArray[1] = new double[4];

            if (Grid?.ISWGS84 == 1)
            {
                // The UTM zone comes from the cell centre, so all four corners share one zone even
                // near a zone edge.
                var trans = new Projection();
                trans.Zone = Projection.UtmZone(Xc, Yc);
                for (int i = 0; i < 4; i++)
                {
                    trans.Geo_2_UTM(Nodes[i].x, Nodes[i].y, ref xyArray[0][i], ref xyArray[1][i]);
                }
            }
            else
            {
                // No transform
                for (int i = 0; i < 4; i++)
                {
                    xyArray[0][i] = Nodes[i].x;
                    xyArray[1][i] = Nodes[i].y;
                }
            }
            return xyArray;
        }

        /// <summary>
        /// Rebuilds an ideal rectangle from the centre, DX, DY and the direction cosines rather
        /// than reading Nodes. At angle 0 (CUE = CVN = 1, CUN = CVE = 0) the corners are SW, NW,
        /// NE, SE, e.g. centre (0,0), DX 10, DY 4 gives (-5,-2), (-5,2), (5,2), (5,-2).
        /// </summary>
        public double[][] CellCornersRect(bool isGeographic)
        {
            // Figure out terms from the equations x+h*(au-bv), y+h*(bx+ay)
            double XC = Xc;
            double YC = Yc;
            double[] XX = new double[4];
            double[] YY = new double[4];
            Projection trans = new Projection();
            // DX and DY are metres, so a geographic centre is moved to UTM before the offsets are
            // added and the corners are moved back afterwards.
            if (isGeographic)
            {
                trans.Zone = Projection.UtmZone(Xc, Yc);
                // Transform the coordinates to easting/nothing
                trans.Geo_2_UTM(Xc, Yc, ref XC, ref YC);
            }
            XX[0] = XC - 0.5 * (DX * CUE + DY * CVE);
            YY[0] = YC - 0.5 * (DX * CUN + DY * CVN);
            XX[1] = XC - 0.5 * (DX * CUE - DY * CVE);
            YY[1] = YC - 0.5 * (DX * CUN - DY * CVN);
            XX[2] = XC + 0.5 * (DX * CUE + DY * CVE);
            YY[2] = YC + 0.5 * (DX * CUN + DY * CVN);
            XX[3] = XC + 0.5 * (DX * CUE - DY * CVE);
            YY[3] = YC + 0.5 * (DX * CUN - DY * CVN);
            // Transform back to geographic
            var xyArray = new double[2][];
            xyArray[0] = new double[4];
            xyArray[1] = new double[4];
            for (int i = 0; i < 4; i++)
            {
                xyArray[0][i] = XX[i];
                xyArray[1][i] = YY[i];
            }
            if (isGeographic)
            {
                for (int i = 0; i < 4; i++)
                {
                    trans.UTM_2_Geo(XX[i], YY[i], out xyArray[0][i], out xyArray[1][i]);
                }
            }

            return xyArray;
        }
        /// <summary>
        /// Signed area from the corner coordinates
        /// </summary>
        /// <returns>Area in m^2</returns>
        public double GetArea()
        {
            // Sums (x_i - x_{i-1})(y_i + y_{i-1}) over the four edges and halves it. For the unit
            // square (0,0), (0,1), (1,1), (1,0), only the top edge contributes 2, giving +1; the
            // reverse order gives -1.
            double area = 0;
            var corners = GetUtmCorners();
            var xc = corners[0];
            var yc = corners[1];
            int im1 = 3;
            for (int i = 0; i < 4; i++)
            {
                area += (xc[i] - xc[im1]) * (yc[i] + yc[im1]);
                im1 = i;
            }

            return 0.5 * area;
        }

        /// <summary>
        /// Nominal area from the stored sizes, which can differ from GetArea for a skewed quad.
        /// </summary>
        public double CellArea() => DX * DY;

        /// <summary>
        /// Derives DX, DY and the angle from the projected corners, then sets Angle, which rewrites
        /// all four direction cosines.
        /// </summary>
        public void ComputeDXDY() //Compiled Sept 2016
        {
            // Get the corners
            var cc = GetUtmCorners();
            var xc = cc[0];
            var yc = cc[1];

            double ar = 0;
            int im1 = 3;
            for (int i = 0; i < 4; i++)
            {
                ar += (xc[i] - xc[im1]) * (yc[i] + yc[im1]);
                im1 = i;
            }
            // Signed area, computed the same way as GetArea; only its magnitude is used below.
            ar /= 2f;

            // u side runs node 0 to node 3 (the south edge in SW, NW, NE, SE order); v side runs
            // node 1 to node 2 (the north edge).
            double dxu = xc[3] - xc[0];
            double dyu = yc[3] - yc[0];
            double dlu = Math.Sqrt(dxu * dxu + dyu * dyu);
            double psiu = Math.Atan2(dyu, dxu);

            double dxv = xc[2] - xc[1];
            double dyv = yc[2] - yc[1];
            double dlv = Math.Sqrt(dxv * dxv + dyv * dyv);
            double psiv = Math.Atan2(dyv, dxv);


            // DX averages the two opposite edge lengths, and DY is set so that DX*DY equals the
            // true area. E.g. a 10 by 4 rectangle gives DX 10 and DY 40/10 = 4.
            DX = (float)(dlu + dlv) / 2;
            DY = (float)(Math.Abs(ar) / DX);
            // angle between u and v
            double psi = 0.5 * (psiu + psiv); /* average the angles to align with the edges */
            // Averaging angles across the ±180° cut would point the wrong way. E.g. psiu = 179°
            // and psiv = -179° average to 0°, and adding π gives 180°.
            if (Math.Sign(psiu) != Math.Sign(psiv) && Math.Abs(psiu) > Math.PI / 2)
            {
                // psiu in first quadrant 
                // psiv in fourth quadrant 
                // psi -psiv approaches pi
                psi += Math.PI; /* add PI to align with the current direction */
            }
            psi *= (180 / Math.PI);
            // Normalises the result into the range 0 to below 360 degrees.
            while (psi < 0) { psi += 360; }
            while (psi >= 360) { psi -= 360; }

            Angle = psi;
        }

        /// <summary>
        /// Stores the rotation as direction cosines. E.g. 90° gives CUE ≈ 0, CUN = 1, CVE = -1, CVN
        /// ≈ 0, so the v axis is u turned by +90°.
        /// </summary>
        public void ComputeRotation(double value)
        {
            double psi = value * Math.PI / 180;
            CUE = (float)Math.Cos(psi);
            CUN = (float)Math.Sin(psi);
            CVE = -CUN;
            CVN = CUE;
        }

        /// <summary>
        /// Inverts ComputeRotation. With cosines from a 200° rotation, both atan2 calls give -160°,
        /// the average stays -160°, and normalising adds 360 to return 200.
        /// </summary>
        public double ComputeAngle()
        {
            double psiu = Math.Atan2(CUN, CUE);
            double psiv = Math.Atan2(-CVE, CVN);
            double psi = 0.5 * (psiu + psiv); /* average the angles to align with the edges */
            if (Math.Sign(psiu) != Math.Sign(psiv) && Math.Abs(psiu) > Math.PI / 2)
            {
                // psiu in first quadrant 
                // psiv in fourth quadrant 
                // psi -psiv approaches pi
                psi += Math.PI; /* add PI to align with the current direction */
            }
            psi *= (180 / Math.PI);
            while (psi < 0) { psi += 360; }
            while (psi >= 360) { psi -= 360; }

            return psi;
        }

        /// <summary>
        /// Reverse the orientation (clockwise/counter-clockwise)
        /// </summary>
        public void Reverse()
        {
            (double x, double y)[] N = new (double X, double Y)[4];
            // Maps index i to 3 - i, swapping 0 with 3 and 1 with 2. This flips the corner order
            // and the GetArea sign; DX, DY and the cosines are then recomputed.
            float[] z = new float[4];
            for (int i = 0; i < 4; i++)
            {
                int j = 3 - i;
                N[j] = Nodes[i];
                z[j] = Zn[i];
            }

            Nodes = N;
            Zn = z;

            ComputeDXDY();
        }

        /// <summary>
        /// Moves each corner one slot up (node 0 goes to slot 1, node 3 to slot 0) and then
        /// recomputes DX, DY and the cosines from the new order.
        /// </summary>
        public void Rotate()
        {
            (double x, double y)[] N = new (double X, double Y)[4];
            float[] z = new float[4];
            for (int i = 0; i < 4; i++)
            {
                int j = (i + 1) % 4;
                N[j] = Nodes[i];
                z[j] = Zn[i];
            }

            Nodes = N;
            Zn = z;

            ComputeDXDY();
        }

        /// <summary>
        /// Rotate the coordinates to align the cell order with that of its neighbors.
        /// </summary>
        /// <param name="isGeographic">Supports Lon/Lat or UTM</param>
        /// <param name="updateDxDy">Recalculates DX and DY for current angle by averaging the lengths of u and v sides</param>
        public void AutoRotate(bool isGeographic, bool updateDxDy = false)
        {
            double[,] cs = new double[8, 2];
            // A negative area means the opposite winding, so the nodes are reversed first to make
            // the four cyclic shifts below comparable.
            double ar = Area;
            if (ar < 0)
            {
                // Flip so that counter-clockwis
                Reverse();
            }
            for (int i = 0; i < 8; i++)
            {
                if (Neighbors[i] != null)
                {
                    cs[i, 0] = 0.5 * (Xc + Neighbors[i].Xc);
                    cs[i, 1] = 0.5 * (Yc + Neighbors[i].Yc);
                }
            }
            double wmin = double.MaxValue;
            double x, y;
            double x2, y2;
            double ds;
            int kmin = -1;
            // Tries each of the four cyclic starting corners k. For edge side i, corner node i1 is
            // compared with the midpoint toward corner neighbour 2i, and the midpoint of edge
            // i1–i2 with the midpoint toward edge neighbour 2i+1; squared distances are summed.
            for (int k = 0; k < 4; k++)
            {
                ds = 0;

                for (int i = 0; i < 4; i++)
                {
                    int i1 = (k + i) % 4;
                    int i2 = (k + i + 1) % 4;
                    // Reads the Neighbors array directly, so inactive neighbours count here,
                    // unlike the filtered direction properties.
                    if (Neighbors[2 * i] != null)
                    {
                        x = 0.5 * (Xc + Neighbors[2 * i].Xc);
                        y = 0.5 * (Yc + Neighbors[2 * i].Yc);
                        x2 = Nodes[i1].x - x;
                        y2 = Nodes[i1].y - y;
                        ds += x2 * x2 + y2 * y2;
                    }
                    if (Neighbors[2 * i + 1] != null)
                    {
                        x = 0.5 * (Xc + Neighbors[2 * i + 1].Xc);
                        y = 0.5 * (Yc + Neighbors[2 * i + 1].Yc);
                        x2 = 0.5 * (Nodes[i1].x + Nodes[i2].x) - x;
                        y2 = 0.5 * (Nodes[i1].y + Nodes[i2].y) - y;
                        ds += x2 * x2 + y2 * y2;
                    }
                }

                // A strict comparison keeps the first best k. With no neighbours every ds is 0, so
                // k = 0 wins and the order is unchanged.
                if (wmin > ds) { wmin = ds; kmin = k; }
            }

            (double x, double y)[] N = new (double X, double Y)[4];
            float[] z = new float[4];
            // The centre is reset to the mean of the reordered nodes, which moves Xc and Yc if
            // they were not already that mean.
            Xc = 0;
            Yc = 0;
            for (int i = 0; i < 4; i++)
            {
                int j = (kmin + i) % 4;
                N[i] = Nodes[j];
                z[i] = Zn[j];
                Xc += N[i].x;
                Yc += N[i].y;
            }

            Nodes = N;
            Zn = z;
            Xc /= 4;
            Yc /= 4;

            // DX, DY and the cosines are recomputed only on request, because the corner order they
            // depend on has just changed.
            if (updateDxDy)
            {
                ComputeDXDY();
            }
            CellCornersRect(isGeographic);
        }

        /// <summary>
        /// Reverses a negative-area cell, then shifts node labels one slot down, up to four times,
        /// while any neighbour test below reports a match.
        /// </summary>
        public void RotateCorners()
        {
            // Rotate node labels until do not match the edges
            // Otherwise hard to know which edges to use for computing normals.
            double ar = Area;
            if (ar < 0)
            {
                // Flip so that counter-clockwis
                Reverse();
            }
            for (int j = 0; j < 4; j++)
            {
                // Searching for a match
                bool isMatch = false;
                // IsBetween returns false for a null or inactive neighbour, so a missing neighbour
                // in any tested direction counts as a match and triggers another shift.
                if (!isMatch)
                {
                    if ((!IsBetween(East, 2) && !IsBetween(East, 3)))
                        isMatch = true;
                }
                if (!isMatch)
                {
                    if ((!IsBetween(North, 1) && !IsBetween(North, 2)))
                        isMatch = true;
                }
                if (!isMatch)
                {
                    if ((!IsBetween(West, 0) && !IsBetween(West, 1)))
                        isMatch = true;
                }
                if (!isMatch)
                {
                    if ((!IsBetween(South, 0) && !IsBetween(South, 3)))
                        isMatch = true;
                }
                if (!isMatch)
                {
                    if ((!IsBetween(SouthWest, 0)))
                        isMatch = true;
                }
                if (!isMatch)
                {
                    if ((!IsBetween(NorthWest, 1)))
                        isMatch = true;
                }
                if (!isMatch)
                {
                    if ((!IsBetween(NorthEast, 2)))
                        isMatch = true;
                } 
                if (!isMatch)
                {
                    if ((!IsBetween(SouthEast, 3)))
                        isMatch = true;
                }
                // The loop stops only when every tested corner lies between this centre and its
                // neighbour's centre on some axis. If that never happens, four shifts return the
                // nodes to their starting order.
                if (!isMatch)
                    break;

                (double x, double y)[] N = new (double X, double Y)[4];
                float[] z = new float[4];
                // N[i] takes Nodes[i + 1], the opposite direction to Rotate, and Zn moves with it.
                for (int i = 0; i < 4; i++)
                {
                    int j2 = (i + 1) % 4;
                    N[i] = Nodes[j2];
                    z[i] = Zn[j2];
                }

                Nodes = N;
                Zn = z;
            }
        }
        /// <summary>
        /// Returns area in square meters if using actual, assypmtotic cell area if using transformed coordinates
        /// </summary>
        public double ComputeArea() //Compiled Sept 2016
        {
            // Same signed-area sum as GetArea but on raw node coordinates, so a geographic cell
            // yields squared degrees rather than square metres.
            double area = 0;
            int im1 = 3;
            for (int i = 0; i < 4; i++)
            {
                area += (Nodes[i].x - Nodes[im1].x) * (Nodes[i].y + Nodes[im1].y);
                im1 = i;
            }

            area /= 2f;
            return area;
        }

        /// <summary>
        /// Rebuilds the corners as a DX by DY rectangle around the fixed centre, aligned with the
        /// average direction to the active E, W, N and S neighbours; Zn is left as is.
        /// </summary>
        public void MakeValid()
        {
            // Efficient cells please
            var ar = GetArea();
            if (ar < 0)
            {
                Reverse();
                ar = GetArea();
            }
            // A non-positive size cannot place corners, so the cell is logged and left unchanged.
            if (DX <= 0 || DY <= 0)
            {

                Console.WriteLine($"Cell {ID}, DX={DX:F2}, DY={DY:F2}");
                return;
            }

            int c = 0;

            double cosA = 0, sinA = 0;

            // Adds the unit vector from c1 to c2. For d = 1, a north–south pair, it is turned by
            // -90° so it points along the cell's x axis; e.g. a neighbour straight north adds (1,
            // 0), the same as one straight east.
            Action<Cell, Cell, int> A = (Cell c1, Cell c2, int d) =>
            {
                if (c1 != null && c2 != null)
                {
                    double X = c2.Xc - c1.Xc;
                    double Y = c2.Yc - c1.Yc;
                    double L = Math.Sqrt(X * X + Y * Y);
                    if (d == 1)
                    {
                        cosA += Y / L;
                        sinA += -X / L;
                    }
                    else
                    {
                        cosA += X / L;
                        sinA += Y / L;
                    }
                    ++c;
                }
            };

            // Approximate direction using neighbors
            A(this, East, 0);
            A(West, this, 0);
            A(this, North, 1);
            A(South, this, 1);

            // With no active E, W, N or S neighbour, c is 0 and the nodes are left as they are.
            // A zero-length pair gives NaN.
            if (c == 0)
            {
                return;
            }
            // The summed vectors are averaged but not rescaled to unit length, so neighbours that
            // disagree in direction shrink the rebuilt rectangle.
            cosA /= c;
            sinA /= c;

            // recompute coordinates based on dx, dy and average direction
            (double x, double y)[] nodes = new (double X, double Y)[4];
            // Same corner order as CellCornersRect: with cosA = 1 and sinA = 0 the corners are SW,
            // NW, NE, SE at ±DX/2 and ±DY/2 from the centre.
            nodes[0] = ((Xc - 0.5 * (DX * cosA - DY * sinA)), (Yc - 0.5 * (DX * sinA + DY * cosA)));
            nodes[1] = ((Xc - 0.5 * (DX * cosA + DY * sinA)), (Yc - 0.5 * (DX * sinA - DY * cosA)));
            nodes[2] = ((Xc + 0.5 * (DX * cosA - DY * sinA)), (Yc + 0.5 * (DX * sinA + DY * cosA)));
            nodes[3] = ((Xc + 0.5 * (DX * cosA + DY * sinA)), (Yc + 0.5 * (DX * sinA - DY * cosA)));
            Nodes = nodes;
        }

        /// <summary>
        /// Transforms the four nodes in place and resets the centre to their mean; a null transform
        /// leaves everything unchanged, and DX, DY and the cosines are not updated.
        /// </summary>
        public void ConvertToCoordSys(ICoordinateTransformation? trans)
        {
            if (trans is not null)
            {
                var n = 4;
                Xc = 0;
                Yc = 0;
                for (int j = 0; j < n; j++)
                {
                    var (x, y) = Cartography.Transform(trans, Nodes[j].x, Nodes[j].y);
                    Nodes[j] = (x, y);
                    Xc += Nodes[j].x;
                    Yc += Nodes[j].y;
                }

                Xc /= n;
                Yc /= n;
            }
        }

        /// <summary>
        /// True when node idx lies strictly between this centre and the neighbour's centre on x or
        /// on y; false for a null neighbour.
        /// </summary>
        private bool IsBetween(Cell? cell, int idx) => cell != null && (IsBetween(Nodes[idx].x, Xc, cell.Xc) || IsBetween(Nodes[idx].y, Yc, cell.Yc));

        /// <summary>
        /// Strict in both directions, so a value equal to either end, or equal ends, returns false.
        /// </summary>
        private bool IsBetween(double value, double value1, double value2) => (value > value1 && value < value2) || (value > value2 && value < value1);

        #region ICellData
        /// <summary>
        /// Uses the bed elevation as z; Center can give the water surface instead.
        /// </summary>
        public EVRALIX.Common.Geometry.Point3D Centroid => new Common.Geometry.Point3D(Xc, Yc, BELV);

        /// <summary>
        /// isBottom false adds Depth, giving the water surface, before the offset is added.
        /// </summary>
        public EVRALIX.Common.Geometry.Point3D Center(bool isBottom, float offset = 0f)
        {
            var z = BELV + (isBottom ? 0 : Depth) + offset;
            return new EVRALIX.Common.Geometry.Point3D(Xc, Yc, z);
        }

        /// <summary>
        /// Closes the ring by repeating node 0 as the fifth point, with each node's own elevation
        /// as z.
        /// </summary>
        public EVRALIX.Common.Geometry.Polyline3D Polygon()
        {
            var polyline = new EVRALIX.Common.Geometry.Polyline3D();
            for (int i = 0; i < 5; i++)
            {
                int j = i % 4;
                polyline.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[j].x, Nodes[j].y, Zn[j]));
            }

            return polyline;
        }

        /// <summary>
        /// Unit square in column–row index space, closed, named "Col, Row", e.g. (3,5) to (4,6) for
        /// Col 3, Row 5.
        /// </summary>
        public Polyline3D CellMap()
        {
            var polyline = new Polyline3D();
            polyline.Name = Col.ToString() + ", " + Row.ToString();
            polyline.Add(new EVRALIX.Common.Geometry.Point3D(Col, Row, 0));
            polyline.Add(new EVRALIX.Common.Geometry.Point3D(Col, Row + 1, 0));
            polyline.Add(new EVRALIX.Common.Geometry.Point3D(Col + 1, Row + 1, 0));
            polyline.Add(new EVRALIX.Common.Geometry.Point3D(Col + 1, Row, 0));
            polyline.Add(new EVRALIX.Common.Geometry.Point3D(Col, Row, 0));
            polyline.ShowMarkers = false;
            return polyline;
        }

        /// <summary>
        /// Assumes Cell has same number of nodes as polygon, i.e., Nodes.Lenth = liat.Length
        /// </summary>
        public bool Contains(double Xp, double Yp, bool winding = false)
        {
            // Handle Point inside polygon
            var nPoints = Nodes.Length;
            double X, Y;
            // Walks each edge from the previous vertex (Xj, Yj) to the current one, counting only
            // edges that cross the horizontal line through Yp to the right of Xp.
            var (Xj, Yj) = Nodes[nPoints - 1];
            var yPos = Yj >= Yp;
            var windingNumber = 0;
            bool isInside = false;
            for (int i = 0; i < nPoints; i++)
            {
                (X, Y) = Nodes[i];
                bool Ypos = Y >= Yp;
                if (yPos != Ypos)
                {
                    // When both ends lie on the same side of Xp, the edge counts only if both are
                    // at or right of Xp; otherwise the crossing x is interpolated and compared
                    // with Xp.
                    bool getsmaller = Xj >= Xp;
                    if (getsmaller == (X >= Xp))
                    {
                        if (winding)
                        {
                            if (getsmaller)
                                windingNumber += yPos ? -1 : 1;
                        }
                        else
                        {
                            if (getsmaller)
                            {
                                isInside = !isInside;
                            }
                        }
                    }
                    else if (X - (Y - Yp) * (Xj - X) / (Yj - Y) >= Xp)
                    {
                        // A downward crossing (previous end above) subtracts one and an upward one
                        // adds one. E.g. point (0.5, 0.5) in the unit square crosses only the x =
                        // 1 edge, so it is inside by either rule.
                        if (winding)
                            windingNumber += yPos ? -1 : 1;
                        else
                        {
                            isInside = !isInside;
                        }
                    }
                }
                yPos = Ypos;
                Xj = X;
                Yj = Y;
            }
            // Non-zero winding means inside, so a self-overlapping outline can differ from the
            // even–odd result.
            if (winding)
                isInside = windingNumber != 0;
            return isInside;
        }

        /// <summary>
        /// Outlines the cell at a single z level from the GetPoints outline, passing each vertex
        /// through the viewer with the optional transform.
        /// </summary>
        public void Draw(EVRALIX.Common.OpenGL.Viewer viewer, ICoordinateTransformation? trans, float level)
        {
            if (!IsActive) return;

            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.LineLoop);
            var points = GetPoints();
            for (int i = 0; i < points.Count; i++)
            {
                viewer.Vertex(points[i].X, points[i].Y, level, trans);
            }
            OpenTK.Graphics.OpenGL.GL.End();
        }
        /// <summary>
        /// Draws the cell in a single color
        /// </summary>
        /// <param name="mode">0=Polygon, 1=Outline, 2=Lines</param>
        public void Draw(EVRALIX.Common.OpenGL.Viewer viewer, ICoordinateTransformation? trans, Color color, float level, int mode = 0)
        {
            if (!IsActive) return;

            OpenTK.Graphics.OpenGL.GL.Color4(color);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            OpenTK.Graphics.OpenGL.GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactor.SrcAlpha, OpenTK.Graphics.OpenGL.BlendingFactor.OneMinusSrcAlpha);
            var points = GetPoints();
            // Mode 1 draws an outline. Otherwise a 5-point quad outline starts Quads and a 4-point
            // triangle outline starts Triangles, both blended by the colour's alpha.
            if (mode == 1)
            {
                OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.LineLoop);
            }
            else if (points.Count == 5)
            {
                OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Quads);
            }
            else if (points.Count == 4)
            {
                OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Triangles);
            }
            for (int i = 0; i < points.Count; i++)
            {
                viewer.Vertex(points[i].X, points[i].Y, level, trans);
            }
            OpenTK.Graphics.OpenGL.GL.End();
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
        }

        /// <summary>
        ///  Converts the points for triangular cells into to quads to shade back in same direction
        /// which also corrects for winging team.
        /// </summary>
        /// <param name="useCorner">Uses the cell nodes; otherwise the rectangle from the cell center, size and rotation</param>
        public List<Point3D> GetPoints(bool useCorner = true)
        {
            // With useCorner false, the outline is the ideal rectangle from CellCornersRect,
            // closed by repeating its first corner, and Grid must be set.
            List<EVRALIX.Common.Geometry.Point3D> pts = new();
            if (!useCorner)
            {
                var corners = CellCornersRect(Grid.ISWGS84 == 1);
                for (int i = 0; i < 5; i++)
                {
                    pts.Add(new Point3D(corners[0][i % 4], corners[1][i % 4]));
                }
                return pts;
            }

            // Codes 1 to 4 give a triangle plus a repeat of its first point: code 1 drops node 2,
            // code 2 drops node 3, code 3 drops node 0, code 4 drops node 1.
            switch (Code)
            {
                case 3:
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[1].x, Nodes[1].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[2].x, Nodes[2].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[3].x, Nodes[3].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[1].x, Nodes[1].y));
                    break;
                case 4:
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[2].x, Nodes[2].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[3].x, Nodes[3].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[0].x, Nodes[0].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[2].x, Nodes[2].y));
                    break;
                case 1:
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[0].x, Nodes[0].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[1].x, Nodes[1].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[3].x, Nodes[3].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[0].x, Nodes[0].y));
                    break;
                case 2:
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[0].x, Nodes[0].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[1].x, Nodes[1].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[2].x, Nodes[2].y));
                    pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[0].x, Nodes[0].y));
                    break;
                // Any other code gives the four nodes closed by node 0, five points in all.
                default:
                    for (int i = 0; i < 5; i++)
                    {
                        var idx = (i > 3 ? i - 4 : i);
                        pts.Add(new EVRALIX.Common.Geometry.Point3D(Nodes[idx].x, Nodes[idx].y));
                    }
                    break;
            }

            return pts;
        }

        /// <summary>
        /// Mirrors the GetPoints index pattern for each Code, so colors[k] matches points[k]; c
        /// must hold at least four entries.
        /// </summary>
        public List<Color> GetColors(Color[] c)
        {
            List<Color> colors = new List<Color>();
            switch (Code)
            {
                case 3:
                    colors.Add(c[1]);
                    colors.Add(c[2]);
                    colors.Add(c[3]);
                    colors.Add(c[1]);
                    break;
                case 4:
                    colors.Add(c[2]);
                    colors.Add(c[3]);
                    colors.Add(c[0]);
                    colors.Add(c[2]);
                    break;
                case 1:
                    colors.Add(c[0]);
                    colors.Add(c[1]);
                    colors.Add(c[3]);
                    colors.Add(c[0]);
                    break;
                case 2:
                    colors.Add(c[0]);
                    colors.Add(c[1]);
                    colors.Add(c[2]);
                    colors.Add(c[0]);
                    break;
                default:
                    for (int i = 0; i < 5; i++)
                    {
                        var idx = (i > 3 ? i - 4 : i);
                        colors.Add(c[idx]);
                    }
                    break;
            }
            return colors;
        }

        /// <summary>
        /// Emits nodes 0 to 3 and then node 0 again, each with its own corner colour, all at one z
        /// level.
        /// </summary>
        public void Draw(EVRALIX.Common.OpenGL.Viewer viewer, ICoordinateTransformation? trans, Color[] color, float level)
        {
            if (!IsActive) return;

            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Quads);
            for (int k = 0; k < 5; k++)
            {
                var idx = (k > 3 ? k - 4 : k);
                OpenTK.Graphics.OpenGL.GL.Color3(color[idx]);
                viewer.Vertex(Nodes[idx].x, Nodes[idx].y, level, trans);
            }
            OpenTK.Graphics.OpenGL.GL.End();
        }

        public void Draw(EVRALIX.Common.OpenGL.Viewer viewer, ICoordinateTransformation? trans, Color[] color, float[] levels)
        {
            if (!IsActive) return;
            // Chooses the fan start so the quad splits along the diagonal with the smaller level
            // difference. E.g. levels {0, 5, 10, 5}: |10 - 0| = 10 beats |5 - 5| = 0, so m = 1 and
            // triangles share diagonal 1–3.
            int m = Math.Abs(levels[2] - levels[0]) > Math.Abs(levels[3] - levels[1]) ? 1 : 0;
            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.TriangleFan);
            for (int k = 0; k < 4; k++)
            {
                var idx = (k + m) % 4;
                OpenTK.Graphics.OpenGL.GL.Color3(color[idx]);
                viewer.Vertex(Nodes[idx].x, Nodes[idx].y, levels[idx], trans);
            }
            OpenTK.Graphics.OpenGL.GL.End();
        }

        public void Draw(EVRALIX.Common.OpenGL.Viewer viewer, ICoordinateTransformation? trans, Color[] color, float[] values, float[][] normals, int mode = 0)
        {
            if (!IsActive) return;
            int m = Math.Abs(values[2] - values[0]) > Math.Abs(values[3] - values[1]) ? 1 : 0;
            bool isEmpty = false;
            // Draws nothing if any of the first four colours is Empty, Transparent, or has
            // Transparent's ARGB value.
            for (int i = 0; i < 4; i++)
            {
                if (!(color[i] == Color.Empty || color[i] == Color.Transparent))
                {
                    if (color[i].ToArgb() != Color.Transparent.ToArgb())
                    {
                        continue;
                    }
                }
                isEmpty = true;
                break;
            }
            if (!isEmpty)
            {
                OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
                OpenTK.Graphics.OpenGL.GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactor.SrcAlpha, OpenTK.Graphics.OpenGL.BlendingFactor.OneMinusSrcAlpha);

                // Uses the Code-aware outline and its matching colours and draws at z = 0, with
                // the same primitive choice as the single-colour overload.
                var points = GetPoints();
                var colors = GetColors(color);
                if (mode == 1)
                {
                    OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.LineLoop);
                }
                else if (points.Count == 5)
                {
                    OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Quads);
                }
                else if (points.Count == 4)
                {
                    OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Triangles);
                }
                for (int k = 0; k < points.Count; k++)
                {
                    OpenTK.Graphics.OpenGL.GL.Color4(colors[k]);
                    viewer.Vertex(points[k].X, points[k].Y, 0, trans);
                }
                OpenTK.Graphics.OpenGL.GL.End();
                OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            }
        }

        public bool IsPointInside(double Xp, double Yp)
        {
            // Codes 5 and above test against all four nodes. Lower codes use the GetPoints outline
            // minus its closing duplicate, so triangle codes test three points and code 0 tests
            // four.
            if (Code >= 5)
            {
                var xp = new double[4];
                var yp = new double[4];
                for (int i = 0; i < 4; i++)
                {
                    xp[i] = Nodes[i].x;
                    yp[i] = Nodes[i].y;
                }
                return EVRALIX.Common.Geometry.Geometry.InsidePolygon(Xp, Yp, xp, yp, 4);
            }
            var points = GetPoints();
            if (points.Count < 3)
                return false;
            var xpts = new float[points.Count - 1];
            var ypts = new float[points.Count - 1];
            for (int i = 0; i < points.Count - 1; i++)
            {
                xpts[i] = (float)points[i].X;
                ypts[i] = (float)points[i].Y;
            }

            return EVRALIX.Common.Geometry.Geometry.InsidePolygon(Xp, Yp, xpts, ypts, points.Count - 1);
        }

        /// <summary>
        /// Binds this data grid to the given cell and stores it in m_cell, so the Update handler
        /// added here edits that cell and not necessarily this instance.
        /// </summary>
        public void Properties(EvralixControl control, object obj)
        {
            if (control == null || !(obj is Cell)) return;
            m_cell = (Cell)obj;
            var dgv = (System.Windows.Forms.DataGridView)control.Data;
            m_EditCell.BindCell(dgv, m_cell);
            control.Source = obj;
            control.ClearHandler();
            control.Update += PropertiesUpdate;
            control.Button.Enabled = true;
        }

        /// <summary>
        /// Writes the grid values back into the cell stored by Properties, passing Parameters.None.
        /// </summary>
        public void PropertiesUpdate(object sender, EventArgs e)
        {
            if (sender is EvralixControl ctrl)
            {
                var dgv = (System.Windows.Forms.DataGridView)ctrl.Data;
                m_EditCell.UpdateCell(dgv, m_cell, Parameters.None);
            }
        }

        /// <summary>
        /// Builds newline-prefixed lines. L is shown as ID + 1, so IDs are zero-based in storage
        /// and one-based in the report.
        /// </summary>
        public string CellInfo(ICoordinateTransformation? ct)
        {
            // Report some useful data about the cell
            string info = "";
            info += string.Format("\nL = {0}; I,J = {1}, {2}", ID + 1, Col, Row);
            if (Grid is not null && Grid.ISWGS84 == 1)
            {
                var (x, y) = (Xc, Yc);
                // Wraps longitude above 180 before choosing the hemisphere letter; e.g. x = 200
                // becomes -160 and prints 160.000000°W.
                if (x > 180) x -= 360;
                if (y > 90) y -= 180;
                var e = x > 0 ? "E" : "W";
                var n = y > 0 ? "N" : "S";
                info += string.Format("\nLon, Lat: {0:F6}°{2}, {1:F6}°{3}", Math.Abs(x), Math.Abs(y), e, n);
            }
            var (X, Y) = (Xc, Yc);
            (X, Y) = Cartography.Transform(ct, Xc, Yc);
            info += string.Format("\nX, Y (m): {0:F3}, {1:F3}", X, Y);

            info += string.Format("\ndX, dY (m): {0:F3}, {1:F3}", DX, DY);
            return info;

        }

        /// <summary>
        /// Sets bed elevation and depth. When only the elevation changes, the old water surface is
        /// kept, and the depth is finally raised to at least hdry.
        /// </summary>
        public void UpdateBottomDepth(float elev, float depth, double hdry)
        {
            float wse = BELV + Depth;
            // Both values changed: both are taken as given.
            if ((BELV != elev && Depth != depth))
            {
                BELV = elev;
                Depth = depth;
            }
            else if (BELV == elev && Depth != depth)
            {
                Depth = depth;
            }
            else if (BELV != elev && Depth == depth)
            {
                // Only the elevation changed: the depth absorbs the shift. E.g. BELV 2 and Depth 3
                // (surface 5) with elev 1 give BELV 1 and Depth 4.
                BELV = elev;
                Depth = wse - elev;
            }
            // A depth below the dry threshold is raised to it; e.g. a depth of 0.01 with hdry 0.05
            // becomes 0.05.
            if (Depth < hdry)
                Depth = (float)hdry;

            //Note: Bottom Boundary or Layering will not be shifted here. User can decide to move dles, s instead!            
        }

        /// <summary>
        /// Measures the distance from (x, y) to each node and returns the first two node indices of
        /// the order built by SortS_1D_Index.
        /// </summary>
        public void Cell_ClosestSide(double x, double y, out int i1, out int i2)
        {
            double[] dd = new double[4];
            for (int i = 0; i < 4; i++)
            {
                dd[i] = Utilities.HYPOT(Nodes[i].x - x, Nodes[i].y - y);
            }
            int[] ii;
            Utilities.SortS_1D_Index(dd, out ii, false);
            i1 = ii[0];
            i2 = ii[1];
            // Orders the pair so that i1 < i2.
            if (i1 > i2) Utilities.Swap(ref i1, ref i2);
        }

        /// <summary>
        /// Rescales the grid layer fractions over the active layers KL (one-based) through KC so
        /// they sum to 1, and stores the inverse of their sum in ZScale.
        /// </summary>
        public void SetSGZ(int KC)
        {
            float sum = 0;
            // KL - 1 converts to a zero-based index. E.g. Grid.DZC {0.2, 0.3, 0.5}, KL 2, KC 3
            // give sum 0.8 and ZScale 1.25.
            for (int k = KL - 1; k < KC; k++)
            {
                sum += Grid.DZC[k];
            }
            if (sum > 0)
            {
                ZScale = 1f / sum;
                // A fresh array leaves the layers below KL at 0. The example above gives DZC {0,
                // 0.375, 0.625}.
                DZC = new float[KC];
                for (int k = KL - 1; k < KC; k++)
                {
                    DZC[k] += Grid.DZC[k] / sum;
                }
            }
        }
        #endregion

        #region Overridables
        /// <summary>
        /// Routes object equality to the typed overload; a non-Cell argument becomes null and
        /// returns false.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as Cell);
        /// <summary>
        /// Two cells are equal when they have the same run-time type and the same Row and Col; ID
        /// and geometry are ignored.
        /// </summary>
        public bool Equals(Cell? p)
        {
            // If parameter is null return false:
            if (p is null) return false;
            // Optimization for a common success case.
            if (ReferenceEquals(this, p)) return true;
            // If run-time types are not exactly the same, return false.
            if (GetType() != p.GetType()) return false;
            // Return true if the fields match.
            return Row.Equals(p.Row) && Col.Equals(p.Col);
        }

        /// <summary>
        /// Two nulls are equal, and a null left side never equals a non-null right side.
        /// </summary>
        public static bool operator ==(Cell? lhs, Cell? rhs)
        {
            if (lhs is null)
            {
                if (rhs is null)
                {
                    return true;
                }
                // Only the left side is null.
                return false;
            }
            // Equals handles case of null on right side.
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Defined as the negation of ==, so its null rules match.
        /// </summary>
        public static bool operator !=(Cell lhs, Cell rhs) => !(lhs == rhs);

        /// <summary>
        /// Hash is taken from ID alone.
        /// </summary>
        public override int GetHashCode()
        {
            return ID.GetHashCode();

        }

        /// <summary>
        /// Shows the one-based ID followed by column and row, e.g. ID 0 at (3, 5) prints "1 (3,
        /// 5)".
        /// </summary>
        public override string ToString()
        {
            return $"{ID + 1} ({Col}, {Row})";
        }
        #endregion ICellData
        #endregion
    }
}
