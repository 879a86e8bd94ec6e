using System;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // A hydraulic structure boundary (the model control's and the 2D view's "New Boundary Group" of
    // type Hydraulic Structure: frmBcAddGroup adds the group on the picked cell, BoundaryEditor then
    // opens frmBcStructure on it): OK keeps the chosen flow control type, the upstream and
    // downstream cells, the cell's head offset and low chord and the group's name on the group in
    // the model's boundary repository.
    [TestFixture]
    public class BcStructureTests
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

        private static void Ok(Form frm)
        {
            frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(frm, new object[] { frm, EventArgs.Empty });
        }

        private static T Find<T>(Form frm, string name) where T : Control
        {
            return (T)frm.Controls.Find(name, true)[0];
        }

        // "New Boundary Group", type Hydraulic Structure, on one picked cell (its downstream cell).
        private static StructureBcGroup AddStructure(Model model, int col, int row)
        {
            using (var add = new frmBcAddGroup(model, new[] { model.Grid.Cell(col, row) }, null, BoundaryType.Structure))
            {
                add.CreateControl();
                Find<ComboBox>(add, "cbxBoundaryType").SelectedIndex = (int)BoundaryType.Structure - 1;
                Ok(add);
            }
            var groups = model.BoundaryConditionRepository.BcGroupStruct;
            return groups[groups.Count - 1];
        }

        private class Answer : IDialogService
        {
            public string Told;
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null)
            {
                Told = text;
                return MsgResult.Ok;
            }
        }

        [Test]
        public void OkKeepsTheStructureSetOnTheModel()
        {
            Model model = SmallModel();
            var repo = model.BoundaryConditionRepository;
            StructureBcGroup group = AddStructure(model, 5, 3);

            using (var frm = new frmBcStructure(null, model, group, group.Cells[0], true))
            {
                frm.CreateControl();
                Find<ComboBox>(frm, "cbxFlowControlType").SelectedValue = FlowControlType.FlowderivedfromUpstreamDepthwithLowChord;
                Find<TextBox>(frm, "txtUsIdx").Text = (model.Grid.Cell(4, 3).ID + 1).ToString();
                Find<TextBox>(frm, "txtUsCol").Text = "4";
                Find<TextBox>(frm, "txtUsRow").Text = "3";
                Find<TextBox>(frm, "txtHQCTLU").Text = "0.25";
                Find<TextBox>(frm, "txtLowChordElevation").Text = "2.5";
                Find<TextBox>(frm, "txtMinimumNumberTimeStep").Text = "3";
                Find<TextBox>(frm, "txtGroupName").Text = "Dam";
                Ok(frm);
                Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
            }

            Assert.That(repo.BcGroupStruct.Count, Is.EqualTo(1));
            Assert.That(repo.BcGroupStruct[0], Is.SameAs(group));
            Assert.That(group.Options.Name, Is.EqualTo("Dam"));
            Assert.That((FlowControlType)group.Options.Option, Is.EqualTo(FlowControlType.FlowderivedfromUpstreamDepthwithLowChord));
            Assert.That(group.Cells.Count, Is.EqualTo(1));
            var options = group.Cells[0].Options;
            Assert.That(new[] { options.column_idx, options.row_idx }, Is.EqualTo(new[] { 4, 3 }));
            Assert.That(new[] { options.Downstream.Column, options.Downstream.Row }, Is.EqualTo(new[] { 5, 3 }));
            Assert.That(options.Upstream.OffsetHead, Is.EqualTo(0.25f));
            Assert.That(options.LowChord.Elevation, Is.EqualTo(2.5f));
            Assert.That(options.LowChord.MinNumberTimestepAbove, Is.EqualTo(3));
            // No rating table in the model: the cell keeps the table list's "none" entry, 0.
            Assert.That(options.TableControlId, Is.EqualTo(0));
        }

        [Test]
        public void OkUnderAnotherStructureGroupsNameKeepsTheDialogOpenAndTheName()
        {
            Model model = SmallModel();
            StructureBcGroup first = AddStructure(model, 5, 3);
            StructureBcGroup second = AddStructure(model, 5, 4);
            string secondName = second.Options.Name;
            IDialogService saved = DialogService.Impl;
            var answer = new Answer();
            DialogService.Impl = answer;
            try
            {
                using (var frm = new frmBcStructure(null, model, second, second.Cells[0], false))
                {
                    frm.CreateControl();
                    Find<TextBox>(frm, "txtGroupName").Text = first.Options.Name;
                    Ok(frm);
                    Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.None));
                }
            }
            finally { DialogService.Impl = saved; }
            Assert.That(answer.Told, Does.Contain(first.Options.Name));
            Assert.That(second.Options.Name, Is.EqualTo(secondName));
        }

        // A weir equation whose stored name has spaces around it (the list shows it trimmed): OK
        // keeps the cell on that equation.
        [Test]
        public void OkKeepsTheEquationWhoseNameHasSpacesAroundIt()
        {
            Model model = SmallModel();
            StructureBcGroup group = AddStructure(model, 5, 3);
            var weir = new HydraulicStructure(1);
            weir.ControlData.Name = " Weir A ";
            weir.ControlData.StructureType = (int)FlowControlType.Weir;
            model.HYDSTR.Add(weir);
            group.Options.Option = (int)FlowControlType.Weir;
            group.Cells[0].Options.TableControlId = 1;

            using (var frm = new frmBcStructure(null, model, group, group.Cells[0], false))
            {
                frm.CreateControl();
                Ok(frm);
                Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
            }
            Assert.That(group.Cells[0].Options.TableControlId, Is.EqualTo(1));
        }

        // A row typed as "3a", then OK: the dialog stays open for the row to be corrected.
        [Test]
        public void OkWithARowThatIsNotANumberKeepsTheDialogOpen()
        {
            Model model = SmallModel();
            StructureBcGroup group = AddStructure(model, 5, 3);
            using (var frm = new frmBcStructure(null, model, group, group.Cells[0], false))
            {
                frm.CreateControl();
                Find<TextBox>(frm, "txtUsRow").Text = "3a";
                Ok(frm);
                Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.None));
            }
        }

        // Edit Location: a column outside the grid, then corrected, and OK: the corrected cell is kept.
        [Test]
        public void ACorrectedControlLocationIsKeptOnOk()
        {
            Model model = SmallModel();
            StructureBcGroup group = AddStructure(model, 5, 3);
            using (var frm = new frmBcStrCtrlLocation(null, model, group, group.Cells[0], EVRALIX.EFDC.BoundaryConditions.ControlType.Upstream))
            {
                frm.CreateControl();
                Find<TextBox>(frm, "txtUsRow").Text = "3";
                Find<TextBox>(frm, "txtUsCol").Text = "99";
                frm.GetType().GetMethod("txtUsCol_Leave", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { frm, EventArgs.Empty });
                Find<TextBox>(frm, "txtUsCol").Text = "4";
                Ok(frm);
            }
            var cell = group.Options.TimeControl.ReferenceCell;
            Assert.That(new[] { cell.UpstreamColumn, cell.UpstreamRow }, Is.EqualTo(new[] { 4, 3 }));
        }

        // Control Rules with two rules: the shown rule deleted, a trigger's level edited, then
        // Cancel: the model keeps its two rules and its count of them.
        [Test]
        public void CancelAfterDeletingARuleKeepsTheModelsRuleCount()
        {
            Model model = SmallModel();
            foreach (var name in new[] { "Rule_1", "Rule_2" })
            {
                var rule = new ControlRules { Name = name };
                rule.Trigger.Add(new OperationData { Threshold = 1, Rate = 1 });
                model.QCTRULES.Add(rule);
            }
            var structures = model.JsonInputData.boundary_conditions.structurebc;
            structures.NumberOfRules = 2;
            using (var frm = new frmBcStrCtrlRules(null, model, 0))
            {
                frm.CreateControl();
                frm.GetType().GetMethod("btnDelete_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { frm, EventArgs.Empty });
                var grid = Find<DataGridView>(frm, "dgvData");
                grid.Rows[0].Cells[0].Value = 2f;
                frm.GetType().GetMethod("dgvData_CellValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { grid, new DataGridViewCellEventArgs(0, 0) });
            }
            Assert.That(model.QCTRULES.Count, Is.EqualTo(2));
            Assert.That(structures.NumberOfRules, Is.EqualTo(2));
        }

        // Withdrawal/return control rules opened on the second of two rules, the first picked, then
        // OK: the first rule keeps its own trigger level.
        [Test]
        public void PickingTheFirstRuleKeepsItsTriggerWhenOpenedOnTheSecond()
        {
            Model model = SmallModel();
            foreach (var level in new[] { 1f, 2f })
            {
                var rule = new ControlRules { Name = "Rule_" + level };
                rule.Trigger.Add(new OperationData { Threshold = level });
                model.QCTRULES.Add(rule);
            }
            using (var frm = new frmBcWRCtrlRules(null, model, null, null, 0, 1, EVRALIX.EFDC.BoundaryConditions.WRControlType.Upstream))
            {
                frm.CreateControl();
                Find<ComboBox>(frm, "cbxDataRules").SelectedIndex = 0;
                Ok(frm);
            }
            Assert.That(model.QCTRULES[0].Trigger[0].Threshold, Is.EqualTo(1f));
        }

        // Input > Hydraulic Structure Equations on a model that has none yet: OK on a culvert whose
        // length is 0 marks the box and adds no structure.
        [Test]
        public void TheFirstCulvertIsNotAddedWithALengthOfZero()
        {
            Model model = SmallModel();
            using (var frm = new frmHydStr(model, FlowControlType.None, "", null, float.MinValue, float.MinValue))
            {
                Find<ComboBox>(frm, "cbxStrType").SelectedIndex = 0;
                Find<TextBox>(frm, "txtName").Text = "Culvert 1";
                Find<TextBox>(frm, "txtWidth").Text = "1";
                Find<TextBox>(frm, "txtHeight").Text = "1";
                Find<TextBox>(frm, "txtLength").Text = "0";
                Ok(frm);
            }
            Assert.That(model.HYDSTR, Is.Empty);
        }
    }
}
