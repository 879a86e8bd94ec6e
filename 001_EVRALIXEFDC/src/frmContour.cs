/*
 * A modal settings dialog that edits an existing contour, its style, color ramp and color-bar
 * legend in place. The constructor copies the contour's range, intervals, label, line and legend
 * settings into the controls, converting model values to display units, while m_updating keeps the
 * contour-count box from reacting. Leaving the range, interval or count fields runs
 * UpdateNumberContours, which validates the text and writes the intervals and levels straight into
 * the contour. OK validates again, converts the inputs back to model units and writes every
 * setting to the contour, style, ramp and color bar. Closing any other way puts back the saved
 * intervals and levels.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using EVRALIX.Visualization.Contouring;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Contour settings dialog.
    /// </summary>
    public class frmContour : System.Windows.Forms.Form
    {
        /// <summary>
        /// Edited in place: UpdateNumberContours writes intervals and levels here while the dialog
        /// is open, and btnOK_Click writes everything else.
        /// </summary>
        private EE_Contour m_contour;
        private ContourStyle m_style;
        private ColorRamp m_ramp;
        private EVRALIX.Common.Graphics.Controls.ColorBar m_colorbar;
        /// <summary>
        /// True while code is filling controls, so nudNumberContours_ValueChanged skips the
        /// recalculation that a programmatic Value change would otherwise start.
        /// </summary>
        private bool m_updating;
        /// <summary>
        /// Interval count, which is one less than the number of levels; UpdateNumberContours
        /// recomputes it from the range and the minor interval.
        /// </summary>
        private int m_NumberContours;
        /// <summary>
        /// The contour's intervals and levels as they were on entry, written back by OnFormClosed
        /// when the dialog ends without OK.
        /// </summary>
        private float m_savedMinorInc;
        private float m_savedMajorInc;
        private float[] m_savedLevels;

        // The contour display and model units. Null on either side or equal units = raw, no conversion.
        private Units m_displayUnits;
        private Units m_modelUnits;

        // Font
        private System.Drawing.Font m_font;
        /// <summary>
        /// Legend value font and title font as read from, or picked for, the color bar;
        /// ApplyColorBarControls falls back to the textbox fonts when either is null.
        /// </summary>
        private System.Drawing.Font m_textfont;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpDataRange;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpContourLevels;
        private System.Windows.Forms.TextBox txtMinorInterval;
        private System.Windows.Forms.TextBox txtMajorInterval;
        private System.Windows.Forms.TextBox txtMinContour;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtMaxContour;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkClipRanges;
        private System.Windows.Forms.CheckBox chkAutoRange;
        private System.Windows.Forms.Label lblNumberContours;
        private System.Windows.Forms.NumericUpDown nudNumberContours;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkLabelWithMajor;
        private System.Windows.Forms.CheckBox chkShowContourLines;
        private System.Windows.Forms.TabControl tabControlCoutour;
        private System.Windows.Forms.TabPage tabIntervals;
        private System.Windows.Forms.TabPage tabLabels;
        private System.Windows.Forms.GroupBox grpLabels;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtLabelFormat;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox grpLabelPrecision;
        private System.Windows.Forms.Button btnLabelFont;
        private System.Windows.Forms.NumericUpDown nudLabelPrec;
        private System.Windows.Forms.GroupBox grpLines;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.RadioButton rdbLabelFixed;
        private System.Windows.Forms.RadioButton rdbLabelFloat;
        private EVRALIX.Common.Graphics.Controls.LineControl lineMajor;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private EVRALIX.Common.Graphics.Controls.LineControl lineMinor;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox chkLabelWithMinor;
        private System.Windows.Forms.TextBox txtLabelSpacing;
        private System.Windows.Forms.CheckBox chkLinesColorRamp;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbxLabelAlign;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TabPage tabColorFill;
        private System.Windows.Forms.GroupBox grpFillColor;
        private System.Windows.Forms.CheckBox chkReverseColor;
        private System.Windows.Forms.CheckBox chkColorFill;
        private System.Windows.Forms.Label lblColorRamp;
        private EVRALIX.Common.Graphics.Controls.ColorRampComboBox cbxColorRamp;
        private System.Windows.Forms.Label lblFillText;
        private System.Windows.Forms.TextBox txtParam;
        private System.Windows.Forms.Button btnParamFont;
        private System.Windows.Forms.Label lblValueFont;
        private System.Windows.Forms.TextBox txtLegendFont;
        private System.Windows.Forms.Button btnValueFont;
        private System.Windows.Forms.Label lblLegendDir;
        private System.Windows.Forms.RadioButton rdbLegendVertical;
        private System.Windows.Forms.RadioButton rdbLegendHorizontal;
        private System.Windows.Forms.Label lblLegendWidth;
        private System.Windows.Forms.TextBox txtLegendWidth;
        private System.Windows.Forms.Label lblLegendHeight;
        private System.Windows.Forms.TextBox txtLegendHeight;

        /// <summary>
        /// Builds only the controls; m_contour stays null, so OnFormClosed has nothing to restore.
        /// </summary>
        public frmContour()
        {
            InitializeComponent();
        }

        // ----- unit boundary helpers -------------------------------------------------------------
        // UnitsActive is false when either side is null (raw) or the two sides are equal:
        // every converter below then returns its input unchanged.
        private bool UnitsActive => m_displayUnits != null && m_modelUnits != null && !m_displayUnits.Equals(m_modelUnits);
        /// <summary>
        /// Range ends are absolute positions and go through Units.Convert, while intervals are
        /// differences and go through Units.ConvertDelta; mixing the two up would convert a spacing
        /// as if it were a position.
        /// </summary>
        private float ToDisplayAbs(float v) => UnitsActive ? (float)Units.Convert(v, m_modelUnits, m_displayUnits) : v;
        private float ToModelAbs(float v) => UnitsActive ? (float)Units.Convert(v, m_displayUnits, m_modelUnits) : v;
        private float ToDisplayDelta(float v) => UnitsActive ? (float)Units.ConvertDelta(v, m_modelUnits, m_displayUnits) : v;
        private float ToModelDelta(float v) => UnitsActive ? (float)Units.ConvertDelta(v, m_displayUnits, m_modelUnits) : v;
        private // Re-express the "(<unit>)" suffix of a legend title in display units; non-title text untouched.
        string RelabelTitleUnits(string text)
        {
            // For a title such as "Depth (m)", the text before the last '(' is trimmed and
            // followed by m_displayUnits.AsPrefix(); text that starts with '(' or does not end in
            // ')' is returned unchanged.
            if (!UnitsActive || string.IsNullOrEmpty(text)) return text;
            int i = text.LastIndexOf('(');
            if (i > 0 && text.EndsWith(")")) return text.Substring(0, i).TrimEnd() + m_displayUnits.AsPrefix();
            return text;
        }

        /// <summary>
        /// Creates the dialog for a contour, its color ramp and style.
        /// displayUnits = the units the range and intervals are shown in; modelUnits = the units the
        /// contour stores them in. Null (either side) shows raw values.
        /// </summary>
        public frmContour(EE_Contour contour, ColorRamp ramp, ContourStyle style,
            EVRALIX.Common.Graphics.Controls.ColorBar colorbar = null, bool showColorFillTab = false,
            Units displayUnits = null, Units modelUnits = null)
        {   //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // With no contour the dialog keeps its designer defaults and none of the fields below
            // are set.
            if (contour == null) return;

            // A missing style or ramp is replaced by a new default object, so later code can use
            // m_style and m_ramp without null checks.
            m_style = style ?? new ContourStyle();

            // Contour-range unit conversion. Null units => raw.
            m_displayUnits = displayUnits;
            m_modelUnits = modelUnits;

            m_colorbar = colorbar;

            //
            // Enable updating flag
            //
            m_updating = true;

            m_contour = contour;
            // Copy of parameters for cancel
            m_savedMinorInc = contour.MinorInc;
            m_savedMajorInc = contour.MajorInc;
            // Cloned so that in-place changes to the contour's array cannot reach the copy kept
            // for cancel; a null array stays null.
            m_savedLevels = (float[])contour.Levels?.Clone();

            // Matches MaxContourLevels, the limit that InvalidData enforces on typed intervals.
            nudNumberContours.Maximum = new decimal(200);

            // 
            // Set Contour Levels
            //  
            m_ramp = ramp ?? new ColorRamp();


            // Initialize the colorbar if not provided
            if (m_colorbar == null)
            {
                // A hidden color bar is made when the caller passes none, so the legend controls
                // still have an object to read from and write to.
                m_colorbar = new ColorBar(this, false, m_ramp,
                    "", "", null, m_contour.LabelFormat,
                    m_contour.FillColor ? 1 : 0,
                    m_contour.MinorInc);
                m_colorbar.Visible = false; // keep it out of the way while editing contour settings
            }

            // A ramp whose extremes are equal collapses the contour range. Fall back to the contour
            // data min/max when the ramp is flat; if those are equally flat too, widen symmetrically
            // about the single value.
            float zMax = m_ramp.MaxValue;
            float zMin = m_ramp.MinValue;
            // The contour's own data range replaces a flat ramp only when that range is not flat
            // itself.
            if (zMin == zMax && m_contour.Zmax > m_contour.Zmin)
            {
                zMin = m_contour.Zmin;
                zMax = m_contour.Zmax;
            }
            if (zMin >= zMax)
            {
                // Worked example: a flat value of 5 gives eps 0.5 and a range of 4.5 to 5.5; a
                // value of 0, or a NaN, infinity or float extreme reset to 0, gives eps 1 and a
                // range of -1 to 1.
                float v = zMin;
                if (float.IsNaN(v) || float.IsInfinity(v) || v == float.MaxValue || v == float.MinValue)
                    v = 0f;
                // 10% of the value (relative) or an absolute unit when that value is ~0
                float eps = System.Math.Abs(v) > float.Epsilon ? System.Math.Abs(v) * 0.1f : 1f;
                zMin = v - eps;
                zMax = v + eps;
            }

            // Levels are rebuilt from the model-unit range before any control reads them; a null
            // result stops setup with the controls only partly filled.
            m_contour.UpdateLevels(zMin, zMax, true);
            if (m_contour.Levels == null) return;

            //
            // Set Default Values
            //
            bool dataOk = m_contour.Zmax >= m_contour.Zmin && !float.IsInfinity(m_contour.Zmin) && !float.IsNaN(m_contour.Zmin) &&
                          !float.IsInfinity(m_contour.Zmax) && !float.IsNaN(m_contour.Zmax) && m_contour.Zmin != float.MaxValue &&
                          m_contour.Zmax != float.MinValue;
            // The data-range labels show the contour's data min/max when those are finite and
            // ordered, otherwise the derived zMin/zMax.
            float displayMin = dataOk ? m_contour.Zmin : zMin;
            float displayMax = dataOk ? m_contour.Zmax : zMax;
            lblMin.Text = ToDisplayAbs(displayMin).ToString("g6");
            lblMax.Text = ToDisplayAbs(displayMax).ToString("g6");

            // The first and last levels become the editable contour range, converted to display
            // units.
            txtMinContour.Text = ToDisplayAbs(m_contour.Levels[0]).ToString("g6");
            txtMaxContour.Text = ToDisplayAbs(m_contour.Levels[m_contour.Levels.Length - 1]).ToString("g6");

            float mi = m_contour.MajorInc;
            float mni = m_contour.MinorInc;
            // When either stored interval is zero, both are derived from the range: for 0 to 10
            // the minor becomes 1 and the major 2. A zero-width range leaves them at their stored
            // values.
            if (mi == 0 || mni == 0)
            {
                // Derive a usable major/minor interval from the range (minor = range/10, major = 2*minor)
                float range = System.Math.Abs(zMax - zMin);
                if (range > 0)
                {
                    mni = range / 10f;
                    mi = range / 5f;
                }
            }
            txtMajorInterval.Text = ToDisplayDelta(mi).ToString("g6");
            txtMinorInterval.Text = ToDisplayDelta(mni).ToString("g6");

            // Clamped into the control's limits, because assigning an out-of-range Value to a
            // NumericUpDown throws; for 251 levels the box shows 200.
            m_NumberContours = contour.Levels.Length - 1;
            nudNumberContours.Value = System.Math.Max(nudNumberContours.Minimum, System.Math.Min((decimal)m_NumberContours, nudNumberContours.Maximum));
            chkAutoRange.Checked = m_contour.AutoRange;
            chkClipRanges.Checked = m_contour.ClipRange;
            chkColorFill.Checked = m_contour.FillColor;
            chkReverseColor.Checked = m_contour.IsReverse;
            PopulateColorBarControls();
            chkLabelWithMajor.Checked = m_contour.LabelWithMajor;
            chkLabelWithMinor.Checked = m_contour.LabelWithMinor;
            txtLabelSpacing.Text = m_contour.LabelSpacing.ToString();
            txtLabelFormat.Font = m_style.LabelFont;
            if (m_contour.LabelFixed) rdbLabelFixed.Checked = true;
            else rdbLabelFloat.Checked = true;
            nudLabelPrec.Value = m_contour.LabelPrec;

            // Set Label Align
            SetLabelAlign(m_style.LabelAlign);

            chkShowContourLines.Checked = m_contour.ShowLines;
            chkLinesColorRamp.Checked = m_contour.LinesUseColorRamp;
            lineMajor.SetLine(m_style.MajorLines);
            lineMinor.SetLine(m_style.MinorLines);
            lineMajor.ColorRampMode = m_contour.LinesUseColorRamp;
            lineMinor.ColorRampMode = m_contour.LinesUseColorRamp;

            // Enable Controls
            chkAutoRange_CheckedChanged(null, null);
            // These handler calls set the enabled state of the dependent controls directly,
            // because assigning a CheckBox the value it already has raises no CheckedChanged
            // event.
            chkShowContourLines_CheckedChanged(null, null);
            chkColorFill_CheckedChanged(null, null);
            chkLabelWithMajor_CheckedChanged(null, null);

            SetToolTips();
            // Only from here on do changes to the interval count start a recalculation.
            m_updating = false;

            if (showColorFillTab)
                tabControlCoutour.SelectedTab = tabColorFill;
        }

        private void frm_Contour_Load(object sender, System.EventArgs e)
        {
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Cancel, the close box, or any result other than OK undoes the live edits that
            // UpdateNumberContours made. A failed OK sets DialogResult to None, which keeps the
            // form open instead.
            if (DialogResult != DialogResult.OK)
            {
                if (m_contour != null)
                {
                    // Restore saved values
                    m_contour.MinorInc = m_savedMinorInc;
                    m_contour.MajorInc = m_savedMajorInc;
                    m_contour.Levels = m_savedLevels;
                }
            }
            base.OnFormClosed(e);
        }

        private void SetToolTips()
        {
            // Hover texts for the main controls; the texts are set once per construction.
            ToolTip tip = new ToolTip();
            tip.SetToolTip(chkClipRanges, "Clip contours outside the Min/Max values");
            tip.SetToolTip(chkAutoRange, "Set range of contours base on the data or the Min/Max values");
            tip.SetToolTip(txtMinorInterval, "Set the minor interval value");
            tip.SetToolTip(nudNumberContours, "Set the number of contours");
            tip.SetToolTip(chkLabelWithMajor, "Show the major labels");
            tip.SetToolTip(chkLabelWithMinor, "Show the minor labels");
            tip.SetToolTip(txtLabelSpacing, "Set the spacing between the labels");
            tip.SetToolTip(btnLabelFont, "Set the lables font");
            tip.SetToolTip(rdbLabelFloat, "Ignore the precise values");
            tip.SetToolTip(rdbLabelFixed, "Select the precise values option");
            tip.SetToolTip(nudLabelPrec, "Set the decimal numbers");
            tip.SetToolTip(chkColorFill, "Fill the color ramp");
            tip.SetToolTip(chkReverseColor, "Reverse the color ramp");
            tip.SetToolTip(chkShowContourLines, "Show the contour lines");
            tip.SetToolTip(chkLinesColorRamp, "Set the color ramp for lines");
            tip.SetToolTip(lineMajor, "Set Maior line properties");
            tip.SetToolTip(lineMinor, "Set Minor line properties");
            tip.SetToolTip(cbxLabelAlign, "Set the labels position");
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            float mi = 0, mn = 0, mx = 0, mm = 0;
            // The name aside, InvalidData returns true when every check passes; on false a message
            // has already been shown and the dialog stays open.
            bool valid = InvalidData(ref mx, ref mm, ref mi, ref mn);
            if (!valid)
            {
                DialogResult = DialogResult.None;
                return;
            }

            // UI inputs are DISPLAY values: convert to MODEL units before they reach the model.
            mn = ToModelDelta(mn);
            mi = ToModelDelta(mi);
            mm = ToModelAbs(mm);
            mx = ToModelAbs(mx);

            // Only the sizes of the intervals are stored; a negative typed interval is kept as its
            // absolute value.
            m_contour.MinorInc = System.Math.Abs(mn);
            m_contour.MajorInc = System.Math.Abs(mi);
            m_contour.AutoRange = chkAutoRange.Checked;
            m_contour.ClipRange = chkClipRanges.Checked;
            m_contour.FillColor = chkColorFill.Checked;
            m_contour.IsReverse = chkReverseColor.Checked;
            // The ramp's own reverse flag
            m_ramp.IsReverse = chkReverseColor.Checked;

            // Add colorbar controls values
            ApplyColorBarControls();
            // The legend is shown only when color fill is on.
            if (m_colorbar != null)
                m_colorbar.Visible = m_contour.FillColor;

            m_contour.ShowLines = chkShowContourLines.Checked;
            m_contour.LinesUseColorRamp = chkLinesColorRamp.Checked;
            m_style.MajorLines = lineMajor.Pen;
            m_style.MinorLines = lineMinor.Pen;
            m_contour.LabelWithMajor = chkLabelWithMajor.Checked;
            m_contour.LabelWithMinor = chkLabelWithMinor.Checked;
            m_style.LabelAlign = GetLabelAlign();

            // Text that does not parse leaves the spacing at 0, which, like a typed 0, is replaced
            // by 1.5.
            float.TryParse(txtLabelSpacing.Text, out m_contour.LabelSpacing);
            if (m_contour.LabelSpacing == 0) m_contour.LabelSpacing = 1.5f;
            m_style.LabelFont = txtLabelFormat.Font;

            m_contour.LabelFixed = rdbLabelFixed.Checked;
            m_contour.LabelPrec = (int)nudLabelPrec.Value;

            //
            // Update Contour
            //
            m_contour.UpdateMinMax(mm, mx);
            if (m_contour != null)
            {
                // The min/max and the levels are updated in model units, and the ramp is then
                // stretched over the same range so colors follow the new levels.
                m_contour.UpdateLevels(mm, mx, true);
                m_ramp.SetLimits(mm, mx);
            }
        }

        private EVRALIX.Common.Geometry.TextAlign GetLabelAlign()
        {
            // The combo order Above, Middle, Below maps to TopCenter, MiddleLeft and BottomCenter;
            // no selection (-1) or any other index falls back to MiddleLeft.
            if (cbxLabelAlign.SelectedIndex == 0) return EVRALIX.Common.Geometry.TextAlign.TopCenter;
            else if (cbxLabelAlign.SelectedIndex == 1) return EVRALIX.Common.Geometry.TextAlign.MiddleLeft;
            else if (cbxLabelAlign.SelectedIndex == 2) return EVRALIX.Common.Geometry.TextAlign.BottomCenter;
            else return EVRALIX.Common.Geometry.TextAlign.MiddleLeft;
        }

        private void SetLabelAlign(EVRALIX.Common.Geometry.TextAlign align)
        {
            // The reverse of GetLabelAlign: any alignment outside the three listed selects Middle.
            if (align == EVRALIX.Common.Geometry.TextAlign.TopCenter) cbxLabelAlign.SelectedIndex = 0;
            else if (align == EVRALIX.Common.Geometry.TextAlign.MiddleLeft) cbxLabelAlign.SelectedIndex = 1;
            else if (align == EVRALIX.Common.Geometry.TextAlign.BottomCenter) cbxLabelAlign.SelectedIndex = 2;
            else cbxLabelAlign.SelectedIndex = 1;
        }

        private void nudNoContours_ValueChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Checks run in order, major interval, minor interval, range, level count, and stop at the
        /// first failure after showing its message. Values are in display units and are returned
        /// through the ref parameters.
        /// </summary>
        private bool InvalidData(ref float maxContour, ref float minContour, ref float majorInc, ref float minorInc)
        {
            // Check Major Contour Interval
            if (!float.TryParse(txtMajorInterval.Text, out majorInc) || majorInc == 0)
            {
                DialogService.Show("The major interval cannot be blank or equal to zero. Please re-enter a valid value.", "Increment Error");
                return false;
            }
            // Check Minor Contour Interval
            if (!float.TryParse(txtMinorInterval.Text, out minorInc) || minorInc == 0)
            {
                DialogService.Show("The minor interval cannot be blank or equal to zero. Please re-enter a valid value.", "Increment Error");
                return false;
            }
            // Range text that does not parse becomes 0; unlike the intervals, it is caught only by
            // the max-greater-than-min check.
            float.TryParse(txtMaxContour.Text, out maxContour);
            float.TryParse(txtMinContour.Text, out minContour);
            if (maxContour <= minContour)
            {
                DialogService.Show("The maximum contour value must be greater than the minimum contour value. Please re-enter one or both values.", "Range Error");
                return false;
            }
            // Worked example: a range of 0 to 100 with minor 0.4 gives 250 intervals and is
            // rejected; minor 0.5 gives 200 and passes the 200.5 limit.
            if ((maxContour - minContour) / System.Math.Abs(minorInc) > MaxContourLevels + 0.5)
            {
                DialogService.Show(
                    $"The minor interval gives more than {MaxContourLevels} contours. Please enter a larger interval or a smaller range.",
                    "Increment Error");
                return false;
            }
            return true;
        }

        // Upper limit of contour intervals: (max-min)/minor must not exceed it.
        private const int MaxContourLevels = 200;

        /// <summary>
        /// True when <paramref name="minor"/> divides <paramref name="major"/> evenly (within a
        /// unit-relative tolerance).
        /// </summary>
        private static bool IsWholeMultiple(float major, float minor)
        {
            // Worked example: major 2 and minor 0.5 give ratio 4, a whole multiple; major 1 and
            // minor 0.3 give 3.333, which misses by 0.333 and is not. The tolerance grows with the
            // ratio so large counts still pass.
            double ratio = (double)major / minor;
            return System.Math.Abs(ratio - System.Math.Round(ratio)) < 0.0001 * System.Math.Max(1d, System.Math.Abs(ratio));
        }

        /// <summary>
        /// Recalculate the number of contours based on the interval/min/max values.
        /// </summary>
        /// <param name="type">0: number of intervals change; otherwise a min/max or interval change.</param>
        private void UpdateNumberContours(int type)
        {
            // Invalid text stops the update, and the message box is shown here as well, so leaving
            // a field with bad text pops an error.
            float mi = 0, mn = 0, mx = 0, mm = 0;
            if (!InvalidData(ref mx, ref mm, ref mi, ref mn)) return;

            if (type == 0)
            {
                // Number of intervals change: derive major/minor from min/max and the interval count
                if (nudNumberContours.Value == 0) return;
                // Worked example: a range of 0 to 10 with 5 intervals gives minor 2 and major 4;
                // the boxes show raw ToString text, not the "g6" format used at startup.
                mn = (mx - mm) / (float)nudNumberContours.Value;
                mi = mn * 2;
                txtMinorInterval.Text = mn.ToString();
                txtMajorInterval.Text = mi.ToString();
            }
            else
            {
                // Focus on either interval box counts as an interval edit; only without it is a
                // minor that does not divide the major replaced by the major.
                bool majorChanged = txtMajorInterval.Focused || txtMinorInterval.Focused;
                // When the major is not a whole multiple of the minor (and no interval box is being
                // edited), the minor takes the major's value.
                if (!majorChanged && mi != 0 && !IsWholeMultiple(mi, mn))
                    mn = mi;
                // Rounding to 4 decimals before the int cast keeps float error from dropping one:
                // 10 / 0.25 computed as 39.99996 rounds to 40, where a bare cast would give 39.
                m_NumberContours = (int)System.Math.Round((mx - mm) / System.Math.Abs(mn), 4); // Minor Interval
                bool wasUpdating = m_updating;
                // The guard is raised only for this assignment, so the resulting ValueChanged does
                // not run UpdateNumberContours(0) and recompute the intervals just derived.
                m_updating = true;
                nudNumberContours.Value = System.Math.Max(nudNumberContours.Minimum, System.Math.Min((decimal)m_NumberContours, nudNumberContours.Maximum));
                m_updating = wasUpdating;
            }

            // The typed display values are converted and written into the contour at once;
            // OnFormClosed undoes them on cancel.
            m_contour.MajorInc = System.Math.Abs(ToModelDelta(mi));
            m_contour.MinorInc = System.Math.Abs(ToModelDelta(mn));
            m_contour.UpdateLevels(ToModelAbs(mm), ToModelAbs(mx), true);
        }

        private void btnLabelFont_Click(object sender, System.EventArgs e)
        {
            // The chosen font is kept only on the sample textbox and reaches m_style.LabelFont on
            // OK.
            FontDialog myDialog = new FontDialog();
            myDialog.Font = txtLabelFormat.Font;
            if (myDialog.ShowDialog(this) == DialogResult.OK)
                txtLabelFormat.Font = myDialog.Font;
        }

        private void groupLines_Enter(object sender, System.EventArgs e)
        {
        }

        private void chkAutoRange_CheckedChanged(object sender, System.EventArgs e)
        {
            // With automatic range the typed min/max and clipping are disabled; their values stay
            // in the boxes and are still read on OK.
            txtMaxContour.Enabled = !chkAutoRange.Checked;
            txtMinContour.Enabled = !chkAutoRange.Checked;
            chkClipRanges.Enabled = !chkAutoRange.Checked;
        }

        private void chkShowContourLines_CheckedChanged(object sender, System.EventArgs e)
        {
            // Line pens and the color-ramp option can be edited only while lines are shown.
            chkLinesColorRamp.Enabled = chkShowContourLines.Checked;
            lineMajor.Enabled = chkShowContourLines.Checked;
            lineMinor.Enabled = chkShowContourLines.Checked;
        }

        private void chkLinesColorRamp_CheckedChanged(object sender, System.EventArgs e)
        {
            lineMajor.ColorRampMode = chkLinesColorRamp.Checked;
            lineMinor.ColorRampMode = chkLinesColorRamp.Checked;
            // Turning the ramp off resets both pens to black instead of keeping a ramp-derived
            // color.
            if (chkLinesColorRamp.Checked == false)
            {
                lineMajor.Pen.Color = Color.Black;
                lineMinor.Pen.Color = Color.Black;
            }
            lineMajor.Invalidate();
            lineMinor.Invalidate();
        }

        private void chkColorFill_CheckedChanged(object sender, System.EventArgs e)
        {
            // All color-bar and legend controls follow the fill checkbox; the direction and size
            // controls are handled by UpdateLegendSizeEnabled instead.
            bool isColor = chkColorFill.Checked;
            chkReverseColor.Enabled = isColor;
            lblColorRamp.Enabled = isColor;
            cbxColorRamp.Enabled = isColor;
            lblFillText.Enabled = isColor;
            txtParam.Enabled = isColor;
            btnParamFont.Enabled = isColor;
            lblValueFont.Enabled = isColor;
            txtLegendFont.Enabled = isColor;
            btnValueFont.Enabled = isColor;
        }


        /// <summary>
        /// Populate the colorbar values to the controls.
        /// </summary>
        private void PopulateColorBarControls()
        {
            // Without a color bar or its ramp, the legend controls keep their designer defaults.
            if (m_colorbar == null || m_colorbar.ColorRamp == null) return;

            // Parameter
            txtParam.Text = RelabelTitleUnits(m_colorbar.Text);

            // Default a missing display format to 2 decimals
            if (string.IsNullOrEmpty(m_colorbar.Format)) m_colorbar.Format = "F2";

            // Value font
            m_font = m_colorbar.ValueFont;
            // Fixed sample text that previews the value font; it is not a value taken from the
            // legend.
            txtLegendFont.Text = "123.45";
            ControlsHelper.GetTextboxFont(txtLegendFont, m_font);

            // Text font
            m_textfont = m_colorbar.TextFont;
            ControlsHelper.GetTextboxFont(txtParam, m_textfont);

            // Colorramp
            cbxColorRamp.ColorRamp = m_colorbar.ColorRamp;
            // The ramp is matched by ID rather than by reference, because the combo's items need
            // not be the color bar's own ramp object.
            foreach (object item in cbxColorRamp.Items)
            {
                ColorRamp cr = item as ColorRamp;
                if (cr != null && cr.ID == m_colorbar.ColorRamp.ID)
                {
                    cbxColorRamp.SelectedItem = item;
                    break;
                }
            }

            // Legend direction defaults to the colorbar Style
            if (m_colorbar.Style == ColorBarStyle.Horizontal) rdbLegendHorizontal.Checked = true;
            else rdbLegendVertical.Checked = true;

            // Card/bar dimensions in INCHES; control.Width/Height are PIXELS.
            float dpi = LegendDpi;
            // Worked example: a color bar 192 px wide at 96 DPI shows "2.00" inches.
            txtLegendWidth.Text = (m_colorbar.Width / dpi).ToString("F2");
            txtLegendHeight.Text = (m_colorbar.Height / dpi).ToString("F2");

            UpdateLegendSizeEnabled();
        }

        // Width applies when placed horizontal, Height when placed vertical.
        private void UpdateLegendSizeEnabled()
        {
            // A horizontal legend lets only its width be set, a vertical one only its height.
            bool horiz = rdbLegendHorizontal.Checked;
            lblLegendWidth.Enabled = txtLegendWidth.Enabled = horiz;
            lblLegendHeight.Enabled = txtLegendHeight.Enabled = !horiz;
        }

        private void rdbLegendDirection_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateLegendSizeEnabled();
        }

        /// <summary>DPI of the colorbar control (96 when unknown) — legend inches and pixels convert through it.</summary>
        private float LegendDpi { get { if (m_colorbar == null) return 96f; using (var g = m_colorbar.CreateGraphics()) return g.DpiX; } } // Mono's Control has no DeviceDpi

        /// <summary>
        /// Add colorbar controls values.
        /// </summary>
        private void ApplyColorBarControls()
        {
            // Does nothing without a color bar or ramp, mirroring PopulateColorBarControls.
            if (m_colorbar == null || m_colorbar.ColorRamp == null) return;

            // Disable update colorbar
            m_colorbar.IsUpdated = false;

            // Parameter
            m_colorbar.Text = txtParam.Text;

            // Fonts (keep existing font if the user did not pick a new one)
            m_colorbar.TextFont = m_textfont ?? txtParam.Font;
            // The legend value format follows the label precision box: a precision of 3 gives
            // "F3".
            m_colorbar.Format = "F" + ((int)nudLabelPrec.Value).ToString();
            m_colorbar.ValueFont = m_font ?? txtLegendFont.Font;

            // Enable update colorbar
            m_colorbar.IsUpdated = true;

            // Colorramp
            m_colorbar.Count = (int)nudNumberContours.Value + 1; // it refreshes the ramp values
            // Setting Count to intervals plus one, for example 11 for 10 intervals, comes first. A
            // newly selected ramp is then copied into the color bar's existing ramp through
            // UpdateSetting instead of replacing that object.
            ColorRamp selColorRamp = cbxColorRamp.SelectedItem as ColorRamp;
            if (selColorRamp != null && selColorRamp.ID != m_colorbar.ColorRamp.ID)
            {
                m_colorbar.ColorRamp.UpdateSetting(selColorRamp);
            }
            m_colorbar.ColorRamp.IsReverse = chkReverseColor.Checked;

            // Direction/size
            ColorBarStyle style = rdbLegendHorizontal.Checked ? ColorBarStyle.Horizontal : ColorBarStyle.Vertical;
            // The style is assigned only when it differs, so an unchanged direction does not set
            // it again.
            if (m_colorbar.Style != style) m_colorbar.Style = style;
            var dpi = LegendDpi; // card/bar dimensions in INCHES; control.Width/Height are PIXELS
            if (style == ColorBarStyle.Horizontal)
            {
                // Worked example: 1.5 inches at 96 DPI becomes 144 px; empty, unparsable or
                // non-positive text leaves the current size alone.
                if (float.TryParse(txtLegendWidth.Text, out var w) && w > 0) m_colorbar.Width = (int)System.Math.Round(w * dpi);
            }
            else
            {
                if (float.TryParse(txtLegendHeight.Text, out var h) && h > 0) m_colorbar.Height = (int)System.Math.Round(h * dpi);
            }

        }
        private void btnValueFont_Click(object sender, System.EventArgs e)
        {
            FontDialog myDialog = new FontDialog();
            // The dialog opens on the last font picked, or on the preview box's font when none has
            // been picked yet.
            myDialog.Font = m_font ?? txtLegendFont.Font;
            if (myDialog.ShowDialog(this) == DialogResult.OK)
            {
                m_font = myDialog.Font;
                ControlsHelper.GetTextboxFont(txtLegendFont, m_font);
            }
        }

        private void btnParamFont_Click(object sender, System.EventArgs e)
        {
            FontDialog myDialog = new FontDialog();
            myDialog.Font = m_textfont ?? txtParam.Font;
            if (myDialog.ShowDialog(this) == DialogResult.OK)
            {
                m_textfont = myDialog.Font;
                ControlsHelper.GetTextboxFont(txtParam, m_textfont);
            }
        }

        private void chkLabelWithMajor_CheckedChanged(object sender, System.EventArgs e)
        {
            // Precision, spacing and font are enabled when either label checkbox is on; the minor
            // handler below applies the same rule.
            grpLabelPrecision.Enabled = chkLabelWithMajor.Checked == true || chkLabelWithMinor.Checked == true;
            txtLabelSpacing.Enabled = chkLabelWithMajor.Checked == true || chkLabelWithMinor.Checked == true;
            btnLabelFont.Enabled = chkLabelWithMajor.Checked == true || chkLabelWithMinor.Checked == true;
        }

        private void chkLabelWithMinor_CheckedChanged(object sender, System.EventArgs e)
        {
            grpLabelPrecision.Enabled = chkLabelWithMajor.Checked == true || chkLabelWithMinor.Checked == true;
            txtLabelSpacing.Enabled = chkLabelWithMajor.Checked == true || chkLabelWithMinor.Checked == true;
            btnLabelFont.Enabled = chkLabelWithMajor.Checked == true || chkLabelWithMinor.Checked == true;
        }

        private void nudNumberContours_ValueChanged(object sender, System.EventArgs e)
        {
            // Changes made by code while m_updating is set are ignored; a user change rederives
            // both intervals from the count.
            if (m_updating) return;

            UpdateNumberContours(0);
        }

        private void groupLabels_Enter(object sender, System.EventArgs e)
        {
        }

        private void txtLabelSpacing_TextChanged(object sender, System.EventArgs e)
        {
        }

        private void txtLabelFormat_TextChanged(object sender, System.EventArgs e)
        {
        }

        private void label9_Click(object sender, System.EventArgs e)
        {
        }

        private void chkClipRanges_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        // Recompute levels, minor/major intervals, and intermediate parameters when a contour-range
        // field changes.
        private void txtMaxContour_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the edit at once; leaving the field does the same through the Leave
            // handler.
            if (e.KeyCode == Keys.Return) UpdateNumberContours(1);
        }

        private void txtMaxContour_Leave(object sender, System.EventArgs e)
        {
            UpdateNumberContours(1);
        }

        private void txtMinContour_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) UpdateNumberContours(1);
        }

        private void txtMinContour_Leave(object sender, System.EventArgs e)
        {
            UpdateNumberContours(1);
        }

        private void txtMajorInterval_KeyDown(object sender, KeyEventArgs e)
        {
            // Any type other than 0 takes the same branch in UpdateNumberContours, so 3 here
            // behaves like 1.
            if (e.KeyCode == Keys.Return) UpdateNumberContours(3);
        }

        private void txtMajorInterval_Leave(object sender, System.EventArgs e)
        {
            UpdateNumberContours(3);
        }

        private void txtMinorInterval_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) UpdateNumberContours(1);
        }

        private void txtMinorInterval_Leave(object sender, System.EventArgs e)
        {
            UpdateNumberContours(1);
        }

        private void nudNumberContours_Leave(object sender, System.EventArgs e)
        {
            // Leaving or scrolling the count box recalculates just as a value change does,
            // including while m_updating would suppress ValueChanged.
            UpdateNumberContours(0);
        }

        private void nudNumberContours_Scroll(object sender, ScrollEventArgs e)
        {
            UpdateNumberContours(0);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here; the contour, ramp, style and color bar
            // belong to the caller.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpDataRange = new System.Windows.Forms.GroupBox();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.grpContourLevels = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.chkClipRanges = new System.Windows.Forms.CheckBox();
            this.chkAutoRange = new System.Windows.Forms.CheckBox();
            this.lblNumberContours = new System.Windows.Forms.Label();
            this.nudNumberContours = new System.Windows.Forms.NumericUpDown();
            this.txtMinorInterval = new System.Windows.Forms.TextBox();
            this.txtMajorInterval = new System.Windows.Forms.TextBox();
            this.txtMinContour = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtMaxContour = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkShowContourLines = new System.Windows.Forms.CheckBox();
            this.chkLabelWithMajor = new System.Windows.Forms.CheckBox();
            this.tabControlCoutour = new System.Windows.Forms.TabControl();
            this.tabIntervals = new System.Windows.Forms.TabPage();
            this.tabLabels = new System.Windows.Forms.TabPage();
            this.cbxLabelAlign = new System.Windows.Forms.ComboBox();
            this.grpLines = new System.Windows.Forms.GroupBox();
            this.chkLinesColorRamp = new System.Windows.Forms.CheckBox();
            this.lineMinor = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.lineMajor = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.grpLabels = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtLabelSpacing = new System.Windows.Forms.TextBox();
            this.chkLabelWithMinor = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.grpLabelPrecision = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.rdbLabelFixed = new System.Windows.Forms.RadioButton();
            this.rdbLabelFloat = new System.Windows.Forms.RadioButton();
            this.nudLabelPrec = new System.Windows.Forms.NumericUpDown();
            this.btnLabelFont = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.txtLabelFormat = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tabColorFill = new System.Windows.Forms.TabPage();
            this.grpFillColor = new System.Windows.Forms.GroupBox();
            this.chkColorFill = new System.Windows.Forms.CheckBox();
            this.lblColorRamp = new System.Windows.Forms.Label();
            this.cbxColorRamp = new EVRALIX.Common.Graphics.Controls.ColorRampComboBox();
            this.chkReverseColor = new System.Windows.Forms.CheckBox();
            this.lblFillText = new System.Windows.Forms.Label();
            this.txtParam = new System.Windows.Forms.TextBox();
            this.btnParamFont = new System.Windows.Forms.Button();
            this.lblValueFont = new System.Windows.Forms.Label();
            this.txtLegendFont = new System.Windows.Forms.TextBox();
            this.btnValueFont = new System.Windows.Forms.Button();
            this.lblLegendDir = new System.Windows.Forms.Label();
            this.rdbLegendVertical = new System.Windows.Forms.RadioButton();
            this.rdbLegendHorizontal = new System.Windows.Forms.RadioButton();
            this.lblLegendWidth = new System.Windows.Forms.Label();
            this.txtLegendWidth = new System.Windows.Forms.TextBox();
            this.lblLegendHeight = new System.Windows.Forms.Label();
            this.txtLegendHeight = new System.Windows.Forms.TextBox();
            this.grpDataRange.SuspendLayout();
            this.grpContourLevels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumberContours)).BeginInit();
            this.tabControlCoutour.SuspendLayout();
            this.tabIntervals.SuspendLayout();
            this.tabLabels.SuspendLayout();
            this.grpLines.SuspendLayout();
            this.grpLabels.SuspendLayout();
            this.grpLabelPrecision.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLabelPrec)).BeginInit();
            this.tabColorFill.SuspendLayout();
            this.grpFillColor.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpDataRange
            // 
            this.grpDataRange.Controls.Add(this.lblMax);
            this.grpDataRange.Controls.Add(this.lblMin);
            this.grpDataRange.Controls.Add(this.label2);
            this.grpDataRange.Controls.Add(this.label1);
            this.grpDataRange.Location = new System.Drawing.Point(20, 23);
            this.grpDataRange.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpDataRange.Name = "grpDataRange";
            this.grpDataRange.Padding = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpDataRange.Size = new System.Drawing.Size(797, 107);
            this.grpDataRange.TabIndex = 0;
            this.grpDataRange.TabStop = false;
            this.grpDataRange.Text = "Data Range";
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = false;
            this.lblMax.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.lblMax.Location = new System.Drawing.Point(597, 47);
            this.lblMax.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(181, 31);
            this.lblMax.TabIndex = 3;
            this.lblMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = false;
            this.lblMin.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.lblMin.Location = new System.Drawing.Point(149, 47);
            this.lblMin.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(180, 31);
            this.lblMin.TabIndex = 2;
            this.lblMin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(424, 43);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(163, 38);
            this.label2.TabIndex = 1;
            this.label2.Text = "Maximum:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 43);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(129, 38);
            this.label1.TabIndex = 0;
            this.label1.Text = "Minimum:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpContourLevels
            // 
            this.grpContourLevels.Controls.Add(this.label6);
            this.grpContourLevels.Controls.Add(this.label5);
            this.grpContourLevels.Controls.Add(this.chkClipRanges);
            this.grpContourLevels.Controls.Add(this.chkAutoRange);
            this.grpContourLevels.Controls.Add(this.lblNumberContours);
            this.grpContourLevels.Controls.Add(this.nudNumberContours);
            this.grpContourLevels.Controls.Add(this.txtMinorInterval);
            this.grpContourLevels.Controls.Add(this.txtMajorInterval);
            this.grpContourLevels.Controls.Add(this.txtMinContour);
            this.grpContourLevels.Controls.Add(this.label4);
            this.grpContourLevels.Controls.Add(this.txtMaxContour);
            this.grpContourLevels.Controls.Add(this.label3);
            this.grpContourLevels.Location = new System.Drawing.Point(20, 153);
            this.grpContourLevels.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpContourLevels.Name = "grpContourLevels";
            this.grpContourLevels.Padding = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpContourLevels.Size = new System.Drawing.Size(797, 207);
            this.grpContourLevels.TabIndex = 1;
            this.grpContourLevels.TabStop = false;
            this.grpContourLevels.Text = "Contour Range";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(386, 145);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(243, 38);
            this.label6.TabIndex = 52;
            this.label6.Text = "Minor Interval:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(386, 103);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(243, 38);
            this.label5.TabIndex = 51;
            this.label5.Text = "Major Interval:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkClipRanges
            // 
            this.chkClipRanges.AutoSize = true;
            this.chkClipRanges.Location = new System.Drawing.Point(273, 53);
            this.chkClipRanges.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.chkClipRanges.Name = "chkClipRanges";
            this.chkClipRanges.Size = new System.Drawing.Size(123, 29);
            this.chkClipRanges.TabIndex = 14;
            this.chkClipRanges.Text = "Clip Range";
            this.chkClipRanges.UseVisualStyleBackColor = true;
            this.chkClipRanges.CheckedChanged += new System.EventHandler(this.chkClipRanges_CheckedChanged);
            // 
            // chkAutoRange
            // 
            this.chkAutoRange.AutoSize = true;
            this.chkAutoRange.Location = new System.Drawing.Point(20, 53);
            this.chkAutoRange.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.chkAutoRange.Name = "chkAutoRange";
            this.chkAutoRange.Size = new System.Drawing.Size(175, 29);
            this.chkAutoRange.TabIndex = 13;
            this.chkAutoRange.Text = "Automatic Range";
            this.chkAutoRange.UseVisualStyleBackColor = true;
            this.chkAutoRange.CheckedChanged += new System.EventHandler(this.chkAutoRange_CheckedChanged);
            // 
            // lblNumberContours
            // 
            this.lblNumberContours.Location = new System.Drawing.Point(431, 48);
            this.lblNumberContours.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNumberContours.Name = "lblNumberContours";
            this.lblNumberContours.Size = new System.Drawing.Size(257, 38);
            this.lblNumberContours.TabIndex = 12;
            this.lblNumberContours.Text = "Number of Intervals:";
            this.lblNumberContours.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudNumberContours
            // 
            this.nudNumberContours.Location = new System.Drawing.Point(700, 52);
            this.nudNumberContours.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.nudNumberContours.Name = "nudNumberContours";
            this.nudNumberContours.Size = new System.Drawing.Size(80, 31);
            this.nudNumberContours.TabIndex = 11;
            this.nudNumberContours.ValueChanged += new System.EventHandler(this.nudNumberContours_ValueChanged);
            this.nudNumberContours.Scroll += new System.Windows.Forms.ScrollEventHandler(this.nudNumberContours_Scroll);
            this.nudNumberContours.Leave += new System.EventHandler(this.nudNumberContours_Leave);
            // 
            // txtMinorInterval
            // 
            this.txtMinorInterval.Location = new System.Drawing.Point(637, 145);
            this.txtMinorInterval.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.txtMinorInterval.Name = "txtMinorInterval";
            this.txtMinorInterval.Size = new System.Drawing.Size(143, 31);
            this.txtMinorInterval.TabIndex = 9;
            this.txtMinorInterval.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMinorInterval_KeyDown);
            this.txtMinorInterval.Leave += new System.EventHandler(this.txtMinorInterval_Leave);
            // 
            // txtMajorInterval
            // 
            this.txtMajorInterval.Location = new System.Drawing.Point(637, 103);
            this.txtMajorInterval.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.txtMajorInterval.Name = "txtMajorInterval";
            this.txtMajorInterval.Size = new System.Drawing.Size(143, 31);
            this.txtMajorInterval.TabIndex = 7;
            this.txtMajorInterval.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMajorInterval_KeyDown);
            this.txtMajorInterval.Leave += new System.EventHandler(this.txtMajorInterval_Leave);
            // 
            // txtMinContour
            // 
            this.txtMinContour.Location = new System.Drawing.Point(149, 145);
            this.txtMinContour.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.txtMinContour.Name = "txtMinContour";
            this.txtMinContour.Size = new System.Drawing.Size(181, 31);
            this.txtMinContour.TabIndex = 5;
            this.txtMinContour.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMinContour_KeyDown);
            this.txtMinContour.Leave += new System.EventHandler(this.txtMinContour_Leave);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 145);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(129, 38);
            this.label4.TabIndex = 4;
            this.label4.Text = "Minimum:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxContour
            // 
            this.txtMaxContour.Location = new System.Drawing.Point(149, 103);
            this.txtMaxContour.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.txtMaxContour.Name = "txtMaxContour";
            this.txtMaxContour.Size = new System.Drawing.Size(181, 31);
            this.txtMaxContour.TabIndex = 3;
            this.txtMaxContour.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMaxContour_KeyDown);
            this.txtMaxContour.Leave += new System.EventHandler(this.txtMaxContour_Leave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 103);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(133, 38);
            this.label3.TabIndex = 1;
            this.label3.Text = "Maximum:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(703, 478);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(124, 43);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(564, 478);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(124, 43);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkShowContourLines
            // 
            this.chkShowContourLines.AutoSize = true;
            this.chkShowContourLines.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowContourLines.Location = new System.Drawing.Point(20, 43);
            this.chkShowContourLines.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.chkShowContourLines.Name = "chkShowContourLines";
            this.chkShowContourLines.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowContourLines.Size = new System.Drawing.Size(126, 29);
            this.chkShowContourLines.TabIndex = 16;
            this.chkShowContourLines.Text = "Show Lines";
            this.chkShowContourLines.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkShowContourLines.UseVisualStyleBackColor = true;
            this.chkShowContourLines.CheckedChanged += new System.EventHandler(this.chkShowContourLines_CheckedChanged);
            // 
            // chkLabelWithMajor
            // 
            this.chkLabelWithMajor.AutoSize = true;
            this.chkLabelWithMajor.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkLabelWithMajor.Location = new System.Drawing.Point(20, 37);
            this.chkLabelWithMajor.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.chkLabelWithMajor.Name = "chkLabelWithMajor";
            this.chkLabelWithMajor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkLabelWithMajor.Size = new System.Drawing.Size(162, 29);
            this.chkLabelWithMajor.TabIndex = 15;
            this.chkLabelWithMajor.Text = "Major Contours";
            this.chkLabelWithMajor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkLabelWithMajor.UseVisualStyleBackColor = true;
            this.chkLabelWithMajor.CheckedChanged += new System.EventHandler(this.chkLabelWithMajor_CheckedChanged);
            // 
            // tabControlCoutour
            // 
            this.tabControlCoutour.Controls.Add(this.tabIntervals);
            this.tabControlCoutour.Controls.Add(this.tabLabels);
            this.tabControlCoutour.Controls.Add(this.tabColorFill);
            this.tabControlCoutour.Location = new System.Drawing.Point(20, 23);
            this.tabControlCoutour.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.tabControlCoutour.Name = "tabControlCoutour";
            this.tabControlCoutour.SelectedIndex = 0;
            this.tabControlCoutour.Size = new System.Drawing.Size(843, 437);
            this.tabControlCoutour.TabIndex = 10;
            // 
            // tabIntervals
            // 
            this.tabIntervals.Controls.Add(this.grpDataRange);
            this.tabIntervals.Controls.Add(this.grpContourLevels);
            this.tabIntervals.Location = new System.Drawing.Point(4, 34);
            this.tabIntervals.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.tabIntervals.Name = "tabIntervals";
            this.tabIntervals.Padding = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.tabIntervals.Size = new System.Drawing.Size(835, 399);
            this.tabIntervals.TabIndex = 0;
            this.tabIntervals.Text = "Intervals";
            this.tabIntervals.UseVisualStyleBackColor = true;
            // 
            // tabLabels
            // 
            this.tabLabels.Controls.Add(this.cbxLabelAlign);
            this.tabLabels.Controls.Add(this.grpLines);
            this.tabLabels.Controls.Add(this.grpLabels);
            this.tabLabels.Location = new System.Drawing.Point(4, 34);
            this.tabLabels.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.tabLabels.Name = "tabLabels";
            this.tabLabels.Padding = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.tabLabels.Size = new System.Drawing.Size(835, 399);
            this.tabLabels.TabIndex = 1;
            this.tabLabels.Text = "Labels";
            this.tabLabels.UseVisualStyleBackColor = true;
            // 
            // cbxLabelAlign
            // 
            this.cbxLabelAlign.FormattingEnabled = true;
            this.cbxLabelAlign.Items.AddRange(new object[] {
            "Above",
            "Middle",
            "Below"});
            this.cbxLabelAlign.Location = new System.Drawing.Point(209, 200);
            this.cbxLabelAlign.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.cbxLabelAlign.Name = "cbxLabelAlign";
            this.cbxLabelAlign.Size = new System.Drawing.Size(93, 33);
            this.cbxLabelAlign.TabIndex = 52;
            // 
            // grpLines
            // 
            this.grpLines.Controls.Add(this.chkLinesColorRamp);
            this.grpLines.Controls.Add(this.lineMinor);
            this.grpLines.Controls.Add(this.label13);
            this.grpLines.Controls.Add(this.label11);
            this.grpLines.Controls.Add(this.lineMajor);
            this.grpLines.Controls.Add(this.chkShowContourLines);
            this.grpLines.Location = new System.Drawing.Point(447, 23);
            this.grpLines.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpLines.Name = "grpLines";
            this.grpLines.Padding = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpLines.Size = new System.Drawing.Size(371, 350);
            this.grpLines.TabIndex = 18;
            this.grpLines.TabStop = false;
            this.grpLines.Text = "Contour Lines";
            this.grpLines.Enter += new System.EventHandler(this.groupLines_Enter);
            // 
            // chkLinesColorRamp
            // 
            this.chkLinesColorRamp.AutoSize = true;
            this.chkLinesColorRamp.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkLinesColorRamp.Location = new System.Drawing.Point(183, 43);
            this.chkLinesColorRamp.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.chkLinesColorRamp.Name = "chkLinesColorRamp";
            this.chkLinesColorRamp.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkLinesColorRamp.Size = new System.Drawing.Size(167, 29);
            this.chkLinesColorRamp.TabIndex = 36;
            this.chkLinesColorRamp.Text = "Use Color Ramp";
            this.chkLinesColorRamp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkLinesColorRamp.UseVisualStyleBackColor = true;
            this.chkLinesColorRamp.CheckedChanged += new System.EventHandler(this.chkLinesColorRamp_CheckedChanged);
            // 
            // lineMinor
            // 
            this.lineMinor.BackColor = System.Drawing.SystemColors.Window;
            this.lineMinor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineMinor.ColorRampMode = false;
            this.lineMinor.Location = new System.Drawing.Point(183, 135);
            this.lineMinor.Margin = new System.Windows.Forms.Padding(7, 10, 7, 10);
            this.lineMinor.Name = "lineMinor";
            this.lineMinor.Size = new System.Drawing.Size(151, 36);
            this.lineMinor.TabIndex = 35;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(4, 135);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(167, 38);
            this.label13.TabIndex = 34;
            this.label13.Text = "Minor Lines:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(4, 88);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(170, 38);
            this.label11.TabIndex = 33;
            this.label11.Text = "Major Lines:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lineMajor
            // 
            this.lineMajor.BackColor = System.Drawing.SystemColors.Window;
            this.lineMajor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineMajor.ColorRampMode = false;
            this.lineMajor.Location = new System.Drawing.Point(183, 88);
            this.lineMajor.Margin = new System.Windows.Forms.Padding(7, 10, 7, 10);
            this.lineMajor.Name = "lineMajor";
            this.lineMajor.Size = new System.Drawing.Size(151, 36);
            this.lineMajor.TabIndex = 32;
            // 
            // grpLabels
            // 
            this.grpLabels.Controls.Add(this.label14);
            this.grpLabels.Controls.Add(this.txtLabelSpacing);
            this.grpLabels.Controls.Add(this.chkLabelWithMinor);
            this.grpLabels.Controls.Add(this.label12);
            this.grpLabels.Controls.Add(this.grpLabelPrecision);
            this.grpLabels.Controls.Add(this.btnLabelFont);
            this.grpLabels.Controls.Add(this.label9);
            this.grpLabels.Controls.Add(this.txtLabelFormat);
            this.grpLabels.Controls.Add(this.label8);
            this.grpLabels.Controls.Add(this.chkLabelWithMajor);
            this.grpLabels.Location = new System.Drawing.Point(20, 23);
            this.grpLabels.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpLabels.Name = "grpLabels";
            this.grpLabels.Padding = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpLabels.Size = new System.Drawing.Size(407, 350);
            this.grpLabels.TabIndex = 0;
            this.grpLabels.TabStop = false;
            this.grpLabels.Text = "Contour Labels";
            this.grpLabels.Enter += new System.EventHandler(this.groupLabels_Enter);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(57, 175);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(119, 38);
            this.label14.TabIndex = 51;
            this.label14.Text = "Align:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLabelSpacing
            // 
            this.txtLabelSpacing.Location = new System.Drawing.Point(189, 78);
            this.txtLabelSpacing.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.txtLabelSpacing.Name = "txtLabelSpacing";
            this.txtLabelSpacing.Size = new System.Drawing.Size(91, 31);
            this.txtLabelSpacing.TabIndex = 50;
            this.txtLabelSpacing.TextChanged += new System.EventHandler(this.txtLabelSpacing_TextChanged);
            // 
            // chkLabelWithMinor
            // 
            this.chkLabelWithMinor.AutoSize = true;
            this.chkLabelWithMinor.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkLabelWithMinor.Location = new System.Drawing.Point(210, 37);
            this.chkLabelWithMinor.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.chkLabelWithMinor.Name = "chkLabelWithMinor";
            this.chkLabelWithMinor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkLabelWithMinor.Size = new System.Drawing.Size(163, 29);
            this.chkLabelWithMinor.TabIndex = 49;
            this.chkLabelWithMinor.Text = "Minor Contours";
            this.chkLabelWithMinor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkLabelWithMinor.UseVisualStyleBackColor = true;
            this.chkLabelWithMinor.CheckedChanged += new System.EventHandler(this.chkLabelWithMinor_CheckedChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(291, 85);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(71, 25);
            this.label12.TabIndex = 48;
            this.label12.Text = "(inches)";
            // 
            // grpLabelPrecision
            // 
            this.grpLabelPrecision.Controls.Add(this.label10);
            this.grpLabelPrecision.Controls.Add(this.rdbLabelFixed);
            this.grpLabelPrecision.Controls.Add(this.rdbLabelFloat);
            this.grpLabelPrecision.Controls.Add(this.nudLabelPrec);
            this.grpLabelPrecision.Location = new System.Drawing.Point(10, 222);
            this.grpLabelPrecision.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpLabelPrecision.Name = "grpLabelPrecision";
            this.grpLabelPrecision.Padding = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpLabelPrecision.Size = new System.Drawing.Size(387, 107);
            this.grpLabelPrecision.TabIndex = 21;
            this.grpLabelPrecision.TabStop = false;
            this.grpLabelPrecision.Text = "Label Precision";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(217, 40);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 38);
            this.label10.TabIndex = 49;
            this.label10.Text = "Prec.:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbLabelFixed
            // 
            this.rdbLabelFixed.AutoSize = true;
            this.rdbLabelFixed.Checked = true;
            this.rdbLabelFixed.Location = new System.Drawing.Point(116, 43);
            this.rdbLabelFixed.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.rdbLabelFixed.Name = "rdbLabelFixed";
            this.rdbLabelFixed.Size = new System.Drawing.Size(78, 29);
            this.rdbLabelFixed.TabIndex = 48;
            this.rdbLabelFixed.TabStop = true;
            this.rdbLabelFixed.Text = "Fixed";
            this.rdbLabelFixed.UseVisualStyleBackColor = true;
            // 
            // rdbLabelFloat
            // 
            this.rdbLabelFloat.AutoSize = true;
            this.rdbLabelFloat.Location = new System.Drawing.Point(20, 43);
            this.rdbLabelFloat.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.rdbLabelFloat.Name = "rdbLabelFloat";
            this.rdbLabelFloat.Size = new System.Drawing.Size(76, 29);
            this.rdbLabelFloat.TabIndex = 47;
            this.rdbLabelFloat.Text = "Float";
            this.rdbLabelFloat.UseVisualStyleBackColor = true;
            // 
            // nudLabelPrec
            // 
            this.nudLabelPrec.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.nudLabelPrec.Location = new System.Drawing.Point(303, 43);
            this.nudLabelPrec.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.nudLabelPrec.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.nudLabelPrec.Name = "nudLabelPrec";
            this.nudLabelPrec.Size = new System.Drawing.Size(73, 26);
            this.nudLabelPrec.TabIndex = 46;
            this.nudLabelPrec.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudLabelPrec.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // btnLabelFont
            // 
            this.btnLabelFont.Location = new System.Drawing.Point(293, 125);
            this.btnLabelFont.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.btnLabelFont.Name = "btnLabelFont";
            this.btnLabelFont.Size = new System.Drawing.Size(91, 43);
            this.btnLabelFont.TabIndex = 20;
            this.btnLabelFont.Text = "Font";
            this.btnLabelFont.UseVisualStyleBackColor = true;
            this.btnLabelFont.Click += new System.EventHandler(this.btnLabelFont_Click);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(83, 128);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 38);
            this.label9.TabIndex = 19;
            this.label9.Text = "Format:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label9.Click += new System.EventHandler(this.label9_Click);
            // 
            // txtLabelFormat
            // 
            this.txtLabelFormat.Enabled = false;
            this.txtLabelFormat.Location = new System.Drawing.Point(189, 128);
            this.txtLabelFormat.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.txtLabelFormat.Name = "txtLabelFormat";
            this.txtLabelFormat.Size = new System.Drawing.Size(93, 31);
            this.txtLabelFormat.TabIndex = 18;
            this.txtLabelFormat.Text = "Sample";
            this.txtLabelFormat.TextChanged += new System.EventHandler(this.txtLabelFormat_TextChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(20, 82);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(160, 38);
            this.label8.TabIndex = 16;
            this.label8.Text = "Label Spacing:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabColorFill
            // 
            this.tabColorFill.Controls.Add(this.grpFillColor);
            this.tabColorFill.Location = new System.Drawing.Point(4, 34);
            this.tabColorFill.Name = "tabColorFill";
            this.tabColorFill.Size = new System.Drawing.Size(835, 399);
            this.tabColorFill.TabIndex = 2;
            this.tabColorFill.Text = "Color Bar";
            this.tabColorFill.UseVisualStyleBackColor = true;
            // 
            // grpFillColor
            // 
            this.grpFillColor.Controls.Add(this.chkColorFill);
            this.grpFillColor.Controls.Add(this.lblColorRamp);
            this.grpFillColor.Controls.Add(this.cbxColorRamp);
            this.grpFillColor.Controls.Add(this.chkReverseColor);
            this.grpFillColor.Controls.Add(this.lblFillText);
            this.grpFillColor.Controls.Add(this.txtParam);
            this.grpFillColor.Controls.Add(this.btnParamFont);
            this.grpFillColor.Controls.Add(this.lblValueFont);
            this.grpFillColor.Controls.Add(this.txtLegendFont);
            this.grpFillColor.Controls.Add(this.btnValueFont);
            this.grpFillColor.Controls.Add(this.lblLegendDir);
            this.grpFillColor.Controls.Add(this.rdbLegendVertical);
            this.grpFillColor.Controls.Add(this.rdbLegendHorizontal);
            this.grpFillColor.Controls.Add(this.lblLegendWidth);
            this.grpFillColor.Controls.Add(this.txtLegendWidth);
            this.grpFillColor.Controls.Add(this.lblLegendHeight);
            this.grpFillColor.Controls.Add(this.txtLegendHeight);
            this.grpFillColor.Location = new System.Drawing.Point(17, 18);
            this.grpFillColor.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpFillColor.Name = "grpFillColor";
            this.grpFillColor.Padding = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.grpFillColor.Size = new System.Drawing.Size(799, 360);
            this.grpFillColor.TabIndex = 18;
            this.grpFillColor.TabStop = false;
            this.grpFillColor.Text = "Contour Color Fill Options";
            // 
            // chkColorFill
            // 
            this.chkColorFill.AutoSize = true;
            this.chkColorFill.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkColorFill.Location = new System.Drawing.Point(21, 41);
            this.chkColorFill.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.chkColorFill.Name = "chkColorFill";
            this.chkColorFill.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkColorFill.Size = new System.Drawing.Size(339, 29);
            this.chkColorFill.TabIndex = 14;
            this.chkColorFill.Text = "Fill Contour Intervals with Solid Colors";
            this.chkColorFill.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkColorFill.UseVisualStyleBackColor = true;
            this.chkColorFill.CheckedChanged += new System.EventHandler(this.chkColorFill_CheckedChanged);
            // 
            // lblColorRamp
            // 
            this.lblColorRamp.Location = new System.Drawing.Point(4, 91);
            this.lblColorRamp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblColorRamp.Name = "lblColorRamp";
            this.lblColorRamp.Size = new System.Drawing.Size(163, 38);
            this.lblColorRamp.TabIndex = 19;
            this.lblColorRamp.Text = "Color Ramp:";
            this.lblColorRamp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxColorRamp
            // 
            this.cbxColorRamp.ColorPalette = null;
            this.cbxColorRamp.ColorRamp = null;
            this.cbxColorRamp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxColorRamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxColorRamp.Location = new System.Drawing.Point(200, 91);
            this.cbxColorRamp.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.cbxColorRamp.Name = "cbxColorRamp";
            this.cbxColorRamp.Size = new System.Drawing.Size(340, 32);
            this.cbxColorRamp.TabIndex = 15;
            // 
            // chkReverseColor
            // 
            this.chkReverseColor.AutoSize = true;
            this.chkReverseColor.Location = new System.Drawing.Point(560, 95);
            this.chkReverseColor.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.chkReverseColor.Name = "chkReverseColor";
            this.chkReverseColor.Size = new System.Drawing.Size(146, 29);
            this.chkReverseColor.TabIndex = 16;
            this.chkReverseColor.Text = "Reverse Color";
            this.chkReverseColor.UseVisualStyleBackColor = true;
            // 
            // lblFillText
            // 
            this.lblFillText.Location = new System.Drawing.Point(4, 148);
            this.lblFillText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFillText.Name = "lblFillText";
            this.lblFillText.Size = new System.Drawing.Size(163, 38);
            this.lblFillText.TabIndex = 20;
            this.lblFillText.Text = "Legend Title:";
            this.lblFillText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtParam
            // 
            this.txtParam.Location = new System.Drawing.Point(200, 150);
            this.txtParam.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.txtParam.Name = "txtParam";
            this.txtParam.Size = new System.Drawing.Size(350, 31);
            this.txtParam.TabIndex = 17;
            // 
            // btnParamFont
            // 
            this.btnParamFont.Location = new System.Drawing.Point(560, 146);
            this.btnParamFont.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.btnParamFont.Name = "btnParamFont";
            this.btnParamFont.Size = new System.Drawing.Size(91, 40);
            this.btnParamFont.TabIndex = 18;
            this.btnParamFont.Text = "Font";
            this.btnParamFont.UseVisualStyleBackColor = true;
            this.btnParamFont.Click += new System.EventHandler(this.btnParamFont_Click);
            // 
            // lblValueFont
            // 
            this.lblValueFont.Location = new System.Drawing.Point(21, 205);
            this.lblValueFont.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblValueFont.Name = "lblValueFont";
            this.lblValueFont.Size = new System.Drawing.Size(146, 38);
            this.lblValueFont.TabIndex = 21;
            this.lblValueFont.Text = "Legend Labels:";
            this.lblValueFont.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLegendFont
            // 
            this.txtLegendFont.Location = new System.Drawing.Point(200, 207);
            this.txtLegendFont.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.txtLegendFont.Name = "txtLegendFont";
            this.txtLegendFont.ReadOnly = true;
            this.txtLegendFont.Size = new System.Drawing.Size(140, 31);
            this.txtLegendFont.TabIndex = 19;
            // 
            // btnValueFont
            // 
            this.btnValueFont.Location = new System.Drawing.Point(350, 203);
            this.btnValueFont.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.btnValueFont.Name = "btnValueFont";
            this.btnValueFont.Size = new System.Drawing.Size(91, 40);
            this.btnValueFont.TabIndex = 20;
            this.btnValueFont.Text = "Font";
            this.btnValueFont.UseVisualStyleBackColor = true;
            this.btnValueFont.Click += new System.EventHandler(this.btnValueFont_Click);
            // 
            // lblLegendDir
            // 
            this.lblLegendDir.Location = new System.Drawing.Point(4, 262);
            this.lblLegendDir.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLegendDir.Name = "lblLegendDir";
            this.lblLegendDir.Size = new System.Drawing.Size(163, 38);
            this.lblLegendDir.TabIndex = 22;
            this.lblLegendDir.Text = "Legend Direction:";
            this.lblLegendDir.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbLegendVertical
            // 
            this.rdbLegendVertical.AutoSize = true;
            this.rdbLegendVertical.Location = new System.Drawing.Point(200, 266);
            this.rdbLegendVertical.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.rdbLegendVertical.Name = "rdbLegendVertical";
            this.rdbLegendVertical.Size = new System.Drawing.Size(93, 29);
            this.rdbLegendVertical.TabIndex = 23;
            this.rdbLegendVertical.TabStop = true;
            this.rdbLegendVertical.Text = "Vertical";
            this.rdbLegendVertical.UseVisualStyleBackColor = true;
            this.rdbLegendVertical.CheckedChanged += new System.EventHandler(this.rdbLegendDirection_CheckedChanged);
            // 
            // rdbLegendHorizontal
            // 
            this.rdbLegendHorizontal.AutoSize = true;
            this.rdbLegendHorizontal.Location = new System.Drawing.Point(200, 316);
            this.rdbLegendHorizontal.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.rdbLegendHorizontal.Name = "rdbLegendHorizontal";
            this.rdbLegendHorizontal.Size = new System.Drawing.Size(119, 29);
            this.rdbLegendHorizontal.TabIndex = 24;
            this.rdbLegendHorizontal.TabStop = true;
            this.rdbLegendHorizontal.Text = "Horizontal";
            this.rdbLegendHorizontal.UseVisualStyleBackColor = true;
            this.rdbLegendHorizontal.CheckedChanged += new System.EventHandler(this.rdbLegendDirection_CheckedChanged);
            // 
            // lblLegendWidth
            // 
            this.lblLegendWidth.Location = new System.Drawing.Point(320, 312);
            this.lblLegendWidth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLegendWidth.Name = "lblLegendWidth";
            this.lblLegendWidth.Size = new System.Drawing.Size(110, 38);
            this.lblLegendWidth.TabIndex = 27;
            this.lblLegendWidth.Text = "Width (in):";
            this.lblLegendWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLegendWidth
            // 
            this.txtLegendWidth.Location = new System.Drawing.Point(440, 314);
            this.txtLegendWidth.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.txtLegendWidth.Name = "txtLegendWidth";
            this.txtLegendWidth.Size = new System.Drawing.Size(90, 31);
            this.txtLegendWidth.TabIndex = 28;
            // 
            // lblLegendHeight
            // 
            this.lblLegendHeight.Location = new System.Drawing.Point(320, 262);
            this.lblLegendHeight.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLegendHeight.Name = "lblLegendHeight";
            this.lblLegendHeight.Size = new System.Drawing.Size(110, 38);
            this.lblLegendHeight.TabIndex = 25;
            this.lblLegendHeight.Text = "Height (in):";
            this.lblLegendHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLegendHeight
            // 
            this.txtLegendHeight.Location = new System.Drawing.Point(440, 264);
            this.txtLegendHeight.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.txtLegendHeight.Name = "txtLegendHeight";
            this.txtLegendHeight.Size = new System.Drawing.Size(90, 31);
            this.txtLegendHeight.TabIndex = 26;
            // 
            // frmContour
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(873, 540);
            this.Controls.Add(this.tabControlCoutour);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmContour";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Contour Settings";
            this.Load += new System.EventHandler(this.frm_Contour_Load);
            this.grpDataRange.ResumeLayout(false);
            this.grpDataRange.PerformLayout();
            this.grpContourLevels.ResumeLayout(false);
            this.grpContourLevels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumberContours)).EndInit();
            this.tabControlCoutour.ResumeLayout(false);
            this.tabIntervals.ResumeLayout(false);
            this.tabLabels.ResumeLayout(false);
            this.grpLines.ResumeLayout(false);
            this.grpLines.PerformLayout();
            this.grpLabels.ResumeLayout(false);
            this.grpLabels.PerformLayout();
            this.grpLabelPrecision.ResumeLayout(false);
            this.grpLabelPrecision.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLabelPrec)).EndInit();
            this.tabColorFill.ResumeLayout(false);
            this.grpFillColor.ResumeLayout(false);
            this.grpFillColor.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
