/*
 * Provides a dialog for editing water column initial conditions, working on copies of the model's
 * water quality, algae and zooplankton modules. SetControls must run first: it makes the copies,
 * loads the parameter list and selects the model's option, and that selection fills the grid.
 * Option 0 lists editable constants through BindGrid, while options 1 and 2 list read-only
 * per-constituent averages of the spatial array wq.IC through BindWQAVG. The zero, interpolate and
 * import buttons change wq.IC, and OK runs GetControls to write the result back before notifying
 * OnRefreshData. Every method shares one row order: 19 water quality rows, then the algae groups,
 * then the zooplankton groups.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE_General;

namespace EVRALIX.EE
{
    /// <summary>
    /// Dialog for water column initial conditions. It works on copies of the model's water quality,
    /// phytoplankton and zooplankton modules, and writes them back only through GetControls.
    /// </summary>
    public class frmIC_WQ : frmBase
    {
        /// <summary>
        /// Set only by SetControls with a non-null model. While it is null, GetControls does
        /// nothing and the button handlers have no grid or module to work on.
        /// </summary>
        EVRALIX.EFDC.Model m_model;
        protected System.Windows.Forms.Form m_parent;
        /// <summary>
        /// Parameter descriptors from WaterQuality.GetParametersWQ. Entries 9 to 27 give the
        /// labels, formats and abbreviations of the 19 water quality rows.
        /// </summary>
        protected EVRALIX.EEParameter[] m_params;

        protected int nWCParams;
        protected int nWQVars;

        /// <summary>
        /// Working copy. Its IC array is the spatial field that the buttons edit, and its IC0 array
        /// mirrors the constants shown in the grid.
        /// </summary>
        protected EVRALIX.EFDC.WaterQualityModule wq;   //uses EFDC output class
        protected EVRALIX.EFDC.PhytoplanktonModule phyto;
        protected EVRALIX.EFDC.ZooplanktonModule zooph;

        /// <summary>
        /// Called by btnOK_Click after GetControls has written the edits back, so listeners see the
        /// updated model.
        /// </summary>
        private System.EventHandler OnRefreshData;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Button btnZeroICs;
        private System.Windows.Forms.Button btnSpatiallyVarying;
        private System.Windows.Forms.ComboBox cboInitialConditions;
        private System.Windows.Forms.GroupBox grbWQIC;
        private System.Windows.Forms.DataGridView dgvWQ;
        private System.Windows.Forms.Button btnImportICFiles;
        private System.Windows.Forms.ToolTip toolTipWQ;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIC;

        /// <summary>
        /// Only builds the controls. The handlers read m_model, wq, phyto and zooph, so SetControls
        /// must be called before the dialog is used.
        /// </summary>
        public frmIC_WQ()
        {
            InitializeComponent();
        }
        /// <summary>
        /// SetControls runs before OnRefreshData is stored. Setting the combo index inside it
        /// already fires the selection handler, which fills the grid.
        /// </summary>
        public frmIC_WQ(System.Windows.Forms.Form parent, EventHandler OnRefreshEventHandler, EVRALIX.EFDC.Model model, MainMenuItems item) : this()
        {
            m_parent = parent;

            SetControls(model);
            OnRefreshData = OnRefreshEventHandler;
        }

        private void InititizeData()
        {
            // nWCParams = 9 + 55 = 64. The grid rows start at m_params[9], so the first nine
            // parameters are never listed.
            nWQVars = 55;
            nWCParams = 9 + nWQVars;
            // The flag passed is the negation of IsWQ102, so that model setting decides which
            // parameter set labels rows 0 to 18.
            m_params = WaterQuality.GetParametersWQ(!m_model.WQModule.IsWQ102);
        }

        //called by external entity
        public void SetControls(EVRALIX.EFDC.Model model)
        {
            // A null model leaves every field unset, so the form stays unbound.
            if (model == null) return;
            m_model = model;
            // Each module is a new object filled by GetDataFrom from the model's module, so edits
            // made in the dialog to wq reach the model only when GetControls copies it back.
            wq = new WaterQualityModule(m_model);
            wq.GetDataFrom(m_model.WQModule);

            zooph = new ZooplanktonModule(m_model);
            zooph.GetDataFrom(m_model.ZoopModule);
            phyto = new PhytoplanktonModule(m_model);
            phyto.GetDataFrom(m_model.PhytoModule);

            InititizeData();

            // This fires cboInitialConditions_SelectedIndexChanged, which binds the grid from
            // m_params. That is why InititizeData must run before this line. On a fresh form the
            // index starts at -1, so the event always fires here.
            cboInitialConditions.SelectedIndex = model.WQModule.IWQICI;

            // Option 0, the constant option, disables all three spatial buttons. Options 1 and 2
            // enable them.
            bool bOn = cboInitialConditions.SelectedIndex == 0 ? false : true;
            btnSpatiallyVarying.Enabled = bOn;
            btnZeroICs.Enabled = bOn;
            btnImportICFiles.Enabled = bOn;
        }

        //called by external entity
        public void GetControls()
        {
            // Without a prior SetControls there is nothing to write back, and the grid is not
            // read.
            if (m_model != null)
            {
                // The spatial array is copied back only for the file-based options. In constant
                // mode the model's array is left untouched.
                if (cboInitialConditions.SelectedIndex != 0)
                    m_model.WQModule.IC = wq.IC;
                // The selected index is stored as the option number. For example, choosing the 3D
                // file option stores 2.
                wq.IWQICI = cboInitialConditions.SelectedIndex;
                if (wq.IWQICI == 0) //get all WC labels and ics
                {
                    // Grid rows 0 to 18 map one-to-one to wq.Classes[0..18] and to
                    // m_params[9..27]. Their order must match BindGrid.
                    int nParams = 19;
                    for (int n = 0; n < nParams; n++)
                    {
                        // The existing class objects are updated in place, so fields not set here
                        // keep their values.
                        WaterQualityClass c = wq.Classes[n];
                        // An empty name cell is stored as "0", not as null.
                        c.Name = dgvWQ.Rows[n].Cells[0].Value == null ? "0" : dgvWQ.Rows[n].Cells[0].Value.ToString();
                        // The abbreviation always comes from the parameter list, not from the
                        // grid, so it cannot be edited here.
                        c.Abbr = m_params[n+9].Name;
                        // An empty cell gives 0. Any other text is parsed with ParseFltSafe.
                        c.IC_Constant = dgvWQ.Rows[n].Cells[1].Value == null ? 0 : Utilities.ParseFltSafe(dgvWQ.Rows[n].Cells[1].Value.ToString());
                        wq.IC0[n] = c.IC_Constant;
                    }

                    // Algae and zooplankton constants are written straight to the model's own
                    // classes, not to the phyto and zooph copies. This loop assumes the grid has a
                    // row for every model algae class.
                    if (m_model.PhytoModule.Classes != null)
                        for (int n = 0; n < m_model.PhytoModule.Classes.Count; n++)
                        {
                            PhytoplanktonClass ph = m_model.PhytoModule.Classes[n];
                            // Algae rows follow the 19 water quality rows, so algae class n is
                            // read from grid row n + 19.
                            ph.IC_Constant = dgvWQ.Rows[n + 19].Cells[1].Value == null ? 0 : Utilities.ParseFlt(dgvWQ.Rows[n + 19].Cells[1].Value.ToString());
                            if (n + 19 < wq.IC0.Length)
                                wq.IC0[n + 19] = ph.IC_Constant;
                        }

                    if (m_model.ZoopModule != null)
                    {
                        // Zooplankton rows follow the algae rows. With 3 algae groups, for
                        // example, the first zooplankton row is 19 + 3 = 22.
                        int nOffset = 19;
                        // The offset comes from the copy's NALGAE, which must equal the number of
                        // algae rows BindGrid added for the rows to line up.
                        nOffset += phyto.NALGAE;
                        for (int n = 0; n < m_model.ZoopModule.Classes.Count; n++)
                        {
                            // A zooplankton class with no matching grid row keeps its previous
                            // constant.
                            if (n + nOffset < dgvWQ.RowCount)
                            {
                                ZooplanktonClass zo = m_model.ZoopModule.Classes[n];
                                zo.IC_Constant = dgvWQ.Rows[n + nOffset].Cells[1].Value == null ? 0 : Utilities.ParseFlt(dgvWQ.Rows[n + nOffset].Cells[1].Value.ToString());
                                // This test uses the same value as n + nOffset, so IC0 is written
                                // only when that index fits.
                                if (n + 19 + phyto.NALGAE < wq.IC0.Length)
                                    wq.IC0[n + nOffset] = zo.IC_Constant;
                            }
                        }
                    }
                }
                // This copy runs last, so the model receives the option, the constants and IC0
                // together.
                m_model.WQModule.GetDataFrom(wq); //send data back
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // The OK button's DialogResult is OK, so the form closes after this handler runs.
            GetControls();
            // Listeners receive null EventArgs.
            OnRefreshData?.Invoke(sender, null);
        }

        private void btnSpatiallyVarying_Click(object sender, System.EventArgs e)
        {
            // Labels are built in the same row order as the grid, so the interpolation dialog can
            // name each first-dimension slice of wq.IC.
            List<string> list = new List<string>();
            int nParams;
            // The range 9 to 27 gives 19 descriptions. They are followed by the algae and
            // zooplankton names, so each list position lines up with the first index of wq.IC.
            nParams = 9 + 10 + 9;
            for (int n = 9; n < nParams; ++n)
                list.Add(m_params[n].Desc);
            if (phyto.Classes != null)
            {
                for (int n = 0; n < phyto.Classes.Count; n++)
                {
                    PhytoplanktonClass c = phyto.Classes[n];
                    list.Add(c.ToString());
                }
            }
            // Unlike the algae loop, this checks the module and not its Classes list.
            if (zooph != null)
            {
                for (int n = 0; n < zooph.Classes.Count; n++)
                {
                    ZooplanktonClass c = zooph.Classes[n];
                    list.Add(c.ToString());
                }
            }
            // The dialog receives the model grid, the spatial array wq.IC and the labels, so any
            // change it makes is read back from wq.IC when the averages are rebound.
            var frm = new frmInterpClass<string>(m_model.Grid, wq.IC, list, 0, 8);
            // Centres the interpolation dialog over this form before it is shown.
            Utilities.SetControlCenter(this, frm);
            // The averages are rebound only when the interpolation dialog returns OK.
            if (frm.ShowDialog(this) == DialogResult.OK)
                BindWQAVG();
        }

        /// <summary>
        /// Each cell gets GenOpts.Def[classID] parsed as a number, and keeps its current value if
        /// that text does not parse. A classID outside wq.IC's first dimension changes nothing.
        /// </summary>
        void assignConstantIC(int classID)
        {
            // The bound test sits inside both loops, so an out-of-range classID still walks all LC
            // × KC cells without writing. For example, a 2 by 3 grid runs the test 6 times.
            for (int r = 0; r < m_model.Grid.LC; r++)
                for (int c = 0; c < m_model.Grid.KC; c++)
                    if (classID < wq.IC.GetLength(0))
                        wq.IC[classID][r][c] = Utilities.ParseFltSafe(GenOpts.Def[classID], wq.IC[classID][r][c]);
        }

        /// <summary>
        /// Although the prompt says constant values, every cell of the first NWQV constituents is
        /// set to 0 over all LC × KC cells.
        /// </summary>
        private void btnZeroICs_Click(object sender, System.EventArgs e)
        {
            // Cancel leaves wq.IC and the grid unchanged.
            if (DialogService.Show("Initializing the water column IC's to the constant values.",
                EE_Config.ApplicationName(), MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
            {
                // The constituent count comes from the model's NWQV, not from wq.IC's length. For
                // example, with NWQV = 22 on a 100 by 5 grid, 22 × 100 × 5 = 11000 cells are set
                // to 0.
                int N = m_model.WQModule.NWQV;

                for (int n = 0; n < N; n++)
                    for (int r = 0; r < m_model.Grid.LC; r++)
                        for (int c = 0; c < m_model.Grid.KC; c++)
                            wq.IC[n][r][c] = 0;
                // The grid shows averages, so it is rebound to show the zeroed values.
                BindWQAVG();
                DialogService.Show("Finished Initializing WQ variables.", EE_Config.ApplicationName(), MessageBoxButtons.OK);
            }
        }

        private void frmIC_WQ_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // The help button on the title bar and the F1 key both open the same help.
            CommonLib.ShowHelp(this);
        }

        private void frmIC_WQ_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctl = sender as Control;
            CommonLib.ShowHelp(this);
            // Marking the event handled stops it from passing on to parent controls.
            hlpevent.Handled = true;
        }
        public void BindGrid()
        {
            // Clearing first lets the method run again on each selection change without adding
            // duplicate rows.
            dgvWQ.Rows.Clear();

            string s;
            int nParams = 19;
            for (int n = 0; n < nParams; n++)
            {
                WaterQualityClass c = wq.Classes[n];
                // The label includes units, so this is the text GetControls later stores as the
                // class Name in constant mode.
                s = m_params[n + 9].NameWithUnits();
                string x = m_params[n + 9].Format;
                // The initial-condition cell holds the constant as text, and GetControls parses it
                // back.
                dgvWQ.Rows.Add(new Object[] {s, c.IC_Constant.ToString(), c.ICFLAG == 0});
                // IC0 is kept equal to the constants shown, so the two agree until the user edits
                // the grid.
                wq.IC0[n] = c.IC_Constant;
            }

            //binding is different for wq portion >19
            if (phyto.Classes != null)
                for (int n = 0; n < phyto.Classes.Count; n++)
                {
                    PhytoplanktonClass c = phyto.Classes[n];
                    // The algae label is the class text followed by its unit in parentheses.
                    s = string.Format("{0} ({1})", c.ToString(), c.UnitLabel);
                    dgvWQ.Rows.Add(new Object[] { s, c.IC_Constant.ToString(), (c.ICFLAG == 0) });

                    // The guard keeps an algae group past the end of IC0 from throwing. That group
                    // is shown in the grid but not mirrored.
                    if (n + 19 < wq.IC0.Length)
                        wq.IC0[n + 19] = c.IC_Constant;
                }

            if (zooph != null)
            {
                int nOffset = 19;
                // The zooplankton part of IC0 starts after the 19 water quality entries and the
                // NALGAE algae entries.
                nOffset += phyto.NALGAE;
                for (int n = 0; n < zooph.Classes.Count; n++)
                {
                    ZooplanktonClass c = zooph.Classes[n];
                    s = string.Format("{0} ({1})", c.ToString(), c.UnitLabel);
                    dgvWQ.Rows.Add(new Object[] { s, c.IC_Constant.ToString(), (c.ICFLAG == 0) });

                    if (n + 19 + phyto.NALGAE < wq.IC0.Length)
                        wq.IC0[n + nOffset] = c.IC_Constant;
                }
            }
            // Constant mode is the only editable view. BindGridAVG sets this column back to
            // read-only.
            dgvWQ.Columns[1].ReadOnly = false;
        }

        private void cboInitialConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // These three lines set the defaults. The branches below then adjust the import button
            // for the chosen option.
            btnSpatiallyVarying.Enabled = cboInitialConditions.SelectedIndex == 0 ? false : true;
            btnZeroICs.Enabled = cboInitialConditions.SelectedIndex == 0 ? false : true;
            btnImportICFiles.Enabled = cboInitialConditions.SelectedIndex == 0 ? false : true;

            // This overrides the line above for the import button. It is disabled again only for
            // the constant option.
            btnImportICFiles.Enabled = true;
            // Index -1, which means no selection, matches no branch, so the grid is left as it
            // was.
            if (cboInitialConditions.SelectedIndex == 0) //spatially constant, enter
            {
                BindGrid();
                btnImportICFiles.Enabled = false;
            }
            else if (cboInitialConditions.SelectedIndex == 1)  //depth-averaged IC file, run-avg values only
            {
                // The button text and tooltip name the file type that btnImportICFiles_Click will
                // open for this option.
                btnImportICFiles.Text = "Import WQICI.INP";
                toolTipWQ.SetToolTip(btnImportICFiles, "Import Existing WQICI.INP file");
                BindWQAVG();
            }
            else if (cboInitialConditions.SelectedIndex == 2)  //3D IC file, run-avg values only
            {
                btnImportICFiles.Text = "Import WQ_WCRST.INP";
                toolTipWQ.SetToolTip(btnImportICFiles, "Import Existing WQ_WCRST.INP file");
                BindWQAVG();
            }

            // The header height is re-sized because BindGridAVG may have changed the header text.
            dgvWQ.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        /// <summary>
        /// The grid shows one value per constituent, averaged from the spatial array.
        /// </summary>
        private void BindWQAVG()
        {
            // A null array becomes NWQV constituents over LC × KC, so the averaging loop below has
            // data to read.
            if (wq.IC == null)
                ArrayResize.Resize3D(ref wq.IC, m_model.WQModule.NWQV, m_model.Grid.LC, m_model.Grid.KC);
            // Cached statistics are cleared because the array may have just changed.
            wq.ICStats = null;
            // One average result is stored per first-dimension slice of wq.IC. BindGridAVG reads
            // only element 0 of each result.
            float[][] avg = new float[wq.IC.Length][];
            for (int n = 0; n < wq.IC.Length; n++)
                avg[n] = wq.WCAverage(wq.IC[n], -1, null, null, false);
            // The averages array must have at least 19 + NALGAE + the zooplankton count entries,
            // because BindGridAVG indexes it by row position.
            BindGridAVG(avg);
        }

        public void BindGridAVG(float[][] AVG)
        {
            // Clearing first lets repeated imports or edits rebuild the grid without adding
            // duplicate rows.
            dgvWQ.Rows.Clear();

            string s, f;
            int nParams = 19;
            int wqOffset = 0;
            // BindGrid does not restore this header, so it stays "Average Value" after switching
            // back to the constant option.
            dgvWQ.Columns[1].HeaderText = "Average Value";
            // The third row value depends on whether the selected option is 0.
            int icflag = cboInitialConditions.SelectedIndex;
            for (int n = 0; n < nParams; n++)
            {
                WaterQualityClass c = wq.Classes[n];
                s = m_params[n + 9].NameWithUnits();
                f = m_params[n + 9].Format;
                // Water quality rows use each parameter's own format. Algae and zooplankton rows
                // use three decimals.
                dgvWQ.Rows.Add(new Object[] { s, AVG[n][0].ToString(f), icflag == 0 });
            }

            //binding is different for wq portion >19
            if (phyto.Classes != null)
            {
                // Algae averages start right after the 19 water quality entries. For example,
                // algae group 0 reads AVG[19].
                nParams = 19;
                for (int n = 0; n < phyto.Classes.Count; n++)
                {
                    PhytoplanktonClass c = phyto.Classes[n];
                    f = "F3";
                    // The algae label comes from NameWithUnits here, while BindGrid builds the
                    // label from ToString and UnitLabel.
                    dgvWQ.Rows.Add(new Object[] { c.NameWithUnits(), AVG[n + nParams][0].ToString(f), icflag == 0 });
                }
            }

            if (zooph != null)
            {
                // The zooplankton average index starts at 19, then moves past the algae groups.
                // For example, 19 + 3 algae gives index 22.
                wqOffset = 19;
                wqOffset += phyto.NALGAE;
                for (int n = 0; n < zooph.Classes.Count; n++)
                {
                    ZooplanktonClass c = zooph.Classes[n];
                    f = "F3";
                    dgvWQ.Rows.Add(new Object[] { c.NameWithUnits(), AVG[n + wqOffset][0].ToString(f), icflag == 0 });
                }
            }

            //Initial Condities disabled, if Import formatted IC file is using 
            dgvWQ.Columns[1].ReadOnly = true;
        }

        private void btnImportICFiles_Click(object sender, System.EventArgs e)
        {
            // Each import option opens a different file type. Under option 0 this button is
            // disabled, so neither branch is expected to run.
            if (cboInitialConditions.SelectedIndex == 1)
            {
                try
                {
                    // The file dialog opens in the model folder with the depth-averaged file name
                    // already filled in.
                    OpenFileDialog fdlg = new OpenFileDialog();
                    fdlg.Title = "Import Depth Averaged Water Column WQ IC's";
                    string s = "WQ Initial Conditions File|wqici.inp|All Files (*.*)|*.*";
                    fdlg.Filter = s;
                    fdlg.FileName = "wqici.inp";
                    fdlg.InitialDirectory = FolderSettings.ModelFolder;

                    if (fdlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // The reader takes a folder and a file name, so the chosen path is split
                        // into both parts.
                        string dir = System.IO.Path.GetDirectoryName(fdlg.FileName);
                        String file = Path.GetFileName(fdlg.FileName);

                        // On a failed read, the user is told the conditions are unchanged. The
                        // grid is still rebound below and the working folder still moves to the
                        // chosen directory.
                        if (!wq.Read_WQ_ICI(dir, file, wq.IC))
                        {
                            DialogService.Show("Failed to import " + file + ". The initial conditions have not been changed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // The working folder moves to the chosen folder after the read.
                        FolderSettings.SetWorkingFolder(dir);
                    }

                    // The grid is rebound even if the file dialog was cancelled. This also
                    // refreshes the cached statistics.
                    BindWQAVG();
                }
                catch (Exception ex)
                {
                    // Any exception from the dialog, the read or the rebind is shown as a message,
                    // and the form stays open.
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (cboInitialConditions.SelectedIndex == 2)
            {
                try
                {
                    OpenFileDialog fdlg = new OpenFileDialog();
                    fdlg.Title = "Import 3D Water Column WQ IC's";
                    // The filter uses wq.WQICIFN as both the label and the file pattern.
                    string s = "WQ Initial Conditions File (" + wq.WQICIFN.ToString() + ")|" + wq.WQICIFN + "|All Files (*.*)|*.*";
                    fdlg.Filter = s;
                    // No file name is preset here. The filter alone limits the listing to
                    // wq.WQICIFN.
                    fdlg.InitialDirectory = FolderSettings.ModelFolder;

                    if (fdlg.ShowDialog(this) == DialogResult.OK)
                    {
                        string dir = System.IO.Path.GetDirectoryName(fdlg.FileName);
                        String file = Path.GetFileName(fdlg.FileName);
                        // The return value is not read, so only an exception from this read
                        // reaches the error box below.
                        wq.Read_WQWCRST(dir, file, wq.IC);
                        // The working folder moves to the folder of the chosen file, as in the
                        // depth-averaged branch.
                        FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(fdlg.FileName));
                    }

                    // The grid is rebound even if the file dialog was cancelled, as in the
                    // depth-averaged branch.
                    BindWQAVG();
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        private void dgvWQ_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Painting of each row header is passed to the shared DataGrid helper, using the
            // form's font.
            DataGrid.DataGridView_RowPostPaint(sender as DataGridView, e, this.Font);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it also releases the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The option combo lists its items in the order 0, 1, 2 that the handlers test. OK and
        /// Cancel carry dialog results, so either button closes the form when it is shown modally.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIC_WQ));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.btnImportICFiles = new System.Windows.Forms.Button();
            this.btnZeroICs = new System.Windows.Forms.Button();
            this.btnSpatiallyVarying = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.cboInitialConditions = new System.Windows.Forms.ComboBox();
            this.grbWQIC = new System.Windows.Forms.GroupBox();
            this.dgvWQ = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolTipWQ = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.grbWQIC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWQ)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(614, 450);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 37;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(499, 450);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.groupBox6);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.cboInitialConditions);
            this.groupBox5.Location = new System.Drawing.Point(13, 14);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(716, 135);
            this.groupBox5.TabIndex = 1;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Initial Conditions";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.btnImportICFiles);
            this.groupBox6.Controls.Add(this.btnZeroICs);
            this.groupBox6.Controls.Add(this.btnSpatiallyVarying);
            this.groupBox6.Location = new System.Drawing.Point(8, 65);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(700, 56);
            this.groupBox6.TabIndex = 4;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Set Spatially Varying Initial Conditions";
            // 
            // btnImportICFiles
            // 
            this.btnImportICFiles.Location = new System.Drawing.Point(512, 23);
            this.btnImportICFiles.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnImportICFiles.Name = "btnImportICFiles";
            this.btnImportICFiles.Size = new System.Drawing.Size(169, 27);
            this.btnImportICFiles.TabIndex = 4;
            this.btnImportICFiles.Text = "Import an Existing IC File";
            this.toolTipWQ.SetToolTip(this.btnImportICFiles, "File type will be based on the IC option selected.");
            this.btnImportICFiles.UseVisualStyleBackColor = true;
            this.btnImportICFiles.Click += new System.EventHandler(this.btnImportICFiles_Click);
            // 
            // btnZeroICs
            // 
            this.btnZeroICs.Location = new System.Drawing.Point(13, 22);
            this.btnZeroICs.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnZeroICs.Name = "btnZeroICs";
            this.btnZeroICs.Size = new System.Drawing.Size(170, 27);
            this.btnZeroICs.TabIndex = 3;
            this.btnZeroICs.Text = "Zero All Constituents";
            this.btnZeroICs.UseVisualStyleBackColor = true;
            this.btnZeroICs.Click += new System.EventHandler(this.btnZeroICs_Click);
            // 
            // btnSpatiallyVarying
            // 
            this.btnSpatiallyVarying.Location = new System.Drawing.Point(233, 22);
            this.btnSpatiallyVarying.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSpatiallyVarying.Name = "btnSpatiallyVarying";
            this.btnSpatiallyVarying.Size = new System.Drawing.Size(235, 27);
            this.btnSpatiallyVarying.TabIndex = 2;
            this.btnSpatiallyVarying.Text = "Assign Spatially Variable IC's";
            this.btnSpatiallyVarying.UseVisualStyleBackColor = true;
            this.btnSpatiallyVarying.Click += new System.EventHandler(this.btnSpatiallyVarying_Click);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(118, 28);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(73, 23);
            this.label11.TabIndex = 1;
            this.label11.Text = "Option:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboInitialConditions
            // 
            this.cboInitialConditions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInitialConditions.FormattingEnabled = true;
            this.cboInitialConditions.Items.AddRange(new object[] {
            "Spatially Constant",
            "Horizontally Varying, Depth Averaged (WQICI.INP)",
            "Horizontally and Vertically Varying (WQ_WCRST.INP)"});
            this.cboInitialConditions.Location = new System.Drawing.Point(193, 28);
            this.cboInitialConditions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboInitialConditions.Name = "cboInitialConditions";
            this.cboInitialConditions.Size = new System.Drawing.Size(365, 23);
            this.cboInitialConditions.TabIndex = 2;
            this.cboInitialConditions.SelectedIndexChanged += new System.EventHandler(this.cboInitialConditions_SelectedIndexChanged);
            // 
            // grbWQIC
            // 
            this.grbWQIC.Controls.Add(this.dgvWQ);
            this.grbWQIC.Location = new System.Drawing.Point(13, 155);
            this.grbWQIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbWQIC.Name = "grbWQIC";
            this.grbWQIC.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbWQIC.Size = new System.Drawing.Size(716, 287);
            this.grbWQIC.TabIndex = 38;
            this.grbWQIC.TabStop = false;
            this.grbWQIC.Text = "Water Column Eutrophication Initial Conditions";
            // 
            // dgvWQ
            // 
            this.dgvWQ.AllowUserToAddRows = false;
            this.dgvWQ.AllowUserToDeleteRows = false;
            this.dgvWQ.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvWQ.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dgvWQ.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWQ.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colIC});
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvWQ.DefaultCellStyle = cellStyle;
            this.dgvWQ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWQ.Location = new System.Drawing.Point(4, 19);
            this.dgvWQ.Margin = new System.Windows.Forms.Padding(2);
            this.dgvWQ.Name = "dgvWQ";
            this.dgvWQ.RowHeadersWidth = 80;
            this.dgvWQ.Size = new System.Drawing.Size(708, 265);
            this.dgvWQ.TabIndex = 38;
            this.dgvWQ.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvWQ_RowPostPaint);
            // 
            // colName
            // 
            this.colName.HeaderText = "Parameter";
            this.colName.MinimumWidth = 400;
            this.colName.Name = "colName";
            this.colName.Width = 400;
            // 
            // colIC
            // 
            this.colIC.HeaderText = "Initial Condition";
            this.colIC.MinimumWidth = 80;
            this.colIC.Name = "colIC";
            this.colIC.Width = 107;
            // 
            // frmIC_WQ
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(740, 490);
            this.Controls.Add(this.grbWQIC);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIC_WQ";
            this.Tag = "240320720";
            this.Text = "Initial Condition for Water Quality";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmIC_WQ_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmIC_WQ_HelpRequested);
            this.groupBox5.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.grbWQIC.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvWQ)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
