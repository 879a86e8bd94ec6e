/*
 * Loads a DemLayer's settings into the dialog's controls through ShowValues, which the constructor
 * calls, and writes them back through GetValues when OK is clicked; that write-back then rebuilds
 * the texture and redraws the layer. Check-box and radio handlers only show, hide or enable
 * controls and refill text fields. The coordinate system waits in two fields until GetValues
 * applies it. The overlay Browse, Convert Height and Flip North-South buttons act on the layer at
 * once, so their effects stay even if the dialog is cancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using System.Drawing.Drawing2D;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Graphics;
using ProjNet.CoordinateSystems;

namespace EVRALIX.Common.ViewLayers.Settings
{
    public partial class frmDemOptions : Form
    {
        /// <summary>
        /// The layer being edited; ShowValues and GetValues return without doing anything when it
        /// is null.
        /// </summary>
        DemLayer _layer;

        /// <summary>
        /// Pending coordinate system and its display text. They start from the layer, are replaced
        /// by Define or Convert, and are applied in GetValues only when _coordSys is not null.
        /// </summary>
        CoordinateSystem _coordSys;
        string _coordSysInfo;
        public frmDemOptions(DemLayer layer)
        {
            // Controls must exist before ShowValues fills them.
            InitializeComponent();
            _layer = layer;
            ShowValues();
            // Only the caption changes; the radio's Tag stays "2", which is the ViewMode it maps
            // to.
            rdbHillShade.Text = "Smooth";
        }

        public void ShowValues()
        {
            if (_layer == null)
                return;
            _coordSys = _layer.CoordSys;
            // Stored info text wins; when it is empty, the system's WKT is used, and with no
            // system either the text is "".
            _coordSysInfo = string.IsNullOrEmpty(_layer.CoordSysInfo) ? (_coordSys != null ? _coordSys.WKT : "") : _layer.CoordSysInfo;
 
            txtName.Text = _layer.Name;
            chkVisible.Checked = _layer.IsVisible;
            chkHillshade.Checked = _layer.IsShadedRelief;
            chkShowLegend.Checked = _layer.IsLegendOn;

            chkAutoRange.Checked = _layer.ColorRamp.IsAuto;
            chkReverse.Checked = _layer.ColorRamp.IsReverse;
            cbxUnder.Color = _layer.ColorRamp.UnderColor;
            cbxOver.Color = _layer.ColorRamp.OverColor;
            // The track bar range is 0 to 255, so the stored opacity has to fit that range or the
            // assignment throws.
            trackBarOpacity.Value = (int)_layer.ColorRamp.Opacity;

            chkRaster.Checked = _layer.IsVector;
            cbxColorRamp.ColorRamp = _layer.ColorRamp;
            chkSingleColor.Checked = (_layer.ColorRamp.Type == ColorFillStyle.SingleColor);
            cbxColor.Color = _layer.ColorRamp.SingleColor;

            txtVScale.Text = _layer.Factor.ToString();
            txtDatum.Text = _layer.Datum.ToString();
            txtSinkFactor.Text = _layer.SinkFactor.ToString();
            txtSinkOffset.Text = _layer.SinkOffset.ToString();

            chkSink.Checked = _layer.UseSink;
            chkFlipY.Checked = _layer.FlipY;

            chkOverlay.Checked = _layer.UseOverlay;
            txtOverlay.Text = _layer.FileOverlay;

            txtFormat.Text = _layer.LabelFormat;

            // ViewMode 0, 1 and 2 check Points, Fill and Smooth; any other value leaves all three
            // unchecked, and GetValues then stores 1.
            rdbPoints.Checked = (_layer.ViewMode == 0);
            rdbCellShade.Checked = (_layer.ViewMode == 1);
            rdbHillShade.Checked = (_layer.ViewMode == 2);
            // The spinners show cells skipped, which is the step minus one: StepX 3 appears as 2,
            // and StepX 1 as 0.
            nudSkipX.Value = _layer.StepX - 1;
            nudSkipY.Value = _layer.StepY - 1;

            txtCoordSys.Text = _coordSysInfo;
            // Setting Checked raises CheckedChanged only when the value changes, so the handlers
            // are run here directly to sync visibility and enabled state; the auto-range handler
            // is also what fills the min and max boxes.
            chkSingleColor_CheckedChanged(null, null);
            chkAutoRange_CheckedChanged(null, null);

            chkSink_CheckedChanged(null, null);
            ShowInfo();

            // The 3D options are hidden for non-3D layers, but GetValues still writes their values
            // back.
            if (!_layer.IsView3D)
                groupBox2.Visible = false;
        }

        public void GetValues()
        {
            if (_layer == null)
                return;
            _layer.Name = txtName.Text;
            _layer.IsVisible = chkVisible.Checked;
            _layer.IsShadedRelief = chkHillshade.Checked;
            _layer.IsLegendOn = chkShowLegend.Checked;

            _layer.IsVector = chkRaster.Checked;

            // Each field is changed only when its text parses as a float under the current
            // culture; text such as "abc" leaves the old value in place.
            float v = 1;
            if (float.TryParse(txtVScale.Text, out v))
                _layer.Factor = v;

            if (float.TryParse(txtDatum.Text, out v))
                _layer.Datum = v;

            if (float.TryParse(txtSinkFactor.Text, out v))
                _layer.SinkFactor = v;

            if (float.TryParse(txtSinkOffset.Text, out v))
                _layer.SinkOffset = v;
            // Shows the stored datum again, so rejected text reverts to the value that was kept.
            txtDatum.Text = _layer.Datum.ToString();
            _layer.FlipY = chkFlipY.Checked;

            // Points gives 0 and Smooth gives 2; Fill, or no selection, gives 1.
            if (rdbPoints.Checked)
                _layer.ViewMode = 0;
            else if (rdbHillShade.Checked)
                _layer.ViewMode = 2;
            else
                _layer.ViewMode = 1;

            // Inverse of the display mapping: a skip of 2 becomes a step of 3.
            _layer.StepX = (int)nudSkipX.Value + 1;
            _layer.StepY = (int)nudSkipY.Value + 1;

            _layer.UseSink = chkSink.Checked;
            _layer.UseOverlay = chkOverlay.Checked;
            _layer.FileOverlay = txtOverlay.Text;

            // The selected ramp object becomes the layer's ramp, and the lines below then set its
            // flags, colors, opacity and type on that object.
            _layer.ColorRamp = (ColorRamp)cbxColorRamp.SelectedItem;
            _layer.ColorRamp.IsAuto = chkAutoRange.Checked;
            _layer.ColorRamp.IsReverse = chkReverse.Checked;
            _layer.ColorRamp.UnderColor = cbxUnder.Color;
            _layer.ColorRamp.OverColor = cbxOver.Color;
            byte opaque = (byte)trackBarOpacity.Value;
            _layer.ColorRamp.Opacity = opaque;
            _layer.ColorRamp.Type = chkSingleColor.Checked ? ColorFillStyle.SingleColor : ColorFillStyle.Gradient;
            _layer.ColorRamp.SingleColor = cbxColor.Color;

            _layer.LabelFormat = txtFormat.Text;
 
            // Min. and Max. Values
            float min = _layer.Zmin;
            float max = _layer.Zmax;
            // With the automatic range on, the limits are the layer's Zmin and Zmax; otherwise
            // both boxes are parsed, with those Z values passed to ParseFlt as its second
            // argument.
            if (!chkAutoRange.Checked)
            {
                min = Utilities.ParseFlt(txtMinVal.Text, min);
                max = Utilities.ParseFlt(txtMaxVal.Text, max);
            }
            // The ramp is fully configured before the texture is rebuilt and the layer redrawn, so
            // rendering uses the new settings.
            _layer.ColorRamp.SetLimits(min, max);
            _layer.LoadTexture();
            _layer.ReDraw();
            if (_coordSys != null)
            {
                _layer.SetCoordSys(_coordSys, false);
                _layer.CoordSysInfo = _coordSysInfo;
            }
        }

        /// <summary>
        /// Resets the under and over colors from the ends of the selected ramp's blend. With 3
        /// colors and no reverse, under is Colors[0] and over is Colors[2]; reverse swaps them. Any
        /// colors the user picked by hand are overwritten each time.
        /// </summary>
        private void UpdateUnderOverColors()
        {
            ColorRamp cr = cbxColorRamp.SelectedItem as ColorRamp;
            if (cr != null)
            {
                ColorBlend cb = cr.ColorBlend;
                if (cb != null)
                {
                    if (cb.Colors.Length > 0)
                    {
                        int n = cr.ColorBlend.Colors.Length;
                        cbxUnder.Color = (chkReverse.Checked) ? cr.ColorBlend.Colors[n - 1] : cr.ColorBlend.Colors[0];
                        cbxOver.Color = (chkReverse.Checked) ? cr.ColorBlend.Colors[0] : cr.ColorBlend.Colors[n - 1];
                    }
                }
            }
        }

        private void cbxColorRamp_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUnderOverColors();
        }

        private void chkReverse_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUnderOverColors();
        }

        /// <summary>
        /// Single-color mode hides every ramp and range control and shows only the one color
        /// picker; clearing the box does the opposite.
        /// </summary>
        private void chkSingleColor_CheckedChanged(object sender, EventArgs e)
        {
            bool cond = chkSingleColor.Checked;
            label3.Visible = !cond;
            txtMinVal.Visible = !cond;
            label4.Visible = !cond;
            txtMaxVal.Visible = !cond;
            chkAutoRange.Visible = !cond;
            label2.Visible = !cond;
            cbxColorRamp.Visible = !cond;
            chkReverse.Visible = !cond;
            label7.Visible = !cond;
            cbxUnder.Visible = !cond;
            label8.Visible = !cond;
            cbxOver.Visible = !cond;

            label9.Visible = cond;
            cbxColor.Visible = cond;
        }

        /// <summary>
        /// Automatic mode shows the layer's data range and locks both boxes; manual mode shows the
        /// ramp's stored limits. Both use four decimals, so 12.5 appears as "12.5000".
        /// </summary>
        private void chkAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            txtMinVal.Enabled = !chkAutoRange.Checked;
            txtMaxVal.Enabled = !chkAutoRange.Checked;
            if (chkAutoRange.Checked)
            {
                
                txtMinVal.Text = _layer.Zmin.ToString("F4");
                txtMaxVal.Text = _layer.Zmax.ToString("F4");
            }
            else
            {
                txtMinVal.Text = _layer.ColorRamp.MinValue.ToString("F4");
                txtMaxVal.Text = _layer.ColorRamp.MaxValue.ToString("F4");
            }
        }

        /// <summary>
        /// Rebuilds the table on every call; ListView.Clear removes columns as well as items, so
        /// the columns are added again. Horizontal units are degrees for lat/lon layers and metres
        /// otherwise, while Z is always labelled in metres.
        /// </summary>
        private void ShowInfo()
        {
            listViewInfo.View = View.Details;
            listViewInfo.GridLines = true;
            listViewInfo.FullRowSelect = true;
            listViewInfo.Clear();
            listViewInfo.Columns.Add("Parameters", 170);
            listViewInfo.Columns.Add("Value", 200);

            string[] str = new string[3];
            ListViewItem item;
          
            string d = (_layer.IsLatLon) ? "deg." : "m";
            str[0] = "DEM Size";
            str[1] = string.Format("{0} × {1}", _layer.NX, _layer.NY);
            item = new ListViewItem(str);
            listViewInfo.Items.Add(item);

            str[0] = string.Format("Cell Size ({0})", d);
            str[1] = string.Format("{0} × {1}", _layer.DX, _layer.DY);
            item = new ListViewItem(str);
            listViewInfo.Items.Add(item);

            str[0] = string.Format("X Range ({0})", d);
            str[1] = string.Format("{0} - {1}", _layer.Xmin, _layer.Xmax);
            item = new ListViewItem(str);
            listViewInfo.Items.Add(item);

            str[0] = string.Format("Y Range ({0})", d);
            str[1] = string.Format("{0} - {1}", _layer.Ymin, _layer.Ymax);
            item = new ListViewItem(str);
            listViewInfo.Items.Add(item);

            str[0] = "Z Range (m)";
            str[1] = string.Format("{0:F3} - {1:F3}", _layer.Zmin, _layer.Zmax);
            item = new ListViewItem(str);
            listViewInfo.Items.Add(item);
        }

        /// <summary>
        /// The designer gives OK the result DialogResult.OK, so the form closes after this
        /// write-back. Cancel has no handler and writes nothing.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetValues();
        }

        private void chkOverlay_CheckedChanged(object sender, EventArgs e)
        {
            txtOverlay.Enabled = chkOverlay.Checked;
            btnOverlay.Enabled = chkOverlay.Checked;
        }

        private void chkSink_CheckedChanged(object sender, EventArgs e)
        {
            txtSinkFactor.Enabled = chkSink.Checked;
            txtSinkOffset.Enabled = chkSink.Checked;
        }

        private void btnOverlay_Click(object sender, EventArgs e)
        {
            // Lists world-file extensions. The chosen image is loaded and applied to the layer's
            // texture right away, before OK is clicked.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Title = "Open Overlay Image";
            openFileDialog1.Filter = "Georeferenced Images|*.geo;*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                RasterLayer image = new RasterLayer(_layer.Viewer, false);
                image.LoadFromFile(openFileDialog1.FileName, null);
                _layer.UpdateTexture(image);
                txtOverlay.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// The conversion dialog works on the layer itself; on success the range boxes are
        /// refreshed only in automatic mode, and the info table is always rebuilt.
        /// </summary>
        private void btnConvert_Click(object sender, EventArgs e)
        {
            frmConvertDemHeight frm = new frmConvertDemHeight(_layer);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (chkAutoRange.Checked)
                {
                    txtMinVal.Text = _layer.Zmin.ToString("F4");
                    txtMaxVal.Text = _layer.Zmax.ToString("F4");
                }
                ShowInfo();
            }
        }

        /// <summary>
        /// Flips the layer's data immediately, separate from chkFlipY and from OK, with a wait
        /// cursor shown while it runs.
        /// </summary>
        private void btnFlipY_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (_layer != null)
                _layer.FlipNorthSouth();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Opens the format dialog with the current format and centres it on this form; the text
        /// changes only when that dialog returns OK.
        /// </summary>
        private void btnNumberFormat_Click(object sender, EventArgs e)
        {
            frmNumFormat frm = new frmNumFormat(txtFormat.Text, false);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                txtFormat.Text = frm.Format;
            }
        }

        /// <summary>
        /// Shared by all three view-mode radios: the skip spinners are enabled for Points and
        /// Smooth and disabled for Fill.
        /// </summary>
        private void rdbPoints_CheckedChanged(object sender, EventArgs e)
        {
            nudSkipX.Enabled = !rdbCellShade.Checked;
            nudSkipY.Enabled = !rdbCellShade.Checked;
        }

        /// <summary>
        /// On success, the pending coordinate state and its text are read back from the layer,
        /// exactly as Convert does below.
        /// </summary>
        private void btnDefine_Click(object sender, EventArgs e)
        {
            if (_layer.DefineCoordinateSystemClick())
            {
                _coordSys = _layer.CoordSys;
                _coordSysInfo = _layer.CoordSysInfo;
                txtCoordSys.Text = _coordSysInfo;
            }
        }

        private void btnConvertTo_Click(object sender, EventArgs e)
        {
            if (_layer.ConvertCoordinatesClick())
            {
                _coordSys = _layer.CoordSys;
                _coordSysInfo = _layer.CoordSysInfo;
                txtCoordSys.Text = _coordSysInfo;
            }
        }
    }
}
