using EVRALIX.Common.Interfaces;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Converters;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.WaterColumn;
using FluentValidation;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;


namespace EVRALIX.Data.InputDataModels.Phytoplankton
{
    /// <summary>
    /// Phytoplankton - defines yaml phytoplankton attributes, zone variables, growth/metabolism, biota interactions
    /// </summary>
    public class PhytoplanktonClass : WaterColumnClass, IResizable
    {
        /// <summary>
        /// default 1
        /// </summary>
        public int index = 1;

        /// <summary>
        /// default -1
        /// </summary>
        public int CDGM = -1;

        /// <summary>
        /// default 1
        /// </summary>
        public int mobility_flag = 1;

        /// <summary>
        /// flag: indicates an actinobacteria group, which cannot fix N2 - 0 | 1
        /// </summary>
        public int actinobacteria_flag;

        /// <summary>
        /// group index
        /// </summary>
        public int group_index;

        /// <summary>
        /// flag for salinity toxicity
        /// </summary>
        public int salinity_toxicity_flag;

        /// <summary>
        /// flags: indicate whether the organisms can grow above an indicated threshold: 0 = no simulation; 1 = simulate
        /// </summary>
        public int vegetative_limit;

        /// <summary>
        /// flag: indicate whether the organisms can persist through winter (or not) - 0 | 1
        /// </summary>
        public int winter_bloom_flag;

        /// <summary>
        /// flag to indicate that the growth/metabolism for this wqgroup is based on the silica cycle or is independent of silica.  0 = no, 1 = yes
        /// </summary>
        public int silica_active_flag;

        /// <summary>
        /// Settling velocity: 0 through inf (1/day)
        /// </summary>
        public float settling_velocity;

        /// <summary>
        /// carbon to chlorphyll a ratio
        /// </summary>
        public float carbon_to_chla_ratio = 0.065f;

        /// <summary>
        /// carbon to biomass ratio
        /// </summary>
        public float carbon_to_biomass_ratio = 3.8f;

        /// <summary>
        /// Ratio of oxygen to carbon generation during primary production
        /// </summary>
        [JsonProperty("O2_to_C_ratio")]
        public float O2_to_C_ratio = 2.67f;

        /// <summary>
        /// Ratio of oxygen consumption to total N produced during respiration / excretion
        /// </summary>
        [JsonProperty("O2_to_N_ratio")]
        public float O2_to_N_ratio = 4.33f;

        /// <summary>
        /// Light extinction due to shading - 0 | 0.01
        /// </summary>
        public float light_extinction_due_to_shading = 0.01f;

        /// <summary>
        /// Layer depth threshold to stop biota settling
        /// </summary>
        public float layerthreshold = 40.0f;

        /// <summary>
        /// flag for Phyto Sim for growth velocity limitation option
        /// </summary>
        public int growth_velocity_limitation_option;

        /// <summary>
        /// flag for Phyto Sim on whether to use hydrodynamic feedback: 0 = no or run in webstor, 1 = yes
        /// </summary>
        public int use_hydro_feedback;

        /// <summary>
        /// flag for Phyto Sim for flow options
        /// </summary>
        public int laminar_flow_option;

        /// <summary>
        /// for biota simulation
        /// </summary>
        public float base_depth;

        /// <summary>
        /// for biota simulation. Maximum theoretical length for elongated structures
        /// </summary>
        public float maximum_length = 50.0f;

        /// <summary>
        /// for phyto sim with variable settling option
        /// </summary>
        public float burial_rate;

        /// <summary>
        /// flag for Phyto Sim for variable settling option
        /// </summary>
        public int variable_settling;

        /// <summary>
        /// for phyto sim without variable settling option - amplitude of sinewave
        /// </summary>
        public float amplitude = 2.0f;

        /// <summary>
        /// for phyto sim without variable settling option -phase shift
        /// </summary>
        public float phase_shift = 1.570796f;

