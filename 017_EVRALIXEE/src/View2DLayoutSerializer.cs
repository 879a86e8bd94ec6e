using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Data;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.WaterQuality;
using EVRALIX.EFDC.ViewLayers;
using GridPlus;
using OpenTK.Mathematics;
using Cell = EVRALIX.EFDC.Cell;

namespace EVRALIX.EE;

/// <summary>
/// 2D View layout serializer. Writes and reads every 2D-bound layout
/// section: form controls, layer panel state and open layers, viewer
/// bounds, decorations, time frames, roses, comments, the EditCell /
/// CopyCell panels, CellInfo, and the time-format trailer.
/// The serializer operates on the streams and ini files handed in by the
/// caller; it shows no file dialogs.
/// </summary>
public sealed class View2DLayoutSerializer : ViewLayoutSerializer<IView2DLayoutHost>
{
    private readonly IView2DLayerFactory _layers;

    /// <summary>Bind to a host + a layer factory.</summary>
    public View2DLayoutSerializer(IView2DLayoutHost host, IView2DLayerFactory layers) : base(host)
    {
        _layers = layers ?? throw new ArgumentNullException(nameof(layers));
    }

    /// <summary>Viewer at the stream cursor.</summary>
    protected override void WriteViewerBounds(StreamWriter fo, string section)
    {
        Host.Viewer.WriteIniFile(fo, section);
    }

    /// <summary>Restore the viewer bounds.</summary>
    protected override void ReadViewerBounds(IniFile fi, string section)
    {
        Host.Viewer.ReadIniFile(fi, section);
    }

    #region Write

    /// <summary>
    /// Write the 2D-view layout to an open stream, starting with the
    /// section header line followed by the per-section keys.
    /// </summary>
    /// <param name="fo">Stream to write to.</param>
    /// <param name="Section">Section name (used for nested controls / section headers).</param>
    /// <param name="type">Bitmask: 1=form ctl, 2=layer panel state + layer list, 3=both.</param>
    public void WriteIniFile(StreamWriter fo, string Section, int type = 3)
    {
        fo.WriteLine("[{0}]", Section);
        if (Host.ViewCoordSys != null)
        {
            // Read back by IsSameCoordSys to decide whether camera and view are restored on load.
            fo.WriteLine("Projection={0}", Host.ViewCoordSys.WKT);
        }

        if (Host.Model != null)
        {
            fo.WriteLine("CoordSysOpt={0}", (int)Host.Model.JsonInputData.CoordinateSystems.Horizontal.Option);
            fo.WriteLine("ModelID={0}", Host.Model.RunID);
            fo.WriteLine("ModelPath={0}", Host.Model.originalFolder);
        }

        // Type is compared by value, not as bits. Any value other than 1, 2 or 3 writes only the
        // header, the projection and model keys, and the time format.
        if (type == 3 || type == 1)
        {
            // Form controls.
            WriteFormCtl(fo);
        }

        if (type == 3 || type == 2)
        {
            // Layer panel state.
            WriteLayerPanelState(fo);
        }

        // Map-frame content section: legend / north arrow / scale bar /
        // edit-cell panels / cell info.
        if (type == 3 || type == 1)
        {
            Host.Decorations.WriteLegendCtl(fo);
            Host.Legend.WriteIniFile(fo, "Legend");
            Host.Decorations.WriteNorthArrowCtl(fo);
            Host.Decorations.WriteScaleBarCtl(fo);

            IniWriter.WriteControl(fo, "EditCell", Host.EditCellPanel);
            IniWriter.WriteControl(fo, "CopyCell", Host.CopyCellPanel);

            // Sizes emitted so the reader can allocate the lists.
            fo.WriteLine("TimeFrameCount={0}", Host.TimeFrames.Count);
            fo.WriteLine("RoseCount={0}", Host.Roses.Frames.Count);

            IniWriter.WriteControl(fo, "CellInfo", Host.CellInfoLabel);
            WriteViewBlock(fo, Section);

            // Without a selection object no SelectCell.ID key is written, and the reader's default
            // of -1 applies.
            if (Host.Selection != null)
            {
                var c = Host.Selection.AsGridCell();
                var id = c == null ? -1 : c.ID;
                fo.WriteLine("SelectCell.ID={0}", id);
            }

            Host.Decorations.WriteContentSections(fo, Section);
        }

        if (type == 3 || type == 2)
        {
            WriteLayerList(fo, Section);
        }

        if (type == 3 || type == 1)
        {
            WriteTimeFrames(fo, Section);

            for (var k = 0; k < Host.Roses.Frames.Count; k++)
            {
                // Rose sections are numbered from 1, matching the Rose_{k + 1} names LoadIniRose
                // reads.
                Host.Roses.Frames[k].WriteIniFile(fo, Section + $".Rose_{k + 1}");
                IniWriter.WriteControl(fo, "", Host.Roses.Frames[k]);
            }

            Host.Comments.WriteIniFile(fo, Section);
        }

        // Always written, whatever the type value.
        WriteTimeFormat(fo, Section);
    }
    #endregion

    #region Read

