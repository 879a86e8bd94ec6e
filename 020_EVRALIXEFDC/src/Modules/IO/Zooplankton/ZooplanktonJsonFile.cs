/*
 * Loads and saves the zooplankton class settings of a ZooplanktonModule as JSON. Read looks for
 * the file under two names, deserializes it, and rebuilds the module's class list in file order.
 * While rebuilding, it keeps each existing class's initial-condition constant by position and
 * copies the point-source data. Write builds a ZooplanktonData snapshot from the model and
 * serializes it with custom converters. Both entry points catch any exception and hand it to the
 * shared file-error reporter rather than rethrowing it.
 */
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Data.Converters;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.Data.InputDataModels.Zooplankton;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace EVRALIX.EFDC.Modules.IO.Zooplankton
{
    public class ZooplanktonJsonFile : IModuleFile
    {
        private readonly ZooplanktonModule _module;
        private readonly Model _model;
        public string FileName => "wq_zooplankton.jnp";
        public bool ShouldRead => true;
        public bool ShouldWrite => true;
        public ZooplanktonJsonFile(ZooplanktonModule module, Model model)
        {
            _module = module;
            _model = model;
        }
        public void Read(string directory)
        {
            var file = Path.Combine(directory, "wq_zooplankton.jnp");
            // The lowercase name is tried first; the uppercase name is only a fallback.
            if (!File.Exists(file))
                file = Path.Combine(directory, "ZOOPLANKTON.JNP");

            // If neither file exists, the module is left unchanged and nothing is reported.
            if (!File.Exists(file)) return;

            IODiagnostic.Instance.SetText("Reading " + FileName, true);
            try
            {
                ReadCore(file);
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(FileName, ex, true);
            }
        }
        public void Write(
            string directory, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            var file = Path.Combine(directory, "wq_zooplankton.jnp".ToLower());

            IODiagnostic.Instance.SetText("Writing " + FileName, true);
            try
            {
                WriteCore(file);
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(FileName, ex, false);
            }
        }
        private void ReadCore(string fileName)
        {
            var fileReader = File.ReadAllText(fileName);
            var jsonSettings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented
            };

            // Daughter-product groups need this converter to be read; the same converter is used
            // again when writing.
            jsonSettings.Converters.Add(new DaughterProductGroupConverter());
            var jsonSerializer = JsonSerializer.Create(jsonSettings);

            using (var stringReader = new StringReader(fileReader))
            using (var jsonReader = new JsonTextReader(stringReader))
            {
                var waterQualityParameters =jsonSerializer.Deserialize<ZooplanktonData>(jsonReader);

                if (waterQualityParameters != null)
                {
                    // The text is parsed a second time because the typed result cannot show
                    // whether an "enabled" key was present in the JSON.
                    var rawJson = JObject.Parse(fileReader);
                    var classArray = rawJson["groups"] as JArray;

                    // Constants are matched by index. If the file has 3 groups and the module had
                    // 2, groups 0 and 1 get their old IcConstant back and group 2 keeps the file's
                    // value.
                    var savedInitialConstants = new List<float>();
                    foreach (var wC in _module.Classes)
                    {
                        savedInitialConstants.Add(wC.InitialConditions.IcConstant);
                    }
                    
                    // Clearing must happen only after the constants above are saved.
                    _module.Classes.Clear();

                    for (int i = 0; i < waterQualityParameters.groups.Count; i++)
                    {
                        var classCopy = (ZooplanktonClass)waterQualityParameters.groups[i].Clone();


                        if (i < savedInitialConstants.Count)
                            classCopy.InitialConditions.IcConstant = savedInitialConstants[i];
                        
                        // A group with no "enabled" key, or a file with no "groups" array,
                        // defaults to active; otherwise the deserialized value stands.
                        if (classArray == null || i >= classArray.Count || classArray[i]["enabled"] == null)
                            classCopy.IsActive = true;

                        _module.Classes.Add(classCopy);
                    }

                    // The point-source count and list are taken from the file and replace the
                    // module's values.
                    _module.number_point_sources = waterQualityParameters.number_point_sources;
                    _module.point_sources = waterQualityParameters.point_sources;

                }
            }
        }

        private void WriteCore(string fileName)
        {
            var zooplanktonData = new ZooplanktonData(_model);

            // Writing adds a DistributionConverter alongside the daughter-product converter used
            // when reading.
            zooplanktonData.ToJsonFile(fileName, null, null,
                [new DistributionConverter("G", 1f), new DaughterProductGroupConverter()]);
        }
    }
}
