/*
 * Tests of the Define Calibration Series dialogs opened on a small model. One test checks that the
 * time-series dialog builds its data grid. The other inserts a vertical-profile station through
 * the dialog's own Insert and OK handlers, saves the model through the main window, reloads it
 * from disk and checks that the station's name and group come back. Message boxes are answered by
 * a class swapped into DialogService.Impl, and the finally block restores the previous one.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Calib
{
    // Model Analysis > (a calibration kind) > Define Calibration Series, as the model control opens
    // it (frmCalib*(main window, model)) on a model the main window opened.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CalibrationStationsTests
    {
        /// <summary>
        /// Answers every message box with Yes, so confirmations raised while saving or loading
        /// return at once instead of waiting for a user.
        /// </summary>
        class Ok : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// Invokes a non-public instance method by name; a name that does not exist makes GetMethod
        /// return null, and the call then fails with a NullReferenceException.
        /// </summary>
        static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

        [Test]
        public void TheTimeSeriesDialogOpens()
        {
            using (var frm = new frmCalibTS(null, EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel()))
                Assert.That(frm.Controls.Find("dgvData", true), Is.Not.Empty);
        }

        [Test]
        public void AFirstVerticalProfileStationIsSavedWithTheModelAndComesBack()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            string folder = Path.Combine(Path.GetTempPath(), "ee-calvp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            try
            {
                model.WorkPath = folder;
                // The model has to be written to the folder first, because the main window below
                // opens it from there rather than using this object.
                model.SaveASCII(folder, null, null);
                using (var main = new frmMain())
                {
                    // LoadModel takes a fresh Model and the folder, and ActiveModel is then the
                    // model read from disk; the dialog is opened on that model.
                    main.LoadModel(new Model(DateTime.Today), folder);
                    var opened = (Model)main.ActiveModel;
                    using (var frm = new frmCalibVP(main, opened))
                    {
                        frm.Show();
                        Call(frm, "btnInsert_Click", frm, EventArgs.Empty);
                        // m_CalVP is the dialog's binding list behind its grid, so setting
                        // properties here edits the inserted row as typing would.
                        var stations = (BindingList<Station>)typeof(frmCalibVP).GetField("m_CalVP", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
                        stations[0].Name = "VP one";
                        stations[0].GrpID = 2;
                        Call(frm, "btnOK_Click", frm, EventArgs.Empty);
                    }
                    // The model is saved through the main window's own save path in the EEMS10
                    // input format, then read back on the next line, so the assertions see only
                    // what was written to disk.
                    Call(main, "SaveModel", folder, false, EVRALIX.EFDC.Constants.Enums.InputFormat.EEMS10);
                    main.LoadModel(new Model(DateTime.Today), folder);
                    Assert.That(((Model)main.ActiveModel).CalVP.ConvertAll(s => s.Name), Is.EqualTo(new[] { "VP one" }));
                    Assert.That(((Model)main.ActiveModel).CalVP[0].GrpID, Is.EqualTo(2));
                }
            }
            finally
            {
                DialogService.Impl = saved;
                // Runs after the dialog service is restored, and deletes the whole folder with
                // everything the save wrote.
                Directory.Delete(folder, true);
            }
        }
    }
}
