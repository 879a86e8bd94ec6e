using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels.Restart;

namespace EVRALIX.Data.Components
{
    /// <summary>
    /// The control data of a transported constituent (card C6: transport on/off, option,
    /// anti-diffusion, flux corrector, restart flags) and its time series count.
    /// </summary>
    public interface IConstituentControl
    {
        bool IsActive { get; set; }
        int TransportOption { get; set; }
        int AntiDiffusion { get; set; }
        int FluxCorrector { get; set; }
        RestartOptions Restart { get; set; }
        int NumberOfTimeSeries { get; set; }
    }

    /// <summary>
    /// Control data that also holds the constituent's classes.
    /// </summary>
    public interface IConstituentControl<T> : IConstituentControl where T : IConstituentClass, ICloneable
    {
        EntityRepository<T> Classes { get; set; }
    }
}
