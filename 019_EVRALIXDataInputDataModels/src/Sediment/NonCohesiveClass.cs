using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    /// <summary>
    /// Represents a single non-cohesive sediment class with erosion / bedload
    /// parameters. 
    /// Corresponds to .ssh files — no changeover columns, carries erosion and
    /// bedload sub-blocks
    /// </summary>
    public class NonCohesiveClass : SedimentBase
    {
        [JsonProperty("erosion", Order = 6)]
        public NonCohesiveErosion Erosion { get; set; } = new();
        [JsonProperty("bedload", Order = 7)]
        public NonCohesiveBedload Bedload { get; set; } = new();

        public NonCohesiveClass() { }

        public NonCohesiveClass(int id) : base(id) { }

        protected override SedimentBase CreateInstance() => new NonCohesiveClass();

        /// <summary>
        /// The cast relies on CreateInstance returning a NonCohesiveClass. The erosion and bedload
        /// records are copied so the clone does not share them.
        /// </summary>
        public override object Clone()
        {
            var clone = (NonCohesiveClass)base.Clone();
            clone.Erosion = this.Erosion with { };
            clone.Bedload = this.Bedload with { };
            return clone;
        }

        protected override IValidator GetValidator() => new NonCohesiveClassValidator();

        /// <summary>
        /// Fills in the critical shear, critical Shields parameter and settling
        /// speed when no critical shear is set, and resets an out-of-range
        /// equilibrium concentration option to 3.
        /// </summary>
        public void DeriveTransportParameters()
        {
            // A critical shear below 1e-15 counts as unset. This branch also overwrites
            // SettlingSpeed, so an entered settling speed is replaced whenever the shear is unset.
            if (Erosion.ShearCritical < 1e-15)
            {
                // For example, 250 micrometers becomes 0.00025 m. The diameter must be in
                // micrometers for this division to give meters.
                var params_ = SedimentCalculator.Compute(
                    EffectiveDiameter / 1_000_000,   // convert micrometers to meters
                    SpecificGravity,
                    1.0E-6                     // kinematic viscosity of water (m2/s)
                );

                Erosion.ShearCritical = params_.CriticalShear;
                Erosion.CriticalShields = params_.CriticalShields;
                SettlingSpeed = params_.SettlingVelocity;
            }

            // Only options 0 to 5 are kept. Any other value, e.g. -1 or 6, becomes 3.
            if (Erosion.EquilConcOpt<0 || Erosion.EquilConcOpt > 5)
            {
                Erosion.EquilConcOpt = 3;
            }
        }
    }
}
