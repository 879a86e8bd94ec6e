using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Export
{
    public partial class frmTecplot : Form
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpParameterOptions;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.GroupBox grpParameters;
        private System.Windows.Forms.ListBox lstParam;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbxTimeStart;
        private System.Windows.Forms.TextBox tbxTimeStop;
        private System.Windows.Forms.GroupBox grpTiming;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeAllItemsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.GroupBox grpParameterGroup;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxGroups;
        private System.Windows.Forms.Label lblParameter;
        private System.Windows.Forms.GroupBox grpSEDZLJ;
        private System.Windows.Forms.ComboBox cbxSEDZLJ;
        private System.Windows.Forms.GroupBox grpLayer;
        private System.Windows.Forms.TextBox txtFixedDepth;
        private System.Windows.Forms.ComboBox cbxLayerOpt;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.Label lblLayer;
        private System.Windows.Forms.GroupBox grpClass;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.ComboBox cbxToxOpt;
        private System.Windows.Forms.Label lblToxOpt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox grpIrrad;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtIrradianceDepth;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkTotalClasses;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox grbSeries;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbxSeries;
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.TextBox tbxStopDate;
        private System.Windows.Forms.Label lblSeriesParams;
        private System.Windows.Forms.ComboBox cbxSeriesParams;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupDiagenesis;
        private System.Windows.Forms.ComboBox cbxSedSD;
        private System.Windows.Forms.Label lblSedSD;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.GroupBox grpBioOptions;
        private System.Windows.Forms.ComboBox cbxAlgClass;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox grpIceOption;
        private System.Windows.Forms.CheckBox chkIncludeIce;
        private System.Windows.Forms.ComboBox cbxParameters;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.RadioButton rdAsciiFormat;
        private System.Windows.Forms.RadioButton rdBinaryFormat;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.TextBox txtInterval;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cbxPlotType;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox grpPolys;
        private System.Windows.Forms.ListBox lstLine;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button btnDelLine;
        private System.Windows.Forms.Button btnAddLine;
        private System.Windows.Forms.GroupBox grpCellOpt;
        private System.Windows.Forms.RadioButton rdbRegions;
        private System.Windows.Forms.RadioButton rdbMesh;
        private System.Windows.Forms.GroupBox grpExportFile;
        private System.Windows.Forms.ComboBox cbxZ;
        private System.Windows.Forms.Label lblZ;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support. The option groups inside grpParameterOptions are
        /// stacked and shown by DisplayViewOption; btnAdd follows the group's bottom edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpParameters = new System.Windows.Forms.GroupBox();
            this.lstParam = new System.Windows.Forms.ListBox();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeAllItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grpTiming = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxTimeStart = new System.Windows.Forms.TextBox();
            this.tbxStartDate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxTimeStop = new System.Windows.Forms.TextBox();
            this.tbxStopDate = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtInterval = new System.Windows.Forms.TextBox();
            this.grpCellOpt = new System.Windows.Forms.GroupBox();
            this.rdbMesh = new System.Windows.Forms.RadioButton();
            this.rdbRegions = new System.Windows.Forms.RadioButton();
            this.grpPolys = new System.Windows.Forms.GroupBox();
            this.lstLine = new System.Windows.Forms.ListBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnAddLine = new System.Windows.Forms.Button();
            this.btnDelLine = new System.Windows.Forms.Button();
            this.grpParameterOptions = new System.Windows.Forms.GroupBox();
            this.grpParameterGroup = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxGroups = new System.Windows.Forms.ComboBox();
            this.lblParameter = new System.Windows.Forms.Label();
            this.cbxParameters = new System.Windows.Forms.ComboBox();
            this.grpLayer = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cbxLayerOpt = new System.Windows.Forms.ComboBox();
            this.lblLayer = new System.Windows.Forms.Label();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.txtFixedDepth = new System.Windows.Forms.TextBox();
            this.grpClass = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.chkTotalClasses = new System.Windows.Forms.CheckBox();
            this.lblToxOpt = new System.Windows.Forms.Label();
            this.cbxToxOpt = new System.Windows.Forms.ComboBox();
            this.grpIrrad = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtIrradianceDepth = new System.Windows.Forms.TextBox();
            this.grbSeries = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbxSeries = new System.Windows.Forms.ComboBox();
            this.lblSeriesParams = new System.Windows.Forms.Label();
            this.cbxSeriesParams = new System.Windows.Forms.ComboBox();
            this.groupDiagenesis = new System.Windows.Forms.GroupBox();
            this.lblSedSD = new System.Windows.Forms.Label();
            this.cbxSedSD = new System.Windows.Forms.ComboBox();
            this.grpSEDZLJ = new System.Windows.Forms.GroupBox();
            this.cbxSEDZLJ = new System.Windows.Forms.ComboBox();
            this.grpBioOptions = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.cbxAlgClass = new System.Windows.Forms.ComboBox();
            this.grpIceOption = new System.Windows.Forms.GroupBox();
            this.chkIncludeIce = new System.Windows.Forms.CheckBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.grpExportFile = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cbxPlotType = new System.Windows.Forms.ComboBox();
            this.lblZ = new System.Windows.Forms.Label();
            this.cbxZ = new System.Windows.Forms.ComboBox();
            this.rdAsciiFormat = new System.Windows.Forms.RadioButton();
            this.rdBinaryFormat = new System.Windows.Forms.RadioButton();
            this.lblFile = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            this.SuspendLayout();
            // 
            // grpParameters
            // 
            this.grpParameters.Controls.Add(this.lstParam);
            this.grpParameters.Controls.Add(this.btnUp);
            this.grpParameters.Controls.Add(this.btnDown);
            this.grpParameters.Controls.Add(this.btnDelete);
            this.grpParameters.Location = new System.Drawing.Point(6, 6);
            this.grpParameters.Name = "grpParameters";
            this.grpParameters.Size = new System.Drawing.Size(330, 250);
            this.grpParameters.TabStop = false;
            this.grpParameters.Text = "Parameters to Export";
            // 
            // lstParam
            // 
            this.lstParam.FormattingEnabled = true;
            this.lstParam.Location = new System.Drawing.Point(6, 19);
            this.lstParam.Name = "lstParam";
            this.lstParam.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstParam.Size = new System.Drawing.Size(282, 225);
            this.lstParam.SelectedIndexChanged += new System.EventHandler(this.lstParam_SelectedIndexChanged);
            this.lstParam.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstParam_MouseUp);
            // 
            // btnUp, btnDown, btnDelete: the same actions as the list's context menu
            // 
            this.btnUp.Location = new System.Drawing.Point(294, 19);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(30, 30);
            this.btnUp.Text = "▲";
            this.btnUp.Click += new System.EventHandler(this.moveUpToolStripMenuItem_Click);
            this.btnDown.Location = new System.Drawing.Point(294, 55);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(30, 30);
            this.btnDown.Text = "▼";
            this.btnDown.Click += new System.EventHandler(this.moveDownToolStripMenuItem_Click);
            this.btnDelete.Location = new System.Drawing.Point(294, 91);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(30, 30);
            this.btnDelete.Text = "X";
            this.btnDelete.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem,
            this.removeAllItemsToolStripMenuItem,
            this.moveUpToolStripMenuItem,
            this.moveDownToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Text = "Remove";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            this.removeAllItemsToolStripMenuItem.Name = "removeAllItemsToolStripMenuItem";
            this.removeAllItemsToolStripMenuItem.Text = "Remove All Items";
            this.removeAllItemsToolStripMenuItem.Click += new System.EventHandler(this.removeAllItemsToolStripMenuItem_Click);
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            this.moveUpToolStripMenuItem.Text = "Move Up";
            this.moveUpToolStripMenuItem.Click += new System.EventHandler(this.moveUpToolStripMenuItem_Click);
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            this.moveDownToolStripMenuItem.Text = "Move Down";
            this.moveDownToolStripMenuItem.Click += new System.EventHandler(this.moveDownToolStripMenuItem_Click);
            // 
            // grpTiming
            // 
            this.grpTiming.Controls.Add(this.label1);
            this.grpTiming.Controls.Add(this.tbxTimeStart);
            this.grpTiming.Controls.Add(this.tbxStartDate);
            this.grpTiming.Controls.Add(this.label3);
            this.grpTiming.Controls.Add(this.tbxTimeStop);
            this.grpTiming.Controls.Add(this.tbxStopDate);
            this.grpTiming.Controls.Add(this.label12);
            this.grpTiming.Controls.Add(this.txtInterval);
            this.grpTiming.Location = new System.Drawing.Point(6, 262);
            this.grpTiming.Name = "grpTiming";
            this.grpTiming.Size = new System.Drawing.Size(330, 104);
            this.grpTiming.TabStop = false;
            this.grpTiming.Text = "Timing (days)";
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Text = "Start";
            this.tbxTimeStart.Location = new System.Drawing.Point(90, 19);
            this.tbxTimeStart.Name = "tbxTimeStart";
            this.tbxTimeStart.Size = new System.Drawing.Size(90, 20);
            this.tbxTimeStart.TextChanged += new System.EventHandler(this.tbxTimeStart_TextChanged);
            this.tbxStartDate.Location = new System.Drawing.Point(186, 19);
            this.tbxStartDate.Name = "tbxStartDate";
            this.tbxStartDate.ReadOnly = true;
            this.tbxStartDate.Size = new System.Drawing.Size(138, 20);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 48);
            this.label3.Name = "label3";
            this.label3.Text = "Stop";
            this.tbxTimeStop.Location = new System.Drawing.Point(90, 45);
            this.tbxTimeStop.Name = "tbxTimeStop";
            this.tbxTimeStop.Size = new System.Drawing.Size(90, 20);
            this.tbxTimeStop.TextChanged += new System.EventHandler(this.tbxTimeStop_TextChanged);
            this.tbxStopDate.Location = new System.Drawing.Point(186, 45);
            this.tbxStopDate.Name = "tbxStopDate";
            this.tbxStopDate.ReadOnly = true;
            this.tbxStopDate.Size = new System.Drawing.Size(138, 20);
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 74);
            this.label12.Name = "label12";
            this.label12.Text = "Interval (steps)";
            this.txtInterval.Location = new System.Drawing.Point(90, 71);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new System.Drawing.Size(90, 20);
            this.txtInterval.Text = "1";
            // 
            // grpCellOpt
            // 
            this.grpCellOpt.Controls.Add(this.rdbMesh);
            this.grpCellOpt.Controls.Add(this.rdbRegions);
            this.grpCellOpt.Controls.Add(this.grpPolys);
            this.grpCellOpt.Location = new System.Drawing.Point(6, 372);
            this.grpCellOpt.Name = "grpCellOpt";
            this.grpCellOpt.Size = new System.Drawing.Size(330, 150);
            this.grpCellOpt.TabStop = false;
            this.grpCellOpt.Text = "Cells";
            this.rdbMesh.AutoSize = true;
            this.rdbMesh.Checked = true;
            this.rdbMesh.Location = new System.Drawing.Point(6, 19);
            this.rdbMesh.Name = "rdbMesh";
            this.rdbMesh.Text = "Whole Mesh";
            this.rdbMesh.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            this.rdbRegions.AutoSize = true;
            this.rdbRegions.Location = new System.Drawing.Point(130, 19);
            this.rdbRegions.Name = "rdbRegions";
            this.rdbRegions.Text = "Regions (Polygons)";
            this.rdbRegions.CheckedChanged += new System.EventHandler(this.rdbRegions_CheckedChanged);
            this.grpPolys.Controls.Add(this.lstLine);
            this.grpPolys.Controls.Add(this.panel4);
            this.grpPolys.Enabled = false;
            this.grpPolys.Location = new System.Drawing.Point(6, 42);
            this.grpPolys.Name = "grpPolys";
            this.grpPolys.Size = new System.Drawing.Size(318, 102);
            this.grpPolys.TabStop = false;
            this.grpPolys.Text = "Polygons";
            this.lstLine.FormattingEnabled = true;
            this.lstLine.Location = new System.Drawing.Point(6, 19);
            this.lstLine.Name = "lstLine";
            this.lstLine.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstLine.Size = new System.Drawing.Size(258, 77);
            this.panel4.Controls.Add(this.btnAddLine);
            this.panel4.Controls.Add(this.btnDelLine);
            this.panel4.Location = new System.Drawing.Point(270, 19);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(42, 77);
            this.btnAddLine.Location = new System.Drawing.Point(0, 0);
            this.btnAddLine.Name = "btnAddLine";
            this.btnAddLine.Size = new System.Drawing.Size(40, 30);
            this.btnAddLine.Text = "+";
            this.btnAddLine.Click += new System.EventHandler(this.btnAddLine_Click);
            this.btnDelLine.Location = new System.Drawing.Point(0, 36);
            this.btnDelLine.Name = "btnDelLine";
            this.btnDelLine.Size = new System.Drawing.Size(40, 30);
            this.btnDelLine.Text = "-";
            this.btnDelLine.Click += new System.EventHandler(this.btnDelLine_Click);
            // 
            // grpParameterOptions
            // 
            this.grpParameterOptions.Controls.Add(this.grpParameterGroup);
            this.grpParameterOptions.Controls.Add(this.grpLayer);
            this.grpParameterOptions.Controls.Add(this.grpClass);
            this.grpParameterOptions.Controls.Add(this.grpIrrad);
            this.grpParameterOptions.Controls.Add(this.grbSeries);
            this.grpParameterOptions.Controls.Add(this.groupDiagenesis);
            this.grpParameterOptions.Controls.Add(this.grpSEDZLJ);
            this.grpParameterOptions.Controls.Add(this.grpBioOptions);
            this.grpParameterOptions.Controls.Add(this.grpIceOption);
            this.grpParameterOptions.Controls.Add(this.btnUpdate);
            this.grpParameterOptions.Controls.Add(this.btnAdd);
            this.grpParameterOptions.Location = new System.Drawing.Point(342, 6);
            this.grpParameterOptions.Name = "grpParameterOptions";
            this.grpParameterOptions.Size = new System.Drawing.Size(400, 140);
            this.grpParameterOptions.TabStop = false;
            this.grpParameterOptions.Text = "Parameter Options";
            // 
            // grpParameterGroup
            // 
            this.grpParameterGroup.Controls.Add(this.label2);
            this.grpParameterGroup.Controls.Add(this.cbxGroups);
            this.grpParameterGroup.Controls.Add(this.lblParameter);
            this.grpParameterGroup.Controls.Add(this.cbxParameters);
            this.grpParameterGroup.Location = new System.Drawing.Point(6, 19);
            this.grpParameterGroup.Name = "grpParameterGroup";
            this.grpParameterGroup.Size = new System.Drawing.Size(388, 76);
            this.grpParameterGroup.TabStop = false;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 22);
            this.label2.Name = "label2";
            this.label2.Text = "Group";
            this.cbxGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGroups.Location = new System.Drawing.Point(90, 19);
            this.cbxGroups.Name = "cbxGroups";
            this.cbxGroups.Size = new System.Drawing.Size(290, 21);
            this.cbxGroups.SelectedIndexChanged += new System.EventHandler(this.cbxGroups_SelectedIndexChanged);
            this.lblParameter.AutoSize = true;
            this.lblParameter.Location = new System.Drawing.Point(6, 49);
            this.lblParameter.Name = "lblParameter";
            this.lblParameter.Text = "Parameter";
            this.cbxParameters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxParameters.Location = new System.Drawing.Point(90, 46);
            this.cbxParameters.Name = "cbxParameters";
            this.cbxParameters.Size = new System.Drawing.Size(290, 21);
            this.cbxParameters.SelectedIndexChanged += new System.EventHandler(this.cbxParameters_SelectedIndexChanged);
            // 
            // grpLayer
            // 
            this.grpLayer.Controls.Add(this.label10);
            this.grpLayer.Controls.Add(this.cbxLayerOpt);
            this.grpLayer.Controls.Add(this.lblLayer);
            this.grpLayer.Controls.Add(this.nudLayer);
            this.grpLayer.Controls.Add(this.txtFixedDepth);
            this.grpLayer.Location = new System.Drawing.Point(6, 101);
            this.grpLayer.Name = "grpLayer";
            this.grpLayer.Size = new System.Drawing.Size(388, 50);
            this.grpLayer.TabStop = false;
            this.grpLayer.Text = "Layer";
            this.grpLayer.Visible = false;
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 22);
            this.label10.Name = "label10";
            this.label10.Text = "Option";
            this.cbxLayerOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLayerOpt.Location = new System.Drawing.Point(60, 19);
            this.cbxLayerOpt.Name = "cbxLayerOpt";
            this.cbxLayerOpt.Size = new System.Drawing.Size(170, 21);
            this.cbxLayerOpt.SelectedIndexChanged += new System.EventHandler(this.cbxLayerOpt_SelectedIndexChanged);
            this.lblLayer.AutoSize = true;
            this.lblLayer.Location = new System.Drawing.Point(240, 22);
            this.lblLayer.Name = "lblLayer";
            this.lblLayer.Text = "Layer";
            this.nudLayer.Location = new System.Drawing.Point(300, 19);
            this.nudLayer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLayer.Name = "nudLayer";
            this.nudLayer.Size = new System.Drawing.Size(80, 20);
            this.nudLayer.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtFixedDepth.Location = new System.Drawing.Point(300, 19);
            this.txtFixedDepth.Name = "txtFixedDepth";
            this.txtFixedDepth.Size = new System.Drawing.Size(80, 20);
            this.txtFixedDepth.Visible = false;
            // 
            // grpClass
            // 
            this.grpClass.Controls.Add(this.label4);
            this.grpClass.Controls.Add(this.cbxClass);
            this.grpClass.Controls.Add(this.chkTotalClasses);
            this.grpClass.Controls.Add(this.lblToxOpt);
            this.grpClass.Controls.Add(this.cbxToxOpt);
            this.grpClass.Location = new System.Drawing.Point(6, 157);
            this.grpClass.Name = "grpClass";
            this.grpClass.Size = new System.Drawing.Size(388, 100);
            this.grpClass.TabStop = false;
            this.grpClass.Text = "Class";
            this.grpClass.Visible = false;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 22);
            this.label4.Name = "label4";
            this.label4.Text = "Class";
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.Location = new System.Drawing.Point(90, 19);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(290, 21);
            this.chkTotalClasses.AutoSize = true;
            this.chkTotalClasses.Location = new System.Drawing.Point(90, 45);
            this.chkTotalClasses.Name = "chkTotalClasses";
            this.chkTotalClasses.Text = "Total of all classes";
            this.chkTotalClasses.CheckedChanged += new System.EventHandler(this.chkTotalClasses_CheckedChanged);
            this.lblToxOpt.AutoSize = true;
            this.lblToxOpt.Location = new System.Drawing.Point(6, 71);
            this.lblToxOpt.Name = "lblToxOpt";
            this.lblToxOpt.Text = "Option";
            this.cbxToxOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxToxOpt.Location = new System.Drawing.Point(90, 68);
            this.cbxToxOpt.Name = "cbxToxOpt";
            this.cbxToxOpt.Size = new System.Drawing.Size(290, 21);
            // 
            // grpIrrad
            // 
            this.grpIrrad.Controls.Add(this.label5);
            this.grpIrrad.Controls.Add(this.txtIrradianceDepth);
            this.grpIrrad.Location = new System.Drawing.Point(6, 263);
            this.grpIrrad.Name = "grpIrrad";
            this.grpIrrad.Size = new System.Drawing.Size(388, 50);
            this.grpIrrad.TabStop = false;
            this.grpIrrad.Text = "Irradiance";
            this.grpIrrad.Visible = false;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 22);
            this.label5.Name = "label5";
            this.label5.Text = "Depth (m)";
            this.txtIrradianceDepth.Location = new System.Drawing.Point(90, 19);
            this.txtIrradianceDepth.Name = "txtIrradianceDepth";
            this.txtIrradianceDepth.Size = new System.Drawing.Size(90, 20);
            // 
            // grbSeries
            // 
            this.grbSeries.Controls.Add(this.label6);
            this.grbSeries.Controls.Add(this.cbxSeries);
            this.grbSeries.Controls.Add(this.lblSeriesParams);
            this.grbSeries.Controls.Add(this.cbxSeriesParams);
            this.grbSeries.Location = new System.Drawing.Point(6, 319);
            this.grbSeries.Name = "grbSeries";
            this.grbSeries.Size = new System.Drawing.Size(388, 76);
            this.grbSeries.TabStop = false;
            this.grbSeries.Text = "Series";
            this.grbSeries.Visible = false;
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 22);
            this.label6.Name = "label6";
            this.label6.Text = "Series";
            this.cbxSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSeries.Location = new System.Drawing.Point(90, 19);
            this.cbxSeries.Name = "cbxSeries";
            this.cbxSeries.Size = new System.Drawing.Size(290, 21);
            this.lblSeriesParams.AutoSize = true;
            this.lblSeriesParams.Location = new System.Drawing.Point(6, 49);
            this.lblSeriesParams.Name = "lblSeriesParams";
            this.lblSeriesParams.Text = "Parameter";
            this.cbxSeriesParams.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSeriesParams.Location = new System.Drawing.Point(90, 46);
            this.cbxSeriesParams.Name = "cbxSeriesParams";
            this.cbxSeriesParams.Size = new System.Drawing.Size(290, 21);
            // 
            // groupDiagenesis
            // 
            this.groupDiagenesis.Controls.Add(this.lblSedSD);
            this.groupDiagenesis.Controls.Add(this.cbxSedSD);
            this.groupDiagenesis.Location = new System.Drawing.Point(6, 401);
            this.groupDiagenesis.Name = "groupDiagenesis";
            this.groupDiagenesis.Size = new System.Drawing.Size(388, 50);
            this.groupDiagenesis.TabStop = false;
            this.groupDiagenesis.Text = "Sediment Diagenesis";
            this.groupDiagenesis.Visible = false;
            this.lblSedSD.AutoSize = true;
            this.lblSedSD.Location = new System.Drawing.Point(6, 22);
            this.lblSedSD.Name = "lblSedSD";
            this.lblSedSD.Text = "Class";
            this.cbxSedSD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSedSD.Location = new System.Drawing.Point(90, 19);
            this.cbxSedSD.Name = "cbxSedSD";
            this.cbxSedSD.Size = new System.Drawing.Size(290, 21);
            // 
            // grpSEDZLJ
            // 
            this.grpSEDZLJ.Controls.Add(this.cbxSEDZLJ);
            this.grpSEDZLJ.Location = new System.Drawing.Point(6, 457);
            this.grpSEDZLJ.Name = "grpSEDZLJ";
            this.grpSEDZLJ.Size = new System.Drawing.Size(388, 50);
            this.grpSEDZLJ.TabStop = false;
            this.grpSEDZLJ.Text = "SEDZLJ";
            this.grpSEDZLJ.Visible = false;
            this.cbxSEDZLJ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSEDZLJ.Location = new System.Drawing.Point(90, 19);
            this.cbxSEDZLJ.Name = "cbxSEDZLJ";
            this.cbxSEDZLJ.Size = new System.Drawing.Size(290, 21);
            // 
            // grpBioOptions
            // 
            this.grpBioOptions.Controls.Add(this.label15);
            this.grpBioOptions.Controls.Add(this.cbxAlgClass);
            this.grpBioOptions.Location = new System.Drawing.Point(6, 513);
            this.grpBioOptions.Name = "grpBioOptions";
            this.grpBioOptions.Size = new System.Drawing.Size(388, 50);
            this.grpBioOptions.TabStop = false;
            this.grpBioOptions.Text = "Biota";
            this.grpBioOptions.Visible = false;
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(6, 22);
            this.label15.Name = "label15";
            this.label15.Text = "Algae Class";
            this.cbxAlgClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAlgClass.Location = new System.Drawing.Point(90, 19);
            this.cbxAlgClass.Name = "cbxAlgClass";
            this.cbxAlgClass.Size = new System.Drawing.Size(290, 21);
            // 
            // grpIceOption
            // 
            this.grpIceOption.Controls.Add(this.chkIncludeIce);
            this.grpIceOption.Location = new System.Drawing.Point(6, 569);
            this.grpIceOption.Name = "grpIceOption";
            this.grpIceOption.Size = new System.Drawing.Size(388, 46);
            this.grpIceOption.TabStop = false;
            this.grpIceOption.Text = "Ice";
            this.grpIceOption.Visible = false;
            this.chkIncludeIce.AutoSize = true;
            this.chkIncludeIce.Location = new System.Drawing.Point(6, 19);
            this.chkIncludeIce.Name = "chkIncludeIce";
            this.chkIncludeIce.Text = "Include ice thickness in the water surface";
            // 
            // btnUpdate, btnAdd
            // 
            this.btnUpdate.Location = new System.Drawing.Point(212, 101);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(88, 28);
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(306, 101);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(88, 28);
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // grpExportFile
            // 
            this.grpExportFile.Controls.Add(this.label13);
            this.grpExportFile.Controls.Add(this.cbxPlotType);
            this.grpExportFile.Controls.Add(this.lblZ);
            this.grpExportFile.Controls.Add(this.cbxZ);
            this.grpExportFile.Controls.Add(this.rdAsciiFormat);
            this.grpExportFile.Controls.Add(this.rdBinaryFormat);
            this.grpExportFile.Controls.Add(this.lblFile);
            this.grpExportFile.Controls.Add(this.txtFileName);
            this.grpExportFile.Controls.Add(this.btnSelectFile);
            this.grpExportFile.Location = new System.Drawing.Point(6, 528);
            this.grpExportFile.Name = "grpExportFile";
            this.grpExportFile.Size = new System.Drawing.Size(736, 80);
            this.grpExportFile.TabStop = false;
            this.grpExportFile.Text = "Export File";
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 22);
            this.label13.Name = "label13";
            this.label13.Text = "Plot Type";
            this.cbxPlotType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPlotType.Items.AddRange(new object[] { "3D", "2D" });
            this.cbxPlotType.Location = new System.Drawing.Point(70, 19);
            this.cbxPlotType.Name = "cbxPlotType";
            this.cbxPlotType.Size = new System.Drawing.Size(80, 21);
            this.cbxPlotType.SelectedIndexChanged += new System.EventHandler(this.cbxPlotType_SelectedIndexChanged);
            this.lblZ.AutoSize = true;
            this.lblZ.Location = new System.Drawing.Point(160, 22);
            this.lblZ.Name = "lblZ";
            this.lblZ.Text = "Z";
            this.cbxZ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxZ.Location = new System.Drawing.Point(180, 19);
            this.cbxZ.Name = "cbxZ";
            this.cbxZ.Size = new System.Drawing.Size(220, 21);
            this.rdAsciiFormat.AutoSize = true;
            this.rdAsciiFormat.Checked = true;
            this.rdAsciiFormat.Location = new System.Drawing.Point(420, 20);
            this.rdAsciiFormat.Name = "rdAsciiFormat";
            this.rdAsciiFormat.Text = "ASCII (*.plt)";
            this.rdAsciiFormat.CheckedChanged += new System.EventHandler(this.rdAsciiFormat_CheckedChanged);
            this.rdBinaryFormat.AutoSize = true;
            this.rdBinaryFormat.Location = new System.Drawing.Point(540, 20);
            this.rdBinaryFormat.Name = "rdBinaryFormat";
            this.rdBinaryFormat.Text = "Binary (*.szplt)";
            this.rdBinaryFormat.CheckedChanged += new System.EventHandler(this.rdBinaryFormat_CheckedChanged);
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(6, 51);
            this.lblFile.Name = "lblFile";
            this.lblFile.Text = "File";
            this.txtFileName.Location = new System.Drawing.Point(70, 48);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(620, 20);
            this.btnSelectFile.Location = new System.Drawing.Point(696, 46);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(32, 24);
            this.btnSelectFile.Text = "...";
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.progressBar1);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(748, 40);
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(6, 9);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(548, 22);
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(566, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(84, 28);
            this.btnOK.Text = "Export";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(656, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(84, 28);
            this.btnCancel.Text = "Close";
            // 
            // frmTecplot
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(748, 660);
            this.Controls.Add(this.grpParameters);
            this.Controls.Add(this.grpTiming);
            this.Controls.Add(this.grpCellOpt);
            this.Controls.Add(this.grpParameterOptions);
            this.Controls.Add(this.grpExportFile);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTecplot";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export to Tecplot";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmExtractTS_HelpButtonClicked);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmTecplot_FormClosed);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmExtractTS_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Variables

        protected Form m_parent;
        protected Model m_model;
        protected EFDCLayerManager m_layers = new EFDCLayerManager(null);
        private EVRALIX.EFDC.Parameter.Parameter m_par;
        protected BindingSource m_celldatasource = new BindingSource();
        // Data members
        public double TimeStart;
        public double TimeEnd;
        public bool isVPPlot = false;
        private EFDC_Layer m_layer;

        private int border = 24;    // 12 * 2
        private int gap = 6;
        private int titleHeight = 45;
        protected List<EVRALIX.Common.ViewLayers.OverlayLayer> m_polygons = new List<EVRALIX.Common.ViewLayers.OverlayLayer>();
        private bool bloading = false;
        public bool isLoadLayout = false;

        #endregion

        #region Properties

        public Model Model
        {
            get
            {
                return m_model;
            }
        }

        #endregion

        #region Constructors

        public frmTecplot(Model model)
        {
            InitializeComponent();

            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);


            SetToolTips();

            m_model = model ?? throw new ArgumentNullException(nameof(model));

            grpTiming.Visible = !isVPPlot;
            btnUpdate.Visible = false;
            txtFileName.Text = m_model.AnalysisPath ?? string.Empty;

            BindGroups();
            BindZ();

            if (m_model?.Results?.Times != null && m_model.Results.Times.Length > 0)
            {
                TimeStart = m_model.Results.Times[0];
                TimeEnd = m_model.Results.Times[m_model.Results.Times.Length - 1];
            }
            else
            {
                TimeStart = m_model?.Timing?.TBEGIN ?? 0;
                TimeEnd = m_model?.Timing?.TEND ?? 0;
            }
            tbxTimeStart.Text = TimeStart.ToString("F4");
            tbxTimeStop.Text = TimeEnd.ToString("F4");

            cbxPlotType.SelectedIndex = 0;

            if (m_model?.Timing != null)
            {
                tbxStartDate.Text = m_model.Timing.DateBase.AddDays(this.TimeStart).ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
                tbxStopDate.Text = m_model.Timing.DateBase.AddDays(this.TimeEnd).ToString(Common.SystemHelpers.StringConstants.FormatDateTime);
            }

            grpParameterOptions.Width = (grpParameterGroup.Width + (2 * gap));
           
            int MinWidth = Math.Max(grpParameterOptions.Left + grpParameterOptions.Width, grpExportFile.Width);
            Width = MinWidth + border;
        }
        public frmTecplot(Model model, EFDC_Layer layer, string filename)
            : this(model)
        {
            txtFileName.Text = filename;

            if (IsValidLayer(m_layers, layer))
            {
                m_layers.AddLayer(layer, true, true);
            }
            lstParam.DataSource = new BindingSource(m_layers.Layers, null);
        }

        public frmTecplot(Form parent, Model model)
            : this(model)
        {
            this.m_parent = parent;
        }

        #endregion

        #region Helper Methods

        private void SetToolTips()
        {
            toolTip1.SetToolTip(btnUp, "Move selected parameter to up");
            toolTip1.SetToolTip(btnDown, "Move selected parameter to down");
            toolTip1.SetToolTip(btnDelete, "Delete the Current selected parameter");
            toolTip1.SetToolTip(btnUpdate, "Update all the current settings to the current selected parameter");
            toolTip1.SetToolTip(btnAdd, "Add parameter to plot");
        }

        public void BindLayerOption(Group group)
        {
            cbxLayerOpt.DisplayMember = "Value";
            cbxLayerOpt.ValueMember = "Key";

            switch (group)
            {
                case Group.WaterColumn:
                case Group.WaterQuality:
                case Group.Thermal:
                case Group.Hydrodynamics:
                case Group.LPT:
                case Group.EFDCArrays:
                    {
                        Dictionary<WCOption, string> layerOption = new Dictionary<WCOption, string>
                        {
                            { WCOption.DepthAveraged, EVRALIX.Common.Utilities.GetDescription(WCOption.DepthAveraged) },
                            { WCOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(WCOption.SpecificLayer) },
                            { WCOption.FixedDepth, EVRALIX.Common.Utilities.GetDescription(WCOption.FixedDepth) },
                            { WCOption.FixedElevation, EVRALIX.Common.Utilities.GetDescription(WCOption.FixedElevation) },
                            { WCOption.BotLay, EVRALIX.Common.Utilities.GetDescription(WCOption.BotLay) }
                        };
                        cbxLayerOpt.DataSource = new BindingSource(layerOption, (string?)null);
                    }
                    break;
                case Group.SedimentBed:
                    {
                        Dictionary<BedOption, string> BedlayerOption = new Dictionary<BedOption, string>
                        {
                            { BedOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(BedOption.SpecificLayer) },
                            { BedOption.AllLays, EVRALIX.Common.Utilities.GetDescription(BedOption.AllLays) },
                            { BedOption.TopLay, EVRALIX.Common.Utilities.GetDescription(BedOption.TopLay) },
                        };
                        cbxLayerOpt.DataSource = new BindingSource(BedlayerOption, (string?)null);
                    }
                    break;
                case Group.Velocities:
                    {
                        Dictionary<WCOption, string> layerOption = new Dictionary<WCOption, string>
                        {
                            { WCOption.DepthAveraged, EVRALIX.Common.Utilities.GetDescription(WCOption.DepthAveraged) },
                            { WCOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(WCOption.SpecificLayer) },
                        };
                        cbxLayerOpt.DataSource = new BindingSource(layerOption, (string?)null);
                        break;
                    }
            }
        }

        private void BindGroups()
        {
            if (m_model == null) return;

            var is3DGroup = cbxPlotType.SelectedIndex == 0;
            cbxZ.Visible = !is3DGroup;
            lblZ.Visible = !is3DGroup;

            GetFileName();

            Dictionary<Group, string> plotgroups = is3DGroup ? m_model.Parameters.Get3DTecplotGroups() : m_model.Parameters.Get2DTecplotGroups();
            if (plotgroups is null || plotgroups.Count == 0)
            {
                cbxGroups.DataSource = null;
            }
            else
            {

                cbxGroups.DataSource = new BindingSource(plotgroups, (string?)null);
                cbxGroups.DisplayMember = "Value";
                cbxGroups.ValueMember = "Key";
                cbxGroups.SelectedValue = plotgroups.Keys.FirstOrDefault();
                cbxGroups_SelectedIndexChanged(null, null);
            }
        }

        private void BindZ()
        {
            var is2D = new List<EVRALIX.EFDC.Parameter.Parameter>()
            {
                m_model.GetParameter( Parameters.WaterDepth),
                m_model.GetParameter( Parameters.WaterElevation),
                m_model.GetParameter( Parameters.Bottom_Elevation),
            };

            cbxZ.DataSource = is2D;
        }

        private void BindSedimentClass()
        {
            if (m_model is null)
                return;

            if (m_model.NSXD > 0 && m_model.SedimentModule != null)
            {
                List<EVRALIX.Data.InputDataModels.Sediment.SedimentBase> flc = new();
                var classes = m_model.SedimentModule.Classes ?? new List<EVRALIX.Data.InputDataModels.Sediment.SedimentBase>();

                if (m_model.SedimentModule.IsSedZLJ || m_model.isAQModel)
                {
                    flc.AddRange(classes.ToList());
                }
                else
                {
                    for (var i = 0; i < classes.Count; i++)
                    {
                        if (m_model.SedimentModule.SedOrg.Cohesives.Enabled && !(classes[i] is EVRALIX.Data.InputDataModels.Sediment.NonCohesiveClass))
                        {
                            flc.Add(classes[i]);
                        }
                        else if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled && classes[i] is EVRALIX.Data.InputDataModels.Sediment.NonCohesiveClass)
                        {
                            flc.Add(classes[i]);
                        }
                    }
                }

                cbxClass.DataSource = flc;
            }
        }

        private void BindViewOption(Parameters parId)
        {
            cbxAlgClass.Enabled = true;
            if (m_model == null) return;
            switch (parId)
            {
                case Parameters.Temperature:
                case Parameters.Salinity:
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    break;

                case Parameters.Toxics:
                    var toxOption = new Dictionary<WCOption, string>
                    {
                        { WCOption.DepthAveraged, EVRALIX.Common.Utilities.GetDescription(WCOption.DepthAveraged) },
                        { WCOption.BotLay, EVRALIX.Common.Utilities.GetDescription(WCOption.BotLay) },
                        { WCOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(WCOption.SpecificLayer) },
                    };

                    cbxLayerOpt.DataSource = new BindingSource(toxOption, (string?)null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    _ = cbxToxOpt.SelectedIndex = 0;
                    if (m_model.NTOX > 0 && m_model.ChemFate != null)
                    {
                        cbxClass.DataSource = m_model.ChemFate.Classes;
                    }
                    break;

                case Parameters.Bed_Toxics:
                    var bedToxOption = new Dictionary<BedOption, string>
                    {
                        { BedOption.AllLays, EVRALIX.Common.Utilities.GetDescription(BedOption.AllLays) },
                        { BedOption.TopLay, EVRALIX.Common.Utilities.GetDescription(BedOption.TopLay) },
                        { BedOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.FractionThickness, EVRALIX.Common.Utilities.GetDescription(BedOption.FractionThickness) },
                        { BedOption.FixedDepth, EVRALIX.Common.Utilities.GetDescription(BedOption.FixedDepth) },
                    };

                    cbxLayerOpt.DataSource = new BindingSource(bedToxOption, (string?)null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    nudLayer.Maximum = (decimal)m_model.KB;
                    _ = cbxToxOpt.SelectedIndex = 0;
                    if (m_model.NTOX > 0 && m_model.ChemFate != null)
                    {
                        cbxClass.DataSource = m_model.ChemFate.Classes;
                    }
                    break;

                case Parameters.Bed_Porosity:
                case Parameters.Bed_D50:
                    _ = cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = (decimal)m_model.KB;
                    BindSedimentClass();

                    var avgOption = new Dictionary<BedOption, string>
                    {
                        { BedOption.AvgLays, EVRALIX.Common.Utilities.GetDescription(BedOption.AvgLays) },
                        { BedOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.TopLay, EVRALIX.Common.Utilities.GetDescription(BedOption.TopLay) },
                    };

                    cbxLayerOpt.DataSource = new BindingSource(avgOption, (string?)null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    break;

                case Parameters.Bed_Change:
                case Parameters.Bed_WetDensity:
                case Parameters.Bed_Frac:
                case Parameters.Bed_FracSed:
                case Parameters.Bed_FracSnd:
                case Parameters.Bed_Thick:
                    _ = cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = (decimal)m_model.KB;
                    BindSedimentClass();

                    var bedOption = new Dictionary<BedOption, string>
                    {
                        { BedOption.AllLays, EVRALIX.Common.Utilities.GetDescription(BedOption.AllLays) },
                        { BedOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(BedOption.SpecificLayer) },
                        { BedOption.TopLay, EVRALIX.Common.Utilities.GetDescription(BedOption.TopLay) },
                    };
                    if (parId == Parameters.Bed_Frac)
                        bedOption.Add(BedOption.FractionThickness, EVRALIX.Common.Utilities.GetDescription(BedOption.FractionThickness));

                    cbxLayerOpt.DataSource = new BindingSource(bedOption, (string?)null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";

                    break;

                case Parameters.Bed_Mass:
                case Parameters.Bed_MassSed:
                case Parameters.Bed_MassSnd:
                    _ = cbxToxOpt.SelectedIndex = 0;
                    nudLayer.Maximum = (decimal)m_model.KB;
                    BindSedimentClass();

                    var layOption = new Dictionary<BedOption, string>
                    {
                        { BedOption.AllLays, EVRALIX.Common.Utilities.GetDescription(BedOption.AllLays) },
                        { BedOption.SpecificLayer, EVRALIX.Common.Utilities.GetDescription(BedOption.SpecificLayer) },
                         { BedOption.TopLay, EVRALIX.Common.Utilities.GetDescription(BedOption.TopLay) },
                        { BedOption.MassThickness, EVRALIX.Common.Utilities.GetDescription(BedOption.MassThickness) }
                    };

                    cbxLayerOpt.DataSource = new BindingSource(layOption, (string?)null);
                    cbxLayerOpt.DisplayMember = "Value";
                    cbxLayerOpt.ValueMember = "Key";
                    break;

                case Parameters.Dye:
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    if (m_model.NDYE > 0 && m_model.TracerModule != null)
                    {
                        cbxClass.DataSource = m_model.TracerModule.Classes;
                    }
                    break;

                case Parameters.TSS:
                    if (m_model.NSXD > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes;
                    }
                    break;

                case Parameters.SED:
                    if (m_model.NSED2 <= m_model.NSED)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList();
                    }
                    else
                    {
                        cbxClass.DataSource = m_model.SedimentModule.CohesiveClassesWithFastSettling;
                    }
                    break;

                case Parameters.SND:
                    if (m_model.NSND > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList();
                    }
                    break;

                case Parameters.Advt:
                case Parameters.Advc:
                case Parameters.Advv:
                case Parameters.Advu:
                case Parameters.Advw:
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    break;

                case Parameters.WaterQuality:
                case Parameters.WQ_CHC:
                case Parameters.WQ_CHD:
                case Parameters.WQ_CHG:
                case Parameters.WQ_ROC:
                case Parameters.WQ_LOC:
                case Parameters.WQ_DOC:
                case Parameters.WQ_ROP:
                case Parameters.WQ_LOP:
                case Parameters.WQ_DOP:
                case Parameters.WQ_P4D:
                case Parameters.WQ_RON:
                case Parameters.WQ_LON:
                case Parameters.WQ_DON:
                case Parameters.WQ_NHX:
                case Parameters.WQ_NOX:
                case Parameters.WQ_SUU:
                case Parameters.WQ_SAA:
                case Parameters.WQ_COD:
                case Parameters.WQ_DOX:
                case Parameters.WQ_TAM:
                case Parameters.WQ_FCB:
                case Parameters.WQ_CO2:
                case Parameters.WQ_TOC:
                case Parameters.WQ_TN:
                case Parameters.WQ_TP:
                case Parameters.WQ_Chla:
                case Parameters.WQ_TORN:
                case Parameters.WQ_TION:
                case Parameters.WQ_TORP:
                case Parameters.WQ_LimPC:
                case Parameters.WQ_LimPD:
                case Parameters.WQ_LimPG:
                case Parameters.WQ_LimNC:
                case Parameters.WQ_LimND:
                case Parameters.WQ_LimNG:
                case Parameters.WQ_LimNPC:
                case Parameters.WQ_LimNPD:
                case Parameters.WQ_LimNPG:
                case Parameters.WQ_LimLC:
                case Parameters.WQ_LimLD:
                case Parameters.WQ_LimLG:
                case Parameters.WQ_LimTC:
                case Parameters.WQ_LimTD:
                case Parameters.WQ_LimTG:
                case Parameters.WQ_LimAC:
                case Parameters.WQ_LimAD:
                case Parameters.WQ_LimAG:
                case Parameters.WQ_TSI:
                case Parameters.WQ_POC:
                case Parameters.WQ_POP:
                case Parameters.WQ_PON:
                case Parameters.WQ_TSS_io:
                case Parameters.WQ_TKN:
                case Parameters.WQ_TDP:
                case Parameters.WQ_RHO:
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    break;
                case Parameters.WQ_Growth_Factor:
                case Parameters.WQ_Bio_MetaTempEff:
                case Parameters.WQ_Bio_PredTempEff:
                    grpBioOptions.Visible = true;
                    grpClass.Visible = false;
                    Bind_AlgClass();
                    break;
                case Parameters.WQ_Bio_Density:
                case Parameters.WQ_Bio:
                    grpBioOptions.Visible = true;
                    grpClass.Visible = false;
                    Bind_AlgClass();
                    break;
                case Parameters.WQ_Bio_Height:
                case Parameters.WQ_Bio_Layers:
                    grpClass.Visible = false;
                    Bind_AlgClass(mobility_flag: 0);
                    break;

                case Parameters.WQ_Zoo:
                    nudLayer.Maximum = (decimal)m_model.Grid.KC;
                    if (m_model.NZOOP > 0 && m_model.WQModule.SubModules.Zoop != null)
                    {
                        cbxClass.DataSource = m_model.WQModule.SubModules.Zoop.Classes;
                    }
                    break;
                case Parameters.WQ_MAC:
                case Parameters.WQ_MAC_density:
                case Parameters.WQ_MAC_chla:
                case Parameters.WQ_MAC_biomass:
                case Parameters.WQ_LimP_Alg:
                case Parameters.WQ_LimN_Alg:
                case Parameters.WQ_LimNP_Alg:
                case Parameters.WQ_LimL_Alg:
                case Parameters.WQ_LimT_Alg:
                case Parameters.WQ_LimA_Alg:
                case Parameters.WQ_Zone:
                    break;
            }
        }

        private void Bind_AlgClass(int mobility_flag = -1)
        {
            if (m_model?.WQModule?.SubModules?.Phyto is null || m_model.NALGAE <= 0)
                return;

            cbxAlgClass.DataSource = null;
            var classes = GetPhytoClasses(mobility_flag);

            if (classes is null || classes.Count == 0)
                return;

            cbxAlgClass.DataSource = new BindingSource(classes, (string?)null);
            cbxAlgClass.DisplayMember = "Value";
            cbxAlgClass.ValueMember = "Key";
            cbxAlgClass.SelectedIndex = 0;
        }
        private Dictionary<int, string>? GetPhytoClasses(int mobility_flag = -1)
        {
            var algList = new Dictionary<int, string>();

            var pc = m_model?.WQModule?.SubModules?.Phyto?.Classes;
            if (pc is null)
                return algList;

            var idx = 0;
            foreach (var item in pc)
            {
                if (mobility_flag >= 0 && item.mobility_flag == mobility_flag)
                {
                    algList.Add(idx, item.Name);
                }
                else if (mobility_flag == -1)
                {
                    algList.Add(idx, item.Name);
                }
                idx++;
            }
            return algList;
        }
        private void ResizeControlGrpClass(bool showTox)
        {
            grpClass.Height = (showTox ? grpClass.Height : grpClass.Height - cbxToxOpt.Height - gap);
            lblToxOpt.Visible = showTox;
            cbxToxOpt.Visible = showTox;

        }



        #endregion

        private static void NumericCheck(object sender,
                                        KeyPressEventArgs e)
        {
            if (sender as DataGridViewTextBoxEditingControl is DataGridViewTextBoxEditingControl numberBox)
            {
                if (e.KeyChar == '.' || e.KeyChar == ',')
                {
                    e.KeyChar = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                    e.Handled = numberBox.Text.Contains(e.KeyChar);
                }
                else
                    e.Handled = !char.IsControl(e.KeyChar)
                                && !char.IsDigit(e.KeyChar);
            }
            else
                e.Handled = false;
        }
    }
}
