/*
 * Restores a 2D view from one INI section and its numbered "Layer_n" subsections. LoadIniFile
 * first places the form and layer control, then clears m_layers and rebuilds each saved layer by
 * its type, then restores the view extents, legend, compass, scale bar, time frames, cell panels
 * and selected cell. Comparison layers are rebuilt by LoadIniCompositeLayer and
 * LoadIniCompositeVector, which pair the same parameter from two models found by path. Model
 * result layers must pass QAForLayer against the active model before they are added.
 * m_layers.LoadingLayout stays true from the clear until the view has been redrawn, and the catch
 * block also sets it back to false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.ViewLayers;
using UnitConversion = EVRALIX.Common.UnitConversion;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, Interfaces.IFormInputUpdater
    {
        /// <summary>
        /// Returns true only when the section lists at least one layer and the whole restore runs
        /// without an exception. bLoadModel lets the first layer's ModelPath switch the active
        /// model, isLocation and isShow are passed to the form's own ReadControl call, and
        /// loadTitle is handed to the viewer. Any exception inside one layer is caught in the loop
        /// and does not reach the outer catch.
        /// </summary>
        public bool LoadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string section, bool bLoadModel, bool isLocation = true, bool isShow = true, bool loadTitle = false)
        {
            bool retVal = false;
            string key;
            int numLayers;
            int numL;
            string vw = "";
            bool bSameProj = false;

            try
            {
                this.Cursor = Cursors.WaitCursor;
                m_viewer.LoadTitle = loadTitle;
                // Starts from the manager's active model when it is an EFDC model, so the layers
                // below are built against it unless a saved model path replaces it.
                if (m_manager?.ActiveModel is EVRALIX.EFDC.Model _eModel)
                {
                    m_model = _eModel;
                    UpdateFormTitle();
                }
                // _spatialRef records whether the view has its own coordinate system. Later it
                // decides whether the restored bounds are converted with _toViewer.
                _spatialRef = _viewCoordSys is not null;
                var projWKT = fi.ReadString(section, "Projection", "").Trim() ?? string.Empty;
                var viewerWKT = _viewCoordSys?.WKT?.Trim() ?? string.Empty;
                // The saved projection text and the viewer's text are both trimmed and compared
                // without regard to case. Two empty strings also count as the same projection.
                // Only on a match are the saved viewer settings read back.
                bSameProj = string.Equals(projWKT, viewerWKT, StringComparison.OrdinalIgnoreCase);

                key = "Form";
                fi.ReadControl(this, section, $"{key}.CTL", isLocation, isShow);
                this.WindowState = (FormWindowState)fi.ReadInteger(section, $"{key}.WindowState", (int)FormWindowState.Normal);

                key = "LayerControl";
                fi.ReadControl(layerControl1, section, $"{key}.CTL", true, true);

                key = "Layers";
                // With a count of zero, everything inside the next block is skipped: the existing
                // layers, legend and other overlays stay as they are, and the method returns
                // false.
                numLayers = fi.ReadInteger(section, $"{key}.Count", 0);
                if (numLayers > 0)
                {
                    EVRALIX.EFDC.Model _model = null;
                    if (bLoadModel)
                    {
                        // Only the first layer's subsection is consulted for a model path. That
                        // model then serves every layer in the layout. A missing folder or an
                        // unknown model leaves the current model in place.
                        vw = section + string.Format(".Layer_{0}", 1);
                        string path = fi.ReadString(vw, "ModelPath", "");
                        if (Directory.Exists(path))
                        {
                            _model = m_manager.FindModel(path);
                        }
                    }
                    if (_model is not null && _model != m_model)
                    {
                        m_model = _model;
                        UpdateFormTitle();
                    }
                    // Colour bars of the current surface layers are hidden and detached from
                    // layerControl1 before the layers are cleared. Otherwise they would remain as
                    // child controls after their layers are gone.
                    foreach (var exLayer in m_layers)
                    {
                        if (exLayer is EE_Surface _Surface)
                        {
                            if (_Surface.ColorBar is not null)
                            {
                                _Surface.ColorBar.Visible = false;
                                layerControl1.Controls.Remove(_Surface.ColorBar);
                            }
                        }
                    }

                    // LoadingLayout stays true while layers are rebuilt and is set back to false
                    // after the view, legend and time frames have been restored near the end
                    // of a successful load, or when the load fails.
                    m_layers.LoadingLayout = true;
                    m_layers.Clear();
                    // The background reference is dropped with the old layers. A BackgroundImage
                    // entry can then create a new one, and m_background is only read when such an
                    // entry has set it.
                    m_background = null;
                    // Subsections are numbered from 1, so a count of 3 reads "<section>.Layer_1"
                    // to "<section>.Layer_3".
                    for (int idx = 1; idx <= numLayers; idx++)
                    {
                        Layer layer = null;

                        try
                        {
                            layer = new Layer();
                            // This placeholder Layer is only used for its Type, FileName and Name.
                            // The real layer is built per case below, and the placeholder's Name
                            // appears in the warning if that fails.
                            layer.ReadIniType(fi, section + string.Format(".Layer_{0}", idx));
                            vw = section + string.Format(".Layer_{0}", idx);
                            switch (layer.Type)
                            {
                                case LayerType.ShapeFile:
                                case LayerType.Map:
                                case LayerType.Image:
                                case LayerType.Grid:
                                case LayerType.Temperature:
                                case LayerType.Profile:
                                case LayerType.GeoTiff:
                                case LayerType.CADFile:
                                case LayerType.WindMap:
                                case LayerType.PathwaysCurrentSpeed:
                                case LayerType.PathwaysPathlines:
                                case LayerType.PathwaysDispersion3D:
                                case LayerType.PathwaysDispersion2D:
                                case LayerType.PathwaysCumulativeExposure:
                                case LayerType.PathwaysExtremeConditions:
                                // File-based layers are skipped silently when their file no longer
                                // exists.
                                case LayerType.PathwaysWaterDepth:
                                    // ***
                                    // *** NOTE: Layer is not added to the list here, because it
                                    // ***       needs to be added at a specific index.
                                    // ***       File Layers are always loaded first.
                                    // ***       See below when adding to zero element!
                                    // ***
                                    if (File.Exists(layer.FileName))
                                    {
                                        // The count before loading is kept to find the new layer's
                                        // slot and to check that exactly one layer was added.
                                        numL = m_layers.Count;
                                        int[] otherFields = new int[2];
                                        if (layer.Type == LayerType.Map)
                                        {
                                            // For maps, the settings are first read into an
                                            // OverlayLayer to get its label and Z field indices.
                                            // They are passed to LoadLayerFromFile as otherFields,
                                            // and slots left at 0 are used for other file types.
                                            layer = new OverlayLayer(m_viewer, false);
                                            layer.ReadIniFile(fi, vw);
                                            otherFields[0] = ((OverlayLayer)layer).lblField;
                                            otherFields[1] = ((OverlayLayer)layer).ZField;
                                        }
                                        // layer now refers to whatever LoadLayerFromFile returned,
                                        // not the placeholder.
                                        layer = m_layers.LoadLayerFromFile(m_viewer, layer.Type, layer.FileName, _modelCoordSys, Layer_ViewExtent, false, false, null, false, otherFields);

                                        var indx = m_layers.Layers.IndexOf(layer);
                                        // When the returned layer's index falls outside the range
                                        // IsBetween checks, the slot after the old last layer is
                                        // used. For example, with numL = 4 that is index 4, where
                                        // a single appended layer sits.
                                        if (!Utilities.IsBetween(indx, 0, numL))
                                        {
                                            indx = numL;
                                        }
                                        // Saved display settings are applied only when loading
                                        // added exactly one layer, so a failed or multi-layer load
                                        // leaves the existing layers untouched.
                                        if (m_layers.Count == (numL + 1) && (m_layers[indx] != null))
                                            (m_layers[indx] as Layer).ReadIniFile(fi, vw);
                                    }
                                    break;
                                case LayerType.SedimentBedCore:
                                    if (File.Exists(layer.FileName))
                                    {
                                        numL = m_layers.Count;
                                        // Bed cores are read from the file in the model's
                                        // coordinate system. They are wired to the same edit,
                                        // extent and visibility handlers as other layers, and
                                        // selected in the layer control once added.
                                        var lyrBedCore = BedSediment.ReadSedimentBedCores(_modelCoordSys, layer.FileName, 0);
                                        lyrBedCore.Type = LayerType.SedimentBedCore;
                                        lyrBedCore.Name = "Sediment Bed Core";
                                        lyrBedCore.IsSelectable = true;
                                        lyrBedCore.IsEditable = true;
                                        lyrBedCore.OnModifyData += EditSedimentBedCore;
                                        lyrBedCore.OnViewExtent += Layer_ViewExtent;
                                        lyrBedCore.OnToggleVisibility += Layer_OnToggleVisibility;
                                        m_layers.AddLayer(lyrBedCore);
                                        layerControl1.SelectedLayer = lyrBedCore;
                                        var coreIndx = m_layers.Layers.IndexOf(layer);
                                        // An index outside the checked range falls back to numL,
                                        // the slot of the layer just appended.
                                        if (!Utilities.IsBetween(coreIndx, 0, numL))
                                        {
                                            coreIndx = numL;
                                        }
                                        if (m_layers.Count == (numL + 1) && (m_layers[coreIndx] != null))
                                            (m_layers[coreIndx] as Layer).ReadIniFile(fi, vw);
                                    }
                                    break;
                                case LayerType.LabelFile:
                                    // The count is taken before the file check, so a missing label
                                    // file simply adds nothing and skips the settings step.
                                    numL = m_layers.Count;
                                    if (File.Exists(layer.FileName))
                                    {
                                        m_layers.LoadLabelFile(m_viewer, layer.FileName, _modelCoordSys, Layer_ViewExtent);
                                    }
                                    // The last layer in the list is taken as the label layer
                                    // when loading the label file added a layer.
                                    if (m_layers.Count > numL)
                                    {
                                        var lblLayer = m_layers[m_layers.Count - 1] as Layer;
                                        if (lblLayer is not null)
                                        {
                                            lblLayer.ReadIniFile(fi, vw);
                                        }
                                    }
                                    break;
                        

                                case LayerType.Composite:
                                    // The new composite is only added to m_layers by the helper
                                    // when both source models and the base layer can be rebuilt.
                                    var cLayer = new CompositeLayer(m_layers.Count + 1);
                                    LoadIniCompositeLayer(fi, vw, cLayer);
                                    break;
                                case LayerType.CompositeVector:
                                    var vlayer = new CompositeVector(m_layers.Count + 1);
                                    LoadIniCompositeVector(fi, vw, vlayer);
                                    break;
                                case LayerType.ADCP:
                                    // ADCP layers are rebuilt entirely from the INI settings. Only
                                    // when no coordinate system was stored does the layer take the
                                    // model's coordinate system.
                                    ADCPLayer alayer = new ADCPLayer(m_layers.Count + 1);
                                    alayer.ReadIniFile(fi, vw);
                                    if (alayer.CoordSys == null)
                                    {
                                        alayer.SetCoordSys(_modelCoordSys);
                                    }
                                    alayer.OnViewExtent += Layer_ViewExtent;
                                    m_layers.AddLayer(alayer);
                                    break;
                                case LayerType.BackgroundImage:
                                    // Only one background image is created. A second
                                    // BackgroundImage entry reuses the existing one and just reads
                                    // its settings into m_background.
                                    bool bNew = true;
                                    foreach (Layer exLayer in m_layers)
                                    { if (exLayer.Type == LayerType.BackgroundImage) { bNew = false; break; } }
                                    if (bNew) { ViewBackgroundImage(m_model, false); }
                                    if (m_background is not null)
                                    {
                                        m_background.ReadIniFile(fi, vw);
                                    }
                                    break;
                                default:
                                    // Every other type is treated as a model result layer. This
                                    // EFDC_Layer reads the saved options, and is replaced by a
                                    // ship track or prop-wash mesh layer for those two types.
                                    EFDC_Layer lyr = new EFDC_Layer(0, m_model);
                                    // With prop wash off in the current model, prop-wash entries
                                    // are skipped by continuing with the next index, and nothing
                                    // is added for them.
                                    if (!m_model.IsPropWashOn)
                                    {
                                            if ((layer.Type == LayerType.EFDCLogPropWashShipTracks)
                                                || (layer.Type == LayerType.EFDCLogPropWashMesh))
                                            continue;
                                    }

                                    if (layer.Type == LayerType.EFDCLogPropWashShipTracks)
                                    {
                                        // The ship track layer is built visible and selectable,
                                        // and gets the saved file name before its remaining
                                        // settings are read.
                                        ShipTrackLayer stLayer = new ShipTrackLayer(m_layers.Count + 1, m_model, false, 0) { IsVisible = true, IsSelectable = true };
                                        stLayer.OnViewExtent += Layer_ViewExtent;
                                        stLayer.OnViewMoving += Layer_ViewMoving;
                                        stLayer.OnGotoShipTime += ShipTrackLayer_OnGotoShipTime;
                                        stLayer.FileName = layer.FileName;
                                        stLayer.ReadIniFile(fi, vw);
                                        lyr = stLayer;
                                    }
                                    else if (layer.Type == LayerType.EFDCLogPropWashMesh)
                                    {
                                        lyr = new PropWashMeshLayer(m_layers.Count + 1, m_model, 0);
                                        lyr.OnViewMoving += Layer_ViewMoving;
                                        lyr.Model = m_model;
                                        lyr.ReadIniFile(fi, vw);
                                    }
                                    else
                                    {
                                        lyr.Model = m_model;
                                        lyr.ReadIniFile(fi, vw);
                                    }

                                    // Saved options that no longer fit the current model, for
                                    // example a layer or class beyond the model's counts, cause
                                    // the entry to be dropped without a message.
                                    if (QAForLayer(lyr))
                                    {
                                        EFDC_Layer _layer = null;
                                        // The time shown in timeControl1 is converted to the
                                        // layer's model time. GetLayerTimes then gives the
                                        // matching index and time value, and a negative index is
                                        // clamped to 0, the first output.
                                        var newdate = timeControl1.GetTime(lyr.Model.Timing.DateBase);
                                        int timeIdx = 0;
                                        double newTime = 0.0;
                                        GetLayerTimes(lyr, newdate, out timeIdx, out newTime);
                                        if (timeIdx < 0) timeIdx = 0;
                                        var opts = new LayerOptions(lyr);

                                        // Habitat layers are built from the checked layer and
                                        // fetch their data directly. All other types are created
                                        // by ChangeViewOptions through the ref argument, which may
                                        // leave _layer null.
                                        if (layer.Type == LayerType.Habitat)
                                        {
                                            _layer = new EFDC.HabitatLayer(m_layers.Count + 1, lyr) { Parameter = lyr.Parameter };
                                            _layer.Time = newTime;
                                            _layer.TimeIdx = timeIdx;
                                            _layer.Model = m_model;
                                            _layer.ReadIniFile(fi, vw);
                                            ((EFDC.HabitatLayer)_layer).GetData();
                                        }
                                        else
                                        {
                                            EFDC.EFDC_Layers.ChangeViewOptions(lyr.ID, lyr.Model, lyr.Parameter.ID, newTime, timeIdx, ref _layer, opts, diag, true, false);
                                            _layer?.ReadIniFile(fi, vw);
                                        }

                                        if (_layer is not null)
                                        {
                                            _layer.Manager = m_layers;
                                            // Biomass and biota density layers take their display
                                            // unit from the first entry of the unit list for the
                                            // layer's WQOption. A null list keeps the unit as the
                                            // layer already had it.
                                            if ((int)_layer.Parameter.ID == (int)UnitConversion.Unit.UnitID.BIOMASS)
                                            {
                                                UnitConversion.Units[] units = null;
                                                EFDC.Parameter.Biota.GetUnits((EFDC.WQBioUnitOptions)lyr.WQOption, ref units);
                                                if (units is not null)
                                                    _layer.LayerUnits = units[0].Abbr;
                                            }
                                            else if ((int)_layer.Parameter.ID == (int)UnitConversion.Unit.UnitID.BIOTADENS)
                                            {
                                                UnitConversion.Units[] units = null;
                                                EFDC.Parameter.BiotaDensity.GetUnits((EFDC.WQBioUnitOptions)lyr.WQOption, ref units);
                                                if (units is not null)
                                                    _layer.LayerUnits = units[0].Abbr;
                                            }

                                            _layer.OnModifyData += EditLayer_Click;
                                            _layer.OnViewExtent += Layer_ViewExtent;
                                            _layer.OnToggleVisibility += Layer_OnToggleVisibility;
                                            // Beyond the shared edit, extent and visibility
                                            // handlers, model layers also report property changes
                                            // to the layer control's collection.
                                            _layer.PropertiesChanged += layerControl1.Layers.PropertiesChanged;
                                            m_layers.AddLayer(_layer);
                                        }
                                    }

                                    break;

                            }
                        }

                        catch (Exception ex)
                        {
                            if (layer is not null)
                            {
                                DialogService.Show(string.Format("Failed to load settings for the layer ({0}).\n{1} ", layer.Name, ex.Message), "Load settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            // A failure stops the loop, so later layers in the section are not
                            // loaded. The layers already added are kept, and the legend, overlays
                            // and view are still restored.
                            break;
                        }
                    }

                    if (m_layers is not null)
                    {
                        // The layer control is given the rebuilt collection only after all layers
                        // have been added.
                        layerControl1.Layers = m_layers;
                    }
                    if (bSameProj) { m_viewer.ReadIniFile(fi, section); }
                    // Without a view coordinate system, the bounds are converted with _toViewer
                    // before the view is set.
                    if (!_spatialRef)
                        m_viewer.Bounds = m_viewer.Bounds.Transform(_toViewer);

                    m_viewer.SetView(glControl1.ClientRectangle, false);

                    key = "Legend";
                    fi.ReadControl(m_legend, section, $"{key}.CTL", true, true);
                    // The legend's position comes from the ".CTL" entry and its content from the
                    // "Legend" keys. It is refreshed with the rebuilt layers and current time only
                    // when visible.
                    m_legend.ReadIniFile(fi, section, key, false);
                    if (m_legend is not null && m_legend.Visible)
                    {
                        m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer);
                        m_legend.UpdateSize();
                        m_legend.Invalidate();
                    }

                    key = "Compass";
                    fi.ReadControl(m_compass, section, $"{key}.CTL", true, true);
                    m_compass.ReadIniFile(fi, $"{section}.{key}");
                    if (m_compass.Visible)
                    {
                        m_compass.Invalidate();
                    }
                    // Compass and scale bar are brought to the front so they stay above the other
                    // child controls.
                    m_compass.BringToFront();

                    key = "ScaleBar";
                    m_scalebar.ReadIniFile(fi, $"{section}.{key}");
                    fi.ReadControl(m_scalebar, section, $"{key}.CTL", true, true);
                    if (m_scalebar.Visible)
                    {
                        m_scalebar.Invalidate();
                    }
                    m_scalebar.BringToFront();

                    // Time frames are restored after the view and legend, while LoadingLayout is
                    // still true.
                    LoadIniTimeFrame(fi, section);

                    key = "EditCell";
                    fi.ReadControl(objEditCell, section, $"{key}.CTL", true, true);
                    if (objEditCell.Visible)
                    {
                        objEditCell.Invalidate();
                    }

                    key = "CopyCell";
                    fi.ReadControl(plCopyCell, section, $"{key}.CTL", true, true);
                    if (plCopyCell.Visible)
                    {
                        plCopyCell.Invalidate();
                    }

                    key = "CellInfo";
                    fi.ReadControl(lblCellInfo, section, $"{key}.CTL", true, true);
                    if (lblCellInfo.Visible)
                    {
                        // The saved cell ID counts from 1, so an ID of 1 selects Cells[0]. An ID
                        // outside 1 to the cell count, or no selection object, hides the cell info
                        // label instead.
                        int id = fi.ReadInteger(section, "SelectCell.ID", -1);
                        if (id >= 1 && m_selection is not null && id <= m_model.Grid.Cells.Count)
                        {
                            m_selection.Clear(false);
                            EFDC.Cell aCell = m_model.Grid.Cells[id - 1];
                            m_selection.Add(aCell);
                            GetCellInfo(true);
                            lblCellInfo.Invalidate();
                        }
                        else
                        {
                            lblCellInfo.Visible = false;
                        }
                    }

                    // The time format is read from its own "<section>.TimeFormat" subsection.
                    timeControl1.TimeArray.ReadIniFile(fi, $"{section}.TimeFormat");

                    // LoadingLayout is cleared only after auto-scaling and the view update, and
                    // before the manager refresh and redraw. The viewer is then reset to the
                    // control's client area once more after drawing.
                    AutoScaleView(null);
                    UpdateView(true);
                    m_layers.LoadingLayout = false;
                    m_manager.RefreshData();
                    ReDraw();
                    retVal = true;
                    m_viewer.SetView(glControl1.ClientRectangle, false);
                }
                // This line is reached only when no exception occurred, whether or not any layers
                // were listed. The catch block resets the cursor itself.
                this.Cursor = Cursors.Default;
            }

            catch (Exception ex)
            {
                // LoadingLayout is cleared so a failed load does not leave the collection in its
                // loading state. The layers loaded so far are left in place.
                if (m_layers is not null)
                {
                    m_layers.LoadingLayout = false;
                }
                this.Cursor = Cursors.Default;
                DialogService.Show("Failed to load setting file. " + ex.Message);
            }

            return retVal;
        }

        /// <summary>
        /// Passes the layer control, legend, compass, scale bar, copy-cell panel and cell info
        /// label to ResetControl in turn.
        /// </summary>
        private void ResetControls()
        {
            ResetControl(layerControl1);
            ResetControl(m_legend);
            ResetControl(m_compass);
            ResetControl(m_scalebar);
            ResetControl(plCopyCell);
            ResetControl(lblCellInfo);
        }

        /// <summary>
        /// Rebuilds a comparison surface layer from its saved base and second model paths. The
        /// layer is added to m_layers only when both folders exist, both models are found and the
        /// base model yields a layer. Otherwise the reference is set to null and nothing is added.
        /// </summary>
        void LoadIniCompositeLayer(EVRALIX.Common.SystemHelpers.IniFile fi, string sectionLayer, EFDC.CompositeLayer layer)
        {
            // The current time is expressed in days since the model's base date. For example, 36
            // hours after the base date gives 1.5, with the time control's index passed alongside.
            var newdate = timeControl1.Value.Subtract(m_model.Timing.DateBase).TotalDays;
            var indx = timeControl1.Index;

            layer.Model = m_model;
            layer.ReadIniFile(fi, sectionLayer);
            string basePath = layer.BasePath;
            string secondPath = layer.SecondPath;
            if (Directory.Exists(basePath) && Directory.Exists(secondPath))
            {
                var baseModel = m_manager.FindModel(basePath);
                var secondModel = m_manager.FindModel(secondPath);
                if (baseModel is not null && secondModel is not null)
                {
                    EFDC_Layer layer0 = null;
                    var opts = new LayerOptions(layer);
                    // The same layer ID, parameter and options are used for both models, so the
                    // two sides show matching quantities at the same time.
                    EFDC.EFDC_Layers.ChangeViewOptions(layer.ID, baseModel, layer.Parameter.ID, newdate, indx, ref layer0, opts, diag, false);
                    if (layer0 is not null)
                    {
                        EFDC_Layer layer1 = null;
                        EFDC.EFDC_Layers.ChangeViewOptions(layer.ID, secondModel, layer.Parameter.ID, newdate, indx, ref layer1, opts, diag, false);

                        // The created layers are cast to surfaces, which the composite pairs up.
                        // AssignData then combines their values.
                        layer.BaseLayer = (EFDC.EE_Surface)layer0;
                        layer.SecondaryLayer = (EFDC.EE_Surface)layer1;
                        layer.AssignData();
                    }
                    else
                    {
                        // Setting the parameter to null only affects this method. It is what keeps
                        // the layer from being registered below.
                        layer = null;
                    }
                }
                else
                {
                    layer = null;
                }
            }
            else
            {
                layer = null;
            }
            if (layer is not null)
            {
                layer.Manager = m_layers;
                layer.OnModifyData += EditLayer_Click;
                layer.OnViewExtent += Layer_ViewExtent;
                layer.OnToggleVisibility += Layer_OnToggleVisibility;
                m_layers.AddLayer(layer);
            }

        }
        /// <summary>
        /// Rebuilds a comparison vector layer from two models. As in the surface version, it is
        /// dropped when the paths, models or base layer are missing.
        /// </summary>
        void LoadIniCompositeVector(EVRALIX.Common.SystemHelpers.IniFile fi, string sectionLayer, EFDC.CompositeVector layer)
        {
            // Time and index are taken exactly as for surface composites, in days since the
            // model's base date.
            var newdate = timeControl1.Value.Subtract(m_model.Timing.DateBase).TotalDays;
            var indx = timeControl1.Index;

            layer.Model = m_model;
            layer.ReadIniFile(fi, sectionLayer);
            string basePath = layer.BasePath;
            string secondPath = layer.SecondPath;
            if (Directory.Exists(basePath) && Directory.Exists(secondPath))
            {
                var baseModel = m_manager.FindModel(basePath);
                var secondModel = m_manager.FindModel(secondPath);
                if (baseModel is not null && secondModel is not null)
                {
                    EFDC_Layer layer0 = null;
                    var opts = new LayerOptions(layer);
                    EFDC.EFDC_Layers.ChangeViewOptions(layer.ID, baseModel, layer.Parameter.ID, newdate, indx, ref layer0, opts, diag, false);
                    if (layer0 is not null)
                    {
                        EFDC_Layer layer1 = null;
                        EFDC.EFDC_Layers.ChangeViewOptions(layer.ID, secondModel, layer.Parameter.ID, newdate, indx, ref layer1, opts, diag, false);

                        // Here the paired layers are taken as 2D vector layers rather than
                        // surfaces.
                        layer.BaseLayer = (EFDC.EE_Vector2D)layer0;
                        layer.SecondaryLayer = (EFDC.EE_Vector2D)layer1;
                        layer.AssignData();
                    }
                    else
                    {
                        layer = null;
                    }
                }
                else
                {
                    layer = null;
                }
            }
            else
            {
                layer = null;
            }
            if (layer is not null)
            {
                layer.Manager = m_layers;
                layer.OnModifyData += EditLayer_Click;
                layer.OnViewExtent += Layer_ViewExtent;
                layer.OnToggleVisibility += Layer_OnToggleVisibility;
                m_layers.AddLayer(layer);
            }

        }

        /// <summary>
        /// Checks a saved model result layer against the current model's dimensions. A missing
        /// parameter, or any layer or class option above the matching count, makes it return false.
        /// Groups without a branch, and the empty diagenesis and multimetric branches, pass once a
        /// parameter exists.
        /// </summary>
        bool QAForLayer(EVRALIX.EFDC_Layer lyr)
        {
            if (lyr.Parameter is null) { return false; }
            if (lyr.Group == LayerGroup.SEDIMENTTOXICS)
            {
                // Sediment toxics are limited by the bed layer count KB and by NSXD for the class.
                // For example, LayerOption 5 with KB = 3 rejects the layer.
                if (lyr.LayerOption > m_model.KB) return false;
                if (lyr.ClassOption > m_model.NSXD) return false;
            }
            else if (lyr.Group == LayerGroup.SEDIMENTDIAGENESIS)
            {
            }
            else if (lyr.Group == LayerGroup.MULTIMETRIC)
            {
            }
            else if (lyr.Group == LayerGroup.WATERTOXICS)
            {
                // For water toxics, a concentration layer is bounded by the water column layers KC
                // and a distribution layer by the bed layers KB. Either way the toxic classes must
                // exist and the class must not exceed their count.
                if ((int)lyr.Parameter.ID == (int)UnitConversion.Unit.UnitID.TOXCON)
                {
                    if (lyr.LayerOption > m_model.Grid.KC) return false;
                }
                else if ((int)lyr.Parameter.ID == (int)UnitConversion.Unit.UnitID.TOXDIST)
                {
                    if (lyr.LayerOption > m_model.KB) return false;

                }
                if (m_model.ToxicModule.Classes is null) return false;
                if (lyr.ClassOption > m_model.ToxicModule.Classes.Count) return false;
            }
            else if (lyr.Group == LayerGroup.WASPTOXICS)
            {
                // WASP toxics are always limited by KC. The class limit then depends on the
                // parameter: the dye class count, NSXD, NSED or NSND.
                if (lyr.LayerOption > m_model.Grid.KC) return false;
                if ((int)lyr.Parameter.ID == (int)UnitConversion.Unit.UnitID.TOX)
                {
                    if (m_model.DyeModule.Classes is null) return false;
                    if (lyr.ClassOption > m_model.DyeModule.Classes.Count) return false;
                }
                else if ((int)lyr.Parameter.ID == (int)UnitConversion.Unit.UnitID.TOXREF)
                {
                    if (lyr.ClassOption > m_model.NSXD) return false;
                }
                else if ((int)lyr.Parameter.ID == (int)UnitConversion.Unit.UnitID.TOXREFTSS)
                {
                    if (lyr.ClassOption > m_model.NSED) return false;
                }
                else if ((int)lyr.Parameter.ID == (int)UnitConversion.Unit.UnitID.TOXREFSAND)
                {
                    if (lyr.ClassOption > m_model.NSND) return false;
                }
            }
            else if (lyr.Group == LayerGroup.SEDIMENT)
            {
                if (lyr.LayerOption > m_model.Grid.KC) return false;
                // Sediment layers accept class options up to 3 and layers up to KC.
                if (lyr.ClassOption > 3) return false;
            }
            else if (lyr.Group == LayerGroup.WATERQUALITY)
            {
                if (lyr.LayerOption > m_model.Grid.KC) return false;
                // Water quality layers are limited by KC and by the number of water quality
                // variables NWQV.
                if (lyr.ClassOption > m_model.WQModule.NWQV) return false;
            }
            return true;
        }


        /// <summary>
        /// Gives every time frame the same angle and asks each to repaint.
        /// </summary>
        public void UpdateTimeFrames(float angle)
        {
            foreach (var frame in m_frames)
            {
                frame.Angle = angle;
                frame.Invalidate();
            }
        }
    }
}
