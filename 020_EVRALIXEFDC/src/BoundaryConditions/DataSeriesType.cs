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
        RatingCurveData=23,

        // Other names the callers give the types above; each carries its type's label, so
        // the label is the same whichever name a value is shown by.
        [Description("Not Set")] None = Notset,
        [Description("Flow")] FLOW = Flow,
        [Description("Flow")] FlowSeries = Flow,
        [Description("Flow")] INFLOW = Flow,
        [Description("Flow")] TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern = Flow,
        [Description("Water Level")] WaterLevel = Level,
        [Description("Water Level")] OpenBCLevel = Level,
        [Description("Water Level")] WSEL = Level,
        [Description("Water Level")] Water_Surface_Elevation = Level,
        [Description("Water Temperature")] Temperature = Temp,
        [Description("Water Temperature")] TEMP = Temp,
        [Description("Water Temperature")] TEMPSER = Temp,
        [Description("Salinity")] SALTSER = Salinity,
        [Description("Dye")] DYETSER = Dye,
        [Description("Dye")] Tracer = Dye,
        [Description("Dye")] TracerConcentration = Dye,
        [Description("Cohesive")] COHESIVE_SEDIMENT = Cohesive,
        [Description("Cohesive")] SedimentCohesive = Cohesive,
        [Description("Non-Cohesive")] NON_COHESIVE_SEDIMENT = NonCohesive,
        [Description("Non-Cohesive")] SedimentNonCohesive = NonCohesive,
        [Description("Water Quality")] CWQSR = WaterQuality,
        [Description("Water Quality")] WQC = WaterQuality,
        [Description("Water Quality")] WqcSeries = WaterQuality,
        [Description("Toxics")] TOXICS = Toxics,
        [Description("Toxics")] Toxic = Toxics,
        [Description("Toxics")] ChemFateConcentration = Toxics,
        [Description("Withdraw Return")] WithdrawalReturn = WithdrawReturn,
        [Description("Atmospheric")] Atm = Atmospheric,
        [Description("Atmospheric")] ATMOSPHERIC_DATA_SERIES = Atmospheric,
        [Description("Atmospheric")] MET = Atmospheric,
        [Description("Ice")] IceCoverage = Ice,
        VegetationDensity = Vegetation,
        HS = Structure,
        [Description("Ground Water")] Groundwater = GroundWater,
        GateControlData = Control,
        OpenBCHarmonicTide = Harmonic,
        [Description("Wet deposition concentration")] ToxicWetDep = ToxWet,
        [Description("Wet deposition concentration")] TxWetDep = ToxWet,
        [Description("Dry deposition fluxes")] ToxicDryDep = ToxDry,
        [Description("Dry deposition fluxes")] TxDryDep = ToxDry,
        [Description("Rating Curve Data")] Lookup = RatingCurveData,
        [Description("Rating Curve Data")] Lookup_Table = RatingCurveData,

        // Series the callers name that have no type above, each with a code of its own.
        OpenBoundaryFlow = 24,
        WQC_TSRADIATION = 25,
        WQV_CCHL = 26,
        WQPSL = 27,
        WQForcing = 28,
        ATMDEP_DRY = 29,
        ATMDEP_WET = 30,
        ChemFate_FreeConcentration = 31,
        ChemFate_TotalConcentration = 32,
        Constituent = 33,
        DissolvedOxygen = 34,
        General_Concentration = 35,
        SedimentInput = 36,
        SedimentKinetic = 37,
        SEDIMENT_FLUXES = 38,
        SoilMoisture = 39,
        ExternalForcing = 40,
        Edit = 41,
        CONSZER = 42,
        ChannelDikeCell = 43,
        HTPointSource = 44,
        SourceSinks = 45,
        PointSource = 46,
        StationQuartileAndMedian = 47,
        StationSeriesWithAccuracy = 48,
        VariableMap = 49,
        TimeVaryingSalinityConditionsForTOXIFATEGridAndTimeSeries = 50,
        TimeVaryingSalinityConditionsForTOXIFATEGridAndTimeSeriesNonSimultaneous = 51,
        TimeVaryingSurfaceHeatExchangeParam = 52,
        TimesSeriesOfTOXIFATEParameters = 53,
        EvaporationForEachCell = 54,
        WindVelocityAndDirectionSpatialSeries = 55,
        TimeSeriesOfHeatFluxesMeteorAndNotMeteor = 56,
        ToxicConcentration = 57,
        // The names BCTSData (016) gives the types above, after the input file each is read from
        // (pser.inp: open boundary levels, qctl.inp: structure tables, qctlser.inp: gate control,
        // sser.inp: salinity, txwet/txdry.inp: wet and dry deposition).
        [Description("Atmospheric")] ATMOSPHERIC_TIME_SERIES_DATA = Atmospheric,
        [Description("Water Level")] BOUNDARY_INTERPOLATION_TIME_SERIES_DATA = Level,
        CULV_TIME_SERIES_DATA = Structure,
        [Description("Dye")] DYE_TIME_SERIES_DATA = Dye,
        FLOW_CONTROL_STRUCTURE_TIME_SERIES_DATA = Control,
        [Description("Flow")] FLOW_TIME_SERIES_DATA = Flow,
        [Description("Ground Water")] GROUNDWATER_TIME_SERIES_DATA = GroundWater,
        [Description("Ice")] ICE_TIME_SERIES_DATA = Ice,
        [Description("Rating Curve Data")] LOOKUP_TABLEDATA = RatingCurveData,
        [Description("Wet deposition concentration")] NEUTRAL_MAPPING_DATA = ToxWet,
        [Description("Dry deposition fluxes")] NEUTRAL_MAPPING_DATA_BED_SEDIMENT = ToxDry,
        [Description("Salinity")] SALT_TEMPERATURE_TIME_SERIES_DATA = Salinity,
        [Description("Cohesive")] SEDIMENT_COHESIVE_TIME_SERIES_DATA = Cohesive,
        [Description("Non-Cohesive")] SEDIMENT_NONCOHESIVE_TIME_SERIES_DATA = NonCohesive,
        [Description("Water Temperature")] TEMPERATURE_TIME_SERIES_DATA = Temp,
        TIDAL_BOUNDARY_FORCING_HARMONICDATA = Harmonic,
        [Description("Toxics")] TOXIC_TIME_SERIES_DATA = Toxics,
        VEGETATION_TIME_SERIES_DATA = Vegetation,
        [Description("Wind")] WIND_TIME_SERIES_DATA = Wind,
        [Description("Withdraw Return")] WITHDRAW_RETURN_FLOWS_DATA = WithdrawReturn,
        [Description("Water Quality")] WQ_TIME_SERIES_DATA = WaterQuality,
        ZOOPLANKTON_TIME_SERIES_DATA = Zooplankton,
    }
}
