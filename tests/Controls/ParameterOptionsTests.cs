using System;
using System.Reflection;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using NUnit.Framework;

namespace EVRALIX.Tests.Controls
{
    // The parameter options panel of the view and profile forms: a bed parameter's saved layer
    // choice (a thickness from the top of the bed, layer code -7, with its level) is shown again
    // and read back as the same code and level.
    [TestFixture]
    public class ParameterOptionsTests
    {
        [Test]
        public void ABedLayerChoiceLoadedIntoThePanelReadsBackAsTheSameCode()
        {
            var model = new Model(DateTime.Today);
            var par = new BedSedimentFraction(model);
            using (var form = new Form())
            {
                var options = new ucParameterOptions { Model = model };
                form.Controls.Add(options);
                form.Show();
                options.DisplayForParameter(par);
                options.LoadLayerOption(par, -7, 0.25f);

                int layer = 0;
                float level = 0;
                options.GetLayerIdx(par, ref layer, ref level);

                Assert.That(layer, Is.EqualTo(-7));
                Assert.That(level, Is.EqualTo(0.25f));
                form.Close();
            }
        }

        [Test]
        public void TheArrayLayerPanelHidesTheOxygenGroupOfTheParameterBefore()
        {
            var model = new Model(DateTime.Today);
            using (var form = new Form())
            {
                var options = new ucParameterOptions { Model = model };
                form.Controls.Add(options);
                form.Show();
                options.DisplayForParameter(new EVRALIX.EFDC.Parameter.WaterQuality.DissolvedOxygen(model));
                var grpDO = (Control)typeof(ucParameterOptions).GetField("grpDO", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(options);
                Assume.That(grpDO.Visible, Is.True);

                options.DisplayForParameter(new EFDCArrays(model), 1);

                Assert.That(grpDO.Visible, Is.False);
                form.Close();
            }
        }
    }
}
