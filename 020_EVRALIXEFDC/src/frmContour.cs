/*
 * Runs a modal settings dialog for an EE_Contour. The constructor copies the contour's range,
 * intervals, label, fill and line settings into the controls, and btnOK_Click writes them back and
 * rebuilds the levels. In between, pressing Enter in or leaving the range and interval boxes, and
 * leaving or scrolling the contour count, call UpdateNumberContours. That method validates the
 * input through InvalidData, keeps the intervals and the count in step, and updates the contour's
 * levels straight away. The optional ColorBar is shown or hidden with the fill setting, and edits
 * made in its own settings dialog are copied back into the text boxes by SyncFromColorBar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    public class frmContour : Form
    {
        /// <summary>
        /// The contour being edited. UpdateNumberContours changes it directly while the user types,
        /// not only when OK is pressed. It stays null when the constructor receives a null contour.
        /// </summary>
        private EE_Contour m_contour;
        /// <summary>
        /// Optional color bar tied to the fill setting. When it is null, the Color Bar Settings
        /// button stays disabled and SyncFromColorBar does nothing.
        /// </summary>
        private ColorBar m_colorbar;
        private bool m_updating;
        /// <summary>
        /// Number of contour intervals, one less than the level count; for example, 11 levels give
        /// 10.
        /// </summary>
        private int m_NumberContours;

        private IContainer components;
        private GroupBox grpDataRange;
        private TextBox txtMax;
        private TextBox txtMin;
        private Label label2;
        private Label label1;
        private GroupBox grpContourLevels;
        private TextBox txtMinorInterval;
        private TextBox txtMajorInterval;
        private TextBox txtMinContour;
        private Label label4;
        private TextBox txtMaxContour;
        private Label label3;
        private CheckBox chkClipRanges;
        private CheckBox chkAutoRange;
        private Label lblNumberContours;
        private NumericUpDown nudNumberContours;
        private Button btnCancel;
        private Button btnOK;
        private CheckBox chkLabelWithMajor;
        private CheckBox chkColorFill;
        private CheckBox chkShowContourLines;
        private CheckBox chkReverseColor;
        private Button btnColorBarSettings;
        private TabControl tabControlCoutour;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private GroupBox grpLabels;
        private Label label9;
        private TextBox txtLabelFormat;
        private Label label8;
        private GroupBox grpLabelPrecision;
        private Button btnLabelFont;
        private NumericUpDown nudLabelPrec;
        private GroupBox grpLines;
        private GroupBox grpFillColor;
        private Label label10;
        private RadioButton rdbLabelFixed;
        private RadioButton rdbLabelFloat;
        private LineControl lineMajor;
        private Label label12;
        private Label label11;
        private LineControl lineMinor;
        private Label label13;
        private CheckBox chkLabelWithMinor;
        private TextBox txtLabelSpacing;
        private CheckBox chkLinesColorRamp;
        private Label label14;
        private ComboBox cbxLabelAlign;
        private Label label6;
        private Label label5;

        public frmContour()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Loads every control from the contour. With a null contour it returns right after
        /// InitializeComponent, leaving the designer defaults in place and m_contour null.
        /// </summary>
        public frmContour(EE_Contour contour, ColorBar colorbar = null)
        {
            InitializeComponent();

            if (null == contour) return;

            m_colorbar = colorbar;
            m_updating = true;
            m_contour = contour;

            // Set the minimum and maximum values
            var max = m_contour.ColorRamp.MaxValue;
            var min = m_contour.ColorRamp.MinValue;
            // A fixed range whose ramp limits are equal cannot produce levels, so the data limits
            // Zmin and Zmax are used instead.
            if (!m_contour.AutoRange && min == max)
            {
                min = m_contour.Zmin;
                max = m_contour.Zmax;
            }

            // The levels must be rebuilt before they are read below. If that leaves them null, the
            // remaining controls keep their designer values.
            m_contour.UpdateLevels(min, max);
            if (null == m_contour.Levels) return;

            // Set the range
            txtMin.Text = m_contour.Zmin.ToString("g6");
            txtMax.Text = m_contour.Zmax.ToString("g6");

            // The first and last levels give the editable contour range, which can differ from the
            // data range shown above.
            txtMinContour.Text = m_contour.Levels[0].ToString("g6");
            txtMaxContour.Text = m_contour.Levels[m_contour.Levels.Length - 1].ToString("g6");

            float majorInc = m_contour.MajorInc;
            float minorInc = m_contour.MinorInc;
            // A zero increment falls back to fractions of the range: for min 0 and max 20, minor
            // becomes 2 and major becomes 4. If the range is also zero, the zero values are shown
            // unchanged.
            if (majorInc == 0.0f || minorInc == 0.0f)
            {
                var interval = Math.Abs(max - min);
                if (interval > 0.0f)
                {
                    minorInc = interval / 10f;
                    majorInc = interval / 5f;
                }
            }

            txtMajorInterval.Text = majorInc.ToString("g6");
            txtMinorInterval.Text = minorInc.ToString("g6");

            m_NumberContours = contour.Levels.Length - 1;
            // Counts above 50 are shown as 10, which keeps the value inside the spin box's limits;
            // m_NumberContours still holds the true count.
            nudNumberContours.Value = m_NumberContours > 50 ? 10 : m_NumberContours;

            // Chekcboxes
            chkAutoRange.Checked = m_contour.AutoRange;
            chkClipRanges.Checked = m_contour.ClipRange;
            chkColorFill.Checked = m_contour.FillColor;
            chkReverseColor.Checked = m_contour.IsReverse;
            chkLabelWithMajor.Checked = m_contour.LabelWithMajor;
            chkLabelWithMinor.Checked = m_contour.LabelWithMinor;

            // Label Options
            txtLabelSpacing.Text = m_contour.LabelSpacing.ToString();
            txtLabelFormat.Font = m_contour.LabelFont;

            // Exactly one of the two radio buttons is set, so the pair reflects LabelFixed.
            if (m_contour.LabelFixed)
                rdbLabelFixed.Checked = true;
            else
                rdbLabelFloat.Checked = true;

            nudLabelPrec.Value = m_contour.LabelPrec;

            SetLabelAlign(m_contour.LabelAlign);

            // Contour Lines
            chkShowContourLines.Checked = m_contour.ShowLines;
            chkLinesColorRamp.Checked = m_contour.LinesUseColorRamp;

            // Each line preview receives the contour's pen, and ColorRampMode follows the
            // contour's ramp setting for lines.
            lineMajor.SetLine(m_contour.MajorLines, true);
            lineMinor.SetLine(m_contour.MinorLines, true);
            lineMajor.ColorRampMode = m_contour.LinesUseColorRamp;
            lineMinor.ColorRampMode = m_contour.LinesUseColorRamp;

            // Setting Checked to the value it already has raises no CheckedChanged event. The
            // handlers are therefore called directly so the enabled states match the loaded
            // values.
            chkAutoRange_CheckedChanged(null, null);
            chkShowContourLines_CheckedChanged(null, null);
            chkColorFill_CheckedChanged(null, null);
            chkLabelWithMajor_CheckedChanged(null, null);
            SetToolTips();

            m_updating = false;
        }

        private void frm_Contour_Load(object sender, EventArgs e)
        {

        }


        private void SetToolTips()
        {
            var tip = new ToolTip();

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

        /// <summary>
        /// Validates the range and intervals, writes every control back into the contour, and then
        /// recomputes min/max, levels and the ramp limits from the validated range. When
        /// InvalidData rejects the input, it returns before anything is written.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            float maxContour = 0;
            float minContour = 0;
            float majorInc = 0;
            float minorInc = 0;

            if (!InvalidData(ref maxContour, ref minContour, ref majorInc, ref minorInc))
                return;

            // Increments take the direction of the range: with min 10 and max 0, inputs 4 and 2
            // are stored as -4 and -2. InvalidData already swaps a reversed range when the major
            // increment is positive and Reverse Color is unchecked, so this branch is reached only
            // if one of those conditions does not hold.
            if (maxContour < minContour)
            {
                m_contour.MinorInc = -Math.Abs(minorInc);
                m_contour.MajorInc = -Math.Abs(majorInc);
            }
            else
            {
                m_contour.MinorInc = Math.Abs(minorInc);
                m_contour.MajorInc = Math.Abs(majorInc);
            }

            m_contour.AutoRange = chkAutoRange.Checked;
            m_contour.ClipRange = chkClipRanges.Checked;
            m_contour.FillColor = chkColorFill.Checked;
            m_contour.IsReverse = chkReverseColor.Checked;

            // The color bar is visible only while color fill is on.
            if (null != m_colorbar)
                m_colorbar.Visible = m_contour.FillColor;

            // Contour Lines
            m_contour.ShowLines = chkShowContourLines.Checked;
            m_contour.LinesUseColorRamp = chkLinesColorRamp.Checked;

            // Labels
            m_contour.MajorLines = lineMajor.Pen;
            m_contour.MinorLines = lineMinor.Pen;

            m_contour.LabelWithMajor = chkLabelWithMajor.Checked;
            m_contour.LabelWithMinor = chkLabelWithMinor.Checked;
            m_contour.LabelAlign = GetLabelAlign();

            // Label options
            float.TryParse(txtLabelSpacing.Text, out m_contour.LabelSpacing);
            if (m_contour.LabelSpacing == 0)
                m_contour.LabelSpacing = 1.5f;

            // The font is taken from the sample box, which btnLabelFont_Click updates; the box's
            // text is only a preview.
            m_contour.LabelFont = txtLabelFormat.Font;
            m_contour.LabelFixed = rdbLabelFixed.Checked;
            m_contour.LabelPrec = (int)nudLabelPrec.Value;

            // The validated range is passed on, including any swap made by InvalidData, rather
            // than the raw text box values.
            m_contour.UpdateMinMax(minContour, maxContour);

            if (null != m_contour)
            {
                m_contour.UpdateLevels(minContour, maxContour);
                m_contour.ColorRamp.SetLimits(minContour, maxContour);
            }
        }

        /// <summary>
        /// Maps the combo box entries Above, Middle and Below, by index, to left, center and right
        /// alignment. No selection (index -1) falls back to center.
        /// </summary>
        private TextAlign GetLabelAlign()
        {
            if (cbxLabelAlign.SelectedIndex == 0) return TextAlign.MiddleLeft;
            if (cbxLabelAlign.SelectedIndex == 1) return TextAlign.MiddleCenter;
            if (cbxLabelAlign.SelectedIndex == 2) return TextAlign.MiddleRight;
            return TextAlign.MiddleCenter;
        }

        /// <summary>
        /// Inverse of GetLabelAlign. Any other alignment selects the middle entry, so a round trip
        /// turns it into MiddleCenter.
        /// </summary>
        private void SetLabelAlign(TextAlign align)
        {
            if (align == TextAlign.MiddleLeft)
            {
                cbxLabelAlign.SelectedIndex = 0;
                return;
            }
            if (align == TextAlign.MiddleCenter)
            {
                cbxLabelAlign.SelectedIndex = 1;
                return;
            }
            if (align == TextAlign.MiddleRight)
            {
                cbxLabelAlign.SelectedIndex = 2;
                return;
            }
            cbxLabelAlign.SelectedIndex = 1;
        }


        private void nudNoContours_ValueChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Returns true when the input is usable and fills the ref parameters with the parsed
        /// values. It shows an error dialog and returns false when either increment is blank,
        /// unparsable or zero, or when max equals min. An unparsable range box counts as 0, so a
        /// blank max with min 0 is rejected as equal.
        /// </summary>
        private bool InvalidData(ref float maxContour, 
                                             ref float minContour, 
                                             ref float majorInc, 
                                             ref float minorInc)
        {
            if (!float.TryParse(txtMajorInterval.Text, out majorInc) || majorInc == 0)
            {
                DialogService.Show("The major interval cannot be blank or equal to zero. Please re-enter a valid value.",
                    "Increment Error");
                return false;
            }

            if (!float.TryParse(txtMinorInterval.Text, out minorInc) || minorInc == 0)
            {
                DialogService.Show("The minor interval cannot be blank or equal to zero. Please re-enter a valid value.",
                    "Increment Error");
                return false;
            }

            float.TryParse(txtMaxContour.Text, out maxContour);
            float.TryParse(txtMinContour.Text, out minContour);
            if (maxContour == minContour)
            {
                DialogService.Show(
                    "The minimum and maximum contour values cannot be equal. Please re-enter one or both values.",
                    "Range Error");
                return false;
            }

            // A reversed range is put in ascending order only when the major increment is positive
            // and Reverse Color is unchecked: max 0, min 10 and major 2 become min 0 and max 10.
            // The swapped values reach the caller through the ref parameters.
            if (maxContour < minContour && majorInc > 0 && !chkReverseColor.Checked)
            {
                var swap = maxContour;
                maxContour = minContour;
                minContour = swap;
            }

            return true;
        }

        /// <summary>
        /// Keeps the intervals and the contour count consistent, then stores the increments and
        /// rebuilds the levels on the contour. Type 0 derives the intervals from the count; any
        /// other type, passed as 1 or 3 by the handlers, derives the count from the intervals.
        /// </summary>
        private void UpdateNumberContours(int type)
        {
            // Get the Min/Max ot the corresponding values from Contour and textbox

            float majorInc = 0;
            float minorInc = 0;
            float maxContour = 0;
            float minContour = 0;

            if (!InvalidData(ref maxContour, ref minContour, ref majorInc, ref minorInc)) return;

            if (type == 0)
            {
                if (nudNumberContours.Value == 0) return;
                // For example, a range of 0 to 10 with 5 contours gives minor 2 and major 4, and a
                // reversed range gives negative intervals. A count of 0 returns before the
                // division.
                minorInc = (maxContour - minContour) / (float)nudNumberContours.Value;
                majorInc = minorInc * 2;

                txtMinorInterval.Text = minorInc.ToString();
                txtMajorInterval.Text = majorInc.ToString();
            }
            else
            {
                // If major is not a whole multiple of minor, minor is raised to major. Major 5 and
                // minor 2 give ratio 2, which differs from 2.5, so minor becomes 5.
                if (minorInc != 0)
                {
                    int ratio = (int)(majorInc / minorInc);
                    if ((float)ratio != majorInc / minorInc)
                        minorInc = majorInc;
                }

                // A range of 0 to 10 with minor 5 gives 2 contours, and the cast truncates, so
                // minor 3 gives 3. The value is capped at the spin box maximum because assigning a
                // larger Value throws.
                m_NumberContours = (int)Math.Abs((maxContour - minContour) / minorInc);
                nudNumberContours.Value = m_NumberContours < nudNumberContours.Maximum
                    ? m_NumberContours
                    : nudNumberContours.Maximum;
            }

            // These writes reach the contour immediately, so they remain even if the dialog is
            // then cancelled.
            m_contour.MajorInc = majorInc;
            m_contour.MinorInc = minorInc;

            m_contour.UpdateLevels(minContour, maxContour);
        }

        /// <summary>
        /// The chosen font is only previewed on txtLabelFormat; btnOK_Click copies it to the
        /// contour.
        /// </summary>
        private void btnLabelFont_Click(object sender, EventArgs e)
        {
            FontDialog dlg = new FontDialog();
            dlg.Font = txtLabelFormat.Font;
            if (dlg.ShowDialog(this) == DialogResult.OK)
                txtLabelFormat.Font = dlg.Font;
        }


        private void groupLines_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// With automatic range, the contour min/max boxes and Clip Range are disabled, since the
        /// range no longer comes from them.
        /// </summary>
        private void chkAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            txtMaxContour.Enabled = !chkAutoRange.Checked;
            txtMinContour.Enabled = !chkAutoRange.Checked;

            chkClipRanges.Enabled = !chkAutoRange.Checked;
        }

        private void chkShowContourLines_CheckedChanged(object sender, EventArgs e)
        {
            chkLinesColorRamp.Enabled = chkShowContourLines.Checked;
            lineMajor.Enabled = chkShowContourLines.Checked;
            lineMinor.Enabled = chkShowContourLines.Checked;
        }

        /// <summary>
        /// Turning the ramp off resets both pens to black, replacing any line color chosen earlier.
        /// Invalidate repaints both previews with the new mode.
        /// </summary>
        private void chkLinesColorRamp_CheckedChanged(object sender, EventArgs e)
        {
            lineMajor.ColorRampMode = chkLinesColorRamp.Checked;
            lineMinor.ColorRampMode = chkLinesColorRamp.Checked;

            if (!chkLinesColorRamp.Checked)
            {
                lineMajor.Pen.Color = Color.Black;
                lineMinor.Pen.Color = Color.Black;
            }

            lineMajor.Invalidate();
            lineMinor.Invalidate();
        }

        private void chkColorFill_CheckedChanged(object sender, EventArgs e)
        {
            chkReverseColor.Enabled = chkColorFill.Checked;
            // The settings button needs both fill turned on and a color bar.
            btnColorBarSettings.Enabled = chkColorFill.Checked && null != m_colorbar;
        }

        /// <summary>
        /// Only an OK result from the color bar dialog copies its changes back into this form.
        /// </summary>
        private void btnColorBarSettings_Click(object sender, EventArgs e)
        {
            if (null == m_colorbar) return;

            frmColorBarSettings setingsDialog = new frmColorBarSettings(m_colorbar);
            if (setingsDialog.ShowDialog(this) == DialogResult.OK)
                SyncFromColorBar();
        }

        /// <summary>
        /// Sync the Min/Max, Interval, and Number of Contours from the connected ColorBar.
        /// Called after the user changes settings via frmColorBarSettings.
        /// </summary>
        private void SyncFromColorBar()
        {
            if (null == m_colorbar) return;

            // Sync Min/Max from ColorRamp
            float colorBarMin = (float)m_colorbar.ColorRamp.MinValue;
            float colorBarMax = (float)m_colorbar.ColorRamp.MaxValue;

            // The contour range boxes are overwritten only for a manual range whose limits differ.
            if (!chkAutoRange.Checked && colorBarMin != colorBarMax)
            {
                txtMinContour.Text = colorBarMin.ToString("g6");
                txtMaxContour.Text = colorBarMax.ToString("g6");
            }

            // Sync Major/Minor Interval from element count
            int colorBarCount = m_colorbar.Count;
            // The intervals follow the bar's element count: a range of 0 to 100 with 20 elements
            // gives minor 5 and major 10. The count is capped at the spin box maximum so the
            // assignment stays within limits.
            if (colorBarCount > 0 && colorBarMin != colorBarMax)
            {
                var rangeInterval = Math.Abs(colorBarMax - colorBarMin);
                float minorInc = rangeInterval / colorBarCount;
                float majorInc = minorInc * 2;

                txtMinorInterval.Text = minorInc.ToString("g6");
                txtMajorInterval.Text = majorInc.ToString("g6");

                // Sync number of contours
                m_updating = true;
                nudNumberContours.Value = colorBarCount <= nudNumberContours.Maximum
                    ? colorBarCount
                    : nudNumberContours.Maximum;
                m_updating = false;
            }
        }

        /// <summary>
        /// Label precision, spacing and font stay enabled while either label box is checked; the
        /// minor handler below applies the same rule.
        /// </summary>
        private void chkLabelWithMajor_CheckedChanged(object sender, EventArgs e)
        {
            grpLabelPrecision.Enabled = chkLabelWithMajor.Checked || chkLabelWithMinor.Checked;
            txtLabelSpacing.Enabled = chkLabelWithMajor.Checked || chkLabelWithMinor.Checked;
            btnLabelFont.Enabled = chkLabelWithMajor.Checked || chkLabelWithMinor.Checked;
        }

        /// <summary>
        /// Same rule as the major handler, so either checkbox re-evaluates both.
        /// </summary>
        private void chkLabelWithMinor_CheckedChanged(object sender, EventArgs e)
        {
            grpLabelPrecision.Enabled = chkLabelWithMajor.Checked || chkLabelWithMinor.Checked;
            txtLabelSpacing.Enabled = chkLabelWithMajor.Checked || chkLabelWithMinor.Checked;
            btnLabelFont.Enabled = chkLabelWithMajor.Checked || chkLabelWithMinor.Checked;
        }

        private void chkReverseColor_CheckedChanged(object sender, EventArgs e)
        {

        }




        private void groupLabels_Enter(object sender, EventArgs e)
        {

        }

        private void txtLabelSpacing_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtLabelFormat_TextChanged(object sender, EventArgs e)
        {

        }

        private void label9_Click(object sender, EventArgs e)
        {

        }

        private void chkClipRanges_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Pressing Enter or leaving the box recomputes the contour count from the current range
        /// and intervals.
        /// </summary>
        private void txtMaxContour_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                UpdateNumberContours(1);
        }

        private void txtMaxContour_Leave(object sender, EventArgs e)
        {
            UpdateNumberContours(1);
        }

        private void txtMinContour_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                UpdateNumberContours(1);
        }

        private void txtMinContour_Leave(object sender, EventArgs e)
        {
            UpdateNumberContours(1);
        }

        /// <summary>
        /// Type 3 takes the same count-from-intervals branch as type 1.
        /// </summary>
        private void txtMajorInterval_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                UpdateNumberContours(3);
        }

        private void txtMajorInterval_Leave(object sender, EventArgs e)
        {
            UpdateNumberContours(3);
        }

        private void txtMinorInterval_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                UpdateNumberContours(1);
        }

        private void txtMinorInterval_Leave(object sender, EventArgs e)
        {
            UpdateNumberContours(1);
        }

        /// <summary>
        /// Leaving the count box recomputes both intervals from the count.
        /// </summary>
        private void nudNumberContours_Leave(object sender, EventArgs e)
        {
            UpdateNumberContours(0);
        }

        /// <summary>
        /// Scrolling over the count box recomputes the intervals the same way as leaving it.
        /// </summary>
        private void nudNumberContours_Scroll(object sender, ScrollEventArgs e)
        {
            UpdateNumberContours(0);
        }

        /// <summary>
        /// Disposes the designer's component container before the base form disposes its controls.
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
        /// Builds the two tabs: intervals (a disabled data range, plus the editable contour range,
        /// intervals and count) and format (labels, fill, lines and alignment). OK and Cancel set
        /// the form's DialogResult. The label precision spin box runs from 0 to 6 with a default of
        /// 2.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpDataRange = new GroupBox();
            this.txtMax = new TextBox();
            this.txtMin = new TextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.grpContourLevels = new GroupBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.chkClipRanges = new CheckBox();
            this.chkAutoRange = new CheckBox();
            this.lblNumberContours = new Label();
            this.nudNumberContours = new NumericUpDown();
            this.txtMinorInterval = new TextBox();
            this.txtMajorInterval = new TextBox();
            this.txtMinContour = new TextBox();
            this.label4 = new Label();
            this.txtMaxContour = new TextBox();
            this.label3 = new Label();
            this.chkReverseColor = new CheckBox();
            this.btnColorBarSettings = new Button();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.chkShowContourLines = new CheckBox();
            this.chkLabelWithMajor = new CheckBox();
            this.chkColorFill = new CheckBox();
            this.tabControlCoutour = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.cbxLabelAlign = new ComboBox();
            this.grpLines = new GroupBox();
            this.chkLinesColorRamp = new CheckBox();
            this.lineMinor = new LineControl();
            this.label13 = new Label();
            this.label11 = new Label();
            this.lineMajor = new LineControl();
            this.grpFillColor = new GroupBox();
            this.grpLabels = new GroupBox();
            this.label14 = new Label();
            this.txtLabelSpacing = new TextBox();
            this.chkLabelWithMinor = new CheckBox();
            this.label12 = new Label();
            this.grpLabelPrecision = new GroupBox();
            this.label10 = new Label();
            this.rdbLabelFixed = new RadioButton();
            this.rdbLabelFloat = new RadioButton();
            this.nudLabelPrec = new NumericUpDown();
            this.btnLabelFont = new Button();
            this.label9 = new Label();
            this.txtLabelFormat = new TextBox();
            this.label8 = new Label();
            this.grpDataRange.SuspendLayout();
            this.grpContourLevels.SuspendLayout();
            ((ISupportInitialize)this.nudNumberContours).BeginInit();
            this.tabControlCoutour.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.grpLines.SuspendLayout();
            this.grpFillColor.SuspendLayout();
            this.grpLabels.SuspendLayout();
            this.grpLabelPrecision.SuspendLayout();
            ((ISupportInitialize)this.nudLabelPrec).BeginInit();
            this.SuspendLayout();
            // 
            // grpDataRange
            // 
            this.grpDataRange.Controls.Add(this.txtMax);
            this.grpDataRange.Controls.Add(this.txtMin);
            this.grpDataRange.Controls.Add(this.label2);
            this.grpDataRange.Controls.Add(this.label1);
            this.grpDataRange.Enabled = false;
            this.grpDataRange.Location = new Point(14, 14);
            this.grpDataRange.Margin = new Padding(3, 4, 3, 4);
            this.grpDataRange.Name = "grpDataRange";
            this.grpDataRange.Padding = new Padding(3, 4, 3, 4);
            this.grpDataRange.Size = new Size(558, 64);
            this.grpDataRange.TabIndex = 0;
            this.grpDataRange.TabStop = false;
            this.grpDataRange.Text = "Data Range";
            // 
            // txtMax
            // 
            this.txtMax.Enabled = false;
            this.txtMax.Location = new Point(418, 28);
            this.txtMax.Margin = new Padding(3, 4, 3, 4);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new Size(128, 23);
            this.txtMax.TabIndex = 3;
            // 
            // txtMin
            // 
            this.txtMin.Enabled = false;
            this.txtMin.Location = new Point(104, 28);
            this.txtMin.Margin = new Padding(3, 4, 3, 4);
            this.txtMin.Name = "txtMin";
            this.txtMin.Size = new Size(127, 23);
            this.txtMin.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.Location = new Point(297, 26);
            this.label2.Name = "label2";
            this.label2.Size = new Size(114, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "Maximum:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new Point(7, 26);
            this.label1.Name = "label1";
            this.label1.Size = new Size(90, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Minimum:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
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
            this.grpContourLevels.Location = new Point(14, 92);
            this.grpContourLevels.Margin = new Padding(3, 4, 3, 4);
            this.grpContourLevels.Name = "grpContourLevels";
            this.grpContourLevels.Padding = new Padding(3, 4, 3, 4);
            this.grpContourLevels.Size = new Size(558, 124);
            this.grpContourLevels.TabIndex = 1;
            this.grpContourLevels.TabStop = false;
            this.grpContourLevels.Text = "Contour Range";
            // 
            // label6
            // 
            this.label6.Location = new Point(270, 87);
            this.label6.Name = "label6";
            this.label6.Size = new Size(170, 23);
            this.label6.TabIndex = 52;
            this.label6.Text = "Minor Interval:";
            this.label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new Point(270, 62);
            this.label5.Name = "label5";
            this.label5.Size = new Size(170, 23);
            this.label5.TabIndex = 51;
            this.label5.Text = "Major Interval:";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkClipRanges
            // 
            this.chkClipRanges.AutoSize = true;
            this.chkClipRanges.Location = new Point(191, 32);
            this.chkClipRanges.Margin = new Padding(3, 4, 3, 4);
            this.chkClipRanges.Name = "chkClipRanges";
            this.chkClipRanges.Size = new Size(83, 19);
            this.chkClipRanges.TabIndex = 14;
            this.chkClipRanges.Text = "Clip Range";
            this.chkClipRanges.UseVisualStyleBackColor = true;
            this.chkClipRanges.CheckedChanged += new EventHandler(this.chkClipRanges_CheckedChanged);
            // 
            // chkAutoRange
            // 
            this.chkAutoRange.AutoSize = true;
            this.chkAutoRange.Location = new Point(14, 32);
            this.chkAutoRange.Margin = new Padding(3, 4, 3, 4);
            this.chkAutoRange.Name = "chkAutoRange";
            this.chkAutoRange.Size = new Size(118, 19);
            this.chkAutoRange.TabIndex = 13;
            this.chkAutoRange.Text = "Automatic Range";
            this.chkAutoRange.UseVisualStyleBackColor = true;
            this.chkAutoRange.CheckedChanged += new EventHandler(this.chkAutoRange_CheckedChanged);
            // 
            // lblNumberContours
            // 
            this.lblNumberContours.Location = new Point(302, 29);
            this.lblNumberContours.Name = "lblNumberContours";
            this.lblNumberContours.Size = new Size(180, 23);
            this.lblNumberContours.TabIndex = 12;
            this.lblNumberContours.Text = "Number of Contours:";
            this.lblNumberContours.TextAlign = ContentAlignment.MiddleRight;
            // 
            // nudNumberContours
            // 
            this.nudNumberContours.Location = new Point(490, 31);
            this.nudNumberContours.Margin = new Padding(3, 4, 3, 4);
            this.nudNumberContours.Name = "nudNumberContours";
            this.nudNumberContours.Size = new Size(56, 23);
            this.nudNumberContours.TabIndex = 11;
            this.nudNumberContours.ValueChanged += new EventHandler(this.chkReverseColor_CheckedChanged);
            this.nudNumberContours.Scroll += new ScrollEventHandler(this.nudNumberContours_Scroll);
            this.nudNumberContours.Leave += new EventHandler(this.nudNumberContours_Leave);
            // 
            // txtMinorInterval
            // 
            this.txtMinorInterval.Location = new Point(446, 87);
            this.txtMinorInterval.Margin = new Padding(3, 4, 3, 4);
            this.txtMinorInterval.Name = "txtMinorInterval";
            this.txtMinorInterval.Size = new Size(101, 23);
            this.txtMinorInterval.TabIndex = 9;
            this.txtMinorInterval.KeyDown += new KeyEventHandler(this.txtMinorInterval_KeyDown);
            this.txtMinorInterval.Leave += new EventHandler(this.txtMinorInterval_Leave);
            // 
            // txtMajorInterval
            // 
            this.txtMajorInterval.Location = new Point(446, 62);
            this.txtMajorInterval.Margin = new Padding(3, 4, 3, 4);
            this.txtMajorInterval.Name = "txtMajorInterval";
            this.txtMajorInterval.Size = new Size(101, 23);
            this.txtMajorInterval.TabIndex = 7;
            this.txtMajorInterval.KeyDown += new KeyEventHandler(this.txtMajorInterval_KeyDown);
            this.txtMajorInterval.Leave += new EventHandler(this.txtMajorInterval_Leave);
            // 
            // txtMinContour
            // 
            this.txtMinContour.Location = new Point(104, 87);
            this.txtMinContour.Margin = new Padding(3, 4, 3, 4);
            this.txtMinContour.Name = "txtMinContour";
            this.txtMinContour.Size = new Size(128, 23);
            this.txtMinContour.TabIndex = 5;
            this.txtMinContour.KeyDown += new KeyEventHandler(this.txtMinContour_KeyDown);
            this.txtMinContour.Leave += new EventHandler(this.txtMinContour_Leave);
            // 
            // label4
            // 
            this.label4.Location = new Point(7, 87);
            this.label4.Name = "label4";
            this.label4.Size = new Size(90, 23);
            this.label4.TabIndex = 4;
            this.label4.Text = "Minimum:";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMaxContour
            // 
            this.txtMaxContour.Location = new Point(104, 62);
            this.txtMaxContour.Margin = new Padding(3, 4, 3, 4);
            this.txtMaxContour.Name = "txtMaxContour";
            this.txtMaxContour.Size = new Size(128, 23);
            this.txtMaxContour.TabIndex = 3;
            this.txtMaxContour.KeyDown += new KeyEventHandler(this.txtMaxContour_KeyDown);
            this.txtMaxContour.Leave += new EventHandler(this.txtMaxContour_Leave);
            // 
            // label3
            // 
            this.label3.Location = new Point(3, 62);
            this.label3.Name = "label3";
            this.label3.Size = new Size(93, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Maximum:";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkReverseColor
            // 
            this.chkReverseColor.AutoSize = true;
            this.chkReverseColor.Location = new Point(14, 50);
            this.chkReverseColor.Margin = new Padding(3, 4, 3, 4);
            this.chkReverseColor.Name = "chkReverseColor";
            this.chkReverseColor.Size = new Size(98, 19);
            this.chkReverseColor.TabIndex = 15;
            this.chkReverseColor.Text = "Reverse Color";
            this.chkReverseColor.UseVisualStyleBackColor = true;
            this.chkReverseColor.Visible = false;
            this.chkReverseColor.CheckedChanged += new EventHandler(this.chkReverseColor_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(492, 287);
            this.btnCancel.Margin = new Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 26);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(395, 287);
            this.btnOK.Margin = new Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 26);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // chkShowContourLines
            // 
            this.chkShowContourLines.AutoSize = true;
            this.chkShowContourLines.CheckAlign = ContentAlignment.MiddleRight;
            this.chkShowContourLines.Location = new Point(14, 26);
            this.chkShowContourLines.Margin = new Padding(3, 4, 3, 4);
            this.chkShowContourLines.Name = "chkShowContourLines";
            this.chkShowContourLines.RightToLeft = RightToLeft.Yes;
            this.chkShowContourLines.Size = new Size(85, 19);
            this.chkShowContourLines.TabIndex = 16;
            this.chkShowContourLines.Text = "Show Lines";
            this.chkShowContourLines.TextAlign = ContentAlignment.MiddleCenter;
            this.chkShowContourLines.UseVisualStyleBackColor = true;
            this.chkShowContourLines.CheckedChanged += new EventHandler(this.chkShowContourLines_CheckedChanged);
            // 
            // chkLabelWithMajor
            // 
            this.chkLabelWithMajor.AutoSize = true;
            this.chkLabelWithMajor.CheckAlign = ContentAlignment.MiddleRight;
            this.chkLabelWithMajor.Location = new Point(14, 22);
            this.chkLabelWithMajor.Margin = new Padding(3, 4, 3, 4);
            this.chkLabelWithMajor.Name = "chkLabelWithMajor";
            this.chkLabelWithMajor.RightToLeft = RightToLeft.Yes;
            this.chkLabelWithMajor.Size = new Size(109, 19);
            this.chkLabelWithMajor.TabIndex = 15;
            this.chkLabelWithMajor.Text = "Major Contours";
            this.chkLabelWithMajor.TextAlign = ContentAlignment.MiddleCenter;
            this.chkLabelWithMajor.UseVisualStyleBackColor = true;
            this.chkLabelWithMajor.CheckedChanged += new EventHandler(this.chkLabelWithMajor_CheckedChanged);
            // 
            // chkColorFill
            // 
            this.chkColorFill.AutoSize = true;
            this.chkColorFill.CheckAlign = ContentAlignment.MiddleRight;
            this.chkColorFill.Location = new Point(14, 22);
            this.chkColorFill.Margin = new Padding(3, 4, 3, 4);
            this.chkColorFill.Name = "chkColorFill";
            this.chkColorFill.RightToLeft = RightToLeft.Yes;
            this.chkColorFill.Size = new Size(78, 19);
            this.chkColorFill.TabIndex = 14;
            this.chkColorFill.Text = "Fill Colors";
            this.chkColorFill.TextAlign = ContentAlignment.MiddleCenter;
            this.chkColorFill.UseVisualStyleBackColor = true;
            this.chkColorFill.CheckedChanged += new EventHandler(this.chkColorFill_CheckedChanged);
            // 
            // tabControlCoutour
            // 
            this.tabControlCoutour.Controls.Add(this.tabPage1);
            this.tabControlCoutour.Controls.Add(this.tabPage2);
            this.tabControlCoutour.Location = new Point(14, 14);
            this.tabControlCoutour.Margin = new Padding(3, 4, 3, 4);
            this.tabControlCoutour.Name = "tabControlCoutour";
            this.tabControlCoutour.SelectedIndex = 0;
            this.tabControlCoutour.Size = new Size(590, 262);
            this.tabControlCoutour.TabIndex = 10;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.grpDataRange);
            this.tabPage1.Controls.Add(this.grpContourLevels);
            this.tabPage1.Location = new Point(4, 24);
            this.tabPage1.Margin = new Padding(3, 4, 3, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3, 4, 3, 4);
            this.tabPage1.Size = new Size(582, 234);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Contour Intervals";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.cbxLabelAlign);
            this.tabPage2.Controls.Add(this.grpLines);
            this.tabPage2.Controls.Add(this.grpFillColor);
            this.tabPage2.Controls.Add(this.grpLabels);
            this.tabPage2.Location = new Point(4, 24);
            this.tabPage2.Margin = new Padding(3, 4, 3, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3, 4, 3, 4);
            this.tabPage2.Size = new Size(582, 234);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Contour Format";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // cbxLabelAlign
            // 
            this.cbxLabelAlign.FormattingEnabled = true;
            this.cbxLabelAlign.Items.AddRange(new object[] {
            "Above",
            "Middle",
            "Below"});
            this.cbxLabelAlign.Location = new Point(146, 120);
            this.cbxLabelAlign.Margin = new Padding(3, 4, 3, 4);
            this.cbxLabelAlign.Name = "cbxLabelAlign";
            this.cbxLabelAlign.Size = new Size(66, 23);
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
            this.grpLines.Location = new Point(313, 100);
            this.grpLines.Margin = new Padding(3, 4, 3, 4);
            this.grpLines.Name = "grpLines";
            this.grpLines.Padding = new Padding(3, 4, 3, 4);
            this.grpLines.Size = new Size(260, 122);
            this.grpLines.TabIndex = 18;
            this.grpLines.TabStop = false;
            this.grpLines.Text = "Contour Lines";
            this.grpLines.Enter += new EventHandler(this.groupLines_Enter);
            // 
            // chkLinesColorRamp
            // 
            this.chkLinesColorRamp.AutoSize = true;
            this.chkLinesColorRamp.CheckAlign = ContentAlignment.MiddleRight;
            this.chkLinesColorRamp.Location = new Point(128, 26);
            this.chkLinesColorRamp.Margin = new Padding(3, 4, 3, 4);
            this.chkLinesColorRamp.Name = "chkLinesColorRamp";
            this.chkLinesColorRamp.RightToLeft = RightToLeft.Yes;
            this.chkLinesColorRamp.Size = new Size(111, 19);
            this.chkLinesColorRamp.TabIndex = 36;
            this.chkLinesColorRamp.Text = "Use Color Ramp";
            this.chkLinesColorRamp.TextAlign = ContentAlignment.MiddleCenter;
            this.chkLinesColorRamp.UseVisualStyleBackColor = true;
            this.chkLinesColorRamp.CheckedChanged += new EventHandler(this.chkLinesColorRamp_CheckedChanged);
            // 
            // lineMinor
            // 
            this.lineMinor.BackColor = SystemColors.Window;
            this.lineMinor.BorderStyle = BorderStyle.Fixed3D;
            this.lineMinor.Location = new Point(128, 81);
            this.lineMinor.Margin = new Padding(5, 6, 5, 6);
            this.lineMinor.Name = "lineMinor";
            this.lineMinor.Size = new Size(107, 23);
            this.lineMinor.TabIndex = 35;
            // 
            // label13
            // 
            this.label13.Location = new Point(3, 81);
            this.label13.Name = "label13";
            this.label13.Size = new Size(117, 23);
            this.label13.TabIndex = 34;
            this.label13.Text = "Minor Lines:";
            this.label13.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new Point(3, 53);
            this.label11.Name = "label11";
            this.label11.Size = new Size(119, 23);
            this.label11.TabIndex = 33;
            this.label11.Text = "Major Lines:";
            this.label11.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lineMajor
            // 
            this.lineMajor.BackColor = SystemColors.Window;
            this.lineMajor.BorderStyle = BorderStyle.Fixed3D;
            this.lineMajor.Location = new Point(128, 53);
            this.lineMajor.Margin = new Padding(5, 6, 5, 6);
            this.lineMajor.Name = "lineMajor";
            this.lineMajor.Size = new Size(107, 23);
            this.lineMajor.TabIndex = 32;
            // 
            // grpFillColor
            // 
            this.grpFillColor.Controls.Add(this.chkReverseColor);
            this.grpFillColor.Controls.Add(this.chkColorFill);
            this.grpFillColor.Controls.Add(this.btnColorBarSettings);
            this.grpFillColor.Location = new Point(313, 14);
            this.grpFillColor.Margin = new Padding(3, 4, 3, 4);
            this.grpFillColor.Name = "grpFillColor";
            this.grpFillColor.Padding = new Padding(3, 4, 3, 4);
            this.grpFillColor.Size = new Size(260, 81);
            this.grpFillColor.TabIndex = 17;
            this.grpFillColor.TabStop = false;
            this.grpFillColor.Text = "Contour Color Fill Options";
            // 
            // btnColorBarSettings
            // 
            this.btnColorBarSettings.Location = new Point(155, 18);
            this.btnColorBarSettings.Margin = new Padding(3, 4, 3, 4);
            this.btnColorBarSettings.Name = "btnColorBarSettings";
            this.btnColorBarSettings.Size = new Size(95, 50);
            this.btnColorBarSettings.TabIndex = 18;
            this.btnColorBarSettings.Text = "Color Bar Settings";
            this.btnColorBarSettings.UseVisualStyleBackColor = true;
            this.btnColorBarSettings.Click += new EventHandler(this.btnColorBarSettings_Click);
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
            this.grpLabels.Location = new Point(14, 14);
            this.grpLabels.Margin = new Padding(3, 4, 3, 4);
            this.grpLabels.Name = "grpLabels";
            this.grpLabels.Padding = new Padding(3, 4, 3, 4);
            this.grpLabels.Size = new Size(285, 210);
            this.grpLabels.TabIndex = 0;
            this.grpLabels.TabStop = false;
            this.grpLabels.Text = "Contour Labels";
            this.grpLabels.Enter += new EventHandler(this.groupLabels_Enter);
            // 
            // label14
            // 
            this.label14.Location = new Point(40, 105);
            this.label14.Name = "label14";
            this.label14.Size = new Size(83, 23);
            this.label14.TabIndex = 51;
            this.label14.Text = "Align:";
            this.label14.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtLabelSpacing
            // 
            this.txtLabelSpacing.Location = new Point(132, 47);
            this.txtLabelSpacing.Margin = new Padding(3, 4, 3, 4);
            this.txtLabelSpacing.Name = "txtLabelSpacing";
            this.txtLabelSpacing.Size = new Size(65, 23);
            this.txtLabelSpacing.TabIndex = 50;
            this.txtLabelSpacing.TextChanged += new EventHandler(this.txtLabelSpacing_TextChanged);
            // 
            // chkLabelWithMinor
            // 
            this.chkLabelWithMinor.AutoSize = true;
            this.chkLabelWithMinor.CheckAlign = ContentAlignment.MiddleRight;
            this.chkLabelWithMinor.Location = new Point(147, 22);
            this.chkLabelWithMinor.Margin = new Padding(3, 4, 3, 4);
            this.chkLabelWithMinor.Name = "chkLabelWithMinor";
            this.chkLabelWithMinor.RightToLeft = RightToLeft.Yes;
            this.chkLabelWithMinor.Size = new Size(110, 19);
            this.chkLabelWithMinor.TabIndex = 49;
            this.chkLabelWithMinor.Text = "Minor Contours";
            this.chkLabelWithMinor.TextAlign = ContentAlignment.MiddleCenter;
            this.chkLabelWithMinor.UseVisualStyleBackColor = true;
            this.chkLabelWithMinor.CheckedChanged += new EventHandler(this.chkLabelWithMinor_CheckedChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(204, 51);
            this.label12.Name = "label12";
            this.label12.Size = new Size(49, 15);
            this.label12.TabIndex = 48;
            this.label12.Text = "(inches)";
            // 
            // grpLabelPrecision
            // 
            this.grpLabelPrecision.Controls.Add(this.label10);
            this.grpLabelPrecision.Controls.Add(this.rdbLabelFixed);
            this.grpLabelPrecision.Controls.Add(this.rdbLabelFloat);
            this.grpLabelPrecision.Controls.Add(this.nudLabelPrec);
            this.grpLabelPrecision.Location = new Point(7, 133);
            this.grpLabelPrecision.Margin = new Padding(3, 4, 3, 4);
            this.grpLabelPrecision.Name = "grpLabelPrecision";
            this.grpLabelPrecision.Padding = new Padding(3, 4, 3, 4);
            this.grpLabelPrecision.Size = new Size(271, 64);
            this.grpLabelPrecision.TabIndex = 21;
            this.grpLabelPrecision.TabStop = false;
            this.grpLabelPrecision.Text = "Label Precision";
            // 
            // label10
            // 
            this.label10.Location = new Point(152, 24);
            this.label10.Name = "label10";
            this.label10.Size = new Size(56, 23);
            this.label10.TabIndex = 49;
            this.label10.Text = "Prec.:";
            this.label10.TextAlign = ContentAlignment.MiddleRight;
            // 
            // rdbLabelFixed
            // 
            this.rdbLabelFixed.AutoSize = true;
            this.rdbLabelFixed.Checked = true;
            this.rdbLabelFixed.Location = new Point(81, 26);
            this.rdbLabelFixed.Margin = new Padding(3, 4, 3, 4);
            this.rdbLabelFixed.Name = "rdbLabelFixed";
            this.rdbLabelFixed.Size = new Size(53, 19);
            this.rdbLabelFixed.TabIndex = 48;
            this.rdbLabelFixed.TabStop = true;
            this.rdbLabelFixed.Text = "Fixed";
            this.rdbLabelFixed.UseVisualStyleBackColor = true;
            // 
            // rdbLabelFloat
            // 
            this.rdbLabelFloat.AutoSize = true;
            this.rdbLabelFloat.Location = new Point(14, 26);
            this.rdbLabelFloat.Margin = new Padding(3, 4, 3, 4);
            this.rdbLabelFloat.Name = "rdbLabelFloat";
            this.rdbLabelFloat.Size = new Size(51, 19);
            this.rdbLabelFloat.TabIndex = 47;
            this.rdbLabelFloat.Text = "Float";
            this.rdbLabelFloat.UseVisualStyleBackColor = true;
            // 
            // nudLabelPrec
            // 
            this.nudLabelPrec.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.nudLabelPrec.Location = new Point(212, 26);
            this.nudLabelPrec.Margin = new Padding(3, 4, 3, 4);
            this.nudLabelPrec.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.nudLabelPrec.Name = "nudLabelPrec";
            this.nudLabelPrec.Size = new Size(51, 20);
            this.nudLabelPrec.TabIndex = 46;
            this.nudLabelPrec.TextAlign = HorizontalAlignment.Center;
            this.nudLabelPrec.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // btnLabelFont
            // 
            this.btnLabelFont.Location = new Point(205, 75);
            this.btnLabelFont.Margin = new Padding(3, 4, 3, 4);
            this.btnLabelFont.Name = "btnLabelFont";
            this.btnLabelFont.Size = new Size(64, 26);
            this.btnLabelFont.TabIndex = 20;
            this.btnLabelFont.Text = "Font";
            this.btnLabelFont.UseVisualStyleBackColor = true;
            this.btnLabelFont.Click += new EventHandler(this.btnLabelFont_Click);
            // 
            // label9
            // 
            this.label9.Location = new Point(58, 77);
            this.label9.Name = "label9";
            this.label9.Size = new Size(70, 23);
            this.label9.TabIndex = 19;
            this.label9.Text = "Format:";
            this.label9.TextAlign = ContentAlignment.MiddleRight;
            this.label9.Click += new EventHandler(this.label9_Click);
            // 
            // txtLabelFormat
            // 
            this.txtLabelFormat.Enabled = false;
            this.txtLabelFormat.Location = new Point(132, 77);
            this.txtLabelFormat.Margin = new Padding(3, 4, 3, 4);
            this.txtLabelFormat.Name = "txtLabelFormat";
            this.txtLabelFormat.Size = new Size(66, 23);
            this.txtLabelFormat.TabIndex = 18;
            this.txtLabelFormat.Text = "Sample";
            this.txtLabelFormat.TextChanged += new EventHandler(this.txtLabelFormat_TextChanged);
            // 
            // label8
            // 
            this.label8.Location = new Point(14, 49);
            this.label8.Name = "label8";
            this.label8.Size = new Size(112, 23);
            this.label8.TabIndex = 16;
            this.label8.Text = "Label Spacing:";
            this.label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // frmContour
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(611, 324);
            this.Controls.Add(this.tabControlCoutour);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmContour";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Contour Settings";
            this.Load += new EventHandler(this.frm_Contour_Load);
            this.grpDataRange.ResumeLayout(false);
            this.grpDataRange.PerformLayout();
            this.grpContourLevels.ResumeLayout(false);
            this.grpContourLevels.PerformLayout();
            ((ISupportInitialize)this.nudNumberContours).EndInit();
            this.tabControlCoutour.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.grpLines.ResumeLayout(false);
            this.grpLines.PerformLayout();
            this.grpFillColor.ResumeLayout(false);
            this.grpFillColor.PerformLayout();
            this.grpLabels.ResumeLayout(false);
            this.grpLabels.PerformLayout();
            this.grpLabelPrecision.ResumeLayout(false);
            this.grpLabelPrecision.PerformLayout();
            ((ISupportInitialize)this.nudLabelPrec).EndInit();
            this.ResumeLayout(false);
        }
    }
}
