/*
 * Builds the main window's menus, toolbars, layer panel and OpenGL 3.3 core view, then wires their
 * events to handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers.Controls;
using OpenTK.WinForms;

namespace GridPlus
{
    public partial class frmMain : Form
    {

        #region Form Behaviors

        /// <summary>
        /// Many menu items share a handler with a toolbar button, and each toolbar mode button
        /// calls btnSelect_Click with its own Tag string.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveProjectAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importCVLGridToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.importEFDCGridToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportJSONGrids = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.importGeoreferencedImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importOverlayToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.importSplinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importLabelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importCrossSectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importDEMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importScatterDataToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCVLGridToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportEFDCGridToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportJSONAllGrids = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToShapefileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToKMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportGraphicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuProjectSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.updateEFDCModelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateEFDCModelAndReturnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quitApplicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDrawNewSpline = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCreateGridFromSplines = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.updateEFDCModelToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.refineGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.coarsenGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orthogonalizeGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mergeTwoGridsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteSelectedGridBlockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.modifyIndexingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transposeIJIndicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipIIndicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipJIndicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateIndicesClockwiseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateIndicesCounterClockwiseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuShowGridProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.noneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orthogonalDeviationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cellAspectRatioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cellAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cellDXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cellDYToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bottomElevationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowGridLabels = new System.Windows.Forms.ToolStripMenuItem();
            this.noneToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cellLIndicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cellIJIndicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodalIJIndicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bottomElevationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridBathymetryInterpolationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createDEMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadOnlineBathymetryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageGeoreferencingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.coordinateConversionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unitConversionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseManagementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblUTMZone = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblUtmCoords = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblGeoCoords = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lbxLayers = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCollapse = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblObjectInfo = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblLayerInfo = new System.Windows.Forms.Label();
            this.ctlLegend = new EVRALIX.Common.SystemHelpers.Controls.EvralixControl();
            this.glControl1 = new OpenTK.WinForms.GLControl();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnNewPrj = new System.Windows.Forms.ToolStripButton();
            this.btnOpenPrj = new System.Windows.Forms.ToolStripButton();
            this.btnSavePrj = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnImport = new System.Windows.Forms.ToolStripDropDownButton();
            this.importCVLGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importEFDCGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.importImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importOverlayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importSplinesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.importLablesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importCrossSectionsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.importDEMToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.importScatterDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnExport = new System.Windows.Forms.ToolStripDropDownButton();
            this.exportCVLGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportEFDCGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToShapefileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToKMLToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnLayer = new System.Windows.Forms.ToolStripButton();
            this.btnViewExtent = new System.Windows.Forms.ToolStripButton();
            this.btnPrevView = new System.Windows.Forms.ToolStripButton();
            this.btnZoomRect = new System.Windows.Forms.ToolStripButton();
            this.btnPan = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSelect = new System.Windows.Forms.ToolStripButton();
            this.btnEdit = new System.Windows.Forms.ToolStripButton();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSelPoly = new System.Windows.Forms.ToolStripButton();
            this.btnPolyline = new System.Windows.Forms.ToolStripButton();
            this.btnSpline = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnUndo = new System.Windows.Forms.ToolStripButton();
            this.btnRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSpl2Grd = new System.Windows.Forms.ToolStripButton();
            this.btnRegularGrid = new System.Windows.Forms.ToolStripButton();
            this.btnRadialGrid = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRefine = new System.Windows.Forms.ToolStripButton();
            this.btnCoarsen = new System.Windows.Forms.ToolStripButton();
            this.btnOrtho = new System.Windows.Forms.ToolStripButton();
            this.btnMerge = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSettings = new System.Windows.Forms.ToolStripButton();
            this.btnMeasure = new System.Windows.Forms.ToolStripButton();
            this.btnFrameControls = new System.Windows.Forms.ToolStripButton();
            this.treeViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createNewSplineLayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createNewOverlayLayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.turnOnAllLayersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.turnOffAllLayersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.turnOnAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.turnOffAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.turnOffAllLayersExceptTheSelectedOneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripMenuItemUserGuide = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.treeViewContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.splinesToolStripMenuItem,
            this.mnuGrid,
            this.dataToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(5, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(1096, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newProjectToolStripMenuItem,
            this.openProjectToolStripMenuItem,
            this.saveProjectToolStripMenuItem,
            this.saveProjectAsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.toolStripSeparator9,
            this.mnuProjectSettings,
            this.toolStripMenuItem4,
            this.updateEFDCModelToolStripMenuItem,
            this.updateEFDCModelAndReturnToolStripMenuItem,
            this.quitApplicationToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newProjectToolStripMenuItem
            // 
            this.newProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newProjectToolStripMenuItem.Image")));
            this.newProjectToolStripMenuItem.Name = "newProjectToolStripMenuItem";
            this.newProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newProjectToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.newProjectToolStripMenuItem.Text = "&New Project";
            this.newProjectToolStripMenuItem.Click += new System.EventHandler(this.newProjectToolStripMenuItem_Click);
            // 
            // openProjectToolStripMenuItem
            // 
            this.openProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openProjectToolStripMenuItem.Image")));
            this.openProjectToolStripMenuItem.Name = "openProjectToolStripMenuItem";
            this.openProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openProjectToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.openProjectToolStripMenuItem.Text = "Open Project";
            this.openProjectToolStripMenuItem.Click += new System.EventHandler(this.openProjectToolStripMenuItem_Click);
            // 
            // saveProjectToolStripMenuItem
            // 
            this.saveProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveProjectToolStripMenuItem.Image")));
            this.saveProjectToolStripMenuItem.Name = "saveProjectToolStripMenuItem";
            this.saveProjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveProjectToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.saveProjectToolStripMenuItem.Text = "Save Project";
            this.saveProjectToolStripMenuItem.Click += new System.EventHandler(this.saveProjectToolStripMenuItem_Click);
            // 
            // saveProjectAsToolStripMenuItem
            // 
            this.saveProjectAsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveProjectAsToolStripMenuItem.Image")));
            this.saveProjectAsToolStripMenuItem.Name = "saveProjectAsToolStripMenuItem";
            this.saveProjectAsToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.saveProjectAsToolStripMenuItem.Text = "Save Project As ...";
            this.saveProjectAsToolStripMenuItem.Click += new System.EventHandler(this.saveProjectAsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(238, 6);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importCVLGridToolStripMenuItem1,
            this.importEFDCGridToolStripMenuItem1,
            this.mnuImportJSONGrids,
            this.toolStripMenuItem3,
            this.importGeoreferencedImageToolStripMenuItem,
            this.importOverlayToolStripMenuItem1,
            this.importSplinesToolStripMenuItem,
            this.importLabelsToolStripMenuItem,
            this.importCrossSectionsToolStripMenuItem,
            this.importDEMToolStripMenuItem,
            this.importScatterDataToolStripMenuItem1});
            this.importToolStripMenuItem.Image = global::GridPlus.Properties.Resources._510;
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.importToolStripMenuItem.Text = "Import";
            // 
            // importCVLGridToolStripMenuItem1
            // 
            this.importCVLGridToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._911;
            this.importCVLGridToolStripMenuItem1.Name = "importCVLGridToolStripMenuItem1";
            this.importCVLGridToolStripMenuItem1.Size = new System.Drawing.Size(239, 22);
            this.importCVLGridToolStripMenuItem1.Text = "Import Grid";
            this.importCVLGridToolStripMenuItem1.Click += new System.EventHandler(this.importCVLGridToolStripMenuItem1_Click);
            // 
            // importEFDCGridToolStripMenuItem1
            // 
            this.importEFDCGridToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._751;
            this.importEFDCGridToolStripMenuItem1.Name = "importEFDCGridToolStripMenuItem1";
            this.importEFDCGridToolStripMenuItem1.Size = new System.Drawing.Size(239, 22);
            this.importEFDCGridToolStripMenuItem1.Text = "Import EFDC Grid";
            this.importEFDCGridToolStripMenuItem1.Click += new System.EventHandler(this.importEFDCGridToolStripMenuItem1_Click);
            // 
            // mnuImportJSONGrids
            // 
            this.mnuImportJSONGrids.Name = "mnuImportJSONGrids";
            this.mnuImportJSONGrids.Size = new System.Drawing.Size(239, 22);
            this.mnuImportJSONGrids.Text = "Import Grids from JSON format";
            this.mnuImportJSONGrids.Click += new System.EventHandler(this.mnuImportJSONGrids_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(236, 6);
            // 
            // importGeoreferencedImageToolStripMenuItem
            // 
            this.importGeoreferencedImageToolStripMenuItem.Image = global::GridPlus.Properties.Resources._106;
            this.importGeoreferencedImageToolStripMenuItem.Name = "importGeoreferencedImageToolStripMenuItem";
            this.importGeoreferencedImageToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.importGeoreferencedImageToolStripMenuItem.Text = "Import Georeferenced Image";
            this.importGeoreferencedImageToolStripMenuItem.Click += new System.EventHandler(this.importImageToolStripMenuItem_Click);
            // 
            // importOverlayToolStripMenuItem1
            // 
            this.importOverlayToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._97;
            this.importOverlayToolStripMenuItem1.Name = "importOverlayToolStripMenuItem1";
            this.importOverlayToolStripMenuItem1.Size = new System.Drawing.Size(239, 22);
            this.importOverlayToolStripMenuItem1.Text = "Import Overlay";
            this.importOverlayToolStripMenuItem1.Click += new System.EventHandler(this.importOverlayToolStripMenuItem1_Click);
            // 
            // importSplinesToolStripMenuItem
            // 
            this.importSplinesToolStripMenuItem.Image = global::GridPlus.Properties.Resources._791;
            this.importSplinesToolStripMenuItem.Name = "importSplinesToolStripMenuItem";
            this.importSplinesToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.importSplinesToolStripMenuItem.Text = "Import Splines";
            this.importSplinesToolStripMenuItem.Click += new System.EventHandler(this.importSplinesToolStripMenuItem_Click);
            // 
            // importLabelsToolStripMenuItem
            // 
            this.importLabelsToolStripMenuItem.Image = global::GridPlus.Properties.Resources._108;
            this.importLabelsToolStripMenuItem.Name = "importLabelsToolStripMenuItem";
            this.importLabelsToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.importLabelsToolStripMenuItem.Text = "Import Labels";
            this.importLabelsToolStripMenuItem.Click += new System.EventHandler(this.importLabelsToolStripMenuItem_Click);
            // 
            // importCrossSectionsToolStripMenuItem
            // 
            this.importCrossSectionsToolStripMenuItem.Image = global::GridPlus.Properties.Resources._95;
            this.importCrossSectionsToolStripMenuItem.Name = "importCrossSectionsToolStripMenuItem";
            this.importCrossSectionsToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.importCrossSectionsToolStripMenuItem.Text = "Import Cross-Sections";
            this.importCrossSectionsToolStripMenuItem.Click += new System.EventHandler(this.importCrossSectionsToolStripMenuItem_Click);
            // 
            // importDEMToolStripMenuItem
            // 
            this.importDEMToolStripMenuItem.Image = global::GridPlus.Properties.Resources._991;
            this.importDEMToolStripMenuItem.Name = "importDEMToolStripMenuItem";
            this.importDEMToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.importDEMToolStripMenuItem.Text = "Import DEM";
            this.importDEMToolStripMenuItem.Click += new System.EventHandler(this.importDEMToolStripMenuItem_Click);
            // 
            // importScatterDataToolStripMenuItem1
            // 
            this.importScatterDataToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._841;
            this.importScatterDataToolStripMenuItem1.Name = "importScatterDataToolStripMenuItem1";
            this.importScatterDataToolStripMenuItem1.Size = new System.Drawing.Size(239, 22);
            this.importScatterDataToolStripMenuItem1.Text = "Import Scatter Data";
            this.importScatterDataToolStripMenuItem1.Click += new System.EventHandler(this.importScatterDataToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportCVLGridToolStripMenuItem1,
            this.exportEFDCGridToolStripMenuItem1,
            this.mnuExportJSONAllGrids,
            this.toolStripMenuItem8,
            this.exportToShapefileToolStripMenuItem,
            this.exportToKMLToolStripMenuItem,
            this.exportGraphicsToolStripMenuItem});
            this.exportToolStripMenuItem.Image = global::GridPlus.Properties.Resources._64;
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.exportToolStripMenuItem.Text = "Export";
            // 
            // exportCVLGridToolStripMenuItem1
            // 
            this.exportCVLGridToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._901;
            this.exportCVLGridToolStripMenuItem1.Name = "exportCVLGridToolStripMenuItem1";
            this.exportCVLGridToolStripMenuItem1.Size = new System.Drawing.Size(276, 22);
            this.exportCVLGridToolStripMenuItem1.Text = "Export Grid";
            this.exportCVLGridToolStripMenuItem1.Click += new System.EventHandler(this.ExportGridToolStripMenuItem_Click);
            // 
            // exportEFDCGridToolStripMenuItem1
            // 
            this.exportEFDCGridToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._741;
            this.exportEFDCGridToolStripMenuItem1.Name = "exportEFDCGridToolStripMenuItem1";
            this.exportEFDCGridToolStripMenuItem1.Size = new System.Drawing.Size(276, 22);
            this.exportEFDCGridToolStripMenuItem1.Text = "Export to EFDC";
            this.exportEFDCGridToolStripMenuItem1.Click += new System.EventHandler(this.exportEFDCGridToolStripMenuItem1_Click);
            // 
            // mnuExportJSONAllGrids
            // 
            this.mnuExportJSONAllGrids.Name = "mnuExportJSONAllGrids";
            this.mnuExportJSONAllGrids.Size = new System.Drawing.Size(276, 22);
            this.mnuExportJSONAllGrids.Text = "Export All Visible Grids to JSON format";
            this.mnuExportJSONAllGrids.Click += new System.EventHandler(this.mnuExportJSONAllGrids_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(273, 6);
            // 
            // exportToShapefileToolStripMenuItem
            // 
            this.exportToShapefileToolStripMenuItem.Image = global::GridPlus.Properties.Resources._104;
            this.exportToShapefileToolStripMenuItem.Name = "exportToShapefileToolStripMenuItem";
            this.exportToShapefileToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
            this.exportToShapefileToolStripMenuItem.Text = "Export To Shapefile";
            this.exportToShapefileToolStripMenuItem.Click += new System.EventHandler(this.exportToShapefileToolStripMenuItem_Click);
            // 
            // exportToKMLToolStripMenuItem
            // 
            this.exportToKMLToolStripMenuItem.Image = global::GridPlus.Properties.Resources._103;
            this.exportToKMLToolStripMenuItem.Name = "exportToKMLToolStripMenuItem";
            this.exportToKMLToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
            this.exportToKMLToolStripMenuItem.Text = "Export To KML";
            this.exportToKMLToolStripMenuItem.Click += new System.EventHandler(this.exportToKMLToolStripMenuItem_Click);
            // 
            // exportGraphicsToolStripMenuItem
            // 
            this.exportGraphicsToolStripMenuItem.Image = global::GridPlus.Properties.Resources._111;
            this.exportGraphicsToolStripMenuItem.Name = "exportGraphicsToolStripMenuItem";
            this.exportGraphicsToolStripMenuItem.Size = new System.Drawing.Size(276, 22);
            this.exportGraphicsToolStripMenuItem.Text = "Export Graphics";
            this.exportGraphicsToolStripMenuItem.Click += new System.EventHandler(this.exportGraphicsToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(238, 6);
            // 
            // mnuProjectSettings
            // 
            this.mnuProjectSettings.Image = global::GridPlus.Properties.Resources._101;
            this.mnuProjectSettings.Name = "mnuProjectSettings";
            this.mnuProjectSettings.Size = new System.Drawing.Size(241, 22);
            this.mnuProjectSettings.Text = "Project Settings";
            this.mnuProjectSettings.Click += new System.EventHandler(this.mnuCoordinateProjection_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(238, 6);
            // 
            // updateEFDCModelToolStripMenuItem
            // 
            this.updateEFDCModelToolStripMenuItem.Image = global::GridPlus.Properties.Resources._73;
            this.updateEFDCModelToolStripMenuItem.Name = "updateEFDCModelToolStripMenuItem";
            this.updateEFDCModelToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.updateEFDCModelToolStripMenuItem.Text = "Update EFDC Model";
            this.updateEFDCModelToolStripMenuItem.Visible = false;
            this.updateEFDCModelToolStripMenuItem.Click += new System.EventHandler(this.mnuUpdateModelEFDC);
            // 
            // updateEFDCModelAndReturnToolStripMenuItem
            // 
            this.updateEFDCModelAndReturnToolStripMenuItem.Image = global::GridPlus.Properties.Resources._76;
            this.updateEFDCModelAndReturnToolStripMenuItem.Name = "updateEFDCModelAndReturnToolStripMenuItem";
            this.updateEFDCModelAndReturnToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.updateEFDCModelAndReturnToolStripMenuItem.Text = "Update EFDC Model and Return";
            this.updateEFDCModelAndReturnToolStripMenuItem.Visible = false;
            this.updateEFDCModelAndReturnToolStripMenuItem.Click += new System.EventHandler(this.mnuUpdateModelEFDCandQuit);
            // 
            // quitApplicationToolStripMenuItem
            // 
            this.quitApplicationToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("quitApplicationToolStripMenuItem.Image")));
            this.quitApplicationToolStripMenuItem.Name = "quitApplicationToolStripMenuItem";
            this.quitApplicationToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
            this.quitApplicationToolStripMenuItem.Text = "Quit Application";
            this.quitApplicationToolStripMenuItem.Click += new System.EventHandler(this.quitApplicationToolStripMenuItem_Click);
            // 
            // splinesToolStripMenuItem
            // 
            this.splinesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDrawNewSpline,
            this.mnuCreateGridFromSplines});
            this.splinesToolStripMenuItem.Name = "splinesToolStripMenuItem";
            this.splinesToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.splinesToolStripMenuItem.Text = "&Splines";
            // 
            // mnuDrawNewSpline
            // 
            this.mnuDrawNewSpline.Image = ((System.Drawing.Image)(resources.GetObject("mnuDrawNewSpline.Image")));
            this.mnuDrawNewSpline.Name = "mnuDrawNewSpline";
            this.mnuDrawNewSpline.Size = new System.Drawing.Size(202, 22);
            this.mnuDrawNewSpline.Tag = "21";
            this.mnuDrawNewSpline.Text = "Draw a New Spline";
            this.mnuDrawNewSpline.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // mnuCreateGridFromSplines
            // 
            this.mnuCreateGridFromSplines.Image = global::GridPlus.Properties.Resources._102;
            this.mnuCreateGridFromSplines.Name = "mnuCreateGridFromSplines";
            this.mnuCreateGridFromSplines.Size = new System.Drawing.Size(202, 22);
            this.mnuCreateGridFromSplines.Text = "Create Grid from Splines";
            this.mnuCreateGridFromSplines.Click += new System.EventHandler(this.GenerateCurvilinearGrid_Click);
            // 
            // mnuGrid
            // 
            this.mnuGrid.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateEFDCModelToolStripMenuItem1,
            this.refineGridToolStripMenuItem,
            this.coarsenGridToolStripMenuItem,
            this.orthogonalizeGridToolStripMenuItem,
            this.mergeTwoGridsToolStripMenuItem,
            this.toolStripMenuItem7,
            this.deleteSelectedGridBlockToolStripMenuItem,
            this.toolStripMenuItem5,
            this.modifyIndexingToolStripMenuItem,
            this.toolStripMenuItem6,
            this.mnuShowGridProperties,
            this.mnuShowGridLabels});
            this.mnuGrid.Name = "mnuGrid";
            this.mnuGrid.Size = new System.Drawing.Size(41, 20);
            this.mnuGrid.Text = "&Grid";
            // 
            // updateEFDCModelToolStripMenuItem1
            // 
            this.updateEFDCModelToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._73;
            this.updateEFDCModelToolStripMenuItem1.Name = "updateEFDCModelToolStripMenuItem1";
            this.updateEFDCModelToolStripMenuItem1.Size = new System.Drawing.Size(211, 22);
            this.updateEFDCModelToolStripMenuItem1.Text = "Update EFDC Model";
            this.updateEFDCModelToolStripMenuItem1.Visible = false;
            this.updateEFDCModelToolStripMenuItem1.Click += new System.EventHandler(this.mnuUpdateModelEFDC);
            // 
            // refineGridToolStripMenuItem
            // 
            this.refineGridToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("refineGridToolStripMenuItem.Image")));
            this.refineGridToolStripMenuItem.Name = "refineGridToolStripMenuItem";
            this.refineGridToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.refineGridToolStripMenuItem.Text = "Refine Grid";
            this.refineGridToolStripMenuItem.Click += new System.EventHandler(this.RefineGridBlock_Click);
            // 
            // coarsenGridToolStripMenuItem
            // 
            this.coarsenGridToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("coarsenGridToolStripMenuItem.Image")));
            this.coarsenGridToolStripMenuItem.Name = "coarsenGridToolStripMenuItem";
            this.coarsenGridToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.coarsenGridToolStripMenuItem.Text = "Coarsen Grid";
            this.coarsenGridToolStripMenuItem.Click += new System.EventHandler(this.CoarsenGridBlock_Click);
            // 
            // orthogonalizeGridToolStripMenuItem
            // 
            this.orthogonalizeGridToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("orthogonalizeGridToolStripMenuItem.Image")));
            this.orthogonalizeGridToolStripMenuItem.Name = "orthogonalizeGridToolStripMenuItem";
            this.orthogonalizeGridToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.orthogonalizeGridToolStripMenuItem.Text = "Orthogonalize Grid";
            this.orthogonalizeGridToolStripMenuItem.Click += new System.EventHandler(this.OrthogonalizeGridBlock_Click);
            // 
            // mergeTwoGridsToolStripMenuItem
            // 
            this.mergeTwoGridsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mergeTwoGridsToolStripMenuItem.Image")));
            this.mergeTwoGridsToolStripMenuItem.Name = "mergeTwoGridsToolStripMenuItem";
            this.mergeTwoGridsToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.mergeTwoGridsToolStripMenuItem.Text = "Merge Two Grids";
            this.mergeTwoGridsToolStripMenuItem.Click += new System.EventHandler(this.ConnectGrids_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(208, 6);
            // 
            // deleteSelectedGridBlockToolStripMenuItem
            // 
            this.deleteSelectedGridBlockToolStripMenuItem.Image = global::GridPlus.Properties.Resources._62;
            this.deleteSelectedGridBlockToolStripMenuItem.Name = "deleteSelectedGridBlockToolStripMenuItem";
            this.deleteSelectedGridBlockToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.deleteSelectedGridBlockToolStripMenuItem.Text = "Delete Selected Grid Block";
            this.deleteSelectedGridBlockToolStripMenuItem.Click += new System.EventHandler(this.DeleteGridBlock_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(208, 6);
            // 
            // modifyIndexingToolStripMenuItem
            // 
            this.modifyIndexingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.transposeIJIndicesToolStripMenuItem,
            this.flipIIndicesToolStripMenuItem,
            this.flipJIndicesToolStripMenuItem,
            this.rotateIndicesClockwiseToolStripMenuItem,
            this.rotateIndicesCounterClockwiseToolStripMenuItem});
            this.modifyIndexingToolStripMenuItem.Image = global::GridPlus.Properties.Resources._63;
            this.modifyIndexingToolStripMenuItem.Name = "modifyIndexingToolStripMenuItem";
            this.modifyIndexingToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.modifyIndexingToolStripMenuItem.Tag = "2";
            this.modifyIndexingToolStripMenuItem.Text = "Modify Indexing";
            // 
            // transposeIJIndicesToolStripMenuItem
            // 
            this.transposeIJIndicesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("transposeIJIndicesToolStripMenuItem.Image")));
            this.transposeIJIndicesToolStripMenuItem.Name = "transposeIJIndicesToolStripMenuItem";
            this.transposeIJIndicesToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.transposeIJIndicesToolStripMenuItem.Tag = "0";
            this.transposeIJIndicesToolStripMenuItem.Text = "Transpose I - J Indices";
            this.transposeIJIndicesToolStripMenuItem.Click += new System.EventHandler(this.ModifyGridIndexing_Click);
            // 
            // flipIIndicesToolStripMenuItem
            // 
            this.flipIIndicesToolStripMenuItem.Image = global::GridPlus.Properties.Resources._39;
            this.flipIIndicesToolStripMenuItem.Name = "flipIIndicesToolStripMenuItem";
            this.flipIIndicesToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.flipIIndicesToolStripMenuItem.Tag = "1";
            this.flipIIndicesToolStripMenuItem.Text = "Flip I Indices";
            this.flipIIndicesToolStripMenuItem.Click += new System.EventHandler(this.ModifyGridIndexing_Click);
            // 
            // flipJIndicesToolStripMenuItem
            // 
            this.flipJIndicesToolStripMenuItem.Image = global::GridPlus.Properties.Resources._40;
            this.flipJIndicesToolStripMenuItem.Name = "flipJIndicesToolStripMenuItem";
            this.flipJIndicesToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.flipJIndicesToolStripMenuItem.Tag = "2";
            this.flipJIndicesToolStripMenuItem.Text = "Flip J Indices";
            this.flipJIndicesToolStripMenuItem.Click += new System.EventHandler(this.ModifyGridIndexing_Click);
            // 
            // rotateIndicesClockwiseToolStripMenuItem
            // 
            this.rotateIndicesClockwiseToolStripMenuItem.Image = global::GridPlus.Properties.Resources._41;
            this.rotateIndicesClockwiseToolStripMenuItem.Name = "rotateIndicesClockwiseToolStripMenuItem";
            this.rotateIndicesClockwiseToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.rotateIndicesClockwiseToolStripMenuItem.Tag = "3";
            this.rotateIndicesClockwiseToolStripMenuItem.Text = "Rotate Indices Clockwise";
            this.rotateIndicesClockwiseToolStripMenuItem.Click += new System.EventHandler(this.ModifyGridIndexing_Click);
            // 
            // rotateIndicesCounterClockwiseToolStripMenuItem
            // 
            this.rotateIndicesCounterClockwiseToolStripMenuItem.Image = global::GridPlus.Properties.Resources._42;
            this.rotateIndicesCounterClockwiseToolStripMenuItem.Name = "rotateIndicesCounterClockwiseToolStripMenuItem";
            this.rotateIndicesCounterClockwiseToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.rotateIndicesCounterClockwiseToolStripMenuItem.Tag = "4";
            this.rotateIndicesCounterClockwiseToolStripMenuItem.Text = "Rotate Indices Counter-Clockwise";
            this.rotateIndicesCounterClockwiseToolStripMenuItem.Click += new System.EventHandler(this.ModifyGridIndexing_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(208, 6);
            // 
            // mnuShowGridProperties
            // 
            this.mnuShowGridProperties.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem,
            this.orthogonalDeviationToolStripMenuItem,
            this.cellAspectRatioToolStripMenuItem,
            this.cellAreaToolStripMenuItem,
            this.cellDXToolStripMenuItem,
            this.cellDYToolStripMenuItem,
            this.bottomElevationToolStripMenuItem});
            this.mnuShowGridProperties.Image = ((System.Drawing.Image)(resources.GetObject("mnuShowGridProperties.Image")));
            this.mnuShowGridProperties.Name = "mnuShowGridProperties";
            this.mnuShowGridProperties.Size = new System.Drawing.Size(211, 22);
            this.mnuShowGridProperties.Text = "Show Grid Properties";
            // 
            // noneToolStripMenuItem
            // 
            this.noneToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("noneToolStripMenuItem.Image")));
            this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
            this.noneToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.noneToolStripMenuItem.Tag = "0";
            this.noneToolStripMenuItem.Text = "None";
            this.noneToolStripMenuItem.Click += new System.EventHandler(this.ShowGridProperties_Click);
            // 
            // orthogonalDeviationToolStripMenuItem
            // 
            this.orthogonalDeviationToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("orthogonalDeviationToolStripMenuItem.Image")));
            this.orthogonalDeviationToolStripMenuItem.Name = "orthogonalDeviationToolStripMenuItem";
            this.orthogonalDeviationToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.orthogonalDeviationToolStripMenuItem.Tag = "1";
            this.orthogonalDeviationToolStripMenuItem.Text = "Orthogonal Deviation";
            this.orthogonalDeviationToolStripMenuItem.Click += new System.EventHandler(this.ShowGridProperties_Click);
            // 
            // cellAspectRatioToolStripMenuItem
            // 
            this.cellAspectRatioToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cellAspectRatioToolStripMenuItem.Image")));
            this.cellAspectRatioToolStripMenuItem.Name = "cellAspectRatioToolStripMenuItem";
            this.cellAspectRatioToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.cellAspectRatioToolStripMenuItem.Tag = "2";
            this.cellAspectRatioToolStripMenuItem.Text = "Cell Aspect Ratio";
            this.cellAspectRatioToolStripMenuItem.Click += new System.EventHandler(this.ShowGridProperties_Click);
            // 
            // cellAreaToolStripMenuItem
            // 
            this.cellAreaToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cellAreaToolStripMenuItem.Image")));
            this.cellAreaToolStripMenuItem.Name = "cellAreaToolStripMenuItem";
            this.cellAreaToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.cellAreaToolStripMenuItem.Tag = "3";
            this.cellAreaToolStripMenuItem.Text = "Cell Area";
            this.cellAreaToolStripMenuItem.Click += new System.EventHandler(this.ShowGridProperties_Click);
            // 
            // cellDXToolStripMenuItem
            // 
            this.cellDXToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cellDXToolStripMenuItem.Image")));
            this.cellDXToolStripMenuItem.Name = "cellDXToolStripMenuItem";
            this.cellDXToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.cellDXToolStripMenuItem.Tag = "4";
            this.cellDXToolStripMenuItem.Text = "Cell DX";
            this.cellDXToolStripMenuItem.Click += new System.EventHandler(this.ShowGridProperties_Click);
            // 
            // cellDYToolStripMenuItem
            // 
            this.cellDYToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cellDYToolStripMenuItem.Image")));
            this.cellDYToolStripMenuItem.Name = "cellDYToolStripMenuItem";
            this.cellDYToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.cellDYToolStripMenuItem.Tag = "5";
            this.cellDYToolStripMenuItem.Text = "Cell DY";
            this.cellDYToolStripMenuItem.Click += new System.EventHandler(this.ShowGridProperties_Click);
            // 
            // bottomElevationToolStripMenuItem
            // 
            this.bottomElevationToolStripMenuItem.Image = global::GridPlus.Properties.Resources._86;
            this.bottomElevationToolStripMenuItem.Name = "bottomElevationToolStripMenuItem";
            this.bottomElevationToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.bottomElevationToolStripMenuItem.Tag = "6";
            this.bottomElevationToolStripMenuItem.Text = "Bottom Elevation";
            this.bottomElevationToolStripMenuItem.Click += new System.EventHandler(this.ShowGridProperties_Click);
            // 
            // mnuShowGridLabels
            // 
            this.mnuShowGridLabels.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem1,
            this.cellLIndicesToolStripMenuItem,
            this.cellIJIndicesToolStripMenuItem,
            this.nodalIJIndicesToolStripMenuItem,
            this.bottomElevationToolStripMenuItem1});
            this.mnuShowGridLabels.Image = global::GridPlus.Properties.Resources._56;
            this.mnuShowGridLabels.Name = "mnuShowGridLabels";
            this.mnuShowGridLabels.Size = new System.Drawing.Size(211, 22);
            this.mnuShowGridLabels.Text = "Show Grid Labels";
            // 
            // noneToolStripMenuItem1
            // 
            this.noneToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("noneToolStripMenuItem1.Image")));
            this.noneToolStripMenuItem1.Name = "noneToolStripMenuItem1";
            this.noneToolStripMenuItem1.Size = new System.Drawing.Size(165, 22);
            this.noneToolStripMenuItem1.Tag = "0";
            this.noneToolStripMenuItem1.Text = "None";
            this.noneToolStripMenuItem1.Click += new System.EventHandler(this.ShowGridLabels_Click);
            // 
            // cellLIndicesToolStripMenuItem
            // 
            this.cellLIndicesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cellLIndicesToolStripMenuItem.Image")));
            this.cellLIndicesToolStripMenuItem.Name = "cellLIndicesToolStripMenuItem";
            this.cellLIndicesToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.cellLIndicesToolStripMenuItem.Tag = "1";
            this.cellLIndicesToolStripMenuItem.Text = "Cell L Index";
            this.cellLIndicesToolStripMenuItem.Click += new System.EventHandler(this.ShowGridLabels_Click);
            // 
            // cellIJIndicesToolStripMenuItem
            // 
            this.cellIJIndicesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cellIJIndicesToolStripMenuItem.Image")));
            this.cellIJIndicesToolStripMenuItem.Name = "cellIJIndicesToolStripMenuItem";
            this.cellIJIndicesToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.cellIJIndicesToolStripMenuItem.Tag = "2";
            this.cellIJIndicesToolStripMenuItem.Text = "Cell I,J Indices";
            this.cellIJIndicesToolStripMenuItem.Click += new System.EventHandler(this.ShowGridLabels_Click);
            // 
            // nodalIJIndicesToolStripMenuItem
            // 
            this.nodalIJIndicesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("nodalIJIndicesToolStripMenuItem.Image")));
            this.nodalIJIndicesToolStripMenuItem.Name = "nodalIJIndicesToolStripMenuItem";
            this.nodalIJIndicesToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.nodalIJIndicesToolStripMenuItem.Tag = "3";
            this.nodalIJIndicesToolStripMenuItem.Text = "Nodal I,J Indices";
            this.nodalIJIndicesToolStripMenuItem.Click += new System.EventHandler(this.ShowGridLabels_Click);
            // 
            // bottomElevationToolStripMenuItem1
            // 
            this.bottomElevationToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._83;
            this.bottomElevationToolStripMenuItem1.Name = "bottomElevationToolStripMenuItem1";
            this.bottomElevationToolStripMenuItem1.Size = new System.Drawing.Size(165, 22);
            this.bottomElevationToolStripMenuItem1.Tag = "4";
            this.bottomElevationToolStripMenuItem1.Text = "Bottom Elevation";
            this.bottomElevationToolStripMenuItem1.Click += new System.EventHandler(this.ShowGridLabels_Click);
            // 
            // dataToolStripMenuItem
            // 
            this.dataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gridBathymetryInterpolationToolStripMenuItem,
            this.createDEMToolStripMenuItem,
            this.downloadOnlineBathymetryToolStripMenuItem});
            this.dataToolStripMenuItem.Name = "dataToolStripMenuItem";
            this.dataToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.dataToolStripMenuItem.Text = "&Data";
            // 
            // gridBathymetryInterpolationToolStripMenuItem
            // 
            this.gridBathymetryInterpolationToolStripMenuItem.Image = global::GridPlus.Properties.Resources._87;
            this.gridBathymetryInterpolationToolStripMenuItem.Name = "gridBathymetryInterpolationToolStripMenuItem";
            this.gridBathymetryInterpolationToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.gridBathymetryInterpolationToolStripMenuItem.Text = "Grid Bathymetry Interpolation";
            this.gridBathymetryInterpolationToolStripMenuItem.Click += new System.EventHandler(this.interpolateBathymetryToolStripMenuItem_Click);
            // 
            // createDEMToolStripMenuItem
            // 
            this.createDEMToolStripMenuItem.Image = global::GridPlus.Properties.Resources._88;
            this.createDEMToolStripMenuItem.Name = "createDEMToolStripMenuItem";
            this.createDEMToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.createDEMToolStripMenuItem.Text = "Create DEM Layer";
            this.createDEMToolStripMenuItem.Click += new System.EventHandler(this.createDEMToolStripMenuItem_Click);
            // 
            // downloadOnlineBathymetryToolStripMenuItem
            // 
            this.downloadOnlineBathymetryToolStripMenuItem.Image = global::GridPlus.Properties.Resources._110;
            this.downloadOnlineBathymetryToolStripMenuItem.Name = "downloadOnlineBathymetryToolStripMenuItem";
            this.downloadOnlineBathymetryToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.downloadOnlineBathymetryToolStripMenuItem.Text = "Download Online Bathymetry";
            this.downloadOnlineBathymetryToolStripMenuItem.Click += new System.EventHandler(this.downloadOnlineBathymetryToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.imageGeoreferencingToolStripMenuItem,
            this.coordinateConversionToolStripMenuItem,
            this.unitConversionToolStripMenuItem,
            this.toolStripMenuItem12,
            this.settingsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // imageGeoreferencingToolStripMenuItem
            // 
            this.imageGeoreferencingToolStripMenuItem.Image = global::GridPlus.Properties.Resources._139;
            this.imageGeoreferencingToolStripMenuItem.Name = "imageGeoreferencingToolStripMenuItem";
            this.imageGeoreferencingToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.imageGeoreferencingToolStripMenuItem.Text = "Image Georeferencing";
            this.imageGeoreferencingToolStripMenuItem.Click += new System.EventHandler(this.imageGeoreferencingToolStripMenuItem_Click);
            // 
            // coordinateConversionToolStripMenuItem
            // 
            this.coordinateConversionToolStripMenuItem.Image = global::GridPlus.Properties.Resources._164;
            this.coordinateConversionToolStripMenuItem.Name = "coordinateConversionToolStripMenuItem";
            this.coordinateConversionToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.coordinateConversionToolStripMenuItem.Text = "Coordinate Conversion";
            this.coordinateConversionToolStripMenuItem.Click += new System.EventHandler(this.coordinateConversionToolStripMenuItem_Click);
            // 
            // unitConversionToolStripMenuItem
            // 
            this.unitConversionToolStripMenuItem.Image = global::GridPlus.Properties.Resources._165;
            this.unitConversionToolStripMenuItem.Name = "unitConversionToolStripMenuItem";
            this.unitConversionToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.unitConversionToolStripMenuItem.Text = "Unit Conversion";
            this.unitConversionToolStripMenuItem.Click += new System.EventHandler(this.unitConversionToolStripMenuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(193, 6);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Image = global::GridPlus.Properties.Resources._101;
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.settingsToolStripMenuItem.Text = "Project Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.toolStripMenuItemUserGuide,
            this.licenseManagementToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.aboutToolStripMenuItem.Text = "&About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click_1);
            // 
            // licenseManagementToolStripMenuItem
            // 
            this.licenseManagementToolStripMenuItem.Name = "licenseManagementToolStripMenuItem";
            this.licenseManagementToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.licenseManagementToolStripMenuItem.Text = "&License Management";
            this.licenseManagementToolStripMenuItem.Click += new System.EventHandler(this.licenseManagementToolStripMenuItem_Click_1);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblMode,
            this.lblStatus,
            this.lblUTMZone,
            this.lblUtmCoords,
            this.toolStripStatusLabel2,
            this.lblGeoCoords,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 523);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 12, 0);
            this.statusStrip1.Size = new System.Drawing.Size(1096, 30);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblMode
            // 
            this.lblMode.AutoSize = false;
            this.lblMode.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblMode.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(180, 25);
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStatus
            // 
            this.lblStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblStatus.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(867, 25);
            this.lblStatus.Spring = true;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUTMZone
            // 
            this.lblUTMZone.AutoSize = false;
            this.lblUTMZone.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblUTMZone.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblUTMZone.Name = "lblUTMZone";
            this.lblUTMZone.Size = new System.Drawing.Size(10, 25);
            // 
            // lblUtmCoords
            // 
            this.lblUtmCoords.AutoSize = false;
            this.lblUtmCoords.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblUtmCoords.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblUtmCoords.Name = "lblUtmCoords";
            this.lblUtmCoords.Size = new System.Drawing.Size(2, 25);
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabel2.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(55, 25);
            this.toolStripStatusLabel2.Text = "Lon/Lat:";
            this.toolStripStatusLabel2.Visible = false;
            // 
            // lblGeoCoords
            // 
            this.lblGeoCoords.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblGeoCoords.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblGeoCoords.Name = "lblGeoCoords";
            this.lblGeoCoords.Size = new System.Drawing.Size(4, 25);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoSize = false;
            this.toolStripStatusLabel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabel1.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(20, 25);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1096, 468);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 24);
            this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(1096, 499);
            this.toolStripContainer1.TabIndex = 2;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.ctlLegend);
            this.splitContainer1.Panel2.Controls.Add(this.glControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1096, 468);
            this.splitContainer1.SplitterDistance = 202;
            this.splitContainer1.TabIndex = 3;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.panel2);
            this.splitContainer2.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainer2.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer2.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer2.Size = new System.Drawing.Size(200, 466);
            this.splitContainer2.SplitterDistance = 220;
            this.splitContainer2.SplitterWidth = 5;
            this.splitContainer2.TabIndex = 82;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lbxLayers);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 28);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(200, 192);
            this.panel2.TabIndex = 81;
            // 
            // lbxLayers
            // 
            this.lbxLayers.AllowDrop = true;
            this.lbxLayers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxLayers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lbxLayers.FormattingEnabled = true;
            this.lbxLayers.Location = new System.Drawing.Point(0, 0);
            this.lbxLayers.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lbxLayers.Name = "lbxLayers";
            this.lbxLayers.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxLayers.Size = new System.Drawing.Size(200, 192);
            this.lbxLayers.TabIndex = 0;
            this.lbxLayers.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbxLayers_DrawItem);
            this.lbxLayers.SelectedIndexChanged += new System.EventHandler(this.lbxLayers_SelectedIndexChanged);
            this.lbxLayers.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbxLayers_DragDrop);
            this.lbxLayers.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbxLayers_DragEnter);
            this.lbxLayers.DragOver += new System.Windows.Forms.DragEventHandler(this.lbxLayers_DragOver);
            this.lbxLayers.DragLeave += new System.EventHandler(this.lbxLayers_DragLeave);
            this.lbxLayers.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lbxLayers_KeyPress);
            this.lbxLayers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbxLayers_MouseDown);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCollapse);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 28);
            this.panel1.TabIndex = 0;
            // 
            // btnCollapse
            // 
            this.btnCollapse.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCollapse.Location = new System.Drawing.Point(170, 0);
            this.btnCollapse.Margin = new System.Windows.Forms.Padding(2);
            this.btnCollapse.Name = "btnCollapse";
            this.btnCollapse.Size = new System.Drawing.Size(30, 28);
            this.btnCollapse.TabIndex = 0;
            this.btnCollapse.Text = "«";
            this.btnCollapse.UseVisualStyleBackColor = true;
            this.btnCollapse.Click += new System.EventHandler(this.btnLayer_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblObjectInfo);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 75);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(200, 166);
            this.groupBox2.TabIndex = 81;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Selected Object";
            // 
            // lblObjectInfo
            // 
            this.lblObjectInfo.AutoSize = true;
            this.lblObjectInfo.BackColor = System.Drawing.SystemColors.Window;
            this.lblObjectInfo.Location = new System.Drawing.Point(9, 17);
            this.lblObjectInfo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblObjectInfo.Name = "lblObjectInfo";
            this.lblObjectInfo.Size = new System.Drawing.Size(38, 15);
            this.lblObjectInfo.TabIndex = 81;
            this.lblObjectInfo.Text = "label1";
            this.lblObjectInfo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblLayerInfo_MouseClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblLayerInfo);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(200, 75);
            this.groupBox1.TabIndex = 81;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Selected Layer";
            // 
            // lblLayerInfo
            // 
            this.lblLayerInfo.AutoSize = true;
            this.lblLayerInfo.BackColor = System.Drawing.SystemColors.Window;
            this.lblLayerInfo.Location = new System.Drawing.Point(9, 17);
            this.lblLayerInfo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLayerInfo.Name = "lblLayerInfo";
            this.lblLayerInfo.Size = new System.Drawing.Size(38, 15);
            this.lblLayerInfo.TabIndex = 81;
            this.lblLayerInfo.Text = "label1";
            this.lblLayerInfo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblLayerInfo_MouseClick);
            // 
            // ctlLegend
            // 
            this.ctlLegend.Button = null;
            this.ctlLegend.Caption = null;
            this.ctlLegend.ChangeMode = 0;
            this.ctlLegend.Data = null;
            this.ctlLegend.Location = new System.Drawing.Point(142, 133);
            this.ctlLegend.Margin = new System.Windows.Forms.Padding(2);
            this.ctlLegend.Name = "ctlLegend";
            this.ctlLegend.Resizable = true;
            this.ctlLegend.Size = new System.Drawing.Size(155, 113);
            this.ctlLegend.Source = null;
            this.ctlLegend.TabIndex = 13;
            this.ctlLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.ctlLegend_Paint);
            this.ctlLegend.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ctlLegend_MouseMove);
            // 
            // glControl1
            // 
            this.glControl1.API = OpenTK.Windowing.Common.ContextAPI.OpenGL;
            this.glControl1.APIVersion = new System.Version(3, 3, 0, 0);
            this.glControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.glControl1.Flags = OpenTK.Windowing.Common.ContextFlags.Default;
            this.glControl1.IsEventDriven = true;
            this.glControl1.Location = new System.Drawing.Point(0, 0);
            this.glControl1.Name = "glControl1";
            this.glControl1.Profile = OpenTK.Windowing.Common.ContextProfile.Core;
            this.glControl1.Size = new System.Drawing.Size(888, 466);
            this.glControl1.TabIndex = 14;
            this.glControl1.Text = "glControl1";
            this.glControl1.Load += new System.EventHandler(this.glControl_Load);
            this.glControl1.DragDrop += new System.Windows.Forms.DragEventHandler(this.glControl1_DragDrop);
            this.glControl1.DragEnter += new System.Windows.Forms.DragEventHandler(this.glControl1_DragEnter);
            this.glControl1.DragOver += new System.Windows.Forms.DragEventHandler(this.glControl1_DragOver);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl_Paint);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            this.glControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.glControl_MouseDown);
            this.glControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.glControl_MouseMove);
            this.glControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.glControl_MouseUp);
            this.glControl1.Resize += new System.EventHandler(this.glControl_Resize);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNewPrj,
            this.btnOpenPrj,
            this.btnSavePrj,
            this.toolStripSeparator1,
            this.btnImport,
            this.btnExport,
            this.toolStripSeparator2,
            this.btnLayer,
            this.btnViewExtent,
            this.btnPrevView,
            this.btnZoomRect,
            this.btnPan,
            this.toolStripSeparator3,
            this.btnSelect,
            this.btnEdit,
            this.btnAdd,
            this.btnDelete,
            this.toolStripSeparator8,
            this.btnSelPoly,
            this.btnPolyline,
            this.btnSpline,
            this.toolStripSeparator6,
            this.btnUndo,
            this.btnRedo,
            this.toolStripSeparator4,
            this.btnSpl2Grd,
            this.btnRegularGrid,
            this.btnRadialGrid,
            this.toolStripSeparator5,
            this.btnRefine,
            this.btnCoarsen,
            this.btnOrtho,
            this.btnMerge,
            this.toolStripSeparator7,
            this.btnSettings,
            this.btnMeasure,
            this.btnFrameControls});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(890, 31);
            this.toolStrip1.TabIndex = 0;
            // 
            // btnNewPrj
            // 
            this.btnNewPrj.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNewPrj.Image = ((System.Drawing.Image)(resources.GetObject("btnNewPrj.Image")));
            this.btnNewPrj.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNewPrj.Name = "btnNewPrj";
            this.btnNewPrj.Size = new System.Drawing.Size(28, 28);
            this.btnNewPrj.Text = "Reset to a new project";
            this.btnNewPrj.Click += new System.EventHandler(this.newProjectToolStripMenuItem_Click);
            // 
            // btnOpenPrj
            // 
            this.btnOpenPrj.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOpenPrj.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenPrj.Image")));
            this.btnOpenPrj.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOpenPrj.Name = "btnOpenPrj";
            this.btnOpenPrj.Size = new System.Drawing.Size(28, 28);
            this.btnOpenPrj.Text = "Open project";
            this.btnOpenPrj.Click += new System.EventHandler(this.openProjectToolStripMenuItem_Click);
            // 
            // btnSavePrj
            // 
            this.btnSavePrj.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSavePrj.Image = global::GridPlus.Properties.Resources._3;
            this.btnSavePrj.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSavePrj.Name = "btnSavePrj";
            this.btnSavePrj.Size = new System.Drawing.Size(28, 28);
            this.btnSavePrj.Text = "Save project";
            this.btnSavePrj.Click += new System.EventHandler(this.saveProjectToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importCVLGridToolStripMenuItem,
            this.importEFDCGridToolStripMenuItem,
            this.toolStripMenuItem1,
            this.importImageToolStripMenuItem,
            this.importOverlayToolStripMenuItem,
            this.importSplinesToolStripMenuItem1,
            this.importLablesToolStripMenuItem,
            this.importCrossSectionsToolStripMenuItem1,
            this.importDEMToolStripMenuItem1,
            this.importScatterDataToolStripMenuItem});
            this.btnImport.Image = global::GridPlus.Properties.Resources._510;
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(37, 28);
            this.btnImport.Text = "Import from a file";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // importCVLGridToolStripMenuItem
            // 
            this.importCVLGridToolStripMenuItem.Image = global::GridPlus.Properties.Resources._911;
            this.importCVLGridToolStripMenuItem.Name = "importCVLGridToolStripMenuItem";
            this.importCVLGridToolStripMenuItem.Size = new System.Drawing.Size(226, 22);
            this.importCVLGridToolStripMenuItem.Text = "Import Grid";
            this.importCVLGridToolStripMenuItem.Click += new System.EventHandler(this.importCVLGridToolStripMenuItem1_Click);
            // 
            // importEFDCGridToolStripMenuItem
            // 
            this.importEFDCGridToolStripMenuItem.Image = global::GridPlus.Properties.Resources._751;
            this.importEFDCGridToolStripMenuItem.Name = "importEFDCGridToolStripMenuItem";
            this.importEFDCGridToolStripMenuItem.Size = new System.Drawing.Size(226, 22);
            this.importEFDCGridToolStripMenuItem.Text = "Import EFDC Model";
            this.importEFDCGridToolStripMenuItem.Click += new System.EventHandler(this.importEFDCGridToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(223, 6);
            // 
            // importImageToolStripMenuItem
            // 
            this.importImageToolStripMenuItem.Image = global::GridPlus.Properties.Resources._106;
            this.importImageToolStripMenuItem.Name = "importImageToolStripMenuItem";
            this.importImageToolStripMenuItem.Size = new System.Drawing.Size(226, 22);
            this.importImageToolStripMenuItem.Text = "Import Georeferenced Image";
            this.importImageToolStripMenuItem.Click += new System.EventHandler(this.importImageToolStripMenuItem_Click);
            // 
            // importOverlayToolStripMenuItem
            // 
            this.importOverlayToolStripMenuItem.Image = global::GridPlus.Properties.Resources._97;
            this.importOverlayToolStripMenuItem.Name = "importOverlayToolStripMenuItem";
            this.importOverlayToolStripMenuItem.Size = new System.Drawing.Size(226, 22);
            this.importOverlayToolStripMenuItem.Text = "Import Overlay";
            this.importOverlayToolStripMenuItem.Click += new System.EventHandler(this.importOverlayToolStripMenuItem1_Click);
            // 
            // importSplinesToolStripMenuItem1
            // 
            this.importSplinesToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._791;
            this.importSplinesToolStripMenuItem1.Name = "importSplinesToolStripMenuItem1";
            this.importSplinesToolStripMenuItem1.Size = new System.Drawing.Size(226, 22);
            this.importSplinesToolStripMenuItem1.Text = "Import Splines";
            this.importSplinesToolStripMenuItem1.Click += new System.EventHandler(this.importSplinesToolStripMenuItem_Click);
            // 
            // importLablesToolStripMenuItem
            // 
            this.importLablesToolStripMenuItem.Image = global::GridPlus.Properties.Resources._108;
            this.importLablesToolStripMenuItem.Name = "importLablesToolStripMenuItem";
            this.importLablesToolStripMenuItem.Size = new System.Drawing.Size(226, 22);
            this.importLablesToolStripMenuItem.Text = "Import Lables";
            this.importLablesToolStripMenuItem.Click += new System.EventHandler(this.importLabelsToolStripMenuItem_Click);
            // 
            // importCrossSectionsToolStripMenuItem1
            // 
            this.importCrossSectionsToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._95;
            this.importCrossSectionsToolStripMenuItem1.Name = "importCrossSectionsToolStripMenuItem1";
            this.importCrossSectionsToolStripMenuItem1.Size = new System.Drawing.Size(226, 22);
            this.importCrossSectionsToolStripMenuItem1.Text = "Import Cross-Sections";
            this.importCrossSectionsToolStripMenuItem1.Click += new System.EventHandler(this.importCrossSectionsToolStripMenuItem_Click);
            // 
            // importDEMToolStripMenuItem1
            // 
            this.importDEMToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._991;
            this.importDEMToolStripMenuItem1.Name = "importDEMToolStripMenuItem1";
            this.importDEMToolStripMenuItem1.Size = new System.Drawing.Size(226, 22);
            this.importDEMToolStripMenuItem1.Text = "Import DEM";
            this.importDEMToolStripMenuItem1.Click += new System.EventHandler(this.importDEMToolStripMenuItem_Click);
            // 
            // importScatterDataToolStripMenuItem
            // 
            this.importScatterDataToolStripMenuItem.Image = global::GridPlus.Properties.Resources._841;
            this.importScatterDataToolStripMenuItem.Name = "importScatterDataToolStripMenuItem";
            this.importScatterDataToolStripMenuItem.Size = new System.Drawing.Size(226, 22);
            this.importScatterDataToolStripMenuItem.Text = "Import Scatter Data";
            this.importScatterDataToolStripMenuItem.Click += new System.EventHandler(this.importScatterDataToolStripMenuItem_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportCVLGridToolStripMenuItem,
            this.exportEFDCGridToolStripMenuItem,
            this.toolStripMenuItem9,
            this.exportToShapefileToolStripMenuItem1,
            this.exportToKMLToolStripMenuItem1,
            this.exportToolStripMenuItem1});
            this.btnExport.Image = global::GridPlus.Properties.Resources._64;
            this.btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(37, 28);
            this.btnExport.Text = "Export to a file";
            // 
            // exportCVLGridToolStripMenuItem
            // 
            this.exportCVLGridToolStripMenuItem.Image = global::GridPlus.Properties.Resources._901;
            this.exportCVLGridToolStripMenuItem.Name = "exportCVLGridToolStripMenuItem";
            this.exportCVLGridToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.exportCVLGridToolStripMenuItem.Text = "Export Grid";
            this.exportCVLGridToolStripMenuItem.Click += new System.EventHandler(this.ExportGridToolStripMenuItem_Click);
            // 
            // exportEFDCGridToolStripMenuItem
            // 
            this.exportEFDCGridToolStripMenuItem.Image = global::GridPlus.Properties.Resources._741;
            this.exportEFDCGridToolStripMenuItem.Name = "exportEFDCGridToolStripMenuItem";
            this.exportEFDCGridToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.exportEFDCGridToolStripMenuItem.Text = "Export To EFDC";
            this.exportEFDCGridToolStripMenuItem.Click += new System.EventHandler(this.exportEFDCGridToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(171, 6);
            // 
            // exportToShapefileToolStripMenuItem1
            // 
            this.exportToShapefileToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._104;
            this.exportToShapefileToolStripMenuItem1.Name = "exportToShapefileToolStripMenuItem1";
            this.exportToShapefileToolStripMenuItem1.Size = new System.Drawing.Size(174, 22);
            this.exportToShapefileToolStripMenuItem1.Text = "Export To Shapefile";
            this.exportToShapefileToolStripMenuItem1.Click += new System.EventHandler(this.exportToShapefileToolStripMenuItem_Click);
            // 
            // exportToKMLToolStripMenuItem1
            // 
            this.exportToKMLToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._103;
            this.exportToKMLToolStripMenuItem1.Name = "exportToKMLToolStripMenuItem1";
            this.exportToKMLToolStripMenuItem1.Size = new System.Drawing.Size(174, 22);
            this.exportToKMLToolStripMenuItem1.Text = "Export To KML";
            this.exportToKMLToolStripMenuItem1.Click += new System.EventHandler(this.exportToKMLToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem1
            // 
            this.exportToolStripMenuItem1.Image = global::GridPlus.Properties.Resources._111;
            this.exportToolStripMenuItem1.Name = "exportToolStripMenuItem1";
            this.exportToolStripMenuItem1.Size = new System.Drawing.Size(174, 22);
            this.exportToolStripMenuItem1.Text = "Export Graphics";
            this.exportToolStripMenuItem1.Click += new System.EventHandler(this.exportGraphicsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 31);
            // 
            // btnLayer
            // 
            this.btnLayer.Checked = true;
            this.btnLayer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnLayer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLayer.Image = ((System.Drawing.Image)(resources.GetObject("btnLayer.Image")));
            this.btnLayer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLayer.Name = "btnLayer";
            this.btnLayer.Size = new System.Drawing.Size(28, 28);
            this.btnLayer.Text = "Toggle Layer Control On/Off";
            this.btnLayer.Click += new System.EventHandler(this.btnLayer_Click);
            // 
            // btnViewExtent
            // 
            this.btnViewExtent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewExtent.Image = ((System.Drawing.Image)(resources.GetObject("btnViewExtent.Image")));
            this.btnViewExtent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViewExtent.Name = "btnViewExtent";
            this.btnViewExtent.Size = new System.Drawing.Size(28, 28);
            this.btnViewExtent.Text = "View full layer extent";
            this.btnViewExtent.Click += new System.EventHandler(this.btnViewExtent_Click);
            // 
            // btnPrevView
            // 
            this.btnPrevView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPrevView.Image = global::GridPlus.Properties.Resources._34a;
            this.btnPrevView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrevView.Name = "btnPrevView";
            this.btnPrevView.Size = new System.Drawing.Size(28, 28);
            this.btnPrevView.Text = "Restore previous view";
            this.btnPrevView.Click += new System.EventHandler(this.btnPrevView_Click);
            // 
            // btnZoomRect
            // 
            this.btnZoomRect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomRect.Image = global::GridPlus.Properties.Resources._932;
            this.btnZoomRect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomRect.Name = "btnZoomRect";
            this.btnZoomRect.Size = new System.Drawing.Size(28, 28);
            this.btnZoomRect.Tag = "1";
            this.btnZoomRect.Text = "Zoom to Rectangle";
            this.btnZoomRect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnPan
            // 
            this.btnPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPan.Image = global::GridPlus.Properties.Resources._771;
            this.btnPan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPan.Name = "btnPan";
            this.btnPan.Size = new System.Drawing.Size(28, 28);
            this.btnPan.Tag = "2";
            this.btnPan.Text = "Pan/Shift the View";
            this.btnPan.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 31);
            // 
            // btnSelect
            // 
            this.btnSelect.Checked = true;
            this.btnSelect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnSelect.Image")));
            this.btnSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(28, 28);
            this.btnSelect.Tag = "10";
            this.btnSelect.Text = "Select object";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
            this.btnEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(28, 28);
            this.btnEdit.Tag = "33";
            this.btnEdit.Text = "Move node";
            this.btnEdit.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(28, 28);
            this.btnAdd.Tag = "31";
            this.btnAdd.Text = "Add node";
            this.btnAdd.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.Image = global::GridPlus.Properties.Resources._37;
            this.btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(28, 28);
            this.btnDelete.Tag = "32";
            this.btnDelete.Text = "Delete node";
            this.btnDelete.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 31);
            // 
            // btnSelPoly
            // 
            this.btnSelPoly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSelPoly.Image = global::GridPlus.Properties.Resources._118;
            this.btnSelPoly.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelPoly.Name = "btnSelPoly";
            this.btnSelPoly.Size = new System.Drawing.Size(28, 28);
            this.btnSelPoly.Tag = "13";
            this.btnSelPoly.Text = "Edit objects by polygon";
            this.btnSelPoly.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnPolyline
            // 
            this.btnPolyline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPolyline.Image = global::GridPlus.Properties.Resources._81;
            this.btnPolyline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPolyline.Name = "btnPolyline";
            this.btnPolyline.Size = new System.Drawing.Size(28, 28);
            this.btnPolyline.Tag = "20";
            this.btnPolyline.Text = "Add a new polyline";
            this.btnPolyline.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnSpline
            // 
            this.btnSpline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSpline.Image = global::GridPlus.Properties.Resources._12;
            this.btnSpline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSpline.Name = "btnSpline";
            this.btnSpline.Size = new System.Drawing.Size(28, 28);
            this.btnSpline.Tag = "21";
            this.btnSpline.Text = "Add a new spline";
            this.btnSpline.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 31);
            // 
            // btnUndo
            // 
            this.btnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnUndo.Image = ((System.Drawing.Image)(resources.GetObject("btnUndo.Image")));
            this.btnUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(28, 28);
            this.btnUndo.Text = "Undo previous operation";
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // btnRedo
            // 
            this.btnRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRedo.Image = ((System.Drawing.Image)(resources.GetObject("btnRedo.Image")));
            this.btnRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.Size = new System.Drawing.Size(28, 28);
            this.btnRedo.Text = "Go to next operation";
            this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 31);
            // 
            // btnSpl2Grd
            // 
            this.btnSpl2Grd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSpl2Grd.Image = global::GridPlus.Properties.Resources._102;
            this.btnSpl2Grd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSpl2Grd.Name = "btnSpl2Grd";
            this.btnSpl2Grd.Size = new System.Drawing.Size(28, 28);
            this.btnSpl2Grd.Text = "Create grid from splines";
            this.btnSpl2Grd.Click += new System.EventHandler(this.GenerateCurvilinearGrid_Click);
            // 
            // btnRegularGrid
            // 
            this.btnRegularGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRegularGrid.Image = global::GridPlus.Properties.Resources._69;
            this.btnRegularGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRegularGrid.Name = "btnRegularGrid";
            this.btnRegularGrid.Size = new System.Drawing.Size(28, 28);
            this.btnRegularGrid.Text = "Create a rectangular grid";
            this.btnRegularGrid.Click += new System.EventHandler(this.btnRegularGrid_Click);
            // 
            // btnRadialGrid
            // 
            this.btnRadialGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRadialGrid.Image = global::GridPlus.Properties.Resources._70;
            this.btnRadialGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRadialGrid.Name = "btnRadialGrid";
            this.btnRadialGrid.Size = new System.Drawing.Size(28, 28);
            this.btnRadialGrid.Text = "Create a radial grid";
            this.btnRadialGrid.Click += new System.EventHandler(this.btnRadialGrid_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 31);
            // 
            // btnRefine
            // 
            this.btnRefine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRefine.Image = ((System.Drawing.Image)(resources.GetObject("btnRefine.Image")));
            this.btnRefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefine.Name = "btnRefine";
            this.btnRefine.Size = new System.Drawing.Size(28, 28);
            this.btnRefine.Text = "Refine grid";
            this.btnRefine.Click += new System.EventHandler(this.RefineGridBlock_Click);
            // 
            // btnCoarsen
            // 
            this.btnCoarsen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCoarsen.Image = ((System.Drawing.Image)(resources.GetObject("btnCoarsen.Image")));
            this.btnCoarsen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCoarsen.Name = "btnCoarsen";
            this.btnCoarsen.Size = new System.Drawing.Size(28, 28);
            this.btnCoarsen.Text = "Coarsen grid";
            this.btnCoarsen.Click += new System.EventHandler(this.CoarsenGridBlock_Click);
            // 
            // btnOrtho
            // 
            this.btnOrtho.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOrtho.Image = ((System.Drawing.Image)(resources.GetObject("btnOrtho.Image")));
            this.btnOrtho.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOrtho.Name = "btnOrtho";
            this.btnOrtho.Size = new System.Drawing.Size(28, 28);
            this.btnOrtho.Text = "Orthogonalize grid";
            this.btnOrtho.Click += new System.EventHandler(this.OrthogonalizeGridBlock_Click);
            // 
            // btnMerge
            // 
            this.btnMerge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMerge.Image = ((System.Drawing.Image)(resources.GetObject("btnMerge.Image")));
            this.btnMerge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMerge.Name = "btnMerge";
            this.btnMerge.Size = new System.Drawing.Size(28, 28);
            this.btnMerge.Text = "Merge two grids";
            this.btnMerge.Click += new System.EventHandler(this.btnMerge_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 31);
            // 
            // btnSettings
            // 
            this.btnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSettings.Image = global::GridPlus.Properties.Resources._101;
            this.btnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(28, 28);
            this.btnSettings.Text = "Global settings";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnMeasure
            // 
            this.btnMeasure.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMeasure.Image = ((System.Drawing.Image)(resources.GetObject("btnMeasure.Image")));
            this.btnMeasure.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.Size = new System.Drawing.Size(28, 28);
            this.btnMeasure.Text = "Measurement Tool";
            this.btnMeasure.Click += new System.EventHandler(this.btnMeasure_Click);
            // 
            // btnFrameControls
            // 
            this.btnFrameControls.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFrameControls.Image = ((System.Drawing.Image)(resources.GetObject("btnFrameControls.Image")));
            this.btnFrameControls.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFrameControls.Name = "btnFrameControls";
            this.btnFrameControls.Size = new System.Drawing.Size(28, 28);
            this.btnFrameControls.Text = "Frame Controls";
            this.btnFrameControls.Click += new System.EventHandler(this.btnFrameControls_Click);
            // 
            // treeViewContextMenu
            // 
            this.treeViewContextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.treeViewContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createNewSplineLayerToolStripMenuItem,
            this.createNewOverlayLayerToolStripMenuItem,
            this.toolStripMenuItem10,
            this.turnOnAllLayersToolStripMenuItem,
            this.turnOffAllLayersToolStripMenuItem,
            this.turnOnAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem,
            this.turnOffAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem,
            this.turnOffAllLayersExceptTheSelectedOneToolStripMenuItem});
            this.treeViewContextMenu.Name = "treeViewContextMenu";
            this.treeViewContextMenu.Size = new System.Drawing.Size(355, 164);
            // 
            // createNewSplineLayerToolStripMenuItem
            // 
            this.createNewSplineLayerToolStripMenuItem.Name = "createNewSplineLayerToolStripMenuItem";
            this.createNewSplineLayerToolStripMenuItem.Size = new System.Drawing.Size(354, 22);
            this.createNewSplineLayerToolStripMenuItem.Text = "Create New Spline Layer";
            this.createNewSplineLayerToolStripMenuItem.Click += new System.EventHandler(this.CreateNewSplineLayerClick);
            // 
            // createNewOverlayLayerToolStripMenuItem
            // 
            this.createNewOverlayLayerToolStripMenuItem.Name = "createNewOverlayLayerToolStripMenuItem";
            this.createNewOverlayLayerToolStripMenuItem.Size = new System.Drawing.Size(354, 22);
            this.createNewOverlayLayerToolStripMenuItem.Text = "Create New Overlay Layer";
            this.createNewOverlayLayerToolStripMenuItem.Click += new System.EventHandler(this.CreateNewOverlayLayerClick);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(351, 6);
            // 
            // turnOnAllLayersToolStripMenuItem
            // 
            this.turnOnAllLayersToolStripMenuItem.Name = "turnOnAllLayersToolStripMenuItem";
            this.turnOnAllLayersToolStripMenuItem.Size = new System.Drawing.Size(354, 22);
            this.turnOnAllLayersToolStripMenuItem.Tag = "1";
            this.turnOnAllLayersToolStripMenuItem.Text = "Turn All Layers On";
            this.turnOnAllLayersToolStripMenuItem.Click += new System.EventHandler(this.TurnAllLayersOn_Click);
            // 
            // turnOffAllLayersToolStripMenuItem
            // 
            this.turnOffAllLayersToolStripMenuItem.Name = "turnOffAllLayersToolStripMenuItem";
            this.turnOffAllLayersToolStripMenuItem.Size = new System.Drawing.Size(354, 22);
            this.turnOffAllLayersToolStripMenuItem.Tag = "2";
            this.turnOffAllLayersToolStripMenuItem.Text = "Turn All Layers Off";
            this.turnOffAllLayersToolStripMenuItem.Click += new System.EventHandler(this.TurnAllLayersOff_Click);
            // 
            // turnOnAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem
            // 
            this.turnOnAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem.Name = "turnOnAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem";
            this.turnOnAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem.Size = new System.Drawing.Size(354, 22);
            this.turnOnAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem.Tag = "3";
            this.turnOnAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem.Text = "Turn On All Layers Same Type with the Selected Layer";
            this.turnOnAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem.Click += new System.EventHandler(this.TurnLayersSameTypeOn_Click);
            // 
            // turnOffAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem
            // 
            this.turnOffAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem.Name = "turnOffAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem";
            this.turnOffAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem.Size = new System.Drawing.Size(354, 22);
            this.turnOffAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem.Tag = "4";
            this.turnOffAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem.Text = "Turn Off All Layers Same Type with the Selected Layer";
            this.turnOffAllLayersSameTypeWithTheSelectedLayerToolStripMenuItem.Click += new System.EventHandler(this.TurnLayersSameTypeOff_Click);
            // 
            // turnOffAllLayersExceptTheSelectedOneToolStripMenuItem
            // 
            this.turnOffAllLayersExceptTheSelectedOneToolStripMenuItem.Name = "turnOffAllLayersExceptTheSelectedOneToolStripMenuItem";
            this.turnOffAllLayersExceptTheSelectedOneToolStripMenuItem.Size = new System.Drawing.Size(354, 22);
            this.turnOffAllLayersExceptTheSelectedOneToolStripMenuItem.Tag = "5";
            this.turnOffAllLayersExceptTheSelectedOneToolStripMenuItem.Text = "Turn Off All Layers Except the Selected One";
            this.turnOffAllLayersExceptTheSelectedOneToolStripMenuItem.Click += new System.EventHandler(this.TurnOtherLayersOff_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "light_on.png");
            this.imageList1.Images.SetKeyName(1, "light_off.png");
            this.imageList1.Images.SetKeyName(2, "arrow_gold.png");
            this.imageList1.Images.SetKeyName(3, "arrow_gray.png");
            this.imageList1.Images.SetKeyName(4, "pen_red.png");
            this.imageList1.Images.SetKeyName(5, "pen_gray.png");
            this.imageList1.Images.SetKeyName(6, "tag_cyan.png");
            this.imageList1.Images.SetKeyName(7, "tag_gray.png");
            this.imageList1.Images.SetKeyName(8, "check.png");
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "Globe.png");
            this.imageList2.Images.SetKeyName(1, "BMP.png");
            this.imageList2.Images.SetKeyName(2, "DEM.png");
            this.imageList2.Images.SetKeyName(3, "TIN.png");
            this.imageList2.Images.SetKeyName(4, "GEO.png");
            this.imageList2.Images.SetKeyName(5, "XYZ.png");
            this.imageList2.Images.SetKeyName(6, "CRS94.png");
            // 
            // backgroundWorker2
            // 
            this.backgroundWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker2_DoWork);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton8.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton8.Image")));
            this.toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton8.Text = "toolStripButton8";
            // 
            // toolStripMenuItemUserGuide
            // 
            this.toolStripMenuItemUserGuide.Name = "toolStripMenuItemUserGuide";
            this.toolStripMenuItemUserGuide.Size = new System.Drawing.Size(187, 22);
            this.toolStripMenuItemUserGuide.Text = "User Guide";
            this.toolStripMenuItemUserGuide.Click += new System.EventHandler(this.toolStripMenuItemUserGuide_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1096, 553);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmMain";
            this.Text = "Grid+ 1.0";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Load += new System.EventHandler(this.frmMain1_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.treeViewContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
