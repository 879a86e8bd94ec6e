/*
 * Sets up and drives the 2D plan-view form: the parameterless constructor binds toolbar icons,
 * creates the layer manager on the shared viewer, the rose frame host and the layer tree with its
 * selection and projection, and wires time-control and layer-list events. The parented constructor
 * chains to it, then attaches to the MDI parent and model manager and seeds the time control's
 * base date. AddControls lays out the toolbars, InitializeView fits the viewer to m_bounds and
 * adds default layers, and RefreshParameterLayers rebinds layers for one parameter at the current
 * time. GetLegendTimeString chooses the legend's time label, and Active_Mode syncs toolbar check
 * states to ActiveMode.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using EVRALIX.Visualization.Composition;
using EVRALIX.Visualization.Layers;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;

namespace EVRALIX.EE;

public partial class frmView2D : frmBase, IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
{
    protected string m_Name = "2DH View";

    protected bool _isGeographic = true;

    /// <summary>
    /// World extent of the view; InitializeView transforms it through _toViewer and copies the
    /// result into the viewer's bounds.
    /// </summary>
    protected Bounds m_bounds = new Bounds();

    /// <summary>
    /// Single viewer shared by the layer manager built in the constructor and by the
    /// surface-renderer release when the GL control's handle is destroyed.
    /// </summary>
    protected View2D m_viewer = new View2D();

    protected ViewSettings m_viewSettings = new ViewSettings();

    protected Point3D m_PtNE = new Point3D(0.0, 0.0, 0.0);

    protected Point3D m_prev = new Point3D(0.0, 0.0, 0.0);

    protected Point3D m_last = new Point3D(0.0, 0.0, 0.0);

    protected Point3D m_current = new Point3D(0.0, 0.0, 0.0);

    protected Point3D m_prevdraw = new Point3D(0.0, 0.0, 0.0);

    protected Point3D m_currentdraw = new Point3D(0.0, 0.0, 0.0);

    /// <summary>
    /// Readonly reference, so the measure path is cleared or appended in place rather than
    /// replaced.
    /// </summary>
    protected readonly List<Point3D> m_measurePath = new List<Point3D>();

    protected Point3D m_measureEnd = new Point3D(0.0, 0.0, 0.0);

    protected Polyline3D m_poly = new Polyline3D();

    /// <summary>
    /// Selection and index fields use -1 to mean nothing is selected.
    /// </summary>
    protected int m_selected_point = -1;

    protected int m_selected_poly = -1;

    protected List<Polyline3D> m_lstPoly = new List<Polyline3D>();

    /// <summary>
    /// The form starts in cell selection; the other mode fields hold the starting mode for each
    /// toolbar group.
    /// </summary>
    protected MouseMode m_active_mode = MouseMode.Select_Cell;

    protected MouseMode m_poly_menu_mode = MouseMode.DrawPolyline;

    protected MouseMode m_2dh_select_menu_mode = MouseMode.Select_Object;

    protected MouseMode m_2dh_cell_edit_mode = MouseMode.Select_Cell;

    protected MouseMode m_2dh_other_mode = MouseMode.GenPolygonFromCells;

    protected MouseMode m_temp_mode = MouseMode.Select_Cell;

    protected int m_pointindex = -1;

    protected int m_polyindex = -1;

    protected int zoom = 5;

    protected ContextMenuStrip m_menu = new ContextMenuStrip();

    protected int m_selectedcellId = -1;

    protected EE_Selection m_selection = new EE_Selection();

    protected int m_sel_tol = 4;

    private readonly ShapeSetLayer m_roseLeaderLayer = new ShapeSetLayer
    {
        Name = "Wind rose leaders"
    };

    private readonly LegacyDrawLayer m_backgroundLayer = new LegacyDrawLayer("View2D background");

    private readonly LegacyDrawLayer m_layerStackLayer = new LegacyDrawLayer("View2D layer stack");

    private readonly ShapeSetLayer m_polyPreviewShapes = new ShapeSetLayer
    {
        Name = "View2D polyline preview"
    };

    private readonly ShapeSetLayer m_stationShapes = new ShapeSetLayer
    {
        Name = "View2D weighting stations"
    };

    private readonly ShapeSetLayer m_cursorLayer = new ShapeSetLayer
    {
        Name = "View2D cursor"
    };

    private readonly EVRALIX.Visualization.Layers.Overlays.RubberBandOverlay m_rubberBand = new EVRALIX.Visualization.Layers.Overlays.RubberBandOverlay();

    private readonly EVRALIX.Visualization.Overlays.OverlayCollection m_rubberBandOverlays = new EVRALIX.Visualization.Overlays.OverlayCollection();

    private readonly EVRALIX.Visualization.Input.Tools.PanTool m_panTool = new EVRALIX.Visualization.Input.Tools.PanTool();

    private readonly EVRALIX.Visualization.Input.Tools.ZoomBoxTool m_zoomTool = new EVRALIX.Visualization.Input.Tools.ZoomBoxTool();

    /// <summary>
    /// Maps a mouse mode to its input tool; these lines leave it empty.
    /// </summary>
    private readonly Dictionary<MouseMode, EVRALIX.Visualization.Input.ITool> m_modeTools = new Dictionary<MouseMode, EVRALIX.Visualization.Input.ITool>();

    public frmView2D()
    {
        InitializeComponent();

        // Icons are bound before any layout work so that the later Icons.Refresh in AddControls
        // has bindings to rescale.
        Icons.ApplyDialogIcon(this);

        // Each tuple pairs a toolbar item with an icon key, and all of them use the default
        // palette.
        Icons.Bind(this, (btnOpenLayout, "folder-open"), (btnSaveLayout, "save"), (btnGraphics, "export-image"),
            (btn2DHLayerControl, "layers"),
            (btn2DHZoomExtent, "zoom-extents"), (btn2DHZoomPrev, "zoom-previous"), (btn2DHZoomRect, "zoom-rect"), (btn2DHPan, "pan"),
            (btn2DHPolyTool, "polyline-tool"), (btn2DHPolyTool, "polyline-tool"), (btn2DHDrawPolyline, "draw-polyline"), (btn2DHMovePoint, "move-point"),
            (btn2DHShowRiverMiles, "river-miles"),
            (btn2DHGenPolygonFromSelectedCells, "polygon-from-cells"), (btn2DHGenPolylineFromSelectedCells, "polyline-from-cells"),
            (btn2DHLoadPolylines, "polyline-load"),
            (btn2DHSelect, "select-object"), (btn2DHSelectCell, "cursor"), (btn2DHLineSelect, "select-line"),
            (btn2DHRectSelect, "select-rect"), (btn2DHPolygonSelect, "select-polygon"), (btn2DHCircleSelect, "select-circle"), (btn2DHPointFile, "point-file"),
            (btn2DHCellEdit, "info"), (btn2DHCellInfo, "info"), (btn2DHEditCell, "edit-cell"), (btn2DHCopyCell, "copy-cell"),
            (btn2DHModifySelectedCells, "modify-cells"),
            (btn2DHFillMissingValues, "fill-missing-values"), (btn2DHSmoothData, "smooth-data"), (btn2DHInterpData, "interpolate-data"),
            (btn2DHSetIJSlopes, "ij-slopes"), (btn2DHGeneralStatistics, "statistics"),
            (toolStripDropDownButton1, "timing-frames"), (btn2DHTimingFrames, "timing-frames"), (btn2DHOtherControls, "compass"),
            (btnRoseFrame, "wind-rose"), (btnMeasure, "ruler"), (btnComments, "comment"),
            (btnView2DHSettings, "view-2dh-settings"),
            (btn2DHCrossingPolylineFile, "polyline-crossing-file"), (btn2DHInsidePolygonFile, "polygon-inside-file"),
            (btn2DHShowSelectedCells, "show-selected-cells"), (btn2DHInvertSelection, "selection-invert"),
            (btn2DHSaveSelection, "selection-save"), (btn2DHLoadSelection, "selection-load"), (btn2DHSavePolylines, "polyline-save"),
            (btn2DHCriteriaSelect, "select-by-criteria"));

        // Items that remove or add data are bound with a palette that marks them as destructive or
        // positive.
        Icons.Bind(this, (btn2DHDeletePolyline, "polyline-delete", IconPalette.Destructive),
            (btn2DHInsertPoint, "insert-point", IconPalette.Positive), (btn2DHDeletePoint, "delete-point", IconPalette.Destructive),
            (btn2DHClearSelection, "selection-clear", IconPalette.Destructive),
            (btn2DHDeleteSelectedValues, "delete-values", IconPalette.Destructive),
            (btn2DHClearPolylines, "polyline-clear", IconPalette.Destructive));

        // Release the surface renderer when the GL control is destroyed.
        glControl1.HandleDestroyed += delegate
        {
            MapLayerBridge.ReleaseSurfaceRenderer(m_viewer, glControl1);
        };

        AutoScaleMode = AutoScaleMode.Inherit;

        // Field initializers have already run, so m_viewer exists when the layer manager is built
        // on it.
        m_layers = new EFDCLayerManager(m_viewer);

        m_frames = new List<TimeFrame>();

        // The rose host draws on the GL control, and when the layer list changes it drops frames
        // whose layers are no longer present.
        m_roseHost = new RoseFrameHost(glControl1);
        m_layers.OnLayerListChanged += (s, e) =>
        {
            m_roseHost.RemoveOrphans(m_layers.Layers);
        };

        // With the global time on, GetLegendTimeString takes its clamping branch against the
        // model's result times.
        timeControl1.UseGlobal = true;

        timeControl1.TimeScroll += timeControl1_TimeScroll;
        timeControl1.GlobalChecked += timeControl1_GlobalCheck;
        timeControl1.OnOption += ChangeTimeOptions;
        timeControl1.ShowReLoad = false;
        // The tree and its selection must exist before the projection and Bind; the projection
        // also needs m_layers, which is why the layer manager is created first.
        m_layerTree = new LayerTree();
        m_treeSelection = new LayerTreeSelection(m_layerTree);
        m_treeProjection = new LayerTreeProjection(m_layers, m_layerTree, ConfigureSelectionAdapter);
        layerControl1.Bind(m_layerTree, m_treeSelection, m_treeProjection);
        layerControl1.Layers = m_layers;
        layerControl1.OnSelect += LayerControl_SelectLayer;
        layerControl1.OnEditingLayer += LayerControlEditting;
        // A second handler on the same event, so after the rose orphans are removed, overlay
        // visibility is rewatched.
        m_layers.OnLayerListChanged += (s, e) =>
        {
            WatchOverlayVisibility();
        };

        // Needed for undo/redo
        KeyPreview = true;

        // Undo/redo history for this form, paired with KeyPreview so the form sees key presses
        // before its child controls do.
        m_UndoRedo = new EVRALIX.Common.SystemHelpers.UndoRedo();

        objSelecteCells.Update += SelecteCells_Update;
    }

    /// <summary>
    /// Chains to the parameterless constructor, so every icon, layer and event binding exists
    /// before the parent and manager are applied.
    /// </summary>
    public frmView2D(Form parent, ModelManager manager) : this()
    {
        m_parent = parent;

        InitLinkViewButton();

        ControlsIC();

        // The form becomes an MDI child only when the parent is an MDI container; otherwise it
        // stays a top-level form.
        if (parent.IsMdiContainer)
        {
            MdiParent = parent;
        }

        Manager = manager;

        // When no model is available after Manager is set, titles and the time control's base date
        // are left unset.
        if (m_model == null)
        {
            return;
        }

        SetTitles(m_model.ProjectTitle, m_model.RunTitle);

        // Set timecontrol base date
        timeControl1.SetBaseDate(m_model.JsonInputData.RunControl.Timing.BaseDate, m_model.JsonInputData.RunControl.Timing.StartTime);
    }

    /// <summary>
    /// Rebuilds coordinate system, grid and LPT layers in that order, then resets time to the
    /// model's begin date while keeping the current play state, and finally refreshes cell info;
    /// the model argument supplies only that begin date.
    /// </summary>
    public void UpdateModelInput(Model model)
    {
        UpdateModelCoordSys();
        UpdateGridLayers();
        UpdateLPTLayers();
        UpdateTime(true, model.JsonInputData.RunControl.Timing.DateBegin, timeControl1.Play);
        GetCellInfo(true);
    }

    public void RefreshParameterLayers(Parameters par, EVRALIX.Common.ViewLayers.Layer? skip = null)
    {
        // Does nothing until both the form and GL context are loaded and a model is present.
        if (!m_IsLoaded || !m_GlLoaded || m_model == null)
            return;

        // The GL context is made current before any layer binds data, since binding can touch GL
        // resources.
        glControl1.MakeCurrent();
        // Current time as fractional days since the base date; a value two and a half days after
        // it gives 2.5.
        var dTime = (timeControl1.Value - m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays;
        var anyRefreshed = false;

        foreach (var layer in m_layers)
        {
            // Skips layers that are not EFDC layers, the caller's own layer, and layers with no
            // parameter or a different one.
            if (layer is not EFDC_Layer el
                || ReferenceEquals(el, skip)
                || el.Parameter == null || el.Parameter.ID != par)
                continue;

            // Composite scalar and vector layers are rebuilt through GetCompareModels; every other
            // matching layer is rebound for the current time.
            switch (el)
            {
                case CompositeLayer legacyLayer:
                    GetCompareModels(legacyLayer, dTime);
                    break;
                case CompositeVector legacyLayer:
                    GetCompareModels(legacyLayer, dTime);
                    break;
                default:
                    BindLayerData(el, dTime, false, true);
                    break;
            }
            anyRefreshed = true;
        }

        // Repaints only when at least one layer was rebound, which avoids a redraw for parameters
        // nothing shows.
        if (anyRefreshed) glControl1.Invalidate();
    }

    /// <summary>
    /// Builds the toolbar and status layout: one top row holds the main toolbar followed by the
    /// time control, and the status strip sits in the bottom panel.
    /// </summary>
    private void AddControls()
    {
        // Centres the cell info label over the GL control; with an 800-pixel-wide control and a
        // 200-pixel label, the left edge is 300.
        lblCellInfo.Location = new Point((glControl1.Width - lblCellInfo.Width) / 2, (glControl1.Height - lblCellInfo.Height) / 2);

        // The cell editor sits 10 pixels below the layer control.
        objEditCell.Location = new Point(5, layerControl1.Height + 10);

        lblCellInfo.Visible = false;

        toolStripContainer1.Margin = new System.Windows.Forms.Padding(0);
        toolStripContainer1.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0);
        ToolStripPanel toolStripPanelTop = toolStripContainer1.TopToolStripPanel;

        toolStripContainer1.ContentPanel.Controls.Add(glControl1);
        toolStripContainer1.BottomToolStripPanel.Controls.Add(statusStrip1);

        // The container margin was set to zero just above, so this is twice the font height; a
        // 15-pixel font gives 30-pixel icons.
        int baseSize = FontHeight * 2 - toolStripContainer1.Margin.Vertical;

        // AutoSize is turned off so the explicit height holds while layout resumes, then turned
        // back on.
        tspView2D.AutoSize = false;
        tspView2D.Height = baseSize + tspView2D.Margin.Top + tspView2D.Margin.Bottom;
        tspView2D.ImageScalingSize = new Size(baseSize, baseSize);
        tspView2D.ResumeLayout();
        tspView2D.AutoSize = true;

        timeControl1.AutoSize = false;
        // The time control gets the same height and icon size as the main toolbar so both sit on
        // one row.
        timeControl1.Height = tspView2D.Height;
        timeControl1.ImageScalingSize = new Size(baseSize, baseSize);
        timeControl1.ResumeLayout();
        timeControl1.AutoSize = true;

        Icons.Refresh(this);

        // The top panel is emptied before the row is built, so only these two strips end up on it.
        toolStripPanelTop.Controls.Clear();
        toolStripPanelTop.Dock = DockStyle.Top;
        ToolStripPanelRow toolStripPanelRow = new ToolStripPanelRow(toolStripPanelTop)
        {
            Margin = new System.Windows.Forms.Padding(0, 2, 2, 0)
        };

        tspView2D.Location = new Point(0, 0);

        toolStripPanelRow.ToolStripPanel.Controls.Add(tspView2D);

        // Places the time control just to the right of the main toolbar, including the toolbar's
        // horizontal margin.
        timeControl1.Location = new Point(tspView2D.Left + tspView2D.Width + tspView2D.Margin.Horizontal, tspView2D.Location.Y);

        toolStripPanelRow.ToolStripPanel.Controls.Add(timeControl1);
        // Index 0 keeps the main toolbar first in the row, ahead of the time control.
        toolStripPanelRow.ToolStripPanel.Controls.SetChildIndex(tspView2D, 0);

        toolStripPanelTop.Height = tspView2D.Height;
        toolStripContainer1.Height = tspView2D.Height;

        tsslCoords.Text = "";
        tsslCoords.AutoSize = true;
        tsslStatus.Text = "";
        tsslStatus.AutoSize = true;
        // A single space rather than empty text for this label.
        tsslStatusLabel.Text = " ";

        // Layout is forced after all sizes are set so the panel and container pick up the new
        // toolbar height.
        toolStripPanelTop.PerformLayout();
        toolStripContainer1.PerformAutoScale();
        toolStripContainer1.PerformLayout();
    }

    /// <summary>
    /// Fits the viewer to the stored bounds in viewer coordinates, sizes it to the GL control's
    /// client area, sets up interaction and default layers, then adds the layer-creation menu
    /// entries.
    /// </summary>
    public void InitializeView()
    {
        var transUpd = m_bounds.Transform(_toViewer);
        m_viewer.Bounds.Assign(transUpd);

        m_viewer.SetView(glControl1.ClientRectangle, false);

        EnsureInteraction();

        AddDefaultLayers();

        glControl1.Invalidate();

        layerControl1.Location = new Point(5, 5);
        // A separator goes first; each entry below sends AddNewLayer_Click a different numeric
        // argument to tell the layer kinds apart.
        layerControl1.AddContextMenuItem("-", null, 0);
        layerControl1.AddContextMenuItem(text: "Add New Graticule/Grid Layer", handler: AddNewLayer_Click, 3);
        layerControl1.AddContextMenuItem(text: "Add New XYZ Scatter Layer", handler: AddNewLayer_Click, 4);
        layerControl1.AddContextMenuItem(text: "Add New Label Layer", handler: AddNewLayer_Click, 6);
        layerControl1.AddContextMenuItem(text: "Add New Overlay Layer", handler: AddNewLayer_Click, 5);
        layerControl1.AddContextMenuItem(text: "Add New Photo Layer", handler: AddNewLayer_Click, 11);
        layerControl1.AddContextMenuItem(text: "Add New Sediment Bed Core Layer", handler: AddNewLayer_Click, 7);
        SetToolTip();
    }

    /// <summary>
    /// Chooses the legend time text, falling back to the time control's text and then to the
    /// manager's time array whenever result times are missing.
    /// </summary>
    private string GetLegendTimeString()
    {
        string text;
        if (timeControl1.UseGlobal)
        {
            DateTime dateTime = timeControl1.Value;
            double[]? times = m_model?.Results?.Times;

            if (times == null || times.Length == 0)
            {
                text = timeControl1?.ToString();
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
                return m_manager.TimeArray.ToString();
            }

            // Result times are stored as numbers relative to the run's base date and converted to
            // dates here.
            DateTime[] array = TimeArray.ToDateTime(times, m_model.JsonInputData.RunControl.Timing.BaseDate);

            if (array == null || array.Length == 0)
            {
                text = timeControl1?.ToString();
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
                return m_manager.TimeArray.ToString();
            }

            DateTime time;
            // Times before the first result or at or after the last are clamped to that end; times
            // strictly inside the range use the time control's own text.
            if (dateTime < array[0])
            {
                time = array[0];
            }
            else if (dateTime >= array[^1])
            {
                time = array[^1];
            }
            else
            {
                return timeControl1.ToString();
            }
            TimeArray timeArray = timeControl1.TimeArray;
            // Julian arrays show days since their own base date with Precision decimals; 10.25
            // days at precision 2 gives "10.25".
            if (timeArray.IsJulian)
            {
                double days = time.Subtract(timeArray.BaseDate).TotalDays;
                return days.ToString("F" + timeArray.Precision);
            }
            return time.ToString(timeArray.Format);
        }

        // Without global time the control's text is used directly, with the manager's array as the
        // fallback.
        text = timeControl1?.ToString();
        
        if (!string.IsNullOrEmpty(text))
        {
            return text;
        }
        return m_manager.TimeArray.ToString();
    }

    /// <summary>
    /// Reflects ActiveMode in the toolbar: for each group's mode it clears that dropdown's checks,
    /// checks the matching item and copies its image onto the dropdown button.
    /// </summary>
    private void Active_Mode()
    {
        MouseMode mouseMode = ActiveMode;

        // The measure button is checked only in measure mode, and unchecked for every other mode.
        btnMeasure.Checked = mouseMode == MouseMode.Measure;

        switch (mouseMode)
        {
            case MouseMode.Pan:
                btn2DHPan.Checked = true;
                break;
            case MouseMode.DrawPolyline:
                ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
                btn2DHDrawPolyline.Checked = true;
                btn2DHPolyTool.Image = btn2DHDrawPolyline.Image;
                break;
            case MouseMode.MovePolylinePoint:
                ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
                btn2DHMovePoint.Checked = true;
                btn2DHPolyTool.Image = btn2DHMovePoint.Image;
                break;
            case MouseMode.InsertPolylinePoint:
                ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
                btn2DHInsertPoint.Checked = true;
                btn2DHPolyTool.Image = btn2DHInsertPoint.Image;
                break;
            case MouseMode.DeletePolylinePoint:
                ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
                btn2DHDeletePoint.Checked = true;
                btn2DHPolyTool.Image = btn2DHDeletePoint.Image;
                break;
            // Object selection checks and shows the single-cell select item.
            case MouseMode.Select_Object:
                ResetToolStripDropDownButtonCheck(btn2DHSelect);
                btn2DHSelectCell.Checked = true;
                btn2DHSelect.Image = btn2DHSelectCell.Image;
                break;
            case MouseMode.Select_Line:
                ResetToolStripDropDownButtonCheck(btn2DHSelect);
                btn2DHLineSelect.Checked = true;
                btn2DHSelect.Image = btn2DHLineSelect.Image;
                break;
            case MouseMode.Select_Rect:
                ResetToolStripDropDownButtonCheck(btn2DHSelect);
                btn2DHRectSelect.Checked = true;
                btn2DHSelect.Image = btn2DHRectSelect.Image;
                break;
            case MouseMode.Select_Polygon:
                ResetToolStripDropDownButtonCheck(btn2DHSelect);
                btn2DHPolygonSelect.Checked = true;
                btn2DHSelect.Image = btn2DHPolygonSelect.Image;
                break;
            case MouseMode.Select_Circle:
                ResetToolStripDropDownButtonCheck(btn2DHSelect);
                btn2DHCircleSelect.Checked = true;
                btn2DHSelect.Image = btn2DHCircleSelect.Image;
                break;
            // These modes leave every group's checks and images as they are.
            case MouseMode.Dragging:
            case MouseMode.Edit:
            case MouseMode.InterpolatePolylineAlongCrest:
            case MouseMode.DeletePolyline:
            case MouseMode.LoadPolylines:
            case MouseMode.LoadPolylinesShapeFile:
            case MouseMode.SavePolylinesShapeFile:
            case MouseMode.SavePolylineKML:
            case MouseMode.Measure:
                break;
            default:
                // Any other mode resets both groups to cell selection and restores the default
                // polyline tool icon.
                ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
                ResetToolStripDropDownButtonCheck(btn2DHSelect);
                btn2DHSelectCell.Checked = true;
                btn2DHSelect.Image = btn2DHSelectCell.Image;
                Icons.Bind(this, (btn2DHPolyTool, "polyline-tool"));
                break;
        }
    }
}
