/*
 * Drives model-control editor forms the way a user works them, mostly without showing them. Ctl
 * finds controls by name anywhere in a form, and Click calls private event handlers by reflection.
 * WhenUp's timer works dialogs that open modally, from inside their own modal loop. Begin installs
 * an Answer stub as DialogService.Impl and creates a unique temp folder; End restores the service
 * and deletes the folder. SavedAndReopened writes a model into that folder and loads a new Model
 * from it, so assertions check what the file round trip keeps. File dialogs are driven through
 * private FileDialog fields reached from the form whose type name is DialogForm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Linkages;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Editors of the model-control tree as the user works them: jet/plume cells and their flow,
    // algae groups, the groundwater seepage field, wind weighting, new multiple boundary groups,
    // the advanced GOTM options and the high-frequency snapshot periods.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class EditorJobsTests
    {
        /// <summary>
        /// Records each message text in Shown. It answers Yes when asked Yes/No, so confirmations
        /// go ahead, and Ok otherwise.
        /// </summary>
        class Answer : IDialogService
        {
            public readonly List<string> Shown = new List<string>();
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null)
            {
                Shown.Add(text);
                return buttons == MsgButtons.YesNo ? MsgResult.Yes : MsgResult.Ok;
            }
        }

        /// <summary>
        /// Flags that reach private handlers and fields as well as public members.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        string folder;
        IDialogService saved;
        Answer answer;

        [SetUp]
        public void Begin()
        {
            folder = Path.Combine(Path.GetTempPath(), "ee-jobs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            saved = DialogService.Impl;
            DialogService.Impl = answer = new Answer();
        }

        [TearDown]
        public void End()
        {
            DialogService.Impl = saved;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Saves into the test folder, then loads a fresh Model from it with the same steps Model
        /// &gt; Open takes. The argument's WorkPath is left pointing at the folder.
        /// </summary>
        Model SavedAndReopened(Model model)
        {
            model.WorkPath = folder;
            model.SaveASCII(folder, null, null);
            var loaded = new Model(DateTime.Today) { WorkPath = folder };
            loaded.SetEFDC_Type();
            loaded.LoadASCII(folder, null, null, true);
            return loaded;
        }

        /// <summary>
        /// Calls the handler with the form as sender and empty args. If no method has that name,
        /// GetMethod returns null and the call throws.
        /// </summary>
        static void Click(Form frm, string handler) =>
            frm.GetType().GetMethod(handler, Any).Invoke(frm, new object[] { frm, EventArgs.Empty });

        /// <summary>
        /// Returns the first control of that name anywhere in the form's tree; the cast throws if
        /// the control's type differs.
        /// </summary>
        static T Ctl<T>(Form frm, string name) where T : Control => (T)frm.Controls.Find(name, true)[0];

        // Works the first visible form of that type as it comes up (in its own modal loop).
        static void WhenUp(string type, Action<Form> act)
        {
            // The timer ticks on the UI thread, also inside another form's modal loop, and matches
            // forms by type name so private form types can be found. It stops and disposes itself
            // before act runs, so act runs once; if no such form comes up, it keeps ticking.
            // WhenUp must be called before the call that opens the form, because that call does
            // not return until the form closes.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == type && x.Visible);
                if (f == null) return;
                timer.Stop(); timer.Dispose(); act(f);
            };
            timer.Start();
        }

        /// <summary>
        /// Makes a jet/plume group on the given cells through frmBcAddGroup, with the type set and
        /// OK invoked. It returns the last jet group in the repository as the new one. The combo
        /// index is the enum value minus one.
        /// </summary>
        static JetPlumeBcGroup JetGroup(Model model, params Cell[] cells)
        {
            using (var frm = new frmBcAddGroup(model, cells, null, BoundaryType.JetPlume))
            {
                frm.CreateControl();
                Ctl<ComboBox>(frm, "cbxBoundaryType").SelectedIndex = (int)BoundaryType.JetPlume - 1;
                Click(frm, "btnOK_Click");
            }
            return model.BoundaryConditionRepository.BcGroupJet.Last();
        }

        // Three jet/plume cells 2, 3 and 4 m deep, the third still in the boxes: Distribute Q of 9
        // gives them 2, 3 and 4, which C29 holds and the reopened model has.
        [Test]
        public void DistributeQSharesTheTotalByDepthAndTheSharesAreSaved()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // The cells of row 4 ordered by column get depths 2, 3 and 4. Only the first two go
            // into the group; the third is typed into the DN boxes after Add.
            Cell[] row = model.Grid.Cells.Where(c => c.Row == 4).OrderBy(c => c.Col).ToArray();
            for (int i = 0; i < 3; i++) row[i].Depth = 2 + i;
            JetPlumeBcGroup group = JetGroup(model, row[0], row[1]);
            using (var frm = new frmBcJetPlume(null, model, group, group.Cells[0]))
            {
                frm.CreateControl();
                Click(frm, "btnCellAdd_Click");
                Ctl<TextBox>(frm, "txtDN_Col").Text = row[2].Col.ToString();
                Ctl<TextBox>(frm, "txtDN_Row").Text = "4";
                // Registered before btnDistrQ_Click, which opens frmEnterVal modally; the timer
                // enters the total of 9 and accepts it.
                WhenUp("frmEnterVal", f =>
                {
                    ((NumericUpDown)f.GetType().GetField("nudValue", Any).GetValue(f)).Value = 9;
                    ((Button)f.AcceptButton).PerformClick();
                });
                Click(frm, "btnDistrQ_Click");
                Click(frm, "btnOK_Click");
            }

            var back = SavedAndReopened(model).BoundaryConditionRepository.BcGroupJet.Single();
            // The depths sum to 9, so the shares are 9·2/9 = 2, 9·3/9 = 3 and 9·4/9 = 4.
            Assert.That(back.Cells.Select(c => c.Options.ConstantFlowPerCell), Is.EqualTo(new[] { 2f, 3f, 4f }));
            var lines = File.ReadAllLines(Path.Combine(folder, "efdc.inp")).ToList();
            // The three lines after the C29 header row hold the three cells; token 1 of each is
            // the flow, written with two decimals.
            int c29 = lines.FindIndex(l => l.StartsWith("C29      ID"));
            Assert.That(lines.Skip(c29 + 1).Take(3).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]),
                Is.EqualTo(new[] { "2.00", "3.00", "4.00" }));
        }

        // A fourth cell added (its boxes cleared) and removed again: the group keeps its flow.
        [Test]
        public void RemovingANewCellKeepsTheGroupsFlow()
        {
            Model model = ModuleSwitchTests.SmallModel();
            JetPlumeBcGroup group = JetGroup(model, model.Grid.Cell(5, 4));
            // The group's flow of 9 is set directly; after Add and then Remove, the count must be
            // 1 and the flow still 9.
            group.Options.ConstantFlow = 9;
            using (var frm = new frmBcJetPlume(null, model, group, group.Cells[0]))
            {
                frm.CreateControl();
                Click(frm, "btnCellAdd_Click");
                Click(frm, "btnCellRemove_Click");
                Click(frm, "btnOK_Click");
            }
            Assert.That((group.Cells.Count, group.Options.ConstantFlow), Is.EqualTo((1, 9f)));
        }

        // An edit to cell 1, then cell 2 typed in the cell number box and Enter: cell 1 keeps the edit.
        [Test]
        public void JumpingToAnotherCellByNumberKeepsTheEditOfTheCellLeft()
        {
            Model model = ModuleSwitchTests.SmallModel();
            JetPlumeBcGroup group = JetGroup(model, model.Grid.Cell(4, 4), model.Grid.Cell(5, 4));
            using (var frm = new frmBcJetPlume(null, model, group, group.Cells[0]))
            {
                frm.CreateControl();
                Ctl<TextBox>(frm, "txtDiameter").Text = "0.75";
                Ctl<TextBox>(frm, "txtCellNum").Text = "2";
                // The box must still show 2 after Enter, which shows the form moved to cell 2.
                frm.GetType().GetMethod("txtCellNum_KeyDown", Any).Invoke(frm, new object[] { frm, new KeyEventArgs(Keys.Enter) });
                Assert.That(Ctl<TextBox>(frm, "txtCellNum").Text, Is.EqualTo("2"));
            }
            // The diameter typed while cell 1 was shown is on cell 1 after the jump.
            Assert.That(group.Cells[0].Options.DiffuserPort.Diameter, Is.EqualTo(0.75f));
        }

        // "Save Plume Growth Details" picked in the diagnostics list and OK: the group keeps that choice.
        [Test]
        public void OkKeepsTheDiagnosticsOptionPicked()
        {
            Model model = ModuleSwitchTests.SmallModel();
            JetPlumeBcGroup group = JetGroup(model, model.Grid.Cell(5, 4));
            using (var frm = new frmBcJetPlume(null, model, group, group.Cells[0]))
            {
                frm.CreateControl();
                // Cell (4,4), next to the group's cell (5,4), goes into the UP boxes before OK.
                Ctl<TextBox>(frm, "txtUP_Col").Text = "4";
                Ctl<TextBox>(frm, "txtUP_Row").Text = "4";
                Ctl<ComboBox>(frm, "cbxDiagnostics").SelectedIndex = 2;
                Click(frm, "btnOK_Click");
            }
            Assert.That(group.Options.DianosticsOption, Is.EqualTo(2));
        }

        // The outlet's layer (KQJP) is 1-based: 3 layers over 3 m from -5, an outlet at -3.5 is in layer 2.
        [Test]
        public void TheOutletsLayerIsCountedFromOne()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.Grid.SetUniformDZC(3);
            Cell cell = model.Grid.Cell(5, 4);
            cell.BELV = -5; cell.Depth = 3; cell.KL = 1;
            // Three uniform layers share the 3 m from -5 to -2, 1 m each. An elevation of -3.5 is
            // 1.5 m above the bottom, so it lies in layer 2 when counting from 1.
            cell.SetSGZ(3);
            Assert.That(model.Grid.GetWCLayer(cell, -3.5f), Is.EqualTo(2));
        }

        /// <summary>
        /// Replaces the phytoplankton classes with IDs 1..groups named "Algae i", then builds the
        /// algae editor on them without showing it.
        /// </summary>
        static frmAlgalGroup AlgaeEditor(Model model, int groups)
        {
            var phyto = model.WQModule.SubModules.Phyto;
            phyto.Classes.Clear();
            for (int i = 1; i <= groups; i++)
                phyto.Classes.Add(new PhytoplanktonClass(i, 0) { Name = "Algae " + i });
            return new frmAlgalGroup(model.WQModule, phyto, model.WQModule.SubModules.Zoop);
        }

        // Three groups, the middle one removed, 3.1 typed as the shown group's O2:C, Copy & New:
        // the copy has 3.1 under an ID of its own.
        [Test]
        public void CopyAndNewCopiesTheTypedValuesUnderANewID()
        {
            Model model = new Model(DateTime.Today);
            using (var frm = AlgaeEditor(model, 3))
            {
                frm.CreateControl();
                // TmpEntities is the editor's private list, read so the edits can be checked
                // before any OK.
                var tmp = (IList<PhytoplanktonClass>)frm.GetType().GetField("TmpEntities", Any).GetValue(frm);
                Ctl<NumericUpDown>(frm, "nudAlgaeIndex").Value = 2;
                Click(frm, "btnRemoveBiota_Click");
                Ctl<TextBox>(frm, "txtAOCR").Text = "3.1";
                Click(frm, "btnCopyNew_Click");
                // Three groups, minus one removed, plus one copy, gives three entries, all with
                // distinct IDs; the copy is last.
                Assert.That(tmp.Count, Is.EqualTo(3));
                Assert.That(tmp.Select(c => c.ID).Distinct().Count(), Is.EqualTo(3));
                Assert.That(tmp[2].O2_to_C_ratio, Is.EqualTo(3.1f));
            }
        }

        // The last of two groups removed, the other renamed, OK: the module holds the one group.
        [Test]
        public void RemovingTheLastGroupLeavesTheOthersEditable()
        {
            Model model = new Model(DateTime.Today);
            using (var frm = AlgaeEditor(model, 2))
            {
                frm.CreateControl();
                // Index 2 selects the second group, which is the last one. After it is removed,
                // the name is typed for the group that remains shown.
                Ctl<NumericUpDown>(frm, "nudAlgaeIndex").Value = 2;
                Click(frm, "btnRemoveBiota_Click");
                Ctl<TextBox>(frm, "txtName").Text = "Kept";
                Click(frm, "btnOK_Click");
                Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
            }
            Assert.That(model.WQModule.SubModules.Phyto.Classes.Select(c => c.Name), Is.EqualTo(new[] { "Kept" }));
        }

        // Seepage field "From ASCII File", its editor opened (the field takes file flag 1) and OK'd,
        // then OK: ISEEP is 1 in the saved model.
        [Test]
        public void TheChosenSeepageFieldIsSaved()
        {
            Model model = ModuleSwitchTests.SmallModel();
            object shownFlag = null;
            using (var frm = new frmGroundwater(null, null, model))
            {
                Ctl<ComboBox>(frm, "cbxFldSeepage").SelectedIndex = 1;
                // Registered before btnFldSeepage_Click opens frmDataField modally. The FileFlag
                // row's value is read from the base frmFieldEditor's private grid.
                WhenUp("frmDataField", f =>
                {
                    var grid = (DataGridView)typeof(frmFieldEditor).GetField("dgvFields", Any).GetValue(f);
                    shownFlag = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "FileFlag").Cells[2].Value;
                    ((Button)f.AcceptButton).PerformClick();
                });
                Click(frm, "btnFldSeepage_Click");
                Click(frm, "btnOK_Click");
            }
            Assert.That(shownFlag, Is.EqualTo("1"));
            Assert.That(SavedAndReopened(model).JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater, Is.EqualTo(1));
        }

        // Option 1's active groundwater depth raised in Const IC's, then the form closed by its
        // title-bar button, and again by Escape: the model keeps its depth.
        [Test]
        public void ClosingTheGroundwaterFormWithoutOKUndoesTheConstants()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option = 1;
            float depth = model.GroundwaterModule.DAGWZ;
            // Two ways to close without OK: Form.Close, and Escape passed to the protected
            // ProcessDialogKey as a key press would pass it.
            foreach (Action<Form> close in new Action<Form>[] { f => f.Close(),
                f => typeof(Form).GetMethod("ProcessDialogKey", Any).Invoke(f, new object[] { Keys.Escape }) })
            {
                // A new form is made on each pass and shown modelessly, so each close path runs on
                // a fresh form.
                var frm = new frmGroundwater(null, null, model);
                frm.Show();
                WhenUp("frmOptionView", f =>
                {
                    // Cell [2, 1] of the options grid holds the active depth; it is raised by 1
                    // from the model's value.
                    Ctl<DataGridView>(f, "gridOptions")[2, 1].Value = (depth + 1).ToString();
                    Ctl<Button>(f, "btnOK").PerformClick();
                });
                Click(frm, "btnConst_Click");
                // The constants dialog has already written to the model at this point, so the
                // close is what must undo it.
                Assert.That(model.GroundwaterModule.DAGWZ, Is.EqualTo(depth + 1));
                close(frm);
                frm.Dispose();
                Assert.That(model.GroundwaterModule.DAGWZ, Is.EqualTo(depth));
            }
        }

        // Option 3's seepage classes set to 2 in their editor and OK'd, then the groundwater form
        // closed without OK: the model keeps the classes it had.
        [Test]
        public void ClosingTheGroundwaterFormWithoutOKUndoesTheSeepageClasses()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option = 3;
            int count = model.GroundwaterModule.Classes.Count;
            using (var frm = new frmGroundwater(null, null, model))
            {
                frm.Show();
                WhenUp("frmInput_GWClass", f =>
                {
                    // Enter in the count box applies the new count before the editor's OK.
                    Ctl<TextBox>(f, "txtnClasses").Text = (count + 2).ToString();
                    f.GetType().GetMethod("txtnClasses_KeyDown", Any).Invoke(f, new object[] { f, new KeyEventArgs(Keys.Enter) });
                    Ctl<Button>(f, "btnOK").PerformClick();
                });
                Click(frm, "btnSeepage_Click");
                Assert.That(model.GroundwaterModule.Classes.Count, Is.EqualTo(count + 2));
                // Closing without OK must bring the class count back to what it was.
                frm.Close();
            }
            Assert.That(model.GroundwaterModule.Classes.Count, Is.EqualTo(count));
        }

        // Option 3's seepage classes set to 2 in their editor, seepages 0.001 and -0.002 typed,
        // Special Save: gwseep.inp holds those two, and the model keeps the classes it had.
        [Test]
        public void SpecialSaveWritesTheSeepageClassesOfTheGrid()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option = 3;
            int count = model.GroundwaterModule.Classes.Count;
            using (var frm = new frmInput_GWClass(model))
            {
                frm.Show();
                Ctl<TextBox>(frm, "txtnClasses").Text = "2";
                frm.GetType().GetMethod("txtnClasses_KeyDown", Any).Invoke(frm, new object[] { frm, new KeyEventArgs(Keys.Enter) });
                var grid = Ctl<DataGridView>(frm, "dgvGWSeaPage");
                // The seepages typed in grid rows 2 are asserted below as the last two values in
                // the file.
                grid[1, 2].Value = "0.001"; grid[2, 2].Value = "-0.002";
                WhenUp("DialogForm", f =>
                {
                    // The form named DialogForm holds the FileDialog in its private owner field.
                    // The path goes into the dialog's private name combo, and its open/save button
                    // is clicked.
                    var dlg = f.GetType().GetField("owner", Any).GetValue(f);
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = Path.Combine(folder, "gwseep.inp");
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
                });
                Click(frm, "btnSave_Click");
            }
            var rows = File.ReadLines(Path.Combine(folder, "gwseep.inp")).Where(l => !l.StartsWith("C"))
                .Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            // The first non-comment row ends with the class count, 2, and the next two rows end
            // with the seepages.
            Assert.That(rows.Select(r => float.Parse(r.Last())), Is.EqualTo(new[] { 2f, 0.001f, -0.002f }));
            // Special Save writes the file but leaves the model's classes as they were, since the
            // form is never OK'd.
            Assert.That(model.GroundwaterModule.Classes.Count, Is.EqualTo(count));
        }

        // Two wind stations typed at (1000, 2000) and (1500, 2300) on a new map, Generate before OK:
        // the cell at (1050, 2050) takes 265000 / 270000 of the first (inverse squared distance).
        [Test]
        public void GenerateWeightsTheStationsAsTyped()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // Two wind series of two records each give the map two stations to weight.
            for (int i = 0; i < 2; i++)
                model.WindModule.WSER.Add(new WindDataSeries(i + 1) { Name = "Wind " + i, Times = new double[] { 0, 2 }, RowCnt = 2 });
            using (var frm = new frmMapWeighting(model, 1))
            {
                Click(frm, "frm_MapWeighting_Load");
                var rows = Ctl<DataGridView>(frm, "dgvStations").Rows;
                // Grid columns 4 and 5 take each station's X and Y.
                rows[0].Cells[4].Value = "1000"; rows[0].Cells[5].Value = "2000";
                rows[1].Cells[4].Value = "1500"; rows[1].Cells[5].Value = "2300";
                Click(frm, "btnGenerateWeightings_Click");
            }
            Cell cell = model.Grid.Cells.Single(c => Math.Abs(c.Xc - 1050) < 1 && Math.Abs(c.Yc - 2050) < 1);
            // The squared distances are 50² + 50² = 5000 to station 1 and 450² + 250² = 265000 to
            // station 2. Station 1's share is (1/5000) / (1/5000 + 1/265000) = 265000/270000.
            // Weights are indexed by cell ID − 1.
            Assert.That(model.WindModule.WindMap.Weights(0L, 1)[cell.ID - 1], Is.EqualTo(265000f / 270000f).Within(1e-5));
        }

        // Two wind stations, the first typed on the centre of the cell at (1050, 2050), Generate:
        // that cell takes all of its weight from the first.
        [Test]
        public void GenerateGivesACellOnAStationAllItsWeight()
        {
            Model model = ModuleSwitchTests.SmallModel();
            for (int i = 0; i < 2; i++)
                model.WindModule.WSER.Add(new WindDataSeries(i + 1) { Name = "Wind " + i, Times = new double[] { 0, 2 }, RowCnt = 2 });
            using (var frm = new frmMapWeighting(model, 1))
            {
                Click(frm, "frm_MapWeighting_Load");
                var rows = Ctl<DataGridView>(frm, "dgvStations").Rows;
                // Station 1 sits on the cell's centre, so the distance is zero; the expected
                // weights are 1 for station 1 and 0 for station 2.
                rows[0].Cells[4].Value = "1050"; rows[0].Cells[5].Value = "2050";
                rows[1].Cells[4].Value = "1500"; rows[1].Cells[5].Value = "2300";
                Click(frm, "btnGenerateWeightings_Click");
            }
            Cell cell = model.Grid.Cells.Single(c => Math.Abs(c.Xc - 1050) < 1 && Math.Abs(c.Yc - 2050) < 1);
            Assert.That(model.WindModule.WindMap.Weights(0L, 1)[cell.ID - 1], Is.EqualTo(1f));
            Assert.That(model.WindModule.WindMap.Weights(0L, 2)[cell.ID - 1], Is.EqualTo(0f));
        }

        // New Multiple Groups, "Flow Boundary" chosen, a line over two cells: a flow group.
        [Test]
        public void NewMultipleGroupsMakesGroupsOfTheChosenType()
        {
            Model model = ModuleSwitchTests.SmallModel();
            string bln = Path.Combine(folder, "line.bln");
            // A header "2,1", then two vertices 100 apart along y = 2150.
            File.WriteAllText(bln, "2,1\n1150,2150\n1250,2150\n");
            using (var frm = new frmBcAddBatchGroup(model, MainMenuItems.Boundaries))
            {
                frm.CreateControl();
                var cbx = Ctl<ComboBox>(frm, "cbxBoundaryType");
                // Finds the item by its display text, so the result does not depend on the order
                // of the combo's items.
                cbx.SelectedIndex = cbx.Items.Cast<object>().Select(cbx.GetItemText).ToList().IndexOf("Flow Boundary");
                WhenUp("DialogForm", f =>
                {
                    var dlg = f.GetType().GetField("owner", Any).GetValue(f);
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = bln;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
                });
                Click(frm, "btnOK_Click");
            }
            var repo = model.BoundaryConditionRepository;
            // A flow boundary group lands among the point source groups, and no structure group is
            // made.
            Assert.That((repo.BcGroupPointSource.Count, repo.BcGroupStruct.Count), Is.EqualTo((1, 0)));
        }

        // New Multiple Groups, a line with two of its three vertices in one cell: that cell is in the group once.
        [Test]
        public void NewMultipleGroupsTakesACellOnceHoweverManyVerticesItHolds()
        {
            Model model = ModuleSwitchTests.SmallModel();
            string bln = Path.Combine(folder, "line.bln");
            // The first two vertices lie 10 apart, inside one cell; the third is 100 away, in
            // another cell.
            File.WriteAllText(bln, "3,1\n1150,2150\n1160,2160\n1250,2150\n");
            using (var frm = new frmBcAddBatchGroup(model, MainMenuItems.Boundaries))
            {
                frm.CreateControl();
                var cbx = Ctl<ComboBox>(frm, "cbxBoundaryType");
                cbx.SelectedIndex = cbx.Items.Cast<object>().Select(cbx.GetItemText).ToList().IndexOf("Flow Boundary");
                WhenUp("DialogForm", f =>
                {
                    var dlg = f.GetType().GetField("owner", Any).GetValue(f);
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = bln;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
                });
                Click(frm, "btnOK_Click");
            }
            var cells = model.BoundaryConditionRepository.BcGroupPointSource.Single().Cells;
            // Two distinct cells and two entries means no cell was added twice.
            Assert.That(cells.Select(c => (c.Options.column_idx, c.Options.row_idx)).Distinct().Count(), Is.EqualTo(2));
            Assert.That(cells.Count, Is.EqualTo(2));
        }

        // New Multiple Groups, "Jet/Plume Boundary" chosen, a line over two cells: the jets discharge in those cells.
        [Test]
        public void NewMultipleJetGroupsDischargeInTheCellsOfTheLine()
        {
            Model model = ModuleSwitchTests.SmallModel();
            string bln = Path.Combine(folder, "line.bln");
            File.WriteAllText(bln, "2,1\n1150,2150\n1250,2150\n");
            using (var frm = new frmBcAddBatchGroup(model, MainMenuItems.Boundaries))
            {
                frm.CreateControl();
                var cbx = Ctl<ComboBox>(frm, "cbxBoundaryType");
                cbx.SelectedIndex = cbx.Items.Cast<object>().Select(cbx.GetItemText).ToList().IndexOf("Jet/Plume Boundary");
                WhenUp("DialogForm", f =>
                {
                    var dlg = f.GetType().GetField("owner", Any).GetValue(f);
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = bln;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
                });
                Click(frm, "btnOK_Click");
            }
            var cells = model.BoundaryConditionRepository.BcGroupJet.Single().Cells;
            // The cell that contains each vertex. EquivalentTo ignores the order of the jet cells.
            var line = new[] { 1150.0, 1250.0 }.Select(x => model.Grid.Cells.Single(c => c.Contains(x, 2150, false)));
            Assert.That(cells.Select(c => (c.Options.column_idx, c.Options.row_idx)), Is.EquivalentTo(line.Select(c => (c.Col, c.Row))));
        }

        // Every GOTM setting the advanced dialog offers, changed and OK: it comes back after save and open.
        [Test]
        public void TheAdvancedGotmOptionsOfferOnlyWhatIsSaved()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.HydroModule.ControlData.Turbulence.Vertical.Closure.Option = 1;
            model.HydroModule.ControlData.Turbulence.Vertical.Closure.GOTM.Custom = 1;   // the file holds the edited values
            // A GOTM object is made only when the hydro module has none.
            model.HydroModule.GOTM ??= new GOTM(1);
            var names = new List<string>();
            using (var frm = new frmVerticalTurbulence_GOTM_Advanced(model, model.HydroModule))
            {
                var grid = (DataGridView)typeof(frmFieldEditor).GetField("dgvFields", Any).GetValue(frm);
                // Only rows whose first column reads GOTM are GOTM fields. Each name is kept and
                // its value set to 0.0007.
                foreach (DataGridViewRow r in grid.Rows.Cast<DataGridViewRow>().Where(r => (string)r.Cells[0].Value == "GOTM"))
                {
                    names.Add((string)r.Cells[1].Value);
                    r.Cells[2].Value = "0.0007";
                }
                typeof(frmFieldEditor).GetMethod("Apply", Any).Invoke(frm, null);   // what OK runs
            }
            var back = SavedAndReopened(model).HydroModule.GOTM;
            Assert.That(names, Is.Not.Empty);
            foreach (string name in names)
                Assert.That(Convert.ToDouble(typeof(GOTM).GetField(name).GetValue(back)), Is.EqualTo(0.0007).Within(1e-7), name);
        }

        // Custom coefficients, Gibson and Launder picked, Cancel: the model keeps its own. With
        // that set stored, the form opened and OK'd: the set's own coefficients are saved.
        [Test]
        public void APresetPickedThenCancelledLeavesTheCoefficients()
        {
            Model model = ModuleSwitchTests.SmallModel();
            GOTM gotm = model.HydroModule.GOTM ??= new GOTM(1);
            // scnd_coeff 8 with cc[0] = 9 is the custom set the first form opens on.
            gotm.scnd_coeff = 8;
            gotm.cc[0] = 9;
            using (var frm = new frmVerticalTurbulence_GOTM_SecondOrder(model))
                Ctl<ComboBox>(frm, "cbxscnd_coeff").SelectedIndex = 0;
            Assert.That(gotm.cc[0], Is.EqualTo(9f));
            // Value 1 is stored as the choice; OK on a new form then writes that set's
            // coefficient, 3.6, into cc[0].
            gotm.scnd_coeff = 1;
            using (var frm = new frmVerticalTurbulence_GOTM_SecondOrder(model))
                Click(frm, "btnOK_Click");
            Assert.That(gotm.cc[0], Is.EqualTo(3.6f));
        }

        // Two snapshot periods, row 1 inserted again, Cancel: the model keeps its two periods.
        [Test]
        public void InsertThenCancelLeavesThePeriodsAsTheyWere()
        {
            Model model = ModuleSwitchTests.SmallModel();
            var periods = model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods;
            periods.Add(new HighFreqPeriod { JDate = 1.5, Duration = 12, Interval = 30 });
            periods.Add(new HighFreqPeriod { JDate = 2.25, Duration = 6, Interval = 15 });
            var frm = new frmHiFreqSnapshots(null, model);
            frm.Show();
            var grid = Ctl<DataGridView>(frm, "dgvData");
            Assert.That(Ctl<TextBox>(frm, "txtCount").Text, Is.EqualTo("2"));
            // The current cell is on row 0, where Insert adds the new row; the count box goes from
            // 2 to 3.
            grid.CurrentCell = grid.Rows[0].Cells[1];
            Click(frm, "btnInsert_Click");
            Assert.That(Ctl<TextBox>(frm, "txtCount").Text, Is.EqualTo("3"));
            // Cancel, then Close: the model's periods must still have JDates 1.5 and 2.25.
            frm.DialogResult = DialogResult.Cancel;
            frm.Close();
            Assert.That(model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods.Select(p => p.JDate), Is.EqualTo(new[] { 1.5, 2.25 }));
        }

        // Delete Data Series on the forcing node, its Start/Stop left at the run's days 0.5 and 2.5
        // (no record at either): a wind series of days 0 to 4 keeps days 0, 3 and 4 with their values.
        [Test]
        public void DeleteDataSeriesKeepsTheRecordsOutsideTheRunWithTheirValues()
        {
            Model model = ModuleSwitchTests.SmallModel();
            var timing = model.JsonInputData.RunControl.Timing;
            // Times are in days (conversion 86400), the start is day 0.5 and there are two 86400 s
            // periods, so the run covers days 0.5 to 2.5.
            timing.TimeConversion = 86400; timing.StartTime = 0.5; timing.RefTimePeriod = 86400; timing.NumberRefPeriods = 2;
            var wind = new WindDataSeries(1) { Name = "Wind A", RowCnt = 5 };
            // Records at days 0 to 4 with values 10·i and 10·i + 1.
            for (int i = 0; i < 5; i++) { wind.Times[i] = i; wind.Values[i, 0] = 10 * i; wind.Values[i, 1] = 10 * i + 1; }
            model.WindModule.WSER.Add(wind);
            EVRALIX.Common.IODiagnostic diag = null;
            using (var control = new frmModelControl(null, model, ref diag))
            {
                // Registered before the click, so the Start/Stop dialog is accepted with the
                // values it shows.
                WhenUp("frmOptionView", f => Ctl<Button>(f, "btnOK").PerformClick());
                control.MenuEditBCForcingData(MainMenuItems.ExternalForcings, System.Drawing.Point.Empty);
                var menu = (ContextMenuStrip)typeof(frmModelControl).GetField("m_menu", Any).GetValue(control);
                menu.Close();
                menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Delete Data Series").PerformClick();
            }
            var kept = model.WindModule.WSER.Single();
            // Days 1 and 2 lie inside 0.5–2.5 and are removed. Days 0, 3 and 4 stay with their own
            // values; for example, day 3 keeps 30 and 31.
            Assert.That(kept.Times, Is.EqualTo(new[] { 0.0, 3, 4 }));
            Assert.That(Enumerable.Range(0, 3).Select(r => (kept.Values[r, 0], kept.Values[r, 1])),
                Is.EqualTo(new[] { (0f, 1f), (30f, 31f), (40f, 41f) }));
        }
    }
}
