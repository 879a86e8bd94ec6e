/*
 * Loads and saves a model's project settings as an INI-style text file, applying each section
 * directly to the Model held in m_model, which every reader and writer shares. ReadFromFile opens
 * one IniFile and runs the section readers in a fixed order: boundary groups first, then series
 * names and general keys, precision before settings (the settings reader falls back to the
 * precision values), then the other modules, and finally an optional SWAN.EE file. WriteToFile
 * writes the matching sections with a StreamWriter, and each reader expects the key names and
 * 1-based section numbering its writer produces. Boundary groups read from the file are matched to
 * the model's groups by cell coordinates and then merged by ID, and BuidBCGroups can regroup
 * unnamed groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System.Globalization;

namespace EVRALIX.EE
{
    /// <summary>
    /// Keeps no boundary or series data of its own: the readers change the model's objects in
    /// place, and the writers read them back out of the same model.
    /// </summary>
    public class EE_Config
    {
        /// <summary>
        /// Model that every read and write works on. It stays null after the parameterless
        /// constructor, and then ReadEE_INI and ReadFromFile return without reading, while the
        /// other methods use it without a null check.
        /// </summary>
        private Model m_model;

        /// <summary>
        /// Starts at 30 and is replaced by Read_INI_Default with the clamped MaxHistory value, so
        /// after a read it lies between 1 and 29.
        /// </summary>
        public int MaxProjects = 30;   //  A constadnt in this class, however could be an property in the dialog box.

        /// <summary>
        /// Reset to -1 at the start of each read and raised once per path added, so after one read
        /// into an empty list it equals PriorProjects.Count - 1.
        /// </summary>
        public int nPrior;  //number of recently opened projects.
        /// <summary>
        /// Paths in Proj1..ProjN key order. The reader only appends to this list, so a second read
        /// adds to whatever is already here.
        /// </summary>
        public List<string> PriorProjects;

        private BindingList<BoundaryGroup> BcGroup;

        private int j2;


        /// <summary>
        /// These five lists belong to this object and are separate from the model's lists of the
        /// same names; the read, write and regroup methods below work only on the model's lists.
        /// </summary>
        public List<BoundaryGroup> BcGroupLevel = new List<BoundaryGroup>();
        public List<BoundaryGroup> BcGroupFlow = new List<BoundaryGroup>();
        public List<BoundaryGroup> BcGroupWR = new List<BoundaryGroup>();
        public List<BoundaryGroup> BcGroupStruct = new List<BoundaryGroup>();
        public List<BoundaryGroup> BcGroupJet = new List<BoundaryGroup>();


        /// <summary>
        /// Leaves m_model null, so this instance can load nothing through ReadEE_INI or
        /// ReadFromFile.
        /// </summary>
        public EE_Config()
        {
            PriorProjects = new List<string>();
        }
        /// <summary>
        /// Binds the config to the model whose sections will be read into and written from.
        /// </summary>
        public EE_Config(Model model)
        {
            PriorProjects = new List<string>();
            m_model = model;
        }

        /// <summary>
        /// Returns the simple name of the running assembly, without version or culture parts.
        /// </summary>
        public static string ApplicationName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }




        /// <summary>
        /// Returns quietly when the file is absent or no model is bound; otherwise hands the
        /// recent-project list to Read_INI_Default using the PriorProjects section.
        /// </summary>
        public void ReadEE_INI(string strFileName)
        {

            if (!File.Exists(strFileName))
                return;

            if (m_model == null)
                return;

            IniFile fi = new IniFile(strFileName);



            // ini file 
            string Section = "PriorProjects";
            Read_INI_Default(strFileName, Section);
        }


        /// <summary>
        /// Reads the history limit from Section, then gathers up to that many stored project paths.
        /// Keys with short or empty values are skipped rather than ending the scan, so gaps in the
        /// numbering are tolerated.
        /// </summary>
        public void Read_INI_Default(string strFileName, string Section)
        {
            using (IniFile fi = new IniFile(strFileName))
            {

                // A missing MaxHistory key gives 30, which the upper clamp below then lowers to
                // 29.
                this.MaxProjects = fi.ReadInteger(Section, "MaxHistory", 30);
                // Worked cases: 0 or a negative value becomes 3, 50 becomes 29, and 12 stays 12.
                if (this.MaxProjects < 1)
                    this.MaxProjects = 3; // change this if you wnat to store more perviouslu opened studies;
                else if (MaxProjects > 29)
                    MaxProjects = 29;


                string ID = "";
                string Path = "";


                this.nPrior = -1;

                // Key names are 1-based: with MaxProjects at 29 the loop asks for Proj1 through
                // Proj29.
                for (int i = 0; i < this.MaxProjects; i++)
                {
                    ID = "Proj" + (i + 1).ToString();
                    // Paths always come from the PriorProjects section, whatever Section was
                    // passed in; only MaxHistory follows the argument.
                    Path = fi.ReadString("PriorProjects", ID, "");
                    // Values of two characters or fewer, including the empty default for a missing
                    // key, are treated as no entry.
                    if (Path.Length > 2)
                    {
                        this.nPrior++;
                        this.PriorProjects.Add(Path);
                    }

                }
            }
        }

        /// <summary>
        /// Restores each harmonic series' display name from the TIDE_&lt;ID&gt; section that
        /// WriteEEHarmonics produces. Example: a series with ID 3 is read from [TIDE_3].
        /// </summary>
        public void Read_EE_HarmonicInfoSetting(IniFile fi)
        {
            if (m_model.HARSER == null) //old models does not have thres objects
                return;

            foreach (HarmonicDataSeries hser in m_model.HARSER)
            {
                
                String ID = hser.ID.ToString();
                String Section = string.Format("TIDE_{0}", ID);
                // A missing Desc key reads as an empty string, and that empty string replaces
                // whatever name the series had.
                String Desc = fi.ReadString(Section, "Desc", "");
                hser.Name = Desc;
                

            }
        }


        /// <summary>
        /// Writes one [TIDE_&lt;ID&gt;] block with a Desc line per harmonic series, followed by a
        /// blank line; Read_EE_HarmonicInfoSetting reads the same layout back.
        /// </summary>
        public void WriteEEHarmonics(StreamWriter fo)
        {
            if (m_model.HARSER == null) //old models does not have thres objects
                return;

            foreach (HarmonicDataSeries hser in m_model.HARSER)
            {
                fo.WriteLine("[TIDE_{0}]", hser.ID);

                fo.WriteLine("Desc=" + hser.Name);

                fo.WriteLine();
            }

        }
        /// <summary>
        /// Writes the SEDZLJ core settings and one [SEDFLUME_n] block per core, but only when
        /// sediment is on and the SEDZLJ option is chosen; otherwise nothing is written.
        /// </summary>
        public void WriteEEBedCores(StreamWriter fo)
        {
            if (m_model.IsSedimentOn && m_model.SedimentModule.IsSedZLJ)
            {
                // Core sections are numbered from 1 in list order, and Read_EEBedCores numbers
                // them the same way, so cores are matched back by position, not by their ID.
                int ICount = 1;
                var sedZLJ = m_model.SedZLJ;
                fo.WriteLine("[SEDZLJ]");
                fo.WriteLine("DefaultCore= {0}", sedZLJ.SNL_DefaultCore);
                fo.WriteLine("CoreICFile= {0}", sedZLJ.SNL_CoreICFile);
                fo.WriteLine("CoreAssignment= {0}", sedZLJ.SNL_CoreAssignment);
                fo.WriteLine("CF_Format= {0}", sedZLJ.CF_Format);

                // With no core list, only the [SEDZLJ] header section is written.
                if (m_model.SedZLJ.Cores != null)
                {
                    foreach (var sedZLJCore in m_model.SedZLJ.Cores)
                    {
                        fo.WriteLine("[SEDFLUME_{0}]", ICount);
                        fo.WriteLine("ID={0}", sedZLJCore.ID);
                        fo.WriteLine("X={0}", sedZLJCore.X);
                        fo.WriteLine("Y={0}", sedZLJCore.Y);
                        fo.WriteLine("Z={0}", sedZLJCore.Z);
                        ICount++;
                    }
                }

            }
        }

        /// <summary>
        /// Reads the number of groundwater classes, builds that many new classes if the module has
        /// none, then sets each class's name and description from Class_n_ID and Class_n_Desc.
        /// Classes are indexed by position up to the stored count, so an existing list must hold at
        /// least that many entries.
        /// </summary>
        public void Read_GWSeePage(IniFile fi)
        {
            string Section = "Seepage";
            List<GWSeepage> classes = m_model.GroundwaterModule.Classes;
            // A missing count reads as 0, and then no class is touched.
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
                // Keys are 1-based: index 0 reads Class_1_ID and Class_1_Desc.
                String idKey = string.Format("Class_{0}_ID", i + 1);
                classes[i].Name = fi.ReadString(Section, idKey, "");
                String descKey = string.Format("Class_{0}_Desc", i + 1);
                classes[i].Desc = fi.ReadString(Section, descKey, "");
            }


        }


        /// <summary>
        /// Writes the class count and, per class, Class_n_ID (only when isWriteName is true) and
        /// Class_n_Desc. Without the ID lines, Read_GWSeePage reads each name back as an empty
        /// string.
        /// </summary>
        public void WriteEEGWSeePage(StreamWriter fo, string Section, bool isWriteName = true)
        {
            fo.WriteLine("[{0}]", Section);
            var classes = m_model.GroundwaterModule.Classes;
            fo.WriteLine("NumberGWClasses={0}", classes.Count);

            for (int i = 0; i < classes.Count; i++)
            {
                if (isWriteName)
                    fo.WriteLine("Class_{0}_ID={1}", i + 1, classes[i].Name);

                fo.WriteLine("Class_{0}_Desc={1}", i + 1, classes[i].Desc);
            }
        }

        /// <summary>
        /// Reverses WriteEEBedCores under the same sediment and SEDZLJ conditions. It fills the
        /// existing core objects in list order and reads no core count and no core ID.
        /// </summary>
        public void Read_EEBedCores(IniFile fi)
        {
            if (m_model.IsSedimentOn && m_model.SedimentModule.IsSedZLJ)
            {
                int ICount = 0;
                // The format string has no placeholder, so the section is always "SEDZLJ" whatever
                // ICount holds.
                string Section = string.Format("SEDZLJ", ICount);
                var sedZLJ = m_model.SedZLJ;
                sedZLJ.SNL_DefaultCore = fi.ReadInteger(Section, "DefaultCore", 0);
                // Clamps the default core to 1 when it is below 1 or above a positive INCORE.
                // Example: INCORE 4 and DefaultCore 6 give 1; INCORE 0 and DefaultCore 6 keep 6; a
                // missing key (0) gives 1.
                sedZLJ.SNL_DefaultCore = sedZLJ.SNL_DefaultCore < 1 || (sedZLJ.SNL_DefaultCore > sedZLJ.INCORE && sedZLJ.INCORE > 0) ? 1 : sedZLJ.SNL_DefaultCore;
                sedZLJ.SNL_CoreICFile = fi.ReadString(Section, "CoreICFile", "");
                sedZLJ.SNL_CoreAssignment = fi.ReadInteger(Section, "CoreAssignment", 0);
                sedZLJ.CF_Format = fi.ReadInteger(Section, "CF_Format", 1);

                // Moves the counter to 1 so that the first core reads [SEDFLUME_1], matching the
                // writer's numbering.
                ICount++;

                if (m_model.SedZLJ.Cores != null)
                {
                    foreach (var sedZLJCore in m_model.SedZLJ.Cores)
                    {
                        Section = string.Format("SEDFLUME_{0}", ICount);
                        sedZLJCore.X = fi.ReadDouble(Section, "X", 0);
                        sedZLJCore.Y = fi.ReadDouble(Section, "Y", 0);
                        // Z is stored as a float, so the double read from the file is narrowed
                        // here.
                        sedZLJCore.Z = (float)fi.ReadDouble(Section, "Z", 0);
                        ICount++;
                    }
                }

            }

        }

        /// <summary>
        /// IniFile counterpart of the StreamWriter overload. It loops over HARSER directly, so it
        /// expects the series list to exist.
        /// </summary>
        public void WriteEEHarmonics(IniFile fi)
        {
            foreach (HarmonicDataSeries hari in m_model.HARSER)
            {
                string Section = string.Format("TIDE_{0}", hari.ID);
                fi.WriteString(Section, "Desc", hari.Name);
            }
        }
        /// <summary>
        /// Same layout as WriteEEGWSeePage with a NumberVegClasses count. isWriteName controls
        /// whether the Class_n_ID lines are written.
        /// </summary>
        public void WriteEEVegetation(StreamWriter fo, string Section, bool isWriteName = true)
        {
            fo.WriteLine("[{0}]", Section);
            var hydroModule = m_model.HydroModule;
            fo.WriteLine("NumberVegClasses={0}", hydroModule.VegClasses.Count);

            for (int i = 0; i < hydroModule.VegClasses.Count; i++)
            {
                if (isWriteName)
                    fo.WriteLine("Class_{0}_ID={1}", i + 1, hydroModule.VegClasses[i].Name);

                fo.WriteLine("Class_{0}_Desc={1}", i + 1, hydroModule.VegClasses[i].Desc);
            }
        }

        /// <summary>
        /// Writes each habitat settings path only when it is set. Read_EE_Habitat reads an absent
        /// key as an empty string, so empty values survive a round trip.
        /// </summary>
        public void WriteEEHabitat(StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section);

            var Habitats = m_model.HabitatModule;

            if (!String.IsNullOrEmpty(Habitats.HSCSettings))
                fo.WriteLine("HSCSettings={0}", Habitats.HSCSettings);

            if (!String.IsNullOrEmpty(Habitats.HCLSettings))
                fo.WriteLine("HCLSettings={0}", Habitats.HCLSettings);
        }

        /// <summary>
        /// Loads the shared display precisions. Defaults are 3 for heights, 3 for XY locations and
        /// 4 for time when a key is missing.
        /// </summary>
        public void Read_EE_Precision(IniFile fi, string Section)
        {
            Settings.HeightPrec = fi.ReadInteger(Section, "BotElev", 3);
            Settings.LengthPrec = fi.ReadInteger(Section, "XYLoc", 3);
            Settings.TimePrec = fi.ReadInteger(Section, "Time", 4);       
        }

        /// <summary>
        /// Reads the Setting section. Each precision key falls back to the value already in
        /// Settings, so a missing key keeps what Read_EE_Precision loaded; this is why ReadFromFile
        /// calls the precision reader first.
        /// </summary>
        public void Read_EE_Setting(IniFile fi, string Section)
        {
            // Written values default to a length of 8 when WriteValuesLen is absent.
            Settings.ValueLength = fi.ReadInteger(Section, "WriteValuesLen", 8);
            Settings.TimePrec = fi.ReadInteger(Section, "TimeFormat", Settings.TimePrec);
            Settings.HeightPrec = fi.ReadInteger(Section, "HeightFormat", Settings.HeightPrec);
            Settings.LengthPrec = fi.ReadInteger(Section, "LengthFormat", Settings.LengthPrec);

            // Sediment diameters are read from the Sediments section that WriteToFile produces, as
            // keys Dia_1 to Dia_NSED, before the sediment module reads its own keys from that same
            // section.
            if (m_model.IsSedimentOn)
            {
                var cutons = fi.ReadSection("Sediments");

                for (var i = 0; i < m_model.NSED; i++)
                {
                    var key = "Dia_" + (i + 1).ToString();

                    if (cutons.ContainsKey(key))
                    {
                        // The stored text is parsed with 0 as the fallback value.
                        double dia = Utilities.ParseDblSafe(cutons[key], 0f);

                        // A diameter replaces SEDDIA only outside SEDZLJ and only when it is
                        // non-zero, so a zero entry leaves the class's current diameter in place.
                        // Classes must hold at least NSED entries for the index to be valid.
                        if (!m_model.SedimentModule.IsSedZLJ && dia != 0 )
                        {
                            var sediment = m_model.SedimentModule;
                       
                            sediment.Classes[i].SEDDIA = dia;                          
                             
                        }
                    }
                }

                var sedi = m_model.SedimentModule;
                // The module reads the rest of its settings after the diameters, so any diameter
                // it sets itself is applied last.
                sedi.ReadIniFile(fi, "Sediments");
            }
        }

        /// <summary>
        /// Loads every section into the bound model from one file, falling back to EFDC.DS in the
        /// work folder when the named file is absent. Exceptions from the readers, such as the
        /// FormatException for a bad DateBase, are not caught here.
        /// </summary>
        public void ReadFromFile(string strFileName)
        {


            if (m_model == null)
                return;

            // The fallback path is not checked for existence before it is opened.
            if (!File.Exists(strFileName))
                strFileName = Path.Combine(m_model.WorkPath, "EFDC.DS");


            // ini file 
            using (IniFile fi = new IniFile(strFileName))
            {

                #region Settings

                Read_EE_Boundarys(fi, "General");  // read this first, This won't clen up the project of the EFDC.INP file is written first
                // Series names are read after the boundary groups and before the general keys.
                Read_EE_Series(fi);
                Read_EE_General(fi, "General");
                // Must come before Read_EE_Setting, which uses the values loaded here as its own
                // defaults.
                Read_EE_Precision(fi, "Precision");
                Read_EE_Setting(fi, "Setting");
                Read_EE_Vegetation(fi, "Vegetation");
                Read_EE_Habitat(fi, "Habitat");
                Read_EE_HarmonicInfoSetting(fi);
                Read_EEBedCores(fi);
                Read_GWSeePage(fi);
                Read_EE_DrifterGroup(fi);
                // Calibration entries and saved plots are both read with "General" as the section
                // argument.
                EE_Calibration.Read_EE_Calibrations(m_model, fi, "General");
                EE_Calibration.Read_EE_SavedPlots(m_model, fi, "General");

                Read_EE_SedimentBedIC(fi, "SedimentBedIC");




                #endregion
            }

            // SWAN settings live in a separate SWAN.EE file in the work folder and are applied
            // only when that file exists and the model has a wave module.
            string fileSWAN = Path.Combine(m_model.WorkPath, "SWAN.EE");

            if (File.Exists(fileSWAN))
            {
                using (IniFile fi = new IniFile(fileSWAN))
                {
                    if (m_model.WaveModule != null)
                        m_model.WaveModule.SwanModel.ReadSettingsSWAN(fi);
                }
            }




        }


        //After update structure cell, some issue may occur. 
        //e.g. Duplicate name exist, if name takes the preivous group name
        // Another issue is that, In Structures+ tab, strucutres checked "NoName" are combined with other strucutre cells. 

        #region *** READ EE BC *** 
        private BoundaryCell getBoundaryCell(Model model, BoundaryType bcType, Dictionary<string, string> dic, int id)
        {
            // Builds a boundary cell from the Cell_<id> entry of a group section. It returns null
            // when the key is missing, when there are too few numbers for the type, or when the
            // type is not one of the listed cases. Tokens that do not parse as integers become 0.
            if (dic.ContainsKey("Cell_" + id.ToString()))
            {


                // Splits on runs of whitespace and commas after trimming. Example: "12, 34" gives
                // ["12", "34"], with no empty leading token.
                var cell = System.Text.RegularExpressions.Regex.Split(dic["Cell_" + id.ToString()].Trim(), @"[\s,]+");


                switch (bcType)
                {
                    case BoundaryType.Head_South:
                    case BoundaryType.Head_East:
                    case BoundaryType.Head_West:
                    case BoundaryType.Head_North:
                        if (cell.Length > 1)
                        {
                            int i, j;
                            int.TryParse(cell[0], out i);
                            int.TryParse(cell[1], out j);





                            BcLevelCell bBcLevelCell = new BcLevelCell(model);
                            bBcLevelCell.SetCellIndices(model, i, j);
                            return bBcLevelCell;
                        }
                        break;

                    case BoundaryType.Flow:
                        if (cell.Length > 1)
                        {
                            BcFlowCell bcFlowCell = new BcFlowCell(model);

                            int i, j;
                            int.TryParse(cell[0], out i);
                            int.TryParse(cell[1], out j);
                            bcFlowCell.SetCellIndices(model, i, j);
                            return bcFlowCell;

                        }
                        break;

                    case BoundaryType.WithdrawalReturn:
                        // Needs six tokens: upstream I, J, layer, then downstream I, J, layer.
                        // Example: "5 6 1 8 9 3" gives upstream (5,6) layer 1 and downstream (8,9)
                        // layer 3; the layers go straight into KWRU and KWRD.
                        if (cell.Length > 5)
                        {
                            int i, j, i1, j1;
                            BcWRCell bcWithdrawalReturnCell = new BcWRCell(model);
                            int.TryParse(cell[0], out i);
                            int.TryParse(cell[1], out j);
                            int.TryParse(cell[2], out bcWithdrawalReturnCell.KWRU);
                            int.TryParse(cell[3], out i1);
                            int.TryParse(cell[4], out j1);
                            int.TryParse(cell[5], out bcWithdrawalReturnCell.KWRD);
                            bcWithdrawalReturnCell.SetUpstreamCellIndices(model, i, j);
                            bcWithdrawalReturnCell.SetDownstreamCellIndices(model, i1, j1);
                            return bcWithdrawalReturnCell;

                        }

                        break;

                    case BoundaryType.Structure_Pipe:
                        if (cell.Length > 3)
                        {
                            BcStructCell bcStruct = new BcStructCell(model);
                            int IU, JU, ID, JD;
                            int.TryParse(cell[0], out IU);
                            int.TryParse(cell[1], out JU);
                            int.TryParse(cell[2], out ID);
                            int.TryParse(cell[3], out JD);
                            bcStruct.SetUpstreamCellIndices(model, IU, JU);
                            bcStruct.SetDownstreamCellIndices(model, ID, JD);
                            return bcStruct;
                        }
                        break;

                    case BoundaryType.Jetplume_Momentum:

                        // The two tokens set only the jet's downstream indices.
                        if (cell.Length > 1)
                        {
                            int i, j;
                            int.TryParse(cell[0], out i);
                            int.TryParse(cell[1], out j);
                            BcJetPlumeCell bcJetPlumeCell = new BcJetPlumeCell(model);
                            bcJetPlumeCell.SetDownstreamCellIndices(model, i, j);
                            return bcJetPlumeCell;
                        }
                        break;


                }
            }

            return null;
        }
        /// <summary>
        /// For each Cell_n entry, finds the struct group holding a cell at the same coordinates
        /// and, when found, loads the group's flow multiplier settings and points each of its cells
        /// back to the group. The ref group ends up holding the result of the last lookup, which
        /// may be null.
        /// </summary>
        private void Read_EE_BC_Struct(IniFile fi, Dictionary<string, string> dic, ref BoundaryGroup group, int bcType, int k, int ncells)
        {
            string[] cell = null; ;


            for (int l = 0; l < ncells; l++)
            {
                // Cell keys are 1-based, so pass l = 0 looks up Cell_1. FindBcGroupByName may
                // rename the matched group to the section's ID.
                group = FindBcGroupByName(m_model, m_model.BcGroupStruct, dic["ID"], k, bcType, getBoundaryCell(m_model, (BoundaryType)bcType, dic, l + 1));

                if (group != null)
                {
                    group.Read_EE_QMult_BC(dic);

                    for (int n = 0; n < group.Cells.Count; n++)
                    {
                        // Casting a null entry gives null, so the check below skips empty slots;
                        // any non-null entry must be a BcStructCell.
                        var bStructCell = (BcStructCell)group.Cells[n];

                        if (bStructCell == null) continue;


                        GetKeyValue(dic, string.Format("Cell_{0}", n + 1), ref cell);


                        bStructCell.Group = group;

                    }
                }
            }
        }
        /// <summary>
        /// Same matching as the struct reader, against the jet list, plus a forcing check applied
        /// after the multiplier settings are read.
        /// </summary>
        private void Read_EE_BC_JetPlume(IniFile fi, Dictionary<string, string> dic, ref BoundaryGroup group, int bcType, int k, int ncells)
        {

            string[] cell = null;

            for (int l = 0; l < ncells; l++)
            {

                group = FindBcGroupByName(m_model, m_model.BcGroupJet, dic["ID"], k, bcType, getBoundaryCell(m_model, (BoundaryType)bcType, dic, l + 1));

                if (group != null)
                {

                    group.Read_EE_QMult_BC(dic);

                    // Forcing other than 1 is kept only when the model has flow series and
                    // PrimaryId is at least 1. Example: PrimaryId 0 gives 0 - 1 = -1, so iForcing
                    // is forced to 1.
                    if (!(group.iForcing == 1))
                    {

                        if (!(m_model.QSER.Count > 0 && group.PrimaryId - 1 >= 0))
                        { group.iForcing = 1; }

                    }

                    for (int n = 0; n < group.Cells.Count; n++)
                    {
                        var bcCell = (BcJetPlumeCell)group.Cells[n];

                        if (bcCell == null) continue;


                        GetKeyValue(dic, string.Format("Cell_{0}", n + 1), ref cell);

                        bcCell.Group = group;




                    }

                }
            }
        }
        /// <summary>
        /// Matches each Cell_n entry to a withdrawal/return group using all six indices, then
        /// refreshes every cell of the found group with its layers, its series key and a zero QWRE.
        /// </summary>
        private void Read_EE_BC_WR(IniFile fi, Dictionary<string, string> dic, ref BoundaryGroup group, int bcType, int k, int ncells)
        {

            string[] cell = null;


            for (int l = 0; l < ncells; l++)
            {

                group = FindBcGroupByName(m_model, m_model.BcGroupWR, dic["ID"], k, bcType, getBoundaryCell(m_model, (BoundaryType)bcType, dic, l + 1));

                if (group != null)
                {
                    group.Read_EE_QMult_BC(dic);



                    for (int n = 0; n < group.Cells.Count; n++)
                    {
                        var bcWR = (BcWRCell)group.Cells[n];

                        if (bcWR == null) continue;

                        // Cell_n is looked up by the cell's position in the group, not by the pass
                        // number l. cell is not cleared between passes, so when a Cell_n key is
                        // missing the tokens from the last key found are reused.
                        GetKeyValue(dic, string.Format("Cell_{0}", n + 1), ref cell);

                        if (cell != null && cell.Length > 5)
                        {
                            int.TryParse(cell[2], out bcWR.KWRU);
                            int.TryParse(cell[5], out bcWR.KWRD);
                        }
                        // Reads SeriesQ_n through the GetKeyValue overload that matches the
                        // field's type; a missing key leaves the value unchanged.
                        GetKeyValue(dic, string.Format("SeriesQ_{0}", n + 1), ref bcWR.NQW_RQ);
                        bcWR.QWRE = 0;



                    }
                }
            }
        }
        /// <summary>
        /// Flow groups are matched by exact name against the section's ID rather than by cell
        /// coordinates. Each matching group gets iForcing from the section, followed by the same
        /// forcing rule as the jet reader.
        /// </summary>
        private void Read_EE_BC_Flow(IniFile fi, Dictionary<string, string> dic, ref BoundaryGroup group, int bcType, int k, int ncells)
        {

            for (int l = 0; l < ncells; l++)
            {
                BoundaryCell cell = getBoundaryCell(m_model, (BoundaryType)bcType, dic, l + 1);


                foreach (var bbcFlow in m_model.BcGroupFlow)
                {
                    if (bbcFlow != null && bbcFlow.Name.Equals(dic["ID"]))
                    {
                        // A missing iForcing key keeps the group's current value; an unparsable
                        // one sets it to 0, which the rule below then turns into 1 unless a flow
                        // series applies.
                        GetKeyValue(dic, "iForcing", ref bbcFlow.iForcing);
                        if (!(bbcFlow.iForcing == 1))
                        {
                            if (!(m_model.QSER.Count > 0 && bbcFlow.PrimaryId - 1 >= 0))
                            { bbcFlow.iForcing = 1; }
                        }





                    }
                }
            }
        }

        /// <summary>
        /// Merges groups that share an ID into the first of them and then drops every group left
        /// without cells. Example: A(ID 2, 1 cell), B(ID 5, 2 cells), C(ID 2, 3 cells) becomes [A
        /// with 4 cells, B]. Groups that were empty from the start are dropped as well.
        /// </summary>
        private void CleanUpBC(ref List<BoundaryGroup> groups)
        {

            for (int i = 0; i < groups.Count; i++)
            {
                var curgrp = groups[i];
                for (int j = i + 1; j < groups.Count; j++)
                {
                    var grp = groups[j];
                    if (curgrp.ID == grp.ID)
                    {

                        // Cells move to the earlier group and the later group is emptied, so any
                        // ID repeated more times also ends up in one group.
                        curgrp.Cells.AddRange(grp.Cells);
                        grp.Cells.Clear();

                    }
                }
            }

            List<BoundaryGroup> lstGroup = new List<BoundaryGroup>();

            foreach (var group in groups)
            {
                if (group.Cells.Count > 0)
                    lstGroup.Add(group);
            }

            // The caller's variable now refers to a new list in the original order; anyone still
            // holding the old list sees every group, including the emptied ones.
            groups = lstGroup;

        }
        /// <summary>
        /// Reads head (open) boundary groups: each cell found by coordinates in the level list
        /// takes the section's name and type, then forcing, the series index and the water quality
        /// concentrations are loaded into every cell of that group.
        /// </summary>
        private void Read_EE_BC_Open(IniFile fi, Dictionary<string, string> dic, ref BoundaryGroup group, int bcType, int k, int ncells)
        {

            for (int l = 0; l < ncells; l++)
            {
                BoundaryCell cell = getBoundaryCell(m_model, (BoundaryType)bcType, dic, l + 1);

                if (cell != null)
                {
                    // The type is set before the lookup, and FindBcGroupByName then copies the
                    // same type onto the group it finds.
                    cell.Type = (BoundaryType)bcType;

                    group = FindBcGroupByName(m_model, m_model.BcGroupLevel, dic["ID"], k, bcType, cell);

                    if (group != null)
                    {


                        group.Read_EE_QMult_BC(dic);

                        if (!(group.iForcing == 1))
                        {
                            // For head boundaries the check uses the water level series PSER:
                            // forcing other than 1 needs at least one such series and a PrimaryId
                            // of 1 or more, otherwise it becomes 1.
                            if (!(m_model.PSER.Count > 0 && group.PrimaryId - 1 >= 0))
                            {
                                group.iForcing = 1;
                            }
                        }

                        foreach (var bcCell in group.Cells)
                        {
                            if (bcCell != null)
                            {
                                // Only series slot 8 is read, from the key CSeries_8, and every
                                // cell in the group gets the same value because all cells share
                                // this one section.
                                GetKeyValue(dic, string.Format("CSeries_{0}", 8), ref bcCell.ICSER[8]);
                                if (m_model.IsWaterQualityOn)
                                {
                                    // for old version  <= 2018.01

                                    if (this.m_model.ProjVersion < Versions.V20180101)
                                    {
                                        // Older projects number concentrations after the first 4
                                        // slots plus NTOX and NSXD. Example: NTOX 1 and NSXD 2
                                        // give l1 = 7, so water quality variable 0 reads Conc_8_0
                                        // and Conc_8_1.
                                        int l1 = 4 + m_model.NTOX + m_model.NSXD;
                                        for (var i = 0; i < m_model.WQModule.NWQV; i++)
                                            for (var j = 0; j < 2; j++)
                                                GetKeyValue(dic, string.Format("Conc_{0}_{1}", i + l1 + 1, j), ref bcCell.CWQ[j, i]);
                                    }
                                    else
                                    {
                                        // Newer projects use Conc_8_<j>_<i>. Example: variable 0,
                                        // row 1 reads Conc_8_1_0. CWQ is filled as [row, variable]
                                        // with two rows.
                                        for (var i = 0; i < m_model.WQModule.NWQV; i++)
                                            for (var j = 0; j < 2; j++)
                                                GetKeyValue(dic, string.Format("Conc_{0}_{1}_{2}", 8, j, i), ref bcCell.CWQ[j, i]);
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Reads sections BCGroup_1 to BCGroup_Ns and sends each one to the reader for its BCType,
        /// then initialises water quality on the level groups and merges duplicate groups in each
        /// of the five lists.
        /// </summary>
        private void Read_EE_Boundarys(IniFile fi, string Section)
        {

            if (m_model.IsWaterQualityOn)
            {
                EFDC.WaterQualityModule.Get_WQ_OpenBCs(m_model);

            }
            Dictionary<string, string> Dict;

            // Ns counts the groups the model already has, so only that many sections are read.
            // Example: 3 flow and 2 level groups read BCGroup_1 to BCGroup_5; any later section is
            // ignored.
            int Ns = m_model.BcGroupFlow.Count + m_model.BcGroupJet.Count + m_model.BcGroupLevel.Count + m_model.BcGroupStruct.Count + m_model.BcGroupWR.Count;
            BoundaryGroup bcGroup = null;

            int iBCType = 0;
            int nTimeSeries = 0;
            for (int k = 1; k <= Ns; k++)
            {
                Dict = fi.ReadSection("BCGroup_" + k.ToString());

                // Sections with one key or none are skipped. Any other section must contain both
                // BCType and nCells, because the dictionary indexer throws when a key is absent.
                if (Dict != null && Dict.Count > 1)
                {
                    int.TryParse(Dict["BCType"], out iBCType);

                    // nCells sets how many Cell_n entries the type reader tries. An unparsable
                    // value gives 0, and then no cells are read.
                    int.TryParse(Dict["nCells"], out nTimeSeries);

                    switch ((BoundaryType)iBCType)
                    {
                        case BoundaryType.Head_South:
                        case BoundaryType.Head_East:
                        case BoundaryType.Head_West:
                        case BoundaryType.Head_North:
                            Read_EE_BC_Open(fi, Dict, ref bcGroup, iBCType, k, nTimeSeries);

                            break;
                        case BoundaryType.Jetplume_Momentum:
                            Read_EE_BC_JetPlume(fi, Dict, ref bcGroup, iBCType, k, nTimeSeries);

                            break;
                        case BoundaryType.Flow:
                            Read_EE_BC_Flow(fi, Dict, ref bcGroup, iBCType, k, nTimeSeries);

                            break;
                        case BoundaryType.Structure_Pipe:
                            Read_EE_BC_Struct(fi, Dict, ref bcGroup, iBCType, k, nTimeSeries);

                            break;
                        case BoundaryType.WithdrawalReturn:
                            Read_EE_BC_WR(fi, Dict, ref bcGroup, iBCType, k, nTimeSeries);


                            break;

                    }
                }


            }
            // Water quality open-boundary setup runs after all sections are read, so it sees the
            // names and concentrations just loaded.
            foreach (BoundaryGroup group in m_model.BcGroupLevel)
            {
                if (m_model.IsWaterQualityOn)
                {
                    EFDC.WaterQualityModule.Initialize_WQBC_Open(m_model, group);
                }
            }


            CleanUpBC(ref m_model.BcGroupLevel); // group salinity has no name. After clean up, it is merged with other groups

            CleanUpBC(ref m_model.BcGroupFlow);
            CleanUpBC(ref m_model.BcGroupWR);
            CleanUpBC(ref m_model.BcGroupStruct);
            CleanUpBC(ref m_model.BcGroupJet);


        }

        #endregion




        // new method,  read bcseries based on seriesList, # of Ns could oversize
        private void Read_EE_Series<T>(IniFile fi, List<T> SeriesList, string prefix) where T : EFDC_DataSeries
        {

            string Section = "";



            int i = 0;
            foreach (T item in SeriesList)
            {
                var bcSeries = (EFDC_DataSeries)item;

                // Transients


                if (bcSeries.Type != DataSeriesType.Temperature2)
                {
                    // Most series use prefix_n with n from 1, for example QSER_1.
                    Section = prefix + "_" + (i + 1).ToString();
                }
                else
                {
                    // Temperature2 series are numbered differently. Examples: i = 0 gives TEMP_01,
                    // i = 9 gives TEMP_010, and i = 10 gives TEMP11 with no underscore.
                    if (i < 10)
                        Section = prefix + "_0" + (i + 1).ToString();
                    else
                        Section = prefix + (i + 1).ToString();
                }

                i++;


                // A name from the file is applied only when the series has no name yet and Desc is
                // non-empty, so existing names are never overwritten.
                bcSeries.Name = (string.IsNullOrEmpty(bcSeries.Name) && fi.ReadString(Section, "Desc", "") != "")
                    ? fi.ReadString(Section, "Desc", "") : bcSeries.Name;

            }
        }
        /// <summary>
        /// The prefixes must match those in WriteSeriesFormat for names to round-trip; the water
        /// quality series are read only when that module is on.
        /// </summary>
        private void Read_EE_Series(IniFile fi)
        {

            Read_EE_Series<WSELDataSeries>(fi, m_model.PSER, "PSER");
            Read_EE_Series<FlowDataSeries>(fi, m_model.QSER, "QSER");
            Read_EE_Series<WithdrawlReturnDataSeries>(fi, m_model.QWRSR, "QWRSER");
            Read_EE_Series<TransportDataSeries>(fi, m_model.SSER, "SALT");
            Read_EE_Series<TransportDataSeries>(fi, m_model.TSER, "TEMP");
            Read_EE_Series<ConcentrationDataSeries>(fi, m_model.DSER, "DSER");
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
                Read_EE_Series<WaterQualityDataSeries>(fi, m_model.WQModule.CWQSR, "WQSer");
            }


        }


        /// <summary>
        /// Clamps every series index in slots 1 to 8 of the level, flow, withdrawal/return and jet
        /// cells to the model's series count for that slot. It returns the largest slot-8 index
        /// found on head-type level cells; structure groups are not visited.
        /// </summary>
        private int GetiMaxBC()
        {
            int iBC = 0;

            foreach (BoundaryGroup bcGroup in m_model.BcGroupLevel)
            {
                for (int l = 0; l < bcGroup.Cells.Count; l++)
                {
                    for (int k = 1; k <= 8; k++)
                    {

                        // The range test assumes the four head types lie between Head_South and
                        // Head_North in the enum order. The maximum is taken before the clamp
                        // below, so it can exceed NCSER[8].
                        if (bcGroup.Type >= BoundaryType.Head_South && bcGroup.Type <= BoundaryType.Head_North && k == 8)
                        {
                            iBC = Math.Max(iBC, bcGroup.Cells[l].ICSER[k]);
                        }

                        // Example: NCSER[3] = 2 and a cell with ICSER[3] = 5 is lowered to 2. Both
                        // arrays must have at least 9 entries, since slots 1 to 8 are used.
                        if (bcGroup.Cells[l].ICSER[k] > m_model.NCSER[k])
                        {
                            bcGroup.Cells[l].ICSER[k] = m_model.NCSER[k];
                        }
                    }
                }
            }
            foreach (BoundaryGroup bcGroup in m_model.BcGroupFlow)
            {
                for (int l = 0; l < bcGroup.Cells.Count; l++)
                {
                    for (int k = 1; k <= 8; k++)
                    {
                        if (bcGroup.Cells[l].ICSER[k] > m_model.NCSER[k])
                        {
                            bcGroup.Cells[l].ICSER[k] = m_model.NCSER[k];
                        }
                    }
                }
            }
            foreach (BoundaryGroup bcGroup in m_model.BcGroupWR)
            {
                for (int l = 0; l < bcGroup.Cells.Count; l++)
                {
                    for (int k = 1; k <= 8; k++)
                    {
                        if (bcGroup.Cells[l].ICSER[k] > m_model.NCSER[k])
                        {
                            bcGroup.Cells[l].ICSER[k] = m_model.NCSER[k];
                        }
                    }
                }
            }
            foreach (BoundaryGroup bcGroup in m_model.BcGroupJet)
            {
                for (int l = 0; l < bcGroup.Cells.Count; l++)
                {
                    for (int k = 1; k <= 8; k++)
                    {
                        if (bcGroup.Cells[l].ICSER[k] > m_model.NCSER[k])
                        {
                            bcGroup.Cells[l].ICSER[k] = m_model.NCSER[k];
                        }
                    }
                }
            }


            return iBC;
        }


        /// <summary>
        /// Updates the existing vegetation classes by position. The stored count is not read, and a
        /// missing or empty key keeps the current name or description; names are skipped entirely
        /// when isReadName is false.
        /// </summary>
        public void Read_EE_Vegetation(IniFile fi, string Section, bool isReadName = true)
        {


            var hydroModule = m_model.HydroModule;

            if (hydroModule.VegClasses != null)
            {
                for (int i = 0; i < hydroModule.VegClasses.Count; i++)
                {
                    var vegClass = hydroModule.VegClasses[i];
                    string cName = string.Format("Class_{0}_ID", i + 1);
                    string cDesc = string.Format("Class_{0}_Desc", i + 1);
                    string name = fi.ReadString(Section, cName, "");
                    string desc = fi.ReadString(Section, cDesc, "");

                    if (isReadName && name != "") vegClass.Name = name;

                    if (desc != "")
                        vegClass.Desc = desc;


                }
            }


        }

        /// <summary>
        /// Reads tracer count, module settings, base date, UTM zone and the HMD path from the
        /// General section.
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

            // When DateBase is missing, the default is the current base date written as a short
            // date in the current culture, which the parse below then reads back.
            string dateBaseStr = fi.ReadString(Section, "DateBase", m_model.Timing.DateBase.ToShortDateString());
            DateTime dateB;

            // Tries the exact formats first and then a general invariant-culture parse. The
            // yyyy-MM-dd text that WriteToFile writes matches the third format. Text that passes
            // neither throws, and ReadFromFile does not catch it.
            if (DateTime.TryParseExact(dateBaseStr, new string[] { "M/d/yyyy" , "MM/dd/yyyy" ,
    "yyyy-MM-dd", "d-MMM-yy HHmm", "h:mm:ss tt", "M/d/yy", "MM/dd/yy", "yyyy/MM/dd", "dd-MMM-yyyy" , "d/MM/yyyy", "dd/MM/yyyy HH:mm:ss" },
                CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateB) ||
    DateTime.TryParse(dateBaseStr, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateB))

            {
                m_model.Timing.DateBase = dateB;
            }
            else
            {
                // Handle the case when the date string cannot be parsed
                throw new FormatException("Invalid date format: " + dateBaseStr);
            }


            // A zone already set on the model wins; the file's UTMzone is used only when the
            // model's zone is 0.
            if (m_model.UTMZ == 0)
            {
                m_model.UTMZ = fi.ReadInteger(Section, "UTMzone",0);
            }


            // A missing HMDPath keeps the current path.
            m_model.HydroModule.HMDSubSetFile = fi.ReadString(Section, "HMDPath", m_model.HydroModule.HMDSubSetFile);


        }

        /// <summary>
        /// Loads the two habitat settings paths, reads the referenced files when a path is set, and
        /// then regenerates the curve images. A missing key clears the stored path.
        /// </summary>
        private void Read_EE_Habitat(IniFile fi, string Section)
        {
            var Habitats = m_model.HabitatModule;
            Habitats.HSCSettings = fi.ReadString(Section, "HSCSettings", "");

            if (!String.IsNullOrEmpty(Habitats.HSCSettings))
                Habitats.ReadHabitatSFile(Habitats.HSCSettings);


            Habitats.HCLSettings = fi.ReadString(Section, "HCLSettings", "");

            if (!String.IsNullOrEmpty(Habitats.HCLSettings))
                Habitats.ReadCriteriaFile(Habitats.HCLSettings);

            GenerateHSImages();

        }


        /// <summary>
        /// Reads only when the model has a sediment bed. The defaults are one initial layer and
        /// zero for both thickness limits.
        /// </summary>
        private void Read_EE_SedimentBedIC(IniFile fi, string Section)
        {
            var sedBed = m_model.SedimentBed;
            if (sedBed != null)
            {
                sedBed.NumberOfInitialLayer = fi.ReadInteger(Section, "NumberOfInitialLayer", 1);
                sedBed.MinSurfThickness = fi.ReadDouble(Section, "MinSurfThickness", 0);
                sedBed.MinThickness = fi.ReadDouble(Section, "MinThickness", 0);
            }


        }


        #region READ/WRITE EE
        /// <summary>
        /// For each habitat with a curve, joins its points into "x,y;x,y;...;x,y" and has frmXYEdit
        /// export an image named by the habitat's Desc. Example: (0,0), (1,0.5), (2,1) give
        /// "0,0;1,0.5;2,1".
        /// </summary>
        public void GenerateHSImages()
        {
            var Habitats = m_model.HabitatModule;

            for (int i = 0; i < Habitats.nHab; i++)
            {
                // Habitats beyond the length of HabHSC, or with no curve data, are skipped.
                if (Habitats.HabHSC != null && i < Habitats.HabHSC.Length)
                {
                    String cdata = "";
                    var item = Habitats.HabHSC[i];
                    if (item != null && item.HSC != null && item.HSC.Data != null)
                    {
                        var lstXY = item.HSC.Data;
                        // Every point but the last gets a trailing ';' and the last is added
                        // without one. Numbers are formatted in the current culture, and empty
                        // data produces an empty string.
                        for (int j = 0; j < lstXY.Count - 1; j++)
                        {
                            var strXY = String.Format("{0},{1}", lstXY[j].X, lstXY[j].Y);
                            cdata += String.Format("{0};", strXY);
                        }

                        if (lstXY.Count > 0)
                        {

                            cdata += String.Format("{0},{1}", lstXY[lstXY.Count - 1].X, lstXY[lstXY.Count - 1].Y);
                        }

                        frmXYEdit frm = new frmXYEdit(m_model, cdata);
                        frm.ExportImage(item.Desc);



                    }



                }



            }



        }

        /// <summary>
        /// Splits the value the same way as getBoundaryCell; a missing key leaves the array
        /// unchanged.
        /// </summary>
        private void GetKeyValue(Dictionary<string, string> dic, string key, ref string[] value)
        {
            if (dic.ContainsKey(key))
            {
                value = System.Text.RegularExpressions.Regex.Split(dic[key].Trim(), @"[\s,]+");
            }
        }
        /// <summary>
        /// Missing key: value unchanged. Present but unparsable: TryParse sets it to 0. The bool
        /// and float overloads below follow the same rule with false and 0.
        /// </summary>
        private void GetKeyValue(Dictionary<string, string> dic, string key, ref int value)
        {
            if (dic.ContainsKey(key))
            {
                int.TryParse(dic[key], out value);
            }
        }

        private void GetKeyValue(Dictionary<string, string> dic, string key, ref bool value)
        {
            if (dic.ContainsKey(key))
            {
                bool.TryParse(dic[key], out value);
            }
        }



        private void GetKeyValue(Dictionary<string, string> dic, string key, ref float value)
        {
            if (dic.ContainsKey(key))
            {
                // Parses with the current culture's number format.
                float.TryParse(dic[key], out value);
            }
        }
        /// <summary>
        /// Numbers groups consecutively from 1 across the lists in the order level, flow, jet,
        /// struct, withdrawal/return. Example: 2 level and 1 flow group give sections 1 and 2 for
        /// level and 3 for flow. The reader dispatches on BCType, so this order does not decide
        /// which list a group returns to.
        /// </summary>
        private void Write_EE_Boundaries(StreamWriter fo, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            int i = 1;

            if (fileFormat == Constants.Enums.InputFormat.EEMS10)
            {
                foreach (BoundaryGroup group in m_model.BcGroupLevel)
                {
                    group.Write_EE_Boundary_EE10(fo, i++);
                }

                foreach (BoundaryGroup group in m_model.BcGroupFlow)
                {
                    group.Write_EE_Boundary_EE10(fo, i++);
                }

                foreach (BoundaryGroup group in m_model.BcGroupJet)
                {
                    group.Write_EE_Boundary_EE10(fo, i++);
                }
                foreach (BoundaryGroup group in m_model.BcGroupStruct)
                {
                    group.Write_EE_Boundary_EE10(fo, i++);
                }
                foreach (BoundaryGroup group in m_model.BcGroupWR)
                {
                    group.Write_EE_Boundary_EE10(fo, i++);
                }
            }
            else
            {
                foreach (BoundaryGroup group in m_model.BcGroupLevel)
                {
                    group.Write_EE_Boundary_EE85(fo, i++);
                }

                foreach (BoundaryGroup group in m_model.BcGroupFlow)
                {
                    group.Write_EE_Boundary_EE85(fo, i++);
                }

                foreach (BoundaryGroup group in m_model.BcGroupJet)
                {
                    group.Write_EE_Boundary_EE85(fo, i++);
                }
                foreach (BoundaryGroup group in m_model.BcGroupStruct)
                {
                    group.Write_EE_Boundary_EE85(fo, i++);
                }
                foreach (BoundaryGroup group in m_model.BcGroupWR)
                {
                    group.Write_EE_Boundary_EE85(fo, i++);
                }



            }
        }
        /// <summary>
        /// IniFile counterpart using the same numbering and list order as the StreamWriter
        /// overload.
        /// </summary>
        private void Write_EE_Boundaries(IniFile fi, string Section)
        {
            int i = 1;

            foreach (BoundaryGroup group in m_model.BcGroupLevel)
            {
                group.Write_EE_Boundary(fi, Section, i++);
            }

            foreach (BoundaryGroup group in m_model.BcGroupFlow)
            {
                group.Write_EE_Boundary(fi, Section, i++);
            }

            foreach (BoundaryGroup group in m_model.BcGroupJet)
            {
                group.Write_EE_Boundary(fi, Section, i++);
            }
            foreach (BoundaryGroup group in m_model.BcGroupStruct)
            {
                group.Write_EE_Boundary(fi, Section, i++);
            }
            foreach (BoundaryGroup group in m_model.BcGroupWR)
            {
                group.Write_EE_Boundary(fi, Section, i++);
            }
        }
        private void Write_WQ_Controls(IniFile fi, string Section)
        {
        }

        #region FindBcGroupByName
        /// <summary>
        /// Returns the first group of the given list that holds a cell at the same indices as
        /// bcCell and either already has grpName or has an empty name or an automatic prefix name;
        /// such a group is renamed to grpName. The matched group's Type is set to grpType. Returns
        /// null when bcCell is null, of an unlisted type, or not matched.
        /// </summary>
        private BoundaryGroup FindBcGroupByName(Model model, List<BoundaryGroup> groups, string grpName, int grpId, int grpType, BoundaryCell bcCell = null)
        {
            BoundaryGroup foundgrp = null;

            if (bcCell is BcLevelCell)
            {

                foreach (var group in groups)
                {
                    foreach (var cell in group.Cells)
                    {
                        if (cell is BcLevelCell)
                        {
                            var grp = (BcLevelCell)cell;

                            var refCell = (BcLevelCell)bcCell;

                            if (grp.IBBC == refCell.IBBC && grp.JBBC == refCell.JBBC)
                            {
                                if (group.Name == grpName)
                                {
                                    foundgrp = group;
                                    foundgrp.Type = (BoundaryType)grpType;
                                    return foundgrp;
                                }
                                else
                                {
                                    // Example: a group named "BcGroupLevel_3" holding cell (10,4)
                                    // is renamed to the section's ID. A group with some other name
                                    // at that cell is passed over and the search goes on. The
                                    // prefix test is a substring test, not a prefix test.
                                    if (group.Name != null && (group.Name.Contains("BcGroupLevel_") || group.Name == ""))
                                    {
                                        foundgrp = group;
                                        foundgrp.Name = grpName;
                                        foundgrp.Type = (BoundaryType)grpType;
                                        return foundgrp;
                                    }

                                }
                            }

                        }
                    }
                }

            }
            else if (bcCell is BcFlowCell)  // each BC cell type has different FindBcGroupByName method
            {
                foreach (var group in groups)
                {
                    foreach (var cell in group.Cells)
                    {
                        if (cell is BcFlowCell)
                        {
                            var grp = (BcFlowCell)cell;

                            var refCell = (BcFlowCell)bcCell;

                            if (grp.IPS == refCell.IPS && grp.JPS == refCell.JPS)
                            {
                                if (group.Name == grpName)
                                {
                                    foundgrp = group;
                                    foundgrp.Type = (BoundaryType)grpType;
                                    return foundgrp;
                                }
                                else
                                {
                                    if (group.Name != null && (group.Name.Contains("Flow_") || group.Name == ""))
                                    {
                                        foundgrp = group;
                                        foundgrp.Name = grpName;
                                        foundgrp.Type = (BoundaryType)grpType;
                                        return foundgrp;
                                    }

                                }
                            }

                        }
                    }
                }
            }
            else if (bcCell is BcWRCell)
            {
                foreach (var group in groups)
                {
                    foreach (var cell in group.Cells)
                    {
                        if (cell is BcWRCell)
                        {
                            var grp = (BcWRCell)cell;

                            var refCell = (BcWRCell)bcCell;
                            //if not equal refcell keep searching, as cell needs to be placed to its exact group
                            if (grp.IWRU == refCell.IWRU && grp.JWRU == refCell.JWRU && grp.KWRU == refCell.KWRU && grp.IWRD == refCell.IWRD && grp.JWRD == refCell.JWRD && grp.KWRD == refCell.KWRD)
                            {
                                if (group.Name == grpName)
                                {
                                    foundgrp = group;
                                    foundgrp.Type = (BoundaryType)grpType;
                                    return foundgrp;
                                }
                                else
                                {
                                    if (group.Name != null && (group.Name.Contains("WR_") || group.Name == ""))
                                    {
                                        foundgrp = group;
                                        foundgrp.Name = grpName;
                                        foundgrp.Type = (BoundaryType)grpType;
                                        return foundgrp;
                                    }

                                }
                            }

                        }
                    }
                }
            }
            else if (bcCell is BcStructCell)
            {
                foreach (var group in groups)
                {
                    foreach (var cell in group.Cells)
                    {
                        if (cell is BcStructCell)
                        {
                            var grp = (BcStructCell)cell;

                            var refCell = (BcStructCell)bcCell;

                            // Both the upstream and the downstream cell must match; layers are not
                            // compared.
                            if (grp.IQCTLU == refCell.IQCTLU && grp.JQCTLU == refCell.JQCTLU && grp.IQCTLD == refCell.IQCTLD && grp.JQCTLD == refCell.JQCTLD)
                            {
                                if (group.Name == grpName)
                                {
                                    foundgrp = group;
                                    foundgrp.Type = (BoundaryType)grpType;
                                    return foundgrp;
                                }
                                else
                                {
                                    if (group.Name != null && (group.Name.Contains("Struct_") || group.Name == ""))
                                    {
                                        foundgrp = group;
                                        foundgrp.Name = grpName;
                                        foundgrp.Type = (BoundaryType)grpType;
                                        return foundgrp;
                                    }

                                }
                            }

                        }
                    }
                }
            }
            else if (bcCell is BcJetPlumeCell)
            {
                foreach (var group in groups)
                {
                    foreach (var cell in group.Cells)
                    {
                        if (cell is BcJetPlumeCell)
                        {
                            var grp = (BcJetPlumeCell)cell;

                            var refCell = (BcJetPlumeCell)bcCell;

                            if (grp.IQJP == refCell.IQJP && grp.JQJP == refCell.JQJP)
                            {
                                if (group.Name == grpName)
                                {
                                    foundgrp = group;
                                    foundgrp.Type = (BoundaryType)grpType;
                                    return foundgrp;
                                }
                                else
                                {
                                    if (group.Name != null && (group.Name.Contains("Jetplume_") || group.Name == ""))
                                    {
                                        foundgrp = group;
                                        foundgrp.Name = grpName;
                                        foundgrp.Type = (BoundaryType)grpType;
                                        return foundgrp;
                                    }

                                }
                            }

                        }
                    }
                }
            }


            return foundgrp;
        }

        #endregion


        /// <summary>
        /// Writes the keys that Read_EE_Precision reads. WriteToFile calls it only for the EEMS85
        /// format.
        /// </summary>
        public void WriteEEPrecition(StreamWriter fo, string Section)
        {

            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("BotElev={0}", Settings.HeightPrec);
            fo.WriteLine("XYLoc={0}", Settings.LengthPrec);
            fo.WriteLine("Time={0}", Settings.TimePrec);
        }


        /// <summary>
        /// Writes one header per series, using the same section names as the reader (Temperature2
        /// series use the zero-padded form), and lets each series write its own keys below it.
        /// </summary>
        private void Write_EE_Series<T>(StreamWriter fo, List<T> SeriesList, string prefix) where T : EFDC_DataSeries
        {

            string Section = "";
            int i = 0;
            foreach (T item in SeriesList)
            {

                var bcSeries = (EFDC_DataSeries)item;

                if (bcSeries.Type != DataSeriesType.Temperature2)  // need to chnagae the index of the series in the IniFile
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

                fo.WriteLine("[{0}]", Section);


                bcSeries.WriteIniFile(fo);

            }





        }

        /// <summary>
        /// The prefix list must stay aligned with Read_EE_Series for names to be found again on
        /// load.
        /// </summary>
        private void WriteSeriesFormat(StreamWriter fo)
        {
            Write_EE_Series<WSELDataSeries>(fo, m_model.PSER, "PSER");
            Write_EE_Series<FlowDataSeries>(fo, m_model.QSER, "QSER");
            Write_EE_Series<WithdrawlReturnDataSeries>(fo, m_model.QWRSR, "QWRSER");
            Write_EE_Series<TransportDataSeries>(fo, m_model.SSER, "SALT");
            Write_EE_Series<TransportDataSeries>(fo, m_model.TSER, "TEMP");
            Write_EE_Series<ConcentrationDataSeries>(fo, m_model.DSER, "DSER");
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
                Write_EE_Series<WaterQualityDataSeries>(fo, m_model.WQModule.CWQSR, "WQSer");
        }

        /// <summary>
        /// Writes the Setting keys and then the boundary, harmonic and series sections in the same
        /// stream.
        /// </summary>
        private void WriteEESetting(StreamWriter fo, string Section, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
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
        /// IniFile variant: writes the Setting keys, the boundary groups and harmonics, and the
        /// water quality and wave polygon paths when those modules are on.
        /// </summary>
        private void WriteEESetting(IniFile fi, string Section)
        {


            fi.WriteInteger(Section, "TimeFormat", Settings.TimePrec);
            fi.WriteInteger(Section, "HeightFormat", Settings.HeightPrec);
            fi.WriteInteger(Section, "LengthFormat", Settings.LengthPrec);
            fi.WriteInteger(Section, "WriteValuesLen", Settings.ValueLength);


            Write_EE_Boundaries(fi, "Settings"); //write boundaries as bc groups, each group has same series, control structures etc
            Write_WQ_Controls(fi, "Settings");
            WriteEEHarmonics(fi);


            if (m_model.IsWaterQualityOn)
            {

                fi.WriteString("RPEM", "PolyFile", m_model.WQModule.RPEM.PolyFile);
                fi.WriteInteger("WQControls", "nCSeries", m_model.WQModule.CWQSR.Count);  //just for reference. would be cleaned up in model.RefreshWQ()   
            }

            if (m_model.IsWaveOn)
            {
                fi.WriteString("Wave", "PolyFile", m_model.WaveModule.PolyFile);
            }
        }
        /// <summary>
        /// Returns the run log as text with CRLF line breaks turned into &lt;br&gt;, preferring
        /// EFDC_LOG.HTML over EFDC_LOG.EE when both exist. It returns an empty string for a null
        /// work folder, for no log file, or after a read error has been shown.
        /// </summary>
        public string ReadLogReport(Model model)
        {


            if (model.WorkPath == null)
            {
                return String.Empty;
            }

            var path = Path.Combine(model.WorkPath, "EFDC_LOG.EE");
            if (File.Exists(Path.Combine(model.WorkPath, "EFDC_LOG.HTML")))
                path = Path.Combine(model.WorkPath, "EFDC_LOG.HTML");

            var fileLog = String.Empty;

            try
            {
                if (File.Exists(path))
                {
                    try
                    {
                        // Opens with FileShare.ReadWrite so the log can be read while another
                        // writer still holds it open.
                        using (StreamReader sr = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        {
                            fileLog = sr.ReadToEnd();
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(path, ex);
                    }
                    // After a failed read fileLog is still empty, so this replace leaves it empty.
                    fileLog = fileLog.Replace("\r\n", "<br>");
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);

            }
            return fileLog;
        }

        /// <summary>
        /// Fills the five calibration folder slots under workPath. Slots 0 and 4 use the same
        /// subfolder, and so do slots 1 and 3.
        /// </summary>
        public void UpdateCalibWorkPath(string workPath)
        {
            m_model.Calibration.Calib_Paths[0] = FolderEE.CheckFolder(workPath, @"#calib_plots\", false);
            m_model.Calibration.Calib_Paths[1] = FolderEE.CheckFolder(workPath, @"#calib_export\", false);
            m_model.Calibration.Calib_Paths[2] = FolderEE.CheckFolder(workPath, @"#calib_stats\", false);
            m_model.Calibration.Calib_Paths[3] = FolderEE.CheckFolder(workPath, @"#calib_export\", false);
            m_model.Calibration.Calib_Paths[4] = FolderEE.CheckFolder(workPath, @"#calib_plots\", false);
        }

        /// <summary>
        /// Overwrites EFDC_LOG.HTML in path with m_model.Run_Log.
        /// </summary>
        public void WriteEFDC_Log(string path)
        {
            StreamWriter fo = new StreamWriter(Path.Combine(path, "EFDC_LOG.HTML"));
            fo.Write(m_model.Run_Log);
            fo.Close();
        }
        /// <summary>
        /// Rewrites the whole project file in UTF-16, replacing any existing content. Any exception
        /// is reported through ShowReadWriteFileError, and a file already partly written stays on
        /// disk.
        /// </summary>
        public void WriteToFile(string strFileName, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            Console.WriteLine("Writing EFDC.EE");
            try
            {
                using (StreamWriter fo = new StreamWriter(strFileName, false, System.Text.Encoding.Unicode))
                {

                    fo.WriteLine("[General]");
                    fo.WriteLine("ProjectName=" + m_model.RunTitle);
                    // yyyy-MM-dd is one of the exact formats that Read_EE_General accepts.
                    fo.WriteLine("DateBase={0:yyyy-MM-dd}", m_model.Timing.DateBase);
                    fo.WriteLine("ModelEnd={0:yyyy-MM-dd HH:mm:ss}", m_model.Timing.DateEnd);
                    fo.WriteLine("DateFormat=yyyy-MM-dd HH:mm:ss");
                    // Stamped with local time.
                    fo.WriteLine("ProjectSaved={0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                    fo.WriteLine("nAVIFrames=1");
                    fo.WriteLine("nAVISkip=1");
                    fo.WriteLine("PrinterOrient=1");
                    fo.WriteLine("picScaleUnits=0");
                    fo.WriteLine("picScaleShow=True");
                    fo.WriteLine("dHSPFStart=");
                    fo.WriteLine("dHSPFEnd=");
                    fo.WriteLine("bStreamPower=False");
                    fo.WriteLine("bEnglish=False");
                    fo.WriteLine("SecchiFactor=1.8");
                    fo.WriteLine("MinimumSedimentThickness=0.001");
                    fo.WriteLine("SedimentBedExag=1");
                    fo.WriteLine("SedimentBedLayers=1");
                    fo.WriteLine("C2DW=0.45");
                    fo.WriteLine("ActiveIJ_Auto=20000");
                    fo.WriteLine("nThreads=");
                    fo.WriteLine("WQPSL_Int=1");
                    fo.WriteLine("WaveCellsFile=");
                    fo.WriteLine("RPEMCellsFile=");
                    fo.WriteLine("bUseSnapshots=False");
                    fo.WriteLine("UTMzone=");
                    fo.WriteLine("HMDPath={0}", m_model.HydroModule.HMDSubSetFile);
                    fo.WriteLine("bForceBC2=False");

                    fo.WriteLine("SWAN_Path=" + this.m_model.AnalysisPath);
                    fo.WriteLine("SWAN_Path_GRP=");
                    fo.WriteLine("SWAN_Path_LOC=");
                    fo.WriteLine("SWAN_Path_TBL=");
                    fo.WriteLine("SWAN_GridOpts=0");
                    fo.WriteLine("nTracers={0}", m_model.nTracers);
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
                    fo.WriteLine("nPicRefFrames=0");
                    fo.WriteLine();





                    Write_EE_Boundaries(fo, fileFormat);
                    WriteEEHarmonics(fo);
                    WriteEEBedCores(fo);

                    // Dia_n lines and the sediment module's own keys go under the same [Sediments]
                    // header, which Read_EE_Setting reads.
                    if (m_model.IsSedimentOn)
                    {
                        Write_EE_Sediment(fo);
                        m_model.SedimentModule.WriteIniFile(fo);
                    }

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



                    EE_Calibration.Write_EE_Calibrations(fo, m_model, "Calibration", fileFormat);
                    EE_Calibration.Write_SavedPlots(fo, m_model, "SavedPlots");
                    // For EEMS10 output there is no Precision section; the Setting section's
                    // TimeFormat, HeightFormat and LengthFormat keys hold the same values.
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        WriteEEPrecition(fo, "Precision");
                    }

                  

                    WriteEESetting(fo, "Setting", fileFormat);



                    WriteEEVegetation(fo, "Vegetation");
                    WriteEEGWSeePage(fo, "Seepage");
                    WriteEEHabitat(fo, "Habitat");
                    WriteEESedimentBedIC(fo, "SedimentBedIC");
                    EVRALIX.TS_General.Write_EE_TSLayout(fo, "TSLayout");




                }

            }
            catch (Exception e1)
            {
                CommonLib.ShowReadWriteFileError(strFileName, e1);
            }
        }

        /// <summary>
        /// Puts an HTML "Save As" entry with title, time, source and target paths and a line of 100
        /// asterisks in front of Run_Log, then writes the log to savePath. WriteEFDC_Log writes
        /// m_model.Run_Log, so the new entry reaches the file only when the argument is that same
        /// field.
        /// </summary>
        public void WriteSaveAsChangeLog(ref string Run_Log, string savePath)
        {
            try
            {

                string entry = "";

                string separator = string.Concat(System.Linq.Enumerable.Repeat<string>("*", 100));
                entry += string.Format("<br/><b>Save As</b> for Run Title: <b>{0}</b>   at  <b>{1}</b><br/><b>From</b>: {2}<br/><b>To</b>: {3}<br/>", new object[]
                {
                    this.m_model.Title,
                    System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    this.m_model.WorkPath,
                    savePath,
                });
                entry = entry + "<br/>" + separator + "<br/>";
                Run_Log = entry + Run_Log;
                this.WriteEFDC_Log(savePath);
            }



            catch (Exception ex)
            {
                // Failures are only printed to the console.
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Puts a "Begin Run" entry with the run ID and time in front of Run_Log and writes the log
        /// to savePath, under the same rule as WriteSaveAsChangeLog about which string is written.
        /// </summary>
        public void WriteChangeLogWhenRunningModel(ref string Run_Log, string savePath)
        {
            try
            {

                string text = "";

                text += string.Format("<br/><b>Begin Run</b> for RunID:  <b>{0}</b>  at  {1}<br/>", this.m_model.RunID, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                text += "<br/>";


                Run_Log = text + Run_Log;
                this.WriteEFDC_Log(savePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
















        /// <summary>
        /// Writes only the drifter group count; the groups follow in their own sections.
        /// </summary>
        private void Write_EE_Drifter(StreamWriter fo)
        {
            fo.WriteLine("[{0}]", "Drifters");

            fo.WriteLine("nDrifterGroups={0}", m_model.LPTModule.DrifterGroup.Count);


        }
        /// <summary>
        /// Writes a diameter only for classes not flagged non-cohesive, keyed by list position plus
        /// 1, so the numbers can skip. Read_EE_Setting matches by index, so gaps cause no shift.
        /// </summary>
        private void Write_EE_Sediment(StreamWriter fo)
        {
            fo.WriteLine("[{0}]", "Sediments");

            var classes = m_model.SedimentModule.Classes;
            for (int i = 0; i < classes.Count; i++)
            {
                if (!classes[i].IsNonCohesive)
                    fo.WriteLine("Dia_{0}={1}", i + 1, classes[i].SEDDIA);



            }
        }


        /// <summary>
        /// Sections are Drifter_Group1, Drifter_Group2 and so on in list order;
        /// Read_EE_DrifterGroup reads them back by the same position.
        /// </summary>
        private void Write_EE_DrifterGroup(StreamWriter fo)
        {
            int i = 1;

            foreach (var item in m_model.LPTModule.DrifterGroup)
            {
                var name = String.Format("[Drifter_Group{0}]", i++);
                fo.WriteLine(name);
                item.WriteEEFile(fo);
            }
        }

        /// <summary>
        /// Loads each existing drifter group from its numbered section and turns off symbol styling
        /// on both symbols when the LPT module reports no symbol style. The file's count is not
        /// used, so only groups the model already has are filled.
        /// </summary>
        public void Read_EE_DrifterGroup(IniFile fi)
        {
            if (m_model.LPTModule == null)
                return;

            int i = 1;


            foreach (var item in m_model.LPTModule.DrifterGroup)
            {
                item.ReadIniFile(fi, String.Format("Drifter_Group{0}", i++), false);

                if (m_model.LPTModule.NoSymbolStyle())
                {
                    item.Symbol.NoStyle = true;
                    item.SymbolIC.NoStyle = true;
                }

            }
        }
        /// <summary>
        /// Writes the Setting, TS layout and calibration layout sections only. The Setting section
        /// is always written in EEMS10 form, whatever fileFormat is passed.
        /// </summary>
        public void WriteToFileIni(string strFileName, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            string tt = "EFDC+ Explorer";
            try
            {
                using (StreamWriter fo = new StreamWriter(strFileName, false, System.Text.Encoding.Unicode))
                {
                    tt = "Setting";

                    WriteEESetting(fo, tt, Constants.Enums.InputFormat.EEMS10);
                    EVRALIX.TS_General.Write_EE_TSLayout(fo, "TSLayout");
                    EVRALIX.TS_General.Write_EE_Chart_CalLayouts(fo, "CalLayouts");



                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(strFileName, ex);
            }
        }
        /// <summary>
        /// Writes the section only when the model has a sediment bed, using the keys
        /// Read_EE_SedimentBedIC reads.
        /// </summary>
        public void WriteEESedimentBedIC(StreamWriter fo, string Section)
        {
            if (m_model.SedimentBed != null)
            {
                var sBed = m_model.SedimentBed;
                fo.WriteLine("[{0}]", Section);
                fo.WriteLine("NumberOfInitialLayer={0}", sBed.NumberOfInitialLayer);
                fo.WriteLine("MinSurfThickness={0}", sBed.MinSurfThickness);
                fo.WriteLine("MinThickness={0}", sBed.MinThickness);
            }
        }
        #endregion

        /// <summary>
        /// Build BC Groups (iterates by type).
        /// </summary> 
        public void BuidBCGroups()
        {
            //1) Flow
            string bcName = "";
            // Each of the five blocks below merges unnamed groups: an unnamed group takes the
            // cells of every later unnamed group that it does not already hold, those later groups
            // are dropped, and the receiving group gets a name such as Flow01 when it gained
            // cells.
            int iGrp = 0;
            bcName = "Flow";
            // bys marks groups absorbed into an earlier one; the list is rebuilt from the unmarked
            // groups at the end of each block.
            bool[] bys = new bool[m_model.BcGroupFlow.Count];
            iGrp = 0;
            List<BoundaryGroup> lstNewGrp = new List<BoundaryGroup>();
            for (int i = 0; i < m_model.BcGroupFlow.Count; i++)
            {
                var level = m_model.BcGroupFlow[i];
                //If Group has been proessed skip
                if (bys[i]) continue;

                //Check if group is Free
                if (!string.IsNullOrEmpty(level.Name) && !string.IsNullOrWhiteSpace(level.Name))
                    continue;
                List<BcFlowCell> lstAdd = new List<BcFlowCell>();
                //Duplicates
                for (int j = i + 1; j < m_model.BcGroupFlow.Count; j++)
                {
                    var levelinner = m_model.BcGroupFlow[j];
                    if (!string.IsNullOrEmpty(levelinner.Name) && !string.IsNullOrWhiteSpace(levelinner.Name))
                        continue;

                    // Example: A (3,4) unnamed, B named "River", C (3,4) and (5,6) unnamed, D
                    // (7,8) unnamed. A gets (5,6) and (7,8) and is named Flow01; C and D are
                    // dropped, leaving [A, B].
                    foreach (BcFlowCell cellinner in levelinner.Cells)
                    {
                        bool found = false;
                        foreach (BcFlowCell cell in level.Cells)
                        {
                            // A cell is added only when the outer group has no cell at those
                            // coordinates. Each inner cell is added at most once.
                            var res = ((BoundaryCell)cell).FindBcCell(cellinner.IPS, cellinner.JPS);
                            if (res != null)
                                found = true;
                        }
                        if (!found)
                            lstAdd.Add(cellinner);
                    }
                    // An inner group is marked absorbed even when all its cells were already
                    // present, so it is dropped without adding anything.
                    bys[j] = true;
                }

                if (lstAdd.Count > 0)
                {
                    iGrp = iGrp + 1; //increment new-group-name counter
                    // The counter is formatted with two digits, so the third new group is named
                    // Flow03.
                    level.Name = string.Format("{0}{1:00}", bcName, iGrp);
                    foreach (var cell in lstAdd)
                        level.Add(cell);
                }
            }
            for (int i = 0; i < bys.Length; i++)
                if (!bys[i])
                    lstNewGrp.Add(m_model.BcGroupFlow[i]);
            m_model.BcGroupFlow = lstNewGrp;


            //2) Structs
            bcName = "QCtl";
            iGrp = 0;
            bys = new bool[m_model.BcGroupStruct.Count];
            for (int i = 0; i < m_model.BcGroupStruct.Count; i++)
            {
                var level = m_model.BcGroupStruct[i];
                if (bys[i]) continue;
                if (!string.IsNullOrEmpty(level.Name) && !string.IsNullOrWhiteSpace(level.Name))
                    continue;

                List<BcStructCell> lstAdd = new List<BcStructCell>();
                for (int j = i + 1; j < m_model.BcGroupStruct.Count; j++)
                {
                    var levelinner = m_model.BcGroupStruct[j];
                    // Structure groups are merged only with groups of the same Type.
                    if (level.Type != levelinner.Type) continue;
                    if (!string.IsNullOrEmpty(levelinner.Name) && !string.IsNullOrWhiteSpace(levelinner.Name))
                        continue;

                    foreach (BcStructCell cellinner in levelinner.Cells)
                    {
                        bool found = false;
                        foreach (BcStructCell cell in level.Cells)
                        {
                            var res = ((BoundaryCell)cell).FindBcCell(cellinner.IQCTLU, cellinner.JQCTLU);
                            // A cell counts as new unless an outer cell has both its upstream and
                            // its downstream cell. Each inner cell is added at most once.
                            if (res != null && ((BoundaryCell)cell).FindBcCell(cellinner.IQCTLD, cellinner.JQCTLD) != null)
                                found = true;
                        }
                        if (!found)
                            lstAdd.Add(cellinner);
                    }
                    bys[j] = true;

                }
                if (lstAdd.Count > 0)
                {
                    iGrp = iGrp + 1;
                    level.Name = string.Format("{0}{1:00}", bcName, iGrp);
                    foreach (var cell in lstAdd)
                        level.Add(cell);
                }
            }
            lstNewGrp = new List<BoundaryGroup>();
            for (int i = 0; i < bys.Length; i++)
                if (!bys[i])
                    lstNewGrp.Add(m_model.BcGroupStruct[i]);
            m_model.BcGroupStruct = lstNewGrp;

            //3) Levels
            iGrp = 0;
            bys = new bool[m_model.BcGroupLevel.Count];
            for (int i = 0; i < m_model.BcGroupLevel.Count; i++)
            {
                var levelouter = m_model.BcGroupLevel[i];
                // The name prefix follows the outer group's head direction, but one counter is
                // shared by all four directions, so names can run HeadE01 then HeadN02.
                if (levelouter.Type == BoundaryType.Head_East) bcName = "HeadE";
                if (levelouter.Type == BoundaryType.Head_North) bcName = "HeadN";
                if (levelouter.Type == BoundaryType.Head_South) bcName = "HeadS";
                if (levelouter.Type == BoundaryType.Head_West) bcName = "HeadW";
                if (bys[i]) continue;
                List<BcLevelCell> lstAdd = new List<BcLevelCell>();
                if (!string.IsNullOrEmpty(levelouter.Name) && !string.IsNullOrWhiteSpace(levelouter.Name))
                    continue;
                for (int j = i + 1; j < m_model.BcGroupLevel.Count; j++)
                {
                    var levelinner = m_model.BcGroupLevel[j];
                    // Unlike the other blocks, this inner loop also skips groups that are already
                    // absorbed, and it merges only groups of the same Type.
                    if (bys[j]) continue;
                    if (levelouter.Type != levelinner.Type) continue;
                    if (!string.IsNullOrEmpty(levelinner.Name) && !string.IsNullOrWhiteSpace(levelinner.Name))
                        continue;

                    foreach (BcLevelCell bceleInner in levelinner.Cells)
                    {
                        bool found = false;
                        foreach (BcLevelCell bceleOuter in levelouter.Cells)
                        {
                            var res = ((BoundaryCell)bceleOuter).FindBcCell(bceleInner.IBBC, bceleInner.JBBC);
                            if (res != null)
                                found = true;
                        }
                        if (!found)
                            lstAdd.Add(bceleInner);
                    }
                    bys[j] = true;
                }

                if (lstAdd.Count > 0)
                {
                    iGrp = iGrp + 1;
                    levelouter.Name = string.Format("{0}{1:00}", bcName, iGrp);
                    foreach (var bceleInner in lstAdd)
                        levelouter.Add(bceleInner);
                }
            }
            lstNewGrp = new List<BoundaryGroup>();
            for (int i = 0; i < bys.Length; i++)
                if (!bys[i])
                    lstNewGrp.Add(m_model.BcGroupLevel[i]);
            m_model.BcGroupLevel = lstNewGrp;

            //4) WithdrawalReturn
            bcName = "W/R";
            iGrp = 0;
            bys = new bool[m_model.BcGroupWR.Count];
            for (int i = 0; i < m_model.BcGroupWR.Count; i++)
            {
                var level = m_model.BcGroupWR[i];
                if (bys[i]) continue;
                if (!string.IsNullOrEmpty(level.Name) && !string.IsNullOrWhiteSpace(level.Name))
                    continue;
                List<BcWRCell> lstAdd = new List<BcWRCell>();
                for (int j = i + 1; j < m_model.BcGroupWR.Count; j++)
                {
                    var levelinner = m_model.BcGroupWR[j];
                    if (!string.IsNullOrEmpty(levelinner.Name) && !string.IsNullOrWhiteSpace(levelinner.Name))
                        continue;

                    foreach (BcWRCell cellinner in levelinner.Cells)
                    {
                        bool found = false;
                        foreach (BcWRCell cell in level.Cells)
                        {
                            var res = ((BoundaryCell)cell).FindBcCell(cellinner.IWRU, cellinner.JWRU);
                            // Same rule as structures, using the withdrawal and return cells.
                            if (res != null && ((BoundaryCell)cell).FindBcCell(cellinner.IWRD, cellinner.JWRD) != null)
                                found = true;
                        }
                        if (!found)
                            lstAdd.Add(cellinner);
                    }
                    bys[j] = true;
                }
                if (lstAdd.Count > 0)
                {
                    iGrp = iGrp + 1;
                    // The prefix contains a slash, so names come out as W/R01, W/R02 and so on.
                    level.Name = string.Format("{0}{1:00}", bcName, iGrp);
                    foreach (var cell in lstAdd)
                        level.Add(cell);
                }
            }
            lstNewGrp = new List<BoundaryGroup>();
            for (int i = 0; i < bys.Length; i++)
                if (!bys[i])
                    lstNewGrp.Add(m_model.BcGroupWR[i]);
            m_model.BcGroupWR = lstNewGrp;


            //5) JetPlume
            bcName = "JP";
            iGrp = 0;
            bys = new bool[m_model.BcGroupJet.Count];
            for (int i = 0; i < m_model.BcGroupJet.Count; i++)
            {
                var level = m_model.BcGroupJet[i];
                if (bys[i]) continue;
                if (!string.IsNullOrEmpty(level.Name) && !string.IsNullOrWhiteSpace(level.Name))
                    continue;
                List<BcJetPlumeCell> lstAdd = new List<BcJetPlumeCell>();
                for (int j = i + 1; j < m_model.BcGroupJet.Count; j++)
                {
                    var levelinner = m_model.BcGroupJet[j];
                    if (!string.IsNullOrEmpty(levelinner.Name) && !string.IsNullOrWhiteSpace(levelinner.Name))
                        continue;

                    foreach (BcJetPlumeCell cellinner in levelinner.Cells)
                    {
                        bool found = false;
                        foreach (BcJetPlumeCell cell in level.Cells)
                        {
                            // Jet cells are compared on IUPJP and JUPJP, while getBoundaryCell
                            // sets only the downstream indices of a jet cell.
                            var res = ((BoundaryCell)cell).FindBcCell(cellinner.IUPJP, cellinner.JUPJP);
                            if (res != null)
                                found = true;
                        }
                        if (!found)
                            lstAdd.Add(cellinner);
                    }
                    bys[j] = true;
                }

                if (lstAdd.Count > 0)
                {
                    iGrp = iGrp + 1;
                    level.Name = string.Format("{0}{1:00}", bcName, iGrp);
                    foreach (var cell in lstAdd)
                        level.Add(cell);
                }
            }
            lstNewGrp = new List<BoundaryGroup>();
            for (int i = 0; i < bys.Length; i++)
                if (!bys[i])
                    lstNewGrp.Add(m_model.BcGroupJet[i]);
            // Like the other four lists, the model's jet list is replaced by a new list holding
            // only the groups that were not absorbed.
            m_model.BcGroupJet = lstNewGrp;
        }

    }
}
