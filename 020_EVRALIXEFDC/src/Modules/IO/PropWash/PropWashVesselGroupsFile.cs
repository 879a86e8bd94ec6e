/*
 * Keeps a JSON map from vessel MMSI to vessel group name. Reading replaces Groups with the map
 * from the file. Writing builds the map from the module's ships and deletes the file when no ship
 * qualifies.
 */
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data.InputDataModels.Propwash;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Modules.IO.PropWash
{
    public class PropWashVesselGroupsFile : ModuleFileBase
    {
        private readonly PropWashModule _module;

        public override string FileName => "propwash_vessel_groups.ee.json";

        #region Properties
        public Dictionary<long, string> Groups { get; private set; } = new Dictionary<long, string>();
        #endregion

        public PropWashVesselGroupsFile(PropWashModule module)
        {
            _module = module;
        }

        public override void Read(string directory)
        {
            // Groups is reset before the base read, so an earlier read's entries don't remain if
            // ReadCore is not reached.
            Groups = new Dictionary<long, string>();
            base.Read(directory);
        }

        protected override void ReadCore(string filePath)
        {
            Groups = JsonConvert.DeserializeObject<Dictionary<long, string>>(File.ReadAllText(filePath)) ?? new Dictionary<long, string>();
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            // Only ships with a positive MMSI and a group picked by VesselGroupResolver are kept.
            // Ships that share an MMSI collapse to the first one's vessel_group, so duplicate keys
            // never reach ToDictionary.
            var groups = (_module.Ships ?? new List<ShipInfo>())
                        .Where(s => s.ShipInfoData.mmsi > 0 && VesselGroupResolver.SelectedGroup(s.ShipInfoData) != null)
                        .GroupBy(s => s.ShipInfoData.mmsi)
                        .ToDictionary(g => g.Key, g => g.First().ShipInfoData.vessel_group);
            if (groups.Count == 0)
            {
                // No vessels with groups: remove any stale file.
                if (File.Exists(filePath)) File.Delete(filePath);
                return;
            }

            File.WriteAllText(filePath, JsonConvert.SerializeObject(groups, Newtonsoft.Json.Formatting.Indented));
        }
    }
}
