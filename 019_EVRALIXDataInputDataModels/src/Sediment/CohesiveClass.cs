using Newtonsoft.Json;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    /// <summary>
    /// Represents a single cohesive sediment class with erosion / deposition
    /// parameters.
    /// Corresponds to the .chh file — carries changeover columns
    /// (TAUR, TEXP, TAUD) in addition to the base fields.
    /// </summary>
    public class CohesiveClass : SedimentBase
    {
        /// <summary>
        /// Order fixes where the erosion and deposition blocks appear in the written JSON.
        /// </summary>
        [JsonProperty("erosion", Order = 6)]
        public CohesiveClassErosion ClassErosion { get; set; } = new();
        [JsonProperty("deposition", Order = 7)]
        public CohesiveDeposition Deposition { get; set; } = new();

        public CohesiveClass() { }

        public CohesiveClass(int id) : base(id) { }

        protected override SedimentBase CreateInstance() => new CohesiveClass();

        /// <summary>
        /// The cast relies on CreateInstance returning a CohesiveClass. The two records are copied
        /// with 'with { }' so the clone does not share them with this instance.
        /// </summary>
        public override object Clone()
        {
            var clone = (CohesiveClass)base.Clone();
            clone.ClassErosion = this.ClassErosion with { };
            clone.Deposition= this.Deposition with { };
            return clone;
        }

        protected override IValidator GetValidator() => new CohesiveClassValidator();
    }
}
