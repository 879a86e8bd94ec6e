/*
 * Reads and writes the model's INI-style settings file and maintains the HTML run and change log.
 * The sections cover boundary groups, data series settings, precision and format settings,
 * harmonic names, sediment, vegetation, seepage, habitat, drifter and bed data. EE_Config holds
 * one Model reference, and the instance readers and writers work on that shared object in place,
 * so most of them need the model passed to the one-argument constructor. ReadFromFile calls the
 * section readers in a fixed sequence and then finishes station coordinates and optional wave
 * settings. WriteToFile emits sections using the key names the readers look for. The change-log
 * methods prepend HTML entries to a log string, write it beside the saved model and keep a run
 * counter in the General section through an in-place INI update.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using BoundaryType = EVRALIX.EFDC.BoundaryConditions.BoundaryType;
using BoundaryCell = EVRALIX.EFDC.BoundaryConditions.BoundaryCell;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary;
using System.Reflection;

namespace EVRALIX.EFDC
{
    #region EE_Config

	/// <summary>
	/// Holds the model and the recent-project list; the boundary readers and writers shown here all
	/// go through m_model.BoundaryConditionRepository rather than the group lists declared on this
	/// class.
	/// </summary>
	public class EE_Config
	{
        /// <summary>
        /// Stays null with the parameterless constructor; ReadEE_INI and ReadFromFile then return
        /// without reading, while the other instance methods dereference it directly.
        /// </summary>
        private Model m_model = null;
		/// <summary>
		/// Number of recent-project slots scanned by Read_INI_Default; after a read it lies between
		/// 1 and 29, so the field default of 30 is not kept once a file has been read.
		/// </summary>
		public int MaxProjects = 30;
		/// <summary>
		/// Set by Read_INI_Default to the number of recent projects found minus one, so -1 means
		/// none were found; with three stored paths it ends as 2.
		/// </summary>
		public int nPrior = 0;

		/// <summary>
		/// Recent project paths in the order of their Proj keys; Read_INI_Default appends to this
		/// list without clearing it first.
		/// </summary>
		public List<string> PriorProjects = null;
        private BindingList<BoundaryGroupBase> BcGroup = null;
        public List<OpenBcGroup> BcGroupLevel = new List<OpenBcGroup>();
        public List<PointSourceBcGroup> BcGroupPS = new List<PointSourceBcGroup>();
        public List<WithdrawalReturnBcGroup> BcGroupWR = new List<WithdrawalReturnBcGroup>();
        public List<StructureBcGroup> BcGroupStruct = new List<StructureBcGroup>();
        public List<JetPlumeBcGroup> BcGroupJet = new List<JetPlumeBcGroup>();
        private int j2 = 0;

        /// <summary>
        /// Horizontal rule closing each Save and Run entry in the change log.
        /// </summary>
        private const string ChangeLogRule = "<hr/>";

        /// <summary>
        /// Line break used between the parts of an entry header and placed before each Save As
        /// entry.
        /// </summary>
        private const string ChangeLogFolderGap = "<br/>";

        public static string ApplicationName()
        {
            // GetEntryAssembly may return null; the null-conditional chain then yields null, the
            // comparison fails and the ProductName branch is taken.
            string assmName = Assembly.GetEntryAssembly()?.GetName().Name;

            // One specific entry-assembly name maps to a fixed short application name; any other
            // host reports the Windows Forms product name.
            return (assmName == "EFDC+Explorer") ? "EEMS" : Application.ProductName;
        }

        /// <summary>
        /// Heavier separator closing Save As entries: a paragraph with a 10-pixel margin holding
        /// 100 asterisks, distinct from the plain rule used for Save and Run entries.
        /// </summary>
        private static readonly string ChangeLogFolderRule =
            $"<p style=\"margin:10px 0\">{new string('*', 100)}</p>";

		/// <summary>
		/// Read_INI_Default works without a model; the settings readers and writers need the
		/// constructor that takes a Model.
		/// </summary>
		public EE_Config()
		{
            PriorProjects = new List<string>();
		}

		/// <summary>
		/// Binds all model-dependent reading and writing to this instance; later calls change the
		/// model's objects in place rather than returning copies.
		/// </summary>
		public EE_Config (Model model)
		{
            PriorProjects = new List<string>();
            m_model = model;
		}
          
		#region EE.DS

		/// <summary>
		/// Reads the recent-project list; nothing is read when the file does not exist or no model
		/// is bound.
		/// </summary>
		public void ReadEE_INI(string strFileName)
		{
			if (!File.Exists(strFileName) || m_model == null)
			{
				return;
			}
			string Section = "PriorProjects";
			Read_INI_Default(strFileName, Section);
		}

        /// <summary>
        /// Reads the history size from the given section, but reads the entries themselves from the
        /// PriorProjects section under the keys Proj1, Proj2 and so on, up to MaxProjects.
        /// </summary>
        public void Read_INI_Default(string strFileName, string Section)
        {
            using (IniFile fi = new IniFile(strFileName))
            {
                MaxProjects = fi.ReadInteger(Section, "MaxHistory", 30);
                // Clamps the count: a stored 0 or negative becomes 3, and anything above 29
                // becomes 29. A missing key therefore gives the default of 30, which is clamped to
                // 29 slots.
                if (MaxProjects < 1)
                {
                    MaxProjects = 3;
                }
                else if (MaxProjects > 29)
                {
                    MaxProjects = 29;
                }

                string key = "";
                string keyValue = "";
                // Starts at -1 so that after the loop it equals the index of the last entry added.
                nPrior = -1;
                for (int i = 0; i < MaxProjects; i++)
                {
                    key = "Proj" + (i + 1).ToString();
                    keyValue = fi.ReadString("PriorProjects", key, "");
                    // Values of two characters or fewer are treated as empty slots and skipped;
                    // this includes the empty default returned for a missing key. Gaps do not stop
                    // the scan, so Proj1 and Proj3 both load when Proj2 is empty.
                    if (keyValue.Length > 2)
                    {
                        nPrior++;
                        PriorProjects.Add(keyValue);
                    }
                }
            }
        }

		/// <summary>
		/// The harmonics information saved in the setting file: EE.DS.
		/// when the setting file is from the model, the name is empty.
		/// Here is to read them from EE.DS and then match with the harmonics in the master file.
		/// </summary>
		/// <param name="fi"></param>
		public void Read_EE_HarmonicInfoSetting(IniFile fi)
		{
            // When the master input data already carries any harmonic series labels, the harmonic
            // names come from there and this settings file is not consulted.
            List<string> labels = m_model?.JsonInputData?.boundary_conditions?.openbc?.HarmonicSeries?.SeriesLabels;
            if (labels != null && labels.Count > 0)
            {
                // All the harmonic information is saved in master file: HarmonicSeries.json,
                // No harmonic information then read from EE.DS for back-compatible.
                //
                return;
            }

			if (m_model.HARSER == null)
			{
				return;
			}

			// Each harmonic looks up the section TIDE_<ID>, the naming WriteEEHarmonics writes,
			// and takes its Desc key; a missing section yields an empty name, which replaces any
			// existing name.
			foreach (HarmonicDataSeries har in m_model.HARSER)
			{
				string key = har.ID.ToString();
				string strIniHar = string.Format("TIDE_{0}", key);
				string name = fi.ReadString(strIniHar, "Desc", "");
				har.Name = name;
			}
		}

		/// <summary>
		/// Writes one TIDE_&lt;ID&gt; section per harmonic, with the harmonic name as Desc,
		/// followed by a blank line; nothing is written when the harmonic list is null.
		/// </summary>
		public void WriteEEHarmonics(StreamWriter fo)
		{
			if (m_model.HARSER == null)
			{
				return;
			}

			foreach (HarmonicDataSeries har in m_model.HARSER)
			{
				fo.WriteLine("[TIDE_{0}]", har.ID);
				fo.WriteLine("Desc=" + har.Name);
				fo.WriteLine();
			}
		}

        /// <summary>
        /// IniFile counterpart of the stream writer, storing the same TIDE_&lt;ID&gt; and Desc
        /// pairs.
        /// </summary>
        public void WriteEEHarmonics(IniFile fi)
        {
            foreach (HarmonicDataSeries har in m_model.HARSER)
            {
                string head = string.Format("TIDE_{0}", har.ID);
                fi.WriteString(head, "Desc", har.Name);
            }            
        }

        /// <summary>
        /// Writes the SEDZLJ section and then one SEDFLUME_n section per core, with n counting from
        /// 1 in list order. Read_EEBedCores reads them back by the same position, so the order of
        /// the cores must stay the same between save and load.
        /// </summary>
        public void WriteEEBedCores(StreamWriter fo)
        {
            if (m_model.IsSedimentOn && m_model.SedimentModule.IsSedZLJ)
            {
                int i = 1;
                var sedzlj = m_model.SedimentModule.SedZLJ;
                fo.WriteLine("[SEDZLJ]");
                fo.WriteLine("DefaultCore= {0}", sedzlj.SNL_DefaultCore);
                fo.WriteLine("CoreICFile= {0}", sedzlj.SNL_CoreICFile);
                fo.WriteLine("CoreAssignment= {0}", sedzlj.SNL_CoreAssignment);
                // A null core list is replaced by an empty one, so only the SEDZLJ header section
                // is written.
                foreach (var core in m_model.SedimentModule.SedZLJ.ControlData.Cores ?? new Common.Observables.ObservableList<EVRALIX.Data.InputDataModels.Sediment.SedzljCore>())
                {
                    fo.WriteLine("[SEDFLUME_{0}]", i);
                    fo.WriteLine("ID={0}", core.ID);
                    fo.WriteLine("X={0}", core.X);
                    fo.WriteLine("Y={0}", core.Y);
                    fo.WriteLine("Z={0}", core.Z);
                    ++i;
                }
            }
        }

        /// <summary>
        /// Reads NumberGWClasses and the Class_n_ID and Class_n_Desc pairs that WriteEEGWSeePage
        /// writes; n starts at 1 and maps to list index n-1.
        /// </summary>
        public void Read_GWSeePage(IniFile fi)
        {
            //EE.DS information
            String Section = "Seepage";
            
            List<GWSeepage> classes = m_model.GroundwaterModule.Classes;
            // The loop count comes from the file, not from the module's list; a missing key gives
            // 0, and then no class is read.
            int nClasses = fi.ReadInteger(Section, "NumberGWClasses", 0);
            if (classes == null || classes.Count == 0)
            {
                classes = new List<GWSeepage>();
                for (int i = 0; i < nClasses; i++)
                {
                    classes.Add(new GWSeepage(i));
                }

            }
            for (int i = 0; i < nClasses; i++)
            {
                String key;
                // A missing ID or Desc key gives an empty string, which replaces the class's
                // current value.
                key = String.Format("Class_{0}_ID", i+1);
                classes[i].Name = fi.ReadString(Section, key, "");
                key = String.Format("Class_{0}_Desc", i+1);
                classes[i].Desc = fi.ReadString(Section, key, "");
            }
        }

        /// <summary>
        /// Writes the class count and per-class keys numbered from 1. With isWriteName false only
        /// descriptions are written, so a later Read_GWSeePage sets the class names to empty
        /// strings.
        /// </summary>
        public void WriteEEGWSeePage(StreamWriter fo, string Section, bool isWriteName = true)
        {
            fo.WriteLine("[{0}]", Section);

            List<GWSeepage> lst = m_model.GroundwaterModule.Classes;
            fo.WriteLine("NumberGWClasses={0}", lst.Count);

            for (int i = 0; i < lst.Count; i++)
            {
                if (isWriteName)
                {
                    fo.WriteLine("Class_{0}_ID={1}", i + 1, lst[i].Name);
                }
                fo.WriteLine("Class_{0}_Desc={1}", i + 1, lst[i].Desc);
            }
        }
        
        /// <summary>
        /// Reads back what WriteEEBedCores writes, and only when sediment and the SEDZLJ option are
        /// both on. Core IDs are not read; each core is matched to a SEDFLUME_n section purely by
        /// its position in the list.
        /// </summary>
        public void Read_EEBedCores(IniFile fi)
        {
            if (m_model.IsSedimentOn && m_model.SedimentModule.IsSedZLJ)
            {
                //EE.DS information
                int i = 0;
                string Section = string.Format("SEDZLJ", i);
                var sedzlj = m_model.SedimentModule.SedZLJ;
                sedzlj.SNL_DefaultCore = fi.ReadInteger(Section, "DefaultCore", 0);
                // An out-of-range default core falls back to 1. With INCORE 5, a stored 7 becomes
                // 1 and a stored 0 becomes 1. With INCORE 0 a stored 7 is kept, because the upper
                // check only applies when INCORE is positive.
                sedzlj.SNL_DefaultCore = sedzlj.SNL_DefaultCore < 1 || (sedzlj.SNL_DefaultCore > sedzlj.INCORE && sedzlj.INCORE > 0) ? 1: sedzlj.SNL_DefaultCore;
                sedzlj.SNL_CoreICFile = fi.ReadString(Section, "CoreICFile", "");
                sedzlj.SNL_CoreAssignment = fi.ReadInteger(Section, "CoreAssignment", 0);
                // Moves the counter to 1 so the first core reads SEDFLUME_1, matching the writer's
                // numbering.
                ++i;

                foreach (var core in m_model.SedimentModule.SedZLJ.ControlData.Cores ?? new Common.Observables.ObservableList<EVRALIX.Data.InputDataModels.Sediment.SedzljCore>())
                {
                    Section = string.Format("SEDFLUME_{0}", i);
                    core.X = fi.ReadDouble(Section, "X", 0);
                    core.Y = fi.ReadDouble(Section, "Y", 0);
                    // The core's Z is a float, so the double read from the file is narrowed.
                    core.Z = (float)fi.ReadDouble(Section, "Z", 0);
                    ++i;
                }
            }
        }

		/// <summary>
		/// Writes the vegetation class count and Class_n_ID and Class_n_Desc keys numbered from 1;
		/// Read_EE_Vegetation reads them back by position. With isWriteName false the labels are
		/// omitted.
		/// </summary>
		public void WriteEEVegetation(StreamWriter fo, string Section, bool isWriteName=true)
		{
			fo.WriteLine("[{0}]", Section); // "Vegetation"

            HydrodynamicModule hydro = m_model.HydroModule;

            List<VegetationClass> lst = hydro.ControlData.Vegetation.Classes;

            fo.WriteLine("NumberVegClasses={0}", lst.Count);

            for (int i = 0; i < lst.Count; i++)
            {
                if (isWriteName)
                {
                    fo.WriteLine("Class_{0}_ID={1}", i + 1, lst[i].Label);
                }
                fo.WriteLine("Class_{0}_Desc={1}", i + 1, lst[i].Desc);
            }
		}

        /// <summary>
        /// Writes the two habitat settings file paths and skips either key when it is empty;
        /// Read_EE_Habitat then reads a skipped key as an empty string.
        /// </summary>
        public void WriteEEHabitat(StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section);

            HabitatModule habitat = m_model.HabitatModule;

            // Only non-empty paths are written.
            if (!string.IsNullOrEmpty(habitat.HSCSettings))
            {
                fo.WriteLine("HSCSettings={0}", habitat.HSCSettings);
            }
            if (!string.IsNullOrEmpty(habitat.HCLSettings))
            {
                fo.WriteLine("HCLSettings={0}", habitat.HCLSettings);
            }
        }

        /// <summary>
        /// In the version of EE, the precition is read from setting file.
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        public void Read_EE_Precision(IniFile fi, string Section)
        {
            //re-set the accuracy setting.
            //it may needs to be save some where other than the model file. after reset the production version.
            Settings.HeightPrec = fi.ReadInteger(Section, "BotElev", 3);
            // BotElev, XYLoc and Time are the keys WriteEEPrecition writes; when the Precision
            // section lacks them, precision falls back to 3, 3 and 4 digits.
            Settings.LengthPrec = fi.ReadInteger(Section, "XYLoc", 3);
            Settings.TimePrec = fi.ReadInteger(Section, "Time", 4);
        }

        /// <summary>
        /// ReadFromFile runs this after Read_EE_Precision. The format keys here default to the
        /// current settings, so a present key overrides the value just read from Precision and an
        /// absent key keeps it.
        /// </summary>
        public void Read_EE_Setting(IniFile fi, string Section)
		{
			//re-set the accuracy setting.
			//it may needs to be save some where other than the model file. after reset the production version.
			Settings.ValueLength = fi.ReadInteger(Section, "WriteValuesLen", 8);
			// Because the default is the current value, a missing TimeFormat key leaves the time
			// precision exactly as the Precision section set it.
			Settings.TimePrec = fi.ReadInteger(Section, "TimeFormat", Settings.TimePrec);
			Settings.HeightPrec = fi.ReadInteger(Section, "HeightFormat", Settings.HeightPrec);
			Settings.LengthPrec = fi.ReadInteger(Section, "LengthFormat", Settings.LengthPrec);
			// Sediment diameters and the sediment module's own keys are read only when sediment is
			// on.
			if (m_model.IsSedimentOn)
			{
				//EE.DS
				Dictionary<string, string> dDPS = fi.ReadSection("Sediments");
				// Reads the keys Dia_1 to Dia_NSED from the Sediments section. Index i goes
				// straight into the class list, so NSED must not exceed the number of sediment
				// classes.
				for (int i = 0; i < m_model.NSED; i++)
				{
					string key = "Dia_" + (i + 1).ToString();
					if (dDPS.ContainsKey(key))
					{
						double kk = Parse.ParseDblSafe(dDPS[key], 0);
						// A diameter from the file applies only outside the SEDZLJ option and only
						// when the parsed value is nonzero; otherwise the class keeps its current
						// effective diameter.
						if (!m_model.SedimentModule.IsSedZLJ && kk != 0)
						{
							m_model.SedimentModule.Classes[i].EffectiveDiameter = kk;
						}
					}
				}

				//EE Master file: Sediment.json
				m_model.SedimentModule.ReadIniFile(fi, "Sediments");
			}
		}

		/// <summary>
		/// Fills the bound model from the settings file. The sections are read in this order:
		/// boundaries, series, general, precision, setting, vegetation, habitat, harmonics, bed
		/// cores, seepage, drifters and bed initial conditions. Station coordinates are then
		/// completed, and the optional wave settings are read.
		/// </summary>
		public void ReadFromFile(string strFileName)
		{
			if (m_model == null)
			{
				return;
			}

			// When the given file is missing, a settings file with a fixed name in the model work
			// path is used instead.
			if (!File.Exists(strFileName))
			{
				strFileName = Path.Combine(m_model.WorkPath, "EFDC.DS"); 
			}

            using (IniFile fi = new IniFile(strFileName))
            {
                // Read_EE_Boundarys returns at once when the project settings version is 13 or
                // later, so boundary groups are only read from this file for older projects.
                Read_EE_Boundarys(fi, "General");
                Read_EE_Series(fi);
                Read_EE_General(fi, "General");
                // Precision must be read before Setting, because the Setting format keys default
                // to the precision values read here.
                Read_EE_Precision(fi, "Precision");
                Read_EE_Setting(fi, "Setting");
                Read_EE_Vegetation(fi, "Vegetation");
                Read_EE_Habitat(fi, "Habitat");
                Read_EE_HarmonicInfoSetting(fi);
                Read_EEBedCores(fi);
                Read_GWSeePage(fi);
                Read_EE_DrifterGroup(fi);
                
                Read_EE_SedimentBedIC(fi, "SedimentBedIC");
            }
            // Runs after all sections have been read and the settings file has been disposed.
            m_model.CompleteStationCoordinates();

            //read SWAN data
            string fileSwan = Path.Combine(m_model.WorkPath, "SWAN.EE");
            // Wave model settings live in a separate optional file in the work path; that file is
            // read only when it exists and a wave module is present.
            if (File.Exists(fileSwan))
            {
                using (IniFile fi = new IniFile(fileSwan))
                {
                    if (m_model.WaveModule != null)
                    {
                        m_model.WaveModule.SwanModel.ReadSettingsSWAN(fi);
                    }
                }
            }
		}

        /// <summary>
        /// Get the boundary cell from spedified boundary type and properties. 
        /// </summary>
        /// <param name="model"></param>
        /// <param name="bcType"></param>
        /// <param name="dic">Properties saved in EE setting file regardless their boundary types.</param>
        /// <param name="id">A boundary may have more than one cells, and the cell index starts from 1.</param>
        /// <returns></returns>
        private BoundaryCell getBoundaryCell(Model model, BoundaryType bcType, Dictionary<string, string> dic, int id)
        {
            // Returns null when the dictionary has no Cell_<id> key; callers number the cells from
            // 1.
            if (!dic.ContainsKey("Cell_" + id.ToString()))
                return null;

            string strVal = dic["Cell_" + id.ToString()];
            // Splits on any run of spaces or commas, so "10, 20" and "10 20" both give two tokens;
            // trimming first prevents an empty leading token.
            string[] s2 = Regex.Split(strVal.Trim(), @"[\s,]+");

            switch (bcType)
            {
                #region Level Boundary
                case BoundaryType.LEV:
                    if (s2.Length > 1)
                    {
                        int I, J;
                        int.TryParse(s2[0], out I);
                        int.TryParse(s2[1], out J);
                        BcLevelCell cell = new BcLevelCell(m_model);
                        cell.SetCellIndices(m_model, I, J);
                        return cell;
                    }
                    break;
                #endregion
                #region Flow Boundary
                case BoundaryType.PTSRC:
                    if(s2.Length>1)
                    {
                        int I, J;
                        BcPtSrcCell cell = new BcPtSrcCell(m_model);
                        int.TryParse(s2[0], out I);
                        int.TryParse(s2[1], out J);
                        cell.SetCellIndices(m_model, I, J);
                        return cell;
                    }
                    break;
                #endregion
                #region Withdraw-Return Boundary
                case BoundaryType.WITHDRAW_RETURN:
                    // Withdrawal-return pairs need six tokens: upstream I, J and layer, then
                    // downstream I, J and layer. The layers use int.Parse, so a non-numeric layer
                    // throws a FormatException instead of becoming 0.
                    if (s2.Length > 5)
                    {
                        int I, J;
                        int k, l;
                        BcWRPair cell = new BcWRPair(m_model);
                        int.TryParse(s2[0], out I);
                        int.TryParse(s2[1], out J);
                        ((LayeredBoundaryCell)cell.Options.Withdrawal).Layer = int.Parse(s2[2]);

                        int.TryParse(s2[3], out k);
                        int.TryParse(s2[4], out l);
                        ((LayeredBoundaryCell)cell.Options.Return).Layer = int.Parse(s2[5]);

                        cell.SetUpstreamCellIndices(I, J);
                        cell.SetDownstreamCellIndices(k, l);
                        return cell;
                    }
                    break;
                #endregion
                #region Structure Boundary
                case BoundaryType.STRUCTURE:
                    if (s2.Length > 3)
                    {
                        int I, J,k,l;
                        BcStructCell cell = new BcStructCell(m_model);
                        int.TryParse(s2[0], out I);
                        int.TryParse(s2[1], out J);
                        int.TryParse(s2[2], out k);
                        int.TryParse(s2[3], out l);
                        cell.SetUpstreamCellIndices(I, J);
                        cell.SetDownstreamCellIndices(k, l);

                        return cell;
                    }
                    break;
                #endregion
                #region Jet Plume Boundary
                case BoundaryType.JET_PLUME:
                    if (s2.Length > 1)
                    {
                        int I, J;
                        BcJetPlumeCell cell = new BcJetPlumeCell(m_model);
                        int.TryParse(s2[0], out I);
                        int.TryParse(s2[1], out J);
                        cell.SetUpstreamCellIndices(I, J);
                        return cell;
                    }
                    break;
                #endregion
                default:
                    break;
            }
            // Reached when a type has too few tokens, or when it is not one of the five handled
            // types.
            return null;
        }

        /// <summary>
        /// For each stored cell, asks the repository for the structure group named by the ID key.
        /// The group number k, the type and the parsed cell are passed along. The group then reads
        /// its QMult settings from the same key dictionary, and each of its cells is linked back to
        /// it.
        /// </summary>
        private void Read_EE_BC_Struct(IniFile fi, Dictionary<string, string> dic, int bcType, int k, int ncells)
        {
            string[] strArr = null;
            for (int l = 0; l < ncells; l++)
            {
                var bcGroup = m_model.BoundaryConditionRepository.FindBcGroupByName(m_model.BoundaryConditionRepository.BcGroupStruct,
                    dic["ID"], k,  bcType, getBoundaryCell(m_model, (BoundaryType)bcType, dic, l + 1));
                if (bcGroup != null && bcGroup != null)
                {
                    StructureBcGroup bc = bcGroup;
                    {
                        bc.Read_EE_QMult_BC(dic);

                        for (int cellIx = 0; cellIx < bc.Cells.Count; cellIx++)
                        {
                            BcStructCell cell = bc.Cells[cellIx];
                            if (cell != null)
                            {
                                GetKeyValue(dic, string.Format("Cell_{0}", cellIx + 1), ref strArr);
                                // Gives every cell a back-reference to its owning group; this loop
                                // runs once per stored cell, so the same cells are linked again on
                                // each pass.
                                cell.Group = bc;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same steps as Read_EE_BC_Struct for jet-plume groups, with an added check on
        /// the forcing value.
        /// </summary>
        private void Read_EE_BC_JetPlume(IniFile fi, Dictionary<string, string> dic, int bcType, int k, int ncells)
        {
            String[] strArr =null;
            for (int l = 0; l < ncells; l++)
            {
                var bcGroup = m_model.BoundaryConditionRepository.FindBcGroupByName(m_model.BoundaryConditionRepository.BcGroupJet,
                    dic["ID"], k, bcType, getBoundaryCell(m_model, (BoundaryType)bcType, dic, l + 1));
                if (bcGroup != null && bcGroup != null)
                {
                    JetPlumeBcGroup bc = bcGroup;
                    {
                        bc.Read_EE_QMult_BC(dic);

                        // A group whose forcing is not 1 needs a flow series. When the model has
                        // no flow series, or the group's PrimaryId is below 1, the forcing is
                        // reset to 1. For example, PrimaryId 0 gives 0 - 1 < 0, so the forcing
                        // becomes 1.
                        if (bc.iForcing != 1)
                        {
                            if (m_model.QSER.Count <= 0 || bc.PrimaryId - 1 < 0)
                            {
                                bc.iForcing = 1;
                            }
                        }

                        for (int cellIx = 0; cellIx < bc.Cells.Count; cellIx++)
                        {
                            BcJetPlumeCell cell = bc.Cells[cellIx];
                            if (cell != null)
                            {
                                GetKeyValue(dic, string.Format("Cell_{0}", cellIx + 1), ref strArr);
                                cell.Group = bc;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For withdrawal-return groups, after the group lookup, each pair rereads its withdrawal
        /// and return layers from its Cell_n tokens and its flow series id from SeriesQ_n.
        /// </summary>
        private void Read_EE_BC_WR(IniFile fi, Dictionary<string, string> dic, int bcType, int k, int ncells)
        {
            String[] strArr = null;
            int seriesq = 0;
            for (int l = 0; l < ncells; l++)
            {
                var bcGroup = m_model.BoundaryConditionRepository.FindBcGroupByName(m_model.BoundaryConditionRepository.BcGroupWR,
                    dic["ID"],k, bcType, getBoundaryCell(m_model, (BoundaryType)bcType, dic, l + 1));
                if (bcGroup != null && bcGroup != null)
                {
                    WithdrawalReturnBcGroup bc = bcGroup;
                    {
                        bc.Read_EE_QMult_BC(dic);
                        for (int cellIx = 0; cellIx < bc.Cells.Count; cellIx++)
                        {
                            BcWRPair cell = bc.Cells[cellIx];
                            if (cell != null)
                            {
                                GetKeyValue(dic, string.Format("Cell_{0}", cellIx + 1), ref strArr);
                                // strArr stays null until a Cell_n key has been found, and the
                                // length check protects the layer indices 2 and 5.
                                if (strArr != null)
                                {
                                    if (strArr.Length > 5)
                                    {
                                        ((LayeredBoundaryCell)cell.Options.Withdrawal).Layer = int.Parse(strArr[2]);
                                        ((LayeredBoundaryCell)cell.Options.Return).Layer = int.Parse(strArr[5]);
                                    }
                                }
                                // seriesq is declared outside the loops, so when a pair has no
                                // SeriesQ_n key it receives the value last read for an earlier
                                // pair, or 0 when none has been read.
                                GetKeyValue(dic, string.Format("SeriesQ_{0}", cellIx + 1), ref seriesq);

                                cell.Options.FlowSeriesId = seriesq;
                                // The constant flow is set to zero whenever the series id is
                                // assigned.
                                cell.Options.ConstantFlow = 0.0f;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Point-source groups are matched by name against every group in the repository; for a
        /// matching group only iForcing is read and checked.
        /// </summary>
        private void Read_EE_BC_Flow(IniFile fi, Dictionary<string, string> dic, int bcType, int k, int ncells)
        {
            BoundaryCell BC;
            for (int n = 0; n < ncells; n++)
            {
                BC = getBoundaryCell(m_model, (BoundaryType)bcType, dic, n + 1);
                foreach (PointSourceBcGroup bcGroup0 in m_model.BoundaryConditionRepository.BcGroupPointSource)
                {
                    if (bcGroup0 != null && bcGroup0.Options.Name.Equals(dic["ID"]))
                    {
                        // GetKeyValue leaves iForcing untouched when the key is absent, and sets
                        // it to 0 when the text does not parse as an integer.
                        GetKeyValue(dic, "iForcing", ref bcGroup0.iForcing);
                        if (bcGroup0.iForcing != 1)
                        {
                            // Uses the same rule as for jet plumes: a forcing other than 1 becomes
                            // 1 when there is no flow series or PrimaryId is below 1.
                            if (m_model.QSER.Count <= 0 || bcGroup0.PrimaryId - 1 < 0)
                            {
                                bcGroup0.iForcing = 1;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// For each stored cell that parses as a level cell, the group is found by name and renamed
        /// to the stored ID. Its QMult settings and forcing are then checked, and the salinity
        /// series index and water-quality concentrations are read into the group's options.
        /// </summary>
        private void Read_EE_BC_Open(IniFile fi, Dictionary<string, string> dic, int bcType, int k, int ncells)
        {
            for (int n = 0; n < ncells; n++)
            {
                BoundaryCell BC = getBoundaryCell(m_model, (BoundaryType)bcType, dic, n + 1);
                if (BC != null)
                {
                    // bcType is LEV on this path, so any non-null cell from getBoundaryCell is a
                    // BcLevelCell.
                    BcLevelCell bllCell = BC as BcLevelCell;
                    if (bllCell != null)
                    {
                        // The cell's Type is set before the lookup, which receives it.
                        BC.Type = (BoundaryType)bcType;

                        OpenBcGroup bcGroup = m_model.BoundaryConditionRepository.FindBcGroupByName(
                            m_model.BoundaryConditionRepository.BcGroupLevel,
                            dic["ID"], k, bcType, bllCell);
                        if (bcGroup != null && bcGroup != null)
                        {
                            OpenBcGroup bc = bcGroup;
                            // The group takes the stored ID as its name when the ID is non-empty
                            // and differs from the current name.
                            if (!string.IsNullOrEmpty(dic["ID"]) && bc.Options.Name != dic["ID"])
                                bc.Options.Name = dic["ID"];
                            {
                                bc.Read_EE_QMult_BC(dic);
                                // Level groups fall back to forcing 1 when there is no series in
                                // PSER, the list of water surface elevation series, or when
                                // PrimaryId is below 1.
                                if (bc.iForcing != 1)
                                {
                                    if (m_model.PSER.Count <= 0 || bc.PrimaryId - 1 < 0)
                                    {
                                        bc.iForcing = 1;
                                    }
                                }

                                // The keys read inside this loop are group-level, so every cell of
                                // the group repeats the same reads into the same options.
                                foreach (var cell in bc.Cells)
                                {
                                    if (cell != null)
                                    {
                                        int iser = 0;
                                        // The salinity series index comes from the key
                                        // CSeries_<Salinity+1>; a missing key leaves it 0.
                                        GetKeyValue(dic, string.Format("CSeries_{0}", ((int)SeriesKey.Salinity+1)), ref iser);

                                        bc.Options.SeriesIndices[SeriesKey.Salinity] = (iser);
                                        //Concentration values are not set if the boundary doesn't have eutrophication. 
                                        if (m_model.IsWaterQualityOn)
                                        {
                                            // Projects older than the version constant numbered
                                            // the concentration keys after a computed offset.
                                            // Newer projects use a fixed number, followed by a 0
                                            // or 1 position and the variable index.
                                            if (m_model.ProjVersion < Versions.V20180101)
                                            {
                                                // The offset is 4 plus the chemical fate class count
                                                // plus NSXD. With 2 classes and NSXD 1 it is 7, so
                                                // variable 0 reads Conc_8_0 and Conc_8_1.
                                                int iStInd = 4 + m_model.ChemFate.ClassCount + m_model.NSXD;
                                                for (int nn = 0; nn < m_model.WQModule.NWQV; nn++)
                                                {
                                                    for (int mz = 0; mz < 2; mz++)
                                                    {
                                                        float kIzw = 0.0f;
                                                        GetKeyValue(dic, string.Format("Conc_{0}_{1}", nn + iStInd + 1, mz), ref kIzw);

                                                        // mz 0 fills the constant concentration and mz 1 the
                                                        // bottom concentration of the same variable; a
                                                        // missing key writes 0, because kIzw starts at 0.
                                                        if (mz == 0)
                                                        {
                                                            bc.Options.ConstantConcentration.Eutrophication[nn] = (kIzw);
                                                        }
                                                        else
                                                        {
                                                            bc.Options.BottomConcentration.Eutrophication[nn] = (kIzw);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                for (int nn = 0; nn < m_model.WQModule.NWQV; nn++)
                                                {
                                                    for (int mz = 0; mz < 2; mz++)
                                                    {
                                                        float kIzw = 0.0f;
                                                        // The key is Conc_<S>_<mz>_<nn>, where S is the sum
                                                        // of the two enum values plus 1, so only mz and nn
                                                        // vary from one key to the next.
                                                        GetKeyValue(dic, string.Format("Conc_{0}_{1}_{2}", ((int)SeriesKey.Eutrophication + (int)WQVariable.BOD_C_Slow) + 1, mz, nn), ref kIzw);

                                                        if (mz == 0)
                                                        {
                                                            bc.Options.ConstantConcentration.Eutrophication[nn] = (kIzw);
                                                        }
                                                        else
                                                        {
                                                            bc.Options.BottomConcentration.Eutrophication[nn] = (kIzw);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Reads boundary groups only for settings versions below 13. The sections read run from
        /// BCGroup_1 to BCGroup_N, where N is the total group count across the repository's five
        /// lists, and each section is routed by its stored BCType.
        /// </summary>
        private void Read_EE_Boundarys(IniFile fi, string Section)
        {
            if (m_model.ProjEEVer >= 13.0f)
            {
                return;
            }

            if (m_model.IsWaterQualityOn)
            {
                WqBoundaryMethods.Get_WQ_OpenBCs(m_model);
            }
            Dictionary<string, string> dic;
            int ncells = 0;
            int bcType = 0;
            // Sections are numbered across all five lists together, matching the running number in
            // Write_EE_Boundaries; three level groups and two point sources give BCGroup_1 to
            // BCGroup_5.
            int nBCG = m_model.BoundaryConditionRepository.BcGroupPointSource.Count + m_model.BoundaryConditionRepository.BcGroupJet.Count
                + m_model.BoundaryConditionRepository.BcGroupLevel.Count + m_model.BoundaryConditionRepository.BcGroupStruct.Count + m_model.BoundaryConditionRepository.BcGroupWR.Count;

            for (int k = 1; k <= nBCG; k++)
            {
                dic = fi.ReadSection("BCGroup_" + k.ToString());

                // A section needs more than one key, and it must contain BCType and nCells, and ID
                // for the type readers, because the dictionary indexer throws KeyNotFoundException
                // for a missing key.
                if (dic != null && dic.Count > 1)
                {
                    // An unparsable BCType or nCells becomes 0; TryParse overwrites both variables
                    // on every pass, so no value carries over between sections.
                    int.TryParse(dic["BCType"], out bcType);
                    int.TryParse(dic["nCells"], out ncells);
                    
                    // The order of the sections does not matter here, because each section is
                    // routed by its stored type rather than its position.
                    switch ((BoundaryType)bcType)
                    {
                        case BoundaryType.LEV:
                            {
                                Read_EE_BC_Open(fi, dic, bcType, k, ncells);
                                break;
                            }
                        case BoundaryType.PTSRC:
                            {
                                Read_EE_BC_Flow(fi, dic, bcType, k, ncells);
                                break;
                            }
                        case BoundaryType.WITHDRAW_RETURN:
                            {
                                Read_EE_BC_WR(fi, dic, bcType, k, ncells);
                                break;
                            }
                        case BoundaryType.STRUCTURE:
                            {
                                Read_EE_BC_Struct(fi, dic, bcType, k, ncells);
                                break;
                            }
                        case BoundaryType.JET_PLUME:
                            {
                                Read_EE_BC_JetPlume(fi, dic, bcType, k, ncells);
                                break;
                            }
                        default:
                            {
                                break;
                            }

                    }

                    //update id
                    if (dic.ContainsKey("ID") && !string.IsNullOrEmpty(dic["ID"]))
                    { 
                        // In the rename pass, the first stored cell is parsed as a level cell
                        // whatever the group's type; the level groups are then scanned in order.
                        BoundaryCell BC = getBoundaryCell(m_model, BoundaryType.LEV, dic, 1);
                        BcLevelCell bllCell = BC as BcLevelCell;
                        if (bllCell != null)
                        {
                            // The scan stops at the first group that already has the stored name.
                            // Otherwise, the first group whose FindBcGroupByName accepts the cell
                            // and name takes the stored ID as its name.
                            foreach(OpenBcGroup bcg in m_model.BoundaryConditionRepository.BcGroupLevel)
                            {
                                if(bcg.Options.Name == dic["ID"])
                                {
                                    break;
                                }
                                else if(bcg.FindBcGroupByName(bllCell, dic["ID"])!=null)
                                {
                                    bcg.Options.Name =dic["ID"];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            #region CleanUP
            //Set default complete
            if (m_model.ProjEEVer < 13)
            {
                // Once all groups are read, each level group gets its water-quality initialization
                // when water quality is on; the repository cleanup and group removal then run
                // once.
                foreach (OpenBcGroup bc in m_model.BoundaryConditionRepository.BcGroupLevel)
                {
                    if (m_model.IsWaterQualityOn)
                    {
                        WqBoundaryMethods.Initialize_WQBC_Open(m_model, bc);
                    }
                }
            }
            m_model.BoundaryConditionRepository.CleanUpBC();
            m_model.BoundaryConditionRepository.RemoveGroup();
            #endregion
        }

		/// <summary>
		/// Reads per-series settings from sections named by the prefix and the series' 1-based
		/// position, the scheme Write_EE_Series uses, so each series is matched to its section by
		/// list order.
		/// </summary>
		private void Read_EE_Series<T>(IniFile fi, List<T> SeriesList, string prefix) where T : EVRALIX.EFDC.BoundaryConditions.DataSeries
		{
			string Section = "";
			int i = 0;
			foreach (T dataSeries in SeriesList)
			{
                var timeSeries = dataSeries;
                // Non-MET series use prefix_n. MET series use prefix_0n while the index is below
                // 10 and prefixn after that: with prefix P, i = 0 gives P_01, i = 9 gives P_010
                // and i = 10 gives P11.
                if (timeSeries.Type != DataSeriesType.MET)
				{
					Section = prefix + "_" + (i + 1).ToString();
				}
				else
				{
					if (i < 10)
						Section = prefix + "_0" + (i + 1).ToString();
					else
					Section = prefix + (i + 1).ToString();
				}
				i++;

                // The Desc from the file fills the name only when the series has no name yet; an
                // existing name is kept.
                timeSeries.Name = (string.IsNullOrEmpty(timeSeries.Name) && fi.ReadString(Section, "Desc", "") != "")
                    ? fi.ReadString(Section, "Desc", "") : timeSeries.Name;
				Dictionary<string, string> dic = fi.ReadSection(Section);
				// When the section exists, the series parses it using the global time format and
				// precision; when it is absent, the series is flagged with UpdateFormat instead.
				if (dic.Count > 0)
				{					
					timeSeries.ReadIniFile(fi, Section, Settings.TimeFormat, Settings.TimePrec);
				}
                else
				{
					//not defined
					timeSeries.UpdateFormat = true;
				}
			}
		}

		/// <summary>
		/// Each series list has a fixed prefix, and these pairs must match WriteSeriesFormat; the
		/// water-quality list is read only when water quality is on.
		/// </summary>
		private void Read_EE_Series(IniFile fi)
		{
			Read_EE_Series<WSELDataSeries>(fi, m_model.PSER, "PSER");
			Read_EE_Series<EVRALIX.EFDC.BoundaryConditions.FlowDataSeries>(fi, m_model.QSER, "QSER");
            Read_EE_Series<WithdrawlReturnDataSeries>(fi, m_model.QWRSR, "QWRSER");
            Read_EE_Series<TransportDataSeries>(fi, m_model.SSER, "SALT");
			Read_EE_Series<TransportDataSeries>(fi, m_model.TSER, "TEMP");
			Read_EE_Series<ConcentrationDataSeries>(fi, m_model.TracerModule.DataSeries, "DSER");
			Read_EE_Series<ConcentrationDataSeries>(fi, m_model.SFLSR, "SFLSER");
			Read_EE_Series<ConcentrationDataSeries>(fi, m_model.TXSER, "TOX");
			Read_EE_Series<ConcentrationDataSeries>(fi, m_model.TXDRY, "TXDRY");
			Read_EE_Series<ConcentrationDataSeries>(fi, m_model.TXWET, "TXWET");
			Read_EE_Series<ConcentrationDataSeries>(fi, m_model.SDSER, "SED");
			Read_EE_Series<ConcentrationDataSeries>(fi, m_model.SNSER, "SND");
            Read_EE_Series<GroundwaterDataSeries>(fi, m_model.GWSER, "GWSER");
            Read_EE_Series<LookupTableDataSeries>(fi, m_model.FLOWTABLE, "FLOWTABLE");
			Read_EE_Series<AtmosphericDataSeries>(fi, m_model.AtmModule.ASER, "ASER");
            Read_EE_Series<WindDataSeries>(fi, m_model.WindModule.WSER, "WSER");
            Read_EE_Series<IceDataSeries>(fi, m_model.IceModule.ISER, "ISER");
            Read_EE_Series<ControlDataSeries>(fi, m_model.QCTLSER, "CTRL");

			if (m_model.IsWaterQualityOn)
			{
				Read_EE_Series<ConcentrationDataSeries>(fi, m_model.WQModule.CWQSR, "WQSer");
			}
		}

        /// <summary>
        /// Store the settings for vegetation classes. Notice: the values of factors f1-f5, N, D, and alpha for the classes are stored in EFDC.INP.
        /// </summary>
        /// <param name="fi">The ini file handler: </param>
        /// <param name="Section"> section</param>
        /// <param name="isReadName"> Class name: if isReadName is false, use the name from reference table; otherwise, use the name from the setting file which defined on model setup dialog</param>
        public void Read_EE_Vegetation(IniFile fi, string Section, bool isReadName=true)
        {
            // Reads vegetation class IDs and descriptions by 1-based position. An empty value
            // never overwrites, and with isReadName false the existing labels are kept whatever
            // the file holds.
            HydrodynamicModule hydro = m_model.HydroModule;
            List<VegetationClass> vegClasses = hydro.ControlData.Vegetation.Classes; 

            // Without a class list nothing is read.
            if (vegClasses == null)
                return;

            for (int i = 0; i < vegClasses.Count; i++)
            {
                VegetationClass veg = vegClasses[i] ;

                String key = string.Format("Class_{0}_ID", i + 1);
                String key2 = string.Format("Class_{0}_Desc", i + 1);
                string name = fi.ReadString(Section, key, "");
                string name2 = fi.ReadString(Section, key2, "");
                if (isReadName && name != "")
                {
                    veg.Label = name;
                }
                if (name2 != "")
                {
                    veg.Desc = name2;
                }
            }
        }

        /// <summary>
        /// Reads the General section that WriteGeneralHeader writes: the tracer count, the
        /// water-quality and wave module settings, the base date, the HMD subset file path and the
        /// run count.
        /// </summary>
        private void Read_EE_General(IniFile fi, string Section)
		{
			m_model.nTracers = fi.ReadInteger(Section, "nTracers", 0);
            if (m_model.IsWaterQualityOn)
            {
                m_model.WQModule.ReadIniFile(fi);
            }

            if (m_model.IsWaveOn)
            {
                m_model.WaveModule.ReadIniFile(fi);
            }

            //EE.DS: DateBase;
            string strBaseDate = fi.ReadString(Section, "DateBase", m_model.JsonInputData.RunControl.Timing.BaseDate.ToShortDateString());
            // The writer stores DateBase as yyyy-MM-dd, which is tried first with an exact
            // invariant parse. Any other form falls to DateTime.TryParse, including the default
            // (the current base date in the current culture's short date format). If that also
            // fails, the base date stays unchanged.
            try
            {
                // "2017-01-01"
                //2/14/2017
                m_model.JsonInputData.RunControl.Timing.BaseDate = DateTime.ParseExact(strBaseDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch
            {
                DateTime dtBase;
                if (DateTime.TryParse(strBaseDate, out dtBase))
                {
                    m_model.JsonInputData.RunControl.Timing.BaseDate = dtBase;
                }
            }

            // A missing HMDPath keeps the current path, while a missing RunCount resets the count
            // to 0.
            m_model.HydroModule.HMDSubSetFile = fi.ReadString(Section, "HMDPath", m_model.HydroModule.HMDSubSetFile);
            m_model.RunCount = fi.ReadInteger(Section, "RunCount", 0);
        }

        /// <summary>
        /// Read the settings of habitat module.  
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        private void Read_EE_Habitat(IniFile fi, string Section)
        {
            // An empty path clears the setting and skips loading; a non-empty one is loaded
            // immediately. The criteria path below follows the same rule.
            m_model.HabitatModule.HSCSettings = fi.ReadString(Section, "HSCSettings", "");
            if (!string.IsNullOrEmpty(m_model.HabitatModule.HSCSettings))
            {
                m_model.HabitatModule.ReadHabitatSFile(m_model.HabitatModule.HSCSettings);
            }
            
            m_model.HabitatModule.HCLSettings = fi.ReadString(Section, "HCLSettings", "");
            if (!string.IsNullOrEmpty(m_model.HabitatModule.HCLSettings))
            {
                m_model.HabitatModule.ReadCriteriaFile(m_model.HabitatModule.HCLSettings);
            }
        }

        /// <summary>
        /// Missing keys reset the bed values to one initial layer and zero minimum thicknesses;
        /// nothing is read when the model has no sediment bed object.
        /// </summary>
        private void Read_EE_SedimentBedIC(IniFile fi, string Section)
        {
            SedimentBed bedIC = m_model.SedimentBed;
            if (bedIC != null)
            {
                bedIC.NumberOfInitialLayer = fi.ReadInteger(Section, "NumberOfInitialLayer", 1);
                bedIC.MinSurfThickness = fi.ReadDouble(Section, "MinSurfThickness", 0);
                bedIC.MinThickness = fi.ReadDouble(Section, "MinThickness", 0);
            }
        }

		/// <summary>
		/// Convert the value of the key to an array of string values, strArr, when the key exists.
		/// </summary>
		/// <param name="dic"></param>
		/// <param name="key"></param>
		/// <param name="strArr"></param>
		private void GetKeyValue(Dictionary<string, string> dic, string key, ref String[] strArr)
		{
			// Splits the value the same way getBoundaryCell does; strArr is left as it was when
			// the key is missing.
			if (dic.ContainsKey(key))
			{
				string strVal = dic[key];
				strArr = Regex.Split(strVal.Trim(), @"[\s,]+");
			}
		}

		/// <summary>
		/// A missing key leaves value untouched; a present but unparsable value sets it to 0,
		/// because TryParse always writes its out argument.
		/// </summary>
		private void GetKeyValue(Dictionary<string, string> dic, string key, ref int value)
		{
			if (dic.ContainsKey(key))
			{
				string strVal = dic[key];
				int.TryParse(strVal, out value);
			}
		}

		/// <summary>
		/// Accepts "True" or "False" in any letter case; any other text sets value to false.
		/// </summary>
		private void GetKeyValue(Dictionary<string, string> dic, string key, ref bool value)
		{
			if (dic.ContainsKey(key))
			{
				string strVal = dic[key];
				bool.TryParse(strVal, out value);
			}
		}

		/// <summary>
		/// Parses with the current culture's number format; a failed parse sets value to 0.
		/// </summary>
		private void GetKeyValue(Dictionary<string, string> dic, string key, ref float value)
		{
			if (dic.ContainsKey(key))
			{
				string strVal = dic[key];
				float.TryParse(strVal, out value);
			}
		}

		#endregion

		/// <summary>
		/// For the default input format, writes boundary groups in a fixed order: level, point
		/// source, jet plume, structure, then withdrawal-return, with one running number shared by
		/// all. Weight maps for atmospheric, wind and ice series follow for every format.
		/// </summary>
		private void Write_EE_Boundaries(StreamWriter fo, InputFormat fileFormat=InputFormat.EEMS10)
		{
			int no = 1;

            if (fileFormat == InputFormat.EEMS10)
            {
                foreach (OpenBcGroup bc in m_model.BoundaryConditionRepository.BcGroupLevel)
                {
                    // no starts at 1, and each group's number is the BCGroup index that
                    // Read_EE_Boundarys later reads.
                    bc.Write_EE_Boundary_EE10(fo, no++, bc.Options.Name);
                }

                foreach (PointSourceBcGroup bc in m_model.BoundaryConditionRepository.BcGroupPointSource)
                {
                    bc.Write_EE_Boundary_EE10(fo, no++, bc.Options.Name);
                }

                foreach (JetPlumeBcGroup bc in m_model.BoundaryConditionRepository.BcGroupJet)
                {
                    bc.Write_EE_Boundary_EE10(fo, no++, bc.Options.Name);
                }

                foreach (StructureBcGroup bc in m_model.BoundaryConditionRepository.BcGroupStruct)
                {
                    bc.Write_EE_Boundary_EE10(fo, no++, bc.Options.Name);
                }

                foreach (WithdrawalReturnBcGroup bc in m_model.BoundaryConditionRepository.BcGroupWR)
                {
                    bc.Write_EE_Boundary_EE10(fo, no++, bc.Options.Name);
                }
            }
            // A weight map is written only when there is more than one series. It is built from
            // the grid, timing and series on first use, kept on the module, and saved with its
            // series prefix.
            if (m_model.AtmModule.NASER > 1)
			{
				if (m_model.AtmModule.AtmMap == null)
				{
                    m_model.AtmModule.AtmMap = new EFDC_Weight(m_model.Grid, m_model.Timing, m_model.AtmModule.NASER, m_model.AtmModule.ASER);
                }

                m_model.AtmModule.AtmMap.SaveToEFDC_EE(fo, m_model, m_model.AtmModule.ASER, "ASER_");
			}

            // The wind map follows the same rule as the atmospheric map.
            if (m_model.WindModule.NWSER > 1)
            {
                if (m_model.WindModule.WindMap == null)
                {
                    m_model.WindModule.WindMap = new EFDC_Weight(m_model.Grid, m_model.Timing, m_model.WindModule.NWSER, m_model.WindModule.WSER);
                }

                m_model.WindModule.WindMap.SaveToEFDC_EE(fo, m_model, m_model.WindModule.WSER, "WSER_");
            }

            // The ice map is keyed on the ice series count in the temperature module's control
            // data, not on the list length.
            if (m_model.TempModule.ControlData.Ice.NumberOfTimeSeries > 1)
            {
                if (m_model.IceModule.IceMap == null)
                {
                    m_model.IceModule.IceMap = new EFDC_Weight(m_model.Grid, m_model.Timing, m_model.TempModule.ControlData.Ice.NumberOfTimeSeries, m_model.IceModule.ISER);
                }
                m_model.IceModule.IceMap.SaveToEFDC_EE(fo, m_model, m_model.IceModule.ISER, "ISER_");
            }
		}

        /// <summary>
        /// IniFile counterpart that writes every group into the given section, numbered across the
        /// lists in the same order as the stream writer.
        /// </summary>
        private void Write_EE_Boundaries(IniFile fi, string Section)
        {
            int no = 1;

            foreach (OpenBcGroup bc in m_model.BoundaryConditionRepository.BcGroupLevel)
            {
                {
                    bc.Write_EE_Boundary(fi, bc.Options, Section, no++);
                }
            }

            foreach (PointSourceBcGroup bc in m_model.BoundaryConditionRepository.BcGroupPointSource)
            {
                {
                    bc.Write_EE_Boundary(fi, bc.Options, Section, no++);
                }
            }

            foreach (JetPlumeBcGroup bc in m_model.BoundaryConditionRepository.BcGroupJet)
            {
                {
                    bc.Write_EE_Boundary(fi, bc.Options, Section, no++);
                }
            }

            foreach (StructureBcGroup bc in m_model.BoundaryConditionRepository.BcGroupStruct)
            {
                {
                    bc.Write_EE_Boundary(fi, bc.Options, Section, no++);
                }
            }

            foreach (WithdrawalReturnBcGroup bc in m_model.BoundaryConditionRepository.BcGroupWR)
            {
                {
                    bc.Write_EE_Boundary(fi, bc.Options, Section, no++);
                }
            }

        }

        private void Write_WQ_Controls(IniFile fi, string Section)
        {
        }

        /// <summary>
        /// Writes BotElev, XYLoc and Time, the keys Read_EE_Precision reads back.
        /// </summary>
        public void WriteEEPrecition(StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section); // "Precition"
            fo.WriteLine("BotElev={0}", Settings.HeightPrec);
            fo.WriteLine("XYLoc={0}", Settings.LengthPrec);
            fo.WriteLine("Time={0}", Settings.TimePrec);
        }

        /// <summary>
        /// Section names follow the same prefix_n and prefix_0n rules as Read_EE_Series, so each
        /// series finds its own section on reload; a null list writes nothing.
        /// </summary>
        private void Write_EE_Series<T>(StreamWriter fo, List<T> SeriesList, string prefix) where T : EVRALIX.EFDC.BoundaryConditions.DataSeries
        {
            string Section = "";
            int i = 0;

            if(SeriesList ==null)
            {
                return;
            }

            foreach (T dataSeries in SeriesList)
            {
                var timeSeries = dataSeries;
                if (timeSeries.Type != DataSeriesType.MET)
                {
                    Section = prefix + "_" + (i + 1).ToString();
                }
                else
                {
                    if (i < 10)
                        Section = prefix + "_0" + (i + 1).ToString();
                    else
                        Section = prefix + (i + 1).ToString();
                }
                i++;

                // The section header comes first, and then the series writes its own keys beneath
                // it.
                fo.WriteLine("[{0}]", Section);
                timeSeries.WriteIniFile(fo);
            }
        }

        /// <summary>
        /// The list order and prefixes match Read_EE_Series.
        /// </summary>
        private void WriteSeriesFormat(StreamWriter fo)
        {
            Write_EE_Series<WSELDataSeries>(fo, m_model.PSER, "PSER");
            Write_EE_Series<FlowDataSeries>(fo, m_model.QSER, "QSER");
            Write_EE_Series<WithdrawlReturnDataSeries>(fo, m_model.QWRSR, "QWRSER");
            Write_EE_Series<TransportDataSeries>(fo, m_model.SSER, "SALT");
            Write_EE_Series<TransportDataSeries>(fo, m_model.TSER, "TEMP");
            Write_EE_Series<ConcentrationDataSeries>(fo, m_model.TracerModule.DataSeries, "DSER");
            Write_EE_Series<ConcentrationDataSeries>(fo, m_model.SFLSR, "SFLSER");
            Write_EE_Series<ConcentrationDataSeries>(fo, m_model.TXSER, "TOX");
            Write_EE_Series<ConcentrationDataSeries>(fo, m_model.TXDRY, "TXDRY");
            Write_EE_Series<ConcentrationDataSeries>(fo, m_model.TXWET, "TXWET");
            Write_EE_Series<ConcentrationDataSeries>(fo, m_model.SDSER, "SED");
            Write_EE_Series<ConcentrationDataSeries>(fo, m_model.SNSER, "SND");
            Write_EE_Series<GroundwaterDataSeries>(fo, m_model.GWSER, "GWSER");
            Write_EE_Series<LookupTableDataSeries>(fo, m_model.FLOWTABLE, "FLOWTABLE");
            Write_EE_Series<AtmosphericDataSeries>(fo, m_model.AtmModule.ASER, "ASER");
            Write_EE_Series<WindDataSeries>(fo, m_model.WindModule.WSER, "WSER");
            Write_EE_Series<IceDataSeries>(fo, m_model.IceModule.ISER, "ISER");
            Write_EE_Series<ControlDataSeries>(fo, m_model.QCTLSER, "CTRL");

            if (m_model.IsWaterQualityOn)
            {
                Write_EE_Series<ConcentrationDataSeries>(fo, m_model.WQModule.CWQSR, "WQSer");
            }
        }
                
        /// <summary>
        /// Writes the Setting section keys that Read_EE_Setting reads, then the boundary, harmonic
        /// and series sections.
        /// </summary>
        private void WriteEESetting(StreamWriter fo, string Section, InputFormat fileFormat = InputFormat.EEMS10)
        {
            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("TimeFormat={0}", Settings.TimePrec);
            fo.WriteLine("HeightFormat={0}", Settings.HeightPrec);
            fo.WriteLine("LengthFormat={0}", Settings.LengthPrec);
            fo.WriteLine("WriteValuesLen={0}", Settings.ValueLength);

            Write_EE_Boundaries(fo, fileFormat);

            WriteEEHarmonics(fo);

            WriteSeriesFormat(fo);
        }

        /// <summary>
        /// Returns the run log text with CRLF line breaks replaced by &lt;br&gt; for HTML display,
        /// preferring the HTML log over the plain one when both exist. It returns an empty string
        /// when no work path is set or no log file exists.
        /// </summary>
        public string ReadLogReport(Model model)
        {
            if(model.WorkPath == null)
            {
                return String.Empty;
            }

            string filename = Path.Combine(model.WorkPath, "EFDC_LOG.EE");
            if (File.Exists(Path.Combine(model.WorkPath, "EFDC_LOG.HTML")))
            {
                filename = Path.Combine(model.WorkPath, "EFDC_LOG.HTML");
            }

            string Run_Log = string.Empty;
            try
            {
                if (File.Exists(filename))
                {
                    try
                    {
                        // FileShare.ReadWrite lets the log be read while another handle still has
                        // it open for writing.
                        using (StreamReader fileReader = new StreamReader(
                            new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        {
                            Run_Log = fileReader.ReadToEnd();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A read error is shown to the user and the log stays empty; an access
                        // error from the outer block goes to the generic error handler instead.
                        CommonLib.ShowReadWriteFileError(filename, ex, true);
                    }

                    Run_Log = Run_Log.Replace("\r\n", "<br>");
                }
            }
            catch (UnauthorizedAccessException e)
            {
                ErrorHelpers.Instance.GenericErrorHandler(e);
            }

            return Run_Log;
        }

        public void UpdateCalibWorkPath(string workPath)
		{
            m_model.Calibration.SetDefaultPaths(workPath);
        }

        /// <summary>
        /// Overwrites the HTML log in the given folder with the model's current log text; a failure
        /// is only written to the console.
        /// </summary>
        public void WriteEFDC_Log(string path)
        {
            try
            {
                string filename = Path.Combine(path, "EFDC_LOG.HTML");
                StreamWriter fi = new StreamWriter(filename);
                fi.Write(m_model.Run_Log);
                fi.Close();
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("An error occurred while writing the EFDC log: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes the full settings file as UTF-16 with a byte-order mark. Module sections are
        /// added only when their module is on, and any error is shown to the user rather than
        /// thrown.
        /// </summary>
        public void WriteToFile(string strFileName, InputFormat fileFormat=InputFormat.EEMS10)
		{
            LimitedLogger.Log("Writing EFDC.EE");
            try
			{
				using (StreamWriter fo = new StreamWriter(strFileName, false, Encoding.Unicode))
				{
					WriteGeneralHeader(fo);

                    WriteEEPrecition(fo, "Precision");
					
					// WriteEESetting also emits boundary, harmonic and series sections before the
					// calls below run.
					WriteEESetting(fo, "Setting", fileFormat);

                    Write_EE_Boundaries(fo, fileFormat);

					WriteEEHarmonics(fo);

                    WriteEEBedCores(fo);

					// The Sediments section holds the Dia_n keys that Read_EE_Setting reads.
					if (m_model.IsSedimentOn)
					{
						Write_EE_Sediment(fo);
                        m_model.SedimentModule.WriteIniFile(fo);
					}

					// Drifter sections are written only when particle tracking is on.
					if (m_model.IsLPTOn)
					{
						Write_EE_Drifter(fo);
						Write_EE_DrifterGroup(fo);
					}

                    if (m_model.IsWaterQualityOn)
                    {
                        m_model.WQModule.WriteIniFile(fo);
                    }

                    if (m_model.IsWaveOn)
                    {
                        m_model.WaveModule.WriteIniFile(fo);
                    }

                    WriteEEVegetation(fo, "Vegetation");

                    WriteEEGWSeePage(fo, "Seepage");

                    WriteEEHabitat(fo, "Habitat");

                    WriteEESedimentBedIC(fo, "SedimentBedIC");
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(strFileName, e, true);
            }
        }

        /// <summary>
        /// Writes the General section; nTracers, HMDPath, DateBase and RunCount are the keys
        /// Read_EE_General reads back, and DateBase uses the yyyy-MM-dd form its exact parse
        /// expects.
        /// </summary>
        private void WriteGeneralHeader(StreamWriter fo)
        {           
            fo.WriteLine("[General]");
            fo.WriteLine("nTracers={0}", m_model.nTracers);
            fo.WriteLine("HMDPath={0}", m_model.HydroModule?.HMDSubSetFile ?? string.Empty);
            fo.WriteLine("DateBase={0:yyyy-MM-dd}", m_model.JsonInputData.RunControl.Timing.BaseDate);
            fo.WriteLine("ModelEnd={0:yyyy-MM-dd HH:mm:ss}", m_model.JsonInputData.RunControl.Timing.DateEnd);
            fo.WriteLine("DateFormat=yyyy-MM-dd HH:mm:ss");
            // Stamped with the local time of each save.
            fo.WriteLine("ProjectSaved={0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
            fo.WriteLine("RunCount={0}", m_model.RunCount);

            fo.WriteLine("SWAN_Path={0}", m_model.AnalysisPath);
            fo.WriteLine("TimeTolCalib={0}", m_model.Calibration.TimeTol);
            fo.WriteLine("TimeOffsetCalib={0}", m_model.Calibration.TimeOffset);
            fo.WriteLine("nTSCalib={0}", m_model.CalTS.Count);
            fo.WriteLine("nCRCalib={0}", m_model.CalTrack.Count);
            fo.WriteLine("nVPCalib={0}", m_model.CalVP.Count);
            fo.WriteLine("nCPCalib={0}", m_model.CalTS.Count);
            fo.WriteLine("nHFCalib={0}", m_model.CalHF.Count);
            fo.WriteLine("nFXCalib={0}", m_model.CalFlux.Count);
            fo.WriteLine("nSP_LP={0}", m_model.SavedPlots_LP.Count);
            fo.WriteLine("nSP_2DV={0}", m_model.SavedPlots_2DV.Count);
            fo.WriteLine("nSP_2DH={0}", m_model.SavedPlots_2DH.Count);
            fo.WriteLine("nSP_3D={0}", m_model.SavedPlots_3D.Count);

            fo.WriteLine();
        }

        /// <summary>
        /// True once the bound model has been run at least once; it tells the change log whether a
        /// base state exists.
        /// </summary>
        private bool BaseModelTaken => m_model != null && m_model.RunCount > 0;

        /// <summary>
        /// Mark the current model as already opened, when it has been run before.
        /// </summary>
        public void RecordModelOpened()
        {
            // A model that has never been run has no baseline in the change log, so opening it is
            // not recorded.
            if (!BaseModelTaken) return;
            RunChangeLog.RecordOpen(m_model.WorkPath);
        }

        /// <summary>
        /// Updates only RunCount in the General section of the existing settings file and leaves
        /// other lines intact. Nothing happens without a path or file, and errors are logged rather
        /// than thrown.
        /// </summary>
        private void WriteRunCount(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path)) return;
                string file = Path.Combine(path, "EFDC.EE");
                if (!File.Exists(file)) return;
                UpdateIniSection(file, "General", new[] { ("RunCount", m_model.RunCount.ToString()) });
            }
            catch (Exception ex)
            {
                LimitedLogger.Log("Could not update the run count in {0}: {1}", path, ex.Message);
            }
        }

        /// <summary>
        /// Sets key=value pairs inside one [section] of an .ini file, keeping the other lines
        /// and the file's encoding. Throws if the file can't be moved or can't be read or written.
        /// </summary>
        public static void UpdateIniSection(string file, string section, IEnumerable<(string key, string value)> keys)
        {
            // 1. load the whole file and remember its encoding (can throw)
            List<string> lines = new List<string>();
            Encoding encoding;
            // Without a byte-order mark the text is read as UTF-8; a mark switches to the detected
            // encoding, for example UTF-16 for files written by WriteToFile.
            using (StreamReader sr = new StreamReader(file, new UTF8Encoding(false), detectEncodingFromByteOrderMarks: true))
            {
                string line;
                while ((line = sr.ReadLine()) != null) lines.Add(line);
                // CurrentEncoding is taken after reading, once byte-order mark detection has
                // happened, so the rewrite keeps the file's encoding.
                encoding = sr.CurrentEncoding;
            }

            // 2. find (or create) [section]
            string header = "[" + section + "]";
            // The header match ignores surrounding whitespace and letter case, so "[general]"
            // matches the section General.
            int secStart = lines.FindIndex(l => l.Trim().Equals(header, StringComparison.OrdinalIgnoreCase));
            // A missing section is appended at the end of the file, and that section then ends at
            // the file end.
            if (secStart < 0)
            {
                lines.Add(header);
                secStart = lines.Count - 1;
            }
            // The section ends at the next line that starts with '[' after leading whitespace, or
            // at the end of the file.
            int secEnd = lines.FindIndex(secStart + 1, l => l.TrimStart().StartsWith("["));
            if (secEnd < 0) secEnd = lines.Count;
            // 3. upsert each key within the section
            foreach (var (key, value) in keys)
            {
                int hit = -1;
                // The search covers only lines inside the section, and the first match wins.
                for (int i = secStart + 1; i < secEnd && hit < 0; i++)
                {
                    int eq = lines[i].IndexOf('=');
                    // A line matches when the text before its first '=' equals the key after
                    // trimming, ignoring case; eq > 0 skips lines with no '=' and lines that start
                    // with '='.
                    if (eq > 0 && lines[i].Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                        hit = i;
                }
                if (hit >= 0)
                {
                    // Replaces the whole line with the caller's key spelling and the new value.
                    lines[hit] = key + "=" + value;
                }
                else
                {
                    // New keys go before the section's trailing blank lines. For "[General]",
                    // "a=1", "", "[Next]", a new key b is inserted at index 2, giving "[General]",
                    // "a=1", "b=...", "", "[Next]".
                    int at = secEnd;
                    while (at > secStart + 1 && string.IsNullOrWhiteSpace(lines[at - 1])) at--;
                    lines.Insert(at, key + "=" + value);
                    // Keeps the section end correct for later keys in the same call.
                    secEnd += 1;
                }
            }

            // 4. write to temp sibling and atomically swap so a crash mid-write can't truncate the target
            string tmp = file + "." + Guid.NewGuid().ToString("N") + ".tmp";
            // The temporary file sits in the same folder as the target, under a unique name.
            try
            {
                File.WriteAllLines(tmp, lines, encoding); // file untouched if this throws
                // File.Replace moves the new content over the target, and the null backup name
                // means no backup copy is kept.
                File.Replace(tmp, file, null);            // backup = null so no stray .bak sits in the project dir
            }
            finally
            {
                // After a successful Replace the temporary file no longer exists. After a failure
                // it is removed here, and the exception still reaches the caller.
                if (File.Exists(tmp)) File.Delete(tmp);
            }
        }

        /// <summary>
        /// Prepends a Save As entry made of a gap, a header from source to destination, the change
        /// body or a no-changes note, and the heavy folder rule. The updated log is then written
        /// into the destination folder.
        /// </summary>
        public void WriteSaveAsChangeLog(ref string Run_Log, string savePath, string sourcePath = null)
        {
            // Header shows where the change came from actually → where it went, not the old path.
            try
            {
                // A missing source path defaults to the current work path.
                if (string.IsNullOrEmpty(sourcePath)) sourcePath = m_model.WorkPath;
                string body = RunChangeLog.RecordSaveAs(sourcePath, savePath, BaseModelTaken);
                string entry = ChangeLogFolderGap
                    + ChangeLogHeader("Save As", sourcePath + " &rarr; " + savePath)
                    + (string.IsNullOrEmpty(body) ? "<p>No changes from the source model.</p>" : body)
                    + ChangeLogFolderRule;
                // New entries go in front, so the log reads newest first.
                Run_Log = entry + Run_Log;
                WriteEFDC_Log(savePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the bold entry title, an em dash, the current local time as yyyy-MM-dd HH:mm:ss,
        /// a line break and the location.
        /// </summary>
        private static string ChangeLogHeader(string what, string where)
        {
            return "<p style=\"margin-bottom:8px\"><b>" + what + "</b> &mdash; "
                 + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                 + ChangeLogFolderGap + where + "</p>";
        }

        /// <summary>
        /// A save adds an entry only when RecordSave returns changes, but the log file is written
        /// to savePath either way.
        /// </summary>
        public void WriteSaveChangeLog(ref string Run_Log, string savePath, bool firstSaveOfThisModel = false)
        {
            try
            {
                var body = RunChangeLog.RecordSave(savePath, firstSaveOfThisModel);
                if (!string.IsNullOrEmpty(body))
                    Run_Log = ChangeLogHeader("Save", savePath) + body + ChangeLogRule + Run_Log;
                WriteEFDC_Log(savePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// On each run, increments and stores the run count, records the changes since the base
        /// state, prepends a Run entry and writes the log; any error is only written to the
        /// console.
        /// </summary>
        public void WriteChangeLogWhenRunningModel(ref string Run_Log, string savePath)
        {
            try
            {
                // Weather we need the original state of the model, or the state of the model when problem happens?
                // I Choose the state of the model, because the actual condition is mainly depend on the model's "current" status;
                // In contrast, the status of the model when the problem is happening is more important on the developer's side,
                // so a more appriopriate way could be to write the log with the older status into a special folder-"AutoCrash" or
                // alike.
                //
                bool isFirstSave = !BaseModelTaken;
                // isFirstSave has to be taken before this increment, because BaseModelTaken tests
                // RunCount > 0 and would be true after it.
                m_model.RunCount++;
                // Persists the new count into the existing settings file, so it is kept without a
                // full save.
                WriteRunCount(savePath);

                string body = RunChangeLog.RecordRun(m_model, savePath, isFirstSave);
                string entry = ChangeLogHeader($"Run {m_model.RunID}", savePath)
                    + (string.IsNullOrEmpty(body) ? "<p>No changes from the base model.</p>" : body)
                    + ChangeLogRule;
                // The newest run entry goes first, above every earlier entry.
                Run_Log = entry + Run_Log;
                WriteEFDC_Log(savePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
        
        /// <summary>
        /// Writes only the drifter group count; each group's details follow in its own section.
        /// </summary>
        private void Write_EE_Drifter(StreamWriter fo)
        {
            string Section = "Drifters";
            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("nDrifterGroups={0}", m_model.LPTModule.DrifterGroup.Count);
        }

        /// <summary>
        /// Writes Dia_n keys numbered from 1 in class order, the keys Read_EE_Setting reads back.
        /// </summary>
        private void Write_EE_Sediment(StreamWriter fo)
        {
            String Section = "Sediments";
            fo.WriteLine("[{0}]", Section);
            List<EVRALIX.Data.InputDataModels.Sediment.SedimentBase> SEDD = m_model.SedimentModule.Classes;
            for (int i = 0; i < SEDD.Count; i++)
            {
                fo.WriteLine("Dia_{0}={1}", i + 1, SEDD[i].EffectiveDiameter);
            }
        }

        private void Write_EE_DrifterGroup(StreamWriter fo)
        {
            int j = 1;
            foreach (EEDrifterGroup drifterGroup in m_model.LPTModule.DrifterGroup)
            {
                // The header includes its brackets, giving Drifter_Group1, Drifter_Group2 and so
                // on; Read_EE_DrifterGroup uses the same names and matches groups by position.
                string Section = string.Format("[Drifter_Group{0}]", j++);
                fo.WriteLine(Section);
                drifterGroup.WriteEEFile(fo);
            }
        }

        /// <summary>
        /// Reads each drifter group from its numbered section. When the module reports no symbol
        /// style, both the symbol and the initial-condition symbol of every group are flagged
        /// NoStyle.
        /// </summary>
        public void Read_EE_DrifterGroup(IniFile fi)
        {
            if(m_model.LPTModule == null)
            {
                return;
            }

            int j = 1;
            foreach (EEDrifterGroup drifterGroup in m_model.LPTModule.DrifterGroup)
            {
                drifterGroup.ReadIniFile(fi, string.Format("Drifter_Group{0}", j++), false);
                
                if (m_model.LPTModule.NoSymbolStyle())
                {
                    drifterGroup.Symbol.NoStyle = true;
                    drifterGroup.SymbolIC.NoStyle = true;
                }
            }
        }

        /// <summary>
        /// Writes a UTF-16 file holding only the Setting section with its boundary, harmonic and
        /// series sections; an error is shown to the user rather than thrown.
        /// </summary>
        public void WriteToFileIni(string strFileName, InputFormat fileFormat = InputFormat.EEMS10)
		{
			try
			{
				using (StreamWriter fo = new StreamWriter(strFileName, false, Encoding.Unicode))
				{
                    WriteEESetting(fo, "Setting", InputFormat.EEMS10);
                }
			}
			catch (Exception e)
			{
                CommonLib.ShowReadWriteFileError(strFileName, e, true);
            }
		}

        /// <summary>
        /// Writes the bed keys that Read_EE_SedimentBedIC reads; nothing is written without a
        /// sediment bed, and a later read then falls back to 1, 0 and 0.
        /// </summary>
        public void WriteEESedimentBedIC(StreamWriter fo, string Section)
        {
            if (m_model.SedimentBed != null)
            {
                SedimentBed bedIC = m_model.SedimentBed;
                fo.WriteLine("[{0}]", Section);
                fo.WriteLine("NumberOfInitialLayer={0}", bedIC.NumberOfInitialLayer);
                fo.WriteLine("MinSurfThickness={0}", bedIC.MinSurfThickness);
                fo.WriteLine("MinThickness={0}", bedIC.MinThickness);
            }
        }   
	}
    #endregion
}
