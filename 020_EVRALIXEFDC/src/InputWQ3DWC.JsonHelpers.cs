/*
 * Reads and writes the JSON for water quality point sources and open-boundary cells, converting
 * between named constituent keys and the flat per-constituent arrays that the module holds. Those
 * arrays share one layout: the wq.FixedParams block first, then one ALG slot per phytoplankton
 * class, then one ZOO slot per zooplankton class. The readers fill arrays from whatever keys are
 * present and leave absent keys at their defaults. The writers build the text by hand with
 * two-space indentation and CRLF breaks, using GetWaterQualityConstituents to turn an array back
 * into key lines with the same key names the readers look up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EFDC
{
	public partial class InputWQ3DWC : IDisposable
	{
		/// <summary>
		/// Builds wq.psCells from the "constant_point_sources" array of the
		/// "mass_loading_point_sources" section, one WQ_PointSource per array entry, and stores the
		/// two declared counts on wq.
		/// </summary>
		private static void ReadMLlegacy(Newtonsoft.Json.Linq.JObject json, List<PointSourceBcGroup> BcGroupPointSource, WaterQualityModule wq, int NALGAE, int NZOOP)
		{
			// The list is replaced before anything is read, so earlier point sources are dropped
			// even when the section has no constant list.
			wq.psCells = new List<WQ_PointSource>();
			// The section must be present, because calling ToString on a missing key fails here.
			JObject root = JObject.Parse(json["mass_loading_point_sources"].ToString());

			EVRALIX.Common.FileFormats.JSON.ToInt(root, "number_of_point_sources", ref wq.NWQPS);
			EVRALIX.Common.FileFormats.JSON.ToInt(root, "number_of_time_series", ref wq.NPSTMSR);

			if (root.ContainsKey("constant_point_sources"))
			{
				JArray arrPs = JArray.Parse(root["constant_point_sources"].ToString());
				for (int i = 0; i < arrPs.Count; i++)
				{
					WQ_PointSource ps = new WQ_PointSource();
					// ConWQ gets one slot per water quality variable, and any constituent key
					// absent from "concentrations" keeps its default.
					ArrayResize.Resize1D(ref ps.ConWQ, wq.NWQV);

					JObject objPs = JObject.Parse(arrPs[i].ToString());

					if (objPs.ContainsKey("name"))
					{
						ps.Name = objPs["name"].ToString();
					}
					EVRALIX.Common.FileFormats.JSON.ToInt(objPs, "I", ref ps.IPS);
					EVRALIX.Common.FileFormats.JSON.ToInt(objPs, "J", ref ps.JPS);
					EVRALIX.Common.FileFormats.JSON.ToInt(objPs, "K", ref ps.KPS);
					EVRALIX.Common.FileFormats.JSON.ToInt(objPs, "NSR", ref ps.ICSER8);
					EVRALIX.Common.FileFormats.JSON.ToFlt(objPs, "PSQ", ref ps.ConQ);
					// QConst holds a single-precision copy of the flow just read. The writer emits
					// ConQ, not this copy.
					ps.QConst = (float)ps.ConQ;

					if (objPs.ContainsKey("concentrations"))
					{
						JObject objConc = JObject.Parse(objPs["concentrations"].ToString());
						for (int j = 0; j < wq.FixedParams.Length; j++)
						{
							if (objConc.ContainsKey(wq.FixedParams[j]))
							{
								// The slot's current value is passed as the parse fallback.
								ps.ConWQ[j] = objConc[wq.FixedParams[j]].ToString().ParseFltSafe(ps.ConWQ[j]);
							}
						}

						// Algae keys are read only when ConWQ has room past the fixed block. ALGk
						// lands at FixedParams.Length + k - 1, so with 19 fixed names ALG2 goes to
						// index 20.
						if (ps.ConWQ.Length > wq.FixedParams.Length)
						{
							int fixedParamMax = wq.FixedParams.Length;
							for (int k = 0; k < NALGAE; k++)
							{
								string key = string.Format("ALG{0}", k + 1);
								if (objConc.ContainsKey(key))
								{
									ps.ConWQ[k + fixedParamMax] = objConc[key].ToString().ParseFltSafe(ps.ConWQ[k + fixedParamMax]);
								}
							}
						}

						// Zooplankton slots begin after the fixed block and the algae. With NALGAE
						// = 2, ZOO1 goes to index 19 + 2 + 0 = 21.
						const int zoopStartIndex = 19;
						for (int k = 0; k < NZOOP; k++)
						{
							string key = string.Format("ZOO{0}", k + 1);
							if (objConc.ContainsKey(key))
							{
								int alghStartIndex = zoopStartIndex + NALGAE;
								ps.ConWQ[k + alghStartIndex] = objConc[key].ToString().ParseFltSafe(ps.ConWQ[k + alghStartIndex]);
							}
						}
					}

					wq.psCells.Add(ps);
				}
			}
		}

		/// <summary>
		/// Turns a constituent array into comma-joined "key": value lines without the surrounding
		/// braces, which the caller adds. Each line starts with a CRLF and the given indent.
		/// </summary>
		private static string GetWaterQualityConstituents<T>(Model model, T[] data, string tabs)
		{
			WaterQualityModule wq = model.WQModule;
			const int fixedParamCount = 19;
			int phytoCount = wq.SubModules.Phyto?.Classes.Count ?? 0;
			int zoopCount = wq.SubModules.Zoop?.Classes.Count ?? 0;
			
			
			const string lineBreak = "\r\n";

			int dataLength = data.Length;
			int activePhytoCount = wq.SubModules.Phyto?.Classes?.Where(s => s.IsActive).ToList().Count ?? 0;


			// In this branch the algae count is rebuilt from the first three classes with ISTRWQ >
			// 0, plus one when IDNOTRVA > 0. For example, classes 0 and 2 flagged with IDNOTRVA
			// set gives 3.
			if (wq.IsWQ102)
			{
				phytoCount = 0;
				for (int i = 0; i < 3; i++)
				{
					if (wq.Classes[i].ISTRWQ > 0)
					{
						phytoCount++;
					}
				}
				if (wq.IDNOTRVA > 0)
				{
					phytoCount++;
				}
			}

			// Sizing by the larger of the active and counted algae totals gives room for either
			// branch's algae lines before the zooplankton lines.
			int jsonLength = fixedParamCount + Math.Max(activePhytoCount, phytoCount) + zoopCount;
			string[] outputJson = new string[jsonLength];
			int outputCount = 0;
			int jsonDataIndex = 0;

			if (wq.IsWQ102)
			{
				for (int i = 0; i < wq.FixedParams.Length; i++)
				{
					// Fixed values are read three places later in the array. Names whose shifted
					// index falls past the end leave a null slot, which the final join drops.
					if (i + 3 < data.Length)
					{
						outputJson[i] = string.Format("{0}" + tabs + "\"{1}\": {2}", lineBreak, wq.FixedParams[i], data[i + 3]);
					}
				}
				jsonDataIndex = 0;

				// Flagged classes are numbered ALG1, ALG2 and so on in order. With classes 0 and 2
				// flagged, ALG1 = data[0] and ALG2 = data[2], and the IDNOTRVA value becomes ALG3
				// from data[22].
				for (int i = 0; i < 3; i++)
				{
					if (wq.Classes[i].ISTRWQ > 0)
					{
						outputJson[jsonDataIndex + fixedParamCount] = string.Format("{0}" + tabs + "\"{1}\": {2}", lineBreak, "ALG" + (jsonDataIndex + 1), data[i]);
						jsonDataIndex++;
					}
				}
				if (wq.IDNOTRVA > 0 && data.Length > 22)
				{
					outputJson[jsonDataIndex + fixedParamCount] = string.Format("{0}" + tabs + "\"{1}\": {2}", lineBreak, "ALG" + (jsonDataIndex + 1), data[22]);
				}
				// This moves the write position past the algae lines so that zooplankton lines
				// follow them.
				outputCount = fixedParamCount + phytoCount;

			}
			else
			{
				for (int i = 0; i < wq.FixedParams.Length; i++)
				{
					outputJson[i] = string.Format("{0}" + tabs + "\"{1}\": {2}", lineBreak, wq.FixedParams[i], data[i]);
					outputCount++;
				}

				// outputCount is the output slot. Active algae are read from their class slots
				// after the fixed block and numbered ALG1, ALG2 and on, skipping inactive classes.
				for (int i = 0; i < phytoCount && (i + fixedParamCount) < dataLength; i++)
				{
					// Trace: three classes active, inactive, active. i = 0 writes ALG1 from
					// data[19], i = 1 is skipped, and i = 2 writes ALG2 from data[21].
					if (wq.SubModules.Phyto?.Classes != null && i < wq.SubModules.Phyto.Classes.Count && wq.SubModules.Phyto.Classes[i].IsActive && outputCount < data.Length)
					{
						outputJson[outputCount] = string.Format("{0}" + tabs + "\"{1}\": {2}", lineBreak, "ALG" + (outputCount - fixedParamCount + 1), data[i + fixedParamCount]);
						outputCount++;
					}
				}
			}
			// Zooplankton values are read from data[19 + phytoCount + i]. The ZOO number
			// keeps the class index + 1, so numbering skips inactive classes.
			if (model.IsZooplanktonOn && wq.SubModules.Zoop?.Classes != null)
			{
				for (int i = 0; i < zoopCount && (i + fixedParamCount + phytoCount) < dataLength; i++)
				{
					if (i < wq.SubModules.Zoop.Classes.Count && wq.SubModules.Zoop.Classes[i].IsActive && (i + fixedParamCount + phytoCount) < data.Length)
					{
						outputJson[outputCount] = string.Format("{0}" + tabs + "\"{1}\": {2}", lineBreak, "ZOO" + (i + 1), data[i + fixedParamCount + phytoCount]);
						outputCount++;
					}
				}
			}
			// Unfilled slots are dropped, so constituents that were skipped leave no empty entries
			// between the commas.
			return string.Join(",", outputJson.Where(s => s != null));
		}

		/// <summary>
		/// Tries the keys in order and matches property names without regard to case. The first key
		/// found decides the result, and its text is parsed with defaultValue as the fallback. When
		/// no key matches, defaultValue is returned.
		/// </summary>
		public static int GetValueWithAliases(JObject obj, int defaultValue, params string[] keys)
		{
			foreach (string key in keys)
			{
				var property = obj.Properties().FirstOrDefault(p => string.Equals(p.Name, key, StringComparison.OrdinalIgnoreCase));
				if (property != null)
					return (property.Value?.ToString()).ParseInt(defaultValue);
			}
			return defaultValue;
		}

		/// <summary>
		/// Same lookup rules as the integer overload, parsed as a float.
		/// </summary>
		public static float GetValueWithAliases(JObject obj, float defaultValue, params string[] keys)
		{
			foreach (string key in keys)
			{
				var property = obj.Properties().FirstOrDefault(p => string.Equals(p.Name, key, StringComparison.OrdinalIgnoreCase));
				if (property != null)
					return Parse.ParseFlt(property.Value?.ToString(), defaultValue);
			}
			return defaultValue;
		}

		/// <summary>
		/// Reads integer flags into the shared layout: 19 fixed slots, then ALG1..ALGn, then
		/// ZOO1..ZOOm. With 2 algae classes and 1 zooplankton class the array has 22 slots, ALG2 at
		/// index 20 and ZOO1 at 21. Keys that are absent stay 0.
		/// </summary>
		private static int[] GetWaterQualityConstituentFlags(Model model, JObject obj)
		{
			WaterQualityModule wq = model.WQModule;
			const int fixedParamCount = 19;
			int phytoCount = wq.SubModules.Phyto?.Classes.Count ?? 0;
			int zoopCount = wq.SubModules.Zoop?.Classes.Count ?? 0;
			int dataLength = fixedParamCount + phytoCount + zoopCount;
			int[] data = new int[dataLength];
			string key;

			// wq.FixedParams must hold at least 19 names, because each of them is indexed here.
			for (int i = 0; i < fixedParamCount; i++)
			{
				key = wq.FixedParams[i];
				if (obj.ContainsKey(key))
				{
					data[i] = obj[key].ToString().ParseInt(data[i]);
				}
			}

			for (int i = 0; i < phytoCount; i++)
			{
				key = string.Format("ALG{0}", i + 1);
				if (obj.ContainsKey(key))
				{
					data[i + fixedParamCount] = obj[key].ToString().ParseInt(data[i + fixedParamCount]);
				}
			}

			for (int i = 0; i < zoopCount; i++)
			{
				key = string.Format("ZOO{0}", i + 1);
				if (obj.ContainsKey(key))
				{
					data[i + fixedParamCount + phytoCount] = obj[key].ToString().ParseInt(data[i + fixedParamCount + phytoCount]);
				}
			}

			return data;
		}

		/// <summary>
		/// Float counterpart of the flag reader, with the same layout. An empty JObject yields an
		/// array of zeros, which BoundaryCellToJSON uses for a concentration set that was never
		/// read.
		/// </summary>
		private static float[] GetWaterQualityConstituentValues(Model model, JObject obj)
		{
			WaterQualityModule wq = model.WQModule;
			const int fixedParamCount = 19;
			int phytoCount = wq.SubModules.Phyto?.Classes.Count ?? 0;
			int zoopCount = wq.SubModules.Zoop?.Classes.Count ?? 0;
			int dataLength = fixedParamCount + phytoCount + zoopCount;
			float[] data = new float[dataLength];
			string key;

			for (int i = 0; i < fixedParamCount; i++)
			{
				key = wq.FixedParams[i];
				if (obj.ContainsKey(key))
				{
					data[i] = obj[key].ToString().ParseFltSafe(data[i]);
				}
			}

			for (int i = 0; i < phytoCount; i++)
			{
				key = string.Format("ALG{0}", i + 1);
				if (obj.ContainsKey(key))
				{
					data[i + fixedParamCount] = obj[key].ToString().ParseFltSafe(data[i + fixedParamCount]);
				}
			}

			for (int i = 0; i < zoopCount; i++)
			{
				key = string.Format("ZOO{0}", i + 1);
				if (obj.ContainsKey(key))
				{
					data[i + fixedParamCount + phytoCount] = obj[key].ToString().ParseFltSafe(data[i + fixedParamCount + phytoCount]);
				}
			}

			return data;
		}

		private static WQ_OBC GetBoundaryCellJSON(string contents, Model model, FaceType face)
		{
			WaterQualityModule wq = model.WQModule;
			WQ_OBC cell = new WQ_OBC();
			cell.Face = face;
			// The default flag array has NWQV + 1 zeros. A "time_series" key replaces it with the
			// 19 + algae + zooplankton layout.
			cell.IWQOB = new int[wq.NWQV + 1];
			// Slot 0 holds the bottom concentrations and slot 1 the surface ones. Either slot
			// stays null when its key is absent.
			cell.WQOBC = new float[2][];
			Array.Clear(cell.IWQOB, 0, cell.IWQOB.Length);
			JObject root = JObject.Parse(contents);
			if (root.ContainsKey("I"))
			{
				// The current index is the parse fallback.
				cell.IWQCB = root["I"].ToString().ParseInt(cell.IWQCB);
			}
			if (root.ContainsKey("J"))
			{
				cell.JWQCB = root["J"].ToString().ParseInt(cell.JWQCB);
			}
			if (root.ContainsKey("time_series"))
			{
				JObject obj = JObject.Parse(root["time_series"].ToString());
				cell.IWQOB = GetWaterQualityConstituentFlags(model, obj);
			}
			if (root.ContainsKey("const_bottom_concentration"))
			{
				JObject obj = JObject.Parse(root["const_bottom_concentration"].ToString());
				cell.WQOBC[0] = GetWaterQualityConstituentValues(model, obj);
			}
			if (root.ContainsKey("const_surface_concentration"))
			{
				JObject obj = JObject.Parse(root["const_surface_concentration"].ToString());
				cell.WQOBC[1] = GetWaterQualityConstituentValues(model, obj);
			}

			return cell;
		}

		/// <summary>
		/// Writes one boundary cell as an indented JSON object whose keys match those
		/// GetBoundaryCellJSON reads.
		/// </summary>
		private static string BoundaryCellToJSON(Model model, WQ_OBC cell)
		{
			const string lineBreak = "\r\n";
			string tabs1 = "  ";
			string tabs2 = tabs1 + tabs1;
			string tabs3 = tabs1 + tabs2;
			string tabs4 = tabs2 + tabs2;
			string tabs5 = tabs2 + tabs3;
			string tabs6 = tabs3 + tabs3;

			// Flags and both concentration sets go through the same layout, so they share key
			// names. A missing WQOBC[0] or WQOBC[1] is written as zeros.
			string allFlags = GetWaterQualityConstituents<int>(model, cell.IWQOB, tabs6);
			string allBotConcs = GetWaterQualityConstituents<float>(model, cell.WQOBC[0] ?? GetWaterQualityConstituentValues(model, new JObject()), tabs6);
			string allTopConcs = GetWaterQualityConstituents<float>(model, cell.WQOBC[1] ?? GetWaterQualityConstituentValues(model, new JObject()), tabs6);

			StringWriter writer = new StringWriter();
			// The object starts with a CRLF so that, when cells are comma-joined into an array,
			// each one begins on its own line.
			writer.WriteLine(lineBreak + tabs4 + "{");
			writer.WriteLine(tabs5 + @"""I"": {0},", cell.IWQCB);
			writer.WriteLine(tabs5 + @"""J"": {0},", cell.JWQCB);
			// These lines use the single-argument WriteLine, so the literal braces are not treated
			// as format items.
			writer.WriteLine(tabs5 + @"""time_series"": {" + allFlags + lineBreak + tabs5 + "},");
			writer.WriteLine(tabs5 + @"""const_bottom_concentration"": {" + allBotConcs + lineBreak + tabs5 + "},");
			writer.WriteLine(tabs5 + @"""const_surface_concentration"": {" + allTopConcs + lineBreak + tabs5 + "}");
			writer.Write(tabs4 + "}");

			return writer.ToString();
		}

		/// <summary>
		/// Serializes every cell on one face, in bcCells order, as a JSON array whose closing
		/// bracket is indented by tabs.
		/// </summary>
		private static string BoundaryTypeToJSON(Model model, FaceType face, string tabs)
		{
			const string lineBreak = "\r\n";
			WaterQualityModule wq = model.WQModule;
			List<WQ_OBC> cells = wq.bcCells.Where(c => (c.Face == face)).ToList();
			int count = cells.Count;
			if (count == 0)
			{
				// With no cells on the face the array is written compactly, with no line break
				// before the bracket.
				return "[]";
			}
			string[] output = new string[count];

			for (int k = 0; k < count; k++)
			{
				WQ_OBC cell = cells[k];
				output[k] = BoundaryCellToJSON(model, cell);
			}

			return "[" + string.Join(",", output) + lineBreak + tabs + "]";
		}

		/// <summary>
		/// Writes one point source with the keys ReadMLlegacy reads: name, I, J, K, NSR, PSQ and
		/// concentrations.
		/// </summary>
		private static string PointSourceToJSON(Model model, WQ_PointSource ps)
		{
			WaterQualityModule wq = model.WQModule;
			const string lineBreak = "\r\n";
			string tabs1 = "  ";
			string tabs2 = tabs1 + tabs1;
			string tabs3 = tabs1 + tabs2;
			string tabs4 = tabs2 + tabs2;
			string tabs5 = tabs2 + tabs3;

			string allConcs = GetWaterQualityConstituents<float>(model, ps.ConWQ, tabs5);

			StringWriter writer = new StringWriter();
			// The point source's stored Name is overwritten with the sanitized value, so the
			// change persists after the write.
			ps.Name = Utilities.SanitizeFileName(ps.Name, '_');
			writer.WriteLine(lineBreak + tabs3 + "{");
			writer.WriteLine(tabs4 + @"""name"": ""{0}"",", ps.Name);
			writer.WriteLine(tabs4 + @"""I"": {0},", ps.IPS);
			writer.WriteLine(tabs4 + @"""J"": {0},", ps.JPS);
			writer.WriteLine(tabs4 + @"""K"": {0},", ps.KPS);
			writer.WriteLine(tabs4 + @"""NSR"": {0},", ps.ICSER8);
			writer.WriteLine(tabs4 + @"""PSQ"": {0},", ps.ConQ);
			writer.WriteLine(tabs4 + @"""concentrations"": {" + allConcs + lineBreak + tabs4 + "}");
			writer.Write(tabs3 + "}");

			return writer.ToString();
		}

		/// <summary>
		/// Serializes wq.psCells as a JSON array. With no point sources it still writes "[" then a
		/// CRLF, the indent and "]".
		/// </summary>
		private static string AllPointSourcesToJSON(Model model, string tabs)
		{
			WaterQualityModule wq = model.WQModule;
			const string lineBreak = "\r\n";
			int count = wq.psCells.Count;
			string[] output = new string[count];

			for (int i = 0; i < count; i++)
			{
				WQ_PointSource ps = wq.psCells[i];
				output[i] = PointSourceToJSON(model, ps);
			}

			return "[" + string.Join<string>(",", output) + lineBreak + tabs + "]";
		}
	}
}
