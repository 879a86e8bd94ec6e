namespace EVRALIX.EE
{
    public partial class frmCellMap : frmBase, EVRALIX.Interfaces.IFormInputUpdater
    {
        #region Windows Form Designer generated code


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslCoords = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.lblCellInfo = new System.Windows.Forms.Label();
            this.objectProperties1 = new EVRALIX.Controls.ObjectProperties();
            this.layerControl1 = new EVRALIX.EE.ViewLayerPanel();
            this.glControl1 = new EVRALIX.Common.OpenGL.SafeGLControl();
            this.tspView = new System.Windows.Forms.ToolStrip();
            this.btnLayers = new System.Windows.Forms.ToolStripButton();
            this.btnLegend = new System.Windows.Forms.ToolStripButton();
            this.btnOptions = new System.Windows.Forms.ToolStripButton();
            this.tspDisplay = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.cbxView = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRegular = new System.Windows.Forms.ToolStripButton();
            this.btnGirdLines = new System.Windows.Forms.ToolStripButton();
            this.btnShowConn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tspCells = new System.Windows.Forms.ToolStrip();
            this.btnZoomExt = new System.Windows.Forms.ToolStripButton();
            this.btnPan = new System.Windows.Forms.ToolStripButton();
            this.btnZoomRect = new System.Windows.Forms.ToolStripButton();
            this.btnSelectCell = new System.Windows.Forms.ToolStripButton();
            this.tsbSelect = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmnuSelectObject = new System.Windows.Forms.ToolStripMenuItem();
            this.addCellToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmnuClearSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCellOutline = new System.Windows.Forms.ToolStripButton();
            this.tspGridEdit = new System.Windows.Forms.ToolStrip();
            this.btnSelectBlock = new System.Windows.Forms.ToolStripButton();
            this.btnCellBlocks = new System.Windows.Forms.ToolStripButton();
            this.btnGridBlock = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnTrim = new System.Windows.Forms.ToolStripButton();
            this.btnResize = new System.Windows.Forms.ToolStripButton();
            this.tspMpi = new System.Windows.Forms.ToolStrip();
            this.btnMpiTools = new System.Windows.Forms.ToolStripButton();
            this.btnMpiOutlines = new System.Windows.Forms.ToolStripButton();
            this.btnDomainSize = new System.Windows.Forms.ToolStripButton();
            this.tspMpiTools = new System.Windows.Forms.ToolStrip();
            this.btnDecomp = new System.Windows.Forms.ToolStripButton();
            this.ddbMethod = new System.Windows.Forms.ToolStripDropDownButton();
            this.mniMethodStructured = new System.Windows.Forms.ToolStripMenuItem();
            this.mniMethodCutLines = new System.Windows.Forms.ToolStripMenuItem();
            this.sepMethod = new System.Windows.Forms.ToolStripSeparator();
            this.btnWorkDecomp = new System.Windows.Forms.ToolStripButton();
            this.btnEdit = new System.Windows.Forms.ToolStripButton();
            this.btnCutLines = new System.Windows.Forms.ToolStripButton();
            this.btnDrawCutLine = new System.Windows.Forms.ToolStripButton();
            this.btnCutSettings = new System.Windows.Forms.ToolStripButton();
            this.sepMpiTools = new System.Windows.Forms.ToolStripSeparator();
            this.btnLoadDecomp = new System.Windows.Forms.ToolStripButton();
            this.btnSaveDecomp = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1.SuspendLayout();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.LeftToolStripPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.tspView.SuspendLayout();
            this.tspDisplay.SuspendLayout();
            this.tspCells.SuspendLayout();
            this.tspGridEdit.SuspendLayout();
            this.tspMpi.SuspendLayout();
            this.tspMpiTools.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.tsslCoords});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, LegendRowH, 0);
            this.statusStrip1.Size = new System.Drawing.Size(1124, 27);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(10, 34);
            this.toolStripStatusLabel1.Text = " ";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(LegendRowH, 34);
            this.toolStripStatusLabel2.Text = "   ";
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(870, 34);
            this.toolStripStatusLabel3.Spring = true;
            // 
            // tsslCoords
            // 
            this.tsslCoords.AutoSize = false;
            this.tsslCoords.Name = "tsslCoords";
            this.tsslCoords.Size = new System.Drawing.Size(180, 34);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.lblCellInfo);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.objectProperties1);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.layerControl1);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.glControl1);
            this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1124, 635);
            // 
            // toolStripContainer1.LeftToolStripPanel
            // 
            this.toolStripContainer1.LeftToolStripPanel.Controls.Add(this.tspMpiTools);
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(5);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(1124, 689);
            this.toolStripContainer1.TabIndex = 2;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tspMpi);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tspGridEdit);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tspCells);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tspDisplay);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tspView);
            // 
            // lblCellInfo
            // 
            this.lblCellInfo.AutoSize = true;
            this.lblCellInfo.BackColor = System.Drawing.Color.Yellow;
            this.lblCellInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellInfo.Location = new System.Drawing.Point(651, 68);
            this.lblCellInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCellInfo.Name = "lblCellInfo";
            this.lblCellInfo.Size = new System.Drawing.Size(61, 15);
            this.lblCellInfo.TabIndex = 11;
            this.lblCellInfo.Text = "lblCellInfo";
            // 
            // objectProperties1
            // 
            this.objectProperties1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.objectProperties1.ChangeMode = EVRALIX.Common.SystemHelpers.Controls.ChangeBoundaryModes.None;
            this.objectProperties1.Location = new System.Drawing.Point(203, 134);
            this.objectProperties1.Margin = new System.Windows.Forms.Padding(6);
            this.objectProperties1.Name = "objectProperties1";
            this.objectProperties1.Resizable = true;
            this.objectProperties1.Size = new System.Drawing.Size(267, 427);
            this.objectProperties1.Source = null;
            this.objectProperties1.TabIndex = 8;
            this.objectProperties1.Visible = false;
            // 
            // layerControl1
            // 
            this.layerControl1.AccessibleName = "Layer Control";
            this.layerControl1.Caption = "Layer Control";
            this.layerControl1.Location = new System.Drawing.Point(19, 17);
            this.layerControl1.Margin = new System.Windows.Forms.Padding(6);
            this.layerControl1.Name = "layerControl1";
            this.layerControl1.Size = new System.Drawing.Size(229, 223);
            this.layerControl1.TabIndex = 1;
            this.layerControl1.Visible = false;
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
            this.glControl1.Profile = OpenTK.Windowing.Common.ContextProfile.Compatability;
            this.glControl1.Size = new System.Drawing.Size(1124, 635);
            this.glControl1.TabIndex = LegendRowH;
            this.glControl1.Text = "glControl1";
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseDown);
            this.glControl1.MouseEnter += new System.EventHandler(this.glControl1_MouseEnter);
            this.glControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseMove);
            this.glControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseUp);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            // 
            // tspView
            // 
            this.tspView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.tspView.Dock = System.Windows.Forms.DockStyle.None;
            this.tspView.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tspView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnLayers,
            this.btnLegend,
            this.btnOptions});
            this.tspView.Location = new System.Drawing.Point(3, 0);
            this.tspView.Name = "tspView";
            this.tspView.Size = new System.Drawing.Size(65, 27);
            this.tspView.TabIndex = 0;
            // 
            // tspDisplay
            // 
            this.tspDisplay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.tspDisplay.Dock = System.Windows.Forms.DockStyle.None;
            this.tspDisplay.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tspDisplay.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.cbxView,
            this.toolStripSeparator1,
            this.btnRegular,
            this.btnGirdLines,
            this.btnShowConn,
            this.btnCellOutline,
            this.toolStripSeparator3,
            this.toolStripLabel1});
            this.tspDisplay.Location = new System.Drawing.Point(68, 0);
            this.tspDisplay.Name = "tspDisplay";
            this.tspDisplay.Size = new System.Drawing.Size(430, 27);
            this.tspDisplay.TabIndex = 1;
            // 
            // tspCells
            // 
            this.tspCells.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.tspCells.Dock = System.Windows.Forms.DockStyle.None;
            this.tspCells.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tspCells.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnZoomExt,
            this.btnPan,
            this.btnZoomRect,
            this.btnSelectCell,
            this.tsbSelect});
            this.tspCells.Location = new System.Drawing.Point(468, 0);
            this.tspCells.Name = "tspCells";
            this.tspCells.Size = new System.Drawing.Size(115, 27);
            this.tspCells.TabIndex = 2;
            // 
            // tspGridEdit
            // 
            this.tspGridEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.tspGridEdit.Dock = System.Windows.Forms.DockStyle.None;
            this.tspGridEdit.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tspGridEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSelectBlock,
            this.btnCellBlocks,
            this.btnGridBlock,
            this.toolStripSeparator2,
            this.btnTrim,
            this.btnResize});
            this.tspGridEdit.Location = new System.Drawing.Point(583, 0);
            this.tspGridEdit.Name = "tspGridEdit";
            this.tspGridEdit.Size = new System.Drawing.Size(140, 27);
            this.tspGridEdit.TabIndex = 3;
            // 
            // tspMpi
            // 
            this.tspMpi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.tspMpi.Dock = System.Windows.Forms.DockStyle.None;
            this.tspMpi.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tspMpi.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMpiTools,
            this.btnMpiOutlines,
            this.btnDomainSize});
            this.tspMpi.Location = new System.Drawing.Point(723, 0);
            this.tspMpi.Name = "tspMpi";
            this.tspMpi.Size = new System.Drawing.Size(84, 27);
            this.tspMpi.TabIndex = 4;
            // 
            // btnMpiTools
            // 
            this.btnMpiTools.CheckOnClick = true;
            this.btnMpiTools.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMpiTools.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMpiTools.Name = "btnMpiTools";
            this.btnMpiTools.Size = new System.Drawing.Size(24, 24);
            this.btnMpiTools.Text = "MPI Tools";
            this.btnMpiTools.ToolTipText = "Show/hide the MPI sub-domain tools";
            this.btnMpiTools.Click += new System.EventHandler(this.btnMpiTools_Click);
            // 
            // btnMpiOutlines
            // 
            this.btnMpiOutlines.CheckOnClick = true;
            this.btnMpiOutlines.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMpiOutlines.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMpiOutlines.Name = "btnMpiOutlines";
            this.btnMpiOutlines.Size = new System.Drawing.Size(24, 24);
            this.btnMpiOutlines.Text = "MPI Domains";
            this.btnMpiOutlines.ToolTipText = "Toggle MPI Sub-domain Outlines On/Off";
            this.btnMpiOutlines.Click += new System.EventHandler(this.btnMpiOutlines_Click);
            // 
            // btnDomainSize
            // 
            this.btnDomainSize.CheckOnClick = true;
            this.btnDomainSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDomainSize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDomainSize.Name = "btnDomainSize";
            this.btnDomainSize.Size = new System.Drawing.Size(24, 24);
            this.btnDomainSize.Text = "Sub-domain Size";
            this.btnDomainSize.ToolTipText = "Colour MPI Sub-domains by Cell Count";
            this.btnDomainSize.Click += new System.EventHandler(this.btnDomainSize_Click);
            // 
            // tspMpiTools
            // 
            this.tspMpiTools.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.tspMpiTools.Dock = System.Windows.Forms.DockStyle.None;
            this.tspMpiTools.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tspMpiTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ddbMethod,
            this.sepMethod,
            this.btnDecomp,
            this.btnWorkDecomp,
            this.btnEdit,
            this.btnCutLines,
            this.btnDrawCutLine,
            this.btnCutSettings,
            this.sepMpiTools,
            this.btnSaveDecomp,
            this.btnLoadDecomp});
            this.tspMpiTools.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.tspMpiTools.Location = new System.Drawing.Point(0, 3);
            this.tspMpiTools.Name = "tspMpiTools";
            this.tspMpiTools.Size = new System.Drawing.Size(DragCountMinMs, 160);
            this.tspMpiTools.Stretch = true;
            this.tspMpiTools.TabIndex = 4;
            // 
            // btnWorkDecomp
            // 
            this.btnWorkDecomp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.btnWorkDecomp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnWorkDecomp.Name = "btnWorkDecomp";
            this.btnWorkDecomp.Size = new System.Drawing.Size(140, 24);
            this.btnWorkDecomp.Text = "Balance by Work";
            this.btnWorkDecomp.ToolTipText = "Compute MPI Sub-domains by Work (cells x layers)";
            this.btnWorkDecomp.Click += new System.EventHandler(this.btnWorkDecomp_Click);
            // 
            // sepMpiTools
            // 
            this.sepMpiTools.Name = "sepMpiTools";
            this.sepMpiTools.Size = new System.Drawing.Size(140, 6);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(68, 24);
            this.toolStripLabel2.Text = "Colored By:";
            // 
            // cbxView
            // 
            this.cbxView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxView.Items.AddRange(new object[] {
            "Active Cells",
            "Cell Codes",
            "MPI Sub-domains"});
            this.cbxView.Name = "cbxView";
            this.cbxView.Size = new System.Drawing.Size(185, 27);
            this.cbxView.SelectedIndexChanged += new System.EventHandler(this.cbxView_SelectedIndexChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // btnLayers
            // 
            this.btnLayers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLayers.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLayers.Name = "btnLayers";
            this.btnLayers.Size = new System.Drawing.Size(24, 24);
            this.btnLayers.Text = "Layer Control";
            this.btnLayers.ToolTipText = "Show/hide Layer Control";
            this.btnLayers.Visible = false;
            this.btnLayers.Click += new System.EventHandler(this.btnLayerControl_Click);
            // 
            // btnZoomExt
            // 
            this.btnZoomExt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomExt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomExt.Name = "btnZoomExt";
            this.btnZoomExt.Size = new System.Drawing.Size(24, 24);
            this.btnZoomExt.Text = "View Full Extent";
            this.btnZoomExt.ToolTipText = "Zoom to Full Extents";
            this.btnZoomExt.Click += new System.EventHandler(this.btnViewFullExtent_Click);
            // 
            // btnPan
            // 
            this.btnPan.CheckOnClick = true;
            this.btnPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPan.Name = "btnPan";
            this.btnPan.Size = new System.Drawing.Size(24, 24);
            this.btnPan.Tag = "2";
            this.btnPan.Text = "Pan";
            this.btnPan.ToolTipText = "Pan";
            this.btnPan.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnZoomRect
            // 
            this.btnZoomRect.CheckOnClick = true;
            this.btnZoomRect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomRect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomRect.Name = "btnZoomRect";
            this.btnZoomRect.Size = new System.Drawing.Size(24, 24);
            this.btnZoomRect.Tag = "1";
            this.btnZoomRect.Text = "Zoom In";
            this.btnZoomRect.ToolTipText = "Zoom";
            this.btnZoomRect.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnSelectCell
            // 
            this.btnSelectCell.Checked = true;
            this.btnSelectCell.CheckOnClick = true;
            this.btnSelectCell.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnSelectCell.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSelectCell.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectCell.Name = "btnSelectCell";
            this.btnSelectCell.Size = new System.Drawing.Size(24, 24);
            this.btnSelectCell.Tag = "3";
            this.btnSelectCell.Text = "Select a Grid Cell";
            this.btnSelectCell.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnSelectBlock
            // 
            this.btnSelectBlock.CheckOnClick = true;
            this.btnSelectBlock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSelectBlock.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectBlock.Name = "btnSelectBlock";
            this.btnSelectBlock.Size = new System.Drawing.Size(24, 24);
            this.btnSelectBlock.Tag = "12";
            this.btnSelectBlock.Text = "Select a Grid Block";
            this.btnSelectBlock.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.CheckOnClick = true;
            this.btnEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.btnEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(140, 24);
            this.btnEdit.Tag = "78";
            this.btnEdit.Text = "Edit Domains";
            this.btnEdit.ToolTipText = "Edit MPI Sub-domains";
            this.btnEdit.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnCutLines
            // 
            this.btnCutLines.CheckOnClick = true;
            this.btnCutLines.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.btnCutLines.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCutLines.Name = "btnCutLines";
            this.btnCutLines.Size = new System.Drawing.Size(140, 24);
            this.btnCutLines.Tag = "81";
            this.btnCutLines.Text = "Edit Cut Lines";
            this.btnCutLines.ToolTipText = "Select a cut line or seed, then drag it or nudge it with the arrow keys; click again to leave the tool";
            this.btnCutLines.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnDrawCutLine
            // 
            this.btnDrawCutLine.CheckOnClick = true;
            this.btnDrawCutLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.btnDrawCutLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDrawCutLine.Name = "btnDrawCutLine";
            this.btnDrawCutLine.Size = new System.Drawing.Size(140, 24);
            this.btnDrawCutLine.Tag = "80";
            this.btnDrawCutLine.Text = "Draw Cut Line";
            this.btnDrawCutLine.ToolTipText = "Drag across the water to cut it; Shift+drag adds to the selected cut; click again to stop drawing";
            this.btnDrawCutLine.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnCutSettings
            // 
            this.btnCutSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.btnCutSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCutSettings.Name = "btnCutSettings";
            this.btnCutSettings.Size = new System.Drawing.Size(140, 24);
            this.btnCutSettings.Text = "Cut Settings...";
            this.btnCutSettings.ToolTipText = "Cut lines, seeds and orphan options in a table";
            this.btnCutSettings.Click += new System.EventHandler(this.btnCutSettings_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // btnRegular
            // 
            this.btnRegular.Checked = true;
            this.btnRegular.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnRegular.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRegular.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRegular.Name = "btnRegular";
            this.btnRegular.Size = new System.Drawing.Size(24, 24);
            this.btnRegular.Text = "Toggle Grid Uniform View";
            this.btnRegular.Click += new System.EventHandler(this.btnUniform_Click);
            // 
            // btnGirdLines
            // 
            this.btnGirdLines.Checked = true;
            this.btnGirdLines.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnGirdLines.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnGirdLines.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGirdLines.Name = "btnGirdLines";
            this.btnGirdLines.Size = new System.Drawing.Size(24, 24);
            this.btnGirdLines.Text = "Toggle Grid Lines On/Off";
            this.btnGirdLines.Click += new System.EventHandler(this.btnGirdLines_Click);
            // 
            // btnCellBlocks
            // 
            this.btnCellBlocks.Checked = true;
            this.btnCellBlocks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnCellBlocks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCellBlocks.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCellBlocks.Name = "btnCellBlocks";
            this.btnCellBlocks.Size = new System.Drawing.Size(24, 24);
            this.btnCellBlocks.Text = "Toggle Grid Blocks On/Off";
            this.btnCellBlocks.Click += new System.EventHandler(this.btnCellBlocks_Click);
            // 
            // btnShowConn
            // 
            this.btnShowConn.Checked = true;
            this.btnShowConn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnShowConn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnShowConn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowConn.Name = "btnShowConn";
            this.btnShowConn.Size = new System.Drawing.Size(24, 24);
            this.btnShowConn.Text = "Show Cell Connections";
            this.btnShowConn.Click += new System.EventHandler(this.btnShowConn_Click);
            // 
            // btnCellOutline
            // 
            this.btnCellOutline.Checked = true;
            this.btnCellOutline.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnCellOutline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCellOutline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCellOutline.Name = "btnCellOutline";
            this.btnCellOutline.Size = new System.Drawing.Size(24, 24);
            this.btnCellOutline.Text = "Toggle Cell Outlines On/Off";
            this.btnCellOutline.Click += new System.EventHandler(this.btnCellOutline_Click);
            // 
            // btnLegend
            // 
            this.btnLegend.Checked = true;
            this.btnLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnLegend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLegend.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLegend.Name = "btnLegend";
            this.btnLegend.Size = new System.Drawing.Size(24, 24);
            this.btnLegend.Text = "Toggle Legend On/Off";
            this.btnLegend.Click += new System.EventHandler(this.btnLegend_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(70, 24);
            this.toolStripLabel1.Text = " Label Step: ";
            // 
            // tsbSelect
            // 
            this.tsbSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmnuSelectObject,
            this.addCellToolStripMenuItem,
            this.toolStripMenuItem2,
            this.tsmnuClearSelection});
            this.tsbSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSelect.Name = "tsbSelect";
            this.tsbSelect.Size = new System.Drawing.Size(33, 24);
            this.tsbSelect.Text = "toolStripDropDownButton1";
            this.tsbSelect.ToolTipText = "Cell Editing";
            this.tsbSelect.Visible = false;
            // 
            // tsmnuSelectObject
            // 
            this.tsmnuSelectObject.Name = "tsmnuSelectObject";
            this.tsmnuSelectObject.Size = new System.Drawing.Size(152, 22);
            this.tsmnuSelectObject.Tag = "10";
            this.tsmnuSelectObject.Text = "Select Cell";
            this.tsmnuSelectObject.Click += new System.EventHandler(this.mnuSelectObject_Click);
            // 
            // addCellToolStripMenuItem
            // 
            this.addCellToolStripMenuItem.Name = "addCellToolStripMenuItem";
            this.addCellToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.addCellToolStripMenuItem.Tag = "5";
            this.addCellToolStripMenuItem.Text = "Deactivate Cell";
            this.addCellToolStripMenuItem.Click += new System.EventHandler(this.mnuSelectObject_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(149, 6);
            // 
            // tsmnuClearSelection
            // 
            this.tsmnuClearSelection.Name = "tsmnuClearSelection";
            this.tsmnuClearSelection.Size = new System.Drawing.Size(152, 22);
            this.tsmnuClearSelection.Text = "Clear Selection";
            this.tsmnuClearSelection.Click += new System.EventHandler(this.tsmnuClearSelection_Click);
            // 
            // btnGridBlock
            // 
            this.btnGridBlock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnGridBlock.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGridBlock.Name = "btnGridBlock";
            this.btnGridBlock.Size = new System.Drawing.Size(24, 24);
            this.btnGridBlock.Text = "Auto Arrange Grid Blocks";
            this.btnGridBlock.Click += new System.EventHandler(this.btnAutoArrangeGridBlocks_Click);
            // 
            // btnTrim
            // 
            this.btnTrim.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTrim.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTrim.Name = "btnTrim";
            this.btnTrim.Size = new System.Drawing.Size(24, 24);
            this.btnTrim.Text = "Trim top empty rows";
            this.btnTrim.Click += new System.EventHandler(this.btnTrimGrid_Click);
            // 
            // btnResize
            // 
            this.btnResize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnResize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnResize.Name = "btnResize";
            this.btnResize.Size = new System.Drawing.Size(24, 24);
            this.btnResize.Text = "Add/Remove Grid Rows/Columns";
            this.btnResize.Click += new System.EventHandler(this.btnResize_Click);
            // 
            // ddbMethod
            // 
            this.ddbMethod.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddbMethod.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniMethodStructured,
            this.mniMethodCutLines});
            this.ddbMethod.Name = "ddbMethod";
            this.ddbMethod.Size = new System.Drawing.Size(140, 24);
            this.ddbMethod.Text = "Method: Structured";
            this.ddbMethod.ToolTipText = "How the grid is divided into MPI sub-domains";
            // 
            // mniMethodStructured
            // 
            this.mniMethodStructured.Name = "mniMethodStructured";
            this.mniMethodStructured.Size = new System.Drawing.Size(180, 22);
            this.mniMethodStructured.Text = "Structured blocks";
            this.mniMethodStructured.ToolTipText = "A Cartesian layout of rectangular sub-domains";
            this.mniMethodStructured.Click += new System.EventHandler(this.mniMethodStructured_Click);
            // 
            // mniMethodCutLines
            // 
            this.mniMethodCutLines.Name = "mniMethodCutLines";
            this.mniMethodCutLines.Size = new System.Drawing.Size(180, 22);
            this.mniMethodCutLines.Text = "Cut lines";
            this.mniMethodCutLines.ToolTipText = "Sub-domains flood-filled from seed cells between drawn cut lines";
            this.mniMethodCutLines.Click += new System.EventHandler(this.mniMethodCutLines_Click);
            // 
            // sepMethod
            // 
            this.sepMethod.Name = "sepMethod";
            this.sepMethod.Size = new System.Drawing.Size(140, 6);
            // 
            // btnDecomp
            // 
            this.btnDecomp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.btnDecomp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDecomp.Name = "btnDecomp";
            this.btnDecomp.Size = new System.Drawing.Size(140, 24);
            this.btnDecomp.Text = "Cartesian Domains";
            this.btnDecomp.ToolTipText = "Define MPI Sub-domains on a Cartesian layout of cuts";
            this.btnDecomp.Click += new System.EventHandler(this.btnDecomp_Click);
            // 
            // btnLoadDecomp
            // 
            this.btnLoadDecomp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnLoadDecomp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.btnLoadDecomp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLoadDecomp.Name = "btnLoadDecomp";
            this.btnLoadDecomp.Size = new System.Drawing.Size(140, 24);
            this.btnLoadDecomp.Text = "Load Domains";
            this.btnLoadDecomp.ToolTipText = "Load MPI Sub-domains";
            this.btnLoadDecomp.Click += new System.EventHandler(this.btnLoadDecomp_Click);
            // 
            // btnSaveDecomp
            // 
            this.btnSaveDecomp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnSaveDecomp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.btnSaveDecomp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveDecomp.Name = "btnSaveDecomp";
            this.btnSaveDecomp.Size = new System.Drawing.Size(140, 24);
            this.btnSaveDecomp.Text = "Save Domains";
            this.btnSaveDecomp.ToolTipText = "Save MPI Sub-domains";
            this.btnSaveDecomp.Click += new System.EventHandler(this.btnSaveDecomp_Click);
            // 
            // btnOptions
            // 
            this.btnOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(24, 24);
            this.btnOptions.Text = "Viewing Options";
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // frmCellMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1124, 689);
            this.Controls.Add(this.toolStripContainer1);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "frmCellMap";
            this.Tag = "246580346";
            this.Text = "Cell Map";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCellMap_HelpButtonClicked);
            this.Activated += new System.EventHandler(this.frmCellMap_Activated);
            this.Load += new System.EventHandler(this.frm_CellMap_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCellMap_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmCellMap_KeyDown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.LeftToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.LeftToolStripPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.tspView.ResumeLayout(false);
            this.tspView.PerformLayout();
            this.tspDisplay.ResumeLayout(false);
            this.tspDisplay.PerformLayout();
            this.tspCells.ResumeLayout(false);
            this.tspCells.PerformLayout();
            this.tspGridEdit.ResumeLayout(false);
            this.tspGridEdit.PerformLayout();
            this.tspMpi.ResumeLayout(false);
            this.tspMpi.PerformLayout();
            this.tspMpiTools.ResumeLayout(false);
            this.tspMpiTools.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
