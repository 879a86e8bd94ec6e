/*
 * Stores the propwash ship tracks as a single JSON document mapped to ShipTrackFile. Reading puts
 * it in this file's Data, while writing takes the module's Data instead.
 */
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data.InputDataModels.Propwash;
using Newtonsoft.Json;
using System.IO;

namespace EVRALIX.EFDC.Modules.IO.PropWash
{
    public class PropWashTracksFile : ModuleFileBase
    {
        private readonly PropWashModule _module;

        public override string FileName => "propwash_tracks.jnp";

        #region Properties
        public ShipTrackFile Data { get; private set; }
        #endregion

        public PropWashTracksFile(PropWashModule module)
        {
            _module = module;
        }

        protected override void ReadCore(string filePath)
        {
            // The whole file replaces Data, and a JSON null document leaves Data null.
            this.Data = JsonConvert.DeserializeObject<ShipTrackFile>(File.ReadAllText(filePath));
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            File.WriteAllText(filePath, JsonConvert.SerializeObject(_module.Data, Newtonsoft.Json.Formatting.Indented));
        }
    }
}