        /// <summary>
        /// for phyto sim with variable settling option - min density
        /// </summary>
        public float cell_density_min = 920f;

        /// <summary>
        /// for phyto sim with variable settling option - max density
        /// </summary>
        public float cell_density_max = 1065f;

        /// <summary>
        /// for phyto sim with variable settling option - initial density
        /// </summary>
        public float cell_density_init = 980f;

        /// <summary>
        /// ratio for number of cells per colony - units: dimensionless
        /// </summary>
        public float cell_to_colony_ratio = 1f;

        /// <summary>
        /// for phyto sim with variable settling option - drag coefficient
        /// </summary>
        public float cell_drag_coefficient = 1f;

        /// <summary>
        /// for phyto sim with variable settling option - cell radius
        /// </summary>
        public float cell_radius = 0.00006f;

        /// <summary>
        /// for phyto sim with variable settling option - cell light min
        /// </summary>
        public float cell_light_min = 5.45f;

        /// <summary>
        /// for phyto sim with variable settling option - cell light sat
        /// </summary>
        public float cell_light_sat = 60.77f;

        /// <summary>
        /// for phyto sim with variable settling option - cell increase C1
        /// </summary>
        public float cell_increase_c1 = 0.0001219f;

        /// <summary>
        /// for phyto sim with variable settling option - cell increase C2
        /// </summary>
        public float cell_increase_c2 = -0.000275f;

        /// <summary>
        /// for phyto sim with variable settling option - cell decrease F1
        /// </summary>
        public float cell_decrease_f1 = -0.00001587f;

        /// <summary>
        /// for phyto sim with variable settling option - cell decrease F2
        /// </summary>
        public float cell_decrease_f2 = 0.0164f;

        /// <summary>
        /// for biota simulation identifies whether a biota group is attached to the benthos or floating in the water column: 0 = Floating, 1 = Benthic
        /// </summary>
        public int biota_benthic_linkage;

        /// <summary>
        /// The minimum depth within which biomass is allowed
        /// </summary>
        public float minimum_depth;

        /// <summary>
        /// maximum growth rate sorted by various spatial zones
        /// </summary>
        [JsonIgnore]
        public float[] max_growth_zone;

        /// <summary>
        /// maximum plankton predation rate sorted by various spatial zones
        /// </summary>
        [JsonIgnore]
        public float[] max_predation_zone;

        /// <summary>
        /// maximum plankton metabolism rate sorted by various spatial zones
        /// </summary>
        [JsonIgnore]
        public float[] max_metabolism_zone;

        /// <summary>
        /// optimal depth of biota of various spatial zones
        /// </summary>
        [JsonIgnore]
        public float[] optimal_depth_zone;

        /// <summary>
        /// settling velocity on various spatial zones: positive means go up, while negative means settling
        /// </summary>
        [JsonIgnore]
        public float[] settling_zone;

        /// <summary>
        /// KHRa sorted by various spatial zones
        /// </summary>
        [JsonIgnore]
        public float[] KHRa_zone;

        /// <summary>
        /// plant density on phosphorus loads
        /// </summary>
        [JsonIgnore]
        public float[] plant_density_zone;

        /// <summary>
        /// initial biomass at time zeo
        /// </summary>
        [JsonIgnore]
        public float[] initial_biomass_zone;

        /// <summary>
        /// minimum biomass at all times
        /// </summary>
        [JsonIgnore]
        public float[] minimum_biomass_zone;

        /// <summary>
        /// extinction coef of chla on light propagation
        /// </summary>
        [JsonIgnore]
        public float[] KDCalgm_zone;

        /// <summary>
        /// flow attenuation on biomass loads to/fro biomass cell
        /// </summary>
        [JsonIgnore]
        public float[,] velocity_limitation_zone;

        /// <summary>
        /// burial rate sorted by various spatial zones
        /// </summary>
        [JsonIgnore]
        public float[] burial_rate_zone;

