/*
 * Reads and writes the propwash ship database, a JSON object whose all_ships array maps to a list
 * of ShipInfo. Reading fills this file's Ships property, while writing takes the module's Ships
 * instead.
 */
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;

namespace EVRALIX.EFDC.Modules.IO.PropWash
{
    public class PropWashShipsFile : ModuleFileBase
    {
        private readonly PropWashModule _module;

        public override string FileName => "propwash_ships.jnp";

        #region Properties
        public List<ShipInfo> Ships { get; private set; }
        #endregion

        public PropWashShipsFile(PropWashModule module)
        {
            _module = module;
        }

        protected override void ReadCore(string filePath)
        {
            // Ships is cleared first, so it stays null when the file lacks all_ships or when the
            // array deserializes to null.
            Ships = null;
            JObject JSON = JObject.Parse(File.ReadAllText(filePath));
            if (!JSON.ContainsKey("all_ships"))
            {
                LimitedLogger.Log("Poorly configured propwash ship database file!  Missing 'all_ships'.");
                return;
            }
            Ships = JsonConvert.DeserializeObject<List<ShipInfo>>(JSON["all_ships"].ToString());

            if (Ships == null) LimitedLogger.Log("No ships found in the propwash ship database file!");
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            string json = JsonConvert.SerializeObject(_module.Ships, Newtonsoft.Json.Formatting.Indented);
            // The list is wrapped under all_ships so that ReadCore can parse the output back.
            File.WriteAllText(filePath, "{\"all_ships\":" + json + "}");
        }
    }
}
