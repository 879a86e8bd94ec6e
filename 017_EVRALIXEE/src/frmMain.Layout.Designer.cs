namespace EVRALIX.EE
{
    partial class frmMain
    {
        /// <summary>
        ///  Initializes the designer-managed components.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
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
            mnuDateConversion = new System.Windows.Forms.ToolStripMenuItem();
            mnuImageGeoreference = new System.Windows.Forms.ToolStripMenuItem();
            mnuGenDEM = new System.Windows.Forms.ToolStripMenuItem();
            mnuColorRampEditor = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolBarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            verticalProfilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            mnuVPNewVerticalProfilePlot = new System.Windows.Forms.ToolStripMenuItem();
            mnuVPLoadSettings = new System.Windows.Forms.ToolStripMenuItem();
            exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            exportBitmapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            exportAVIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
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
            editTXSERINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editTOXBINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editTOXWINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editSNSERINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editSDSERINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editMHKINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editShellfishINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            editShffarmINPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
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
            txtActiveFolder = new Common.SystemHelpers.ToolStripSpringTextBox();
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
            btnTSLoadSettings = new System.Windows.Forms.ToolStripButton();
            btnTSSaveSettings = new System.Windows.Forms.ToolStripButton();
            btnTSDataSeries = new System.Windows.Forms.ToolStripButton();
            btnSaveAll = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            btnTSImportData = new System.Windows.Forms.ToolStripButton();
            btnTSExportData = new System.Windows.Forms.ToolStripButton();
            btnTSMarkers = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            btnTSComments = new System.Windows.Forms.ToolStripButton();
            btnTSContours = new System.Windows.Forms.ToolStripDropDownButton();
            showContourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            contourSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            btnTimingFrameTB = new System.Windows.Forms.ToolStripDropDownButton();
            btnTimingFrame = new System.Windows.Forms.ToolStripMenuItem();
            btnControls = new System.Windows.Forms.ToolStripMenuItem();
            btnShowGrid = new System.Windows.Forms.ToolStripButton();
            btnAxisFonts = new System.Windows.Forms.ToolStripSplitButton();
            btnUseLastEditAxisforAll = new System.Windows.Forms.ToolStripMenuItem();
            btnIncreaseAxisFonts = new System.Windows.Forms.ToolStripMenuItem();
            btndecreaseAxisFonts = new System.Windows.Forms.ToolStripMenuItem();
            btnincreaseLegendFonts = new System.Windows.Forms.ToolStripMenuItem();
            btndecreaseLegendFonts = new System.Windows.Forms.ToolStripMenuItem();
            btnTSChartSettings = new System.Windows.Forms.ToolStripButton();
            btnApplyStyle = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            btnTSPrevStation = new System.Windows.Forms.ToolStripButton();
            btnTSNextStation = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            btnTSViewAllData = new System.Windows.Forms.ToolStripButton();
            btnTSZoomIn = new System.Windows.Forms.ToolStripButton();
            btnTSZoomOut = new System.Windows.Forms.ToolStripButton();
            btnTSZoomArea = new System.Windows.Forms.ToolStripButton();
            btnTSPan = new System.Windows.Forms.ToolStripButton();
            btnTSMoveLeft = new System.Windows.Forms.ToolStripButton();
            btnTSMoveDown = new System.Windows.Forms.ToolStripButton();
            btnTSMoveUp = new System.Windows.Forms.ToolStripButton();
            btnTSMoveRight = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            btnPreviousInterval = new System.Windows.Forms.ToolStripButton();
            btnNextInterval = new System.Windows.Forms.ToolStripButton();
            txtCurInterval = new System.Windows.Forms.ToolStripTextBox();
            toolStripLabel8 = new System.Windows.Forms.ToolStripLabel();
            txtTSCurStation = new System.Windows.Forms.ToolStripTextBox();
            btnTBSetting = new System.Windows.Forms.ToolStripButton();
            imglstView2D = new System.Windows.Forms.ImageList(components);
            btnVPLoadSettings = new System.Windows.Forms.ToolStripButton();
            btnVPSaveSettings = new System.Windows.Forms.ToolStripButton();
            btnVPStationData = new System.Windows.Forms.ToolStripButton();
            btnSaveAll2 = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
            btnVPExportImage = new System.Windows.Forms.ToolStripButton();
            btnVPAnimate = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
            btnVPExportData = new System.Windows.Forms.ToolStripButton();
            btnVPImportData = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator26 = new System.Windows.Forms.ToolStripSeparator();
            btnVPComments = new System.Windows.Forms.ToolStripButton();
            btnVPMarkers = new System.Windows.Forms.ToolStripButton();
            btnVPShowGrid = new System.Windows.Forms.ToolStripButton();
            btnVPChartSettings = new System.Windows.Forms.ToolStripButton();
            btnApply2 = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
            btnVPViewAllData = new System.Windows.Forms.ToolStripButton();
            btnVPPrevPlot = new System.Windows.Forms.ToolStripButton();
            btnVPNextPlot = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator28 = new System.Windows.Forms.ToolStripSeparator();
            btnVPPrevStation = new System.Windows.Forms.ToolStripButton();
            btnVPNextStation = new System.Windows.Forms.ToolStripButton();
            btnVPLayout = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator49 = new System.Windows.Forms.ToolStripSeparator();
            txtCurPage = new System.Windows.Forms.ToolStripTextBox();
            lblCurStation = new System.Windows.Forms.ToolStripLabel();
            txtCurStation = new System.Windows.Forms.ToolStripTextBox();
            toolStripSeparator30 = new System.Windows.Forms.ToolStripSeparator();
            btnVPSelectObj = new System.Windows.Forms.ToolStripButton();
            btnVPPan = new System.Windows.Forms.ToolStripButton();
            btnVPZoomArea = new System.Windows.Forms.ToolStripButton();
            btnVPZoomIn = new System.Windows.Forms.ToolStripButton();
            btnVPZoomOut = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator29 = new System.Windows.Forms.ToolStripSeparator();
            btnVPMoveLeft = new System.Windows.Forms.ToolStripButton();
            btnVPMoveDown = new System.Windows.Forms.ToolStripButton();
            btnVPMoveUp = new System.Windows.Forms.ToolStripButton();
            btnVPMoveRight = new System.Windows.Forms.ToolStripButton();
            btnTBSize = new System.Windows.Forms.ToolStripButton();
            toolStripButton1 = new System.Windows.Forms.ToolStripSeparator();
            timer1 = new System.Windows.Forms.Timer(components);
            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            timerDongle = new System.Windows.Forms.Timer(components);
            timerTracking = new System.Windows.Forms.Timer(components);
            timerAutoGen = new System.Windows.Forms.Timer(components);
            toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            pnlToolbar = new System.Windows.Forms.Panel();
            pnlTop = new System.Windows.Forms.Panel();
            timeControl1 = new Controls.TimeControl();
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
            toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            toolStripSeparator1.Visible = false;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripSeparator17
            // 
            toolStripSeparator17.Name = "toolStripSeparator17";
            toolStripSeparator17.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripSeparator14
            // 
            toolStripSeparator14.Name = "toolStripSeparator14";
            toolStripSeparator14.Size = new System.Drawing.Size(6, 27);
            // 
            // menuStrip
            // 
            menuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { fileMenu, view2DHToolStripMenuItem, dVViewToolStripMenuItem, View3DToolStripMenuItem, mnuTS, mnuVP, mnuLP, toolsToolStripMenuItem, verticalProfilesToolStripMenuItem, exportToolStripMenuItem, windowsMenu, helpMenu });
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
            mnuModelNew.Image = (System.Drawing.Image)resources.GetObject("mnuModelNew.Image");
            mnuModelNew.ImageTransparentColor = System.Drawing.Color.Black;
            mnuModelNew.Name = "mnuModelNew";
            mnuModelNew.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            mnuModelNew.Size = new System.Drawing.Size(214, 22);
            mnuModelNew.Text = "&New Model";
            mnuModelNew.Click += mnuNewModel_Click;
            // 
            // mnuModelOpen
            // 
            mnuModelOpen.Image = Properties.Resources._2;
            mnuModelOpen.ImageTransparentColor = System.Drawing.Color.Black;
            mnuModelOpen.Name = "mnuModelOpen";
            mnuModelOpen.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            mnuModelOpen.Size = new System.Drawing.Size(214, 22);
            mnuModelOpen.Text = "&Open Model";
            mnuModelOpen.Click += mnuOpenModel_Click;
            // 
            // mnuModelClose
            // 
            mnuModelClose.Image = Properties.Resources._134;
            mnuModelClose.Name = "mnuModelClose";
            mnuModelClose.Size = new System.Drawing.Size(214, 22);
            mnuModelClose.Text = "Close Active Model";
            mnuModelClose.Click += btnCloseActiveModel_Click;
            // 
            // mnuCloseAllModels
            // 
            mnuCloseAllModels.Image = Properties.Resources._306;
            mnuCloseAllModels.Name = "mnuCloseAllModels";
            mnuCloseAllModels.Size = new System.Drawing.Size(214, 22);
            mnuCloseAllModels.Text = "Unload All Models";
            mnuCloseAllModels.Click += mnuCloseAllModels_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(211, 6);
            // 
            // mnuModelSave
            // 
            mnuModelSave.Image = Properties.Resources._3;
            mnuModelSave.ImageTransparentColor = System.Drawing.Color.Black;
            mnuModelSave.Name = "mnuModelSave";
            mnuModelSave.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            mnuModelSave.Size = new System.Drawing.Size(214, 22);
            mnuModelSave.Text = "&Save Model";
            mnuModelSave.Click += mnuSaveModel_Click;
            // 
            // mnuModelSaveAs
            // 
            mnuModelSaveAs.Image = Properties.Resources._127;
            mnuModelSaveAs.Name = "mnuModelSaveAs";
            mnuModelSaveAs.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.S;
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
            mnuModelShowActive.Image = Properties.Resources._130;
            mnuModelShowActive.Name = "mnuModelShowActive";
            mnuModelShowActive.Size = new System.Drawing.Size(214, 22);
            mnuModelShowActive.Text = "Show Active &Model";
            mnuModelShowActive.Click += activeModelToolStripMenuItem_Click;
            // 
            // mnuModelCellMap
            // 
            mnuModelCellMap.Image = Properties.Resources._159;
            mnuModelCellMap.Name = "mnuModelCellMap";
            mnuModelCellMap.Size = new System.Drawing.Size(214, 22);
            mnuModelCellMap.Text = "View &Cell Map";
            mnuModelCellMap.Click += cellMapToolStripMenuItem_Click;
            // 
            // mnuModelReScanOutput
            // 
            mnuModelReScanOutput.Image = Properties.Resources._7;
            mnuModelReScanOutput.Name = "mnuModelReScanOutput";
            mnuModelReScanOutput.Size = new System.Drawing.Size(214, 22);
            mnuModelReScanOutput.Text = "Re-Scan Output";
            mnuModelReScanOutput.Click += mnuReScanOutput_Click;
            // 
            // mnuModelCreateWarmStart
            // 
            mnuModelCreateWarmStart.Image = Properties.Resources._196;
            mnuModelCreateWarmStart.Name = "mnuModelCreateWarmStart";
            mnuModelCreateWarmStart.Size = new System.Drawing.Size(214, 22);
            mnuModelCreateWarmStart.Text = "Create Warm Start";
            mnuModelCreateWarmStart.Click += mnuCreateWarmStart_Click;
            // 
            // mnuModelNesting
            // 
            mnuModelNesting.Image = Properties.Resources._140;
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
            mnuModelGenerateReport.Image = Properties.Resources._255;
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
            mnuLoadProject.Image = Properties.Resources._97;
            mnuLoadProject.ImageTransparentColor = System.Drawing.Color.Black;
            mnuLoadProject.Name = "mnuLoadProject";
            mnuLoadProject.Size = new System.Drawing.Size(214, 22);
            mnuLoadProject.Text = "&Load Project Layout";
            mnuLoadProject.Click += mnuLoadProject_Click;
            // 
            // mnuSaveProject
            // 
            mnuSaveProject.Image = Properties.Resources._96;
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
            mnuProjectSettings.Image = Properties.Resources._13;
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
            mnuRecentModels.Image = Properties.Resources._175;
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
            mnuExit.Image = Properties.Resources._177;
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
            mnu2DHNewView.Image = Properties.Resources._8;
            mnu2DHNewView.Name = "mnu2DHNewView";
            mnu2DHNewView.Size = new System.Drawing.Size(155, 22);
            mnu2DHNewView.Tag = "0";
            mnu2DHNewView.Text = "New 2DH View ";
            mnu2DHNewView.Click += mnu2DPlanView_Click;
            // 
            // mnu2DHLoadSettings
            // 
            mnu2DHLoadSettings.Image = Properties.Resources._97;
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
            mnu2DVNewView.Image = Properties.Resources._11;
            mnu2DVNewView.Name = "mnu2DVNewView";
            mnu2DVNewView.Size = new System.Drawing.Size(150, 22);
            mnu2DVNewView.Text = "New 2DV View";
            mnu2DVNewView.Click += mnu2DV_Click;
            // 
            // mnu2DVLoadLayout
            // 
            mnu2DVLoadLayout.Image = Properties.Resources._97;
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
            mnu3DNewView.Image = Properties.Resources._252;
            mnu3DNewView.Name = "mnu3DNewView";
            mnu3DNewView.Size = new System.Drawing.Size(143, 22);
            mnu3DNewView.Tag = "0";
            mnu3DNewView.Text = "New 3D View";
            mnu3DNewView.Click += mnu3DView_Click;
            // 
            // mnuLoadLayout3D
            // 
            mnuLoadLayout3D.Image = Properties.Resources._97;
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
            mnuTSNewTimeSeriesPlot.Image = Properties.Resources._79;
            mnuTSNewTimeSeriesPlot.Name = "mnuTSNewTimeSeriesPlot";
            mnuTSNewTimeSeriesPlot.Size = new System.Drawing.Size(160, 22);
            mnuTSNewTimeSeriesPlot.Text = "New Time &Series";
            mnuTSNewTimeSeriesPlot.Click += btnTimeSeries_Click;
            // 
            // mnuTSNewBlankPlot
            // 
            mnuTSNewBlankPlot.Image = Properties.Resources._205;
            mnuTSNewBlankPlot.Name = "mnuTSNewBlankPlot";
            mnuTSNewBlankPlot.Size = new System.Drawing.Size(160, 22);
            mnuTSNewBlankPlot.Text = "New Blank Plot";
            mnuTSNewBlankPlot.Visible = false;
            mnuTSNewBlankPlot.Click += mnuTsPlot_Click;
            // 
            // mnuTSLoadSettings
            // 
            mnuTSLoadSettings.Image = Properties.Resources._97;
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
            mnuVP_New.Image = Properties.Resources._80;
            mnuVP_New.Name = "mnuVP_New";
            mnuVP_New.Size = new System.Drawing.Size(176, 22);
            mnuVP_New.Text = "New &Vertical Profile";
            mnuVP_New.Click += btnVerticalProfiles_Click;
            // 
            // mnuVP_LoadLayout
            // 
            mnuVP_LoadLayout.Image = Properties.Resources._97;
            mnuVP_LoadLayout.Name = "mnuVP_LoadLayout";
            mnuVP_LoadLayout.Size = new System.Drawing.Size(176, 22);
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
            mnuLPNew.Image = Properties.Resources._201;
            mnuLPNew.Name = "mnuLPNew";
            mnuLPNew.Size = new System.Drawing.Size(205, 22);
            mnuLPNew.Text = "New &Longitudinal Profile";
            mnuLPNew.Click += btnLongitudinalProfiles_Click;
            // 
            // mnuLPLoadLayout
            // 
            mnuLPLoadLayout.Image = Properties.Resources._97;
            mnuLPLoadLayout.Name = "mnuLPLoadLayout";
            mnuLPLoadLayout.Size = new System.Drawing.Size(205, 22);
            mnuLPLoadLayout.Tag = "1";
            mnuLPLoadLayout.Text = "Load Layout";
            mnuLPLoadLayout.Click += mnuLPLoadLayout_Click;
            // 
            // toolsToolStripMenuItem
            // 
            toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { editInputFilesToolStripMenuItem, toolStripMenuItem30, mnuToolNewBlankPlot, fluxExtractionToolStripMenuItem, dataExtractionToolStripMenuItem, mnuModelMassBalance, mnuModelStatistics, mnuWaterBalance, mnuMassLoading, mnuDownloadData, mnuToolTimeStep, mnuTimeStepStatistics, taylorDiagramToolStripMenuItem, mnuConvertTVF, mnuExportNetCDF, mnuTecplot, toolStripMenuItem32, mnuCVLGrid, toolStripSeparator9, conversionToolStripMenuItem, mnuImageGeoreference, mnuGenDEM, mnuColorRampEditor, toolStripMenuItem7, optionsToolStripMenuItem, toolBarsToolStripMenuItem });
            toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            toolsToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
            toolsToolStripMenuItem.Text = "&Tools";
            // 
            // editInputFilesToolStripMenuItem
            // 
            editInputFilesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { editEFDCINPToolStripMenuItem, editDXDYINPToolStripMenuItem, editLXLYINPToolStripMenuItem, editCELLINPToolStripMenuItem, editASERINPToolStripMenuItem, editWSERINPToolStripMenuItem, editWQ3DWCINPToolStripMenuItem, editWQ3DSDINPToolStripMenuItem, editOtherINPToolStripMenuItem });
            editInputFilesToolStripMenuItem.Name = "editInputFilesToolStripMenuItem";
            editInputFilesToolStripMenuItem.Size = new System.Drawing.Size(229, 26);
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
            editWSERINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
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
            toolStripMenuItem30.Size = new System.Drawing.Size(226, 6);
            // 
            // mnuToolNewBlankPlot
            // 
            mnuToolNewBlankPlot.Image = Properties.Resources._205;
            mnuToolNewBlankPlot.Name = "mnuToolNewBlankPlot";
            mnuToolNewBlankPlot.Size = new System.Drawing.Size(229, 26);
            mnuToolNewBlankPlot.Text = "New Blank Plot";
            mnuToolNewBlankPlot.Click += mnuToolNewBlankPlot_Click;
            // 
            // fluxExtractionToolStripMenuItem
            // 
            fluxExtractionToolStripMenuItem.Image = Properties.Resources._203;
            fluxExtractionToolStripMenuItem.Name = "fluxExtractionToolStripMenuItem";
            fluxExtractionToolStripMenuItem.Size = new System.Drawing.Size(229, 26);
            fluxExtractionToolStripMenuItem.Text = "Mass Flux Tool";
            fluxExtractionToolStripMenuItem.Click += btnFluxTool_Click;
            // 
            // dataExtractionToolStripMenuItem
            // 
            dataExtractionToolStripMenuItem.Name = "dataExtractionToolStripMenuItem";
            dataExtractionToolStripMenuItem.Size = new System.Drawing.Size(229, 26);
            dataExtractionToolStripMenuItem.Text = "Longitudinal Profile";
            dataExtractionToolStripMenuItem.Visible = false;
            dataExtractionToolStripMenuItem.Click += btnLongitudinalProfiles_Click;
            // 
            // mnuModelMassBalance
            // 
            mnuModelMassBalance.Name = "mnuModelMassBalance";
            mnuModelMassBalance.Size = new System.Drawing.Size(229, 26);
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
            mnuWaterBalance.Image = (System.Drawing.Image)resources.GetObject("mnuWaterBalance.Image");
            mnuWaterBalance.Name = "mnuWaterBalance";
            mnuWaterBalance.Size = new System.Drawing.Size(229, 26);
            mnuWaterBalance.Text = "Reservoir Water Balance";
            mnuWaterBalance.Click += mnuWaterBalance_Click;
            // 
            // mnuMassLoading
            // 
            mnuMassLoading.Image = (System.Drawing.Image)resources.GetObject("mnuMassLoading.Image");
            mnuMassLoading.Name = "mnuMassLoading";
            mnuMassLoading.Size = new System.Drawing.Size(229, 26);
            mnuMassLoading.Text = "Boundary Mass Loading";
            mnuMassLoading.Click += mnuMassLoading_Click;
            // 
            // mnuDownloadData
            // 
            mnuDownloadData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuModelTidalLevel, mnuStationTides });
            mnuDownloadData.Image = (System.Drawing.Image)resources.GetObject("mnuDownloadData.Image");
            mnuDownloadData.Name = "mnuDownloadData";
            mnuDownloadData.Size = new System.Drawing.Size(229, 26);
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
            mnuToolTimeStep.Size = new System.Drawing.Size(229, 26);
            mnuToolTimeStep.Text = "Dynamic Time Step Plot";
            mnuToolTimeStep.ToolTipText = "Time Step History";
            mnuToolTimeStep.Click += mnuToolTimeStep_Click;
            // 
            // mnuTimeStepStatistics
            // 
            mnuTimeStepStatistics.Image = Properties.Resources._81;
            mnuTimeStepStatistics.Name = "mnuTimeStepStatistics";
            mnuTimeStepStatistics.Size = new System.Drawing.Size(229, 26);
            mnuTimeStepStatistics.Text = "Dynamic Time Step Statistics";
            mnuTimeStepStatistics.ToolTipText = "When using dynamic time stepping, will summarize limiting cell prequencies";
            mnuTimeStepStatistics.Click += mnuTimeStepStatistics_Click;
            // 
            // taylorDiagramToolStripMenuItem
            // 
            taylorDiagramToolStripMenuItem.Image = Properties.Resources._313;
            taylorDiagramToolStripMenuItem.Name = "taylorDiagramToolStripMenuItem";
            taylorDiagramToolStripMenuItem.Size = new System.Drawing.Size(229, 26);
            taylorDiagramToolStripMenuItem.Text = "Taylor Diagram";
            taylorDiagramToolStripMenuItem.Click += taylorDiagramToolStripMenuItem_Click;
            // 
            // mnuConvertTVF
            // 
            mnuConvertTVF.Image = Properties.Resources._251;
            mnuConvertTVF.Name = "mnuConvertTVF";
            mnuConvertTVF.Size = new System.Drawing.Size(229, 26);
            mnuConvertTVF.Text = "Convert Time Varying Fields";
            mnuConvertTVF.Click += mnuConvertTVF_Click;
            // 
            // mnuExportNetCDF
            // 
            mnuExportNetCDF.Image = Properties.Resources._305;
            mnuExportNetCDF.Name = "mnuExportNetCDF";
            mnuExportNetCDF.Size = new System.Drawing.Size(229, 26);
            mnuExportNetCDF.Text = "Export to NetCDF files";
            mnuExportNetCDF.Click += mnuExportNetCDF_Click;
            // 
            // mnuTecplot
            // 
            mnuTecplot.Name = "mnuTecplot";
            mnuTecplot.Size = new System.Drawing.Size(229, 26);
            mnuTecplot.Text = "Export to Tecplot file";
            mnuTecplot.Click += mnuTecplot_Click;
            // 
            // toolStripMenuItem32
            // 
            toolStripMenuItem32.Name = "toolStripMenuItem32";
            toolStripMenuItem32.Size = new System.Drawing.Size(226, 6);
            // 
            // mnuCVLGrid
            // 
            mnuCVLGrid.Image = Properties.Resources._311;
            mnuCVLGrid.Name = "mnuCVLGrid";
            mnuCVLGrid.Size = new System.Drawing.Size(229, 26);
            mnuCVLGrid.Text = "Edit Grid with Grid+";
            mnuCVLGrid.Click += mnuCVLGrid_Click;
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new System.Drawing.Size(226, 6);
            // 
            // conversionToolStripMenuItem
            // 
            conversionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuConversionUtility, mnuUnitConversion, mnuCoordinateConversion, mnuCoordFileConvert, mnuDateConversion });
            conversionToolStripMenuItem.Name = "conversionToolStripMenuItem";
            conversionToolStripMenuItem.Size = new System.Drawing.Size(229, 26);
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
            mnuUnitConversion.Size = new System.Drawing.Size(217, 22);
            mnuUnitConversion.Text = "Unit Conversion";
            mnuUnitConversion.Click += unitConversionToolStripMenuItem_Click;
            // 
            // mnuCoordinateConversion
            // 
            mnuCoordinateConversion.Name = "mnuCoordinateConversion";
            mnuCoordinateConversion.Size = new System.Drawing.Size(217, 22);
            mnuCoordinateConversion.Text = "Coordinate Conversion";
            mnuCoordinateConversion.Click += coordinateConversionToolStripMenuItem_Click;
            // 
            // mnuCoordFileConvert
            // 
            mnuCoordFileConvert.Image = Properties.Resources._164;
            mnuCoordFileConvert.Name = "mnuCoordFileConvert";
            mnuCoordFileConvert.Size = new System.Drawing.Size(217, 22);
            mnuCoordFileConvert.Text = "Coordinate File Conversion";
            mnuCoordFileConvert.Click += mnuCoordFileConvert_Click;
            // 
            // mnuDateConversion
            // 
            mnuDateConversion.Image = Properties.Resources._821;
            mnuDateConversion.Name = "mnuDateConversion";
            mnuDateConversion.Size = new System.Drawing.Size(217, 22);
            mnuDateConversion.Text = "Date Conversion";
            mnuDateConversion.Click += mnuDateConversion_Click;
            // 
            // mnuImageGeoreference
            // 
            mnuImageGeoreference.Name = "mnuImageGeoreference";
            mnuImageGeoreference.Size = new System.Drawing.Size(229, 26);
            mnuImageGeoreference.Text = "Image Georeferencing";
            mnuImageGeoreference.Click += mnuImageGeoreference_Click;
            // 
            // mnuGenDEM
            // 
            mnuGenDEM.Image = Properties.Resources._067;
            mnuGenDEM.Name = "mnuGenDEM";
            mnuGenDEM.Size = new System.Drawing.Size(229, 26);
            mnuGenDEM.Text = "Generate DEM";
            mnuGenDEM.Click += mnuGenDEM_Click;
            // 
            // mnuColorRampEditor
            // 
            mnuColorRampEditor.Enabled = false;
            mnuColorRampEditor.Name = "mnuColorRampEditor";
            mnuColorRampEditor.Size = new System.Drawing.Size(229, 26);
            mnuColorRampEditor.Text = "Color Ramp Editor";
            mnuColorRampEditor.Visible = false;
            mnuColorRampEditor.Click += mnuColorRampEditor_Click;
            // 
            // toolStripMenuItem7
            // 
            toolStripMenuItem7.Name = "toolStripMenuItem7";
            toolStripMenuItem7.Size = new System.Drawing.Size(226, 6);
            // 
            // optionsToolStripMenuItem
            // 
            optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            optionsToolStripMenuItem.Size = new System.Drawing.Size(229, 26);
            optionsToolStripMenuItem.Text = "&Options";
            optionsToolStripMenuItem.Visible = false;
            // 
            // toolBarsToolStripMenuItem
            // 
            toolBarsToolStripMenuItem.Name = "toolBarsToolStripMenuItem";
            toolBarsToolStripMenuItem.Size = new System.Drawing.Size(229, 26);
            toolBarsToolStripMenuItem.Text = "Reset Tool Bars";
            toolBarsToolStripMenuItem.Click += mnuResetToolBars_Click;
            // 
            // verticalProfilesToolStripMenuItem
            // 
            verticalProfilesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuVPNewVerticalProfilePlot, mnuVPLoadSettings });
            verticalProfilesToolStripMenuItem.Name = "verticalProfilesToolStripMenuItem";
            verticalProfilesToolStripMenuItem.Size = new System.Drawing.Size(99, 20);
            verticalProfilesToolStripMenuItem.Text = "Vertical &Profiles";
            verticalProfilesToolStripMenuItem.Visible = false;
            // 
            // mnuVPNewVerticalProfilePlot
            // 
            mnuVPNewVerticalProfilePlot.Image = Properties.Resources._80;
            mnuVPNewVerticalProfilePlot.Name = "mnuVPNewVerticalProfilePlot";
            mnuVPNewVerticalProfilePlot.Size = new System.Drawing.Size(200, 22);
            mnuVPNewVerticalProfilePlot.Text = "New Vertical &Profile Plot";
            mnuVPNewVerticalProfilePlot.Visible = false;
            mnuVPNewVerticalProfilePlot.Click += btnVerticalProfiles_Click;
            // 
            // mnuVPLoadSettings
            // 
            mnuVPLoadSettings.Image = Properties.Resources._97;
            mnuVPLoadSettings.Name = "mnuVPLoadSettings";
            mnuVPLoadSettings.Size = new System.Drawing.Size(200, 22);
            mnuVPLoadSettings.Tag = "1";
            mnuVPLoadSettings.Text = "Load Layout";
            mnuVPLoadSettings.Click += tspVprofile_Click;
            // 
            // exportToolStripMenuItem
            // 
            exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItem4, exportBitmapToolStripMenuItem, exportAVIToolStripMenuItem });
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
            // exportAVIToolStripMenuItem
            // 
            exportAVIToolStripMenuItem.Name = "exportAVIToolStripMenuItem";
            exportAVIToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            exportAVIToolStripMenuItem.Text = "Generate Animation";
            exportAVIToolStripMenuItem.Click += exportAVIToolStripMenuItem_Click;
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
            mnuEFDCTheory.Image = Properties.Resources._328;
            mnuEFDCTheory.Name = "mnuEFDCTheory";
            mnuEFDCTheory.Size = new System.Drawing.Size(224, 22);
            mnuEFDCTheory.Tag = "Documents\\\\EFDC12_Theory_Document.pdf";
            mnuEFDCTheory.Text = "EFDC+ Theory Version 12";
            mnuEFDCTheory.Click += mnuEFDCTheory_Click;
            // 
            // mnuEULA
            // 
            mnuEULA.Image = Properties.Resources._328;
            mnuEULA.Name = "mnuEULA";
            mnuEULA.Size = new System.Drawing.Size(224, 22);
            mnuEULA.Tag = "Documents\\\\2023_EULA.pdf";
            mnuEULA.Text = "End User License Agreement";
            mnuEULA.Click += mnuEULA_Click;
            // 
            // indexToolStripMenuItem
            // 
            indexToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("indexToolStripMenuItem.Image");
            indexToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            indexToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            indexToolStripMenuItem.Text = "&Index";
            indexToolStripMenuItem.Visible = false;
            indexToolStripMenuItem.Click += indexToolStripMenuItem_Click;
            // 
            // searchToolStripMenuItem
            // 
            searchToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("searchToolStripMenuItem.Image");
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
            // editTXSERINPToolStripMenuItem
            // 
            editTXSERINPToolStripMenuItem.Name = "editTXSERINPToolStripMenuItem";
            editTXSERINPToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // editTOXBINPToolStripMenuItem
            // 
            editTOXBINPToolStripMenuItem.Name = "editTOXBINPToolStripMenuItem";
            editTOXBINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            editTOXBINPToolStripMenuItem.Tag = "TOXB.INP";
            editTOXBINPToolStripMenuItem.Text = "Edit TOXB.INP";
            editTOXBINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
            // 
            // editTOXWINPToolStripMenuItem
            // 
            editTOXWINPToolStripMenuItem.Name = "editTOXWINPToolStripMenuItem";
            editTOXWINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            editTOXWINPToolStripMenuItem.Tag = "TOXW.INP";
            editTOXWINPToolStripMenuItem.Text = "Edit TOXW.INP";
            editTOXWINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
            // 
            // editSNSERINPToolStripMenuItem
            // 
            editSNSERINPToolStripMenuItem.Name = "editSNSERINPToolStripMenuItem";
            editSNSERINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            editSNSERINPToolStripMenuItem.Tag = "SNSER.INP";
            editSNSERINPToolStripMenuItem.Text = "Edit SNSER.INP";
            editSNSERINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
            // 
            // editSDSERINPToolStripMenuItem
            // 
            editSDSERINPToolStripMenuItem.Name = "editSDSERINPToolStripMenuItem";
            editSDSERINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            editSDSERINPToolStripMenuItem.Tag = "SDSER.INP";
            editSDSERINPToolStripMenuItem.Text = "Edit SDSER.INP";
            editSDSERINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
            // 
            // editMHKINPToolStripMenuItem
            // 
            editMHKINPToolStripMenuItem.Name = "editMHKINPToolStripMenuItem";
            editMHKINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            editMHKINPToolStripMenuItem.Tag = "MHK.INP";
            editMHKINPToolStripMenuItem.Text = "Edit MHK.INP";
            editMHKINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
            // 
            // editShellfishINPToolStripMenuItem
            // 
            editShellfishINPToolStripMenuItem.Name = "editShellfishINPToolStripMenuItem";
            editShellfishINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            editShellfishINPToolStripMenuItem.Tag = "SHELLFISH.INP";
            editShellfishINPToolStripMenuItem.Text = "Edit SHELLFISH.INP";
            editShellfishINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
            // 
            // editShffarmINPToolStripMenuItem
            // 
            editShffarmINPToolStripMenuItem.Name = "editShffarmINPToolStripMenuItem";
            editShffarmINPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            editShffarmINPToolStripMenuItem.Tag = "Shffarm.INP";
            editShffarmINPToolStripMenuItem.Text = "Edit SHFFARM.INP";
            editShffarmINPToolStripMenuItem.Click += editEFDCINPToolStripMenuItem_Click;
            // 
            // tspInfo
            // 
            tspInfo.CanOverflow = false;
            tspInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            tspInfo.ImageScalingSize = new System.Drawing.Size(20, 20);
            tspInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { btnRefresh, toolStripLabel1, cbxActiveModel, toolStripLabel2, txtActiveCells, toolStripLabel3, txtActiveKC, toolStripLabel4, txtActiveKB, toolStripSeparator6, toolStripLabel5, txtActiveFrom, toolStripLabel6, txtActiveTo, toolStripSeparator7, toolStripLabel7, txtActiveFolder, toolStripSeparator13, btnCloseActiveModel });
            tspInfo.Location = new System.Drawing.Point(0, 15);
            tspInfo.Name = "tspInfo";
            tspInfo.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            tspInfo.Size = new System.Drawing.Size(1224, 27);
            tspInfo.Stretch = true;
            tspInfo.TabIndex = 10;
            // 
            // btnRefresh
            // 
            btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnRefresh.Image = (System.Drawing.Image)resources.GetObject("btnRefresh.Image");
            btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new System.Drawing.Size(24, 24);
            btnRefresh.Text = "Refresh Model Output";
            btnRefresh.Click += btnRefresh_Click;
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new System.Drawing.Size(44, 24);
            toolStripLabel1.Text = "Model:";
            // 
            // cbxActiveModel
            // 
            cbxActiveModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxActiveModel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            cbxActiveModel.Name = "cbxActiveModel";
            cbxActiveModel.Size = new System.Drawing.Size(233, 27);
            cbxActiveModel.ToolTipText = "Select Active Model";
            cbxActiveModel.SelectedIndexChanged += cbxActiveModel_SelectedIndexChanged;
            cbxActiveModel.MouseDown += cbxActiveModel_MouseDown;
            // 
            // toolStripLabel2
            // 
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Size = new System.Drawing.Size(35, 24);
            toolStripLabel2.Text = "Cells:";
            // 
            // txtActiveCells
            // 
            txtActiveCells.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtActiveCells.Name = "txtActiveCells";
            txtActiveCells.ReadOnly = true;
            txtActiveCells.Size = new System.Drawing.Size(97, 27);
            txtActiveCells.ToolTipText = "Number of Horizontal Grid Cells";
            // 
            // toolStripLabel3
            // 
            toolStripLabel3.Name = "toolStripLabel3";
            toolStripLabel3.Size = new System.Drawing.Size(77, 24);
            toolStripLabel3.Text = "Water Layers:";
            // 
            // txtActiveKC
            // 
            txtActiveKC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtActiveKC.Name = "txtActiveKC";
            txtActiveKC.ReadOnly = true;
            txtActiveKC.Size = new System.Drawing.Size(40, 27);
            txtActiveKC.ToolTipText = "Number of Vertical Water Layers";
            // 
            // toolStripLabel4
            // 
            toolStripLabel4.Name = "toolStripLabel4";
            toolStripLabel4.Size = new System.Drawing.Size(65, 24);
            toolStripLabel4.Text = "Sed. Layers";
            // 
            // txtActiveKB
            // 
            txtActiveKB.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtActiveKB.Name = "txtActiveKB";
            txtActiveKB.ReadOnly = true;
            txtActiveKB.Size = new System.Drawing.Size(35, 27);
            txtActiveKB.ToolTipText = "Number of Sediment Layers";
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripLabel5
            // 
            toolStripLabel5.Name = "toolStripLabel5";
            toolStripLabel5.Size = new System.Drawing.Size(39, 24);
            toolStripLabel5.Text = "Dates:";
            // 
            // txtActiveFrom
            // 
            txtActiveFrom.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtActiveFrom.Name = "txtActiveFrom";
            txtActiveFrom.ReadOnly = true;
            txtActiveFrom.Size = new System.Drawing.Size(82, 27);
            txtActiveFrom.ToolTipText = "Begin Simulation Julian Date";
            // 
            // toolStripLabel6
            // 
            toolStripLabel6.Name = "toolStripLabel6";
            toolStripLabel6.Size = new System.Drawing.Size(22, 24);
            toolStripLabel6.Text = "To:";
            // 
            // txtActiveTo
            // 
            txtActiveTo.BackColor = System.Drawing.SystemColors.Control;
            txtActiveTo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtActiveTo.Name = "txtActiveTo";
            txtActiveTo.ReadOnly = true;
            txtActiveTo.Size = new System.Drawing.Size(82, 27);
            txtActiveTo.ToolTipText = "End Simulation Julian Date";
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripLabel7
            // 
            toolStripLabel7.Name = "toolStripLabel7";
            toolStripLabel7.Size = new System.Drawing.Size(43, 24);
            toolStripLabel7.Text = "Folder:";
            // 
            // txtActiveFolder
            // 
            txtActiveFolder.AutoToolTip = true;
            txtActiveFolder.BackColor = System.Drawing.SystemColors.Control;
            txtActiveFolder.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtActiveFolder.Name = "txtActiveFolder";
            txtActiveFolder.ReadOnly = true;
            txtActiveFolder.Size = new System.Drawing.Size(206, 27);
            txtActiveFolder.ToolTipText = "Active Model Working Directory";
            txtActiveFolder.Click += txtActiveFolder_Click;
            // 
            // toolStripSeparator13
            // 
            toolStripSeparator13.Name = "toolStripSeparator13";
            toolStripSeparator13.Size = new System.Drawing.Size(6, 27);
            // 
            // btnCloseActiveModel
            // 
            btnCloseActiveModel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            btnCloseActiveModel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnCloseActiveModel.Image = (System.Drawing.Image)resources.GetObject("btnCloseActiveModel.Image");
            btnCloseActiveModel.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnCloseActiveModel.Name = "btnCloseActiveModel";
            btnCloseActiveModel.Size = new System.Drawing.Size(24, 24);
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
            tspMain.Size = new System.Drawing.Size(391, 27);
            tspMain.TabIndex = 4;
            tspMain.Text = "Main Tool Bar";
            // 
            // newToolStripButton
            // 
            newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            newToolStripButton.Image = (System.Drawing.Image)resources.GetObject("newToolStripButton.Image");
            newToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            newToolStripButton.Name = "newToolStripButton";
            newToolStripButton.Size = new System.Drawing.Size(24, 24);
            newToolStripButton.Text = "New Model";
            newToolStripButton.Click += mnuNewModel_Click;
            // 
            // openToolStripButton
            // 
            openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            openToolStripButton.Image = (System.Drawing.Image)resources.GetObject("openToolStripButton.Image");
            openToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            openToolStripButton.Name = "openToolStripButton";
            openToolStripButton.Size = new System.Drawing.Size(24, 24);
            openToolStripButton.Text = "Open Model";
            openToolStripButton.Click += mnuOpenModel_Click;
            // 
            // saveToolStripButton
            // 
            saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            saveToolStripButton.Image = (System.Drawing.Image)resources.GetObject("saveToolStripButton.Image");
            saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            saveToolStripButton.Name = "saveToolStripButton";
            saveToolStripButton.Size = new System.Drawing.Size(24, 24);
            saveToolStripButton.Text = "Save Model";
            saveToolStripButton.ToolTipText = "Save Active Model";
            saveToolStripButton.Click += mnuSaveAsModel_Click;
            // 
            // printToolStripButton
            // 
            printToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            printToolStripButton.Image = (System.Drawing.Image)resources.GetObject("printToolStripButton.Image");
            printToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            printToolStripButton.Name = "printToolStripButton";
            printToolStripButton.Size = new System.Drawing.Size(24, 24);
            printToolStripButton.Text = "Print Current Window";
            printToolStripButton.Click += printToolStripButton_Click;
            // 
            // printPreviewToolStripButton
            // 
            printPreviewToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            printPreviewToolStripButton.Image = (System.Drawing.Image)resources.GetObject("printPreviewToolStripButton.Image");
            printPreviewToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            printPreviewToolStripButton.Name = "printPreviewToolStripButton";
            printPreviewToolStripButton.Size = new System.Drawing.Size(24, 24);
            printPreviewToolStripButton.Text = "Print Preview";
            printPreviewToolStripButton.Click += printPreviewToolStripButton_Click;
            // 
            // btnEFDCRun
            // 
            btnEFDCRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnEFDCRun.Image = (System.Drawing.Image)resources.GetObject("btnEFDCRun.Image");
            btnEFDCRun.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnEFDCRun.Name = "btnEFDCRun";
            btnEFDCRun.Size = new System.Drawing.Size(24, 24);
            btnEFDCRun.Text = "Run EFDC";
            btnEFDCRun.ToolTipText = "Run EFDC+";
            btnEFDCRun.Click += btnEFDCRun_Click;
            // 
            // btnCellMap
            // 
            btnCellMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnCellMap.Image = (System.Drawing.Image)resources.GetObject("btnCellMap.Image");
            btnCellMap.ImageTransparentColor = System.Drawing.Color.Black;
            btnCellMap.Name = "btnCellMap";
            btnCellMap.Size = new System.Drawing.Size(24, 24);
            btnCellMap.Text = "Show Cell Map for Active Model";
            btnCellMap.Click += cellMapToolStripMenuItem_Click;
            // 
            // btn2DHNewView
            // 
            btn2DHNewView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btn2DHNewView.Image = Properties.Resources._8;
            btn2DHNewView.ImageTransparentColor = System.Drawing.Color.Magenta;
            btn2DHNewView.Name = "btn2DHNewView";
            btn2DHNewView.Size = new System.Drawing.Size(24, 24);
            btn2DHNewView.Tag = "0";
            btn2DHNewView.Text = "New 2DH (XY) View ";
            btn2DHNewView.Click += mnu2DPlanView_Click;
            // 
            // btn2DVNewView
            // 
            btn2DVNewView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btn2DVNewView.Image = Properties.Resources._11;
            btn2DVNewView.ImageTransparentColor = System.Drawing.Color.Magenta;
            btn2DVNewView.Name = "btn2DVNewView";
            btn2DVNewView.Size = new System.Drawing.Size(24, 24);
            btn2DVNewView.Text = "New 2DV View ";
            btn2DVNewView.Click += mnu2DV_Click;
            // 
            // btn3DNewView
            // 
            btn3DNewView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btn3DNewView.Image = Properties.Resources._252;
            btn3DNewView.ImageTransparentColor = System.Drawing.Color.Magenta;
            btn3DNewView.Name = "btn3DNewView";
            btn3DNewView.Size = new System.Drawing.Size(24, 24);
            btn3DNewView.Tag = "0";
            btn3DNewView.Text = "View 3D (XYZ)";
            btn3DNewView.Click += mnu3DView_Click;
            // 
            // btn2DHExtractTS
            // 
            btn2DHExtractTS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btn2DHExtractTS.Image = Properties.Resources._79;
            btn2DHExtractTS.ImageTransparentColor = System.Drawing.Color.Magenta;
            btn2DHExtractTS.Name = "btn2DHExtractTS";
            btn2DHExtractTS.Size = new System.Drawing.Size(24, 24);
            btn2DHExtractTS.Text = "Time Series Plot";
            btn2DHExtractTS.Click += btnTimeSeries_Click;
            // 
            // btn2DHExtractVP
            // 
            btn2DHExtractVP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btn2DHExtractVP.Image = Properties.Resources._80;
            btn2DHExtractVP.ImageTransparentColor = System.Drawing.Color.Magenta;
            btn2DHExtractVP.Name = "btn2DHExtractVP";
            btn2DHExtractVP.Size = new System.Drawing.Size(24, 24);
            btn2DHExtractVP.Text = " Vertical Profile Plot";
            btn2DHExtractVP.Click += btnVerticalProfiles_Click;
            // 
            // btnLProfiles
            // 
            btnLProfiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnLProfiles.Image = Properties.Resources._201;
            btnLProfiles.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnLProfiles.Name = "btnLProfiles";
            btnLProfiles.Size = new System.Drawing.Size(24, 24);
            btnLProfiles.Text = "Longitudinal Profile Plot";
            btnLProfiles.Click += btnLongitudinalProfiles_Click;
            // 
            // btnFlux
            // 
            btnFlux.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnFlux.Image = Properties.Resources._203;
            btnFlux.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnFlux.Name = "btnFlux";
            btnFlux.Size = new System.Drawing.Size(24, 24);
            btnFlux.Text = "Water and Mass Flux Plot";
            btnFlux.Click += btnFluxTool_Click;
            // 
            // btnSetting
            // 
            btnSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnSetting.Image = (System.Drawing.Image)resources.GetObject("btnSetting.Image");
            btnSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnSetting.Name = "btnSetting";
            btnSetting.Size = new System.Drawing.Size(24, 24);
            btnSetting.Text = "Project Settings";
            btnSetting.Click += mnuProjectSettings_Click;
            // 
            // btnTSLoadSettings
            // 
            btnTSLoadSettings.AutoSize = false;
            btnTSLoadSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSLoadSettings.Image = Properties.Resources._97;
            btnTSLoadSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSLoadSettings.Name = "btnTSLoadSettings";
            btnTSLoadSettings.Size = new System.Drawing.Size(24, 24);
            btnTSLoadSettings.Tag = "1";
            btnTSLoadSettings.Text = "Load Layout";
            btnTSLoadSettings.Click += tspTSeries_Click;
            // 
            // btnTSSaveSettings
            // 
            btnTSSaveSettings.AutoSize = false;
            btnTSSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSSaveSettings.Image = Properties.Resources._96;
            btnTSSaveSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSSaveSettings.Name = "btnTSSaveSettings";
            btnTSSaveSettings.Size = new System.Drawing.Size(24, 24);
            btnTSSaveSettings.Tag = "2";
            btnTSSaveSettings.Text = "Save Layout";
            btnTSSaveSettings.Click += tspTSeries_Click;
            // 
            // btnTSDataSeries
            // 
            btnTSDataSeries.AutoSize = false;
            btnTSDataSeries.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSDataSeries.Image = Properties.Resources._84;
            btnTSDataSeries.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSDataSeries.Name = "btnTSDataSeries";
            btnTSDataSeries.Size = new System.Drawing.Size(24, 24);
            btnTSDataSeries.Tag = "5";
            btnTSDataSeries.Text = "Data Settings";
            btnTSDataSeries.ToolTipText = "Data Settings";
            btnTSDataSeries.Click += tspTSeries_Click;
            // 
            // btnSaveAll
            // 
            btnSaveAll.AutoSize = false;
            btnSaveAll.BackColor = System.Drawing.Color.Transparent;
            btnSaveAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnSaveAll.Image = (System.Drawing.Image)resources.GetObject("btnSaveAll.Image");
            btnSaveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnSaveAll.Name = "btnSaveAll";
            btnSaveAll.Size = new System.Drawing.Size(24, 24);
            btnSaveAll.Tag = "3";
            btnSaveAll.Text = "Save All Station Layout";
            btnSaveAll.Visible = false;
            btnSaveAll.Click += tspTSeries_Click;
            // 
            // toolStripSeparator18
            // 
            toolStripSeparator18.Name = "toolStripSeparator18";
            toolStripSeparator18.Size = new System.Drawing.Size(6, 27);
            // 
            // btnTSImportData
            // 
            btnTSImportData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSImportData.Image = Properties.Resources._59;
            btnTSImportData.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSImportData.Name = "btnTSImportData";
            btnTSImportData.Size = new System.Drawing.Size(24, 24);
            btnTSImportData.Tag = "6";
            btnTSImportData.Text = "Import Data Series";
            btnTSImportData.Click += tspTSeries_Click;
            // 
            // btnTSExportData
            // 
            btnTSExportData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSExportData.Image = Properties.Resources._60;
            btnTSExportData.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSExportData.Name = "btnTSExportData";
            btnTSExportData.Size = new System.Drawing.Size(24, 24);
            btnTSExportData.Tag = "7";
            btnTSExportData.Text = "Export Data Series";
            btnTSExportData.Click += tspTSeries_Click;
            // 
            // btnTSMarkers
            // 
            btnTSMarkers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSMarkers.Image = Properties.Resources._62;
            btnTSMarkers.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSMarkers.Name = "btnTSMarkers";
            btnTSMarkers.Size = new System.Drawing.Size(24, 24);
            btnTSMarkers.Tag = "9";
            btnTSMarkers.Text = "Show Markers";
            btnTSMarkers.Click += tspTSeries_Click;
            // 
            // toolStripSeparator19
            // 
            toolStripSeparator19.Name = "toolStripSeparator19";
            toolStripSeparator19.Size = new System.Drawing.Size(6, 27);
            // 
            // btnTSComments
            // 
            btnTSComments.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSComments.Image = Properties.Resources._61;
            btnTSComments.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSComments.Name = "btnTSComments";
            btnTSComments.Size = new System.Drawing.Size(24, 24);
            btnTSComments.Tag = "8";
            btnTSComments.Text = "Show Comments";
            btnTSComments.Click += tspTSeries_Click;
            // 
            // btnTSContours
            // 
            btnTSContours.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSContours.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { showContourToolStripMenuItem, contourSettingsToolStripMenuItem });
            btnTSContours.Image = (System.Drawing.Image)resources.GetObject("btnTSContours.Image");
            btnTSContours.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSContours.Name = "btnTSContours";
            btnTSContours.Size = new System.Drawing.Size(33, 24);
            btnTSContours.Tag = "";
            btnTSContours.Text = "Show Contour";
            btnTSContours.Visible = false;
            // 
            // showContourToolStripMenuItem
            // 
            showContourToolStripMenuItem.CheckOnClick = true;
            showContourToolStripMenuItem.Name = "showContourToolStripMenuItem";
            showContourToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            showContourToolStripMenuItem.Tag = "1";
            showContourToolStripMenuItem.Text = "Show Contour";
            showContourToolStripMenuItem.Click += ContourMenuItem_Click;
            // 
            // contourSettingsToolStripMenuItem
            // 
            contourSettingsToolStripMenuItem.Name = "contourSettingsToolStripMenuItem";
            contourSettingsToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            contourSettingsToolStripMenuItem.Tag = "2";
            contourSettingsToolStripMenuItem.Text = "Contour Settings";
            contourSettingsToolStripMenuItem.Click += ContourMenuItem_Click;
            // 
            // btnTimingFrameTB
            // 
            btnTimingFrameTB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTimingFrameTB.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { btnTimingFrame, btnControls });
            btnTimingFrameTB.Image = (System.Drawing.Image)resources.GetObject("btnTimingFrameTB.Image");
            btnTimingFrameTB.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTimingFrameTB.Name = "btnTimingFrameTB";
            btnTimingFrameTB.Size = new System.Drawing.Size(33, 24);
            btnTimingFrameTB.Text = "Inset Frames";
            // 
            // btnTimingFrame
            // 
            btnTimingFrame.Image = Properties.Resources._82;
            btnTimingFrame.Name = "btnTimingFrame";
            btnTimingFrame.Size = new System.Drawing.Size(152, 22);
            btnTimingFrame.Text = "Timing Frames";
            btnTimingFrame.Click += btnTimingFrame_Click;
            // 
            // btnControls
            // 
            btnControls.Image = Properties.Resources._144;
            btnControls.Name = "btnControls";
            btnControls.Size = new System.Drawing.Size(152, 22);
            btnControls.Text = "Frame Control";
            btnControls.Visible = false;
            // 
            // btnShowGrid
            // 
            btnShowGrid.CheckOnClick = true;
            btnShowGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnShowGrid.Image = (System.Drawing.Image)resources.GetObject("btnShowGrid.Image");
            btnShowGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnShowGrid.Name = "btnShowGrid";
            btnShowGrid.Size = new System.Drawing.Size(24, 24);
            btnShowGrid.Tag = "36";
            btnShowGrid.Text = "Show Grid Line";
            btnShowGrid.Click += tspTSeries_Click;
            // 
            // btnAxisFonts
            // 
            btnAxisFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnAxisFonts.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { btnUseLastEditAxisforAll, btnIncreaseAxisFonts, btndecreaseAxisFonts, btnincreaseLegendFonts, btndecreaseLegendFonts });
            btnAxisFonts.Image = Properties.Resources._200;
            btnAxisFonts.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnAxisFonts.Name = "btnAxisFonts";
            btnAxisFonts.Size = new System.Drawing.Size(36, 24);
            btnAxisFonts.Tag = "29";
            btnAxisFonts.Text = "Use Last Edited Axis for All";
            btnAxisFonts.ButtonClick += tspTSeries_Click;
            // 
            // btnUseLastEditAxisforAll
            // 
            btnUseLastEditAxisforAll.Name = "btnUseLastEditAxisforAll";
            btnUseLastEditAxisforAll.Size = new System.Drawing.Size(213, 22);
            btnUseLastEditAxisforAll.Tag = "30";
            btnUseLastEditAxisforAll.Text = "Use Last Edited Axis for All";
            btnUseLastEditAxisforAll.Click += tspTSeries_Click;
            // 
            // btnIncreaseAxisFonts
            // 
            btnIncreaseAxisFonts.Name = "btnIncreaseAxisFonts";
            btnIncreaseAxisFonts.Size = new System.Drawing.Size(213, 22);
            btnIncreaseAxisFonts.Tag = "31";
            btnIncreaseAxisFonts.Text = "Increase Axis Fonts";
            btnIncreaseAxisFonts.Click += tspTSeries_Click;
            // 
            // btndecreaseAxisFonts
            // 
            btndecreaseAxisFonts.Name = "btndecreaseAxisFonts";
            btndecreaseAxisFonts.Size = new System.Drawing.Size(213, 22);
            btndecreaseAxisFonts.Tag = "32";
            btndecreaseAxisFonts.Text = "Decrease Axis Fonts";
            btndecreaseAxisFonts.Click += tspTSeries_Click;
            // 
            // btnincreaseLegendFonts
            // 
            btnincreaseLegendFonts.Name = "btnincreaseLegendFonts";
            btnincreaseLegendFonts.Size = new System.Drawing.Size(213, 22);
            btnincreaseLegendFonts.Tag = "33";
            btnincreaseLegendFonts.Text = "Increase Legend Fonts";
            btnincreaseLegendFonts.Click += tspTSeries_Click;
            // 
            // btndecreaseLegendFonts
            // 
            btndecreaseLegendFonts.Name = "btndecreaseLegendFonts";
            btndecreaseLegendFonts.Size = new System.Drawing.Size(213, 22);
            btndecreaseLegendFonts.Tag = "34";
            btndecreaseLegendFonts.Text = "Decrease Legend Fonts";
            btndecreaseLegendFonts.Click += tspTSeries_Click;
            // 
            // btnTSChartSettings
            // 
            btnTSChartSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSChartSettings.Image = Properties.Resources._63;
            btnTSChartSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSChartSettings.Name = "btnTSChartSettings";
            btnTSChartSettings.Size = new System.Drawing.Size(24, 24);
            btnTSChartSettings.Tag = "10";
            btnTSChartSettings.Text = "Setting";
            btnTSChartSettings.Click += tspTSeries_Click;
            // 
            // btnApplyStyle
            // 
            btnApplyStyle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnApplyStyle.Image = (System.Drawing.Image)resources.GetObject("btnApplyStyle.Image");
            btnApplyStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnApplyStyle.Name = "btnApplyStyle";
            btnApplyStyle.Size = new System.Drawing.Size(24, 24);
            btnApplyStyle.Tag = "11";
            btnApplyStyle.Text = "Apply User Defined";
            btnApplyStyle.ToolTipText = "Set as default for all layouts";
            btnApplyStyle.Visible = false;
            btnApplyStyle.Click += tspTSeries_Click;
            // 
            // toolStripSeparator20
            // 
            toolStripSeparator20.Name = "toolStripSeparator20";
            toolStripSeparator20.Size = new System.Drawing.Size(6, 27);
            // 
            // btnTSPrevStation
            // 
            btnTSPrevStation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSPrevStation.Image = (System.Drawing.Image)resources.GetObject("btnTSPrevStation.Image");
            btnTSPrevStation.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSPrevStation.Name = "btnTSPrevStation";
            btnTSPrevStation.Size = new System.Drawing.Size(24, 24);
            btnTSPrevStation.Tag = "22";
            btnTSPrevStation.Text = "Previous Calibration Plotting";
            btnTSPrevStation.Visible = false;
            btnTSPrevStation.Click += tspTSeries_Click;
            // 
            // btnTSNextStation
            // 
            btnTSNextStation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSNextStation.Image = (System.Drawing.Image)resources.GetObject("btnTSNextStation.Image");
            btnTSNextStation.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSNextStation.Name = "btnTSNextStation";
            btnTSNextStation.Size = new System.Drawing.Size(24, 24);
            btnTSNextStation.Tag = "23";
            btnTSNextStation.Text = "Next Calibration Plotting";
            btnTSNextStation.Visible = false;
            btnTSNextStation.Click += tspTSeries_Click;
            // 
            // toolStripSeparator22
            // 
            toolStripSeparator22.Name = "toolStripSeparator22";
            toolStripSeparator22.Size = new System.Drawing.Size(6, 27);
            // 
            // btnTSViewAllData
            // 
            btnTSViewAllData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSViewAllData.Image = Properties.Resources._15;
            btnTSViewAllData.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSViewAllData.Name = "btnTSViewAllData";
            btnTSViewAllData.Size = new System.Drawing.Size(24, 24);
            btnTSViewAllData.Tag = "18";
            btnTSViewAllData.Text = "Zoom to Full Extents";
            btnTSViewAllData.Click += tspTSeries_Click;
            // 
            // btnTSZoomIn
            // 
            btnTSZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSZoomIn.Image = Properties.Resources._68;
            btnTSZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSZoomIn.Name = "btnTSZoomIn";
            btnTSZoomIn.Size = new System.Drawing.Size(24, 24);
            btnTSZoomIn.Tag = "16";
            btnTSZoomIn.Text = "Zoom In";
            btnTSZoomIn.Click += tspTSeries_Click;
            // 
            // btnTSZoomOut
            // 
            btnTSZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSZoomOut.Image = Properties.Resources._69;
            btnTSZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSZoomOut.Name = "btnTSZoomOut";
            btnTSZoomOut.Size = new System.Drawing.Size(24, 24);
            btnTSZoomOut.Tag = "17";
            btnTSZoomOut.Text = "Zoom Out";
            btnTSZoomOut.Click += tspTSeries_Click;
            // 
            // btnTSZoomArea
            // 
            btnTSZoomArea.CheckOnClick = true;
            btnTSZoomArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSZoomArea.Image = Properties.Resources._93;
            btnTSZoomArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSZoomArea.Name = "btnTSZoomArea";
            btnTSZoomArea.Size = new System.Drawing.Size(24, 24);
            btnTSZoomArea.Tag = "19";
            btnTSZoomArea.Text = "Zoom";
            btnTSZoomArea.ToolTipText = "Zoom";
            btnTSZoomArea.Click += tspTSeries_Click;
            // 
            // btnTSPan
            // 
            btnTSPan.CheckOnClick = true;
            btnTSPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSPan.Image = Properties.Resources._77;
            btnTSPan.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSPan.Name = "btnTSPan";
            btnTSPan.Size = new System.Drawing.Size(24, 24);
            btnTSPan.Tag = "20";
            btnTSPan.Text = "Pan";
            btnTSPan.Click += tspTSeries_Click;
            // 
            // btnTSMoveLeft
            // 
            btnTSMoveLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSMoveLeft.Image = (System.Drawing.Image)resources.GetObject("btnTSMoveLeft.Image");
            btnTSMoveLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSMoveLeft.Name = "btnTSMoveLeft";
            btnTSMoveLeft.Size = new System.Drawing.Size(24, 24);
            btnTSMoveLeft.Tag = "12";
            btnTSMoveLeft.Text = "Move Left";
            btnTSMoveLeft.Click += tspTSeries_Click;
            // 
            // btnTSMoveDown
            // 
            btnTSMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSMoveDown.Image = (System.Drawing.Image)resources.GetObject("btnTSMoveDown.Image");
            btnTSMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSMoveDown.Name = "btnTSMoveDown";
            btnTSMoveDown.Size = new System.Drawing.Size(24, 24);
            btnTSMoveDown.Tag = "13";
            btnTSMoveDown.Text = "Move Down";
            btnTSMoveDown.Click += tspTSeries_Click;
            // 
            // btnTSMoveUp
            // 
            btnTSMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSMoveUp.Image = (System.Drawing.Image)resources.GetObject("btnTSMoveUp.Image");
            btnTSMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSMoveUp.Name = "btnTSMoveUp";
            btnTSMoveUp.Size = new System.Drawing.Size(24, 24);
            btnTSMoveUp.Tag = "14";
            btnTSMoveUp.Text = "Move Up";
            btnTSMoveUp.Click += tspTSeries_Click;
            // 
            // btnTSMoveRight
            // 
            btnTSMoveRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTSMoveRight.Image = (System.Drawing.Image)resources.GetObject("btnTSMoveRight.Image");
            btnTSMoveRight.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTSMoveRight.Name = "btnTSMoveRight";
            btnTSMoveRight.Size = new System.Drawing.Size(24, 24);
            btnTSMoveRight.Tag = "15";
            btnTSMoveRight.Text = "Move Right";
            btnTSMoveRight.Click += tspTSeries_Click;
            // 
            // toolStripSeparator23
            // 
            toolStripSeparator23.Name = "toolStripSeparator23";
            toolStripSeparator23.Size = new System.Drawing.Size(6, 27);
            // 
            // btnPreviousInterval
            // 
            btnPreviousInterval.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnPreviousInterval.Image = (System.Drawing.Image)resources.GetObject("btnPreviousInterval.Image");
            btnPreviousInterval.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnPreviousInterval.Name = "btnPreviousInterval";
            btnPreviousInterval.Size = new System.Drawing.Size(24, 24);
            btnPreviousInterval.Tag = "37";
            btnPreviousInterval.Text = "Previous Interval Plot";
            btnPreviousInterval.Visible = false;
            btnPreviousInterval.Click += tspTSeries_Click;
            // 
            // btnNextInterval
            // 
            btnNextInterval.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnNextInterval.Image = (System.Drawing.Image)resources.GetObject("btnNextInterval.Image");
            btnNextInterval.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnNextInterval.Name = "btnNextInterval";
            btnNextInterval.Size = new System.Drawing.Size(24, 24);
            btnNextInterval.Tag = "38";
            btnNextInterval.Text = "Next Interval Plot";
            btnNextInterval.Visible = false;
            btnNextInterval.Click += tspTSeries_Click;
            // 
            // txtCurInterval
            // 
            txtCurInterval.Name = "txtCurInterval";
            txtCurInterval.Size = new System.Drawing.Size(12, 27);
            txtCurInterval.Tag = "39";
            txtCurInterval.Text = "1";
            txtCurInterval.ToolTipText = "Curent Interval Plot";
            txtCurInterval.Visible = false;
            txtCurInterval.Leave += tspTSeries_Click;
            txtCurInterval.KeyDown += txtCurInterval_KeyDown;
            // 
            // toolStripLabel8
            // 
            toolStripLabel8.Name = "toolStripLabel8";
            toolStripLabel8.Size = new System.Drawing.Size(19, 24);
            toolStripLabel8.Text = "/#";
            toolStripLabel8.Visible = false;
            // 
            // txtTSCurStation
            // 
            txtTSCurStation.Name = "txtTSCurStation";
            txtTSCurStation.Size = new System.Drawing.Size(12, 27);
            txtTSCurStation.Tag = "40";
            txtTSCurStation.Text = "1";
            txtTSCurStation.ToolTipText = "Current Station";
            txtTSCurStation.Visible = false;
            txtTSCurStation.Leave += tspTSeries_Click;
            txtTSCurStation.KeyDown += txtTSCurStation_KeyDown;
            // 
            // btnTBSetting
            // 
            btnTBSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTBSetting.Image = (System.Drawing.Image)resources.GetObject("btnTBSetting.Image");
            btnTBSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTBSetting.Name = "btnTBSetting";
            btnTBSetting.Size = new System.Drawing.Size(24, 24);
            btnTBSetting.Text = "Reset Toolbar Size";
            btnTBSetting.ToolTipText = "Reset Toolbar Size";
            // 
            // imglstView2D
            // 
            imglstView2D.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            imglstView2D.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imglstView2D.ImageStream");
            imglstView2D.TransparentColor = System.Drawing.Color.Transparent;
            imglstView2D.Images.SetKeyName(0, "Color layers.png");
            imglstView2D.Images.SetKeyName(1, "zoom2_extent.png");
            imglstView2D.Images.SetKeyName(2, "zoom2_previous.png");
            imglstView2D.Images.SetKeyName(3, "zoom2_rec.png");
            imglstView2D.Images.SetKeyName(4, "hand_pan.png");
            imglstView2D.Images.SetKeyName(5, "select_all.png");
            imglstView2D.Images.SetKeyName(6, "select_point.png");
            imglstView2D.Images.SetKeyName(7, "select_line.png");
            imglstView2D.Images.SetKeyName(8, "select_rect.png");
            imglstView2D.Images.SetKeyName(9, "select_polygon.png");
            imglstView2D.Images.SetKeyName(10, "select_circle.png");
            imglstView2D.Images.SetKeyName(11, "select_none.png");
            imglstView2D.Images.SetKeyName(12, "draw_poyline.png");
            // 
            // btnVPLoadSettings
            // 
            btnVPLoadSettings.AutoSize = false;
            btnVPLoadSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPLoadSettings.Image = Properties.Resources._97;
            btnVPLoadSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPLoadSettings.Name = "btnVPLoadSettings";
            btnVPLoadSettings.Size = new System.Drawing.Size(24, 24);
            btnVPLoadSettings.Tag = "1";
            btnVPLoadSettings.Text = "Load Layout";
            btnVPLoadSettings.Click += tspVprofile_Click;
            // 
            // btnVPSaveSettings
            // 
            btnVPSaveSettings.AutoSize = false;
            btnVPSaveSettings.BackColor = System.Drawing.SystemColors.Control;
            btnVPSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPSaveSettings.Image = Properties.Resources._96;
            btnVPSaveSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPSaveSettings.Name = "btnVPSaveSettings";
            btnVPSaveSettings.Size = new System.Drawing.Size(24, 24);
            btnVPSaveSettings.Tag = "2";
            btnVPSaveSettings.Text = "Save Layout";
            btnVPSaveSettings.Click += tspVprofile_Click;
            // 
            // btnVPStationData
            // 
            btnVPStationData.AutoSize = false;
            btnVPStationData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPStationData.Image = Properties.Resources._84;
            btnVPStationData.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPStationData.Name = "btnVPStationData";
            btnVPStationData.Size = new System.Drawing.Size(24, 24);
            btnVPStationData.Tag = "5";
            btnVPStationData.Text = "Data Settings";
            btnVPStationData.ToolTipText = "Data Settings";
            btnVPStationData.Click += tspVprofile_Click;
            // 
            // btnSaveAll2
            // 
            btnSaveAll2.AutoSize = false;
            btnSaveAll2.BackColor = System.Drawing.SystemColors.Control;
            btnSaveAll2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnSaveAll2.Image = (System.Drawing.Image)resources.GetObject("btnSaveAll2.Image");
            btnSaveAll2.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnSaveAll2.Name = "btnSaveAll2";
            btnSaveAll2.Size = new System.Drawing.Size(24, 24);
            btnSaveAll2.Tag = "3";
            btnSaveAll2.Text = "Save All Station Layout";
            btnSaveAll2.Visible = false;
            btnSaveAll2.Click += tspVprofile_Click;
            // 
            // toolStripSeparator24
            // 
            toolStripSeparator24.Name = "toolStripSeparator24";
            toolStripSeparator24.Size = new System.Drawing.Size(6, 31);
            // 
            // btnVPExportImage
            // 
            btnVPExportImage.AutoSize = false;
            btnVPExportImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPExportImage.Image = (System.Drawing.Image)resources.GetObject("btnVPExportImage.Image");
            btnVPExportImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPExportImage.Name = "btnVPExportImage";
            btnVPExportImage.Size = new System.Drawing.Size(24, 24);
            btnVPExportImage.Tag = "4";
            btnVPExportImage.Text = "Export Image";
            btnVPExportImage.Click += tspVprofile_Click;
            // 
            // btnVPAnimate
            // 
            btnVPAnimate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPAnimate.Image = (System.Drawing.Image)resources.GetObject("btnVPAnimate.Image");
            btnVPAnimate.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPAnimate.Name = "btnVPAnimate";
            btnVPAnimate.Size = new System.Drawing.Size(24, 28);
            btnVPAnimate.Tag = "22";
            btnVPAnimate.Text = "Animation";
            btnVPAnimate.Visible = false;
            btnVPAnimate.Click += tspVprofile_Click;
            // 
            // toolStripSeparator25
            // 
            toolStripSeparator25.Name = "toolStripSeparator25";
            toolStripSeparator25.Size = new System.Drawing.Size(6, 31);
            // 
            // btnVPExportData
            // 
            btnVPExportData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPExportData.Image = Properties.Resources._59;
            btnVPExportData.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPExportData.Name = "btnVPExportData";
            btnVPExportData.Size = new System.Drawing.Size(24, 28);
            btnVPExportData.Tag = "7";
            btnVPExportData.Text = "Export Data Series";
            btnVPExportData.Click += tspVprofile_Click;
            // 
            // btnVPImportData
            // 
            btnVPImportData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPImportData.Image = Properties.Resources._60;
            btnVPImportData.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPImportData.Name = "btnVPImportData";
            btnVPImportData.Size = new System.Drawing.Size(24, 28);
            btnVPImportData.Tag = "6";
            btnVPImportData.Text = "Import Data Series";
            btnVPImportData.Click += tspVprofile_Click;
            // 
            // toolStripSeparator26
            // 
            toolStripSeparator26.Name = "toolStripSeparator26";
            toolStripSeparator26.Size = new System.Drawing.Size(6, 31);
            // 
            // btnVPComments
            // 
            btnVPComments.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPComments.Image = (System.Drawing.Image)resources.GetObject("btnVPComments.Image");
            btnVPComments.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPComments.Name = "btnVPComments";
            btnVPComments.Size = new System.Drawing.Size(24, 28);
            btnVPComments.Tag = "8";
            btnVPComments.Text = "Show Comments";
            btnVPComments.Visible = false;
            btnVPComments.Click += tspVprofile_Click;
            // 
            // btnVPMarkers
            // 
            btnVPMarkers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPMarkers.Image = (System.Drawing.Image)resources.GetObject("btnVPMarkers.Image");
            btnVPMarkers.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPMarkers.Name = "btnVPMarkers";
            btnVPMarkers.Size = new System.Drawing.Size(24, 28);
            btnVPMarkers.Tag = "9";
            btnVPMarkers.Text = "Show Markers";
            btnVPMarkers.Visible = false;
            btnVPMarkers.Click += tspVprofile_Click;
            // 
            // btnVPShowGrid
            // 
            btnVPShowGrid.CheckOnClick = true;
            btnVPShowGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPShowGrid.Image = (System.Drawing.Image)resources.GetObject("btnVPShowGrid.Image");
            btnVPShowGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPShowGrid.Name = "btnVPShowGrid";
            btnVPShowGrid.Size = new System.Drawing.Size(24, 28);
            btnVPShowGrid.Tag = "28";
            btnVPShowGrid.Text = "Show Grid Line";
            btnVPShowGrid.Click += tspVprofile_Click;
            // 
            // btnVPChartSettings
            // 
            btnVPChartSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPChartSettings.Image = Properties.Resources._63;
            btnVPChartSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPChartSettings.Name = "btnVPChartSettings";
            btnVPChartSettings.Size = new System.Drawing.Size(24, 28);
            btnVPChartSettings.Tag = "10";
            btnVPChartSettings.Text = "Setting";
            btnVPChartSettings.Click += tspVprofile_Click;
            // 
            // btnApply2
            // 
            btnApply2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnApply2.Image = (System.Drawing.Image)resources.GetObject("btnApply2.Image");
            btnApply2.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnApply2.Name = "btnApply2";
            btnApply2.Size = new System.Drawing.Size(24, 28);
            btnApply2.Tag = "11";
            btnApply2.Text = "Apply User Defined";
            btnApply2.ToolTipText = "Set as default for all layouts";
            btnApply2.Visible = false;
            btnApply2.Click += tspVprofile_Click;
            // 
            // toolStripSeparator27
            // 
            toolStripSeparator27.Name = "toolStripSeparator27";
            toolStripSeparator27.Size = new System.Drawing.Size(6, 31);
            // 
            // btnVPViewAllData
            // 
            btnVPViewAllData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPViewAllData.Image = Properties.Resources._15;
            btnVPViewAllData.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPViewAllData.Name = "btnVPViewAllData";
            btnVPViewAllData.Size = new System.Drawing.Size(24, 28);
            btnVPViewAllData.Tag = "18";
            btnVPViewAllData.Text = "Zoom to Full Extents";
            btnVPViewAllData.Click += tspVprofile_Click;
            // 
            // btnVPPrevPlot
            // 
            btnVPPrevPlot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPPrevPlot.Image = (System.Drawing.Image)resources.GetObject("btnVPPrevPlot.Image");
            btnVPPrevPlot.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPPrevPlot.Name = "btnVPPrevPlot";
            btnVPPrevPlot.Size = new System.Drawing.Size(24, 28);
            btnVPPrevPlot.Tag = "23";
            btnVPPrevPlot.Text = "Previous Series";
            btnVPPrevPlot.Click += tspVprofile_Click;
            // 
            // btnVPNextPlot
            // 
            btnVPNextPlot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPNextPlot.Image = (System.Drawing.Image)resources.GetObject("btnVPNextPlot.Image");
            btnVPNextPlot.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPNextPlot.Name = "btnVPNextPlot";
            btnVPNextPlot.Size = new System.Drawing.Size(24, 28);
            btnVPNextPlot.Tag = "24";
            btnVPNextPlot.Text = "Next Series";
            btnVPNextPlot.Click += tspVprofile_Click;
            // 
            // toolStripSeparator28
            // 
            toolStripSeparator28.Name = "toolStripSeparator28";
            toolStripSeparator28.Size = new System.Drawing.Size(6, 31);
            // 
            // btnVPPrevStation
            // 
            btnVPPrevStation.AutoSize = false;
            btnVPPrevStation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPPrevStation.Image = (System.Drawing.Image)resources.GetObject("btnVPPrevStation.Image");
            btnVPPrevStation.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPPrevStation.Name = "btnVPPrevStation";
            btnVPPrevStation.Size = new System.Drawing.Size(32, 32);
            btnVPPrevStation.Tag = "25";
            btnVPPrevStation.Text = "Previous Station";
            btnVPPrevStation.Visible = false;
            btnVPPrevStation.Click += tspVprofile_Click;
            // 
            // btnVPNextStation
            // 
            btnVPNextStation.AutoSize = false;
            btnVPNextStation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPNextStation.Image = (System.Drawing.Image)resources.GetObject("btnVPNextStation.Image");
            btnVPNextStation.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPNextStation.Name = "btnVPNextStation";
            btnVPNextStation.Size = new System.Drawing.Size(32, 32);
            btnVPNextStation.Tag = "26";
            btnVPNextStation.Text = "Next Station";
            btnVPNextStation.Visible = false;
            btnVPNextStation.Click += tspVprofile_Click;
            // 
            // btnVPLayout
            // 
            btnVPLayout.AutoSize = false;
            btnVPLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPLayout.Image = Properties.Resources._78;
            btnVPLayout.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPLayout.Name = "btnVPLayout";
            btnVPLayout.Size = new System.Drawing.Size(32, 32);
            btnVPLayout.Tag = "27";
            btnVPLayout.Text = "Layout";
            btnVPLayout.Click += tspVprofile_Click;
            // 
            // toolStripSeparator49
            // 
            toolStripSeparator49.Name = "toolStripSeparator49";
            toolStripSeparator49.Size = new System.Drawing.Size(6, 31);
            // 
            // txtCurPage
            // 
            txtCurPage.Name = "txtCurPage";
            txtCurPage.Size = new System.Drawing.Size(34, 31);
            txtCurPage.Tag = "29";
            txtCurPage.Text = "1";
            txtCurPage.ToolTipText = "Current Page";
            txtCurPage.Leave += tspVprofile_Click;
            txtCurPage.KeyDown += txtCurPage_KeyDown;
            // 
            // lblCurStation
            // 
            lblCurStation.Name = "lblCurStation";
            lblCurStation.Size = new System.Drawing.Size(19, 28);
            lblCurStation.Text = "/#";
            lblCurStation.Visible = false;
            // 
            // txtCurStation
            // 
            txtCurStation.Name = "txtCurStation";
            txtCurStation.Size = new System.Drawing.Size(34, 31);
            txtCurStation.Tag = "30";
            txtCurStation.Text = "1";
            txtCurStation.ToolTipText = "Current Station";
            txtCurStation.Visible = false;
            txtCurStation.Leave += tspVprofile_Click;
            txtCurStation.KeyDown += txtCurStation_KeyDown;
            // 
            // toolStripSeparator30
            // 
            toolStripSeparator30.Name = "toolStripSeparator30";
            toolStripSeparator30.Size = new System.Drawing.Size(6, 31);
            // 
            // btnVPSelectObj
            // 
            btnVPSelectObj.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPSelectObj.Image = (System.Drawing.Image)resources.GetObject("btnVPSelectObj.Image");
            btnVPSelectObj.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPSelectObj.Name = "btnVPSelectObj";
            btnVPSelectObj.Size = new System.Drawing.Size(24, 28);
            btnVPSelectObj.Tag = "21";
            btnVPSelectObj.Text = "Select Object";
            btnVPSelectObj.Click += tspVprofile_Click;
            // 
            // btnVPPan
            // 
            btnVPPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPPan.Image = Properties.Resources._77;
            btnVPPan.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPPan.Name = "btnVPPan";
            btnVPPan.Size = new System.Drawing.Size(24, 28);
            btnVPPan.Tag = "20";
            btnVPPan.Text = "Pan";
            btnVPPan.Click += tspVprofile_Click;
            // 
            // btnVPZoomArea
            // 
            btnVPZoomArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPZoomArea.Image = Properties.Resources._93;
            btnVPZoomArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPZoomArea.Name = "btnVPZoomArea";
            btnVPZoomArea.Size = new System.Drawing.Size(24, 28);
            btnVPZoomArea.Tag = "19";
            btnVPZoomArea.Text = "Zoom";
            btnVPZoomArea.ToolTipText = "Zoom";
            btnVPZoomArea.Click += tspVprofile_Click;
            // 
            // btnVPZoomIn
            // 
            btnVPZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPZoomIn.Image = Properties.Resources._68;
            btnVPZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPZoomIn.Name = "btnVPZoomIn";
            btnVPZoomIn.Size = new System.Drawing.Size(24, 28);
            btnVPZoomIn.Tag = "16";
            btnVPZoomIn.Text = "Zoom In";
            btnVPZoomIn.Click += tspVprofile_Click;
            // 
            // btnVPZoomOut
            // 
            btnVPZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPZoomOut.Image = Properties.Resources._69;
            btnVPZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPZoomOut.Name = "btnVPZoomOut";
            btnVPZoomOut.Size = new System.Drawing.Size(24, 28);
            btnVPZoomOut.Tag = "17";
            btnVPZoomOut.Text = "Zoom Out";
            btnVPZoomOut.Click += tspVprofile_Click;
            // 
            // toolStripSeparator29
            // 
            toolStripSeparator29.Name = "toolStripSeparator29";
            toolStripSeparator29.Size = new System.Drawing.Size(6, 31);
            // 
            // btnVPMoveLeft
            // 
            btnVPMoveLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPMoveLeft.Image = (System.Drawing.Image)resources.GetObject("btnVPMoveLeft.Image");
            btnVPMoveLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPMoveLeft.Name = "btnVPMoveLeft";
            btnVPMoveLeft.Size = new System.Drawing.Size(24, 28);
            btnVPMoveLeft.Tag = "12";
            btnVPMoveLeft.Text = "Move Left";
            btnVPMoveLeft.Click += tspVprofile_Click;
            // 
            // btnVPMoveDown
            // 
            btnVPMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPMoveDown.Image = (System.Drawing.Image)resources.GetObject("btnVPMoveDown.Image");
            btnVPMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPMoveDown.Name = "btnVPMoveDown";
            btnVPMoveDown.Size = new System.Drawing.Size(24, 28);
            btnVPMoveDown.Tag = "13";
            btnVPMoveDown.Text = "Move Down";
            btnVPMoveDown.Click += tspVprofile_Click;
            // 
            // btnVPMoveUp
            // 
            btnVPMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPMoveUp.Image = (System.Drawing.Image)resources.GetObject("btnVPMoveUp.Image");
            btnVPMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPMoveUp.Name = "btnVPMoveUp";
            btnVPMoveUp.Size = new System.Drawing.Size(24, 28);
            btnVPMoveUp.Tag = "14";
            btnVPMoveUp.Text = "Move Up";
            btnVPMoveUp.Click += tspVprofile_Click;
            // 
            // btnVPMoveRight
            // 
            btnVPMoveRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnVPMoveRight.Image = (System.Drawing.Image)resources.GetObject("btnVPMoveRight.Image");
            btnVPMoveRight.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnVPMoveRight.Name = "btnVPMoveRight";
            btnVPMoveRight.Size = new System.Drawing.Size(24, 28);
            btnVPMoveRight.Tag = "15";
            btnVPMoveRight.Text = "Move Right";
            btnVPMoveRight.Click += tspVprofile_Click;
            // 
            // btnTBSize
            // 
            btnTBSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnTBSize.Image = (System.Drawing.Image)resources.GetObject("btnTBSize.Image");
            btnTBSize.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnTBSize.Name = "btnTBSize";
            btnTBSize.Size = new System.Drawing.Size(24, 28);
            btnTBSize.Text = "Reset Toolbar Size";
            btnTBSize.ToolTipText = "Reset Toolbar Size";
            // 
            // toolStripButton1
            // 
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Size = new System.Drawing.Size(6, 31);
            // 
            // timer1
            // 
            timer1.Tick += timer1_Tick;
            // 
            // backgroundWorker2
            // 
            backgroundWorker2.DoWork += backgroundWorker2_DoWork;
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
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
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
