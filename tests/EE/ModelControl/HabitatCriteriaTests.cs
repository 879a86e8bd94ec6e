using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Model Analysis > Habitat Analysis > Critical Limits Time Series on a model whose criteria file
    // (as the form's Save writes it and Model > Open reads it back) names a parameter: the form shows it.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class HabitatCriteriaTests
    {
        [Test]
        public void TheCriticalLimitsShowTheSavedParameter()
        {
            Model model = ModuleSwitchTests.SmallModel();
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "[Crit_1]\nDesc=Bottom Elevation\nbValues=False\niParam=-3\niClass=0\nKMin=1\nKMax=1\nLayer=0\nvMin=2\nVMax=30\n" +
                "[Habitat]\nHabitatRun=CritA\niHabitatAnalysis=0\nHabStart=0\nHabEnd=1\niHabAvg=0\nbHabCells=False\nnHab=1\n");
            try
            {
                Assert.That(model.HabitatModule.ReadCriteriaFile(file), Is.True);
                using (var frm = new frmHabitat(model, MainMenuItems.CriticalLimitsTimeSeries))
                {
                    Assert.That(frm.Controls.Find("txtCMaximum1", true)[0].Text, Is.EqualTo("30"));
                    Assert.That(((ComboBox)frm.Controls.Find("cbxCParam1", true)[0]).Text, Is.EqualTo("Bottom Elevation"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        private sealed class Answers : IDialogService
        {
            public readonly List<string> Shown = new List<string>();
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) { Shown.Add(text); return MsgResult.Yes; }
        }

        // Generate Time Series in one dialog on a model the main window opened (ViewTestModel: EE_WS.OUT
        // at days 1..4, 2 + 0.5 t x Col deep at step t): a bad layer stops it; then water depth in
        // (3.2, 5.2) and bed in (-6.8, -4.9) from day 1, and again from day 2. By hand, of the 15
        // cells none is in habitat at day 1, the 12 of columns 3-6 at day 2, the 3 of column 3 at day 3.
        [Test]
        public void TwoRunsInOneDialogGiveTheHabitatIndexAtTheirTimesAndABadLayerStopsTheRun()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-habitat-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            var answers = new Answers();
            DialogService.Impl = answers;
            try
            {
                using (frmMain main = ViewTestModel.Open(folder, 4))
                using (var frm = new frmHabitat((Model)main.ActiveModel, MainMenuItems.CriticalLimitsTimeSeries))
                {
                    frm.Show();
                    Func<string, Control> find = name => frm.Controls.Find(name, true)[0];
                    Func<List<string>> generate = () =>
                    {
                        typeof(frmHabitat).GetMethod("btnCGenerateInitialTimeSeries_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });
                        string file = find("txtData").Text;
                        // The rows of the averaged block: time and habitat index.
                        return File.Exists(file) ? File.ReadAllLines(file).SkipWhile(l => l != "Cell_Avg").Skip(1).TakeWhile(l => l.StartsWith(" "))
                            .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Select(v => v[0] + " " + double.Parse(v[2]).ToString("0.###")).ToList() : null;
                    };
                    ((ComboBox)find("cbxCParam1")).Text = "Water Depth";
                    find("txtCMinimum1").Text = "3.2"; find("txtCMaximum1").Text = "5.2"; find("txtCLayer1").Text = "9";
                    find("txtCriteriaID").Text = "runA";
                    Assert.That(generate(), Is.Null);
                    Assert.That(answers.Shown, Is.EqualTo(new[] { "Bad layer number for criteria" }));

                    find("txtCLayer1").Text = "";
                    ((ComboBox)find("cbxCParam2")).Text = "Bottom Elevation";
                    find("txtCMinimum2").Text = "-6.8"; find("txtCMaximum2").Text = "-4.9";
                    find("txtCStartDate").Text = "1"; find("txtCEndDate").Text = "4";
                    Assert.That(generate(), Is.EqualTo(new[] { "1 0", "2 0.8", "3 0.2" }));
                    find("txtCStartDate").Text = "2";
                    Assert.That(generate(), Is.EqualTo(new[] { "2 0.8", "3 0.2" }));
                }
            }
            finally
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }

        // The same water depth and bed limits with the bed in the third row and the second row
        // left Not Used: the empty row is skipped and the run gives the same habitat index.
        [Test]
        public void AnEmptyRowBetweenTwoCriteriaIsSkipped()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-habitat-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Answers();
            try
            {
                using (frmMain main = ViewTestModel.Open(folder, 4))
                using (var frm = new frmHabitat((Model)main.ActiveModel, MainMenuItems.CriticalLimitsTimeSeries))
                {
                    frm.Show();
                    Func<string, Control> find = name => frm.Controls.Find(name, true)[0];
                    ((ComboBox)find("cbxCParam1")).Text = "Water Depth";
                    find("txtCMinimum1").Text = "3.2"; find("txtCMaximum1").Text = "5.2";
                    ((ComboBox)find("cbxCParam3")).Text = "Bottom Elevation";
                    find("txtCMinimum3").Text = "-6.8"; find("txtCMaximum3").Text = "-4.9";
                    find("txtCStartDate").Text = "1"; find("txtCEndDate").Text = "4";
                    find("txtCriteriaID").Text = "runGap";
                    typeof(frmHabitat).GetMethod("btnCGenerateInitialTimeSeries_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });
                    var rows = File.ReadAllLines(find("txtData").Text).SkipWhile(l => l != "Cell_Avg").Skip(1).TakeWhile(l => l.StartsWith(" "))
                        .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Select(v => v[0] + " " + double.Parse(v[2]).ToString("0.###"));
                    Assert.That(rows, Is.EqualTo(new[] { "1 0", "2 0.8", "3 0.2" }));
                }
            }
            finally
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
