using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Numerics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Tracers;
using Sentry;

namespace EVRALIX.EE
{
	public partial class EE_Calibration
	{

		#region IO File Modeul
		/// <summary>
		/// Resolves a stored name against oPath: "..\" goes to oPath's parent, ".\" and bare
		/// relative names to oPath, rooted names stay unchanged.
		/// </summary>
		public static string GetFullPath(string oPath, string filename)
		{
			// An empty name resolves to oPath itself.
			if (string.IsNullOrWhiteSpace(filename)) { return oPath; }
			// Only backslash prefixes count, and only one level is stripped: with oPath
			// "C:\Proj\Run", "..\Data\a.dat" gives "C:\Proj\Data\a.dat", while "..\..\a.dat" keeps
			// the second "..\" in the result.
			if (filename.StartsWith("..\\"))
			{
				// The remainder after the "..\" prefix is appended to the parent of oPath.
				string remainder = filename.Length > 3 ? filename.Substring(3) : string.Empty;

				// Null only when oPath is a drive root, in which case no "pwd" applies.
				DirectoryInfo parent = Directory.GetParent(oPath);
				if (parent != null) { return Path.Combine(parent.FullName, remainder); }

				// A drive root has no parent, so the name stays under oPath itself.
				return Path.Combine(oPath, remainder);
			}
			else if (filename.StartsWith(".\\"))
			{
				string remainder = filename.Length > 2 ? filename.Substring(2) : string.Empty;

				// Append to the model working directory and then return
				return Path.Combine(oPath, remainder);  // append text to wokring path
			}
			else
			{
				// Full path (a rooted path on any platform) or a bare relative path.
				return Path.IsPathRooted(filename) ? filename : Path.Combine(oPath, filename);
			}

		}

		// Number of [<keyword>_<i>] sections, used when the count key is absent.
		private static int CountIndexedSections(IniFile fi, string prefix)
		{
			int count = 0;
			// Counting stops at the first missing or empty section: with _1, _2 and _4 present the
			// result is 2.
			while (fi.ReadSection(string.Format("{0}_{1}", prefix, count + 1)).Count > 0) { count++; }
			return count;
		}

		public static List<Station> Read_EE_Calib(Model model, IniFile fi, string Section, string keyword, ComparisonType type)
		{
			Station station;
			List<Station> items = new List<Station>();
			int n = fi.ReadInteger(Section, keyword, -1);
			// Files written by Write_EE_File carry no count key, so the sections are counted
			// instead; "nTSCalib" drops its leading "n" to find [TSCalib_1], [TSCalib_2], and so
			// on.
			if (n < 0) { n = CountIndexedSections(fi, keyword.StartsWith("n") ? keyword.Substring(1) : keyword); }
			for (int i = 1; i <= n; i++)
			{
				station = new Station(0);
				station.Type = type;
				station.ReadFromFile(model, i, fi, type);
				// Relative data and flux-line names resolve against the working path before the
				// station is stored.
				if (!string.IsNullOrEmpty(station.FileData)) { station.FileData = GetFullPath(model.WorkPath, station.FileData); }

				if (type == ComparisonType.FX)
				{
					if (!string.IsNullOrEmpty(station.FXLine)) { station.FXLine = GetFullPath(model.WorkPath, station.FXLine); }
				}

				items.Add(station);
			}
			return items;
		}

		public static List<SavedPlot> Read_EE_SavePlot(Model model, IniFile fi, string Section, string keyword, string SubSection)
		{
			SavedPlot plot;
			List<SavedPlot> items = new List<SavedPlot>();
			int n = fi.ReadInteger(Section, keyword, -1);
			// Write_SavedPlot writes no count key either, so saved plots are counted from their
			// [SP_xxx_i] sections.
			if (n < 0) { n = CountIndexedSections(fi, SubSection); }
			for (int i = 1; i <= n; i++)
			{
				plot = new SavedPlot();
				plot.ReadSavePlot(model, fi, SubSection, i);
				if(!string.IsNullOrEmpty(plot.FileData)) { plot.FileData = GetFullPath(model.WorkPath, plot.FileData); }
				items.Add(plot);
			}

			return items;
		}

