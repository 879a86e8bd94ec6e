/*
 * Edits the display settings of one 2DV chart profile and its EFDC_Layer in a fixed-size modal
 * form. The constructor loads the profile into the controls, uses the layer's parameter to decide
 * which optional groups appear, and clears _initializing as its last step. The Load handler then
 * closes the gaps left by hidden groups. A caller can set and read the sediment layer selector
 * through SetnudSedLayer and GetnudSedLayer. Pressing OK runs GetValues, which writes the controls
 * back and passes the edited ramp to the layer and to the contour. The min/max boxes, the
 * auto-range box and the snapshot fields work together so that an untouched range is written back
 * unchanged.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Geometry.Settings;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using System.Drawing;
using ProjNet.CoordinateSystems;
using System.ComponentModel;
using EVRALIX.Common.Controls;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Dialog that edits a ChartProfile and its EFDC_Layer. Fields are copied into the controls in
    /// the constructor, and written back only by GetValues when OK is clicked. Cancel leaves the
    /// profile alone, except for changes the contour, symbol and style handlers make directly.
    /// </summary>
    public class frm2DVViewPropeties : frmBase
    {
        /// <summary>
        /// The profile being edited, assigned once in the constructor. Most handlers read or write
        /// it directly; the grid, radio and auto-range handlers do not use it.
        /// </summary>
        private ChartProfile m_profile;
        /// <summary>
        /// Taken from the profile at construction and passed to the polyline style dialogs and to
        /// the contour export.
        /// </summary>
        private CoordinateSystem _coordSys;
        /// <summary>
        /// Snapshot of the profile's range taken before its ramp is replaced. GetValues uses it
        /// when the range controls were never edited.
        /// </summary>
        private bool _initialIsAuto;
        private float _initialMinVal;
        private float _initialMaxVal;
        /// <summary>
        /// Set by the min/max text handlers and by the auto-range handler once construction is
        /// over. Nothing clears it, so a single edit makes GetValues read the range from the
        /// controls.
        /// </summary>
        private bool _rangeSettingsChanged;

        /// <summary>
        /// Owns the tooltip component created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.CheckBox chkInterpolate;
        private System.Windows.Forms.CheckBox chkAutoRange;
        private System.Windows.Forms.TextBox txtMinVal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtMaxVal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkReverse;
        /// <summary>
        /// GetValues takes the selected item object itself as the profile's ramp, so edits made
        /// there land on that item.
        /// </summary>
        private EVRALIX.Common.Graphics.Controls.ColorRampComboBox cbxColorRamp;
        private System.Windows.Forms.CheckBox chkShowContour;
        private System.Windows.Forms.CheckBox chkShowgrid;
        private System.Windows.Forms.Label lblThicknessFactor;
        private System.Windows.Forms.TextBox txtThickess_Factor;
        /// <summary>
        /// Its range is set only through SetnudSedLayer. GetValues never reads it; callers get its
        /// value through GetnudSedLayer.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudSedLayer;
        private System.Windows.Forms.Label lblViewLayer;
        /// <summary>
        /// Read-only in the designer, so its text changes only through the number format dialog
        /// opened by double-click or by the button next to it.
        /// </summary>
        private System.Windows.Forms.TextBox txtPrecision;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox grpVectorColorAndLineSetting;
        /// <summary>
        /// Both radio buttons share one CheckedChanged handler, which tells them apart by their Tag
        /// values "1" and "2".
        /// </summary>
        private System.Windows.Forms.RadioButton rdbOneColor;
        private System.Windows.Forms.RadioButton rdbColorRamp;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox grpGeneralInformation;
        private System.Windows.Forms.GroupBox grpColorRamp;
        private System.Windows.Forms.GroupBox grpBedOpts;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorBox;
        private EVRALIX.Common.Graphics.Controls.LineSettings gridlineSettings;
        /// <summary>
        /// Its Click is wired to the same handler as the double-click on the precision box.
        /// </summary>
        private System.Windows.Forms.Button bntFormatOpt;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox grpContour;
        private System.Windows.Forms.Button btnContourSettings;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox chkAutoScaleView;
        private System.Windows.Forms.GroupBox grpMacSymb;
        private System.Windows.Forms.CheckBox chkShowMacSymb;
        private System.Windows.Forms.Button btnLeavesStyle;
        private System.Windows.Forms.Button btnStemStyle;
        private System.Windows.Forms.Button btnContourExport;
        /// <summary>
        /// The under/over colour boxes are enabled only while Automatic Range is unchecked.
        /// GetValues copies their colours into the ramp in both modes.
        /// </summary>
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxUnder;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxOver;
        private System.Windows.Forms.Label lblUnder;
        private System.Windows.Forms.Label lblOver;

        /// <summary>
        /// This stays true until the constructor finishes. While it is true, the change handlers do
        /// not mark the range as edited and do not recolour the under/over boxes, because loading
        /// values into the controls fires those same events.
        /// </summary>
        private bool _initializing = true;

        /// <summary>
        /// InitializeComponent runs first so the designer-wired handlers exist. Every assignment
        /// below that changes a control's state from its designer default fires those handlers. The
        /// lambdas added here and the _initializing flag keep those events from counting as user
        /// edits.
        /// </summary>
        public frm2DVViewPropeties(ChartProfile profile)
        {
            InitializeComponent();
            // Only user edits count here. Text set during construction happens while _initializing
            // is true, so reopening the dialog and pressing OK does not overwrite the stored range
            // with values rounded by the Precision format.
            txtMinVal.TextChanged += (s, ev) => { if (!_initializing) _rangeSettingsChanged = true; };
            txtMaxVal.TextChanged += (s, ev) => { if (!_initializing) _rangeSettingsChanged = true; };
            // Any exception from loading the icon file is swallowed, so a missing file only leaves
            // the default icon. ShowIcon is false in the designer.
            try { Icon = new System.Drawing.Icon("Images/11.ico"); } catch { }
            _coordSys = profile.CoordSys;

            m_profile = profile;
            // The designer creates both radio buttons hidden. This makes them visible for every
            // parameter kind before any branch below runs.
            ShowColorOpt(true);
            bool bShowMacSymb = false;
            if (m_profile != null)
            {
                // If the view layer is not an EFDC_Layer, the constructor returns here with
                // _initializing still true. The range handlers then never mark edits, and
                // GetValues returns at the same check, so OK writes nothing.
                EFDC_Layer layer = m_profile.ViewLayer as EFDC_Layer;

                if (layer == null)
                    return;

                txtName.Text = m_profile.Title;
                chkVisible.Checked = layer.IsVisible;
                chkInterpolate.Checked = m_profile.IsInterpolated;
                chkShowContour.Checked = m_profile.IsShowContour;
                chkShowLegend.Checked = layer.IsLegendOn;

                // The original auto flag and limits are captured before the layer's ramp replaces
                // m_profile.ColorRamp below. GetValues restores them exactly when the user never
                // touched the range controls.
                _initialIsAuto = m_profile.ColorRamp.IsAuto;
                _initialMinVal = m_profile.ColorRamp.MinValue;
                _initialMaxVal = m_profile.ColorRamp.MaxValue;
                // CheckedChanged fires only when this differs from the designer default, which is
                // unchecked. The auto-range handler therefore runs here only when the stored mode
                // is automatic, and then it enables the Auto-Scale box. In manual mode the min/max
                // and under/over boxes keep their designer state, which is enabled. The Auto-Scale
                // box is loaded on a later line, so its stored value is what shows.
                chkAutoRange.Checked = _initialIsAuto;
                // The Reverse recolour lambda is attached only further down, so loading this value
                // cannot overwrite the under/over colours.
                chkReverse.Checked = m_profile.ColorRamp.IsReverse;
                chkAutoScaleView.Checked = m_profile.IsAutoScaleView;
                chkShowMacSymb.Checked = m_profile.IsShowMacSymb;

                // From here on, the profile shares the layer's ramp. The min/max text boxes still
                // show the values captured above from the profile's previous ramp.
                m_profile.ColorRamp = layer.ColorRamp;
                // The min/max boxes are formatted with the legend Precision string. A coarse
                // format can show a value that is not the stored one, for example 0.1234 shown as
                // "0.12".
                txtMinVal.Text = _initialMinVal.ToString(m_profile.Precision);
                txtMaxVal.Text = _initialMaxVal.ToString(m_profile.Precision);
                colorBox.Color = m_profile.Color;
                cbxColorRamp.ColorRamp = m_profile.ColorRamp;
                // The under/over boxes start from the layer's ramp, which the profile now shares,
                // and not from the snapshot ramp.
                cbxUnder.Color = m_profile.ColorRamp.UnderColor;
                cbxOver.Color = m_profile.ColorRamp.OverColor;

                // Update under/over colors when color ramp selection or reverse changes
                cbxColorRamp.SelectedIndexChanged += (s, ev) => { if (!_initializing) UpdateUnderOverColors(); };
                chkReverse.CheckedChanged += (s, ev) => { if (!_initializing) UpdateUnderOverColors(); };

                // The designer default is checked, so loading false fires the grid handler. The
                // explicit Enabled assignment on the next line covers the case where no event
                // fires.
                chkShowgrid.Checked = m_profile.ShowGrid;
                gridlineSettings.Enabled = chkShowgrid.Checked;
                gridlineSettings.Style = m_profile.LineStyle;
                // The line colour is also copied into the swatch's BackColor, and Invalidate
                // requests a repaint so the swatch shows it.
                gridlineSettings.ColorBox.BackColor = m_profile.LineStyle.Color;
                gridlineSettings.Invalidate();
                txtPrecision.Text = m_profile.Precision;

                // Shown by default here; only the final else branch hides it, and the Load handler
                // uses that state to shrink the form.
                grpBedOpts.Visible = true;

                // Bed-sediment and SNDCHY parameters show both the thickness factor and the layer
                // selector. The velocity parameters show only the thickness factor. Every other
                // parameter hides the whole group, and the Load handler then shrinks the form by
                // that group's height.
                if (layer.Parameter.Group == ParameterGroup.BedSediment || layer.Parameter.ID == ParameterID.SNDCHY)
                {
                    // ToString and the later float.TryParse both use the current culture, so the
                    // text round-trips in that culture.
                    txtThickess_Factor.Text = m_profile.ThickFactor.ToString();
                    lblThicknessFactor.Visible = true;
                    txtThickess_Factor.Visible = true;
                    lblViewLayer.Visible = true;
                    nudSedLayer.Visible = true;
                }
                else if (layer.Parameter.ID == ParameterID.VEL
                    || layer.Parameter.ID == ParameterID.VELU
                    || layer.Parameter.ID == ParameterID.VELV
                    )
                {
                    txtThickess_Factor.Text = m_profile.ThickFactor.ToString();
                    lblThicknessFactor.Visible = true;
                    txtThickess_Factor.Visible = true;
                    lblViewLayer.Visible = false;
                    nudSedLayer.Visible = false;

                    // The radio choice made here is replaced further down, where both radio
                    // buttons are set from the profile's isSingleColor.
                    ShowColorOpt(true);
                    rdbOneColor.Checked = true;
                }
                else
                {
                    grpBedOpts.Visible = false;
                    lblThicknessFactor.Visible = false;
                    txtThickess_Factor.Visible = false;
                    lblViewLayer.Visible = false;
                    nudSedLayer.Visible = false;
                }

                // The plant symbol group appears only for M_MACB, and only when at least one
                // mobility entry is counted for index 0.
                bShowMacSymb = layer.Parameter.ID == ParameterID.M_MACB && layer.Model.PhytoModule.CountMobility(0) > 0;
                grpMacSymb.Visible = bShowMacSymb;
                // Places the plant symbol group directly under the contour group with a 6-pixel
                // gap. If the bed group stays visible, the Load handler moves it again.
                grpMacSymb.Top = grpContour.Top + grpContour.Height + 6;

                // For EVISUAL, VISUAL and TEMPW the contour group is disabled and Show Contour is
                // forced off, so GetValues stores IsShowContour as false for these parameters.
                var disableContourSettings = layer.Parameter.ID == ParameterID.EVISUAL || layer.Parameter.ID == ParameterID.VISUAL
                    || layer.Parameter.ID == ParameterID.TEMPW;
                grpContour.Enabled = !disableContourSettings;

                // Unchecking fires the Show Contour handler only if the box was checked before,
                // which disables the contour buttons.
                if (disableContourSettings) chkShowContour.Checked = false;
            }

            // These lines run outside the null check, so they and the contour code below dereference
            // m_profile directly.
            rdbColorRamp.Checked = !m_profile.isSingleColor;
            rdbOneColor.Checked = m_profile.isSingleColor;

            // Build contour if ShowContour is checked but Contour hasn't been generated yet
            if (chkShowContour.Checked && m_profile.Contour == null)
                m_profile.BuildContour(m_profile.Rect);

            // The contour buttons are shown only once a contour object exists, and they are
            // enabled only while Show Contour is checked.
            btnContourSettings.Visible = m_profile.Contour != null;
            btnContourExport.Visible = m_profile.Contour != null;
            btnContourSettings.Enabled = chkShowContour.Checked;
            btnContourExport.Enabled = chkShowContour.Checked;

            // From this point on, changes to the min/max boxes, the auto-range box, the ramp list
            // and Reverse are treated as user edits.
            _initializing = false;
        }

        /// <summary>
        /// Copies the control values back into the profile and the layer. Order matters: the ramp
        /// is taken from the combo box first, then its reverse flag, colours and limits are set,
        /// then it is handed to the layer, and finally it is pushed into the contour's own ramp.
        /// </summary>
        private void GetValues()
        {
            if (m_profile != null)
            {
                EFDC_Layer layer = m_profile.ViewLayer as EFDC_Layer;

                if (layer == null)
                    return;

                m_profile.Title = txtName.Text;
                layer.IsVisible = chkVisible.Checked;
                m_profile.IsInterpolated = chkInterpolate.Checked;
                m_profile.IsShowContour = chkShowContour.Checked;

                // Hiding the contour also turns off its colour fill, so the fill does not remain
                // when the contour is shown again later.
                if (!chkShowContour.Checked && m_profile.Contour != null)
                    m_profile.Contour.FillColor = false;

                layer.IsLegendOn = chkShowLegend.Checked;
                m_profile.Color = colorBox.Color;
                m_profile.IsAutoScaleView = chkAutoScaleView.Checked;
                // This replaces the ramp with the combo box item itself. Every later change in
                // this method applies to that item object, and the same object is then assigned to
                // the layer.
                m_profile.ColorRamp = (ColorRamp)cbxColorRamp.SelectedItem;
                m_profile.ColorRamp.IsReverse = chkReverse.Checked;
                // The under/over colours are written in both range modes. In auto mode the boxes
                // are disabled, but they still hold the loaded colours or the ones last set by a
                // ramp or Reverse change.
                m_profile.ColorRamp.UnderColor = cbxUnder.Color;
                m_profile.ColorRamp.OverColor = cbxOver.Color;

                m_profile.ShowGrid = chkShowgrid.Checked;
                m_profile.LineStyle = gridlineSettings.Style;
                m_profile.Precision = txtPrecision.Text;
                // The layer's label format is kept identical to the profile's legend precision.
                layer.LabelFormat = m_profile.Precision;

                // The thickness factor is parsed only for the parameter kinds that show its box.
                // If parsing fails, TryParse writes 0 into ThickFactor rather than keeping the old
                // value.
                if (layer.Parameter.Group == ParameterGroup.BedSediment || layer.Parameter.ID == ParameterID.SNDCHY)
                {
                    float.TryParse(txtThickess_Factor.Text, out m_profile.ThickFactor);
                }
                else if (layer.Parameter.ID == ParameterID.VEL
                    || layer.Parameter.ID == ParameterID.VELU
                    || layer.Parameter.ID == ParameterID.VELV
                    )
                {
                    float.TryParse(txtThickess_Factor.Text, out m_profile.ThickFactor);
                }

                // A profile counts as single-colour whenever the Color Ramp radio is not checked.
                m_profile.isSingleColor = !rdbColorRamp.Checked;
                m_profile.IsShowMacSymb = chkShowMacSymb.Checked;
                // The range is taken from the text boxes only when the user edited it. Otherwise
                // the original auto flag and limits are written back, because the boxes may hold
                // rounded text.
                if (_rangeSettingsChanged)
                {
                    // User changed range settings — apply the UI values
                    m_profile.ColorRamp.IsAuto = chkAutoRange.Checked;
                    if (!chkAutoRange.Checked)
                    {
                        // If a box does not parse, its limit becomes 0. For example, an empty max
                        // with min "5" calls SetLimits(5, 0).
                        float minVal = 0, maxVal = 0;
                        float.TryParse(txtMinVal.Text, out minVal);
                        float.TryParse(txtMaxVal.Text, out maxVal);
                        // SetLimits receives the parsed values in min, max order. For example, min
                        // "10" and max "2" pass 10 and 2 as they stand.
                        m_profile.ColorRamp.SetLimits(minVal, maxVal);
                    }
                }
                else
                {
                    // User did NOT change range settings — preserve original values
                    m_profile.ColorRamp.IsAuto = _initialIsAuto;
                    // The snapshot limits are written back even in auto mode, so the stored min
                    // and max survive a round trip through the dialog.
                    m_profile.ColorRamp.SetLimits(_initialMinVal, _initialMaxVal);
                }
                // The layer receives the ramp only after every edit above has been applied to it.
                layer.ColorRamp = m_profile.ColorRamp;

                // The contour keeps a separate ramp. Palette and reverse settings are always
                // copied into it. Limits and levels are forced only in manual range mode; in auto
                // mode the contour computes its own range.
                if (m_profile.Contour != null)
                {
                    // Always apply color palette/reverse changes to Contour
                    m_profile.Contour.ColorRamp.UpdateSetting(m_profile.ColorRamp);

                    if (!m_profile.ColorRamp.IsAuto)
                    {
                        m_profile.Contour.ColorRamp.SetLimits(m_profile.ColorRamp.MinValue, m_profile.ColorRamp.MaxValue);
                        m_profile.Contour.UpdateLevels(m_profile.ColorRamp.MinValue, m_profile.ColorRamp.MaxValue, true);
                    }

                    // The contour's auto flag always ends up equal to the ramp's final auto flag,
                    // whichever branch set it.
                    m_profile.Contour.AutoRange = m_profile.ColorRamp.IsAuto;
                }
            }
        }

        /// <summary>
        /// Sets the layer selector range to 1..kb and clamps k into it. For example, kb=4 with k=0
        /// gives 1, and k=9 gives 4.
        /// </summary>
        public void SetnudSedLayer(int kb, int k)
        {
            // Clamping k before assigning Value matters, because NumericUpDown.Value throws
            // ArgumentOutOfRangeException for a value outside Minimum..Maximum.
            nudSedLayer.Minimum = 1;
            nudSedLayer.Maximum = kb;
            if (k < 1) k = 1;
            nudSedLayer.Value = k > kb ? kb : k;
        }

        /// <summary>
        /// The decimal value is cast to int. The form itself never stores this value in the
        /// profile.
        /// </summary>
        public int GetnudSedLayer() { return (int)nudSedLayer.Value; }

        /// <summary>
        /// Only the two radio buttons are toggled. Whether the colour box or the ramp list shows is
        /// left to the radio handler.
        /// </summary>
        public void ShowColorOpt(bool show)
        {
            rdbColorRamp.Visible = show;
            rdbOneColor.Visible = show;
        }

        /// <summary>
        /// Resets the under/over boxes to the two ends of the selected ramp, swapped when Reverse
        /// is checked. Nothing happens if the ramp has no blend or has no colours.
        /// </summary>
        private void UpdateUnderOverColors()
        {
            // The as-cast makes a null or non-ramp selection a no-op, and the same happens with an
            // empty blend.
            var selectedRamp = cbxColorRamp.SelectedItem as ColorRamp;
            if (selectedRamp != null && selectedRamp.ColorBlend != null && selectedRamp.ColorBlend.Colors.Length > 0)
            {
                int numColors = selectedRamp.ColorBlend.Colors.Length;
                // For blend colours [blue, green, red], unreversed gives under blue and over red.
                // With Reverse checked, under is red and over is blue.
                cbxUnder.Color = chkReverse.Checked ? selectedRamp.ColorBlend.Colors[numColors - 1] : selectedRamp.ColorBlend.Colors[0];
                cbxOver.Color = chkReverse.Checked ? selectedRamp.ColorBlend.Colors[0] : selectedRamp.ColorBlend.Colors[numColors - 1];
            }
        }

        /// <summary>
        /// btnOK has DialogResult OK in the designer, so the form closes with OK after this handler
        /// returns, with the profile already updated.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetValues();
        }

        /// <summary>
        /// Manual range mode turns off and disables Auto-Scale with View, so that option is only
        /// available in auto range mode. The under/over colours can be edited only in manual mode.
        /// </summary>
        private void chkAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            // The guard keeps the load-time event from counting as an edit. Each check or uncheck
            // after construction makes GetValues read the range from the controls.
            if (!_initializing) _rangeSettingsChanged = true;
            txtMinVal.Enabled = !chkAutoRange.Checked;
            txtMaxVal.Enabled = !chkAutoRange.Checked;
            cbxUnder.Enabled = !chkAutoRange.Checked;
            cbxOver.Enabled = !chkAutoRange.Checked;
            if (!chkAutoRange.Checked)
            {
                // This changes the control only. The profile's IsAutoScaleView is written from it
                // at OK.
                chkAutoScaleView.Checked = false;
                this.chkAutoScaleView.Enabled = false;
            }
            else
            {
                this.chkAutoScaleView.Enabled = true;
            }
        }

        /// <summary>
        /// Group positions are fixed in the designer. Hidden groups would leave gaps, so the plant
        /// symbol group is moved up under the bed group, and the form height is reduced by the
        /// height of each hidden group.
        /// </summary>
        private void frm_SurfaceProperties_Load(object sender, EventArgs e)
        {
            //adjust vertical position
            if (grpBedOpts.Visible)
            {
                // The same 6-pixel gap the constructor uses under the contour group.
                grpMacSymb.Top = grpBedOpts.Top + grpBedOpts.Height + 6;
            }

            // Each hidden group shrinks the form by its own height. With both hidden, Height drops
            // by 52 + 60 = 112. panel1 is docked to the bottom, so the OK and Cancel buttons move
            // with the bottom edge.
            Height -= !this.grpBedOpts.Visible ? this.grpBedOpts.Height : 0;
            Height -= !this.grpMacSymb.Visible ? this.grpMacSymb.Height : 0;
        }


        private void ContourSettings_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        /// <summary>
        /// Unlike the constructor, this is not guarded by _initializing. When the constructor loads
        /// a checked state, it can build the contour here first, and the constructor's own null
        /// check then skips the second build.
        /// </summary>
        private void chkShowContour_CheckedChanged(object sender, EventArgs e)
        {
            // The buttons' enabled state follows the check box. Their visibility depends on
            // whether a contour exists after the on-demand build below.
            btnContourSettings.Enabled = chkShowContour.Checked;
            btnContourExport.Enabled = chkShowContour.Checked;
            // Build contour on demand when Show Contour is checked
            if (chkShowContour.Checked && m_profile.Contour == null)
                m_profile.BuildContour(m_profile.Rect);
            btnContourSettings.Visible = m_profile.Contour != null;
            btnContourExport.Visible = m_profile.Contour != null;
        }

        private void txtThickess_Factor_TextChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Shared by both radio buttons. Tag "1" shows the single-colour box, and tag "2" shows the
        /// ramp list and the Reverse box. Both handlers fire on every switch, and the last one to
        /// run decides what is visible.
        /// </summary>
        private void rdbOneColor_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdb = (RadioButton)sender;
            // The designer sets the tags as the strings "1" and "2", and Convert.ToInt16 parses
            // them. Any other tag falls through the switch and leaves all three controls hidden.
            short tag = Convert.ToInt16(rdb.Tag);

            // Everything is hidden first, so only the controls for the chosen tag end up visible.
            colorBox.Visible = false;
            chkReverse.Visible = false;
            cbxColorRamp.Visible = false;
            switch (tag)
            {
                case 1:
                    colorBox.Visible = true;
                    break;
                case 2:
                    cbxColorRamp.Visible = true;
                    chkReverse.Visible = true;
                    break;
            }
        }

        private void chkShowgrid_CheckedChanged(object sender, EventArgs e)
        {
            // The grid line settings are editable only while Show Grid is checked.
            gridlineSettings.Enabled = chkShowgrid.Checked;
        }

        private void txtPrecision_DoubleClick(object sender, EventArgs e)
        {
            frmNumFormat frmPrec = new frmNumFormat(txtPrecision.Text, true);
            // Centres the format dialog over this form before it is shown.
            Utilities.SetControlCenter(this, frmPrec);

            if (frmPrec.ShowDialog(this) == DialogResult.OK)
            {
                // Only the text box changes here. The profile's Precision and the layer's label
                // format are updated at OK.
                txtPrecision.Text = frmPrec.Format;

                // Update format if AutoFormat is enabled
                if (frmPrec.IsAuto)
                {
                    // Unlike the format text, this call acts on the profile at once, before OK.
                    m_profile.UpdateFormat();
                }
            }
        }

        /// <summary>
        /// Before the contour is rebuilt and its dialog opened, the current range controls are
        /// pushed into the profile and contour. These writes take effect even if this dialog is
        /// later cancelled.
        /// </summary>
        private void btnContourSettings_Click(object sender, EventArgs e)
        {
            // The button is shown only when a contour exists, and this check repeats that
            // condition.
            if (m_profile.Contour != null)
            {
                // The auto flag goes to the profile's ramp, while the parsed limits go to the
                // contour's own ramp. A box that does not parse gives a limit of 0.
                m_profile.ColorRamp.IsAuto = chkAutoRange.Checked;
                if (!chkAutoRange.Checked)
                {
                    float minVal = 0, maxVal = 0;
                    float.TryParse(txtMinVal.Text, out minVal);
                    float.TryParse(txtMaxVal.Text, out maxVal);
                    m_profile.Contour.ColorRamp.SetLimits(minVal, maxVal);
                }
                m_profile.Contour.AutoRange = chkAutoRange.Checked;

                // The contour is rebuilt with the range just applied, so the settings dialog opens
                // on current levels.
                m_profile.BuildContour(m_profile.Rect);

                frmContour frm = new frmContour(m_profile.Contour, m_profile.ColorBar);
                Utilities.SetControlCenter(this, frm);

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // On OK in the contour dialog, the profile adopts the contour's ramp, and its
                    // range and fill state are copied back into the controls. Setting chkAutoRange
                    // marks the range as edited, so GetValues applies these values.
                    m_profile.ColorRamp = m_profile.Contour.ColorRamp;
                    chkAutoRange.Checked = m_profile.Contour.AutoRange;
                    if (!chkAutoRange.Checked)
                    {
                        // These use the default ToString, not the Precision format used in the
                        // constructor.
                        txtMinVal.Text = m_profile.ColorRamp.MinValue.ToString();
                        txtMaxVal.Text = m_profile.ColorRamp.MaxValue.ToString();
                    }
                    // The legend check box is set from the contour's fill state, so the legend
                    // choice follows whether the contour fills.
                    chkShowLegend.Checked = m_profile.Contour.FillColor;
                }
            }
        }

        private void chkShowMacSymb_CheckedChanged(object sender, EventArgs e)
        {
            // This writes straight to the profile, so the change remains even if the dialog is
            // cancelled.
            m_profile.IsShowMacSymb = chkShowMacSymb.Checked;
        }

        private void btnStemStyle_Click(object sender, EventArgs e)
        {
            // If the view layer is not an EFDC_Layer there is no stem style to edit, and the click
            // does nothing.
            EFDC_Layer layer = m_profile.ViewLayer as EFDC_Layer;

            if (layer == null)
                return;

            // A temporary polyline carries the stem style into the shared polyline options dialog.
            // The style is copied back only when that dialog returns OK.
            Polyline3D line = new Polyline3D();
            line.Style = layer.LineStemStyle;
            frmPolylineOptions frm = new frmPolylineOptions(this, line, _coordSys);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                layer.LineStemStyle = line.Style;
            }
        }

        private void btnLeavesStyle_Click(object sender, EventArgs e)
        {
            EFDC_Layer layer = m_profile.ViewLayer as EFDC_Layer;

            if (layer == null)
                return;

            Polyline3D line = new Polyline3D();
            // The same temporary-polyline pattern as the stem style, applied to the leaves style.
            line.Style = layer.LineLeavesStyle;
            frmPolylineOptions frm = new frmPolylineOptions(this, line, _coordSys);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                layer.LineLeavesStyle = line.Style;
            }
        }

        private void btnExportContour_Click(object sender, EventArgs e)
        {
            if (m_profile.Contour != null)
            {
                SaveFileDialog dlgS = new SaveFileDialog();
                dlgS.Filter = "P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                // The dialog opens in the stored working folder, and choosing a file stores that
                // file's folder as the new working folder.
                dlgS.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                if (dlgS.ShowDialog() == DialogResult.OK)
                {
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlgS.FileName));
                    var fileExtension = System.IO.Path.GetExtension(dlgS.FileName).ToLower();
                    var message = $"The contour lines have been exported successfully to\n{dlgS.FileName}";

                    // The wait cursor is shown only around the export call and reset to default
                    // right after it.
                    Cursor.Current = Cursors.WaitCursor;
                    // The success message appears only when the export reports true. A false
                    // result gives no feedback here.
                    var exported = m_profile.Contour.ExportContourLines(dlgS.FileName, _coordSys);
                    Cursor.Current = Cursors.Default;
                    if (exported)
                        DialogService.Show(message);
                }

            }
        }

        /// <summary>
        /// components holds the tooltip, so disposing it releases that as well as the form's own
        /// resources.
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
        /// The designer's initial states decide which handlers fire during construction. Show Grid,
        /// Color Ramp and the plant symbol Visible box start checked, while Automatic Range,
        /// Reverse and Show Contour start unchecked. The radio buttons, the single-colour box and
        /// Interpolate start hidden. The thickness factor starts as "1", and the sediment selector
        /// starts at minimum 1 and value 1.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.chkInterpolate = new System.Windows.Forms.CheckBox();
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
            this.chkShowgrid = new System.Windows.Forms.CheckBox();
            this.lblThicknessFactor = new System.Windows.Forms.Label();
            this.txtThickess_Factor = new System.Windows.Forms.TextBox();
            this.nudSedLayer = new System.Windows.Forms.NumericUpDown();
            this.lblViewLayer = new System.Windows.Forms.Label();
            this.txtPrecision = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.grpVectorColorAndLineSetting = new System.Windows.Forms.GroupBox();
            this.colorBox = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.rdbOneColor = new System.Windows.Forms.RadioButton();
            this.rdbColorRamp = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.cbxColorRamp = new EVRALIX.Common.Graphics.Controls.ColorRampComboBox();
            this.grpGeneralInformation = new System.Windows.Forms.GroupBox();
            this.gridlineSettings = new EVRALIX.Common.Graphics.Controls.LineSettings();
            this.grpColorRamp = new System.Windows.Forms.GroupBox();
            this.chkAutoScaleView = new System.Windows.Forms.CheckBox();
            this.bntFormatOpt = new System.Windows.Forms.Button();
            this.lblUnder = new System.Windows.Forms.Label();
            this.cbxUnder = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.lblOver = new System.Windows.Forms.Label();
            this.cbxOver = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.grpBedOpts = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpContour = new System.Windows.Forms.GroupBox();
            this.btnContourExport = new System.Windows.Forms.Button();
            this.btnContourSettings = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpMacSymb = new System.Windows.Forms.GroupBox();
            this.btnLeavesStyle = new System.Windows.Forms.Button();
            this.btnStemStyle = new System.Windows.Forms.Button();
            this.chkShowMacSymb = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudSedLayer)).BeginInit();
            this.grpVectorColorAndLineSetting.SuspendLayout();
            this.grpGeneralInformation.SuspendLayout();
            this.grpColorRamp.SuspendLayout();
            this.grpBedOpts.SuspendLayout();
            this.grpContour.SuspendLayout();
            this.panel1.SuspendLayout();
            this.grpMacSymb.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(68, 18);
            this.txtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(318, 23);
            this.txtName.TabIndex = 2;
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(7, 47);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(78, 20);
            this.chkVisible.TabIndex = 3;
            this.chkVisible.Text = "Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // chkInterpolate
            // 
            this.chkInterpolate.Location = new System.Drawing.Point(7, 48);
            this.chkInterpolate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkInterpolate.Name = "chkInterpolate";
            this.chkInterpolate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkInterpolate.Size = new System.Drawing.Size(197, 20);
            this.chkInterpolate.TabIndex = 2;
            this.chkInterpolate.Text = "Interpolate Corner Values";
            this.chkInterpolate.UseVisualStyleBackColor = true;
            this.chkInterpolate.Visible = false;
            // 
            // chkAutoRange
            // 
            this.chkAutoRange.Location = new System.Drawing.Point(223, 22);
            this.chkAutoRange.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoRange.Name = "chkAutoRange";
            this.chkAutoRange.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAutoRange.Size = new System.Drawing.Size(163, 20);
            this.chkAutoRange.TabIndex = 1;
            this.chkAutoRange.Text = "Automatic Range";
            this.chkAutoRange.UseVisualStyleBackColor = true;
            this.chkAutoRange.CheckedChanged += new System.EventHandler(this.chkAutoRange_CheckedChanged);
            // 
            // txtMinVal
            // 
            this.txtMinVal.Location = new System.Drawing.Point(120, 78);
            this.txtMinVal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Size = new System.Drawing.Size(81, 23);
            this.txtMinVal.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 78);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 23);
            this.label3.TabIndex = 6;
            this.label3.Text = "Min. Value:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Location = new System.Drawing.Point(303, 78);
            this.txtMaxVal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Size = new System.Drawing.Size(82, 23);
            this.txtMaxVal.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(206, 78);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(94, 23);
            this.label4.TabIndex = 8;
            this.label4.Text = "Max. Value:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.Location = new System.Drawing.Point(224, 47);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowLegend.Size = new System.Drawing.Size(162, 20);
            this.chkShowLegend.TabIndex = 4;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(201, 10);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(314, 10);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkReverse
            // 
            this.chkReverse.Location = new System.Drawing.Point(258, 17);
            this.chkReverse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkReverse.Size = new System.Drawing.Size(105, 23);
            this.chkReverse.TabIndex = 2;
            this.chkReverse.Text = "Reverse";
            this.chkReverse.UseVisualStyleBackColor = true;
            // 
            // chkShowContour
            // 
            this.chkShowContour.Location = new System.Drawing.Point(44, 22);
            this.chkShowContour.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowContour.Name = "chkShowContour";
            this.chkShowContour.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowContour.Size = new System.Drawing.Size(126, 20);
            this.chkShowContour.TabIndex = 3;
            this.chkShowContour.Text = "Show Contour";
            this.chkShowContour.UseVisualStyleBackColor = true;
            this.chkShowContour.CheckedChanged += new System.EventHandler(this.chkShowContour_CheckedChanged);
            // 
            // chkShowgrid
            // 
            this.chkShowgrid.AutoSize = true;
            this.chkShowgrid.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowgrid.Checked = true;
            this.chkShowgrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowgrid.Location = new System.Drawing.Point(130, 47);
            this.chkShowgrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowgrid.Name = "chkShowgrid";
            this.chkShowgrid.Size = new System.Drawing.Size(80, 19);
            this.chkShowgrid.TabIndex = 5;
            this.chkShowgrid.Text = "Show Grid";
            this.chkShowgrid.UseVisualStyleBackColor = true;
            this.chkShowgrid.CheckedChanged += new System.EventHandler(this.chkShowgrid_CheckedChanged);
            // 
            // lblThicknessFactor
            // 
            this.lblThicknessFactor.Location = new System.Drawing.Point(180, 18);
            this.lblThicknessFactor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblThicknessFactor.Name = "lblThicknessFactor";
            this.lblThicknessFactor.Size = new System.Drawing.Size(121, 23);
            this.lblThicknessFactor.TabIndex = 3;
            this.lblThicknessFactor.Text = "Thickness Factor:";
            this.lblThicknessFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtThickess_Factor
            // 
            this.txtThickess_Factor.Location = new System.Drawing.Point(303, 21);
            this.txtThickess_Factor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtThickess_Factor.Name = "txtThickess_Factor";
            this.txtThickess_Factor.Size = new System.Drawing.Size(82, 23);
            this.txtThickess_Factor.TabIndex = 4;
            this.txtThickess_Factor.Text = "1";
            this.txtThickess_Factor.TextChanged += new System.EventHandler(this.txtThickess_Factor_TextChanged);
            // 
            // nudSedLayer
            // 
            this.nudSedLayer.Location = new System.Drawing.Point(120, 21);
            this.nudSedLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudSedLayer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSedLayer.Name = "nudSedLayer";
            this.nudSedLayer.Size = new System.Drawing.Size(50, 23);
            this.nudSedLayer.TabIndex = 2;
            this.nudSedLayer.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblViewLayer
            // 
            this.lblViewLayer.Location = new System.Drawing.Point(7, 18);
            this.lblViewLayer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblViewLayer.Name = "lblViewLayer";
            this.lblViewLayer.Size = new System.Drawing.Size(111, 23);
            this.lblViewLayer.TabIndex = 1;
            this.lblViewLayer.Text = "# View Layers:";
            this.lblViewLayer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPrecision
            // 
            this.txtPrecision.Location = new System.Drawing.Point(303, 138);
            this.txtPrecision.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPrecision.Name = "txtPrecision";
            this.txtPrecision.ReadOnly = true;
            this.txtPrecision.Size = new System.Drawing.Size(44, 23);
            this.txtPrecision.TabIndex = 11;
            this.toolTip1.SetToolTip(this.txtPrecision, "Format for displaying min./max. values in the legend. Double click to change the format");
            this.txtPrecision.DoubleClick += new System.EventHandler(this.txtPrecision_DoubleClick);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(89, 138);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(212, 23);
            this.label5.TabIndex = 10;
            this.label5.Text = "Legend Precision:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpVectorColorAndLineSetting
            // 
            this.grpVectorColorAndLineSetting.Controls.Add(this.colorBox);
            this.grpVectorColorAndLineSetting.Controls.Add(this.rdbOneColor);
            this.grpVectorColorAndLineSetting.Controls.Add(this.rdbColorRamp);
            this.grpVectorColorAndLineSetting.Controls.Add(this.label7);
            this.grpVectorColorAndLineSetting.Controls.Add(this.cbxColorRamp);
            this.grpVectorColorAndLineSetting.Controls.Add(this.chkReverse);
            this.grpVectorColorAndLineSetting.Location = new System.Drawing.Point(10, 171);
            this.grpVectorColorAndLineSetting.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVectorColorAndLineSetting.Name = "grpVectorColorAndLineSetting";
            this.grpVectorColorAndLineSetting.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVectorColorAndLineSetting.Size = new System.Drawing.Size(376, 83);
            this.grpVectorColorAndLineSetting.TabIndex = 12;
            this.grpVectorColorAndLineSetting.TabStop = false;
            this.grpVectorColorAndLineSetting.Text = "Color Options";
            // 
            // colorBox
            // 
            this.colorBox.AnchorSize = new System.Drawing.Size(91, 24);
            this.colorBox.BackColor = System.Drawing.Color.White;
            this.colorBox.Color = System.Drawing.Color.Transparent;
            this.colorBox.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorBox.Location = new System.Drawing.Point(110, 47);
            this.colorBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.colorBox.Name = "colorBox";
            this.colorBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.colorBox.Size = new System.Drawing.Size(91, 24);
            this.colorBox.TabIndex = 4;
            this.colorBox.Visible = false;
            // 
            // rdbOneColor
            // 
            this.rdbOneColor.AutoSize = true;
            this.rdbOneColor.Location = new System.Drawing.Point(144, 20);
            this.rdbOneColor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbOneColor.Name = "rdbOneColor";
            this.rdbOneColor.Size = new System.Drawing.Size(89, 19);
            this.rdbOneColor.TabIndex = 1;
            this.rdbOneColor.Tag = "1";
            this.rdbOneColor.Text = "Single Color";
            this.rdbOneColor.UseVisualStyleBackColor = true;
            this.rdbOneColor.Visible = false;
            this.rdbOneColor.CheckedChanged += new System.EventHandler(this.rdbOneColor_CheckedChanged);
            // 
            // rdbColorRamp
            // 
            this.rdbColorRamp.AutoSize = true;
            this.rdbColorRamp.Checked = true;
            this.rdbColorRamp.Location = new System.Drawing.Point(13, 20);
            this.rdbColorRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbColorRamp.Name = "rdbColorRamp";
            this.rdbColorRamp.Size = new System.Drawing.Size(88, 19);
            this.rdbColorRamp.TabIndex = 0;
            this.rdbColorRamp.TabStop = true;
            this.rdbColorRamp.Tag = "2";
            this.rdbColorRamp.Text = "Color Ramp";
            this.rdbColorRamp.UseVisualStyleBackColor = true;
            this.rdbColorRamp.Visible = false;
            this.rdbColorRamp.CheckedChanged += new System.EventHandler(this.rdbOneColor_CheckedChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(7, 48);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 23);
            this.label7.TabIndex = 3;
            this.label7.Text = "Color Ramp:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxColorRamp
            // 
            this.cbxColorRamp.ColorPalette = null;
            this.cbxColorRamp.ColorRamp = null;
            this.cbxColorRamp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxColorRamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxColorRamp.FormattingEnabled = true;
            this.cbxColorRamp.Location = new System.Drawing.Point(110, 47);
            this.cbxColorRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxColorRamp.Name = "cbxColorRamp";
            this.cbxColorRamp.Size = new System.Drawing.Size(252, 24);
            this.cbxColorRamp.TabIndex = 5;
            // 
            // grpGeneralInformation
            // 
            this.grpGeneralInformation.Controls.Add(this.gridlineSettings);
            this.grpGeneralInformation.Controls.Add(this.txtName);
            this.grpGeneralInformation.Controls.Add(this.chkShowgrid);
            this.grpGeneralInformation.Controls.Add(this.label1);
            this.grpGeneralInformation.Controls.Add(this.chkVisible);
            this.grpGeneralInformation.Controls.Add(this.chkShowLegend);
            this.grpGeneralInformation.Location = new System.Drawing.Point(14, 14);
            this.grpGeneralInformation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGeneralInformation.Name = "grpGeneralInformation";
            this.grpGeneralInformation.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGeneralInformation.Size = new System.Drawing.Size(394, 165);
            this.grpGeneralInformation.TabIndex = 1;
            this.grpGeneralInformation.TabStop = false;
            this.grpGeneralInformation.Text = "General Information";
            // 
            // gridlineSettings
            // 
            this.gridlineSettings.Caption = "Grid Line Options";
            this.gridlineSettings.Location = new System.Drawing.Point(68, 75);
            this.gridlineSettings.Margin = new System.Windows.Forms.Padding(5);
            this.gridlineSettings.Name = "gridlineSettings";
            this.gridlineSettings.SelectedIndex = -1;
            this.gridlineSettings.Size = new System.Drawing.Size(318, 82);
            this.gridlineSettings.TabIndex = 3;
            // 
            // grpColorRamp
            // 
            this.grpColorRamp.Controls.Add(this.chkAutoScaleView);
            this.grpColorRamp.Controls.Add(this.chkInterpolate);
            this.grpColorRamp.Controls.Add(this.chkAutoRange);
            this.grpColorRamp.Controls.Add(this.grpVectorColorAndLineSetting);
            this.grpColorRamp.Controls.Add(this.bntFormatOpt);
            this.grpColorRamp.Controls.Add(this.txtPrecision);
            this.grpColorRamp.Controls.Add(this.label3);
            this.grpColorRamp.Controls.Add(this.label5);
            this.grpColorRamp.Controls.Add(this.txtMinVal);
            this.grpColorRamp.Controls.Add(this.label4);
            this.grpColorRamp.Controls.Add(this.txtMaxVal);
            this.grpColorRamp.Controls.Add(this.lblUnder);
            this.grpColorRamp.Controls.Add(this.cbxUnder);
            this.grpColorRamp.Controls.Add(this.lblOver);
            this.grpColorRamp.Controls.Add(this.cbxOver);
            this.grpColorRamp.Location = new System.Drawing.Point(14, 186);
            this.grpColorRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpColorRamp.Name = "grpColorRamp";
            this.grpColorRamp.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpColorRamp.Size = new System.Drawing.Size(394, 267);
            this.grpColorRamp.TabIndex = 2;
            this.grpColorRamp.TabStop = false;
            this.grpColorRamp.Text = "Color Ramp Settings";
            // 
            // chkAutoScaleView
            // 
            this.chkAutoScaleView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoScaleView.Location = new System.Drawing.Point(211, 48);
            this.chkAutoScaleView.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoScaleView.Name = "chkAutoScaleView";
            this.chkAutoScaleView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAutoScaleView.Size = new System.Drawing.Size(175, 20);
            this.chkAutoScaleView.TabIndex = 13;
            this.chkAutoScaleView.Text = "Auto-Scale with View";
            this.chkAutoScaleView.UseVisualStyleBackColor = true;
            // 
            // bntFormatOpt
            // 
            this.bntFormatOpt.Location = new System.Drawing.Point(352, 137);
            this.bntFormatOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.bntFormatOpt.Name = "bntFormatOpt";
            this.bntFormatOpt.Size = new System.Drawing.Size(35, 25);
            this.bntFormatOpt.TabIndex = 4;
            this.bntFormatOpt.Text = "...";
            this.toolTip1.SetToolTip(this.bntFormatOpt, "Number format options");
            this.bntFormatOpt.UseVisualStyleBackColor = true;
            this.bntFormatOpt.Click += new System.EventHandler(this.txtPrecision_DoubleClick);
            // 
            // lblUnder
            // 
            this.lblUnder.Location = new System.Drawing.Point(16, 108);
            this.lblUnder.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUnder.Name = "lblUnder";
            this.lblUnder.Size = new System.Drawing.Size(100, 23);
            this.lblUnder.TabIndex = 18;
            this.lblUnder.Text = "Under Range:";
            this.lblUnder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxUnder
            // 
            this.cbxUnder.AnchorSize = new System.Drawing.Size(81, 24);
            this.cbxUnder.BackColor = System.Drawing.Color.White;
            this.cbxUnder.Color = System.Drawing.Color.White;
            this.cbxUnder.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxUnder.Location = new System.Drawing.Point(120, 108);
            this.cbxUnder.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxUnder.Name = "cbxUnder";
            this.cbxUnder.Size = new System.Drawing.Size(81, 24);
            this.cbxUnder.TabIndex = 19;
            this.toolTip1.SetToolTip(this.cbxUnder, "Color for values below the specified Minimum");
            // 
            // lblOver
            // 
            this.lblOver.Location = new System.Drawing.Point(206, 108);
            this.lblOver.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblOver.Name = "lblOver";
            this.lblOver.Size = new System.Drawing.Size(94, 23);
            this.lblOver.TabIndex = 20;
            this.lblOver.Text = "Over Range:";
            this.lblOver.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxOver
            // 
            this.cbxOver.AnchorSize = new System.Drawing.Size(82, 24);
            this.cbxOver.BackColor = System.Drawing.Color.White;
            this.cbxOver.Color = System.Drawing.Color.White;
            this.cbxOver.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxOver.Location = new System.Drawing.Point(303, 108);
            this.cbxOver.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxOver.Name = "cbxOver";
            this.cbxOver.Size = new System.Drawing.Size(82, 24);
            this.cbxOver.TabIndex = 21;
            this.toolTip1.SetToolTip(this.cbxOver, "Color for values above the specified Maximum");
            // 
            // grpBedOpts
            // 
            this.grpBedOpts.Controls.Add(this.lblThicknessFactor);
            this.grpBedOpts.Controls.Add(this.lblViewLayer);
            this.grpBedOpts.Controls.Add(this.txtThickess_Factor);
            this.grpBedOpts.Controls.Add(this.nudSedLayer);
            this.grpBedOpts.Location = new System.Drawing.Point(14, 520);
            this.grpBedOpts.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBedOpts.Name = "grpBedOpts";
            this.grpBedOpts.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBedOpts.Size = new System.Drawing.Size(394, 52);
            this.grpBedOpts.TabIndex = 3;
            this.grpBedOpts.TabStop = false;
            this.grpBedOpts.Text = "View Options";
            // 
            // grpContour
            // 
            this.grpContour.Controls.Add(this.btnContourExport);
            this.grpContour.Controls.Add(this.btnContourSettings);
            this.grpContour.Controls.Add(this.chkShowContour);
            this.grpContour.Location = new System.Drawing.Point(14, 459);
            this.grpContour.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpContour.Name = "grpContour";
            this.grpContour.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpContour.Size = new System.Drawing.Size(394, 54);
            this.grpContour.TabIndex = 6;
            this.grpContour.TabStop = false;
            this.grpContour.Text = "Contour Options";
            // 
            // btnContourExport
            // 
            this.btnContourExport.Location = new System.Drawing.Point(286, 17);
            this.btnContourExport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnContourExport.Name = "btnContourExport";
            this.btnContourExport.Size = new System.Drawing.Size(88, 27);
            this.btnContourExport.TabIndex = 4;
            this.btnContourExport.Text = "Export";
            this.btnContourExport.UseVisualStyleBackColor = true;
            this.btnContourExport.Click += new System.EventHandler(this.btnExportContour_Click);
            // 
            // btnContourSettings
            // 
            this.btnContourSettings.Location = new System.Drawing.Point(183, 17);
            this.btnContourSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnContourSettings.Name = "btnContourSettings";
            this.btnContourSettings.Size = new System.Drawing.Size(88, 27);
            this.btnContourSettings.TabIndex = 1;
            this.btnContourSettings.Text = "Settings";
            this.btnContourSettings.UseVisualStyleBackColor = true;
            this.btnContourSettings.Click += new System.EventHandler(this.btnContourSettings_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 648);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(425, 48);
            this.panel1.TabIndex = 7;
            // 
            // grpMacSymb
            // 
            this.grpMacSymb.Controls.Add(this.btnLeavesStyle);
            this.grpMacSymb.Controls.Add(this.btnStemStyle);
            this.grpMacSymb.Controls.Add(this.chkShowMacSymb);
            this.grpMacSymb.Location = new System.Drawing.Point(14, 579);
            this.grpMacSymb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpMacSymb.Name = "grpMacSymb";
            this.grpMacSymb.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpMacSymb.Size = new System.Drawing.Size(394, 60);
            this.grpMacSymb.TabIndex = 8;
            this.grpMacSymb.TabStop = false;
            this.grpMacSymb.Text = "Macrophyte Symbol Options";
            // 
            // btnLeavesStyle
            // 
            this.btnLeavesStyle.Location = new System.Drawing.Point(268, 22);
            this.btnLeavesStyle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLeavesStyle.Name = "btnLeavesStyle";
            this.btnLeavesStyle.Size = new System.Drawing.Size(105, 27);
            this.btnLeavesStyle.TabIndex = 1;
            this.btnLeavesStyle.Text = "Leaves Style";
            this.btnLeavesStyle.UseVisualStyleBackColor = true;
            this.btnLeavesStyle.Click += new System.EventHandler(this.btnLeavesStyle_Click);
            // 
            // btnStemStyle
            // 
            this.btnStemStyle.Location = new System.Drawing.Point(124, 22);
            this.btnStemStyle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnStemStyle.Name = "btnStemStyle";
            this.btnStemStyle.Size = new System.Drawing.Size(88, 27);
            this.btnStemStyle.TabIndex = 1;
            this.btnStemStyle.Text = "Stem Style";
            this.btnStemStyle.UseVisualStyleBackColor = true;
            this.btnStemStyle.Click += new System.EventHandler(this.btnStemStyle_Click);
            // 
            // chkShowMacSymb
            // 
            this.chkShowMacSymb.Checked = true;
            this.chkShowMacSymb.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowMacSymb.Location = new System.Drawing.Point(20, 24);
            this.chkShowMacSymb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowMacSymb.Name = "chkShowMacSymb";
            this.chkShowMacSymb.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowMacSymb.Size = new System.Drawing.Size(78, 20);
            this.chkShowMacSymb.TabIndex = 3;
            this.chkShowMacSymb.Text = "Visible";
            this.chkShowMacSymb.UseVisualStyleBackColor = true;
            this.chkShowMacSymb.CheckedChanged += new System.EventHandler(this.chkShowMacSymb_CheckedChanged);
            // 
            // frm2DVViewPropeties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 696);
            this.Controls.Add(this.grpMacSymb);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.grpContour);
            this.Controls.Add(this.grpColorRamp);
            this.Controls.Add(this.grpBedOpts);
            this.Controls.Add(this.grpGeneralInformation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm2DVViewPropeties";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "2DV View Properties";
            this.Load += new System.EventHandler(this.frm_SurfaceProperties_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudSedLayer)).EndInit();
            this.grpVectorColorAndLineSetting.ResumeLayout(false);
            this.grpVectorColorAndLineSetting.PerformLayout();
            this.grpGeneralInformation.ResumeLayout(false);
            this.grpGeneralInformation.PerformLayout();
            this.grpColorRamp.ResumeLayout(false);
            this.grpColorRamp.PerformLayout();
            this.grpBedOpts.ResumeLayout(false);
            this.grpBedOpts.PerformLayout();
            this.grpContour.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.grpMacSymb.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
