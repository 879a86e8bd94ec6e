using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX {
    public partial class frmPlotEEChart : Form {
        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPlotEEChart));
            menuStrip1 = new MenuStrip();
            fileToolStripMenuItem = new ToolStripMenuItem();
            openToolStripMenuItem = new ToolStripMenuItem();
            saveToolStripMenuItem = new ToolStripMenuItem();
            saveAsToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem2 = new ToolStripSeparator();
            setupPrinterToolStripMenuItem = new ToolStripMenuItem();
            prinToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem3 = new ToolStripSeparator();
            exportGraphicsToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem4 = new ToolStripSeparator();
            closeToolStripMenuItem = new ToolStripMenuItem();
            dataToolStripMenuItem = new ToolStripMenuItem();
            dataSeriesToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripSeparator();
            importToolStripMenuItem = new ToolStripMenuItem();
            exportToolStripMenuItem = new ToolStripMenuItem();
            viewToolStripMenuItem = new ToolStripMenuItem();
            dataExtentToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem5 = new ToolStripSeparator();
            zoomInToolStripMenuItem = new ToolStripMenuItem();
            zoomOutToolStripMenuItem = new ToolStripMenuItem();
            btnSaveAllLayout = new ToolStripMenuItem();
            toolStripMenuItem6 = new ToolStripSeparator();
            saveLayoutToolStripMenuItem = new ToolStripMenuItem();
            loadLayoutToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem7 = new ToolStripSeparator();
            settingsToolStripMenuItem = new ToolStripMenuItem();
            menuStrip2 = new MenuStrip();
            btnProperties = new ToolStripMenuItem();
            btnEdit = new ToolStripMenuItem();
            toolStripMenuItem21 = new ToolStripMenuItem();
            toolStripSeparator11 = new ToolStripSeparator();
            toolStripMenuItem22 = new ToolStripMenuItem();
            toolStripMenuItem23 = new ToolStripMenuItem();
            toolStripMenuItem24 = new ToolStripMenuItem();
            toolStripSeparator12 = new ToolStripSeparator();
            toolStripMenuItem25 = new ToolStripMenuItem();
            toolStripMenuItem26 = new ToolStripMenuItem();
            toolStripSeparator13 = new ToolStripSeparator();
            toolStripMenuItem27 = new ToolStripMenuItem();
            toolStripMenuItem17 = new ToolStripMenuItem();
            toolStripSeparator10 = new ToolStripSeparator();
            toolStripMenuItem18 = new ToolStripMenuItem();
            toolStripMenuItem19 = new ToolStripMenuItem();
            toolStripMenuItem9 = new ToolStripMenuItem();
            toolStripMenuItem10 = new ToolStripMenuItem();
            toolStripMenuItem11 = new ToolStripMenuItem();
            toolStripSeparator7 = new ToolStripSeparator();
            toolStripMenuItem12 = new ToolStripMenuItem();
            toolStripMenuItem13 = new ToolStripMenuItem();
            toolStripSeparator8 = new ToolStripSeparator();
            toolStripMenuItem14 = new ToolStripMenuItem();
            toolStripSeparator9 = new ToolStripSeparator();
            toolStripMenuItem15 = new ToolStripMenuItem();
            miniToolStrip = new StatusStrip();
            statusStrip1 = new StatusStrip();
            tsslStatus = new ToolStripStatusLabel();
            toolStripProgressBar1 = new ToolStripProgressBar();
            tsslCoords = new ToolStripStatusLabel();
            panel2 = new Panel();
            EEChart1 = new EE.EFDCChart();
            picComment = new PictureBox();
            lblCellInfo = new Label();
            picLegend = new PictureBox();
            toolStripContainer1 = new ToolStripContainer();
            tspTSeries = new ToolStrip();
            btnOpen = new ToolStripButton();
            btnSave = new ToolStripButton();
            btnSaveAll = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            btnData = new ToolStripButton();
            btnImport = new ToolStripButton();
            btnExport = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            btnGraphics = new ToolStripButton();
            btnAnimation = new ToolStripButton();
            btnPrint = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnShowGrid = new ToolStripButton();
            btnComments = new ToolStripButton();
            btnMarker = new ToolStripButton();
            btnTimingFrameTB = new ToolStripSplitButton();
            btnTimingFrame = new ToolStripMenuItem();
            btnControls = new ToolStripMenuItem();
            btnContourSettings = new ToolStripSplitButton();
            showContourToolStripMenuItem = new ToolStripMenuItem();
            contourSettingsToolStripMenuItem = new ToolStripMenuItem();
            btnAxisFonts = new ToolStripSplitButton();
            btnUseLastEditAxisforAll = new ToolStripMenuItem();
            btnIncreaseAxisFonts = new ToolStripMenuItem();
            btndecreaseAxisFonts = new ToolStripMenuItem();
            btnincreaseLegendFonts = new ToolStripMenuItem();
            btndecreaseLegendFonts = new ToolStripMenuItem();
            btnSetting = new ToolStripButton();
            btnApplyStyle = new ToolStripButton();
            toolStripSeparator5 = new ToolStripSeparator();
            btnZoomExtents = new ToolStripButton();
            btnZoomIn = new ToolStripButton();
            btnZoomOut = new ToolStripButton();
            btnZoom = new ToolStripButton();
            btnPan = new ToolStripButton();
            btnSelectObj = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            btnMoveLeft = new ToolStripButton();
            btnMoveDown = new ToolStripButton();
            btnMoveUp = new ToolStripButton();
            btnMoveRight = new ToolStripButton();
            toolStripSeparator6 = new ToolStripSeparator();
            btnPreviousInterval = new ToolStripButton();
            btnNextInterval = new ToolStripButton();
            txtCurPage = new ToolStripTextBox();
            btnPreviousSeries = new ToolStripButton();
            btnNextSeries = new ToolStripButton();
            txtCurStation = new ToolStripTextBox();
            toolStripSeparator14 = new ToolStripSeparator();
            timeControl1 = new Controls.TimeControl();
            BottomToolStripPanel = new ToolStripPanel();
            TopToolStripPanel = new ToolStripPanel();
            RightToolStripPanel = new ToolStripPanel();
            LeftToolStripPanel = new ToolStripPanel();
            ContentPanel = new ToolStripContentPanel();
            menuStrip1.SuspendLayout();
            menuStrip2.SuspendLayout();
            statusStrip1.SuspendLayout();
            panel2.SuspendLayout();
            EEChart1.SuspendLayout();
            ((ISupportInitialize)picComment).BeginInit();
            ((ISupportInitialize)picLegend).BeginInit();
            toolStripContainer1.TopToolStripPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            tspTSeries.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip1
            // 
            menuStrip1.ImageScalingSize = new Size(20, 20);
            menuStrip1.Items.AddRange(new ToolStripItem[] {
                    fileToolStripMenuItem,
                    dataToolStripMenuItem,
                    viewToolStripMenuItem
                });
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Padding = new Padding(5, 2, 0, 2);
            menuStrip1.Size = new Size(1284, 24);
            menuStrip1.TabIndex = 0;
            menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                    openToolStripMenuItem,
                    saveToolStripMenuItem,
                    saveAsToolStripMenuItem,
                    toolStripMenuItem2,
                    setupPrinterToolStripMenuItem,
                    prinToolStripMenuItem,
                    toolStripMenuItem3,
                    exportGraphicsToolStripMenuItem,
                    toolStripMenuItem4,
                    closeToolStripMenuItem
                });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new Size(37, 20);
            fileToolStripMenuItem.Text = "&File";
            // 
            // openToolStripMenuItem
            // 
            openToolStripMenuItem.Name = "openToolStripMenuItem";
            openToolStripMenuItem.Size = new Size(156, 22);
            openToolStripMenuItem.Text = "Open";
            openToolStripMenuItem.Visible = false;
            // 
            // saveToolStripMenuItem
            // 
            saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            saveToolStripMenuItem.Size = new Size(156, 22);
            saveToolStripMenuItem.Text = "Save";
            saveToolStripMenuItem.Visible = false;
            // 
            // saveAsToolStripMenuItem
            // 
            saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            saveAsToolStripMenuItem.Size = new Size(156, 22);
            saveAsToolStripMenuItem.Text = "Save As ...";
            saveAsToolStripMenuItem.Visible = false;
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new Size(153, 6);
            toolStripMenuItem2.Visible = false;
            // 
            // setupPrinterToolStripMenuItem
            // 
            setupPrinterToolStripMenuItem.Name = "setupPrinterToolStripMenuItem";
            setupPrinterToolStripMenuItem.Size = new Size(156, 22);
            setupPrinterToolStripMenuItem.Text = "Setup Printer";
            setupPrinterToolStripMenuItem.Visible = false;
            // 
            // prinToolStripMenuItem
            // 
            prinToolStripMenuItem.Name = "prinToolStripMenuItem";
            prinToolStripMenuItem.Size = new Size(156, 22);
            prinToolStripMenuItem.Text = "Print";
            prinToolStripMenuItem.Visible = false;
            // 
            // toolStripMenuItem3
            // 
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new Size(153, 6);
            toolStripMenuItem3.Visible = false;
            // 
            // exportGraphicsToolStripMenuItem
            // 
            exportGraphicsToolStripMenuItem.Name = "exportGraphicsToolStripMenuItem";
            exportGraphicsToolStripMenuItem.Size = new Size(156, 22);
            exportGraphicsToolStripMenuItem.Text = "Export Graphics";
            exportGraphicsToolStripMenuItem.Click += btnGraphics_Click;
            // 
            // toolStripMenuItem4
            // 
            toolStripMenuItem4.Name = "toolStripMenuItem4";
            toolStripMenuItem4.Size = new Size(153, 6);
            // 
            // closeToolStripMenuItem
            // 
            closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            closeToolStripMenuItem.Size = new Size(156, 22);
            closeToolStripMenuItem.Text = "Close";
            closeToolStripMenuItem.Click += closeToolStripMenuItem_Click;
            // 
            // dataToolStripMenuItem
            // 
            dataToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                    dataSeriesToolStripMenuItem,
                    toolStripMenuItem1,
                    importToolStripMenuItem,
                    exportToolStripMenuItem
                });
            dataToolStripMenuItem.Name = "dataToolStripMenuItem";
            dataToolStripMenuItem.Size = new Size(43, 20);
            dataToolStripMenuItem.Text = "&Data";
            // 
            // dataSeriesToolStripMenuItem
            // 
            dataSeriesToolStripMenuItem.Name = "dataSeriesToolStripMenuItem";
            dataSeriesToolStripMenuItem.Size = new Size(131, 22);
            dataSeriesToolStripMenuItem.Text = "&Data Series";
            dataSeriesToolStripMenuItem.Click += dataSeriesToolStripMenuItem_Click;
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(128, 6);
            // 
            // importToolStripMenuItem
            // 
            importToolStripMenuItem.Name = "importToolStripMenuItem";
            importToolStripMenuItem.Size = new Size(131, 22);
            importToolStripMenuItem.Text = "&Import";
            importToolStripMenuItem.Click += importToolStripMenuItem_Click;
            // 
            // exportToolStripMenuItem
            // 
            exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            exportToolStripMenuItem.Size = new Size(131, 22);
            exportToolStripMenuItem.Text = "&Export";
            exportToolStripMenuItem.Click += exportToolStripMenuItem_Click;
            // 
            // viewToolStripMenuItem
            // 
            viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                    dataExtentToolStripMenuItem,
                    toolStripMenuItem5,
                    zoomInToolStripMenuItem,
                    zoomOutToolStripMenuItem,
                    btnSaveAllLayout,
                    toolStripMenuItem6,
                    saveLayoutToolStripMenuItem,
                    loadLayoutToolStripMenuItem,
                    toolStripMenuItem7,
                    settingsToolStripMenuItem
                });
            viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            viewToolStripMenuItem.Size = new Size(44, 20);
            viewToolStripMenuItem.Text = "&View";
            // 
            // dataExtentToolStripMenuItem
            // 
            dataExtentToolStripMenuItem.Name = "dataExtentToolStripMenuItem";
            dataExtentToolStripMenuItem.Size = new Size(194, 22);
            dataExtentToolStripMenuItem.Text = "Data Extent";
            dataExtentToolStripMenuItem.Click += btnZoomExtents_Click;
            // 
            // toolStripMenuItem5
            // 
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            toolStripMenuItem5.Size = new Size(191, 6);
            // 
            // zoomInToolStripMenuItem
            // 
            zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
            zoomInToolStripMenuItem.Size = new Size(194, 22);
            zoomInToolStripMenuItem.Text = "Zoom In";
            zoomInToolStripMenuItem.Click += zoomInToolStripMenuItem_Click;
            // 
            // zoomOutToolStripMenuItem
            // 
            zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            zoomOutToolStripMenuItem.Size = new Size(194, 22);
            zoomOutToolStripMenuItem.Text = "Zoom Out";
            zoomOutToolStripMenuItem.Click += zoomOutToolStripMenuItem_Click;
            // 
            // btnSaveAllLayout
            // 
            btnSaveAllLayout.Name = "btnSaveAllLayout";
            btnSaveAllLayout.Size = new Size(194, 22);
            btnSaveAllLayout.Text = "Save All Station Layout";
            btnSaveAllLayout.Visible = false;
            btnSaveAllLayout.Click += btnSaveAllLayout_Click_1;
            // 
            // toolStripMenuItem6
            // 
            toolStripMenuItem6.Name = "toolStripMenuItem6";
            toolStripMenuItem6.Size = new Size(191, 6);
            // 
            // saveLayoutToolStripMenuItem
            // 
            saveLayoutToolStripMenuItem.Name = "saveLayoutToolStripMenuItem";
            saveLayoutToolStripMenuItem.Size = new Size(194, 22);
            saveLayoutToolStripMenuItem.Text = "Save Layout";
            saveLayoutToolStripMenuItem.Click += saveLayoutToolStripMenuItem_Click;
            // 
            // loadLayoutToolStripMenuItem
            // 
            loadLayoutToolStripMenuItem.Name = "loadLayoutToolStripMenuItem";
            loadLayoutToolStripMenuItem.Size = new Size(194, 22);
            loadLayoutToolStripMenuItem.Text = "Load Layout";
            loadLayoutToolStripMenuItem.Click += loadLayoutToolStripMenuItem_Click;
            // 
            // toolStripMenuItem7
            // 
            toolStripMenuItem7.Name = "toolStripMenuItem7";
            toolStripMenuItem7.Size = new Size(191, 6);
            // 
            // settingsToolStripMenuItem
            // 
            settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            settingsToolStripMenuItem.Size = new Size(194, 22);
            settingsToolStripMenuItem.Text = "Settings";
            settingsToolStripMenuItem.Click += btnSetting_Click;
            // 
            // menuStrip2
            // 
            menuStrip2.ImageScalingSize = new Size(20, 20);
            menuStrip2.Items.AddRange(new ToolStripItem[] {
                    btnProperties,
                    btnEdit
                });
            menuStrip2.Location = new Point(0, 0);
            menuStrip2.Name = "menuStrip2";
            menuStrip2.Padding = new Padding(5, 2, 0, 2);
            menuStrip2.Size = new Size(1224, 28);
            menuStrip2.TabIndex = 3;
            menuStrip2.Text = "menuStrip2";
            menuStrip2.Visible = false;
            // 
            // btnProperties
            // 
            btnProperties.Name = "btnProperties";
            btnProperties.Size = new Size(72, 24);
            btnProperties.Text = "&Properties";
            // 
            // btnEdit
            // 
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(39, 24);
            btnEdit.Text = "&Edit";
            // 
            // toolStripMenuItem21
            // 
            toolStripMenuItem21.Name = "toolStripMenuItem21";
            toolStripMenuItem21.Size = new Size(194, 22);
            toolStripMenuItem21.Text = "Data Extent";
            // 
            // toolStripSeparator11
            // 
            toolStripSeparator11.Name = "toolStripSeparator11";
            toolStripSeparator11.Size = new Size(191, 6);
            // 
            // toolStripMenuItem22
            // 
            toolStripMenuItem22.Name = "toolStripMenuItem22";
            toolStripMenuItem22.Size = new Size(194, 22);
            toolStripMenuItem22.Text = "Zoom In";
            // 
            // toolStripMenuItem23
            // 
            toolStripMenuItem23.Name = "toolStripMenuItem23";
            toolStripMenuItem23.Size = new Size(194, 22);
            toolStripMenuItem23.Text = "Zoom Out";
            // 
            // toolStripMenuItem24
            // 
            toolStripMenuItem24.Name = "toolStripMenuItem24";
            toolStripMenuItem24.Size = new Size(194, 22);
            toolStripMenuItem24.Text = "Save All Station Layout";
            // 
            // toolStripSeparator12
            // 
            toolStripSeparator12.Name = "toolStripSeparator12";
            toolStripSeparator12.Size = new Size(191, 6);
            // 
            // toolStripMenuItem25
            // 
            toolStripMenuItem25.Name = "toolStripMenuItem25";
            toolStripMenuItem25.Size = new Size(194, 22);
            toolStripMenuItem25.Text = "Save Layout";
            // 
            // toolStripMenuItem26
            // 
            toolStripMenuItem26.Name = "toolStripMenuItem26";
            toolStripMenuItem26.Size = new Size(194, 22);
            toolStripMenuItem26.Text = "Load Layout";
            // 
            // toolStripSeparator13
            // 
            toolStripSeparator13.Name = "toolStripSeparator13";
            toolStripSeparator13.Size = new Size(191, 6);
            // 
            // toolStripMenuItem27
            // 
            toolStripMenuItem27.Name = "toolStripMenuItem27";
            toolStripMenuItem27.Size = new Size(194, 22);
            toolStripMenuItem27.Text = "Settings";
            // 
            // toolStripMenuItem17
            // 
            toolStripMenuItem17.Name = "toolStripMenuItem17";
            toolStripMenuItem17.Size = new Size(131, 22);
            toolStripMenuItem17.Text = "&Data Series";
            // 
            // toolStripSeparator10
            // 
            toolStripSeparator10.Name = "toolStripSeparator10";
            toolStripSeparator10.Size = new Size(128, 6);
            // 
            // toolStripMenuItem18
            // 
            toolStripMenuItem18.Name = "toolStripMenuItem18";
            toolStripMenuItem18.Size = new Size(131, 22);
            toolStripMenuItem18.Text = "&Import";
            // 
            // toolStripMenuItem19
            // 
            toolStripMenuItem19.Name = "toolStripMenuItem19";
            toolStripMenuItem19.Size = new Size(131, 22);
            toolStripMenuItem19.Text = "&Export";
            // 
            // toolStripMenuItem9
            // 
            toolStripMenuItem9.Name = "toolStripMenuItem9";
            toolStripMenuItem9.Size = new Size(156, 22);
            toolStripMenuItem9.Text = "Open";
            // 
            // toolStripMenuItem10
            // 
            toolStripMenuItem10.Name = "toolStripMenuItem10";
            toolStripMenuItem10.Size = new Size(156, 22);
            toolStripMenuItem10.Text = "Save";
            // 
            // toolStripMenuItem11
            // 
            toolStripMenuItem11.Name = "toolStripMenuItem11";
            toolStripMenuItem11.Size = new Size(156, 22);
            toolStripMenuItem11.Text = "Save As ...";
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new Size(153, 6);
            // 
            // toolStripMenuItem12
            // 
            toolStripMenuItem12.Name = "toolStripMenuItem12";
            toolStripMenuItem12.Size = new Size(156, 22);
            toolStripMenuItem12.Text = "Setup Printer";
            // 
            // toolStripMenuItem13
            // 
            toolStripMenuItem13.Name = "toolStripMenuItem13";
            toolStripMenuItem13.Size = new Size(156, 22);
            toolStripMenuItem13.Text = "Prin";
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new Size(153, 6);
            // 
            // toolStripMenuItem14
            // 
            toolStripMenuItem14.Name = "toolStripMenuItem14";
            toolStripMenuItem14.Size = new Size(156, 22);
            toolStripMenuItem14.Text = "Export Graphics";
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new Size(153, 6);
            // 
            // toolStripMenuItem15
            // 
            toolStripMenuItem15.Name = "toolStripMenuItem15";
            toolStripMenuItem15.Size = new Size(156, 22);
            toolStripMenuItem15.Text = "Close";
            // 
            // miniToolStrip
            // 
            miniToolStrip.AccessibleName = "New item selection";
            miniToolStrip.AccessibleRole = AccessibleRole.ButtonDropDown;
            miniToolStrip.AutoSize = false;
            miniToolStrip.Dock = DockStyle.None;
            miniToolStrip.ImageScalingSize = new Size(20, 20);
            miniToolStrip.Location = new Point(1336, 30);
            miniToolStrip.Name = "miniToolStrip";
            miniToolStrip.Size = new Size(1334, 26);
            miniToolStrip.TabIndex = 19;
            // 
            // statusStrip1
            // 
            statusStrip1.AutoSize = false;
            statusStrip1.ImageScalingSize = new Size(20, 20);
            statusStrip1.Items.AddRange(new ToolStripItem[] {
                    tsslStatus,
                    toolStripProgressBar1,
                    tsslCoords
                });
            statusStrip1.Location = new Point(0, 605);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Padding = new Padding(1, 0, 16, 0);
            statusStrip1.Size = new Size(1284, 30);
            statusStrip1.TabIndex = 19;
            statusStrip1.Text = "statusStrip1";
            // 
            // tsslStatus
            // 
            tsslStatus.Name = "tsslStatus";
            tsslStatus.Size = new Size(809, 25);
            tsslStatus.Spring = true;
            // 
            // toolStripProgressBar1
            // 
            toolStripProgressBar1.AutoSize = false;
            toolStripProgressBar1.Name = "toolStripProgressBar1";
            toolStripProgressBar1.Size = new Size(175, 24);
            toolStripProgressBar1.Visible = false;
            // 
            // tsslCoords
            // 
            tsslCoords.AutoSize = false;
            tsslCoords.Name = "tsslCoords";
            tsslCoords.Size = new Size(250, 25);
            // 
            // panel2
            // 
            panel2.Controls.Add(EEChart1);
            panel2.Controls.Add(statusStrip1);
            panel2.Controls.Add(toolStripContainer1);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(0, 24);
            panel2.Margin = new Padding(4, 3, 4, 3);
            panel2.Name = "panel2";
            panel2.Size = new Size(1284, 635);
            panel2.TabIndex = 17;
            // 
            // EEChart1
            // 
            EEChart1.BackgroundColor = Color.White;
            EEChart1.Bitmap = ((Bitmap)(resources.GetObject("EEChart1.Bitmap")));
            EEChart1.BottomAxisQuantity = null;
            EEChart1.cHeight = 400;
            EEChart1.Contour = null;
            EEChart1.Controls.Add(picComment);
            EEChart1.Controls.Add(lblCellInfo);
            EEChart1.Controls.Add(picLegend);
            EEChart1.cWidth = 800;
            EEChart1.DateBase = new DateTime(0L);
            EEChart1.Dock = DockStyle.Fill;
            EEChart1.IsChanged = false;
            EEChart1.LeftAxisQuantity = null;
            EEChart1.Location = new Point(0, 67);
            EEChart1.Margin = new Padding(5);
            EEChart1.Name = "EEChart1";
            EEChart1.PaddingBottom = 4F;
            EEChart1.PaddingLeft = 4F;
            EEChart1.PaddingRight = 4F;
            EEChart1.PaddingTop = 4F;
            EEChart1.RightAxisQuantity = null;
            EEChart1.Size = new Size(1284, 538);
            EEChart1.TabIndex = 23;
            EEChart1.TitleGap = 4F;
            EEChart1.TitlePadding = 0F;
            EEChart1.TopAxisQuantity = null;
            EEChart1.Load += EEChart1_Load;
            EEChart1.Paint += EEChart1_Paint;
            EEChart1.MouseDown += EEChart1_MouseDown;
            EEChart1.MouseMove += EEChart1_MouseMove;
            EEChart1.MouseUp += EEChart1_MouseUp;
            EEChart1.PreviewKeyDown += EEChart1_PreviewKeyDown;
            // 
            // picComment
            // 
            picComment.BorderStyle = BorderStyle.FixedSingle;
            picComment.Location = new Point(498, 166);
            picComment.Name = "picComment";
            picComment.Size = new Size(149, 49);
            picComment.TabIndex = 21;
            picComment.TabStop = false;
            picComment.Visible = false;
            picComment.Paint += picComment_Paint;
            picComment.MouseClick += picComment_MouseClick;
            picComment.MouseDown += picComment_MouseDown;
            picComment.MouseMove += picComment_MouseMove;
            // 
            // lblCellInfo
            // 
            lblCellInfo.AutoSize = true;
            lblCellInfo.BackColor = Color.Yellow;
            lblCellInfo.ForeColor = SystemColors.ControlText;
            lblCellInfo.Location = new Point(325, 126);
            lblCellInfo.Name = "lblCellInfo";
            lblCellInfo.Size = new Size(61, 15);
            lblCellInfo.TabIndex = 22;
            lblCellInfo.Text = "lblCellInfo";
            lblCellInfo.MouseDown += lblCellInfo_MouseDown;
            lblCellInfo.MouseMove += lblCellInfo_MouseMove;
            lblCellInfo.MouseUp += lblCellInfo_MouseUp;
            // 
            // picLegend
            // 
            picLegend.BorderStyle = BorderStyle.FixedSingle;
            picLegend.Location = new Point(144, 238);
            picLegend.Name = "picLegend";
            picLegend.Size = new Size(176, 77);
            picLegend.TabIndex = 20;
            picLegend.TabStop = false;
            picLegend.Paint += picLegend_Paint;
            picLegend.MouseClick += picLegend_MouseClick;
            picLegend.MouseDown += picLegend_MouseDown;
            picLegend.MouseMove += picLegend_MouseMove;
            picLegend.MouseUp += picLegend_MouseUp;
            // 
            // toolStripContainer1
            // 
            toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            toolStripContainer1.ContentPanel.Margin = new Padding(4, 3, 4, 3);
            toolStripContainer1.ContentPanel.Size = new Size(1284, 39);
            toolStripContainer1.Dock = DockStyle.Top;
            toolStripContainer1.LeftToolStripPanelVisible = false;
            toolStripContainer1.Location = new Point(0, 0);
            toolStripContainer1.Margin = new Padding(4, 3, 4, 3);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.RightToolStripPanelVisible = false;
            toolStripContainer1.Size = new Size(1284, 67);
            toolStripContainer1.TabIndex = 24;
            toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            toolStripContainer1.TopToolStripPanel.Controls.Add(timeControl1);
            toolStripContainer1.TopToolStripPanel.Controls.Add(tspTSeries);
            toolStripContainer1.TopToolStripPanel.Click += toolStripContainer1_TopToolStripPanel_Click;
            // 
            // tspTSeries
            // 
            tspTSeries.Dock = DockStyle.None;
            tspTSeries.ImageScalingSize = new Size(20, 20);
            tspTSeries.Items.AddRange(new ToolStripItem[] {
                    btnOpen,
                    btnSave,
                    btnSaveAll,
                    toolStripSeparator1,
                    btnData,
                    btnImport,
                    btnExport,
                    toolStripSeparator2,
                    btnGraphics,
                    btnAnimation,
                    btnPrint,
                    toolStripSeparator3,
                    btnShowGrid,
                    btnComments,
                    btnMarker,
                    btnTimingFrameTB,
                    btnContourSettings,
                    btnAxisFonts,
                    btnSetting,
                    btnApplyStyle,
                    toolStripSeparator5,
                    btnZoomExtents,
                    btnZoomIn,
                    btnZoomOut,
                    btnZoom,
                    btnPan,
                    btnSelectObj,
                    toolStripSeparator4,
                    btnMoveLeft,
                    btnMoveDown,
                    btnMoveUp,
                    btnMoveRight,
                    toolStripSeparator6,
                    btnPreviousInterval,
                    btnNextInterval,
                    txtCurPage,
                    btnPreviousSeries,
                    btnNextSeries,
                    txtCurStation,
                    toolStripSeparator14
                });
            tspTSeries.Location = new Point(3, 0);
            tspTSeries.Margin = new Padding(0, 1, 0, 2);
            tspTSeries.Name = "tspTSeries";
            tspTSeries.Padding = new Padding(0);
            tspTSeries.Size = new Size(693, 27);
            tspTSeries.TabIndex = 0;
            // 
            // btnOpen
            // 
            btnOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnOpen.Image = ((Image)(resources.GetObject("btnOpen.Image")));
            btnOpen.ImageTransparentColor = Color.Magenta;
            btnOpen.Margin = new Padding(1);
            btnOpen.Name = "btnOpen";
            btnOpen.Size = new Size(24, 25);
            btnOpen.Text = "Open Layout";
            btnOpen.Click += btnOpen_Click;
            // 
            // btnSave
            // 
            btnSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSave.Image = ((Image)(resources.GetObject("btnSave.Image")));
            btnSave.ImageTransparentColor = Color.Magenta;
            btnSave.Margin = new Padding(1);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(24, 25);
            btnSave.Text = "Save Layout";
            btnSave.Click += btnSave_Click;
            // 
            // btnSaveAll
            // 
            btnSaveAll.BackColor = Color.Transparent;
            btnSaveAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSaveAll.Image = ((Image)(resources.GetObject("btnSaveAll.Image")));
            btnSaveAll.ImageTransparentColor = Color.Magenta;
            btnSaveAll.Margin = new Padding(1);
            btnSaveAll.Name = "btnSaveAll";
            btnSaveAll.Size = new Size(24, 25);
            btnSaveAll.Text = "Save All Station Layout";
            btnSaveAll.Visible = false;
            btnSaveAll.Click += btnSaveAll_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 27);
            // 
            // btnData
            // 
            btnData.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnData.Image = ((Image)(resources.GetObject("btnData.Image")));
            btnData.ImageTransparentColor = Color.Magenta;
            btnData.Margin = new Padding(1);
            btnData.Name = "btnData";
            btnData.Size = new Size(24, 25);
            btnData.Text = "Data Settings";
            btnData.Click += dataSeriesToolStripMenuItem_Click;
            // 
            // btnImport
            // 
            btnImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnImport.Image = ((Image)(resources.GetObject("btnImport.Image")));
            btnImport.ImageTransparentColor = Color.Magenta;
            btnImport.Margin = new Padding(1);
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(24, 25);
            btnImport.Text = "Import Data Series";
            btnImport.Click += importToolStripMenuItem_Click;
            // 
            // btnExport
            // 
            btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnExport.Image = ((Image)(resources.GetObject("btnExport.Image")));
            btnExport.ImageTransparentColor = Color.Magenta;
            btnExport.Margin = new Padding(1);
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(24, 25);
            btnExport.Text = "Export Data Series";
            btnExport.Click += btnExport_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 27);
            // 
            // btnGraphics
            // 
            btnGraphics.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnGraphics.Image = ((Image)(resources.GetObject("btnGraphics.Image")));
            btnGraphics.ImageTransparentColor = Color.Magenta;
            btnGraphics.Margin = new Padding(1);
            btnGraphics.Name = "btnGraphics";
            btnGraphics.Size = new Size(24, 25);
            btnGraphics.Text = "Export Image";
            btnGraphics.Click += btnGraphics_Click;
            // 
            // btnAnimation
            // 
            btnAnimation.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnAnimation.Image = ((Image)(resources.GetObject("btnAnimation.Image")));
            btnAnimation.ImageTransparentColor = Color.Magenta;
            btnAnimation.Margin = new Padding(1);
            btnAnimation.Name = "btnAnimation";
            btnAnimation.Size = new Size(24, 25);
            btnAnimation.Text = "Animation";
            btnAnimation.Click += btnAnimation_Click;
            // 
            // btnPrint
            // 
            btnPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPrint.Image = ((Image)(resources.GetObject("btnPrint.Image")));
            btnPrint.ImageTransparentColor = Color.Magenta;
            btnPrint.Margin = new Padding(1);
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new Size(24, 25);
            btnPrint.Text = "Print";
            btnPrint.Visible = false;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 27);
            // 
            // btnShowGrid
            // 
            btnShowGrid.CheckOnClick = true;
            btnShowGrid.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnShowGrid.Image = ((Image)(resources.GetObject("btnShowGrid.Image")));
            btnShowGrid.ImageTransparentColor = Color.Magenta;
            btnShowGrid.Name = "btnShowGrid";
            btnShowGrid.Size = new Size(24, 24);
            btnShowGrid.Text = "Show Grid Line";
            btnShowGrid.Click += btnShowGrid_Click;
            // 
            // btnComments
            // 
            btnComments.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnComments.Image = (Image)resources.GetObject("btnComments.Image");
            btnComments.ImageTransparentColor = Color.Magenta;
            btnComments.Margin = new Padding(1);
            btnComments.Name = "btnComments";
            btnComments.Size = new Size(24, 25);
            btnComments.Text = "Show Comments";
            btnComments.Click += btnComments_Click;
            // 
            // btnMarker
            // 
            btnMarker.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMarker.Image = (Image)resources.GetObject("btnMarker.Image");
            btnMarker.ImageTransparentColor = Color.Magenta;
            btnMarker.Margin = new Padding(1);
            btnMarker.Name = "btnMarker";
            btnMarker.Size = new Size(24, 25);
            btnMarker.Text = "Show Markers";
            btnMarker.Click += btnMarker_Click;
            // 
            // btnTimingFrameTB
            // 
            btnTimingFrameTB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnTimingFrameTB.DropDownItems.AddRange(new ToolStripItem[] {
                    btnTimingFrame,
                    btnControls
                });
            btnTimingFrameTB.Image = (Image)resources.GetObject("btnTimingFrameTB.Image");
            btnTimingFrameTB.ImageTransparentColor = Color.Magenta;
            btnTimingFrameTB.Name = "btnTimingFrameTB";
            btnTimingFrameTB.Size = new Size(36, 24);
            btnTimingFrameTB.Text = "Inset Frames";
            // 
            // btnTimingFrame
            // 
            btnTimingFrame.Name = "btnTimingFrame";
            btnTimingFrame.Size = new Size(153, 22);
            btnTimingFrame.Text = "Timing Frames";
            btnTimingFrame.Click += btnTimingFrame_Click;
            // 
            // btnControls
            // 
            btnControls.Name = "btnControls";
            btnControls.Size = new Size(153, 22);
            btnControls.Text = "Frame Control";
            btnControls.Visible = false;
            // 
            // btnContourSettings
            // 
            btnContourSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnContourSettings.DropDownItems.AddRange(new ToolStripItem[] {
                    showContourToolStripMenuItem,
                    contourSettingsToolStripMenuItem
                });
            btnContourSettings.Image = (Image)resources.GetObject("btnContourSettings.Image");
            btnContourSettings.ImageTransparentColor = Color.Magenta;
            btnContourSettings.Margin = new Padding(1);
            btnContourSettings.Name = "btnContourSettings";
            btnContourSettings.Size = new Size(36, 25);
            btnContourSettings.Text = "Show Contour";
            btnContourSettings.Visible = false;
            // 
            // showContourToolStripMenuItem
            // 
            showContourToolStripMenuItem.Name = "showContourToolStripMenuItem";
            showContourToolStripMenuItem.Size = new Size(163, 22);
            showContourToolStripMenuItem.Text = "Show Contour";
            showContourToolStripMenuItem.Click += showContourToolStripMenuItem_Click;
            // 
            // contourSettingsToolStripMenuItem
            // 
            contourSettingsToolStripMenuItem.Name = "contourSettingsToolStripMenuItem";
            contourSettingsToolStripMenuItem.Size = new Size(163, 22);
            contourSettingsToolStripMenuItem.Text = "Contour Settings";
            contourSettingsToolStripMenuItem.Click += contourSettingsToolStripMenuItem_Click;
            // 
            // btnAxisFonts
            // 
            btnAxisFonts.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnAxisFonts.DropDownItems.AddRange(new ToolStripItem[] {
                    btnUseLastEditAxisforAll,
                    btnIncreaseAxisFonts,
                    btndecreaseAxisFonts,
                    btnincreaseLegendFonts,
                    btndecreaseLegendFonts
                });
            btnAxisFonts.Image = (Image)resources.GetObject("btnAxisFonts.Image");
            btnAxisFonts.ImageTransparentColor = Color.Magenta;
            btnAxisFonts.Name = "btnAxisFonts";
            btnAxisFonts.Size = new Size(36, 24);
            btnAxisFonts.Tag = "29";
            btnAxisFonts.Text = "Use Last Edited Axis for All";
            btnAxisFonts.ToolTipText = "Use last edited axes format for all other axes";
            btnAxisFonts.ButtonClick += btnAxisFonts_Click;
            // 
            // btnUseLastEditAxisforAll
            // 
            btnUseLastEditAxisforAll.Name = "btnUseLastEditAxisforAll";
            btnUseLastEditAxisforAll.Size = new Size(212, 22);
            btnUseLastEditAxisforAll.Tag = "30";
            btnUseLastEditAxisforAll.Text = "Use Last Edited Axis for All";
            btnUseLastEditAxisforAll.Click += btnAxisFonts_Click;
            // 
            // btnIncreaseAxisFonts
            // 
            btnIncreaseAxisFonts.Name = "btnIncreaseAxisFonts";
            btnIncreaseAxisFonts.Size = new Size(212, 22);
            btnIncreaseAxisFonts.Tag = "31";
            btnIncreaseAxisFonts.Text = "Increase Axis Fonts";
            btnIncreaseAxisFonts.Click += btnIncreaseAxisFonts_Click;
            // 
            // btndecreaseAxisFonts
            // 
            btndecreaseAxisFonts.Name = "btndecreaseAxisFonts";
            btndecreaseAxisFonts.Size = new Size(212, 22);
            btndecreaseAxisFonts.Tag = "32";
            btndecreaseAxisFonts.Text = "Decrease Axis Fonts";
            btndecreaseAxisFonts.Click += btndecreaseAxisFonts_Click;
            // 
            // btnincreaseLegendFonts
            // 
            btnincreaseLegendFonts.Name = "btnincreaseLegendFonts";
            btnincreaseLegendFonts.Size = new Size(212, 22);
            btnincreaseLegendFonts.Tag = "33";
            btnincreaseLegendFonts.Text = "Increase Legend Fonts";
            btnincreaseLegendFonts.Click += btnincreaseLegendFonts_Click;
            // 
            // btndecreaseLegendFonts
            // 
            btndecreaseLegendFonts.Name = "btndecreaseLegendFonts";
            btndecreaseLegendFonts.Size = new Size(212, 22);
            btndecreaseLegendFonts.Tag = "34";
            btndecreaseLegendFonts.Text = "Decrease Legend Fonts";
            btndecreaseLegendFonts.Click += btndecreaseLegendFonts_Click;
            // 
            // btnSetting
            // 
            btnSetting.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSetting.Image = (Image)resources.GetObject("btnSetting.Image");
            btnSetting.ImageTransparentColor = Color.Magenta;
            btnSetting.Margin = new Padding(1);
            btnSetting.Name = "btnSetting";
            btnSetting.Size = new Size(24, 25);
            btnSetting.Text = "Chart Options";
            btnSetting.Click += btnSetting_Click;
            // 
            // btnApplyStyle
            // 
            btnApplyStyle.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnApplyStyle.Image = (Image)resources.GetObject("btnApplyStyle.Image");
            btnApplyStyle.ImageTransparentColor = Color.Magenta;
            btnApplyStyle.Name = "btnApplyStyle";
            btnApplyStyle.Size = new Size(24, 24);
            btnApplyStyle.Text = "Set default layout";
            btnApplyStyle.ToolTipText = "Set as default for all layouts";
            btnApplyStyle.Click += btnApplyStyle_Click;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(6, 27);
            // 
            // btnZoomExtents
            // 
            btnZoomExtents.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomExtents.Image = ((Image)(resources.GetObject("btnZoomExtents.Image")));
            btnZoomExtents.ImageTransparentColor = Color.Magenta;
            btnZoomExtents.Margin = new Padding(1);
            btnZoomExtents.Name = "btnZoomExtents";
            btnZoomExtents.Size = new Size(24, 25);
            btnZoomExtents.Text = "Zoom Extents";
            btnZoomExtents.Click += btnZoomExtents_Click;
            // 
            // btnZoomIn
            // 
            btnZoomIn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomIn.Image = ((Image)(resources.GetObject("btnZoomIn.Image")));
            btnZoomIn.ImageTransparentColor = Color.Magenta;
            btnZoomIn.Margin = new Padding(1);
            btnZoomIn.Name = "btnZoomIn";
            btnZoomIn.Size = new Size(24, 25);
            btnZoomIn.Text = "Zoom In";
            btnZoomIn.Click += btnZoomIn_Click;
            // 
            // btnZoomOut
            // 
            btnZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomOut.Image = ((Image)(resources.GetObject("btnZoomOut.Image")));
            btnZoomOut.ImageTransparentColor = Color.Magenta;
            btnZoomOut.Margin = new Padding(1);
            btnZoomOut.Name = "btnZoomOut";
            btnZoomOut.Size = new Size(24, 25);
            btnZoomOut.Text = "Zoom Out";
            btnZoomOut.Click += btnZoomOut_Click;
            // 
            // btnZoom
            // 
            btnZoom.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoom.Image = (Image)resources.GetObject("btnZoom.Image");
            btnZoom.ImageTransparentColor = Color.Magenta;
            btnZoom.Margin = new Padding(1);
            btnZoom.Name = "btnZoom";
            btnZoom.Size = new Size(24, 25);
            btnZoom.Tag = "1";
            btnZoom.Text = "Zoom";
            btnZoom.ToolTipText = "Zoom";
            btnZoom.Click += btnSelectObj_Click;
            // 
            // btnPan
            // 
            btnPan.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPan.Image = (Image)resources.GetObject("btnPan.Image");
            btnPan.ImageTransparentColor = Color.Magenta;
            btnPan.Margin = new Padding(1);
            btnPan.Name = "btnPan";
            btnPan.Size = new Size(24, 25);
            btnPan.Tag = "2";
            btnPan.Text = "Pan";
            btnPan.Click += btnSelectObj_Click;
            // 
            // btnSelectObj
            // 
            btnSelectObj.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSelectObj.Image = ((Image)(resources.GetObject("btnSelectObj.Image")));
            btnSelectObj.ImageTransparentColor = Color.Magenta;
            btnSelectObj.Margin = new Padding(1);
            btnSelectObj.Name = "btnSelectObj";
            btnSelectObj.Size = new Size(24, 25);
            btnSelectObj.Tag = "3";
            btnSelectObj.Text = "Select Object";
            btnSelectObj.Click += btnSelectObj_Click;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(6, 27);
            // 
            // btnMoveLeft
            // 
            btnMoveLeft.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMoveLeft.Image = ((Image)(resources.GetObject("btnMoveLeft.Image")));
            btnMoveLeft.ImageTransparentColor = Color.Magenta;
            btnMoveLeft.Margin = new Padding(1);
            btnMoveLeft.Name = "btnMoveLeft";
            btnMoveLeft.Size = new Size(24, 25);
            btnMoveLeft.Text = "Move Left";
            btnMoveLeft.Click += btnMoveLeft_Click;
            // 
            // btnMoveDown
            // 
            btnMoveDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMoveDown.Image = ((Image)(resources.GetObject("btnMoveDown.Image")));
            btnMoveDown.ImageTransparentColor = Color.Magenta;
            btnMoveDown.Margin = new Padding(1);
            btnMoveDown.Name = "btnMoveDown";
            btnMoveDown.Size = new Size(24, 25);
            btnMoveDown.Text = "Move Down";
            btnMoveDown.Click += btnMoveDown_Click;
            // 
            // btnMoveUp
            // 
            btnMoveUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMoveUp.Image = ((Image)(resources.GetObject("btnMoveUp.Image")));
            btnMoveUp.ImageTransparentColor = Color.Magenta;
            btnMoveUp.Margin = new Padding(1);
            btnMoveUp.Name = "btnMoveUp";
            btnMoveUp.Size = new Size(24, 25);
            btnMoveUp.Text = "Move Up";
            btnMoveUp.Click += btnMoveUp_Click;
            // 
            // btnMoveRight
            // 
            btnMoveRight.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMoveRight.Image = ((Image)(resources.GetObject("btnMoveRight.Image")));
            btnMoveRight.ImageTransparentColor = Color.Magenta;
            btnMoveRight.Margin = new Padding(1);
            btnMoveRight.Name = "btnMoveRight";
            btnMoveRight.Size = new Size(24, 25);
            btnMoveRight.Text = "Move Right";
            btnMoveRight.Click += btnMoveRight_Click;
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(6, 27);
            // 
            // btnPreviousInterval
            // 
            btnPreviousInterval.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPreviousInterval.Image = (Image)resources.GetObject("btnPreviousInterval.Image");
            btnPreviousInterval.ImageTransparentColor = Color.Magenta;
            btnPreviousInterval.Name = "btnPreviousInterval";
            btnPreviousInterval.Size = new Size(24, 24);
            btnPreviousInterval.Text = "Previous Interval Plot";
            btnPreviousInterval.Visible = false;
            btnPreviousInterval.Click += btnPreviousInterval_Click;
            // 
            // btnNextInterval
            // 
            btnNextInterval.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnNextInterval.Image = (Image)resources.GetObject("btnNextInterval.Image");
            btnNextInterval.ImageTransparentColor = Color.Magenta;
            btnNextInterval.Name = "btnNextInterval";
            btnNextInterval.Size = new Size(24, 24);
            btnNextInterval.Text = "Next Interval Plot";
            btnNextInterval.Visible = false;
            btnNextInterval.Click += btnNextInterval_Click;
            // 
            // txtCurPage
            // 
            txtCurPage.Name = "txtCurPage";
            txtCurPage.Size = new Size(30, 27);
            txtCurPage.Text = "1";
            txtCurPage.ToolTipText = "Curent Interval Plot";
            txtCurPage.Visible = false;
            txtCurPage.Leave += txtCurPage_Leave;
            txtCurPage.KeyDown += txtCurPage_KeyDown;
            // 
            // btnPreviousSeries
            // 
            btnPreviousSeries.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPreviousSeries.Image = (Image)resources.GetObject("btnPreviousSeries.Image");
            btnPreviousSeries.ImageTransparentColor = Color.Magenta;
            btnPreviousSeries.Margin = new Padding(1);
            btnPreviousSeries.Name = "btnPreviousSeries";
            btnPreviousSeries.Size = new Size(24, 25);
            btnPreviousSeries.Text = "Previous Calibration Plotting";
            btnPreviousSeries.Visible = false;
            btnPreviousSeries.Click += btnPreviousSeries_Click;
            // 
            // btnNextSeries
            // 
            btnNextSeries.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnNextSeries.Image = (Image)resources.GetObject("btnNextSeries.Image");
            btnNextSeries.ImageTransparentColor = Color.Magenta;
            btnNextSeries.Margin = new Padding(1);
            btnNextSeries.Name = "btnNextSeries";
            btnNextSeries.Size = new Size(24, 25);
            btnNextSeries.Text = "Next Calibration Plotting";
            btnNextSeries.Visible = false;
            btnNextSeries.Click += btnNextSeries_Click;
            // 
            // txtCurStation
            // 
            txtCurStation.Name = "txtCurStation";
            txtCurStation.Size = new Size(30, 27);
            txtCurStation.Text = "1";
            txtCurStation.ToolTipText = "Current Station";
            txtCurStation.Visible = false;
            txtCurStation.Leave += txtCurStation_Leave;
            txtCurStation.KeyDown += txtCurStation_KeyDown;
            // 
            // toolStripSeparator14
            // 
            toolStripSeparator14.Name = "toolStripSeparator14";
            toolStripSeparator14.Size = new Size(6, 27);
            // 
            // timeControl1
            // 
            timeControl1.BaseDate = new DateTime(0L);
            timeControl1.Dock = DockStyle.None;
            timeControl1.FileName = "";
            timeControl1.ImageScalingSize = new Size(20, 20);
            timeControl1.Index = 0;
            timeControl1.Label = "";
            timeControl1.Location = new Point(696, 0);
            timeControl1.Movable = false;
            timeControl1.Name = "timeControl1";
            timeControl1.Play = false;
            timeControl1.ShowGlobal = true;
            timeControl1.ShowReLoad = false;
            timeControl1.ShowSaveFile = false;
            timeControl1.Size = new Size(442, 28);
            timeControl1.TabIndex = 22;
            timeControl1.Times = null;
            timeControl1.ToFile = false;
            timeControl1.UseGlobal = true;
            // 
            // BottomToolStripPanel
            // 
            BottomToolStripPanel.Location = new Point(0, 0);
            BottomToolStripPanel.Name = "BottomToolStripPanel";
            BottomToolStripPanel.Orientation = Orientation.Horizontal;
            BottomToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            BottomToolStripPanel.Size = new Size(0, 0);
            // 
            // TopToolStripPanel
            // 
            TopToolStripPanel.Location = new Point(0, 0);
            TopToolStripPanel.Margin = new Padding(0, 2, 0, 2);
            TopToolStripPanel.Name = "TopToolStripPanel";
            TopToolStripPanel.Orientation = Orientation.Horizontal;
            TopToolStripPanel.Padding = new Padding(0, 2, 0, 2);
            TopToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            TopToolStripPanel.Size = new Size(0, 0);
            // 
            // RightToolStripPanel
            // 
            RightToolStripPanel.Location = new Point(0, 0);
            RightToolStripPanel.Name = "RightToolStripPanel";
            RightToolStripPanel.Orientation = Orientation.Horizontal;
            RightToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            RightToolStripPanel.Size = new Size(0, 0);
            // 
            // LeftToolStripPanel
            // 
            LeftToolStripPanel.Location = new Point(0, 0);
            LeftToolStripPanel.Name = "LeftToolStripPanel";
            LeftToolStripPanel.Orientation = Orientation.Horizontal;
            LeftToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            LeftToolStripPanel.Size = new Size(0, 0);
            // 
            // ContentPanel
            // 
            ContentPanel.Size = new Size(1134, 31);
            // 
            // frmPlotEEChart
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1284, 659);
            Controls.Add(panel2);
            Controls.Add(menuStrip1);
            Controls.Add(menuStrip2);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            KeyPreview = true;
            MainMenuStrip = menuStrip1;
            Margin = new Padding(4, 3, 4, 3);
            Name = "frmPlotEEChart";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Blank Plot";
            Activated += frm_PlotTimeSeries_Activated;
            FormClosed += frmPlotEEChart_FormClosed;
            Load += frm_PlotTimeSeries_Load;
            Shown += frm_PlotTimeSeries_Shown;
            KeyDown += frm_PlotTimeSeries_KeyDown;
            MouseDown += frmPlotEEChart_MouseDown;
            PreviewKeyDown += frm_PlotTimeSeries_PreviewKeyDown;
            Resize += frm_PlotTimeSeries_Resize;
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            menuStrip2.ResumeLayout(false);
            menuStrip2.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            panel2.ResumeLayout(false);
            EEChart1.ResumeLayout(false);
            EEChart1.PerformLayout();
            ((ISupportInitialize)picComment).EndInit();
            ((ISupportInitialize)picLegend).EndInit();
            toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            tspTSeries.ResumeLayout(false);
            tspTSeries.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