		//Matching the parameters to EFDC+ Explorer structure		
		public static void GetParams(Model m_model, string Code, ref int iParam, ref int iClass, ref int subOpt)
		{
			// Outputs are reset first; -999 marks a parameter unavailable for the enabled modules.
			iParam = -999; iClass = 0; subOpt = 0;
			if (string.IsNullOrEmpty(Code)) { return; }
			// Accepted forms are "code", "code subOpt" and "code class subOpt", separated by
			// spaces or commas.
			var items = Regex.Split(Code.Trim(), @"[\s,]+");

			if (items.Length < 1) { return; }
			// An unparseable code leaves 0, which maps to parameter 0.
			int.TryParse(items[0], out int curParam);

			if (items.Length == 2)
			{
				int.TryParse(items[1], out subOpt);
				// An out-of-range subOpt falls back to 0; the three-token form takes no such
				// check.
				if (!MathHelpers.IsBetween(subOpt, 0, 7)) { subOpt = 0; }
			}
			else if (items.Length == 3)
			{
				// The class given here is kept, apart from sediment capping, only for codes 61, 62
				// and 800 to 803; every other branch sets or resets it.
				int.TryParse(items[1], out iClass);
				int.TryParse(items[2], out subOpt);
			}

			if (curParam > -2 && curParam < 3)
			{
				// Salinity (1) and temperature (2) need their module; -1 and 0 pass through with
				// class 0.
				if (!m_model.IsSalinityOn && curParam == 1) { curParam = -999; }
				else if (!m_model.IsTemperatureOn && curParam == 2) { curParam = -999; }
				else
				{
					iParam = curParam;
					iClass = 0;
				}
			}
			else if (curParam >= 3000 && curParam < 4000)  // Tracer Module
			{
				var tracers = (BaseModule<TracerClass, Tracer>)m_model.TracerModule;
				if (!tracers.Enabled) { curParam = -999; }
				else
				{
					iParam = 3;
					// 3002 maps to parameter 3, class 2; the class is capped at ClassCount, and
					// 3000 gives class 0.
					iClass = curParam - 3000;
					if (iClass > tracers.ClassCount) { iClass = tracers.ClassCount; }
					if (iClass < 1) { iClass = 0; }
				}
			}
			else if (curParam >= 50 && curParam < 60)   // Chem fate module
			{
				var chemFate = (BaseBedWaterModule<ChemFateClass, ChemicalFate>)m_model.ChemFate;
				if (!chemFate.Enabled) { curParam = -999; }
				else
				{
					iParam = 5;
					// 53 maps to parameter 5, class 3, capped at ClassCount.
					iClass = curParam - 50;
					if (iClass > chemFate.ClassCount) { iClass = chemFate.ClassCount; }
					if (iClass < 1) { iClass = 0; }
				}
			}
			else if (curParam >= 60 && curParam < 81)  // Sediment
			{
				if (!m_model.IsSedimentOn) { curParam = -999; }
				else
				{
					if (curParam == 60)
					{ iParam = 60; iClass = 0; }
					else if (curParam == 61)
					{ iParam = 61; }
					else if (curParam == 62)
					{ iParam = 62; }
					else { iParam = 60; iClass = curParam - 60; }
					// Sand classes follow the cohesive ones. With NSED = 2 and NSND = 3, code 64
					// gives class 4, above NSED, so the parameter becomes 62; 61 with class 1 or 2
					// stays 61.
					if (iClass > m_model.NSED + m_model.NSND) { iClass = m_model.NSED + m_model.NSND; }
					if (iClass < 1)
					{
						iClass = 0;
					}
					else if (iClass >= 0 && iClass <= m_model.NSED) { iParam = 61; }
					else if (iClass > m_model.NSED && iClass <= m_model.NSED + m_model.NSND) { iParam = 62; }
				}
			}
			else if (curParam > 10 && curParam < 18)  // Toxic Module
			{
				// Codes 11 to 17 map to parameter 10 with classes 1 to 7.
				iParam = 10;
				iClass = curParam - 10;
			}
			else if (curParam >= 1200 && curParam < 1300) // Sediment Diagenesis Module
			{
				iParam = 1200;
				iClass = curParam - iParam;
			}
			else if (curParam == 800) // Water quality transpant #1
			{
				if (!m_model.IsWaterQualityOn) { curParam = -999; }
				else { iParam = 800; }
			}
			else if (curParam == 801) // Water quality transpant #2
			{
				if (!m_model.IsWaterQualityOn) { curParam = -999; }
				else { iParam = 801; }
			}
			else if (curParam == 802) // Water quality transpant #3
			{
				if (!m_model.IsWaterQualityOn) { curParam = -999; }
				else { iParam = 802; }
			}
			else if (curParam == 803) // Shellfish Transport
			{
				if (!m_model.IsWaterQualityOn) { curParam = -999; }
				else { iParam = 803; }
			}
			else if (curParam >= 804 && curParam <= 865) // Water quality
			{
				if (!m_model.IsWaterQualityOn) { curParam = -999; }
				else
				{
					iParam = 8;
					// 804 to 865 give classes 4 to 65.
					iClass = curParam - 800;
				}
			}
			else if (curParam > 895 && curParam < 900) // Reaeration
			{
				// Reaeration needs both water quality and the RPEM submodule; 896 to 899 give
				// classes 0 to 3.
				if (!m_model.IsWaterQualityOn || (m_model.IsWaterQualityOn && m_model.WQModule.SubModules.RPEM == null)) { curParam = -999; }
				else
				{
					iParam = 9;
					iClass = curParam - 896;
				}
			}
			else if (curParam > 900 && curParam < 904) // Ice
			{
				if (!m_model.IsIceOn) { curParam = -999; }
				else
				{
					iParam = 14;
					// 901 to 903 give classes 1 to 3.
					iClass = curParam - 900;
				}
			}
			else if (curParam > 909 && curParam < 973) // Diagenesis Model
			{
				if (m_model.IsDiagenesisOn || m_model.IsFluxOn)
				{
					iParam = 18;
					// 910 to 972 give classes 1 to 63; either diagenesis or flux being on enables
					// them.
					iClass = curParam - 909;
				}
				else { curParam = -999; }
			}
			else { iParam = curParam; iClass = 0; }
			// Codes matching no range, such as 900 or 866 to 895, keep their own number with class
			// 0; every unavailable code ends as -999 with class 0.
			if (curParam == -999) { iParam = -999; iClass = 0; }

		}
		//Retrieve the corresponding parameter from the saved Station structure
		public static void GetParams(Model m_model, Station station, ComparisonType CaliType, string code, bool isLoadExisting = false)
		{
			// The overload resets all three outputs, so the station's current values never carry
			// over.
			int iParam = station.ParID, iClass = station.ClsID, subOpt = station.SubOpt;

			GetParams(m_model, code, ref iParam, ref iClass, ref subOpt);
			
			station.ParID = iParam; station.ClsID = iClass; station.SubOpt = subOpt;
			// Parameters are set before mapping and the file-name update, which work from them.
			station.MapParameters(m_model, isLoadExisting);
			station.UpdateFileName(CaliType);
		}
		/// <summary>
		/// Checks a folder on a thread pool thread so an unresponsive share can't block loading;
		/// gives up after the timeout.
		/// </summary>
		private static bool DirectoryExistsWithTimeout(string path, TimeSpan timeout)
		{
			if (string.IsNullOrEmpty(path)) { return false; }
			try
			{
				Task<bool> exists = Task.Run(() => Directory.Exists(path));
				// A timeout returns false while the check keeps running in the background; Result
				// is read only after the task has finished.
				return exists.Wait(timeout) && exists.Result;
			}
			catch
			{
				// Skip a broken custom path.
				return false;
			}
		}
		
