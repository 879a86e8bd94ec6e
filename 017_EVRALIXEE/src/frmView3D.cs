/*
 * Hosts the 3D model viewer inside a form, either as an MDI child or standalone. The constructor
 * binds the toolbar icons, connects the layer tree, its selection and its projection to the layer
 * panel, hooks up the time control, and starts a 10 ms timer that drives the Z-rotation animation.
 * Color bars and map comments are drawn as overlays over the GL control; their hosts are created
 * on demand and released when the form is disposed. The coordinate helpers build ProjNet
 * transformations between the model, viewer and UTM systems, and the display step reads the model
 * system that SetModelCoordSys stores. When a rotation recording ends, its frames are encoded into
 * a video, and MakeRectangle gives the screen area of the GL control for captures.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EE;
using EVRALIX.Visualization.Composition;
using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Scene3D;
using EVRALIX.Visualization.Scene3D.Input;
using Microsoft.VisualBasic;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.ViewLayers;

namespace EVRALIX.EE
{
    public partial class frmView3D : frmBase, Interfaces.IFormTimeUpdater, IView3DLayoutHost, IViewLayoutHost, IView3DLayerFactory, IViewLayerFactory
    {
        //Class     frmView3D
        //Purpose   Sub form of frmBase for the 3D viewer and 3D tools.

        #region " Variables "

        protected string m_Name = "3D View";
        /// <summary>
        /// When true, SetDisplayCoordSys uses WGS84 geographic as the view system. When false, it
        /// uses the model's own system and resets this flag from the model's horizontal option, so
        /// a geographic model turns it back to true for the next call.
        /// </summary>
        protected bool _isGeographic = true;//Used to turn off and on UTM projection.

        protected Bounds m_bounds = new Bounds();

        //hold the 3D related pieces
        protected View3D m_viewer = new View3D();
        protected ViewSettings m_viewSettings = new ViewSettings();  // Read in.
        protected EE_Selection m_selection = new EE_Selection();
        protected int m_sel_tol = 4;
        protected bool bLoading = true;
        protected AnimateBlankingOptions m_blank = new AnimateBlankingOptions();
        protected AnimateRotationZOptions m_rotateZ = new AnimateRotationZOptions();

        private CancellationTokenSource tokenSource = new CancellationTokenSource();
        private readonly GdiTextRasterizer m_legendTextRasterizer3D = new GdiTextRasterizer();
        /// <summary>
        /// Readonly, so this list instance lasts for the life of the form; only its contents can
        /// change.
        /// </summary>
        private readonly List<Common.ViewLayers.Layer> m_sceneSnapshot = new List<Common.ViewLayers.Layer>();

        protected List<TimeFrame> m_frames;
        protected EE_Legend m_legend;
        protected bool m_mousewheel;
        protected int m_oldX;
        protected int m_oldY;
        protected bool m_MoveCellInfo;
        protected Form m_parent;
        protected EFDC.ModelManager m_manager;
        private LayerTree m_layerTree;
        private LayerTreeSelection m_treeSelection;
        private LayerTreeProjection m_treeProjection;
        private SelectionHighlightRenderer m_selectionHighlight;
        protected object m_selectedLayer;
        protected bool gl_loaded;
        protected bool m_selectObject;
        protected UnitSystem m_unit;
        /// <summary>
        /// Created and started by InitTimer in the constructor; each tick calls ProcessRotationZ.
        /// </summary>
        protected System.Windows.Forms.Timer m_timer;
        public EventHandler OnRotationZStop;
        public EVRALIX.Common.IODiagnostic diag;
        /// <summary>
        /// Folder holding the captured rotation frames. FinalizeRotationZ encodes a video only
        /// while this is non-empty, and clears it before encoding.
        /// </summary>
        private string imgPath;
        private int frameCount;
        private System.Windows.Forms.Timer resizeTimer;
        #endregion
        #region " Controls "
        private ToolStripContainer toolStripContainer1;
        private StatusStrip statusStrip1;
        private ViewLayerPanel layerControl1;
        private System.Windows.Forms.Label lblCellInfo;
        private TimeControl timeControl1;
        private System.Windows.Forms.Timer timerTracking;
        private ToolStrip tspView3D;
        private ToolStripButton btnLayers3D;
        private ToolStripSeparator toolStripSeparator21;
        private ToolStripButton btnView3DSettings;
        private ToolStripButton btnLightSettings;
        private ToolStripSeparator toolStripSeparator45;
        private ToolStripButton btnViewExtent3D;
        private ToolStripButton btn2DHPan;
        private ToolStripSeparator toolStripSeparator46;
        private ToolStripButton btnViewXY3D;
        private ToolStripButton btnViewWE3D;
        private ToolStripButton btnViewEW3D;
        private ToolStripButton btnViewSN3D;
        private ToolStripButton btnViewNS3D;
        private ToolStripSeparator toolStripSeparator47;
        private ToolStripButton btnClipI3D;
        private ToolStripButton btnClipJ3D;
        private ToolStripButton btnClipK3D;
        private ToolStripSeparator toolStripSeparator48;
        private ToolStripButton btnClip3D;
        private ToolStripButton btnRotateZ;
        /// <summary>
        /// Built here instead of by InitializeComponent, so it belongs to no tool strip until the
        /// constructor inserts it.
        /// </summary>
        private ToolStripButton btnComments3D = new ToolStripButton { Text = "Comments", DisplayStyle = ToolStripItemDisplayStyle.Image };
        private ToolStripButton btnOpenLayout;
        private ToolStripButton btnSaveLayout;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripSplitButton toolStripDropDownButton2;
        private ToolStripMenuItem btn3DTimingFrames;
        private ToolStripMenuItem btn3DOtherControls;
        private ToolStripButton btnGraphics;
        #endregion

        #region " Construction and destruction "

        public frmView3D(Form parent, EFDC.ModelManager manager) : this(parent, manager, null) { }

        public frmView3D(Form parent, EFDC.ModelManager manager, EFDC.Model model)
        {
            m_model = model;
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            // Places the button right after btnRotateZ. If btnRotateZ were not in the strip,
            // IndexOf would return -1 and the insert would go to index 0.
            tspView3D.Items.Insert(tspView3D.Items.IndexOf(btnRotateZ) + 1, btnComments3D); btnComments3D.Click += btnComments3D_Click; // the designer names no Comments button
            // Pairs each toolbar item with an icon key. The split button and its Timing Frames
            // menu item share the same key.
            Icons.Bind(this, new (Component, string)[]
            {
                (btnOpenLayout, "folder-open"),
                (btnSaveLayout, "save"),
                (btnGraphics, "export-image"),
                (btnLayers3D, "layers"),
                (btnView3DSettings, "view-3d-settings"),
                (btnLightSettings, "light-settings"),
                (btnViewExtent3D, "zoom-extents"),
                (btn2DHPan, "pan"),
                (btnViewXY3D, "view-xy"),
                (btnViewWE3D, "view-west-east"),
                (btnViewEW3D, "view-east-west"),
                (btnViewSN3D, "view-south-north"),
                (btnViewNS3D, "view-north-south"),
                (btnClipI3D, "clip-i"),
                (btnClipJ3D, "clip-j"),
                (btnClipK3D, "clip-k"),
                (btnClip3D, "clip-3d"),
                (btnRotateZ, "rotate-z"),
                (btnComments3D, "comment"),
                (toolStripDropDownButton2, "timing-frames"),
                (btn3DTimingFrames, "timing-frames"),
                (btn3DOtherControls, "compass")
            });
            // When the GL control's native handle is destroyed, the surface renderer bound to this
            // viewer and control is released with it.
            glControl1.HandleDestroyed += (s, e) => MapLayerBridge.ReleaseSurfaceRenderer(m_viewer, glControl1);

            // Inherit makes the form scale with its parent's scaling mode instead of its own.
            AutoScaleMode = AutoScaleMode.Inherit;

            // The layer manager wraps m_viewer. The selection and the projection share the one
            // LayerTree, and the panel is bound to all three before it gets the manager.
            m_layers = new EFDCLayerManager(m_viewer);
            m_layerTree = new LayerTree();
            m_treeSelection = new LayerTreeSelection(m_layerTree);
            m_treeProjection = new LayerTreeProjection(m_layers, m_layerTree, null);
            layerControl1.Bind(m_layerTree, m_treeSelection, m_treeProjection);
            layerControl1.Layers = m_layers;

            // The frame list starts empty. The time control follows the global time and has its
            // reload button hidden.
            m_frames = new List<TimeFrame>();
            timeControl1.UseGlobal = true;
            timeControl1.TimeScroll += new EventHandler(timeControl1_TimeScroll);
            timeControl1.GlobalChecked += new EventHandler(timeControl1_GlobalCheck);
            timeControl1.OnOption += new EventHandler(ChangeTimeOptions);
            timeControl1.ShowReLoad = false;
            layerControl1.OnSelect += new EventHandler(LayerControl_SelectLayer);

            // Lets the form see key events before the focused control, the GL control included,
            // does.
            KeyPreview = true;
            diag = EVRALIX.Common.IODiagnostic.Instance;
            m_parent = parent;
            ControlsIC();
            // MdiParent is set only when the parent is an MDI container; WinForms throws if it is
            // given a form that is not one.
            if (parent.IsMdiContainer)
            {
                MdiParent = parent;
            }
            Manager = manager;
            // The culture comes only from a frmMain parent; with any other parent, m_culture_info
            // keeps its earlier value.
            if (m_parent != null && parent is frmMain main)
            {
                m_culture_info = main.CultureInfo;
            }

            SetTitles(m_model.ProjectTitle, m_model.RunTitle);
            // The window title carries the run ID, so a run ID of 3 gives "3D View (3)".
            m_Name = string.Format("3D View ({0})", m_model.RunID);
            this.Text = m_Name;

            // Passing the run's base date and start time lets the time control show result times
            // as calendar dates.
            EVRALIX.Data.InputDataModels.RunControl.Timing timing = m_model.JsonInputData.RunControl.Timing;
            timeControl1.SetBaseDate(timing.BaseDate, timing.StartTime);
            // The rotation timer is created already enabled.
            InitTimer();
            SetTitles(m_model.ProjectTitle, m_model.RunTitle);
        }

        // ---- Legacy extracted color bars (EVRALIX.Common.Graphics.Controls.ColorBar) ----
        // Adopts every layer's ColorBar into the overlay host, so the bars this
        // viewer's layers create are shown over the 3D scene.
        private Common.Graphics.Controls.ColorBarOverlayHost m_colorBars3D;

        /// <summary>
        /// Runs at most once per host: it returns if a host already exists or if the overlay
        /// collection has not been created yet. It registers the host globally, unregisters it on
        /// Disposed, and then takes over any bars that layers have already made.
        /// </summary>
        private void SetupColorBars3D()
        {
            if (m_colorBars3D != null || m_overlays3D == null) return;
            m_colorBars3D = new Common.Graphics.Controls.ColorBarOverlayHost(glControl1, m_overlays3D);
            Common.Graphics.Controls.ColorBarHost.Register(m_colorBars3D);
            Disposed += (s, e) => DisposeColorBars3D();
            AdoptExistingColorBars3D();   // layers may already exist
        }

        /// <summary>
        /// Only Layer entries that have a ColorBar are adopted; any other items in m_layers are
        /// skipped.
        /// </summary>
        private void AdoptExistingColorBars3D()
        {
            if (m_colorBars3D == null || m_layers == null) return;
            foreach (object o in m_layers)
                if (o is Common.ViewLayers.Layer l && l.ColorBar != null)
                    m_colorBars3D.Adopt(l.ColorBar);
        }

        /// <summary>
        /// Does nothing until SetupColorBars3D has created the host.
        /// </summary>
        private void SyncColorBars3D() => m_colorBars3D?.Sync();

        /// <summary>
        /// Returns false when there is no host, so the caller can fall through to other context
        /// menus.
        /// </summary>
        private bool TryShowColorBarMenu3D(EVRALIX.Visualization.Overlays.Overlay overlay, Point screenLocation)
        {
            return m_colorBars3D != null && m_colorBars3D.TryShowMenu(overlay, screenLocation);
        }

        /// <summary>
        /// Builds a new list on every call, empty when there is no host, so callers never get null.
        /// </summary>
        private IReadOnlyList<OverlayRow> ColorBarOverlayRows3D()
        {
            return m_colorBars3D != null
                ? new List<OverlayRow>(m_colorBars3D.GetOverlayRows())
                : new List<OverlayRow>();
        }

        /// <summary>
        /// Works through the layers instead of the host, so it still detaches each layer's bar when
        /// m_colorBars3D is null.
        /// </summary>
        private void UnhostColorBars3D()
        {
            if (m_layers == null) return;
            foreach (object o in m_layers)
                if (o is Common.ViewLayers.Layer l && l.ColorBar != null)
                    Common.Graphics.Controls.ColorBarHost.Unhost(l.ColorBar);
        }

        /// <summary>
        /// Unregisters the host and nulls the field, so a later SetupColorBars3D can build a fresh
        /// one.
        /// </summary>
        private void DisposeColorBars3D()
        {
            if (m_colorBars3D == null) return;
            Common.Graphics.Controls.ColorBarHost.Unregister(m_colorBars3D);
            m_colorBars3D = null;
        }

        // ---- 3D comments (EVRALIX.Common.Graphics.Controls.MapCommentHost) ----
        // Map comments over the 3D scene, wired to the comment dialog.
        private MapCommentHost m_mapComments3D;

        /// <summary>
        /// Creates the comment host on first access. Because the field is never set back to null
        /// here, the Disposed hook is added only once.
        /// </summary>
        private MapCommentHost MapComments3D
        {
            get
            {
                if (m_mapComments3D == null)
                {
                    m_mapComments3D = new MapCommentHost(glControl1, this);
                    Disposed += (s, e) => m_mapComments3D?.Dispose();
                }
                return m_mapComments3D;
            }
        }

        private void AttachComments3D() => MapComments3D.Attach(m_overlays3D);

        /// <summary>
        /// The floating-point screen point is truncated to whole pixels, for example (10.7, 4.2)
        /// becomes (10, 4).
        /// </summary>
        private bool TryShowCommentMenu3D(OverlayContextRequest e)
            => MapComments3D.TryShowMenu(e.Hit.Overlay,
                                         new Point((int)e.ScreenPoint.X, (int)e.ScreenPoint.Y));

        /// <summary>
        /// The first click also creates the comment host through the MapComments3D getter.
        /// </summary>
        private void btnComments3D_Click(object sender, EventArgs e) => MapComments3D.ShowDialog();

        /// <summary>
        /// Created over m_selection the first time it is read.
        /// </summary>
        private SelectionHighlightRenderer SelectionHighlight
        {
            get => m_selectionHighlight ??= new SelectionHighlightRenderer(m_selection);
        }
        public AnimateBlankingOptions AnimateBlankingOptions
        {
            get { return m_blank; }
            set { m_blank = value; }
        }

        public event EventHandler<EventArgs> GotoTimeClicked;
        public event EventHandler<EventArgs> SettingTimeFrameClicked;

        // ---- 3D label interactivity ----
        private const double LabelDragThresholdPx3D = 3.0;
        private const double LabelPickTolerancePx3D = 2.0;
        private LabelDrag3D m_labelDrag3D;

        #region " 3D layout (export / save / open) "

        private View3DLayoutSerializer m_layoutSerializer;

        #endregion

        // ---- Legacy extracted 3D legend overlay (EVRALIX.Visualization.Layers.Overlays.LegendOverlay) ----
        private LegendOverlay m_legendOverlay3D;
        private OverlayPlacement m_legendPlacement3D;
        private bool m_legendPlacementSet3D;

        #region " 3D control-binding layer (Camera3D / ViewController3D) "

        // Camera state shared by the interactive controls of the 3D view.
        private Camera3D m_camera3D;

        #region " Composition-root sites specific to frmView3D.cs "


        private ViewController3D m_controller3D;

        // Translates Win32 input on the 3D GLControl into the controller.
        private ViewController3DBinder m_binder3D;

        // Routes frmView3D's shared pan tool into the controller.
        private View3DPassthroughTool m_passthrough3D;
        // Panel-driven pan for the shared 2D pan button: drag the model along the
        // screen plane, same as 2D mode (no shift needed).
        private View3DPanTool m_pan3D;

        // Camera snapshot from a view layout, applied once at a later 3D render.
        private CameraOrbitState? m_pendingLayoutCamera;
        #endregion

        #endregion

        #region " Scene state "

        // The persistent scene for the 3D view: geometry/animation effects (m_scene3D),
        // the per-frame viewport (m_sceneViewport) and the plot state of the current frame.
        private MapScene m_scene3D;
        private ScreenViewport m_sceneViewport;
        private int m_sceneViewW, m_sceneViewH;
        private SceneState? m_frameSceneState;

        // Relay for non-GL forms that animate this engine. null = off.
        private EVRALIX.Common.ViewLayers.Scene3DStackLayer m_sceneStack3D;

        // Screen-space selection outlines composed on top of the 3D scene.
        private SceneDrawLayer m_selectionSceneLayer;

        // User's 3D light settings. null = default light.
        private EVRALIX.Visualization.Rendering.LightSettings? m_sceneLight;

        private Vector3d m_pickBakeExaggeration;
        #endregion

        #region " 3D overlay scene "

        // Overlays drawn over the 3D scene: title, subtitle, watermark, the XYZ orientation
        // indicator, the orbit pivot marker and the labels.
        private OverlayCollection m_overlays3D;
        private TextOverlay m_titleOverlay3D;
        private TextOverlay m_subTitleOverlay3D;
        private ImageOverlay m_watermarkOverlay3D;
        private double m_watermarkAspect3D;
        private AxesGizmoOverlay m_axesGizmo3D;
        private OrbitPivotMarkerOverlay m_pivotMarker3D;
        private SceneLabelsOverlay m_labelsOverlay3D;
        #endregion

        /// <summary>
        /// Rebuilds the top tool strip panel so the view toolbar and the time control sit together
        /// on one row. Turning AutoSize off before setting the height and image size, and back on
        /// after ResumeLayout, keeps those explicit sizes from being overridden during layout.
        /// </summary>
        private void AddControls()
        {
            // layout
            toolStripContainer1.Margin = new System.Windows.Forms.Padding(0);
            toolStripContainer1.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0); // This sets the margin of the rows on the toolContainer
            ToolStripPanel panel = toolStripContainer1.TopToolStripPanel;

            // The container margin was just set to zero, so this equals twice the font height; for
            // example, FontHeight 16 gives 32-pixel button images.
            int buttonDim = FontHeight * 2 - toolStripContainer1.Margin.Vertical;  // Pulled from designer

            // Scale ToolStrips to make sure they are visible
            tspView3D.AutoSize = false;//THIS IS THE FIX
            tspView3D.Height = panel.Height;
            tspView3D.ImageScalingSize = new Size(buttonDim, buttonDim);
            tspView3D.ResumeLayout();
            tspView3D.AutoSize = true;

            timeControl1.AutoSize = false;//THIS IS THE FIX
            timeControl1.Height = panel.Height;
            timeControl1.ImageScalingSize = new Size(buttonDim, buttonDim);
            timeControl1.ResumeLayout();
            timeControl1.AutoSize = true;

            Icons.Refresh(this);

            // The panel is emptied first so both strips are added once, in a known order, into the
            // new row.
            panel.Controls.Clear();//THIS IS THE FIX
            panel.Dock = DockStyle.Top;
            ToolStripPanelRow row0 = new ToolStripPanelRow(panel);
            row0.Margin = new System.Windows.Forms.Padding(0,2,2,0);

            row0.ToolStripPanel.Controls.Add(tspView3D);
            row0.ToolStripPanel.Controls.Add(timeControl1);

            // Index 0 keeps the view toolbar first in the row.
            row0.ToolStripPanel.Controls.SetChildIndex(tspView3D, 0);
            tspView3D.Location = new Point(0, 0);

            // Places the time control just right of the toolbar: with Left 0, Width 400 and a
            // horizontal margin of 4, X is 404.
            timeControl1.Location = new Point(tspView3D.Left + tspView3D.Width + tspView3D.Margin.Horizontal, tspView3D.Location.Y);
            // The panel takes the toolbar's height so the row is not taller than its buttons.
            panel.Height = tspView3D.Height;
        }
        #endregion

        #region " Methods "

        /// <summary>
        /// Builds the model's coordinate system from its UTM zone and geographic flag, then the
        /// transformations in both directions between it and the viewer's system. If there is no
        /// model, or no system can be built, the stored transformations are left unchanged.
        /// </summary>
        private void SetModelCoordSys()
        {
            CoordinateTransformationFactory ctsFactory = new CoordinateTransformationFactory();
            if (m_model != null)
            {
                this._modelCoordSys = Cartography.GetCoordSys(this.m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.Geographic);

                if (this._modelCoordSys != null)
                {
                    this._toViewer = ctsFactory.CreateFromCoordinateSystems(this._modelCoordSys, m_viewer.CoordSys);
                    this._fromViewer = ctsFactory.CreateFromCoordinateSystems(m_viewer.CoordSys, this._modelCoordSys);
                }
            }
        }
        /// <summary>
        /// Picks the view coordinate system from _isGeographic, then, for a geographic model,
        /// builds a transformation from the model system to WGS84 UTM. It reads _modelCoordSys, so
        /// SetModelCoordSys has to run first.
        /// </summary>
        private void SetDisplayCoordSys()
        {
            if (_isGeographic)
            {
                _viewCoordSys = GeographicCoordinateSystem.WGS84;
            }
            else
            {
                _viewCoordSys = this._modelCoordSys;
                _isGeographic = m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.Geographic;
            }
            CoordinateTransformationFactory ctsFactory = new CoordinateTransformationFactory();
            if (this.m_model != null && this._modelCoordSys != null)
            {
                if (m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.Geographic)
                {
                    int zone = m_model.Grid.UtmZone;
                    // The second argument is true only for a positive zone, so zone 17 gives the
                    // northern-hemisphere variant, while zero or a negative zone gives the
                    // southern one.
                    ProjectedCoordinateSystem utm84 = ProjectedCoordinateSystem.WGS84_UTM(zone, zone > 0);
                    _toUtm = ctsFactory.CreateFromCoordinateSystems(_modelCoordSys, utm84);
                }
            }
        }

        /// <summary>
        /// Does nothing until gl_loaded is set. MakeCurrent binds this control's GL context to the
        /// calling thread, so the GL calls that follow draw into this view.
        /// </summary>
        public void SetFocus()
        {
            if (!gl_loaded)
            {
                return;
            }
            glControl1.Focus();
            glControl1.MakeCurrent();
        }
        #endregion

        #region " Animate RotationZ "
        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so ProcessRotationZ can work with
        /// controls and the GL context directly.
        /// </summary>
        private void InitTimer()
        {
            m_timer = new System.Windows.Forms.Timer();
            m_timer.Interval = 10;
            m_timer.Enabled = true;
            m_timer.Tick += new EventHandler(Timer_Tick);
        }
        private void Timer_Tick(object sender, EventArgs e)
        {
            ProcessRotationZ();
        }

        // Encodes the captured frames into the video and tells the user when the
        // video could not be created or the recording was stopped at the frame limit.
        private void FinalizeRotationZ(string note = null)
        {
            // The timer is stopped first because the dialogs below pump messages, and a running
            // timer could otherwise call ProcessRotationZ again during finalization.
            m_timer.Stop();

            // The flag is read before it is cleared, so only a run that was actually rotating gets
            // encoded; a repeat call finds it false and skips straight to RotationZStop.
            bool wasRotating = m_IsRotateZ;
            m_IsRotateZ = false;
            m_rotateZ.Angle = 0f;
            if (wasRotating)
            {
                if (m_rotateZ.ToAVI || m_rotateZ.ToMP4)
                {
                    if (!string.IsNullOrEmpty(imgPath))
                    {
                        string frameFolder = imgPath;
                        // Cleared before encoding, so a later call cannot encode the same frame
                        // folder again.
                        imgPath = null;

                        VideoSetting settings = m_rotateZ.VideoOptions;
                        bool videoCreated = settings.CreateVideoFromFrames(frameFolder);
                        // Success needs both a true result from the encoder and the output file
                        // actually being present on disk.
                        bool videoExists = videoCreated && File.Exists(settings.FileName);

                        // Snapshot the optional note for the auto-stop case.
                        string notePrefix = string.IsNullOrEmpty(note)
                            ? ""
                            : note + Environment.NewLine + Environment.NewLine;

                        // On success with no note nothing is shown; only the auto-stop case, which
                        // passes a note, reports the saved path. On failure, the note (if any)
                        // comes before the message giving the frame folder.
                        if (videoExists)
                        {
                            if (!string.IsNullOrEmpty(note))
                            {
                                // Auto-stop: tell the user the video holds only the
                                // frames up to the limit.
                                DialogService.Show(
                                    notePrefix + "Video saved to:" + Environment.NewLine + settings.FileName,
                                    EE_Config.ApplicationName(),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // Encoder did not produce the final file. Tell the
                            // user where the frames were left.
                            DialogService.Show(
                                notePrefix + "The rotation video could not be created:" + Environment.NewLine + settings.FileName + Environment.NewLine + Environment.NewLine +
                                "The captured frames were left in:" + Environment.NewLine + frameFolder,
                                EE_Config.ApplicationName(),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                    }
                }
            }

            // Passing nulls reuses the event-handler form of RotationZStop.
            RotationZStop(null, null);
        }

        /// <summary>
        /// Also usable as an event handler. It clears the rotation flag, stops the timer and
        /// re-enables the fly button, but leaves the angle and the frame folder as they are.
        /// </summary>
        private void RotationZStop(object sender, System.EventArgs e)
        {
            m_IsRotateZ = false;
            m_timer.Stop();
            btnFly.Enabled = true;
        }
        #endregion
        #region "Time "
        /// <summary>
        /// Grid layers are refreshed before the time changes; the play flag is passed through to
        /// UpdateTime unchanged.
        /// </summary>
        public void UpdateTimeInput(DateTime tDatetime, bool play)
        {
            UpdateGridLayers();

            UpdateTime(true, tDatetime, play);
        }

        /// <summary>
        /// Returns without any message when there are no result times. Otherwise it shows the valid
        /// range in Julian days to four decimals, and as calendar dates built from the base date
        /// plus those days; for example, a time of 1.5 is noon on the day after the base date.
        /// </summary>
        void GotoTime()
        {
            // Validate Data
            if (this.m_model.Results.Times == null)
            {
                return;
            }
            if (this.m_model.Results.Times.Length == 0)
            {
                return;
            }

            // Check there is data
            if (this.m_model.Results.Times == null)
            {
                return;
            }

            // Create A Dialog To Select The Time
            EVRALIX.Data.InputDataModels.RunControl.Timing _time = this.m_model.JsonInputData.RunControl.Timing;
            string msg = "Enter a valid date using either Julian or a Calendar format:\n" +
                string.Format($"Julian days: {this.m_model.Results.Times[0]:F4} to {this.m_model.Results.Times[this.m_model.Results.Times.Length - 1]:F4}.\n") +
                string.Format($"Calendar dates: {_time.BaseDate.AddDays(this.m_model.Results.Times[0]):yyyy-MM-dd HH:mm} to {_time.BaseDate.AddDays(this.m_model.Results.Times[this.m_model.Results.Times.Length - 1]):yyyy-MM-dd HH:mm}.\n") +
                string.Format($"Military formats are supported.\n");
            // The input box starts with the time control's text. Any result other than OK leaves
            // the current time unchanged.
            InputBoxResult result = InputBox.Show(msg,
                "Go to Date", this.timeControl1.ToString());
            if (result.ReturnCode == DialogResult.OK)
            {
                // The entered text is read relative to the run's base date, in the time array's
                // format, and the result is passed to SetTime.
                DateTime dOut = DateTimeHelpers.GetDateTime(result.Text, _time.BaseDate, timeControl1.TimeArray.Format);
                SetTime(dOut);
            }
        }

        #endregion

        #region " Printing "
        /// <summary>
        /// Returns the screen rectangle of the GL control, which is the 3D viewport itself,
        /// including any border and caption offset.
        /// </summary>
        public EVRALIX.Common.SystemHelpers.Rect MakeRectangle()
        {
            Control c = glControl1;
            // The 3D viewport is the GL control, so window grabs capture the 3D view itself.
            Point ptControlScreenLocation = WinCapture.PointToCurrentScreen(c, Point.Empty);

            // Half the difference between outer and client width, e.g. Width 810 and
            // ClientSize.Width 800 give 5. The caption height is what remains vertically, e.g. 620
            // - 600 - 5 = 15. A plain control without a border gives 0 for both.
            int borderWidth = (c.Width - c.ClientSize.Width) / 2;
            int titleBarHeight = c.Height - c.ClientSize.Height - borderWidth;

            // Adjust the rectangle to capture the exact area of the form
            ptControlScreenLocation.Offset(-borderWidth, -titleBarHeight);

            // Calculate the bottom-right point of the rectangle
            Point bottomRight = new Point(ptControlScreenLocation.X + c.Width, ptControlScreenLocation.Y + c.Height);

            // The rectangle's width and height come out equal to the control's outer Width and
            // Height, starting at the shifted origin.
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
                ptControlScreenLocation.X,
                ptControlScreenLocation.Y,
                bottomRight.X - ptControlScreenLocation.X,
                bottomRight.Y - ptControlScreenLocation.Y
            );
            // Right and Bottom are taken from Rectangle, where Right = X + Width and Bottom = Y +
            // Height.
            return new EVRALIX.Common.SystemHelpers.Rect { Left = rect.Left, Top = rect.Top, Right = rect.Right, Bottom = rect.Bottom };
        }
        #endregion
    }
}
