/*
 * Reads and writes phytoplankton group settings as JSON in wq_biota.jnp, falling back to
 * WQ_ALGAE.JNP on read. Read deserializes the file into PhytoplanktonData and rebuilds the
 * module's class list from its groups. It carries over each class's constant initial condition by
 * position and takes one stoichiometry factor from the raw JSON. Write builds PhytoplanktonData
 * from the model and serializes it with the same two converters. Errors in either path are
 * reported through ShowReadWriteFileError instead of being thrown.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Converters;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EFDC.Modules.IO;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVRALIX.EFDC.Modules.IO.Phytoplankton;

public class PhytoplanktonJsonFile : IModuleFile
{
    private readonly PhytoplanktonModule _module;
    private readonly Model _model;

    public string FileName => "wq_biota.jnp";
    public bool ShouldRead => true;
    public bool ShouldWrite => true;

    public PhytoplanktonJsonFile([NotNull] PhytoplanktonModule module, [NotNull] Model model)
    {
        _module = module;
        _model = model;
    }

    public void Read(string directory)
    {
        var filePath = Path.Combine(directory, "wq_biota.jnp");
        if (!File.Exists(filePath))
        {   // legacy file name
            filePath = Path.Combine(directory, "WQ_ALGAE.JNP");
        }
        // When neither name exists, the module is left unchanged.
        if (!File.Exists(filePath))
        {
            return;
        }
        IODiagnostic.Instance.SetText($"Reading {FileName}", true);

        try
        {
            ReadCore(filePath);
        }
        catch (Exception e)
        {
            CommonLib.ShowReadWriteFileError(FileName, e, true);
        }
    }

    public void Write(string directory, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
    {
        // Only the EEMS10 format writes this file; any other format returns without writing.
        if (format != Constants.Enums.InputFormat.EEMS10)
        {
            return;
        }
        var filePath = Path.Combine(directory, "wq_biota.jnp".ToLower());
        IODiagnostic.Instance.SetText($"Writing {FileName}", true);

        try
        {
            LimitedLogger.Log($"Writing {filePath}");
            WriteCore(filePath);
        }
        catch (Exception e)
        {
            CommonLib.ShowReadWriteFileError(FileName, e, false);
        }
    }

    private void ReadCore(string fileName)
    {
        var jsonString = File.ReadAllText(fileName);

        var jsonSerializerSettings = new JsonSerializerSettings { Formatting = Formatting.Indented };
        jsonSerializerSettings.Converters.Add(new DistributionConverter("G", 1));
        jsonSerializerSettings.Converters.Add(new DaughterProductGroupConverter());

        var ser = JsonSerializer.Create(jsonSerializerSettings);

        using (var streamReader = new StringReader(jsonString))
        using (var jsTool = new JsonTextReader(streamReader))
        {
            var phyto = ser.Deserialize<PhytoplanktonData>(jsTool);

            if (phyto != null)
            {
                // The current classes' constant initial conditions are saved by position before
                // the list is cleared, and new class i takes saved value i when there is one.
                // Example: with three old classes and five new groups, groups 1 to 3 get the old
                // constants, and groups 4 and 5 keep what PhytoplanktonClass set.
                var ic_nphy = new System.Collections.Generic.List<float>();
                foreach (var phClass in _module.Classes)
                {
                    ic_nphy.Add(phClass.InitialConditions.IcConstant);
                }
                _module.Classes.Clear();

                var jsObj = JObject.Parse(jsonString);
                GetStoichiometry(jsObj, phyto);

                for (int i = 0; i < phyto.groups.Count; i++)
                {
                    // Class numbers are 1-based. When the WQ module exists, each class is resized
                    // to its NWQZ, and names pass through SanitizeFileName with '_' as the
                    // replacement.
                    var phytoModuleClass = new PhytoplanktonClass(i + 1, phyto.groups[i]);
                    if (_model.WQModule != null)
                        phytoModuleClass.Resize(_model.WQModule.NWQZ);
                    phytoModuleClass.Name = FileHelpers.SanitizeFileName(phytoModuleClass.Name, '_');
                    phytoModuleClass.IsActive = true;
                    if (i < ic_nphy.Count)
                    {
                        phytoModuleClass.InitialConditions.IcConstant = ic_nphy[i];
                    }
                    _module.Classes.Add(phytoModuleClass);
                }

                _module.initial_flag = phyto.initial_flag;
                _module.growth_kinetic_flag = phyto.growth_kinetic_flag;
            }
        }
    }

    private void WriteCore(string fileName)
    {
        var phyto = new PhytoplanktonData(_model);

        phyto.ToJsonFile(fileName, null, null,
            [new DistributionConverter("G", 1), new DaughterProductGroupConverter()]);
    }

    /// <summary>
    /// Reads factor_to_modify_phosphorus_to_carbon_ratio from each raw group and stores it in
    /// factor_to_modify_C_to_P_ratio of the matching deserialized group. Groups are matched by
    /// position, and only when both arrays have the same length. Groups without the key keep their
    /// deserialized value. Any exception is shown in a dialog, and the read goes on.
    /// </summary>
    private void GetStoichiometry(JObject js, PhytoplanktonData phyto)
    {
        try
        {
            if (js.ContainsKey("groups"))
            {
                var o = JArray.Parse(js["groups"].ToString());
                var factor = 0f;
                if (o != null && o.Count == phyto.groups.Count)
                {
                    for (var i = 0; i < phyto.groups.Count; i++)
                    {
                        var g = JObject.Parse(o[i].ToString());
                        if (g.ContainsKey("stoichiometry"))
                        {
                            var s = JObject.Parse(g["stoichiometry"].ToString());
                            if (s.ContainsKey("factor_to_modify_phosphorus_to_carbon_ratio"))
                            {
                                EVRALIX.Common.FileFormats.JSON.ToFlt(s, "factor_to_modify_phosphorus_to_carbon_ratio", ref factor);
                                phyto.groups[i].stoichiometry.factor_to_modify_C_to_P_ratio = factor;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            DialogService.Show(e.Message);
        }
    }
}
