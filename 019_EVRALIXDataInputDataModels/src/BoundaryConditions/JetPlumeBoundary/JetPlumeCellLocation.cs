using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary
{
    /// <summary>
    /// This is a record, so two locations with the same column, row and layer compare equal.
    /// </summary>
    public record JetPlumeCellLocation
    {
        /// <summary>
        /// X axis grid index 
        /// </summary>
        [JsonProperty("column")]
        public int Column { get; set; }

        /// <summary>
        /// Y axis grid index
        /// </summary>
        [JsonProperty("row")]
        public int Row { get; set; }

        /// <summary>
        /// Z axis grid index
        /// </summary>
        [JsonProperty("layer")]
        public int Layer { get; set; }
    }
}
