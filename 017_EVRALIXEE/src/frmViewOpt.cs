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


        // Composition Mode: Addition, Subtraction, Ratio, Product
        private ComposeType m_kind = ComposeType.InvSubtraction;
        private bool loadedTime = false;

        /// <summary>
        /// In 2D mode the parent must be a frmView2D, and in 3D mode a frmView3D. Layer add, update
        /// and redraw all go through that view. When update is true, Apply replaces the selected
        /// layer; otherwise Apply adds a new one.
        /// </summary>
        public frmViewOpt(Form parent, ModelManager manager, double time, Model model, ILayerPanel control,
                         LayerManager layers, bool update, bool isView3D = false)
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
            RunControl.Timing tTimeControl;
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
            cbxCompareOptions.DataSource = EnumHelper.GetDescriptionOfType(typeof(ComposeType));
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
                if (m_group == Group.Distributed)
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
                        Group.Water_Quality => pars.FindIndex(a => a.ID == Parameters.DOD),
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
            cbxParameters.GetAbbrWidth(m_group == Group.Water_Quality);
        }
        /// <summary>
        /// Apply builds the requested layer and then either replaces the selected layer (update
        /// mode) or adds the new one. It expects a parameter to be selected.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Proportion wash needs mesh output. A non-null message lists what is missing, and in
            // that case nothing is built.
            if (m_par?.ID == Parameters.ProportionWash && m_model?.PropWash != null)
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
                if (m_par?.ID == Parameters.Irradiance)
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
                if (m_group == Group.Water_Quality)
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
                    if (m_group == Group.Drifter_Tracks)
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
                    if (m_par.ID == Parameters.ShipLocations)
                    {
                        GetShipOptions(ref stnIdx, ref layIdx, ref ClassIdx, ref depth, ref toxicOption, ref wqOption, ref wqDOCutOff, ref stnBlockIdx, ref histimeopt, ref lentime);
                    }
                    // Flux quantities take their time from the flux box. Text that cannot be
                    // parsed keeps the time chosen above.
                    if (m_par.Group == Group.Flux)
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
                    if (m_group == Group.Water_Quality)
                    {
                        GetWQOpt(out wqOption, out wqDOCutOff, out _);
                    }

                    int histimeopt3D = 0;
                    float lentime3D = 0;
                    if (m_group == Group.Drifter_Tracks)
                    {
                        GetHisTimeOpts(ref histimeopt3D, ref lentime3D);
                        if (selectedLayer != null)
                        {
                            // A stored layer option of -999 becomes layer 0.
                            layIdx = (selectedLayer.LayerOption == -999 ? 0 : selectedLayer.LayerOption);
                        }
                    }
                    if (m_par.Group == Group.Flux)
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
                                UpdateLayer(selectedLayer, redraw);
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
        private CellIndices GetIndicesMode()
        {
            if (rdCell_IJ.Checked) { return CellIndices.Both_I_and_J; }
            else if (rdCell_L.Checked) { return CellIndices.LCTable; }
            return CellIndices.None;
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

#pragma warning disable CS0618 // Type or member is obsolete — view weighting UI
#pragma warning restore CS0618 // Type or member is obsolete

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

#pragma warning disable CS0618 // Type or member is obsolete — view controls reference legacy enums
#pragma warning restore CS0618 // Type or member is obsolete
        #region Compare and Time controls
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


        #endregion

        private void cbxCompareModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Null when nothing is selected, in which case Apply builds a single-model layer.
            m_modelCompare = (Model)cbxCompareModel.SelectedItem;
        }
        private void frmViewOpt_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctl = (Control)sender; CommonLib.ShowHelp(this);
            // Marking the request handled stops it from also reaching the parent.
            hlpevent.Handled = true;
        }
    }
}
