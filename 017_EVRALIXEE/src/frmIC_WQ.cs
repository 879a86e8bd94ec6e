/*
 * Runs a dialog that edits the water-column eutrophication initial conditions on working copies of
 * the model's water quality, phytoplankton and zooplankton modules. Grid rows keep one order
 * everywhere: 19 water-column constituents (taken from m_params starting at index 9), then
 * phytoplankton classes, then zooplankton classes. The same order is used by BindGrid,
 * BindGridAVG, GetControls, ConstantIC and the name list for the spatial editor. Option 0 shows
 * editable constants, while options 1 and 2 show read-only averages of the 3D array wq.IC. OK
 * writes everything back through GetControls and then raises the caller's refresh handler.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EE_General;
using EVRALIX.EFDC.Parameter.WaterQuality;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    //#########################################################################
    // The intial conditions for WQ can be set to:
    //     1/ a constant value, 
    //     2/ a (x,y)-(depth averaged) map which is part of the water column
    //        restart file, WQICI.INP or,
    //     3/ a more general 3D distribution that is part of the a new water 
    //        column restart file, WQWCRST.INP.
    //
    // This dialog allows the user to return to their constant values of
    // IC = 0.0, 10.0, 100.0 or other specified value per constituent.
    // Alternatively, a 2D field could read in and assigned to the representative
    // (x,y) - portion of the initial 3D condition.
    //
    // For (x,y)-varying IC's, there are also options for assigning constant
    // (x,y IC's over every point in the domain.
    //#########################################################################
    public class frmIC_WQ : Form
    {
        #region Class Members
        /// <summary>
        /// Set only by SetControls; every handler reads the grid size and the module objects from
        /// it.
        /// </summary>
        EVRALIX.EFDC.Model m_model;
        protected Form m_parent;
        /// <summary>
        /// Parameter descriptors. Grid rows 0 to 18 use entries 9 to 27, so the array must hold at
        /// least 28 entries.
        /// </summary>
        protected EEParameter[] m_params;
        protected int nWCParams;
        protected int nWQVars;
        /// <summary>
        /// Working copy filled by SetControls. Edits stay here until GetControls passes it to the
        /// model's module with GetDataFrom.
        /// </summary>
        protected EVRALIX.EFDC.WaterQualityModule wq;
        protected EVRALIX.EFDC.PhytoplanktonModule phyto;
        protected EVRALIX.EFDC.Modules.ZooplanktonModule zooph;
        /// <summary>
        /// Raised after OK has written the data back, so the owner can redraw. It stays null when
        /// the parameterless constructor is used.
        /// </summary>
        private EventHandler OnRefreshData = null;
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox groupBox5;
        private GroupBox groupBox6;
        private Button btnImportICFiles;
        private Button btnZeroICs;
        private Button btnSpatiallyVarying;
        private Label label11;
        private ComboBox cboInitialConditions;
        private GroupBox grbWQIC;
        private DataGridView dgvWQ;
        private ToolTip toolTipWQ;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colIC;

        #endregion

        #region Constructors
        /// <summary>
        /// Builds the controls only. No model data is loaded until SetControls runs.
        /// </summary>
        public frmIC_WQ()
        {
            InitializeComponent();

            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        /// <summary>
        /// SetControls runs before the refresh handler is stored, so loading the data cannot raise
        /// it.
        /// </summary>
        public frmIC_WQ(Form parent, EventHandler OnRefreshEventHandler, EVRALIX.EFDC.Model model, MainMenuItems item)
            : this()
        {
            m_parent = parent;
            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
        }

        #endregion

        // Initilize all of the water quality variables.
        private void InititizeData()
        {
            // Gives 9 + 55 = 64 for nWCParams.
            nWQVars = 55;
            nWCParams = 9 + nWQVars;
            // The first argument is the negation of the model's IsWQ102 flag, so the parameter set
            // follows the model version.
            m_params = EVRALIX.EFDC.Parameter.WaterQuality.WqParamHelpers.GetParametersWQ(!m_model.WQModule.IsWQ102, false);
        }

        public void SetControls(EVRALIX.EFDC.Model model)
        {
            // Sanity check...
            if (model == null)
            {
                // With a null model the form keeps empty controls, and m_model stays null.
                // GetControls checks for that case.
                return;
            }
            // Update with the model data...
            this.m_model = model;

            // Get a copy of the model WQ parameters...
            wq = new EFDC.WaterQualityModule(this.m_model);
            // Copies state into a separate module object, so Cancel leaves the model's own module
            // as it was.
            wq.GetDataFrom(this.m_model.WQModule);

            //Zooplankton
            zooph = new EFDC.Modules.ZooplanktonModule(this.m_model);
            zooph.GetDataFrom(this.m_model.WQModule.SubModules.Zoop);

            //Phytoplankton
            phyto = new EFDC.PhytoplanktonModule(this.m_model);
            phyto.GetDataFrom(this.m_model.WQModule.SubModules.Phyto);

            // Initialize the grid control with the data...
            this.InititizeData();
            // Clamps the stored option to 0..2, so a stored 5 becomes 2 and -1 becomes 0. Because
            // the combo starts at -1, this assignment raises SelectedIndexChanged, which binds the
            // grid. That is why InititizeData and the module copies must come first.
            this.cboInitialConditions.SelectedIndex = Math.Max(0, Math.Min(model.WQModule.IWQICI, cboInitialConditions.Items.Count - 1));

            // Option 0 is spatially constant. Only options 1 and 2 get the spatial buttons.
            var isSpatial = cboInitialConditions.SelectedIndex != 0;

            btnSpatiallyVarying.Enabled = isSpatial;
            btnZeroICs.Enabled = isSpatial;
            btnImportICFiles.Enabled = isSpatial;

        }

        /// <summary>
        /// Does nothing when SetControls never received a model.
        /// </summary>
        public void GetControls()
        {

            if (this.m_model != null)
            {

                // For spatial options the model's module takes the working IC array itself, not
                // the grid values.
                if (this.cboInitialConditions.SelectedIndex != 0)
                    this.m_model.WQModule.IC = wq.IC;

                // The option is stored on the working copy, so the GetDataFrom at the end carries
                // it to the model.
                this.wq.IWQICI = this.cboInitialConditions.SelectedIndex;

                // Constants are read back only for option 0, which is the only option where the
                // grid shows editable constants.
                if (this.wq.IWQICI == 0)
                {
                    int nWCs = 19;
                    for (int i = 0; i < nWCs; i++)
                    {
                        var vc = this.wq.Classes[i];
                        // Both cells fall back to "0" when empty. ParseFltSafe also returns 0 for
                        // text that does not parse.
                        vc.Name = dgvWQ.Rows[i].Cells[0].Value?.ToString() ?? "0";
                        // Rows 0 to 18 map to parameters 9 to 27, matching the order used in
                        // BindGrid.
                        vc.Abbr = m_params[i + 9].Name;
                        // IC0 mirrors the constant just parsed, so the working copy's constant
                        // array matches the grid.
                        vc.InitialConditions.IcConstant = Parse.ParseFltSafe(dgvWQ.Rows[i].Cells[1].Value?.ToString() ?? "0", 0);
                        this.wq.IC0[i] = vc.InitialConditions.IcConstant;
                    }

                    // Phytoplankton constants are written straight into the model's own classes,
                    // not the working copy. Row i + 19 holds phytoplankton class i.
                    if (m_model.WQModule.SubModules.Phyto?.Classes != null)
                    {
                        for (int i = 0; i < m_model.WQModule.SubModules.Phyto.Classes.Count; i++)
                        {
                            var vc = m_model.WQModule.SubModules.Phyto.Classes[i];
                            vc.InitialConditions.IcConstant = EVRALIX.Common.Parse.ParseFlt(dgvWQ.Rows[i + 19].Cells[1].Value?.ToString() ?? "0", 0f);

                            // The length check stops an IC0 array shorter than the row count from
                            // throwing, and skips the mirror for those classes.
                            if (i + 19 < wq.IC0.Length)
                            {
                                wq.IC0[i + 19] = vc.InitialConditions.IcConstant;
                            }
                        }
                    }

                    // Zooplankton rows start after the phytoplankton rows. With 3 phytoplankton
                    // classes, zooplankton class 0 sits in row 22.
                    if (m_model.WQModule.SubModules.Zoop != null)
                    {
                        int nWCs2 = 19;
                        nWCs2 = nWCs2 + phyto.Classes.Count;
                        for (int i = 0; i < m_model.WQModule.SubModules.Zoop.Classes.Count; i++)
                        {
                            // The row check keeps a zooplankton class with no grid row from
                            // indexing past the grid.
                            if (i + nWCs2 < dgvWQ.RowCount)
                            {
                                var vc = m_model.WQModule.SubModules.Zoop.Classes[i];
                                vc.InitialConditions.IcConstant = Parse.ParseFlt(dgvWQ.Rows[i + nWCs2].Cells[1].Value?.ToString() ?? "0", 0f);
                                //inttialize c20 with constant
                                if (i + 19 + phyto.Classes.Count < wq.IC0.Length)
                                {
                                    wq.IC0[i + nWCs2] = vc.InitialConditions.IcConstant;
                                }
                            }
                        }
                    }
                }
                // Make sure the WQ module gets the modified data...
                this.m_model.WQModule.GetDataFrom(this.wq);
            }
        }


        /// <summary>
        /// The button's DialogResult closes the dialog after this handler has written the model.
        /// Cancel closes it without calling GetControls.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Update the model...
            this.GetControls();

            if (OnRefreshData != null)
                OnRefreshData(sender, null);
        }

        private void btnSpatiallyVarying_Click(object sender, EventArgs e)
        {
            // Sizing comes first, so wq.IC has one slice for every name built below.
            EnsureIcSized();
            // Get the constituents to initialize from...

            // Get the names to display...
            List<string> names = new List<string>();
            // The names follow the grid's row order, so name c labels wq.IC[c] in the spatial
            // editor.
            int numConstituents = 19;
            for (int i = 0; i < numConstituents; i++)
                names.Add(m_params[i + 9].Desc);

            // Add the phytoplankton class names...
            if (phyto.Classes != null)
            {
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    var vc = phyto.Classes[i];
                    names.Add(vc.ToString());
                }
            }

            // Add the zooplankton class names...
            if (zooph != null)
            {
                for (int i = 0; i < zooph.Classes.Count; i++)
                {
                    var vc = zooph.Classes[i];
                    names.Add(vc.ToString());
                }
            }

            // The editor gets wq.IC and changes it in place. On OK only the averages need to be
            // recomputed.
            var frm = new frmInterpClass<string>(m_model.Grid, wq.IC, names, 0, 8, false, true);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Update the display
                BindWQAVG();
            }
        }

        /// <summary>
        /// Sets one constituent in every cell and layer from the text in GenOpts.Def[classID]. When
        /// that text does not parse, each cell keeps its current value.
        /// </summary>
        private void assignConstantIC(int classID)
        {
            for (int i = 0; i < m_model.Grid.LC; i++)
                for (int j = 0; j < m_model.Grid.KC; j++)
                    if (classID < wq.IC.GetLength(0))
                        wq.IC[classID][i][j] = EVRALIX.Common.Parse.ParseFltSafe(GenOpts.Def[classID], wq.IC[classID][i][j]);
        }

        /// <summary>
        /// Asks for confirmation first. Cancel leaves wq.IC untouched.
        /// </summary>
        private void btnZeroICs_Click(object sender, EventArgs e)
        {
            if (DialogService.Show("Initializing the water column IC's to the constant values.", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;

            EnsureIcSized();
            // Only the first NWQV constituents are zeroed, capped at the length of wq.IC. Any
            // slices after those keep their values.
            for (int c = 0; c < m_model.WQModule.NWQV && c < wq.IC.Length; c++)
                for (int i = 0; i < m_model.Grid.LC; i++)
                    for (int j = 0; j < m_model.Grid.KC; j++)
                        wq.IC[c][i][j] = 0f;

            BindWQAVG();
            DialogService.Show("Finished Initializing WQ variables.", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK);
        }

        /// <summary>
        /// Both help paths open the same topic. It is chosen from the form, whose Tag is set in
        /// InitializeComponent.
        /// </summary>
        private void frmIC_WQ_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this); // Tag is the ID to go to...
        }

        /// <summary>
        /// Setting Handled stops the help request from also reaching parent controls.
        /// </summary>
        private void frmIC_WQ_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control stc = (Control)sender;
            CommonLib.ShowHelp(this); // Tag is the ID to go to...
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Fills the editable constant view and refreshes IC0 from the class constants at the same
        /// time. The grid and IC0 agree until the user types.
        /// </summary>
        public void BindGrid()
        {
            dgvWQ.Rows.Clear();
            string Value = null;

            // Add the water quality variables...
            int nWCs = 19;
            for (int i = 0; i < nWCs; i++)
            {
                var vc = this.wq.Classes[i];
                Value = m_params[i + 9].NameWithUnits();
                var Format = m_params[i + 9].Format;

                dgvWQ.Rows.Add(Value, vc.InitialConditions.IcConstant.ToString());
                // Bind and GetControls both keep IC0 aligned with the row order.
                this.wq.IC0[i] = vc.InitialConditions.IcConstant;
            }

            // Add the phytoplankton class names...
            if (phyto.Classes != null)
            {
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    var vc = phyto.Classes[i];
                    Value = vc.ToString() + string.Format(" ({0})", vc.UnitLabel);

                    dgvWQ.Rows.Add(Value, vc.InitialConditions.IcConstant.ToString());

                    if (i + 19 < wq.IC0.Length)
                    {
                        wq.IC0[i + 19] = vc.InitialConditions.IcConstant;
                    }
                }
            }

            // Add the zooplankton class names...
            if (zooph != null)
            {
                int nWCs2 = 19;
                nWCs2 = nWCs2 + phyto.Classes.Count;
                for (int i = 0; i < zooph.Classes.Count; i++)
                {
                    var vc = zooph.Classes[i];
                    Value = vc.ToString() + string.Format(" ({0})", vc.UnitLabel);

                    dgvWQ.Rows.Add(Value, vc.InitialConditions.IcConstant.ToString());

                    if (i + 19 + phyto.Classes.Count < wq.IC0.Length)
                    {
                        wq.IC0[i + nWCs2] = vc.InitialConditions.IcConstant;
                    }
                }
            }
            // Option 0 is the only view where cells can be edited or pasted into.
            dgvWQ.Columns[1].ReadOnly = false;
        }

        /// <summary>
        /// Switching options replaces the whole grid. Option 0 shows class constants, while options
        /// 1 and 2 show averages of wq.IC under a relabelled import button.
        /// </summary>
        private void cboInitialConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            var isSpatial = cboInitialConditions.SelectedIndex != 0;
            btnSpatiallyVarying.Enabled = isSpatial;
            btnZeroICs.Enabled = isSpatial;
            btnImportICFiles.Enabled = isSpatial;
            UpdateICColumnHeader();

            try
            {
                // After the lines above, this leaves the import button on for options 1 and 2 and
                // off for option 0.
                btnImportICFiles.Enabled = true;
                if (cboInitialConditions.SelectedIndex == 0)
                {
                    BindGrid();
                    btnImportICFiles.Enabled = false;
                }
                else if (cboInitialConditions.SelectedIndex == 1)
                {
                    // This is where to read in a 2D initial condition, based on ASCII input
                    btnImportICFiles.Text = "Import WQICI.INP";
                    this.toolTipWQ.SetToolTip(this.btnImportICFiles, "Import Existing WQICI.INP file");
                    // Options 1 and 2 bind the same averages. Only the file type the import button
                    // reads differs.
                    BindWQAVG();
                }
                else if (cboInitialConditions.SelectedIndex == 2)
                {
                    // This is where to read in a 3D initial condition, based on binary input
                    btnImportICFiles.Text = "Import WQ_WCRST.INP";
                    this.toolTipWQ.SetToolTip(this.btnImportICFiles, "Import Existing WQ_WCRST.INP file");
                    BindWQAVG();
                }

                dgvWQ.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);

                DialogService.Show("The eutrophication initial conditions could not be displayed for this option:" + Environment.NewLine +
                          Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine +
                          "The initial condition option has been left unchanged.",
                    EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // After a failed rebind, the combo returns to the option held in the working copy
                // instead of staying on the one that failed.
                RevertInitialConditionOption();
            }
        }

        /// <summary>
        /// The handler is detached while the index is set back. Otherwise the reset would run the
        /// failing rebind again.
        /// </summary>
        private void RevertInitialConditionOption()
        {
            cboInitialConditions.SelectedIndexChanged -= cboInitialConditions_SelectedIndexChanged;
            // wq.IWQICI changes only in GetControls, so this restores the option loaded at open or
            // saved by the last OK.
            cboInitialConditions.SelectedIndex = Math.Max(0, Math.Min(wq.IWQICI, cboInitialConditions.Items.Count - 1));
            cboInitialConditions.SelectedIndexChanged += cboInitialConditions_SelectedIndexChanged;

            var isSpatial = cboInitialConditions.SelectedIndex != 0;
            btnSpatiallyVarying.Enabled = isSpatial;
            btnZeroICs.Enabled = isSpatial;
            btnImportICFiles.Enabled = isSpatial;

            UpdateICColumnHeader();
        }

        private void UpdateICColumnHeader()
        {
            colIC.HeaderText = cboInitialConditions.SelectedIndex == 0
                ? "Constant Value"
                : "Average Value";
        }

        /// <summary>
        /// Counts all grid rows. For example, 3 phytoplankton and 2 zooplankton classes give 19 + 3
        /// + 2 = 24.
        /// </summary>
        private int ConstituentCount
        {
            get
            {
                int count = 19;
                if (phyto?.Classes != null)
                {
                    count += phyto.Classes.Count;
                }
                if (zooph?.Classes != null)
                {
                    count += zooph.Classes.Count;
                }
                return count;
            }
        }

        // makes sure wq.IC is always k*LC*KC so that I can treat this like any other model input in the program
        // the user might need the ZooPh initialized to zero, so infill the matrix here
        private void EnsureIcSized()
        {
            // Only grows the outer count. When there are already enough slices, the per-cell sizes
            // are not checked.
            int numConst = ConstituentCount;
            int existing = wq.IC?.Length ?? 0;
            if (existing >= numConst) return;

            // For example, with 21 existing slices and 24 constituents, slices 21 to 23 are added
            // and then filled from ConstantIC.
            ArrayResize.Resize3D(ref wq.IC, numConst, m_model.Grid.LC, m_model.Grid.KC);
            for (int c = existing; c < numConst; c++)
            {
                float constant = ConstantIC(c);
                // Zero constants skip the fill and keep what the resize put in those cells.
                if (constant == 0) continue;
                for (int i = 0; i < m_model.Grid.LC; i++)
                    for (int j = 0; j < m_model.Grid.KC; j++)
                        wq.IC[c][i][j] = constant;
            }
        }

        // the constant initial condition for a grid-wide index: WC (0-18), phytoplankton, then zooplankton.
        private float ConstantIC(int index)
        {
            // For example, with 3 phytoplankton classes, index 20 gives offset 1 and phytoplankton
            // class 1. Index 23 gives offset 4, which minus 3 is zooplankton class 1. An index
            // past every class returns 0.
            if (index < 19)
            {
                return index < wq.Classes.Count ? wq.Classes[index].InitialConditions.IcConstant : 0f;
            }

            int offset = index - 19;
            if (phyto?.Classes != null)
            {
                if (offset < phyto.Classes.Count) return phyto.Classes[offset].InitialConditions.IcConstant;
                offset -= phyto.Classes.Count;
            }
            if (zooph?.Classes != null && offset < zooph.Classes.Count)
            {
                return zooph.Classes[offset].InitialConditions.IcConstant;
            }
            return 0f;
        }

        private void BindWQAVG()
        {
            // Sizing first lets the averaging loop below cover every row the grid will show.
            this.EnsureIcSized();
            wq.ICStats = null; // only the constituent grids were just changed
            if (wq.IC == null)
            {
                BindGridAVG(Array.Empty<float[]>());
                return;
            }

            // One average array per constituent. BindGridAVG displays only its first element.
            float[][] AVG = new float[wq.IC.Length][];

            // Get the values to display...
            for (int c = 0; c < wq.IC.Length; c++)
                AVG[c] = wq.WCAverage(wq.IC[c]);

            BindGridAVG(AVG);
        }

        /// <summary>
        /// Builds the read-only view in the same row order as BindGrid. Water-column rows use each
        /// parameter's Format, and plankton rows use "F3".
        /// </summary>
        public void BindGridAVG(float[][] AVG)
        {
            dgvWQ.Rows.Clear();
            string Value = null;
            string Format = null;
            int nWCs = 0;

            // Add the water quality variables...
            nWCs = 19;
            for (int i = 0; i < nWCs; i++)
            {
                var vc = wq.Classes[i];
                Value = m_params[i + 9].NameWithUnits();
                Format = m_params[i + 9].Format;

                dgvWQ.Rows.Add(Value, FormatAverage(AVG, i, Format));
            }

            // Add the phytoplankton class names...
            if (phyto.Classes != null)
            {
                nWCs = 19;
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    var vc = phyto.Classes[i];
                    Format = "F3";

                    dgvWQ.Rows.Add(vc.NameWithUnits(), FormatAverage(AVG, i + nWCs, Format));
                }
            }

            // Add the zooplankton class names...
            if (zooph != null)
            {
                if (wq.IsWQ102)
                    nWCs = 19;
                else
                    nWCs = 19;
                // Zooplankton averages start after all phytoplankton slices, at 19 plus the
                // phytoplankton count.
                nWCs = nWCs + phyto.Classes.Count;
                for (int i = 0; i < zooph.Classes.Count; i++)
                {
                    var vc = zooph.Classes[i];
                    Format = "F3";

                    dgvWQ.Rows.Add(vc.NameWithUnits(), FormatAverage(AVG, i + nWCs, Format));
                }
            }
            // Locks the value column, which PasteInitialConditions then treats as a spatial view.
            dgvWQ.Columns[1].ReadOnly = true;
        }

        /// <summary>
        /// Gives "N/A" for a missing, null or empty slot, so a short or null AVG never throws. For
        /// example, {1.23456} with "F3" shows "1.235".
        /// </summary>
        private static string FormatAverage(float[][] AVG, int index, string format)
        {
            if (AVG == null || index < 0 || index >= AVG.Length || AVG[index] == null || AVG[index].Length == 0)
            {
                return "N/A";
            }

            return AVG[index][0].ToString(format);
        }

        private void btnImportICFiles_Click(object sender, EventArgs e)
        {
            // Option 1 reads the depth-averaged file into wq.IC by ref, so the reader may replace
            // the array. Option 2 passes wq.IC by value, so that reader can only fill the existing
            // array.
            if (this.cboInitialConditions.SelectedIndex == 1)
            {
                try
                {
                    OpenFileDialog OFD = new OpenFileDialog();
                    OFD.Title = "Import Depth Averaged Water Column WQ IC's";
                    string FilterString = "WQ Initial Conditions File (wqici.inp)|wqici.inp|All Files (*.*)|*.*";
                    OFD.Filter = FilterString;

                    OFD.FileName = "wqici.inp";
                    OFD.InitialDirectory = FolderSettings.ModelFolder;
                    if (OFD.ShowDialog(this) == DialogResult.OK)
                    {
                        String path = System.IO.Path.GetDirectoryName(OFD.FileName);
                        String filename = System.IO.Path.GetFileName(OFD.FileName);

                        // Read the 2D water column restart file...
                        if (!wq.Read_WQ_ICI(path, filename, ref wq.IC))
                        {
                            // Error...
                            DialogService.Show("Failed to import " + filename + ". The initial conditions have not been changed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // Save the path...
                        FolderSettings.SetWorkingFolder(path);
                    }

                    // Display...
                    BindWQAVG();
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (this.cboInitialConditions.SelectedIndex == 2)
            {
                try
                {
                    OpenFileDialog OFD = new OpenFileDialog();
                    OFD.Title = "Import 3D Water Column WQ IC's";
                    // The filter offers the file name stored in wq.WQICIFN plus all files.
                    string FilterString = "WQ Initial Conditions File (" + wq.WQICIFN + ")|" + wq.WQICIFN + "|All Files (*.*)|*.*";
                    OFD.Filter = FilterString;

                    OFD.InitialDirectory = FolderSettings.ModelFolder;
                    if (OFD.ShowDialog(this) == DialogResult.OK)
                    {
                        String path = System.IO.Path.GetDirectoryName(OFD.FileName);
                        String filename = System.IO.Path.GetFileName(OFD.FileName);

                        // Read the 3D water column restart file...
                        wq.Read_WQWCRST(path, filename, wq.IC);

                        // Save the path...
                        FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(OFD.FileName));
                    }

                    // Display...
                    BindWQAVG();
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Row header painting is delegated to the shared grid helper, using the form's font.
        /// </summary>
        private void dgvWQ_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            EVRALIX.Common.SystemHelpers.DataGrid.DataGridView_RowPostPaint(sender as DataGridView, e, Font);
        }

        // Ctrl+V / Shift+Insert paste in-place (no row add/delete as DataGridView.UserAddedRow does).
        // Runs before the cell consumes the key, so the first clipboard value replaces the clicked
        // cell's value instead of being typed into the cell editor.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // A single-line paste into a cell being edited goes to the base handler, so the editor
            // pastes as text. A paste outside edit mode, or one with several lines, is handled
            // here. Trailing newlines are trimmed first, so "5\r\n" counts as a single value.
            var isPaste = keyData == (Keys.Control | Keys.V) || keyData == (Keys.Shift | Keys.Insert);
            if (isPaste && dgvWQ.ContainsFocus)
            {
                var multiValue = ClipboardText().TrimEnd('\r', '\n').Contains('\n');
                if (!dgvWQ.IsCurrentCellInEditMode || multiValue)
                {
                    if (dgvWQ.IsCurrentCellInEditMode)
                        dgvWQ.EndEdit();
                    PasteInitialConditions();
                    // Returning true marks the key handled, so the cell never sees it.
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        // real text only; the Windows clipboard can hold other formats, which error "no translation available"
        private static string ClipboardText()
        {
            var text = Clipboard.GetText(TextDataFormat.UnicodeText);
            // Falls back to the ANSI text format when no Unicode text is found.
            return string.IsNullOrEmpty(text) ? Clipboard.GetText(TextDataFormat.Text) : text;
        }

        // pastes one value per tab-separated column into consecutive initial condition rows:
        // single value + one selected IC cell fills the rest of that column; otherwise pasting
        // starts at the current cell, or the top selected row given more than one selected cell.
        // Clip-to-grid, no row add/delete; non-numeric values are skipped and reported.
        private void PasteInitialConditions()
        {
            // The value column is read-only for options 1 and 2, so a paste there is refused with
            // an explanation.
            if (dgvWQ.Columns[colIC.Index].ReadOnly)
            {
                DialogService.Show("Values can only be pasted when the initial condition option is \"" + cboInitialConditions.Items[0]?.ToString() + "\". The other options show spatial averages, which are read-only.", "Paste", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var text = ClipboardText();
            if (text.Length == 0)
            {
                DialogService.Show("The clipboard holds no text to paste.", "Paste", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // With no current cell, pasting starts at the value cell of the first row.
            if (dgvWQ.RowCount == 0) return;
            if (dgvWQ.CurrentCell == null)
                dgvWQ.CurrentCell = dgvWQ.Rows[0].Cells[colIC.Index];

            // Lines split on '\n' only. A trailing '\r' stays on each line until the Trim below
            // removes it.
            var lines = text.TrimEnd('\r', '\n').Split(new[] { '\n' });

            var startRow = dgvWQ.CurrentCell.RowIndex;
            var clickedRows = new List<int>();
            foreach (DataGridViewCell c in dgvWQ.SelectedCells)
            {
                // Pasting starts at the highest row among the current cell and the selection. Only
                // cells in the value column count as selected targets.
                startRow = Math.Min(startRow, c.RowIndex);
                if (c.ColumnIndex == colIC.Index)
                    clickedRows.Add(c.RowIndex);
            }

            List<int> targetRows;
            // One value with several selected value cells repeats that value into each of those
            // cells. One value with a single cell fills only the start row.
            if (lines.Length == 1 && clickedRows.Count > 1)
            {
                // one value + several selected cells: fill just those cells
                targetRows = clickedRows;
                lines = Enumerable.Repeat(lines[0], clickedRows.Count).ToArray();
            }
            else
            {
                // one column of values pasted from a multi-column selection (Excel) reads its first column only
                targetRows = new List<int>();
                // Lines past the last row are dropped. For example, 5 lines starting at row 20 of
                // 22 rows fill rows 20 and 21.
                for (var i = 0; i < lines.Length && startRow + i < dgvWQ.RowCount; i++)
                {
                    targetRows.Add(startRow + i);
                }
            }

            var invalid = 0;
            for (var i = 0; i < targetRows.Count; i++)
            {
                // Only the text before the first tab is used. For "1\t2\r" that is "1", and an
                // empty first field leaves the row unchanged.
                var first = lines[i].Split(new[] { '\t' })[0].Trim();
                if (first.Length == 0)
                    continue;
                // The value is parsed with the current culture and stored as text. GetControls
                // reads that text when OK is pressed.
                if (!float.TryParse(first, out var value))
                {
                    invalid++;
                    continue;
                }
                dgvWQ.Rows[targetRows[i]].Cells[colIC.Index].Value = value.ToString();
            }

            if (invalid > 0)
                DialogService.Show(invalid + " pasted value(s) are not numbers and were skipped.", "Paste", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, before the base form disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three combo items, in order, are options 0, 1 and 2, the indices tested throughout
        /// the form. Tag holds the help topic that the help handlers use.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle Mobius4CS1 = new DataGridViewCellStyle();
            DataGridViewCellStyle Mobius4CS2 = new DataGridViewCellStyle();
            btnCancel = new Button();
            btnOK = new Button();
            groupBox5 = new GroupBox();
            groupBox6 = new GroupBox();
            btnImportICFiles = new Button();
            btnZeroICs = new Button();
            btnSpatiallyVarying = new Button();
            label11 = new Label();
            cboInitialConditions = new ComboBox();
            grbWQIC = new GroupBox();
            dgvWQ = new DataGridView();
            colName = new DataGridViewTextBoxColumn();
            colIC = new DataGridViewTextBoxColumn();
            toolTipWQ = new ToolTip(components);
            groupBox5.SuspendLayout();
            groupBox6.SuspendLayout();
            grbWQIC.SuspendLayout();
            ((ISupportInitialize)dgvWQ).BeginInit();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(614, 450);
            btnCancel.Margin = new Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(88, 27);
            btnCancel.TabIndex = 37;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(499, 450);
            btnOK.Margin = new Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(88, 27);
            btnOK.TabIndex = 6;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(groupBox6);
            groupBox5.Controls.Add(label11);
            groupBox5.Controls.Add(cboInitialConditions);
            groupBox5.Location = new System.Drawing.Point(13, 14);
            groupBox5.Margin = new Padding(4, 3, 4, 3);
            groupBox5.Name = "groupBox5";
            groupBox5.Padding = new Padding(4, 3, 4, 3);
            groupBox5.Size = new System.Drawing.Size(716, 135);
            groupBox5.TabIndex = 1;
            groupBox5.TabStop = false;
            groupBox5.Text = "Initial Conditions";
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(btnImportICFiles);
            groupBox6.Controls.Add(btnZeroICs);
            groupBox6.Controls.Add(btnSpatiallyVarying);
            groupBox6.Location = new System.Drawing.Point(8, 65);
            groupBox6.Margin = new Padding(4, 3, 4, 3);
            groupBox6.Name = "groupBox6";
            groupBox6.Padding = new Padding(4, 3, 4, 3);
            groupBox6.Size = new System.Drawing.Size(700, 56);
            groupBox6.TabIndex = 4;
            groupBox6.TabStop = false;
            groupBox6.Text = "Set Spatially Varying Initial Conditions";
            // 
            // btnImportICFiles
            // 
            btnImportICFiles.Location = new System.Drawing.Point(512, 23);
            btnImportICFiles.Margin = new Padding(4, 3, 4, 3);
            btnImportICFiles.Name = "btnImportICFiles";
            btnImportICFiles.Size = new System.Drawing.Size(169, 27);
            btnImportICFiles.TabIndex = 4;
            btnImportICFiles.Text = "Import an Existing IC File";
            toolTipWQ.SetToolTip(btnImportICFiles, "File type will be based on the IC option selected.");
            btnImportICFiles.UseVisualStyleBackColor = true;
            btnImportICFiles.Click += btnImportICFiles_Click;
            // 
            // btnZeroICs
            // 
            btnZeroICs.Location = new System.Drawing.Point(13, 22);
            btnZeroICs.Margin = new Padding(4, 3, 4, 3);
            btnZeroICs.Name = "btnZeroICs";
            btnZeroICs.Size = new System.Drawing.Size(170, 27);
            btnZeroICs.TabIndex = 3;
            btnZeroICs.Text = "Zero All Constituents";
            btnZeroICs.UseVisualStyleBackColor = true;
            btnZeroICs.Click += btnZeroICs_Click;
            // 
            // btnSpatiallyVarying
            // 
            btnSpatiallyVarying.Location = new System.Drawing.Point(233, 22);
            btnSpatiallyVarying.Margin = new Padding(4, 3, 4, 3);
            btnSpatiallyVarying.Name = "btnSpatiallyVarying";
            btnSpatiallyVarying.Size = new System.Drawing.Size(235, 27);
            btnSpatiallyVarying.TabIndex = 2;
            btnSpatiallyVarying.Text = "Assign Spatially Variable IC's";
            btnSpatiallyVarying.UseVisualStyleBackColor = true;
            btnSpatiallyVarying.Click += btnSpatiallyVarying_Click;
            // 
            // label11
            // 
            label11.Location = new System.Drawing.Point(118, 28);
            label11.Margin = new Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(73, 23);
            label11.TabIndex = 1;
            label11.Text = "Option:";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboInitialConditions
            // 
            cboInitialConditions.DropDownStyle = ComboBoxStyle.DropDownList;
            cboInitialConditions.FormattingEnabled = true;
            cboInitialConditions.Items.AddRange(new object[] { "Spatially Constant", "Horizontally Varying, Depth Averaged (WQICI.INP)", "Horizontally and Vertically Varying (WQ_WCRST.INP)" });
            cboInitialConditions.Location = new System.Drawing.Point(193, 28);
            cboInitialConditions.Margin = new Padding(4, 3, 4, 3);
            cboInitialConditions.Name = "cboInitialConditions";
            cboInitialConditions.Size = new System.Drawing.Size(365, 23);
            cboInitialConditions.TabIndex = 2;
            cboInitialConditions.SelectedIndexChanged += cboInitialConditions_SelectedIndexChanged;
            // 
            // grbWQIC
            // 
            grbWQIC.Controls.Add(dgvWQ);
            grbWQIC.Location = new System.Drawing.Point(13, 155);
            grbWQIC.Margin = new Padding(4, 3, 4, 3);
            grbWQIC.Name = "grbWQIC";
            grbWQIC.Padding = new Padding(4, 3, 4, 3);
            grbWQIC.Size = new System.Drawing.Size(716, 287);
            grbWQIC.TabIndex = 38;
            grbWQIC.TabStop = false;
            grbWQIC.Text = "Water Column Eutrophication Initial Conditions";
            // 
            // dgvWQ
            // 
            dgvWQ.AllowUserToAddRows = false;
            dgvWQ.AllowUserToDeleteRows = false;
            dgvWQ.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Mobius4CS1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Mobius4CS1.BackColor = System.Drawing.SystemColors.Control;
            Mobius4CS1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            Mobius4CS1.ForeColor = System.Drawing.SystemColors.WindowText;
            Mobius4CS1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            Mobius4CS1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            Mobius4CS1.WrapMode = DataGridViewTriState.True;
            dgvWQ.ColumnHeadersDefaultCellStyle = Mobius4CS1;
            dgvWQ.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvWQ.Columns.AddRange(new DataGridViewColumn[] { colName, colIC });
            Mobius4CS2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            Mobius4CS2.BackColor = System.Drawing.SystemColors.Window;
            Mobius4CS2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            Mobius4CS2.ForeColor = System.Drawing.SystemColors.ControlText;
            Mobius4CS2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            Mobius4CS2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            Mobius4CS2.WrapMode = DataGridViewTriState.False;
            dgvWQ.DefaultCellStyle = Mobius4CS2;
            dgvWQ.Dock = DockStyle.Fill;
            dgvWQ.Location = new System.Drawing.Point(4, 19);
            dgvWQ.Margin = new Padding(2);
            dgvWQ.Name = "dgvWQ";
            dgvWQ.RowHeadersWidth = 80;
            dgvWQ.Size = new System.Drawing.Size(708, 265);
            dgvWQ.TabIndex = 38;
            dgvWQ.RowPostPaint += dgvWQ_RowPostPaint;
            // 
            // colName
            // 
            colName.HeaderText = "Parameter";
            colName.MinimumWidth = 400;
            colName.Name = "colName";
            colName.Width = 400;
            // 
            // colIC
            // 
            colIC.HeaderText = "Initial Condition";
            colIC.MinimumWidth = 80;
            colIC.Name = "colIC";
            colIC.Width = 107;
            // 
            // frmIC_WQ
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(740, 490);
            Controls.Add(grbWQIC);
            Controls.Add(groupBox5);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            HelpButton = true;
            Margin = new Padding(5, 3, 5, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmIC_WQ";
            Tag = "240320720";
            Text = "Initial Condition for Eutrophication";
            HelpButtonClicked += frmIC_WQ_HelpButtonClicked;
            HelpRequested += frmIC_WQ_HelpRequested;
            groupBox5.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            grbWQIC.ResumeLayout(false);
            ((ISupportInitialize)dgvWQ).EndInit();
            ResumeLayout(false);
        }
    }
}
