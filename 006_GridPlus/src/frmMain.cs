/*
 * Builds and drives the main window's map view: coordinate transformations, the form's editing and
 * display state, construction, menu icons and the OpenGL view's load, resize and paint handling.
 * UpdateModelCoordSys picks the grid's coordinate system from the m_ISWGS84 mode and the signed
 * m_UtmZone, then derives the UTM and viewer transformations from it. The constructor binds the
 * layer manager, compass and scale bar to the single m_viewer, then either hands over an EFDC
 * model or starts in geographic WGS84 with default bounds. Menu icons come from embedded PNG
 * resources, falling back to the project resource manager. glControl_Load sets m_glReady, which
 * the resize and paint handlers check first; painting draws rasters, vectors, selection and texts
 * in that order, then swaps buffers and refreshes the compass, scale bar and legend.
 */
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using OpenTK.Windowing.Common;

namespace GridPlus
{
    public partial class frmMain : Form
    {
        #region Project Settings

        /// <summary>
        /// Rebuilds the coordinate fields from m_ISWGS84 and m_UtmZone. The coordSys argument is
        /// read only in mode 2. Each mode sets only some of _coordSys, _fromUtm and _toUtm, so the
        /// rest keep whatever an earlier call left. The viewer transforms are rebuilt at the end
        /// only when _coordSys, the viewer and its CoordSys are all non-null.
        /// </summary>
        private void UpdateModelCoordSys(CoordinateSystem coordSys)
        {
            // One factory serves every transformation built in this call.
            CoordinateTransformationFactory ctFact =
                new CoordinateTransformationFactory();

            // Geographic WGS84 is the common reference: _fromUtm converts into it in modes 0 and
            // 2, and _toUtm starts from it in mode 1.
            GeographicCoordinateSystem WGS84 = GeographicCoordinateSystem.WGS84;
            switch (m_ISWGS84)
            {
                // Mode 0 makes the grid system a WGS84 UTM zone. With a zero zone nothing changes
                // here, so _coordSys keeps its earlier value, and if that is null the method stops
                // at the null check below.
                case 0:
                    // The sign of m_UtmZone carries the hemisphere: the absolute value is the zone
                    // number and a positive value means north. For example -18 gives zone 18
                    // south, and 33 gives zone 33 north.
                    if (m_UtmZone != 0)
                    {
                        //define the utm coordsys for the grid
                        _coordSys = ProjectedCoordinateSystem.WGS84_UTM(
                            Math.Abs(m_UtmZone), m_UtmZone > 0);
                        // Converts from the UTM grid system to geographic WGS84; mode 0 leaves
                        // _toUtm untouched.
                        _fromUtm = ctFact.CreateFromCoordinateSystems(_coordSys, WGS84);
                    }
                    break;
                // Mode 1 is the mode the constructor sets when no model is passed. _fromUtm is not
                // touched in this mode.
                case 1:
                    _coordSys = WGS84;
                    // As in mode 0, a zero zone means no UTM zone is set, so _toUtm keeps its
                    // earlier value. The zone only feeds _toUtm; the grid itself
                    // stays in geographic WGS84.
                    int zn = m_UtmZone;
                    if (zn != 0)
                    {
                        // Example: zn = 10 builds zone 10 north, and _toUtm then maps WGS84
                        // longitude/latitude into that zone.
                        var utmCoordSys = ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(zn), zn > 0);
                        _toUtm = ctFact.CreateFromCoordinateSystems(_coordSys, utmCoordSys);
                    }
                    break;
                // Mode 2 takes the caller's system as it is, so _fromUtm here converts from
                // whatever system was passed, which need not be UTM.
                case 2:
                    _coordSys = coordSys;
                    _fromUtm = ctFact.CreateFromCoordinateSystems(_coordSys, WGS84);
                    break;
                // Mode 3 only clears the zone; _coordSys and both UTM transforms keep their
                // earlier values, and the viewer transforms below are rebuilt from that earlier
                // _coordSys if it is set.
                case 3:
                    m_UtmZone = 0;
                    break;
                // Any other mode value changes nothing in the switch; the viewer transforms are
                // still rebuilt when possible.
                default:
                    break;
            }
            // Stops before building transforms from a missing system; on this early return
            // _toViewer and _fromViewer keep their previous values.
            if ((_coordSys == null) || (m_viewer == null) ||
                (m_viewer.CoordSys == null))
            {
                return;
            }

