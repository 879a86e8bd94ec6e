/*
 * Base window for the model's charts, hosting one EFDCChart (EEChart1) with its toolbar, legend
 * box, cell-info label and time control. The constructor copies the model's date base, titles and
 * folder settings into the chart, makes the form an MDI child when the parent allows it, and turns
 * toolbar buttons on or off by the concrete subclass type. Time frames are read from INI sections
 * and bound to the model's boundary, wind or atmospheric series. UpdateTimeFrames then puts them
 * on the chart and moves them to the current time. Load finishes the setup and clears IsLoading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using DrawMode = EVRALIX.Common.Enums.DrawMode;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EE;

using EVRALIX.Controls;

namespace EVRALIX
{
    public partial class frmPlotEEChart : Form
    {
        /// <summary>
        /// Set by lblCellInfo_MouseDown and cleared by MouseUp; lblCellInfo_MouseMove drags the
        /// label only while this is true and the left button is held.
        /// </summary>
        protected bool m_mouseDown = false;
        private bool dsichart_loaded = false;
        public EventHandler parent;
        #region GlobalTime
        public EventHandler SetTimeGlobal;
        #endregion
        protected bool m_view_changed;
        protected DrawMode m_draw;
        /// <summary>
        /// Press point in lblCellInfo's own coordinates, stored at MouseDown and read on each
        /// MouseMove to get the drag offset.
        /// </summary>
        protected System.Drawing.PointF m_prev = new System.Drawing.PointF(0, 0);
        protected System.Drawing.PointF m_current = new System.Drawing.PointF(0, 0);
        protected MouseMode m_active_mode = MouseMode.Pan;

        protected MouseMode m_prev_mode = MouseMode.Pan;
        protected ModelManager m_manager;
        protected Model m_model;
        public Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }
        public ModelManager Manager
        {
            get { return m_manager; }
            set { m_manager = value; }
        }
        protected UnitSystem m_unit;
        public IODiagnostic Diag;
        protected Comments EVRALIXComment;
        protected List<EFDCSeries> m_series;

        /// <summary>
        /// Load shows the next/previous series buttons and the station box only when Groups holds
        /// more than one entry; a null or single-entry list leaves them as the designer set them.
        /// </summary>
        public int GroupIdx = 0;
        public List<int> Groups;

        /// <summary>
        /// UpdateTimeFrames and LoadIniTimeFrame run foreach over this list, so it must be set
        /// before either is called.
        /// </summary>
        public List<TimeFrame> TimeFrames { get; set; }

        /// <summary>
        /// These two handlers are attached to a frame only when UpdateTimeFrames first sees it as
        /// newly created, so handlers added after that never reach frames already on the chart.
        /// </summary>
        public event EventHandler<EventArgs> SettingTimeFrameClicked;
        public event EventHandler<EventArgs> GotoTimeClicked;
        public event EventHandler OnToggleJulianDates;


        public event EventHandler OnClose;
        public event EventHandler OnTime;
        public event EventHandler OncurStation;
        public event EventHandler OnSize;
        public event EventHandler DataSettings;

        public event EventHandler TimingFrame;
        public ChartType Type
        {
            get { return m_type; }
        }


        public event EventHandler UpdateRecentFiles;


        protected ChartType m_type;
        /// <summary>
        /// vertical exaggeration factor
        /// </summary>
        public float HDRYView;
        protected List<PictureBox> picComments = new List<PictureBox>();
        protected Form m_parent;
        /// <summary>
        /// Default layout file name; LayoutFilter is a file-dialog filter made of
        /// description|pattern pairs, with time series first, then vertical and longitudinal
        /// profile, then all files.
        /// </summary>
        public string LayoutFile = "TS_Layout.tsl";
        public string LayoutFilter = "Time Series Layout (*.tsl)|*.tsl|Vertical Profile Layout (*.vpl)|*.vpl|Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";
        /// <summary>
        /// Set in the constructor from FolderSettings for the model's Hash and copied into the data
        /// and image paths; it stays null when no model is passed.
        /// </summary>
        public string LayoutFilePath { get; set; }
        public string ImageExportPath { get; set; }

        public string DataExportPath { get; set; }

        public string DataImportPath { get; set; }
        public List<string> RecentFiles { get; set; }
        public string NewestFile { get; set; }
        protected ChartAxis tmpAxis = null;

        #region Non Designer's variables
        /// <summary>
        /// InitializeComponent must run first because every other member reads the controls it
        /// creates; IsLoading stays true until frm_PlotTimeSeries_Load finishes.
        /// </summary>
        public frmPlotEEChart()
        {
            InitializeComponent();
            DoubleBuffered = true;
            IsLoading = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before they are
        /// configured. The model is optional: with null, the unit system, date base, titles and
        /// layout path are not set, and the export and import paths end up null. showTB is not read
        /// here.
        /// </summary>
        public frmPlotEEChart(Form parent, Model model, bool showTB = false)
            : this()
        {
            
            AutoScaleMode = AutoScaleMode.Inherit;
            tspTSeries.Visible = true;
            // Runs after tspTSeries is made visible so the per-subclass button choices apply to a
            // shown toolbar.
            Toolbars();
            this.m_model = model;
            if (m_model != null)
                this.m_unit = m_model.Units;
            this.m_parent = parent;
            // Only an MDI-container parent adopts the form; the form's own menu strip is then
            // hidden. With any other parent the menus stay as the designer left them.
            if (m_parent != null && m_parent.IsMdiContainer)
            {
                MdiParent = m_parent;
                ShowToolStripMenu(false);
            }
            // A new window starts as a blank plot; subclasses are expected to set their own chart
            // type and data later.
            m_type = ChartType.BlankPlot;
            timeControl1.Visible = false;
            if (m_model != null)
                EEChart1.DateBase = m_model.Timing.DateBase;
            EEChart1.ChartType = (int)ChartType.BlankPlot;
            EEChart1.Invalidate();

            if (model != null)
            {
                EEChart1.LPOpt = model.LPOpt;
                EEChart1.IJin = model.IJin;
                EEChart1.DrapeFile = model.DrapeFile;
                LayoutFilePath = FolderSettings.GetWorkingFolderByGroup(m_model.Hash, 9, "");
                EEChart1.MainTitle.Text = m_model.Title;
                EEChart1.SubTitle.Text = m_model.RunTitle;
            }
            // Data import, data export and image export all start in the same folder as layouts.
            this.DataExportPath = this.DataImportPath = LayoutFilePath;
            this.ImageExportPath = LayoutFilePath;
            // A visible legend is attached to the chart, anchored, and placed where picLegend
            // sits. Otherwise the picLegend box is simply hidden.
            if (EEChart1.Legend.Visible)
            {
                (EEChart1.Legend as EvralixControl).AddToParent(EEChart1, true);
                (EEChart1.Legend as EvralixControl).LocateAnchor();
                EEChart1.Legend.Location = picLegend.Location;
                picLegend.Invalidate();
            }
            else
                picLegend.Visible = false;
            tsslCoords.AutoSize = true;
        }

        /// <summary>
        /// Chooses toolbar items by the runtime subclass, and the first matching type check wins.
        /// Every listed type hides separators 6 and 14. The timing-frame button is shown for the 2D
        /// vertical view, LP and VP, and hidden for TS. Only the 2D vertical view also hides import
        /// and export. Any other type keeps the designer's defaults.
        /// </summary>
        private void Toolbars()
        {
            if (this is frmPlot2DVView)
            {
                btnTimingFrameTB.Visible = true;
                btnImport.Visible = false;
                btnExport.Visible = false;
                toolStripSeparator6.Visible = false;
                toolStripSeparator14.Visible = false;
            }
            else if (this is frmPlotLP)
            {
                btnTimingFrameTB.Visible = true;
                toolStripSeparator6.Visible = false;                
                toolStripSeparator14.Visible = false;
                
            }
            else if (this is frmPlotVP)
            {
                btnTimingFrameTB.Visible = true;
                toolStripSeparator6.Visible = false;                
                toolStripSeparator14.Visible = false;
                
            }
            else if (this is frmPlotTS)
            {
                btnTimingFrameTB.Visible = false;
                toolStripSeparator6.Visible = false;                
                toolStripSeparator14.Visible = false;
            }
        }

        /// <summary>
        /// Updates the picLegend left and top positions
        /// </summary>
        public void UpdateLegendPos(int left, int top)
        {
            picLegend.Left = left;
            picLegend.Top = top;
        }

        /// <summary>
        /// Returns at once when the unit system is unchanged, which avoids a needless axis rebuild
        /// and repaint. Otherwise the stored unit is replaced before UpdateAxis and
        /// UpdateSeriesAxis run, so both see the new system. Chart and legend are then repainted.
        /// Subclasses may override it.
        /// </summary>
        public virtual void ChangeUnitSystem(UnitSystem unit_system)
        {
            if (this.m_unit == unit_system) return;
            this.m_unit = unit_system;

            UpdateAxis(true,true,false);
            UpdateSeriesAxis();
            EEChart1.Invalidate();
            picLegend.Invalidate();
        }
        /// <summary>
        /// Makes two passes in one loop. A frame flagged IsNewlyCreated is put on EEChart1 and
        /// given the form's click handlers. Every frame is then moved to time, which defaults to 0.
        /// </summary>
        public void UpdateTimeFrames(bool global, double time = 0)
        {
            foreach (var tf in TimeFrames)
            {
                if (tf.IsNewlyCreated)
                {
                    // Visible is saved before AddToParent and restored after it, so attaching a
                    // frame keeps the visibility it was read or created with.
                    bool v = tf.Visible;
                    tf.AddToParent(EEChart1);
                    tf.Visible = v;
                    if (GotoTimeClicked != null)
                        tf.GotoTimeClicked += GotoTimeClicked;
                    if (SettingTimeFrameClicked != null)
                        tf.SettingTimeFrameClicked += SettingTimeFrameClicked;
                    
                    // Clearing the flag means later calls do not attach the frame again or
                    // subscribe its handlers twice.
                    tf.IsNewlyCreated = false;
                }
                tf.UpdateTime(time);
            }
        }

        public void RemoveTimingFrame(TimeFrame frame)
        {
            // Takes the frame off the chart (or, not yet attached, the form) it sits on;
            // frm_TimeFrame takes it out of TimeFrames.
            frame.Parent?.Controls.Remove(frame);
        }
        /// <summary>
        /// Rebuilds TimeFrames from an INI file. A count of 0 returns early and leaves the current
        /// frames untouched. Otherwise the old frames are removed and cleared, and frame i is read
        /// from section "&lt;Section&gt;.TimeFrame_&lt;i+1&gt;"; for example, Section "Plot" with i
        /// = 0 reads "Plot.TimeFrame_1". Each frame is bound to its source, gets its control
        /// settings, and is added to the list. Finally all frames are attached and set to the time
        /// control's current time.
        /// </summary>
        public void LoadIniTimeFrame(EVRALIX.Common.SystemHelpers.IniFile fi, string Section)
        {
            try
            {
                int n = fi.ReadInteger(Section, "TimeFrameCount", 0);
                if (n == 0) return;
                string sec, content;
                foreach (var t in TimeFrames)
                {
                    // Old frames are removed from the chart (or form) they sit on before the list is cleared. Otherwise
                    // they would stay on screen with no entry left to update them.
                    t.Parent?.Controls.Remove(t);
                }
                TimeFrames.Clear();

                for (int i = 0; i < n; i++)
                {
                    TimeFrame tf = new TimeFrame(m_model);
                    content = "TimeFrame_" + (i + 1).ToString();
                    sec = Section + "." + content;
                    tf.ReadIniFile(fi, sec);
                    // A SourceID of -1 means the frame has no source; it skips binding but still
                    // gets its control settings and is added.
                    if (tf.SourceID != -1)
                    {
                        switch (tf.Type)
                        {
                            case FrameType.FlowSource:
                            case FrameType.WQSource:
                                // For boundary frames, the stored SourceType picks which boundary
                                // group is searched and which model series list supplies the data.
                                BoundaryType n1 = (BoundaryType)tf.SourceType;
                                if (n1 == BoundaryType.WaterLevel || n1 == BoundaryType.OTPS ||
                                    n1 == BoundaryType.PointSource || n1 == BoundaryType.None)
                                {
                                    // Water level, OTPS, point source and None search BcGroupLevel
                                    // by Index, and the first match wins. PrimaryId is 1-based
                                    // into PSER, so PrimaryId 3 takes PSER[2]. A PrimaryId of 0 or
                                    // one past the list's end gives AssignData(null). If no Index
                                    // matches, the frame keeps no source.
                                    foreach (var t in m_model.BoundaryConditionRepository.BcGroupLevel)
                                    {
                                        if (t.Index == tf.SourceID)
                                        {
                                            tf.Source = t;
                                            tf.ID = t.Name;
                                            if (t.PrimaryId > 0 && t.PrimaryId - 1 < m_model.PSER.Count)
                                                tf.AssignData(m_model.PSER[t.PrimaryId - 1]);
                                            else
                                                tf.AssignData(null);
                                            break;
                                        }
                                    }
                                }
                                else if (n1 == BoundaryType.Flow)
                                {
                                    // Flow frames search BcGroupPointSource and take their data
                                    // from QSER, with the same 1-based PrimaryId rule and the same
                                    // null fallback.
                                    foreach (var t in m_model.BoundaryConditionRepository.BcGroupPointSource)
                                    {
                                        if (t.Index == tf.SourceID)
                                        {
                                            tf.Source = t;
                                            tf.ID = t.Name;
                                            if (t.PrimaryId > 0 && t.PrimaryId - 1 < m_model.QSER.Count)
                                                tf.AssignData(m_model.QSER[t.PrimaryId - 1]);
                                            else
                                                tf.AssignData(null);
                                            break;
                                        }
                                    }
                                }
                                else if (n1 == BoundaryType.WithdrawalReturn)
                                {
                                    foreach (var t in m_model.BoundaryConditionRepository.BcGroupWR)
                                    {
                                        // Here the match also needs a PrimaryId that fits QWRSR.
                                        // An entry whose Index matches but whose id is 0 or out of
                                        // range is passed over, and the search goes on to later
                                        // entries.
                                        if (t.Index == tf.SourceID && t.PrimaryId > 0 && t.PrimaryId - 1 < m_model.QWRSR.Count)
                                        {
                                            tf.Source = t;
                                            tf.ID = t.Name;
                                            if (t.PrimaryId > 0 && t.PrimaryId - 1 < m_model.QWRSR.Count)
                                                tf.AssignData(m_model.QWRSR[t.PrimaryId - 1]);
                                            else
                                                tf.AssignData(null);
                                            break;
                                        }
                                    }
                                }
                                else if (n1 == BoundaryType.Structure)
                                {
                                    // Structure frames search BcGroupStruct and read from
                                    // FLOWTABLE, with the same 1-based PrimaryId rule.
                                    foreach (var t in m_model.BoundaryConditionRepository.BcGroupStruct)
                                    {
                                        if (t.Index == tf.SourceID)
                                        {
                                            tf.Source = t;
                                            tf.ID = t.Name;
                                            if (t.PrimaryId > 0 && t.PrimaryId - 1 < m_model.FLOWTABLE.Count)
                                                tf.AssignData(m_model.FLOWTABLE[t.PrimaryId - 1]);
                                            else
                                                tf.AssignData(null);
                                            break;
                                        }
                                    }
                                }
                                else if (n1 == BoundaryType.Jet)
                                {
                                    foreach (var t in m_model.BoundaryConditionRepository.BcGroupJet)
                                    {
                                        if (t.Index == tf.SourceID)
                                        {
                                            tf.Source = t;
                                            tf.ID = t.Name;
                                            // Jet frames try QWRSR first and fall back to QSER. If
                                            // PrimaryId fits neither list, AssignData is not
                                            // called at all, though Source and ID are still set.
                                            if (t.PrimaryId > 0 && t.PrimaryId - 1 < m_model.QWRSR.Count && m_model.QWRSR.Count > 0)
                                            {
                                                tf.AssignData(m_model.QWRSR[t.PrimaryId - 1]);
                                            }
                                            else if (t.PrimaryId > 0 && t.PrimaryId - 1 < m_model.QSER.Count && m_model.QSER.Count > 0)
                                            {
                                                tf.AssignData(m_model.QSER[t.PrimaryId - 1]);
                                            }
                                            break;
                                        }
                                    }
                                }
                                break;
                            case FrameType.Wind:
                                // For wind, SourceID is used directly as a 0-based index into
                                // WSER, not as a 1-based PrimaryId. An out-of-range index throws
                                // and is handled by the catch below.
                                var wind = m_model.WindModule.WSER[tf.SourceID];
                                tf.Source = wind;
                                tf.ID = wind.Name;
                                tf.AssignData(wind);
                                
                                break;
                            case FrameType.Atmo:
                                var atmo = m_model.AtmModule.ASER[tf.SourceID];
                                tf.Source = atmo;
                                tf.ID = atmo.Name;
                                // Atmospheric frames also copy SourceType into ATM before the
                                // series is assigned.
                                tf.ATM = tf.SourceType;
                                tf.AssignData(atmo);
                                
                                break;
                        }
                    }
                    // Control settings are read from the "CTL" key after binding, and the frame is
                    // added whether or not a source was found.
                    fi.ReadControl(tf, sec, "CTL");
                    TimeFrames.Add(tf);
                }

                Model m = (Model)m_manager.ActiveModel;

                // The time control's time is taken relative to the model's DateBase, so every
                // loaded frame shows the same moment as this chart.
                double gTime = timeControl1.GetTime(m_model.Timing.DateBase);
                UpdateTimeFrames(true, gTime);
            }
            catch (Exception ex)
            {
                // The error is shown with the form's caption. Any frames already added are still
                // attached and moved to time 0, so a partial load is not left hanging off the
                // chart.
                DialogService.Show(ex.Message, this.Text);
                if (TimeFrames != null)
                    UpdateTimeFrames(true);
            }
        }

        #endregion


        /// <summary>
        /// Despite the parameter's name, true shows the File, View and Data menus and the menu
        /// strip, and false hides them. The constructor passes false for MDI children.
        /// </summary>
        protected void ShowToolStripMenu(bool hidden)
        {
            fileToolStripMenuItem.Visible = hidden;
            viewToolStripMenuItem.Visible = hidden;
            dataToolStripMenuItem.Visible = hidden;
            menuStrip1.Visible = hidden;
        }

        #region Time Control EventHandlers
        /// <summary>
        /// Empty in this class; subclasses override it to redraw when the time control scrolls.
        /// </summary>
        public virtual void timeControl1_TimeScroll(object sender, EventArgs e)
        {

        }
        #endregion


        public event EventHandler SaveLayout_Click;
        public event EventHandler LoadLayout_Click;
        /// <summary>
        /// Gives outside code the chart control; the setter only reassigns the field.
        /// </summary>
        public EVRALIX.EE.EFDCChart EFDC_Chart
        {
            get { return EEChart1; }
            set { EEChart1 = value; }
        }

        /// <summary>
        /// MainTitle and SubTitle read and write the chart's title text directly, and subclasses
        /// may override them.
        /// </summary>
        public virtual string MainTitle
        {
            get
            {
                return EEChart1.MainTitle.Text;

            }
            set { EEChart1.MainTitle.Text = value; }
        }
        public virtual string SubTitle
        {
            get
            {
                return EEChart1.SubTitle.Text;
            }
            set { EEChart1.SubTitle.Text = value; }
        }

        
        /// <summary>
        /// Measures the comment text first so the optional background is sized to the text, plus 2
        /// pixels of width. The fill is drawn only when FillBG is set, and the text always goes at
        /// the origin in TextColor, on top of any fill.
        /// </summary>
        protected void DrawPicComment(Graphics g, Comments cmt)
        {
            SizeF fsize = g.MeasureString(cmt.Text, cmt.Font);
            Brush b = new SolidBrush(System.Drawing.Color.White);

            if(cmt.FillBG)
            {
                b = new SolidBrush(cmt.BgColor);
                g.FillRectangle(b, 0, 0, fsize.Width + 2, fsize.Height);
            }
            
            b = new SolidBrush(cmt.TextColor);
            g.DrawString(cmt.Text, cmt.Font, b, new PointF(0,0));
                    
        }
        #region Mouse Events
        protected void lblCellInfo_MouseDown(object sender, MouseEventArgs e)
        {
            m_mouseDown = true;
            m_prev = e.Location;
        }
        protected void lblCellInfo_MouseMove(object sender, MouseEventArgs e)
        {
            // MouseEventArgs coordinates are relative to the label, which moves with the cursor,
            // so m_prev does not need updating. For example, a press at (10,5) followed by a move
            // to (14,8) shifts the label by +4 and +3.
            if (e.Button == MouseButtons.Left && m_mouseDown)
                this.lblCellInfo.Location = new System.Drawing.Point(this.lblCellInfo.Location.X - ((int)m_prev.X - e.X), this.lblCellInfo.Location.Y - ((int)m_prev.Y - e.Y));
        }
        protected void lblCellInfo_MouseUp(object sender, MouseEventArgs e)
        {
            m_mouseDown = false;
        }
        #endregion

        #region frm_PlotTimeSeries_Events
        private float MASlider = 1;
        /// <summary>
        /// Setup order matters. Controls are added before any repaint. The right and top grid lines
        /// are turned off. tmpAxis is created on the left. IsChanged is reset so the setup is not
        /// counted as a user edit. Comment picture boxes are removed before they are rebuilt, so
        /// none are doubled. IsLoading is cleared last, so handlers that check it ignore everything
        /// done during load.
        /// </summary>
        protected virtual void frm_PlotTimeSeries_Load(object sender, EventArgs e)
        {
            AddControls();
            lblCellInfo.Visible = false;
            EEChart1.RightAxis.ShowGridLine = false;
            EEChart1.TopAxis.ShowGridLine = false;
            EEChart1.Invalidate();
            picLegend.Invalidate();
            this.btnApplyStyle.Visible = true;
            // Series navigation appears only for multiple groups, and the station box starts at
            // "1" for the first group.
            if (Groups != null && Groups.Count > 1)
            {
                this.btnNextSeries.Visible = true;
                this.btnPreviousSeries.Visible = true;
                this.txtCurStation.Text = "1";
                this.txtCurStation.Visible = true;
            }
            tmpAxis = new ChartAxis(EEChart1, DockStyle.Left);
            EEChart1.IsChanged = false;
            RemovePicComments();
            InitPicComments();
            EEChart1_Load(null,null);
            // Clicking the chart activates this form, which matters when several chart windows
            // share an MDI parent.
            this.EEChart1.Click += Control_Click;//To activate only
            // Data export is enabled only when CommonLib.ExtractData allows it.
            btnExport.Enabled = CommonLib.ExtractData;
            IsLoading = false;
        }

        private void Control_Click(object sender, EventArgs e)
        {
            this.Activate();
        }


        int idxLocation = -1;
        #endregion

        protected string m_userDataExportFile = "";
        public bool[] isToggleKey = new bool[3];
        /// <summary>
        /// True from the constructor until the end of frm_PlotTimeSeries_Load.
        /// </summary>
        public bool IsLoading = false;
        public DateTime CurTime;
        public bool IsProcess = false;
        public bool IsDataSettings = false;

        public bool[] BoxWisker;

        public List<EFDCSeries> OrgSeries;

        private double xlogmin, xlogmax, XStep;
        private float MALength;
        public object ptCellInfo = null;
        private double x1, x2, y1, y2;

        public List<Station> CalTrack = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataSeriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem setupPrinterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prinToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem exportGraphicsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataExtentToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem zoomInToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem saveLayoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadLayoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem btnSaveAllLayout;
        private System.Windows.Forms.MenuStrip menuStrip2;
        private System.Windows.Forms.ToolStripMenuItem btnProperties;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem21;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem22;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem23;
        protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItem24;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem25;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem26;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem27;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem17;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem18;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem19;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem13;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem14;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem btnEdit;
        private System.Windows.Forms.StatusStrip miniToolStrip;
        protected System.Windows.Forms.StatusStrip statusStrip1;
        protected System.Windows.Forms.ToolStripStatusLabel tsslStatus;
        protected System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        protected System.Windows.Forms.ToolStripStatusLabel tsslCoords;
        /// <summary>
        /// The single chart that titles, legend, axes and time frames all attach to; most members
        /// of this form read or change it.
        /// </summary>
        protected EVRALIX.EE.EFDCChart EEChart1;
        private System.Windows.Forms.PictureBox picComment;
        protected System.Windows.Forms.Label lblCellInfo;
        /// <summary>
        /// Marks where the legend sits. The constructor moves a visible legend to its location and
        /// hides the box when the legend is hidden.
        /// </summary>
        protected System.Windows.Forms.PictureBox picLegend;
        private System.Windows.Forms.Panel panel2;
        protected System.Windows.Forms.ToolStrip tspTSeries;
        private System.Windows.Forms.ToolStripButton btnOpen;
        private System.Windows.Forms.ToolStripButton btnSave;
        protected System.Windows.Forms.ToolStripButton btnSaveAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        protected System.Windows.Forms.ToolStripButton btnData;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnGraphics;
        protected System.Windows.Forms.ToolStripButton btnAnimation;
        private System.Windows.Forms.ToolStripButton btnPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnShowGrid;
        private System.Windows.Forms.ToolStripButton btnComments;
        private System.Windows.Forms.ToolStripButton btnMarker;
        /// <summary>
        /// Shown or hidden per subclass in Toolbars.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton btnTimingFrameTB;
        private System.Windows.Forms.ToolStripMenuItem btnTimingFrame;
        private System.Windows.Forms.ToolStripMenuItem btnControls;
        protected System.Windows.Forms.ToolStripSplitButton btnContourSettings;
        private System.Windows.Forms.ToolStripMenuItem showContourToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contourSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSplitButton btnAxisFonts;
        private System.Windows.Forms.ToolStripMenuItem btnUseLastEditAxisforAll;
        private System.Windows.Forms.ToolStripMenuItem btnIncreaseAxisFonts;
        private System.Windows.Forms.ToolStripMenuItem btndecreaseAxisFonts;
        private System.Windows.Forms.ToolStripMenuItem btnincreaseLegendFonts;
        private System.Windows.Forms.ToolStripMenuItem btndecreaseLegendFonts;
        private System.Windows.Forms.ToolStripButton btnSetting;
        private System.Windows.Forms.ToolStripButton btnApplyStyle;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton btnZoomExtents;
        private System.Windows.Forms.ToolStripButton btnZoomIn;
        private System.Windows.Forms.ToolStripButton btnZoomOut;
        private System.Windows.Forms.ToolStripButton btnZoom;
        private System.Windows.Forms.ToolStripButton btnPan;
        private System.Windows.Forms.ToolStripButton btnSelectObj;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton btnMoveLeft;
        private System.Windows.Forms.ToolStripButton btnMoveDown;
        private System.Windows.Forms.ToolStripButton btnMoveUp;
        private System.Windows.Forms.ToolStripButton btnMoveRight;
        /// <summary>
        /// Hidden by every branch of Toolbars, together with toolStripSeparator14.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        protected System.Windows.Forms.ToolStripButton btnPreviousInterval;
        protected System.Windows.Forms.ToolStripButton btnNextInterval;
        protected System.Windows.Forms.ToolStripTextBox txtCurPage;
        protected System.Windows.Forms.ToolStripButton btnPreviousSeries;
        protected System.Windows.Forms.ToolStripButton btnNextSeries;
        private System.Windows.Forms.ToolStripTextBox txtCurStation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        /// <summary>
        /// Hidden by the constructor. LoadIniTimeFrame still reads its time to position the loaded
        /// frames.
        /// </summary>
        protected EVRALIX.Controls.TimeControl timeControl1;
        private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
        private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
        private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
        private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
        private System.Windows.Forms.ToolStripContentPanel ContentPanel;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
    }
}
