namespace EVRALIX.EE
{
	partial class frmMain
	{
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			statusStrip = new System.Windows.Forms.StatusStrip();
			toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
			toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			tslLicenseInfo = new System.Windows.Forms.ToolStripStatusLabel();
			toolTip = new System.Windows.Forms.ToolTip(components);
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
			toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
			menuStrip = new System.Windows.Forms.MenuStrip();
			fileMenu = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelNew = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelOpen = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelClose = new System.Windows.Forms.ToolStripMenuItem();
			mnuCloseAllModels = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			mnuModelSave = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			mnuModelShowActive = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelCellMap = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelReScanOutput = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelCreateWarmStart = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelNesting = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem31 = new System.Windows.Forms.ToolStripSeparator();
			mnuModelGenerateReport = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator32 = new System.Windows.Forms.ToolStripSeparator();
			mnuLoadProject = new System.Windows.Forms.ToolStripMenuItem();
			mnuSaveProject = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			mnuProjectSettings = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
			mnuRecentModels = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			mnuExit = new System.Windows.Forms.ToolStripMenuItem();
			view2DHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			mnu2DHNewView = new System.Windows.Forms.ToolStripMenuItem();
			mnu2DHLoadSettings = new System.Windows.Forms.ToolStripMenuItem();
			dVViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			mnu2DVNewView = new System.Windows.Forms.ToolStripMenuItem();
			mnu2DVLoadLayout = new System.Windows.Forms.ToolStripMenuItem();
			View3DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			mnu3DNewView = new System.Windows.Forms.ToolStripMenuItem();
			mnuLoadLayout3D = new System.Windows.Forms.ToolStripMenuItem();
			mnuTS = new System.Windows.Forms.ToolStripMenuItem();
			mnuTSNewTimeSeriesPlot = new System.Windows.Forms.ToolStripMenuItem();
			mnuTSNewBlankPlot = new System.Windows.Forms.ToolStripMenuItem();
			mnuTSLoadSettings = new System.Windows.Forms.ToolStripMenuItem();
			mnuVP = new System.Windows.Forms.ToolStripMenuItem();
			mnuVP_New = new System.Windows.Forms.ToolStripMenuItem();
			mnuVP_LoadLayout = new System.Windows.Forms.ToolStripMenuItem();
			mnuLP = new System.Windows.Forms.ToolStripMenuItem();
			mnuLPNew = new System.Windows.Forms.ToolStripMenuItem();
			mnuLPLoadLayout = new System.Windows.Forms.ToolStripMenuItem();
			toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editInputFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editEFDCINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editDXDYINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editLXLYINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editCELLINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editASERINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editWSERINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editWQ3DWCINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editWQ3DSDINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editOtherINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem30 = new System.Windows.Forms.ToolStripSeparator();
			mnuToolNewBlankPlot = new System.Windows.Forms.ToolStripMenuItem();
			fluxExtractionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			dataExtractionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelMassBalance = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelStatistics = new System.Windows.Forms.ToolStripMenuItem();
			mnuWaterBalance = new System.Windows.Forms.ToolStripMenuItem();
			mnuMassLoading = new System.Windows.Forms.ToolStripMenuItem();
			mnuDownloadData = new System.Windows.Forms.ToolStripMenuItem();
			mnuModelTidalLevel = new System.Windows.Forms.ToolStripMenuItem();
			mnuStationTides = new System.Windows.Forms.ToolStripMenuItem();
			mnuToolTimeStep = new System.Windows.Forms.ToolStripMenuItem();
			mnuTimeStepStatistics = new System.Windows.Forms.ToolStripMenuItem();
			taylorDiagramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			mnuConvertTVF = new System.Windows.Forms.ToolStripMenuItem();
			mnuExportNetCDF = new System.Windows.Forms.ToolStripMenuItem();
			mnuTecplot = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem32 = new System.Windows.Forms.ToolStripSeparator();
			mnuCVLGrid = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			conversionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			mnuConversionUtility = new System.Windows.Forms.ToolStripMenuItem();
			mnuUnitConversion = new System.Windows.Forms.ToolStripMenuItem();
			mnuCoordinateConversion = new System.Windows.Forms.ToolStripMenuItem();
			mnuCoordFileConvert = new System.Windows.Forms.ToolStripMenuItem();
			mnuImageGeoreference = new System.Windows.Forms.ToolStripMenuItem();
			mnuColorRampEditor = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolBarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			exportBitmapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			exportAnimationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			windowsMenu = new System.Windows.Forms.ToolStripMenuItem();
			newWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			cascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			tileVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			tileHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			arrangeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			mnuArrangeWindows = new System.Windows.Forms.ToolStripMenuItem();
			mnuErrorLog = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem29 = new System.Windows.Forms.ToolStripSeparator();
			mnuSaveWindow = new System.Windows.Forms.ToolStripMenuItem();
			mnuRestoreWindow = new System.Windows.Forms.ToolStripMenuItem();
			helpMenu = new System.Windows.Forms.ToolStripMenuItem();
			contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			mnuEFDCTheory = new System.Windows.Forms.ToolStripMenuItem();
			mnuEULA = new System.Windows.Forms.ToolStripMenuItem();
			indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			licenseManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			settingShowINPEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			tspInfo = new System.Windows.Forms.ToolStrip();
			btnRefresh = new System.Windows.Forms.ToolStripButton();
			toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			cbxActiveModel = new System.Windows.Forms.ToolStripComboBox();
			toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			txtActiveCells = new System.Windows.Forms.ToolStripTextBox();
			toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
			txtActiveKC = new System.Windows.Forms.ToolStripTextBox();
			toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
			txtActiveKB = new System.Windows.Forms.ToolStripTextBox();
			toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
			txtActiveFrom = new System.Windows.Forms.ToolStripTextBox();
			toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
			txtActiveTo = new System.Windows.Forms.ToolStripTextBox();
			toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			toolStripLabel7 = new System.Windows.Forms.ToolStripLabel();
			txtActiveFolder = new EVRALIX.Common.SystemHelpers.ToolStripSpringTextBox();
			toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
			btnCloseActiveModel = new System.Windows.Forms.ToolStripButton();
			tspMain = new System.Windows.Forms.ToolStrip();
			newToolStripButton = new System.Windows.Forms.ToolStripButton();
			openToolStripButton = new System.Windows.Forms.ToolStripButton();
			saveToolStripButton = new System.Windows.Forms.ToolStripButton();
			printToolStripButton = new System.Windows.Forms.ToolStripButton();
			printPreviewToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnEFDCRun = new System.Windows.Forms.ToolStripButton();
			btnCellMap = new System.Windows.Forms.ToolStripButton();
			btn2DHNewView = new System.Windows.Forms.ToolStripButton();
			btn2DVNewView = new System.Windows.Forms.ToolStripButton();
			btn3DNewView = new System.Windows.Forms.ToolStripButton();
			btn2DHExtractTS = new System.Windows.Forms.ToolStripButton();
			btn2DHExtractVP = new System.Windows.Forms.ToolStripButton();
			btnLProfiles = new System.Windows.Forms.ToolStripButton();
			btnFlux = new System.Windows.Forms.ToolStripButton();
			btnSetting = new System.Windows.Forms.ToolStripButton();
			backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
			timerDongle = new System.Windows.Forms.Timer(components);
			timerTracking = new System.Windows.Forms.Timer(components);
			timerAutoGen = new System.Windows.Forms.Timer(components);
			toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			pnlToolbar = new System.Windows.Forms.Panel();
			pnlTop = new System.Windows.Forms.Panel();
			timeControl1 = new EVRALIX.Controls.TimeControl();
			panel1 = new System.Windows.Forms.Panel();
			statusStrip.SuspendLayout();
			menuStrip.SuspendLayout();
			tspInfo.SuspendLayout();
			tspMain.SuspendLayout();
			toolStripContainer1.ContentPanel.SuspendLayout();
			toolStripContainer1.SuspendLayout();
			pnlToolbar.SuspendLayout();
			pnlTop.SuspendLayout();
			panel1.SuspendLayout();
			SuspendLayout();
			// 
			// statusStrip
			// 
			statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
			statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripStatusLabel, toolStripStatusLabel1, toolStripProgressBar1, toolStripSeparator10, tslLicenseInfo });
			statusStrip.Location = new System.Drawing.Point(0, 4);
			statusStrip.Name = "statusStrip";
			statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
			statusStrip.Size = new System.Drawing.Size(1224, 26);
			statusStrip.TabIndex = 5;
			statusStrip.Text = "StatusStrip";
			// 
			// toolStripStatusLabel
			// 
			toolStripStatusLabel.Margin = new System.Windows.Forms.Padding(2, 1, 1, 1);
			toolStripStatusLabel.Name = "toolStripStatusLabel";
			toolStripStatusLabel.Size = new System.Drawing.Size(42, 24);
			toolStripStatusLabel.Text = "Status:";
			// 
			// toolStripStatusLabel1
			// 
			toolStripStatusLabel1.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			toolStripStatusLabel1.Size = new System.Drawing.Size(944, 24);
			toolStripStatusLabel1.Spring = true;
			toolStripStatusLabel1.Text = " ";
			toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// toolStripProgressBar1
			// 
			toolStripProgressBar1.Margin = new System.Windows.Forms.Padding(1);
			toolStripProgressBar1.Name = "toolStripProgressBar1";
			toolStripProgressBar1.Size = new System.Drawing.Size(210, 24);
			// 
			// toolStripSeparator10
			// 
			toolStripSeparator10.Name = "toolStripSeparator10";
			toolStripSeparator10.Size = new System.Drawing.Size(6, 26);
			// 
			// tslLicenseInfo
			// 
			tslLicenseInfo.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			tslLicenseInfo.Name = "tslLicenseInfo";
			tslLicenseInfo.Size = new System.Drawing.Size(0, 24);
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			toolStripSeparator1.Visible = false;
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparator17
			// 
			toolStripSeparator17.Name = "toolStripSeparator17";
			toolStripSeparator17.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparator14
			// 
			toolStripSeparator14.Name = "toolStripSeparator14";
			toolStripSeparator14.Size = new System.Drawing.Size(6, 25);
			// 
			// menuStrip
			// 
			menuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
			menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { fileMenu, view2DHToolStripMenuItem, dVViewToolStripMenuItem, View3DToolStripMenuItem, mnuTS, mnuVP, mnuLP, toolsToolStripMenuItem, exportToolStripMenuItem, windowsMenu, helpMenu });
			menuStrip.Location = new System.Drawing.Point(0, 0);
			menuStrip.MdiWindowListItem = windowsMenu;
			menuStrip.Name = "menuStrip";
			menuStrip.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
			menuStrip.Size = new System.Drawing.Size(1224, 24);
			menuStrip.TabIndex = 0;
			menuStrip.Text = "MenuStrip";
			menuStrip.ItemAdded += menuStrip_ItemAdded;
			// 
			// fileMenu
			// 
			fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuModelNew, mnuModelOpen, mnuModelClose, mnuCloseAllModels, toolStripSeparator3, mnuModelSave, mnuModelSaveAs, toolStripSeparator4, mnuModelShowActive, mnuModelCellMap, mnuModelReScanOutput, mnuModelCreateWarmStart, mnuModelNesting, toolStripMenuItem31, mnuModelGenerateReport, toolStripSeparator32, mnuLoadProject, mnuSaveProject, toolStripSeparator11, mnuProjectSettings, toolStripMenuItem12, mnuRecentModels, toolStripMenuItem6, mnuExit });
			fileMenu.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
			fileMenu.Name = "fileMenu";
			fileMenu.Size = new System.Drawing.Size(53, 20);
			fileMenu.Text = "&Model";
			// 
			// mnuModelNew
			// 
			mnuModelNew.ImageTransparentColor = System.Drawing.Color.Black;
			mnuModelNew.Name = "mnuModelNew";
			mnuModelNew.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
			mnuModelNew.Size = new System.Drawing.Size(214, 22);
			mnuModelNew.Text = "&New Model";
			mnuModelNew.Click += mnuNewModel_Click;
			// 
			// mnuModelOpen
			// 
			mnuModelOpen.ImageTransparentColor = System.Drawing.Color.Black;
			mnuModelOpen.Name = "mnuModelOpen";
			mnuModelOpen.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
			mnuModelOpen.Size = new System.Drawing.Size(214, 22);
			mnuModelOpen.Text = "&Open Model";
			mnuModelOpen.Click += mnuOpenModel_Click;
			// 
			// mnuModelClose
			// 
			mnuModelClose.Name = "mnuModelClose";
			mnuModelClose.Size = new System.Drawing.Size(214, 22);
			mnuModelClose.Text = "Close Active Model";
			mnuModelClose.Click += btnCloseActiveModel_Click;
			// 
			// mnuCloseAllModels
			// 
			mnuCloseAllModels.Name = "mnuCloseAllModels";
			mnuCloseAllModels.Size = new System.Drawing.Size(214, 22);
			mnuCloseAllModels.Text = "Close All Models";
			mnuCloseAllModels.Click += mnuCloseAllModels_Click;
			// 
			// toolStripSeparator3
			// 
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new System.Drawing.Size(211, 6);
			// 
			// mnuModelSave
			// 
			mnuModelSave.ImageTransparentColor = System.Drawing.Color.Black;
			mnuModelSave.Name = "mnuModelSave";
			mnuModelSave.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
			mnuModelSave.Size = new System.Drawing.Size(214, 22);
			mnuModelSave.Text = "&Save Model";
			mnuModelSave.Click += mnuSaveModel_Click;
			// 
			// mnuModelSaveAs
			// 
			mnuModelSaveAs.Name = "mnuModelSaveAs";
			mnuModelSaveAs.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.S;
			mnuModelSaveAs.Size = new System.Drawing.Size(214, 22);
			mnuModelSaveAs.Text = "Save Model &As";
			mnuModelSaveAs.Click += mnuSaveAsModel_Click;
			// 
			// toolStripSeparator4
			// 
			toolStripSeparator4.Name = "toolStripSeparator4";
			toolStripSeparator4.Size = new System.Drawing.Size(211, 6);
			// 
			// mnuModelShowActive
			// 
			mnuModelShowActive.Name = "mnuModelShowActive";
			mnuModelShowActive.Size = new System.Drawing.Size(214, 22);
			mnuModelShowActive.Text = "Show Active &Model";
			mnuModelShowActive.Click += activeModelToolStripMenuItem_Click;
			// 
			// mnuModelCellMap
			// 
			mnuModelCellMap.Name = "mnuModelCellMap";
			mnuModelCellMap.Size = new System.Drawing.Size(214, 22);
			mnuModelCellMap.Text = "View &Cell Map";
			mnuModelCellMap.Click += cellMapToolStripMenuItem_Click;
			// 
			// mnuModelReScanOutput
			// 
			mnuModelReScanOutput.Name = "mnuModelReScanOutput";
			mnuModelReScanOutput.Size = new System.Drawing.Size(214, 22);
			mnuModelReScanOutput.Text = "Re-Scan Output";
			mnuModelReScanOutput.Click += mnuReScanOutput_Click;
			// 
			// mnuModelCreateWarmStart
			// 
			mnuModelCreateWarmStart.Name = "mnuModelCreateWarmStart";
			mnuModelCreateWarmStart.Size = new System.Drawing.Size(214, 22);
			mnuModelCreateWarmStart.Text = "Create Warm Start";
			mnuModelCreateWarmStart.Click += mnuCreateWarmStart_Click;
			// 
			// mnuModelNesting
			// 
			mnuModelNesting.Name = "mnuModelNesting";
			mnuModelNesting.Size = new System.Drawing.Size(214, 22);
			mnuModelNesting.Text = "Model Nesting";
			mnuModelNesting.Click += modelNestingToolStripMenuItem_Click;
			// 
			// toolStripMenuItem31
			// 
			toolStripMenuItem31.Name = "toolStripMenuItem31";
			toolStripMenuItem31.Size = new System.Drawing.Size(211, 6);
			// 
			// mnuModelGenerateReport
			// 
			mnuModelGenerateReport.Name = "mnuModelGenerateReport";
			mnuModelGenerateReport.Size = new System.Drawing.Size(214, 22);
			mnuModelGenerateReport.Text = "Generate Report";
			mnuModelGenerateReport.Click += btnReport_Click;
			// 
			// toolStripSeparator32
			// 
			toolStripSeparator32.Name = "toolStripSeparator32";
			toolStripSeparator32.Size = new System.Drawing.Size(211, 6);
			// 
			// mnuLoadProject
			// 
			mnuLoadProject.ImageTransparentColor = System.Drawing.Color.Black;
			mnuLoadProject.Name = "mnuLoadProject";
			mnuLoadProject.Size = new System.Drawing.Size(214, 22);
			mnuLoadProject.Text = "&Load Project Layout";
			mnuLoadProject.Click += mnuLoadProject_Click;
			// 
			// mnuSaveProject
			// 
			mnuSaveProject.Name = "mnuSaveProject";
			mnuSaveProject.Size = new System.Drawing.Size(214, 22);
			mnuSaveProject.Text = "Save Project Layout";
			mnuSaveProject.Click += mnuSaveProject_Click;
			// 
			// toolStripSeparator11
			// 
			toolStripSeparator11.Name = "toolStripSeparator11";
			toolStripSeparator11.Size = new System.Drawing.Size(211, 6);
			// 
			// mnuProjectSettings
			// 
			mnuProjectSettings.Name = "mnuProjectSettings";
			mnuProjectSettings.Size = new System.Drawing.Size(214, 22);
			mnuProjectSettings.Text = "Project Settings";
			mnuProjectSettings.Click += mnuProjectSettings_Click;
			// 
			// toolStripMenuItem12
			// 
			toolStripMenuItem12.Name = "toolStripMenuItem12";
			toolStripMenuItem12.Size = new System.Drawing.Size(211, 6);
			// 
			// mnuRecentModels
			// 
			mnuRecentModels.Name = "mnuRecentModels";
			mnuRecentModels.Size = new System.Drawing.Size(214, 22);
			mnuRecentModels.Text = "Recent Models";
			mnuRecentModels.MouseDown += menuRecentFile_MouseDown;
			mnuRecentModels.MouseMove += menuRecentFile_MouseMove;
			// 
			// toolStripMenuItem6
			// 
			toolStripMenuItem6.Name = "toolStripMenuItem6";
			toolStripMenuItem6.Size = new System.Drawing.Size(211, 6);
			// 
			// mnuExit
			// 
			mnuExit.Name = "mnuExit";
			mnuExit.Size = new System.Drawing.Size(214, 22);
			mnuExit.Text = "&Quit Application";
			mnuExit.Click += mnuExit_Click;
			// 
			// view2DHToolStripMenuItem
			// 
			view2DHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnu2DHNewView, mnu2DHLoadSettings });
			view2DHToolStripMenuItem.Name = "view2DHToolStripMenuItem";
			view2DHToolStripMenuItem.Size = new System.Drawing.Size(73, 20);
			view2DHToolStripMenuItem.Text = "&2DH View ";
			// 
			// mnu2DHNewView
			// 
			mnu2DHNewView.Name = "mnu2DHNewView";
			mnu2DHNewView.Size = new System.Drawing.Size(155, 22);
			mnu2DHNewView.Tag = "0";
			mnu2DHNewView.Text = "New 2DH View ";
			mnu2DHNewView.Click += mnu2DPlanView_Click;
			// 
			// mnu2DHLoadSettings
			// 
			mnu2DHLoadSettings.Name = "mnu2DHLoadSettings";
			mnu2DHLoadSettings.Size = new System.Drawing.Size(155, 22);
			mnu2DHLoadSettings.Tag = "1";
			mnu2DHLoadSettings.Text = "Load Layout";
			mnu2DHLoadSettings.Click += mnuView2DHLoadSettings_Click;
			// 
			// dVViewToolStripMenuItem
			// 
			dVViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnu2DVNewView, mnu2DVLoadLayout });
			dVViewToolStripMenuItem.Name = "dVViewToolStripMenuItem";
			dVViewToolStripMenuItem.Size = new System.Drawing.Size(68, 20);
			dVViewToolStripMenuItem.Text = "2D&V View";
			// 
			// mnu2DVNewView
			// 
			mnu2DVNewView.Name = "mnu2DVNewView";
			mnu2DVNewView.Size = new System.Drawing.Size(150, 22);
			mnu2DVNewView.Text = "New 2DV View";
			mnu2DVNewView.Click += mnu2DV_Click;
			// 
			// mnu2DVLoadLayout
			// 
			mnu2DVLoadLayout.Name = "mnu2DVLoadLayout";
			mnu2DVLoadLayout.Size = new System.Drawing.Size(150, 22);
			mnu2DVLoadLayout.Tag = "1";
			mnu2DVLoadLayout.Text = "Load Layout";
			mnu2DVLoadLayout.Click += LoadLayout2DV;
			// 
			// View3DToolStripMenuItem
			// 
			View3DToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnu3DNewView, mnuLoadLayout3D });
			View3DToolStripMenuItem.Name = "View3DToolStripMenuItem";
			View3DToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
			View3DToolStripMenuItem.Text = "&3D View";
			// 
			// mnu3DNewView
			// 
			mnu3DNewView.Name = "mnu3DNewView";
			mnu3DNewView.Size = new System.Drawing.Size(143, 22);
			mnu3DNewView.Tag = "0";
			mnu3DNewView.Text = "New 3D View";
			mnu3DNewView.Click += mnu3DView_Click;
			// 
			// mnuLoadLayout3D
			// 
			mnuLoadLayout3D.Name = "mnuLoadLayout3D";
			mnuLoadLayout3D.Size = new System.Drawing.Size(143, 22);
			mnuLoadLayout3D.Tag = "1";
			mnuLoadLayout3D.Text = "Load Layout";
			mnuLoadLayout3D.Click += mnuLoadLayout3D_Click;
			// 
			// mnuTS
			// 
			mnuTS.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuTSNewTimeSeriesPlot, mnuTSNewBlankPlot, mnuTSLoadSettings });
			mnuTS.Name = "mnuTS";
			mnuTS.Size = new System.Drawing.Size(78, 20);
			mnuTS.Text = "Time &Series";
			// 
			// mnuTSNewTimeSeriesPlot
			// 
			mnuTSNewTimeSeriesPlot.Name = "mnuTSNewTimeSeriesPlot";
			mnuTSNewTimeSeriesPlot.Size = new System.Drawing.Size(160, 22);
			mnuTSNewTimeSeriesPlot.Text = "New Time &Series";
			mnuTSNewTimeSeriesPlot.Click += btnTimeSeries_Click;
			// 
			// mnuTSNewBlankPlot
			// 
			mnuTSNewBlankPlot.Name = "mnuTSNewBlankPlot";
			mnuTSNewBlankPlot.Size = new System.Drawing.Size(160, 22);
			mnuTSNewBlankPlot.Text = "New Blank Plot";
			mnuTSNewBlankPlot.Visible = false;
			mnuTSNewBlankPlot.Click += mnuTsPlot_Click;
			// 
			// mnuTSLoadSettings
			// 
			mnuTSLoadSettings.Name = "mnuTSLoadSettings";
			mnuTSLoadSettings.Size = new System.Drawing.Size(160, 22);
			mnuTSLoadSettings.Tag = "1";
			mnuTSLoadSettings.Text = "Load Layout";
			mnuTSLoadSettings.Click += mnuTSLoadSettings_Click;
			// 
			// mnuVP
			// 
			mnuVP.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuVP_New, mnuVP_LoadLayout });
			mnuVP.Name = "mnuVP";
			mnuVP.Size = new System.Drawing.Size(94, 20);
			mnuVP.Text = "&Vertical Profile";
			// 
			// mnuVP_New
			// 
			mnuVP_New.Name = "mnuVP_New";
			mnuVP_New.Size = new System.Drawing.Size(180, 22);
			mnuVP_New.Text = "New &Vertical Profile";
			mnuVP_New.Click += btnVerticalProfiles_Click;
			// 
			// mnuVP_LoadLayout
			// 
			mnuVP_LoadLayout.Name = "mnuVP_LoadLayout";
			mnuVP_LoadLayout.Size = new System.Drawing.Size(180, 22);
			mnuVP_LoadLayout.Tag = "1";
			mnuVP_LoadLayout.Text = "Load Layout";
			mnuVP_LoadLayout.Click += mnuVP_LoadLayout_Click;
			// 
			// mnuLP
			// 
			mnuLP.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuLPNew, mnuLPLoadLayout });
			mnuLP.Name = "mnuLP";
			mnuLP.Size = new System.Drawing.Size(123, 20);
			mnuLP.Text = "&Longitudinal Profile";
			// 
			// mnuLPNew
			// 
			mnuLPNew.Name = "mnuLPNew";
			mnuLPNew.Size = new System.Drawing.Size(205, 22);
			mnuLPNew.Text = "New &Longitudinal Profile";
			mnuLPNew.Click += btnLongitudinalProfiles_Click;
			// 
			// mnuLPLoadLayout
			// 
			mnuLPLoadLayout.Name = "mnuLPLoadLayout";
			mnuLPLoadLayout.Size = new System.Drawing.Size(205, 22);
			mnuLPLoadLayout.Tag = "1";
			mnuLPLoadLayout.Text = "Load Layout";
			mnuLPLoadLayout.Click += mnuLPLoadLayout_Click;
			// 
			// toolsToolStripMenuItem
			// 
			toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { editInputFilesToolStripMenuItem, toolStripMenuItem30, mnuToolNewBlankPlot, fluxExtractionToolStripMenuItem, dataExtractionToolStripMenuItem, mnuModelMassBalance, mnuModelStatistics, mnuWaterBalance, mnuMassLoading, mnuDownloadData, mnuToolTimeStep, mnuTimeStepStatistics, taylorDiagramToolStripMenuItem, mnuConvertTVF, mnuExportNetCDF, mnuTecplot, toolStripMenuItem32, mnuCVLGrid, toolStripSeparator9, conversionToolStripMenuItem, mnuImageGeoreference, mnuColorRampEditor, toolStripMenuItem7, optionsToolStripMenuItem, toolBarsToolStripMenuItem });
			toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			toolsToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
			toolsToolStripMenuItem.Text = "&Tools";
			// 
			// editInputFilesToolStripMenuItem
			// 
			editInputFilesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { editEFDCINPToolStripMenuItem, editDXDYINPToolStripMenuItem, editLXLYINPToolStripMenuItem, editCELLINPToolStripMenuItem, editASERINPToolStripMenuItem, editWSERINPToolStripMenuItem, editWQ3DWCINPToolStripMenuItem, editWQ3DSDINPToolStripMenuItem, editOtherINPToolStripMenuItem });
			editInputFilesToolStripMenuItem.Name = "editInputFilesToolStripMenuItem";
			editInputFilesToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			editInputFilesToolStripMenuItem.Text = "Edit Input Files";
			// 
			// editEFDCINPToolStripMenuItem
			// 
			editEFDCINPToolStripMenuItem.Name = "editEFDCINPToolStripMenuItem";
			editEFDCINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			editEFDCINPToolStripMenuItem.Tag = "EFDC.INP";
			editEFDCINPToolStripMenuItem.Text = "Edit EFDC.INP";
			editEFDCINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
			// 
			// editDXDYINPToolStripMenuItem
			// 
			editDXDYINPToolStripMenuItem.Name = "editDXDYINPToolStripMenuItem";
			editDXDYINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			editDXDYINPToolStripMenuItem.Tag = "DXDY.INP";
			editDXDYINPToolStripMenuItem.Text = "Edit DXDY.INP";
			editDXDYINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
			// 
			// editLXLYINPToolStripMenuItem
			// 
			editLXLYINPToolStripMenuItem.Name = "editLXLYINPToolStripMenuItem";
			editLXLYINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			editLXLYINPToolStripMenuItem.Tag = "LXLY.INP";
			editLXLYINPToolStripMenuItem.Text = "Edit LXLY.INP";
			editLXLYINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
			// 
			// editCELLINPToolStripMenuItem
			// 
			editCELLINPToolStripMenuItem.Name = "editCELLINPToolStripMenuItem";
			editCELLINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			editCELLINPToolStripMenuItem.Tag = "CELL.INP";
			editCELLINPToolStripMenuItem.Text = "Edit CELL.INP";
			editCELLINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
			// 
			// editASERINPToolStripMenuItem
			// 
			editASERINPToolStripMenuItem.Name = "editASERINPToolStripMenuItem";
			editASERINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			editASERINPToolStripMenuItem.Tag = "ASER.INP";
			editASERINPToolStripMenuItem.Text = "Edit ASER.INP";
			editASERINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
			// 
			// editWSERINPToolStripMenuItem
			// 
			editWSERINPToolStripMenuItem.Name = "editWSERINPToolStripMenuItem";
			editWSERINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			editWSERINPToolStripMenuItem.Tag = "WSER.INP";
			editWSERINPToolStripMenuItem.Text = "Edit WSER.INP";
			// 
			// editWQ3DWCINPToolStripMenuItem
			// 
			editWQ3DWCINPToolStripMenuItem.Name = "editWQ3DWCINPToolStripMenuItem";
			editWQ3DWCINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			editWQ3DWCINPToolStripMenuItem.Tag = "WQ_3DWC.JNP";
			editWQ3DWCINPToolStripMenuItem.Text = "Edit WQ_3DWC.JNP";
			editWQ3DWCINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
			// 
			// editWQ3DSDINPToolStripMenuItem
			// 
			editWQ3DSDINPToolStripMenuItem.Name = "editWQ3DSDINPToolStripMenuItem";
			editWQ3DSDINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			editWQ3DSDINPToolStripMenuItem.Tag = "WQ_3DSD.JNP";
			editWQ3DSDINPToolStripMenuItem.Text = "Edit WQ_3DSD.JNP";
			editWQ3DSDINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
			// 
			// editOtherINPToolStripMenuItem
			// 
			editOtherINPToolStripMenuItem.Name = "editOtherINPToolStripMenuItem";
			editOtherINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			editOtherINPToolStripMenuItem.Text = "Edit Other Files";
			editOtherINPToolStripMenuItem.Click += editOtherINPToolStripMenuItem_Click;
			// 
			// toolStripMenuItem30
			// 
			toolStripMenuItem30.Name = "toolStripMenuItem30";
			toolStripMenuItem30.Size = new System.Drawing.Size(222, 6);
			// 
			// mnuToolNewBlankPlot
			// 
			mnuToolNewBlankPlot.Name = "mnuToolNewBlankPlot";
			mnuToolNewBlankPlot.Size = new System.Drawing.Size(225, 22);
			mnuToolNewBlankPlot.Text = "New Blank Plot";
			mnuToolNewBlankPlot.Click += mnuToolNewBlankPlot_Click;
			// 
			// fluxExtractionToolStripMenuItem
			// 
			fluxExtractionToolStripMenuItem.Name = "fluxExtractionToolStripMenuItem";
			fluxExtractionToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			fluxExtractionToolStripMenuItem.Text = "Mass Flux Tool";
			fluxExtractionToolStripMenuItem.Click += btnFluxTool_Click;
			// 
			// dataExtractionToolStripMenuItem
			// 
			dataExtractionToolStripMenuItem.Name = "dataExtractionToolStripMenuItem";
			dataExtractionToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			dataExtractionToolStripMenuItem.Text = "Longitudinal Profile";
			dataExtractionToolStripMenuItem.Visible = false;
			dataExtractionToolStripMenuItem.Click += btnLongitudinalProfiles_Click;
			// 
			// mnuModelMassBalance
			// 
			mnuModelMassBalance.Name = "mnuModelMassBalance";
			mnuModelMassBalance.Size = new System.Drawing.Size(225, 22);
			mnuModelMassBalance.Text = "Mass Balance";
			mnuModelMassBalance.Click += mnuMassBalance_Click;
			// 
			// mnuModelStatistics
			// 
			mnuModelStatistics.Name = "mnuModelStatistics";
			mnuModelStatistics.Size = new System.Drawing.Size(225, 22);
			mnuModelStatistics.Text = "Model Statistics";
			mnuModelStatistics.Click += mnuModelStatistics_Click;
			// 
			// mnuWaterBalance
			// 
			mnuWaterBalance.Name = "mnuWaterBalance";
			mnuWaterBalance.Size = new System.Drawing.Size(225, 22);
			mnuWaterBalance.Text = "Reservoir Water Balance";
			mnuWaterBalance.Visible = false;
			mnuWaterBalance.Click += mnuWaterBalance_Click;
			// 
			// mnuMassLoading
			// 
			mnuMassLoading.Name = "mnuMassLoading";
			mnuMassLoading.Size = new System.Drawing.Size(225, 22);
			mnuMassLoading.Text = "Boundary Mass Loading";
			mnuMassLoading.Click += mnuMassLoading_Click;
			// 
			// mnuDownloadData
			// 
			mnuDownloadData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuModelTidalLevel, mnuStationTides });
			mnuDownloadData.Name = "mnuDownloadData";
			mnuDownloadData.Size = new System.Drawing.Size(225, 22);
			mnuDownloadData.Text = "Download Online Data";
			// 
			// mnuModelTidalLevel
			// 
			mnuModelTidalLevel.Name = "mnuModelTidalLevel";
			mnuModelTidalLevel.Size = new System.Drawing.Size(246, 22);
			mnuModelTidalLevel.Text = "Tidal Level for Model Boundaries";
			mnuModelTidalLevel.Click += mnuDownloadTides_Click;
			// 
			// mnuStationTides
			// 
			mnuStationTides.Name = "mnuStationTides";
			mnuStationTides.Size = new System.Drawing.Size(246, 22);
			mnuStationTides.Text = "Tidal Harmonics for Station";
			mnuStationTides.Click += mnuDownloadHarmonics_Click;
			// 
			// mnuToolTimeStep
			// 
			mnuToolTimeStep.Name = "mnuToolTimeStep";
			mnuToolTimeStep.Size = new System.Drawing.Size(225, 22);
			mnuToolTimeStep.Text = "Dynamic Time Step Plot";
			mnuToolTimeStep.ToolTipText = "Time Step History";
			mnuToolTimeStep.Click += mnuToolTimeStep_Click;
			// 
			// mnuTimeStepStatistics
			// 
			mnuTimeStepStatistics.Name = "mnuTimeStepStatistics";
			mnuTimeStepStatistics.Size = new System.Drawing.Size(225, 22);
			mnuTimeStepStatistics.Text = "Dynamic Time Step Statistics";
			mnuTimeStepStatistics.ToolTipText = "When using dynamic time stepping, will summarize limiting cell prequencies";
			mnuTimeStepStatistics.Click += mnuTimeStepStatistics_Click;
			// 
			// taylorDiagramToolStripMenuItem
			// 
			taylorDiagramToolStripMenuItem.Name = "taylorDiagramToolStripMenuItem";
			taylorDiagramToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			taylorDiagramToolStripMenuItem.Text = "Taylor Diagram";
			taylorDiagramToolStripMenuItem.Click += taylorDiagramToolStripMenuItem_Click;
			// 
			// mnuConvertTVF
			// 
			mnuConvertTVF.Name = "mnuConvertTVF";
			mnuConvertTVF.Size = new System.Drawing.Size(225, 22);
			mnuConvertTVF.Text = "Convert Time Varying Fields";
			mnuConvertTVF.Click += mnuConvertTVF_Click;
			// 
			// mnuExportNetCDF
			// 
			mnuExportNetCDF.Name = "mnuExportNetCDF";
			mnuExportNetCDF.Size = new System.Drawing.Size(225, 22);
			mnuExportNetCDF.Text = "Export to NetCDF files";
			mnuExportNetCDF.Click += mnuExportNetCDF_Click;
			// 
			// mnuTecplot
			// 
			mnuTecplot.Name = "mnuTecplot";
			mnuTecplot.Size = new System.Drawing.Size(225, 22);
			mnuTecplot.Text = "Export to Tecplot file";
			mnuTecplot.Click += mnuTecplot_Click;
			// 
			// toolStripMenuItem32
			// 
			toolStripMenuItem32.Name = "toolStripMenuItem32";
			toolStripMenuItem32.Size = new System.Drawing.Size(222, 6);
			// 
			// mnuCVLGrid
			// 
			mnuCVLGrid.Name = "mnuCVLGrid";
			mnuCVLGrid.Size = new System.Drawing.Size(225, 22);
			mnuCVLGrid.Text = "Edit Grid with Grid+";
			mnuCVLGrid.Click += mnuCVLGrid_Click;
			// 
			// toolStripSeparator9
			// 
			toolStripSeparator9.Name = "toolStripSeparator9";
			toolStripSeparator9.Size = new System.Drawing.Size(222, 6);
			// 
			// conversionToolStripMenuItem
			// 
			conversionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuConversionUtility, mnuUnitConversion, mnuCoordinateConversion, mnuCoordFileConvert });
			conversionToolStripMenuItem.Name = "conversionToolStripMenuItem";
			conversionToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			conversionToolStripMenuItem.Text = "Conversion";
			// 
			// mnuConversionUtility
			// 
			mnuConversionUtility.Name = "mnuConversionUtility";
			mnuConversionUtility.Size = new System.Drawing.Size(288, 22);
			mnuConversionUtility.Text = "Conversion Utility";
			mnuConversionUtility.Click += mnuConversionUtility_Click;
			// 
			// mnuUnitConversion
			// 
			mnuUnitConversion.Name = "mnuUnitConversion";
			mnuUnitConversion.Size = new System.Drawing.Size(288, 22);
			mnuUnitConversion.Text = "Unit Conversion";
			mnuUnitConversion.Click += unitConversionToolStripMenuItem_Click;
			// 
			// mnuCoordinateConversion
			// 
			mnuCoordinateConversion.Name = "mnuCoordinateConversion";
			mnuCoordinateConversion.Size = new System.Drawing.Size(288, 22);
			mnuCoordinateConversion.Text = "Horizontal Coordinate Converter";
			mnuCoordinateConversion.Click += coordinateConversionToolStripMenuItem_Click;
			// 
			// mnuCoordFileConvert
			// 
			mnuCoordFileConvert.Name = "mnuCoordFileConvert";
			mnuCoordFileConvert.Size = new System.Drawing.Size(288, 22);
			mnuCoordFileConvert.Text = "Horizontal Coordinate Conversion - Files";
			mnuCoordFileConvert.Click += mnuCoordFileConvert_Click;
			// 
			// mnuImageGeoreference
			// 
			mnuImageGeoreference.Name = "mnuImageGeoreference";
			mnuImageGeoreference.Size = new System.Drawing.Size(225, 22);
			mnuImageGeoreference.Text = "Image Georeferencing";
			mnuImageGeoreference.Click += mnuImageGeoreference_Click;
			// 
			// mnuColorRampEditor
			// 
			mnuColorRampEditor.Enabled = false;
			mnuColorRampEditor.Name = "mnuColorRampEditor";
			mnuColorRampEditor.Size = new System.Drawing.Size(225, 22);
			mnuColorRampEditor.Text = "Color Ramp Editor";
			mnuColorRampEditor.Visible = false;
			mnuColorRampEditor.Click += mnuColorRampEditor_Click;
			// 
			// toolStripMenuItem7
			// 
			toolStripMenuItem7.Name = "toolStripMenuItem7";
			toolStripMenuItem7.Size = new System.Drawing.Size(222, 6);
			// 
			// optionsToolStripMenuItem
			// 
			optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			optionsToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			optionsToolStripMenuItem.Text = "&Options";
			optionsToolStripMenuItem.Visible = false;
			// 
			// toolBarsToolStripMenuItem
			// 
			toolBarsToolStripMenuItem.Name = "toolBarsToolStripMenuItem";
			toolBarsToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
			toolBarsToolStripMenuItem.Text = "Reset Tool Bars";
			toolBarsToolStripMenuItem.Click += mnuResetToolBars_Click;
			// 
			// exportToolStripMenuItem
			// 
			exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItem4, exportBitmapToolStripMenuItem, exportAnimationToolStripMenuItem });
			exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			exportToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
			exportToolStripMenuItem.Text = "&Graphics";
			// 
			// toolStripMenuItem4
			// 
			toolStripMenuItem4.Name = "toolStripMenuItem4";
			toolStripMenuItem4.Size = new System.Drawing.Size(177, 6);
			// 
			// exportBitmapToolStripMenuItem
			// 
			exportBitmapToolStripMenuItem.Name = "exportBitmapToolStripMenuItem";
			exportBitmapToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			exportBitmapToolStripMenuItem.Text = "Generate Image";
			exportBitmapToolStripMenuItem.Click += exportBitmapToolStripMenuItem_Click;
			// 
			// exportAnimationToolStripMenuItem
			// 
			exportAnimationToolStripMenuItem.Name = "exportAnimationToolStripMenuItem";
			exportAnimationToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			exportAnimationToolStripMenuItem.Text = "Generate Animation";
			exportAnimationToolStripMenuItem.Click += exportAnimationToolStripMenuItem_Click;
			// 
			// windowsMenu
			// 
			windowsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { newWindowToolStripMenuItem, cascadeToolStripMenuItem, tileVerticalToolStripMenuItem, tileHorizontalToolStripMenuItem, closeAllToolStripMenuItem, arrangeIconsToolStripMenuItem, mnuArrangeWindows, mnuErrorLog, toolStripMenuItem29, mnuSaveWindow, mnuRestoreWindow });
			windowsMenu.Name = "windowsMenu";
			windowsMenu.Size = new System.Drawing.Size(68, 20);
			windowsMenu.Text = "&Windows";
			// 
			// newWindowToolStripMenuItem
			// 
			newWindowToolStripMenuItem.Name = "newWindowToolStripMenuItem";
			newWindowToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			newWindowToolStripMenuItem.Text = "&New Window";
			// 
			// cascadeToolStripMenuItem
			// 
			cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
			cascadeToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			cascadeToolStripMenuItem.Text = "&Cascade";
			cascadeToolStripMenuItem.Click += cascadeToolStripMenuItem_Click;
			// 
			// tileVerticalToolStripMenuItem
			// 
			tileVerticalToolStripMenuItem.Name = "tileVerticalToolStripMenuItem";
			tileVerticalToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			tileVerticalToolStripMenuItem.Text = "Tile &Horizontal";
			tileVerticalToolStripMenuItem.Click += tileVerticalToolStripMenuItem_Click;
			// 
			// tileHorizontalToolStripMenuItem
			// 
			tileHorizontalToolStripMenuItem.Name = "tileHorizontalToolStripMenuItem";
			tileHorizontalToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			tileHorizontalToolStripMenuItem.Text = "Tile &Vertical";
			tileHorizontalToolStripMenuItem.Click += tileHorizontalToolStripMenuItem_Click;
			// 
			// closeAllToolStripMenuItem
			// 
			closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
			closeAllToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			closeAllToolStripMenuItem.Text = "C&lose All";
			// 
			// arrangeIconsToolStripMenuItem
			// 
			arrangeIconsToolStripMenuItem.Name = "arrangeIconsToolStripMenuItem";
			arrangeIconsToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			arrangeIconsToolStripMenuItem.Text = "&Arrange Icons";
			arrangeIconsToolStripMenuItem.Click += arrangeIconsToolStripMenuItem_Click;
			// 
			// mnuArrangeWindows
			// 
			mnuArrangeWindows.Name = "mnuArrangeWindows";
			mnuArrangeWindows.Size = new System.Drawing.Size(168, 22);
			mnuArrangeWindows.Text = "Arrange Windows";
			mnuArrangeWindows.Click += mnuArrangeWindows_Click;
			// 
			// mnuErrorLog
			// 
			mnuErrorLog.Name = "mnuErrorLog";
			mnuErrorLog.Size = new System.Drawing.Size(168, 22);
			mnuErrorLog.Text = "Work Logs";
			mnuErrorLog.Click += mnuErrorLog_Click;
			// 
			// toolStripMenuItem29
			// 
			toolStripMenuItem29.Name = "toolStripMenuItem29";
			toolStripMenuItem29.Size = new System.Drawing.Size(165, 6);
			// 
			// mnuSaveWindow
			// 
			mnuSaveWindow.Name = "mnuSaveWindow";
			mnuSaveWindow.Size = new System.Drawing.Size(168, 22);
			mnuSaveWindow.Text = "Save Window";
			mnuSaveWindow.Click += mnuSaveWindow_Click;
			// 
			// mnuRestoreWindow
			// 
			mnuRestoreWindow.Name = "mnuRestoreWindow";
			mnuRestoreWindow.Size = new System.Drawing.Size(168, 22);
			mnuRestoreWindow.Text = "Restore Window";
			mnuRestoreWindow.Click += mnuRestoreWindow_Click;
			// 
			// helpMenu
			// 
			helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { contentsToolStripMenuItem, mnuEFDCTheory, mnuEULA, indexToolStripMenuItem, searchToolStripMenuItem, toolStripSeparator8, aboutToolStripMenuItem, licenseManagerToolStripMenuItem });
			helpMenu.Name = "helpMenu";
			helpMenu.Size = new System.Drawing.Size(44, 20);
			helpMenu.Text = "&Help";
			// 
			// contentsToolStripMenuItem
			// 
			contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
			contentsToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
			contentsToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			contentsToolStripMenuItem.Text = "&Contents";
			contentsToolStripMenuItem.Click += contentsToolStripMenuItem_Click;
			// 
			// mnuEFDCTheory
			// 
			mnuEFDCTheory.Name = "mnuEFDCTheory";
			mnuEFDCTheory.Size = new System.Drawing.Size(224, 22);
			mnuEFDCTheory.Tag = "Documents\\\\EFDC12_Theory_Document.pdf";
			mnuEFDCTheory.Text = "EFDC+ Theory Version 12";
			mnuEFDCTheory.Click += mnuEFDCTheory_Click;
			// 
			// mnuEULA
			// 
			mnuEULA.Name = "mnuEULA";
			mnuEULA.Size = new System.Drawing.Size(224, 22);
			mnuEULA.Tag = "Documents\\\\2023_EULA.pdf";
			mnuEULA.Text = "End User License Agreement";
			mnuEULA.Click += mnuEULA_Click;
			// 
			// indexToolStripMenuItem
			// 
			indexToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
			indexToolStripMenuItem.Name = "indexToolStripMenuItem";
			indexToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			indexToolStripMenuItem.Text = "&Index";
			indexToolStripMenuItem.Visible = false;
			indexToolStripMenuItem.Click += indexToolStripMenuItem_Click;
			// 
			// searchToolStripMenuItem
			// 
			searchToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
			searchToolStripMenuItem.Name = "searchToolStripMenuItem";
			searchToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			searchToolStripMenuItem.Text = "&Search";
			searchToolStripMenuItem.Visible = false;
			searchToolStripMenuItem.Click += searchToolStripMenuItem_Click;
			// 
			// toolStripSeparator8
			// 
			toolStripSeparator8.Name = "toolStripSeparator8";
			toolStripSeparator8.Size = new System.Drawing.Size(221, 6);
			// 
			// aboutToolStripMenuItem
			// 
			aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			aboutToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			aboutToolStripMenuItem.Text = "&About";
			aboutToolStripMenuItem.Click += aboutToolStripMenuItem_Click;
			// 
			// licenseManagerToolStripMenuItem
			// 
			licenseManagerToolStripMenuItem.Name = "licenseManagerToolStripMenuItem";
			licenseManagerToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
			licenseManagerToolStripMenuItem.Text = "&License Management";
			licenseManagerToolStripMenuItem.Click += licenseManagerToolStripMenuItem_Click;
			// 
			// settingShowINPEditorToolStripMenuItem
			// 
			settingShowINPEditorToolStripMenuItem.Name = "settingShowINPEditorToolStripMenuItem";
			settingShowINPEditorToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			settingShowINPEditorToolStripMenuItem.Text = "Setting";
			settingShowINPEditorToolStripMenuItem.Click += showINPFileEditorToolStripMenuItem_Click;
			// 
			// tspInfo
			// 
			tspInfo.CanOverflow = false;
			tspInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			tspInfo.ImageScalingSize = new System.Drawing.Size(20, 20);
			tspInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { btnRefresh, toolStripLabel1, cbxActiveModel, toolStripLabel2, txtActiveCells, toolStripLabel3, txtActiveKC, toolStripLabel4, txtActiveKB, toolStripSeparator6, toolStripLabel5, txtActiveFrom, toolStripLabel6, txtActiveTo, toolStripSeparator7, toolStripLabel7, txtActiveFolder, toolStripSeparator13, btnCloseActiveModel });
			tspInfo.Location = new System.Drawing.Point(0, 17);
			tspInfo.Name = "tspInfo";
			tspInfo.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			tspInfo.Size = new System.Drawing.Size(1224, 25);
			tspInfo.Stretch = true;
			tspInfo.TabIndex = 10;
			// 
			// btnRefresh
			// 
			btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnRefresh.Name = "btnRefresh";
			btnRefresh.Size = new System.Drawing.Size(23, 22);
			btnRefresh.Text = "Refresh Model Output";
			btnRefresh.Click += btnRefresh_Click;
			// 
			// toolStripLabel1
			// 
			toolStripLabel1.Name = "toolStripLabel1";
			toolStripLabel1.Size = new System.Drawing.Size(44, 22);
			toolStripLabel1.Text = "Model:";
			// 
			// cbxActiveModel
			// 
			cbxActiveModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxActiveModel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			cbxActiveModel.Name = "cbxActiveModel";
			cbxActiveModel.Size = new System.Drawing.Size(233, 25);
			cbxActiveModel.ToolTipText = "Select Active Model";
			cbxActiveModel.SelectedIndexChanged += cbxActiveModel_SelectedIndexChanged;
			cbxActiveModel.MouseDown += cbxActiveModel_MouseDown;
			// 
			// toolStripLabel2
			// 
			toolStripLabel2.Name = "toolStripLabel2";
			toolStripLabel2.Size = new System.Drawing.Size(35, 22);
			toolStripLabel2.Text = "Cells:";
			// 
			// txtActiveCells
			// 
			txtActiveCells.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			txtActiveCells.Name = "txtActiveCells";
			txtActiveCells.ReadOnly = true;
			txtActiveCells.Size = new System.Drawing.Size(97, 25);
			txtActiveCells.ToolTipText = "Number of Horizontal Grid Cells";
			// 
			// toolStripLabel3
			// 
			toolStripLabel3.Name = "toolStripLabel3";
			toolStripLabel3.Size = new System.Drawing.Size(77, 22);
			toolStripLabel3.Text = "Water Layers:";
			// 
			// txtActiveKC
			// 
			txtActiveKC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			txtActiveKC.Name = "txtActiveKC";
			txtActiveKC.ReadOnly = true;
			txtActiveKC.Size = new System.Drawing.Size(40, 25);
			txtActiveKC.ToolTipText = "Number of Vertical Water Layers";
			// 
			// toolStripLabel4
			// 
			toolStripLabel4.Name = "toolStripLabel4";
			toolStripLabel4.Size = new System.Drawing.Size(65, 22);
			toolStripLabel4.Text = "Sed. Layers";
			// 
			// txtActiveKB
			// 
			txtActiveKB.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			txtActiveKB.Name = "txtActiveKB";
			txtActiveKB.ReadOnly = true;
			txtActiveKB.Size = new System.Drawing.Size(35, 25);
			txtActiveKB.ToolTipText = "Number of Sediment Layers";
			// 
			// toolStripSeparator6
			// 
			toolStripSeparator6.Name = "toolStripSeparator6";
			toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripLabel5
			// 
			toolStripLabel5.Name = "toolStripLabel5";
			toolStripLabel5.Size = new System.Drawing.Size(39, 22);
			toolStripLabel5.Text = "Dates:";
			// 
			// txtActiveFrom
			// 
			txtActiveFrom.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			txtActiveFrom.Name = "txtActiveFrom";
			txtActiveFrom.ReadOnly = true;
			txtActiveFrom.Size = new System.Drawing.Size(82, 25);
			txtActiveFrom.ToolTipText = "Begin Simulation Julian Date";
			// 
			// toolStripLabel6
			// 
			toolStripLabel6.Name = "toolStripLabel6";
			toolStripLabel6.Size = new System.Drawing.Size(22, 22);
			toolStripLabel6.Text = "To:";
			// 
			// txtActiveTo
			// 
			txtActiveTo.BackColor = System.Drawing.SystemColors.Control;
			txtActiveTo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			txtActiveTo.Name = "txtActiveTo";
			txtActiveTo.ReadOnly = true;
			txtActiveTo.Size = new System.Drawing.Size(82, 25);
			txtActiveTo.ToolTipText = "End Simulation Julian Date";
			// 
			// toolStripSeparator7
			// 
			toolStripSeparator7.Name = "toolStripSeparator7";
			toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripLabel7
			// 
			toolStripLabel7.Name = "toolStripLabel7";
			toolStripLabel7.Size = new System.Drawing.Size(43, 22);
			toolStripLabel7.Text = "Folder:";
			// 
			// txtActiveFolder
			// 
			txtActiveFolder.AutoToolTip = true;
			txtActiveFolder.BackColor = System.Drawing.SystemColors.Control;
			txtActiveFolder.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			txtActiveFolder.Name = "txtActiveFolder";
			txtActiveFolder.ReadOnly = true;
			txtActiveFolder.Size = new System.Drawing.Size(208, 25);
			txtActiveFolder.ToolTipText = "Active Model Working Directory";
			txtActiveFolder.Click += txtActiveFolder_Click;
			// 
			// toolStripSeparator13
			// 
			toolStripSeparator13.Name = "toolStripSeparator13";
			toolStripSeparator13.Size = new System.Drawing.Size(6, 25);
			// 
			// btnCloseActiveModel
			// 
			btnCloseActiveModel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			btnCloseActiveModel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnCloseActiveModel.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnCloseActiveModel.Name = "btnCloseActiveModel";
			btnCloseActiveModel.Size = new System.Drawing.Size(23, 22);
			btnCloseActiveModel.Text = "Close the active model";
			btnCloseActiveModel.ToolTipText = "Close the Active Model";
			btnCloseActiveModel.Click += btnCloseActiveModel_Click;
			// 
			// tspMain
			// 
			tspMain.Dock = System.Windows.Forms.DockStyle.None;
			tspMain.ImageScalingSize = new System.Drawing.Size(20, 20);
			tspMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { newToolStripButton, openToolStripButton, saveToolStripButton, toolStripSeparator1, printToolStripButton, printPreviewToolStripButton, toolStripSeparator2, btnEFDCRun, toolStripSeparator17, btnCellMap, btn2DHNewView, btn2DVNewView, btn3DNewView, btn2DHExtractTS, btn2DHExtractVP, btnLProfiles, btnFlux, toolStripSeparator14, btnSetting });
			tspMain.Location = new System.Drawing.Point(8, 3);
			tspMain.Name = "tspMain";
			tspMain.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			tspMain.Size = new System.Drawing.Size(376, 25);
			tspMain.TabIndex = 4;
			tspMain.Text = "Main Tool Bar";
			// 
			// newToolStripButton
			// 
			newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			newToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
			newToolStripButton.Name = "newToolStripButton";
			newToolStripButton.Size = new System.Drawing.Size(23, 22);
			newToolStripButton.Text = "New Model";
			newToolStripButton.Click += mnuNewModel_Click;
			// 
			// openToolStripButton
			// 
			openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			openToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
			openToolStripButton.Name = "openToolStripButton";
			openToolStripButton.Size = new System.Drawing.Size(23, 22);
			openToolStripButton.Text = "Open Model";
			openToolStripButton.Click += mnuOpenModel_Click;
			// 
			// saveToolStripButton
			// 
			saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
			saveToolStripButton.Name = "saveToolStripButton";
			saveToolStripButton.Size = new System.Drawing.Size(23, 22);
			saveToolStripButton.Text = "Save Model";
			saveToolStripButton.ToolTipText = "Save Active Model";
			saveToolStripButton.Click += mnuSaveAsModel_Click;
			// 
			// printToolStripButton
			// 
			printToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			printToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
			printToolStripButton.Name = "printToolStripButton";
			printToolStripButton.Size = new System.Drawing.Size(23, 22);
			printToolStripButton.Text = "Print Current Window";
			printToolStripButton.Click += printToolStripButton_Click;
			// 
			// printPreviewToolStripButton
			// 
			printPreviewToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			printPreviewToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
			printPreviewToolStripButton.Name = "printPreviewToolStripButton";
			printPreviewToolStripButton.Size = new System.Drawing.Size(23, 22);
			printPreviewToolStripButton.Text = "Print Preview";
			printPreviewToolStripButton.Click += printPreviewToolStripButton_Click;
			// 
			// btnEFDCRun
			// 
			btnEFDCRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnEFDCRun.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnEFDCRun.Name = "btnEFDCRun";
			btnEFDCRun.Size = new System.Drawing.Size(23, 22);
			btnEFDCRun.Text = "Run EFDC";
			btnEFDCRun.ToolTipText = "Run EFDC+";
			btnEFDCRun.Click += btnEFDCRun_Click;
			// 
			// btnCellMap
			// 
			btnCellMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnCellMap.ImageTransparentColor = System.Drawing.Color.Black;
			btnCellMap.Name = "btnCellMap";
			btnCellMap.Size = new System.Drawing.Size(23, 22);
			btnCellMap.Text = "Show Cell Map for Active Model";
			btnCellMap.Click += cellMapToolStripMenuItem_Click;
			// 
			// btn2DHNewView
			// 
			btn2DHNewView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btn2DHNewView.ImageTransparentColor = System.Drawing.Color.Magenta;
			btn2DHNewView.Name = "btn2DHNewView";
			btn2DHNewView.Size = new System.Drawing.Size(23, 22);
			btn2DHNewView.Tag = "0";
			btn2DHNewView.Text = "New 2DH (XY) View ";
			btn2DHNewView.Click += mnu2DPlanView_Click;
			// 
			// btn2DVNewView
			// 
			btn2DVNewView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btn2DVNewView.ImageTransparentColor = System.Drawing.Color.Magenta;
			btn2DVNewView.Name = "btn2DVNewView";
			btn2DVNewView.Size = new System.Drawing.Size(23, 22);
			btn2DVNewView.Text = "New 2DV View ";
			btn2DVNewView.Click += mnu2DV_Click;
			// 
			// btn3DNewView
			// 
			btn3DNewView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btn3DNewView.ImageTransparentColor = System.Drawing.Color.Magenta;
			btn3DNewView.Name = "btn3DNewView";
			btn3DNewView.Size = new System.Drawing.Size(23, 22);
			btn3DNewView.Tag = "0";
			btn3DNewView.Text = "View 3D (XYZ)";
			btn3DNewView.Click += mnu3DView_Click;
			// 
			// btn2DHExtractTS
			// 
			btn2DHExtractTS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btn2DHExtractTS.ImageTransparentColor = System.Drawing.Color.Magenta;
			btn2DHExtractTS.Name = "btn2DHExtractTS";
			btn2DHExtractTS.Size = new System.Drawing.Size(23, 22);
			btn2DHExtractTS.Text = "Time Series Plot";
			btn2DHExtractTS.Click += btnTimeSeries_Click;
			// 
			// btn2DHExtractVP
			// 
			btn2DHExtractVP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btn2DHExtractVP.ImageTransparentColor = System.Drawing.Color.Magenta;
			btn2DHExtractVP.Name = "btn2DHExtractVP";
			btn2DHExtractVP.Size = new System.Drawing.Size(23, 22);
			btn2DHExtractVP.Text = " Vertical Profile Plot";
			btn2DHExtractVP.Click += btnVerticalProfiles_Click;
			// 
			// btnLProfiles
			// 
			btnLProfiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnLProfiles.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnLProfiles.Name = "btnLProfiles";
			btnLProfiles.Size = new System.Drawing.Size(23, 22);
			btnLProfiles.Text = "Longitudinal Profile Plot";
			btnLProfiles.Click += btnLongitudinalProfiles_Click;
			// 
			// btnFlux
			// 
			btnFlux.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnFlux.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnFlux.Name = "btnFlux";
			btnFlux.Size = new System.Drawing.Size(23, 22);
			btnFlux.Text = "Water and Mass Flux Plot";
			btnFlux.Click += btnFluxTool_Click;
			// 
			// btnSetting
			// 
			btnSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnSetting.Name = "btnSetting";
			btnSetting.Size = new System.Drawing.Size(23, 22);
			btnSetting.Text = "Project Settings";
			btnSetting.Click += mnuProjectSettings_Click;
			// 
			// backgroundWorker1
			// 
			backgroundWorker1.DoWork += backgroundWorker_DoWork;
			backgroundWorker1.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
			// 
			// timerTracking
			// 
			timerTracking.Tick += timerTracking_Tick;
			// 
			// timerAutoGen
			// 
			timerAutoGen.Tick += timerAutoGen_Tick;
			// 
			// toolStripContainer1
			// 
			toolStripContainer1.BottomToolStripPanelVisible = false;
			// 
			// toolStripContainer1.ContentPanel
			// 
			toolStripContainer1.ContentPanel.Controls.Add(pnlToolbar);
			toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1224, 42);
			toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Top;
			toolStripContainer1.LeftToolStripPanelVisible = false;
			toolStripContainer1.Location = new System.Drawing.Point(0, 24);
			toolStripContainer1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			toolStripContainer1.Name = "toolStripContainer1";
			toolStripContainer1.RightToolStripPanelVisible = false;
			toolStripContainer1.Size = new System.Drawing.Size(1224, 67);
			toolStripContainer1.TabIndex = 25;
			toolStripContainer1.Text = "toolStripContainer1";
			// 
			// pnlToolbar
			// 
			pnlToolbar.Controls.Add(tspInfo);
			pnlToolbar.Controls.Add(pnlTop);
			pnlToolbar.Dock = System.Windows.Forms.DockStyle.Fill;
			pnlToolbar.Location = new System.Drawing.Point(0, 0);
			pnlToolbar.Margin = new System.Windows.Forms.Padding(0);
			pnlToolbar.Name = "pnlToolbar";
			pnlToolbar.Size = new System.Drawing.Size(1224, 42);
			pnlToolbar.TabIndex = 27;
			// 
			// pnlTop
			// 
			pnlTop.Controls.Add(timeControl1);
			pnlTop.Controls.Add(tspMain);
			pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			pnlTop.Location = new System.Drawing.Point(0, 0);
			pnlTop.Margin = new System.Windows.Forms.Padding(0);
			pnlTop.Name = "pnlTop";
			pnlTop.Size = new System.Drawing.Size(1224, 37);
			pnlTop.TabIndex = 27;
			// 
			// timeControl1
			// 
			timeControl1.BaseDate = new System.DateTime(0L);
			timeControl1.Dock = System.Windows.Forms.DockStyle.None;
			timeControl1.FileName = "";
			timeControl1.ImageScalingSize = new System.Drawing.Size(20, 20);
			timeControl1.Index = 0;
			timeControl1.Label = "";
			timeControl1.Location = new System.Drawing.Point(498, 1);
			timeControl1.Margin = new System.Windows.Forms.Padding(0, 3, 4, 3);
			timeControl1.Movable = false;
			timeControl1.Name = "timeControl1";
			timeControl1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			timeControl1.Play = false;
			timeControl1.ShowGlobal = false;
			timeControl1.ShowReLoad = false;
			timeControl1.ShowSaveFile = false;
			timeControl1.Size = new System.Drawing.Size(360, 28);
			timeControl1.TabIndex = 27;
			timeControl1.Times = null;
			timeControl1.ToFile = false;
			timeControl1.UseGlobal = true;
			// 
			// panel1
			// 
			panel1.Controls.Add(statusStrip);
			panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel1.Location = new System.Drawing.Point(0, 607);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(1224, 30);
			panel1.TabIndex = 27;
			// 
			// frmMain
			// 
			AllowDrop = true;
			AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(1224, 637);
			Controls.Add(panel1);
			Controls.Add(toolStripContainer1);
			Controls.Add(menuStrip);
			IsMdiContainer = true;
			MainMenuStrip = menuStrip;
			Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			Name = "frmMain";
			Tag = "";
			Text = "EFDC+ Explorer";
			WindowState = System.Windows.Forms.FormWindowState.Maximized;
			HelpButtonClicked += frmMain_HelpButtonClicked;
			FormClosing += frm_Main_FormClosing;
			FormClosed += frm_Main_FormClosed;
			Load += frm_Main_Load;
			MdiChildActivate += frm_Main_MdiChildActivate;
			DragDrop += frm_Main_DragDrop;
			DragEnter += frm_Main_DragEnter;
			DragOver += frm_Main_DragOver;
			HelpRequested += frmMain_HelpRequested;
			KeyDown += frm_Main_KeyDown;
			Resize += frm_Main_Resize;
			statusStrip.ResumeLayout(false);
			statusStrip.PerformLayout();
			menuStrip.ResumeLayout(false);
			menuStrip.PerformLayout();
			tspInfo.ResumeLayout(false);
			tspInfo.PerformLayout();
			tspMain.ResumeLayout(false);
			tspMain.PerformLayout();
			toolStripContainer1.ContentPanel.ResumeLayout(false);
			toolStripContainer1.ResumeLayout(false);
			toolStripContainer1.PerformLayout();
			pnlToolbar.ResumeLayout(false);
			pnlToolbar.PerformLayout();
			pnlTop.ResumeLayout(false);
			pnlTop.PerformLayout();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
