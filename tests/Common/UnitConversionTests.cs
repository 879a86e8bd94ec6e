/*
 * Converts values between units found by abbreviation among the Units instances that
 * ReflectionHelper.GetEnumerableOfType returns, always passing through the category's base unit,
 * and checks the results against known factors, offsets and a lookup by ID.
 */
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // The unit conversion dialog (frmUnitConvert) lists the units of a category through
    // ReflectionHelper.GetEnumerableOfType and converts with input.ToBase then output.FromBase.
    [TestFixture]
    public class UnitConversionTests
    {
        /// <summary>
        /// First takes the first unit with that abbreviation across all categories and throws when
        /// none matches.
        /// </summary>
        static double Convert(double value, string from, string to)
        {
            var units = ReflectionHelper.GetEnumerableOfType<Units>().ToList();
            Units input = units.First(u => u.Abbr == from);
            Units output = units.First(u => u.Abbr == to);
            // ToBase takes the value into the base unit and FromBase takes it out to the target
            // unit.
            return output.FromBase(input.ToBase(value));
        }

        [Test]
        public void FiveKilometresAreAbout16404Feet()
        {
            var lengths = ReflectionHelper.GetEnumerableOfType<UnitLength>().ToList();
            // Single, unlike First, also fails if the length category holds two units with the
            // same abbreviation.
            Units km = lengths.Single(u => u.Abbr == "km");
            Units ft = lengths.Single(u => u.Abbr == "ft");
            // 5 km is 5000 m, and 5000 / 0.3048 gives 16404.199 ft.
            Assert.That(ft.FromBase(km.ToBase(5)), Is.EqualTo(16404.199).Within(0.001));
        }

        [Test]
        public void TemperatureConversionUsesTheOffset()
        {
            // (212 - 32) x 5/9 = 100, a result that a scale factor alone cannot give.
            Assert.That(Convert(212, "°F", "°C"), Is.EqualTo(100).Within(1e-9));
            Assert.That(Convert(0, "°C", "°K"), Is.EqualTo(273.15).Within(1e-9));
        }

        [Test]
        public void AQuartIsAQuarterOfAGallon()
        {
            Assert.That(Convert(4, "qt", "gal"), Is.EqualTo(1).Within(1e-12));
        }

        [Test]
        public void ErosionRateAndChlorophyllConvertByTheirFactors()
        {
            // 1 g/cm²/s is 1e4 g/m²/s, and a day has 86400 s.
            Assert.That(Convert(1, "g/cm²/s", "g/m²/day"), Is.EqualTo(8.64e8).Within(1e-3));
            Assert.That(Convert(1000, "μg Chl-a/m²", "mg Chl-a/m²"), Is.EqualTo(1).Within(1e-12));
        }

        [Test]
        public void AreaVolumeDayAndPercentFactorsConvertCorrectly()
        {
            // 1 ft² is 0.09290304 m², and a US gallon is 231 in³ (about 3.785 L).
            Assert.That(Convert(1, "W/ft²", "W/m²"), Is.EqualTo(10.7639).Within(1e-4));
            // 0.45359237 kg over 0.003785411784 m³ gives 119.826 kg/m³.
            Assert.That(Convert(1, "lb/gal", "kg/m³"), Is.EqualTo(119.826).Within(1e-3));
            Assert.That(Convert(24, "BTU/ft²/day", "BTU/ft²/hr"), Is.EqualTo(1).Within(1e-12));
            Assert.That(Convert(50, "%", "-"), Is.EqualTo(0.5).Within(1e-12));
            Assert.That(Convert(1000, "g C/m²", "kg C/m²"), Is.EqualTo(1).Within(1e-12));
        }

        /// <summary>
        /// Compares by Scale and names the unit in the failure message, so a wrong lookup shows
        /// which weight unit did not come back.
        /// </summary>
        [Test]
        public void EachWeightUnitIsFoundAgainByItsId()
        {
            // A saved unit is restored through Units.GetUnits(id).
            foreach (Units unit in ReflectionHelper.GetEnumerableOfType<UnitWeight>())
                Assert.That(Units.GetUnits(unit.ID).Scale, Is.EqualTo(unit.Scale), unit.Name);
        }
    }
}