            // Both directions are rebuilt together, so _toViewer (grid system to viewer system)
            // and _fromViewer (viewer system back to grid system) always refer to the same pair of
            // systems after this point.
            _toViewer = ctFact.CreateFromCoordinateSystems(_coordSys, m_viewer.CoordSys);
            _fromViewer = ctFact.CreateFromCoordinateSystems(m_viewer.CoordSys, _coordSys);
        }

        #endregion

        #region Class Variables

        protected int m_signature = 826561095;
        /// <summary>
        /// Created at field initialisation, so it exists before the constructor body runs; the
        /// layer manager, compass and scale bar built in the constructor are all bound to this one
        /// viewer.
        /// </summary>
        protected EVRALIX.Common.OpenGL.Viewer m_viewer = new EVRALIX.Common.OpenGL.Viewer();
        protected int m_zoom = 5;

        // Mouse editing                        
        protected int m_sel_tol = 4;
        protected EVRALIX.Common.OpenGL.MouseState m_prevState = new EVRALIX.Common.OpenGL.MouseState();
        protected EVRALIX.Common.OpenGL.MouseState m_currState = new EVRALIX.Common.OpenGL.MouseState();
        protected EVRALIX.Common.OpenGL.MouseMode m_mode = EVRALIX.Common.OpenGL.MouseMode.None;

        protected System.Drawing.PointF m_last = new System.Drawing.PointF();
        protected EVRALIX.Common.Geometry.Point3D m_prev = new EVRALIX.Common.Geometry.Point3D();
        protected EVRALIX.Common.Geometry.Point3D m_curr = new EVRALIX.Common.Geometry.Point3D();
        protected EVRALIX.Common.Geometry.Point3D m_backup = new EVRALIX.Common.Geometry.Point3D();

        protected EVRALIX.Common.Geometry.Point3D m_workingPoint = null;
        protected List<EVRALIX.Common.Geometry.Point3D> m_points = new List<EVRALIX.Common.Geometry.Point3D>();

        protected GridNode m_workingNode = null;
        protected EVRALIX.Common.SystemHelpers.Selection m_multiSel = new EVRALIX.Common.SystemHelpers.Selection();

        // objects
        protected EVRALIX.Common.SystemHelpers.SelectedObject m_selectedSpline = null;
        protected EVRALIX.Common.Geometry.GridFactor m_colFac = new EVRALIX.Common.Geometry.GridFactor(3);
        protected EVRALIX.Common.Geometry.GridFactor m_rowFac = new EVRALIX.Common.Geometry.GridFactor(3);
        protected object m_snapObject = null;
        protected object m_selectedObject = null;
        /// <summary>
        /// False until glControl_Load has made the GL context current; glControl_Resize and
        /// glControl_Paint return at once while it is false.
        /// </summary>
        protected bool m_glReady = false;

        protected string m_prj_file = string.Empty;
        protected int m_minsize = 30;
        protected int m_menusize = 200;
        /// <summary>
        /// Signed zone: the absolute value is the UTM zone, the sign gives north (positive) or
        /// south (negative), and 0 means no zone, in which case modes 0 and 1 of
        /// UpdateModelCoordSys skip their UTM setup. Mode 3 sets it back to 0.
        /// </summary>
        protected int m_UtmZone = 0; //set default UTM value to 0!
        /// <summary>
        /// Selects the case in UpdateModelCoordSys: 0 UTM grid, 1 geographic WGS84 grid, 2
        /// caller-supplied system, 3 clear zone; any other value leaves the switch without effect.
        /// </summary>
        protected int m_ISWGS84 = 0;
        protected bool _spatialRef = false;
        protected string _coordSysInfo = null;
        /// <summary>
        /// Grid coordinate system: source of _toViewer and target of _fromViewer. The constructor
        /// sets it to geographic WGS84 when no model is passed.
        /// </summary>
        private CoordinateSystem _coordSys;
        private ICoordinateTransformation _toViewer;
        private ICoordinateTransformation _fromViewer;
        /// <summary>
        /// _toUtm is set only in mode 1 and _fromUtm only in modes 0 and 2, each only when their
        /// conditions hold, so either may still be null.
        /// </summary>
        private ICoordinateTransformation _toUtm;
        private ICoordinateTransformation _fromUtm;

