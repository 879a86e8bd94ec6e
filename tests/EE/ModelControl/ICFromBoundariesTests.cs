/*
 * Tests the From BC's button on the salinity and temperature initial-condition editors, which
 * opens a modal frmInterpIC dialog. Each test starts a WinForms timer before invoking the private
 * handler. The timer's ticks run inside the dialog's modal loop, find the visible dialog, set its
 * check boxes and press its OK. TwoBoundaries builds a model with two open boundaries, then saves
 * and reopens it, so the interpolation works on boundaries as a loaded model holds them. The
 * expected numbers follow from inverse-distance weighting with power 3.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Initial Condition > Salinity > From BC's, saving the points to a file in a model folder with
    // capitals: the file is written there under its lower-cased name.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ICFromBoundariesTests
    {
        /// <summary>
        /// Answers Yes to every message, so any confirmation the editors ask for is accepted
        /// without blocking.
        /// </summary>
        class Ok : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        [Test]
        public void SalinityPointsAreSavedInAFolderWithCapitals()
        {
            // The random parent folder is followed by "Model_B", a folder name with capitals;
            // finally deletes the parent, which removes both levels.
            string folder = Path.Combine(Path.GetTempPath(), "EE-IC-" + Guid.NewGuid().ToString("N"), "Model_B");
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            // The timer checks every 100 ms; its Tick runs on the UI thread while btnFromBCs_Click
            // is blocked in the dialog's modal loop.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<frmInterpIC>().FirstOrDefault(x => x.Visible);
                // Ticks that come before the dialog is visible do nothing, and the timer keeps
                // polling.
                if (f == null) return;
                // The timer is stopped before the dialog is driven, so it acts only once even if
                // the dialog stays open.
                timer.Stop();
                ((CheckBox)f.Controls.Find("chkInterp", true)[0]).Checked = false;
                ((CheckBox)f.Controls.Find("chkSave", true)[0]).Checked = true;
                // The file name is typed with capitals ("Sal_IC.xyz") into the capitalised folder.
                f.Controls.Find("txtFileName", true)[0].Text = Path.Combine(folder, "Sal_IC.xyz");
                ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
            };
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                using (timer)
                using (var frm = new frmICSalinity(model, null))
                {
                    timer.Start();
                    frm.GetType().GetMethod("btnFromBCs_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });
                }
                // The test passes only if a file named with the lower-cased name exists inside the
                // capitalised folder.
                Assert.That(File.Exists(Path.Combine(folder, "sal_ic.xyz")), Is.True);
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(Path.GetDirectoryName(folder), true);
            }
        }

        // A saved model, opened, with two open boundaries: east (5,3) on salinity and temperature series 1,
        // the only ones (30 and 18), west (3,4) constant 10 and 12; the temperature IC constant.
        static Model TwoBoundaries(string folder)
        {
            Model model = ModuleSwitchTests.SmallModel();
            // One open boundary group is added on the east cell (5,3) and one on the west cell
            // (3,4), each through frmBcAddGroup without showing it.
            foreach (var (col, row) in new[] { (5, 3), (3, 4) })
                using (var frm = new frmBcAddGroup(model, new[] { model.Grid.Cell(col, row) }, null, BoundaryType.Open))
                {
                    // CreateControl creates the form's controls so the combo box and handler below
                    // can be used on a form that is never shown.
                    frm.CreateControl();
                    ((ComboBox)frm.Controls.Find("cbxBoundaryType", true)[0]).SelectedIndex = (int)BoundaryType.Open - 1;
                    // The combo index is the enum value minus one, so BoundaryType.Open picks its
                    // own entry; the private OK handler then adds the group to the model.
                    frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });
                }
            // A two-row water-level series is added to PSER; only its second time (10) is set
            // here.
            var tide = new WSELDataSeries(1) { Name = "Tide", RowCnt = 2 };
            tide.Times[1] = 10;
            model.PSER.Add(tide);
            // One salinity series (30) and one temperature series (18) are built, each constant
            // over both rows, so the boundary value does not depend on time.
            foreach (var (list, type, v) in new[] { (model.SSER, DataSeriesType.Salinity, 30f), (model.TSER, DataSeriesType.Temperature, 18f) })
            {
                var ser = new TransportDataSeries(type, 1, 1) { Name = "Sea", RowCnt = 2 };
                ser.Times[1] = 10; ser.Values[0, 0] = v; ser.Values[1, 0] = v;
                list.Add(ser);
            }
            var groups = model.BoundaryConditionRepository.BcGroupLevel;
            // Every cell of every level group gets PrimaryId 1.
            foreach (var c in groups.SelectMany(g => g.Cells)) c.Options.PrimaryId = 1;
            // The groups are told apart by the column of their first cell: 5 is east and 3 is
            // west.
            var east = groups.First(g => g.Cells[0].Options.column_idx == 5).Options;
            var west = groups.First(g => g.Cells[0].Options.column_idx == 3).Options;
            // The east group takes series 1 for both salinity and temperature, so it carries 30
            // and 18.
            east.SeriesIndices[SeriesKey.Salinity] = 1; east.SeriesIndices[SeriesKey.Temperature] = 1;
            // The west group has no series and uses constants, the same at the surface and the
            // bottom: 10 salinity and 12 temperature.
            west.ConstantConcentration.Salinity = west.BottomConcentration.Salinity = 10;
            west.ConstantConcentration.Temperature = west.BottomConcentration.Temperature = 12;
            // Both modules are switched on, each with one time series, before the model is
            // written, so the series and boundary settings go into the saved files.
            model.SaltModule.Enabled = model.TempModule.Enabled = true;
            model.SaltModule.ControlData.NumberOfTimeSeries = model.TempModule.ControlData.NumberOfTimeSeries = 1;
            model.WorkPath = folder;
            model.SaveASCII(folder, null, null);
            var loaded = new Model(DateTime.Today) { WorkPath = folder };
            loaded.SetEFDC_Type();
            loaded.LoadASCII(folder, null, null, true);
            return loaded;
        }

        // Presses From BC's on the form, OK on its interpolation dialog (inverse distance, power 3),
        // then the form's OK.
        static void FromBCs(Form frm)
        {
            // Same timer pattern as in the test above, but the save box is cleared so no points
            // file is written.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<frmInterpIC>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                timer.Stop();
                ((CheckBox)f.Controls.Find("chkSave", true)[0]).Checked = false;
                ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
            };
            using (timer)
            {
                timer.Start();
                // The order matters: From BC's blocks in the dialog until the timer presses its
                // OK, and the form's own OK then commits the interpolated field to the model.
                foreach (var handler in new[] { "btnFromBCs_Click", "btnOK_Click" })
                    frm.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });
            }
        }

        // By hand: 30 at the east cell and, at (4,3), 100 m from it and 141.4 m from the west one,
        // (30 / 100^3 + 10 / 141.4^3) / (1 / 100^3 + 1 / 141.4^3) = 24.776.
        [Test]
        public void SalinityFromTheOnlySeriesGivesTheHandValues()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-ic-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            try
            {
                Model model = TwoBoundaries(folder);
                using (var frm = new frmICSalinity(model, null))
                    FromBCs(frm);
                // The field is indexed by a cell's position in Grid.Cells, then by layer; [0] is
                // the first layer.
                float[][] ic = model.SaltModule.IC[0];
                // The east boundary cell itself must carry its series' 30.
                Assert.That(ic[model.Grid.Cells.IndexOf(model.Grid.Cell(5, 3))][0], Is.EqualTo(30).Within(0.001));
                Assert.That(ic[model.Grid.Cells.IndexOf(model.Grid.Cell(4, 3))][0], Is.EqualTo(24.776).Within(0.001));
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }

        // The temperature IC is constant (20): From BC's ticks Spatially Varying, and the field it
        // interpolates (18 east, 16.433 at (4,3) by the same weights) is the one kept.
        [Test]
        public void TemperatureFromBCsOnAConstantICKeepsTheInterpolatedField()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-ic-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            try
            {
                Model model = TwoBoundaries(folder);
                // The temperature editor is opened on its initial-condition page,
                // MainMenuItems.TemperatureIC.
                using (var frm = new frmTemperature(null, null, model, MainMenuItems.TemperatureIC))
                    FromBCs(frm);
                float[][] ic = model.TempModule.IC[0];
                Assert.That(ic[model.Grid.Cells.IndexOf(model.Grid.Cell(5, 3))][0], Is.EqualTo(18).Within(0.001));
                // Same weights as for salinity, with 18 east and 12 west: (18 / 100^3 + 12 /
                // 141.4^3) / (1 / 100^3 + 1 / 141.4^3) ≈ 16.433, which is 18 pulled about 26% of
                // the way toward 12.
                Assert.That(ic[model.Grid.Cells.IndexOf(model.Grid.Cell(4, 3))][0], Is.EqualTo(16.433).Within(0.001));
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
