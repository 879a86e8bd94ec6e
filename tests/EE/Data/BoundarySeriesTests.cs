using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Data
{
    // The boundary series jobs of the model set-up: a group added with its series (the add-group
    // dialog, BoundaryEditor and EE_BoundaryDataEdit, as the model control's and the 2D view's
    // menus run them), and a series edited in frmSeries_SingleClass; what OK leaves stays on the model.
    [TestFixture]
    public class BoundarySeriesTests
    {
        private static Model SmallModel()
        {
            // 3 x 2 quad cells of 100 m, as New Model builds them.
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var model = new Model(DateTime.Today);
            model.Grid = grid;
            model.Grid.Model = model;
            model.Grid.IsReady = model.Grid.LC > 0;
            model.Parameters.AddParameters();
            model.Grid.SetUniformDZC(3);
            return model;
        }

        // Answers every message with OK, so no message box waits for a click.
        private sealed class QuietDialogs : EVRALIX.Common.SystemHelpers.IDialogService
        {
            public EVRALIX.Common.SystemHelpers.MsgResult Show(string text, string caption, EVRALIX.Common.SystemHelpers.MsgButtons buttons,
                EVRALIX.Common.SystemHelpers.MsgIcon icon, object owner = null) => EVRALIX.Common.SystemHelpers.MsgResult.Ok;
        }

        private EVRALIX.Common.SystemHelpers.IDialogService m_saved;

        [SetUp]
        public void QuietMessages()
        {
            m_saved = EVRALIX.Common.SystemHelpers.DialogService.Impl;
            EVRALIX.Common.SystemHelpers.DialogService.Impl = new QuietDialogs();
        }

        [TearDown]
        public void RestoreMessages() => EVRALIX.Common.SystemHelpers.DialogService.Impl = m_saved;

        private static void Click(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(form, new object[] { form, EventArgs.Empty });
        }

        // Runs drive on the dialog of type T once its modal loop has shown it.
        private static System.Windows.Forms.Timer WhenShown<T>(Action<T> drive) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                drive(form);
                // A dialog the drive left open is closed, so a failed step cannot hang the test.
                if (form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            return timer;
        }

        [Test]
        public void AGroupAddedWithItsFlowSeriesStaysOnTheModel()
        {
            Model model = SmallModel();
            var repo = model.BoundaryConditionRepository;

            using (var frm = new frmBcAddGroup(model, new[] { model.Grid.Cell(4, 3) }, null, BoundaryType.PointSource))
            {
                frm.CreateControl();
                Click(frm, "btnOK_Click");
            }
            var editor = new BoundaryEditor(null, null, () => { }, () => { });
            editor.AddAdjacentBcCell(model, model.Grid.Cell(5, 3), null);
            Assert.That(repo.BcGroupPointSource.Count, Is.EqualTo(1));
            Assert.That(repo.BcGroupPointSource[0].Cells.Count, Is.EqualTo(2));

            // New series in the flow series editor, OK.
            using (WhenShown<frmEditLayerBasedData>(f => { Click(f, "btnAddSeries_Click"); Click(f, "btnOK_Click"); }))
            {
                var series = EE_BoundaryDataEdit.EditBoundaryLayerDataSeries(null, model, ref model.QSER, DataSeriesType.Flow, 0, out bool changed);
                Assert.That(series, Is.Not.Null);
                Assert.That(changed, Is.True);
            }
            Assert.That(model.QSER.Count, Is.EqualTo(1));
            Assert.That(model.QSER[0].ColCnt, Is.EqualTo(model.Grid.KC));
            Assert.That(model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries, Is.EqualTo(1));
            Assert.That(repo.BcGroupPointSource[0].FindBcCell(5, 3), Is.Not.Null);
        }

        // Series count lowered from 4 to 2 in the flow series editor: cells on a removed series
        // lose it, cells on a kept series keep theirs.
        [Test]
        public void LoweringTheSeriesCountClearsOnlyTheCellsOfRemovedSeries()
        {
            Model model = SmallModel();
            using (var frm = new frmBcAddGroup(model, new[] { model.Grid.Cell(4, 3) }, null, BoundaryType.PointSource))
            {
                frm.CreateControl();
                Click(frm, "btnOK_Click");
            }
            var editor = new BoundaryEditor(null, null, () => { }, () => { });
            editor.AddAdjacentBcCell(model, model.Grid.Cell(5, 3), null);
            editor.AddAdjacentBcCell(model, model.Grid.Cell(4, 4), null);
            var cells = model.BoundaryConditionRepository.BcGroupPointSource[0].Cells;
            Assert.That(cells.Count, Is.EqualTo(3));
            for (int i = 1; i <= 4; i++)
                model.QSER.Add(new FlowDataSeries(model.Grid.KC, i, "G") { Name = "Q" + i });
            cells[0].Options.FlowSeriesId = 1;
            cells[1].Options.FlowSeriesId = 2;
            cells[2].Options.FlowSeriesId = 4;

            using (WhenShown<frmEditLayerBasedData>(f =>
            {
                f.Controls.Find("txtSeriesCount", true)[0].Text = "2";
                Click(f, "txtSeriesCount_Leave");
                Click(f, "btnOK_Click");
            }))
            {
                EE_BoundaryDataEdit.EditBoundaryLayerDataSeries(null, model, ref model.QSER, DataSeriesType.Flow, 1, out bool changed);
                Assert.That(changed, Is.True);
            }
            Assert.That(model.QSER.Count, Is.EqualTo(2));
            Assert.That(cells.Select(c => c.Options.FlowSeriesId), Is.EqualTo(new[] { 1, 2, 0 }));
        }

        // Series count lowered from 4 to 2 in the dye series editor (frmSeries_byClass): groups on a
        // removed series lose it, groups on a kept series keep theirs.
        [Test]
        public void LoweringTheDyeSeriesCountClearsOnlyTheGroupsOfRemovedSeries()
        {
            Model model = SmallModel();
            model.TracerModule.Enabled = true;
            model.TracerModule.ClassCount = 1;
            for (int i = 1; i <= 4; i++)
                model.TracerModule.DataSeries.Add(new ConcentrationDataSeries(DataSeriesType.Dye, model.Grid.KC, 1, i) { Name = "D" + i });
            var groups = new[] { 1, 2, 4 }.Select((id, n) =>
            {
                var g = new PointSourceBcGroup(model, n + 1);
                g.Options.SeriesIndices[EVRALIX.Common.Enums.SeriesKey.Tracer] = id;
                model.BoundaryConditionRepository.BcGroupPointSource.Add(g);
                return g;
            }).ToList();

            using (WhenShown<frmSeries_byClass>(f =>
            {
                f.Controls.Find("txtSeriesCount", true)[0].Text = "2";
                Click(f, "txtSeriesCount_Leave");
                Click(f, "btnOK_Click");
            }))
            {
                EE_BoundaryDataEdit.EditBoundaryClassDataSeries(null, model, ref model.TracerModule.DataSeries, DataSeriesType.Dye, 1, out bool changed);
                Assert.That(changed, Is.True);
            }
            Assert.That(model.TracerModule.DataSeries.Count, Is.EqualTo(2));
            Assert.That(groups.Select(g => g.Options.SeriesIndices[EVRALIX.Common.Enums.SeriesKey.Tracer]), Is.EqualTo(new[] { 1, 2, 0 }));
        }

        // Answers Yes to a Yes/No question and OK to any other message.
        private sealed class YesDialogs : EVRALIX.Common.SystemHelpers.IDialogService
        {
            public EVRALIX.Common.SystemHelpers.MsgResult Show(string text, string caption, EVRALIX.Common.SystemHelpers.MsgButtons buttons,
                EVRALIX.Common.SystemHelpers.MsgIcon icon, object owner = null) => buttons == EVRALIX.Common.SystemHelpers.MsgButtons.YesNo
                    ? EVRALIX.Common.SystemHelpers.MsgResult.Yes : EVRALIX.Common.SystemHelpers.MsgResult.Ok;
        }

        // A row inserted in the flow series editor, then Ctrl+U (undo all edits) answered Yes:
        // the rows as loaded come back.
        [Test]
        public void UndoAfterInsertingARowBringsBackTheLoadedRows()
        {
            Model model = SmallModel();
            var q = new FlowDataSeries(model.Grid.KC, 1, "G") { Name = "Q1" };
            q.RowCnt = 3;
            for (int i = 0; i < 3; i++)
            {
                q.Times[i] = i;
                for (int k = 0; k < model.Grid.KC; k++) q.Values[i, k] = i + 1;
            }
            model.QSER.Add(q);
            EVRALIX.Common.SystemHelpers.DialogService.Impl = new YesDialogs();

            using (var frm = new frmEditLayerBasedData(null, model, DataSeriesType.Flow))
            {
                frm.BindData(model.QSER, 0);
                frm.CreateControl();
                var grid = (DataGridView)frm.Controls.Find("dgvData", true)[0];
                grid.CurrentCell = grid.Rows[1].Cells[0];
                Click(frm, "btnInsert_Click");
                Assert.That(grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow), Is.EqualTo(4));

                frm.GetType().GetMethod("dgvData_KeyUp", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { grid, new KeyEventArgs(Keys.Control | Keys.U) });
                var times = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToDouble(r.Cells[0].Value));
                Assert.That(times, Is.EqualTo(new[] { 0.0, 1.0, 2.0 }));
            }
        }

        // Download Data (frmDownloadData) merging downloaded levels into an open boundary's level
        // series, one before its first time and one between its times: OK keeps the times in order.
        [Test]
        public void MergedDownloadedLevelsKeepTheSeriesTimesInOrder()
        {
            Model model = SmallModel();
            var group = new OpenBcGroup(model, 1);
            group.Cells.Add(new BcLevelCell(model, new EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary.OpenBoundaryCell(4, 3), BoundaryType.OpenBc, group));
            group.Cells[0].Options.PrimaryId = 1;
            model.BoundaryConditionRepository.BcGroupLevel.Add(group);
            var wsel = new WSELDataSeries(1) { Name = "Tide" };
            wsel.RowCnt = 2;
            wsel.Times[0] = 1; wsel.Times[1] = 3;
            wsel.Values[0, 0] = 0.5f; wsel.Values[1, 0] = 0.7f;
            model.PSER.Add(wsel);
            DateTime baseDate = model.JsonInputData.RunControl.Timing.BaseDate;

            using (var frm = new frmDownloadData(model))
            {
                frm.CreateControl();
                ((ComboBox)frm.Controls.Find("cbxType", true)[0]).SelectedIndex = 0;
                ((RadioButton)frm.Controls.Find("rdbMerge", true)[0]).Checked = true;
                // As a download for the group's one cell leaves them.
                foreach (var (name, value) in new (string, object)[] { ("m_grp", group), ("m_ready", true),
                    ("m_times", new[] { baseDate, baseDate.AddDays(2) }), ("m_results", new[] { new[] { 0.1f }, new[] { 0.2f } }) })
                    typeof(frmDownloadData).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(frm, value);
                Click(frm, "btnOK_Click");
            }
            Assert.That(model.PSER.Count, Is.EqualTo(1));
            Assert.That(model.PSER[0].Times, Is.EqualTo(new[] { 0.0, 1.0, 2.0, 3.0 }));
            Assert.That(model.PSER[0].Values[0, 0], Is.EqualTo(0.1f));
        }

        // Download Data replacing an open boundary's levels with one series per cell (Replace,
        // Separated): the two-cell group gives way to two one-cell groups, each with its series.
        [Test]
        public void SeparatedDownloadedLevelsReplaceTheGroupByOneGroupPerCell()
        {
            Model model = SmallModel();
            var group = new OpenBcGroup(model, 1);
            foreach (int col in new[] { 4, 5 })
                group.Cells.Add(new BcLevelCell(model, new EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary.OpenBoundaryCell(col, 3), BoundaryType.OpenBc, group));
            model.BoundaryConditionRepository.BcGroupLevel.Add(group);
            DateTime baseDate = model.JsonInputData.RunControl.Timing.BaseDate;

            using (var frm = new frmDownloadData(model))
            {
                frm.CreateControl();
                ((ComboBox)frm.Controls.Find("cbxType", true)[0]).SelectedIndex = 0;
                ((RadioButton)frm.Controls.Find("rdbReplace", true)[0]).Checked = true;
                ((CheckBox)frm.Controls.Find("chkSeparated", true)[0]).Checked = true;
                // As a download for the group's two cells leaves them.
                foreach (var (name, value) in new (string, object)[] { ("m_grp", group), ("m_ready", true),
                    ("m_times", new[] { baseDate, baseDate.AddDays(1) }), ("m_results", new[] { new[] { 0.1f, 0.3f }, new[] { 0.2f, 0.4f } }) })
                    typeof(frmDownloadData).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(frm, value);
                Click(frm, "btnOK_Click");
            }
            var groups = model.BoundaryConditionRepository.BcGroupLevel;
            Assert.That(groups.Any(g => ReferenceEquals(g, group)), Is.False);
            Assert.That(groups.Count, Is.EqualTo(2));
            Assert.That(model.PSER.Select(s => s.Values[1, 0]), Is.EqualTo(new[] { 0.2f, 0.4f }));
        }

        [Test]
        public void AValueEditedInTheSeriesEditorIsKeptOnTheModel()
        {
            Model model = SmallModel();
            var wsel = new WSELDataSeries(1) { Name = "Tide" };
            wsel.RowCnt = 2;
            wsel.Times[0] = 0; wsel.Times[1] = 1;
            wsel.Values[0, 0] = 0.5f; wsel.Values[1, 0] = 0.7f;
            model.PSER.Add(wsel);

            // The first value typed over in the data grid, then OK.
            using (WhenShown<frmSeries_SingleClass>(f =>
            {
                var grid = (DataGridView)f.Controls.Find("dgvData", true)[0];
                grid.Rows[0].Cells[1].Value = 1.25f;
                Click(f, "btnOK_Click");
            }))
            {
                DataSeries edited = EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(null, model, ref model.PSER, DataSeriesType.Level, 1, out bool _);
                Assert.That(edited, Is.SameAs(model.PSER[0]));
            }
            Assert.That(model.PSER.Count, Is.EqualTo(1));
            Assert.That(model.PSER[0].Values[0, 0], Is.EqualTo(1.25f));
            Assert.That(model.PSER[0].Values[1, 0], Is.EqualTo(0.7f));
            Assert.That(model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries, Is.EqualTo(1));
        }

        // Smooth Data of the plan view (frmSmoothOpt): the selected cell's bottom is blended with
        // the mean of its neighbours' by the weighting.
        [Test]
        public void SmoothingABottomBlendsTheSelectedCellWithItsNeighbours()
        {
            Model model = SmallModel();
            Cell cell = model.Grid.Cell(5, 3);
            cell.UpdateBottomDepth(-8f, cell.Depth, model.HOFF);
            var selection = new EE_Selection { Model = model };
            selection.Add(cell);

            using (var frm = new frmSmoothOpt(model, selection, Parameters.BottomElevation))
            {
                frm.CreateControl();
                ((TextBox)frm.Controls.Find("txtWeight", true)[0]).Text = "0.5";
                Click(frm, "btnAssign_Click");
            }
            // Neighbours west, east and north at -5: 0.5 * -8 + 0.5 * -5.
            Assert.That(cell.BELV, Is.EqualTo(-6.5f).Within(1e-4));
            Assert.That(model.Grid.Cell(4, 3).BELV, Is.EqualTo(-5f).Within(1e-4));
        }

        // A class series (the contaminant boundary series) opened through EE_BoundaryDataEdit in
        // frmSeries_byClass: its FullColumnSelect grid, bound before the editor is shown, shows the series' rows.
        [Test]
        public void AClassSeriesOpensInTheByClassEditorWithItsRows()
        {
            Model model = SmallModel();
            model.ChemFate.ClassCount = 2;
            var series = new ConcentrationDataSeries(DataSeriesType.ToxicConcentration, model.Grid.KC, 2, 1) { Name = "T1" };
            series.RowCnt = 2; series.Times[0] = 0; series.Times[1] = 1;
            model.TXSER.Add(series);
            int rows = -1;
            using (WhenShown<frmSeries_byClass>(f =>
            {
                var grid = (DataGridView)f.Controls.Find("dgvData", true)[0];
                rows = grid.Rows.Count - (grid.AllowUserToAddRows ? 1 : 0);
            }))
            {
                EE_BoundaryDataEdit.EditBoundaryClassDataSeries(null, model, ref model.TXSER, DataSeriesType.ToxicConcentration, 1, out bool _);
            }
            Assert.That(rows, Is.EqualTo(2));
        }

        // Records every message and answers Yes to a Yes/No question, OK to any other.
        private sealed class RecordingDialogs : EVRALIX.Common.SystemHelpers.IDialogService
        {
            public readonly List<string> Texts = new List<string>();
            public EVRALIX.Common.SystemHelpers.MsgResult Show(string text, string caption, EVRALIX.Common.SystemHelpers.MsgButtons buttons,
                EVRALIX.Common.SystemHelpers.MsgIcon icon, object owner = null)
            {
                Texts.Add(text);
                return buttons == EVRALIX.Common.SystemHelpers.MsgButtons.YesNo
                    ? EVRALIX.Common.SystemHelpers.MsgResult.Yes : EVRALIX.Common.SystemHelpers.MsgResult.Ok;
            }
        }

        // OK in the temperature series editor on a series whose first layer holds 150 degrees:
        // the range check (0 to 100) reports it and offers the reset.
        [Test]
        public void AnOutOfRangeTemperatureInTheFirstLayerIsReported()
        {
            Model model = SmallModel();
            var t = new TransportDataSeries(DataSeriesType.Temperature, model.Grid.KC, 1) { Name = "T1" };
            t.RowCnt = 2;
            for (int i = 0; i < 2; i++)
            {
                t.Times[i] = i;
                for (int k = 0; k < model.Grid.KC; k++) t.Values[i, k] = 20;
            }
            t.Values[1, 0] = 150;
            model.TSER.Add(t);
            var dialogs = new RecordingDialogs();
            EVRALIX.Common.SystemHelpers.DialogService.Impl = dialogs;

            using (var frm = new frmEditLayerBasedData(null, model, DataSeriesType.Temperature))
            {
                frm.BindData(model.TSER, 0);
                frm.CreateControl();
                Click(frm, "btnOK_Click");
            }
            Assert.That(dialogs.Texts, Has.Some.Contains("invalid values in the following series: T1"));
        }
    }
}
