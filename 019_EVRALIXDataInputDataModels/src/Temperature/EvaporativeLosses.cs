using Newtonsoft.Json;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Temperature
{
    /// <summary>
    /// Defines settings used to compute heat loss due to evaporation.
    /// </summary>
    public record EvaporativeLosses
    {
        /// <summary>
        /// Wind function option.
        /// </summary>
        [JsonProperty("option")]
        public int Option { get; set; }

        /// <summary>
        /// Wind function coefficient A (used only if option = 1).
        /// Mapped to WINDFA.
        /// </summary>
        [JsonProperty("WINDFA")]
        public double WINDFA { get; set; }

        /// <summary>
        /// Wind function coefficient B (used only if option = 1).
        /// Mapped to WINDFB.
        /// </summary>
        [JsonProperty("WINDFB")]
        public double WINDFB { get; set; }

        /// <summary>
        /// Wind function coefficient C (used only if option = 1).
        /// Mapped to WINDFC.
        /// </summary>
        [JsonProperty("WINDFC")]
        public double WINDFC { get; set; }
    }
}
