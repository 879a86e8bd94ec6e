/*
 * Writes the water quality setup of a model, with its algae, zooplankton and shellfish settings,
 * to a JSON-formatted text file, one line at a time with hand-built indentation rather than
 * through a serializer. WriteToFileJSON first counts the active algae and zooplankton classes to
 * size the constituent list. It then writes scalar settings and nested groups in a fixed order,
 * and hands time series, boundary cells, point sources and deposition to the helpers
 * GetWaterQualityConstituents, BoundaryTypeToJSON and AllPointSourcesToJSON. GetWQIC builds the
 * constant initial concentrations in the same constituent order. The order of the write calls
 * decides the JSON nesting, and each member except the last in an object must end with a comma.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Class that represents an EFDC water quality model input file,
    /// </summary>
    public partial class InputWQ3DWC : IDisposable
    {
        #region Methods

        /// <summary>
        /// Writes the EFDC model.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="diag">The diag.</param>
        public static void WriteToFileJSON(Model model, string fileName, IODiagnostic diag)
        {
            // The water quality module is dereferenced below without a null check, so the model
            // must have one; the algae and zooplankton modules may be null and then count as zero
            // classes.
            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phyto = model.PhytoModule;
            ZooplanktonModule zoop = model.ZoopModule;

            // Slot where the algae entries begin in the constituent list; algae entries take the
            // slots after it, and the zooplankton entries follow the algae.
            int WQ_CONSTITUENT_START_INDEX = 19;

            // NALGAE is only a fallback; if the algae module has a class list, the active count
            // below replaces it.
            int phytoCount = phyto != null ? phyto.NALGAE : 0;
            int zoopCount = zoop != null ? zoop.Classes.Count : 0;

            if (phyto != null && phyto.Classes != null)
            {
                // Only active classes count, so three classes with one of them inactive give
                // phytoCount 2.
                phytoCount = phyto.Classes.Where(s => s.IsActive).ToList().Count;
            }

            // In this layout the first three water quality classes stand for algae, so the count
            // is rebuilt from their ISTRWQ flags. It also needs at least three entries in
            // wq.Classes.
            if (wq.IsWQ102)
            {
                phytoCount = 0;

                for (int phyt = 0; phyt < 3; phyt++)
                {
                    // A class counts when its ISTRWQ is above zero; flags 1, 0, 1 add 2.
                    if (wq.Classes[phyt].ISTRWQ > 0)
                    {
                        phytoCount++;
                    }
                }

                if (wq.IDNOTRVA > 0)
                {
                    // IDNOTRVA above zero adds one more group, so flags 1, 0, 1 with IDNOTRVA 1
                    // give phytoCount 3.
                    phytoCount++;
                }
            }

            // Each constituent entry starts with this pair, so every entry lands on its own line
            // even though the entries are joined into one string; WriteLine ends lines with
            // Environment.NewLine instead.
            string rn = "\r\n";
            // Two spaces per nesting level; blank through blank4 indent levels one to four.
            string blank = "  ";
            string blank2 = blank + blank;
            string blank3 = blank + blank2;
            string blank4 = blank2 + blank2;

            // The extension is replaced and the whole path, folders included, is lowercased, so
            // "C:\Runs\WQ3DWC.INP" becomes "c:\runs\wq3dwc.jnp".
            fileName = Path.ChangeExtension(fileName, ".jnp").ToLower();

            // StreamWriter(path) creates the file or overwrites an existing one, and the using
            // block flushes and closes it even if a write throws.
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                sw.WriteLine("{");
                // Title must hold at least three entries. Calls with arguments go through
                // composite formatting, so a literal brace in such a format string would have to
                // be doubled.
                sw.WriteLine(blank + "\"title\": [ \"{0}\", \"{1}\", \"{2}\" ],", wq.Title[0], wq.Title[1], wq.Title[2]);
                sw.WriteLine(blank + "\"kinetics_option\": {0},", wq.IWQLVL);
                // Fixed constituents plus algae plus zooplankton; 3 active algae and 2 zooplankton
                // classes give 19 + 3 + 2 = 24.
                int numberOfVariables = WQ_CONSTITUENT_START_INDEX + phytoCount + zoopCount;
                sw.WriteLine(blank + "\"number_of_variables\": {0},", numberOfVariables);
                sw.WriteLine(blank + "\"use_kinetic_zones\": {0},", wq.IWQZONES);
                sw.WriteLine(blank + "\"number_of_kinetic_zones\": {0},", wq.NWQZ);
                sw.WriteLine(blank + "\"temperature_lookup_table_size\": {0},", wq.NWQTD);
                sw.WriteLine(blank + "\"number_of_time_series_output_locations\": {0},", wq.NWQTS);
                sw.WriteLine(blank + "\"number_of_time_series_output_variables\": {0},", wq.NTSWQV);
                sw.WriteLine(blank + "\"number_of_sediment_zones\": {0},", wq.NSMZ);
                sw.WriteLine(blank + "\"number_of_sediment_time_series_output_variables\": {0},", wq.NTSSMV);
                sw.WriteLine(blank + "\"max_number_of_time_series_output_locations\": {0},", wq.NSMTS);
                sw.WriteLine(blank + "\"kinetic_update_time_step\": {0},", wq.WQKDPT);
                sw.WriteLine(blank + "\"rpem_activate\": {0},", wq.ISRPEM);

                // One string per constituent slot, filled by the three loops below and then
                // joined.
                string[] activeConstituentsJSON = new string[numberOfVariables];

                // The entry name comes from FixedParams and its value from the matching class's
                // ISTRWQ flag.
                for (int index = 0; index < wq.FixedParams.Length; index++)
                {
                    if (wq.IsWQ102)
                    {
                        // In the WQ102 layout the first three classes hold algae, so the fixed
                        // parameters are read from index + 3.
                        activeConstituentsJSON[index] = string.Format(rn + blank2 + "\"{0}\": {1}", wq.FixedParams[index],
                                                                      wq.Classes[index + 3].ISTRWQ);
                    }
                    else
                    {
                        activeConstituentsJSON[index] = string.Format(rn + blank2 + "\"{0}\": {1}", wq.FixedParams[index],
                                                                      wq.Classes[index].ISTRWQ);
                    }
                }
                if (phyto != null && phyto.Classes != null)
                {
                    // n counts only active classes, so the ALG numbers and slots stay consecutive:
                    // with classes active, inactive, active the entries are ALG1 at slot 19 and
                    // ALG2 at slot 20.
                    int n = 0;

                    foreach (EFDC.PhytoplanktonClass plist in phyto.Classes)
                    {
                        if (plist.IsActive == true)
                        {
                            // An active algae group is always written with the value 1.
                            activeConstituentsJSON[n + WQ_CONSTITUENT_START_INDEX] = string.Format(rn + blank2 + "\"ALG{0}\": {1}", n + 1, 1);
                            n++;
                        }
                    }
                }

                if (zoop != null)
                {
                    // Every zooplankton class gets an entry, with 1 when active and 0 when not, so
                    // the block is as long as zoop.Classes.Count, which sized the array.
                    for (int z = 0; z < zoop.Classes.Count; z++)
                    {
                        // The zooplankton block starts after the algae block; with phytoCount 3
                        // the first ZOO entry goes to slot 22.
                        activeConstituentsJSON[z + (WQ_CONSTITUENT_START_INDEX + phytoCount)] =
                            string.Format(rn + blank2 + "\"ZOO{0}\": {1}", z + 1,
                            (zoop.Classes[z].IsActive == true) ? 1 : 0);
                    }
                }

                // Entries are joined with commas and each one starts on a new line, so the commas
                // fall at the ends of lines. WriteLine with a single string does not format it,
                // which is why the literal braces need no escaping here.
                sw.WriteLine(blank + "\"active_constituents\": {" + String.Join(",", activeConstituentsJSON) + rn + blank + "},");
                sw.WriteLine(blank + "\"silica_activate\": {0},", wq.IWQSI);
                sw.WriteLine(blank + "\"shellfish_farm_activate\": {0},", model.ISSFFARM);
                // Without a shellfish module both shellfish counts are written as 0.
                sw.WriteLine(blank + "\"number_of_shellfish_species\": {0},", (model.SFLModule != null) ? model.SFLModule.NSF : 0);
                sw.WriteLine(blank + "\"number_of_shellfish_cells\": {0},", (model.SFLModule != null) ? model.SFLModule.NSFCELLS : 0);
                sw.WriteLine(blank + "\"zooplankton_activate\": {0},", model.IZOOP);
                sw.WriteLine(blank + "\"number_of_zooplankton_groups\": {0},", model.NZOOP);
                // The written algae count is phytoCount as computed above, so it follows the WQ102
                // rules when that layout is on.
                sw.WriteLine(blank + "\"number_of_algae_groups\": {0},", phytoCount);
                sw.WriteLine(blank + "\"number_of_macroalgae\": {0},", wq.IDNOTRVA);
                sw.WriteLine(blank + "\"po4_sorption_option\": {0},", wq.IWQSRP);
                sw.WriteLine(blank + "\"cyanobacteria_salinity_toxicity\": {0},", wq.IWQSTOX);
                sw.WriteLine(blank + "\"log_negative_concentrations\": {0},", wq.IWQNC);
                sw.WriteLine(blank + "\"decomposition_subdomains\": {0},", wq.NDMWQ);
                sw.WriteLine(blank + "\"subdomain_cells\": {0},", wq.LDMWQ);
                sw.WriteLine(blank + "\"initial_condition_option\": {0},", wq.IWQICI);
                sw.WriteLine(blank + "\"use_atmospheric_dry_deposition\": {0},", wq.IWQNPL);
                sw.WriteLine(blank + "\"formulation_for_DO_saturation\": {0},", wq.IDOSFRM);
                sw.WriteLine(blank + "\"elevation_adjustment_for_DO_saturation\": {0},", wq.IDOSELE);
                sw.WriteLine(blank + "\"elevation_offset_for_DO_saturation\": {0},", wq.DOELEV);
                sw.WriteLine(blank + "\"number_of_hours_averaging_DO\": {0},", wq.WQHRAVG);
                // A nested object opens here; every member but the last inside it ends with a
                // comma, and the closing line carries the comma of the parent object.
                sw.WriteLine(blank + "\"solar_radiation\": {");
                sw.WriteLine(blank2 + "\"source_option\": {0},", wq.IWQSUN);
                sw.WriteLine(blank2 + "\"initial_optimal_sr\": {0},", wq.I0);
                sw.WriteLine(blank2 + "\"minimum_optimal_sr\": {0},", wq.IsMIN);
                sw.WriteLine(blank2 + "\"fraction_of_daylight\": {0},", wq.FD);
                // The four daily weighting factors are written as one JSON array, in the order a,
                // b, c, m.
                sw.WriteLine(blank2 + "\"daily_weighting_factors\": [ {0}, {1}, {2}, {3} ],", wq.CIa, wq.CIb, wq.CIc, wq.CIm);
                sw.WriteLine(blank2 + "\"photoactive_radiation_fraction\": {0},", wq.PARadj);
                sw.WriteLine(blank2 + "\"ice_transmitted_fraction\": {0}", wq.SIceAdj);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"light_extinction\": {");
                sw.WriteLine(blank2 + "\"light_extinction_diagnostics\": {0},", wq.NDLTAVG);
                sw.WriteLine(blank2 + "\"chlorophyll_coefficient\": {0},", wq.KeChl);
                sw.WriteLine(blank2 + "\"chlorophyll_exponent\": {0},", wq.KeChle);
                sw.WriteLine(blank2 + "\"particular_organic_matter_coeff\": {0},", wq.KePOC);
                sw.WriteLine(blank2 + "\"dissolved_organic_carbon_coeff\": {0}", wq.KeDOC);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"reaeration\": {");
                sw.WriteLine(blank2 + "\"reaeration_option\": {0},", wq.IWQKA);
                sw.WriteLine(blank2 + "\"reaeration_constant\": {0},", wq.KRO);
                sw.WriteLine(blank2 + "\"temperature_rate_const\": {0},", wq.KTR);
                sw.WriteLine(blank2 + "\"adjustment_factor\": {0}", wq.ReaAdj);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"nutrient_sorption\": {");
                sw.WriteLine(blank2 + "\"partition_coeff_for_sorbed_dissolved_PO4\": {0},", wq.KPO4p);
                sw.WriteLine(blank2 + "\"partition_coeff_for_sorbed_dissolved_SA\": {0}", wq.KSAp);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"hydrolysis\": {");
                sw.WriteLine(blank2 + "\"reference_temperature\": {0},", wq.TRHDR);
                sw.WriteLine(blank2 + "\"effect_of_temperature\": {0},", wq.KTHDR);
                // Hydrolysis nests three levels deep (carbon, phosphorus, nitrogen, each with a
                // minimum rate and an algae constant), so the blank3 and blank4 indents and the
                // comma on each closing brace must match the nesting.
                sw.WriteLine(blank2 + "\"carbon\": {");
                sw.WriteLine(blank3 + "\"minimum_rate\": {");
                sw.WriteLine(blank4 + "\"RPOC\": {0},", wq.KRC);
                sw.WriteLine(blank4 + "\"LPOC\": {0}", wq.KLC);
                sw.WriteLine(blank3 + "},");
                sw.WriteLine(blank3 + "\"constant_relating_to_algae\": {");
                sw.WriteLine(blank4 + "\"RPOC\": {0},", wq.KRCalg);
                sw.WriteLine(blank4 + "\"LPOC\": {0}", wq.KLCalg);
                sw.WriteLine(blank3 + "}");
                sw.WriteLine(blank2 + "},");
                sw.WriteLine(blank2 + "\"phosphorus\": {");
                sw.WriteLine(blank3 + "\"minimum_rate\": {");
                sw.WriteLine(blank4 + "\"RPOP\": {0},", wq.KRP);
                sw.WriteLine(blank4 + "\"LPOP\": {0}", wq.KLP);
                sw.WriteLine(blank3 + "},");
                sw.WriteLine(blank3 + "\"constant_relating_to_algae\": {");
                sw.WriteLine(blank4 + "\"RPOP\": {0},", wq.KRPalg);
                sw.WriteLine(blank4 + "\"LPOP\": {0}", wq.KLPalg);
                sw.WriteLine(blank3 + "},");
                // Last member of the phosphorus object, so it has no trailing comma.
                sw.WriteLine(blank3 + "\"carbon_to_phosphorus_ratio\": [ {0}, {1}, {2} ]", wq.CPprm1, wq.CPprm2, wq.CPprm3);
                sw.WriteLine(blank2 + "},");
                sw.WriteLine(blank2 + "\"nitrogen\": {");
                sw.WriteLine(blank3 + "\"minimum_rate\": {");
                sw.WriteLine(blank4 + "\"RPON\": {0},", wq.KRN);
                sw.WriteLine(blank4 + "\"LPON\": {0}", wq.KLN);
                sw.WriteLine(blank3 + "},");
                sw.WriteLine(blank3 + "\"constant_relating_to_algae\": {");
                sw.WriteLine(blank4 + "\"RPON\": {0},", wq.KRNalg);
                sw.WriteLine(blank4 + "\"LPON\": {0}", wq.KLNalg);
                sw.WriteLine(blank3 + "}");
                sw.WriteLine(blank2 + "}");
                sw.WriteLine(blank + "},");
                // Mineralization repeats the hydrolysis layout for the dissolved forms, and carbon
                // adds a macroalgae constant.
                sw.WriteLine(blank + "\"mineralization\": {");
                sw.WriteLine(blank2 + "\"reference_temperature\": {0},", wq.TRMNL);
                sw.WriteLine(blank2 + "\"effect_of_temperature\": {0},", wq.KTMNL);
                sw.WriteLine(blank2 + "\"carbon\": {");
                sw.WriteLine(blank3 + "\"minimum_rate\": {");
                sw.WriteLine(blank4 + "\"DOC\": {0}", wq.KDC);
                sw.WriteLine(blank3 + "},");
                sw.WriteLine(blank3 + "\"constant_relating_to_algae\": {");
                sw.WriteLine(blank4 + "\"DOC\": {0}", wq.KDCalg);
                sw.WriteLine(blank3 + "},");
                sw.WriteLine(blank3 + "\"constant_relating_to_macroalgae\": {");
                sw.WriteLine(blank4 + "\"DOC\": {0}", wq.KDCalgm);
                sw.WriteLine(blank3 + "}");
                sw.WriteLine(blank2 + "},");
                sw.WriteLine(blank2 + "\"phosphorus\": {");
                sw.WriteLine(blank3 + "\"minimum_rate\": {");
                sw.WriteLine(blank4 + "\"DOP\": {0}", wq.KDP);
                sw.WriteLine(blank3 + "},");
                sw.WriteLine(blank3 + "\"constant_relating_to_algae\": {");
                sw.WriteLine(blank4 + "\"DOP\": {0}", wq.KDPalg);
                sw.WriteLine(blank3 + "}");
                sw.WriteLine(blank2 + "},");
                sw.WriteLine(blank2 + "\"nitrogen\": {");
                sw.WriteLine(blank3 + "\"minimum_rate\": {");
                sw.WriteLine(blank4 + "\"DON\": {0}", wq.KDN);
                sw.WriteLine(blank3 + "},");
                sw.WriteLine(blank3 + "\"constant_relating_to_algae\": {");
                sw.WriteLine(blank4 + "\"DON\": {0}", wq.KDNalg);
                sw.WriteLine(blank3 + "}");
                sw.WriteLine(blank2 + "}");
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"nitrification\": {");
                sw.WriteLine(blank2 + "\"mass_NO3_reduces_per_DOC_oxidized\": {0},", wq.ANDC);
                sw.WriteLine(blank2 + "\"max_rate\": {0},", wq.rNitM);
                sw.WriteLine(blank2 + "\"half_sat_const_for_DO\": {0},", wq.KHNitDO);
                sw.WriteLine(blank2 + "\"half_sat_const_for_NH4\": {0},", wq.KHNitN);
                sw.WriteLine(blank2 + "\"reference_temperature\": {0},", wq.TNit);
                sw.WriteLine(blank2 + "\"suboptimal_temperature_effect_const\": {0},", wq.KNit1);
                sw.WriteLine(blank2 + "\"superoptimal_temperature_effect_const\": {0}", wq.Knit2);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"denitrification\": {");
                sw.WriteLine(blank2 + "\"oxic_respiration_half_sat_const_for_DO\": {0},", wq.KHORDO);
                sw.WriteLine(blank2 + "\"half_sat_const\": {0},", wq.KHDNN);
                sw.WriteLine(blank2 + "\"ratio_to_oxic_DOC_respiration\": {0}", wq.AANOX);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"silica_dissolution\": {");
                sw.WriteLine(blank2 + "\"dissolution_rate\": {0},", wq.KSU);
                sw.WriteLine(blank2 + "\"reference_temperature\": {0},", wq.TRSUA);
                sw.WriteLine(blank2 + "\"effect_of_temperature\": {0}", wq.KTSUA);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"TAM_release\": {");
                sw.WriteLine(blank2 + "\"half_anoxic_rate_DO\": {0},", wq.KHbmf);
                sw.WriteLine(blank2 + "\"anoxic_release_rate\": {0},", wq.BFTAM);
                sw.WriteLine(blank2 + "\"reference_temperature\": {0},", wq.Ttam);
                sw.WriteLine(blank2 + "\"effect_of_temperature\": {0},", wq.Ktam);
                sw.WriteLine(blank2 + "\"solubility_at_anoxic_conditions\": {0},", wq.TAMdmx);
                sw.WriteLine(blank2 + "\"solubility_to_DO_const\": {0}", wq.Kdotam);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"coliform_decay_rate\": {");
                sw.WriteLine(blank2 + "\"first_order_decay_rate\": {0},", wq.KFCB);
                sw.WriteLine(blank2 + "\"temperature_effect_const\": {0}", wq.TFCB);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"COD_decay\": {");
                sw.WriteLine(blank2 + "\"oxygen_half_sat_const_for_COD_decay\": {0},", wq.KHCOD);
                sw.WriteLine(blank2 + "\"COD_decay_rate\": {0},", wq.KCD);
                sw.WriteLine(blank2 + "\"reference_temperature\": {0},", wq.TRCOD);
                sw.WriteLine(blank2 + "\"effect_of_temperature\": {0}", wq.KTCOD);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"settling_velocity\": {");
                sw.WriteLine(blank2 + "\"settling_velocity_option\": {0},", wq.IWQSTL);
                // The three settling velocities are read from rows 8, 9 and 10 of the first column
                // of KineticZones.
                sw.WriteLine(blank2 + "\"refractory_POM\": {0},", wq.KineticZones[8, 0]);
                sw.WriteLine(blank2 + "\"labile_POM\": {0},", wq.KineticZones[9, 0]);
                sw.WriteLine(blank2 + "\"particles_sorbed_to_TAM\": {0}", wq.KineticZones[10, 0]);
                sw.WriteLine(blank + "},");
                sw.WriteLine(blank + "\"sediment_diagenesis\": {");
                sw.WriteLine(blank2 + "\"benthic_flux_option\": {0},", wq.IWQBEN);
                sw.WriteLine(blank2 + "\"number_of_reactive_classes\": {0},", wq.NSMG);
                sw.WriteLine(blank2 + "\"benthic_flux_rates\": {");
                // Benthic fluxes are written as flat values in this order; the temperature factor
                // is last and has no comma.
                sw.WriteLine(blank3 + "\"phosphate\": {0},", wq.FPO4);
                sw.WriteLine(blank3 + "\"ammonia\": {0},", wq.FNH4);
                sw.WriteLine(blank3 + "\"nitrate\": {0},", wq.FNO3);
                sw.WriteLine(blank3 + "\"silica\": {0},", wq.FSAD);
                sw.WriteLine(blank3 + "\"COD\": {0},", wq.FCOD);
                sw.WriteLine(blank3 + "\"SOD\": {0},", wq.SOD);
                sw.WriteLine(blank3 + "\"temperature_factor\": {0}", wq.STEMFAC);
                sw.WriteLine(blank2 + "}");
                sw.WriteLine(blank + "},");
                // The braces are written here around whatever text the helper returns for the
                // NWQCSR values, which is typed as int.
                sw.WriteLine(blank + "\"number_of_time_series\": {" + GetWaterQualityConstituents<int>(model, wq.NWQCSR, blank2) + rn + blank + "},");

                sw.WriteLine(blank + "\"open_boundaries\": {");
                sw.WriteLine(blank2 + "\"south\": {");
                sw.WriteLine(blank3 + "\"number_of_cells\": {0},", wq.NWQOBS);
                // The boundary text is passed as a format argument, not as part of the format
                // string, so braces inside it are not read as format items.
                sw.WriteLine(blank3 + "\"cells\": {0}", BoundaryTypeToJSON(model, BoundaryConditions.BoundaryType.South, blank3));
                sw.WriteLine(blank2 + "},");
                sw.WriteLine(blank2 + "\"west\": {");
                sw.WriteLine(blank3 + "\"number_of_cells\": {0},", wq.NWQOBW);
                // Each side writes its cell count from its own field next to the cell list that
                // BoundaryTypeToJSON builds for that boundary type.
                sw.WriteLine(blank3 + "\"cells\": {0}", BoundaryTypeToJSON(model, BoundaryConditions.BoundaryType.West, blank3));
                sw.WriteLine(blank2 + "},");
                sw.WriteLine(blank2 + "\"east\": {");
                sw.WriteLine(blank3 + "\"number_of_cells\": {0},", wq.NWQOBE);
                sw.WriteLine(blank3 + "\"cells\": {0}", BoundaryTypeToJSON(model, BoundaryConditions.BoundaryType.East, blank3));
                sw.WriteLine(blank2 + "},");
                sw.WriteLine(blank2 + "\"north\": {");
                sw.WriteLine(blank3 + "\"number_of_cells\": {0},", wq.NWQOBN);
                sw.WriteLine(blank3 + "\"cells\": {0}", BoundaryTypeToJSON(model, BoundaryConditions.BoundaryType.North, blank3));
                sw.WriteLine(blank2 + "}");
                sw.WriteLine(blank + "},");

                sw.WriteLine(blank + "\"point_source_load_option\": {0},", wq.IWQPSL);
                sw.WriteLine(blank + "\"mass_loading_point_sources\": {");
                sw.WriteLine(blank2 + "\"number_of_point_sources\": {0},", wq.NWQPS);
                // The time series count is written only when the load option is 1; any other
                // option writes 0.
                sw.WriteLine(blank2 + "\"number_of_time_series\": {0},", (wq.IWQPSL == 1) ? wq.NPSTMSR : 0);
                sw.WriteLine(blank2 + "\"constant_point_sources\": {0}", AllPointSourcesToJSON(model, blank2));
                sw.WriteLine(blank + "},");

                // GetWQIC sizes its array from NALGAE and NZOOP, not from the counts computed
                // above.
                float[] WQIC_Constants = GetWQIC(model);

                sw.WriteLine(blank + "\"const_initial_conditions\": {" +
                    GetWaterQualityConstituents<float>(model, WQIC_Constants,
                    blank2) + rn + blank + "},");
                sw.WriteLine(blank + "\"dry_atmospheric_deposition\": {");
                // Write leaves the line open, so the helper's text follows the DSQ pair on the
                // same line and the comma after DSQ separates it from that text.
                sw.Write(blank2 + "\"DSQ\": {0},", wq.XDSQ);
                sw.WriteLine(GetWaterQualityConstituents<float>(model, wq.XDSL, blank2));
                sw.WriteLine(blank + "},");
                // Same pattern as the time series block, with float values from WQATM.
                sw.WriteLine(blank + "\"wet_atmospheric_deposition\": {"  + GetWaterQualityConstituents<float>(model, wq.WQATM, blank2) + rn + blank + "},");

                sw.WriteLine(blank + "\"netcdf_output\": {");

                // j ends up as the number of fixed parameters written, so Take(j) below leaves out
                // the unused tail of the larger array.
                int j = 0;

                string[] netCDFconstituents = new string[numberOfVariables];

                for (int index = 0; index < wq.FixedParams.Length; index++)
                {
                    // Fixed parameter index maps to NetCDF flag index + 25, so index 0 reads
                    // Flags[25].
                    netCDFconstituents[index] = string.Format(rn + blank2 + "\"{0}\": {1}", wq.FixedParams[index],
                                                              model.NetCDFBase.Flags[index + 25]);
                    j++;
                }
                sw.WriteLine(blank2 + "\"water_quality\": {" + string.Join(",", netCDFconstituents.Take(j)) + rn + blank2 + "},");

                // The group flags are read from fixed positions 44 to 47 and 49 of the NetCDF flag
                // array.
                sw.WriteLine(blank2 + "\"phytoplankton\": {0},", model.NetCDFBase.Flags[44]);
                sw.WriteLine(blank2 + "\"zooplankton\": {0},", model.NetCDFBase.Flags[45]);
                sw.WriteLine(blank2 + "\"rpem\": {0},", model.NetCDFBase.Flags[46]);
                sw.WriteLine(blank2 + "\"shellfish\": {0},", model.NetCDFBase.Flags[47]);
                sw.WriteLine(blank2 + "\"sediment_fluxes\": {0}", model.NetCDFBase.Flags[49]);
                // Closes netcdf_output without a comma because it is the last member of the root
                // object.
                sw.WriteLine(blank + "}");
                sw.WriteLine("}");
            }          
        }

        /// <summary>
        /// Builds the constant initial concentrations in constituent order: fixed parameters first,
        /// then the algae, then the zooplankton, each class at its own slot. Inactive classes stay 0.
        /// </summary>
        private static float[] GetWQIC(Model model)
        {
            // As in the writer, the water quality module is dereferenced without a check.
            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phyto = model.PhytoModule;
            ZooplanktonModule zoop = model.ZoopModule;

            int WQ_CONSTITUENT_START_INDEX = 19;
            
            int phytoCount = phyto != null ? phyto.NALGAE : 0;
            // Unlike the writer, which uses Classes.Count, this takes the zooplankton count from
            // NZOOP.
            int zoopCount = zoop != null ? zoop.NZOOP : 0;

            int constituents = WQ_CONSTITUENT_START_INDEX + phytoCount + zoopCount;

             // New float arrays start at 0, which is why skipped classes leave 0 in their slots.
             float[] ic_constants = new float[constituents];

            for (int index = 0; index < wq.FixedParams.Length; index++)
            {
                // Fixed parameters read classes from index 0, with no WQ102 offset here.
                ic_constants[index] = wq.Classes[index].IC_Constant;
            }

            // Unlike the writer, algae keep their class position: with NALGAE 3 and classes
            // active, inactive, active, slots 19 and 21 get values and slot 20 stays 0.
            for (int i = 0; i < phytoCount; i++)
            {
                if ((i + WQ_CONSTITUENT_START_INDEX) < constituents)
                {
                    // A missing class list leaves the whole algae block at 0.
                    if (phyto.Classes != null)
                    {
                        // The count check comes first, so NALGAE larger than the class list leaves
                        // the extra slots at 0 instead of indexing past the list.
                        if ((i < phyto.Classes.Count && phyto.Classes[i].IsActive))
                        {
                            ic_constants[i + WQ_CONSTITUENT_START_INDEX] = phyto.Classes[i].IC_Constant;
                        }

                    }
                }
            }

            for (int z = 0; z < zoopCount; z++)
            {
                // The zooplankton block starts at the end of the algae block sized by NALGAE.
                if ((z + (WQ_CONSTITUENT_START_INDEX + phytoCount)) < constituents)
                {
                    // A missing zooplankton class list leaves the whole zooplankton block at 0.
                    if (zoop.Classes != null)
                    {
                        // Inactive or missing zooplankton classes are skipped, and their slots
                        // stay 0.
                        if ((z < zoop.Classes.Count && zoop.Classes[z].IsActive))
                        {
                            // Same slot rule as the writer's zooplankton block, starting at 19 +
                            // phytoCount, but here phytoCount is NALGAE.
                            ic_constants[z + WQ_CONSTITUENT_START_INDEX + phytoCount] = zoop.Classes[z].IC_Constant;
                        }
                    }
                }
            }

            // The array length is 19 + NALGAE + NZOOP, e.g. 19 + 3 + 2 = 24, and the writer passes
            // it to GetWaterQualityConstituents as the constant initial conditions.
            return ic_constants;
        }
    }

    #endregion-
}
