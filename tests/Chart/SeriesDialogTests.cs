/*
 * Opens the Data Series dialog on a chart of two series in SetUp and works it through reflection.
 * The dialog's list of series, its controls and its click handlers are private, so Listed, Field
 * and Call reach them by name. Modal input boxes are answered by a timer on the UI thread. The
 * chart is drawn to a bitmap to check how the applied gap intervals break the lines. DialogService
 * is replaced by Quiet for each test and restored in TearDown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.Chart
{
    /// <summary>
    /// The Data Series dialog a TS plot's Data Settings opens (016 frmEFDCSeries) on the plot's own
    /// chart: series 1 = -3, -1.5, 0 and series 2 = -5, -1.5, 2 at days 1, 2, 3.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SeriesDialogTests
    {
        class Quiet : IDialogService
        {
            /// <summary>
            /// Returns Ok at once, so no message box stops the test.
            /// </summary>
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        IDialogService m_saved;
        EFDCChart m_chart;
        frmEFDCSeries m_dlg;

        [SetUp]
        public void OpenDialog()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = new Quiet();
            m_chart = new EFDCChart(600, 400);
            m_chart.Add(Series(new[] { 1.0, 2, 3 }, new[] { -3, -1.5, 0 }));
            m_chart.Add(Series(new[] { 1.0, 2, 3 }, new[] { -5, -1.5, 2 }));
            m_dlg = new frmEFDCSeries(m_chart.Series, m_chart.Legend, 0);
            m_dlg.Show();
            Application.DoEvents();
        }

        [TearDown]
        public void CloseDialog()
        {
            m_dlg.Dispose();
            m_chart.Dispose();
            DialogService.Impl = m_saved;
        }

        EFDCSeries Series(double[] x, double[] y)
        {
            var s = new EFDCSeries(m_chart);
            for (int i = 0; i < x.Length; i++) s.Add(x[i], y[i]);
            return s;
        }

        /// <summary>
        /// The dialog's working list of series: the tests read results from it, and add to it
        /// before rebinding the list box.
        /// </summary>
        List<EFDCSeries> Listed => (List<EFDCSeries>)m_dlg.GetType().GetField("m_listseries", Any).GetValue(m_dlg);
        T Field<T>(string name) => (T)m_dlg.GetType().GetField(name, Any).GetValue(m_dlg);
        void Call(string handler) => m_dlg.GetType().GetMethod(handler, Any).Invoke(m_dlg, new object[] { m_dlg, EventArgs.Empty });
        /// <summary>
        /// Clearing first matters when the list box allows several selected items, because there
        /// setting SelectedIndex adds to the selection instead of replacing it.
        /// </summary>
        void Select(int i) { var l = Field<ListBox>("lbxSeries"); l.ClearSelected(); l.SelectedIndex = i; }

        [Test]
        public void SubtractedSeriesIsStoredInTheResultSeries()
        {
            // The two input boxes of Add/Subtract Series: the operation, then "source source result".
            var answers = new Queue<string>(new[] { "-", "2 1 1" });
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The input box is found as the visible modal form that holds a text box, and its
                // first text box gets the next answer.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && f.Controls.OfType<TextBox>().Any());
                if (box == null) return;
                box.Controls.OfType<TextBox>().First().Text = answers.Dequeue();
                box.AcceptButton.PerformClick();
                // The timer stops once both answers are used; Call returns only after the second
                // box has closed.
                if (answers.Count == 0) timer.Stop();
            };
            timer.Start();
            Select(0);
            Call("btnAddSubSeries_Click");
            timer.Dispose();

            // Series 2 minus series 1 gives -5 - (-3) = -2, then 0, then 2 - 0 = 2. The result is
            // written over series 1 rather than added as a new series, with Ymin and Ymax updated
            // to match.
            Assert.That(Listed.Count, Is.EqualTo(2));
            Assert.That(Listed[0].Points.Select(p => p.Y), Is.EqualTo(new[] { -2.0, 0, 2 }));
            Assert.That(new[] { Listed[0].Ymin, Listed[0].Ymax }, Is.EqualTo(new[] { -2.0, 2 }));
        }

        [Test]
        public void HighPassFilterLeavesTheSwingAroundZero()
        {
            // 8 values 3 h apart swinging +-0.5 m around -5 m.
            var swing = Series(Enumerable.Range(0, 8).Select(i => 1 + i * 0.125).ToArray(), Enumerable.Range(0, 8).Select(i => i % 2 == 0 ? -4.5 : -5.5).ToArray());
            Listed.Add(swing);
            // A new BindingSource is set so that the list box shows the added third series and
            // Select(2) can pick it.
            Field<ListBox>("lbxSeries").DataSource = new BindingSource(Listed, null);
            Select(2);
            Field<TextBox>("txtHoursFilter").Text = "48";
            Field<RadioButton>("radioButton1").Checked = true;
            // The mean of -4.5 and -5.5 is -5, so taking it away leaves +0.5 and -0.5 in turn. The
            // filter adds its result as a fourth series.
            Call("btnFilter_Click");

            Assert.That(Listed.Count, Is.EqualTo(4));
            Assert.That(Listed[3].Points.Select(p => p.Y), Is.EqualTo(new[] { 0.5, -0.5, 0.5, -0.5, 0.5, -0.5, 0.5, -0.5 }).Within(1e-4));
        }

        [Test]
        public void CancelPutsBackTheAxesTheSideButtonsChanged()
        {
            ChartAxis left = m_chart.LeftAxis, right = m_chart.RightAxis;
            double min = left.MinVal, max = left.MaxVal;
            // Assume marks the test inconclusive, rather than failing it, if the right axis starts
            // out visible.
            Assume.That(right.Visible, Is.False);
            // Series 2 on the right axis, then series 1 back on the left, as a user clicks them.
            Select(1);
            Field<RadioButton>("rdbRight").Checked = true;
            Select(0);
            Field<RadioButton>("rdbLeft").Checked = true;
            // Setting Checked raises CheckedChanged, not Click, so the left button's click handler
            // is called by hand.
            Call("rdbLeft_Click");
            Field<Button>("btnCancel").PerformClick();

            // After Cancel, both the left axis's limits and the right axis's hidden state must be
            // as they were before the clicks.
            Assert.That(new[] { left.MinVal, left.MaxVal }, Is.EqualTo(new[] { min, max }));
            Assert.That(right.Visible, Is.False);
        }

        [Test]
        public void GapIntervalInHoursBreaksLongerStepsAndKeepsTheLastPoint()
        {
            // Series 1: 12 h on 24-h steps, a break at every step; series 2: 48 h, one line.
            Field<ListBox>("lbxSeries").SelectedIndex = 0;
            Field<CheckBox>("chkUsedInterval").Checked = true;
            Field<TextBox>("txtInterval").Text = "12";
            Call("btnApplyInterval_Click");
            Select(1);
            Field<CheckBox>("chkUsedInterval").Checked = true;
            Field<TextBox>("txtInterval").Text = "48";
            Call("btnApplyInterval_Click");
            Field<Button>("btnOK").PerformClick();
            EFDCSeries s1 = m_chart.Series[0], s2 = m_chart.Series[1];

            using (var bmp = new Bitmap(600, 400))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                m_chart.Draw(g, new RectangleF(0, 0, 600, 400), true, true);
                // These are midpoints of one step. Series 2 goes from -1.5 at day 2 to 2 at day 3
                // and so passes (2.5, 0.25); series 1 would pass (1.5, -2.25), between -3 and
                // -1.5, if it were joined.
                Assert.That(Near(bmp, 2.5, 0.25, s2.LineStyle.Color), Is.True, "series 2 from day 2 to its last point");
                Assert.That(Near(bmp, 1.5, -2.25, s1.LineStyle.Color), Is.False, "series 1 broken between days 1 and 2");
            }
        }

        // True when a pixel within 2 px of the data point's screen position has the given colour.
        bool Near(Bitmap bmp, double x, double y, Color color)
        {
            PointF p = m_chart.ScreenCoords(m_chart.BottomAxis, m_chart.LeftAxis, new DataPoint(x, y));
            for (int dx = -2; dx <= 2; dx++)
                for (int dy = -2; dy <= 2; dy++)
                {
                    Color c = bmp.GetPixel((int)Math.Round(p.X) + dx, (int)Math.Round(p.Y) + dy);
                    // A summed channel distance under 60 allows for anti-aliased pixels along the
                    // line.
                    if (Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 60)
                        return true;
                }
            return false;
        }
    }
}
