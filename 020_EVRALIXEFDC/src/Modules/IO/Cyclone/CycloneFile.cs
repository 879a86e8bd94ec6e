/*
 * Loads and saves tropical cyclone settings as a JSON document. Reading looks for three optional
 * top-level keys: pinf sets the hydrodynamic module's tropical cyclone atmospheric pressure,
 * base_date sets the module's base date, and tracks is deserialized into the module's list of
 * CycloneTrack. Writing serializes the whole CycloneModule object with indentation.
 */
using EVRALIX.EFDC.Modules.IO.GenCon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace EVRALIX.EFDC.Modules.IO.Cyclone
{
    public class CycloneFile : ModuleFileBase
    {
        private readonly CycloneModule _module;
        private readonly Model _model;


        public override string FileName => "cyclones.jnp";

        public CycloneFile(CycloneModule module, Model model)
        {
            _module = module;
            _model = model;
        }


        protected override void ReadCore(string filePath)
        {
            string json = File.ReadAllText(filePath);

            JObject o_j = JObject.Parse(json);
            if (o_j.ContainsKey("pinf"))
            {
                // The current pressure is passed as the fallback if the value does not parse.
                _model.HydroModule.ControlData.WindDrag.TropicalCyclone.AtmosphericPressure = Common.Parse.ParseFltSafe(o_j["pinf"].ToString(), _model.HydroModule.ControlData.WindDrag.TropicalCyclone.AtmosphericPressure);
            }

            if (o_j.ContainsKey("base_date"))
            {
                _module.BaseDate = Common.Parse.ParseTime(o_j["base_date"].ToString(), _module.BaseDate);
                if (_module.BaseDate.Year < 1900)
                {
                    // Invalid base date - fall back to the run control base date
                    _module.BaseDate = _model.JsonInputData.RunControl.Timing.BaseDate;

                }
            }

            if (o_j.ContainsKey("tracks"))
            {

                // The whole track list is replaced, not merged with existing tracks.
                _module.Tracks = JsonConvert.DeserializeObject<System.Collections.Generic.List<EVRALIX.EFDC.CycloneTrack>>(o_j["tracks"].ToString());
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            // The output holds every member Newtonsoft serializes from the module, not only the
            // three keys the reader looks for.
            string s = JsonConvert.SerializeObject(_module, Formatting.Indented);

            File.WriteAllText(filePath, s);
        }
    }
}