        // class members
        /// <summary>
        /// growth properties
        /// </summary>
        public PhytoplanktonGrowth growth;

        /// <summary>
        /// metabolism properties
        /// </summary>
        public PhytoplanktonMetabolism metabolism;

        /// <summary>
        /// predation properties
        /// </summary>
        public PhytoplanktonPredation predation;

        /// <summary>
        /// sediment properties
        /// </summary>
        public PhytoplanktonSediment fraction_to_sediment_diagenesis;

        /// <summary>
        /// stoichiometry properties
        /// </summary>
        public Stoichiometry.Stoichiometry stoichiometry;

        /// <summary>
        /// velocity properties
        /// </summary>
        public Velocity_Limitation vel_lim;

        /// <summary>
        /// hydro feedback properties
        /// </summary>
        public Hydrodynamic_Feedback hydro_feedback;

        /// <summary>
        /// Need to serialize this value
        /// </summary>
        [JsonProperty("daughter_products")]
        [JsonConverter(typeof(DaughterProductGroupConverter))]
        public DaughterProductGroup DaughterProducts
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a group with every sub-object created, so the copy paths below can call Clone on
        /// each one. nwqz sizes the zone arrays and defaults to 0.
        /// </summary>
        public PhytoplanktonClass(int id, int nwqz = 0) : base(id)
        {
            IsActive = true;
            index = id;
            // The default name comes from id, so id 3 gives "Algae 3". Clone and the copy paths
            // replace it with the source's name.
            Name = $"Algae {id}";
            Unit = new UnitCarbonMilligramPerLiter();
            stoichiometry = new Stoichiometry.Stoichiometry();
            growth = new PhytoplanktonGrowth();
            metabolism = new PhytoplanktonMetabolism();
            predation = new PhytoplanktonPredation();
            fraction_to_sediment_diagenesis = new PhytoplanktonSediment();
            vel_lim = new Velocity_Limitation();
            hydro_feedback = new Hydrodynamic_Feedback();
            // The name put in Names and the key used in Groups below are the same string. Change
            // both together.
            DaughterProducts = new DaughterProductGroup() { Names = new Common.Observables.ObservableHashSet<string>() { "GSM" } };
            var dpItem = new DaughterProductGroupItem()
            {
                Stoichiometry = 1.0f,
                ParticulateFraction = 1.0f,
                MetabolismFactor = 1.0f
            };
            DaughterProducts.Groups["GSM"] = dpItem;
            // Called last, so the zone arrays are sized once all other members are set.
            Resize(nwqz);
        }

        /// <summary>
        /// resize wqgroup by wqzones
        /// </summary>
        /// <param name="size"></param>
        public void Resize(int size)
        {
            // IResizable entry point. It only delegates to ResizeArrays.
            ResizeArrays(size);
        }

        /// <summary>
        /// resize arrays
        /// </summary>
        /// <param name="nWQZones"></param>
        public void ResizeArrays(int nWQZones)
        {
            // Every 1-D zone array gets one slot per water-quality zone.
            ArrayResize.Resize1D(ref settling_zone, nWQZones);
            ArrayResize.Resize1D(ref max_growth_zone, nWQZones);
            ArrayResize.Resize1D(ref max_metabolism_zone, nWQZones);
            ArrayResize.Resize1D(ref max_predation_zone, nWQZones);
            ArrayResize.Resize1D(ref optimal_depth_zone, nWQZones);
            ArrayResize.Resize1D(ref initial_biomass_zone, nWQZones);
            ArrayResize.Resize1D(ref minimum_biomass_zone, nWQZones);
            ArrayResize.Resize1D(ref KDCalgm_zone, nWQZones);
            ArrayResize.Resize1D(ref KHRa_zone, nWQZones);
            ArrayResize.Resize1D(ref plant_density_zone, nWQZones);
            ArrayResize.Resize1D(ref burial_rate_zone, nWQZones);
            // velocity_limitation_zone is 7 rows by nWQZones columns, so 4 zones give a 7 x 4
            // array.
            ArrayResize.Resize2D(ref velocity_limitation_zone, 7, nWQZones);
        }

