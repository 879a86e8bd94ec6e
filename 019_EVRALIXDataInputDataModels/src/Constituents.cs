using Newtonsoft.Json;
using System.Linq;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.Shellfish;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.ParticleTracking;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.Extensions;

namespace EVRALIX.Data.InputDataModels;

public class Constituents
{
    [JsonProperty("global_transport", Order = 1)]
    public GlobalTransport GlobalTransport { get; set; } = new();

    [JsonProperty("salinity", Order = 2)]
    public Salinity Salinity { get; set; } = new();

    [JsonProperty("temperature", Order = 3)]
    public Temperature.Temperature Temperature { get; set; } = new();

    [JsonProperty("tracers", Order = 4)]
    public Tracers.Tracer Tracer { get; set; } = new();

    [JsonProperty("shellfish", Order = 5)]
    public EVRALIX.Data.InputDataModels.Shellfish.Shellfish Shellfish { get; set; } = new();

    [JsonProperty("chemfate", Order = 6)]
    public EVRALIX.Data.InputDataModels.ChemFate.ChemicalFate ChemicalFate { get; set; } = new();

    [JsonProperty("sediments", Order = 7)]
    public EVRALIX.Data.InputDataModels.Sediment.Sediments Sediments { get; set; } = new();

    [JsonProperty("eutrophication", Order = 8)]
    public EVRALIX.Data.InputDataModels.WaterQuality.Eutrophication Eutrophication { get; set; } = new();

    [JsonProperty("particle_tracking", Order = 9)]
    public EVRALIX.Data.InputDataModels.ParticleTracking.ParticleTracking ParticleTracking { get; set; } = new();

    [JsonProperty("volatilization", Order = 10)]
    public VolatilizationSettings Volatilization { get; set; } = new();

    /// <summary>
    /// Validates all Constituents classes.
    /// </summary>
    public bool Validate()
    {
        // The non-short-circuit &= runs every validator even after a failure, so all failures are
        // logged.
        var isValid = true;

        // Null sections are skipped and count as valid. GlobalTransport, ParticleTracking and
        // Volatilization are never validated here.
        if (Salinity != null)
        {
            isValid &= Salinity.Validate();
        }

        if (Temperature != null)
        {
            isValid &= Temperature.Validate();
        }

        if (Tracer != null)
        {
            isValid &= Tracer.Validate();
        }

        if (Shellfish != null)
        {
            isValid &= Shellfish.Validate();
        }

        if (ChemicalFate != null)
        {
            isValid &= ChemicalFate.Validate();
        }

        if (Sediments != null)
        {
            isValid &= Sediments.Validate();
        }

        if (Eutrophication != null)
        {
            isValid &= Eutrophication.Validate();
        }

        return isValid;
    }

    /// <summary>
    /// Creates a copy of all constituents; record-typed settings are copied via ` with {}`.
    /// </summary>
    public Constituents Clone()
    {
        // "with { }" gives shallow record copies, so nested references in GlobalTransport and
        // Volatilization stay shared with the source. Tracer.Clone returns object, hence the cast.
        return new Constituents
        {
            GlobalTransport = GlobalTransport != null ? GlobalTransport with { } : null,
            Salinity         = Salinity?.Clone(),
            Temperature      = Temperature?.Clone(),
            Tracer           = Tracer != null ? (EVRALIX.Data.InputDataModels.Tracers.Tracer)Tracer.Clone() : null,
            Shellfish        = Shellfish?.Clone(),
            ChemicalFate     = ChemicalFate?.DeepClone(),
            Sediments        = Sediments?.Clone(),
            Eutrophication   = Eutrophication?.Clone(),
            ParticleTracking = ParticleTracking?.Clone(),
            Volatilization   = Volatilization != null ? Volatilization with { } : null,
        };
    }

    /// <summary>
    /// Updates VT switch based on temperature and volatilization/temp decay settings.
    /// Logic:
    /// - If Computed Temperature is On: VT_Switch = 0
    /// - If Computed Temperature is Off: VT_Switch = 1
    /// But:
    /// - If Volatilization is on and Computed Temperature is Off, leave VT_Switch unchanged
    /// - If temp decay classes other than 0 and Computed Temperature is Off, leave VT_Switch unchanged
    /// </summary>
    public void UpdateVolatilizationTemperatureOption()
    {
        // Without both sections this is a no-op.
        if (Volatilization == null || Temperature == null)
            return;

        // If temperature is on, set to 0 (use computed temperature)
        if (Temperature.IsActive)
        {
            // Active temperature wins over any volatilization or decay settings.
            Volatilization.TemperatureOption = 0;
        }
        else
        {
            // Temperature is off - check whether volatilization or temp decay is enabled
            bool isVolatilizationOn = IsVolatilizationOrTempDecayActive();

            // When temperature is off and volatilization or decay is active, the existing option
            // is kept as read or set earlier.
            if (!isVolatilizationOn)
            {
                // Volatilization is off and temperature is off, so VT_Switch = 1
                Volatilization.TemperatureOption = 1;
            }
        }
    }

    /// <summary>
    /// Checks if volatilization or temperature decay is active in any constituent.
    /// </summary>
    private bool IsVolatilizationOrTempDecayActive()
    {
        // Check ChemicalFate classes for volatilization
        bool hasChemFateVolatilization = ChemicalFate?.IsActive == true &&
                                         ChemicalFate.Classes?.Any(c => c.Volatilization.IsActive) == true;

        // Check Tracer classes for volatilization or temperature decay (non-default coefficient with non-zero decay)
        bool hasTracerVolatilization = Tracer?.IsActive == true &&
                                       Tracer.Classes?.Any(c =>
                                           c.Volatil.IsActive ||
                                           (c.TemperatureAdjustmentCoefficient != 1.0f &&
                                            (c.ZeroOrderDecayRate != 0.0f || c.FirstOrderDecayRate != 0.0f))) == true;

        return hasChemFateVolatilization || hasTracerVolatilization;
    }
}
