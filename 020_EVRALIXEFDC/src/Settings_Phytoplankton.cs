/*
 * Defines the JSON-shaped phytoplankton settings built from the model's PhytoplanktonModule.
 * PhytoplanktonData collects one PhytoplanktonGroup per active class, numbering them from 1 in
 * class order, and each group copies its class's scalars and sub-objects and passes the zone
 * arrays through DeepClone. Fields marked JsonIgnore stay in memory but are left out of
 * Newtonsoft.Json output, so the per-zone arrays and the two module flags are not serialized. The
 * nested classes hold growth, metabolism, predation, death, velocity-limitation and
 * hydrodynamic-feedback parameters with the defaults a new group starts from.
 */
using System.Collections.Generic;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    // Represents EFDC phytoplankton json format
    public class PhytoplanktonData
    {

        /// <summary>
        /// Copied from the module for in-memory use only; JsonIgnore keeps both flags out of the
        /// JSON.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int initial_flag;
        [Newtonsoft.Json.JsonIgnore]
        public int growth_kinetic_flag;


        public float version = 1;
        /// <summary>
        /// The default of 1 applies only to the parameterless constructor, whose groups list is
        /// empty; the model constructor overwrites it with the real count, which can be 0.
        /// </summary>
        public int number_of_groups = 1;
        public List<PhytoplanktonGroup> groups;

        /// <summary>
        /// Also run first by the model constructor through this(), so groups is never null in
        /// either path.
        /// </summary>
        public PhytoplanktonData()
        {
            groups = new List<PhytoplanktonGroup>();
        }

        public PhytoplanktonData(Model model): this()
        {
            PhytoplanktonModule phyto = model.PhytoModule;
            groups.Clear();

            // A null class list produces zero groups rather than an error.
            if (phyto.Classes != null)
            {
                int n = 0;
                foreach (PhytoplanktonClass item in phyto.Classes)
                {
                    // Inactive classes are skipped without consuming an index: with classes A
                    // active, B inactive and C active, A gets index 1 and C gets index 2.
                    if (item.IsActive)
                    {
                        n++;
                        PhytoplanktonGroup pg = new PhytoplanktonGroup(item);
                        pg.index = n;
                        groups.Add(pg);
                    }

                }
            }

            // Equals the number of active classes, and is 0 when Classes is null or none are
            // active.
            number_of_groups = groups.Count;
            this.initial_flag = phyto.initial_flag;
            this.growth_kinetic_flag= phyto.growth_kinetic_flag;
        }


    }

    // Represents EFDC phytoplanton group/class in json
    public class PhytoplanktonGroup
    {
        public string name = "Algae 1";

        /// <summary>
        /// index is the one-based position among active groups assigned by PhytoplanktonData, while
        /// group_index is copied separately from the source class.
        /// </summary>
        public int index = 1;
        public int group_index;

        public int mobility_flag = 1;
        public int salinity_toxicity_flag;
        public int vegetative_limit;
        public int winter_bloom_flag;
        public int silica_active_flag;

        public float settling_velocity;

        public float carbon_to_biomass_ratio = 3.8f;
        public float carbon_to_chla_ratio;
        public float O2_to_C_ratio = 2.67f;
        public float O2_to_N_ratio = 4.33f;
        public float light_extinction_due_to_shading = 0.01f;

        public float layerthreshold = 40;
        public float minimum_depth = 1.0f;

        /// <summary>
        /// Per-zone arrays are excluded from JSON and are filled only by the class-based
        /// constructor; the parameterless constructor leaves them null.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public float[] max_growth_zone;
        [Newtonsoft.Json.JsonIgnore]
        public float[] max_metabolism_zone;
        [Newtonsoft.Json.JsonIgnore]
        public float[] max_predation_zone;
        [Newtonsoft.Json.JsonIgnore]
        public float[] optimal_depth_zone;
        [Newtonsoft.Json.JsonIgnore]
        public float[] settling_zone;
        [Newtonsoft.Json.JsonIgnore]
        public float[] KHRa_zone;
        [Newtonsoft.Json.JsonIgnore]
        public float[] plant_density_zone;
        [Newtonsoft.Json.JsonIgnore]
        public float[] initial_biomass_zone;
        [Newtonsoft.Json.JsonIgnore]
        public float[] minimum_biomass_zone;

        [Newtonsoft.Json.JsonIgnore]
        public float[] KDCalgm_zone;
        [Newtonsoft.Json.JsonIgnore]
        public float[,] velocity_limitation_zone;

        public int growth_velocity_limitation_option;
        public int use_hydro_feedback;

        public int laminar_flow_option;
        public float base_depth;
        public float maximum_length = 50f;

        /// <summary>
        /// Held in memory from the class's IC_Constant but not serialized.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public float initial_conditions;
        /// <summary>
        /// Each sub-object gets its own default instance from the parameterless constructor but is
        /// taken from the source class by the class-based constructor.
        /// </summary>
        public PhytoplanktonGrowth growth;
        public PhytoplanktonMetabolism metabolism;
        public PhytoplanktonPredation predation;
        public PhytoplanktonDeath death;
        public Stoichiometry stoichiometry;
        public Velocity_Limitation vel_lim;
        public Hydrodynamic_Feedback hydro_feedback;

        public int variable_settling;

        public float amplitude = 2.0f;
        public float phase_shift = 1.570796f;

        public float cell_density_min = 920.0f;
        public float cell_density_max = 1065.0f;
        public float cell_density_init = 980.0f;
        public float cell_to_colony_ratio = 1.0f;
        public float cell_drag_coefficient = 1.0f;
        public float cell_radius = 0.00006f;

        public float cell_light_min = 5.45f;
        public float cell_light_sat = 60.77f;

        public float cell_increase_c1 = 0.0001219f;
        public float cell_increase_c2 = -0.000275f;

        public float cell_decrease_f1 = -0.00001587f;
        public float cell_decrease_f2 = 0.0164f;

        /// <summary>
        /// Creates every sub-object so a group made without a source class can be serialized with
        /// full default blocks.
        /// </summary>
        public PhytoplanktonGroup()
        {
            growth = new PhytoplanktonGrowth();
            metabolism = new PhytoplanktonMetabolism();
            predation = new PhytoplanktonPredation();
            death = new PhytoplanktonDeath();
            stoichiometry = new Stoichiometry();
            vel_lim = new Velocity_Limitation();
            hydro_feedback = new Hydrodynamic_Feedback();
        }

        /// <summary>
        /// Does not chain to the parameterless constructor; every field except index is assigned
        /// from the class, and index keeps its default 1 until PhytoplanktonData sets it.
        /// </summary>
        public PhytoplanktonGroup(PhytoplanktonClass grp)
        {

            //General
            this.name = grp.Name;
            this.group_index = grp.group_index;

            this.mobility_flag = grp.mobility_flag;
            this.silica_active_flag = grp.silica_active_flag;
            this.salinity_toxicity_flag= grp.salinity_toxicity_flag;
            this.winter_bloom_flag= grp.winter_bloom_flag;

            this.carbon_to_biomass_ratio = grp.carbon_to_biomass_ratio;
            this.vegetative_limit = grp.vegetative_limit;

            this.settling_velocity = grp.settling_velocity;
            this.carbon_to_chla_ratio = grp.carbon_to_chla_ratio;

            this.O2_to_C_ratio = grp.O2_to_C_ratio;
            this.O2_to_N_ratio= grp.O2_to_N_ratio;


            //Initial conditions and Rate Constants
            this.initial_conditions = grp.IC_Constant;
            this.stoichiometry = grp.stoichiometry;

            // These are plain reference assignments of class instances, so the group and its
            // source class share one growth, metabolism, predation, death, vel_lim and
            // hydro_feedback object, and edits through one show in the other.
            this.growth = grp.growth;
            this.metabolism = grp.metabolism;
            this.predation = grp.predation;
            this.death = grp.death;
            this.vel_lim = grp.vel_lim;
            this.hydro_feedback = grp.hydro_feedback;

            this.variable_settling = grp.variable_settling;
            this.amplitude = grp.amplitude;
            this.phase_shift = grp.phase_shift;
            this.cell_density_min = grp.cell_density_min;
            this.cell_density_max = grp.cell_density_max;
            this.cell_density_init = grp.cell_density_init;
            this.cell_to_colony_ratio = grp.cell_to_colony_ratio;
            this.cell_drag_coefficient = grp.cell_drag_coefficient;
            this.cell_radius = grp.cell_radius;
            this.cell_light_min = grp.cell_light_min;
            this.cell_light_sat = grp.cell_light_sat;
            this.cell_increase_c1 = grp.cell_increase_c1;
            this.cell_increase_c2 = grp.cell_increase_c2;
            this.cell_decrease_f1 = grp.cell_decrease_f1;
            this.cell_decrease_f2 = grp.cell_decrease_f2;
            this.minimum_depth = grp.minimum_depth;

            //Zones
            this.settling_zone = DeepCopyByExpressionTrees.DeepClone(grp.settling_zone, null);

            this.max_growth_zone = DeepCopyByExpressionTrees.DeepClone(grp.max_growth_zone, null);
            this.max_metabolism_zone = DeepCopyByExpressionTrees.DeepClone(grp.max_metabolism_zone, null);
            this.max_predation_zone = DeepCopyByExpressionTrees.DeepClone(grp.max_predation_zone, null);
            this.optimal_depth_zone = DeepCopyByExpressionTrees.DeepClone(grp.optimal_depth_zone, null);
            this.KDCalgm_zone = DeepCopyByExpressionTrees.DeepClone(grp.KDCalgm_zone, null);
            this.KHRa_zone = DeepCopyByExpressionTrees.DeepClone(grp.KHRa_zone, null);

            this.plant_density_zone= DeepCopyByExpressionTrees.DeepClone(grp.plant_density_zone, null);
            this.initial_biomass_zone = DeepCopyByExpressionTrees.DeepClone(grp.initial_biomass_zone, null);
            this.minimum_biomass_zone = DeepCopyByExpressionTrees.DeepClone(grp.minimum_biomass_zone, null);

            // The velocity limitation zone is two-dimensional, unlike the other zone arrays.
            this.velocity_limitation_zone = DeepCopyByExpressionTrees.DeepClone(grp.velocity_limitation_zone, null);

            this.light_extinction_due_to_shading = grp.light_extinction_due_to_shading;
            this.layerthreshold = grp.layerthreshold;


            this.growth_velocity_limitation_option = grp.growth_velocity_limitation_option; //growth velocity limitation option
            this.use_hydro_feedback = grp.use_hydro_feedback; // Flag for using hydrodynamic feedback 
            this.laminar_flow_option = grp.laminar_flow_option;
            this.base_depth = grp.base_depth;
            this.maximum_length = grp.maximum_length;
        }


    }

    public class PhytoplanktonGrowth
    {
        public float max_growth_rate = 1.8f;
        public OptimalTemperature optimal_growth;

        public float photosynthesis_O2_to_C_ratio = 2.67f;
        public float phosphorus_half_saturation = 0.001f;
        public float nitrogen_half_saturation =0.010f;
        public float silica_half_saturation= 0.05f;
        public float CO2_half_saturation = 0.01f;
        public float halved_microsystis_growth_salinity = 1.0f;
        public float optimal_depth = 1.0f;

        public float plant_density_half_saturation_factor = 6.5f;
        public float maximum_biomass = 1000f;
        public float minimum_biomass = 0.01f;

        public PhytoplanktonGrowth()
        {
            // Created here so a default growth block always carries its temperature settings.
            optimal_growth = new OptimalTemperature();
        }
    }

    public class PhytoplanktonMetabolism
    {
        public float reference_rate= 0.186f;
        public float reference_temperature = 20; 
        public float effect_of_temperature = 0.069f;

        public float respiration_O2_to_C_ratio = 2.67f;

        public float half_sat_DOC_excretion = 0.5f;

        public CarbonComponents fraction_of_carbon;
        public PhosphorusComponents fraction_of_phosphorus;
        public NitrogenComponents fraction_of_nitrogen;
        public SilicaComponents fraction_of_silica;

        /// <summary>
        /// Starts from component defaults built with false, then sends all metabolism phosphorus
        /// and nitrogen to the dissolved organic pool: DOP and DON are 1, the other three fractions
        /// 0, each set still summing to 1.
        /// </summary>
        public PhytoplanktonMetabolism()
        {
            fraction_of_carbon = new CarbonComponents(false);

            fraction_of_phosphorus = new PhosphorusComponents(false);
            // different from global settings
            fraction_of_phosphorus.RPOP = 0.0f;
            fraction_of_phosphorus.LPOP = 0.0f;
            fraction_of_phosphorus.DOP = 1.0f;
            fraction_of_phosphorus.PO4 = 0.0f;

            fraction_of_nitrogen = new NitrogenComponents(false);
            // different from global settings
            fraction_of_nitrogen.RPON = 0;
            fraction_of_nitrogen.LPON = 0;
            fraction_of_nitrogen.DON = 1;
            fraction_of_nitrogen.NH4 = 0;

            fraction_of_silica = new SilicaComponents(false);
        }
    }

    public class PhytoplanktonPredation
    {
        public float predation_rate= 0.01f;
        public OptimalTemperature optimal_predation;
        public CarbonComponents fraction_of_carbon;
        public PhosphorusComponents fraction_of_phosphorus;
        public NitrogenComponents fraction_of_nitrogen;
        public SilicaComponents fraction_of_silica;

        /// <summary>
        /// A second temperature object separate from optimal_predation; both are created in the
        /// constructor and serialized as distinct blocks.
        /// </summary>
        public OptimalTemperature optimal_temperature;
        public PhytoplanktonPredation()
        {
            this.optimal_predation = new OptimalTemperature();
            fraction_of_carbon = new CarbonComponents(false);

            fraction_of_phosphorus = new PhosphorusComponents(false);
            // Predation splits phosphorus 0.1 + 0.2 + 0.5 + 0.2 = 1 across RPOP, LPOP, DOP and
            // PO4.
            fraction_of_phosphorus.RPOP = 0.1f;
            fraction_of_phosphorus.LPOP = 0.2f;
            fraction_of_phosphorus.DOP = 0.5f;
            fraction_of_phosphorus.PO4 = 0.2f;


            fraction_of_nitrogen = new NitrogenComponents(false);
            // Nitrogen splits 0.35 + 0.55 + 0.1 + 0 = 1 across RPON, LPON, DON and NH4.
            fraction_of_nitrogen.RPON = 0.35f;
            fraction_of_nitrogen.LPON = 0.55f;
            fraction_of_nitrogen.DON = 0.1f;
            fraction_of_nitrogen.NH4 = 0;

            fraction_of_silica = new SilicaComponents(false);

            optimal_temperature = new OptimalTemperature();
        }
    }

    public class PhytoplanktonDeath
    {
        public PhytoplanktonSediment fraction_to_sediment_diagenesis;

        public PhytoplanktonDeath()
        {
            fraction_to_sediment_diagenesis = new PhytoplanktonSediment();
        }
    }
    
    public class PhytoplanktonSediment
    {
        public float[] PON;
        public float[] POP;
        public float[] POC;

        public PhytoplanktonSediment()
        {
            // Each array divides particulate N, P and C into three fractions of 0.6, 0.3 and 0.1,
            // summing to 1; new arrays per instance keep groups from sharing them.
            PON = new float[3] { 0.6f, 0.3f, 0.1f };
            POP = new float[3] { 0.6f, 0.3f, 0.1f };
            POC = new float[3] { 0.6f, 0.3f, 0.1f };
        }
    }

    public class Hydrodynamic_Feedback {
        /// <summary>
        /// blocking_factor starts at 0, while drag coefficient, stem diameter and stem density have
        /// nonzero defaults.
        /// </summary>
        public float blocking_factor;
        public float  dragcoefficient = 1.0f;
        public float  stemdiameter = 0.02f;
        public float  stemdensity = 30.0f;

        public Hydrodynamic_Feedback()
        {
        }
    }

    public class Velocity_Limitation
    {
        /// <summary>
        /// Defaults of 0.25 for half-saturation velocity and 0.15 for minimum velocity apply
        /// whenever a group is created without a source class.
        /// </summary>
        public float half_saturation_velocity = 0.25f;
        public float mininum_velocity = 0.15f;
    
        /// <summary>
        /// Coefficients a to e default to 1, 12, 0.3, 0.25 and 2.
        /// </summary>
        public float lf_param_a = 1f;
        public float lf_param_b = 12f;
        public float lf_param_c = 0.3f;
        public float lf_param_d = 0.25f;
        public float lf_param_e = 2f;

        public Velocity_Limitation()
        {
        }
    }
}
