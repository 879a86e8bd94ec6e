/*
 * Loads an overlay file, converts the coordinates of its points and polyline vertices from one
 * coordinate system, unit and projection setting to another, and writes the result to a new file.
 * Each point passes from the input units to geographic coordinates, then through WGS84 into the
 * output system, then into the output units. The unit radio buttons and zone lists enable and fill
 * the meridian and scale fields, and btnConvert_Click reads those fields into two Projection
 * objects. A file must first be chosen with btnFileIn_Click, which enables Convert, and an output
 * path with btnFileOut_Click, or conversion does nothing.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace EVRALIX.Common.Mapping
{
    public class frmConvert_Horizontal_Coordinates : Form
    {
        /// <summary>
        /// Layer from the last successful read; it is replaced only after ReadFromFile returns, and
        /// here it only decides whether Convert is enabled.
        /// </summary>
        private OverlayLayer m_layer;

        #region " Constructors & Destructors "

        /// <summary>
        /// Creates a form to convert horizontal coordinates
        /// </summary>
        /// <param name="zone"></param>
        public frmConvert_Horizontal_Coordinates(int zone = 48)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);

            // The same sequence is bound to both system lists, so the two lists offer identical
            // choices.
            IEnumerable<CoordSys> oCoordTypes = ReflectionHelper.GetEnumerableOfType<CoordSys>();

            cbxCoordSysIn.DataSource = oCoordTypes;

            // A separate BindingContext gives this list its own currency manager; with the shared
            // data source and the form's context, choosing an item in one list would move the
            // selection in the other.
            cbxCoordSysOut.BindingContext = new BindingContext();
            cbxCoordSysOut.DataSource = oCoordTypes;

            // Create UTM Zone item for each Zone of the world
            List<string> lstZone = new List<string>();
            // Items "Zone 1" to "Zone 60", so list index i stands for zone i + 1.
            for (int Ctr = 0; Ctr < 60; Ctr++)
            {
                lstZone.Add(string.Format("Zone {0}", Ctr + 1));
            }
            cbxZoneIn.DataSource = lstZone;

            cbxZoneOut.BindingContext = new BindingContext();
            cbxZoneOut.DataSource = lstZone;

            // Out-of-range zones are pulled into 1..60, e.g. 0 becomes zone 1 and 75 becomes zone
            // 60; the default 48 selects index 47.
            int selectedZoneIndex = Math.Clamp(zone, 1, 60);
            // Setting the input zone raises cbxZoneIn_SelectedIndexChanged, which fills the input
            // meridian and also moves the output zone.
            cbxZoneIn.SelectedIndex = selectedZoneIndex - 1;

            cbxZoneOut.SelectedIndex = selectedZoneIndex - 1;
        }

        #endregion

        #region " Controls Events "

        private void btnFileIn_Click(object sender, EventArgs e)
        {
            OpenFileDialog oSf = new OpenFileDialog();
            oSf.Filter =
                "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|" +
                "All Files (*.*)|*.*";

            oSf.CheckFileExists = true;

            if (oSf.ShowDialog() != DialogResult.OK) return;

            // On a read failure m_layer and txtFileIn keep their previous values, but Convert is
            // disabled.
            try
            {
                OverlayLayer oLayer = new OverlayLayer();
                oLayer.ReadFromFile(oSf.FileName, false);
                m_layer = oLayer;

                txtFileIn.Text = oSf.FileName;
                // A file that reads without error but has no objects leaves Convert disabled.
                btnConvert.Enabled = m_layer.Objects.Count > 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to read file: " + ex.Message, "Coordinate Conversion", MessageBoxButtons.OK, MessageBoxIcon.Error);
                btnConvert.Enabled = false;
            }
        }

        /// <summary>
        /// Only records the target path; nothing is written until Convert is pressed.
        /// </summary>
        private void btnFileOut_Click(object sender, EventArgs e)
        {
            SaveFileDialog oSf = new SaveFileDialog();
            oSf.Filter =
                "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|" +
                "All Files (*.*)|*.*";
            oSf.OverwritePrompt = true;

            if (oSf.ShowDialog() != DialogResult.OK) return;

            txtFileOut.Text = oSf.FileName;
        }

        /// <summary>
        /// Shared by all three input unit buttons, told apart by their Tag strings "0", "1" and
        /// "2". The Tag decides the result without looking at the sender's Checked state, so one
        /// switch runs this for both the button losing and the button gaining the check.
        /// </summary>
        private void rdbDegIn_CheckedChanged(object sender, EventArgs e)
        {
            int tag = Convert.ToInt16(((RadioButton)sender).Tag);
            switch (tag)
            {
                // Geographic input needs no zone, meridian or scale, so those fields are disabled;
                // they are still parsed by btnConvert_Click.
                case 0: // Degrees
                    cbxZoneIn.Enabled = false;
                    txtMeridianIn.Enabled = false;
                    txtScaleIn.Enabled = false;
                    break;
                case 1: // Meters
                    cbxZoneIn.Enabled = true;
                    txtMeridianIn.Enabled = true;
                    txtScaleIn.Enabled = true;
                    break;
                case 2: // Feet
                    cbxZoneIn.Enabled = true;
                    txtMeridianIn.Enabled = true;
                    txtScaleIn.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Mirror of rdbDegIn_CheckedChanged for the output unit buttons and fields.
        /// </summary>
        private void rdbDegOut_CheckedChanged(object sender, EventArgs e)
        {
            int tag = Convert.ToInt16(((RadioButton)sender).Tag);
            switch (tag)
            {
                case 0: // Degrees
                    cbxZoneOut.Enabled = false;
                    txtMeridianOut.Enabled = false;
                    txtScaleOut.Enabled = false;
                    break;
                case 1: // Meters
                    cbxZoneOut.Enabled = true;
                    txtMeridianOut.Enabled = true;
                    txtScaleOut.Enabled = true;
                    break;
                case 2: // Feet
                    cbxZoneOut.Enabled = true;
                    txtMeridianOut.Enabled = true;
                    txtScaleOut.Enabled = true;
                    break;
            }
        }

        private void cbxZoneIn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An editable combo box can hold typed text with no selected item, giving index -1.
            if (cbxZoneIn.SelectedIndex < 0) return;
            int utmZone = cbxZoneIn.SelectedIndex + 1;

            // The meridian is written with the current culture, matching the culture-dependent
            // double.TryParse that reads it back in btnConvert_Click.
            double central_meridian = Projection.CentralMeridian(utmZone);
            txtMeridianIn.Text = central_meridian.ToString();

            // Guards the case where the output list is not filled yet, as when the input list is
            // bound first in the constructor.
            if (utmZone <= cbxZoneOut.Items.Count)
            {
                cbxZoneOut.SelectedIndex = utmZone - 1;
            }
        }

        /// <summary>
        /// Changing the output zone updates only the output meridian; it does not move the input
        /// zone.
        /// </summary>
        private void cbxZoneOut_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxZoneOut.SelectedIndex < 0) return;
            int utmZone = cbxZoneOut.SelectedIndex + 1;

            double central_meridian = Projection.CentralMeridian(utmZone);
            txtMeridianOut.Text = central_meridian.ToString();
        }

        /// <summary>
        /// Overwrites pt in place. The unit radio buttons are read on every call, and prjIn and
        /// prjOut carry the meridian and scale from btnConvert_Click. Example: feet input 1000
        /// becomes 304.8 m before the inverse projection, and a 304.8 m output in feet becomes
        /// 1000.
        /// </summary>
        private void ConvertPoint(Point3D pt, Projection prjIn, Projection prjOut)
        {
            double dbl_Ft_2_Meter = 0.3048;

            double x_wgs84, y_wgs84, z_wgs84;
            double x_geo_in, y_geo_in, z_in;
            // Degrees
            if (rdbDegIn.Checked)
            {
                // Degree input goes straight to the datum step; Z is taken as given in any unit
                // mode.
                x_geo_in = pt.X;
                y_geo_in = pt.Y;
                z_in = pt.Z;
            }
            else
            {
                // utm coordinates 
                double x_utm_in = pt.X;
                double y_utm_in = pt.Y;
                z_in = pt.Z;
                // Convert feet to meters
                if (rdbFootIn.Checked)
                {
                    // Height is scaled along with easting and northing, so feet apply to all three
                    // values.
                    x_utm_in = x_utm_in * dbl_Ft_2_Meter;
                    y_utm_in = y_utm_in * dbl_Ft_2_Meter;
                    z_in = z_in * dbl_Ft_2_Meter;
                }
                // geographic coordinate
                prjIn.UTM_2_Geo(x_utm_in, y_utm_in, out x_geo_in, out y_geo_in);
            }

            // The input point goes into WGS84 with the input projection and then out with the
            // output projection, so the two systems never meet directly.
            prjIn.BLH2WGS84(x_geo_in, y_geo_in, z_in, out x_wgs84, out y_wgs84, out z_wgs84);

            double x_geo_out, y_geo_out, z_out;
            prjOut.WGS842BLH(x_wgs84, y_wgs84, z_wgs84, out x_geo_out, out y_geo_out, out z_out);

            // Degree output skips the forward projection and feet scaling, leaving Z in the units
            // from WGS842BLH.
            if (rdbDegOut.Checked)
            {
                // Degrees
                pt.X = x_geo_out;
                pt.Y = y_geo_out;
                pt.Z = z_out;
                return;
            }

            double x_utm_out, y_utm_out;
            // Easting / Northing
            prjOut.Geo_2_UTM(x_geo_out, y_geo_out, out x_utm_out, out y_utm_out);
            if (rdbFootOut.Checked)
            {
                // Division undoes the feet-to-meters factor, e.g. 304.8 / 0.3048 = 1000.
                x_utm_out = x_utm_out / dbl_Ft_2_Meter;
                y_utm_out = y_utm_out / dbl_Ft_2_Meter;
                z_out = z_out / dbl_Ft_2_Meter;
            }

            pt.X = x_utm_out;
            pt.Y = y_utm_out;
            pt.Z = z_out;
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            // Without an output path the click does nothing and shows no message.
            if (string.IsNullOrEmpty(txtFileOut.Text)) return;
            Cursor = Cursors.WaitCursor;
            try
            {
                CoordSys csInput = (CoordSys)cbxCoordSysIn.SelectedItem;
                CoordSys csOutput = (CoordSys)cbxCoordSysOut.SelectedItem;
                if (csInput == null || csOutput == null)
                {
                    MessageBox.Show("Please select input and output coordinate systems.", "Coordinate Conversion", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Both meridian and scale are required even in degree mode, so unparsable text in
                // a disabled field still blocks conversion.
                if (!double.TryParse(txtMeridianIn.Text, out double meridianIn) ||
                    !double.TryParse(txtScaleIn.Text, out double scaleIn))
                {
                    MessageBox.Show("Invalid meridian or scale factor for the input coordinate system.", "Coordinate Conversion", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (!double.TryParse(txtMeridianOut.Text, out double meridianOut) ||
                    !double.TryParse(txtScaleOut.Text, out double scaleOut))
                {
                    MessageBox.Show("Invalid meridian or scale factor for the output coordinate system.", "Coordinate Conversion", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                Projection prjIn = new Projection(csInput)
                {
                    Meridian = meridianIn,
                    ScaleFactor = scaleIn
                };

                Projection prjOut = new Projection(csOutput)
                {
                    Meridian = meridianOut,
                    ScaleFactor = scaleOut
                };

                // Points are changed inside a fresh copy of the input file, so m_layer keeps the
                // original coordinates. Objects that are neither Point3D nor
                // Polyline3D are exported with their coordinates unchanged.
                OverlayLayer layer = new OverlayLayer();
                layer.ReadFromFile(txtFileIn.Text, false);
                // Each Point3D and each polyline vertex is passed to ConvertPoint and changed in
                // place.
                foreach (object obj in layer.Objects)
                {
                    if (obj is Point3D pt)
                    {
                        ConvertPoint(pt, prjIn, prjOut);
                    }
                    else if (obj is Polyline3D polyline)
                    {
                        foreach (Point3D polyPt in polyline.Points)
                        {
                            ConvertPoint(polyPt, prjIn, prjOut);
                        }
                    }
                }

                // The export system is chosen from the output projection's Zone: a positive zone
                // gives northern WGS84 UTM, a negative one southern UTM with its absolute value
                // (-33 gives zone 33 south), and zero gives geographic WGS84.
                CoordinateSystem exportSystem = prjOut.Zone != 0
                    ? ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(prjOut.Zone), prjOut.Zone > 0)
                    : GeographicCoordinateSystem.WGS84;

                layer.ExportToFile(txtFileOut.Text, exportSystem);
                MessageBox.Show("Data have been converted successfully to file \n" + txtFileOut.Text, "Coordinate Conversion", MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Conversion failed: " + ex.Message, "Coordinate Conversion", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The cursor is restored on success, on every early return inside try and after an
                // exception.
                Cursor = Cursors.Default;
            }
        }

        #endregion

        #region " Dispose "
        private IContainer components;

        /// <summary>
        /// components is disposed only when set; base.Dispose handles the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region " Windows Form Designer generated code "

        /// <summary>
        /// Controls created and laid out by InitializeComponent; the event handlers above reach
        /// them through these fields.
        /// </summary>
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.GroupBox grpCoordinateTo;
        private System.Windows.Forms.Button btnFileOut;
        private System.Windows.Forms.ComboBox cbxZoneOut;
        private System.Windows.Forms.TextBox txtScaleOut;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtMeridianOut;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtFileOut;
        private System.Windows.Forms.Label lblYOut;
        private System.Windows.Forms.RadioButton rdbFootOut;
        private System.Windows.Forms.RadioButton rdbMeterOut;
        private System.Windows.Forms.RadioButton rdbDegOut;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cbxCoordSysOut;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtFileIn;
        private System.Windows.Forms.Label lblXOut;
        private System.Windows.Forms.GroupBox grpCoordinateFrom;
        private System.Windows.Forms.Button btnFileIn;
        private System.Windows.Forms.ComboBox cbxZoneIn;
        private System.Windows.Forms.RadioButton rdbDegIn;
        private System.Windows.Forms.TextBox txtScaleIn;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtMeridianIn;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton rdbFootIn;
        private System.Windows.Forms.RadioButton rdbMeterIn;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbxCoordSysIn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;

        /// <summary>
        /// Builds the dialog layout. Convert starts disabled until a file is read, and the input
        /// zone, meridian and scale fields start disabled to match the checked Degree button. The
        /// output side starts with Meter checked, and btnClose has DialogResult Cancel, so it
        /// closes the form when the form is shown modally.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnClose.Location = new System.Drawing.Point(310, 337);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(87, 27);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnConvert
            // 
            this.btnConvert.Enabled = false;
            this.btnConvert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnConvert.Location = new System.Drawing.Point(162, 337);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(87, 27);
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
            this.grpCoordinateTo.Location = new System.Drawing.Point(12, 180);
            this.grpCoordinateTo.Name = "grpCoordinateTo";
            this.grpCoordinateTo.Size = new System.Drawing.Size(571, 149);
            this.grpCoordinateTo.TabIndex = 6;
            this.grpCoordinateTo.TabStop = false;
            this.grpCoordinateTo.Text = "Convert to Coordinate System";
            // 
            // btnFileOut
            // 
            this.btnFileOut.Location = new System.Drawing.Point(532, 110);
            this.btnFileOut.Margin = new System.Windows.Forms.Padding(2);
            this.btnFileOut.Name = "btnFileOut";
            this.btnFileOut.Size = new System.Drawing.Size(30, 27);
            this.btnFileOut.TabIndex = 23;
            this.btnFileOut.Text = "...";
            this.btnFileOut.UseVisualStyleBackColor = true;
            this.btnFileOut.Click += new System.EventHandler(this.btnFileOut_Click);
            // 
            // cbxZoneOut
            // 
            this.cbxZoneOut.FormattingEnabled = true;
            this.cbxZoneOut.Location = new System.Drawing.Point(482, 22);
            this.cbxZoneOut.Name = "cbxZoneOut";
            this.cbxZoneOut.Size = new System.Drawing.Size(81, 23);
            this.cbxZoneOut.TabIndex = 4;
            this.cbxZoneOut.SelectedIndexChanged += new System.EventHandler(this.cbxZoneOut_SelectedIndexChanged);
            // 
            // txtScaleOut
            // 
            this.txtScaleOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtScaleOut.Location = new System.Drawing.Point(481, 81);
            this.txtScaleOut.Name = "txtScaleOut";
            this.txtScaleOut.Size = new System.Drawing.Size(82, 23);
            this.txtScaleOut.TabIndex = 22;
            this.txtScaleOut.Text = "0.9996";
            this.txtScaleOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(345, 78);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(134, 23);
            this.label12.TabIndex = 21;
            this.label12.Text = "Scale Factor:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMeridianOut
            // 
            this.txtMeridianOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtMeridianOut.Location = new System.Drawing.Point(481, 52);
            this.txtMeridianOut.Name = "txtMeridianOut";
            this.txtMeridianOut.Size = new System.Drawing.Size(82, 23);
            this.txtMeridianOut.TabIndex = 10;
            this.txtMeridianOut.Text = "105";
            this.txtMeridianOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(345, 50);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(134, 23);
            this.label15.TabIndex = 9;
            this.label15.Text = "Central Meridian:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(362, 20);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(118, 23);
            this.label16.TabIndex = 3;
            this.label16.Text = "UTM Zone:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFileOut
            // 
            this.txtFileOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtFileOut.Location = new System.Drawing.Point(97, 113);
            this.txtFileOut.Name = "txtFileOut";
            this.txtFileOut.ReadOnly = true;
            this.txtFileOut.Size = new System.Drawing.Size(430, 23);
            this.txtFileOut.TabIndex = 16;
            // 
            // lblYOut
            // 
            this.lblYOut.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblYOut.Location = new System.Drawing.Point(7, 111);
            this.lblYOut.Name = "lblYOut";
            this.lblYOut.Size = new System.Drawing.Size(86, 23);
            this.lblYOut.TabIndex = 15;
            this.lblYOut.Text = "File Name:";
            this.lblYOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbFootOut
            // 
            this.rdbFootOut.AutoSize = true;
            this.rdbFootOut.Location = new System.Drawing.Point(278, 53);
            this.rdbFootOut.Name = "rdbFootOut";
            this.rdbFootOut.Size = new System.Drawing.Size(49, 19);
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
            this.rdbMeterOut.Location = new System.Drawing.Point(191, 53);
            this.rdbMeterOut.Name = "rdbMeterOut";
            this.rdbMeterOut.Size = new System.Drawing.Size(56, 19);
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
            this.rdbDegOut.Location = new System.Drawing.Point(95, 54);
            this.rdbDegOut.Name = "rdbDegOut";
            this.rdbDegOut.Size = new System.Drawing.Size(62, 19);
            this.rdbDegOut.TabIndex = 6;
            this.rdbDegOut.Tag = "0";
            this.rdbDegOut.Text = "Degree";
            this.rdbDegOut.UseVisualStyleBackColor = true;
            this.rdbDegOut.CheckedChanged += new System.EventHandler(this.rdbDegOut_CheckedChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(19, 52);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(69, 23);
            this.label11.TabIndex = 5;
            this.label11.Text = "Units:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxCoordSysOut
            // 
            this.cbxCoordSysOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxCoordSysOut.FormattingEnabled = true;
            this.cbxCoordSysOut.Location = new System.Drawing.Point(95, 22);
            this.cbxCoordSysOut.Name = "cbxCoordSysOut";
            this.cbxCoordSysOut.Size = new System.Drawing.Size(255, 23);
            this.cbxCoordSysOut.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "System:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFileIn
            // 
            this.txtFileIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtFileIn.Location = new System.Drawing.Point(97, 116);
            this.txtFileIn.Name = "txtFileIn";
            this.txtFileIn.ReadOnly = true;
            this.txtFileIn.Size = new System.Drawing.Size(430, 23);
            this.txtFileIn.TabIndex = 12;
            // 
            // lblXOut
            // 
            this.lblXOut.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblXOut.Location = new System.Drawing.Point(7, 113);
            this.lblXOut.Name = "lblXOut";
            this.lblXOut.Size = new System.Drawing.Size(83, 23);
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
            this.grpCoordinateFrom.Location = new System.Drawing.Point(12, 13);
            this.grpCoordinateFrom.Name = "grpCoordinateFrom";
            this.grpCoordinateFrom.Size = new System.Drawing.Size(571, 150);
            this.grpCoordinateFrom.TabIndex = 5;
            this.grpCoordinateFrom.TabStop = false;
            this.grpCoordinateFrom.Text = "Convert from Coordinate System";
            // 
            // btnFileIn
            // 
            this.btnFileIn.Location = new System.Drawing.Point(532, 112);
            this.btnFileIn.Margin = new System.Windows.Forms.Padding(2);
            this.btnFileIn.Name = "btnFileIn";
            this.btnFileIn.Size = new System.Drawing.Size(30, 27);
            this.btnFileIn.TabIndex = 23;
            this.btnFileIn.Text = "...";
            this.btnFileIn.UseVisualStyleBackColor = true;
            this.btnFileIn.Click += new System.EventHandler(this.btnFileIn_Click);
            // 
            // cbxZoneIn
            // 
            this.cbxZoneIn.Enabled = false;
            this.cbxZoneIn.FormattingEnabled = true;
            this.cbxZoneIn.Location = new System.Drawing.Point(482, 22);
            this.cbxZoneIn.Name = "cbxZoneIn";
            this.cbxZoneIn.Size = new System.Drawing.Size(81, 23);
            this.cbxZoneIn.TabIndex = 4;
            this.cbxZoneIn.SelectedIndexChanged += new System.EventHandler(this.cbxZoneIn_SelectedIndexChanged);
            // 
            // rdbDegIn
            // 
            this.rdbDegIn.AutoSize = true;
            this.rdbDegIn.Checked = true;
            this.rdbDegIn.Location = new System.Drawing.Point(97, 54);
            this.rdbDegIn.Name = "rdbDegIn";
            this.rdbDegIn.Size = new System.Drawing.Size(62, 19);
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
            this.txtScaleIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtScaleIn.Location = new System.Drawing.Point(482, 84);
            this.txtScaleIn.Name = "txtScaleIn";
            this.txtScaleIn.Size = new System.Drawing.Size(82, 23);
            this.txtScaleIn.TabIndex = 22;
            this.txtScaleIn.Text = "0.9996";
            this.txtScaleIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(345, 82);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(134, 23);
            this.label10.TabIndex = 21;
            this.label10.Text = "Scale Factor:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMeridianIn
            // 
            this.txtMeridianIn.Enabled = false;
            this.txtMeridianIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtMeridianIn.Location = new System.Drawing.Point(481, 54);
            this.txtMeridianIn.Name = "txtMeridianIn";
            this.txtMeridianIn.Size = new System.Drawing.Size(82, 23);
            this.txtMeridianIn.TabIndex = 10;
            this.txtMeridianIn.Text = "105";
            this.txtMeridianIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(332, 52);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(147, 23);
            this.label7.TabIndex = 9;
            this.label7.Text = "Central Meridian:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(357, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(123, 23);
            this.label6.TabIndex = 3;
            this.label6.Text = "UTM Zone:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbFootIn
            // 
            this.rdbFootIn.AutoSize = true;
            this.rdbFootIn.Location = new System.Drawing.Point(257, 54);
            this.rdbFootIn.Name = "rdbFootIn";
            this.rdbFootIn.Size = new System.Drawing.Size(49, 19);
            this.rdbFootIn.TabIndex = 8;
            this.rdbFootIn.Tag = "2";
            this.rdbFootIn.Text = "Foot";
            this.rdbFootIn.UseVisualStyleBackColor = true;
            this.rdbFootIn.CheckedChanged += new System.EventHandler(this.rdbDegIn_CheckedChanged);
            // 
            // rdbMeterIn
            // 
            this.rdbMeterIn.AutoSize = true;
            this.rdbMeterIn.Location = new System.Drawing.Point(174, 54);
            this.rdbMeterIn.Name = "rdbMeterIn";
            this.rdbMeterIn.Size = new System.Drawing.Size(56, 19);
            this.rdbMeterIn.TabIndex = 7;
            this.rdbMeterIn.Tag = "1";
            this.rdbMeterIn.Text = "Meter";
            this.rdbMeterIn.UseVisualStyleBackColor = true;
            this.rdbMeterIn.CheckedChanged += new System.EventHandler(this.rdbDegIn_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(19, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 23);
            this.label3.TabIndex = 5;
            this.label3.Text = "Input:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(9, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(81, 23);
            this.label4.TabIndex = 1;
            this.label4.Text = "System:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxCoordSysIn
            // 
            this.cbxCoordSysIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxCoordSysIn.FormattingEnabled = true;
            this.cbxCoordSysIn.Location = new System.Drawing.Point(95, 22);
            this.cbxCoordSysIn.Name = "cbxCoordSysIn";
            this.cbxCoordSysIn.Size = new System.Drawing.Size(255, 23);
            this.cbxCoordSysIn.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "System:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmConvert_Horizontal_Coordinates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 374);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.grpCoordinateTo);
            this.Controls.Add(this.grpCoordinateFrom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConvert_Horizontal_Coordinates";
            this.Text = "Horizontal Coordinate Conversion ";
            this.grpCoordinateTo.ResumeLayout(false);
            this.grpCoordinateTo.PerformLayout();
            this.grpCoordinateFrom.ResumeLayout(false);
            this.grpCoordinateFrom.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
