/*
 * Holds the settings of one of the two sediment models, read from and written to JSON by
 * Newtonsoft, with nested bed consolidation, armoring, cohesive and non-cohesive groups. The
 * "enabled" value is computed and not stored. It is true only when the other model, reported
 * through the injected IsSedZljActive delegate, is off and at least one of the cohesive or
 * non-cohesive groups is active. The owning object must assign that delegate, because its default
 * always answers false. The constructor fills every group, so none of them is null until replaced,
 * and Clone gives the copy new group instances.
 */
using EVRALIX.Data.InputDataModels.Restart;
using FluentValidation.Results;
using Newtonsoft.Json;


namespace EVRALIX.Data.InputDataModels.Sediment
{
    public class SedOrg
    {
        /// <summary>
        /// Builds a new SedOrgValidator on each call and returns its full result, so the caller
        /// decides how to report failures.
        /// </summary>
        public ValidationResult Validate()
        {
            var validator = new SedOrgValidator();
            return validator.Validate(this);
        }

        // -----  Properties  -------------------------------------------------------
        [JsonProperty("enabled")]
        public bool IsActive => !IsSedZljActive() && (Cohesives.IsActive || NonCohesives.IsActive);

        /// <summary>
        /// Signals if sedzlj is active.
        /// </summary>
        [JsonIgnore] internal Func<bool> IsSedZljActive { get; set; } = () => false;

        [JsonProperty("ISBEDSTR")]
        public int IsBedStr { get; set; }

        [JsonProperty("ISBSDIAM")]
        public int IsBsDiam { get; set; }

        [JsonProperty("ISBSDFUF")]
        public int IsBsDfuf { get; set; }

        [JsonProperty("COEFTSBL")]
        public double CoefTsBl { get; set; }

        [JsonProperty("VISMUDST")]
        public double VisMudSt { get; set; }

        [JsonProperty("ISBKERO")]
        public int IsBkEro { get; set; }

        [JsonProperty("bed_consolidation")]
        public BedConsolidation BedConsolidation { get; set; }

        [JsonProperty("armoring")]
        public Armoring Armoring { get; set; }

        [JsonProperty("cohesives")]
        public CohesiveControl Cohesives { get; set; }

        [JsonProperty("noncohesives")]
        public NonCohesiveControl NonCohesives { get; set; }

        /// <summary>
        /// Creating every sub-object here lets the IsActive getter and Clone read Cohesives and
        /// NonCohesives without null checks.
        /// </summary>
        public SedOrg()
        {
            BedConsolidation = new BedConsolidation();
            Armoring = new Armoring();
            Cohesives = new CohesiveControl();
            NonCohesives = new NonCohesiveControl();
        }

        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        public SedOrg Clone()
        {
            // Record members are copied with an empty with-expression and the control groups with
            // their own Clone. IsSedZljActive is not assigned here, so the copy answers false
            // until its owner rebinds the delegate, as Sediments.Clone does.
            return new SedOrg
            {
                IsBedStr = this.IsBedStr,
                IsBsDiam = this.IsBsDiam,
                IsBsDfuf = this.IsBsDfuf,
                CoefTsBl = this.CoefTsBl,
                VisMudSt = this.VisMudSt,
                IsBkEro = this.IsBkEro,

                // Cloned sub-objects
                BedConsolidation = this.BedConsolidation with { },
                Armoring = this.Armoring with { },
                Cohesives = this.Cohesives.Clone(),
                NonCohesives = this.NonCohesives.Clone()
            };
        }
    }


    /// <summary>
    /// Being a record, Armoring compares by value and can be copied with a with-expression, which
    /// SedOrg.Clone relies on.
    /// </summary>
    public record Armoring
    {
        [JsonProperty("ISNDAL")]
        public int IsNdAl { get; set; }

        [JsonProperty("IALTYP")]
        public int IAlTyp { get; set; }

        [JsonProperty("IALSTUP")]
        public int IAlStup { get; set; }

        [JsonProperty("ISEDEFF")]
        public int ISedEff { get; set; }

        [JsonProperty("HBEDAL")]
        public double HBedAl { get; set; }

        [JsonProperty("COEHEFF")]
        public double CoehEff { get; set; }

        [JsonProperty("COEHEFF2")]
        public double CoehEff2 { get; set; }
    }
}
