/*
 * Defines the shapes in which zooplankton settings are exchanged as JSON. ZooplanktonData gathers
 * one ZooplanktonGroup per zooplankton class of a model. Each group carries grazing, metabolism,
 * predation and death parameter objects whose defaults are set in their constructors. Groups built
 * from a model class share that class's parameter objects but get deep copies of its per-zone
 * arrays, and those arrays are excluded from JSON.
 */
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// SET UP TO BE DE-SERIALIZED BY PYTHON json.NET PACKAGE - DO NOT CHANGE
    /// </summary>
    public class ZooplanktonData
    {
        public ZooplanktonData(Model model)
        {
            // With a model, one group is added per zooplankton class in class order and
            // number_of_groups matches the group count. With null, groups is empty while
            // number_of_groups keeps its default of 1. point_sources is not assigned in either
            // case, so it stays null.
            if (model != null)
            {
                ZooplanktonModule zooph = model.ZoopModule;
                // model.NALGAE only sets the list's starting capacity; the final count comes from
                // zooph.Classes.
                groups = new List<ZooplanktonGroup>(model.NALGAE);
                foreach (ZooplanktonClass _zooph in zooph.Classes)
                {
                    groups.Add(new ZooplanktonGroup(_zooph));
                }
                this.number_of_groups = groups.Count;
                this.source_load_option = zooph.source_load_option;
            }
            else
            {
                groups = new List<ZooplanktonGroup>();

            }
        }
        public float version = 1.0f;
        public int number_of_groups = 1;
        public int number_of_time_series;
        public int source_load_option;
        public int number_point_sources;
        public List<ZooplanktonGroup> groups;
        public List<PointSource> point_sources;



    }

    /// <summary>
    /// SET UP TO BE DE-SERIALIZED BY PYTHON json.NET PACKAGE - DO NOT CHANGE
    /// </summary>
    public class ZooplanktonGroup
    {
        /// <summary>
        /// Leaves grazing null; the int overload chains here and then creates it.
        /// </summary>
        public ZooplanktonGroup()
        {
            this.stoichiometry = new Stoichiometry_Zoo();
            this.metabolism = new ZooplanktonMetabolism();
            this.predation = new ZooplanktonPredation();
            this.death = new ZooplanktonDeath();
        }
        /// <summary>
        /// nalgae sets how many zero entries grazing.utilization_of_algae starts with, and the
        /// default of 0 leaves that list empty.
        /// </summary>
        public ZooplanktonGroup(int nalgae = 0) : this()
        {
            this.grazing = new ZooplanktonGrazing(nalgae);
        }

        /// <summary>
        /// Assigns the class's grazing, metabolism, predation and death objects by reference, so
        /// edits made through the group change the class as well. The three zone arrays are
        /// deep-cloned and can be edited independently. index is not set here and keeps its default
        /// of 1.
        /// </summary>
        public ZooplanktonGroup(ZooplanktonClass cls)
        {
            this.name = cls.Name;
            this.predator_flag = cls.predator_flag;
            this.prey_flag = cls.prey_flag;
            this.stoichiometry = cls.stoichiometry;
            this.grazing = cls.grazing;
            this.metabolism = cls.metabolism;
            this.predation = cls.predation;
            this.death = cls.death;
            this.max_grazing_ration = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(cls.max_grazing_ration_zn);
            this.metabolism_rate = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(cls.metabolism_rate_zn);
            this.predation_rate = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(cls.predation_rate_zn);
        }

        public string name = "Group 1";
        public int index = 1;
        public int predator_flag;
        public int prey_flag;
        public Stoichiometry_Zoo stoichiometry;
        public ZooplanktonGrazing grazing;
        public ZooplanktonMetabolism metabolism;
        public ZooplanktonPredation predation;
        public ZooplanktonDeath death;
        // Only used in Dialog
        [Newtonsoft.Json.JsonIgnore]
        public float[] max_grazing_ration;
        // Only used in Dialog
        [Newtonsoft.Json.JsonIgnore]
        public float[] metabolism_rate;
        // Only used in Dialog
        [Newtonsoft.Json.JsonIgnore]
        public float[] predation_rate;
    }

    /// <summary>
    /// SET UP TO BE SERIALIZED BY PYTHON json.NET PACKAGE - DO NOT CHANGE
    /// </summary>
    public class ZooplanktonGrazing
    {
        /// <summary>
        /// Starts with one zero utilization per algae class and a default OptimalTemperature.
        /// </summary>
        public ZooplanktonGrazing(int nalgae)
        {
            utilization_of_algae = new List<float>();
            for (int ii = 0; ii < nalgae; ii++)
            { utilization_of_algae.Add(0f); }

            optimal_grazing = new OptimalTemperature();
        }
        public List<float> utilization_of_algae;
        public OptimalTemperature optimal_grazing;

        public float utilization_of_ZOOPL;
        public float carbon_threshold = 0.01f;
        public float halved_grazing_prey_density = 0.175f;
        public float maximum_ration = 1.75f;
        public float utilization_of_LPOC = 0.1f;
        public float utilization_of_RPOC = 0.1f;
        public float utilization_of_DOC = 0.1f;


    }

    /// <summary>
    /// SET UP TO BE DE-SERIALIZED BY PYTHON json.NET PACKAGE - DO NOT CHANGE
    /// </summary>
    public class ZooplanktonMetabolism
    {
        /// <summary>
        /// Splits metabolic nitrogen evenly between DON and NH4 and phosphorus evenly between DOP
        /// and PO4, so each pair sums to 1.
        /// </summary>
        public ZooplanktonMetabolism()
        {
            fraction_of_phosphorus = new PhosphorusComponents(false);
            fraction_of_nitrogen = new NitrogenComponents(false);
            fraction_of_nitrogen.DON = 0.5f;
            fraction_of_nitrogen.NH4 = 0.5f;
            fraction_of_phosphorus.DOP = 0.5f;
            fraction_of_phosphorus.PO4 = 0.5f;
        }
        public float reference_temperature = 20f;
        public float reference_rate = 0.186f;
        public float effect_of_temperature = 0.069f;
        public PhosphorusComponents fraction_of_phosphorus;
        public NitrogenComponents fraction_of_nitrogen;
    }

    /// <summary>
    /// SET UP TO BE DE-SERIALIZED BY PYTHON json.NET PACKAGE - DO NOT CHANGE
    /// </summary>
    public class ZooplanktonPredation
    {
        /// <summary>
        /// Creates all four fraction objects with the false argument and sets no values of its own,
        /// so those objects' defaults apply.
        /// </summary>
        public ZooplanktonPredation()
        {
            fraction_of_carbon = new CarbonComponents(false);
            fraction_of_phosphorus = new PhosphorusComponents(false);
            fraction_of_nitrogen = new NitrogenComponents(false);
            fraction_of_silica = new SilicaComponents(false);
        }
        public float reference_temperature = 20f;
        public float reference_rate = 0.2f;
        public float effect_of_temperature = 0.069f;
        public CarbonComponents fraction_of_carbon;
        public PhosphorusComponents fraction_of_phosphorus;
        public NitrogenComponents fraction_of_nitrogen;
        public SilicaComponents fraction_of_silica;
    }

    /// <summary>
    /// SET UP TO BE DE-SERIALIZED BY PYTHON json.NET PACKAGE - DO NOT CHANGE
    /// </summary>
    public class ZooplanktonDeath
    {
        /// <summary>
        /// Same four fraction objects as predation, created with false; the DO thresholds below
        /// keep their declared defaults of 2.0 and 4.0.
        /// </summary>
        public ZooplanktonDeath()
        {
            fraction_of_carbon = new CarbonComponents(false);
            fraction_of_phosphorus = new PhosphorusComponents(false);
            fraction_of_nitrogen = new NitrogenComponents(false);
            fraction_of_silica = new SilicaComponents(false);
        }
        public float critical_DO = 2.0f;
        public float zero_DO_rate = 4.0f;
        public CarbonComponents fraction_of_carbon;
        public PhosphorusComponents fraction_of_phosphorus;
        public NitrogenComponents fraction_of_nitrogen;
        public SilicaComponents fraction_of_silica;
    }
}
