using System.IO;
using System.Windows.Forms;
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
    }
}
