/*
 * Holds the shellfish parameters and the shellfish farm data, and converts between the model-side
 * species class and the species record used for JSON data. ShellfishClass and ShellfishGroup each
 * hold the same set of component objects (stoichiometry, filtration, respiration, growth,
 * excretion, mortality, spawning, eggs, larvae), and converting one into the other copies
 * references, so both sides share the same component instances. ShellfishData and
 * ShellfishFarmJSON read a model's SFLModule to build one group per class and to gather zones,
 * cells and harvest settings. The farm types size their arrays by class count and harvest count
 * through Resize methods that do nothing when a count is not positive.
 */
using System.Collections.Generic;

namespace EVRALIX.EFDC {

    /// <summary>
    /// Fully defines the shellfish class.
    /// </summary>
    public class ShellfishClass : WaterColumnClass {
        // Maximum Initial IC at Time Zero
        public float initial_conditions;

        /// <summary>
        /// Each component below is a reference type, so after either conversion constructor these
        /// fields point at the same objects as the matching ShellfishGroup.
        /// </summary>
        public Stoichiometry          stoichiometry;
        public ShellfishFiltration   filtration;
        public ShellfishRespiration respiration;
        public ShellfishGrowth           growth;
        public ShellfishExcretion     excretion;
        public ShellfishMortality     mortality;
        public ShellfishSpawning       spawning;
        public ShellfishEggs               eggs;
        public ShellfishLarvae           larvae;

        #region Explicit global constants
        /// <summary>
        /// The group conversion overwrites these defaults, so they only apply to classes built with
        /// the default constructor.
        /// </summary>
        public float length_weight_factor  = 77.9f;
        public float length_weight_exponent= 0.291f;
        public float density_ratio         = 1.0f;

        public float dry_meat_carbon       = 0.4f;
        /// <summary>
        /// A ShellfishGroup starts at 5210 here; a class converted from a group takes the group's
        /// value.
        /// </summary>
        public float dry_meat_caloric      = 6100f;  // J/g dry tissue
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="id">Class id.</param>
        /// <param name="nalgae">Number of algal types.</param>
        public ShellfishClass(int id, int nalgae = 0)
            : base(id) {
            // Every component gets a fresh default instance, so none of these fields is null after
            // construction.
            stoichiometry = new Stoichiometry();
            filtration    = new ShellfishFiltration();
            respiration   = new ShellfishRespiration();
            // Growth gets one zeroed assimilation entry per algal type; with the default of 0 the
            // list starts empty.
            growth        = new ShellfishGrowth(nalgae);
            excretion     = new ShellfishExcretion();
            mortality     = new ShellfishMortality();
            spawning      = new ShellfishSpawning();
            eggs          = new ShellfishEggs();
            larvae        = new ShellfishLarvae();
        }

        /// <summary>
        /// Creates a shellfish class from a shellfish species.
        /// </summary>
        /// <param name="id">Class id.</param>
        /// <param name="grp">Source species.</param>
        public ShellfishClass(int id, ShellfishGroup grp)
            : this(id, 0) {
            // The chained call first builds default components with no algal entries; the
            // assignments below then replace them with the group's own objects, so later edits to
            // either side show in both.
            Name = grp.name;

            length_weight_factor = grp.length_weight_factor;
            length_weight_exponent = grp.length_weight_exponent;
            density_ratio = grp.density_ratio;
            dry_meat_carbon = grp.dry_meat_carbon;
            dry_meat_caloric = grp.dry_meat_caloric;
            // Initial conditions come straight from the group's initial_conditions field.
            initial_conditions = grp.initial_conditions;

            stoichiometry = grp.stoichiometry;
            filtration = grp.filtration;
            respiration = grp.respiration;
            growth = grp.growth;
            excretion = grp.excretion;
            mortality = grp.mortality;
            spawning = grp.spawning;
            eggs = grp.eggs;
            larvae = grp.larvae;
        }

