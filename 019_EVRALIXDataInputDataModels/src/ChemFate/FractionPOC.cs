using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using EVRALIX.Data.Components;
using EVRALIX.Data.Converters;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.ChemFate
{
    /// <summary>
    /// Configuration for a single partitioning focus phase (POC or FPOC, on water and bed).
    /// </summary>
    public class FractionPOC : InitialConditionsBase
    {
        /// <summary>
        /// Not written to JSON directly; Representation, Mode and ValueSource are saved together
        /// through the single flag encoded below.
        /// </summary>
        [JsonIgnore]
        public PocRepresentation Representation { get; protected set; }

        [JsonIgnore]
        public PocValueSource ValueSource { get; protected set; }

        // Encoding of (Representation × Mode × ValueSource):
        //    0 → POC  + Constant                              (any value source)
        //    1 → POC  + Spatial                               (any value source)
        //    n → POC  + any other mode (the mode's own value)
        //    2 → FPOC + Constant + UserSpecified
        //    3 → FPOC + Spatial  + UserSpecified
        //    4 → FPOC + DerivedFromSediment                   (any mode)
        protected override int EncodeFlag()
        {
            // Arm order matters: the two specific POC arms must come before the catch-all POC arm,
            // which stores the mode's own integer. FPOC with a sediment-derived value source
            // becomes 4 whatever its mode.
            return (Representation, Mode, ValueSource) switch
            {
                // Uniform → POC.
                (PocRepresentation.Poc, InitialConditionMode.Constant, _) => 0,
                // Spatial → POC.
                (PocRepresentation.Poc, InitialConditionMode.Spatial, _) => 1,
                // Any other POC mode keeps its own value.
                (PocRepresentation.Poc, var mode, _) => (int)mode,
                // Uniform → FPOC (user-supplied fractions).
                (PocRepresentation.Fpoc, InitialConditionMode.Constant, PocValueSource.UserSpecified) => 2,
                // Spatial → FPOC.
                (PocRepresentation.Fpoc, InitialConditionMode.Spatial, PocValueSource.UserSpecified) => 3,
                // FPOC with sediment-derived partition.
                (PocRepresentation.Fpoc, _, PocValueSource.DerivedFromSediment) => 4,
                _ => throw new InvalidOperationException($"Unreachable POC state: {Representation}/{Mode}/{ValueSource}")
            };
        }

        /// <summary>
        /// Flag 4 always decodes to Constant mode, so an FPOC record with a sediment-derived source
        /// reads back as Constant. Any flag outside 0–4 becomes POC with that number cast to the
        /// mode, with no range check.
        /// </summary>
        protected override void DecodeFlag(int flag)
        {
            (Representation, Mode, ValueSource) = flag switch
            {
                0 => (PocRepresentation.Poc, InitialConditionMode.Constant, PocValueSource.UserSpecified),
                1 => (PocRepresentation.Poc, InitialConditionMode.Spatial, PocValueSource.UserSpecified),
                2 => (PocRepresentation.Fpoc, InitialConditionMode.Constant, PocValueSource.UserSpecified),
                3 => (PocRepresentation.Fpoc, InitialConditionMode.Spatial, PocValueSource.UserSpecified),
                4 => (PocRepresentation.Fpoc, InitialConditionMode.Constant, PocValueSource.DerivedFromSediment),
                // Any other flag is plain POC with the flag as its mode.
                _ => (PocRepresentation.Poc, (InitialConditionMode)flag, PocValueSource.UserSpecified),
            };
        }

        /// <summary>
        /// POC records use the base class rule; all other representations resolve
        /// to a constant data source.
        /// </summary>
        protected override DataSource ResolveDataSource() => Representation switch
        {
            PocRepresentation.Poc => base.ResolveDataSource(),
            _ => DataSource.Constant
        };

        /// <summary>
        /// Only the POC representation owns grid data.
        /// </summary>
        protected override bool OwnsGridData => Representation == PocRepresentation.Poc;

        /// <summary>
        /// Per-class fractional distribution.
        /// </summary>
        [JsonProperty("fpoc_fraction", Order = 3)]
        [JsonConverter(typeof(InlineArrayJsonConverter))]
        public List<double> Fraction { get; set; } = [];

        protected override InitialConditionsBase CreateInstance() => new FractionPOC();

        /// <summary>
        /// Clones the record, including a copy of <see cref="Fraction"/>.
        /// </summary>
        public override object Clone()
        {
            // Give the clone its own list so resizing or editing one copy's fractions leaves the
            // other's unchanged.
            var clone = (FractionPOC)base.Clone();
            clone.Fraction = [.. Fraction];
            return clone;
        }

        /// <summary>
        /// Resize the Fraction array to contain <paramref name="numClasses"/> entries.
        /// </summary>
        /// <param name="numClasses">Target number of size-class carriers.</param>
        public void Resize(int numClasses)
        {
            // Zero or negative counts leave the list as it is.
            if (numClasses <= 0)
                return;

            // Existing entries are kept, new classes start at 0, and surplus classes are dropped
            // from the end. For example, [0.2, 0.8] resized to 3 gives [0.2, 0.8, 0], and resized
            // to 1 gives [0.2].
            while (Fraction.Count < numClasses)
                Fraction.Add(0);

            if (Fraction.Count > numClasses)
                Fraction.RemoveRange(numClasses, Fraction.Count - numClasses);
        }
    }

    public class FractionPOCValidator : AbstractValidator<FractionPOC>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FractionPOCValidator"/> class.
        /// </summary>
        public FractionPOCValidator()
        {
        }
    }
}
