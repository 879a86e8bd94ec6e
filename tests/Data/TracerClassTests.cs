using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels.Tracers;
using NUnit.Framework;

namespace EVRALIX.Tests.Data
{
    // Choosing a tracer class's type in the tracer view keeps its unit among the units that type
    // takes (DyeUnits): time units for age of water, g/m2 for particulate tracers.
    [TestFixture]
    public class TracerClassTests
    {
        [Test]
        public void ChangingTheTypeKeepsTheUnitValid()
        {
            var tracer = new TracerClass();

            tracer.Type = DyeType.AgeOfWater;
            Assert.That(DyeUnits.UnitsByType[DyeType.AgeOfWater], Does.Contain(tracer.Unit));

            tracer.Type = DyeType.Particulate;
            Assert.That(tracer.Unit, Is.SameAs(DefaultDensityUnitGroup.GramPerSqrMeter));

            // g/m2 is also a unit of non-conservative tracers, so it is kept.
            tracer.Type = DyeType.NonConservative;
            Assert.That(tracer.Unit, Is.SameAs(DefaultDensityUnitGroup.GramPerSqrMeter));
        }
    }
}