        /// <summary>
        /// Resizes the lists of assimilation of algaes.
        /// </summary>
        /// <param name="nalgae">New number of algal types.</param>
        public void ResizeArraysAlgaes(int nalgae) {
            // Pads or trims the list from its end so it has exactly nalgae entries. For example, 3
            // entries and nalgae 5 appends two zeros at indices 3 and 4, and an equal count leaves
            // the list unchanged.
            if (growth.assimilation_of_algaes.Count < nalgae) {
                for (int i = growth.assimilation_of_algaes.Count; i < nalgae; i++) {
                    growth.assimilation_of_algaes.Add(0f);
                }
            } else if (growth.assimilation_of_algaes.Count > nalgae) {
                // Removes from the end, so shrinking 5 entries to 2 deletes indices 4, 3 and 2 and
                // keeps the first two values.
                for (int i = growth.assimilation_of_algaes.Count; i > nalgae; i--) {
                    growth.assimilation_of_algaes.RemoveAt(i - 1);
                }
            }
        }


        /// <summary>
        /// Gets the class name with units appended to it.
        /// </summary>
        /// <returns>The name with units.</returns>
        public override string ToString() {
            return NameWithUnits();
        }
    }

    /// <summary>
    /// Fully defines the shellfish JSON data.
    /// </summary>
    public class ShellfishData {
        /// <summary>
        /// The version defaults to 1, and initial_flag is not set by the model constructor below,
        /// so it stays 0.
        /// </summary>
        public float version = 1f;
        public int wq_interact_flag;
        public int initial_flag;
        public int number_of_species = 1;
        public List<ShellfishGroup> species;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ShellfishData() {
            // The list is created here so the model constructor can add to it and a data object
            // built with no model still has an empty list.
            species = new List<ShellfishGroup>();
        }

        /// <summary>
        /// Creates the shellfish JSON data from an existing model.
        /// </summary>
        /// <param name="model">Source model.</param>
        public ShellfishData(Model model) : this() {
            // With no model, the result is an empty species list and the default count of 1 in
            // number_of_species.
            if (model != null) {
                var sfl = model.SFLModule;

                species.Clear();
                // Builds one group per class in the module's class order, and each group shares
                // its components with its class.
                foreach (var cls in sfl.Classes) {
                    species.Add(new ShellfishGroup(cls));
                }

                // The count follows the list that was built, so it always matches species.Count
                // for a non-null model.
                number_of_species = species.Count;
                wq_interact_flag = sfl.ISHFWQ;
            } else {
                species = new List<ShellfishGroup>();
            }
        }
    }

    /// <summary>
    /// Fully defines a shellfish species.
    /// </summary>
    public class ShellfishGroup {
        public string name = "Species 1";
        public int index = 1;

        // Maximum Initial IC at Time Zero
        public float initial_conditions;

        public Stoichiometry         stoichiometry;
        public ShellfishFiltration   filtration;
        public ShellfishRespiration respiration;
        public ShellfishGrowth           growth;
        public ShellfishExcretion     excretion;
        public ShellfishMortality     mortality;
        public ShellfishSpawning       spawning;
        public ShellfishEggs               eggs;
        public ShellfishLarvae           larvae;

        public float dry_meat_carbon       = 0.4f;
        public float density_ratio         = 1.0f;
        public float dry_meat_caloric      = 5210f;  // J/g dry tissue
        public float length_weight_factor  = 77.9f;
        public float length_weight_exponent= 0.291f;

        /// <summary>
        /// Chains to the parameterless constructor for every other component, then builds growth
        /// with nalgae zeroed entries.
        /// </summary>
        public ShellfishGroup(int nalgae = 0) : this() {
            growth = new ShellfishGrowth(nalgae);
        }
        /// <summary>
        /// Growth is assigned only by the nalgae constructor; this one builds the other eight
        /// components.
        /// </summary>
        public ShellfishGroup() {
            stoichiometry = new Stoichiometry();
            filtration    = new ShellfishFiltration();
            respiration   = new ShellfishRespiration();
            excretion     = new ShellfishExcretion();
            mortality     = new ShellfishMortality();
            spawning      = new ShellfishSpawning();
            eggs          = new ShellfishEggs();
            larvae        = new ShellfishLarvae();
        }

