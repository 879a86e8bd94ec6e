/*
 * Lets the user edit a ChartAxis used as a date axis. The constructor copies the axis into the
 * controls through Fill_Date_Formats, which ends by calling SetTicks. The user then edits the
 * controls, and btnOK_Click writes them back into m_axis, with GetTicks handling the tick fields
 * last. Axis limits are kept as fractional day offsets from the chart's DateBase and are shown as
 * formatted date text. btnSetTicks_Click is different: it writes tick defaults straight into the
 * axis and then reloads the tick controls from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;

namespace EVRALIX
{
    public partial class frmDateAxis : frmBase
    {
        /// <summary>
        /// The axis being edited. Every write in this form goes directly into this object.
        /// </summary>
        private ChartAxis m_axis;
        /// <summary>
        /// Only DateBase is used from the chart. It is the origin that MinVal and MaxVal count days
        /// from.
        /// </summary>
        private EVRALIXChart m_dsichart;

        /// <summary>
        /// With a null axis nothing is loaded, and the controls keep their designer defaults.
        /// </summary>
        public frmDateAxis(EVRALIXChart parent, ChartAxis axis)
        {
            InitializeComponent();
            m_dsichart = parent;
            m_axis = axis;
            if (m_axis != null)
            {
                Fill_Date_Formats();
                SetTicks();
            }
        }

        /// <summary>
        /// Copies the major tick unit and the minor tick flags from DateAxis into the controls. If
        /// TicksMajor is none of the six values tested here, this method checks no radio button.
        /// </summary>
        private void SetTicks()
        {
            if (m_axis.DateAxis.TicksMajor == DateTickType.HOURS)
            {
                rdbMajorH.Checked = true;
            }
            else if (m_axis.DateAxis.TicksMajor == DateTickType.DAYS)
            {
                rdbMajorD.Checked = true;
            }
            else if (m_axis.DateAxis.TicksMajor == DateTickType.WEEKS)
            {
                rdbMajorW.Checked = true;
            }
            else if (m_axis.DateAxis.TicksMajor == DateTickType.MONTHS)
            {
                rdbMajorM.Checked = true;
            }
            else if (m_axis.DateAxis.TicksMajor == DateTickType.YEARS)
            {
                rdbMajorY.Checked = true;
            }
            else if (m_axis.DateAxis.TicksMajor == DateTickType.MINUTES)
            {
                rdbMajorMin.Checked = true;
            }

            // Each minor tick flag maps to its own checkbox, so any combination can be on at once.
            chkMinorSecond.Checked = m_axis.DateAxis.SecondTick;
            chkMinorMin.Checked = m_axis.DateAxis.MinuteTick;
            chkMinorH.Checked = m_axis.DateAxis.HourlyTick;
            chkMinorD.Checked = m_axis.DateAxis.DailyTick;
            chkMinorW.Checked = m_axis.DateAxis.WeeklyTick;
            chkMinorM.Checked = m_axis.DateAxis.MonthlyTick;
            chkMinorY.Checked = m_axis.DateAxis.YearlyTick;
            chkPosTickLabels.Checked = m_axis.DateAxis.ShowPosTickLabels;
            txtFreq.Text = m_axis.DateAxis.Frequency.ToString();
            chkShowGridLine.Checked = m_axis.ShowGridLine;
        }

        /// <summary>
        /// Reverse of SetTicks. If no major radio button is checked, TicksMajor keeps its current
        /// value.
        /// </summary>
        private void GetTicks()
        {
            if (rdbMajorH.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.HOURS;
            }
            else if (rdbMajorD.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.DAYS;
            }
            else if (rdbMajorW.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.WEEKS;
            }
            else if (rdbMajorM.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.MONTHS;
            }
            else if (rdbMajorY.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.YEARS;
            }
            else if (rdbMajorMin.Checked)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.MINUTES;
            }

            m_axis.DateAxis.SecondTick = chkMinorSecond.Checked;
            m_axis.DateAxis.MinuteTick = chkMinorMin.Checked;
            m_axis.DateAxis.HourlyTick = chkMinorH.Checked;
            m_axis.DateAxis.DailyTick = chkMinorD.Checked;
            m_axis.DateAxis.WeeklyTick = chkMinorW.Checked;
            m_axis.DateAxis.MonthlyTick = chkMinorM.Checked;
            m_axis.DateAxis.YearlyTick = chkMinorY.Checked;
            m_axis.DateAxis.ShowPosTickLabels = chkPosTickLabels.Checked;
            m_axis.DateAxis.Frequency = Utilities.ParseInt(txtFreq.Text, 0, "");
        }

        /// <summary>
        /// Binds the format list, then loads every other axis field. btnOK_Click casts SelectedItem
        /// to KeyValuePair&lt;string, string&gt;, so GetDateFormats must supply such pairs. Key is
        /// the stored format and Value is the text that is displayed.
        /// </summary>
        private void Fill_Date_Formats()
        {
            cboFormatList.DataSource = new BindingSource(Common.SystemHelpers.DateTimeHelpers.GetDateFormats(), null);
            cboFormatList.ValueMember = "Key";
            cboFormatList.DisplayMember = "Value";

            // AddDays accepts fractions, so an offset of 1.5 shows as DateBase plus one day and
            // twelve hours.
            dtpDateMin.Value = m_dsichart.DateBase.AddDays(m_axis.MinVal);
            dtpDateMax.Value = m_dsichart.DateBase.AddDays(m_axis.MaxVal);
            // The text boxes, not the pickers, are what btnOK_Click parses. Seconds are kept here
            // so the round trip does not lose them.
            txtDateMin.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMin.Value);
            txtDateMax.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMax.Value);
            txtAxisTitle.Text = m_axis.Title.Text;
            txtAxisTitle.Font = m_axis.Title.Font;
            chkAxisVisible.Checked = m_axis.Visible;
            chkAxisAuto.Checked = m_axis.AutoScale;
            chkAxisReverse.Checked = m_axis.Reverse;
            chkZoomEffect.Checked = m_axis.Zoomable;
            txtFormat.Text = m_axis.Format;
            txtFormat.Font = m_axis.Font;

            // All four line editors receive the axis visibility as their second argument.
            lineAxis.SetLine(m_axis.AxisLine, m_axis.Visible);
            lineMajor.SetLine(m_axis.MajorLines, m_axis.Visible);
            lineMinor.SetLine(m_axis.MinorLines, m_axis.Visible);
            lineTick.SetLine(m_axis.TickLines, m_axis.Visible);
            chkShowTickOut.Checked = m_axis.ShowTickOut;
            chkShowGridLine.Checked = m_axis.ShowGridLine;

            // FindString searches by the display text that btnOK_Click stored in
            // TextFormatDateTime. If nothing matches it returns -1, which leaves no item selected,
            // and OK then takes the typed-text branch.
            cboFormatList.SelectedIndex = cboFormatList.FindString(m_axis.DateAxis.TextFormatDateTime);
            SetTicks();
        }

        /// <summary>
        /// Only the preview font changes here. It reaches m_axis.Font when OK is pressed.
        /// </summary>
        private void btnLabelFont_Click(object sender, System.EventArgs e)
        {
            FontDialog fontDlg = new FontDialog();
            fontDlg.Font = txtFormat.Font;
            if (fontDlg.ShowDialog(this) == DialogResult.OK)
                txtFormat.Font = fontDlg.Font;
        }

        /// <summary>
        /// frmChartTitle is handed m_axis.Title itself. After it returns OK, the preview is rebuilt
        /// by reading that title back.
        /// </summary>
        private void btnTitleOptions_Click(object sender, System.EventArgs e)
        {
            frmChartTitle frmOption = new frmChartTitle(m_axis.Title, "");
            Utilities.SetControlCenter(this, frmOption);
            if (frmOption.ShowDialog(this) == DialogResult.OK)
            {
                // The title preview is always shown at 8 points, whatever size frmChartTitle
                // stored. The full font stays on m_axis.Title.
                txtAxisTitle.Font = new Font(m_axis.Title.Font.Name, 8, m_axis.Title.Font.Style);
                txtAxisTitle.Text = m_axis.Title.Text;
                txtAxisTitle.ForeColor = m_axis.Title.Color;
                // A background colour is copied only when filling is enabled and the colour is not
                // transparent. Alpha is forced to 255 so the text box gets an opaque colour. In
                // every other case the preview falls back to white.
                if (m_axis.Title.BgColor != Color.Transparent && m_axis.Title.IsFillBgColor == true)
                {
                    txtAxisTitle.BackColor = Color.FromArgb(255, m_axis.Title.BgColor);
                }
                else
                {
                    txtAxisTitle.BackColor = Color.White;
                }
            }
        }

        /// <summary>
        /// AutoScale is assigned before the limit check below, so that check sees the checkbox
        /// state just chosen. GetTicks runs last and overwrites every tick field from the controls.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (m_axis != null)
            {
                m_axis.Title.Text = txtAxisTitle.Text;
                m_axis.Visible = chkAxisVisible.Checked;
                m_axis.AutoScale = chkAxisAuto.Checked;
                m_axis.Reverse = chkAxisReverse.Checked;
                m_axis.ShowTickOut = chkShowTickOut.Checked;
                m_axis.Font = txtFormat.Font;
                m_axis.AxisLine = lineAxis.Pen;
                m_axis.MajorLines = lineMajor.Pen;
                m_axis.MinorLines = lineMinor.Pen;
                m_axis.TickLines = lineTick.Pen;
                m_axis.Zoomable = chkZoomEffect.Checked;
                m_axis.ShowGridLine = chkShowGridLine.Checked;

                // SelectedItem is null when the user has typed a format into the editable combo.
                // In that case the raw text is stored as both the format and its display text.
                if (cboFormatList.SelectedItem != null)
                {
                    KeyValuePair<string, string> objKeyValuePair = (KeyValuePair<string, string>)cboFormatList.SelectedItem;
                    m_axis.DateAxis.FormatDateTime = objKeyValuePair.Key.ToString();
                    m_axis.DateAxis.TextFormatDateTime = objKeyValuePair.Value;
                }
                else
                {
                    m_axis.DateAxis.FormatDateTime = cboFormatList.Text;
                    m_axis.DateAxis.TextFormatDateTime = cboFormatList.Text;
                }

                if (m_axis.AutoScale == false)
                {
                    // The limit becomes a day offset by taking the difference of OLE Automation
                    // dates. A date one and a half days after DateBase gives 1.5, the same unit
                    // that Fill_Date_Formats reads with AddDays.
                    m_axis.MinVal =  Utilities.ParseTime(txtDateMin.Text, DateTime.Now, "") .ToOADate() - m_dsichart.DateBase.ToOADate();
                    m_axis.MaxVal = Utilities.ParseTime(txtDateMax.Text, DateTime.Now, "").ToOADate() - m_dsichart.DateBase.ToOADate();
                }

                GetTicks();
            }
        }

        /// <summary>
        /// Re-runs the auto-scale handler so the range inputs are enabled to match the loaded
        /// checkbox, whether or not setting it in the constructor raised CheckedChanged.
        /// </summary>
        private void frm_ChartAxisDate_Load(object sender, System.EventArgs e)
        {
            AxisDateToolTip();
            chkAxisAuto_CheckedChanged(sender, e);
        }

        private void AxisDateToolTip()
        {
            System.Windows.Forms.ToolTip ToolTip1 = new System.Windows.Forms.ToolTip();
            ToolTip1.SetToolTip(this.chkShowGridLine, "Show Grid Line");
        }

        /// <summary>
        /// Only picker changes copy into the text box. Typing in the text box does not move the
        /// picker.
        /// </summary>
        private void dtpDateMin_ValueChanged(object sender, System.EventArgs e)
        {
            txtDateMin.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMin.Value);
        }

        private void dtpDateMax_ValueChanged(object sender, System.EventArgs e)
        {
            txtDateMax.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dtpDateMax.Value);
        }

        private void groupBox2_Enter(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// While auto scale is on, the range inputs are disabled. btnOK_Click then ignores their
        /// text.
        /// </summary>
        private void chkAxisAuto_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkAxisAuto.Checked)
            {
                txtDateMin.Enabled = false;
                txtDateMax.Enabled = false;
                dtpDateMin.Enabled = false;
                dtpDateMax.Enabled = false;
            }
            else
            {
                txtDateMin.Enabled = true;
                txtDateMax.Enabled = true;
                dtpDateMin.Enabled = true;
                dtpDateMax.Enabled = true;
            }
        }

        private void cboFormatList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        private void lineAxis_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Chooses tick defaults from the stored axis range in days, not from the range text boxes.
        /// For example, a range of 45 days is under 90 but not under 30, so it gets DAYS with
        /// "d-MMM-yy" and frequency 4. Because the button carries DialogResult.OK, the dialog
        /// closes after this handler without btnOK_Click running.
        /// </summary>
        private void btnSetTicks_Click(object sender, System.EventArgs e)
        {
            double dRange = m_axis.MaxVal - m_axis.MinVal;

            // All minor flags start cleared, so only the last branch turns one back on.
            m_axis.DateAxis.SecondTick = false;
            m_axis.DateAxis.MinuteTick = false;
            m_axis.DateAxis.HourlyTick = false;
            m_axis.DateAxis.DailyTick = false;
            m_axis.DateAxis.WeeklyTick = false;
            m_axis.DateAxis.MonthlyTick = false;
            m_axis.DateAxis.YearlyTick = false;

            // 1/24 of a day is one hour, so ranges shorter than an hour get minute ticks.
            if (dRange < (1.0f / 24))
            {
                m_axis.DateAxis.TicksMajor = DateTickType.MINUTES;
                m_axis.DateAxis.FormatDateTime = "mm:ss";
            }
            else if (dRange < 1.0)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.HOURS;
                m_axis.DateAxis.FormatDateTime = "hh:mm";
            }
            else if (dRange < 3.0)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.HOURS;
                m_axis.DateAxis.FormatDateTime = "d hh";
                m_axis.DateAxis.Frequency = 2;
            }
            else if (dRange < 30)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.DAYS;
                m_axis.DateAxis.FormatDateTime = "d-MMM-yy";
                m_axis.DateAxis.Frequency = 2;
            }
            else if (dRange < 90)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.DAYS;
                m_axis.DateAxis.FormatDateTime = "d-MMM-yy";
                m_axis.DateAxis.Frequency = 4;
            }
            else if (dRange < 366 * 1)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.WEEKS;
                m_axis.DateAxis.FormatDateTime = "MMM-yy";
            }
            else if (dRange < 366 * 2)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.WEEKS;
                m_axis.DateAxis.FormatDateTime = "MMM-yy";
                m_axis.DateAxis.Frequency = 2;
            }
            else if (dRange < 365 * 3)
            {
                m_axis.DateAxis.TicksMajor = DateTickType.WEEKS;
                m_axis.DateAxis.FormatDateTime = "MMM-yy";
                m_axis.DateAxis.Frequency = 3;
            }
            else
            {
                m_axis.DateAxis.TicksMajor = DateTickType.MONTHS;
                m_axis.DateAxis.FormatDateTime = "yyyy";
                m_axis.DateAxis.MonthlyTick = true;
            }

            // Sets the axis itself, not chkAxisAuto, and only FormatDateTime changes, not
            // TextFormatDateTime. SetTicks then refreshes only the tick controls and the grid-line
            // checkbox.
            m_axis.AutoScale = false;
            m_axis.DateAxis.ShowPosTickLabels = chkPosTickLabels.Checked;
            SetTicks();
        }

    }
}
