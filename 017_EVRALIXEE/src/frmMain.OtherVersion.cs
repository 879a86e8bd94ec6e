/*
 * The application's main MDI window: it exposes its status bar parts, model manager, active model
 * and unit system to other code, and runs the startup sequence. The constructor builds the
 * designer controls and restores saved settings. It then builds an English culture with invariant
 * number formatting, wires the time control to the model manager, places the hidden log window
 * near the bottom, and creates two background workers. The Load handler sets up the toolbar,
 * starts creating the WebView2 environment, shows the splash screen, checks licensing, reads
 * settings, configures the timers, and enables menus and notifications. The window icon is pushed
 * to Windows when the handle is created and again after the form is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using UserControls;
using EVRALIX;

using static EVRALIX.Common.UnitConversion.UnitConversionBase;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EE.Notifications;
using EVRALIX.EFDC;
using PelriRio;
using EESettings;
using MongoDB.Bson;
using Charts;
using EVRALIX.Common.SystemHelpers;

using Microsoft.Web.WebView2.Core;
using EVRALIX.Wind_Visualization;
using EVRALIX.Wave_Visualization;
using Sentry;

namespace EVRALIX.EE
{
	public partial class frmMain : Form
	{
        #region "Properties..."

        /// <summary>
        /// Returns the designer's status strip field, and lets other code swap it. The setter only
        /// changes the reference this form keeps; it does not add or remove any control on the
        /// form.
        /// </summary>
        public StatusStrip StatusStrip
        {
            get { return this.statusStrip; }
            set { this.statusStrip = value; }
        }

        /// <summary>
        /// This wraps toolStripStatusLabel1, the label that the Load handler sets to "Ready." at
        /// its end. It is a different field from toolStripStatusLabel, which is declared
        /// separately.
        /// </summary>
        public ToolStripStatusLabel StatusLabel
        {
            get { return this.toolStripStatusLabel1; }
            set { this.toolStripStatusLabel1 = value; }
        }

        /// <summary>
        /// Gives other code the status bar's progress bar so it can report progress there.
        /// </summary>
        public ToolStripProgressBar StatusBar
        {
            get { return this.toolStripProgressBar1; }
            set { this.toolStripProgressBar1 = value; }
        }

        /// <summary>
        /// The constructor gives the time control the manager held at that moment. Assigning a new
        /// manager here does not rebind the time control, so it keeps working against the old
        /// manager's time array.
        /// </summary>
        public ModelManager Manager {
            get { return m_manager; }
            set { m_manager = value; }
        }
        
        /// <summary>
        /// The getter casts the manager's ActiveModel to Model, so it throws InvalidCastException
        /// if the manager holds an object of another type.
        /// </summary>
        public Model ActiveModel
        {
            get { return (Model)m_manager.ActiveModel; }
            set
            {
                // Assigning the model that is already active does nothing, so no set or redisplay
                // happens. A different value is first made active and then displayed, in that
                // order.
                if (m_manager.ActiveModel != value)
                {
                    SetActiveModel(value);
                    ShowActiveModel(false);
                }
            }
        }

        /// <summary>
        /// The getter reads m_unit. The setter does not store the value directly but hands it to
        /// ChangeUnitSystem, so an assignment has all of that method's effects.
        /// </summary>
        public EVRALIX.Common.UnitConversion.UnitSystem UnitSystem
        {
            get { return m_unit; }
            set { ChangeUnitSystem(value); }
        }
        #endregion

        #region "Variable definitions..."
        private frmModelControl modelForm;
        /// <summary>
        /// The vertical space, in pixels, held back below the log window. The constructor sets it
        /// to the combined height of the menu, the two tool strips and the status strip, plus a
        /// margin of 30.
        /// </summary>
        private int topLog;
        /// <summary>
        /// Both workers are made by CreateBackgroundWorker in the constructor. They are separate
        /// instances, so one being busy does not stop the other from starting.
        /// </summary>
        private BackgroundWorker bgw;
        private BackgroundWorker metricsWorker;
        protected EVRALIX.Common.UnitConversion.UnitSystem m_unit;
        protected DateTime[] m_TimesWS;
        protected bool isLoading;
        private Action<string> m_pendingGridSettingsSave;
        private bool isAutoCalib;
        private Process process;

        /// <summary>
        /// The log window is created when the field is initialised, so it exists before the
        /// constructor body makes it an MDI child of this form.
        /// </summary>
        private frmLogs frmLogs = new frmLogs();
        private DateTime m_lasttime = DateTime.MinValue;
        
        //--EE Settings
        private EE_Settings eeSettings = new EE_Settings();

		protected ModelManager m_manager = new ModelManager();
        /// <summary>
        /// A fixed file name in the current user's temp folder. The field is readonly, so the path
        /// is computed once and does not change while the form exists.
        /// </summary>
        private readonly string m_lastGridSettingsPath = Path.Combine(Path.GetTempPath(), "EE_LastGridSettings.gridsettings");
        #endregion

        //'--License Wizard Interface
        protected Act_License m_lic = new Act_License(Act_Program.ProdName, Act_Program.ProdVersion, Act_Program.ProdSubVersion, Act_Program.BetaText);

		//--Profiles
		public List<ChartProfile> LProfiles = new List<ChartProfile>();
		/// <summary>
		/// Both profile lists start empty and are public, so other code can read and change them
		/// directly.
		/// </summary>
		public List<ChartProfile> VSProfiles = new List<ChartProfile>();

        #region "Controls..."
        private IContainer components;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel;
        private ToolTip toolTip;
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
        private ImageList imglstView2D;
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
        private ToolStripMenuItem exportAVIToolStripMenuItem;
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
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem mnuModelMassBalance;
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
        private ToolStripMenuItem editTXSERINPToolStripMenuItem;
        private ToolStripMenuItem editTOXBINPToolStripMenuItem;
        private ToolStripMenuItem editTOXWINPToolStripMenuItem;
        private ToolStripMenuItem editSNSERINPToolStripMenuItem;
        private ToolStripMenuItem editSDSERINPToolStripMenuItem;
        private ToolStripMenuItem editMHKINPToolStripMenuItem;
        private ToolStripMenuItem editShellfishINPToolStripMenuItem;
        private ToolStripMenuItem editShffarmINPToolStripMenuItem;
        private ToolStripMenuItem settingShowINPEditorToolStripMenuItem;
        private ToolStripMenuItem toolBarsToolStripMenuItem;
        private ToolStripMenuItem mnuModelNesting;
        private ToolStripDropDownButton btnTimingFrameTB;
        private ToolStripSeparator toolStripSeparator32;
        private ToolStripMenuItem mnuModelReScanOutput;
        private System.Windows.Forms.Timer timer1;
        private ToolStripMenuItem view2DHToolStripMenuItem;
        private ToolStripMenuItem mnu2DHNewView;
        private ToolStripMenuItem mnu2DHLoadSettings;
        private BackgroundWorker backgroundWorker1;
        private ToolStripSpringTextBox txtActiveFolder;
        private ToolStripMenuItem mnuModelCreateWarmStart;
        private ToolStripButton btn2DHExtractTS;
        private ToolStripSplitButton btnAxisFonts;
        private ToolStripMenuItem btnUseLastEditAxisforAll;
        private ToolStripMenuItem btnIncreaseAxisFonts;
        private ToolStripMenuItem btndecreaseAxisFonts;
        private ToolStripMenuItem btnincreaseLegendFonts;
        private ToolStripMenuItem btndecreaseLegendFonts;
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
        private ToolStripMenuItem verticalProfilesToolStripMenuItem;
        private ToolStripMenuItem mnuVPNewVerticalProfilePlot;
        private ToolStripMenuItem mnuVPLoadSettings;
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
        private System.Windows.Forms.Timer timerDongle;
        private ToolStripMenuItem mnuToolNewBlankPlot;
        private System.Windows.Forms.Timer timerTracking;
        private ToolStripMenuItem mnuToolTimeStep;
        private ToolStripMenuItem mnuTimeStepStatistics;
        private ToolStripButton btnTBSetting;
        private ToolStripButton btnTBSize;
        private ToolStripButton btnShowGrid;
        private ToolStripButton btnVPShowGrid;
        private ToolStripMenuItem mnuConvertTVF;
        private System.Windows.Forms.Timer timerAutoGen;
        private ToolStripMenuItem mnuLoadLayout3D;
        private ToolStripTextBox txtCurPage;
        private ToolStripTextBox txtCurStation;
        private ToolStripSeparator toolStripSeparator49;
        private ToolStripLabel lblCurStation;
        private ToolStripSeparator toolStripButton1;
        private ToolStripMenuItem mnuExportNetCDF;
        protected ToolStripButton btnPreviousInterval;
        protected ToolStripButton btnNextInterval;
        protected ToolStripTextBox txtCurInterval;
        private ToolStripTextBox txtTSCurStation;
        private ToolStripLabel toolStripLabel8;
        private ToolStripMenuItem mnuCloseAllModels;
        private ToolStripMenuItem mnuMassLoading;
        private ToolStripMenuItem mnuWaterBalance;
        private ToolStripMenuItem mnuCoordFileConvert;
        private ToolStripSeparator toolStripMenuItem31;
        private ToolStripMenuItem mnuGenDEM;
        private ToolStripSeparator toolStripMenuItem32;
        private ToolStripMenuItem mnuCVLGrid;
        private ToolStripMenuItem editWSERINPToolStripMenuItem;
        private ToolStripButton btnSetting;
        private ToolStripMenuItem mnuDateConversion;
        private ToolStripMenuItem taylorDiagramToolStripMenuItem;
        private ToolStripContainer toolStripContainer1;
        private TimeControl timeControl1;
        private Panel pnlToolbar;
        private Panel pnlTop;
        private ToolStripMenuItem mnuEFDCTheory;
        private ToolStripMenuItem mnuEULA;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripStatusLabel tslLicenseInfo;
        private ToolStripMenuItem btnTimingFrame;
        private ToolStripMenuItem btnControls;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem mnuProjectSettings;
        private Panel panel1;
        private ToolStripMenuItem mnuTecplot;
        /// <summary>
        /// The notification fields have no initialiser here. They stay null until the Load handler
        /// reaches InitializeNotifications, which is its second-to-last step.
        /// </summary>
        private NotificationService _notificationService;
        private NotificationBellButton _notificationBell;
        private ToolStrip _bellHost;
        private ToastManager _toastManager;
        private frmNotificationCenter _notificationCenter;
        #endregion

		/// <summary>
		/// InitializeComponent must run first because every later line uses designer-created
		/// controls such as timeControl1, menuStrip and statusStrip.
		/// </summary>
		public frmMain()
		{
			//--This call is required by the Windows Form Designer.
            InitializeComponent();

            //' Add any initialization after the InitializeComponent() call
            CommonLib.GetSetting("Main", this);

			//to force english culture to avoid decimal problem in some european countries
			CultureInfo = new CultureInfo("en");
			// This fills the public CultureInfo field; it does not change the thread's culture, so
			// only code that reads this field is affected. Because the number format is invariant,
			// the value 3.25 formats and parses as "3.25", whatever the user's regional settings
			// are.
			CultureInfo.NumberFormat = NumberFormatInfo.InvariantInfo;
			// The long and short date and time patterns are taken from shared string constants, so
			// dates are formatted the same way wherever this culture is used.
			CultureInfo.DateTimeFormat.LongDatePattern = StringConstants.FormatDateTime;
			CultureInfo.DateTimeFormat.ShortDatePattern = StringConstants.FormatDate;
			CultureInfo.DateTimeFormat.LongTimePattern = StringConstants.FormatTime;

			// Copies this form's font height into a shared static before the scale mode is set,
			// making it available to code outside this form.
			Constants.FontHeight = FontHeight;

			//allow scaling to support different system DPIs
			AutoScaleMode = AutoScaleMode.Font;
			// Loads the toolbar icons while the form is being constructed, before it is shown.
			tspView2D_SetIcons();

            //--Time Control
            timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, 0);
            // The time control starts at index 0 of the manager's time array and ignores the
            // global time setting. The Load handler sets UseGlobal to false again later.
            timeControl1.UseGlobal = false;
            // These handlers are attached once here, so a time scroll or option change is handled
            // for the whole life of the form.
            timeControl1.TimeScroll += timeControl1_TimeScroll;
			timeControl1.OnOption += ChangeTimeOptions;
			timeControl1.ShowReLoad = false;
            
			//-- Add frmLogs...
			frmLogs.MdiParent = this;
			// Worked example: a menu of 24, two tool strips of 25 each, a status strip of 22 and
			// the margin of 30 add up to a topLog of 126 pixels.
			topLog = menuStrip.Height + tspMain.Height + tspInfo.Height + statusStrip.Height + 30;
			// The window is placed at the client area's left edge, topLog pixels above the bottom.
			// For a client area 800 high and a log window 200 high, y = 800 - 200 - 126 = 474.
			this.frmLogs.Location = new Point(ClientRectangle.Left, ClientRectangle.Height - this.frmLogs.Height - topLog);
			// Records the computed point on the log window as well, so the window holds the
			// position worked out here.
			this.frmLogs.Position = this.frmLogs.Location;
			// The log window is created and positioned now but stays hidden.
			this.frmLogs.Visible = false;

			bgw = CreateBackgroundWorker();
            metricsWorker = CreateBackgroundWorker();
        }
		
		/// <summary>
		/// This constructor chains to the one without arguments, so all setup is done before a
		/// model is loaded. Only the last argument is used: with three arguments, only args[2] is
		/// passed to LoadModel. The load runs in the constructor, before the Load handler and
		/// therefore before the license check and ReadEESettings.
		/// </summary>
		public frmMain(string[] args) : this()
		{
			if (args != null && args.Length > 0)
			{
				LoadModel(args[args.Length - 1]);
			}
		}

		#region  "Form events..."

        /// <summary>
        /// Sends the form's icon to Windows as both the large and the small icon.
        /// </summary>
        private void RefreshWindowIcon()
        {
            // Reading Handle before the handle exists would force it to be created, and a null
            // Icon has no handle to send. Both cases return without doing anything.
            if (!IsHandleCreated || Icon == null)
                return;

            // WM_SETICON with ICON_BIG and ICON_SMALL forces Windows to cache
            // and apply the icon for taskbar and title bar
            SendMessage(Handle, WM_SETICON, (IntPtr)ICON_BIG, Icon.Handle);
            // Both sizes are sent because Windows keeps the large icon and the small icon
            // separately.
            SendMessage(Handle, WM_SETICON, (IntPtr)ICON_SMALL, Icon.Handle);
        }

        /// <summary>
        /// The base call runs first so the native window exists before the icon is sent. This
        /// override runs again whenever the handle is recreated, so the icon is sent again each
        /// time.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RefreshWindowIcon();
        }

        /// <summary>
        /// BeginInvoke posts the refresh to the message queue. It therefore runs after the current
        /// Shown processing has finished, once the window is fully visible.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Force refresh after window is fully visible
            BeginInvoke(new Action(RefreshWindowIcon));
        }

        /// <summary>
        /// A one-line wrapper that only forwards to LoadIcons.
        /// </summary>
        private void tspView2D_SetIcons()
        {
			LoadIcons();
        }

		
		/// <summary>
		/// The startup steps run in a fixed order. The splash screen and the license check come
		/// before settings are read, and menus and notifications are enabled last. The status text
		/// "Ready." is set only after all other steps.
		/// </summary>
		private async void frm_Main_Load(object sender, EventArgs e)
		{
            SetToolbar();

            // The call is not awaited. The environment setup runs until its first await and then
            // returns, and it finishes on the UI thread later, possibly while the splash dialog is
            // still open.
            InitializeBrowswer();

            // splash screen... 
            using (var splash = new frmSplashScreen(m_lic, true))
            {
                // ShowDialog is modal, so this handler waits here until the splash screen closes.
                // The using block then disposes the splash form.
                splash.ShowDialog(this);
            }
            // With KeyPreview set, the form gets key events before the control that has focus
            // does.
            this.KeyPreview = true;

			// The title is built here and built again after the license and dongle checks.
			GetFormTitle();
			// The release date is written as two-digit year, month and day with no separators, so
			// it always adds six digits after " Release ".
			Report.ProdRelease = Act_Program.ProdSubVersion + " Release " + m_lic.ReleaseDate.ToString("yyMMdd");

			PelriRio.Act_License.PMCBypass = false;
			// The returned task is not awaited; its IsCompleted is read at once. The exit path
			// runs only when the check has already finished and the license is not activated.
			if (m_lic.CheckLicensing(this).IsCompleted && (!PelriRio.LicInfo.IsActivated))
			{
				DialogService.Show("The application will stop now!", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				// Application.Exit returns to this method, so the setup lines below it still run.
				Application.Exit();
			}

			CheckDongleWorker();

			GetFormTitle();

			ReadEESettings();

			// The time control is again set to hide and ignore the global time, and then
			// UpdateGlobal(false) is applied, after the settings have been read.
			timeControl1.ShowGlobal = false;
			timeControl1.UseGlobal = false;
			timeControl1.UpdateGlobal(false);

			// An interval of 1000 ms means a tick every second. The timer is left disabled, so it
			// only ticks once it is enabled somewhere else.
			timer1.Interval = 1000;
			timer1.Enabled = false;

			KBHelper.Initialize();

            // An interval of 30000 ms means a tick every 30 seconds. This timer is also left
            // disabled here.
            timerAutoGen.Interval = 30000;
			timerAutoGen.Enabled = false;

			// The tracking timer runs only when usage reporting is switched on in the license
			// information.
			if (LicInfo.IsReportUsage == true)
			{
				timerTracking.Enabled = true;
				timerTracking.Start();
			};

			EnableMenuItems();
			// Notifications are set up only after the menus are enabled, near the end of startup.
			InitializeNotifications();
			toolStripStatusLabel1.Text = "Ready.";
		}

        /// <summary>
        /// Creates one WebView2 environment and stores it in a static on CommonLib, so later
        /// browser controls can share it. If an environment is already stored, this does nothing.
        /// No exception is rethrown, so a failure leaves the stored environment null.
        /// </summary>
        private async void InitializeBrowswer()
        {
            try
            {
                // 1. Singleton Pattern: Only create the environment once per application lifecycle
                // This prevents "Access Denied" errors when switching browser instances
                if (CommonLib.WebView2Environment == null)
                {
                    // FORCE a writable location. 
                    // Do NOT use AppContext.BaseDirectory (Read-only/FileNotFound risk)
                    string localAppData = Environment.GetFolderPath(
                        Environment.SpecialFolder.LocalApplicationData
                    );

                    // The browser's user data folder is an "EVRALIX" folder under the user's local
                    // application data. That location can be written to by the current user.
                    string evralixDataPath = Path.Combine(localAppData, "EVRALIX");

                    if (!Directory.Exists(evralixDataPath))
                    {
                        Directory.CreateDirectory(evralixDataPath);
                    }

                    // The environment is created only if the folder exists after the create step
                    // above.
                    if (System.IO.Directory.Exists(evralixDataPath))
                    {
                        // A null browserExecutableFolder tells WebView2 to use the installed
                        // runtime rather than a bundled copy.
                        CommonLib.WebView2Environment = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(
                            browserExecutableFolder: null,
                            evralixDataPath);
                    }
                }
            }
            catch (Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException)
            {
                // When the runtime is missing, the user is asked whether to get it. Answering Yes
                // opens the runtime download page through the shell, with UseShellExecute set so
                // the default browser handles it.
                if (EVRALIX.Common.SystemHelpers.DialogService.Show
                    (
                        "WebView2 Runtime is not installed. Do you want to download and install it now?",
                        "WebView2 Runtime Not Found",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start(new ProcessStartInfo
                    {
                        FileName = "https://go.microsoft.com/fwlink/p/?LinkId=2124703",
                        UseShellExecute = true
                    });
                }
            }
            catch (FileNotFoundException ex)
            {
                // A missing file is only written to the console, and startup continues.
                Console.WriteLine("Warning:" +  ex.Message);
            }
            catch (Exception e)
            {
                // Any other error is sent to Sentry and not rethrown, so it never reaches the Load
                // handler.
                SentrySdk.CaptureException(e);
            }
        }
        #endregion

        #region   "frm_Main Control Definitions..."

        #region Icons Definition

        /// <summary>
        /// A Win32 SendMessage import, used only to send the icon messages in RefreshWindowIcon.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// These are the standard Win32 values: WM_SETICON is message 0x0080, and its wParam
        /// chooses the small icon (0) or the large icon (1).
        /// </summary>
        const int WM_SETICON = 0x0080;
        const int ICON_SMALL = 0;
        const int ICON_BIG = 1;

        #endregion
        #region Open/Edit Input Files Subroutines

        public IODiagnostic diag;
		#endregion

        /// <summary>
        /// A public field that the constructor fills with the English culture using invariant
        /// number formats and the project's date patterns. It stays null until the constructor
        /// reaches that step.
        /// </summary>
        public CultureInfo CultureInfo;

        #endregion
        private static int lineCount = 0;
    }
}
