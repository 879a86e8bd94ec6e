using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using ProjNet.CoordinateSystems;

namespace EVRALIX.Common.Griding {
    /// <summary>
    /// Two dimensional grid generator.
    /// X[k,j], Y[k,j], Z[k,j] are coordinates of grid node,  k=0,NX,  j=0,NY.
    /// Code[k,j] indicate grid cell type.
    /// If Z==null, then the grid cell is two dimantional.
    /// </summary>
    public class RegularGrid {
        #region Member Variables

        /// <summary>
        /// MouseMoveFocal moves Center by offsetting it by the distance from Center to Controls[0].
        /// </summary>
        public Point3D Center = new Point3D( 0, 0, 0 );
        /// <summary>
        /// LL and UR are opposite corners of the unrotated rectangle that GenerateGrid fills and
        /// ComputeCellSize measures; GetValues sorts each pair, so it does not matter which of the
        /// two holds the smaller value. DrawControl marks both.
        /// </summary>
        public Point3D LL = new Point3D( 0, 0, 0 );
        public Point3D UR = new Point3D( 1, 1, 0 );

        /// <summary>
        /// Node coordinates, sized NX+1 by NY+1 once GenerateGrid or an import finishes. A value of
        /// exactly 0 is read as a missing node by CellValid, DrawGridLines and the inactive case of
        /// DrawGridCells.
        /// </summary>
        public double[,] X;
        public double[,] Y;
        /// <summary>
        /// Only some importers fill Z. GenerateGrid leaves it untouched, while Transpose, FlipI and
        /// FlipJ always replace it with a fresh array that holds zeros where the old one had no
        /// data.
        /// </summary>
        public double[,] Z;
        /// <summary>
        /// Entries in the last row and column start no cell and have no meaning as a type.
        /// </summary>
        public byte[,] Code;
        /// <summary>
        /// NX and NY count cells along i and j, one less than the node counts. Most importers first
        /// read node counts into them and decrement at the end.
        /// </summary>
        public int NX, NY;
        /// <summary>
        /// GenerateGrid uses DX and DY as node spacings. Rotation is in degrees and is applied
        /// about the grid centre.
        /// </summary>
        public double DX, DY, Rotation;
        public int UTMZone;
        protected int m_coordsys = 0;
        /// <summary>
        /// ImportFromCVLGrid reads this flag from the file and, in the three cases it recognizes,
        /// leaves 0 with a projected UTM CoordSys, 1 with geographic WGS84, and 3 with no CoordSys.
        /// </summary>
        public int ISWGS84;
        /// <summary>
        /// DrawGridCells, DrawGridLines and DrawControl do nothing while this is false.
        /// GenerateGrid sets it, and importers set it only when both cell counts end up positive.
        /// </summary>
        public bool Ready = false;
        /// <summary>
        /// Decides whether DrawControl paints the focal marker Controls[0].
        /// </summary>
        public bool ShowFocal = false;
        /// <summary>
        /// Each filler calls Bounds.Check with true only for the first node it places and false
        /// afterwards.
        /// </summary>
        public Bounds Bounds = new Bounds();
        /// <summary>
        /// Index 0 is the focal point, 1, 3, 5 and 7 are the corners, and 2, 4, 6 and 8 are the
        /// edge midpoints in the positions UpdateControlPoints gives them. Importers and
        /// ReadFromFiles set the array to null; after that GetControlAt returns null and
        /// DrawControl draws nothing.
        /// </summary>
        public Marker[] Controls = new Marker[9];
        public bool Visible = true;

        /// <summary>
        /// Each of these events is raised by its marker handler only when a handler is attached.
        /// </summary>
        public EventHandler OnFocalMoved;
        public EventHandler OnControlUpdated;
        public EventHandler OnControlRotated;
        //the coordinate system
        //Easting, Northing, WGS84
        public CoordinateSystem CoordSys;
        public EVRALIX.Common.Mapping.CoordSysOpt CoordSysOpt;
        public bool IsSpatialRef = false;

