/*
 * Main window of the application: it holds the model manager, the toolbars and menus, and the
 * shared time control. The constructor builds the designer controls and then sets up a culture
 * with invariant numbers and fixed date patterns. It also binds the time control to the manager's
 * time array, parents a hidden log window and creates two background workers. The asynchronous
 * Load handler runs the rest of start-up: the browser environment, a modal splash, the licence
 * check, settings, timers, menu state and notifications. If the licence check fails, it stops
 * before any of that work. Menu and toolbar commands that need a model are switched on and off
 * together by EnableMenuItems.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EE.Notifications;
using Microsoft.Web.WebView2.Core;
using Sentry;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.EE
{
    /// <summary>
    /// The main application class.
    /// </summary>
    public partial class frmMain : Form
    {
        private frmModelControl modelForm;
        private EVRALIX.Common.UnitConversion.frmConversionUtility m_conversionUtility;
        /// <summary>
        /// Vertical offset used to place the log window above the bottom chrome. It is computed
        /// once in the constructor from the heights of the menu, both toolbars and the status
        /// strip, plus 30 pixels.
        /// </summary>
        private int topLog;
        /// <summary>
        /// Both this worker and metricsWorker come from CreateBackgroundWorker in the constructor,
        /// so they exist before Load runs.
        /// </summary>
        private BackgroundWorker bgw;
        private BackgroundWorker metricsWorker;
        protected EVRALIX.Common.UnitConversion.UnitSystem m_unit;
        protected DateTime[] m_TimesWS;
        protected bool isLoading;
        private Action<string> m_pendingGridSettingsSave;
        private PelriRio.LicenseLockController _licenseLockController;
        private const string RunFlagFile = "0run";
        private bool m_inRunWatchTick;
        private Process process;
        /// <summary>
        /// Display culture built in the constructor from English. Its number format is replaced
        /// with the invariant one, so decimals always use a dot whatever the user's locale. Its
        /// long and short date and long time patterns come from StringConstants.
        /// </summary>
        public CultureInfo CultureInfo;

        private IContainer components = null;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolTip toolTip;
        private ToolStripButton newToolStripButton;
        private ToolStripButton openToolStripButton;
        private ToolStripButton saveToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton printToolStripButton;
        private ToolStripButton printPreviewToolStripButton;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnCellMap;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileMenu;
        private ToolStripMenuItem mnuModelNew;
        private ToolStripMenuItem mnuModelOpen;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem mnuModelSave;
        private ToolStripMenuItem mnuModelSaveAs;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem mnuLoadProject;
        private ToolStripMenuItem mnuExit;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripMenuItem mnuErrorLog;
        private ToolStripMenuItem windowsMenu;
        private ToolStripMenuItem newWindowToolStripMenuItem;
        private ToolStripMenuItem cascadeToolStripMenuItem;
        private ToolStripMenuItem tileVerticalToolStripMenuItem;
        private ToolStripMenuItem tileHorizontalToolStripMenuItem;
        private ToolStripMenuItem closeAllToolStripMenuItem;
        private ToolStripMenuItem arrangeIconsToolStripMenuItem;
        private ToolStripMenuItem helpMenu;
        private ToolStripMenuItem contentsToolStripMenuItem;
        private ToolStripMenuItem indexToolStripMenuItem;
        private ToolStripMenuItem searchToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripMenuItem mnuSaveProject;
        private ToolStrip tspMain;
        private ToolStrip tspInfo;
        private ToolStripLabel toolStripLabel1;
        private ToolStripLabel toolStripLabel2;
        private ToolStripTextBox txtActiveCells;
        private ToolStripLabel toolStripLabel3;
        private ToolStripTextBox txtActiveKC;
        private ToolStripLabel toolStripLabel4;
        private ToolStripTextBox txtActiveKB;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripLabel toolStripLabel5;
        private ToolStripTextBox txtActiveFrom;
        private ToolStripLabel toolStripLabel6;
        private ToolStripTextBox txtActiveTo;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripLabel toolStripLabel7;
        private ToolStripComboBox cbxActiveModel;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripButton btnCloseActiveModel;
        private ToolStripMenuItem mnuModelClose;
        private ToolStripMenuItem mnuModelShowActive;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripButton btn2DHNewView;
        private ToolStripButton btn3DNewView;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripButton btnEFDCRun;
        private ToolStripMenuItem mnuModelCellMap;
        private ToolStripMenuItem exportBitmapToolStripMenuItem;
        private ToolStripMenuItem exportAnimationToolStripMenuItem;
        private ToolStripButton btn2DHExtractVP;
        private ToolStripMenuItem mnuArrangeWindows;
        private ToolStripMenuItem mnuImageGeoreference;
        private ToolStripButton btn2DVNewView;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem mnuRecentModels;
        private ToolStripMenuItem mnuColorRampEditor;
        private ToolStripMenuItem conversionToolStripMenuItem;
        private ToolStripMenuItem mnuUnitConversion;
        private ToolStripMenuItem mnuCoordinateConversion;
        private ToolStripMenuItem fluxExtractionToolStripMenuItem;
        private ToolStripButton btnLProfiles;
        private ToolStripButton btnFlux;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem mnuModelMassBalance;
        private ToolStripMenuItem mnuModelStatistics;
        private ToolStripMenuItem licenseManagerToolStripMenuItem;
        private ToolStripMenuItem mnuDownloadData;
        private ToolStripMenuItem mnuModelTidalLevel;
        private ToolStripMenuItem mnuStationTides;
        private ToolStripMenuItem editInputFilesToolStripMenuItem;
        private ToolStripMenuItem editEFDCINPToolStripMenuItem;
        private ToolStripMenuItem editDXDYINPToolStripMenuItem;
        private ToolStripMenuItem editLXLYINPToolStripMenuItem;
        private ToolStripMenuItem editCELLINPToolStripMenuItem;
        private ToolStripMenuItem editWQ3DWCINPToolStripMenuItem;
        private ToolStripMenuItem editASERINPToolStripMenuItem;
        private ToolStripMenuItem editWQ3DSDINPToolStripMenuItem;
        private ToolStripMenuItem editOtherINPToolStripMenuItem;
        private ToolStripMenuItem settingShowINPEditorToolStripMenuItem;
        private ToolStripMenuItem toolBarsToolStripMenuItem;
        private ToolStripMenuItem mnuModelNesting;
        private ToolStripSeparator toolStripSeparator32;
        private ToolStripMenuItem mnuModelReScanOutput;
        private ToolStripMenuItem view2DHToolStripMenuItem;
        private ToolStripMenuItem mnu2DHNewView;
        private ToolStripMenuItem mnu2DHLoadSettings;
        private BackgroundWorker backgroundWorker1;
        private EVRALIX.Common.SystemHelpers.ToolStripSpringTextBox txtActiveFolder;
        private ToolStripMenuItem mnuModelCreateWarmStart;
        private ToolStripButton btn2DHExtractTS;
        private ToolStripMenuItem mnuModelGenerateReport;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem View3DToolStripMenuItem;
        private ToolStripMenuItem mnu3DNewView;
        private ToolStripButton btnRefresh;
        private ToolStripMenuItem dVViewToolStripMenuItem;
        private ToolStripMenuItem mnu2DVNewView;
        private ToolStripMenuItem mnuTS;
        private ToolStripMenuItem mnuTSNewTimeSeriesPlot;
        private ToolStripMenuItem mnuTSNewBlankPlot;
        private ToolStripMenuItem mnuTSLoadSettings;
        private ToolStripSeparator toolStripMenuItem29;
        private ToolStripMenuItem mnuSaveWindow;
        private ToolStripMenuItem mnuRestoreWindow;
        private ToolStripSeparator toolStripMenuItem30;
        private ToolStripMenuItem dataExtractionToolStripMenuItem;
        private ToolStripMenuItem mnu2DVLoadLayout;
        private ToolStripMenuItem mnuLP;
        private ToolStripMenuItem mnuLPNew;
        private ToolStripMenuItem mnuLPLoadLayout;
        private ToolStripMenuItem mnuVP;
        private ToolStripMenuItem mnuVP_New;
        private ToolStripMenuItem mnuVP_LoadLayout;
        private BackgroundWorker backgroundWorker2;
        private Timer timerDongle;
        private ToolStripMenuItem mnuToolNewBlankPlot;
        /// <summary>
        /// Started in Load only when the licence reports usage tracking; otherwise it stays off.
        /// </summary>
        private Timer timerTracking;
        private ToolStripMenuItem mnuToolTimeStep;
        private ToolStripMenuItem mnuTimeStepStatistics;
        private ToolStripMenuItem mnuConvertTVF;
        /// <summary>
        /// Given a 5000 ms interval in Load but left disabled there.
        /// </summary>
        private Timer timerAutoGen;
        private ToolStripMenuItem mnuLoadLayout3D;
        private ToolStripMenuItem mnuExportNetCDF;
        private ToolStripMenuItem mnuCloseAllModels;
        private ToolStripMenuItem mnuMassLoading;
        private ToolStripMenuItem mnuWaterBalance;
        private ToolStripMenuItem mnuCoordFileConvert;
        private ToolStripSeparator toolStripMenuItem31;
        private ToolStripSeparator toolStripMenuItem32;
        private ToolStripMenuItem mnuCVLGrid;
        private ToolStripMenuItem editWSERINPToolStripMenuItem;
        private ToolStripButton btnSetting;
        private ToolStripMenuItem mnuConversionUtility;
        private ToolStripMenuItem taylorDiagramToolStripMenuItem;
        private ToolStripContainer toolStripContainer1;
        /// <summary>
        /// Bound in the constructor to the manager's TimeArray starting at index 0. Its TimeScroll
        /// and OnOption events are routed to this form, and global time sharing is kept off.
        /// </summary>
        private EVRALIX.Controls.TimeControl timeControl1;
        private Panel pnlToolbar;
        private Panel pnlTop;
        private ToolStripMenuItem mnuEFDCTheory;
        private ToolStripMenuItem mnuEULA;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripStatusLabel tslLicenseInfo;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem mnuProjectSettings;
        private Panel panel1;
        private ToolStripMenuItem mnuTecplot;

        // Fields (controls of the built InitializeComponent, frmMain.Layout.Designer.cs, and state) that the other pieces use; declared as in frmMain.OtherVersion.cs
        private bool isAutoCalib;
        private ImageList imglstView2D;
        private ToolStripMenuItem exportAVIToolStripMenuItem;
        private ToolStripButton btnTSLoadSettings;
        private ToolStripButton btnTSSaveSettings;
        private ToolStripButton btnSaveAll;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripButton btnTSDataSeries;
        private ToolStripButton btnTSImportData;
        private ToolStripButton btnTSExportData;
        private ToolStripSeparator toolStripSeparator20;
        private ToolStripButton btnTSComments;
        private ToolStripButton btnTSMarkers;
        private ToolStripButton btnTSChartSettings;
        private ToolStripButton btnApplyStyle;
        private ToolStripButton btnTSMoveLeft;
        private ToolStripButton btnTSMoveDown;
        private ToolStripButton btnTSMoveUp;
        private ToolStripButton btnTSMoveRight;
        private ToolStripSeparator toolStripSeparator22;
        private ToolStripButton btnTSZoomIn;
        private ToolStripButton btnTSZoomOut;
        private ToolStripButton btnTSViewAllData;
        private ToolStripButton btnTSZoomArea;
        private ToolStripButton btnTSPan;
        private ToolStripSeparator toolStripSeparator23;
        private ToolStripButton btnTSPrevStation;
        private ToolStripButton btnTSNextStation;
        private ToolStripDropDownButton btnTSContours;
        private ToolStripMenuItem showContourToolStripMenuItem;
        private ToolStripMenuItem contourSettingsToolStripMenuItem;
        private ToolStripButton btnVPLoadSettings;
        private ToolStripButton btnVPSaveSettings;
        private ToolStripButton btnSaveAll2;
        private ToolStripSeparator toolStripSeparator24;
        private ToolStripButton btnVPExportImage;
        private ToolStripSeparator toolStripSeparator25;
        private ToolStripButton btnVPStationData;
        private ToolStripButton btnVPImportData;
        private ToolStripButton btnVPExportData;
        private ToolStripSeparator toolStripSeparator26;
        private ToolStripButton btnVPComments;
        private ToolStripButton btnVPMarkers;
        private ToolStripButton btnVPChartSettings;
        private ToolStripButton btnApply2;
        private ToolStripSeparator toolStripSeparator27;
        private ToolStripButton btnVPMoveLeft;
        private ToolStripButton btnVPMoveDown;
        private ToolStripButton btnVPMoveUp;
        private ToolStripButton btnVPMoveRight;
        private ToolStripSeparator toolStripSeparator28;
        private ToolStripButton btnVPZoomIn;
        private ToolStripButton btnVPZoomOut;
        private ToolStripButton btnVPViewAllData;
        private ToolStripButton btnVPZoomArea;
        private ToolStripButton btnVPPan;
        private ToolStripButton btnVPSelectObj;
        private ToolStripButton btnVPAnimate;
        private ToolStripSeparator toolStripSeparator29;
        private ToolStripButton btnVPPrevPlot;
        private ToolStripButton btnVPNextPlot;
        private ToolStripSeparator toolStripSeparator30;
        private ToolStripButton btnVPPrevStation;
        private ToolStripButton btnVPNextStation;
        private ToolStripButton btnVPLayout;
        private ToolStripMenuItem editTXSERINPToolStripMenuItem;
        private ToolStripMenuItem editTOXBINPToolStripMenuItem;
        private ToolStripMenuItem editTOXWINPToolStripMenuItem;
        private ToolStripMenuItem editSNSERINPToolStripMenuItem;
        private ToolStripMenuItem editSDSERINPToolStripMenuItem;
        private ToolStripMenuItem editMHKINPToolStripMenuItem;
        private ToolStripMenuItem editShellfishINPToolStripMenuItem;
        private ToolStripMenuItem editShffarmINPToolStripMenuItem;
        private ToolStripDropDownButton btnTimingFrameTB;
        private System.Windows.Forms.Timer timer1;
        private ToolStripSplitButton btnAxisFonts;
        private ToolStripMenuItem btnUseLastEditAxisforAll;
        private ToolStripMenuItem btnIncreaseAxisFonts;
        private ToolStripMenuItem btndecreaseAxisFonts;
        private ToolStripMenuItem btnincreaseLegendFonts;
        private ToolStripMenuItem btndecreaseLegendFonts;
        private ToolStripMenuItem verticalProfilesToolStripMenuItem;
        private ToolStripMenuItem mnuVPNewVerticalProfilePlot;
        private ToolStripMenuItem mnuVPLoadSettings;
        private ToolStripButton btnTBSetting;
        private ToolStripButton btnTBSize;
        private ToolStripButton btnShowGrid;
        private ToolStripButton btnVPShowGrid;
        private ToolStripTextBox txtCurPage;
        private ToolStripTextBox txtCurStation;
        private ToolStripSeparator toolStripSeparator49;
        private ToolStripLabel lblCurStation;
        private ToolStripSeparator toolStripButton1;
        protected ToolStripButton btnPreviousInterval;
        protected ToolStripButton btnNextInterval;
        protected ToolStripTextBox txtCurInterval;
        private ToolStripTextBox txtTSCurStation;
        private ToolStripLabel toolStripLabel8;
        private ToolStripMenuItem mnuGenDEM;
        private ToolStripMenuItem mnuDateConversion;
        private ToolStripMenuItem btnTimingFrame;
        private ToolStripMenuItem btnControls;
        public IODiagnostic diag;
        private static int lineCount = 0;

        private EVRALIX.EE.Notifications.NotificationService _notificationService;
        private NotificationBellButton _notificationBell;
        private System.Windows.Forms.ToolStrip _bellHost;
        private ToastManager _toastManager;
        private frmNotificationCenter _notificationCenter;

        // Windows API constants for icon setting
        private const int WM_SETICON = 0x0080;
        /// <summary>
        /// wParam value for the small icon shown in the title bar.
        /// </summary>
        private const int ICON_SMALL = 0;
        /// <summary>
        /// wParam value for the large icon used by Alt+Tab and the taskbar.
        /// </summary>
        private const int ICON_BIG = 1;

        // Import SendMessage to directly set window icon
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Refresh the window icon directly using Windows API
        /// </summary>
        private void RefreshWindowIcon()
        {
            // Reading Handle on a form without one would force the handle to be created, so the
            // IsHandleCreated check keeps this a no-op until the window exists. A null Icon is
            // skipped as well. The same icon handle is sent for both sizes and Windows scales it
            // as needed.
            if (IsHandleCreated && Icon != null)
            {
                // Force refresh the window icon using Windows API
                SendMessage(Handle, WM_SETICON, (IntPtr)ICON_BIG, Icon.Handle);
                SendMessage(Handle, WM_SETICON, (IntPtr)ICON_SMALL, Icon.Handle);
            }
        }

        /// <summary>
        /// Override OnHandleCreated to ensure icon is set when window handle is created
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The base call runs first so the native window exists when the icon message is sent.
            base.OnHandleCreated(e);
            RefreshWindowIcon();
        }

        /// <summary>
        /// Override OnShown to ensure icon is set when window is first displayed
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // BeginInvoke queues the refresh behind the messages already pending. The icon is
            // therefore sent again after the first display has finished, not in the middle of it.
            base.OnShown(e);
            // Force icon refresh when window is first shown
            BeginInvoke(new Action(RefreshWindowIcon));
        }

        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public frmMain()
        {
            // Must run first: every following line touches designer controls. The m_manager and
            // frmLogs field initializers have already run before this body, so those objects exist
            // here even though they are declared further down.
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            EVRALIX.Common.CommonLib.GetSetting("Main", this);

            // Built per form instead of using the thread culture, so parsing and formatting
            // through this.CultureInfo do not change with the user's regional settings.
            this.CultureInfo = new CultureInfo("en");
            this.CultureInfo.NumberFormat = NumberFormatInfo.InvariantInfo;
            this.CultureInfo.DateTimeFormat.LongDatePattern = EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime;
            this.CultureInfo.DateTimeFormat.ShortDatePattern = EVRALIX.Common.SystemHelpers.StringConstants.FormatDate;
            this.CultureInfo.DateTimeFormat.LongTimePattern = EVRALIX.Common.SystemHelpers.StringConstants.FormatTime;


            // The form's font height is copied into the static EFDC Constants for code that sizes
            // things from it.
            EVRALIX.EFDC.Constants.FontHeight = this.FontHeight;


            this.AutoScaleMode = AutoScaleMode.Dpi;

            this.tspView2D_SetIcons();

            // Index 0 makes the first entry of the manager's time array current. With no models
            // loaded, the time array is whatever the fresh manager provides.
            timeControl1.SetTimeArray(this.m_manager, m_manager.TimeArray, 0);
            timeControl1.UseGlobal = false;
            timeControl1.TimeScroll += timeControl1_TimeScroll;
            timeControl1.OnOption += ChangeTimeOptions;
            timeControl1.ShowReLoad = false;

            // The log window becomes an MDI child of this form. It is positioned and then hidden,
            // so showing it later needs no placement step.
            frmLogs.MdiParent = this;

            // Worked example: a 24 px menu, two 25 px toolbars and a 22 px status strip give
            // 24+25+25+22+30 = 126. With an 800 px client height and a 200 px log window, the
            // log's top lands at 800-200-126 = 474.
            topLog = this.menuStrip.Height + tspMain.Height + tspInfo.Height + this.statusStrip.Height + 30;
            frmLogs.Location = new System.Drawing.Point(this.ClientRectangle.Left, this.ClientRectangle.Height - frmLogs.Height - topLog);
            // Position is set to the same point as Location so the log window keeps the computed
            // spot as its remembered position.
            frmLogs.Position = frmLogs.Location;
            frmLogs.Visible = false;


            // Two separate workers, so a long task on one does not block work queued on the other.
            bgw = this.CreateBackgroundWorker();
            metricsWorker = this.CreateBackgroundWorker();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public frmMain(string[] args) : this()
        {
            // The chained default constructor has already built the controls and the manager, so a
            // model can load here. Null or empty arguments load nothing. Only the last argument is
            // used: for args {"a", "b.inp"}, only "b.inp" is opened.
            if (args != null)
            {
                if (args.Length > 0)
                {
                    LoadModel(args[args.Length - 1]);
                }
            }
        }
        #endregion


         public StatusStrip StatusStrip { get { return statusStrip; } set { statusStrip = value; } }

         public ToolStripStatusLabel StatusLabel { get { return this.toolStripStatusLabel1; } set { toolStripStatusLabel1 = value; } }

         public ToolStripProgressBar StatusBar { get { return toolStripProgressBar1; } set { toolStripProgressBar1 = value; } }

         public EVRALIX.EFDC.ModelManager Manager { get { return this.m_manager; } set { m_manager = value; } }

        /// <summary>
        /// The active model of the model manager
        /// </summary>
        public EVRALIX.EFDC.Model ActiveModel
        {
            // Casts whatever the manager holds as active; it is null when the manager reports no
            // active model.
            get { return (EVRALIX.EFDC.Model)m_manager.ActiveModel; }
            set
            {
                // Assigning the model that is already active does nothing. The activate, show and
                // menu-refresh steps below run only on a real change.
                if (m_manager.ActiveModel != value)
                {
                    // Order matters: the manager's active model is switched first, then it is
                    // shown, then the Edit Input Files menu is rebuilt from the new model.
                    SetActiveModel(value);
                    ShowActiveModel(false);
                    UpdateEditInputFilesMenu();
                }
            }
        }

        /// <summary>
        /// The unit system used for display
        /// </summary>
        public EVRALIX.Common.UnitConversion.UnitSystem UnitSystem
        {
            get { return m_unit; }
            // The setter does not write m_unit itself; ChangeUnitSystem receives the new value.
            set { ChangeUnitSystem(value); }
        }

        /// <summary>
        /// Toolbar Setup for View 2D Window
        /// </summary>
        private void tspView2D_SetIcons()
        {
            BindIcons();
        }

        /// <summary>
        /// Created with the form; the constructor makes it an MDI child and hides it.
        /// </summary>
        private frmLogs frmLogs = new frmLogs();

        private DateTime m_lasttime = DateTime.MinValue;
        private EE_Settings eeSettings = new EE_Settings();
        /// <summary>
        /// Initialized before any constructor body runs, so the constructor can hand its TimeArray
        /// to the time control.
        /// </summary>
        protected EVRALIX.EFDC.ModelManager m_manager = new EVRALIX.EFDC.ModelManager();
        /// <summary>
        /// Fixed file in the user's temp folder, so the last grid settings survive between runs for
        /// the same user.
        /// </summary>
        private readonly string m_lastGridSettingsPath = Path.Combine(Path.GetTempPath(), "EE_LastGridSettings.gridsettings");
        /// <summary>
        /// Licence object for this product, built from the product name, version, sub-version and
        /// beta text in Act_Program. Load runs its check and the heartbeat service.
        /// </summary>
        protected PelriRio.ActLicense m_lic = new PelriRio.ActLicense(EVRALIX.EE.Act_Program.ProdName, EVRALIX.EE.Act_Program.ProdVersion, EVRALIX.EE.Act_Program.ProdSubVersion, EVRALIX.EE.Act_Program.BetaText);
        /// <summary>
        /// Read-only tracker instance kept for the life of the form.
        /// </summary>
        private readonly PelriRio.LicenseStatusTransitionTracker _licenseStatusTracker = new PelriRio.LicenseStatusTransitionTracker();
        private bool m_licChecking;     // frm_Main_Load's licence check is running (read by frm_Main_FormClosing)
        /// <summary>
        /// Public profile lists shared with other windows of the application.
        /// </summary>
        public List<EVRALIX.ChartProfile> LProfiles = new List<EVRALIX.ChartProfile>();
        public List<EVRALIX.ChartProfile> VSProfiles = new List<EVRALIX.ChartProfile>();

        private readonly ChartEntrySets m_tsLayers = new ChartEntrySets();
        private readonly ChartEntrySets m_vpLayers = new ChartEntrySets();
        /// <summary>
        /// Saved time windows keyed by model without keeping the model alive. Once a model is no
        /// longer referenced elsewhere, its entry disappears with it, so closed models need no
        /// manual removal.
        /// </summary>
        private readonly ConditionalWeakTable<EVRALIX.EFDC.Model, frmExtractTS.SavedTimeWindow> m_tsTimeWindows
            = new ConditionalWeakTable<EVRALIX.EFDC.Model, frmExtractTS.SavedTimeWindow>();

        /// <summary>
        /// Declared async void because it is an event handler. During the awaited licence check the
        /// message loop keeps running, so other events can fire before start-up finishes.
        /// </summary>
        private async void frm_Main_Load(object sender, System.EventArgs e)
        {
            // initialize toolbar
            this.SetToolbar();
            // Not awaited: it returns at its first await, and the browser environment is created
            // while the splash and licence steps proceed. It handles its own exceptions.
            InitializeBrowswer();
            // splash screen
            using (frmSplashScreen splashScreen = new(this.m_lic, true))
            {
                // Modal, so Load does not continue until the splash is closed; disposing it at the
                // end of the using block frees it at once.
                splashScreen.ShowDialog(this);
            }

            // prepare shortcuts
            this.KeyPreview = true;
            // Install a message filter so Esc anywhere cancels animation.
            System.Windows.Forms.Application.AddMessageFilter(new AnimationEscFilter(this.timeControl1));

            // The title is set once before the licence check and again after it resolves.
            GetFormTitle();
            // The release tag is the sub-version followed by " Release " and six digits from the
            // licence release date: two each for year, month and day.
            EVRALIX.EFDC.Report.ProdRelease = Act_Program.ProdSubVersion + " Release " + this.m_lic.ReleaseDate.ToString("yyMMdd");
            // The report generator receives the same tag, so both report paths print identical
            // text.
            EVRALIX.EFDC.ReportGenerator.ProdRelease = EVRALIX.EFDC.Report.ProdRelease;

            // Both bypass flags are cleared before the check so that check runs without bypass.
            PelriRio.ActLicense.PMCBypass = false;
            PelriRio.Act_License.PMCBypass = false;     // the flag License Management (frmLicMan) reads
            m_licChecking = true;
            await this.m_lic.CheckLicensing(this);
            m_licChecking = false;

            // Without a licence no start-up step runs after the message. Application.Exit is run
            // once Load has returned: Mono fails on a window disposed while it is being shown.
            if (!PelriRio.LicInfo.IsActivated)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("The application will stop now!", this.Text, 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                BeginInvoke(new Action(System.Windows.Forms.Application.Exit));
                return;
            }
            else if (PelriRio.LicInfo.IsActivated &&
              !PelriRio.LicInfo.IsOffline && !PelriRio.LicInfo.IsDemo && !string.IsNullOrEmpty(PelriRio.LicInfo.ActivationID))
            {
                // Heartbeat and lock control run only for licences that are activated, online, not
                // demo and carry an activation ID; offline and demo licences skip both.
                _licenseLockController = new PelriRio.LicenseLockController(this, this.m_lic);
                // Subscribed before the service starts, so no status change raised once it is
                // running is missed.
                this.m_lic.HeartbeatStatusChanged += OnHeartbeatStatusChanged;
                this.m_lic.StartHeartbeatService(PelriRio.LicInfo.MachineID, this);
            }
            GetFormTitle();
            // Called only after the licence has been resolved and the process is staying open.
            Telemetry.OnLicenseResolved();

            // eeSettings
            this.ReadEESettings();

            // Time Control
            timeControl1.ShowGlobal = false;
            // The time control works on this form's own time only; the global time is neither
            // shown nor used, and UpdateGlobal(false) applies that.
            timeControl1.UseGlobal = false;
            timeControl1.UpdateGlobal(false);

            // auto generate
            this.timerAutoGen.Interval = 5000;
            // The interval is set up front, so enabling the timer later needs only the Enabled
            // flag.
            this.timerAutoGen.Enabled = false;

            // start the usage tracking timer when application in initializaed.
            if (PelriRio.LicInfo.IsReportUsage)
            {
                // start tracking service
                timerTracking.Enabled = true;
                timerTracking.Start();
            }

            // enable context menu
            this.EnableMenuItems();

            // link iodiagnostics to the status strip
            EVRALIX.Common.IODiagnostic.Instance.LinkToForm(statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar);

            // Initialize notification service BEFORE HelpService (HelpService fires registered actions on startup)
            this.InitializeNotifications();
            EVRALIX.Common.OnlineHelp.HelpService.Initialize("ee", Act_Program.ProdVersion);
            // Set last, so "Ready." appears only after every start-up step has finished.
            this.toolStripStatusLabel1.Text = "Ready.";

        }


        /// <summary>
        /// Creates the shared WebView2 environment once per process and keeps it in a static field.
        /// Later calls find it set and do nothing. It is async void, so each failure has to be
        /// caught here.
        /// </summary>
        private async void InitializeBrowswer()
        {
            try
            {
                if (EVRALIX.Common.CommonLib.WebView2Environment == null)
                {
                    // The browser profile folder is created if missing. Environment creation is
                    // attempted only if the folder then exists.
                    var userDataFolder = EVRALIX.Common.SystemHelpers.AppDataPaths.WebView2Dir;
                    if (!Directory.Exists(userDataFolder))
                        Directory.CreateDirectory(userDataFolder!);

                    if (Directory.Exists(userDataFolder))
                    {
                        EVRALIX.Common.CommonLib.WebView2Environment = await CoreWebView2Environment.CreateAsync(null, userDataFolder);
                    }
                }
            }
            catch (WebView2RuntimeNotFoundException)
            {
                // Raised when no WebView2 runtime is installed. The user is asked whether to open
                // the runtime download page, and the static environment stays null.
                var result = EVRALIX.Common.SystemHelpers.DialogService.Show(
                    "WebView2 Runtime is not installed. Do you want to download and install it now?",
                    "WebView2 Runtime Not Found",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    // Launch official Microsoft installer page
                    Process.Start(new ProcessStartInfo("https://go.microsoft.com/fwlink/p/?LinkId=2124703") { UseShellExecute = true });
                }
            }
            catch (FileNotFoundException ex)
            {
                // A missing file is only logged as a warning; start-up continues without an
                // environment.
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log($"Warning:" + ex.Message);
            }
            catch (Exception e)
            {
                // Any other failure is reported to Sentry and swallowed. An exception escaping an
                // async void method would be rethrown on the UI context and could end the
                // application.
                SentrySdk.CaptureException(e);
            }
        }


        private void EnableMenuItems()
        {
            // True only when the manager and its model list both exist and the list holds at least
            // one model. With zero models every item below is disabled; after loading a first
            // model, calling this again enables them all.
            var firstModel = this.m_manager != null && this.m_manager.Models != null && this.m_manager.Models.Count > 0;
            this.mnuModelClose.Enabled = firstModel;
            this.mnuCloseAllModels.Enabled = firstModel;
            this.mnuModelSave.Enabled = firstModel;
            this.mnuModelSaveAs.Enabled = firstModel;
            this.mnuModelShowActive.Enabled = firstModel;
            this.mnuModelCellMap.Enabled = firstModel;
            this.mnuModelReScanOutput.Enabled = firstModel;
            this.mnuModelCreateWarmStart.Enabled = firstModel;
            this.mnuModelNesting.Enabled = firstModel;
            this.mnuModelGenerateReport.Enabled = firstModel;

            // Views, plots, extraction, balance and statistics tools all need a loaded model, so
            // they follow the same flag.
            this.mnuSaveProject.Enabled = firstModel;
            this.view2DHToolStripMenuItem.Enabled = firstModel;
            this.dVViewToolStripMenuItem.Enabled = firstModel;
            this.View3DToolStripMenuItem.Enabled = firstModel;
            this.mnuTS.Enabled = firstModel;
            this.mnuVP.Enabled = firstModel;
            this.mnuLP.Enabled = firstModel;
            this.fluxExtractionToolStripMenuItem.Enabled = firstModel;
            this.dataExtractionToolStripMenuItem.Enabled = firstModel;
            this.mnuModelMassBalance.Enabled = firstModel;
            this.mnuModelStatistics.Enabled = firstModel;
            this.mnuWaterBalance.Enabled = firstModel;
            this.mnuMassLoading.Enabled = firstModel;
            this.mnuDownloadData.Enabled = firstModel;
            this.mnuToolTimeStep.Enabled = firstModel;
            this.mnuTimeStepStatistics.Enabled = firstModel;
            this.mnuCVLGrid.Enabled = firstModel;
            this.exportToolStripMenuItem.Enabled = firstModel;
            this.windowsMenu.Enabled = firstModel;

            // Toolbar buttons mirror the File menu: saving, printing and running need a model.
            this.saveToolStripButton.Enabled = firstModel;
            this.printToolStripButton.Enabled = firstModel;
            this.printPreviewToolStripButton.Enabled = firstModel;
            this.btnEFDCRun.Enabled = firstModel;

            this.btnCellMap.Enabled = firstModel;
            this.btn2DHNewView.Enabled = firstModel;
            this.btn2DVNewView.Enabled = firstModel;
            this.btn3DNewView.Enabled = firstModel;
            this.btn2DHExtractTS.Enabled = firstModel;
            this.btnLProfiles.Enabled = firstModel;
            this.btn2DHExtractVP.Enabled = firstModel;
            this.btnFlux.Enabled = firstModel;
            this.btnSetting.Enabled = firstModel;
            this.btnRefresh.Enabled = firstModel;
            // With no model, the time control has no times to scroll, so it is disabled with the
            // rest.
            this.timeControl1.Enabled = firstModel;
            this.mnuExportNetCDF.Enabled = firstModel;
            this.mnuTecplot.Enabled = firstModel;

            // Only the parent menu is gated here; its submenu entries are handled by the call
            // below.
            this.editInputFilesToolStripMenuItem.Enabled = firstModel;
            this.mnuProjectSettings.Enabled = firstModel;

            // Runs last, after the parent Edit Input Files item has its Enabled state, so the
            // submenu is rebuilt for the current active model.
            this.UpdateEditInputFilesMenu();
        }
    }
}
