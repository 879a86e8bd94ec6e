/*
 * Drives the chart's own dialogs without a user on an STA thread, against the two-series EFDCChart
 * that MakeChart builds. Each test opens a form, sets its private controls through reflection,
 * clicks OK or Cancel, and then checks what reached the chart. Modal child dialogs are answered by
 * WhenUp, which starts a timer before the handler that opens the dialog is called; the timer's
 * ticks then run inside the dialog's modal loop, where they find the form and act on it.
 * DialogService.Impl is swapped for Quiet so message boxes return Ok without showing. Close
 * disposes the timers, forms and chart and puts the saved service back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EE;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.Chart
{
    /// <summary>
    /// The dialogs a plot's chart opens on itself: Chart Options (016 frmChartOptions) with its date
    /// axis options (frmDateAxis) and Display Units, and the 2DV view settings (frmChartViewSetting).
    /// The chart shows -3, -1.5, 0 and -5, -1.5, 2 m at days 1, 2, 3.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ChartOptionsDialogTests
    {
        /// <summary>
        /// Answers every message box with Ok, so no test blocks on a prompt.
        /// </summary>
        class Quiet : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        /// <summary>
        /// Lets reflection reach the private designer fields and click handlers of the forms.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Timers are kept so Close disposes them, including one whose dialog never came up and
        /// would otherwise keep ticking.
        /// </summary>
        readonly List<Timer> m_timers = new List<Timer>();
        readonly List<Form> m_forms = new List<Form>();
        IDialogService m_saved;
        EFDCChart m_chart;

        [SetUp]
        public void MakeChart()
        {
            // Saved here and restored in Close, so other fixtures get the service back.
            m_saved = DialogService.Impl;
            DialogService.Impl = new Quiet();
            // DateBase anchors the date axis; the date-axis test reads x = 1 through it.
            m_chart = new EFDCChart(600, 400) { DateBase = new DateTime(2026, 1, 1) };
            foreach (var y in new[] { new[] { -3, -1.5, 0 }, new[] { -5, -1.5, 2 } })
            {
                var s = new EFDCSeries(m_chart);
                for (int i = 0; i < 3; i++) s.Add(i + 1, y[i]);
                m_chart.Add(s);
            }
            // Both left-axis units are metres; the DisplayUnits test converts from them.
            m_chart.LeftAxis.Units = new Units[] { new UnitLengthMeter(), new UnitLengthMeter() };
        }

        [TearDown]
        public void Close()
        {
            foreach (var t in m_timers) t.Dispose();
            foreach (var f in m_forms) f.Dispose();
            m_chart.Dispose();
            DialogService.Impl = m_saved;
        }

        static object Get(object o, string name)
        {
            // Walks up the base types because a private field declared on a base class is not
            // found on the derived type.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var fi = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (fi != null) return fi.GetValue(o);
            }
            // A missing field gives null, so Field<T> returns null for a reference type instead of
            // throwing.
            return null;
        }
        static T Field<T>(object o, string name) => (T)Get(o, name);
        /// <summary>
        /// Invokes a click handler with the form as sender, as a real click would; it throws if no
        /// method has that name.
        /// </summary>
        static void Call(Form f, string handler) => f.GetType().GetMethod(handler, Any).Invoke(f, new object[] { f, EventArgs.Empty });

        /// <summary>
        /// Show rather than ShowDialog keeps the test in control, and DoEvents lets the form's load
        /// work run before controls are touched.
        /// </summary>
        T Open<T>(T f) where T : Form { m_forms.Add(f); f.Show(); Application.DoEvents(); return f; }

        // Works the first visible modal form that matches as it comes up, in its own modal loop.
        void WhenUp(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new Timer { Interval = 100 };
            m_timers.Add(timer);
            timer.Tick += (s, e) =>
            {
                // Only visible modal forms count, so the form the test opened with Show is never
                // matched.
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Modal && match(x));
                if (f == null) return;
                // Stops before acting, so a handler that spins its own loop cannot match the same
                // form again.
                timer.Stop();
                act(f);
            };
            // The timer must be started before the call that opens the dialog, because that call
            // blocks until the dialog closes.
            timer.Start();
        }

        // Mono's font dialog (a DialogForm owned by the FontDialog) answered with the given font.
        void AnswerFont(Font font) => WhenUp(f => Get(f, "owner") is FontDialog, f =>
        {
            // The matched form's owner field holds the FontDialog whose font and OK button are
            // set.
            var fd = (FontDialog)Get(f, "owner");
            fd.Font = font;
            Field<Button>(fd, "okButton").PerformClick();
        });

        [Test]
        public void AxesVisitedBeforeOkKeepTheirFormatAndDateLimits()
        {
            // A date axis makes the bottom-axis page show date fields instead of numbers.
            m_chart.BottomAxis.AxisType = TransformationType.DateTime;
            var f = Open(new frmChartOptions(m_chart));
            // Switching radio buttons moves the page to another axis; the format typed for the
            // left axis must survive the switch.
            Field<RadioButton>(f, "rdbLeftAxis").Checked = true;
            Field<CheckBox>(f, "chkLabelAuto").Checked = false;
            Field<TextBox>(f, "txtFormat").Text = "F3";
            Field<RadioButton>(f, "rdbBottomAxis").Checked = true;
            Assert.That(Field<TextBox>(f, "txtDateMin").Text, Is.EqualTo("2026-01-02 00:00:00"));
            // With auto off, the shown date limits become the axis range, and OK must turn them
            // back into 1 and 3.
            Field<CheckBox>(f, "chkAxisAuto").Checked = false;
            Field<Button>(f, "btnOK").PerformClick();

            Assert.That(m_chart.LeftAxis.Format, Is.EqualTo("F3"));
            // The tolerance covers limits that go through date text and back.
            Assert.That(new[] { m_chart.BottomAxis.MinVal, m_chart.BottomAxis.MaxVal }, Is.EqualTo(new[] { 1.0, 3 }).Within(1e-6));
        }

        [Test]
        public void OkKeepsAManualAxisRangeFinerThanTheLabelFormat()
        {
            var axis = m_chart.LeftAxis;
            axis.AutoScale = false;
            axis.MinVal = -5;
            // 2.004 carries three decimals while the format shows two; OK must not round the
            // stored limit to 2.00.
            axis.MaxVal = 2.004;
            axis.Format = "#0.00";
            var f = Open(new frmChartOptions(m_chart));
            Field<Button>(f, "btnOK").PerformClick();

            Assert.That(new[] { axis.MinVal, axis.MaxVal }, Is.EqualTo(new[] { -5, 2.004 }).Within(1e-9));
        }

        [Test]
        public void DisplayUnitsShowTheAxisInFeet()
        {
            var f = Open(new frmChartOptions(m_chart));
            // Registered before the handler that opens frmDisplayUnits modally.
            WhenUp(g => g is frmDisplayUnits, g =>
            {
                var output = Field<ComboBox>(g, "m_output");
                output.SelectedItem = output.Items.Cast<Units>().First(u => u is UnitLengthFoot);
                // AcceptButton clicks the form's default button.
                g.AcceptButton.PerformClick();
            });
            Call(f, "btnUnitConvert_Click");
            Field<Button>(f, "btnOK").PerformClick();

            var axis = m_chart.LeftAxis;
            Assert.That(axis.DisplayUnits.Abbr, Is.EqualTo(new UnitLengthFoot().Abbr));
            // -5 m, the lowest data value, converts to about -16.404 ft.
            Assert.That(axis.ModelUnits.ConvertTo(-5, axis.DisplayUnits), Is.EqualTo(-16.404).Within(1e-3));
            // Choosing units must leave autoscaling on.
            Assert.That(axis.AutoScale, Is.True);
        }

        [Test]
        public void DateAxisTitleOptionsKeepTheTitleSize()
        {
            var axis = m_chart.BottomAxis;
            axis.AxisType = TransformationType.DateTime;
            // A 12 pt bold title is set first, so a size reset by the dialog would show in the
            // assertion.
            axis.Title.Font = new Font(axis.Title.Font.Name, 12, FontStyle.Bold);
            var d = Open(new frmDateAxis(m_chart, axis));
            // The title dialog is confirmed without changes.
            WhenUp(g => g is frmChartTitle, g => Field<Button>(g, "btnOK").PerformClick());
            Call(d, "btnTitleOptions_Click");
            Field<Button>(d, "btnOK").PerformClick();

            Assert.That(axis.Title.Font.Size, Is.EqualTo(12));
        }

        [Test]
        public void ViewSettingsKeepTheTitleSizeWhenTheFontDialogIsConfirmed()
        {
            m_chart.MainTitle.Font = new Font(m_chart.MainTitle.Font.Name, 16, FontStyle.Bold);
            var f = Open(new frmChartViewSetting(m_chart, m_chart.MainTitle, m_chart.SubTitle, m_chart.Legend));
            // The font dialog is confirmed without choosing a different font.
            WhenUp(g => Get(g, "owner") is FontDialog, g => Field<Button>(Get(g, "owner"), "okButton").PerformClick());
            Call(f, "btnMainFont_Click");
            Field<Button>(f, "btnOK").PerformClick();

            Assert.That(m_chart.MainTitle.Font.Size, Is.EqualTo(16));
        }

        [Test]
        public void ViewSettingsWriteTheLegendFontOnlyOnOk()
        {
            float size = m_chart.Legend.Font.Size;
            var cancelled = Open(new frmChartViewSetting(m_chart, m_chart.MainTitle, m_chart.SubTitle, m_chart.Legend));
            // First round: a 20 pt answer followed by Cancel must leave the legend size as it was.
            AnswerFont(new Font(m_chart.Legend.Font.Name, 20));
            Call(cancelled, "btnLegendText_Click");
            Field<Button>(cancelled, "btnCancel").PerformClick();
            Assert.That(m_chart.Legend.Font.Size, Is.EqualTo(size));

            var ok = Open(new frmChartViewSetting(m_chart, m_chart.MainTitle, m_chart.SubTitle, m_chart.Legend));
            // Second round: a 14 pt answer followed by OK must reach the legend.
            AnswerFont(new Font(m_chart.Legend.Font.Name, 14));
            Call(ok, "btnLegendText_Click");
            Field<Button>(ok, "btnOK").PerformClick();
            Assert.That(m_chart.Legend.Font.Size, Is.EqualTo(14));
        }
    }
}
