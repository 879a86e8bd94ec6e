/*
 * Converts a point given in one coordinate system into another, on a form with an input group and
 * an output group. Input is either degree text, parsed by Dms2Degrees, or projected X/Y in meters
 * or feet with a zone, central meridian and scale factor. btnConvert_Click turns that input into
 * longitude and latitude, passes it through the input system's BLH2WGS84 and the output system's
 * WGS842BLH, and projects it again with Geo_2_UTM unless degree output is chosen. The unit radio
 * buttons relabel the boxes and switch the projection fields on or off, and picking an input zone
 * fills the meridian box and copies the zone to the output. The controls hold all state, and each
 * conversion reads them again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.Mapping;

public class frmHorizontal_Coordinate_Converter : Form
{
	/// <summary>
	/// Zone is 1-based and defaults to 48; a value outside 1 to 60 leaves both zone lists on their
	/// first selection.
	/// </summary>
	public frmHorizontal_Coordinate_Converter(int zone = 48)
	{
		InitializeComponent();
		Icons.ApplyDialogIcon(this);
		var collection = ReflectionHelper.GetEnumerableOfType<CoordSys>();
		cbxCoordSysIn.DataSource = collection;
		// Two lists bound to the same source in one BindingContext share a current position, so
		// without their own context the output lists would follow every input selection.
		cbxCoordSysOut.BindingContext = new BindingContext();
		cbxCoordSysOut.DataSource = collection;
		List<string> list = new List<string>();
		for (var i = 0; i < 60; i++)
		{
			list.Add($"Zone {i + 1}");
		}
		cbxZoneIn.DataSource = list;
		cbxZoneOut.BindingContext = new BindingContext();
		cbxZoneOut.DataSource = list;
		if (zone > 0 && zone <= 60)
		{
			// Changing the index raises cbxZoneIn_SelectedIndexChanged, which writes the zone's
			// central meridian and copies the zone to the output list.
			cbxZoneIn.SelectedIndex = zone - 1;
			cbxZoneOut.SelectedIndex = zone - 1;
		}
	}
	private void frm_CoordConvert_Load(object sender, EventArgs e)
	{
	}

	// Setting DialogResult closes the form only as a dialog; the tools program runs it as its window.
	private void btnClose_Click(object sender, EventArgs e)
	{
		Close();
	}

	/// <summary>
	/// Formats a signed decimal longitude as degrees, minutes and seconds with a hemisphere letter;
	/// zero counts as east and degrees are padded to width 3. Example: -0.5 gives "  0°30'00.00"W".
	/// </summary>
	private string Longitude2Text(double value)
	{
		var sign = value >= 0.0 ? 1 : -1;
		// Counted in whole hundredths of a second, as shown, so that seconds rounding up to 60
		// carry into the minutes (10.75 reads 10°45'00.00", not 10°44'60.00").
		value = Math.Round(Math.Abs(value) * 360000.0);
		var degrees = Math.Floor(value / 360000.0);
		value -= 360000.0 * degrees;
		var minutes = Math.Floor(value / 6000.0);
		var seconds = (value - 6000.0 * minutes) / 100.0;
		return $"{degrees,3:F0}°{minutes:00}'{seconds:00.00}\"{((sign >= 0) ? 'E' : 'W')}";
	}

	/// <summary>
	/// Same as Longitude2Text for latitude, with degrees padded to width 2, N for zero or more and
	/// S below zero.
	/// </summary>
	private string Latitude2Text(double value)
	{
		var sign = value >= 0.0 ? 1 : -1;
		// In whole hundredths of a second, as Longitude2Text.
		value = Math.Round(Math.Abs(value) * 360000.0);
		var degrees = Math.Floor(value / 360000.0);
		value -= 360000.0 * degrees;
		var minutes = Math.Floor(value / 6000.0);
		var seconds = (value - 6000.0 * minutes) / 100.0;
		return $"{degrees,2:F0}°{minutes:00}'{seconds:00.00}\"{((sign >= 0) ? 'N' : 'S')}";
	}

	/// <summary>
	/// The handler is detached for the assignment and attached after it, so it does not run for
	/// this programmatic write.
	/// </summary>
	private void txtLonInSetValue(string value)
	{
		txtLonIn.TextChanged -= txtLonIn_TextChanged;
		txtLonIn.Text = value;
		txtLonIn.TextChanged += txtLonIn_TextChanged;
	}

	private void txtLatInSetValue(string value)
	{
		txtLatIn.TextChanged -= txtLatIn_TextChanged;
		txtLatIn.Text = value;
		txtLatIn.TextChanged += txtLatIn_TextChanged;
	}

	/// <summary>
	/// Shared by the three input unit buttons. The sender's Tag, "0" degree, "1" meter or "2" foot
	/// as set in the designer, picks the labels and which fields are enabled. Any other tag changes
	/// nothing.
	/// </summary>
	private void rdbDegIn_CheckedChanged(object sender, EventArgs e)
	{
		var unit = Convert.ToInt16(((RadioButton)sender).Tag);
		switch (unit)
		{
			default:
				return;
			case 0:
				lblXIn.Text = "Longitude (°):";
				lblYIn.Text = "Latitude (°):";
				lblAltitudeIn.Text = "Altitude (m):";
				// Degree input is converted without zone, meridian or scale, so those boxes are
				// disabled.
				cbxZoneIn.Enabled = false;
				txtMeridianIn.Enabled = false;
				txtScaleIn.Enabled = false;
				txtLonIn.Enabled = false;
				txtLatIn.Enabled = false;
				break;
			case 1:
				lblXIn.Text = "X (m):";
				lblYIn.Text = "Y (m):";
				lblAltitudeIn.Text = "Altitude (m):";
				cbxZoneIn.Enabled = true;
				txtMeridianIn.Enabled = true;
				txtScaleIn.Enabled = true;
				txtLonIn.Enabled = false;
				txtLatIn.Enabled = false;
				break;
			case 2:
				lblXIn.Text = "X (ft):";
				lblYIn.Text = "Y (ft):";
				lblAltitudeIn.Text = "Altitude (ft):";
				cbxZoneIn.Enabled = true;
				txtMeridianIn.Enabled = true;
				txtScaleIn.Enabled = true;
				txtLonIn.Enabled = false;
				txtLatIn.Enabled = false;
				break;
		}
	}

	/// <summary>
	/// Output twin of rdbDegIn_CheckedChanged. Degree output leaves the meridian and scale fields
	/// disabled because btnConvert_Click returns before reading them.
	/// </summary>
	private void rdbDegOut_CheckedChanged(object sender, EventArgs e)
	{
		var unit = Convert.ToInt16(((RadioButton)sender).Tag);
		switch (unit)
		{
			default:
				return;
			case 0:
				lblXOut.Text = "Longitude (°):";
				lblYOut.Text = "Latitude (°):";
				lblAltitudeOut.Text = "Altitude (m):";
				cbxZoneOut.Enabled = false;
				txtMeridianOut.Enabled = false;
				txtScaleOut.Enabled = false;
				break;
			case 1:
				lblXOut.Text = "X (m):";
				lblYOut.Text = "Y (m):";
				lblAltitudeOut.Text = "Altitude (m):";
				cbxZoneOut.Enabled = true;
				txtMeridianOut.Enabled = true;
				txtScaleOut.Enabled = true;
				break;
			case 2:
				lblXOut.Text = "X (ft):";
				lblYOut.Text = "Y (ft):";
				lblAltitudeOut.Text = "Altitude (ft):";
				cbxZoneOut.Enabled = true;
				txtMeridianOut.Enabled = true;
				txtScaleOut.Enabled = true;
				break;
		}
	}

	private void cbxZoneIn_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (cbxZoneIn.SelectedIndex < 0)
		{
			return;
		}
		var zone = cbxZoneIn.SelectedIndex + 1;
		double meridian = Projection.CentralMeridian(zone);
		// Overwrites any meridian typed by hand. ToString uses the current culture, and so does
		// the double.TryParse in btnConvert_Click that reads the value back.
		txtMeridianIn.Text = meridian.ToString();
		// Setting the output index raises cbxZoneOut_SelectedIndexChanged, so the output meridian
		// follows as well.
		if (zone <= cbxZoneOut.Items.Count)
		{
			cbxZoneOut.SelectedIndex = zone - 1;
		}
	}

	private void cbxZoneOut_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (cbxZoneOut.SelectedIndex < 0)
		{
			return;
		}
		var zone = cbxZoneOut.SelectedIndex + 1;
		double meridian = Projection.CentralMeridian(zone);
		txtMeridianOut.Text = meridian.ToString();
	}

	/// <summary>
	/// Only in degree input: parses the typed text, echoes it in normalized form and selects the
	/// zone that holds the longitude. Example: "105 30 36" echoes as "105°30'36.00"".
	/// </summary>
	private void txtXIn_TextChanged(object sender, EventArgs e)
	{
		if (!rdbDegIn.Checked)
		{
			return;
		}
		var lon = 0.0;
		lon = Dms2Degrees(txtXIn.Text);
		txtLonIn.Text = Degrees2Dms(lon);
		// The zone comes from longitude alone, with 0 passed as the latitude; a result outside 1
		// to 60 leaves the selection unchanged.
		var zone = Projection.UtmZone(lon, 0.0);
		if (zone > 0 && zone < 61)
		{
			cbxZoneIn.SelectedIndex = zone - 1;
		}
	}

	private void txtLonIn_TextChanged(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Latitude has no effect on the zone, so only the echo box is refreshed.
	/// </summary>
	private void txtYin_TextChanged(object sender, EventArgs e)
	{
		if (!rdbDegIn.Checked)
		{
			return;
		}
		var lat = 0.0;
		lat = Dms2Degrees(txtYin.Text);
		txtLatIn.Text = Degrees2Dms(lat);
	}

	private void txtLatIn_TextChanged(object sender, EventArgs e)
	{
	}

	private void btnConvert_Click(object sender, EventArgs e)
	{
		const double FT_2_M = 0.3048;
		var csIn = (CoordSys)cbxCoordSysIn.SelectedItem;
		var csOut = (CoordSys)cbxCoordSysOut.SelectedItem;
		if (csIn == null || csOut == null)
		{
			return;
		}
		var projection = new Projection(csIn);
		// On a failed parse double.TryParse leaves 0, so unreadable altitude, X, Y, meridian or
		// scale all count as 0.
		double.TryParse(txtAltIn.Text, out var height);
		double result;
		double lat;
		// In degree input the altitude is used unconverted as meters. From here on result holds
		// the longitude.
		if (rdbDegIn.Checked)
		{
			result = Dms2Degrees(txtXIn.Text);
			lat = Dms2Degrees(txtYin.Text);
			txtLonIn.Text = Degrees2Dms(result);
			txtLatIn.Text = Degrees2Dms(lat);
		}
		else
		{
			double.TryParse(txtXIn.Text, out var x);
			double.TryParse(txtYin.Text, out var y);
			// Feet become meters before the inverse projection, altitude included. Example: 1000
			// ft becomes 304.8 m.
			if (rdbFootIn.Checked)
			{
				x *= FT_2_M;
				y *= FT_2_M;
				height *= FT_2_M;
			}
			double.TryParse(txtMeridianIn.Text, out var meridian);
			double.TryParse(txtScaleIn.Text, out var scaleFactor);
			projection.Meridian = meridian;
			projection.ScaleFactor = scaleFactor;
			projection.UTM_2_Geo(x, y, out result, out lat);
			// These echoes carry hemisphere letters, while the degree branch writes signed
			// Degrees2Dms text.
			txtLonInSetValue(Longitude2Text(result));
			txtLatInSetValue(Latitude2Text(lat));
		}
		// Both branches meet here with longitude, latitude and metric height. The input system's
		// projection and the output system's projection2 carry the point from one system to the
		// other.
		projection.BLH2WGS84(result, lat, height, out var x2, out var y2, out var height2);
		var projection2 = new Projection(csOut);
		projection2.WGS842BLH(x2, y2, height2, out var bLong_OUT, out var blat_OUT, out var bH_OUT);
		// Geographic output is written for every unit choice, so these boxes are filled even when
		// X and Y are projected.
		txtLonOut.Text = Longitude2Text(bLong_OUT);
		txtLatOut.Text = Latitude2Text(blat_OUT);
		// Example: 304.8 m shown in feet gives "1000.000".
		txtAltOut.Text = (rdbFootOut.Checked ? bH_OUT / FT_2_M : bH_OUT).ToString("F3");
		if (rdbDegOut.Checked)
		{
			txtXOut.Text = bLong_OUT.ToString();
			txtYOut.Text = blat_OUT.ToString();
			return;
		}
		double.TryParse(txtMeridianOut.Text, out var meridian2);
		double.TryParse(txtScaleOut.Text, out var scaleFactor2);
		projection2.Meridian = meridian2;
		projection2.ScaleFactor = scaleFactor2;
		projection2.Geo_2_UTM(bLong_OUT, blat_OUT, out var x3, out var y3);
		// Feet are applied only after projecting in meters, the reverse of the input path.
		if (rdbFootOut.Checked)
		{
			x3 /= FT_2_M;
			y3 /= FT_2_M;
		}
		txtXOut.Text = x3.ToString();
		txtYOut.Text = y3.ToString();
	}

	/// <summary>
	/// Reads up to three numbers from free text as degrees, minutes and seconds; empty or blank
	/// text gives 0.
	/// </summary>
	private double Dms2Degrees(string text)
	{
		var result = 0.0;
		text = text.Trim();
		if (string.IsNullOrEmpty(text))
		{
			return result;
		}
		string[] fields = new string[4];
		var field = 0;
		fields[field] = "";
		for (var i = 0; i < text.Length; i++)
		{
			// Digits (48 to 57) and '+', ',', '-', '.' (43 to 46) build a field. Any other
			// character closes a non-empty field, so a run of separators such as °' or spaces
			// counts once.
			var code = (int)text[i];
			if ((code > 47 && code < 58) || (code > 42 && code < 47))
			{
				fields[field] += text[i];
			}
			else if (!string.IsNullOrEmpty(fields[field]))
			{
				field++;
				// The index stops at 3, so a fourth group and any later ones pile into fields[3],
				// which is never read.
				if (field > 3)
				{
					field = 3;
				}
				fields[field] = "";
			}
		}
		var values = new double[3];
		for (var j = 0; j < 3; j++)
		{
			// Fields past the first start as null, which IsNullOrEmpty also catches, so a missing
			// minute or second counts as 0.
			if (string.IsNullOrEmpty(fields[j]))
			{
				fields[j] = "0";
			}
			// A comma becomes a point and the parse is culture-invariant, so "10,5" and "10.5"
			// both read 10.5.
			fields[j] = fields[j].Replace(',', '.');
			if (!double.TryParse(fields[j], NumberStyles.Float, CultureInfo.InvariantCulture, out values[j]))
			{
				values[j] = 0.0;
			}
		}
		// The sign comes from the degrees field alone and applies to the whole value. Example:
		// "-105°30'36" gives -(105 + (30 + 36/60)/60) = -105.51.
		var sign = 1.0;
		if (values[0] < 0.0)
		{
			sign = -1.0;
			values[0] = 0.0 - values[0];
		}
		return sign * (values[0] + (values[1] + values[2] / 60.0) / 60.0);
	}

	/// <summary>
	/// Formats degrees for the input echo boxes in the shape Dms2Degrees reads back: a leading
	/// minus instead of a hemisphere letter, and no padding on the degrees.
	/// </summary>
	private string Degrees2Dms(double value)
	{
		var format = "{0:###0}°{1:00}'{2:00.00}\"";
		var sign = "";
		if (value < 0.0)
		{
			sign = "-";
			value = 0.0 - value;
		}
		// In whole hundredths of a second, as Longitude2Text, so that seconds rounding up to 60
		// carry into the minutes. Example: 105.51 gives "105°30'36.00"".
		value = Math.Round(value * 360000.0);
		// The value is not negative here, so the int casts cut off the fraction as Math.Floor
		// would.
		var degrees = (int)(value / 360000.0);
		value -= 360000.0 * degrees;
		var minutes = (int)(value / 6000.0);
		var seconds = (value - 6000.0 * minutes) / 100.0;
		return sign + string.Format(format, degrees, minutes, seconds);
	}

	private void lblXIn_Click(object sender, EventArgs e)
	{
	}

	private void label3_Click(object sender, EventArgs e)
	{
	}

	private void label1_Click(object sender, EventArgs e)
	{
	}

	private void lblYIn_Click(object sender, EventArgs e)
	{
	}

	private void lblAltitudeIn_Click(object sender, EventArgs e)
	{
	}

	private void label10_Click(object sender, EventArgs e)
	{
	}

	private void label8_Click(object sender, EventArgs e)
	{
	}

	private void label9_Click(object sender, EventArgs e)
	{
	}

	private void label7_Click(object sender, EventArgs e)
	{
	}

	private void label6_Click(object sender, EventArgs e)
	{
	}

	private void label2_Click(object sender, EventArgs e)
	{
	}

	private void label11_Click(object sender, EventArgs e)
	{
	}

	private void lblAltitudeOut_Click(object sender, EventArgs e)
	{
	}

	private void label13_Click(object sender, EventArgs e)
	{
	}

	private void label14_Click(object sender, EventArgs e)
	{
	}

	private void label15_Click(object sender, EventArgs e)
	{
	}

	private void label16_Click(object sender, EventArgs e)
	{
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The designer state set here is the starting state: degree input, meter output, meridian 105,
	/// scale 0.9996 and altitude 0. Each Checked value is set before its CheckedChanged handler is
	/// attached, so these labels are not rewritten by the handlers at startup.
	/// </summary>
	private void InitializeComponent()
	{
		this.grpCoordinateFrom = new System.Windows.Forms.GroupBox();
		this.cbxZoneIn = new System.Windows.Forms.ComboBox();
		this.txtAltIn = new System.Windows.Forms.TextBox();
		this.lblAltitudeIn = new System.Windows.Forms.Label();
		this.txtLatIn = new System.Windows.Forms.TextBox();
		this.txtLonIn = new System.Windows.Forms.TextBox();
		this.rdbDegIn = new System.Windows.Forms.RadioButton();
		this.txtScaleIn = new System.Windows.Forms.TextBox();
		this.label10 = new System.Windows.Forms.Label();
		this.label8 = new System.Windows.Forms.Label();
		this.label9 = new System.Windows.Forms.Label();
		this.txtMeridianIn = new System.Windows.Forms.TextBox();
		this.label7 = new System.Windows.Forms.Label();
		this.label6 = new System.Windows.Forms.Label();
		this.txtYin = new System.Windows.Forms.TextBox();
		this.lblYIn = new System.Windows.Forms.Label();
		this.txtXIn = new System.Windows.Forms.TextBox();
		this.lblXIn = new System.Windows.Forms.Label();
		this.rdbFootIn = new System.Windows.Forms.RadioButton();
		this.rdbMeterIn = new System.Windows.Forms.RadioButton();
		this.label3 = new System.Windows.Forms.Label();
		this.cbxCoordSysIn = new System.Windows.Forms.ComboBox();
		this.label1 = new System.Windows.Forms.Label();
		this.grpCoordinateTo = new System.Windows.Forms.GroupBox();
		this.cbxZoneOut = new System.Windows.Forms.ComboBox();
		this.txtAltOut = new System.Windows.Forms.TextBox();
		this.lblAltitudeOut = new System.Windows.Forms.Label();
		this.txtLatOut = new System.Windows.Forms.TextBox();
		this.txtLonOut = new System.Windows.Forms.TextBox();
		this.txtScaleOut = new System.Windows.Forms.TextBox();
		this.label12 = new System.Windows.Forms.Label();
		this.label13 = new System.Windows.Forms.Label();
		this.label14 = new System.Windows.Forms.Label();
		this.txtMeridianOut = new System.Windows.Forms.TextBox();
		this.label15 = new System.Windows.Forms.Label();
		this.label16 = new System.Windows.Forms.Label();
		this.txtYOut = new System.Windows.Forms.TextBox();
		this.lblYOut = new System.Windows.Forms.Label();
		this.txtXOut = new System.Windows.Forms.TextBox();
		this.lblXOut = new System.Windows.Forms.Label();
		this.rdbFootOut = new System.Windows.Forms.RadioButton();
		this.rdbMeterOut = new System.Windows.Forms.RadioButton();
		this.rdbDegOut = new System.Windows.Forms.RadioButton();
		this.label11 = new System.Windows.Forms.Label();
		this.cbxCoordSysOut = new System.Windows.Forms.ComboBox();
		this.label2 = new System.Windows.Forms.Label();
		this.btnConvert = new System.Windows.Forms.Button();
		this.btnClose = new System.Windows.Forms.Button();
		this.grpCoordinateFrom.SuspendLayout();
		this.grpCoordinateTo.SuspendLayout();
		this.SuspendLayout();
		// 
		// grpCoordinateFrom
		// 
		this.grpCoordinateFrom.Controls.Add(this.cbxZoneIn);
		this.grpCoordinateFrom.Controls.Add(this.txtAltIn);
		this.grpCoordinateFrom.Controls.Add(this.lblAltitudeIn);
		this.grpCoordinateFrom.Controls.Add(this.txtLatIn);
		this.grpCoordinateFrom.Controls.Add(this.txtLonIn);
		this.grpCoordinateFrom.Controls.Add(this.rdbDegIn);
		this.grpCoordinateFrom.Controls.Add(this.txtScaleIn);
		this.grpCoordinateFrom.Controls.Add(this.label10);
		this.grpCoordinateFrom.Controls.Add(this.label8);
		this.grpCoordinateFrom.Controls.Add(this.label9);
		this.grpCoordinateFrom.Controls.Add(this.txtMeridianIn);
		this.grpCoordinateFrom.Controls.Add(this.label7);
		this.grpCoordinateFrom.Controls.Add(this.label6);
		this.grpCoordinateFrom.Controls.Add(this.txtYin);
		this.grpCoordinateFrom.Controls.Add(this.lblYIn);
		this.grpCoordinateFrom.Controls.Add(this.txtXIn);
		this.grpCoordinateFrom.Controls.Add(this.lblXIn);
		this.grpCoordinateFrom.Controls.Add(this.rdbFootIn);
		this.grpCoordinateFrom.Controls.Add(this.rdbMeterIn);
		this.grpCoordinateFrom.Controls.Add(this.label3);
		this.grpCoordinateFrom.Controls.Add(this.cbxCoordSysIn);
		this.grpCoordinateFrom.Controls.Add(this.label1);
		this.grpCoordinateFrom.Location = new System.Drawing.Point(14, 14);
		this.grpCoordinateFrom.Name = "grpCoordinateFrom";
		this.grpCoordinateFrom.Size = new System.Drawing.Size(595, 174);
		this.grpCoordinateFrom.TabIndex = 1;
		this.grpCoordinateFrom.TabStop = false;
		this.grpCoordinateFrom.Text = "Convert from Coordinate System";
		// 
		// cbxZoneIn
		// 
		this.cbxZoneIn.Enabled = false;
		this.cbxZoneIn.FormattingEnabled = true;
		this.cbxZoneIn.Location = new System.Drawing.Point(506, 22);
		this.cbxZoneIn.Name = "cbxZoneIn";
		this.cbxZoneIn.Size = new System.Drawing.Size(81, 23);
		this.cbxZoneIn.TabIndex = 4;
		this.cbxZoneIn.SelectedIndexChanged += new System.EventHandler(this.cbxZoneIn_SelectedIndexChanged);
		// 
		// txtAltIn
		// 
		this.txtAltIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtAltIn.Location = new System.Drawing.Point(105, 141);
		this.txtAltIn.Name = "txtAltIn";
		this.txtAltIn.Size = new System.Drawing.Size(82, 23);
		this.txtAltIn.TabIndex = 20;
		this.txtAltIn.Text = "0";
		this.txtAltIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		// 
		// lblAltitudeIn
		// 
		this.lblAltitudeIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.lblAltitudeIn.Location = new System.Drawing.Point(3, 141);
		this.lblAltitudeIn.Name = "lblAltitudeIn";
		this.lblAltitudeIn.Size = new System.Drawing.Size(98, 23);
		this.lblAltitudeIn.TabIndex = 19;
		this.lblAltitudeIn.Text = "Altitude (m):";
		this.lblAltitudeIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.lblAltitudeIn.Click += new System.EventHandler(this.lblAltitudeIn_Click);
		// 
		// txtLatIn
		// 
		this.txtLatIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtLatIn.Location = new System.Drawing.Point(471, 114);
		this.txtLatIn.Name = "txtLatIn";
		this.txtLatIn.ReadOnly = true;
		this.txtLatIn.Size = new System.Drawing.Size(116, 23);
		this.txtLatIn.TabIndex = 18;
		this.txtLatIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// 
		// txtLonIn
		// 
		this.txtLonIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtLonIn.Location = new System.Drawing.Point(471, 85);
		this.txtLonIn.Name = "txtLonIn";
		this.txtLonIn.ReadOnly = true;
		this.txtLonIn.Size = new System.Drawing.Size(116, 23);
		this.txtLonIn.TabIndex = 14;
		this.txtLonIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// 
		// rdbDegIn
		// 
		this.rdbDegIn.AutoSize = true;
		this.rdbDegIn.Checked = true;
		this.rdbDegIn.Location = new System.Drawing.Point(105, 53);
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
		this.txtScaleIn.Location = new System.Drawing.Point(505, 144);
		this.txtScaleIn.Name = "txtScaleIn";
		this.txtScaleIn.Size = new System.Drawing.Size(82, 23);
		this.txtScaleIn.TabIndex = 22;
		this.txtScaleIn.Text = "0.9996";
		this.txtScaleIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		// 
		// label10
		// 
		this.label10.Location = new System.Drawing.Point(363, 144);
		this.label10.Name = "label10";
		this.label10.Size = new System.Drawing.Size(137, 23);
		this.label10.TabIndex = 21;
		this.label10.Text = "Scale Factor:";
		this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label10.Click += new System.EventHandler(this.label10_Click);
		// 
		// label8
		// 
		this.label8.Location = new System.Drawing.Point(356, 114);
		this.label8.Name = "label8";
		this.label8.Size = new System.Drawing.Size(112, 23);
		this.label8.TabIndex = 17;
		this.label8.Text = "Latitude:";
		this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label8.Click += new System.EventHandler(this.label8_Click);
		// 
		// label9
		// 
		this.label9.Location = new System.Drawing.Point(345, 85);
		this.label9.Name = "label9";
		this.label9.Size = new System.Drawing.Size(123, 23);
		this.label9.TabIndex = 13;
		this.label9.Text = "Longitude:";
		this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label9.Click += new System.EventHandler(this.label9_Click);
		// 
		// txtMeridianIn
		// 
		this.txtMeridianIn.Enabled = false;
		this.txtMeridianIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtMeridianIn.Location = new System.Drawing.Point(505, 55);
		this.txtMeridianIn.Name = "txtMeridianIn";
		this.txtMeridianIn.Size = new System.Drawing.Size(82, 23);
		this.txtMeridianIn.TabIndex = 10;
		this.txtMeridianIn.Text = "105";
		this.txtMeridianIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		// 
		// label7
		// 
		this.label7.Location = new System.Drawing.Point(342, 55);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size(157, 23);
		this.label7.TabIndex = 9;
		this.label7.Text = "Central Meridian:";
		this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label7.Click += new System.EventHandler(this.label7_Click);
		// 
		// label6
		// 
		this.label6.Location = new System.Drawing.Point(390, 22);
		this.label6.Name = "label6";
		this.label6.Size = new System.Drawing.Size(110, 23);
		this.label6.TabIndex = 3;
		this.label6.Text = "UTM Zone:";
		this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label6.Click += new System.EventHandler(this.label6_Click);
		// 
		// txtYin
		// 
		this.txtYin.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtYin.Location = new System.Drawing.Point(105, 111);
		this.txtYin.Name = "txtYin";
		this.txtYin.Size = new System.Drawing.Size(205, 23);
		this.txtYin.TabIndex = 16;
		this.txtYin.TextChanged += new System.EventHandler(this.txtYin_TextChanged);
		// 
		// lblYIn
		// 
		this.lblYIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.lblYIn.Location = new System.Drawing.Point(1, 111);
		this.lblYIn.Name = "lblYIn";
		this.lblYIn.Size = new System.Drawing.Size(100, 23);
		this.lblYIn.TabIndex = 15;
		this.lblYIn.Text = "Latitude (°):";
		this.lblYIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.lblYIn.Click += new System.EventHandler(this.lblYIn_Click);
		// 
		// txtXIn
		// 
		this.txtXIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtXIn.Location = new System.Drawing.Point(105, 81);
		this.txtXIn.Name = "txtXIn";
		this.txtXIn.Size = new System.Drawing.Size(205, 23);
		this.txtXIn.TabIndex = 12;
		this.txtXIn.TextChanged += new System.EventHandler(this.txtXIn_TextChanged);
		// 
		// lblXIn
		// 
		this.lblXIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.lblXIn.Location = new System.Drawing.Point(8, 81);
		this.lblXIn.Name = "lblXIn";
		this.lblXIn.Size = new System.Drawing.Size(93, 23);
		this.lblXIn.TabIndex = 11;
		this.lblXIn.Text = "Longitude (°):";
		this.lblXIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.lblXIn.Click += new System.EventHandler(this.lblXIn_Click);
		// 
		// rdbFootIn
		// 
		this.rdbFootIn.AutoSize = true;
		this.rdbFootIn.Location = new System.Drawing.Point(281, 53);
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
		this.rdbMeterIn.Location = new System.Drawing.Point(191, 53);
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
		this.label3.Location = new System.Drawing.Point(55, 51);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(47, 23);
		this.label3.TabIndex = 5;
		this.label3.Text = "Input:";
		this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label3.Click += new System.EventHandler(this.label3_Click);
		// 
		// cbxCoordSysIn
		// 
		this.cbxCoordSysIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.cbxCoordSysIn.FormattingEnabled = true;
		this.cbxCoordSysIn.Location = new System.Drawing.Point(105, 22);
		this.cbxCoordSysIn.Name = "cbxCoordSysIn";
		this.cbxCoordSysIn.Size = new System.Drawing.Size(277, 23);
		this.cbxCoordSysIn.TabIndex = 2;
		// 
		// label1
		// 
		this.label1.Location = new System.Drawing.Point(7, 22);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(95, 23);
		this.label1.TabIndex = 1;
		this.label1.Text = "System:";
		this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label1.Click += new System.EventHandler(this.label1_Click);
		// 
		// grpCoordinateTo
		// 
		this.grpCoordinateTo.Controls.Add(this.cbxZoneOut);
		this.grpCoordinateTo.Controls.Add(this.txtAltOut);
		this.grpCoordinateTo.Controls.Add(this.lblAltitudeOut);
		this.grpCoordinateTo.Controls.Add(this.txtLatOut);
		this.grpCoordinateTo.Controls.Add(this.txtLonOut);
		this.grpCoordinateTo.Controls.Add(this.txtScaleOut);
		this.grpCoordinateTo.Controls.Add(this.label12);
		this.grpCoordinateTo.Controls.Add(this.label13);
		this.grpCoordinateTo.Controls.Add(this.label14);
		this.grpCoordinateTo.Controls.Add(this.txtMeridianOut);
		this.grpCoordinateTo.Controls.Add(this.label15);
		this.grpCoordinateTo.Controls.Add(this.label16);
		this.grpCoordinateTo.Controls.Add(this.txtYOut);
		this.grpCoordinateTo.Controls.Add(this.lblYOut);
		this.grpCoordinateTo.Controls.Add(this.txtXOut);
		this.grpCoordinateTo.Controls.Add(this.lblXOut);
		this.grpCoordinateTo.Controls.Add(this.rdbFootOut);
		this.grpCoordinateTo.Controls.Add(this.rdbMeterOut);
		this.grpCoordinateTo.Controls.Add(this.rdbDegOut);
		this.grpCoordinateTo.Controls.Add(this.label11);
		this.grpCoordinateTo.Controls.Add(this.cbxCoordSysOut);
		this.grpCoordinateTo.Controls.Add(this.label2);
		this.grpCoordinateTo.Location = new System.Drawing.Point(14, 195);
		this.grpCoordinateTo.Name = "grpCoordinateTo";
		this.grpCoordinateTo.Size = new System.Drawing.Size(595, 175);
		this.grpCoordinateTo.TabIndex = 2;
		this.grpCoordinateTo.TabStop = false;
		this.grpCoordinateTo.Text = "Convert to Coordinate System";
		// 
		// cbxZoneOut
		// 
		this.cbxZoneOut.FormattingEnabled = true;
		this.cbxZoneOut.Location = new System.Drawing.Point(506, 22);
		this.cbxZoneOut.Name = "cbxZoneOut";
		this.cbxZoneOut.Size = new System.Drawing.Size(81, 23);
		this.cbxZoneOut.TabIndex = 4;
		this.cbxZoneOut.SelectedIndexChanged += new System.EventHandler(this.cbxZoneOut_SelectedIndexChanged);
		// 
		// txtAltOut
		// 
		this.txtAltOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtAltOut.Location = new System.Drawing.Point(105, 141);
		this.txtAltOut.Name = "txtAltOut";
		this.txtAltOut.ReadOnly = true;
		this.txtAltOut.Size = new System.Drawing.Size(82, 23);
		this.txtAltOut.TabIndex = 20;
		this.txtAltOut.Text = "0";
		this.txtAltOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		// 
		// lblAltitudeOut
		// 
		this.lblAltitudeOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.lblAltitudeOut.Location = new System.Drawing.Point(7, 141);
		this.lblAltitudeOut.Name = "lblAltitudeOut";
		this.lblAltitudeOut.Size = new System.Drawing.Size(95, 23);
		this.lblAltitudeOut.TabIndex = 19;
		this.lblAltitudeOut.Text = "Altitude (m):";
		this.lblAltitudeOut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.lblAltitudeOut.Click += new System.EventHandler(this.lblAltitudeOut_Click);
		// 
		// txtLatOut
		// 
		this.txtLatOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtLatOut.Location = new System.Drawing.Point(471, 112);
		this.txtLatOut.Name = "txtLatOut";
		this.txtLatOut.ReadOnly = true;
		this.txtLatOut.Size = new System.Drawing.Size(116, 23);
		this.txtLatOut.TabIndex = 18;
		this.txtLatOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// 
		// txtLonOut
		// 
		this.txtLonOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtLonOut.Location = new System.Drawing.Point(471, 82);
		this.txtLonOut.Name = "txtLonOut";
		this.txtLonOut.ReadOnly = true;
		this.txtLonOut.Size = new System.Drawing.Size(116, 23);
		this.txtLonOut.TabIndex = 14;
		this.txtLonOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// 
		// txtScaleOut
		// 
		this.txtScaleOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtScaleOut.Location = new System.Drawing.Point(505, 141);
		this.txtScaleOut.Name = "txtScaleOut";
		this.txtScaleOut.Size = new System.Drawing.Size(82, 23);
		this.txtScaleOut.TabIndex = 22;
		this.txtScaleOut.Text = "0.9996";
		this.txtScaleOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		// 
		// label12
		// 
		this.label12.Location = new System.Drawing.Point(373, 141);
		this.label12.Name = "label12";
		this.label12.Size = new System.Drawing.Size(126, 23);
		this.label12.TabIndex = 21;
		this.label12.Text = "Scale Factor:";
		this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// label13
		// 
		this.label13.Location = new System.Drawing.Point(342, 112);
		this.label13.Name = "label13";
		this.label13.Size = new System.Drawing.Size(126, 23);
		this.label13.TabIndex = 17;
		this.label13.Text = "Latitude:";
		this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label13.Click += new System.EventHandler(this.label13_Click);
		// 
		// label14
		// 
		this.label14.Location = new System.Drawing.Point(342, 82);
		this.label14.Name = "label14";
		this.label14.Size = new System.Drawing.Size(126, 23);
		this.label14.TabIndex = 13;
		this.label14.Text = "Longitude:";
		this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label14.Click += new System.EventHandler(this.label14_Click);
		// 
		// txtMeridianOut
		// 
		this.txtMeridianOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtMeridianOut.Location = new System.Drawing.Point(505, 52);
		this.txtMeridianOut.Name = "txtMeridianOut";
		this.txtMeridianOut.Size = new System.Drawing.Size(82, 23);
		this.txtMeridianOut.TabIndex = 10;
		this.txtMeridianOut.Text = "105";
		this.txtMeridianOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		// 
		// label15
		// 
		this.label15.Location = new System.Drawing.Point(373, 52);
		this.label15.Name = "label15";
		this.label15.Size = new System.Drawing.Size(126, 23);
		this.label15.TabIndex = 9;
		this.label15.Text = "Central Meridian:";
		this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label15.Click += new System.EventHandler(this.label15_Click);
		// 
		// label16
		// 
		this.label16.Location = new System.Drawing.Point(392, 22);
		this.label16.Name = "label16";
		this.label16.Size = new System.Drawing.Size(107, 23);
		this.label16.TabIndex = 3;
		this.label16.Text = "UTM Zone:";
		this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label16.Click += new System.EventHandler(this.label16_Click);
		// 
		// txtYOut
		// 
		this.txtYOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtYOut.Location = new System.Drawing.Point(105, 112);
		this.txtYOut.Name = "txtYOut";
		this.txtYOut.ReadOnly = true;
		this.txtYOut.Size = new System.Drawing.Size(205, 23);
		this.txtYOut.TabIndex = 16;
		// 
		// lblYOut
		// 
		this.lblYOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.lblYOut.Location = new System.Drawing.Point(7, 112);
		this.lblYOut.Name = "lblYOut";
		this.lblYOut.Size = new System.Drawing.Size(95, 23);
		this.lblYOut.TabIndex = 15;
		this.lblYOut.Text = "Y (m):";
		this.lblYOut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// txtXOut
		// 
		this.txtXOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.txtXOut.Location = new System.Drawing.Point(105, 82);
		this.txtXOut.Name = "txtXOut";
		this.txtXOut.ReadOnly = true;
		this.txtXOut.Size = new System.Drawing.Size(205, 23);
		this.txtXOut.TabIndex = 12;
		// 
		// lblXOut
		// 
		this.lblXOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.lblXOut.Location = new System.Drawing.Point(7, 82);
		this.lblXOut.Name = "lblXOut";
		this.lblXOut.Size = new System.Drawing.Size(95, 23);
		this.lblXOut.TabIndex = 11;
		this.lblXOut.Text = "X (m):";
		this.lblXOut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// rdbFootOut
		// 
		this.rdbFootOut.AutoSize = true;
		this.rdbFootOut.Location = new System.Drawing.Point(281, 52);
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
		this.rdbMeterOut.Location = new System.Drawing.Point(191, 52);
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
		this.rdbDegOut.Location = new System.Drawing.Point(105, 52);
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
		this.label11.Location = new System.Drawing.Point(7, 50);
		this.label11.Name = "label11";
		this.label11.Size = new System.Drawing.Size(95, 23);
		this.label11.TabIndex = 5;
		this.label11.Text = "Units:";
		this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label11.Click += new System.EventHandler(this.label11_Click);
		// 
		// cbxCoordSysOut
		// 
		this.cbxCoordSysOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.cbxCoordSysOut.FormattingEnabled = true;
		this.cbxCoordSysOut.Location = new System.Drawing.Point(105, 22);
		this.cbxCoordSysOut.Name = "cbxCoordSysOut";
		this.cbxCoordSysOut.Size = new System.Drawing.Size(277, 23);
		this.cbxCoordSysOut.TabIndex = 2;
		// 
		// label2
		// 
		this.label2.Location = new System.Drawing.Point(7, 22);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(95, 23);
		this.label2.TabIndex = 1;
		this.label2.Text = "System:";
		this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label2.Click += new System.EventHandler(this.label2_Click);
		// 
		// btnConvert
		// 
		this.btnConvert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
		this.btnConvert.Location = new System.Drawing.Point(161, 377);
		this.btnConvert.Name = "btnConvert";
		this.btnConvert.Size = new System.Drawing.Size(87, 27);
		this.btnConvert.TabIndex = 3;
		this.btnConvert.Text = "Convert";
		this.btnConvert.UseVisualStyleBackColor = true;
		this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
		// 
		// btnClose
		// 
		this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
		this.btnClose.Location = new System.Drawing.Point(309, 377);
		this.btnClose.Name = "btnClose";
		this.btnClose.Size = new System.Drawing.Size(87, 27);
		this.btnClose.TabIndex = 4;
		this.btnClose.Text = "Close";
		this.btnClose.UseVisualStyleBackColor = true;
		this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
		// 
		// frmHorizontal_Coordinate_Converter
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(623, 412);
		this.Controls.Add(this.btnClose);
		this.Controls.Add(this.btnConvert);
		this.Controls.Add(this.grpCoordinateTo);
		this.Controls.Add(this.grpCoordinateFrom);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmHorizontal_Coordinate_Converter";
		this.Text = "Horizontal Coordinate Converter";
		this.Load += new System.EventHandler(this.frm_CoordConvert_Load);
		this.grpCoordinateFrom.ResumeLayout(false);
		this.grpCoordinateFrom.PerformLayout();
		this.grpCoordinateTo.ResumeLayout(false);
		this.grpCoordinateTo.PerformLayout();
		this.ResumeLayout(false);
	}

	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.GroupBox grpCoordinateFrom;

	private System.Windows.Forms.TextBox txtScaleIn;

	private System.Windows.Forms.Label label10;

	private System.Windows.Forms.Label label8;

	private System.Windows.Forms.Label label9;

	private System.Windows.Forms.TextBox txtMeridianIn;

	private System.Windows.Forms.Label label7;

	private System.Windows.Forms.Label label6;

	private System.Windows.Forms.TextBox txtYin;

	private System.Windows.Forms.Label lblYIn;

	private System.Windows.Forms.TextBox txtXIn;

	private System.Windows.Forms.Label lblXIn;

	private System.Windows.Forms.RadioButton rdbFootIn;

	private System.Windows.Forms.RadioButton rdbMeterIn;

	private System.Windows.Forms.RadioButton rdbDegIn;

	private System.Windows.Forms.Label label3;

	private System.Windows.Forms.ComboBox cbxCoordSysIn;

	private System.Windows.Forms.Label label1;

	private System.Windows.Forms.GroupBox grpCoordinateTo;

	private System.Windows.Forms.TextBox txtScaleOut;

	private System.Windows.Forms.Label label12;

	private System.Windows.Forms.Label label13;

	private System.Windows.Forms.Label label14;

	private System.Windows.Forms.TextBox txtMeridianOut;

	private System.Windows.Forms.Label label15;

	private System.Windows.Forms.Label label16;

	private System.Windows.Forms.TextBox txtYOut;

	private System.Windows.Forms.Label lblYOut;

	private System.Windows.Forms.TextBox txtXOut;

	private System.Windows.Forms.Label lblXOut;

	private System.Windows.Forms.RadioButton rdbFootOut;

	private System.Windows.Forms.RadioButton rdbMeterOut;

	private System.Windows.Forms.RadioButton rdbDegOut;

	private System.Windows.Forms.Label label11;

	private System.Windows.Forms.ComboBox cbxCoordSysOut;

	private System.Windows.Forms.Label label2;

	private System.Windows.Forms.Button btnConvert;

	private System.Windows.Forms.Button btnClose;

	private System.Windows.Forms.TextBox txtLatOut;

	private System.Windows.Forms.TextBox txtLonOut;

	private System.Windows.Forms.TextBox txtAltIn;

	private System.Windows.Forms.Label lblAltitudeIn;

	private System.Windows.Forms.TextBox txtAltOut;

	private System.Windows.Forms.Label lblAltitudeOut;

	/// <summary>
	/// Sixty entries; index i stands for zone i + 1.
	/// </summary>
	private System.Windows.Forms.ComboBox cbxZoneIn;

	private System.Windows.Forms.ComboBox cbxZoneOut;

	/// <summary>
	/// Read-only echo of the parsed input latitude, written by txtYin_TextChanged and
	/// btnConvert_Click.
	/// </summary>
	private System.Windows.Forms.TextBox txtLatIn;

	/// <summary>
	/// Read-only echo of the parsed input longitude, written by txtXIn_TextChanged and
	/// btnConvert_Click.
	/// </summary>
	private System.Windows.Forms.TextBox txtLonIn;
}
