using EVRALIX.EE.Properties;
using MongoDB.Bson.Serialization.Serializers;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using static System.Collections.Specialized.BitVector32;
using Application = System.Windows.Forms.Application;
using Brushes = System.Drawing.Brushes;
using Color = System.Drawing.Color;
using Control = System.Windows.Forms.Control;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using DashStyle = EVRALIX.EE.DashStyle;
using Exception = System.Exception;
using File = System.IO.File;
using Image = System.Drawing.Image;
using Label = System.Windows.Forms.Label;
using MathF = System.MathF;
using MessageBox = System.Windows.Forms.MessageBox;
using Path = System.IO.Path;
using Text = System.Windows.Forms.Label;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.EE
{
    public partial class frmView3D
    {
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolStripContainer1 = new ToolStripContainer();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            toolStripProgressBar1 = new ToolStripProgressBar();
            toolStripStatusLabel2 = new ToolStripStatusLabel();
            layerControl1 = new ViewLayerPanel();
            glControl1 = new EVRALIX.Common.OpenGL.SafeGLControl();
            lblCellInfo = new Label();
            tspView3D = new ToolStrip();
            btnOpenLayout = new ToolStripButton();
            btnSaveLayout = new ToolStripButton();
            btnGraphics = new ToolStripButton();
            btnLayers3D = new ToolStripButton();
            toolStripSeparator21 = new ToolStripSeparator();
            btnView3DSettings = new ToolStripButton();
            btnLightSettings = new ToolStripButton();
            toolStripSeparator45 = new ToolStripSeparator();
            btnViewExtent3D = new ToolStripButton();
            btn2DHPan = new ToolStripButton();
            toolStripSeparator46 = new ToolStripSeparator();
            btnViewXY3D = new ToolStripButton();
            btnViewWE3D = new ToolStripButton();
            btnViewEW3D = new ToolStripButton();
            btnViewSN3D = new ToolStripButton();
            btnViewNS3D = new ToolStripButton();
            toolStripSeparator47 = new ToolStripSeparator();
            btnClipI3D = new ToolStripButton();
            btnClipJ3D = new ToolStripButton();
            btnClipK3D = new ToolStripButton();
            toolStripSeparator48 = new ToolStripSeparator();
            btnClip3D = new ToolStripButton();
            btnRotateZ = new ToolStripButton();
            btnComments3D = new ToolStripButton();
            toolStripDropDownButton2 = new ToolStripSplitButton();
            btn3DTimingFrames = new ToolStripMenuItem();
            btn3DOtherControls = new ToolStripMenuItem();
            timeControl1 = new EVRALIX.Controls.TimeControl();
            timerTracking = new System.Windows.Forms.Timer(components);
            toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.TopToolStripPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            statusStrip1.SuspendLayout();
            glControl1.SuspendLayout();
            tspView3D.SuspendLayout();
            SuspendLayout();
            // 
            // toolStripContainer1
            // 
            toolStripContainer1.BottomToolStripPanel.Controls.Add(statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            toolStripContainer1.ContentPanel.Controls.Add(layerControl1);
            toolStripContainer1.ContentPanel.Controls.Add(glControl1);
            toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1314, 501);
            toolStripContainer1.Dock = DockStyle.Fill;
            toolStripContainer1.Location = new System.Drawing.Point(4, 4);
            toolStripContainer1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.Size = new System.Drawing.Size(1314, 583);
            toolStripContainer1.TabIndex = 1;
            toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            toolStripContainer1.TopToolStripPanel.Controls.Add(tspView3D);
            toolStripContainer1.TopToolStripPanel.Controls.Add(timeControl1);
            // 
            // statusStrip1
            // 
            statusStrip1.Dock = DockStyle.None;
            statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1, toolStripProgressBar1, toolStripStatusLabel2 });
            statusStrip1.Location = new System.Drawing.Point(0, 0);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(1314, 27);
            statusStrip1.TabIndex = 2;
            statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new System.Drawing.Size(947, 25);
            toolStripStatusLabel1.Spring = true;
            // 
            // toolStripProgressBar1
            // 
            toolStripProgressBar1.Margin = new System.Windows.Forms.Padding(1);
            toolStripProgressBar1.Name = "toolStripProgressBar1";
            toolStripProgressBar1.Size = new System.Drawing.Size(150, 25);
            // 
            // toolStripStatusLabel2
            // 
            toolStripStatusLabel2.AutoSize = false;
            toolStripStatusLabel2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            toolStripStatusLabel2.Size = new System.Drawing.Size(200, 25);
            // 
            // layerControl1
            // 
            layerControl1.AccessibleName = "Layer Control";
            layerControl1.Caption = "Layer Control";
            layerControl1.Location = new System.Drawing.Point(184, 95);
            layerControl1.Margin = new System.Windows.Forms.Padding(5);
            layerControl1.Name = "layerControl1";
            layerControl1.Size = new System.Drawing.Size(233, 288);
            layerControl1.TabIndex = 1;
            // 
            // glControl1
            // 
            glControl1.API = OpenTK.Windowing.Common.ContextAPI.OpenGL;
            glControl1.APIVersion = new System.Version(3, 3, 0, 0);
            glControl1.BackColor = Color.White;
            glControl1.Controls.Add(lblCellInfo);
            glControl1.Dock = DockStyle.Fill;
            glControl1.Flags = OpenTK.Windowing.Common.ContextFlags.Default;
            glControl1.IsEventDriven = true;
            glControl1.Location = new System.Drawing.Point(0, 0);
            glControl1.Name = "glControl1";
            glControl1.Profile = OpenTK.Windowing.Common.ContextProfile.Core;
            glControl1.SharedContext = null;
            glControl1.Size = new System.Drawing.Size(1314, 501);
            glControl1.TabIndex = 12;
            glControl1.Text = "glControl1";
            glControl1.Load += glControl1_Load;
            glControl1.Paint += glControl1_Paint;
            glControl1.Resize += glControl1_Resize;
            // 
            // lblCellInfo
            // 
            lblCellInfo.AutoSize = true;
            lblCellInfo.BackColor = System.Drawing.Color.Yellow;
            lblCellInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            lblCellInfo.Location = new System.Drawing.Point(1035, 191);
            lblCellInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCellInfo.Name = "lblCellInfo";
            lblCellInfo.Size = new System.Drawing.Size(61, 15);
            lblCellInfo.TabIndex = 11;
            lblCellInfo.Text = "lblCellInfo";
            lblCellInfo.MouseDown += lblCellInfo_MouseDown;
            lblCellInfo.MouseMove += lblCellInfo_MouseMove;
            lblCellInfo.MouseUp += lblCellInfo_MouseUp;
            // 
            // tspView3D
            // 
            tspView3D.Dock = DockStyle.None;
            tspView3D.ImageScalingSize = new System.Drawing.Size(20, 20);
            tspView3D.Items.AddRange(new ToolStripItem[] { btnOpenLayout, btnSaveLayout, btnGraphics, btnLayers3D, toolStripSeparator21, btnView3DSettings, btnLightSettings, toolStripSeparator45, btnViewExtent3D, btn2DHPan, toolStripSeparator46, btnViewXY3D, btnViewWE3D, btnViewEW3D, btnViewSN3D, btnViewNS3D, toolStripSeparator47, btnClipI3D, btnClipJ3D, btnClipK3D, toolStripSeparator48, btnClip3D, btnRotateZ, btnComments3D, toolStripDropDownButton2 });
            tspView3D.Location = new System.Drawing.Point(3, 0);
            tspView3D.Name = "tspView3D";
            tspView3D.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            tspView3D.Size = new System.Drawing.Size(539, 27);
            tspView3D.TabIndex = 15;
            tspView3D.Text = "toolStrip1";
            // 
            // btnOpenLayout
            // 
            btnOpenLayout.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnOpenLayout.ImageTransparentColor = Color.Magenta;
            btnOpenLayout.Margin = new System.Windows.Forms.Padding(1);
            btnOpenLayout.Name = "btnOpenLayout";
            btnOpenLayout.Size = new System.Drawing.Size(24, 25);
            btnOpenLayout.Text = "Open Layout";
            btnOpenLayout.Click += btnOpenLayout_Click;
            // 
            // btnSaveLayout
            // 
            btnSaveLayout.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSaveLayout.ImageTransparentColor = Color.Magenta;
            btnSaveLayout.Margin = new System.Windows.Forms.Padding(1);
            btnSaveLayout.Name = "btnSaveLayout";
            btnSaveLayout.Size = new System.Drawing.Size(24, 25);
            btnSaveLayout.Text = "Save Layout";
            btnSaveLayout.Click += btnSaveLayout_Click;
            // 
            // btnGraphics
            // 
            btnGraphics.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnGraphics.ImageTransparentColor = Color.Magenta;
            btnGraphics.Name = "btnGraphics";
            btnGraphics.Size = new System.Drawing.Size(24, 24);
            btnGraphics.Text = "Export Image";
            btnGraphics.Click += btnGraphics_Click;
            // 
            // btnLayers3D
            // 
            btnLayers3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnLayers3D.ImageTransparentColor = Color.Magenta;
            btnLayers3D.Name = "btnLayers3D";
            btnLayers3D.Size = new System.Drawing.Size(24, 24);
            btnLayers3D.Text = "Toggle Layer Control Visibility";
            btnLayers3D.Click += btnLayers3D_Click;
            // 
            // toolStripSeparator21
            // 
            toolStripSeparator21.Name = "toolStripSeparator21";
            toolStripSeparator21.Size = new System.Drawing.Size(6, 27);
            // 
            // btnView3DSettings
            // 
            btnView3DSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnView3DSettings.ImageTransparentColor = Color.Magenta;
            btnView3DSettings.Name = "btnView3DSettings";
            btnView3DSettings.Size = new System.Drawing.Size(24, 24);
            btnView3DSettings.Text = "View 3D Settings";
            btnView3DSettings.Click += mnu3DSettings_Click;
            // 
            // btnLightSettings
            // 
            btnLightSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnLightSettings.ImageTransparentColor = Color.Magenta;
            btnLightSettings.Name = "btnLightSettings";
            btnLightSettings.Size = new System.Drawing.Size(24, 24);
            btnLightSettings.Text = "Light Settings";
            btnLightSettings.Click += mnuLightSettings_Click;
            // 
            // toolStripSeparator45
            // 
            toolStripSeparator45.Name = "toolStripSeparator45";
            toolStripSeparator45.Size = new System.Drawing.Size(6, 27);
            // 
            // btnViewExtent3D
            // 
            btnViewExtent3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnViewExtent3D.ImageTransparentColor = Color.Magenta;
            btnViewExtent3D.Name = "btnViewExtent3D";
            btnViewExtent3D.Size = new System.Drawing.Size(24, 24);
            btnViewExtent3D.Text = "Zoom to Full Extents";
            btnViewExtent3D.Click += btnViewExtent3D_Click;
            // 
            // btn2DHPan
            // 
            btn2DHPan.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btn2DHPan.ImageTransparentColor = Color.Magenta;
            btn2DHPan.Name = "btn2DHPan";
            btn2DHPan.Size = new System.Drawing.Size(24, 24);
            btn2DHPan.Tag = "2";
            btn2DHPan.Text = "Pan/Shift the View";
            btn2DHPan.Click += btn3DPan_Click;
            // 
            // toolStripSeparator46
            // 
            toolStripSeparator46.Name = "toolStripSeparator46";
            toolStripSeparator46.Size = new System.Drawing.Size(6, 27);
            // 
            // btnViewXY3D
            // 
            btnViewXY3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnViewXY3D.ImageTransparentColor = Color.Magenta;
            btnViewXY3D.Name = "btnViewXY3D";
            btnViewXY3D.Size = new System.Drawing.Size(24, 24);
            btnViewXY3D.Tag = "0";
            btnViewXY3D.Text = "Top View (XY Plane)";
            btnViewXY3D.Click += btnViewXY3D_Click;
            // 
            // btnViewWE3D
            // 
            btnViewWE3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnViewWE3D.ImageTransparentColor = Color.Magenta;
            btnViewWE3D.Name = "btnViewWE3D";
            btnViewWE3D.Size = new System.Drawing.Size(24, 24);
            btnViewWE3D.Tag = "1";
            btnViewWE3D.Text = "Side View from West to East";
            btnViewWE3D.Click += btnViewXY3D_Click;
            // 
            // btnViewEW3D
            // 
            btnViewEW3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnViewEW3D.ImageTransparentColor = Color.Magenta;
            btnViewEW3D.Name = "btnViewEW3D";
            btnViewEW3D.Size = new System.Drawing.Size(24, 24);
            btnViewEW3D.Tag = "2";
            btnViewEW3D.Text = "Side View from East to West";
            btnViewEW3D.Click += btnViewXY3D_Click;
            // 
            // btnViewSN3D
            // 
            btnViewSN3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnViewSN3D.ImageTransparentColor = Color.Magenta;
            btnViewSN3D.Name = "btnViewSN3D";
            btnViewSN3D.Size = new System.Drawing.Size(24, 24);
            btnViewSN3D.Tag = "3";
            btnViewSN3D.Text = "Side View from South to North";
            btnViewSN3D.Click += btnViewXY3D_Click;
            // 
            // btnViewNS3D
            // 
            btnViewNS3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnViewNS3D.ImageTransparentColor = Color.Magenta;
            btnViewNS3D.Name = "btnViewNS3D";
            btnViewNS3D.Size = new System.Drawing.Size(24, 24);
            btnViewNS3D.Tag = "4";
            btnViewNS3D.Text = "Side View from North to South";
            btnViewNS3D.Click += btnViewXY3D_Click;
            // 
            // toolStripSeparator47
            // 
            toolStripSeparator47.Name = "toolStripSeparator47";
            toolStripSeparator47.Size = new System.Drawing.Size(6, 27);
            // 
            // btnClipI3D
            // 
            btnClipI3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnClipI3D.ImageTransparentColor = Color.Magenta;
            btnClipI3D.Name = "btnClipI3D";
            btnClipI3D.Size = new System.Drawing.Size(24, 24);
            btnClipI3D.Tag = "1";
            btnClipI3D.Text = "Animate Blanking along I Index";
            btnClipI3D.Click += btnClipI3D_Click;
            // 
            // btnClipJ3D
            // 
            btnClipJ3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnClipJ3D.ImageTransparentColor = Color.Magenta;
            btnClipJ3D.Name = "btnClipJ3D";
            btnClipJ3D.Size = new System.Drawing.Size(24, 24);
            btnClipJ3D.Tag = "2";
            btnClipJ3D.Text = "Animate Blanking along J Index";
            btnClipJ3D.Click += btnClipI3D_Click;
            // 
            // btnClipK3D
            // 
            btnClipK3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnClipK3D.ImageTransparentColor = Color.Magenta;
            btnClipK3D.Name = "btnClipK3D";
            btnClipK3D.Size = new System.Drawing.Size(24, 24);
            btnClipK3D.Tag = "3";
            btnClipK3D.Text = "Animate Blanking along K Index";
            btnClipK3D.Click += btnClipI3D_Click;
            // 
            // toolStripSeparator48
            // 
            toolStripSeparator48.Name = "toolStripSeparator48";
            toolStripSeparator48.Size = new System.Drawing.Size(6, 27);
            // 
            // btnClip3D
            // 
            btnClip3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnClip3D.ImageTransparentColor = Color.Magenta;
            btnClip3D.Name = "btnClip3D";
            btnClip3D.Size = new System.Drawing.Size(24, 24);
            btnClip3D.Text = "Blanking and Clipping";
            btnClip3D.Click += btnClip3D_Click;
            // 
            // btnRotateZ
            // 
            btnRotateZ.CheckOnClick = true;
            btnRotateZ.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnRotateZ.ImageTransparentColor = Color.Magenta;
            btnRotateZ.Name = "btnRotateZ";
            btnRotateZ.Size = new System.Drawing.Size(24, 24);
            btnRotateZ.Text = "Animate Rotation about Z Axis";
            btnRotateZ.Click += btnRotateZ_Click;
            // 
            // btnComments3D
            // 
            btnComments3D.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnComments3D.ImageTransparentColor = Color.Magenta;
            btnComments3D.Name = "btnComments3D";
            btnComments3D.Size = new System.Drawing.Size(24, 24);
            btnComments3D.Text = "Comments";
            btnComments3D.ToolTipText = "Add and format text comments on the view";
            btnComments3D.Click += btnComments3D_Click;
            // 
            // toolStripDropDownButton2
            // 
            toolStripDropDownButton2.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripDropDownButton2.DropDownItems.AddRange(new ToolStripItem[] { btn3DTimingFrames, btn3DOtherControls });
            toolStripDropDownButton2.ImageTransparentColor = Color.Magenta;
            toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            toolStripDropDownButton2.Size = new System.Drawing.Size(36, 24);
            toolStripDropDownButton2.Text = "Inset Frames";
            // 
            // btn3DTimingFrames
            // 
            btn3DTimingFrames.Name = "btn3DTimingFrames";
            btn3DTimingFrames.Size = new System.Drawing.Size(152, 22);
            btn3DTimingFrames.Text = "Timing Frames";
            btn3DTimingFrames.Click += btnFrames_Click;
            // 
            // btn3DOtherControls
            // 
            btn3DOtherControls.Name = "btn3DOtherControls";
            btn3DOtherControls.Size = new System.Drawing.Size(152, 22);
            btn3DOtherControls.Text = "Frame Control";
            btn3DOtherControls.Click += mnuManageControls_Click;
            // 
            // timeControl1
            // 
            timeControl1.BaseDate = new System.DateTime(0L);
            timeControl1.Dock = DockStyle.None;
            timeControl1.FileName = "";
            timeControl1.ImageScalingSize = new System.Drawing.Size(20, 20);
            timeControl1.Index = 0;
            timeControl1.Label = "";
            timeControl1.Location = new System.Drawing.Point(3, 27);
            timeControl1.Margin = new System.Windows.Forms.Padding(3);
            timeControl1.Movable = false;
            timeControl1.Name = "timeControl1";
            timeControl1.Play = false;
            timeControl1.ShowGlobal = true;
            timeControl1.ShowReLoad = false;
            timeControl1.ShowSaveFile = false;
            timeControl1.Size = new System.Drawing.Size(441, 28);
            timeControl1.TabIndex = 14;
            timeControl1.Times = null;
            timeControl1.ToFile = false;
            timeControl1.UseGlobal = true;
            // 
            // timerTracking
            // 
            timerTracking.Tick += timerTracking_Tick;
            // 
            // frmView3D
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1322, 591);
            Controls.Add(toolStripContainer1);
            Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            Name = "frmView3D";
            Text = "3D View";
            Activated += frmView3D_Activated;
            FormClosed += frmView3D_FormClosed;
            Load += frm_View3D_Load;
            KeyDown += frmView3D_KeyDown;
            Resize += frm_View3D_Resize;
            toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            toolStripContainer1.BottomToolStripPanel.PerformLayout();
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            glControl1.ResumeLayout(false);
            glControl1.PerformLayout();
            tspView3D.ResumeLayout(false);
            tspView3D.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
