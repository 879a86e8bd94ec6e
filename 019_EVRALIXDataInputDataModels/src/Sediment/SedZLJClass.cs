/*
 * Defines one sediment class with two critical shear values, plus the FluentValidation rules for
 * it. The class builds on SedimentBase: it supplies a fresh instance and its own validator to the
 * base, and re-declares EffectiveDiameter so Json.NET writes it as effective_diameter in a set
 * order. Cloning gives the copy its own Shears object, so the copy and the original do not share
 * one.
 */
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    public class SedZLJClassValidator : AbstractValidator<SedZLJClass>
    {
        public SedZLJClassValidator()
        {
            // NotEmpty rejects an empty name, so the zero lower bound of Length only matters for
            // the 100-character cap.
            RuleFor(x => x.Name).NotEmpty().WithMessage("Name is required.").Length(0, 100).WithMessage("Name must be 100 characters or less.");
            // Both ends are inclusive, so WCLimit values of 0 and 1 are accepted and 1.01 is not.
            RuleFor(x => x.WCLimit).InclusiveBetween(0, 1);
            RuleFor(x => x.EffectiveDiameter).GreaterThanOrEqualTo(0).WithName("Effective Diameter");
            // Specific gravity must be strictly above zero, unlike diameter and settling speed,
            // where zero passes.
            RuleFor(x => x.SpecificGravity).GreaterThan(0).WithName("Specific Gravity");
            RuleFor(x => x.SettlingSpeed).GreaterThanOrEqualTo(0).WithName("Settling Speed");
        }
    }

    public class SedZLJClass : SedimentBase
    {
        [JsonProperty("effective_diameter", Order = 1)]
        public new double EffectiveDiameter
        {
            get => base.EffectiveDiameter;
            set => base.EffectiveDiameter = value;
        }

        [JsonProperty("shears", Order = 7)]
        public SedZLJShears Shears { get; set; } = new();

        /// <summary>
        /// The default name is built from the id; id 3 gives "Class 3".
        /// </summary>
        public SedZLJClass(int id) : base(id)
        {
            Name = $"Class {id}";
        }

        public SedZLJClass() { }

        /// <summary>
        /// Hands the base class an empty instance of this type.
        /// </summary>
        protected override SedimentBase CreateInstance()
        {
            return new SedZLJClass();
        }

        public override object Clone()
        {
            // The cast requires the base copy to be a SedZLJClass. Shears is then rebuilt field by
            // field, so editing the copy's shears leaves the original unchanged.
            var c = (SedZLJClass)base.Clone();
            c.Shears = new SedZLJShears
            {
                TauCritical = Shears.TauCritical,
                TauCriticalResusp = Shears.TauCriticalResusp,
            };
            return c;
        }

        protected override FluentValidation.IValidator GetValidator()
        {
            return new SedZLJClassValidator();
        }

        public class SedZLJShears
        {
            [JsonProperty("tau_critical")]
            public float TauCritical { get; set; }

            [JsonProperty("tau_critical_resusp")]
            public float TauCriticalResusp { get; set; }
        }
    }
}
