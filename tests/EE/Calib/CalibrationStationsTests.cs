/*
 * Opens the time-series and high-frequency subset dialogs on a small model, drives them through
 * their private handlers by reflection, and checks what OK leaves in the model. One test instead
 * checks what survives a save and a reload through the main window. Call finds non-public instance
 * methods only and passes its arguments unchanged, so handlers get the form as sender and
 * EventArgs.Empty. The subset import answers the modal file dialog from a timer started before the
 * handler. The vertical profile test swaps in a Yes-answering dialog service and restores it, and
 * deletes its folder, in finally.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE.Calib
{
    // Model Analysis > (a calibration kind) > Define Calibration Series, as the model control opens
    // it (frmCalib*(main window, model)) on a model the main window opened.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CalibrationStationsTests
    {
        class Ok : IDialogService
        {
            /// <summary>
            /// Returns Yes to every message box, so any yes/no question is answered yes with no
            /// window shown.
            /// </summary>
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// Non-public only. Public methods are not found and end in a NullReferenceException.
        /// </summary>
        static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

        [Test]
        public void TheTimeSeriesDialogOpens()
        {
            // The dialog is built but never shown. Finding dgvData among the nested controls is
            // enough to pass.
            using (var frm = new frmCalibTS(null, EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel()))
                Assert.That(frm.Controls.Find("dgvData", true), Is.Not.Empty);
        }

        // Model > Linkage > high-frequency time-series subsets (frmHiFreqSubset): of three subsets the
        // second is shown and deleted, then OK; the third keeps its own duration and location.
        [Test]
        public void DeletingTheShownSubsetLeavesTheNextOneAsItWas()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            // The model's own list, so the assertion sees what OK wrote into it.
            var timeSeries = model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries;
            // k = 1, 2, 3 gives durations 10, 20, 30, X = 2, 3, 4 and names P1, P2, P3.
            for (int k = 1; k <= 3; k++)
                timeSeries.Subsets.Add(new EVRALIX.Data.InputDataModels.Linkages.TimeSeriesSubset { Duration = 10 * k, Cells = new EVRALIX.Data.InputDataModels.Linkages.Cells { X = { 1 + k }, Y = { 2 }, Names = { "P" + k } } });
            using (var frm = new frmHiFreqSubset(null, model))
            {
                frm.Show();
                ((System.Windows.Forms.NumericUpDown)frm.Controls.Find("nudSubset", true)[0]).Value = 2;
                // The subset box holds 2 and the delete removes P2, so the box counts from one.
                Call(frm, "btnDel_Click", frm, EventArgs.Empty);
                // Without OK the deletion would stay in the dialog and never reach the model.
                Call(frm, "btnOK_Click", frm, EventArgs.Empty);
            }
            // The third subset keeps 30 and P3 rather than taking over the deleted subset's
            // values.
            Assert.That(timeSeries.Subsets.ConvertAll(s => s.Duration + " " + s.Cells.Names[0]), Is.EqualTo(new[] { "10 P1", "30 P3" }));
        }

        // The same dialog: Import of a subset file (answered in Mono's file dialog), then OK; the
        // model holds the imported subset.
        [Test]
        public void AnImportedSubsetIsKeptOnOK()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            // A unique temporary file, deleted once the form is closed.
            string file = Path.Combine(Path.GetTempPath(), "ee-hfsub-" + Guid.NewGuid().ToString("N") + ".inp");
            // One subset. Its row gives JDate 2.5, Duration 12 and Interval 30, as the assertion
            // reads them back. The last line is its single point, at 1150, 2050, named Gauge.
            File.WriteAllLines(file, new[] { "* NSUBSET", "1", "* ISUBSET IJHFRE HFREDAYBG HFREDUR HFREMIN NPNT", "1 0 2.5 12 30 1", "1150 2050 Gauge" });
            // The same dialog-answering timer as the Import helper in CalibrationImportTests: it
            // waits for a visible DialogForm, fills its file name and presses open.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                if (d == null) return;
                timer.Stop();
                var dlg = d.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(d);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg)).Text = file;
                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg)).PerformClick();
            };
            using (timer)
            using (var frm = new frmHiFreqSubset(null, model))
            {
                frm.Show();
                // Started before the handler, whose call does not return until the dialog has been
                // answered.
                timer.Start();
                Call(frm, "btnImport_Click", frm, EventArgs.Empty);
                Call(frm, "btnOK_Click", frm, EventArgs.Empty);
            }
            File.Delete(file);
            var subsets = model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets;
            // The imported values arrive in the model only through OK.
            Assert.That(subsets.ConvertAll(s => s.JDate + " " + s.Duration + " " + s.Interval + " " + string.Join(",", s.Cells.Names)), Is.EqualTo(new[] { "2.5 12 30 Gauge" }));
        }

        [Test]
        public void AFirstVerticalProfileStationIsSavedWithTheModelAndComesBack()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            // A unique folder that holds the saved model and is deleted in finally.
            string folder = Path.Combine(Path.GetTempPath(), "ee-calvp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            try
            {
                // The model is saved into the folder first so the main window can load it from
                // there.
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                using (var main = new frmMain())
                {
                    // LoadModel gets a fresh Model plus the folder. The model it opens is the
                    // ActiveModel used from here on.
                    main.LoadModel(new Model(DateTime.Today), folder);
                    var opened = (Model)main.ActiveModel;
                    using (var frm = new frmCalibVP(main, opened))
                    {
                        frm.Show();
                        // Insert adds the first station row to the private m_CalVP list, which is
                        // then edited directly.
                        Call(frm, "btnInsert_Click", frm, EventArgs.Empty);
                        var stations = (BindingList<Station>)typeof(frmCalibVP).GetField("m_CalVP", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
                        stations[0].Name = "VP one";
                        stations[0].GrpID = 2;
                        Call(frm, "btnOK_Click", frm, EventArgs.Empty);
                    }
                    // Saves through the main window's private SaveModel in the EEMS10 input
                    // format.
                    Call(main, "SaveModel", folder, false, EVRALIX.EFDC.Constants.Enums.InputFormat.EEMS10);
                    // Loading again from the folder shows whether the name and group were written
                    // to disk, not just kept in memory.
                    main.LoadModel(new Model(DateTime.Today), folder);
                    Assert.That(((Model)main.ActiveModel).CalVP.ConvertAll(s => s.Name), Is.EqualTo(new[] { "VP one" }));
                    Assert.That(((Model)main.ActiveModel).CalVP[0].GrpID, Is.EqualTo(2));
                }
            }
            finally
            {
                // Done in finally so a failing assertion still restores the service and removes
                // the folder.
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
