using EVRALIX.Common.Extensions;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using NUnit.Framework;

namespace EVRALIX.Tests.Data
{
    // The hydrodynamics section of the model's input file (efdcplus.jnp) is written with
    // ToJson and read back with FromJson, the project's own serializer settings (snake case
    // names, the models' own converters).
    [TestFixture]
    public class HydrodynamicsInputTests
    {
        [Test]
        public void HydrodynamicsSurviveAWriteAndRead()
        {
            var hydro = new Hydrodynamics();
            hydro.SolutionMethod.TimeStep = 2.5;
            hydro.WettingDrying.Option = 1;
            hydro.WettingDrying.DryDepth = 0.2f;
            hydro.Turbulence.Vertical.Closure.MellorYamada.Constants.VKC = 0.123456789;

            string json = hydro.ToJson();
            var read = json.FromJson<Hydrodynamics>();

            Assert.That(read, Is.Not.Null, json);
            Assert.That(read.SolutionMethod.TimeStep, Is.EqualTo(2.5));
            Assert.That(read.WettingDrying.Option, Is.EqualTo(1));
            Assert.That(read.WettingDrying.DryDepth, Is.EqualTo(0.2f));
            // The turbulence constants are written with six significant digits ("G6").
            StringAssert.Contains("\"VKC\": 0.123457", json);
            Assert.That(read.Turbulence.Vertical.Closure.MellorYamada.Constants.VKC, Is.EqualTo(0.123457));
        }

        [Test]
        public void WettingDryingWithAMinimumDepthAboveTheDryDepthIsRejected()
        {
            var hydro = new Hydrodynamics();
            hydro.WettingDrying.Option = 1;
            Assert.That(hydro.Validate(), Is.True);

            hydro.WettingDrying.HMin = 0.5f;   // above DryDepth 0.05
            Assert.That(hydro.Validate(), Is.False);
        }
    }
}
