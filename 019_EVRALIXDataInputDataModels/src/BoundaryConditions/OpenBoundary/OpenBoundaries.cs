/*
 * Collects the open-boundary configuration: time-series and harmonic counts, an elevation offset,
 * a forcing type, harmonic constituents and the OpenBoundaryGroup list. NumGroups and CellCount
 * are computed from Groups on every read and treat a null list as empty. NumHarmonicConstituents,
 * by contrast, is stored separately from Constituents. Clone deep-copies the harmonic series,
 * constituents and groups, so the copy shares no lists with the source.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using FluentValidation;
using EVRALIX.Common.Enums;
using EVRALIX.Common;
using System;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary
{
    public class OpenBoundaries
    {
        /// <summary>
        /// Computed from Groups on every read, so it cannot drift from the list. It is 0 when
        /// Groups is null.
        /// </summary>
        [JsonProperty("number_of_groups", Order = 1)]
        public int NumGroups => Groups?.Count ?? 0;

        [JsonProperty("number_of_time_series", Order = 2)]
        public int NumberOfTimeSeries;

        [JsonProperty("elevation_offset", Order = 2)]
        public double ElevationOffset;

        /// <summary>
        /// Set independently of Constituents.Count; nothing here keeps the two equal.
        /// </summary>
        [JsonProperty("number_of_harmonic_constituents", Order = 3)]
        public int NumHarmonicConstituents { get; set; }

        [JsonProperty("harmonic_series", Order = 4)]
        public HarmonicSeriesInfo HarmonicSeries { get; set; } = new HarmonicSeriesInfo();

        [JsonProperty("forcing_type", Order = 5)]
        public int ForcingType;

        [JsonProperty("harmonic_constituents", Order = 6)]
        public List<HarmonicConstituent> Constituents { get; set; } = new List<HarmonicConstituent>();

        [JsonProperty("groups", Order = 7)]
        public List<OpenBoundaryGroup> Groups { get; set; } = new List<OpenBoundaryGroup>();

        public OpenBoundaries() { }

        /// <summary>
        /// Sums CellCount over the groups whose Face matches. For example, two groups on face F
        /// with 3 and 2 cells, plus one group on another face with 4 cells, give CellCount(F) = 5.
        /// </summary>
        public int CellCount(FaceType face) => Groups?
          .Where(g => g.Face == face)
          .Sum(g => g.CellCount) ?? 0;

        /// <summary>Rewrite each group's Face in place using <paramref name="mapping"/>. No-op when
        /// Groups is null.</summary>
        public void RemapFaces(Func<FaceType, FaceType> mapping)
        {
            if (Groups == null) return;
            // mapping is called once per group, in list order, so it must accept every FaceType
            // value the groups hold.
            foreach (var group in Groups) group.Face = mapping(group.Face);
        }

        public OpenBoundaries Clone()
        {
            // A null HarmonicSeries stays null in the copy, while null Constituents or Groups
            // become empty lists. Each constituent's Clone returns object and is cast back.
            var result = new OpenBoundaries
            {
                NumberOfTimeSeries = this.NumberOfTimeSeries,
                ElevationOffset = this.ElevationOffset,
                NumHarmonicConstituents = this.NumHarmonicConstituents,
                HarmonicSeries = this.HarmonicSeries?.Clone(),
                ForcingType = this.ForcingType,
                Constituents = this.Constituents?.Select(c => (HarmonicConstituent)c.Clone()).ToList()
                              ?? new List<HarmonicConstituent>(),
                Groups = this.Groups?.Select(g => g.Clone()).ToList() ?? new List<OpenBoundaryGroup>()
            };
            return result;
        }

        public bool Validate()
        {
            var validator = new OpenBoundariesValidator();
            var result = validator.Validate(this);
            if (!result.IsValid)
            {
                foreach (var failure in result.Errors)
                {
                    Console.WriteLine($"{nameof(OpenBoundaries)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return result.IsValid;
        }
    }
    /// <summary>
    /// No rules are defined, so Validate returns true.
    /// </summary>
    public class OpenBoundariesValidator : AbstractValidator<OpenBoundaries>
    {
        public OpenBoundariesValidator() { }
    }
}
