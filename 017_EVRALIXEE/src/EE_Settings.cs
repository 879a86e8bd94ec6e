/*
 * Saves and restores plot, company, date-axis and recent-file settings for the EE_Settings class.
 * Values go out either through an IniFile key writer or as raw "[section]" and "key=value" lines
 * on a StreamWriter, with matching pairs of writers for company data and date-axis ticks. History
 * lists come from m_history, keyed by layout type name, and are read back by GetFiles, which
 * filters entries by drive root and existence on disk. GetFiles scans up to MaxHistory keys, so
 * ReadMaxHistory should run before it for the stored cap to apply.
 */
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
    public partial class EE_Settings
    {
        #region Company Name and Logo Members
        #endregion Company Name and Logo Members
        #region Date Axis Default
        #endregion Date Axis Default
        #region History
        /// <summary>
        /// Drive roots that GetFiles accepts; a history entry whose root is not listed here is
        /// dropped, so when this list is empty GetFiles returns nothing.
        /// </summary>
        private List<string> activeDrives = new List<string>();

        #endregion History
        #region Changeable Running EE Plot Defaults
        /// <summary>
        /// Fixes the chart viewport at 1300 wide by 720 high.
        /// </summary>
        private void SetPlotDefault()
        {
            TS_General.ChartVP.cHeight = 720;
            TS_General.ChartVP.cWidth = 1300;
        }
        #endregion Changeable Running EE Plot Defaults
        #region Read and Write to EEMS_Settings.ini file

                    #region Write General
                    #endregion
                    #region Write Prior Plot and DAta Files
                    #endregion
                    #region Write Charts
                    #endregion
                    #region Write General
                    #endregion
                    #region Write Prior Projects
                    #endregion
                    #region Write Plot Files
                    #endregion
                    #region Write Charts
                    #endregion
        /// <summary>
        /// Index n is written as key Line{n+1}, giving Line1 to Line4; Company needs at least four
        /// entries or the indexing throws.
        /// </summary>
        private void WriteCompanyData(IniFile fi, string section)
        {
            for (int n = 0; n < 4; n++)
            {
                fi.WriteString(section, String.Format("Line{0}", n + 1), Company[n].ToString());
            }
            fi.WriteString(section, "UseLogo", UseLogo.ToString());
            fi.WriteString(section, "LogoWidth", LogoWidth.ToString());
        }

        /// <summary>
        /// Unlike the IniFile overload, this one writes its own section header, so the caller must
        /// call it where the section should begin in the stream.
        /// </summary>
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
         /// <summary>
         /// Writes only the ProjectionDefault key, under "Projection" unless another section is
         /// given.
         /// </summary>
         private void WriteProjection(StreamWriter fo, string section = "Projection")
        {
            fo.WriteLine("[{0}]", section);
            fo.WriteLine("ProjectionDefault={0}",Projection.ProjectionDefault.ToString());
        }
        /// <summary>
        /// Key names are shorter than the property names (YearTick for YearlyTick), so readers must
        /// use these keys.
        /// </summary>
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

        /// <summary>
        /// Uses the same seven keys as the IniFile overload, after writing the header line.
        /// </summary>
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

        /// <summary>
        /// Writes no header, so the caller supplies the section; for example, type "Plot" with two
        /// files gives Plot1=first and Plot2=second.
        /// </summary>
        public void WriteFiles(List<string> files, StreamWriter fo, string type)
        {
            for (int n = 0; n < files.Count; n++)
            {
                fo.WriteLine(string.Format("{0}{1}={2}", type, n + 1, files[n]));
            }
        }

        /// <summary>
        /// A layout type with no history entry writes nothing; keys are the enum name plus a
        /// 1-based index, the same numbered form GetFiles reads with a prefix.
        /// </summary>
        public void WriteList(IniFile fi, string section, LayoutType type)
        {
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
            // Reads keys Prefix1 through Prefix{MaxHistory}; missing or empty values are skipped,
            // repeats are kept once in first-seen order, and a MaxHistory of zero or less reads
            // nothing.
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
            foreach (var file1 in psaved)
            {
                string drive = Path.GetPathRoot(file1);
                // With checkEFDC the entry is treated as a folder and kept only if it holds
                // efdc.inp; otherwise the entry itself must exist as a file, and both cases need
                // its root in activeDrives.
                if (checkEFDC)
                {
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

        public void ReadMaxHistory(IniFile fi, string Section)
        {
            MaxHistory = fi.ReadInteger(Section, "MaxHistory", 30); // 30=Default
            // A stored zero also falls back to 30, so zero cannot switch history off; negative
            // values are kept as read.
            if (MaxHistory == 0) MaxHistory = 30; // if not readable from settings file then 30
        }

        public void ReadProjection(IniFile fi, string Section)
        {

        }
        #endregion
    }
}