        /// <summary>
        /// Starts null; the constructor replaces it with an empty list.
        /// </summary>
        protected List<EVRALIX.Common.Graphics.Controls.ColorBar> m_colorbars = null;
        /// <summary>
        /// Starts null; the constructor creates the ramp with limits -20 to 2.
        /// </summary>
        protected EVRALIX.Common.Graphics.ColorRamp m_topoColor = null;
        protected bool m_bottomChanged = false;

        protected bool m_autoScaleView = false;
        protected bool m_collapsed = false;
        protected bool m_cancelmenu = false;

        protected PelriRio.Act_License m_lic = new PelriRio.Act_License(Act_Program.ProdName, Act_Program.ProdVersion, Act_Program.ProdSubVersion, Act_Program.BetaText);
        protected EVRALIX.Common.ViewLayers.LayerManager m_layers;
        protected EVRALIX.Common.ViewLayers.TileLayer m_tile;
        protected EFDC_Grid m_efdc_grid = null;

        private int m_dropLineIndex = -1;
        private const string LayerDragFormat = "GridPlusLayerReorder";

        protected UndoRedo m_Undo = null;

        //this is the scale bar
        protected EVRALIX.Controls.ScaleBar m_scalebar = null;

        //this is the North arrow
        protected EVRALIX.Controls.NorthArrow m_compass = null;

        //this is the unit system
        protected EVRALIX.Common.UnitConversion.UnitSystem m_unit = default;

        //this is the legend
        protected EVRALIX.GridLegend m_legend = null;
        protected bool showLegend = true;
        /// <summary>
        /// True when the constructor received no model; it decides whether the Help menu is shown.
        /// </summary>
        protected bool m_standalone = true;

        // measuring
        private EVRALIX.Common.Geometry.Point3D m_measureStart;
        private EVRALIX.Common.Geometry.Point3D m_measureEnd;
        private bool m_measuring;
        private bool m_hasMeasure;
        #endregion

        #region Controls

