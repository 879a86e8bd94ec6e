/*
 * A ShellfishExcretion validator with no rules, so every instance passes.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Shellfish;

public class ShellfishExcretionValidator : AbstractValidator<ShellfishExcretion>
{
}
