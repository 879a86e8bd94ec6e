using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// New 2DH View (ViewTestModel with three daily steps: 2 m deep at day 1, then 2 + 0.5 t I m at
    /// step t, I = 3..7 the cell's column) with the Water Depth surface selected: Ctrl+H makes a
    /// habitat layer whose options set its criteria.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class HabitatLayerTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner;
        frmView2D m_view;
        System.Windows.Forms.Timer m_timer;

        [SetUp]
        public void OpenPlanView()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-view2d-habitat-" + Guid.NewGuid().ToString("N"));
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            LayerSettingsEditor.Register(new WinFormsLayerSettingsEditor());
            m_main = ViewTestModel.Open(m_folder, 3);
            m_owner = new Form();
            m_view = new frmView2D(m_owner, m_main.Manager);
            m_view.Show();
            Application.DoEvents();
        }

        [TearDown]
        public void Close()
        {
            m_timer?.Dispose();
            m_view.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var fi = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (fi != null) return (T)fi.GetValue(o);
            }
            return default;
        }

        [Test]
        public void CtrlHSetsTheCriteriaAndShowsTheCellsThatMeetThem()
        {
            Model model = m_main.ActiveModel;
            double[] times = model.GetTimes(Parameters.WaterDepth, false);
            // The view at the last day, with the Water Depth surface of that day selected.
            m_view.UpdateTime(false, model.JsonInputData.RunControl.Timing.BaseDate.AddDays(times[2]), false);
            var depth = ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.WaterDepth },
                new TimeRef(times[2], 2), null, m_view.LayerManager.Count + 1);
            m_view.AddLayer(depth);
            Field<ViewLayerPanel>(m_view, "layerControl1").SelectedLayer = depth;

            // The last day and the day before (24 h) 4.5 m deep or more: columns 5..7 (4.5, 5, 5.5 m
            // at day 2; 7, 8, 9 m at day 3); the level (the depth layer's own value) up to 8.5 m
            // leaves column 7 out.
            var set = new Dictionary<string, string> { ["Opt"] = "1", ["Dur1"] = "24", ["Dur2"] = "0",
                ["DepthMin"] = "4.5", ["DepthMax"] = "20", ["LevelMin"] = "0", ["LevelMax"] = "8.5" };
            var seen = new List<string>();
            m_timer = new System.Windows.Forms.Timer { Interval = 100 };
            m_timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<frmHabitatOptions>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                m_timer.Stop();
                foreach (DataGridViewRow r in Field<DataGridView>(f, "dgvFields").Rows)
                    if (set.TryGetValue((string)r.Cells[1].Value, out string v)) { r.Cells[2].Value = v; seen.Add((string)r.Cells[1].Value); }
                ((Button)f.AcceptButton).PerformClick();
            };
            m_timer.Start();
            typeof(frmView2D).GetMethod("glControl1_KeyDown", Any).Invoke(m_view, new object[] { Field<Control>(m_view, "glControl1"), new KeyEventArgs(Keys.Control | Keys.H) });

            Assert.That(seen, Is.EquivalentTo(set.Keys));
            var habitat = m_view.LayerManager.Layers.OfType<HabitatLayer>().Single();
            Assert.That(habitat.Critical.DepthMin, Is.EqualTo(4.5f));
            var meets = model.Grid.Cells.Where(c => c != null).Select(c => c.Col >= 5 && c.Col <= 6 ? 1f : float.NaN);
            Assert.That(habitat.Data, Is.EqualTo(meets.ToArray()));

            // Drawn over the depth: column 5 in the habitat's colour, column 3 (no habitat) the depth's.
            System.Drawing.Color[] Row()
            {
                using (var bmp = m_view.GetBitmap(new System.Drawing.Size(500, 300)))
                    return Enumerable.Range(0, bmp.Width).Select(x => bmp.GetPixel(x, bmp.Height / 2)).ToArray();
            }
            var with = Row();
            habitat.IsVisible = false;
            var without = Row();
            int left = Array.FindIndex(without, c => c.ToArgb() != System.Drawing.Color.White.ToArgb());
            int right = Array.FindLastIndex(without, c => c.ToArgb() != System.Drawing.Color.White.ToArgb());
            int i3 = left + (right - left) / 10, i5 = (left + right) / 2;
            Assert.That(with[i3], Is.EqualTo(without[i3]));
            Assert.That(with[i5], Is.Not.EqualTo(without[i5]));
        }

        [Test]
        public void ASecondLongerWindowLeavesTheFirstWindowsCells()
        {
            Model model = m_main.ActiveModel;
            double[] times = model.GetTimes(Parameters.WaterDepth, false);
            var depth = ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.WaterDepth },
                new TimeRef(times[2], 2), null, m_view.LayerManager.Count + 1);
            // As Ctrl+H builds it on the Water Depth of day 3, with Dur2 48 h and Dur1 24 h: the Dur1
            // window (days 2 and 3) keeps the depth within 5.5 m only at column 3 (3.5, 5 m).
            var habitat = new HabitatLayer(depth.ID, depth);
            habitat.Critical = new WCCriticalType { Dur1 = 24, Dur2 = 48, DepthMin = 0, DepthMax = 5.5f, LevelMin = 0, LevelMax = 8.5f };
            habitat.GetData();

            var meets = model.Grid.Cells.Where(c => c != null).Select(c => c.Col == 3 ? 1f : 0f);
            Assert.That(habitat.Data, Is.EqualTo(meets.ToArray()));
        }

        [Test]
        public void AWindowBeforeTheFirstOutputLeavesTheOtherWindowsCells()
        {
            Model model = m_main.ActiveModel;
            double[] times = model.GetTimes(Parameters.WaterDepth, false);
            var depth = ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.WaterDepth },
                new TimeRef(times[1], 1), null, m_view.LayerManager.Count + 1);
            // At day 2 the 48 h window reaches before day 1 and gives no cell; the 24 h window (days 1
            // and 2) keeps the depth within 4 m at columns 3 and 4 (3.5, 4 m). The Dur1 window decides.
            var habitat = new HabitatLayer(depth.ID, depth);
            habitat.Critical = new WCCriticalType { Dur1 = 24, Dur2 = 48, DepthMin = 0, DepthMax = 4, LevelMin = 0, LevelMax = 8.5f };
            habitat.GetData();
            var meets = model.Grid.Cells.Where(c => c != null).Select(c => c.Col <= 4 ? 1f : 0f);
            Assert.That(habitat.Data, Is.EqualTo(meets.ToArray()));

            habitat.Critical.Dur1 = 48;
            habitat.Critical.Dur2 = 24;
            habitat.GetData();
            Assert.That(habitat.Data, Is.All.EqualTo(0f));
        }

        [Test]
        public void SuitabilityCurvesFromAnHscThatNamesMoreCriteriaThanItHolds()
        {
            Model model = m_main.ActiveModel;
            double[] times = model.GetTimes(Parameters.WaterDepth, false);
            var depth = ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.WaterDepth },
                new TimeRef(times[2], 2), null, m_view.LayerManager.Count + 1);
            // Option 3 with an .hsc whose nHab (2) names more criteria than its one Crit section, a
            // water-depth curve 0,0;4,1;8,0;20,0: at day 3 (5 to 9 m by column) columns 3 to 5 get
            // 0.75, 0.5 and 0.25, the deeper ones no habitat.
            string hsc = Path.Combine(m_folder, "w.hsc");
            File.WriteAllText(hsc, "[Crit_1]\nDesc=Water Depth\niParam=0\nKMin=1\nKMax=1\nLayer=0\nnPoints=4\nHSC_X_1=0\nHSC_Y_1=0\nHSC_X_2=4\nHSC_Y_2=1\nHSC_X_3=8\nHSC_Y_3=0\nHSC_X_4=20\nHSC_Y_4=0\n" +
                "[Habitat]\nHabitatRun=hsc\niHabitatAnalysis=1\nnHab=2\n");
            var habitat = new HabitatLayer(depth.ID, depth) { Opt = 3, Critical = new WCCriticalType { TideLine = hsc } };
            habitat.GetData();

            var meets = model.Grid.Cells.Where(c => c != null).Select(c => c.Col == 3 ? 0.75f : c.Col == 4 ? 0.5f : c.Col == 5 ? 0.25f : float.NaN);
            Assert.That(habitat.Data, Is.EqualTo(meets.ToArray()).Within(1e-5f));
        }
    }
}
