using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Linkages;

/// <summary>
/// Root of the NetCDF and related output settings. ResidualTransport, XZDynamicContours,
/// LateralFlow and MppFnOutput start as null and stay null unless set or read from JSON. The other
/// sections start as empty instances, so code using a freshly constructed object can reach them
/// without a null check. JDateStart, OutputFormat and NumOutputs default to 0, 1 and 1. Each JSON
/// key differs from the property name, so renaming a property does not change the file format.
/// Renaming a JsonProperty key does.
/// </summary>
public class NetcdfOut
{
    // ========================================
    // A63 - NetCDF Output Settings
    // ========================================

    // netcdf ?
    [JsonProperty("enable_netcdf")]
    public bool EnableNetcdf { get; set; } = false;

    // netcdf_start - Start time for NetCDF output (JDATE)
    [JsonProperty("jdate_start")]
    public float JDateStart { get; set; } = 0;

    // fmt63b_cb - Format for cell boundaries (1=unformatted)
    [JsonProperty("output_format")]
    public int OutputFormat { get; set; } = 1;

    // nco - Number of output groups (1-10)
    [JsonProperty("num_outputs")]
    public int NumOutputs { get; set; } = 1;

    /// <summary>
    /// NumOutputs is its own serialized value and is not computed from this list. A list with three
    /// groups can be written alongside num_outputs 1.
    /// </summary>
    [JsonProperty("outputs")]
    public List<NetCDFOutputGroup> Outputs { get; set; } = new List<NetCDFOutputGroup>();

    // ========================================
    // A160 - Filenames (generated automatically)
    // ========================================
    // These are generated based on run name and output number:
    // netcdfout_%d_2dfield.nc
    // netcdfout_%d_c2dfield.nc
    // netcdfout_%d_tsrecords.nc
    // netcdfout_%d_tecords.nc
    // netcdfout_%d_crosssection.nc
    // netcdfout_%d_edgejetplume.nc
    // netcdfout_%d_bottomjetplume.nc
    // netcdfout_%d_particles.nc
    // netcdfout_%d_withdrawreturn.nc
    // netcdfout_%d_flows.nc

    // ========================================
    // A1d63c - Tidal Harmonics to Record
    // ========================================
    // Number of harmonics recorded from linkage file
    // ========================================
    // A63 - Monthly Averaging and Output
    // ========================================

    // monthave_out - Enable monthly average output
    [JsonProperty("monthly_average")]
    public bool MonthlyAverage { get; set; } = false;

    // ========================================
    // A101 - Daily Average Output
    // ========================================
    [JsonProperty("daily_average")]
    public bool DailyAverage { get; set; } = false;

    // ========================================
    // A80b - Flow Transport Output
    // ========================================

    // residual_enable - Enable residual transport output
    [JsonProperty("residual_transport")]
    public ResidualTransport? ResidualTransport { get; set; }

    // ========================================
    // A120a - Single Profile Output (k++.tsr files)
    // ========================================
    [JsonProperty("single_profiles")]
    public SingleProfiles SingleProfiles { get; set; } = new SingleProfiles();

    // ========================================
    // A120+b - Multiple Profile Output
    // ========================================
    [JsonProperty("multiple_profiles")]
    public MultipleProfiles MultipleProfiles { get; set; } = new MultipleProfiles();

    // ========================================
    // A71 - Withdrawal-Return Group Records
    // ========================================
    [JsonProperty("withdrawals_and_returns")]
    public WithdrawalReturns WithdrawalReturns { get; set; } = new WithdrawalReturns();

    // ========================================
    // A100-108 - Cross-Section Output
    // ========================================
    [JsonProperty("section_transects")]
    public SectionTransects SectionTransects { get; set; } = new SectionTransects();

    // ========================================
    // A109a - Momentum Terms
    // ========================================
    [JsonProperty("momentum_terms")]
    public MomentumTerms MomentumTerms { get; set; } = new MomentumTerms();

    // ========================================
    // A110-112 - X-Z Contour Plots
    // ========================================
    [JsonProperty("xz_dynamic_contours")]
    public XZDynamicContours? XZDynamicContours { get; set; }

    // ========================================
    // A130 - High Frequency Time Series
    // ========================================
    [JsonProperty("high_frequency_time_series")]
    public TimeSeriesHighFreq HighFreqTimeSeries { get; set; } = new TimeSeriesHighFreq();

    // ========================================
    // A54-A60 - Lateral Flow Output
    // ========================================
    [JsonProperty("lateral_flow")]
    public LateralFlow? LateralFlow { get; set; }

    // ========================================
    // A161-167 - Jet Plume Boundary Turbulence Output
    // ========================================
    [JsonProperty("jet_plume_boundary_turbulence")]
    public JetPlumeBoundaryTurbulence JetPlumeBoundaryTurbulence { get; set; } = new JetPlumeBoundaryTurbulence();

    // ========================================
    // A169-173 - MPP Function Output Parameters
    // ========================================
    [JsonProperty("mpp_fn_outputs")]
    public MppFunctionOutput? MppFnOutput { get; set; }
}

public class NetcdfOutValidator : AbstractValidator<NetcdfOut>
{
    public NetcdfOutValidator()
    {

    }
}