        /// <summary>
        /// Deep copy. Sub-objects and zone arrays are copied rather than shared, so edits to the
        /// copy never reach this group.
        /// </summary>
        public override object Clone()
        {
            // The constructor runs with index and zero zones. The initializer then overwrites its
            // defaults, including Name and Unit.
            PhytoplanktonClass o = new PhytoplanktonClass(index)
            {
                IsActive = this.IsActive,
                Name = this.Name,
                ID = this.ID,
                Index = this.Index,
                ParID = this.ParID,
                WCLimit = this.WCLimit,
                Unit = UnitCopy.Of(this.Unit),
                InitialConditions = this.InitialConditions == null ? null : (InitialConditionsBase)this.InitialConditions.Clone(),

                CDGM = this.CDGM,
                mobility_flag = this.mobility_flag,
                actinobacteria_flag = this.actinobacteria_flag,
                group_index = this.group_index,
                salinity_toxicity_flag = this.salinity_toxicity_flag,
                vegetative_limit = this.vegetative_limit,
                winter_bloom_flag = this.winter_bloom_flag,
                settling_velocity = this.settling_velocity,
                silica_active_flag = this.silica_active_flag,
                carbon_to_chla_ratio = this.carbon_to_chla_ratio,
                carbon_to_biomass_ratio = this.carbon_to_biomass_ratio,
                O2_to_C_ratio = this.O2_to_C_ratio,
                O2_to_N_ratio = this.O2_to_N_ratio,
                light_extinction_due_to_shading = this.light_extinction_due_to_shading,
                layerthreshold = this.layerthreshold,
                growth_velocity_limitation_option = this.growth_velocity_limitation_option,
                use_hydro_feedback = this.use_hydro_feedback,
                laminar_flow_option = this.laminar_flow_option,
                base_depth = this.base_depth,
                maximum_length = this.maximum_length,
                burial_rate = this.burial_rate,
                variable_settling = this.variable_settling,
                amplitude = this.amplitude,
                phase_shift = this.phase_shift,
                cell_density_min = this.cell_density_min,
                cell_density_max = this.cell_density_max,
                cell_density_init = this.cell_density_init,
                cell_to_colony_ratio = this.cell_to_colony_ratio,
                cell_drag_coefficient = this.cell_drag_coefficient,
                cell_radius = this.cell_radius,
                cell_light_min = this.cell_light_min,
                cell_light_sat = this.cell_light_sat,
                cell_increase_c1 = this.cell_increase_c1,
                cell_increase_c2 = this.cell_increase_c2,
                cell_decrease_f1 = this.cell_decrease_f1,
                cell_decrease_f2 = this.cell_decrease_f2,
                biota_benthic_linkage = this.biota_benthic_linkage,
                minimum_depth = this.minimum_depth,
                stoichiometry = this.stoichiometry with { },
                growth = this.growth.Clone(),
                metabolism = this.metabolism.Clone(),
                predation = this.predation.Clone(),
                fraction_to_sediment_diagenesis = this.fraction_to_sediment_diagenesis.Clone(),
                vel_lim = this.vel_lim.Clone(),
                hydro_feedback = this.hydro_feedback.Clone(),
                DaughterProducts = (DaughterProductGroup)this.DaughterProducts.Clone(),
            };
            // The zone count is taken from settling_zone's length, so settling_zone must not be
            // null. The deep copies below replace the resized arrays, so each copied array keeps
            // the length of its source.
            o.Resize(settling_zone.Length);
            o.settling_zone = DeepCopyByExpressionTrees.DeepClone(this.settling_zone);
            o.max_growth_zone = DeepCopyByExpressionTrees.DeepClone(this.max_growth_zone);
            o.max_metabolism_zone = DeepCopyByExpressionTrees.DeepClone(this.max_metabolism_zone);
            o.max_predation_zone = DeepCopyByExpressionTrees.DeepClone(this.max_predation_zone);
            o.optimal_depth_zone = DeepCopyByExpressionTrees.DeepClone(this.optimal_depth_zone);
            o.initial_biomass_zone = DeepCopyByExpressionTrees.DeepClone(this.initial_biomass_zone);
            o.minimum_biomass_zone = DeepCopyByExpressionTrees.DeepClone(this.minimum_biomass_zone);
            o.KDCalgm_zone = DeepCopyByExpressionTrees.DeepClone(this.KDCalgm_zone);
            o.KHRa_zone = DeepCopyByExpressionTrees.DeepClone(this.KHRa_zone);
            o.plant_density_zone = DeepCopyByExpressionTrees.DeepClone(this.plant_density_zone);
            o.burial_rate_zone = DeepCopyByExpressionTrees.DeepClone(this.burial_rate_zone);
            o.velocity_limitation_zone = DeepCopyByExpressionTrees.DeepClone(this.velocity_limitation_zone);
            return o;
        }