    /// <summary>
    /// Read the form / viewer / decoration half of the 2D-view section.
    /// Camera and view settings are restored only when the saved coordinate
    /// system matches the bound model.
    /// </summary>
    public void ReadIniFile(IniFile fi, string section, bool isLocation = true, bool isShow = true,
        bool loadTitle = false)
    {
        try
        {
            Host.Window.Cursor = Cursors.WaitCursor;

            Host.ViewSettings.LoadTitle = loadTitle;

            // SpatialRef reflects whether the host has a view coordinate
            // system. Set it BEFORE ReadFormCtl so the per-control reads see
            // the correct value.
            Host.SpatialRef = Host.ViewCoordSys != null;

            // Coord-sys fingerprint check: separates camera/view restore
            // (which only applies cleanly with the same coordinate system)
            // from the form / map-frame restore (which always applies).
            var sameCoordSys = IsSameCoordSys(fi, section);

            ReadFormCtl(fi, section, isLocation, isShow);

            Host.Window.Invalidate();

            ReadLayerControlCtl(fi, section);

            // On a coordinate-system mismatch the current camera and view settings are kept. Form
            // and map-frame state is still restored.
            if (sameCoordSys)
            {
                Host.ViewSettings.ReadIni(fi, section, Host.Viewer);
                ReadViewerBounds(fi, section);
            }

            ApplyViewerBoundsToScreen();

            // Decorations / comments / time frames / extra panels.
            Host.Decorations.ReadIni(fi, section);
            Host.Comments.ReadIniFile(fi, section, false);
            LoadIniTimeFrame(fi, section);
            ReadEditPanels(fi, section);
            ReadCellInfo(fi, section);
            ReadTimeFormat(fi, section);

            Host.ReDraw();

            // The cursor is reset on both the success and the failure path.
            Host.Window.Cursor = Cursors.Default;
        }
        catch (Exception e)
        {
            Host.Window.Cursor = Cursors.Default;
            DialogService.Show("Failed to read setting file. " + e.Message);
        }
    }

    /// <summary>
    /// Load a 2D layout from disk and rebuild the open-layer list against the
    /// active model. Differs from <see cref="ReadIniFile"/> in that it
    /// re-binds the host to the model and rebuilds every layer from the
    /// file's <c>Layers.Count</c> block.
    /// </summary>
    /// <param name="model">Optional explicit model override; defaults to <c>Manager.ActiveModel</c>.</param>
    /// <returns>True when the layout was applied; false on input failure.</returns>
    public bool LoadIniFile(IniFile fi, string section, bool isLocation = true, bool isShow = true,
        bool loadTitle = false, Model model = null)
    {
        var okk = false;
        var sectionLayer = "";

        try
        {
            Host.Window.Cursor = Cursors.WaitCursor;

            Host.ViewSettings.LoadTitle = loadTitle;

            // Always rebind to the (possibly explicit) model before reading
            // any model-bound state.
            Host.BindToModel(model ?? Host.Manager?.ActiveModel as Model);

            // Mirror ReadIniFile: SpatialRef must reflect the bound model's
            // CoordSys presence before the per-control reads see it.
            Host.SpatialRef = Host.ViewCoordSys != null;

            // Coord-sys fingerprint check, same as ReadIniFile: camera / view
            // restore gated on it; form / map-frame restore unconditional.
            var sameCoordSys = IsSameCoordSys(fi, section);

            ReadFormCtl(fi, section, isLocation, isShow);
            ReadLayerControlCtl(fi, section);

            var entry = "Layers";
            var layerCount = fi.ReadInteger(section, entry + ".Count", 0);
            // With no saved layers nothing past the form controls and layer panel is restored. The
            // method then returns false even though those reads have already been applied.
            if (layerCount > 0)
            {
                // Release the color bars of the open surfaces before clearing
                // the layer set.
                foreach (var item in Host.Layers)
                {
                    if (item is EE_Surface ss && ss.ColorBar != null)
                    {
                        ss.ColorBar.Visible = false;
                        ColorBarHost.Unhost(ss.ColorBar);
                    }
                }

                // Set before Clear and reset only after AutoScaleView and UpdateView, so the whole
                // rebuild runs in layout-loading mode.
                Host.Layers.LoadingLayout = true;
                Host.Layers.Clear();
                // Cleared so the check after the loop can tell whether the file supplied a
                // background layer.
                _layers.Background = null;

                for (var k = 1; k <= layerCount; k++)
                {
                    // Per-layer try/catch: one unloadable layer (missing
                    // dataset, new version, bad layout entry) drops just
                    // that layer, not every subsequent one.
                    Layer lay = null;
                    try
                    {
                        lay = new Layer();
                        lay.ReadIniType(fi, section + $".Layer_{k}");
                        sectionLayer = section + $".Layer_{k}";
                        LoadIniLayer(fi, section, sectionLayer, lay, k, layerCount);
                    }
                    catch (Exception layerException)
                    {
                        // Rebuilt from k rather than taken from sectionLayer, because ReadIniType
                        // runs before sectionLayer is updated. A throw there would otherwise log
                        // the previous layer's section.
                        var failSec = section + $".Layer_{k}";
                        LimitedLogger.Log(
                            "Layout load: DROPPED layer {0} of {1} [{2}] \"{3}\" Type={4} ParameterID={5} -- {6}: {7}{8}{9}",
                            k, layerCount, failSec,
                            fi.ReadString(failSec, "Name", ""),
                            fi.ReadInteger(failSec, "Type", 0),
                            fi.ReadInteger(failSec, "ParameterID", 0),
                            layerException.GetType().Name, layerException.Message,
                            Environment.NewLine, layerException.StackTrace);
                        IODiagnostic.Instance.SetText(
                            $"Layout layer \"{fi.ReadString(failSec, "Name", "")}\" could not be loaded: {layerException.GetType().Name} -- see application.log",
                            true);
                    }
                }

                // Make sure the view has a background when the layout did not
                // provide one.
                if (_layers.Background == null)
                {
                    if (Host.Model?.GetCoordSys() != null)
                    {
                        _layers.AddBackgroundLayer();
                    }
                }

                if (Host.Layers != null)
                {
                    Host.LayerControl.Layers = Host.Layers;
                }

                // Camera / view restore is gated on the coordinate system and
                // happens AFTER the layer loop.
                if (sameCoordSys)
                {
                    Host.ViewSettings.ReadIni(fi, section, Host.Viewer);
                    ReadViewerBounds(fi, section);
                }

                ApplyViewerBoundsToScreen();

                Host.Decorations.ReadIni(fi, section);
                Host.Comments.ReadIniFile(fi, section, true);
                LoadIniTimeFrame(fi, section);
                LoadIniRose(fi, section);
                ReadEditPanels(fi, section);
                ReadCellInfo(fi, section);
                ReadTimeFormat(fi, section);

                Host.AutoScaleView();
                Host.UpdateView();
                Host.Layers.LoadingLayout = false;
                Host.Manager.RefreshData();

                // A layout saved for another coordinate system does not restore its camera, so the
                // view is reset to full extent after the data refresh.
                if (!sameCoordSys)
                {
                    Host.ViewFullExtent();
                }

                Host.ReDraw();

                okk = true;

                // Set the view again after the data refresh.
                Host.Viewer.SetView(Host.ViewSurface.ClientRectangle);
            }

            Host.Window.Cursor = Cursors.Default;
        }
        catch (Exception e)
        {
            if (Host.Layers != null)
            {
                Host.Layers.LoadingLayout = false;
            }

            Host.Window.Cursor = Cursors.Default;
            DialogService.Show("Failed to load setting file. " + e.Message);
        }

        return okk;
    }

