/*
 * Covers the sediment bed initial conditions: a uniform bed typed into frmSedBedUniform from the
 * bed IC form, then saved and reopened, and two bed input readers, the void-ratio porosity file
 * and the consolidation map. Sediment is first switched on through the Modules dialog's OK while a
 * model control form is open. When a handler opens a dialog modally, a WinForms Timer fills and
 * closes it. Its ticks are pumped by that dialog's modal loop, so the handler can return. Each
 * test works in its own temporary folder, which is deleted in finally even when an assert fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Sediment Transport > Bed Initial Conditions > Create Uniform Bed on a bed with no layers yet:
    // the layers typed in frmSedBedUniform are laid on every cell and come back through the model's
    // own save and open.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SedimentBedUniformTests
    {
        [Test]
        public void CreateUniformLaysTheTypedLayersOnTheCells()
        {
            // A GUID in the folder name keeps runs from sharing or reusing a folder.
            string folder = Path.Combine(Path.GetTempPath(), "ee-sedbed-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                EVRALIX.Common.IODiagnostic diag = null;
                // The control form stays open until after the Modules dialog's OK has run, and the
                // two are disposed in reverse order.
                using (new frmModelControl(null, model, ref diag))
                using (var modules = new frmModules(model))
                {
                    ((CheckBox)modules.Controls.Find("chkSediment", true)[0]).Checked = true;
                    // btnOK_Click is private, so it is reached by reflection and called with the
                    // form as sender.
                    modules.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(modules, new object[] { modules, EventArgs.Empty });
                }
                // cmdCreateUniform_Click shows frmSedBedUniform modally and does not return until
                // it closes, so only a timer ticking inside that modal loop can reach the dialog.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // Until the dialog is visible the tick does nothing. The timer is stopped
                    // before the grid is filled so that no later tick works the same dialog again.
                    var f = Application.OpenForms.OfType<frmSedBedUniform>().FirstOrDefault(x => x.Visible);
                    if (f == null) return;
                    timer.Stop();
                    var layers = (DataGridView)f.Controls.Find("dgvList0", true)[0];
                    // The asserts below read column 0 as thickness, 1 as porosity and 2 and 3 as
                    // the two class fractions. This row becomes the first layer, 0.3 m at porosity
                    // 0.45 with fractions 0.6 and 0.4, which sum to 1.
                    foreach (var (c, v) in new[] { (0, "0.3"), (1, "0.45"), (2, "0.6"), (3, "0.4") }) layers.Rows[0].Cells[c].Value = v;
                    // The second row adds a second layer of 0.2 m, porosity 0.5 and fractions 0.5
                    // and 0.5, so KB becomes 2.
                    layers.Rows.Add("0.2", "0.5", "0.5", "0.5");
                    ((Button)f.AcceptButton).PerformClick();
                };
                // The timer is disposed only after the handler has returned, which happens once
                // the uniform dialog is closed.
                using (timer)
                using (var frm = new frmIC_SedBed(model, model.KB, model.NSED, model.NSND, model.SedimentModule.ClassMax, null))
                {
                    timer.Start();
                    frm.GetType().GetMethod("cmdCreateUniform_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });
                }
                model.SedimentModule.ClassesIcFlag = 2; // Sediment Settings: spatially varying bed ICs, which the model keeps in its bed files
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                SedimentModule sed = loaded.SedimentModule;
                // Only the grid's last cell, index LC - 1, is checked after the reload.
                int last = loaded.Grid.LC - 1;
                Assert.That(loaded.KB, Is.EqualTo(2));
                Assert.That(sed.ThicknessIC[last], Is.EqualTo(new[] { 0.3f, 0.2f }));
                Assert.That(sed.PorosityIC[last], Is.EqualTo(new[] { 0.45f, 0.5f }));
                // FractionIC is indexed by class, then cell, then layer, so these are the first
                // layer's two class fractions.
                Assert.That(new[] { sed.FractionIC[0][last][0], sed.FractionIC[1][last][0] }, Is.EqualTo(new[] { 0.6f, 0.4f }));
            }
            finally { Directory.Delete(folder, true); }
        }

        /// <summary>
        /// Answers every message with Ok, so no message box is left waiting.
        /// </summary>
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }

        // Modules > Modules with Sediment ticked, OK.
        static Model SedimentModel()
        {
            Model model = ModuleSwitchTests.SmallModel();
            EVRALIX.Common.IODiagnostic diag = null;
            using (new frmModelControl(null, model, ref diag))
            using (var modules = new frmModules(model))
            {
                ((CheckBox)modules.Controls.Find("chkSediment", true)[0]).Checked = true;
                modules.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(modules, new object[] { modules, EventArgs.Empty });
            }
            return model;
        }

        // A bed porosity file (bedddn.inp) given in void ratios (IBEDDDNU 3): e = 1.5 is porosity
        // e/(1+e) = 0.6.
        [Test]
        public void AVoidRatioBedFileGivesThePorosity()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-sedbed-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = SedimentModel();
                // One bed layer, which matches the single value per cell in the file.
                model.KB = 1;
                // Header values IBEDDDNU 3, ISTYPE 0, KBINPUT 1, followed by one value of 1.5 for
                // each of the LC cells.
                File.WriteAllLines(Path.Combine(folder, "bedddn.inp"),
                    new[] { "C IBEDDDNU ISTYPE KBINPUT", "3 0 1" }.Concat(Enumerable.Repeat("1.5", model.Grid.LC)));
                new EVRALIX.EFDC.Modules.IO.Sediment.BedDdnFile(model.SedimentModule, model).Read(folder);
                // The tolerance allows for float rounding in e/(1+e).
                Assert.That(model.SedimentModule.PorosityIC[model.Grid.LC - 1][0], Is.EqualTo(0.6f).Within(1e-6));
            }
            finally { Directory.Delete(folder, true); }
        }

        // A consolidation map (consolmap.inp, bed mechanics option 9) with one value per cell in
        // cell order: each cell gets its own line's value.
        [Test]
        public void AConsolidationMapGivesEachCellItsLine()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-sedbed-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The dialog service is swapped for Ok and restored in finally.
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            try
            {
                Model model = SedimentModel();
                model.SedimentModule.ControlData.SedOrg.BedConsolidation.IBMech = 9;
                var file = new EVRALIX.EFDC.Modules.IO.Sediment.ConsolMapFile(model.SedimentModule, model);
                // The reader's own FileName is used for the name. The values 1 to LC differ in
                // every cell, so a shifted or reordered read fails the comparison.
                File.WriteAllLines(Path.Combine(folder, file.FileName),
                    new[] { "C ICONSOL", "0" }.Concat(Enumerable.Range(1, model.Grid.LC).Select(l => l.ToString())));
                file.Read(folder);
                Assert.That(model.SedimentModule.SedOrg.ConsolMap, Is.EqualTo(Enumerable.Range(1, model.Grid.LC).Select(l => (float)l)));
            }
            finally { DialogService.Impl = saved; Directory.Delete(folder, true); }
        }
    }
}
