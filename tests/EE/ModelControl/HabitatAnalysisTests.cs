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
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    // The Habitat Analysis window (frmHabitat) on the model the main window opened (ViewTestModel:
    // 15 cells of 1 ha, columns 3-7, EE_WS.OUT at days 1-4, 2 + 0.5 t x Col deep at step t).
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class HabitatAnalysisTests
    {
        private sealed class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private IDialogService m_saved;
        private string m_folder;
        private frmMain m_main;
        private Model m_model;

        [SetUp]
        public void OpenModel()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            m_folder = Path.Combine(Path.GetTempPath(), "ee-hab-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_folder, "#habitat"));
            m_main = ViewTestModel.Open(m_folder, 4);
            m_model = (Model)m_main.ActiveModel;
        }

        [TearDown]
        public void CloseModel()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        private static void Click(Form frm, string handler) => typeof(frmHabitat).GetMethod(handler, Any).Invoke(frm, new object[] { frm, EventArgs.Empty });

        private static Control Find(Form frm, string name) => frm.Controls.Find(name, true)[0];

        // The next file dialog (Mono's) takes this file and OK.
        private static void FileDialogTakes(string file)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                if (d == null) return;
                timer.Dispose();
                var dlg = (FileDialog)d.GetType().GetField("owner", Any).GetValue(d);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = file;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
            };
            timer.Start();
        }

        // An .hsc of a water-depth curve 0,0;4,1;8,0;20,0 and a channel-index curve 0,0;1,1, with
        // the analysis, the channel-index file and the subdomain given.
        private string Hsc(int analysis, string index = "", string subdomain = "")
        {
            string file = Path.Combine(m_folder, "w.hsc");
            File.WriteAllText(file, "[Crit_1]\nDesc=Water Depth\niParam=0\nKMin=1\nKMax=1\nLayer=0\nnPoints=4\nHSC_X_1=0\nHSC_Y_1=0\nHSC_X_2=4\nHSC_Y_2=1\nHSC_X_3=8\nHSC_Y_3=0\nHSC_X_4=20\nHSC_Y_4=0\n" +
                "[Crit_2]\nDesc=Channel Index\niParam=1000\nKMin=1\nKMax=1\nLayer=0\nnPoints=2\nHSC_X_1=0\nHSC_Y_1=0\nHSC_X_2=1\nHSC_Y_2=1\n" +
                $"[Habitat]\nHabitatRun=hsc\niHabitatAnalysis={analysis}\nHabitatSubDomainFile={subdomain}\nHSCIndexFile={index}\nHabStart=1\nHabEnd=4\niHabAvg=0\nnHab=2\n");
            return file;
        }

        // The suitability tab's follow-up list (its six views) on a new model, and after an .hsc
        // saved with the suitability analysis set.
        [Test]
        public void TheSuitabilityViewsCanBeChosenOnANewModelAndAfterLoadingAnHsc()
        {
            foreach (bool loaded in new[] { false, true })
            {
                if (loaded) Assert.That(m_model.HabitatModule.ReadHabitatSFile(Hsc(1)), Is.True);
                using (var frm = new frmHabitat(m_model, MainMenuItems.HabitatSuitabilityAnalysis))
                    Assert.That(((ComboBox)Find(frm, "cbxHSCSecondary")).Items.Count, Is.EqualTo(7));
            }
        }

        // Generate over a polygon around columns 3 and 4 (6 cells) with a whole-domain channel-index
        // file listing every cell (CI 1, 0.75, 0.5 by row): WUA = sum of area x S(depth) x CI, by
        // hand 22500, 42187.5, 28125, 8437.5.
        [Test]
        public void ASubdomainTakesTheChannelIndexOfItsOwnCells()
        {
            var cells = m_model.Grid.Cells.Where(c => c != null).ToList();
            int row0 = cells.Min(c => c.Row);
            string index = Path.Combine(m_folder, "chan.ci"), poly = Path.Combine(m_folder, "sub.ldb");
            File.WriteAllLines(index, cells.Select(c => $"{c.Col} {c.Row} {1 - 0.25 * (c.Row - row0)}"));
            File.WriteAllText(poly, "sub\n5 2\n1020 2020\n1180 2020\n1180 2280\n1020 2280\n1020 2020\n");
            Assert.That(m_model.HabitatModule.ReadHabitatSFile(Hsc(1, index, poly)), Is.True);
            using (var frm = new frmHabitat(m_model, MainMenuItems.HabitatSuitabilityAnalysis))
            {
                frm.Show();
                Click(frm, "btnHGenerateInitialTimeSeries_Click");
                var wua = File.ReadAllLines(Find(frm, "txtHSCResult").Text).Where(l => l.StartsWith(" ") && !l.Contains("*")).Select(l => double.Parse(l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Last()));
                Assert.That(wua, Is.EqualTo(new[] { 22500, 42187.5, 28125, 8437.5 }).Within(1e-6));
            }
        }

        // Critical Limits cell by cell for water depth in (2.5, 100) from the given day to day 4 (the
        // steps before it): no cell at day 1, all at days 2 and 3.
        private frmHabitat CriticalLimits(string start)
        {
            var frm = new frmHabitat(m_model, MainMenuItems.CriticalLimitsTimeSeries);
            frm.Show();
            ((ComboBox)Find(frm, "cbxCParam1")).Text = "Water Depth";
            Find(frm, "txtCMinimum1").Text = "2.5"; Find(frm, "txtCMaximum1").Text = "100";
            Find(frm, "txtCStartDate").Text = start; Find(frm, "txtCEndDate").Text = "4";
            ((CheckBox)Find(frm, "cbxCellByCell")).Checked = true;
            Click(frm, "btnCGenerateInitialTimeSeries_Click");
            return frm;
        }

        // Critical Limits with the end day (2) before the start day (4): nothing is generated.
        [Test]
        public void CriticalLimitsWithTheEndBeforeTheStartGeneratesNothing()
        {
            using (var frm = new frmHabitat(m_model, MainMenuItems.CriticalLimitsTimeSeries))
            {
                frm.Show();
                ((ComboBox)Find(frm, "cbxCParam1")).Text = "Water Depth";
                Find(frm, "txtCMinimum1").Text = "2.5"; Find(frm, "txtCMaximum1").Text = "100";
                Find(frm, "txtCStartDate").Text = "4"; Find(frm, "txtCEndDate").Text = "2";
                Assert.DoesNotThrow(() => Click(frm, "btnCGenerateInitialTimeSeries_Click"));
            }
        }

        // Running Average of 0 days (the daily averages): one row a day, the domain's volume-weighted
        // depth (by hand day 2: sum d^2 / sum d over d = 3.5..5.5 = 4.6111, day 3: 7.2857), then
        // each cell's own depth (the cells after the first, whose row holds the domain's).
        [Test]
        public void TheRunningAverageOfZeroDaysExportsTheDailyValues()
        {
            string export = Path.Combine(Path.GetTempPath(), "ee-hab-ra-" + Guid.NewGuid().ToString("N") + ".dat");
            try
            {
                using (var frm = CriticalLimits("1"))
                {
                    Find(frm, "txtCritical").Text = "0";
                    FileDialogTakes(export);
                    Click(frm, "btnRunningAverage_Click");
                }
                var rows = File.ReadAllLines(export).SkipWhile(l => l != "Date").Skip(1).Select(l => l.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
                Assert.That(rows.Select(r => r[0]), Is.EqualTo(new[] { "1.5", "2.5", "3.5" }));
                Assert.That(rows.Skip(1).Select(r => double.Parse(r[1])), Is.EqualTo(new[] { 4.6111, 7.2857 }).Within(1e-4));
                var cols = m_model.Grid.Cells.Where(c => c != null).Select(c => c.Col).ToList();
                for (int t = 1; t <= 2; t++)
                    Assert.That(rows[t].Skip(2).Select(double.Parse), Is.EqualTo(cols.Skip(1).Select(c => 2 + 0.5 * t * c)));
            }
            finally
            {
                File.Delete(export);
            }
        }

        // Twice Daily Max of loaded results at 1.25, 1.75 (day 1), 3.25, 3.75 (day 3, day 2 has
        // none) and 4.75 (day 4, second half only): each day is the mean of its half-day maxima,
        // (4 + 6) / 2 = 5 and (2 + 8) / 2 = 5, or the one half's maximum 10, at its own midday.
        [Test]
        public void TwiceDailyMaxAveragesTheHalfDayMaximaOfEachDay()
        {
            string load = Path.Combine(m_folder, "half.dat"), export = Path.Combine(m_folder, "half_ra.dat");
            File.WriteAllText(load, "* half days\nhalf\n1\n5\n1.25 4.75\nAveraged\nCell_Avg\n 1.25 4 0 0 0\n 1.75 6 0 0 0\n 3.25 2 0 0 0\n 3.75 8 0 0 0\n 4.75 10 0 0 0\n");
            using (var frm = CriticalLimits("1"))
            {
                FileDialogTakes(load);
                Click(frm, "btnDataLoad_Click");
                ((ComboBox)Find(frm, "cbxHabAvg")).SelectedIndex = 3;
                Find(frm, "txtCritical").Text = "0";
                FileDialogTakes(export);
                Click(frm, "btnRunningAverage_Click");
            }
            var rows = File.ReadAllLines(export).SkipWhile(l => l != "Date").Skip(1).Select(l => l.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
            Assert.That(rows.Select(r => (double.Parse(r[0]), double.Parse(r[1]))), Is.EqualTo(new[] { (1.5, 5.0), (3.5, 5.0), (4.5, 10.0) }));
        }

        // View Cell of a column-4 cell with a 1-day running average: its daily means, 0 on day 1
        // (no habitat, depth 2), then its own depth 2 + 0.5 t x 4 on days 2 and 3.
        [Test]
        public void ViewCellPlotsTheDailyMeansOfTheCell()
        {
            using (var frm = CriticalLimits("1"))
            {
                Find(frm, "txtL").Text = (m_model.Grid.Cells.IndexOf(m_model.Grid.Cells.First(c => c != null && c.Col == 4)) + 2).ToString();
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var o = Application.OpenForms.OfType<frmOptionView>().FirstOrDefault(f => f.Visible);
                    if (o == null) return;
                    timer.Dispose();
                    ((DataGridView)o.Controls.Find("gridOptions", true)[0]).Rows[1].Cells[2].Value = "1";
                    ((Button)o.Controls.Find("btnOK", true)[0]).PerformClick();
                };
                timer.Start();
                Click(frm, "btnViewCell_Click");
                var plot = Application.OpenForms.OfType<frmPlotTS>().Last();
                Assert.That(plot.EFDC_Chart.Series.Last().Points.Select(p => (p.X, p.Y)), Is.EqualTo(new[] { (1.5, 0.0), (2.5, 4.0), (3.5, 6.0) }));
            }
        }

        // Data Load of the results of a run generated from day 2, then the domain composite index:
        // it stands at days 2 and 3.
        [Test]
        public void DataLoadOfARunFromDayTwoPlotsAtItsOwnTimes()
        {
            string copy = Path.Combine(Path.GetTempPath(), "ee-hab-load-" + Guid.NewGuid().ToString("N") + ".dat");
            try
            {
                using (var frm = CriticalLimits("2"))
                {
                    File.Copy(Find(frm, "txtData").Text, copy);
                    FileDialogTakes(copy);
                    Click(frm, "btnDataLoad_Click");
                    Click(frm, "btnViewDomainCIndex_Click");
                    var plot = Application.OpenForms.OfType<frmPlotTS>().Last();
                    Assert.That(plot.EFDC_Chart.Series[0].Points.Select(p => p.X), Is.EqualTo(new[] { 2.0, 3.0 }));
                }
            }
            finally
            {
                File.Delete(copy);
            }
        }
    }
}