    /// <summary>
    /// Per-layer load: dispatch by <see cref="LayerType"/> to the matching
    /// file / overlay / composite / data-bound construction and register the
    /// resulting layer with the host's layer manager. Model result layers are
    /// checked with <see cref="QAForLayer"/>; rejected layers are logged and
    /// skipped. Returns false when a ship / prop wash layer is found on a
    /// model without prop wash.
    /// </summary>
    private bool LoadIniLayer(IniFile fi, string section, string sectionLayer, Layer lay, int i, int layerCount)
    {
        var idx = 0;
        CompositeLayer cp;
        CompositeVector cv;
        ADCPLayer ad;
        Layer lyr;
        EFDC_Layer efdcLayer;
        EFDC_Layer dataLayer;
        bool isextbackground;

        switch (lay.Type)
        {
            // file-backed layer types.
            case LayerType.Mesh2D:
            case LayerType.WaterDepth:
            case LayerType.WaterLevel:
            case LayerType.Velocity:
            case LayerType.Wind:
            case LayerType.Salinity:
            case LayerType.Solar:
            case LayerType.Temperature:
            case LayerType.Station:
            case LayerType.TidalPower:
            case LayerType.WaveDirection:
            case LayerType.WindPowerHi:
            case LayerType.WindPowerLo:
            case LayerType.Tvc_Plane:
            case LayerType.Shapefile:
            case LayerType.Raster:
            case LayerType.DEM_ArcGIS_Ascii:
            case LayerType.DEM_Surfer_Ascii:
            case LayerType.DEM_Surfer_6:
            case LayerType.DEM_Surfer_7:
            case LayerType.DEM_VerticalMapper:
            case LayerType.DEM_TB2:
                // the layer's data file may have been removed; skip rather than hard fail.
                if (!File.Exists(lay.FileName)) break;
                idx = Host.Layers.Count;

                // Only Tvc_Plane fills these two options, from the overlay's label and Z fields.
                // All other file types pass {0, 0}.
                var opt = new int[2];
                if (lay.Type == LayerType.Tvc_Plane)
                {
                    // The saved section is read into an OverlayLayer only to obtain the field
                    // options. The layer that is registered comes from LoadLayerFromFile below.
                    lay = new OverlayLayer(Host.Viewer, false);
                    lay.ReadIniFile(fi, sectionLayer);
                    opt[0] = ((OverlayLayer)lay).lblField;
                    opt[1] = ((OverlayLayer)lay).ZField;
                }


                lay = Host.Layers.LoadLayerFromFile(Host.Viewer, lay.Type, lay.FileName, _layers.ModelCoordSys,
                    _layers.ViewExtentHandler, false, false, null, false, opt);

                var n = Host.Layers.Layers.IndexOf(lay);
                // IndexOf returns -1 when the loaded layer is not in the list. Any index outside
                // 0..idx falls back to idx, the slot a newly appended layer would take.
                if (!MathHelpers.IsBetween(n, 0, idx))
                {
                    n = idx;
                }

                // Saved settings are applied only when the load appended exactly one layer. A load
                // that added nothing, or more than one, keeps the loader's defaults.
                if (Host.Layers.Count == idx + 1 && Host.Layers[n] != null)
                {
                    ((Layer)Host.Layers[n]).ReadIniFile(fi, sectionLayer);
                }

                break;

            case LayerType.PhotoOverlay:
                // Photo overlay layer: coord system + extent read by the layer itself.
                var pl = new PhotoLayer();
                pl.ReadIniFile(fi, sectionLayer);
                pl.OnViewExtent += _layers.ViewExtentHandler;
                Host.Layers.AddLayer(pl, false, true);
                break;

            case LayerType.SedimentBedCore:
                // Sediment bed core layer read from its data file.
                if (File.Exists(lay.FileName))
                {
                    idx = Host.Layers.Count;
                    var q = BedSediment.ReadSedimentBedCores(_layers.ModelCoordSys, lay.FileName);
                    q.Type = LayerType.SedimentBedCore;
                    q.Name = "Sediment Bed Core";
                    q.IsSelectable = true;
                    q.IsEditable = true;
                    q.OnModifyData += _layers.EditSedimentBedCoreHandler;
                    q.OnViewExtent += _layers.ViewExtentHandler;
                    q.OnToggleVisibility += _layers.ToggleVisibilityHandler;

                    Host.Layers.AddLayer(q, false, true);
                    Host.LayerControl.SelectedLayer = q;

                    n = Host.Layers.Layers.IndexOf(lay);
                    if (!MathHelpers.IsBetween(n, 0, idx))
                    {
                        n = idx;
                    }

                    if (Host.Layers.Count == idx + 1 && Host.Layers[n] != null)
                    {
                        ((Layer)Host.Layers[n]).ReadIniFile(fi, sectionLayer);
                    }
                }

                break;

            case LayerType.Labels:
                // Labels layer read from its label file.
                if (File.Exists(lay.FileName))
                {
                    idx = Host.Layers.Count;
                    lyr = Host.Layers.LoadLabelFile(Host.Viewer, lay.FileName, _layers.ModelCoordSys,
                        _layers.ViewExtentHandler);
                    if (lyr != null && Host.Layers.Count == idx + 1)
                    {
                        lyr.ReadIniFile(fi, sectionLayer);
                    }
                }
                else
                {
                    // A label layer made in the view has no file: its labels are in its section.
                    var ll = new LabelLayer(Host.Layers.Count + 1);
                    ll.SetCoordSys(_layers.ModelCoordSys, false);
                    ll.ReadIniFile(fi, sectionLayer);
                    ll.OnViewExtent += _layers.ViewExtentHandler;
                    Host.Layers.AddLayer(ll, false, true);
                }

                break;

            // composite mesh 2D layer.
            case LayerType.CompositeMesh2D:
                cp = new CompositeLayer(Host.Layers.Count + 1);
                LoadIniCompositeLayer(fi, sectionLayer, cp);
                break;

            // composite vector 2D layer.
            case LayerType.CompositeVector2D:
                cv = new CompositeVector(Host.Layers.Count + 1);
                LoadIniCompositeVector(fi, sectionLayer, cv);
                break;

            case LayerType.ADCP:
                // ADCP vector layer: coord system read by the layer itself.
                ad = new ADCPLayer(Host.Layers.Count + 1, false);
                ad.ReadIniFile(fi, sectionLayer);
                if (ad.CoordSys == null)
                {
                    ad.SetCoordSys(_layers.ModelCoordSys);
                }

                ad.OnViewExtent += _layers.ViewExtentHandler;
                Host.Layers.AddLayer(ad, false, true);
                break;

            case LayerType.Background:
                // Only one background layer is allowed; add the default
                // background only when none is open yet.
                isextbackground = true;
                // A background already present from an earlier entry in the same file blocks a
                // second one. The saved settings are then read into that existing background.
                foreach (Layer item in Host.Layers)
                {
                    if (item.Type == LayerType.Background)
                    {
                        isextbackground = false;
                        break;
                    }
                }

                if (isextbackground)
                {
                    _layers.AddBackgroundLayer();
                }

                if (_layers.Background != null)
                {
                    _layers.Background.ReadIniFile(fi, sectionLayer);
                }

                break;

            default:
                // An exception from here on, including one caused by a null Host.Model, is caught
                // by the per-layer handler in LoadIniFile and drops only this layer.
                efdcLayer = new EFDC_Layer(0, Host.Model);
                // ship / prop wash layers need prop wash enabled on the model.
                if (!Host.Model.IsPropWashOn)
                {
                    if (lay.Type == LayerType.ShipTrack || lay.Type == LayerType.PropWashMesh)
                    {
                        // Nothing is added for this entry; the remaining layers continue to load.
                        return false;
                    }
                }

                if (lay.Type == LayerType.ShipTrack)
                {
                    var fsl = new ShipTrackLayer(Host.Layers.Count + 1, Host.Model)
                    {
                        IsVisible = true,
                        IsSelectable = true
                    };

                    fsl.OnViewExtent += _layers.ViewExtentHandler;
                    fsl.OnViewMoving += _layers.ViewMovingHandler;
                    fsl.OnGotoShipTime += _layers.GotoShipTimeHandler;
                    fsl.FileName = lay.FileName;

                    fsl.ReadIniFile(fi, sectionLayer);

                    efdcLayer = fsl;
                }
                else if (lay.Type == LayerType.PropWashMesh)
                {
                    var pwm = new PropWashMeshLayer(Host.Layers.Count + 1, Host.Model, 0);
                    pwm.OnViewMoving += _layers.ViewMovingHandler;
                    pwm.Model = Host.Model;
                    pwm.ReadIniFile(fi, sectionLayer);
                    efdcLayer = pwm;
                }
                else
                {
                    efdcLayer.Model = Host.Model;
                    efdcLayer.ReadIniFile(fi, sectionLayer);
                }

                if (!QAForLayer(efdcLayer))
                {
                    LimitedLogger.Log(
                        "Layout load: REJECTED layer {0} of {1} [{2}] \"{3}\" ParameterID={4} ({5}) Group={6} Class={7} VerAgg={8} -- QAForLayer says this model does not have it",
                        i, layerCount, sectionLayer, efdcLayer.Name,
                        efdcLayer.Parameter == null ? 0 : (int)efdcLayer.Parameter.ID,
                        efdcLayer.Parameter?.ID, efdcLayer.Group, efdcLayer.ClassOption, efdcLayer.LayerOption);
                    // A rejected layer is logged and left out, and the method still returns true.
                    break;
                }

                dataLayer = null;
                var days = Host.TimeControl.GetTime(efdcLayer.Model.JsonInputData.RunControl.Timing.BaseDate);
                Host.GetLayerTimes(efdcLayer, days, out var timeIdx, out var time);
                // A negative time index, when the layer has no matching time, is clamped to the
                // first step.
                if (timeIdx < 0)
                {
                    timeIdx = 0;
                }

                var req = FieldRequest.FromLayer(efdcLayer, efdcLayer.Parameter.ID,
                    VerticalMode.DomainFor(efdcLayer.Parameter));

                // The habitat layer wraps efdcLayer and fetches its own data. The request built
                // above is used only by the other branch.
                if (lay.Type == LayerType.Habitat)
                {
                    var habitat = new HabitatLayer(Host.Layers.Count + 1, efdcLayer);
                    habitat.Parameter = efdcLayer.Parameter;
                    habitat.Time = time;
                    habitat.TimeIdx = timeIdx;
                    habitat.Model = Host.Model;
                    habitat.ReadIniFile(fi, sectionLayer);
                    habitat.GetData();
                    dataLayer = habitat;
                }
                else
                {
                    // When binding finds no data, the unbound efdcLayer is registered instead, so
                    // the layer still appears in the panel with no field.
                    dataLayer = ViewLayerBinding.Bind2DH(efdcLayer.Model, req, new TimeRef(time, timeIdx), dataLayer,
                        efdcLayer.ID);
                    if (dataLayer == null)
                    {
                        LimitedLogger.Log(
                            "Layout load: no data for layer {0} of {1} [{2}] \"{3}\" ParameterID={4} ({5}) -- enrolled blank",
                            i, layerCount, sectionLayer, efdcLayer.Name, (int)req.ParameterId, req.ParameterId);
                        dataLayer = efdcLayer;
                    }
                }

                if (dataLayer != null)
                {
                    // The section is read again on the object that is actually registered. The
                    // bound layer is a new object, so settings read into efdcLayer would otherwise
                    // be lost.
                    dataLayer.ReadIniFile(fi, sectionLayer);
                    dataLayer.Manager = Host.Layers;
                    // Runs after the section read because Aggregation comes from that section.
                    RestoreTimeAggregate(dataLayer, i, layerCount, sectionLayer);

                    // Biota units depend on the layer's WQ unit option; only the first unit's
                    // abbreviation is shown.
                    if (dataLayer.Parameter.ID == Parameters.Biota)
                    {
                        Units[] units = null;
                        Biota.GetUnits((WQBioUnitOptions)efdcLayer.WQOption, out units);
                        if (units != null)
                        {
                            dataLayer.LayerUnits = units[0].Abbr;
                        }
                    }
                    else if (dataLayer.Parameter.ID == Parameters.WQ_Bio_Density)
                    {
                        Units[] units = null;
                        BiotaDensity.GetUnits((WQBioUnitOptions)efdcLayer.WQOption, out units);
                        if (units != null)
                        {
                            dataLayer.LayerUnits = units[0].Abbr;
                        }
                    }

                    dataLayer.OnModifyData += _layers.EditLayerHandler;
                    dataLayer.OnViewExtent += _layers.ViewExtentHandler;
                    dataLayer.OnToggleVisibility += _layers.ToggleVisibilityHandler;
                    dataLayer.PropertiesChanged += Host.LayerControl.Layers.PropertiesChanged;
                    Host.Layers.AddLayer(dataLayer, false, true);
                }

                break;
        }

        return true;
    }