		public static void Write_EE_Calibrations(StreamWriter fo, Model model, string Section, string eeFolder, EVRALIX.EFDC.Constants.Enums.InputFormat format = EVRALIX.EFDC.Constants.Enums.InputFormat.EEMS10)
		{
			int kc = model.Grid.KC;

			// Paths and layout keys land in the same section as the settings, ahead of the station
			// sections; the reader takes them from "Calibration", so Section must carry that name
			// for them to load.
			Write_EE_Calibration(fo, model, Section);
			for (int i = 0; i < model.Calibration.Calib_Paths.Length; i++)
			{
				fo.WriteLine(string.Format("Path_{0}=", (i + 1)) + RelativeLayoutPath(eeFolder, model.Calibration.Calib_Paths[i]));
			}

			// The folders above and the layout paths are stored relative to eeFolder and resolved against the settings
			// file's folder on load, so the two must be the same folder for them to round-trip.
			foreach ((string key, string file) in LayoutFileKeys(model.Calibration, eeFolder))
			{
				fo.WriteLine(key + "=" + file);
			}

			Write_EE_File(fo, model.CalTS, kc, "TSCalib", ComparisonType.TS);
			Write_EE_File(fo, model.CalHF, kc, "HFCalib", ComparisonType.HF);
			Write_EE_File(fo, model.CalVP, kc, "VPCalib", ComparisonType.VP);
			Write_EE_File(fo, model.CalFlux, kc, "FXCalib", ComparisonType.FX);
			Write_EE_File(fo, model.CalTrack, kc, "CRCalib", ComparisonType.CR);
		}

