/*
 * Collects the jet/plume boundary groups on top of the generic Boundary base, which is built with
 * BoundaryType.JetPlume. The group count is written to JSON from Groups.Count and, having no
 * setter, is not read back. NumberOfTimeSeries is kept in memory only.
 */
using System;
using System.Linq;
using EVRALIX.Common.Enums;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary
{
    public class JetPlumeBoundaries : Boundary<JetPlumeBoundaryGroup>
    {
        /// <summary>
        /// Number of jet/plume groups
        /// </summary>
        [JsonProperty("number_of_groups", Order = 1)]
        public int NumGroups => Groups.Count;

        [JsonIgnore]
        public override int NumberOfTimeSeries { get; set; }

        public JetPlumeBoundaries() : base(BoundaryType.JetPlume)
        {

        }

        /// <summary>
        /// Copies the time-series count, then clones each group through JetPlumeBoundaryGroup.Clone
        /// so that no group is shared. A null Groups stays null.
        /// </summary>
        public JetPlumeBoundaries Clone()
        {
            JetPlumeBoundaries jetPlumeBcs = new JetPlumeBoundaries { NumberOfTimeSeries = NumberOfTimeSeries };
            jetPlumeBcs.Groups = Groups?.Select(g => g.Clone()).ToList();
            
            return jetPlumeBcs;
        }

        public bool Validate()
        {
            JetPlumeBoundariesValidator validator = new JetPlumeBoundariesValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(JetPlumeBoundaries)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
