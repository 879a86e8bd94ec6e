using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using EVRALIX.Data.InputDataModels.Phytoplankton;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Data structure representing phytoplankton biological data for JSON file serialization.
    /// </summary>
    /// <remarks>
    /// This class holds the active phytoplankton groups of the model together with the group count
    /// and version written to the phytoplankton JSON data file.
    ///
    /// <para><strong>Phytoplankton Types:</strong></para>
    /// The Groups list typically contains up to 4 phytoplankton types:
    /// - Type 1: Cyanobacteria
    /// - Type 2: Diatoms
    /// - Type 3: Green algae
    /// - Type 4: Macrophytes
    /// </remarks>
    public class PhytoplanktonData
    {
        public float version = 1.0f; // using same version as WC
        public int number_of_groups = 1;
        /// <summary>
        /// Both flags are copied from the module but kept out of the JSON file.
        /// </summary>
        [JsonIgnore]
        public int initial_flag;
        [JsonIgnore]
        public int growth_kinetic_flag;
        public List<PhytoplanktonClass> groups;

        public PhytoplanktonData() 
        { 
            groups = new List<PhytoplanktonClass>(); 
        }

        /// <summary>
        /// Only active classes are written, and number_of_groups follows that count. If 2 of 4
        /// classes are active, it is 2. A null Classes list gives zero groups.
        /// </summary>
        public PhytoplanktonData(Model model) : this() // call default constructor
        {
            PhytoplanktonModule phyto = model.WQModule.SubModules.Phyto; ;

            //write the data
            groups.Clear();
            groups.AddRange(phyto.Classes?.Where(cls => cls.IsActive) ?? Enumerable.Empty<PhytoplanktonClass>());
            number_of_groups = groups.Count;
            initial_flag = phyto.initial_flag;
            growth_kinetic_flag = phyto.growth_kinetic_flag;
        }
    }
}
