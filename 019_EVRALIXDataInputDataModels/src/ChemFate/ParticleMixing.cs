using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.ChemFate
{
    /// <summary>
    /// Bioturbation (particle-mixing) configuration for one focus phase. The
    /// <see cref="InitialConditionFlag"/> selects the initial-condition mode and
    /// <see cref="Option"/> selects the simulation option independently.
    /// </summary>
    public record ParticleMixing
    {
        /// <summary>
        /// Initial-condition flag.
        /// </summary>
        [JsonProperty("flag", Order = 1)]
        public int InitialConditionFlag { get; set; }

        /// <summary>
        /// Simulation option.
        /// </summary>
        [JsonProperty("option", Order = 2)]
        public int Option { get; set; }

        /// <summary>Particle-mixing rate.</summary>
        [JsonProperty("rate", Order = 3)]
        public double Rate { get; set; } = 0.0;

        /// <summary>Particle-mixing depth.</summary>
        [JsonProperty("depth", Order = 4)]
        public double Depth { get; set; } = 0.0;
    }
}
