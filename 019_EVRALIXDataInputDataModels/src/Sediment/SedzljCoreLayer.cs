/*
 * Describes one layer of a sediment core: its thickness, critical shear, densities, size
 * distribution and erosion data.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EVRALIX.Data.InputDataModels.Sediment;
public record SedzljCoreLayer
{
  [JsonProperty("thickness")]
  public double Thickness { get; set; }
  [JsonProperty("tau_critical")]
  public double TauCritical { get; set; }
  [JsonProperty("dry_density")]
  public double DryDensity { get; set; }
  /// <summary>
  /// JsonIgnore takes precedence over JsonProperty, so wet_density is not read or written.
  /// </summary>
  [JsonIgnore]
  [JsonProperty("wet_density")]
  public double WetDensity { get; set; }
  [JsonProperty("size_distribution")]
  [JsonConverter(typeof(Converters.InlineArrayJsonConverter))]
  public List<double> SizeDistribution { get; set; }
  [JsonProperty("erosion_rates")]
  public SedzljCoreErosion ErosionRates { get; set; }

  public SedzljCoreLayer()
  {
        SizeDistribution = new List<double>();
        // Gives the layer a non-null erosion object that carries its constructor defaults.
        ErosionRates = new SedzljCoreErosion();
  }
}
