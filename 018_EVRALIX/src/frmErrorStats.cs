/*
 * Compares a measured data series with a model series over a chosen time window and shows the
 * error statistics as text. The constructor binds one series list to both combo boxes. Choosing a
 * series widens the shared window fields m_begin and m_end and rewrites the begin and end text
 * boxes. Compute parses those boxes back into day offsets from the base date, samples the model at
 * each data time by linear interpolation, collects the pairs in an ErrorStat and formats its
 * report. The static routines can be called without the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Controls;

namespace EVRALIX
{
    public class frmErrorStats : Form
    {

        protected List<ChartSeries> m_series;
        protected DateTime m_basedate;

        private IContainer components;
        private Label label1;
        private ComboBox cbxData;
        private ComboBox cbxModel;
        private Label label2;
        private TextBox txtEnd;
        private TextBox txtBegin;
        private Label label6;
        private Label label5;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private TextBox txtStats;
        private CheckBox checkBox1;
        private Button btnBreaks;

        /// <summary>
        /// Window bounds in days after m_basedate. They are NaN until the first selection sets
        /// them; after that they only widen to take in each selected series' X range.
        /// </summary>
        protected double m_begin = Double.NaN;
        protected double m_end = Double.NaN;
        /// <summary>
        /// The text boxes are filled with this format and read back by exact parsing in both button
        /// handlers, so display and parsing must keep the same format.
        /// </summary>
        protected string m_format = StringConstants.FormatDateTime;

        public frmErrorStats(List<ChartSeries> series, DateTime basedate)
        {
            InitializeComponent();
            m_series = series;
            m_basedate = basedate;
            // Must run after InitializeComponent, because it assigns to the combo boxes.
            BindList();
        }

        public void BindList()
        {
            cbxData.DataSource = m_series;
            // With its own BindingContext the model box keeps its own current item. Under the
            // form's shared context, two boxes bound to the same list would move together.
            cbxModel.BindingContext = new BindingContext();
            cbxModel.DataSource = m_series;
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (cbxData.SelectedItem != null && cbxModel.SelectedItem != null)
            {
                EVRALIX.Controls.ChartSeries data = (EVRALIX.Controls.ChartSeries)cbxData.SelectedItem;
                EVRALIX.Controls.ChartSeries model = (EVRALIX.Controls.ChartSeries)cbxModel.SelectedItem;
                System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
                // Nothing is computed if the edited text no longer matches the display format.
                DateTime tstart, tstop;
                if (!DateTime.TryParseExact(txtBegin.Text, m_format, ci, System.Globalization.DateTimeStyles.None, out tstart) ||
                    !DateTime.TryParseExact(txtEnd.Text, m_format, ci, System.Globalization.DateTimeStyles.None, out tstop)) return;
                // Converted to days after the base date, the units of the series X values, since
                // the window was built with AddDays. For example, 12 hours after the base date
                // gives 0.5.
                double begin = Math.Round(tstart.Subtract(m_basedate).TotalDays, 6);
                double end = Math.Round(tstop.Subtract(m_basedate).TotalDays, 6);
                // The units label comes from the data series' axis; an empty string is used when
                // the axis or its units are missing.
                string units = (data.YAxis != null && data.YAxis.ModelUnits != null) ? data.YAxis.ModelUnits.Abbr : "";
                ErrorStat stats;
                ErrorStatistics(data, model, begin, end, out stats);
                txtStats.Text = ErrorStatReport(stats, units);
            }
        }

        /// <summary>
        /// Both combo boxes use this handler, so picking either a data or a model series can widen
        /// the window. For example, a window of 2.0–5.0 and a new series spanning 1.5–4.0 gives
        /// 1.5–5.0.
        /// </summary>
        private void cbxData_SelectedIndexChanged(object sender, EventArgs e)
        {
            EVRALIX.Controls.ChartSeries data = (EVRALIX.Controls.ChartSeries)((ComboBox)sender).SelectedItem;
            if (data != null)
            {
                if (double.IsNaN(m_begin) || (m_begin > data.Xmin)) m_begin = data.Xmin;
                if (double.IsNaN(m_end) || (m_end < data.Xmax)) m_end = data.Xmax;
                txtBegin.Text = m_basedate.AddDays(m_begin).ToString(m_format);
                txtEnd.Text = m_basedate.AddDays(m_end).ToString(m_format);
            }
        }

        #region Statistics Routines

        /// <summary>
        /// Linear Temporal interpolation of series to specified time
        /// </summary>
        /// <param name="timeTol">Tolerance in minutes</param>
        public static double Interpolation(EVRALIX.Controls.ChartSeries series, double time, double timeTol = 5.0)
        {
            int i, lower, upper, npts;
            double dt, dx, sumwt, tol;
            // There are 1440 minutes in a day, so the default 5 minutes becomes about 0.00347
            // days.
            tol = timeTol / 1440.0;		//Decimal Days, as specified in minutes
            sumwt = 1.0;
            // npts is the last index, so a series with fewer than two points returns NaN.
            npts = series.Points.Count - 1;
            if (npts < 1) return Double.NaN;	//No data

            //Range Checking
            lower = 0; upper = npts;
            // A time more than tol beyond the first or last X gives NaN; a time within tol snaps
            // to the end value further down.
            if (time < series.Points[lower].X - tol || time > series.Points[upper].X + tol) return Double.NaN;
            //Sufficiently off bounds then nothing should be done

            //Binary Search to locate the bracketing points
            while (upper - lower > 1)
            {
                // The search relies on X values being ascending. It halves the range until lower
                // and upper are adjacent, with Points[lower].X <= time.
                dt = Math.Floor((lower + upper) / 2.0);			//Midpoint
                i = (int)dt;
                if (time >= series.Points[i].X)
                    lower = i;
                else
                    upper = i;
            }

            //Interpolate or project the Series (Initial Computation)
            dx = series.Points[upper].X - series.Points[lower].X;
            // A time within tol of a point returns that point's Y unchanged.
            if (Math.Abs(time - series.Points[lower].X) <= tol) return series.Points[lower].Y;
            if (Math.Abs(time - series.Points[upper].X) <= tol) return series.Points[upper].Y;
            // Points closer together than tol are averaged instead of being divided by a tiny gap.
            if (Math.Abs(dx) <= tol) return (0.5 * (series.Points[lower].Y + series.Points[upper].Y));
            try
            {
                // Example: points (0,10) and (1,20) at time 0.25 give sumwt 0.25 and a result of
                // 12.5.
                sumwt = (time - series.Points[lower].X) / dx;
                return series.Points[lower].Y + sumwt * (series.Points[upper].Y - series.Points[lower].Y);
            }
            catch (Exception ex)
            {
                // Any exception is passed to the shared error handler, and the method then returns
                // NaN.
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
            return Double.NaN;
        }

        public static void ErrorStatistics(EVRALIX.Controls.ChartSeries data, EVRALIX.Controls.ChartSeries model, 
            double timeBegin, double timeEnd, out ErrorStat stats)
        {
            stats = new ErrorStat();
            // If either series is empty, stats stays a fresh ErrorStat with nothing added, and
            // ComputeErrors is not called.
            if (model.Points.Count < 1 || data.Points.Count < 1) return;

            int index;
            double time, val_d, val_m;

            for (index = 0; index < data.Points.Count; index++)
            {
                time = data.Points[index].X;
                val_d = data.Points[index].Y;
                // Only data points inside the inclusive window with non-NaN time and value are
                // paired. The model is sampled at the data time, so val_m is NaN when that time
                // lies more than the tolerance outside the model's span.
                if (time >= timeBegin && time <= timeEnd && !Double.IsNaN(time) && !Double.IsNaN(val_d))
                {
                    val_m = Interpolation(model, time);
                    stats.Add(val_d, val_m, time, index, index);
                }
            }
            stats.ComputeErrors(timeBegin, timeEnd);
        }

        public static string ErrorStatReport(ErrorStat stats, string units = "")
        {
            string ret = "Time-Series Error Statistics:\r\n";
            string[] format = ErrorStat.ErrorFormat();
            // Exactly 28 lines are written, so ErrorFormat and the ErrorStat indexer must cover
            // indices 0–27. Each format gets the value as argument 0 and the units as argument 1.
            for (int i = 0; i < 28; i++)
                ret += string.Format(format[i] + "\r\n", stats[i], units);
            return ret;
        }
        #endregion

        private void frm_ErrorStats_Load(object sender, EventArgs e)
        {
        }

        private void btnBreaks_Click(object sender, EventArgs e)
        {
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
            DateTime tstart, tstop;
            // This is the same exact parse as in Compute; a box that fails to parse makes the
            // click do nothing.
            if (!DateTime.TryParseExact(txtBegin.Text, m_format, ci, System.Globalization.DateTimeStyles.None, out tstart) ||
                !DateTime.TryParseExact(txtEnd.Text, m_format, ci, System.Globalization.DateTimeStyles.None, out tstop)) return;
            // The breaks dialog receives the parsed window and is shown modally; nothing from it
            // is read back here.
            frmTimeBreaks frm = new frmTimeBreaks(tstart,tstop);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Both combo boxes share cbxData_SelectedIndexChanged. Close has DialogResult.Cancel, so
        /// it closes the form when it is shown as a dialog. Compute and Set Breaks are the only
        /// click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            cbxData = new ComboBox();
            cbxModel = new ComboBox();
            label2 = new Label();
            txtEnd = new TextBox();
            txtBegin = new TextBox();
            label6 = new Label();
            label5 = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            groupBox1 = new GroupBox();
            groupBox2 = new GroupBox();
            btnBreaks = new Button();
            checkBox1 = new CheckBox();
            groupBox3 = new GroupBox();
            txtStats = new TextBox();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new Point(11, 22);
            label1.Name = "label1";
            label1.Size = new Size(109, 23);
            label1.TabIndex = 1;
            label1.Text = "Data Series:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxData
            // 
            cbxData.FormattingEnabled = true;
            cbxData.Location = new Point(123, 22);
            cbxData.Margin = new Padding(3, 4, 3, 4);
            cbxData.Name = "cbxData";
            cbxData.Size = new Size(133, 23);
            cbxData.TabIndex = 2;
            cbxData.Tag = "0";
            cbxData.SelectedIndexChanged += new EventHandler(cbxData_SelectedIndexChanged);
            // 
            // cbxModel
            // 
            cbxModel.FormattingEnabled = true;
            cbxModel.Location = new Point(123, 52);
            cbxModel.Margin = new Padding(3, 4, 3, 4);
            cbxModel.Name = "cbxModel";
            cbxModel.Size = new Size(133, 23);
            cbxModel.TabIndex = 4;
            cbxModel.Tag = "1";
            cbxModel.SelectedIndexChanged += new EventHandler(cbxData_SelectedIndexChanged);
            // 
            // label2
            // 
            label2.Location = new Point(6, 52);
            label2.Name = "label2";
            label2.Size = new Size(114, 23);
            label2.TabIndex = 3;
            label2.Text = "Model Series:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtEnd
            // 
            txtEnd.Location = new Point(123, 50);
            txtEnd.Margin = new Padding(3, 4, 3, 4);
            txtEnd.Name = "txtEnd";
            txtEnd.Size = new Size(132, 23);
            txtEnd.TabIndex = 4;
            // 
            // txtBegin
            // 
            txtBegin.Location = new Point(123, 22);
            txtBegin.Margin = new Padding(3, 4, 3, 4);
            txtBegin.Name = "txtBegin";
            txtBegin.Size = new Size(132, 23);
            txtBegin.TabIndex = 2;
            // 
            // label6
            // 
            label6.Location = new Point(20, 50);
            label6.Name = "label6";
            label6.Size = new Size(100, 23);
            label6.TabIndex = 3;
            label6.Text = "Time End:";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            label5.Location = new Point(7, 22);
            label5.Name = "label5";
            label5.Size = new Size(112, 23);
            label5.TabIndex = 1;
            label5.Text = "Time Begin:";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnOK
            // 
            btnOK.Location = new Point(12, 307);
            btnOK.Margin = new Padding(3, 4, 3, 4);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(87, 26);
            btnOK.TabIndex = 4;
            btnOK.Text = "Compute";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(159, 307);
            btnCancel.Margin = new Padding(3, 4, 3, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(87, 26);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Close";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(cbxData);
            groupBox1.Controls.Add(cbxModel);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(label2);
            groupBox1.Location = new Point(12, 4);
            groupBox1.Margin = new Padding(3, 4, 3, 4);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(3, 4, 3, 4);
            groupBox1.Size = new Size(264, 88);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Series for Comparison";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btnBreaks);
            groupBox2.Controls.Add(checkBox1);
            groupBox2.Controls.Add(txtBegin);
            groupBox2.Controls.Add(label5);
            groupBox2.Controls.Add(label6);
            groupBox2.Controls.Add(txtEnd);
            groupBox2.Location = new Point(12, 101);
            groupBox2.Margin = new Padding(3, 4, 3, 4);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(3, 4, 3, 4);
            groupBox2.Size = new Size(264, 184);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            groupBox2.Text = "Timing Options";
            // 
            // btnBreaks
            // 
            btnBreaks.Location = new Point(124, 104);
            btnBreaks.Margin = new Padding(2, 2, 2, 2);
            btnBreaks.Name = "btnBreaks";
            btnBreaks.Size = new Size(131, 22);
            btnBreaks.TabIndex = 6;
            btnBreaks.Text = "Set Breaks";
            btnBreaks.UseVisualStyleBackColor = true;
            btnBreaks.Click += new EventHandler(btnBreaks_Click);
            // 
            // checkBox1
            // 
            checkBox1.CheckAlign = ContentAlignment.MiddleRight;
            checkBox1.Location = new Point(6, 76);
            checkBox1.Margin = new Padding(2, 2, 2, 2);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(250, 23);
            checkBox1.TabIndex = 5;
            checkBox1.Text = "Break into Periods?";
            checkBox1.TextAlign = ContentAlignment.MiddleRight;
            checkBox1.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(txtStats);
            groupBox3.Location = new Point(282, 4);
            groupBox3.Margin = new Padding(3, 4, 3, 4);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(3, 4, 3, 4);
            groupBox3.Size = new Size(353, 332);
            groupBox3.TabIndex = 2;
            groupBox3.TabStop = false;
            groupBox3.Text = "Comparison Statistics";
            // 
            // txtStats
            // 
            txtStats.Dock = DockStyle.Fill;
            txtStats.Location = new Point(3, 20);
            txtStats.Margin = new Padding(3, 4, 3, 4);
            txtStats.Multiline = true;
            txtStats.Name = "txtStats";
            txtStats.Size = new Size(347, 308);
            txtStats.TabIndex = 0;
            // 
            // frmErrorStats
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(650, 350);
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmErrorStats";
            ShowIcon = false;
            Text = "Error Statistics";
            Load += new EventHandler(frm_ErrorStats_Load);
            groupBox1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
