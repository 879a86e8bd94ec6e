/*
 * Checks which image files appear in the #reports folder of a model that ViewTestModel.Open loads
 * into a fresh temp folder. Setup installs a dialog stub that answers Ok and takes the main
 * window's active model. Teardown disposes every open form, restores the dialog service and
 * deletes the folder. Each test runs one action, then compares the full file list of #reports with
 * a single expected name, so an extra image also fails the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Images the program writes under the model's #reports folder, on the model the main window
    // opened (ViewTestModel): the habitat suitability curves (Habitat Suitability's OK) and a rating
    // curve's statistics image (the model control's report of the rating-curve node).
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ReportImagesTests
    {
        /// <summary>
        /// Answers Ok to every message, so none waits for input.
        /// </summary>
        private sealed class Ok : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        private IDialogService m_saved;
        private string m_folder;
        private frmMain m_main;
        private Model m_model;

        [SetUp]
        public void OpenModel()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            m_folder = Path.Combine(Path.GetTempPath(), "ee-reports-" + Guid.NewGuid().ToString("N"));
            // The main window with the test model loaded from m_folder; both tests change its
            // active model.
            m_main = ViewTestModel.Open(m_folder);
            m_model = (Model)m_main.ActiveModel;
        }

        [TearDown]
        public void CloseModel()
        {
            // Copied to a list first, because disposing a form removes it from
            // Application.OpenForms while that collection is being walked.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// The folder the images are expected in, directly under the model folder.
        /// </summary>
        private string Reports => Path.Combine(m_folder, "#reports");

        // An .hsc with one water-depth curve 0,0;4,1;8,0;20,0, loaded, then Habitat Suitability's OK.
        [Test]
        public void HabitatSuitabilityOkWritesTheCurveImageInReports()
        {
            string hsc = Path.Combine(m_folder, "w.hsc");
            // One criterion, described as Water Depth, with nPoints=4 and four X,Y pairs, followed
            // by a [Habitat] section.
            File.WriteAllText(hsc, "[Crit_1]\nDesc=Water Depth\niParam=0\nKMin=1\nKMax=1\nLayer=0\nnPoints=4\nHSC_X_1=0\nHSC_Y_1=0\nHSC_X_2=4\nHSC_Y_2=1\nHSC_X_3=8\nHSC_Y_3=0\nHSC_X_4=20\nHSC_Y_4=0\n" +
                "[Habitat]\nHabitatRun=hsc\niHabitatAnalysis=1\nHabStart=1\nHabEnd=2\niHabAvg=0\nnHab=1\n");
            // The read must succeed, or the form below would have no curve to draw.
            Assert.That(m_model.HabitatModule.ReadHabitatSFile(hsc), Is.True);

            // btnOK_Click is private, so it is called by reflection with the form as the sender.
            using (var frm = new frmHabitat(m_model, MainMenuItems.HabitatSuitabilityAnalysis))
                typeof(frmHabitat).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });

            // A missing #reports folder counts as an empty list. The expected name carries the
            // criterion's Desc, Water Depth.
            Assert.That(Directory.Exists(Reports) ? Directory.GetFiles(Reports).Select(Path.GetFileName) : new string[0],
                Is.EqualTo(new[] { "HabitatSuitability_curve_Water Depth.png" }));
        }

        // The report of rating curve 1 ("Weir", 3 rows) in the model control.
        [Test]
        public void TheRatingCurveReportWritesItsImageInReports()
        {
            // Three rows. With i = 0, 1, 2 the loop sets HU to 0, 0.5 and 1, QCTL[0] to 1, 3, 5
            // and QCTL[1] to 2, 4, 6.
            var lt = new LookupTableDataSeries(2, 1) { Name = "Weir", InType = 0, RowCnt = 3 };
            for (int i = 0; i < 3; i++) { lt.HU[i] = 0.5f * i; lt.QCTL[0, i, 0] = 2 * i + 1; lt.QCTL[1, i, 0] = 2 * i + 2; }
            m_model.FLOWTABLE.Add(lt);
            IODiagnostic diag = null;
            // The report is requested for item RatingCurveData + 1. The expected image name ends
            // in the series' Name, Weir.
            using (var control = new frmModelControl(m_main, m_model, ref diag))
                control.ModelReport(m_model, MainMenuItems.RatingCurveData + 1);

            Assert.That(Directory.Exists(Reports) ? Directory.GetFiles(Reports).Select(Path.GetFileName) : new string[0],
                Is.EqualTo(new[] { "Ratingcurve_stats_Weir.png" }));
        }
    }
}
