/*
 * Builds 2D or 3D display layers from the options chosen in this form and places them in the layer
 * control. The apply handler reads time, layer, class, station, toxicity, water-quality and
 * history settings from the controls into a LayerOptions. It then has EFDC_Layers build a
 * single-model layer, or it builds a composite that combines the base model with the comparison
 * model. When m_update is set, the result replaces the selected layer; otherwise it is appended.
 * EditLayer_Click works the other way: it loads a selected layer's settings back into the controls
 * and sets m_update, so the next apply replaces that layer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    /// <summary>
    /// The parameter display options for the 2D and 3D views in EFDC_Explorer
    /// </summary>
    public partial class frmViewOpt : frmBase
    {
        /// <summary>
        /// Creates the model layers based on the model selected options and the parameter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            // The wait cursor is restored at the end of the handler, and that reset also runs when
            // no model or parent is set and nothing is built.
            this.Cursor = Cursors.WaitCursor;
            // Stays true except when the selected layer is being edited for the same parameter.
            // UpdateLayer only attaches view event handlers when this is true, and the telemetry
            // event at the end is only sent when it is true.
            bool changeQuantity = true;

            if (m_model != null && m_parent != null)
            {
                // One more than the current layer count. For example, with 3 layers the new id is
                // 4. AddLayer later overwrites the ID of any added layer with m_layers.Count.
                int id = m_control.Layers.Count + 1;
                // Writes straight into the model field. On unparsable text, float.TryParse sets
                // the out value to 0, so the model's irradiance depth becomes 0.
                float.TryParse(txtIrradianceDepth.Text, out m_model.IrradianceDepth);
                EVRALIX.EFDC_Layer lyr = null;

                // The selected layer is reused only while editing and only when it shows the same
                // parameter. A different parameter leaves lyr null, so a new layer is created
                // instead of the old one being modified.
                if (m_update && m_control.SelectedLayer is EVRALIX.EFDC_Layer)
                {
                    // Because the layer is reused, the builder calls below receive the existing
                    // object by ref, and its OrthorPositive setting is carried into the new
                    // options.
                    lyr = (EVRALIX.EFDC_Layer)m_control.SelectedLayer;
                    if (lyr.Parameter != m_par)
                    {
                        lyr = null;
                    }
                    else
                    {
                        changeQuantity = false;
                    }
                }

                // The time defaults to the model's begin time and is replaced by the scrollbar's
                // entry in m_Times when that index exists. For example, with 10 times and the
                // scrollbar at 5, t = m_Times[5]; at 12, t stays TBEGIN while timeIdx is still 12.
                double t = m_model.Timing.TBEGIN;
                int timeIdx = scrollbarTime.Value;
                if (m_Times != null && scrollbarTime.Value < m_Times.Length)
                {
                    t = m_Times[scrollbarTime.Value];
                }

                //Other
                int layerOpt = 0;
                // Filled by GetLayerIdx in the 2D and 3D branches, and possibly overridden later
                // by the history and shipping options.
                float layerPos = 0;

                // These water-quality values stay 0 unless the group is WAQ.
                int woOpt = 0;
                float woKrough = 0;
                int woQuicktime = 0;


                //EXAMPLE:  Added for WQ layers
                if (m_group == Group.WAQ)
                {
                    GetWQOpt(out woOpt, out woKrough, out woQuicktime);
                }


                // The combo's position is cast directly to ComposeType, so the item order must
                // match the enum order. With no selection (-1), the previous m_kind is kept.
                if (cbxCompareOptions.SelectedIndex >= 0)
                {
                    m_kind = (ComposeType)cbxCompareOptions.SelectedIndex;
                }


                // EXAMPLE:  Show the indices no matter, update the other layer not to remove the changes
                if (m_par.ID == Parameters.EE_Hydro)
                {
                    // The hydro parameter shows a cell-indices layer instead of a data layer.
                    // changeQuantity is forced back to true, so an update reattaches handlers and
                    // the telemetry event fires.
                    changeQuantity = true;
                    EE_CellIndices cellLayer = null;
                    CellIndices celldisplay = GetIndicesMode();

                    // cellLayer starts null and is filled through the ref argument. The skip
                    // counts come from the numeric controls, truncated to int, and the two
                    // checkboxes choose which side labels appear.
                    EFDC_Layers.UpdateIndicesLayer(id, m_model, m_par.ID, ref cellLayer, celldisplay,
                        (int)numSkipI.Value, (int)numSkipJ.Value, chkShowE.Checked, chkShowS.Checked);

                    // The fixed time and fixed layer flags are copied onto the layer, so later
                    // time or layer changes in the view can be held for this layer.
                    cellLayer.FixedTime = chkFixedTime.Checked;
                    cellLayer.FixedLayer = chkFixedLayer.Checked;

                    if (m_update)
                    {
                        UpdateLayer(cellLayer, changeQuantity);
                    }
                    else
                    {
                        AddLayer(cellLayer);
                    }
                }
                else
                {
                    //2D View
                    if (!m_isView3D)
                    {

                        //Constant Parameters
                        GetLayerIdx(ref layerOpt, ref layerPos);
                        // The class index, station class and station item are read from the
                        // controls before any specialty options can overwrite them.
                        int classIdx = GetClassIdx();

                        int parameterClass = 0;
                        int parameterItem = 0;
                        GetStationIdx(ref parameterClass, ref parameterItem);

                        //Toxicity Groups
                        int toxopt = GetToxOpt();

                        // When the water-surface output is not ready, only the index is reset to
                        // 0; t keeps the time chosen above.
                        if (m_model.Results != null)
                        {
                            if (!m_model.Results.IsOutputWSReady)
                            {
                                timeIdx = 0;
                            }
                        }

                        //History Files
                        int histimeopt = 0;
                        float lentime = 0;
                        if (m_group == Group.HISTORY_FILES)
                        {
                            // Reads the history display mode and the recent-time length from the
                            // radio buttons and the text box.
                            GetHisTimeOpts(ref histimeopt, ref lentime);

                            if (lyr != null)
                            {
                                // A stored option of -999 is treated as unset and becomes 0. Any
                                // other stored value replaces what GetLayerIdx returned, so
                                // editing a history layer keeps its layer choice.
                                layerOpt = lyr.LayerOption == -999 ? 0 : lyr.LayerOption;
                            }
                        }


                        //EXAMPLE:  Leave this after all the specialty End_points are defined
                        if (m_par.ID == Parameters.EE_Shipping)
                        {
                            // The shipping parameter can overwrite any of the collected options by
                            // ref. The call comes after the other option readers so that its
                            // values win.
                            GetShipOptions(ref parameterClass, ref layerOpt, ref classIdx, ref layerPos, ref toxopt, ref woOpt,
                                ref woKrough, ref parameterItem, ref histimeopt, ref lentime);
                        }


                        //EXAMPLE:  Include the TFrac for Fluxes
                        if (m_par.Group == Group.FLUXES)
                        {
                            // For flux parameters the time comes from the flux time text box, with
                            // the current t passed as the fallback value.
                            t = Utilities.ParseDblSafe(txtFluxTime.Text, t);
                        }

                        // OrthorPositive is taken from the layer being edited, and a new layer
                        // starts with true.
                        LayerOptions lyrOpts = new LayerOptions(classIdx, layerOpt, woOpt, woKrough, histimeopt, lentime, parameterClass, parameterItem, toxopt, layerPos, InclueIceInWS(), lyr != null ? lyr.OrthorPositive : true);

                        if (chkCompareModel.Checked && m_modelCompare != null)
                        {
                            if (lyr != null)
                            {
                                // The old layer's user-changed flag is cleared before it is
                                // replaced by the composite.
                                lyr.IsUserChanged = false;
                            }
                            // Returns a new composite, or null when the base layer is neither a
                            // surface nor a 2D vector. With null, nothing is added or updated, and
                            // Layer ends up null.
                            lyr = GetCompareModels(id, m_par.ID, t, timeIdx, lyrOpts, m_view2D.diag, false);

                            if (lyr != null)
                            {
                                lyr.FixedTime = chkFixedTime.Checked;
                                lyr.FixedLayer = chkFixedLayer.Checked;
                                
                                if (m_update)
                                {
                                    // Comparison updates always pass true, so the 2D view handlers
                                    // are attached to the fresh composite.
                                    UpdateLayer(lyr, true);
                                }
                                else
                                {
                                    AddLayer(lyr);
                                }
                            }
                        }
                        else
                        {
                            if (lyr != null)
                            {
                                lyr.IsUserChanged = false;
                            }

                            // Either reconfigures the layer passed by ref or creates a new one
                            // when lyr is null. The diagnostics object comes from the 2D view.
                            EFDC_Layers.ChangeViewOptions(id, m_model, m_par.ID, t, timeIdx, ref lyr, lyrOpts, m_view2D.diag, false, false);

                            if (lyr != null)
                            {
                                lyr.FixedTime = chkFixedTime.Checked;
                                lyr.FixedLayer = chkFixedLayer.Checked;
                               
                                if (m_update)
                                {
                                    UpdateLayer(lyr, changeQuantity);
                                }
                                else
                                {
                                    AddLayer(lyr);
                                }
                            }
                        }
                    }
                    else if (m_isView3D)
                    {

                        //Constant Parameters
                        GetLayerIdx(ref layerOpt, ref layerPos);
                        int classIdx = GetClassIdx();

                        int parameterClass = 0;
                        int parameterItem = 0;
                        GetStationIdx(ref parameterClass, ref parameterItem);

                        //Toxicity Groups
                        int toxopt = GetToxOpt();

                        if (m_model.Results != null)
                        {
                            if (!m_model.Results.IsOutputWSReady)
                            {
                                timeIdx = 0;
                            }
                        }

                        //Water Quality
                        if (m_group == Group.WAQ)
                        {
                            // Reads the water-quality options again inside the 3D branch. The
                            // results are the same values the earlier WAQ check produced.
                            GetWQOpt(out woOpt, out woKrough, out woQuicktime);
                        }

                        //History Files
                        int histimeopt = 0;
                        float lentime = 0;
                        if (m_group == Group.HISTORY_FILES)
                        {
                            GetHisTimeOpts(ref histimeopt, ref lentime);

                            if (lyr != null)
                            {
                                layerOpt = lyr.LayerOption == -999 ? 0 : lyr.LayerOption;
                            }
                        }


                        //EXAMPLE:  Include the TFrac for Fluxes
                        if (m_par.Group == Group.FLUXES)
                        {
                            t = Utilities.ParseDblSafe(txtFluxTime.Text, t);
                        }

                        // Unlike the 2D path, the shipping options are applied in 3D whatever the
                        // parameter is. For other parameters, any values it sets replace the ones
                        // collected above.
                        GetShipOptions(ref parameterClass, ref layerOpt, ref classIdx, ref layerPos, ref toxopt, ref woOpt,
                              ref woKrough, ref parameterItem, ref histimeopt, ref lentime);

   

                        LayerOptions lyrOpts = new LayerOptions(classIdx, layerOpt, woOpt, woKrough, histimeopt, lentime, parameterClass, parameterItem, toxopt, layerPos, InclueIceInWS(), lyr != null ? lyr.OrthorPositive : true);

                        if (chkCompareModel.Checked && m_modelCompare != null)
                        {
                            // The 3D comparison can return a volume composite or a surface
                            // composite, or null for other base layer types.
                            lyr = GetCompareModels3D(id, m_par.ID, t, timeIdx, lyrOpts);

                            if (lyr != null)
                            {
                                lyr.FixedTime = chkFixedTime.Checked;
                                lyr.FixedLayer = chkFixedLayer.Checked;
                               
                                if (m_update)
                                {
                                    ((Common.ViewLayers.Layer)lyr).OnModifyData += new EventHandler<EventArgs>(m_view3D.EditLayer_Click);
                                    // false stops UpdateLayer from attaching handlers. The
                                    // OnModifyData subscription just above provides the 3D edit
                                    // handler instead.
                                    UpdateLayer(lyr, false);
                                }
                                else
                                {
                                    AddLayer(lyr);
                                }
                            }
                        }
                        else
                        {
                            if (lyr != null)
                            {
                                lyr.IsUserChanged = false;
                            }

                            // Same as the 2D call, but it also needs the 3D viewer and passes no
                            // diagnostics object.
                            EFDC_Layers.ChangeViewOptions3D(m_view3D.Viewer, id, m_model, m_par.ID, t, timeIdx, ref lyr, lyrOpts, null, false, false);

                            if (lyr != null)
                            {
                                lyr.FixedTime = chkFixedTime.Checked;
                                lyr.FixedLayer = chkFixedLayer.Checked;
                               
                                if (m_update)
                                {
                                    UpdateLayer(lyr, changeQuantity);
                                }
                                else
                                {
                                    AddLayer(lyr);
                                }
                            }
                        }
                    }
                }

                // Update the layer being shown and drawn to
                if (lyr != null)
                {
                    // Rebuilds the layer's context menu for its new settings, redraws it, then
                    // redraws whichever view owns it.
                    lyr.InitContexMenu();
                    lyr.ReDraw();

                    if (!m_isView3D)
                    {
                        m_view2D.ReDraw();
                    }
                    else
                    {
                        m_view3D.ReDraw(true);
                    }

                    if (changeQuantity && m_par != null)
                    {
                        // Records which view type and which parameter were shown. It is sent only
                        // when the quantity changed, not when the same parameter was merely
                        // re-applied.
                        Telemetry.Capture("view_parameter_changed", new Dictionary<string, object>
                        {
                            ["view"] = m_parent.GetType().Name,
                            ["parameter"] = TelemetryEvents.ParameterName(m_par.ID)
                        });
                    }
                }
                //Save the last layer for fixed parameter options (such as time, or layer)
                Layer = lyr;

            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Set the displayed name of the layer
        /// </summary>
        /// <param name="layerName">Initial layer name</param>
        /// <param name="baseID">Base Run ID</param>
        /// <param name="compareID">Compare run ID</param>
        /// <returns>Hybrid definition of the layers added</returns>
        private string GetLayerName(String layerName, String baseID, String compareID)
        {
            // Builds a label that shows the operation. With name "Temp" and runs "R1" (base) and
            // "R2" (compare), AddRemove gives "Temp [R1] + [R2]". Opposite and Yield put the
            // compare run first, for example "Temp [R2] - [R1]" and "Temp [R2] / [R1]".
            switch (m_kind)
            {
                case ComposeType.AddRemove:
                    return String.Format("{2} [{0}] + [{1}]", baseID, compareID, layerName);

                case ComposeType.Remove:
                    return String.Format("{2} [{0}] - [{1}]", baseID, compareID, layerName);

                case ComposeType.Opposite:
                    return String.Format("{2} [{1}] - [{0}]", baseID, compareID, layerName);

                case ComposeType.Multiple:
                    return String.Format("{2} [{0}] × [{1}]", baseID, compareID, layerName);

                case ComposeType.Divide:
                    return String.Format("{2} [{0}] / [{1}]", baseID, compareID, layerName);

                case ComposeType.Yield:
                    return String.Format("{2} [{1}] / [{0}]", baseID, compareID, layerName);

                case ComposeType.SquareRoot:
                    // SquareRoot labels the magnitude of the two runs, for example "Temp √([R1]² +
                    // [R2]²)".
                    return String.Format("{2} √([{0}]² + [{1}]²)", baseID, compareID, layerName);

            }

            return String.Format("{2} [{1}] - [{2}])", baseID, compareID, layerName);
        }

        /// <summary>
        /// Get the comparison layer of one model to another based on the parameters selected and their times
        /// </summary>
        /// <param name="id">Layer ID</param>
        /// <param name="parId">Parameter ID</param>
        /// <param name="time">Time at which the data was produced in the model</param>
        /// <param name="timeIdx">Time index in the list of times produced by the model</param>
        /// <param name="lyrOpts">Other options for the data display</param>
        /// <param name="diag">IODiagnostic </param>
        /// <param name="checkLayer">If the layer data already exists?</param>
        /// <returns></returns>
        private EFDC_Layer GetCompareModels(int id, Parameters parId, double time, int timeIdx, LayerOptions lyrOpts, IODiagnostic diag = null, bool checkLayer = false)
        {
            //Base Models
            EVRALIX.EFDC_Layer baseLayer = null;
            // Both models are evaluated with the same id, parameter, time, time index and options,
            // so the two layers describe the same quantity at the same moment.
            EFDC_Layers.ChangeViewOptions(id, m_model, parId, time, timeIdx, ref baseLayer, lyrOpts, diag, false, false);

            //Second models
            EVRALIX.EFDC_Layer modelLayer = null;
            EFDC_Layers.ChangeViewOptions(id, m_modelCompare, parId, time, timeIdx, ref modelLayer, lyrOpts, diag, false, false);


            // The base layer's type picks the composite: a surface gives a CompositeLayer, a 2D
            // vector gives a CompositeVector, and any other type gives null.
            if (baseLayer is EE_Surface)
            {
                CompositeLayer lyr = new CompositeLayer(id);
                lyr.LayerOption = lyrOpts.LayerOption;
                lyr.ClassOption = lyrOpts.ClassOption;
                lyr.IsUserChanged = true;
                // Explicit casts are used here. The secondary layer must be the same type as the
                // base layer or null; a null passes through as null.
                lyr.BaseLayer = (EE_Surface)baseLayer;
                lyr.Type = LayerType.Composite;
                lyr.Name = GetLayerName(baseLayer.Name, m_model.RunID, m_modelCompare.RunID);
                lyr.IsSelectable = true;
                lyr.IsEditable = false;
                // SameGrid comes from the checkbox and tells the composite whether both runs share
                // one grid.
                lyr.SameGrid = chkSameGrid.Checked;
                lyr.SecondaryLayer = (EE_Surface)modelLayer;
                lyr.Kind = m_kind;
                lyr.Parameter = m_model.GetParameter(parId);
                // AssignData is called only after the base layer, secondary layer, grid flag, kind
                // and parameter are set, so it sees the complete configuration.
                lyr.AssignData();
                lyr.FixedTime = chkFixedTime.Checked;
                lyr.FixedLayer = chkFixedLayer.Checked;
                // Time and index are stored on the composite after its data is assigned. The
                // caller then sets the fixed flags again from the same checkboxes.
                lyr.Time = time;
                lyr.TimeIdx = timeIdx;
                return lyr;
            }
            if (baseLayer is EE_Vector2D)
            {
                // The vector case mirrors the surface case, using CompositeVector and
                // LayerType.CompositeVector.
                CompositeVector lyr = new CompositeVector(id);
                lyr.LayerOption = lyrOpts.LayerOption;
                lyr.ClassOption = lyrOpts.ClassOption;
                lyr.IsUserChanged = true;
                lyr.BaseLayer = (EE_Vector2D)baseLayer;
                lyr.Type = LayerType.CompositeVector;
                lyr.Name = GetLayerName(baseLayer.Name, m_model.RunID, m_modelCompare.RunID);
                lyr.IsSelectable = true;
                lyr.IsEditable = false;
                lyr.SameGrid = chkSameGrid.Checked;
                lyr.SecondaryLayer = (EE_Vector2D)modelLayer;
                lyr.Kind = m_kind;
                lyr.Parameter = m_model.GetParameter(parId);
                lyr.AssignData();
                lyr.FixedTime = chkFixedTime.Checked;
                lyr.FixedLayer = chkFixedLayer.Checked;
                lyr.Time = time;
                lyr.TimeIdx = timeIdx;
                return lyr;

            }
            return null;
        }

        /// <summary>
        /// Get the comparison layer of one model to another based on the parameters selected and their times in 3D
        /// </summary>
        /// <param name="id">Layer ID</param>
        /// <param name="parId">Parameter ID</param>
        /// <param name="time">Time at which the data was produced in the model</param>
        /// <param name="timeIdx">Time index in the list of times produced by the model</param>
        /// <param name="lyrOpts">Other options for the data display</param>
        /// <param name="diag">IODiagnostic </param>
        /// <param name="checkLayer">If the layer data already exists?</param>
        /// <returns></returns>
        private EFDC_Layer GetCompareModels3D(int id, Parameters parId, double time, int timeIdx, LayerOptions lyrOpts, IODiagnostic diag = null, bool checkLayer = false)
        {
            //Base Models
            EVRALIX.EFDC_Layer baseLayer = null;
            // Both runs are built through the 3D viewer with identical arguments, so the volumes
            // or surfaces line up.
            EFDC_Layers.ChangeViewOptions3D(m_view3D.Viewer, id, m_model, parId, time, timeIdx, ref baseLayer, lyrOpts, diag, false, false);

            //Second models
            EVRALIX.EFDC_Layer modelLayer = null;
            EFDC_Layers.ChangeViewOptions3D(m_view3D.Viewer, id, m_modelCompare, parId, time, timeIdx, ref modelLayer, lyrOpts, diag, false, false);



            // Volumes are tested before surfaces, so a base layer that is a volume always gets the
            // volume composite.
            if (baseLayer is EE_Volume)
            {
                // Water depth and bed elevation come only from the base model at the chosen time
                // and index, and are passed to the volume composite.
                float[] waterDepth = m_model.Results.GetWaterDepth(time, timeIdx);
                float[] bedElev = m_model.Results.GetBottomElevation(time, timeIdx);

                var par = m_model.GetParameter(parId);
                CompositeLayerVolume lyr = new CompositeLayerVolume(m_view3D.Viewer, id, m_model, par, time, null, waterDepth, bedElev);
                lyr.LayerOption = lyrOpts.LayerOption;
                lyr.ClassOption = lyrOpts.ClassOption;
                lyr.IsUserChanged = true;
                lyr.BaseLayer = (EE_Volume)baseLayer;
                lyr.Type = LayerType.Composite;
                lyr.Name = GetLayerName(baseLayer.Name, m_model.RunID, m_modelCompare.RunID);
                lyr.IsSelectable = true;
                lyr.IsEditable = false;
                lyr.SameGrid = chkSameGrid.Checked;
                lyr.SecondaryLayer = (EE_Volume)modelLayer;
                lyr.Kind = m_kind;
                lyr.Parameter = m_model.GetParameter(parId);
                // Volume composites use AssignData_Volume instead of AssignData, again after every
                // input is set.
                lyr.AssignData_Volume();
                return lyr;
            }
            else if (baseLayer is EE_Surface)
            {
                // The 3D surface composite sets no Time, TimeIdx or fixed flags here. The caller
                // sets the fixed flags after it returns.
                CompositeLayer lyr = new CompositeLayer(id);
                lyr.LayerOption = lyrOpts.LayerOption;
                lyr.ClassOption = lyrOpts.ClassOption;
                lyr.IsUserChanged = true;
                lyr.BaseLayer = (EE_Surface)baseLayer;
                lyr.Type = LayerType.Composite;
                lyr.Name = GetLayerName(baseLayer.Name, m_model.RunID, m_modelCompare.RunID);
                lyr.IsSelectable = true;
                lyr.IsEditable = false;
                lyr.SameGrid = chkSameGrid.Checked;
                lyr.SecondaryLayer = (EE_Surface)modelLayer;
                lyr.Kind = m_kind;
                lyr.Parameter = m_model.GetParameter(parId);
                lyr.AssignData();
                return lyr;
            }
            return null;
        }

        /// <summary>
        /// Binds the options for scaling and displaying the data
        /// </summary>
        /// <param name="group">Output parameter group</param>
        public void BindLayerOption(Group group)
        {
            // Items are KeyValuePair entries from the dictionary. The getters below cast
            // SelectedItem back to KeyValuePair with the matching enum key.
            cbxLayerOpt.DisplayMember = "Value";
            cbxLayerOpt.ValueMember = "Key";

            // For a group not listed here, the previous data source stays bound to the combo.
            switch (group)
            {
                case Group.WQ_OUT:
                case Group.WAQ:
                case Group.TOX_OUT:
                case Group.CONSTITUENTS:
                case Group.WATER_ELEV:
                    Dictionary<WCOption, string> dataWQ = new Dictionary<WCOption, string>();
                    dataWQ.Add(WCOption.COMPUTED, Utilities.GetDescription(WCOption.COMPUTED));
                    dataWQ.Add(WCOption.TOP_SECCHI, Utilities.GetDescription(WCOption.TOP_SECCHI));
                    dataWQ.Add(WCOption.MID_SECCHI, Utilities.GetDescription(WCOption.MID_SECCHI));
                    dataWQ.Add(WCOption.BOTTOM_SECCHI, Utilities.GetDescription(WCOption.BOTTOM_SECCHI));
                    dataWQ.Add(WCOption.BED_SECCHI, Utilities.GetDescription(WCOption.BED_SECCHI));
                    // Wrapping the dictionary in a BindingSource lets the combo bind to it.
                    // Dictionary.Add would throw on a duplicate key, so each option appears once.
                    this.cbxLayerOpt.DataSource = new BindingSource(dataWQ, null);
                    break;

                // Bed flux groups bind BedOption pairs. While this binding is active, a WCOption
                // getter fails its cast and returns its default.
                case Group.BED_FLUXES:
                    Dictionary<BedOption, string> dataFlux = new Dictionary<BedOption, string>();
                    dataFlux.Add(BedOption.TOTAL, Utilities.GetDescription(BedOption.TOTAL));
                    dataFlux.Add(BedOption.BEDNUTS, Utilities.GetDescription(BedOption.BEDNUTS));
                    dataFlux.Add(BedOption.FLUX_RELEASE, Utilities.GetDescription(BedOption.FLUX_RELEASE));
                    this.cbxLayerOpt.DataSource = new BindingSource(dataFlux, null);
                    break;

                // This group offers only the first three water-column options and has no bottom or
                // bed choice.
                case Group.WATER_QUALITY:
                    Dictionary<WCOption, string> dataWAQ = new Dictionary<WCOption, string>();
                    dataWAQ.Add(WCOption.COMPUTED, Utilities.GetDescription(WCOption.COMPUTED));
                    dataWAQ.Add(WCOption.TOP_SECCHI, Utilities.GetDescription(WCOption.TOP_SECCHI));
                    dataWAQ.Add(WCOption.MID_SECCHI, Utilities.GetDescription(WCOption.MID_SECCHI));

                    this.cbxLayerOpt.DataSource = new BindingSource(dataWAQ, null);
                    break;
            }

        }

        /// <summary>
        /// Get the water current-secchi option
        /// </summary>
        /// <returns>Water/Current Secchi Option</returns>
        private WCOption GetSelectedWCOption()
        {
            try
            {
                // A hidden combo or no selection means the computed value is used.
                if (!cbxLayerOpt.Visible || cbxLayerOpt.SelectedItem == null)
                {
                    return WCOption.COMPUTED;
                }

                KeyValuePair<WCOption, string> wc = (KeyValuePair<WCOption, string>)cbxLayerOpt.SelectedItem;
                return wc.Key;
            }
            catch (Exception)
            {
                // Also covers a combo bound to other key types, where the unboxing cast throws
                // InvalidCastException.
                return WCOption.COMPUTED;
            }
        }


        /// <summary>
        /// Get the bed option
        /// </summary>
        /// <returns>Bed Option</returns>
        private BedOption GetSelectedBEDOption()
        {
            try
            {
                if (!cbxLayerOpt.Visible || cbxLayerOpt.SelectedItem == null)
                {
                    // The bed getter falls back to BEDNUTS, not to TOTAL, whether the combo is
                    // hidden, empty or bound to another type.
                    return BedOption.BEDNUTS;
                }

                KeyValuePair<BedOption, string> wc = (KeyValuePair<BedOption, string>)cbxLayerOpt.SelectedItem;
                return wc.Key;
            }
            catch
            {
                return BedOption.BEDNUTS;
            }
        }

        /// <summary>
        /// Get the water quality unit basis option
        /// </summary>
        /// <returns>Unit Basis for the water quality/BioFouling</returns>
        private WQBioUnitOptions GetSelectedUnitOption()
        {
            try
            {
                // cbxWQUnitOpt is shared with GetSelectedBioOption. Whichever enum it is bound to,
                // the other getter lands in its catch and returns its default.
                if (!cbxWQUnitOpt.Visible || cbxWQUnitOpt.SelectedItem == null)
                {
                    return WQBioUnitOptions.WET;
                }

                KeyValuePair<WQBioUnitOptions, string> wc = (KeyValuePair<WQBioUnitOptions, string>)cbxWQUnitOpt.SelectedItem;
                return wc.Key;
            }
            catch
            {
                return WQBioUnitOptions.WET;
            }
        }

        /// <summary>
        /// Get the water quality Biofouling growth option
        /// </summary>
        /// <returns>BioFouling Growth Option</returns>
        private WQBioGrowthFactorOptions GetSelectedBioOption()
        {
            try
            {
                if (!cbxWQUnitOpt.Visible || cbxWQUnitOpt.SelectedItem == null)
                {
                    // The growth default GROWTH is returned when the shared combo is hidden,
                    // unselected or holding unit options.
                    return WQBioGrowthFactorOptions.GROWTH;
                }

                KeyValuePair<WQBioGrowthFactorOptions, string> wc = (KeyValuePair<WQBioGrowthFactorOptions, string>)cbxWQUnitOpt.SelectedItem;
                return wc.Key;
            }
            catch
            {
                return WQBioGrowthFactorOptions.GROWTH;
            }
        }

        /// <summary>
        /// Get the currently selected cell layer option by index
        /// </summary>
        /// <param name="idx">Index for the cell layer</param>
        /// <returns>Cell Layer option</returns>
        private WCOption GetWCOptionItem(int idx)
        {
            // A hidden combo or an index outside 0..Count-1 returns TOP_SECCHI, which differs from
            // the COMPUTED fallback of GetSelectedWCOption. For example, idx 5 with 3 items gives
            // TOP_SECCHI.
            if (!cbxLayerOpt.Visible || idx < 0 || idx >= cbxLayerOpt.Items.Count)
            {
                return WCOption.TOP_SECCHI;
            }

            // There is no catch here, so the entry must be a WCOption pair.
            return ((KeyValuePair<WCOption, string>)cbxLayerOpt.Items[idx]).Key;
        }

        /// <summary>
        /// Retrieve the selected parameter group
        /// </summary>
        /// <returns>Parameter Group</returns>
        private Group GetSelectedGroup()
        {
            // A selected item is required: unboxing a null SelectedItem throws
            // NullReferenceException.
            return ((KeyValuePair<Group, string>)cbxGroups.SelectedItem).Key;
        }

        /// <summary>
        /// Retrieves the selected Parameter
        /// </summary>
        /// <returns>Parameter</returns>
        private EFDC.Parameter.Parameter GetSelectedParameter()
        {
            // Water elevation has a single parameter, so it is fetched from the model instead of
            // the parameter combo.
            if (m_group == Group.WATER_ELEV)
            {
                return m_model.GetParameter(Parameters.EE_WaterElev);
            }
            else
            {
                return (EFDC.Parameter.Parameter)cbxParameters.SelectedItem;
            }
        }

        /// <summary>
        /// Get the indices mode
        /// </summary>
        /// <returns>Cell Indices Mode</returns>
        private CellIndices GetIndicesMode()
        {
            // The radio buttons are checked in order IJ, then L. Anything else, including none
            // checked, yields NONE.
            if (rdCell_IJ.Checked)
            {
                return CellIndices.IJ;
            }
            else if (rdCell_L.Checked)
            {
                return CellIndices.L;
            }
            else
            {
                return CellIndices.NONE;
            }
        }


        /// <summary>
        /// Select the output parameter group's ID
        /// </summary>
        /// <param name="value">Output Parameter Group</param>
        private void SelectedIndex_cbxGrpPrimary(Group value)
        {
            // Takes the first item whose key matches. With no match, index 0 is selected instead.
            int selIndex = 0;

            for (int i = 0; i < cbxGroups.Items.Count; i++)
            {
                KeyValuePair<Group, String> kvp = (KeyValuePair<Group, String>)cbxGroups.Items[i];
                if (kvp.Key == value)
                {
                    selIndex = i;
                    break;
                }
            }
            // Assigning SelectedIndex raises the combo's SelectedIndexChanged event when the index
            // actually changes.
            cbxGroups.SelectedIndex = selIndex;
        }

        /// <summary>
        /// Select the output parameter ID
        /// </summary>
        /// <param name="value">Output Parameter</param>
        private void SelectedIndex_cbxItemPrimary(EFDC.Parameter.Parameter value)
        {
            int selIndex = 0;

            for (int i = 0; i < cbxParameters.Items.Count; i++)
            {
                // Parameters are matched by ID, not by reference, so a parameter object from
                // another model instance still finds its entry.
                EFDC.Parameter.Parameter par = (EFDC.Parameter.Parameter)cbxParameters.Items[i];
                if (par.ID == value.ID)
                {
                    selIndex = i;
                    break;
                }
            }
            cbxParameters.SelectedIndex = selIndex;
        }

        /// <summary>
        /// Add a new layer to the layer control and the layer manager
        /// </summary>
        /// <param name="layer">Layer to be added</param>
        private void AddLayer(Common.ViewLayers.Layer layer)
        {
            // Without a control, a layer collection or a layer, the call does nothing.
            if (m_control == null || m_control.Layers == null || layer == null)
            {
                return;
            }

            // The ID becomes the current collection count and overrides the id passed to the
            // builders. For example, with 3 layers the new one gets ID 3.
            layer.ID = m_layers.Count;
            if (!m_isView3D)
            {
                // Only 2D layers get extent and move handlers, so the 2D view can respond when the
                // layer asks to zoom to or move its extent.
                layer.OnViewExtent += m_view2D.Layer_ViewExtent;
                layer.OnViewMoving += m_view2D.Layer_ViewMoving;
            }

            // After adding, the data is refreshed and the collection is reassigned to the control
            // so it shows the new layer.
            m_layers.AddLayer(layer, true, true);
            m_layers.RefreshData(null);
            m_control.Layers = m_layers;

            if (!m_isView3D)
            {
                layer.OnModifyData += m_view2D.EditLayer_Click;
            }
            else
            {
                layer.OnModifyData += m_view3D.EditLayer_Click;
            }

            // Property changes on the layer are reported to the collection the control now holds.
            layer.PropertiesChanged += m_control.Layers.PropertiesChanged;
            // Clearing first means the new layer is assigned over null rather than over any
            // previous selection.
            m_control.SelectedLayer = null;
            m_control.SelectedLayer = layer;
        }

        /// <summary>
        /// Updates the settings for the  layer
        /// </summary>
        /// <param name="layer">Layer being updated</param>
        /// <param name="changeQuantity">If the layer quantity has changed? (true)</param>
        private void UpdateLayer(Common.ViewLayers.Layer layer, bool changeQuantity)
        {
            if (m_control == null || m_control.Layers == null || layer == null)
            {
                return;
            }

            // Only the layer at the control's current index can be replaced. An index out of range
            // leaves everything unchanged.
            int idx = m_control.LayerIndex;
            if (idx >= 0 && idx < m_control.Layers.Count)
            {
                // Handlers are attached only when the quantity changed. A same-parameter update
                // reuses the layer object that already carries them.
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

                // The old layer's color bar is captured before the slot is overwritten, so the bar
                // can move to the replacement.
                EVRALIX.Common.Graphics.Controls.ColorBar ColorBar = (m_control.Layers[idx] as Common.ViewLayers.Layer).ColorBar;
                Boolean showColorBar = ColorBar != null;

                // The layer is replaced in place, then the control is refreshed and its index
                // restored so the same row stays selected.
                m_control.Layers[idx] = layer;
                m_control.RefreshData();
                m_control.LayerIndex = idx;


                // The replacement inherits the old bar if it has none. The bar's ramp and title
                // are then refreshed, for example name "Salinity" and units "ppt" give "Salinity
                // (ppt)".
                if (showColorBar)
                {
                    if (layer.ColorBar == null)
                    {
                        layer.ColorBar = ColorBar;
                    }

                    layer.ColorBar.ColorRamp = layer.ColorRamp;
                    layer.ColorBar.Text = layer.Name + " (" + layer.UnitsLabel + ")";
                }
            }
        }

        /// <summary>
        /// Retrieves model information from a selected outputted layer and initializes the GUI based on the information retrieved
        /// </summary>
        public void EditLayer_Click()
        {
            if (m_control == null)
            {
                return;
            }

            int idx = m_control.LayerIndex;
            // Sets update mode and relabels the button, so the next apply replaces this layer
            // instead of adding one.
            m_update = true;
            btnApply.Text = "Apply";


            // LPT layers get the current model attached before their settings are loaded into the
            // controls.
            if (m_control.SelectedLayer is LPTLayer)
            {
                LPTLayer lay = (LPTLayer)m_control.SelectedLayer;
                lay.Model = m_model;
                SetControls(lay);
            }
            else if (m_control.SelectedLayer is EE_Surface)
            {
                EE_Surface lay = (EE_Surface)m_control.SelectedLayer;
                SetControls(lay);
                // A CompositeLayer reaches this branch only as an EE_Surface. The compare checkbox
                // is ticked and locked so the re-apply rebuilds it as a comparison.
                if (m_control.SelectedLayer is CompositeLayer)
                {
                    chkCompareModel.Checked = true;
                    chkCompareModel.Enabled = false;
                }
            }
            else if (m_control.SelectedLayer is EE_Vector2D)
            {
                EE_Vector2D lay = (EE_Vector2D)m_control.SelectedLayer;
                SetControls(lay);
            }
            else if (m_control.SelectedLayer is EVRALIX.Common.Griding.CVL_Grid)
            {


            }
            else if (m_control.SelectedLayer is EE_CellIndices)
            {
                EE_CellIndices lay = (EE_CellIndices)m_control.SelectedLayer;

                // Selects the layer's parameter in the combo by ID, then restores the cell label
                // mode and the skip and side options.
                SelectedIndex_cbxItemPrimary(lay.Parameter);


                if (lay.DisplayMode == CellIndices.IJ)
                {
                    rdCell_IJ.Checked = true;
                }
                else if (lay.DisplayMode == CellIndices.L)
                {
                    rdCell_L.Checked = true;
                }
                else
                {
                    rdCell_None.Checked = true;
                }

                // NumericUpDown throws ArgumentOutOfRangeException if a stored skip count lies
                // outside the control's Minimum–Maximum range.
                numSkipI.Value = lay.SkipI;
                numSkipJ.Value = lay.SkipJ;
                chkShowE.Checked = lay.ShowEast;
                chkShowS.Checked = lay.ShowSouth;

            }
            else if (m_control.SelectedLayer is EFDC_Layer)
            {
                // Tested last, so the more specific layer types above take their own branches
                // first.
                EFDC_Layer lay = (EFDC_Layer)m_control.SelectedLayer;
                SetControls(lay);
            }
        }

        /// <summary>
        /// Get the View of Time Series used to display a layer
        /// </summary>
        /// <param name="histimeopt">History Time Option (Track, time of recent, etc)</param>
        /// <param name="lentime">Length of time to display (time of recent)</param>
        private void GetHisTimeOpts(ref int histimeopt, ref float lentime)
        {
            // Mapping: 0 is the current step, 1 is the most recent period of lentime, 2 is track,
            // and 3 is the entire track up to the current time. If no radio button is checked,
            // histimeopt keeps the caller's value.
            if (!chkTimeCurrentPos.Checked)
            {
                if (rdbTimeRecent.Checked)
                {
                    histimeopt = 1;
                    // The caller's value is passed as the fallback. For example, "12.5" gives
                    // 12.5, and unparsable text keeps the previous length.
                    lentime = Utilities.ParseFltSafe(txtTimeLength.Text, lentime);
                }
                else if (rdbTimeTrack.Checked)
                {
                    histimeopt = 2;
                }
                else if (rdbTimeEntireTracktoCurrent.Checked)
                {
                    histimeopt = 3;
                }
            }
            else
            {
                histimeopt = 0; // 0 corresponds to "Current Time Step". Ensures history files get redrawn in the new selected current time.
            }

        }




    }
}
