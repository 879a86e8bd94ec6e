/*
 * Edits the display settings of one EE_Surface layer in a modal dialog. The layer constructor
 * copies the layer's values into the controls, converting ramp limits and tolerance into display
 * units. It then runs the CheckedChanged handlers so enabled and visible states match, and hides
 * the panels that do not apply to an oil, 3D or plain 2D layer. While the dialog is open, those
 * handlers keep dependent controls consistent, and nothing is written to the layer until
 * btnOK_Click copies every value back (converting to model units), redraws the layer and refreshes
 * its contours. Contour, material and number-format settings open their own dialogs, and contour
 * lines can be exported to a file.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC {

    /// <summary>
    /// Fixed-size dialog whose OK and Cancel buttons carry DialogResult values, so either button
    /// closes it when shown modally.
    /// </summary>
    public class frmSurfaceOptions : System.Windows.Forms.Form {

        /// <summary>
        /// Layer being edited; when null, the constructor leaves designer defaults and btnOK_Click
        /// writes nothing.
        /// </summary>
        private EE_Surface m_layer;

        /// <summary>
        /// Designer container that owns toolTip1 and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.CheckBox chkInterpolate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkAutoRange;
        private System.Windows.Forms.TextBox txtMinVal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtMaxVal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkReverse;
        private EVRALIX.Common.Graphics.Controls.ColorRampComboBox cbxColorRamp;
        private System.Windows.Forms.CheckBox chkShowContour;
        private System.Windows.Forms.GroupBox grpGeneralInformation;
        private System.Windows.Forms.GroupBox grpColorRamp;
        private System.Windows.Forms.GroupBox grpContour;
        private System.Windows.Forms.Button btnContourSettings;
        private System.Windows.Forms.CheckBox chkUseRamp;
        private System.Windows.Forms.TextBox txtFormat;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblOverlap;
        private System.Windows.Forms.TextBox txtOverlap;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxOver;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxUnder;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorbxDry;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkAutoScaleView;
        private System.Windows.Forms.Label label10;
        /// <summary>
        /// Range 0 to 255 from the designer, used directly as the alpha byte of the single fill
        /// color and as the ramp opacity.
        /// </summary>
        private System.Windows.Forms.TrackBar trackBarOpacity;
        private System.Windows.Forms.GroupBox grpBackgroundDomain;
        private EVRALIX.Common.Graphics.Controls.LineSettings outlineSettings;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxSingleColor;
        private System.Windows.Forms.CheckBox chkShowOutLine;
        private System.Windows.Forms.CheckBox chkLayerUnit;
        /// <summary>
        /// panel1 holds general and ramp settings, panel2 contours, panel3 the buttons, panel4 the
        /// oil background group and panel5 the 3D group; the layer constructor hides panels per
        /// layer type.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnMaterial;
        private System.Windows.Forms.CheckBox chkWireFrame;
        private System.Windows.Forms.Button btnNumberFormat;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorboxBGColor;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtTolerance;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnContourExport;
        private System.Windows.Forms.CheckBox chkGridLines;
        private System.Windows.Forms.CheckBox chkLineBackMode;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox txtZOffset;
        private System.Windows.Forms.Label lblZOffset;
        private CheckBox checkBox1;
        private CheckBox chkOrthorPositive;

        /// <summary>
        /// Builds the controls and tooltips only; m_layer stays null until the layer constructor
        /// assigns it.
        /// </summary>
        public frmSurfaceOptions() {
            InitializeComponent();
            SetToolTips();
        }

        /// <summary>
        /// Runs the parameterless constructor first so every control exists before layer values are
        /// loaded into it.
        /// </summary>
        public frmSurfaceOptions(EE_Surface layer) : this() {
            m_layer = layer;

            if (m_layer != null) {
                txtName.Text = m_layer.Name;
                chkVisible.Checked = m_layer.IsVisible;
                chkLayerUnit.Checked = m_layer.ShowUnit;
                chkShowContour.Checked = m_layer.IsShowContour;
                chkShowLegend.Checked = m_layer.IsLegendOn;
                // Auto range is loaded before auto-scale because checking auto-scale raises its
                // handler, which forces auto range on and locks it.
                chkAutoRange.Checked = m_layer.ColorRamp.IsAuto;
                chkAutoScaleView.Checked = m_layer.IsAutoScaleView;
                chkReverse.Checked = m_layer.ColorRamp.IsReverse;
                txtFormat.Text = m_layer.Format;
                txtOverlap.Text = m_layer.Overlap.ToString();
                txtZOffset.Text = m_layer.ZOffset.ToString();
                colorbxDry.Color = m_layer.ColorRamp.MissingColor;
                // Under and over colors are assigned after the ramp so the layer's stored colors
                // win over any colors UpdateUnderOverColors derives from the selection.
                cbxColorRamp.ColorRamp = m_layer.ColorRamp;
                cbxUnder.Color = m_layer.ColorRamp.UnderColor;
                cbxOver.Color = m_layer.ColorRamp.OverColor;
                cbxSingleColor.Color = m_layer.ColorRamp.SingleColor;
                chkInterpolate.Checked = m_layer.IsInterpolated;
                chkGridLines.Checked = m_layer.ShowGrid;
                // Polygon back mode is only editable for 3D layers; the box is checked when the
                // back faces are drawn as lines rather than filled.
                chkLineBackMode.Enabled = m_layer.IsView3D;
                chkLineBackMode.Checked = (m_layer.BackMode == OpenTK.Graphics.OpenGL.PolygonMode.Line);

                chkOrthorPositive.Checked = m_layer.OrthorPositive;
                // The orthogonal-deviation option only appears for the GridOrtho parameter, though
                // its value is loaded and saved for every layer.
                this.chkOrthorPositive.Visible = m_layer.Parameter.ID == Parameters.GridOrtho;

                // Material editing is disabled when lighting is off and for volume layers.
                if (!Light.LightOn) {
                    btnMaterial.Enabled = false;
                }

                if (m_layer is EE_Volume) {
                    btnMaterial.Enabled = false;
                }

                // A single-color ramp type unchecks the ramp option and shows the single color
                // box; any other type shows the ramp combo instead.
                if (m_layer.ColorRamp.Type == ColorFillStyle.SingleColor) {
                    chkUseRamp.Checked = false;
                    cbxSingleColor.Visible = true;
                }
                else {
                    chkUseRamp.Checked = true;
                    cbxSingleColor.Visible = false;
                }

                trackBarOpacity.Value = m_layer.ColorRamp.Opacity;

                // Setting Checked raises CheckedChanged only when the value changes, so the
                // handlers are called directly to sync the dependent controls even for unchanged
                // values.
                chkColorRampVisible_CheckedChanged(null, null);
                chkShowContour_CheckedChanged(null, null);
                chkAutoRange_CheckedChanged(null, null);
                chkVisible_CheckedChanged(null, null);

                // Limits and tolerance are stored in model units and shown converted by
                // DisplayValue; btnOK_Click converts them back. These are filled after
                // chkAutoRange_CheckedChanged, replacing the text that handler wrote from the
                // layer's Min and Max.
                txtMinVal.Text = m_layer.Parameter.DisplayValue(m_layer.ColorRamp.MinValue).ToString();
                txtMaxVal.Text = m_layer.Parameter.DisplayValue(m_layer.ColorRamp.MaxValue).ToString();
                txtTolerance.Text = m_layer.Parameter.DisplayValue(m_layer.ColorRamp.Tolerance).ToString();
                chkWireFrame.Checked = m_layer.WireFrame;

                // Oil layers show the background and outline group and drop the 3D group; the form
                // height shrinks by each hidden panel's height so no empty band remains.
                if (m_layer is EE_Surface_Oil) {
                    chkShowOutLine.Checked = ((EE_Surface_Oil)m_layer).showDomain_outline;
                    cbxSingleColor.Color = ((EE_Surface_Oil)m_layer).BGColor;
                    outlineSettings.Enabled = chkShowOutLine.Checked;
                    outlineSettings.Style = ((EE_Surface_Oil)m_layer).DomainOutLine;
                    outlineSettings.ColorBox.BackColor = ((EE_Surface_Oil)m_layer).DomainOutLine.Color;
                    outlineSettings.Invalidate();
                    colorboxBGColor.Color = ((EE_Surface_Oil)m_layer).BGColor;
                    panel4.Visible = true;
                    panel5.Visible = false;
                    this.Height -= panel5.Height;
                }
                else if (m_layer.IsView3D) {
                    chkAutoScaleView.Checked = false;
                    chkAutoScaleView.Enabled = false;
                    panel4.Visible = false;
                    this.Height -= panel4.Height;
                    panel2.Visible = false;
                    this.Height -= panel2.Height;
                }
                else {
                    panel4.Visible = false;
                    panel5.Visible = false;
                    this.Height -= panel4.Height;
                    this.Height -= panel5.Height;
                }
            }
        }

        /// <summary>
        /// Copies every control back into the layer, then redraws it; the dialog closes with OK
        /// even when the range check below shows an error.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e) {
            if (m_layer != null) {
                m_layer.OrthorPositive = chkOrthorPositive.Checked;

                m_layer.IsUserChanged = true;
                m_layer.Name = txtName.Text;
                m_layer.IsVisible = chkVisible.Checked;
                m_layer.ShowUnit = chkLayerUnit.Checked;
                m_layer.IsInterpolated = chkInterpolate.Checked;
                m_layer.IsShowContour = chkShowContour.Checked;
                m_layer.IsLegendOn = chkShowLegend.Checked;
                m_layer.IsAutoScaleView = chkAutoScaleView.Checked;
                m_layer.BackMode = chkLineBackMode.Checked ? OpenTK.Graphics.OpenGL.PolygonMode.Line : OpenTK.Graphics.OpenGL.PolygonMode.Fill;
                m_layer.ShowGrid = chkGridLines.Checked;
                m_layer.Format = txtFormat.Text;
                // The legend format is pushed to the parameter as well so both hold the same
                // string.
                m_layer.Parameter.Format = m_layer.Format;

                // Captured before the ramp object is replaced, so an invalid manual range can
                // restore the previous limits onto the new ramp.
                var oldMin = m_layer.ColorRamp.MinValue;
                var oldMax = m_layer.ColorRamp.MaxValue;

                // The layer takes the combo's selected ramp object, and the following lines set
                // its flags and colors.
                m_layer.ColorRamp = (EVRALIX.Common.Graphics.ColorRamp)cbxColorRamp.SelectedItem;
                m_layer.ColorRamp.IsReverse = chkReverse.Checked;
                m_layer.ColorRamp.MissingColor = colorbxDry.Color;
                m_layer.NoData = colorbxDry.Color;
                m_layer.ColorRamp.UnderColor = cbxUnder.Color;
                m_layer.ColorRamp.OverColor = cbxOver.Color;
                m_layer.ColorRamp.IsAuto = chkAutoRange.Checked;
                m_layer.ColorRamp.IsVisible = chkUseRamp.Checked;

                // Example: opacity 128 with single color (10, 20, 30) stores ARGB (128, 10, 20,
                // 30).
                byte op = (byte)trackBarOpacity.Value;
                Color baseColor = cbxSingleColor.Color;
                m_layer.ColorRamp.SingleColor = Color.FromArgb(op, baseColor.R, baseColor.G, baseColor.B);
                m_layer.ColorRamp.Opacity = op;

                // The text is read in display units with the current tolerance as fallback, then
                // converted to model units; with no model units the parsed value is stored
                // unchanged.
                var tolerance = Utilities.ParseFlt(txtTolerance.Text, m_layer.ColorRamp.Tolerance);
                m_layer.ColorRamp.Tolerance = (float)(m_layer.Parameter.ModelUnits?.ConvertFrom(tolerance, m_layer.Parameter.DisplayUnits) ?? tolerance);

                // The fill type follows the ramp check box, matching how the constructor chose the
                // check state from the type.
                if (!chkUseRamp.Checked) {
                    m_layer.ColorRamp.Type = ColorFillStyle.SingleColor;
                }
                else {
                    m_layer.ColorRamp.Type = ColorFillStyle.ColorRamp;
                }

                // The current layer values are the fallback arguments for unparsable text.
                m_layer.Overlap = Utilities.ParseFltSafe(txtOverlap.Text, m_layer.Overlap);
                m_layer.ZOffset = Utilities.ParseFltSafe(txtZOffset.Text, m_layer.ZOffset);
                m_layer.WireFrame = chkWireFrame.Checked;

                // Auto range asks the layer to compute its own limits, ignoring the min and max
                // boxes.
                if (chkAutoRange.Checked) {
                    m_layer.SetAutoColorRange();
                }
                else {
                    double min = Utilities.ParseDblSafe(txtMinVal.Text, m_layer.Min);
                    double max = Utilities.ParseDblSafe(txtMaxVal.Text, m_layer.Max);

                    // Both limits go through the same display-to-model conversion as tolerance
                    // before being compared.
                    min = m_layer.Parameter.ModelUnits?.ConvertFrom(min, m_layer.Parameter.DisplayUnits) ?? min;
                    max = m_layer.Parameter.ModelUnits?.ConvertFrom(max, m_layer.Parameter.DisplayUnits) ?? max;

                    // Equal limits are rejected too: min 5 and max 5 restores the old limits and
                    // shows the error.
                    if (max > min) {
                        m_layer.ColorRamp.SetLimits(min, max);
                    }
                    else {
                        m_layer.ColorRamp.SetLimits(oldMin, oldMax);
                        DialogService.Show("The maximum value should be greater than the minimum value!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // Oil layers also store background color, outline visibility and line style, then
                // rebuild their background.
                if (m_layer is EE_Surface_Oil) {
                    ((EE_Surface_Oil)m_layer).BGColor = cbxSingleColor.Color;
                    ((EE_Surface_Oil)m_layer).showDomain_outline = chkShowOutLine.Checked;
                    ((EE_Surface_Oil)m_layer).DomainOutLine = outlineSettings.Style;
                    ((EE_Surface_Oil)m_layer).BGColor = colorboxBGColor.Color;
                    ((EE_Surface_Oil)m_layer).ReDrawBG();
                }

                // In 3D, smoothing swaps shaded types for their gradient counterparts and back;
                // other view types are left as they are.
                if (m_layer.IsView3D) {
                    if (chkInterpolate.Checked) {
                        if (m_layer.Type3D == Parameter.View3DType.BottomShade) {
                            m_layer.Type3D = Parameter.View3DType.BottomGradient;
                        }
                        else if (m_layer.Type3D == Parameter.View3DType.SurfaceShade) {
                            m_layer.Type3D = Parameter.View3DType.SurfaceGradient;
                        }
                    }
                    else {
                        if (m_layer.Type3D == Parameter.View3DType.BottomGradient) {
                            m_layer.Type3D = Parameter.View3DType.BottomShade;
                        }
                        else if (m_layer.Type3D == Parameter.View3DType.SurfaceGradient) {
                            m_layer.Type3D = Parameter.View3DType.SurfaceShade;
                        }
                    }
                }

                // Redraw happens after all settings, including the 3D type, are applied.
                m_layer.ReDraw();

                // Contours take the ramp's reverse flag and are redrawn so their colors follow the
                // same direction as the surface.
                if (m_layer.IsShowContour && m_layer.Contour != null) {
                    m_layer.Contour.IsReverse = m_layer.ColorRamp.IsReverse;
                    m_layer.Contour.ReDraw();
                }
            }
        }

        /// <summary>
        /// Auto Range check box changed, this function will toggle to show
        /// the auto calculated min and max or allow defined values for
        /// the min and max that is used to fill the color ramp.
        /// </summary>
        private void chkAutoRange_CheckedChanged(object sender, System.EventArgs e) {
            // Manual limits and under/over colors are editable only when auto range is off.
            txtMinVal.Enabled = !chkAutoRange.Checked;
            txtMaxVal.Enabled = !chkAutoRange.Checked;

            cbxUnder.Enabled = !chkAutoRange.Checked;
            cbxOver.Enabled = !chkAutoRange.Checked;


            // With auto range on, the boxes show the layer's data Min and Max in display units;
            // auto-scale is re-enabled only outside 3D.
            if (chkAutoRange.Checked) {
                txtMinVal.Text = m_layer.Parameter.DisplayValue(m_layer.Min).ToString();
                txtMaxVal.Text = m_layer.Parameter.DisplayValue(m_layer.Max).ToString();

                if (!m_layer.IsView3D) {
                    chkAutoScaleView.Enabled = true;
                }
            }
            else {
                // Turning auto range off also clears and locks auto-scale, since auto-scale in
                // turn requires auto range.
                chkAutoScaleView.Checked = false;
                chkAutoScaleView.Enabled = false;
            }
        }

        /// <summary>
        /// Opens the contour settings modally, centered on the manager's parent window; does
        /// nothing when the layer has no contour.
        /// </summary>
        private void btnContour_Click(object sender, System.EventArgs e) {

            if (m_layer.Contour != null) {
                frmContour contourOptions = new frmContour(m_layer.Contour, null);
                Utilities.SetControlCenter(m_layer.Manager.Parent, contourOptions);
                contourOptions.ShowDialog(m_layer.Manager.Parent);
            }
        }



        /// <summary>
        /// Checking the box builds contours first, so the settings and export buttons are enabled
        /// only if a contour object then exists.
        /// </summary>
        private void chkShowContour_CheckedChanged(object sender, System.EventArgs e) {

            if (chkShowContour.Checked) {
                m_layer.UpdateContours();
            }

            btnContourSettings.Enabled = chkShowContour.Checked && m_layer.Contour != null;
            btnContourExport.Enabled = chkShowContour.Checked && m_layer.Contour != null;
        }

        /// <summary>
        /// A hidden layer disables its ramp, contour, legend, name and orthogonal options.
        /// </summary>
        private void chkVisible_CheckedChanged(object sender, System.EventArgs e) {
            grpColorRamp.Enabled = chkVisible.Checked;
            grpContour.Enabled = chkVisible.Checked;
            chkShowLegend.Enabled = chkVisible.Checked;
            txtName.Enabled = chkVisible.Checked;

            this.chkOrthorPositive.Enabled = chkVisible.Checked;
        }

        /// <summary>
        /// The ramp check swaps the ramp combo for the single color box and shows the reverse
        /// option only with a ramp.
        /// </summary>
        private void chkColorRampVisible_CheckedChanged(object sender, System.EventArgs e) {
            txtMinVal.Enabled = !chkAutoRange.Checked;
            txtMaxVal.Enabled = !chkAutoRange.Checked;
            cbxColorRamp.Visible = chkUseRamp.Checked;
            cbxSingleColor.Visible = !chkUseRamp.Checked;
            chkReverse.Visible = chkUseRamp.Checked;
        }

        /// <summary>
        /// Under takes the first blend color and over the last, swapped when reversed; with blend
        /// blue, green, red, under is blue and over red, or red and blue reversed. Nothing changes
        /// without a ramp or colors.
        /// </summary>
        private void UpdateUnderOverColors() {
            var ramp = cbxColorRamp.SelectedItem as ColorRamp;

            if (ramp != null && ramp.ColorBlend != null && ramp.ColorBlend.Colors.Length > 0) {
                int last = ramp.ColorBlend.Colors.Length - 1;
                cbxUnder.Color = chkReverse.Checked ? ramp.ColorBlend.Colors[last] : ramp.ColorBlend.Colors[0];
                cbxOver.Color = chkReverse.Checked ? ramp.ColorBlend.Colors[0] : ramp.ColorBlend.Colors[last];
            }
        }

        private void cbxColorRamp_SelectedIndexChanged(object sender, System.EventArgs e) {
            UpdateUnderOverColors();
        }

        private void chkReverse_CheckedChanged(object sender, System.EventArgs e) {
            UpdateUnderOverColors();
        }

        /// <summary>
        /// Auto-scale forces auto range on and locks it while checked; unchecking unlocks it
        /// without changing its state.
        /// </summary>
        private void chkAutoScaleView_CheckedChanged(object sender, System.EventArgs e) {
            bool value = chkAutoScaleView.Checked;
            chkAutoRange.Enabled = !value;

            if (value) {
                chkAutoRange.Checked = true;
            }
        }

        /// <summary>
        /// Attaches help text through a separate ToolTip instance besides the designer's toolTip1.
        /// </summary>
        private void SetToolTips() {
            ToolTip tip = new ToolTip();

            tip.SetToolTip(txtName, "Layer name");
            tip.SetToolTip(chkVisible, "Toggle layer on/off");
            tip.SetToolTip(chkShowLegend, "Show layer in View2DH legend");
            tip.SetToolTip(chkUseRamp, "Display values using a color ramp");
            tip.SetToolTip(chkInterpolate, "Display values using interpolated data");
            tip.SetToolTip(chkReverse, "Reverse the color ramp");
            tip.SetToolTip(chkAutoRange, "Using color ramp for all data values");
            tip.SetToolTip(chkAutoScaleView, "Automatic update cell colors using the data range of only visible cells");
            tip.SetToolTip(cbxColorRamp, "Color ramp to display data values");
            tip.SetToolTip(txtMinVal, "Minimum value shown using the color ramp");
            tip.SetToolTip(txtMaxVal, "Maximum value shown using the color ramp");
            tip.SetToolTip(cbxUnder, "Color for the values bellow the specified Minimum");
            tip.SetToolTip(cbxOver, "Color for the values above the specified Maximum");
            tip.SetToolTip(colorbxDry, "Color for dry cells/missing data");
            tip.SetToolTip(txtFormat, "Format for displaying min./max. values in the legend. Double click to change the format");
            tip.SetToolTip(txtOverlap, "Number of overlapped pixels between adjacent cells");
            tip.SetToolTip(chkShowContour, "Show contour lines and labels. You should check this first to be able to set the contour settings");
            tip.SetToolTip(btnContourSettings, "Setup the options for showing contours");
            tip.SetToolTip(btnContourExport, "Export contour lines to a p2d file");
            tip.SetToolTip(btnOK, "Apply the changes and return");
            tip.SetToolTip(btnCancel, "Return and discard the changes");
            tip.SetToolTip(btnNumberFormat, "Number format options");
        }

        /// <summary>
        /// Outline line settings are editable only while the outline is shown.
        /// </summary>
        private void chkShowOutLine_CheckedChanged(object sender, System.EventArgs e) {
            outlineSettings.Enabled = chkShowOutLine.Checked;
        }

        /// <summary>
        /// Creates a default material when the layer has none, hands that object to the material
        /// dialog and redraws the layer only when the dialog returns OK.
        /// </summary>
        private void btnMaterial_Click(object sender, System.EventArgs e) {
            if (m_layer == null) {
                return;
            }

            m_layer.Material = m_layer.Material ?? new Material();
            Material m = m_layer.Material;
            frmMaterialOptions frm = new frmMaterialOptions(m);

            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK) {
                m_layer.ReDraw();
            }
        }

        /// <summary>
        /// The format box is read-only, so double-clicking it or pressing the number format button
        /// opens the format dialog.
        /// </summary>
        private void txtFormat_DoubleClick(object sender, System.EventArgs e) {
            btnOptFormat_Click(sender, e);
        }

        /// <summary>
        /// The dialog starts from the current format text and writes its result back only on OK;
        /// the layer gets it later in btnOK_Click.
        /// </summary>
        private void btnOptFormat_Click(object sender, System.EventArgs e) {
            frmNumFormat frm = new frmNumFormat(txtFormat.Text, false);

            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
                txtFormat.Text = frm.Format;
            }
        }

        private void frmSurfaceOptions_Load(object sender, EventArgs e) {
            if (m_layer != null) {
                var b = m_layer.IsView3D;
            }
        }

        /// <summary>
        /// Exports the layer's contour lines to the chosen file, starting in the stored working
        /// folder and saving the chosen folder back as the new working folder.
        /// </summary>
        private void btnExportContour_Click(object sender, EventArgs e) {
            if (m_layer.Contour != null) {
                var dialog = new SaveFileDialog();
                dialog.Filter = "P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                dialog.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (dialog.ShowDialog() == DialogResult.OK) {
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dialog.FileName));

                    var ext = System.IO.Path.GetExtension(dialog.FileName).ToLower();
                    var success = $"The contour lines have been exported successfully to\n{dialog.FileName}";

                    // A wait cursor is shown during the export and reset afterwards.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var rslt = m_layer.Contour.ExportContourLines(dialog.FileName);
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;


                    // A confirmation is shown only when the export returns true.
                    if (rslt == true) {
                        DialogService.Show(success);
                    }
                }
            }
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only managed disposal releases the designer container and the components it holds.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support 
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.chkInterpolate = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkAutoRange = new System.Windows.Forms.CheckBox();
            this.txtMinVal = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtMaxVal = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.chkShowContour = new System.Windows.Forms.CheckBox();
            this.grpGeneralInformation = new System.Windows.Forms.GroupBox();
            this.chkLayerUnit = new System.Windows.Forms.CheckBox();
            this.grpColorRamp = new System.Windows.Forms.GroupBox();
            this.txtTolerance = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.btnNumberFormat = new System.Windows.Forms.Button();
            this.trackBarOpacity = new System.Windows.Forms.TrackBar();
            this.cbxSingleColor = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxColorRamp = new EVRALIX.Common.Graphics.Controls.ColorRampComboBox();
            this.txtOverlap = new System.Windows.Forms.TextBox();
            this.chkUseRamp = new System.Windows.Forms.CheckBox();
            this.chkAutoScaleView = new System.Windows.Forms.CheckBox();
            this.cbxOver = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.colorbxDry = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxUnder = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lblOverlap = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.grpContour = new System.Windows.Forms.GroupBox();
            this.btnContourExport = new System.Windows.Forms.Button();
            this.btnContourSettings = new System.Windows.Forms.Button();
            this.grpBackgroundDomain = new System.Windows.Forms.GroupBox();
            this.colorboxBGColor = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.label14 = new System.Windows.Forms.Label();
            this.outlineSettings = new EVRALIX.Common.Graphics.Controls.LineSettings();
            this.chkShowOutLine = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.chkOrthorPositive = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtZOffset = new System.Windows.Forms.TextBox();
            this.lblZOffset = new System.Windows.Forms.Label();
            this.chkGridLines = new System.Windows.Forms.CheckBox();
            this.btnMaterial = new System.Windows.Forms.Button();
            this.chkLineBackMode = new System.Windows.Forms.CheckBox();
            this.chkWireFrame = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpGeneralInformation.SuspendLayout();
            this.grpColorRamp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOpacity)).BeginInit();
            this.grpContour.SuspendLayout();
            this.grpBackgroundDomain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(20, 20);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(135, 22);
            this.txtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(268, 23);
            this.txtName.TabIndex = 1;
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(9, 52);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(144, 20);
            this.chkVisible.TabIndex = 2;
            this.chkVisible.Text = "Layer Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
            // 
            // chkInterpolate
            // 
            this.chkInterpolate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkInterpolate.Location = new System.Drawing.Point(279, 103);
            this.chkInterpolate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkInterpolate.Name = "chkInterpolate";
            this.chkInterpolate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkInterpolate.Size = new System.Drawing.Size(124, 20);
            this.chkInterpolate.TabIndex = 8;
            this.chkInterpolate.Text = "Smooth Field";
            this.chkInterpolate.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(44, 129);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 23);
            this.label2.TabIndex = 9;
            this.label2.Text = "Color Ramp:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkAutoRange
            // 
            this.chkAutoRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoRange.Location = new System.Drawing.Point(23, 27);
            this.chkAutoRange.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoRange.Name = "chkAutoRange";
            this.chkAutoRange.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAutoRange.Size = new System.Drawing.Size(195, 20);
            this.chkAutoRange.TabIndex = 0;
            this.chkAutoRange.Text = "Automatic Range";
            this.chkAutoRange.UseVisualStyleBackColor = true;
            this.chkAutoRange.CheckedChanged += new System.EventHandler(this.chkAutoRange_CheckedChanged);
            // 
            // txtMinVal
            // 
            this.txtMinVal.Location = new System.Drawing.Point(138, 55);
            this.txtMinVal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Size = new System.Drawing.Size(82, 23);
            this.txtMinVal.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(51, 55);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 23);
            this.label3.TabIndex = 2;
            this.label3.Text = "Min. Value:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Location = new System.Drawing.Point(316, 55);
            this.txtMaxVal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Size = new System.Drawing.Size(87, 23);
            this.txtMaxVal.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(229, 55);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 23);
            this.label4.TabIndex = 4;
            this.label4.Text = "Max. Value:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowLegend.Location = new System.Drawing.Point(265, 52);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowLegend.Size = new System.Drawing.Size(138, 20);
            this.chkShowLegend.TabIndex = 4;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(237, 7);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 90;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(333, 7);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 95;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkReverse
            // 
            this.chkReverse.Location = new System.Drawing.Point(178, 103);
            this.chkReverse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkReverse.Size = new System.Drawing.Size(93, 20);
            this.chkReverse.TabIndex = 7;
            this.chkReverse.Text = "Reverse";
            this.chkReverse.UseVisualStyleBackColor = true;
            this.chkReverse.CheckedChanged += new System.EventHandler(this.chkReverse_CheckedChanged);
            // 
            // chkShowContour
            // 
            this.chkShowContour.Location = new System.Drawing.Point(7, 22);
            this.chkShowContour.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowContour.Name = "chkShowContour";
            this.chkShowContour.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowContour.Size = new System.Drawing.Size(148, 20);
            this.chkShowContour.TabIndex = 0;
            this.chkShowContour.Text = "Show Contours";
            this.chkShowContour.UseVisualStyleBackColor = true;
            this.chkShowContour.CheckedChanged += new System.EventHandler(this.chkShowContour_CheckedChanged);
            // 
            // grpGeneralInformation
            // 
            this.grpGeneralInformation.Controls.Add(this.txtName);
            this.grpGeneralInformation.Controls.Add(this.label1);
            this.grpGeneralInformation.Controls.Add(this.chkLayerUnit);
            this.grpGeneralInformation.Controls.Add(this.chkVisible);
            this.grpGeneralInformation.Controls.Add(this.chkShowLegend);
            this.grpGeneralInformation.Location = new System.Drawing.Point(12, 3);
            this.grpGeneralInformation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGeneralInformation.Name = "grpGeneralInformation";
            this.grpGeneralInformation.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGeneralInformation.Size = new System.Drawing.Size(416, 80);
            this.grpGeneralInformation.TabIndex = 0;
            this.grpGeneralInformation.TabStop = false;
            this.grpGeneralInformation.Text = "General Information";
            // 
            // chkLayerUnit
            // 
            this.chkLayerUnit.Location = new System.Drawing.Point(160, 52);
            this.chkLayerUnit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLayerUnit.Name = "chkLayerUnit";
            this.chkLayerUnit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkLayerUnit.Size = new System.Drawing.Size(98, 20);
            this.chkLayerUnit.TabIndex = 3;
            this.chkLayerUnit.Text = "Show Unit";
            this.chkLayerUnit.UseVisualStyleBackColor = true;
            this.chkLayerUnit.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
            // 
            // grpColorRamp
            // 
            this.grpColorRamp.Controls.Add(this.txtTolerance);
            this.grpColorRamp.Controls.Add(this.label11);
            this.grpColorRamp.Controls.Add(this.btnNumberFormat);
            this.grpColorRamp.Controls.Add(this.trackBarOpacity);
            this.grpColorRamp.Controls.Add(this.cbxSingleColor);
            this.grpColorRamp.Controls.Add(this.cbxColorRamp);
            this.grpColorRamp.Controls.Add(this.label2);
            this.grpColorRamp.Controls.Add(this.txtOverlap);
            this.grpColorRamp.Controls.Add(this.chkInterpolate);
            this.grpColorRamp.Controls.Add(this.txtMaxVal);
            this.grpColorRamp.Controls.Add(this.chkUseRamp);
            this.grpColorRamp.Controls.Add(this.chkReverse);
            this.grpColorRamp.Controls.Add(this.chkAutoScaleView);
            this.grpColorRamp.Controls.Add(this.cbxOver);
            this.grpColorRamp.Controls.Add(this.colorbxDry);
            this.grpColorRamp.Controls.Add(this.cbxUnder);
            this.grpColorRamp.Controls.Add(this.txtFormat);
            this.grpColorRamp.Controls.Add(this.label5);
            this.grpColorRamp.Controls.Add(this.txtMinVal);
            this.grpColorRamp.Controls.Add(this.lblOverlap);
            this.grpColorRamp.Controls.Add(this.label10);
            this.grpColorRamp.Controls.Add(this.label8);
            this.grpColorRamp.Controls.Add(this.label4);
            this.grpColorRamp.Controls.Add(this.label9);
            this.grpColorRamp.Controls.Add(this.chkAutoRange);
            this.grpColorRamp.Controls.Add(this.label7);
            this.grpColorRamp.Controls.Add(this.label3);
            this.grpColorRamp.Location = new System.Drawing.Point(12, 90);
            this.grpColorRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpColorRamp.Name = "grpColorRamp";
            this.grpColorRamp.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpColorRamp.Size = new System.Drawing.Size(416, 282);
            this.grpColorRamp.TabIndex = 1;
            this.grpColorRamp.TabStop = false;
            this.grpColorRamp.Text = "Color Ramp Settings";
            // 
            // txtTolerance
            // 
            this.txtTolerance.Location = new System.Drawing.Point(135, 220);
            this.txtTolerance.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTolerance.Name = "txtTolerance";
            this.txtTolerance.Size = new System.Drawing.Size(87, 23);
            this.txtTolerance.TabIndex = 25;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(48, 220);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(89, 23);
            this.label11.TabIndex = 24;
            this.label11.Text = "Tolerance:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnNumberFormat
            // 
            this.btnNumberFormat.Location = new System.Drawing.Point(195, 247);
            this.btnNumberFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNumberFormat.Name = "btnNumberFormat";
            this.btnNumberFormat.Size = new System.Drawing.Size(29, 27);
            this.btnNumberFormat.TabIndex = 23;
            this.btnNumberFormat.Text = "...";
            this.btnNumberFormat.UseVisualStyleBackColor = true;
            this.btnNumberFormat.Click += new System.EventHandler(this.txtFormat_DoubleClick);
            // 
            // trackBarOpacity
            // 
            this.trackBarOpacity.AutoSize = false;
            this.trackBarOpacity.Location = new System.Drawing.Point(316, 188);
            this.trackBarOpacity.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.trackBarOpacity.Maximum = 255;
            this.trackBarOpacity.Name = "trackBarOpacity";
            this.trackBarOpacity.Size = new System.Drawing.Size(86, 27);
            this.trackBarOpacity.TabIndex = 18;
            this.trackBarOpacity.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // cbxSingleColor
            // 
            this.cbxSingleColor.AnchorSize = new System.Drawing.Size(80, 24);
            this.cbxSingleColor.BackColor = System.Drawing.Color.White;
            this.cbxSingleColor.Color = System.Drawing.Color.White;
            this.cbxSingleColor.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxSingleColor.Location = new System.Drawing.Point(136, 129);
            this.cbxSingleColor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxSingleColor.Name = "cbxSingleColor";
            this.cbxSingleColor.Size = new System.Drawing.Size(80, 24);
            this.cbxSingleColor.TabIndex = 1;
            // 
            // cbxColorRamp
            // 
            this.cbxColorRamp.ColorPalette = null;
            this.cbxColorRamp.ColorRamp = null;
            this.cbxColorRamp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxColorRamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxColorRamp.FormattingEnabled = true;
            this.cbxColorRamp.Location = new System.Drawing.Point(135, 129);
            this.cbxColorRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxColorRamp.Name = "cbxColorRamp";
            this.cbxColorRamp.Size = new System.Drawing.Size(268, 24);
            this.cbxColorRamp.TabIndex = 10;
            this.cbxColorRamp.SelectedIndexChanged += new System.EventHandler(this.cbxColorRamp_SelectedIndexChanged);
            // 
            // txtOverlap
            // 
            this.txtOverlap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOverlap.Location = new System.Drawing.Point(352, 220);
            this.txtOverlap.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtOverlap.Name = "txtOverlap";
            this.txtOverlap.Size = new System.Drawing.Size(51, 23);
            this.txtOverlap.TabIndex = 22;
            // 
            // chkUseRamp
            // 
            this.chkUseRamp.Location = new System.Drawing.Point(2, 103);
            this.chkUseRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseRamp.Name = "chkUseRamp";
            this.chkUseRamp.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkUseRamp.Size = new System.Drawing.Size(169, 20);
            this.chkUseRamp.TabIndex = 6;
            this.chkUseRamp.Text = "Filled with Color Ramp";
            this.chkUseRamp.UseVisualStyleBackColor = true;
            this.chkUseRamp.CheckedChanged += new System.EventHandler(this.chkColorRampVisible_CheckedChanged);
            // 
            // chkAutoScaleView
            // 
            this.chkAutoScaleView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoScaleView.Location = new System.Drawing.Point(229, 29);
            this.chkAutoScaleView.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoScaleView.Name = "chkAutoScaleView";
            this.chkAutoScaleView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAutoScaleView.Size = new System.Drawing.Size(175, 20);
            this.chkAutoScaleView.TabIndex = 1;
            this.chkAutoScaleView.Text = "Auto-Scale with View";
            this.chkAutoScaleView.UseVisualStyleBackColor = true;
            this.chkAutoScaleView.CheckedChanged += new System.EventHandler(this.chkAutoScaleView_CheckedChanged);
            // 
            // cbxOver
            // 
            this.cbxOver.AnchorSize = new System.Drawing.Size(86, 24);
            this.cbxOver.BackColor = System.Drawing.Color.White;
            this.cbxOver.Color = System.Drawing.Color.White;
            this.cbxOver.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxOver.Location = new System.Drawing.Point(316, 160);
            this.cbxOver.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxOver.Name = "cbxOver";
            this.cbxOver.Size = new System.Drawing.Size(86, 24);
            this.cbxOver.TabIndex = 14;
            // 
            // colorbxDry
            // 
            this.colorbxDry.AnchorSize = new System.Drawing.Size(82, 24);
            this.colorbxDry.BackColor = System.Drawing.Color.White;
            this.colorbxDry.Color = System.Drawing.Color.White;
            this.colorbxDry.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorbxDry.Location = new System.Drawing.Point(135, 190);
            this.colorbxDry.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.colorbxDry.Name = "colorbxDry";
            this.colorbxDry.Size = new System.Drawing.Size(82, 24);
            this.colorbxDry.TabIndex = 16;
            // 
            // cbxUnder
            // 
            this.cbxUnder.AnchorSize = new System.Drawing.Size(82, 24);
            this.cbxUnder.BackColor = System.Drawing.Color.White;
            this.cbxUnder.Color = System.Drawing.Color.White;
            this.cbxUnder.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxUnder.Location = new System.Drawing.Point(135, 160);
            this.cbxUnder.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxUnder.Name = "cbxUnder";
            this.cbxUnder.Size = new System.Drawing.Size(82, 24);
            this.cbxUnder.TabIndex = 12;
            // 
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(136, 249);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.ReadOnly = true;
            this.txtFormat.Size = new System.Drawing.Size(51, 23);
            this.txtFormat.TabIndex = 20;
            this.txtFormat.DoubleClick += new System.EventHandler(this.txtFormat_DoubleClick);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(9, 250);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(125, 23);
            this.label5.TabIndex = 19;
            this.label5.Text = "Legend Format:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblOverlap
            // 
            this.lblOverlap.Location = new System.Drawing.Point(232, 220);
            this.lblOverlap.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblOverlap.Name = "lblOverlap";
            this.lblOverlap.Size = new System.Drawing.Size(113, 23);
            this.lblOverlap.TabIndex = 21;
            this.lblOverlap.Text = "Cell Overlap:";
            this.lblOverlap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(261, 193);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(51, 15);
            this.label10.TabIndex = 17;
            this.label10.Text = "Opacity:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(236, 165);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 15);
            this.label8.TabIndex = 13;
            this.label8.Text = "Over Range:";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(9, 190);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(125, 23);
            this.label9.TabIndex = 15;
            this.label9.Text = "Dry Cell  Color:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(2, 163);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(133, 23);
            this.label7.TabIndex = 11;
            this.label7.Text = "Under Range Color:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpContour
            // 
            this.grpContour.Controls.Add(this.btnContourExport);
            this.grpContour.Controls.Add(this.btnContourSettings);
            this.grpContour.Controls.Add(this.chkShowContour);
            this.grpContour.Location = new System.Drawing.Point(12, 0);
            this.grpContour.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpContour.Name = "grpContour";
            this.grpContour.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpContour.Size = new System.Drawing.Size(416, 54);
            this.grpContour.TabIndex = 2;
            this.grpContour.TabStop = false;
            this.grpContour.Text = "Contour Options";
            // 
            // btnContourExport
            // 
            this.btnContourExport.Location = new System.Drawing.Point(304, 15);
            this.btnContourExport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnContourExport.Name = "btnContourExport";
            this.btnContourExport.Size = new System.Drawing.Size(88, 27);
            this.btnContourExport.TabIndex = 2;
            this.btnContourExport.Text = "Export";
            this.btnContourExport.UseVisualStyleBackColor = true;
            this.btnContourExport.Click += new System.EventHandler(this.btnExportContour_Click);
            // 
            // btnContourSettings
            // 
            this.btnContourSettings.Location = new System.Drawing.Point(195, 15);
            this.btnContourSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnContourSettings.Name = "btnContourSettings";
            this.btnContourSettings.Size = new System.Drawing.Size(88, 27);
            this.btnContourSettings.TabIndex = 1;
            this.btnContourSettings.Text = "Settings";
            this.btnContourSettings.UseVisualStyleBackColor = true;
            this.btnContourSettings.Click += new System.EventHandler(this.btnContour_Click);
            // 
            // grpBackgroundDomain
            // 
            this.grpBackgroundDomain.Controls.Add(this.colorboxBGColor);
            this.grpBackgroundDomain.Controls.Add(this.label14);
            this.grpBackgroundDomain.Controls.Add(this.outlineSettings);
            this.grpBackgroundDomain.Controls.Add(this.chkShowOutLine);
            this.grpBackgroundDomain.Location = new System.Drawing.Point(12, 1);
            this.grpBackgroundDomain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBackgroundDomain.Name = "grpBackgroundDomain";
            this.grpBackgroundDomain.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBackgroundDomain.Size = new System.Drawing.Size(416, 148);
            this.grpBackgroundDomain.TabIndex = 3;
            this.grpBackgroundDomain.TabStop = false;
            this.grpBackgroundDomain.Text = "Domains BackGround";
            // 
            // colorboxBGColor
            // 
            this.colorboxBGColor.AnchorSize = new System.Drawing.Size(68, 24);
            this.colorboxBGColor.BackColor = System.Drawing.Color.White;
            this.colorboxBGColor.Color = System.Drawing.Color.White;
            this.colorboxBGColor.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorboxBGColor.Location = new System.Drawing.Point(135, 21);
            this.colorboxBGColor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.colorboxBGColor.Name = "colorboxBGColor";
            this.colorboxBGColor.Size = new System.Drawing.Size(68, 24);
            this.colorboxBGColor.TabIndex = 60;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(6, 23);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(126, 23);
            this.label14.TabIndex = 59;
            this.label14.Text = "Background Color:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // outlineSettings
            // 
            this.outlineSettings.Caption = "OutLine Options";
            this.outlineSettings.Location = new System.Drawing.Point(93, 54);
            this.outlineSettings.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.outlineSettings.Name = "outlineSettings";
            this.outlineSettings.SelectedIndex = -1;
            this.outlineSettings.Size = new System.Drawing.Size(310, 88);
            this.outlineSettings.TabIndex = 3;
            // 
            // chkShowOutLine
            // 
            this.chkShowOutLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowOutLine.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowOutLine.Location = new System.Drawing.Point(265, 25);
            this.chkShowOutLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowOutLine.Name = "chkShowOutLine";
            this.chkShowOutLine.Size = new System.Drawing.Size(138, 20);
            this.chkShowOutLine.TabIndex = 2;
            this.chkShowOutLine.Text = "Show Outline";
            this.chkShowOutLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowOutLine.UseVisualStyleBackColor = true;
            this.chkShowOutLine.CheckedChanged += new System.EventHandler(this.chkShowOutLine_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grpGeneralInformation);
            this.panel1.Controls.Add(this.grpColorRamp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(434, 378);
            this.panel1.TabIndex = 96;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.grpContour);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 378);
            this.panel2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(434, 61);
            this.panel2.TabIndex = 96;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.chkOrthorPositive);
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Controls.Add(this.btnOK);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 688);
            this.panel3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(434, 42);
            this.panel3.TabIndex = 96;
            // 
            // chkOrthorPositive
            // 
            this.chkOrthorPositive.Location = new System.Drawing.Point(13, 11);
            this.chkOrthorPositive.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkOrthorPositive.Name = "chkOrthorPositive";
            this.chkOrthorPositive.Size = new System.Drawing.Size(211, 20);
            this.chkOrthorPositive.TabIndex = 96;
            this.chkOrthorPositive.Text = "Positive Orthogonal Deviation";
            this.toolTip1.SetToolTip(this.chkOrthorPositive, "Polyline Back Mode");
            this.chkOrthorPositive.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.grpBackgroundDomain);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 439);
            this.panel4.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(434, 157);
            this.panel4.TabIndex = 96;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.groupBox1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(0, 596);
            this.panel5.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(434, 92);
            this.panel5.TabIndex = 96;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtZOffset);
            this.groupBox1.Controls.Add(this.lblZOffset);
            this.groupBox1.Controls.Add(this.chkGridLines);
            this.groupBox1.Controls.Add(this.btnMaterial);
            this.groupBox1.Controls.Add(this.chkLineBackMode);
            this.groupBox1.Controls.Add(this.chkWireFrame);
            this.groupBox1.Location = new System.Drawing.Point(12, 6);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox1.Size = new System.Drawing.Size(416, 81);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "View 3D Settings";
            // 
            // txtZOffset
            // 
            this.txtZOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtZOffset.Location = new System.Drawing.Point(138, 49);
            this.txtZOffset.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtZOffset.Name = "txtZOffset";
            this.txtZOffset.Size = new System.Drawing.Size(87, 23);
            this.txtZOffset.TabIndex = 24;
            this.txtZOffset.Text = "0";
            this.toolTip1.SetToolTip(this.txtZOffset, "Vertical offset when displaying the bottom surface and the water column");
            // 
            // lblZOffset
            // 
            this.lblZOffset.Location = new System.Drawing.Point(19, 49);
            this.lblZOffset.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblZOffset.Name = "lblZOffset";
            this.lblZOffset.Size = new System.Drawing.Size(113, 23);
            this.lblZOffset.TabIndex = 23;
            this.lblZOffset.Text = "Z Offset:";
            this.lblZOffset.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkGridLines
            // 
            this.chkGridLines.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkGridLines.Checked = true;
            this.chkGridLines.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGridLines.Location = new System.Drawing.Point(114, 22);
            this.chkGridLines.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkGridLines.Name = "chkGridLines";
            this.chkGridLines.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkGridLines.Size = new System.Drawing.Size(140, 23);
            this.chkGridLines.TabIndex = 9;
            this.chkGridLines.Text = "Show Grid Lines";
            this.chkGridLines.UseVisualStyleBackColor = true;
            // 
            // btnMaterial
            // 
            this.btnMaterial.Location = new System.Drawing.Point(20, 20);
            this.btnMaterial.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnMaterial.Name = "btnMaterial";
            this.btnMaterial.Size = new System.Drawing.Size(88, 27);
            this.btnMaterial.TabIndex = 8;
            this.btnMaterial.Text = "Material";
            this.btnMaterial.UseVisualStyleBackColor = true;
            this.btnMaterial.Click += new System.EventHandler(this.btnMaterial_Click);
            // 
            // chkLineBackMode
            // 
            this.chkLineBackMode.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkLineBackMode.Location = new System.Drawing.Point(240, 51);
            this.chkLineBackMode.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLineBackMode.Name = "chkLineBackMode";
            this.chkLineBackMode.Size = new System.Drawing.Size(163, 20);
            this.chkLineBackMode.TabIndex = 2;
            this.chkLineBackMode.Text = "Polyline Back Mode";
            this.chkLineBackMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkLineBackMode, "Polyline Back Mode");
            this.chkLineBackMode.UseVisualStyleBackColor = true;
            this.chkLineBackMode.CheckedChanged += new System.EventHandler(this.chkShowOutLine_CheckedChanged);
            // 
            // chkWireFrame
            // 
            this.chkWireFrame.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkWireFrame.Location = new System.Drawing.Point(264, 23);
            this.chkWireFrame.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkWireFrame.Name = "chkWireFrame";
            this.chkWireFrame.Size = new System.Drawing.Size(139, 20);
            this.chkWireFrame.TabIndex = 2;
            this.chkWireFrame.Text = "Wire Frame";
            this.chkWireFrame.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkWireFrame.UseVisualStyleBackColor = true;
            this.chkWireFrame.CheckedChanged += new System.EventHandler(this.chkShowOutLine_CheckedChanged);
            // 
            // frmSurfaceOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 730);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSurfaceOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Layer Properties";
            this.Load += new System.EventHandler(this.frmSurfaceOptions_Load);
            this.grpGeneralInformation.ResumeLayout(false);
            this.grpGeneralInformation.PerformLayout();
            this.grpColorRamp.ResumeLayout(false);
            this.grpColorRamp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOpacity)).EndInit();
            this.grpContour.ResumeLayout(false);
            this.grpBackgroundDomain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
