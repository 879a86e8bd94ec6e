/*
 * Holds one zooplankton group of a water-quality model: predator and prey flags, grazing,
 * metabolism, predation and death settings, and rate arrays sized by nwqz, in mg C/L. The first
 * constructor builds default settings and sizes the arrays. The group-based constructor then
 * replaces those defaults with the group's settings. GetSetting copies another instance into this
 * one, and the two resize methods keep the arrays and the algae utilization list matched to their
 * counts.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    public class ZooplanktonClass : WaterColumnClass
    {        
        
        /// <summary>
        /// Flag to identify whether a group is a predator of another group
        /// </summary>
        public int predator_flag;
        /// <summary>
        /// Flag to identify whether a group is a prey of another group
        /// </summary>
        public int prey_flag;
        public Stoichiometry_Zoo stoichiometry;
        public ZooplanktonGrazing grazing;
        public ZooplanktonMetabolism metabolism;
        public ZooplanktonPredation predation;
        public ZooplanktonDeath death;

        /// <summary>
        /// The three arrays marked JsonIgnore are left out of JSON serialization, unlike WQGZ and
        /// ZOOQSR.
        /// </summary>
        [JsonIgnore]
        public float[] max_grazing_ration_zn;
        [JsonIgnore]
        public float[] metabolism_rate_zn;
        [JsonIgnore]
        public float[] predation_rate_zn;
        public float[] WQGZ;
        public List<BoundaryConditions.WaterQualityDataSeries> ZOOQSR = new List<BoundaryConditions.WaterQualityDataSeries>();

        public ZooplanktonClass(int id, int nwqz=0, int nalgae=0) : base(id)
        {
            this.Name = String.Format("Group {0}", id);
            this.Units = new UnitCarbonMilligramPerLiter();
            this.UnitLabel = "mg C/L";
            predator_flag = 0;
            prey_flag = 0;
            stoichiometry = new Stoichiometry_Zoo();
            grazing = new ZooplanktonGrazing(nalgae);
            metabolism = new ZooplanktonMetabolism();
            predation = new ZooplanktonPredation();
            death = new ZooplanktonDeath();
            ResizeArrays(nwqz);
        }

        /// <summary>
        /// Chains to the first constructor so the arrays are sized, then overwrites the name, flags
        /// and settings objects with those of grp; nalgae only sizes the default grazing object,
        /// which grp.grazing then replaces.
        /// </summary>
        public ZooplanktonClass(int id, int nwqz, ZooplanktonGroup grp, int nalgae = 0) : this(id, nwqz, nalgae)
        {
            this.Name = grp.name;
            predator_flag = grp.predator_flag;
            prey_flag = grp.prey_flag;
            stoichiometry = grp.stoichiometry;
            grazing = grp.grazing;
            metabolism = grp.metabolism;
            predation = grp.predation;
            death = grp.death;
        }

        /// <summary>
        /// IC_Constant and the array fields are deep cloned, so this instance can change them
        /// independently; the settings objects are assigned as they stand, without that clone.
        /// </summary>
        public void GetSetting(ZooplanktonClass cls)
        {
            this.ID = cls.ID;
            this.Name = cls.Name;
            this.UnitLabel = cls.UnitLabel;
            this.Units.GetUnits(cls.Units);
            this.IC_Constant = DeepCopyByExpressionTrees.DeepClone(cls.IC_Constant);
            this.ICFLAG = cls.ICFLAG;
            predator_flag = cls.predator_flag;
            prey_flag = cls.prey_flag;
            stoichiometry = cls.stoichiometry;
            grazing = cls.grazing;
            metabolism = cls.metabolism;
            predation = cls.predation;
            death = cls.death;
            max_grazing_ration_zn = DeepCopyByExpressionTrees.DeepClone(cls.max_grazing_ration_zn);
            metabolism_rate_zn = DeepCopyByExpressionTrees.DeepClone(cls.metabolism_rate_zn);
            predation_rate_zn = DeepCopyByExpressionTrees.DeepClone(cls.predation_rate_zn);
            this.WQGZ = DeepCopyByExpressionTrees.DeepClone(cls.WQGZ);            
        }

        /// <summary>
        /// Passes each array by ref so Resize1D can replace it; WQGZ is not resized here.
        /// </summary>
        public void ResizeArrays(int nwqz)
        {            
            ArrayResize.Resize1D(ref max_grazing_ration_zn, nwqz);
            ArrayResize.Resize1D(ref metabolism_rate_zn, nwqz);
            ArrayResize.Resize1D(ref predation_rate_zn, nwqz);

        }

        /// <summary>
        /// Pads utilization_of_algae with zeros or trims it from the end until its count equals
        /// nalgae: count 5 with nalgae 3 removes index 4 then 3, count 2 with nalgae 4 appends two
        /// zeros, and equal counts change nothing.
        /// </summary>
        public void ResizeArraysGrazing(int nalgae)
        {
            if (grazing.utilization_of_algae.Count < nalgae)
            {
                for (int i = this.grazing.utilization_of_algae.Count; i < nalgae; i++)
                    this.grazing.utilization_of_algae.Add(0);
            }
            else if (grazing.utilization_of_algae.Count > nalgae)
            {
                for (int i = this.grazing.utilization_of_algae.Count; i > nalgae; i--)
                    this.grazing.utilization_of_algae.RemoveAt(i - 1);
            }


        }

        /// <summary>
        /// Returns only Name, so string conversion shows the group's name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

    }
}
