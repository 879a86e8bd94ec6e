/*
 * Holds 25 integer NetCDF output settings, each under its own JSON key, and converts them to and
 * from a positional int array. FromFlags reads indices 0 to 24 into a new record, and ApplyToFlags
 * writes the same properties back to the same indices, so the two are inverses over the first 25
 * slots. Both throw ArgumentException for a null array or one shorter than 25 elements. Elements
 * past index 24 are ignored on read and left untouched on write.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Linkages;

public record NetcdfParams
{
    [JsonProperty("grid")]
    public int Grid { get; set; }

    [JsonProperty("bed_shear")]
    public int BedShear { get; set; }

    [JsonProperty("wave")]
    public int Wave { get; set; }

    [JsonProperty("wind")]
    public int Wind { get; set; }

    [JsonProperty("pressure")]
    public int Pressure { get; set; }

    [JsonProperty("rainfall")]
    public int Rainfall { get; set; }

    [JsonProperty("evaporation")]
    public int Evaporation { get; set; }

    [JsonProperty("groundwater")]
    public int Groundwater { get; set; }

    [JsonProperty("hyd_struct")]
    public int HydStruct { get; set; }

    [JsonProperty("withdraw_return")]
    public int WithdrawReturn { get; set; }

    [JsonProperty("jet_plume")]
    public int JetPlume { get; set; }

    [JsonProperty("lpt")]
    public int Lpt { get; set; }

    [JsonProperty("wc_temperature")]
    public int WcTemperature { get; set; }

    [JsonProperty("bed_temperature")]
    public int BedTemperature { get; set; }

    [JsonProperty("ice")]
    public int Ice { get; set; }

    [JsonProperty("salinity")]
    public int Salinity { get; set; }

    /// <summary>
    /// The JSON key here is "tracers", not "generic", so serialized data uses that name for the
    /// Generic property.
    /// </summary>
    [JsonProperty("tracers")]
    public int Generic { get; set; }

    [JsonProperty("cohesive_sed")]
    public int CohesiveSed { get; set; }

    [JsonProperty("noncohesive_sed")]
    public int NoncohesiveSed { get; set; }

    [JsonProperty("bed_elevation")]
    public int BedElevation { get; set; }

    [JsonProperty("bed_cohesive_sed")]
    public int BedCohesiveSed { get; set; }

    [JsonProperty("bed_noncohesive_sed")]
    public int BedNoncohesiveSed { get; set; }

    [JsonProperty("bed_loads")]
    public int BedLoads { get; set; }

    [JsonProperty("wc_chemfate")]
    public int WcChemfate { get; set; }

    [JsonProperty("bed_chemfate")]
    public int BedChemfate { get; set; }

    /// <summary>
    /// Each index maps to one property in declaration order. For example, flags[16] = 3 gives
    /// Generic = 3, and flags[0] = 1 gives Grid = 1.
    /// </summary>
    public static NetcdfParams FromFlags(int[] flags)
    {
        // The length check runs before any index is read, so a short array fails with
        // ArgumentException instead of IndexOutOfRangeException.
        if (flags == null || flags.Length < 25)
        {
            throw new ArgumentException("Flags must have at least 25 elements.");
        }

        return new NetcdfParams
        {
            Grid = flags[0],
            BedShear = flags[1],
            Wave = flags[2],
            Wind = flags[3],
            Pressure = flags[4],
            Rainfall = flags[5],
            Evaporation = flags[6],
            Groundwater = flags[7],
            HydStruct = flags[8],
            WithdrawReturn = flags[9],
            JetPlume = flags[10],
            Lpt = flags[11],
            WcTemperature = flags[12],
            BedTemperature = flags[13],
            Ice = flags[14],
            Salinity = flags[15],
            Generic = flags[16],
            CohesiveSed = flags[17],
            NoncohesiveSed = flags[18],
            BedElevation = flags[19],
            BedCohesiveSed = flags[20],
            BedNoncohesiveSed = flags[21],
            BedLoads = flags[22],
            WcChemfate = flags[23],
            BedChemfate = flags[24],
        };
    }

    /// <summary>
    /// Writes into the caller's array in place rather than returning a new one. After ApplyToFlags
    /// on FromFlags(a), slots 0 to 24 of the target hold a's first 25 values.
    /// </summary>
    public void ApplyToFlags(int[] flags)
    {
        // Validating before the first write means a rejected array is left wholly unchanged rather
        // than partly overwritten.
        if (flags == null || flags.Length < 25)
        {
            throw new ArgumentException("Flags must have at least 25 elements.");
        }

        flags[0] = Grid;
        flags[1] = BedShear;
        flags[2] = Wave;
        flags[3] = Wind;
        flags[4] = Pressure;
        flags[5] = Rainfall;
        flags[6] = Evaporation;
        flags[7] = Groundwater;
        flags[8] = HydStruct;
        flags[9] = WithdrawReturn;
        flags[10] = JetPlume;
        flags[11] = Lpt;
        flags[12] = WcTemperature;
        flags[13] = BedTemperature;
        flags[14] = Ice;
        flags[15] = Salinity;
        flags[16] = Generic;
        flags[17] = CohesiveSed;
        flags[18] = NoncohesiveSed;
        flags[19] = BedElevation;
        flags[20] = BedCohesiveSed;
        flags[21] = BedNoncohesiveSed;
        flags[22] = BedLoads;
        flags[23] = WcChemfate;
        flags[24] = BedChemfate;
    }
}
