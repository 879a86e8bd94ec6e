/*
 * Holds the state and controls of a 2D map view form: the model and its manager, the cell
 * selection, the coordinate transforms, the layers, the overlays, the editing flags and the
 * designer-created toolbar buttons. Map comments, the selection highlight and the boundary editor
 * are each built lazily on first access, so glControl1, m_controller and m_selection must already
 * be set by then. Comments are hooked into the view controller's overlays, so a context request on
 * an overlay goes to the comment host, while the right-click menu builder offers "Add Comment
 * Here" at the clicked point. Setting Manager pulls in its active model, rebuilds the coordinate
 * systems and moves the model bounds into the viewer.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Input.Tools;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Layers.Overlays;
using OpenTK.GLControl;
using OpenTK.Mathematics;

using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

#endregion

#pragma warning disable 0168, 0169, 1591, 8632
#pragma warning disable CS8981
#pragma warning disable CS8618, CS8602, CS8601
#pragma warning disable CA1416

namespace EVRALIX.EE
{
    /// <summary>The EFDC Explorer map (plan) view: the 2D map canvas showing model
    /// geometry, layers, selections, polylines, comments and the tools that act on
    /// map selections.
    /// </summary>
    public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IView2DLayerFactory
    {
        /// <summary>
        /// Backing field for MapComments; it stays null until the property is first read.
        /// </summary>
        private EVRALIX.Common.Graphics.Controls.MapCommentHost m_mapComments;
        /// <summary>
        /// Creates the comment host on first read and returns the same instance on every later
        /// read.
        /// </summary>
        private EVRALIX.Common.Graphics.Controls.MapCommentHost MapComments
        {
            get
            {
                if (m_mapComments == null)
                {
                    // The host is bound to glControl1 and this form, so glControl1 must already
                    // exist when MapComments is first read.
                    m_mapComments = new EVRALIX.Common.Graphics.Controls.MapCommentHost(glControl1, this);
                    // Sits inside the null check, so the dispose handler is added only once, when
                    // the host is created, and the host's lifetime ends with the form's.
                    Disposed += (s, e) => m_mapComments?.Dispose();
                }
                return m_mapComments;
            }
        }

        /// <summary>Attaches the comments host to the view's overlays and adds the
        /// comment context menu.</summary>
        private void AttachComments()
        {
            // Needs m_controller to be set. Each call adds one more subscription of
            // OnCommentContextRequested, and every subscription handles each request.
            MapComments.Attach(m_controller.Overlays);
            m_controller.OverlayContextRequested += OnCommentContextRequested;
        }

        /// <summary>
        /// Passes every overlay context request to the comment host; whether a menu appears is left
        /// to TryShowMenu.
        /// </summary>
        private void OnCommentContextRequested(object sender, OverlayContextRequest e)
        {
            // The screen point is cast to int, which truncates, so a point at 120.7, 45.2 becomes
            // 120, 45.
            MapComments.TryShowMenu(e.Hit.Overlay, new Point((int)e.ScreenPoint.X, (int)e.ScreenPoint.Y));
        }

        /// <summary>Comments button: list/add/edit/remove the map's comments.</summary>
        private void btnComments_Click(object sender, EventArgs e)
        {
            // Opens the comment dialog with a null argument rather than a particular comment.
            MapComments.ShowDialog(null);
        }

        /// <summary>
        /// Adds an entry to the shared m_menu that places a new comment at pos, the point where the
        /// menu was requested.
        /// </summary>
        private void AddCommentContextMenuItem(Point pos)
        {
            // Adds nothing when FindDraggableLabelAt reports a label at this point, so the menu
            // never offers a new comment on top of a label.
            if (FindDraggableLabelAt(new Vector2d(pos.X, pos.Y)).HasValue)
                return;
            // A separator goes in only when earlier items exist, so the menu never starts with
            // one.
            if (m_menu.Items.Count > 0)
                m_menu.Items.Add(new ToolStripSeparator());
            // The delegate captures pos, so the comment is placed where the menu was opened, not
            // where the menu item is clicked.
            m_menu.Items.Add(new ToolStripMenuItem("Add Comment Here...", null,
                delegate { MapComments.AddAt(pos); }));
        }

        private EVRALIX.Common.Mapping.ProjNetTransform2D m_cursorToView;
        private const double ConnectionGlyphRadius = 2;

        /// <summary>
        /// Backing field for SelectionHighlight, built with ??= on first read over whatever
        /// m_selection holds then.
        /// </summary>
        private EVRALIX.EFDC.ViewLayers.SelectionHighlightRenderer m_selectionHighlight;

        /// <summary>The selection-extents highlight renderer, lazily created over the
        /// selection.</summary>
        private EVRALIX.EFDC.ViewLayers.SelectionHighlightRenderer SelectionHighlight => m_selectionHighlight ??=
                new EVRALIX.EFDC.ViewLayers.SelectionHighlightRenderer(m_selection);

        /// <summary>
        /// Backing field for BoundaryEdits, built with ??= on first read over m_selection. The
        /// editor receives three callbacks: ShowWorkingCell wrapped as an EventHandler,
        /// RefreshBathymetryLayers, and a lambda that invalidates glControl1 to schedule a repaint.
        /// </summary>
        private BoundaryEditor m_bcEditor;

        /// <summary>The values-by-sides data collection, lazily created over the
        /// selection.</summary>
        private BoundaryEditor BoundaryEdits => m_bcEditor ??= new BoundaryEditor(m_selection,
                new EventHandler(ShowWorkingCell), RefreshBathymetryLayers,
                () => glControl1.Invalidate());

        /// <summary>
        /// A plain setter that only stores the model; unlike ActiveModel it does not pass the model
        /// to m_selection.
        /// </summary>
        public EVRALIX.EFDC.Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }
        #region IFormInputUpdater Members

        private bool m_IsInProgress = false;

        /// <summary>
        /// Reads and writes m_active_mode directly, with no redraw or other side effect.
        /// </summary>
        public EVRALIX.Common.OpenGL.MouseMode ActiveMode
        {
            get { return m_active_mode; }
            set { m_active_mode = value; }
        }

        EVRALIX.ControlAnchor m_objCellInfo, m_objCopyCell;
        protected double m_time;
        protected EVRALIX.EFDC.ModelManager m_manager;

        /// <summary>
        /// Storing a manager can also replace the current model and reset the viewer bounds.
        /// </summary>
        public EVRALIX.EFDC.ModelManager Manager
        {
            get { return m_manager; }
            set
            {
                // The manager is stored even when it is null or has no active model.
                m_manager = value;
                // When the manager is null or has no active model, m_model, the transforms and the
                // viewer bounds stay as they were.
                if (m_manager != null && m_manager.ActiveModel != null)
                {
                    // The cast throws InvalidCastException when the active model is not a
                    // EVRALIX.EFDC.Model. Unlike the ActiveModel setter, this path does not pass
                    // the model on to m_selection.
                    m_model = (EVRALIX.EFDC.Model)(m_manager.ActiveModel);
                    // Runs before the bounds transform below, which reads _toViewer.
                    UpdateModelCoordSys();
                    // m_bounds is taken into viewer coordinates through _toViewer and handed to
                    // the viewer's existing Bounds object through Assign, instead of replacing
                    // that object.
                    var b1 = m_bounds.Transform(_toViewer);
                    m_viewer.Bounds.Assign(b1);
                }
            }
        }

        /// <summary>
        /// Setting this keeps m_selection on the same model as the view; m_selection must be
        /// non-null when the setter runs.
        /// </summary>
        public EVRALIX.EFDC.Model ActiveModel
        {
            get { return m_model; }
            set
            {
                m_model = value;
                m_selection.Model = m_model;
            }
        }

        /// <summary>
        /// Returns the form's own selection instance, the same one that SelectionHighlight and
        /// BoundaryEdits are built over.
        /// </summary>
        public EVRALIX.EE_Selection Selection => m_selection;

        /// <summary>Coordinate-system state: the unit system and the transforms
        /// between the model, the viewer and UTM.</summary>
        protected EVRALIX.Common.UnitConversion.UnitSystem m_unit;

        /// <summary>
        /// The view and model coordinate systems that the transforms below convert between.
        /// </summary>
        protected ProjNet.CoordinateSystems.CoordinateSystem _viewCoordSys, _modelCoordSys;
        /// <summary>
        /// Transforms in pairs, to and from the viewer and to and from UTM. The Manager setter
        /// reads _toViewer right after UpdateModelCoordSys runs.
        /// </summary>
        protected ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation _toViewer, _fromViewer, _toUtm, _fromUtm;
        /// <summary>
        /// Starts false and is not set anywhere in this part of the class.
        /// </summary>
        protected bool _spatialRef = false;
        protected System.Windows.Forms.Form m_parent = null;
        /// <summary>
        /// Starts false; no code here sets it.
        /// </summary>
        protected bool m_GlLoaded = false;

        // The geometry stack, the node-selection tree, the optional raster backdrop,
        // the measuring state and the editing modes.
        protected EVRALIX.EFDC.EFDCLayerManager m_layers;
        /// <summary>
        /// The composed layer tree, with its current selection and a projection of the tree.
        /// </summary>
        private EVRALIX.Visualization.Composition.LayerTree m_layerTree;
        private EVRALIX.Visualization.Composition.LayerTreeSelection m_treeSelection;
        private LayerTreeProjection m_treeProjection;
        protected EVRALIX.Common.ViewLayers.TileLayer m_background;
        protected System.Drawing.Point m_lastLoc;
        protected bool m_measuring = false;
        protected bool m_hasMeasure = false;
        protected bool m_selectObject = false;
        /// <summary>
        /// Starts at DrawMode.None, so no drawing tool is active until one is chosen.
        /// </summary>
        protected EVRALIX.Common.Enums.DrawMode m_draw = EVRALIX.Common.Enums.DrawMode.None;
        protected bool m_view_changed = false;
        protected bool m_editing_mode = false;
        protected bool m_GridEditing = false;
        protected bool m_IsLoaded = false;
        protected bool m_startdraw = false;
        protected bool m_mousewheel = false;
        protected bool m_moved = false;
        /// <summary>
        /// Typed as object, so it can hold any kind of map object while it is being dragged.
        /// </summary>
        protected object m_movingObject;
        /// <summary>
        /// Typed as ShipInfo, unlike m_movingObject, which can hold any object.
        /// </summary>
        protected EVRALIX.EFDC.ShipInfo m_focusingObject;
        protected int m_oldX;
        protected int m_oldY;
        protected bool m_MoveCellInfo;
        protected bool m_MoveCellCopy;

        protected EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// The model's time frames, set and read through TimeFrames with no copying or checks.
        /// </summary>
        protected System.Collections.Generic.List<EVRALIX.Controls.TimeFrame> m_frames;

        /// <summary>The 2D Rose Plot overlay.</summary>
        protected RoseFrameHost m_roseHost;
        private EVRALIX.Visualization.Input.Tools.NavigationChordTool m_chord;

        protected EVRALIX.EE_Legend m_legend;
        protected EVRALIX.EFDC.BoundaryConditions.DataSeries m_WeightingSeries;
        protected object m_selectedlayer;
        protected EVRALIX.Common.SystemHelpers.UndoRedo m_UndoRedo;
        private EVRALIX.Common.ViewLayers.PhotoLayer m_movePhotoLayer;
        private EVRALIX.Common.ViewLayers.PhotoImage m_movePhoto;
        private TextOverlay m_titleOverlay, m_subTitleOverlay;
        private ImageOverlay m_watermarkOverlay;
        private double m_watermarkAspect;
        /// <summary>
        /// Adapter between mouse gestures and the selection.
        /// </summary>
        private EVRALIX.Common.ViewLayers.SelectionGestureAdapter m_selectionAdapter;
        private bool m_moveNodeDragging;
        private StreamletClock m_streamClock;
        private bool m_holdRegistered;
        private bool IsDataSeriesChanged;

        /// <summary>
        /// A single space rather than an empty string, used for the idle status text.
        /// </summary>
        private const string StatusIdle = " ";
        private EVRALIX.Visualization.Rendering.MapScene m_scene;
        private EVRALIX.Visualization.Layers.ScreenOverlayLayer m_rubberBandLayer;
        private const string MeasurementPrompt = "Measurement mode: LMC to start, LMC to add points, RMC to end the path";
        private EVRALIX.Common.Graphics.Controls.OverlayDecorationHost m_decorations;

        /// <summary>
        /// In pixels. Going by its name, a label press has to move more than this before it counts
        /// as a drag.
        /// </summary>
        private const double LabelDragThresholdPx = 3;
        private const double LabelPickTolerancePx = 2;
        /// <summary>
        /// State of a label drag in progress; m_replayingLabelClick is a separate flag kept
        /// alongside it.
        /// </summary>
        private LabelDrag m_labelDrag;
        private bool m_replayingLabelClick;
        private View2DLayoutSerializer m_layoutSerializer;
        private bool m_linkView;
        private EVRALIX.Bounds m_linkedBox;
        /// <summary>
        /// Kept apart from m_linkedBox, so a linked-view box can be held as pending without
        /// replacing the current one.
        /// </summary>
        private EVRALIX.Bounds m_pendingLinkedBox;
        private SelectionKey m_linkedSelection;
        /// <summary>
        /// The view controller whose Overlays and OverlayContextRequested event the comment host
        /// uses, and m_binder connects it to the WinForms host.
        /// </summary>
        private EVRALIX.Visualization.Input.ViewController m_controller;
        private EVRALIX.Visualization.Hosting.WinForms.ViewControllerBinder m_binder;

        #endregion IFormInputUpdater Members

        #region Controls

        /// <summary>
        /// Designer-managed container for components that are not controls, such as toolTip1.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatus;
        private ViewLayerPanel layerControl1;
        private EVRALIX.Controls.ObjectProperties objEditCell;
        private System.Windows.Forms.Label lblCellInfo;
        private System.Windows.Forms.Panel plCopyCell;
        private System.Windows.Forms.TextBox txtCopyCell;
        private System.Windows.Forms.Label lblCopyCell;
        private System.Windows.Forms.RadioButton rdValue_Devide;
        private System.Windows.Forms.RadioButton rdValue_Mult;
        private System.Windows.Forms.RadioButton rdValue_Subtract;
        private System.Windows.Forms.RadioButton rdValue_Add;
        private System.Windows.Forms.RadioButton rdValue_Equal;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel tsslCoords;
        private EVRALIX.Controls.SelectedCells objSelecteCells;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private EVRALIX.Controls.TimeControl timeControl1;
        private System.Windows.Forms.ToolStrip tspView2D;
        private System.Windows.Forms.ToolStripButton btn2DHLayerControl;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripButton btn2DHZoomExtent;
        private System.Windows.Forms.ToolStripButton btn2DHZoomPrev;
        private System.Windows.Forms.ToolStripButton btn2DHZoomRect;
        private System.Windows.Forms.ToolStripButton btn2DHPan;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator31;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripButton btnMeasure;
        private System.Windows.Forms.ToolStripButton btnComments;
        private System.Windows.Forms.ToolStripButton btnView2DHSettings;
        private System.Windows.Forms.ToolStripButton btnOpenLayout;
        private System.Windows.Forms.ToolStripButton btnSaveLayout;
        private System.Windows.Forms.ToolStripSplitButton btn2DHPolyTool;
        private System.Windows.Forms.ToolStripMenuItem btn2DHDrawPolyline;
        private System.Windows.Forms.ToolStripMenuItem btn2DHDeletePolyline;
        private System.Windows.Forms.ToolStripMenuItem btn2DHInsertPoint;
        private System.Windows.Forms.ToolStripMenuItem btn2DHDeletePoint;
        private System.Windows.Forms.ToolStripMenuItem btn2DHMovePoint;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem btn2DHShowRiverMiles;
        private System.Windows.Forms.ToolStripMenuItem btn2DHGenPolygonFromSelectedCells;
        private System.Windows.Forms.ToolStripMenuItem btn2DHGenPolylineFromSelectedCells;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem btn2DHClearPolylines;
        private System.Windows.Forms.ToolStripMenuItem btn2DHLoadPolylines;
        private System.Windows.Forms.ToolStripMenuItem btn2DHSavePolylines;
        private System.Windows.Forms.ToolStripSplitButton btn2DHSelect;
        private System.Windows.Forms.ToolStripMenuItem btn2DHSelectCell;
        private System.Windows.Forms.ToolStripMenuItem btn2DHLineSelect;
        private System.Windows.Forms.ToolStripMenuItem btn2DHRectSelect;
        private System.Windows.Forms.ToolStripMenuItem btn2DHPolygonSelect;
        private System.Windows.Forms.ToolStripMenuItem btn2DHCircleSelect;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem btn2DHCrossingPolylineFile;
        private System.Windows.Forms.ToolStripMenuItem btn2DHInsidePolygonFile;
        private System.Windows.Forms.ToolStripMenuItem btn2DHPointFile;
        private System.Windows.Forms.ToolStripMenuItem btn2DHCriteriaSelect;
        private System.Windows.Forms.ToolStripMenuItem btn2DHShowSelectedCells;
        private System.Windows.Forms.ToolStripMenuItem btn2DHInvertSelection;
        private System.Windows.Forms.ToolStripMenuItem btn2DHClearSelection;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem btn2DHSaveSelection;
        private System.Windows.Forms.ToolStripMenuItem btn2DHLoadSelection;
        private System.Windows.Forms.ToolStripSplitButton btn2DHCellEdit;
        private System.Windows.Forms.ToolStripMenuItem btn2DHCellInfo;
        private System.Windows.Forms.ToolStripMenuItem btn2DHEditCell;
        private System.Windows.Forms.ToolStripMenuItem btn2DHCopyCell;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem btn2DHModifySelectedCells;
        private System.Windows.Forms.ToolStripMenuItem btn2DHDeleteSelectedValues;
        private System.Windows.Forms.ToolStripMenuItem btn2DHFillMissingValues;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem btn2DHInterpData;
        private System.Windows.Forms.ToolStripMenuItem btn2DHSetIJSlopes;
        private System.Windows.Forms.ToolStripSplitButton btn2DHGeneralStatistics;
        private System.Windows.Forms.ToolStripMenuItem btnGeneralStatistics;
        private System.Windows.Forms.ToolStripMenuItem btnGeneralStatisticsVolume;
        private System.Windows.Forms.ToolStripSplitButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem btn2DHTimingFrames;
        private System.Windows.Forms.ToolStripMenuItem btn2DHOtherControls;
        private System.Windows.Forms.ToolStripMenuItem btnRoseFrame;
        private System.Windows.Forms.ToolStripButton btnGraphics;
        private System.Windows.Forms.ToolStripMenuItem btn2DHSmoothData;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// The OpenGL map canvas. MapComments is created over it, and BoundaryEdits invalidates it
        /// to request a repaint.
        /// </summary>
        private EVRALIX.Common.OpenGL.SafeGLControl glControl1;
        /// <summary>
        /// Toolbar toggle for linking the view, alongside the m_linkView and linked-box fields.
        /// </summary>
        private System.Windows.Forms.ToolStripButton btnLinkView;

        #endregion Controls

        #region Initialization, set/get, update functions

        /// <summary>The layers on this map.</summary>
        public EVRALIX.EFDC.EFDCLayerManager LayerManager => m_layers;

        #endregion Initialization, set/get, update functions

        #region Single-instance hosting

        /// <summary>The model's time frames.</summary>
        public System.Collections.Generic.List<EVRALIX.Controls.TimeFrame> TimeFrames
        {
            // Returns the same list that was assigned, not a copy.
            get { return m_frames; }
            set { m_frames = value; }
        }

        /// <summary>The recently used files.</summary>
        public System.Collections.Generic.List<string> RecentFiles { get; set; } = new System.Collections.Generic.List<string>();

        /// <summary>The newest file name.</summary>
        public string NewestFile { get; set; }

        /// <summary>The map's rose plot.</summary>
        public RoseFrameHost Roses => m_roseHost;

        /// <summary>
        /// A plain flag over m_editing_mode; setting it does not switch any tool or redraw.
        /// </summary>
        public bool EditingMode
        {
            get { return m_editing_mode; }
            set { m_editing_mode = value; }
        }

        #endregion Single-instance hosting

        /// <summary>The editing and selected layers of the layer panel.</summary>
        public object EditingLayer => layerControl1.EditingLayer;
        /// <summary>
        /// Like EditingLayer, this reads layerControl1 on every call and caches nothing, so it
        /// follows whatever the panel currently shows.
        /// </summary>
        public object SelectedLayer => layerControl1.SelectedLayer;
    }
}
