/*
 * Checks that sediment diagenesis values survive the dialogs, the module and the files that carry
 * them. Each test builds a small model with ModuleSwitchTests.SmallModel and switches water
 * quality on by calling the modules form's OK handler while a frmModelControl exists. It then
 * drives a form, a parameter or a reader and writer directly. Private handlers and fields are
 * reached by reflection, and handlers are called with the form itself as sender. File round trips
 * use a GUID-named temp path that a finally block deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    // Sediment diagenesis (frmWQDiagenesisInput, as the model control opens it on the model's
    // water quality module): a value edited in the Sulfide/Methane sub-dialog (frmOptionView) and
    // OK pressed there and then in the dialog, the model's diagenesis module holds it.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class DiagenesisSubDialogTests
    {
        /// <summary>
        /// GetMethod searches non-public instance members by name; a misspelled handler name yields
        /// null, and the call then throws NullReferenceException rather than skipping the step.
        /// </summary>
        private static void Invoke(object form, string handler) =>
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { form, EventArgs.Empty });

        [Test]
        public void ARateEditedInASubDialogIsKeptOnOK()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // diag starts null and is passed by ref, so the control form may assign it; no test
            // reads it afterwards.
            EVRALIX.Common.IODiagnostic diag = null;
            using (new frmModelControl(null, model, ref diag))
            using (var modules = new frmModules(model))
            {
                ((CheckBox)modules.Controls.Find("chkWaterQuality", true)[0]).Checked = true;
                // Controls.Find with searchAllChildren true finds the checkbox inside nested
                // containers, and [0] throws if the name is absent; the WQModule sub-modules used
                // below are read only after this OK.
                Invoke(modules, "btnOK_Click");
            }
            // WinForms timer ticks arrive through the UI thread's message loop, so they fire only
            // while a loop is pumping, such as that of a dialog shown from inside btnSCP_Click.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<EVRALIX.frmOptionView>().FirstOrDefault(x => x.Visible);
                // No visible option view yet: the timer keeps running and tries again on the next
                // 100 ms tick.
                if (f == null) return;
                // Stopped before the edit so that a later tick cannot edit and confirm a second
                // option view.
                timer.Stop();
                var grid = (DataGridView)f.Controls.Find("gridOptions", true)[0];
                // The DataGridView indexer takes the column first and then the row, so this is
                // column 2 of row 2, set as the text a user would type.
                grid[2, 2].Value = "0.33";   // KH2Sd1
                ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
            };
            // The constructor takes the phytoplankton sub-module by ref, which needs a variable
            // rather than a property, hence this local copy of the reference.
            var phyto = model.WQModule.SubModules.Phyto;
            using (timer)
            using (var frm = new frmWQDiagenesisInput(model, model.WQModule.SubModules.SD, model.WQModule, ref phyto))
            {
                // Started just before the handler that opens the sub-dialog, so no tick runs until
                // that handler is under way.
                timer.Start();
                Invoke(frm, "btnSCP_Click");
                Invoke(frm, "btnOK_Click");
                // Checking the result first makes a refused OK fail here, before the value check
                // could give a less direct failure.
                Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
            }
            // 0.33f is the float nearest 0.33, so exact equality holds when the typed text ends up
            // stored as a float.
            Assert.That(model.WQModule.SubModules.SD.KH2Sd1, Is.EqualTo(0.33f));
        }

        // Sediment diagenesis opened on a model with spatially varying benthic fluxes whose first
        // block has the SOD temperature factor 1.08, while the WQ module's STEMFAC is 1.065, and
        // OK pressed: STEMFAC stays 1.065 and the block keeps 1.08.
        [Test]
        public void OkKeepsTheSodTemperatureFactorApartFromTheBlockFactor()
        {
            Model model = ModuleSwitchTests.SmallModel();
            EVRALIX.Common.IODiagnostic diag = null;
            using (new frmModelControl(null, model, ref diag))
            using (var modules = new frmModules(model))
            {
                ((CheckBox)modules.Controls.Find("chkWaterQuality", true)[0]).Checked = true;
                Invoke(modules, "btnOK_Click");
            }
            // Distinct values, 1.065 in the module and 1.08 in the block, make a copy in either
            // direction show up as a failed equality below.
            model.WQModule.IWQBEN = 2;
            model.WQModule.STEMFAC = 1.065f;
            // Index 6 of the first dimension with 0 and 0 is the entry the test comment calls the
            // first block's SOD temperature factor.
            model.WQModule.SubModules.SD.WQC47[6, 0, 0] = 1.08f;
            var phyto = model.WQModule.SubModules.Phyto;
            using (var frm = new frmWQDiagenesisInput(model, model.WQModule.SubModules.SD, model.WQModule, ref phyto))
            {
                Invoke(frm, "btnOK_Click");
                Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
            }
            // Both values were set as float literals, so exact comparison involves no rounding.
            Assert.That(model.WQModule.STEMFAC, Is.EqualTo(1.065f));
            Assert.That(model.WQModule.SubModules.SD.WQC47[6, 0, 0], Is.EqualTo(1.08f));
        }

        // Full diagenesis model with three zones of sediment thickness 1, 2 and 3, zone 3 shown:
        // the zone total lowered to 2 by Enter and zone 1 then picked, zone 2 keeps 2.
        [Test]
        public void LoweringTheZoneTotalBelowTheShownZoneKeepsTheOtherZones()
        {
            Model model = ModuleSwitchTests.SmallModel();
            EVRALIX.Common.IODiagnostic diag = null;
            using (new frmModelControl(null, model, ref diag))
            using (var modules = new frmModules(model))
            {
                ((CheckBox)modules.Controls.Find("chkWaterQuality", true)[0]).Checked = true;
                Invoke(modules, "btnOK_Click");
            }
            model.WQModule.IWQBEN = 1;
            var phyto = model.WQModule.SubModules.Phyto;
            using (var frm = new frmWQDiagenesisInput(model, model.WQModule.SubModules.SD, model.WQModule, ref phyto))
            {
                // Designer controls are instance fields, so this one lookup reaches the textbox,
                // spin box, tab page and the form's SD reference; GetValue returns null if the
                // field holds null.
                Func<string, object> field = n => frm.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(frm);
                var total = (TextBox)field("txtDiagensisZoneTotal");
                var zone = (NumericUpDown)field("nudDiagenesisZone");
                var thickness = (TextBox)field("txtDST");
                // The form's own SD reference is read so that the assertion sees whatever object
                // the form writes to.
                var sd = (SedimentDiagenesisModule)field("SD");
                // Types a total into the focused box and sends Enter to its KeyDown handler, which
                // is the step a user takes to commit the total.
                Action<string> enterTotal = t =>
                {
                    total.Focus();
                    total.Text = t;
                    frm.GetType().GetMethod("txtDiagensisZoneTotal_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(frm, new object[] { total, new KeyEventArgs(Keys.Enter) });
                };
                // Showing the form and letting DoEvents run make Focus and the tab selection take
                // effect, because a control on a form that is not visible cannot take the focus.
                frm.Show();
                var page = (TabPage)field("tabPageDiagZone");
                ((TabControl)page.Parent).SelectedTab = page;
                Application.DoEvents();
                enterTotal("3");
                // The spin box takes the focus before the zone changes, and the thicknesses 1, 2
                // and 3 are typed in turn while zones 1, 2 and 3 are shown.
                zone.Focus();
                thickness.Text = "1";
                zone.Value = 2;
                thickness.Text = "2";
                zone.Value = 3;
                thickness.Text = "3";
                // The total is lowered to 2 while zone 3, now beyond the new total, is still
                // shown.
                enterTotal("2");
                zone.Focus();
                zone.Value = 1;
                // Exactly {1, 2} means two zones remain and zones 1 and 2 keep their typed
                // thicknesses.
                Assert.That(sd.Hsed, Is.EqualTo(new[] { 1f, 2f }));
            }
        }

        // Sediment diagenesis saved as JSON (the file the dialog's import reads) with the first
        // algal class switched off and read back: each active class gets its own fractions.
        [Test]
        public void AlgalFractionsSavedAsJsonAreReadBackIntoTheirOwnClasses()
        {
            Model model = ModuleSwitchTests.SmallModel();
            EVRALIX.Common.IODiagnostic diag = null;
            using (new frmModelControl(null, model, ref diag))
            using (var modules = new frmModules(model))
            {
                ((CheckBox)modules.Controls.Find("chkWaterQuality", true)[0]).Checked = true;
                Invoke(modules, "btnOK_Click");
            }
            var classes = model.WQModule.SubModules.Phyto.Classes;
            // Pads the list to three classes, and each new class is numbered one past the current
            // count. For example, from one class it adds classes 2 and 3.
            while (classes.Count < 3)
                classes.Add(new EVRALIX.Data.InputDataModels.Phytoplankton.PhytoplanktonClass(classes.Count + 1));
            classes[0].IsActive = false;
            for (int i = 0; i < classes.Count; i++)
                classes[i].fraction_to_sediment_diagenesis.PON[0] = 0.1f * (i + 1);
            string file = Path.Combine(Path.GetTempPath(), "ee-sd-" + Guid.NewGuid().ToString("N") + ".jnp");
            try
            {
                InputWQ3DSD.WriteToFileJSON(model, file);
                // All fractions are overwritten with 0.5, so only the read can bring the saved
                // values back.
                for (int i = 0; i < classes.Count; i++)
                    classes[i].fraction_to_sediment_diagenesis.PON[0] = 0.5f;
                InputWQ3DSD.ReadFromFileJSON(model, file);
            }
            finally
            {
                File.Delete(file);
            }
            // Starts at index 1 and leaves the inactive first class unchecked; with three classes,
            // the expected values are 0.2 and 0.3.
            for (int i = 1; i < classes.Count; i++)
                Assert.That(classes[i].fraction_to_sediment_diagenesis.PON[0], Is.EqualTo(0.1f * (i + 1)));
        }

        // Diagenesis model, a cell of dissolved silica edited with its particulate biogenic silica
        // option (0) shown, and the zones read for that one cell: the edit lands in particulate
        // silica alone, and the cell's own zone comes back.
        [Test]
        public void SilicaEditAndZoneReadGoToTheChosenCell()
        {
            Model model = ModuleSwitchTests.SmallModel();
            EVRALIX.Common.IODiagnostic diag = null;
            using (new frmModelControl(null, model, ref diag))
            using (var modules = new frmModules(model))
            {
                ((CheckBox)modules.Controls.Find("chkWaterQuality", true)[0]).Checked = true;
                Invoke(modules, "btnOK_Click");
            }
            model.WQModule.IWQBEN = 1;
            // The parameter list is populated here so that GetParameter below has entries to find.
            model.Parameters.AddParameters();
            var sd = model.WQModule.SubModules.SD;
            model.GetParameter(EVRALIX.Common.Enums.Parameters.SD_SM_SI).UpdateCellIC(7f, 0, 1, 0);
            // Of the three SD series 26, 27 and 28 read at [1][0], only 28 may hold the 7; the
            // other two must stay 0.
            Assert.That(new[] { sd.SD[26][1][0], sd.SD[27][1][0], sd.SD[28][1][0] }, Is.EqualTo(new[] { 0f, 0f, 7f }));
            // Zone 3 is stored at index 2, the same index passed below as the one-element cell
            // list, so reading any other cell would not give 3.
            sd.WQSedZn[2] = 3;
            var zone = model.GetParameter(EVRALIX.Common.Enums.Parameters.SD_Zone)
                .GetVerticallyAggregatedValues(0, 0, new EVRALIX.EFDC.FieldData.FieldRequest(), new[] { 2 });
            Assert.That(zone[0][0], Is.EqualTo(3f));
        }

        // Water quality model with spatially varying bed organic carbon, saved and loaded again:
        // the last cell's RPOC and LPOC (the last line of wqbed_ici.inp) come back.
        [Test]
        public void BedOrganicCarbonOfTheLastCellIsReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-bedpoc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                model.WorkPath = folder;
                EVRALIX.Common.IODiagnostic diag = null;
                using (new frmModelControl(null, model, ref diag))
                using (var modules = new frmModules(model))
                {
                    ((CheckBox)modules.Controls.Find("chkWaterQuality", true)[0]).Checked = true;
                    Invoke(modules, "btnOK_Click");
                }
                var organic = model.WQModule.SubModules.SD.benthicOrganic;
                organic.initial_condition_option = 1;
                // LC - 1 is the last index of the arrays sized LC below; the test comment places
                // this cell on the last line of wqbed_ici.inp.
                int last = model.Grid.LC - 1;
                // Both IC arrays are sized LC and are zero except for the last cell, so only that
                // cell's values have to make it through the save and load.
                organic.IC = new[] { new float[model.Grid.LC], new float[model.Grid.LC] };
                organic.IC[0][last] = 4.5f;
                organic.IC[1][last] = 1.25f;
                model.SaveASCII(folder, null, null);

                // A fresh model reads the files, so the values can only come from the folder;
                // SetEFDC_Type is called on it before LoadASCII.
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                var ic = loaded.WQModule.SubModules.SD.benthicOrganic.IC;
                Assert.That(new[] { ic[0][last], ic[1][last] }, Is.EqualTo(new[] { 4.5f, 1.25f }));
            }
            finally
            {
                // The recursive delete removes the folder together with every file that SaveASCII
                // wrote.
                Directory.Delete(folder, true);
            }
        }
    }
}