        private IContainer components;
        private MenuStrip menuStrip1;
        private StatusStrip statusStrip1;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip toolStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private SplitContainer splitContainer1;
        private Panel panel1;
        private Button btnCollapse;
        private ToolStripStatusLabel lblStatus;
        private ToolStripStatusLabel lblMode;
        private ToolStripStatusLabel lblUtmCoords;
        private ToolStripStatusLabel lblUTMZone;
        private ToolStripButton btnNewPrj;
        private ToolStripButton btnOpenPrj;
        private ToolStripButton btnSavePrj;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripDropDownButton btnImport;
        private ToolStripDropDownButton btnExport;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem importOverlayToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem importCVLGridToolStripMenuItem;
        private ToolStripMenuItem importEFDCGridToolStripMenuItem;
        private ToolStripMenuItem exportCVLGridToolStripMenuItem;
        private ToolStripMenuItem exportEFDCGridToolStripMenuItem;
        private ToolStripMenuItem newProjectToolStripMenuItem;
        private ToolStripMenuItem openProjectToolStripMenuItem;
        private ToolStripMenuItem saveProjectToolStripMenuItem;
        private ToolStripMenuItem saveProjectAsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripMenuItem importOverlayToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem importCVLGridToolStripMenuItem1;
        private ToolStripMenuItem importEFDCGridToolStripMenuItem1;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripMenuItem exportCVLGridToolStripMenuItem1;
        private ToolStripMenuItem exportEFDCGridToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem quitApplicationToolStripMenuItem;
        private ToolStripMenuItem importSplinesToolStripMenuItem;
        private ToolStripMenuItem importSplinesToolStripMenuItem1;
        private Label lblLayerInfo;
        private ToolStripButton btnSelect;
        private ToolStripButton btnSpline;
        private ToolStripButton btnEdit;
        private ToolStripButton btnDelete;
        private ToolStripButton toolStripButton8;
        private ToolStripButton btnSpl2Grd;
        private ToolStripButton btnRefine;
        private ToolStripButton btnCoarsen;
        private ToolStripButton btnOrtho;
        private ToolStripButton btnMerge;
        private ToolStripMenuItem splinesToolStripMenuItem;
        private ToolStripMenuItem mnuDrawNewSpline;
        private ToolStripMenuItem mnuGrid;
        private ToolStripMenuItem refineGridToolStripMenuItem;
        private ToolStripMenuItem coarsenGridToolStripMenuItem;
        private ToolStripMenuItem orthogonalizeGridToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem mnuShowGridProperties;
        private ToolStripMenuItem mnuShowGridLabels;
        private ToolStripMenuItem noneToolStripMenuItem;
        private ToolStripMenuItem noneToolStripMenuItem1;
        private ToolStripMenuItem nodalIJIndicesToolStripMenuItem;
        private ToolStripMenuItem cellIJIndicesToolStripMenuItem;
        private ToolStripMenuItem cellLIndicesToolStripMenuItem;
        private ToolStripMenuItem orthogonalDeviationToolStripMenuItem;
        private ToolStripMenuItem cellAreaToolStripMenuItem;
        private ToolStripMenuItem cellAspectRatioToolStripMenuItem;
        private ToolStripMenuItem cellDXToolStripMenuItem;
        private ToolStripMenuItem cellDYToolStripMenuItem;
        private ToolStripMenuItem mergeTwoGridsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem deleteSelectedGridBlockToolStripMenuItem;
        private ToolStripMenuItem mnuCreateGridFromSplines;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem modifyIndexingToolStripMenuItem;
        private ToolStripMenuItem transposeIJIndicesToolStripMenuItem;
        private ToolStripMenuItem flipIIndicesToolStripMenuItem;
        private ToolStripMenuItem flipJIndicesToolStripMenuItem;
        private ToolStripMenuItem rotateIndicesClockwiseToolStripMenuItem;
        private ToolStripMenuItem rotateIndicesCounterClockwiseToolStripMenuItem;
        private ToolStripButton btnLayer;
        private ToolStripButton btnViewExtent;
        private ToolStripButton btnPrevView;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private SplitContainer splitContainer2;
        private Panel panel2;
        private ToolStripButton btnAdd;
        private ToolStripMenuItem updateEFDCModelToolStripMenuItem;
        private ToolStripMenuItem updateEFDCModelAndReturnToolStripMenuItem;
        private ToolStripMenuItem updateEFDCModelToolStripMenuItem1;
        private GroupBox groupBox2;
        private Label lblObjectInfo;
        private GroupBox groupBox1;
        private ToolStripButton btnRegularGrid;
        private ToolStripButton btnRadialGrid;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton btnPolyline;
        private ToolStripMenuItem importImageToolStripMenuItem;
        private ToolStripMenuItem importGeoreferencedImageToolStripMenuItem;
        private ContextMenuStrip treeViewContextMenu;
        private ToolStripMenuItem turnOnAllLayersToolStripMenuItem;
        private ToolStripMenuItem turnOffAllLayersToolStripMenuItem;
        private ToolStripMenuItem turnOnAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem;
        private ToolStripMenuItem turnOffAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem;
        private ToolStripMenuItem turnOffAllLayersExceptTheSelectedOneToolStripMenuItem;
        private ToolStripButton btnUndo;
        private ToolStripButton btnRedo;
        private ToolStripButton btnFrameControls;
        private ToolStripMenuItem importLabelsToolStripMenuItem;
        private ToolStripMenuItem importLablesToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem exportToShapefileToolStripMenuItem;
        private ToolStripMenuItem exportToKMLToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem exportToShapefileToolStripMenuItem1;
        private ToolStripMenuItem exportToKMLToolStripMenuItem1;
        private ToolStripButton btnMeasure;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton btnSettings;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem createNewSplineLayerToolStripMenuItem;
        private ToolStripMenuItem createNewOverlayLayerToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem10;
        private ListBox lbxLayers;
        private ImageList imageList1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel lblGeoCoords;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripMenuItem importScatterDataToolStripMenuItem1;
        private ToolStripMenuItem importScatterDataToolStripMenuItem;
        private ToolStripMenuItem bottomElevationToolStripMenuItem;
        private ToolStripMenuItem bottomElevationToolStripMenuItem1;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem imageGeoreferencingToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem dataToolStripMenuItem;
        private ToolStripMenuItem gridBathymetryInterpolationToolStripMenuItem;
        private ToolStripMenuItem createDEMToolStripMenuItem;
        private ToolStripMenuItem downloadOnlineBathymetryToolStripMenuItem;
        private ToolStripMenuItem importCrossSectionsToolStripMenuItem;
        private ToolStripMenuItem importDEMToolStripMenuItem;
        private ToolStripMenuItem importCrossSectionsToolStripMenuItem1;
        private ToolStripMenuItem importDEMToolStripMenuItem1;
        private ImageList imageList2;
        private ToolStripButton btnSelPoly;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem licenseManagementToolStripMenuItem;
        private ToolStripMenuItem exportGraphicsToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem1;
        private ToolStripMenuItem coordinateConversionToolStripMenuItem;
        private ToolStripMenuItem unitConversionToolStripMenuItem;
        private BackgroundWorker backgroundWorker2;
        private EVRALIX.Common.SystemHelpers.Controls.EvralixControl ctlLegend;
        private ToolStripButton btnPan;
        private ToolStripButton btnZoomRect;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem mnuProjectSettings;
        /// <summary>
        /// Resize and Paint are attached to this control in glControl_Load and MouseWheel in the
        /// constructor.
        /// </summary>
        private OpenTK.WinForms.GLControl glControl1;
        private ToolStripMenuItem mnuImportJSONGrids;
        private ToolStripMenuItem mnuExportJSONAllGrids;
        private ToolStripMenuItem toolStripMenuItemUserGuide;

