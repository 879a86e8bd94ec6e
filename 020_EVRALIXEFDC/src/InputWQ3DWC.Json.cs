/*
 * Loads column water-quality settings from a JSON input file into the model's water-quality
 * module, its phytoplankton, zooplankton and sediment-diagenesis submodules, the shellfish farm
 * switch and the NetCDF output flags. The whole text is read, trailing commas are stripped, and
 * the root object is walked section by section, so sections that are absent leave earlier values
 * in place. The plankton class lists are rebuilt first, because the active-constituent and
 * initial-condition blocks index into those new lists. An exception during parsing is logged and
 * ends further reading. The sanity fixups, the kinetic-zone refill and the sediment-diagenesis
 * transfer after the try block still run.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using EVRALIX.Common.Enums;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using Newtonsoft.Json.Linq;
using Parse = EVRALIX.Common.Parse;

namespace EVRALIX.EFDC;

public partial class InputWQ3DWC : IDisposable
{
    /// <summary>
    /// Returns at once when fileName does not exist, so the model keeps its current settings. Every
    /// section is guarded by ContainsKey, so a file with only a few keys updates only the fields
    /// behind those keys. Later blocks can overwrite earlier ones. For example, mineralization is
    /// read after hydrolysis and writes KDC, KDP, KDN and their algae constants again when both
    /// sections carry them.
    /// </summary>
    public static void ReadFromFileJSON(Model model, string fileName, bool ParamsOnly = false)
    {
        // A missing file is not logged. Because this return comes first, the fixups and
        // kinetic-zone refill at the end of the method are skipped as well.
        if (!File.Exists(fileName))
            return;

        // Short aliases for the water-quality module and its two plankton submodules. Every write
        // below goes through these references into the live model, not into a copy.
        var WQPMLR = model.WQModule;
        var PHY = model.WQModule.SubModules.Phyto;
        var ZOO = model.WQModule.SubModules.Zoop;
        // Set before any parsing, so it is false even when the file later fails to parse.
        WQPMLR.IsWQ102 = false; //WC does not have 102 WC yet (unless WQGM)

        // The whole file is held in memory as one string, because the regex below must run over
        // the complete text before JObject.Parse sees it.
        var jsonEFDCInput = File.ReadAllText(fileName);
        // The pattern matches a comma followed by optional whitespace and a closing brace or
        // bracket, and the replacement keeps only the captured part. For example, "[1, 2, ]"
        // becomes "[1, 2 ]". This step must come before JObject.Parse.
        jsonEFDCInput = Regex.Replace(jsonEFDCInput, @",(\s*[}\]])",
            "$1"); //Remove trailing commas, Visual Studio handles them fine but throws an exception in the C# JSON parser
        try
        {
            // Malformed JSON throws here and jumps to the catch block. At that point no setting
            // except IsWQ102 has been changed.
            var efdc = JObject.Parse(jsonEFDCInput);

            if (efdc.ContainsKey("title"))
            {
                // Copies at most the first three entries. Extra entries are ignored, and a shorter
                // array leaves the remaining title lines untouched. Title must have at least as
                // many slots as entries copied, up to three.
                var titleArray = JArray.Parse(efdc["title"].ToString());
                for (var t = 0; t < 3 && t < titleArray.Count; t++)
                    WQPMLR.Title[t] = titleArray[t].ToString();
            }

            // The JSON.ToInt and JSON.ToFlt helpers take the object, the key name and the target
            // field by ref, so each call writes straight into the module field.
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "kinetics_option", ref WQPMLR.IWQLVL);

            if (efdc.ContainsKey("number_of_kinetic_zones"))
            {
                // The current NWQZ is passed as the second argument. KineticZones is then resized
                // to 11 parameter rows by NWQZ zone columns. The same resize runs again after
                // parsing, so the array matches NWQZ even when this key is missing.
                WQPMLR.NWQZ = Parse.ParseInt(efdc["number_of_kinetic_zones"].ToString(), WQPMLR.NWQZ);
                ArrayResize.Resize2D(ref WQPMLR.KineticZones, 11, WQPMLR.NWQZ);
            }

            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "number_of_point_sources", ref WQPMLR.NWQPS);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "temperature_lookup_table_size", ref WQPMLR.NWQTD);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "number_of_time_series_output_locations", ref WQPMLR.NWQTS);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "number_of_time_series_output_variables", ref WQPMLR.NTSWQV);

            // NSMZ matters later: only when it is above 0 is the sediment temperature factor
            // range-checked at the end of the method.
            if (efdc.ContainsKey("number_of_sediment_zones"))
                WQPMLR.NSMZ = Parse.ParseInt(efdc["number_of_sediment_zones"].ToString(), WQPMLR.NSMZ);

            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "number_of_sediment_time_series_output_variables", ref WQPMLR.NTSSMV);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "max_number_of_time_series_output_locations", ref WQPMLR.NSMTS);
            EVRALIX.Common.FileFormats.JSON.ToFlt(efdc, "kinetic_update_time_step", ref WQPMLR.WQKDPT);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "rpem_activate", ref WQPMLR.ISRPEM);

            //Update Model Counts, Update Zoop Phyto Class Counts First
            var nzoop = 0;
            // Both counts start at 0. When a group-count key is missing, the matching class list
            // is cleared and left empty.
            var nalg = 0;
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "number_of_zooplankton_groups", ref nzoop);
            // Clearing discards all previous zooplankton class settings. New classes are numbered
            // from 1, so nzoop = 2 gives classes 1 and 2, both built with zero for their other two
            // arguments.
            ZOO.Classes.Clear();
            for (var a = 0; a < nzoop; a++)
                ZOO.Classes.Add(new ZooplanktonClass(a + 1, 0, 0));

            // nalg also decides where zooplankton initial conditions start in IC0 and is passed to
            // the point-source reader. The phytoplankton list is rebuilt in the same way, numbered
            // from 1.
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "number_of_algae_groups", ref nalg);
            PHY.Classes.Clear();
            for (var a = 0; a < nalg; a++)
                PHY.Classes.Add(new PhytoplanktonClass(a + 1, 0));

            // Activation flags are looked up by name. Fixed constituents use their FixedParams
            // name at the same index in Classes, algae use ALG1 to ALGn, and zooplankton use ZOO1
            // to ZOOn.
            if (efdc.ContainsKey("active_constituents"))
            {
                var active_constituents = JObject.Parse(efdc["active_constituents"].ToString());
                // Index a addresses both FixedParams and Classes, so Classes needs at least as
                // many entries as FixedParams.
                for (var a = 0; a < WQPMLR.FixedParams.Length; a++)
                    if (active_constituents.ContainsKey(WQPMLR.FixedParams[a]))
                        WQPMLR.Classes[a].ISTRWQ = Parse.ParseInt(active_constituents[WQPMLR.FixedParams[a]].ToString(),
                            WQPMLR.Classes[a].ISTRWQ);

                for (var a = 0; a < nalg; a++)
                {
                    // This lookup is case-sensitive, so "alg1" is not matched. Only a parsed value
                    // of exactly 1 makes the class active; 0 or 2 both leave it inactive.
                    var str = $"ALG{a + 1}";
                    if (active_constituents.ContainsKey(str))
                        if (active_constituents.ContainsKey(str))
                            PHY.Classes[a].IsActive = Parse.ParseInt(active_constituents[str].ToString(), 0) == 1;
                }

                for (var a = 0; a < nzoop; a++)
                {
                    var str = $"ZOO{a + 1}";
                    // Unlike the algae lookup, this one ignores case, so "zoo1" and "ZOO1" both
                    // reach the first zooplankton class. The same "equals 1" rule decides
                    // IsActive.
                    var token = active_constituents.GetValue(str, StringComparison.OrdinalIgnoreCase);
                    if (token != null)
                        ZOO.Classes[a].IsActive = Parse.ParseInt(token.ToString(), 0) == 1;
                }
            }

            // Silica and the keys that follow map one JSON key to one module field, with integer
            // or float parsing chosen by the helper used.
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "silica_activate", ref WQPMLR.IWQSI);
            // Seeded with the current farm state and written back as a boolean. Any value above 0
            // enables the farm, so 2 counts as on.
            var ISTOC = model.SFLModule.FarmEnabled ? 1 : 0;
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "shellfish_farm_activate", ref ISTOC);
            model.SFLModule.FarmEnabled = ISTOC > 0;

            // Seeded from model.IsZooplanktonOn, but the result is stored in the zooplankton
            // submodule's Enabled flag. As with the farm switch, any value above 0 turns it on.
            var ISTOC2 = model.IsZooplanktonOn ? 1 : 0;
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "zooplankton_activate", ref ISTOC2);
            model.WQModule.SubModules.Zoop.Enabled = ISTOC2 > 0;
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "number_of_macroalgae", ref WQPMLR.IDNOTRVA);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "po4_sorption_option", ref WQPMLR.IWQSRP);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "cyanobacteria_salinity_toxicity", ref WQPMLR.IWQSTOX);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "macroalgae_growth_velocity_limit", ref WQPMLR.IWQVLIM);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "formulation_for_DO_saturation", ref WQPMLR.IDOSFRM);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "elevation_adjustment_for_DO_saturation", ref WQPMLR.IDOSELE);
            EVRALIX.Common.FileFormats.JSON.ToFlt(efdc, "elevation_offset_for_DO_saturation", ref WQPMLR.DOELEV);
            EVRALIX.Common.FileFormats.JSON.ToFlt(efdc, "number_of_hours_averaging_DO", ref WQPMLR.WQHRAVG);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "log_negative_concentrations", ref WQPMLR.IWQNC);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "write_restart", ref WQPMLR.IWQRST);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "decomposition_subdomains", ref WQPMLR.NDMWQ);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "subdomain_cells", ref WQPMLR.LDMWQ);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "initial_condition_option", ref WQPMLR.IWQICI);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "point_source_load_option", ref WQPMLR.IWQPSL);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "use_atmospheric_dry_deposition", ref WQPMLR.IWQNPL);
            EVRALIX.Common.FileFormats.JSON.ToInt(efdc, "use_kinetic_zones", ref WQPMLR.IWQZONES);

            if (efdc.ContainsKey("solar_radiation"))
            {
                // Each nested section is turned back into a string and parsed into its own
                // JObject. The same pattern repeats for every block below.
                var solar_radiation = JObject.Parse(efdc["solar_radiation"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToInt(solar_radiation, "source_option", ref WQPMLR.IWQSUN);
                EVRALIX.Common.FileFormats.JSON.ToFlt(solar_radiation, "initial_optimal_sr", ref WQPMLR.I0);
                EVRALIX.Common.FileFormats.JSON.ToFlt(solar_radiation, "minimum_optimal_sr", ref WQPMLR.IsMIN);
                EVRALIX.Common.FileFormats.JSON.ToFlt(solar_radiation, "fraction_of_daylight", ref WQPMLR.FD);
                if (solar_radiation.ContainsKey("daily_weighting_factors"))
                {
                    // The array is positional: index 0 goes to CIa, 1 to CIb, 2 to CIc and 3 to
                    // CIm. For example, [0.3, 0.3, 0.4] sets the first three, and because Count is
                    // 3 the CIm branch is skipped and CIm is not written.
                    var factors = JArray.Parse(solar_radiation["daily_weighting_factors"].ToString());
                    if (factors.Count > 0)
                        WQPMLR.CIa = Parse.ParseFltSafe(factors[0].ToString(), WQPMLR.CIa);
                    if (factors.Count > 1)
                        WQPMLR.CIb = Parse.ParseFltSafe(factors[1].ToString(), WQPMLR.CIb);
                    if (factors.Count > 2)
                        WQPMLR.CIc = Parse.ParseFltSafe(factors[2].ToString(), WQPMLR.CIc);
                    if (factors.Count > 3)
                        WQPMLR.CIm = Parse.ParseFltSafe(factors[3].ToString(), WQPMLR.CIm);
                }

                // SIceAdj is range-checked after parsing, and any value outside 0 to 2 is
                // replaced.
                EVRALIX.Common.FileFormats.JSON.ToFlt(solar_radiation, "photoactive_radiation_fraction", ref WQPMLR.PARadj);
                EVRALIX.Common.FileFormats.JSON.ToFlt(solar_radiation, "ice_transmitted_fraction", ref WQPMLR.SIceAdj);
            }

            //Light extinction
            if (efdc.ContainsKey("light_extinction"))
            {
                // Section-level defaults, set whenever the light_extinction section exists and
                // before its keys are read, so values loaded earlier for these two are replaced
                // first. KeChle is also checked after parsing, where a non-positive value becomes
                // 1.
                WQPMLR.KeChle = 1.0f;
                WQPMLR.KeDOC = 0f;
                var light_extinction = JObject.Parse(efdc["light_extinction"].ToString());
                // NDLTAVG is the only integer in this section. The rest are extinction
                // coefficients read as floats.
                EVRALIX.Common.FileFormats.JSON.ToInt(light_extinction, "light_extinction_diagnostics", ref WQPMLR.NDLTAVG);
                EVRALIX.Common.FileFormats.JSON.ToFlt(light_extinction, "chlorophyll_coefficient", ref WQPMLR.KeChl);
                EVRALIX.Common.FileFormats.JSON.ToFlt(light_extinction, "chlorophyll_exponent", ref WQPMLR.KeChle);
                EVRALIX.Common.FileFormats.JSON.ToFlt(light_extinction, "particular_organic_matter_coeff", ref WQPMLR.KePOC);
                EVRALIX.Common.FileFormats.JSON.ToFlt(light_extinction, "dissolved_organic_carbon_coeff", ref WQPMLR.KeDOC);
                EVRALIX.Common.FileFormats.JSON.ToFlt(light_extinction, "background_coeff", ref WQPMLR.Keb);

            } //End light extinction

            //Reaeration
            if (efdc.ContainsKey("reaeration"))
            {
                var reaeration = JObject.Parse(efdc["reaeration"].ToString());
                // The option is read first because the next line copies it into the kinetic-zone
                // table.
                EVRALIX.Common.FileFormats.JSON.ToInt(reaeration, "reaeration_option", ref WQPMLR.IWQKA);
                // Mirrors the option into row 0 of the first zone column straight away. This needs
                // KineticZones to already have at least one column at this point. The row is
                // written again after parsing along with the other kinetic-zone rows.
                WQPMLR.KineticZones[0, 0] = WQPMLR.IWQKA;
                EVRALIX.Common.FileFormats.JSON.ToFlt(reaeration, "reaeration_constant", ref WQPMLR.KRO);
                EVRALIX.Common.FileFormats.JSON.ToFlt(reaeration, "temperature_rate_const", ref WQPMLR.KTR);
                EVRALIX.Common.FileFormats.JSON.ToFlt(reaeration, "adjustment_factor", ref WQPMLR.ReaAdj);
            } //End reaeration

            // Nutrient sorption
            if (efdc.ContainsKey("nutrient_sorption"))
            {
                // Both partition coefficients are plain floats and have no effect on kinetic zones
                // or on sediment diagenesis here.
                var nutrient_sorption = JObject.Parse(efdc["nutrient_sorption"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(nutrient_sorption, "partition_coeff_for_sorbed_dissolved_PO4", ref WQPMLR.KPO4p);
                EVRALIX.Common.FileFormats.JSON.ToFlt(nutrient_sorption, "partition_coeff_for_sorbed_dissolved_SA", ref WQPMLR.KSAp);
            } //End Nutrient sorption

            //Hydrolosis
            if (efdc.ContainsKey("hydrolysis"))
            {
                // The reference temperature and temperature effect apply to hydrolysis as a whole.
                // The nutrient subsections below supply the rates.
                var hydrolysis = JObject.Parse(efdc["hydrolysis"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(hydrolysis, "reference_temperature", ref WQPMLR.TRHDR);
                EVRALIX.Common.FileFormats.JSON.ToFlt(hydrolysis, "effect_of_temperature", ref WQPMLR.KTHDR);

                // Each nutrient subsection has a minimum_rate object keyed by its refractory,
                // labile and dissolved pools, and a constant_relating_to_algae object with the
                // same keys.
                if (hydrolysis.ContainsKey("carbon"))
                {
                    var carbon = JObject.Parse(hydrolysis["carbon"].ToString());
                    if (carbon.ContainsKey("minimum_rate"))
                    {
                        var minimum_rate = JObject.Parse(carbon["minimum_rate"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "RPOC", ref WQPMLR.KRC);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "LPOC", ref WQPMLR.KLC);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "DOC", ref WQPMLR.KDC);
                    }

                    if (carbon.ContainsKey("constant_relating_to_algae"))
                    {
                        var constant_relating_to_algae = JObject.Parse(carbon["constant_relating_to_algae"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "RPOC", ref WQPMLR.KRCalg);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "LPOC", ref WQPMLR.KLCalg);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "DOC", ref WQPMLR.KDCalg);
                    }

                    if (carbon.ContainsKey("constant_relating_to_macroalgae"))
                    {
                        // The macroalgae object supplies only the DOC constant, stored in KDCalgm.
                        var constant_relating_to_algae =
                            JObject.Parse(carbon["constant_relating_to_macroalgae"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "DOC", ref WQPMLR.KDCalgm);
                    }
                }

                // The phosphorus subsection mirrors the carbon one and adds a positional
                // carbon-to-phosphorus ratio array.
                if (hydrolysis.ContainsKey("phosphorus"))
                {
                    var phosphorus = JObject.Parse(hydrolysis["phosphorus"].ToString());
                    if (phosphorus.ContainsKey("minimum_rate"))
                    {
                        var minimum_rate = JObject.Parse(phosphorus["minimum_rate"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "RPOP", ref WQPMLR.KRP);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "LPOP", ref WQPMLR.KLP);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "DOP", ref WQPMLR.KDP);
                    }

                    if (phosphorus.ContainsKey("constant_relating_to_algae"))
                    {
                        var constant_relating_to_algae =
                            JObject.Parse(phosphorus["constant_relating_to_algae"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "RPOP", ref WQPMLR.KRPalg);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "LPOP", ref WQPMLR.KLPalg);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "DOP", ref WQPMLR.KDPalg);
                    }

                    if (phosphorus.ContainsKey("carbon_to_phosphorus_ratio"))
                    {
                        // Positional, like the solar weighting factors: entries 0, 1 and 2 go to
                        // CPprm1, CPprm2 and CPprm3, and any later entries are ignored.
                        var carbon_to_phosphorus_ratio =
                            JArray.Parse(phosphorus["carbon_to_phosphorus_ratio"].ToString());
                        if (carbon_to_phosphorus_ratio.Count > 0)
                            WQPMLR.CPprm1 = Parse.ParseFltSafe(carbon_to_phosphorus_ratio[0].ToString(),
                                WQPMLR.CPprm1);
                        if (carbon_to_phosphorus_ratio.Count > 1)
                            WQPMLR.CPprm2 = Parse.ParseFltSafe(carbon_to_phosphorus_ratio[1].ToString(),
                                WQPMLR.CPprm2);
                        if (carbon_to_phosphorus_ratio.Count > 2)
                            WQPMLR.CPprm3 = Parse.ParseFltSafe(carbon_to_phosphorus_ratio[2].ToString(),
                                WQPMLR.CPprm3);
                    }
                }

                // Nitrogen has no macroalgae object and no ratio array, only the two pool objects.
                if (hydrolysis.ContainsKey("nitrogen"))
                {
                    var nitrogen = JObject.Parse(hydrolysis["nitrogen"].ToString());
                    if (nitrogen.ContainsKey("minimum_rate"))
                    {
                        var minimum_rate = JObject.Parse(nitrogen["minimum_rate"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "RPON", ref WQPMLR.KRN);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "LPON", ref WQPMLR.KLN);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "DON", ref WQPMLR.KDN);
                    }

                    if (nitrogen.ContainsKey("constant_relating_to_algae"))
                    {
                        var constant_relating_to_algae =
                            JObject.Parse(nitrogen["constant_relating_to_algae"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "RPON", ref WQPMLR.KRNalg);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "LPON", ref WQPMLR.KLNalg);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "DON", ref WQPMLR.KDNalg);
                    }
                }
            } //End hydrolysis

            //Mineralization
            if (efdc.ContainsKey("mineralization"))
            {
                // Reads only the dissolved pools (DOC, DOP, DON) into the same fields that
                // hydrolysis filled. When both sections are present, the values here win because
                // this block runs later.
                var mineralization = JObject.Parse(efdc["mineralization"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(mineralization, "reference_temperature", ref WQPMLR.TRMNL);
                EVRALIX.Common.FileFormats.JSON.ToFlt(mineralization, "effect_of_temperature", ref WQPMLR.KTMNL);

                if (mineralization.ContainsKey("carbon"))
                {
                    var carbon = JObject.Parse(mineralization["carbon"].ToString());
                    if (carbon.ContainsKey("minimum_rate"))
                    {
                        var minimum_rate = JObject.Parse(carbon["minimum_rate"].ToString());
                        // KDC also feeds kinetic-zone row 4 after parsing, so whichever section
                        // set it last decides that row.
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "DOC", ref WQPMLR.KDC);
                    }

                    if (carbon.ContainsKey("constant_relating_to_algae"))
                    {
                        var constant_relating_to_algae = JObject.Parse(carbon["constant_relating_to_algae"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "DOC", ref WQPMLR.KDCalg);
                    }

                    if (carbon.ContainsKey("constant_relating_to_macroalgae"))
                    {
                        var constant_relating_to_algae =
                            JObject.Parse(carbon["constant_relating_to_macroalgae"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "DOC", ref WQPMLR.KDCalgm);
                    }
                }

                if (mineralization.ContainsKey("phosphorus"))
                {
                    var phosphorus = JObject.Parse(mineralization["phosphorus"].ToString());
                    if (phosphorus.ContainsKey("minimum_rate"))
                    {
                        var minimum_rate = JObject.Parse(phosphorus["minimum_rate"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "DOP", ref WQPMLR.KDP);
                    }

                    if (phosphorus.ContainsKey("constant_relating_to_algae"))
                    {
                        var constant_relating_to_algae =
                            JObject.Parse(phosphorus["constant_relating_to_algae"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "DOP", ref WQPMLR.KDPalg);
                    }
                }

                if (mineralization.ContainsKey("nitrogen"))
                {
                    var nitrogen = JObject.Parse(mineralization["nitrogen"].ToString());
                    if (nitrogen.ContainsKey("minimum_rate"))
                    {
                        var minimum_rate = JObject.Parse(nitrogen["minimum_rate"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(minimum_rate, "DON", ref WQPMLR.KDN);
                    }

                    if (nitrogen.ContainsKey("constant_relating_to_algae"))
                    {
                        var constant_relating_to_algae =
                            JObject.Parse(nitrogen["constant_relating_to_algae"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(constant_relating_to_algae, "DON", ref WQPMLR.KDNalg);
                    }
                }
            } //Mineralization end

            // Nitrification
            if (efdc.ContainsKey("nitrification"))
            {
                // Nitrification reads a maximum rate, two half-saturation constants and a
                // reference temperature with separate sub- and super-optimal temperature
                // constants.
                var nitrification = JObject.Parse(efdc["nitrification"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(nitrification, "mass_NO3_reduces_per_DOC_oxidized", ref WQPMLR.ANDC);
                EVRALIX.Common.FileFormats.JSON.ToFlt(nitrification, "max_rate", ref WQPMLR.rNitM);
                EVRALIX.Common.FileFormats.JSON.ToFlt(nitrification, "half_sat_const_for_DO", ref WQPMLR.KHNitDO);
                EVRALIX.Common.FileFormats.JSON.ToFlt(nitrification, "half_sat_const_for_NH4", ref WQPMLR.KHNitN);
                EVRALIX.Common.FileFormats.JSON.ToFlt(nitrification, "reference_temperature", ref WQPMLR.TNit);
                EVRALIX.Common.FileFormats.JSON.ToFlt(nitrification, "suboptimal_temperature_effect_const", ref WQPMLR.KNit1);
                EVRALIX.Common.FileFormats.JSON.ToFlt(nitrification, "superoptimal_temperature_effect_const", ref WQPMLR.Knit2);
            } //End Nitrification

            //Denitrification
            if (efdc.ContainsKey("denitrification"))
            {
                // All three denitrification values are floats; there is no option switch in this
                // section.
                var denitrification = JObject.Parse(efdc["denitrification"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(denitrification, "oxic_respiration_half_sat_const_for_DO", ref WQPMLR.KHORDO);
                EVRALIX.Common.FileFormats.JSON.ToFlt(denitrification, "half_sat_const", ref WQPMLR.KHDNN);
                EVRALIX.Common.FileFormats.JSON.ToFlt(denitrification, "ratio_to_oxic_DOC_respiration", ref WQPMLR.AANOX);
            } //End Denitrification

            //Silica dissolution
            if (efdc.ContainsKey("silica_dissolution"))
            {
                var silica_dissolution = JObject.Parse(efdc["silica_dissolution"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(silica_dissolution, "dissolution_rate", ref WQPMLR.KSU);
                EVRALIX.Common.FileFormats.JSON.ToFlt(silica_dissolution, "reference_temperature", ref WQPMLR.TRSUA);
                EVRALIX.Common.FileFormats.JSON.ToFlt(silica_dissolution, "effect_of_temperature", ref WQPMLR.KTSUA);
            } //End silica dissolution

            //TAM release
            if (efdc.ContainsKey("TAM_release"))
            {
                var TAM_release = JObject.Parse(efdc["TAM_release"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(TAM_release, "half_anoxic_rate_DO", ref WQPMLR.KHbmf);
                EVRALIX.Common.FileFormats.JSON.ToFlt(TAM_release, "anoxic_release_rate", ref WQPMLR.BFTAM);
                EVRALIX.Common.FileFormats.JSON.ToFlt(TAM_release, "reference_temperature", ref WQPMLR.Ttam);
                EVRALIX.Common.FileFormats.JSON.ToFlt(TAM_release, "effect_of_temperature", ref WQPMLR.Ktam);
                EVRALIX.Common.FileFormats.JSON.ToFlt(TAM_release, "solubility_at_anoxic_conditions", ref WQPMLR.TAMdmx);
                EVRALIX.Common.FileFormats.JSON.ToFlt(TAM_release, "solubility_to_DO_const", ref WQPMLR.Kdotam);
            } //End TAM release

            // Coliform decay rate
            if (efdc.ContainsKey("coliform_decay_rate"))
            {
                var hold = JObject.Parse(efdc["coliform_decay_rate"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(hold, "first_order_decay_rate", ref WQPMLR.KFCB);
                EVRALIX.Common.FileFormats.JSON.ToFlt(hold, "temperature_effect_const", ref WQPMLR.TFCB);
            } //End Coliform decay rate

            // COD decay
            if (efdc.ContainsKey("COD_decay"))
            {
                var hold = JObject.Parse(efdc["COD_decay"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(hold, "oxygen_half_sat_const_for_COD_decay", ref WQPMLR.KHCOD);
                EVRALIX.Common.FileFormats.JSON.ToFlt(hold, "COD_decay_rate", ref WQPMLR.KCD);
                EVRALIX.Common.FileFormats.JSON.ToFlt(hold, "reference_temperature", ref WQPMLR.TRCOD);
                EVRALIX.Common.FileFormats.JSON.ToFlt(hold, "effect_of_temperature", ref WQPMLR.KTCOD);
            } //End COD Decay

            //Settling velocity
            if (efdc.ContainsKey("settling_velocity"))
            {
                // The option is an integer, and the three velocities are floats that are also
                // copied into the kinetic-zone table.
                var settling_velocity = JObject.Parse(efdc["settling_velocity"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToInt(settling_velocity, "settling_velocity_option", ref WQPMLR.IWQSTL);
                EVRALIX.Common.FileFormats.JSON.ToFlt(settling_velocity, "refractory_POM", ref WQPMLR.WSrp);
                EVRALIX.Common.FileFormats.JSON.ToFlt(settling_velocity, "labile_POM", ref WQPMLR.WSlp);
                EVRALIX.Common.FileFormats.JSON.ToFlt(settling_velocity, "particles_sorbed_to_TAM", ref WQPMLR.WSs);
                // Rows 8 to 10 of the first zone column mirror the three velocities. The refill
                // after parsing writes them again, so those rows match WSrp, WSlp and WSs even
                // when this section is absent.
                WQPMLR.KineticZones[8, 0] = WQPMLR.WSrp;
                WQPMLR.KineticZones[9, 0] = WQPMLR.WSlp;
                WQPMLR.KineticZones[10, 0] = WQPMLR.WSs;
            } //End settling velocity

            //Sediment diagenesis
            if (efdc.ContainsKey("sediment_diagenesis"))
            {
                var sediment_diagenesis = JObject.Parse(efdc["sediment_diagenesis"].ToString());
                // IWQBEN later decides the temperature factor passed to sediment diagenesis:
                // option 1 forces it to 1.
                EVRALIX.Common.FileFormats.JSON.ToInt(sediment_diagenesis, "benthic_flux_option", ref WQPMLR.IWQBEN);
                EVRALIX.Common.FileFormats.JSON.ToInt(sediment_diagenesis, "number_of_reactive_classes", ref WQPMLR.NSMG);

                // These rates are copied into rows 0 to 6 of SD.WQC47 after parsing, with
                // temperature_factor going to row 6.
                if (sediment_diagenesis.ContainsKey("benthic_flux_rates"))
                {
                    var benthic_flux_rates = JObject.Parse(sediment_diagenesis["benthic_flux_rates"].ToString());
                    EVRALIX.Common.FileFormats.JSON.ToFlt(benthic_flux_rates, "phosphate", ref WQPMLR.FPO4);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(benthic_flux_rates, "ammonia", ref WQPMLR.FNH4);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(benthic_flux_rates, "nitrate", ref WQPMLR.FNO3);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(benthic_flux_rates, "silica", ref WQPMLR.FSAD);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(benthic_flux_rates, "COD", ref WQPMLR.FCOD);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(benthic_flux_rates, "SOD", ref WQPMLR.SOD);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(benthic_flux_rates, "temperature_factor", ref WQPMLR.STEMFAC);
                }

                if (sediment_diagenesis.ContainsKey("benthic_organic"))
                    WQPMLR.SubModules.SD.BenthicOganicFromJson(sediment_diagenesis["benthic_organic"].ToString());
            } //End sediment diagenesis

            //Constituent information
            if (efdc.ContainsKey("number_of_time_series"))
            {
                var number_of_time_series = JObject.Parse(efdc["number_of_time_series"].ToString());
                // The per-constituent time-series counts are reduced to NWQCSR by
                // GetWaterQualityConstituentFlags, which also receives the model.
                WQPMLR.NWQCSR = GetWaterQualityConstituentFlags(model, number_of_time_series);
            }

            // Open boundaries are read only for projects whose ProjEEVer is below 13. Faces are
            // read in south, west, east, north order, and each cell is appended to bcCells tagged
            // with its face. bcCells is not cleared here, so new cells are added to whatever the
            // list already holds.
            if (model.ProjEEVer < 13 && efdc.ContainsKey("open_boundaries"))
            {
                var open_boundaries = JObject.Parse(efdc["open_boundaries"].ToString());
                if (open_boundaries.ContainsKey("south"))
                {
                    // number_of_cells is read before the cells array and caps how many entries are
                    // taken. With number_of_cells 2 and a five-entry array, only the first two
                    // cells are added; a count of 0 adds none.
                    var south = JObject.Parse(open_boundaries["south"].ToString());
                    if (south.ContainsKey("number_of_cells"))
                        WQPMLR.NWQOBS = Parse.ParseInt(south["number_of_cells"].ToString(), WQPMLR.NWQOBS);
                    if (south.ContainsKey("cells"))
                    {
                        var cells = JArray.Parse(south["cells"].ToString());
                        // Each cell is passed back to GetBoundaryCellJSON as JSON text together
                        // with the model and the face.
                        for (var c = 0; c < cells.Count && c < WQPMLR.NWQOBS; c++)
                        {
                            var bcCell = GetBoundaryCellJSON(cells[c].ToString(), model, FaceType.South);
                            WQPMLR.bcCells.Add(bcCell);
                        }
                    }
                }

                if (open_boundaries.ContainsKey("west"))
                {
                    // Same pattern as the south face, using NWQOBW as the cap and tagging cells as
                    // FaceType.West.
                    var west = JObject.Parse(open_boundaries["west"].ToString());
                    if (west.ContainsKey("number_of_cells"))
                        WQPMLR.NWQOBW = Parse.ParseInt(west["number_of_cells"].ToString(), WQPMLR.NWQOBW);
                    if (west.ContainsKey("cells"))
                    {
                        var cells = JArray.Parse(west["cells"].ToString());
                        for (var c = 0; c < cells.Count && c < WQPMLR.NWQOBW; c++)
                        {
                            var bcCell = GetBoundaryCellJSON(cells[c].ToString(), model, FaceType.West);
                            WQPMLR.bcCells.Add(bcCell);
                        }
                    }
                }

                if (open_boundaries.ContainsKey("east"))
                {
                    // Same pattern, capped by NWQOBE and tagged FaceType.East.
                    var east = JObject.Parse(open_boundaries["east"].ToString());
                    if (east.ContainsKey("number_of_cells"))
                        WQPMLR.NWQOBE = Parse.ParseInt(east["number_of_cells"].ToString(), WQPMLR.NWQOBE);
                    if (east.ContainsKey("cells"))
                    {
                        var cells = JArray.Parse(east["cells"].ToString());
                        for (var c = 0; c < cells.Count && c < WQPMLR.NWQOBE; c++)
                        {
                            var bcCell = GetBoundaryCellJSON(cells[c].ToString(), model, FaceType.East);
                            WQPMLR.bcCells.Add(bcCell);
                        }
                    }
                }

                if (open_boundaries.ContainsKey("north"))
                {
                    // Same pattern, capped by NWQOBN and tagged FaceType.North.
                    var north = JObject.Parse(open_boundaries["north"].ToString());
                    if (north.ContainsKey("number_of_cells"))
                        WQPMLR.NWQOBN = Parse.ParseInt(north["number_of_cells"].ToString(), WQPMLR.NWQOBN);
                    if (north.ContainsKey("cells"))
                    {
                        var cells = JArray.Parse(north["cells"].ToString());
                        for (var c = 0; c < cells.Count && c < WQPMLR.NWQOBN; c++)
                        {
                            var bcCell = GetBoundaryCellJSON(cells[c].ToString(), model, FaceType.North);
                            WQPMLR.bcCells.Add(bcCell);
                        }
                    }
                }
            }

            // Point-source mass loading receives nalg from this file and the zooplankton count
            // from model.NZOOP, along with the point-source boundary group and the module.
            if (efdc.ContainsKey("mass_loading_point_sources"))
                ReadMLlegacy(efdc, model.BoundaryConditionRepository.BcGroupPointSource, WQPMLR, nalg, model.NZOOP);

            //Initial conditions
            if (efdc.ContainsKey("const_initial_conditions"))
            {
                // Constant initial conditions are read into one flat array, IC0, and then spread
                // over the class lists. Fixed constituents take IC0 from index 0, phytoplankton
                // from index 19, and zooplankton after all algae. With nalg = 3, the algae classes
                // read IC0[19] to IC0[21] and the first zooplankton class reads IC0[22].
                var const_initial_conditions = JObject.Parse(efdc["const_initial_conditions"].ToString());
                WQPMLR.IC0 = GetWaterQualityConstituentValues(model, const_initial_conditions);
                for (var jj = 0; jj < WQPMLR.Classes.Count && jj < WQPMLR.IC0.Length; jj++)
                    WQPMLR.Classes[jj].InitialConditions.IcConstant = WQPMLR.IC0[jj];
                for (var jj = 0; jj < PHY.Classes.Count && jj < WQPMLR.IC0.Length; jj++)
                    PHY.Classes[jj].InitialConditions.IcConstant = WQPMLR.IC0[jj + 19];
                for (var jj = 0; jj < ZOO.Classes.Count && jj < WQPMLR.IC0.Length; jj++)
                    ZOO.Classes[jj].InitialConditions.IcConstant = WQPMLR.IC0[jj + 19 + nalg];
            }

            //Dry atmospheric deposition
            if (efdc.ContainsKey("dry_atmospheric_deposition"))
            {
                var dry_atmospheric_deposition = JObject.Parse(efdc["dry_atmospheric_deposition"].ToString());
                // Dry deposition reads one DSQ value plus a per-constituent array, XDSL, from the
                // same object. The array comes from the same helper used for initial conditions.
                EVRALIX.Common.FileFormats.JSON.ToFlt(dry_atmospheric_deposition, "DSQ", ref WQPMLR.XDSQ);
                WQPMLR.XDSL = GetWaterQualityConstituentValues(model, dry_atmospheric_deposition);
            }

            //Wet atmospheric deposition
            if (efdc.ContainsKey("wet_atmospheric_deposition"))
            {
                // Wet deposition gives only the per-constituent array WQATM; there is no scalar
                // flow value here.
                var wet_atmospheric_deposition = JObject.Parse(efdc["wet_atmospheric_deposition"].ToString());
                WQPMLR.WQATM = GetWaterQualityConstituentValues(model, wet_atmospheric_deposition);
            }

            //Netcdf Output
            if (efdc.ContainsKey("netcdf_output"))
            {
                // The NetCDF output flags share one array. Fixed water-quality constituents occupy
                // Flags from index 25 in FixedParams order, and the phytoplankton, zooplankton,
                // RPEM, shellfish and sediment-flux switches use slots 44 to 48.
                var netcdf_output = JObject.Parse(efdc["netcdf_output"].ToString());
                if (netcdf_output.ContainsKey("water_quality"))
                {
                    var water_quality = JObject.Parse(netcdf_output["water_quality"].ToString());
                    // The offset is fixed: the FixedParams entry at index 2, for example, sets
                    // Flags[27]. Keys not found leave their flag untouched.
                    for (var a = 0; a < WQPMLR.FixedParams.Length; a++)
                        if (water_quality.ContainsKey(WQPMLR.FixedParams[a]))
                            model.NetCDFBase.Flags[a + 25] = Parse.ParseInt(water_quality[WQPMLR.FixedParams[a]].ToString(),
                                model.NetCDFBase.Flags[a + 25]);
                }

                // These five switches live in fixed slots after the constituent block.
                EVRALIX.Common.FileFormats.JSON.ToInt(netcdf_output, "phytoplankton", ref model.NetCDFBase.Flags[44]);
                EVRALIX.Common.FileFormats.JSON.ToInt(netcdf_output, "zooplankton", ref model.NetCDFBase.Flags[45]);
                EVRALIX.Common.FileFormats.JSON.ToInt(netcdf_output, "rpem", ref model.NetCDFBase.Flags[46]);
                EVRALIX.Common.FileFormats.JSON.ToInt(netcdf_output, "shellfish", ref model.NetCDFBase.Flags[47]);
                EVRALIX.Common.FileFormats.JSON.ToInt(netcdf_output, "sediment_fluxes", ref model.NetCDFBase.Flags[48]);
            }
        }
        catch (Exception e)
        {
            // A parse error becomes one error-log entry. Fields set before the failing line keep
            // their new values, and execution carries on into the fixups below.
            var err = e.Message;
            InputMaster.AddToErrorLog("WQ_3DWC.JNP", 1, 9, "efdc.inp");
        }

        //Sanity checks/fixups
        if (WQPMLR.KeChle <= 0f)
            WQPMLR.KeChle = 1f;
        // Chlorophyll-to-carbon ratios that are zero or negative fall back to 0.067. These four
        // are checked here even though this method does not read them from the file.
        if (WQPMLR.CChlc <= 0f)
            WQPMLR.CChlc = 0.067f;
        if (WQPMLR.CChld <= 0f)
            WQPMLR.CChld = 0.067f;
        if (WQPMLR.CChlg <= 0f)
            WQPMLR.CChlg = 0.067f;
        if (WQPMLR.CChlm <= 0f)
            WQPMLR.CChlm = 0.067f;
        // The ice transmission fraction is accepted from 0 to 2 inclusive. A value outside that
        // range, such as -0.5 or 2.5, becomes 0.1.
        if (WQPMLR.SIceAdj < 0f || WQPMLR.SIceAdj > 2f)
            WQPMLR.SIceAdj = 0.1f;

        //Set Kinetic Zones
        ArrayResize.Resize2D(ref WQPMLR.KineticZones, 11, WQPMLR.NWQZ);
        // After the resize, column 0 (the first zone) is refilled from the scalar parameters just
        // read, row by row. Each row is written only when KineticZones has more rows than that
        // row's index. Row 7 is not written here.
        if (WQPMLR.KineticZones.GetLength(0) > 0)
            WQPMLR.KineticZones[0, 0] = WQPMLR.IWQKA;
        if (WQPMLR.KineticZones.GetLength(0) > 1)
            WQPMLR.KineticZones[1, 0] = WQPMLR.KRO;
        if (WQPMLR.KineticZones.GetLength(0) > 2)
            WQPMLR.KineticZones[2, 0] = WQPMLR.KTR;
        if (WQPMLR.KineticZones.GetLength(0) > 3)
            WQPMLR.KineticZones[3, 0] = WQPMLR.ReaAdj;
        if (WQPMLR.KineticZones.GetLength(0) > 4)
            WQPMLR.KineticZones[4, 0] = WQPMLR.KDC;
        if (WQPMLR.KineticZones.GetLength(0) > 5)
            WQPMLR.KineticZones[5, 0] = WQPMLR.KCD;
        if (WQPMLR.KineticZones.GetLength(0) > 6)
            WQPMLR.KineticZones[6, 0] = WQPMLR.KHCOD;
        if (WQPMLR.KineticZones.GetLength(0) > 8)
            WQPMLR.KineticZones[8, 0] = WQPMLR.WSrp;
        if (WQPMLR.KineticZones.GetLength(0) > 9)
            WQPMLR.KineticZones[9, 0] = WQPMLR.WSlp;
        if (WQPMLR.KineticZones.GetLength(0) > 10)
            WQPMLR.KineticZones[10, 0] = WQPMLR.WSs;

        //Transfer Some Values to Sediment Diagenesis
        var SD = WQPMLR.SubModules.SD;
        // Benthic flux rates go into the first layer of WQC47, rows 0 to 6. This whole transfer is
        // skipped when WQC47 has not been allocated.
        if (SD.WQC47 != null)
        {
            // Each value is cast to float to fit the WQC47 array.
            SD.WQC47[0, 0, 0] = (float)WQPMLR.FPO4;
            SD.WQC47[1, 0, 0] = (float)WQPMLR.FNH4;
            SD.WQC47[2, 0, 0] = (float)WQPMLR.FNO3;
            SD.WQC47[3, 0, 0] = (float)WQPMLR.FSAD;
            SD.WQC47[4, 0, 0] = (float)WQPMLR.FCOD;
            SD.WQC47[5, 0, 0] = (float)WQPMLR.SOD;
            SD.WQC47[6, 0, 0] = (float)WQPMLR.STEMFAC;
            // With sediment zones present, a temperature factor outside 1 to 2 becomes 1.065; for
            // example, 0.9 becomes 1.065 and 1.3 is kept.
            if (WQPMLR.NSMZ > 0)
                if (SD.WQC47[6, 0, 0] < 1 || SD.WQC47[6, 0, 0] > 2)
                    SD.WQC47[6, 0, 0] = 1.065f;
            // Runs after the range check, so benthic flux option 1 always ends with a factor of 1,
            // whatever the file or the check produced.
            if (WQPMLR.IWQBEN == 1)
                SD.WQC47[6, 0, 0] = 1f;
        }
    }
}
