/*
 * Defines the FluentValidation rules for any boundary group. The name is required and may be at
 * most 100 characters. Eight series keys must each hold an index from 0 to 10000 inclusive.
 * BaseBoundaryGroup.Validate creates a new instance of this validator on every call.
 */
using EVRALIX.Common.Enums;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions;

internal class BoundaryGroupValidator : AbstractValidator<IBaseBoundaryGroup>
{
    public BoundaryGroupValidator()
    {
        // NotEmpty rejects null, empty and whitespace-only names, so Length's lower bound of 0
        // never decides anything. A name of 101 characters fails with the second message.
        RuleFor(x => x.Name).NotEmpty().WithMessage("Name is required.").Length(0, 100)
            .WithMessage("Name must be 100 characters or less.");

        // Each rule reads the dictionary through the indexer, so the group's SeriesIndices must
        // contain the key. Values 0 and 10000 pass, while -1 and 10001 fail.
        RuleFor(x => x.SeriesIndices[SeriesKey.Salinity])
            .InclusiveBetween(0, 10000)
            .WithName("Salinity boundary data series");
        RuleFor(x => x.SeriesIndices[SeriesKey.Temperature])
            .InclusiveBetween(0, 10000)
            .WithName("Temperature boundary data series");

        RuleFor(x => x.SeriesIndices[SeriesKey.Tracer])
            .InclusiveBetween(0, 10000)
            .WithName("Tracer boundary data series");
        RuleFor(x => x.SeriesIndices[SeriesKey.Shellfish])
            .InclusiveBetween(0, 10000)
            .WithName("Shellfish boundary data series");
        RuleFor(x => x.SeriesIndices[SeriesKey.Toxic])
            .InclusiveBetween(0, 10000)
            .WithName("Toxics boundary data series");

        RuleFor(x => x.SeriesIndices[SeriesKey.Cohesive])
            .InclusiveBetween(0, 10000)
            .WithName("Cohesive sediment boundary data series");
        RuleFor(x => x.SeriesIndices[SeriesKey.NonCohesive])
            .InclusiveBetween(0, 10000)
            .WithName("NonCohesive sediment boundary data series");

        RuleFor(x => x.SeriesIndices[SeriesKey.Eutrophication])
            .InclusiveBetween(0, 10000)
            .WithName("Eutrophication boundary data series");
    }
}
