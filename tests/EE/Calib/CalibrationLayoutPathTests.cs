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
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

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
            string cwd = Environment.CurrentDirectory;
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            try
            {
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                string layout = Path.Combine(folder, "#calib_plots", "CalTS_Layout.cts");
                Directory.CreateDirectory(Path.GetDirectoryName(layout));
                File.WriteAllText(layout, "[Layout]\n");
                using (var main = new frmMain())
                {
                    main.LoadModel(new Model(DateTime.Today), folder);
                    Call(main, "SaveModel", folder, false, EVRALIX.EFDC.Constants.Enums.InputFormat.EEMS10);
                    // Save Layout of a calibration time-series plot hands the saved file on (SaveLayoutDialog).
                    typeof(frmMain).Assembly.GetType("EVRALIX.EE.LayoutSettings").GetMethod("UseCalibrationLayoutFile")
                        .Invoke(null, new object[] { (Model)main.ActiveModel, ComparisonType.TS, layout });

                    Environment.CurrentDirectory = elsewhere;
                    main.LoadModel(new Model(DateTime.Today), folder);
                    string found = ((Model)main.ActiveModel).Calibration.LayoutFile[0];
                    Assert.That(File.Exists(found), Is.True, found);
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
    }
}