		// A fully qualified layout path is stored relative to eeFolder; empty or relative values
		// and a missing folder leave it as it is.
		private static string RelativeLayoutPath(string eeFolder, string file)
		{
			// A rooted but not fully qualified value such as "\a.cts" is kept as is, and
			// ResolveLayoutPath keeps it on load too.
			if (string.IsNullOrWhiteSpace(file) || string.IsNullOrEmpty(eeFolder) || !Path.IsPathFullyQualified(file)) { return file; }
			// eeFolder "C:\Proj" and "C:\Proj\Layouts\a.cts" give "Layouts\a.cts"; a file on
			// another drive comes back as its full path.
			return Path.GetRelativePath(eeFolder, file);
		}

		// Empty and rooted values stay as they are; relative ones resolve against the folder
		// the settings were loaded from.
		private static string ResolveLayoutPath(string eeFolder, string saved)
		{
			if (string.IsNullOrWhiteSpace(saved) || Path.IsPathRooted(saved)) { return saved; }
			// GetFullPath collapses "..": folder "C:\Proj\Run" and "..\Shared\a.cts" give
			// "C:\Proj\Shared\a.cts".
			return Path.GetFullPath(Path.Combine(eeFolder, saved));
		}

		/// <summary>The layout-file keys with the value written for each.</summary>
		private static System.Collections.Generic.IEnumerable<(string Key, string File)> LayoutFileKeys(Calibration calib, string eeFolder)
		{
			// Evaluated lazily; the paths are read when the sequence is enumerated.
			yield return ("TSLayoutFile", RelativeLayoutPath(eeFolder, calib.LayoutFile[0]));
			yield return ("CPLayoutFile", RelativeLayoutPath(eeFolder, calib.LayoutFile[1]));
			yield return ("HFLayoutFile", RelativeLayoutPath(eeFolder, calib.LayoutFile[3]));
			yield return ("VPLayoutFile", RelativeLayoutPath(eeFolder, calib.LayoutFile[2]));
			yield return ("FXLayoutFile", RelativeLayoutPath(eeFolder, calib.LayoutFile[4]));
			yield return ("CRLayoutFile", RelativeLayoutPath(eeFolder, calib.LayoutFile[5]));
			yield return ("CRPLayoutFile", RelativeLayoutPath(eeFolder, calib.LayoutFile[5]));
		}

