/*
 * Lets the user edit the display settings of an EE_Vector2D layer in a modal dialog. ShowValues
 * copies the layer's name, visibility, color ramp, scale, skip counts, formats and location mode
 * into the controls when the form is built, and GetValues writes them back when OK is clicked.
 * GetValues changes the layer in place, then SetLocations rebuilds the vector locations before
 * Update2DH and ReDraw refresh the view. The radio-button and checkbox handlers only show, hide,
 * relabel or refill controls, so values typed into the form reach the layer only through
 * GetValues. The scale-factor box is converted to and from the layer's Scale through m_length, a
 * pixels-per-inch value. Side buttons export centroid or regular-point location files, pick a
 * location file, or open the vector style and number-format dialogs.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OpenTK;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class frmVector2DOptions : Form
    {
        #region Fields
        /// <summary>
        /// m_length is pixels per inch: 96 until the constructor replaces it with the screen DPI,
        /// and the sample panel's Paint handler overwrites it again with its Graphics DpiX.
        /// m_velocity holds the scale factor shown in txtScaleFactor.
        /// </summary>
        private float m_length = 96, m_velocity = 1f;
        /// <summary>
        /// The layer being edited. GetValues writes straight into it, and the export and style
        /// buttons act on it directly.
        /// </summary>
        private EE_Vector2D m_layer;
        /// <summary>
        /// Path of the chosen vector location file. It is read from the layer in ShowValues,
        /// changed by the Select button, and written back to the layer only in GetValues.
        /// </summary>
        private string m_loc_file = "";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private System.Windows.Forms.CheckBox chkAutoRange;
        private System.Windows.Forms.TextBox txtMinVal;
        private System.Windows.Forms.Label lblMinVal;
        private System.Windows.Forms.TextBox txtMaxVal;
        private System.Windows.Forms.Label lblMaxVal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rdbOneColor;
        private System.Windows.Forms.RadioButton rdbColorRamp;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtColor;
        private EVRALIX.Common.Graphics.Controls.ColorRampComboBox colorRampComboBox1;
        private System.Windows.Forms.CheckBox chkReverse;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtScaleFactor;
        private System.Windows.Forms.GroupBox grpGeneralSettings;
        private System.Windows.Forms.GroupBox grpScale;
        private System.Windows.Forms.GroupBox grpVectorColorAndLineSetting;
        private System.Windows.Forms.Panel pnlVectorArrowSample;
        private System.Windows.Forms.GroupBox grpSkipping;
        private System.Windows.Forms.TextBox txtSkipJ;
        private System.Windows.Forms.TextBox txtSkipI;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnSpace;
        private EVRALIX.Common.Graphics.Controls.ColorRampComboBox cbxColorRamp;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.GroupBox grpVelocityMagnitudeLabels;
        private System.Windows.Forms.TextBox txtLabelFormat;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox chkLabelMag;
        private System.Windows.Forms.Button btnLabelOptions;
        private System.Windows.Forms.Label lblScale;
        private System.Windows.Forms.RadioButton rdbFile;
        private System.Windows.Forms.RadioButton rdbRegular;
        private System.Windows.Forms.RadioButton rdbCentroid;
        private System.Windows.Forms.ComboBox cboLegendType;
        private System.Windows.Forms.Button btnNumberFormat;
        private System.Windows.Forms.TextBox txtSkipK;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox chkScaleVectors;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnLegendFormat;
        private System.Windows.Forms.TextBox txtFormat;
        private System.Windows.Forms.Label label8;
        #endregion

        #region Constructor and Initialize
        /// <summary>
        /// InitializeComponent must run first, because every later step reads or sets controls it
        /// creates. ShowValues then fills them from the layer, and HideMagnitudeLabels runs last so
        /// the form shrinks after all values are in place.
        /// </summary>
        public frmVector2DOptions(EE_Vector2D layer)
        {
            InitializeComponent();
            uint dpiX = 0, dpiY = 0;
            // m_length becomes the primary screen's effective horizontal DPI. ShowValues uses it
            // right away to convert the layer's Scale into the scale factor.
            Screen.PrimaryScreen.GetDpi(DpiType.Effective, out dpiX, out dpiY);
            m_length = dpiX;

            m_layer = layer;

            // In 3D the magnitude-label group is disabled and the caption changes, but
            // HideMagnitudeLabels below hides that group in both 2D and 3D.
            if (m_layer.IsView3D)
            {
                grpVelocityMagnitudeLabels.Enabled = false;
                Text = "Vector3D Layer Properties";
            }
            SetToolTips();
            ShowValues();
            HideMagnitudeLabels();
        }

        /// <summary>
        /// Hides the velocity-magnitude group, moves OK and Cancel up to its top edge, and reduces
        /// the form height by the group's height so no gap is left.
        /// </summary>
        private void HideMagnitudeLabels()
        {
            grpVelocityMagnitudeLabels.Visible = false;
            btnOK.Top = grpVelocityMagnitudeLabels.Top;
            btnCancel.Top = grpVelocityMagnitudeLabels.Top;
            Height -= grpVelocityMagnitudeLabels.Height;
        }
        #endregion


        /// <summary>
        /// Forces the sample panel to repaint, so the arrow is drawn with the layer's current style
        /// once the form is shown.
        /// </summary>
        private void frm_Vector2DProperties_Load(object sender, EventArgs e)
        {
            pnlVectorArrowSample.Invalidate();
        }

        private double VectorScale(double scale)
        {
            return 100d * (m_length / 2.54) / scale;
        }

        /// <summary>
        /// Fills every control from m_layer and does nothing if it is null. Several assignments
        /// raise CheckedChanged handlers, which refill some boxes, so the order of steps matters.
        /// </summary>
        public void ShowValues()
        {
            if (m_layer != null)
            {
                m_loc_file = m_layer.VelMapFile;
                txtName.Text = m_layer.Name;
                chkVisible.Checked = m_layer.IsVisible;
                chkShowLegend.Checked = m_layer.IsLegendOn;
                chkAutoRange.Checked = m_layer.ColorRamp.IsAuto;
                chkReverse.Checked = m_layer.ColorRamp.IsReverse;

                if (m_layer.Parameter != null && m_layer.Parameter.ID == Parameters.Bed_LoadVector)
                {
                    lblScale.Text = "(g/s)";
                }

                // Example with m_length 96: in fixed-length mode a Scale of 192 shows 192/96 =
                // 2.0000; otherwise a Scale of 48 shows 96/48 = 2.0000. A Scale below 1E-9 shows 1
                // in both modes.
                if (m_layer.isFixedLegth) //scale vector shape
                {
                    m_velocity = m_layer.Scale < 1E-9 ? 1 : m_layer.Scale / m_length;
                }
                else
                {
                    m_velocity = m_layer.Scale < 1E-9 ? 1 : m_length / m_layer.Scale;
                }
                txtScaleFactor.Text = m_velocity.ToString("F4");
               
                txtMinVal.Text = m_layer.ColorRamp.MinValue.ToString("F4");
                txtMaxVal.Text = m_layer.ColorRamp.MaxValue.ToString("F4");

                txtSkipI.Text = m_layer.SkipI.ToString();
                txtSkipJ.Text = m_layer.SkipJ.ToString();
                txtSkipK.Text = m_layer.SkipK.ToString();

                // Alpha is forced to 255, so the swatch is always opaque whatever alpha the line
                // color has.
                txtColor.BackColor = Color.FromArgb(255, m_layer.LineStyle.Color);

                // If UseRamp is false, this leaves the default Single Color button checked.
                // Toggling either color button runs rdbTransparent_CheckedChanged, which swaps the
                // visible color controls.
                rdbColorRamp.Checked = m_layer.UseRamp;
                cbxColorRamp.ColorRamp = m_layer.ColorRamp;

                // labels
                chkLabelMag.Checked = m_layer.IsLabeled;
                txtFormat.Text = m_layer.Format;
                txtLabelFormat.Text = m_layer.LabelFormat;
                // The combo holds "Vector scale" and "Color ramp", so LegendType must be -1, 0 or
                // 1. Any other value makes SelectedIndex throw.
                cboLegendType.SelectedIndex = m_layer.LegendType;

                // scale
                chkScaleVectors.Checked = !m_layer.isFixedLegth;

                // VelMapOpt 0, 1 and 2 match the Tags of the centroid, regular and file buttons.
                // Checking a button runs rdbGrid_CheckedChanged only if its state actually
                // changes; that handler relabels the boxes and may overwrite the skip values set
                // above with the delta values. Other VelMapOpt values check no button.
                switch (m_layer.VelMapOpt)
                {
                    case 0:
                        rdbCentroid.Checked = true;
                        break;
                    case 1:
                        rdbRegular.Checked = true;
                        break;
                    case 2:
                        rdbFile.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the controls back into m_layer. It is called from the OK click before the form
        /// closes with DialogResult.OK; Cancel never calls it.
        /// </summary>
        private void GetValues()
        {
            if (m_layer != null)
            {
                m_layer.VelMapFile = m_loc_file;
                m_layer.IsUserChanged = true;
                m_layer.Name = txtName.Text;
                m_layer.IsVisible = chkVisible.Checked;
                m_layer.IsLegendOn = chkShowLegend.Checked;
                m_layer.ColorRamp.IsAuto = chkAutoRange.Checked;
                m_layer.ColorRamp.IsReverse = chkReverse.Checked;
                m_layer.Format = txtFormat.Text;
                m_layer.isFixedLegth = !chkScaleVectors.Checked;
                // A failed parse leaves m_velocity at 0. That value, like a negative or tiny one,
                // is replaced by 1 just below, so Scale never becomes zero or negative here.
                float.TryParse(txtScaleFactor.Text, out m_velocity);
                if (m_velocity < 1E-9)
                {
                    m_velocity = 1;
                }

                // This is the inverse of the conversion in ShowValues, using the m_length last set
                // by the sample panel's Paint handler. Example: with m_length 96 and a factor of
                // 2, fixed length gives Scale 192, and scaled vectors give Scale 48.
                if (m_layer.isFixedLegth)
                {
                    m_layer.Scale = m_length * m_velocity;
                }
                else
                {
                    m_layer.Scale = m_length / m_velocity;
                }

                m_layer.LineStyle.Color = txtColor.BackColor;

                if (rdbOneColor.Checked)
                {
                    m_layer.UseRamp = false;
                    m_layer.LineStyle.Color = txtColor.BackColor;
                    m_layer.ColorRamp.Type = ColorFillStyle.SingleColor;
                    if (m_layer.IsView3D)
                    {
                        m_layer.ColorRamp.SingleColor = txtColor.BackColor;
                    }
                }
                else if (rdbColorRamp.Checked)
                {
                    m_layer.UseRamp = true;
                    m_layer.ColorRamp = (ColorRamp)cbxColorRamp.SelectedItem;
                    m_layer.ColorRamp.Type = ColorFillStyle.ColorRamp;
                }

                if (!m_layer.IsView3D)
                {
                    m_layer.LabelFormat = txtFormat.Text;
                }

                // With automatic range the layer computes its own limits. Otherwise the typed min
                // and max go to the ramp through ParseFltSafe, with the layer's Min and Max passed
                // to it as well.
                if (chkAutoRange.Checked)
                {
                    m_layer.SetAutoColorRange();
                }
                else
                {
                    float min = EVRALIX.Common.Utilities.ParseFltSafe(txtMinVal.Text, m_layer.Min, "");
                    float max = EVRALIX.Common.Utilities.ParseFltSafe(txtMaxVal.Text, m_layer.Max, "");
                    m_layer.ColorRamp.SetLimits((double)min, (double)max);
                }
                m_layer.ColorRamp.IsAuto = chkAutoRange.Checked;
                m_layer.ColorRamp.IsReverse = chkReverse.Checked;

                m_layer.LegendType = cboLegendType.SelectedIndex;

                m_layer.IsUserChanged = true;
                // SetLocations must run before Update2DH and ReDraw, so that the redraw uses the
                // new VelMapOpt and location map.
                SetLocations();
                m_layer.Update2DH(null);
                m_layer.ReDraw();
            }
        }

        /// <summary>
        /// When the range is automatic, the boxes are disabled and show the layer's MinVal/MaxVal.
        /// When it is manual, they show the ramp's current limits so the user can edit them.
        /// </summary>
        private void chkAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            txtMinVal.Enabled = !chkAutoRange.Checked;
            txtMaxVal.Enabled = !chkAutoRange.Checked;

            txtMinVal.Text = chkAutoRange.Checked ? m_layer.MinVal.ToString("F4") : m_layer.ColorRamp.MinValue.ToString("F4");
            txtMaxVal.Text = chkAutoRange.Checked ? m_layer.MaxVal.ToString("F4") : m_layer.ColorRamp.MaxValue.ToString("F4");
        }

        /// <summary>
        /// Shared by both color-option buttons and keyed only on the sender's Tag, not on its
        /// Checked state. Everything is hidden first. Tag 1 then shows the color swatch, and Tag 2
        /// shows the ramp combo with its reverse, auto-range and min/max controls. The swatch and
        /// the ramp combo sit at the same position, so only one is visible at a time.
        /// </summary>
        private void rdbTransparent_CheckedChanged(object sender, EventArgs e)
        {

            int tag = System.Convert.ToInt16(((RadioButton)sender).Tag);

            txtColor.Visible = false;
            chkReverse.Visible = false;
            cbxColorRamp.Visible = false;
            chkAutoRange.Visible = false;
            lblMaxVal.Visible = false;
            lblMinVal.Visible = false;
            txtMinVal.Visible = false;
            txtMaxVal.Visible = false;

            switch (tag)
            {
                case 1:
                    txtColor.Visible = true;
                    break;
                case 2:
                    cbxColorRamp.Visible = true;
                    chkReverse.Visible = true;
                    chkAutoRange.Visible = true;
                    txtMinVal.Visible = true;
                    txtMaxVal.Visible = true;
                    lblMaxVal.Visible = true;
                    lblMinVal.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// btnOK has DialogResult.OK, so the form closes after this handler returns. All values
        /// must therefore be applied here.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetValues();
        }

        /// <summary>
        /// Draws a sample arrow one inch long: DpiX pixels, centered horizontally and at half
        /// height. Example: width 288 and DpiX 96 give left 96, so the arrow runs from x=96 to
        /// x=192 at y=23.5 when the height is 47.
        /// </summary>
        private void pnlVectorArrowSample_Paint(object sender, PaintEventArgs e)
        {
            if (m_layer != null)
            {
                float w = e.ClipRectangle.Width, h = e.ClipRectangle.Height;
                m_length = e.Graphics.DpiX;
                float left = (w - m_length) / 2, top = h / 2;
                PointF a = new PointF(left, top), b = new PointF(w - left, top);
                m_layer.DrawArrow(e.Graphics, a, b, false);
            }
        }

        /// <summary>
        /// Opens a color dialog that starts with the swatch's color and is owned by the layer
        /// manager's parent window. The swatch changes only if the user confirms.
        /// </summary>
        private void txtColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog() { Color = ((TextBox)sender).BackColor };
            if (dlg.ShowDialog(m_layer.Manager.Parent) == DialogResult.OK)
            {
                ChangePenColor(dlg.Color);
            }
        }

        /// <summary>
        /// Stores the chosen color with full opacity as the swatch background. The text color is
        /// set to ColorRamp.InvertedColor of the chosen color.
        /// </summary>
        private void ChangePenColor(Color color)
        {
            txtColor.BackColor = Color.FromArgb(255, color); 
            txtColor.ForeColor = ColorRamp.InvertedColor(color);
        }

        /// <summary>
        /// The button's meaning follows the selected location mode. Centroid and regular modes
        /// export a location file right away. File mode only records the chosen path in m_loc_file,
        /// which is applied when OK is pressed.
        /// </summary>
        private void btnSpace_Click(object sender, EventArgs e)
        {
            if (m_layer == null) { return; }
            if (rdbCentroid.Checked)
            {
                ExportCellCentroids();
            }
            else if (rdbRegular.Checked)
            {
                ExportRegularLocations();
            }
            else if (rdbFile.Checked)
            {
                try
                {
                    OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                    dlg.Title = "Open Velocity Display Location File";
                    dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                    // The file dialog opens in the "#analysis" subfolder of the model folder.
                    dlg.InitialDirectory = Path.Combine(EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder, @"#analysis\");

                    if (dlg.ShowDialog(m_layer.Manager.Parent) == DialogResult.OK)
                    {
                        m_loc_file = dlg.FileName;
                    }
                }
                catch (System.Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void cbxColorRamp_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Also wired to btnLabelOptions. The style dialog gets the layer itself. The sample arrow
        /// is repainted only on OK.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            if (m_layer == null) { return; }
            frmVectorStyle frm = new frmVectorStyle(m_layer);
            EVRALIX.Common.Utilities.SetControlCenter(m_layer.Manager.Parent, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                pnlVectorArrowSample.Invalidate();
            }
            // Resets DialogResult to None so this options form stays open after the nested dialog
            // closes.
            this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Creates its own ToolTip. The designer's toolTip1 field carries only the scale-vectors
        /// tip.
        /// </summary>
        private void SetToolTips()
        {
            ToolTip toolTip1 = new ToolTip();

            toolTip1.SetToolTip(this.txtName, "Layer Name");
            toolTip1.SetToolTip(this.chkVisible, "Turn this layer on/off in the viewer");
            toolTip1.SetToolTip(this.chkShowLegend, "Turn this layer on/off in the legend");

            toolTip1.SetToolTip(this.txtScaleFactor, "Vector magnitude per inch");

            toolTip1.SetToolTip(this.rdbOneColor, "Show vectors with the same color");
            toolTip1.SetToolTip(this.rdbColorRamp, "Show vectors using a color ramp");
            toolTip1.SetToolTip(this.txtColor, "Vector color");
            toolTip1.SetToolTip(this.cbxColorRamp, "Vector color ramp");

            toolTip1.SetToolTip(this.chkAutoRange, "Using automatic color range");
            toolTip1.SetToolTip(this.chkReverse, "Reverse the color ramp");
            toolTip1.SetToolTip(this.txtMinVal, "Min. value for the color ramp");
            toolTip1.SetToolTip(this.txtMaxVal, "Max. value for the color ramp");

            toolTip1.SetToolTip(this.chkLabelMag, "Show labels of vector magnitudes");
            toolTip1.SetToolTip(this.txtLabelFormat, "Number format for vector magnitude labels. Double click to change the format");
            toolTip1.SetToolTip(this.btnLabelOptions, "Vector magnitude label settings");

            toolTip1.SetToolTip(this.txtSkipJ, "Number of grid columns to skip drawing vectors");
            toolTip1.SetToolTip(this.txtSkipI, "Number of grid rows to skip drawing vectors");
            toolTip1.SetToolTip(this.txtSkipK, "Number of grid layers to skip drawing vectors");
            toolTip1.SetToolTip(this.btnSpace, "Custom settings for positioning the vectors");

            toolTip1.SetToolTip(this.btnModify, "Custom settings for the vector shape");

            toolTip1.SetToolTip(btnOK, "Apply the settings and return");
            toolTip1.SetToolTip(btnCancel, "Return without changes");

            toolTip1.SetToolTip(btnNumberFormat, "Number format options");
        }

        /// <summary>
        /// Reconfigures the location boxes for the mode in the sender's Tag: 0 for centroids, 1 for
        /// regular points, 2 for a file. In 2D the K box and its label are hidden first. Centroid
        /// mode shows and fills them only in 3D, and regular mode always hides them.
        /// </summary>
        private void rdbGrid_CheckedChanged(object sender, EventArgs e)
        {
            var rdb = (RadioButton)sender;
            int val = Convert.ToInt16(rdb.Tag);
            if (!m_layer.IsView3D)
            {
                label12.Visible = false;
                txtSkipK.Enabled = false;
                txtSkipK.Visible = false;
            }

            switch (val)
            {
                case 0: //Centroids
                    label10.Text = "Skip I:";
                    label11.Text = "Skip J:";
                    txtSkipI.Enabled = true;
                    txtSkipJ.Enabled = true;
                    if (m_layer.IsView3D)
                    {
                        label12.Text = "Skip K:";
                        label12.Visible = true;
                        txtSkipK.Text = m_layer.SkipK.ToString();
                        txtSkipK.Enabled = true;
                        txtSkipK.Visible = true;
                    }
                    txtSkipI.Text = m_layer.SkipI.ToString();
                    txtSkipJ.Text = m_layer.SkipJ.ToString();
                    btnSpace.Text = "Export";
                    break;
                case 1: //Regular
                    label10.Text = "Delta X:";
                    label11.Text = "Delta Y:";
                    txtSkipI.Enabled = true;
                    txtSkipJ.Enabled = true;
                    txtSkipK.Visible = false;
                    txtSkipK.Enabled = false;
                    label12.Visible = false;
                    txtSkipI.Text = m_layer.VelDeltaX.ToString();
                    txtSkipJ.Text = m_layer.VelDeltaY.ToString();
                    btnSpace.Text = "Export";
                    break;
                // File mode only disables the boxes and changes the button text; the labels keep
                // their last text.
                case 2: //File
                    txtSkipI.Enabled = false;
                    txtSkipJ.Enabled = false;
                    txtSkipK.Enabled = false;
                    btnSpace.Text = "Select";
                    break;
            }
        }

        private void ExportCellCentroids()
        {
            int di, dj;
            if (rdbCentroid.Checked && int.TryParse(txtSkipI.Text, out di) && int.TryParse(txtSkipJ.Text, out dj))
            {
                try
                {
                    SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                    dlg.Title = "Export Velocity Display Location File";
                    dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                    dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                    if (dlg.ShowDialog(m_layer.Manager.Parent) == DialogResult.OK)
                    {
                        EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                        m_layer.ExportCentroids(dlg.FileName);
                        if (File.Exists(dlg.FileName))
                        {
                            DialogService.Show("Exported successfully to\n" + dlg.FileName);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Non-numeric spacing makes this return with no message. Numeric spacing that is zero or
        /// negative shows "Invalid DeltaX/DeltaY!" instead of opening a dialog.
        /// </summary>
        private void ExportRegularLocations()
        {
            double dx, dy;
            if (rdbRegular.Checked && double.TryParse(txtSkipI.Text, out dx) && double.TryParse(txtSkipJ.Text, out dy))
            {
                if (dx > 0 && dy > 0)
                {
                    try
                    {
                        SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                        dlg.Title = "Export Velocity Display Location File";
                        dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                        dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                        if (dlg.ShowDialog(m_layer.Manager.Parent) == System.Windows.Forms.DialogResult.OK)
                        {
                            EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                            m_layer.ExportVelMap(dx, dy, dlg.FileName);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    DialogService.Show("Invalid DeltaX/DeltaY!");
                }
            }
        }

        /// <summary>
        /// Sets the layer's location mode from the checked button. Invalid regular spacing, or a
        /// missing or nonexistent location file, falls back to VelMapOpt 0 with a warning. That
        /// fallback leaves the skip counts unchanged.
        /// </summary>
        private void SetLocations()
        {
            if (rdbCentroid.Checked)
            {
                int di = 0, dj = 0, dk = 0;
                // The checks short-circuit: every field after the first failure stays 0. Example:
                // "2", "x", "3" gives SkipI 2, SkipJ 0, SkipK 0. In 2D the hidden K box is still
                // parsed.
                if (!int.TryParse(txtSkipI.Text, out di) || !int.TryParse(txtSkipJ.Text, out dj) || !int.TryParse(txtSkipK.Text, out dk))
                {
                    DialogService.Show("The input value for SkipI or SkipJ is invalid.\n" +
                        "No skipping is applied", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                m_layer.SkipI = di;
                m_layer.SkipJ = dj;
                m_layer.SkipK = dk;
                m_layer.VelMapOpt = 0;
            }
            else if (rdbRegular.Checked)
            {
                double dx = 0.0, dy = 0.0;
                if (double.TryParse(txtSkipI.Text, out dx) && double.TryParse(txtSkipJ.Text, out dy) && dx > 0 && dy > 0)
                {
                    m_layer.VelMapOpt = 1;
                    m_layer.BuildVelMap(dx, dy);
                }
                else
                {
                    m_layer.VelMapOpt = 0;
                    DialogService.Show("You selected regular points for vector locations but DeltaX or DeltaY is invalid.\n" +
                        "Grid cell centroids will be used.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else if (rdbFile.Checked)
            {
                if (!string.IsNullOrEmpty(m_loc_file) && File.Exists(m_loc_file))
                {
                    m_layer.VelMapOpt = 2;
                    m_layer.BuildVelMap(m_loc_file);
                }
                else
                {
                    m_layer.VelMapOpt = 0;
                    DialogService.Show("You selected vector locations from a file but the file is not selected or it does not exist.\n" +
                        "Grid cell centroids will be used.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void txtLabelFormat_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Also handles btnNumberFormat's Click. It is the only way to change the read-only label
        /// format box, which updates only when the user presses OK in the format dialog.
        /// </summary>
        private void txtLabelFormat_DoubleClick(object sender, EventArgs e)
        {
            frmNumFormat frm = new frmNumFormat(txtLabelFormat.Text, false);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                txtLabelFormat.Text = frm.Format;
            }
        }

        /// <summary>
        /// Checked means scaled vectors, where the factor is a magnitude per inch labelled "(m/s)",
        /// or "(g/s)" for the bed-load vector parameter. Unchecked means fixed length, labelled
        /// "inches".
        /// </summary>
        private void chkScaleVectors_CheckedChanged(object sender, EventArgs e)
        {
            lblScale.Text = chkScaleVectors.Checked ? "(m/s)" : "inches";
            if (m_layer.Parameter != null && m_layer.Parameter.ID == Parameters.Bed_LoadVector)
            {
                lblScale.Text = chkScaleVectors.Checked ? "(g/s)" : "inches";
            }
        }

        /// <summary>
        /// txtFormat is read-only, so this format dialog is the only way to change the legend
        /// format.
        /// </summary>
        private void btnLegendFormat_Click(object sender, EventArgs e)
        {
            frmNumFormat frm = new frmNumFormat(txtFormat.Text, false);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                txtFormat.Text = frm.Format;
            }
        }

        #region Clean Up

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        /// <summary>
        /// Builds and lays out the controls and wires their events. The defaults are Single Color,
        /// Cell Centroids, automatic range with disabled min/max boxes, and a hidden ramp combo.
        /// Most checked defaults are set before their CheckedChanged handlers are attached, so no
        /// handler runs while the form is being built.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.chkAutoRange = new System.Windows.Forms.CheckBox();
            this.txtMinVal = new System.Windows.Forms.TextBox();
            this.lblMinVal = new System.Windows.Forms.Label();
            this.txtMaxVal = new System.Windows.Forms.TextBox();
            this.lblMaxVal = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rdbOneColor = new System.Windows.Forms.RadioButton();
            this.rdbColorRamp = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.txtColor = new System.Windows.Forms.TextBox();
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.txtScaleFactor = new System.Windows.Forms.TextBox();
            this.grpGeneralSettings = new System.Windows.Forms.GroupBox();
            this.cboLegendType = new System.Windows.Forms.ComboBox();
            this.lblScale = new System.Windows.Forms.Label();
            this.grpScale = new System.Windows.Forms.GroupBox();
            this.btnModify = new System.Windows.Forms.Button();
            this.pnlVectorArrowSample = new System.Windows.Forms.Panel();
            this.chkScaleVectors = new System.Windows.Forms.CheckBox();
            this.grpVectorColorAndLineSetting = new System.Windows.Forms.GroupBox();
            this.btnLegendFormat = new System.Windows.Forms.Button();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbxColorRamp = new EVRALIX.Common.Graphics.Controls.ColorRampComboBox();
            this.grpSkipping = new System.Windows.Forms.GroupBox();
            this.txtSkipK = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.rdbFile = new System.Windows.Forms.RadioButton();
            this.rdbRegular = new System.Windows.Forms.RadioButton();
            this.rdbCentroid = new System.Windows.Forms.RadioButton();
            this.btnSpace = new System.Windows.Forms.Button();
            this.txtSkipJ = new System.Windows.Forms.TextBox();
            this.txtSkipI = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.grpVelocityMagnitudeLabels = new System.Windows.Forms.GroupBox();
            this.btnNumberFormat = new System.Windows.Forms.Button();
            this.btnLabelOptions = new System.Windows.Forms.Button();
            this.txtLabelFormat = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.chkLabelMag = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpGeneralSettings.SuspendLayout();
            this.grpScale.SuspendLayout();
            this.grpVectorColorAndLineSetting.SuspendLayout();
            this.grpSkipping.SuspendLayout();
            this.grpVelocityMagnitudeLabels.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(109, 19);
            this.txtName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(292, 23);
            this.txtName.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(9, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkVisible
            // 
            this.chkVisible.AutoSize = true;
            this.chkVisible.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkVisible.Checked = true;
            this.chkVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVisible.Location = new System.Drawing.Point(17, 49);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(91, 19);
            this.chkVisible.TabIndex = 1;
            this.chkVisible.Text = "Layer Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.AutoSize = true;
            this.chkShowLegend.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkShowLegend.Checked = true;
            this.chkShowLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowLegend.Location = new System.Drawing.Point(151, 49);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowLegend.Size = new System.Drawing.Size(110, 19);
            this.chkShowLegend.TabIndex = 2;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // chkAutoRange
            // 
            this.chkAutoRange.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkAutoRange.Checked = true;
            this.chkAutoRange.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoRange.Location = new System.Drawing.Point(73, 79);
            this.chkAutoRange.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkAutoRange.Name = "chkAutoRange";
            this.chkAutoRange.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAutoRange.Size = new System.Drawing.Size(174, 20);
            this.chkAutoRange.TabIndex = 8;
            this.chkAutoRange.Text = "Automatic Range";
            this.chkAutoRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkAutoRange.UseVisualStyleBackColor = true;
            this.chkAutoRange.CheckedChanged += new System.EventHandler(this.chkAutoRange_CheckedChanged);
            // 
            // txtMinVal
            // 
            this.txtMinVal.Enabled = false;
            this.txtMinVal.Location = new System.Drawing.Point(133, 103);
            this.txtMinVal.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Size = new System.Drawing.Size(86, 23);
            this.txtMinVal.TabIndex = 10;
            // 
            // lblMinVal
            // 
            this.lblMinVal.Location = new System.Drawing.Point(7, 101);
            this.lblMinVal.Name = "lblMinVal";
            this.lblMinVal.Size = new System.Drawing.Size(119, 23);
            this.lblMinVal.TabIndex = 15;
            this.lblMinVal.Text = "Min. Value:";
            this.lblMinVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Enabled = false;
            this.txtMaxVal.Location = new System.Drawing.Point(313, 103);
            this.txtMaxVal.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Size = new System.Drawing.Size(86, 23);
            this.txtMaxVal.TabIndex = 11;
            // 
            // lblMaxVal
            // 
            this.lblMaxVal.Location = new System.Drawing.Point(226, 101);
            this.lblMaxVal.Name = "lblMaxVal";
            this.lblMaxVal.Size = new System.Drawing.Size(81, 23);
            this.lblMaxVal.TabIndex = 17;
            this.lblMaxVal.Text = "Max. Value:";
            this.lblMaxVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(5, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(121, 23);
            this.label2.TabIndex = 15;
            this.label2.Text = "Color Options:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rdbOneColor
            // 
            this.rdbOneColor.AutoSize = true;
            this.rdbOneColor.Checked = true;
            this.rdbOneColor.Location = new System.Drawing.Point(133, 20);
            this.rdbOneColor.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbOneColor.Name = "rdbOneColor";
            this.rdbOneColor.Size = new System.Drawing.Size(89, 19);
            this.rdbOneColor.TabIndex = 4;
            this.rdbOneColor.TabStop = true;
            this.rdbOneColor.Tag = "1";
            this.rdbOneColor.Text = "Single Color";
            this.rdbOneColor.UseVisualStyleBackColor = true;
            this.rdbOneColor.CheckedChanged += new System.EventHandler(this.rdbTransparent_CheckedChanged);
            // 
            // rdbColorRamp
            // 
            this.rdbColorRamp.AutoSize = true;
            this.rdbColorRamp.Location = new System.Drawing.Point(287, 20);
            this.rdbColorRamp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbColorRamp.Name = "rdbColorRamp";
            this.rdbColorRamp.Size = new System.Drawing.Size(88, 19);
            this.rdbColorRamp.TabIndex = 5;
            this.rdbColorRamp.TabStop = true;
            this.rdbColorRamp.Tag = "2";
            this.rdbColorRamp.Text = "Color Ramp";
            this.rdbColorRamp.UseVisualStyleBackColor = true;
            this.rdbColorRamp.CheckedChanged += new System.EventHandler(this.rdbTransparent_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(11, 47);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(115, 23);
            this.label5.TabIndex = 15;
            this.label5.Text = "Color Ramp:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtColor
            // 
            this.txtColor.Location = new System.Drawing.Point(133, 49);
            this.txtColor.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtColor.Name = "txtColor";
            this.txtColor.Size = new System.Drawing.Size(82, 23);
            this.txtColor.TabIndex = 6;
            this.txtColor.Click += new System.EventHandler(this.txtColor_Click);
            // 
            // chkReverse
            // 
            this.chkReverse.Location = new System.Drawing.Point(268, 79);
            this.chkReverse.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkReverse.Size = new System.Drawing.Size(133, 20);
            this.chkReverse.TabIndex = 9;
            this.chkReverse.Text = "Reverse";
            this.chkReverse.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(216, 533);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(81, 26);
            this.btnOK.TabIndex = 19;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(327, 533);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(81, 26);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(5, 21);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 23);
            this.label6.TabIndex = 15;
            this.label6.Text = "Scale Factor:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtScaleFactor
            // 
            this.txtScaleFactor.Location = new System.Drawing.Point(96, 22);
            this.txtScaleFactor.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtScaleFactor.Name = "txtScaleFactor";
            this.txtScaleFactor.Size = new System.Drawing.Size(82, 23);
            this.txtScaleFactor.TabIndex = 3;
            // 
            // grpGeneralSettings
            // 
            this.grpGeneralSettings.Controls.Add(this.cboLegendType);
            this.grpGeneralSettings.Controls.Add(this.txtName);
            this.grpGeneralSettings.Controls.Add(this.label1);
            this.grpGeneralSettings.Controls.Add(this.chkVisible);
            this.grpGeneralSettings.Controls.Add(this.chkShowLegend);
            this.grpGeneralSettings.Location = new System.Drawing.Point(7, 9);
            this.grpGeneralSettings.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpGeneralSettings.Name = "grpGeneralSettings";
            this.grpGeneralSettings.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpGeneralSettings.Size = new System.Drawing.Size(414, 79);
            this.grpGeneralSettings.TabIndex = 0;
            this.grpGeneralSettings.TabStop = false;
            this.grpGeneralSettings.Text = "General Settings";
            // 
            // cboLegendType
            // 
            this.cboLegendType.FormattingEnabled = true;
            this.cboLegendType.Items.AddRange(new object[] {
            "Vector scale",
            "Color ramp"});
            this.cboLegendType.Location = new System.Drawing.Point(282, 47);
            this.cboLegendType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cboLegendType.Name = "cboLegendType";
            this.cboLegendType.Size = new System.Drawing.Size(119, 23);
            this.cboLegendType.TabIndex = 3;
            // 
            // lblScale
            // 
            this.lblScale.AutoSize = true;
            this.lblScale.Location = new System.Drawing.Point(184, 25);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(36, 15);
            this.lblScale.TabIndex = 19;
            this.lblScale.Text = "(m/s)";
            // 
            // grpScale
            // 
            this.grpScale.Controls.Add(this.lblScale);
            this.grpScale.Controls.Add(this.btnModify);
            this.grpScale.Controls.Add(this.pnlVectorArrowSample);
            this.grpScale.Controls.Add(this.label6);
            this.grpScale.Controls.Add(this.chkScaleVectors);
            this.grpScale.Controls.Add(this.txtScaleFactor);
            this.grpScale.Location = new System.Drawing.Point(6, 358);
            this.grpScale.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpScale.Name = "grpScale";
            this.grpScale.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpScale.Size = new System.Drawing.Size(414, 107);
            this.grpScale.TabIndex = 5;
            this.grpScale.TabStop = false;
            this.grpScale.Text = "Vector Arrow Scale and Style";
            // 
            // btnModify
            // 
            this.btnModify.Location = new System.Drawing.Point(320, 62);
            this.btnModify.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(81, 26);
            this.btnModify.TabIndex = 18;
            this.btnModify.Text = "Modify";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // pnlVectorArrowSample
            // 
            this.pnlVectorArrowSample.Location = new System.Drawing.Point(11, 50);
            this.pnlVectorArrowSample.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlVectorArrowSample.Name = "pnlVectorArrowSample";
            this.pnlVectorArrowSample.Size = new System.Drawing.Size(288, 47);
            this.pnlVectorArrowSample.TabIndex = 0;
            this.pnlVectorArrowSample.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlVectorArrowSample_Paint);
            // 
            // chkScaleVectors
            // 
            this.chkScaleVectors.AutoSize = true;
            this.chkScaleVectors.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkScaleVectors.Checked = true;
            this.chkScaleVectors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkScaleVectors.Location = new System.Drawing.Point(292, 23);
            this.chkScaleVectors.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkScaleVectors.Name = "chkScaleVectors";
            this.chkScaleVectors.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkScaleVectors.Size = new System.Drawing.Size(94, 19);
            this.chkScaleVectors.TabIndex = 12;
            this.chkScaleVectors.Text = "Scale Vectors";
            this.toolTip1.SetToolTip(this.chkScaleVectors, "Uncheck to fix the vector length option.");
            this.chkScaleVectors.UseVisualStyleBackColor = true;
            this.chkScaleVectors.CheckedChanged += new System.EventHandler(this.chkScaleVectors_CheckedChanged);
            // 
            // grpVectorColorAndLineSetting
            // 
            this.grpVectorColorAndLineSetting.Controls.Add(this.btnLegendFormat);
            this.grpVectorColorAndLineSetting.Controls.Add(this.txtFormat);
            this.grpVectorColorAndLineSetting.Controls.Add(this.label8);
            this.grpVectorColorAndLineSetting.Controls.Add(this.cbxColorRamp);
            this.grpVectorColorAndLineSetting.Controls.Add(this.chkAutoRange);
            this.grpVectorColorAndLineSetting.Controls.Add(this.chkReverse);
            this.grpVectorColorAndLineSetting.Controls.Add(this.lblMinVal);
            this.grpVectorColorAndLineSetting.Controls.Add(this.label2);
            this.grpVectorColorAndLineSetting.Controls.Add(this.txtColor);
            this.grpVectorColorAndLineSetting.Controls.Add(this.txtMinVal);
            this.grpVectorColorAndLineSetting.Controls.Add(this.rdbOneColor);
            this.grpVectorColorAndLineSetting.Controls.Add(this.lblMaxVal);
            this.grpVectorColorAndLineSetting.Controls.Add(this.rdbColorRamp);
            this.grpVectorColorAndLineSetting.Controls.Add(this.txtMaxVal);
            this.grpVectorColorAndLineSetting.Controls.Add(this.label5);
            this.grpVectorColorAndLineSetting.Location = new System.Drawing.Point(6, 96);
            this.grpVectorColorAndLineSetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpVectorColorAndLineSetting.Name = "grpVectorColorAndLineSetting";
            this.grpVectorColorAndLineSetting.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpVectorColorAndLineSetting.Size = new System.Drawing.Size(414, 161);
            this.grpVectorColorAndLineSetting.TabIndex = 2;
            this.grpVectorColorAndLineSetting.TabStop = false;
            this.grpVectorColorAndLineSetting.Text = "Vector Color and Line Settings";
            // 
            // btnLegendFormat
            // 
            this.btnLegendFormat.Location = new System.Drawing.Point(191, 129);
            this.btnLegendFormat.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLegendFormat.Name = "btnLegendFormat";
            this.btnLegendFormat.Size = new System.Drawing.Size(30, 26);
            this.btnLegendFormat.TabIndex = 26;
            this.btnLegendFormat.Text = "...";
            this.btnLegendFormat.UseVisualStyleBackColor = true;
            this.btnLegendFormat.Click += new System.EventHandler(this.btnLegendFormat_Click);
            // 
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(133, 132);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.ReadOnly = true;
            this.txtFormat.Size = new System.Drawing.Size(51, 23);
            this.txtFormat.TabIndex = 25;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(2, 130);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(124, 23);
            this.label8.TabIndex = 24;
            this.label8.Text = "Legend Format:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxColorRamp
            // 
            this.cbxColorRamp.ColorPalette = null;
            this.cbxColorRamp.ColorRamp = null;
            this.cbxColorRamp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxColorRamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxColorRamp.FormattingEnabled = true;
            this.cbxColorRamp.Location = new System.Drawing.Point(133, 49);
            this.cbxColorRamp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbxColorRamp.Name = "cbxColorRamp";
            this.cbxColorRamp.Size = new System.Drawing.Size(267, 24);
            this.cbxColorRamp.TabIndex = 7;
            this.cbxColorRamp.Visible = false;
            this.cbxColorRamp.SelectedIndexChanged += new System.EventHandler(this.cbxColorRamp_SelectedIndexChanged);
            // 
            // grpSkipping
            // 
            this.grpSkipping.Controls.Add(this.txtSkipK);
            this.grpSkipping.Controls.Add(this.label12);
            this.grpSkipping.Controls.Add(this.rdbFile);
            this.grpSkipping.Controls.Add(this.rdbRegular);
            this.grpSkipping.Controls.Add(this.rdbCentroid);
            this.grpSkipping.Controls.Add(this.btnSpace);
            this.grpSkipping.Controls.Add(this.txtSkipJ);
            this.grpSkipping.Controls.Add(this.txtSkipI);
            this.grpSkipping.Controls.Add(this.label11);
            this.grpSkipping.Controls.Add(this.label10);
            this.grpSkipping.Location = new System.Drawing.Point(6, 268);
            this.grpSkipping.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpSkipping.Name = "grpSkipping";
            this.grpSkipping.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpSkipping.Size = new System.Drawing.Size(414, 84);
            this.grpSkipping.TabIndex = 4;
            this.grpSkipping.TabStop = false;
            this.grpSkipping.Text = "Vector Locations";
            // 
            // txtSkipK
            // 
            this.txtSkipK.Location = new System.Drawing.Point(277, 50);
            this.txtSkipK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSkipK.Name = "txtSkipK";
            this.txtSkipK.Size = new System.Drawing.Size(44, 23);
            this.txtSkipK.TabIndex = 17;
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.Location = new System.Drawing.Point(226, 49);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(51, 23);
            this.label12.TabIndex = 20;
            this.label12.Text = "Skip K:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rdbFile
            // 
            this.rdbFile.AutoSize = true;
            this.rdbFile.Location = new System.Drawing.Point(287, 21);
            this.rdbFile.Margin = new System.Windows.Forms.Padding(2);
            this.rdbFile.Name = "rdbFile";
            this.rdbFile.Size = new System.Drawing.Size(92, 19);
            this.rdbFile.TabIndex = 18;
            this.rdbFile.TabStop = true;
            this.rdbFile.Tag = "2";
            this.rdbFile.Text = "Location File";
            this.rdbFile.UseVisualStyleBackColor = true;
            this.rdbFile.CheckedChanged += new System.EventHandler(this.rdbGrid_CheckedChanged);
            // 
            // rdbRegular
            // 
            this.rdbRegular.AutoSize = true;
            this.rdbRegular.Location = new System.Drawing.Point(152, 21);
            this.rdbRegular.Margin = new System.Windows.Forms.Padding(2);
            this.rdbRegular.Name = "rdbRegular";
            this.rdbRegular.Size = new System.Drawing.Size(101, 19);
            this.rdbRegular.TabIndex = 18;
            this.rdbRegular.TabStop = true;
            this.rdbRegular.Tag = "1";
            this.rdbRegular.Text = "Regular Points";
            this.rdbRegular.UseVisualStyleBackColor = true;
            this.rdbRegular.CheckedChanged += new System.EventHandler(this.rdbGrid_CheckedChanged);
            // 
            // rdbCentroid
            // 
            this.rdbCentroid.AutoSize = true;
            this.rdbCentroid.Checked = true;
            this.rdbCentroid.Location = new System.Drawing.Point(19, 21);
            this.rdbCentroid.Margin = new System.Windows.Forms.Padding(2);
            this.rdbCentroid.Name = "rdbCentroid";
            this.rdbCentroid.Size = new System.Drawing.Size(99, 19);
            this.rdbCentroid.TabIndex = 18;
            this.rdbCentroid.TabStop = true;
            this.rdbCentroid.Tag = "0";
            this.rdbCentroid.Text = "Cell Centroids";
            this.rdbCentroid.UseVisualStyleBackColor = true;
            this.rdbCentroid.CheckedChanged += new System.EventHandler(this.rdbGrid_CheckedChanged);
            // 
            // btnSpace
            // 
            this.btnSpace.Location = new System.Drawing.Point(328, 48);
            this.btnSpace.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSpace.Name = "btnSpace";
            this.btnSpace.Size = new System.Drawing.Size(81, 26);
            this.btnSpace.TabIndex = 17;
            this.btnSpace.Text = "Export";
            this.btnSpace.UseVisualStyleBackColor = true;
            this.btnSpace.Click += new System.EventHandler(this.btnSpace_Click);
            // 
            // txtSkipJ
            // 
            this.txtSkipJ.Location = new System.Drawing.Point(174, 50);
            this.txtSkipJ.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSkipJ.Name = "txtSkipJ";
            this.txtSkipJ.Size = new System.Drawing.Size(44, 23);
            this.txtSkipJ.TabIndex = 16;
            // 
            // txtSkipI
            // 
            this.txtSkipI.Location = new System.Drawing.Point(65, 50);
            this.txtSkipI.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSkipI.Name = "txtSkipI";
            this.txtSkipI.Size = new System.Drawing.Size(44, 23);
            this.txtSkipI.TabIndex = 15;
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.Location = new System.Drawing.Point(115, 49);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(58, 23);
            this.label11.TabIndex = 17;
            this.label11.Text = "Skip J:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.Location = new System.Drawing.Point(3, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(59, 23);
            this.label10.TabIndex = 16;
            this.label10.Text = "Skip I:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grpVelocityMagnitudeLabels
            // 
            this.grpVelocityMagnitudeLabels.Controls.Add(this.btnNumberFormat);
            this.grpVelocityMagnitudeLabels.Controls.Add(this.btnLabelOptions);
            this.grpVelocityMagnitudeLabels.Controls.Add(this.txtLabelFormat);
            this.grpVelocityMagnitudeLabels.Controls.Add(this.label7);
            this.grpVelocityMagnitudeLabels.Controls.Add(this.chkLabelMag);
            this.grpVelocityMagnitudeLabels.Location = new System.Drawing.Point(6, 473);
            this.grpVelocityMagnitudeLabels.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpVelocityMagnitudeLabels.Name = "grpVelocityMagnitudeLabels";
            this.grpVelocityMagnitudeLabels.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpVelocityMagnitudeLabels.Size = new System.Drawing.Size(414, 56);
            this.grpVelocityMagnitudeLabels.TabIndex = 3;
            this.grpVelocityMagnitudeLabels.TabStop = false;
            this.grpVelocityMagnitudeLabels.Text = "Velocity Magnitude Labels";
            // 
            // btnNumberFormat
            // 
            this.btnNumberFormat.Location = new System.Drawing.Point(268, 20);
            this.btnNumberFormat.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnNumberFormat.Name = "btnNumberFormat";
            this.btnNumberFormat.Size = new System.Drawing.Size(31, 26);
            this.btnNumberFormat.TabIndex = 15;
            this.btnNumberFormat.Text = "...";
            this.btnNumberFormat.UseVisualStyleBackColor = true;
            this.btnNumberFormat.Click += new System.EventHandler(this.txtLabelFormat_DoubleClick);
            // 
            // btnLabelOptions
            // 
            this.btnLabelOptions.Enabled = false;
            this.btnLabelOptions.Location = new System.Drawing.Point(320, 20);
            this.btnLabelOptions.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLabelOptions.Name = "btnLabelOptions";
            this.btnLabelOptions.Size = new System.Drawing.Size(81, 26);
            this.btnLabelOptions.TabIndex = 14;
            this.btnLabelOptions.Text = "Settings";
            this.btnLabelOptions.UseVisualStyleBackColor = true;
            this.btnLabelOptions.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // txtLabelFormat
            // 
            this.txtLabelFormat.Location = new System.Drawing.Point(202, 23);
            this.txtLabelFormat.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtLabelFormat.Name = "txtLabelFormat";
            this.txtLabelFormat.ReadOnly = true;
            this.txtLabelFormat.Size = new System.Drawing.Size(60, 23);
            this.txtLabelFormat.TabIndex = 13;
            this.txtLabelFormat.Text = "F3";
            this.txtLabelFormat.DoubleClick += new System.EventHandler(this.txtLabelFormat_DoubleClick);
            this.txtLabelFormat.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txtLabelFormat_MouseDoubleClick);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(81, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(120, 23);
            this.label7.TabIndex = 2;
            this.label7.Text = "Number Format:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkLabelMag
            // 
            this.chkLabelMag.AutoSize = true;
            this.chkLabelMag.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkLabelMag.Checked = true;
            this.chkLabelMag.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLabelMag.Location = new System.Drawing.Point(12, 24);
            this.chkLabelMag.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkLabelMag.Name = "chkLabelMag";
            this.chkLabelMag.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkLabelMag.Size = new System.Drawing.Size(55, 19);
            this.chkLabelMag.TabIndex = 12;
            this.chkLabelMag.Text = "Show";
            this.chkLabelMag.UseVisualStyleBackColor = true;
            // 
            // frmVector2DOptions
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(436, 570);
            this.Controls.Add(this.grpSkipping);
            this.Controls.Add(this.grpVectorColorAndLineSetting);
            this.Controls.Add(this.grpScale);
            this.Controls.Add(this.grpVelocityMagnitudeLabels);
            this.Controls.Add(this.grpGeneralSettings);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmVector2DOptions";
            this.Text = "Vector2D Layer Properties";
            this.Load += new System.EventHandler(this.frm_Vector2DProperties_Load);
            this.grpGeneralSettings.ResumeLayout(false);
            this.grpGeneralSettings.PerformLayout();
            this.grpScale.ResumeLayout(false);
            this.grpScale.PerformLayout();
            this.grpVectorColorAndLineSetting.ResumeLayout(false);
            this.grpVectorColorAndLineSetting.PerformLayout();
            this.grpSkipping.ResumeLayout(false);
            this.grpSkipping.PerformLayout();
            this.grpVelocityMagnitudeLabels.ResumeLayout(false);
            this.grpVelocityMagnitudeLabels.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
