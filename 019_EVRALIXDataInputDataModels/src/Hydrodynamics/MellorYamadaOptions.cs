using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

/// <summary>
/// Scheme selectors are plain integers with no range check here. A missing key keeps the default,
/// so stability_function falls back to 2 and qq_stability to 0.
/// </summary>
public record MellorYamadaOptions
{
    ///<summary>
    ///Stability function type: 1 is Eq's 15-16 from NASA TR-10 (Kantha and Clayson, 1994 GRL); 2 is Eq's 20-23 of Galperin et al. 1988 JAS (G88); 3 is Eq's 15-16 NASA TR-1 (2001), 4 is Canuto et al. 2001 option A, 5 uses Canuto et al (2001) option B and 6 uses stability functions from Cheng et al. (2002).
    ///</summary>
    [JsonProperty("stability_function")] public int StabilityFunction { get; set; } = 2;
    ///<summary>
    /// qq in the stability function is equal to 2 * TKE, and Cmu0 in stability function has to be calculated based on Eq. 22b in Galperin et al 1988, JAS. The default is not to use Eq. 22b in Galperin et al 1988, but 1 can be selected to do so.
    ///</summary>
    [JsonProperty("qq_stability")] public int QqStability { get; set; }
    ///<summary>
    /// Filter clipping for Avo and Avb.
    ///</summary>
    [JsonProperty("filter_avo_avb")] public int FilterAvoAvb { get; set; } = 2;
    ///<summary>
    /// Length scale limitation ([p.181][Burchard_1995_PhD]).
    ///</summary>
    [JsonProperty("length_scale_limit")] public int LengthScaleLimit { get; set; } = 2;
    ///<summary>
    /// Wall proximity function ([Kantha & Clayson, 1994][], [Mellor, 2002][])
    ///</summary>
    [JsonProperty("wall_proximity")] public int WallProximity { get; set; } = 2;
    /// <summary>
    /// Created up front so Constants is non-null when the constants key is absent; an explicit null
    /// in the JSON still replaces it.
    /// </summary>
    [JsonProperty("constants")] public TurbulenceConstants Constants { get; set; } = new TurbulenceConstants();
}
