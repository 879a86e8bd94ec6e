/*
 * Drives the boundary series editors end to end. Each test fills a small model's series and calls
 * the EE_BoundaryDataEdit entry point, which shows an editor modally. A timer started by When then
 * works that editor once it is visible, reaching its private controls and click handlers by
 * reflection. Prompts are answered by the Ok dialog service, which is swapped in at set-up and
 * restored at tear-down, so deletes, resets and copies go ahead without a user. An exception
 * thrown inside a driven dialog is kept in error and checked after the modal call returns. The
 * model's series, or a file written and read back, are then compared with the expected records.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.Tests.EE.Data
{
    // The buttons inside the series editors the model control opens (EE_BoundaryDataEdit): Delete
    // Series, the value operations and the row menu of the water level editor (frmSeries_SingleClass),
    // Delete Series and Plot of the tracer editor (frmSeries_byClass), the rating table editor
    // (frmRatingTable) and Apply All of the hydraulic structure editor (frmBcStructure).
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SeriesEditorButtonsTests
    {
        /// <summary>
        /// Answers Yes to every Yes/No prompt and OK to anything else, so each confirmation in the
        /// editors is accepted and no message box blocks the modal loop.
        /// </summary>
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => b == MsgButtons.YesNo ? MsgResult.Yes : MsgResult.Ok; }

        /// <summary>
        /// Lets Field and Click reach the forms' private controls and handlers as well as their
        /// public ones, on instances only.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// The dialog service in place before the test, put back by Restore so that other fixtures
        /// see it again.
        /// </summary>
        IDialogService saved;
        /// <summary>
        /// First exception thrown while a dialog was being driven; cleared for each test and
        /// asserted null once the editor has returned.
        /// </summary>
        Exception error;

        /// <summary>
        /// Runs before every test: swaps in Ok and clears error, so a failure kept from an earlier
        /// test is not reported again.
        /// </summary>
        [SetUp]
        public void Quiet() { saved = DialogService.Impl; DialogService.Impl = new Ok(); error = null; }

        [TearDown]
        public void Restore() => DialogService.Impl = saved;

        /// <summary>
        /// Reads a field by name; a misspelt name makes GetField return null and the GetValue call
        /// throw, and When records that throw as the test's error.
        /// </summary>
        static object Field(object f, string name) => f.GetType().GetField(name, Any).GetValue(f);
        /// <summary>
        /// Calls an event handler directly, with the form as sender and empty arguments, as a click
        /// would; a throw inside the handler arrives wrapped in TargetInvocationException, which
        /// When unwraps.
        /// </summary>
        static void Click(object f, string handler) => f.GetType().GetMethod(handler, Any).Invoke(f, new object[] { f, EventArgs.Empty });

        // Works the dialog of type T once its modal loop shows it; a step that throws is kept and the
        // dialog closed, so the test fails instead of waiting.
        System.Windows.Forms.Timer When<T>(Action<T> drive) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, so its ticks are pumped by the modal
            // loop of the very dialog being waited for; that loop and the clipboard tests are why
            // the fixture runs in an STA apartment.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Only a visible form counts, so a form of the same type that is hidden or not yet
                // shown is not driven.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Stopped before drive runs, so that work which opens further dialogs and pumps
                // messages meanwhile is done only once.
                timer.Stop();
                // The ??= below keeps only the first failure, so a later error that follows from
                // it does not hide the cause.
                try { drive(form); }
                catch (Exception ex) { error ??= ex is TargetInvocationException ? ex.InnerException : ex; }
                // Closing a form that is still shown with no result ends the modal call even when
                // drive neither pressed OK nor succeeded; a form already closed by its OK handler
                // is left alone.
                if (form.Visible && form.DialogResult == DialogResult.None) form.Close();
            };
            timer.Start();
            // Returned so that the caller's using disposes it once the modal call it wraps has
            // returned.
            return timer;
        }

        /// <summary>
        /// Fills a series from time/value pairs: "L2", 0, 3, 1, 4, 2, 5 gives RowCnt 3 and the rows
        /// (0,3), (1,4), (2,5) in the first value column; an odd last number is dropped by the
        /// integer division.
        /// </summary>
        static T Series<T>(T s, string name, params double[] timeValue) where T : DataSeries
        {
            s.Name = name;
            s.RowCnt = timeValue.Length / 2;
            for (int i = 0; i < s.RowCnt; i++) { s.Times[i] = timeValue[2 * i]; s.Values[i, 0] = (float)timeValue[2 * i + 1]; }
            return s;
        }

        /// <summary>
        /// Renders a series as its name and its (time, first value) pairs, e.g. "L1: (0,1) (1,2)";
        /// a series with no rows gives "L1: " with a trailing space.
        /// </summary>
        static string Dump(DataSeries s) => s.Name + ": " + string.Join(" ", Enumerable.Range(0, s.RowCnt).Select(i => $"({s.Times[i]},{s.Values[i, 0]})"));

        /// <summary>
        /// Selects cells first to last of one column and makes the first one current, clearing any
        /// earlier selection so that only this range is acted on.
        /// </summary>
        static void SelectCells(DataGridView g, int col, int first, int last)
        {
            g.ClearSelection();
            g.CurrentCell = g.Rows[first].Cells[col];
            for (int r = first; r <= last; r++) g.Rows[r].Cells[col].Selected = true;
        }

        // The level editor opened on L1, the empty last row clicked, then L2 picked in the series box.
        void EditL2(Model model, Action<Form, DataGridView> work)
        {
            // L1 has 2 rows and L2 has 3, so after the switch the edited L2 must keep a row count
            // different from that of the series first shown.
            model.PSER.Add(Series(new WSELDataSeries(1), "L1", 0, 1, 1, 2));
            model.PSER.Add(Series(new WSELDataSeries(2), "L2", 0, 3, 1, 4, 2, 5));
            using (When<frmSeries_SingleClass>(f =>
            {
                var g = (DataGridView)Field(f, "dgvData");
                g.CurrentCell = g.Rows[g.RowCount - 1].Cells[0];
                ((ComboBox)Field(f, "cbxDataSeries")).SelectedIndex = 1;
                work(f, g);
                Click(f, "btnOK_Click");
            }))
                EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(null, model, ref model.PSER, DataSeriesType.Level, 1, out bool _);
            // Checked only after the editor has returned, by which time every driven step, work
            // included, has run or failed.
            Assert.That(error, Is.Null);
        }

        [Test]
        public void DeleteSeriesOnTheLastLevelSeriesKeepsTheOthers()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.PSER.Add(Series(new WSELDataSeries(1), "L1", 0, 1, 1, 2));
            model.PSER.Add(Series(new WSELDataSeries(2), "L2", 0, 3, 1, 4));
            // The editor opens on L2, the last series; Ok confirms Delete Series, and OK then
            // saves the list.
            using (When<frmSeries_SingleClass>(f => { Click(f, "btnDeleteSeries_Click"); Click(f, "btnOK_Click"); }))
                EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(null, model, ref model.PSER, DataSeriesType.Level, 2, out bool _);
            Assert.That(error, Is.Null);
            // Only L1 remains, with its rows unchanged.
            Assert.That(model.PSER.Select(Dump), Is.EqualTo(new[] { "L1: (0,1) (1,2)" }));
        }

        // Delete with no cell selected, confirmed, in the level editor: every record of the series goes.
        [Test]
        public void DeleteWithNothingSelectedClearsTheLevelSeries()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.PSER.Add(Series(new WSELDataSeries(1), "L1", 0, 1, 1, 2));
            using (When<frmSeries_SingleClass>(f =>
            {
                ((DataGridView)Field(f, "dgvData")).ClearSelection();
                Click(f, "btnDelete_Click");
                Click(f, "btnOK_Click");
            }))
                EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(null, model, ref model.PSER, DataSeriesType.Level, 1, out bool _);
            Assert.That(error, Is.Null);
            // The series itself stays in the list, still named, with no rows.
            Assert.That(model.PSER.Select(Dump), Is.EqualTo(new[] { "L1: " }));
        }

        [Test]
        public void MultiplyAfterASeriesSwitchChangesEveryRecord()
        {
            Model model = ModuleSwitchTests.SmallModel();
            EditL2(model, (f, g) =>
            {
                // Column 1 holds the values, so rows 0 to 2 of L2 are 3, 4 and 5; multiplied by 2
                // they become 6, 8 and 10, while the times 0, 1, 2 stay as they are.
                SelectCells(g, 1, 0, 2);
                ((ToolStripTextBox)Field(f, "txbValue")).Text = "2";
                ((ToolStripButton)Field(f, "btnMult")).PerformClick();
            });
            Assert.That(Dump(model.PSER[1]), Is.EqualTo("L2: (0,6) (1,8) (2,10)"));
        }

        // An empty selected cell is taken as 0, not as the cell before it.
        [Test]
        public void AnEmptyCellIsMultipliedAsZero()
        {
            // A bare grid with no row for new entries, so both rows are data: row 0 holds "5" and
            // row 1 holds nothing.
            using (var g = new DataGridView { AllowUserToAddRows = false, ColumnCount = 1, RowCount = 2 })
            {
                g.Rows[0].Cells[0].Value = "5";
                g.Rows[0].Cells[0].Selected = g.Rows[1].Cells[0].Selected = true;
                // 5 × 2 gives "10.000" and the empty cell gives 0 × 2 = "0.000"; both are written
                // back as text with three decimals.
                DataGrid.MathManipulation(g, DataGrid.MathOperator.Multiply, 2, null);
                Assert.That(new[] { g.Rows[0].Cells[0].Value, g.Rows[1].Cells[0].Value }, Is.EqualTo(new[] { "10.000", "0.000" }));
            }
        }

        // Breakpoints of a level series whose every record differs from the one before.
        [Test]
        public void BreakpointsOfASeriesWhoseRecordsAllDifferKeepEveryRecord()
        {
            Model model = ModuleSwitchTests.SmallModel();
            EditL2(model, (f, g) =>
            {
                // The breakpoint prompt is accepted with whatever it offers; since 3, 4 and 5 each
                // differ from the row before, all three records must survive.
                using (When<frmEnterVal>(d => d.AcceptButton.PerformClick()))
                    Click(f, "btnBreakpointSeries_Click");
            });
            Assert.That(Dump(model.PSER[1]), Is.EqualTo("L2: (0,3) (1,4) (2,5)"));
        }

        [Test]
        public void TheRowMenuEditsTheSeriesRecords()
        {
            Model model = ModuleSwitchTests.SmallModel();
            int blankAdded = -1;
            EditL2(model, (f, g) =>
            {
                // The editor's table, read so the test can count the rows that Insert Blank Row
                // adds.
                var table = (DataTable)Field(f, "m_table");
                // Row 2 is (2,5); the prompt's first row, third column asks for 2 rows to be
                // inserted there.
                SelectCells(g, 1, 2, 2);
                using (When<frmOptionView>(d => { ((DataGridView)Field(d, "gridOptions")).Rows[0].Cells[2].Value = "2"; ((Button)Field(d, "btnOK")).PerformClick(); }))
                    Click(f, "insertMultipleRowsToolStripMenuItem_Click");
                int before = table.Rows.Count;
                SelectCells(g, 1, 1, 1);
                Click(f, "insertBlankRowToolStripMenuItem_Click");
                blankAdded = table.Rows.Count - before;
                // Row 1 is now the blank row just inserted, so deleting it leaves exactly the five
                // records checked below.
                SelectCells(g, 1, 1, 1);
                Click(f, "deleteSelectedRowsToolStripMenuItem_Click");
            });
            Assert.That(blankAdded, Is.EqualTo(1));
            // The inserted rows are (1.5,4.5), halfway between (1,4) and (2,5), and (1.75,4.75),
            // halfway between (1.5,4.5) and (2,5).
            Assert.That(Dump(model.PSER[1]), Is.EqualTo("L2: (0,3) (1,4) (1.5,4.5) (1.75,4.75) (2,5)"));
        }
        // The tracer editor on Dye A (10, 20, 30, 40) and Dye B, with one class.
        void EditDye(Model model, Action<frmSeries_byClass> work)
        {
            // The tracer module is switched on with one class, so Values[0, row, layer] uses the
            // only class index there is.
            model.TracerModule.Enabled = true;
            model.TracerModule.ClassCount = 1;
            foreach (var (name, first) in new[] { ("Dye A", 10), ("Dye B", 1) })
            {
                // Ids follow the list count, so Dye A gets 1 and Dye B gets 2; the editor below
                // opens on id 1.
                var s = new ConcentrationDataSeries(DataSeriesType.Dye, model.Grid.KC, 1, model.TracerModule.DataSeries.Count + 1) { Name = name };
                s.RowCnt = 4;
                // Times are 0, 0.5, 1 and 1.5; every layer k gets first × (row + 1), which is 10,
                // 20, 30, 40 for Dye A and 1, 2, 3, 4 for Dye B.
                for (int i = 0; i < 4; i++) { s.Times[i] = 0.5 * i; for (int k = 0; k < s.ColCnt; k++) s.Values[0, i, k] = first * (i + 1); }
                model.TracerModule.DataSeries.Add(s);
            }
            using (When<frmSeries_byClass>(f => { work(f); Click(f, "btnOK_Click"); }))
                EE_BoundaryDataEdit.EditBoundaryClassDataSeries(null, model, ref model.TracerModule.DataSeries, DataSeriesType.Dye, 1, out bool _);
            Assert.That(error, Is.Null);
        }

        [Test]
        public void DeleteSeriesInTheTracerEditorWithAColumnSelected()
        {
            Model model = ModuleSwitchTests.SmallModel();
            EditDye(model, f =>
            {
                // A whole value column is selected on Dye A, then Dye B is picked, and the same
                // selection is made again on Dye B's rows before Remove Series.
                SelectCells((DataGridView)Field(f, "dgvData"), 1, 0, 3);
                ((ComboBox)Field(f, "cbxDataSeries")).SelectedIndex = 1;
                SelectCells((DataGridView)Field(f, "dgvData"), 1, 0, 3);
                Click(f, "btnRemoveSeries_Click");
            });
            // Dye B is gone and Dye A keeps its layer-0 values.
            Assert.That(model.TracerModule.DataSeries.Select(s => s.Name + ": " + string.Join(" ", Enumerable.Range(0, s.RowCnt).Select(i => s.Values[0, i, 0]))),
                Is.EqualTo(new[] { "Dye A: 10 20 30 40" }));
        }

        [Test]
        public void TheTracerEditorsPlotButtonDrawsTheSeries()
        {
            Model model = ModuleSwitchTests.SmallModel();
            string line = null;
            EditDye(model, f =>
            {
                // The plot's start/stop prompt is taken as offered.
                using (When<frmOptionView>(d => ((Button)Field(d, "btnOK")).PerformClick()))
                using (When<frmPlotTS>(p => line = string.Join(" ", p.EFDC_Chart.Series.Cast<EFDCSeries>().Select(s => s.Title + ": " + string.Join(" ", s.Points.Select(d => $"({d.X},{d.Y})"))))))
                    ((ToolStripSplitButton)Field(f, "btnPlot")).PerformButtonClick();
            });
            // Only the ends of the text are checked: it must begin with the first chart title and
            // end with the last series' points, Dye A's four records.
            Assert.That(line, Does.StartWith("Dye, Dye A").And.EndWith(": (0,10) (0.5,20) (1,30) (1.5,40)"));
        }

        // View Options of the tracer editor, closed, then Copy Series and View Options again: the
        // options offer the copy, ticked as the current series.
        [Test]
        public void TheTracerEditorsViewOptionsOfferACopiedSeries()
        {
            Model model = ModuleSwitchTests.SmallModel();
            bool[] ticked = null;
            EditDye(model, f =>
            {
                // This first View Options dialog is closed untouched by When, since its result
                // stays None.
                using (When<frmViewSeriesOptions>(d => { }))
                    Click(f, "btnViewOptions_Click");
                // The second View Options dialog must already know of the series this Copy Series
                // adds.
                Click(f, "btnCopySeries_Click");
                using (When<frmViewSeriesOptions>(d => ticked = d.isSeries))
                    Click(f, "btnViewOptions_Click");
            });
            Assert.That(ticked, Is.Not.Null);
            // Three entries are expected: Dye A, Dye B and, last, the copy.
            Assert.That(ticked.Length, Is.EqualTo(3));
            Assert.That(ticked[2], Is.True);
        }

        // Copy Series in the dry deposition editor, then a value typed into the copy: the series
        // copied keeps its own value.
        [Test]
        public void AValueTypedIntoACopiedDryDepositionSeriesLeavesTheFirstOne()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // One class in the chemical fate module, matching the single class of the dry
            // deposition series.
            model.ChemFate.ClassCount = 1;
            var dry = new ConcentrationDataSeries(DataSeriesType.ToxDry, 1, 1, 1) { Name = "Dry A", RowCnt = 2 };
            // Dry A gets two rows, at times 0 and 1, with the values 1.5 and 2.5.
            for (int i = 0; i < 2; i++) { dry.Times[i] = i; dry.Values[0, i, 0] = 1.5f + i; }
            model.TXDRY.Add(dry);
            using (When<frmSeries_byClass>(f =>
            {
                // The copy becomes the series shown, so the 9 typed into row 0's value cell must
                // land in the copy only.
                Click(f, "btnCopySeries_Click");
                ((DataGridView)Field(f, "dgvData")).Rows[0].Cells[1].Value = 9f;
                Click(f, "btnOK_Click");
            }))
                EE_BoundaryDataEdit.EditBoundaryClassDataSeries(null, model, ref model.TXDRY, DataSeriesType.ToxDry, 1, out bool _);
            Assert.That(error, Is.Null);
            // The first values: Dry A still holds 1.5 and the copy holds 9.
            Assert.That(model.TXDRY.Select(s => s.Values[0, 0, 0]), Is.EqualTo(new[] { 1.5f, 9f }));
        }

        [Test]
        public void TheRatingTableEditorKeepsEveryRow()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // Three rows, with heads 0, 0.5 and 1 and flows 1, 3 and 5.
            var table = new LookupTableDataSeries(1, 1) { Name = "Weir", InType = 0, RowCnt = 3 };
            for (int i = 0; i < 3; i++) { table.HU[i] = 0.5f * i; table.QCTL[0, i, 0] = 1 + 2 * i; }
            model.FLOWTABLE.Add(table);
            int rows = -1;
            using (When<frmRatingTable>(f => { rows = ((DataGridView)Field(f, "dgvData")).RowCount; Click(f, "btnOK_Click"); }))
                EE_BoundaryDataEdit.EditBoundaryDataSeriesHydraulicStructure(null, model, ref model.FLOWTABLE, 1, out bool _);
            Assert.That(error, Is.Null);
            // The grid shows one row more than the 3 records; RowCnt still being 3 after OK shows
            // that the extra row was not saved.
            Assert.That(rows, Is.EqualTo(4));
            Assert.That(model.FLOWTABLE[0].RowCnt, Is.EqualTo(3));
            Assert.That(model.FLOWTABLE[0].HU.Take(3), Is.EqualTo(new[] { 0f, 0.5f, 1f }));
        }

        // A two-layer upstream/downstream table (1 and 2 in every cell) opened and closed with OK:
        // the grid shows each cell's sum over the layers, and the flows stay as they were.
        [Test]
        public void TheRatingTableEditorKeepsTheLayerFlowsOfAnUpstreamDownstreamTable()
        {
            Model model = ModuleSwitchTests.SmallModel();
            var table = new LookupTableDataSeries(2, 1) { Name = "Gate", InType = 3, RowCnt = 2 };
            for (int i = 0; i < 2; i++)
            {
                table.HU[i] = i; table.HD[i] = i;
                for (int j = 0; j < 2; j++) { table.QCTL[0, i, j] = 1; table.QCTL[1, i, j] = 2; }
            }
            model.FLOWTABLE.Add(table);
            object shown = null;
            // Cell 0 of row 0 is read before OK, which here is pressed through the button rather
            // than through its handler.
            using (When<frmRatingTable>(f => { shown = ((DataGridView)Field(f, "dgvData")).Rows[0].Cells[0].Value; ((Button)Field(f, "btnOK")).PerformClick(); }))
                EE_BoundaryDataEdit.EditBoundaryDataSeriesHydraulicStructure(null, model, ref model.FLOWTABLE, 1, out bool _);
            Assert.That(error, Is.Null);
            // Row 0's cell shows 1 + 2 = 3.
            Assert.That(shown, Is.EqualTo(3.0));
            // OK must not write the summed 3 back: every flow keeps its own 1 or 2.
            Assert.That(model.FLOWTABLE[0].QCTL, Is.EqualTo(new float[,,] { { { 1, 1 }, { 1, 1 } }, { { 2, 2 }, { 2, 2 } } }));
        }

        // Paste (the button) on a new series of the control series editor (frmDataCTL, whose grid is
        // unbound): the clipboard's 3 rows are entered and written to qctlser.inp.
        [Test]
        public void PasteOnANewControlSeriesEntersTheRowsAndSavesThem()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // A fresh folder for each run keeps the written file apart from any other; it is
            // deleted in finally even when the test fails.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ee-ctlpaste-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            try
            {
                // Three tab-separated rows of time and height, the last one ending in a line
                // break.
                Clipboard.SetText("0\t1.5\r\n1\t2.5\r\n2\t3.5\r\n");
                using (When<frmDataCTL>(f =>
                {
                    // Add Series starts an empty series; the current cell at row 0, column 0 is
                    // set below as the place where the paste starts.
                    Click(f, "btnAddSeries_Click");
                    ((TextBox)Field(f, "txtSeriesName")).Text = "Gate A";
                    var g = (DataGridView)Field(f, "dgvData");
                    g.CurrentCell = g.Rows[0].Cells[0];
                    Click(f, "btnPaste_Click");
                    Click(f, "btnOK_Click");
                }))
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesCTL(null, model, ref model.QCTLSER, DataSeriesType.Control, 0, out bool _);
                Assert.That(error, Is.Null);
                // Writing the list to the folder and reading it back checks the saved records and
                // not just the model's list.
                HydraulicControlData.WriteToFile(model, model.QCTLSER, folder, null);
                var back = new System.Collections.Generic.List<ControlDataSeries>();
                HydraulicControlData.ReadFromFile(model, back, folder, null);
                Assert.That(back.Select(Dump), Is.EqualTo(new[] { "Gate A: (0,1.5) (1,2.5) (2,3.5)" }));
            }
            finally { System.IO.Directory.Delete(folder, true); }
        }

        // Ctrl+U (undo/reset, confirmed) in the control series editor after a height was typed over:
        // the grid shows the series' height again.
        [Test]
        public void CtrlUInTheControlSeriesEditorRestoresTheShownValues()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // Gate A has the rows (0,1.5) and (1,2.5) and is opened as id 1.
            model.QCTLSER.Add(Series(new ControlDataSeries(1), "Gate A", 0, 1.5, 1, 2.5));
            object height = null;
            using (When<frmDataCTL>(f =>
            {
                var g = (DataGridView)Field(f, "dgvData");
                g.Rows[0].Cells[1].Value = "9";
                // The key handler is called directly, with the grid as sender and Ctrl+U as the
                // key data; Ok confirms the reset.
                f.GetType().GetMethod("dgvData_KeyUp", Any).Invoke(f, new object[] { g, new KeyEventArgs(Keys.Control | Keys.U) });
                height = g.Rows[0].Cells[1].Value;
            }))
                EE_BoundaryDataEdit.EditBoundaryDataSeriesCTL(null, model, ref model.QCTLSER, DataSeriesType.Control, 1, out bool _);
            Assert.That(error, Is.Null);
            // The cell holds text again: "1.5", not the typed "9".
            Assert.That(height, Is.EqualTo("1.5"));
        }

        // The same Paste on a new wind series (frmSeries_SingleClass, bound to a table): the
        // clipboard's trailing empty line leaves no record, so wser.inp gets the 3 rows.
        [Test]
        public void PasteOnANewWindSeriesSavesOnlyThePastedRows()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // A fresh directory for each run, deleted in finally together with the wser.inp
            // written into it.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ee-wser-" + Guid.NewGuid().ToString("N"), "wser.inp");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            try
            {
                Clipboard.SetText("0\t1.5\r\n1\t2.5\r\n2\t3.5\r\n");
                using (When<frmSeries_SingleClass>(f =>
                {
                    Click(f, "btnAddSeries_Click");
                    var g = (DataGridView)Field(f, "dgvData");
                    g.CurrentCell = g.Rows[0].Cells[0];
                    Click(f, "btnPaste_Click");
                    Click(f, "btnOK_Click");
                }))
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(null, model, ref model.WindModule.WSER, DataSeriesType.Wind, 0, out bool _);
                Assert.That(error, Is.Null);
                var file = new EVRALIX.EFDC.Modules.IO.Wind.WSerFile(model.WindModule, model);
                file.WriteToFile(model, model.WindModule.WSER, path);
                var back = new System.Collections.Generic.List<WindDataSeries>();
                file.ReadFromFile(model, back, path);
                // Opened on id 0 with no wind series, so the added series is named Series 1, and
                // the file holds 3 records, none of them from the trailing line break.
                Assert.That(back.Select(Dump), Is.EqualTo(new[] { "Series 1: (0,1.5) (1,2.5) (2,3.5)" }));
            }
            finally { System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(path), true); }
        }

        // A wind series of 3 rows: the empty last row clicked, then a data cell (Mono's grid then
        // commits blank records to the table), then OK: the series keeps its 3 rows.
        [Test]
        public void LeavingTheEmptyLastRowOfAWindSeriesAddsNoRecord()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // Times 0, 0.5 and 1 with the speeds 5, 7 and 3.
            model.WindModule.WSER.Add(Series(new WindDataSeries(1), "Wind A", 0, 5, 0.5, 7, 1, 3));
            using (When<frmSeries_SingleClass>(f =>
            {
                var g = (DataGridView)Field(f, "dgvData");
                g.CurrentCell = g.Rows[g.RowCount - 1].Cells[0];
                g.CurrentCell = g.Rows[0].Cells[1];
                Click(f, "btnOK_Click");
            }))
                EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(null, model, ref model.WindModule.WSER, DataSeriesType.Wind, 1, out bool _);
            Assert.That(error, Is.Null);
            Assert.That(model.WindModule.WSER.Select(Dump), Is.EqualTo(new[] { "Wind A: (0,5) (0.5,7) (1,3)" }));
        }

        [Test]
        public void ApplyAllSetsTheOnlyRatingTableOnEveryCell()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // The only rating table, Weir.
            model.FLOWTABLE.Add(new LookupTableDataSeries(1, 1) { Name = "Weir" });
            StructureBcGroup group;
            // A structure group over cells (5,3) and (5,4), built with the add-group form without
            // showing it.
            using (var add = new frmBcAddGroup(model, new[] { model.Grid.Cell(5, 3), model.Grid.Cell(5, 4) }, null, BoundaryType.Structure))
            {
                // CreateControl builds the form's handles, so its combo boxes accept selections
                // with no modal loop running.
                add.CreateControl();
                ((ComboBox)Field(add, "cbxBoundaryType")).SelectedIndex = (int)BoundaryType.Structure - 1;
                // OK stores the group, which is then the last of the repository's structure
                // groups; the combo index set above is the structure type less one.
                Click(add, "btnOK_Click");
                group = model.BoundaryConditionRepository.BcGroupStruct.Last();
            }
            // Opened on the group's first cell; Apply All must carry the choices made here to the
            // other cell as well.
            using (var frm = new frmBcStructure(null, model, group, group.Cells[0], true))
            {
                frm.CreateControl();
                ((ComboBox)Field(frm, "cbxFlowControlType")).SelectedValue = FlowControlType.FlowderivedfromUpstreamDepth;
                ((ComboBox)Field(frm, "cbxTable")).SelectedIndex = 1;
                // The flow type is set to flow derived from upstream depth and the table to index
                // 1; Apply All copies them to every cell.
                Click(frm, "btnApplyAll_Click");
            }
            // Every cell must hold table id 1; Not.Empty stops an empty group from passing with
            // nothing checked.
            Assert.That(group.Cells.Select(c => c.Options.TableControlId), Is.EqualTo(Enumerable.Repeat(1, group.Cells.Count)).And.Not.Empty);
        }
    }
}
