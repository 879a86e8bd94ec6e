/*
 * Two NUnit tests, each working in its own GUID-named temp folder that is deleted in finally. The
 * first drives the structure-group dialog through its private OK handler to create a one-cell
 * group, and sets an upstream cell and a navigation-lock flag. It saves with SaveASCII, reads the
 * folder into a fresh Model, and compares name, flag and both cell positions. The second writes a
 * qctrules.inp by hand and reads it with QctRulesFile while a dialog service answers every
 * message, then checks each rule's trigger threshold.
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
    // Boundaries > Hydraulic Structure: a structure group made with its cell by frmBcAddGroup is
    // written to efdcplus.jnp by the model's own save and comes back with its cell on open.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class StructureGroupSaveTests
    {
        [Test]
        public void AStructureGroupWithItsCellComesBackThroughSaveAndOpen()
        {
            // The "N" format gives 32 hex digits without hyphens, so repeated or parallel runs
            // never share a folder.
            string folder = Path.Combine(Path.GetTempPath(), "ee-struct-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                // The one cell passed here, column 5 row 4, is what the last assert expects back
                // as the downstream cell.
                using (var frm = new frmBcAddGroup(model, new[] { model.Grid.Cell(5, 4) }, null, BoundaryType.Structure))
                {
                    // CreateControl builds the form's handle without showing it. The boundary-type
                    // combo's index is the enum value minus one.
                    frm.CreateControl();
                    ((ComboBox)frm.Controls.Find("cbxBoundaryType", true)[0]).SelectedIndex = (int)BoundaryType.Structure - 1;
                    frm.Controls.Find("txtGroupName", true)[0].Text = "Weir";
                    // btnOK_Click is private, so it is invoked by reflection with the form as
                    // sender; the Single() below then requires exactly one structure group in the
                    // repository.
                    frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });
                }
                StructureBcGroup group = model.BoundaryConditionRepository.BcGroupStruct.Single();
                // Upstream at column 4 row 4, one column west of the downstream cell (5, 4).
                group.Cells.Cast<BcStructCell>().Single().SetUpstreamCellIndices(4, 4);
                group.Options.NavigationLock.UseDynamicFlows = true; // kept in efdcplus.jnp alone
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                // A separate Model is loaded from the same folder, so only what the files hold can
                // satisfy the asserts; SetEFDC_Type runs before LoadASCII.
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                StructureBcGroup back = loaded.BoundaryConditionRepository.BcGroupStruct.Single();
                var cell = back.Cells.Cast<BcStructCell>().Single().Options;
                // Comparing tuples checks both values at once and shows both on failure.
                Assert.That((back.Name, back.Options.NavigationLock.UseDynamicFlows), Is.EqualTo(("Weir", true)));
                Assert.That((cell.Upstream.Column, cell.Upstream.Row, cell.Downstream.Column, cell.Downstream.Row), Is.EqualTo((4, 4, 5, 4)));
            }
            finally { Directory.Delete(folder, true); }
        }

        /// <summary>
        /// Answers every message with Ok, so a box the reader raises does not wait for a user.
        /// </summary>
        class Quiet : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        // Opening a model whose qctrules.inp has a blank line after a rule's header: both rules
        // come back with their trigger rows.
        [Test]
        public void OperationRulesWithABlankLineAfterAHeaderAreAllRead()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-rules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The current service is kept and put back in finally, so later tests get it
            // unchanged.
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Quiet();
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                // The file below holds exactly two rule headers to match this count.
                model.JsonInputData.boundary_conditions.structurebc.NumberOfRules = 2;
                // Layout: a comment line, header Gate A, a blank line, its trigger row, header
                // Gate B, a starred column-title line, its trigger row; the first number of each
                // trigger row is the threshold expected back.
                File.WriteAllText(Path.Combine(folder, "qctrules.inp"),
                    "* qctrules.inp\n" +
                    "         0         1         1         0         0         0         0         0 ! Gate A\n" +
                    "\n" +
                    "   1.000       1    1.00    2.00    0.00       0    0.00    0.10       0\n" +
                    "         0         1         1         0         0         0         0         0 ! Gate B\n" +
                    "*   LEVEL   STATE  HEIGHT   WIDTH    SILL   UNITS    FLOW    RATE     IDX\n" +
                    "   2.000       1    1.50    2.00    0.00       0    0.00    0.10       0\n");
                new EVRALIX.EFDC.BoundaryConditions.IO.HydraulicStructure.QctRulesFile(model).Read(folder);
                // Each rule must have a single trigger, with thresholds 1 and 2 in file order.
                Assert.That(model.QCTRULES.Select(r => r.Trigger.Single().Threshold), Is.EqualTo(new[] { 1f, 2f }));
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
