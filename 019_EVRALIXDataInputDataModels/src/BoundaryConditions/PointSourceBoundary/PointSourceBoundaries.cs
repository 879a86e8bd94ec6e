/*
 * Represents the point-source boundary set as a Boundary<PointSourceBoundaryGroup> tagged
 * BoundaryType.PointSource. It exposes its group count for JSON and provides Clone and a Validate
 * that reports failures to the console.
 */
using Newtonsoft.Json;
using FluentValidation;
using EVRALIX.Common.Enums;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary
{
    public class PointSources : Boundary<PointSourceBoundaryGroup>
    {
        [JsonProperty("number_of_groups", Order = 1)]
        public int NumGroups => Groups.Count;

        public PointSources() : base(BoundaryType.PointSource){}

        public PointSources Clone()
        {
            // Only NumberOfTimeSeries and Groups are copied onto a fresh instance. Each group is
            // cloned, and a null Groups list stays null.
            return new PointSources()
            {
                NumberOfTimeSeries = NumberOfTimeSeries,
                Groups = Groups?.Select(g => g.Clone()).ToList(),
            };
        }

        public bool Validate()
        {
            var validator = new PointSourcesValidator();
            var result = validator.Validate(this);
            if (!result.IsValid)
            {
                foreach (var failure in result.Errors)
                {
                    Console.WriteLine($"{nameof(PointSources)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return result.IsValid;
        }
    }
    public class PointSourcesValidator : AbstractValidator<PointSources>
    {
        public PointSourcesValidator()
        {
        }
    }
}