        /// <summary>
        /// Returns null while the grid has no cells; otherwise builds a new CVL_Grid from the
        /// current X, Y and Code on every read, so no stale copy is kept.
        /// </summary>
        public virtual CVL_Grid CVLGrid {
            get {
                if (NX == 0 || NY == 0) return null;

                CVL_Grid g = new CVL_Grid( 1, false );
                g.SetGridNodes( X, Y, Code );

                return g;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public RegularGrid() {
            // All nine markers start at (0, 0) with their index as the last argument;
            // UpdateControlPoints later moves them onto the grid.
            for (int i = 0; i < 9; i++)
                Controls[i] = new Marker( 0, 0, i );

            // Dragging the focal marker shifts Center.
            Controls[0].OnChanged += this.MouseMoveFocal;
            // The even markers, which are the edge midpoints, rebuild the grid through
            // MouseUpdateGrid.
            for (int i = 2; i < 9; i += 2)
                Controls[i].OnChanged += this.MouseUpdateGrid;

            // The odd markers, which are the corners, go to MouseRotateGrid.
            for (int i = 1; i < 8; i += 2)
                Controls[i].OnChanged += this.MouseRotateGrid;
        }

        /// <summary>
        /// Convert locations from current coordinate system to other system
        /// </summary>
        /// <param name="UTMZ">2 - Cartesian, 3 - UTM, WGS84</param>
        public void ConvertCoordinates(int UTMZ) { }


        /// <summary>
        /// Generate grid nodes and assign grid cell type (code)
        /// </summary>
        public virtual void GenerateGrid() {
            // Axis positions are computed before any rotation. For example, LL.X = 0, UR.X = 10
            // and DX = 2.5 give 0, 2.5, 5, 7.5 and 10, so NX becomes 4.
            double[] valsx = this.GetValues( LL.X, UR.X, DX );
            double[] valsy = this.GetValues( LL.Y, UR.Y, DY );

            NX = valsx.Length - 1;
            NY = valsy.Length - 1;

            // X, Y and Code are reallocated at the new size; Z is left untouched.
            this.X = new double[NX + 1, NY + 1];
            this.Y = new double[NX + 1, NY + 1];
            this.Code = new byte[NX + 1, NY + 1];

            for (int i = 0; i <= NX; i++)
                for (int j = 0; j <= NY; j++) {
                    this.X[i, j] = valsx[i];
                    this.Y[i, j] = valsy[j];
                    // Nodes in the last row or column start no cell, so only nodes with i < NX and
                    // j < NY get code 5.
                    this.Code[i, j] = (byte)((i < NX && j < NY) ? 5 : 0);
                }

            //rotate grid nodes around the center
            double cX = 0.5 * (this.X[0, 0] + this.X[NX, 0]);
            double cY = 0.5 * (this.Y[0, 0] + this.Y[0, NY]);
            // A positive Rotation turns nodes counterclockwise in X-Y about the centre. For
            // example, with Rotation 90 a node 5 units right of the centre ends 5 units above it.
            double cent = this.Rotation * Math.PI / 180.0;
            double sin = Math.Sin( cent );
            double cos = Math.Cos( cent );

            for (int i = 0; i <= NX; i++) {
                for (int j = 0; j <= NY; j++) {
                    double ax = this.X[i, j] - cX;
                    double ay = this.Y[i, j] - cY;

                    this.X[i, j] = cX + ax * cos - ay * sin;
                    this.Y[i, j] = cY + ax * sin + ay * cos;

                    // Bounds restarts at node (0, 0) and then grows over every rotated node.
                    this.Bounds.Check( this.X[i, j], this.Y[i, j], 0, i == 0 && j == 0 );
                }
            }

            Ready = true;
        }

        /// <summary>
        /// Returns evenly spaced values from the smaller end to the larger end. The extra quarter
        /// step still admits a final value that repeated addition pushed slightly past the end,
        /// while a value a full step past the end stays out. DX must be positive for the loop to
        /// finish.
        /// </summary>
        private double[] GetValues(double x1, double x2, double DX) {
            List<double> vals = new List<double>();
            double min = x1 < x2 ? x1 : x2;
            double max = x1 < x2 ? x2 : x1;
            for (double x = min; x <= max + DX / 4; x += DX) {
                vals.Add( x );
            }

            return vals.ToArray();
        }

        //update control points based on current grid points
        public virtual void UpdateControlPoints() {
            // Corner markers go around the index rectangle: 1 at node (0,0), 3 at (NX,0), 5 at
            // (NX,NY) and 7 at (0,NY). Each even marker sits halfway between its two odd
            // neighbours, so 2 is on edge j = 0, 4 on i = NX, 6 on j = NY and 8 on i = 0. Requires
            // X, Y and a non-null Controls.
            this.Controls[1].Assign( this.X[0, 0], this.Y[0, 0] , false );
            this.Controls[2].Assign( 0.5 * (this.X[0, 0] + this.X[NX, 0]), 0.5 * (this.Y[0, 0] + this.Y[NX, 0]) , false );
            this.Controls[3].Assign( this.X[NX, 0], this.Y[NX, 0] , false );
            this.Controls[4].Assign( 0.5 * (this.X[NX, 0] + this.X[NX, NY]), 0.5 * (this.Y[NX, 0] + this.Y[NX, NY]) , false );
            this.Controls[5].Assign( this.X[NX, NY], this.Y[NX, NY] , false );
            this.Controls[6].Assign( 0.5 * (this.X[NX, NY] + this.X[0, NY]), 0.5 * (this.Y[NX, NY] + this.Y[0, NY]) , false );
            this.Controls[7].Assign( this.X[0, NY], this.Y[0, NY] , false );
            this.Controls[8].Assign( 0.5 * (this.X[0, NY] + this.X[0, 0]), 0.5 * (this.Y[0, NY] + this.Y[0, 0]) , false );
        }

        //update grid points based on the locations of control points
        public virtual void UpdateFromControls() {
            if (this.Controls == null || this.Controls.Length < 1) return;
        }

        /// <summary>
        /// Compute cell side sizes with current rotation, based on the LL and UR points of the grid
        /// </summary>
        public virtual void ComputeCellSize() {
            double sizeX, sizeY;
            // Side lengths come from Geometry.Rotate with Rotation, LL and UR. DX and DY change
            // only when the side and the matching cell count are both positive, so a grid without
            // cells keeps its spacing. For example, sizeX = 100 with NX = 4 gives DX = 25.
            Geometry.Geometry.Rotate( this.Rotation, this.LL, this.UR, out sizeX, out sizeY );
            if (sizeX > 0 && this.NX > 0)
                this.DX = sizeX / this.NX;
            if (sizeY > 0 && this.NY > 0)
                this.DY = sizeY / this.NY;
        }

        /// <summary>
        /// Markers are tested in index order and the first one IsClose accepts is returned, so the
        /// lower index wins where markers overlap. Returns null when Controls was cleared or when
        /// nothing is within tol.
        /// </summary>
        public virtual Point3D GetControlAt(PointF point, Graph2D viewer, int tol = 4) {
            if (this.Controls == null) return null;

            for (int i = 0; i < this.Controls.Length; i++) {
                if (this.Controls[i] != null && this.Controls[i].IsClose( point, viewer, tol ))
                    return this.Controls[i];
            }

            return null;
        }

        /// <summary>
        /// Draw grid in different colors based on its cell type
        /// </summary>
        /// <param name="g">Paint graphics</param>
        /// <param name="viewer">Graphical viewer</param>
        /// <param name="pen">Pen</param>
        public virtual void Draw(System.Drawing.Graphics g, Graph2D viewer, Pen pen=null) {
            this.DrawGridCells( g, viewer, null, null);
            this.DrawControl( g, viewer, null );
            // The loop stops at the first cell CellValid accepts and draws two arrows from its
            // node (i, j): red toward (i+1, j) and blue toward (i, j+1). These show the directions
            // in which the indices grow.
            for (int i = 0; i < NX - 1; i++)
                for (int j = 0; j < NY - 1; j++) {
                    if (CellValid( i, j )) {
                        PointF p1 = viewer.ToScreen( new Point3D( this.X[i, j], this.Y[i, j], 0 ) );
                        PointF p2 = viewer.ToScreen( new Point3D( this.X[i + 1, j], this.Y[i + 1, j], 0 ) );
                        PointF p4 = viewer.ToScreen( new Point3D( this.X[i, j + 1], this.Y[i, j + 1], 0 ) );

                        CustomDraw.DrawVector( g, new Pen( Color.Red, 2f ), p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y );
                        CustomDraw.DrawVector( g, new Pen( Color.Blue, 2f ), p1.X, p1.Y, p4.X - p1.X, p4.Y - p1.Y );

                        return;
                    }
                }
        }

        /// <summary>
        /// Grids are drawn with the active pen for cell types 1 to 5 and with the inactive pen for cell types 0 and 9
        /// </summary>
        /// <param name="g"></param>
        /// <param name="viewer"></param>
        public virtual void DrawGridCells(System.Drawing.Graphics g, Graph2D viewer, Pen active=null, Pen inactive=null) {
            // Nothing is drawn until the grid is Ready and has cells in both directions.
            if (!this.Ready || this.NX == 0 || this.NY == 0) return;

            // Default pens are lime green for active cells and a new gray pen for inactive cells.
            if(active==null) active = Pens.LimeGreen;
            if(inactive==null) inactive = new Pen(Color.Gray);

            PointF[] poly;
            for (int i = 0; i < this.NX; i++){
                for (int j = 0; j < this.NY; j++) {
                    // Code alone decides which nodes form the polygon drawn for the cell.
                    switch (this.Code[i, j]) {
                        case 0:
                        case 9:
                            // An inactive cell with any node coordinate of exactly 0 is skipped as
                            // missing, so the padding and holes of merged or imported grids are
                            // not outlined. Active cells get no such test.
                            if (this.X[i, j] == 0 || this.Y[i, j] == 0 || this.X[i + 1, j] == 0 || this.Y[i + 1, j] == 0 ||
                                this.X[i + 1, j + 1] == 0 || this.Y[i + 1, j + 1] == 0 || this.X[i, j + 1] == 0 || this.Y[i, j + 1] == 0) continue;
                            poly = new PointF[4];
                            poly[0] = viewer.ToScreen( new Point3D( this.X[i, j], this.Y[i, j], 0 ) );
                            poly[1] = viewer.ToScreen( new Point3D( this.X[i + 1, j], this.Y[i + 1, j], 0 ) );
                            poly[2] = viewer.ToScreen( new Point3D( this.X[i + 1, j + 1], this.Y[i + 1, j + 1], 0 ) );
                            poly[3] = viewer.ToScreen( new Point3D( this.X[i, j + 1], this.Y[i, j + 1], 0 ) );
                            g.DrawPolygon( inactive, poly );
                            continue;
                        // A full cell is the quadrilateral through nodes (i,j), (i+1,j), (i+1,j+1)
                        // and (i,j+1).
                        case 5:
                            poly = new PointF[4];
                            poly[0] = viewer.ToScreen( new Point3D( this.X[i, j], this.Y[i, j], 0 ) );
                            poly[1] = viewer.ToScreen( new Point3D( this.X[i + 1, j], this.Y[i + 1, j], 0 ) );
                            poly[2] = viewer.ToScreen( new Point3D( this.X[i + 1, j + 1], this.Y[i + 1, j + 1], 0 ) );
                            poly[3] = viewer.ToScreen( new Point3D( this.X[i, j + 1], this.Y[i, j + 1], 0 ) );
                            g.DrawPolygon( active, poly );
                            continue;
                        // Code 1 draws the triangle (i,j), (i+1,j), (i,j+1), leaving out node
                        // (i+1, j+1).
                        case 1:
                            poly = new PointF[3];
                            poly[0] = viewer.ToScreen( new Point3D( this.X[i, j], this.Y[i, j], 0 ) );
                            poly[1] = viewer.ToScreen( new Point3D( this.X[i + 1, j], this.Y[i + 1, j], 0 ) );
                            poly[2] = viewer.ToScreen( new Point3D( this.X[i, j + 1], this.Y[i, j + 1], 0 ) );
                            g.DrawPolygon( active, poly );
                            continue;
                        // Code 2 leaves out node (i+1, j).
                        case 2:
                            poly = new PointF[3];
                            poly[0] = viewer.ToScreen( new Point3D( this.X[i, j], this.Y[i, j], 0 ) );
                            poly[1] = viewer.ToScreen( new Point3D( this.X[i + 1, j + 1], this.Y[i + 1, j + 1], 0 ) );
                            poly[2] = viewer.ToScreen( new Point3D( this.X[i, j + 1], this.Y[i, j + 1], 0 ) );
                            g.DrawPolygon( active, poly );
                            continue;
                        // Code 3 leaves out node (i, j).
                        case 3:
                            poly = new PointF[3];
                            poly[0] = viewer.ToScreen( new Point3D( this.X[i + 1, j], this.Y[i + 1, j], 0 ) );
                            poly[1] = viewer.ToScreen( new Point3D( this.X[i + 1, j + 1], this.Y[i + 1, j + 1], 0 ) );
                            poly[2] = viewer.ToScreen( new Point3D( this.X[i, j + 1], this.Y[i, j + 1], 0 ) );
                            g.DrawPolygon( active, poly );
                            continue;
                        // Code 4 leaves out node (i, j+1).
                        case 4:
                            poly = new PointF[3];
                            poly[0] = viewer.ToScreen( new Point3D( this.X[i, j], this.Y[i, j], 0 ) );
                            poly[1] = viewer.ToScreen( new Point3D( this.X[i + 1, j], this.Y[i + 1, j], 0 ) );
                            poly[2] = viewer.ToScreen( new Point3D( this.X[i + 1, j + 1], this.Y[i + 1, j + 1], 0 ) );
                            g.DrawPolygon( active, poly );
                            continue;
                        // Any other code, such as 6 to 8, is not drawn.
                        default:
                            continue;
                    }
                }
            }
        }

        public virtual void DrawGridLines(System.Drawing.Graphics g, Graph2D viewer, Pen pen=null) {
            // Lines are drawn along j for each i, then along i for each j.
            if (!this.Ready || this.NX == 0 || this.NY == 0) return;

            if (pen == null) pen = Pens.LimeGreen;
            for (int i = 0; i <= this.NX; i++) {
                int j = 0;
                // A node with X or Y exactly 0 becomes PointF.Empty, and a segment with an empty
                // end is skipped, so lines break at missing nodes. A node that projects exactly
                // onto screen point (0, 0) is also empty and breaks the line in the same way.
                PointF p0 = X[i,j]==0 || Y[i,j]==0 ? PointF.Empty :  viewer.ToScreen( new Point3D( this.X[i, j], this.Y[i, j], 0 ) ); 
                for (j = 1; j <= this.NY; j++) {
                    PointF p1 = X[i,j]==0 || Y[i,j]==0 ? PointF.Empty : viewer.ToScreen( new Point3D( this.X[i, j], this.Y[i, j], 0 ) );
                    if (!p0.IsEmpty && !p1.IsEmpty)
                        g.DrawLine( pen, p0, p1 );
                    // p0 carries the previous node forward, so each node is projected once per
                    // pass.
                    p0 = p1;
                }
            }

            for (int j = 0; j <= NY; j++) {
                int i = 0;
                PointF p0 = X[i,j]==0 || Y[i,j]==0 ? PointF.Empty : viewer.ToScreen( new Point3D( this.X[i, j], this.Y[i, j], 0 ) );
                for (i = 1; i <= this.NX; i++) {
                    PointF p1 = X[i,j]==0 || Y[i,j]==0 ? PointF.Empty : viewer.ToScreen( new Point3D( this.X[i, j], this.Y[i, j], 0 ) );
                    if (!p0.IsEmpty && !p1.IsEmpty)
                        g.DrawLine( pen, p0, p1 );
                    p0 = p1;
                }
            }
        }

        /// <summary>
        /// draw editor shield borders
        /// </summary>
        /// <param name="g"></param>
        /// <param name="viewer"></param>
        public virtual void DrawControl(System.Drawing.Graphics g, Graph2D viewer, Pen pen=null) {
            // Drawing needs Ready and all nine markers; after an import clears Controls, nothing
            // is drawn here.
            if (!Ready) return;
            if (this.Controls == null || this.Controls.Length < 9) return;

            if(pen==null) pen = Pens.Red;
            var font = new Font( StringConstants.FontName, 10 );
            // The frame joins the corner markers 1, 3, 5 and 7 in turn.
            viewer.DrawLine( g, Controls[1], Controls[3], pen ); //B
            viewer.DrawLine( g, Controls[3], Controls[5], pen ); //R
            viewer.DrawLine( g, Controls[5], Controls[7], pen ); //T
            viewer.DrawLine( g, Controls[7], Controls[1], pen ); //L

            // Even markers are labelled P1 to P4 from cid / 2; for example, marker 6 is labelled
            // P3.
            for (int cid = 2; cid < 9; cid += 2) {
                viewer.DrawPoint( g, Controls[cid], Pens.Black, Brushes.Yellow, 4, PointStyle.Square );
                viewer.DrawString( g, $" P{cid / 2}", Controls[cid], font, null );
            }

            if (ShowFocal) {
                viewer.DrawPoint( g, Controls[0], Pens.Black, Brushes.Red, 6, PointStyle.CrossCircle );
            }

            // LL and UR are marked as well, in magenta and cyan, at their unrotated positions.
            viewer.DrawPoint( g, LL, Pens.Magenta, Brushes.Yellow, 4, PointStyle.Square );
            viewer.DrawPoint( g, UR, Pens.Cyan, Brushes.Yellow, 4, PointStyle.Square );
        }

        /// <summary>
        /// Sets cell types according to the polygon
        /// </summary>
        /// <param name="polygon"></param>
        public virtual void SetCellType(Polyline3D polygon) {
            // First pass: a cell gets 5 when its centre, the mean of its four nodes, lies inside
            // the polygon. Otherwise it gets the number of the first corner found inside, checked
            // in the order (i,j) = 1, (i+1,j) = 2, (i+1,j+1) = 3 and (i,j+1) = 4, or 0 when none
            // is inside. Only that first corner is recorded, even when several lie inside.
            double xb, yb;
            for (int i = 0; i < NX; i++) {
                for (int j = 0; j < NY; j++) {
                    xb = 0.25 * (X[i, j] + X[i + 1, j] + X[i + 1, j + 1] + X[i, j + 1]); //cell center
                    yb = 0.25 * (Y[i, j] + Y[i + 1, j] + Y[i + 1, j + 1] + Y[i, j + 1]);
                    if (Geometry.Geometry.InsidePolygon( xb, yb, polygon ))
                        Code[i, j] = 5;
                    else if (Geometry.Geometry.InsidePolygon( X[i, j], Y[i, j], polygon ))
                        Code[i, j] = 1;
                    else if (Geometry.Geometry.InsidePolygon( X[i + 1, j], Y[i + 1, j], polygon ))
                        Code[i, j] = 2;
                    else if (Geometry.Geometry.InsidePolygon( X[i + 1, j + 1], Y[i + 1, j + 1], polygon ))
                        Code[i, j] = 3;
                    else if (Geometry.Geometry.InsidePolygon( X[i, j + 1], Y[i, j + 1], polygon ))
                        Code[i, j] = 4;
                    else
                        Code[i, j] = 0;
                }
            }

            // Second pass, with i outer and j inner, so a cell raised to 5 here already counts for
            // cells visited later. A one-corner cell becomes 5 when either of two listed
            // neighbours is 5, keeps its code when two other neighbours are both 5, and becomes 9
            // otherwise. For code 1, a 5 at (i+1, j) or (i, j+1) raises it, and 5s at both (i-1,
            // j) and (i, j-1) keep it.
            for (int i = 0; i < NX; i++)
                for (int j = 0; j < NY; j++) {
                    if (Code[i, j] == 1) {
                        if (Code[i + 1, j] == 5 || Code[i, j + 1] == 5)
                            Code[i, j] = 5;
                        else if (i > 0 && Code[i - 1, j] == 5 && j > 0 && Code[i, j - 1] == 5)
                            continue; //cells with only node 1 inside the polygon
                        else
                            Code[i, j] = 9; //invalid cells
                        continue;
                    }
                    // For code 2, a 5 at (i+1, j) or (i, j-1) raises the cell, and 5s at both
                    // (i-1, j) and (i, j+1) keep it.
                    if (Code[i, j] == 2) {
                        if (Code[i + 1, j] == 5 || (j > 0 && Code[i, j - 1] == 5))
                            Code[i, j] = 5;
                        else if (i > 0 && Code[i - 1, j] == 5 && Code[i, j + 1] == 5)
                            continue;
                        else
                            Code[i, j] = 9; //invalid cells
                        continue;
                    }
                    // For code 3, a 5 at (i-1, j) or (i, j-1) raises the cell, and 5s at both
                    // (i+1, j) and (i, j+1) keep it.
                    if (Code[i, j] == 3) {
                        if ((i > 0 && Code[i - 1, j] == 5) || (j > 0 && Code[i, j - 1] == 5))
                            Code[i, j] = 5;
                        else if (Code[i + 1, j] == 5 && Code[i, j + 1] == 5)
                            continue;
                        else
                            Code[i, j] = 9; //invalid cells
                        continue;
                    }
                    // For code 4, a 5 at (i-1, j) or (i, j+1) raises the cell, and 5s at both
                    // (i+1, j) and (i, j-1) keep it.
                    if (Code[i, j] == 4) {
                        if ((i > 0 && Code[i - 1, j] == 5) || Code[i, j + 1] == 5)
                            Code[i, j] = 5;
                        else if (Code[i + 1, j] == 5 && j > 0 && Code[i, j - 1] == 5)
                            continue;
                        else
                            Code[i, j] = 9; //invalid cells
                        continue;
                    }
                }
        }

        /// <summary>
        /// Rejects a cell whose far nodes would lie past the last node row or column, then any cell
        /// with a node coordinate of exactly 0. A real node lying on either axis is therefore
        /// rejected too.
        /// </summary>
        public bool CellValid(int i, int j) {
            if (i >= this.X.GetLength( 0 ) - 1 || j >= this.X.GetLength( 1 ) - 1)
                return false;

            if (this.X[i, j] == 0 || this.Y[i, j] == 0 || this.X[i, j + 1] == 0 || this.Y[i, j + 1] == 0
                || this.X[i + 1, j + 1] == 0 || this.Y[i + 1, j + 1] == 0 || this.X[i + 1, j] == 0 || this.Y[i + 1, j] == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Signed shoelace area of the nodes in the order (i,j), (i+1,j), (i+1,j+1), (i,j+1). It is
        /// positive when that order runs counterclockwise in X-Y, negative when it runs clockwise,
        /// and 0 for cells CellValid rejects. For example, nodes (1,1), (2,1), (2,2) and (1,2) give
        /// terms -1, 2, 2 and -1, a sum of 2 and an area of 1.
        /// </summary>
        public double CellArea(int i, int j) {
            double area = 0;
            if (!CellValid( i, j )) return area;

            area = this.X[i, j] * this.Y[i + 1, j] - this.X[i + 1, j] * this.Y[i, j] +
                   this.X[i + 1, j] * this.Y[i + 1, j + 1] - this.X[i + 1, j + 1] * this.Y[i + 1, j] +
                   this.X[i + 1, j + 1] * this.Y[i, j + 1] - this.X[i, j + 1] * this.Y[i + 1, j + 1] +
                   this.X[i, j + 1] * this.Y[i, j] - this.X[i, j] * this.Y[i, j + 1];
            return 0.5 * area;
        }

        /// <summary>
        /// Node [i, j] of the result is node [j, i] of the old grid, and NX and NY trade places.
        /// Because Code sits on the lower-left node, each cell keeps its code on its own lower-left
        /// node. Z is always replaced and filled only where the old Z had data. Bounds stays valid
        /// because no coordinate moves, but the sign of CellArea flips.
        /// </summary>
        public void Transpose() {
            int tmpI = this.NY + 1;
            int tmpJ = this.NX + 1;
            double[,] tmpX = new double[tmpI, tmpJ];
            double[,] tmpY = new double[tmpI, tmpJ];
            double[,] tmpZ = new double[tmpI, tmpJ];
            byte[,] tmpC = new byte[tmpI, tmpJ];

            for (int j = 0; j < tmpJ; j++) {
                for (int i = 0; i < tmpI; i++) {
                    tmpX[i, j] = this.X[j, i];
                    tmpY[i, j] = this.Y[j, i];
                    if (i < Code.GetLength( 1 ) && j < Code.GetLength( 0 ))
                        tmpC[i, j] = this.Code[j, i];
                    if (Z != null && i < Z.GetLength( 1 ) && j < Z.GetLength( 0 ))
                        tmpZ[i, j] = this.Z[j, i];
                }
            }

            this.X = tmpX;
            this.Y = tmpY;
            this.Z = tmpZ;
            this.Code = tmpC;

            this.NX = tmpI - 1;
            this.NY = tmpJ - 1;
        }

        /// <summary>
        /// New node i is old node NX - i. Code moves one step further, because the cell between old
        /// nodes c and c+1 now starts at node NX - c - 1. With NX = 3, old cell 0 becomes cell 2,
        /// and new Code at i = NX stays 0. Z is reversed node for node, like X and Y, and the sign
        /// of CellArea flips.
        /// </summary>
        public void FlipI() {
            double[,] tmpX = new double[NX + 1, NY + 1];
            double[,] tmpY = new double[NX + 1, NY + 1];
            double[,] tmpZ = new double[NX + 1, NY + 1];
            byte[,] tmpC = new byte[NX + 1, NY + 1];

            for (int j = 0; j <= NY; j++) {
                for (int i = 0; i <= NX; i++) {
                    tmpX[i, j] = X[NX - i, j];
                    tmpY[i, j] = Y[NX - i, j];
                    if ((NX - i - 1) >= 0 && (NX - i - 1) < Code.GetLength( 0 ) && j < Code.GetLength( 1 ))
                        tmpC[i, j] = Code[NX - i - 1, j];
                    if (Z != null && (NX - i) < Z.GetLength( 0 ) && j < Z.GetLength( 1 ))
                        tmpZ[i, j] = Z[NX - i, j];
                }
            }

            X = tmpX;
            Y = tmpY;
            Z = tmpZ;
            Code = tmpC;
        }

        /// <summary>
        /// Same as FlipI along j: new node j is old node NY - j, and the code of old cell c moves
        /// to NY - c - 1.
        /// </summary>
        public void FlipJ() {
            double[,] tmpX = new double[NX + 1, NY + 1];
            double[,] tmpY = new double[NX + 1, NY + 1];
            double[,] tmpZ = new double[NX + 1, NY + 1];
            byte[,] tmpC = new byte[NX + 1, NY + 1];

            for (int j = 0; j <= NY; j++) {
                for (int i = 0; i <= NX; i++) {
                    tmpX[i, j] = X[i, NY - j];
                    tmpY[i, j] = Y[i, NY - j];
                    if (i < Code.GetLength( 0 ) && (NY - j - 1) >= 0 && (NY - j - 1) < Code.GetLength( 1 ))
                        tmpC[i, j] = Code[i, NY - j - 1];
                    if (Z != null && i < Z.GetLength( 0 ) && (NY - j) < Z.GetLength( 1 ))
                        tmpZ[i, j] = Z[i, NY - j];
                }
            }

            X = tmpX;
            Y = tmpY;
            Z = tmpZ;
            Code = tmpC;
        }

        /// <summary>
        /// Looks for the first cell with a nonzero area, scanning i within each j, and returns when
        /// no such cell exists.
        /// </summary>
        public void AutoRotate() {
            int I = -1, J = -1;
            double area = 0;

            for (int j = 0; j < NY; j++) {
                for (int i = 0; i < NX; i++) {
                    area = CellArea( i, j );
                    if (area != 0) {
                        I = i;
                        J = j;
                        break;
                    }
                }
                if (area != 0) break;
            }
            if (I == -1 && J == -1) return;

            // From that cell, dx is the change of X along i, ex the change of Y along i, dy the
            // change of X along j, and ey the change of Y along j.
            double dx = X[I + 1, J] - X[I, J];
            double dy = X[I, J + 1] - X[I, J];
            double ey = Y[I, J + 1] - Y[I, J];
            double ex = Y[I + 1, J] - Y[I, J];

            // In the cases handled below, the indices are reordered so that i runs toward larger X
            // and j toward larger Y. With positive area and i mostly along X, both axes pointing
            // the negative way is a half turn, so both flips are applied. When i mostly follows Y,
            // Transpose swaps the axes and one flip fixes the sign. Other combinations leave the
            // grid as it is.
            if (area > 0) {
                if (Math.Abs( dx ) > Math.Abs( dy ) && Math.Abs( ey ) > Math.Abs( ex )) {
                    if (dx > 0 && ey > 0) {
                        //do nothing
                    }
                    else if (dx < 0 && ey < 0) {
                        FlipI();
                        FlipJ();
                    }
                }
                else if (Math.Abs( dx ) < Math.Abs( dy ) && Math.Abs( ey ) < Math.Abs( ex )) { //need to transform
                    Transpose();
                    if (dy < 0 && ex > 0) FlipI();
                    else if (dy > 0 && ex < 0) FlipJ();
                }
            }
            else if (area < 0) {
                if (Math.Abs( dx ) > Math.Abs( dy ) && Math.Abs( ey ) > Math.Abs( ex )) {
                    if (dx < 0 && ey > 0) FlipI();
                    else if (dx > 0 && ey < 0) FlipJ();
                }
                else if (Math.Abs( dx ) < Math.Abs( dy ) && Math.Abs( ey ) < Math.Abs( ex )) { //need to transform
                    // Transposing a clockwise grid makes its cells counterclockwise, so matching
                    // signs need either no flip or both flips.
                    Transpose();
                    if (dy > 0 && ex > 0) {
                        //do nothing;
                    }
                    else if (dy < 0 && ex < 0) {
                        FlipI();
                        FlipJ();
                    }
                }
            }
        }

        public virtual void ReadFromFiles(string filenames, bool autoRotate) {
            // The list is split on commas and semicolons. An empty string yields one empty name,
            // which has no extension and so reads nothing.
            string[] names = filenames.Split( new char[] { ',', ';', } );
            if (names.Length < 1) return;

            // The extension of the first name picks the reader for every file in the list; unknown
            // extensions read nothing.
            string ext = Path.GetExtension( names[0] ).ToLower();

            switch (ext) {
                case ".gpc":
                case ".cvl":
                    this.ImportFromCVLGrid( names[0], autoRotate );
                    break;
                case ".grd":
                    this.ImportFromDelft3D( names[0], autoRotate );
                    break;
            }

            // Each further file is read into a fresh grid and attached beside the grid built so
            // far by MergeGrid.
            for (int i = 1; i < names.Length; i++) {
                RegularGrid g = new RegularGrid();
                switch (ext) {
                    case ".gpc":
                    case ".cvl":
                        g.ImportFromCVLGrid( names[i], autoRotate );
                        break;
                    case ".grd":
                        g.ImportFromDelft3D( names[i], autoRotate );
                        break;
                }

                this.MergeGrid( g );
            }

            this.Controls = null; // clear editor control points to recompute the grid boundaries
        }

        /// <summary>
        /// Builds a grid from two files keyed by 1-based cell indices: fileDXDY gives the cell
        /// sizes dE and dN and a depth, and fileLXLY gives the centre and two direction vectors of
        /// each cell. If either file is missing, the method returns at once.
        /// </summary>
        public void ImportFromDXDY(string fileDXDY, string fileLXLY) {
            string line = string.Empty;
            if (!File.Exists( fileDXDY )) return;
            if (!File.Exists( fileLXLY )) return;

            int i, j;
            double x, y, dElong, dElat, dirE, dirN;
            List<double[]> dxdy = new List<double[]>();
            double[] pnt;
            string[] vals;
            try {
                using (StreamReader sr = new StreamReader( new FileStream( fileDXDY, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )) {
                    while (!sr.EndOfStream) {
                        line = sr.ReadLine().Trim();
                        if (string.IsNullOrEmpty( line )) continue;
                        // Blank lines and lines starting with C, c, * or # are treated as
                        // comments.
                        if (line.StartsWith( "C" ) || line.StartsWith( "c" ) || line.StartsWith( "*" ) || line.StartsWith( "C" ) || line.StartsWith( "#" ))
                            continue;
                        // Values are separated by any run of whitespace and commas.
                        vals = Regex.Split( line, @"[\s,]+" );
                        // A line needs i, j and both sizes; the depth is the sixth value and stays
                        // 0 when absent. Values that fail to parse become 0 through TryParse.
                        if (vals.Length < 4) continue;
                        pnt = new double[5];
                        for (int k = 0; k < 4; k++) {
                            double.TryParse( vals[k], out pnt[k] );
                        }
                        if (vals.Length >= 6)
                            double.TryParse( vals[5], out pnt[4] ); //depth

                        dxdy.Add( pnt );
                        // NX and NY become the largest cell indices seen, also compared against
                        // their current values.
                        this.NX = Math.Max( this.NX, (int)pnt[0] );
                        this.NY = Math.Max( this.NY, (int)pnt[1] );
                    }
                }
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError( fileDXDY, ex );
            }

            // Without at least one cell in each direction, the method stops before touching the
            // arrays.
            if (this.NX < 1 || this.NY < 1) return;

            this.Code = new byte[this.NX + 1, this.NY + 1];
            double[,] dE = new double[this.NX, this.NY];
            double[,] dN = new double[this.NX, this.NY];
            this.X = new double[this.NX + 1, this.NY + 1];
            this.Y = new double[this.NX + 1, this.NY + 1];
            // Z holds each cell's value at its lower-left node, as Code does.
            this.Z = new double[this.NX + 1, this.NY + 1];
            // cents counts how many cells have added an estimate to each node, for the averaging
            // below.
            byte[,] cents = new byte[this.NX + 1, this.NY + 1];

            for (int k = 0; k < dxdy.Count; k++) {
                pnt = dxdy[k];
                // 1-based indices become 0-based, so every index in the file must be at least 1.
                // Every listed cell becomes a full cell.
                i = (int)pnt[0] - 1;
                j = (int)pnt[1] - 1;

                dE[i, j] = pnt[2];
                dN[i, j] = pnt[3];
                this.Z[i, j] = pnt[4];
                this.Code[i, j] = 5;
            }

            try {
                using (StreamReader sr = new StreamReader( new FileStream( fileLXLY, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )) {
                    while (!sr.EndOfStream) {
                        line = sr.ReadLine().Trim();
                        if (string.IsNullOrEmpty( line )) continue;
                        if (line.StartsWith( "C" ) || line.StartsWith( "c" ) || line.StartsWith( "*" ) || line.StartsWith( "C" ) || line.StartsWith( "#" ))
                            continue;
                        vals = Regex.Split( line, @"[\s,]+" );
                        // A line with fewer than eight values ends the method immediately, before
                        // the averaging below, so Ready and Controls stay as they were.
                        if (vals.Length < 8) return;

                        int.TryParse( vals[0], out i );
                        int.TryParse( vals[1], out j );
                        double.TryParse( vals[2], out x );
                        double.TryParse( vals[3], out y );
                        double.TryParse( vals[4], out dElong );
                        double.TryParse( vals[5], out dElat );
                        double.TryParse( vals[6], out dirE );
                        double.TryParse( vals[7], out dirN );

                        i--;
                        j--;
                        // Each cell adds its four corners: the centre (x, y) moved by half of dE
                        // along the vector (dElong, dirE) and half of dN along (dElat, dirN). The
                        // signs are minus-minus, minus-plus, plus-plus and plus-minus for nodes
                        // (i,j), (i,j+1), (i+1,j+1) and (i+1,j). For example, centre (100, 200),
                        // dE = 10, dN = 4 and vectors (1,0) and (0,1) put node (i,j) at (95, 198).
                        this.X[i, j] += x + 0.5 * (-dE[i, j] * dElong - dN[i, j] * dElat);
                        this.Y[i, j] += y + 0.5 * (-dE[i, j] * dirE - dN[i, j] * dirN);
                        cents[i, j]++;

                        this.X[i, j + 1] += x + 0.5 * (-dE[i, j] * dElong + dN[i, j] * dElat);
                        this.Y[i, j + 1] += y + 0.5 * (-dE[i, j] * dirE + dN[i, j] * dirN);
                        cents[i, j + 1]++;

                        this.X[i + 1, j + 1] += x + 0.5 * (dE[i, j] * dElong + dN[i, j] * dElat);
                        this.Y[i + 1, j + 1] += y + 0.5 * (dE[i, j] * dirE + dN[i, j] * dirN);
                        cents[i + 1, j + 1]++;

                        this.X[i + 1, j] += x + 0.5 * (dE[i, j] * dElong - dN[i, j] * dElat);
                        this.Y[i + 1, j] += y + 0.5 * (dE[i, j] * dirE - dN[i, j] * dirN);
                        cents[i + 1, j]++;
                    }
                }
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError( fileLXLY, ex );
            }

            // Sums become means, so an interior node is the average of up to four estimates. Nodes
            // no cell touched stay 0, which the rest of the class reads as missing, and Bounds
            // covers only touched nodes.
            bool start = true;
            for (i = 0; i <= this.NX; i++)
                for (j = 0; j <= this.NY; j++) {
                    if (cents[i, j] > 0) {
                        this.X[i, j] /= cents[i, j];
                        this.Y[i, j] /= cents[i, j];
                        this.Bounds.Check( this.X[i, j], this.Y[i, j], 0, start );
                        start = false;
                    }
                }

            this.Ready = this.NX > 0 && this.NY > 0;
            this.Controls = null;
        }

        /// <summary>
        /// Reads a header and then one line per cell giving indices, sizes, depth, angle and
        /// position, and builds shared nodes from cell centres the same way ImportFromDXDY does. A
        /// depth equal to -99999 marks a cell to skip.
        /// </summary>
        public void ImportFromECOMSED(string fileName, bool seagrid) {
            string line = string.Empty;
            double NAN = (-99999);

            double x, y, dx, dy, d, g, csx, snx, sny, csy;
            double[] dsig;
            int mgrd, i, j, k;

            if (!File.Exists( fileName )) return;

            Mapping.Projection proj = new Mapping.Projection();

            try {
                using (StreamReader sr = new StreamReader( new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )) {
                    // The third line holds the number of layer values.
                    for (i = 0; i < 3; i++) {
                        if (sr.EndOfStream)
                            return;
                        else line = sr.ReadLine();
                    }

                    if (!int.TryParse( line.Trim(), out mgrd ))
                        return;

                    k = mgrd - 1;
                    dsig = new double[mgrd];
                    // Layer values fill dsig from the last slot down. Each must parse and be 0 or
                    // negative; otherwise the import stops.
                    for (i = k; i >= 0; i--) {
                        if (sr.EndOfStream) return;
                        else {
                            line = sr.ReadLine();
                            if (double.TryParse( line.Trim(), out dsig[i] ) && !(dsig[i] > 0))
                                continue;
                            else return;
                        }
                    }

                    // Of the next two lines, only the second is used, as the two node counts. If
                    // it does not split into exactly two values, NX and NY keep their earlier
                    // values.
                    for (i = 0; i < 2; i++) {
                        if (sr.EndOfStream) return;
                        else line = sr.ReadLine();
                    }

                    string[] vals = Regex.Split( line.Trim(), @"[\s,]+" );
                    if (vals.Length == 2) {
                        if (!int.TryParse( vals[0], out NX ) || !int.TryParse( vals[1], out this.NY )) return;
                    }

                    this.X = new double[this.NX, this.NY];
                    this.Y = new double[this.NX, this.NY];
                    this.Z = new double[this.NX, this.NY];
                    this.Code = new byte[this.NX, this.NY];
                    int[,] nt = new int[this.NX, this.NY];

                    while (!sr.EndOfStream) {
                        line = sr.ReadLine().Trim();
                        vals = Regex.Split( line, @"[\s,]+" );
                        // A cell line with too few values ends the import: nine are needed, or ten
                        // when seagrid is set.
                        if (vals.Length < 9 && !seagrid) return;
                        if (vals.Length < 10 && seagrid) return;

                        int.TryParse( vals[0], out i );
                        int.TryParse( vals[1], out j );
                        i--;
                        j--;
                        double.TryParse( vals[4], out d );

                        // A cell with the missing depth adds no estimates to its nodes and keeps
                        // code 0.
                        if (d != NAN) {
                            double.TryParse( vals[2], out dx );
                            double.TryParse( vals[3], out dy );
                            double.TryParse( vals[5], out g );
                            // With seagrid the position comes from the tenth and ninth values;
                            // otherwise it comes from the seventh and eighth.
                            if (seagrid) {
                                double.TryParse( vals[9], out x );
                                double.TryParse( vals[8], out y );
                            }
                            else {
                                double.TryParse( vals[6], out x );
                                double.TryParse( vals[7], out y );
                            }

                            // Z stores the negated depth.
                            this.Code[i, j] = 5;
                            this.Z[i, j] = -d;

                            double ym = 0;
                            double xm = 0;
                            // A position of (0, 0) places the centre on a local lattice at i * dx,
                            // j * dy. Any other position goes through Projection.Geo_2_UTM, with a
                            // zone picked from y for each cell.
                            if ((x == 0) && (y == 0)) {
                                xm = i * dx;
                                ym = j * dy;
                            }
                            else {
                                proj.Zone = Mapping.Projection.UtmZone( y, 0 );
                                proj.Geo_2_UTM( y, x, out xm, out ym );
                            }

                            // The angle in degrees turns the cell axes, so dx runs along (cos g,
                            // sin g) and dy along (-sin g, cos g). Corners are the centre plus or
                            // minus half of each axis. For example, g = 0, centre (50, 50), dx =
                            // 10 and dy = 20 put node (i,j) at (45, 40).
                            g = g * Math.PI / 180.0;
                            csx = Math.Cos( g );
                            snx = -Math.Sin( g );
                            sny = Math.Sin( g );
                            csy = Math.Cos( g );

                            this.X[i, j] += xm + 0.5 * (-dx * csx - dy * snx);
                            this.Y[i, j] += ym + 0.5 * (-dx * sny - dy * csy);
                            nt[i, j]++;

                            this.X[i, j + 1] += xm + 0.5 * (-dx * csx + dy * snx);
                            this.Y[i, j + 1] += ym + 0.5 * (-dx * sny + dy * csy);
                            nt[i, j + 1]++;

                            this.X[i + 1, j + 1] += xm + 0.5 * (dx * csx + dy * snx);
                            this.Y[i + 1, j + 1] += ym + 0.5 * (dx * sny + dy * csy);
                            nt[i + 1, j + 1]++;

                            this.X[i + 1, j] += xm + 0.5 * (dx * csx - dy * snx);
                            this.Y[i + 1, j] += ym + 0.5 * (dx * sny - dy * csy);
                            nt[i + 1, j]++;
                        }
                    }

                    // Each node touched by a cell becomes the mean of its estimates and extends
                    // Bounds. After that, NX and NY are reduced to cell counts.
                    bool start = true;
                    for (i = 0; i < this.NX; i++)
                        for (j = 0; j < this.NY; j++) {
                            if (nt[i, j] > 0) {
                                this.X[i, j] /= nt[i, j];
                                this.Y[i, j] /= nt[i, j];
                                this.Bounds.Check( this.X[i, j], this.Y[i, j], 0, start );
                                start = false;
                            }
                        }

                    this.NX--;
                    this.NY--;

                    this.Ready = NX > 0 && NY > 0;
                    this.Controls = null;
                }
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError( fileName, ex );
                return;
            }
        }

        /// <summary>
        /// Reads the same layout as ImportFromECOMSED but keeps the four corners of every cell
        /// separately, and lets MatchingCorners decide which corner belongs to which node.
        /// </summary>
        public void ImportFromECOMSED_1(string fileName, bool seagrid) {
            string line = string.Empty;
            double NAN = (-99999);

            double x, y, dx, dy, d, g, csx, snx, sny, csy;
            double[] dsig;
            double[,,] xi, yi;
            int mgrd, i, j, k;

            if (!File.Exists( fileName )) return;

            Mapping.Projection proj = new Mapping.Projection();

            try {
                using (StreamReader sr = new StreamReader( new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )) {
                    for (i = 0; i < 3; i++) {
                        if (sr.EndOfStream)
                            return;
                        else line = sr.ReadLine();
                    }

                    if (!int.TryParse( line.Trim(), out mgrd ))
                        return;

                    k = mgrd - 1;
                    dsig = new double[mgrd];
                    for (i = k; i >= 0; i--) {
                        if (sr.EndOfStream) return;
                        else {
                            line = sr.ReadLine();
                            if (double.TryParse( line.Trim(), out dsig[i] ) && !(dsig[i] > 0))
                                continue;
                            else return;
                        }
                    }

                    for (i = 0; i < 2; i++) {
                        if (sr.EndOfStream) return;
                        else line = sr.ReadLine();
                    }

                    string[] vals = Regex.Split( line.Trim(), @"[\s,]+" );
                    if (vals.Length >= 2) {
                        if (!int.TryParse( vals[0], out NX ) || !int.TryParse( vals[1], out NY )) return;
                    }
                    // The node counts read above become cell counts before the node arrays of one
                    // more are allocated.
                    NX--;
                    NY--;

                    this.X = new double[NX + 1, NY + 1];
                    this.Y = new double[NX + 1, NY + 1];
                    this.Z = new double[NX + 1, NY + 1];
                    this.Code = new byte[NX + 1, NY + 1];
                    // Corner slots per cell, relative to the centre: 0 at -dx/-dy, 1 at -dx/+dy, 2
                    // at +dx/+dy and 3 at +dx/-dy.
                    xi = new double[NX, NY, 4];
                    yi = new double[NX, NY, 4];

                    while (!sr.EndOfStream) {
                        line = sr.ReadLine().Trim();
                        vals = Regex.Split( line, @"[\s,]+" );
                        // A cell line must have exactly nine values, or ten with seagrid. Any
                        // other count ends the method at once, skipping MatchingCorners and
                        // leaving Ready unchanged.
                        if (vals.Length != 9 && !seagrid) return;
                        if (vals.Length != 10 && seagrid) return;

                        int.TryParse( vals[0], out i );
                        int.TryParse( vals[1], out j );
                        i--;
                        j--;
                        double.TryParse( vals[4], out d );

                        if (d != NAN) {
                            double.TryParse( vals[2], out dx );
                            double.TryParse( vals[3], out dy );
                            double.TryParse( vals[5], out g );
                            if (seagrid) {
                                double.TryParse( vals[9], out x );
                                double.TryParse( vals[8], out y );
                            }
                            else {
                                double.TryParse( vals[6], out x );
                                double.TryParse( vals[7], out y );
                            }

                            double ym = 0;
                            double xm = 0;
                            if ((x == 0) && (y == 0)) {
                                xm = i * dx;
                                ym = j * dy;
                            }
                            else {
                                proj.Zone = Mapping.Projection.UtmZone( y, 0 );
                                proj.Geo_2_UTM( y, x, out xm, out ym );
                            }

                            g = g * Math.PI / 180.0;
                            csx = Math.Cos( g );
                            snx = -Math.Sin( g );
                            sny = Math.Sin( g );
                            csy = Math.Cos( g );

                            xi[i, j, 0] = xm + 0.5 * (-dx * csx - dy * snx);
                            yi[i, j, 0] = ym + 0.5 * (-dx * sny - dy * csy);

                            xi[i, j, 1] = xm + 0.5 * (-dx * csx + dy * snx);
                            yi[i, j, 1] = ym + 0.5 * (-dx * sny + dy * csy);

                            xi[i, j, 2] = xm + 0.5 * (dx * csx + dy * snx);
                            yi[i, j, 2] = ym + 0.5 * (dx * sny + dy * csy);

                            xi[i, j, 3] = xm + 0.5 * (dx * csx - dy * snx);
                            yi[i, j, 3] = ym + 0.5 * (dx * sny - dy * csy);

                            this.Code[i, j] = 5;
                            this.Z[i, j] = -d;
                        }
                    }
                }

                // When MatchingCorners finds no consistent mapping it sets both counts to 0, and
                // the file is then read again by ImportFromECOMSED.
                this.MatchingCorners( xi, yi );
                if (this.NX == 0 && this.NY == 0)
                    this.ImportFromECOMSED( fileName, seagrid );
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError( fileName, ex );
            }

            this.Ready = NX > 0 && NY > 0;
            this.Controls = null;
        }

        /// <param name="fileName">File contatins 4 points for one cell, used in ECOSED and ShallowWater2DH and Estuarine</param>
        /// <param name="autoRotate"></param>
        public void ImportFromCorners4(string fileName, bool autoRotate) {
            // Reads cells given as four corner points each, with 1-based cell indices. Only lines
            // with exactly ten values are used, and lines starting with * are comments.
            string line = string.Empty;
            if (!File.Exists( fileName )) return;

            try {
                using (StreamReader sr = new StreamReader( new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )) {
                    // The first pass only finds the largest cell indices, which size the arrays;
                    // NX and NY also keep any larger earlier values.
                    while (!sr.EndOfStream) {
                        line = sr.ReadLine().Trim();
                        if (line.Length > 0 && line[0] != '*') {
                            string[] vals = Regex.Split( line, @"[\s,]+" );
                            if (vals.Length != 10) continue;
                            int i, j;
                            int.TryParse( vals[0], out i );
                            int.TryParse( vals[1], out j );
                            this.NX = Math.Max( this.NX, i );
                            this.NY = Math.Max( this.NY, j );
                        }
                    }
                }
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError( fileName, ex );
            }

            // Xi and Yi hold the four listed corners of each cell in file order.
            double[,,] Xi = new double[NX, NY, 4];
            double[,,] Yi = new double[NX, NY, 4];
            this.X = new double[this.NX + 1, this.NY + 1];
            this.Y = new double[this.NX + 1, this.NY + 1];
            this.Code = new byte[NX + 1, NY + 1];

            try {
                using (StreamReader sr = new StreamReader( new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )) {
                    while (!sr.EndOfStream) {
                        line = sr.ReadLine().Trim();
                        if (line.Length > 0 && line[0] != '*') {
                            string[] vals = Regex.Split( line, @"[\s,]+" );
                            if (vals.Length != 10) continue;

                            int i, j;
                            // Lines whose indices do not parse are skipped.
                            if (!int.TryParse( vals[0], out i ) || !int.TryParse( vals[1], out j )) continue;
                            i--;
                            j--;

                            double.TryParse( vals[2], out Xi[i, j, 0] ); //CornerL2,
                            double.TryParse( vals[3], out Yi[i, j, 0] ); //CornerL2,

                            double.TryParse( vals[4], out Xi[i, j, 1] ); //Corner3,
                            double.TryParse( vals[5], out Yi[i, j, 1] ); //Corner3,

                            double.TryParse( vals[6], out Xi[i, j, 2] ); //Corner4,
                            double.TryParse( vals[7], out Yi[i, j, 2] ); //Corner4,

                            double.TryParse( vals[8], out Xi[i, j, 3] ); //Corner1,
                            double.TryParse( vals[9], out Yi[i, j, 3] ); //Corner1,

                            this.Code[i, j] = 5;
                        }
                    }
                }
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError( fileName, ex );
            }

            // MatchingCorners turns the listed corners into shared, averaged nodes and sets
            // Bounds.
            this.MatchingCorners( Xi, Yi );
            if (autoRotate) this.AutoRotate();

            this.Ready = NX > 0 && NY > 0;
            this.Controls = null; // clear editor control points to recompute the grid boundaries
        }

        /// <summary>
        /// Finds one mapping from the four corner slots to the four nodes of a cell, assuming every
        /// cell lists its corners in the same cyclic order. It then averages the mapped corners of
        /// all full cells into X and Y.
        /// </summary>
        void MatchingCorners(double[,,] Xi, double[,,] Yi) {
            int i, j, k, l, p, nn, m, r;
            double min, min1;

            double[,] Dis = new double[4, 4];
            int[,] np = new int[this.NX + 1, this.NY + 1];

            p = r = l = m = k = nn = 0;
            int L = -1, R = -1, B = -1, T = -1, S = -1, RB = -1;
            // Only full cells with room for an i and a j neighbour are scanned. k counts matches
            // that agree with the last accepted edge, and the scan ends when k reaches 10.
            for (i = 0; i < (NX - 1); i++) {
                if (k >= 10) break;
                for (j = 0; j < (NY - 1); j++) {
                    if (k >= 10) break;
                    if (Code[i, j] == 5) {
                        min = Double.MaxValue;
                        min1 = Double.MaxValue;
                        // For the neighbour at i+1, all 16 corner distances are compared. p and l
                        // keep the closest pair (slot in this cell, slot in the neighbour) and m
                        // and nn the second closest, which should be the two ends of the shared
                        // edge.
                        if (Code[i + 1, j] == 5) {
                            for (int ii = 0; ii < 4; ii++)
                                for (int jj = 0; jj < 4; jj++) {
                                    Dis[ii, jj] = Utilities.HYPOT( Xi[i, j, ii] - Xi[i + 1, j, jj], Yi[i, j, ii] - Yi[i + 1, j, jj] );
                                    if (Dis[ii, jj] < min) {
                                        min1 = min;
                                        m = p;
                                        nn = l;
                                        min = Dis[ii, jj];
                                        p = ii;
                                        l = jj;
                                    }
                                    else if (Dis[ii, jj] < min1) {
                                        min1 = Dis[ii, jj];
                                        m = ii;
                                        nn = jj;
                                    }
                                }
                            // The match is dropped, and the run and the stored edge are reset, in
                            // three cases: p and m, or l and nn, have equal parity (the same or
                            // opposite corners rather than neighbours in the cycle); a matched
                            // pair has equal parity; or a slot repeats across the pairs.
                            if ((p + m) % 2 == 0 || (l + nn) % 2 == 0 || (p + l) % 2 == 0 || (m + nn) % 2 == 0 || p == nn || m == l) {
                                r++;
                                k = 0;
                                L = R = -1;
                            }
                            else if ((p == L && m == R) || (p == R && m == L)) {
                                k++;
                            }
                            else {
                                // A different edge starts a new run. L and R are stored so that R
                                // follows L in the cycle; for example, slots 2 and 3 give L = 2
                                // and R = 3.
                                k = 1;
                                if ((p + 1) % 4 == m) {
                                    L = p;
                                    R = m;
                                }
                                else {
                                    L = m;
                                    R = p;
                                }
                            }
                        }
                        // j
                        min = Double.MaxValue;
                        min1 = Double.MaxValue;
                        // The j neighbour is checked only while a shared i edge is known.
                        if ((Code[i, j + 1] == 5) && (k > 0)) {
                            for (int ii = 0; ii < 4; ii++)
                                for (int jj = 0; jj < 4; jj++) {
                                    Dis[ii, jj] = Utilities.HYPOT( Xi[i, j, ii] - Xi[i, j + 1, jj], Yi[i, j, ii] - Yi[i, j + 1, jj] );
                                    if (Dis[ii, jj] < min) {
                                        min1 = min;
                                        m = p;
                                        nn = l;
                                        min = Dis[ii, jj];
                                        p = ii;
                                        l = jj;
                                    }
                                    else if (Dis[ii, jj] < min1) {
                                        min1 = Dis[ii, jj];
                                        m = ii;
                                        nn = jj;
                                    }
                                }
                            if ((p + m) % 2 == 0 || (l + nn) % 2 == 0 || (p + l) % 2 == 0 || (m + nn) % 2 == 0 || p == nn || m == l) {
                                r++;
                                k = 0;
                                L = R = -1;
                            }
                            else if ((L == p && m != R) || (L == m && p != R)) {
                                k++;
                                RB = (R + 1) % 4;
                                T = (L + 3) % 4;
                                S = L;
                                B = R;
                            }
                            else if ((R == p && m != L) || (R == m && p != L)) {
                                k++;
                                RB = (L + 3) % 4;
                                B = L;
                                S = R;
                                T = (R + 1) % 4;
                            }
                        }
                    }
                }
            }
            // Without a complete mapping, both counts are set to 0 to signal failure, and X and Y
            // stay as they were.
            if (RB == -1 || B == -1 || T == -1 || S == -1) {
                NX = 0;
                NY = 0;
                return;
            }
            // Every full cell adds its mapped corners to its four nodes, and np counts the
            // contributions.
            for (i = 0; i < NX; i++) {
                for (j = 0; j < NY; j++) {
                    if (Code[i, j] == 5) {
                        X[i, j] += Xi[i, j, RB];
                        Y[i, j] += Yi[i, j, RB];
                        np[i, j]++;
                        X[i + 1, j] += Xi[i, j, B];
                        Y[i + 1, j] += Yi[i, j, B];
                        np[i + 1, j]++;
                        X[i, j + 1] += Xi[i, j, T];
                        Y[i, j + 1] += Yi[i, j, T];
                        np[i, j + 1]++;
                        X[i + 1, j + 1] += Xi[i, j, S];
                        Y[i + 1, j + 1] += Yi[i, j, S];
                        np[i + 1, j + 1]++;
                    }
                }
            }

            // Only nodes that received a corner are averaged and extend Bounds; the rest stay 0.
            bool start = true;
            for (i = 0; i <= NX; i++) {
                for (j = 0; j <= NY; j++) {
                    if (np[i, j] > 0) {
                        X[i, j] /= np[i, j];
                        Y[i, j] /= np[i, j];
                        this.Bounds.Check( X[i, j], Y[i, j], 0, start );
                        start = false;
                    }
                }
            }
        }

        /// <summary>
        /// The dimensions come from the first line holding exactly two positive integers. NX and NY
        /// are node counts until the decrement at the end.
        /// </summary>
        public void ImportFromCH3D(string fileName, bool autoRotate) {
            string line = string.Empty;
            // Values at or above 9e18 mark undefined nodes and become 0, the missing marker used
            // elsewhere.
            double NAN = 9e18; //undefined grid nodes
            double conversion = 1.0; //convert from any current unit to meters

            if (!File.Exists( fileName )) return;

            try {
                int i, j, m, n;
                string[] vals;
                using (StreamReader sr = new StreamReader( new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )) {
                    while (!sr.EndOfStream) {
                        line = sr.ReadLine();
                        // Lines are split on runs of whitespace and commas.
                        vals = Regex.Split( line.Trim(), @"[\s,]+" );
                        if (vals.Length == 2 && int.TryParse( vals[0], out m ) && int.TryParse( vals[1], out n ) && m > 0 && n > 0) {
                            this.NX = m;
                            this.NY = n;
                            break;
                        }
                    }

                    this.X = new double[this.NX, this.NY];
                    this.Y = new double[this.NX, this.NY];
                    this.Z = new double[this.NX, this.NY];
                    this.Code = new byte[this.NX, this.NY];

                    // One node per line; lines without indices are placed with i varying fastest.
                    for (j = 0; j < this.NY; j++) {
                        for (i = 0; i < this.NX; i++) {
                            line = sr.ReadLine().Trim();
                            vals = Regex.Split( line, @"[\s,]+" );
                            // Indices in the fourth and fifth values are tried first, so a line
                            // whose fourth and fifth values are both integers is read that way.
                            // Next come indices in the first two values, and a bare x y z line
                            // goes to the current loop position. Z is negated in every layout, and
                            // conversion scales only the bare layout.
                            if (vals.Length >= 5 && int.TryParse( vals[3], out m ) && int.TryParse( vals[4], out n )) {
                                m--;
                                n--;
                                double.TryParse( vals[0], out this.X[m, n] );
                                double.TryParse( vals[1], out this.Y[m, n] );
                                double.TryParse( vals[2], out this.Z[m, n] );
                                if (this.X[m, n] >= NAN) this.X[m, n] = 0;
                                if (this.Y[m, n] >= NAN) this.Y[m, n] = 0;
                                if (this.Z[m, n] >= NAN) this.Z[m, n] = 0;
                                this.Z[m, n] *= -1;
                            }
                            else if (vals.Length >= 5 && int.TryParse( vals[0], out m ) && int.TryParse( vals[1], out n )) {
                                m--;
                                n--;
                                double.TryParse( vals[2], out this.X[m, n] );
                                double.TryParse( vals[3], out this.Y[m, n] );
                                double.TryParse( vals[4], out this.Z[m, n] );
                                if (this.X[m, n] >= NAN) this.X[m, n] = 0;
                                if (this.Y[m, n] >= NAN) this.Y[m, n] = 0;
                                if (this.Z[m, n] >= NAN) this.Z[m, n] = 0;
                                this.Z[m, n] *= -1;
                            }
                            else if (vals.Length == 3) {
                                double.TryParse( vals[0], out this.X[i, j] );
                                double.TryParse( vals[1], out this.Y[i, j] );
                                double.TryParse( vals[2], out this.Z[i, j] );
                                if (this.X[i, j] >= NAN) this.X[i, j] = 0;
                                if (this.Y[i, j] >= NAN) this.Y[i, j] = 0;
                                if (this.Z[i, j] >= NAN) this.Z[i, j] = 0;
                                this.X[i, j] *= conversion;
                                this.Y[i, j] *= conversion;
                                this.Z[i, j] *= -1;
                            }
                        }
                    }

                    // A node counts as present when both X and Y are nonzero. A cell becomes 5
                    // only when all four of its nodes are present, and Bounds covers the present
                    // nodes.
                    bool start = true;
                    for (j = 0; j < this.NY; j++) {
                        for (i = 0; i < NX; i++) {
                            this.Code[i, j] = 0;
                            if (this.X[i, j] != 0 && this.Y[i, j] != 0) {
                                if (i < NX - 1 && j < NY - 1 && X[i + 1, j] != 0 && Y[i + 1, j] != 0 && X[i + 1, j + 1] != 0 && Y[i + 1, j + 1] != 0 && X[i, j + 1] != 0 && Y[i, j + 1] != 0)
                                    this.Code[i, j] = 5;
                                this.Bounds.Check( this.X[i, j], this.Y[i, j], 0, start );
                                start = false;
                            }
                        }
                    }

                    this.NX--;
                    this.NY--;

                    if (autoRotate) this.AutoRotate();

                    this.Ready = NX > 0 && NY > 0;
                    this.Controls = null; // clear editor control points to recompute the grid boundaries
                }
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError( fileName, ex );
            }
        }

        /// <summary>
        /// Reads one or more blocks, each a header line with two node counts followed by one x y
        /// line per node with j varying fastest. Each block becomes a separate grid merged into
        /// this one.
        /// </summary>
        public virtual void ImportFromGrid95(string fileName, bool autoRotate) {
            if (!File.Exists( fileName )) return;

            string line = string.Empty;
            int i, j;
            bool end = false;
            try {
                using (StreamReader sr = new StreamReader( new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )) {
                    // Leading blank lines and lines starting with *, #, $ or ! are skipped.
                    while (!sr.EndOfStream && (string.IsNullOrEmpty( line ) || line[0] == '*' || line[0] == '#' || line[0] == '$' || line[0] == '!'))
                        line = sr.ReadLine().Trim();

                    do {
                        string[] vals = Regex.Split( line, @"[\s,]+" );
                        if (vals.Length > 1) {
                            RegularGrid RG = new RegularGrid();
                            int.TryParse( vals[0], out RG.NX );
                            int.TryParse( vals[1], out RG.NY );
                            // A block must have more than one node in each direction; otherwise
                            // its header is passed over.
                            if (RG.NX > 1 && RG.NY > 1) {
                                RG.X = new double[RG.NX, RG.NY];
                                RG.Y = new double[RG.NX, RG.NY];
                                RG.Code = new byte[RG.NX, RG.NY];

                                for (i = 0; i < RG.NX; i++)
                                    for (j = 0; j < RG.NY; j++) {
                                        line = sr.ReadLine().Trim();
                                        vals = Regex.Split( line, @"[\s,]+" );
                                        // A line with fewer than two values still uses up its
                                        // node, which stays at 0.
                                        if (vals.Length <= 1) continue;
                                        double.TryParse( vals[0], out RG.X[i, j] );
                                        double.TryParse( vals[1], out RG.Y[i, j] );
                                    }

                                // The block's node counts become cell counts, as MergeGrid
                                // expects.
                                RG.NX--;
                                RG.NY--;

                                this.MergeGrid( RG );
                            }
                        }

                        // Between blocks, any line that splits into more than one value is taken
                        // as the next header.
                        if (!sr.EndOfStream)
                            line = sr.ReadLine().Trim();
                        else
                            end = true;
                    } while (!end);

                    // Unlike ImportFromCH3D, a node counts as present when X or Y is nonzero. Code
                    // and Bounds are rebuilt over the merged arrays.
                    bool start = true;
                    for (j = 0; j < this.NY; j++) {
                        for (i = 0; i < NX; i++) {
                            this.Code[i, j] = 0;
                            if (this.X[i, j] != 0 || this.Y[i, j] != 0) {
                                if (i < NX - 1 && j < NY - 1 && (X[i + 1, j] != 0 || Y[i + 1, j] != 0) && (X[i + 1, j + 1] != 0 || Y[i + 1, j + 1] != 0) && (X[i, j + 1] != 0 || Y[i, j + 1] != 0))
                                    this.Code[i, j] = 5;
                                this.Bounds.Check( this.X[i, j], this.Y[i, j], 0, start );
                                start = false;
                            }
                        }
                    }

                    this.NX--;
                    this.NY--;

                    if (autoRotate) this.AutoRotate();

                    this.Ready = NX > 0 && NY > 0;
                    this.Controls = null; // clear editor control points to recompute the grid boundaries
                }
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError( fileName, ex );
            }
        }

        /// <summary>
        /// Places grid next to this one with empty nodes between them, so the two never share
        /// nodes. When the summed i counts exceed the summed j counts, grid goes after this one
        /// along j, starting at column NY + 2; otherwise it goes along i, starting at row NX + 2.
        /// For example, this NX = 3, NY = 2 with grid NX = 4, NY = 1 gives 7 &gt; 3: arrays of 5 by
        /// 8, grid in columns 4 and 5, and NX = 4, NY = 7. Z is not merged.
        /// </summary>
        public void MergeGrid(RegularGrid grid) {
            if (this.NX + grid.NX > this.NY + grid.NY) {
                int i = Math.Max( this.NX + 1, grid.NX + 1 );
                int j = this.NY + grid.NY + 5;

                ArrayResize.Resize2D( ref X, i, j );
                ArrayResize.Resize2D( ref Y, i, j );
                ArrayResize.Resize2D( ref Code, i, j );

                for (int n = 0; n < grid.NX + 1; n++)
                    for (int k = 0; k < grid.NY + 1; k++) {
                        X[n, k + this.NY + 2] = grid.X[n, k];
                        Y[n, k + this.NY + 2] = grid.Y[n, k];
                        Code[n, k + this.NY + 2] = grid.Code[n, k];
                    }

                this.NX = i - 1;
                this.NY = j - 1;
            }
            else {
                int i = this.NX + grid.NX + 5;
                int j = Math.Max( this.NY + 1, grid.NY + 1 );

                ArrayResize.Resize2D( ref X, i, j );
                ArrayResize.Resize2D( ref Y, i, j );
                ArrayResize.Resize2D( ref Code, i, j );

                for (int n = 0; n < grid.NY + 1; n++)
                    for (int k = 0; k < grid.NX + 1; k++) {
                        X[k + this.NX + 2, n] = grid.X[k, n];
                        Y[k + this.NX + 2, n] = grid.Y[k, n];
                        Code[k + this.NX + 2, n] = grid.Code[k, n];
                    }

                this.NX = i - 1;
                this.NY = j - 1;
            }

            // Bounds grows by the other grid's extent.
            Bounds.Check( grid.Bounds.Min, grid.Bounds.Max );
        }

        /// <summary>
        /// Reads the layout written by ExportToCVLGrid and ExportGridPlus: a version line, a
        /// dimension line, and one line per node with 1-based indices, code, X, Y and Z.
        /// </summary>
        public virtual void ImportFromCVLGrid(string fileName, bool autoRotate) {
            if (!File.Exists( fileName )) return;

            string line = string.Empty;
            try {
                using (StreamReader sr = new StreamReader( new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )) {
                    //reject commenting and empty lines
                    while (!sr.EndOfStream && (string.IsNullOrEmpty( line ) || line[0] == '*' || line[0] == '#' || line[0] == '$' || line[0] == '!'))
                        line = sr.ReadLine().Trim();

                    int i, j;
                    float version = 0;
                    // The version follows the key and its equals sign, 14 or 12 characters in.
                    // With neither key, or with a version below 1.0, no nodes are read, though the
                    // steps after the try block still run.
                    if (line.StartsWith( "CVLGridFormat" ))
                        float.TryParse( line.Substring( 14 ), out version );
                    if (line.StartsWith( "Grid+Format" ))
                        float.TryParse( line.Substring( 12 ), out version );
                    if (version >= 1.0f) {
                        line = sr.ReadLine().Trim();
                        string[] vals = Regex.Split( line, @"[\s,]+" );
                        // The dimension line needs at least nine values: the first two are node
                        // counts, followed by the coordinate flag and the UTM zone.
                        if (vals.Length > 8) {
                            int.TryParse( vals[0], out NX );
                            int.TryParse( vals[1], out NY );
                            ISWGS84 = Utilities.ParseInt( vals[2], 0 );
                            UTMZone = Utilities.ParseInt( vals[3], 0 );
                            // Flag 0 with a nonzero zone gives projected WGS84 UTM, north for
                            // positive zones. Flag 3 gives no system. Flag 1, or zone 0, gives
                            // geographic WGS84 and sets the flag to 1. Any other flag with a
                            // nonzero zone leaves CoordSys as it was.
                            if (ISWGS84 == 0 && UTMZone != 0) {
                                CoordSys = ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM( Math.Abs( UTMZone ), UTMZone > 0 );
                                ISWGS84 = 0;
                            }
                            else if (ISWGS84 == 3)
                                CoordSys = null;
                            else if (ISWGS84 == 1 || UTMZone == 0) {
                                CoordSys = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
                                ISWGS84 = 1;
                            }   

                            // With fewer than two nodes in a direction, no nodes are read and NX
                            // and NY keep the values just read.
                            if (this.NX > 1 && this.NY > 1) {
                                this.X = new double[this.NX, this.NY];
                                this.Y = new double[this.NX, this.NY];
                                this.Z = new double[this.NX, this.NY];
                                this.Code = new byte[this.NX, this.NY];
                                Array.Clear( this.X, 0, this.X.Length );
                                Array.Clear( this.Y, 0, this.Y.Length );
                                Array.Clear( this.Z, 0, this.Z.Length );
                                Array.Clear( this.Code, 0, this.Code.Length );

                                bool start = true;
                                while (!sr.EndOfStream) {
                                    line = sr.ReadLine().Trim();
                                    vals = Regex.Split( line, @"[\s,]+" );
                                    // A node line needs at least six values, and indices of 0 or
                                    // below skip it.
                                    if (vals.Length <= 5) continue;
                                    int.TryParse( vals[0], out i );
                                    int.TryParse( vals[1], out j );
                                    if (i <= 0 || j <= 0) continue;

                                    i--;
                                    j--;
                                    Byte.TryParse( vals[2], out Code[i, j] );
                                    double.TryParse( vals[3], out X[i, j] );
                                    double.TryParse( vals[4], out Y[i, j] );
                                    double.TryParse( vals[5], out Z[i, j] );
                                    // Only codes 1 to 8 extend Bounds, so nodes coded 0, 9 or
                                    // higher are left out of it.
                                    if (Code[i, j] > 0 && Code[i, j] < 9) {
                                        this.Bounds.Check( this.X[i, j], this.Y[i, j], 0, start );
                                        start = false;
                                    }
                                }

                                // Node counts become cell counts.
                                this.NX--;
                                this.NY--;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError( fileName, ex );
            }

            // Orientation is fixed on the finished node arrays before Ready is decided.
            if (autoRotate) this.AutoRotate();

            this.Ready = NX > 0 && NY > 0;
            this.Controls = null; // clear editor control points to recompute the grid boundaries
        }

        /// <summary>
        /// Reads a header, node counts, and then two blocks, all X values followed by all Y values,
        /// each written as rows of j.
        /// </summary>
        public virtual void ImportFromDelft3D(string fileName, bool autoRotate) {
            if (!File.Exists( fileName )) return;

            string line = string.Empty;
            try {
                using (StreamReader sr = new StreamReader( new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )) {
                    while (!sr.EndOfStream && (string.IsNullOrEmpty( line ) || line[0] == '*' || line[0] == '#' || line[0] == '$' || line[0] == '!'))
                        line = sr.ReadLine().Trim();

                    double NaN = 0;
                    // The first non-comment line is passed over and the next one read. An optional
                    // "Missing Value" line supplies the missing marker as its fourth token:
                    // "Missing Value = -999" gives -999, and the default is 0.
                    line = sr.ReadLine().Trim();
                    if (line.StartsWith( "Missing Value" )) {
                        string[] values = Regex.Split( line, @"[\s,]+" );
                        if (values.Length > 3)
                            double.TryParse( values[3], out NaN );
                        line = sr.ReadLine().Trim();
                    }
                    string[] vals = Regex.Split( line, @"[\s,]+" );
                    if (vals.Length > 1) {
                        int.TryParse( vals[0], out NX );
                        int.TryParse( vals[1], out NY );

                        // One more line after the counts is skipped.
                        if (NX > 1 && NY > 1) {
                            line = sr.ReadLine().Trim();

                            this.X = new double[this.NX, this.NY];
                            this.Y = new double[this.NX, this.NY];
                            this.Code = new byte[this.NX, this.NY];

                            int i, j;
                            for (j = 0; j < this.NY; j++) {
                                i = 0;
                                // The X row for one j may span several lines. The first ten
                                // characters of each line are cut off before splitting, which
                                // matches the label and the ten-space padding that ExportToDelft3D
                                // writes.
                                while (i < this.NX && !sr.EndOfStream) {
                                    line = sr.ReadLine();
                                    vals = Regex.Split( line.Substring( 10 ).Trim(), @"[\s,]+" );
                                    for (int k = 0; k < vals.Length && i < this.NX; i++, k++) {
                                        double.TryParse( vals[k], out this.X[i, j] );
                                    }
                                }
                            }

                            // The Y block is read in the same way.
                            for (j = 0; j < this.NY; j++) {
                                int index = 0;
                                while (index < this.NX && !sr.EndOfStream) {
                                    line = sr.ReadLine();
                                    vals = Regex.Split( line.Substring( 10 ).Trim(), @"[\s,]+" );
                                    for (int k = 0; k < vals.Length && index < this.NX; index++, k++) {
                                        double.TryParse( vals[k], out this.Y[index, j] );
                                    }
                                }
                            }

                            bool start = true;
                            for (j = 0; j < this.NY; j++) {
                                for (i = 0; i < NX; i++) {
                                    this.Code[i, j] = 0;
                                    // Nodes whose X and Y both differ from the missing marker
                                    // extend Bounds, and a cell is 5 only when all four of its
                                    // nodes pass that test.
                                    if (this.X[i, j] != NaN && this.Y[i, j] != NaN) {
                                        this.Bounds.Check( this.X[i, j], this.Y[i, j], 0, start );
                                        start = false;
                                        if (i < NX - 1 && j < NY - 1 && X[i + 1, j] != NaN && Y[i + 1, j] != NaN &&
                                            X[i + 1, j + 1] != NaN && Y[i + 1, j + 1] != NaN && X[i, j + 1] != NaN && Y[i, j + 1] != NaN)
                                            this.Code[i, j] = 5;
                                    }
                                }
                            }

                            this.NX--;
                            this.NY--;
                        }
                    }

                    if (autoRotate) this.AutoRotate();

                    this.Ready = NX > 0 && NY > 0;
                    this.Controls = null; // clear editor control points to recompute the grid boundaries
                }
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError( fileName, ex );
            }
        }

        /// <summary>
        /// Writes header lines, a version line of 1.0, a nine-value dimension line, and one line
        /// per node with j+1 first, then i+1, code, X, Y and a Z column of 0. The dimension line
        /// also lists NY + 1 before NX + 1. ImportFromCVLGrid reads the first of each pair as the i
        /// side, so a grid written here reads back with i and j exchanged.
        /// </summary>
        public virtual void ExportToCVLGrid(string filename) {
            StreamWriter sw = new StreamWriter( filename );
            try {
                sw.WriteLine( "* EVRALIX GridTool" );
                sw.WriteLine( "*" );
                sw.WriteLine( "* Time exported: {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now );
                sw.WriteLine( "CVLGridFormat=1.0" );
                sw.WriteLine( " {0,5:D} {1,5:D} {2,5:D} {3,5:D} {4,5:D} {5,5:D} {6,5:D} {7,5:D} {8,5:D}",
                      this.NY + 1, this.NX + 1, 0, 0, 1, 0, 0, 1, 0 );
                for (int j = 0; j <= this.NY; j++)
                    for (int i = 0; i <= this.NX; i++)
                        sw.WriteLine( " {0,5:D} {1,5:D} {2,5:D} {3,25:E16} {4,25:E16} {5,8:F3}",
                              j + 1, i + 1, this.Code[i, j], this.X[i, j], this.Y[i, j], 0 );
            }
            finally {
                // Closing in finally flushes and releases the file even when writing throws.
                sw.Close();
            }
        }

        /// <summary>
        /// Uses the node layout of ExportToCVLGrid under version 1.2, preceded by explanatory
        /// comment lines. utmZone goes into the dimension line with coordinate flag 0, so
        /// ImportFromCVLGrid reads a nonzero zone as projected UTM and zone 0 as geographic WGS84.
        /// </summary>
        public virtual void ExportGridPlus(string filename, int utmZone) {
            StreamWriter sw = new StreamWriter( filename );
            try {
                sw.WriteLine( "* EVRALIX Grid Generator" );
                sw.WriteLine( "* Time exported: {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now );
                sw.WriteLine( "* The 1st line:  Grid+ file format version" );
                sw.WriteLine( "* The 2nd line: # row, # col, coordinate system (0-Cartesian)," );
                sw.WriteLine( "*               UTM zone (default 0, > 0 for northern hemisphere, < 0 for southern hemisphere)," );
                sw.WriteLine( "*               3 parameters (scale and shift for X and Y, default 1, 0, 0)," );
                sw.WriteLine( "*               2 parameters (scale and shift, default 1 and 0) for vertical units conversion Z." );
                sw.WriteLine( "* Other lines:  I, J (corner nodes), Cell Type, X, Y, Z LL Corner Coordinate" );
                sw.WriteLine( "Grid+Format=1.2" );
                sw.WriteLine( " {0,5:D} {1,5:D} {2,5:D} {3,5:D} {4:F} {5:F} {6:F} {7:F} {8:F}",
                      this.NY + 1, this.NX + 1, 0, utmZone, 1, 0, 0, 1, 0 );
                for (int j = 0; j <= this.NY; j++)
                    for (int i = 0; i <= this.NX; i++)
                        sw.WriteLine( " {0,5:D} {1,5:D} {2,5:D} {3,25:E16} {4,25:E16} {5,8:F3}",
                              j + 1, i + 1, this.Code[i, j], this.X[i, j], this.Y[i, j], 0 );
            }
            finally {
                sw.Close();
            }
        }

        /// <summary>
        /// Writes the layout ImportFromDelft3D reads: a coordinate system line, node counts NX+1
        /// and NY+1, a line of three zeros, and then all X values and all Y values in rows of j.
        /// </summary>
        public virtual void ExportToDelft3D(string filename) {
            int count;
            bool first;
            // Ten spaces, the same width as the label with its six-digit row number, so
            // continuation lines line up and the reader can cut the first ten characters of every
            // line.
            String NaN = "          ";
            StreamWriter sw = new StreamWriter( filename );
            try {
                sw.WriteLine( "*" );
                sw.WriteLine( "* Exported from EVRALIX GridTool at {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now );
                sw.WriteLine( "Coordinate System = Cartesian" );
                sw.WriteLine( " {0,8:D} {1,8:D}", this.NX + 1, this.NY + 1 );
                sw.WriteLine( " {0,8:D} {1,8:D} {2,8:D}", 0, 0, 0 ); // grid filling mode and orientation

                for (int j = 0; j <= this.NY; j++) {
                    count = 0;
                    first = true;
                    for (int i = 0; i <= this.NX; i++) {
                        // Values go five per line. For example, NX = 6 gives seven values: five on
                        // the labelled line and two on a padded continuation line.
                        count++;
                        if (first) // write column, row number
                            sw.Write( "ETA={0,6:D}", j + 1 );
                        else if (count % 5 == 1)
                            sw.Write( NaN );
                        // Nodes that IsValidPoint does not accept are written as 0, which
                        // ImportFromDelft3D treats as missing because no Missing Value line is
                        // written here.
                        if (this.IsValidPoint( i, j ))
                            sw.Write( " {0,25:E16}", this.X[i, j] );
                        else
                            sw.Write( " {0,25:E16}", 0 );
                        if (count % 5 == 0)
                            sw.WriteLine();
                        first = false;
                    }
                    // Ends a last line that holds fewer than five values.
                    if (count % 5 != 0)
                        sw.WriteLine();
                }

                for (int j = 0; j <= this.NY; j++) {
                    count = 0;
                    first = true;
                    for (int i = 0; i <= this.NX; i++) {
                        count++;
                        if (first) // write column, row number
                            sw.Write( "ETA={0,6:D}", j + 1 );
                        else if (count % 5 == 1)
                            sw.Write( NaN );
                        if (this.IsValidPoint( i, j ))
                            sw.Write( " {0,25:E16}", this.Y[i, j] );
                        else
                            sw.Write( " {0,25:E16}", 0 );
                        if (count % 5 == 0)
                            sw.WriteLine();
                        first = false;
                    }
                    if (count % 5 != 0)
                        sw.WriteLine();
                }
            }
            finally {
                sw.Close();
            }
        }

        /// <summary>
        /// A node is valid when any cell it is a corner of, (i, j), (i-1, j-1), (i-1, j) or (i,
        /// j-1), has code 2 to 5; codes 0, 1 and 9 do not count. i and j must lie within the Code
        /// array.
        /// </summary>
        protected bool IsValidPoint(int i, int j) {
            if ((Code[i, j] > 1 && Code[i, j] < 6)
                || ((i > 0 && j > 0 && Code[i - 1, j - 1] > 1 && Code[i - 1, j - 1] < 6)
                || (i > 0 && Code[i - 1, j] > 1 && Code[i - 1, j] < 6)
                || (j > 0 && Code[i, j - 1] > 1 && Code[i, j - 1] < 6)))
                return true;
            return false;
        }

        /// <summary>
        /// Offsets Center by its distance to the focal marker, then raises OnFocalMoved with the
        /// marker as sender.
        /// </summary>
        protected void MouseMoveFocal(object sender, EventArgs e) {
            double dx = Controls[0].X - Center.X;
            double dy = Controls[0].Y - Center.Y;
            Center.Offset( dx, dy, 0 );

            if (OnFocalMoved != null) OnFocalMoved( Controls[0], e );
        }

        /// <summary>
        /// The grid is updated before OnControlUpdated fires, so handlers see the new state.
        /// </summary>
        protected void MouseUpdateGrid(object sender, EventArgs e) {
            UpdateFromControls();

            if (OnControlUpdated != null) OnControlUpdated( sender, e );
        }

        /// <summary>
        /// Here the order is reversed: OnControlRotated handlers run before UpdateFromControls.
        /// </summary>
        protected void MouseRotateGrid(object sender, EventArgs e) {
            if (OnControlRotated != null) OnControlRotated( sender, e );
            UpdateFromControls();
        }

        #endregion
    } // end of class RegularGrid
}
