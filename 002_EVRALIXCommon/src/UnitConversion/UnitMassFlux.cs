/*
 * Defines mass flow units in kilograms per second under UnitCategory.MassFlux, with offsets of 0.
 * Per-day units divide by 86400. Gram, milligram and microgram per second share id 4203, though
 * their scales differ by a factor of 1000 at each step.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Mass Flux Dimensions
    public abstract class UnitMassFlux : Units
    {
        public UnitMassFlux()
            : base()
        {
            m_Name = "Mass Flux";
        }

        public UnitMassFlux(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.MassFlux, id, name, abbr, scale, offset)
        {
        }
    }

    public class UnitMassFluxKgPerSec : UnitMassFlux
    {
        public UnitMassFluxKgPerSec() : base(4200, "kilogram/second", "kg/s", 1, 0) { }
    }
    public class UnitMassFluxGramPerSec : UnitMassFlux
    {
        public UnitMassFluxGramPerSec() : base(4203, "gram/second", "g/s", 1E-3, 0) { }
    }
    public class UnitMassFluxMiligramPerSec : UnitMassFlux
    {
        public UnitMassFluxMiligramPerSec() : base(4203, "miligram/second", "mg/s", 1E-6, 0) { }
    }
    public class UnitMassFluxMicrogramPerSec : UnitMassFlux
    {
        public UnitMassFluxMicrogramPerSec() : base(4203, "microgram/second", "μg/s", 1E-9, 0) { }
    }
    public class UnitMassFluxTonePerSec : UnitMassFlux
    {
        /// <summary>
        /// 1 t/s is 1000 kg/s.
        /// </summary>
        public UnitMassFluxTonePerSec() : base(4220, "tonne/second", "t/s", 1E3, 0) { }
    }
    public class UnitMassFluxKgPerDay : UnitMassFlux
    {
        /// <summary>
        /// 1 kg/d = 1 / 86400 ≈ 1.157e-5 kg/s.
        /// </summary>
        public UnitMassFluxKgPerDay() : base(4200, "kg/day", "kg/d", 1.0/(24*60*60), 0) { }
    }
    public class UnitMassFluxKiloMolPerDay : UnitMassFlux
    {
        /// <summary>
        /// kmol/day and mpn/day take the same 1/86400 factor as kg/day, so values in these units
        /// are scaled only for time, not for amount.
        /// </summary>
        public UnitMassFluxKiloMolPerDay() : base(4204, "kmol/day", "kmol/d", 1.0 / (24 * 60 * 60), 0) { }
    }
    public class UnitMassFluxMPNPerDay : UnitMassFlux
    {
        public UnitMassFluxMPNPerDay() : base(4205, "mpn/day", "mpn/d", 1.0 / (24 * 60 * 60), 0) { }
    }    
    #endregion
}
