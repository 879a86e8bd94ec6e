/*
 * Builds the initial sediment bed of the model's grid cells from one of three sources: a polygon
 * DSM file that gives a stack of layers for each polygon, a sediment core file with grain-size
 * curves, or a uniform bed defined in a separate dialog. SetControls must run first, because it
 * stores the model, the bed, the sediment module, the layer and class counts, and the class maxima
 * that every other path reads. Apply reads the chosen file and orders each grain-size curve. It
 * turns the cumulative passing values into one fraction per size class, picks the target cells
 * (all cells, or those inside the loaded polygon overlays), and resets them. It then fills the
 * sediment module's thickness, porosity, wet density, void ratio, fraction and mass arrays through
 * BuildDSM, or through BuildBedCore followed by CleanupLayers. OK writes the layer settings back
 * to the bed and raises the caller's refresh handler.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using static EVRALIX.EE_General;

namespace EVRALIX.EE {


    public partial class frmIC_SedBed : frmBase {
        #region Fields
        /// <summary>
        /// Model whose sediment module and sediment bed this dialog edits; SetControls assigns it,
        /// and all handlers assume it is set.
        /// </summary>
        EVRALIX.EFDC.Model m_model;
        EVRALIX.EFDC.Modules.SedOrgModule m_org;
        EVRALIX.EFDC.SedimentBed m_bed;
        EVRALIX.EFDC.SedimentModule m_sed;
        /// <summary>
        /// One flag per grid cell, in zero-based cell order, marking which cells the last Apply or
        /// uniform build touched; code that reads it treats null as "every cell".
        /// </summary>
        bool[] m_cells = null;


        int m_KBBak = 0;
        /// <summary>
        /// Bed layer count the dialog works with; it can differ from the model's KB until Create
        /// Uniform Bed commits it to the model.
        /// </summary>
        int m_KB = 0;
        int m_NSED = 0;
        int m_NSND = 0;
        /// <summary>
        /// Total number of size classes (cohesive plus non-cohesive); it sizes every per-class loop
        /// and the grid row check in Apply.
        /// </summary>
        int m_NSXD { get { return m_NSED + m_NSND; } }
        bool isloading = false;
        /// <summary>
        /// Upper grain size of each class as shown in the grid; Apply overwrites it from the grid
        /// and uses it as the cut points when cumulative curves are split into class fractions.
        /// </summary>
        float[] m_ClassMax;
        /// <summary>
        /// Caller's callback; btnOK_Click invokes it with null event args after the bed settings
        /// are saved.
        /// </summary>
        EventHandler OnRefreshData = null;

        //for multiple polygons and polylines sides of the model
        protected List<OverlayLayer> m_polygons = new List<OverlayLayer>();


        /// <summary>
        /// Turns the layer order of every cell upside down by replacing each per-cell array with a
        /// reversed copy, for masses of all NSXD classes and for thickness, wet density, porosity
        /// and void ratio.
        /// </summary>
        private void ReverseSedICArray()
        {
            SedimentModule sedModule = this.m_model.SedimentModule;
            for (int l = 0; l < this.m_model.Grid.LC; l++)
            {
                for (int nx = 0; nx < this.m_model.NSXD; nx++)
                {
                    // Reverse yields a new array, so [a, b, c] becomes [c, b, a] and the slot is
                    // reassigned rather than edited in place.
                    sedModule.MassIC[nx][l] = sedModule.MassIC[nx][l].AsEnumerable().Reverse().ToArray();
                }
                sedModule.ThicknessIC[l] = sedModule.ThicknessIC[l].AsEnumerable().Reverse().ToArray();
                sedModule.WetDensityIC[l] = sedModule.WetDensityIC[l].AsEnumerable().Reverse().ToArray();
                sedModule.PorosityIC[l] = sedModule.PorosityIC[l].AsEnumerable().Reverse().ToArray();
                sedModule.VoidRatioIC[l] = sedModule.VoidRatioIC[l].AsEnumerable().Reverse().ToArray();
            }
        }
        #endregion

        #region ProjectView_Event_Handlers

        /// <summary>
        /// Parameterless constructor: builds the designer controls, then applies the shared dialog
        /// icon; the model-aware constructor chains to it.
        /// </summary>
        public frmIC_SedBed() {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);

        }

        /// <summary>
        /// Creates a fresh ToolTip each time it runs and attaches the hints for the file box, the
        /// class grid, the porosity switch and the thickness boxes.
        /// </summary>
        private void SetToolTips()
        {
            ToolTip t = new ToolTip();

            t.SetToolTip(txtDSM, "P2D based Digital Sediment Model (DSM) Coverage File");
            t.SetToolTip(gridSizes, "Maximum grain size for each size class");
            t.SetToolTip(chkOverridePor, "if selected use the specified constant porosity, otherwise use porosity of file.");
            t.SetToolTip(txtMinSurfThickness, "Applies to all cores.  Only used for layer generation, NOT EFDC+ input.");
            t.SetToolTip(txtMinThickness, "For cores with only surface samples. Only used for layer generation, NOT EFDC+ input.");
            t.SetToolTip(txtMaxThickness, "Max thickness here only used for layer generation, NOT EFDC+ input.");

        }
        /// <summary>
        /// Loads the model into the controls first, then keeps the refresh callback for
        /// btnOK_Click.
        /// </summary>
        public frmIC_SedBed(EVRALIX.EFDC.Model model, int KB, int NSED, int NSND, float[] ClassMax, EventHandler OnRefreshEventHandler)
            : this() {

            SetControls(model, KB, NSED, NSND, ClassMax);
            OnRefreshData = OnRefreshEventHandler;
        }


        /// <summary>
        /// In DSM mode the shared thickness box is reused as a minimum water depth and shows the
        /// bed's MinDepthApply; in core mode it shows 10% of HBedMax. The layer count box is hidden
        /// in DSM mode because the DSM file supplies its own layers per polygon.
        /// </summary>
        private void optSedInit0_CheckedChanged(object sender, EventArgs e) {
            // Apply is enabled only when this option is on and the path in the file box exists on
            // disk.
            btnApply_DSM.Enabled = optSedInit0.Checked && File.Exists(txtDSM.Text);
            // Both radio buttons raise CheckedChanged on a switch, and both handlers write the
            // same label and value for the same checked state, so the box ends up consistent
            // either way.
            if (optSedInit0.Checked) {
                label59.Text = "Minimum Water Depth to Apply (m):";
                txtMinThickness.Text = m_bed.MinDepthApply.ToString();
            }
            else {
                label59.Text = "Minimum Subsurface Layer Thickness (m):";
                txtMinThickness.Text = (0.1 * m_model.SedimentModule.ControlData.SedOrg.BedConsolidation.HBedMax).ToString();
            }
            // The layer count box and its label are visible only when the DSM option is off.
            txtNumberOfInitialLayer.Visible = !optSedInit0.Checked;
            label57.Visible = !optSedInit0.Checked;
        }

        /// <summary>
        /// Mirror of the DSM handler for the core option: when checked, the box means minimum
        /// subsurface layer thickness, filled with 10% of HBedMax; otherwise it shows the minimum
        /// water depth.
        /// </summary>
        private void optSedInit1_CheckedChanged(object sender, EventArgs e) {
            btnApply_DSM.Enabled = optSedInit1.Checked && File.Exists(txtDSM.Text);
            if (optSedInit1.Checked) {
                label59.Text = "Minimum Subsurface Layer Thickness (m):";
                txtMinThickness.Text = (0.1 * m_model.SedimentModule.ControlData.SedOrg.BedConsolidation.HBedMax).ToString();
            }
            else {
                label59.Text = "Minimum Water Depth to Apply (m):";
                txtMinThickness.Text = m_bed.MinDepthApply.ToString();
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Entry point that binds the dialog to a model; a null model leaves every field unset and
        /// returns at once.
        /// </summary>
        public void SetControls(EVRALIX.EFDC.Model model, int KB, int NSED, int NSND, float[] ClassMax) {
            if (model == null) return;
            // The loading flag is raised here while the controls are filled.
            isloading = true;
            m_model = model;
            m_sed = m_model.SedimentModule;
            m_org = m_model.SedimentModule.SedOrg;
            m_bed = m_model.SedimentBed;
            m_KB = KB;
            m_NSED = NSED;
            m_NSND = NSND;
            // The class maxima are stored through DeepClone, and BindGridSizes then builds the
            // grid from this stored array.
            m_ClassMax = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(ClassMax);
            BindGridSizes();
            SetToolTips();
            // A stored minimum surface thickness of 0 counts as unset and falls back to 10% of
            // HBedMax; for example HBedMax 2.5 shows 0.25.
            txtMinSurfThickness.Text = m_bed.MinSurfThickness == 0 ? (0.1 * m_model.SedimentModule.ControlData.SedOrg.BedConsolidation.HBedMax).ToString() : m_bed.MinSurfThickness.ToString();
            // What the shared thickness box holds depends on the mode: a minimum water depth for
            // DSM, a minimum subsurface thickness for cores. A stored MinThickness of 0 is
            // replaced by the matching default in each branch.
            if (optSedInit0.Checked)
            {
                label59.Text = "Minimum Water Depth to Apply (m):";
                txtMinThickness.Text = m_bed.MinThickness == 0 ? m_bed.MinDepthApply.ToString() : m_bed.MinThickness.ToString();

            }
            else
            {
                label59.Text = "Minimum Subsurface Layer Thickness (m):";
                txtMinThickness.Text = m_bed.MinThickness == 0 ? (0.1 * m_model.SedimentModule.ControlData.SedOrg.BedConsolidation.HBedMax).ToString() : m_bed.MinThickness.ToString();

            }
            // Maximum thickness defaults to 90% of HBedMax; the box and its label are hidden in
            // the designer.
            txtMaxThickness.Text = (0.9 * m_model.SedimentModule.ControlData.SedOrg.BedConsolidation.HBedMax).ToString();
            // The file box starts with the sediment module's stored core path.
            txtDSM.Text = m_sed.CorePath;
            // Apply stays disabled until a file is browsed or an option is toggled.
            btnApply_DSM.Enabled = false;
            // The constant porosity box stays disabled until the override checkbox is ticked.
            txtConstantPorosity.Enabled = false;
            txtNumberOfInitialLayer.Text = m_bed.NumberOfInitialLayer.ToString();
        }

        /// <summary>
        /// Bind grid size table
        /// </summary>
        void BindGridSizes() {
            // With no class maxima there is nothing to show, and the grid is left unbound.
            if (m_ClassMax == null) return;

            // CheckClassMax receives the array by ref together with the module's classes and the
            // class count, so it may replace m_ClassMax; the table below is built from whatever
            // array it leaves behind.
            SedimentModule.CheckClassMax(ref m_ClassMax, m_sed.Classes, m_NSED + m_NSND);
            DataTable myTable = new DataTable("gridSizes");
            myTable.Columns.Add("No");
            myTable.Columns.Add("Max (μm)");
            UInt16 i;
            DataRow newRow = null;
            // One row per class, with a 1-based class number in the first column and the class
            // maximum in the second.
            for (i = 0; i < m_ClassMax.Length; i++) {
                newRow = myTable.NewRow();
                newRow[0] = i + 1;
                newRow[1] = m_ClassMax[i];
                myTable.Rows.Add(newRow);

            }
            gridSizes.DataSource = myTable;
            // Only the size column can be edited; the number column is read-only, and
            // gridSizes_CellStateChanged also blocks selecting it.
            gridSizes.Columns[0].ReadOnly = true;
            gridSizes.Columns[0].Width = 30;
            gridSizes.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridSizes.Columns[1].Width = 60;
            gridSizes.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Sorting is turned off so row i always stays class i, because Apply and GetGridSizes
            // read the sizes by row index.
            gridSizes.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
        }



        /// <summary>
        /// Validate form for initial condition
        /// </summary>
        bool ValidateInitCondition() {
            // No tab control is passed, and tab number 6 is only handed on to the validator.
            TabControl tab = null;
            int tabNum = 6;
            // Each check passes float.MinValue and float.MaxValue as bounds, so only the numeric
            // parse is tested; the checks run in this order and the first failure stops
            // validation.
            if (!EVRALIX.Common.DataValid.NumericTextValid(errSed, txtNumberOfInitialLayer, "Number of Initial Layers is invalid.", tab, tabNum, float.MinValue, float.MaxValue)) return false;
            if (!EVRALIX.Common.DataValid.NumericTextValid(errSed, txtConstantPorosity, "Constant Porosity is invalid.", tab, tabNum, float.MinValue, float.MaxValue)) return false;
            if (!EVRALIX.Common.DataValid.NumericTextValid(errSed, txtMinSurfThickness, "Minimum Surface Layer Thickness is invalid.", tab, tabNum, float.MinValue, float.MaxValue)) return false;
            if (!EVRALIX.Common.DataValid.NumericTextValid(errSed, txtMinThickness, "Minimum Subsurface Layer Thickness is invalid.", tab, tabNum, float.MinValue, float.MaxValue)) return false;
            return true;
        }

        /// <summary>
        /// Saves the dialog's settings into the model: class sizes into the sediment module, then
        /// the layer count and the two thickness limits into the bed, and then notifies the caller.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            if (!ValidateInitCondition()) return;
            // GetGridSizes writes into the sediment module's ClassMax, not into this form's
            // m_ClassMax copy.
            GetGridSizes();

            m_model.Parameters.ActivateQuantities();

            

            if (m_bed != null)
            {
                // Each parse falls back to the bed's current value, so text that does not parse
                // leaves the setting unchanged.
                m_bed.NumberOfInitialLayer = Parse.ParseInt(txtNumberOfInitialLayer.Text, m_bed.NumberOfInitialLayer);
                m_bed.MinSurfThickness = Parse.ParseDblSafe(txtMinSurfThickness.Text, m_bed.MinSurfThickness);
                m_bed.MinThickness = Parse.ParseDblSafe(txtMinThickness.Text, m_bed.MinThickness);
            }

            if (this.OnRefreshData != null) this.OnRefreshData(sender, null);
            // Setting OK closes the modal dialog with a positive result.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Open file dialog for DSM and sediment core files
        /// </summary>
        private void cmdBrowse_Click(object sender, EventArgs e) {
            // The dialog title and filter follow the selected mode: .dat or .dsm for DSM files,
            // .dat for core files, with an All Files entry in both.
            try {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Title = optSedInit0.Checked ? "DSM Files" : "Sediment Cores with Grainsize Files";
                if (optSedInit0.Checked) {
                    dialog.Filter = "DSM Files (*.dat,*.dsm)|*.dat;*.dsm|All Files (*.*)|*.*";
                }
                else {
                    dialog.Filter = "Sed Cores Files (*.dat)|*.dat|All Files (*.*)|*.*";
                }
                dialog.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    // The chosen path is written into the sediment module's CorePath at once,
                    // before OK, and the working folder moves to the file's directory.
                    txtDSM.Text = dialog.FileName;
                    m_sed.CorePath = txtDSM.Text;
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dialog.FileName));
                }
                // Runs whether or not the dialog was confirmed, so Apply reflects the file box's
                // current path and the selected mode.
                btnApply_DSM.Enabled = File.Exists(txtDSM.Text) && (optSedInit0.Checked || optSedInit1.Checked);
            }
            catch (Exception ex) {
                // Any exception is reported in an error box, and the form stays open.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }


        /// <summary>
        /// Produces a text report of one percentile grain size (the user enters the percent finer)
        /// for every core sample, listed by core X and Y.
        /// </summary>
        private void cmdLabel_Click(object sender, EventArgs e)
        {
            string buf = "";
            double d50;
            float percent = 0;


            // The file and the mode are checked first, so nothing is read from disk without both.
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

            InputBoxResult result = EVRALIX.Common.SystemHelpers.InputBox.Show("Enter the Percent Finer (e.g. 50 for d50's, 85 for d85):", "Sedimemt Bed");
            if (result.ReturnCode == DialogResult.OK)
            {
                // Text that does not parse leaves percent at 0; values below 0 or above 100 end
                // the method with no message.
                float.TryParse(result.Text, out percent);
                if (percent < 0 || percent > 100)
                    return;

                ScatterLayer cores = null;
                List<Polyline3D> Polylines = null;
                List<List<BedSample>> Layers = null;
                if (optSedInit0.Checked)
                {

                    BedSediment.ReadDSM(txtDSM.Text, out Polylines, out Layers);
                }
                else
                {
                    float porosity = 0;
                    float.TryParse(txtConstantPorosity.Text, out porosity);
                    // The override porosity is passed only when the checkbox is ticked; otherwise
                    // 0 goes to the reader.
                    float pro = chkOverridePor.Checked ? porosity : 0;

                    // The reader gets a coordinate system built from the model's UTM zone and
                    // whether the horizontal option is UTM.
                    cores = BedSediment.ReadSedimentBedCores(Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM), txtDSM.Text, pro);
                    if (cores != null) cores.Type = EVRALIX.Common.ViewLayers.LayerType.BED_CORE;
                    
                }

                // Header line with X and Y padded to 19 and 20 characters and a percentile label;
                // an entry of 50 gives "d50".
                buf = string.Format("*{0,19:F3} {1,20:F3}        d{2}\n", "X", "Y", percent);

                // No cores means no report.
                if (cores == null) return;
                for (int i = 0; i < cores.Count; i++)
                {
                    BedCore core = (BedCore)cores.Objects[i];
                    for (int j = 0; j < core.Count; j++)
                    {
                        d50 = core.Layers[j].GrainSize(percent);
                        // Samples are tagged "Lay =n" (1-based) only when a core has more than one
                        // sample; single-sample cores get an empty tag.
                        string tag = core.Count > 1 ? string.Format("Lay ={0}", j + 1) : "";
                        // One line per sample: X and Y 12 wide, the percentile diameter 15 wide,
                        // all to 3 decimals, then the tag.
                        buf += string.Format("{0,12:F3} {1,12:F3} {2,15:F3} {3,10}\n", core.X, core.Y, d50, tag);
                    }

                }

                frmTextReport report = new frmTextReport(buf);
                report.Text = "Sediment Labels";
                report.Width = 300;

                Utilities.SetControlCenter(this, report);
                report.ShowDialog(this);

            }
        }


        /// <summary>
        /// Edits the two shared interpolation settings (inverse distance power and number of
        /// sectors) through the generic options dialog, using the static GenOpts arrays as both
        /// input and output.
        /// </summary>
        private void cmdInterpOpt_Click(object sender, EventArgs e)
        {

            GenOpts.Caption = "XYZ Interpolation Options";
            GenOpts.nOpts = 2;

            // The prompt, default and tooltip arrays are recreated with nOpts entries, so earlier
            // contents are dropped.
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Inverse Distance Power:";
            GenOpts.Def[0] = Interpolation2D.PowerInvDist.ToString();

            GenOpts.Prompt[1] = "Number of Sectors:";
            GenOpts.Def[1] = Interpolation2D.nQuads.ToString();

            frmOptionView frmOpt = new frmOptionView();
            Utilities.SetControlCenter(this, frmOpt);

            frmOpt.ShowDialog(this);

            if (frmOpt.DialogResult == DialogResult.OK)
            {
                // TryParse writes into the static fields directly, and when it fails it writes 0,
                // so a non-numeric entry sets the power or the sector count to 0.
                double.TryParse(GenOpts.Def[0], out Interpolation2D.PowerInvDist);
                int.TryParse(GenOpts.Def[1], out Interpolation2D.nQuads);
            }

        }

        /// <summary>
        /// Determine whether the grid cell is located inside polygon
        /// </summary>
        bool[] GetGridCells(EVRALIX.EFDC.Model model, List<Polyline3D> polygons = null)
        {
            // Returns one flag per grid cell, true when the cell centre lies inside any polygon of
            // the list, or true for every cell when the list is null.
            LimitedLogger.Log("Searching for points inside polygons ...");

            int count = model.Grid.LC;
            bool[] isInside = new bool[count];
            // New bool arrays already start false, so this clear only restates that default.
            Array.Clear(isInside, 0, count);

            // this creates defaul bool array with all the initialized values to true
            if (polygons == null)
            {
                for (int i = 0; i < count; i++)
                    isInside[i] = true;
            }
            else
            {
                // Null polygons are skipped. A cell already marked inside is not tested again, so
                // the cost falls as cells are found.
                foreach (Polyline3D plt in polygons)
                {

                    if (plt == null) continue;

                    Polyline3D poly = (Polyline3D)plt;
                    for (int i = 0; i < count; i++)
                    {
                        if (!isInside[i])
                        {
                            // Only the cell centre (Xc, Yc) is tested, with z set to 0, so a cell
                            // counts as inside when its centre is inside even if part of the cell
                            // is not.
                            Point3D pt = new Point3D(model.Grid.Cells[i].Xc, model.Grid.Cells[i].Yc, 0);
                            if (PointInPolygon.CrossingsTest(pt, poly.Points, false))
                                isInside[i] = true;
                        }
                    }
                }
            }
            return isInside;
        }

        /// <summary>
        /// Returns the list index of the first polygon whose area contains the cell centre, or -1
        /// when none does or the list is null; with overlapping polygons the earlier one in the
        /// list wins.
        /// </summary>
        int FindPoly(EVRALIX.EFDC.Model model, Cell cell, List<Polyline3D> Polylines)
        {
            int p = 0;

            if (Polylines == null) return -1;

            foreach (Polyline3D plt in Polylines)
            {
                Point3D pt = new Point3D(cell.Xc, cell.Yc, 0);
                if (PointInPolygon.CrossingsTest(pt, plt.Points, false))
                    return p;
                p++;
            }
            return -1;
        }


        /// <summary>
        /// Determine whether the grid cell is located inside polygon
        /// </summary>
        bool[] GetGridCells(EVRALIX.EFDC.Model model, List<OverlayLayer> polygons = null)
        {
            // Same cell test as the Polyline3D overload, but each overlay layer may hold many
            // objects and only its Polyline3D objects are tested; an empty, non-null list gives
            // all false.
            LimitedLogger.Log("Searching for points inside polygons ...");

            int count = model.Grid.LC;
            bool[] isInside = new bool[count];
            Array.Clear(isInside, 0, count);

            // this creates defaul bool array with all the initialized values to true
            if (polygons == null)
            {
                for (int i = 0; i < count; i++)
                    isInside[i] = true;
            }
            else {
                foreach (OverlayLayer plt in polygons) {
                    // Objects of other types in an overlay layer, such as points, are skipped.
                    foreach (object polyline in plt.Objects) {
                        if (polyline is Polyline3D) {
                            Polyline3D poly = polyline as Polyline3D;

                            for (int i = 0; i < count; i++) {
                                if (!isInside[i]) {
                                    Point3D pt = new Point3D(model.Grid.Cells[i].Xc, model.Grid.Cells[i].Yc, 0);
                                    if (PointInPolygon.CrossingsTest(pt, poly.Points, false))
                                        isInside[i] = true;
                                }
                            }
                        }
                    }
                }
            }
            return isInside;
        }


        /// <summary>
        /// Build the sediment bed from a DSM or a sediment core file
        /// </summary>
        private void cmdApply_DSM_Click(object sender, EventArgs e)
        {
            // Builds the bed from the selected file: it checks the inputs, reads and prepares the
            // data, resets the chosen cells, builds the layers, optionally flips them for flume
            // layers, and reports the result in the status bar.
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

            // size classes must increase
            for (int i = 0; i < m_NSXD; i++)
            {
                // Grid sizes are read into m_ClassMax by row; an empty cell is read as "0", and
                // text that does not parse also gives 0.
                float.TryParse(gridSizes.Rows[i].Cells[1].Value?.ToString() ?? "0", out m_ClassMax[i]);
                // Sizes must rise strictly: 62, 250, 2000 passes, while 62, 62 stops at the second
                // row with a message and an error mark on that cell, before any data is read.
                if (i != 0 && m_ClassMax[i] <= m_ClassMax[i - 1])
                {
                    DialogService.Show("Bad size specification!  Try again!");
                    gridSizes.Rows[i].Cells[1].ErrorText = "Bad size specification!  Try again!";
                    return;
                }
            }

            // The number of initial layers of the cores may not exceed the bed layer count m_KB
            // (checked before the bed is reset). At least 1 is needed, because index nlayers - 1
            // is written for every core.
            if (!optSedInit0.Checked && Parse.ParseInt(txtNumberOfInitialLayer.Text, 0) > m_KB) {
                // In core mode the layer count entry is checked against m_KB before any data
                // changes; text that does not parse counts as 0 here.
                DialogService.Show("Bed layers > Maximum layer!  Try Again.");
                txtNumberOfInitialLayer.Focus();
                return;
            }

            this.Cursor = Cursors.WaitCursor;

            List<Polyline3D> Polylines = null;
            List<List<BedSample>> Layers = null;
            EE_BedCoreViewLayer cores = null;
            if (optSedInit0.Checked)
            {
                // A DSM file yields parallel lists: polygon outlines and, at the same index, the
                // layer samples for that polygon.
                BedSediment.ReadDSM(txtDSM.Text, out Polylines, out Layers);
                // If either list is missing the cursor is restored and nothing in the model has
                // changed yet.
                if (Polylines == null || Layers == null)
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
            }
            else
            {
                float porosity = 0;
                float.TryParse(txtConstantPorosity.Text, out porosity);
                float pro = chkOverridePor.Checked ? porosity : 0;

                ProjNet.CoordinateSystems.CoordinateSystem coordSys = Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM);
                Cursor.Current = Cursors.WaitCursor;
                cores = BedSediment.ReadSedimentBedCores(coordSys, txtDSM.Text, pro);
                if (cores != null)
                {
                    cores.Type = EVRALIX.Common.ViewLayers.LayerType.BED_CORE;
                    // A summary text of the cores is prepared here and shown once any projection
                    // choice is made.
                    string info = BedSediment.BedCoresInfo(cores);

                    // When no default projection is set and the cores carry no spatial reference,
                    // the user may pick one; on OK it is assigned to the cores before
                    // interpolation.
                    if (!Projection.ProjectionDefault && !cores.IsSpatialRef)
                    {
                        frmProjection frmProj = new frmProjection(coordSys, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option);
                        Utilities.SetControlCenter(this, frmProj);
                        if (frmProj.ShowDialog() == DialogResult.OK)
                            cores.SetCoordSys(frmProj.CoordSys, false);
                    }

                    frmTextReport report = new frmTextReport(info);
                    Utilities.SetControlCenter(this, report);
                    report.ShowDialog(this);
                }
                // A failed core read restores the cursor and leaves the bed untouched.
                if (cores == null)
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
            }

            this.Cursor = Cursors.WaitCursor;
            // The form is disabled while the bed is built and enabled again at the end.
            this.Enabled = false;

            float[][,] Fractions = null;
            if (optSedInit0.Checked)
            {
                // DSM fractions are returned per polygon, while core fractions are stored on each
                // BedCore; the later build step reads them from those places.
                SortByGrainsizesDSM(Layers);
                Fractions = ComputeMassFractionsDSM(Layers);
            }
            else
            {
                SortByGrainsizes(cores);
                ComputeMassFractions(cores);
            }

            int cellCnt = 0;
            if (rdbMesh.Checked)
            {
                // The cast picks the OverlayLayer overload, since a bare null would fit both
                // overloads; null selects every cell.
                m_cells = GetGridCells(m_model, (List<OverlayLayer>)null);
                cellCnt = m_model.Grid.LC;
            }
            else
            {
                tsslDescription.Text = string.Format("Searching for points inside polygons ...");
                m_cells = GetGridCells(m_model, m_polygons);
                // Counts the true flags so the status bar can report how many cells lie inside the
                // polygons.
                cellCnt = m_cells.Where(s => s).ToArray().Length;
                tsslDescription.Text = string.Format("Found # {0} Cells inside polygons.", cellCnt);
            }

            // reset the bed of the cells to be built
            for (int i = 0; i < m_model.Grid.LC; i++)
            {
                // Every selected cell is cleared over all m_KB layers: zero thickness, fractions
                // and masses, wet density 1990, porosity 0.4, and void ratio 0.6667, which equals
                // 0.4 / (1 - 0.4).
                if (m_cells == null || m_cells[i])
                {
                    for (int k = 0; k < m_KB; k++)
                    {
                        for (int fraction = 0; fraction < m_model.NSXD; fraction++)
                        {
                            m_sed.FractionIC[fraction][i][k] = 0;
                            m_sed.MassIC[fraction][i][k] = 0;
                        }
                        m_sed.ThicknessIC[i][k] = 0;
                        m_sed.WetDensityIC[i][k] = 1990f;
                        m_sed.PorosityIC[i][k] = 0.4f;
                        m_sed.VoidRatioIC[i][k] = 0.6667f;
                    }
                }
            }

            // Only one builder runs; the DSM builder also overwrites cellCnt with the number of
            // cells it actually filled.
            if (optSedInit0.Checked)
                BuildDSM(Fractions, Polylines, Layers, m_cells, out cellCnt);
            else
                BuildBedCore(cores);

            // flume layers: flip the bed and keep the two lowest layers empty
            if (m_bed.NSEDFLUME > 0 && m_KB > 2)
            {
                // Trace with m_KB 5: after the reversal the values from slots 4 and 3 sit in slots
                // 0 and 1 and are then reset to the defaults, while slots 0 to 2 move to slots 4
                // to 2.
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                    if (m_cells == null || m_cells[i])
                    {
                        m_sed.ThicknessIC[i] = m_sed.ThicknessIC[i].AsEnumerable().Reverse().ToArray();
                        m_sed.WetDensityIC[i] = m_sed.WetDensityIC[i].AsEnumerable().Reverse().ToArray();
                        m_sed.PorosityIC[i] = m_sed.PorosityIC[i].AsEnumerable().Reverse().ToArray();
                        m_sed.VoidRatioIC[i] = m_sed.VoidRatioIC[i].AsEnumerable().Reverse().ToArray();
                        for (int fraction = 0; fraction < m_model.NSXD; fraction++)
                        {
                            m_sed.MassIC[fraction][i] = m_sed.MassIC[fraction][i].AsEnumerable().Reverse().ToArray();
                            // Unlike the reset loop, this block reverses FractionIC as well as
                            // MassIC, so fractions stay matched with their masses.
                            m_sed.FractionIC[fraction][i] = m_sed.FractionIC[fraction][i].AsEnumerable().Reverse().ToArray();
                        }

                        for (int k = 0; k < 2; k++)
                        {
                            for (int fraction = 0; fraction < m_model.NSXD; fraction++)
                            {
                                m_sed.FractionIC[fraction][i][k] = 0;
                                m_sed.MassIC[fraction][i][k] = 0;
                            }
                            m_sed.ThicknessIC[i][k] = 0;
                            m_sed.WetDensityIC[i][k] = 1990f;
                            m_sed.PorosityIC[i][k] = 0.4f;
                            m_sed.VoidRatioIC[i][k] = 0.6667f;
                        }
                    }
                }
            }

            // Runs only after all IC arrays are final, so the bed sees the built layers.
            m_bed.SetTopLayer(null);

            tsslDescription.Text = string.Format("Finished Computing the EFDC+ Sediment Bed for {0} Cells", cellCnt);
            // Lets the status text paint before the form is enabled again.
            Application.DoEvents();
            this.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Create uniform sediment bed
        /// </summary>
        private void cmdCreateUniform_Click(object sender, EventArgs e) {

            // Three separate checks commit pending changes to the layer count, the cohesive count
            // and the non-cohesive count; each one asks first, and declining ends the method with
            // later checks skipped.
            if (m_model.KB != m_KB) {
                if (DialogService.Show("You have made a change in the number of Sediment Bed Layers. Attempting to reassign sediment bed bayers and settings!  Continue?", EVRALIX.EFDC.EE_Config.ApplicationName(),
                  MessageBoxButtons.YesNo) == DialogResult.No) {
                    return;
                }
                // The new count goes into the model first, so the resize calls below see it;
                // SedZLJ models also pass their bedload size cutoff, while others pass -1.
                m_model.KB = m_KB;
                if (m_sed.IsSedZLJ) {
                    m_sed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
                }
                else {
                    m_sed.ResizeArrays(m_model.Grid.LC, m_KB, m_NSED, m_NSND, -1);
                }
                // Bed, SedZLJ and chemical-fate arrays are resized after the sediment arrays so
                // they follow the same counts.
                if (m_bed != null) m_bed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                if (m_model.SedimentModule.SedZLJ != null) m_model.SedimentModule.SedZLJ.ResizeArray();
                if (m_model.ChemFate.Enabled && m_model.ChemFate != null)
                    m_model.ChemFate.ResizeArrays();
            }

            if (m_model.NSED != m_NSED) {
                if (DialogService.Show("You have made a change in the number of cohesives.  Attempting to reassign sediment boundary conditions and settings!  Continue?", EVRALIX.EFDC.EE_Config.ApplicationName(),
                   MessageBoxButtons.YesNo) == DialogResult.No) {
                    return;
                }
                m_model.NSED = m_NSED;
                if (m_sed.IsSedZLJ) {
                    m_sed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
                }
                else {
                    m_sed.ResizeArrays(m_model.Grid.LC, m_KB, m_NSED, m_NSND, -1);
                }
                if (m_bed != null) m_bed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                if (m_model.SedimentModule.SedZLJ != null) m_model.SedimentModule.SedZLJ.ResizeArray();
                if (m_model.ChemFate.Enabled && m_model.ChemFate != null)
                    m_model.ChemFate.ResizeArrays();
            }

            if (m_model.NSND != m_NSND) {
                // This prompt uses OK/Cancel, so Cancel is the refusal here, not No.
                if (DialogService.Show("You have made a change in the number of non-cohesives.  Attempting to reassign sediment boundary conditions and settings!  Continue?", EVRALIX.EFDC.EE_Config.ApplicationName(),
                   MessageBoxButtons.OKCancel) == DialogResult.Cancel) {
                    return;
                }
                m_model.NSND = m_NSND;
                if (m_sed.IsSedZLJ) {
                    m_sed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
                }
                else {
                    m_sed.ResizeArrays(m_model.Grid.LC, m_KB, m_NSED, m_NSND, -1);
                }
                if (m_bed != null) m_bed.ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
                if (m_model.SedimentModule.SedZLJ != null) m_model.SedimentModule.SedZLJ.ResizeArray();
                if (m_model.ChemFate.Enabled && m_model.ChemFate != null)
                    m_model.ChemFate.ResizeArrays();
            }

            frmSedBedUniform frmUniform = new frmSedBedUniform(this, m_model);
            Utilities.SetControlCenter(this, frmUniform);
            // Only a confirmed uniform-bed dialog changes the bed; the dialog writes its own layer
            // data into the model's sediment bed.
            if (frmUniform.ShowDialog(this) == DialogResult.OK) {

                // The layer count now comes from the uniform dialog's MaxUniformLayers, and the
                // class counts are taken back from the model.
                m_KB = m_model.SedimentBed.MaxUniformLayers;
                m_NSED = m_model.NSED;
                m_NSND = m_model.NSND;
                if (m_NSED > 0) m_model.SedimentModule.SedOrg.Cohesives.ControlData.IsActive = true;
                if (m_NSND > 0) m_model.SedimentModule.SedOrg.NonCohesives.ControlData.IsActive = true;

                EVRALIX.Data.InputDataModels.Sediment.SedOrg sedorg = m_model.SedimentModule.ControlData.SedOrg;
                // Uniform beds set fixed bed-input flags: input units 1, IBMech 1, SedVrdt -1.
                m_model.SedimentModule.ControlData.BedInputUnits = 1;
                sedorg.BedConsolidation.IBMech = 1;
                sedorg.BedConsolidation.SedVrdt = -1;
               

                // Finds the thickest of the first m_KB uniform layers, starting from -1 so any
                // real thickness replaces it.
                float thick = -1;
               
                for (int i = 0; i < m_KB; i++) {
                    thick = Math.Max(thick, m_bed.LayerData[i].Thickness);
                }
                // HBedMax is raised when it is unset or thinner than the thickest layer. Example:
                // thick 2 gives HBedMax 3.08, the maximum box 2.772 and both minimum boxes 0.308.
                if (sedorg.BedConsolidation.HBedMax == 0 || thick > sedorg.BedConsolidation.HBedMax) {
                    sedorg.BedConsolidation.HBedMax = thick * 1.54f;
                    txtMaxThickness.Text = (0.9 * sedorg.BedConsolidation.HBedMax).ToString();
                    txtMinSurfThickness.Text = (0.1 * sedorg.BedConsolidation.HBedMax).ToString();
                    txtMinThickness.Text = (0.1 * sedorg.BedConsolidation.HBedMax).ToString();
                }
                // Bed porosity is taken from layer m_KB - 1 of the uniform layer data.
                m_model.SedimentModule.ControlData.BedPorosity = m_bed.LayerData[m_KB - 1].Porosity;


                int cellCnt = 0;
                if (rdbMesh.Checked)
                {
                    m_cells = GetGridCells(m_model, (List<OverlayLayer>)null);
                    cellCnt = m_model.Grid.LC;
                }
                else
                {
                    tsslDescription.Text = string.Format("Searching for points inside polygons ...");
                    m_cells = GetGridCells(m_model, m_polygons);
                    cellCnt = m_cells.Where(s => s).ToArray().Length;
                    tsslDescription.Text = string.Format("Found # {0} Cells inside polygons.", cellCnt);
                }

                // Writes m_KB uniform layers into the flagged cells, after the same cell selection
                // that Apply uses.
                m_bed.CreateSedimentBeds(m_KB,  m_cells);
            }
        }

        /// <summary>
        /// Create EFDC+ sediment bed layers from grain sizes
        /// </summary>
        void BuildBedCore(ScatterLayer cores)
        {
            // Resamples each core onto nlayers layers with a fixed surface layer and evenly split
            // sublayers, interpolating fractions, porosity, specific gravity and bulk density by
            // relative depth. It then spreads the result over the selected cells and compacts
            // them.
            float minThick = 0;
            float.TryParse(txtMinThickness.Text, out minThick);
            float minSurfThick = 0;
            float.TryParse(txtMinSurfThickness.Text, out minSurfThick);
            int counter = 0;

            tsslDescription.Text = "Setting Up Arrays";
            Application.DoEvents();

            // input N layers must be less than or equal to maximum layers (checked by cmdApply_DSM_Click)
            int nlayers = 0;
            // Text that does not parse leaves nlayers at 0.
            Int32.TryParse(txtNumberOfInitialLayer.Text, out nlayers);

            tsslDescription.Text = "Setting Up Arrays";
            Application.DoEvents();

            // Sampling depths
            int Npoints = 0;
            // Finds the largest sample count of any core, which sizes the shared depth and value
            // buffers.
            for (int k = 0; k < cores.Count; k++)
            {
                BedCore core = (BedCore)cores.Objects[k];
                if (Npoints < core.Count)
                {
                    Npoints = core.Count;
                }
            }

            double[] layTop = new double[Npoints];
            double[] layVal = new double[Npoints];

            double[] xcor = new double[cores.Count];
            double[] ycor = new double[cores.Count];

            float MaxLay = 0;
            // Single-sample cores are capped at nlayers times the minimum thickness: with 4 layers
            // and 0.5 m, a 3 m sample is cut to 2 m. This edits the core objects themselves.
            MaxLay = nlayers * minThick;

            double xmin, ymin, xmax, ymax, xdif, ydif, xAvg;

            xmin = ymin = double.MaxValue;
            xmax = ymax = double.MinValue;

            for (int i = 0; i < cores.Count; i++)
            {
                BedCore core = (BedCore)cores.Objects[i];
                // Core coordinates are collected in core order and later passed with the resampled
                // cores to the domain interpolation.
                xcor[i] = core.X;
                ycor[i] = core.Y;
                xmin = Math.Min(xmin, xcor[i]);
                ymin = Math.Min(ymin, ycor[i]);
                xmax = Math.Max(xmax, xcor[i]);
                ymax = Math.Max(ymax, ycor[i]);

                if (core.Count == 1)
                {
                    if (core.Layers[0].Thickness > MaxLay)
                        core.Layers[0].Thickness = MaxLay;
                }
            }

            xdif = (xmax - xmin) / 2;
            ydif = (ymax - ymin) / 2;
            xAvg = xdif < ydif ? ydif : xdif;

            //matrix to hold new sed sizes
            ScatterLayer BCoresInt = new ScatterLayer(null, 1);

            // Loop over all cores
            for (int ct = 0; ct < cores.Count; ct++)
            {
                BedCore bCore = new BedCore((ct + 1));
                bCore.Fractions = new float[m_NSXD, nlayers];
                for (int j = 0; j < nlayers; j++)
                {
                    BedSample bSample = new BedSample(j + 1);
                    bCore.Layers.Add(bSample);
                }
                BCoresInt.Objects.Add(bCore);
            }

            for (int ct = 0; ct < BCoresInt.Count; ct++) {
                // The status text is refreshed on every other core to limit repaint cost.
                if (ct % 2 == 0) {
                    tsslDescription.Text = string.Format("Interpolating Raw Layers for DSM Pt: {0}", ct + 1);
                    Application.DoEvents();
                }
                BedCore core = (BedCore)cores.Objects[ct];
                BedCore BCoreInt = (BedCore)BCoresInt.Objects[ct];

                float totalthick = core.TotalThickness;

                if (totalthick > 0)
                {
                    float curdep = 0;
                    // relative mid point
                    for (int i = 0; i < core.Count; i++)
                    {
                        if (i == 0)
                        {
                            //x = depth/2
                            layTop[i] = core.Layers[i].Thickness / 2f / totalthick;
                            curdep = core.Layers[i].Thickness;
                        }
                        else
                        {
                            layTop[i] = (curdep + (core.Layers[i].Thickness / 2)) / totalthick;
                            curdep = curdep + core.Layers[i].Thickness;
                        }
                    }

                    // Layers split from a single-sample core may not be thinner than the user
                    // minimum; multi-sample cores only need 0.001.
                    float MinThickness = core.Count == 1 ? minThick : 0.001f;
                    curdep = core.Layers[0].Thickness;//subsurf

                    // Surface layer thickness is the first sample's thickness, raised to the
                    // minimum surface thickness: 0.2 with a minimum of 0.25 gives 0.25.
                    curdep = Math.Max(curdep, minSurfThick); //surface

                    // Output order is bottom-first, so the surface layer goes in the highest
                    // index, nlayers - 1.
                    BCoreInt.Layers[nlayers - 1].Thickness = curdep;

                    float[] Thicknesses = new float[nlayers];
                    // Relative depth of the surface layer's midpoint, used as its interpolation
                    // point.
                    Thicknesses[nlayers - 1] = 0.5f * curdep / totalthick;

                    // The rest of the core is split evenly over nlayers - 1 layers. Example: total
                    // 1.0, surface 0.25, 4 layers gives 0.25 each, with midpoints 0.375, 0.625 and
                    // 0.875 assigned to indices 2, 1 and 0. With nlayers 1 the loop below does not
                    // run.
                    float layer = (totalthick - curdep) / (nlayers - 1);
                    layer = Math.Max(layer, MinThickness);
                    curdep = curdep + layer / 2;

                    for (int i = nlayers - 2; i > -1; i--)
                    {
                        BCoreInt.Layers[i].Thickness = layer;
                        Thicknesses[i] = curdep / totalthick;
                        curdep = curdep + layer;
                    }

                    for (int fraction = 0; fraction < m_NSXD; fraction++)
                    {

                        for (int nbay = 0; nbay < core.Count; nbay++)
                        {
                            layVal[nbay] = core.Fractions[fraction, nbay];
                        }
                        for (int m = 0; m < nlayers; m++)
                        {
                            // Each class fraction is interpolated at the new layer's relative
                            // depth from the sample midpoints, then clamped to the range 0 to 1.
                            BCoreInt.Fractions[fraction, m] = (float)Interpolation2D.Interpolate_Array_S(Thicknesses[m], layTop, layVal, core.Count, ref counter, true);
                            if (BCoreInt.Fractions[fraction, m] < 0)
                                BCoreInt.Fractions[fraction, m] = 0;
                            if (BCoreInt.Fractions[fraction, m] > 1)
                                BCoreInt.Fractions[fraction, m] = 1;
                        }
                    }

                    // load up  sample point depth/values 
                    for (int nbay = 0; nbay < core.Count; nbay++)
                    {
                        // Porosity, specific gravity and bulk density are interpolated the same
                        // way, without clamping.
                        layVal[nbay] = core.Layers[nbay].Porosity;
                    }
                    // interpolate to new points from the orig points
                    for (int m = 0; m < nlayers; m++)
                    {
                        BCoreInt.Layers[m].Porosity = (float)Interpolation2D.Interpolate_Array_S(Thicknesses[m], layTop, layVal, core.Count, ref counter, false);
                    }

                    // load up  sample point depth/values 
                    for (int nbay = 0; nbay < core.Count; nbay++)
                    {
                        layVal[nbay] = core.Layers[nbay].SpecGrav;
                    }
                    // interpolate to new points from the orig points
                    for (int m = 0; m < nlayers; m++)
                    {
                        BCoreInt.Layers[m].SpecGrav = (float)Interpolation2D.Interpolate_Array_S(Thicknesses[m], layTop, layVal, core.Count, ref counter, false);
                    }

                    // load up  sample point depth/values 
                    for (int nbay = 0; nbay < core.Count; nbay++)
                    {
                        layVal[nbay] = core.Layers[nbay].BulkDen;
                    }
                    // interpolate to new points from the orig points
                    for (int m = 0; m < nlayers; m++)
                    {
                        BCoreInt.Layers[m].BulkDen = (float)Interpolation2D.Interpolate_Array_S(Thicknesses[m], layTop, layVal, core.Count, ref counter, false);
                    }
                }
                else
                {
                    // A core with no thickness gets default properties (specific gravity 2.65,
                    // bulk density 1907.5, porosity 0.45) in indices nlayers - 1 down to 1; index
                    // 0 keeps the values it was created with.
                    for (int i = nlayers - 1; i > 0; i--)
                    {
                        BCoreInt.Layers[i].Thickness = 0f;
                        BCoreInt.Layers[i].SpecGrav = 2.65f;
                        BCoreInt.Layers[i].BulkDen = 1907.5f;
                        BCoreInt.Layers[i].Porosity = 0.45f;
                        for (int j = 0; j < BCoreInt.Layers[i].Data.Count; j++)
                        {
                            BCoreInt.Fractions[j, i] = 0f;
                        }
                    }
                }
            }

            // this does not ned depth adjust
            double Depth = 10000000;

            if (m_cells != null)
            {
                // Spreads the resampled cores over the flagged cells using the core coordinates,
                // writing into the sediment module, then compacts each cell with the user's
                // minimum thickness.
                global::Interpolations.InterpolateDomain(m_model, m_cells, m_sed, BCoresInt, nlayers, xcor, ycor, Depth, tsslDescription);
                CleanupLayers(minThick, m_cells);
            }
        }


       
        /// <summary>
        /// build sediment bed sed from layer (.dsm or .p2d) files
        /// </summary>
        void BuildDSM(float[][,] Fractions, List<Polyline3D> Polylines, List<List<BedSample>> Layers, bool[] isCells, out int cellCnt)
        {

            // Assigns each selected cell the layer stack of the first DSM polygon containing its
            // centre, top layer first, and records the highest layer holding mass as the cell's
            // top layer.
            float minThick = 0;
            float.TryParse(txtMinThickness.Text, out minThick);
            float minSurfThick = 0;
            float.TryParse(txtMinSurfThickness.Text, out minSurfThick);

            cellCnt = 0;

            tsslDescription.Text = "Setting Up Arrays";
            Application.DoEvents();

            // Starting guess for the top layer, two thirds of m_KB and at least 1; with m_KB 3 it
            // is 2. Each filled cell resets it to 0 before scanning.
            int vert = (int)(m_KB * 0.667);
            if (vert < 1) vert = 1;


            int DomainSize = m_model.Grid.LC;

            Application.DoEvents();

            float minuserthick = 0;
            float.TryParse(txtMinThickness.Text, out minuserthick);
            // In DSM mode the thickness box holds the minimum water depth; negative entries are
            // stored as 0.
            m_model.SedimentBed.MinDepthApply = minuserthick < 0 ? 0 : minuserthick;
            // With no depth limit, every IC array is reallocated at m_KB layers for the whole
            // domain. This sets all values, including the reset defaults and cells outside the
            // selection, to zero.
            if (minuserthick == 0)
            {

                //
                // set up for single subsurface layer
                //  
                m_sed.ThicknessIC = new float[DomainSize][];
                m_sed.PorosityIC = new float[DomainSize][];
                m_sed.WetDensityIC = new float[DomainSize][];
                m_sed.VoidRatioIC = new float[DomainSize][];
                m_sed.TopLayerIC = new int[DomainSize];
                m_sed.FractionIC = new float[m_model.NSXD][][];
                m_sed.MassIC = new float[m_model.NSXD][][];
                for (int n = 0; n < m_model.NSXD; n++)
                {
                    m_sed.FractionIC[n] = new float[DomainSize][];
                    m_sed.MassIC[n] = new float[DomainSize][];
                    for (int i = 0; i < DomainSize; i++)
                    {
                        m_sed.FractionIC[n][i] = new float[m_KB];
                        m_sed.MassIC[n][i] = new float[m_KB];
                    }
                }
                for (int i = 0; i < DomainSize; i++)
                {
                    m_sed.ThicknessIC[i] = new float[m_KB];
                    m_sed.PorosityIC[i] = new float[m_KB];
                    m_sed.WetDensityIC[i] = new float[m_KB];
                    m_sed.VoidRatioIC[i] = new float[m_KB];
                }
            }

            for (int i = 0; i < m_model.Grid.LC; i++)
            {
                if (isCells == null || isCells[i])
                {
                    // Cell(i + 1) is addressed 1-based, while the IC arrays use the 0-based i.
                    Cell cell = m_model.Grid.Cell(i + 1);
                    // Cells at or shallower than the minimum depth are skipped unless the limit is
                    // 0.
                    if (m_model.SedimentBed.MinDepthApply == 0 || cell.Depth > m_model.SedimentBed.MinDepthApply)
                    {
                        int polyID = FindPoly(m_model, cell, Polylines);
                        if (Polylines.Count > 0 && MathHelpers.IsBetween(polyID, 0, Polylines.Count - 1))
                        {
                            // Only cells that fall inside a polygon are counted and filled.
                            cellCnt++;
                            vert = 0;

                            List<BedSample> cLayers = Layers[polyID];
                            int nlay = 0;

                            // DSM layer 0 is written to the top index m_KB - 1 and later layers go
                            // downward; DSM layers beyond m_KB are ignored, and slots below a
                            // short stack keep their values.
                            for (int j = m_KB - 1; j >= 0; j--)
                            {
                            
                                if (nlay < cLayers.Count)
                                {
                                    m_sed.ThicknessIC[i][j] = cLayers[nlay].Thickness;
                                    m_sed.PorosityIC[i][j] = cLayers[nlay].Porosity;
                                    m_sed.WetDensityIC[i][j] = cLayers[nlay].BulkDen;
                                    // Void ratio from porosity: 0.4 gives 0.4 / 0.6 = 0.6667.
                                    m_sed.VoidRatioIC[i][j] = m_sed.PorosityIC[i][j] / (1 - m_sed.PorosityIC[i][j]);
                                    for (int fraction = 0; fraction < m_model.NSXD; fraction++)
                                    {
                                        //
                                        // reverse layer order so surface layer is first
                                        m_sed.FractionIC[fraction][i][j] = Fractions[polyID][fraction, nlay];
                                        // Mass is fraction × thickness × (bulk density − porosity
                                        // × 1000) × 1000; for example 0.5 × 0.1 × (1900 − 400) ×
                                        // 1000 gives 75000.
                                        m_sed.MassIC[fraction][i][j] = Fractions[polyID][fraction, nlay] * cLayers[nlay].Thickness *
                                            (cLayers[nlay].BulkDen - cLayers[nlay].Porosity * 1000) * 1000;
                                        // Tracks the highest layer index with positive mass, which
                                        // becomes the cell's top layer.
                                        if (m_sed.MassIC[fraction][i][j] > 0) vert = Math.Max(vert, j);
                                    }
                                }
                                nlay++;
                            }

                            m_sed.TopLayerIC[i] = vert; 
                        }
                    }
                }
            }
        }

        #region Sorting and Masses and Fractions

        /// <summary>
        /// Order from 0 to +inf - necessary to ensure correct alignment with sediment class range
        /// </summary>
        void SortByGrainsizes(ScatterLayer layer)
        {

            // Puts each core sample's cumulative curve in ascending passing order when its first
            // point passes more than its last, so class lookups walk the curve in one direction.
            tsslDescription.Text = "Arranging the grain size fractions";
            Application.DoEvents();

            if (layer.Objects == null) return;

            for (int i = 0; i < layer.Objects.Count; i++)
            {
                // Objects that are not cores are skipped; samples with null data are left as they
                // are.
                if (!(layer.Objects[i] is BedCore)) continue;

                BedCore core = (BedCore)layer.Objects[i];

                for (int iLay = 0; iLay < core.Count; iLay++)
                {
                    BedSample sample = core.Layers[iLay];
                    if (sample.Data != null && sample.Data[0].Passing > sample.Data[sample.Count - 1].Passing)
                    {
                        sample.Data = (from x in sample.Data
                                orderby x.Passing ascending
                                select x).ToList();
                    }
                }
            }
        }

        /// <summary>
        /// For DSM samples, a first diameter larger than the last triggers a reorder by passing in
        /// ascending order.
        /// </summary>
        void SortByGrainsizesDSM(List<List<BedSample>> Layers)
        {
            tsslDescription.Text = "Arranging the grain size fractions";
            Application.DoEvents();

            if (Layers == null) return;

            for (int i = 0; i < Layers.Count; i++)
            {
                foreach (BedSample cLayer in Layers[i])
                {
                    if (cLayer.Data != null && cLayer.Data[0].Diameter > cLayer.Data[cLayer.Count - 1].Diameter)
                    {
                        cLayer.Data = (from x in cLayer.Data
                                orderby x.Passing ascending
                                select x).ToList();
                    }
                }
            }
        }


        /// <summary>
        /// Compute mass fractions (used in sediment bed layer files)
        /// </summary>
        float[][,] ComputeMassFractionsDSM(List<List<BedSample>> Layers)
        {
            // Returns, for each polygon, a class-by-layer table of mass fractions derived from
            // each layer's cumulative grain-size curve.
            tsslDescription.Text = "Computing the mass fractions";
            Application.DoEvents();

            if (Layers == null) return null;

            float[] bins = new float[m_NSXD];
            float[][,] frac = new float[Layers.Count][,];

            for (int i = 0; i < Layers.Count; i++)
            {
                frac[i] = new float[m_NSXD, Layers[i].Count];

                int jj = 0;
                foreach (BedSample cLayer in Layers[i]) //cLayer - core sample
                {
                    // A final passing value above 1.05 means the curve is in percent, so every
                    // point is divided by 100 (100 becomes 1.0); this changes the samples in
                    // place.
                    if (cLayer.Data[cLayer.Data.Count - 1].Passing > 1.05)
                    {   // F0 format have > 1
                        for (int ii = 0; ii < cLayer.Count; ii++) // pair values
                            cLayer.Data[ii].Passing /= 100;
                    }

                    // bins holds the cumulative fraction finer than each class maximum, with the
                    // last class forced to 1, and each class fraction is the step between bins.
                    // With three classes and bins 0.3, 0.8 and 1.0 the fractions are 0.3, 0.5 and
                    // 0.2.
                    for (int k = 0; k < m_NSXD; k++)
                    {
                        if (k == m_NSXD - 1)
                        {
                            bins[k] = 1.0f;
                        }
                        else
                        {
                            bins[k] = cLayer.GrainSizeFraction(m_ClassMax[k]);
                        }
                        frac[i][k, jj] = k == 0 ? bins[k] : bins[k] - bins[k - 1];
                        // Fractions are rounded to 4 decimals.
                        frac[i][k, jj] = (float)Math.Round(frac[i][k, jj], 4);
                    }
                    jj++;
                }
            }
            return frac;
        }


        /// <summary>
        /// Treats each object of the layer as a list of cores. For the first sample in a core whose
        /// curve runs downward, it moves every sample's entries from the first non-negative passing
        /// onward to the front, marking the vacated slots -1.
        /// </summary>
        void ArrangeGsize(ScatterLayer cores)
        {

            if (cores.Objects == null) return;

            for (int i = 0; i < cores.Objects.Count; i++)
            {
                List<BedCore> Cores = (List<BedCore>)cores.Objects[i];

                for (int ii = 0; ii < Cores.Count; ii++)
                {
                    BedCore core = Cores[ii];

                    for (int j = 0; j < core.Count; j++)
                    {

                        BedSample cLayer = core.Layers[j];

                        if (cLayer.Count > 0 && cLayer.Data[0].Passing > cLayer.Data[cLayer.Count - 1].Passing)
                        {
                            int k = 0;
                            for (int jj = 0; jj < core.Count; jj++)
                            {
                                BedSample cl1 = core.Layers[jj];

                                k = 0;
                                while (cl1.Data[k].Passing < 0) k++;
                                if (k > 0)
                                {
                                    for (int kk = 0; kk < cl1.Count; kk++)
                                    {
                                        cl1.Data[kk].Passing = cl1.Data[k].Passing;
                                        cl1.Data[kk].Diameter = cl1.Data[k].Diameter;
                                        cl1.Data[k].Passing = -1;
                                        cl1.Data[k].Diameter = -1;
                                        k++;
                                        if (k > cl1.Count) break;
                                    }
                                }
                            }
                            break;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Compute mass fraction using core data
        /// </summary>
        /// <param name="cores"></param>
        void ComputeMassFractions(ScatterLayer cores)
        {
            // Runs SetMassFraction on every core, so each core carries its own class-by-sample
            // fraction table.
            tsslDescription.Text = "Computing the mass fractions";
            Application.DoEvents();

            if (cores.Objects == null) return;
            for (int i = 0; i < cores.Objects.Count; i++)
            {
                BedCore core = (BedCore)cores.Objects[i];
                SetMassFraction(core);
            }
        }
        /// <summary>
        /// Compute mass fraction for a core
        /// </summary>
        void SetMassFraction(BedCore core)
        {
            // Same percent scaling and cumulative split as the DSM version, but the result is
            // stored on the core as Fractions[class, sample].
            float[] bins = new float[m_NSXD];
            core.Fractions = new float[m_NSXD, core.Count];

            for (int jj = 0; jj < core.Count; jj++)
            {
                BedSample cLayer = core.Layers[jj];
                if (cLayer.Data[cLayer.Count - 1].Passing > 1.05)
                {   // F0 format have > 1
                    for (int ii = 0; ii < cLayer.Count; ii++) // pair values
                        cLayer.Data[ii].Passing /= 100;
                }
                for (int k = 0; k < m_NSXD; k++)
                {
                    if (k == m_NSXD - 1)
                    {
                        bins[k] = 1.0f;
                    }
                    else
                    {
                        bins[k] = cLayer.GrainSizeFraction(m_ClassMax[k]);
                    }
                    core.Fractions[k, jj] = k == 0 ? bins[k] : bins[k] - bins[k - 1];
                    core.Fractions[k, jj] = (float)Math.Round(core.Fractions[k, jj], 4);
                }
            }
        }

        #endregion

        /// <summary>
        /// Open file dialog for overlay, rgf, p2d and xyz files
        /// </summary>
        private void btnAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Several polygon files can be picked at once; each is read into its own overlay
                // layer and appended to the list that the Regions option tests cells against.
                OpenFileDialog dialog = new OpenFileDialog();

                dialog.Title = "Open Polygon File";
                dialog.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                dialog.FilterIndex = 1;
                dialog.Multiselect = true;

                dialog.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string s in dialog.FileNames)
                    {
                        OverlayLayer layer = new OverlayLayer();
                        layer.ReadFromFile(s, true);
                        // Layers are added one by one, so if a later file throws, the layers read
                        // before it stay in the list.
                        m_polygons.Add(layer);
                    }
                    // Binding to null and then to the list again makes the list box show the new
                    // items.
                    lstLine.DataSource = null;
                    lstLine.DataSource = m_polygons;
                    // The working folder follows the first selected file's directory.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dialog.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void btnRemoveFile_Click(object sender, EventArgs e)
        {
            // Selected rows are removed from the highest index down, so earlier removals do not
            // shift indices still to be removed: selecting 1 and 3 removes 3, then 1.
            for (int i = lstLine.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int x = lstLine.SelectedIndices[i];
                m_polygons.RemoveAt(x);
            }
            lstLine.DataSource = null;
            // An empty list stays unbound: the list's kept binding would select its old first row.
            lstLine.DataSource = m_polygons.Count > 0 ? m_polygons : null;
            lstLine.Refresh();
        }


        private void gridSizes_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            // Only selection changes are handled; selecting a cell in the class number column is
            // undone at once.
            if (e.Cell == null || e.StateChanged != DataGridViewElementStates.Selected) return;

            // the class number column is not selectable
            if (e.Cell.ColumnIndex == 0)
                e.Cell.Selected = false;
        }

        private void gridSizes_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void gridSizes_KeyDown(object sender, KeyEventArgs e)
        {
            // Key handling for the size grid goes to the shared DataGrid helper.
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, gridSizes, null);
        }


        void GetGridSizes() {
            // Copies only as many rows as both the grid and the module's ClassMax hold; blank or
            // unparsable cells become 0.
            int count = Math.Min(gridSizes.Rows.Count, m_sed.ClassMax.Length);
            for (int i = 0; i < count; i++)
                Single.TryParse(gridSizes.Rows[i].Cells[1].Value?.ToString() ?? "0", out m_sed.ClassMax[i]);
        }

        private void chkOverridePor_CheckedChanged(object sender, EventArgs e) {
            // The porosity box is editable only while the constant porosity override is ticked,
            // matching when Apply and Create Labels read it.
            txtConstantPorosity.Enabled = chkOverridePor.Checked;
        }

        private void txtNumberOfInitialLayer_TextChanged(object sender, EventArgs e) {

        }

        private void rdbRegions_CheckedChanged(object sender, EventArgs e)
        {
            // Polygon file controls are enabled only when building cells inside polygons.
            grbPolygon.Enabled = rdbRegions.Checked;
        }

        /// <summary>
        /// Closing comes from the Cancel DialogResult set on the button, so no code is needed here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {

        }

        private void frmIC_SedBed_HelpButtonClicked(object sender, CancelEventArgs e) {
            CommonLib.ShowHelp(this);
        }

        private void frmIC_SedBed_HelpRequested(object sender, HelpEventArgs hlpevent) {
            CommonLib.ShowHelp(this);
            // Marking the request handled stops further help processing after the help is shown.
            hlpevent.Handled = true;
        }
        #region Clean up layers

        /// <summary>
        /// Remove layers with zero thickness. 
        /// </summary>
        void CleanupLayers(float MinThick, bool[] cells) {
            // Compacts each flagged cell's layers after interpolation. It closes gaps of zero
            // thickness, recomputes top layer, void ratio and masses, merges layers thinner than
            // 0.005 into the layer below, and finally stores per-layer total mass.
            int curLay = 1;

            tsslDescription.Text = "Cleaning up layers";
            Application.DoEvents();

            for (int i = 0; i < m_model.Grid.LC; i++) {
                // cells must be non-null here; BuildBedCore calls this only when m_cells is set.
                if (cells[i]) {
                    //
                    // ensure that zero thickness or all values are not left in the bottom layer of the sediment bed
                    // only if there are actually values in any layers
                    // otherwise a bottom row of 0's is left and the top layer cannot be adjusted
                    float totalThickness = 0;
                    for (curLay = 0; curLay < m_KB; curLay++) {
                        totalThickness += m_sed.ThicknessIC[i][curLay];
                    }
                    // Cells with no thickness at all skip compaction and get the empty-bed branch
                    // at the end.
                    if (totalThickness > 0) {
                        curLay = 0;
                        int passes = 0;
                        while (curLay < m_KB) {
                            // A zero layer is removed by shifting every higher layer down one slot
                            // and resetting the top slot. curLay stays put, so the newly moved
                            // layer is checked next.
                            if (m_sed.ThicknessIC[i][curLay] <= 0) {
                                int nxt;
                                for (nxt = curLay; nxt < m_KB - 1; nxt++) {

                                    m_sed.ThicknessIC[i][nxt] = m_sed.ThicknessIC[i][nxt + 1];
                                    m_sed.WetDensityIC[i][nxt] = m_sed.WetDensityIC[i][nxt + 1];
                                    m_sed.PorosityIC[i][nxt] = m_sed.PorosityIC[i][nxt + 1];
                                    m_sed.VoidRatioIC[i][nxt] = m_sed.VoidRatioIC[i][nxt + 1];
                                    for (int fraction = 0; fraction < m_NSXD; fraction++) {
                                        m_sed.FractionIC[fraction][i][nxt] = m_sed.FractionIC[fraction][i][nxt + 1];
                                        m_sed.MassIC[fraction][i][nxt] = m_sed.MassIC[fraction][i][nxt + 1];
                                    }
                                }
                                m_sed.ThicknessIC[i][nxt] = 0;
                                m_sed.WetDensityIC[i][nxt] = 1990f;
                                m_sed.PorosityIC[i][nxt] = 0.4f;
                                m_sed.VoidRatioIC[i][nxt] = 0.6667f;
                                passes++;
                                // passes caps the loop at m_KB steps, so a cell whose upper layers
                                // are all empty cannot loop forever. Trace [0, 0.3, 0.2]: the
                                // shift gives [0.3, 0.2, 0], then the steps move past both filled
                                // layers and stop.
                                if (passes >= m_KB) break;
                            }
                            else {
                                curLay++;
                                passes++;
                            }
                        }

                        // top layer, void ratio and masses of the filled layers
                        for (curLay = 0; curLay < m_KB; curLay++) {
                            // The top layer ends at the highest filled index; each filled layer
                            // gets its void ratio recomputed from porosity and its masses rebuilt
                            // with the same formula as BuildDSM.
                            if (m_sed.ThicknessIC[i][curLay] > 0) {
                                m_sed.TopLayerIC[i] = curLay;
                                m_sed.VoidRatioIC[i][curLay] = m_sed.PorosityIC[i][curLay] / (1 - m_sed.PorosityIC[i][curLay]);
                                for (int fraction = 0; fraction < m_NSXD; fraction++) {
                                    m_sed.MassIC[fraction][i][curLay] = m_sed.FractionIC[fraction][i][curLay] * m_sed.ThicknessIC[i][curLay] *
                                        (m_sed.WetDensityIC[i][curLay] - m_sed.PorosityIC[i][curLay] * 1000) * 1000;
                                }
                            }
                            else {
                                // Empty layers take their void ratio from the layer below and have
                                // their masses zeroed.
                                if (curLay > 0)
                                    m_sed.VoidRatioIC[i][curLay] = m_sed.VoidRatioIC[i][curLay - 1];
                                for (int fraction = 0; fraction < m_NSXD; fraction++) {
                                    m_sed.MassIC[fraction][i][curLay] = 0;
                                }
                            }
                        }

                        // merge layers that are too thin
                        int nm1 = m_sed.TopLayerIC[i] - 1;
                        int nm2 = nm1 - 1;

                        while (nm2 >= 1 && nm1 < m_KB) {
                            if (m_sed.ThicknessIC[i][nm1] > 0 && m_sed.ThicknessIC[i][nm1] < 0.005) {
                                if (nm1 == 1 && m_KB > 1) {
                                    nm1 = 2;
                                    nm2 = 1;
                                }

                                // After the swap nm1 is the lower layer that receives the merge
                                // and nm2 is the thin layer above it.
                                ArrayHelpers.Swap(ref nm1, ref nm2);

                                float anorm = m_sed.ThicknessIC[i][nm1] + m_sed.ThicknessIC[i][nm2];

                                // Properties are averaged by thickness share, masses are summed,
                                // and fractions are rebuilt from each class's share of the merged
                                // mass; a merged mass of 0 gives zero fractions.
                                double aden = m_sed.ThicknessIC[i][nm1] / anorm;
                                double bden = m_sed.ThicknessIC[i][nm2] / anorm;
                                m_sed.ThicknessIC[i][nm1] = anorm;

                                m_sed.WetDensityIC[i][nm1] = (float)(m_sed.WetDensityIC[i][nm1] * aden + m_sed.WetDensityIC[i][nm2] * bden);
                                m_sed.PorosityIC[i][nm1] = (float)(m_sed.PorosityIC[i][nm1] * aden + m_sed.PorosityIC[i][nm2] * bden);
                                m_sed.VoidRatioIC[i][nm1] = (float)(m_sed.VoidRatioIC[i][nm1] * aden + m_sed.VoidRatioIC[i][nm2] * bden);
                                float totalFrac = 0;
                                for (int fraction = 0; fraction < m_NSXD; fraction++) {
                                    m_sed.MassIC[fraction][i][nm1] = (float)(m_sed.MassIC[fraction][i][nm1] + m_sed.MassIC[fraction][i][nm2]);
                                    totalFrac += m_sed.MassIC[fraction][i][nm1];
                                }
                                if (totalFrac > 0) {
                                    for (int fraction = 0; fraction < m_NSXD; fraction++) {
                                        m_sed.FractionIC[fraction][i][nm1] = m_sed.MassIC[fraction][i][nm1] / totalFrac;
                                    }
                                }
                                else {
                                    for (int fraction = 0; fraction < m_NSXD; fraction++) {
                                        m_sed.FractionIC[fraction][i][nm1] = 0;
                                    }
                                }

                                // Layers above the removed thin layer slide down one slot, and the
                                // top slot is reset. Trace [0.3, 0.2, 0.003, 0.4]: layer 1 becomes
                                // 0.203, and the result is [0.3, 0.203, 0.4, 0].
                                for (nm2 = nm1 + 1; nm2 < m_KB - 1; nm2++) {
                                    m_sed.ThicknessIC[i][nm2] = m_sed.ThicknessIC[i][nm2 + 1];
                                    m_sed.WetDensityIC[i][nm2] = m_sed.WetDensityIC[i][nm2 + 1];
                                    m_sed.PorosityIC[i][nm2] = m_sed.PorosityIC[i][nm2 + 1];
                                    m_sed.VoidRatioIC[i][nm2] = m_sed.VoidRatioIC[i][nm2 + 1];
                                    for (int fraction = 0; fraction < m_NSXD; fraction++) {
                                        m_sed.FractionIC[fraction][i][nm2] = m_sed.FractionIC[fraction][i][nm2 + 1];
                                        m_sed.MassIC[fraction][i][nm2] = m_sed.MassIC[fraction][i][nm2 + 1];
                                    }
                                }

                                m_sed.ThicknessIC[i][nm2] = 0;
                                m_sed.WetDensityIC[i][nm2] = 1907.5f;
                                m_sed.PorosityIC[i][nm2] = 0.4f;
                                m_sed.VoidRatioIC[i][nm2] = 0.6667f;
                                for (int fraction = 0; fraction < m_NSXD; fraction++) {
                                    m_sed.FractionIC[fraction][i][nm2] = 0;
                                    m_sed.MassIC[fraction][i][nm2] = 0;
                                }
                                // The scan resumes at the merged layer, which may itself still be
                                // thin and merge further down.
                                nm2 = nm1 - 1;
                            }
                            else {
                                nm1--;
                                nm2 = nm1 - 1;
                            }
                        }

                        //reset the adjusted paramaters to the ones still involved in the top layers
                        for (curLay = 0; curLay < m_KB; curLay++) {
                            // The final top layer is the last filled index before the first empty
                            // one.
                            if (m_sed.ThicknessIC[i][curLay] <= 0) break;
                            m_sed.TopLayerIC[i] = curLay;
                        }
                    }
                    else {
                        // A cell with no thickness gets top layer 1, and layers 1 and up are
                        // reset; layer 0 keeps whatever it held.
                        m_sed.TopLayerIC[i] = 1;
                        for (curLay = 1; curLay < m_KB; curLay++) {
                            m_sed.ThicknessIC[i][curLay] = 0;
                            m_sed.WetDensityIC[i][curLay] = 1990f;
                            m_sed.PorosityIC[i][curLay] = 0.4f;
                            m_sed.VoidRatioIC[i][curLay] = 0.6667f;
                            for (int fraction = 0; fraction < m_NSXD; fraction++) {
                                m_sed.FractionIC[fraction][i][curLay] = 0;
                                m_sed.MassIC[fraction][i][curLay] = 0;
                            }
                        }
                    }

                    float totalMass = 0;
                    // Total mass per layer is the sum over classes, stored for layers 1 up to the
                    // model's KB - 1; layer 0 is not written.
                    for (curLay = 1; curLay < m_model.KB; curLay++) {
                        totalMass = 0;
                        for (int fraction = 0; fraction < m_NSXD; fraction++) {
                            totalMass += m_sed.MassIC[fraction][i][curLay];
                        }
                        m_sed.MassLayerIC[i][curLay] = totalMass;
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
