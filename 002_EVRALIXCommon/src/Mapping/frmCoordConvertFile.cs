/*
 * Loads an overlay file of points and polylines, rewrites every coordinate from one coordinate
 * system and unit to another, and exports the result to a new file. The constructor fills the
 * system and zone lists, and the file buttons pick the input and output paths. Picking the input
 * file reads it into the layer field and enables Convert once the layer has objects. The unit
 * radio buttons enable the zone, meridian and scale fields, and zone changes refill the meridian
 * text, with the input zone also moving the output zone. On Convert, two Projection objects are
 * built from those fields, the input file is read again, each point goes through ConvertPoint
 * (which reads the radio state directly), and the layer is exported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.Common.Mapping
{
  public class frmCoordConvertFile : Form
  {
    #region Private Variables

    /// <summary>
    /// Holds the layer read by btnFileIn_Click; btnConvert_Click takes its FileName and replaces it
    /// with a fresh read. Convert starts disabled and is enabled only after a load with objects, so
    /// the conversion runs with this set.
    /// </summary>
    private OverlayLayer? m_layer = null;

    #endregion Private Variables

    #region Windows Form Designer generated code

    public frmCoordConvertFile(int zone = 48)
    {
      InitializeComponent();

      // The same list feeds both combos.
      var coordsys = Utilities.GetEnumerableOfType<CoordSys>();
      cbxCoordSysIn.DataSource = coordsys;
      // A separate BindingContext gives the output combo its own currency manager; without it,
      // both combos bound to one list would share a selection and move together.
      cbxCoordSysOut.BindingContext = new BindingContext();
      cbxCoordSysOut.DataSource = coordsys;

      var lst = new List<string>();
      // Builds 60 entries, where index i shows "Zone i+1", so a zone number maps to index zone-1.
      for (int i = 0; i < 60; i++)
        lst.Add(string.Format("Zone {0}", i + 1));
      cbxZoneIn.DataSource = lst;
      cbxZoneOut.BindingContext = new BindingContext();
      cbxZoneOut.DataSource = lst;

      // With the default 48, index 47 is selected. Setting the index runs the SelectedIndexChanged
      // handlers, which rewrite the meridian text and also set the output zone. A zone of 0 gives
      // index -1 (no selection), and a zone above 60 or below 0 throws.
      cbxZoneIn.SelectedIndex = zone - 1;
      cbxZoneOut.SelectedIndex = zone - 1;
    }

    /// <summary>
    /// Designer container; it stays null here, so Dispose skips it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Button btnClose;
    private Button btnConvert;
    private GroupBox grpCoordinateTo;
    private Button btnFileOut;
    private ComboBox cbxZoneOut;
    private TextBox txtScaleOut;
    private Label label12;
    private TextBox txtMeridianOut;
    private Label label15;
    private Label label16;
    private TextBox txtFileOut;
    private Label lblYOut;
    private RadioButton rdbFootOut;
    private RadioButton rdbMeterOut;
    private RadioButton rdbDegOut;
    private Label label11;
    private ComboBox cbxCoordSysOut;
    private Label label2;
    private TextBox txtFileIn;
    private Label lblXOut;
    private GroupBox grpCoordinateFrom;
    private Button btnFileIn;
    private ComboBox cbxZoneIn;
    private RadioButton rdbDegIn;
    private TextBox txtScaleIn;
    private Label label10;
    private TextBox txtMeridianIn;
    private Label label7;
    private Label label6;
    private RadioButton rdbFootIn;
    private RadioButton rdbMeterIn;
    private Label label3;
    private Label label4;
    private ComboBox cbxCoordSysIn;
    private Label label1;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCoordConvertFile));
      this.btnClose = new System.Windows.Forms.Button();
      this.btnConvert = new System.Windows.Forms.Button();
      this.grpCoordinateTo = new System.Windows.Forms.GroupBox();
      this.btnFileOut = new System.Windows.Forms.Button();
      this.cbxZoneOut = new System.Windows.Forms.ComboBox();
      this.txtScaleOut = new System.Windows.Forms.TextBox();
      this.label12 = new System.Windows.Forms.Label();
      this.txtMeridianOut = new System.Windows.Forms.TextBox();
      this.label15 = new System.Windows.Forms.Label();
      this.label16 = new System.Windows.Forms.Label();
      this.txtFileOut = new System.Windows.Forms.TextBox();
      this.lblYOut = new System.Windows.Forms.Label();
      this.rdbFootOut = new System.Windows.Forms.RadioButton();
      this.rdbMeterOut = new System.Windows.Forms.RadioButton();
      this.rdbDegOut = new System.Windows.Forms.RadioButton();
      this.label11 = new System.Windows.Forms.Label();
      this.cbxCoordSysOut = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.txtFileIn = new System.Windows.Forms.TextBox();
      this.lblXOut = new System.Windows.Forms.Label();
      this.grpCoordinateFrom = new System.Windows.Forms.GroupBox();
      this.btnFileIn = new System.Windows.Forms.Button();
      this.cbxZoneIn = new System.Windows.Forms.ComboBox();
      this.rdbDegIn = new System.Windows.Forms.RadioButton();
      this.txtScaleIn = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.txtMeridianIn = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.rdbFootIn = new System.Windows.Forms.RadioButton();
      this.rdbMeterIn = new System.Windows.Forms.RadioButton();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.cbxCoordSysIn = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.grpCoordinateTo.SuspendLayout();
      this.grpCoordinateFrom.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnClose
      // 
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      this.btnClose.Location = new System.Drawing.Point(576, 719);
      this.btnClose.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(162, 57);
      this.btnClose.TabIndex = 8;
      this.btnClose.Text = "Close";
      this.btnClose.UseVisualStyleBackColor = true;
      // 
      // btnConvert
      // 
      this.btnConvert.Enabled = false;
      this.btnConvert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      this.btnConvert.Location = new System.Drawing.Point(301, 719);
      this.btnConvert.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.btnConvert.Name = "btnConvert";
      this.btnConvert.Size = new System.Drawing.Size(162, 57);
      this.btnConvert.TabIndex = 7;
      this.btnConvert.Text = "Convert";
      this.btnConvert.UseVisualStyleBackColor = true;
      this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
      // 
      // grpCoordinateTo
      // 
      this.grpCoordinateTo.Controls.Add(this.btnFileOut);
      this.grpCoordinateTo.Controls.Add(this.cbxZoneOut);
      this.grpCoordinateTo.Controls.Add(this.txtScaleOut);
      this.grpCoordinateTo.Controls.Add(this.label12);
      this.grpCoordinateTo.Controls.Add(this.txtMeridianOut);
      this.grpCoordinateTo.Controls.Add(this.label15);
      this.grpCoordinateTo.Controls.Add(this.label16);
      this.grpCoordinateTo.Controls.Add(this.txtFileOut);
      this.grpCoordinateTo.Controls.Add(this.lblYOut);
      this.grpCoordinateTo.Controls.Add(this.rdbFootOut);
      this.grpCoordinateTo.Controls.Add(this.rdbMeterOut);
      this.grpCoordinateTo.Controls.Add(this.rdbDegOut);
      this.grpCoordinateTo.Controls.Add(this.label11);
      this.grpCoordinateTo.Controls.Add(this.cbxCoordSysOut);
      this.grpCoordinateTo.Controls.Add(this.label2);
      this.grpCoordinateTo.Location = new System.Drawing.Point(22, 384);
      this.grpCoordinateTo.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.grpCoordinateTo.Name = "grpCoordinateTo";
      this.grpCoordinateTo.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.grpCoordinateTo.Size = new System.Drawing.Size(1060, 318);
      this.grpCoordinateTo.TabIndex = 6;
      this.grpCoordinateTo.TabStop = false;
      this.grpCoordinateTo.Text = "Convert to Coordinate System";
      // 
      // btnFileOut
      // 
      this.btnFileOut.Location = new System.Drawing.Point(988, 234);
      this.btnFileOut.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.btnFileOut.Name = "btnFileOut";
      this.btnFileOut.Size = new System.Drawing.Size(56, 57);
      this.btnFileOut.TabIndex = 23;
      this.btnFileOut.Text = "...";
      this.btnFileOut.UseVisualStyleBackColor = true;
      this.btnFileOut.Click += new System.EventHandler(this.btnFileOut_Click);
      // 
      // cbxZoneOut
      // 
      this.cbxZoneOut.FormattingEnabled = true;
      this.cbxZoneOut.Location = new System.Drawing.Point(895, 47);
      this.cbxZoneOut.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.cbxZoneOut.Name = "cbxZoneOut";
      this.cbxZoneOut.Size = new System.Drawing.Size(147, 40);
      this.cbxZoneOut.TabIndex = 4;
      this.cbxZoneOut.SelectedIndexChanged += new System.EventHandler(this.cbxZoneOut_SelectedIndexChanged);
      // 
      // txtScaleOut
      // 
      this.txtScaleOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      this.txtScaleOut.Location = new System.Drawing.Point(893, 172);
      this.txtScaleOut.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.txtScaleOut.Name = "txtScaleOut";
      this.txtScaleOut.Size = new System.Drawing.Size(149, 39);
      this.txtScaleOut.TabIndex = 22;
      this.txtScaleOut.Text = "0.9996";
      this.txtScaleOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label12
      // 
      this.label12.Location = new System.Drawing.Point(641, 167);
      this.label12.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(249, 49);
      this.label12.TabIndex = 21;
      this.label12.Text = "Scale Factor:";
      this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtMeridianOut
      // 
      this.txtMeridianOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      this.txtMeridianOut.Location = new System.Drawing.Point(893, 111);
      this.txtMeridianOut.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.txtMeridianOut.Name = "txtMeridianOut";
      this.txtMeridianOut.Size = new System.Drawing.Size(149, 39);
      this.txtMeridianOut.TabIndex = 10;
      this.txtMeridianOut.Text = "105";
      this.txtMeridianOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label15
      // 
      this.label15.Location = new System.Drawing.Point(641, 106);
      this.label15.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(249, 49);
      this.label15.TabIndex = 9;
      this.label15.Text = "Central Meridian:";
      this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label16
      // 
      this.label16.Location = new System.Drawing.Point(672, 43);
      this.label16.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(219, 49);
      this.label16.TabIndex = 3;
      this.label16.Text = "UTM Zone:";
      this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtFileOut
      // 
      this.txtFileOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      this.txtFileOut.Location = new System.Drawing.Point(234, 239);
      this.txtFileOut.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.txtFileOut.Name = "txtFileOut";
      this.txtFileOut.ReadOnly = true;
      this.txtFileOut.Size = new System.Drawing.Size(741, 39);
      this.txtFileOut.TabIndex = 16;
      // 
      // lblYOut
      // 
      this.lblYOut.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.lblYOut.Location = new System.Drawing.Point(22, 234);
      this.lblYOut.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.lblYOut.Name = "lblYOut";
      this.lblYOut.Size = new System.Drawing.Size(204, 49);
      this.lblYOut.TabIndex = 15;
      this.lblYOut.Text = "File Name:";
      this.lblYOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // rdbFootOut
      // 
      this.rdbFootOut.AutoSize = true;
      this.rdbFootOut.Location = new System.Drawing.Point(516, 113);
      this.rdbFootOut.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.rdbFootOut.Name = "rdbFootOut";
      this.rdbFootOut.Size = new System.Drawing.Size(93, 36);
      this.rdbFootOut.TabIndex = 8;
      this.rdbFootOut.Tag = "2";
      this.rdbFootOut.Text = "Foot";
      this.rdbFootOut.UseVisualStyleBackColor = true;
      this.rdbFootOut.CheckedChanged += new System.EventHandler(this.rdbDegOut_CheckedChanged);
      // 
      // rdbMeterOut
      // 
      this.rdbMeterOut.AutoSize = true;
      this.rdbMeterOut.Checked = true;
      this.rdbMeterOut.Location = new System.Drawing.Point(355, 113);
      this.rdbMeterOut.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.rdbMeterOut.Name = "rdbMeterOut";
      this.rdbMeterOut.Size = new System.Drawing.Size(109, 36);
      this.rdbMeterOut.TabIndex = 7;
      this.rdbMeterOut.TabStop = true;
      this.rdbMeterOut.Tag = "1";
      this.rdbMeterOut.Text = "Meter";
      this.rdbMeterOut.UseVisualStyleBackColor = true;
      this.rdbMeterOut.CheckedChanged += new System.EventHandler(this.rdbDegOut_CheckedChanged);
      // 
      // rdbDegOut
      // 
      this.rdbDegOut.AutoSize = true;
      this.rdbDegOut.Location = new System.Drawing.Point(176, 116);
      this.rdbDegOut.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.rdbDegOut.Name = "rdbDegOut";
      this.rdbDegOut.Size = new System.Drawing.Size(123, 36);
      this.rdbDegOut.TabIndex = 6;
      this.rdbDegOut.Tag = "0";
      this.rdbDegOut.Text = "Degree";
      this.rdbDegOut.UseVisualStyleBackColor = true;
      this.rdbDegOut.CheckedChanged += new System.EventHandler(this.rdbDegOut_CheckedChanged);
      // 
      // label11
      // 
      this.label11.Location = new System.Drawing.Point(35, 111);
      this.label11.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(128, 49);
      this.label11.TabIndex = 5;
      this.label11.Text = "Units:";
      this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cbxCoordSysOut
      // 
      this.cbxCoordSysOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      this.cbxCoordSysOut.FormattingEnabled = true;
      this.cbxCoordSysOut.Location = new System.Drawing.Point(176, 47);
      this.cbxCoordSysOut.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.cbxCoordSysOut.Name = "cbxCoordSysOut";
      this.cbxCoordSysOut.Size = new System.Drawing.Size(470, 40);
      this.cbxCoordSysOut.TabIndex = 2;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(13, 43);
      this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(150, 49);
      this.label2.TabIndex = 1;
      this.label2.Text = "System:";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtFileIn
      // 
      this.txtFileIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      this.txtFileIn.Location = new System.Drawing.Point(228, 249);
      this.txtFileIn.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.txtFileIn.Name = "txtFileIn";
      this.txtFileIn.ReadOnly = true;
      this.txtFileIn.Size = new System.Drawing.Size(747, 39);
      this.txtFileIn.TabIndex = 12;
      // 
      // lblXOut
      // 
      this.lblXOut.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.lblXOut.Location = new System.Drawing.Point(22, 244);
      this.lblXOut.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.lblXOut.Name = "lblXOut";
      this.lblXOut.Size = new System.Drawing.Size(193, 49);
      this.lblXOut.TabIndex = 11;
      this.lblXOut.Text = "File Name:";
      this.lblXOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // grpCoordinateFrom
      // 
      this.grpCoordinateFrom.Controls.Add(this.btnFileIn);
      this.grpCoordinateFrom.Controls.Add(this.cbxZoneIn);
      this.grpCoordinateFrom.Controls.Add(this.rdbDegIn);
      this.grpCoordinateFrom.Controls.Add(this.txtScaleIn);
      this.grpCoordinateFrom.Controls.Add(this.label10);
      this.grpCoordinateFrom.Controls.Add(this.txtMeridianIn);
      this.grpCoordinateFrom.Controls.Add(this.label7);
      this.grpCoordinateFrom.Controls.Add(this.label6);
      this.grpCoordinateFrom.Controls.Add(this.rdbFootIn);
      this.grpCoordinateFrom.Controls.Add(this.rdbMeterIn);
      this.grpCoordinateFrom.Controls.Add(this.label3);
      this.grpCoordinateFrom.Controls.Add(this.label4);
      this.grpCoordinateFrom.Controls.Add(this.cbxCoordSysIn);
      this.grpCoordinateFrom.Controls.Add(this.label1);
      this.grpCoordinateFrom.Controls.Add(this.txtFileIn);
      this.grpCoordinateFrom.Controls.Add(this.lblXOut);
      this.grpCoordinateFrom.Location = new System.Drawing.Point(22, 27);
      this.grpCoordinateFrom.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.grpCoordinateFrom.Name = "grpCoordinateFrom";
      this.grpCoordinateFrom.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.grpCoordinateFrom.Size = new System.Drawing.Size(1060, 320);
      this.grpCoordinateFrom.TabIndex = 5;
      this.grpCoordinateFrom.TabStop = false;
      this.grpCoordinateFrom.Text = "Convert from Coordinate System";
      // 
      // btnFileIn
      // 
      this.btnFileIn.Location = new System.Drawing.Point(988, 240);
      this.btnFileIn.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.btnFileIn.Name = "btnFileIn";
      this.btnFileIn.Size = new System.Drawing.Size(56, 57);
      this.btnFileIn.TabIndex = 23;
      this.btnFileIn.Text = "...";
      this.btnFileIn.UseVisualStyleBackColor = true;
      this.btnFileIn.Click += new System.EventHandler(this.btnFileIn_Click);
      // 
      // cbxZoneIn
      // 
      this.cbxZoneIn.Enabled = false;
      this.cbxZoneIn.FormattingEnabled = true;
      this.cbxZoneIn.Location = new System.Drawing.Point(895, 47);
      this.cbxZoneIn.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.cbxZoneIn.Name = "cbxZoneIn";
      this.cbxZoneIn.Size = new System.Drawing.Size(147, 40);
      this.cbxZoneIn.TabIndex = 4;
      this.cbxZoneIn.SelectedIndexChanged += new System.EventHandler(this.cbxZoneIn_SelectedIndexChanged);
      // 
      // rdbDegIn
      // 
      this.rdbDegIn.AutoSize = true;
      this.rdbDegIn.Checked = true;
      this.rdbDegIn.Location = new System.Drawing.Point(180, 116);
      this.rdbDegIn.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.rdbDegIn.Name = "rdbDegIn";
      this.rdbDegIn.Size = new System.Drawing.Size(123, 36);
      this.rdbDegIn.TabIndex = 6;
      this.rdbDegIn.TabStop = true;
      this.rdbDegIn.Tag = "0";
      this.rdbDegIn.Text = "Degree";
      this.rdbDegIn.UseVisualStyleBackColor = true;
      this.rdbDegIn.CheckedChanged += new System.EventHandler(this.rdbDegIn_CheckedChanged);
      // 
      // txtScaleIn
      // 
      this.txtScaleIn.Enabled = false;
      this.txtScaleIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      this.txtScaleIn.Location = new System.Drawing.Point(895, 180);
      this.txtScaleIn.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.txtScaleIn.Name = "txtScaleIn";
      this.txtScaleIn.Size = new System.Drawing.Size(149, 39);
      this.txtScaleIn.TabIndex = 22;
      this.txtScaleIn.Text = "0.9996";
      this.txtScaleIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label10
      // 
      this.label10.Location = new System.Drawing.Point(641, 175);
      this.label10.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(249, 49);
      this.label10.TabIndex = 21;
      this.label10.Text = "Scale Factor:";
      this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtMeridianIn
      // 
      this.txtMeridianIn.Enabled = false;
      this.txtMeridianIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      this.txtMeridianIn.Location = new System.Drawing.Point(894, 115);
      this.txtMeridianIn.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.txtMeridianIn.Name = "txtMeridianIn";
      this.txtMeridianIn.Size = new System.Drawing.Size(149, 39);
      this.txtMeridianIn.TabIndex = 10;
      this.txtMeridianIn.Text = "105";
      this.txtMeridianIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label7
      // 
      this.label7.Location = new System.Drawing.Point(617, 110);
      this.label7.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(273, 49);
      this.label7.TabIndex = 9;
      this.label7.Text = "Central Meridian:";
      this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(663, 43);
      this.label6.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(228, 49);
      this.label6.TabIndex = 3;
      this.label6.Text = "UTM Zone:";
      this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // rdbFootIn
      // 
      this.rdbFootIn.AutoSize = true;
      this.rdbFootIn.Location = new System.Drawing.Point(477, 116);
      this.rdbFootIn.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.rdbFootIn.Name = "rdbFootIn";
      this.rdbFootIn.Size = new System.Drawing.Size(93, 36);
      this.rdbFootIn.TabIndex = 8;
      this.rdbFootIn.Tag = "2";
      this.rdbFootIn.Text = "Foot";
      this.rdbFootIn.UseVisualStyleBackColor = true;
      this.rdbFootIn.CheckedChanged += new System.EventHandler(this.rdbDegIn_CheckedChanged);
      // 
      // rdbMeterIn
      // 
      this.rdbMeterIn.AutoSize = true;
      this.rdbMeterIn.Location = new System.Drawing.Point(323, 116);
      this.rdbMeterIn.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.rdbMeterIn.Name = "rdbMeterIn";
      this.rdbMeterIn.Size = new System.Drawing.Size(109, 36);
      this.rdbMeterIn.TabIndex = 7;
      this.rdbMeterIn.Tag = "1";
      this.rdbMeterIn.Text = "Meter";
      this.rdbMeterIn.UseVisualStyleBackColor = true;
      this.rdbMeterIn.CheckedChanged += new System.EventHandler(this.rdbDegIn_CheckedChanged);
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(35, 110);
      this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(128, 49);
      this.label3.TabIndex = 5;
      this.label3.Text = "Input:";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(17, 43);
      this.label4.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(150, 49);
      this.label4.TabIndex = 1;
      this.label4.Text = "System:";
      this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cbxCoordSysIn
      // 
      this.cbxCoordSysIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
      this.cbxCoordSysIn.FormattingEnabled = true;
      this.cbxCoordSysIn.Location = new System.Drawing.Point(176, 47);
      this.cbxCoordSysIn.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
      this.cbxCoordSysIn.Name = "cbxCoordSysIn";
      this.cbxCoordSysIn.Size = new System.Drawing.Size(470, 40);
      this.cbxCoordSysIn.TabIndex = 2;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(13, 47);
      this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(150, 49);
      this.label1.TabIndex = 1;
      this.label1.Text = "System:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // frmCoordConvertFile
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1107, 798);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnConvert);
      this.Controls.Add(this.grpCoordinateTo);
      this.Controls.Add(this.grpCoordinateFrom);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmCoordConvertFile";
      this.Text = "Coordinate File Conversion";
      this.grpCoordinateTo.ResumeLayout(false);
      this.grpCoordinateTo.PerformLayout();
      this.grpCoordinateFrom.ResumeLayout(false);
      this.grpCoordinateFrom.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion Windows Form Designer generated code

    #region Private Event Handles

    private void btnFileIn_Click(object sender, EventArgs e)
    {
      OpenFileDialog dlg = new OpenFileDialog();
      dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)" +
                   "|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
      dlg.CheckFileExists = true;
      // On cancel, the previous layer and path are kept.
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        m_layer = new OverlayLayer();
        m_layer.ReadFromFile(dlg.FileName, false);
        txtFileIn.Text = dlg.FileName;
        // Convert is enabled only when the read produced at least one object, so an empty file
        // leaves it disabled.
        btnConvert.Enabled = ((m_layer != null) && (m_layer.Objects.Count > 0));
      }
    }

    private void btnFileOut_Click(object sender, EventArgs e)
    {
      SaveFileDialog dlg = new SaveFileDialog();
      dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)" +
                   "|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
      dlg.OverwritePrompt = true;
      // Only the path is recorded here; nothing is written until Convert, and OverwritePrompt asks
      // before an existing file is chosen.
      if (dlg.ShowDialog() == DialogResult.OK)
        txtFileOut.Text = dlg.FileName;
    }

    /// <summary>
    /// Shared by the three input unit buttons, told apart by Tag: "0" Degree, "1" Meter, "2" Foot.
    /// </summary>
    private void rdbDegIn_CheckedChanged(object sender, EventArgs e)
    {
      var rdb = (RadioButton)sender;
      int i = Convert.ToInt16(rdb.Tag);
      switch (i)
      {
        // Geographic input needs no projection settings, so zone, meridian and scale are disabled.
        case 0:
          {
            cbxZoneIn.Enabled = false;
            txtMeridianIn.Enabled = false;
            txtScaleIn.Enabled = false;
            break;
          }
        // Meter and Foot both hold grid coordinates, so they enable the projection fields.
        case 1:
          {
            cbxZoneIn.Enabled = true;
            txtMeridianIn.Enabled = true;
            txtScaleIn.Enabled = true;
            break;
          }
        case 2:
          {
            cbxZoneIn.Enabled = true;
            txtMeridianIn.Enabled = true;
            txtScaleIn.Enabled = true;
            break;
          }
      }
    }

    /// <summary>
    /// Same Tag scheme as the input handler, applied to the output fields.
    /// </summary>
    private void rdbDegOut_CheckedChanged(object sender, EventArgs e)
    {
      var rdb = (RadioButton)sender;
      int i = Convert.ToInt16(rdb.Tag);
      switch (i)
      {
        case 0:
          {
            cbxZoneOut.Enabled = false;
            txtMeridianOut.Enabled = false;
            txtScaleOut.Enabled = false;
            break;
          }
        case 1:
          {
            cbxZoneOut.Enabled = true;
            txtMeridianOut.Enabled = true;
            txtScaleOut.Enabled = true;
            break;
          }
        case 2:
          {
            cbxZoneOut.Enabled = true;
            txtMeridianOut.Enabled = true;
            txtScaleOut.Enabled = true;
            break;
          }
      }
    }

    private void cbxZoneIn_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Index -1 means no selection and is ignored.
      if (cbxZoneIn.SelectedIndex < 0)
        return;
      // Index 47 gives zone 48, whose meridian comes from Projection.CentralMeridian.
      int index = cbxZoneIn.SelectedIndex + 1;
      double meridian = Projection.CentralMeridian(index);
      txtMeridianIn.Text = meridian.ToString();
      if (index <= cbxZoneOut.Items.Count)
      {
        // Moving the output zone runs cbxZoneOut_SelectedIndexChanged, so the output meridian
        // follows too.
        cbxZoneOut.SelectedIndex = index - 1;
      }
    }

    private void cbxZoneOut_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cbxZoneOut.SelectedIndex < 0)
        return;
      int index = cbxZoneOut.SelectedIndex + 1;
      double meridian = Projection.CentralMeridian(index);
      txtMeridianOut.Text = meridian.ToString();
    }

    #endregion Private Event Handles

    #region Private Methods

    /// <summary>
    /// Changes pt in place. Input is brought to longitude, latitude and height, passed through
    /// prjIn.BLH2WGS84 and prjOut.WGS842BLH, and then written back in the output unit.
    /// </summary>
    private void ConvertPoint(Point3D pt, Projection prjIn, Projection prjOut)
    {
      double fF = 0.3048; //feet to meter

      double Lat, Lon, h, x, y, z, xo, yo, ho;

      if (rdbDegIn.Checked)
      {
        // In degree mode X holds longitude and Y latitude.
        Lon = pt.X;
        Lat = pt.Y;
        h = pt.Z;
      }
      else
      {
        x = pt.X;
        y = pt.Y;
        h = pt.Z;
        if (rdbFootIn.Checked)
        {
          // Feet become meters before projecting, e.g. 1000 ft gives 304.8 m; height is scaled
          // too.
          x *= fF;
          y *= fF;
          h *= fF;
        }
        prjIn.UTM_2_Geo(x, y, out Lon, out Lat);
      }

      // x, y and z are reused here as outputs of the input projection, feeding the output
      // projection.
      prjIn.BLH2WGS84(Lon, Lat, h, out x, out y, out z);

      double dX, dY, dH;

      prjOut.WGS842BLH(x, y, z, out xo, out yo, out ho);

      if (rdbDegOut.Checked)
      {
        pt.X = xo;
        pt.Y = yo;
        pt.Z = ho;
      }
      else
      {
        // Grid output uses xo as longitude and yo as latitude, the same order UTM_2_Geo returns.
        prjOut.Geo_2_UTM(xo, yo, out dX, out dY);
        if (rdbFootOut.Checked)
        {
          // Meters back to feet, e.g. 304.8 m gives 1000 ft.
          dX /= fF;
          dY /= fF;
          ho /= fF;
        }
        pt.X = dX;
        pt.Y = dY;
        pt.Z = ho;
      }
    }

    #endregion Private Methods

    private void btnConvert_Click(object sender, EventArgs e)
    {
      // With no output path chosen, the click does nothing.
      if (!string.IsNullOrEmpty(txtFileOut.Text))
      {
        Cursor = Cursors.WaitCursor;
        double cm, scale;
        var csin = (CoordSys)cbxCoordSysIn.SelectedItem;
        var csout = (CoordSys)cbxCoordSysOut.SelectedItem;

        if ((csin == null) || (csout == null))
          return;

        Projection prjIn = new Projection(csin);
        // A meridian or scale that does not parse stops the conversion with a warning.
        if (!double.TryParse(txtMeridianIn.Text, out cm) | !double.TryParse(txtScaleIn.Text, out scale))
        {
          Cursor = Cursors.Default;
          DialogService.Show("The input central meridian or scale factor is not a valid number.", "Coordinate Conversion", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        // The text box values are parsed with the current culture before being assigned.
        prjIn.Meridian = cm;
        prjIn.ScaleFactor = scale;
        Projection prjOut = new Projection(csout);
        if (!double.TryParse(txtMeridianOut.Text, out cm) | !double.TryParse(txtScaleOut.Text, out scale))
        {
          Cursor = Cursors.Default;
          DialogService.Show("The output central meridian or scale factor is not a valid number.", "Coordinate Conversion", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        prjOut.Meridian = cm;
        prjOut.ScaleFactor = scale;
        // Points are rewritten in place, so the layer is read again from the input file before
        // each conversion.
        string fileIn = m_layer.FileName;
        m_layer = new OverlayLayer();
        m_layer.ReadFromFile(fileIn, false);
        // Only Point3D objects and Polyline3D points are converted; any other object type reaches
        // the export unchanged.
        foreach (var obj in m_layer.Objects)
        {
          if (obj is Point3D)
          {
            var pt = (Point3D)obj;
            ConvertPoint(pt, prjIn, prjOut);
          }
          else if (obj is Polyline3D)
          {
            var pln = (Polyline3D)obj;
            foreach (var pt in pln.Points)
            {
              ConvertPoint(pt, prjIn, prjOut);
            }
          }
        }
        ProjNet.CoordinateSystems.CoordinateSystem? cs = null;
        // The export CRS comes from prjOut.Zone, not from the unit buttons or the zone combo. Zone
        // 0 selects geographic WGS84; otherwise the zone is |Zone|, northern when positive, so -48
        // gives UTM 48 south.
        if (prjOut.Zone == 0)
        {
          cs = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
        }
        else
        {
          cs = ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(prjOut.Zone), prjOut.Zone > 0);
        }
        m_layer.SetCoordSys(cs); // the points are converted above: the layer now holds them in cs, which the export keeps
        m_layer.ExportToFile(txtFileOut.Text, cs);

        Cursor = Cursors.Default;

        // Shown only after the export call returns.
        DialogService.Show("Data have been converted successfully to file \n" + txtFileOut.Text, "Coordinate Conversion", MessageBoxButtons.OK, MessageBoxIcon.None);
      }
    }
  }
}
