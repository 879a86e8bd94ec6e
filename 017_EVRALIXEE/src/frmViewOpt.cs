using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Griding;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmViewOpt : frmBase
    {

        // definition
        protected frmView2D m_view2D;
        protected frmView3D m_view3D;
        protected Form m_parent;
        protected ModelManager m_manager;
        protected ILayerPanel m_control;
        protected LayerManager m_layers;
        protected Double[] m_Times;
        protected Double m_time;
        protected int m_timeIdx;
        protected bool m_update;
        protected Model m_model;
        protected Model m_modelCompare;
        protected Group m_group;
        protected Parameter m_par;
        private bool m_isView3D;

        // Composition Mode: Addition, Subtraction, Ratio, Product
        private ComposeType m_kind = ComposeType.Subtrahend;
        private bool loadedTime = false;

        // outputs
        public double[] TimeArray;
        /// <summary>
        /// Output for the caller: the layer built by the last Apply, or null when no binding
        /// succeeded.
        /// </summary>
        public EFDC_Layer Layer;
        /// <summary>
        /// In 2D mode the parent must be a frmView2D, and in 3D mode a frmView3D. Layer add, update
        /// and redraw all go through that view. When update is true, Apply replaces the selected
        /// layer; otherwise Apply adds a new one.
        /// </summary>
        public frmViewOpt(Form parent, ModelManager manager, double time, Model model, ILayerPanel control,
                         LayerManager layers, bool update = false, bool isView3D = false)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            btnFirst.Image = Icons.Render("skip-start", 16, this);
            btnLast.Image = Icons.Render("skip-end", 16, this);
            backgroundWorker1.Dispose();
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.WorkerReportsProgress = true;
            // For any other parent m_view2D stays null, yet every 2D path below calls into it.
            if (parent is frmView2D)
            {
                m_view2D = (frmView2D)parent;
            }
            m_isView3D = isView3D;
            // This is a direct cast, so a 3D dialog whose parent is not a frmView3D throws here.
            if (isView3D)
            {
                m_view3D = (frmView3D)parent;
            }
            m_parent = parent;
            m_manager = manager;
            m_control = control;
            m_layers = layers;
            m_update = update;
            m_model = model;
            ucParamOpts.Model = m_model;
            ucParamOpts.IsVPPlot = isView3D;

            m_time = time;
            m_Times = m_manager.GetTimes(model);
            txtModel.Text = m_model.RunID;
            // Binding can raise cbxGroups_SelectedIndexChanged at once. That handler reads
            // m_model, m_isView3D, m_Times and ucParamOpts, so all of them are assigned above this
            // line.
            cbxGroups.DataSource = new BindingSource((isView3D ? m_model.Parameters.QuantityGroups3D() : m_model.Parameters.QuantityGroups2DH()), null);
            cbxGroups.DisplayMember = "Value";
            cbxGroups.ValueMember = "Key";
            List<object> models = new List<object>();
            Data.InputDataModels.RunControl.Timing tTimeControl;
            foreach (Model md in m_manager.Models)
            {
                // This is a reference comparison, so the base run never appears in its own compare
                // list.
                if (md != model) { models.Add(md); }
            }
            // An existing composite keeps its composition kind, so the compare options open on it.
            if (m_control.SelectedLayer is CompositeLayer)
            {
                CompositeLayer layer = m_control.SelectedLayer as CompositeLayer;
                m_kind = layer.Kind;
            }
            else if (m_control.SelectedLayer is CompositeVector)
            {
                CompositeVector layer = m_control.SelectedLayer as CompositeVector;
                m_kind = layer.Kind;
            }
            // Setting the source raises cbxCompareModel_SelectedIndexChanged, which makes
            // m_modelCompare the first other run. With no other runs it stays null, and Apply then
            // builds a single-model layer.
            cbxCompareModel.DataSource = models;
            chkCompareModel.Checked = false;
            // Comparing needs at least two loaded runs.
            chkCompareModel.Enabled = m_manager.Models.Count > 1;
            cbxCompareModel.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.DataSource = Utilities.GetDescriptionOfType(typeof(ComposeType));
            try
            {
                // The combo index doubles as the ComposeType value, both here and when Apply reads
                // it back. The description list must therefore follow enum order starting at 0. If
                // the value is out of range, the exception is swallowed and the combo keeps the
                // selection it had.
                cbxCompareOptions.SelectedIndex = (int)m_kind;
            }
            catch { }
            btnApply.Text = m_update ? "Apply" : "Add";
            // In add mode the time controls stay off until Fixed is ticked.
            if (!m_update)
            {
                scrollbarTime.Enabled = false;
                txtTime.Enabled = false;
            }
            // Same Grid starts ticked, but it can only be edited while comparison is on.
            chkSameGrid.Checked = true;
            chkSameGrid.Enabled = chkCompareModel.Checked;

            tTimeControl = m_model.JsonInputData.RunControl.Timing;
            // Flux views start at the run's start time, and Apply parses this text again.
            txtFluxTime.Text = tTimeControl.StartTime.ToString();
            // Every criteria row starts at "No Criteria" with "=". This way GetShipOptions never
            // reads index -1 for a row the user has not touched.
            cbxCriteria1.SelectedIndex = 0; cbxOperator1.SelectedIndex = 0;
            cbxCriteria2.SelectedIndex = 0; cbxOperator2.SelectedIndex = 0;
            cbxCriteria3.SelectedIndex = 0; cbxOperator3.SelectedIndex = 0;
        }
        private void BindPropWashShipCount()
        {
        }

        /// <summary>
        /// Prepares the dialog to add a new layer patterned on the selected one. The settings are
        /// read into a fresh layer with id Count + 1, and Apply adds that layer as a new entry.
        /// </summary>
        public void SetLayerControls()
        {
            if (m_control == null) { return; }
            int idx = m_control.LayerIndex;
            m_update = false;
            btnApply.Text = "Add";
            // The type tests run from specific to general. EFDC_Layer at the end catches every
            // other EFDC layer, so a new subtype must be tested before it.
            if (m_control.SelectedLayer is LPTLayer)
            {
                LPTLayer layer = new LPTLayer(m_layers.Layers.Count + 1, m_model);
                layer.UpdateSetting(m_control.SelectedLayer as LPTLayer);
                layer.Model = m_model;
                SetControls(layer);
                return;
            }
            if (m_control.SelectedLayer is EE_Surface)
            {
                EE_Surface layer = new EE_Surface(m_layers.Layers.Count + 1);
                layer.UpdateSetting(m_control.SelectedLayer as EE_Surface);
                SetControls(layer);
                // This is only reached for surfaces; a composite selection also starts with
                // comparison ticked.
                if (m_control.SelectedLayer is CompositeLayer)
                {
                    chkCompareModel.Checked = true;
                }
                return;
            }
            if (m_control.SelectedLayer is EE_Vector2D)
            {
                EE_Vector2D layer = new EE_Vector2D(m_layers.Layers.Count + 1);
                layer.UpdateSetting(m_control.SelectedLayer as EE_Vector2D);
                SetControls(layer);
                return;
            }
            // Grid layers have no options in this dialog, so the controls are left as they are.
            if (m_control.SelectedLayer is CVL_Grid)
            {
                return;
            }
            if (m_control.SelectedLayer is EE_CellIndices)
            {
                GridCellIndices par = new GridCellIndices(m_model);
                EE_CellIndices layer = new EE_CellIndices(m_layers.Layers.Count + 1, m_model.Grid, par);
                layer.UpdateSetting(m_control.SelectedLayer as EE_CellIndices);
                SelectedIndex_cbxItemPrimary(layer.Parameter);
                if (layer.DisplayMode == CellIndices.ShowIJ)
                {
                    rdCell_IJ.Checked = true;
                }
                else if (layer.DisplayMode == CellIndices.ShowL)
                {
                    rdCell_L.Checked = true;
                }
                else
                {
                    rdCell_None.Checked = true;
                }
                // NumericUpDown throws if SkipI or SkipJ lies outside the 0–10 range set in the
                // designer.
                numSkipI.Value = layer.SkipI;
                numSkipJ.Value = layer.SkipJ;
                chkShowE.Checked = layer.ShowEast;
                chkShowS.Checked = layer.ShowSouth;
                return;
            }
            if (m_control.SelectedLayer is EFDC_Layer)
            {
                EFDC_Layer layer = new EFDC_Layer(m_layers.Layers.Count + 1);
                layer.UpdateSetting(m_control.SelectedLayer as EFDC_Layer);
                SetControls(layer);
            }
        }


        private void frm_ViewOpt_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A group change rebinds the parameter list, shows the options for the default quantity
        /// and reloads the time list.
        /// </summary>
        private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxGroups.SelectedItem != null)
            {
                this.Cursor = Cursors.WaitCursor;
                m_group = GetSelectedGroup();
                // The distributed group lists output arrays rather than parameters. Every entry
                // maps to Distributed03, and the array's position travels as the class option.
                if (m_group == Group.EFDCArrays)
                {
                    cbxParameters.DataSource = m_model.Results.OutputArray.ListArray;
                }
                else
                {
#pragma warning disable CS0618 // Type or member is obsolete
                    List<Parameter> pars = m_model.Parameters.GetQuatities(m_group, m_isView3D ? Parameter.VIEW_3D : Parameter.VIEW_2DH, false);
#pragma warning restore CS0618 // Type or member is obsolete
                    // When the default quantity is absent, FindIndex yields -1 and nothing is
                    // selected. Groups without a default keep the index the new binding gave.
                    cbxParameters.DataSource = pars;
                    // set default selected parameter for each group
                    cbxParameters.SelectedIndex = m_group switch
                    {
                        Group.Grid => pars.FindIndex(a => a.ID == Parameters.CellIndices),
                        Group.Salinity => pars.FindIndex(a => a.ID == Parameters.Salinity),
                        Group.Velocity => pars.FindIndex(a => a.ID == Parameters.Velocity),
                        Group.WaterQuality => pars.FindIndex(a => a.ID == Parameters.WQ_DOX),
                        _ => cbxParameters.SelectedIndex,
                    };
                    // This is called directly because assigning an unchanged index raises no
                    // change event, and the options panel must still follow the new list.
                    cbxParameters_SelectedIndexChanged(sender, e);
                }
                m_par = GetSelectedParameter();
                // The time group stays disabled until ApplyTimes finds the current time in the
                // list.
                grpTime.Enabled = false;
                loadedTime = false;
                // BackgroundWorker throws if started while busy. In that case the current list is
                // applied at once, and the running load applies times again when it completes.
                if (!backgroundWorker1.IsBusy)
                {
                    backgroundWorker1.RunWorkerAsync();
                }
                else
                {
                    ApplyTimes();
                }
                this.Cursor = Cursors.Default;
            }
            else
            {
                cbxParameters.DataSource = null;
            }
            cbxParameters.GetAbbrWidth(m_group == Group.WaterQuality);
        }
        private void GetTimes(Parameters parId)
        {
        }
        /// <summary>
        /// Selects the output time matching m_time within the results tolerance. Example: times {0,
        /// 0.5, 1.0} with m_time 0.5 give index 1, a scrollbar range of 0–2 and the text "0.5000".
        /// With no times, or an index outside the list, the time controls are left unchanged.
        /// </summary>
        private void ApplyTimes()
        {
            m_timeIdx = m_model.Results.FindTime(m_Times, m_time, m_model.Manager.TimeArray.Tolerance);
            if ((m_Times != null) && (m_timeIdx >= 0) && (m_timeIdx < m_Times.Length))
            {
                scrollbarTime.Minimum = 0; scrollbarTime.Maximum = m_Times.Length - 1; scrollbarTime.Value = m_timeIdx;
                txtTime.Text = m_Times[m_timeIdx].ToString("F4");
                grpTime.Enabled = true;
            }
        }
        private void cbxParameters_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_par = GetSelectedParameter();
            if (m_par == null) { return; }
            DisplayViewOption(m_par);
            // Mass-balance quantities reload times on every parameter change; other groups reload
            // only on a group change.
            if (m_group == Group.Volumes)
            {
                this.Cursor = Cursors.WaitCursor;
                grpTime.Enabled = false;
                loadedTime = false;
                if (!backgroundWorker1.IsBusy)
                {
                    backgroundWorker1.RunWorkerAsync();
                }
                else
                {
                    ApplyTimes();
                }
                this.Cursor = Cursors.Default;
            }
        }
        private bool InclueIceInWS()
        {
            return ucParamOpts.GetIceIncluded();
        }
        private void InclueIceInWS(EFDC_Layer layer)
        {
            ucParamOpts.LoadIceOption(layer);
        }
        /// <summary>
        /// Apply builds the requested layer and then either replaces the selected layer (update
        /// mode) or adds the new one. It expects a parameter to be selected.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Proportion wash needs mesh output. A non-null message lists what is missing, and in
            // that case nothing is built.
            if (m_par?.ID == Parameters.PropWashMesh && m_model?.PropWash != null)
            {
                string missing = m_model.PropWash.GetMissingMeshOutputMessage();
                if (missing != null)
                {
                    DialogService.Show(this, missing, m_par.Name,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            this.Cursor = Cursors.WaitCursor;
            bool redraw = true;
            if ((m_model != null) && (m_parent != null))
            {
                // This is one past the panel count. AddLayer later overwrites the id with the
                // count before adding.
                int nLayer = m_control.Layers.Count + 1;
                // The irradiance depth is kept on the model, not in the request.
                if (m_par?.ID == Parameters.IrradWater)
                    m_model.IrradianceDepth = ucParamOpts.GetIrradianceDepth();
                EFDC_Layer selectedLayer = null;
                // The selected layer is reused only when updating with the same parameter. In that
                // case redraw = false marks the quantity as unchanged, so UpdateLayer attaches no
                // second set of handlers and no telemetry is sent.
                if ((m_update) && (m_control.SelectedLayer is EFDC_Layer))
                {
                    selectedLayer = (EFDC_Layer)m_control.SelectedLayer;
                    if (selectedLayer.Parameter != m_par) { selectedLayer = null; }
                    else
                    {
                        redraw = false;
                    }
                }
                // Commits text typed without pressing Enter or leaving the box, before the
                // scrollbar is read.
                if (chkFixedTime.Checked) { CommitTypedTime(); }
                double fixedTime = m_model.JsonInputData.RunControl.Timing.StartTime;
                int fixedTimeIdx = scrollbarTime.Value;
                // m_Times comes from the manager, so the scrollbar position is converted into this
                // run's own index through TimeIndex. Without a list, the run start time and the
                // raw scrollbar position are used.
                if (m_Times != null && scrollbarTime.Value < m_Times.Length)
                {
                    fixedTime = m_Times[scrollbarTime.Value];
                    fixedTimeIdx = m_model.Results.TimeIndex(fixedTime);
                }
                var layIdx = 0;
                var depth = 0f;
                var ClassIdx = 0;
                var wqDOCutOff = 0f;
                var wqOption = 0;
                if (m_group == Group.WaterQuality)
                {
                    GetWQOpt(out wqOption, out wqDOCutOff, out _);
                }
                // The combo index is cast straight to ComposeType, so it must stay in enum order
                // (see the constructor).
                if (cbxCompareOptions.SelectedIndex >= 0)
                {
                    m_kind = (ComposeType)cbxCompareOptions.SelectedIndex;
                }
                // Cell labels are always bound as a 2DH layer, even in a 3D view, and are always
                // rebuilt, so redraw is forced on.
                if (m_par.ID == Parameters.CellIndices)
                {
                    redraw = true;
                    FieldRequest req = new FieldRequest { ParameterId = m_par.ID };
                    EE_CellIndices eE_CellIndices = ViewLayerBinding.Bind2DH(m_model, req, new TimeRef(fixedTime, fixedTimeIdx), null, nLayer) as EE_CellIndices;
                    selectedLayer = eE_CellIndices;
                    if (eE_CellIndices != null)
                    {
                        eE_CellIndices.DisplayMode = GetIndicesMode();
                        eE_CellIndices.SkipI = (int)numSkipI.Value;
                        eE_CellIndices.SkipJ = (int)numSkipJ.Value;
                        eE_CellIndices.ShowEast = chkShowE.Checked;
                        eE_CellIndices.ShowSouth = chkShowS.Checked;
                        eE_CellIndices.FixedTime = chkFixedTime.Checked;
                        eE_CellIndices.FixedLayer = false;
                        if (m_update)
                        {
                            UpdateLayer(eE_CellIndices, redraw);
                        }
                        else
                        {
                            AddLayer(eE_CellIndices);
                        }
                    }
                }
                else if (!m_isView3D)
                {
                    GetLayerIdx(ref layIdx, ref depth);
                    ClassIdx = GetClassIdx();
                    int stnIdx = 0, stnBlockIdx = 0;
                    GetStationIdx(ref stnIdx, ref stnBlockIdx); // for weighting
                    int toxicOption = GetToxOpt();
                    // If water-surface output is not ready, the first time record is used.
                    if (m_model.Results != null && !m_model.Results.IsOutputWSReady)
                    {
                        fixedTimeIdx = 0;
                    }
                    int histimeopt = 0;
                    float lentime = 0;
                    if (m_group == Group.LPT)
                    {
                        GetHisTimeOpts(ref histimeopt, ref lentime);
                        // An edited drifter layer keeps its stored layer option instead of the one
                        // from the options panel.
                        if (selectedLayer != null)
                        {
                            layIdx = (selectedLayer.LayerOption == -999 ? 0 : selectedLayer.LayerOption);
                            layIdx = selectedLayer.LayerOption;
                        }
                    }

                    // Ship counts reuse the generic request fields for their three criteria rows.
                    // GetShipOptions defines the mapping, and SetShipOptions reverses it.
                    if (m_par.ID == Parameters.ShipCount)
                    {
                        GetShipOptions(ref stnIdx, ref layIdx, ref ClassIdx, ref depth, ref toxicOption, ref wqOption, ref wqDOCutOff, ref stnBlockIdx, ref histimeopt, ref lentime);
                    }
                    // Flux quantities take their time from the flux box. Text that cannot be
                    // parsed keeps the time chosen above.
                    if (m_par.Group == Group.Boundary)
                    {
                        fixedTime = EVRALIX.Common.Parse.ParseDblSafe(txtFluxTime.Text, fixedTime);
                    }
                    // Only an edited drifter layer carries a time-release flag; new layers start
                    // without it. New layers also default to positive orthogonality.
                    var request = new FieldRequest
                    {
                        ParameterId = m_par.ID,
                        Vertical = VerticalMode.FromLegacyLayerOption(layIdx, VerticalMode.DomainFor(m_par), depth),
                        ClassOption = ClassIdx,
                        WQOption = wqOption,
                        DOCutoff = wqDOCutOff,
                        TimeOption = histimeopt,
                        TimeLen = lentime,
                        UseTimeRelease = selectedLayer is IDrifterFieldLayer di && di.UseTimeRelease,
                        StationId = stnIdx,
                        BlockTimeId = stnBlockIdx,
                        ToxicOption = toxicOption,
                        UseIce = InclueIceInWS(),
                        OrthogonalityPositive = selectedLayer?.OrthorPositive ?? true,
                    };
                    // Comparison also needs a chosen compare run. Without one, the single-model
                    // path below is used even when the box is ticked.
                    if (chkCompareModel.Checked && m_modelCompare != null)
                    {
                        selectedLayer = GetCompareModels(nLayer, request,
                            fixedTime, fixedTimeIdx);
                        if (selectedLayer != null)
                        {
                            selectedLayer.FixedTime = chkFixedTime.Checked;
                            selectedLayer.FixedLayer = false;
                            if (m_update)
                            {
                                // A composite is always a new object, so its handlers must be
                                // attached.
                                UpdateLayer(selectedLayer, true);
                            }
                            else
                            {
                                AddLayer(selectedLayer);
                            }
                        }
                    }
                    else
                    {
                        // Here selectedLayer is non-null only when the same parameter is being
                        // updated.
                        selectedLayer = ViewLayerBinding.Bind2DH(m_model, request, new TimeRef(fixedTime, fixedTimeIdx), selectedLayer, nLayer);
                        if (selectedLayer != null)
                        {
                            selectedLayer.FixedTime = chkFixedTime.Checked;
                            selectedLayer.FixedLayer = false;
                            if (m_update)
                            {
                                UpdateLayer(selectedLayer, redraw);
                            }
                            else
                            {
                                AddLayer(selectedLayer);
                            }
                        }
                    }
                }
                else if (m_isView3D)
                {
                    // The 3D path mirrors the 2D one, but binds against the parent's 3D viewer.
                    GetLayerIdx(ref layIdx, ref depth);
                    int ClassIdx3D = GetClassIdx();
                    int stnIdx3D = 0, stnBlockIdx3D = 0;
                    GetStationIdx(ref stnIdx3D, ref stnBlockIdx3D); // for weighting
                    int toxicOption3D = GetToxOpt();
                    if (m_model.Results != null && !m_model.Results.IsOutputWSReady)
                    {
                        fixedTimeIdx = 0;
                    }
                    if (m_group == Group.WaterQuality)
                    {
                        GetWQOpt(out wqOption, out wqDOCutOff, out _);
                    }

                    int histimeopt3D = 0;
                    float lentime3D = 0;
                    if (m_group == Group.LPT)
                    {
                        GetHisTimeOpts(ref histimeopt3D, ref lentime3D);
                        if (selectedLayer != null)
                        {
                            // A stored layer option of -999 becomes layer 0.
                            layIdx = (selectedLayer.LayerOption == -999 ? 0 : selectedLayer.LayerOption);
                        }
                    }
                    if (m_par.Group == Group.Boundary)
                    {
                        fixedTime = EVRALIX.Common.Parse.ParseDblSafe(txtFluxTime.Text, fixedTime);
                    }

                    // GetShipOptions leaves every argument untouched unless the parameter is ship
                    // locations.
                    GetShipOptions(ref stnIdx3D, ref layIdx, ref ClassIdx3D, ref depth, ref toxicOption3D, ref wqOption, ref wqDOCutOff, ref stnBlockIdx3D, ref histimeopt3D, ref lentime3D);
                    var request = new FieldRequest
                    {
                        ParameterId = m_par.ID,
                        Vertical = VerticalMode.FromLegacyLayerOption(layIdx, VerticalMode.DomainFor(m_par), depth),
                        ClassOption = ClassIdx3D,
                        WQOption = wqOption,
                        DOCutoff = wqDOCutOff,
                        TimeOption = histimeopt3D,
                        TimeLen = lentime3D,
                        UseTimeRelease = selectedLayer is IDrifterFieldLayer di && di.UseTimeRelease,
                        StationId = stnIdx3D,
                        BlockTimeId = stnBlockIdx3D,
                        ToxicOption = toxicOption3D,
                        UseIce = InclueIceInWS(),
                        OrthogonalityPositive = selectedLayer?.OrthorPositive ?? true,
                    };
                    if (chkCompareModel.Checked && m_modelCompare != null)
                    {
                        selectedLayer = GetCompareModels3D(nLayer, request, fixedTime, fixedTimeIdx);
                        if (selectedLayer != null)
                        {
                            selectedLayer.FixedTime = chkFixedTime.Checked;
                            selectedLayer.FixedLayer = false;
                            if (m_update)
                            {

                                selectedLayer.OnModifyData += m_view3D.EditLayer_Click;
                                UpdateLayer(selectedLayer, false);
                            }
                            else
                            {
                                AddLayer(selectedLayer);
                            }
                        }
                    }
                    else
                    {
                        // 3D binding needs the viewer of the parent frmView3D.
                        selectedLayer = ViewLayerBinding.Bind3D(m_model, request, new TimeRef(fixedTime, fixedTimeIdx), selectedLayer, this.m_view3D.Viewer, nLayer);
                        if (selectedLayer != null)
                        {
                            selectedLayer.FixedTime = chkFixedTime.Checked;
                            selectedLayer.FixedLayer = false;
                            if (m_update) { UpdateLayer(selectedLayer, redraw); }
                            else { AddLayer(selectedLayer); }
                        }
                    }
                }
                if (selectedLayer != null)
                {
                    // The context menu is rebuilt for the new or replaced layer before it draws,
                    // and then the host view redraws.
                    selectedLayer.InitContexMenu();
                    selectedLayer.ReDraw();
                    if (!m_isView3D)
                    {
                        m_view2D.ReDraw();
                    }
                    else
                    {
                        m_view3D.ReDraw(true);
                    }
                    // Telemetry records only quantity changes, not option edits on the same
                    // quantity.
                    if (redraw && m_par != null)
                        Telemetry.Capture("view_parameter_changed", new System.Collections.Generic.Dictionary<string, object>
                        {
                            ["view"]      = m_parent.GetType().Name,
                            ["parameter"] = TelemetryEvents.ParameterName(m_par.ID),
                        });
                }
                Layer = selectedLayer;
            }
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Builds the composite title, where {0} is the base run, {1} the compare run and {2} the
        /// quantity. Example: "Salinity" with runs R1 and R2 gives "Salinity [R2] - [R1]" for
        /// InvSubtraction and "Salinity [R1] / [R2]" for Ratio.
        /// </summary>
        private string GetLayerName(string layerName, string baseID, string compareID)
        {
            return this.m_kind switch
            {
                ComposeType.Addition => string.Format("{2} [{0}] + [{1}]", baseID, compareID, layerName),
                ComposeType.Minuend => $"{layerName} [{baseID}] - [{compareID}]",
                ComposeType.Subtrahend => string.Format("{2} [{1}] - [{0}]", baseID, compareID, layerName),
                ComposeType.Multiplication => $"{layerName} [{baseID}] × [{compareID}]",
                ComposeType.Dividend => string.Format("{2} [{0}] / [{1}]", baseID, compareID, layerName),
                ComposeType.Divisor => string.Format("{2} [{1}] / [{0}]", baseID, compareID, layerName),
                ComposeType.Hypot => string.Format("{2} √([{0}]² + [{1}]²)", baseID, compareID, layerName),
                _ => string.Format("{2} [{1}] - [{2}])", baseID, compareID, layerName),
            };
        }
        /// <summary>
        /// Binds the same request on both runs with the same id, then wraps them in a composite
        /// that matches the base layer's type. Any other layer type returns null, and the caller
        /// adds nothing. The compare layer is cast to the base type: a non-null layer of another
        /// type throws, while null passes through.
        /// </summary>
        private EFDC_Layer GetCompareModels(int id, FieldRequest request, double time, int timeIdx)
        {
            Parameters parId = request.ParameterId;
            TimeRef tref = new TimeRef(time, timeIdx);
            EFDC_Layer layer = ViewLayerBinding.Bind2DH(m_model, request, tref, null, id);
            EFDC_Layer comparelayer = ViewLayerBinding.Bind2DH(m_modelCompare, request, tref, null, id);
            if (layer is EE_Surface)
            {
                CompositeLayer clayer = new CompositeLayer(id)
                {
                    LayerOption = request.LegacyLayerOption(),
                    ClassOption = request.ClassOption,
                };
                clayer.IsUserChanged = true;
                clayer.BaseLayer = (EE_Surface)layer;
                clayer.Type = LayerType.Composite;
                clayer.Name = GetLayerName(layer.Name, m_model.ShortRunID, m_modelCompare.ShortRunID);
                clayer.IsSelectable = true;
                clayer.IsEditable = false;
                clayer.SameGrid = chkSameGrid.Checked;
                clayer.SecondaryLayer = (EE_Surface)comparelayer;
                clayer.Kind = m_kind;
                clayer.Parameter = m_model.GetParameter(parId);
                // Data are assigned only after both layers, the kind and the grid flag are set.
                clayer.AssignData();
                clayer.FixedTime = chkFixedTime.Checked;
                clayer.FixedLayer = false;
                clayer.Time = time;
                clayer.TimeIdx = timeIdx;
                return clayer;
            }
            else if (layer is EE_Vector2D)
            {
                CompositeVector clayer = new CompositeVector(id)
                {
                    LayerOption = request.LegacyLayerOption(),
                    ClassOption = request.ClassOption,
                };
                clayer.IsUserChanged = true;
                clayer.BaseLayer = (EE_Vector2D)layer;
                clayer.Type = LayerType.CompositeVector;
                clayer.Name = GetLayerName(layer.Name, m_model.ShortRunID, m_modelCompare.ShortRunID);
                clayer.IsSelectable = true;
                clayer.IsEditable = false;
                clayer.SameGrid = chkSameGrid.Checked;
                clayer.SecondaryLayer = (EE_Vector2D)comparelayer;
                clayer.Kind = m_kind;
                clayer.Parameter = m_model.GetParameter(parId);
                clayer.AssignData();
                clayer.FixedTime = chkFixedTime.Checked;
                clayer.FixedLayer = false;
                clayer.Time = time;
                clayer.TimeIdx = timeIdx;
                return clayer;
            }
            return null;
        }
        /// <summary>
        /// This is the 3D counterpart. A volume becomes a CompositeLayerVolume built from this
        /// run's water depth and bottom elevation at the chosen time, and a surface becomes a
        /// CompositeLayer. The time and fixed flags are left to the caller.
        /// </summary>
        private EFDC_Layer GetCompareModels3D(int id, FieldRequest request, double time, int timeIdx)
        {
            Parameters parId = request.ParameterId;
            TimeRef tref = new TimeRef(time, timeIdx);
            EFDC_Layer layer = ViewLayerBinding.Bind3D(m_model, request, tref, null, this.m_view3D.Viewer, id);
            EFDC_Layer comparelayer = ViewLayerBinding.Bind3D(m_modelCompare, request, tref, null, this.m_view3D.Viewer, id);
            if (layer is EE_Volume)
            {
                float[] depths = m_model.Results.GetWaterDepth(time, timeIdx);
                float[] botzs = m_model.Results.GetBottomElevation(time, timeIdx);
                Parameter par = m_model.GetParameter(parId);
                CompositeLayerVolume clayer = new CompositeLayerVolume(this.m_view3D.Viewer, id, m_model, par, time, null, depths, botzs)
                {
                    LayerOption = request.LegacyLayerOption(),
                    ClassOption = request.ClassOption,
                };
                clayer.IsUserChanged = true;
                clayer.BaseLayer = (EE_Volume)layer;
                clayer.Type = LayerType.Composite;
                clayer.Name = GetLayerName(layer.Name, m_model.ShortRunID, m_modelCompare.ShortRunID);
                clayer.IsSelectable = true;
                clayer.IsEditable = false;
                clayer.SameGrid = chkSameGrid.Checked;
                clayer.SecondaryLayer = (EE_Volume)comparelayer;
                clayer.Kind = m_kind;
                clayer.Parameter = m_model.GetParameter(parId);
                clayer.AssignData_Volume();
                return clayer;
            }
            else if (layer is EE_Surface)
            {
                CompositeLayer clayer = new CompositeLayer(id)
                {
                    LayerOption = request.LegacyLayerOption(),
                    ClassOption = request.ClassOption,
                };
                clayer.IsUserChanged = true;
                clayer.BaseLayer = (EE_Surface)layer;
                clayer.Type = LayerType.Composite;
                clayer.Name = GetLayerName(layer.Name, m_model.ShortRunID, m_modelCompare.ShortRunID);
                clayer.IsSelectable = true;
                clayer.IsEditable = false;
                clayer.SameGrid = chkSameGrid.Checked;
                clayer.SecondaryLayer = (EE_Surface)comparelayer;
                clayer.Kind = m_kind;
                clayer.Parameter = m_model.GetParameter(parId);
                clayer.AssignData();
                return clayer;
            }
            return null;
        }
        /// <summary>
        /// The groups source must yield KeyValuePair&lt;Group, string&gt; items; any other item
        /// type makes the cast throw.
        /// </summary>
        private Group GetSelectedGroup()
        {
            return ((KeyValuePair<Group, string>)cbxGroups.SelectedItem).Key;
        }
        /// <summary>
        /// For the distributed group the parameter is always Distributed03, whichever array is
        /// selected.
        /// </summary>
        private Parameter GetSelectedParameter()
        {
            if (m_group == Group.EFDCArrays)
            {

                return m_model.GetParameter(Parameters.EFDCArrays);
            }
            return (Parameter)cbxParameters.SelectedItem;

        }
        private CellIndices GetIndicesMode()
        {
            if (rdCell_IJ.Checked) { return CellIndices.ShowIJ; }
            else if (rdCell_L.Checked) { return CellIndices.ShowL; }
            return CellIndices.None;
        }
        /// <summary>
        /// Falls back to the first group when the value is absent. Setting the index rebinds the
        /// parameter list, so the group must be set before the parameter.
        /// </summary>
        private void SelectedIndex_cbxGrpPrimary(Group value)
        {
            int selectID = 0;
            for (int i = 0; i < cbxGroups.Items.Count; i++)
            {
                if (((KeyValuePair<Group, string>)cbxGroups.Items[i]).Key == value) { selectID = i; break; }
            }
            cbxGroups.SelectedIndex = selectID;
        }
        /// <summary>
        /// Matches by ID rather than by reference, and falls back to the first entry. The value
        /// must not be null.
        /// </summary>
        private void SelectedIndex_cbxItemPrimary(Parameter value)
        {
            int selectID = 0;
            for (int i = 0; i < cbxParameters.Items.Count; i++)
            {
                if (((Parameter)cbxParameters.Items[i]).ID == value.ID) { selectID = i; break; }
            }
            cbxParameters.SelectedIndex = selectID;
        }
        /// <summary>
        /// Adds a new layer to the panel and wires it to the host view. Its id becomes the count
        /// before adding, e.g. 2 for the third layer.
        /// </summary>
        private void AddLayer(Layer layer)
        {
            if ((m_control == null) || (m_control.Layers == null) || (layer == null)) { return; }
            layer.ID = m_layers.Count;
            layer.IsSelectable = true;
            if (!m_isView3D)
            {
                layer.OnViewExtent += m_view2D.Layer_ViewExtent;
                layer.OnViewMoving += m_view2D.Layer_ViewMoving;
            }
            m_layers.AddLayer(layer);
            m_layers.RefreshData();
            // Reassigning the collection makes the panel reload its list.
            m_control.Layers = m_layers;
            if (!m_isView3D) { layer.OnModifyData += m_view2D.EditLayer_Click; }
            else { layer.OnModifyData += m_view3D.EditLayer_Click; }
            layer.PropertiesChanged += m_control.Layers.PropertiesChanged;
            // Clearing the selection first makes the change fire even if the same object was
            // already selected.
            m_control.SelectedLayer = null;
            m_control.SelectedLayer = layer;
        }
        /// <summary>
        /// Replaces the layer at the panel's current index; an index outside the list replaces
        /// nothing. Handlers are attached only when changeQuantity is set, because a reused layer
        /// already has them.
        /// </summary>
        private void UpdateLayer(Layer layer, bool changeQuantity)
        {
            if ((m_control == null) || (m_control.Layers == null) || (layer == null)) { return; }
            int idx = m_control.LayerIndex;
            if ((idx >= 0) && idx < m_control.Layers.Count)
            {
                if (changeQuantity)
                {
                    if (!m_isView3D)
                    {
                        layer.OnModifyData += m_view2D.EditLayer_Click;
                        layer.OnViewExtent += m_view2D.Layer_ViewExtent;
                        layer.OnViewMoving += m_view2D.Layer_ViewMoving;
                    }
                    else
                    {
                        layer.OnModifyData += m_view3D.EditLayer_Click;
                    }
                }
                // The old layer's color bar is captured before the replacement so the new layer
                // keeps it. The bar is then recoloured and relabelled, e.g. "Salinity (ppt)".
                ColorBar colorbar = (m_control.Layers[idx] as Layer).ColorBar;
                bool hasColorBar = colorbar != null;
                m_control.Layers[idx] = layer;
                m_control.RefreshData();
                m_control.LayerIndex = idx;
                if (hasColorBar)
                {
                    if (layer.ColorBar == null) { layer.ColorBar = colorbar; }
                    layer.ColorBar.ColorRamp = layer.ColorRamp;
                    layer.ColorBar.Text = layer.Name + " (" + (layer as EFDC_Layer)?.UnitsLabel + ")";
                }
            }

        }
        /// <summary>
        /// Switches to edit mode on the selected layer itself. Unlike SetLayerControls nothing is
        /// copied, and Apply replaces that layer.
        /// </summary>
        public void EditLayer_Click()
        {
            if (m_control == null) { return; }
            int idx = m_control.LayerIndex; m_update = true;
            btnApply.Text = "Apply";
            if (m_control.SelectedLayer is LPTLayer)
            {
                LPTLayer layer = (LPTLayer)m_control.SelectedLayer;
                layer.Model = m_model;
                SetControls(layer);
                return;
            }
            if (m_control.SelectedLayer is EE_Surface)
            {
                EE_Surface layer = (EE_Surface)m_control.SelectedLayer;
                SetControls(layer);
                if (m_control.SelectedLayer is CompositeLayer)
                {
                    // A composite stays a composite while it is edited, so comparison is ticked
                    // and locked.
                    chkCompareModel.Checked = true;
                    chkCompareModel.Enabled = false;
                }
                return;
            }
            if (m_control.SelectedLayer is EE_Vector2D)
            {
                EE_Vector2D layer = (EE_Vector2D)m_control.SelectedLayer;
                SetControls(layer);
                return;
            }
            if (m_control.SelectedLayer is CVL_Grid)
            {
                return;
            }
            if (m_control.SelectedLayer is EE_CellIndices)
            {
                EE_CellIndices layer = (EE_CellIndices)m_control.SelectedLayer;
                SelectedIndex_cbxItemPrimary(layer.Parameter);
                if (layer.DisplayMode == CellIndices.ShowIJ)
                {
                    rdCell_IJ.Checked = true;
                }
                else if (layer.DisplayMode == CellIndices.ShowL)
                {
                    rdCell_L.Checked = true;
                }
                else
                {
                    rdCell_None.Checked = true;
                }
                numSkipI.Value = layer.SkipI;
                numSkipJ.Value = layer.SkipJ;
                chkShowE.Checked = layer.ShowEast;
                chkShowS.Checked = layer.ShowSouth;
                return;
            }
            if (m_control.SelectedLayer is EFDC_Layer)
            {
                EFDC_Layer layer = (EFDC_Layer)m_control.SelectedLayer;
                SetControls(layer);
            }
        }

        /// <summary>
        /// Track display codes: 0 is current position only, 1 is recent tracks with a length in
        /// hours, 2 is full tracks of the run, and 3 is full tracks to the current time. With no
        /// radio button checked, the code is left as it was passed in. A length that cannot be
        /// parsed keeps the previous value.
        /// </summary>
        private void GetHisTimeOpts(ref int histimeopt, ref float lentime)
        {
            if (!chkTimeCurrentPos.Checked)
            {
                if (rdbTimeRecent.Checked)
                {
                    histimeopt = 1;
                    lentime = EVRALIX.Common.Parse.ParseFltSafe(txtTimeLength.Text, lentime);
                }
                else if (this.rdbTimeTrack.Checked)
                {
                    histimeopt = 2;
                }
                else if (this.rdbTimeEntireTracktoCurrent.Checked)
                {
                    histimeopt = 3;
                }
            }
            else
                histimeopt = 0;
        }
        /// <summary>
        /// Loads a track display code into the radio buttons. Changing chkTimeCurrentPos raises its
        /// handler, which re-enters this method with 1 or 0 before the switch runs. The switch
        /// below then sets the final choice.
        /// </summary>
        private void SetHisTimeOpts(int histimeopt, float lentime)
        {
            this.grpLPTTime.Enabled = true;
            this.lblTimeLength.Enabled = false;
            this.txtTimeLength.Enabled = false;
            bool visible = histimeopt == 0 ? false : true;

            this.rdbTimeTrack.Enabled = visible;
            this.rdbTimeEntireTracktoCurrent.Enabled = visible;
            this.rdbTimeRecent.Enabled = visible;
            this.rdbTimeTrack.Enabled = visible;
            this.chkTimeCurrentPos.Checked = !visible;

            switch (histimeopt)
            {
                case 1:
                    this.lblTimeLength.Enabled = true;
                    this.txtTimeLength.Enabled = true;
                    this.txtTimeLength.Text = lentime.ToString("F3");
                    this.rdbTimeRecent.Checked = true;
                    break;
                case 2:
                    this.rdbTimeTrack.Checked = true;
                    break;
                case 3:
                    this.rdbTimeEntireTracktoCurrent.Checked = true;
                    break;
                case 0:
                    this.chkTimeCurrentPos.Checked = true;
                    break;
                default:
                    break;
            }
        }

        private void GetLayerIdx(ref int layIdx, ref float depth)
        {
            ucParamOpts.GetLayerIdx(m_par, ref layIdx, ref depth);
        }

        /// <summary>
        /// Also restores the fixed-time flag and enables the time controls to match it.
        /// </summary>
        private void SetLayerIdx(EFDC_Layer layer)
        {
            ucParamOpts.LoadLayerOption(layer.Parameter, layer.LayerOption, layer.Level);
            chkFixedTime.Checked = layer.FixedTime;
            txtTime.Enabled = chkFixedTime.Checked;
            scrollbarTime.Enabled = chkFixedTime.Checked;
        }
        /// <summary>
        /// For distributed output, the class index is the array's position in the parameter list.
        /// </summary>
        private int GetClassIdx()
        {
            if (m_par.ID == Parameters.EFDCArrays)
            { return cbxParameters.SelectedIndex; }
            return ucParamOpts.GetClassIndex(m_par);
        }
        /// <summary>
        /// This mirrors GetClassIdx; prop wash proportion also stores its layer option.
        /// </summary>
        private void SetClassIdx(EFDC_Layer layer)
        {
            if (layer.Parameter.ID == Parameters.EFDCArrays)
            {
                cbxParameters.SelectedIndex = layer.ClassOption;
                return;
            }
            ucParamOpts.LoadClassOption(layer.Parameter, layer.ClassOption);
            if (layer.Parameter.ID == Parameters.PropWashMesh)
                ucParamOpts.LoadLayerOption(layer.Parameter, layer.LayerOption, layer.Level);
        }
        /// <summary>
        /// Assigning SelectedIndex throws when the stored id lies past the list rebuilt by
        /// BindViewOption. Index 0 is "Total Weight".
        /// </summary>
        private void SetStationIdx(EFDC_Layer layer)
        {
            if (m_par.ID == Parameters.WindWeight || m_par.ID == Parameters.AtmWeight || m_par.ID == Parameters.IceWeight)
            {
                cbxWeightingStation.SelectedIndex = layer.StationId;
                cbxWeightingTime.SelectedIndex = layer.BlockTimeId;
            }
        }
        /// <summary>
        /// Station 0 is "Total Weight". Block 0 is sent when there are no weighting time blocks.
        /// </summary>
        private void GetStationIdx(ref int stnId, ref int blockId)
        {
            if (m_par.ID == Parameters.WindWeight || m_par.ID == Parameters.AtmWeight || m_par.ID == Parameters.IceWeight)
            {
                stnId = cbxWeightingStation.SelectedIndex;
                blockId = cbxWeightingTime.Enabled ? cbxWeightingTime.SelectedIndex : 0;
            }
        }

        private void BindWQOpt(EFDC_Layer layer)
        {
            switch (m_par.ID)
            {
                case Parameters.WQ_DOX:
                    ucParamOpts.LoadWQDOOption(layer);
                    break;
                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio:
                    ucParamOpts.LoadWQOpt(layer);
                    break;
            }
        }
        /// <summary>
        /// All outputs start at 0, and only DOD sets the cutoff.
        /// </summary>
        private void GetWQOpt(out int wqOpt, out float DoCutOff, out int BioMapHeight)
        {
            wqOpt = 0;
            DoCutOff = 0;
            BioMapHeight = 0;
            if (m_par.ID == Parameters.WQ_DOX)
            {
                ucParamOpts.GetWQDOOption(out wqOpt, out DoCutOff);
            }
            else if (m_par.ID == Parameters.WQ_Bio || m_par.ID == Parameters.WQ_Bio_Density)
            {
                wqOpt = (int)ucParamOpts.GetWQUnitOption();
            }
            else if (m_par.ID == Parameters.WQ_Growth_Factor)
            {
                wqOpt = (int)ucParamOpts.GetWQBioGrowthFactorOption();
            }
        }
        private void BindToxOpt(EFDC_Layer layer)
        {
            if (m_par.ID == Parameters.Toxics || m_par.ID == Parameters.Bed_Toxics)
            {
                ucParamOpts.LoadToxicOption(layer.ToxicOption);
            }
        }
        /// <summary>
        /// Only the two toxic totals use an option; every other parameter sends 0.
        /// </summary>
        private int GetToxOpt()
        {
            if (m_par.ID == Parameters.Toxics || m_par.ID == Parameters.Bed_Toxics)
            {
                return ucParamOpts.GetToxicOption();
            }
            return 0;
        }
        /// <summary>
        /// Ship counts carry their three criteria rows in fields named for other options. The
        /// caller passes station, layer, class, depth, toxic, WQ option, DO cutoff, block, track
        /// code and track length. In that order these receive ship index, criteria 1, operator 1,
        /// value 1, criteria 2, operator 2, value 2, criteria 3, operator 3 and value 3. Values
        /// that cannot be parsed keep the previous number.
        /// </summary>
        private void GetShipOptions(ref int shipIdx,
            ref int criteria1, ref int operator1, ref float value1,
            ref int criteria2, ref int operator2, ref float value2,
            ref int criteria3, ref int operator3, ref float value3)
        {
            if (m_par.ID == Parameters.ShipCount)
            {
                shipIdx = ucParamOpts.GetClassIndex(m_par);
                criteria1 = cbxCriteria1.SelectedIndex;
                operator1 = cbxOperator1.SelectedIndex;
                value1 = EVRALIX.Common.Parse.ParseFltSafe(txtCriteria1.Text, value1);
                criteria2 = cbxCriteria2.SelectedIndex;
                operator2 = cbxOperator2.SelectedIndex;
                value2 = EVRALIX.Common.Parse.ParseFltSafe(txtCriteria2.Text, value2);
                criteria3 = cbxCriteria3.SelectedIndex;
                operator3 = cbxOperator3.SelectedIndex;
                value3 = EVRALIX.Common.Parse.ParseFltSafe(txtCriteria3.Text, value3);
            }
        }
        /// <summary>
        /// This is the reverse of GetShipOptions: StationId holds the ship index, and LayerOption,
        /// ClassOption and Level hold row 1. ToxicOption, WQOption and DOCutoff hold row 2, while
        /// BlockTimeId, TimeOption and TimeLen hold row 3. A stored index outside a combo's list
        /// leaves that combo unchanged. Both methods must change together.
        /// </summary>
        private void SetShipOptions(EFDC_Layer layer)
        {
            // Ship-count options — populates the dialog's three criteria
            // columns from the layer.
            if (layer.Parameter.ID == Parameters.ShipCount)
            {
                ucParamOpts.LoadClassOption(layer.Parameter, layer.StationId);
                if (layer.LayerOption >= 0 && layer.LayerOption < cbxCriteria1.Items.Count)
                { cbxCriteria1.SelectedIndex = layer.LayerOption; }
                if (layer.ClassOption >= 0 && layer.ClassOption < cbxOperator1.Items.Count)
                { cbxOperator1.SelectedIndex = layer.ClassOption; }
                if (layer.Level != null) { txtCriteria1.Text = layer.Level.ToString(); }


                if (layer.ToxicOption >= 0 && layer.ToxicOption < cbxCriteria2.Items.Count)
                {
                    cbxCriteria2.SelectedIndex = layer.ToxicOption;
                }
                if (layer.WQOption >= 0 && layer.WQOption < cbxOperator2.Items.Count)
                {
                    cbxOperator2.SelectedIndex = layer.WQOption;
                }
                txtCriteria2.Text = layer.DOCutoff.ToString();
                if (layer.BlockTimeId >= 0 && layer.BlockTimeId < cbxCriteria3.Items.Count)
                {
                    cbxCriteria3.SelectedIndex = layer.BlockTimeId;
                }
                if (layer.TimeOption >= 0 && layer.TimeOption < cbxOperator3.Items.Count)
                {
                    cbxOperator3.SelectedIndex = layer.TimeOption;
                }
                txtCriteria3.Text = layer.TimeLen.ToString();
            }
        }
        /// <summary>
        /// Loads a layer's settings into the controls. The group is set before the parameter, and
        /// the parameter before the helpers below, because SetStationIdx, BindToxOpt and BindWQOpt
        /// read m_par rather than layer.Parameter.
        /// </summary>
        private void SetControls(EFDC_Layer layer)
        {
            if (layer.Model == null)
            {
                lblModels.Visible = false;
            }
            else
            {
                lblModels.Visible = true;
            }
            SelectedIndex_cbxGrpPrimary(layer.Group);
            if (layer.Parameter != null)
            {
                if (layer.Parameter.ID == Parameters.EFDCArrays)
                {
                    // Distributed output stores the array position as its class option.
                    cbxParameters.SelectedIndex = layer.ClassOption;
                    DisplayViewOption(layer.Parameter);
                }
                else
                {
                    SelectedIndex_cbxItemPrimary(layer.Parameter);
                    BindViewOption(layer.Parameter);
                }
            }

            SetShipOptions(layer);
            SetLayerIdx(layer);
            SetClassIdx(layer);
            SetStationIdx(layer);
            BindToxOpt(layer);
            BindWQOpt(layer);
            InclueIceInWS(layer);


            if (layer.Parameter.Group == Group.LPT)
            {
                SetHisTimeOpts(layer.TimeOption, layer.TimeLen);
            }
            if (layer.Parameter.Group == Group.Boundary)
            {
                txtFluxTime.Text = layer.Time.ToString();
            }

            // A layer without a fixed time keeps the dialog's current time.
            if (layer.FixedTime)
            {
                m_time = layer.Time;
            }
            ApplyTimes();
            txtTime.Enabled = chkFixedTime.Checked;
            scrollbarTime.Enabled = chkFixedTime.Checked;

        }
        /// <summary>
        /// Fills the weighting lists for wind, atmospheric and ice drifter data. Entry 0 is "Total
        /// Weight", so station i appears at index i + 1. Each time block shows its start and end,
        /// e.g. "0.00 to 1.50". Without a map or times, the lists keep their previous items.
        /// </summary>
        private void BindViewOption(Parameter par)
        {
            if (m_model == null) { return; }
            switch (par.ID)
            {
#pragma warning disable CS0618 // Type or member is obsolete — view weighting UI
                case Parameters.AtmWeight:
                    if ((m_model.AtmModule.AtmMap == null) || (m_model.AtmModule.AtmMap.Times == null)) { return; }
                    cbxWeightingStation.Items.Clear(); cbxWeightingStation.Items.Add("Total Weight");
                    // Atmospheric stations are bounded by both the map's station count and the
                    // series count.
                    for (int i = 0; i < m_model.AtmModule.AtmMap.StationCount; i++)
                    {
                        if (i < m_model.AtmModule.ASER.Count) { cbxWeightingStation.Items.Add(m_model.AtmModule.ASER[i].Name); }
                    }
                    cbxWeightingStation.SelectedIndex = 0;
                    cbxWeightingTime.Items.Clear();
                    if (m_model.AtmModule.AtmMap.TimeCount > 0)
                    {
                        cbxWeightingTime.Enabled = true;
                        for (int i = 0; i < m_model.AtmModule.AtmMap.TimeCount; i++)
                        {
                            cbxWeightingTime.Items.Add($"{m_model.AtmModule.AtmMap.Times[0, i]:F2} to {m_model.AtmModule.AtmMap.Times[1, i]:F2}");
                        }
                        cbxWeightingTime.SelectedIndex = 0;
                    }
                    else
                    {
                        // With no time blocks, GetStationIdx sends block 0.
                        cbxWeightingTime.Enabled = false;
                    }
                    break;
                case Parameters.WindWeight:
                    if ((m_model.WindModule.WindMap == null) || (m_model.WindModule.WindMap.Times == null)) { return; }
                    cbxWeightingStation.Items.Clear(); cbxWeightingStation.Items.Add("Total Weight");
                    for (int i = 0; i < m_model.WindModule.WSER.Count; i++)
                    {
                        cbxWeightingStation.Items.Add(m_model.WindModule.WSER[i].Name);
                    }
                    cbxWeightingStation.SelectedIndex = 0;
                    cbxWeightingTime.Items.Clear();
                    if (m_model.WindModule.WindMap.TimeCount > 0)
                    {
                        cbxWeightingTime.Enabled = true;
                        for (int i = 0; i < m_model.WindModule.WindMap.TimeCount; i++)
                        {
                            cbxWeightingTime.Items.Add($"{m_model.WindModule.WindMap.Times[0, i]:F2} to {m_model.WindModule.WindMap.Times[1, i]:F2}");
                        }
                        cbxWeightingTime.SelectedIndex = 0;
                    }
                    else
                    {
                        cbxWeightingTime.Enabled = false;
                    }
                    break;
                case Parameters.IceWeight:
                    if ((m_model.IceModule.IceMap == null) || (m_model.IceModule.IceMap.Times == null)) { return; }
                    cbxWeightingStation.Items.Clear(); cbxWeightingStation.Items.Add("Total Weight");
                    for (int i = 0; i < m_model.IceModule.IceMap.StationCount; i++)
                    {
                        if (i < m_model.IceModule.ISER.Count) { cbxWeightingStation.Items.Add(m_model.IceModule.ISER[i].Name); }
                    }
                    cbxWeightingStation.SelectedIndex = 0;
                    cbxWeightingTime.Items.Clear();
                    if (m_model.IceModule.IceMap.TimeCount > 0)
                    {
                        cbxWeightingTime.Enabled = true;
                        for (int i = 0; i < m_model.IceModule.IceMap.TimeCount; i++)
                        {
                            cbxWeightingTime.Items.Add($"{m_model.IceModule.IceMap.Times[0, i]:F2} to {m_model.IceModule.IceMap.Times[1, i]:F2}");
                        }
                        cbxWeightingTime.SelectedIndex = 0;
                    }
                    else
                    {
                        cbxWeightingTime.Enabled = false;
                    }
                    break;
#pragma warning restore CS0618 // Type or member is obsolete
            }
        }

        /// <summary>
        /// Shows grp below aboveGrp and returns the top for the next control. Example: a group
        /// above at 5 with height 200 and gap 5 puts grp at 210, and a grp height of 57 returns
        /// 272.
        /// </summary>
        private int GetHeightForm(GroupBox grp, GroupBox aboveGrp, int gap, int grpHeight = 0)
        {
            grp.Visible = true;
            if (grpHeight > 0) { grp.Height = grpHeight; }
            grp.Top = (aboveGrp.Top + aboveGrp.Height) + gap;
            return grp.Top + grp.Height + gap;
        }

        /// <summary>
        /// An options panel of height 0 or less adds no gap, so the next control starts at top.
        /// </summary>
        private int ShowUC(Parameter par, int top, int gap)
        {
            ucParamOpts.Top = top;
            ucParamOpts.DisplayForParameter(par);
            int _height = ucParamOpts.OptionsHeight;
            return _height <= 0 ? top : ucParamOpts.Top + _height + gap;
        }

        /// <summary>
        /// Rebuilds the single-column layout for the quantity. Every optional group is hidden, the
        /// relevant ones are stacked under grpGroup, and the form is resized to fit.
        /// </summary>
        private void DisplayViewOption(Parameter par)
        {
            if (par == null) { return; }
            // First, make all groups invisible
            //
            grpTime.Visible = false;
            grpFluxTime.Visible = false;
            grpLPTTime.Visible = false;
            grpCellIndices.Visible = false;
            grpWaterLevel.Visible = false;
            grpWeighting.Visible = false;
            grpPropWashShipCount.Visible = false;
            grpGroup.Left = 5;
            grpTime.Left = 5;
            grpFluxTime.Left = 5;
            grpCellIndices.Left = 5;
            grpWaterLevel.Left = 5;
            grpWeighting.Left = 5;
            grpLPTTime.Left = 5;
            ucParamOpts.Left = 5;
            ucParamOpts.Width = grpGroup.Width;
            ucParamOpts.IsVPPlot = m_isView3D;
            ucParamOpts.IsLayerVisible = !m_isView3D;
            ucParamOpts.BindLayerOption(par.Group);
            // The width is the group width plus 26, e.g. 450 gives 476.
            this.Width = grpGroup.Width + 10 + 10 + 6;
            grpGroup.Top = 5;
            grpPropWashShipCount.Top = grpTime.Top;
            grpPropWashShipCount.Left = grpTime.Left;
            int height = grpGroup.Top + grpGroup.Height + 5;
            // The range cases depend on the numeric order of Parameters. A value added inside a
            // range gets that range's panel.
            switch (par.ID)
            {
#pragma warning disable CS0618 // Type or member is obsolete — view controls reference legacy enums
                case Parameters.ShipCount:
                    height = GetHeightForm(grpPropWashShipCount, grpGroup, 5, 0);
                    break;
                case Parameters.CellIndices:
                    height = GetHeightForm(grpCellIndices, grpGroup, 5, 0);
                    break;

                case Parameters.TotalHead:
                case Parameters.OvertoppingHead:
                case Parameters.HazardAreaExtents:
                case Parameters.AreaExtents:
                case Parameters.OvertoppingFlow:
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    height = GetHeightForm(grpWaterLevel, grpTime, 5, 0);
                    if (par.ID == Parameters.TotalHead)
                    {
                        lblWaterLevel.Text = "Water Surface Elevation plus Velocity Head (V²/2g)";
                    }
                    else if (par.ID == Parameters.OvertoppingHead)
                    {
                        lblWaterLevel.Text = "Depth plus Velocity Head (V²/2g)";
                    }
                    else if (par.ID == Parameters.OvertoppingFlow)
                    {
                        lblWaterLevel.Text = "Depth times Velocity (D*V)";
                    }
                    else if (par.ID == Parameters.HazardAreaExtents)
                    {
                        lblWaterLevel.Text = "View Areal Coverages Over a Minimum H*V \r\n(Hazard Level).Overlay Compare Models, if Available.";
                    }
                    else if (par.ID == Parameters.AreaExtents)
                    {
                        lblWaterLevel.Text = "View Areal Coverages Over a Minimum Depth.\r\nOverlay Compare Models, if Available.";
                    }
                    break;
                case Parameters.WindWeight:
                case Parameters.AtmWeight:
                case Parameters.IceWeight:
                    BindViewOption(par);
                    height = GetHeightForm(grpWeighting, grpGroup, 5, 0);
                    break;
                case >= Parameters.LPT and <= Parameters.DriftRel:
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
                case Parameters.ParticleSources2D:
                case >= Parameters.ParticleTracks3D and <= Parameters.ParticleLagrangian3D:
#endif
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    height = GetHeightForm(grpLPTTime, grpTime, 5, 0);
                    // Track options open on "particle position only".
                    SetHisTimeOpts(0, 0);
                    break;
                case Parameters.InFlux:
                case Parameters.OutFlux:
                    height = GetHeightForm(grpFluxTime, grpGroup, 5, 0);
                    break;
                case >= Parameters.WaterElevation and <= Parameters.TidalPhase:
                case >= Parameters.Velocity and <= Parameters.TauTotal:
                case >= Parameters.AtmTemp and <= Parameters.Evaporation:
                case Parameters.SolarRadiation:
#if OTHER_VERSION // Rainfall lies inside the atmospheric range above (a repeated label does not compile)
                case Parameters.Rainfall:
#endif
                case Parameters.Dye:
                case Parameters.Temperature:
                case >= Parameters.IceThickness and <= Parameters.ICE_COVER:
                case Parameters.FrazilIce:
                case Parameters.Salinity:
                case >= Parameters.TSS and <= Parameters.SND:
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    break;
                case >= Parameters.Toxics and <= Parameters.ToxicsPartition:
                case Parameters.Bed_ToxicsPartition:
                case Parameters.Bed_Toxics:
                case Parameters.Bed_ToxicLoad:
                case >= Parameters.ExtinctionCoeff and <= Parameters.Thermal_Thick:
                case >= Parameters.RP_Shoot and <= Parameters.RP_Detritus:
                case >= Parameters.Bed_Change and <= Parameters.Bed_ToxicsPartition:
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
                case >= Parameters.TauCrit and <= Parameters.Toxics:
                case >= Parameters.ErosionRates and <= Parameters.Epsilon:
                case Parameters.DepositRateL1:
                case Parameters.DepositRateL2:
                case Parameters.SusSedBedExchanged:
                case Parameters.BedSedBedExchanged:
#endif
                case >= Parameters.WQ_CHC and <= Parameters.WQ_MAC:
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    break;
                case >= Parameters.WaterQuality and <= Parameters.WQ_Bio_Layers:
                case >= Parameters.SD and <= Parameters.SF_PO4:
                case Parameters.WQ_Bio:
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
                case Parameters.NADP:
#endif
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    break;
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
                case >= Parameters.pCO2Water and <= Parameters.Alkalinity:
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    break;
                case >= Parameters.DMeHg and <= Parameters.MeTm:
                case >= Parameters.MeHgfoptw and <= Parameters.MeHgFlow:
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    break;
                case Parameters.CMCDepths:
                case Parameters.CMCWaterVolume:
                case Parameters.CMCSurfaceArea:
                case Parameters.CMCTemperature:
                case Parameters.CMCSalinity:
                case Parameters.CMCpH:
                case Parameters.CMCNoDimCalicticAgeConst:
                case Parameters.CMCReferenceConc:
                case Parameters.CMCMassFlux:
                case Parameters.CMCSugarPCBs:
                case Parameters.CMCSugarUG:
                case >= Parameters.CMCSugarMUG and <= Parameters.LimedSugarMUG:
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    break;
                case >= Parameters.HCA_PARENT and <= Parameters.HCA12:
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    break;
#endif
                case Parameters.EFDCArrays:
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    break;
                case Parameters.PW_MESHVEL:
                case Parameters.PropWashMesh:
                case Parameters.TrackDataSummary:
                    height = GetHeightForm(grpTime, grpGroup, 5, 0);
                    break;
#pragma warning restore CS0618 // Type or member is obsolete
            }
            if (par.ID == Parameters.EFDCArrays)
            {
                // The selected array decides how many layers the options panel offers.
                int nSigLayers = GetClassIdx();
                int nLayers = 0;
                if (par is EFDCArrays) { nLayers = (par as EFDCArrays).VariableLayerCount(nSigLayers); }
                ucParamOpts.Top = height;
                ucParamOpts.DisplayForParameter(par, nLayers);
                int _height = ucParamOpts.OptionsHeight;
                if (_height > 0)
                {
                    height = ucParamOpts.Top + _height + 5;
                }
            }
            else
            {
                height = ShowUC(par, height, 5);
            }
            btnApply.Top = height; btnCancel.Top = height;
            // hc is the window frame height (title bar and borders). Example: controls ending at
            // 277 with a 27-high button give hc + 317.
            int hc = this.Height - this.ClientRectangle.Height;
            this.Height = hc + 5 + height + btnApply.Height + 5 + 3;
        }
        #region Compare and Time controls
        private void txtTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) { CommitTypedTime(); }
        }
        private void txtTime_Leave(object sender, EventArgs e) { CommitTypedTime(); }
        /// <summary>
        /// Apply the typed time value: find the nearest output time in
        /// m_Times and snap the scrollbar + echoed text to it. Non-numeric
        /// input falls back to the first output time.
        /// </summary>
        private void CommitTypedTime()
        {
            if (m_Times == null || m_Times.Length == 0) { return; }
            // A disabled box (time not fixed) is not committed.
            if (!txtTime.Enabled) { return; }
            var current = scrollbarTime.Value;
            // Text that already echoes the scrollbar is left alone, so merely leaving the box does
            // not re-snap.
            if (current >= 0 && current < m_Times.Length &&
                txtTime.Text == m_Times[current].ToString("F4"))
            { return; }
            double typed = EVRALIX.Common.Parse.ParseDblSafe(txtTime.Text, m_Times[0]);
            // Example: times {0, 0.5, 1.0} and a typed 0.7 give index 1 and the text "0.5000".
            int idx = EVRALIX.EFDC.EFDC_Results.NearestTimeIndex(m_Times, typed);
            txtTime.Text = m_Times[idx].ToString("F4");
            scrollbarTime.Value = idx;
        }
        private void btnFirst_Click(object sender, EventArgs e)
        {
            scrollbarTime.Value = 0;
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            scrollbarTime.Value = (m_Times.Length - 1);
        }
        private void scrollbarTime_ValueChanged(object sender, EventArgs e)
        {
            // changing this value will change the others
            int idx = scrollbarTime.Value;
            if (m_model != null)
            {
                // This "F4" echo is what CommitTypedTime compares against.
                if (m_Times != null) { txtTime.Text = m_Times[idx].ToString("F4"); }
            }
        }

        private void chkFixedTime_CheckedChanged(object sender, EventArgs e)
        {
            txtTime.Enabled = chkFixedTime.Checked;
            scrollbarTime.Enabled = chkFixedTime.Checked;
        }
        private void rdbTimeRecent_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbTimeRecent.Checked)
            {
                lblTimeLength.Enabled = true;
                txtTimeLength.Enabled = true;
            }
            else
            {
                lblTimeLength.Enabled = false;
                txtTimeLength.Enabled = false;
            }
        }
        #endregion
        /// <summary>
        /// This runs on a worker thread, so it must not touch controls. ApplyTimes runs afterwards
        /// from RunWorkerCompleted.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.m_par != null)
            {
                GetTimes(this.m_par.ID);
            }
        }
        /// <summary>
        /// This is raised on the thread that started the worker, so controls can be updated here.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ApplyTimes();
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void chkCompareModel_CheckedChanged(object sender, EventArgs e)
        {
            cbxCompareModel.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.Enabled = chkCompareModel.Checked;
            chkSameGrid.Enabled = chkCompareModel.Checked;
        }

        private void cbxCompareModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Null when nothing is selected, in which case Apply builds a single-model layer.
            m_modelCompare = (Model)cbxCompareModel.SelectedItem;
        }
        private void frmViewOpt_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }
        private void frmViewOpt_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctl = (Control)sender; CommonLib.ShowHelp(this);
            // Marking the request handled stops it from also reaching the parent.
            hlpevent.Handled = true;
        }
        private void chkTimeCurrentPos_CheckedChanged(object sender, EventArgs e)
        {
            // Unticking defaults to recent tracks with a length of 0.
            SetHisTimeOpts(!chkTimeCurrentPos.Checked ? 1 : 0, 0);
        }
    }
}