        /// <summary>
        /// Set Basic Attributes - Id, Name, Unit, CDGM, index
        /// </summary>
        /// <param name="cls"></param>
        private void SetBasicAttributes(PhytoplanktonClass cls)
        {
            // Copies identity and flag fields only. IsActive, WCLimit, ParID and Index are not
            // touched here.
            ID = cls.ID;
            Name = cls.Name;
            // Unit is not reassigned here, unlike in Clone, which uses UnitCopy.Of.
            Unit.GetUnits(cls.Unit);
            CDGM = cls.CDGM;
            index = cls.index;
            winter_bloom_flag = cls.winter_bloom_flag;
            actinobacteria_flag = cls.actinobacteria_flag;
            mobility_flag = cls.mobility_flag;
            group_index = cls.group_index;
            salinity_toxicity_flag = cls.salinity_toxicity_flag;
        }

        /// <summary>
        /// copy the growth and metabolism properties
        /// </summary>
        /// <param name="cls">The class to copy from</param>
        private void SetGrowthMetabolismAttributes(PhytoplanktonClass cls)
        {
            vegetative_limit = cls.vegetative_limit; // default 0
            settling_velocity = cls.settling_velocity; // default 0
            silica_active_flag = cls.silica_active_flag; // default 0

            carbon_to_chla_ratio = cls.carbon_to_chla_ratio;
            carbon_to_biomass_ratio = cls.carbon_to_biomass_ratio;

            O2_to_C_ratio = cls.O2_to_C_ratio;
            O2_to_N_ratio = cls.O2_to_N_ratio;

            // Both this group and cls must have InitialConditions set. Only IcConstant is carried
            // over; the rest of this group's initial conditions stay as they were.
            InitialConditions.IcConstant = cls.InitialConditions.IcConstant;

            // classes and arrays
            stoichiometry = cls.stoichiometry with { };
            // Each sub-object is cloned so this group and cls never share a mutable instance.
            growth = cls.growth.Clone();
            metabolism = cls.metabolism.Clone();
            predation = cls.predation.Clone();
            fraction_to_sediment_diagenesis = cls.fraction_to_sediment_diagenesis.Clone();
            vel_lim = cls.vel_lim.Clone();
            hydro_feedback = cls.hydro_feedback.Clone();
        }

