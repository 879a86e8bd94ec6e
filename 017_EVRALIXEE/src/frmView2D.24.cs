using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.OpenGL;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIXChart;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Controls;
using EVRALIX.Interfaces;
using OpenTK;


namespace EVRALIX.EE
{
  public partial class frmView2D : frmBase, IFormInputUpdater
  {
    #region Member Variables
    protected bool _isGeographic = true;
    private bool m_IsInProgress = false;
    protected Point m_lastLoc;
    private ControlAnchor m_objCellInfo = null;
    private ControlAnchor m_objCopyCell = null;
    protected Bounds m_bounds = new Bounds();
    protected View2D m_viewer = new View2D();
    protected Point3D m_PtNE = new Point3D(0.0, 0.0, 0.0);
    protected Point3D m_prev = new Point3D(0.0, 0.0, 0.0);
    protected Point3D m_last = new Point3D(0.0, 0.0, 0.0);
    protected Point3D m_current = new Point3D(0.0, 0.0, 0.0);
    protected Point3D m_prevdraw = new Point3D(0.0, 0.0, 0.0);
    protected Point3D m_currentdraw = new Point3D(0.0, 0.0, 0.0);
    protected Point3D m_measureStart = new Point3D(0.0, 0.0, 0.0);
    protected Point3D m_measureEnd = new Point3D(0.0, 0.0, 0.0);
    protected bool m_measuring = false;
    protected bool m_hasMeasure = false;
    protected Polyline3D m_poly = new Polyline3D();
    protected int m_selected_point = -1;
    protected int m_selected_poly = -1;
    protected List<Polyline3D> m_lstPoly = new List<Polyline3D>();
    protected EVRALIX.Common.OpenGL.DrawMode m_draw;
    protected MouseMode m_active_mode = MouseMode.Pan;

    protected bool m_selectObject = false;

    protected MouseMode m_poly_menu_mode = MouseMode.Modify;
    protected MouseMode m_2dh_select_menu_mode = MouseMode.SelectCell;
    protected MouseMode m_2dh_cell_edit_mode = MouseMode.Pan;
    protected MouseMode m_2dh_other_mode = MouseMode.Bed_Core;
    protected bool m_view_changed = false;
    protected bool m_editing_mode = false;
    protected bool m_GridEditing = false;
    protected MouseMode m_temp_mode = MouseMode.Pan;

    protected bool m_IsLoaded = false;
    protected int m_pointindex = -1;
    protected int m_polyindex = -1;
    protected int zoom = 5;
    protected bool m_startdraw = false;
    protected bool m_mousewheel = false;
    protected bool m_moved = false;
    protected object m_movingObject = null;
    protected MobileObject m_focusingObject;
    protected int m_oldX = 0;
    protected int m_oldY = 0;
    protected bool m_MoveCellInfo = false;
    protected bool m_MoveCellCopy = false;
    protected int m_selectedcellId = -1;
    protected EFDC.Model m_model;
    protected double m_time;
    protected EFDC.ModelManager m_manager;
    protected List<TimeFrame> m_frames;
    protected List<RoseFrame> m_roses;
    protected ContextMenuStrip m_menu = new ContextMenuStrip();
    protected EE_Legend m_legend;
    protected EE_Selection m_selection = new EE_Selection();
    protected ScaleBar m_scalebar;
    protected EFDC.EFDCLayerManager m_layers;
    protected Common.ViewLayers.TileLayer m_background;
    protected NorthArrow m_compass;
    protected EFDC_DataSeries m_WeightingSeries;
    protected object m_selectedlayer = null;
    protected UnitConversion.UnitSystem m_unit;
    protected int m_sel_tol = 4;
    protected UndoRedo m_UndoRedo;
    private Bitmap _watermarkBmp;
    private int _watermarkTexId = -1;

    protected CoordinateSystem _viewCoordSys;
    protected CoordinateSystem _modelCoordSys;
    protected ICoordinateTransformation _toViewer;   //converts x,y in model coordinates to x,y in viewer coordinates(lat,lon).
    protected ICoordinateTransformation _fromViewer; //converts from x,y viewer(lat,lon) to x,y in model coordinates
    protected ICoordinateTransformation _toUtm;   //converts x,y in model coordinates to x,y in utm coordinates
    protected ICoordinateTransformation _fromUtm; //converts from x,y utm to x,y in model coordinates
    protected bool _spatialRef;

    protected Form m_parent;
    protected bool m_GlLoaded = false;

