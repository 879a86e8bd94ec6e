/*
 * Loads and saves a model's calibration settings, station lists and saved-plot lists in an
 * INI-style settings file, and lets the user add or remove calibration stations through a dialog.
 * Reading starts at Read_EE_Calibrations: it fills the scalar settings through
 * Read_EE_Calibration, resolves output folders and layout files against the settings file's
 * folder, then rebuilds each station list. Writing follows the same order through
 * Write_EE_Calibrations, Write_EE_Calibration and Write_EE_File, which emit numbered sections. The
 * static members here, the TS_General series lists and FileEE.PlotExtention are shared by every
 * model, so one model's read or init changes them for all.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using static EVRALIX.Common.Utilities;
using EVRALIX.Controls;
using EVRALIX.EE;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class EE_Calibration
    {
        /// <summary>
        /// Static, so one list is shared by every EE_Calibration instance and every model, not held
        /// per model.
        /// </summary>
        public static List<Station> Stations = new List<Station>();
        /// <summary>
        /// Static comparison type shared across instances; nothing in this file reads or sets it.
        /// </summary>
        public static ComparisonType Calitype;
        /// <summary>
        /// Static list shared by all instances; nothing in this file reads or sets it.
        /// </summary>
        public static List<int> GroupsIdx = new List<int>();

        /// <summary>
        /// Static cruise object shared across all instances; nothing in this file reads or sets it.
        /// </summary>
        public static Cruise Cruise;


        public EE_Calibration(Model model)
        {
            m_model = model;
        }

        /// <summary>
        /// The new ID is one more than the matching list's current count: with 3 TS stations the
        /// new one gets ID 4 and the name "Station_4". For any type other than TS, HF or VP, n
        /// stays 0, so the ID is 1. The station goes into a list only when the dialog returns OK,
        /// but stn is returned in every case, so callers must not assume it was added. The menu and
        /// report refresh always run, and they use the manager's active model form, not m_model's
        /// form.
        /// </summary>
        public static void AddtoCalibration(object cell, Model m_model, Form m_parent, ModelManager m_manager, ComparisonType type, out Station stn)
        {
            int n = 0;
            switch (type)
            {
                case ComparisonType.TS:
                    n = m_model.CalTS.Count;
                    break;
                case ComparisonType.HF:
                    n = m_model.CalHF.Count;
                    break;
                case ComparisonType.VP:
                    n = m_model.CalVP.Count;
                    break;
            }
            Station station = new Station(0);
            station.Type = ComparisonType.TS;
            station.ID = n + 1;
            station.Name = "Station_" + (n + 1).ToString();
            // A Cell gives its centre coordinates (Xc, Yc). A Point3D gives its X and Y. Any other
            // object leaves X and Y at the values the Station(0) constructor set.
            if (cell is Cell)
            {
                station.X = (cell as Cell).Xc;
                station.Y = (cell as Cell).Yc;
            }
            else if (cell is Point3D)
            {
                station.X = (cell as Point3D).X;
                station.Y = (cell as Point3D).Y;
            }
            frmCalibParams frmStationElv = new frmCalibParams(m_model, station, type);
            Utilities.SetControlCenter(m_parent, frmStationElv);
            if (frmStationElv.ShowDialog(m_parent) == DialogResult.OK)
            {
                // Called only after the dialog accepts the station, so it sees the values the user
                // entered before the station enters the list.
                station.GetViewParametersCode(m_model);
                switch (type)
                {
                    case ComparisonType.TS:
                        m_model.CalTS.Add(station);
                        break;
                    case ComparisonType.HF:
                        m_model.CalHF.Add(station);
                        break;
                    case ComparisonType.VP:
                        m_model.CalVP.Add(station);
                        break;
                    default:
                        break;
                }
            }
            stn = station;
            ((m_manager.ActiveModel as Model).Form as frmModelControl).UpdateMenu();
            switch (type)
            {
                case ComparisonType.TS:
                    ((m_manager.ActiveModel as Model).Form as frmModelControl).ShowReport(m_model, MainMenuItems.TimeSeriesCalibration);
                    break;
                case ComparisonType.HF:
                    ((m_manager.ActiveModel as Model).Form as frmModelControl).ShowReport(m_model, MainMenuItems.HiFreqCalibration);
                    break;
                case ComparisonType.VP:
                    ((m_manager.ActiveModel as Model).Form as frmModelControl).ShowReport(m_model, MainMenuItems.VProfilePlot);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Does nothing unless stn is a Station. FX and CR stations are not removed by this method,
        /// yet the menu is still refreshed for them. Remove takes out the first match only, so a
        /// station held twice in a list keeps one copy.
        /// </summary>
        public static void RemoveCalibration(object stn, Model m_model, Form m_parent, ModelManager m_manager, ComparisonType type)
        {
            if (!(stn is Station))
                return;
            switch (type)
            {
                case ComparisonType.TS:

                    if (stn is Station)
                    {
                        m_model.CalTS.Remove((Station)stn);
                    }
                    break;
                case ComparisonType.HF:
                    if (stn is Station)
                    {
                        m_model.CalHF.Remove((Station)stn);
                    }
                    break;
                case ComparisonType.VP:
                    if (stn is Station)
                    {
                        m_model.CalVP.Remove((Station)stn);
                    }
                    break;
            }

            ((m_manager.ActiveModel as Model).Form as frmModelControl).UpdateMenu();
            switch (type)
            {
                case ComparisonType.TS:
                    ((m_manager.ActiveModel as Model).Form as frmModelControl).ShowReport(m_model, MainMenuItems.TimeSeriesCalibration);
                    break;
                case ComparisonType.HF:
                    ((m_manager.ActiveModel as Model).Form as frmModelControl).ShowReport(m_model, MainMenuItems.HiFreqCalibration);
                    break;
                case ComparisonType.VP:
                    ((m_manager.ActiveModel as Model).Form as frmModelControl).ShowReport(m_model, MainMenuItems.VProfilePlot);
                    break;

            }
        }

        /// <summary>
        /// Builds five series in a fixed order: layer average (blue), layer minimum (green), layer
        /// maximum (cyan), observed data drawn as symbols only (red), and a fifth brown series. The
        /// list is rebuilt only when it does not already hold exactly five items. So once it is
        /// filled, later label changes in model.Calibration do not reach the titles unless the list
        /// is emptied first.
        /// </summary>
        public static void InitMMASeries(Model model)
        {
            if (TS_General.MMASeries.Count == 5) return;
            TS_General.MMASeries.Clear();
            EFDCSeries sr = new EFDCSeries();
            sr.LineStyle.Color = System.Drawing.Color.Blue;
            // With a null model the defaults "Model" and "Data" are used instead of the
            // calibration labels. The [N] token stays in the title text as written.
            sr.Title = string.Format("[N] - {0}, Layer Avg", model == null ? "Model" : model.Calibration.ModelLabel);
            TS_General.MMASeries.Add(sr);
            sr = new EFDCSeries();
            sr.LineStyle.Color = System.Drawing.Color.Green;
            sr.Title = string.Format("[N] - {0}, Layer Min", model == null ? "Model" : model.Calibration.ModelLabel);
            TS_General.MMASeries.Add(sr);
            sr = new EFDCSeries();
            sr.LineStyle.Color = System.Drawing.Color.Cyan;
            sr.Title = string.Format("[N] - {0}, Layer Max", model == null ? "Model" : model.Calibration.ModelLabel);
            TS_General.MMASeries.Add(sr);
            sr = new EFDCSeries();
            sr.ShowLine = false;
            sr.ShowSymbol = true;
            sr.LineStyle.Color = System.Drawing.Color.Red;
            sr.Title = string.Format("[N] - {0}", model == null ? "Data" : model.Calibration.DataLabel);
            TS_General.MMASeries.Add(sr);
            sr = new EFDCSeries();
            sr.LineStyle.Color = System.Drawing.Color.Brown;
            sr.Title = "[N] 5";
            TS_General.MMASeries.Add(sr);
        }
        /// <summary>
        /// Same guard and null-model defaults as InitMMASeries, but for the data list: a model
        /// series with the [L] token in its title, a data series, then three numbered series. The
        /// list is left alone whenever it already holds exactly five entries.
        /// </summary>
        public static void InitDataSeries(Model model)
        {
            if (TS_General.DataSeries.Count == 5) return;
            TS_General.DataSeries.Clear();
            EFDCSeries sr = new EFDCSeries();
            sr.LineStyle.Color = System.Drawing.Color.Blue;
            sr.Title = string.Format("[N] - {0}, [L]", model == null ? "Model" : model.Calibration.ModelLabel);
            TS_General.DataSeries.Add(sr);
            sr = new EFDCSeries();
            sr.LineStyle.Color = System.Drawing.Color.Red;
            sr.Title = string.Format("[N] - {0}", model == null ? "Data" : model.Calibration.DataLabel);
            TS_General.DataSeries.Add(sr);
            sr = new EFDCSeries();
            sr.LineStyle.Color = System.Drawing.Color.Cyan;
            sr.Title = "[N] 3";
            TS_General.DataSeries.Add(sr);
            sr = new EFDCSeries();
            sr.LineStyle.Color = System.Drawing.Color.Green;
            sr.Title = "[N] 4";
            TS_General.DataSeries.Add(sr);
            sr = new EFDCSeries();
            sr.LineStyle.Color = System.Drawing.Color.Brown;
            sr.Title = "[N] 5";
            TS_General.DataSeries.Add(sr);
        }


        /// <summary>
        /// The scalar settings, folders and layout files always come from the fixed "Calibration"
        /// section. Only the station lists and CRStationPath come from the section argument.
        /// CRStationPath is therefore read twice, and the read from the section argument overwrites
        /// the value Read_EE_Calibration set.
        /// </summary>
        public static void Read_EE_Calibrations(Model model, IniFile fi, string section)
        {
            string SECTION = "Calibration";
            // Read_EE_Calibration dereferences model without a null check, so a null model fails
            // here before the null check that follows.
            Read_EE_Calibration(model, fi, SECTION);
            if (model != null)
            {
                // Five slots use three folders: slots 0 and 4 share the plots folder, slots 1 and
                // 3 share the export folder, and slot 2 is the stats folder. Each sits under the
                // model's work path.
                model.Calibration.Calib_Paths[0] = FolderEE.CheckFolder(model.WorkPath, "#calib_plots" + Path.DirectorySeparatorChar, false);
                model.Calibration.Calib_Paths[1] = FolderEE.CheckFolder(model.WorkPath, "#calib_export" + Path.DirectorySeparatorChar, false);
                model.Calibration.Calib_Paths[2] = FolderEE.CheckFolder(model.WorkPath, "#calib_stats" + Path.DirectorySeparatorChar, false);
                model.Calibration.Calib_Paths[3] = FolderEE.CheckFolder(model.WorkPath, "#calib_export" + Path.DirectorySeparatorChar, false);
                model.Calibration.Calib_Paths[4] = FolderEE.CheckFolder(model.WorkPath, "#calib_plots" + Path.DirectorySeparatorChar, false);

            }
            // This loop runs even when model is null, so a null model fails here although the
            // block above checks for it. A stored Path_n value replaces the computed folder only
            // when that directory is reached within 2 s; otherwise the folder from CheckFolder stays.
            // Folders and layout paths saved relative (RelativeLayoutPath) resolve against the settings file's folder.
            string iniDir = Path.GetDirectoryName(Path.GetFullPath(fi.FileName));
            // Each Path_n key is numbered from 1, so slot 0 is stored as Path_1. This matches what
            // Write_EE_Calibrations emits.
            for (int i = 0; i < model.Calibration.Calib_Paths.Length; i++)
            {
                if (DirectoryExistsWithTimeout(ResolveLayoutPath(iniDir, fi.ReadString(SECTION, string.Format("Path_{0}", i + 1), model.Calibration.Calib_Paths[i])), TimeSpan.FromSeconds(2)))
                    model.Calibration.Calib_Paths[i] = ResolveLayoutPath(iniDir, fi.ReadString(SECTION, string.Format("Path_{0}", i + 1), model.Calibration.Calib_Paths[i]));
            }
            // The default layout paths are built from slot 0 after the loop above has applied any
            // stored override. A stored Path_1 therefore moves every default layout file as well.
            string defaultPath = model.Calibration.Calib_Paths[0];
            string defaultFilePath = Path.Combine(defaultPath, "CalTS_Layout.cts");
            model.Calibration.LayoutFile[0] = ResolveLayoutPath(iniDir, fi.ReadString(SECTION, "TSLayoutFile", defaultFilePath));
            defaultFilePath = Path.Combine(defaultPath, "CalCP_Layout.ccp");
            model.Calibration.LayoutFile[1] = ResolveLayoutPath(iniDir, fi.ReadString(SECTION, "CPLayoutFile", defaultFilePath));
            defaultFilePath = Path.Combine(defaultPath, "CalHF_Layout.chf");
            // The layout slots do not follow key order: TS uses 0, CP 1, VP 2, HF 3, FX 4, and CR
            // and CRP both use 5. Write_EE_Calibrations uses the same mapping.
            model.Calibration.LayoutFile[3] = ResolveLayoutPath(iniDir, fi.ReadString(SECTION, "HFLayoutFile", defaultFilePath));
            defaultFilePath = Path.Combine(defaultPath, "CalVP_Layout.cvp");
            model.Calibration.LayoutFile[2] = ResolveLayoutPath(iniDir, fi.ReadString(SECTION, "VPLayoutFile", defaultFilePath));
            defaultFilePath = Path.Combine(defaultPath, "CalFX_Layout.cfx");
            model.Calibration.LayoutFile[4] = ResolveLayoutPath(iniDir, fi.ReadString(SECTION, "FXLayoutFile", defaultFilePath));
            defaultFilePath = Path.Combine(defaultPath, "CalCR_Layout.crl");
            model.Calibration.LayoutFile[5] = ResolveLayoutPath(iniDir, fi.ReadString(SECTION, "CRLayoutFile", defaultFilePath));
            defaultFilePath = Path.Combine(defaultPath, "CalCRP_Layout.crp");
            // Slot 5 is assigned a second time here, so after this read it holds the CRPLayoutFile
            // value (or its default), not CRLayoutFile.
            model.Calibration.LayoutFile[5] = ResolveLayoutPath(iniDir, fi.ReadString(SECTION, "CRPLayoutFile", defaultFilePath));

            // Each list is emptied before it is refilled, so stations from an earlier load do not
            // survive. The n…Calib key gives the number of station sections Read_EE_Calib reads.
            model.CalTS.Clear();
            model.CalTS.AddRange(Read_EE_Calib(model, fi, section, "nTSCalib", ComparisonType.TS));

            model.CalHF.Clear();
            model.CalHF.AddRange(Read_EE_Calib(model, fi, section, "nHFCalib", ComparisonType.HF));

            model.CalVP.Clear();
            model.CalVP.AddRange(Read_EE_Calib(model, fi, section, "nVPCalib", ComparisonType.VP));

            model.CalFlux.Clear();
            model.CalFlux.AddRange(Read_EE_Calib(model, fi, section, "nFXCalib", ComparisonType.FX));

            model.CalTrack.Clear();
            model.CalTrack.AddRange(Read_EE_Calib(model, fi, section, "nCRCalib", ComparisonType.CR));

            model.Calibration.CalTrackStationFile = fi.ReadString(section, "CRStationPath", "");
        }

        /// <summary>
        /// Keys missing from the file fall back to one of two things. For some keys it is a fixed
        /// default (TimeTol 5, labels "Model" and "Data", plot extension ".png"). For others it is
        /// the field's current value, so those settings keep what they held before the read.
        /// </summary>
        public static void Read_EE_Calibration(Model model, IniFile fi, string section)
        {
            Calibration calib = model.Calibration;
            calib.ReloadResult = fi.ReadBoolean(section, "LoadResult", false);
            calib.isMultiColumn = fi.ReadBoolean(section, "isMultiColumn", false);
            calib.htmlReport = fi.ReadBoolean(section, nameof(Calibration.htmlReport), false);

            calib.TimeTol = fi.ReadFloat(section, "TimeTolCalib", 5f);
            calib.TimeOffset = fi.ReadFloat(section, "TimeOffsetCalib", calib.TimeOffset);
            calib.Duration = fi.ReadFloat(section, nameof(Calibration.Duration), calib.Duration);
            calib.TBegin = fi.ReadDouble(section, nameof(Calibration.TBegin), calib.TBegin);
            calib.TEnd = fi.ReadDouble(section, nameof(Calibration.TEnd), calib.TEnd);
            calib.isUseLayout = fi.ReadBoolean(section, nameof(Calibration.isUseLayout), calib.isUseLayout);
            calib.isShowtype = fi.ReadBoolean(section, nameof(Calibration.isShowtype), false);
            calib.UseExistingModelExtraction = fi.ReadBoolean(section, nameof(Calibration.UseExistingModelExtraction), false);
            calib.isGenExported = fi.ReadBoolean(section, nameof(Calibration.isGenExported), calib.isGenExported);
            calib.isEntireDataSeries = fi.ReadBoolean(section, nameof(Calibration.isEntireDataSeries), calib.isEntireDataSeries);
            calib.isEntireModelSeries = fi.ReadBoolean(section, nameof(Calibration.isEntireModelSeries), calib.isEntireModelSeries);
            calib.isSplit = fi.ReadBoolean(section, nameof(Calibration.isSplit), calib.isSplit);

            calib.CalTrackStationFile = fi.ReadString(section, "CRStationPath", "");
            calib.ModelLabel = fi.ReadString(section, nameof(Calibration.ModelLabel), "Model");
            calib.DataLabel = fi.ReadString(section, nameof(Calibration.DataLabel), "Data");
            // PlotExtention is a static on FileEE, so this read changes the plot extension for
            // every model, not only this one.
            FileEE.PlotExtention = fi.ReadString(section, "PlotExtention", ".png");

            // The value is split on spaces and commas, and empty tokens are dropped. The five
            // flags are applied only when exactly five tokens result, so "1,1,0" leaves
            // GeneralOpts unchanged. ParseBool gets true as its fallback for a token it cannot
            // read.
            string[] opts = fi.ReadString(section, "AutoGen_Opt", "1,1,1,0,1").Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (opts.Length == 5)
            {
                for (int i = 0; i < 5; i++)
                    calib.GeneralOpts[i] = Utilities.ParseBool(opts[i], true);
            }
            // The default is an empty string, which gives zero tokens. The flags are then
            // overwritten only when the CalTypes array itself is empty. Otherwise the token count
            // must equal the array length.
            opts = fi.ReadString(section, "AutoGen_CalType", "").Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (opts.Length == calib.CalTypes.Length)
            {
                for (int i = 0; i < calib.CalTypes.Length; i++)
                    calib.CalTypes[i] = Utilities.ParseBool(opts[i], true);
            }
            // Same rule as AutoGen_CalType: the stored list is applied only when its token count
            // equals the ErrorFlags length, so a stored list of a different length is ignored
            // entirely.
            opts = fi.ReadString(section, "AutoGen_Errors", "").Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (opts.Length == calib.ErrorFlags.Length)
            {
                for (int i = 0; i < calib.ErrorFlags.Length; i++)
                    calib.ErrorFlags[i] = Utilities.ParseBool(opts[i], true);
            }
        }


        /// <summary>
        /// Each saved-plot list is cleared and then rebuilt from a count key and a section prefix,
        /// for example nSP_2DH with SP_2DH. This is the read side of Write_SavedPlot.
        /// </summary>
        public static void Read_EE_SavedPlots(Model model, IniFile fi, string section)
        {
            model.SavedPlots_2DH.Clear();
            model.SavedPlots_2DH.AddRange(Read_EE_SavePlot(model, fi, section, "nSP_2DH", "SP_2DH"));

            model.SavedPlots_3D.Clear();
            model.SavedPlots_3D.AddRange(Read_EE_SavePlot(model, fi, section, "nSP_3D", "SP_3D"));

            model.SavedPlots_2DV.Clear();
            model.SavedPlots_2DV.AddRange(Read_EE_SavePlot(model, fi, section, "nSP_2DV", "SP_2DV"));

            model.SavedPlots_LP.Clear();
            model.SavedPlots_LP.AddRange(Read_EE_SavePlot(model, fi, section, "nSP_LP", "SP_LP"));
        }

        /// <summary>
        /// Maps the in-memory layer option to the value written to the file. Only the -6 average
        /// option changes, becoming -1. The options -2, -3 and -4 are written unchanged. Layers 1
        /// to kc are written as they are, and any other value becomes 0: with kc = 10, layer 12
        /// writes 0 and layer -6 writes -1.
        /// </summary>
        private static int ConvertLayerOpts2Write(int kc, int Layer)
        {
            switch (Layer)
            {
                case 0: return 0;   //Surface
                case -6: return -1;  //Avg
                case -2: return -2;  //Top

                case -3: return -3; //Bottom
                case -4: return -4;  // Divide by depth
                default:
                    if (Layer > 0 && Layer <= kc) return Layer;
                    return 0;
            }
        }
        /// <summary>
        /// Each station becomes its own section, numbered from 1 within this call: the first TS
        /// station is written as [TSCalib_1]. Numbering restarts for each list. The name goes under
        /// the ID key, and K passes through ConvertLayerOpts2Write first. A blank line ends each
        /// section.
        /// </summary>
        public static void Write_EE_File(StreamWriter fo, List<Station> stations, int kc, string keyword, ComparisonType CalibType)
        {
            int nCount = 0;
            int itmp = 0;


            foreach (Station sta in stations)
            {
                fo.WriteLine("[{0}_{1}]", keyword, ++nCount);
                fo.WriteLine("ID=" + sta.Name);
                fo.WriteLine("I={0}", sta.I);
                fo.WriteLine("J={0}", sta.J);
                itmp = ConvertLayerOpts2Write(kc, sta.K);
                fo.WriteLine("K={0}", itmp);
                // X, Y, Z and RAvg are written with three decimals, so finer precision is lost on
                // a save and reload.
                fo.WriteLine("X={0:F3}", sta.X);
                fo.WriteLine("Y={0:F3}", sta.Y);
                fo.WriteLine("Z={0:F3}", sta.Z);
                fo.WriteLine("VarID={0}", (int)sta.VarID);
                fo.WriteLine("Param={0}", sta.ParID);
                fo.WriteLine("Class={0}", sta.ClsID);
                fo.WriteLine("SubOpt={0}", sta.SubOpt);
                fo.WriteLine("DOCutoff={0}", (int)sta.DOCutoff);
                fo.WriteLine("UseIce={0}", sta.UseIce);
                fo.WriteLine("Grp={0}", sta.GrpID);
                fo.WriteLine("RAvg={0:F3}", sta.Ravg);
                fo.WriteLine("FName=" + sta.FileData);
                fo.WriteLine("FXFile=" + sta.FXLine);
                fo.WriteLine("Info=" + sta.Info);
                fo.WriteLine("Use={0}", sta.IsUsed);
                // UseCP is written from IsUsed, the same value as Use.
                fo.WriteLine("UseCP={0}", sta.IsUsed);
                fo.WriteLine("USGSFormat={0}", sta.isCruiseUSGS);
                fo.WriteLine("CruiseAverage={0}", sta.isCruiseAverage);
                fo.WriteLine();
            }

        }

        /// <summary>
        /// Writes each saved plot as a section numbered from 1, for example [SP_2DH_1] when keyword
        /// is "SP_2DH". Unlike Write_EE_File, no blank line separates the sections.
        /// </summary>
        public static void Write_SavedPlot(StreamWriter fo, List<SavedPlot> plots, string keyword)
        {
            int nCount = 0;
            foreach (SavedPlot plot in plots)
            {
                fo.WriteLine("[{0}_{1}]", keyword, ++nCount);
                fo.WriteLine("ID=" + plot.Name);
                fo.WriteLine("FileData={0}", plot.FileData);
                fo.WriteLine("Time={0}", plot.Time);
                fo.WriteLine("Type={0}", plot.Type);
                fo.WriteLine("IsUsed={0}", plot.IsUsed);
            }
        }

        /// <summary>
        /// The scalar settings come first, in a header under Section. The Path_n and layout keys
        /// follow in that same section, then the station sections. KC is read once and passed on so
        /// that every station's layer option is checked against the grid's layer count.
        /// </summary>
        public static void Write_EE_Calibrations(StreamWriter fo, Model model, string Section, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            int kc = model.Grid.KC;
            Write_EE_Calibration(fo, model, Section);
            for (int i = 0; i < model.Calibration.Calib_Paths.Length; i++)
            {
                // Path keys are numbered from 1, so slot 0 becomes Path_1. The reader looks for
                // the same names.
                fo.WriteLine(string.Format("Path_{0}=", i + 1) + model.Calibration.Calib_Paths[i]);
            }
            fo.WriteLine("TSLayoutFile=" + model.Calibration.LayoutFile[0]);
            fo.WriteLine("CPLayoutFile=" + model.Calibration.LayoutFile[1]);
            fo.WriteLine("HFLayoutFile=" + model.Calibration.LayoutFile[3]);
            fo.WriteLine("VPLayoutFile=" + model.Calibration.LayoutFile[2]);
            fo.WriteLine("FXLayoutFile=" + model.Calibration.LayoutFile[4]);
            fo.WriteLine("CRLayoutFile=" + model.Calibration.LayoutFile[5]);
            // CR and CRP are both written from slot 5, so both keys carry the same path.
            fo.WriteLine("CRPLayoutFile=" + model.Calibration.LayoutFile[5]);


            Write_EE_File(fo, model.CalTS, kc, "TSCalib", ComparisonType.TS);
            if (format == Constants.Enums.InputFormat.EEMS85)
            {
                // In the EEMS85 format the time-series list is written a second time under the
                // CPCalib keyword.
                Write_EE_File(fo, model.CalTS, kc, "CPCalib", ComparisonType.CR);
            }
            // The remaining lists are written under the same keyword stems the reader pairs with
            // its n…Calib count keys: HFCalib, VPCalib, FXCalib and CRCalib.
            Write_EE_File(fo, model.CalHF, kc, "HFCalib", ComparisonType.HF);

            Write_EE_File(fo, model.CalVP, kc, "VPCalib", ComparisonType.VP);

            Write_EE_File(fo, model.CalFlux, kc, "FXCalib", ComparisonType.FX);

            Write_EE_File(fo, model.CalTrack, kc, "CRCalib", ComparisonType.CR);

        }


        /// <summary>
        /// Writes the section header and then one key per scalar setting. Booleans are written with
        /// ToString, and the three flag arrays are each written as a single comma-separated line.
        /// </summary>
        public static void Write_EE_Calibration(StreamWriter fo, Model model, string Section)
        {
            Calibration calib = model.Calibration;

            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("TimeTolCalib={0}", calib.TimeTol);
            fo.WriteLine("htmlReport=" + calib.htmlReport.ToString());
            fo.WriteLine("TimeOffsetCalib={0}", calib.TimeOffset);
            fo.WriteLine("Duration={0}", calib.Duration);
            fo.WriteLine("CRStationPath={0}", calib.CalTrackStationFile);
            fo.WriteLine("PlotExtention=" + FileEE.PlotExtention);
            fo.WriteLine("LoadResult=" + calib.ReloadResult.ToString());
            fo.WriteLine("isMultiColumn=" + calib.isMultiColumn.ToString());
            fo.WriteLine("PlotExtention=" + FileEE.PlotExtention);
            fo.WriteLine("TBegin=" + calib.TBegin.ToString());
            fo.WriteLine("TEnd=" + calib.TEnd.ToString());
            fo.WriteLine("isShowtype=" + calib.isShowtype.ToString());
            fo.WriteLine("UseExistingModelExtraction=" + calib.UseExistingModelExtraction.ToString());
            fo.WriteLine("isGenExported=" + calib.isGenExported.ToString());
            fo.WriteLine("isEntireDataSeries=" + calib.isEntireDataSeries.ToString());
            fo.WriteLine("isEntireModelSeries=" + calib.isEntireModelSeries.ToString());
            fo.WriteLine("isUseLayout=" + calib.isUseLayout.ToString());
            fo.WriteLine("isSplit=" + calib.isSplit.ToString());
            fo.WriteLine("ModelLabel=" + calib.ModelLabel);
            fo.WriteLine("DataLabel=" + calib.DataLabel);

            // The first element is written without a comma and each later one with a leading
            // comma, giving for example "True,True,False". Element 0 is read unconditionally, so
            // GeneralOpts, CalTypes and ErrorFlags must each hold at least one element.
            fo.Write("AutoGen_Opt={0}", calib.GeneralOpts[0]);
            for (int i = 1; i < calib.GeneralOpts.Length; i++)
            {
                fo.Write(",{0}", calib.GeneralOpts[i]);
            }
            fo.WriteLine();

            fo.Write("AutoGen_CalType={0}", calib.CalTypes[0]);
            for (int i = 1; i < calib.CalTypes.Length; i++)
            {
                fo.Write(",{0}", calib.CalTypes[i]);
            }
            fo.WriteLine();
            fo.Write("AutoGen_Errors={0}", calib.ErrorFlags[0]);
            for (int i = 1; i < calib.ErrorFlags.Length; i++)
            {
                fo.Write(",{0}", calib.ErrorFlags[i]);
            }
            fo.WriteLine();

        }

        /// <summary>
        /// Packs a parameter index and a class index into one code string. Indices -1 to 3 are
        /// returned as they are. For 5 or 6 the code is iParam*10+iClass (5, 2 gives 52). For 8 it
        /// is 800+iClass (8, 3 gives 803). For 9 it is 895+iClass, for 10 it is 10+iClass, for 14
        /// it is 900+iClass and for 18 it is 909+iClass. Any other index, such as 4 or 7, returns
        /// "-999".
        /// </summary>
        public static string SetParams(Model m_model, int iParam, int iClass)
        {
            if (iParam > -2 & iParam < 4)
                return String.Format("{0}", iParam);
            if (iParam == 5 | iParam == 6)
                return String.Format("{0}", iParam * 10 + iClass);
            if (iParam == 8)
                return String.Format("{0}", iParam * 100 + iClass);
            if (iParam == 9)
                return String.Format("{0}", 895 + iClass);
            if (iParam == 10)
                return String.Format("{0}", iParam + iClass);
            if (iParam == 14)    //TDSS
                return String.Format("{0}", 900 + iClass);
            if (iParam == 18)    //SAL
                return String.Format("{0}", 909 + iClass);
            return "-999";
        }

    }
}
