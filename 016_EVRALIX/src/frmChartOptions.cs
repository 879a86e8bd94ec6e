/*
 * Edits a chart's titles, grid and box settings, legend and four axes in a dialog that works on a
 * copy of the chart and writes it back when OK is pressed. InitChart keeps the caller's chart in
 * m_chart_org, copies its settings into a new working chart m_chart, and builds m_axis as a
 * scratch axis for the one axis shown in the Axes tab. Switching the axis radio buttons saves the
 * form into the working chart's axis with Form2Axis, then loads the next axis through m_axis with
 * Axis2Form. btnOK_Click copies the working axes, and then the shown axis from the form, into
 * m_chart_org; for a MultiChart it also copies them into every chart of its list. Date axis limits
 * are held as days counted from the chart's DateBase.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EE;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX
{
    public class frmChartOptions : frmBase
    {
        /// <summary>
        /// The caller's chart itself, not a clone. btnOK_Click writes the edits into it, and
        /// btnAxisOption_Click hands it to frmDateAxis.
        /// </summary>
        private EVRALIXChart m_chart_org = null;
        /// <summary>
        /// Scratch axis for whichever axis is shown in the Axes tab. radioButton1_CheckedChanged
        /// replaces it with a new object on each switch, and chkAxisAuto_CheckedChanged points it
        /// at the working chart's own axis, so the object it names depends on which of these ran
        /// last.
        /// </summary>
        private ChartAxis m_axis = null;
        /// <summary>
        /// Set only by the MultiChart constructor. When it is not null, btnOK_Click copies the
        /// result into every chart in its list, and btnTitleOpt_Click opens a dialog on it.
        /// </summary>
        private MultiChart m_mtcharts = null;
        /// <summary>
        /// Working copy filled by InitChart. The title and legend dialogs and the axis switches
        /// edit this chart, and its axes hold the saved state of each axis the user has left.
        /// </summary>
        private EVRALIXChart m_chart = null;
        public ChartAxis m_axis_org = null;
        protected ChartTitle m_maintitle = null;
        protected ChartTitle m_subtitle = null;

        /// <summary>
        /// Gives callers the current m_axis, which after the dialog is whichever object the last
        /// axis switch or Auto Scale toggle left there.
        /// </summary>
        public ChartAxis EditedAxis
        {
            get { return m_axis; }
            set { m_axis = value; }
        }

        /// <summary>
        /// Height of the window frame outside the client area. InitChart replaces the starting 45
        /// with the measured value, and both layout methods add it so that the form height covers
        /// the title bar.
        /// </summary>
        private int hei_title = 45;
        /// <summary>
        /// Pixel spacing; the layout methods add five of these, 25 px, below the visible group.
        /// </summary>
        private int gap = 5;

        /// <summary>
        /// InitChart must run before InitForm. InitForm reads m_chart, and the control changes it
        /// makes fire handlers that read m_axis.
        /// </summary>
        public frmChartOptions(EVRALIXChart chart)
        {
            InitializeComponent();
            this.toolTip1.SetToolTip(this.btnLegenOpt, "Legend Options");
            InitChart(chart);
            InitForm();
            SetToolTips();
        }

        /// <summary>
        /// Prepares the date-axis controls from m_axis: binds the predefined format list, shows the
        /// limits as date-times, and loads the line styles and tick options. Any exception is
        /// reported to Sentry and swallowed, so a failure part way leaves the remaining controls
        /// unset.
        /// </summary>
        private void Fill_Date_Formats()
        {
            try
            {
                // The list is bound as key/value pairs. Key is the format pattern written to
                // txtDateFormat, and Value is the text shown in the drop-down.
                this.cboFormatList.DataSource = new BindingSource(Common.SystemHelpers.DateTimeHelpers.GetDateFormats(), null);
                this.cboFormatList.ValueMember = "Key";
                this.cboFormatList.DisplayMember = "Value";

                // Year 1 is the DateTime default, meaning DateBase was never set, so today's date
                // at midnight becomes the base before any limits are turned into dates.
                if (m_chart.DateBase.Year == 1)
                    m_chart.DateBase = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                // MinVal and MaxVal are day offsets from DateBase: a MinVal of 1.5 shows as
                // DateBase plus one day and twelve hours. A NaN limit leaves the picker at its
                // current value.
                if (!double.IsNaN(m_axis.MinVal))
                    this.dtpDateMin.Value = m_chart.DateBase.AddDays(m_axis.MinVal);
                if (!double.IsNaN(m_axis.MaxVal))
                    this.dtpDateMax.Value = m_chart.DateBase.AddDays(m_axis.MaxVal);
                // The text boxes use the same pattern that dtpDateMin_ValueChanged writes and that
                // Form2DateParams parses back with DateTime.Parse.
                this.txtDateMin.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMin.Value);
                this.txtDateMax.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMax.Value);
                this.chkAxisVisible.Checked = m_axis.Visible;
                this.chkAxisAuto.Checked = m_axis.AutoScale;
                this.chkAxisReverse.Checked = m_axis.Reverse;
                this.chkZoomEffect.Checked = m_axis.Zoomable;

                this.txtFormat.Text = m_axis.Format;
                this.txtFormat.Font = m_axis.Font;
                lineAxis.SetLine(m_axis.AxisLine, m_axis.Visible);
                lineMajor.SetLine(m_axis.MajorLines, m_axis.Visible);
                lineMinor.SetLine(m_axis.MinorLines, m_axis.Visible);
                lineTick.SetLine(m_axis.TickLines, m_axis.Visible);
                this.chkAutoFormat.Checked = m_axis.DateAxis.AutoFormat;
                SetTicks();
            }
            catch(Exception ex) { Sentry.SentrySdk.CaptureException(ex); }
        }

        /// <summary>
        /// Copies the date tick controls into m_axis.DateAxis, the reverse of SetTicks. The major
        /// tick type comes from the first checked radio button in the chain, and if none is checked
        /// it keeps its old value. Each minor tick flag is written from its check box.
        /// </summary>
        private void GetTicks()
        {
            if (this.rdbMajorH.Checked)
                m_axis.DateAxis.TicksMajor = DateTickType.Hourly;
            else if (this.rdbMajorD.Checked)
                m_axis.DateAxis.TicksMajor = DateTickType.Daily;
            else if (this.rdbMajorW.Checked)
                m_axis.DateAxis.TicksMajor = DateTickType.Weekly;
            else if (this.rdbMajorM.Checked)
               m_axis.DateAxis.TicksMajor = DateTickType.Monthly;
            else if (this.rdbMajorY.Checked)
               m_axis.DateAxis.TicksMajor = DateTickType.Yearly;
            else if (this.rdbMajorMin.Checked)
                m_axis.DateAxis.TicksMajor = DateTickType.MinuteTick;
            m_axis.DateAxis.SecondTick = this.chkMinorSecond.Checked;
            m_axis.DateAxis.MinuteTick = this.chkMinorMin.Checked;
            m_axis.DateAxis.HourlyTick = this.chkMinorH.Checked;
            m_axis.DateAxis.DailyTick = this.chkMinorD.Checked;
            m_axis.DateAxis.WeeklyTick = this.chkMinorW.Checked;
            m_axis.DateAxis.MonthlyTick = this.chkMinorM.Checked;
            m_axis.DateAxis.YearlyTick = this.chkMinorY.Checked;
            m_axis.DateAxis.ShowPosTickLabels = this.chkPosTickLabels.Checked;
            m_axis.DateAxis.Frequency = Utilities.ParseInt(txtFreq.Text, m_axis.DateAxis.Frequency);

        }

        /// <summary>
        /// Loads m_axis.DateAxis into the tick controls, then tries to select the predefined format
        /// whose key equals FormatDateTime. Errors in the selection step are ignored, which leaves
        /// txtDateFormat showing the raw FormatDateTime.
        /// </summary>
        private void SetTicks()
        {
            // Checking one radio button clears the others in grbMajor. A tick type not listed here
            // leaves the buttons as they were.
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
            else if (m_axis.DateAxis.TicksMajor == DateTickType.MinuteTick)
                rdbMajorMin.Checked = true;
            this.chkMinorSecond.Checked = m_axis.DateAxis.SecondTick;
            this.chkMinorMin.Checked = m_axis.DateAxis.MinuteTick;
            this.chkMinorH.Checked = m_axis.DateAxis.HourlyTick;
            this.chkMinorD.Checked = m_axis.DateAxis.DailyTick;
            this.chkMinorW.Checked = m_axis.DateAxis.WeeklyTick;
            this.chkMinorM.Checked = m_axis.DateAxis.MonthlyTick;
            this.chkMinorY.Checked = m_axis.DateAxis.YearlyTick;
            this.chkPosTickLabels.Checked = m_axis.DateAxis.ShowPosTickLabels;
            this.txtFreq.Text =m_axis.DateAxis.Frequency.ToString();
            this.txtDateFormat.Text = m_axis.DateAxis.FormatDateTime;
            // Set Combo Box

            try
            {
                #pragma warning disable CS8605 // Unboxing a possibly null value.
                // OfType keeps only the string pairs that Fill_Date_Formats bound. When no key
                // matches, FirstOrDefault yields a default pair whose Key and Value are null.
                KeyValuePair<string, string> selectedPair = cboFormatList.Items.OfType<KeyValuePair<string, string>>()
                                                            .ToList()
                                                            .FirstOrDefault(i => i.Key == m_axis.DateAxis.FormatDateTime);
                #pragma warning restore CS8605 // Unboxing a possibly null value.

                // The null test tells a real match apart from the default pair, so an unmatched
                // format leaves the combo selection alone.
                if(selectedPair.Key !=null && selectedPair.Value!=null)
                {
                    // Changing SelectedIndex also runs cboFormatList_SelectedIndexChanged, which
                    // writes the same key into txtDateFormat.
                    cboFormatList.SelectedIndex = cboFormatList.Items.IndexOf(selectedPair);
                    var keyValue = (KeyValuePair<string, string>)cboFormatList.SelectedItem;
                    this.txtDateFormat.Text = keyValue.Key;
                }

            } catch { }
        }

        /// <summary>
        /// Builds the working state. m_chart receives the source chart's date base, grid, box,
        /// titles, legend, chart type, and the properties and values of all four axes. m_axis
        /// starts as a copy of the left axis, which is the axis the form shows first.
        /// </summary>
        private void InitChart(EVRALIXChart chart)
        {
            // The caller's object itself is kept, and btnOK_Click writes into it.
            m_chart_org = chart; //save a copy for apply button.

            m_chart = new EVRALIXChart();
            // The scratch axis is constructed against the source chart and docked left, then takes
            // the left axis's properties.
            m_axis = new ChartAxis(chart, DockStyle.Left, true); //create an axis copy. Prepare for editing.
            //temp axis for transferring values.
            m_axis.SetProperties(chart.LeftAxis, true, false, false);

            m_chart.DateBase = chart.DateBase;
            m_chart.ShowGrid = chart.ShowGrid;
            m_chart.ShowBox = chart.ShowBox;
            m_chart.BoxLines = chart.BoxLines;
            m_chart.MainTitle.Text = chart.MainTitle.Text;
            m_chart.SubTitle.Text = chart.SubTitle.Text;
            m_chart.MainTitle.SetProperties(chart.MainTitle, true, false);
            m_chart.SubTitle.SetProperties(chart.SubTitle, true, false);
            m_chart.Legend.SetProperties(chart.Legend, true, false);

            m_chart.BottomAxis.SetProperties(chart.BottomAxis, true, false, false);
            m_chart.LeftAxis.SetProperties(chart.LeftAxis, true, false, false);
            m_chart.RightAxis.SetProperties(chart.RightAxis, true, false, false);
            m_chart.TopAxis.SetProperties(chart.TopAxis, true, false, false);

            m_chart.LeftAxis.SetValues(chart.LeftAxis);
            m_chart.LeftAxis.SetValues(chart.LeftAxis);
            m_chart.RightAxis.SetValues(chart.RightAxis);
            m_chart.BottomAxis.SetValues(chart.BottomAxis);
            m_chart.TopAxis.SetValues(chart.TopAxis);

            // ChartType is passed on to the legend dialog in btnLegenOpt_Click.
            m_chart.ChartType = chart.ChartType;

            this.cboFormatList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.txtDateFormat.Enabled = true;

            // Frame height is the window height minus the client height; for example, a 566 px
            // window with a 527 px client area gives 39.
            hei_title = this.Height - this.ClientRectangle.Height;
        }

        /// <summary>
        /// Adds tooltips through a second ToolTip object, separate from toolTip1 set in the
        /// designer.
        /// </summary>
        private void SetToolTips()
        {
            ToolTip tip = new ToolTip();
            tip.SetToolTip(chkShowGridLine, "Show/Hide Axis");
            tip.SetToolTip(chkAxisAuto, "Auto setting scale for axis including min, max, major interval and minor interval.");
            tip.SetToolTip(chkLabelAuto, "Auto setting lable precision.");
            tip.SetToolTip(chkZoomEffect, "Zooming effect in axis");
            tip.SetToolTip(chkAxisReverse, "Reverse axis values");
            tip.SetToolTip(btnAxisFont, "Change the font of axis title");
            tip.SetToolTip(btnUnitConvert, "Change the display unit on the value axis");
            tip.SetToolTip(btnLabelFont, "Change the font of values text in axis");
            // SetToolTip on the same control replaces the earlier text, so btnLabelFont keeps this
            // second text.
            tip.SetToolTip(btnLabelFont, "The style and font of the labels");
            tip.SetToolTip(lineAxis, "Change line style");
            tip.SetToolTip(lineMajor, "Change line style");
            tip.SetToolTip(lineMinor, "Change line style");
            tip.SetToolTip(lineTick, "Change line style");
            tip.SetToolTip(chkAxisMajor, "Set auto major interval");
            tip.SetToolTip(chkAxisMinor, "Set auto minor interval");
            tip.SetToolTip(btnLegenOpt, "Options for the legend");
            tip.SetToolTip(chkshowgrd, "Show grid line");
            tip.SetToolTip(label13, "Number format of values. Press F1 for more details");
            tip.SetToolTip(txtFormat, "Number format of values. Double click to change the format. Press F1 for more details");
        }

        /// <summary>
        /// Fills the General tab from m_chart and loads its left axis into the Axes tab, matching
        /// the Left Axis button checked in the designer. Does nothing when m_chart is null, which
        /// is the case the MultiChart constructor leaves when it has no chart list.
        /// </summary>
        private void InitForm()
        {
            if (this.m_chart != null)
            {
                boxline.SetLine(m_chart.BoxLines, true);
                txtMainTitle.Text = m_chart.MainTitle.Text;
                // Title text boxes show the title's font face and style at size 8, so large titles
                // still fit the box.
                txtMainTitle.Font = new Font(m_chart.MainTitle.Font.Name, 8, m_chart.MainTitle.Font.Style);
                txtMainTitle.ForeColor = m_chart.MainTitle.Color;
                // A background color is shown only when fill is on and the color is not
                // transparent, and it is forced opaque with alpha 255; otherwise the box is white.
                if (m_chart.MainTitle.BgColor != Color.Transparent && m_chart.MainTitle.IsFillBgColor)
                    txtMainTitle.BackColor = Color.FromArgb(255, m_chart.MainTitle.BgColor);
                else txtMainTitle.BackColor = Color.White;
                txtSubTitle.Text = m_chart.SubTitle.Text;
                txtSubTitle.Font = new Font(m_chart.SubTitle.Font.Name, 8, m_chart.SubTitle.Font.Style);
                txtSubTitle.ForeColor = m_chart.SubTitle.Color;
                if (m_chart.SubTitle.BgColor != Color.Transparent && m_chart.SubTitle.IsFillBgColor)
                    txtSubTitle.BackColor = Color.FromArgb(255, m_chart.SubTitle.BgColor);
                else txtSubTitle.BackColor = Color.White;
                chkshowgrd.Checked = m_chart.ShowGrid;
                chkShowBox.Checked = m_chart.ShowBox;
                // Loads m_chart.LeftAxis, not m_axis; both hold the same left-axis settings at
                // this point.
                Axis2Form(m_chart.LeftAxis);
            }
        }

        /// <summary>
        /// Writes the date-specific controls into m_axis, which Form2Axis then copies into the
        /// target axis.
        /// </summary>
        private void Form2DateParams()
        {
            if (this.m_axis != null)
            {
                this.m_axis.Title.Text = this.txtAxisTitle.Text;
                this.m_axis.Visible = this.chkAxisVisible.Checked;
                this.m_axis.AutoScale = this.chkAxisAuto.Checked;
                this.m_axis.Reverse = this.chkAxisReverse.Checked;

                this.m_axis.AxisLine = this.lineAxis.Pen;
                this.m_axis.MajorLines = this.lineMajor.Pen;
                this.m_axis.MinorLines = this.lineMinor.Pen;
                this.m_axis.TickLines = this.lineTick.Pen;
                this.m_axis.Zoomable = this.chkZoomEffect.Checked;

                this.m_axis.DateAxis.FormatDateTime = txtDateFormat.Text;
                this.m_axis.DateAxis.TextFormatDateTime = txtDateFormat.Text;
                this.m_axis.DateAxis.AutoFormat = chkAutoFormat.Checked;

                // Limits are read only when Auto Scale is off. Each is stored as days from
                // DateBase: a text one and a half days after DateBase gives an OADate difference
                // of 1.5. Text that DateTime.Parse rejects leaves that limit unchanged.
                if (!this.m_axis.AutoScale)
                {
                    try
                    { this.m_axis.MinVal = DateTime.Parse(this.txtDateMin.Text).ToOADate() - this.m_chart.DateBase.ToOADate(); }
                    catch { }
                    try
                    { this.m_axis.MaxVal = DateTime.Parse(this.txtDateMax.Text).ToOADate() - this.m_chart.DateBase.ToOADate(); }
                    catch { }
                }
                // Tick settings are read last, after the format and the limits.
                GetTicks();
            }
        }

        /// <summary>
        /// Edits the first chart of a MultiChart; btnOK_Click later copies the result into every
        /// chart in the list. Unlike the other constructor, it does not call SetToolTips.
        /// </summary>
        public frmChartOptions(MultiChart mtchart)
        {
            InitializeComponent();
            this.toolTip1.SetToolTip(this.btnLegenOpt, "Legend Options");

            m_mtcharts = mtchart;

            // With no chart list the constructor stops here, leaving m_chart, m_axis and
            // m_chart_org null.
            if (m_mtcharts.ListCharts == null) return;

            // The list must hold at least one chart, since index 0 is read.
            m_chart_org = m_mtcharts.ListCharts[0];
            // The Title Options button, hidden in the designer, is shown only for a MultiChart,
            // because btnTitleOpt_Click reads m_mtcharts.
            this.btnTitleOpt.Visible = true;
            InitChart(m_chart_org);
            InitForm();
        }

        /// <summary>
        /// Writes the Axes tab into the given axis. m_axis is brought up to date first and copied
        /// wholesale with SetProperties and SetValues. Individual form controls then override the
        /// copied fields, so the controls win wherever both set a value.
        /// </summary>
        private void Form2Axis(ChartAxis axis)
        {
            // The combo index is cast straight to TransformationType, so the item order Linear,
            // Logarithmic, Date Time must match the enum values; Axis2Form casts the other way.
            m_axis.AxisType = (TransformationType)this.cbxAxisType.SelectedIndex;

            // Date limits and ticks go into m_axis before the copy below, so that they reach the
            // target axis.
            if (m_axis.AxisType == TransformationType.DateTime)
                Form2DateParams();

            axis.SetProperties(m_axis, true, false, false);
            axis.SetValues(m_axis);
            axis.Title.SetProperties(m_axis.Title, true, false);
            axis.Title.Color = this.txtAxisTitle.ForeColor;
            axis.Title.Text = this.txtAxisTitle.Text;
            axis.Font = m_axis.Font;
            axis.Visible = chkAxisVisible.Checked;
            axis.AutoScale = this.chkAxisAuto.Checked;
            axis.Reverse = this.chkAxisReverse.Checked;
            axis.Zoomable = this.chkZoomEffect.Checked;
            axis.AutoMajor = this.chkAxisMajor.Checked;
            axis.AutoMinor = this.chkAxisMinor.Checked;
            axis.AutoPrecision = this.chkLabelAuto.Checked;

            // Both unit slots, index 0 and 1, are filled. An empty target slot first gets a
            // dimensionless unit, so GetUnits has an object to copy into; a null source slot is
            // skipped.
            if (axis.Units != null && axis.Units != null)
                for (int i = 0; i < 2; i++)
                {
                    if (axis.Units[i] == null)
                        axis.Units[i] = new UnitDimensionless();
                    if (m_axis.Units[i] != null)
                        axis.Units[i].GetUnits(m_axis.Units[i]);
                }

            axis.UnitSystem = axis.UnitSystem;

            // Numeric limits are read only for non-date axes; date limits already arrived through
            // m_axis.
            if (m_axis.AxisType != TransformationType.DateTime)
            {
                // TryParse leaves 0 on bad text, and that value stays only if the converted read
                // below throws.
                double result = 0;
                double.TryParse(txtAxisMin.Text, out result);
                axis.MinVal = result;
                double.TryParse(txtAxisMax.Text, out result);
                axis.MaxVal = result;
                // The text is in display units and is converted back to model units with
                // ModelUnits.ConvertFrom. Without model units, the number is stored as typed.
                try
                {
                    axis.MinVal = (axis.ModelUnits != null) ? axis.ModelUnits.ConvertFrom(Utilities.ParseDblSafe(txtAxisMin.Text), axis.DisplayUnits) : Utilities.ParseDblSafe(txtAxisMin.Text);
                }
                catch { }
                try
                {
                    axis.MaxVal = (axis.ModelUnits != null) ? axis.ModelUnits.ConvertFrom(Utilities.ParseDblSafe(txtAxisMax.Text), axis.DisplayUnits) : Utilities.ParseDblSafe(txtAxisMax.Text);
                }
                catch { }

                // Intervals are stored as typed, with no unit conversion.
                axis.MajorInterval = Utilities.ParseDblSafe(txtAxisMajor.Text);
                axis.MinorInterval = Utilities.ParseDblSafe(txtAxisMinor.Text);
            }
            axis.Format = txtFormat.Text;
            axis.Color = txtFormat.ForeColor;
            // Each pen from the line controls passes through the axis's UpdatePen before it is
            // stored.
            axis.AxisLine = axis.UpdatePen(lineAxis.Pen);
            axis.MajorLines = axis.UpdatePen(lineMajor.Pen);
            axis.MinorLines = axis.UpdatePen(lineMinor.Pen);
            axis.TickLines = axis.UpdatePen(lineTick.Pen);
            axis.ShowGridLine = chkShowGridLine.Checked;
        }

        /// <summary>
        /// Loads an axis into the axis tab. Text boxes show limits in display units at full
        /// precision (g11), and the title and label fonts are shown at size 8.
        /// </summary>
        private void Axis2Form(ChartAxis axis)
        {
            txtAxisTitle.Text = axis.Title.Text;
            txtAxisTitle.Font = new Font(axis.Title.Font.Name, 8, axis.Title.Font.Style);
            txtAxisTitle.ForeColor = axis.Title.Color;
            if (axis.Title.BgColor != Color.Transparent && axis.Title.IsFillBgColor)
                txtAxisTitle.BackColor = Color.FromArgb(255, axis.Title.BgColor);
            else txtAxisTitle.BackColor = Color.White;
            txtFormat.Text = axis.Format;
            txtFormat.Font = new Font(axis.Font.Name, 8, axis.Font.Style);
            txtFormat.ForeColor = axis.Color;
            chkAxisVisible.Checked = axis.Visible;
            chkShowGridLine.Checked = axis.ShowGridLine;
            // Setting Checked here can run chkAxisAuto_CheckedChanged, which points m_axis at the
            // working chart's axis for the checked radio button.
            chkAxisAuto.Checked = axis.AutoScale;
            chkLabelAuto.Checked = axis.AutoPrecision;
            chkAxisReverse.Checked = axis.Reverse;
            chkZoomEffect.Checked = axis.Zoomable;
            // With Auto Scale on, both interval Auto boxes are forced on and locked. Otherwise
            // they show the axis's own AutoMajor and AutoMinor and can be changed.
            this.chkAxisMinor.Enabled = !axis.AutoScale;
            this.chkAxisMajor.Enabled = !axis.AutoScale;
            if (axis.AutoScale)
            {
                chkAxisMinor.Checked = true;
                chkAxisMajor.Checked = true;
            }
            else
            {
                chkAxisMinor.Checked = axis.AutoMinor;
                chkAxisMajor.Checked = axis.AutoMajor;
            }
            // A date axis whose model units are not a time unit gets both slots replaced with day
            // units, which matches the day offsets that date limits use.
            if (axis.ModelUnits != null && axis.ModelUnits.Category != UnitCategory.Time && axis.AxisType == TransformationType.DateTime)
            {
                axis.Units = new Units[] { new UnitTimeDay(), new UnitTimeDay() };
            }
            this.btnUnitConvert.Visible = (axis.AxisType != TransformationType.DateTime);
            // Limits are converted from model to display units and written with g11, up to 11
            // significant digits, so they are not cut down to the axis label format.
            txtAxisMin.Text = (axis.ModelUnits != null) ? axis.ModelUnits.ConvertTo(axis.MinVal, axis.DisplayUnits).ToString("g11") : axis.MinVal.ToString("g11");
            txtAxisMax.Text = (axis.ModelUnits != null) ? axis.ModelUnits.ConvertTo(axis.MaxVal, axis.DisplayUnits).ToString("g11") : axis.MaxVal.ToString("g11");
            // Intervals use the axis label format instead, so they show at the same precision as
            // the labels.
            txtAxisMajor.Text = (axis.MajorInterval).ToString(axis.Format);
            txtAxisMinor.Text = (axis.MinorInterval).ToString(axis.Format);
            // Changing the index runs cbxAxisType_SelectedIndexChanged, which switches the layout
            // between the numeric and the date controls.
            cbxAxisType.SelectedIndex = (int)axis.AxisType;
            ShowLogarithmicControl();

            lineAxis.SetLine(axis.AxisLine, axis.Visible);
            lineAxis.Invalidate();
            lineMajor.SetLine(axis.MajorLines, axis.Visible);
            lineMajor.Invalidate();
            lineMinor.SetLine(axis.MinorLines, axis.Visible);
            lineMinor.Invalidate();
            lineTick.SetLine(axis.TickLines, axis.Visible);
            lineTick.Invalidate();

            // Date limit boxes and pickers can be edited only when Auto Scale is off.
            this.txtDateMin.Enabled = !axis.AutoScale;
            this.txtDateMax.Enabled = !axis.AutoScale;
            this.dtpDateMin.Enabled = !axis.AutoScale;
            this.dtpDateMax.Enabled = !axis.AutoScale;            
        }

        /// <summary>
        /// Shared by the four axis radio buttons, whose Tag values 0 to 3 select the left, right,
        /// bottom and top axis of the working chart. A switch raises this handler once for the
        /// button being cleared and once for the button being checked.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            // Tag is parsed as an integer; a tag outside 0 to 3 matches no case.
            int tag = Utilities.ParseInt(((RadioButton)sender).Tag.ToString());
            // The axis being left is saved from m_axis, which holds its edits.
            if (((RadioButton)sender).Checked) m_axis = new ChartAxis(m_chart, DockStyle.Left, true);
            switch (tag)
            {
                case 0:
                    // The checked button loads its axis: properties and values are copied into the
                    // fresh m_axis, which Axis2Form then shows.
                    if (((RadioButton)sender).Checked)
                    {
                        m_axis.SetProperties(m_chart.LeftAxis, true, false, false);
                        m_axis.SetValues(m_chart.LeftAxis);
                        Axis2Form(m_axis);
                    }
                    else
                    {
                        // The cleared button saves the form into its own axis of the working
                        // chart. Form2Axis reads m_axis, so this branch must run before the
                        // checked button replaces m_axis.
                        Form2Axis(m_chart.LeftAxis);
                    }
                    break;
                case 1:
                    if (((RadioButton)sender).Checked)
                    {
                        m_axis.SetProperties(m_chart.RightAxis, true, false, false);
                        m_axis.SetValues(m_chart.RightAxis);
                        Axis2Form(m_axis);
                    }
                    else
                    {
                        Form2Axis(m_chart.RightAxis);
                    }
                    break;
                case 2:
                    if (((RadioButton)sender).Checked)
                    {
                        m_axis.SetProperties(m_chart.BottomAxis, true, false, false);
                        m_axis.SetValues(m_chart.BottomAxis);
                        Axis2Form(m_axis);
                    }
                    else
                    {
                        Form2Axis(m_chart.BottomAxis);
                    }
                    break;
                case 3:
                    if (((RadioButton)sender).Checked)
                    {
                        m_axis.SetProperties(m_chart.TopAxis, true, false, false);
                        m_axis.SetValues(m_chart.TopAxis);
                        Axis2Form(m_axis);
                    }
                    else
                    {
                        Form2Axis(m_chart.TopAxis);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the dialog into the caller's chart, then spreads it over a MultiChart's charts.
        /// The button's DialogResult closes the dialog after this handler returns. When m_chart_org
        /// is null, as for a MultiChart with no list, nothing is written.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_chart_org == null) return;
            m_chart_org.MainTitle.Text = txtMainTitle.Text;
            m_chart_org.SubTitle.Text = txtSubTitle.Text;
            m_chart_org.ShowGrid = chkshowgrd.Checked;
            m_chart_org.ShowBox = chkShowBox.Checked;
            m_chart_org.BoxLines = boxline.Pen;
            // Axes left before OK were saved into the working copy; they are written first, then
            // the checked one from the form.
            foreach (var (org, work) in new[] { (m_chart_org.LeftAxis, m_chart.LeftAxis), (m_chart_org.RightAxis, m_chart.RightAxis), (m_chart_org.BottomAxis, m_chart.BottomAxis), (m_chart_org.TopAxis, m_chart.TopAxis) })
            {
                org.SetProperties(work, true, false, false);
                org.SetValues(work);
            }
            // The checked axis button decides which axis gets the form's values on top of the copy
            // just made.
            if (rdbLeftAxis.Checked)
            {
                Form2Axis(m_chart_org.LeftAxis);
            }
            if (rdbRightAxis.Checked)
            {
                Form2Axis(m_chart_org.RightAxis);
            }
            if (rdbBottomAxis.Checked)
            {
                Form2Axis(m_chart_org.BottomAxis);
            }
            if (rdbTopAxis.Checked)
            {
                Form2Axis(m_chart_org.TopAxis);
            }
            // Title and legend styling come from the working chart, which the title and legend
            // dialogs edited.
            if (m_chart != null)
            {
                m_chart_org.MainTitle.SetProperties(m_chart.MainTitle, true, false);
                m_chart_org.SubTitle.SetProperties(m_chart.SubTitle, true, false);
                m_chart_org.Legend.SetProperties(m_chart.Legend, true, false);
            }
            // Every chart of the list takes the chart settings, titles, legend, and the properties
            // and values of all four axes. This includes the first chart, which is m_chart_org
            // itself.
            if (this.m_mtcharts != null)
            {
                for (int i = 0; i < m_mtcharts.ListCharts.Count; i++)
                {
                    m_mtcharts.ListCharts[i].SetProperties(m_chart_org, true);
                    m_mtcharts.ListCharts[i].MainTitle.SetProperties(m_chart_org.MainTitle, true, false);
                    m_mtcharts.ListCharts[i].SubTitle.SetProperties(m_chart_org.SubTitle, true, false);
                    m_mtcharts.ListCharts[i].Legend.SetProperties(m_chart_org.Legend, true, false);

                    m_mtcharts.ListCharts[i].BottomAxis.SetProperties(m_chart_org.BottomAxis, true, false, false);
                    m_mtcharts.ListCharts[i].LeftAxis.SetProperties(m_chart_org.LeftAxis, true, false, false);
                    m_mtcharts.ListCharts[i].RightAxis.SetProperties(m_chart_org.RightAxis, true, false, false);
                    m_mtcharts.ListCharts[i].TopAxis.SetProperties(m_chart_org.TopAxis, true, false, false);

                    m_mtcharts.ListCharts[i].LeftAxis.SetValues(m_chart_org.LeftAxis);
                    m_mtcharts.ListCharts[i].RightAxis.SetValues(m_chart_org.RightAxis);
                    m_mtcharts.ListCharts[i].BottomAxis.SetValues(m_chart_org.BottomAxis);
                    m_mtcharts.ListCharts[i].TopAxis.SetValues(m_chart_org.TopAxis);
                }
            }
        }

        /// <summary>
        /// Pushes the typed title into m_chart.MainTitle before frmChartTitle opens, so the dialog
        /// starts from it. On OK, the text box shows the edited text, the font face and style at
        /// size 8, and the colors; a cancelled dialog leaves the box as it was.
        /// </summary>
        private void btnMainFont_Click(object sender, EventArgs e)
        {
            m_chart.MainTitle.Text = txtMainTitle.Text;
            frmChartTitle ct = new frmChartTitle(m_chart.MainTitle, "");
            Utilities.SetControlCenter(this, ct);
            if (ct.ShowDialog(this) == DialogResult.OK)
            {
                this.txtMainTitle.Font = new Font(m_chart.MainTitle.Font.Name, 8, m_chart.MainTitle.Font.Style);
                txtMainTitle.Text = m_chart.MainTitle.Text;
                txtMainTitle.ForeColor = m_chart.MainTitle.Color;
                if (m_chart.MainTitle.BgColor != Color.Transparent && m_chart.MainTitle.IsFillBgColor)
                    txtMainTitle.BackColor = Color.FromArgb(255, m_chart.MainTitle.BgColor);
                else txtMainTitle.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Same steps as btnMainFont_Click, applied to the sub title.
        /// </summary>
        private void btnSubFont_Click(object sender, EventArgs e)
        {
            m_chart.SubTitle.Text = txtSubTitle.Text;
            frmChartTitle ct = new frmChartTitle(m_chart.SubTitle, "");
            Utilities.SetControlCenter(this, ct);
            if (ct.ShowDialog(this) == DialogResult.OK)
            {
                this.txtSubTitle.Font = new Font(m_chart.SubTitle.Font.Name, 8, m_chart.SubTitle.Font.Style);
                txtSubTitle.Text = m_chart.SubTitle.Text;
                txtSubTitle.ForeColor = m_chart.SubTitle.Color;
                if (m_chart.SubTitle.BgColor != Color.Transparent && m_chart.SubTitle.IsFillBgColor)
                    txtSubTitle.BackColor = Color.FromArgb(255, m_chart.SubTitle.BgColor);
                else txtSubTitle.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Edits m_axis.Title. Form2Axis later copies that title's properties into the target axis
        /// and takes the text and color from txtAxisTitle.
        /// </summary>
        private void btnAxisFont_Click(object sender, EventArgs e)
        {
            m_axis.Title.Text = txtAxisTitle.Text;
            frmChartTitle ct = new frmChartTitle(m_axis.Title, "");
            Utilities.SetControlCenter(this, ct);
            if (ct.ShowDialog(this) == DialogResult.OK)
            {
                this.txtAxisTitle.Font = new Font(m_axis.Title.Font.Name, 8, m_axis.Title.Font.Style);
                txtAxisTitle.Text = m_axis.Title.Text;
                txtAxisTitle.ForeColor = m_axis.Title.Color;
                if (m_axis.Title.BgColor != Color.Transparent && m_axis.Title.IsFillBgColor)
                    txtAxisTitle.BackColor = Color.FromArgb(255, m_axis.Title.BgColor);
                else txtAxisTitle.BackColor = Color.White;
            }
        }

        /// <summary>
        /// The chosen font goes to m_axis, where Form2Axis picks it up, and the text box shows it
        /// at size 8. Cancelling the dialog changes nothing.
        /// </summary>
        private void btnLabelFont_Click(object sender, EventArgs e)
        {
            FontDialog dia = new FontDialog();
            dia.Font = m_axis.Font;
            if (dia.ShowDialog(this) == DialogResult.OK)
            {
                m_axis.Font = dia.Font;
                txtFormat.Font = new Font(m_axis.Font.Name, 8, m_axis.Font.Style);
                txtFormat.Text = m_axis.Format;
                txtFormat.ForeColor = m_axis.Color;
            }
        }

        /// <summary>
        /// Edits the working chart's legend in place; btnOK_Click copies it to the caller's chart.
        /// </summary>
        private void btnLegenOpt_Click(object sender, EventArgs e)
        {
            frmChartLegend frm = new frmChartLegend(m_chart.Legend, m_chart.ChartType);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Cancel closes through the button's DialogResult. In this class, m_chart_org receives
        /// values only from btnOK_Click, so the working copy is simply dropped.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void label6_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the date limit boxes and tick groups in place of the numeric interval controls,
        /// grows the form to fit the tick groups, and fills the date controls.
        /// </summary>
        private void InitForm_DateAxis()
        {
            txtDateMin.Visible = true;
            txtDateMax.Visible = true;
            dtpDateMin.Visible = true;
            dtpDateMax.Visible = true;
            txtAxisMinor.Visible = false;
            txtAxisMajor.Visible = false;
            chkAxisMajor.Visible = false;
            chkAxisMinor.Visible = false;
            label9.Visible = false;
            label8.Visible = false;
            // The date boxes take the numeric boxes' places, and each picker sits 6 px to the
            // right of its box.
            txtDateMin.Location = txtAxisMin.Location;
            txtDateMax.Location = txtAxisMax.Location;
            dtpDateMin.Location = new Point(txtDateMin.Location.X + txtDateMin.Width + 6, txtDateMin.Location.Y);
            dtpDateMax.Location = new Point(txtDateMax.Location.X + txtDateMax.Width + 6, txtDateMax.Location.Y);
            grbMajor.Visible = true;
            grbMinor.Visible = true;
            btnSetTicks.Visible = true;

            // With the designer sizes, grbMajor ends at 290 + 160 = 450. Adding the 48 px button
            // panel, a 39 px frame and 25 px of gap gives 562.
            this.Height = grbMajor.Top + grbMajor.Height + panel1.Height + hei_title + 5 * gap;

            // Runs after the layout change, so the date controls it fills are already visible.
            Fill_Date_Formats();
        }

        /// <summary>
        /// Applies the Auto Scale box to the axis of the checked radio button, locks or unlocks the
        /// limit and interval controls, and refills the limit boxes. With Auto Scale on, the boxes
        /// show the range currently in view; with it off, they show the stored limits.
        /// </summary>
        private void chkAxisAuto_CheckedChanged(object sender, EventArgs e)
        {
            // m_axis is pointed at the working chart's own axis here, so this toggle and later
            // edits through m_axis reach that axis directly.
            if (this.rdbLeftAxis.Checked)
                m_axis = m_chart.LeftAxis;
            if (this.rdbRightAxis.Checked)
                m_axis = m_chart.RightAxis;
            if (this.rdbBottomAxis.Checked)
                m_axis = m_chart.BottomAxis;
            if (this.rdbTopAxis.Checked)
                m_axis = m_chart.TopAxis;

            m_axis.AutoScale = chkAxisAuto.Checked;
            this.chkAxisMinor.Enabled = !m_axis.AutoScale;
            this.chkAxisMajor.Enabled = !m_axis.AutoScale;

            if (this.m_axis.AutoScale)
            {
                chkAxisMinor.Checked = true;
                chkAxisMajor.Checked = true;
            }
            else
            {
                chkAxisMinor.Checked = m_axis.AutoMinor;
                chkAxisMajor.Checked = m_axis.AutoMajor;
            }

            this.txtDateMin.Enabled = !m_axis.AutoScale;
            this.txtDateMax.Enabled = !m_axis.AutoScale;

            this.dtpDateMin.Enabled = !m_axis.AutoScale;
            this.dtpDateMax.Enabled = !m_axis.AutoScale;

            if (chkAxisAuto.Checked)
            {
                if (m_axis.AxisType == TransformationType.DateTime)
                {
                    // View limits are day offsets too; for example, a MinView of 2 shows as
                    // DateBase plus two days.
                    this.dtpDateMin.Value = m_chart.DateBase.AddDays(m_axis.MinView);
                    this.dtpDateMax.Value = m_chart.DateBase.AddDays(m_axis.MaxView);
                    this.txtDateMin.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMin.Value);
                    this.txtDateMax.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMax.Value);
                    this.txtDateMin.Enabled = false;
                    this.txtDateMax.Enabled = false;
                    this.dtpDateMin.Enabled = false;
                    this.dtpDateMax.Enabled = false;
                }
                else
                {
                    // The view limits are shown in display units when display units are set, and
                    // as stored otherwise; both cases use the axis label format.
                    if (m_axis.DisplayUnits != null)
                    {
                        txtAxisMin.Text = m_axis.ModelUnits.ConvertTo(m_axis.MinView, m_axis.DisplayUnits).ToString(m_axis.Format);
                        txtAxisMax.Text = m_axis.ModelUnits.ConvertTo(m_axis.MaxView, m_axis.DisplayUnits).ToString(m_axis.Format);
                    }
                    else
                    {
                        txtAxisMin.Text = m_axis.MinView.ToString(m_axis.Format);
                        txtAxisMax.Text = m_axis.MaxView.ToString(m_axis.Format);
                    }
                    txtAxisMin.Enabled = false;
                    txtAxisMax.Enabled = false;
                }
            }
            else
            {
                // The date text boxes are refreshed from the pickers and unlocked.
                if (m_axis.AxisType == TransformationType.DateTime)
                {
                    this.txtDateMin.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMin.Value);
                    this.txtDateMax.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMax.Value);
                    this.txtDateMin.Enabled = true;
                    this.txtDateMax.Enabled = true;
                    this.dtpDateMin.Enabled = true;
                    this.dtpDateMax.Enabled = true;
                }
                else
                {
                    // Stored limits are converted to display units when model units are set, and
                    // written at g11 as in Axis2Form.
                    if (m_axis.ModelUnits != null)
                    {
                        txtAxisMin.Text = m_axis.ModelUnits.ConvertTo(m_axis.MinVal, m_axis.DisplayUnits).ToString("g11");
                        txtAxisMax.Text = m_axis.ModelUnits.ConvertTo(m_axis.MaxVal, m_axis.DisplayUnits).ToString("g11");
                    }
                    else
                    {
                        txtAxisMin.Text = m_axis.MinVal.ToString("g11");
                        txtAxisMax.Text = m_axis.MaxVal.ToString("g11");
                    }
                    txtAxisMin.Enabled = true;
                    txtAxisMax.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Only reachable for a MultiChart, since only that constructor shows the button. The
        /// dialog gets the MultiChart with its own main and sub titles.
        /// </summary>
        private void btnTitleOpt_Click(object sender, EventArgs e)
        {
            frmChartViewSetting fo = new frmChartViewSetting(m_mtcharts, m_mtcharts.MainTitle, m_mtcharts.SubTitle);
            fo.ShowDialog();
        }

        /// <summary>
        /// Lets the user pick display units for the shown axis. On OK, the axis is rescaled and the
        /// whole axis tab is reloaded.
        /// </summary>
        private void btnUnitConvert_Click(object sender, EventArgs e)
        {
            frmDisplayUnits frm = new frmDisplayUnits(m_axis.ModelUnits, m_axis.DisplayUnits, true);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // The form is reloaded from the axis below; the axis takes the form's Auto box
                // first.
                m_axis.AutoScale = chkAxisAuto.Checked;
                // Display when the chosen output unit differs from the input unit, Std when they
                // are the same.
                m_axis.UnitSystem = (frm.OutputUnit != frm.InputUnit) ? UnitSystem.Display : UnitSystem.Std;
                m_axis.DisplayUnits = frm.OutputUnit;
                m_axis.ModelUnits = frm.InputUnit; ;
                // UpdateAxis runs after all unit fields are set and before the form is reloaded
                // from the axis.
                m_axis.UpdateAxis();
                Axis2Form(m_axis);
            }
        }

        /// <summary>
        /// Accepts a numeric format if zero formatted with it parses back as a double and the
        /// format is not itself an integer. For example, "0.00" gives "0.00" and passes; "5" gives
        /// the literal "5", which parses but is rejected as an integer; "abc" gives "abc", which
        /// fails to parse. A format that makes ToString throw returns false, and both steps use the
        /// current culture.
        /// </summary>
        private bool ValidFormat(string format)
        {
            double zero = 0;
            double parsed = 0;
            int formatNumber = 0;
            try
            {
                string formatted = zero.ToString(format);
                if (!double.TryParse(formatted, out parsed))
                {
                    return false;
                }
                if (int.TryParse(format, out formatNumber))
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private void txtFormat_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Auto shows the axis's current major interval in plain ToString form and locks the box;
        /// clearing Auto only unlocks it.
        /// </summary>
        private void chkAxisMajor_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAxisMajor.Checked)
            {
                txtAxisMajor.Text = m_axis.MajorInterval.ToString();
                txtAxisMajor.Enabled = false;
            }
            else
            {
                txtAxisMajor.Enabled = true;
            }
        }

        /// <summary>
        /// Same as for the major interval, using the minor interval.
        /// </summary>
        private void chkAxisMinor_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAxisMinor.Checked)
            {
                txtAxisMinor.Text = m_axis.MinorInterval.ToString();
                txtAxisMinor.Enabled = false;
            }
            else
            {
                txtAxisMinor.Enabled = true;
            }
        }

        /// <summary>
        /// The selected axis type is stored in m_axis first so that frmDateAxis sees it. The dialog
        /// gets the caller's chart and m_axis, and on OK the form is reloaded from m_axis.
        /// </summary>
        private void btnAxisOption_Click(object sender, EventArgs e)
        {
            m_axis.AxisType = (TransformationType)this.cbxAxisType.SelectedIndex;
            frmDateAxis frm = new frmDateAxis(m_chart_org, m_axis);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                Axis2Form(m_axis);
            }
        }

        /// <summary>
        /// Auto label precision locks the format box.
        /// </summary>
        private void chkLabelAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (chkLabelAuto.Checked)
            {
                txtFormat.Enabled = false;
            }
            else
            {
                txtFormat.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the numeric limit and interval controls, hides the date controls and tick groups,
        /// and shrinks the form to end below the scaling group.
        /// </summary>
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
            txtDateMin.Visible = false;
            txtDateMax.Visible = false;
            dtpDateMin.Visible = false;
            dtpDateMax.Visible = false;
            grbMajor.Visible = false;
            grbMinor.Visible = false;
            btnSetTicks.Visible = false;

            // With the designer sizes, grbAxisScaling ends at 88 + 192 = 280; the panel height,
            // frame height and 25 px of gap are added to that.
            this.Height = grbAxisScaling.Top + grbAxisScaling.Height + panel1.Height + hei_title + 5 * gap;
        }

        /// <summary>
        /// Keeps the layout in step with the axis type and refuses a date type for an axis whose
        /// model units are not time.
        /// </summary>
        private void cbxAxisType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_axis.ModelUnits != null && m_axis.ModelUnits.Category != UnitCategory.Time
                && cbxAxisType.SelectedIndex == (int)TransformationType.DateTime)
            {
                DialogService.Show("Invalid Axis Type!");
                // Setting the index inside this handler runs the handler again for Linear, before
                // the outer call continues with the Linear index.
                cbxAxisType.SelectedIndex = (int)TransformationType.Linear;
            }
            m_axis.AxisType = (TransformationType)cbxAxisType.SelectedIndex;
            this.btnUnitConvert.Visible = (m_axis.AxisType != TransformationType.DateTime);
            // For Linear and Logarithmic, btnSetTicks_Click recomputes the date tick settings from
            // the current limits and clears m_axis.AutoScale.
            if (cbxAxisType.SelectedIndex == (int)TransformationType.Linear || cbxAxisType.SelectedIndex == (int)TransformationType.Logarithmic)
            {
                InitForm_JulianAxis();
                btnSetTicks_Click(sender, e);
                ShowLogarithmicControl();
            }
            else if (cbxAxisType.SelectedIndex == (int)TransformationType.DateTime)
            {
                InitForm_DateAxis();
            }
            ShowLogarithmicControl();
        }

        private void ShowLogarithmicControl()
        {
            // Interval boxes, their labels and their Auto boxes are shown only for a Linear axis;
            // Logarithmic and DateTime hide them.
            bool show = m_axis.AxisType == TransformationType.Linear;
            this.txtAxisMinor.Visible = show;
            this.txtAxisMajor.Visible = show;
            this.label8.Visible = show;
            this.label9.Visible = show;
            this.chkAxisMajor.Visible = show;
            this.chkAxisMinor.Visible = show;
        }

        /// <summary>
        /// F2 opens the number format help page through frmReport.
        /// </summary>
        private void txtFormat_KeyDown(object sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            if (key == Keys.F2)
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
        }

        private void frmChartOptions_KeyDown(object sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            if (key == Keys.F2)
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
        }

        /// <summary>
        /// Rejects an invalid or blank format with an error and returns focus to the box. Otherwise
        /// it stores the format in m_axis and formats MinVal with it, showing the exception message
        /// if that throws. txtFormat is read-only, so its text normally comes from
        /// txtFormat_DoubleClick.
        /// </summary>
        private void txtFormat_Leave(object sender, EventArgs e)
        {
            string mystr = "";
            if (!this.ValidFormat(txtFormat.Text) || string.IsNullOrEmpty(txtFormat.Text) || string.IsNullOrWhiteSpace(txtFormat.Text))
            {
                DialogService.Show(string.Format("Format '{0}' is invalid", txtFormat.Text), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtFormat.Focus();
            }
            else
            {
                m_axis.Format = txtFormat.Text;
                try
                {
                    mystr = m_axis.MinVal.ToString(m_axis.Format);
                    double dbl = Utilities.ParseDblSafe(mystr);
                }
                catch (Exception ex) //overflow      
                {
                    DialogService.Show(ex.Message);
                    txtFormat.Focus();
                }
            }
        }

        /// <summary>
        /// Also the Click handler of the "..." button, btnNumberFormat. On OK the chosen format
        /// goes into the text box, and it is checked when the box loses focus.
        /// </summary>
        private void txtFormat_DoubleClick(object sender, EventArgs e)
        {
            frmNumFormat frm = new frmNumFormat(txtFormat.Text, false);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                txtFormat.Text = frm.Format;
            }
        }

        /// <summary>
        /// Mirrors the picker into the text box in the pattern that Form2DateParams parses.
        /// </summary>
        private void dtpDateMin_ValueChanged(object sender, EventArgs e)
        {
            this.txtDateMin.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMin.Value);
        }

        private void dtpDateMax_ValueChanged(object sender, EventArgs e)
        {
            this.txtDateMax.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMax.Value);
        }

        /// <summary>
        /// Picks date tick settings from the span MaxVal minus MinVal in days, after clearing all
        /// minor tick flags. For example, limits 0 and 45 give a span of 45, which is under 90 but
        /// not under 30, so major ticks are daily with format "d-MMM-yy" and frequency 4. A NaN
        /// span fails every test and falls to the last branch.
        /// </summary>
        private void btnSetTicks_Click(object sender, EventArgs e)
        {
            double TimeSpan = m_axis.MaxVal - m_axis.MinVal;
            //Reset settings
            m_axis.DateAxis.SecondTick = false;
            m_axis.DateAxis.MinuteTick = false;
            m_axis.DateAxis.HourlyTick = false;
            m_axis.DateAxis.DailyTick = false;
            m_axis.DateAxis.WeeklyTick = false;
            m_axis.DateAxis.MonthlyTick = false;
            m_axis.DateAxis.YearlyTick = false;

            // The threshold is about 1/24 of a day, one hour; shorter spans get minute ticks
            // labelled "mm:ss".
            if (TimeSpan < .0416666679084301) //One hour
            {
                // Branches that set no Frequency, such as this one, keep the axis's previous
                // value.
                m_axis.DateAxis.TicksMajor = DateTickType.MinuteTick;
                m_axis.DateAxis.FormatDateTime = "mm:ss";
            }
            else if (TimeSpan < 1)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Hourly;
                m_axis.DateAxis.FormatDateTime = "hh:mm";
            }
            else if (TimeSpan < 3)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Hourly;
                m_axis.DateAxis.FormatDateTime = "d hh";
                m_axis.DateAxis.Frequency = 2;
            }
            else if (TimeSpan < 30)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Daily;
                m_axis.DateAxis.FormatDateTime = "d-MMM-yy";
                m_axis.DateAxis.Frequency = 2;
            }
            else if (TimeSpan < 90)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Daily;
                m_axis.DateAxis.FormatDateTime = "d-MMM-yy";
                m_axis.DateAxis.Frequency = 4;
            }
            else if (TimeSpan < 366)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Weekly;
                m_axis.DateAxis.FormatDateTime = "MMM-yy";
            }
            else if (TimeSpan < 2 * 366)
            {
                // 2 * 366 is 732 days; the next test uses 3 * 365, which is 1095.
                m_axis.DateAxis.TicksMajor = DateTickType.Weekly;
                m_axis.DateAxis.FormatDateTime = "MMM-yy";
                m_axis.DateAxis.Frequency = 2;
            }
            else if (TimeSpan < 3 * 365)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.Weekly;
                m_axis.DateAxis.FormatDateTime = "MMM-yy";
                m_axis.DateAxis.Frequency = 3;
            }
            else
            {
                // Spans of 1095 days or more, and NaN spans, get monthly major ticks with yearly
                // labels, and monthly minor ticks are turned back on.
                m_axis.DateAxis.TicksMajor = DateTickType.Monthly;
                m_axis.DateAxis.FormatDateTime = "yyyy";
                m_axis.DateAxis.MonthlyTick = true;
            }
            // Auto Scale is cleared on m_axis, and SetTicks then shows the new settings in the
            // tick controls.
            m_axis.AutoScale = false;
            m_axis.DateAxis.ShowPosTickLabels = this.chkPosTickLabels.Checked;
            SetTicks();
        }

        /// <summary>
        /// Auto format disables the predefined list, the format text, the frequency and the major
        /// tick buttons; the minor tick boxes stay enabled.
        /// </summary>
        private void chkAutoFormat_CheckedChanged(object sender, EventArgs e)
        {
            m_axis.DateAxis.AutoFormat = this.chkAutoFormat.Checked;
            bool enable = !this.chkAutoFormat.Checked;

            cboFormatList.Enabled = enable;
            txtDateFormat.Enabled = enable;
            txtFreq.Enabled = enable;
            rdbMajorMin.Enabled = enable;
            rdbMajorD.Enabled = enable;
            rdbMajorH.Enabled = enable;
            rdbMajorM.Enabled = enable;
            rdbMajorW.Enabled = enable;
            rdbMajorY.Enabled = enable;
        }

        /// <summary>
        /// Copies the selected pair's Key, the format pattern bound in Fill_Date_Formats, into
        /// txtDateFormat, where Form2DateParams reads it.
        /// </summary>
        private void cboFormatList_SelectedIndexChanged(object sender, EventArgs e)
        {
            var keyValue = (KeyValuePair<string, string>)this.cboFormatList.SelectedItem;
            this.txtDateFormat.Text = keyValue.Key;
        }

        /// <summary>
        /// Disposes the designer container, which owns toolTip1, before the base form.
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
        /// Designer layout; the code above relies on several settings made here. The axis radio
        /// buttons carry Tags "0" to "3". rdbLeftAxis is checked before its CheckedChanged handler
        /// is attached, so no axis switch runs during construction. cbxAxisType lists Linear,
        /// Logarithmic, Date Time in TransformationType order. btnNumberFormat shares txtFormat's
        /// double-click handler, and OK and Cancel close the form through their DialogResult
        /// values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChartOptions));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.boxline = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.label14 = new System.Windows.Forms.Label();
            this.chkShowBox = new System.Windows.Forms.CheckBox();
            this.chkshowgrd = new System.Windows.Forms.CheckBox();
            this.btnLegenOpt = new System.Windows.Forms.Button();
            this.btnTitleOpt = new System.Windows.Forms.Button();
            this.btnSubFont = new System.Windows.Forms.Button();
            this.txtSubTitle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnMainFont = new System.Windows.Forms.Button();
            this.txtMainTitle = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.grbMinor = new System.Windows.Forms.GroupBox();
            this.chkMinorY = new System.Windows.Forms.CheckBox();
            this.chkMinorW = new System.Windows.Forms.CheckBox();
            this.chkMinorM = new System.Windows.Forms.CheckBox();
            this.chkMinorD = new System.Windows.Forms.CheckBox();
            this.chkMinorH = new System.Windows.Forms.CheckBox();
            this.chkMinorSecond = new System.Windows.Forms.CheckBox();
            this.chkMinorMin = new System.Windows.Forms.CheckBox();
            this.grbMajor = new System.Windows.Forms.GroupBox();
            this.txtDateFormat = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.rdbMajorY = new System.Windows.Forms.RadioButton();
            this.rdbMajorM = new System.Windows.Forms.RadioButton();
            this.rdbMajorW = new System.Windows.Forms.RadioButton();
            this.rdbMajorD = new System.Windows.Forms.RadioButton();
            this.rdbMajorMin = new System.Windows.Forms.RadioButton();
            this.chkAutoFormat = new System.Windows.Forms.CheckBox();
            this.rdbMajorH = new System.Windows.Forms.RadioButton();
            this.cboFormatList = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.chkPosTickLabels = new System.Windows.Forms.CheckBox();
            this.txtFreq = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.btnSetTicks = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkShowGridLine = new System.Windows.Forms.CheckBox();
            this.lineMajor = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.label11 = new System.Windows.Forms.Label();
            this.lineMinor = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.label12 = new System.Windows.Forms.Label();
            this.lineAxis = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.lineTick = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.label4 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.grbAxisScaling = new System.Windows.Forms.GroupBox();
            this.dtpDateMax = new System.Windows.Forms.DateTimePicker();
            this.dtpDateMin = new System.Windows.Forms.DateTimePicker();
            this.txtDateMax = new System.Windows.Forms.TextBox();
            this.txtDateMin = new System.Windows.Forms.TextBox();
            this.btnNumberFormat = new System.Windows.Forms.Button();
            this.chkAxisVisible = new System.Windows.Forms.CheckBox();
            this.chkLabelAuto = new System.Windows.Forms.CheckBox();
            this.btnUnitConvert = new System.Windows.Forms.Button();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.btnAxisOption = new System.Windows.Forms.Button();
            this.btnLabelFont = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.chkAxisMinor = new System.Windows.Forms.CheckBox();
            this.chkAxisMajor = new System.Windows.Forms.CheckBox();
            this.txtAxisMinor = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtAxisMajor = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtAxisMax = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtAxisMin = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chkZoomEffect = new System.Windows.Forms.CheckBox();
            this.chkAxisReverse = new System.Windows.Forms.CheckBox();
            this.chkAxisAuto = new System.Windows.Forms.CheckBox();
            this.cbxAxisType = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnAxisFont = new System.Windows.Forms.Button();
            this.txtAxisTitle = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbTopAxis = new System.Windows.Forms.RadioButton();
            this.rdbBottomAxis = new System.Windows.Forms.RadioButton();
            this.rdbRightAxis = new System.Windows.Forms.RadioButton();
            this.rdbLeftAxis = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grbMinor.SuspendLayout();
            this.grbMajor.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.grbAxisScaling.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(757, 527);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.boxline);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.chkShowBox);
            this.tabPage1.Controls.Add(this.chkshowgrd);
            this.tabPage1.Controls.Add(this.btnLegenOpt);
            this.tabPage1.Controls.Add(this.btnTitleOpt);
            this.tabPage1.Controls.Add(this.btnSubFont);
            this.tabPage1.Controls.Add(this.txtSubTitle);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.btnMainFont);
            this.tabPage1.Controls.Add(this.txtMainTitle);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Size = new System.Drawing.Size(749, 499);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // boxline
            // 
            this.boxline.BackColor = System.Drawing.SystemColors.Window;
            this.boxline.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.boxline.Location = new System.Drawing.Point(94, 205);
            this.boxline.Margin = new System.Windows.Forms.Padding(5);
            this.boxline.Name = "boxline";
            this.boxline.Size = new System.Drawing.Size(90, 22);
            this.boxline.TabIndex = 38;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(7, 205);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(85, 23);
            this.label14.TabIndex = 37;
            this.label14.Text = "Box Line:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkShowBox
            // 
            this.chkShowBox.AutoSize = true;
            this.chkShowBox.Location = new System.Drawing.Point(16, 179);
            this.chkShowBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowBox.Name = "chkShowBox";
            this.chkShowBox.Size = new System.Drawing.Size(78, 19);
            this.chkShowBox.TabIndex = 36;
            this.chkShowBox.Text = "Show Box";
            this.chkShowBox.UseVisualStyleBackColor = true;
            // 
            // chkshowgrd
            // 
            this.chkshowgrd.AutoSize = true;
            this.chkshowgrd.Location = new System.Drawing.Point(16, 152);
            this.chkshowgrd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkshowgrd.Name = "chkshowgrd";
            this.chkshowgrd.Size = new System.Drawing.Size(80, 19);
            this.chkshowgrd.TabIndex = 36;
            this.chkshowgrd.Text = "Show Grid";
            this.chkshowgrd.UseVisualStyleBackColor = true;
            // 
            // btnLegenOpt
            // 
            this.btnLegenOpt.Location = new System.Drawing.Point(492, 169);
            this.btnLegenOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLegenOpt.Name = "btnLegenOpt";
            this.btnLegenOpt.Size = new System.Drawing.Size(115, 27);
            this.btnLegenOpt.TabIndex = 34;
            this.btnLegenOpt.Text = "Legend Options";
            this.btnLegenOpt.UseVisualStyleBackColor = true;
            this.btnLegenOpt.Click += new System.EventHandler(this.btnLegenOpt_Click);
            // 
            // btnTitleOpt
            // 
            this.btnTitleOpt.Location = new System.Drawing.Point(492, 23);
            this.btnTitleOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnTitleOpt.Name = "btnTitleOpt";
            this.btnTitleOpt.Size = new System.Drawing.Size(115, 27);
            this.btnTitleOpt.TabIndex = 30;
            this.btnTitleOpt.Text = "Title Options";
            this.btnTitleOpt.UseVisualStyleBackColor = true;
            this.btnTitleOpt.Visible = false;
            this.btnTitleOpt.Click += new System.EventHandler(this.btnTitleOpt_Click);
            // 
            // btnSubFont
            // 
            this.btnSubFont.Location = new System.Drawing.Point(616, 122);
            this.btnSubFont.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSubFont.Name = "btnSubFont";
            this.btnSubFont.Size = new System.Drawing.Size(65, 27);
            this.btnSubFont.TabIndex = 35;
            this.btnSubFont.Text = "Options";
            this.btnSubFont.UseVisualStyleBackColor = true;
            this.btnSubFont.Click += new System.EventHandler(this.btnSubFont_Click);
            // 
            // txtSubTitle
            // 
            this.txtSubTitle.Location = new System.Drawing.Point(16, 124);
            this.txtSubTitle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtSubTitle.Name = "txtSubTitle";
            this.txtSubTitle.Size = new System.Drawing.Size(592, 23);
            this.txtSubTitle.TabIndex = 33;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 104);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 15);
            this.label2.TabIndex = 32;
            this.label2.Text = "Sub Title";
            // 
            // btnMainFont
            // 
            this.btnMainFont.Location = new System.Drawing.Point(616, 57);
            this.btnMainFont.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnMainFont.Name = "btnMainFont";
            this.btnMainFont.Size = new System.Drawing.Size(65, 27);
            this.btnMainFont.TabIndex = 31;
            this.btnMainFont.Text = "Options";
            this.btnMainFont.UseVisualStyleBackColor = true;
            this.btnMainFont.Click += new System.EventHandler(this.btnMainFont_Click);
            // 
            // txtMainTitle
            // 
            this.txtMainTitle.Location = new System.Drawing.Point(16, 59);
            this.txtMainTitle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMainTitle.Name = "txtMainTitle";
            this.txtMainTitle.Size = new System.Drawing.Size(592, 23);
            this.txtMainTitle.TabIndex = 29;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 38);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 15);
            this.label1.TabIndex = 28;
            this.label1.Text = "Main Title";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.grbMinor);
            this.tabPage3.Controls.Add(this.grbMajor);
            this.tabPage3.Controls.Add(this.btnSetTicks);
            this.tabPage3.Controls.Add(this.groupBox3);
            this.tabPage3.Controls.Add(this.grbAxisScaling);
            this.tabPage3.Controls.Add(this.btnAxisFont);
            this.tabPage3.Controls.Add(this.txtAxisTitle);
            this.tabPage3.Controls.Add(this.label3);
            this.tabPage3.Controls.Add(this.groupBox1);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(749, 499);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Axes";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // grbMinor
            // 
            this.grbMinor.Controls.Add(this.chkMinorY);
            this.grbMinor.Controls.Add(this.chkMinorW);
            this.grbMinor.Controls.Add(this.chkMinorM);
            this.grbMinor.Controls.Add(this.chkMinorD);
            this.grbMinor.Controls.Add(this.chkMinorH);
            this.grbMinor.Controls.Add(this.chkMinorSecond);
            this.grbMinor.Controls.Add(this.chkMinorMin);
            this.grbMinor.Location = new System.Drawing.Point(426, 289);
            this.grbMinor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbMinor.Name = "grbMinor";
            this.grbMinor.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbMinor.Size = new System.Drawing.Size(312, 127);
            this.grbMinor.TabIndex = 57;
            this.grbMinor.TabStop = false;
            this.grbMinor.Text = "Minor Ticks";
            // 
            // chkMinorY
            // 
            this.chkMinorY.AutoSize = true;
            this.chkMinorY.Location = new System.Drawing.Point(142, 72);
            this.chkMinorY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorY.Name = "chkMinorY";
            this.chkMinorY.Size = new System.Drawing.Size(117, 19);
            this.chkMinorY.TabIndex = 54;
            this.chkMinorY.Text = "At Year Boundary";
            this.chkMinorY.UseVisualStyleBackColor = true;
            // 
            // chkMinorW
            // 
            this.chkMinorW.AutoSize = true;
            this.chkMinorW.Location = new System.Drawing.Point(142, 18);
            this.chkMinorW.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorW.Name = "chkMinorW";
            this.chkMinorW.Size = new System.Drawing.Size(86, 19);
            this.chkMinorW.TabIndex = 52;
            this.chkMinorW.Text = "Every Week";
            this.chkMinorW.UseVisualStyleBackColor = true;
            // 
            // chkMinorM
            // 
            this.chkMinorM.AutoSize = true;
            this.chkMinorM.Location = new System.Drawing.Point(142, 45);
            this.chkMinorM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorM.Name = "chkMinorM";
            this.chkMinorM.Size = new System.Drawing.Size(131, 19);
            this.chkMinorM.TabIndex = 53;
            this.chkMinorM.Text = "At Month Boundary";
            this.chkMinorM.UseVisualStyleBackColor = true;
            // 
            // chkMinorD
            // 
            this.chkMinorD.AutoSize = true;
            this.chkMinorD.Location = new System.Drawing.Point(10, 98);
            this.chkMinorD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorD.Name = "chkMinorD";
            this.chkMinorD.Size = new System.Drawing.Size(77, 19);
            this.chkMinorD.TabIndex = 51;
            this.chkMinorD.Text = "Every Day";
            this.chkMinorD.UseVisualStyleBackColor = true;
            // 
            // chkMinorH
            // 
            this.chkMinorH.AutoSize = true;
            this.chkMinorH.Location = new System.Drawing.Point(10, 72);
            this.chkMinorH.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorH.Name = "chkMinorH";
            this.chkMinorH.Size = new System.Drawing.Size(84, 19);
            this.chkMinorH.TabIndex = 50;
            this.chkMinorH.Text = "Every Hour";
            this.chkMinorH.UseVisualStyleBackColor = true;
            // 
            // chkMinorSecond
            // 
            this.chkMinorSecond.AutoSize = true;
            this.chkMinorSecond.Location = new System.Drawing.Point(10, 18);
            this.chkMinorSecond.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorSecond.Name = "chkMinorSecond";
            this.chkMinorSecond.Size = new System.Drawing.Size(96, 19);
            this.chkMinorSecond.TabIndex = 48;
            this.chkMinorSecond.Text = "Every Second";
            this.chkMinorSecond.UseVisualStyleBackColor = true;
            // 
            // chkMinorMin
            // 
            this.chkMinorMin.AutoSize = true;
            this.chkMinorMin.Location = new System.Drawing.Point(10, 45);
            this.chkMinorMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorMin.Name = "chkMinorMin";
            this.chkMinorMin.Size = new System.Drawing.Size(95, 19);
            this.chkMinorMin.TabIndex = 49;
            this.chkMinorMin.Text = "Every Minute";
            this.chkMinorMin.UseVisualStyleBackColor = true;
            // 
            // grbMajor
            // 
            this.grbMajor.Controls.Add(this.txtDateFormat);
            this.grbMajor.Controls.Add(this.label15);
            this.grbMajor.Controls.Add(this.rdbMajorY);
            this.grbMajor.Controls.Add(this.rdbMajorM);
            this.grbMajor.Controls.Add(this.rdbMajorW);
            this.grbMajor.Controls.Add(this.rdbMajorD);
            this.grbMajor.Controls.Add(this.rdbMajorMin);
            this.grbMajor.Controls.Add(this.chkAutoFormat);
            this.grbMajor.Controls.Add(this.rdbMajorH);
            this.grbMajor.Controls.Add(this.cboFormatList);
            this.grbMajor.Controls.Add(this.label16);
            this.grbMajor.Controls.Add(this.chkPosTickLabels);
            this.grbMajor.Controls.Add(this.txtFreq);
            this.grbMajor.Controls.Add(this.label17);
            this.grbMajor.Location = new System.Drawing.Point(13, 290);
            this.grbMajor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbMajor.Name = "grbMajor";
            this.grbMajor.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbMajor.Size = new System.Drawing.Size(370, 160);
            this.grbMajor.TabIndex = 56;
            this.grbMajor.TabStop = false;
            this.grbMajor.Text = "Major Ticks";
            // 
            // txtDateFormat
            // 
            this.txtDateFormat.Enabled = false;
            this.txtDateFormat.Location = new System.Drawing.Point(97, 52);
            this.txtDateFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDateFormat.Name = "txtDateFormat";
            this.txtDateFormat.Size = new System.Drawing.Size(194, 23);
            this.txtDateFormat.TabIndex = 39;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(6, 20);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(88, 23);
            this.label15.TabIndex = 34;
            this.label15.Text = "Pre-defined:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbMajorY
            // 
            this.rdbMajorY.AutoSize = true;
            this.rdbMajorY.Location = new System.Drawing.Point(219, 133);
            this.rdbMajorY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorY.Name = "rdbMajorY";
            this.rdbMajorY.Size = new System.Drawing.Size(47, 19);
            this.rdbMajorY.TabIndex = 47;
            this.rdbMajorY.TabStop = true;
            this.rdbMajorY.Text = "Year";
            this.rdbMajorY.UseVisualStyleBackColor = true;
            // 
            // rdbMajorM
            // 
            this.rdbMajorM.AutoSize = true;
            this.rdbMajorM.Location = new System.Drawing.Point(219, 111);
            this.rdbMajorM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorM.Name = "rdbMajorM";
            this.rdbMajorM.Size = new System.Drawing.Size(61, 19);
            this.rdbMajorM.TabIndex = 46;
            this.rdbMajorM.TabStop = true;
            this.rdbMajorM.Text = "Month";
            this.rdbMajorM.UseVisualStyleBackColor = true;
            // 
            // rdbMajorW
            // 
            this.rdbMajorW.AutoSize = true;
            this.rdbMajorW.Location = new System.Drawing.Point(117, 133);
            this.rdbMajorW.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorW.Name = "rdbMajorW";
            this.rdbMajorW.Size = new System.Drawing.Size(54, 19);
            this.rdbMajorW.TabIndex = 45;
            this.rdbMajorW.TabStop = true;
            this.rdbMajorW.Text = "Week";
            this.rdbMajorW.UseVisualStyleBackColor = true;
            // 
            // rdbMajorD
            // 
            this.rdbMajorD.AutoSize = true;
            this.rdbMajorD.Location = new System.Drawing.Point(117, 112);
            this.rdbMajorD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorD.Name = "rdbMajorD";
            this.rdbMajorD.Size = new System.Drawing.Size(45, 19);
            this.rdbMajorD.TabIndex = 44;
            this.rdbMajorD.TabStop = true;
            this.rdbMajorD.Text = "Day";
            this.rdbMajorD.UseVisualStyleBackColor = true;
            // 
            // rdbMajorMin
            // 
            this.rdbMajorMin.AutoSize = true;
            this.rdbMajorMin.Location = new System.Drawing.Point(27, 112);
            this.rdbMajorMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorMin.Name = "rdbMajorMin";
            this.rdbMajorMin.Size = new System.Drawing.Size(63, 19);
            this.rdbMajorMin.TabIndex = 42;
            this.rdbMajorMin.TabStop = true;
            this.rdbMajorMin.Text = "Minute";
            this.rdbMajorMin.UseVisualStyleBackColor = true;
            // 
            // chkAutoFormat
            // 
            this.chkAutoFormat.AutoSize = true;
            this.chkAutoFormat.Location = new System.Drawing.Point(299, 23);
            this.chkAutoFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoFormat.Name = "chkAutoFormat";
            this.chkAutoFormat.Size = new System.Drawing.Size(52, 19);
            this.chkAutoFormat.TabIndex = 38;
            this.chkAutoFormat.Text = "Auto";
            this.toolTip1.SetToolTip(this.chkAutoFormat, "Auto Setting Format");
            this.chkAutoFormat.UseVisualStyleBackColor = true;
            this.chkAutoFormat.CheckedChanged += new System.EventHandler(this.chkAutoFormat_CheckedChanged);
            // 
            // rdbMajorH
            // 
            this.rdbMajorH.AutoSize = true;
            this.rdbMajorH.Location = new System.Drawing.Point(27, 133);
            this.rdbMajorH.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorH.Name = "rdbMajorH";
            this.rdbMajorH.Size = new System.Drawing.Size(52, 19);
            this.rdbMajorH.TabIndex = 43;
            this.rdbMajorH.TabStop = true;
            this.rdbMajorH.Text = "Hour";
            this.rdbMajorH.UseVisualStyleBackColor = true;
            // 
            // cboFormatList
            // 
            this.cboFormatList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFormatList.FormattingEnabled = true;
            this.cboFormatList.Items.AddRange(new object[] {
            "yyyy-mm-dd",
            "yyyy-mm-dd hh",
            "yyyy-mm-dd hh:mm",
            "d-mmm-yy",
            "d-mmm-yy hh",
            "d-mmm-yy hh:mm",
            "d-mmm-yyyy",
            "d-mmm-yyyy hh",
            "d-mmm-yyyy hh:mm"});
            this.cboFormatList.Location = new System.Drawing.Point(97, 22);
            this.cboFormatList.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboFormatList.Name = "cboFormatList";
            this.cboFormatList.Size = new System.Drawing.Size(194, 23);
            this.cboFormatList.TabIndex = 37;
            this.cboFormatList.SelectedIndexChanged += new System.EventHandler(this.cboFormatList_SelectedIndexChanged);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(6, 82);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(88, 23);
            this.label16.TabIndex = 9;
            this.label16.Text = "Label Every:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkPosTickLabels
            // 
            this.chkPosTickLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkPosTickLabels.AutoSize = true;
            this.chkPosTickLabels.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkPosTickLabels.Location = new System.Drawing.Point(168, 85);
            this.chkPosTickLabels.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkPosTickLabels.Name = "chkPosTickLabels";
            this.chkPosTickLabels.Size = new System.Drawing.Size(111, 19);
            this.chkPosTickLabels.TabIndex = 41;
            this.chkPosTickLabels.Text = "Label at the Tick";
            this.chkPosTickLabels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkPosTickLabels.UseVisualStyleBackColor = true;
            // 
            // txtFreq
            // 
            this.txtFreq.Location = new System.Drawing.Point(97, 84);
            this.txtFreq.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFreq.Name = "txtFreq";
            this.txtFreq.Size = new System.Drawing.Size(50, 23);
            this.txtFreq.TabIndex = 40;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(7, 50);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(86, 23);
            this.label17.TabIndex = 9;
            this.label17.Text = "Format:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSetTicks
            // 
            this.btnSetTicks.Location = new System.Drawing.Point(426, 424);
            this.btnSetTicks.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSetTicks.Name = "btnSetTicks";
            this.btnSetTicks.Size = new System.Drawing.Size(82, 27);
            this.btnSetTicks.TabIndex = 58;
            this.btnSetTicks.Text = "&Set Ticks Based on Min/Max";
            this.toolTip1.SetToolTip(this.btnSetTicks, "Set Ticks Based on Min/Max");
            this.btnSetTicks.UseVisualStyleBackColor = true;
            this.btnSetTicks.Click += new System.EventHandler(this.btnSetTicks_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.groupBox4);
            this.groupBox3.Controls.Add(this.lineAxis);
            this.groupBox3.Controls.Add(this.lineTick);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Location = new System.Drawing.Point(470, 88);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(267, 192);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Axis Formatting";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.chkShowGridLine);
            this.groupBox4.Controls.Add(this.lineMajor);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.lineMinor);
            this.groupBox4.Controls.Add(this.label12);
            this.groupBox4.Location = new System.Drawing.Point(8, 73);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(252, 112);
            this.groupBox4.TabIndex = 9;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Grid Line Options";
            // 
            // chkShowGridLine
            // 
            this.chkShowGridLine.AutoSize = true;
            this.chkShowGridLine.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowGridLine.Location = new System.Drawing.Point(182, 22);
            this.chkShowGridLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowGridLine.Name = "chkShowGridLine";
            this.chkShowGridLine.Size = new System.Drawing.Size(55, 19);
            this.chkShowGridLine.TabIndex = 26;
            this.chkShowGridLine.Text = "Show";
            this.toolTip1.SetToolTip(this.chkShowGridLine, "Show/Hide Major and Minor grid line");
            this.chkShowGridLine.UseVisualStyleBackColor = true;
            // 
            // lineMajor
            // 
            this.lineMajor.BackColor = System.Drawing.SystemColors.Window;
            this.lineMajor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineMajor.Location = new System.Drawing.Point(153, 47);
            this.lineMajor.Margin = new System.Windows.Forms.Padding(5);
            this.lineMajor.Name = "lineMajor";
            this.lineMajor.Size = new System.Drawing.Size(90, 22);
            this.lineMajor.TabIndex = 36;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(4, 46);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(144, 23);
            this.label11.TabIndex = 22;
            this.label11.Text = "Major Grid Line:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lineMinor
            // 
            this.lineMinor.BackColor = System.Drawing.SystemColors.Window;
            this.lineMinor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineMinor.Location = new System.Drawing.Point(153, 77);
            this.lineMinor.Margin = new System.Windows.Forms.Padding(5);
            this.lineMinor.Name = "lineMinor";
            this.lineMinor.Size = new System.Drawing.Size(90, 22);
            this.lineMinor.TabIndex = 37;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(4, 76);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(144, 23);
            this.label12.TabIndex = 24;
            this.label12.Text = "Minor Grid Line:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lineAxis
            // 
            this.lineAxis.BackColor = System.Drawing.SystemColors.Window;
            this.lineAxis.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineAxis.Location = new System.Drawing.Point(161, 18);
            this.lineAxis.Margin = new System.Windows.Forms.Padding(5);
            this.lineAxis.Name = "lineAxis";
            this.lineAxis.Size = new System.Drawing.Size(90, 22);
            this.lineAxis.TabIndex = 35;
            // 
            // lineTick
            // 
            this.lineTick.BackColor = System.Drawing.SystemColors.Window;
            this.lineTick.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineTick.Location = new System.Drawing.Point(161, 47);
            this.lineTick.Margin = new System.Windows.Forms.Padding(5);
            this.lineTick.Name = "lineTick";
            this.lineTick.Size = new System.Drawing.Size(90, 22);
            this.lineTick.TabIndex = 38;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(35, 17);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(121, 23);
            this.label4.TabIndex = 6;
            this.label4.Text = "Axis Line:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(34, 46);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(122, 23);
            this.label10.TabIndex = 20;
            this.label10.Text = "Tick Line:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbAxisScaling
            // 
            this.grbAxisScaling.Controls.Add(this.dtpDateMax);
            this.grbAxisScaling.Controls.Add(this.dtpDateMin);
            this.grbAxisScaling.Controls.Add(this.txtDateMax);
            this.grbAxisScaling.Controls.Add(this.txtDateMin);
            this.grbAxisScaling.Controls.Add(this.btnNumberFormat);
            this.grbAxisScaling.Controls.Add(this.chkAxisVisible);
            this.grbAxisScaling.Controls.Add(this.chkLabelAuto);
            this.grbAxisScaling.Controls.Add(this.btnUnitConvert);
            this.grbAxisScaling.Controls.Add(this.txtFormat);
            this.grbAxisScaling.Controls.Add(this.btnAxisOption);
            this.grbAxisScaling.Controls.Add(this.btnLabelFont);
            this.grbAxisScaling.Controls.Add(this.label13);
            this.grbAxisScaling.Controls.Add(this.chkAxisMinor);
            this.grbAxisScaling.Controls.Add(this.chkAxisMajor);
            this.grbAxisScaling.Controls.Add(this.txtAxisMinor);
            this.grbAxisScaling.Controls.Add(this.label8);
            this.grbAxisScaling.Controls.Add(this.txtAxisMajor);
            this.grbAxisScaling.Controls.Add(this.label9);
            this.grbAxisScaling.Controls.Add(this.txtAxisMax);
            this.grbAxisScaling.Controls.Add(this.label7);
            this.grbAxisScaling.Controls.Add(this.txtAxisMin);
            this.grbAxisScaling.Controls.Add(this.label6);
            this.grbAxisScaling.Controls.Add(this.chkZoomEffect);
            this.grbAxisScaling.Controls.Add(this.chkAxisReverse);
            this.grbAxisScaling.Controls.Add(this.chkAxisAuto);
            this.grbAxisScaling.Controls.Add(this.cbxAxisType);
            this.grbAxisScaling.Controls.Add(this.label5);
            this.grbAxisScaling.Location = new System.Drawing.Point(13, 88);
            this.grbAxisScaling.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbAxisScaling.Name = "grbAxisScaling";
            this.grbAxisScaling.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbAxisScaling.Size = new System.Drawing.Size(448, 192);
            this.grbAxisScaling.TabIndex = 8;
            this.grbAxisScaling.TabStop = false;
            this.grbAxisScaling.Text = "Axis Scaling";
            // 
            // dtpDateMax
            // 
            this.dtpDateMax.Location = new System.Drawing.Point(286, 202);
            this.dtpDateMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dtpDateMax.Name = "dtpDateMax";
            this.dtpDateMax.Size = new System.Drawing.Size(23, 23);
            this.dtpDateMax.TabIndex = 55;
            this.dtpDateMax.ValueChanged += new System.EventHandler(this.dtpDateMax_ValueChanged);
            // 
            // dtpDateMin
            // 
            this.dtpDateMin.Location = new System.Drawing.Point(286, 168);
            this.dtpDateMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dtpDateMin.Name = "dtpDateMin";
            this.dtpDateMin.Size = new System.Drawing.Size(23, 23);
            this.dtpDateMin.TabIndex = 54;
            this.dtpDateMin.ValueChanged += new System.EventHandler(this.dtpDateMin_ValueChanged);
            // 
            // txtDateMax
            // 
            this.txtDateMax.Location = new System.Drawing.Point(57, 202);
            this.txtDateMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDateMax.Name = "txtDateMax";
            this.txtDateMax.Size = new System.Drawing.Size(229, 23);
            this.txtDateMax.TabIndex = 53;
            // 
            // txtDateMin
            // 
            this.txtDateMin.Location = new System.Drawing.Point(57, 168);
            this.txtDateMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDateMin.Name = "txtDateMin";
            this.txtDateMin.Size = new System.Drawing.Size(229, 23);
            this.txtDateMin.TabIndex = 52;
            // 
            // btnNumberFormat
            // 
            this.btnNumberFormat.Location = new System.Drawing.Point(124, 139);
            this.btnNumberFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNumberFormat.Name = "btnNumberFormat";
            this.btnNumberFormat.Size = new System.Drawing.Size(29, 27);
            this.btnNumberFormat.TabIndex = 51;
            this.btnNumberFormat.Text = "...";
            this.toolTip1.SetToolTip(this.btnNumberFormat, "Number format Options");
            this.btnNumberFormat.UseVisualStyleBackColor = true;
            this.btnNumberFormat.Click += new System.EventHandler(this.txtFormat_DoubleClick);
            // 
            // chkAxisVisible
            // 
            this.chkAxisVisible.AutoSize = true;
            this.chkAxisVisible.Location = new System.Drawing.Point(317, 27);
            this.chkAxisVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAxisVisible.Name = "chkAxisVisible";
            this.chkAxisVisible.Size = new System.Drawing.Size(60, 19);
            this.chkAxisVisible.TabIndex = 26;
            this.chkAxisVisible.Text = "Visible";
            this.toolTip1.SetToolTip(this.chkAxisVisible, "Show/Hide Axis");
            this.chkAxisVisible.UseVisualStyleBackColor = true;
            // 
            // chkLabelAuto
            // 
            this.chkLabelAuto.AutoSize = true;
            this.chkLabelAuto.Location = new System.Drawing.Point(160, 143);
            this.chkLabelAuto.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLabelAuto.Name = "chkLabelAuto";
            this.chkLabelAuto.Size = new System.Drawing.Size(52, 19);
            this.chkLabelAuto.TabIndex = 40;
            this.chkLabelAuto.Text = "Auto";
            this.chkLabelAuto.UseVisualStyleBackColor = true;
            this.chkLabelAuto.CheckedChanged += new System.EventHandler(this.chkLabelAuto_CheckedChanged);
            // 
            // btnUnitConvert
            // 
            this.btnUnitConvert.Location = new System.Drawing.Point(289, 139);
            this.btnUnitConvert.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnUnitConvert.Name = "btnUnitConvert";
            this.btnUnitConvert.Size = new System.Drawing.Size(144, 27);
            this.btnUnitConvert.TabIndex = 39;
            this.btnUnitConvert.Text = "Display Units";
            this.btnUnitConvert.UseVisualStyleBackColor = true;
            this.btnUnitConvert.Click += new System.EventHandler(this.btnUnitConvert_Click);
            // 
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(57, 141);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.ReadOnly = true;
            this.txtFormat.Size = new System.Drawing.Size(59, 23);
            this.txtFormat.TabIndex = 30;
            this.toolTip1.SetToolTip(this.txtFormat, "Number format of values. Press F2 for more details");
            this.txtFormat.TextChanged += new System.EventHandler(this.txtFormat_TextChanged);
            this.txtFormat.DoubleClick += new System.EventHandler(this.txtFormat_DoubleClick);
            this.txtFormat.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFormat_KeyDown);
            this.txtFormat.Leave += new System.EventHandler(this.txtFormat_Leave);
            // 
            // btnAxisOption
            // 
            this.btnAxisOption.Location = new System.Drawing.Point(243, 23);
            this.btnAxisOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAxisOption.Name = "btnAxisOption";
            this.btnAxisOption.Size = new System.Drawing.Size(63, 27);
            this.btnAxisOption.TabIndex = 29;
            this.btnAxisOption.Text = "Change";
            this.btnAxisOption.UseVisualStyleBackColor = true;
            this.btnAxisOption.Click += new System.EventHandler(this.btnAxisOption_Click);
            // 
            // btnLabelFont
            // 
            this.btnLabelFont.Location = new System.Drawing.Point(219, 139);
            this.btnLabelFont.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLabelFont.Name = "btnLabelFont";
            this.btnLabelFont.Size = new System.Drawing.Size(63, 27);
            this.btnLabelFont.TabIndex = 29;
            this.btnLabelFont.Text = "Font";
            this.btnLabelFont.UseVisualStyleBackColor = true;
            this.btnLabelFont.Click += new System.EventHandler(this.btnLabelFont_Click);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(-1, 139);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(59, 23);
            this.label13.TabIndex = 28;
            this.label13.Text = "Format:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkAxisMinor
            // 
            this.chkAxisMinor.AutoSize = true;
            this.chkAxisMinor.Location = new System.Drawing.Point(317, 111);
            this.chkAxisMinor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAxisMinor.Name = "chkAxisMinor";
            this.chkAxisMinor.Size = new System.Drawing.Size(52, 19);
            this.chkAxisMinor.TabIndex = 19;
            this.chkAxisMinor.Text = "Auto";
            this.chkAxisMinor.UseVisualStyleBackColor = true;
            this.chkAxisMinor.CheckedChanged += new System.EventHandler(this.chkAxisMinor_CheckedChanged);
            // 
            // chkAxisMajor
            // 
            this.chkAxisMajor.AutoSize = true;
            this.chkAxisMajor.Location = new System.Drawing.Point(317, 81);
            this.chkAxisMajor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAxisMajor.Name = "chkAxisMajor";
            this.chkAxisMajor.Size = new System.Drawing.Size(52, 19);
            this.chkAxisMajor.TabIndex = 18;
            this.chkAxisMajor.Text = "Auto";
            this.chkAxisMajor.UseVisualStyleBackColor = true;
            this.chkAxisMajor.CheckedChanged += new System.EventHandler(this.chkAxisMajor_CheckedChanged);
            // 
            // txtAxisMinor
            // 
            this.txtAxisMinor.Location = new System.Drawing.Point(219, 110);
            this.txtAxisMinor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAxisMinor.Name = "txtAxisMinor";
            this.txtAxisMinor.Size = new System.Drawing.Size(86, 23);
            this.txtAxisMinor.TabIndex = 17;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(154, 108);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(68, 23);
            this.label8.TabIndex = 16;
            this.label8.Text = "Minor:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAxisMajor
            // 
            this.txtAxisMajor.Location = new System.Drawing.Point(219, 80);
            this.txtAxisMajor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAxisMajor.Name = "txtAxisMajor";
            this.txtAxisMajor.Size = new System.Drawing.Size(86, 23);
            this.txtAxisMajor.TabIndex = 15;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(150, 78);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(70, 23);
            this.label9.TabIndex = 14;
            this.label9.Text = "Major:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAxisMax
            // 
            this.txtAxisMax.Location = new System.Drawing.Point(57, 110);
            this.txtAxisMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAxisMax.Name = "txtAxisMax";
            this.txtAxisMax.Size = new System.Drawing.Size(86, 23);
            this.txtAxisMax.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(0, 108);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 23);
            this.label7.TabIndex = 12;
            this.label7.Text = "Max:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAxisMin
            // 
            this.txtAxisMin.Location = new System.Drawing.Point(57, 80);
            this.txtAxisMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAxisMin.Name = "txtAxisMin";
            this.txtAxisMin.Size = new System.Drawing.Size(86, 23);
            this.txtAxisMin.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(3, 78);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(55, 23);
            this.label6.TabIndex = 10;
            this.label6.Text = "Min:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label6.Click += new System.EventHandler(this.label6_Click);
            // 
            // chkZoomEffect
            // 
            this.chkZoomEffect.AutoSize = true;
            this.chkZoomEffect.Location = new System.Drawing.Point(192, 52);
            this.chkZoomEffect.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkZoomEffect.Name = "chkZoomEffect";
            this.chkZoomEffect.Size = new System.Drawing.Size(80, 19);
            this.chkZoomEffect.TabIndex = 9;
            this.chkZoomEffect.Text = "Zoomable";
            this.chkZoomEffect.UseVisualStyleBackColor = true;
            // 
            // chkAxisReverse
            // 
            this.chkAxisReverse.AutoSize = true;
            this.chkAxisReverse.Location = new System.Drawing.Point(317, 52);
            this.chkAxisReverse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAxisReverse.Name = "chkAxisReverse";
            this.chkAxisReverse.Size = new System.Drawing.Size(66, 19);
            this.chkAxisReverse.TabIndex = 9;
            this.chkAxisReverse.Text = "Reverse";
            this.chkAxisReverse.UseVisualStyleBackColor = true;
            // 
            // chkAxisAuto
            // 
            this.chkAxisAuto.AutoSize = true;
            this.chkAxisAuto.Location = new System.Drawing.Point(57, 52);
            this.chkAxisAuto.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAxisAuto.Name = "chkAxisAuto";
            this.chkAxisAuto.Size = new System.Drawing.Size(82, 19);
            this.chkAxisAuto.TabIndex = 9;
            this.chkAxisAuto.Text = "Auto Scale";
            this.chkAxisAuto.UseVisualStyleBackColor = true;
            this.chkAxisAuto.CheckedChanged += new System.EventHandler(this.chkAxisAuto_CheckedChanged);
            // 
            // cbxAxisType
            // 
            this.cbxAxisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAxisType.FormattingEnabled = true;
            this.cbxAxisType.Items.AddRange(new object[] {
            "Linear",
            "Logarithmic",
            "Date Time"});
            this.cbxAxisType.Location = new System.Drawing.Point(57, 25);
            this.cbxAxisType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxAxisType.Name = "cbxAxisType";
            this.cbxAxisType.Size = new System.Drawing.Size(166, 23);
            this.cbxAxisType.TabIndex = 9;
            this.cbxAxisType.SelectedIndexChanged += new System.EventHandler(this.cbxAxisType_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(18, 27);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 15);
            this.label5.TabIndex = 9;
            this.label5.Text = "Type:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAxisFont
            // 
            this.btnAxisFont.Location = new System.Drawing.Point(578, 61);
            this.btnAxisFont.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAxisFont.Name = "btnAxisFont";
            this.btnAxisFont.Size = new System.Drawing.Size(63, 27);
            this.btnAxisFont.TabIndex = 5;
            this.btnAxisFont.Text = "Font";
            this.btnAxisFont.UseVisualStyleBackColor = true;
            this.btnAxisFont.Click += new System.EventHandler(this.btnAxisFont_Click);
            // 
            // txtAxisTitle
            // 
            this.txtAxisTitle.Location = new System.Drawing.Point(111, 63);
            this.txtAxisTitle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAxisTitle.Name = "txtAxisTitle";
            this.txtAxisTitle.Size = new System.Drawing.Size(459, 23);
            this.txtAxisTitle.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(15, 61);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 23);
            this.label3.TabIndex = 3;
            this.label3.Text = "Axis Title:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbTopAxis);
            this.groupBox1.Controls.Add(this.rdbBottomAxis);
            this.groupBox1.Controls.Add(this.rdbRightAxis);
            this.groupBox1.Controls.Add(this.rdbLeftAxis);
            this.groupBox1.Location = new System.Drawing.Point(13, 3);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(593, 54);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Chart Axis";
            // 
            // rdbTopAxis
            // 
            this.rdbTopAxis.AutoSize = true;
            this.rdbTopAxis.Location = new System.Drawing.Point(478, 22);
            this.rdbTopAxis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTopAxis.Name = "rdbTopAxis";
            this.rdbTopAxis.Size = new System.Drawing.Size(69, 19);
            this.rdbTopAxis.TabIndex = 3;
            this.rdbTopAxis.Tag = "3";
            this.rdbTopAxis.Text = "Top Axis";
            this.rdbTopAxis.UseVisualStyleBackColor = true;
            this.rdbTopAxis.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // rdbBottomAxis
            // 
            this.rdbBottomAxis.AutoSize = true;
            this.rdbBottomAxis.Location = new System.Drawing.Point(318, 22);
            this.rdbBottomAxis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbBottomAxis.Name = "rdbBottomAxis";
            this.rdbBottomAxis.Size = new System.Drawing.Size(90, 19);
            this.rdbBottomAxis.TabIndex = 2;
            this.rdbBottomAxis.Tag = "2";
            this.rdbBottomAxis.Text = "Bottom Axis";
            this.rdbBottomAxis.UseVisualStyleBackColor = true;
            this.rdbBottomAxis.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // rdbRightAxis
            // 
            this.rdbRightAxis.AutoSize = true;
            this.rdbRightAxis.Location = new System.Drawing.Point(168, 22);
            this.rdbRightAxis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbRightAxis.Name = "rdbRightAxis";
            this.rdbRightAxis.Size = new System.Drawing.Size(78, 19);
            this.rdbRightAxis.TabIndex = 1;
            this.rdbRightAxis.Tag = "1";
            this.rdbRightAxis.Text = "Right Axis";
            this.rdbRightAxis.UseVisualStyleBackColor = true;
            this.rdbRightAxis.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // rdbLeftAxis
            // 
            this.rdbLeftAxis.AutoSize = true;
            this.rdbLeftAxis.Checked = true;
            this.rdbLeftAxis.Location = new System.Drawing.Point(26, 22);
            this.rdbLeftAxis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbLeftAxis.Name = "rdbLeftAxis";
            this.rdbLeftAxis.Size = new System.Drawing.Size(70, 19);
            this.rdbLeftAxis.TabIndex = 0;
            this.rdbLeftAxis.TabStop = true;
            this.rdbLeftAxis.Tag = "0";
            this.rdbLeftAxis.Text = "Left Axis";
            this.rdbLeftAxis.UseVisualStyleBackColor = true;
            this.rdbLeftAxis.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 479);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(757, 48);
            this.panel1.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(526, 13);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(432, 13);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmChartOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(757, 527);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChartOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Chart Options";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmChartOptions_KeyDown);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.grbMinor.ResumeLayout(false);
            this.grbMinor.PerformLayout();
            this.grbMajor.ResumeLayout(false);
            this.grbMajor.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.grbAxisScaling.ResumeLayout(false);
            this.grbAxisScaling.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The designer container; toolTip1 is created with it and released by Dispose. The ToolTip
        /// made in SetToolTips is not part of it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox grbAxisScaling;
        private System.Windows.Forms.CheckBox chkShowGridLine;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox chkAxisMinor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkAxisMajor;
        private System.Windows.Forms.TextBox txtAxisMinor;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtAxisMajor;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtAxisMax;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtAxisMin;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkAxisReverse;
        private System.Windows.Forms.CheckBox chkAxisAuto;
        private System.Windows.Forms.ComboBox cbxAxisType;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnAxisFont;
        private System.Windows.Forms.TextBox txtAxisTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Tags 3, 2, 1 and 0 on these buttons drive the switch in radioButton1_CheckedChanged.
        /// </summary>
        private System.Windows.Forms.RadioButton rdbTopAxis;
        private System.Windows.Forms.RadioButton rdbBottomAxis;
        private System.Windows.Forms.RadioButton rdbRightAxis;
        private System.Windows.Forms.RadioButton rdbLeftAxis;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtFormat;
        private System.Windows.Forms.Button btnLabelFont;
        private System.Windows.Forms.Label label13;
        private EVRALIX.Common.Graphics.Controls.LineControl lineTick;
        private EVRALIX.Common.Graphics.Controls.LineControl lineMinor;
        private EVRALIX.Common.Graphics.Controls.LineControl lineMajor;
        private EVRALIX.Common.Graphics.Controls.LineControl lineAxis;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkZoomEffect;
        private System.Windows.Forms.CheckBox chkshowgrd;
        private System.Windows.Forms.Button btnLegenOpt;
        private System.Windows.Forms.Button btnTitleOpt;
        private System.Windows.Forms.Button btnSubFont;
        private System.Windows.Forms.TextBox txtSubTitle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnMainFont;
        private System.Windows.Forms.TextBox txtMainTitle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnUnitConvert;
        private System.Windows.Forms.Button btnAxisOption;
        private System.Windows.Forms.CheckBox chkLabelAuto;
        private System.Windows.Forms.CheckBox chkShowBox;
        private EVRALIX.Common.Graphics.Controls.LineControl boxline;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox chkAxisVisible;
        private System.Windows.Forms.Button btnNumberFormat;
        private System.Windows.Forms.GroupBox grbMinor;
        private System.Windows.Forms.CheckBox chkMinorY;
        private System.Windows.Forms.CheckBox chkMinorW;
        private System.Windows.Forms.CheckBox chkMinorM;
        private System.Windows.Forms.CheckBox chkMinorD;
        private System.Windows.Forms.CheckBox chkMinorH;
        private System.Windows.Forms.CheckBox chkMinorSecond;
        private System.Windows.Forms.CheckBox chkMinorMin;
        private System.Windows.Forms.GroupBox grbMajor;
        private System.Windows.Forms.TextBox txtDateFormat;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.RadioButton rdbMajorY;
        private System.Windows.Forms.RadioButton rdbMajorM;
        private System.Windows.Forms.RadioButton rdbMajorW;
        private System.Windows.Forms.RadioButton rdbMajorD;
        private System.Windows.Forms.RadioButton rdbMajorMin;
        private System.Windows.Forms.CheckBox chkAutoFormat;
        private System.Windows.Forms.RadioButton rdbMajorH;
        /// <summary>
        /// Fill_Date_Formats binds this combo to key/value pairs, and SetTicks and
        /// cboFormatList_SelectedIndexChanged read its items as those pairs.
        /// </summary>
        private System.Windows.Forms.ComboBox cboFormatList;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox chkPosTickLabels;
        private System.Windows.Forms.TextBox txtFreq;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Button btnSetTicks;
        /// <summary>
        /// Each picker is paired with a text box. The pickers' ValueChanged handlers write
        /// formatted text into the boxes, and Form2DateParams reads the boxes, not the pickers.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpDateMax;
        private System.Windows.Forms.DateTimePicker dtpDateMin;
        private System.Windows.Forms.TextBox txtDateMax;
        private System.Windows.Forms.TextBox txtDateMin;
    }
}