        /// <summary>
        /// copy spatial zone variables
        /// </summary>
        /// <param name="cls">class to copy from</param>
        private void SetZoneData(PhytoplanktonClass cls)
        {
            // Each array is replaced by a copy of cls's array. Its length follows cls, not this
            // group's earlier zone count.
            settling_zone = DeepCopyByExpressionTrees.DeepClone(cls.settling_zone);
            max_growth_zone = DeepCopyByExpressionTrees.DeepClone(cls.max_growth_zone);
            max_metabolism_zone = DeepCopyByExpressionTrees.DeepClone(cls.max_metabolism_zone);
            max_predation_zone = DeepCopyByExpressionTrees.DeepClone(cls.max_predation_zone);
            optimal_depth_zone = DeepCopyByExpressionTrees.DeepClone(cls.optimal_depth_zone);
            KDCalgm_zone = DeepCopyByExpressionTrees.DeepClone(cls.KDCalgm_zone);
            KHRa_zone = DeepCopyByExpressionTrees.DeepClone(cls.KHRa_zone);
            plant_density_zone = DeepCopyByExpressionTrees.DeepClone(cls.plant_density_zone);
            initial_biomass_zone = DeepCopyByExpressionTrees.DeepClone(cls.initial_biomass_zone);
            minimum_biomass_zone = DeepCopyByExpressionTrees.DeepClone(cls.minimum_biomass_zone);
            velocity_limitation_zone = DeepCopyByExpressionTrees.DeepClone(cls.velocity_limitation_zone);
            burial_rate_zone = DeepCopyByExpressionTrees.DeepClone(cls.burial_rate_zone);
        }

        /// <summary>
        /// Copy Biota stuff
        /// </summary>
        /// <param name="cls">The class to copy from</param>
        private void SetBiotaAttributes(PhytoplanktonClass cls)
        {
            light_extinction_due_to_shading = cls.light_extinction_due_to_shading;
            layerthreshold = cls.layerthreshold;
            growth_velocity_limitation_option = cls.growth_velocity_limitation_option;
            use_hydro_feedback = cls.use_hydro_feedback;
            laminar_flow_option = cls.laminar_flow_option;

            base_depth = cls.base_depth;
            maximum_length = cls.maximum_length;
            burial_rate = cls.burial_rate;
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
            biota_benthic_linkage = cls.biota_benthic_linkage;
            minimum_depth = cls.minimum_depth;

            // Cloned so that later edits to the daughter products do not change cls.
            DaughterProducts = (DaughterProductGroup)cls.DaughterProducts.Clone();
        }

        /// <summary>
        /// Set data from class
        /// </summary>
        /// <param name="cls">The class to copy from</param>
        public void GetSetting(PhytoplanktonClass cls)
        {
            // Unlike Clone, this copies neither IsActive, WCLimit, ParID nor Index, and of
            // InitialConditions only IcConstant.
            SetBasicAttributes(cls);
            SetGrowthMetabolismAttributes(cls);
            SetZoneData(cls);
            SetBiotaAttributes(cls);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="id">identifier</param>
        /// <param name="cls">phytoplankton class</param>
        public PhytoplanktonClass(int id, PhytoplanktonClass cls)
            : this(id)
        {
            SetBasicAttributes(cls);

            // additional info: synchronize with data and C# version YAML
            if (mobility_flag == 0)
            {
                stoichiometry.factor_to_modify_C_to_P_ratio = 0.5f;
            }

            SetGrowthMetabolismAttributes(cls);
            SetZoneData(cls);
            SetBiotaAttributes(cls);
            // Set after all copying, so the new group keeps id as its index instead of cls's. ID
            // and Name still come from cls.
            index = id;
        }

        /// <summary>
        /// Same as id 1 with zero zones. The zone arrays are JsonIgnore, so Newtonsoft.Json never
        /// fills them from input.
        /// </summary>
        public PhytoplanktonClass() : this(1)
        {
        }

        /// <summary>
        /// Newtonsoft.Json calls this after all members are populated, so each daughter product
        /// item is resolved against the deserialized group.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            foreach (var item in DaughterProducts.Groups.Values)
            {
                item.ResolveDaughterProductReferences();
            }
        }

        /// <summary>
        /// Supplies the rules in PhytoplanktonClassValidator.
        /// </summary>
        protected override IValidator GetValidator()
        {
            return new PhytoplanktonClassValidator();
        }
    }
}
