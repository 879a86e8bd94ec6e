/*
 * Edits one chart axis on a working copy and writes it back only when asked. LoadAxis copies the
 * axis, fills the controls through Values2Form with isLoading set so the change handlers leave it
 * alone, then sets enabled states, layout and height. While the user edits, the handlers keep the
 * tick intervals in m_major and m_minor in step with the range, and the m_writingInterval flag
 * keeps code-written interval text from counting as typing. CommitToBuffer writes the controls
 * back through Form2Values, plus Form2DateParams for a date axis, and CommitTo copies that buffer
 * into a target axis. Stored values are in model units, while the boxes show display units.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX
{
    public partial class ucChartAxisSettings : UserControl
    {
        // Gap left under the tallest group box when the control asks its host to size it.
        private const int Gap = 5;

        /// <summary>
        /// Starts true; LoadAxis sets it to true when there is no chart and to the chart's ShowGrid
        /// otherwise, writing the field directly and then calling ApplyGridLineState itself.
        /// </summary>
        private bool m_chartShowsGrid = true;

        // The working copy of the axis being edited.
        private ChartAxis m_axis;
        /// <summary>
        /// The tick intervals as the form holds them between edits. ScaleValue2Form seeds them from
        /// the axis, the handlers replace them, and Form2Values writes them back onto the axis as
        /// its last step.
        /// </summary>
        private double m_major;
        private double m_minor;
        /// <summary>
        /// The full-size label and title fonts. The Format and title boxes preview them at 8
        /// points, so these fields are what Form2Values and the dialogs use. titlefont is null
        /// until Values2Form has run.
        /// </summary>
        private System.Drawing.Font lablefont;
        private System.Drawing.Font titlefont;

        // Set while the form is being filled, so the change handlers leave the axis alone.
        private bool isLoading;

        public ucChartAxisSettings()
        {
            InitializeComponent();

            // Restates the DropDownList style and enables the date-format box, which
            // InitializeComponent leaves disabled. ApplyDateFormatState later sets the box's
            // enabled state from the Auto format checkbox.
            cboFormatList.DropDownStyle = ComboBoxStyle.DropDownList;
            txtDateFormat.Enabled = true;

            // Both values are taken right after InitializeComponent, before any layout code
            // changes the caption or moves the button. Being readonly, they can only be set here.
            m_gridGroupCaption = grpGridLineOpt.Text;
            m_fontButtonLeft = btnLabelFont.Left;

            SetToolTips();
        }

        // Re-acts to whether the chart has a grid - see ChartShowsGrid.
        private void ApplyGridLineState()
        {
            // Only Enabled changes, so the per-axis Checked values and line styles survive while
            // the chart grid is off and are still written back by Form2Values.
            chkShowMajorGridLine.Enabled = m_chartShowsGrid;
            chkShowMinorGridLine.Enabled = m_chartShowsGrid;
            lineMajor.Enabled = m_chartShowsGrid;
            lineMinor.Enabled = m_chartShowsGrid;

            // The caption is built from the captured one each time, so repeated calls give "… -
            // chart grid off" once, not repeatedly.
            grpGridLineOpt.Text = m_chartShowsGrid
                ? m_gridGroupCaption
                : m_gridGroupCaption + " - chart grid off";

            // An empty tip removes the explanation again once the chart grid is back on.
            toolTip1.SetToolTip(grpGridLineOpt, m_chartShowsGrid
                ? ""
                : "Grid lines are turned off for the whole chart. Tick Show Grid Lines on the General "
                + "tab of Chart Options to draw them.");
        }

        // Whether the chart draws grid lines at all; the per-axis grid-line controls follow it.
        public bool ChartShowsGrid
        {
            get { return m_chartShowsGrid; }
            set
            {
                // Skips re-applying when nothing changed. LoadAxis bypasses this setter and calls
                // ApplyGridLineState directly, so a load always refreshes the controls.
                if (m_chartShowsGrid == value)
                    return;

                m_chartShowsGrid = value;
                ApplyGridLineState();
            }
        }

        // The caption of the grid-lines group box as designed, captured once so the "chart grid off"
        // wording does not stack every time it is re-applied.
        private readonly string m_gridGroupCaption;

        // Where the label-font button sits beside the Format box. The date-axis layout
        // borrows its space, and has to put it back.
        private readonly int m_fontButtonLeft;

        // The height the control needs to show its group boxes.
        public int ContentHeight { get; private set; }

        /// <summary>
        /// Raised by UpdateContentHeight, and only when the required height differs from the last
        /// one reported.
        /// </summary>
        public event EventHandler ContentHeightChanged;

        /// <summary>
        /// Tips set once at construction. The tip on the Format/Labels caption is not here, because
        /// LabelRowCaption changes it with the axis type.
        /// </summary>
        private void SetToolTips()
        {
            toolTip1.SetToolTip(chkAxisVisible, "Show/Hide Axis");
            toolTip1.SetToolTip(chkAxisAuto, "Auto setting scale for axis including min, max, major interval and minor interval.");
            toolTip1.SetToolTip(chkLabelAuto, "Auto setting lable precision.");
            toolTip1.SetToolTip(chkZoomEffect, "Zooming effect in axis");
            toolTip1.SetToolTip(chkAxisReverse, "Reverse axis values");
            toolTip1.SetToolTip(btnTitleOption, "Change the font of axis title");
            toolTip1.SetToolTip(btnUnitConvert, "Change the display unit on the value axis");
            toolTip1.SetToolTip(btnLabelFont, "The style and font of the labels");
            toolTip1.SetToolTip(chkShowTickOut, "Draw the tick marks outside the plot area");
            toolTip1.SetToolTip(lineAxis, "Change line style");
            toolTip1.SetToolTip(lineMajor, "Change line style");
            toolTip1.SetToolTip(lineMinor, "Change line style");
            toolTip1.SetToolTip(lineTick, "Change line style");
            toolTip1.SetToolTip(cbxAxisType, "Axis Type");
            toolTip1.SetToolTip(chkAxisMajor, "Set auto major interval");
            toolTip1.SetToolTip(chkAxisMinor, "Set auto minor interval");
            toolTip1.SetToolTip(txtAxisOrigin, "Value at the lower-left corner of the plot. Leave blank to use Min. On a log axis it must be greater than zero, or Min is used.");
            toolTip1.SetToolTip(txtFormat, "Number format of values. Double click to change the format. Press F2 for more details");
        }

        #region Embedded use

        // The chart whose axis is being edited. Null when the control is showing nothing.
        private EVRALIXChart m_chart;

        // The form hosting this control owns the dialogs it opens.
        private Form Host
        {
            // FindForm returns null while the control is not on a form. txtFormat_KeyDown checks
            // for that before opening help.
            get { return FindForm(); }
        }

        /// <summary>
        /// The working copy, not the axis passed to LoadAxis. Null until the first successful
        /// LoadAxis.
        /// </summary>
        public ChartAxis EditedAxis
        {
            get { return m_axis; }
        }

        // Puts an axis on the form. Called when a TOC entry is chosen, so it has to forget
        // everything the previous axis left.
        public void LoadAxis(EVRALIXChart parent, ChartAxis axis, bool preserveTitleText = false)
        {
            // A null axis returns at once, so the form keeps showing the previous axis and its
            // working copy.
            if (axis == null)
                return;

            // The chart is kept for its DateBase, which turns date-picker values into axis offsets
            // in days, and for its grid setting.
            m_chart = parent;
            m_chartShowsGrid = parent == null || parent.ShowGrid;

            // A working copy, so cancelling changes nothing.
            m_axis = new ChartAxis(parent, axis.Type, axis.Visible);
            // SetProperties and then SetValues fill the fresh copy. CommitTo makes the same two
            // calls in the other direction.
            m_axis.SetProperties(axis, true, false, false);
            m_axis.SetValues(axis);

            // The previous flag is saved and restored, not just cleared, so a load made while
            // isLoading is already set does not switch the guard off for the outer caller.
            bool wasLoading = isLoading;
            isLoading = true;

            // Otherwise the ValueChanged handlers fired while the axis is still being read back
            // rewrite the values as the form stands right now - with the old axis type.
            m_axis.Inprogress = true;
            // The finally block puts both flags back even if filling the form throws, otherwise
            // every later handler would stay silenced.
            try
            {
                Values2Form(preserveTitleText);
            }
            finally
            {
                m_axis.Inprogress = false;
                isLoading = wasLoading;
            }

            // These run after isLoading is cleared and read the controls just filled, so enabled
            // states match the loaded axis.
            ApplyAutoScaleState();
            ApplyLabelAutoState();
            ApplyDateFormatState();
            ApplyGridLineState();

            UpdateContentHeight();
        }

        // Writes the form into the working copy of the axis and returns it.
        public ChartAxis CommitToBuffer()
        {
            // Null until an axis has been loaded; CommitTo treats that as nothing to write.
            if (m_axis == null)
                return null;

            // Form2Values runs first because it sets AxisType from the combo box, and the date
            // check below must see the type the user picked.
            Form2Values();

            if (m_axis.AxisType == TransformationType.DateTime)
                Form2DateParams();

            return m_axis;
        }

        // Writes the form into the given axis.
        public void CommitTo(ChartAxis target)
        {
            if (target == null || CommitToBuffer() == null)
                return;

            // Copies the committed buffer into the caller's axis with the same calls LoadAxis used
            // to build the copy.
            target.SetProperties(m_axis, true, false, false);
            target.SetValues(m_axis);
        }

        // Values arrive in the model's own units; the boxes show them in the display units.
        private double ToDisplayUnits(double modelValue)
        {
            // With no model units the value is shown unchanged.
            if (m_axis.ModelUnits == null)
                return modelValue;

            return m_axis.ModelUnits.ConvertTo(modelValue, m_axis.DisplayUnits);
        }

        private double FromDisplayUnits(string text)
        {
            // Text that does not parse falls back to the 0 passed to ParseDblSafe. It is converted
            // back only when both unit objects exist, otherwise the typed number is used as is.
            double displayed = Parse.ParseDblSafe(text, 0);

            if (m_axis.ModelUnits == null || m_axis.DisplayUnits == null)
                return displayed;

            return m_axis.ModelUnits.ConvertFrom(displayed, m_axis.DisplayUnits);
        }

        // How one linear step in model units shows on the axis, in display units.
        private static double IntervalFactor(Units modelUnits, Units displayUnits)
        {
            // The ratio of the two unit scales, or 1 when either unit is missing or the display
            // scale is zero, which avoids dividing by zero. Example: model scale 1 and display
            // scale 0.001 give 1000.
            if (modelUnits == null || displayUnits == null || displayUnits.Scale == 0)
                return 1;

            return modelUnits.Scale / displayUnits.Scale;
        }

        // Set while code writes an interval box, so its TextChanged handler does not treat
        // the write as the user's typing.
        private bool m_writingInterval;

        /// <summary>
        /// The previous flag value is restored rather than cleared, so nested writes, such as the
        /// minor box written from the major box's handler, keep the guard up.
        /// </summary>
        private void SetIntervalText(TextBox box, double value)
        {
            bool previous = m_writingInterval;
            m_writingInterval = true;

            // "g7" turns 0.30000000000000004 into "0.3". The finally block drops the guard even if
            // a TextChanged handler throws.
            try
            {
                // Seven significant figures, so a unit round trip does not show as noise.
                box.Text = value.ToString("g7");
            }
            finally
            {
                m_writingInterval = previous;
            }
        }

        // Chooses a major interval - and a minor one half of it - for the given range.
        private void UpdateMajor_Minor(
            double Min,
            double Max,
            bool AutoMajor,
            bool AutoMinor,
            ref double m_major,
            ref double m_minor)
        {
            // The bounds are sorted first, so a range typed backwards still works. Equal bounds,
            // including two unparsable boxes that both read as 0, return with both intervals and
            // boxes unchanged.
            double tmin = Min < Max ? Min : Max;
            double tmax = Max > Min ? Max : Min;
            if (tmin == tmax) return;

            if (AutoMajor)
            {
                double minVal = tmin;
                double maxVal = tmax;
                // AutoInterval gets copies of the bounds by ref, so any adjustment it makes stays
                // out of the caller's values. The auto-scale checkbox is passed as its third
                // argument. The ref parameters shadow the fields of the same names, and every
                // caller passes those fields.
                m_major = m_axis.AutoInterval(ref minVal, ref maxVal, chkAxisAuto.Checked);

                SetIntervalText(txtAxisMajor, m_major);
            }

            if (AutoMinor)
            {
                // The minor tick lands on half the major tick.
                m_minor = m_major / 2;
                // The minor interval is half of m_major, which is the freshly chosen value when
                // AutoMajor is set and the caller's current major otherwise. Example: major 10
                // gives minor 5.
                SetIntervalText(txtAxisMinor, m_minor);
            }
        }

        // Puts the scale fields in the units they are edited in. Shared by Values2Form and the
        // units exchange in btnUnitConvert_Click - the stored values are in the model's own units
        // and only change when the user edits them.
        private void ScaleValue2Form()
        {
            // With auto scale on, the boxes show the range the chart is viewing (MinView/MaxView);
            // otherwise they show the stored manual range.
            bool auto = m_axis.AutoScale;
            double baseMin = auto ? m_axis.MinView : m_axis.MinVal;
            double baseMax = auto ? m_axis.MaxView : m_axis.MaxVal;

            // Full precision, so the range is not rounded on every unit switch.
            txtAxisMin.Text = ToDisplayUnits(baseMin).ToString("g11");
            // "g11" keeps enough digits that converting to display units and back does not drift.
            txtAxisMax.Text = ToDisplayUnits(baseMax).ToString("g11");
            // The stored intervals are loaded first, and UpdateMajor_Minor then replaces only the
            // ones marked auto, working from the range in display units.
            m_major = m_axis.MajorInterval;
            m_minor = m_axis.MinorInterval;
            UpdateMajor_Minor(
                ToDisplayUnits(baseMin),
                ToDisplayUnits(baseMax),
                m_axis.AutoMajor, m_axis.AutoMinor,
                ref m_major, ref m_minor);

            // The origin box is blank for a NaN origin and under auto scale. Form2Values reads a
            // blank box back as NaN.
            txtAxisOrigin.Text = (double.IsNaN(m_axis.OriginVal) || auto)
                ? ""
                : ToDisplayUnits(m_axis.OriginVal).ToString("g11");

            // Writes both boxes again so manual intervals, which UpdateMajor_Minor leaves alone,
            // are shown too. Going through SetIntervalText keeps the TextChanged handlers from
            // unticking the auto checkboxes.
            SetIntervalText(txtAxisMajor, m_major);
            SetIntervalText(txtAxisMinor, m_minor);
        }

        // Reads the axis into the controls. Called from LoadAxis while the value events
        // are switched off.
        private void Values2Form(bool preserveTitleText)
        {
            // With preserveTitleText set, whatever is already in the title box stays, and
            // Form2Values later writes that text onto the axis.
            if (!preserveTitleText)
                txtAxisTitle.Text = m_axis.Title.Text;

            titlefont = m_axis.Title.Font;
            // The title box shows the title font's face and style at 8 points so it fits the box;
            // the real size stays in titlefont.
            txtAxisTitle.Font = new System.Drawing.Font(m_axis.Title.Font.Name,
                8, m_axis.Title.Font.Style);
            txtAxisTitle.ForeColor = m_axis.Title.Color;
            // An opaque version of the title fill colour is shown when filling is on and the
            // colour is not Transparent; otherwise the box is white.
            txtAxisTitle.BackColor = m_axis.Title.BgColor != Color.Transparent && m_axis.Title.IsFillBgColor ? Color.FromArgb(255, m_axis.Title.BgColor) : Color.White;
            chkAxisVisible.Checked = m_axis.Visible;

            chkAxisAuto.Checked = m_axis.AutoScale;
            chkLabelAuto.Checked = m_axis.AutoPrecision;
            chkAxisReverse.Checked = m_axis.Reverse;
            chkZoomEffect.Checked = m_axis.Zoomable;
            chkShowTickOut.Checked = m_axis.ShowTickOut;
            chkShowMajorGridLine.Checked = m_axis.ShowMajorGridLine;
            chkShowMinorGridLine.Checked = m_axis.ShowMinorGridLine;

            // Under auto scale both interval checkboxes are ticked whatever AutoMinor and
            // AutoMajor say, the same rule chkAxisAuto_CheckedChanged applies.
            if (m_axis.AutoScale)
            {
                chkAxisMinor.Checked = true;
                chkAxisMajor.Checked = true;
            }
            else
            {
                chkAxisMinor.Checked = m_axis.AutoMinor;
                chkAxisMajor.Checked = m_axis.AutoMajor;
            }
            // On a date axis whose model units are not in the time category, the axis's Units
            // array is replaced by a pair of day units. This changes the working copy during the
            // load.
            if (m_axis.ModelUnits != null && m_axis.ModelUnits.Category != UnitCategory.Time && m_axis.AxisType == TransformationType.DateTime)
                m_axis.Units = new Units[]
                    {
                        new UnitTimeDay(),
                        new UnitTimeDay()
                    };
            // The display-units button is hidden on date axes; cbxAxisType_SelectedIndexChanged
            // applies the same rule.
            btnUnitConvert.Visible = m_axis.AxisType != TransformationType.DateTime;

            // The cast relies on TransformationType values matching the combo's item positions
            // (Linear, Logarithmic, Date Time). SelectedIndexChanged fires only when the index
            // actually changes, so ApplyAxisTypeLayout is also called directly to lay out a reload
            // of the same type.
            cbxAxisType.SelectedIndex = (int)m_axis.AxisType;
            ApplyAxisTypeLayout();

            txtFormat.Text = m_axis.Format;
            lablefont = m_axis.Font;
            // Same 8-point preview as the title box; the real label font is kept in lablefont.
            txtFormat.Font = new System.Drawing.Font(m_axis.Font.Name,
                8, m_axis.Font.Style);
            txtFormat.ForeColor = m_axis.Color;
            lineAxis.SetLine(m_axis.AxisLine);
            lineMajor.SetLine(m_axis.MajorLines);
            lineMinor.SetLine(m_axis.MinorLines);
            lineTick.SetLine(m_axis.TickLines);

            // The scale values are filled last, after the layout for the axis type is in place.
            ScaleValue2Form();
        }

        // Reads the controls back onto the axis.
        private void Form2Values()
        {
            m_axis.Title.Text = txtAxisTitle.Text;
            // Rebuilt from titlefont in points. titlefont holds the full-size font, not the
            // 8-point preview on the box.
            m_axis.Title.Font = new System.Drawing.Font(
                titlefont.Name,
                titlefont.Size,
                titlefont.Style,
                System.Drawing.GraphicsUnit.Point);
            m_axis.Title.Color = txtAxisTitle.ForeColor;
            // Compared before Visible is overwritten on the next line; done afterwards, the two
            // would always match and IsVisibleUserSet would never be set.
            if (chkAxisVisible.Checked != m_axis.Visible)
                m_axis.IsVisibleUserSet = true;

            m_axis.Visible = chkAxisVisible.Checked;
            m_axis.AutoScale = chkAxisAuto.Checked;
            m_axis.AutoMinor = chkAxisMinor.Checked;
            m_axis.AutoMajor = chkAxisMajor.Checked;
            m_axis.AutoPrecision = chkLabelAuto.Checked;
            m_axis.Reverse = chkAxisReverse.Checked;
            m_axis.Zoomable = chkZoomEffect.Checked;
            m_axis.ShowTickOut = chkShowTickOut.Checked;
            m_axis.ShowMajorGridLine = chkShowMajorGridLine.Checked;
            m_axis.ShowMinorGridLine = chkShowMinorGridLine.Checked;

            // The type is taken from the combo box before the branch below, so a type changed by
            // the user decides which range source is read.
            m_axis.AxisType = (TransformationType)cbxAxisType.SelectedIndex;

            // A date axis takes its range from the two date pickers (see Form2DateParams);
            // the boxes behind them are not read.
            double val;
            // Min and max go through FromDisplayUnits, so unparsable text becomes 0.
            if (m_axis.AxisType != TransformationType.DateTime)
            {
                // In the display units the boxes show, converted back to the model's units.
                m_axis.MinVal = FromDisplayUnits(txtAxisMin.Text);
                m_axis.MaxVal = FromDisplayUnits(txtAxisMax.Text);
                double origin;
                // A blank or unparsable origin becomes NaN. Otherwise it is converted back from
                // display units when both unit objects exist.
                if (!double.TryParse(txtAxisOrigin.Text, out origin))
                    m_axis.OriginVal = double.NaN;
                else if (m_axis.ModelUnits != null && m_axis.DisplayUnits != null)
                    m_axis.OriginVal = m_axis.ModelUnits.ConvertFrom(origin, m_axis.DisplayUnits);
                else
                    m_axis.OriginVal = origin;
            }

            // Manual intervals are read from their boxes. If a box does not parse, m_major or
            // m_minor keeps the value last set by the handlers, and auto intervals keep their
            // derived values.
            if (!m_axis.AutoMajor && double.TryParse(txtAxisMajor.Text, out val))
            {
                m_major = val;
            }
            if (!m_axis.AutoMinor && double.TryParse(txtAxisMinor.Text, out val))
            {
                m_minor = val;
            }

            m_axis.Font = lablefont;
            m_axis.Format = txtFormat.Text;
            m_axis.Color = txtFormat.ForeColor;
            // Each line control's pen goes through UpdatePen on the axis before it is stored.
            m_axis.AxisLine = m_axis.UpdatePen(lineAxis.Pen);
            m_axis.MajorLines = m_axis.UpdatePen(lineMajor.Pen);
            m_axis.MinorLines = m_axis.UpdatePen(lineMinor.Pen);
            m_axis.TickLines = m_axis.UpdatePen(lineTick.Pen);

            // The intervals are written last, from the fields the form has been updating.
            m_axis.MajorInterval = m_major;
            m_axis.MinorInterval = m_minor;
        }


        private void Form2DateParams()
        {
            // The one format box fills both date-format properties.
            m_axis.DateAxis.FormatDateTime = txtDateFormat.Text;
            m_axis.DateAxis.TextFormatDateTime = txtDateFormat.Text;
            m_axis.DateAxis.AutoFormat = chkAutoFormat.Checked;

            // A manual range is typed as dates, and the min/max the chart uses are measured
            // off its date base - so work them back out of the pickers rather than the
            // boxes they shadow.
            if (!m_axis.AutoScale && m_chart != null)
            {
                // OADate values count days, so each bound becomes an offset in days from the
                // chart's date base. Example: a picker a day and a half after DateBase gives
                // MinVal 1.5.
                double origin = m_chart.DateBase.ToOADate();

                m_axis.MinVal = dtpDateMin.Value.ToOADate() - origin;
                m_axis.MaxVal = dtpDateMax.Value.ToOADate() - origin;
            }

            // GetTicks copies the tick radio buttons, minor checkboxes, label position and
            // frequency onto DateAxis.
            GetTicks();
        }
        #endregion

        private void ApplyAxisTypeLayout()
        {
            if (m_axis.AxisType == TransformationType.DateTime)
                InitForm_DateAxis();
            else
            {
                InitForm_JulianAxis();

                // Called after InitForm_JulianAxis, which has just shown the interval controls, so
                // a logarithmic axis can hide them again.
                ShowLogarithmicControl();
            }

            // Date layout shows the tick group boxes, so the height the host needs changes with
            // the type.
            UpdateContentHeight();
        }

        private void InitForm_DateAxis()
        {
            // The date pickers take the numeric boxes' place on the form.
            dtpDateMin.Visible = true;
            dtpDateMax.Visible = true;
            txtAxisMin.Visible = false;
            txtAxisMax.Visible = false;
            txtAxisMinor.Visible = false;
            txtAxisMajor.Visible = false;
            chkAxisMajor.Visible = false;
            chkAxisMinor.Visible = false;
            label9.Visible = false;
            label8.Visible = false;
            // The pickers take the positions of the numeric boxes they replace.
            dtpDateMin.Location = txtAxisMin.Location;
            dtpDateMax.Location = txtAxisMax.Location;

            // On a date axis the number format row is hidden, and its place is taken by the
            // tick-label font button.
            txtFormat.Visible = false;
            btnNumberFormat.Visible = false;
            chkLabelAuto.Visible = false;
            // The font button moves to where the Format box sits. InitForm_JulianAxis moves it
            // back to m_fontButtonLeft.
            LabelRowCaption("Labels:", "The font of the tick labels", txtFormat.Location.X);

            grbMajor.Visible = true;
            grbMinor.Visible = true;
            btnSetTicks.Visible = true;
            // The format list and pickers are reloaded each time the date layout is applied.
            Fill_Date_Formats();
        }

        private void InitForm_JulianAxis()
        {
            txtAxisMin.Visible = true;
            txtAxisMax.Visible = true;
            txtAxisMinor.Visible = true;
            txtAxisMajor.Visible = true;
            chkAxisMajor.Visible = true;
            chkAxisMinor.Visible = true;
            label9.Visible = true;
            label8.Visible = true;
            txtFormat.Visible = true;
            btnNumberFormat.Visible = true;
            chkLabelAuto.Visible = true;
            // The font button goes back to its position as designed, beside the number-format
            // controls.
            LabelRowCaption("Format:", "Number format of values. Press F2 for more details", m_fontButtonLeft);

            dtpDateMin.Visible = false;
            dtpDateMax.Visible = false;

            grbMajor.Visible = false;
            grbMinor.Visible = false;
            btnSetTicks.Visible = false;
        }

        private void LabelRowCaption(string caption, string tip, int buttonLeft)
        {
            label13.Text = caption;
            label13.Visible = true;
            toolTip1.SetToolTip(label13, tip);
            btnLabelFont.Left = buttonLeft;
        }

        #region Helper

        private void ShowLogarithmicControl()
        {
            // The interval boxes, their labels and Auto checkboxes are hidden only on a
            // logarithmic axis. This is not called for date axes, whose layout hides them itself.
            bool visible = m_axis.AxisType != TransformationType.Logarithmic;

            txtAxisMinor.Visible = visible;
            txtAxisMajor.Visible = visible;
            label8.Visible = visible;
            label9.Visible = visible;
            chkAxisMajor.Visible = visible;
            chkAxisMinor.Visible = visible;
        }

        private void UpdateContentHeight()
        {
            // Worked with the designed sizes: both top group boxes end at 264, so a numeric axis
            // needs 269. On a date axis the Major Ticks box ends at 437, which gives 442.
            int height = Math.Max(grbAxisScaling.Bottom, grpFormatting.Bottom);
            if (m_axis != null && m_axis.AxisType == TransformationType.DateTime)
            {
                height = Math.Max(height, grbMajor.Bottom);
                height = Math.Max(height, grbMinor.Bottom);
                height = Math.Max(height, btnSetTicks.Bottom);
            }

            var required = height + Gap;
            // Nothing is resized or raised when the height is unchanged, so repeated layout calls
            // do not make the host re-layout.
            if (required == ContentHeight)
                return;

            ContentHeight = required;
            Height = required;
            ContentHeightChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ApplyAutoScaleState()
        {
            bool auto = chkAxisAuto.Checked;
            bool dateAxis = m_axis != null && m_axis.AxisType == TransformationType.DateTime;

            txtAxisMin.Enabled = !auto;
            txtAxisMax.Enabled = !auto;
            dtpDateMin.Enabled = !auto;
            dtpDateMax.Enabled = !auto;
            // The origin box is editable only for a manual range on a non-date axis.
            txtAxisOrigin.Enabled = !auto && !dateAxis;
        }

        private void ApplyLabelAutoState()
        {
            // With automatic label precision the Format box is disabled, though the format dialog
            // can still untick the checkbox.
            txtFormat.Enabled = !chkLabelAuto.Checked;
        }

        private void ApplyDateFormatState()
        {
            // Automatic date formatting disables the format list, the format box, the label
            // frequency and every major-tick radio button.
            bool manual = !chkAutoFormat.Checked;

            cboFormatList.Enabled = manual;
            txtDateFormat.Enabled = manual;
            txtFreq.Enabled = manual;
            rdbMajorMin.Enabled = manual;
            rdbMajorD.Enabled = manual;
            rdbMajorH.Enabled = manual;
            rdbMajorM.Enabled = manual;
            rdbMajorW.Enabled = manual;
            rdbMajorY.Enabled = manual;
        }

        private void Fill_Date_Formats()
        {
            try
            {
                // The list's items become key/value pairs from DateTimeHelpers; SetTicks and
                // cboFormatList_SelectedIndexChanged both expect that type. Binding can fire
                // SelectedIndexChanged, which SetTicks' later write of txtDateFormat overrides.
                cboFormatList.DataSource = new BindingSource(DateTimeHelpers.GetDateFormats(), null);
                cboFormatList.ValueMember = "Key";
                cboFormatList.DisplayMember = "Value";

                if (m_chart != null)
                {
                    // A DateBase in year 1, as an unset DateTime has, becomes today's date at
                    // midnight. The write goes to the chart itself, not the working copy.
                    if (m_chart.DateBase.Year == 1)
                    {
                        m_chart.DateBase = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    }
                    // NaN bounds leave the pickers at whatever they showed before.
                    if (!double.IsNaN(m_axis.MinVal))
                    {
                        dtpDateMin.Value = m_chart.DateBase.AddDays(m_axis.MinVal);
                    }
                    if (!double.IsNaN(m_axis.MaxVal))
                    {
                        dtpDateMax.Value = m_chart.DateBase.AddDays(m_axis.MaxVal);
                    }
                }

                // The handler this fires returns during a load; when the user switches the type,
                // it writes the same value back onto DateAxis.
                chkAutoFormat.Checked = m_axis.DateAxis.AutoFormat;
                SetTicks();

            }
            catch (Exception ex)
            {
                // Errors are reported to Sentry and swallowed, so the date controls may be left
                // partly filled.
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        private void SetTicks()
        {
            // A TicksMajor value with no matching radio button leaves the radio buttons as they
            // were.
            if (m_axis.DateAxis.TicksMajor == DateTickType.Hourly)
                rdbMajorH.Checked = true;
            else if (m_axis.DateAxis.TicksMajor == DateTickType.Daily)
                rdbMajorD.Checked = true;
            else if (m_axis.DateAxis.TicksMajor == DateTickType.Weekly)
                rdbMajorW.Checked = true;
            else if (m_axis.DateAxis.TicksMajor == DateTickType.Monthly)
                rdbMajorM.Checked = true;
            else if (m_axis.DateAxis.TicksMajor == DateTickType.Yearly)
                rdbMajorY.Checked = true;
            else if (m_axis.DateAxis.TicksMajor == DateTickType.Minute)
                rdbMajorMin.Checked = true;

            chkMinorSecond.Checked = m_axis.DateAxis.SecondTick;
            chkMinorMin.Checked = m_axis.DateAxis.MinuteTick;
            chkMinorH.Checked = m_axis.DateAxis.HourlyTick;
            chkMinorD.Checked = m_axis.DateAxis.DailyTick;
            chkMinorW.Checked = m_axis.DateAxis.WeeklyTick;
            chkMinorM.Checked = m_axis.DateAxis.MonthlyTick;
            chkMinorY.Checked = m_axis.DateAxis.YearlyTick;
            chkPosTickLabels.Checked = m_axis.DateAxis.ShowPosTickLabels;

            txtFreq.Text = m_axis.DateAxis.Frequency.ToString();
            // The stored format is shown first, so it survives when it matches no list entry.
            txtDateFormat.Text = m_axis.DateAxis.FormatDateTime;

            try
            {
                
                // FirstOrDefault on a KeyValuePair gives a pair with a null Key when nothing
                // matches, hence the null check below.
                var selectedItem = cboFormatList.Items.OfType<KeyValuePair<string, string>>().ToList().FirstOrDefault(i => i.Key == m_axis.DateAxis.FormatDateTime);

                if (selectedItem.Key != null && selectedItem.Value != null)
                {
                    // Selecting the item fires cboFormatList_SelectedIndexChanged, which writes
                    // the same key into the format box.
                    cboFormatList.SelectedIndex = cboFormatList.Items.IndexOf(selectedItem);
                    txtDateFormat.Text = selectedItem.Key;
                }
                else
                {
                    // No match clears the list selection but keeps the stored format text in the
                    // box.
                    cboFormatList.SelectedIndex = -1;
                }

            }
            catch (Exception ex) { Sentry.SentrySdk.CaptureException(ex); }


        }

        private void GetTicks()
        {
            // If no radio button is checked, TicksMajor keeps its current value.
            if (rdbMajorH.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Hourly;
            }
            else if (rdbMajorD.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Daily;
            }
            else if (rdbMajorW.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Weekly;
            }
            else if (rdbMajorM.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Monthly;
            }
            else if (rdbMajorY.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Yearly;
            }
            else if (rdbMajorMin.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Minute;
            }

            m_axis.DateAxis.SecondTick = chkMinorSecond.Checked;
            m_axis.DateAxis.MinuteTick = chkMinorMin.Checked;
            m_axis.DateAxis.HourlyTick = chkMinorH.Checked;
            m_axis.DateAxis.DailyTick = chkMinorD.Checked;
            m_axis.DateAxis.WeeklyTick = chkMinorW.Checked;
            m_axis.DateAxis.MonthlyTick = chkMinorM.Checked;
            m_axis.DateAxis.YearlyTick = chkMinorY.Checked;
            m_axis.DateAxis.ShowPosTickLabels = chkPosTickLabels.Checked;
            // Text that does not parse keeps the current frequency, which is passed as the
            // fallback.
            m_axis.DateAxis.Frequency = Parse.ParseInt(txtFreq.Text, m_axis.DateAxis.Frequency);
        }
        #endregion
        #region Events

        private void cbxAxisType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_axis == null)
                return;

            // A date axis needs time units.
            if (m_axis.ModelUnits != null && m_axis.ModelUnits.Category != UnitCategory.Time && cbxAxisType.SelectedIndex == 2)
            {
                // Switching to a date axis is refused for non-time model units. Setting index 0
                // re-enters this handler, which runs fully for Linear before this outer call
                // carries on with index 0.
                MessageBox.Show("Invalid Axis Type!");
                cbxAxisType.SelectedIndex = 0;
            }

            // The working copy's type changes at once, so the layout and enabled-state calls below
            // read the new type.
            m_axis.AxisType = (TransformationType)cbxAxisType.SelectedIndex;
            btnUnitConvert.Visible = m_axis.AxisType != TransformationType.DateTime;
            ApplyAxisTypeLayout();
            ApplyAutoScaleState();

            // A user switch to a date axis runs the Set Ticks button's work: ticks from
            // SetGeoTicks, AutoScale off on the copy, and the tick controls refreshed.
            if (m_axis.AxisType == TransformationType.DateTime && !isLoading)
            {
                btnSetTicks_Click(sender, e);
            }
        }

        private void chkAxisAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoading || m_axis == null)
                return;

            // Written straight to the copy; Form2Values writes it again from the checkbox.
            m_axis.AutoScale = chkAxisAuto.Checked;

            if (chkAxisAuto.Checked)
            {
                // isLoading silences the two interval handlers while they are ticked, so the
                // intervals are worked out once, below, rather than from the old box text. The
                // flag is reset without try/finally.
                isLoading = true;
                chkAxisMinor.Checked = true;
                chkAxisMajor.Checked = true;    
                isLoading = false;
            }

            ApplyAutoScaleState();

            // One reading of the bounds for everything below.
            bool auto = chkAxisAuto.Checked;
            // Auto scale takes the range the chart is viewing; manual scale goes back to the
            // stored range.
            double minBase = auto ? m_axis.MinView : m_axis.MinVal;
            double maxBase = auto ? m_axis.MaxView : m_axis.MaxVal;

            if (m_axis.AxisType == TransformationType.DateTime)
            {
                // The pickers are moved only when auto scale is turned on and a chart supplies the
                // date base; turning it off leaves the dates the user sees.
                if (m_chart != null  && auto)
                {
                    dtpDateMin.Value = m_chart.DateBase.AddDays(minBase);
                    dtpDateMax.Value = m_chart.DateBase.AddDays(maxBase);
                }
            }
            else
            {
                // Writing these boxes fires their TextChanged handlers, which only validate.
                txtAxisMin.Text = ToDisplayUnits(minBase).ToString("g11");
                txtAxisMax.Text = ToDisplayUnits(maxBase).ToString("g11");

                // Turning the auto scale on clears the origin. An empty origin is NaN on the axis.
                if (auto)
                {
                    txtAxisOrigin.Text = "";
                }
            }

            // The interval checkboxes decide which intervals are re-derived.
            UpdateMajor_Minor(ToDisplayUnits(minBase), ToDisplayUnits(maxBase),
                chkAxisMajor.Checked, chkAxisMinor.Checked, ref m_major, ref m_minor);
        }

        private void chkAxisMajor_CheckedChanged(object sender, EventArgs e)
        {
            // The range is read from the boxes in display units; unparsable text counts as 0, and
            // equal bounds leave the intervals alone.
            if (isLoading || m_axis == null)
                return;

            // Ticking it re-derives the interval from the range already on the form.
            if (chkAxisMajor.Checked)
            {
                // chkAxisMinor.Checked is passed through, so an auto minor interval follows the
                // new major one.
                UpdateMajor_Minor(
                    Parse.ParseDblSafe(txtAxisMin.Text, 0),
                    Parse.ParseDblSafe(txtAxisMax.Text, 0),
                    true, chkAxisMinor.Checked,
                    ref m_major, ref m_minor);
            }
            else if (chkAxisAuto.Checked)
            {
                // With the tick choosing taken away the auto scale has to let go too.
                chkAxisAuto.Checked = false;
            }
        }

        private void chkAxisMinor_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoading || m_axis == null)
                return;

            if (chkAxisMinor.Checked)
            {
                // The major interval is not re-derived; the minor one becomes half the current
                // m_major. Example: m_major 4 gives minor 2.
                UpdateMajor_Minor(
                    Parse.ParseDblSafe(txtAxisMin.Text, 0),
                    Parse.ParseDblSafe(txtAxisMax.Text, 0),
                    false, true,
                    ref m_major, ref m_minor);
            }
            else if (chkAxisAuto.Checked)
            {
                // Setting this fires chkAxisAuto_CheckedChanged, which turns AutoScale off on the
                // copy and rewrites the bounds from the stored range.
                chkAxisAuto.Checked = false;
            }
        }

        // Both boxes must read or false is returned; a bad entry is shown in the error provider.
        private bool TryReadBounds(out double min, out double max)
        {
            // An out parameter must be assigned before the early return below.
            max = 0;

            bool ok = double.TryParse(txtAxisMin.Text, out min);
            // An empty string clears the box's error indicator.
            errorProvider1.SetError(txtAxisMin, ok ? "" : "Invalid value!");
            if (!ok)
                return false;

            // Max is checked only when Min reads, so with a bad Min the Max box's indicator is
            // left as it was.
            ok = double.TryParse(txtAxisMax.Text, out max);
            errorProvider1.SetError(txtAxisMax, ok ? "" : "Invalid value!");
            return ok;
        }

        // Typing into the boxes only validates them. The intervals follow in CommitBounds,
        // when the box is left or the user presses Enter.
        private void txtAxisMin_TextChanged(object sender, EventArgs e)
        {
            if (isLoading || m_axis == null)
                return;

            // The bounds are discarded; only the error indicators matter here.
            double unused1, unused2;
            TryReadBounds(out unused1, out unused2);
        }

        private void txtAxisMax_TextChanged(object sender, EventArgs e)
        {
            // Same as the Min box: nothing is committed until the box is left.
            txtAxisMin_TextChanged(sender, e);
        }

        private void CommitBounds()
        {
            if (isLoading || m_axis == null)
                return;

            double min, max;
            // Bounds that do not parse leave the intervals and their boxes as they are.
            if (!TryReadBounds(out min, out max))
                return;

            UpdateMajor_Minor(
                min, max,
                chkAxisMajor.Checked, chkAxisMinor.Checked,
                ref m_major, ref m_minor);
        }

        private void txtAxisBound_Leave(object sender, EventArgs e)
        {
            CommitBounds();
        }

        private void txtAxisBound_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
                return;

            // Stops the Enter key press from going on to the text box after the bounds are
            // committed.
            e.SuppressKeyPress = true;
            CommitBounds();
        }

        #endregion

        #region Event Handlers

        private void txtAxisMajor_TextChanged(object sender, EventArgs e)
        {
            // isLoading covers form filling and m_writingInterval covers code writing an interval,
            // so only real typing gets past.
            if (isLoading || m_writingInterval)
                return;

            // A value typed in is no longer the one AutoInterval picked, and leaving the
            // checkbox on would push it back at the next range change.
            if (chkAxisMajor.Checked)
            {
                // Unticking fires chkAxisMajor_CheckedChanged, which also turns off auto scale if
                // it is on.
                chkAxisMajor.Checked = false;
            }

            double val;
            // Unparsable, zero or negative text stops here; m_major keeps its last value, but the
            // Auto box has already been unticked.
            if (!double.TryParse(txtAxisMajor.Text, out val) || val <= 0)
                return;

            m_major = val;

            // An auto minor interval follows the typed major. Example: typing 20 sets minor 10,
            // written via SetIntervalText so the minor box keeps its Auto tick.
            if (chkAxisMinor.Checked)
            {
                m_minor = val / 2;
                SetIntervalText(txtAxisMinor, m_minor);
            }
        }

        private void txtAxisMinor_TextChanged(object sender, EventArgs e)
        {
            if (isLoading || m_writingInterval)
                return;

            // As with the major box, a typed minor interval turns its Auto checkbox off.
            if (chkAxisMinor.Checked)
            {
                chkAxisMinor.Checked = false;
            }

            double val;
            // Only a positive, parsable value replaces m_minor; anything else keeps the previous
            // one.
            if (double.TryParse(txtAxisMinor.Text, out val) && val > 0)
            {
                m_minor = val;
            }
        }

        #region axis title
        private void btnTitleOption_Click(object sender, EventArgs e)
        {
            if (m_axis == null) return;

            // The typed text goes onto the Title first, so the dialog starts from it; the dialog
            // is handed the axis's Title object itself.
            m_axis.Title.Text = txtAxisTitle.Text;
            frmChartTitle f = new frmChartTitle(m_axis.Title);
            Utilities.SetControlCenter(Host, f);
            var result = f.ShowDialog(Host);
            if (result == DialogResult.OK)
            {
                // After OK the form is refreshed from that Title object; on cancel only the text
                // copied above has reached it.
                titlefont = m_axis.Title.Font;
                txtAxisTitle.Font = new System.Drawing.Font(m_axis.Title.Font.Name,
                8, m_axis.Title.Font.Style);
                txtAxisTitle.Text = m_axis.Title.Text;
                txtAxisTitle.ForeColor = m_axis.Title.Color;
                txtAxisTitle.BackColor = m_axis.Title.BgColor != Color.Transparent && m_axis.Title.IsFillBgColor ? Color.FromArgb(255, m_axis.Title.BgColor) : Color.White;
            }

        }
        #endregion

        #region Units
        private void btnLabelFont_Click(object sender, EventArgs e)
        {
            FontDialog f = new FontDialog();
            // The dialog starts from the current full-size label font.
            f.Font = lablefont;
            var result = f.ShowDialog(Host);
            if (result == DialogResult.OK)
            {
                // Only the stored label font and the 8-point preview change here; the axis gets
                // the font in Form2Values.
                lablefont = f.Font;
                txtFormat.Font = new System.Drawing.Font(f.Font.Name,
                    8, f.Font.Style);
            }
        }

        private void btnUnitConvert_Click(object sender, EventArgs e)
        {
            if (m_axis == null)
                return;

            // The dialog receives the current model and display units; the trailing true is its
            // own option.
            frmDisplayUnits f = new frmDisplayUnits(m_axis.ModelUnits, m_axis.DisplayUnits, true);
            Utilities.SetControlCenter(Host, f);
            if (f.ShowDialog(Host) != DialogResult.OK)
            {
                return;
            }

            // The intervals are carried over by what the change of units does to them.
            double oldFactor = IntervalFactor(m_axis.ModelUnits, m_axis.DisplayUnits);

            // Display units other than the model units are Custom (the display slot); the same
            // pair counts as SI (the model slot).
            m_axis.UnitSystem = f.OutputUnit != f.InputUnit ? UnitSystem.Custom : UnitSystem.SI;
            // Display units are set before model units, and the factor is then worked out again
            // from the new pair.
            m_axis.DisplayUnits = f.OutputUnit;
            m_axis.ModelUnits = f.InputUnit;

            double newFactor = IntervalFactor(m_axis.ModelUnits, m_axis.DisplayUnits);
            // Example: old factor 1 (display units equal to model units), new display scale 0.001
            // against model scale 1 gives 1000, so both intervals are multiplied by 1000.
            double ratio = oldFactor != 0 ? newFactor / oldFactor : 1;

            // A zero, negative, NaN or infinite ratio, or a ratio of exactly 1, leaves the
            // intervals alone.
            if (ratio > 0 && !double.IsInfinity(ratio) && ratio != 1)
            {
                bool inprogress = m_axis.Inprogress;
                // Inprogress is raised while both intervals change and then restored to its
                // earlier value, not just cleared.
                m_axis.Inprogress = true;

                try
                {
                    m_axis.MajorInterval *= ratio;
                    m_axis.MinorInterval *= ratio;
                }
                finally
                {
                    m_axis.Inprogress = inprogress;
                }
            }

            // Lets the axis pick up the new units.
            m_axis.UpdateAxis();

            // Boxes are rewritten under isLoading so their handlers neither untick the Auto boxes
            // nor revalidate. ScaleValue2Form re-reads the intervals from the axis, so an interval
            // typed but not yet committed is replaced.
            bool wasLoading = isLoading;
            isLoading = true;
            try
            {
                ScaleValue2Form();
            }
            finally
            {
                isLoading = wasLoading;
            }
        }
        #endregion

        private void chkLabelAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoading || m_axis == null)
                return;

            // Written to the copy at once, then Format is enabled or disabled to match.
            m_axis.AutoPrecision = chkLabelAuto.Checked;
            ApplyLabelAutoState();
        }
        #endregion

        #region Date axis
        private void chkAutoFormat_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoading || m_axis == null)
                return;

            // Stored on the copy at once, then the manual date-format controls are enabled or
            // disabled to match.
            m_axis.DateAxis.AutoFormat = chkAutoFormat.Checked;
            ApplyDateFormatState();
        }

        private void cboFormatList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a key/value item copies its key into the format box; no selection leaves the
            // box as it is. There is no isLoading guard, so this also runs while lists are filled.
            if (cboFormatList.SelectedItem is KeyValuePair<string, string> selectedItem)
                txtDateFormat.Text = selectedItem.Key;
        }

        private void btnSetTicks_Click(object sender, EventArgs e)
        {
            if (m_axis == null)
                return;

            // The axis chooses date ticks for its range, manual scaling is switched on, and
            // SetTicks then shows the chosen ticks on the form.
            m_axis.SetGeoTicks();

            m_axis.AutoScale = false;
            //Setting labels at the positive tick
            m_axis.DateAxis.ShowPosTickLabels = chkPosTickLabels.Checked;
            SetTicks();
        }
        #endregion

        private void txtFormat_DoubleClick(object sender, EventArgs e)
        {
            // Also runs for the "..." button beside the Format box.
            frmNumFormat f = new frmNumFormat(txtFormat.Text);
            Utilities.SetControlCenter(Host, f);
            if (f.ShowDialog(Host) == DialogResult.OK)
            {
                // The new format unticks automatic precision unless only N and F were swapped.
                // Example: "N2" to "F2" keeps it, "F2" to "F3" unticks it; the checkbox handler
                // then disables the box.
                if (!DiffersOnlyByGrouping(txtFormat.Text, f.Format))
                    chkLabelAuto.Checked = false;

                txtFormat.Text = f.Format;
            }

        }

        private void txtFormat_Leave(object sender, EventArgs e)
        {
            if (m_axis == null)
                return;


            // An invalid or blank format is rejected and focus goes back to the box, so the axis
            // keeps its previous format.
            if (!ValidFormat(txtFormat.Text) || string.IsNullOrWhiteSpace(txtFormat.Text))
            {
                MessageBox.Show($"Format '{txtFormat.Text}' is invalid", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtFormat.Focus();
                return;
            }

            // The format is stored before the test below, so a format that then fails the test is
            // already on the copy.
            m_axis.Format = txtFormat.Text;

            try
            {
                // Formats MinVal with the new format and parses the result back; an exception from
                // either is shown to the user. The result is not used.
                var testLabel = m_axis.MinVal.ToString(m_axis.Format);
                double test = Parse.ParseDblSafe(testLabel, 0);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
                txtFormat.Focus();
                return;
            }
        }

        private void txtFormat_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 opens the help page, but only when the control sits on a form to own it.
            if (e.KeyCode == Keys.F2 && Host != null)
            { frmReport.ShowShortcutKeys(Host, "HelpTimeSeriesFormat.htm", "Help"); }
        }

        private static bool ValidFormat(string format)
        {
            try
            {
                double d = 0;

                // Formats zero and checks the text parses as a number. Example: "F2" gives "0.00",
                // which parses. ToString throws on an unrecognised format letter, which the catch
                // turns into false.
                if (!double.TryParse(d.ToString(format), out _))
                    return false;

                // A format that is a bare integer just prints itself back.
                return !int.TryParse(format, out _);
            }
            catch (Exception)
            {
                // A format that formats zero as a bare integer prints itself back, for example "5"
                // gives "5", so it is refused.
                return false;
            }
        }

        // True when two number formats differ only by the grouped "N" against the plain "F"
        // base letter.
        private static bool DiffersOnlyByGrouping(string before, string after)
        {
            // An empty format on either side counts as a real change, so the caller unticks
            // automatic precision.
            if (string.IsNullOrEmpty(before) || string.IsNullOrEmpty(after))
                return false;

            // Compared ignoring case. Identical formats also match, so choosing the same format
            // again keeps automatic precision.
            return string.Equals(WithoutGrouping(before), WithoutGrouping(after),
                StringComparison.OrdinalIgnoreCase);
        }

        private static string WithoutGrouping(string format)
        {
            // Only a leading N or n is replaced by F, for example "N0" becomes "F0"; "#,##0" is
            // unchanged. Indexing the first character needs a non-empty string, which the caller
            // checks.
            return format[0] == 'N' || format[0] == 'n'
                ? "F" + format.Substring(1)
                : format;
        }
    }
}
