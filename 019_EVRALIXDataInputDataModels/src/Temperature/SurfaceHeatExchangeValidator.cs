/*
 * Provides the FluentValidation validator type for SurfaceHeatExchange settings.
 */
using EVRALIX.Data;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Temperature;
public class SurfaceHeatExchangeValidator : AbstractValidator<SurfaceHeatExchange>
{
    public SurfaceHeatExchangeValidator()
    {
    }
}
