using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.ChemFate
{
    /// <summary>
    /// Carbon partition selection (ISTOC scheme) paired with a sediment-based and an
    /// organic-carbon-based <see cref="Partition"/>. Copies of this record get their own
    /// copies of both partitions.
    /// </summary>
    public record Partitioning
    {
        /// <summary>Carbon partition scheme selector.</summary>
        [JsonProperty("ISTOC")]
        public int ISTOC { get; set; } = 0;

        /// <summary>Sediment-based partition.</summary>
        [JsonProperty("sediment_based")]
        public Partition SedimentBased { get; set; } = new();

        /// <summary>Organic-carbon-based partition.</summary>
        [JsonProperty("organic_carbon_based")]
        public Partition OrganicCarbonBased { get; set; } = new();

        public Partitioning()
        {
        }

        /// <summary>
        /// A record's `with` expression calls this copy constructor, so a copy gets its own
        /// Partition objects instead of sharing the original's.
        /// </summary>
        protected Partitioning(Partitioning original)
        {
            ISTOC = original.ISTOC;
            // `with { }` makes a new Partition carrying the same values.
            SedimentBased = original.SedimentBased with { };
            OrganicCarbonBased = original.OrganicCarbonBased with { };
        }
    }
}
