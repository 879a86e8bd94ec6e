/*
 * Saves a small model to a temp folder, opens it in the main window and registers a calibration
 * layout file through LayoutSettings.UseCalibrationLayoutFile, reached by reflection. The model is
 * saved and opened again, or copied and the copy opened. The tests check that
 * Calibration.LayoutFile[0] and the output path resolve inside the folder that was opened. Prompts
 * answer Yes. The current folder, the dialog service and the temp folders are restored or deleted
 * in finally.
 */
using System;
using System.IO;
using System.Reflection;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Calib
{
    // A calibration time-series layout saved from its plot (Save Layout) on a model the main window
    // opened and saved: the layout file (kept in EFDC.EE relative to the model folder) is found after
    // the model is opened again while the program's current folder is another one.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CalibrationLayoutPathTests
    {
        /// <summary>
        /// Answers every prompt Yes.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// Invokes a non-public instance method by name with the given arguments.
        /// </summary>
        static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

        [Test]
        public void ATimeSeriesLayoutIsFoundAfterReopeningFromAnotherFolder()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            string folder = Path.Combine(Path.GetTempPath(), "ee-callayout-" + Guid.NewGuid().ToString("N"));
            string elsewhere = Path.Combine(Path.GetTempPath(), "ee-callayout-cwd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(elsewhere);
            // The current folder is saved so finally can put it back.
            string cwd = Environment.CurrentDirectory;
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            try
            {
                model.WorkPath = folder;
                // Writes the model files so that LoadModel can open the folder.
                model.SaveASCII(folder, null, null);
                string layout = Path.Combine(folder, "#calib_plots", "CalTS_Layout.cts");
                Directory.CreateDirectory(Path.GetDirectoryName(layout));
                File.WriteAllText(layout, "[Layout]\n");
                using (var main = new frmMain())
                {
                    main.LoadModel(new Model(DateTime.Today), folder);
                    // The model is saved before the layout is registered, so only the second save
                    // happens after it; the layout is then handed on by reflection.
                    Call(main, "SaveModel", folder, false, EVRALIX.EFDC.Constants.Enums.InputFormat.EEMS10);
                    // Save Layout of a calibration time-series plot hands the saved file on (SaveLayoutDialog).
                    typeof(frmMain).Assembly.GetType("EVRALIX.EE.LayoutSettings").GetMethod("UseCalibrationLayoutFile")
                        .Invoke(null, new object[] { (Model)main.ActiveModel, ComparisonType.TS, layout });

                    // Changing the current folder means a path kept relative to the working folder
                    // would no longer point at the layout.
                    Environment.CurrentDirectory = elsewhere;
                    main.LoadModel(new Model(DateTime.Today), folder);
                    string found = ((Model)main.ActiveModel).Calibration.LayoutFile[0];
                    Assert.That(File.Exists(found), Is.True, found);
                    // The full path of the found entry equals the file that was written.
                    Assert.That(Path.GetFullPath(found), Is.EqualTo(layout));
                }
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
                Directory.Delete(elsewhere, true);
            }
        }

        // A layout of the user's own name saved from the plot, then Model > Save, and the model folder
        // copied while the original stays: the copy opens with its own layout and output folder.
        [Test]
        public void AModelSavedAndCopiedUsesItsOwnLayoutAndOutputFolder()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            string folder = Path.Combine(Path.GetTempPath(), "ee-calsaved-" + Guid.NewGuid().ToString("N"));
            // The copy sits beside the original, which is kept, so a path still pointing at the
            // original would be wrong.
            string copy = folder + "-copy";
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            try
            {
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                string layout = Path.Combine(folder, "#calib_plots", "Mine.cts");
                Directory.CreateDirectory(Path.GetDirectoryName(layout));
                File.WriteAllText(layout, "[Layout]\n");
                using (var main = new frmMain())
                {
                    main.LoadModel(new Model(DateTime.Today), folder);
                    typeof(frmMain).Assembly.GetType("EVRALIX.EE.LayoutSettings").GetMethod("UseCalibrationLayoutFile")
                        .Invoke(null, new object[] { (Model)main.ActiveModel, ComparisonType.TS, layout });
                    // Here the save comes after the layout is registered, so the saved model
                    // records it.
                    Call(main, "SaveModel", folder, false, EVRALIX.EFDC.Constants.Enums.InputFormat.EEMS10);
                    foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    {
                        // Each file keeps its path relative to the model folder in the copy.
                        string to = copy + f.Substring(folder.Length);
                        Directory.CreateDirectory(Path.GetDirectoryName(to));
                        File.Copy(f, to);
                    }

                    main.LoadModel(new Model(DateTime.Today), copy);
                    Calibration calib = ((Model)main.ActiveModel).Calibration;
                    // The copy's layout entry names the copy's own file, not the original's.
                    Assert.That(Path.GetFullPath(calib.LayoutFile[0]), Is.EqualTo(Path.Combine(copy, "#calib_plots", "Mine.cts")));
                    // The first output path lies inside the copy folder.
                    Assert.That(Path.GetFullPath(calib.Calib_Paths[0]), Does.StartWith(copy + Path.DirectorySeparatorChar));
                }
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
                if (Directory.Exists(copy)) Directory.Delete(copy, true);
            }
        }
    }
}
