using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public class EE_Settings
    {
        #region Company Name and Logo Members
        string[] Company = new string[] { "Example Company, LLC", "P.O. Box 0000", "Anytown, ST 00000, USA", "www.company.example" };
        bool UseLogo = true;
        double LogoWidth = 0.5;
        #endregion Company Name and Logo Members
        #region Date Axis Default
        DateAxis DefaultDateAxis = new DateAxis();
        #endregion Date Axis Default

        #region History
        private static int MaxHistory = 30;
        /// <summary>
        /// Keyed by LayoutType.ToString(), so the keys match the INI key prefixes such as Proj1.
        /// The dictionary is static, so every instance shares it.
        /// </summary>
        private static Dictionary<string, List<string>> m_history = new Dictionary<string, List<string>>();
        private List<string> activeDrives = new List<string>();

        /// <summary>
        /// Returns the stored list itself, so changes made by the caller change the shared history.
        /// An unknown type gets a new empty list that is not stored.
        /// </summary>
        public static List<string> GetHistory(LayoutType type)
        {
            string key = type.ToString();
            if (!m_history.ContainsKey(key))
            {
                return new List<string>();
            }
            return m_history[key];

        }

        /// <summary>
        /// Replaces any existing list for the key instead of merging, so a reload discards entries
        /// added earlier in the session.
        /// </summary>
        private void UpdateHistory(string key, List<string> list)
        {
            if (m_history.ContainsKey(key))
            {
                m_history[key] = list;
            }
            else
            {
                m_history.Add(key, list);
            }
        }
        #endregion History
        #region Changeable Running EE Plot Defaults
        private void SetPlotDefault()
        {
            TS_General.ChartVP.cHeight = 720;
            TS_General.ChartVP.cWidth = 1300;
        }
        #endregion Changeable Running EE Plot Defaults

        #region Read and Write to EEMS_Settings.ini file
        public async Task ReadFromFile()
        {
            // Sets the viewport chart size before the file is read, so these values stay in place
            // when the file is missing or has no ChartVP values.
            SetPlotDefault();
            string eemssettingfile = string.Empty;
            if (CommonLib.GetSettingFile(ref eemssettingfile))
            {
                // Must run before GetFiles, which filters entries by this drive list. The call
                // waits at most 2000 ms for the list of drives.
                activeDrives = await DriveHelper.GetAvailableDrivesWithTimeout(2000);
                using (IniFile fi = new IniFile(eemssettingfile))
                {
                    string Section, Prefix;

                    Section = "Projection";
                    if (fi.ReadSection(Section).Count > 0)
                    {
                        ReadProjection(fi, Section);
                    }

                    Section = "PriorProjects";
                    Prefix = LayoutType.Proj.ToString();
                    if (fi.ReadSection(Section).Count > 0)
                    {
                        // MaxHistory is static and shared by both sections. When both sections are
                        // present, the value read from PriorLayouts is the one left in effect.
                        ReadMaxHistory(fi, Section);
                        List<string> hist = GetFiles(fi, Section, Prefix, true);
                        UpdateHistory(Prefix, hist);
                    }
                    else
                    {
                        // With no PriorProjects section the project history is reset to empty. A
                        // missing PriorLayouts section, by contrast, leaves any existing layout
                        // histories unchanged.
                        UpdateHistory(Prefix, new List<string>());
                    }

                    Section = "PriorLayouts";
                    if (fi.ReadSection(Section).Count > 0)
                    {
                        ReadMaxHistory(fi, Section);
                        int NLayoutTypes = Enum.GetValues(typeof(LayoutType)).Length;
                        // Index 0 of LayoutType is Proj, which lives in PriorProjects, so only
                        // values from 1 upward are read from PriorLayouts. With 4 enum values this
                        // reads types 1, 2 and 3.
                        for (int n = 1; n < NLayoutTypes; n++)
                        {
                            Prefix = ((LayoutType)n).ToString();
                            List<string> hist = GetFiles(fi, Section, Prefix, false);
                            UpdateHistory(Prefix, hist);
                        }
                    }
                    // The array has one slot per LoadLayoutOptions value, and it is indexed by
                    // enum value. Slots not set here stay false.
                    bool[] options = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
                    options[(int)LoadLayoutOptions.NoAutowrap] = true;
                    options[(int)LoadLayoutOptions.Header] = false;
                    options[(int)LoadLayoutOptions.LayoutTMP] = false;

                    TS_General.ChartTS.ReadIniFile(fi, "ChartTS", options);
                    TS_General.ChartVP.ReadIniFile(fi, "ChartVP", options);
                    TS_General.ChartLP.ReadIniFile(fi, "ChartLP", options);
                    TS_General.Chart2DV.ReadIniFile(fi, "Chart2DV", options);
                    // The legend subtitle is forced visible after loading, whatever the file held
                    // for it.
                    TS_General.Chart2DV.Legend.SubTitle.Visible = true;
                }
            }
        }

        public void WriteToFile()
        {
            string eemssettingfile = Path.Combine(CommonLib.APPDATA_LOCAL,CommonLib.EEMS_SETTING_FILE);
            string section, type;
            // An existing file is updated key by key, so values not written here are kept.
            // Otherwise a new file is written in full, section by section, as UTF-16.
            if (File.Exists(eemssettingfile))
            {
                using (IniFile fi = new IniFile(eemssettingfile))
                {
                    #region Write General
                    WriteCompanyData(fi, "CompanyData");
                    WriteDateAxisDefaults(fi, "DateAxisDefaults");
                    fi.WriteString("Projection", "ProjectionDefault", Projection.ProjectionDefault.ToString().ToString());
                    #endregion

                    #region Write Prior Plot and DAta Files
                    section = "PriorProjects";
                    fi.WriteString(section, "MaxHistory", MaxHistory.ToString());
                    WriteList(fi, section, LayoutType.Proj);

                    section = "PriorLayouts";
                    fi.WriteString(section, "MaxHistory", MaxHistory.ToString());
                    int NLayoutTypes = Enum.GetValues(typeof(LayoutType)).Length;
                    // Starts at 1 to match the reader: Proj is written under PriorProjects, and
                    // the other layout types go under PriorLayouts.
                    for (int n = 1; n < NLayoutTypes; n++)
                    {
                        WriteList(fi, section, (LayoutType)n);
                    }
                    #endregion

                    #region Write Charts
                    TS_General.ChartTS.UpdateIniFile("ChartTS", true);
                    TS_General.ChartVP.UpdateIniFile("ChartVP", true);
                    TS_General.ChartLP.UpdateIniFile("ChartLP", true);
                    TS_General.Chart2DV.UpdateIniFile("Chart2DV", true);

                    #endregion
                }
            }
            else
            {
                // Encoding.Unicode writes a byte order mark, and the IniFile reader opens this
                // same file afterwards.
                StreamWriter fo = new StreamWriter(eemssettingfile, false, Encoding.Unicode);
                try
                {
                    #region Write General
                    WriteCompanyData(fo, "CompanyData");
                    WriteDateAxisDefaults(fo, "DateAxisDefaults");
                    WriteProjection(fo, "Projection");
                    #endregion

                    #region Write Prior Projects
                    section = "PriorProjects";
                    fo.WriteLine("[{0}]", section);
                    type = LayoutType.Proj.ToString();
                    fo.WriteLine("MaxHistory={0}", MaxHistory.ToString());
                    if (m_history.ContainsKey(type))
                    {
                        WriteFiles(m_history[type], fo, type);
                    }
                    #endregion
                    #region Write Plot Files
                    section = "PriorLayouts";
                    fo.WriteLine("[{0}]", section);
                    fo.WriteLine("MaxHistory={0}", MaxHistory.ToString());
                    {
                        int NLayoutTypes = Enum.GetValues(typeof(LayoutType)).Length;
                        // Same rule as the IniFile branch: Proj (index 0) is skipped here because
                        // it was already written under PriorProjects.
                        for (int n = 1; n < NLayoutTypes; n++)
                        {
                            type = ((LayoutType)n).ToString();
                            if (m_history.ContainsKey(type))
                            {
                                WriteFiles(m_history[type], fo, type);
                            }
                        }
                    }
                    #endregion

                    #region Write Charts
                    TS_General.ChartTS.WriteIniFile(fo, "ChartTS", true);
                    TS_General.ChartVP.WriteIniFile(fo, "ChartVP", true);
                    TS_General.ChartLP.WriteIniFile(fo, "ChartLP", true);
                    TS_General.Chart2DV.WriteIniFile(fo, "Chart2DV", true);
                    #endregion
                }
                finally
                {
                    if (fo != null)
                        fo.Dispose();
                }
            }
            return;
        }

        private void WriteCompanyData(IniFile fi, string section)
        {
            // Exactly four letterhead lines are written, Line1..Line4, so Company must hold at
            // least four entries.
            for (int n = 0; n < 4; n++)
            {
                fi.WriteString(section, String.Format("Line{0}", n + 1), Company[n].ToString());
            }
            fi.WriteString(section, "UseLogo", UseLogo.ToString().ToString());
            fi.WriteString(section, "LogoWidth", LogoWidth.ToString());
        }

        private void WriteCompanyData(StreamWriter fo, string section)
        {
            fo.WriteLine("[{0}]", section);
            for (int n = 0; n < 4; n++)
            {
                fo.WriteLine(string.Format("Line{0}={1}", n + 1, Company[n]));
            }
            fo.WriteLine("UseLogo={0}", UseLogo);
            fo.WriteLine("LogoWidth={0}", LogoWidth);
        }
         private void WriteProjection(StreamWriter fo, string section = "Projection")
        {
            fo.WriteLine("[{0}]", section);
            fo.WriteLine("ProjectionDefault={0}",Projection.ProjectionDefault.ToString().ToString());
        }
        private void WriteDateAxisDefaults(IniFile fi, string section)
        {
            fi.WriteString(section, "YearTick", DefaultDateAxis.YearlyTick.ToString());
            fi.WriteString(section, "MonthTick", DefaultDateAxis.MonthlyTick.ToString());
            fi.WriteString(section, "WeekTick", DefaultDateAxis.WeeklyTick.ToString());
            fi.WriteString(section, "DayTick", DefaultDateAxis.DailyTick.ToString());
            fi.WriteString(section, "HourTick", DefaultDateAxis.HourlyTick.ToString());
            fi.WriteString(section, "MinTick", DefaultDateAxis.MinuteTick.ToString());
            fi.WriteString(section, "SecondTick", DefaultDateAxis.SecondTick.ToString());
        }

        private void WriteDateAxisDefaults(StreamWriter fo, string section)
        {
            fo.WriteLine("[{0}]", section);
            fo.WriteLine("YearTick={0}", DefaultDateAxis.YearlyTick);
            fo.WriteLine("MonthTick={0}", DefaultDateAxis.MonthlyTick);
            fo.WriteLine("WeekTick={0}", DefaultDateAxis.WeeklyTick);
            fo.WriteLine("DayTick={0}", DefaultDateAxis.DailyTick);
            fo.WriteLine("HourTick={0}", DefaultDateAxis.HourlyTick);
            fo.WriteLine("MinTick={0}", DefaultDateAxis.MinuteTick);
            fo.WriteLine("SecondTick={0}", DefaultDateAxis.SecondTick);
        }

        public void WriteFiles(List<string> files, StreamWriter fo, string type)
        {
            for (int n = 0; n < files.Count; n++)
            {
                // Numbering starts at 1, which gives the same key names the IniFile path and
                // GetFiles use.
                fo.WriteLine(string.Format("{0}{1}={2}", type, n + 1, files[n]));
            }
        }

        public void WriteList(IniFile fi, string section, LayoutType type)
        {
            // Types with no history write nothing, so any keys already in the file for that type
            // remain.
            if (!m_history.ContainsKey(type.ToString()))
            {
                return;
            }
            List<string> files = m_history[type.ToString()];

            for (int n = 0; n < files.Count; n++)
            {
                fi.WriteString(section, string.Format("{0}{1}", type, n + 1), files[n]);
            }
        }

        public List<string> GetFiles(IniFile fi, string Section, string Prefix, bool checkEFDC = false)
        {
            string file;
            List<string> psaved = new List<string>();
            List<string> drives = new List<string>();
            List<string> np = new List<string>();
            // Reads keys Prefix1..PrefixMaxHistory. Empty values are skipped and duplicates keep
            // their first position, so the history order is preserved.
            for (int n = 1; n <= MaxHistory; n++)
            {
                file = fi.ReadString(Section, string.Format(Prefix + "{0}", n.ToString()), "");
                if (!string.IsNullOrEmpty(file))
                {
                    if (psaved.IndexOf(file) < 0) psaved.Add(file);
                    string drive = Path.GetPathRoot(file);
                    if (!drives.Contains(drive)) drives.Add(drive);
                }
            }
            // Entries on drives not in activeDrives are dropped without touching the file system.
            // This avoids calling File.Exists on drives that were not reported within the timeout.
            foreach (var file1 in psaved)
            {
                string drive = Path.GetPathRoot(file1);
                if (checkEFDC)
                {
                    // Project entries are folders, so they count as present only if they hold an
                    // efdc.inp file. Layout entries must exist as files themselves.
                    if (activeDrives.Contains(drive) && File.Exists(Path.Combine(file1, "efdc.inp")))
                    {
                        np.Add(file1);
                    }
                }
                else if (activeDrives.Contains(drive) && File.Exists(file1))
                {
                    np.Add(file1);
                }
            }
            return np;
        }

        public static void AddFile(LayoutType type, string newest = "")
        {
            // A null or empty path is ignored and the file is left unchanged.
            if (string.IsNullOrEmpty(newest))
            {
                return;
            }
            // Proj goes to PriorProjects and every other type to PriorLayouts. This matches the
            // sections that ReadFromFile reads.
            string Section = type == LayoutType.Proj ? "PriorProjects" : "PriorLayouts";

            if (!m_history.ContainsKey(type.ToString()))
            {
                m_history.Add(type.ToString(), new List<string>());
            }
            List<string> files = m_history[type.ToString()];

            // A path already in the list is removed first so it moves to the end instead of
            // appearing twice.
            int ii = files.IndexOf(newest);
            if (ii >= 0)
            {
                files.RemoveAt(ii);
            }
            // Oldest entries sit at index 0, so trimming from the front keeps the newest. With
            // MaxHistory 30 and 30 entries, adding a new path drops the first one and appends the
            // new one, which leaves 30.
            if (files.Count >= MaxHistory)
            {
                files.RemoveAt(0);
            }
            files.Add(newest);  // Add it to the end where it will end up the most recent.
            using (IniFile fi = new IniFile(Path.Combine(CommonLib.APPDATA_LOCAL,CommonLib.EEMS_SETTING_FILE)))
            {
                // Keys are renumbered from 1 on every add, e.g. Proj1..ProjN. Keys beyond the new
                // count are not removed by this loop.
                for (int n = 0; n < files.Count; n++)
                {
                    fi.WriteString(Section, string.Format("{0}{1}", type, n + 1), files[n]);
                }
            }
        }

        public void ReadMaxHistory(IniFile fi, string Section)
        {
            // Falls back to 30 when the key is missing. An explicit 0 is also treated as 30, so
            // the history is never capped at zero entries.
            MaxHistory = fi.ReadInteger(Section, "MaxHistory", 30); // 30=Default
            if (MaxHistory == 0) MaxHistory = 30; // if not readable from settings file then 30
        }

        public void ReadProjection(IniFile fi, string Section)
        {

        }
        #endregion
    }
}
