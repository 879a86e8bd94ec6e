/*
 * Drives the model control's series plot entries and the plot window's layout round trip on a
 * small two-layer model. Each test fills one of the model's series lists. Click calls
 * frmModelControl.MenuEditBCForcingData for a node and clicks the named entry of its private
 * m_menu; Plot finds the frmPlotTS that entry opened by comparing Application.OpenForms before and
 * after. Lines reduces a chart to arrays of Y values. Reloaded writes a window's layout to a temp
 * file and reads it into a fresh window with only the Settings option set. Begin installs a dialog
 * stub and creates the temp folder; End disposes the plot windows, restores the dialog service and
 * deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;
using HC = EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary.HarmonicConstituent;

namespace EVRALIX.Tests.EE
{
    // The Plot entries of the model control's Input series nodes (the node's context menu as
    // MenuEditBCForcingData builds it, an entry clicked) on a 2-layer model: the plot window's lines,
    // and its layout written as Save Layout writes it (frmPlotTS.WriteIniFile) and read into a new
    // window as Time Series > Load Layout with its settings reads it (frmPlotTS.ReadIniFile).
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class DataSeriesPlotTests
    {
        /// <summary>
        /// Answers every message with MsgResult.Ok, so no message box waits for a user; Begin
        /// installs it in place of the saved service.
        /// </summary>
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }

        /// <summary>
        /// The model is rebuilt in Begin for each test. control is created by the first Click and
        /// reused for later entries in the same test.
        /// </summary>
        Model model;
        frmModelControl control;
        IDialogService saved;
        string folder, layout;
        /// <summary>
        /// Windows built by Reloaded are never shown, so they may not appear in
        /// Application.OpenForms; this list lets End dispose them as well.
        /// </summary>
        readonly List<Form> loaded = new List<Form>();

        [SetUp]
        public void Begin()
        {
            // Kept so End can put the original service back after the test.
            saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            model = ModuleSwitchTests.SmallModel();
            model.Grid.KC = 2;
            model.Grid.SetUniformDZC(2);
            // A unique folder per test keeps one test's layout file and saved model inputs apart
            // from another's.
            folder = Path.Combine(Path.GetTempPath(), "ee-bcplot-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            layout = Path.Combine(folder, "plot.tsl");
        }

        [TearDown]
        public void End()
        {
            // ToList takes a copy before disposing, because disposing a form removes it from
            // Application.OpenForms while the sequence is being read.
            foreach (var f in Application.OpenForms.OfType<frmPlotTS>().Concat(loaded).ToList()) f.Dispose();
            loaded.Clear();
            // control stays null in tests that never call Click, hence the null-conditional call.
            control?.Dispose();
            control = null;
            DialogService.Impl = saved;
            // The recursive delete also removes any model files a test saved into the folder.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Each row is {time, column values...}: element 0 goes to Times[i] and the rest go to
        /// Values[i, 0..] as float. For example, {0.5, 4.0, 4} sets Times[i] = 0.5 and Values[i, 0]
        /// = Values[i, 1] = 4. RowCnt is set before the writes into Times and Values.
        /// </summary>
        static T Rows<T>(T s, string name, params double[][] rows) where T : DataSeries
        {
            s.Name = name;
            s.RowCnt = rows.Length;
            for (int i = 0; i < rows.Length; i++)
            {
                s.Times[i] = rows[i][0];
                for (int j = 1; j < rows[i].Length; j++) s.Values[i, j - 1] = (float)rows[i][j];
            }
            return s;
        }

        // Right click on the node, the entry clicked.
        void Click(MainMenuItems node, string entry)
        {
            IODiagnostic diag = null;
            // The first call creates the control with no parent; later calls in the same test
            // reuse it.
            control ??= new frmModelControl(null, model, ref diag);
            control.MenuEditBCForcingData(node, System.Drawing.Point.Empty);
            // m_menu is private, so it is read by reflection after MenuEditBCForcingData has
            // filled it for the node.
            var menu = (ContextMenuStrip)typeof(frmModelControl).GetField("m_menu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
            // The shown menu is closed first; PerformClick still raises the entry's Click handler.
            menu.Close();
            // Single fails the test when the node's menu has no entry with that text, or more than
            // one.
            menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == entry).PerformClick();
        }

        // The plot window the entry opened.
        frmPlotTS Plot(MainMenuItems node, string entry)
        {
            // Single then requires that the entry opened exactly one new plot window.
            var before = Application.OpenForms.OfType<frmPlotTS>().ToList();
            Click(node, entry);
            return Application.OpenForms.OfType<frmPlotTS>().Except(before).Single();
        }

        // Runs drive on the dialog of type T once its modal loop has shown it, then closes it.
        static System.Windows.Forms.Timer WhenShown<T>(Action<T> drive) where T : Form
        {
            // A WinForms timer ticks on the UI thread, and it keeps ticking inside the modal loop
            // of ShowDialog. It polls every 100 ms until a visible modal T is up. The timer must
            // be started before the call that opens the dialog, because that call does not return
            // until the dialog closes.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
                if (form == null) return;
                // The timer is stopped before drive runs, so drive runs at most once even if it is
                // slow.
                timer.Stop();
                drive(form);
                // Setting DialogResult ends ShowDialog's loop, and control returns to the code
                // that opened the dialog.
                form.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            // The timer is returned so the caller can dispose it in a using block after the modal
            // call returns.
            return timer;
        }

        /// <summary>
        /// Gives one array of Y values per chart series, in series order. For example, FlowA
        /// plotted per layer gives two arrays, each {2, 4, 1}.
        /// </summary>
        static double[][] Lines(frmPlotTS plot) => plot.EFDC_Chart.Series.Select(s => s.Points.Select(p => (double)p.Y).ToArray()).ToArray();

        // The layout written by the window and loaded into a new one.
        frmPlotTS Reloaded(frmPlotTS plot)
        {
            // The window writes under the TimeSeries section, and the read below uses the same
            // section name.
            using (var w = new StreamWriter(layout)) plot.WriteIniFile(w, "TimeSeries");
            var back = new frmPlotTS(null, model);
            loaded.Add(back);
            // There is one flag per LoadLayoutOptions value, and only Settings is true.
            var settings = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            settings[(int)LoadLayoutOptions.Settings] = true;
            using (var ini = new IniFile(layout))
                back.ReadIniFile(ini, "TimeSeries", settings);
            return back;
        }

        [Test]
        public void TidalWaterLevelIsTheTideOfTheSeriesConstituents()
        {
            // Each constituent gets one amplitude and one phase: 0.5 and 0.2, both at phase 0. So
            // at time 0 the tide is 0.5 + 0.2 = 0.7, the first point asserted.
            var m2 = new HC(1, "M2") { Period = 44714.16 };
            var s2 = new HC(2, "S2") { Period = 43200 };
            m2.HarmonicForcing0.Amplitudes.Add(0.5); m2.HarmonicForcing0.Phases.Add(0);
            s2.HarmonicForcing0.Amplitudes.Add(0.2); s2.HarmonicForcing0.Phases.Add(0);
            model.BoundaryConditionRepository.Tides = new List<HC> { m2, s2 };
            model.HARSER.Add(new HarmonicDataSeries(1, model.BoundaryConditionRepository.Tides) { Name = "North" });
            // Saved by the model's writer and opened again (File > Save, Model > Open's steps).
            model.WorkPath = folder;
            model.SaveASCII(folder, null, null);
            model = new Model(DateTime.Today) { WorkPath = folder };
            model.SetEFDC_Type();
            model.LoadASCII(folder, null, null, true);
            model.Parameters.AddParameters();
            // SetHarmonics runs on the reloaded model before the plot entry reads its tides.
            EE_Boundary.SetHarmonics(model);

            var line = Plot(MainMenuItems.HarmonicData + 1, "Plot Tidal Water Level").EFDC_Chart.Series.Single();
            Assert.That(line.Title, Is.EqualTo("North"));
            Assert.That(line.Points[0].Y, Is.EqualTo(0.7).Within(1e-6));
            Assert.That(line.Points.Count, Is.GreaterThan(100));
            // X is in days, so X·86400 is seconds, and seconds divided by each constituent's
            // period is that wave's cycle count. Every point must match the sum of the two cosines
            // to within 1e-4.
            foreach (var p in line.Points)
                Assert.That(p.Y, Is.EqualTo(0.5 * Math.Cos(2 * Math.PI * p.X * 86400 / 44714.16) + 0.2 * Math.Cos(2 * Math.PI * p.X * 86400 / 43200)).Within(1e-4));
        }

        [Test]
        public void RatingCurveLayoutLoadsWithItsCurve()
        {
            // The three rows have HU 0, 0.5 and 1, with QCTL 1, 3, 5 at index 0 and 2, 4, 6 at
            // index 1. The asserted curve takes X as the sum at each row (3, 7, 11) and Y as HU.
            var lt = new LookupTableDataSeries(2, 1) { Name = "Weir", InType = 0, RowCnt = 3 };
            for (int i = 0; i < 3; i++) { lt.HU[i] = 0.5f * i; lt.QCTL[0, i, 0] = 2 * i + 1; lt.QCTL[1, i, 0] = 2 * i + 2; }
            model.FLOWTABLE.Add(lt);

            frmPlotTS back = null;
            // The rating curve plot of the tree opens as a dialog: its layout is saved while it is shown.
            using (WhenShown<frmPlotTS>(f => back = Reloaded(f)))
                Click(MainMenuItems.RatingCurveData + 1, "Plot Rating Curve");
            // back was built while the dialog was up; it is a separate window, so it still holds
            // its chart after the dialog has closed.
            var curve = back.EFDC_Chart.Series.Single().Points;
            Assert.That(curve.Select(p => (p.X, p.Y)), Is.EqualTo(new[] { (3.0, 0.0), (7.0, 0.5), (11.0, 1.0) }));
        }
        /// <summary>
        /// Rows at days 0, 0.5 and 1 with two equal columns, 2, 4, 1 in each, so the total flow is
        /// 4, 8, 2.
        /// </summary>
        FlowDataSeries FlowA() => Rows(new FlowDataSeries(2, 1), "Inflow A", new[] { 0, 2.0, 2 }, new[] { 0.5, 4.0, 4 }, new[] { 1, 1.0, 1 });
        /// <summary>
        /// Speed is 5, 7, 3 and direction 90, 180, 270, at the same times as FlowA.
        /// </summary>
        WindDataSeries WindA() => Rows(new WindDataSeries(1), "Wind A", new[] { 0, 5.0, 90 }, new[] { 0.5, 7.0, 180 }, new[] { 1, 3.0, 270 });

        // A point source group whose two cells take two flow series, plotted as the group's Plot
        // entry plots it (EE_Boundary.View_BCGroups) over a 1-day run: the group's flow at every
        // record of either series before the run's end.
        [Test]
        public void PointSourceGroupOfTwoFlowSeriesIsDrawnAtEveryRecord()
        {
            var timing = model.JsonInputData.RunControl.Timing;
            // One reference period of 86400 s makes the one-day run, so a record at day 1 falls at
            // its end.
            timing.RefTimePeriod = 86400;
            timing.NumberRefPeriods = 1;
            model.QSER.Add(FlowA());
            model.QSER.Add(Rows(new FlowDataSeries(2, 2), "Inflow B", new[] { 0, 1.0, 1 }, new[] { 0.25, 3.0, 3 }, new[] { 0.75, 5.0, 5 }, new[] { 1, 1.0, 1 }));
            // Two point-source series are declared, matching the two flow series just added to
            // QSER.
            model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries = 2;
            var group = new PointSourceBcGroup(model, 1) { Name = "Two inflows" };
            // The first two non-null cells get flow series ids 1 and 2, each with a fraction of 1.
            foreach (var (c, id) in model.Grid.Cells.Where(c => c != null).Take(2).Select((c, i) => (c, i + 1)))
            {
                // Sigma layers, as the model's reader gives every cell.
                c.DZC = model.Grid.ControlData.GridVertical.GlobalDzc;
                var bc = new BcPtSrcCell(model, new PointSourceBoundaryCell(c.Col, c.Row), group);
                bc.Options.FlowSeriesId = id;
                bc.Options.FlowFraction = 1;
                group.Cells.Add(bc);
            }
            model.BoundaryConditionRepository.BcGroupPointSource.Add(group);

            var before = Application.OpenForms.OfType<frmPlotTS>().ToList();
            EE_Boundary.View_BCGroups(null, model, group, false);
            var flow = Application.OpenForms.OfType<frmPlotTS>().Except(before).Single().EFDC_Chart.Series[0];
            // The union of A's times (0, 0.5, 1) and B's times (0, 0.25, 0.75, 1), without day 1,
            // is 0, 0.25, 0.5, 0.75.
            Assert.That(flow.Points.Select(p => (double)p.X), Is.EqualTo(new[] { 0, 0.25, 0.5, 0.75 }).Within(1e-6));
        }

        [Test]
        public void EveryLayerAndSpeedAndDirectionDrawOneLinePerLayerOrColumn()
        {
            model.QSER.Add(FlowA());
            model.WindModule.WSER.Add(WindA());
            // FlowA draws two lines per layer, each {2, 4, 1}. WindA draws speed first and then
            // direction.
            Assert.That(Lines(Plot(MainMenuItems.FlowData + 1, "Plot Every Layer")), Is.EqualTo(new[] { new[] { 2.0, 4, 1 }, new[] { 2.0, 4, 1 } }));
            Assert.That(Lines(Plot(MainMenuItems.WindData + 1, "Plot Speed and Direction")), Is.EqualTo(new[] { new[] { 5.0, 7, 3 }, new[] { 90.0, 180, 270 } }));
        }

        [Test]
        public void LayoutsLoadWithTheLayerChoiceTheyWereSavedWith()
        {
            model.QSER.Add(FlowA());
            model.SSER.Add(Rows(new TransportDataSeries(DataSeriesType.Salinity, 2, 1), "Sal 1", new[] { 0, 30.0, 34 }, new[] { 0.5, 31.0, 35 }, new[] { 1, 32.0, 36 }));
            // Total flow is the column sum, 4, 8, 2, and it must survive the layout round trip.
            // The every-layer salinity plot keeps its two columns, 30, 31, 32 and 34, 35, 36.
            Assert.That(Lines(Reloaded(Plot(MainMenuItems.FlowData + 1, "Plot Total Flow"))), Is.EqualTo(new[] { new[] { 4.0, 8, 2 } }));
            Assert.That(Lines(Reloaded(Plot(MainMenuItems.SalinityData + 1, "Plot Every Layer"))), Is.EqualTo(new[] { new[] { 30.0, 31, 32 }, new[] { 34.0, 35, 36 } }));
        }

        [Test]
        public void AxisTitlesAreTheQuantitiesDescriptions()
        {
            model.QSER.Add(FlowA());
            model.PSER.Add(Rows(new WSELDataSeries(1), "Tide L", new[] { 0, 1.0 }, new[] { 0.5, 1.5 }));
            // Each node's plot titles its left axis with the quantity's description.
            Assert.That(Plot(MainMenuItems.FlowData + 1, "Plot Total Flow").EFDC_Chart.LeftAxis.Title.Text, Is.EqualTo("Flow"));
            Assert.That(Plot(MainMenuItems.LevelData + 1, "Plot Water Level").EFDC_Chart.LeftAxis.Title.Text, Is.EqualTo("Water Level"));
        }

        // Time Series > New Time Series Plot (frmExtractTS, then frmPlotTS.TimeseriesPlot): the wind
        // series' direction column on the right axis.
        [Test]
        public void WindDirectionColumnIsPlottedInTheTimeSeriesWindow()
        {
            // Wind is enabled and parameters are added so that WSER is among the parameters
            // frmExtractTS lists.
            model.WindModule.Enabled = true;
            model.Parameters.AddParameters();
            model.WindModule.WSER.Add(WindA());
            var manager = new ModelManager();
            manager.Add(model);
            using (var parent = new Form())
            using (var plot = new frmPlotTS(parent, model, manager))
            using (var frm = new frmExtractTS(plot, manager, model, model.TSLayers, new EFDCChart(), new List<Cell>(), false))
            {
                frm.CreateControl();
                var wser = model.GetParameter(Parameters.WSER);
                ((ComboBox)frm.Controls.Find("cbxGroups", true)[0]).SelectedValue = wser.Group;
                var pars = (ComboBox)frm.Controls.Find("cbxParameters", true)[0];
                pars.SelectedItem = pars.Items.Cast<EVRALIX.EFDC.Parameter.Parameter>().First(p => p.ID == Parameters.WSER);
                ((ComboBox)frm.Controls.Find("cbxSeriesParams", true)[0]).SelectedIndex = 1;
                // The private handlers are invoked directly with the form as sender. The results
                // are read below from ListCell, TimeStart and TimeEnd.
                foreach (var handler in new[] { "btnAdd_Click", "btnOK_Click" })
                    typeof(frmExtractTS).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });

                plot.TimeseriesPlot(model.TSLayers, frm.ListCell, frm.TimeStart, frm.TimeEnd, null, false);
                var line = plot.EFDC_Chart.Series.Single();
                Assert.That(line.Points.Select(p => (double)p.Y), Is.EqualTo(new[] { 90.0, 180, 270 }));
                // The direction line is docked to the right axis.
                Assert.That(line.YDockType, Is.EqualTo(DockStyle.Right));
            }
        }
    }
}
