using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Input > Harmonic Tides > Add New Data Series (frmHarmonics on a new series): every setting it
    // lists, typed and OK'd, is in the series the saved model opens with.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class HarmonicSeriesTests
    {
        static DataGridView Fields(Form frm) =>
            (DataGridView)typeof(frmFieldEditor).GetField("dgvFields", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);

        static string[] Rows(Form frm) => Fields(frm).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + "=" + r.Cells[2].Value).ToArray();

        [Test]
        public void ANewSeriesComesBackWithWhatItsEditorLists()
        {
            Model model = ModuleSwitchTests.SmallModel();
            string[] typed;
            using (var frm = new frmHarmonics(null, model, -1))
            {
                frm.Show();
                foreach (DataGridViewRow row in Fields(frm).Rows)
                    row.Cells[2].Value = (string)row.Cells[1].Value == "Name" ? "Tide H" : "7";
                typed = Rows(frm);
                ((Button)frm.AcceptButton).PerformClick();
            }
            string folder = Path.Combine(Path.GetTempPath(), "ee-harm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                using (var frm = new frmHarmonics(null, loaded, 0))
                    Assert.That(Rows(frm), Is.EqualTo(typed));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