        /// <summary>
        /// Copies names and constants by value and components by reference from the class.
        /// </summary>
        public ShellfishGroup(ShellfishClass cls) {
            this.name = cls.Name;

            this.length_weight_factor   = cls.length_weight_factor;
            this.length_weight_exponent = cls.length_weight_exponent;
            this.density_ratio          = cls.density_ratio;
            this.dry_meat_carbon        = cls.dry_meat_carbon;
            this.dry_meat_caloric       = cls.dry_meat_caloric;

            this.stoichiometry = cls.stoichiometry;
            this.filtration    = cls.filtration;
            this.respiration   = cls.respiration;
            this.growth        = cls.growth;
            this.excretion     = cls.excretion;
            this.mortality     = cls.mortality;
            this.spawning      = cls.spawning;
            this.eggs          = cls.eggs;
            this.larvae        = cls.larvae;

            // The initial condition is read from the class's IC_Constant member, not from its
            // initial_conditions field.
            this.initial_conditions = cls.IC_Constant;
        }
    }

    /// <summary>
    /// Fully defines the shellfish filtration class.
    /// </summary>
    public class ShellfishFiltration {
        #region Filtration Explanation
        /*
         * for temperature_opt:
         *   -1 = TANGENTIALLY_DEGRADING
         *    1 = GAUSS_SHOULDER
         * 
         * for the *_opt options:
         *    0 = NONE 
         *    1 = LINEAR,  
         *    2 = LIEBIG,
         *    3 = EXPONENTIAL
         *    
         * max_filtration_opt is always loaded with code 1 (and is thus hard-wired). 
         *    
         * max_filtration_rate fast value used is 0.55 (107 mg/mg per year)
         * clearance_rate_DO is 1.0 (0 - Tolerant / 2 - Sensitive )
         * clearance_rate_salinity is 7.5
        */
        #endregion

        public int salinity_opt;
        public int sediment_opt;
        public int dissolved_oxygen_opt;

        /// <summary>
        /// Defaults to code 1, which the explanation above lists as the only code loaded for this
        /// option.
        /// </summary>
        public int max_filtration_opt      = 1;
        public int temperature_opt         = 1;

        public float max_filtration_rate   = 0.55f;
        public float temperature_optimal   = 27;
        public float temperature_effect    = 0.015f;
        public float halved_rate_salinity  = 7.5f;
        public float one_half_rate_DO      = 1.0f;
        public float one_fourth_rate_DO    = 0.7f;
    }

    /// <summary>
    /// Fully defines the shellfish respiration.
    /// </summary>
    public class ShellfishRespiration {
        #region Respiration Explanation
        /*
         * For descriptions of opt flags, refer to ShellfishFiltration.
         * 
         * respiration_opt always = 1 (hard-wired in at load time)
         */
        #endregion
        public int temperature_opt;
        public int salinity_opt;
        public int sediment_opt;
        public int dissolved_oxygen_opt;

        /// <summary>
        /// The explanation above lists 1 as the only code loaded for this option.
        /// </summary>
        public int respiration_opt         = 1;

        public float basal_metabolic_rate  = 0.00000001f;
        public float ref_temperature       = 20.0f;
        public float temperature_coeff     = 1.066f;
        public float energy_consumption    = 4.82f;

    }

    /// <summary>
    /// Fully defines shellfish growth.
    /// </summary>
    public class ShellfishGrowth {
        public float assimilation_of_POC   = 0.5f;
        public float growth_efficiency     = 0.7f;
        public float assimilation_efficiency = 0.75f;

        /// <summary>
        /// Holds one entry per algal type, indexed in step with the algal types;
        /// ShellfishClass.ResizeArraysAlgaes keeps its length equal to the algal count.
        /// </summary>
        public List<float> assimilation_of_algaes;

        public ShellfishGrowth(int nalgae) {
            assimilation_of_algaes = new List<float>();
            for (int i = 0; i < nalgae; i++) {
                assimilation_of_algaes.Add(0f);
            }
        }
    }

    /// <summary>
    /// Fully defines shellfish excretion.
    /// </summary>
    public class ShellfishExcretion {
        public CarbonComponents fraction_of_carbon ;
        public SilicaComponents fraction_of_silica ;
        public PhosphorusComponents fraction_of_phosphorus ;
        public NitrogenComponents  fraction_of_nitrogen ;

