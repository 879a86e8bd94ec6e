using System.ComponentModel;

namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// Notset is 0, so a default-initialized field is unset. Members without a Description have no
    /// display text attribute. There is no value 11 gap; values run from 0 to 23 without skips.
    /// Several names are shared with ConstituentType but carry different numbers.
    /// </summary>
    public enum DataSeriesType
    {
        [Description("Not Set")]
        Notset = 0,
        [Description("Flow")]
        Flow = 1,
        [Description("Water Level")]
        Level = 2,
        [Description("Water Temperature")]
        Temp = 3,
        [Description("Salinity")]
        Salinity = 4,
        [Description("Dye")]
        Dye = 5,
        [Description("Shell Fish")]
        SFL = 6,
        [Description("Cohesive")]
        Cohesive = 7,
        [Description("Non-Cohesive")]
        NonCohesive = 8,
        [Description("Water Quality")]
        WaterQuality = 9,
        [Description("Toxics")]
        Toxics = 10,
        [Description("Withdraw Return")]
        WithdrawReturn = 11,
        [Description("Wind")]
        Wind = 12,
        [Description("Atmospheric")]
        Atmospheric = 13,
        [Description("Ice")]
        Ice = 14,
        Vegetation = 15,
        Structure = 16,
        [Description("Ground Water")]
        GroundWater = 17,
        Control = 18,
        Harmonic = 19,
        [Description("Wet deposition concentration")]
        ToxWet = 20,
        [Description("Dry deposition fluxes")]
        ToxDry = 21,
        Zooplankton = 22,
         [Description("Rating Curve Data")]
        RatingCurveData=23
    }
}