    public EVRALIX.EFDC.IODiagnostic diag;
    bool IsDataSeriesChanged = false;
    private bool _wasActiveOnNcButtonDown;

    private System.Windows.Forms.ToolStripContainer toolStripContainer1;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel tsslStatusLabel;
    private System.Windows.Forms.ToolStripStatusLabel tsslStatus;
    private EVRALIX.Controls.LayerControl layerControl1;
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
    private OpenTK.WinForms.GLControl glControl1;
    #endregion

    #region Costomer Properties
    public event EventHandler<EventArgs> GotoTimeClicked;
    public event EventHandler<EventArgs> SettingTimeFrameClicked;
    public EFDC.Model Model
    {
      get { return m_model; }
      set { m_model = value; }
    }
    public MouseMode ActiveMode
    {
      get { return m_active_mode; }
      set { m_active_mode = value; }
    }
    public EFDC.ModelManager Manager
    {
      get { return m_manager; }
      set
      {
        // Setting the manager also takes its active model and rebuilds the view bounds; the model
        // coordinate system must be updated before the grid extent is transformed, or the old
        // projection would place the bounds wrongly.
        m_manager = value;
        // With no manager or no active model, the current model, bounds and view are left
        // unchanged.
        if (m_manager != null && m_manager.ActiveModel != null)
        {
          m_model = (EFDC.Model)m_manager.ActiveModel;
          m_bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
          m_bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
          UpdateModelCoordSys();
          // The grid extent is held in model coordinates in m_bounds, while the viewer works in
          // viewer coordinates, so the extent is transformed through _toViewer before being
          // assigned.
          Bounds newBounds = m_bounds.Transform(_toViewer);
          m_viewer.Bounds.Assign(newBounds);
        }
      }
    }
    public EFDC.Model ActiveModel
    {
      get { return m_model; }
      set
      {
        m_model = value;
        m_selection.Model = m_model;
      }
    }
    public EE_Selection Selection
    {
      get { return m_selection; }
    }
    public EFDCLayerManager LayerManager
    {
      get { return m_layers; }
    }

    public List<TimeFrame> TimeFrames
    {
      get { return m_frames; }
      set { m_frames = value; }
    }
    public List<RoseFrame> RoseFrames
    {
      get { return m_roses; }
      set { m_roses = value; }
    }
    public List<string> RecentFiles
    { get; set; }
    public string NewestFile
    { get; set; }
    public bool EditingMode
    {
      get
      {
        return m_editing_mode;
      }
      set
      {
        m_editing_mode = value;
      }

    }
    public object EditingLayer
    {
      get { return layerControl1.EditingLayer; }
    }

    public object SelectedLayer
    {
      get { return layerControl1.SelectedLayer; }
    }
    #endregion

    #region Constructor
    private new IContainer components;
    /// <summary>
    /// The layer manager, compass and scale bar all share m_viewer, so they all draw with the same
    /// view state.
    /// </summary>
    public frmView2D()
    {
      InitializeComponent();

      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;

      m_layers = new EFDC.EFDCLayerManager(m_viewer);
      m_compass = new NorthArrow(this.glControl1, m_viewer);
      m_compass.Visible = false;
      m_frames = new List<TimeFrame>();
      m_roses = new List<RoseFrame>();
      m_scalebar = new ScaleBar(this.glControl1, m_viewer);
      m_scalebar.Visible = false;

      timeControl1.UseGlobal = true;
      // The time control's events are wired here, in the constructor, while layer and selection
      // events are wired only in the Load handler.
      timeControl1.TimeScroll += new EventHandler(timeControl1_TimeScroll);
      timeControl1.GlobalChecked += new EventHandler(timeControl1_GlobalCheck);
      timeControl1.OnOption += new EventHandler(ChangeTimeOptions);
      timeControl1.ShowReLoad = false;

      layerControl1.OnSelect += new EventHandler(LayerControl_SelectLayer);
      layerControl1.OnEditingLayer += new EventHandler(LayerControlEditting);
      // KeyPreview lets the form see keys first, so they can be sent on to the map's key handler.
      this.KeyPreview = true;

      diag = new EFDC.IODiagnostic(statusStrip1, tsslStatusLabel, toolStripProgressBar1.ProgressBar, "");

      m_UndoRedo = new UndoRedo();
      objSelecteCells.Update += SelecteCells_Update;
    }

    public void SelecteCells_Update(object sender, EventArgs e)
    {
        glControl1.Invalidate();
    }

