/*
 * Shows a model grid as a cell map in an OpenGL control, with toolbars for viewing, grid editing
 * and MPI domain decomposition. The constructor binds toolbar icons, builds a Map2DViewHost that
 * gets its scene from BuildScene and SyncScene and sends unclaimed mouse input to the legacy
 * handlers, and ties the layer panel to m_layers through a layer tree. Setup happens in the form's
 * Load, and only after the GL control has raised its own Load and set gl_loaded: it builds the
 * sub-domain list, adds one CellMap layer, fits the viewer bounds with an axis-label gutter and
 * picks a label step. The scene's layer stack is regenerated from m_layers by RebuildSceneLayers
 * whenever layers change or are reordered, with cut lines placed last. Display toggles read and
 * write the CellMapDisplayOptions.Session object rather than fields of this form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Windows;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;

using EfdcModel = EVRALIX.EFDC.Model;

namespace EVRALIX.EE
{
    public partial class frmCellMap : EVRALIX.Common.frmBase, EVRALIX.Interfaces.IFormInputUpdater
    {
        //
        // Private declarations
        //

        protected EVRALIX.EFDC.ModelManager m_manager;      // manages all models used
        /// <summary>
        /// Assigned here directly by the Manager setter and again in Load from the manager's active
        /// model, so those paths skip the Model setter's coordinate-system setup.
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;               // pointer to active model
        /// <summary>
        /// Parent cast with "as"; null when the parent form is not a frmMain.
        /// </summary>
        private readonly frmMain m_main;
        /// <summary>
        /// The layer tree, its selection and the projection that mirrors m_layers into the tree are
        /// created together in the constructor and passed to layerControl1.Bind.
        /// </summary>
        private EVRALIX.Visualization.Composition.LayerTree m_layerTree;
        private EVRALIX.Visualization.Composition.LayerTreeSelection m_treeSelection;
        private EVRALIX.Common.ViewLayers.LayerTreeProjection m_treeProjection;

        // ViewLayers and legacy-only modes.
        // m_layers is intentionally created with viewer=null so its DrawAll path
        // cannot touch GL. Rendering comes from the temporary CellMap->MapScene adapters.
        protected EVRALIX.Common.ViewLayers.LayerManager m_layers = new EVRALIX.Common.ViewLayers.LayerManager(null);
        protected EVRALIX.Common.Enums.DrawMode m_draw;
        protected bool m_view_changed;                                           // true if view changed
        protected bool m_addpoint = false;                                       // true if adding points

        protected EVRALIX.Common.Geometry.Polyline3D m_poly = new EVRALIX.Common.Geometry.Polyline3D();
        protected EVRALIX.Common.Geometry.Point3D m_last = new EVRALIX.Common.Geometry.Point3D(0, 0, 0);     // last click
        protected EVRALIX.Common.Geometry.Point3D m_current = new EVRALIX.Common.Geometry.Point3D(0, 0, 0);  // current mouse origin in viewer coordinates
        protected EVRALIX.Common.Geometry.Point3D m_prev = new EVRALIX.Common.Geometry.Point3D(0, 0, 0);     // previous mouse location in viewer coordinates

        protected EVRALIX.Common.OpenGL.MouseMode m_active_mode = EVRALIX.Common.OpenGL.MouseMode.Select;          // current active mode
        protected EVRALIX.Common.OpenGL.MouseMode m_temp_mode = EVRALIX.Common.OpenGL.MouseMode.Select;            // temporary mode

        /// <summary>
        /// Handed to Map2DViewHost in the constructor together with glControl1.
        /// </summary>
        protected EVRALIX.Common.OpenGL.View2D m_viewer = new EVRALIX.Common.OpenGL.View2D();
        /// <summary>
        /// Grid-index extent, 0..IC by 0..JC, filled by the Manager setter and transformed there
        /// into viewer bounds.
        /// </summary>
        protected EVRALIX.Bounds m_bounds = new EVRALIX.Bounds();
        protected ContextMenuStrip m_menu = new ContextMenuStrip();             // popup menu
        protected EVRALIX.EE_Selection m_selection = new EVRALIX.EE_Selection();
        protected int m_sel_tol = 4;                                            // selection tolerance
        protected int m_snap_size = 2;                                          // snap size, cells
        /// <summary>
        /// Both set by the Model setter: _coordSys for any model, _toUtm only for UTM models, so
        /// for a non-UTM model _toUtm keeps whatever value it had before.
        /// </summary>
        protected ProjNet.CoordinateSystems.CoordinateSystem _coordSys;
        protected ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation _toUtm;
        protected int m_view_opt;
        /// <summary>
        /// m_topStrips are joined onto the top panel row in this order; m_toolStrips adds
        /// tspMpiTools and is the set whose image size tspView2D_SetIcons rescales.
        /// </summary>
        private System.Windows.Forms.ToolStrip[] m_topStrips;
        private System.Windows.Forms.ToolStrip[] m_toolStrips;
        // View affordances are a session-only user preference.
        private readonly CellMapDisplayOptions m_display = CellMapDisplayOptions.Session;
        /// <summary>
        /// Each of these five flags passes straight through to m_display, so setting one changes
        /// the options object and not a field of this form.
        /// </summary>
        protected bool m_showgrid { get { return m_display.ShowGridLines; } set { m_display.ShowGridLines = value; } }
        protected bool m_showconn { get { return m_display.ShowConnections; } set { m_display.ShowConnections = value; } }
        protected bool m_cell_outline { get { return m_display.ShowCellOutlines; } set { m_display.ShowCellOutlines = value; } }
        protected bool m_showblock { get { return m_display.ShowBlocks; } set { m_display.ShowBlocks = value; } }
        protected bool m_showdomains { get { return m_display.ShowSubDomains; } set { m_display.ShowSubDomains = value; } }
        /// <summary>
        /// Reset to -1 whenever the view changes or the GL surface is resized.
        /// </summary>
        protected int m_glid = -1;                                              // glList ID
        /// <summary>
        /// Set by glControl1_Load; form Load, Resize and Paint all return early while it is false.
        /// </summary>
        protected bool gl_loaded = false;                                       // true if GL loaded
        protected int m_cur_layerID = 0;                                        // ID of current layer
        protected float m_delta = 0.50f;                                        // change of coordinates
        protected EVRALIX.EFDC.Cell m_cell = null;                                  // current cell
        private System.Windows.Forms.NumericUpDown nudStep = new NumericUpDown();
        protected EVRALIX.EFDC.GridBlock m_block = null;                            // current block
        protected bool m_moveblock = false;                                     // true if only moving block
        /// <summary>
        /// Created in Load as layer 0; Load also writes its StepI and StepJ label steps.
        /// </summary>
        private EVRALIX.EFDC.CellMap m_layer = null;                                // pointer to active cell map layer
        protected GripPoint m_point = null;                                     // currently selected grip point
        private GripPoint[] m_points = new GripPoint[8];                        // list of grip points
        private EVRALIX.EFDC.SubDomain m_domain = null;                             // active subdomain
        /// <summary>
        /// Refilled in Load from the nodes of the grid's MPI graph; when that graph is null the
        /// list keeps its previous contents.
        /// </summary>
        private System.Collections.Generic.List<EVRALIX.EFDC.SubDomain> m_domains = new System.Collections.Generic.List<EVRALIX.EFDC.SubDomain>();     // list of subdomains
        public System.EventHandler OnRefreshData;
        /// <summary>
        /// Wraps glControl1 and m_viewer; scene building, resizing, rendering and viewer bounds all
        /// go through it.
        /// </summary>
        private readonly EVRALIX.Common.Windows.Map2DViewHost m_view;
        /// <summary>
        /// Label font the current gutter was sized for; RefitForLabelFont compares it with the
        /// current font to decide whether to refit.
        /// </summary>
        private System.Drawing.Font m_fittedLabelFont;
        private const int LegendSwatchW = 32;
        private const int LegendRowH = 16;
        private const int LegendMargin = 8;
        private const float LegendTitleTextPx = 13.3f;
        private const float LegendRowTextPx = 10.7f;
        private const int MinDomainCells = 4;
        /// <summary>
        /// CellMaps placed in the current scene, collected by RebuildSceneLayers so their
        /// selected-cell layers can be stacked after the shared cursor layer.
        /// </summary>
        private readonly System.Collections.Generic.List<EVRALIX.EFDC.CellMap> m_sceneCellMaps = new System.Collections.Generic.List<EVRALIX.EFDC.CellMap>();
        /// <summary>
        /// Its Invalidated event repaints glControl1 (wired in the constructor); BuildScene adds
        /// this same instance to each new scene.
        /// </summary>
        private readonly EVRALIX.EFDC.CellMapLegendOverlay m_legendOverlay = new EVRALIX.EFDC.CellMapLegendOverlay();
        /// <summary>
        /// Used by BuildScene as the legend overlay's TextMeasurer.
        /// </summary>
        private readonly EVRALIX.Common.OpenGL.GdiTextRasterizer m_legendTextRasterizer = new EVRALIX.Common.OpenGL.GdiTextRasterizer();
        /// <summary>
        /// These shape-set layers are owned by the form and re-added as the same instances on every
        /// scene rebuild, so their contents survive a rebuild.
        /// </summary>
        private readonly EVRALIX.Visualization.Layers.ShapeSetLayer m_gridLineLayer = new EVRALIX.Visualization.Layers.ShapeSetLayer { Name = "Cell map grid lines" };
        private readonly EVRALIX.Visualization.Layers.ShapeSetLayer m_connLayer = new EVRALIX.Visualization.Layers.ShapeSetLayer { Name = "Cell map connections" };
        private readonly EVRALIX.Visualization.Layers.ShapeSetLayer m_blockLayer = new EVRALIX.Visualization.Layers.ShapeSetLayer { Name = "Cell map blocks" };
        private readonly EVRALIX.Visualization.Layers.ShapeSetLayer m_selectedBlockLayer = new EVRALIX.Visualization.Layers.ShapeSetLayer { Name = "Cell map selected block" };
private readonly Pen m_selectionPen = new Pen(Color.Red, 2f);
        private readonly EVRALIX.Visualization.Layers.ShapeSetLayer m_cursorLayer = new EVRALIX.Visualization.Layers.ShapeSetLayer { Name = "Cell map cursor" };
        private readonly EVRALIX.Visualization.Layers.ShapeSetLayer m_subDomainLayer = new EVRALIX.Visualization.Layers.ShapeSetLayer { Name = "Cell map sub-domains" };
        private EVRALIX.EFDC.CutDecompositionResult m_cutResult;
        /// <summary>
        /// Its Cuts layer is always the last layer added to the scene.
        /// </summary>
        private readonly EVRALIX.EFDC.CutLineSceneBridge m_cutBridge = new EVRALIX.EFDC.CutLineSceneBridge();
        private ToolTip m_subDomainTip;
        /// <summary>
        /// Its interval is SubDomainHoverDelayMs, so the tick handler first runs 1000 ms after the
        /// timer starts.
        /// </summary>
        private readonly System.Windows.Forms.Timer m_subDomainHoverTimer = new System.Windows.Forms.Timer { Interval = SubDomainHoverDelayMs };
        /// <summary>
        /// Starts at int.MinValue in both axes so the first recorded hover position differs from
        /// it.
        /// </summary>
        private Point m_lastHoverScreenPoint = new Point(int.MinValue, int.MinValue);
        private const int SubDomainHoverDelayMs = 1000; // 1 s hover before the tooltip appears
        private const int SubDomainHoverShowMs = 4000;  // tooltip visible for this long
        private EVRALIX.Common.Geometry.Point3D m_lastHoverWorldPoint;
        /// <summary>
        /// The interval equals DragCountMinMs, 150 ms; each tick runs DragCountTick.
        /// </summary>
        private readonly System.Windows.Forms.Timer m_dragCountTimer = new System.Windows.Forms.Timer { Interval = 150 };
        private const int DragCountMinMs = 150;
        private const int DragCountMaxMs = 2000;

        // Cut-line editing state.
        private int m_cutRevision;
        private int? m_selectedCutId;
        private CutSeedHit? m_selectedSeed;
        private CutCellActive m_cutHome;
        private EVRALIX.EFDC.CutDecompositionResult m_cutDragBaseline;
        private frmCutDecomp m_cutDialog;
        private CutGrip? m_cutDragEnd;
        private CutSeedHit? m_seedDrag;
        private CutReach? m_cutReach;
        private EVRALIX.Data.InputDataModels.Decomposition.CutSegment m_cutDragSegment;
        private EVRALIX.Data.InputDataModels.Decomposition.CutSegment m_cutTranslate;      // whole-cut translation in progress
        private EVRALIX.EFDC.CutDragReadout m_dragReadout;              // live counts of the preview during a drag
        private int m_cutCountedI;                                  // coords of the last live-counted preview
        private int m_cutCountedJ;
        private bool m_dragCountDue;
        private bool m_cutChanged;                                  // requires a redecompose offer
        private CutGrip? m_cutKeyEnd;                               // end under the pointer (keyboard target)
        private int m_cutMenuI;                                     // cell the right-click menu acts on
        private int m_cutMenuJ;

        private const double CutHitTolerance = 0.5;   // cell units
        private const double CutGripTolerance = 0.75; // cell units

        private StatusStrip statusStrip1;
        private ToolStripContainer toolStripContainer1;
        private ViewLayerPanel layerControl1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel tsslCoords;
        private ToolStrip tspView;
        private ToolStrip tspDisplay;
        private ToolStrip tspCells;
        private ToolStrip tspGridEdit;
        private ToolStripButton btnCellOutline;
        private ToolStrip tspMpi;
        private ToolStrip tspMpiTools;
        private ToolStripButton btnMpiTools;
        private ToolStripButton btnMpiOutlines;
        private ToolStripButton btnDomainSize;
        private ToolStripButton btnWorkDecomp;
        private ToolStripSeparator sepMpiTools;
        private ToolStripButton btnLayers;
        private ToolStripButton btnZoomExt;
        private ToolStripButton btnZoomRect;
        private ToolStripButton btnPan;
        private ToolStripDropDownButton tsbSelect;
        private ToolStripMenuItem tsmnuSelectObject;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem tsmnuClearSelection;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private EVRALIX.Controls.ObjectProperties objectProperties1;
        private ToolStripMenuItem addCellToolStripMenuItem;
        private Label lblCellInfo;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton btnShowConn;
        private ToolStripButton btnSelectBlock;
        private ToolStripButton btnGridBlock;
        private ToolStripButton btnTrim;
        private ToolStripButton btnGirdLines;
        private ToolStripButton btnRegular;
        private ToolStripButton btnCellBlocks;
        private ToolStripButton btnSelectCell;
        private ToolStripLabel toolStripLabel2;
        private ToolStripComboBox cbxView;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnLegend;
        private ToolStripButton btnResize;
        private ToolStripButton btnOptions;
        private ToolStripButton btnDecomp;
        private ToolStripDropDownButton ddbMethod;
        private ToolStripMenuItem mniMethodStructured;
        private ToolStripMenuItem mniMethodCutLines;
        private ToolStripSeparator sepMethod;
        private ToolStripButton btnSaveDecomp;
        private ToolStripButton btnLoadDecomp;
        private EVRALIX.Common.OpenGL.SafeGLControl glControl1;
        private ToolStripButton btnEdit;
        private ToolStripButton btnCutLines;
        private ToolStripButton btnDrawCutLine;
        private ToolStripButton btnCutSettings;

        #region properties

        public EVRALIX.EFDC.Model Model
        {
            get { return m_model; }
            // Setting a non-null model rebuilds _coordSys from the input's UTM zone and option;
            // null leaves _coordSys and _toUtm unchanged.
            set
            {
                m_model = value;
                if (m_model != null) {
                    _coordSys = EVRALIX.Common.Mapping.Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone,
                                       (m_model.JsonInputData.CoordinateSystems.Horizontal.Option == EVRALIX.Common.Mapping.CoordSysOpt.UTM));
                    if (m_model.JsonInputData.CoordinateSystems.Horizontal.Option == EVRALIX.Common.Mapping.CoordSysOpt.UTM) {
                        // The zone for the UTM target is read from the grid, not from the input
                        // data's coordinate-system block.
                        int zone = m_model.Grid.UtmZone;
                        // The sign of the zone picks the hemisphere: zone -17 gives WGS84_UTM(17,
                        // false) for south, zone 17 gives WGS84_UTM(17, true) for north.
                        var utmCoord = ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(zone),
                                       (zone > 0) ? true : false);
                        var transform = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();
                        _toUtm = transform.CreateFromCoordinateSystems(_coordSys, utmCoord);
                    }
                }
            }
        }

        public EVRALIX.EFDC.ModelManager Manager
        {
            get { return m_manager; }
            set
            {
                m_manager = value;
                // Acts only when the manager has an active model; it then adopts that model and
                // fits the viewer to the whole grid, e.g. IC=120, JC=80 gives index bounds 0..120
                // by 0..80 before transformation to viewer space.
                if (m_manager != null && m_manager.ActiveModel != null) {
                    m_model = (EfdcModel)m_manager.ActiveModel;
                    m_bounds.SetLimX(0, m_model.Grid.IC);
                    m_bounds.SetLimY(0, m_model.Grid.JC);
                    EVRALIX.Bounds bounds = m_bounds.Transform(m_view.ToViewer);
                    m_view.SetViewerBounds(bounds);
                }
            }
        }
# endregion

        /// <summary>
        /// Order matters: controls must exist before icons are bound and m_view wraps glControl1,
        /// and m_view must exist before Manager is assigned because the Manager setter calls
        /// m_view.SetViewerBounds.
        /// </summary>
        public frmCellMap(System.Windows.Forms.Form parent, EVRALIX.EFDC.ModelManager manager, bool mdiChild = true)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            EVRALIX.Common.Graphics.Icons.Bind(this, new (Component, string)[] {
                (btnMpiTools, "mpi-settings"),
                (btnMpiOutlines, "mpi-domains"),
                (btnDomainSize, "cell-area"),
                (btnWorkDecomp, "work-decomposition"),
                (btnLayers, "layers"),
                (btnZoomExt, "zoom-extents"),
                (btnZoomRect, "zoom-rect"),
                (btnPan, "pan"),
                (btnSelectCell, "cursor"),
                (btnSelectBlock, "select-rect"),
                (btnEdit, "edit-polygon"),
                (btnCutLines, "move-point"),
                (btnDrawCutLine, "draw-polyline"),
                (btnCutSettings, "options"),
                (btnRegular, "regularize-grid"),
                (btnGirdLines, "grid-lines"),
                (btnCellBlocks, "cell-blocks"),
                (btnShowConn, "show-connections"),
                (btnCellOutline, "cell-outline"),
                (btnLegend, "legend"),
                (tsbSelect, "edit-cell"),
                (btnGridBlock, "grid-block"),
                (btnTrim, "trim-grid"),
                (btnResize, "resize-grid"),
                (btnDecomp, "domain-decomposition"),
                (btnLoadDecomp, "folder-open"),
                (btnSaveDecomp, "save-decomposition"),
                (btnOptions, "options"),
            });
            m_topStrips = new[] { tspCells, tspDisplay, tspGridEdit, tspMpi, tspView };
            m_toolStrips = new[] { tspCells, tspDisplay, tspGridEdit, tspMpi, tspView, tspMpiTools };
            // Mouse input that the host's tools don't take falls through CellMapPassthroughTool to
            // the Legacy2DMouseDown/Move/Up handlers; CanChangeView refuses view changes while
            // this window is an MDI child that is not the active one.
            m_view = new EVRALIX.Common.Windows.Map2DViewHost(glControl1, m_viewer) {
                SceneFactory = BuildScene,
                SyncScene = SyncScene,
                FallbackTool = new CellMapPassthroughTool(
                    left => Legacy2DMouseDown(glControl1, left),
                    move => Legacy2DMouseMove(glControl1, move),
                    up => Legacy2DMouseUp(glControl1, up)),
                CanChangeView = () => MdiParent == null || MdiParent.ActiveMdiChild == this,
            };
            // Any view change discards the cached display list id.
            m_view.ViewChanged += (s, e) => { m_glid = -1; };
            // Lets the user drag the cell-info label around inside the form.
            EVRALIX.Common.SystemHelpers.ControlDragMover.Attach(lblCellInfo);
            m_layerTree = new EVRALIX.Visualization.Composition.LayerTree();
            m_treeSelection = new EVRALIX.Visualization.Composition.LayerTreeSelection(m_layerTree);
            m_treeProjection = new EVRALIX.Common.ViewLayers.LayerTreeProjection(m_layers, m_layerTree);
            layerControl1.Bind(m_layerTree, m_treeSelection, m_treeProjection);
            layerControl1.Layers = m_layers;
            layerControl1.OnSelect += LayerControl_SelectLayer;

            m_main = parent as frmMain;
            if (mdiChild)                       // is this a MDI child or free-standing?
                MdiParent = parent;

            Manager = manager;
            // Value is set before the handlers are attached, so NudStep_ValueChanged does not run
            // for this initial value.
            nudStep.Value = 1;
            nudStep.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NudStep_KeyDown);
            nudStep.ValueChanged += new System.EventHandler(this.NudStep_ValueChanged);
            nudStep.Minimum = 1;
            // Needs m_model set by the Manager assignment above; the upper limit is the larger
            // grid dimension, e.g. IC=120, JC=80 gives 120.
            nudStep.Maximum = Math.Max(m_model.Grid.IC, m_model.Grid.JC);
            // The step box is placed on the display strip directly after toolStripLabel1.
            tspDisplay.Items.Insert(tspDisplay.Items.IndexOf(toolStripLabel1) + 1, new ToolStripControlHost(nudStep));
            btnZoomRect.Visible = false;
            m_legendOverlay.Invalidated += (s, e) => glControl1.Invalidate();
            // Timers and the tooltip are registered with components so they are disposed with the
            // form.
            components.Add(m_dragCountTimer);
            m_dragCountTimer.Tick += new EventHandler(DragCountTick);
            m_subDomainTip = new ToolTip(components);
            components.Add(m_subDomainHoverTimer);
            m_subDomainHoverTimer.Tick += SubDomainHoverTick;
            glControl1.MouseLeave += glControl1_MouseLeave;
            glControl1.Invalidate();
        }

        #region form events

        private void frm_CellMap_Load(object sender, EventArgs e)
        {
            // If the GL control has not raised its Load yet, the form is left without layers or a
            // fitted view.
            if (!gl_loaded) { return; }

            KeyPreview = true;
            int nLayers = 0;
            m_model = (EfdcModel)m_manager.ActiveModel;          // get active model
            if (m_model == null) { return; }
            var grid = m_model.Grid;
            // The MPI sub-domain graph is recomputed from the grid's current decomposition on
            // every load and stored back on the grid.
            grid.MpiGraph = grid.GetDcompSubDomains(grid.Decomp);
            var Graph = grid.MpiGraph;
            if (Graph != null) {
                m_domains.Clear();
                m_domains.AddRange(Graph.nodes);
            }

            // create cell map image layer
            int layerNumber = 0;
            // AddLayer overwrites the ID with the layer's position in m_layers, which is 0 for the
            // first layer.
            m_layer = new EVRALIX.EFDC.CellMap(layerNumber, m_model);
            AddLayer(m_layer, m_layer.Name);
            ApplyDisplayToLayers();
            SyncDisplayToolbar();
            layerControl1.LayerIndex = 0;
            RecomputeCutDecomposition();
            SyncMethodButton();
            Text = ToString();
            nLayers++;

            // Viewer bounds come from the selected layer's bounds in viewer space plus the label
            // gutter, after which the host initializes.
            if (nLayers > 0) {
                m_cur_layerID = (layerControl1.SelectedLayer as EVRALIX.EFDC_Layer).ID;
                EVRALIX.Bounds bounds = (layerControl1.SelectedLayer as EVRALIX.EFDC_Layer).Bounds;
                m_view.SetViewerBounds(WithLabelGutter(bounds.Transform(m_view.ToViewer)));
                m_view.Initialize();
            }
            tspView2D_SetIcons();

            // set initial cell step size based on number of columns and rows
            int maxStep = int.MinValue;
            using (Bitmap bmp = new Bitmap(1, 1)) {
                using (Graphics graphics = Graphics.FromImage(bmp)) {
                    var tSize = graphics.MeasureString(m_model.Grid.IC.ToString(), glControl1.Font);
                    maxStep = Math.Max(maxStep, (int)(m_model.Grid.IC / (glControl1.Width / (float)tSize.Width) + 1));
                    m_layer.StepI = maxStep;

                    tSize = graphics.MeasureString(m_model.Grid.JC.ToString(), glControl1.Font);
                    maxStep = Math.Max(maxStep, (int)(m_model.Grid.JC / (glControl1.Height / (float)tSize.Height) + 1));
                    m_layer.StepJ = maxStep;
                }
            }
            // Clamped to at least 1; assigning nudStep.Value now raises ValueChanged, since the
            // handler is attached.
            if (maxStep < 1) { maxStep = 1; }
            nudStep.Value = maxStep;
            layerControl1.Control = glControl1;
            layerControl1.Layers = m_layers;

            // Subscribed after the initial AddLayer, so that first layer does not reach these
            // handlers.
            m_layers.OnChanged += new EventHandler<EventArgs>(this.OnLayerChanged);
            m_layers.OnLayerListChanged += new EventHandler(OnLayerOrderChanged);
            layerControl1.Caption = "Model List";
            layerControl1.SingleView = true;

            lblCellInfo.Visible = false;

            // A view option outside the combo's range throws here and leaves the selection
            // unchanged.
            try {
                cbxView.SelectedIndex = m_view_opt;
            } catch (Exception) { } // set to show entire grid

            SyncDomainSizeButtonEnabled();
        }

        /// <summary>
        /// Removes every EFDC_Layer that belongs to the given model and closes the window only if
        /// no EFDC_Layer of another model remains; other layer types do not keep it open.
        /// </summary>
        public void CloseModel(EVRALIX.EFDC.Model model)
        {
            bool mapClosed = true;

            // Walks backward so RemoveAt does not shift layers that are still to be checked.
            for (int id = m_layers.Count - 1; id >= 0; id--) {
                if (m_layers[id] is EVRALIX.EFDC_Layer) {
                    if ((m_layers[id] as EVRALIX.EFDC_Layer).Model == model) {
                        m_layers.RemoveAt(id);               // remove layers for this model
                    } else {
                        mapClosed = false;
                    }
                }
            }
            if (mapClosed) { Close(); }
        }
        #endregion

        #region private procedures

        /// <summary>
        /// The ID is the position the layer takes in m_layers, so IDs match indices only while
        /// layers are only appended.
        /// </summary>
        private void AddLayer(EVRALIX.Common.ViewLayers.Layer layer, string name)
        {
            layer.ID = m_layers.Count;
            layer.Name = name;
            m_layers.AddLayer(layer, true, true);
            layerControl1.Layers = m_layers;
        }

        private void tspView2D_SetIcons()
        {
            foreach (System.Windows.Forms.ToolStrip tsp in m_toolStrips) {
                // Image size is twice the form font height less the strip's vertical margin,
                // measured before the margin is zeroed; font height 13 and a 3+3 margin gives 20
                // px.
                int imgHeight = (base.FontHeight * 2) - tsp.Margin.Vertical;
                tsp.Margin = new Padding(0, 0, 0, 0);
                tsp.AutoSize = false;
                tsp.ImageScalingSize = new Size(imgHeight, imgHeight);
                tsp.ResumeLayout();
                tsp.AutoSize = true;
            }
            EVRALIX.Common.Graphics.Icons.Refresh(this);     // may have been called before views were loaded
            // The combo is widened before the strips are arranged, because arranging uses each
            // strip's preferred width.
            FitViewComboWidth();
            ArrangeTopToolStrips();
        }

        // Widens the view combo to its longest item plus the drop-down button.
        private void FitViewComboWidth()
        {
            // Longest item 90 px plus a 17 px scroll bar and 12 px gives 119 px; an empty combo
            // keeps its width.
            int width = 0;
            foreach (object item in cbxView.Items) {
                width = Math.Max(width, TextRenderer.MeasureText(item.ToString(), cbxView.Font).Width);
            }
            if (width == 0) { return; }
            cbxView.Width = width + SystemInformation.VerticalScrollBarWidth + 12;
        }

        // Joins the top strips onto one panel row, left to right.
        private void ArrangeTopToolStrips()
        {
            var panel = toolStripContainer1.TopToolStripPanel;
            // Each strip starts at the previous strip's right edge, beginning 3 px from the left.
            int x = 3;
            foreach (var tsp in m_topStrips) {
                panel.Join(tsp, new Point(x, 0));
                x += tsp.PreferredSize.Width;
            }
        }

        /// <summary>
        /// Rebuilds the scene layers if a scene exists, refits the viewer to all layers plus the
        /// label gutter, then runs the resize path, which does nothing before GL has loaded.
        /// </summary>
        public void OnLayerChanged(object sender, EventArgs e)
        {
            layerControl1.Layers = m_layers;
            if (m_view.Scene != null)
                RebuildSceneLayers(m_view.Scene.Layers);
            EVRALIX.Bounds boundary = m_layers.Bounds.Transform(m_view.ToViewer);
            m_view.SetViewerBounds(WithLabelGutter(boundary));
            glControl1_Resize(sender, e);
        }

        /// <summary>
        /// Reordering only changes stacking, so the scene is rebuilt and repainted without
        /// refitting the view.
        /// </summary>
        private void OnLayerOrderChanged(object sender, EventArgs e)
        {
            if (m_view.Scene == null)
                return;

            RebuildSceneLayers(m_view.Scene.Layers);
            glControl1.Invalidate();
        }

        private void LayerControl_SelectLayer(object sender, EventArgs e)
        {
            glControl1.Invalidate();
        }
        # endregion

        # region glControl events

        // glControl1_Load
        //
        // Loads the OpenGL control
        //
        private void glControl1_Load(object sender, EventArgs e)
        {
            gl_loaded = true;
            EVRALIX.Common.SystemHelpers.GLSurface.Attach(glControl1);
        }

        private void glControl1_Resize(object sender, EventArgs e)
        {
            if (!gl_loaded) { return; }
            m_glid = -1;
            m_view.HandleSurfaceResize();
        }

        /// <summary>
        /// Called by m_view as its SceneFactory; the scene gets no legacy viewer and shares the
        /// controller's overlays and selection. The legend's visibility is taken from btnLegend at
        /// build time.
        /// </summary>
        private EVRALIX.Visualization.Rendering.MapScene BuildScene(EVRALIX.Visualization.Rendering.Camera2D camera)
        {
            var scene = new EVRALIX.Visualization.Rendering.MapScene(camera, null, m_view.Controller.Overlays, m_view.Controller.Selection);
            RebuildSceneLayers(scene.Layers);
            m_legendOverlay.TextMeasurer = m_legendTextRasterizer;
            m_legendOverlay.Visible = btnLegend.Checked;
            m_legendOverlay.Placement = EVRALIX.Visualization.Overlays.OverlayPlacement.At(
                EVRALIX.Visualization.Overlays.OverlayAnchor.BottomLeft, 10, 10);
            scene.Overlays.Add(m_legendOverlay);
            return scene;
        }

        /// <summary>
        /// Clears the collection and re-adds it bottom to top: grid lines, then for each CellMap in
        /// m_layers its map, labels and show-cell layers, then connections, blocks, cursor, each
        /// CellMap's selected-cell layer, selected block, sub-domains and cuts. Layers that are not
        /// CellMaps are skipped.
        /// </summary>
        private void RebuildSceneLayers(EVRALIX.Visualization.Layers.LayerCollection layers)
        {
            // LayerCollection exposes no Clear(); remove the (small)
            // rebuilt layer set item by item before re-adding it.
            while (layers.Count > 0)
                layers.Remove(layers[layers.Count - 1]);
            m_sceneCellMaps.Clear();
            layers.Add(m_gridLineLayer);
            foreach (var item in m_layers) {
                if (!(item is EVRALIX.EFDC.CellMap cellMap))
                    continue;

                m_sceneCellMaps.Add(cellMap);
                layers.Add(cellMap.MapLayer);
                layers.Add(cellMap.LabelLayer);
                layers.Add(cellMap.ShowCellLayer);
            }
            layers.Add(m_connLayer);
            layers.Add(m_blockLayer);
            layers.Add(m_cursorLayer);
            foreach (var cellMap in m_sceneCellMaps)
                layers.Add(cellMap.SelectedCellLayer);
            layers.Add(m_selectedBlockLayer);
            // Sub-domain borders stay last so the perimeter isn't covered
            // by an adjacent sub-domain's blocks.
            layers.Add(m_subDomainLayer);
            // Cut polylines on top of everything: a cut passes through the
            // middle of cells, so the block grid would hide them otherwise.
            layers.Add(m_cutBridge.Cuts);
        }

        // Reserves the zoom-extents margin as the axis-labels gutter,
        // sized for the fittable (detail) layer - which carries the J labels.
        private EVRALIX.Bounds WithLabelGutter(EVRALIX.Bounds bounds)
        {
            // The gutter is sized from the selected CellMap's JC, else the model's JC, else 0 when
            // neither exists.
            var cellMap = layerControl1.SelectedLayer as EVRALIX.EFDC.CellMap;
            int jc = cellMap != null ? cellMap.JC
                   : (m_model != null ? m_model.Grid.JC : 0);
            // Records the font used so RefitForLabelFont can tell later whether the gutter is
            // stale.
            m_fittedLabelFont = m_display.LabelFont;
            return EVRALIX.Common.ViewLayers.CellMapAxisLabels.ReserveGutter(
                bounds, glControl1.ClientRectangle, jc, m_display.LabelFont);
        }

        // The gutter is sized for the label text height (image); resizing that
        // image doesn't change the viewer bounds, so without this the gutter -
        // still fitted for the old font - keeps whatever overlap it had.
        private void RefitForLabelFont()
        {
            // Object.Equals treats two nulls as equal, so nothing is refitted until a font differs
            // from the one last fitted.
            if (Equals(m_fittedLabelFont, m_display.LabelFont))
                return;
            ViewFullExtent();
        }

        // glControl1_Paint
        //
        // Draw the scene
        //
        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            // Before the GL control has loaded, paint requests draw nothing.
            if (!gl_loaded) { return; }
            m_view.RenderFrame();
        }
#endregion
    }
}
