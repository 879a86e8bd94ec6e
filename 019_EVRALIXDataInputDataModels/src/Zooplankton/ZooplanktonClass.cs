/*
 * Models one zooplankton group: its grazing, metabolism, predation and death parameter objects,
 * stoichiometry, per-zone rate arrays and daughter products. The id constructor builds defaults
 * and sizes the per-zone arrays and the per-algae grazing list. The copy constructor and
 * GetSetting copy another group's settings into this one, and Clone builds a new group by copying
 * each component. Resize picks the per-zone or per-algae resize by kind. After Newtonsoft fills an
 * instance through the parameterless constructor, the deserialization hook resolves each daughter
 * product's references.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.Observables;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Converters;
using EVRALIX.Data.InputDataModels.Stoichiometry;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.WaterColumn;
using FluentValidation;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    public class ZooplanktonClass : WaterColumnClass, IResizableWithKind
    {
        /// <summary>
        /// Flag to identify whether a group is a predator of another group
        /// </summary>
        public int predator_flag;
        /// <summary>
        /// Flag to identify whether a group is a prey of another group
        /// </summary>
        public int prey_flag;
        /// <summary>
        /// Component parameter objects; the copy constructor, GetSetting and Clone give the new
        /// group its own copies through each component's Clone method.
        /// </summary>
        public Stoichiometry_Zoo stoichiometry;
        public ZooplanktonGrazing grazing;
        public ZooplanktonMetabolism metabolism;
        public ZooplanktonPredation predation;
        public ZooplanktonDeath death;

        /// <summary>
        /// One entry per water quality zone, sized together by ResizeArrays.
        /// </summary>
        public float[] max_grazing_ration_zn;
        public float[] metabolism_rate_zn;
        public float[] predation_rate_zn;

        /// <summary>
        /// Copied by Clone and GetSetting, but ResizeArrays leaves it as it is.
        /// </summary>
        public float[] WQGZ;

        /// <summary>
        /// Daughter products of the zooplankton class.
        /// </summary>
        [JsonProperty("daughter_products")]
        [JsonConverter(typeof(DaughterProductGroupConverter))]
        public DaughterProductGroup DaughterProducts { get; set; }

        /// <summary>
        /// Default of 0.1; ZooplanktonClassValidator requires a value of zero or more.
        /// </summary>
        public float settling_velocity = 0.1f;

        /// <summary>
        /// This is the written convention and will function as the constructor.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="nwqz"></param>
        public ZooplanktonClass(int id, int nwqz = 0, int nalgae = 0) : base(id)
        {
            // For example, id 3 gives the name "Group 3".
            Name = $"Group {id}";

            Unit = new UnitCarbonMilligramPerLiter();
            IsActive = true;
            stoichiometry = new Stoichiometry_Zoo();
            grazing = new ZooplanktonGrazing(nalgae);
            metabolism = new ZooplanktonMetabolism();
            predation = new ZooplanktonPredation();
            death = new ZooplanktonDeath();

            // Every new group starts with one daughter product, "GSM", whose stoichiometry,
            // particulate fraction and metabolism factor are all 1.0.
            DaughterProducts = new DaughterProductGroup
            {
                Names = new ObservableHashSet<string>() { "GSM" }
            };
            DaughterProductGroupItem tracer = new DaughterProductGroupItem()
            {
                Stoichiometry = 1.0f,
                ParticulateFraction = 1.0f,
                MetabolismFactor = 1.0f
            };

            DaughterProducts.Groups["GSM"] = tracer;
            // Sizes the three per-zone rate arrays to nwqz entries; the default nwqz of 0 gives
            // them no entries.
            Resize(ResizeKind.WQGZ, nwqz);
        }

        /// <summary>
        /// Runs the id constructor first, so the per-zone arrays take the nwqz size and are not
        /// copied from grp. ID stays the new id, and IsActive stays true.
        /// </summary>
        public ZooplanktonClass(int id, int nwqz, ZooplanktonClass grp, int nalgae = 0) : this(id, nwqz, nalgae)
        {
            Name = grp.Name;
            Unit = new UnitCarbonMilligramPerLiter();
            predator_flag = grp.predator_flag;
            prey_flag = grp.prey_flag;
            stoichiometry = grp.stoichiometry with { };
            settling_velocity = grp.settling_velocity;
            // Replaces the grazing built from nalgae, so the per-algae list takes grp's length,
            // not nalgae.
            grazing = grp.grazing.Clone();
            metabolism = grp.metabolism.Clone();
            predation = grp.predation.Clone();
            death = grp.death.Clone();
            // If grp has no daughter products, the default "GSM" group from the chained
            // constructor is kept.
            if(grp.DaughterProducts != null)
            {
                DaughterProducts = (DaughterProductGroup)grp.DaughterProducts.Clone();
            }
        }

        /// <summary>
        /// This is the default constructor for Newtonsoft.
        /// </summary>
        public ZooplanktonClass()
        {
            // Sets only Unit and an empty daughter product group; the component objects and
            // per-zone arrays are left for the deserializer to fill.
            Unit = new UnitCarbonMilligramPerLiter();
            DaughterProducts = new DaughterProductGroup();
        }

        /// <summary>
        /// This method resets all the founding variables of ZooplanktonClass object assigned to current object.
        /// </summary>
        /// <param name="cls"></param>
        public void GetSetting(ZooplanktonClass cls)
        {
            // Overwrites this group's ID and settings with those of cls. Unlike Clone, it does not
            // copy IsActive, Index, ParID or WCLimit.
            ID = cls.ID;
            Name = cls.Name;
            // Copies the units into the existing Unit object instead of replacing it, so anything
            // holding that object sees the new units.
            Unit.GetUnits(cls.Unit);
            InitialConditions = cls.InitialConditions.Clone() as InitialConditionsBase;
            settling_velocity = cls.settling_velocity;
            predator_flag = cls.predator_flag;
            prey_flag = cls.prey_flag;
            stoichiometry = cls.stoichiometry with { };
            grazing = cls.grazing.Clone();
            metabolism = cls.metabolism.Clone();
            predation = cls.predation.Clone();
            death = cls.death.Clone();
            max_grazing_ration_zn = cls.max_grazing_ration_zn.DeepClone();
            metabolism_rate_zn = cls.metabolism_rate_zn.DeepClone();
            predation_rate_zn = cls.predation_rate_zn.DeepClone();
            DaughterProducts = (DaughterProductGroup)cls.DaughterProducts.Clone();
            WQGZ = cls.WQGZ.DeepClone();
        }

        /// <summary>
        /// Builds the copy through the parameterless constructor and then sets each member.
        /// InitialConditions and the arrays use null-conditional copies, because that constructor
        /// leaves them unset.
        /// </summary>
        public override object Clone() => new ZooplanktonClass
        {
            ID = ID,
            Name = Name,
            IsActive = IsActive,
            Index = Index,
            ParID = ParID,
            WCLimit = WCLimit,
            Unit = UnitCopy.Of(Unit),
            InitialConditions = InitialConditions?.Clone() as InitialConditionsBase,
            settling_velocity = settling_velocity,
            predator_flag = predator_flag,
            prey_flag = prey_flag,
            stoichiometry = stoichiometry with { },
            grazing = grazing.Clone(),
            metabolism = metabolism.Clone(),
            predation = predation.Clone(),
            death = death.Clone(),
            max_grazing_ration_zn = max_grazing_ration_zn?.DeepClone(),
            metabolism_rate_zn = metabolism_rate_zn?.DeepClone(),
            predation_rate_zn = predation_rate_zn?.DeepClone(),
            DaughterProducts = (DaughterProductGroup)DaughterProducts.Clone(),
            WQGZ = WQGZ?.DeepClone(),
        };

        /// <summary>
        /// Reads parameters[0], so at least one value must be passed. Any kind other than WQGZ or
        /// Grazing does nothing.
        /// </summary>
        public void Resize(ResizeKind kind, params int[] parameters)
        {
            switch (kind)
            {
                case ResizeKind.WQGZ: ResizeArrays(parameters[0]); break;
                case ResizeKind.Grazing: ResizeArraysGrazing(parameters[0]); break;
                default: break;
            }
        }

        /// <summary>
        /// This method will change the number of WQZones associated with a given ZooplanktonClass.
        /// </summary>
        public void ResizeArrays(int nWQZones)
        {

            ArrayResize.Resize1D(ref max_grazing_ration_zn, nWQZones);
            ArrayResize.Resize1D(ref metabolism_rate_zn, nWQZones);
            ArrayResize.Resize1D(ref predation_rate_zn, nWQZones);
        }

        /// <summary>
        /// This method will change the number of grazing available for given zooplankton.
        /// </summary>
        public void ResizeArraysGrazing(int nalgae)
        {
            // Pads with zeros or trims from the end until the list holds exactly nalgae entries.
            // For example, 3 entries with nalgae 5 gains two zeros.
            if (grazing.utilization_of_algae.Count < nalgae)
            {
                for (int i = grazing.utilization_of_algae.Count; i < nalgae; i++)
                {
                    grazing.utilization_of_algae.Add(0);
                }
            }
            else if (grazing.utilization_of_algae.Count > nalgae)
            {
                // Removes from the end. For example, 5 entries with nalgae 2 removes indexes 4, 3
                // and then 2.
                for (int i = grazing.utilization_of_algae.Count; i > nalgae; i--)
                {
                    grazing.utilization_of_algae.RemoveAt(i - 1);
                }
            }
        }


        /// <summary>
        /// This is used to hook the OnDeserialized event
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            //Resolving daughter products and attaching
            foreach (var dproduct in DaughterProducts.Groups.Values)
            {
                // Runs only after the JSON has filled DaughterProducts, so the references can be
                // resolved against the loaded data.
                dproduct.ResolveDaughterProductReferences();
            }
        }

        /// <summary>
        /// Shows the group by its name wherever the object is turned into text.
        /// </summary>
        public override string ToString() => Name;

        #region public void Validate()
        /// <summary>
        /// This method will validate the zooplankton class properties for json.
        /// </summary>
        /// <returns></returns>
        protected override IValidator GetValidator() => new ZooplanktonClassValidator();
        #endregion
    }
}
