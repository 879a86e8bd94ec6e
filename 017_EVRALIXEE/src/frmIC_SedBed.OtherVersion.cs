/*
 * Sets up the initial sediment bed of a model, either in every grid cell or only in cells inside
 * polygon files the user loads. The bed comes from a polygon-based DSM file, from sediment cores
 * with grain-size curves, or from the uniform-bed dialog. SetControls must run first: it stores
 * the model's sediment module, original sediment settings and bed in fields that every handler
 * reads and changes in place. Apply reads the file, orders each grain-size curve, turns the curves
 * into per-class fractions using the class maxima in gridSizes, and resets the chosen cells. It
 * then fills the per-cell layer arrays, either directly per polygon or by interpolating and
 * tidying the cores; OK writes the typed settings back to the bed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE_General;
using EVRALIX.EFDC;

using ProjNet.CoordinateSystems;

using static EVRALIX.BedSediment;
using static EVRALIX.Common.DataValid;
using static EVRALIX.Common.ExceptionHelper;
using static EVRALIX.Common.Numerical.Interpolation2D;
using static EVRALIX.Common.SystemHelpers.DataGrid;
using static EVRALIX.Common.Utilities;

using Cursor = System.Windows.Forms.Cursor;

namespace EVRALIX.EE
{
    public partial class frmIC_SedBed : frmBase
    {
        /// <summary>
        /// The model being edited. It is null until SetControls receives a non-null model, and
        /// almost every handler dereferences it or the three fields below that are taken from it.
        /// </summary>
        private Model m_model;
        private SedOrigModule m_org;
        private SedimentBed m_bed;
        private SedimentModule m_sed;
        /// <summary>
        /// Per-cell mask indexed 0 to LC-1, where true means the cell gets bed data. Apply and
        /// Create Uniform Bed rebuild it from rdbMesh or rdbRegions, and BuildBedCore interpolates
        /// only when it is non-null.
        /// </summary>
        private bool[] m_cells;
        /// <summary>
        /// Layer count the form works with. It can differ from m_model.KB until
        /// cmdCreateUniform_Click copies it into the model and resizes the arrays.
        /// </summary>
        private int m_KB;
        /// <summary>
        /// Class counts handed in by the caller. cmdCreateUniform_Click compares them with the
        /// model's counts, and their sum m_NSXD sets how many grain-size classes are read and
        /// computed.
        /// </summary>
        private int m_NSED;
        private int m_NSND;
        private bool isloading;
        /// <summary>
        /// Upper grain size of each class as shown in gridSizes. Apply overwrites it from the grid
        /// and requires the values to rise strictly, and the mass-fraction methods use it as the
        /// class boundaries.
        /// </summary>
        private float[] m_ClassMax;
        /// <summary>
        /// Callback that OK raises after the bed settings are written, passing OK's sender and null
        /// event args.
        /// </summary>
        private EventHandler OnRefreshData;

        /// <summary>
        /// Class count for this form, e.g. 2 + 3 = 5 grid rows and fraction rows. Loops over the
        /// model's own arrays use m_model.NSXD instead.
        /// </summary>
        private int m_NSXD => m_NSED + m_NSND;

        /// <summary>
        /// Flips the layer order of every cell, 0 to LC-1, with no mask, so index 0 swaps with the
        /// last index. MassIC is flipped for each class, while FractionIC and TopLayerIC are left
        /// as they are.
        /// </summary>
        private void ReverseSedICArray()
        {
            SedimentModule sed = m_model.SedimentModule;
            SedimentBed bed = m_model.SedimentBed;
            for (var c = 0; c < m_model.Grid.LC; c++)
            {
                // Reverse().ToArray() builds a new array, so each cell's slot now refers to a
                // fresh array and any other holder of the old array still sees the old order.
                for (var n = 0; n < m_model.NSXD; n++) sed.MassIC[n][c] = sed.MassIC[n][c].Reverse().ToArray();

                sed.ThicknessIC[c] = sed.ThicknessIC[c].Reverse().ToArray();
                sed.WetDensityIC[c] = sed.WetDensityIC[c].Reverse().ToArray();
                sed.PorosityIC[c] = sed.PorosityIC[c].Reverse().ToArray();
                sed.VoidRatioIC[c] = sed.VoidRatioIC[c].Reverse().ToArray();
            }
        }

        /// <summary>
        /// Overlay layers added with Add File. The same list object is the data source of lstLine,
        /// and GetGridCells reads it when "Only grid cells inside polygons" is chosen.
        /// </summary>
        protected List<OverlayLayer> m_polygons = new();

        /// <summary>
        /// Builds only the controls. The model fields stay null until SetControls runs.
        /// </summary>
        public frmIC_SedBed()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses its own ToolTip instance rather than the designer's toolTip1, and is called from
        /// SetControls.
        /// </summary>
        private void SetToolTips()
        {
            var TT = new ToolTip();
            TT.SetToolTip(txtDSM, "P2D based Digital Sediment Model (DSM) Coverage File");
            TT.SetToolTip(gridSizes, "Maximum grain size for each size class");
            TT.SetToolTip(chkOverridePor, "if selected use the specified constant porosity, otherwise use porosity of file.");
            TT.SetToolTip(txtMinSurfThickness, "Applies to all cores.  Only used for layer generation, NOT EFDC+ input.");
            TT.SetToolTip(txtMinThickness, "For cores with only surface samples. Only used for layer generation, NOT EFDC+ input.");
            TT.SetToolTip(txtMaxThickness, "Max thickness here only used for layer generation, NOT EFDC+ input.");
        }

        /// <summary>
        /// Runs SetControls before storing the refresh callback, so nothing done during setup can
        /// raise it.
        /// </summary>
        public frmIC_SedBed(Model model, int KB, int NSED, int NSND, float[] ClassMax, EventHandler OnRefreshEventHandler) : this()
        {
            SetControls(model, KB, NSED, NSND, ClassMax);
            OnRefreshData = OnRefreshEventHandler;
        }

        /// <summary>
        /// Runs when this button becomes checked or unchecked. In DSM mode txtMinThickness holds a
        /// minimum water depth, which BuildDSM later stores as MinDepthApply. In core mode it holds
        /// a minimum subsurface thickness that defaults to 10% of HBEDMAX, e.g. HBEDMAX 2 gives
        /// 0.2.
        /// </summary>
        private void optSedInit0_CheckedChanged(object sender, EventArgs e)
        {
            // Apply is enabled only while this option is checked and the path in txtDSM exists at
            // the moment of the toggle.
            btnApply_DSM.Enabled = optSedInit0.Checked && File.Exists(txtDSM.Text);

            // dsm
            if (optSedInit0.Checked)
            {
                label59.Text = "Minimum Water Depth to Apply (m):";
                txtMinThickness.Text = m_bed.MinDepthApply.ToString();
            }
            // core
            else
            {
                label59.Text = "Minimum Subsurface Layer Thickness (m):";
                txtMinThickness.Text = (0.1 * m_org.HBEDMAX).ToString();
            }

            // The layer-count box is hidden in DSM mode because BuildDSM places the polygon layers
            // into m_KB slots and does not read this box.
            txtNumberOfInitialLayer.Visible = !optSedInit0.Checked;
            label57.Visible = !optSedInit0.Checked;
        }

        /// <summary>
        /// Both option handlers run when the selection moves between the two buttons, and for a
        /// given state they set the same label and the same default, so the order they fire in does
        /// not change the text.
        /// </summary>
        private void optSedInit1_CheckedChanged(object sender, EventArgs e)
        {
            btnApply_DSM.Enabled = optSedInit1.Checked && File.Exists(txtDSM.Text);
            if (optSedInit1.Checked)
            {
                // core
                label59.Text = "Minimum Subsurface Layer Thickness (m):";
                txtMinThickness.Text = (0.1 * m_org.HBEDMAX).ToString();
            }
            else
            {
                // dsm
                label59.Text = "Minimum Water Depth to Apply (m):";
                txtMinThickness.Text = m_bed.MinDepthApply.ToString();
            }
        }

        /// <summary>
        /// Returns at once on a null model, leaving every field unset. It stores the model's
        /// sediment objects and the caller's counts, then fills the grid, the tool tips and the
        /// text boxes from the bed settings.
        /// </summary>
        public void SetControls(Model model, int KB, int NSED, int NSND, float[] ClassMax)
        {
            if (model == null) return;
            isloading = true;
            m_model = model;
            m_sed = m_model.SedimentModule;
            m_org = m_model.SedORG;
            m_bed = m_model.SedimentBed;

            m_KB = KB;
            m_NSED = NSED;
            m_NSND = NSND;
            // The class maxima are kept through DeepClone, and the grid and Apply then work on
            // this field.
            m_ClassMax = ClassMax.DeepClone();

            // Must come after m_sed is set, because BindGridSizes passes m_sed.Classes to
            // CheckClassMax.
            BindGridSizes();
            SetToolTips();

            // A stored zero is treated as unset and replaced by 10% of HBEDMAX, e.g. HBEDMAX 1.5
            // shows 0.15.
            txtMinSurfThickness.Text = m_bed.MinSurfThickness == 0 ? (0.1 * m_org.HBEDMAX).ToString() : m_bed.MinSurfThickness.ToString();
            // dsm
            if (optSedInit0.Checked)
            {
                label59.Text = "Minimum Water Depth to Apply (m):";
                txtMinThickness.Text = m_bed.MinThickness == 0 ? m_bed.MinDepthApply.ToString() : m_bed.MinThickness.ToString();
            }
            // core
            else
            {
                label59.Text = "Minimum Subsurface Layer Thickness (m):";
                txtMinThickness.Text = m_bed.MinThickness == 0 ? (0.1 * m_org.HBEDMAX).ToString() : m_bed.MinThickness.ToString();
            }

            // The hidden maximum-thickness box is shown at 90% of HBEDMAX, e.g. 1.5 gives 1.35.
            txtMaxThickness.Text = (0.9 * m_org.HBEDMAX).ToString();
            txtDSM.Text = m_sed.CorePath;
            // Apply stays disabled until an option is picked or a file is browsed, because those
            // handlers enable it once the file exists.
            btnApply_DSM.Enabled = false;
            txtConstantPorosity.Enabled = false;
            txtNumberOfInitialLayer.Text = m_bed.NumberOfInitialLayer.ToString();
        }


        /// <summary>
        /// Fills gridSizes with one row per class: a 1-based number and the class maximum. Nothing
        /// happens when no maxima were given, and CheckClassMax receives m_ClassMax by ref, so the
        /// array it leaves there is the one shown.
        /// </summary>
        private void BindGridSizes()
        {
            if (m_ClassMax == null) return;
            SedimentModule.CheckClassMax(ref m_ClassMax, m_sed.Classes, m_NSED + m_NSND);

            // Columns added by name alone have the string type, so the grid holds text, and Apply
            // and GetGridSizes parse it back with float.TryParse.
            DataTable dtSizes = new("gridSizes");
            dtSizes.Columns.Add("No");
            dtSizes.Columns.Add("Max (μm)");
            DataRow dr = null;
            for (var n = 0; n < m_ClassMax.Length; n++)
            {
                dr = dtSizes.NewRow();
                dr[0] = n + 1;
                dr[1] = m_ClassMax[n];
                dtSizes.Rows.Add(dr);
            }

            gridSizes.DataSource = dtSizes;
            // The number column is read-only; gridSizes_CellStateChanged also stops its cells from
            // being selected.
            gridSizes.Columns[0].ReadOnly = true;
            gridSizes.Columns[0].Width = 30;
            gridSizes.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridSizes.Columns[1].Width = 60;
            gridSizes.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Sorting is turned off so that row n always stays class n, which Apply and
            // GetGridSizes rely on when they read rows by index.
            gridSizes.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
        }

        /// <summary>
        /// Checks the four numeric boxes in order, showing the message through errSed and stopping
        /// at the first failure. The bounds are float.MinValue and float.MaxValue, so only the
        /// number format is tested and negative or fractional layer counts pass.
        /// </summary>
        private bool ValidateInitCondition()
        {
            var tb = 6;
            if (!NumericTextValid(errSed, txtNumberOfInitialLayer, "Number of Initial Layers is invalid.", null, tb, float.MinValue, float.MaxValue)) return false;
            if (!NumericTextValid(errSed, txtConstantPorosity, "Constant Porosity is invalid.", null, tb, float.MinValue, float.MaxValue)) return false;
            if (!NumericTextValid(errSed, txtMinSurfThickness, "Minimum Surface Layer Thickness is invalid.", null, tb, float.MinValue, float.MaxValue)) return false;
            if (!NumericTextValid(errSed, txtMinThickness, "Minimum Subsurface Layer Thickness is invalid.", null, tb, float.MinValue, float.MaxValue)) return false;

            return true;
        }

        /// <summary>
        /// When validation fails, the handler returns before anything is written to the model.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!ValidateInitCondition()) return;

            // Copies the grid into the model's own m_sed.ClassMax; Apply only changes the form's
            // m_ClassMax.
            GetGridSizes();
            m_model.Parameters.ActivateQuantities();

            if (m_bed != null)
            {
                // Each parse helper is given the bed's present value together with the text.
                m_bed.NumberOfInitialLayer = Utilities.ParseInt(txtNumberOfInitialLayer.Text, m_bed.NumberOfInitialLayer);

                m_bed.MinSurfThickness = Utilities.ParseDblSafe(txtMinSurfThickness.Text, m_bed.MinSurfThickness);
                m_bed.MinThickness = Utilities.ParseDblSafe(txtMinThickness.Text, m_bed.MinThickness);
            }

            // The callback runs after the bed settings are written and before DialogResult is set.
            if (OnRefreshData != null)
                OnRefreshData(sender, null);

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The dialog title and filter follow the chosen data type. An accepted file is stored in
        /// m_sed.CorePath at once, before OK or Cancel, and its folder becomes the working folder.
        /// </summary>
        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlgOpenFile = new();
                dlgOpenFile.Title = optSedInit0.Checked ? "DSM Files" : @"Sediment Cores with Grainsize Files";
                dlgOpenFile.Filter = optSedInit0.Checked
                    ? "DSM Files (*.dat,*.dsm)|*.dat;*.dsm|All Files (*.*)|*.*"
                    : "Sed Cores Files (*.dat)|*.dat|All Files (*.*)|*.*";
                dlgOpenFile.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (dlgOpenFile.ShowDialog(this) == DialogResult.OK)
                {
                    txtDSM.Text = dlgOpenFile.FileName;
                    m_sed.CorePath = txtDSM.Text;
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgOpenFile.FileName));
                }

                // Re-evaluated even when the dialog is cancelled, so a path typed by hand also
                // enables Apply if the file exists and an option is chosen.
                btnApply_DSM.Enabled = File.Exists(txtDSM.Text) && (optSedInit0.Checked || optSedInit1.Checked);
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prints, for each core layer, X, Y and the grain size at a percent finer the user enters,
        /// then shows the lines in a text report. It stops with a message when the file is missing
        /// or no data type is chosen.
        /// </summary>
        private void cmdLabel_Click(object sender, EventArgs e)
        {
            var tx = "";
            double dsz;
            float d50 = 0;
            var label = "";

            if (!File.Exists(txtDSM.Text))
            {
                DialogService.Show("Data file does not exist.");
                return;
            }

            if (!optSedInit0.Checked && !optSedInit1.Checked)
            {
                DialogService.Show("Data type option not selected.");
                return;
            }

            var d = InputBox.Show("Enter the Percent Finer (e.g. 50 for d50's, 85 for d85):", "Sedimemt Bed", "");
            if (d.ReturnCode == DialogResult.OK)
            {
                // An entry that cannot be parsed leaves d50 at 0, which passes the 0 to 100 range
                // check.
                float.TryParse(d.Text, out d50);
                if (d50 < 0 || d50 > 100) return;

                ScatterLayer beds = null;
                List<Polyline3D> pylines = null;
                List<List<BedSample>> layers = null;
                if (optSedInit0.Checked)
                {
                    // With the DSM option only ReadDSM runs, beds stays null, and the method
                    // returns at the null check below without a report.
                    ReadDSM(txtDSM.Text, ref pylines, ref layers);
                }
                else
                {
                    float.TryParse(txtConstantPorosity.Text, out var p);
                    // Passes 0 when the check box is clear, the case its tool tip describes as
                    // using the file's porosity.
                    var porosity = chkOverridePor.Checked ? p : 0;
                    beds = ReadSedimentBedCores(Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1), txtDSM.Text, porosity);
                    if (beds != null) beds.Type = LayerType.Bed;
                }

                // Header line; F3 has no effect on the string labels, so only the widths 19 and 20
                // apply, and the last column reads e.g. d85 for an entry of 85.
                tx = $"*{@"X",19:F3} {@"Y",20:F3}        d{d50}\n";
                if (beds == null) return;
                for (var p = 0; p < beds.Count; p++)
                {
                    var bc = (BedCore) beds.Objects[p];
                    for (var ly = 0; ly < bc.Count; ly++)
                    {
                        dsz = bc.Layers[ly].GrainSize(d50);

                        // A layer label appears only for cores with more than one layer: a 3-layer
                        // core prints Lay =1 to Lay =3, and a single-layer core leaves the column
                        // blank.
                        label = bc.Count > 1 ? $"Lay ={ly + 1}" : "";
                        tx += $"{bc.X,12:F3} {bc.Y,12:F3} {dsz,15:F3} {label,10}\n";
                    }
                }

                var frm = new frmTextReport(tx);
                frm.Text = "Sediment Labels";
                frm.Width = 300;
                SetControlCenter(this, frm);
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Edits the shared interpolation settings PowerInvDist and nQuads through the shared
        /// GenOpts prompt arrays. The values stay in effect for any later interpolation in the
        /// process, not just for this form.
        /// </summary>
        private void cmdInterpOpt_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "XYZ Interpolation Options";
            GenOpts.nOpts = 2;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Inverse Distance Power:";
            GenOpts.Def[0] = PowerInvDist.ToString();

            GenOpts.Prompt[1] = "Number of Sectors:";
            GenOpts.Def[1] = nQuads.ToString();

            var optDlg = new frmOptionView(null, false);
            SetControlCenter(this, optDlg);
            // The option dialog writes back into GenOpts.Def. A failed TryParse sets the setting
            // to 0, because out parameters are always assigned.
            if (optDlg.ShowDialog(this) == DialogResult.OK)
            {
                double.TryParse(GenOpts.Def[0], out PowerInvDist);
                int.TryParse(GenOpts.Def[1], out nQuads);
            }
        }

        /// <summary>
        /// Returns a mask with one entry per cell. With no polygon list every cell is true;
        /// otherwise a cell is true when its centre passes the crossings test for any polygon. Null
        /// polygons are skipped, and a cell already marked is not tested again, e.g. LC 4 with
        /// centres 1 and 3 inside gives F,T,F,T.
        /// </summary>
        private bool[] GetGridCells(Model model, List<Polyline3D> polygons = null)
        {
            Console.WriteLine(@"Searching for points inside polygons ...");

            var n = model.Grid.LC;
            var b = new bool[n];
            Array.Clear(b, 0, n);
            if (polygons == null)
            {
                for (var c = 0; c < n; c++)
                    b[c] = true;
            }
            else
            {
                foreach (var pl in polygons)
                {
                    if (pl == null) continue;
                    var P = pl;
                    for (var c = 0; c < n; c++)
                        if (!b[c])
                            if (PointInPolygon.CrossingsTest(new Point3D(model.Grid.Cells[c].Xc, model.Grid.Cells[c].Yc), P.Points))
                                b[c] = true;
                }
            }

            return b;
        }

        /// <summary>
        /// Returns the index of the first polygon whose crossings test contains the cell centre, or
        /// -1 when the list is null or no polygon contains it. With overlapping polygons the
        /// earlier one wins, and BuildDSM uses the index to pick the matching entry in Layers.
        /// </summary>
        private int FindPoly(Model model, Cell cell, List<Polyline3D> Polylines)
        {
            var cnt = 0;
            if (Polylines == null) return -1;

            foreach (var ppl in Polylines)
            {
                if (PointInPolygon.CrossingsTest(new Point3D(cell.Xc, cell.Yc), ppl.Points))
                {
                    // we found the polygon that we need to give layer info to
                    return cnt;
                }

                cnt++;
            }

            // if we get here than we did not find the cell center inside any of the polygons
            return -1;
        }

        /// <summary>
        /// Same mask as the polyline overload, but it walks every object of every overlay layer and
        /// tests only Polyline3D objects; other object types add no cells. A null list selects all
        /// cells, and an empty list selects none.
        /// </summary>
        private bool[] GetGridCells(Model model, List<OverlayLayer> polygons = null)
        {
            Console.WriteLine(@"Searching for points inside polygons ...");

            var n = model.Grid.LC;
            var b = new bool[n];
            Array.Clear(b, 0, n);
            if (polygons == null)
            {
                for (var c = 0; c < n; c++)
                    b[c] = true;
            }
            else
            {
                foreach (var vl in polygons)
                foreach (var obj in vl.Objects)
                    if (obj is Polyline3D)
                    {
                        var pl = obj as Polyline3D;
                        for (var c = 0; c < n; c++)
                            if (!b[c])
                                if (PointInPolygon.CrossingsTest(new Point3D(model.Grid.Cells[c].Xc, model.Grid.Cells[c].Yc), pl.Points))
                                    b[c] = true;
                    }
            }

            return b;
        }

        /// <summary>
        /// Builds the bed from the chosen file: it checks the inputs, reads and normalises the
        /// data, resets the chosen cells, fills them by polygon or by core interpolation, then
        /// optionally flips the layer order and sets the top layer.
        /// </summary>
        private void cmdApply_DSM_Click(object sender, EventArgs e)
        {
            if (!File.Exists(txtDSM.Text))
            {
                DialogService.Show("Data file does not exist.");
                return;
            }

            if (!optSedInit0.Checked && !optSedInit1.Checked)
            {
                DialogService.Show("Data type option not selected.");
                return;
            }

            // Only core mode checks the layer count here; an entry that cannot be parsed skips
            // this check, and BuildBedCore tests the count again.
            if (!optSedInit0.Checked && int.TryParse(txtNumberOfInitialLayer.Text, out var initLayers) && initLayers > m_KB)
            {
                DialogService.Show("Bed layers > Maximum layer!  Try Again.");
                txtNumberOfInitialLayer.Focus();
                return;
            }

            // Get this first ... 
            for (var n = 0; n < m_NSXD; n++)
            {
                // Reads m_NSXD grid rows into m_ClassMax, with an empty cell read as 0, and
                // requires each maximum to exceed the one before it. For example 62, 250, 2000
                // passes, but 62, 62 stops at the second row. Rows before the bad one have already
                // been written.
                float.TryParse(gridSizes.Rows[n].Cells[1].Value?.ToString() ?? "0", out m_ClassMax[n]);
                if (n != 0 && m_ClassMax[n] <= m_ClassMax[n - 1])
                {
                    DialogService.Show("Bad size specification!  Try again!");
                    gridSizes.Rows[n].Cells[1].ErrorText = "Bad size specification!  Try again!";
                    return;
                }
            }

            Cursor = Cursors.WaitCursor;
            List<Polyline3D> Polylines = null;
            List<List<BedSample>> Layers = null;
            ScatterLayer bedCores = null;
            if (optSedInit0.Checked)
            {
                // ReadDSM fills both lists by ref; if either comes back null the cursor is
                // restored and nothing is changed.
                ReadDSM(txtDSM.Text, ref Polylines, ref Layers);
                if (Polylines == null || Layers == null)
                {
                    Cursor = Cursors.Default;
                    return;
                }
            }
            else
            {
                float.TryParse(txtConstantPorosity.Text, out var p);
                var porosity = chkOverridePor.Checked ? p : 0;
                var coordSys = Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
                Cursor.Current = Cursors.WaitCursor;
                bedCores = ReadSedimentBedCores(coordSys, txtDSM.Text, porosity);
                if (bedCores != null)
                {
                    bedCores.Type = LayerType.Bed;
                    // The summary text is shown after the optional projection step. The projection
                    // dialog appears only when no default projection is set and the cores carry no
                    // spatial reference, and the new system is applied only on OK.
                    var dsmProps = BedCoresInfo(bedCores);
                    if (!Projection.ProjectionDefault && !bedCores.IsSpatialRef)
                    {
                        var frm = new frmProjection(coordSys, m_model.UTMZ, m_model.Grid.ISWGS84);
                        SetControlCenter(this, frm);
                        if (frm.ShowDialog() == DialogResult.OK) bedCores.SetCoordSys(frm.CoordSys);
                    }

                    var frmReport = new frmTextReport(dsmProps);
                    SetControlCenter(this, frmReport);
                    frmReport.ShowDialog(this);
                }

                if (bedCores == null)
                {
                    Cursor = Cursors.Default;
                    return;
                }
            }

            Cursor = Cursors.WaitCursor;
            // The form is disabled for the whole build and enabled again at the end of this
            // method.
            Enabled = false;
            float[][,] Fractions = null;
            if (optSedInit0.Checked)
            {
                // DSM fractions come back as one class-by-layer array per polygon, while core
                // fractions are stored on each BedCore.
                SortByGrainsizesDSM(Layers);
                Fractions = ComputeMassFractionsDSM(Layers);
            }
            else
            {
                SortByGrainsizes(bedCores);
                ComputeMassFractions(bedCores);
            }

            var TotCells = 0;
            if (rdbMesh.Checked)
            {
                // The cast picks the OverlayLayer overload, because a bare null would match both
                // overloads.
                m_cells = GetGridCells(m_model, (List<OverlayLayer>) null);
                TotCells = m_model.Grid.LC;
            }
            else
            {
                tsslDescription.Text = $"Searching for points inside polygons ...";
                m_cells = GetGridCells(m_model, m_polygons);

                var sel = m_cells.Where(s => s).ToArray();
                TotCells = sel.Length;
                tsslDescription.Text = $"Found # {TotCells} Cells inside polygons.";
            }

            // Every chosen cell is reset over m_KB layers: zero thickness, mass and fraction,
            // density 1990, porosity 0.40, and void ratio 0.6667, which is 0.40 / (1 - 0.40).
            for (var c = 0; c < m_model.Grid.LC; c++)
            {
                if (m_cells == null || m_cells[c])
                    for (var ly = 0; ly < m_KB; ly++)
                    {
                        for (var n = 0; n < m_model.NSXD; n++)
                        {
                            m_sed.FractionIC[n][c][ly] = 0;
                            m_sed.MassIC[n][c][ly] = 0;
                        }

                        m_sed.ThicknessIC[c][ly] = 0;
                        m_sed.WetDensityIC[c][ly] = 1990;
                        m_sed.PorosityIC[c][ly] = 0.40f;
                        m_sed.VoidRatioIC[c][ly] = 0.6667f;
                    }
            }

            // BuildDSM overwrites TotCells with the number of cells that found a polygon; in core
            // mode the mask count is kept.
            if (optSedInit0.Checked)
                BuildDSM(Fractions, Polylines, Layers, m_cells, out TotCells);
            else
                BuildBedCore(bedCores);

            // Needs reversing only in Sedflume ZBED
            if (m_bed.NSEDFLUME > 0 && m_KB > 2)
            {
                // When NSEDFLUME is positive and there are more than two layers, each chosen cell
                // is flipped end to end and then indices 0 and 1 are reset. With m_KB 5, the
                // values that were at indices 4 and 3 land on 0 and 1 and are cleared.
                for (var c = 0; c < m_model.Grid.LC; c++)
                    if (m_cells == null || m_cells[c])
                    {
                        m_sed.ThicknessIC[c] = m_sed.ThicknessIC[c].Reverse().ToArray();
                        m_sed.WetDensityIC[c] = m_sed.WetDensityIC[c].Reverse().ToArray();
                        m_sed.PorosityIC[c] = m_sed.PorosityIC[c].Reverse().ToArray();
                        m_sed.VoidRatioIC[c] = m_sed.VoidRatioIC[c].Reverse().ToArray();

                        for (var n = 0; n < m_model.NSXD; n++)
                        {
                            m_sed.MassIC[n][c] = m_sed.MassIC[n][c].Reverse().ToArray();
                            m_sed.FractionIC[n][c] = m_sed.FractionIC[n][c].Reverse().ToArray();
                        }

                        for (var ly = 0; ly < 2; ly++)
                        {
                            for (var n = 0; n < m_model.NSXD; n++)
                            {
                                m_sed.FractionIC[n][c][ly] = 0;
                                m_sed.MassIC[n][c][ly] = 0;
                            }

                            m_sed.ThicknessIC[c][ly] = 0;
                            m_sed.WetDensityIC[c][ly] = 1990;
                            m_sed.PorosityIC[c][ly] = 0.40f;
                            m_sed.VoidRatioIC[c][ly] = 0.6667f;
                        }
                    }
            }

            // Runs after all the per-cell arrays are final.
            m_bed.SetTopLayer();
            tsslDescription.Text = $"Finished Computing the EFDC+ Sediment Bed for {TotCells} Cells";
            // Lets the finished message paint before the form is enabled again.
            Application.DoEvents();
            Enabled = true;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Puts each layer's grain-size curve in ascending order of Passing when its first entry
        /// passes more than its last, e.g. 100, 60, 20 becomes 20, 60, 100. Objects that are not
        /// BedCore are skipped, as are layers whose Data is null.
        /// </summary>
        private void SortByGrainsizes(ScatterLayer layer)
        {
            tsslDescription.Text = @"Arranging the grain size fractions";
            Application.DoEvents();

            if (layer.Objects == null) return;
            for (var n = 0; n < layer.Objects.Count; n++)
            {
                if (layer.Objects[n] is BedCore)
                {
                    var core = (BedCore) layer.Objects[n];
                    for (var lay = 0; lay < core.Count; lay++)
                    {
                        var l = core.Layers[lay];
                        if (l.Data != null && l.Data[0].Passing > l.Data[l.Count - 1].Passing)
                        {
                            // must sort
                            l.Data = l.Data.OrderBy(x => x.Passing).ToList();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A DSM layer is reordered when its first diameter is larger than its last, and the new
        /// order is ascending Passing. For example diameters 2000, 250, 62 with passing 100, 60, 20
        /// become passing 20, 60, 100.
        /// </summary>
        private void SortByGrainsizesDSM(List<List<BedSample>> Layers)
        {
            tsslDescription.Text = @"Arranging the grain size fractions";
            Application.DoEvents();

            if (Layers == null) return;
            for (var n = 0; n < Layers.Count; n++)
                foreach (var l in Layers[n])
                    if (l.Data != null && l.Data[0].Diameter > l.Data[l.Count - 1].Diameter)
                        // must sort
                        l.Data = l.Data.OrderBy(x => x.Passing).ToList();
        }

        /// <summary>
        /// Brings the model's layer and class counts in line with the form before the uniform-bed
        /// dialog opens. Each mismatch asks for confirmation, then writes the form's value into the
        /// model and resizes the sediment module, bed, ZLJ and toxics arrays. Declining any of the
        /// prompts returns before the dialog is shown.
        /// </summary>
        private void cmdCreateUniform_Click(object sender, EventArgs e)
        {
            if (m_model.KB != m_KB)
            {
                if (DialogService.Show("You have made a change in the number of Sediment Bed Layers. " +
                                       "Attempting to reassign sediment bed bayers and settings!  Continue?",
                        EE_Config.ApplicationName(),
                        MessageBoxButtons.YesNo) == DialogResult.No)
                    return;

                m_model.KB = m_KB;
                // m_KB has just been copied into the model, so both branches size the arrays with
                // the same layer count.
                if (m_sed.IsSedZLJ)
                    m_sed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedZLJ.Bedload_Cutoff);
                else
                    m_sed.ResizeArrays(m_model.Grid.LC, m_KB, m_NSED, m_NSND);
                m_bed?.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                if (m_model.SedZLJ != null) m_model.SedZLJ.ResizeArray();
                if (m_model.IsToxicsOn && m_model.ToxicModule != null)
                    m_model.ToxicModule.ResizeArrays();
            }

            if (m_model.NSED != m_NSED)
            {
                if (DialogService.Show("You have made a change in the number of cohesives.  " +
                                       "Attempting to reassign sediment boundary conditions and settings!  Continue?",
                        EE_Config.ApplicationName(),
                        MessageBoxButtons.YesNo) == DialogResult.No)
                    return;

                m_model.NSED = m_NSED;
                if (m_sed.IsSedZLJ)
                    m_sed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedZLJ.Bedload_Cutoff);
                else
                    m_sed.ResizeArrays(m_model.Grid.LC, m_KB, m_NSED, m_NSND);
                m_bed?.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                if (m_model.SedZLJ != null) m_model.SedZLJ.ResizeArray();
                if (m_model.IsToxicsOn && m_model.ToxicModule != null)
                    m_model.ToxicModule.ResizeArrays();
            }

            if (m_model.NSND != m_NSND)
            {
                // This prompt uses OK/Cancel, so only Cancel stops it, while the other two prompts
                // stop on No.
                if (DialogService.Show("You have made a change in the number of non-cohesives." +
                                       "  Attempting to reassign sediment boundary conditions and settings!  Continue?",
                        EE_Config.ApplicationName(),
                        MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return;

                m_model.NSND = m_NSND;
                if (m_sed.IsSedZLJ)
                    m_sed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedZLJ.Bedload_Cutoff);
                else
                    m_sed.ResizeArrays(m_model.Grid.LC, m_KB, m_NSED, m_NSND);
                m_bed?.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                if (m_model.SedZLJ != null) m_model.SedZLJ.ResizeArray();
                if (m_model.IsToxicsOn && m_model.ToxicModule != null)
                    m_model.ToxicModule.ResizeArrays();
            }

            var frm = new frmSedBedUniform(this, m_model);
            SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // After the dialog, the form takes its layer count from MaxUniformLayers and its
                // class counts from the model.
                m_KB = m_model.SedimentBed.MaxUniformLayers;
                m_NSED = m_model.NSED;
                m_NSND = m_model.NSND;

                // These two ISTRAN entries are only turned on here, when the matching count is
                // positive; they are never cleared.
                if (m_NSED > 0) m_model.ISTRAN[6] = 1;
                if (m_NSND > 0) m_model.ISTRAN[7] = 1;

                // These three settings are written with the same values every time a uniform bed
                // is accepted.
                m_org.ISEDBINT = 1;
                m_org.IBMECH = 1;
                m_org.SEDVRDT = -1;

                // Finds the thickest of the m_KB uniform layers, starting from -1.
                var MaxThk = -1.0f;
                for (var n = 0; n < m_KB; n++)
                    MaxThk = Math.Max(MaxThk, m_bed.LayerData[n].Thickness);

                // When HBEDMAX is unset or thinner than the thickest layer, it becomes 1.54 times
                // that layer and the boxes derived from it are refreshed. For example a 0.5 layer
                // gives HBEDMAX 0.77, a maximum of 0.693 and minimums of 0.077.
                if (m_org.HBEDMAX == 0 || MaxThk > m_org.HBEDMAX)
                {
                    m_org.HBEDMAX = MaxThk * 1.54f;
                    txtMaxThickness.Text = (0.9 * m_org.HBEDMAX).ToString();
                    txtMinSurfThickness.Text = (0.1 * m_org.HBEDMAX).ToString();
                    txtMinThickness.Text = (0.1 * m_org.HBEDMAX).ToString();
                }

                // BEDPORC is taken from the layer at index m_KB - 1.
                m_bed.BEDPORC = m_bed.LayerData[m_KB - 1].Porosity;

                var TotCells = 0;
                if (rdbMesh.Checked)
                {
                    m_cells = GetGridCells(m_model, (List<OverlayLayer>) null);
                    TotCells = m_model.Grid.LC;
                }
                else
                {
                    tsslDescription.Text = $"Searching for points inside polygons ...";
                    m_cells = GetGridCells(m_model, m_polygons);

                    var sel = m_cells.Where(s => s).ToArray();
                    TotCells = sel.Length;
                    tsslDescription.Text = $"Found # {TotCells} Cells inside polygons.";
                }

                // The uniform layers are written only into the cells the mask selects.
                m_bed.CreateSedimentBeds(m_KB, m_cells);
            }
        }


        /// <summary>
        /// Turns each core into initbedlayer layers by depth interpolation on normalised depth,
        /// then spreads the cores over the grid and tidies the result. The source cores are changed
        /// in place: single-layer cores may be shortened.
        /// </summary>
        private void BuildBedCore(ScatterLayer cores)
        {
            // A box that cannot be parsed yields 0.
            float.TryParse(txtMinThickness.Text, out var MinThk);
            float.TryParse(txtMinSurfThickness.Text, out var MinSurfThk);

            var NL1 = 0;

            tsslDescription.Text = @"Setting Up Arrays";
            Application.DoEvents();

            // Repeats Apply's layer-count limit; an unparsable entry gives 0 layers.
            int.TryParse(txtNumberOfInitialLayer.Text, out var initbedlayer);
            if (initbedlayer > m_KB)
            {
                DialogService.Show("Bed layers > Maximum layer!  Try Again.");
                txtNumberOfInitialLayer.Focus();
                return;
            }

            tsslDescription.Text = @"Setting Up Arrays";
            Application.DoEvents();

            // The largest layer count among the cores sizes dep and dep2, which hold one core's
            // depths and values at a time.
            var nzCores = 0;
            for (var n = 0; n < cores.Count; n++)
            {
                var c = (BedCore) cores.Objects[n];
                if (nzCores < c.Count) nzCores = c.Count;
            }

            var dep = new double[nzCores];
            var dep2 = new double[nzCores];
            var nCore = cores.Count;
            var X1 = new double[nCore];
            var Y1 = new double[nCore];

            // Cap for cores with a single layer, e.g. 4 layers times 0.5 gives 2.0, so a single
            // 3.0 layer is cut to 2.0.
            var mxLayers = initbedlayer * MinThk;

            var minx = double.MaxValue;
            var miny = double.MaxValue;
            var maxx = double.MinValue;
            var maxy = double.MinValue;

            for (var n = 0; n < cores.Count; n++)
            {
                var c = (BedCore) cores.Objects[n];
                X1[n] = c.X;
                Y1[n] = c.Y;
                minx = Math.Min(minx, X1[n]);
                miny = Math.Min(miny, Y1[n]);
                maxx = Math.Max(maxx, X1[n]);
                maxy = Math.Max(maxy, Y1[n]);

                if (c.Count == 1)
                    if (c.Layers[0].Thickness > mxLayers)
                        c.Layers[0].Thickness = mxLayers;
            }

            // Half extents of the core positions; slope is the larger, e.g. x 0 to 1000 and y 0 to
            // 400 gives 500.
            var hx = (maxx - minx) / 2;
            var hy = (maxy - miny) / 2;

            var slope = hx < hy ? hy : hx;

            // One output core per source core, in the same order, so index n matches
            // cores.Objects[n], X1[n] and Y1[n]. Each has initbedlayer empty samples and an m_NSXD
            // by initbedlayer fraction array.
            var interpCore = new ScatterLayer(null);
            for (var n = 0; n < cores.Count; n++)
            {
                var c = new BedCore(n + 1);
                c.Fractions = new float[m_NSXD, initbedlayer];
                for (var m = 0; m < initbedlayer; m++)
                {
                    var s = new BedSample(m + 1);
                    c.Layers.Add(s);
                }

                interpCore.Objects.Add(c);
            }

            for (var n = 0; n < interpCore.Count; n++)
            {
                // The status label is updated only for every other core.
                if (n % 2 == 0)
                {
                    tsslDescription.Text = $"Interpolating Raw Layers for DSM Pt: {n + 1}";
                    Application.DoEvents();
                }

                // Interpolate the sample bed layers layers
                var c = (BedCore) cores.Objects[n];
                var i = (BedCore) interpCore.Objects[n];

                // A core with zero total thickness skips the interpolation and gets default layers
                // instead.
                var th = c.TotalThickness;
                if (th > 0)
                {
                    float totDepth = 0;
                    for (var l = 0; l < c.Count; l++)
                    {
                        // dep holds each source layer's mid-depth divided by the core thickness,
                        // counted from the top. For example thicknesses 0.2, 0.3, 0.5 give 0.1,
                        // 0.35, 0.75.
                        if (l == 0)
                        {
                            dep[l] = c.Layers[l].Thickness / 2 / th;
                            totDepth = c.Layers[l].Thickness;
                        }
                        else
                        {
                            dep[l] = (totDepth + c.Layers[l].Thickness / 2) / th;
                            totDepth += c.Layers[l].Thickness;
                        }
                    }

                    #region Create Thickness for the int layers

                    // Smallest thickness allowed for the generated lower layers: MinThk for
                    // single-layer cores, otherwise 0.001.
                    var MinThkLCSL = c.Count == 1 ? MinThk : 0.001f;

                    // Output layers run bottom to top, so index initbedlayer - 1 is the surface.
                    // Its thickness is the core's first layer raised to at least MinSurfThk, e.g.
                    // 0.2 with a minimum of 0.25 gives 0.25 and a mid-depth of 0.125 / th.
                    totDepth = c.Layers[0].Thickness;
                    // adjust to be at least MinSurfThk
                    totDepth = Math.Max(totDepth, MinSurfThk);
                    i.Layers[initbedlayer - 1].Thickness = totDepth;
                    var dep1 = new float[initbedlayer];
                    dep1[initbedlayer - 1] = 0.5f * totDepth / th;

                    // The rest of the core is shared equally among the lower layers. For example
                    // th 1, surface 0.25 and 4 layers give tl 0.25, with mid-depths 0.375, 0.625
                    // and 0.875 stored at indices 2, 1 and 0.
                    var tl = (th - totDepth) / (initbedlayer - 1);
                    tl = Math.Max(tl, MinThkLCSL);
                    totDepth += tl / 2;
                    for (var l = initbedlayer - 2; l > -1; l--)
                    {
                        i.Layers[l].Thickness = tl;
                        dep1[l] = totDepth / th;
                        totDepth += tl;
                    }

                    #endregion

                    // For each class, the core's fractions are interpolated at the new mid-depths
                    // and clamped to 0..1.
                    for (var s = 0; s < m_NSXD; s++)
                    {
                        for (var l = 0; l < c.Count; l++)
                            dep2[l] = c.Fractions[s, l];

                        for (var l = 0; l < initbedlayer; l++)
                        {
                            i.Fractions[s, l] = (float) Interpolate_Array_S(dep1[l], dep, dep2, c.Count, ref NL1);
                            if (i.Fractions[s, l] < 0) i.Fractions[s, l] = 0;
                            if (i.Fractions[s, l] > 1) i.Fractions[s, l] = 1;
                        }
                    }

                    // Computing layer sediment bed Porosity
                    for (var l = 0; l < c.Count; l++)
                        dep2[l] = c.Layers[l].Porosity;

                    // Porosity, specific gravity and bulk density are interpolated on the same
                    // depths, with the extra false argument.
                    for (var l = 0; l < initbedlayer; l++)
                        i.Layers[l].Porosity = (float) Interpolate_Array_S(dep1[l], dep, dep2, c.Count, ref NL1, false);

                    // Computing layer sediment bed Specific Gravities
                    for (var l = 0; l < c.Count; l++)
                        dep2[l] = c.Layers[l].SpecGrav;

                    for (var l = 0; l < initbedlayer; l++)
                        i.Layers[l].SpecGrav = (float) Interpolate_Array_S(dep1[l], dep, dep2, c.Count, ref NL1, false);

                    // Computing layer sediment bed Wet Densities
                    for (var l = 0; l < c.Count; l++)
                        dep2[l] = c.Layers[l].BulkDen;

                    for (var l = 0; l < initbedlayer; l++)
                        i.Layers[l].BulkDen = (float) Interpolate_Array_S(dep1[l], dep, dep2, c.Count, ref NL1, false);
                }
                else
                {
                    // Zero-thickness cores get default values in layers initbedlayer - 1 down to
                    // 1; index 0 keeps its constructed values.
                    for (var l = initbedlayer - 1; l > 0; l--)
                    {
                        i.Layers[l].Thickness = 0;
                        i.Layers[l].SpecGrav = 2.65f;
                        i.Layers[l].BulkDen = 1907.5f;
                        i.Layers[l].Porosity = 0.45f;
                        for (var f = 0; f < i.Layers[l].Data.Count; f++) i.Fractions[f, l] = 0;
                    }
                }
            }

            // Create distance slope value (just make a high number so that influence is more local)
            // If the domain is small, then many cores will be the same distance we get inverse distance = 0
            var distMax = 1e07;

            // Apply always sets m_cells before calling here, so the interpolation into the grid
            // and CleanupLayers run on that mask.
            if (m_cells != null)
            {
                Interpolations.InterpolateDomain(m_model, m_cells, m_sed, interpCore, initbedlayer, X1, Y1, distMax, tsslDescription);
                CleanupLayers(MinThk, m_cells);
            }
        }

        /// <summary>
        /// Copies each polygon's layers straight into the cells whose centre falls in that polygon,
        /// and counts those cells in cellCnt. Cells that are too shallow or fall in no polygon keep
        /// the values Apply gave them.
        /// </summary>
        private void BuildDSM(float[][,] Fractions, List<Polyline3D> Polylines, List<List<BedSample>> Layers, bool[] isCells,
            out int cellCnt)
        {
            float.TryParse(txtMinThickness.Text, out var MinThk);
            float.TryParse(txtMinSurfThickness.Text, out var MinSurfThk);

            cellCnt = 0;
            tsslDescription.Text = @"Setting Up Arrays";
            Application.DoEvents();

            // This starting value is replaced by 0 for every cell before it is used.
            var KBz = (int) (m_KB * 0.667); // SurfaceLayers Only
            if (KBz < 1) KBz = 1;
            var LCM = m_model.Grid.LC;

            Application.DoEvents();

            // Don't set eroding layers but set sedflume layers
            float.TryParse(txtMinThickness.Text, out var dr);
            // In DSM mode txtMinThickness holds the minimum water depth, and a negative entry is
            // stored as 0.
            m_model.SedimentBed.MinDepthApply = dr < 0f ? 0f : dr;
            // When the depth is exactly 0, all the per-cell arrays are reallocated for every cell
            // at m_KB layers, with the model's class count, and Apply's reset values are replaced
            // by zeros.
            if (dr == 0)
            {
                m_sed.ThicknessIC = new float[LCM][];
                m_sed.PorosityIC = new float[LCM][];
                m_sed.WetDensityIC = new float[LCM][];
                m_sed.VoidRatioIC = new float[LCM][];
                m_sed.TopLayerIC = new int[LCM];
                m_sed.FractionIC = new float[m_model.NSXD][][];
                m_sed.MassIC = new float[m_model.NSXD][][];
                for (var n = 0; n < m_model.NSXD; n++)
                {
                    m_sed.FractionIC[n] = new float[LCM][];
                    m_sed.MassIC[n] = new float[LCM][];
                    for (var c = 0; c < LCM; c++)
                    {
                        m_sed.FractionIC[n][c] = new float[m_KB];
                        m_sed.MassIC[n][c] = new float[m_KB];
                    }
                }

                for (var c = 0; c < LCM; c++)
                {
                    m_sed.ThicknessIC[c] = new float[m_KB];
                    m_sed.PorosityIC[c] = new float[m_KB];
                    m_sed.WetDensityIC[c] = new float[m_KB];
                    m_sed.VoidRatioIC[c] = new float[m_KB];
                }
            }

            var fn = 0;
            for (var c = 0; c < m_model.Grid.LC; c++)
            {
                if (isCells == null || isCells[c])
                {
                    // Cell is called with c + 1, while the arrays here are indexed by c.
                    var cll = m_model.Grid.Cell(c + 1);
                    var X1 = cll.Xc;
                    var Y1 = cll.Yc;

                    // Set to shallowest depth
                    if (m_model.SedimentBed.MinDepthApply == 0 || cll.Depth > m_model.SedimentBed.MinDepthApply)
                    {
                        // A cell is used only when no minimum depth is set or its depth is greater
                        // than it, e.g. with a minimum of 0.5 a 0.3 deep cell is skipped.
                        fn = FindPoly(m_model, cll, Polylines);
                        if (Polylines.Count > 0 && Utilities.IsBetween(fn, 0, Polylines.Count - 1))
                        {
                            cellCnt++;
                            KBz = 0;
                            var sl = Layers[fn];
                            var n = 0;

                            // The polygon's layers, listed from the top, fill slots from m_KB - 1
                            // downward. With m_KB 5 and 3 layers, indices 4, 3 and 2 are filled
                            // and 1 and 0 keep their earlier values; layers beyond m_KB are
                            // dropped.
                            for (var ly = m_KB - 1; ly >= 0; ly--)
                            {
                                if (n < sl.Count)
                                {
                                    m_sed.ThicknessIC[c][ly] = sl[n].Thickness;
                                    m_sed.PorosityIC[c][ly] = sl[n].Porosity;
                                    m_sed.WetDensityIC[c][ly] = sl[n].BulkDen;
                                    // Void ratio from porosity, e.g. 0.4 / 0.6 = 0.6667.
                                    m_sed.VoidRatioIC[c][ly] = m_sed.PorosityIC[c][ly] / (1 - m_sed.PorosityIC[c][ly]);

                                    for (var f = 0; f < m_model.NSXD; f++)
                                    {
                                        m_sed.FractionIC[f][c][ly] = Fractions[fn][f, n];
                                        // Mass equals fraction times thickness times (BulkDen -
                                        // porosity times 1000) times 1000. For example 0.5, 0.1,
                                        // 1990 and 0.4 give 0.5 x 0.1 x 1590 x 1000 = 79500.
                                        m_sed.MassIC[f][c][ly] = Fractions[fn][f, n] * sl[n].Thickness * (sl[n].BulkDen - sl[n].Porosity * 1000) * 1000;
                                        // ly counts down, so KBz ends as the highest index holding
                                        // positive mass, which becomes the cell's top layer.
                                        if (m_sed.MassIC[f][c][ly] > 0)
                                            KBz = Math.Max(KBz, ly);
                                    }
                                }

                                n++;
                            }

                            m_sed.TopLayerIC[c] = KBz;
                        }
                    }
                }
            }
        }

        private void gridSizes_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            // Any cell in the number column that gets selected is deselected at once, so only the
            // maximum column can hold the selection.
            if (e.Cell == null || e.StateChanged != DataGridViewElementStates.Selected) return;

            if (e.Cell.ColumnIndex == 0)
                e.Cell.Selected = false;
        }

        private void gridSizes_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void gridSizes_KeyDown(object sender, KeyEventArgs e)
        {
            // Key handling is passed to the shared grid helper together with this grid.
            dgvData_KeyDown(sender, e, gridSizes, null);
        }

        /// <summary>
        /// Copies the smaller of the grid row count and the model's ClassMax length, with empty or
        /// unparsable cells read as 0. Unlike Apply, it does not check that the values rise.
        /// </summary>
        private void GetGridSizes()
        {
            var n = Math.Min(gridSizes.Rows.Count, m_sed.ClassMax.Length);
            for (var k = 0; k < n; k++)
                float.TryParse(gridSizes.Rows[k].Cells[1].Value?.ToString() ?? "0", out m_sed.ClassMax[k]);
        }

        private void chkOverridePor_CheckedChanged(object sender, EventArgs e)
        {
            txtConstantPorosity.Enabled = chkOverridePor.Checked;
        }

        private void txtNumberOfInitialLayer_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The polygon group is usable only in region mode; files already loaded stay in the list
        /// when the mode changes back.
        /// </summary>
        private void rdbRegions_CheckedChanged(object sender, EventArgs e)
        {
            grbPolygon.Enabled = rdbRegions.Checked;
        }

        /// <summary>
        /// Closing is done by the button's DialogResult of Cancel set in the designer, so the
        /// handler has nothing to do.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void frmIC_SedBed_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmIC_SedBed_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CommonLib.ShowHelp(this);
            // Marking the event handled stops it from passing on to parent controls.
            hlpevent.Handled = true;
        }

        #region ZBED ONLY

        /// <summary>
        /// For each masked cell it removes zero-thickness gaps and recomputes void ratio and mass.
        /// It then merges positive layers thinner than 0.005 into the layer below, and sets the top
        /// layer and per-layer total mass. The mask must be non-null.
        /// </summary>
        private void CleanupLayers(float MinThk, bool[] cells)
        {
            var ly = 1;

            tsslDescription.Text = @"Cleaning up layers";
            Application.DoEvents();

            for (var c = 0; c < m_model.Grid.LC; c++)
            {
                if (cells[c])
                {
                    float th = 0;
                    // A cell with zero total thickness takes the else branch, which keeps only
                    // index 0.
                    for (ly = 0; ly < m_KB; ly++) th += m_sed.ThicknessIC[c][ly];

                    if (th > 0)
                    {
                        #region Remove Zero Thic

                        // Each zero-thickness layer is removed by moving all higher layers down
                        // one slot and resetting the top slot. jj counts passes so the loop ends,
                        // e.g. m_KB 4 with 0, .2, 0, .3 ends as .2, .3, 0, 0.
                        ly = 0;
                        for (var jj = 0; ly < m_KB; jj++)
                        {
                            if (m_sed.ThicknessIC[c][ly] <= 0)
                            {
                                var l = ly;
                                for (; l < m_KB - 1; l++)
                                {
                                    m_sed.ThicknessIC[c][l] = m_sed.ThicknessIC[c][l + 1];
                                    m_sed.WetDensityIC[c][l] = m_sed.WetDensityIC[c][l + 1];
                                    m_sed.PorosityIC[c][l] = m_sed.PorosityIC[c][l + 1];
                                    m_sed.VoidRatioIC[c][l] = m_sed.VoidRatioIC[c][l + 1];
                                    for (var n = 0; n < m_NSXD; n++)
                                    {
                                        m_sed.FractionIC[n][c][l] = m_sed.FractionIC[n][c][l + 1];
                                        m_sed.MassIC[n][c][l] = m_sed.MassIC[n][c][l + 1];
                                    }
                                }

                                m_sed.ThicknessIC[c][l] = 0;
                                m_sed.WetDensityIC[c][l] = 1990;
                                m_sed.PorosityIC[c][l] = 0.40f;
                                m_sed.VoidRatioIC[c][l] = 0.6667f;

                                if (jj + 1 >= m_KB) break;
                            }
                            else
                            {
                                ly++;
                            }
                        }

                        // TopLayerIC ends at the highest positive layer, whose void ratio and
                        // class masses are recomputed with the mass formula used in BuildDSM.
                        // Empty layers copy the void ratio from below and get zero mass.
                        for (ly = 0; ly < m_KB; ly++)
                            if (m_sed.ThicknessIC[c][ly] > 0)
                            {
                                m_sed.TopLayerIC[c] = ly;
                                m_sed.VoidRatioIC[c][ly] = m_sed.PorosityIC[c][ly] / (1 - m_sed.PorosityIC[c][ly]);
                                for (var n = 0; n < m_NSXD; n++)
                                    m_sed.MassIC[n][c][ly] = m_sed.FractionIC[n][c][ly] * m_sed.ThicknessIC[c][ly] *
                                                             (m_sed.WetDensityIC[c][ly] - m_sed.PorosityIC[c][ly] * 1000) * 1000;
                            }
                            else
                            {
                                if (ly > 0) m_sed.VoidRatioIC[c][ly] = m_sed.VoidRatioIC[c][ly - 1];
                                for (var n = 0; n < m_NSXD; n++)
                                    m_sed.MassIC[n][c][ly] = 0;
                            }

                        #endregion

                        // Walks down from just under the top layer. A positive layer thinner than
                        // 0.005 is merged into the one below: thicknesses add, properties are
                        // weighted by thickness shares, masses add and fractions follow from mass.
                        // The layers above are then moved down. For example .3, .2, .003, .4
                        // becomes .3, .203, .4, 0.
                        ly = m_sed.TopLayerIC[c] - 1;
                        var pr = ly - 1;

                        while (pr >= 1 && ly < m_KB)
                        {
                            if (m_sed.ThicknessIC[c][ly] > 0 && m_sed.ThicknessIC[c][ly] < 0.005)
                            {
                                if (ly == 1 && m_KB > 1)
                                {
                                    ly = 2;
                                    pr = 1;
                                }

                                Utilities.Swap(ref ly, ref pr);

                                th = m_sed.ThicknessIC[c][ly] + m_sed.ThicknessIC[c][pr];
                                double r1 = m_sed.ThicknessIC[c][ly] / th;
                                double r2 = m_sed.ThicknessIC[c][pr] / th;

                                m_sed.ThicknessIC[c][ly] = th;
                                m_sed.WetDensityIC[c][ly] = (float) (m_sed.WetDensityIC[c][ly] * r1 + m_sed.WetDensityIC[c][pr] * r2);
                                m_sed.PorosityIC[c][ly] = (float) (m_sed.PorosityIC[c][ly] * r1 + m_sed.PorosityIC[c][pr] * r2);
                                m_sed.VoidRatioIC[c][ly] = (float) (m_sed.VoidRatioIC[c][ly] * r1 + m_sed.VoidRatioIC[c][pr] * r2);

                                var wm = (float) 0;
                                for (var n = 0; n < m_NSXD; n++)
                                {
                                    m_sed.MassIC[n][c][ly] = (float) (m_sed.MassIC[n][c][ly] + m_sed.MassIC[n][c][pr]);
                                    wm += m_sed.MassIC[n][c][ly];
                                }

                                // Compute fraction from the mass
                                if (wm > 0)
                                    for (var n = 0; n < m_NSXD; n++)
                                        m_sed.FractionIC[n][c][ly] = m_sed.MassIC[n][c][ly] / wm;
                                else
                                    for (var n = 0; n < m_NSXD; n++)
                                        m_sed.FractionIC[n][c][ly] = 0;

                                // Copy layering
                                for (pr = ly + 1; pr < m_KB - 1; pr++)
                                {
                                    m_sed.ThicknessIC[c][pr] = m_sed.ThicknessIC[c][pr + 1];
                                    m_sed.WetDensityIC[c][pr] = m_sed.WetDensityIC[c][pr + 1];
                                    m_sed.PorosityIC[c][pr] = m_sed.PorosityIC[c][pr + 1];
                                    m_sed.VoidRatioIC[c][pr] = m_sed.VoidRatioIC[c][pr + 1];
                                    for (var n = 0; n < m_NSXD; n++)
                                    {
                                        m_sed.FractionIC[n][c][pr] = m_sed.FractionIC[n][c][pr + 1];
                                        m_sed.MassIC[n][c][pr] = m_sed.MassIC[n][c][pr + 1];
                                    }
                                }

                                // reset the freed layer to defaults
                                m_sed.ThicknessIC[c][pr] = 0;
                                m_sed.WetDensityIC[c][pr] = 1907.5f;
                                m_sed.PorosityIC[c][pr] = 0.40f;
                                m_sed.VoidRatioIC[c][pr] = 0.6667f;
                                for (var n = 0; n < m_NSXD; n++)
                                {
                                    m_sed.FractionIC[n][c][pr] = 0;
                                    m_sed.MassIC[n][c][pr] = 0;
                                }

                                pr = ly - 1;
                            }
                            else
                            {
                                ly--;
                                pr = ly - 1;
                            }
                        }


                        // TopLayer
                        for (ly = 0; ly < m_KB; ly++)
                            if (m_sed.ThicknessIC[c][ly] > 0) m_sed.TopLayerIC[c] = ly;
                            else break;
                    }
                    else
                    {
                        // A cell with no thickness gets top layer 1, and layers 1 and up are
                        // reset; index 0 is left as it was.
                        m_sed.TopLayerIC[c] = 1;

                        for (ly = 1; ly < m_KB; ly++)
                        {
                            m_sed.ThicknessIC[c][ly] = 0;
                            m_sed.WetDensityIC[c][ly] = 1990;
                            m_sed.PorosityIC[c][ly] = 0.40f;
                            m_sed.VoidRatioIC[c][ly] = 0.6667f;
                            for (var n = 0; n < m_NSXD; n++)
                            {
                                m_sed.FractionIC[n][c][ly] = 0;
                                m_sed.MassIC[n][c][ly] = 0;
                            }
                        }
                    }

                    // Mass Layers
                    var v = (float) 0;
                    // Stores the summed class mass of each layer from index 1 to m_model.KB - 1;
                    // index 0 is not written.
                    for (ly = 1; ly < m_model.KB; ly++)
                    {
                        v = 0;
                        for (var n = 0; n < m_NSXD; n++) v += m_sed.MassIC[n][c][ly];
                        m_sed.MassLayerIC[c][ly] = v;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds, for each polygon, a class-by-layer fraction array from every layer's cumulative
        /// curve. Classes are bounded by m_ClassMax, and the last class is forced to a cumulative
        /// 1, so the classes of a layer add up to 1 before rounding.
        /// </summary>
        private float[][,] ComputeMassFractionsDSM(List<List<BedSample>> Layers)
        {
            // compute surface layer mass fractions
            tsslDescription.Text = @"Computing the mass fractions";
            Application.DoEvents();

            if (Layers == null) return null;

            var size = new float[m_NSXD];
            var Fractions = new float[Layers.Count][,];
            for (var n = 0; n < Layers.Count; n++)
            {
                Fractions[n] = new float[m_NSXD, Layers[n].Count];
                var l = 0;

                // the number of layers was determined before this
                foreach (var s in Layers[n])
                {
                    // Curves whose last value is above 1.05 are treated as percent and divided in
                    // place, e.g. 100 becomes 1.0, so a later call on the same samples does not
                    // divide again.
                    if (s.Data[s.Data.Count - 1].Passing > 1.05) // assume this is 100 (%)
                        for (var j = 0; j < s.Count; j++)
                            s.Data[j].Passing = s.Data[j].Passing / 100;

                    for (var c = 0; c < m_NSXD; c++)
                    {
                        if (c == m_NSXD - 1) size[c] = 1;
                        else size[c] = s.GrainSizeFraction(m_ClassMax[c]);

                        // Each class is the difference of neighbouring cumulative values, e.g. .3,
                        // .7, 1 gives .3, .4, .3, rounded to four decimals.
                        Fractions[n][c, l] = c == 0 ? size[c] : size[c] - size[c - 1];
                        Fractions[n][c, l] = (float) Math.Round(Fractions[n][c, l], 4);
                    }

                    l++;
                }
            }

            return Fractions;
        }

        /// <summary>
        /// Treats each object as a list of cores. When a layer's curve runs downward, every layer
        /// of that core has its non-negative entries moved to the front over leading negative
        /// placeholders, and the vacated slots are set to -1; then it moves on to the next core.
        /// </summary>
        private void ArrangeGsize(ScatterLayer cores)
        {
            if (cores.Objects == null) return;
            for (var k = 0; k < cores.Objects.Count; k++)
            {
                var ob = (List<BedCore>) cores.Objects[k];
                for (var n = 0; n < ob.Count; n++)
                {
                    var core = ob[n];
                    for (var lay = 0; lay < core.Count; lay++)
                    {
                        var l = core.Layers[lay];
                        if (l.Count > 0 && l.Data[0].Passing > l.Data[l.Count - 1].Passing)
                        {
                            // must sort            
                            for (var i = 0; i < core.Count; i++)
                            {
                                var ly = core.Layers[i];
                                var p = 0;

                                for (; ly.Data[p].Passing < 0; p++) ;

                                if (p > 0)
                                    for (var pp = 0; pp < ly.Count; pp++)
                                    {
                                        ly.Data[pp].Passing = ly.Data[p].Passing;
                                        ly.Data[pp].Diameter = ly.Data[p].Diameter;

                                        ly.Data[p].Passing = -1;
                                        ly.Data[p].Diameter = -1;

                                        p++;
                                        if (p > ly.Count) break;
                                    }
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes the class fractions of every core in the layer; each object is cast to BedCore.
        /// </summary>
        private void ComputeMassFractions(ScatterLayer cores)
        {
            // compute surface layer mass fractions
            tsslDescription.Text = @"Computing the mass fractions";
            Application.DoEvents();

            if (cores.Objects == null) return;
            for (var n = 0; n < cores.Objects.Count; n++)
            {
                var b = (BedCore) cores.Objects[n];
                SetMassFraction(b);
            }
        }

        /// <summary>
        /// Same class split as ComputeMassFractionsDSM, but stored as a fresh class-by-layer array
        /// on the core. Percent curves are scaled in place.
        /// </summary>
        private void SetMassFraction(BedCore core)
        {
            var size = new float[m_NSXD];
            core.Fractions = new float[m_NSXD, core.Count];
            for (var n = 0; n < core.Count; n++)
            {
                var s = core.Layers[n];
                if (s.Data[s.Count - 1].Passing > 1.05) // assume this is 100 (%)
                    for (var l = 0; l < s.Count; l++)
                        s.Data[l].Passing = s.Data[l].Passing / 100;

                for (var c = 0; c < m_NSXD; c++)
                {
                    if (c == m_NSXD - 1) size[c] = 1;
                    else size[c] = s.GrainSizeFraction(m_ClassMax[c]);

                    core.Fractions[c, n] = c == 0 ? size[c] : size[c] - size[c - 1];
                    core.Fractions[c, n] = (float) Math.Round(core.Fractions[c, n], 4);
                }
            }
        }

        /// <summary>
        /// Each selected file is read into its own overlay layer and appended, so the same file
        /// added twice appears twice. The working folder becomes that of the first selected file.
        /// </summary>
        private void btnAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                var dlgOpenFile = new OpenFileDialog
                {
                    Title = @"Open Polygon File",
                    Filter = @"Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz",
                    FilterIndex = 1,
                    Multiselect = true,
                    InitialDirectory = FolderSettings.GetWorkingFolder()
                };

                if (dlgOpenFile.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (var f in dlgOpenFile.FileNames)
                    {
                        var lyr = new OverlayLayer();
                        lyr.ReadFromFile(f, true);
                        m_polygons.Add(lyr);
                    }

                    // Clearing the data source first forces the list box to rebind, because a
                    // plain List raises no change notices.
                    lstLine.DataSource = null;
                    lstLine.DataSource = m_polygons;

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgOpenFile.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void btnRemoveFile_Click(object sender, EventArgs e)
        {
            // Removal runs from the highest selected index down, so removing one item does not
            // shift the indices still to be removed; selections 1 and 3 remove 3 first.
            for (var n = lstLine.SelectedIndices.Count - 1; n >= 0; n--)
            {
                var idx = lstLine.SelectedIndices[n];
                m_polygons.RemoveAt(idx);
            }

            lstLine.DataSource = null;
            lstLine.DataSource = m_polygons;
            lstLine.Refresh();
        }
    }
}
