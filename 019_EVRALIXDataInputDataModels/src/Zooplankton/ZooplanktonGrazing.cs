using EVRALIX.Data.InputDataModels.Stoichiometry;
using EVRALIX.Data.Converters;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    /// <summary>
    /// The converter lets the key names listed in AlternateNames map onto each property when
    /// reading JSON.
    /// </summary>
    [JsonConverter(typeof(AlternateNameJsonConverter))]
    public class ZooplanktonGrazing
    {

        /// <summary>
        /// One or more occurances of phytoplankton class identificationnumber, relative utilization factor, minimum density, half saturation density, and maximum rate.
        /// </summary>
        [AlternateNames("utilization_of_zoo")]
        public float utilization_of_ZOOPL { get; set; }


        /// <summary>
        /// Carbon threshold or limit for zooplankton grazing. KZCZP or CZBMIN
        /// </summary>
        [AlternateNames("prey_threshold", "carbon_threshold")]
        public float prey_threshold { get; set; } = 0.01f;

        /// <summary>
        /// Half-Saturation phytoplankton concentration for zooplankton grazing (KEZP in (mg C or g)/L).
        /// </summary>
        public float halved_grazing_prey_density { get; set; } = 0.175f;

        /// <summary>
        /// Maximum zooplankton ingestion rate (umol/umol).
        /// </summary>
        [JsonProperty("max_growth_rate")]
        [AlternateNames("maximum_ration", "maximum_ratio")]
        public float maximum_ingestion_rate { get; set; } = 1.75f;

        /// <summary>
        /// Efficiency of animal-plant interaction for zooplankton grazing.
        /// </summary>
        public float ingestion_efficiency { get; set; } = 1;

        /// <summary>
        /// Large Particulate Organic Carbon (POC) Utilization (%).
        /// </summary>
        [JsonProperty("utilization_of_LPOC")]
        public float utilization_of_LPOC { get; set; } = 0.1f;

        /// <summary>
        /// Refractory Particulate Organic Carbon (POC) Utilization (%)
        /// </summary>
        [JsonProperty("utilization_of_RPOC")]
        public float utilization_of_RPOC { get; set; } = 0.1f;

        /// <summary>
        /// Dissolved Organic Carbon (DOC) Utilization (%)
        /// </summary>
        [JsonProperty("utilization_of_DOC")]
        public float utilization_of_DOC { get; set; } = 0.1f;

        /// <summary>
        /// Various one for each algae class in the simulation
        /// </summary>
        public List<float> utilization_of_algae { get; set; } = new List<float>();

        /// <summary>
        /// Optimal Temperature At Which Grazing Is At Its Maximum For Zooplankton (in Celcius degree)
        /// </summary>
        [AlternateNames("optimal_grazing")]
        public OptimalTemperature optimal_temperature { get; set; } = new OptimalTemperature();

        /// <summary>
        /// This is for Newtonsoft deserialization
        /// </summary>
        public ZooplanktonGrazing()
        {
        }

        /// <summary>
        /// Starts with one zero utilization per algae class. Zero or a negative nalgae gives an
        /// empty list.
        /// </summary>
        public ZooplanktonGrazing(int nalgae)
        {

            utilization_of_algae = new List<float>();
            for (int i = 0; i < nalgae; i++)
            {
                utilization_of_algae.Add(0);
            }

            //Instantiating here to remove the dependence of the Converter on the model.
            optimal_temperature = new OptimalTemperature();

        }

        /// <summary>
        /// MemberwiseClone copies the floats. The algae list and optimal_temperature are then
        /// replaced with copies so edits to the clone do not reach the original, and a null list
        /// stays null.
        /// </summary>
        public ZooplanktonGrazing Clone()
        {
            var newobj = (ZooplanktonGrazing)MemberwiseClone();
            newobj.utilization_of_algae = utilization_of_algae?.ToList();
            newobj.optimal_temperature = optimal_temperature with { };
            return newobj;
        }
    }
}
