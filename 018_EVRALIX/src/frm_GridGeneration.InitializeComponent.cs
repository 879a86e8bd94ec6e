/*
 * Builds the grid dialog: projection, grid-type, parameter and polygon/overlay controls on the
 * left, a mouse-driven drawing panel on the right, and an OK/Cancel bar below.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using System.Net.Http;
using System.Xml.XPath;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Data;
using Sentry;
using System.Xml.Serialization;

namespace EVRALIX
{
    public partial class frm_GridGeneration : System.Windows.Forms.Form
    {

        #region Win_Code
        /// <summary>
        /// The four grid-type radio buttons share one CheckedChanged handler, told apart by Tags
        /// "0" to "3"; the three option group boxes overlap inside panel8.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.chkGeoCoords = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.txtZone = new System.Windows.Forms.TextBox();
            this.btnLoadParam = new System.Windows.Forms.Button();
            this.btnSetCellType = new System.Windows.Forms.Button();
            this.btnSaveParam = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lstMap = new System.Windows.Forms.ListBox();
            this.MapContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MapAddFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MapToggleSelectedOnOffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MapExportSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MapExportAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MapRemovedSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MapClearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lstPolygons = new System.Windows.Forms.ListBox();
            this.PolygonContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.PolygonLoadFromFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PolygonExportSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PolygonExportAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PolygonRemoveSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PolygonClearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.grpUniform = new System.Windows.Forms.GroupBox();
            this.btnCalUCellCnt = new System.Windows.Forms.Button();
            this.btnCalUCellSize = new System.Windows.Forms.Button();
            this.btnCalUPtUR = new System.Windows.Forms.Button();
            this.btnCalUPtLL = new System.Windows.Forms.Button();
            this.txtURA = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtUNY = new System.Windows.Forms.TextBox();
            this.txtUNX = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtUDY = new System.Windows.Forms.TextBox();
            this.txtUDX = new System.Windows.Forms.TextBox();
            this.lblUniformCellSize = new System.Windows.Forms.Label();
            this.txtUY2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtUX2 = new System.Windows.Forms.TextBox();
            this.lblUniformUR = new System.Windows.Forms.Label();
            this.txtUY1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUX1 = new System.Windows.Forms.TextBox();
            this.lblUniformLL = new System.Windows.Forms.Label();
            this.grpExpanding = new System.Windows.Forms.GroupBox();
            this.txtERA = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.txtENY = new System.Windows.Forms.TextBox();
            this.btnCalECellCnt = new System.Windows.Forms.Button();
            this.btnCalEFactor = new System.Windows.Forms.Button();
            this.btnCalEEndSize = new System.Windows.Forms.Button();
            this.btnCalEStartSize = new System.Windows.Forms.Button();
            this.btnCalEPtUR = new System.Windows.Forms.Button();
            this.btnCalEPtLL = new System.Windows.Forms.Button();
            this.txtENX = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtEYG = new System.Windows.Forms.TextBox();
            this.txtEMaxDY = new System.Windows.Forms.TextBox();
            this.txtEMaxDX = new System.Windows.Forms.TextBox();
            this.txtEXG = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtEMinDY = new System.Windows.Forms.TextBox();
            this.lblExpandingMaxCell = new System.Windows.Forms.Label();
            this.txtEMinDX = new System.Windows.Forms.TextBox();
            this.lblExpandingMinCell = new System.Windows.Forms.Label();
            this.txtEY0 = new System.Windows.Forms.TextBox();
            this.txtEY2 = new System.Windows.Forms.TextBox();
            this.txtEY1 = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.txtEX0 = new System.Windows.Forms.TextBox();
            this.lblExpandingFocal = new System.Windows.Forms.Label();
            this.txtEX2 = new System.Windows.Forms.TextBox();
            this.lblExpandingUR = new System.Windows.Forms.Label();
            this.txtEX1 = new System.Windows.Forms.TextBox();
            this.lblExpandingLL = new System.Windows.Forms.Label();
            this.grpPolar = new System.Windows.Forms.GroupBox();
            this.txtPAR = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.txtPNR = new System.Windows.Forms.TextBox();
            this.btnCalPNumR = new System.Windows.Forms.Button();
            this.btnCalPNumA = new System.Windows.Forms.Button();
            this.btnCalPIncA = new System.Windows.Forms.Button();
            this.btnCalPPt0 = new System.Windows.Forms.Button();
            this.btnCalPStartA = new System.Windows.Forms.Button();
            this.btnCalPEndA = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.txtPNA = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtPMaxR = new System.Windows.Forms.TextBox();
            this.txtPMinR = new System.Windows.Forms.TextBox();
            this.lblPolarRadius = new System.Windows.Forms.Label();
            this.txtPDA = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.txtPEA = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtPSA = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtPY0 = new System.Windows.Forms.TextBox();
            this.txtPX0 = new System.Windows.Forms.TextBox();
            this.lblPolarFocal = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnImportGrids = new System.Windows.Forms.Button();
            this.rdbImportGrid = new System.Windows.Forms.RadioButton();
            this.rdbPolar = new System.Windows.Forms.RadioButton();
            this.rdbExpanding = new System.Windows.Forms.RadioButton();
            this.rdbUniform = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkSameProjection = new System.Windows.Forms.CheckBox();
            this.txbUtmZone = new System.Windows.Forms.TextBox();
            this.btnDefine = new System.Windows.Forms.Button();
            this.btnExportGrid = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.lblVersion = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.MapContextMenuStrip.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.PolygonContextMenuStrip.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel8.SuspendLayout();
            this.grpUniform.SuspendLayout();
            this.grpExpanding.SuspendLayout();
            this.grpPolar.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(411, 762);
            this.panel1.TabIndex = 1;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.chkGeoCoords);
            this.panel5.Controls.Add(this.label8);
            this.panel5.Controls.Add(this.btnGenerate);
            this.panel5.Controls.Add(this.txtZone);
            this.panel5.Controls.Add(this.btnLoadParam);
            this.panel5.Controls.Add(this.btnSetCellType);
            this.panel5.Controls.Add(this.btnSaveParam);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 496);
            this.panel5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel5.Name = "panel5";
            this.panel5.Padding = new System.Windows.Forms.Padding(9);
            this.panel5.Size = new System.Drawing.Size(411, 75);
            this.panel5.TabIndex = 2;
            // 
            // chkGeoCoords
            // 
            this.chkGeoCoords.AutoSize = true;
            this.chkGeoCoords.Enabled = false;
            this.chkGeoCoords.Location = new System.Drawing.Point(69, 9);
            this.chkGeoCoords.Margin = new System.Windows.Forms.Padding(2);
            this.chkGeoCoords.Name = "chkGeoCoords";
            this.chkGeoCoords.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkGeoCoords.Size = new System.Drawing.Size(176, 19);
            this.chkGeoCoords.TabIndex = 83;
            this.chkGeoCoords.Text = "Use Geographic Coordinates";
            this.chkGeoCoords.UseVisualStyleBackColor = true;
            this.chkGeoCoords.Visible = false;
            this.chkGeoCoords.CheckedChanged += new System.EventHandler(this.chkGeoCoords_CheckedChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 10);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 21);
            this.label8.TabIndex = 77;
            this.label8.Text = "UTM Zone:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label8.Visible = false;
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(264, 5);
            this.btnGenerate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(138, 27);
            this.btnGenerate.TabIndex = 79;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // txtZone
            // 
            this.txtZone.Enabled = false;
            this.txtZone.Location = new System.Drawing.Point(110, 9);
            this.txtZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtZone.Name = "txtZone";
            this.txtZone.Size = new System.Drawing.Size(41, 23);
            this.txtZone.TabIndex = 78;
            this.txtZone.Text = "0";
            this.txtZone.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtZone.Visible = false;
            this.txtZone.TextChanged += new System.EventHandler(this.txtZone_TextChanged);
            // 
            // btnLoadParam
            // 
            this.btnLoadParam.Location = new System.Drawing.Point(19, 38);
            this.btnLoadParam.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLoadParam.Name = "btnLoadParam";
            this.btnLoadParam.Size = new System.Drawing.Size(88, 27);
            this.btnLoadParam.TabIndex = 80;
            this.btnLoadParam.Text = "Load Param";
            this.btnLoadParam.UseVisualStyleBackColor = true;
            this.btnLoadParam.Click += new System.EventHandler(this.btnLoadParam_Click);
            // 
            // btnSetCellType
            // 
            this.btnSetCellType.Location = new System.Drawing.Point(264, 38);
            this.btnSetCellType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSetCellType.Name = "btnSetCellType";
            this.btnSetCellType.Size = new System.Drawing.Size(138, 27);
            this.btnSetCellType.TabIndex = 82;
            this.btnSetCellType.Text = "Remove Dry";
            this.btnSetCellType.UseVisualStyleBackColor = true;
            this.btnSetCellType.Click += new System.EventHandler(this.btnSetCellType_Click);
            // 
            // btnSaveParam
            // 
            this.btnSaveParam.Location = new System.Drawing.Point(120, 38);
            this.btnSaveParam.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSaveParam.Name = "btnSaveParam";
            this.btnSaveParam.Size = new System.Drawing.Size(113, 27);
            this.btnSaveParam.TabIndex = 81;
            this.btnSaveParam.Text = "Save Param";
            this.btnSaveParam.UseVisualStyleBackColor = true;
            this.btnSaveParam.Click += new System.EventHandler(this.btnSaveParam_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBox4);
            this.panel3.Controls.Add(this.groupBox3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 564);
            this.panel3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(2, 4, 2, 2);
            this.panel3.Size = new System.Drawing.Size(411, 198);
            this.panel3.TabIndex = 3;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lstMap);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox4.Location = new System.Drawing.Point(2, 98);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(407, 98);
            this.groupBox4.TabIndex = 40;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Overlays";
            // 
            // lstMap
            // 
            this.lstMap.AllowDrop = true;
            this.lstMap.ContextMenuStrip = this.MapContextMenuStrip;
            this.lstMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstMap.FormattingEnabled = true;
            this.lstMap.ItemHeight = 15;
            this.lstMap.Location = new System.Drawing.Point(4, 19);
            this.lstMap.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstMap.Name = "lstMap";
            this.lstMap.Size = new System.Drawing.Size(399, 76);
            this.lstMap.TabIndex = 41;
            this.lstMap.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstMap_DragDrop);
            this.lstMap.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstPolygons_DragEnter);
            this.lstMap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstMap_MouseDown);
            // 
            // MapContextMenuStrip
            // 
            this.MapContextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.MapContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MapAddFilesToolStripMenuItem,
            this.MapToggleSelectedOnOffToolStripMenuItem,
            this.MapExportSelectedToolStripMenuItem,
            this.MapExportAllToolStripMenuItem,
            this.MapRemovedSelectedToolStripMenuItem,
            this.MapClearAllToolStripMenuItem});
            this.MapContextMenuStrip.Name = "contextMenuStrip2";
            this.MapContextMenuStrip.Size = new System.Drawing.Size(198, 136);
            // 
            // MapAddFilesToolStripMenuItem
            // 
            this.MapAddFilesToolStripMenuItem.Name = "MapAddFilesToolStripMenuItem";
            this.MapAddFilesToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.MapAddFilesToolStripMenuItem.Text = "Add Files";
            this.MapAddFilesToolStripMenuItem.Click += new System.EventHandler(this.MapAddFilesToolStripMenuItem_Click);
            // 
            // MapToggleSelectedOnOffToolStripMenuItem
            // 
            this.MapToggleSelectedOnOffToolStripMenuItem.Name = "MapToggleSelectedOnOffToolStripMenuItem";
            this.MapToggleSelectedOnOffToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.MapToggleSelectedOnOffToolStripMenuItem.Text = "Toggle Selected On/Off";
            this.MapToggleSelectedOnOffToolStripMenuItem.Visible = false;
            // 
            // MapExportSelectedToolStripMenuItem
            // 
            this.MapExportSelectedToolStripMenuItem.Name = "MapExportSelectedToolStripMenuItem";
            this.MapExportSelectedToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.MapExportSelectedToolStripMenuItem.Text = "Export Selected";
            this.MapExportSelectedToolStripMenuItem.Click += new System.EventHandler(this.MapExportSelectedToolStripMenuItem_Click);
            // 
            // MapExportAllToolStripMenuItem
            // 
            this.MapExportAllToolStripMenuItem.Name = "MapExportAllToolStripMenuItem";
            this.MapExportAllToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.MapExportAllToolStripMenuItem.Text = "Export All";
            this.MapExportAllToolStripMenuItem.Click += new System.EventHandler(this.MapExportAllToolStripMenuItem_Click);
            // 
            // MapRemovedSelectedToolStripMenuItem
            // 
            this.MapRemovedSelectedToolStripMenuItem.Name = "MapRemovedSelectedToolStripMenuItem";
            this.MapRemovedSelectedToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.MapRemovedSelectedToolStripMenuItem.Text = "Removed Selected";
            this.MapRemovedSelectedToolStripMenuItem.Click += new System.EventHandler(this.MapRemovedSelectedToolStripMenuItem_Click);
            // 
            // MapClearAllToolStripMenuItem
            // 
            this.MapClearAllToolStripMenuItem.Name = "MapClearAllToolStripMenuItem";
            this.MapClearAllToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.MapClearAllToolStripMenuItem.Text = "Clear All";
            this.MapClearAllToolStripMenuItem.Click += new System.EventHandler(this.MapClearAllToolStripMenuItem_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lstPolygons);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(2, 4);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(407, 94);
            this.groupBox3.TabIndex = 38;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Bounding Polygons";
            // 
            // lstPolygons
            // 
            this.lstPolygons.AllowDrop = true;
            this.lstPolygons.ContextMenuStrip = this.PolygonContextMenuStrip;
            this.lstPolygons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstPolygons.FormattingEnabled = true;
            this.lstPolygons.ItemHeight = 15;
            this.lstPolygons.Location = new System.Drawing.Point(4, 19);
            this.lstPolygons.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstPolygons.Name = "lstPolygons";
            this.lstPolygons.Size = new System.Drawing.Size(399, 72);
            this.lstPolygons.TabIndex = 39;
            this.lstPolygons.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstPolygons_DragDrop);
            this.lstPolygons.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstPolygons_DragEnter);
            this.lstPolygons.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstPolygons_MouseDown);
            // 
            // PolygonContextMenuStrip
            // 
            this.PolygonContextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.PolygonContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PolygonLoadFromFilesToolStripMenuItem,
            this.PolygonExportSelectedToolStripMenuItem,
            this.PolygonExportAllToolStripMenuItem,
            this.PolygonRemoveSelectedToolStripMenuItem,
            this.PolygonClearAllToolStripMenuItem});
            this.PolygonContextMenuStrip.Name = "contextMenuStrip1";
            this.PolygonContextMenuStrip.Size = new System.Drawing.Size(165, 114);
            // 
            // PolygonLoadFromFilesToolStripMenuItem
            // 
            this.PolygonLoadFromFilesToolStripMenuItem.Name = "PolygonLoadFromFilesToolStripMenuItem";
            this.PolygonLoadFromFilesToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.PolygonLoadFromFilesToolStripMenuItem.Text = "Add Files";
            this.PolygonLoadFromFilesToolStripMenuItem.Click += new System.EventHandler(this.PolygonLoadFromFilesToolStripMenuItem_Click);
            // 
            // PolygonExportSelectedToolStripMenuItem
            // 
            this.PolygonExportSelectedToolStripMenuItem.Name = "PolygonExportSelectedToolStripMenuItem";
            this.PolygonExportSelectedToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.PolygonExportSelectedToolStripMenuItem.Text = "Export Selected";
            this.PolygonExportSelectedToolStripMenuItem.Click += new System.EventHandler(this.PolygonExportSelectedToolStripMenuItem_Click);
            // 
            // PolygonExportAllToolStripMenuItem
            // 
            this.PolygonExportAllToolStripMenuItem.Name = "PolygonExportAllToolStripMenuItem";
            this.PolygonExportAllToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.PolygonExportAllToolStripMenuItem.Text = "Export All";
            this.PolygonExportAllToolStripMenuItem.Click += new System.EventHandler(this.PolygonExportAllToolStripMenuItem_Click);
            // 
            // PolygonRemoveSelectedToolStripMenuItem
            // 
            this.PolygonRemoveSelectedToolStripMenuItem.Name = "PolygonRemoveSelectedToolStripMenuItem";
            this.PolygonRemoveSelectedToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.PolygonRemoveSelectedToolStripMenuItem.Text = "Remove Selected";
            this.PolygonRemoveSelectedToolStripMenuItem.Click += new System.EventHandler(this.PolygonRemoveSelectedToolStripMenuItem_Click);
            // 
            // PolygonClearAllToolStripMenuItem
            // 
            this.PolygonClearAllToolStripMenuItem.Name = "PolygonClearAllToolStripMenuItem";
            this.PolygonClearAllToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.PolygonClearAllToolStripMenuItem.Text = "Clear All";
            this.PolygonClearAllToolStripMenuItem.Click += new System.EventHandler(this.PolygonClearAllToolStripMenuItem_Click);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.panel8);
            this.panel6.Controls.Add(this.groupBox1);
            this.panel6.Controls.Add(this.groupBox2);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel6.Name = "panel6";
            this.panel6.Padding = new System.Windows.Forms.Padding(2);
            this.panel6.Size = new System.Drawing.Size(411, 496);
            this.panel6.TabIndex = 0;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.grpExpanding);
            this.panel8.Controls.Add(this.grpPolar);
            this.panel8.Controls.Add(this.grpUniform);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(2, 206);
            this.panel8.Margin = new System.Windows.Forms.Padding(2);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(407, 288);
            this.panel8.TabIndex = 1;
            // 
            // grpUniform
            // 
            this.grpUniform.Controls.Add(this.btnCalUCellCnt);
            this.grpUniform.Controls.Add(this.btnCalUCellSize);
            this.grpUniform.Controls.Add(this.btnCalUPtUR);
            this.grpUniform.Controls.Add(this.btnCalUPtLL);
            this.grpUniform.Controls.Add(this.txtURA);
            this.grpUniform.Controls.Add(this.label9);
            this.grpUniform.Controls.Add(this.txtUNY);
            this.grpUniform.Controls.Add(this.txtUNX);
            this.grpUniform.Controls.Add(this.label7);
            this.grpUniform.Controls.Add(this.txtUDY);
            this.grpUniform.Controls.Add(this.txtUDX);
            this.grpUniform.Controls.Add(this.lblUniformCellSize);
            this.grpUniform.Controls.Add(this.txtUY2);
            this.grpUniform.Controls.Add(this.label4);
            this.grpUniform.Controls.Add(this.txtUX2);
            this.grpUniform.Controls.Add(this.lblUniformUR);
            this.grpUniform.Controls.Add(this.txtUY1);
            this.grpUniform.Controls.Add(this.label2);
            this.grpUniform.Controls.Add(this.txtUX1);
            this.grpUniform.Controls.Add(this.lblUniformLL);
            this.grpUniform.Location = new System.Drawing.Point(8, 3);
            this.grpUniform.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpUniform.Name = "grpUniform";
            this.grpUniform.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpUniform.Size = new System.Drawing.Size(406, 192);
            this.grpUniform.TabIndex = 56;
            this.grpUniform.TabStop = false;
            this.grpUniform.Text = "Uniform Grid Options";
            // 
            // btnCalUCellCnt
            // 
            this.btnCalUCellCnt.Location = new System.Drawing.Point(356, 125);
            this.btnCalUCellCnt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalUCellCnt.Name = "btnCalUCellCnt";
            this.btnCalUCellCnt.Size = new System.Drawing.Size(20, 27);
            this.btnCalUCellCnt.TabIndex = 74;
            this.btnCalUCellCnt.UseVisualStyleBackColor = true;
            this.btnCalUCellCnt.Click += new System.EventHandler(this.btnCalUCellCnt_Click);
            // 
            // btnCalUCellSize
            // 
            this.btnCalUCellSize.Location = new System.Drawing.Point(356, 95);
            this.btnCalUCellSize.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalUCellSize.Name = "btnCalUCellSize";
            this.btnCalUCellSize.Size = new System.Drawing.Size(20, 27);
            this.btnCalUCellSize.TabIndex = 70;
            this.btnCalUCellSize.UseVisualStyleBackColor = true;
            this.btnCalUCellSize.Click += new System.EventHandler(this.btnCalUCellSize_Click);
            // 
            // btnCalUPtUR
            // 
            this.btnCalUPtUR.Location = new System.Drawing.Point(356, 65);
            this.btnCalUPtUR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalUPtUR.Name = "btnCalUPtUR";
            this.btnCalUPtUR.Size = new System.Drawing.Size(20, 27);
            this.btnCalUPtUR.TabIndex = 66;
            this.btnCalUPtUR.UseVisualStyleBackColor = true;
            this.btnCalUPtUR.Click += new System.EventHandler(this.btnCalUPtUR_Click);
            // 
            // btnCalUPtLL
            // 
            this.btnCalUPtLL.Location = new System.Drawing.Point(356, 33);
            this.btnCalUPtLL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalUPtLL.Name = "btnCalUPtLL";
            this.btnCalUPtLL.Size = new System.Drawing.Size(20, 27);
            this.btnCalUPtLL.TabIndex = 62;
            this.btnCalUPtLL.UseVisualStyleBackColor = true;
            this.btnCalUPtLL.Click += new System.EventHandler(this.btnCalUPtLL_Click);
            // 
            // txtURA
            // 
            this.txtURA.Location = new System.Drawing.Point(178, 156);
            this.txtURA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtURA.Name = "txtURA";
            this.txtURA.Size = new System.Drawing.Size(79, 23);
            this.txtURA.TabIndex = 76;
            this.txtURA.Text = "0";
            this.txtURA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(4, 156);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(168, 23);
            this.label9.TabIndex = 75;
            this.label9.Text = "Rotation Angle (°):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUNY
            // 
            this.txtUNY.Location = new System.Drawing.Point(272, 126);
            this.txtUNY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUNY.Name = "txtUNY";
            this.txtUNY.Size = new System.Drawing.Size(79, 23);
            this.txtUNY.TabIndex = 73;
            this.txtUNY.Text = "50";
            this.txtUNY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtUNX
            // 
            this.txtUNX.Location = new System.Drawing.Point(180, 126);
            this.txtUNX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUNX.Name = "txtUNX";
            this.txtUNX.Size = new System.Drawing.Size(79, 23);
            this.txtUNX.TabIndex = 72;
            this.txtUNX.Text = "50";
            this.txtUNX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(22, 126);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(150, 23);
            this.label7.TabIndex = 71;
            this.label7.Text = "Number of Active Cells:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUDY
            // 
            this.txtUDY.Location = new System.Drawing.Point(272, 96);
            this.txtUDY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUDY.Name = "txtUDY";
            this.txtUDY.Size = new System.Drawing.Size(79, 23);
            this.txtUDY.TabIndex = 69;
            this.txtUDY.Text = "100";
            this.txtUDY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtUDX
            // 
            this.txtUDX.Location = new System.Drawing.Point(180, 96);
            this.txtUDX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUDX.Name = "txtUDX";
            this.txtUDX.Size = new System.Drawing.Size(79, 23);
            this.txtUDX.TabIndex = 68;
            this.txtUDX.Text = "100";
            this.txtUDX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblUniformCellSize
            // 
            this.lblUniformCellSize.Location = new System.Drawing.Point(4, 96);
            this.lblUniformCellSize.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUniformCellSize.Name = "lblUniformCellSize";
            this.lblUniformCellSize.Size = new System.Drawing.Size(168, 23);
            this.lblUniformCellSize.TabIndex = 67;
            this.lblUniformCellSize.Text = "Cell Size (m):";
            this.lblUniformCellSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUY2
            // 
            this.txtUY2.Location = new System.Drawing.Point(272, 66);
            this.txtUY2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUY2.Name = "txtUY2";
            this.txtUY2.Size = new System.Drawing.Size(79, 23);
            this.txtUY2.TabIndex = 65;
            this.txtUY2.Text = "5000";
            this.txtUY2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(265, 18);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 15);
            this.label4.TabIndex = 58;
            this.label4.Text = "Y Direction";
            // 
            // txtUX2
            // 
            this.txtUX2.Location = new System.Drawing.Point(180, 66);
            this.txtUX2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUX2.Name = "txtUX2";
            this.txtUX2.Size = new System.Drawing.Size(79, 23);
            this.txtUX2.TabIndex = 64;
            this.txtUX2.Text = "5000";
            this.txtUX2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblUniformUR
            // 
            this.lblUniformUR.Location = new System.Drawing.Point(4, 66);
            this.lblUniformUR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUniformUR.Name = "lblUniformUR";
            this.lblUniformUR.Size = new System.Drawing.Size(168, 23);
            this.lblUniformUR.TabIndex = 63;
            this.lblUniformUR.Text = "Upper-Right (m):";
            this.lblUniformUR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUY1
            // 
            this.txtUY1.Location = new System.Drawing.Point(272, 35);
            this.txtUY1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUY1.Name = "txtUY1";
            this.txtUY1.Size = new System.Drawing.Size(79, 23);
            this.txtUY1.TabIndex = 61;
            this.txtUY1.Text = "0";
            this.txtUY1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(175, 18);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 15);
            this.label2.TabIndex = 57;
            this.label2.Text = "X Direction";
            // 
            // txtUX1
            // 
            this.txtUX1.Location = new System.Drawing.Point(180, 35);
            this.txtUX1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUX1.Name = "txtUX1";
            this.txtUX1.Size = new System.Drawing.Size(79, 23);
            this.txtUX1.TabIndex = 60;
            this.txtUX1.Text = "0";
            this.txtUX1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblUniformLL
            // 
            this.lblUniformLL.Location = new System.Drawing.Point(4, 35);
            this.lblUniformLL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUniformLL.Name = "lblUniformLL";
            this.lblUniformLL.Size = new System.Drawing.Size(168, 23);
            this.lblUniformLL.TabIndex = 59;
            this.lblUniformLL.Text = "Lower-Left (m):";
            this.lblUniformLL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpExpanding
            // 
            this.grpExpanding.Controls.Add(this.txtERA);
            this.grpExpanding.Controls.Add(this.label28);
            this.grpExpanding.Controls.Add(this.txtENY);
            this.grpExpanding.Controls.Add(this.btnCalECellCnt);
            this.grpExpanding.Controls.Add(this.btnCalEFactor);
            this.grpExpanding.Controls.Add(this.btnCalEEndSize);
            this.grpExpanding.Controls.Add(this.btnCalEStartSize);
            this.grpExpanding.Controls.Add(this.btnCalEPtUR);
            this.grpExpanding.Controls.Add(this.btnCalEPtLL);
            this.grpExpanding.Controls.Add(this.txtENX);
            this.grpExpanding.Controls.Add(this.label10);
            this.grpExpanding.Controls.Add(this.txtEYG);
            this.grpExpanding.Controls.Add(this.txtEMaxDY);
            this.grpExpanding.Controls.Add(this.txtEMaxDX);
            this.grpExpanding.Controls.Add(this.txtEXG);
            this.grpExpanding.Controls.Add(this.label12);
            this.grpExpanding.Controls.Add(this.txtEMinDY);
            this.grpExpanding.Controls.Add(this.lblExpandingMaxCell);
            this.grpExpanding.Controls.Add(this.txtEMinDX);
            this.grpExpanding.Controls.Add(this.lblExpandingMinCell);
            this.grpExpanding.Controls.Add(this.txtEY0);
            this.grpExpanding.Controls.Add(this.txtEY2);
            this.grpExpanding.Controls.Add(this.txtEY1);
            this.grpExpanding.Controls.Add(this.label31);
            this.grpExpanding.Controls.Add(this.label17);
            this.grpExpanding.Controls.Add(this.txtEX0);
            this.grpExpanding.Controls.Add(this.lblExpandingFocal);
            this.grpExpanding.Controls.Add(this.txtEX2);
            this.grpExpanding.Controls.Add(this.lblExpandingUR);
            this.grpExpanding.Controls.Add(this.txtEX1);
            this.grpExpanding.Controls.Add(this.lblExpandingLL);
            this.grpExpanding.Location = new System.Drawing.Point(58, 50);
            this.grpExpanding.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpExpanding.Name = "grpExpanding";
            this.grpExpanding.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpExpanding.Size = new System.Drawing.Size(406, 284);
            this.grpExpanding.TabIndex = 1;
            this.grpExpanding.TabStop = false;
            this.grpExpanding.Text = "Telescoping Grid Options";
            // 
            // txtERA
            // 
            this.txtERA.Location = new System.Drawing.Point(172, 250);
            this.txtERA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtERA.Name = "txtERA";
            this.txtERA.Size = new System.Drawing.Size(79, 23);
            this.txtERA.TabIndex = 31;
            this.txtERA.Text = "0";
            this.txtERA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(5, 250);
            this.label28.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(164, 23);
            this.label28.TabIndex = 30;
            this.label28.Text = "Rotation Angle (°):";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label28.UseCompatibleTextRendering = true;
            // 
            // txtENY
            // 
            this.txtENY.Location = new System.Drawing.Point(262, 220);
            this.txtENY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtENY.Name = "txtENY";
            this.txtENY.Size = new System.Drawing.Size(79, 23);
            this.txtENY.TabIndex = 28;
            this.txtENY.Text = "20";
            this.txtENY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnCalECellCnt
            // 
            this.btnCalECellCnt.Location = new System.Drawing.Point(349, 219);
            this.btnCalECellCnt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalECellCnt.Name = "btnCalECellCnt";
            this.btnCalECellCnt.Size = new System.Drawing.Size(20, 27);
            this.btnCalECellCnt.TabIndex = 29;
            this.btnCalECellCnt.UseVisualStyleBackColor = true;
            this.btnCalECellCnt.Click += new System.EventHandler(this.btnCalECellCnt_Click);
            // 
            // btnCalEFactor
            // 
            this.btnCalEFactor.Location = new System.Drawing.Point(349, 187);
            this.btnCalEFactor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalEFactor.Name = "btnCalEFactor";
            this.btnCalEFactor.Size = new System.Drawing.Size(20, 27);
            this.btnCalEFactor.TabIndex = 25;
            this.btnCalEFactor.UseVisualStyleBackColor = true;
            this.btnCalEFactor.Click += new System.EventHandler(this.btnCalEFactor_Click);
            // 
            // btnCalEEndSize
            // 
            this.btnCalEEndSize.Location = new System.Drawing.Point(349, 157);
            this.btnCalEEndSize.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalEEndSize.Name = "btnCalEEndSize";
            this.btnCalEEndSize.Size = new System.Drawing.Size(20, 27);
            this.btnCalEEndSize.TabIndex = 21;
            this.btnCalEEndSize.UseVisualStyleBackColor = true;
            this.btnCalEEndSize.Click += new System.EventHandler(this.btnCalEEndSize_Click);
            // 
            // btnCalEStartSize
            // 
            this.btnCalEStartSize.Location = new System.Drawing.Point(349, 127);
            this.btnCalEStartSize.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalEStartSize.Name = "btnCalEStartSize";
            this.btnCalEStartSize.Size = new System.Drawing.Size(20, 27);
            this.btnCalEStartSize.TabIndex = 17;
            this.btnCalEStartSize.UseVisualStyleBackColor = true;
            this.btnCalEStartSize.Click += new System.EventHandler(this.btnCalEStartSize_Click);
            // 
            // btnCalEPtUR
            // 
            this.btnCalEPtUR.Location = new System.Drawing.Point(349, 67);
            this.btnCalEPtUR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalEPtUR.Name = "btnCalEPtUR";
            this.btnCalEPtUR.Size = new System.Drawing.Size(20, 27);
            this.btnCalEPtUR.TabIndex = 10;
            this.btnCalEPtUR.UseVisualStyleBackColor = true;
            this.btnCalEPtUR.Click += new System.EventHandler(this.btnCalEPtUR_Click);
            // 
            // btnCalEPtLL
            // 
            this.btnCalEPtLL.Location = new System.Drawing.Point(349, 37);
            this.btnCalEPtLL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalEPtLL.Name = "btnCalEPtLL";
            this.btnCalEPtLL.Size = new System.Drawing.Size(20, 27);
            this.btnCalEPtLL.TabIndex = 6;
            this.btnCalEPtLL.UseVisualStyleBackColor = true;
            this.btnCalEPtLL.Click += new System.EventHandler(this.btnCalEPtLL_Click);
            // 
            // txtENX
            // 
            this.txtENX.Location = new System.Drawing.Point(172, 220);
            this.txtENX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtENX.Name = "txtENX";
            this.txtENX.Size = new System.Drawing.Size(79, 23);
            this.txtENX.TabIndex = 27;
            this.txtENX.Text = "20";
            this.txtENX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(5, 220);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(164, 23);
            this.label10.TabIndex = 26;
            this.label10.Text = "Number of Cells:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label10.UseCompatibleTextRendering = true;
            // 
            // txtEYG
            // 
            this.txtEYG.Location = new System.Drawing.Point(262, 188);
            this.txtEYG.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEYG.Name = "txtEYG";
            this.txtEYG.Size = new System.Drawing.Size(79, 23);
            this.txtEYG.TabIndex = 24;
            this.txtEYG.Text = "1.10";
            this.txtEYG.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtEMaxDY
            // 
            this.txtEMaxDY.Location = new System.Drawing.Point(262, 158);
            this.txtEMaxDY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEMaxDY.Name = "txtEMaxDY";
            this.txtEMaxDY.Size = new System.Drawing.Size(79, 23);
            this.txtEMaxDY.TabIndex = 20;
            this.txtEMaxDY.Text = "533.91";
            this.txtEMaxDY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtEMaxDX
            // 
            this.txtEMaxDX.Location = new System.Drawing.Point(172, 158);
            this.txtEMaxDX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEMaxDX.Name = "txtEMaxDX";
            this.txtEMaxDX.Size = new System.Drawing.Size(79, 23);
            this.txtEMaxDX.TabIndex = 19;
            this.txtEMaxDX.Text = "533.91";
            this.txtEMaxDX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtEXG
            // 
            this.txtEXG.Location = new System.Drawing.Point(172, 188);
            this.txtEXG.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEXG.Name = "txtEXG";
            this.txtEXG.Size = new System.Drawing.Size(79, 23);
            this.txtEXG.TabIndex = 23;
            this.txtEXG.Text = "1.10";
            this.txtEXG.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(5, 188);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(164, 23);
            this.label12.TabIndex = 22;
            this.label12.Text = "Growth Factor:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label12.UseCompatibleTextRendering = true;
            // 
            // txtEMinDY
            // 
            this.txtEMinDY.Location = new System.Drawing.Point(262, 128);
            this.txtEMinDY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEMinDY.Name = "txtEMinDY";
            this.txtEMinDY.Size = new System.Drawing.Size(79, 23);
            this.txtEMinDY.TabIndex = 16;
            this.txtEMinDY.Text = "87.30";
            this.txtEMinDY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblExpandingMaxCell
            // 
            this.lblExpandingMaxCell.Location = new System.Drawing.Point(5, 158);
            this.lblExpandingMaxCell.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExpandingMaxCell.Name = "lblExpandingMaxCell";
            this.lblExpandingMaxCell.Size = new System.Drawing.Size(164, 23);
            this.lblExpandingMaxCell.TabIndex = 18;
            this.lblExpandingMaxCell.Text = "Maximum Cell Size (m):";
            this.lblExpandingMaxCell.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblExpandingMaxCell.UseCompatibleTextRendering = true;
            // 
            // txtEMinDX
            // 
            this.txtEMinDX.Location = new System.Drawing.Point(172, 128);
            this.txtEMinDX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEMinDX.Name = "txtEMinDX";
            this.txtEMinDX.Size = new System.Drawing.Size(79, 23);
            this.txtEMinDX.TabIndex = 15;
            this.txtEMinDX.Text = "87.30";
            this.txtEMinDX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblExpandingMinCell
            // 
            this.lblExpandingMinCell.Location = new System.Drawing.Point(5, 128);
            this.lblExpandingMinCell.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExpandingMinCell.Name = "lblExpandingMinCell";
            this.lblExpandingMinCell.Size = new System.Drawing.Size(164, 23);
            this.lblExpandingMinCell.TabIndex = 14;
            this.lblExpandingMinCell.Text = "Minimum Cell Size (m):";
            this.lblExpandingMinCell.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblExpandingMinCell.UseCompatibleTextRendering = true;
            // 
            // txtEY0
            // 
            this.txtEY0.Location = new System.Drawing.Point(262, 100);
            this.txtEY0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEY0.Name = "txtEY0";
            this.txtEY0.Size = new System.Drawing.Size(79, 23);
            this.txtEY0.TabIndex = 13;
            this.txtEY0.Text = "2500";
            this.txtEY0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtEY2
            // 
            this.txtEY2.Location = new System.Drawing.Point(262, 68);
            this.txtEY2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEY2.Name = "txtEY2";
            this.txtEY2.Size = new System.Drawing.Size(79, 23);
            this.txtEY2.TabIndex = 9;
            this.txtEY2.Text = "5000";
            this.txtEY2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtEY1
            // 
            this.txtEY1.Location = new System.Drawing.Point(262, 38);
            this.txtEY1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEY1.Name = "txtEY1";
            this.txtEY1.Size = new System.Drawing.Size(79, 23);
            this.txtEY1.TabIndex = 5;
            this.txtEY1.Text = "0";
            this.txtEY1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(272, 21);
            this.label31.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(65, 15);
            this.label31.TabIndex = 2;
            this.label31.Text = "Y Direction";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(176, 21);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(65, 15);
            this.label17.TabIndex = 1;
            this.label17.Text = "X Direction";
            // 
            // txtEX0
            // 
            this.txtEX0.Location = new System.Drawing.Point(172, 100);
            this.txtEX0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEX0.Name = "txtEX0";
            this.txtEX0.Size = new System.Drawing.Size(79, 23);
            this.txtEX0.TabIndex = 12;
            this.txtEX0.Text = "2500";
            this.txtEX0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblExpandingFocal
            // 
            this.lblExpandingFocal.Location = new System.Drawing.Point(5, 100);
            this.lblExpandingFocal.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExpandingFocal.Name = "lblExpandingFocal";
            this.lblExpandingFocal.Size = new System.Drawing.Size(164, 23);
            this.lblExpandingFocal.TabIndex = 11;
            this.lblExpandingFocal.Text = "Focal Point (m):";
            this.lblExpandingFocal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblExpandingFocal.UseCompatibleTextRendering = true;
            // 
            // txtEX2
            // 
            this.txtEX2.Location = new System.Drawing.Point(172, 68);
            this.txtEX2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEX2.Name = "txtEX2";
            this.txtEX2.Size = new System.Drawing.Size(79, 23);
            this.txtEX2.TabIndex = 8;
            this.txtEX2.Text = "5000";
            this.txtEX2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblExpandingUR
            // 
            this.lblExpandingUR.Location = new System.Drawing.Point(5, 68);
            this.lblExpandingUR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExpandingUR.Name = "lblExpandingUR";
            this.lblExpandingUR.Size = new System.Drawing.Size(164, 23);
            this.lblExpandingUR.TabIndex = 7;
            this.lblExpandingUR.Text = "Upper-Right (m):";
            this.lblExpandingUR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblExpandingUR.UseCompatibleTextRendering = true;
            // 
            // txtEX1
            // 
            this.txtEX1.Location = new System.Drawing.Point(172, 38);
            this.txtEX1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEX1.Name = "txtEX1";
            this.txtEX1.Size = new System.Drawing.Size(79, 23);
            this.txtEX1.TabIndex = 4;
            this.txtEX1.Text = "0";
            this.txtEX1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblExpandingLL
            // 
            this.lblExpandingLL.Location = new System.Drawing.Point(5, 38);
            this.lblExpandingLL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExpandingLL.Name = "lblExpandingLL";
            this.lblExpandingLL.Size = new System.Drawing.Size(164, 23);
            this.lblExpandingLL.TabIndex = 3;
            this.lblExpandingLL.Text = "Lower-Left (m):";
            this.lblExpandingLL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblExpandingLL.UseCompatibleTextRendering = true;
            // 
            // grpPolar
            // 
            this.grpPolar.Controls.Add(this.txtPAR);
            this.grpPolar.Controls.Add(this.label30);
            this.grpPolar.Controls.Add(this.txtPNR);
            this.grpPolar.Controls.Add(this.btnCalPNumR);
            this.grpPolar.Controls.Add(this.btnCalPNumA);
            this.grpPolar.Controls.Add(this.btnCalPIncA);
            this.grpPolar.Controls.Add(this.btnCalPPt0);
            this.grpPolar.Controls.Add(this.btnCalPStartA);
            this.grpPolar.Controls.Add(this.btnCalPEndA);
            this.grpPolar.Controls.Add(this.label29);
            this.grpPolar.Controls.Add(this.txtPNA);
            this.grpPolar.Controls.Add(this.label20);
            this.grpPolar.Controls.Add(this.txtPMaxR);
            this.grpPolar.Controls.Add(this.txtPMinR);
            this.grpPolar.Controls.Add(this.lblPolarRadius);
            this.grpPolar.Controls.Add(this.txtPDA);
            this.grpPolar.Controls.Add(this.label23);
            this.grpPolar.Controls.Add(this.txtPEA);
            this.grpPolar.Controls.Add(this.label24);
            this.grpPolar.Controls.Add(this.txtPSA);
            this.grpPolar.Controls.Add(this.label25);
            this.grpPolar.Controls.Add(this.txtPY0);
            this.grpPolar.Controls.Add(this.txtPX0);
            this.grpPolar.Controls.Add(this.lblPolarFocal);
            this.grpPolar.Location = new System.Drawing.Point(40, 31);
            this.grpPolar.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPolar.Name = "grpPolar";
            this.grpPolar.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPolar.Size = new System.Drawing.Size(406, 269);
            this.grpPolar.TabIndex = 0;
            this.grpPolar.TabStop = false;
            this.grpPolar.Text = "Radial Grid Options";
            // 
            // txtPAR
            // 
            this.txtPAR.Location = new System.Drawing.Point(178, 237);
            this.txtPAR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPAR.Name = "txtPAR";
            this.txtPAR.Size = new System.Drawing.Size(79, 23);
            this.txtPAR.TabIndex = 55;
            this.txtPAR.Text = "1";
            this.txtPAR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(7, 237);
            this.label30.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(168, 23);
            this.label30.TabIndex = 54;
            this.label30.Text = "Aspect Ratio:";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPNR
            // 
            this.txtPNR.Location = new System.Drawing.Point(178, 207);
            this.txtPNR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPNR.Name = "txtPNR";
            this.txtPNR.ReadOnly = true;
            this.txtPNR.Size = new System.Drawing.Size(79, 23);
            this.txtPNR.TabIndex = 52;
            this.txtPNR.Text = "27";
            this.txtPNR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnCalPNumR
            // 
            this.btnCalPNumR.Location = new System.Drawing.Point(268, 205);
            this.btnCalPNumR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalPNumR.Name = "btnCalPNumR";
            this.btnCalPNumR.Size = new System.Drawing.Size(20, 27);
            this.btnCalPNumR.TabIndex = 53;
            this.btnCalPNumR.UseVisualStyleBackColor = true;
            this.btnCalPNumR.Click += new System.EventHandler(this.btnCalPNumR_Click);
            // 
            // btnCalPNumA
            // 
            this.btnCalPNumA.Location = new System.Drawing.Point(268, 177);
            this.btnCalPNumA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalPNumA.Name = "btnCalPNumA";
            this.btnCalPNumA.Size = new System.Drawing.Size(20, 27);
            this.btnCalPNumA.TabIndex = 50;
            this.btnCalPNumA.UseVisualStyleBackColor = true;
            this.btnCalPNumA.Click += new System.EventHandler(this.btnCalPNumA_Click);
            // 
            // btnCalPIncA
            // 
            this.btnCalPIncA.Location = new System.Drawing.Point(268, 117);
            this.btnCalPIncA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalPIncA.Name = "btnCalPIncA";
            this.btnCalPIncA.Size = new System.Drawing.Size(20, 27);
            this.btnCalPIncA.TabIndex = 44;
            this.btnCalPIncA.UseVisualStyleBackColor = true;
            this.btnCalPIncA.Click += new System.EventHandler(this.btnCalPIncA_Click);
            // 
            // btnCalPPt0
            // 
            this.btnCalPPt0.Location = new System.Drawing.Point(350, 24);
            this.btnCalPPt0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalPPt0.Name = "btnCalPPt0";
            this.btnCalPPt0.Size = new System.Drawing.Size(20, 27);
            this.btnCalPPt0.TabIndex = 35;
            this.btnCalPPt0.UseVisualStyleBackColor = true;
            this.btnCalPPt0.Click += new System.EventHandler(this.btnCalPPt0_Click);
            // 
            // btnCalPStartA
            // 
            this.btnCalPStartA.Location = new System.Drawing.Point(268, 57);
            this.btnCalPStartA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalPStartA.Name = "btnCalPStartA";
            this.btnCalPStartA.Size = new System.Drawing.Size(20, 27);
            this.btnCalPStartA.TabIndex = 38;
            this.btnCalPStartA.UseVisualStyleBackColor = true;
            this.btnCalPStartA.Click += new System.EventHandler(this.btnCalPStartA_Click);
            // 
            // btnCalPEndA
            // 
            this.btnCalPEndA.Location = new System.Drawing.Point(268, 87);
            this.btnCalPEndA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCalPEndA.Name = "btnCalPEndA";
            this.btnCalPEndA.Size = new System.Drawing.Size(20, 27);
            this.btnCalPEndA.TabIndex = 41;
            this.btnCalPEndA.UseVisualStyleBackColor = true;
            this.btnCalPEndA.Click += new System.EventHandler(this.btnCalPEndA_Click);
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(7, 207);
            this.label29.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(168, 23);
            this.label29.TabIndex = 51;
            this.label29.Text = "Number Cells Along R:";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPNA
            // 
            this.txtPNA.Location = new System.Drawing.Point(178, 178);
            this.txtPNA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPNA.Name = "txtPNA";
            this.txtPNA.Size = new System.Drawing.Size(79, 23);
            this.txtPNA.TabIndex = 49;
            this.txtPNA.Text = "40";
            this.txtPNA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(7, 178);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(168, 23);
            this.label20.TabIndex = 48;
            this.label20.Text = "Number Cells Along A:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPMaxR
            // 
            this.txtPMaxR.Location = new System.Drawing.Point(272, 147);
            this.txtPMaxR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPMaxR.Name = "txtPMaxR";
            this.txtPMaxR.Size = new System.Drawing.Size(79, 23);
            this.txtPMaxR.TabIndex = 47;
            this.txtPMaxR.Text = "20000";
            this.txtPMaxR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPMinR
            // 
            this.txtPMinR.Location = new System.Drawing.Point(178, 147);
            this.txtPMinR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPMinR.Name = "txtPMinR";
            this.txtPMinR.Size = new System.Drawing.Size(79, 23);
            this.txtPMinR.TabIndex = 46;
            this.txtPMinR.Text = "5000";
            this.txtPMinR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPolarRadius
            // 
            this.lblPolarRadius.Location = new System.Drawing.Point(7, 147);
            this.lblPolarRadius.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPolarRadius.Name = "lblPolarRadius";
            this.lblPolarRadius.Size = new System.Drawing.Size(168, 23);
            this.lblPolarRadius.TabIndex = 45;
            this.lblPolarRadius.Text = "Radius Range (m):";
            this.lblPolarRadius.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPDA
            // 
            this.txtPDA.Location = new System.Drawing.Point(178, 118);
            this.txtPDA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPDA.Name = "txtPDA";
            this.txtPDA.Size = new System.Drawing.Size(79, 23);
            this.txtPDA.TabIndex = 43;
            this.txtPDA.Text = "3";
            this.txtPDA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(7, 118);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(168, 23);
            this.label23.TabIndex = 42;
            this.label23.Text = "Anglular Step (°):";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPEA
            // 
            this.txtPEA.Location = new System.Drawing.Point(178, 88);
            this.txtPEA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPEA.Name = "txtPEA";
            this.txtPEA.Size = new System.Drawing.Size(79, 23);
            this.txtPEA.TabIndex = 40;
            this.txtPEA.Text = "150";
            this.txtPEA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(7, 88);
            this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(168, 23);
            this.label24.TabIndex = 39;
            this.label24.Text = "End Angle (°):";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPSA
            // 
            this.txtPSA.Location = new System.Drawing.Point(178, 58);
            this.txtPSA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPSA.Name = "txtPSA";
            this.txtPSA.Size = new System.Drawing.Size(79, 23);
            this.txtPSA.TabIndex = 37;
            this.txtPSA.Text = "30";
            this.txtPSA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(7, 58);
            this.label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(168, 23);
            this.label25.TabIndex = 36;
            this.label25.Text = "Start Angle (°):";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPY0
            // 
            this.txtPY0.Location = new System.Drawing.Point(268, 25);
            this.txtPY0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPY0.Name = "txtPY0";
            this.txtPY0.Size = new System.Drawing.Size(79, 23);
            this.txtPY0.TabIndex = 34;
            this.txtPY0.Text = "0";
            this.txtPY0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPX0
            // 
            this.txtPX0.Location = new System.Drawing.Point(178, 25);
            this.txtPX0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPX0.Name = "txtPX0";
            this.txtPX0.Size = new System.Drawing.Size(79, 23);
            this.txtPX0.TabIndex = 33;
            this.txtPX0.Text = "0";
            this.txtPX0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPolarFocal
            // 
            this.lblPolarFocal.Location = new System.Drawing.Point(7, 25);
            this.lblPolarFocal.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPolarFocal.Name = "lblPolarFocal";
            this.lblPolarFocal.Size = new System.Drawing.Size(168, 23);
            this.lblPolarFocal.TabIndex = 32;
            this.lblPolarFocal.Text = "Focal Point (m):";
            this.lblPolarFocal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnImportGrids);
            this.groupBox1.Controls.Add(this.rdbImportGrid);
            this.groupBox1.Controls.Add(this.rdbPolar);
            this.groupBox1.Controls.Add(this.rdbExpanding);
            this.groupBox1.Controls.Add(this.rdbUniform);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(2, 77);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(407, 129);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Grid Options";
            // 
            // btnImportGrids
            // 
            this.btnImportGrids.Location = new System.Drawing.Point(187, 97);
            this.btnImportGrids.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnImportGrids.Name = "btnImportGrids";
            this.btnImportGrids.Size = new System.Drawing.Size(88, 27);
            this.btnImportGrids.TabIndex = 1;
            this.btnImportGrids.Text = "Import Grids";
            this.btnImportGrids.UseVisualStyleBackColor = true;
            this.btnImportGrids.Click += new System.EventHandler(this.btnImportGrids_Click);
            // 
            // rdbImportGrid
            // 
            this.rdbImportGrid.AutoSize = true;
            this.rdbImportGrid.Location = new System.Drawing.Point(18, 100);
            this.rdbImportGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbImportGrid.Name = "rdbImportGrid";
            this.rdbImportGrid.Size = new System.Drawing.Size(141, 19);
            this.rdbImportGrid.TabIndex = 0;
            this.rdbImportGrid.TabStop = true;
            this.rdbImportGrid.Tag = "3";
            this.rdbImportGrid.Text = "Import Grid from Files";
            this.rdbImportGrid.UseVisualStyleBackColor = true;
            this.rdbImportGrid.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // rdbPolar
            // 
            this.rdbPolar.AutoSize = true;
            this.rdbPolar.Location = new System.Drawing.Point(18, 47);
            this.rdbPolar.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbPolar.Name = "rdbPolar";
            this.rdbPolar.Size = new System.Drawing.Size(132, 19);
            this.rdbPolar.TabIndex = 0;
            this.rdbPolar.TabStop = true;
            this.rdbPolar.Tag = "2";
            this.rdbPolar.Text = "Generate Radial Grid";
            this.rdbPolar.UseVisualStyleBackColor = true;
            this.rdbPolar.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // rdbExpanding
            // 
            this.rdbExpanding.AutoSize = true;
            this.rdbExpanding.Location = new System.Drawing.Point(18, 74);
            this.rdbExpanding.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbExpanding.Name = "rdbExpanding";
            this.rdbExpanding.Size = new System.Drawing.Size(162, 19);
            this.rdbExpanding.TabIndex = 0;
            this.rdbExpanding.TabStop = true;
            this.rdbExpanding.Tag = "1";
            this.rdbExpanding.Text = "Generate Telescoping Grid";
            this.rdbExpanding.UseVisualStyleBackColor = true;
            this.rdbExpanding.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // rdbUniform
            // 
            this.rdbUniform.AutoSize = true;
            this.rdbUniform.Location = new System.Drawing.Point(18, 22);
            this.rdbUniform.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbUniform.Name = "rdbUniform";
            this.rdbUniform.Size = new System.Drawing.Size(144, 19);
            this.rdbUniform.TabIndex = 0;
            this.rdbUniform.TabStop = true;
            this.rdbUniform.Tag = "0";
            this.rdbUniform.Text = "Generate Uniform Grid";
            this.rdbUniform.UseVisualStyleBackColor = true;
            this.rdbUniform.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkSameProjection);
            this.groupBox2.Controls.Add(this.txbUtmZone);
            this.groupBox2.Controls.Add(this.btnDefine);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(2, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(407, 75);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Model Projection";
            // 
            // chkSameProjection
            // 
            this.chkSameProjection.AutoSize = true;
            this.chkSameProjection.Location = new System.Drawing.Point(9, 48);
            this.chkSameProjection.Name = "chkSameProjection";
            this.chkSameProjection.Size = new System.Drawing.Size(267, 19);
            this.chkSameProjection.TabIndex = 86;
            this.chkSameProjection.Text = "Use the same projection for all imported grids";
            this.chkSameProjection.UseVisualStyleBackColor = true;
            // 
            // txbUtmZone
            // 
            this.txbUtmZone.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txbUtmZone.Location = new System.Drawing.Point(9, 20);
            this.txbUtmZone.Margin = new System.Windows.Forms.Padding(5);
            this.txbUtmZone.Name = "txbUtmZone";
            this.txbUtmZone.ReadOnly = true;
            this.txbUtmZone.Size = new System.Drawing.Size(329, 23);
            this.txbUtmZone.TabIndex = 84;
            this.txbUtmZone.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnDefine
            // 
            this.btnDefine.Location = new System.Drawing.Point(345, 18);
            this.btnDefine.Margin = new System.Windows.Forms.Padding(5);
            this.btnDefine.Name = "btnDefine";
            this.btnDefine.Size = new System.Drawing.Size(49, 27);
            this.btnDefine.TabIndex = 85;
            this.btnDefine.Text = "Set";
            this.btnDefine.UseVisualStyleBackColor = true;
            this.btnDefine.Click += new System.EventHandler(this.btnDefine_Click);
            // 
            // btnExportGrid
            // 
            this.btnExportGrid.Location = new System.Drawing.Point(56, 5);
            this.btnExportGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnExportGrid.Name = "btnExportGrid";
            this.btnExportGrid.Size = new System.Drawing.Size(88, 27);
            this.btnExportGrid.TabIndex = 42;
            this.btnExportGrid.Text = "Export Grid";
            this.btnExportGrid.UseVisualStyleBackColor = true;
            this.btnExportGrid.Click += new System.EventHandler(this.btnExportGrid_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(208, 5);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 43;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(313, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 44;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(411, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Size = new System.Drawing.Size(859, 762);
            this.panel2.TabIndex = 5;
            this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
            this.panel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseDown);
            this.panel2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.panel2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseUp);
            this.panel2.Resize += new System.EventHandler(this.panel2_Resize);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.btnExportGrid);
            this.panel7.Controls.Add(this.lblVersion);
            this.panel7.Controls.Add(this.btnOK);
            this.panel7.Controls.Add(this.btnCancel);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel7.Location = new System.Drawing.Point(0, 762);
            this.panel7.Margin = new System.Windows.Forms.Padding(2);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1270, 41);
            this.panel7.TabIndex = 6;
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(1126, 17);
            this.lblVersion.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(142, 15);
            this.lblVersion.TabIndex = 0;
            this.lblVersion.Text = "EE10.3.0 Release 20200825";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // frm_GridGeneration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1270, 803);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel7);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "frm_GridGeneration";
            this.ShowIcon = false;
            this.Tag = "246613088";
            this.Text = "Cartesian Grid Generator";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frm_GridGeneration_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frm_GridGeneration_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frm_GridGeneration_HelpRequested);
            this.Resize += new System.EventHandler(this.frm_GridGeneration_Resize);
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.MapContextMenuStrip.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.PolygonContextMenuStrip.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.grpUniform.ResumeLayout(false);
            this.grpUniform.PerformLayout();
            this.grpExpanding.ResumeLayout(false);
            this.grpExpanding.PerformLayout();
            this.grpPolar.ResumeLayout(false);
            this.grpPolar.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
