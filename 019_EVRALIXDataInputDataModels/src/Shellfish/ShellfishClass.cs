/*
 * Models one shellfish class on top of WaterColumnClass: biometric constants plus component
 * objects for stoichiometry, filtration, respiration, growth, excretion, mortality, spawning, eggs
 * and larvae. The id/nalgae constructor gives a new instance its own default components, and the
 * group constructor swaps them for the group's instances. Clone copies the scalar fields and
 * rebuilds each non-null component field by field. Resize keeps growth.assimilation_of_algaes at
 * the requested algae count. ShellfishClassValidator checks the name, WCLimit and the biometric
 * constants but not the nested components.
 */
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Interfaces;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Stoichiometry;
using EVRALIX.Data.InputDataModels.WaterColumn;
using FluentValidation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.Shellfish;

public class ShellfishClass : WaterColumnClass, IResizable
{
    /// <summary>
    /// Every component is created new, so two classes built here share nothing; nalgae goes only to
    /// ShellfishGrowth.
    /// </summary>
    public ShellfishClass(int id,int nalgae = 0) : base(id)
    {
        this.stoichiometry = new Stoichiometry.Stoichiometry();
        this.filtration = new ShellfishFiltration();
        this.respiration = new ShellfishRespiration();
        this.growth = new ShellfishGrowth(nalgae);
        this.excretion = new ShellfishExcretion();
        this.mortality = new ShellfishMortality();
        this.spawning = new ShellfishSpawning();
        this.eggs = new ShellfishEggs();
        this.larvae = new ShellfishLarvae();
    }
    /// <summary>
    /// Gives ID 1 and an algae count of 0.
    /// </summary>
    public ShellfishClass() : this(1)
    {
    }
    /// <summary>
    /// Takes the group's component objects by reference, so the class and the group share them and
    /// an edit to one shows in the other.
    /// </summary>
    public ShellfishClass(int id, ShellfishGroup grp) : this(id, 0)
    {
        // Runs after this(id, 0), so the defaults created there are overwritten by the group's
        // values below.
        this.Name = grp.name;
        this.length_weight_factor = grp.length_weight_factor;
        this.length_weight_exponent = grp.length_weight_exponent;
        this.density_ratio = grp.density_ratio;
        this.dry_meat_carbon = grp.dry_meat_carbon;
        this.dry_meat_caloric = grp.dry_meat_caloric;
        // The group's initial_conditions goes to InitialConditions.IcConstant, so this class's own
        // initial_conditions field stays 0.
        this.InitialConditions.IcConstant = grp.initial_conditions;
        this.stoichiometry = grp.stoichiometry;
        this.filtration = grp.filtration;
        this.respiration = grp.respiration;
        this.growth = grp.growth;
        this.excretion = grp.excretion;
        this.mortality = grp.mortality;
        this.spawning = grp.spawning;
        this.eggs = grp.eggs;
        this.larvae = grp.larvae;
    }

    /// <summary>
    /// Defaults of 77.9 and 0.291; the validator rejects zero or negative values for both.
    /// </summary>
    public float length_weight_factor = 77.9f;
    public float length_weight_exponent = 0.291f;

    public float density_ratio = 1.0f;
    /// <summary>
    /// The validator requires dry_meat_carbon to be within 0..1 inclusive and dry_meat_caloric to
    /// be above 0.
    /// </summary>
    public float dry_meat_carbon = 0.4f;
    public float dry_meat_caloric = 6100;
    /// <summary>
    /// Not validated, not set by the group constructor, and copied as is by Clone.
    /// </summary>
    public float initial_conditions;
    public Stoichiometry.Stoichiometry stoichiometry;
    public ShellfishFiltration filtration;
    public ShellfishRespiration respiration;
    public ShellfishGrowth growth;
    public ShellfishExcretion excretion;
    public ShellfishMortality mortality;
    public ShellfishSpawning spawning;
    public ShellfishEggs eggs;
    public ShellfishLarvae larvae;

