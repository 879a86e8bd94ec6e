/*
 * Edits the display settings of one surface layer. The layer constructor copies the layer's state
 * into the controls, the CheckedChanged handlers keep the dependent controls enabled or visible in
 * step, and btnOK_Click writes the controls back to the layer. Minimum, maximum and tolerance are
 * shown in the unit picked in cbxDisplayUnits and converted back to model units on OK.
 * m_lastSelectedUnit lets a unit switch convert values the user has already typed. Some actions
 * change the layer at once rather than on OK: turning contours on, the Material dialog and the
 * contour Settings dialog.
 */
using OpenTK.Graphics.OpenGL;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Which panels are shown depends on the layer kind. Oil layers get the background-domain
    /// panel, View3D layers get the 3D panel and lose the contour panel, and all other layers get
    /// only the contour panel.
    /// </summary>
    public class frmSurfaceOptions : Form
    {
        #region Member Variables
        /// <summary>Layer to be edited</summary>
        private EE_Surface m_layer;

        /// <summary>
        /// Tracks the previously selected display unit so we can convert color ramp
        /// min/max/tolerance values whenever the user changes the unit dropdown.
        /// </summary>
        private Units m_lastSelectedUnit;

        /// <summary>Suppress the nudDec ValueChanged handler while we sync from the format string.</summary>
        private bool _suppressDecChanged;
        #endregion

        /// <summary>
        /// Disposed in Dispose. It owns toolTip1, but not the separate ToolTip that SetToolTips
        /// creates.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox txtName;
        private CheckBox chkVisible;
        private CheckBox chkInterpolate;
        private Label label2;
        private CheckBox chkAutoRange;
        private TextBox txtMinVal;
        private Label label3;
        private TextBox txtMaxVal;
        private Label label4;
        private CheckBox chkShowLegend;
        private Button btnOK;
        private Button btnCancel;
        private CheckBox chkReverse;
        /// <summary>
        /// On OK, its SelectedItem replaces the layer's ColorRamp object, and every later ramp
        /// setting is applied to that object.
        /// </summary>
        private ColorRampComboBox cbxColorRamp;
        private CheckBox chkShowContour;
        private GroupBox grpGeneralInformation;
        private GroupBox grpColorRamp;
        private GroupBox grpContour;
        private Button btnContourSettings;
        private CheckBox chkUseRamp;
        /// <summary>
        /// Read-only: the format changes only through frmNumFormat or the nudDec spinner, which
        /// both rewrite this text.
        /// </summary>
        private TextBox txtFormat;
        private NumericUpDown nudDec;
        private Label label5;
        private Label lblOverlap;
        private TextBox txtOverlap;
        private ColorBox cbxOver;
        private ColorBox cbxUnder;
        private Label label8;
        private Label label7;
        /// <summary>
        /// One color serves two purposes: on OK it becomes both ColorRamp.MissingColor and the
        /// layer's NoData.
        /// </summary>
        private ColorBox colorbxDry;
        private Label label9;
        private CheckBox chkAutoScaleView;
        private Button btnRangeFromRun;
        private Label label10;
        /// <summary>
        /// Range 0 to 255 (Maximum is 255 in the designer). It is used directly as the alpha byte
        /// of the single color.
        /// </summary>
        private TrackBar trackBarOpacity;
        private GroupBox grpBackgroundDomain;
        private LineSettings outlineSettings;
        private ColorBox cbxSingleColor;
        private CheckBox chkShowOutLine;
        private CheckBox chkLayerUnit;
        /// <summary>
        /// panel1 holds General and Color Ramp, panel2 Contour, panel3 OK/Cancel, panel4 Background
        /// Domain and panel5 View 3D. Hidden panels collapse through docking, so the constructor
        /// can size the form from the visible ones.
        /// </summary>
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private GroupBox groupBox1;
        private Button btnMaterial;
        private CheckBox chkWireFrame;
        private Button btnNumberFormat;
        private ColorBox colorboxBGColor;
        private Label label14;
        private TextBox txtTolerance;
        private Label label11;
        private Button btnContourExport;
        private CheckBox chkGridLines;
        private CheckBox chkLineBackMode;
        private System.Windows.Forms.ToolTip toolTip1;
        private TextBox txtZOffset;
        private Label lblZOffset;
        private CheckBox checkBox1;
        private CheckBox chkOrthorPositive;
        private Label lblDisplayUnits;
        /// <summary>
        /// Shown only when the layer's parameter has selectable units. Its SelectedIndexChanged
        /// handler is attached in InitDisplayUnitsComboBox, not in the designer.
        /// </summary>
        private ComboBox cbxDisplayUnits;

        /// <summary>
        /// Constructor
        /// </summary>
        public frmSurfaceOptions()
        {
            // Controls must exist before SetToolTips attaches tooltips to them and before the
            // layer constructor fills them.
            InitializeComponent();
            SetToolTips();
        }

        /// <summary>
        /// Constructor with specified layer
        /// </summary>
        /// <param name="layer">Layer</param>
        public frmSurfaceOptions(EE_Surface layer)
            : this()
        {
            // With a null layer the controls keep their designer defaults, and btnOK_Click writes
            // nothing.
            m_layer = layer;

            if (m_layer != null)
            {
                // Base panel heights
                int h1 = panel1.Height;   // General + Color Ramp + buttons
                // These are designer heights, taken before any panel is hidden. At design size,
                // panel1 is 405, panel2 61, panel3 42 and panel4 157.
                int h2 = panel2.Height;   // Contour Options
                int h3 = panel3.Height;   // OK/Cancel
                int h4 = panel4.Height;   // Background Domain
                // panel5 is docked Fill with a designer height of 0, so its own Height can't be
                // used. groupBox1's Bottom plus Top gives the group height plus an equal margin
                // above and below: 87 + 6 = 93.
                int h5 = groupBox1.Bottom + groupBox1.Top;  // View3D settings groupbox height

                // Panel visibility flags
                bool showContour = true;    // panel2: Contour Options — shown by default
                bool showBGDomain = false;  // panel4: Background Domain — EE_Surface_Oil only
                bool showView3D = true;     // panel5: View 3D Settings — shown for all view-3D surface layers

                txtName.Text = m_layer.Name;
                chkVisible.Checked = m_layer.IsVisible;
                chkLayerUnit.Checked = m_layer.ShowUnit;
                // Must run before the min/max/tolerance textboxes are filled, because
                // ConvertToDisplayUnits reads the unit selected in this combo box.
                InitDisplayUnitsComboBox();

                chkShowContour.Checked = m_layer.IsShowContour;
                chkShowLegend.Checked = m_layer.IsLegendOn;
                chkAutoRange.Checked = m_layer.ColorRamp.IsAuto;
                chkAutoScaleView.Checked = m_layer.IsAutoScaleView;
                chkReverse.Checked = m_layer.ColorRamp.IsReverse;
                txtFormat.Text = m_layer.Format;
                // Keeps the spinner in step with the loaded format without letting
                // nudDec_ValueChanged rewrite that format.
                SyncDecFromFormat();
                txtOverlap.Text = m_layer.Overlap.ToString();
                txtZOffset.Text = m_layer.ZOffset.ToString();
                colorbxDry.Color = m_layer.ColorRamp.MissingColor;
                cbxColorRamp.ColorRamp = m_layer.ColorRamp;
                cbxUnder.Color = m_layer.ColorRamp.UnderColor;
                cbxOver.Color = m_layer.ColorRamp.OverColor;
                cbxSingleColor.Color = m_layer.ColorRamp.SingleColor;
                chkInterpolate.Checked = m_layer.IsInterpolated;
                chkGridLines.Checked = m_layer.ShowGrid;
                chkLineBackMode.Enabled = m_layer.IsView3D;
                chkLineBackMode.Checked = m_layer.BackMode == PolygonMode.Line;
                chkOrthorPositive.Checked = m_layer.OrthorPositive;
                // The checkbox is only shown for the S_ORTHOR_VEL parameter, but btnOK_Click
                // writes its value for every layer.
                chkOrthorPositive.Visible = m_layer.Parameter.ID == Common.Enums.Parameters.S_ORTHOR_VEL;
                // Visibility is fixed here. UpdateRangeControls later changes only whether the
                // button is enabled.
                btnRangeFromRun.Visible = CanRangeFromRun();

                // If I don't Have a Light I want  to disable it.
                if (!Light.LightOn)
                {
                    btnMaterial.Enabled = false;
                }

                // 3-Dimensional Volume Layers don't have the Option to Set the Material
                if (m_layer is EE_Volume)
                {
                    btnMaterial.Enabled = false;
                }

                // The ramp type decides which of the two overlapping controls shows: the
                // single-color box or the ramp combo box.
                if (m_layer.ColorRamp.Type == ColorFillStyle.SingleColor)
                {
                    chkUseRamp.Checked = false;
                    cbxSingleColor.Visible = true;
                }
                else
                {
                    chkUseRamp.Checked = true;
                    cbxSingleColor.Visible = false;
                }

                trackBarOpacity.Value = m_layer.ColorRamp.Opacity;
                // The handlers are called directly with a null sender. Their enable and visibility
                // rules then apply even when setting Checked above left the value unchanged and
                // raised no event. chkShowContour_CheckedChanged treats the null sender as
                // initialization and leaves the min/max text alone.
                chkColorRampVisible_CheckedChanged(null, null);
                chkShowContour_CheckedChanged(null, null);
                chkAutoRange_CheckedChanged(null, null);
                chkVisible_CheckedChanged(null, null);

                // This runs after chkAutoRange_CheckedChanged, so the ramp's stored limits replace
                // the m_layer.Min/Max text that handler may have written. "g7" keeps up to seven
                // significant digits: 0.1234567891 shows as 0.1234568.
                txtMinVal.Text = ConvertToDisplayUnits(m_layer.ColorRamp.MinValue).ToString("g7");
                txtMaxVal.Text = ConvertToDisplayUnits(m_layer.ColorRamp.MaxValue).ToString("g7");
                // Tolerance is a width, not a position, so it goes through the delta conversion.
                txtTolerance.Text = ConvertDeltaToDisplayUnits(m_layer.ColorRamp.Tolerance).ToString("g7");
                chkWireFrame.Checked = m_layer.WireFrame;

                if (m_layer is EE_Surface_Oil)
                {
                    EE_Surface_Oil oil = (EE_Surface_Oil)m_layer;
                    chkShowOutLine.Checked = oil.showDomain_outline;
                    // For oil layers the single-color box starts from the background color,
                    // replacing the ramp's SingleColor set above.
                    cbxSingleColor.Color = oil.BGColor;
                    // Set here directly because the Checked assignment above raises no event when
                    // the value is unchanged.
                    outlineSettings.Enabled = chkShowOutLine.Checked;
                    outlineSettings.Style = oil.DomainOutLine;
                    // Copies the style color into the swatch and repaints, so the line-settings
                    // control shows the loaded style.
                    outlineSettings.ColorBox.BackColor = oil.DomainOutLine.Color;
                    outlineSettings.Invalidate();
                    colorboxBGColor.Color = oil.BGColor;

                    showBGDomain = true;
                    showView3D = false;
                }
                else if (m_layer.IsView3D)
                {
                    // View3D layers can't auto-scale with the view. chkAutoRange_CheckedChanged
                    // also never re-enables this box for them.
                    chkAutoScaleView.Checked = false;
                    chkAutoScaleView.Enabled = false;
                    showContour = false;
                }
                else
                {
                    showView3D = false;
                }

                panel2.Visible = showContour;
                panel4.Visible = showBGDomain;
                panel5.Visible = showView3D;

                // A plain 2D layer gets 405 + 42 + 61 = 508. An oil layer gets 508 + 157 = 665. A
                // View3D layer gets 405 + 42 + 93 = 540.
                int panelHeight = h1 + h3
                    + (showContour ? h2 : 0)
                    + (showBGDomain ? h4 : 0)
                    + (showView3D ? h5 : 0);

                // Only the height changes. The width stays at the designer's 434.
                this.ClientSize = new Size(this.ClientSize.Width, panelHeight);
            }
        }

        /// <summary>
        /// Command Button was pressed to apply changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK has DialogResult.OK, so the form closes after this handler returns, including
            // after the max-less-than-min message below.
            if (m_layer != null)
            {
                // General Properties
                m_layer.OrthorPositive = chkOrthorPositive.Checked;
                // Marks the layer as edited by the user, separately from any property that
                // actually changed.
                m_layer.IsUserChanged = true;
                m_layer.Name = txtName.Text;

                m_layer.IsVisible = chkVisible.Checked;
                m_layer.ShowUnit = chkLayerUnit.Checked;
                m_layer.IsInterpolated = chkInterpolate.Checked;

                m_layer.IsShowContour = chkShowContour.Checked;
                m_layer.IsLegendOn = chkShowLegend.Checked;
                m_layer.IsAutoScaleView = chkAutoScaleView.Checked;
                m_layer.BackMode = chkLineBackMode.Checked ? PolygonMode.Line : PolygonMode.Fill;
                m_layer.ShowGrid = chkGridLines.Checked;

                // Value Format
                m_layer.Format = txtFormat.Text;
                // The parameter gets the same format string, so other users of the parameter see
                // the new legend format too.
                m_layer.Parameter.Format = m_layer.Format;

                // Captured before the ramp object is swapped. They are restored if the typed
                // maximum is below the minimum.
                float oldMin = m_layer.ColorRamp.MinValue;
                float oldMax = m_layer.ColorRamp.MaxValue;

                // Color Ramp
                m_layer.ColorRamp = (ColorRamp)cbxColorRamp.SelectedItem;
                m_layer.ColorRamp.IsReverse = chkReverse.Checked;

                m_layer.ColorRamp.MissingColor = colorbxDry.Color;
                m_layer.NoData = colorbxDry.Color;
                m_layer.ColorRamp.UnderColor = cbxUnder.Color;
                m_layer.ColorRamp.OverColor = cbxOver.Color;

                m_layer.ColorRamp.IsAuto = chkAutoRange.Checked;
                m_layer.ColorRamp.IsVisible = chkUseRamp.Checked;

                // Example: opacity 128 and a red single color give ARGB(128, 255, 0, 0). The
                // ramp's Opacity stores the same byte.
                byte opacity = (byte)trackBarOpacity.Value;
                Color singleColor = cbxSingleColor.Color;
                m_layer.ColorRamp.SingleColor = Color.FromArgb(opacity, singleColor.R, singleColor.G, singleColor.B);
                m_layer.ColorRamp.Opacity = opacity;
                
                // If the text can't be parsed, the current tolerance is used, shown in display
                // units. It is then converted back, so an unparsable entry leaves the stored
                // tolerance as it was.
                double tolDisplay = EVRALIX.Common.Parse.ParseDblSafe(txtTolerance.Text,
                    ConvertDeltaToDisplayUnits(m_layer.ColorRamp.Tolerance), "");
                m_layer.ColorRamp.Tolerance = (float)ConvertDeltaToModelUnits(tolDisplay);

                if (!chkUseRamp.Checked)
                {
                    m_layer.ColorRamp.Type = ColorFillStyle.SingleColor;
                }
                else
                {
                    m_layer.ColorRamp.Type = ColorFillStyle.Gradient;
                }

                // If the text can't be parsed, the previous value is kept for both overlap and Z
                // offset.
                m_layer.Overlap = EVRALIX.Common.Parse.ParseFltSafe(txtOverlap.Text, m_layer.Overlap, "");
                m_layer.ZOffset = EVRALIX.Common.Parse.ParseFltSafe(txtZOffset.Text, m_layer.ZOffset, "");

                m_layer.WireFrame = chkWireFrame.Checked;

                SaveDisplayUnitsSelection();

                // Since the Min and Max can be changed, this is the correct place
                if (chkAutoRange.Checked)
                {
                    m_layer.SetAutoColorRange(null);
                }
                else
                {
                    // Keep contour settings intact when ShowContour is true
                    if (!chkShowContour.Checked)
                    {
                        double userMin = EVRALIX.Common.Parse.ParseDblSafe(txtMinVal.Text, m_layer.Min, "");
                        double userMax = EVRALIX.Common.Parse.ParseDblSafe(txtMaxVal.Text, m_layer.Max, "");
                        Units dispUnit = GetEffectiveDisplayUnits();
                        // The typed values are in the display unit and are converted into model
                        // units. With no model unit they are stored as typed.
                        userMin = m_layer.GetModelUnits()?.ConvertFrom(userMin, dispUnit) ?? userMin;
                        userMax = m_layer.GetModelUnits()?.ConvertFrom(userMax, dispUnit) ?? userMax;

                        // Equal minimum and maximum are accepted. Only a maximum strictly below
                        // the minimum restores the old limits.
                        if (userMax >= userMin)
                        {
                            m_layer.ColorRamp.SetLimits(userMin, userMax);
                        }
                        else
                        {
                            m_layer.ColorRamp.SetLimits(oldMin, oldMax);
                            EVRALIX.Common.SystemHelpers.DialogService.Show("The maximum value cannot be less than the minimum value!",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

                if (m_layer is EE_Surface_Oil)
                {
                    EE_Surface_Oil layer = (EE_Surface_Oil)m_layer;
                    layer.BGColor = cbxSingleColor.Color;
                    layer.showDomain_outline = chkShowOutLine.Checked;
                    layer.DomainOutLine = outlineSettings.Style;
                    // Assigned after the single-color box value above, so the background color
                    // box's value is the one kept.
                    layer.BGColor = colorboxBGColor.Color;
                    layer.ReDrawBG();
                }

                // It is important to make sure that the user has the right settings
                // So, they match the GUI object properties
                if (m_layer.IsView3D)
                {
                    // Smoothing picks the cell-center variant of the bottom and water-column
                    // views, and turning it off picks the per-cell variant. Other Type3D values
                    // are left unchanged.
                    if (chkInterpolate.Checked)
                    {
                        if (m_layer.Type3D == View3DType.BottomCell)
                        {
                            m_layer.Type3D = View3DType.BottomCenter;
                        }
                        else if (m_layer.Type3D == View3DType.WaterColumn)
                        {
                            m_layer.Type3D = View3DType.WaterColumnCenter;
                        }
                    }
                    else
                    {
                        if (m_layer.Type3D == View3DType.BottomCenter)
                        {
                            m_layer.Type3D = View3DType.BottomCell;
                        }
                        else if (m_layer.Type3D == View3DType.WaterColumnCenter)
                        {
                            m_layer.Type3D = View3DType.WaterColumn;
                        }
                    }
                }

                // Redraws once, after every property has been written. The contour then takes the
                // ramp's Reverse flag.
                m_layer.ReDraw();
                if (m_layer.IsShowContour && m_layer.Contour != null)
                {
                    m_layer.Contour.IsReverse = m_layer.ColorRamp.IsReverse;
                }
            }
        }

        /// <summary>
        /// Example: Automatic Range off and contours off make all four range controls editable.
        /// Turning either one on disables all four.
        /// </summary>
        private void UpdateRangeControls()
        {
            // Min/Max/Under/Over only matter when the value range isn't auto and
            // the contour isn't overriding the ramp (contours derive from Min/Max).
            bool manual = !chkAutoRange.Checked && !chkShowContour.Checked;
            txtMinVal.Enabled = manual;
            txtMaxVal.Enabled = manual;
            cbxUnder.Enabled = manual;
            cbxOver.Enabled = manual;
            // Needs contours off and the layer conditions in CanRangeFromRun, but not Automatic
            // Range off, because picking a range unchecks it.
            btnRangeFromRun.Enabled = !chkShowContour.Checked && CanRangeFromRun();
        }

        /// <summary>
        /// "From Run..." is only offered for non-3D, non-composite, non-aggregated
        /// layers whose model has results and whose parameter is set.
        /// </summary>
        private bool CanRangeFromRun()
        {
            // Every condition must hold. A missing model or missing results fails the check
            // through the null-conditional.
            return m_layer != null
                && !m_layer.IsView3D
                && !(m_layer is CompositeLayer)
                && m_layer.Aggregation == TimeAggregationOption.None
                && m_layer.Model?.Results != null
                && m_layer.Parameter != null;
        }

        /// <summary>
        /// Let the user pick the min/max range from a run and show it as a manual range.
        /// </summary>
        private void btnRangeFromRun_Click(object sender, EventArgs e)
        {
            // The dialog returns Range as a nullable (min, max) pair in model units. A cancel or
            // an empty result changes nothing.
            using (frmRangeFromRun dlg = new frmRangeFromRun(m_layer))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK || dlg.Range == null)
                    return;

                // Unchecking fires chkAutoRange_CheckedChanged, which enables the min/max boxes
                // before they are filled.
                chkAutoRange.Checked = false;
                txtMinVal.Text = ConvertToDisplayUnits(dlg.Range.Value.Item1).ToString("g7");
                txtMaxVal.Text = ConvertToDisplayUnits(dlg.Range.Value.Item2).ToString("g7");
            }
        }

        /// <summary>
        /// Also raised by the Checked assignment in the constructor and by btnRangeFromRun_Click.
        /// </summary>
        private void chkAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRangeControls();
            // Turning automatic on shows the layer's current Min/Max. Turning it off keeps the
            // shown text as the starting manual range.
            if (chkAutoRange.Checked)
            {
                txtMinVal.Text = ConvertToDisplayUnits(m_layer.Min).ToString("g7");
                txtMaxVal.Text = ConvertToDisplayUnits(m_layer.Max).ToString("g7");

                // View3D layers don't support auto-scale with view
                if (!m_layer.IsView3D)
                {
                    chkAutoScaleView.Enabled = true;
                }
            }
            else
            {
                // Auto-scale with view needs Automatic Range. Unchecking it here raises
                // chkAutoScaleView_CheckedChanged, which re-enables chkAutoRange.
                chkAutoScaleView.Checked = false;
                chkAutoScaleView.Enabled = false;
            }
        }

        private void btnContour_Click(object sender, EventArgs e)
        {
            if (m_layer.Contour != null)
            {
                // The contour dialog gets a display unit only when the unit picker is shown.
                // Otherwise it gets null and works in the layer's own units.
                Units dispUnit = cbxDisplayUnits.Visible ? GetEffectiveDisplayUnits() : null;
                frmContour dlg = new frmContour(m_layer.Contour, m_layer.ColorRamp, m_layer.ContourStyle,
                    m_layer.ColorBar, false, dispUnit, m_layer.Parameter?.ModelUnits);
                // The dialog is centered on, and owned by, the layer manager's parent, not this
                // form.
                Utilities.SetControlCenter(m_layer.Manager.Parent, dlg);
                dlg.ShowDialog(m_layer.Manager.Parent);
            }
        }

        /// <summary>
        /// Also called from the constructor with a null sender.
        /// </summary>
        private void chkShowContour_CheckedChanged(object sender, EventArgs e)
        {
            if (chkShowContour.Checked)
            {
                // Contours are rebuilt on the layer as soon as the box is checked, before OK.
                m_layer.UpdateContours(false);
            }

            // The Settings and Export buttons need both the checkbox on and a contour object,
            // which may be null even after the update above.
            btnContourSettings.Enabled = chkShowContour.Checked && m_layer.Contour != null;
            btnContourExport.Enabled = chkShowContour.Checked && m_layer.Contour != null;
            UpdateRangeControls();

            // The displayed range is left alone during initialization and in automatic mode.
            if (sender == null || chkAutoRange.Checked) return;

            // Only adjust displayed range when contour is actively changing it.
            if (chkShowContour.Checked)
            {
                // Contour active: range derived from contour bounds, just show them
                txtMinVal.Text = ConvertToDisplayUnits(m_layer.ColorRamp.MinValue).ToString("g7");
                txtMaxVal.Text = ConvertToDisplayUnits(m_layer.ColorRamp.MaxValue).ToString("g7");
            }
            else
            {
                // Contour off: restore the saved range from before contour was enabled
                if (m_layer.RangeBeforeContour.HasValue)
                {
                    // RangeBeforeContour is a (min, max) pair in model units, so it is converted
                    // like the ramp limits.
                    var savedRange = m_layer.RangeBeforeContour.Value;
                    txtMinVal.Text = ConvertToDisplayUnits(savedRange.Item1).ToString("g7");
                    txtMaxVal.Text = ConvertToDisplayUnits(savedRange.Item2).ToString("g7");
                }
            }
        }

        /// <summary>
        /// Also wired to chkLayerUnit's CheckedChanged, where it only re-applies these rules from
        /// chkVisible.
        /// </summary>
        private void chkVisible_CheckedChanged(object sender, EventArgs e)
        {
            grpColorRamp.Enabled = chkVisible.Checked;
            grpContour.Enabled = chkVisible.Checked;
            chkShowLegend.Enabled = chkVisible.Checked;
            txtName.Enabled = chkVisible.Checked;
            chkOrthorPositive.Enabled = chkVisible.Checked;
        }

        /// <summary>
        /// The ramp combo box and the single-color box sit at almost the same spot, so exactly one
        /// of them is visible.
        /// </summary>
        private void chkColorRampVisible_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRangeControls();
            cbxColorRamp.Visible = chkUseRamp.Checked;
            cbxSingleColor.Visible = !chkUseRamp.Checked;
            chkReverse.Visible = chkUseRamp.Checked;
        }

		/// <summary>
		/// Updates the Under and Over range color boxes based on the current selected ramp.
		/// </summary>
		private void UpdateUnderOverColors()
		{
			// Example: a blend of 5 colors without Reverse gives Under = Colors[0] and Over =
			// Colors[4]. With Reverse the two swap. A missing or empty blend leaves both boxes
			// unchanged.
			if (cbxColorRamp.SelectedItem is ColorRamp ramp && ramp.ColorBlend?.Colors.Length > 0)
			{
				int last = ramp.ColorBlend.Colors.Length - 1;
				cbxUnder.Color = chkReverse.Checked ? ramp.ColorBlend.Colors[last] : ramp.ColorBlend.Colors[0];
				cbxOver.Color = chkReverse.Checked ? ramp.ColorBlend.Colors[0] : ramp.ColorBlend.Colors[last];
			}
		}

		/// <summary>
		/// Any SelectedIndexChanged raised while the constructor assigns the ramp is overwritten
		/// right after, when the layer's stored under/over colors are loaded.
		/// </summary>
		private void cbxColorRamp_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateUnderOverColors();
		}

		private void chkReverse_CheckedChanged(object sender, EventArgs e)
		{
			UpdateUnderOverColors();
		}

        private void chkAutoScaleView_CheckedChanged(object sender, EventArgs e)
        {
            // When Auto-Scale with View is checked, automatically enable and check Automatic Range
            bool isScaleViewChecked = chkAutoScaleView.Checked;
            // While auto-scale is on, Automatic Range is forced on and locked. Unchecking unlocks
            // it but leaves it checked.
            chkAutoRange.Enabled = !isScaleViewChecked;
            if (isScaleViewChecked)
            {
                chkAutoRange.Checked = true;
            }
        }

        /// <summary>
        /// Add the tooltips for each of the controls.
        /// </summary>
        private void SetToolTips()
        {
            // This is a separate ToolTip from toolTip1. For nudDec it replaces the text toolTip1
            // set in the designer.
            ToolTip ToolTip1 = new ToolTip();
            ToolTip1.SetToolTip(this.txtName, "Layer name");
            ToolTip1.SetToolTip(this.chkVisible, "Toggle layer on/off");
            ToolTip1.SetToolTip(this.chkShowLegend, "Show layer in View2DH legend");
            ToolTip1.SetToolTip(this.chkUseRamp, "Display values using a color ramp");
            ToolTip1.SetToolTip(this.chkInterpolate, "Display values using interpolated data");
            ToolTip1.SetToolTip(this.chkReverse, "Reverse the color ramp");
            ToolTip1.SetToolTip(this.chkAutoRange, "Using color ramp for all data values");
            ToolTip1.SetToolTip(this.chkAutoScaleView, "Automatic update cell colors using the data range of only visible cells");
            ToolTip1.SetToolTip(this.cbxColorRamp, "Color ramp to display data values");
            ToolTip1.SetToolTip(this.txtMinVal, "Minimum value shown using the color ramp");
            ToolTip1.SetToolTip(this.txtMaxVal, "Maximum value shown using the color ramp");
            ToolTip1.SetToolTip(this.cbxUnder, "Color for the values bellow the specified Minimum");
            ToolTip1.SetToolTip(this.cbxOver, "Color for the values above the specified Maximum");
            ToolTip1.SetToolTip(this.colorbxDry, "Color for dry cells/missing data");
            ToolTip1.SetToolTip(this.txtFormat, "Format for displaying min./max. values in the legend. Double click to change the format");
            ToolTip1.SetToolTip(this.nudDec, "Adjust the number of decimal digits in the legend format");
            ToolTip1.SetToolTip(this.txtOverlap, "Number of overlapped pixels between adjacent cells");
            ToolTip1.SetToolTip(this.chkShowContour, "Show contour lines and labels. You should check this first to be able to set the contour settings");
            ToolTip1.SetToolTip(this.btnContourSettings, "Setup the options for showing contours");
            ToolTip1.SetToolTip(this.btnContourExport, "Export contour lines to a p2d file");
            ToolTip1.SetToolTip(this.btnOK, "Apply the changes and return");
            ToolTip1.SetToolTip(this.btnCancel, "Return and discard the changes");
            ToolTip1.SetToolTip(this.btnNumberFormat, "Number format options");
        }

        /// <summary>
        /// Also wired to chkLineBackMode and chkWireFrame, where it only re-applies the outline
        /// enable state.
        /// </summary>
        private void chkShowOutLine_CheckedChanged(object sender, EventArgs e)
        {
            this.outlineSettings.Enabled = chkShowOutLine.Checked;
        }

        private void btnMaterial_Click(object sender, EventArgs e)
        {
            if (m_layer == null)
            {
                return;
            }

            // A missing material is created on the layer itself, even if the Material dialog is
            // then cancelled.
            m_layer.Material ??= new Material();

            frmMaterialOptions dlg = new frmMaterialOptions(m_layer.Material);
            Utilities.SetControlCenter(this, dlg);

            // The material is edited in place and the layer redrawn right away, before this
            // dialog's OK.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                m_layer.ReDraw();
            }
        }
        /// <summary>
        /// btnNumberFormat's Click is also routed here, so both open the same format dialog.
        /// </summary>
        private void txtFormat_DoubleClick(object sender, EventArgs e)
        {
            btnOptFormat_Click(sender, e);
        }

        private void btnOptFormat_Click(object sender, EventArgs e)
        {
            frmNumFormat optFormat = new frmNumFormat(this.txtFormat.Text);
            Utilities.SetControlCenter(this, optFormat);
            if (optFormat.ShowDialog(this) == DialogResult.OK)
            {
                this.txtFormat.Text = optFormat.Format;
                SyncDecFromFormat();
            }
        }

        /// <summary>
        /// Mirror the format string's decimal count into the nudDec control so the
        /// user sees how many digits the current format will produce even before any
        /// change is made through the nudDec UI.
        /// </summary>
        private void SyncDecFromFormat()
        {
            // The flag stops nudDec_ValueChanged from rewriting txtFormat while the spinner is set
            // from the format. The flag is cleared at the end.
            this._suppressDecChanged = true;
            int dec = EVRALIX.Common.frmNumFormat.GetDecimals(this.txtFormat.Text);
            // The count is clamped to the spinner's range of 0 to 15: 20 becomes 15 and -1 becomes
            // 0.
            this.nudDec.Value = Math.Max(this.nudDec.Minimum, Math.Min(this.nudDec.Maximum, dec));
            this._suppressDecChanged = false;
        }

        /// <summary>
        /// Adjust the display format's decimal count (directly editable spinner).
        /// </summary>
        private void nudDec_ValueChanged(object sender, EventArgs e)
        {
            // Ignores changes made by SyncDecFromFormat. Only spinner changes by the user rewrite
            // the format.
            if (this._suppressDecChanged) return;
            this.txtFormat.Text = EVRALIX.Common.frmNumFormat.SetDecimals(this.txtFormat.Text, (int)this.nudDec.Value);
        }

        private void frmSurfaceOptions_Load(object sender, EventArgs e)
        {
        }

        // ── Display-unit conversion helpers ──

        /// <summary>Whether this layer’s parameter supports unit selection in the dialog.</summary>
        private bool HasSelectableUnits() => m_layer?.HasSelectableUnits() ?? false;

        /// <summary>The display unit currently selected by the user in the dropdown.</summary>
        private Units GetEffectiveDisplayUnits()
        {
            // With nothing selected, the layer's own display unit is used. This happens when the
            // picker is hidden and has no data source.
            if (cbxDisplayUnits.SelectedItem is Units u) return u;
            return m_layer.GetEffectiveDisplayUnits();
        }

        /// <summary>Convert a model-unit value to the current display unit.</summary>
        private double ConvertToDisplayUnits(double modelValue)
        {
            Units modelUnit = m_layer.GetModelUnits();
            Units displayUnit = GetEffectiveDisplayUnits();
            // If either unit is unknown, the value passes through unchanged. All three converters
            // below follow the same rule.
            if (modelUnit == null || displayUnit == null) return modelValue;
            return Units.Convert(modelValue, modelUnit, displayUnit);
        }

        /// <summary>Convert a model-unit delta (not an absolute position) to the current display unit.</summary>
        private double ConvertDeltaToDisplayUnits(double modelDelta)
        {
            Units modelUnit = m_layer.GetModelUnits();
            Units displayUnit = GetEffectiveDisplayUnits();
            if (modelUnit == null || displayUnit == null) return modelDelta;
            return Units.ConvertDelta(modelDelta, modelUnit, displayUnit);
        }

        /// <summary>Convert a display-unit delta back to model units for storage.</summary>
        private double ConvertDeltaToModelUnits(double displayDelta)
        {
            Units modelUnit = m_layer.GetModelUnits();
            Units displayUnit = GetEffectiveDisplayUnits();
            if (modelUnit == null || displayUnit == null) return displayDelta;
            return Units.ConvertDelta(displayDelta, displayUnit, modelUnit);
        }

        /// <summary>
        /// Hiding the label and the combo box also tells btnContour_Click and
        /// SaveDisplayUnitsSelection to ignore the picker.
        /// </summary>
        private void InitDisplayUnitsComboBox()
        {
            bool show = HasSelectableUnits();
            lblDisplayUnits.Visible = show;
            cbxDisplayUnits.Visible = show;
            if (!show) return;

            // Only units in the model unit's category are offered, so every entry can be converted
            // to and from the model unit.
            Units[] units = Units.GetUnitsByCategory(m_layer.GetModelUnits().Category).ToArray();
            cbxDisplayUnits.DisplayMember = "Name";
            cbxDisplayUnits.DataSource = units;

            // Restore previously chosen unit, or default to the model unit
            string currentAbbr = !string.IsNullOrEmpty(m_layer.DisplayUnitAbbr)
                ? m_layer.DisplayUnitAbbr
                : m_layer.GetEffectiveDisplayUnits()?.Abbr ?? m_layer.GetModelUnits()?.Abbr;

            // The saved abbreviation comes first, then the layer's effective display unit, then
            // the model unit. If none matches, the first unit in the list is used.
            Units current = units.FirstOrDefault(u => u.Abbr == currentAbbr);
            cbxDisplayUnits.SelectedItem = current ?? units[0];
            // This baseline lets the first unit switch convert from the unit actually shown.
            m_lastSelectedUnit = cbxDisplayUnits.SelectedItem as Units;

            // Subscribe after setting initial value to avoid triggering conversion during init
            cbxDisplayUnits.SelectedIndexChanged += cbxDisplayUnits_SelectedIndexChanged;
        }

        /// <summary>
        /// When the user switches the display unit, convert the textbox values
        /// (and color ramp state) between old and new units so everything stays
        /// consistent — especially important when Automatic Range is on.
        /// </summary>
        private void cbxDisplayUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Without a previous unit or a new selection there is nothing to convert from or to.
            if (m_lastSelectedUnit == null) return;
            Units newUnit = cbxDisplayUnits.SelectedItem as Units;
            if (newUnit == null) return;

            if (chkAutoRange.Checked)
            {
                // Re-read from the ramp (model units) and convert to the new unit
                Units modelUnit = m_layer.GetModelUnits();
                if (modelUnit != null)
                {
                    // In automatic mode the values are re-read from the ramp in model units, so
                    // repeated switches add no rounding. These use default formatting, not "g7".
                    txtMinVal.Text = Units.Convert(m_layer.ColorRamp.MinValue, modelUnit, newUnit).ToString();
                    txtMaxVal.Text = Units.Convert(m_layer.ColorRamp.MaxValue, modelUnit, newUnit).ToString();
                    txtTolerance.Text = Units.ConvertDelta(m_layer.ColorRamp.Tolerance, modelUnit, newUnit).ToString();
                }
            }
            else
            {
                // Convert what the user already typed
                double minDisp = EVRALIX.Common.Parse.ParseDblSafe(txtMinVal.Text, 0, "");
                double maxDisp = EVRALIX.Common.Parse.ParseDblSafe(txtMaxVal.Text, 0, "");
                double tolDisp = EVRALIX.Common.Parse.ParseDblSafe(txtTolerance.Text, 0, "");

                txtMinVal.Text = Units.Convert(minDisp, m_lastSelectedUnit, newUnit).ToString("g7");
                txtMaxVal.Text = Units.Convert(maxDisp, m_lastSelectedUnit, newUnit).ToString("g7");
                txtTolerance.Text = Units.ConvertDelta(tolDisp, m_lastSelectedUnit, newUnit).ToString();
            }

            // The new unit becomes the source for the next switch.
            m_lastSelectedUnit = newUnit;
        }

        /// <summary>
        /// Persist the user's display unit selection when the dialog is accepted.
        /// </summary>
        private void SaveDisplayUnitsSelection()
        {
            // When the picker is hidden, nothing is saved and the layer keeps its previous display
            // unit.
            if (!cbxDisplayUnits.Visible) return; // hidden when unit selection isn't relevant
            if (cbxDisplayUnits.SelectedItem is Units u)
            {
                // Stores both the abbreviation, which InitDisplayUnitsComboBox uses to restore the
                // choice, and the unit object itself.
                m_layer.DisplayUnitAbbr = u.Abbr;
                m_layer.Units = u;
            }
        }

        /// <summary>
        /// Export the contour lines
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event data</param>
        private void btnExportContour_Click(object sender, EventArgs e)
        {
            // Nothing happens without a contour object. The Export button is also disabled in that
            // case.
            if (m_layer.Contour != null)
            {
                // Prompt for the filename
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = @"P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Save the working folder for this session
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));

                    string msg = "The contour lines have been exported successfully to";
                    msg += "\n";
                    msg += dlg.FileName;

                    Cursor.Current = Cursors.WaitCursor;
                    bool good = false;

                    try
                    {
                        // A thrown exception resets the cursor, shows the read/write error and
                        // ends the handler. A false result shows no message at all.
                        good = m_layer.Contour.ExportContourLines(dlg.FileName, null);

                    }
                    catch (Exception ex)
                    {
                        Cursor.Current = Cursors.Default;
                        CommonLib.ShowReadWriteFileError(dlg.FileName, ex, true);
                        return;
                    }

                    Cursor.Current = Cursors.Default;

                    if (good)
                    {
                        DialogService.Show(msg);
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, including toolTip1, before the base form cleans up
            // its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The panels are added to the form in reverse order, so docking stacks panel1, panel2 and
        /// panel4 from the top, panel3 at the bottom and panel5 filling the rest. Hiding a panel
        /// lets the others close up.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.lblDisplayUnits = new System.Windows.Forms.Label();
            this.cbxDisplayUnits = new System.Windows.Forms.ComboBox();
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
            this.btnRangeFromRun = new System.Windows.Forms.Button();
            this.cbxOver = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.colorbxDry = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxUnder = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.nudDec = new System.Windows.Forms.NumericUpDown();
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
            ((System.ComponentModel.ISupportInitialize)(this.nudDec)).BeginInit();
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
            this.label1.Location = new System.Drawing.Point(17, 22);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(119, 22);
            this.txtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(284, 23);
            this.txtName.TabIndex = 1;
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(10, 52);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(110, 20);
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
            this.chkAutoRange.Location = new System.Drawing.Point(11, 27);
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
            this.txtMinVal.Location = new System.Drawing.Point(132, 55);
            this.txtMinVal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Size = new System.Drawing.Size(75, 23);
            this.txtMinVal.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(11, 55);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 19);
            this.label3.TabIndex = 2;
            this.label3.Text = "Minimum Value:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Location = new System.Drawing.Point(328, 55);
            this.txtMaxVal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Size = new System.Drawing.Size(75, 23);
            this.txtMaxVal.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(219, 55);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(111, 19);
            this.label4.TabIndex = 4;
            this.label4.Text = "Maximum Value:";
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
            this.grpGeneralInformation.Controls.Add(this.lblDisplayUnits);
            this.grpGeneralInformation.Controls.Add(this.cbxDisplayUnits);
            this.grpGeneralInformation.Location = new System.Drawing.Point(12, 3);
            this.grpGeneralInformation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGeneralInformation.Name = "grpGeneralInformation";
            this.grpGeneralInformation.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGeneralInformation.Size = new System.Drawing.Size(416, 107);
            this.grpGeneralInformation.TabIndex = 0;
            this.grpGeneralInformation.TabStop = false;
            this.grpGeneralInformation.Text = "General Information";
            // 
            // chkLayerUnit
            // 
            this.chkLayerUnit.Location = new System.Drawing.Point(22, 78);
            this.chkLayerUnit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLayerUnit.Name = "chkLayerUnit";
            this.chkLayerUnit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkLayerUnit.Size = new System.Drawing.Size(98, 20);
            this.chkLayerUnit.TabIndex = 3;
            this.chkLayerUnit.Text = "Show Unit";
            this.chkLayerUnit.UseVisualStyleBackColor = true;
            this.chkLayerUnit.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
            // 
            // lblDisplayUnits
            // 
            this.lblDisplayUnits.Location = new System.Drawing.Point(128, 78);
            this.lblDisplayUnits.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDisplayUnits.Name = "lblDisplayUnits";
            this.lblDisplayUnits.Size = new System.Drawing.Size(90, 20);
            this.lblDisplayUnits.TabIndex = 5;
            this.lblDisplayUnits.Text = "Display Units:";
            this.lblDisplayUnits.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxDisplayUnits
            // 
            this.cbxDisplayUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDisplayUnits.FormattingEnabled = true;
            this.cbxDisplayUnits.Location = new System.Drawing.Point(219, 78);
            this.cbxDisplayUnits.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDisplayUnits.Name = "cbxDisplayUnits";
            this.cbxDisplayUnits.Size = new System.Drawing.Size(184, 23);
            this.cbxDisplayUnits.TabIndex = 6;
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
            this.grpColorRamp.Controls.Add(this.btnRangeFromRun);
            this.grpColorRamp.Controls.Add(this.cbxOver);
            this.grpColorRamp.Controls.Add(this.colorbxDry);
            this.grpColorRamp.Controls.Add(this.cbxUnder);
            this.grpColorRamp.Controls.Add(this.txtFormat);
            this.grpColorRamp.Controls.Add(this.nudDec);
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
            this.grpColorRamp.Location = new System.Drawing.Point(12, 117);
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
            this.btnNumberFormat.Location = new System.Drawing.Point(373, 245);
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
            // btnRangeFromRun
            // 
            this.btnRangeFromRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRangeFromRun.Location = new System.Drawing.Point(318, 80);
            this.btnRangeFromRun.Name = "btnRangeFromRun";
            this.btnRangeFromRun.Size = new System.Drawing.Size(85, 22);
            this.btnRangeFromRun.TabIndex = 6;
            this.btnRangeFromRun.Text = "From Run...";
            this.btnRangeFromRun.UseVisualStyleBackColor = true;
            this.btnRangeFromRun.Visible = false;
            this.btnRangeFromRun.Click += new System.EventHandler(this.btnRangeFromRun_Click);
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
            this.txtFormat.Location = new System.Drawing.Point(225, 249);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.ReadOnly = true;
            this.txtFormat.Size = new System.Drawing.Size(69, 23);
            this.txtFormat.TabIndex = 20;
            this.txtFormat.DoubleClick += new System.EventHandler(this.txtFormat_DoubleClick);
            // 
            // nudDec
            // 
            this.nudDec.Location = new System.Drawing.Point(304, 249);
            this.nudDec.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudDec.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.nudDec.Name = "nudDec";
            this.nudDec.Size = new System.Drawing.Size(50, 23);
            this.nudDec.TabIndex = 21;
            this.toolTip1.SetToolTip(this.nudDec, "Precision for the legend min/max");
            this.nudDec.ValueChanged += new System.EventHandler(this.nudDec_ValueChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(99, 249);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(125, 19);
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
            this.outlineSettings.Margin = new System.Windows.Forms.Padding(5);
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
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(434, 405);
            this.panel1.TabIndex = 96;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.grpContour);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 405);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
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
            this.panel3.Location = new System.Drawing.Point(0, 595);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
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
            this.panel4.Location = new System.Drawing.Point(0, 466);
            this.panel4.Margin = new System.Windows.Forms.Padding(2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(434, 157);
            this.panel4.TabIndex = 96;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.groupBox1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(0, 623);
            this.panel5.Margin = new System.Windows.Forms.Padding(2);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(434, 0);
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
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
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
            this.ClientSize = new System.Drawing.Size(434, 637);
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
            ((System.ComponentModel.ISupportInitialize)(this.nudDec)).EndInit();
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
