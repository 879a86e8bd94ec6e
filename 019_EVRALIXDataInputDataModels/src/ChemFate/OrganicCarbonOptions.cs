using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.ChemFate
{
    /// <summary>
    /// Groups the four organic carbon initial-condition settings (DOC / POC on water
    /// and bed) and the spatially-varying FPOC fractions for water and bed.
    /// </summary>
    public record OrganicCarbonOptions
    {
        [JsonProperty("doc_water", Order = 1)]
        public InitialConditionsBase DocWater { get; set; } = new();

        [JsonProperty("poc_water", Order = 2)]
        public FractionPOC PocWater { get; set; } = new();

        [JsonProperty("doc_bed", Order = 3)]
        public InitialConditionsBase DocBed { get; set; } = new();

        [JsonProperty("poc_bed", Order = 4)]
        public FractionPOC PocBed { get; set; } = new();

        /// <summary>
        /// Spatial FPOC fractions for the water focus phase.
        /// </summary>
        [JsonIgnore]
        public SpatialFractionPOC SpatialFractionalPOCWater { get; set; } = new();

        /// <summary>
        /// Spatial FPOC fractions for the bed focus phase.
        /// </summary>
        [JsonIgnore]
        public SpatialFractionPOC SpatialFractionalPOCBed { get; set; } = new();

        /// <summary>
        /// `with` alone copies member references, so each member is replaced by its own clone. This
        /// includes the two spatial fraction sets, which are not saved to JSON. The copy then
        /// shares no settings objects with this one.
        /// </summary>
        public OrganicCarbonOptions DeepClone() => this with
        {
            DocWater = (InitialConditionsBase)DocWater.Clone(),
            PocWater = (FractionPOC)PocWater.Clone(),
            DocBed = (InitialConditionsBase)DocBed.Clone(),
            PocBed = (FractionPOC)PocBed.Clone(),
            SpatialFractionalPOCWater = (SpatialFractionPOC)SpatialFractionalPOCWater.Clone(),
            SpatialFractionalPOCBed = (SpatialFractionPOC)SpatialFractionalPOCBed.Clone(),
        };
    }
}