        #endregion

        #region Constructors

        /// <summary>
        /// A null model means standalone use with a default geographic view; a non-null model is
        /// handed to SetModelEFDC instead.
        /// </summary>
        public frmMain(EVRALIX.EFDC.Model model = null)
        {
            // Must run first, because every control referenced below is created by it.
            InitializeComponent();

            m_standalone = (model == null);
            helpToolStripMenuItem.Visible = m_standalone;

            m_viewer.WMP.Active = true;
            EVRALIX.Common.CommonLib.IsGridApp = true;

            // MultiExtended lets several layers be selected with Shift and Ctrl; rows get 6 pixels
            // above the font height, e.g. FontHeight 15 gives 21-pixel rows.
            lbxLayers.SelectionMode = SelectionMode.MultiExtended;
            lbxLayers.ItemHeight = this.FontHeight + 6;

            // The layer manager is created before the model branch, so it already exists when
            // SetModelEFDC runs.
            m_layers = new EVRALIX.Common.ViewLayers.LayerManager(m_viewer);
            if(model != null)
            {
                this.SetModelEFDC(model);
            }
            else
            {
                // Standalone start: the grid system is geographic WGS84, and both viewer
                // transforms come from the Cartography helper rather than from the factory used in
                // UpdateModelCoordSys.
                _coordSys = GeographicCoordinateSystem.WGS84;
                _fromViewer = EVRALIX.Cartography.GetCoordTrans(m_viewer.CoordSys, _coordSys);
                _toViewer = EVRALIX.Cartography.GetCoordTrans(_coordSys, m_viewer.CoordSys);

                // The default bounds are in WGS84 and are passed through _toViewer before being
                // assigned, so the viewer gets them in its own coordinate system.
                EVRALIX.Bounds bounds = DefaultBackgroundBounds();
                m_viewer.Bounds.Assign(bounds.Transform(_toViewer));
                // Mode 1 matches the WGS84 system set just above, so a later UpdateModelCoordSys
                // call stays in geographic mode.
                m_ISWGS84 = 1;
            }

            // Implement event-based update layer control.
            m_layers.OnUpdateLayerControl += new EventHandler<EventArgs>(this.UpdateLayers);
            glControl1.MouseWheel += new MouseEventHandler(glControl_MouseWheel);
            // Both info labels start empty and hidden.
            lblLayerInfo.Text = "";
            lblObjectInfo.Text = "";
            lblLayerInfo.Visible = false;
            lblObjectInfo.Visible = false;

            m_topoColor = new EVRALIX.Common.Graphics.ColorRamp();
            m_topoColor.SetLimits(-20, 2);
            m_colorbars = new List<EVRALIX.Common.Graphics.Controls.ColorBar>();

            // The compass and scale bar both sit on glControl1 and read m_viewer; both start
            // hidden.
            m_compass = new EVRALIX.Controls.NorthArrow(glControl1, m_viewer);
            m_compass.Visible = false;
            m_scalebar = new EVRALIX.Controls.ScaleBar(glControl1, m_viewer);
            m_scalebar.Visible = false;

            // Worked example: with glControl1 800 wide and a compass 60 wide, x = 730, i.e. 10
            // pixels from the right edge and 5 from the top. A scale bar 200 wide gets x = (800 -
            // 200) / 2 = 300, centred, 100 pixels above the bottom. glControl_Resize updates the
            // scale bar's scale but not these positions.
            m_compass.Location = new System.Drawing.Point(glControl1.Width - m_compass.Width - 10, 5);
            m_scalebar.Location = new System.Drawing.Point((glControl1.Width - m_scalebar.Width) / 2, glControl1.Height - 100);

            LoadSettings();
            m_multiSel.OnChanged += this.Selection_Changed;

            // The DEM menu item starts both disabled and hidden.
            createDEMToolStripMenuItem.Enabled = false;
            createDEMToolStripMenuItem.Visible = false;

            ctlLegend.Visible = false;

            // In standalone use the model passed here is null.
            UpdateAppTitle(model);
        }

