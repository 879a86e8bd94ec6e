/*
 * Describes one shellfish species: fixed biological factors with defaults, an initial value, and
 * one sub-object per process. A group is built in one of three ways: empty with fresh default
 * sub-objects, with a growth block sized to an algae count, or copied from a ShellfishClass. The
 * validator defines no rules.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Shellfish
{
    public class ShellfishGroup
    {
        public string name = "Species 1";
        public int index = 1;
        public float dry_meat_carbon = 0.4f;
        public float density_ratio = 1.0f;
        public float dry_meat_caloric = 5210.0f;
        public float length_weight_factor = 77.9f;
        public float length_weight_exponent = 0.291f;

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

        /// <summary>
        /// Runs the parameterless constructor first, then adds growth with one zeroed algae
        /// assimilation entry per algae group. A call with no arguments binds to the parameterless
        /// constructor instead, which does not create growth.
        /// </summary>
        public ShellfishGroup(int nalgae = 0) : this()
        {
            this.growth = new ShellfishGrowth(nalgae);
        }

        public ShellfishGroup()
        {
            this.stoichiometry = new Stoichiometry.Stoichiometry();
            this.filtration = new ShellfishFiltration();
            this.respiration= new ShellfishRespiration();
            this.excretion = new ShellfishExcretion();
            this.mortality = new ShellfishMortality();
            this.spawning= new ShellfishSpawning();
            this.eggs= new ShellfishEggs();
            this.larvae = new ShellfishLarvae();
        }

        /// <summary>
        /// Shares, rather than copies, the sub-objects of cls: the shown process types are classes,
        /// so edits made through either object show in both. index is not copied and stays 1.
        /// </summary>
        public ShellfishGroup(ShellfishClass cls)
        {
            this.name = cls.Name;
            this.length_weight_factor = cls.length_weight_factor;
            this.length_weight_exponent = cls.length_weight_exponent;
            this.density_ratio = cls.density_ratio;
            this.dry_meat_carbon = cls.dry_meat_carbon;
            this.dry_meat_caloric = cls.dry_meat_caloric;
            this.stoichiometry = cls.stoichiometry;
            this.filtration = cls.filtration;
            this.respiration = cls.respiration;
            this.growth = cls.growth;
            this.excretion = cls.excretion;
            this.mortality = cls.mortality;
            this.spawning = cls.spawning;
            this.eggs = cls.eggs;
            this.larvae = cls.larvae;
            this.initial_conditions = cls.InitialConditions.IcConstant;
        }

    }

    public class ShellfishGroupValidator : AbstractValidator<ShellfishGroup>
    {
        public ShellfishGroupValidator()
        {

        }
    }
}