    public override object Clone()
    {
        // The count for the new ShellfishGrowth comes from the source list, or 0 when growth or
        // its list is null; for example, 3 entries give ShellfishGrowth(3). The placeholder id 0
        // is then overwritten by ID. If a source component below is null, the copy keeps the
        // constructor's default object. A null stoichiometry, however, is copied as null.
        var c = new ShellfishClass(0, this.growth?.assimilation_of_algaes?.Count ?? 0)
        {
            ID = this.ID,
            Name = this.Name,
            IsActive = this.IsActive,
            Unit = UnitCopy.Of(this.Unit),
            InitialConditions = this.InitialConditions?.Clone() as InitialConditionsBase,
            WCLimit = this.WCLimit,
            ParID = this.ParID,
            Index = this.Index,
            length_weight_factor = this.length_weight_factor,
            length_weight_exponent = this.length_weight_exponent,
            density_ratio = this.density_ratio,
            dry_meat_carbon = this.dry_meat_carbon,
            dry_meat_caloric = this.dry_meat_caloric,
            initial_conditions = this.initial_conditions,
            stoichiometry = this.stoichiometry == null ? null : this.stoichiometry with { },
        };
        // Each field is copied by name, so a field added to ShellfishFiltration must be added here
        // or the clone gets its default value.
        if (this.filtration != null)
            c.filtration = new ShellfishFiltration
            {
                max_filtration_opt = this.filtration.max_filtration_opt,
                temperature_opt = this.filtration.temperature_opt,
                salinity_opt = this.filtration.salinity_opt,
                sediment_opt = this.filtration.sediment_opt,
                dissolved_oxygen_opt = this.filtration.dissolved_oxygen_opt,
                max_filtration_rate = this.filtration.max_filtration_rate,
                temperature_optimal = this.filtration.temperature_optimal,
                temperature_effect = this.filtration.temperature_effect,
                halved_rate_salinity = this.filtration.halved_rate_salinity,
                one_half_rate_DO = this.filtration.one_half_rate_DO,
                one_fourth_rate_DO = this.filtration.one_fourth_rate_DO,
            };
        if (this.respiration != null)
            c.respiration = new ShellfishRespiration
            {
                respiration_opt = this.respiration.respiration_opt,
                temperature_opt = this.respiration.temperature_opt,
                salinity_opt = this.respiration.salinity_opt,
                sediment_opt = this.respiration.sediment_opt,
                dissolved_oxygen_opt = this.respiration.dissolved_oxygen_opt,
                basal_metabolic_rate = this.respiration.basal_metabolic_rate,
                ref_temperature = this.respiration.ref_temperature,
                temperature_coeff = this.respiration.temperature_coeff,
                energy_consumption = this.respiration.energy_consumption,
            };
        // A new List holds the weights so that editing the clone's list does not touch the source.
        // A null source list becomes an empty list.
        if (this.growth != null)
            c.growth = new ShellfishGrowth(this.growth?.assimilation_of_algaes?.Count ?? 0)
            {
                assimilation_of_POC = this.growth.assimilation_of_POC,
                growth_efficiency = this.growth.growth_efficiency,
                assimilation_efficiency = this.growth.assimilation_efficiency,
                assimilation_of_algaes = this.growth.assimilation_of_algaes != null ? new List<float>(this.growth.assimilation_of_algaes) : new(),
            };
        // Each fraction object is rebuilt from its own fields, and a null fraction stays null. New
        // component fields have to be added here as well.
        if (excretion != null)
            c.excretion = new ShellfishExcretion
            {
                fraction_of_carbon = excretion.fraction_of_carbon == null ? null : new CarbonComponents { RPOC = excretion.fraction_of_carbon.RPOC, LPOC = excretion.fraction_of_carbon.LPOC, DOC = excretion.fraction_of_carbon.DOC },
                fraction_of_silica = excretion.fraction_of_silica == null ? null : new SilicaComponents { SU = excretion.fraction_of_silica.SU, SA = excretion.fraction_of_silica.SA },
                fraction_of_phosphorus = excretion.fraction_of_phosphorus == null ? null : new PhosphorusComponents { RPOP = excretion.fraction_of_phosphorus.RPOP, LPOP = excretion.fraction_of_phosphorus.LPOP, DOP = excretion.fraction_of_phosphorus.DOP, PO4 = excretion.fraction_of_phosphorus.PO4, },
                fraction_of_nitrogen = excretion.fraction_of_nitrogen == null ? null : new NitrogenComponents { RPON = excretion.fraction_of_nitrogen.RPON, LPON = excretion.fraction_of_nitrogen.LPON, DON = excretion.fraction_of_nitrogen.DON, NH4 = excretion.fraction_of_nitrogen.NH4 }
            };
        // dead_shellfish is rebuilt as a new CarbonComponents with the same values, so the clone
        // shares no mortality objects with the source.
        if (this.mortality != null)
            c.mortality = new ShellfishMortality
            {
                temperature_dependent_flag = this.mortality.temperature_dependent_flag,
                ref_temperature = this.mortality.ref_temperature,
                temperature_coeff = this.mortality.temperature_coeff,
                specific_rate = this.mortality.specific_rate,
                dead_shellfish = this.mortality.dead_shellfish == null ? null : new CarbonComponents { RPOC = this.mortality.dead_shellfish.RPOC, LPOC = this.mortality.dead_shellfish.LPOC, DOC = this.mortality.dead_shellfish.DOC },
            };
        if (this.spawning != null)
            c.spawning = new ShellfishSpawning
            {
                spawning_flag = this.spawning.spawning_flag,
                min_dry_weight = this.spawning.min_dry_weight,
                min_temperature = this.spawning.min_temperature,
                min_cumulative_reproductive_biomass = this.spawning.min_cumulative_reproductive_biomass,
            };
        if (this.eggs != null)
            c.eggs = new ShellfishEggs
            {
                dry_weight = this.eggs.dry_weight,
                caloric_content = this.eggs.caloric_content,
                min_temp_to_survive = this.eggs.min_temp_to_survive,
                max_temp_to_survive = this.eggs.max_temp_to_survive,
                min_salt_to_survive = this.eggs.min_salt_to_survive,
                max_salt_to_survive = this.eggs.max_salt_to_survive,
            };
        if (this.larvae != null)
            c.larvae = new ShellfishLarvae
            {
                fraction_hatched = this.larvae.fraction_hatched,
                fraction_to_spat_survival = this.larvae.fraction_to_spat_survival,
                fraction_recruited_per_spawn = this.larvae.fraction_recruited_per_spawn,
                life_span = this.larvae.life_span,
            };

        return c;
    }

