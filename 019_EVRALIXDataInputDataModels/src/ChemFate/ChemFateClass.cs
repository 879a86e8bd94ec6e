/*
 * Holds one chemical fate constituent class: its decay, degradation, volatilization, diffusion,
 * particle mixing, partitioning and deposition settings, serialized in a fixed order after the
 * inherited bed and water column fields. Per-class arrays that are not serialized are sized by
 * ResizeArrays, which is reached through Resize with the sediment and sand class counts. Clone
 * produces an independent instance, while UpdateClass and Update_KineticClasses copy settings from
 * another class onto an existing one. ChemFateClassValidator, handed to the base class through
 * GetValidator, checks the name, transport limit and diffusion rates.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels.WaterColumn;
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.ChemFate;

public class ChemFateClass : BedWaterColumnClass, IResizableWithKind
{
    [JsonProperty("use_bulk_decay", Order = 10)]
    public bool UseBulkDecay { get; set; }
    [JsonProperty("use_bio_decay", Order = 11)]
    public bool UseBioDecay { get; set; }
    [JsonProperty("degredation_water", Order = 12)]
    public DegradationWater DegradationWater { get; set; } = new DegradationWater();
    [JsonProperty("degredation_bed", Order = 13)]
    public DegradationBed DegradationBed { get; set; } = new DegradationBed();
    [JsonProperty("volatilization", Order = 14)]
    public Volatilization Volatilization { get; set; } = new Volatilization();
    [JsonProperty("diff_rate_porewater", Order = 15)]
    public double DiffRatePorewater { get; set; }
    [JsonProperty("diff_rate_sedwater_units", Order = 16)]
    public int DiffRateSedWaterUnits { get; set; }
    [JsonProperty("diff_rate_sedwater", Order = 17)]
    public double DiffRateSedWater { get; set; }
    [JsonProperty("particle_mixing", Order = 18)]
    public ParticleMixing ParticleMixing { get; set; } = new ParticleMixing();
    [JsonProperty("partitioning", Order = 19)]
    public Partitioning Partitioning { get; set; } = new Partitioning();
    [JsonProperty("atm_deposition", Order = 20)]
    public AtmosphericDeposition AtmosphericDeposition { get; set; } = new AtmosphericDeposition();

    /// <summary>
    /// Count of toxic state variables for this class; kept out of the
    /// serialized JSON entirely.
    /// </summary>
    [JsonIgnore]
    public int NTOXN;
    /// <summary>
    /// Serialized as transport_limit; the validator restricts it to the range 0 through 1,
    /// inclusive.
    /// </summary>
    [JsonProperty("transport_limit", Order = 23)]
    public override float WCLimit { get; set; }

    /// <summary>
    /// Count of sediment-based state variables for this class.
    /// Sized to the number of sediment and sand classes by ResizeArrays.
    /// </summary>
    [JsonIgnore]
    public int[] NSEDN;

    /// <summary>
    /// Toxic state-variable count bookkeeping; not serialized.
    /// </summary>
    [JsonIgnore]
    public int[] NOC = new int[2];
    /// <summary>
    /// Per-class organic carbon fractions; not serialized.
    /// </summary>
    [JsonIgnore]
    public double[] CARBON = new double[2];

    public ChemFateClass(int id) : base(id)
    {
        // A class made with id 3 is named "Contaminant 3" and measured in micrograms per liter.
        Name = $"Contaminant {id}";
        Unit = new UnitDensityMicrogramPerLiter();
    }
    
    /// <summary>
    /// Sets no name or unit here; any values come from the base class or from later assignment.
    /// </summary>
    public ChemFateClass()
    {
    }

    /// <summary>
    /// The kind argument is ignored. Parameters must hold at least two values, the sediment count
    /// and then the sand count, or the indexing throws.
    /// </summary>
    public void Resize(ResizeKind kind = ResizeKind.Members, params int[] parameters)
    {
        ResizeArrays(parameters[0], parameters[1]);
    }

    /// <summary>
    /// Volatilization goes through its own Clone and the degradation records through with
    /// expressions, so this class gets new top-level objects rather than references to in_cls's.
    /// </summary>
    public void Update_KineticClasses(ChemFateClass in_cls)
    {
        UseBulkDecay = in_cls.UseBulkDecay;
        UseBioDecay = in_cls.UseBioDecay;
        Volatilization = in_cls.Volatilization.Clone();
        DegradationWater = in_cls.DegradationWater with { };
        DegradationBed = in_cls.DegradationBed with { };
    }

    /// <summary>
    /// Copies identity, initial conditions and process settings, but not Unit, IsActive,
    /// DiffRateSedWaterUnits or the unserialized arrays, which keep this instance's values. The
    /// initial conditions of cls must be non-null, because they are cloned without a null check.
    /// </summary>
    public void UpdateClass(ChemFateClass cls)
    {
        Name = cls.Name;
        ID = cls.ID;
        NTOXN = cls.NTOXN;
        InitialConditionsWater = (InitialConditionsBase)cls.InitialConditionsWater.Clone();
        InitialConditionsBed = (InitialConditionsBase)cls.InitialConditionsBed.Clone();
        Partitioning = cls.Partitioning with { };
        Update_KineticClasses(cls);
        AtmosphericDeposition = cls.AtmosphericDeposition with { };
        DiffRateSedWater = cls.DiffRateSedWater;
        DiffRatePorewater = cls.DiffRatePorewater;
        ParticleMixing = cls.ParticleMixing with { };
        WCLimit = cls.WCLimit;

    }

    /// <summary>
    /// Sediment-based partition lists take one entry per sediment and sand class, so nSed 3 and
    /// nSnd 2 give five entries. Organic-carbon lists stay at two entries, matching the length of
    /// NOC and CARBON.
    /// </summary>
    public void ResizeArrays(int nSed, int nSnd)
    {
        //Resize Arrays
        ArrayResize.Resize1D(ref NSEDN, nSed + nSnd);
        ArrayResize.ResizeList(Partitioning.SedimentBased.WcCoefficient, nSed + nSnd);
        ArrayResize.ResizeList(Partitioning.SedimentBased.Exponent, nSed + nSnd);
        ArrayResize.ResizeList(Partitioning.SedimentBased.BedCoefficient, nSed + nSnd);
        ArrayResize.ResizeList(Partitioning.OrganicCarbonBased.WcCoefficient, 2);
        ArrayResize.ResizeList(Partitioning.OrganicCarbonBased.Exponent, 2);
        ArrayResize.ResizeList(Partitioning.OrganicCarbonBased.BedCoefficient, 2);
    }
    /// <summary>
    /// Unlike UpdateClass, this carries over IsActive, Index, ParID, Unit, the units code and
    /// copies of the arrays, and it tolerates null initial conditions and null arrays.
    /// </summary>
    public override object Clone()
    {
        return new ChemFateClass
        {
            Name = Name,
            ID = ID,
            IsActive = IsActive,
            Index = Index,
            ParID = ParID,
            Unit = UnitCopy.Of(Unit),
            NTOXN = NTOXN,
            UseBulkDecay = UseBulkDecay,
            UseBioDecay = UseBioDecay,
            DegradationWater = DegradationWater with { },
            DegradationBed = DegradationBed with { },
            Volatilization = Volatilization.Clone(),
            DiffRatePorewater = DiffRatePorewater,
            DiffRateSedWater = DiffRateSedWater,
            DiffRateSedWaterUnits = DiffRateSedWaterUnits,
            ParticleMixing = ParticleMixing with { },
            Partitioning = Partitioning with { },
            AtmosphericDeposition = AtmosphericDeposition with { },
            InitialConditionsWater = (InitialConditionsBase)InitialConditionsWater?.Clone(),
            InitialConditionsBed = (InitialConditionsBase)InitialConditionsBed?.Clone(),
            NSEDN = (int[])NSEDN?.Clone(),
            NOC = (int[])NOC?.Clone(),
            CARBON = (double[])CARBON?.Clone(),
            WCLimit = WCLimit
        };
    }

    protected override IValidator GetValidator() => new ChemFateClassValidator();

}

public class ChemFateClassValidator : AbstractValidator<ChemFateClass>
{
    public ChemFateClassValidator()
    {
        RuleFor(x => x.Name).NotEmpty().WithMessage("Name is required.").Length(0, 100).WithMessage("Name must be 100 characters or less.");
        // Accepts 0 and 1 themselves; a limit of 1.5 fails.
        RuleFor(x => x.WCLimit).InclusiveBetween(0, 1f);
        RuleFor(x => x.DiffRatePorewater).GreaterThanOrEqualTo(0).WithName("Diffusion Rate Porewater");
        RuleFor(x => x.DiffRateSedWater).GreaterThanOrEqualTo(0).WithName("Diffusion Rate Sediment-Water");
    }
}
