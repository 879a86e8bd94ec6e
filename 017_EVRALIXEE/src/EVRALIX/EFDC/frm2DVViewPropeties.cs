/*
 * Edits the display settings of one ChartProfile and its field binding in a dialog, and OK copies
 * the control values back through GetValues. The constructor fills the controls from the profile,
 * saves the starting color ramp range in model units, and shows or hides groups by the bound
 * parameter. _initializing stays true until the constructor ends, so control events raised while
 * filling do not count as user edits. Range values are shown in a selectable display unit:
 * ToDisplayField and ToModelField convert between it and the parameter's model units, and a unit
 * change converts the text boxes in place. Contour, number format and macrophyte style buttons
 * open sub-dialogs.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Geometry.Settings;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EEChart;

namespace EVRALIX.EFDC
{
    public partial class frm2DVViewPropeties : frmBase
    {
        #region Private Members

        /// <summary>
        /// Shortcut to the profile's binding; null when there is no profile, so callers such as the
        /// unit helpers can chain null-conditionals from it.
        /// </summary>
        private ChartFieldBinding Layer
        {
            get { return m_profile?.Binding; }
        }

        /// <summary>
        /// True while the constructor fills controls; the range and color-ramp event lambdas check
        /// it so programmatic changes are not taken as user edits.
        /// </summary>
        private bool _initializing = true;
        private ChartProfile m_profile = null;
        /// <summary>
        /// Kept for the polyline style dialogs and as the WKT passed to contour export.
        /// </summary>
        private ProjNet.CoordinateSystems.CoordinateSystem _coordSys = null;

        // Save initial color ramp values before control events overwrite the shared profile.
        private bool _initialIsAuto;
        /// <summary>
        /// Stored in model units, so GetValues can restore them without any unit conversion.
        /// </summary>
        private float _initialMinVal = 0;
        private float _initialMaxVal = 0;                
        
        /// <summary>
        /// Set by SyncDecFromFormat so the nudDec change it causes does not rewrite the format text
        /// it was just read from.
        /// </summary>
        private bool _suppressDecChanged = false;

        // Track whether user actually changed range settings to avoid overriding individual profile values.
        private bool _rangeSettingsChanged = false;

        // Track the previously selected display unit for combobox change conversion.
        private Units m_lastSelectedUnit = null;
        /// <summary>
        /// Set once by InitDisplayUnitsComboBox; when false, SelectedDisplayUnits returns null and
        /// values pass through unconverted.
        /// </summary>
        private bool _hasSelectableUnits = false;
        #endregion

        /// <summary>
        /// Fills every control from the profile, then clears _initializing as its last step.
        /// </summary>
        public frm2DVViewPropeties(ChartProfile profile)
            : base()
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);

            // Mark range fields as user-modified when text changes after initialization.
            this.txtMinVal.TextChanged += (s, ev) => { if (!_initializing) _rangeSettingsChanged = true; };
            // Typing in either range box marks the range as edited, which makes GetValues apply
            // the typed limits instead of the saved ones.
            this.txtMaxVal.TextChanged += (s, ev) => { if (!_initializing) _rangeSettingsChanged = true; };

            _coordSys = profile.CoordSys;
            m_profile = profile;
            // The radio buttons are hidden in the designer layout and are made visible here.
            ShowColorOpt(true);           
            
            bool showBionMacroOpt = false;

            if (m_profile != null)
            {
                ChartFieldBinding binding = m_profile.Binding;
                if (binding == null) return;

                txtName.Text = m_profile.Title;
                chkVisible.Checked = binding.IsVisible;
                chkInterpolate.Checked = m_profile.IsInterpolated;
                chkShowContour.Checked = m_profile.IsShowContour;
                chkShowLegend.Checked = binding.IsLegendOn;

                // Save initial color ramp values before control events overwrite the shared profile.
                _initialIsAuto = m_profile.ColorRamp.IsAuto;
                _initialMinVal = m_profile.ColorRamp.MinValue;
                _initialMaxVal = m_profile.ColorRamp.MaxValue;

                // Setting this raises chkAutoRange_CheckedChanged, which enables or disables the
                // min/max boxes and may clear chkAutoScaleView; the next lines then load the
                // auto-scale flag from the profile.
                chkAutoRange.Checked = this._initialIsAuto;                
                chkReverse.Checked = m_profile.ColorRamp.IsReverse;
                chkAutoScaleView.Checked = m_profile.IsAutoScaleView;
                chkShowMacSymb.Checked = m_profile.IsShowMacSymb;

                // The profile's ramp is replaced by the binding's ramp here, which is why the
                // initial auto flag and limits were read from the profile first.
                m_profile.ColorRamp = binding.ColorRamp;

                // Must run before the min/max text is filled, because ToDisplayField reads the
                // display unit this selects; without it the boxes would show raw model values.
                InitDisplayUnitsComboBox();
                // Formatted with the profile's Precision string, the same format used for the
                // legend.
                this.txtMinVal.Text = ToDisplayField(_initialMinVal).ToString(m_profile.Precision);
                this.txtMaxVal.Text = ToDisplayField(_initialMaxVal).ToString(m_profile.Precision);
                this.colorBox.Color = m_profile.Color;
                this.cbxColorRamp.ColorRamp = m_profile.ColorRamp;

                this.cbxUnder.Color = m_profile.ColorRamp.UnderColor;
                this.cbxOver.Color = m_profile.ColorRamp.OverColor;

                // Wire color ramp selection changes to update under/over colors.
                cbxColorRamp.SelectedIndexChanged += (s, ev) => { if (!_initializing) UpdateUnderOverColors(); };
                // Wire reverse checkbox changes to update under/over colors.
                chkReverse.CheckedChanged += (s, ev) => { if (!_initializing) UpdateUnderOverColors(); };                
                
                this.chkShowgrid.Checked = m_profile.ShowGrid;
                this.gridlineSettings.Enabled = this.chkShowgrid.Checked;
                this.gridlineSettings.Style = m_profile.LineStyle;
                this.gridlineSettings.ColorBox.BackColor = m_profile.LineStyle.Color;
                this.gridlineSettings.Invalidate();

                // Legend display format and decimal digit;
                this.txtFormat.Text = m_profile.Precision;
                // Sets nudDec to the digit count of the loaded format.
                SyncDecFromFormat();

                // Thickness factor
                grpBedOpts.Visible = true;
                // Sediment bed parameters and bed deposition rate show the thickness factor and
                // the view-layer spinner; wave and shear parameters show only the thickness factor
                // and pick single color; all others hide the View Options group.
                if (binding.Parameter.Group == Common.Enums.Group.SedimentBed || binding.Parameter.ID == Common.Enums.Parameters.Bed_DepositionRate)
                {
                    this.txtThickess_Factor.Text = m_profile.ThickFactor.ToString();
                    lblThicknessFactor.Visible = true;
                    txtThickess_Factor.Visible = true;
                    lblViewLayer.Visible = true;
                    nudSedLayer.Visible = true;
                }
                else if (binding.Parameter.ID == Common.Enums.Parameters.WaveHeight || binding.Parameter.ID == Common.Enums.Parameters.WaveVector || binding.Parameter.ID == Common.Enums.Parameters.TAU)
                {
                    this.txtThickess_Factor.Text = m_profile.ThickFactor.ToString();
                    lblThicknessFactor.Visible = true;
                    txtThickess_Factor.Visible = true;
                    lblViewLayer.Visible = false;
                    nudSedLayer.Visible = false;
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

                // Show macrophyte symbol options only for macrophyte biomass with mobile groups
                if (binding.Parameter.ID == Common.Enums.Parameters.WQ_MAC && binding.Model.WQModule.SubModules.Phyto.CountMobility(0) > 0)
                    showBionMacroOpt = true;

                this.grpMacSymb.Visible = showBionMacroOpt;
                // Placed directly under the contour group; the Load handler moves it below View
                // Options when that group is visible. With designer sizes this is 491 + 54 + 6 =
                // 551.
                this.grpMacSymb.Top = this.grpContour.Top + this.grpContour.Height + 6;

                // No contour for parameters of integer type
                bool ignoreContour = binding.Parameter.ID == Common.Enums.Parameters.BottomElevation || binding.Parameter.ID == Common.Enums.Parameters.Deptho || binding.Parameter.ID == Common.Enums.Parameters.SGZBottom;
                this.grpContour.Enabled = !ignoreContour;
                if(ignoreContour)
                {
                    // Unchecking raises chkShowContour_CheckedChanged, which disables the contour
                    // buttons.
                    this.chkShowContour.Checked = false;
                }
            }

            // Setting these raises rdbOneColor_CheckedChanged, which shows either the single color
            // box or the ramp combo and Reverse box; they come after the parameter branch, so the
            // profile's isSingleColor decides the final state.
            rdbColorRamp.Checked = !m_profile.isSingleColor;
            rdbOneColor.Checked = m_profile.isSingleColor;

            // Ensures a contour exists when contours are shown, since the settings and export
            // buttons are only visible when one exists.
            if (chkShowContour.Checked && m_profile.Contour == null)
            {
                m_profile.BuildContour(m_profile.Rect);
            }

            btnContourSettings.Visible = m_profile.Contour != null;
            btnContourExport.Visible = m_profile.Contour != null;
            btnContourSettings.Enabled = chkShowContour.Checked;
            btnContourExport.Enabled = chkShowContour.Checked;

            // From here on, edits to the range boxes, auto range, ramp and reverse are tracked as
            // user changes.
            _initializing = false;
        }

        /// <summary>
        /// Copies control values into the profile and binding; called only from the OK button, so
        /// Cancel leaves them unchanged except for the settings the event handlers write directly.
        /// </summary>
        private void GetValues()
        {
            if (m_profile != null)
            {
                ChartFieldBinding binding = m_profile.Binding;
                if (binding == null) return;

                m_profile.Title = txtName.Text;
                binding.IsVisible = chkVisible.Checked;
                m_profile.IsInterpolated = chkInterpolate.Checked;
                m_profile.IsShowContour = chkShowContour.Checked;
                // Hiding contours also clears the contour's fill-color flag.
                if (!chkShowContour.Checked && m_profile.Contour != null)
                {
                    m_profile.Contour.FillColor = false;
                }
                binding.IsLegendOn = chkShowLegend.Checked;
                m_profile.Color = this.colorBox.Color;
                m_profile.IsAutoScaleView = chkAutoScaleView.Checked;

                // The ramp object chosen in the combo becomes the profile's ramp, and the reverse
                // and under/over colors are set on it before the range is applied.
                m_profile.ColorRamp = (ColorRamp)cbxColorRamp.SelectedItem;
                m_profile.ColorRamp.IsReverse = chkReverse.Checked;
                m_profile.ColorRamp.UnderColor = cbxUnder.Color;
                m_profile.ColorRamp.OverColor = cbxOver.Color;

                m_profile.ShowGrid = chkShowgrid.Checked;
                m_profile.LineStyle = gridlineSettings.Style;

                // Legend format and decimal digit
                m_profile.Precision = this.txtFormat.Text;
                binding.LabelFormat = this.m_profile.Precision;

                if (binding.Parameter.Group == Common.Enums.Group.SedimentBed || binding.Parameter.ID == Common.Enums.Parameters.Bed_DepositionRate)
                {
                    // TryParse writes 0 into ThickFactor when the text is not a number; parameters
                    // outside these two branches keep their ThickFactor untouched.
                    double.TryParse(txtThickess_Factor.Text, out m_profile.ThickFactor);
                }
                else if (binding.Parameter.ID == Common.Enums.Parameters.WaveHeight || binding.Parameter.ID == Common.Enums.Parameters.WaveVector || binding.Parameter.ID == Common.Enums.Parameters.TAU)
                {
                    double.TryParse(txtThickess_Factor.Text, out m_profile.ThickFactor);
                }
                
                m_profile.isSingleColor = !rdbColorRamp.Checked;
                m_profile.IsShowMacSymb = this.chkShowMacSymb.Checked;

                // Saved before the range conversion below, which still reads the selected unit
                // from the combo.
                SaveDisplayUnitsSelection(binding);

                // Only apply color ramp limit changes if user actually modified them.
                if (_rangeSettingsChanged)
                {
                    // Manual limits are parsed as display-unit values and converted to model
                    // units; text that fails to parse becomes 0. For example "5" with no
                    // selectable units is stored as 5 unchanged.
                    m_profile.ColorRamp.IsAuto = chkAutoRange.Checked;
                    if (!chkAutoRange.Checked)
                    {
                        float min = 0, max = 0;
                        float.TryParse(txtMinVal.Text, out min);
                        float.TryParse(txtMaxVal.Text, out max);
                        m_profile.ColorRamp.SetLimits(ToModelField(min), ToModelField(max));
                    }
                }
                else
                {
                    // With no range edits, the limits saved in the constructor are put back, since
                    // the newly selected ramp object may carry other limits.
                    m_profile.ColorRamp.IsAuto = _initialIsAuto;
                    m_profile.ColorRamp.SetLimits(_initialMinVal, _initialMaxVal);
                }
                // The binding gets the same ramp object the profile now holds.
                binding.ColorRamp = m_profile.ColorRamp;
            }
        }

        /// <summary>
        /// Fills the unit combo from the model unit's category and preselects the binding's saved
        /// unit, else the parameter's display unit, else its model unit; if none matches, the first
        /// unit in the list is used.
        /// </summary>
        private void InitDisplayUnitsComboBox()
        {
            var layer = Layer;
            bool hasSelectableUnits = HasSelectableUnits(layer);

            _hasSelectableUnits = hasSelectableUnits;
            this.lblDisplayUnits.Visible = hasSelectableUnits;
            this.cbxDisplayUnits.Visible = hasSelectableUnits;

            if (!hasSelectableUnits) return;

            Units[] units = Units.GetUnitsByCategory(layer.Parameter.ModelUnits.Category).ToArray();
            this.cbxDisplayUnits.DisplayMember = "Name";
            this.cbxDisplayUnits.DataSource = units;

            string currentAbbr = string.IsNullOrEmpty(layer.DisplayUnitAbbr)
                ? (layer.Parameter.DisplayUnits?.Abbr ?? layer.Parameter.ModelUnits?.Abbr)
                : layer.DisplayUnitAbbr;
            // Matching is by abbreviation with exact string comparison.
            var found = units.FirstOrDefault(u => u.Abbr == currentAbbr);
            this.cbxDisplayUnits.SelectedItem = found ?? units[0];
            // Remembered so a later change can convert custom range values from this unit.
            m_lastSelectedUnit = this.cbxDisplayUnits.SelectedItem as Units;

            // Wire up SelectedIndexChanged now that initialization is complete.
            this.cbxDisplayUnits.SelectedIndexChanged += cbxDisplayUnits_SelectedIndexChanged;
        }

        /// <summary>
        /// Converts min/max textbox values when user changes display unit.
        /// </summary>
        private void cbxDisplayUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Converts the range boxes so they keep the same physical value in the new unit.
            // Setting the text raises TextChanged, so a unit change also counts as a range edit
            // for GetValues.
            if (m_lastSelectedUnit == null) return;

            Units newSelected = this.cbxDisplayUnits.SelectedItem as Units;
            if (newSelected == null) return;

            Units modelUnit = Layer?.Parameter?.ModelUnits;

            // With auto range the boxes are refilled from the ramp's stored limits in model units;
            // with a custom range the typed values are converted from the previous unit, with
            // unparseable text treated as 0.
            if (chkAutoRange.Checked)
            {
                // Auto-range: convert the color ramp limits from model units to the new display unit.
                if (modelUnit != null)
                {
                    this.txtMinVal.Text = Units.Convert(m_profile.ColorRamp.MinValue, modelUnit, newSelected).ToString(m_profile.Precision);
                    this.txtMaxVal.Text = Units.Convert(m_profile.ColorRamp.MaxValue, modelUnit, newSelected).ToString(m_profile.Precision);
                }
            }
            else
            {
                // Custom range: convert textbox values from old display unit to new display unit.
                double minVal, maxVal;
                double.TryParse(this.txtMinVal.Text, out minVal);
                double.TryParse(this.txtMaxVal.Text, out maxVal);
                this.txtMinVal.Text = Units.Convert(minVal, m_lastSelectedUnit, newSelected).ToString(m_profile.Precision);
                this.txtMaxVal.Text = Units.Convert(maxVal, m_lastSelectedUnit, newSelected).ToString(m_profile.Precision);
            }

            m_lastSelectedUnit = newSelected;
        }

        private void SaveDisplayUnitsSelection(ChartFieldBinding layer)
        {
            // Does nothing when the combo was hidden because the category offers only one unit.
            if (layer == null || !this.cbxDisplayUnits.Visible) return;
            var selected = this.cbxDisplayUnits.SelectedItem as Units;
            if (selected != null)
            {
                layer.DisplayUnitAbbr = selected.Abbr;
                layer.DisplayUnits = selected;
            }
        }

        /// <summary>
        /// Returns true when the category of the model unit offers more than one unit.
        /// </summary>
        private static bool HasSelectableUnits(ChartFieldBinding binding)
        {
            Units modelUnit = binding?.Parameter?.ModelUnits;
            if (modelUnit == null) return false;
            // True when the category has at least two units; a category with one unit gives false
            // and hides the combo.
            return Units.GetUnitsByCategory(modelUnit.Category).Skip(1).Any();
        }

        /// <summary>
        /// Returns null when units are not selectable or nothing valid is selected, which makes
        /// both conversion helpers return their input.
        /// </summary>
        private Units SelectedDisplayUnits()
        {
            if (_hasSelectableUnits)
            {
                if (this.cbxDisplayUnits.SelectedItem is Units display)
                    return display;
            }
            return null;
        }

        /// <summary>
        /// Converts a model-unit value to the currently selected display unit.
        /// Returns the original value if no display unit is selected.
        /// </summary>
        private double ToDisplayField(double modelValue)
        {
            Units displayUnit = SelectedDisplayUnits();
            Units modelUnit = Layer?.Parameter?.ModelUnits;
            if (displayUnit == null || modelUnit == null) return modelValue;
            return Units.Convert(modelValue, modelUnit, displayUnit);
        }

        /// <summary>
        /// Converts a display-unit value back to model unit for storage.
        /// Returns the original value if no display unit is selected.
        /// </summary>
        private float ToModelField(float displayValue)
        {
            Units displayUnit = SelectedDisplayUnits();
            Units modelUnit = Layer?.Parameter?.ModelUnits;
            if (displayUnit == null || modelUnit == null) return displayValue;
            // The result is narrowed to float because ramp limits are stored as float.
            return (float)Units.Convert(displayValue, displayUnit, modelUnit);
        }

        /// <summary>
        /// Sets the layer spinner range to 1..kb and clamps k into it: with kb 5, k 8 gives 5 and k
        /// 0 gives 1. Maximum is set before Value so the clamped value is always inside the range.
        /// </summary>
        public void SetnudSedLayer(int kb, int k)
        {
            this.nudSedLayer.Minimum = 1;
            this.nudSedLayer.Maximum = kb;
            if (k < 1) k = 1;
            this.nudSedLayer.Value = k > kb ? kb : k;
        }

        public int GetnudSedLayer()
        {
            return (int)this.nudSedLayer.Value;
        }

        /// <summary>
        /// Shows or hides only the two radio buttons; the color controls they switch are handled by
        /// rdbOneColor_CheckedChanged.
        /// </summary>
        public void ShowColorOpt(bool show)
        {
            this.rdbColorRamp.Visible = show;
            this.rdbOneColor.Visible = show;            
        }

        /// <summary>
        /// Updates Under and Over ColorBox controls to match the endpoint colors
        /// of the currently selected color ramp, respecting the Reverse checkbox.
        /// </summary>
        private void UpdateUnderOverColors()
        {
            // Under takes the ramp's first color and Over its last; Reverse swaps them. With three
            // colors, Under is Colors[0] and Over is Colors[2], or the other way round when
            // reversed. A ramp with no blend or no colors leaves both boxes unchanged.
            ColorRamp selected = cbxColorRamp.SelectedItem as ColorRamp;
            if (selected != null && selected.ColorBlend != null && selected.ColorBlend.Colors.Length > 0)
            {
                int count = selected.ColorBlend.Colors.Length;
                cbxUnder.Color = chkReverse.Checked ? selected.ColorBlend.Colors[count - 1] : selected.ColorBlend.Colors[0];
                cbxOver.Color = chkReverse.Checked ? selected.ColorBlend.Colors[0] : selected.ColorBlend.Colors[count - 1];
            }
        }

        #region Events
        // ***** Events *****
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            GetValues();          
        }

        /// <summary>
        /// Auto range disables the manual limits and under/over colors; turning auto range off also
        /// clears and disables auto-scale with view, so that option can be on only with auto range.
        /// </summary>
        private void chkAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing) _rangeSettingsChanged = true;

            txtMinVal.Enabled = !chkAutoRange.Checked;
            txtMaxVal.Enabled = !chkAutoRange.Checked;
            this.cbxUnder.Enabled = !chkAutoRange.Checked;
            this.cbxOver.Enabled = !chkAutoRange.Checked;
            if (!chkAutoRange.Checked)
            {
                chkAutoScaleView.Checked = false;
                chkAutoScaleView.Enabled = false;
            }
            else
                chkAutoScaleView.Enabled = true;
        }

        /// <summary>
        /// Moves the macrophyte group below View Options when that group is shown, then shrinks the
        /// form by each hidden group's height. With designer sizes, hiding View Options removes 52
        /// pixels and hiding the macrophyte group 60; the bottom-docked button panel follows the
        /// new height.
        /// </summary>
        private void frm_SurfaceProperties_Load(object sender, EventArgs e)
        {
            if (this.grpBedOpts.Visible)
            {
                this.grpMacSymb.Top = this.grpBedOpts.Top + this.grpBedOpts.Height + 6;
            }

            this.Height = this.Height - (!this.grpBedOpts.Visible ? this.grpBedOpts.Height : 0);
            this.Height = this.Height - (!this.grpMacSymb.Visible ? this.grpMacSymb.Height : 0);
        }

        private void ContourSettings_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        /// <summary>
        /// Also runs when the constructor loads the contour flag. The first time contours are shown
        /// without an existing contour, one is built from the profile's rectangle; button
        /// visibility follows whether a contour exists, and enabled state follows the check box.
        /// </summary>
        private void chkShowContour_CheckedChanged(object sender, EventArgs e)
        {
            btnContourSettings.Enabled = chkShowContour.Checked;
            btnContourExport.Enabled = chkShowContour.Checked;
            if (chkShowContour.Checked && m_profile.Contour == null)
            {
                m_profile.BuildContour(m_profile.Rect);
            }

            btnContourSettings.Visible = m_profile.Contour != null;
            btnContourExport.Visible = m_profile.Contour != null;
        }

        private void txtThickess_Factor_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared by both radio buttons; it hides all color controls, then shows the set for the
        /// sender's Tag, 1 for the single color box and 2 for the ramp combo with Reverse. It acts
        /// on the Tag without reading the sender's Checked state.
        /// </summary>
        private void rdbOneColor_CheckedChanged(object sender, EventArgs e)
        {
            int tag = Convert.ToInt16((sender as RadioButton).Tag);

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
            this.gridlineSettings.Enabled = chkShowgrid.Checked;
        }

        /// <summary>
        /// Shared by double-clicking the read-only format box and by the "..." button; the format
        /// changes only when the sub-dialog returns OK.
        /// </summary>
        private void txtPrecision_DoubleClick(object sender, EventArgs e)
        {
            frmNumFormat numfrm = new frmNumFormat(txtFormat.Text);
            Utilities.SetControlCenter(this, numfrm);
            if (numfrm.ShowDialog(this) == DialogResult.OK)
            {
                txtFormat.Text = numfrm.Format;
                SyncDecFromFormat();
            }
        }

        /// <summary>
        /// The digit count is clamped into the spinner's range of 0 to 15, so a format reporting 20
        /// decimals shows 15.
        /// </summary>
        private void SyncDecFromFormat()
        {
            _suppressDecChanged = true;
            int dec = frmNumFormat.GetDecimals(txtFormat.Text);
            nudDec.Value = Math.Max(nudDec.Minimum, Math.Min(nudDec.Maximum, dec));
            _suppressDecChanged = false;
        }

        private void nudDec_ValueChanged(object sender, EventArgs e)
        {
            if (_suppressDecChanged) return;
            // Rewrites the format text for the new digit count.
            txtFormat.Text = frmNumFormat.SetDecimals(txtFormat.Text, (int)nudDec.Value);
        }

        private void btnContourSettings_Click(object sender, EventArgs e)
        {
            //edits contour lines
            if (m_profile.Contour != null)
            {
                // The contour is rebuilt from the profile's rectangle before editing. The display
                // unit passed on is null when units are not selectable.
                m_profile.BuildContour(m_profile.Rect);
                ChartFieldBinding binding = m_profile.Binding;
                Units displayUnit = SelectedDisplayUnits();
                frmContour fc = new frmContour(m_profile.Contour, m_profile.ContourRamp, m_profile.ContourStyle, m_profile.ColorBar, false, displayUnit, binding?.Parameter?.ModelUnits);
                Utilities.SetControlCenter(this, fc);
                if (fc.ShowDialog(this) == DialogResult.OK)
                {
                    // When the edited contour is not color-filled, Show in Legend is switched on.
                    if (!m_profile.Contour.FillColor) this.chkShowLegend.Checked = true;
                }
            }
        }

        private void chkShowMacSymb_CheckedChanged(object sender, EventArgs e)
        {
            // Written to the profile immediately instead of in GetValues, so this change stays
            // even when the dialog is cancelled.
            m_profile.IsShowMacSymb = chkShowMacSymb.Checked;
        }

        private void btnStemStyle_Click(object sender, EventArgs e)
        {
            ChartFieldBinding binding = m_profile.Binding;
            if (binding == null) return;

            // The style is placed on a temporary polyline because the options dialog edits a
            // polyline; the binding gets the style back only on OK.
            Polyline3D stemLS = new Polyline3D();
            stemLS.Style = binding.LineStemStyle;

            frmPolylineOptions frm = new frmPolylineOptions(this, stemLS, _coordSys);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                binding.LineStemStyle = stemLS.Style;
            }
        }

        private void btnLeavesStyle_Click(object sender, EventArgs e)
        {
            ChartFieldBinding binding = m_profile.Binding;
            if (binding == null) return;

            // Same pattern as the stem style, for the leaves line style.
            Polyline3D leavesLS = new Polyline3D();
            leavesLS.Style = binding.LineLeavesStyle;

            frmPolylineOptions frm = new frmPolylineOptions(this, leavesLS, _coordSys);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                binding.LineLeavesStyle = leavesLS.Style;
            }
        }

        private void btnExportContour_Click(object sender, EventArgs e)
        {
            // Export contour lines
            if (m_profile.Contour != null)
            {
                SaveFileDialog saveFileDlg = new SaveFileDialog();
                saveFileDlg.Filter = "P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                saveFileDlg.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (saveFileDlg.ShowDialog() == DialogResult.OK)
                {
                    // The chosen folder is saved as the working folder before the export runs, so
                    // it is kept even if the export fails.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDlg.FileName));
                    string m = "The contour lines have been exported successfully to\n" + saveFileDlg.FileName;
                    Cursor.Current = Cursors.WaitCursor;
                    bool result;
                    try
                    {
                        // The coordinate system WKT goes with the export, or null when the profile
                        // has no coordinate system.
                        result = m_profile.Contour.ExportContourLines(saveFileDlg.FileName, _coordSys?.WKT);
                    }
                    catch (Exception ex)
                    {
                        // On an exception the cursor is reset and an error is shown, and no
                        // success message follows.
                        Cursor.Current = Cursors.Default;
                        CommonLib.ShowReadWriteFileError(saveFileDlg.FileName, ex, true);
                        return;
                    }
                    Cursor.Current = Cursors.Default;
                    // The success message appears only when the export returns true.
                    if (result) DialogService.Show(m);
                }
            }

        }
        #endregion
    }
}
