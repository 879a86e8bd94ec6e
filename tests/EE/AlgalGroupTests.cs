/*
 * Drives the algal group editor through its private handlers by reflection, as a user pressing OK
 * or leaving the count box would, and checks the result on the model. The first test edits group
 * 1's name and winter-bloom box, then confirms that the phytoplankton classes and the input files
 * written to a temporary folder both carry the changes. The second checks that lowering the group
 * count keeps the kept groups' values in a water-quality series. The third builds two attached
 * plant groups in a small model and checks that the all-groups canopy height equals the sum of the
 * single groups' heights.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The algal group editor (frmAlgalGroup on the model's water-quality, phytoplankton and
    // zooplankton modules): a group's name and winter-bloom setting changed, OK pressed, the
    // phytoplankton module then holds them, and its input files written and read back hold them.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class AlgalGroupTests
    {
        /// <summary>
        /// Searches child controls recursively and takes the first match; a missing name throws,
        /// since the empty result is indexed.
        /// </summary>
        private static Control Find(Form form, string name) => form.Controls.Find(name, true)[0];

        [Test]
        public void AGroupEditedInTheEditorIsWrittenToThePhytoplanktonInput()
        {
            // A GUID-named folder keeps each run's files apart; it is deleted with its contents in
            // the finally block.
            string folder = Path.Combine(Path.GetTempPath(), "ee-algae-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var model = new Model(DateTime.Today) { WorkPath = folder };
                var phyto = model.WQModule.SubModules.Phyto;
                // A group is added only when the new model has none, so the editor has a group 1
                // to edit.
                if (phyto.Classes.Count == 0)
                    phyto.Classes.Add(new PhytoplanktonClass(1, 0) { Name = "Algae 1" });
                using (var frm = new frmAlgalGroup(model.WQModule, phyto, model.WQModule.SubModules.Zoop))
                {
                    ((NumericUpDown)Find(frm, "nudAlgaeIndex")).Value = 1;
                    Find(frm, "txtName").Text = "Diatoms";
                    ((CheckBox)Find(frm, "chkWinter")).Checked = true;
                    // btnOK_Click is private, so it is invoked by reflection with the form as
                    // sender; the dialog result must then be OK.
                    frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(frm, new object[] { frm, EventArgs.Empty });
                    Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
                }
                Assert.That(phyto.Classes[0].Name, Is.EqualTo("Diatoms"));
                Assert.That(phyto.Classes[0].winter_bloom_flag, Is.EqualTo(1));

                // Writing and then reading into a second model checks that the name and winter
                // flag 1 are held in the input files, not only in memory.
                phyto.WriteToFiles(model, folder);
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.WQModule.SubModules.Phyto.ReadFromFiles(loaded, folder);
                Assert.That(loaded.WQModule.SubModules.Phyto.Classes[0].Name, Is.EqualTo("Diatoms"));
                Assert.That(loaded.WQModule.SubModules.Phyto.Classes[0].winter_bloom_flag, Is.EqualTo(1));
            }
            finally { Directory.Delete(folder, true); }
        }

        // Three groups in a water-quality series (concentrations 1, 2 and 3), the count lowered to
        // 2: the two groups kept still hold 1 and 2 in it.
        [Test]
        public void LoweringTheGroupCountKeepsTheKeptGroupsSeries()
        {
            var model = new Model(DateTime.Today);
            var wq = model.WQModule;
            var phyto = wq.SubModules.Phyto;
            // Clearing first leaves exactly three groups.
            phyto.Classes.Clear();
            for (int i = 1; i <= 3; i++)
                phyto.Classes.Add(new PhytoplanktonClass(i, 0) { Name = "Algae " + i });
            // Group values start after FIXEDPARAMS entries, so the series gets FIXEDPARAMS + 3
            // entries, with group i holding i + 1 at first + i.
            int first = WaterQualityModule.FIXEDPARAMS;
            var series = new ConcentrationDataSeries(DataSeriesType.WaterQuality, 1, first + 3, 1) { Name = "WQ 1", RowCnt = 1 };
            for (int i = 0; i < 3; i++)
                series.Values[first + i, 0, 0] = i + 1;
            wq.CWQSR.Add(series);
            using (var frm = new frmAlgalGroup(wq, phyto, wq.SubModules.Zoop))
            {
                Find(frm, "txtAlgaeCount").Text = "2";
                // The private leave handler is invoked directly to apply the count 2, as leaving
                // the box would.
                frm.GetType().GetMethod("txtAlgaeCount_Leave", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { frm, EventArgs.Empty });
                // The series is read from the editor's private tmp_wq module.
                var tmp = (WaterQualityModule)frm.GetType().GetField("tmp_wq", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
                Assert.That(new[] { tmp.CWQSR[0].Values[first, 0, 0], tmp.CWQSR[0].Values[first + 1, 0, 0] }, Is.EqualTo(new[] { 1f, 2f }));
            }
        }

        // Two attached (immobile) plant groups with initial biomass 2 and 3 in a cell 2 m deep: the
        // canopy height of all attached plants (class option -1) is the sum of the groups' heights.
        [Test]
        public void CanopyHeightOfAllAttachedPlantsSumsEveryGroup()
        {
            Model model = ModuleSwitchTests.SmallModel();
            var phyto = model.WQModule.SubModules.Phyto;
            phyto.Classes.Clear();
            for (int i = 1; i <= 2; i++)
                phyto.Classes.Add(new PhytoplanktonClass(i, 0) { mobility_flag = 0, layerthreshold = 1f });
            model.WQModule.Enabled = true;
            model.Grid.Cells[0].DZC = model.Grid.ControlData.GridVertical.GlobalDzc;
            model.Grid.Cells[0].Depth = 2f;
            model.WQModule.IWQICI = 0;
            // IC0[0] and IC0[1] carry the two groups' initial values, 2 and 3.
            model.WQModule.IC0 = new float[23];
            model.WQModule.IC0[0] = 2f;
            model.WQModule.IC0[1] = 3f;
            model.Parameters.AddParameters();
            var height = model.GetParameter(EVRALIX.Common.Enums.Parameters.BiotaLength);
            // Of asks for the vertically aggregated height in cell index 0 for one class option
            // and takes the first value; options 1 and 2 pick single groups.
            float[] Of(int option) => height.GetVerticallyAggregatedValues(0, 0,
                new EVRALIX.EFDC.FieldData.FieldRequest { ClassOption = option }, new[] { 0 })[0];
            float first = Of(1)[0], second = Of(2)[0];
            // A positive first height keeps the sum check from passing on zeros alone.
            Assert.That(first, Is.GreaterThan(0f));
            Assert.That(Of(-1)[0], Is.EqualTo(first + second).Within(1e-4f));
        }
    }
}
