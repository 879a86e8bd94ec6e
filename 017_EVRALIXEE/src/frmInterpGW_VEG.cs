/*
 * Lets the user set a groundwater class or series, or a vegetation class, on grid cells, either on
 * every cell or only on cells whose centres lie inside loaded polygons. The constructor picks what
 * fills the combo box from the groundwater option or the vegetation classes, and copies cell
 * centres into m_X and m_Y. Add File loads polygon overlays into m_polygons. Apply Defined
 * Conditions copies the class array into a float buffer, lets SetValues write into it, copies it
 * back and enables OK. Results and Factor hand the edited class array and the per-cell flow factor
 * back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;


namespace EVRALIX.EE
{
    public partial class frmInterpGW_VEG : frmBase
    {
        /// <summary>
        /// Filled by btnAddPoint_Click; m_files holds each overlay's file name in the same order,
        /// and InterpolateXYZ passes m_files to the point interpolation.
        /// </summary>
        protected List<object> m_data = new List<object>();
        /// <summary>
        /// Polygon overlays bound to lstLine; SetValues tests cells against them only when region
        /// mode is checked.
        /// </summary>
        protected List<OverlayLayer> m_polygons = new List<OverlayLayer>();
        protected List<FileItem> m_files = new List<FileItem>();
        /// <summary>
        /// Cell centre coordinates, indexed like grid.Cells and filled by PopulateArrays.
        /// </summary>
        protected double[] m_X, m_Y;
        /// <summary>
        /// m_Z is the working class array that btnInterp_Click edits; PopulateArrays points both
        /// fields at the caller's array.
        /// </summary>
        protected int[] m_Z, m_Z_origin;
        protected float[] m_depth;
        /// <summary>
        /// Per-cell flow multiplier supplied by the caller; SetValues writes it only in groundwater
        /// mode, at the same indices as the class array.
        /// </summary>
        protected float[] m_factor;
        /// <summary>
        /// Chooses the branch in InterpolateXYZ; nothing here assigns it, so it keeps its default
        /// of 0.
        /// </summary>
        protected int m_method;
        /// <summary>
        /// Inverse-distance options that btnMore_Click edits and InterpolateXYZ passes to
        /// Interpolations.Interpolate.
        /// </summary>
        protected int m_quads = 8;
        protected int m_neighbours = 3;
        protected double m_power = 3.0;
        protected Grid m_grid;
        protected int m_celcnt;
        protected int m_lyrcnt;
        protected int m_clscnt;
        /// <summary>
        /// One-based class number: btnInterp_Click stores the combo index plus one, so the first
        /// entry becomes 1.
        /// </summary>
        protected int m_clsId;
        protected Model m_model;

        /// <summary>
        /// Only the list matching the mode and groundwater option is filled by the constructor;
        /// SetValues and the Get_iZoned helpers match polygon names against it.
        /// </summary>
        protected List<EVRALIX.EFDC.GWSeepage> SeeP_Classes;
        protected List<EVRALIX.Data.InputDataModels.Hydrodynamics.VegetationClass> Veg_Classes = new List<EVRALIX.Data.InputDataModels.Hydrodynamics.VegetationClass>();
        protected List<GroundwaterDataSeries> series;
        protected List<VegDataSeries> VEGSER = new List<VegDataSeries>();

        /// <summary>
        /// True for groundwater, false for vegetation; it decides the combo source, whether the
        /// factor box shows, and how polygon names are matched.
        /// </summary>
        protected bool m_isGW;

        public frmInterpGW_VEG()
        {
            InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            SetToolTips();
        }

        /// <summary>
        /// Groundwater option 3 fills the combo with seepage classes and option 2 with groundwater
        /// series; with any other option the combo stays empty and btnInterp_Click refuses to run.
        /// </summary>
        public frmInterpGW_VEG(Grid grid, int[] Z, Model model, int clsId, bool isGW, float[] factor = null) : this()
        {
            m_celcnt = grid.LC;
            m_model = model;
            m_isGW = isGW;
            rdbConst.Text = m_isGW ? "Class/Series:" : "Default Class";

            if (isGW)
            {
                if (m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 3)
                {
                    SeeP_Classes = m_model.GroundwaterModule.Classes;
                    cbxClass.DataSource = SeeP_Classes;
                }
                else if (m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 2)
                {
                    series = m_model.GWSER;
                    cbxClass.DataSource = series;
                }
            }
            else
            {
                Veg_Classes = m_model.HydroModule.ControlData.Vegetation.Classes;
                cbxClass.DataSource = Veg_Classes;
                txtFactor.Visible = false;
                lblFactor.Visible = false;
            }
            m_clsId = clsId;
            m_grid = grid;
            // A negative clsId keeps the combo's own default selection.
            if (clsId >= 0) cbxClass.SelectedIndex = clsId;
            PopulateArrays(grid, Z);
            // Stored as given, so it is null when the caller omits it.
            m_factor = factor;
        }

        #region Properties

        /// <summary>
        /// Returns the array the dialog edited, which is the same array the caller passed in.
        /// </summary>
        public int[] Results
        {
            get { return m_Z_origin; }
        }

        public float[] Factor
        {
            get { return m_factor; }
        }

        #endregion //Properties

        /// <summary>
        /// Populates the arrays.
        /// </summary>
        public void PopulateArrays(Grid grid, int[] Z)
        {
            // When either argument is null nothing is set and the arrays stay null.
            if (grid == null || Z == null) return;
            m_X = new double[grid.LC];
            m_Y = new double[grid.LC];
            m_depth = new float[grid.LC];
            // No copy is made, so edits to m_Z land directly in the caller's Z array.
            m_Z_origin = Z;
            for (int j = 0; j < grid.LC; j++)
            {
                m_X[j] = grid.Cells[j].Xc;
                m_Y[j] = grid.Cells[j].Yc;
                m_depth[j] = grid.Cells[j].Depth;
            }
            this.m_Z = Z;
        }

        private void rdbMesh_CheckedChanged(object sender, EventArgs e)
        {
            // Both grid option radio buttons share this handler; the polygon file group is usable
            // only in region mode.
            groupBox5.Enabled = rdbRegions.Checked;
        }

        /// <summary>
        /// Each chosen file is read as an overlay and kept with its name for the point
        /// interpolation route.
        /// </summary>
        private void btnAddPoint_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog();
                fd.Title = "Open Data File";
                fd.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                fd.FilterIndex = 1;
                fd.Multiselect = true;
                fd.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                if (fd.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (var filename in fd.FileNames)
                    {
                        OverlayLayer olay = new OverlayLayer();
                        olay.ReadFromFile(filename, true);
                        m_data.Add(olay);
                        m_files.Add(new FileItem(filename));
                    }
                    // With several files selected, FileName is the first one; its folder becomes
                    // the next starting folder.
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fd.FileName));
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                DialogService.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads every selected file as a polygon overlay, then rebinds the list box and selects
        /// the last entry.
        /// </summary>
        private void btnAddLine_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog();
                fd.Title = "Open Polygon File";
                fd.Filter = "Polygon/Polyline Files (*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.kmz;*.bln)|*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.bln;|All files|*.*";
                fd.FilterIndex = 1;
                fd.Multiselect = true;
                fd.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (fd.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (var filename in fd.FileNames)
                    {
                        OverlayLayer olay = new OverlayLayer();
                        // The type is set before reading so the file loads as polygons.
                        olay.Type = LayerType.Polygon;
                        olay.ReadFromFile(filename, true);
                        m_polygons.Add(olay);
                    }
                    // Rebinding through null makes the list box show the changed List, which
                    // raises no change events of its own.
                    lstLine.DataSource = null;
                    lstLine.DataSource = m_polygons;
                    lstLine.SelectedIndex = m_polygons.Count - 1;
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fd.FileName));
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                DialogService.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDelLine_Click(object sender, EventArgs e)
        {
            // Removes from the highest selected index down so lower positions stay valid;
            // SelectedIndices is in ascending order.
            for (int i = lstLine.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int j = lstLine.SelectedIndices[i];
                m_polygons.RemoveAt(j);
            }
            lstLine.DataSource = null;
            lstLine.DataSource = m_polygons;
            // When the list is emptied this sets -1, meaning nothing is selected.
            lstLine.SelectedIndex = m_polygons.Count - 1;
            lstLine.Refresh();

            return;
        }

        /// <summary>
        /// Reassigns m_Z_origin to m_Z, which PopulateArrays already made the same array, and
        /// closes with OK through the button's DialogResult.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            m_Z_origin = m_Z;
        }

        private void btnInterp_Click(object sender, EventArgs e)
        {
            // Without any class or series there is no number to write, so the run stops with a
            // warning.
            if (cbxClass == null || cbxClass.Items.Count == 0)
            {
                DialogService.Show("There is no class or series.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Cursor = Cursors.WaitCursor;

            int n = m_Z.Length;
            // Example: selecting the third entry (index 2) gives class 3.
            m_clsId = cbxClass.SelectedIndex + 1;

            Stopwatch watch = new Stopwatch();

            // The buffer has one slot per grid cell even when m_Z is shorter.
            float[] temp = new float[m_celcnt];       // Interpolation only updates the used cell locations
            for (int ii = 0; ii < m_celcnt; ii++)
            {
                // Example: with 10 cells and an 8-entry m_Z, temp[8] and temp[9] start at 0.
                if (ii < m_Z.Length) temp[ii] = (float)m_Z[ii];
                else temp[ii] = 0f;                     // All unused cells forced to zero
            }

            // Only the constant-value mode changes the buffer; otherwise it is copied back
            // unchanged.
            if (rdbConst.Checked)
            {
                SetValues(m_clsId, ref temp);
            }

            // Restore back to array that will then be operated on
            for (int ii = 0; ii < m_celcnt; ii++)
            {
                // The cast drops any fraction; class numbers are whole, so they come back exactly.
                // Slots beyond m_Z are discarded.
                if (ii < m_Z.Length) m_Z[ii] = (int)temp[ii];
            }

            btnSave.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        public void SetValues(int value, ref float[] Z)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            // A null list selects the all-cells branch below, as does region mode with no polygons
            // loaded.
            List<OverlayLayer> list = rdbRegions.Checked ? m_polygons : null;
            int count = 0;
            int val = -1;
            float factor = 0f;
            // TryParse leaves factor at 0 when the text is not a number; vegetation mode keeps 0
            // and never writes m_factor.
            if (m_isGW) float.TryParse(txtFactor.Text, out factor);
            if (list != null && list.Count > 0)
            {
                int TNum = 0;
                foreach (OverlayLayer ovl in list) TNum += ovl.Objects.Count;
                // One step per cell per polygon object: 3 polygons over 1000 cells gives 3000
                // steps. Only the groundwater branch advances the bar.
                progressBar1.Value = 0; progressBar1.Maximum = TNum * Z.Length;
                foreach (OverlayLayer olay in list)
                {
                    if (m_isGW)
                        foreach (object obj in olay.Objects)
                        {
                            if (obj is Polyline3D)
                            {
                                Polyline3D line = obj as Polyline3D;
                                if (m_isGW)
                                {
                                    // The polyline name picks the class: the first seepage class
                                    // or series whose trimmed name matches gives val as its
                                    // position plus one. When nothing matches, val keeps the
                                    // previous polyline's value, or -1 before any match.
                                    if (m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 3)
                                        for (int p = 0; p < SeeP_Classes.Count; p++)
                                        {
                                            if (line.Name.Trim() == SeeP_Classes[p].Name.Trim())
                                            {
                                                val = p + 1;
                                                break;
                                            }
                                        }
                                    else if (m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 2)
                                        for (int p = 0; p < series.Count; p++)
                                        {
                                            if (line.Name.Trim() == series[p].Name.Trim())
                                            {
                                                val = p + 1;
                                                break;
                                            }
                                        }
                                }
                                for (int i = 0; i < Z.Length; i++)
                                {
                                    // Crossings test of the cell centre against the polygon
                                    // vertices; a cell inside several polygons is written and
                                    // counted once per polygon, and the last polygon wins.
                                    if (PointInPolygon.CrossingsTest(new Point3D(m_X[i], m_Y[i], 0), line.Points, false))
                                    {
                                        if (val < 0) val = 1;
                                        // Inside this loop the layer has at least one object, so
                                        // the class from the polygon name is written rather than
                                        // the combo value.
                                        if (olay.Objects.Count > 0) Z[i] = val;
                                        else Z[i] = value;
                                        m_factor[i] = factor;
                                        count++;
                                    };
                                    progressBar1.Increment(1);
                                }
                            }
                        }
                    else
                        foreach (object obj in olay.Objects)
                        {
                            if (obj is Polyline3D)
                            {
                                Polyline3D line = obj as Polyline3D;
                                for (int i = 0; i < Z.Length; i++)
                                {
                                    if (PointInPolygon.CrossingsTest(new Point3D(m_X[i], m_Y[i], 0), line.Points, false))
                                    {
                                        // Vegetation names are matched against each class's Desc,
                                        // and the lookup runs again for each cell found inside.
                                        for (int p = 0; p < Veg_Classes.Count; p++)
                                        {
                                            if (line.Name.Trim() == Veg_Classes[p].Desc.Trim())
                                            {
                                                val = p + 1;
                                                break;
                                            }
                                        }
                                        if (val < 0) val = 1;
                                        if (olay.Objects.Count > 0) Z[i] = val;
                                        else Z[i] = value;
                                        count++;
                                    };
                                }
                            }
                        }
                }
            }
            else
            {
                // Without polygons every cell receives the combo class and, in groundwater mode,
                // the factor; the bar steps past its maximum on the last cell and the Increment
                // call stops there.
                progressBar1.Value = 0; progressBar1.Maximum = Z.Length - 1;
                for (int i = 0; i < Z.Length; i++)
                {
                    if (m_isGW) m_factor[i] = factor;
                    Z[i] = value;
                    count++;
                    progressBar1.Increment(1);
                }
            }

            // Fills the bar at the end, since the vegetation branch never advances it.
            progressBar1.Value = progressBar1.Maximum;

            watch.Stop();
            TimeSpan timespan = watch.Elapsed;
            // Reports how many cell writes were made and the elapsed time from the stopwatch.
            DialogService.Show(string.Format("Modified {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!", count, timespan), EE_Config.ApplicationName());
            return;
        }

        /// <summary>
        /// Returns the one-based position of the first class or series whose name equals a label
        /// text, checking labels in order, or 0 when none matches or there are no labels.
        /// </summary>
        private int Get_iZoned_SeeP(OverlayLayer olay)
        {
            if (olay.Labels.Count > 0)
            {
                for (int i = 0; i < olay.Labels.Count; i++)
                {
                    if (m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 3)
                        for (int j = 0; j < SeeP_Classes.Count; j++)
                        {
                            if (olay.Labels[i].Text == SeeP_Classes[j].Name) return j + 1;
                        }
                    else if (m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 2)
                        for (int j = 0; j < series.Count; j++)
                        {
                            if (olay.Labels[i].Text == series[j].Name) return j + 1;
                        }
                }
            }
            return 0;
        }

        /// <summary>
        /// Tests only class k: returns k+1 when a label, or a polyline name when the layer has no
        /// labels, matches that class's Desc; otherwise returns DefaultClass.
        /// </summary>
        private int Get_iZoned_Veg(OverlayLayer olay, int k, int DefaultClass)
        {
            if (olay.Labels.Count > 0)
            {
                for (int i = 0; i < olay.Labels.Count; i++)
                {
                    if (k < Veg_Classes.Count && olay.Labels[i].Text.Trim() == Veg_Classes[k].Desc.Trim()) return k + 1;
                }
            }
            else if (olay.Objects.Count > 0)
            {
                foreach (object obj in olay.Objects)
                {
                    if (obj is Polyline3D)
                    {
                        Polyline3D line = obj as Polyline3D;
                        if (k < Veg_Classes.Count && line.Name.Trim() == Veg_Classes[k].Desc.Trim()) return k + 1;
                    }
                }
            }
            return DefaultClass;
        }

        /// <summary>
        /// Dispatches on m_method to the point interpolation or a closest-value setter, restricted
        /// to polygons in region mode; returns the routine's result, or null for any other method
        /// value.
        /// </summary>
        public List<int> InterpolateXYZ(float level, ref float[] Z)
        {
            List<int> lost = null;
            List<OverlayLayer> list = rdbRegions.Checked ? m_polygons : null;
            switch (m_method)
            {
                case 0: // Interpolate Points
                    lost = Interpolations.Interpolate(m_grid, ref Z, m_files, list, progressBar1, m_quads, m_neighbours, m_power);
                    break;
                case 1: // Closest Data Point
                    lost = Interpolation2D.SetValue(m_X, m_Y, ref Z, list, progressBar1, level, 0);
                    break;
                case 2: // Closest Data Point xy
                    lost = Interpolation2D.SetValue(m_X, m_Y, ref Z, list, progressBar1, level, 1);
                    break;
            }
            return lost;
        }

        /// <summary>
        /// Passes the current IDW settings through the shared GenOpts fields to the option dialog
        /// and reads them back only when it returns OK.
        /// </summary>
        private void btnMore_Click(object sender, EventArgs e)
        {
            int n = 3;
            GenOpts.Caption = "Interpolation Options";
            GenOpts.nOpts = n;
            GenOpts.Prompt = new string[n];
            GenOpts.Def = new string[n];
            GenOpts.DefToolTips = new string[n];
            GenOpts.Prompt[0] = "Order of IDW Interpolation";
            GenOpts.Def[0] = m_power.ToString();
            GenOpts.Prompt[1] = "Number of Neighbour Points";
            GenOpts.Def[1] = m_neighbours.ToString();
            GenOpts.Prompt[2] = "Number of Quadrants";
            GenOpts.Def[2] = m_quads.ToString();
            frmOptionView form = new frmOptionView(null, false);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // A non-numeric entry leaves the setting at 0, since TryParse writes 0 on failure.
                double.TryParse(GenOpts.Def[0], out m_power);
                int.TryParse(GenOpts.Def[1], out m_neighbours);
                int.TryParse(GenOpts.Def[2], out m_quads);
            }
        }

        /// <summary>
        /// Each call creates a new ToolTip and attaches help text to the main controls.
        /// </summary>
        private void SetToolTips()
        {
            ToolTip toolTip = new ToolTip();

            toolTip.SetToolTip(rdbAllCells, "All grid cells will be modified");
            toolTip.SetToolTip(rdbRegions, "Only grid cells inside polygons will be modified");
            toolTip.SetToolTip(rdbConst, "Modify with a constant value");
            toolTip.SetToolTip(cbxClass, "Select class or series to update");
            toolTip.SetToolTip(lstLine, "List of polygon files for cell checking");
            toolTip.SetToolTip(btnAddLine, "Add a polygon file");
            toolTip.SetToolTip(btnDelLine, "Remove the selected polygon file");
            toolTip.SetToolTip(btnInterp, "Start processing for grid cells");
            toolTip.SetToolTip(btnSave, "Apply the changes to grid cells and return");
            toolTip.SetToolTip(btnClose, "Close this form without changing grid cells");
            toolTip.SetToolTip(txtFactor, "Multipler adjustment factor for flow");

            return;
        }
    }
}
