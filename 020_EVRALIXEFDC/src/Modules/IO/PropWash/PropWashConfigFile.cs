/*
 * Loads the propwash control settings from a JSON file into the module's ControlData. The mesh
 * section is built field by field with fixed defaults, and the parms section is deserialized
 * whole. Writing is turned off.
 */
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Propwash;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace EVRALIX.EFDC.Modules.IO.PropWash
{
    public class PropWashConfigFile : ModuleFileBase
    {
        private readonly PropWashModule _module;

        public override string FileName => "propwash_config.jnp";

        public override bool ShouldWrite => false;

        public PropWashConfigFile(PropWashModule module)
        {
            _module = module;
        }

        protected override void ReadCore(string filePath)
        {
            JObject JSON = JObject.Parse(File.ReadAllText(filePath));
            if (JSON.ContainsKey("mesh"))
            {
                var mesh = JSON["mesh"];
                // Each field falls back to its default when its key is missing or null; for
                // example, a mesh with only num_axial_elems gets 20 radial elements, a length of
                // 60 and a width of 20.
                _module.ControlData.Mesh = new PropwashMesh()
                {
                    NumAxialElems = mesh.Value<int?>("num_axial_elems") ?? 50,
                    NumRadialElems = mesh.Value<int?>("num_radial_elems") ?? 20,
                    Length = mesh.Value<float?>("mesh_length") ?? 60,
                    Width = mesh.Value<float?>("mesh_width") ?? 20,
                    IsInterp = mesh.Value<bool?>("IsInterp") ?? true
                };
            }
            else
                LimitedLogger.Log("Poorly configured propwash configuration file!  Missing 'mesh'.  Using defaults.");

            // A missing section leaves the existing ControlData value in place, and a null
            // deserialization result is replaced by a default PropwashParms.
            if (JSON.ContainsKey("parms"))
                _module.ControlData.Parms = JsonConvert.DeserializeObject<PropwashParms>(JSON["parms"].ToString()) ?? new PropwashParms();
            else
                LimitedLogger.Log("Poorly configured propwash configuration file!  Missing 'params'.  Using defaults.");
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
        }
    }
}
