/*
 * Builds a gridded elevation model from the scatter and transect layers currently visible in the
 * viewer. The dialog reads the grid origin, far corner, spacing and node counts from its text
 * boxes. Three calculator buttons fill in one of these groups from the others. Generate DEM copies
 * all eight values into fields and calls GenerateDEM. That method bins every in-range sample point
 * into grid cells, then estimates each node by inverse-distance weighting over the samples in
 * nearby cells, and wraps the result in a DemLayer exposed through DEM.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ProjNet.CoordinateSystems;   // https://github.com/NetTopologySuite/ProjNet4GeoAPI
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;

namespace GridPlus
{
    public class frmCreateDEM : Form
    {
        /// <summary>
        /// Holds the layers that are scanned for sample points. It is enumerated only when
        /// GenerateDEM runs, so visibility changes made while the dialog is open are picked up.
        /// </summary>
        protected EVRALIX.Common.ViewLayers.LayerManager m_layers;

        private CoordinateSystem _coordSys;
        public ProjNet.CoordinateSystems.CoordinateSystem CoordSys => _coordSys;
        
        /// <summary>
        /// Grid extent and spacing are filled by btnInterp_Click before GenerateDEM reads them. The
        /// Z bounds are an output of GenerateDEM and cover only non-missing nodes.
        /// </summary>
        private double m_MinX;
        private double m_MinY;
        private double m_MinZ;
        private double m_MaxX;
        private double m_MaxY;
        private double m_MaxZ;
        private double m_DX;
        private double m_DY;
        /// <summary>
        /// These are node counts, not cell counts: node i sits at m_MinX + i * m_DX.
        /// </summary>
        private int m_NX;
        private int m_NY;
        /// <summary>
        /// Used as the exponent p in the weight distance^-p, so larger values make the nearest
        /// samples dominate more strongly.
        /// </summary>
        protected double m_power = 3.0; // inverse distance weighting
        /// <summary>
        /// Measured in cells on each side, so the default of 3 searches a window of up to 7 by 7
        /// cells around a node.
        /// </summary>
        protected int m_radius = 3;     // mesh cell search radius
        /// <summary>
        /// This sentinel marks nodes with no estimate, both in the Z array handed to DemLayer and
        /// when skipping samples during interpolation.
        /// </summary>
        protected float m_Missing = -999; 
        private EVRALIX.Common.OpenGL.Viewer m_viewer;

        /// <summary>
        /// Stays null until GenerateDEM completes. It is replaced by a new layer on every
        /// generation.
        /// </summary>
        private DemLayer m_DEM;
        public DemLayer DEM => m_DEM;

        public frmCreateDEM(EVRALIX.Common.OpenGL.Viewer viewer, EVRALIX.Common.ViewLayers.LayerManager layers)
        {
            InitializeComponent();
            m_viewer = viewer;
            m_layers = layers;
        }

        /// <summary>
        /// Computes the far corner from origin, spacing and node count, e.g. 0 + (20 - 1) * 250 =
        /// 4750. Nothing is written unless both axes have more than one node and a positive
        /// spacing. Fields that fail to parse count as 0.
        /// </summary>
        private void btnCalUPtUR_Click(object sender, EventArgs e)
        {
            double minX; double.TryParse(txtX1.Text, out minX);
            double minY; double.TryParse(txtY1.Text, out minY);
            double maxX, maxY;
            double dx; double.TryParse(txtDX.Text, out dx);
            double dy; double.TryParse(txtDY.Text, out dy);
            int nx; int.TryParse(txtNX.Text, out nx);
            int ny; int.TryParse(txtNY.Text, out ny);

            if (nx > 1 && dx > 0 && ny > 1 && dy > 0)
            {
                maxX = minX + (nx - 1) * dx;
                maxY = minY + (ny - 1) * dy;

                txtX2.Text = maxX.ToString("F2");
                txtY2.Text = maxY.ToString("F2");
            }

        }

        /// <summary>
        /// Computes spacing as extent / (nodes - 1), e.g. (5000 - 0) / (20 - 1) = 263.157…, shown
        /// as 263.16. Each axis is updated independently and only when its extent is positive and
        /// it has more than one node.
        /// </summary>
        private void btnCalUCellSize_Click(object sender, EventArgs e)
        {
            double minX; double.TryParse(txtX1.Text, out minX);
            double minY; double.TryParse(txtY1.Text, out minY);
            double maxX; double.TryParse(txtX2.Text, out maxX);
            double maxY; double.TryParse(txtY2.Text, out maxY);
            int nx; int.TryParse(txtNX.Text, out nx);
            int ny; int.TryParse(txtNY.Text, out ny);

            double diff = maxX - minX;
            if (diff > 0 && nx > 1)
            {
                diff = diff / (nx - 1);
                txtDX.Text = diff.ToString("F2");
            }

            diff = maxY - minY;
            if (diff > 0 && ny > 1)
            {
                diff = diff / (ny - 1);
                txtDY.Text = diff.ToString("F2");
            }
        }

        /// <summary>
        /// Computes the node count as the rounded number of spacings plus one, e.g. 5000 / 250 +
        /// 0.5 = 20.5, which truncates to 20, giving 21 nodes. Each axis is skipped unless its
        /// extent and spacing are positive.
        /// </summary>
        private void btnCalUCellCnt_Click(object sender, EventArgs e)
        {
            double minX; double.TryParse(txtX1.Text, out minX);
            double minY; double.TryParse(txtY1.Text, out minY);
            double maxX; double.TryParse(txtX2.Text, out maxX);
            double maxY; double.TryParse(txtY2.Text, out maxY);
            double dx; double.TryParse(txtDX.Text, out dx);
            double dy; double.TryParse(txtDY.Text, out dy);

            double diff = maxX - minX;
            double diff2 = maxY - minY;
            
            if (diff > 0 && dx > 0)
            {
                int nx = (int)(diff / dx + 0.5) + 1;
                txtNX.Text = nx.ToString();
            }

            if (diff2 > 0 && dy > 0)
            {
                int ny = (int)(diff2 / dy + 0.5) + 1;
                txtNY.Text = ny.ToString();
            }
        }

        /// <summary>
        /// All eight fields must parse for generation to run. Values that did parse are still
        /// stored in the member fields even when another field fails.
        /// </summary>
        private void btnInterp_Click(object sender, EventArgs e)
        {
            bool ok = true;

            this.Cursor = Cursors.WaitCursor;
            if (!double.TryParse(txtX1.Text, out m_MinX)) { ok = false; }
            if (!double.TryParse(txtY1.Text, out m_MinY)) { ok = false; }

            if (!double.TryParse(txtX2.Text, out m_MaxX)) { ok = false; }
            if (!double.TryParse(txtY2.Text, out m_MaxY)) { ok = false; }

            if (!double.TryParse(txtDX.Text, out m_DX)) { ok = false; }
            if (!double.TryParse(txtDY.Text, out m_DY)) { ok = false; }

            if (!int.TryParse(txtNX.Text, out m_NX)) { ok = false; }
            if (!int.TryParse(txtNY.Text, out m_NY)) { ok = false; }

            if (ok==true)
            {
                GenerateDEM();
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Rejects non-positive counts or spacings before any allocation, leaving the previous
        /// m_DEM untouched. The elevation array is row-major, indexed j * m_NX + k, with k along X.
        /// </summary>
        public void GenerateDEM()
        {
            int i; 
            if (m_NX <= 0 || m_NY <= 0 || 
                m_DX <= 0 || m_DY <= 0)
            {
                return;
            }
            
            int idxI; int idxJ;
            double[] pXcoords = new double[m_NX];
            double[] pYcoords = new double[m_NY];
            float[] pZvalues = new float[m_NX * m_NY];

            for (i = 0; i < m_NX; i++) { pXcoords[i] = m_MinX + i * m_DX; }
            for (i = 0; i < m_NY; i++) { pYcoords[i] = m_MinY + i * m_DY; }

            // Every cell gets an empty list up front, so the neighbour search can read Count on
            // any cell without a null check.
            List<Point3D>[,] cells = new List<Point3D>[m_NX, m_NY];
            for (int j = 0; j < m_NY; j++)
            {
                for (int k = 0; k < m_NX; k++)
                {
                    int id = j * m_NX + k;
                    pZvalues[id] = -999;
                    cells[k, j] = new List<Point3D>();
                }
            }

            // Binning truncates the offset divided by the spacing, so a point lands in the cell
            // whose lower-left node is at or below it. The second range check drops points past
            // the last node. With origin 0, spacing 250 and 20 nodes, a point at X = 5000 gives
            // index 20 and is discarded, while X = 4900 goes to cell 19.
            void addPoint2Mesh(Point3D pt)    // local function
            {
                if (pt.X >= m_MinX && pt.X <= m_MaxX &&
                    pt.Y >= m_MinY && pt.Y <= m_MaxY)
                {
                    idxI = (int)((pt.X - m_MinX) / m_DX);
                    idxJ = (int)((pt.Y - m_MinY) / m_DY);
                    if (idxI >= 0 && idxI < m_NX && idxJ >= 0 && idxJ < m_NY)
                    {
                        cells[idxI, idxJ] = cells[idxI, idxJ] ?? new List<Point3D>();
                        cells[idxI, idxJ].Add(pt);
                    }
                }
            }

            // Only visible scatter and transect layers contribute. Polylines give every vertex as
            // a sample, and bare points give themselves. Other object types are ignored.
            foreach (EVRALIX.Common.ViewLayers.Layer ly in m_layers)
            {
                if (ly.IsVisible == true)
                {
                    if (ly is ScatterLayer || ly is TransectLayer)
                    {
                        foreach (var ob in ly.Objects)
                        {
                            if (ob is Polyline3D)
                            {
                                Polyline3D pl = (Polyline3D)ob;
                                foreach (Point3D pt in pl.Points)
                                {
                                    addPoint2Mesh(pt);
                                }
                            }
                            else if (ob is Point3D)
                            {
                                addPoint2Mesh((Point3D)ob);
                            }
                        }
                    }
                }
            }

            // If every node ends up missing, these keep their starting extremes of double.MaxValue
            // and double.MinValue.
            m_MinZ = double.MaxValue;
            m_MaxZ = double.MinValue;
            int j1;
            double[] pXValues;
            double[] pYValues;
            float[] pZValues;
            int nPoints;
            for (int j = 0; j < m_NY; j++)
            {
                for (int k = 0; k < m_NX; k++)
                {
                    j1 = j * m_NX + k;
                    nPoints = FindNeiboughPoints(k, j, out pXValues, out pYValues, out pZValues, cells, m_NX, m_NY,m_radius);
                    pZvalues[j1] = InterpolateZValue(pXValues, pYValues, pZValues, nPoints,
                                                pXcoords[k], pYcoords[j],
                                                m_power,
                                                m_Missing);

                    if (pZvalues[j1] != m_Missing)
                    {
                        if (m_MinZ > pZvalues[j1])
                        {
                            m_MinZ = pZvalues[j1];
                        }
                        if (m_MaxZ < pZvalues[j1])
                        {
                            m_MaxZ = pZvalues[j1];
                        }
                    }
                }
            }

            // The grid geometry and the missing sentinel passed here must match the layout of
            // pZvalues built above.
            m_DEM = new DemLayer(m_viewer, false, null);
            m_DEM.SetData(m_NX, m_NY, m_DX, m_DY, m_MinX, m_MinY, pZvalues, m_Missing);
        }

        /// <summary>
        /// Collects the samples from all cells within radius of cell (i, j), with the window
        /// clipped to the grid edges. The arrays start at 500 slots and grow by 500 whenever full,
        /// so they are usually longer than the data. Callers must use the returned count rather
        /// than the array length. Samples are gathered X-column by X-column.
        /// </summary>
        public int FindNeiboughPoints(int i, int j, out double[] x, out double[] y, out float[] z,
            List<EVRALIX.Common.Geometry.Point3D>[,] cells, int numX, int numY, int radius = 3)
        {
            int fromI = i - radius;  int toI = i + radius;
            int fromJ = j - radius;  int toJ = j + radius;
            int ii,jj,k;

            if (fromI < 0) { fromI = 0; }
            if (fromJ < 0) { fromJ = 0; }
            if (toI >= numX) { toI = numX - 1; }
            if (toJ >= numY) { toJ = numY - 1; }

            int nPoints = 0;
            int n = 500;
            x = new double[n];
            y = new double[n];
            z = new float[n];
            for (ii = fromI; ii <= toI; ii++)
            {
                for (jj = fromJ; jj <= toJ; jj++)
                {
                    for (k = 0; k < cells[ii, jj].Count; k++)
                    {
                        if (nPoints >= n)
                        {
                            n = n + 500;
                            double[] temp = x;
                            x = new double[n];
                            if (temp != null)
                                Array.Copy(temp, x, Math.Min(n, temp.Length));
                            temp = y;
                            y = new double[n];
                            if (temp != null)
                                Array.Copy(temp, y, Math.Min(n, temp.Length));
                            float[] temp2 = z;
                            z = new float[n];
                            if (temp2 != null)
                                Array.Copy(temp2, z, Math.Min(n, temp2.Length));
                        }

                        x[nPoints] = cells[ii, jj][k].X;
                        y[nPoints] = cells[ii, jj][k].Y;
                        z[nPoints] = (float)cells[ii, jj][k].Z;
                        nPoints++;
                    }
                }
            }

            return nPoints;
        }
        
        /// <summary>
        /// Inverse-distance weighting: each sample gets weight distance^-invertPower. With samples
        /// at distances 1 and 2 holding 10 and 20 and power 3, the weights are 1 and 0.125. The
        /// result is (10 + 2.5) / 1.125 ≈ 11.11.
        /// </summary>
        public float InterpolateZValue(double[] x, double[] y, float[] z, int nPoints,
                                    double Xp, double Yp,
                                    double invertPower = 3.0, float missing = -999)
        {
            // With no samples in the search window, the node is marked missing.
            if (nPoints == 0)
            {
                return missing;
            }

            double eps = 1E-8;
            double sumZ=0, sumW=0, dX, dY, distance;

            for (int i = 0; i < nPoints; i++)
            {
                dX = x[i] - Xp;
                dY = y[i] - Yp;
                distance = Math.Sqrt(dX * dX + dY * dY);
                // The exact-hit return avoids dividing by a near-zero distance raised to a
                // negative power. It is taken before the missing check for that sample.
                if (distance < eps)
                {
                    // point is ON the grid node … just return its value
                    return (float)z[i];
                }

                if (z[i] != missing)
                {
                    double w = Math.Pow(distance, -invertPower);
                    sumZ += z[i] * w;
                    sumW += w;
                }
            }

            // If every gathered sample is missing, sumW stays 0 and the node is marked missing.
            return (float)(sumW > 0 ? sumZ / sumW : missing);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only when called from Dispose() rather
            // than a finalizer. The base class then releases the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCreateDEM));
            panel6 = new Panel();
            btnInterp = new Button();
            btnClose = new Button();
            grpUniform = new GroupBox();
            btnCalUCellCnt = new Button();
            btnCalUCellSize = new Button();
            txtNY = new TextBox();
            txtNX = new TextBox();
            label7 = new Label();
            txtDY = new TextBox();
            txtDX = new TextBox();
            label5 = new Label();
            txtY2 = new TextBox();
            label4 = new Label();
            txtX2 = new TextBox();
            label3 = new Label();
            txtY1 = new TextBox();
            label2 = new Label();
            txtX1 = new TextBox();
            label1 = new Label();
            btnCalUPtUR = new Button();
            panel6.SuspendLayout();
            grpUniform.SuspendLayout();
            SuspendLayout();
            // 
            // panel6
            // 
            panel6.Controls.Add(btnInterp);
            panel6.Controls.Add(btnClose);
            panel6.Dock = DockStyle.Bottom;
            panel6.Location = new Point(0, 186);
            panel6.Margin = new Padding(3, 2, 3, 2);
            panel6.Name = "panel6";
            panel6.Size = new Size(450, 49);
            panel6.TabIndex = 58;
            // 
            // btnInterp
            // 
            btnInterp.Location = new Point(157, 8);
            btnInterp.Margin = new Padding(4);
            btnInterp.Name = "btnInterp";
            btnInterp.Size = new Size(123, 28);
            btnInterp.TabIndex = 44;
            btnInterp.Text = "Generate DEM";
            btnInterp.UseVisualStyleBackColor = true;
            btnInterp.Click += btnInterp_Click;
            // 
            // btnClose
            // 
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new Point(320, 8);
            btnClose.Margin = new Padding(4);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(100, 28);
            btnClose.TabIndex = 46;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // grpUniform
            // 
            grpUniform.Controls.Add(btnCalUCellCnt);
            grpUniform.Controls.Add(btnCalUCellSize);
            grpUniform.Controls.Add(btnCalUPtUR);
            grpUniform.Controls.Add(txtNY);
            grpUniform.Controls.Add(txtNX);
            grpUniform.Controls.Add(label7);
            grpUniform.Controls.Add(txtDY);
            grpUniform.Controls.Add(txtDX);
            grpUniform.Controls.Add(label5);
            grpUniform.Controls.Add(txtY2);
            grpUniform.Controls.Add(label4);
            grpUniform.Controls.Add(txtX2);
            grpUniform.Controls.Add(label3);
            grpUniform.Controls.Add(txtY1);
            grpUniform.Controls.Add(label2);
            grpUniform.Controls.Add(txtX1);
            grpUniform.Controls.Add(label1);
            grpUniform.Location = new Point(4, 2);
            grpUniform.Margin = new Padding(4);
            grpUniform.Name = "grpUniform";
            grpUniform.Padding = new Padding(4);
            grpUniform.Size = new Size(436, 180);
            grpUniform.TabIndex = 59;
            grpUniform.TabStop = false;
            grpUniform.Text = "DEM Options";
            // 
            // btnCalUCellCnt
            // 
            btnCalUCellCnt.Image = Properties.Resources.calculator1;
            btnCalUCellCnt.Location = new Point(393, 138);
            btnCalUCellCnt.Margin = new Padding(4);
            btnCalUCellCnt.Name = "btnCalUCellCnt";
            btnCalUCellCnt.Size = new Size(23, 28);
            btnCalUCellCnt.TabIndex = 74;
            btnCalUCellCnt.UseVisualStyleBackColor = true;
            btnCalUCellCnt.Click += btnCalUCellCnt_Click;
            // 
            // btnCalUCellSize
            // 
            btnCalUCellSize.Image = Properties.Resources.calculator1;
            btnCalUCellSize.Location = new Point(393, 106);
            btnCalUCellSize.Margin = new Padding(4);
            btnCalUCellSize.Name = "btnCalUCellSize";
            btnCalUCellSize.Size = new Size(23, 28);
            btnCalUCellSize.TabIndex = 70;
            btnCalUCellSize.UseVisualStyleBackColor = true;
            btnCalUCellSize.Click += btnCalUCellSize_Click;
            // 
            // txtNY
            // 
            txtNY.Location = new Point(285, 139);
            txtNY.Margin = new Padding(4);
            txtNY.Name = "txtNY";
            txtNY.Size = new Size(100, 22);
            txtNY.TabIndex = 73;
            txtNY.Text = "20";
            txtNY.TextAlign = HorizontalAlignment.Right;
            // 
            // txtNX
            // 
            txtNX.Location = new Point(176, 139);
            txtNX.Margin = new Padding(4);
            txtNX.Name = "txtNX";
            txtNX.Size = new Size(100, 22);
            txtNX.TabIndex = 72;
            txtNX.Text = "20";
            txtNX.TextAlign = HorizontalAlignment.Right;
            // 
            // label7
            // 
            label7.Location = new Point(19, 140);
            label7.Margin = new Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.Size = new Size(151, 25);
            label7.TabIndex = 71;
            label7.Text = "Number of Cells:";
            label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDY
            // 
            txtDY.Location = new Point(285, 107);
            txtDY.Margin = new Padding(4);
            txtDY.Name = "txtDY";
            txtDY.Size = new Size(100, 22);
            txtDY.TabIndex = 69;
            txtDY.Text = "250";
            txtDY.TextAlign = HorizontalAlignment.Right;
            // 
            // txtDX
            // 
            txtDX.Location = new Point(176, 107);
            txtDX.Margin = new Padding(4);
            txtDX.Name = "txtDX";
            txtDX.Size = new Size(100, 22);
            txtDX.TabIndex = 68;
            txtDX.Text = "250";
            txtDX.TextAlign = HorizontalAlignment.Right;
            // 
            // label5
            // 
            label5.Location = new Point(19, 108);
            label5.Margin = new Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new Size(151, 25);
            label5.TabIndex = 67;
            label5.Text = "Cell Size (m):";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtY2
            // 
            txtY2.Location = new Point(285, 75);
            txtY2.Margin = new Padding(4);
            txtY2.Name = "txtY2";
            txtY2.Size = new Size(100, 22);
            txtY2.TabIndex = 65;
            txtY2.Text = "5000";
            txtY2.TextAlign = HorizontalAlignment.Right;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(300, 23);
            label4.Margin = new Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new Size(77, 17);
            label4.TabIndex = 58;
            label4.Text = "Y Direction";
            // 
            // txtX2
            // 
            txtX2.Location = new Point(176, 75);
            txtX2.Margin = new Padding(4);
            txtX2.Name = "txtX2";
            txtX2.Size = new Size(100, 22);
            txtX2.TabIndex = 64;
            txtX2.Text = "5000";
            txtX2.TextAlign = HorizontalAlignment.Right;
            // 
            // label3
            // 
            label3.Location = new Point(19, 76);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new Size(151, 25);
            label3.TabIndex = 63;
            label3.Text = "Upper-Right (m):";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtY1
            // 
            txtY1.Location = new Point(285, 42);
            txtY1.Margin = new Padding(4);
            txtY1.Name = "txtY1";
            txtY1.Size = new Size(100, 22);
            txtY1.TabIndex = 61;
            txtY1.Text = "0";
            txtY1.TextAlign = HorizontalAlignment.Right;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(193, 23);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(77, 17);
            label2.TabIndex = 57;
            label2.Text = "X Direction";
            // 
            // txtX1
            // 
            txtX1.Location = new Point(176, 42);
            txtX1.Margin = new Padding(4);
            txtX1.Name = "txtX1";
            txtX1.Size = new Size(100, 22);
            txtX1.TabIndex = 60;
            txtX1.Text = "0";
            txtX1.TextAlign = HorizontalAlignment.Right;
            // 
            // label1
            // 
            label1.Location = new Point(19, 42);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(151, 25);
            label1.TabIndex = 59;
            label1.Text = "Lower-Left (m):";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnCalUPtUR
            // 
            btnCalUPtUR.Image = Properties.Resources.calculator1;
            btnCalUPtUR.Location = new Point(393, 74);
            btnCalUPtUR.Margin = new Padding(4);
            btnCalUPtUR.Name = "btnCalUPtUR";
            btnCalUPtUR.Size = new Size(23, 28);
            btnCalUPtUR.TabIndex = 66;
            btnCalUPtUR.UseVisualStyleBackColor = true;
            btnCalUPtUR.Click += btnCalUPtUR_Click;
            // 
            // frmCreateDEM
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(450, 235);
            Controls.Add(panel6);
            Controls.Add(grpUniform);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmCreateDEM";
            Text = "Create DEM";
            panel6.ResumeLayout(false);
            grpUniform.ResumeLayout(false);
            grpUniform.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Designer-owned controls are created and laid out in InitializeComponent. The text boxes
        /// here are the ones the calculator buttons and Generate DEM read.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panel6;
        private Button btnInterp;
        private Button btnClose;
        private GroupBox grpUniform;
        private Button btnCalUCellCnt;
        private Button btnCalUCellSize;
        private Button btnCalUPtUR;
        private TextBox txtNY;
        private TextBox txtNX;
        private Label label7;
        private TextBox txtDY;
        private TextBox txtDX;
        private Label label5;
        private TextBox txtY2;
        private Label label4;
        private TextBox txtX2;
        private Label label3;
        private TextBox txtY1;
        private Label label2;
        private TextBox txtX1;
        private Label label1;
    }
}