        #endregion

        #region ButtonImages

        /// <summary>
        /// Looks up an icon by name, first as the embedded PNG
        /// "EVRALIX.EE.Resources.&lt;name&gt;.png" in the executing assembly, then as an object in
        /// the project resources. Either way it returns a square copy scaled to the current font;
        /// it returns null when neither source has the name.
        /// </summary>
        public Bitmap LoadImage(ToolStripItem ctrl, string name)
        {
            string resource_name = string.Format("EVRALIX.EE.Resources.{0}.png", name);
            Assembly ass = Assembly.GetExecutingAssembly();
            Stream data = ass.GetManifestResourceStream(resource_name);
            // Icon side is 1.5 times the font height, truncated to int, minus the item's vertical
            // margin: FontHeight 16 gives length 24, and a vertical margin of 2 gives a 22-pixel
            // square.
            int length = (int)(FontHeight * 1.5);
            int size = length - ctrl.Margin.Vertical;

            if (data != null)
            {
                // The decoded bitmap only feeds the Bitmap(Image, Size) constructor, which returns
                // a scaled copy.
                Bitmap temp = new Bitmap(data);
                return new Bitmap(temp, new Size(size, size));
            }

            // Fallback used only when no embedded stream was found; anything that is not a Bitmap
            // is ignored.
            object obj = GridPlus.Properties.Resources.ResourceManager.GetObject(name);
            if (obj != null && obj is Bitmap)
            {
                Bitmap temp = (Bitmap)obj;
                return new Bitmap(temp, new Size(size, size));
            }

            // Null tells LoadIcon to leave the item's current image in place.
            return null;
        }

        /// <summary>
        /// The numeric id becomes its decimal text, e.g. 72 becomes "72", so the lookup is
        /// "EVRALIX.EE.Resources.72.png" or the resource named "72".
        /// </summary>
        private void LoadIcon(int id, ToolStripItem ctrl)
        {
            Bitmap image = LoadImage(ctrl, id.ToString());
            // When no icon is found, the image set by the designer stays.
            if (image != null)
            {
                ctrl.Image = image;
            }
        }