        public ShellfishExcretion() {
            // Each fraction set starts from a component object built with false.
            fraction_of_carbon      = new CarbonComponents(false);
            fraction_of_silica      = new SilicaComponents(false);
            fraction_of_phosphorus  = new PhosphorusComponents(false);
            fraction_of_nitrogen    = new NitrogenComponents(false);
        }
    }

    /// <summary>
    /// Fully defines shellfish mortality.
    /// </summary>
    public class ShellfishMortality {
        public int     temperature_dependent_flag = 1;
        public float   ref_temperature            = 20.0f;
        public float   temperature_coeff          = 1.066f;
        public float   specific_rate              = 0.005f;
        /// <summary>
        /// Built with false in the constructor below, like the excretion fractions.
        /// </summary>
        public CarbonComponents dead_shellfish;

        public ShellfishMortality() {
            dead_shellfish = new CarbonComponents(false);
        }
    }

    /// <summary>
    /// Fully defines shellfish spawning.
    /// </summary>
    public class ShellfishSpawning {

        #region Explanation of flag_opt
        /*
         * if (flag_opt == 1) spawning_true = 1; 
         * else if (flag_opt == 2) spawning_true = 2; ... if dead 
         * else if (flag_opt == 3) spawning_true = 3; hermaphrodite spawning true = 1/4
         */
        #endregion

        public int   spawning_flag                    = 1;
        public float min_dry_weight                   = 0.3f;   // g
        public float min_temperature                  = 23f;    // C
        public float min_cumulative_reproductive_biomass= 0.5f; // g
    }

    /// <summary>
    /// Fully defines shellfish eggs.
    /// </summary>
    public class ShellfishEggs {
        public float dry_weight                    = 0.000013f; // g dry egg weight
        public float caloric_content               = 6133f;     // J/g tissue
        public float min_temp_to_survive           = 27.5f;
        public float max_temp_to_survive           = 32.5f;
        public float min_salt_to_survive           = 10.0f;
        public float max_salt_to_survive           = 27.5f;
    }

    /// <summary>
    /// Fully defines shellfish larvae.
    /// </summary>
    public class ShellfishLarvae {
        public float fraction_hatched                 = 0.3f;
        public float fraction_to_spat_survival        = 0.00000001f;
        public float fraction_recruited_per_spawn     = 0.3f;
        public float life_span                        = 15f; // w/o spawning
    }

    #region Shellfish Farms

    /// <summary>
    /// Defines a specific cell in a shellfish farm.
    /// </summary>
    public class GridCell {
        public int L;
        public int I;
        public int J;

        public GridCell() { }
    }

    /// <summary>
    /// Hold the initial conditions for a cell.
    /// </summary>
    public class ShellfishIC {
        /// <summary>
        /// Both arrays stay null until Resize is called with a positive count, and are indexed by
        /// shellfish class.
        /// </summary>
        public float[] individuals;
        public float[] weights;

        public ShellfishIC() {

        }

        public ShellfishIC(int NC)
            : this() {
            Resize(NC);
        }

