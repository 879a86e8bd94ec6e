/*
 * Writes the water-quality control settings of a Model as an indented JSON text file, one line at
 * a time through a StreamWriter. WriteToFileJSON first counts the active algae and zooplankton
 * classes, because that count sizes the active_constituents object and fixes where the zooplankton
 * entries start. It then writes, in a fixed order, the scalar settings, the nested kinetic
 * sections, the per-constituent blocks built by GetWaterQualityConstituents, the boundary cell
 * lists and the NetCDF flags. GetWQIC supplies the constant initial-condition array for one of
 * those blocks. Braces and commas are written by hand, so the order of sections and the
 * trailing-comma pattern must stay in step.
 */
using System;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC
{
    public partial class InputWQ3DWC : IDisposable
    {
        /// <summary>
        /// Builds the whole file in one pass and returns nothing; the writer is closed when the
        /// method exits. WQModule and its Phyto submodule are used without a null check on the
        /// module itself. FixedParams, Classes and Title are read by index, so they must hold
        /// enough entries for the loops below.
        /// </summary>
        public static void WriteToFileJSON(Model model, string fileName)
        {

            var _modelWQ = model.WQModule;
            var _modelPhyto = model.WQModule.SubModules.Phyto;
            var _modelZoop = model.WQModule.SubModules.Zoop;

            // The first 19 slots of each constituent list belong to the fixed parameters; algae
            // start at index 19 and zooplankton follow the algae.
            const int kConstituents = 19;

            // Starts as the total class count, then is replaced just below by the active-only
            // count whenever the class list exists.
            int _numActivePhyto = (_modelPhyto != null) ? _modelPhyto.Classes.Count : 0;

            // Every zooplankton class is counted, active or not, but only when zooplankton is
            // switched on and the submodule exists; inactive classes still get an entry, flagged
            // 0.
            int _numActiveZoop = ((model.IsZooplanktonOn && _modelZoop != null) ? _modelZoop.Classes.Count : 0);

            //only count active classes
            if (_modelPhyto?.Classes is not null)
                _numActivePhyto = _modelPhyto.Classes.Where(s => s.IsActive).ToList().Count;

            // In this mode the algae count comes from the first three entries of the water-quality
            // class list, not from the Phyto submodule. Example: ISTRWQ values 1, 0, 2 and
            // IDNOTRVA 1 give 2 + 1 = 3.
            if (_modelWQ.IsWQ102)
            {
                _numActivePhyto = 0;
                for(int i = 0; i < 3; i++)
                {
                    if(_modelWQ.Classes[i].ISTRWQ > 0) { _numActivePhyto += 1; }
                }
                //IDNOTRVA is part of macro algae and will be added with the other 3 macro algae classes
                if (_modelWQ.IDNOTRVA > 0){ _numActivePhyto += 1; } 
            }

            //number of water quality constituents
            int constituents = kConstituents + _numActivePhyto + _numActiveZoop;
            // Holds one JSON member string per constituent; it is filled below for
            // active_constituents and then reused for the NetCDF block.
            string[] varEntry = new string[constituents];

            //formats
            var nl = "\r\n";
            // Indent strings of two, four, six and eight spaces give the nesting depth of each
            // written line.
            var tab1x = "  ";
            var tab2x = "    ";
            var tab3x = "      ";
            var tab4x = "        ";

            // The file name is lower-cased, not the directory. Any extension
            // the caller passes is replaced by .jnp.
            fileName = Path.ChangeExtension(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower()), ".jnp");
            using StreamWriter sw = new StreamWriter(fileName);

            //start of water quality file
            sw.WriteLine("{");
            // Title must hold at least three strings; all three go into a single JSON array.
            sw.WriteLine(tab1x + @"""title"": [ ""{0}"", ""{1}"", ""{2}"" ],", _modelWQ.Title[0], _modelWQ.Title[1], _modelWQ.Title[2]);
            sw.WriteLine(tab1x + @"""kinetics_option"": {0},", (model.WQModule.IWQLVL));
            // Same value as constituents above, written as the declared number of variables.
            int numActive = kConstituents + _numActiveZoop + _numActivePhyto;
            sw.WriteLine(tab1x + @"""number_of_variables"": {0},", numActive);
            sw.WriteLine(tab1x + @"""use_kinetic_zones"": {0},", _modelWQ.IWQZONES);
            sw.WriteLine(tab1x + @"""number_of_kinetic_zones"": {0},", _modelWQ.NWQZ);
            sw.WriteLine(tab1x + @"""temperature_lookup_table_size"": {0},", _modelWQ.NWQTD);
            sw.WriteLine(tab1x + @"""number_of_time_series_output_locations"": {0},", _modelWQ.NWQTS);
            sw.WriteLine(tab1x + @"""number_of_time_series_output_variables"": {0},", _modelWQ.NTSWQV);
            sw.WriteLine(tab1x + @"""number_of_sediment_zones"": {0},", _modelWQ.NSMZ);
            sw.WriteLine(tab1x + @"""number_of_sediment_time_series_output_variables"": {0},", _modelWQ.NTSSMV);
            sw.WriteLine(tab1x + @"""max_number_of_time_series_output_locations"": {0},", _modelWQ.NSMTS);
            sw.WriteLine(tab1x + @"""kinetic_update_time_step"": {0},", _modelWQ.WQKDPT);
            sw.WriteLine(tab1x + @"""rpem_activate"": {0},", _modelWQ.ISRPEM);
            // Each fixed parameter name becomes a member whose value is the matching class's
            // ISTRWQ flag.
            for (int l = 0; l < _modelWQ.FixedParams.Length; l++)
            {
                if (model.WQModule.IsWQ102)
                {
                    // In this mode the first three entries of Classes were used for the algae
                    // count, so the fixed parameters read Classes shifted by three: parameter 0
                    // uses Classes[3].
                    varEntry[l] = $"{nl}{tab2x}\"{_modelWQ.FixedParams[l]}\": {_modelWQ.Classes[l + 3].ISTRWQ}";
                }
                else
                {
                    varEntry[l] = $"{nl}{tab2x}\"{_modelWQ.FixedParams[l]}\": {_modelWQ.Classes[l].ISTRWQ}";
                }
            }

            if (_modelPhyto?.Classes is not null)
            {
                int i = 0;
                // Only active classes take a slot, so entries are packed and numbered by active
                // position. With classes inactive, active, active, the entries are ALG1 and ALG2
                // at indices 19 and 20, each with value 1.
                foreach (var p in _modelPhyto.Classes)
                {
                    if (p.IsActive)
                    {
                        // The doubled braces survive interpolation as {0} and {1}, which
                        // string.Format then fills with the number and the constant 1.
                        varEntry[i + 19] = string.Format($"{nl}{tab2x}\"ALG{{0}}\": {{1}}", i + 1, 1);
                        ++i;
                    }
                }
            }

            if ( (model.IsZooplanktonOn) && (_modelZoop.Classes is not null) )
            {
                // Zooplankton slots begin right after the active algae; with 2 active algae, ZOO1
                // lands at index 21. Numbering follows class position, so an inactive class keeps
                // its number and gets value 0.
                for(int i = 0; i < _modelZoop.Classes.Count; i++)
                {
                    //zoop output flag is set only if class is active
                    varEntry[i + 19 + _numActivePhyto] = $"{nl}{tab2x}\"ZOO{i + 1}\": {(_modelZoop.Classes[i].IsActive ? 1 : 0)}";
                }
            }
            // string.Join writes null elements as empty text, so a slot not filled above adds only
            // a separator. The closing brace goes on its own line at the outer indent.
            sw.WriteLine($"{tab1x}\"active_constituents\": {{" + string.Join(",", varEntry) + $"{nl}{tab1x}}},");


            sw.WriteLine(tab1x + @"""silica_activate"": {0},", _modelWQ.IWQSI);
            // Farm activation is 1 only when the shellfish module exists and its farm is enabled;
            // the species and cell counts fall back to 0 when the module is missing.
            sw.WriteLine(tab1x + @"""shellfish_farm_activate"": {0},", ((model.SFLModule != null) && model.SFLModule.FarmEnabled) ? 1 : 0);
            sw.WriteLine(tab1x + @"""number_of_shellfish_species"": {0},", model.SFLModule is null ? 0 : model.SFLModule.NSF);
            sw.WriteLine(tab1x + @"""number_of_shellfish_cells"": {0},", model.SFLModule is null ? 0 : model.SFLModule.NSFCELLS);

            sw.WriteLine(tab1x + @"""zooplankton_activate"": {0},", model.IsZooplanktonOn ? 1 : 0);
            // Written straight from the model, apart from the class count used for the
            // constituents above.
            sw.WriteLine(tab1x + @"""number_of_zooplankton_groups"": {0},", model.NZOOP);

            // The algae group count written here is the same number that sized the constituents,
            // including the macroalgae adjustment in the WQ102 branch.
            sw.WriteLine(tab1x + @"""number_of_algae_groups"": {0},", _numActivePhyto);
            sw.WriteLine(tab1x + @"""number_of_macroalgae"": {0},", _modelWQ.IDNOTRVA);

            sw.WriteLine(tab1x + @"""po4_sorption_option"": {0},", _modelWQ.IWQSRP);
            sw.WriteLine(tab1x + @"""cyanobacteria_salinity_toxicity"": {0},", _modelWQ.IWQSTOX);
            sw.WriteLine(tab1x + @"""log_negative_concentrations"": {0},", _modelWQ.IWQNC);
            sw.WriteLine(tab1x + @"""write_restart"": {0},", _modelWQ.IWQRST);

            sw.WriteLine(tab1x + @"""decomposition_subdomains"": {0},", _modelWQ.NDMWQ);
            sw.WriteLine(tab1x + @"""subdomain_cells"": {0},", _modelWQ.LDMWQ);
            sw.WriteLine(tab1x + @"""initial_condition_option"": {0},", _modelWQ.IWQICI);

            sw.WriteLine(tab1x + @"""use_atmospheric_dry_deposition"": {0},", _modelWQ.IWQNPL);

            //DO Saturation
            sw.WriteLine(tab1x + @"""formulation_for_DO_saturation"": {0},", _modelWQ.IDOSFRM);
            sw.WriteLine(tab1x + @"""elevation_adjustment_for_DO_saturation"": {0},", _modelWQ.IDOSELE);
            sw.WriteLine(tab1x + @"""elevation_offset_for_DO_saturation"": {0},", _modelWQ.DOELEV);
            sw.WriteLine(tab1x + @"""number_of_hours_averaging_DO"": {0},", _modelWQ.WQHRAVG);

            //solar radiation
            sw.WriteLine(tab1x + @"""solar_radiation"": {");
            sw.WriteLine(tab2x + @"""source_option"": {0},", _modelWQ.IWQSUN);
            sw.WriteLine(tab2x + @"""initial_optimal_sr"": {0},", _modelWQ.I0);
            sw.WriteLine(tab2x + @"""minimum_optimal_sr"": {0},", _modelWQ.IsMIN);
            sw.WriteLine(tab2x + @"""fraction_of_daylight"": {0},", _modelWQ.FD);
            // Four weighting factors are written as one array in the order a, b, c, m.
            sw.WriteLine(tab2x + @"""daily_weighting_factors"": [ {0}, {1}, {2}, {3} ],", _modelWQ.CIa, _modelWQ.CIb, _modelWQ.CIc, _modelWQ.CIm);
            sw.WriteLine(tab2x + @"""photoactive_radiation_fraction"": {0},", _modelWQ.PARadj);
            // The last member of each object is written without a trailing comma, and the object's
            // closing line carries the comma. New members must follow the same pattern to keep the
            // output valid JSON.
            sw.WriteLine(tab2x + @"""ice_transmitted_fraction"": {0}", _modelWQ.SIceAdj);
            sw.WriteLine(tab1x + @"},");//end of solar radiation

            //light extinction = light adjustment factor in GUI
            sw.WriteLine(tab1x + @"""light_extinction"": {");
            sw.WriteLine(tab2x + @"""light_extinction_diagnostics"": {0},", _modelWQ.NDLTAVG);
            sw.WriteLine(tab2x + @"""chlorophyll_coefficient"": {0},", _modelWQ.KeChl);
            sw.WriteLine(tab2x + @"""chlorophyll_exponent"": {0},", _modelWQ.KeChle);
            sw.WriteLine(tab2x + @"""particular_organic_matter_coeff"": {0},", _modelWQ.KePOC);
            sw.WriteLine(tab2x + @"""dissolved_organic_carbon_coeff"": {0}", _modelWQ.KeDOC);
            sw.WriteLine(tab1x + @"},");//end of light extinction

            //reaeration
            sw.WriteLine(tab1x + @"""reaeration"": {");
            sw.WriteLine(tab2x + @"""reaeration_option"": {0},", _modelWQ.IWQKA);
            sw.WriteLine(tab2x + @"""reaeration_constant"": {0},", _modelWQ.KRO);
            sw.WriteLine(tab2x + @"""temperature_rate_const"": {0},", _modelWQ.KTR);
            sw.WriteLine(tab2x + @"""adjustment_factor"": {0}", _modelWQ.ReaAdj);
            sw.WriteLine(tab1x + @"},");//end of reaeration

            sw.WriteLine(tab1x + @"""nutrient_sorption"": {");
            sw.WriteLine(tab2x + @"""partition_coeff_for_sorbed_dissolved_PO4"": {0},", _modelWQ.KPO4p);
            sw.WriteLine(tab2x + @"""partition_coeff_for_sorbed_dissolved_SA"": {0}", _modelWQ.KSAp);
            sw.WriteLine(tab1x + @"},");//end of nutrient sorption

            //hydrolysis
            sw.WriteLine(tab1x + @"""hydrolysis"": {");
            sw.WriteLine(tab2x + @"""reference_temperature"": {0},", _modelWQ.TRHDR);
            sw.WriteLine(tab2x + @"""effect_of_temperature"": {0},", _modelWQ.KTHDR);
            //Carbon
            sw.WriteLine(tab2x + @"""carbon"": {");
            sw.WriteLine(tab3x + @"""minimum_rate"": {");
            sw.WriteLine(tab4x + @"""RPOC"": {0},", _modelWQ.KRC);
            sw.WriteLine(tab4x + @"""LPOC"": {0}", _modelWQ.KLC);
            sw.WriteLine(tab3x + @"},");
            sw.WriteLine(tab3x + @"""constant_relating_to_algae"": {");
            sw.WriteLine(tab4x + @"""RPOC"": {0},", _modelWQ.KRCalg);
            sw.WriteLine(tab4x + @"""LPOC"": {0}", _modelWQ.KLCalg);
            sw.WriteLine(tab3x + @"}");

            sw.WriteLine(tab2x + @"},");//end of carbon
            //Phosphorus
            sw.WriteLine(tab2x + @"""phosphorus"": {");
            sw.WriteLine(tab3x + @"""minimum_rate"": {");
            sw.WriteLine(tab4x + @"""RPOP"": {0},", _modelWQ.KRP);
            sw.WriteLine(tab4x + @"""LPOP"": {0}", _modelWQ.KLP);
            sw.WriteLine(tab3x + @"},");
            sw.WriteLine(tab3x + @"""constant_relating_to_algae"": {");
            sw.WriteLine(tab4x + @"""RPOP"": {0},", _modelWQ.KRPalg);
            sw.WriteLine(tab4x + @"""LPOP"": {0}", _modelWQ.KLPalg);
            sw.WriteLine(tab3x + @"},");
            // Three carbon-to-phosphorus values are written as an array, after the algae
            // constants, as the last member of the phosphorus object.
            sw.WriteLine(tab3x + @"""carbon_to_phosphorus_ratio"": [ {0}, {1}, {2} ]", _modelWQ.CPprm1, _modelWQ.CPprm2, _modelWQ.CPprm3);
            sw.WriteLine(tab2x + @"},");//end of phosphorus
            //Nitrogen
            sw.WriteLine(tab2x + @"""nitrogen"": {");
            sw.WriteLine(tab3x + @"""minimum_rate"": {");
            sw.WriteLine(tab4x + @"""RPON"": {0},", _modelWQ.KRN);
            sw.WriteLine(tab4x + @"""LPON"": {0}", _modelWQ.KLN);
            sw.WriteLine(tab3x + @"},");
            sw.WriteLine(tab3x + @"""constant_relating_to_algae"": {");
            sw.WriteLine(tab4x + @"""RPON"": {0},", _modelWQ.KRNalg);
            sw.WriteLine(tab4x + @"""LPON"": {0}", _modelWQ.KLNalg);
            sw.WriteLine(tab3x + @"}");
            sw.WriteLine(tab2x + @"}");//end of nitrogen
            sw.WriteLine(tab1x + @"},");//end of hydrolysis

            //mineralization
            sw.WriteLine(tab1x + @"""mineralization"": {");
            sw.WriteLine(tab2x + @"""reference_temperature"": {0},", _modelWQ.TRMNL);
            sw.WriteLine(tab2x + @"""effect_of_temperature"": {0},", _modelWQ.KTMNL);
            //Carbon
            sw.WriteLine(tab2x + @"""carbon"": {");
            sw.WriteLine(tab3x + @"""minimum_rate"": {");
            sw.WriteLine(tab4x + @"""DOC"": {0}", _modelWQ.KDC);
            sw.WriteLine(tab3x + @"},");
            sw.WriteLine(tab3x + @"""constant_relating_to_algae"": {");
            sw.WriteLine(tab4x + @"""DOC"": {0}", _modelWQ.KDCalg);
            sw.WriteLine(tab3x + @"},");
            sw.WriteLine(tab3x + @"""constant_relating_to_macroalgae"": {");
            sw.WriteLine(tab4x + @"""DOC"": {0}", _modelWQ.KDCalgm);
            sw.WriteLine(tab3x + @"}");
            sw.WriteLine(tab2x + @"},");//end of carbon
            //Phosphorus
            sw.WriteLine(tab2x + @"""phosphorus"": {");
            sw.WriteLine(tab3x + @"""minimum_rate"": {");
            sw.WriteLine(tab4x + @"""DOP"": {0}", _modelWQ.KDP);
            sw.WriteLine(tab3x + @"},");
            sw.WriteLine(tab3x + @"""constant_relating_to_algae"": {");
            sw.WriteLine(tab4x + @"""DOP"": {0}", _modelWQ.KDPalg);
            sw.WriteLine(tab3x + @"}");
            sw.WriteLine(tab2x + @"},");//end of phosphorus
            //Nitrogen
            sw.WriteLine(tab2x + @"""nitrogen"": {");
            sw.WriteLine(tab3x + @"""minimum_rate"": {");
            sw.WriteLine(tab4x + @"""DON"": {0}", _modelWQ.KDN);
            sw.WriteLine(tab3x + @"},");
            sw.WriteLine(tab3x + @"""constant_relating_to_algae"": {");
            sw.WriteLine(tab4x + @"""DON"": {0}", _modelWQ.KDNalg);
            sw.WriteLine(tab3x + @"}");
            sw.WriteLine(tab2x + @"}");//end of nitrogen
            sw.WriteLine(tab1x + @"},");//end of mineralization

            //nitrification
            sw.WriteLine(tab1x + @"""nitrification"": {");
            sw.WriteLine(tab2x + @"""mass_NO3_reduces_per_DOC_oxidized"": {0},", _modelWQ.ANDC);
            sw.WriteLine(tab2x + @"""max_rate"": {0},", _modelWQ.rNitM);
            sw.WriteLine(tab2x + @"""half_sat_const_for_DO"": {0},", _modelWQ.KHNitDO);
            sw.WriteLine(tab2x + @"""half_sat_const_for_NH4"": {0},", _modelWQ.KHNitN);
            sw.WriteLine(tab2x + @"""reference_temperature"": {0},", _modelWQ.TNit);
            sw.WriteLine(tab2x + @"""suboptimal_temperature_effect_const"": {0},", _modelWQ.KNit1);
            sw.WriteLine(tab2x + @"""superoptimal_temperature_effect_const"": {0}", _modelWQ.Knit2);
            sw.WriteLine(tab1x + @"},");//end of nitrification

            //denitrification
            sw.WriteLine(tab1x + @"""denitrification"": {");
            sw.WriteLine(tab2x + @"""oxic_respiration_half_sat_const_for_DO"": {0},", _modelWQ.KHORDO);
            sw.WriteLine(tab2x + @"""half_sat_const"": {0},", _modelWQ.KHDNN);
            sw.WriteLine(tab2x + @"""ratio_to_oxic_DOC_respiration"": {0}", _modelWQ.AANOX);
            sw.WriteLine(tab1x + @"},");//end of denitrification

            //silica dissolution
            sw.WriteLine(tab1x + @"""silica_dissolution"": {");
            sw.WriteLine(tab2x + @"""dissolution_rate"": {0},", _modelWQ.KSU);
            sw.WriteLine(tab2x + @"""reference_temperature"": {0},", _modelWQ.TRSUA);
            sw.WriteLine(tab2x + @"""effect_of_temperature"": {0}", _modelWQ.KTSUA);
            sw.WriteLine(tab1x + @"},");//end of silca dissolution

            //TAM release
            sw.WriteLine(tab1x + @"""TAM_release"": {");
            sw.WriteLine(tab2x + @"""half_anoxic_rate_DO"": {0},", _modelWQ.KHbmf);
            sw.WriteLine(tab2x + @"""anoxic_release_rate"": {0},", _modelWQ.BFTAM);
            sw.WriteLine(tab2x + @"""reference_temperature"": {0},", _modelWQ.Ttam);
            sw.WriteLine(tab2x + @"""effect_of_temperature"": {0},", _modelWQ.Ktam);
            sw.WriteLine(tab2x + @"""solubility_at_anoxic_conditions"": {0},", _modelWQ.TAMdmx);
            sw.WriteLine(tab2x + @"""solubility_to_DO_const"": {0}", _modelWQ.Kdotam);
            sw.WriteLine(tab1x + @"},");//end of TAM release

            //coliform decay
            sw.WriteLine(tab1x + @"""coliform_decay_rate"": {");
            sw.WriteLine(tab2x + @"""first_order_decay_rate"": {0},", _modelWQ.KFCB);
            sw.WriteLine(tab2x + @"""temperature_effect_const"": {0}", _modelWQ.TFCB);
            sw.WriteLine(tab1x + @"},");//end of coliform decay

            //COD decay
            sw.WriteLine(tab1x + @"""COD_decay"": {");
            sw.WriteLine(tab2x + @"""oxygen_half_sat_const_for_COD_decay"": {0},", _modelWQ.KHCOD);
            sw.WriteLine(tab2x + @"""COD_decay_rate"": {0},", _modelWQ.KCD);
            sw.WriteLine(tab2x + @"""reference_temperature"": {0},", _modelWQ.TRCOD);
            sw.WriteLine(tab2x + @"""effect_of_temperature"": {0}", _modelWQ.KTCOD);
            sw.WriteLine(tab1x + @"},");//end of COD decay

            //settling velocity
            sw.WriteLine(tab1x + @"""settling_velocity"": {");
            sw.WriteLine(tab2x + @"""settling_velocity_option"": {0},", _modelWQ.IWQSTL);
            // Settling velocities are read from column 0 of KineticZones, rows 8, 9 and 10; no
            // other column is written.
            sw.WriteLine(tab2x + @"""refractory_POM"": {0},", _modelWQ.KineticZones[8, 0]);
            sw.WriteLine(tab2x + @"""labile_POM"": {0},", _modelWQ.KineticZones[9, 0]);
            sw.WriteLine(tab2x + @"""particles_sorbed_to_TAM"": {0}", _modelWQ.KineticZones[10, 0]);
            sw.WriteLine(tab1x + @"},");//end of settling velocity


            //sediment diagenesis
            sw.WriteLine(tab1x + @"""sediment_diagenesis"": {");
            sw.WriteLine(tab2x + @"""benthic_flux_option"": {0},", _modelWQ.IWQBEN);
            sw.WriteLine(tab2x + @"""number_of_reactive_classes"": {0},", _modelWQ.NSMG);
            sw.WriteLine(tab2x + @"""benthic_flux_rates"": {");
            sw.WriteLine(tab3x + @"""phosphate"": {0},", _modelWQ.FPO4);
            sw.WriteLine(tab3x + @"""ammonia"": {0},", _modelWQ.FNH4);
            sw.WriteLine(tab3x + @"""nitrate"": {0},", _modelWQ.FNO3);
            sw.WriteLine(tab3x + @"""silica"": {0},", _modelWQ.FSAD);
            sw.WriteLine(tab3x + @"""COD"": {0},", _modelWQ.FCOD);
            sw.WriteLine(tab3x + @"""SOD"": {0},", _modelWQ.SOD);
            sw.WriteLine(tab3x + @"""temperature_factor"": {0}", _modelWQ.STEMFAC);
            sw.WriteLine(tab2x + @"},");//end of benthic_flux_rates
            // The previous line ends with a comma, so the text returned by BenthicOrganicToJson is
            // placed as the next member of sediment_diagenesis, at the four-space indent.
            sw.WriteLine(tab2x + model.WQModule.SubModules.SD.BenthicOrganicToJson());

            //json end of sediment diagensis
            sw.WriteLine(tab1x + @"},");

            //time series
            sw.WriteLine(tab1x + @"""number_of_time_series"": {" + GetWaterQualityConstituents(model, _modelWQ.NWQCSR, tab2x) + nl + tab1x + "},");

            //open boundaries
            sw.WriteLine(tab1x + @"""open_boundaries"": {");
            sw.WriteLine(tab2x + @"""south"": {");
            sw.WriteLine(tab3x + @"""number_of_cells"": {0},", _modelWQ.NWQOBS);
            // Each face writes its cell count from the module, then the cells produced for that
            // face. North is the last face and has no trailing comma.
            sw.WriteLine(tab3x + @"""cells"": {0}", BoundaryTypeToJSON(model, Common.Enums.FaceType.South, tab3x));
            sw.WriteLine(tab2x + @"},");
            sw.WriteLine(tab2x + @"""west"": {");
            sw.WriteLine(tab3x + @"""number_of_cells"": {0},", _modelWQ.NWQOBW);
            sw.WriteLine(tab3x + @"""cells"": {0}", BoundaryTypeToJSON(model, Common.Enums.FaceType.West, tab3x));
            sw.WriteLine(tab2x + @"},");
            sw.WriteLine(tab2x + @"""east"": {");
            sw.WriteLine(tab3x + @"""number_of_cells"": {0},", _modelWQ.NWQOBE);
            sw.WriteLine(tab3x + @"""cells"": {0}", BoundaryTypeToJSON(model, Common.Enums.FaceType.East, tab3x));
            sw.WriteLine(tab2x + @"},");
            sw.WriteLine(tab2x + @"""north"": {");
            sw.WriteLine(tab3x + @"""number_of_cells"": {0},", _modelWQ.NWQOBN);
            sw.WriteLine(tab3x + @"""cells"": {0}", BoundaryTypeToJSON(model, Common.Enums.FaceType.North, tab3x));
            sw.WriteLine(tab2x + @"}");
            sw.WriteLine(tab1x + @"},");

            //point sources
            sw.WriteLine(tab1x + @"""point_source_load_option"": {0},", _modelWQ.IWQPSL);

            //initial conditions
            var ic = GetWQIC(model);
            // GetWQIC lays values out by class position and is sized for every algae and
            // zooplankton class.
            sw.WriteLine(tab1x + @"""const_initial_conditions"": {" + GetWaterQualityConstituents(model, ic, tab2x) + nl + tab1x + "},");

            //atmospheric loads
            sw.WriteLine(tab1x + @"""dry_atmospheric_deposition"": {");
            // Write, not WriteLine, so the constituent text from the next call continues on the
            // same line after the DSQ member and its comma.
            sw.Write(tab2x + @"""DSQ"": {0},", _modelWQ.XDSQ);
            sw.WriteLine(GetWaterQualityConstituents(model, _modelWQ.XDSL, tab2x));
            sw.WriteLine(tab1x + "},");
            sw.WriteLine(tab1x + @"""wet_atmospheric_deposition"": {" + GetWaterQualityConstituents(model, _modelWQ.WQATM, tab2x) + nl + tab1x + "},");

            // NetCDF output
            sw.WriteLine(tab1x + @"""netcdf_output"": {");
            // varEntry is reused. Only the first varCount entries, one per fixed parameter, are
            // joined, so algae and zooplankton strings left from active_constituents are not
            // written.
            int varCount = 0;
            for (int i = 0; i < _modelWQ.FixedParams.Length; i++)
            {
                // NetCDF flags for the fixed parameters start at index 25: parameter 0 reads
                // Flags[25], parameter 1 reads Flags[26], and so on.
                varEntry[i] = $"{nl}{tab2x}\"{_modelWQ.FixedParams[i]}\": {model.NetCDFBase.Flags[i + 25]}";
                varCount++;
            }
            sw.WriteLine(tab2x + @"""water_quality"": {"
                + string.Join(",", varEntry.Take(varCount)) + nl
                + tab2x + @"},");
            // Each remaining group takes one flag by index. sediment_fluxes uses index 49 and is
            // last, so it has no trailing comma.
            sw.WriteLine(tab2x + @"""phytoplankton"": " + model.NetCDFBase.Flags[44] + ",");
            sw.WriteLine(tab2x + @"""zooplankton"": " + model.NetCDFBase.Flags[45] + ",");
            sw.WriteLine(tab2x + @"""rpem"": " + model.NetCDFBase.Flags[46] + ",");
            sw.WriteLine(tab2x + @"""shellfish"": " + model.NetCDFBase.Flags[47] + ",");
            sw.WriteLine(tab2x + @"""sediment_fluxes"": " + model.NetCDFBase.Flags[49]);
            // Closes netcdf_output without a comma because it is the final top-level member. The
            // writer is flushed and closed when the using scope ends.
            sw.WriteLine(tab1x + "}");

            //end of file
            sw.WriteLine("}");
        }

        /// <summary>
        /// Builds the constant initial conditions in the same order as the constituents: fixed
        /// parameters first, then the algae, then the zooplankton, each class at its own slot. The
        /// array is sized for every class whether active or not. Inactive classes stay 0f.
        /// </summary>
        private static float[] GetWQIC(Model model)
        {
            var _modelWQ = model.WQModule;
            var _modelPhyto = model.WQModule.SubModules.Phyto;
            var _modelZoop = model.WQModule.SubModules.Zoop;

            const int kConstituents = 19;

            // Unlike the writer above, this counts every algae class, so inactive classes get a
            // slot here too.
            int _numActivePhyto = (_modelPhyto != null) ? _modelPhyto.Classes.Count : 0;
            // Zooplankton classes are counted whether or not zooplankton is switched on in the
            // model.
            int _numActiveZoop = (_modelZoop != null) ? _modelZoop.Classes.Count : 0;
            //number of water quality constituents
            int constituents = kConstituents + _numActivePhyto + _numActiveZoop;
            float[] WQIC = new float[constituents];

            // Fixed parameters read Classes at the same index with no shift of three, whatever the
            // WQ102 setting.
            for (int i = 0; i < _modelWQ.FixedParams.Length; i++)
            {
                WQIC[i] = _modelWQ.Classes[i].InitialConditions.IcConstant;
            }
            // Algae slot i holds class i, so an inactive class leaves a 0 gap rather than moving
            // later classes forward. Example: with classes inactive, active, the values sit at
            // indices 19 (0) and 20.
            for (int i = 0; i < _numActivePhyto && (i + kConstituents) < constituents; i++)
            {
                if (_modelPhyto.Classes is not null && i < _modelPhyto.Classes.Count)
                    if (_modelPhyto.Classes[i].IsActive)
                    {
                        WQIC[i + kConstituents] = _modelPhyto.Classes[i].InitialConditions.IcConstant;
                    }
            }
            // Zooplankton slots start after all algae classes: with 3 algae classes, zooplankton
            // class 0 goes to index 22.
            for (int i = 0; i < _numActiveZoop && (i + kConstituents + _numActivePhyto) < constituents; i++)
            {
                if (_modelZoop.Classes is not null && i < _modelZoop.Classes.Count)
                    if (_modelZoop.Classes[i].IsActive)
                    {
                        WQIC[i + kConstituents + _numActivePhyto] = _modelZoop.Classes[i].InitialConditions.IcConstant;
                    }
            }
            return WQIC;
        }
    }
}