        /// <summary>
        /// Gives each menu item the icon for a numeric id. One id may serve several items: 73 is
        /// used for two update items and 50 for both grid properties and orthogonal deviation. Each
        /// call is independent, so a missing icon only skips that item. Sizes follow FontHeight at
        /// the time of the call.
        /// </summary>
        private void LoadIcons()
        {
            //File Tab
            LoadIcon(1, newProjectToolStripMenuItem); //create new project
            LoadIcon(2, openProjectToolStripMenuItem); //open an existing project
            LoadIcon(3, saveProjectToolStripMenuItem); //save project to file
            LoadIcon(72, saveProjectAsToolStripMenuItem);

            //Extra Import Menu
            LoadIcon(510, importToolStripMenuItem);
            LoadIcon(6, exportToolStripMenuItem);
            LoadIcon(73, updateEFDCModelToolStripMenuItem);
            LoadIcon(76, updateEFDCModelAndReturnToolStripMenuItem);
            LoadIcon(4, quitApplicationToolStripMenuItem);

            //import
            LoadIcon(911, importCVLGridToolStripMenuItem1);
            LoadIcon(751, importEFDCGridToolStripMenuItem1);
            LoadIcon(106, importGeoreferencedImageToolStripMenuItem);
            LoadIcon(97, importOverlayToolStripMenuItem1);
            LoadIcon(791, importSplinesToolStripMenuItem);
            LoadIcon(108, importLabelsToolStripMenuItem);
            LoadIcon(95, importCrossSectionsToolStripMenuItem);
            LoadIcon(991, importDEMToolStripMenuItem);
            LoadIcon(841, importScatterDataToolStripMenuItem1);
            //export
            LoadIcon(901, exportCVLGridToolStripMenuItem1);
            LoadIcon(741, exportEFDCGridToolStripMenuItem1);
            LoadIcon(104, exportToShapefileToolStripMenuItem);
            LoadIcon(103, exportToKMLToolStripMenuItem);
            LoadIcon(111, exportGraphicsToolStripMenuItem);

            //SplinesTab
            LoadIcon(12, mnuDrawNewSpline);
            LoadIcon(102, mnuCreateGridFromSplines);

            //UpdateTab
            LoadIcon(73, updateEFDCModelToolStripMenuItem1);

            //GridTab
            LoadIcon(33, refineGridToolStripMenuItem); //regrid - refine grid
            LoadIcon(32, coarsenGridToolStripMenuItem); //coarsening grid
            LoadIcon(24, orthogonalizeGridToolStripMenuItem); //grid orthogonalization
            LoadIcon(35, mergeTwoGridsToolStripMenuItem);
            LoadIcon(62, deleteSelectedGridBlockToolStripMenuItem);
            LoadIcon(63, modifyIndexingToolStripMenuItem);

            //Grid Properties
            LoadIcon(50, mnuShowGridProperties); //Display grid properties
            LoadIcon(56, mnuShowGridLabels); //Display grid labels

            //modify grid indexing
            LoadIcon(38, transposeIJIndicesToolStripMenuItem); //transpose IJ indices
            LoadIcon(39, flipIIndicesToolStripMenuItem); //flip i-indices
            LoadIcon(40, flipJIndicesToolStripMenuItem); //flip j-indices
            LoadIcon(41, rotateIndicesClockwiseToolStripMenuItem); //rotate i,j indices 90 degree clockwise
            LoadIcon(42, rotateIndicesCounterClockwiseToolStripMenuItem); //rotate i,j indices 90 degree counterclockwise

            //color overlay
            LoadIcon(51, noneToolStripMenuItem);
            LoadIcon(50, orthogonalDeviationToolStripMenuItem);
            LoadIcon(47, cellAspectRatioToolStripMenuItem);
            LoadIcon(46, cellAreaToolStripMenuItem);
            LoadIcon(48, cellDXToolStripMenuItem);
            LoadIcon(49, cellDYToolStripMenuItem);

            //DataTab
            LoadIcon(86, bottomElevationToolStripMenuItem); //select bottom elevation overlay
            LoadIcon(87, gridBathymetryInterpolationToolStripMenuItem); //grid bathymetry interpolation
            LoadIcon(88, createDEMToolStripMenuItem); //create DEM
            LoadIcon(110, downloadOnlineBathymetryToolStripMenuItem); //download online bathymetry data

            LoadIcon(139, imageGeoreferencingToolStripMenuItem); //image georeferencing
            //SettingsTab
            LoadIcon(164, coordinateConversionToolStripMenuItem);
            LoadIcon(165, unitConversionToolStripMenuItem);
            LoadIcon(101, settingsToolStripMenuItem);
         }

        #endregion

        #region Settings

