namespace EVRALIX.Data.InputDataModels.Stoichiometry
{
    /// <summary>
    /// Nitrogen split into four fractions. The defaults sum to 1 (0.15 + 0.25 + 0.3 + 0.3).
    /// </summary>
    public record class NitrogenComponents
    {
        /// <summary>
        ///     Refractory Particulate Organic Nitrogen
        /// </summary>        
        [Newtonsoft.Json.JsonProperty("RPON")]
        public float RPON { get; set; } = 0.15f;

        /// <summary>
        ///     Labile Particulate Organic Nitrogen
        /// </summary>
        [Newtonsoft.Json.JsonProperty("LPON")]
        public float LPON { get; set; } = 0.25f;

        /// <summary>
        ///     Dissolved Organic Nitrogen
        /// </summary>
        [Newtonsoft.Json.JsonProperty("DON")]
        public float DON { get; set; } = 0.3f;

        /// <summary>
        ///     Ammonia
        /// </summary>
        [Newtonsoft.Json.JsonProperty("NH4")]
        public float NH4 { get; set; } = 0.3f;

        /// <summary>
        /// Keeps the defaults. Newtonsoft uses this constructor, so keys missing from the JSON keep
        /// their default values.
        /// </summary>
        public NitrogenComponents()
        {

        }

        /// <summary>
        ///     Clears
        /// </summary>
        /// <param name="clear"></param>
        public NitrogenComponents(bool clear)
        {
            // Passing true gives all zeros, so Sum() returns 0 and the caller must set every
            // fraction.
            if (clear)
                this.Clear();
        }

        public void Clear()
        {
            this.LPON = 0.0f;
            this.RPON = 0.0f;
            this.DON = 0.0f;
            this.NH4 = 0.0f;
        }

        /// <summary>
        ///     Fraction Sum
        /// </summary>
        /// <returns></returns>
        public float Sum() => this.LPON + this.RPON + this.DON + this.NH4;
    }
}
