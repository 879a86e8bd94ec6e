/*
 * Holds the Lagrangian particle tracking (drifter) settings, groups and seed positions for one
 * EFDC model, and moves them between the drifter input file, an optional INI-style settings file
 * and the model grid. ReadInputLPT calls Read_Drifter when ISPD is positive. Read_Drifter parses
 * the option, timing and count lines, then the group table, then one line per drifter. It then
 * finds each drifter's grid cell with GetCell and GetEFDCIndex, split over parallel slices.
 * Drifters outside the grid are dropped and group counts and oil totals are refreshed through
 * Drifter_Group_Count. Write_Drifter emits the same column layout. GetLPTimes caches output times
 * for TimeIndex, and GetData turns the drifters' per-time cell indices into one value per grid
 * cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Newtonsoft.Json;

using FluentValidation;

using DrawingPen = System.Drawing.Pen;

using Data = EVRALIX.Data;
using Common = EVRALIX.Common;

using System.Drawing;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.ParticleTracking;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Drifter state for one model; ControlData (ParticleTracking) supplies IsActive for Enabled
    /// and ISPD for ReadInputLPT.
    /// </summary>
    public class LPTModule : ControlDataContainer<EVRALIX.Data.InputDataModels.ParticleTracking.ParticleTracking>
    {
        /// <summary>
        /// Source of grid, run timing, work path and results for every method here; Read_EE_File
        /// does nothing while it is null.
        /// </summary>
        private Model m_model;
        /// <summary>
        /// Output times of the particle tracking results, filled by GetLPTimes or the Times setter
        /// and searched by TimeIndex.
        /// </summary>
        private double[] m_times;

        

        public int NPD, NPDRT, NWPD;
        public int ISLRPD, ILRPD1, ILRPD2, JLRPD1, JLRPD2, MLRPDRT;
        public int IPLRPD;
        /// <summary>
        /// Kept at equal length by ResizeRIJK, which resizes all three together.
        /// </summary>
        public float[] RI, RJ, RK;
        public float TimeLen;
        /// <summary>
        /// These options mirror the first data line of the drifter file, parsed by Read_Drifter and
        /// written by Write_Drifter in the order ZOPT, PRAN, DIFOP, HORDIF, VERDIF, DEPOP.
        /// </summary>
        public int DrifterZOpt = 0;
        public int DrifterPRAN = 0;
        public int DrifterDIFOP = 0;
        /// <summary>
        /// When 1, GetCell turns a depth below the water surface into an elevation and
        /// Write_Drifter turns it back; any other value treats Z as an elevation.
        /// </summary>
        public int DrifterDepthOpt = 0;
        public int DrifterXYZScale = 0;
        /// <summary>
        /// DrifterXY and DrifterZ carry the HORDIF and VERDIF columns of that line.
        /// </summary>
        public float DrifterXY = 0;
        public float DrifterZ = 0;

        /// <summary>
        /// Excluded from JSON because its value lives in ControlData; reads false and ignores
        /// writes while ControlData is null.
        /// </summary>
        [JsonIgnore]
        public bool Enabled
        {
            get
            {
                return this.ControlData?.IsActive ?? false;
            }
            set
            {
                if (this.ControlData != null)
                { this.ControlData.IsActive = value; }
            }
        }

        /// <summary>
        /// Each entry's index 0 holds the seed state (X, Y, Z and cell index L); GetData reads the
        /// later indices as stored time levels.
        /// </summary>
        public System.Collections.Generic.List<DrifterPosition> Drifters { get; set; }

        /// <summary>
        /// Groups are numbered from 1, so a drifter with Group g uses DrifterGroup[g - 1].
        /// </summary>
        public System.Collections.Generic.List<EEDrifterGroup> DrifterGroup { get; set; }
        public int TimeOption = 3; // 0 = single, single time, last time in output.  1 = single, user specified time.  2 = all, All times
        /// <summary>
        /// ADJVERP column of the option line, default 1 when the file omits it.
        /// </summary>
        public int DrifterADJVERP = 1;
        /// <summary>
        /// SLIPFACTOR column of the option line, between full drag at 0 and full slip at 1 per the
        /// written header.
        /// </summary>
        public float DrifterSlipFactor = 0;

        /// <summary>
        /// Start and end of tracking in days: set from run timing by the constructor, replaced by
        /// the file's second data line, and used by Read_EE_File as clamp bounds for group windows.
        /// </summary>
        public double DrifterBeg = 0;
        public double DrifterEnd = 0;
        /// <summary>
        /// Output frequency column (FREQ, minutes in the written header) of the timing line.
        /// </summary>
        public float DrifterDelta = 0f;
        /// <summary>
        /// DrifterView and DrifterExposure are only loaded here from the settings file, with
        /// defaults 3 and 0.
        /// </summary>
        public int DrifterView = 3;
        public float DrifterExposure = 0f;
        /// <summary>
        /// Bounding box copied from the grid extents in the constructor.
        /// </summary>
        public double DrifterXMin;
        public double DrifterYMin;
        public double DrifterXMax;
        public double DrifterYMax;
        /// <summary>
        /// Trace pen and symbol loaded from the settings file; the pen stays null when the key is
        /// missing.
        /// </summary>
        public DrawingPen DrifterTrace;
        public SymbolObject DrifterSymbol1;

        public double[] Times
        {
            get { return m_times; }
            set { m_times = value; }
        }

        /// <summary>
        /// Reprojects only the seed position (index 0) of each drifter in place; later time levels
        /// are left as they are.
        /// </summary>
        public void ConvertToCoordSys(ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            // A null transformation leaves every drifter unchanged.
            if (trans == null)
            { //check the input
                return;
            }
            //do the transform
            foreach (var d in Drifters)
            {
                // The transform result is written back to both coordinates together so X and Y
                // never mix projections.
                var(x,y) = Cartography.Transform(trans, d.X[0], d.Y[0]);
                (d.X[0], d.Y[0]) = (x, y);
            }
        }

        /// <summary>
        /// Constructor that takes the model.
        /// </summary>
        /// <param name="model">EFDC Model</param>
        public LPTModule(EVRALIX.EFDC.Model model)
        {
            // The model must already have run timing and a grid, since both are read right away.
            m_model = model;
            DrifterBeg = m_model.JsonInputData.RunControl.Timing.StartTime;
            DrifterEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
            DrifterGroup = new System.Collections.Generic.List<EEDrifterGroup>();
            Drifters = new System.Collections.Generic.List<DrifterPosition>();

            // One default group numbered 1 is created, so the list is not empty after construction
            // and Read_EE_File's group-creation branch only runs if the list was cleared later.
            EEDrifterGroup tng = new EEDrifterGroup(m_model, 1);
            DrifterGroup.Add(tng);

            DrifterXMin = m_model.Grid.Xmin;
            DrifterYMin = m_model.Grid.Ymin;
            DrifterXMax = m_model.Grid.Xmax;
            DrifterYMax = m_model.Grid.Ymax;
        }

        public void ResizeWCLayers(int KKC)
        {

        }

        /// <summary>
        /// Resizes RI, RJ and RK to the same length; the parameter shadows the NPD field, which is
        /// not changed.
        /// </summary>
        public void ResizeRIJK(int NPD)
        {
            ArrayResize.Resize1D(ref RI,NPD);
            ArrayResize.Resize1D(ref RJ,NPD);
            ArrayResize.Resize1D(ref RK,NPD);
        }

        /// <summary>
        /// Finds the time index in the lpt time data.  This allows the lpt results to be non-parallel with 
        /// everything else.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public int TimeIndex(double time)
        {
            // Delegates to Results.FindTime with the tolerance of the model's time array; m_times
            // must be loaded first, for example by GetLPTimes.
            return m_model.Results.FindTime(m_times, time, m_model.Manager.TimeArray.Tolerance);
        }
        /// <summary>
        /// True only above 100000 drifters: 100001 gives true, 100000 gives false.
        /// </summary>
        public bool NoSymbolStyle()
        {
            if (Drifters.Count > 100000)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads drifter data from explicit euler file.
        /// </summary>
        /// <param name="fileName">The name of the file with drifter data.</param>
        /// <param name="Section"></param>
        public void Read_EE_File(string fileName, string Section)
        {
            // A missing file or an absent model leaves all settings untouched.
            if (!(System.IO.File.Exists(fileName) && m_model != null)){
                return;
            }

            // The INI reader is disposed when the block ends, including on exceptions.
            using (IniFile iniFile = new IniFile(fileName))
            {
                // Each read falls back to the given default when the key is absent, e.g.
                // DrifterView 3 and ShowDrifter 1.
                this.DrifterView = iniFile.ReadInteger(Section, "DrifterView", 3);
                this.DrifterExposure = iniFile.ReadInteger(Section, "DrifterExposure", 0);
                this.DrifterTrace = iniFile.ReadPen(Section, "DrifterTrace", (DrawingPen)null);
                this.DrifterSymbol1 = iniFile.ReadSymbol(Section, "DrifterSymbol1");
                this.iShowDrifter = iniFile.ReadInteger(Section, "ShowDrifter", 1);

                // The stored group count is only used to create groups when the list is empty;
                // otherwise the existing groups decide how many sections are read.
                int nd = iniFile.ReadInteger(Section, "nDrifterGroups", 0);

                if (m_model.LPTModule.DrifterGroup.Count == 0)
                {
                    for (int i = 0; i < nd; i++)
                    {
                        EEDrifterGroup tng = new EEDrifterGroup(m_model, i + 1);
                        m_model.LPTModule.DrifterGroup.Add(tng);
                    }
                }

                String SECTION_N = "";
                // Group i is read from section "Drifter_Group" plus i+1, so the first group uses
                // "Drifter_Group1".
                for (int i = 0; i < m_model.LPTModule.DrifterGroup.Count; i++)
                {
                    SECTION_N = "Drifter_Group" + (i + 1).ToString();
                    // Missing start and end keys default to the whole tracking window.
                    this.DrifterGroup[i].DayStart = iniFile.ReadDouble(SECTION_N, "dSrt", this.DrifterBeg);
                    this.DrifterGroup[i].DayEnd = iniFile.ReadDouble(SECTION_N, "dEnd", this.DrifterEnd);
                    this.DrifterGroup[i].UsePoly = iniFile.ReadBoolean(SECTION_N, "bUsePoly", false);
                    this.DrifterGroup[i].DelX = iniFile.ReadDouble(SECTION_N, "DelX", 0);
                    this.DrifterGroup[i].DelY = iniFile.ReadDouble(SECTION_N, "DelY", 0);
                    this.DrifterGroup[i].SeedD = iniFile.ReadDouble(SECTION_N, "SeedD", 0);
                    // Clamping runs start first, then end against the clamped start. With
                    // DrifterBeg 0 and DrifterEnd 10: dSrt -2 becomes 0, dSrt 12 becomes 10, and
                    // then any dEnd below 10 is reset to 10.
                    if (this.DrifterGroup[i].DayStart < m_model.LPTModule.DrifterBeg)
                    { this.DrifterGroup[i].DayStart = (double)m_model.LPTModule.DrifterBeg; }
                    if (this.DrifterGroup[i].DayStart > m_model.LPTModule.DrifterEnd)
                    { this.DrifterGroup[i].DayStart = m_model.LPTModule.DrifterEnd; }
                    if (this.DrifterGroup[i].DayEnd < this.DrifterGroup[i].DayStart)
                    { this.DrifterGroup[i].DayEnd = m_model.LPTModule.DrifterEnd; }
                    if (this.DrifterGroup[i].DayEnd > m_model.LPTModule.DrifterEnd)
                    { this.DrifterGroup[i].DayEnd = m_model.LPTModule.DrifterEnd; }
                    this.DrifterGroup[i].iType = iniFile.ReadInteger(SECTION_N, "iType", 0);
                    this.DrifterGroup[i].IsDistributed = iniFile.ReadBoolean(SECTION_N, "bDistributed", false);
                    this.DrifterGroup[i].OilSpill = iniFile.ReadBoolean(SECTION_N, "OilSpill", false);
                    this.DrifterGroup[i].PolyFile = iniFile.ReadString(SECTION_N, "PolyFile", "");
                    this.DrifterGroup[i].Symbol = iniFile.ReadSymbol(SECTION_N, "DrifterSymbol");
                    this.DrifterGroup[i].SymbolIC = iniFile.ReadSymbol(SECTION_N, "DrifterSymbol0");
                    this.DrifterGroup[i].SymbolExit = iniFile.ReadSymbol(SECTION_N, "DrifterSymbol2");
                    // The NoStyle flags default to true when their keys are absent and are set on
                    // the symbols just read.
                    this.DrifterGroup[i].Symbol.NoStyle = iniFile.ReadBoolean(SECTION_N, "DrifterSymbol_NoStyle", true);
                    this.DrifterGroup[i].SymbolIC.NoStyle = iniFile.ReadBoolean(SECTION_N, "DrifterSymbol0_NoStyle", true);
                    this.DrifterGroup[i].SymbolExit.NoStyle = iniFile.ReadBoolean(SECTION_N, "DrifterSymbol2_NoStyle", true);
                    // Stores the updated group at the same index in the model's LPT module list.
                    m_model.LPTModule.DrifterGroup[i] = this.DrifterGroup[i];
                }
            }
        }

        /// <summary>
        /// Same first-match linear scan as GetEFDCIndex, written with foreach.
        /// </summary>
        public bool GetEFDCIndex_delme(double x, double y, out Cell outcell)
        {
            outcell = null;
            foreach (var cell in this.m_model.Grid.Cells)
            {
                if (cell.Contains(x, y, false))
                {
                    outcell = cell;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans the cells in grid order and returns the first one whose Contains test accepts the
        /// point; each call costs one test per cell, which is why Read_Drifter splits the lookups
        /// across threads. On no match it returns false with a null cell.
        /// </summary>
        public bool GetEFDCIndex(double x, double y, out Cell outcell)
        {
            outcell = null;
            for (int i = 0; i < this.m_model.Grid.Cells.Count; i++)
            {
                if (this.m_model.Grid.Cells[i].Contains(x, y, false))
                {
                    outcell = this.m_model.Grid.Cells[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True as soon as any group is flagged as an oil spill; an empty group list gives false.
        /// </summary>
        public bool IsOil()
        {
            foreach (EEDrifterGroup dg in this.DrifterGroup)
            { if (dg.OilSpill == true) return true; }
            return false;
        }

        /// <summary>
        /// Counts the drifters of each of the first nGrps groups by matching Group to j+1, so
        /// drifters with other group numbers count toward none. When any group is an oil spill, it
        /// sums Volume and Density*Volume over the oil groups only.
        /// </summary>
        public static void Drifter_Group_Count(System.Collections.Generic.List<DrifterPosition> Drifters, System.Collections.Generic.List<EEDrifterGroup> DrifterGroup, int nGrps, ref double TotalVolume, ref double TotalMass)
        {
            int i = 0;
            TotalVolume = 0;
            TotalMass = 0;
            bool ok = false;
            for (int j = 0; j < nGrps; j++)
            {
                if (DrifterGroup[j].OilSpill) ok = true;
                DrifterGroup[j].NumDrifters = 0;

                for (i = 0; i < Drifters.Count; i++)
                {
                    if (Drifters[i].Group == (j + 1))
                        DrifterGroup[j].NumDrifters = DrifterGroup[j].NumDrifters + 1;
                }
            }
            // Without an oil group both totals stay at zero.
            if (ok)
            {
                for (int j = 0; j < nGrps; j++)
                {
                    if (DrifterGroup[j].OilSpill == true)
                    {
                        TotalVolume = TotalVolume + DrifterGroup[j].Volume;
                        TotalMass = TotalMass + DrifterGroup[j].Density * DrifterGroup[j].Volume;
                    }
                }
            }
            // Density times volume is scaled by 1/1000; one oil group of 2 m^3 at 900 kg/m^3 gives
            // 1800, stored as 1.8.
            TotalMass = TotalMass / 1000;
        }

        /// <summary>
        /// Returns the cached times unless none are cached or forced is true; a forced call with no
        /// output file clears the cache to null.
        /// </summary>
        public double[] GetLPTimes(bool forced = false)
        {
            if (m_times == null | forced == true)
            {
                // The results file is looked for under the "#output" folder of the model's work
                // path.
                string fileName = Path.Combine(m_model.WorkPath, @"#output\EE_DRIFTER.OUT");
                if (File.Exists(fileName))
                {
                    // The reader is opened, its times read and then closed, in that order, for
                    // each refresh.
                    m_model.Results.OutputLPT.Open(fileName, false);
                    m_times = m_model.Results.OutputLPT.ReadTimes(true);
                    m_model.Results.OutputLPT.Close();
                }
                else
                {
                    m_times = null;
                }
            }
            return m_times;
        }
        /// <summary>
        /// Reads the drifter file in this order: option line, timing line, count line, group table
        /// (only when the first line lacks the explicit Euler title), then one line per drifter.
        /// Finally it locates cells and drops drifters outside the grid.
        /// </summary>
        public void Read_Drifter(string strWorkPath, string fileName)
        {
            // An empty work path returns silently; a missing file is logged and also returns.
            if (string.IsNullOrEmpty(strWorkPath)) return;
            string fn = Path.Combine(strWorkPath, fileName);

            if (!File.Exists(fn))
            {
                LimitedLogger.Log("Error: File {0} does not exist!", fileName);
                return; // File doesn't exist
            }

            int i;
            int e = 0;
            string[] cells;
            string line = "";
            try
            {
                // ReadWrite sharing lets the file be read while another process still has it open
                // for writing.
                StreamReader sr = new StreamReader(new FileStream(fn, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite));
                try
                {
                    // Skips blank lines and lines whose first character is a comment mark; at end
                    // of stream the last line read is used as is. This first line is uppercased so
                    // the title test below ignores case.
                    do
                    {
                        line = sr.ReadLine().Trim().ToUpper();
                    } while (!sr.EndOfStream && (string.IsNullOrEmpty(line) || EVRALIX.Common.Parse.Comments.Contains(line[0])));

                    // IndexOf greater than zero needs the title after the first character. Without
                    // it the EFDC.EE settings in the same folder are loaded first, and group lines
                    // parsed below then overwrite the fields they carry.
                    bool explct = line.IndexOf("EXPLICIT EULER") > 0;
                    if (!explct)
                    {
                        Read_EE_File(Path.Combine(strWorkPath, "EFDC.EE"), "Drifters");
                    }
                        // The same line is tokenized for the options, and each parse gets the
                        // field's current value as its fallback.
                        cells = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (cells.Length >= 1)
                    {
                        // Columns run ZOPT, PRAN, DIFOP, HORDIF, VERDIF, DEPOP, ADJVERP,
                        // SLIPFACTOR, IOSWD, OSWDA, OSWDB; trailing columns may be left out. A
                        // line with 8 tokens leaves IOSWD, OSWDA and OSWDB as they were.
                        if (cells.Length > 0)
                            DrifterZOpt = Parse.ParseInt(cells[0], DrifterZOpt);

                        if (cells.Length > 1)
                            DrifterPRAN = Parse.ParseInt(cells[1], DrifterPRAN);

                        if (cells.Length > 2)
                            DrifterDIFOP = Parse.ParseInt(cells[2], DrifterDIFOP);

                        if (cells.Length > 3)
                            DrifterXY = Parse.ParseFltSafe(cells[3], DrifterXY);

                        if (cells.Length > 4)
                            DrifterZ = Parse.ParseFltSafe(cells[4], DrifterZ);

                        if (cells.Length > 5)
                            DrifterDepthOpt = Parse.ParseInt(cells[5], DrifterDepthOpt);

                        if (cells.Length > 6)
                            DrifterADJVERP = Parse.ParseInt(cells[6], DrifterADJVERP);

                        if (cells.Length > 7)
                            DrifterSlipFactor = Parse.ParseFltSafe(cells[7], DrifterSlipFactor);

                        if (cells.Length > 8)
                            IOSWD = Parse.ParseInt(cells[8], IOSWD);

                        if (cells.Length > 9)
                            OSWDA = Parse.ParseDblSafe(cells[9], OSWDA);

                        if (cells.Length > 10)
                            OSWDB = Parse.ParseDblSafe(cells[10], OSWDB);
                    }

                    // The timing line is trimmed but not uppercased.
                    do
                    {
                        line = sr.ReadLine().Trim();
                    } while (!sr.EndOfStream && (string.IsNullOrEmpty(line) || EVRALIX.Common.Parse.Comments.Contains(line[0])));

                    cells = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // Begin, end and frequency are only taken when the line has at least three
                    // tokens; otherwise all three keep their values.
                    if (cells.Length > 2)
                    {
                        DrifterBeg = Parse.ParseDblSafe(cells[0], DrifterBeg);
                        DrifterEnd = Parse.ParseDblSafe(cells[1], DrifterEnd);
                        DrifterDelta = Parse.ParseFltSafe(cells[2], DrifterDelta);
                    }

                    do
                    {
                        line = sr.ReadLine().Trim();
                    } while (!sr.EndOfStream && (string.IsNullOrEmpty(line) || EVRALIX.Common.Parse.Comments.Contains(line[0])));
                    cells = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // The first token of the count line is the number of drifter lines to read;
                    // the second is the group count, used only when group lines follow.
                    if (cells.Length >= 1)
                    {
                        e = Parse.ParseInt(cells[0], e);
                    }

                    EEDrifterGroup tn = new EEDrifterGroup(m_model, 1);
                    if (!explct)
                    {

                        // The group count defaults to 1, and an unparsable or non-positive value
                        // is raised to 1.
                        int ng = 1;
                        if (cells.Length > 1)
                            ng = Parse.ParseInt(cells[1], 0);

                        if (ng < 1)
                        {
                            ng = 1;
                        }
                        bool hascolomn = false;

                        // Any line read here, including skipped comment headers, that contains
                        // BEDFIX after its first character marks the group table as having a
                        // BEDFIX column.
                        do
                        {
                            line = sr.ReadLine().Trim();
                            if (line.ToUpper().IndexOf("BEDFIX") > 0)
                                hascolomn = true;
                        } while (!sr.EndOfStream && (string.IsNullOrEmpty(line) || EVRALIX.Common.Parse.Comments.Contains(line[0])));

                        cells = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                        string defaultId = "Group_1";
                        // The line is tokenized again by ParseDataLine, which also yields the
                        // group's ID text through its out value.
                        int rs = InputUtilities.ParseDataLine(line, out cells, out defaultId, true);
                        if (cells.Length >= 1)
                        {
                            int j = 0;
                            // One group line per group, stored by line order into DrifterGroup[i];
                            // groups beyond the current list are appended with number i+1. The
                            // first column is only range-checked against 1..ng.
                            for (i = 0; i < ng; i++)
                            {
                                if (i >= DrifterGroup.Count)
                                {
                                    tn = new EEDrifterGroup(m_model, i + 1);
                                    DrifterGroup.Add(tn);
                                }
                                j = Parse.ParseInt(cells[0], 0);
                                if (j >= 1 && j <= ng)
                                {
                                    // Short form: with fewer than three tokens only the settling
                                    // velocity in the second column is set. The next line is read
                                    // raw, without skipping comments.
                                    if (cells.Length < 3)
                                    {
                                        DrifterGroup[i].WS = Parse.ParseFltSafe(cells[1], 0);
                                        line = sr.ReadLine();
                                        rs = InputUtilities.ParseDataLine(line, out cells, out defaultId, true);
                                    }
                                    else
                                    {
                                        //Option for oil
                                        if (Parse.ParseInt(cells[1], 0) > 0)
                                        {
                                            DrifterGroup[i].OilSpill = true;
                                        }
                                        else
                                            DrifterGroup[i].OilSpill = false;

                                        DrifterGroup[i].WS = Parse.ParseFltSafe(cells[2], 0);
                                        int offset = 3;
                                        if (hascolomn)
                                        {
                                            DrifterGroup[i].BedFix = Parse.ParseInt(cells[3], 0) > 0 ? true : false;
                                            offset = 4;
                                        }

                                        DrifterGroup[i].Volume = Parse.ParseDblSafe(cells[offset], DrifterGroup[i].Volume);
                                        offset++;
                                        DrifterGroup[i].Density = Parse.ParseDblSafe(cells[offset], DrifterGroup[i].Density);
                                        offset++;
                                        DrifterGroup[i].GRAT = Parse.ParseFltSafe(cells[offset], DrifterGroup[i].GRAT);
                                        offset++;
                                        DrifterGroup[i].GTEM = Parse.ParseFltSafe(cells[offset], DrifterGroup[i].GTEM);
                                        offset++;
                                        DrifterGroup[i].GVAP = Parse.ParseFltSafe(cells[offset], DrifterGroup[i].GVAP);
                                        offset++;
                                        DrifterGroup[i].GVMO = Parse.ParseFltSafe(cells[offset], DrifterGroup[i].GVMO);

                                        // The ID is the one ParseDataLine returned for this
                                        // group's line; Write_Drifter writes it back after "!".
                                        DrifterGroup[i].ID = defaultId;

                                        line = sr.ReadLine();
                                        defaultId = "Group_" + (i + 2).ToString();
                                        rs = InputUtilities.ParseDataLine(line, out cells, out defaultId, true);

                                    }
                                }
                            }
                        }
                    }
                    // The next meaningful line is the first drifter line.
                    do
                    {
                        line = sr.ReadLine().Trim();
                    } while (!sr.EndOfStream && (string.IsNullOrEmpty(line) || EVRALIX.Common.Parse.Comments.Contains(line[0])));

                    cells = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    int counter = 0;

                    // Reads e drifter lines holding X, Y and Z, then release start, end and group
                    // when that table is present and the line has more than five tokens. A failed
                    // TryParse leaves the value at zero.
                    if (cells.Length >= 2)
                    {
                        for (i = 0; i < e; i++)
                        {
                            counter = counter + 1;
                            EVRALIX.EFDC.DrifterPosition tp0 = new DrifterPosition(m_model, 2);
                            double.TryParse(cells[0], out tp0.X[0]);
                            double.TryParse(cells[1], out tp0.Y[0]);
                            float.TryParse(cells[2], out tp0.Z[0]);
                            // This is related to the idea that you provided a start time and end time for each drifter but everything is included in the output anyway
                            if (!explct && cells.Length > 5)
                            {
                                double.TryParse(cells[3], out tp0.DayStart);
                                double.TryParse(cells[4], out tp0.DayEnd);

                                int.TryParse(cells[5], out tp0.Group);

                                // A group number outside 1..group count is replaced by 1, so
                                // DrifterGroup[Group - 1] stays in range later.
                                if (tp0.Group < 1 || tp0.Group > m_model.LPTModule.DrifterGroup.Count)
                                {
                                    tp0.Group = 1;
                                }
                            }
                            Drifters.Add(tp0);

                            // Later drifter lines are read raw, with no comment skipping.
                            line = sr.ReadLine();
                            if (line != null)
                            {
                                cells = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }
                        e = counter;
                    }

                    LimitedLogger.Log("Finished Reading " + fileName);
                    LimitedLogger.Log("Getting Drifter L Indices");

                    counter = 0;
                    // This determines if a drifter is outside the model domain
                    // -999 indicates the drifter is outside the model domain.
                    int nost = (int)(System.Environment.ProcessorCount * 0.5);

                    if (nost < 4)
                    {
                        if (Drifters.Count > 10000)
                        {
                            LimitedLogger.Log("Single Threaded");
                        }
                        this.GetCell(Drifters, 0, Drifters.Count);
                    }
                    else if (nost < 6)
                    {
                        if (Drifters.Count > 10000)
                        {
                            LimitedLogger.Log("4 Threads");
                        }
                        // Slices run from k*(Count/n) to (k+1)*(Count/n), and the last one runs to
                        // Count, so the remainder goes to it. Count 10 with 4 slices gives 0-2,
                        // 2-4, 4-6 and 6-10. Each slice writes only its own drifters and the list
                        // is not resized meanwhile.
                        Parallel.Invoke(
                            () => this.GetCell(Drifters, 0, Drifters.Count / 4),
                            () => this.GetCell(Drifters, Drifters.Count / 4, Drifters.Count / 4 * 2),
                            () => this.GetCell(Drifters, Drifters.Count / 4 * 2, Drifters.Count / 4 * 3),
                            () => this.GetCell(Drifters, Drifters.Count / 4 * 3, Drifters.Count));
                    }
                    else if (nost < 8)
                    {
                        if (Drifters.Count > 10000)
                        {
                            LimitedLogger.Log("6 Threads");
                        }
                        Parallel.Invoke(
                        () => this.GetCell(Drifters, 0, Drifters.Count / 6),
                        () => this.GetCell(Drifters, Drifters.Count / 6, Drifters.Count / 6 * 2),
                        () => this.GetCell(Drifters, Drifters.Count / 6 * 2, Drifters.Count / 6 * 3),
                        () => this.GetCell(Drifters, Drifters.Count / 6 * 3, Drifters.Count / 6 * 4),
                        () => this.GetCell(Drifters, Drifters.Count / 6 * 4, Drifters.Count / 6 * 5),
                        () => this.GetCell(Drifters, Drifters.Count / 6 * 5, Drifters.Count));
                    }
                    else
                    {
                        if (Drifters.Count > 10000)
                        {
                            LimitedLogger.Log("8 Threads");
                        }

                        Parallel.Invoke(
                        () => this.GetCell(Drifters, 0, Drifters.Count / 8),
                        () => this.GetCell(Drifters, Drifters.Count / 8, Drifters.Count / 8 * 2),
                        () => this.GetCell(Drifters, Drifters.Count / 8 * 2, Drifters.Count / 8 * 3),
                        () => this.GetCell(Drifters, Drifters.Count / 8 * 3, Drifters.Count / 8 * 4),
                        () => this.GetCell(Drifters, Drifters.Count / 8 * 4, Drifters.Count / 8 * 5),
                        () => this.GetCell(Drifters, Drifters.Count / 8 * 5, Drifters.Count / 8 * 6),
                        () => this.GetCell(Drifters, Drifters.Count / 8 * 6, Drifters.Count / 8 * 7),
                        () => this.GetCell(Drifters, Drifters.Count / 8 * 7, Drifters.Count));
                    }

                    // Only the first e drifters are checked for the -999 marker GetCell sets when
                    // no cell contains the seed point.
                    List<int> badDrifterIndices = new List<int>();
                    for (i = 0; i < e && i < Drifters.Count; i++)
                    {
                        if (Drifters[i].L[0] == -999)
                        {
                            badDrifterIndices.Add(i);
                        }
                    }
                    // Removing from the highest index down keeps the remaining collected indices
                    // valid; indices 2 and 5 are removed as 5, then 2.
                    for (int j = badDrifterIndices.Count - 1; j >= 0; j--)
                    {
                        this.Drifters.RemoveAt(badDrifterIndices[j]);
                        e--;
                    }
                    if (badDrifterIndices.Count > 0)
                    {
                        LimitedLogger.Log($"{badDrifterIndices.Count} drifter(s) outside model domain removed (indices: {String.Join(", ", badDrifterIndices)})");
                    }
                    
                    // Counts and oil totals are computed after removal, so dropped drifters are
                    // not counted.
                    Drifter_Group_Count(this.Drifters, this.DrifterGroup, m_model.LPTModule.DrifterGroup.Count, ref this.OilTotalVolume, ref this.OilTotalMass);

                    LimitedLogger.Log("Finished Processing " + fileName);
                }
                catch(System.Exception pex)
                {
                    // Errors while parsing are shown in a dialog, and the reader is closed in
                    // finally either way.
                    DialogService.Show(pex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
                }
                finally
                {
                    sr.Close();
                }
            }
            catch (Exception ex)
            {
                // This outer handler covers failures opening the stream and reports them under the
                // short file name.
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }


        /// <summary>
        /// Sets L[0] for drifters in the half-open range [i1, i2) to the containing cell ID, or to
        /// -999 when none contains the seed point.
        /// </summary>
        void GetCell(System.Collections.Generic.List<DrifterPosition> Drifters, int i1, int i2)
        {
            EVRALIX.EFDC.Cell tcell = null;
            bool tb = false;
            for (int i = i1; i < i2; i++)
            {
                // Only the slice starting at 0 logs progress, and only when it spans more than
                // 1000 drifters. The percentage is of that slice's end: with i2 2500, i 1000 logs
                // 40.0.
                if (i1 == 0 && (i2 > 1000) && ((i % 1000) == 0))
                {
                    float pc = ((float)i / (float)i2) * 100;
                    LimitedLogger.Log("Drifter L % Complete: " + pc.ToString("F1"));
                }

                // Guards against an end index past the list length.
                if (i < Drifters.Count)
                {
                    tb = GetEFDCIndex(Drifters[i].X[0], Drifters[i].Y[0], out tcell);

                    if (tb == true)
                    {
                        Drifters[i].L[0] = tcell.ID;
                        if (this.DrifterDepthOpt == 1)
                        {
                            // A depth below the surface becomes an elevation as Depth + BELV - Z;
                            // a cell with depth 5 and BELV -3 turns a depth of 2 into an elevation
                            // of 0.
                            Drifters[i].Z[0] = tcell.Depth + tcell.BELV - Drifters[i].Z[0];
                        }
                    }
                    else
                    {
                        Drifters[i].L[0] = -999;
                    }
                }
            }
            if (i1 == 0 && (i2 > 1000))
            {
                LimitedLogger.Log("Drifter L % Complete: 100.0");
            }
        }

        /// <summary>
        /// Writes the drifter file into strPath under the lowercased name. The commented header is
        /// followed by the option, timing, count, group and drifter lines, in the layout
        /// Read_Drifter parses.
        /// </summary>
        public void Write_Drifter(string strPath, string fileName, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(System.IO.Path.Combine(strPath, fileName.ToLower()))) // Creates a stream (writer) ready to write to a specified file (strPath),
                {
                    sw.WriteLine("* {0} - LAGRANGIAN PARTICLE PARAMETERS - Version: {1}", "drifter.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                    sw.WriteLine("* Project: " + m_model.ProjectTitle);
                    sw.WriteLine("* ");
                    sw.WriteLine("* File used for version 8.2 and later. Using C67 ISPD in EFDC.INP");
                    sw.WriteLine("* ");
                    sw.WriteLine("* ISPD:    0 Drifter calculations not performed");
                    sw.WriteLine("*          2 Lagrangian Particle Tracks Computed using Runge-Kutta 4");
                    sw.WriteLine("* ZOPT:    Lagrangian Particle Tracking Option in the Z direction:");
                    sw.WriteLine("*          0 Depths are Fixed at the Initial Seeding Depth");
                    sw.WriteLine("*          1 Fully 3D Lagrangian Neutrally Buoyant Particles");
                    sw.WriteLine("* PRAN:    Random Walk Option to add a random movement");
                    sw.WriteLine("*          0 No random component");
                    sw.WriteLine("*          1 Random Walk, Horizontal ONLY");
                    sw.WriteLine("*          2 Random Walk, Vertical   ONLY");
                    sw.WriteLine("*          3 Random Walk, 3D Random  FULL");
                    sw.WriteLine("* DIFOP    Option For Random Walk Diffusivity");
                    sw.WriteLine("*          0 Use AH(L,K) and AV(L,K) from EFDC+ computations (Horizontal diffusion should be turned on in EFDC)");
                    sw.WriteLine("*          1 Use HORDIF  VERDIF from this file");
                    sw.WriteLine("* HORDIF   Horizontal Diffusivity (m^2/s) in case of DIFOP = 1");
                    sw.WriteLine("*          Horizontal Factor for derivative in case of DIFOP = 0");
                    sw.WriteLine("* VERDIF   Vertical Diffusivity   (m^2/s) in case of DIFOP = 1");
                    sw.WriteLine("*          Vertical Factor for derivative in case of DIFOP = 0");
                    sw.WriteLine("* DEPOP:   Option for specifying initial vertical position in input file");
                    sw.WriteLine("*          0 Elevations are specified");
                    sw.WriteLine("*          1 Depths are specified");
                    sw.WriteLine("* ADJVERP: Adjust particle depth with water depth changes (Version EE8.4)");
                    sw.WriteLine("*          0 No");
                    sw.WriteLine("*          1 Yes (does not apply to oil spill groups)");
                    sw.WriteLine("* SLIPFACTOR: Wall Slippage Factor.    (Version EE8.4.4)");
                    sw.WriteLine("*          0 No Slip (i.e. Full Drag) at the Wall");
                    sw.WriteLine("*          1 Full Slip (i.e. No Drag) at the Wall");
                    sw.WriteLine("*  IOSWD:  WIND SHEAR EFFECTS ON FLOATING PRODUCT OIL SPILL OPTION");
                    sw.WriteLine("*          0 IGNORE WIND SHEAR EFFECTS");
                    sw.WriteLine("*            WIND SHEAR COEFFICIENT COEF = OSWDA * WSPD + OSWDB");
                    sw.WriteLine("*          1 WIND SHEAR COEFFICIENT IS FUNCTION OF WIND MAGNITUDE");
                    sw.WriteLine("*          2 WIND SHEAR COEFFICIENT IS COMPUTED FOR EAST/NORTH SEPARATELY");
                    sw.WriteLine("*  OSWDA:  SHEAR COEFFICIENT A MULTIPLIER ON SPEED   (s/m)");
                    sw.WriteLine("*  OSWDB:  SHEAR COEFFICIENT B      (dimensionless facter)");
                    sw.WriteLine("*");
                    sw.WriteLine("*     ZOPT PRAN DIFOP       HORDIF       VERDIF      DEPOP    ADJVERP SLIPFACTOR    IOSWD      OSWDA      OSWDB");
                    // Values are written in the same column order Read_Drifter reads them, with
                    // fixed widths per column.
                    sw.WriteLine(" {0,9:D} {1,4:D} {2,5:D} {3,12:G4} {4,12:G5} {5,10:D} {6,10:D} {7,10:F3} {8,8:D} {9,10:F6} {10,10:F5}", DrifterZOpt, DrifterPRAN, DrifterDIFOP, DrifterXY, DrifterZ, DrifterDepthOpt, DrifterADJVERP, DrifterSlipFactor, IOSWD, OSWDA, OSWDB);
                    sw.WriteLine("**********************************************************************");
                    sw.WriteLine("*   Julian Time to BEGIN and END Particle Tracking Computations");
                    sw.WriteLine("*                                  OUTPUT ");
                    sw.WriteLine("*   BEGIN[day]      END[day]      FREQ[min]");
                    sw.WriteLine(" {0,13:F} {1,13:F} {2,14:F}", DrifterBeg, DrifterEnd, DrifterDelta);
                    sw.WriteLine("**********************************************************************");
                    sw.WriteLine("* Number_Drifters  Number_Groups  ");
                    sw.WriteLine("*      NPD      NGRP");
                    // Counts are written from the current lists, so they match the group and
                    // drifter rows that follow.
                    sw.WriteLine(" {0,9:D} {1,9:D}", m_model.LPTModule.Drifters.Count, m_model.LPTModule.DrifterGroup.Count);
                    sw.WriteLine("**********************************************************************");
                    sw.WriteLine("* NG        Group Number");
                    sw.WriteLine("* ISOILSPI  Option to specify particle behavior and properties");
                    sw.WriteLine("*           0 Normal drifter");
                    sw.WriteLine("*           1 Particles represent oil spill");
                    sw.WriteLine("* SVel      Settling velocity of drifter [m/s]");
                    sw.WriteLine("* BEDFIX    Fix particle when it is deposited on bed (Version EE8.1.1)");
                    sw.WriteLine("*           0 Do not fix particle (allow particle to continue to move freely/resuspend)");
                    sw.WriteLine("*           1 Fix particle after contacting bed (stops that particle's computations)");
                    sw.WriteLine("* GVOL      Total volume of oil spill for a group when ISOILSPI=1  [m^3]");
                    sw.WriteLine("* GDEN      Density of an oil drifter when ISOILSPI=1              [kg/m^3]");
                    sw.WriteLine("* GRAT      First order biodegradation rate of an oil drifter when ISOILSPI=1   [1/day,>=0]");
                    // The GTEM description changes with whether the model simulates temperature.
                    if (!m_model.IsTemperatureOn)
                        sw.WriteLine("* GTEM      Temperature of oil when temperature is not simulated   [deg C]");
                    else
                        sw.WriteLine("* GTEM      Biodegradation Rate Reference Temperature              [deg C]");
                    sw.WriteLine("* GVAP      Vapor pressure of an oil drifter when ISOILSPI=1       [Pa]");
                    sw.WriteLine("* GVMO      Molar volume of an oil drifter at STP when ISOILSPI=1  [m^3/mol]");
                    sw.WriteLine("*");
                    // Header Row 1
                    sw.WriteLine("*   NG  ISOILSPI           SVel  BEDFIX    GVOL      GDEN    GRAT    GTEM    GVAP    GVMO     ID");
                    // Header Row 2
                    sw.WriteLine("*  [-]    [-]             [M/S]     [-]    [M3]   [KG/M3] [1/DAY]     [C]    [PA] [M3/MOL]    [-]");
                    // Oil groups write their raw property values with default formatting; other
                    // groups write zeros for every property except GTEM. Each row ends with the
                    // group ID after "!".
                    for (int i = 0; i < m_model.LPTModule.DrifterGroup.Count; i++)
                    {
                        sw.Write(" {0,5:D} {1,9:D} {2,14:E4}", (i + 1), DrifterGroup[i].OilSpill != false ? 1 : 0, DrifterGroup[i].WS);
                        if (DrifterGroup[i].OilSpill)
                        {
                            sw.Write(" {0,7:D} {1} {2} {3} {4} {5} {6}", DrifterGroup[i].BedFix != false ? 1 : 0, DrifterGroup[i].Volume, DrifterGroup[i].Density, DrifterGroup[i].GRAT, DrifterGroup[i].GTEM, DrifterGroup[i].GVAP, DrifterGroup[i].GVMO); //Level 2 - 7 columns
                        }
                        else
                        {
                            sw.Write(" {0,7:D} {1,7:F} {2,9:F} {3,7:F} {4,7:F4} {5,7:F} {6,7:F}", DrifterGroup[i].BedFix != false ? 1 : 0, 0, 0, 0, DrifterGroup[i].GTEM, 0, 0); //Level 2 - 7 columns
                        }
                        sw.WriteLine(" ! {0}", DrifterGroup[i].ID); //Level 2
                    }
                    sw.WriteLine("**********************************************************************");
                    sw.WriteLine("* Initial Coordinates Of Drifters            Julian time(Day)");
                    sw.WriteLine("*          XLA           YLA       ZLA/DLA    REL_Time    END_Time   GROUP");
                    bool ok = false;
                    float dep = 0;
                    Cell tcell = null;
                    for (int i = 0; i < m_model.LPTModule.Drifters.Count; i++)
                    {
                        // For depth input, GetCell's conversion is reversed with the cell looked
                        // up from L[0], so an elevation of 0 in a cell with depth 5 and BELV -3 is
                        // written as 2. A drifter with no matching cell is logged and its Z set to
                        // NaN.
                        if (this.DrifterDepthOpt == 1) // EE Drifter Depth Option - true to define drifter depth below water surface; otherwise, define elevation.
                        {
                            tcell = m_model.Grid.Cell(Drifters[i].L[0]);
                            ok = tcell != null;
                            if (!ok)
                            {
                                LimitedLogger.Log("Drifter #" + i.ToString() + " is not inside the model domain.");
                                Drifters[i].Z[0] = float.NaN;
                            }
                            else if (tcell != null)
                            {
                                dep = (float)(tcell.Depth + tcell.BELV - Drifters[i].Z[0]);
                        }
                        }
                        else
                        {
                            // With elevation input the stored Z is written unchanged.
                            dep = (float)Drifters[i].Z[0];
                        }
                        double x = Drifters[i].X[0];
                        double y = Drifters[i].Y[0];

                        sw.WriteLine(" {0,13:F3} {1,13:F3} {2,13:F3} {3,11:F4} {4,11:F4} {5,7:D}", x, y, dep, Drifters[i].DayStart, Drifters[i].DayEnd, Drifters[i].Group);
                    }
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        /// <summary>
        /// Returns one value per grid cell, in Grid.Cells order, built from where drifters sit at
        /// their stored time levels; models without an oil group get null. The parameter TimeOption
        /// shadows the field of the same name.
        /// </summary>
        public float[] GetData(int TimeOption, Parameter.Parameter par)
        {
            if (!m_model.LPTModule.IsOil())
            {
                return null;
            }

            List<DrifterPosition> filterd = new List<DrifterPosition>();
            // With TimeOption 0, or no drifters, only time level 1 is used; otherwise every level
            // from 1 to the end of the L array is added up.
            int tl = 2;

            int ll = 0;
            float[] retv = new float[m_model.Grid.LC];
            float val = 0;
            foreach (var tcell in m_model.Grid.Cells)
            {
                val = 0;
                // Inactive cells stay at zero.
                if (tcell.IsActive)
                {
                    if (TimeOption != 0 && Drifters.Count > 0)
                        tl = Drifters[0].L.Length;
                    for (int i = 1; i < tl; i++) // First index for each wc particle is starting condition
                    {
                        if (par.ID == Common.Enums.Parameters.DrifterCount)
                        {
                            // ToList runs the filter at once, so the lambda sees the current value
                            // of the captured loop index. Drifter counts include all groups.
                            filterd = Drifters.Where(s => s.L[i] == tcell.ID).ToList();
                            val += filterd.Count;
                        }
                        else
                        {
                            // Every parameter other than the count uses only drifters of oil
                            // groups and the area of the cell's node polygon, taken as an absolute
                            // value so node order does not matter.
                            filterd = Drifters.Where(s => m_model.LPTModule.DrifterGroup[s.Group - 1].OilSpill && s.L[i] == tcell.ID).ToList();
                            double[] cx = new double[tcell.Nodes.Length];
                            double[] cy = new double[tcell.Nodes.Length];
                            for (int j = 0; j < tcell.Nodes.Length; j++)
                            {
                                cx[j] = tcell.Nodes[j].Item1;
                                cy[j] = tcell.Nodes[j].Item2;
                            }
                            double carea = Math.Abs(EVRALIX.Common.Geometry.Geometry.PolyArea(cx, cy, 0));
                            foreach (var ddp in filterd)
                            {
                                if (par.ID == Common.Enums.Parameters.DrifterConcent)
                                {
                                    // Concentration is volume per area times 1000; 0.5 m^3 in a
                                    // 1000 m^2 cell adds 0.5.
                                    val += (float)(ddp.Volume[i] / carea * 1000);
                                }
                                else if (par.ID == Common.Enums.Parameters.DrifterConcentVolume)
                                {
                                    val += (float)(ddp.Volume[i] / carea);
                                }
                                else if (par.ID == Common.Enums.Parameters.DrifterDensity)
                                {
                                    val += (float)((m_model.LPTModule.DrifterGroup[ddp.Group - 1].Density) * ddp.Volume[i] / carea);
                                }
                                else if (par.ID == Common.Enums.Parameters.DrifterVolume)
                                {
                                    val += (float)(ddp.Volume[i]);
                                }
                                else if (par.ID == Common.Enums.Parameters.DrifterDensityAvg)
                                {
                                    // Adds the group density once for each matching drifter; a
                                    // parameter matching none of these branches leaves the cell at
                                    // zero.
                                    val += (float)(m_model.LPTModule.DrifterGroup[ddp.Group - 1].Density);
                                }
                            }
                        }
                    }
                }
                retv[ll] = val;
                ll++;
            }
            return retv;
        }

        /// <summary>
        /// Oil totals filled by Drifter_Group_Count at the end of Read_Drifter; mass carries the
        /// 1/1000 scaling.
        /// </summary>
        public double OilTotalVolume = 0;
        public double OilTotalMass = 0;
        /// <summary>
        /// IOSWD, OSWDA and OSWDB are columns 9 to 11 of the option line, so these defaults stay
        /// when a file omits them.
        /// </summary>
        public int IOSWD = 0;
        public double OSWDA = 0.004865;
        public double OSWDB = 0.0014434;
        /// <summary>
        /// Set from the ShowDrifter key by Read_EE_File, default 1 there.
        /// </summary>
        public int iShowDrifter = 0;
        public List<long> DrifterPos = new List<long>();

        /// <summary>
        /// Method to read drifter input from .inp files.  
        /// All drifter inputs should exist in the same folder
        /// </summary>
        /// <param name="folder">Folder containing all the drifter input files.</param>
        /// <param name="msg">Message displayed in dialogs.</param>
        /// <param name="model">Current EFDC model.</param>
        public void ReadInputLPT(string folder, string msg, Model model)
        {
            // Reads only when ISPD is positive, which the written header gives as turning drifter
            // calculations on; ControlData must be set.
            if (ControlData.ISPD > 0)
            {
                IODiagnostic.Instance.SetText(msg + "drifter.inp", true);
                this.Read_Drifter(folder, "drifter.inp");
                model.MoveForward(new string[] { "drifter.inp" });
            }
        }
    }
}