    public frmView2D(Form parent, EFDC.ModelManager manager)
      : this()
    {
      m_parent = parent;
      ControlsIC();
      // The form becomes an MDI child only when the parent is an MDI container; otherwise it is
      // shown on its own.
      if (parent.IsMdiContainer == true)
      {
        this.MdiParent = parent;
      }
     
      Manager = manager;

      // Without an active model there is nothing to title or date, and the remaining setup needs
      // m_model, so construction stops here.
      if (m_model == null) return;

      SetTitles(m_model.Title, m_model.RunTitle);
      timeControl1.SetBaseDate(m_model.Timing.DateBase, m_model.Timing.TBEGIN);
      // A watermark bitmap is taken only when the parent is the main form; for any other parent it
      // stays null.
      _watermarkBmp = this.m_parent is frmMain ? (this.m_parent as frmMain).WaterMark() : null;

      // The viewer's WMP is made active only when the model has a nonzero UTM zone.
      m_viewer.WMP.Active = m_model.UTMZ != 0;
    }
    #endregion

    #region IFormInputUpdater members
    /// <summary>
    /// This refreshes the grid and LPT layers, the time to the model's begin date, and the cell
    /// info after model input changes.
    /// </summary>
    public void UpdateModelInput(EFDC.Model model)
    {
      UpdateGridLayers();
      UpdateLPTLayers();
      UpdateTime(true, model.Timing.DateBegin, timeControl1.Play);
      GetCellInfo(true);
    }
    #endregion

    #region Form Events Handling
    private void frm_View2D_Load(object sender, EventArgs e)
    {
      AddControls();
      m_poly.IsSelected = true;
      // Everything below draws through the GL control, so it runs only once glControl1_Load has
      // set m_GlLoaded; if the GL control is not loaded yet, the view is left uninitialised.
      if (m_GlLoaded == false) return;

      // The 2D text list must exist before InitializeView adds the default layers and draws.
      m_viewer.Initalize2DTextList();  //initialize text and label lis for polygon overlays
      InitializeView();
      ViewFullExtent();
      layerControl1.LocateAnchor();
      objEditCell.LocateAnchor();

      m_objCellInfo = new ControlAnchor(lblCellInfo);
      m_objCellInfo.LocateAnchor();

      m_objCopyCell = new ControlAnchor(plCopyCell);
      m_objCopyCell.LocateAnchor();

      //Receive Events from Layers manager
      m_layers.OnAddLayer += new EventHandler<EventArgs>(AddLayer_Click);
      m_layers.OnOpenLayer += new EventHandler<EventArgs>(OpenLayer_Click);
      m_layers.OnBindData += new EventHandler<EventArgs>(LayerBindData);
      m_layers.OnUpdateData += new EventHandler<EventArgs>(LayerDataChanged);
      m_layers.OnPropertiesChanged += new EventHandler<EventArgs>(PropertiesChanged);
      m_selection.OnChanged += new EventHandler<EventArgs>(Selection_Changed);

      layerControl1.SaveLayersSettingsEvent += new EventHandler(SaveLayersSettings_Event);
      layerControl1.LoadLayersSettingsEvent += new EventHandler(LoadLayersSettings_Event);
      layerControl1.Save2DLayoutEvent += new EventHandler(Save2DLayout_Event);
      layerControl1.Load2DLayoutEvent += new EventHandler(Load2DLayout_Event);
      layerControl1.ExportBitmapEvent += new EventHandler(ExportBitmap_Event);
      layerControl1.ExportAVIEvent += new EventHandler(ExportAVI_Event);
      layerControl1.ExportDEMEvent += new EventHandler(ExportDEM_Event);

      m_scalebar.UpdateScale();

      m_legend = new EE_Legend(this.glControl1, m_model, m_layers, timeControl1.ToString(), m_viewer);
      m_legend.BringToFront();
      m_legend.MouseDown += new MouseEventHandler(legend_Click);
      m_legend.MouseUp += new MouseEventHandler(legend_MouseUp);

      timeControl1.ShowGlobal = true;
      timeControl1.UpdateGlobal(true);
      if (m_model != null)
      {
        timeControl1.SetBaseDate(m_model.Timing.DateBase, m_model.Timing.TBEGIN);
        // The time array is set only when the time control has none yet, so times loaded earlier
        // are not replaced.
        if (timeControl1.Times == null) // Init the first time, then the time contrl has been initialized earlier in ModelController
        {
          timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, 0);
        }
      }

