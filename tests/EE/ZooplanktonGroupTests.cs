/*
 * Checks that zooplankton groups added in frmZooplanktonGroup reach the sub-module, the
 * water-quality input files and the algal grazing lists. Each test adds groups by calling the
 * editor's private btnAddNew_Click and btnOK_Click handlers by reflection. It then checks the
 * module or writes files into a GUID-named temp folder and reads them into a second model. One
 * test reads a hand-written source series file instead. Every folder is deleted in finally; the
 * test that swaps DialogService.Impl for the Ok stub also restores it there.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The zooplankton group editor (frmZooplanktonGroup, as frmZooplankton's Edit button opens it on
    // the model's water-quality module): a group added and its grazing rate typed in, OK pressed,
    // the module then holds the group, and the module's input file written and read back holds it.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ZooplanktonGroupTests
    {
        /// <summary>
        /// The form itself is passed as sender, so a handler that looks at its sender sees the form
        /// rather than a button.
        /// </summary>
        private static void Invoke(object form, string handler) =>
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { form, EventArgs.Empty });

        /// <summary>
        /// Searches nested containers; [0] throws IndexOutOfRangeException when no control has that
        /// name.
        /// </summary>
        private static Control Find(Form form, string name) => form.Controls.Find(name, true)[0];

        [Test]
        public void AGroupAddedInTheEditorIsWrittenToTheZooplanktonInput()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-zoo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var model = new Model(DateTime.Today) { WorkPath = folder };
                var zoo = model.WQModule.SubModules.Zoop;
                // The count before the add locates the new group: it is one-based number before +
                // 1 in the spin box and zero-based index before in Classes.
                int before = zoo.Classes.Count;
                using (var frm = new frmZooplanktonGroup(model.WQModule, zoo, 0))
                {
                    Invoke(frm, "btnAddNew_Click");
                    ((NumericUpDown)Find(frm, "nudZooIndex")).Value = before + 1;
                    Find(frm, "txtRMAXZ").Text = "0.37";
                    Invoke(frm, "btnOK_Click");
                    Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
                }
                Assert.That(zoo.Classes.Count, Is.EqualTo(before + 1));
                Assert.That(zoo.Classes[before].grazing.maximum_ingestion_rate, Is.EqualTo(0.37f));

                // The second model is new and reads only from the folder, so the count and rate
                // can come back only through the written file.
                zoo.WriteToFiles(model, folder);
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.WQModule.SubModules.Zoop.ReadFromFiles(loaded, folder);
                Assert.That(loaded.WQModule.SubModules.Zoop.Classes.Count, Is.EqualTo(before + 1));
                Assert.That(loaded.WQModule.SubModules.Zoop.Classes[before].grazing.maximum_ingestion_rate, Is.EqualTo(0.37f));
            }
            finally { Directory.Delete(folder, true); }
        }

        // Three groups added from Modules > Eutrophication > Zooplankton on a model with SOD 2.5: the
        // WQ input written and read back holds the groups and the SOD.
        [Test]
        public void GroupsAddedInTheEditorComeBackWithTheWQInput()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-zoo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                model.WorkPath = folder;
                var wq = model.WQModule;
                wq.Enabled = true;
                wq.SubModules.Zoop.Enabled = true;
                // The SOD value is set alongside the groups to check that writing and reading the
                // groups leaves other WQ inputs intact.
                wq.SOD = 2.5f;
                using (var frm = new frmZooplanktonGroup(wq, wq.SubModules.Zoop, wq.SubModules.Phyto.Classes.Count))
                {
                    // The count of exactly 3 checked after reading holds only if the list held no
                    // group before these adds.
                    for (int i = 0; i < 3; i++)
                        Invoke(frm, "btnAddNew_Click");
                    Invoke(frm, "btnOK_Click");
                }
                // WriteToFiles on the whole WQ module, rather than on the zooplankton sub-module
                // alone, is the path under test here.
                wq.WriteToFiles(model, folder, false);
                Model loaded = ModuleSwitchTests.SmallModel();
                loaded.WorkPath = folder;
                loaded.WQModule.ReadFromFiles(loaded, folder);
                Assert.That(loaded.WQModule.SubModules.Zoop.Classes.Count, Is.EqualTo(3));
                Assert.That(loaded.WQModule.SOD, Is.EqualTo(2.5f));
            }
            finally { Directory.Delete(folder, true); }
        }

        class Ok : EVRALIX.Common.SystemHelpers.IDialogService
        {
            /// <summary>
            /// Answers Ok to every message and records nothing, so any confirmation raised during
            /// the import goes ahead unattended.
            /// </summary>
            public EVRALIX.Common.SystemHelpers.MsgResult Show(string t, string c, EVRALIX.Common.SystemHelpers.MsgButtons b,
                EVRALIX.Common.SystemHelpers.MsgIcon i, object o = null) => EVRALIX.Common.SystemHelpers.MsgResult.Ok;
        }

        // A zooplankton source file (wqzoosr01.inp) imported into a new series list, as the model
        // control's import and the WQ mass/concentration conversion read it: its series comes in
        // with the group's values in the zooplankton's class.
        [Test]
        public void ImportedZooplanktonSourceSeriesHoldTheGroupsValues()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-zoo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var saved = EVRALIX.Common.SystemHelpers.DialogService.Impl;
            // The saved service is put back in finally even when the import or an assertion
            // throws.
            EVRALIX.Common.SystemHelpers.DialogService.Impl = new Ok();
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                model.WorkPath = folder;
                var wq = model.WQModule;
                wq.Enabled = true;
                wq.SubModules.Zoop.Enabled = true;
                using (var frm = new frmZooplanktonGroup(wq, wq.SubModules.Zoop, wq.SubModules.Phyto.Classes.Count))
                {
                    Invoke(frm, "btnAddNew_Click");
                    Invoke(frm, "btnOK_Click");
                }
                // Each data row of the file carries one value per layer, so KC sets how many
                // values are repeated.
                int kc = model.Grid.KC;
                // A header line, a line ending in Z1, and two rows led by 0 and 1 whose layers all
                // hold 1.5 and 2.5.
                File.WriteAllLines(Path.Combine(folder, "wqzoosr01.inp"), new[]
                {
                    "*  wqzoosr01.inp - zooplankton source",
                    "   0   2   86400   0   1   0   ! Z1",
                    "   0 " + string.Join(" ", Enumerable.Repeat("1.5", kc)),
                    "   1 " + string.Join(" ", Enumerable.Repeat("2.5", kc)),
                });

                var series = new System.Collections.Generic.List<EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries>();
                new EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality.ZoopSrFile(model).ReadFromFile(series, EVRALIX.Common.Enums.DataSeriesType.WaterQuality, kc, wq.NWQV, folder, true);
                Assert.That(series.Count, Is.EqualTo(1));
                // NWQV - 1 is the last water-quality variable, the slot expected to hold the
                // single group. Index 1 is the second row, whose value is 2.5, and 0 is the first
                // layer.
                Assert.That(series[0].Values[wq.NWQV - 1, 1, 0], Is.EqualTo(2.5f));
            }
            finally
            {
                EVRALIX.Common.SystemHelpers.DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }

        // Two zooplankton groups, then Biota > Add New (a Diatoms preset) and OK: every group grazes
        // both algae (the list Grazing > Modify shows) and the WQ input written holds ZOO2.
        [Test]
        public void AlgaeAddedAfterZooplanktonAreGrazedAndWritten()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-zoo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                model.WorkPath = folder;
                var wq = model.WQModule;
                wq.Enabled = true;
                wq.SubModules.Zoop.Enabled = true;
                using (var frm = new frmZooplanktonGroup(wq, wq.SubModules.Zoop, wq.SubModules.Phyto.Classes.Count))
                {
                    Invoke(frm, "btnAddNew_Click");
                    Invoke(frm, "btnAddNew_Click");
                    // Two groups exist before any alga is added, so their grazing lists are built
                    // before the alga is added.
                    Invoke(frm, "btnOK_Click");
                }
                using (var frm = new frmAlgalGroup(wq, wq.SubModules.Phyto, wq.SubModules.Zoop))
                {
                    // The test comment describes this call as adding a Diatoms preset; the
                    // arguments are passed as they stand.
                    frm.GetType().GetMethod("AddOrCopyNew", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { true, 2, "" });
                    Invoke(frm, "btnOK_Click");
                }
                // The alga count is read after the add, so the expected length includes the new
                // alga.
                int algae = wq.SubModules.Phyto.Classes.Count;
                // Each of the two groups must list one utilization entry per alga, counted after
                // the add.
                Assert.That(wq.SubModules.Zoop.Classes.Select(z => z.grazing.utilization_of_algae.Count), Is.EqualTo(new[] { algae, algae }));
                wq.WriteToFiles(model, folder, false);
                // The key is checked with its quotes, so only the exact name ZOO2 as a JSON string
                // matches, not a longer name that contains it.
                Assert.That(File.ReadAllText(Path.Combine(folder, "wq_3dwc.jnp")), Does.Contain("\"ZOO2\""));
            }
            finally { Directory.Delete(folder, true); }
        }
    }
}
