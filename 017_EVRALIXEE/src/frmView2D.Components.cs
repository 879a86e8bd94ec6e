/*
 * Builds the 2D plan view window: an OpenGL surface that fills the content panel, hidden floating
 * panels laid over it, a tool strip and a status strip, all wired to the form's event handlers.
 */
namespace EVRALIX.EE;

using System;  
using System.Collections.Generic;  
using System.ComponentModel;  
using System.Drawing;  
using System.Drawing.Drawing2D;  
using System.Drawing.Imaging;  
using System.IO;  
using System.Runtime.Versioning;  
using System.Windows.Forms;  
using EVRALIX.Common;  
using EVRALIX.Common.SystemHelpers.Controls;  
using EVRALIX.EFDC;  
using EVRALIX.Interfaces;  
using Microsoft.VisualBasic;  
using OpenTK.Graphics.OpenGL;  
using OpenTK.Mathematics;  
using OpenTK.WinForms;  
public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater
{
	/// <summary>
	/// Layout is suspended on each container until every control is set, then resumed. Menu items
	/// that share one Click handler each carry a different Tag string.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		EVRALIX.Bounds bounds2 = new EVRALIX.Bounds();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmView2D));
		toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
		statusStrip1 = new System.Windows.Forms.StatusStrip();
		tsslStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
		tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
		toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
		toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		tsslCoords = new System.Windows.Forms.ToolStripStatusLabel();
		toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
		objSelecteCells = new EVRALIX.Controls.SelectedCells();
		objEditCell = new EVRALIX.Controls.ObjectProperties();
		layerControl1 = new ViewLayerPanel();
		plCopyCell = new System.Windows.Forms.Panel();
		lblCopyCell = new System.Windows.Forms.Label();
		rdValue_Devide = new System.Windows.Forms.RadioButton();
		rdValue_Mult = new System.Windows.Forms.RadioButton();
		rdValue_Subtract = new System.Windows.Forms.RadioButton();
		rdValue_Add = new System.Windows.Forms.RadioButton();
		rdValue_Equal = new System.Windows.Forms.RadioButton();
		txtCopyCell = new System.Windows.Forms.TextBox();
		lblCellInfo = new System.Windows.Forms.Label();
		glControl1 = new EVRALIX.Common.OpenGL.SafeGLControl();
		tspView2D = new System.Windows.Forms.ToolStrip();
		btnOpenLayout = new System.Windows.Forms.ToolStripButton();
		btnSaveLayout = new System.Windows.Forms.ToolStripButton();
		btnGraphics = new System.Windows.Forms.ToolStripButton();
		btn2DHLayerControl = new System.Windows.Forms.ToolStripButton();
		toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
		btn2DHZoomExtent = new System.Windows.Forms.ToolStripButton();
		btn2DHZoomPrev = new System.Windows.Forms.ToolStripButton();
		btn2DHZoomRect = new System.Windows.Forms.ToolStripButton();
		btn2DHPan = new System.Windows.Forms.ToolStripButton();
		toolStripSeparator31 = new System.Windows.Forms.ToolStripSeparator();
		btn2DHPolyTool = new System.Windows.Forms.ToolStripSplitButton();
		btn2DHDrawPolyline = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHDeletePolyline = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHInsertPoint = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHDeletePoint = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHMovePoint = new System.Windows.Forms.ToolStripMenuItem();
		toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
		btn2DHShowRiverMiles = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHGenPolygonFromSelectedCells = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHGenPolylineFromSelectedCells = new System.Windows.Forms.ToolStripMenuItem();
		toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
		btn2DHClearPolylines = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHLoadPolylines = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHSavePolylines = new System.Windows.Forms.ToolStripMenuItem();
		toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
		btn2DHSelect = new System.Windows.Forms.ToolStripSplitButton();
		btn2DHSelectCell = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHLineSelect = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHRectSelect = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHPolygonSelect = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHCircleSelect = new System.Windows.Forms.ToolStripMenuItem();
		toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
		btn2DHCrossingPolylineFile = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHInsidePolygonFile = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHPointFile = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHCriteriaSelect = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHShowSelectedCells = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHInvertSelection = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHClearSelection = new System.Windows.Forms.ToolStripMenuItem();
		toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
		btn2DHSaveSelection = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHLoadSelection = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHCellEdit = new System.Windows.Forms.ToolStripSplitButton();
		btn2DHCellInfo = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHEditCell = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHCopyCell = new System.Windows.Forms.ToolStripMenuItem();
		toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
		btn2DHModifySelectedCells = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHDeleteSelectedValues = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHFillMissingValues = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHSmoothData = new System.Windows.Forms.ToolStripMenuItem();
		toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
		btn2DHInterpData = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHSetIJSlopes = new System.Windows.Forms.ToolStripMenuItem();
		toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
		btn2DHGeneralStatistics = new System.Windows.Forms.ToolStripSplitButton();
		btnGeneralStatistics = new System.Windows.Forms.ToolStripMenuItem();
		btnGeneralStatisticsVolume = new System.Windows.Forms.ToolStripMenuItem();
		toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
		toolStripDropDownButton1 = new System.Windows.Forms.ToolStripSplitButton();
		btn2DHTimingFrames = new System.Windows.Forms.ToolStripMenuItem();
		btn2DHOtherControls = new System.Windows.Forms.ToolStripMenuItem();
		btnRoseFrame = new System.Windows.Forms.ToolStripMenuItem();
		btnMeasure = new System.Windows.Forms.ToolStripButton();
		btnComments = new System.Windows.Forms.ToolStripButton();
		btnView2DHSettings = new System.Windows.Forms.ToolStripButton();
		timeControl1 = new EVRALIX.Controls.TimeControl();
		toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
		toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
		toolTip1 = new System.Windows.Forms.ToolTip(components);
		toolStripContainer1.BottomToolStripPanel.SuspendLayout();
		toolStripContainer1.ContentPanel.SuspendLayout();
		toolStripContainer1.SuspendLayout();
		statusStrip1.SuspendLayout();
		plCopyCell.SuspendLayout();
		tspView2D.SuspendLayout();
		SuspendLayout();
		// 
		// toolStripContainer1.BottomToolStripPanel
		// 
		toolStripContainer1.BottomToolStripPanel.Controls.Add(statusStrip1);
		// 
		// toolStripContainer1.ContentPanel
		// 
		toolStripContainer1.ContentPanel.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
		toolStripContainer1.ContentPanel.Controls.Add(objSelecteCells);
		toolStripContainer1.ContentPanel.Controls.Add(objEditCell);
		toolStripContainer1.ContentPanel.Controls.Add(layerControl1);
		toolStripContainer1.ContentPanel.Controls.Add(plCopyCell);
		toolStripContainer1.ContentPanel.Controls.Add(glControl1);
		toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1235, 616);
		toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
		toolStripContainer1.Location = new System.Drawing.Point(0, 0);
		toolStripContainer1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		toolStripContainer1.Name = "toolStripContainer1";
		toolStripContainer1.Size = new System.Drawing.Size(1235, 668);
		toolStripContainer1.TabIndex = 1;
		toolStripContainer1.Text = "toolStripContainer1";
		// 
		// statusStrip1
		// 
		statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
		statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
		statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tsslStatusLabel, tsslStatus, toolStripProgressBar1, toolStripSeparator1, tsslCoords, toolStripStatusLabel2 });
		statusStrip1.Location = new System.Drawing.Point(0, 0);
		statusStrip1.Name = "statusStrip1";
		statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
		statusStrip1.RightToLeft = System.Windows.Forms.RightToLeft.No;
		statusStrip1.Size = new System.Drawing.Size(1235, 27);
		statusStrip1.TabIndex = 2;
		statusStrip1.Text = "statusStrip1";
		// 
		// tsslStatusLabel
		// 
		tsslStatusLabel.Name = "tsslStatusLabel";
		tsslStatusLabel.Size = new System.Drawing.Size(84, 22);
		tsslStatusLabel.Text = "tsslStatusLabel";
		// 
		// tsslStatus
		// 
		tsslStatus.AutoSize = false;
		tsslStatus.Name = "tsslStatus";
		tsslStatus.Size = new System.Drawing.Size(823, 22);
		tsslStatus.Spring = true;
		tsslStatus.Text = "tsslStatus";
		// 
		// toolStripProgressBar1
		// 
		toolStripProgressBar1.Margin = new System.Windows.Forms.Padding(0);
		toolStripProgressBar1.Name = "toolStripProgressBar1";
		toolStripProgressBar1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		toolStripProgressBar1.Size = new System.Drawing.Size(135, 27);
		toolStripProgressBar1.Visible = false;
		// 
		// toolStripSeparator1
		// 
		toolStripSeparator1.Name = "toolStripSeparator1";
		toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
		// 
		// tsslCoords
		// 
		tsslCoords.AutoSize = false;
		tsslCoords.Margin = new System.Windows.Forms.Padding(0);
		tsslCoords.Name = "tsslCoords";
		tsslCoords.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		tsslCoords.Size = new System.Drawing.Size(301, 27);
		tsslCoords.Text = "tsslCoords";
		// 
		// toolStripStatusLabel2
		// 
		toolStripStatusLabel2.Margin = new System.Windows.Forms.Padding(0);
		toolStripStatusLabel2.Name = "toolStripStatusLabel2";
		toolStripStatusLabel2.Size = new System.Drawing.Size(10, 27);
		toolStripStatusLabel2.Text = "|";
		// 
		// objSelecteCells
		// 
		objSelecteCells.AccessibleName = "Selected Cells";
		objSelecteCells.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		objSelecteCells.Button = null;
		objSelecteCells.ChangeMode = ChangeBoundaryModes.None;
		objSelecteCells.Location = new System.Drawing.Point(100, 288);
		objSelecteCells.Margin = new System.Windows.Forms.Padding(5);
		objSelecteCells.Name = "objSelecteCells";
		objSelecteCells.Resizable = true;
		objSelecteCells.Size = new System.Drawing.Size(259, 241);
		objSelecteCells.Source = null;
		objSelecteCells.TabIndex = 12;
		objSelecteCells.Visible = false;
		// 
		// objEditCell
		// 
		objEditCell.AccessibleName = "Edit Cell";
		objEditCell.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		objEditCell.ChangeMode = ChangeBoundaryModes.None;
		objEditCell.Location = new System.Drawing.Point(678, 302);
		objEditCell.Margin = new System.Windows.Forms.Padding(5);
		objEditCell.Name = "objEditCell";
		objEditCell.Resizable = true;
		objEditCell.Size = new System.Drawing.Size(269, 338);
		objEditCell.Source = null;
		objEditCell.TabIndex = 9;
		objEditCell.Visible = false;
		objEditCell.KeyDown += objEditCell_KeyDown;
		objEditCell.KeyPress += objEditCell_KeyPress;
		objEditCell.MouseClick += objEditCell_MouseClick;
		// 
		// layerControl1
		// 
		layerControl1.AccessibleName = "Layer Control";
		layerControl1.Caption = "Layer Control";
		layerControl1.Control = null;
		layerControl1.EditingLayer = null;
		layerControl1.LayerIndex = -1;
		layerControl1.Layers = null;
		layerControl1.Location = new System.Drawing.Point(380, 293);
		layerControl1.Margin = new System.Windows.Forms.Padding(5);
		layerControl1.Name = "layerControl1";
		layerControl1.SelectedLayer = null;
		layerControl1.SingleView = false;
		layerControl1.Size = new System.Drawing.Size(254, 241);
		layerControl1.TabIndex = 6;
		// 
		// plCopyCell
		// 
		plCopyCell.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		plCopyCell.Controls.Add(lblCopyCell);
		plCopyCell.Controls.Add(rdValue_Devide);
		plCopyCell.Controls.Add(rdValue_Mult);
		plCopyCell.Controls.Add(rdValue_Subtract);
		plCopyCell.Controls.Add(rdValue_Add);
		plCopyCell.Controls.Add(rdValue_Equal);
		plCopyCell.Controls.Add(txtCopyCell);
		plCopyCell.Location = new System.Drawing.Point(717, 343);
		plCopyCell.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		plCopyCell.Name = "plCopyCell";
		plCopyCell.Size = new System.Drawing.Size(212, 60);
		plCopyCell.TabIndex = 11;
		plCopyCell.Visible = false;
		plCopyCell.MouseDown += plCopyCell_MouseDown;
		plCopyCell.MouseEnter += plCopyCell_MouseHover;
		plCopyCell.MouseLeave += plCopyCell_MouseLeave;
		plCopyCell.MouseHover += plCopyCell_MouseHover;
		plCopyCell.MouseMove += plCopyCell_MouseMove;
		plCopyCell.MouseUp += plCopyCell_MouseUp;
		// 
		// lblCopyCell
		// 
		lblCopyCell.AutoSize = true;
		lblCopyCell.Location = new System.Drawing.Point(4, 12);
		lblCopyCell.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		lblCopyCell.Name = "lblCopyCell";
		lblCopyCell.Size = new System.Drawing.Size(69, 15);
		lblCopyCell.TabIndex = 0;
		lblCopyCell.Text = "Copy Value:";
		lblCopyCell.MouseDown += plCopyCell_MouseDown;
		lblCopyCell.MouseEnter += plCopyCell_MouseHover;
		lblCopyCell.MouseHover += plCopyCell_MouseHover;
		lblCopyCell.MouseMove += plCopyCell_MouseMove;
		lblCopyCell.MouseUp += plCopyCell_MouseUp;
		// 
		// rdValue_Devide
		// 
		rdValue_Devide.AutoSize = true;
		rdValue_Devide.Location = new System.Drawing.Point(173, 37);
		rdValue_Devide.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		rdValue_Devide.Name = "rdValue_Devide";
		rdValue_Devide.Size = new System.Drawing.Size(30, 19);
		rdValue_Devide.TabIndex = 6;
		rdValue_Devide.TabStop = true;
		rdValue_Devide.Text = "/";
		toolTip1.SetToolTip(rdValue_Devide, "The paste value is the current value divided by the copy value.");
		rdValue_Devide.UseVisualStyleBackColor = true;
		// 
		// rdValue_Mult
		// 
		rdValue_Mult.AutoSize = true;
		rdValue_Mult.Location = new System.Drawing.Point(133, 37);
		rdValue_Mult.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		rdValue_Mult.Name = "rdValue_Mult";
		rdValue_Mult.Size = new System.Drawing.Size(30, 19);
		rdValue_Mult.TabIndex = 5;
		rdValue_Mult.TabStop = true;
		rdValue_Mult.Text = "*";
		toolTip1.SetToolTip(rdValue_Mult, "The paste value is the current value multiplied by the copy value.");
		rdValue_Mult.UseVisualStyleBackColor = true;
		// 
		// rdValue_Subtract
		// 
		rdValue_Subtract.AutoSize = true;
		rdValue_Subtract.Location = new System.Drawing.Point(93, 37);
		rdValue_Subtract.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		rdValue_Subtract.Name = "rdValue_Subtract";
		rdValue_Subtract.Size = new System.Drawing.Size(30, 19);
		rdValue_Subtract.TabIndex = 4;
		rdValue_Subtract.TabStop = true;
		rdValue_Subtract.Text = "-";
		toolTip1.SetToolTip(rdValue_Subtract, "The paste value is the current value minus the copy value.");
		rdValue_Subtract.UseVisualStyleBackColor = true;
		// 
		// rdValue_Add
		// 
		rdValue_Add.AutoSize = true;
		rdValue_Add.Location = new System.Drawing.Point(50, 37);
		rdValue_Add.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		rdValue_Add.Name = "rdValue_Add";
		rdValue_Add.Size = new System.Drawing.Size(33, 19);
		rdValue_Add.TabIndex = 3;
		rdValue_Add.TabStop = true;
		rdValue_Add.Text = "+";
		toolTip1.SetToolTip(rdValue_Add, "The paste value is the current value plus the copy value.");
		rdValue_Add.UseVisualStyleBackColor = true;
		// 
		// rdValue_Equal
		// 
		rdValue_Equal.AutoSize = true;
		rdValue_Equal.Checked = true;
		rdValue_Equal.Location = new System.Drawing.Point(7, 37);
		rdValue_Equal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		rdValue_Equal.Name = "rdValue_Equal";
		rdValue_Equal.Size = new System.Drawing.Size(33, 19);
		rdValue_Equal.TabIndex = 2;
		rdValue_Equal.TabStop = true;
		rdValue_Equal.Text = "=";
		toolTip1.SetToolTip(rdValue_Equal, "The paste value equal the copy value.");
		rdValue_Equal.UseVisualStyleBackColor = true;
		// 
		// txtCopyCell
		// 
		txtCopyCell.Location = new System.Drawing.Point(82, 8);
		txtCopyCell.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
		txtCopyCell.Name = "txtCopyCell";
		txtCopyCell.Size = new System.Drawing.Size(116, 23);
		txtCopyCell.TabIndex = 1;
		// 
		// lblCellInfo
		// 
		lblCellInfo.AccessibleName = "Cell Information";
		lblCellInfo.AutoSize = true;
		lblCellInfo.BackColor = System.Drawing.Color.Yellow;
		lblCellInfo.ForeColor = System.Drawing.SystemColors.ControlText;
		lblCellInfo.Location = new System.Drawing.Point(1068, 388);
		lblCellInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		lblCellInfo.Name = "lblCellInfo";
		lblCellInfo.Size = new System.Drawing.Size(61, 15);
		lblCellInfo.TabIndex = 10;
		lblCellInfo.Text = "lblCellInfo";
		lblCellInfo.MouseClick += lblCellInfo_MouseClick;
		lblCellInfo.MouseDown += lblCellInfo_MouseDown;
		lblCellInfo.MouseMove += lblCellInfo_MouseMove;
		lblCellInfo.MouseUp += lblCellInfo_MouseUp;
		// 
		// glControl1
		// 
		glControl1.API = OpenTK.Windowing.Common.ContextAPI.OpenGL;
		glControl1.APIVersion = new System.Version(3, 3, 0, 0);
		glControl1.BackColor = System.Drawing.Color.White;
		glControl1.Controls.Add(lblCellInfo);
		glControl1.Dock = System.Windows.Forms.DockStyle.Fill;
		glControl1.Flags = OpenTK.Windowing.Common.ContextFlags.Default;
		glControl1.IsEventDriven = true;
		glControl1.Location = new System.Drawing.Point(0, 0);
		glControl1.Name = "glControl1";
		glControl1.Profile = OpenTK.Windowing.Common.ContextProfile.Compatability;
		glControl1.Size = new System.Drawing.Size(1235, 616);
		glControl1.AllowDrop = true;
		glControl1.TabIndex = 15;
		glControl1.Text = "glControl1";
		glControl1.Load += glControl1_Load;
		glControl1.DragDrop += glControl1_DragDrop;
		glControl1.DragEnter += glControl1_DragEnter;
		glControl1.DragOver += glControl1_DragOver;
		glControl1.Paint += glControl1_Paint;
		glControl1.MouseDown += glControl1_MouseDown;
		glControl1.MouseDoubleClick += glControl1_MouseDoubleClick;
		glControl1.MouseEnter += glControl1_MouseEnter;
		glControl1.MouseMove += glControl1_MouseMove;
		glControl1.MouseUp += glControl1_MouseUp;
		glControl1.PreviewKeyDown += glControl1_PreviewKeyDown;
		glControl1.Resize += glControl1_Resize;
		// 
		// tspView2D
		// 
		tspView2D.Dock = System.Windows.Forms.DockStyle.None;
		tspView2D.ImageScalingSize = new System.Drawing.Size(20, 20);
		tspView2D.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { btnOpenLayout, btnSaveLayout, btnGraphics, btn2DHLayerControl, toolStripSeparator10, btn2DHZoomExtent, btn2DHZoomPrev, btn2DHZoomRect, btn2DHPan, toolStripSeparator31, btn2DHPolyTool, toolStripSeparator11, btn2DHSelect, btn2DHCellEdit, toolStripSeparator12, btn2DHGeneralStatistics, toolStripSeparator16, toolStripDropDownButton1, btnMeasure, btnComments, btnView2DHSettings });
		tspView2D.Location = new System.Drawing.Point(2, 0);
		tspView2D.Margin = new System.Windows.Forms.Padding(0, 2, 2, 2);
		tspView2D.Name = "tspView2D";
		tspView2D.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
		tspView2D.Size = new System.Drawing.Size(467, 27);
		tspView2D.TabIndex = 14;
		tspView2D.Text = "View2D Tool Bar";
		// 
		// btnOpenLayout
		// 
		btnOpenLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btnOpenLayout.Image = (System.Drawing.Image)resources.GetObject("btnOpenLayout.Image");
		btnOpenLayout.ImageTransparentColor = System.Drawing.Color.Magenta;
		btnOpenLayout.Margin = new System.Windows.Forms.Padding(1);
		btnOpenLayout.Name = "btnOpenLayout";
		btnOpenLayout.Size = new System.Drawing.Size(24, 25);
		btnOpenLayout.Text = "Open Layout";
		btnOpenLayout.Click +=  btnOpenLayout_Click;
		// 
		// btnSaveLayout
		// 
		btnSaveLayout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btnSaveLayout.Image = (System.Drawing.Image)resources.GetObject("btnSaveLayout.Image");
		btnSaveLayout.ImageTransparentColor = System.Drawing.Color.Magenta;
		btnSaveLayout.Margin = new System.Windows.Forms.Padding(1);
		btnSaveLayout.Name = "btnSaveLayout";
		btnSaveLayout.Size = new System.Drawing.Size(24, 25);
		btnSaveLayout.Text = "Save Layout";
		btnSaveLayout.Click += btnSaveLayout_Click;
		// 
		// btnGraphics
		// 
		btnGraphics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btnGraphics.Image = (System.Drawing.Image)resources.GetObject("btnGraphics.Image");
		btnGraphics.ImageTransparentColor = System.Drawing.Color.Magenta;
		btnGraphics.Name = "btnGraphics";
		btnGraphics.Size = new System.Drawing.Size(24, 24);
		btnGraphics.Text = "Export Image";
		btnGraphics.Click += btnGraphics_Click;
		// 
		// btn2DHLayerControl
		// 
		btn2DHLayerControl.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btn2DHLayerControl.Image = Properties.Resources._25;
		btn2DHLayerControl.ImageTransparentColor = System.Drawing.Color.Magenta;
		btn2DHLayerControl.Name = "btn2DHLayerControl";
		btn2DHLayerControl.Size = new System.Drawing.Size(24, 24);
		btn2DHLayerControl.Text = "Toggle Layer Control Visibility";
		btn2DHLayerControl.Click += btn2DHLayerControl_Click;
		// 
		// toolStripSeparator10
		// 
		toolStripSeparator10.Name = "toolStripSeparator10";
		toolStripSeparator10.Size = new System.Drawing.Size(6, 27);
		// 
		// btn2DHZoomExtent
		// 
		btn2DHZoomExtent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btn2DHZoomExtent.Image = Properties.Resources._15;
		btn2DHZoomExtent.ImageTransparentColor = System.Drawing.Color.Magenta;
		btn2DHZoomExtent.Name = "btn2DHZoomExtent";
		btn2DHZoomExtent.Size = new System.Drawing.Size(24, 24);
		btn2DHZoomExtent.Text = "Zoom to Full Extents";
		btn2DHZoomExtent.Click += tsb2dZoomExtent_Click;
		// 
		// btn2DHZoomPrev
		// 
		btn2DHZoomPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btn2DHZoomPrev.Image = Properties.Resources._34;
		btn2DHZoomPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
		btn2DHZoomPrev.Name = "btn2DHZoomPrev";
		btn2DHZoomPrev.Size = new System.Drawing.Size(24, 24);
		btn2DHZoomPrev.Text = "Previous View";
		btn2DHZoomPrev.Click += tsb2dZoomPrev_Click;
		// 
		// btn2DHZoomRect
		// 
		btn2DHZoomRect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btn2DHZoomRect.Image = Properties.Resources._93;
		btn2DHZoomRect.ImageTransparentColor = System.Drawing.Color.Magenta;
		btn2DHZoomRect.Name = "btn2DHZoomRect";
		btn2DHZoomRect.Size = new System.Drawing.Size(24, 24);
		btn2DHZoomRect.Tag = "1";
		btn2DHZoomRect.Text = "Zoom to Rectangle";
		btn2DHZoomRect.Click += stbZoomRect_Click;
		// 
		// btn2DHPan
		// 
		btn2DHPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btn2DHPan.Image = Properties.Resources._77;
		btn2DHPan.ImageTransparentColor = System.Drawing.Color.Magenta;
		btn2DHPan.Name = "btn2DHPan";
		btn2DHPan.Size = new System.Drawing.Size(24, 24);
		btn2DHPan.Tag = "2";
		btn2DHPan.Text = "Pan/Shift the View";
		btn2DHPan.Click += stbZoomRect_Click;
		// 
		// toolStripSeparator31
		// 
		toolStripSeparator31.Name = "toolStripSeparator31";
		toolStripSeparator31.Size = new System.Drawing.Size(6, 27);
		// 
		// btn2DHPolyTool
		// 
		btn2DHPolyTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btn2DHPolyTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { btn2DHDrawPolyline, btn2DHDeletePolyline, btn2DHInsertPoint, btn2DHDeletePoint, btn2DHMovePoint, toolStripMenuItem10, btn2DHShowRiverMiles, btn2DHGenPolygonFromSelectedCells, btn2DHGenPolylineFromSelectedCells, toolStripSeparator15, btn2DHClearPolylines, btn2DHLoadPolylines, btn2DHSavePolylines });
		btn2DHPolyTool.Image = Properties.Resources._120;
		btn2DHPolyTool.ImageTransparentColor = System.Drawing.Color.Magenta;
		btn2DHPolyTool.Name = "btn2DHPolyTool";
		btn2DHPolyTool.Size = new System.Drawing.Size(36, 24);
		btn2DHPolyTool.Text = "Polyline/Polygon Tools";
		btn2DHPolyTool.ToolTipText = "Poly Tools";
		btn2DHPolyTool.ButtonClick += btn2DHPolyTool_ButtonClick;
		btn2DHPolyTool.DropDownOpening += tsbPolyTool_DropDownOpening;
		// 
		// btn2DHDrawPolyline
		// 
		btn2DHDrawPolyline.Image = Properties.Resources._43;
		btn2DHDrawPolyline.Name = "btn2DHDrawPolyline";
		btn2DHDrawPolyline.Size = new System.Drawing.Size(259, 22);
		btn2DHDrawPolyline.Tag = "20";
		btn2DHDrawPolyline.Text = "Draw Polyline";
		btn2DHDrawPolyline.Click += polyToolStripMenuItem_Click;
		// 
		// btn2DHDeletePolyline
		// 
		btn2DHDeletePolyline.Image = Properties.Resources._42;
		btn2DHDeletePolyline.Name = "btn2DHDeletePolyline";
		btn2DHDeletePolyline.Size = new System.Drawing.Size(259, 22);
		btn2DHDeletePolyline.Tag = "26";
		btn2DHDeletePolyline.Text = "Delete Polyline";
		btn2DHDeletePolyline.Click += polyToolStripMenuItem_Click;
		// 
		// btn2DHInsertPoint
		// 
		btn2DHInsertPoint.Image = Properties.Resources._41;
		btn2DHInsertPoint.Name = "btn2DHInsertPoint";
		btn2DHInsertPoint.Size = new System.Drawing.Size(259, 22);
		btn2DHInsertPoint.Tag = "31";
		btn2DHInsertPoint.Text = "Insert Point";
		btn2DHInsertPoint.Click += polyToolStripMenuItem_Click;
		// 
		// btn2DHDeletePoint
		// 
		btn2DHDeletePoint.Image = Properties.Resources._38;
		btn2DHDeletePoint.Name = "btn2DHDeletePoint";
		btn2DHDeletePoint.Size = new System.Drawing.Size(259, 22);
		btn2DHDeletePoint.Tag = "32";
		btn2DHDeletePoint.Text = "Delete Point";
		btn2DHDeletePoint.Click += polyToolStripMenuItem_Click;
		// 
		// btn2DHMovePoint
		// 
		btn2DHMovePoint.Image = Properties.Resources._39;
		btn2DHMovePoint.Name = "btn2DHMovePoint";
		btn2DHMovePoint.Size = new System.Drawing.Size(259, 22);
		btn2DHMovePoint.Tag = "33";
		btn2DHMovePoint.Text = "Move Point";
		btn2DHMovePoint.Click += polyToolStripMenuItem_Click;
		// 
		// toolStripMenuItem10
		// 
		toolStripMenuItem10.Name = "toolStripMenuItem10";
		toolStripMenuItem10.Size = new System.Drawing.Size(256, 6);
		// 
		// btn2DHShowRiverMiles
		// 
		btn2DHShowRiverMiles.Image = Properties.Resources._128;
		btn2DHShowRiverMiles.Name = "btn2DHShowRiverMiles";
		btn2DHShowRiverMiles.Size = new System.Drawing.Size(259, 22);
		btn2DHShowRiverMiles.Tag = "36";
		btn2DHShowRiverMiles.Text = "Show River Miles";
		btn2DHShowRiverMiles.Click += polyToolStripMenuItem_Click;
		// 
		// btn2DHGenPolygonFromSelectedCells
		// 
		btn2DHGenPolygonFromSelectedCells.Image = Properties.Resources._250;
		btn2DHGenPolygonFromSelectedCells.Name = "btn2DHGenPolygonFromSelectedCells";
		btn2DHGenPolygonFromSelectedCells.Size = new System.Drawing.Size(259, 22);
		btn2DHGenPolygonFromSelectedCells.Tag = "65";
		btn2DHGenPolygonFromSelectedCells.Text = "Create Polygon from Selected Cells";
		btn2DHGenPolygonFromSelectedCells.Click += mnu2DHGenPolygon_Click;
		// 
		// btn2DHGenPolylineFromSelectedCells
		// 
		btn2DHGenPolylineFromSelectedCells.Image = Properties.Resources._129;
		btn2DHGenPolylineFromSelectedCells.Name = "btn2DHGenPolylineFromSelectedCells";
		btn2DHGenPolylineFromSelectedCells.Size = new System.Drawing.Size(259, 22);
		btn2DHGenPolylineFromSelectedCells.Tag = "66";
		btn2DHGenPolylineFromSelectedCells.Text = "Create Polyline from Selected Cells";
		btn2DHGenPolylineFromSelectedCells.Visible = false;
		btn2DHGenPolylineFromSelectedCells.Click += mnu2DHGenPolyline_Click;
		// 
		// toolStripSeparator15
		// 
		toolStripSeparator15.Name = "toolStripSeparator15";
		toolStripSeparator15.Size = new System.Drawing.Size(256, 6);
		// 
		// btn2DHClearPolylines
		// 
		btn2DHClearPolylines.Image = Properties.Resources._46;
		btn2DHClearPolylines.Name = "btn2DHClearPolylines";
		btn2DHClearPolylines.Size = new System.Drawing.Size(259, 22);
		btn2DHClearPolylines.Tag = "67";
		btn2DHClearPolylines.Text = "Clear Polylines";
		btn2DHClearPolylines.Click += clearPolylinesToolStripMenuItem_Click;
		// 
		// btn2DHLoadPolylines
		// 
		btn2DHLoadPolylines.Image = Properties.Resources._40;
		btn2DHLoadPolylines.Name = "btn2DHLoadPolylines";
		btn2DHLoadPolylines.Size = new System.Drawing.Size(259, 22);
		btn2DHLoadPolylines.Tag = "68";
		btn2DHLoadPolylines.Text = "Load Polylines";
		btn2DHLoadPolylines.Click += loadPolylinesToolStripMenuItem_Click;
		// 
		// btn2DHSavePolylines
		// 
		btn2DHSavePolylines.Image = Properties.Resources._36;
		btn2DHSavePolylines.Name = "btn2DHSavePolylines";
		btn2DHSavePolylines.Size = new System.Drawing.Size(259, 22);
		btn2DHSavePolylines.Tag = "69";
		btn2DHSavePolylines.Text = "Save Polylines";
		btn2DHSavePolylines.Click += savePolylinesToolStripMenuItem_Click;
		// 
		// toolStripSeparator11
		// 
		toolStripSeparator11.Name = "toolStripSeparator11";
		toolStripSeparator11.Size = new System.Drawing.Size(6, 27);
		// 
		// btn2DHSelect
		// 
		btn2DHSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btn2DHSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { btn2DHSelectCell, btn2DHLineSelect, btn2DHRectSelect, btn2DHPolygonSelect, btn2DHCircleSelect, toolStripMenuItem2, btn2DHCrossingPolylineFile, btn2DHInsidePolygonFile, btn2DHPointFile, btn2DHCriteriaSelect, btn2DHShowSelectedCells, btn2DHInvertSelection, btn2DHClearSelection, toolStripMenuItem3, btn2DHSaveSelection, btn2DHLoadSelection });
		btn2DHSelect.Image = Properties.Resources._73;
		btn2DHSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
		btn2DHSelect.Name = "btn2DHSelect";
		btn2DHSelect.Size = new System.Drawing.Size(36, 24);
		btn2DHSelect.Text = "Selection Tool";
		btn2DHSelect.ToolTipText = "Selection Tool";
		btn2DHSelect.ButtonClick += btn2DHSelect_ButtonClick;
		// 
		// btn2DHSelectCell
		// 
		btn2DHSelectCell.Image = Properties.Resources._115;
		btn2DHSelectCell.Name = "btn2DHSelectCell";
		btn2DHSelectCell.Size = new System.Drawing.Size(216, 22);
		btn2DHSelectCell.Tag = "10";
		btn2DHSelectCell.Text = "Select Object";
		btn2DHSelectCell.Click += tsmnuSelectObject_Click;
		// 
		// btn2DHLineSelect
		// 
		btn2DHLineSelect.Image = Properties.Resources._116;
		btn2DHLineSelect.Name = "btn2DHLineSelect";
		btn2DHLineSelect.Size = new System.Drawing.Size(216, 22);
		btn2DHLineSelect.Tag = "11";
		btn2DHLineSelect.Text = "Line Crossing";
		btn2DHLineSelect.Click += tsmnuSelectObject_Click;
		// 
		// btn2DHRectSelect
		// 
		btn2DHRectSelect.Image = Properties.Resources._117;
		btn2DHRectSelect.Name = "btn2DHRectSelect";
		btn2DHRectSelect.Size = new System.Drawing.Size(216, 22);
		btn2DHRectSelect.Tag = "12";
		btn2DHRectSelect.Text = "Inside Rectangle";
		btn2DHRectSelect.Click += tsmnuSelectObject_Click;
		// 
		// btn2DHPolygonSelect
		// 
		btn2DHPolygonSelect.Image = Properties.Resources._118;
		btn2DHPolygonSelect.Name = "btn2DHPolygonSelect";
		btn2DHPolygonSelect.Size = new System.Drawing.Size(216, 22);
		btn2DHPolygonSelect.Tag = "13";
		btn2DHPolygonSelect.Text = "Inside Polygon";
		btn2DHPolygonSelect.Click += tsmnuSelectObject_Click;
		// 
		// btn2DHCircleSelect
		// 
		btn2DHCircleSelect.Image = Properties.Resources._92;
		btn2DHCircleSelect.Name = "btn2DHCircleSelect";
		btn2DHCircleSelect.Size = new System.Drawing.Size(216, 22);
		btn2DHCircleSelect.Tag = "14";
		btn2DHCircleSelect.Text = "Inside Circle";
		btn2DHCircleSelect.Click += tsmnuSelectObject_Click;
		// 
		// toolStripMenuItem2
		// 
		toolStripMenuItem2.Name = "toolStripMenuItem2";
		toolStripMenuItem2.Size = new System.Drawing.Size(213, 6);
		// 
		// btn2DHCrossingPolylineFile
		// 
		btn2DHCrossingPolylineFile.Image = Properties.Resources._45;
		btn2DHCrossingPolylineFile.Name = "btn2DHCrossingPolylineFile";
		btn2DHCrossingPolylineFile.Size = new System.Drawing.Size(216, 22);
		btn2DHCrossingPolylineFile.Tag = "56";
		btn2DHCrossingPolylineFile.Text = "Crossing Polylines in File ...";
		btn2DHCrossingPolylineFile.Click += tsmnuPolylineFile_Click;
		// 
		// btn2DHInsidePolygonFile
		// 
		btn2DHInsidePolygonFile.Image = Properties.Resources._47;
		btn2DHInsidePolygonFile.Name = "btn2DHInsidePolygonFile";
		btn2DHInsidePolygonFile.Size = new System.Drawing.Size(216, 22);
		btn2DHInsidePolygonFile.Tag = "57";
		btn2DHInsidePolygonFile.Text = "Inside Polygons in File ...";
		btn2DHInsidePolygonFile.Click += tsmnuSelectFile_Click;
		// 
		// btn2DHPointFile
		// 
		btn2DHPointFile.Image = Properties.Resources._270;
		btn2DHPointFile.Name = "btn2DHPointFile";
		btn2DHPointFile.Size = new System.Drawing.Size(216, 22);
		btn2DHPointFile.Tag = "58";
		btn2DHPointFile.Text = "Containing Points in File...";
		btn2DHPointFile.Click += mnu2DHPointFile_Click;
		// 
		// btn2DHCriteriaSelect
		// 
		btn2DHCriteriaSelect.Image = Properties.Resources._91;
		btn2DHCriteriaSelect.Name = "btn2DHCriteriaSelect";
		btn2DHCriteriaSelect.Size = new System.Drawing.Size(216, 22);
		btn2DHCriteriaSelect.Tag = "59";
		btn2DHCriteriaSelect.Text = "Using Criteria";
		btn2DHCriteriaSelect.Click += usingCriteriaToolStripMenuItem_Click;
		// 
		// btn2DHShowSelectedCells
		// 
		btn2DHShowSelectedCells.Image = Properties.Resources._87;
		btn2DHShowSelectedCells.Name = "btn2DHShowSelectedCells";
		btn2DHShowSelectedCells.Size = new System.Drawing.Size(216, 22);
		btn2DHShowSelectedCells.Tag = "60";
		btn2DHShowSelectedCells.Text = "Show Selected Cells";
		btn2DHShowSelectedCells.Click += showSelectedCellsToolStripMenuItem_Click;
		// 
		// btn2DHInvertSelection
		// 
		btn2DHInvertSelection.Image = Properties.Resources._56;
		btn2DHInvertSelection.Name = "btn2DHInvertSelection";
		btn2DHInvertSelection.Size = new System.Drawing.Size(216, 22);
		btn2DHInvertSelection.Tag = "61";
		btn2DHInvertSelection.Text = "Invert Selection";
		btn2DHInvertSelection.Click += invertSelectionToolStripMenuItem_Click;
		// 
		// btn2DHClearSelection
		// 
		btn2DHClearSelection.Image = Properties.Resources._119;
		btn2DHClearSelection.Name = "btn2DHClearSelection";
		btn2DHClearSelection.Size = new System.Drawing.Size(216, 22);
		btn2DHClearSelection.Tag = "62";
		btn2DHClearSelection.Text = "Clear Selection";
		btn2DHClearSelection.Click += tsmnuClearSelection_Click;
		// 
		// toolStripMenuItem3
		// 
		toolStripMenuItem3.Name = "toolStripMenuItem3";
		toolStripMenuItem3.Size = new System.Drawing.Size(213, 6);
		// 
		// btn2DHSaveSelection
		// 
		btn2DHSaveSelection.Image = Properties.Resources._48;
		btn2DHSaveSelection.Name = "btn2DHSaveSelection";
		btn2DHSaveSelection.Size = new System.Drawing.Size(216, 22);
		btn2DHSaveSelection.Tag = "63";
		btn2DHSaveSelection.Text = "Save Selection";
		btn2DHSaveSelection.Click += tsmnuSaveSelection_Click;
		// 
		// btn2DHLoadSelection
		// 
		btn2DHLoadSelection.Image = Properties.Resources._49;
		btn2DHLoadSelection.Name = "btn2DHLoadSelection";
		btn2DHLoadSelection.Size = new System.Drawing.Size(216, 22);
		btn2DHLoadSelection.Tag = "64";
		btn2DHLoadSelection.Text = "Load Selection";
		btn2DHLoadSelection.Click += tsmnuLoadSelection_Click;
		// 
		// btn2DHCellEdit
		// 
		btn2DHCellEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btn2DHCellEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { btn2DHCellInfo, btn2DHEditCell, btn2DHCopyCell, toolStripMenuItem9, btn2DHModifySelectedCells, btn2DHDeleteSelectedValues, btn2DHFillMissingValues, btn2DHSmoothData, toolStripMenuItem11, btn2DHInterpData, btn2DHSetIJSlopes });
		btn2DHCellEdit.Image = Properties.Resources._35;
		btn2DHCellEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
		btn2DHCellEdit.Name = "btn2DHCellEdit";
		btn2DHCellEdit.Size = new System.Drawing.Size(36, 24);
		btn2DHCellEdit.Text = "Grid Cell Tool";
		btn2DHCellEdit.ButtonClick += btn2DHCellEdit_ButtonClick;
		// 
		// btn2DHCellInfo
		// 
		btn2DHCellInfo.Image = Properties.Resources._35;
		btn2DHCellInfo.Name = "btn2DHCellInfo";
		btn2DHCellInfo.Size = new System.Drawing.Size(195, 22);
		btn2DHCellInfo.Tag = "3";
		btn2DHCellInfo.Text = "Cell Information";
		btn2DHCellInfo.ToolTipText = "View Cell Properties";
		btn2DHCellInfo.Click += mnuViewCellProperties_Click;
		// 
		// btn2DHEditCell
		// 
		btn2DHEditCell.Image = Properties.Resources._86;
		btn2DHEditCell.Name = "btn2DHEditCell";
		btn2DHEditCell.Size = new System.Drawing.Size(195, 22);
		btn2DHEditCell.Tag = "4";
		btn2DHEditCell.Text = "Edit Cell Properties";
		btn2DHEditCell.ToolTipText = "Edit Cell Properties";
		btn2DHEditCell.Click += mnuViewCellProperties_Click;
		// 
		// btn2DHCopyCell
		// 
		btn2DHCopyCell.Image = Properties.Resources._122;
		btn2DHCopyCell.Name = "btn2DHCopyCell";
		btn2DHCopyCell.Size = new System.Drawing.Size(195, 22);
		btn2DHCopyCell.Tag = "6";
		btn2DHCopyCell.Text = "Copy Cell Properties";
		btn2DHCopyCell.ToolTipText = "Copy Cell Properties";
		btn2DHCopyCell.Click += mnuViewCellProperties_Click;
		// 
		// toolStripMenuItem9
		// 
		toolStripMenuItem9.Name = "toolStripMenuItem9";
		toolStripMenuItem9.Size = new System.Drawing.Size(192, 6);
		// 
		// btn2DHModifySelectedCells
		// 
		btn2DHModifySelectedCells.Image = Properties.Resources._121;
		btn2DHModifySelectedCells.Name = "btn2DHModifySelectedCells";
		btn2DHModifySelectedCells.Size = new System.Drawing.Size(195, 22);
		btn2DHModifySelectedCells.Tag = "70";
		btn2DHModifySelectedCells.Text = "Modify Selected Values";
		btn2DHModifySelectedCells.Click += modifySelectedCellsToolStripMenuItem_Click;
		// 
		// btn2DHDeleteSelectedValues
		// 
		btn2DHDeleteSelectedValues.Image = Properties.Resources._123;
		btn2DHDeleteSelectedValues.Name = "btn2DHDeleteSelectedValues";
		btn2DHDeleteSelectedValues.Size = new System.Drawing.Size(195, 22);
		btn2DHDeleteSelectedValues.Tag = "71";
		btn2DHDeleteSelectedValues.Text = "Delete Selected Values";
		btn2DHDeleteSelectedValues.Click += mnuDeleteSelectedValues_Click;
		// 
		// btn2DHFillMissingValues
		// 
		btn2DHFillMissingValues.Image = Properties.Resources._124;
		btn2DHFillMissingValues.Name = "btn2DHFillMissingValues";
		btn2DHFillMissingValues.Size = new System.Drawing.Size(195, 22);
		btn2DHFillMissingValues.Tag = "72";
		btn2DHFillMissingValues.Text = "Fill Missing Values";
		btn2DHFillMissingValues.Click += mnuFillMissing_Click;
		// 
		// btn2DHSmoothData
		// 
		btn2DHSmoothData.Image = Properties.Resources._317;
		btn2DHSmoothData.Name = "btn2DHSmoothData";
		btn2DHSmoothData.Size = new System.Drawing.Size(195, 22);
		btn2DHSmoothData.Text = "Smooth Data";
		btn2DHSmoothData.Click += btn2DHSmoothData_Click;
		// 
		// toolStripMenuItem11
		// 
		toolStripMenuItem11.Name = "toolStripMenuItem11";
		toolStripMenuItem11.Size = new System.Drawing.Size(192, 6);
		// 
		// btn2DHInterpData
		// 
		btn2DHInterpData.Image = Properties.Resources._57;
		btn2DHInterpData.Name = "btn2DHInterpData";
		btn2DHInterpData.Size = new System.Drawing.Size(195, 22);
		btn2DHInterpData.Tag = "73";
		btn2DHInterpData.Text = "Interpolate from Data";
		btn2DHInterpData.Click += interpolateFromDataToolStripMenuItem_Click;
		// 
		// btn2DHSetIJSlopes
		// 
		btn2DHSetIJSlopes.Image = Properties.Resources._125;
		btn2DHSetIJSlopes.Name = "btn2DHSetIJSlopes";
		btn2DHSetIJSlopes.Size = new System.Drawing.Size(195, 22);
		btn2DHSetIJSlopes.Tag = "74";
		btn2DHSetIJSlopes.Text = "Set IJ Slopes";
		btn2DHSetIJSlopes.Click += mnuSetIJSlopes_Click;
		// 
		// toolStripSeparator12
		// 
		toolStripSeparator12.Name = "toolStripSeparator12";
		toolStripSeparator12.Size = new System.Drawing.Size(6, 27);
		// 
		// btn2DHGeneralStatistics
		// 
		btn2DHGeneralStatistics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btn2DHGeneralStatistics.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { btnGeneralStatistics, btnGeneralStatisticsVolume });
		btn2DHGeneralStatistics.Image = (System.Drawing.Image)resources.GetObject("btn2DHGeneralStatistics.Image");
		btn2DHGeneralStatistics.ImageTransparentColor = System.Drawing.Color.Magenta;
		btn2DHGeneralStatistics.Name = "btn2DHGeneralStatistics";
		btn2DHGeneralStatistics.Size = new System.Drawing.Size(36, 24);
		btn2DHGeneralStatistics.Text = "General Statistics";
		btn2DHGeneralStatistics.ButtonClick += btn2DHGeneralStatistics_ButtonClick;
		// 
		// btnGeneralStatistics
		// 
		btnGeneralStatistics.Name = "btnGeneralStatistics";
		btnGeneralStatistics.Size = new System.Drawing.Size(163, 22);
		btnGeneralStatistics.Text = "General Statistics";
		btnGeneralStatistics.Click += btnGeneralStatistics_Click;
		// 
		// btnGeneralStatisticsVolume
		// 
		btnGeneralStatisticsVolume.Name = "btnGeneralStatisticsVolume";
		btnGeneralStatisticsVolume.Size = new System.Drawing.Size(163, 22);
		btnGeneralStatisticsVolume.Text = "Volume Statistics";
		btnGeneralStatisticsVolume.ToolTipText = "Plot Time Series of Volume Weighted Average";
		btnGeneralStatisticsVolume.Click += btnGeneralStatisticsVolume_Click;
		// 
		// toolStripSeparator16
		// 
		toolStripSeparator16.Name = "toolStripSeparator16";
		toolStripSeparator16.Size = new System.Drawing.Size(6, 27);
		// 
		// toolStripDropDownButton1
		// 
		toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { btn2DHTimingFrames, btn2DHOtherControls, btnRoseFrame });
		toolStripDropDownButton1.Image = Properties.Resources._82;
		toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
		toolStripDropDownButton1.Name = "toolStripDropDownButton1";
		toolStripDropDownButton1.Size = new System.Drawing.Size(36, 24);
		toolStripDropDownButton1.Text = "Inset Frames";
		toolStripDropDownButton1.ButtonClick += toolStripDropDownButton1_ButtonClick;
		// 
		// btn2DHTimingFrames
		// 
		btn2DHTimingFrames.Image = Properties.Resources._82;
		btn2DHTimingFrames.Name = "btn2DHTimingFrames";
		btn2DHTimingFrames.Size = new System.Drawing.Size(152, 22);
		btn2DHTimingFrames.Tag = "75";
		btn2DHTimingFrames.Text = "Timing Frames";
		btn2DHTimingFrames.Click += new System.EventHandler(btnFrames_Click);
		// 
		// btn2DHOtherControls
		// 
		btn2DHOtherControls.Image = Properties.Resources._144;
		btn2DHOtherControls.Name = "btn2DHOtherControls";
		btn2DHOtherControls.Size = new System.Drawing.Size(152, 22);
		btn2DHOtherControls.Tag = "76";
		btn2DHOtherControls.Text = "Frame Control";
		btn2DHOtherControls.Click += mnuManageControls_Click;
		// 
		// btnRoseFrame
		// 
		btnRoseFrame.Image = Properties.Resources.rose;
		btnRoseFrame.Name = "btnRoseFrame";
		btnRoseFrame.Size = new System.Drawing.Size(152, 22);
		btnRoseFrame.Tag = "77";
		btnRoseFrame.Text = "Rose Frames";
		btnRoseFrame.Click += btnRoseFrame_Click;
		// 
		// btnMeasure
		// 
		btnMeasure.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btnMeasure.Image = Properties.Resources._253;
		btnMeasure.ImageTransparentColor = System.Drawing.Color.Magenta;
		btnMeasure.Name = "btnMeasure";
		btnMeasure.Size = new System.Drawing.Size(24, 24);
		btnMeasure.Text = "Measurement Tool";
		btnMeasure.Click += btnMeasure_Click;
		// 
		// btnComments
		// 
		btnComments.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btnComments.Name = "btnComments";
		btnComments.Size = new System.Drawing.Size(24, 24);
		btnComments.Text = "Comments";
		btnComments.Click += btnComments_Click;
		// 
		// btnView2DHSettings
		// 
		btnView2DHSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		btnView2DHSettings.Image = Properties.Resources._189;
		btnView2DHSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
		btnView2DHSettings.Name = "btnView2DHSettings";
		btnView2DHSettings.Size = new System.Drawing.Size(24, 24);
		btnView2DHSettings.Text = "View 2DH Settings";
		btnView2DHSettings.Click += btnView2DHSettings_Click;
		// 
		// timeControl1
		// 
		timeControl1.BaseDate = new System.DateTime(((long)0));
		timeControl1.Dock = System.Windows.Forms.DockStyle.None;
		timeControl1.FileName = "";
		timeControl1.Index = 0;
		timeControl1.Label = "";
		timeControl1.Location = new System.Drawing.Point(2, 0);
		timeControl1.Movable = false;
		timeControl1.Name = "timeControl1";
		timeControl1.Play = false;
		timeControl1.ShowGlobal = true;
		timeControl1.ShowReLoad = false;
		timeControl1.ShowSaveFile = false;
		timeControl1.Size = new System.Drawing.Size(437, 28);
		timeControl1.TabIndex = 15;
		timeControl1.Times = null;
		timeControl1.ToFile = false;
		timeControl1.UseGlobal = true;
		// 
		// toolStripLabel1
		// 
		toolStripLabel1.Name = "toolStripLabel1";
		toolStripLabel1.Size = new System.Drawing.Size(45, 24);
		toolStripLabel1.Text = "Time:";
		// 
		// toolStripTextBox1
		// 
		toolStripTextBox1.Name = "toolStripTextBox1";
		toolStripTextBox1.Size = new System.Drawing.Size(100, 27);
		// 
		// frmView2D
		// 
		AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(1235, 668);
		Controls.Add(tspView2D);
		Controls.Add(timeControl1);
		Controls.Add(toolStripContainer1);
		DoubleBuffered = true;
		HelpButton = true;
		Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
		Margin = new System.Windows.Forms.Padding(5);
		Name = "frmView2D";
		Tag = "223445042";
		Text = "2D Plan View";
		HelpButtonClicked += frmView2D_HelpButtonClicked;
		Activated += frmView2D_Activated;
		FormClosing += frmView2D_FormClosing;
		Load += frm_View2D_Load;
		HelpRequested += frmView2D_HelpRequested;
		Paint += frm_View2D_Paint;
		KeyDown += frmView2D_KeyDown;
		Resize += frm_View2D_Resize;
		toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
		toolStripContainer1.BottomToolStripPanel.PerformLayout();
		toolStripContainer1.ContentPanel.ResumeLayout(false);
		toolStripContainer1.ContentPanel.PerformLayout();
		toolStripContainer1.ResumeLayout(false);
		toolStripContainer1.PerformLayout();
		statusStrip1.ResumeLayout(false);
		statusStrip1.PerformLayout();
		plCopyCell.ResumeLayout(false);
		plCopyCell.PerformLayout();
		tspView2D.ResumeLayout(false);
		tspView2D.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
