using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Input series of a 2-layer model with temperature, sediments, contaminants and eutrophication
    // switched on in the Modules dialog: series added with the model control's Add New Data Series
    // (the class-series editor: Add, the name, the rows typed, OK), the model saved by its own writer
    // (Model.SaveASCII, as File > Save) and read back (Model.LoadASCII, as File > Open).
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class InputSeriesTests
    {
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        Model model;
        frmModelControl control;
        IDialogService saved;
        string folder;

        [SetUp]
        public void Begin()
        {
            saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            folder = Path.Combine(Path.GetTempPath(), "ee-inser-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            model = ModuleSwitchTests.SmallModel();
            model.Grid.KC = 2;
            model.Grid.SetUniformDZC(2);
            model.WorkPath = folder;
            IODiagnostic diag = null;
            control = new frmModelControl(null, model, ref diag);
            using (var frm = new frmModules(model))
            {
                foreach (var module in new[] { "chkTemperature", "chkSediment", "chkToxics", "chkWaterQuality" })
                    ((CheckBox)frm.Controls.Find(module, true)[0]).Checked = true;
                Click(frm, "btnOK_Click");
            }
        }

        [TearDown]
        public void End()
        {
            control.Dispose();
            DialogService.Impl = saved;
            Directory.Delete(folder, true);
        }

        static void Click(object form, string handler) => form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { form, EventArgs.Empty });

        Model SavedAndReopened()
        {
            model.SaveASCII(folder, null, null);
            var loaded = new Model(DateTime.Today) { WorkPath = folder };
            loaded.SetEFDC_Type();
            loaded.LoadASCII(folder, null, null, true);
            return loaded;
        }

        // Add New Data Series on the category node; in the editor each series is added, named, and
        // its rows (time, then a value per layer) typed into the grid's table with every layer shown.
        void AddClassSeries(MainMenuItems node, params (string name, double[][] rows)[] series)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<frmSeries_byClass>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                timer.Stop();
                foreach (var (name, rows) in series)
                {
                    Click(f, "btnAddSeries_Click");
                    f.Controls.Find("txtSeriesName", true)[0].Text = name;
                    var all = (CheckBox)f.Controls.Find("chkViewAllLayer", true)[0];
                    if (all.Enabled) all.Checked = true;
                    var table = (DataTable)typeof(frmSeries_byClass).GetField("m_table", Any).GetValue(f);
                    var columns = table.Columns.Cast<DataColumn>().Where(c => c.Expression == "").ToList();
                    foreach (var r in rows)
                    {
                        var row = table.NewRow();
                        for (int i = 0; i < r.Length && i < columns.Count; i++) row[columns[i]] = r[i];
                        table.Rows.Add(row);
                    }
                }
                Click(f, "btnOK_Click");
                if (f.DialogResult == DialogResult.None) f.DialogResult = DialogResult.Cancel;
            };
            using (timer)
            {
                timer.Start();
                control.MenuEditBCForcingData(node, System.Drawing.Point.Empty);
                var menu = (ContextMenuStrip)typeof(frmModelControl).GetField("m_menu", Any).GetValue(control);
                menu.Close();
                menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Add New Data Series").PerformClick();
            }
        }

        static double[][] Rows(double first) => new[] { new[] { 0, first, first + 0.1 }, new[] { 0.5, first + 0.2, first + 0.3 } };

        static object Values(ConcentrationDataSeries s) => (s.Name, s.Times.Take(s.RowCnt).ToArray(),
            Enumerable.Range(0, s.RowCnt).SelectMany(r => Enumerable.Range(0, s.ColCnt).Select(k => Math.Round(s.Values[0, r, k], 4))).ToArray());

        [Test]
        public void ContaminantSeriesComeBackAsTypedIn()
        {
            AddClassSeries(MainMenuItems.ToxicData, ("Tox A", Rows(4)), ("Tox B", Rows(40)));
            Assert.That(SavedAndReopened().TXSER.Select(Values), Is.EqualTo(new[]
            {
                ("Tox A", new[] { 0, 0.5 }, new[] { 4, 4.1, 4.2, 4.3 }),
                ("Tox B", new[] { 0, 0.5 }, new[] { 40, 40.1, 40.2, 40.3 }),
            }));
        }

        // The contaminant class takes time-varying dry and wet deposition (its Chemical Fate class
        // settings), so the model reads txdry.inp and txwet.inp; one value a time, as in those files.
        [Test]
        public void DryAndWetDepositionSeriesComeBackAsTypedIn()
        {
            var deposition = model.ChemFate.Classes.Single().AtmosphericDeposition;
            deposition.DryDepositionOption = deposition.WetDepositionOption = 1;
            AddClassSeries(MainMenuItems.ToxicDry, ("Dry A", Rows(5)));
            AddClassSeries(MainMenuItems.ToxicWet, ("Wet A", Rows(6)));
            Model back = SavedAndReopened();
            Assert.That(back.TXDRY.Select(Values), Is.EqualTo(new[] { ("Dry A", new[] { 0, 0.5 }, new[] { 5, 5.2 }) }));
            Assert.That(back.TXWET.Select(Values), Is.EqualTo(new[] { ("Wet A", new[] { 0, 0.5 }, new[] { 6, 6.2 }) }));
        }

        [Test]
        public void TwoEutrophicationSeriesComeBackAsTypedIn()
        {
            AddClassSeries(MainMenuItems.WaterQualityData, ("WQ A", Rows(7)), ("WQ B", Rows(70)));
            Assert.That(SavedAndReopened().WQModule.CWQSR.Select(Values), Is.EqualTo(new[]
            {
                ("WQ A", new[] { 0, 0.5 }, new[] { 7, 7.1, 7.2, 7.3 }),
                ("WQ B", new[] { 0, 0.5 }, new[] { 70, 70.1, 70.2, 70.3 }),
            }));
        }

        // Ice cover series (temperature's ice option 1, iser.inp) as Input > Ice > Add New Data Series
        // names them.
        [Test]
        public void IceSeriesKeepTheirNames()
        {
            model.TempModule.ControlData.Ice.IceOption = 1;
            foreach (var name in new[] { "Ice A", "Ice B" })
            {
                var ice = new IceDataSeries(model.IceModule.ISER.Count + 1) { Name = name, RowCnt = 2 };
                ice.Times[1] = 1; ice.Values[1, 0] = 0.5f;
                model.IceModule.ISER.Add(ice);
            }
            Assert.That(SavedAndReopened().IceModule.ISER.Select(s => s.Name), Is.EqualTo(new[] { "Ice A", "Ice B" }));
        }

        // An ice cover series with quarter fractions comes back with the fractions entered.
        [Test]
        public void IceCoverFractionsComeBackAsEntered()
        {
            model.TempModule.ControlData.Ice.IceOption = 1;
            var ice = new IceDataSeries(1) { Name = "Ice A", RowCnt = 2 };
            ice.Times[1] = 1; ice.Values[0, 0] = 0.25f; ice.Values[1, 0] = 0.75f;
            model.IceModule.ISER.Add(ice);
            var back = SavedAndReopened().IceModule.ISER.Single();
            Assert.That(new[] { back.Values[0, 0], back.Values[1, 0] }, Is.EqualTo(new[] { 0.25f, 0.75f }));
        }

        // Two ice series (0.4 and 0.6 m at day 1) shared half and half by a weight map of two
        // periods (days 0-10 and 10-20): the ice thickness at day 1 is 0.5 m in every cell.
        [Test]
        public void IceThicknessOfTwoSeriesIsTheirMapWeightedSum()
        {
            model.TempModule.ControlData.Ice.IceOption = 1;
            model.TempModule.ControlData.Ice.NumberOfTimeSeries = 2;
            foreach (var v in new[] { 0.4f, 0.6f })
            {
                var ice = new IceDataSeries(model.IceModule.ISER.Count + 1) { Name = "Ice " + v, RowCnt = 1 };
                ice.Times[0] = 1; ice.Values[0, 0] = v;
                model.IceModule.ISER.Add(ice);
            }
            var map = model.IceModule.IceMap = new EFDC_Weight(model.Grid, model.Timing, 2, model.IceModule.ISER) { TimeCount = 2 };
            map.Times = new double[,] { { 0, 10 }, { 10, 20 } };
            for (int t = 0; t < 2; t++)
                for (int s = 1; s <= 2; s++)
                    for (int c = 0; c < model.Grid.LC; c++) map.Weights(t, s)[c] = 0.5f;
            new EVRALIX.EFDC.Parameter.IceThickness(model).GetIceThickness(1);
            Assert.That(model.IceModule.IceThickness, Is.All.EqualTo(0.5f).Within(1e-6f));
        }

        // One ice series (0.4 m at day 1) whose station sits on the centre of the first cell: every
        // cell, that one too, gets 0.4 m.
        [Test]
        public void IceThicknessOfOneSeriesOnACellCentreIsItsValue()
        {
            model.TempModule.ControlData.Ice.IceOption = 1;
            model.TempModule.ControlData.Ice.NumberOfTimeSeries = 1;
            var cell = model.Grid.Cells[0];
            var ice = new IceDataSeries(1) { Name = "Ice A", RowCnt = 1 };
            ice.Times[0] = 1; ice.Values[0, 0] = 0.4f;
            ice.Station = model.JsonInputData.CoordinateSystems.Horizontal.CoordinateAt(cell.Xc, cell.Yc);
            model.IceModule.ISER.Add(ice);
            new EVRALIX.EFDC.Parameter.IceThickness(model).GetIceThickness(1);
            Assert.That(model.IceModule.IceThickness, Is.All.EqualTo(0.4f).Within(1e-6f));
        }
    }
}
