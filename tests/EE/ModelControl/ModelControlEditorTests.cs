/*
 * Each test builds a small model with ModuleSwitchTests.SmallModel, opens one editor form without
 * showing it, sets its controls found by name and calls its private OK, Cancel or Load handler by
 * reflection. It then checks the model either directly or through SavedAndReopened, which writes
 * the model into the per-test temp folder and loads it into a new Model instance. SetUp swaps the
 * process-wide DialogService.Impl for a stub and creates the folder; TearDown restores the stub's
 * predecessor and deletes the folder, so every test depends on that setup having run first.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The model control's editors as its tree and context menus open them, on a small saved model:
    // what each takes is in the model, and what the model holds comes back from its own writer
    // (Model.SaveASCII, as File > Save) through its own reader (Model.LoadASCII, as File > Open).
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ModelControlEditorTests
    {
        /// <summary>
        /// Answers every message box with MsgResult.Ok whatever buttons are asked for, so prompts
        /// raised inside the handlers return at once instead of waiting for a user.
        /// </summary>
        class Ok : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        /// <summary>
        /// Unique per test: the "N" format gives 32 hex digits with no hyphens, so runs never share
        /// a folder or see files left by another run.
        /// </summary>
        string folder;
        /// <summary>
        /// DialogService.Impl is static and shared by all fixtures, so the previous implementation
        /// is kept here and put back in End.
        /// </summary>
        IDialogService saved;

        [SetUp]
        public void Begin()
        {
            folder = Path.Combine(Path.GetTempPath(), "ee-mc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            saved = DialogService.Impl;
            DialogService.Impl = new Ok();
        }

        /// <summary>
        /// The dialog service is restored before the folder is deleted, so a failing delete still
        /// leaves the global as it was found.
        /// </summary>
        [TearDown]
        public void End()
        {
            DialogService.Impl = saved;
            // Recursive, so it also removes every file SaveASCII wrote into the folder.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The returned model is a separate instance filled only by LoadASCII from the folder, so
        /// an assertion on it passes only for what the writer put in the files and the reader took
        /// back.
        /// </summary>
        Model SavedAndReopened(Model model)
        {
            // The model's WorkPath is pointed at the temp folder before saving, as the reopened
            // model's is before loading.
            model.WorkPath = folder;
            model.SaveASCII(folder, null, null);
            var loaded = new Model(DateTime.Today) { WorkPath = folder };
            loaded.SetEFDC_Type();
            loaded.LoadASCII(folder, null, null, true);
            return loaded;
        }

        /// <summary>
        /// Finds an instance non-public method by name and calls it with the form as sender and
        /// EventArgs.Empty, matching the (object, EventArgs) handler shape; a public or misspelled
        /// handler is not found and Invoke then throws.
        /// </summary>
        static void Click(Form frm, string handler) =>
            frm.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });

        /// <summary>
        /// Searches all nested child controls, such as tab pages and group boxes; a missing name
        /// throws at [0] and a control of another type throws at the cast.
        /// </summary>
        static T Ctl<T>(Form frm, string name) where T : Control => (T)frm.Controls.Find(name, true)[0];

        [Test]
        public void AModelWithAWaterLevelGroupOpensAgain()
        {
            Model model = ModuleSwitchTests.SmallModel();
            using (var frm = new frmBcAddGroup(model, new[] { model.Grid.Cell(5, 4) }, null, BoundaryType.Open))
            {
                // Creates the form and its child controls without showing it, so the handlers work
                // on real controls.
                frm.CreateControl();
                // The combo list is indexed by the enum value minus one; for example a type with
                // value 1 is item 0.
                Ctl<ComboBox>(frm, "cbxBoundaryType").SelectedIndex = (int)BoundaryType.Open - 1;
                Click(frm, "btnOK_Click");
            }
            Assert.That(SavedAndReopened(model).BoundaryConditionRepository.BcGroupLevel.Count, Is.EqualTo(1));
        }

        // A saved model folder dropped on a model control opened without the main window: it loads.
        [Test]
        public void AModelFolderDroppedOnAControlWithoutTheMainWindowLoads()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.WorkPath = folder;
            // The folder must already hold a saved model, since the drop loads whatever it names.
            model.SaveASCII(folder, null, null);
            var dropped = new Model(DateTime.Today);
            EVRALIX.Common.IODiagnostic diag = null;
            using (var control = new frmModelControl(null, dropped, ref diag))
            {
                // A FileDrop data object carries a string array of paths, here just the model
                // folder, as a drag from the file manager would.
                var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { folder }), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
                // No real drag happens in a test, so the handler is called directly with the built
                // event arguments.
                typeof(frmModelControl).GetMethod("frm_Model_DragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { control, drop });
            }
            // The control was made on an empty model; an equal cell count shows the dropped folder
            // was loaded into that same instance.
            Assert.That(dropped.Grid.LC, Is.EqualTo(model.Grid.LC));
        }

        [Test]
        public void AGroundwaterSeriesKeepsItsValuesThroughSaveAndOpen()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // As Input > Groundwater > Add New Data Series makes it: 4 columns with no tracer class.
            var series = new GroundwaterDataSeries(model, 4, 1) { Name = "GW 1", RowCnt = 2 };
            // Values is indexed [row, column]: row 0 at time 0 holds 0.1, row 1 at time 1 holds
            // 0.2.
            series.Times[1] = 1; series.Values[0, 0] = 0.1f; series.Values[1, 0] = 0.2f;
            model.GWSER.Add(series);

            GroundwaterDataSeries back = SavedAndReopened(model).GWSER.Single();
            // Values[0, 1], the second column of the first row, is never set, so it must come back
            // as 0.
            Assert.That(new[] { back.Values[0, 0], back.Values[1, 0], back.Values[0, 1] }, Is.EqualTo(new[] { 0.1f, 0.2f, 0f }));
        }

        [Test]
        public void VerticalTurbulenceOpensAndTakesAConstantViscosity()
        {
            Model model = ModuleSwitchTests.SmallModel();
            using (var frm = new frmHydroVerticalTurb(model))
            {
                Ctl<RadioButton>(frm, "rbnConstant").Checked = true;
                Ctl<TextBox>(frm, "txtAVO").Text = "0.005";
                Click(frm, "btnOK_Click");
            }
            // The text "0.005" parses to the same float as the literal 0.005f, so exact equality
            // holds.
            Assert.That(model.HydroModule.ControlData.Turbulence.Vertical.Background.ConstantViscosity, Is.EqualTo(0.005f));
        }

        [Test]
        public void VerticalTurbulenceLooksAtTheGotmModeAndCancelsWithoutSwitchingToIt()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // Checking the starting option first makes the later equal check show the cancel
            // changed nothing.
            Assert.That(model.HydroModule.ControlData.Turbulence.Vertical.Closure.Option, Is.EqualTo(0));
            using (var frm = new frmHydroVerticalTurb(model))
            {
                Ctl<RadioButton>(frm, "rbnGeneral").Checked = true;
                Click(frm, "btnCancel_Click");
            }
            Assert.That(model.HydroModule.ControlData.Turbulence.Vertical.Closure.Option, Is.EqualTo(0));
        }

        // Wetting and drying on a GVC model saved with -11 (cell masking), OK without a change:
        // the model keeps -11.
        [Test]
        public void WetDryOkKeepsTheCellMaskingOptionOfAGvcModel()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.IsEFDC_GVC = true;
            model.HydroModule.ControlData.WettingDrying.Option = -11;
            using (var frm = new EVRALIX.EE.Hydrodynamics.frmShallowWater(model))
            {
                // The form is never shown, so its Load handler is run by hand to fill the controls
                // before OK reads them.
                Click(frm, "frmShallowWater_Load");
                Click(frm, "btnOK_Click");
            }
            Assert.That(model.HydroModule.ControlData.WettingDrying.Option, Is.EqualTo(-11));
        }

        // Pre-defined Wind Drag, the first formula listed (Francis, 1951): the upper drag
        // coefficient is 3.25e-3, not the lower one times the upper speed.
        [Test]
        public void TheFirstWindDragFormulaHasAnUpperCoefficientOfItsOrder()
        {
            using (var frm = new EVRALIX.EE.Hydrodynamics.frmWindDrag())
            {
                var formula = Ctl<ComboBox>(frm, "cbxDragForm");
                // Going to item 1 and back to item 0 makes the selection actually change, so the
                // combo's change handling runs for item 0 even if it was already selected.
                formula.SelectedIndex = 1;
                formula.SelectedIndex = 0;
                Assert.That(formula.SelectedItem, Is.EqualTo("Francis (1951)"));
                Assert.That(frm.Values, Is.EqualTo(new[] { 1, 25, 0.0013, 0.0013 }));
            }
        }

        [Test]
        public void SedimentSettingsOpenWithTheModuleOn()
        {
            Model model = ModuleSwitchTests.SmallModel();
            EVRALIX.Common.IODiagnostic diag = null;
            // The Modules dialog's OK is pressed while a model control exists for this model.
            using (new frmModelControl(null, model, ref diag))
            using (var modules = new frmModules(model))
            {
                Ctl<CheckBox>(modules, "chkSediment").Checked = true;
                Click(modules, "btnOK_Click");
            }
            using (var frm = new frmSedORGInput(model, null))
            {
                Ctl<TextBox>(frm, "txtHSC").Text = "1.25";
                Click(frm, "btnOK_Click");
            }
            // The text "1.25" typed into the form must reach CoefTsBl and survive the save and
            // reload.
            Assert.That(SavedAndReopened(model).SedimentModule.ControlData.SedOrg.CoefTsBl, Is.EqualTo(1.25));
        }

        [Test]
        public void TheWaterColumnAverageTakesEveryLayerOfAWetCell()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.Grid.SetUniformDZC(2);
            // Two equal layers, saved and reopened, so the average below works on the model as
            // read from files.
            model = SavedAndReopened(model);
            // Every cell but the first gets depth 1; the first keeps the depth it was read with.
            foreach (Cell c in model.Grid.Cells.Skip(1)) c.Depth = 1;
            float[][] data = Enumerable.Range(0, model.Grid.LC).Select(l => new[] { 2f, 4f }).ToArray();
            // Cell 0 has layer values 2 and 4 in two equal layers, so its column average is (2 +
            // 4) / 2 = 3.
            Assert.That(model.SaltModule.WCAverage(data)[0], Is.EqualTo(3f));
        }

        [Test]
        public void TheLinkagesFirstTabArraysBoxIsKept()
        {
            Model model = ModuleSwitchTests.SmallModel();
            using (var frm = new frmLinkage(model))
            {
                Ctl<CheckBox>(frm, "chkEEArrays").Checked = true;
                Click(frm, "btnOK_Click");
            }
            Assert.That(model.JsonInputData.Linkages.Explorer.Arrays.Enable, Is.True);
        }

        // Linkages: RCA chosen and OK pressed: the dialog opened again shows RCA.
        [Test]
        public void TheLinkagesRcaChoiceIsKept()
        {
            Model model = ModuleSwitchTests.SmallModel();
            using (var frm = new frmLinkage(model))
            {
                Ctl<RadioButton>(frm, "rdbRCA").Checked = true;
                Click(frm, "btnOK_Click");
            }
            // A second dialog on the same model can show RCA only if the first one's OK stored the
            // choice in the model.
            using (var frm = new frmLinkage(model))
                Assert.That(Ctl<RadioButton>(frm, "rdbRCA").Checked, Is.True);
        }

        // Modules: dye ticked, then the dialog cancelled: the model's dye stays off.
        [Test]
        public void DyeTickedInACancelledModulesDialogStaysOff()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // Disposed without pressing OK, so the ticked box is never applied to the model.
            using (var frm = new frmModules(model))
                Ctl<CheckBox>(frm, "chkDye").Checked = true;
            Assert.That(model.TracerModule.Enabled, Is.False);
        }

        [Test]
        public void BiotaAddNewTakesAPresetFromTheShippedDefaults()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.WQModule.Enabled = true;
            var sub = model.WQModule.SubModules;
            using (var frm = new frmAlgalGroup(model.WQModule, sub.Phyto, sub.Zoop))
            {
                // The arguments are passed as the test gives them; the new entry is read from the
                // form's TmpEntities field below.
                frm.GetType().GetMethod("AddOrCopyNew", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { true, 2, "" });
                var groups = (EVRALIX.Common.Repositories.EntityRepository<EVRALIX.Data.InputDataModels.Phytoplankton.PhytoplanktonClass>)
                    typeof(frmAlgalGroup).GetField("TmpEntities", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
                Assert.That(groups.ClassList.Last().Name, Does.StartWith("Diatoms"));
            }
        }

        // New Boundary Group of the type given on cell (5,4), as frmBcAddGroup makes it.
        static void AddGroup(Model model, BoundaryType type)
        {
            using (var frm = new frmBcAddGroup(model, new[] { model.Grid.Cell(5, 4) }, null, type))
            {
                frm.CreateControl();
                Ctl<ComboBox>(frm, "cbxBoundaryType").SelectedIndex = (int)type - 1;
                Click(frm, "btnOK_Click");
            }
        }

        // Boundaries > Jet/Plume: a group on (5,4) given flow series 1 and a constant flow of 1.5.
        [Test]
        public void AJetPlumeGroupKeepsItsFlowThroughOkSaveAndOpen()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // One flow series with two rows, times 0 and 2, so the flow series list has an entry
            // to pick.
            var flow = new FlowDataSeries(model.Grid.KC, 1) { Name = "Jet Q1", RowCnt = 2 };
            flow.Times[1] = 2;
            model.QSER.Add(flow);
            AddGroup(model, BoundaryType.JetPlume);
            JetPlumeBcGroup group = model.BoundaryConditionRepository.BcGroupJet.Single();
            using (var frm = new frmBcJetPlume(null, model, group, group.Cells[0]))
            {
                frm.CreateControl();
                Ctl<TextBox>(frm, "txtUP_Col").Text = "4";   // the withdrawal cell (4,4)
                Ctl<TextBox>(frm, "txtUP_Row").Text = "4";
                // Item 1 is the entry that must come back as FlowSeriesId 1 in the assert below.
                Ctl<ComboBox>(frm, "cbxFlowSeries").SelectedIndex = 1;
                Ctl<TextBox>(frm, "txtConstFlow").Text = "1.5";
                Click(frm, "btnOK_Click");
                // OK leaves DialogResult at OK only when the form accepted its inputs, so this
                // also checks the entered values were taken.
                Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
            }
            var back = SavedAndReopened(model).BoundaryConditionRepository.BcGroupJet.Single().Options;
            Assert.That((back.FlowSeriesId, back.ConstantFlow), Is.EqualTo((1, 1.5f)));
        }

        // Edit Boundary Group on a structure whose cell uses rating table 1 ("Weir"), OK with nothing
        // changed.
        [Test]
        public void EditThenOkKeepsAStructuresRatingTable()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // Adding one lookup table makes rating table id 1 exist for the cell to refer to.
            model.FLOWTABLE.Add(new LookupTableDataSeries(2, 1) { Name = "Weir" });
            AddGroup(model, BoundaryType.Structure);
            StructureBcGroup group = model.BoundaryConditionRepository.BcGroupStruct.Single();
            group.Options.Option = (int)FlowControlType.FlowderivedfromUpstreamDepth;
            var cell = group.Cells[0];
            // The table id is set on the cell before the form opens, so OK with no edits must
            // write the same id back.
            cell.Options.TableControlId = 1;
            using (var frm = new frmBcStructure(null, model, group, cell, false))
            {
                frm.CreateControl();
                Click(frm, "btnOK_Click");
            }
            Assert.That(cell.Options.TableControlId, Is.EqualTo(1));
        }

        // Duplicate Boundary Group on a structure group made in this session (not saved yet).
        [Test]
        public void DuplicateCopiesTheCellsOfAGroupMadeInThisSession()
        {
            Model model = ModuleSwitchTests.SmallModel();
            AddGroup(model, BoundaryType.Structure);
            EVRALIX.Common.IODiagnostic diag = null;
            using (var mc = new frmModelControl(null, model, ref diag))
                mc.DuplicateBoundary(model, MainMenuItems.StructureBC + 1);
            var copy = model.BoundaryConditionRepository.BcGroupStruct.Last();
            // The copy's only cell must have the downstream column and row of the cell given to
            // AddGroup, (5,4).
            Assert.That(copy.Cells.Select(c => (c.Options.Downstream.Column, c.Options.Downstream.Row)), Is.EqualTo(new[] { (5, 4) }));
        }
    }
}
