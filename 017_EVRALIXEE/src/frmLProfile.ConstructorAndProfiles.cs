/*
 * Runs the profile-chart dialog: setting up its controls, turning the chosen parameter options
 * into chart profiles, and keeping the profile list. The constructor reads existing profiles and
 * path settings from the parent chart, or from the model when there is no chart. It then fills the
 * group and parameter combos and the parameter options control, and records the settings shown at
 * open. Picking a group fills the parameter combo, and picking a parameter lays out the option
 * panels and loads the current profile's binding into them. btnAdd_Click builds a
 * ChartFieldBinding with a FieldRequest from the controls, drops duplicates through IsValidLayer,
 * and UpdateProfiles appends the new ChartProfile to m_profiles; m_par, m_profile, m_kind and
 * is2DVPlot are shared along this path.
 */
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

        /// <summary>
        /// Path option: 0 uses the drape file, 1 a fixed I, 2 a fixed J, 3 the selected cells.
        /// Checking a radio button here also raises its CheckedChanged handler, which enables or
        /// disables the matching inputs.
        /// </summary>
        public int LPOpt
        {
            get { return m_LPOpt; }
            set 
            { 
                m_LPOpt = value;
                // Option 0 also puts the stored drape file name in the text box, so m_drapefile
                // must be set before this property.
                if (m_LPOpt == 0)
                {
                    rdbFile.Checked = true;
                    txtDrape.Text = m_drapefile;
                }
                else
                {
                    rdbFile.Checked = false;
                    // A value above 3 only unchecks the file radio button and checks no other.
                    if (m_LPOpt == 1) rdbUseI.Checked = true;
                    else if (m_LPOpt == 2) rdbUseJ.Checked = true;
                    else if (m_LPOpt == 3) rdbSelectedCells.Checked = true;
                }
            }
        }

        /// <summary>
        /// The field keeps the raw value while nudIJ shows a clamped copy, so the two can differ.
        /// For example, with a range of 1 to 50, setting 80 keeps 80 here while the box shows 50.
        /// </summary>
        public int IJin
        {
            get { return m_IJin; }
            set { m_IJin = value; SetIJControl(value); }
        }

        /// <summary>
        /// The layer manager the caller hands in; the caller takes it back as the model's profile layers.
        /// </summary>
        public EFDCLayerManager Layers { get; set; }

        private void SetIJControl(int ij)
        {
            // Clamps into the control's range because assigning NumericUpDown.Value outside
            // Minimum..Maximum throws.
            nudIJ.Value = Math.Min(Math.Max(ij, nudIJ.Minimum), nudIJ.Maximum);
        }

        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }
        public void AddControls()
        {
            try
            {
                CreateGraphics();
                // Icon size is one and a half font heights, truncated, plus the strip's vertical
                // margin. For example, FontHeight 15 gives 22, and with a margin of 2 the icons
                // are 24 pixels.
                int iconSize = (int)(FontHeight * 1.5) + toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new System.Drawing.Size(iconSize, iconSize);
                Common.Graphics.Icons.Refresh(this);
                toolStrip1.Height = iconSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                // A sizing failure is reported and swallowed, so the form still opens with default
                // icon sizes.
                Sentry.SentrySdk.CaptureException(ex);
            }

        }
        #region Constructor
        private void GetListCells(EFDC.Model model, List<Cell> listCells = null)
        {
            // A null or empty list leaves m_listCells as it was. Otherwise a new list is made, so
            // later edits don't change the caller's list.
            if (listCells == null || listCells.Count == 0) return;
            m_listCells = new List<Cell>(listCells);            
        }



        /// <summary>
        /// The order matters: the chart is resolved from the parent first, then the profiles and
        /// path settings are read, then the controls are filled, then m_kind is chosen, and finally
        /// the shown settings are recorded.
        /// </summary>
        public frmLProfile(Model model, ModelManager manager, EFDCLayerManager layers, int timeId, object parent = null, bool b2DV = false, List<Cell> listCells = null)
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
            Layers = layers;

            m_model = model;
            nudIJ.Maximum = Math.Max(nudIJ.Minimum, Math.Max(m_model.Grid.IC, m_model.Grid.JC));
            GetListCells(model, listCells);
            BindCelGrid();
            // A plot window gives both the owning form and its chart, a bare EFDCChart gives only
            // the chart, and any other parent leaves m_chart null, so the settings then come from
            // the model.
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
                    // Each chart profile is rebuilt with its index and then takes the chart's
                    // stored settings.
                    ChartProfile prof = new ChartProfile(m_chart, i, m_model);

                    prof.ApplySetting(m_chart.Profiles[i]);
                    // A profile the plot holds only as a view layer gets its binding from it.
                    if (prof.Binding == null && prof.ViewLayer is EFDC_Layer viewLayer)
                        prof.Binding = EEChart.ChartFieldBinding.FromLayer(viewLayer, m_model);

                    m_profiles.Add(prof);
                }

                m_drapefile = m_chart.DrapeFile;

                // Set after m_drapefile so the LPOpt setter shows the correct drape file for
                // option 0.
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
            // Tolerance width defaults to the grid's largest cell size in DX or DY.
            txtLPTToleranceWid.Text = m_model.Grid.GetMaxDXDY().ToString();

            grpTime.Enabled = false;
            txtTime.Text = manager.TimeString("", "");

            txtModel.Text = m_model.RunID;

            // The comparison list holds every other model, excluding this one by reference. The
            // compare checkbox is enabled only when the manager has more than one model.
            List<object> modelComparer = new List<object>();
            foreach (Model model1 in m_manager.Models)
            {
                if (model1 != model)
                {
                    modelComparer.Add(model1);
                }
            }
            cbxCompareModel.DataSource = modelComparer;
            chkCompareModel.Checked = false;
            chkCompareModel.Enabled = m_manager.Models.Count > 1;
            cbxCompareModel.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.DataSource = Utilities.GetDescriptionOfType(typeof(EFDC.ComposeType));
            // Default is compare the Same grid profile.
            chkSameGrid.Checked = true;
            chkSameGrid.Enabled = chkCompareModel.Checked;
            btnProperties.Visible = false;
            // The settings section key depends on the mode: "2DVView" for the 2DV plot and
            // "LProfile" otherwise.
            section = b2DV ? "2DVView" : "LProfile";
            propertiesToolStripMenuItem.Visible = is2DVPlot;
            ucParamOpts = new EVRALIX.ucParameterOptions();
            ucParamOpts.Model = m_model;
            ucParamOpts.IsVPPlot = is2DVPlot;
            ucParamOpts.IsLayerVisible = !is2DVPlot;
            // The options control sits one gap below grpGroup and is as wide as it.
            ucParamOpts.Location = new Point(gap, grpGroup.Top + grpGroup.Height + gap);
            ucParamOpts.Width = grpGroup.Width;
            ucParamOpts.Visible = true;
            grpParams.Controls.Add(ucParamOpts);

            BindGroups();

            grpParams.Width = grpGroup.Width + gap * 2;
            Width = grpParams.Left + grpParams.Width + border;
            btnUpdate.Visible = false;
            SetToolTips();
            // GetProfiles sets m_kind from the comparison profiles before the list is bound and
            // the first selection is read.
            GetProfiles();           
            BindlistParams();
            if(m_profiles.Count > 0)
            {
                // The profile chosen for editing is the one at the list's selected index after
                // BindlistParams.
                m_profile = m_profiles[lstParam.SelectedIndex];
                if(m_profile != null && m_profile.Binding.Kind == ChartFieldKind.Comparison)
                {
                    m_kind = (EFDC.ComposeType)m_profile.Binding.CompareOp;
                }
            }
            SetSelectedCellsControl(rdbSelectedCells.Checked);
            try
            {
                // The enum value is used directly as the list index. An index the list can't take
                // is swallowed by the empty catch, leaving the combo's selection as it was.
                cbxCompareOptions.SelectedIndex = (int)m_kind;
            }
            catch
            {
            }

            // Snapshot of the path option, I/J index, drape file and cells as first shown. The
            // cell copy is made only when a cell list was given.
            m_shownLPOpt = m_LPOpt;
            m_shownIJin = m_IJin;
            m_shownDrapefile = m_drapefile;
            if(m_listCells != null)
            {
                m_shownCells = new List<Cell>(m_listCells);
            }
        }

        /// <summary>
        /// Each comparison profile overwrites m_kind in turn, so the last one wins. For example,
        /// profiles with operators A then B leave m_kind as B.
        /// </summary>
        private void GetProfiles()
        {
            if (m_profiles == null)
            {
                m_profiles = new List<ChartProfile>();
            }              
            foreach (ChartProfile profile in m_profiles)
            {
                if (profile.Binding != null && profile.Binding.Kind == ChartFieldKind.Comparison)
                {
                    m_kind = (EFDC.ComposeType)profile.Binding.CompareOp;
                }
            }                        
        }

        /// <summary>
        /// The view layer the plot windows draw a profile from (frmPlotLP and the chart legend read
        /// ChartProfile.ViewLayer): the binding's carrier when it has one, else a layer on the
        /// binding's model, parameter, request and time settings.
        /// </summary>
        private static EFDC_Layer ViewLayerOf(EEChart.ChartFieldBinding binding, EFDC_Layer carrier)
        {
            // The render carrier is used when present. Otherwise a new layer copies the binding's
            // id, model, parameter, name, request and time settings.
            return carrier ?? new EFDC_Layer(binding.LayerId, binding.Model, binding.Parameter, binding.Name)
            {
                Request = binding.Request,
                FixedTime = binding.FixedTime,
                TimeIdx = binding.TimeIdx,
            };
        }

        /// <summary>
        /// Attaches the binding, carrier and view layer to the profile, then titles it with m_kind
        /// and the mode. It copies the title back to binding.Name, so the binding and the profile
        /// share one label.
        /// </summary>
        private void UpdateProfiles(EEChart.ChartFieldBinding binding, EFDC_Layer carrier, ChartProfile profile)
        {
            if (profile == null || binding == null) return;
            profile.Binding = binding;
            profile.RenderCarrier = carrier;
            profile.ViewLayer = ViewLayerOf(binding, carrier);
            if (binding.Kind == ChartFieldKind.ParticleTracking)
            {
                profile.ShowGrid = false;
            }
            profile.Title = profile.GetName((ChartCompareOp)m_kind, is2DVPlot, m_model);

            binding.Name = profile.Title;

            // With no selected parameter the profile is configured but is not added to m_profiles.
            if (m_par == null) return;

            // For output arrays the display precision comes from the binding's format, which
            // btnAdd_Click sets to "0.000e-0".
            if (m_par.ID == Parameters.EFDCArrays)
                profile.Precision = binding.Format;

            // Current profiles hide the grid and take their velocity-profile settings from the
            // model.
            if (binding.Parameter != null && binding.Parameter.ID == Parameters.Currents)
            {
                profile.ShowGrid = false;
                profile.VelProfile.GetProfileSettings(m_model, profile);
            }
            if (m_profiles != null)
            {
                // The single-colour check reads m_par, the parameter selected in the dialog,
                // rather than binding.Parameter.
                if (m_par.ID == Parameters.Bed_D50 || m_par.ID == Parameters.Bed_FracSnd || m_par.ID == Parameters.Bed_FracSed)
                {
                    profile.isSingleColor = true;
                }
                m_profiles.Add(profile);
            }
        }
        private void SetToolTips()
        {
            // A new ToolTip is created on each call and is attached to the buttons.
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
        /// <summary>
        /// SelectedItem must be the KeyValuePair&lt;Group, string&gt; entry bound by BindGroups.
        /// Unboxing a null selection throws.
        /// </summary>
        private Common.Enums.Group GetSelectedGroup()
        {
            return ((KeyValuePair<Common.Enums.Group, String>)cbxGroups.SelectedItem).Key;
        }
        /// <summary>
        /// The 2DV mode and the profile mode offer different group lists. Both are shown by their
        /// text (Value) and keyed by the Group (Key).
        /// </summary>
        private void BindGroups()
        {
            if (m_model == null) return;
            if (is2DVPlot)
            {

                cbxGroups.DataSource = new BindingSource(m_model.Parameters.QuantityGroupsView2DV(), null);
            }
            else
            {
                cbxGroups.DataSource = new BindingSource(m_model.Parameters.QuantityGroupsLProfile(), null);
            }
            cbxGroups.DisplayMember = "Value";
            cbxGroups.ValueMember = "Key";
            EVRALIX.Common.Enums.Group grpSelected = GetSelectedGroup();
        }

        /// <summary>
        /// Refills the parameter combo for the chosen group. The wait cursor is restored only on
        /// the non-null path, the same path that sets it.
        /// </summary>
        private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            EVRALIX.Common.Enums.Group grpSelected = GetSelectedGroup();
            if (cbxGroups.SelectedItem != null)
            {
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                BindWCOptions(grpSelected);
                if(grpSelected == EVRALIX.Common.Enums.Group.EFDCArrays)
                {
                    Dictionary<int, string> userviews = new Dictionary<int, string>();
                    for(int i = 0; i < m_model.Results.OutputArray.ListArray.Count; i ++)
                    {
                        EFDCArray oa = m_model.Results.OutputArray.ListArray[i];
                        // Keys are positions in ListArray (the arrays hold no data type to leave the
                        // integer ones out by). GetClassIdxbyKey later returns that key as the
                        // class option.
                        if(oa != null)
                        {
                            // Null array entries are skipped, so the keys can have gaps. For
                            // example, arrays [A, null, C] give keys 0 and 2, and key 2 still
                            // points at C.
                            userviews.Add(i, oa.ID);
                        }
                    }
                    cbxParameters.DataSource = new BindingSource(userviews, null);
                    cbxParameters.DisplayMember = "Value";
                    cbxParameters.ValueMember = "Key";
                }
                else
                {
                    // The parameters are filtered by the view flag for the current mode, 2DV or
                    // profile.
                    cbxParameters.DataSource = m_model.Parameters.GetQuatities(grpSelected, is2DVPlot ? EFDC.Parameter.Parameter.VIEW_2DV : EFDC.Parameter.Parameter.VIEW_LP);
                }
                Cursor = System.Windows.Forms.Cursors.Default;
            }
            else
            {
                cbxParameters.DataSource = null;
            }
            // The abbreviation width is sized with the water-quality flag for that group.
            cbxParameters.GetAbbrWidth(grpSelected == EVRALIX.Common.Enums.Group.WaterQuality);
        }

        /// <summary>
        /// Resets the optional panels, shows the options for the parameter, stacks the tracking
        /// options below them when needed, moves the buttons to the resulting y, then resizes
        /// grpParams, the splitter and the form.
        /// </summary>
        private void DisplayViewOption(EVRALIX.Common.Enums.Parameters parId)
        {
            EFDC.Parameter.Parameter parameter =  m_model.GetParameter(parId);
            grpSEDZLJ.Visible = false;
            cbxParameters.Enabled = true;
            grpLPTOptions.Visible = false;
            grpLPTOptions.Left = gap;
            ucParamOpts.IsVPPlot = is2DVPlot;
            ucParamOpts.IsLayerVisible = !is2DVPlot;
            ucParamOpts.Location = new Point(gap, grpGroup.Top + grpGroup.Height + gap);
            ucParamOpts.Width = grpGroup.Width;
            if (parId == Parameters.EFDCArrays)
            {
                // For output arrays, the selected array's key picks the class, and that class's
                // variable layer count tells the options control how many layers to offer. It
                // stays 0 when the parameter isn't an EFDCArrays.
                int k = this.GetClassIdx();
                int sed = 0;

                if (parameter is EFDCArrays)
                {
                    sed = (parameter as EFDCArrays).VariableLayerCount(k);
                }

                ucParamOpts.DisplayForParameter(parameter, sed);
            }
            else
            {
                ucParamOpts.DisplayForParameter(parameter);
            }
            // y is the first free position below the options control, and the buttons are placed
            // there.
            int y = ucParamOpts.Top + ucParamOpts.OptionsHeight + gap;

            if (parameter != null && parameter.Group == EVRALIX.Common.Enums.Group.LPT)
            {
                grpLPTOptions.Top = ucParamOpts.Top;
                grpLPTOptions.Visible = true;
                // Tracking parameters reset the history time options to 0, 0. They then load the
                // tolerance from the current binding only when that binding is particle tracking
                // or oil spill.
                SetHisTimeOpts(0, 0);
                if (m_binding != null)
                {
                    if (m_binding.Kind == ChartFieldKind.ParticleTracking || m_binding.Kind == ChartFieldKind.OilSpill)
                    {
                        txtLPTToleranceWid.Text = m_binding.ToleranceWidth.ToString();
                        chkTolWid.Checked = m_binding.UseTolerance;
                    }
                }
                y = grpLPTOptions.Top + grpLPTOptions.Height + gap;
            }

            if(parId == Parameters.LPT_Z)
            {
                // btnAdd moves with the panels only for LPT_Z. For other parameters it keeps its
                // position.
                btnAdd.Top = y;
            }

            btnProperties.Top = y;
            btnUpdate.Top = y;
            grpParams.Height = btnUpdate.Top + btnUpdate.Height + gap * 2;
            // Setting both the minimum size and the splitter distance to grpProfile's height keeps
            // the whole profile group visible in the top panel.
            SplitContainerHei1 = grpProfile.Height;
            splitContainer1.Panel1MinSize = SplitContainerHei1;
            splitContainer1.Panel1Collapsed = false;
            splitContainer1.SplitterDistance = SplitContainerHei1;
            // resize the form base on the control panels width & Height.
            UpdateFormSize();
        }

        private void UpdateFormSize()
        {
            // Worked example: grpParams ending at 300, grpList at 260 and a 25-pixel button give h
            // = 350. With a 30-pixel title, SplitContainerHei1 120, gap 6 and border 8, the height
            // is 30+350+120+6+8 = 514.
            int h = Math.Max(grpParams.Top + grpParams.Height, grpList.Top + grpList.Height) + btnUpdate.Height*2;
            // The title height is the window height minus the client height. It is measured again
            // on each call, so border changes are picked up.
            titleHeight = Height - ClientRectangle.Height;
            Height = titleHeight + h + SplitContainerHei1 + gap + border;
        }


        private void BindWQOpt(EEChart.ChartFieldBinding binding)
        {
            if (binding == null) return;
            // The option kind comes from the combo's selected parameter, not from
            // binding.Parameter. Nothing is loaded when the combo holds no Parameter.
            EFDC.Parameter.Parameter par = cbxParameters.SelectedItem as EFDC.Parameter.Parameter;
            if (par == null) return;
            Parameters id = par.ID;
            switch (id)
            {
                case Parameters.WQ_DOX:
                            // Dissolved oxygen loads both the option and the cutoff. The three
                            // biology entries load only the option, and any other parameter loads
                            // nothing.
                            ucParamOpts.LoadWQDOOption((int)binding.Request.WQOption, binding.Request.DOCutoff); break;
                case Parameters.WQ_Bio:
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Growth_Factor:
                    ucParamOpts.LoadWQOpt((int)binding.Request.WQOption); break;
            }
        }

        /// <summary>
        /// Bind the parameters based on the selected group.
        /// </summary>
        public void BindWCOptions(Common.Enums.Group group)
        {
            // Does nothing while the options control is still null.
            ucParamOpts?.BindLayerOption(group);
        }

        /// <summary>
        /// Get the current selected layer index
        /// </summary>
        private void GetLayerIdx(ref int layIdx, ref float depth)
        {
            // The index and depth come from the options control first. The checks below then
            // replace the index for parameters with a fixed layer.
            ucParamOpts.GetLayerIdx(m_par, ref layIdx, ref depth);
            if (m_par == null) return;
            if (m_par.Group == EVRALIX.Common.Enums.Group.WaterColumn)
            {
                if (m_par.ID == EVRALIX.Common.Enums.Parameters.WaterDensity)
                {
                    // Water density always uses layer 1, in both modes, and skips the 2DV
                    // overrides.
                    layIdx = 1;
                    return;
                }
            }
            if (!is2DVPlot) return;
            switch (m_par.Group)
            {
                case EVRALIX.Common.Enums.Group.Bottom:
                // In 2DV mode, bottom and water-level groups use layer KB, sediment flux and bed
                // groups use KC, and LPT_Z and VegDensity use KC. These last two are checked after
                // the group switch, so they win.
                case EVRALIX.Common.Enums.Group.WaterLevel: layIdx = m_model.KB; break;
                case EVRALIX.Common.Enums.Group.SedimentFlux:
                case EVRALIX.Common.Enums.Group.SedimentBed: layIdx = m_model.Grid.KC; break;
            }
            if (m_par.ID == Parameters.LPT_Z) layIdx = m_model.Grid.KC;
            else if (m_par.ID == Parameters.VegDensity) layIdx = m_model.Grid.KC;
        }

        /// <summary>
        /// Bind the Class index
        /// </summary>
        private void SetClassIdx(EEChart.ChartFieldBinding binding)
        {
            if (binding.Parameter == null) return;
            if (binding.Parameter.ID == Parameters.EFDCArrays)
            {
                // For output arrays the class option is the ListArray key, so selecting that key
                // restores the array entry in the combo.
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
            // Loads the layer option and level as legacy values. A fixed time enables the time
            // text and scrollbar, and without it both are disabled.
            ucParamOpts.LoadLayerOption(binding.Parameter, (int)binding.Request.LegacyLayerOption(), binding.Request.LegacyLevel());
            chkFixedTime.Checked = binding.FixedTime;
            txtTime.Enabled = chkFixedTime.Checked;
            scrollbarTime.Enabled = chkFixedTime.Checked;
        }

        #endregion

        #region Event Handlers
        private int GetClassIdx()
        {
            // 0 when no parameter is selected. Output arrays use the combo key instead of the
            // options control.
            if (m_par == null) return 0;
            if (m_par.ID == Parameters.EFDCArrays)
            {
                return GetClassIdxbyKey();
            }
            switch (m_par.ID)
            {
                case Parameters.BedLoadWCTotal:
                case Parameters.ShearTot:
                case Parameters.SedBedLoadX:
                case Parameters.SedBedLoadY:
                    
                    int index = ucParamOpts.GetClassIndex(m_par);
                    // For these four bed-load and shear parameters, an index of 0 or -1 both
                    // become -1. For example, 0 returns -1, while 3 returns 3.
                    if (index != 0 && index != -1)
                        return index;
                    else
                        return -1;
                default: return ucParamOpts.GetClassIndex(m_par);
            }
        }

        private int GetClassIdxbyKey()
        {
            try
            {
                // Returns 0 when the combo is hidden or empty. It returns -1 when the selection is
                // not a KeyValuePair<int, string>, for example while the combo holds Parameter
                // objects; the failed cast is caught.
                if (!cbxParameters.Visible || cbxParameters.SelectedItem == null) return 0;
                KeyValuePair<int, string> id = (KeyValuePair<int, string>)cbxParameters.SelectedItem;
                return id.Key;
            }
            catch (Exception) { return -1; }

        }

        private void rdbFile_CheckedChanged(object sender, EventArgs e)
        {
            // Each radio handler runs on both check and uncheck. Only the checked state changes
            // the inputs, but the selected-cells controls are updated every time.
            if (rdbFile.Checked)
            {
                txtDrape.Enabled = true;
                btnBrowse.Enabled = true;
                nudIJ.Enabled = false;
            }
            SetSelectedCellsControl(rdbSelectedCells.Checked);
        }

        private void rdbUseI_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbUseI.Checked)
            {
                txtDrape.Enabled = false;
                btnBrowse.Enabled = false;
                nudIJ.Enabled = true;
                label1.Text = "Specify I:";
                // Resetting to 1 before lowering Maximum means an out-of-range index becomes 1
                // rather than being clamped to IC. For example, 100 with IC 40 becomes 1.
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
                // Same reset as for I, using JC. For example, 90 with JC 60 becomes 1 before the
                // maximum drops to 60.
                if (nudIJ.Value > m_model.Grid.JC) nudIJ.Value = 1;
                nudIJ.Maximum = m_model.Grid.JC;
            }
            SetSelectedCellsControl(rdbSelectedCells.Checked);
        }


        #endregion

        #region Plots
        private EFDC.Parameter.Parameter GetSelectedParameter()
        {
            // Every array entry in the EFDCArrays group maps to the model's single EFDCArrays
            // parameter. Other groups return the combo item itself.
            return GetSelectedGroup() != EVRALIX.Common.Enums.Group.EFDCArrays ? (EFDC.Parameter.Parameter)this.cbxParameters.SelectedItem :
                (EFDC.Parameter.Parameter)m_model.GetParameter(Parameters.EFDCArrays);
        }

        private void cbxParameters_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_model == null || cbxParameters.SelectedItem == null) return;
            EVRALIX.Common.Enums.Group grp = GetSelectedGroup();
            EFDC.Parameter.Parameter par = grp != EVRALIX.Common.Enums.Group.EFDCArrays ? (EFDC.Parameter.Parameter)this.cbxParameters.SelectedItem :
                (EFDC.Parameter.Parameter)m_model.GetParameter(Parameters.EFDCArrays);
            // When the previous parameter was an output array, its Name takes the combo text,
            // which already shows the new selection at this point.
            if (m_par != null && m_par.Group == EVRALIX.Common.Enums.Group.EFDCArrays)
            {
                m_par.Name = cbxParameters.Text;
            }
            this.m_par = par;
            DisplayViewOption(par.ID);
            if (m_profile != null && m_profile.Binding != null)
            {
                // Class loading is skipped for output arrays because SetClassIdx would set
                // cbxParameters.SelectedValue again from inside this handler. Layers are loaded
                // only in profile mode.
                if (grp != EVRALIX.Common.Enums.Group.EFDCArrays)SetClassIdx(m_profile.Binding);
                if (!is2DVPlot) SetLayerIdx(m_profile.Binding);
            }

        }

        /// <summary>
        /// Returns true when no profile matches. A match means the same parameter, legacy layer
        /// option, WQ option, ice flag, class, toxic option and kind. Depth level and time are not
        /// compared.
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
                // Two comparison matches count as a duplicate only when both the model and the
                // compare model are the same. A comparison against another model is allowed and
                // the search goes on.
                bool bCSame = beb != null && beb.Kind == EVRALIX.EEChart.ChartFieldKind.Comparison && binding.Kind == EVRALIX.EEChart.ChartFieldKind.Comparison;
                if (bRet && bCSame && beb.Model == binding.Model && beb.CompareModel == binding.CompareModel)
                {
                    return false;
                }
                else if (bRet && (!bCSame))
                {
                    // A match that is not a comparison pair rejects the new binding at once.
                    return false;
                }
            }
            return true;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (m_model == null || cbxParameters.SelectedItem == null) return;
            if (cbxParameters.SelectedItem is EFDC.Parameter.Parameter)
            {
                // For the EFDCArrays group the selection is a KeyValuePair, so m_par keeps the
                // parameter set by the selection handler.
                m_par = (EFDC.Parameter.Parameter)cbxParameters.SelectedItem;
            }
            Parameters par = m_par.ID;
            // The default layer is KB for sediment flux in 2DV mode and 1 otherwise. GetLayerIdx
            // may replace it.
            int layIdxTemp = is2DVPlot ? (m_par.Group == EVRALIX.Common.Enums.Group.SedimentFlux ? m_model.KB : 1) : 1;

            int class_opt = this.GetClassIdx();
            int time_for_fixed = chkFixedTime.Checked ? scrollbarTime.Value : 0;
            // Layer ids are 1-based from the profile count. For example, with two profiles the new
            // binding gets 3.
            int profIdx = m_profiles.Count + 1;
            EEChart.ChartFieldBinding binding = new EEChart.ChartFieldBinding() { LayerId = profIdx, Model = m_model};
            EFDC_Layer carrier = null;
            int wqopt = 0;
            float wqopt_dp = 0F;
            int hiptimeopt = 0;
            float hiptimeoptlen = 0;
            bool bKB = false;
            if (m_par.Group == EVRALIX.Common.Enums.Group.WaterQuality)
            {
                GetWQOpt(out wqopt, out wqopt_dp);
            }
            if (par == Parameters.DrifterConcent)
            {
                GetHisTimeOpts(ref hiptimeopt, ref hiptimeoptlen);
                float delta = 1;
                // TryParse sets delta to 0 when the text doesn't parse, so the initial 1 never
                // survives. Negative widths are then clamped to 0.
                float.TryParse(txtLPTToleranceWid.Text, out delta);
                binding.ToleranceWidth = delta < 0 ? 0 : delta;
                binding.UseTolerance = chkTolWid.Checked;
                // Drifter concentration is checked before the LPT group, so it gets an LPTLayer
                // carrier, while other tracking parameters get a surface-oil carrier.
                carrier = new EFDC.LPTLayer(profIdx, m_model);
                carrier.Parameter = m_par;
            }
            else if (m_par.Group == EVRALIX.Common.Enums.Group.LPT)
            {
                float delta = 1;
                float.TryParse(txtLPTToleranceWid.Text, out delta);
                binding.ToleranceWidth = delta < 0 ? 0 : delta;
                binding.UseTolerance = chkTolWid.Checked;
                GetHisTimeOpts(ref hiptimeopt, ref hiptimeoptlen);
                carrier = new EFDC.EE_Surface_Oil(profIdx);
                carrier.Parameter = m_par;
                carrier.Model = m_model;
            }
            else if (par == Parameters.Bottom_Elevation)
            {
                // Bottom elevation is drawn at a fixed layer and at time index 0, with a 3-pixel
                // black line. The lines after this block set the same time values again.
                bKB = true;
                binding.Name = m_par.Name;
                binding.FixedTime = true;
                binding.TimeIdx = 0;
                binding.LineStyle = new System.Drawing.Pen(System.Drawing.Color.Black, 3);
            }

            if (par == Parameters.EFDCArrays)
            {
                binding.Format = "0.000e-0";
            }
            // These assignments overwrite the values set in the branches above. Bottom elevation
            // still ends fixed at time 0, and other parameters follow the fixed-time checkbox.
            binding.FixedTime = chkFixedTime.Checked || par == Parameters.Bottom_Elevation;
            binding.FixedLayer = bKB;
            binding.TimeIdx = par == Parameters.Bottom_Elevation ? 0 : time_for_fixed;
            int layIdx = layIdxTemp;
            {
                float depth = 0;
                GetLayerIdx(ref layIdx, ref depth);
                object d = 0F;
                if (!is2DVPlot)
                {
                    // A depth is passed only in profile mode and only for layer options -2, -3, -6
                    // and -8. For example, -2 with depth 3.5 passes 3.5, and a layer index of 4
                    // passes 0.
                    if (layIdx >= 0)
                        d = 0F;
                    else if (layIdx == -2 || layIdx == -3 || layIdx == -6 || layIdx == -8)
                        d = depth;
                }
                // The vertical mode is built from the legacy layer option, the parameter's domain
                // and the depth chosen above.
                binding.Request = new FieldRequest()
                {
                    ParameterId = par,
                    Vertical = VerticalMode.FromLegacyLayerOption(layIdx, DomainFor(m_par), d),
                    ClassOption = class_opt,
                    WQOption = wqopt,
                    DOCutoff = wqopt_dp,
                    ToxicOption = ucParamOpts.GetToxicOption(),
                    TimeOption = hiptimeopt,
                    TimeLen = hiptimeoptlen,
                    UseIce = ucParamOpts.GetIceIncluded()
                };
            }
            // The comparison type is used only when the checkbox is on and a comparison model is
            // set. The same test gates ApplyCompareModel.
            binding.LegacyLayerType = chkCompareModel.Checked && m_modelCompare != null ? LayerType.Comparison : LayerType.LP_Scalar;
            binding.IsUserChanged = true;

            if (chkCompareModel.Checked && m_modelCompare != null)
            {
                ApplyCompareModel(binding);
            }

            // A duplicate is dropped silently, but the list selection below still moves.
            if (IsValidLayer(m_profiles, binding))
            {
                ChartProfile prof = new ChartProfile(m_chart, m_profiles.Count, m_model);
                UpdateProfiles(binding, carrier, prof);
                BindlistParams();
            }

            if (lstParam.SelectedItems != null)
            {
                lstParam.SelectedItems.Clear();
            }
            if (lstParam.Items.Count > 0)
            {
                // Selects the last entry, which after a successful add is the profile just bound.
                lstParam.SelectedIndex = lstParam.Items.Count - 1;
            }
            isLoadLayout = false;
        }
        #endregion
    }
}
