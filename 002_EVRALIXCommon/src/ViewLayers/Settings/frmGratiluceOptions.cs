/*
 * Lets the user edit a GraticuleLayer's visibility, name, extents, interval, units, label format,
 * projection and line style in a modal dialog. The constructor fills the coordinate-system and
 * zone lists, runs the geographic-toggle handler once so the units list has a source, then
 * ShowValues copies the layer into the controls. m_layer is the shared state: ShowValues reads it,
 * GetValues writes the controls back into it, and the OK handler calls GetValues before asking the
 * layer to regenerate its lines. Toggling the geographic check box reprojects the extent boxes and
 * swaps the units list.
 */
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVRALIX.Common.ViewLayers.Settings
{
    /// <summary>
    /// Summary description for frmGratiluceOptions.
    /// </summary>
    public class frmGratiluceOptions : Form
    {
        /// <summary>
        /// The layer is edited in place. ShowValues, GetValues and the OK handler do nothing when
        /// it is null.
        /// </summary>
        GraticuleLayer m_layer;

        private System.ComponentModel.IContainer components;
        private GroupBox grpGeneralInfo;
        private TextBox txtName;
        private Label label1;
        private CheckBox chkVisible;
        private CheckBox chkShowLegend;
        private Button btnCancel;
        private Button btnOK;
        private ComboBox cbxZone;
        private Label label6;
        private ComboBox cbxCoordSys;
        private Label label2;
        private GroupBox grpCoordinateSystem;
        private System.Windows.Forms.TextBox txtFormat;
        private System.Windows.Forms.GroupBox grpGraticuleLines;
        private System.Windows.Forms.NumericUpDown nudPoints;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtDelta;
        private System.Windows.Forms.CheckBox chkGeographic;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtYmax;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtYmin;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtXmax;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtXmin;
        private System.Windows.Forms.Label label3;
        private LineSettings lineSettings1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cbxUnits;
        private System.Windows.Forms.Label label11;

        public frmGratiluceOptions(GraticuleLayer layer)
        {
            InitializeComponent();

            m_layer = layer;

            cbxCoordSys.DataSource = Utilities.GetEnumerableOfType<EVRALIX.Common.Mapping.CoordSys>();
            List<string> zList = new List<string>();
            // Builds 60 labels, "Zone 1" to "Zone 60", so a list index is the zone number minus
            // one, which ShowValues and GetValues both rely on.
            for (int z = 0; z < 60; z++)
            {
                zList.Add(String.Format("Zone {0}" ,z + 1) );
            }

            cbxZone.DataSource = zList;

            // Called before ShowValues so cbxUnits has a data source before a unit is selected.
            // The text boxes are still empty here, so any conversion it does is overwritten when
            // ShowValues fills them.
            chkGeographic_CheckedChanged(null, null);

            ShowValues();
        }

        #region Local Methods

        private void ShowValues()
        {
            if (m_layer != null)
            {
                // General Settings
                chkVisible.Checked = m_layer.IsVisible;
                chkShowLegend.Checked = m_layer.IsLegendOn;
                // Setting this fires chkGeographic_CheckedChanged when the value changes, which
                // rebinds cbxUnits to angle or length units. It runs before the extents are
                // written below, so those values are not reprojected. It also runs before the unit
                // selection at the end, so the layer's unit is looked up in the matching list.
                chkGeographic.Checked = m_layer.ShowGeographic;
                txtName.Text = m_layer.Name;

                txtXmin.Text = m_layer.Xmin.ToString();
                txtXmax.Text = m_layer.Xmax.ToString();
                txtYmin.Text = m_layer.Ymin.ToString();
                txtYmax.Text = m_layer.Ymax.ToString();
                txtDelta.Text = m_layer.Delta.ToString();
                txtFormat.Text = m_layer.LabelFormat;
                nudPoints.Value = (decimal)m_layer.PointCount;

                // Coordinate System
                if (m_layer.Projection != null)
                {
                    int z = m_layer.Projection.Zone;
                    try
                    {
                        // A zone of 0 gives index -1, which clears the selection. A zone above 60
                        // makes the setter throw ArgumentOutOfRangeException, and the catch keeps
                        // the previous selection.
                        cbxZone.SelectedIndex = z - 1;
                    }
                    catch
                    {
                    }
                    try
                    {
                        cbxCoordSys.SelectedItem = m_layer.Projection.CoordSys;
                    }
                    catch
                    {
                    }
                }

                lineSettings1.Style = m_layer.LineStyle;

                try
                {
                    cbxUnits.SelectedItem = m_layer.Units;
                }
                catch
                {
                }
            }
        }

        private void GetValues()
        {
            if (m_layer != null)
            {
                double delta = 0;

                // General Settings
                m_layer.IsVisible = chkVisible.Checked;
                m_layer.IsLegendOn = chkShowLegend.Checked;
                m_layer.ShowGeographic = chkGeographic.Checked;
                m_layer.Name = txtName.Text;

                m_layer.LabelFormat = txtFormat.Text;
                m_layer.PointCount = (int)nudPoints.Value;

                m_layer.Xmin = Utilities.ParseFltSafe(txtXmin.Text, m_layer.Xmin, "");
                m_layer.Xmax = Utilities.ParseFltSafe(txtXmax.Text, m_layer.Xmax, "");
                m_layer.Ymin = Utilities.ParseFltSafe(txtYmin.Text, m_layer.Ymin, "");
                m_layer.Ymax = Utilities.ParseFltSafe(txtYmax.Text, m_layer.Ymax, "");

                // If the interval text does not parse, TryParse leaves delta at 0, so Delta,
                // DeltaX and DeltaY all become 0.
                double.TryParse(txtDelta.Text, out delta);
                m_layer.Delta = delta;

                // Delta keeps the number as typed in the selected unit, while DeltaX and DeltaY
                // get it converted with ToBase. With no unit selected, the raw number is used for
                // all three.
                if (cbxUnits.SelectedItem is Units units)
                {
                    m_layer.Units = units;
                    delta = units.ToBase(delta);
                }

                m_layer.DeltaX = (float)delta;
                m_layer.DeltaY = m_layer.DeltaX;

                // Coordinate System
                if (cbxCoordSys.SelectedItem is CoordSys coordSys)
                {
                    // With no zone selected the index is -1, so z is 0 and the old projection's
                    // zone is kept. Index 32 gives zone 33.
                    int z = cbxZone.SelectedIndex + 1;
                    if (z <= 0 && m_layer.Projection != null)
                    {
                        z = m_layer.Projection.Zone;
                    }
                    // A new Projection replaces the layer's one on each call. It is built from the
                    // chosen system, and only the zone is carried over.
                    m_layer.Projection = new Projection(coordSys);
                    m_layer.Projection.Zone = z;
                }

                m_layer.LineStyle = lineSettings1.Style;

            }
        }

        #endregion

        #region Events

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_layer != null)
            {
                // Values are written to the layer before counting, so GetLineCount sees the new
                // extents and interval. Answering No keeps those values but skips GenerateLines,
                // and the button's DialogResult still closes the form with OK.
                GetValues();
                int count = m_layer.GetLineCount();
                if (count > 100)
                {
                    DialogResult result = DialogService.Show("The number of grid lines of " + count.ToString() + " is too many.\nDo you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result == DialogResult.Yes)
                    {
                        m_layer.GenerateLines();
                    }
                }
                else
                {
                    m_layer.GenerateLines();
                }
            }
        }

        private void chkGeographic_CheckedChanged(object sender, EventArgs e)
        {
            // Unbinds the old unit list. It is rebound below to angle or length units depending on
            // the check box.
            cbxUnits.DataSource = null;

            float xmin, ymin, xmax, ymax, interval;
            // nx and ny default to 10 so the rebuilt interval still has a divisor when the typed
            // interval is zero or unreadable.
            int nx = 10, ny = 10;
            float.TryParse(txtXmin.Text, out xmin);
            float.TryParse(txtXmax.Text, out xmax);
            float.TryParse(txtYmin.Text, out ymin);
            float.TryParse(txtYmax.Text, out ymax);
            float.TryParse(txtDelta.Text, out interval);
            if (interval > 0)
            {
                // Number of interval steps across each axis in the old system, truncated toward
                // zero. For example, xmin 500000, xmax 600000 and interval 10000 give nx = 10.
                nx = (int)((xmax - xmin) / interval);
                ny = (int)((ymax - ymin) / interval);
            }
            double x1 = xmin;
            double y1 = ymin;
            double x2 = xmax;
            double y2 = ymax;

            // Get Projection
            CoordSys coordSys = (CoordSys)cbxCoordSys.SelectedItem;
            Projection proj = null;
            if (coordSys != null)
            {
                // Same zone fallback as in GetValues: no selection reuses the layer's current
                // zone.
                int z = cbxZone.SelectedIndex + 1;
                if (z <= 0 && m_layer.Projection != null)
                {
                    z = m_layer.Projection.Zone;
                }
                proj = new Projection(coordSys);
                proj.Zone = z;
            }

            if (chkGeographic.Checked)
            {
                // Geographic mode offers degree, minute and second units, and the two corners are
                // converted with UTM_2_Geo. The else branch converts the other way with Geo_2_UTM
                // and lists length units.
                cbxUnits.DataSource = new UnitAngle[] { new UnitArcDegree(), new UnitArcMinute(), new UnitArcSecond() };
                if (proj != null)
                {
                    proj.UTM_2_Geo(xmin, ymin, out x1, out y1);
                    proj.UTM_2_Geo(xmax, ymax, out x2, out y2);
                }
            }
            else
            {
                cbxUnits.DataSource = Utilities.GetEnumerableOfType<UnitLength>();
                if (proj != null)
                {
                    proj.Geo_2_UTM(xmin, ymin, out x1, out y1);
                    proj.Geo_2_UTM(xmax, ymax, out x2, out y2);
                }
            }

            if (proj != null)
            {
                // Keeps roughly the same number of lines after conversion: the new interval is the
                // mean of the two per-axis spacings. For example, spans of 0.9 and 0.8 with nx =
                // ny = 10 give 0.5 * (0.09 + 0.08) = 0.085.
                interval = (float)(.5 * ((x2 - x1) / nx + (y2 - y1) / ny));
                txtXmin.Text = x1.ToString();
                txtXmax.Text = x2.ToString();
                txtYmin.Text = y1.ToString();
                txtYmax.Text = y2.ToString();
                txtDelta.Text = interval.ToString();
            }
        }

        private void cbxUnits_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        #endregion

        #region Others

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal. base.Dispose then
            // disposes the form and its controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            grpGeneralInfo = new GroupBox();
            txtName = new TextBox();
            label1 = new Label();
            chkVisible = new CheckBox();
            chkShowLegend = new CheckBox();
            btnCancel = new Button();
            btnOK = new Button();
            cbxZone = new ComboBox();
            label6 = new Label();
            cbxCoordSys = new ComboBox();
            label2 = new Label();
            grpCoordinateSystem = new GroupBox();
            grpGraticuleLines = new GroupBox();
            cbxUnits = new ComboBox();
            nudPoints = new NumericUpDown();
            label9 = new Label();
            txtFormat = new TextBox();
            txtDelta = new TextBox();
            chkGeographic = new CheckBox();
            label10 = new Label();
            label11 = new Label();
            label8 = new Label();
            txtYmax = new TextBox();
            label7 = new Label();
            txtYmin = new TextBox();
            label5 = new Label();
            txtXmax = new TextBox();
            label4 = new Label();
            txtXmin = new TextBox();
            label3 = new Label();
            lineSettings1 = new LineSettings();
            grpGeneralInfo.SuspendLayout();
            grpCoordinateSystem.SuspendLayout();
            grpGraticuleLines.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudPoints).BeginInit();
            SuspendLayout();
            // 
            // grpGeneralInfo
            // 
            grpGeneralInfo.Controls.Add(txtName);
            grpGeneralInfo.Controls.Add(label1);
            grpGeneralInfo.Controls.Add(chkVisible);
            grpGeneralInfo.Controls.Add(chkShowLegend);
            grpGeneralInfo.Location = new System.Drawing.Point(12, 13);
            grpGeneralInfo.Margin = new Padding(3, 4, 3, 4);
            grpGeneralInfo.Name = "grpGeneralInfo";
            grpGeneralInfo.Padding = new Padding(3, 4, 3, 4);
            grpGeneralInfo.Size = new System.Drawing.Size(439, 80);
            grpGeneralInfo.TabIndex = 1;
            grpGeneralInfo.TabStop = false;
            grpGeneralInfo.Text = "General Information";
            // 
            // txtName
            // 
            txtName.Location = new System.Drawing.Point(120, 24);
            txtName.Margin = new Padding(3, 4, 3, 4);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(270, 23);
            txtName.TabIndex = 1;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(7, 22);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(106, 23);
            label1.TabIndex = 0;
            label1.Text = "Layer Name:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkVisible
            // 
            chkVisible.Location = new System.Drawing.Point(14, 53);
            chkVisible.Margin = new Padding(3, 4, 3, 4);
            chkVisible.Name = "chkVisible";
            chkVisible.RightToLeft = RightToLeft.Yes;
            chkVisible.Size = new System.Drawing.Size(121, 20);
            chkVisible.TabIndex = 2;
            chkVisible.Text = "Layer Visible";
            chkVisible.UseVisualStyleBackColor = true;
            // 
            // chkShowLegend
            // 
            chkShowLegend.Location = new System.Drawing.Point(245, 53);
            chkShowLegend.Margin = new Padding(3, 4, 3, 4);
            chkShowLegend.Name = "chkShowLegend";
            chkShowLegend.RightToLeft = RightToLeft.Yes;
            chkShowLegend.Size = new System.Drawing.Size(145, 20);
            chkShowLegend.TabIndex = 11;
            chkShowLegend.Text = "Show in Legend";
            chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(282, 439);
            btnCancel.Margin = new Padding(3, 4, 3, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(87, 26);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(166, 439);
            btnOK.Margin = new Padding(3, 4, 3, 4);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(87, 26);
            btnOK.TabIndex = 5;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // cbxZone
            // 
            cbxZone.FormattingEnabled = true;
            cbxZone.Location = new System.Drawing.Point(120, 52);
            cbxZone.Margin = new Padding(3, 4, 3, 4);
            cbxZone.Name = "cbxZone";
            cbxZone.Size = new System.Drawing.Size(81, 23);
            cbxZone.TabIndex = 41;
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(6, 51);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(112, 24);
            label6.TabIndex = 40;
            label6.Text = "UTM Zone:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxCoordSys
            // 
            cbxCoordSys.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            cbxCoordSys.FormattingEnabled = true;
            cbxCoordSys.Location = new System.Drawing.Point(120, 21);
            cbxCoordSys.Margin = new Padding(3, 4, 3, 4);
            cbxCoordSys.Name = "cbxCoordSys";
            cbxCoordSys.Size = new System.Drawing.Size(270, 21);
            cbxCoordSys.TabIndex = 39;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(12, 21);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(104, 23);
            label2.TabIndex = 38;
            label2.Text = "System:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpCoordinateSystem
            // 
            grpCoordinateSystem.Controls.Add(cbxCoordSys);
            grpCoordinateSystem.Controls.Add(cbxZone);
            grpCoordinateSystem.Controls.Add(label6);
            grpCoordinateSystem.Controls.Add(label2);
            grpCoordinateSystem.Location = new System.Drawing.Point(12, 98);
            grpCoordinateSystem.Margin = new Padding(2, 2, 2, 2);
            grpCoordinateSystem.Name = "grpCoordinateSystem";
            grpCoordinateSystem.Padding = new Padding(2, 2, 2, 2);
            grpCoordinateSystem.Size = new System.Drawing.Size(439, 83);
            grpCoordinateSystem.TabIndex = 2;
            grpCoordinateSystem.TabStop = false;
            grpCoordinateSystem.Text = "Coordinate System";
            // 
            // grpGraticuleLines
            // 
            grpGraticuleLines.Controls.Add(cbxUnits);
            grpGraticuleLines.Controls.Add(nudPoints);
            grpGraticuleLines.Controls.Add(label9);
            grpGraticuleLines.Controls.Add(txtFormat);
            grpGraticuleLines.Controls.Add(txtDelta);
            grpGraticuleLines.Controls.Add(chkGeographic);
            grpGraticuleLines.Controls.Add(label10);
            grpGraticuleLines.Controls.Add(label11);
            grpGraticuleLines.Controls.Add(label8);
            grpGraticuleLines.Controls.Add(txtYmax);
            grpGraticuleLines.Controls.Add(label7);
            grpGraticuleLines.Controls.Add(txtYmin);
            grpGraticuleLines.Controls.Add(label5);
            grpGraticuleLines.Controls.Add(txtXmax);
            grpGraticuleLines.Controls.Add(label4);
            grpGraticuleLines.Controls.Add(txtXmin);
            grpGraticuleLines.Controls.Add(label3);
            grpGraticuleLines.Location = new System.Drawing.Point(12, 187);
            grpGraticuleLines.Margin = new Padding(2, 2, 2, 2);
            grpGraticuleLines.Name = "grpGraticuleLines";
            grpGraticuleLines.Padding = new Padding(2, 2, 2, 2);
            grpGraticuleLines.Size = new System.Drawing.Size(439, 156);
            grpGraticuleLines.TabIndex = 3;
            grpGraticuleLines.TabStop = false;
            grpGraticuleLines.Text = "Graticule Lines";
            // 
            // cbxUnits
            // 
            cbxUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            cbxUnits.FormattingEnabled = true;
            cbxUnits.Location = new System.Drawing.Point(342, 98);
            cbxUnits.Margin = new Padding(3, 4, 3, 4);
            cbxUnits.Name = "cbxUnits";
            cbxUnits.Size = new System.Drawing.Size(88, 21);
            cbxUnits.TabIndex = 13;
            cbxUnits.SelectedIndexChanged += cbxUnits_SelectedIndexChanged;
            // 
            // nudPoints
            // 
            nudPoints.Location = new System.Drawing.Point(152, 124);
            nudPoints.Margin = new Padding(2, 2, 2, 2);
            nudPoints.Name = "nudPoints";
            nudPoints.Size = new System.Drawing.Size(58, 23);
            nudPoints.TabIndex = 15;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(6, 123);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(142, 23);
            label9.TabIndex = 14;
            label9.Text = "Points Per Interval:";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFormat
            // 
            txtFormat.Location = new System.Drawing.Point(342, 124);
            txtFormat.Margin = new Padding(2, 2, 2, 2);
            txtFormat.Name = "txtFormat";
            txtFormat.Size = new System.Drawing.Size(88, 23);
            txtFormat.TabIndex = 17;
            // 
            // txtDelta
            // 
            txtDelta.Location = new System.Drawing.Point(120, 99);
            txtDelta.Margin = new Padding(2, 2, 2, 2);
            txtDelta.Name = "txtDelta";
            txtDelta.Size = new System.Drawing.Size(88, 23);
            txtDelta.TabIndex = 11;
            // 
            // chkGeographic
            // 
            chkGeographic.Location = new System.Drawing.Point(180, 17);
            chkGeographic.Margin = new Padding(3, 4, 3, 4);
            chkGeographic.Name = "chkGeographic";
            chkGeographic.RightToLeft = RightToLeft.Yes;
            chkGeographic.Size = new System.Drawing.Size(252, 23);
            chkGeographic.TabIndex = 1;
            chkGeographic.Text = "Use Geographic Coordinates";
            chkGeographic.UseVisualStyleBackColor = true;
            chkGeographic.CheckedChanged += chkGeographic_CheckedChanged;
            // 
            // label10
            // 
            label10.Location = new System.Drawing.Point(222, 123);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(117, 23);
            label10.TabIndex = 16;
            label10.Text = "Label Format:";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            label11.Location = new System.Drawing.Point(222, 98);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(118, 23);
            label11.TabIndex = 12;
            label11.Text = "Interval Units:";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            label8.Location = new System.Drawing.Point(37, 98);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(77, 23);
            label8.TabIndex = 10;
            label8.Text = "Interval:";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtYmax
            // 
            txtYmax.Location = new System.Drawing.Point(342, 73);
            txtYmax.Margin = new Padding(2, 2, 2, 2);
            txtYmax.Name = "txtYmax";
            txtYmax.Size = new System.Drawing.Size(88, 23);
            txtYmax.TabIndex = 9;
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(230, 71);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(110, 23);
            label7.TabIndex = 8;
            label7.Text = "North:";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtYmin
            // 
            txtYmin.Location = new System.Drawing.Point(120, 73);
            txtYmin.Margin = new Padding(2, 2, 2, 2);
            txtYmin.Name = "txtYmin";
            txtYmin.Size = new System.Drawing.Size(88, 23);
            txtYmin.TabIndex = 7;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(42, 71);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(72, 23);
            label5.TabIndex = 6;
            label5.Text = "South:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtXmax
            // 
            txtXmax.Location = new System.Drawing.Point(342, 46);
            txtXmax.Margin = new Padding(2, 2, 2, 2);
            txtXmax.Name = "txtXmax";
            txtXmax.Size = new System.Drawing.Size(88, 23);
            txtXmax.TabIndex = 5;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(226, 45);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(114, 23);
            label4.TabIndex = 4;
            label4.Text = "East:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtXmin
            // 
            txtXmin.Location = new System.Drawing.Point(120, 46);
            txtXmin.Margin = new Padding(2, 2, 2, 2);
            txtXmin.Name = "txtXmin";
            txtXmin.Size = new System.Drawing.Size(88, 23);
            txtXmin.TabIndex = 3;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(37, 45);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(77, 23);
            label3.TabIndex = 2;
            label3.Text = "West:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lineSettings1
            // 
            lineSettings1.Caption = "Line Settings";
            lineSettings1.Location = new System.Drawing.Point(12, 349);
            lineSettings1.Margin = new Padding(5, 4, 5, 4);
            lineSettings1.Name = "lineSettings1";
            lineSettings1.SelectedIndex = -1;
            lineSettings1.Size = new System.Drawing.Size(439, 83);
            lineSettings1.TabIndex = 4;
            // 
            // frmGratiluceOptions
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(464, 476);
            Controls.Add(lineSettings1);
            Controls.Add(grpGraticuleLines);
            Controls.Add(grpCoordinateSystem);
            Controls.Add(grpGeneralInfo);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(2, 2, 2, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmGratiluceOptions";
            Text = "Graticule Settings";
            grpGeneralInfo.ResumeLayout(false);
            grpGeneralInfo.PerformLayout();
            grpCoordinateSystem.ResumeLayout(false);
            grpGraticuleLines.ResumeLayout(false);
            grpGraticuleLines.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudPoints).EndInit();
            ResumeLayout(false);

        }

        #endregion

    }
}