    /// <summary>
    /// Fulfils IResizable by treating the size as the algae count.
    /// </summary>
    public void Resize(int size)
    {
        ResizeArraysAlgaes(size);
    }

    public void ResizeArraysAlgaes(int nalgae)
    {
        // Requires growth and its list to be non-null. Example: with 2 entries and nalgae 4, two
        // zeros are appended, giving [a, b, 0, 0]. A negative nalgae reaches RemoveAt(-1) and
        // throws.
        if (this.growth.assimilation_of_algaes.Count < nalgae)
            for (int i = this.growth.assimilation_of_algaes.Count; i < nalgae; i++)
                this.growth.assimilation_of_algaes.Add(0);
        else if (this.growth.assimilation_of_algaes.Count > nalgae)
        {
            // Removing from the end keeps the leading entries at their positions. Example: with 5
            // entries and nalgae 3, indices 4 and then 3 are removed.
            for (int i = this.growth.assimilation_of_algaes.Count; i > nalgae; i--)
                this.growth.assimilation_of_algaes.RemoveAt(i - 1);
        }
    }

    /// <summary>
    /// Supplies the same rule set as ShellfishClassValidator, so both validation paths apply
    /// identical checks.
    /// </summary>
    protected override IValidator GetValidator()
    {
        return new ShellfishClassValidator();
    }
}

public class ShellfishClassValidator : AbstractValidator<ShellfishClass>
{
    public ShellfishClassValidator()
    {
        // Length(0, 100) sets no useful minimum, so NotEmpty alone rejects null, empty and
        // whitespace names.
        RuleFor(x => x.Name)
                   .NotEmpty()
                   .WithMessage("Name is required.")
                   .Length(0, 100)
                   .WithMessage("Name must be 100 characters or less.");

        // Both ends are allowed: 0 and 1 pass, while 1.01 fails.
        RuleFor(x => x.WCLimit)
            .InclusiveBetween(0, 1);

        RuleFor(x => x.length_weight_factor)
            .GreaterThan(0)
            .WithName("Length-Weight Factor");

        RuleFor(x => x.length_weight_exponent)
            .GreaterThan(0)
            .WithName("Length-Weight Exponent");

        RuleFor(x => x.dry_meat_carbon)
            .InclusiveBetween(0.0f, 1f)
            .WithName("Dry Meat Carbon");
        RuleFor(x => x.dry_meat_caloric)
            .GreaterThan(0)
            .WithName("Dry Meat Caloric Content");
    }
}
