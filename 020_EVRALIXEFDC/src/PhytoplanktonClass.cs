/*
 * Holds the settings of one phytoplankton group in the water column: flags and ratios, per-zone
 * parameter arrays, and sub-objects for growth, metabolism, predation, death, stoichiometry,
 * velocity limitation and hydrodynamic feedback. An instance comes from the id constructor, which
 * builds fresh sub-objects and sizes the zone arrays, or from the group constructor, which runs
 * the id constructor with zero zones and then copies a PhytoplanktonGroup. ResizeArrays must run
 * with at least the module's zone count before Init_BioZones fills each zone from defaults and the
 * module's WQALGMP table. GetSetting copies another instance into this one: zone arrays and
 * initial conditions pass through DeepClone, while the sub-objects are assigned directly.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using Newtonsoft.Json;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Inherits ID, Name, Units, UnitLabel and IC_Constant from WaterColumnClass; this class sets
    /// or copies them in its constructors and in GetSetting.
    /// </summary>
    public class PhytoplanktonClass : WaterColumnClass
    {
        /// <summary>
        /// Init_BioZones reads this as positive or not: with 1 each zone's maximum growth becomes
        /// 2.5, and with 0 or a negative value it becomes 1.
        /// </summary>
        public int mobility_flag = 1;
        /// <summary>
        /// Starts at -1; GetSetting copies it, but the group constructor never sets it, so a
        /// group-built instance keeps -1.
        /// </summary>
        public int CDGM = -1;
        public int group_index;
        public int salinity_toxicity_flag;
        public int vegetative_limit;
        public int winter_bloom_flag;
        public int silica_active_flag;
        public float settling_velocity;

        public float carbon_to_chla_ratio = 0.065f;
        public float carbon_to_biomass_ratio = 3.8f;
        public float O2_to_C_ratio = 2.67f;
        public float O2_to_N_ratio = 4.33f;

        
        public float light_extinction_due_to_shading = 0.01f; // WQCHLA(37)
        public float layerthreshold = 40f;
        public int growth_velocity_limitation_option;
        
        /// <summary>
        /// The JsonIgnore arrays are indexed by water quality zone and are neither written to nor
        /// read from JSON, so after loading they hold whatever the constructor's nwqz produced and
        /// must be resized and filled again.
        /// </summary>
        [JsonIgnore] public float[] max_growth_zone;
        [JsonIgnore] public float[] max_predation_zone;
        [JsonIgnore] public float[] max_metabolism_zone;
        [JsonIgnore] public float[] optimal_depth_zone;
        [JsonIgnore] public float[] settling_zone;
        [JsonIgnore] public float[] KHRa_zone;
        [JsonIgnore] public float[] plant_density_zone;
        [JsonIgnore] public float[] initial_biomass_zone;
        [JsonIgnore] public float[] minimum_biomass_zone;
        [JsonIgnore] public float[] KDCalgm_zone;
        /// <summary>
        /// Seven rows by one column per zone; Init_BioZones fills the rows from WQALGMP rows 0, 1,
        /// 3, 4, 5, 6 and 7, because row 2 goes to plant_density_zone instead.
        /// </summary>
        [JsonIgnore] public float[,] velocity_limitation_zone;
        public int use_hydro_feedback;
        public int laminar_flow_option;
        public float base_depth;

        // IBMSM - Biology Mass Specific Model
        public float maximum_length = 50f;
        public int variable_settling;
        public float amplitude = 2f;
        /// <summary>
        /// Half of pi, about 1.5708 radians.
        /// </summary>
        public float phase_shift = (float)(Math.PI / 2);
        public float cell_density_min = 920f;
        public float cell_density_max = 1065f;
        public float cell_density_init = 980f;
        public float cell_to_colony_ratio = 1f;  // CCFC
        public float cell_drag_coefficient = 1f; // RKCD
        public float cell_radius = 6e-5f;
        public float cell_light_min = 5.45f;
        public float cell_light_sat = 60.77f;
        public float cell_increase_c1 = 1.219e-4f;
        public float cell_increase_c2 = -2.75e-4f;
        public float cell_decrease_f1 = -1.587e-5f;
        public float cell_decrease_f2 = 0.0164f;
        public float minimum_depth = 1f; // WQKCHL0


        public PhytoplanktonGrowth growth;
        public PhytoplanktonMetabolism metabolism;
        public PhytoplanktonPredation predation;
        public PhytoplanktonDeath death;
        public Stoichiometry stoichiometry;
        public Velocity_Limitation vel_lim;
        public Hydrodynamic_Feedback hydro_feedback;

        /// <summary>
        /// Json.NET calls this constructor and then sets the remaining public fields, so the
        /// sub-objects created below are replaced by any serialized ones; called with only an id,
        /// the zone arrays get length 0.
        /// </summary>
        [JsonConstructor]
        public PhytoplanktonClass(int id,  int nwqz = 0) : base(id)
        {
            // For id 3 the default name is "Algae 3"; the group constructor and GetSetting
            // overwrite it.
            Name = $"Algae {id}";
            Units = new UnitCarbonMilligramPerLiter();
            UnitLabel = "mg C/L";
            stoichiometry = new Stoichiometry();
            growth = new PhytoplanktonGrowth();
            metabolism = new PhytoplanktonMetabolism();
            predation = new PhytoplanktonPredation();
            death = new PhytoplanktonDeath();
            vel_lim = new Velocity_Limitation();
            hydro_feedback = new Hydrodynamic_Feedback();
            // Runs last, so the zone arrays are sized after the sub-objects exist; nwqz 0 leaves
            // them empty.
            ResizeArrays(nwqz);
        }
        /// <summary>
        /// Each helper receives the field by ref, so the field itself may be replaced by an array
        /// of the new size; call this again whenever the zone count changes, before any zone is
        /// indexed.
        /// </summary>
        public void ResizeArrays(int nwqz)
        {
            ArrayResize.Resize1D(ref settling_zone, nwqz);
            ArrayResize.Resize1D(ref max_growth_zone, nwqz);
            ArrayResize.Resize1D(ref max_metabolism_zone, nwqz);
            ArrayResize.Resize1D(ref max_predation_zone, nwqz);
            ArrayResize.Resize1D(ref optimal_depth_zone, nwqz);
            ArrayResize.Resize1D(ref initial_biomass_zone, nwqz);
            ArrayResize.Resize1D(ref minimum_biomass_zone, nwqz);
            ArrayResize.Resize1D(ref KDCalgm_zone, nwqz);
            ArrayResize.Resize1D(ref KHRa_zone, nwqz);
            ArrayResize.Resize1D(ref plant_density_zone, nwqz);
            // Row count 7 matches the seven rows that Init_BioZones writes for each zone.
            ArrayResize.Resize2D(ref velocity_limitation_zone, 7, nwqz);
        }
        /// <summary>
        /// Overwrites every zone from 0 to wq.NWQZ - 1 with the same values, so any array shorter
        /// than NWQZ throws IndexOutOfRangeException. Only column 0 of WQALGMP is read, so every
        /// zone receives identical plant density and velocity limits.
        /// </summary>
        public void Init_BioZones(WaterQualityModule wq)
        {
            for (int i = 0; i < wq.NWQZ; i++) {
                // Example: mobility_flag 1 gives 2.5 in every zone, and 0 gives 1.
                max_growth_zone[i] = mobility_flag > 0 ? 2.5f : 1f;
                max_metabolism_zone[i] = 0.01f;
                max_predation_zone[i] = 0.01f;
                optimal_depth_zone[i] = 1f;
                settling_zone[i] = 0.02f;
                initial_biomass_zone[i] = 0.5e-3f;
                minimum_biomass_zone[i] = 0.5e-3f;
                // Each zone takes the module-wide KDCalg value at the time of this call; later
                // changes to wq.KDCalg do not reach these arrays.
                KDCalgm_zone[i] = wq.KDCalg;
                KHRa_zone[i] = 0.5f;
                // WQALGMP row 2 supplies plant density, and the velocity rows skip it.
                plant_density_zone[i] = wq.WQALGMP[2, 0];

                velocity_limitation_zone[0, i] = wq.WQALGMP[0, 0];
                velocity_limitation_zone[1, i] = wq.WQALGMP[1, 0];
                velocity_limitation_zone[2, i] = wq.WQALGMP[3, 0];
                velocity_limitation_zone[3, i] = wq.WQALGMP[4, 0];
                velocity_limitation_zone[4, i] = wq.WQALGMP[5, 0];
                velocity_limitation_zone[5, i] = wq.WQALGMP[6, 0];
                velocity_limitation_zone[6, i] = wq.WQALGMP[7, 0];
            }
        }
       /// <summary>
       /// Copies every setting from cls into this instance; cls and both Units objects must be
       /// non-null. Units keeps its own object and only receives cls.Units through GetUnits.
       /// </summary>
       public void GetSetting(PhytoplanktonClass cls) {
            ID = cls.ID;
            Name = cls.Name;
            UnitLabel = cls.UnitLabel;
            Units.GetUnits(cls.Units);
            CDGM = cls.CDGM;
            winter_bloom_flag = cls.winter_bloom_flag;
            mobility_flag = cls.mobility_flag;
            group_index = cls.group_index;
            salinity_toxicity_flag = cls.salinity_toxicity_flag;
            vegetative_limit = cls.vegetative_limit;
            settling_velocity = cls.settling_velocity;
            silica_active_flag = cls.silica_active_flag;
            carbon_to_chla_ratio = cls.carbon_to_chla_ratio;
            carbon_to_biomass_ratio = cls.carbon_to_biomass_ratio;
            O2_to_C_ratio = cls.O2_to_C_ratio;
            O2_to_N_ratio = cls.O2_to_N_ratio;
            // IC_Constant and all the zone arrays pass through DeepClone, but the sub-objects
            // below are assigned directly; if they are reference types, a change made through one
            // instance shows in the other.
            IC_Constant = cls.IC_Constant.DeepClone();
            stoichiometry = cls.stoichiometry;
            growth = cls.growth;
            metabolism = cls.metabolism;
            predation = cls.predation;
            death = cls.death;
            vel_lim = cls.vel_lim;
            hydro_feedback = cls.hydro_feedback;
            // The cloned arrays take cls's sizes, so afterwards they may no longer match the zone
            // count given to ResizeArrays.
            settling_zone = cls.settling_zone.DeepClone();
            max_growth_zone = cls.max_growth_zone.DeepClone();
            max_metabolism_zone = cls.max_metabolism_zone.DeepClone();
            max_predation_zone = cls.max_predation_zone.DeepClone();
            optimal_depth_zone = cls.optimal_depth_zone.DeepClone();
            KDCalgm_zone = cls.KDCalgm_zone.DeepClone();
            KHRa_zone = cls.KHRa_zone.DeepClone();
            plant_density_zone = cls.plant_density_zone.DeepClone();
            initial_biomass_zone = cls.initial_biomass_zone.DeepClone();
            minimum_biomass_zone = cls.minimum_biomass_zone.DeepClone();
            velocity_limitation_zone = cls.velocity_limitation_zone.DeepClone();
            light_extinction_due_to_shading = cls.light_extinction_due_to_shading;
            layerthreshold = cls.layerthreshold;
            growth_velocity_limitation_option = cls.growth_velocity_limitation_option;
            use_hydro_feedback = cls.use_hydro_feedback;
            laminar_flow_option = cls.laminar_flow_option;
            base_depth = cls.base_depth;
            maximum_length = cls.maximum_length;
            variable_settling = cls.variable_settling;
            amplitude = cls.amplitude;
            phase_shift = cls.phase_shift;
            cell_density_min = cls.cell_density_min;
            cell_density_max = cls.cell_density_max;
            cell_density_init = cls.cell_density_init;
            cell_to_colony_ratio = cls.cell_to_colony_ratio;
            cell_drag_coefficient = cls.cell_drag_coefficient;
            cell_radius = cls.cell_radius;
            cell_light_min = cls.cell_light_min;
            cell_light_sat = cls.cell_light_sat;
            cell_increase_c1 = cls.cell_increase_c1;
            cell_increase_c2 = cls.cell_increase_c2;
            cell_decrease_f1 = cls.cell_decrease_f1;
            cell_decrease_f2 = cls.cell_decrease_f2;
            minimum_depth = cls.minimum_depth;
        }
        /// <summary>
        /// Chains to the id constructor with zero zones, so the default name, units and fresh
        /// sub-objects exist first and are then replaced by the group's values.
        /// </summary>
        public PhytoplanktonClass(int id, PhytoplanktonGroup grp):this(id, 0)
        {
            Name = grp.name;
            winter_bloom_flag = grp.winter_bloom_flag;
            mobility_flag = grp.mobility_flag;
            // Only an exact 0 triggers this; a negative flag skips it, even though Init_BioZones
            // treats it like 0.
            if (mobility_flag == 0) {
                stoichiometry.factor_to_modify_C_to_P_ratio = 0.5f;
            }
            group_index = grp.group_index;
            salinity_toxicity_flag = grp.salinity_toxicity_flag;
            vegetative_limit = grp.vegetative_limit;
            settling_velocity = grp.settling_velocity;
            silica_active_flag = grp.silica_active_flag;
            carbon_to_chla_ratio = grp.carbon_to_chla_ratio;
            carbon_to_biomass_ratio = grp.carbon_to_biomass_ratio;
            O2_to_C_ratio = grp.O2_to_C_ratio;
            O2_to_N_ratio = grp.O2_to_N_ratio;
            // The group's initial conditions are assigned directly here, whereas GetSetting passes
            // IC_Constant through DeepClone.
            IC_Constant = grp.initial_conditions;
            // The group's stoichiometry object replaces the one the chained constructor created.
            stoichiometry = grp.stoichiometry;
            growth = grp.growth;
            metabolism = grp.metabolism;
            predation = grp.predation;
            death = grp.death;
            vel_lim = grp.vel_lim;
         
            hydro_feedback = grp.hydro_feedback;
            // These cell parameters are assigned again further down from the same group fields;
            // the later assignment is the one that stands.
            variable_settling = grp.variable_settling;
            amplitude = grp.amplitude;
            phase_shift = grp.phase_shift;
            cell_density_min = grp.cell_density_min;
            cell_density_max = grp.cell_density_max;
            cell_density_init = grp.cell_density_init;
            cell_to_colony_ratio = grp.cell_to_colony_ratio;
            cell_drag_coefficient = grp.cell_drag_coefficient;
            cell_radius = grp.cell_radius;
            cell_light_min = grp.cell_light_min;
            cell_light_sat = grp.cell_light_sat;
            cell_increase_c1 = grp.cell_increase_c1;
            cell_increase_c2 = grp.cell_increase_c2;
            cell_decrease_f1 = grp.cell_decrease_f1;
            cell_decrease_f2 = grp.cell_decrease_f2;
            minimum_depth = grp.minimum_depth;
            // The zone arrays take the group's lengths, replacing the empty arrays from the
            // chained constructor.
            settling_zone = grp.settling_zone.DeepClone();
            max_growth_zone = grp.max_growth_zone.DeepClone();
            max_metabolism_zone = grp.max_metabolism_zone.DeepClone();
            max_predation_zone =grp.max_predation_zone.DeepClone();
            optimal_depth_zone = grp.optimal_depth_zone.DeepClone();
            KDCalgm_zone = grp.KDCalgm_zone.DeepClone();
            KHRa_zone = grp.KHRa_zone.DeepClone();
            plant_density_zone = grp.plant_density_zone.DeepClone();
            initial_biomass_zone = grp.initial_biomass_zone.DeepClone();
            minimum_biomass_zone = grp.minimum_biomass_zone.DeepClone();
            velocity_limitation_zone = grp.velocity_limitation_zone.DeepClone();
            light_extinction_due_to_shading = grp.light_extinction_due_to_shading;
            layerthreshold = grp.layerthreshold;
            growth_velocity_limitation_option = grp.growth_velocity_limitation_option;
            use_hydro_feedback =grp.use_hydro_feedback;
            laminar_flow_option =grp.laminar_flow_option;
            base_depth = grp.base_depth;
            maximum_length = grp.maximum_length;
            variable_settling = grp.variable_settling;
            amplitude = grp.amplitude;
            phase_shift = grp.phase_shift;
            cell_density_min =grp.cell_density_min;
            cell_density_max = grp.cell_density_max;
            cell_density_init = grp.cell_density_init;
            cell_to_colony_ratio =grp.cell_to_colony_ratio;
            cell_drag_coefficient = grp.cell_drag_coefficient;
            cell_radius = grp.cell_radius;
            cell_light_min =grp.cell_light_min;
            cell_light_sat =grp.cell_light_sat;
            cell_increase_c1 = grp.cell_increase_c1;
            cell_increase_c2 =grp.cell_increase_c2;
            cell_decrease_f1 =grp.cell_decrease_f1;
            cell_decrease_f2 =grp.cell_decrease_f2;
            minimum_depth = grp.minimum_depth;
        }
        /// <summary>
        /// Returns Name, for example "Algae 3" for an instance built from id 3 alone, or the
        /// group's name for one built from a group.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
  }
