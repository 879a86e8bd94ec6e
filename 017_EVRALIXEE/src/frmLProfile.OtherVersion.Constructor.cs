/*
 * Builds a profile-plot settings dialog that can run as a longitudinal profile or, when asked, as
 * a 2DV view. The constructor reads drape file, option and I/J settings from a parent chart if one
 * is given, and otherwise from the model. It fills the compare-model and group lists and gathers
 * one ChartProfile per plotted parameter into m_profiles: first copies of the chart's profiles,
 * then profiles built from the layer manager through GetProfiles and UpdateProfiles, which share
 * m_par. Last, it takes the comparison kind from the selected profile's composite layer, so the
 * parameter list must be bound before that read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EE.Properties;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.ViewLayers;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        /// <summary>
        /// Replaced by the layers passed to the constructor; GetProfiles walks these to add
        /// profiles.
        /// </summary>
        protected EFDCLayerManager m_layers = new EFDCLayerManager(null);
        private int m_LPOpt = 1;
        /// <summary>
        /// Line index, mirrored into nudIJ by the IJin setter.
        /// </summary>
        private int m_IJin = 1;
        /// <summary>
        /// Set by the constructor to "2DVView" or "LProfile" according to b2DV.
        /// </summary>
        private string section = "2DVView";
        public string m_drapefile = "";
        /// <summary>
        /// Outer margin and inner spacing used to size the parameter group and the form width.
        /// </summary>
        private int border = 24;
        private int gap = 6;
        private int titleHeight = 45;
        /// <summary>
        /// One entry per plotted parameter; chart copies come first, then layer-derived profiles
        /// are appended.
        /// </summary>
        private List<ChartProfile> m_profiles = new List<ChartProfile>();
        /// <summary>
        /// Comparison composition, Overlay unless the selected profile's composite layer says
        /// otherwise; its numeric value is used as the index into cbxCompareOptions.
        /// </summary>
        private ComposeType m_kind = ComposeType.Overlay;
        protected System.ComponentModel.BindingList<SelCell> m_bsCells = new System.ComponentModel.BindingList<SelCell>();
        protected System.Windows.Forms.BindingSource m_celldatasource=new System.Windows.Forms.BindingSource();

        /// <summary>
        /// Shared grid key handler. Ctrl+C copies, Ctrl+V pastes through the common helper or into
        /// the given SelCell table, Ctrl+Delete blanks the selected cells, and plain Delete writes
        /// "0" into them.
        /// </summary>
        public static void dgvData_KeyDown(object sender, KeyEventArgs e, DataGridView dgv, List<SelCell> table = null)
        {
            try
            {
                if (e.Modifiers == Keys.Control)
                    switch (e.KeyCode)
                    {
                        case Keys.C:
                            EVRALIX.Common.SystemHelpers.DataGrid.CopyToClipboard(dgv);
                            break;
                        case Keys.V:
                            // With no backing table the generic paste writes straight into the
                            // grid.
                            if (table == null)
                                EVRALIX.Common.SystemHelpers.DataGrid.PasteClipboard(dgv);
                            else
                                PasteFromClipboard(dgv,table);
                            break;
                        // Ctrl+Delete writes an empty string; it never reaches the check below,
                        // because KeyData then carries the Control flag.
                        case Keys.Delete:
                            foreach (DataGridViewCell c in dgv.SelectedCells)
                            {
                                string d = "";
                                c.Value = d;
                            }
                            break;
                    }
            }
            catch (Exception ex)
            {
                // Copy/paste failures are only written to the console, so the handler does not
                // throw them back to the grid.
                System.Console.WriteLine("Copy/paste operation failed. " + ex.Message, "Copy/Paste", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }

            // KeyData equals Delete only when no modifier is held. This step sits outside the try,
            // so an exception while setting a cell value here propagates.
            if (e != null && e.KeyData == Keys.Delete)
            {
                foreach (DataGridViewCell c in dgv.SelectedCells)
                {
                    string d = "0";
                    c.Value = d;
                }
            }
        }

        /// <summary>
        /// parent may be a frmPlotEEChart, which gives both the owning form and its chart, or an
        /// EFDCChart directly; b2DV switches to 2DV mode and listCells optionally supplies cells
        /// for the cell grid.
        /// </summary>
        public frmLProfile(Model model, ModelManager manager, EFDCLayerManager layers, int timeId, object parent = null, bool b2DV = false,List<Cell> listCells = null)
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // Only the columns defined on the grid are shown; none are generated from SelCell.
            dgvCells.AutoGenerateColumns = false;
            this.dgvCells.TopLeftHeaderCell.Value = "No.";

            // Toolbar sizing runs on Load, once the form's font metrics apply.
            this.Load += new EventHandler(frm_Load);
            this.backgroundWorker1.Dispose();
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.WorkerReportsProgress = true;
            is2DVPlot = b2DV;
            m_manager = manager;
            m_layers = layers;

            m_model = model;
            
            // Cells are sorted and stored before the cell grid is bound.
            GetListCells(model,listCells);
            BindCelGrid();

            // Any other parent leaves m_chart and m_parent as they are, and settings then come
            // from the model.
            if (parent is frmPlotEEChart)
            {
                m_parent = parent as System.Windows.Forms.Form;
                m_chart = (parent as frmPlotEEChart).EFDC_Chart;
            }
            else if (parent is EFDCChart)
            {
                m_chart = parent as EFDCChart;
            }

            m_profiles = new List<ChartProfile>();
            if (m_chart != null)
            {
                // Each chart profile is copied into a new ChartProfile with the same index, so
                // edits here do not touch the chart's own profile objects.
                for (int i = 0; i < m_chart.Profiles.Count; i++)
                {
                    ChartProfile p = new ChartProfile(m_chart, i, m_model);
                    p.ApplySetting(m_chart.Profiles[i]);
                    m_profiles.Add(p);
                }

                // The drape file is set before LPOpt because the setter shows m_drapefile in
                // txtDrape when the option is 0.
                m_drapefile = m_chart.DrapeFile;
                this.LPOpt = m_chart.LPOpt;
                this.IJin = m_chart.IJin;
            }
            else
            { 
                m_drapefile = m_model.DrapeFile;
                this.LPOpt = m_model.LPOpt;
                this.IJin = m_model.IJin;
            }

            // Case 3 is only handled here; the LPOpt setter does not check rdbSelectedCells.
            switch (this.LPOpt)
            {
                case 0:
                    rdbFile.Checked = true;
                    break;
                case 1:
                    rdbUseI.Checked = true;
                    break; ;
                case 2:
                    rdbUseJ.Checked = true;
                    break;
                case 3:
                    rdbSelectedCells.Checked = true;
                    break;
                default:
                    break;
            }

            this.chkTolWid.Checked = false;
            // The width tolerance starts unchecked, with the grid's largest cell dimension as its
            // default value.
            this.txtLPTToleranceWid.Text = m_model.Grid.GetMaxDXDY().ToString();

            grpTime.Enabled = false;
            txtTime.Text = manager.TimeString("", "");
            txtModel.Text = m_model.RunID;
            // Candidates are every managed model except this one, compared by reference.
            List<object> compareModels = new List<object>();
            foreach (object obj in m_manager.Models)
            {
                if (obj != model)
                {
                    compareModels.Add(obj);
                }
            }
            cbxCompareModel.DataSource = compareModels;
            this.chkCompareModel.Checked = false;
            // Comparison needs a second model; the combo boxes and same-grid box follow the
            // unchecked state, so they start disabled.
            this.chkCompareModel.Enabled = m_manager.Models.Count > 1;

            this.cbxCompareModel.Enabled = chkCompareModel.Checked;
            this.cbxCompareOptions.Enabled = chkCompareModel.Checked;           

            cbxCompareOptions.DataSource = Utilities.GetDescriptionOfType(typeof(ComposeType));
            this.chkSameGrid.Checked = true;
            this.chkSameGrid.Enabled = chkCompareModel.Checked;

            this.btnProperties.Visible = false;
            section = b2DV ? "2DVView" : "LProfile";
            propertiesToolStripMenuItem.Visible = is2DVPlot;
            BindGroups();

            // For example, with grpParams.Left 10 and grpGroup.Width 300: the parameter group
            // becomes 312 wide and the form 10 + 312 + 24 = 346.
            this.grpParams.Width = grpGroup.Width + gap * 2;

            this.Width = (this.grpParams.Left + this.grpParams.Width + this.border);

            this.btnUpdate.Visible = false;

            SetToolTips();

            // Layer profiles are appended after the chart copies, and the list box is bound before
            // its SelectedIndex is used below.
            GetProfiles();
            BindlistParams();

            if (m_profiles.Count > 0)
            {
                m_profile = m_profiles[lstParam.SelectedIndex];
                if (m_profile != null)
                {
                    // Only composite layers carry a kind; any other layer keeps the default
                    // Overlay.
                    if (m_profile.ViewLayer is CompositeLayer)
                    {
                        CompositeLayer cl = m_profile.ViewLayer as CompositeLayer;
                        m_kind = cl.Kind;
                    }
                    else if (m_profile.ViewLayer is CompositeVector)
                    {
                        CompositeVector cv = m_profile.ViewLayer as CompositeVector;
                        m_kind = cv.Kind;
                    }
                }
            }
            SetSelectedCellsControl(this.rdbSelectedCells.Checked);
            // An index outside the option list is swallowed, leaving the combo box's current
            // selection.
            try
            {
                this.cbxCompareOptions.SelectedIndex = (int)m_kind;
            }
            catch
            {
            }
            
        }

        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }

        /// <summary>
        /// Toolbar icons are scaled to 1.5 times the font height plus the vertical margin. With
        /// FontHeight 13 and no margin, (int)19.5 gives 19-pixel icons. Errors are sent to Sentry
        /// instead of being thrown.
        /// </summary>
        public void AddControls()
        {
            try
            {
                this.CreateGraphics();

                int height = (int)(this.FontHeight * 1.5) + this.toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new System.Drawing.Size(height, height);
                toolStrip1.Height = height + this.toolStrip1.Margin.Top + this.toolStrip1.Margin.Bottom;
                this.toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// A null or empty list leaves m_listCells unchanged. Otherwise the caller's list is sorted
        /// in place by Xc, then Yc, and that same instance is kept; for example, (1,5), (1,2),
        /// (0,9) becomes (0,9), (1,2), (1,5).
        /// </summary>
        private void GetListCells(Model model, List<Cell> listCells = null)
        {
            if (listCells == null || listCells.Count == 0)
            {
                return;
            }
            listCells.Sort(delegate (EVRALIX.EFDC.Cell a, EVRALIX.EFDC.Cell b)
            {
                int val = a.Xc.CompareTo(b.Xc);
                if (val == 0) return a.Yc.CompareTo(b.Yc);
                else return val;
            });
            m_listCells = listCells;
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            Parameter par = m_par;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
           
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// A fixed time always reads as index 0; otherwise the scrollbar position is used.
        /// </summary>
        public int TimeIdx
        {
            get
            {
                if (this.chkFixedTime.Checked)
                    return 0;
                else
                    return this.scrollbarTime.Value;
            }
        }

        public int LPOpt
        {
            get
            {
                return m_LPOpt;
            }
            set
            {
                m_LPOpt = value;
                if (m_LPOpt == 0)
                {
                    this.rdbFile.Checked = true;
                    txtDrape.Text = m_drapefile;
                }
                else
                {
                    this.rdbFile.Checked = false;
                    if (m_LPOpt == 1)
                        this.rdbUseI.Checked = true;
                    else if (m_LPOpt == 2)
                        this.rdbUseJ.Checked = true;
                }
            }
        }

        /// <summary>
        /// Writing to nudIJ throws if the value is outside that control's Minimum and Maximum.
        /// </summary>
        public int IJin
        {
            get
            {
                return m_IJin;
            }
            set
            {
                m_IJin = value;
                this.nudIJ.Value = m_IJin;
            }
        }

        /// <summary>
        /// i counts every layer, including non-EFDC ones, so each profile's index matches its
        /// layer's position. When a comparison model is set, compare-data layers are replaced by
        /// the layer from AddCompareModels. Other EFDC layers are used only if IsValidLayer accepts
        /// them against the profiles collected so far.
        /// </summary>
        private void GetProfiles()
        {
            if (m_layers != null
                && m_layers.Layers != null
                && m_layers.Layers.Count > 0
                )
            {
                int i = 0;
                foreach (Layer layer in m_layers.Layers)
                {
                    if (layer is EFDC_Layer)
                    {
                        ChartProfile profile = new ChartProfile(m_chart, i, m_model);

                        EFDC_Layer l = ((EFDC_Layer)layer);
                        if (m_modelCompare != null && l.Type == Layer.EVRALIX_LAYER_TYPE.TYPE_COMPARE_DATA)
                        {
                            // m_par is set only on this path, and UpdateProfiles reads it
                            // afterwards.
                            m_par = (layer as EFDC_Layer).Parameter;
                            if (m_par != null)
                            {
                                object newLayer = AddCompareModels(0, m_par.ID, l);
                                if (newLayer != null)
                                {
                                    UpdateProfiles(newLayer, profile);
                                }
                            }
                        }
                        else if (IsValidLayer(m_profiles, l))
                        {
                            UpdateProfiles(l, profile);
                        }
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Attaches the layer to the profile. LPT layers lose the grid, and the title is derived
        /// from m_kind and the plot mode. The profile is added to m_profiles only when the layer is
        /// an EFDC_Layer and m_par is set; otherwise it is configured but not kept.
        /// </summary>
        private void UpdateProfiles(object layer, ChartProfile profile)
        {
            if (profile != null)
            {
                profile.ViewLayer = layer;
                if (layer != null)
                {
                    if (layer is LPTLayer)
                    {
                        profile.ShowGrid = false;
                    }
                    profile.Title = profile.GetName(m_kind, is2DVPlot, m_model);
                    if (layer is EFDC_Layer)
                    {
                        (profile.ViewLayer as EFDC_Layer).Name = profile.Title;
                        if (m_par != null)
                        {
                            // The layer parameter's number format becomes the profile's precision.
                            if (m_par.ID == Parameter.PAR_LAYER && layer is EFDC_Layer) profile.Precision = (layer as EFDC_Layer).Format;
                            if ((profile.ViewLayer as EFDC_Layer).Parameter != null && (profile.ViewLayer as EFDC_Layer).Parameter.ID == Parameter.PAR_VEL)
                            {
                                profile.VelProfile.GetProfileSettings(m_model, profile);
                            }

                            if (m_profiles != null)
                            {
                                // The three QC components are drawn in a single colour.
                                if (m_par.ID == Parameter.PAR_QCXX || m_par.ID == Parameter.PAR_QCXY || m_par.ID == Parameter.PAR_QCYY)
                                {
                                    profile.isSingleColor = true;
                                }
                                m_profiles.Add(profile);
                            }
                        }
                    }
                }
            }
        }

        private void SetToolTips()
        {
            System.Windows.Forms.ToolTip tt = new System.Windows.Forms.ToolTip();
            tt.SetToolTip(this.btnUp, "Move selected parameter to up");
            tt.SetToolTip(this.btnDown, "Move selected parameter to down");
            tt.SetToolTip(this.btnLoad, "Load layout settings form a File");
            tt.SetToolTip(this.btnSave, "Save the current layout settings to a File");
            tt.SetToolTip(this.btnDelete, "Remove the current selected parameter");
            tt.SetToolTip(this.btnProperties, "Change properties of the current selected parameter");
            tt.SetToolTip(this.btnUpdate, "Update all the current settings to the current selected parameter");
            tt.SetToolTip(this.btnAdd, "Add parameter to plot");
        }

        /// <summary>
        /// Items are KeyValuePair&lt;Group, string&gt;; with nothing selected, the enum's zero
        /// value is returned.
        /// </summary>
        private Group GetSelectedGroup()
        {
            if (cbxGroups.SelectedItem == null) return default(Group);
            KeyValuePair<Group, string> kv = (KeyValuePair<Group, string>)cbxGroups.SelectedItem;
            return kv.Key;
        }

        /// <summary>
        /// The group set depends on the plot mode. Items show their text and carry the Group as the
        /// key.
        /// </summary>
        private void BindGroups()
        {
            if (m_model == null) return;
            if (is2DVPlot)
                cbxGroups.DataSource = new System.Windows.Forms.BindingSource(m_model.Parameters.QuantityGroupsView2DV(), null);
            else
                cbxGroups.DataSource = new System.Windows.Forms.BindingSource(m_model.Parameters.QuantityGroupsLProfile(), null);
            cbxGroups.DisplayMember = "Value";
            cbxGroups.ValueMember = "Key";

            Group selGroup = GetSelectedGroup();
        }

        /// <summary>
        /// The six listed groups report whether the model has ice switched on; every other group
        /// gives false.
        /// </summary>
        private Boolean CheckIncludedIce(Group group)
        {
            switch (group)
            {
                case Group.Flow:
                case Group.Wind:
                case Group.Ice:
                case Group.Temperature:
                case Group.WQGEN:
                case Group.Energy:
                    return m_model.IsIceOn;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Places grp gap pixels below aboveGrp and returns where the next group would start. For
        /// example, above at top 10 with height 50 and gap 6 puts grp at 66; with height 40 it
        /// returns 112.
        /// </summary>
        private int GetHeightForm(GroupBox grp, GroupBox aboveGrp, int gap, int grpHeight = 0)
        {
            grp.Visible = true;
            if (grpHeight > 0) grp.Height = grpHeight;
            grp.Top = aboveGrp.Top + aboveGrp.Height + gap;
            return grp.Top + grp.Height + gap;
        }

        /// <summary>
        /// Populates parameter with selected group
        /// </summary>
        private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            Group selGroup = GetSelectedGroup();

            if (cbxGroups.SelectedItem != null)
            {
                this.Cursor = Cursors.WaitCursor;

                BindWCOptions(selGroup);
                // Flags lists output arrays keyed by their position in ListArray and skips arrays
                // typed Empty. If only arrays 0 and 2 are set, the keys are 0 and 2, with no
                // renumbering.
                if (selGroup == Group.Flags)
                {
                    Dictionary<int, string> dict = new Dictionary<int, string>();
                    for (int j = 0; j < m_model.Results.OutputArray.ListArray.Count; j++)
                    {
                        EFDCArray arr = m_model.Results.OutputArray.ListArray[j];
                        if (arr.Type != System.TypeCode.Empty) dict.Add(j, arr.ID);
                    }
                    cbxParameters.DataSource = new System.Windows.Forms.BindingSource(dict, null);
                    cbxParameters.DisplayMember = "Value";
                    cbxParameters.ValueMember = "Key";
                }
                else cbxParameters.DataSource = m_model.Parameters.GetQuatities(selGroup, is2DVPlot ? Parameter.VIEW_2DV : Parameter.VIEW_LP, false, false, false);
                this.Cursor = Cursors.Default;
            }
            else
            {
                cbxParameters.DataSource = null;
            }
            cbxParameters.GetAbbrWidth(selGroup==Group.WQGEN);

        }

        /// <summary>
        /// Without sediment classes or a sediment module, cbxClass keeps its previous source.
        /// SedZLJ and AQ models list every class; otherwise a class is listed only if its cohesive
        /// or noncohesive kind is switched on in the model.
        /// </summary>
        private void BindSedimentClass()
        {
            if (m_model.NSXD > 0 && m_model.SedimentModule != null)
            {
                List<SedimentClass> classes = new List<SedimentClass>();
                List<SedimentClass> classesModel = m_model.SedimentModule.Classes;
                if (m_model.SedimentModule.IsSedZLJ || m_model.isAQModel)
                {
                    classes.AddRange(classesModel.ToList<SedimentClass>());
                }
                else 
                {
                    for (int i = 0; i < classesModel.Count; i++)
                    {
                        if (m_model.IsCohesiveOn && !classesModel[i].IsNonCohesive)
                        {
                            classes.Add(classesModel[i]);
                        }
                        else if (m_model.IsNoncohesiveOn && classesModel[i].IsNonCohesive)
                        {
                            classes.Add(classesModel[i]);
                        }
                    }
                }
                cbxClass.DataSource = classes;
            }
        }
    }
}