      //Form must be in visual screen
      if (this.Top > SystemInformation.PrimaryMonitorSize.Height)
        this.Top = 0;
      if (this.Left > SystemInformation.PrimaryMonitorSize.Width)
        this.Left = 0;

      UpdateFormTitle();
      layerControl1.Refresh();

      //Ajust size controls in to form
      int maxwidth = tspView2D.Left + tspView2D.Width + tspView2D.Margin.Horizontal
      + timeControl1.Width + timeControl1.Margin.Horizontal + 12; //for the grip
      if (this.ClientSize.Width < maxwidth) this.ClientSize = new Size(maxwidth, ClientSize.Height);
      //end ajust size

      m_legend.Location = new Point(layerControl1.Left, layerControl1.Top + layerControl1.Height + 10);
      
      glControl1.Click += Control_Click;
      // The viewer is stored in the GL control's Tag so code holding only the control can reach
      // it.
      glControl1.Tag = m_viewer;
    }

    /// <summary>
    /// A click on the map activates this form, which may be an MDI child.
    /// </summary>
    private void Control_Click(object sender, EventArgs e)
    {
      this.Activate();
    }
    private void AddControls()
    {
      //Set position to controls
      lblCellInfo.Location = new Point((glControl1.Width - lblCellInfo.Width) / 2, (glControl1.Height - lblCellInfo.Height) / 2);
      objEditCell.Location = new Point(5, layerControl1.Height + 10);
      m_compass.Location = new Point(glControl1.Width - m_compass.Width - 10, 5);
      m_scalebar.Location = new Point((glControl1.Width - m_scalebar.Width) / 2, glControl1.Height - 100);
      m_scalebar.Visible = false;
      lblCellInfo.Visible = false;

      //Setup toolstrip controls
      toolStripContainer1.Margin = new System.Windows.Forms.Padding(0);

      toolStripContainer1.TopToolStripPanel.RowMargin = new Padding(0);
      ToolStripPanel tspCtrol1 = toolStripContainer1.TopToolStripPanel;

      toolStripContainer1.ContentPanel.Controls.Add(glControl1);
      toolStripContainer1.BottomToolStripPanel.Controls.Add(statusStrip1);

      // The toolbar height is twice the font height less the container's vertical margin, so icons
      // scale with the font; for example, a 13 pixel font with no margin gives 26 pixel icons.
      int maximumToolstripHeight = this.FontHeight * 2 - toolStripContainer1.Margin.Vertical;
      // AutoSize is turned off so the fixed height and icon size take effect through ResumeLayout,
      // then turned back on.
      tspView2D.AutoSize = false;
      tspView2D.Height = maximumToolstripHeight + tspView2D.Margin.Top + tspView2D.Margin.Bottom;
      tspView2D.ImageScalingSize = new Size(maximumToolstripHeight, maximumToolstripHeight);
      tspView2D.ResumeLayout();
      tspView2D.AutoSize = true;

      timeControl1.AutoSize = false;
      timeControl1.Height = tspCtrol1.Height;
      timeControl1.ImageScalingSize = new Size(maximumToolstripHeight, maximumToolstripHeight);
      timeControl1.ResumeLayout();
      timeControl1.AutoSize = true;

      // The top panel is cleared and refilled so the toolbar and the time control share a single
      // row, with the toolbar first.
      tspCtrol1.Controls.Clear();
      tspCtrol1.Dock = DockStyle.Top;
      Padding padding = new Padding(0, 2, 2, 0); //Padding for disabling toolstrip control panel
      ToolStripPanelRow row1 = new ToolStripPanelRow(tspCtrol1)
      {
        Margin = padding,
      };

      tspView2D.Location = new Point(0, 0);
      row1.ToolStripPanel.Controls.Add(tspView2D);
      timeControl1.Location = new Point(tspView2D.Left + tspView2D.Width + tspView2D.Margin.Horizontal,
        tspView2D.Location.Y);
      row1.ToolStripPanel.Controls.Add(timeControl1);
      // Child index 0 keeps the toolbar to the left of the time control in the row.
      row1.ToolStripPanel.Controls.SetChildIndex(tspView2D, 0);
      tspCtrol1.Height = tspView2D.Height;
      toolStripContainer1.Height = tspView2D.Height;

      tsslCoords.Text = "";
      tsslCoords.AutoSize = true;
      tsslStatus.Text = "";
      tsslStatus.AutoSize = true;
      tsslStatusLabel.Text = "";


      tspCtrol1.PerformLayout();
      toolStripContainer1.PerformAutoScale();
      toolStripContainer1.PerformLayout();
    }
    private void frm_View2D_Resize(object sender, EventArgs e)
    {
      // A minimised form reports a client size of 1 pixel or less; anchoring against that size
      // would misplace the floating controls.
      if (ClientSize.Width <= 1 || ClientSize.Height <= 1) return; // In case minimized

      layerControl1.AdjustAnchor();
      objEditCell.AdjustAnchor();
      // The cell info and copy cell anchors are created only in the Load handler, so they may
      // still be null when a resize event arrives.
      if (m_objCellInfo != null && lblCellInfo.Visible == true)
        m_objCellInfo.AdjustAnchor();
      if (m_objCopyCell != null && plCopyCell.Visible == true)
        m_objCopyCell.AdjustAnchor();

      ResetControl(m_legend);
    }
    private void frm_View2D_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
    }
    private void frmView2D_KeyDown(object sender, KeyEventArgs e)
    {
      // Keys typed into the time control are not passed on as map commands.
      if (timeControl1.IsKeyActive == true) return;

      glControl1_KeyDown(sender, e);
    }

    private void frmView2D_HelpButtonClicked(Object sender, CancelEventArgs e)
    {
      CommonLib.ShowHelp(this);
    }

    private void frmView2D_HelpRequested(Object sender, HelpEventArgs hlpevent)
    {
      Control ctrl = (Control)sender;

      CommonLib.ShowHelp(this);

      hlpevent.Handled = true;

    }

    private void frmView2D_FormClosing(Object sender, FormClosingEventArgs e)
    {
      // Outstanding background tile jobs are cancelled before the form hides.
      if (m_background != null) m_background.cancelOutstandingJobs();
      CommonLib.SaveSetting("View2D", this);
      // The form is hidden and its settings saved; closing is not cancelled here.
      this.Hide();
    }
    #endregion

    #region Loaded Events
    public void InitializeView()
    {
      // The view bounds are rebuilt from the model extent in viewer coordinates, then fitted to
      // the GL control's client rectangle.
      Bounds newBounds = m_bounds.Transform(_toViewer);
      m_viewer.Bounds.Assign(newBounds);
      m_viewer.SetView(glControl1.ClientRectangle, false);
      AddDefaultLayers();
      glControl1.Invalidate();
      layerControl1.Location = new Point(5, 5);

      // The number passed with each menu item is the layer kind that AddNewLayer_Click receives;
      // the numbers are not in menu order, so each item must keep its own.
      layerControl1.AddContextMenuItem("-", null, 0);
      layerControl1.AddContextMenuItem("Add New Grid Mask Layer", new EventHandler(AddNewLayer_Click), 1);
      layerControl1.AddContextMenuItem("Add New Grid Connection Layer", new EventHandler(AddNewLayer_Click), 2);
      layerControl1.AddContextMenuItem("Add New Graticule Layer", new EventHandler(AddNewLayer_Click), 3);
      layerControl1.AddContextMenuItem("Add New XYZ Scatter Layer", new EventHandler(AddNewLayer_Click), 4);
      layerControl1.AddContextMenuItem("Add New Label Layer", new EventHandler(AddNewLayer_Click), 6);
      layerControl1.AddContextMenuItem("Add New Overlay Layer", new EventHandler(AddNewLayer_Click), 5);
      layerControl1.AddContextMenuItem("Add New Photo Layer", new EventHandler(AddNewLayer_Click), 11);
      layerControl1.AddContextMenuItem("Add New Sediment Bed Core Layer", new EventHandler(AddNewLayer_Click), 7);
      layerControl1.AddContextMenuItem("Add New Channel Modifier Layer", new EventHandler(AddNewLayer_Click), 8);

      SetToolTip();
    }

    public void SetFocus()
    {
      // Before the GL control has loaded there is no GL context to make current.
      if (!m_GlLoaded)
        return;
      this.glControl1.Focus();
      this.glControl1.MakeCurrent();
    }

    private void glControl1_Load(object sender, EventArgs e)
    {
      m_IsLoaded = true;
      // m_GlLoaded gates the view setup in the form's Load handler and SetFocus.
      m_GlLoaded = true;
      layerControl1.Control = glControl1;
      this.glControl1.MouseWheel += new MouseEventHandler(this.glControl1_MouseWheel);
      
      // The GL context must be current before any GL call, including the clear colour set next.
      this.glControl1.MakeCurrent();
      OpenTK.Graphics.OpenGL.GL.ClearColor(Color.White);
    }
    #endregion
  }
}