    /// <summary>
    /// Apply the time aggregation the saved layout names for
    /// <paramref name="layer"/>. When the aggregate cannot be recomputed the
    /// layer is cleared and the failure logged rather than failing the load.
    /// </summary>
    private static void RestoreTimeAggregate(EFDC_Layer layer, int i, int layerCount, string sectionLayer)
    {
        // A layer without aggregation keeps the data it was bound with.
        if (layer.Aggregation == TimeAggregationOption.None)
        {
            return;
        }

        if (TimeAggregateLayer.Fill(layer))
        {
            return;
        }

        // Degrade to a blank layer rather than failing the whole load.
        TimeAggregateLayer.Clear(layer);
        LimitedLogger.Log(
            "Layout load: could not recompute time aggregate for layer {0} of {1} [{2}] \"{3}\" -- enrolled blank",
            i, layerCount, sectionLayer, layer.Name);
    }

    /// <summary>
    /// Build a 2D composite layer from the layout section: both paired model
    /// directories plus their field layers, each bound through
    /// <see cref="ViewLayerBinding.Bind2DH"/>, registered with the layer
    /// manager. An unresolved model or base layer drops the layer rather than
    /// registering a blank one.
    /// </summary>
    private void LoadIniCompositeLayer(IniFile fi, string sectionLayer, CompositeLayer layer)
    {
        // Elapsed days since the model base date. A time control 36 hours after the base date
        // gives 1.5.
        var days = Host.TimeControl.Value.Subtract(Host.Model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;
        var timeIndex = Host.TimeControl.Index;

        layer.Model = Host.Model;
        layer.ReadIniFile(fi, sectionLayer);

        var f1 = layer.BasePath;
        var f2 = layer.SecondPath;

        if (Directory.Exists(f1) && Directory.Exists(f2))
        {
            var m1 = Host.Manager.FindModel(f1);
            var m2 = Host.Manager.FindModel(f2);

            if (m1 != null && m2 != null)
            {
                var req = FieldRequest.FromLayer(layer, layer.Parameter.ID,
                    VerticalMode.DomainFor(layer.Parameter));
                var t = new TimeRef(days, timeIndex);

                // The second model is bound only when the first returns data. A null result for
                // the second model is still assigned as the secondary layer.
                var data = ViewLayerBinding.Bind2DH(m1, req, t, null, layer.ID);
                if (data != null)
                {
                    var data2 = ViewLayerBinding.Bind2DH(m2, req, t, null, layer.ID);
                    layer.BaseLayer = (EE_Surface)data;
                    layer.SecondaryLayer = (EE_Surface)data2;
                    layer.AssignData();
                }
                else
                {
                    // Any unresolved path, model or base layer nulls the layer, so nothing is
                    // registered for this entry.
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

        if (layer != null)
        {
            layer.Manager = Host.Layers;
            layer.OnModifyData += _layers.EditLayerHandler;
            layer.OnViewExtent += _layers.ViewExtentHandler;
            layer.OnToggleVisibility += _layers.ToggleVisibilityHandler;
            Host.Layers.AddLayer(layer, false, true);
        }
    }

    /// <summary>Vector variant of <see cref="LoadIniCompositeLayer"/>.</summary>
    private void LoadIniCompositeVector(IniFile fi, string sectionLayer, CompositeVector layer)
    {
        var days = Host.TimeControl.Value.Subtract(Host.Model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;
        var timeIndex = Host.TimeControl.Index;

        layer.Model = Host.Model;
        layer.ReadIniFile(fi, sectionLayer);

        var f1 = layer.BasePath;
        var f2 = layer.SecondPath;

        if (Directory.Exists(f1) && Directory.Exists(f2))
        {
            var m1 = Host.Manager.FindModel(f1);
            var m2 = Host.Manager.FindModel(f2);

            if (m1 != null && m2 != null)
            {
                var req = FieldRequest.FromLayer(layer, layer.Parameter.ID,
                    VerticalMode.DomainFor(layer.Parameter));
                var t = new TimeRef(days, timeIndex);

                var data = ViewLayerBinding.Bind2DH(m1, req, t, null, layer.ID);
                if (data != null)
                {
                    var data2 = ViewLayerBinding.Bind2DH(m2, req, t, null, layer.ID);

                    layer.BaseLayer = (EE_Vector2D)data;
                    layer.SecondaryLayer = (EE_Vector2D)data2;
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

        if (layer != null)
        {
            layer.Manager = Host.Layers;
            layer.OnModifyData += _layers.EditLayerHandler;
            layer.OnViewExtent += _layers.ViewExtentHandler;
            layer.OnToggleVisibility += _layers.ToggleVisibilityHandler;
            Host.Layers.AddLayer(layer, false, true);
        }
    }

    /// <summary>
    /// Per-layer QA: refuse to register a layer when the bound model lacks
    /// the layer's parameter family, layer or class. The caller logs the
    /// rejection and skips the layer.
    /// </summary>
    private bool QAForLayer(EFDC_Layer lyr)
    {
        var model = Host.Model;

        // Checked first because every branch below may read Parameter.ID. A null parameter is
        // always rejected.
        if (lyr.Parameter == null)
        {
            return false;
        }

        if (lyr.Group == Group.Sediment)
        {
            if (!model.IsSedimentOn)
            {
                return false;
            }

            // The comparison is strict, so a LayerOption equal to KB passes and only larger values
            // fail. The other LayerOption and ClassOption limits below follow the same rule.
            if (lyr.LayerOption > model.KB)
            {
                return false;
            }

            if (lyr.ClassOption > model.NSXD)
            {
                return false;
            }
        }

        if (lyr.Group == Group.Diagenesis && !model.IsDiagenesisOn)
        {
            return false;
        }

        if (lyr.Group == Group.SedimentFlux && !model.IsFluxOn)
        {
            return false;
        }

        if (lyr.Group == Group.SEDZLJ && !model.IsSedimentOn)
        {
            return false;
        }

        // Chemical fate layers need the chemical fate module enabled and a
        // class index within the model's class list.
        if (lyr.Group == Group.Toxics)
        {
            if (!model.ChemFate.Enabled)
            {
                return false;
            }

            // Water-column chemical fate caps at Grid.KC; bed chemical fate
            // caps at KB.
            if (lyr.Parameter.ID == Parameters.Toxics)
            {
                if (lyr.LayerOption > model.Grid.KC)
                {
                    return false;
                }
            }
            else if (lyr.Parameter.ID == Parameters.Bed_Toxics)
            {
                if (lyr.LayerOption > model.KB)
                {
                    return false;
                }
            }

            // A model with chemical fate enabled but no class list rejects every chemical fate
            // layer, whatever its ClassOption.
            if (model.ChemFate.Classes == null)
            {
                return false;
            }

            if (lyr.ClassOption > model.ChemFate.Classes.Count)
            {
                return false;
            }
        }

        if (lyr.Group == Group.Tracer)
        {
            // Layer index caps at Grid.KC; the class index caps at the
            // tracer class count or the matching sediment class count.
            if (lyr.LayerOption > model.Grid.KC)
            {
                return false;
            }

            if (lyr.Parameter.ID == Parameters.Dye)
            {
                if (model.TracerModule.Classes == null)
                {
                    return false;
                }

                if (lyr.ClassOption > model.TracerModule.Classes.Count)
                {
                    return false;
                }
            }
            else if (lyr.Parameter.ID == Parameters.TSS)
            {
                if (!model.IsSedimentOn)
                {
                    return false;
                }

                if (lyr.ClassOption > model.NSXD)
                {
                    return false;
                }
            }
            else if (lyr.Parameter.ID == Parameters.SED)
            {
                if (!model.IsSedimentOn)
                {
                    return false;
                }

                if (lyr.ClassOption > model.NSED)
                {
                    return false;
                }
            }
            else if (lyr.Parameter.ID == Parameters.SND)
            {
                if (!model.IsSedimentOn)
                {
                    return false;
                }

                if (lyr.ClassOption > model.NSND)
                {
                    return false;
                }
            }
        }

        if (lyr.Group == Group.Hydrodynamics)
        {
            if (lyr.LayerOption > model.Grid.KC)
            {
                return false;
            }

            // Hydrodynamic class options up to and including 3 pass; anything above is rejected.
            if (lyr.ClassOption > 3)
            {
                return false;
            }
        }

        if (lyr.Group == Group.WaterQuality)
        {
            if (!model.IsWaterQualityOn)
            {
                return false;
            }

            if (lyr.LayerOption > model.Grid.KC)
            {
                return false;
            }

            if (lyr.ClassOption > model.WQModule.NWQV)
            {
                return false;
            }
        }

        if (lyr.Group == Group.WaterQuality)
        {
            if (!model.IsWaterQualityOn)
            {
                return false;
            }

            if (model.WQModule.ISRPEM <= 0)
            {
                return false;
            }
        }

        if (lyr.Group == Group.LPT)
        {
            if (!model.IsLPTOn)
            {
                return false;
            }
        }

        if (lyr.Group == Group.Waves)
        {
            if (!model.IsWaveOn)
            {
                return false;
            }
        }

        if (lyr.Group == Group.Shellfish)
        {
            if (!model.IsShellfishFarmOn)
            {
                return false;
            }
        }

        if (lyr.Group == Group.PropWash)
        {
            if (!model.IsPropWashOn)
            {
                return false;
            }

            // Ship layers are bound per ship (ClassOption carries the ship
            // index) -- the layout entry is stale once the prop-wash output
            // changed the ship set.
            if (lyr.Parameter.ID == Parameters.PropWashMesh)
            {
                // A model with no PropWash object yields null here, and the layer is rejected the
                // same way as with an empty ship list.
                var ships = model.PropWash?.GetShipsWithOutputMesh();
                if (ships == null || ships.Count == 0)
                {
                    return false;
                }

                // Only a non-negative ClassOption is range-checked, and negative values pass. With
                // 3 ships, a ClassOption of 2 is accepted and 3 is rejected.
                if (lyr.ClassOption >= 0 && lyr.ClassOption >= ships.Count)
                {
                    return false;
                }
            }
        }

        if (lyr.Group == Group.Cyclone)
        {
            if (!model.IsCycloneOn)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Load the saved Rose frames: one per <c>Rose_{N}</c> section in the
    /// layout, gated on the host's model carrying the source rose-object
    /// (cell / wind series) and on an open source layer.
    /// </summary>
    private void LoadIniRose(IniFile fi, string Section)
    {
        try
        {
            var roseCount = fi.ReadInteger(Section, "RoseCount", 0);
            // With no saved roses the method returns before Clear, so roses already open are kept.
            if (roseCount == 0)
            {
                return;
            }

            Host.Roses.Clear();

            for (var k = 0; k < roseCount; k++)
            {
                var sec = Section + "." + $"Rose_{k + 1}";
                var objtype = fi.ReadString(sec, "ObjType", "");

                // Resolve the source rose-object (cell / wind series). Null on
                // missing data.
                object objectx = null;
                if (objtype == "Cell")
                {
                    var cid = fi.ReadInteger(sec, "CellID", -1);
                    // CellID is 1-based: an ID of 1 maps to Cells[0]. With 100 cells, IDs 1
                    // through 100 resolve and 101 is skipped.
                    if (cid >= 1 && cid - 1 < Host.Model.Grid.Cells.Count)
                    {
                        objectx = Host.Model.Grid.Cells[cid - 1];
                    }
                }
                else if (objtype == "Wind")
                {
                    var wid = fi.ReadInteger(sec, "SeriesID", -1);
                    // SeriesID is 0-based, unlike CellID above.
                    if (wid >= 0)
                    {
                        // A model without a wind module or series list leaves the rose unresolved,
                        // so it is skipped.
                        if (Host.Model.WindModule?.WSER != null && wid < (Host.Model.WindModule?.WSER?.Count ?? 0))
                        {
                            objectx = Host.Model.WindModule.WSER[wid];
                        }
                    }
                }

                // A rose whose cell or series no longer exists in the model is skipped silently.
                if (objectx == null)
                {
                    continue;
                }

                var layeroption = fi.ReadInteger(sec, "LayerOption", 0);
                var begin = fi.ReadDouble(sec, "Begin", 0d);
                var end = fi.ReadDouble(sec, "End", 0d);

                // Look up the source layer the rose pulls from.
                var lyr = FindRoseSourceLayer(objectx, layeroption);
                // A rose with no open source layer is not created.
                if (lyr != null)
                {
                    var f = new RoseFrame(Host.Model, objectx, layeroption, Host.Manager.TimeArray.Tolerance,
                        begin, end);
                    // A frame with no data is disposed instead of being added, so it holds no
                    // resources.
                    if (!f.HasData)
                    {
                        f.Dispose();
                    }
                    else
                    {
                        // The saved control state is applied before FitToContent, so the frame's
                        // final size comes from its content.
                        fi.ReadControl(f, sec, "CTL");
                        f.FitToContent();
                        Host.Roses.Add(f, null, lyr);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // A failure while loading roses is reported here and does not reach the outer handler,
            // so the rest of the layout load continues.
            IODiagnostic.Instance.SetText("Loading Wind Rose... " + e.Message, true);
        }
    }

    /// <summary>
    /// Find the open layer a rose plots against. For a cell rose: the
    /// hydrodynamics layer with the matching layer option, else the first
    /// hydrodynamics layer. For a wind rose: the first wind station layer.
    /// </summary>
    private object FindRoseSourceLayer(object roseObject, int layerOption)
    {
        object firstPhysics = null;
        foreach (var candidate in Host.Layers.Layers)
        {
            if (roseObject is Cell && candidate is EFDC_Layer layer && layer.Group == Group.Hydrodynamics)
            {
                if (layer.LayerOption == layerOption)
                {
                    return layer;
                }

                // Only the first hydrodynamics layer is remembered. An exact LayerOption match
                // later in the list still wins because it returns at once.
                firstPhysics ??= layer;
            }
            // Wind rose plots go against the wind station layer; accept the
            // first wind layer in the open-layers list.
            else if (roseObject is EVRALIX.EFDC.BoundaryConditions.WindDataSeries
                     && candidate is StationLayer station
                     && station.Parameter?.ID == Parameters.WindStation)
            {
                return station;
            }
        }

        // Null when a cell rose has no hydrodynamics layer open, or a wind rose has no wind
        // station layer open.
        return firstPhysics;
    }

    /// <summary>
    /// Compare the saved Projection + CoordSysOpt against the bound model.
    /// Used by the ReadIniFile/LoadIniFile entries to decide whether to
    /// restore camera/view state (same coord sys) or leave the current
    /// values intact (different coord sys).
    /// </summary>
    private bool IsSameCoordSys(IniFile fi, string section)
    {
        var fileProj = (fi.ReadString(section, "Projection", "") ?? "").Trim();
        var fileOpt = fi.ReadInteger(section, "CoordSysOpt", -1);
        var modelProj = Host.ViewCoordSys?.WKT?.Trim() ?? string.Empty;
        var liveOpt = (int?)(Host.Model?.JsonInputData.CoordinateSystems.Horizontal.Option) ?? -1;

        // A live horizontal option of 0 counts as a match whatever the file holds, so camera and
        // view are always restored for such models. A missing model gives -1 and falls through to
        // the string test.
        if (liveOpt == 0)
        {
            return true;
        }

        // Projections compare after trimming and ignoring case. A file without a CoordSysOpt key
        // reads as -1 and is accepted on the projection alone. Two empty projections, from a file
        // with no Projection key and a host with no view coordinate system, also count as equal.
        return string.Equals(fileProj, modelProj, StringComparison.OrdinalIgnoreCase)
               && (fileOpt == -1 || fileOpt == liveOpt);
    }

    /// <summary>
    /// Without a spatial reference, transform the loaded Viewer bounds onto
    /// the host's screen camera; then set the viewer's view to the surface.
    /// </summary>
    private void ApplyViewerBoundsToScreen()
    {
        if (!Host.SpatialRef)
        {
            // Only without a spatial reference are the viewer bounds mapped through ToViewer and
            // copied to the camera. With one, the loaded bounds are used as they stand.
            Host.Viewer.Bounds = Host.Viewer.Bounds.Transform(Host.ToViewer);
            Host.SyncCameraFromViewer();
        }

        // Runs on every call, even when the bounds were not restored because the coordinate
        // systems differ.
        Host.Viewer.SetView(Host.ViewSurface.ClientRectangle);
    }

    /// <summary>
    /// Restore the saved Edit / Copy panels; shared by ReadIniFile and
    /// LoadIniFile.
    /// </summary>
    private void ReadEditPanels(IniFile fi, string section)
    {
        fi.ReadControl(Host.EditCellPanel, section, "EditCell.CTL");
        if (Host.EditCellPanel.Visible)
        {
            Host.EditCellPanel.Invalidate();
        }

        fi.ReadControl(Host.CopyCellPanel, section, "CopyCell.CTL");
        if (Host.CopyCellPanel.Visible)
        {
            Host.CopyCellPanel.Invalidate();
        }
    }

    /// <summary>
    /// Restore the saved CellInfo panel + seed the host's selection from the
    /// layout's <c>SelectCell.ID</c> entry; shared by ReadIniFile and
    /// LoadIniFile.
    /// </summary>
    private void ReadCellInfo(IniFile fi, string section)
    {
        fi.ReadControl(Host.CellInfoLabel, section, "CellInfo.CTL");
        if (Host.CellInfoLabel.Visible)
        {
            var selectcellid = fi.ReadInteger(section, "SelectCell.ID", -1);
            if (selectcellid >= 1 && Host.Selection != null && selectcellid <= Host.Model.Grid.Cells.Count)
            {
                Host.Selection.Clear();
                // The saved ID is 1-based, matching the grid cell ID written as SelectCell.ID. The
                // writer stores -1 when the selection holds no grid cell.
                var cell = Host.Model.Grid.Cells[selectcellid - 1];
                Host.Selection.Add(cell);
                Host.ShowCellInfo();
                Host.CellInfoLabel.Invalidate();
            }
            else
            {
                // A missing key or -1 means no cell was selected, so the label is hidden even
                // though its saved state was visible.
                Host.CellInfoLabel.Visible = false;
            }
        }
    }
    #endregion
}