        private void LoadGridSettings()
        {

        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs once the GL control has loaded. It hooks Resize and Paint, makes the context
        /// current, marks GL as ready, sets blending and texturing, then runs the resize path once.
        /// </summary>
        private void glControl_Load(object sender, EventArgs e)
        {
            glControl1.Resize += new EventHandler(this.glControl_Resize);
            glControl1.Paint += new PaintEventHandler(this.glControl_Paint);
            // The GL calls below act on the current context, so this control's context is made
            // current before them.
            glControl1.MakeCurrent();
            // From here on glControl_Resize and glControl_Paint do their work instead of returning
            // early.
            m_glReady = true;

            // The constructor hides the scale bar, so this runs only if it was made visible before
            // the load.
            if (m_scalebar.Visible)
            {
                m_scalebar.UpdateTransformation();
            }

            // Standard alpha blending: result = source * alpha + destination * (1 - alpha), so a
            // line at alpha 0.5 over white ends up halfway between its colour and white.
            GL.Enable(EnableCap.LineSmooth);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.Enable(EnableCap.Texture2D);
            GL.ClearColor(Color4.MidnightBlue);
            // The clear colour set last here is white; glControl_Paint sets it again from
            // m_viewer.BackgroundColor before every clear.
            GL.ClearColor(System.Drawing.Color.White);
            // Resize was only just attached, so earlier size changes never reached the handler;
            // calling it once here gives the viewer the current client rectangle.
            this.glControl_Resize(glControl1, EventArgs.Empty);
        }

        /// <summary>
        /// Passes the new pixel rectangle to the viewer, recomputes bounds, updates the view and
        /// queues a repaint.
        /// </summary>
        private void glControl_Resize(object sender, EventArgs e)
        {
            if (!m_glReady)
            {
                return;
            }

            glControl1.MakeCurrent();
            // SetView takes the client rectangle in pixels; UpdateBounds then recomputes the
            // viewer's bounds for that size before UpdateView(true) uses them.
            m_viewer.SetView(glControl1.ClientRectangle, false);
            m_viewer.UpdateBounds();
            this.UpdateView(true);
            // Invalidate only queues a Paint event; drawing happens in glControl_Paint.
            glControl1.Invalidate();

            // The scale is refreshed after every view change, even while the scale bar is hidden.
            if (m_scalebar != null)
            {
                m_scalebar.UpdateScale();
            }
        }

        /// <summary>
        /// Draws one frame: clears to the viewer background, draws the layers in a fixed order
        /// inside saved GL state, swaps buffers, then refreshes the overlays.
        /// </summary>
        private void glControl_Paint(object sender, PaintEventArgs e)
        {
            if (!m_glReady)
            {
                return;
            }

            glControl1.MakeCurrent();
            // With depth testing, lighting and culling off, every primitive is drawn flat and
            // later draws simply cover earlier ones.
            GL.Disable(EnableCap.DepthTest);
            GL.Disable(EnableCap.Lighting);
            GL.Disable(EnableCap.CullFace);

            GL.ClearColor(m_viewer.BackgroundColor);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

            // The matrix and all attribute bits are saved here, so state changes made by the draw
            // routines are undone by the pops below before the next frame.
            GL.PushMatrix();
            GL.PushAttrib(AttribMask.AllAttribBits);
            // Unbinds any 2D texture so drawing starts with no texture left bound.
            GL.BindTexture(TextureTarget.Texture2D, 0);

            // Order sets stacking: rasters at the bottom, then vectors, the selection and finally
            // texts on top.
            ResetDrawLayers();
            DrawRasters();
            DrawVectors();
            DrawSelection();
            DrawTexts();

            // Pops run in reverse order of the pushes: attributes first, then the matrix.
            GL.Flush();
            GL.PopAttrib();
            GL.PopMatrix();

            // CaptureBackground is called after the scene is drawn and before SwapBuffers.
            if (m_compass != null && m_compass.Visible)
            {
                m_compass.CaptureBackground();
            }

            // Shows the finished frame; the overlays below are refreshed after it.
            glControl1.SwapBuffers();

            RefreshLegend();

            if (m_compass != null && m_compass.Visible)
            {
                m_compass.UpdateCompass(m_compass.ClientRectangle);
                m_compass.Refresh();
            }

            // The scale is recomputed on every frame, so it follows zoom changes.
            if (m_scalebar != null && m_scalebar.Visible)
            {
                m_scalebar.UpdateScale();
                m_scalebar.Invalidate();
            }
        }

        /// <summary>
        /// Redraws the legend from the current layers and viewer, only when a legend exists and is
        /// visible; m_legend starts null.
        /// </summary>
        private void RefreshLegend()
        {
            if (m_legend != null && m_legend.Visible)
            {
                m_legend.Refresh(m_layers, m_viewer);
                m_legend.Invalidate();
            }
        }

        #endregion
    }
}