        public void Resize(int NC) {
            // A count of zero or less leaves both arrays as they were, including null.
            if (NC > 0) {
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref individuals, NC);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref weights, NC);
            }
        }
    }

    /// <summary>
    /// Data structure for a shellfish farm cell.
    /// </summary>
    public class ShellfishCell {
        public GridCell address;
        public int zone;
        public ShellfishIC initial_conditions;
        /// <summary>
        /// Sized class count by harvest count, and only when both counts are positive.
        /// </summary>
        public float[][] harvest_rates;

        public ShellfishCell() {
            address = new GridCell();
            initial_conditions = new ShellfishIC();
        }

        /// <summary>
        /// Chains to the parameterless constructor, which already builds the address and the empty
        /// initial conditions that Resize needs.
        /// </summary>
        public ShellfishCell(int NC, int NH) :
            this() {
            address = new GridCell();
            Resize(NC, NH);
        }

        /// <summary>
        /// With NC of zero or less nothing is resized; with a positive NC but NH of zero or less,
        /// only the initial conditions are resized.
        /// </summary>
        public void Resize(int NC, int NH) {
            if (NC > 0) {
                initial_conditions.Resize(NC);
                if (NH > 0) {
                    EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D<float>(ref harvest_rates, NC, NH);
                }
            }
        }
    }

    /// <summary>
    /// Defines the harvest data for the shellfish farm module.
    /// </summary>
    public class ShellfishHarvest {
        public float[] mid_days;
        public float[][] min_sizes;

        /// <summary>
        /// Counts harvests by the length of mid_days and returns 0 until mid_days has been sized.
        /// </summary>
        public int Count {
            get {
                if (mid_days == null) return 0;
                return mid_days.Length;
            }
        }

        public ShellfishHarvest() {

        }

        public ShellfishHarvest(int NC, int NH)
            : this() {

            Resize(NC, NH);
        }

        public void Resize(int NC, int NH) {
            // Both counts must be positive; mid_days then gets one entry per harvest and min_sizes
            // gets a class count by harvest count table.
            if (NC > 0 && NH > 0) {
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref mid_days, NH);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D<float>(ref min_sizes, NC, NH);
            }
        }
    }

    /// <summary>
    /// Main data structure for the shellfish farm module.
    /// </summary>
    public class ShellfishFarmJSON {
        public int number_of_zones;
        public int number_of_harvests;
        public int number_of_cells;

        public ShellfishHarvest    shellfish_harvest;
        public List<ShellfishFarm> zones;
        public List<ShellfishCell> cells;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ShellfishFarmJSON() {
            zones = new List<ShellfishFarm>();
            cells = new List<ShellfishCell>();
        }

        /// <summary>
        /// Constructor initializing from a model class.
        /// </summary>
        /// <param name="model">Source model.</param>
        public ShellfishFarmJSON(Model model)
            : this() {

            // Reads the model's shellfish module directly, so the model must not be null here.
            ShellfishModule sfl = model.SFLModule;            
            if (sfl.Zones != null) {
                // The list is new but holds the module's own zone objects, so the renumbering
                // below also changes the IDs on the module's zones.
                zones.AddRange(sfl.Zones);
            }

            for (int i = 0; i < zones.Count; i++) {
                // IDs run from 1 in list order; for three zones they become 1, 2 and 3.
                zones[i].ID = i + 1;
            }

            // The harvest object and the cells list are shared with the module, not copied.
            shellfish_harvest = sfl.Harvest;
            cells = sfl.Cells;

            number_of_zones = zones.Count;
            number_of_harvests = sfl.NHR;
            // The zone count comes from the list, but the harvest and cell counts come from the
            // module's NHR and NSFCELLS counters.
            number_of_cells = sfl.NSFCELLS;
        }
    }

    /// <summary>
    /// Defines a shellfish farm zone.
    /// </summary>
    public class ShellfishFarm {
        public int ID;
        public string Name {
            get;
            set;
        }
        public int Type { get; set; }
        public float installed_depth { get; set; }

        public float[] death_rate { get; set; }

        /// <summary>
        /// Starts with an installed depth of 1.0 and one default death rate per shellfish class.
        /// </summary>
        public ShellfishFarm(int nsf) {
            installed_depth = 1.0f;
            Resize(nsf);
        }

        public void Resize(int nsf) {
            const float default_death_rate = 0.0034f;

            // A first call builds the array with every entry set to the default rate.
            if (death_rate == null) {
                death_rate = new float[nsf];
                for (int i = 0; i < nsf; i++) {
                    death_rate[i] = default_death_rate;
                }
            } else {
                // When the array already exists, the old length is recorded before resizing so
                // only the new slots get the default. Growing from 2 to 4 sets indices 2 and 3 to
                // 0.0034; shrinking fills nothing.
                int count = death_rate.GetLength(0);
                float[] rates = death_rate;
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref rates, nsf);
                if (count < nsf) {
                    for (int i = count; i < nsf; i++) {
                        rates[i] = default_death_rate;
                    }
                }
                death_rate = rates;
            }
        }

        public override string ToString() {
            // Returns Name, which is null until it is set.
            return Name;
        }
    }
    #endregion
}
