using System;
using System.Collections.Generic;
using System.Globalization;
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
    /// A plot's left axis shown in feet through Chart Options > Display Units (016 frmChartOptions):
    /// the chart shows -3, -1.5, 0 and -5, -1.5, 2 m at days 1, 2, 3, so the axis runs from -17.5 to
    /// 7.5 ft.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class AxisTickLabelTests
    {
        class Quiet : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly List<Timer> m_timers = new List<Timer>();
        readonly List<Form> m_forms = new List<Form>();
        IDialogService m_saved;
        EFDCChart m_chart;

        [SetUp]
        public void MakeChart()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = new Quiet();
            m_chart = new EFDCChart(600, 400) { DateBase = new DateTime(2026, 1, 1) };
            foreach (var y in new[] { new[] { -3, -1.5, 0 }, new[] { -5, -1.5, 2 } })
            {
                var s = new EFDCSeries(m_chart);
                for (int i = 0; i < 3; i++) s.Add(i + 1, y[i]);
                m_chart.Add(s);
            }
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

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var fi = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (fi != null) return (T)fi.GetValue(o);
            }
            return default(T);
        }

        // Works the first visible modal form that matches as it comes up, in its own modal loop.
        void WhenUp(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new Timer { Interval = 100 };
            m_timers.Add(timer);
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Modal && match(x));
                if (f == null) return;
                timer.Stop();
                act(f);
            };
            timer.Start();
        }

        [Test]
        public void FootLabelsSitOnTheirTicks()
        {
            var f = new frmChartOptions(m_chart);
            m_forms.Add(f); f.Show(); Application.DoEvents();
            WhenUp(g => g is frmDisplayUnits, g =>
            {
                var output = Field<ComboBox>(g, "m_output");
                output.SelectedItem = output.Items.Cast<Units>().First(u => u is UnitLengthFoot);
                g.AcceptButton.PerformClick();
            });
            f.GetType().GetMethod("btnUnitConvert_Click", Any).Invoke(f, new object[] { f, EventArgs.Empty });
            Field<Button>(f, "btnOK").PerformClick();

            // The plot fits its auto-scaled axis to the data (-5 to 2 m) as it redraws.
            var axis = m_chart.LeftAxis;
            axis.MinVal = -5;
            axis.MaxVal = 2;
            axis.UpdateTicks();
            // Each label reads the value of its tick in feet.
            var feet = axis.TickValues.Select(v => axis.ModelUnits.ConvertTo(v, axis.DisplayUnits)).ToArray();
            var labels = axis.TickLabels.Select(l => double.Parse(l, CultureInfo.InvariantCulture)).ToArray();
            Assert.That(labels, Is.EqualTo(feet).Within(1e-6));
            Assert.That(labels.First(), Is.EqualTo(-17.5).Within(1e-6));
            Assert.That(labels.Last(), Is.EqualTo(7.5).Within(1e-6));
        }

        [Test]
        public void SpanOfOneIsLabelledInTenths()
        {
            // A longitudinal profile with every cell at -1.5 m: the chart opens its flat range by
            // 0.5 each way (EFDCChart.Add) and the auto-scaled axis rounds it to -2.0 .. -0.9.
            var axis = m_chart.LeftAxis;
            axis.MinVal = -2;
            axis.MaxVal = -1;
            axis.UpdateTicks();
            var expected = Enumerable.Range(0, 12).Select(i => (-2 + 0.1 * i).ToString("F1", CultureInfo.InvariantCulture)).ToArray();
            Assert.That(axis.TickLabels, Is.EqualTo(expected));
        }
    }
}
