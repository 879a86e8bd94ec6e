/*
 * Defines JSON-mapped records that hold default stoichiometric ratios, light-extinction
 * coefficients, and the splits of carbon and phosphorus into component pools. CarbonComponents and
 * PhosphorusComponents can be built zeroed or cleared later. Sum then gives the total of their
 * pools, so callers can compare the parts against a whole.
 */
using EVRALIX.Common;

namespace EVRALIX.Data.InputDataModels.Stoichiometry
{
    public record Stoichiometry_Zoo
    {
        public float nitrogen_to_carbon_ratio { get; set; } = (float)0.18;
        public float phosphorus_to_carbon_ratio { get; set; } = (float)0.011;
        public float silica_to_carbon_ratio { get; set; } = 0;
    }

    public record Stoichiometry
    {
        public float nitrogen_to_carbon_ratio { get; set; } = (float)0.2;
        /// <summary>
        /// The explicit JSON name matches the property name, so the key stays fixed even if the
        /// property is renamed.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("factor_to_modify_C_to_P_ratio")]
        public float factor_to_modify_C_to_P_ratio { get; set; } = 1;
        public float silica_to_carbon_ratio { get; set; } = 0;
    }

    public record LightExtinction
    {
        public float background { get; set; } = (float)0.45;
        public float TSS { get; set; } = (float)0.052;
        public float Chlorophyl_use_Riley { get; set; } = (float)0.031;
        public float Chlorophyl_ignor_Riley { get; set; } = 1;
        public float POC { get; set; } = 1;
        public float DOC { get; set; } = 0;
    }

    public record CarbonComponents
    {
        /// <summary>
        /// The defaults split carbon 0.25 + 0.5 + 0.25, so Sum on a new instance returns 1.
        /// </summary>
        public float RPOC { get; set; } = (float)0.25;
        public float LPOC { get; set; } = (float)0.5;
        public float DOC { get; set; } = (float)0.25;

        public CarbonComponents() { }

        /// <summary>
        /// Property initializers run before this body, so true zeroes the defaults and false keeps
        /// them.
        /// </summary>
        public CarbonComponents(bool clear)
        {
            if (clear)
            {
                Clear();
            }
        }

        public void Clear()
        {
            LPOC = 0;
            RPOC = 0;
            DOC = 0;
        }

        /// <summary>
        /// After Clear this returns 0.
        /// </summary>
        public Single Sum()
        {
            return LPOC + RPOC + DOC;
        }
    }

    public record PhosphorusComponents
    {
        /// <summary>
        /// The default fractions 0.1 + 0.2 + 0.5 + 0.2 add up to about 1; float rounding may make
        /// Sum differ slightly from exactly 1.
        /// </summary>
        public float RPOP { get; set; } = (float)0.1;
        public float LPOP { get; set; } = (float)0.2;
        public float DOP { get; set; } = (float)0.5;
        public float PO4 { get; set; } = (float)0.2;
        public PhosphorusComponents() { }

        /// <summary>
        /// As with CarbonComponents, true replaces the initializer defaults with zeros.
        /// </summary>
        public PhosphorusComponents(bool clear)
        {
            if (clear)
            {
                Clear();
            }
        }

        public void Clear()
        {
            LPOP = 0;
            RPOP = 0;
            DOP = 0;
            PO4 = 0;
        }

        public Single Sum()
        {
            return LPOP + RPOP + DOP + PO4;
        }
    }
}
