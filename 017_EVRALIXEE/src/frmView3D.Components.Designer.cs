namespace EVRALIX.EE
{
    partial class frmView3D
    {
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
            EVRALIX.Bounds bounds1 = new EVRALIX.Bounds();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmView3D));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.layerControl1 = new ViewLayerPanel();
            this.lblCellInfo = new System.Windows.Forms.Label();
            this.glControl1 = new OpenTK.WinForms.GLControl();
            this.tspView3D = new System.Windows.Forms.ToolStrip();
            this.btnOpenLayout = new System.Windows.Forms.ToolStripButton();
            this.btnSaveLayout = new System.Windows.Forms.ToolStripButton();
            this.btnGraphics = new System.Windows.Forms.ToolStripButton();
            this.btnLayers3D = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.btnView3DSettings = new System.Windows.Forms.ToolStripButton();
            this.btnLightSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator45 = new System.Windows.Forms.ToolStripSeparator();
            this.btnViewExtent3D = new System.Windows.Forms.ToolStripButton();
            this.btn2DHPan = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator46 = new System.Windows.Forms.ToolStripSeparator();
            this.btnViewXY3D = new System.Windows.Forms.ToolStripButton();
            this.btnViewWE3D = new System.Windows.Forms.ToolStripButton();
            this.btnViewEW3D = new System.Windows.Forms.ToolStripButton();
            this.btnViewSN3D = new System.Windows.Forms.ToolStripButton();
            this.btnViewNS3D = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator47 = new System.Windows.Forms.ToolStripSeparator();
            this.btnClipI3D = new System.Windows.Forms.ToolStripButton();
            this.btnClipJ3D = new System.Windows.Forms.ToolStripButton();
            this.btnClipK3D = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator48 = new System.Windows.Forms.ToolStripSeparator();
            this.btnClip3D = new System.Windows.Forms.ToolStripButton();
            this.btnRotateZ = new System.Windows.Forms.ToolStripButton();
            this.btnFly = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripSplitButton();
            this.btn3DTimingFrames = new System.Windows.Forms.ToolStripMenuItem();
            this.btn3DOtherControls = new System.Windows.Forms.ToolStripMenuItem();
            this.timeControl1 = new EVRALIX.Controls.TimeControl();
            this.timerTracking = new System.Windows.Forms.Timer(this.components);
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tspView3D.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStripContainer1.BottomToolStripPanel
            //
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            //
            // toolStripContainer1.ContentPanel
            //
            this.toolStripContainer1.ContentPanel.Controls.Add(this.layerControl1);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.glControl1);
            this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1322, 509);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(1322, 591);
            this.toolStripContainer1.TabIndex = 1;
            this.toolStripContainer1.Text = "toolStripContainer1";
            //
            // toolStripContainer1.TopToolStripPanel
            //
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tspView3D);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.timeControl1);
            //
            // statusStrip1
            //
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1,
            this.toolStripStatusLabel2});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1322, 27);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            //
            // toolStripStatusLabel1
            //
            this.toolStripStatusLabel1.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(955, 25);
            this.toolStripStatusLabel1.Spring = true;
            //
            // toolStripProgressBar1
            //
            this.toolStripProgressBar1.Margin = new System.Windows.Forms.Padding(1);
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(150, 25);
            //
            // toolStripStatusLabel2
            //
            this.toolStripStatusLabel2.AutoSize = false;
            this.toolStripStatusLabel2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(200, 25);
            //
            // layerControl1
            //
            this.layerControl1.AccessibleName = "Layer Control";
            this.layerControl1.Bounds = bounds1;
            this.layerControl1.Caption = "Layer Control";
            this.layerControl1.Control = null;
            this.layerControl1.EditingLayer = null;
            this.layerControl1.LayerIndex = -1;
            this.layerControl1.Layers = null;
            this.layerControl1.Location = new System.Drawing.Point(184, 95);
            this.layerControl1.Margin = new System.Windows.Forms.Padding(5);
            this.layerControl1.Name = "layerControl1";
            this.layerControl1.SelectedLayer = null;
            this.layerControl1.SingleView = false;
            this.layerControl1.Size = new System.Drawing.Size(233, 288);
            this.layerControl1.TabIndex = 1;
            //
            // lblCellInfo
            //
            this.lblCellInfo.AutoSize = true;
            this.lblCellInfo.BackColor = System.Drawing.Color.Yellow;
            this.lblCellInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellInfo.Location = new System.Drawing.Point(1035, 191);
            this.lblCellInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCellInfo.Name = "lblCellInfo";
            this.lblCellInfo.Size = new System.Drawing.Size(61, 15);
            this.lblCellInfo.TabIndex = 11;
            this.lblCellInfo.Text = "lblCellInfo";
            this.lblCellInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblCellInfo_MouseDown);
            this.lblCellInfo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblCellInfo_MouseMove);
            this.lblCellInfo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblCellInfo_MouseUp);
            //
            // glControl1
            //
            this.glControl1.API = OpenTK.Windowing.Common.ContextAPI.OpenGL;
            this.glControl1.APIVersion = new System.Version(3, 3, 0, 0);
            this.glControl1.BackColor = System.Drawing.Color.White;
            this.glControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.glControl1.Flags = OpenTK.Windowing.Common.ContextFlags.Default;
            this.glControl1.IsEventDriven = true;
            this.glControl1.Location = new System.Drawing.Point(0, 0);
            this.glControl1.Name = "glControl1";
            this.glControl1.Profile = OpenTK.Windowing.Common.ContextProfile.Compatability;
            this.glControl1.Size = new System.Drawing.Size(1322, 509);
            this.glControl1.TabIndex = 12;
            this.glControl1.Text = "glControl1";
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseDown);
            this.glControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseMove);
            this.glControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseUp);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.Controls.Add(this.lblCellInfo);
            //
            // tspView3D
            //
            this.tspView3D.Dock = System.Windows.Forms.DockStyle.None;
            this.tspView3D.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tspView3D.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnOpenLayout,
            this.btnSaveLayout,
            this.btnGraphics,
            this.btnLayers3D,
            this.toolStripSeparator21,
            this.btnView3DSettings,
            this.btnLightSettings,
            this.toolStripSeparator45,
            this.btnViewExtent3D,
            this.btn2DHPan,
            this.toolStripSeparator46,
            this.btnViewXY3D,
            this.btnViewWE3D,
            this.btnViewEW3D,
            this.btnViewSN3D,
            this.btnViewNS3D,
            this.toolStripSeparator47,
            this.btnClipI3D,
            this.btnClipJ3D,
            this.btnClipK3D,
            this.toolStripSeparator48,
            this.btnClip3D,
            this.btnRotateZ,
            this.btnFly,
            this.toolStripDropDownButton2});
            this.tspView3D.Location = new System.Drawing.Point(3, 0);
            this.tspView3D.Name = "tspView3D";
            this.tspView3D.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.tspView3D.Size = new System.Drawing.Size(539, 27);
            this.tspView3D.TabIndex = 15;
            this.tspView3D.Text = "toolStrip1";
            //
            // btnOpenLayout
            //
            this.btnOpenLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOpenLayout.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenLayout.Image")));
            this.btnOpenLayout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOpenLayout.Margin = new System.Windows.Forms.Padding(1);
            this.btnOpenLayout.Name = "btnOpenLayout";
            this.btnOpenLayout.Size = new System.Drawing.Size(24, 25);
            this.btnOpenLayout.Text = "Open Layout";
            this.btnOpenLayout.Click += new System.EventHandler(this.btnOpenLayout_Click);
            //
            // btnSaveLayout
            //
            this.btnSaveLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveLayout.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveLayout.Image")));
            this.btnSaveLayout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveLayout.Margin = new System.Windows.Forms.Padding(1);
            this.btnSaveLayout.Name = "btnSaveLayout";
            this.btnSaveLayout.Size = new System.Drawing.Size(24, 25);
            this.btnSaveLayout.Text = "Save Layout";
            this.btnSaveLayout.Click += new System.EventHandler(this.btnSaveLayout_Click);
            //
            // btnGraphics
            //
            this.btnGraphics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnGraphics.Image = ((System.Drawing.Image)(resources.GetObject("btnGraphics.Image")));
            this.btnGraphics.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGraphics.Name = "btnGraphics";
            this.btnGraphics.Size = new System.Drawing.Size(24, 24);
            this.btnGraphics.Text = "Export Image";
            this.btnGraphics.Click += new System.EventHandler(this.btnGraphics_Click);
            //
            // btnLayers3D
            //
            this.btnLayers3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLayers3D.Image = ((System.Drawing.Image)(resources.GetObject("btnLayers3D.Image")));
            this.btnLayers3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLayers3D.Name = "btnLayers3D";
            this.btnLayers3D.Size = new System.Drawing.Size(24, 24);
            this.btnLayers3D.Text = "Toggle Layer Control Visibility";
            this.btnLayers3D.Click += new System.EventHandler(this.btnLayers3D_Click);
            //
            // toolStripSeparator21
            //
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            this.toolStripSeparator21.Size = new System.Drawing.Size(6, 27);
            //
            // btnView3DSettings
            //
            this.btnView3DSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnView3DSettings.Image = global::EVRALIX.EE.Properties.Resources._204;
            this.btnView3DSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnView3DSettings.Name = "btnView3DSettings";
            this.btnView3DSettings.Size = new System.Drawing.Size(24, 24);
            this.btnView3DSettings.Text = "View 3D Settings";
            this.btnView3DSettings.Click += new System.EventHandler(this.mnu3DSettings_Click);
            //
            // btnLightSettings
            //
            this.btnLightSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLightSettings.Image = global::EVRALIX.EE.Properties.Resources._249;
            this.btnLightSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLightSettings.Name = "btnLightSettings";
            this.btnLightSettings.Size = new System.Drawing.Size(24, 24);
            this.btnLightSettings.Text = "Light Settings";
            this.btnLightSettings.Click += new System.EventHandler(this.mnuLightSettings_Click);
            //
            // toolStripSeparator45
            //
            this.toolStripSeparator45.Name = "toolStripSeparator45";
            this.toolStripSeparator45.Size = new System.Drawing.Size(6, 27);
            //
            // btnViewExtent3D
            //
            this.btnViewExtent3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewExtent3D.Image = global::EVRALIX.EE.Properties.Resources._15;
            this.btnViewExtent3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViewExtent3D.Name = "btnViewExtent3D";
            this.btnViewExtent3D.Size = new System.Drawing.Size(24, 24);
            this.btnViewExtent3D.Text = "Zoom to Full Extents";
            this.btnViewExtent3D.Click += new System.EventHandler(this.btnViewExtent3D_Click);
            //
            // btn2DHPan
            //
            this.btn2DHPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn2DHPan.Image = global::EVRALIX.EE.Properties.Resources._77;
            this.btn2DHPan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn2DHPan.Name = "btn2DHPan";
            this.btn2DHPan.Size = new System.Drawing.Size(24, 24);
            this.btn2DHPan.Tag = "2";
            this.btn2DHPan.Text = "Pan/Shift the View";
            this.btn2DHPan.Click += new System.EventHandler(this.btn3DPan_Click);
            //
            // toolStripSeparator46
            //
            this.toolStripSeparator46.Name = "toolStripSeparator46";
            this.toolStripSeparator46.Size = new System.Drawing.Size(6, 27);
            //
            // btnViewXY3D
            //
            this.btnViewXY3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewXY3D.Image = global::EVRALIX.EE.Properties.Resources._246;
            this.btnViewXY3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViewXY3D.Name = "btnViewXY3D";
            this.btnViewXY3D.Size = new System.Drawing.Size(24, 24);
            this.btnViewXY3D.Tag = "0";
            this.btnViewXY3D.Text = "Top View (XY Plane)";
            this.btnViewXY3D.Click += new System.EventHandler(this.btnViewXY3D_Click);
            //
            // btnViewWE3D
            //
            this.btnViewWE3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewWE3D.Image = global::EVRALIX.EE.Properties.Resources._244;
            this.btnViewWE3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViewWE3D.Name = "btnViewWE3D";
            this.btnViewWE3D.Size = new System.Drawing.Size(24, 24);
            this.btnViewWE3D.Tag = "1";
            this.btnViewWE3D.Text = "Side View from West to East";
            this.btnViewWE3D.Click += new System.EventHandler(this.btnViewXY3D_Click);
            //
            // btnViewEW3D
            //
            this.btnViewEW3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewEW3D.Image = global::EVRALIX.EE.Properties.Resources._248;
            this.btnViewEW3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViewEW3D.Name = "btnViewEW3D";
            this.btnViewEW3D.Size = new System.Drawing.Size(24, 24);
            this.btnViewEW3D.Tag = "2";
            this.btnViewEW3D.Text = "Side View from East to West";
            this.btnViewEW3D.Click += new System.EventHandler(this.btnViewXY3D_Click);
            //
            // btnViewSN3D
            //
            this.btnViewSN3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewSN3D.Image = global::EVRALIX.EE.Properties.Resources._245;
            this.btnViewSN3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViewSN3D.Name = "btnViewSN3D";
            this.btnViewSN3D.Size = new System.Drawing.Size(24, 24);
            this.btnViewSN3D.Tag = "3";
            this.btnViewSN3D.Text = "Side View from South to North";
            this.btnViewSN3D.Click += new System.EventHandler(this.btnViewXY3D_Click);
            //
            // btnViewNS3D
            //
            this.btnViewNS3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewNS3D.Image = global::EVRALIX.EE.Properties.Resources._247;
            this.btnViewNS3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViewNS3D.Name = "btnViewNS3D";
            this.btnViewNS3D.Size = new System.Drawing.Size(24, 24);
            this.btnViewNS3D.Tag = "4";
            this.btnViewNS3D.Text = "Side View from North to South";
            this.btnViewNS3D.Click += new System.EventHandler(this.btnViewXY3D_Click);
            //
            // toolStripSeparator47
            //
            this.toolStripSeparator47.Name = "toolStripSeparator47";
            this.toolStripSeparator47.Size = new System.Drawing.Size(6, 27);
            //
            // btnClipI3D
            //
            this.btnClipI3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnClipI3D.Image = global::EVRALIX.EE.Properties.Resources._234;
            this.btnClipI3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClipI3D.Name = "btnClipI3D";
            this.btnClipI3D.Size = new System.Drawing.Size(24, 24);
            this.btnClipI3D.Tag = "1";
            this.btnClipI3D.Text = "Animate Blanking along I Index";
            this.btnClipI3D.Click += new System.EventHandler(this.btnClipI3D_Click);
            //
            // btnClipJ3D
            //
            this.btnClipJ3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnClipJ3D.Image = global::EVRALIX.EE.Properties.Resources._235;
            this.btnClipJ3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClipJ3D.Name = "btnClipJ3D";
            this.btnClipJ3D.Size = new System.Drawing.Size(24, 24);
            this.btnClipJ3D.Tag = "2";
            this.btnClipJ3D.Text = "Animate Blanking along J Index";
            this.btnClipJ3D.Click += new System.EventHandler(this.btnClipI3D_Click);
            //
            // btnClipK3D
            //
            this.btnClipK3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnClipK3D.Image = global::EVRALIX.EE.Properties.Resources._236;
            this.btnClipK3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClipK3D.Name = "btnClipK3D";
            this.btnClipK3D.Size = new System.Drawing.Size(24, 24);
            this.btnClipK3D.Tag = "3";
            this.btnClipK3D.Text = "Animate Blanking along K Index";
            this.btnClipK3D.Click += new System.EventHandler(this.btnClipI3D_Click);
            //
            // toolStripSeparator48
            //
            this.toolStripSeparator48.Name = "toolStripSeparator48";
            this.toolStripSeparator48.Size = new System.Drawing.Size(6, 27);
            //
            // btnClip3D
            //
            this.btnClip3D.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnClip3D.Image = global::EVRALIX.EE.Properties.Resources._243;
            this.btnClip3D.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClip3D.Name = "btnClip3D";
            this.btnClip3D.Size = new System.Drawing.Size(24, 24);
            this.btnClip3D.Text = "Blanking and Clipping";
            this.btnClip3D.Click += new System.EventHandler(this.btnClip3D_Click);
            //
            // btnRotateZ
            //
            this.btnRotateZ.CheckOnClick = true;
            this.btnRotateZ.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRotateZ.Image = global::EVRALIX.EE.Properties.Resources._233;
            this.btnRotateZ.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRotateZ.Name = "btnRotateZ";
            this.btnRotateZ.Size = new System.Drawing.Size(24, 24);
            this.btnRotateZ.Text = "Animate Rotation about Z Axis";
            this.btnRotateZ.Click += new System.EventHandler(this.btnRotateZ_Click);
            //
            // btnFly
            //
            this.btnFly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFly.Image = global::EVRALIX.EE.Properties.Resources._242;
            this.btnFly.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFly.Name = "btnFly";
            this.btnFly.Size = new System.Drawing.Size(24, 24);
            this.btnFly.Text = "Flight Path Animation";
            this.btnFly.Click += new System.EventHandler(this.btnFly_Click);
            //
            // toolStripDropDownButton2
            //
            this.toolStripDropDownButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn3DTimingFrames,
            this.btn3DOtherControls});
            this.toolStripDropDownButton2.Image = global::EVRALIX.EE.Properties.Resources._82;
            this.toolStripDropDownButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            this.toolStripDropDownButton2.Size = new System.Drawing.Size(36, 24);
            this.toolStripDropDownButton2.Text = "Inset Frames";
            //
            // btn3DTimingFrames
            //
            this.btn3DTimingFrames.Image = global::EVRALIX.EE.Properties.Resources._82;
            this.btn3DTimingFrames.Name = "btn3DTimingFrames";
            this.btn3DTimingFrames.Size = new System.Drawing.Size(152, 22);
            this.btn3DTimingFrames.Text = "Timing Frames";
            this.btn3DTimingFrames.Click += new System.EventHandler(this.btnFrames_Click);
            //
            // btn3DOtherControls
            //
            this.btn3DOtherControls.Image = global::EVRALIX.EE.Properties.Resources._144;
            this.btn3DOtherControls.Name = "btn3DOtherControls";
            this.btn3DOtherControls.Size = new System.Drawing.Size(152, 22);
            this.btn3DOtherControls.Text = "Frame Control";
            this.btn3DOtherControls.Click += new System.EventHandler(this.mnuManageControls_Click);
            //
            // timeControl1
            //
            this.timeControl1.BaseDate = new System.DateTime(((long)(0)));
            this.timeControl1.Dock = System.Windows.Forms.DockStyle.None;
            this.timeControl1.FileName = "";
            this.timeControl1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.timeControl1.Index = 0;
            this.timeControl1.Label = "";
            this.timeControl1.Location = new System.Drawing.Point(3, 27);
            this.timeControl1.Margin = new System.Windows.Forms.Padding(3);
            this.timeControl1.Movable = false;
            this.timeControl1.Name = "timeControl1";
            this.timeControl1.Play = false;
            this.timeControl1.ShowGlobal = true;
            this.timeControl1.ShowReLoad = false;
            this.timeControl1.ShowSaveFile = false;
            this.timeControl1.Size = new System.Drawing.Size(441, 28);
            this.timeControl1.TabIndex = 14;
            this.timeControl1.Times = null;
            this.timeControl1.ToFile = false;
            this.timeControl1.UseGlobal = true;
            //
            // timerTracking
            //
            this.timerTracking.Tick += new System.EventHandler(this.timerTracking_Tick);
            //
            // frmView3D
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1322, 591);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.Name = "frmView3D";
            this.Text = "3D View";
            this.Activated += new System.EventHandler(this.frmView3D_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmView3D_FormClosed);
            this.Load += new System.EventHandler(this.frm_View3D_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmView3D_KeyDown);
            this.Resize += new System.EventHandler(this.frm_View3D_Resize);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tspView3D.ResumeLayout(false);
            this.tspView3D.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
