/*
 * Loads a water quality settings file written as JSON into the model. The data goes into the water
 * quality module, the phytoplankton and zooplankton modules, the NetCDF output flags and the
 * sediment diagenesis array. A single method parses the whole text into a JObject, then walks
 * named sections in a fixed order and copies each value it finds into the matching field; a
 * section that is absent leaves its fields untouched. Several fields are written by more than one
 * section, so sections read later override earlier ones. After parsing, whether or not it failed,
 * the method clamps a few coefficients and mirrors scalar rates into the kinetic zone table and
 * the benthic flux array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using System.Text.Json.Serialization;
using EVRALIX.Common.Html;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Sediment;

namespace EVRALIX.EFDC;

public partial class InputWQ3DWC : IDisposable
{
	/// <summary>
	/// Reads the provided EFDC water quality JSON input file into the model.
	/// </summary>
	/// <param name="model">The model being operated on.</param>
	/// <param name="fileName">The path to the WQ3DWC.INP file.</param>
	/// <param name="diag">The diagnostics class for keeping notes (warnings, and errors) that occurred while reading the file.</param>
	/// <param name="ParamsOnly">Only load the parameters for each WQ Water Column into the classes. Used when cleaning up a running excution of the model.</param>
	public static void ReadFromFileJSON(Model model, string fileName, IODiagnostic diag, bool ParamsOnly = false)
	{
		// A missing file returns at once, leaving the model unchanged and writing nothing to diag.
		if (!File.Exists(fileName))
			return;

		// The three modules are held in locals; the algae and zooplankton class lists are later
		// cleared and rebuilt through the AS and ZP references.
		WaterQualityModule WQM = model.WQModule;
		var AS = model.PhytoModule;
		var ZP = model.ZoopModule;

		// These counts are taken before the file rebuilds the algae and zooplankton classes below.
		// The active-constituent loops and the initial-condition offsets later in this method use
		// the number of groups read from the file, not these earlier counts.
		int NALGAE = AS?.NALGAE ?? 0;
		int NZOOP = ZP?.NZOOP ?? 0;

		// IsWQ102 is cleared before any parsing, so it stays false even if the parse later fails.
		WQM.IsWQ102 = false;
		//////////////////////////////////////////////////////////////////////////////////////
		//  WQ3DWC - HARDWIRED 3D ECOLOGICAL AND WATER QUALITY MODEL
		var json = File.ReadAllText(fileName);
		// Sections are read in the order they appear below. An exception anywhere abandons the
		// rest of the sections but keeps every value already assigned. Control then still reaches
		// the clamping and kinetic zone steps after the catch.
		try
		{
			// Each nested section below is turned back into text with ToString and parsed again as
			// its own JObject or JArray. A section of the wrong JSON kind (an array where an
			// object is expected, or the reverse) therefore throws into the catch.
			var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(json);

			//Title
			if (jsonObj.ContainsKey("title"))
			{
				// Only the first three entries are copied into Title. Extra entries are ignored,
				// and with fewer entries the remaining title lines keep their previous text.
				var titleArray = Newtonsoft.Json.Linq.JArray.Parse(jsonObj["title"].ToString());
				for (var i = 0; i < 3 && i < titleArray.Count; i++)
					WQM.Title[i] = titleArray[i].ToString();
			}

			//Various settings...
			Common.FileFormats.JSON.ToInt(jsonObj, "kinetics_option", ref WQM.IWQLVL);
			// NWQV must be known before the point source section, because it sets the length of
			// each source's XPSL array there.
			if (jsonObj.ContainsKey("number_of_variables")) WQM.NWQV = Utilities.ParseInt(jsonObj["number_of_variables"].ToString(), WQM.NWQV);
			if (jsonObj.ContainsKey("number_of_kinetic_zones"))
			{
				// The table is resized to 11 rows by NWQZ zones as soon as the zone count is
				// known, because the reaeration and settling sections write into its first column.
				// It is resized again after parsing in case this key was absent.
				WQM.NWQZ = Utilities.ParseInt(jsonObj["number_of_kinetic_zones"].ToString(), WQM.NWQZ);
				ArrayResize.Resize2D(ref WQM.KineticZones, 11, WQM.NWQZ);
			}

			// NWQPS is read again inside mass_loading_point_sources; when that section carries the
			// key, its value wins.
			Common.FileFormats.JSON.ToInt(jsonObj, "number_of_point_sources", ref WQM.NWQPS);
			Common.FileFormats.JSON.ToInt(jsonObj, "temperature_lookup_table_size", ref WQM.NWQTD);
			Common.FileFormats.JSON.ToInt(jsonObj, "number_of_time_series_output_locations", ref WQM.NWQTS);
			Common.FileFormats.JSON.ToInt(jsonObj, "number_of_time_series_output_variables", ref WQM.NTSWQV);
			if (jsonObj.ContainsKey("number_of_sediment_zones"))
				WQM.NSMZ = Utilities.ParseInt(jsonObj["number_of_sediment_zones"].ToString(), WQM.NSMZ);
			Common.FileFormats.JSON.ToInt(jsonObj, "number_of_sediment_time_series_output_variables", ref WQM.NTSSMV);
			Common.FileFormats.JSON.ToInt(jsonObj, "max_number_of_time_series_output_locations", ref WQM.NSMTS);
			Common.FileFormats.JSON.ToFlt(jsonObj, "kinetic_update_time_step", ref WQM.WQKDPT);
			Common.FileFormats.JSON.ToInt(jsonObj, "rpem_activate", ref WQM.ISRPEM);

			// Both group counts start at zero, so when a count key is absent the matching class
			// list is cleared and left empty rather than kept.
			var NZOOS = 0;
			var NALGS = 0;
			Common.FileFormats.JSON.ToInt(jsonObj, "number_of_zooplankton_groups", ref NZOOS);
			// Zooplankton classes are rebuilt with ids starting at 1, and NZOOP is taken from the
			// list size. For example, a count of 3 gives ids 1, 2, 3 and NZOOP 3.
			ZP.Classes.Clear();
			for (var i = 0; i < NZOOS; i++)
				ZP.Classes.Add(new ZooplanktonClass(i + 1, 0, 0));
			ZP.NZOOP = ZP.Classes.Count;

			Common.FileFormats.JSON.ToInt(jsonObj, "number_of_algae_groups", ref NALGS);
			// Algae classes are rebuilt the same way. AS.NALGAE set here later fixes where the
			// zooplankton initial conditions start in IC0.
			AS.Classes.Clear();
			for (var i = 0; i < NALGS; i++)
				AS.Classes.Add(new PhytoplanktonClass(i + 1, 0));
			AS.NALGAE = AS.Classes.Count;

			if (jsonObj.ContainsKey("active_constituents"))
			{
				// Flags for fixed constituents are looked up by FixedParams name and stored on
				// WQM.Classes at the same index, so the two collections must line up position by
				// position.
				var aStates = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["active_constituents"].ToString());
				for (var i = 0; i < WQM.FixedParams.Length; i++)
				{
					if (aStates.ContainsKey(WQM.FixedParams[i]))
						WQM.Classes[i].ISTRWQ = Utilities.ParseInt(aStates[WQM.FixedParams[i]].ToString(), WQM.Classes[i].ISTRWQ);
				}

				for (var i = 0; i < AS.Classes.Count; i++)
				{
					// Algae keys are ALG1, ALG2 and so on. A group becomes active only when its
					// value parses to exactly 1, so 0, 2 or any other number leaves it inactive.
					// For example, "ALG2": 1 sets Classes[1].IsActive.
					var algaeName = $"ALG{i + 1}";
					if (aStates.ContainsKey(algaeName) && aStates.ContainsKey(algaeName))
						AS.Classes[i].IsActive = Utilities.ParseInt(aStates[algaeName].ToString()) == 1;
				}

				for (var i = 0; i < ZP.Classes.Count; i++)
				{
					// JObject key lookup is case-sensitive, so zooplankton keys here must be
					// spelled Zoo1, Zoo2 and so on. This differs from the ZOO1 spelling read for
					// point source concentrations.
					var mqcName = $"Zoo{i + 1}";
					if (aStates.ContainsKey(mqcName) && aStates.ContainsKey(mqcName))
						ZP.Classes[i].IsActive = Utilities.ParseInt(aStates[mqcName].ToString()) == 1;
				}
			}

			Common.FileFormats.JSON.ToInt(jsonObj, "silica_activate", ref WQM.IWQSI);

			// These two switches are stored on the model itself, not on the water quality module.
			Common.FileFormats.JSON.ToInt(jsonObj, "shellfish_farm_activate", ref model.ISSFFARM);
			Common.FileFormats.JSON.ToInt(jsonObj, "zooplankton_activate", ref model.IZOOP);

			Common.FileFormats.JSON.ToInt(jsonObj, "number_of_macroalgae", ref WQM.IDNOTRVA);
			Common.FileFormats.JSON.ToInt(jsonObj, "po4_sorption_option", ref WQM.IWQSRP);
			Common.FileFormats.JSON.ToInt(jsonObj, "cyanobacteria_salinity_toxicity", ref WQM.IWQSTOX);
			Common.FileFormats.JSON.ToInt(jsonObj, "macroalgae_growth_velocity_limit", ref WQM.IWQVLIM);
			Common.FileFormats.JSON.ToInt(jsonObj, "formulation_for_DO_saturation", ref WQM.IDOSFRM);
			Common.FileFormats.JSON.ToInt(jsonObj, "elevation_adjustment_for_DO_saturation", ref WQM.IDOSELE);
			Common.FileFormats.JSON.ToFlt(jsonObj, "elevation_offset_for_DO_saturation", ref WQM.DOELEV);
			Common.FileFormats.JSON.ToFlt(jsonObj, "number_of_hours_averaging_DO", ref WQM.WQHRAVG);
			Common.FileFormats.JSON.ToInt(jsonObj, "log_negative_concentrations", ref WQM.IWQNC);
			Common.FileFormats.JSON.ToInt(jsonObj, "decomposition_subdomains", ref WQM.NDMWQ);
			Common.FileFormats.JSON.ToInt(jsonObj, "subdomain_cells", ref WQM.LDMWQ);
			Common.FileFormats.JSON.ToInt(jsonObj, "initial_condition_option", ref WQM.IWQICI);

			Common.FileFormats.JSON.ToInt(jsonObj, "point_source_load_option", ref WQM.IWQPSL);

			Common.FileFormats.JSON.ToInt(jsonObj, "use_atmospheric_dry_deposition", ref WQM.IWQNPL);
			Common.FileFormats.JSON.ToInt(jsonObj, "use_kinetic_zones", ref WQM.IWQZONES);

			if (jsonObj.ContainsKey("solar_radiation"))
			{
				var jsonSR = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["solar_radiation"].ToString());
				Common.FileFormats.JSON.ToInt(jsonSR, "source_option", ref WQM.IWQSUN);
				Common.FileFormats.JSON.ToFlt(jsonSR, "initial_optimal_sr", ref WQM.I0);
				Common.FileFormats.JSON.ToFlt(jsonSR, "minimum_optimal_sr", ref WQM.IsMIN);
				Common.FileFormats.JSON.ToFlt(jsonSR, "fraction_of_daylight", ref WQM.FD);

				if (jsonSR.ContainsKey("daily_weighting_factors"))
				{
					// Weighting factors are positional: entries 0 to 3 go to CIa, CIb, CIc and
					// CIm. A shorter array updates only the leading ones, so two entries change
					// CIa and CIb and keep CIc and CIm.
					Newtonsoft.Json.Linq.JArray vals = Newtonsoft.Json.Linq.JArray.Parse(jsonSR["daily_weighting_factors"].ToString());
					if (vals.Count > 0) WQM.CIa = Utilities.ParseFltSafe(vals[0].ToString(), WQM.CIa);
					if (vals.Count > 1) WQM.CIb = Utilities.ParseFltSafe(vals[1].ToString(), WQM.CIb);
					if (vals.Count > 2) WQM.CIc = Utilities.ParseFltSafe(vals[2].ToString(), WQM.CIc);
					if (vals.Count > 3) WQM.CIm = Utilities.ParseFltSafe(vals[3].ToString(), WQM.CIm);
				}

				Common.FileFormats.JSON.ToFlt(jsonSR, "photoactive_radiation_fraction", ref WQM.PARadj);
				Common.FileFormats.JSON.ToFlt(jsonSR, "ice_transmitted_fraction", ref WQM.SIceAdj);
			}

			if (jsonObj.ContainsKey("light_extinction"))
			{
				// When this section exists, the chlorophyll exponent and the DOC coefficient are
				// first reset to 1 and 0. If the section omits those keys, they take these values
				// rather than keeping what the model held.
				WQM.KeChle = 1.0f;
				WQM.KeDOC = 0.0f;

				var jsonLE = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["light_extinction"].ToString());
				Common.FileFormats.JSON.ToInt(jsonLE, "light_extinction_diagnostics", ref WQM.NDLTAVG);
				Common.FileFormats.JSON.ToFlt(jsonLE, "chlorophyll_coefficient", ref WQM.KeChl);
				Common.FileFormats.JSON.ToFlt(jsonLE, "chlorophyll_exponent", ref WQM.KeChle);
				Common.FileFormats.JSON.ToFlt(jsonLE, "particular_organic_matter_coeff", ref WQM.KePOC);
				Common.FileFormats.JSON.ToFlt(jsonLE, "dissolved_organic_carbon_coeff", ref WQM.KeDOC);
				Common.FileFormats.JSON.ToFlt(jsonLE, "background_coeff", ref WQM.Keb);
			}

			if (jsonObj.ContainsKey("reaeration"))
			{
				var jsonRea = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["reaeration"].ToString());
				Common.FileFormats.JSON.ToInt(jsonRea, "reaeration_option", ref WQM.IWQKA);
				// The reaeration option is mirrored into row 0 of the first zone right away. The
				// same cell is written again after parsing.
				WQM.KineticZones[0, 0] = WQM.IWQKA;
				Common.FileFormats.JSON.ToFlt(jsonRea, "reaeration_constant", ref WQM.KRO);
				Common.FileFormats.JSON.ToFlt(jsonRea, "temperature_rate_const", ref WQM.KTR);
				Common.FileFormats.JSON.ToFlt(jsonRea, "adjustment_factor", ref WQM.ReaAdj);
			}

			if (jsonObj.ContainsKey("nutrient_sorption"))
			{
				var jsonNS = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["nutrient_sorption"].ToString());
				Common.FileFormats.JSON.ToFlt(jsonNS, "partition_coeff_for_sorbed_dissolved_PO4", ref WQM.KPO4p);
				Common.FileFormats.JSON.ToFlt(jsonNS, "partition_coeff_for_sorbed_dissolved_SA", ref WQM.KSAp);
			}

			if (jsonObj.ContainsKey("hydrolysis"))
			{
				var jsonHY = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["hydrolysis"].ToString());
				Common.FileFormats.JSON.ToFlt(jsonHY, "reference_temperature", ref WQM.TRHDR);
				Common.FileFormats.JSON.ToFlt(jsonHY, "effect_of_temperature", ref WQM.KTHDR);

				if (jsonHY.ContainsKey("carbon"))
				{
					// KDC, KDCalg and KDCalgm read here are also written by the mineralization
					// section. That section is read later, so its values replace these.
					var jsonC = Newtonsoft.Json.Linq.JObject.Parse(jsonHY["carbon"].ToString());
					if (jsonC.ContainsKey("minimum_rate"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["minimum_rate"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "RPOC", ref WQM.KRC);
						Common.FileFormats.JSON.ToFlt(j, "LPOC", ref WQM.KLC);
						Common.FileFormats.JSON.ToFlt(j, "DOC", ref WQM.KDC);
					}

					if (jsonC.ContainsKey("constant_relating_to_algae"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["constant_relating_to_algae"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "RPOC", ref WQM.KRCalg);
						Common.FileFormats.JSON.ToFlt(j, "LPOC", ref WQM.KLCalg);
						Common.FileFormats.JSON.ToFlt(j, "DOC", ref WQM.KDCalg);
					}

					if (jsonC.ContainsKey("constant_relating_to_macroalgae"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["constant_relating_to_macroalgae"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "DOC", ref WQM.KDCalgm);
					}
				}

				if (jsonHY.ContainsKey("phosphorus"))
				{
					var jsonP = Newtonsoft.Json.Linq.JObject.Parse(jsonHY["phosphorus"].ToString());
					if (jsonP.ContainsKey("minimum_rate"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonP["minimum_rate"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "RPOP", ref WQM.KRP);
						Common.FileFormats.JSON.ToFlt(j, "LPOP", ref WQM.KLP);
						Common.FileFormats.JSON.ToFlt(j, "DOP", ref WQM.KDP);
					}

					if (jsonP.ContainsKey("constant_relating_to_algae"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonP["constant_relating_to_algae"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "RPOP", ref WQM.KRPalg);
						Common.FileFormats.JSON.ToFlt(j, "LPOP", ref WQM.KLPalg);
						Common.FileFormats.JSON.ToFlt(j, "DOP", ref WQM.KDPalg);
					}

					if (jsonP.ContainsKey("carbon_to_phosphorus_ratio"))
					{
						// The carbon to phosphorus ratio is three positional values for CPprm1,
						// CPprm2 and CPprm3. Missing trailing entries keep their previous values.
						Newtonsoft.Json.Linq.JArray vals = Newtonsoft.Json.Linq.JArray.Parse(jsonP["carbon_to_phosphorus_ratio"].ToString());
						if (vals.Count > 0) WQM.CPprm1 = Utilities.ParseFltSafe(vals[0].ToString(), WQM.CPprm1);
						if (vals.Count > 1) WQM.CPprm2 = Utilities.ParseFltSafe(vals[1].ToString(), WQM.CPprm2);
						if (vals.Count > 2) WQM.CPprm3 = Utilities.ParseFltSafe(vals[2].ToString(), WQM.CPprm3);
					}
				}

				if (jsonHY.ContainsKey("nitrogen"))
				{
					var jsonC = Newtonsoft.Json.Linq.JObject.Parse(jsonHY["nitrogen"].ToString());
					if (jsonC.ContainsKey("minimum_rate"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["minimum_rate"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "RPON", ref WQM.KRN);
						Common.FileFormats.JSON.ToFlt(j, "LPON", ref WQM.KLN);
						Common.FileFormats.JSON.ToFlt(j, "DON", ref WQM.KDN);
					}

					if (jsonC.ContainsKey("constant_relating_to_algae"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["constant_relating_to_algae"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "RPON", ref WQM.KRNalg);
						Common.FileFormats.JSON.ToFlt(j, "LPON", ref WQM.KLNalg);
						Common.FileFormats.JSON.ToFlt(j, "DON", ref WQM.KDNalg);
					}
				}
			}

			if (jsonObj.ContainsKey("mineralization"))
			{
				// Mineralization writes the same dissolved fraction rates as hydrolysis: KDC,
				// KDCalg, KDCalgm, KDP, KDPalg, KDN and KDNalg. Because it runs second, its values
				// win whenever both sections supply them.
				var jsonMN = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["mineralization"].ToString());
				Common.FileFormats.JSON.ToFlt(jsonMN, "reference_temperature", ref WQM.TRMNL);
				Common.FileFormats.JSON.ToFlt(jsonMN, "effect_of_temperature", ref WQM.KTMNL);

				if (jsonMN.ContainsKey("carbon"))
				{
					var jsonC = Newtonsoft.Json.Linq.JObject.Parse(jsonMN["carbon"].ToString());
					if (jsonC.ContainsKey("minimum_rate"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["minimum_rate"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "DOC", ref WQM.KDC);
					}

					if (jsonC.ContainsKey("constant_relating_to_algae"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["constant_relating_to_algae"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "DOC", ref WQM.KDCalg);
					}

					if (jsonC.ContainsKey("constant_relating_to_macroalgae"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["constant_relating_to_macroalgae"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "DOC", ref WQM.KDCalgm);
					}
				}

				if (jsonMN.ContainsKey("phosphorus"))
				{
					var jsonC = Newtonsoft.Json.Linq.JObject.Parse(jsonMN["phosphorus"].ToString());
					if (jsonC.ContainsKey("minimum_rate"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["minimum_rate"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "DOP", ref WQM.KDP);
					}

					if (jsonC.ContainsKey("constant_relating_to_algae"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["constant_relating_to_algae"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "DOP", ref WQM.KDPalg);
					}
				}

				if (jsonMN.ContainsKey("nitrogen"))
				{
					var jsonC = Newtonsoft.Json.Linq.JObject.Parse(jsonMN["nitrogen"].ToString());
					if (jsonC.ContainsKey("minimum_rate"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["minimum_rate"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "DON", ref WQM.KDN);
					}

					if (jsonC.ContainsKey("constant_relating_to_algae"))
					{
						var j = Newtonsoft.Json.Linq.JObject.Parse(jsonC["constant_relating_to_algae"].ToString());
						Common.FileFormats.JSON.ToFlt(j, "DON", ref WQM.KDNalg);
					}
				}
			}

			if (jsonObj.ContainsKey("nitrification"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["nitrification"].ToString());
				Common.FileFormats.JSON.ToFlt(j, "mass_NO3_reduces_per_DOC_oxidized", ref WQM.ANDC);
				Common.FileFormats.JSON.ToFlt(j, "max_rate", ref WQM.rNitM);
				Common.FileFormats.JSON.ToFlt(j, "half_sat_const_for_DO", ref WQM.KHNitDO);
				Common.FileFormats.JSON.ToFlt(j, "half_sat_const_for_NH4", ref WQM.KHNitN);
				Common.FileFormats.JSON.ToFlt(j, "reference_temperature", ref WQM.TNit);
				Common.FileFormats.JSON.ToFlt(j, "suboptimal_temperature_effect_const", ref WQM.KNit1);
				Common.FileFormats.JSON.ToFlt(j, "superoptimal_temperature_effect_const", ref WQM.Knit2);
			}

			if (jsonObj.ContainsKey("denitrification"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["denitrification"].ToString());
				Common.FileFormats.JSON.ToFlt(j, "oxic_respiration_half_sat_const_for_DO", ref WQM.KHORDO);
				Common.FileFormats.JSON.ToFlt(j, "half_sat_const", ref WQM.KHDNN);
				Common.FileFormats.JSON.ToFlt(j, "ratio_to_oxic_DOC_respiration", ref WQM.AANOX);
			}

			if (jsonObj.ContainsKey("silica_dissolution"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["silica_dissolution"].ToString());
				Common.FileFormats.JSON.ToFlt(j, "dissolution_rate", ref WQM.KSU);
				Common.FileFormats.JSON.ToFlt(j, "reference_temperature", ref WQM.TRSUA);
				Common.FileFormats.JSON.ToFlt(j, "effect_of_temperature", ref WQM.KTSUA);
			}

			if (jsonObj.ContainsKey("TAM_release"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["TAM_release"].ToString());
				Common.FileFormats.JSON.ToFlt(j, "half_anoxic_rate_DO", ref WQM.KHbmf);
				Common.FileFormats.JSON.ToFlt(j, "anoxic_release_rate", ref WQM.BFTAM);
				Common.FileFormats.JSON.ToFlt(j, "reference_temperature", ref WQM.Ttam);
				Common.FileFormats.JSON.ToFlt(j, "effect_of_temperature", ref WQM.Ktam);
				Common.FileFormats.JSON.ToFlt(j, "solubility_at_anoxic_conditions", ref WQM.TAMdmx);
				Common.FileFormats.JSON.ToFlt(j, "solubility_to_DO_const", ref WQM.Kdotam);
			}

			if (jsonObj.ContainsKey("coliform_decay_rate"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["coliform_decay_rate"].ToString());
				Common.FileFormats.JSON.ToFlt(j, "first_order_decay_rate", ref WQM.KFCB);
				Common.FileFormats.JSON.ToFlt(j, "temperature_effect_const", ref WQM.TFCB);
			}

			if (jsonObj.ContainsKey("COD_decay"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["COD_decay"].ToString());
				Common.FileFormats.JSON.ToFlt(j, "oxygen_half_sat_const_for_COD_decay", ref WQM.KHCOD);
				Common.FileFormats.JSON.ToFlt(j, "COD_decay_rate", ref WQM.KCD);
				Common.FileFormats.JSON.ToFlt(j, "reference_temperature", ref WQM.TRCOD);
				Common.FileFormats.JSON.ToFlt(j, "effect_of_temperature", ref WQM.KTCOD);
			}

			if (jsonObj.ContainsKey("settling_velocity"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["settling_velocity"].ToString());
				Common.FileFormats.JSON.ToInt(j, "settling_velocity_option", ref WQM.IWQSTL);
				Common.FileFormats.JSON.ToFlt(j, "refractory_POM", ref WQM.WSrp);
				Common.FileFormats.JSON.ToFlt(j, "labile_POM", ref WQM.WSlp);
				Common.FileFormats.JSON.ToFlt(j, "particles_sorbed_to_TAM", ref WQM.WSs);
				// Settling velocities fill rows 8 to 10 of the first zone. These three cells are
				// refreshed again from the same fields after parsing.
				WQM.KineticZones[8, 0] = WQM.WSrp;
				WQM.KineticZones[9, 0] = WQM.WSlp;
				WQM.KineticZones[10, 0] = WQM.WSs;
			}

			if (jsonObj.ContainsKey("sediment_diagenesis"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["sediment_diagenesis"].ToString());
				Common.FileFormats.JSON.ToInt(j, "benthic_flux_option", ref WQM.IWQBEN);
				Common.FileFormats.JSON.ToInt(j, "number_of_reactive_classes", ref WQM.NSMG);
				if (j.ContainsKey("benthic_flux_rates"))
				{
					// Benthic flux rates are held on WQM here. They reach SD.WQC47 only after
					// parsing, where the temperature factor is also range-checked.
					var j1 = Newtonsoft.Json.Linq.JObject.Parse(j["benthic_flux_rates"].ToString());
					Common.FileFormats.JSON.ToFlt(j1, "phosphate", ref WQM.FPO4);
					Common.FileFormats.JSON.ToFlt(j1, "ammonia", ref WQM.FNH4);
					Common.FileFormats.JSON.ToFlt(j1, "nitrate", ref WQM.FNO3);
					Common.FileFormats.JSON.ToFlt(j1, "silica", ref WQM.FSAD);
					Common.FileFormats.JSON.ToFlt(j1, "COD", ref WQM.FCOD);
					Common.FileFormats.JSON.ToFlt(j1, "SOD", ref WQM.SOD);
					Common.FileFormats.JSON.ToFlt(j1, "temperature_factor", ref WQM.STEMFAC);
				}
			}

			if (jsonObj.ContainsKey("number_of_time_series"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["number_of_time_series"].ToString());
				// NWQCSR is whatever GetWaterQualityConstituentFlags builds from this section's
				// object.
				WQM.NWQCSR = GetWaterQualityConstituentFlags(model, j);
			}

			#region Boundary Conditions
			if (jsonObj.ContainsKey("open_boundaries"))
			{
				// The four sides are handled alike in the order south, west, east, north. Each
				// side decides its cell count first and then reads at most that many cells.
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["open_boundaries"].ToString());
				if (j.ContainsKey("south"))
				{
					var j1 = Newtonsoft.Json.Linq.JObject.Parse(j["south"].ToString());
					// In ParamsOnly mode the count comes from the model's south boundary count and
					// the file's number_of_cells is ignored. Otherwise the file count is read and
					// compared with NCBS; a mismatch prints two warnings and falls back to NCBS.
					// For example, NCBS 3 with a file count of 5 gives NWQOBS 3, and only the
					// first three cells are read.
					if (ParamsOnly)
						WQM.NWQOBS = WQM.Model.NCBS;
					else if (j1.ContainsKey("number_of_cells"))
					{
						WQM.NWQOBS = Utilities.ParseInt(j1["number_of_cells"].ToString(), WQM.NWQOBS);
						if (WQM.NWQOBS != model.NCBS)
						{
							Console.WriteLine("Warning: The number of South BC's differ between the EFDC.INP and the WQ3DWC.INP files!");
							Console.WriteLine("Warning: Setting the WQ BC's to the cells in EFDC.INP!");
							WQM.NWQOBS = WQM.Model.NCBS;
						}
					}

					if (j1.ContainsKey("cells"))
					{
						var cells = Newtonsoft.Json.Linq.JArray.Parse(j1["cells"].ToString());
						// The loop stops at the smaller of the array length and NWQOBS. When
						// number_of_cells is absent outside ParamsOnly, NWQOBS keeps its earlier
						// value and that value bounds the loop.
						for (var cellIdx = 0; cellIdx < cells.Count && cellIdx < WQM.NWQOBS; cellIdx++)
						{
							var cell = GetBoundaryCellJSON(cells[cellIdx].ToString(), model, BoundaryType.South);
							// Cells are appended to the shared bcCells list, which this method
							// never clears. Cells from all sides therefore accumulate in south,
							// west, east, north order.
							WQM.bcCells.Add(cell);
						}
					}
				}

				if (j.ContainsKey("west"))
				{
					var j1 = Newtonsoft.Json.Linq.JObject.Parse(j["west"].ToString());
					// West follows the same count rule as south, checked against NCBW.
					if (ParamsOnly)
						WQM.NWQOBW = WQM.Model.NCBW;
					else if (j1.ContainsKey("number_of_cells"))
					{
						WQM.NWQOBW = Utilities.ParseInt(j1["number_of_cells"].ToString(), WQM.NWQOBW);
						if (WQM.NWQOBW != model.NCBW)
						{
							Console.WriteLine("Warning: The number of West BC's differ between the EFDC.INP and the WQ3DWC.INP files!");
							Console.WriteLine("Warning: Setting the WQ BC's to the cells in EFDC.INP!");
							WQM.NWQOBW = WQM.Model.NCBW;
						}
					}

					if (j1.ContainsKey("cells"))
					{
						var cells = Newtonsoft.Json.Linq.JArray.Parse(j1["cells"].ToString());
						for (var cellIdx = 0; cellIdx < cells.Count && cellIdx < WQM.NWQOBW; cellIdx++)
						{
							var cell = GetBoundaryCellJSON(cells[cellIdx].ToString(), model, BoundaryType.West);
							WQM.bcCells.Add(cell);
						}
					}
				}

				if (j.ContainsKey("east"))
				{
					var j1 = Newtonsoft.Json.Linq.JObject.Parse(j["east"].ToString());
					// East follows the same count rule, checked against NCBE.
					if (ParamsOnly)
						WQM.NWQOBE = WQM.Model.NCBE;
					else if (j1.ContainsKey("number_of_cells"))
					{
						WQM.NWQOBE = Utilities.ParseInt(j1["number_of_cells"].ToString(), WQM.NWQOBE);
						if (WQM.NWQOBE != model.NCBE)
						{
							Console.WriteLine("Warning: The number of East BC's differ between the EFDC.INP and the WQ3DWC.INP files!");
							Console.WriteLine("Warning: Setting the WQ BC's to the cells in EFDC.INP!");
							WQM.NWQOBE = WQM.Model.NCBE;
						}
					}

					if (j1.ContainsKey("cells"))
					{
						var cells = Newtonsoft.Json.Linq.JArray.Parse(j1["cells"].ToString());
						for (var cellIdx = 0; cellIdx < cells.Count && cellIdx < WQM.NWQOBE; cellIdx++)
						{
							var cell = GetBoundaryCellJSON(cells[cellIdx].ToString(), model, BoundaryType.East);
							WQM.bcCells.Add(cell);
						}
					}
				}

				if (j.ContainsKey("north"))
				{
					var j1 = Newtonsoft.Json.Linq.JObject.Parse(j["north"].ToString());
					// North follows the same count rule, checked against NCBN.
					if (ParamsOnly)
						WQM.NWQOBN = WQM.Model.NCBN;
					else if (j1.ContainsKey("number_of_cells"))
					{
						WQM.NWQOBN = Utilities.ParseInt(j1["number_of_cells"].ToString(), WQM.NWQOBN);
						if (WQM.NWQOBN != model.NCBN)
						{
							Console.WriteLine("Warning: The number of North BC's differ between the EFDC.INP and the WQ3DWC.INP files!");
							Console.WriteLine("Warning: Setting the WQ BC's to the cells in EFDC.INP!");
							WQM.NWQOBN = WQM.Model.NCBN;
						}
					}

					if (j1.ContainsKey("cells"))
					{
						var cells = Newtonsoft.Json.Linq.JArray.Parse(j1["cells"].ToString());
						for (var cellIdx = 0; cellIdx < cells.Count && cellIdx < WQM.NWQOBN; cellIdx++)
						{
							var cell = GetBoundaryCellJSON(cells[cellIdx].ToString(), model, BoundaryType.North);
							WQM.bcCells.Add(cell);
						}
					}
				}
			}

			#endregion

			#region Point Sources
			if (jsonObj.ContainsKey("mass_loading_point_sources"))
			{
				// The point source list is replaced whenever this section exists, so sources
				// loaded earlier are dropped. If the section is absent, the old list stays.
				WQM.psCells = new List<WQ_PointSource>();
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["mass_loading_point_sources"].ToString());

				Common.FileFormats.JSON.ToInt(j, "number_of_point_sources", ref WQM.NWQPS);
				Common.FileFormats.JSON.ToInt(j, "number_of_time_series", ref WQM.NPSTMSR);

				if (j.ContainsKey("constant_point_sources"))
				{
					var cells = Newtonsoft.Json.Linq.JArray.Parse(j["constant_point_sources"].ToString());
					for (var cellIdx = 0; cellIdx < cells.Count; cellIdx++)
					{
						var ps = new WQ_PointSource();
						// XPSL gets one slot per water quality variable (NWQV). Slots that the
						// concentrations block does not name keep the values the resize leaves in
						// them.
						ArrayResize.Resize1D(ref ps.XPSL, WQM.NWQV);

						var jCell = Newtonsoft.Json.Linq.JObject.Parse(cells[cellIdx].ToString());
						if (jCell.ContainsKey("name"))
							ps.Name = jCell["name"].ToString();
						Common.FileFormats.JSON.ToInt(jCell, "I", ref ps.I);
						Common.FileFormats.JSON.ToInt(jCell, "J", ref ps.J);
						Common.FileFormats.JSON.ToInt(jCell, "K", ref ps.K);
						Common.FileFormats.JSON.ToInt(jCell, "NSR", ref ps.N);
						Common.FileFormats.JSON.ToFlt(jCell, "PSQ", ref ps.XPSQ);
						// QConst keeps a float copy of the constant flow read into XPSQ.
						ps.QConst = (float)ps.XPSQ;

						if (jCell.ContainsKey("concentrations"))
						{
							var jConcs = Newtonsoft.Json.Linq.JObject.Parse(jCell["concentrations"].ToString());
							// Fixed constituents go to XPSL at the same index as their name in
							// FixedParams.
							for (var i = 0; i < WQM.FixedParams.Length; i++)
							{
								if (jConcs.ContainsKey(WQM.FixedParams[i]))
									ps.XPSL[i] = Utilities.ParseFltSafe(jConcs[WQM.FixedParams[i]].ToString(), ps.XPSL[i]);
							}

							// Algae concentrations follow the fixed block, starting at
							// FixedParams.Length. With model.NALGAE equal to 2, ALG1 and ALG2 fill
							// the next two slots. The loop count comes from model.NALGAE, not from
							// the algae classes rebuilt above.
							if (ps.XPSL.Length > WQM.FixedParams.Length)
							{
								var start = WQM.FixedParams.Length;
								for (var i = 0; i < model.NALGAE; i++)
								{
									var algaeName = $"ALG{i + 1}";
									if (jConcs.ContainsKey(algaeName))
										ps.XPSL[i + start] = Utilities.ParseFltSafe(jConcs[algaeName].ToString(), ps.XPSL[i + start]);
								}
							}

							for (var i = 0; i < model.NZOOP; i++)
							{
								var zooName = $"ZOO{i + 1}";
								if (jConcs.ContainsKey(zooName))
								{
									// Zooplankton concentrations start at 19 plus model.NALGAE.
									// With 2 algae groups, ZOO1 lands in XPSL[21] and ZOO2 in
									// XPSL[22].
									var start2 = 19 + model.NALGAE;
									ps.XPSL[i + start2] = Utilities.ParseFltSafe(jConcs[zooName].ToString(), ps.XPSL[i + start2]);
								}
							}
						}

						WQM.psCells.Add(ps);
					}
				}
			}
			#endregion

			if (jsonObj.ContainsKey("const_initial_conditions"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["const_initial_conditions"].ToString());
				// IC0 is split three ways: leading entries go to the water quality classes by
				// index, algae start at 19, and zooplankton start at 19 plus AS.NALGAE. For
				// example, with 3 algae and 2 zooplankton groups, the algae take IC0[19] to
				// IC0[21] and the zooplankton take IC0[22] and IC0[23].
				WQM.IC0 = GetWaterQualityConstituentValues(model, j);
				for (var i = 0; i < WQM.Classes.Count && i < WQM.IC0.Length; i++)
					WQM.Classes[i].IC_Constant = WQM.IC0[i];
				for (var i = 0; i < AS.Classes.Count && i < WQM.IC0.Length; i++)
					AS.Classes[i].IC_Constant = WQM.IC0[i + 19];
				for (var i = 0; i < ZP.Classes.Count && i < WQM.IC0.Length; i++)
					ZP.Classes[i].IC_Constant = WQM.IC0[i + 19 + AS.NALGAE];
			}

			if (jsonObj.ContainsKey("dry_atmospheric_deposition"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["dry_atmospheric_deposition"].ToString());
				// DSQ and the per-constituent dry loads XDSL come from the same section object.
				Common.FileFormats.JSON.ToFlt(j, "DSQ", ref WQM.XDSQ);
				WQM.XDSL = GetWaterQualityConstituentValues(model, j);
			}

			if (jsonObj.ContainsKey("wet_atmospheric_deposition"))
			{
				var j = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["wet_atmospheric_deposition"].ToString());
				// Wet deposition concentrations fill WQATM through the same constituent reader
				// used for dry deposition and initial conditions.
				WQM.WQATM = GetWaterQualityConstituentValues(model, j);
			}

			if (jsonObj.ContainsKey("netcdf_output"))
			{
				var jfile = Newtonsoft.Json.Linq.JObject.Parse(jsonObj["netcdf_output"].ToString());
				if (jfile.ContainsKey("water_quality"))
				{
					var j = Newtonsoft.Json.Linq.JObject.Parse(jfile["water_quality"].ToString());
					// A fixed constituent at FixedParams index i sets NetCDF flag i + 25, so index
					// 0 sets Flags[25]. The group switches below use fixed slots 44 to 48.
					for (var i = 0; i < WQM.FixedParams.Length; i++)
					{
						if (j.ContainsKey(WQM.FixedParams[i]))
							model.NetCDFBase.Flags[i + 25] = Utilities.ParseInt(j[WQM.FixedParams[i]].ToString(), model.NetCDFBase.Flags[i + 25]);
					}
				}

				Common.FileFormats.JSON.ToInt(jfile, "phytoplankton", ref model.NetCDFBase.Flags[44]);
				Common.FileFormats.JSON.ToInt(jfile, "zooplankton", ref model.NetCDFBase.Flags[45]);
				Common.FileFormats.JSON.ToInt(jfile, "rpem", ref model.NetCDFBase.Flags[46]);
				Common.FileFormats.JSON.ToInt(jfile, "shellfish", ref model.NetCDFBase.Flags[47]);
				Common.FileFormats.JSON.ToInt(jfile, "sediment_fluxes", ref model.NetCDFBase.Flags[48]);
			}
		}
		catch (Exception ex)
		{
			// One error entry tagged WQ_3DWC.JNP is added to diag whichever section failed. The
			// exception message stays in the local and is not reported.
			var msg = ex.Message;
			// Right now just skip failures.
			InputMaster.AddToErrorLog("WQ_3DWC.JNP", 1, 9, diag);
		}

		// These checks run even after a failed parse. A non-positive KeChle falls back to 1.
		// CChlc, CChld, CChlg and CChlm are not read by this method; each gets 0.067 only when it
		// is zero or negative.
		if (WQM.KeChle <= 0.0f)
			WQM.KeChle = 1.0f;

		if (WQM.CChlc <= 0.0f)
			WQM.CChlc = 0.067f;

		if (WQM.CChld <= 0.0f)
			WQM.CChld = 0.067f;

		if (WQM.CChlg <= 0.0f)
			WQM.CChlg = 0.067f;

		if (WQM.CChlm <= 0.0f)
			WQM.CChlm = 0.067f;

		// An ice transmitted fraction outside 0 to 2 becomes 0.1. For example, 2.5 becomes 0.1,
		// while 0 and 2 are kept.
		if (WQM.SIceAdj < 0.0 || WQM.SIceAdj > 2.0f) WQM.SIceAdj = 0.1f;

		// The table is resized again so it matches NWQZ even when the zone count key was absent.
		// Then the first zone is refreshed from current scalars in fixed row order: 0 IWQKA, 1
		// KRO, 2 KTR, 3 ReaAdj, 4 KDC, 5 KCD, 6 KHCOD, 7 the atmospheric SWRATNF, and 8 to 10 the
		// settling velocities. Each write is guarded by the first dimension's length.
		ArrayResize.Resize2D(ref WQM.KineticZones, 11, WQM.NWQZ);
		if (WQM.KineticZones.GetLength(0) > 0) WQM.KineticZones[0, 0] = WQM.IWQKA;
		if (WQM.KineticZones.GetLength(0) > 1) WQM.KineticZones[1, 0] = WQM.KRO;
		if (WQM.KineticZones.GetLength(0) > 2) WQM.KineticZones[2, 0] = WQM.KTR;
		if (WQM.KineticZones.GetLength(0) > 3) WQM.KineticZones[3, 0] = WQM.ReaAdj;
		if (WQM.KineticZones.GetLength(0) > 4) WQM.KineticZones[4, 0] = WQM.KDC;
		if (WQM.KineticZones.GetLength(0) > 5) WQM.KineticZones[5, 0] = WQM.KCD;
		if (WQM.KineticZones.GetLength(0) > 6) WQM.KineticZones[6, 0] = WQM.KHCOD;
		if (WQM.KineticZones.GetLength(0) > 7) WQM.KineticZones[7, 0] = model.AtmModule.SWRATNF;
		if (WQM.KineticZones.GetLength(0) > 8) WQM.KineticZones[8, 0] = WQM.WSrp;
		if (WQM.KineticZones.GetLength(0) > 9) WQM.KineticZones[9, 0] = WQM.WSlp;
		if (WQM.KineticZones.GetLength(0) > 10) WQM.KineticZones[10, 0] = WQM.WSs;
		//////////////////////////////////////////////////////////////////////////////////////

		/////////////////////////////////////////////////////////////////////////////////////
		// Sediment Diagenesis
		var SD = WQM.SD;
		// The copy happens only when WQC47 exists. Values are cast to float into [row, 0, 0] in
		// the order phosphate, ammonia, nitrate, silica, COD, SOD, temperature factor.
		if (SD.WQC47 != null)
		{
			SD.WQC47[0, 0, 0] = (float)WQM.FPO4;
			SD.WQC47[1, 0, 0] = (float)WQM.FNH4;
			SD.WQC47[2, 0, 0] = (float)WQM.FNO3;
			SD.WQC47[3, 0, 0] = (float)WQM.FSAD;
			SD.WQC47[4, 0, 0] = (float)WQM.FCOD;
			SD.WQC47[5, 0, 0] = (float)WQM.SOD;
			SD.WQC47[6, 0, 0] = (float)WQM.STEMFAC;

			// When there is at least one sediment zone, a temperature factor outside 1 to 2 is
			// replaced by 1.065. For example, an unset 0 becomes 1.065, while 1.08 is kept. The
			// single bar evaluates both comparisons but gives the same result as a logical or.
			if (WQM.NSMZ > 0)
				if (SD.WQC47[6, 0, 0] < 1.0f | SD.WQC47[6, 0, 0] > 2.0f)
					SD.WQC47[6, 0, 0] = 1.065f;

			// Benthic flux option 1 forces the factor to 1 and overrides the range check above,
			// because it runs last.
			if (WQM.IWQBEN == 1)
				SD.WQC47[6, 0, 0] = 1.0f;
		}
		/////////////////////////////////////////////////////////////////////////////////////
	}
}
