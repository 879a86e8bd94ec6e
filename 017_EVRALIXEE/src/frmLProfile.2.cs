using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EEChart;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Graphics;
using Parameters = EVRALIX.Common.Enums.Parameters;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {

        public int LPOpt
        {
            get { return m_LPOpt; }
            set 
            { 
                // 0 selects a drape file, 1 a fixed I, 2 a fixed J, 3 the selected cells. Any
                // other value unchecks rdbFile and checks nothing else.
                m_LPOpt = value;
                if (m_LPOpt == 0)
                {
                    rdbFile.Checked = true;
                    // m_drapefile must be set before LPOpt is assigned 0, or the text box shows
                    // the old path.
                    txtDrape.Text = m_drapefile;
                }
                else
                {
                    rdbFile.Checked = false;
                    if (m_LPOpt == 1) rdbUseI.Checked = true;
                    else if (m_LPOpt == 2) rdbUseJ.Checked = true;
                    else if (m_LPOpt == 3) rdbSelectedCells.Checked = true;
                }
            }
        }

        private void SetIJControl(int ij)
        {
            // NumericUpDown.Value throws outside Minimum..Maximum, so the control gets a clamped
            // copy. m_IJin keeps the value as given.
            nudIJ.Value = Math.Min(Math.Max(ij, nudIJ.Minimum), nudIJ.Maximum);
        }

        #region Constructor



        public frmLProfile(Model model, ModelManager manager, int timeId, object parent = null, bool b2DV = false, List<Cell> listCells = null)
        {
            InitializeComponent();
            Common.Graphics.Icons.Bind(this,
                (btnCopy, "copy"),
                (btnPaste, "paste"),
                (btnImport, "import"),
                (btnExport, "export"),
                (btnAdd, "chevron-left"),
                (btnDelete, "chevron-right"));
            Common.Graphics.Icons.Bind(this,
                (btnInsert, "add-row", Common.Graphics.IconPalette.Positive),
                (toolStripButton1, "delete", Common.Graphics.IconPalette.Destructive));
            Common.Graphics.Icons.ApplyDialogIcon(this);
            dgvCells.AutoGenerateColumns = false;
            dgvCells.TopLeftHeaderCell.Value = "No.";
            this.Load += new EventHandler(frm_Load);
            backgroundWorker1.Dispose();
            backgroundWorker1.DoWork += backgroundWorker1_DoWork;
            backgroundWorker1.WorkerReportsProgress = true;

            is2DVPlot = b2DV;

            m_manager = manager;

            m_model = model;
            // The upper bound is the larger of IC and JC, so a stored row or column index on
            // either axis fits before the radio buttons narrow it. The Math.Max with Minimum keeps
            // Maximum from falling below Minimum.
            nudIJ.Maximum = Math.Max(nudIJ.Minimum, Math.Max(m_model.Grid.IC, m_model.Grid.JC));
            GetListCells(model, listCells);
            BindCelGrid();
            if (parent is EVRALIX.frmPlotEEChart)
            {
                m_parent = parent as Form;
                m_chart = (parent as frmPlotEEChart).EFDC_Chart;
            }
            else if (parent is EFDCChart)
            {
                m_chart = parent as EFDCChart;
            }

            m_profiles = new List<ChartProfile>();              
            if (m_chart != null)
            {
                for (int i = 0; i < m_chart.Profiles.Count; i++)
                {
                    ChartProfile prof = new ChartProfile(m_chart, i, m_model);

                    prof.ApplySetting(m_chart.Profiles[i]);

                    m_profiles.Add(prof);
                }

                m_drapefile = m_chart.DrapeFile;

                // LPOpt comes after m_drapefile so that option 0 fills txtDrape with the chart's
                // file.
                LPOpt = m_chart.LPOpt;

                IJin = m_chart.IJin;
            }
            else
            {
                m_drapefile = m_model.DrapeFile;
                LPOpt = m_model.LPOpt;
                IJin = m_model.IJin;
            }

            switch (LPOpt)
            {
                case 0: rdbFile.Checked = true; break;
                case 1: rdbUseI.Checked = true; break;
                case 2: rdbUseJ.Checked = true; break;
                case 3: rdbSelectedCells.Checked = true; break;
            }

            chkTolWid.Checked = false;
            txtLPTToleranceWid.Text = m_model.Grid.GetMaxDXDY().ToString();

            grpTime.Enabled = false;
            txtTime.Text = manager.TimeString("", "");

            txtModel.Text = m_model.RunID;

            List<object> modelComparer = new List<object>();
            // The model being plotted is left out of the comparison list.
            foreach (Model model1 in m_manager.Models)
            {
                if (model1 != model)
                {
                    modelComparer.Add(model1);
                }
            }
            cbxCompareModel.DataSource = modelComparer;
            chkCompareModel.Checked = false;
            // Comparison is offered only when the manager holds more than one model.
            chkCompareModel.Enabled = m_manager.Models.Count > 1;
            cbxCompareModel.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.DataSource = EnumHelper.GetDescriptionOfType(typeof(EFDC.ComposeType));
            // Default is compare the Same grid profile.
            chkSameGrid.Checked = true;
            chkSameGrid.Enabled = chkCompareModel.Checked;
            btnProperties.Visible = false;
            section = b2DV ? "2DVView" : "LProfile";
            propertiesToolStripMenuItem.Visible = is2DVPlot;
            ucParamOpts = new EVRALIX.ucParameterOptions();
            ucParamOpts.Model = m_model;
            ucParamOpts.IsVPPlot = is2DVPlot;
            ucParamOpts.IsLayerVisible = !is2DVPlot;
            ucParamOpts.Location = new Point(gap, grpGroup.Top + grpGroup.Height + gap);
            ucParamOpts.Width = grpGroup.Width;
            ucParamOpts.Visible = true;
            grpParams.Controls.Add(ucParamOpts);

            BindGroups();

            grpParams.Width = grpGroup.Width + gap * 2;
            Width = grpParams.Left + grpParams.Width + border;
            btnUpdate.Visible = false;
            SetToolTips();
            GetProfiles();           
            BindlistParams();
            if(m_profiles.Count > 0)
            {
                // Profiles and list items share one order, and BindlistParams must leave an item
                // selected. A SelectedIndex of -1 would fail this lookup.
                m_profile = m_profiles[lstParam.SelectedIndex];
                if(m_profile != null && m_profile.Binding.Kind == ChartFieldKind.Compare)
                {
                    m_kind = m_profile.Binding.CompareOp;
                }
            }
            SetSelectedCellsControl(rdbSelectedCells.Checked);
            try
            {
                // The index assumes ComposeType values match the order of the description list. An
                // out-of-range value throws and is ignored, leaving the default selection.
                cbxCompareOptions.SelectedIndex = (int)m_kind;
            }
            catch
            {
            }

            // These fields snapshot the path settings as first shown. m_shownCells is a separate
            // list, so later edits to m_listCells do not reach it.
            m_shownLPOpt = m_LPOpt;
            m_shownIJin = m_IJin;
            m_shownDrapefile = m_drapefile;
            if(m_listCells != null)
            {
                m_shownCells = new List<Cell>(m_listCells);
            }
        }

        private void UpdateProfiles(EEChart.ChartFieldBinding binding, EFDC_Layer carrier, ChartProfile profile)
        {
            if (profile == null || binding == null) return;
            profile.Binding = binding;
            profile.RenderCarrier = carrier;
            if (binding.Kind == ChartFieldKind.LPT)
            {
                profile.ShowGrid = false;
            }
            // The title depends on m_kind, so the compare option must already be current.
            // binding.Name then copies the finished title, which is why this line comes first.
            profile.Title = profile.GetName(m_kind, is2DVPlot, m_model);

            binding.Name = profile.Title;

            // With no parameter selected this returns before the profile is added to m_profiles.
            // The binding and title are still written onto the profile object.
            if (m_par == null) return;

            if (m_par.ID == Parameters.USER_VIEWS)
                profile.Precision = binding.Format;

            if (binding.Parameter != null && binding.Parameter.ID == Parameters.CUR)
            {
                profile.ShowGrid = false;
                profile.VelProfile.GetProfileSettings(m_model, profile);
            }
            if (m_profiles != null)
            {
                if (m_par.ID == Parameters.BOT_DIA || m_par.ID == Parameters.SND_SED || m_par.ID == Parameters.MUD_SED)
                {
                    profile.isSingleColor = true;
                }
                m_profiles.Add(profile);
            }
        }
        private void SetToolTips()
        {
            System.Windows.Forms.ToolTip toolTip1 = new System.Windows.Forms.ToolTip();
            toolTip1.SetToolTip(this.btnUp, "Move selected parameter to up");
            toolTip1.SetToolTip(this.btnDown, "Move selected parameter to down");
            toolTip1.SetToolTip(this.btnLoad, "Load layout settings form a File");
            toolTip1.SetToolTip(this.btnSave, "Save the current layout settings to a File");
            toolTip1.SetToolTip(this.btnDelete, "Remove the current selected parameter");
            toolTip1.SetToolTip(this.btnProperties, "Change properties of the current selected parameter");
            toolTip1.SetToolTip(this.btnUpdate, "Update all the current settings to the current selected parameter");
            toolTip1.SetToolTip(this.btnAdd, "Add parameter to plot");
        }
        #endregion Constructor
        #region Auto Select Binded values

        private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            EVRALIX.Common.Enums.Group grpSelected = GetSelectedGroup();
            if (cbxGroups.SelectedItem != null)
            {
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                BindWCOptions(grpSelected);
                if(grpSelected == EVRALIX.Common.Enums.Group.USER_VIEWS)
                {
                    Dictionary<int, string> userviews = new Dictionary<int, string>();
                    for(int i = 0; i < m_model.Results.OutputArray.ListArray.Count; i ++)
                    {
                        EFDCArray oa = m_model.Results.OutputArray.ListArray[i];
                        // Integer arrays are left out, so keys are positions in ListArray and may
                        // skip numbers. GetClassIdxbyKey later returns that key as the class
                        // option.
                        if(oa.Type != EFDC.Type.Integer)
                        {
                            userviews.Add(i, oa.ID);
                        }
                    }
                    cbxParameters.DataSource = new BindingSource(userviews, null);
                    cbxParameters.DisplayMember = "Value";
                    cbxParameters.ValueMember = "Key";
                }
                else
                {
                    cbxParameters.DataSource = m_model.Parameters.GetQuatities(grpSelected, is2DVPlot ? EFDC.Parameter.Parameter.VIEW_2DV : EFDC.Parameter.Parameter.VIEW_LP);
                }
                Cursor = System.Windows.Forms.Cursors.Default;
            }
            else
            {
                cbxParameters.DataSource = null;
            }
            // The abbreviation width is only set for the WQ_CON group.
            cbxParameters.GetAbbrWidth(grpSelected == EVRALIX.Common.Enums.Group.WQ_CON);
        }

        private void BindWQOpt(EEChart.ChartFieldBinding binding)
        {
            if (binding == null) return;
            EFDC.Parameter.Parameter par = cbxParameters.SelectedItem as EFDC.Parameter.Parameter;
            if (par == null) return;
            Parameters id = par.ID;
            switch (id)
            {
                // Dissolved-oxygen concentration also restores its cutoff; toxic parameters
                // restore only the option.
                case Parameters.WQ_CON:
                            ucParamOpts.LoadWQDOOption((int)binding.Request.WQOption, binding.Request.DOCutoff); break;
                case Parameters.TOX_C_DIS:
                case Parameters.TOX_C_PAR:
                case Parameters.TOX_C_TOT:
                    ucParamOpts.LoadWQOpt((int)binding.Request.WQOption); break;
            }
        }

        /// <summary>
        /// Bind the Class index
        /// </summary>
        private void SetClassIdx(EEChart.ChartFieldBinding binding)
        {
            if (binding.Parameter == null) return;
            if (binding.Parameter.ID == Parameters.USER_VIEWS)
            {
                // For user views the class option is the ListArray key, so it selects the array in
                // cbxParameters, not a class.
                cbxParameters.SelectedValue = binding.Request.ClassOption;
                return;
            }
            ucParamOpts.LoadClassOption(binding.Parameter, (int)binding.Request.ClassOption);
            ucParamOpts.LoadToxicOption((int)binding.Request.ToxicOption);
        }

        /// <summary>
        /// Bind the layer or layer indexes
        /// </summary>
        private void SetLayerIdx(EEChart.ChartFieldBinding binding)
        {
            if (binding.Parameter == null) return;
            ucParamOpts.LoadLayerOption(binding.Parameter, (int)binding.Request.LegacyLayerOption(), binding.Request.LegacyLevel());
            chkFixedTime.Checked = binding.FixedTime;
            // Time controls are editable only when the binding uses a fixed time.
            txtTime.Enabled = chkFixedTime.Checked;
            scrollbarTime.Enabled = chkFixedTime.Checked;
        }

        #endregion
        #region Event Handlers
        private int GetClassIdxbyKey()
        {
            try
            {
                // A hidden combo box or no selection gives 0. An item that is not an int/string
                // pair fails the cast and gives -1.
                if (!cbxParameters.Visible || cbxParameters.SelectedItem == null) return 0;
                KeyValuePair<int, string> id = (KeyValuePair<int, string>)cbxParameters.SelectedItem;
                return id.Key;
            }
            catch (Exception) { return -1; }

        }

        private void rdbUseI_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbUseI.Checked)
            {
                txtDrape.Enabled = false;
                btnBrowse.Enabled = false;
                nudIJ.Enabled = true;
                label1.Text = "Specify I:";
                // The value is reset to 1 before Maximum is lowered. NumericUpDown would otherwise
                // clamp an out-of-range value down to IC, not to 1.
                if (nudIJ.Value > m_model.Grid.IC) nudIJ.Value = 1;
                nudIJ.Maximum = m_model.Grid.IC;
            }
            SetSelectedCellsControl(rdbSelectedCells.Checked);
        }

        private void rdbUseJ_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbUseJ.Checked)
            {
                txtDrape.Enabled = false;
                btnBrowse.Enabled = false;
                nudIJ.Enabled = true;
                label1.Text = "Specify J:";
                // Same reset as for I: a value beyond JC becomes 1 before Maximum shrinks to JC.
                if (nudIJ.Value > m_model.Grid.JC) nudIJ.Value = 1;
                nudIJ.Maximum = m_model.Grid.JC;
            }
            SetSelectedCellsControl(rdbSelectedCells.Checked);
        }


        #endregion

        #region Plots
        private EFDC.Parameter.Parameter GetSelectedParameter()
        {
            // For user views the combo box holds key/value pairs, not parameters, so the shared
            // USER_VIEWS parameter is taken from the model.
            return GetSelectedGroup() != EVRALIX.Common.Enums.Group.USER_VIEWS ? (EFDC.Parameter.Parameter)this.cbxParameters.SelectedItem :
                (EFDC.Parameter.Parameter)m_model.GetParameter(Parameters.USER_VIEWS);
        }

        private void cbxParameters_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_model == null || cbxParameters.SelectedItem == null) return;
            EVRALIX.Common.Enums.Group grp = GetSelectedGroup();
            EFDC.Parameter.Parameter par = grp != EVRALIX.Common.Enums.Group.USER_VIEWS ? (EFDC.Parameter.Parameter)this.cbxParameters.SelectedItem :
                (EFDC.Parameter.Parameter)m_model.GetParameter(Parameters.USER_VIEWS);
            // The USER_VIEWS parameter is one shared model object. Its name is set to the combo
            // text so it follows the array picked in the box.
            if (m_par != null && m_par.Group == EVRALIX.Common.Enums.Group.USER_VIEWS)
            {
                m_par.Name = cbxParameters.Text;
            }
            this.m_par = par;
            DisplayViewOption(par.ID);
            if (m_profile != null && m_profile.Binding != null)
            {
                if (grp != EVRALIX.Common.Enums.Group.USER_VIEWS)SetClassIdx(m_profile.Binding);
                if (!is2DVPlot) SetLayerIdx(m_profile.Binding);
            }

        }

        /// <summary>
        /// Returns false when an existing profile already shows the same field: same parameter
        /// object, layer option, WQ, ice, class, toxic option and kind. Two Compare bindings count
        /// as duplicates only when Model and CompareModel also match. An empty list always returns
        /// true.
        /// </summary>
        public bool IsValidLayer(List<ChartProfile> m_profiles, EEChart.ChartFieldBinding binding)
        {
            bool bRet = false;
            foreach (ChartProfile cp in m_profiles)
            {
                EEChart.ChartFieldBinding beb = cp.Binding;
                bRet = beb != null && beb.Parameter == binding.Parameter
                    && beb.Request.LegacyLayerOption() == binding.Request.LegacyLayerOption()
                    && beb.Request.WQOption == binding.Request.WQOption
                    && beb.Request.UseIce == binding.Request.UseIce
                    && beb.Request.ClassOption == binding.Request.ClassOption
                    && beb.Request.ToxicOption == binding.Request.ToxicOption
                    && beb.Kind == binding.Kind;
                bool bCSame = beb != null && beb.Kind == EVRALIX.EEChart.ChartFieldKind.Compare && binding.Kind == EVRALIX.EEChart.ChartFieldKind.Compare;
                if (bRet && bCSame && beb.Model == binding.Model && beb.CompareModel == binding.CompareModel)
                {
                    return false;
                }
                else if (bRet && (!bCSame))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
