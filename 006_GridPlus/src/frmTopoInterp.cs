/*
 * Fills the Z values of a curvilinear grid's nodes by interpolating from the visible scatter,
 * transect and DEM layers of a layer manager. The constructor loads the shared IDW defaults into
 * the controls, counts the usable data, backs up the node elevations and wires the background
 * worker. The backup must be taken before any run so that Cancel can restore it. The Interpolate
 * button packs the settings into an InterpOptions and hands them to the static InterpolatePoints
 * on the worker thread. That routine reads points into a ZonalInterp, fills nodes by IDW and then
 * from DEMs, and returns how many nodes it handled, while the progress and completion callbacks
 * update the dialog on the UI thread.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.ViewLayers;
using System.ComponentModel;

namespace GridPlus
{
    /// <summary>
    /// Dialog that edits the grid passed to its constructor in place; OK only closes it with the
    /// new values, while Cancel writes the backed-up elevations back once an interpolation has been
    /// started.
    /// </summary>
    public class frmTopoInterp : System.Windows.Forms.Form
    {
        private EVRALIX.Common.ViewLayers.LayerManager m_layers;    // Currently loaded grid manager
        private CurvilinearGrid m_grid;     // Currently loaded grid
        /// <summary>
        /// Z of each node when the dialog opened, indexed [i, j] like grid.Nodes; entries for null
        /// or NaN nodes stay 0.
        /// </summary>
        private double[,] m_backup;         // Grid data backup
        /// <summary>
        /// Visible ScatterLayer and TransectLayer objects found by checkData; used only for the
        /// count shown in the dialog, since the worker rescans the layers itself.
        /// </summary>
        private List<object> m_scatters;      // Scatter data layers
        private List<object> m_DEMs;          // DEM data layers

        /// <summary>
        /// Replaced by the parsed text box value on each run; text that fails to parse becomes 0,
        /// which turns zonal interpolation off.
        /// </summary>
        private double m_maxDist = 100;     // Maxium trimming distance in meter 
        /// <summary>
        /// Set when a run starts and never cleared, so Cancel restores the backup even after a run
        /// that was stopped or failed.
        /// </summary>
        private bool m_modified;

        /// <summary>
        /// Raised on the UI thread after a run finishes without error or cancellation, with the
        /// worker as sender.
        /// </summary>
        public EventHandler OnDataChanged;                  // Data Changed Event 

        private BackgroundWorker m_bgw = new BackgroundWorker();    // background worker
        /// <summary>
        /// True from the start of a run until its completion callback; a click on the button while
        /// it is set cancels instead of starting.
        /// </summary>
        private bool is_computing;              // Computing flag

        #region Windows Form Generated Codes
        // ---------------------------------------------------------------
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private RadioButton rdbTriangle;
        private GroupBox groupBox2;
        private Label label1;
        private Label label3;
        private NumericUpDown nudNeighbours;
        private Label label2;
        private NumericUpDown nudQuads;
        private RadioButton rdbIDW;
        private Button btnInterp;
        private Button btnOK;
        private Button btnCancel;
        private Label label4;
        private TextBox txtLayer;
        private GroupBox groupBox3;
        private RadioButton rdbOnlyMissing;
        private RadioButton rdbOverwriteAll;
        private TextBox txtPower;
        private CheckBox chkZones;
        private TextBox txtMaxDist;
        private Label label5;
        private Label label6;
        private Label label7;
        private ProgressBar progressBar1;
        private Label label8;
        // --------------------- End Windows Form Generated Code -------------------------
        #endregion
        public frmTopoInterp(CurvilinearGrid grid, EVRALIX.Common.ViewLayers.LayerManager layers)
        {
            InitializeComponent();
            m_grid = grid;
            m_layers = layers;
            if (m_grid != null)
                txtLayer.Text = m_grid.Name;

            // Controls start from the static defaults of Interpolation2D; chosen values travel per
            // run through InterpOptions and are not written back to these statics.
            this.nudQuads.Value = EVRALIX.Common.Numerical.Interpolation2D.nQuads;
            this.nudNeighbours.Value = EVRALIX.Common.Numerical.Interpolation2D.nNeighbor;
            this.txtPower.Text = EVRALIX.Common.Numerical.Interpolation2D.PowerInvDist.ToString();
            this.txtMaxDist.Text = m_maxDist.ToString();

            // checkData enables or disables the Interpolate button from the visible data, and the
            // backup is taken here, before the worker can change any node.
            checkData();
            BackupData(ref m_backup);
            SetupBackgroundWorker();
        }
        // --------------------------------------------------------------
        #region  Public functions
        public void SetProgress(int value)
        {
            // Shows one step past the given value, so 99 fills the bar to 100, its default
            // maximum.
            progressBar1.Value = value + 1;
        }
        #endregion
        // ---------------------------------------------------------------
        private void checkData()
        {
            // count1 sums scatter objects and transect polyline vertices, count2 sums DEM cells as
            // NX*NY; only visible layers are counted.
            int count1 = 0;
            int count2 = 0;
            string txt = "";

            if (m_layers != null)
            {
                m_scatters = new List<object>();
                m_DEMs = new List<object>();

                foreach (object o in m_layers)
                {
                    if (o is Layer layer && layer.IsVisible)
                    {
                        switch (o)
                        {
                            case ScatterLayer sl:
                                m_scatters.Add(sl);
                                count1 += sl.Objects.Count;
                                break;
                            case TransectLayer ls:
                                m_scatters.Add(ls);
                                foreach (object objx in ls.Objects)
                                {
                                    if (objx is Polyline3D ln) count1 += ln.Points.Count;
                                }
                                break;
                            case DemLayer demLayer:
                                m_DEMs.Add(demLayer);
                                count2 += demLayer.NX * demLayer.NY;
                                break;
                        }
                    }
                }
                // A visible layer list holding no points, such as an empty scatter layer, adds
                // nothing to the message.
                if (m_scatters.Count > 0 && count1 > 0)
                {
                    txt = string.Format("{0} data points in {1} data layers", count1, m_scatters.Count);
                }
                if (m_DEMs.Count > 0 && count2 > 0)
                {
                    string txt2 = string.Format("{0} data points in {1} DEM layers", count2, m_DEMs.Count);
                    if (!string.IsNullOrEmpty(txt))
                    {
                        // Example: 2 scatter layers with 1500 points and one 100 by 50 DEM give
                        // "1500 data points in 2 data layers and \n5000 data points in 1 DEM
                        // layers".
                        txt += " and \n" + txt2;
                    }
                    else
                        txt = txt2;
                }
                // Zonalization is preselected only for more than 1000 scatter or transect points;
                // DEM cells do not count.
                chkZones.Checked = count1 > 1000;

                if (!string.IsNullOrEmpty(txt))
                {
                    label7.Text = txt;
                    btnInterp.Enabled = true;
                }
                else
                {
                    // With no visible data the Interpolate button is disabled, so a run can't
                    // start.
                    label7.Text = "No visible data available.";
                    btnInterp.Enabled = false;
                }
            }
        }
        // --------------------------------------------------------------
        private void btnInterp_Click(object sender, System.EventArgs e)
        {
            if (m_grid == null || m_layers == null)
            {
                return;
            }
            // The same button starts and stops a run: while one is busy the click only requests
            // cancellation, and the completion handler resets the controls.
            if (is_computing || m_bgw.IsBusy)
            {
                is_computing = false;
                m_bgw.CancelAsync();
                return;
            }
            Cursor = Cursors.WaitCursor;
            btnInterp.Text = "Stop";
            // OK and Cancel stay disabled during a run so the dialog can't close while the worker
            // writes to the grid.
            btnOK.Enabled = false;
            btnCancel.Enabled = false;
            double power;
            // A failed parse leaves 0 in power and in m_maxDist.
            _ = double.TryParse(txtPower.Text, out power);
            _ = double.TryParse(txtMaxDist.Text, out m_maxDist);

            // Zones are used only when the box is ticked and the distance is positive; a distance
            // text of "abc" parses to 0 and disables them.
            bool zonalInterp = (chkZones.Checked && m_maxDist > 0);

            InterpOptions opt = new InterpOptions()
            {
                LM = m_layers,
                Grid = m_grid,
                MaxDist = m_maxDist,
                Sectors = (int)nudQuads.Value,
                Neighbours = (int)nudNeighbours.Value,
                Power = power,
                UseZones = zonalInterp,
                MissingOnly = rdbOnlyMissing.Checked
            };

            is_computing = true;
            // Set before the worker starts so that Cancel restores even a partly interpolated
            // grid.
            m_modified = true;
            m_bgw.RunWorkerAsync(opt);
        }
        // --------------------------------------------------------------
        private void SetupBackgroundWorker()
        {
            m_bgw.WorkerReportsProgress = true;
            m_bgw.WorkerSupportsCancellation = true;
            // Handlers are attached once; the constructor is the only caller.
            m_bgw.DoWork += (InterpolateGrid);
            m_bgw.ProgressChanged += bgw_ProgressChanged;
            m_bgw.RunWorkerCompleted += bgw_RunWorkerCompleted;
        }
        // --------------------------------------------------------------
        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState carries a format string such as "Loading scatter data {0}%...", filled
            // here with the percentage.
            string msg = (string)e.UserState;
            int percentComplete = e.ProgressPercentage;

            progressBar1.Value = percentComplete;
            label8.Text = string.Format(msg, percentComplete);
        }
        // --------------------------------------------------------------
        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread and resets the button, cursor and progress bar in every
            // outcome.
            if (e.Cancelled)
                label8.Text = "Bathymetry Interpolation Canceled!";
            else if (e.Error != null)
            {
                label8.Text = "Error: " + e.Error.Message;
            }
            else
            {
                if (OnDataChanged != null) OnDataChanged(sender, e);
                // InterpolatePoints returns -1 when stopped during progress reporting or by Escape
                // and 0 when there is nothing to do; both leave OK disabled.
                int count = (int)e.Result;
                btnOK.Enabled = count > 0;
                label8.Text = string.Format("Complete Bathymetry Interpolation for {0} Grid Nodes", count);
            }
            progressBar1.Visible = false;
            is_computing = false;
            btnInterp.Text = "Interpolate";
            btnCancel.Enabled = true;
            Cursor = Cursors.Default;
        }
        // --------------------------------------------------------------
        private void InterpolateGrid(object sender, DoWorkEventArgs e)
        {
            // DoWork handler on the worker thread; the worker and e are passed along so the static
            // routine can hand them to Utilities.ReportProgress.
            BackgroundWorker bgw = sender as BackgroundWorker;
            e.Result = InterpolatePoints((InterpOptions)e.Argument, bgw, e);
        }
        // --------------------------------------------------------------
        private static int InterpolatePoints(InterpOptions opt, BackgroundWorker bgw, DoWorkEventArgs e)
        {
            // All inputs come through opt, so the routine reads no form fields from the worker
            // thread.
            LayerManager lm = opt.LM;
            CurvilinearGrid grid = opt.Grid;
            bool useZones = opt.UseZones;
            bool overwrite = !opt.MissingOnly;

            // A missing grid or an empty layer manager returns 0 before anything is read.
            if (grid == null || lm == null || lm.Count == 0)
                return 0;

            double minY = grid.Bounds.Min.Y;
            double maxY = grid.Bounds.Max.Y;
            double minX = grid.Bounds.Min.X;
            double maxX = grid.Bounds.Max.X;

            double dy_range = maxY - minY;
            double dx_range = maxX - minX;

            // ------------- Initialize the ZonalInterp object --------------

            if(useZones)
            {
                double zoneSize;
                int ngx, ngy;

                grid.UpdateBounds();

                dx_range = maxX - minX;
                dy_range = maxY - minY;

                // Zone size is a quarter of the summed extents; a 1000 by 600 m box gives zoneSize
                // 400, ngx = 2 + 1 = 3, ngy = 1 + 1 = 2, and cells of 333.3 by 300 m.
                zoneSize = (dx_range + dy_range) / 4;

                ngx = (int)(dx_range / zoneSize) + 1;
                ngy = (int)(dy_range / zoneSize) + 1;

                dx_range /= ngx;
                dy_range /= ngy;

            }

            // Without zones the cell size passed is the whole width and height of the grid box.
            ZonalInterp zi = new ZonalInterp(minX, minY, maxX, maxY, dx_range, dy_range, useZones);

            // ------------- Find all scatter data --------------

            Action<List<object>> addScatter = (objects) =>
            {
                // Polyline vertices are added one by one; objects that are neither polylines nor
                // points are skipped.
                foreach (object obj in objects)
                {
                    if (obj is Polyline3D ln)
                    {
                        foreach (var pt in ln.Points) zi.AddPoint(pt);
                    }
                    else if (obj is Point3D pt)
                    {
                        zi.AddPoint(pt);
                    }
                }
            };

            string msg = "Loading scatter data {0}%...";
            List<DemLayer> DEMs = new List<DemLayer>();
            int nLayer = lm.Layers.Count;
            // Example: 4 layers report 0, 25, 50 and 75 percent while loading.
            double percent = 100.0 / nLayer;

            for (int k = 0; k < nLayer; ++k)
            {
                // A false result from ReportProgress or an Escape request ends the run with -1
                // before any node is changed.
                if (!Utilities.ReportProgress(msg, (int)(k * percent), bgw, e))
                    return -1;

                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    return -1;

                // Layers are taken in manager order, which is also the order DEMs are tried in
                // later.
                object obj = lm[k];

                if (obj is ScatterLayer sx)
                {
                    if (sx.IsVisible)
                        addScatter(sx.Objects);
                }
                else if (obj is TransectLayer ls)
                {
                    if (ls.IsVisible)
                        addScatter(ls.Objects);
                }
                else if (obj is DemLayer dem)
                {
                    if (dem.IsVisible)
                        DEMs.Add(dem);
                }
            }

            // Tracking data availability
            bool[,] nodeDone = new bool[grid.NX, grid.NY];
            // Marks nodes that got a value from scatter data so the DEM pass leaves them alone.
            Array.Clear(nodeDone, 0, nodeDone.Length);

            // Start at the opposite extremes so the first value sets both; they track only values
            // written in this run.
            double minLevel = double.MaxValue;
            double maxLevel = double.MinValue;

            int total = 0;      // Total checked points
            int valid = 0;      // Total valid points
            object sync = new object();     // Guards the shared counters and levels

            // -------------  Interpolate Scatter data ------------------

            if (zi.PointCount > 0)
            {
                msg = "Interpolating scatter data {0}%...";

                zi.Power = opt.Power;
                zi.Sectors = opt.Sectors;
                zi.Neighbors = opt.Neighbours;

                percent = 100.0 / grid.NX;

                // Columns run one after another so progress and Escape are checked per column,
                // while the rows of a column run in parallel; each task writes only its own node
                // and nodeDone cell, and the lock guards the shared counters and levels.
                for (int i = 0; i < grid.NX; ++i)
                {
                    // Stopping here returns -1 with the columns already processed left changed
                    // until Cancel restores the backup.
                    if (!Utilities.ReportProgress(msg, (int)(i * percent), bgw, e))
                        return -1;

                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                        return -1;

                    System.Threading.Tasks.Parallel.For(0, grid.NY, j =>
                    {
                        GridNode node = grid.Nodes[i, j];

                        if (node != null && node.IsValid)   // only valid nodes
                        {
                            // Only overwrite when 'overwrite' is true or existing z is invalid

                            if (overwrite || !node.IsValidZ)
                            {
                                // Reached only for valid nodes, and in missing-only mode only for
                                // those without a valid Z.
                                if (zi.CheckInside(node.X, node.Y))      // Check for candiates
                                {
                                    // The node's current Z is passed as the third argument and the
                                    // result is stored even when NaN; total counts such nodes but
                                    // valid does not, and they stay open for the DEM pass.
                                    double z = zi.Interpolate(node.X, node.Y, node.Z);
                                    node.Z = z;
                                    lock (sync)
                                    {
                                        total++;
                                        if (!double.IsNaN(z))
                                        {
                                            nodeDone[i, j] = true;  // Mark for not going through DEM
                                            if (minLevel > z) minLevel = z;
                                            if (maxLevel < z) maxLevel = z;
                                            valid++;
                                        }
                                    }
                                }
                            }
                        }
                    });
                }
            }

            if (DEMs.Count > 0)
            {
                msg = "Interpolating DEMs {0}%...";
                percent = 100.0 / grid.NX;

                // Same column-by-column scheme as the scatter pass, with its own progress
                // messages.
                for (int i = 0; i < grid.NX; ++i)
                {
                    if (!Utilities.ReportProgress(msg, (int)(i * percent), bgw, e))
                        return -1;

                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                        return -1;

                    System.Threading.Tasks.Parallel.For(0, grid.NY, j =>
                    {
                        GridNode node = grid.Nodes[i, j];

                        // Nodes filled by scatter data are skipped; the rest, including scatter
                        // NaN results, try each DEM in turn.
                        if (node != null && node.IsValid &&
                            !nodeDone[i, j])        // only valid nodes and not yet interpolated
                        {
                            // Only overwrite when 'overwrite' is true or existing z is invalid

                            if (overwrite || !node.IsValidZ)
                            {
                                foreach (var dem in DEMs)
                                {
                                    // The first DEM giving a non-NaN value wins and return ends
                                    // this row's task; if every DEM gives NaN the node keeps its
                                    // value and is not counted.
                                    float z = dem.Interpolate(node.X, node.Y);
                                    if (!float.IsNaN(z))
                                    {
                                        node.Z = z;
                                        lock (sync)
                                        {
                                            if (minLevel > z) minLevel = z;
                                            if (maxLevel < z) maxLevel = z;
                                            nodeDone[i, j] = true;  // Mark as done
                                            valid++;
                                            total++;
                                        }
                                        return;
                                    }
                                }
                            }
                        }
                    });
                }
            }

            // The grid's Z bounds become the range of values written in this run only, ignoring
            // untouched nodes.
            if (valid > 0)
            {
                grid.Bounds.Min.Z = minLevel;
                grid.Bounds.Max.Z = maxLevel;
                grid.PropertyType = GridProperties.NodeZ;
            }
            // total counts nodes given a value in either pass plus scatter nodes that came out
            // NaN.
            if (total > 0)
            {
                grid.ReDraw();
            }

            // The return value for sucessful completion is an integer representing the number of grid nodes updated.

            return total;
        }
        // --------------------------------------------------------------
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // The button's DialogResult is Cancel, so the form closes after this restore.
            if (m_modified)
            {
                SetGridData(m_backup);
            }
        }
        // --------------------------------------------------------------
        #region Backup Data Functions

        private void BackupData(ref double[,] data)
        {
            // A missing or empty grid leaves data as it was, null when called from the
            // constructor.
            if (m_grid != null && m_grid.NX > 0 && m_grid.NY > 0)
            {
                data = new double[m_grid.NX, m_grid.NY];
                for (int i = 0; i < m_grid.NX; i++)
                {
                    for (int j = 0; j < m_grid.NY; ++j)
                    {
                        GridNode v = m_grid.Nodes[i, j];
                        // Null and NaN nodes are skipped and keep the default 0 in the backup.
                        if (v != null && !v.IsNaN)
                            data[i, j] = v.Z;
                    }
                }
            }
        }
        // --------------------------------------------------------------
        private void SetGridData(double[,] data)
        {
            // The backup is written back only when its size matches the grid's NX and NY.
            if (m_grid != null && data != null && m_grid.NX == data.GetLength(0) && m_grid.NY == data.GetLength(1))
            {
                double Z, minZ = double.MaxValue, maxZ = double.MinValue;
                for (int i = 0; i < m_grid.NX; i++)
                {
                    for (int j = 0; j < m_grid.NY; ++j)
                    {
                        GridNode v = m_grid.Nodes[i, j];
                        // Applies the same node test as BackupData when choosing which nodes to
                        // restore.
                        if (v != null && !v.IsNaN)
                        {
                            Z = data[i, j];
                            v.Z = Z;
                            if (!double.IsNaN(Z))
                            {
                                if (minZ > Z) minZ = Z;
                                if (maxZ < Z) maxZ = Z;
                            }
                        }
                    }
                }
                // When no restored value is a number the bounds stay at double.MaxValue and
                // double.MinValue.
                m_grid.Bounds.Min.Z = minZ;
                m_grid.Bounds.Max.Z = maxZ;
                m_grid.ReDraw();
            }
        }

        #endregion
        // --------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: rdbTriangle is disabled so IDW is the only choice, rdbOnlyMissing
        /// starts checked, and OK starts disabled until a run updates at least one node.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTopoInterp));
            groupBox1 = new GroupBox();
            rdbIDW = new RadioButton();
            rdbTriangle = new RadioButton();
            groupBox2 = new GroupBox();
            chkZones = new CheckBox();
            txtMaxDist = new TextBox();
            label5 = new Label();
            txtPower = new TextBox();
            label3 = new Label();
            nudNeighbours = new NumericUpDown();
            label2 = new Label();
            nudQuads = new NumericUpDown();
            label1 = new Label();
            btnInterp = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            label4 = new Label();
            txtLayer = new TextBox();
            groupBox3 = new GroupBox();
            rdbOnlyMissing = new RadioButton();
            rdbOverwriteAll = new RadioButton();
            label6 = new Label();
            label7 = new Label();
            progressBar1 = new ProgressBar();
            label8 = new Label();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudNeighbours).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudQuads).BeginInit();
            groupBox3.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(rdbIDW);
            groupBox1.Controls.Add(rdbTriangle);
            groupBox1.Location = new System.Drawing.Point(13, 158);
            groupBox1.Margin = new Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4, 3, 4, 3);
            groupBox1.Size = new System.Drawing.Size(270, 188);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Interpolation Method";
            // 
            // rdbIDW
            // 
            rdbIDW.AutoSize = true;
            rdbIDW.Checked = true;
            rdbIDW.Location = new System.Drawing.Point(16, 62);
            rdbIDW.Margin = new Padding(4, 3, 4, 3);
            rdbIDW.Name = "rdbIDW";
            rdbIDW.Size = new System.Drawing.Size(201, 19);
            rdbIDW.TabIndex = 0;
            rdbIDW.TabStop = true;
            rdbIDW.Text = "Inverse Distance Weighting (IDW)";
            rdbIDW.UseVisualStyleBackColor = true;
            // 
            // rdbTriangle
            // 
            rdbTriangle.AutoSize = true;
            rdbTriangle.Enabled = false;
            rdbTriangle.Location = new System.Drawing.Point(16, 33);
            rdbTriangle.Margin = new Padding(4, 3, 4, 3);
            rdbTriangle.Name = "rdbTriangle";
            rdbTriangle.Size = new System.Drawing.Size(149, 19);
            rdbTriangle.TabIndex = 0;
            rdbTriangle.Text = "Triangular Interpolation";
            rdbTriangle.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(chkZones);
            groupBox2.Controls.Add(txtMaxDist);
            groupBox2.Controls.Add(label5);
            groupBox2.Controls.Add(txtPower);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(nudNeighbours);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(nudQuads);
            groupBox2.Controls.Add(label1);
            groupBox2.Location = new System.Drawing.Point(289, 158);
            groupBox2.Margin = new Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(4, 3, 4, 3);
            groupBox2.Size = new System.Drawing.Size(284, 188);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "IDW Options";
            // 
            // chkZones
            // 
            chkZones.AutoSize = true;
            chkZones.Location = new System.Drawing.Point(120, 154);
            chkZones.Margin = new Padding(4, 3, 4, 3);
            chkZones.Name = "chkZones";
            chkZones.RightToLeft = RightToLeft.Yes;
            chkZones.Size = new System.Drawing.Size(151, 19);
            chkZones.TabIndex = 51;
            chkZones.Text = "Using Data Zonalization";
            chkZones.UseVisualStyleBackColor = true;
            // 
            // txtMaxDist
            // 
            txtMaxDist.Location = new System.Drawing.Point(178, 125);
            txtMaxDist.Margin = new Padding(4, 3, 4, 3);
            txtMaxDist.Name = "txtMaxDist";
            txtMaxDist.Size = new System.Drawing.Size(93, 23);
            txtMaxDist.TabIndex = 50;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(35, 129);
            label5.Margin = new Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(134, 15);
            label5.TabIndex = 0;
            label5.Text = "Maximum Distance (m):";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPower
            // 
            txtPower.Location = new System.Drawing.Point(178, 95);
            txtPower.Margin = new Padding(4, 3, 4, 3);
            txtPower.Name = "txtPower";
            txtPower.Size = new System.Drawing.Size(93, 23);
            txtPower.TabIndex = 50;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(127, 99);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(43, 15);
            label3.TabIndex = 0;
            label3.Text = "Power:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudNeighbours
            // 
            nudNeighbours.Location = new System.Drawing.Point(178, 63);
            nudNeighbours.Margin = new Padding(4, 3, 4, 3);
            nudNeighbours.Name = "nudNeighbours";
            nudNeighbours.Size = new System.Drawing.Size(93, 23);
            nudNeighbours.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(37, 67);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(133, 15);
            label2.TabIndex = 0;
            label2.Text = "Number of Neighbours:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudQuads
            // 
            nudQuads.Location = new System.Drawing.Point(178, 33);
            nudQuads.Margin = new Padding(4, 3, 4, 3);
            nudQuads.Name = "nudQuads";
            nudQuads.Size = new System.Drawing.Size(93, 23);
            nudQuads.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(34, 37);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(136, 15);
            label1.TabIndex = 0;
            label1.Text = "Number of Quad Points:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnInterp
            // 
            btnInterp.Location = new System.Drawing.Point(13, 418);
            btnInterp.Margin = new Padding(4, 3, 4, 3);
            btnInterp.Name = "btnInterp";
            btnInterp.Size = new System.Drawing.Size(196, 27);
            btnInterp.TabIndex = 47;
            btnInterp.Text = "Interpolate";
            btnInterp.UseVisualStyleBackColor = true;
            btnInterp.Click += btnInterp_Click;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Enabled = false;
            btnOK.Location = new System.Drawing.Point(351, 418);
            btnOK.Margin = new Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(88, 27);
            btnOK.TabIndex = 48;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(484, 418);
            btnCancel.Margin = new Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(88, 27);
            btnCancel.TabIndex = 49;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(81, 17);
            label4.Margin = new Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(63, 15);
            label4.TabIndex = 0;
            label4.Text = "Grid Layer:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLayer
            // 
            txtLayer.Location = new System.Drawing.Point(152, 14);
            txtLayer.Margin = new Padding(4, 3, 4, 3);
            txtLayer.Name = "txtLayer";
            txtLayer.ReadOnly = true;
            txtLayer.Size = new System.Drawing.Size(410, 23);
            txtLayer.TabIndex = 50;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(rdbOnlyMissing);
            groupBox3.Controls.Add(rdbOverwriteAll);
            groupBox3.Location = new System.Drawing.Point(14, 91);
            groupBox3.Margin = new Padding(4, 3, 4, 3);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(4, 3, 4, 3);
            groupBox3.Size = new System.Drawing.Size(561, 60);
            groupBox3.TabIndex = 0;
            groupBox3.TabStop = false;
            groupBox3.Text = "Interpolation Options";
            // 
            // rdbOnlyMissing
            // 
            rdbOnlyMissing.AutoSize = true;
            rdbOnlyMissing.Checked = true;
            rdbOnlyMissing.Location = new System.Drawing.Point(15, 22);
            rdbOnlyMissing.Margin = new Padding(4, 3, 4, 3);
            rdbOnlyMissing.Name = "rdbOnlyMissing";
            rdbOnlyMissing.Size = new System.Drawing.Size(135, 19);
            rdbOnlyMissing.TabIndex = 0;
            rdbOnlyMissing.TabStop = true;
            rdbOnlyMissing.Text = "Update Missing Only";
            rdbOnlyMissing.UseVisualStyleBackColor = true;
            // 
            // rdbOverwriteAll
            // 
            rdbOverwriteAll.AutoSize = true;
            rdbOverwriteAll.Location = new System.Drawing.Point(386, 22);
            rdbOverwriteAll.Margin = new Padding(4, 3, 4, 3);
            rdbOverwriteAll.Name = "rdbOverwriteAll";
            rdbOverwriteAll.Size = new System.Drawing.Size(120, 19);
            rdbOverwriteAll.TabIndex = 0;
            rdbOverwriteAll.Text = "Overwrite All Data";
            rdbOverwriteAll.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(40, 46);
            label6.Margin = new Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(104, 15);
            label6.TabIndex = 51;
            label6.Text = "Using Visible Data:";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Segoe UI", 7.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label7.Location = new System.Drawing.Point(152, 48);
            label7.Margin = new Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(113, 12);
            label7.TabIndex = 52;
            label7.Text = "No data point available";
            // 
            // progressBar1
            // 
            progressBar1.Location = new System.Drawing.Point(13, 378);
            progressBar1.Margin = new Padding(4, 3, 4, 3);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new System.Drawing.Size(559, 27);
            progressBar1.TabIndex = 53;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("Segoe UI", 6.6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label8.Location = new System.Drawing.Point(14, 360);
            label8.Margin = new Padding(4, 0, 4, 0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(44, 12);
            label8.TabIndex = 52;
            label8.Text = "Progress";
            // 
            // frmTopoInterp
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(590, 468);
            Controls.Add(progressBar1);
            Controls.Add(label8);
            Controls.Add(label7);
            Controls.Add(label6);
            Controls.Add(txtLayer);
            Controls.Add(btnInterp);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Controls.Add(groupBox2);
            Controls.Add(groupBox3);
            Controls.Add(groupBox1);
            Controls.Add(label4);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 3, 4, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmTopoInterp";
            Text = "Topographic Interpolation";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudNeighbours).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudQuads).EndInit();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