		/// <summary>The calibration paths and the plot defaults as key/value pairs.</summary>
		private static System.Collections.Generic.IEnumerable<(string Key, string File)> AutoGenerateKeys(Calibration calib)
		{
			for (int i = 0; i < calib.Calib_Paths.Length; i++)
			{
				yield return ($"Path_{i + 1}", calib.Calib_Paths[i]);
			}

			yield return ("htmlReport", calib.htmlReport.ToString());
			yield return ("LoadResult", calib.ReloadResult.ToString());
			yield return ("isMultiColumn", calib.isMultiColumn.ToString());
			yield return ("UseExistingModelExtraction", calib.UseExistingModelExtraction.ToString());
			yield return ("isGenExported", calib.isGenExported.ToString());
			yield return ("PlotExtention", FileEE.PlotExtention);
			yield return ("PlotSuffix", FileEE.PlotSuffix);
			// Flags are written as "True" and "False" text, the same form Write_EE_Calibration
			// produces.
			yield return ("AutoGen_Opt", string.Join(",", calib.GeneralOpts));
			yield return ("AutoGen_CalType", string.Join(",", calib.CalTypes));
			yield return ("AutoGen_Errors", string.Join(",", calib.ErrorFlags));
		}

		/// <summary>
		/// Persists the layout filenames in the working folder's settings file.
		/// </summary>
		public static void WriteLayoutSettings(Model model)
		{
			WriteCalibrationKeys(model, eeFolder => LayoutFileKeys(model.Calibration, eeFolder));
		}

		/// <summary>
		/// Persists the layout filenames and the plot defaults in the working folder's settings file.
		/// </summary>
		public static void WriteAutoGenerateSettings(Model model)
		{
			WriteCalibrationKeys(model, eeFolder => LayoutFileKeys(model.Calibration, eeFolder)
				.Concat(AutoGenerateKeys(model.Calibration)));
		}

		/// <summary>
		/// Updates the Calibration section of the settings file in the working folder, if that
		/// file exists. The file values are made relative to the working folder.
		/// </summary>
		private static void WriteCalibrationKeys(Model model, Func<string, System.Collections.Generic.IEnumerable<(string Key, string Value)>> keys)
		{
			if (model == null || string.IsNullOrEmpty(model.WorkPath)) { return; }

			// Only an existing EFDC.EE is updated; none is created here.
			string iniPath = Path.Combine(model.WorkPath, "EFDC.EE");
			if (!File.Exists(iniPath)) { return; }

			try
			{
				// ToList runs inside the try, so failures while building the values are caught
				// too; errors are reported and logged, never thrown to the caller.
				EE_Config.UpdateIniSection(iniPath, "Calibration", keys(model.WorkPath).ToList());
			}
			catch (Exception ex)
			{
				SentrySdk.CaptureException(ex);
				LimitedLogger.Log("Could not update the calibration settings in {0}: {1}", iniPath, ex.Message);
			}
		}

		public static void Write_SavedPlots(StreamWriter fo, Model model, string Section)
		{
			int kc = model.Grid.KC;

			Write_SavedPlot(fo, model.SavedPlots_2DH, "SP_2DH");
			Write_SavedPlot(fo, model.SavedPlots_3D, "SP_3D");
			Write_SavedPlot(fo, model.SavedPlots_2DV, "SP_2DV");
			Write_SavedPlot(fo, model.SavedPlots_LP, "SP_LP");
		}
		#endregion
		#region Suppoting Function

		#endregion
	}
}
