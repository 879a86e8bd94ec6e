/*
 * Holds the Lagrangian drifter settings, the drifter groups and the seeded drifter positions for
 * one model. It moves them between the drifter input file, an INI file of display and group
 * settings, the drifter output file and per-cell value grids. Read_Drifter parses the input file
 * in a fixed line order, reading the INI file first when the header lacks "EXPLICIT EULER". It
 * then locates each drifter's cell through GetCell, split over parallel tasks, drops drifters
 * outside the grid and totals the groups with Drifter_Group_Count. Write_Drifter emits the same
 * fields in the order Read_Drifter consumes them. GetLPTimes caches the output times that
 * TimeIndex searches, and GetData sums drifter counts or oil quantities per cell from each
 * drifter's stored cell IDs.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Constants;
using EVRALIX.EFDC.Parameter;
using Microsoft.Win32;
using NTSMisc;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using TMap;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class LPTModule
    {
        #region Variables
        /// <summary>
        /// Seeded drifters in file order after Read_Drifter, minus those removed for lying outside
        /// the grid. Each drifter's Group value is 1-based and is used as DrifterGroup[Group - 1],
        /// so it must stay within 1..DrifterGroup.Count.
        /// </summary>
        public List<DrifterPosition> Drifters { get; set; }
        /// <summary>
        /// Entry i describes group number i + 1. The constructor adds one group, so a fresh
        /// instance starts with a single default group that Read_EE_File and Read_Drifter then fill
        /// or extend.
        /// </summary>
        public List<EEDrifterGroup> DrifterGroup { get; set; }

        public int ISPD;                       // INPUT VARIABLE; OPTION FOR CALCULATING LAGRANGIAN DRIFTERS
        public int NPD;                        // INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION
        public int NPDRT;                      // INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION
        public int NWPD;                       // INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION
        public int ISLRPD;                     // INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION
        public int ILRPD1;                     // INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION
        public int ILRPD2;                     // INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION
        public int JLRPD1;                     // INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION
        public int JLRPD2;                     // INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION
        public int MLRPDRT;                    // INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION
        public int IPLRPD;                     // INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION
        //INPUT VARIABLE TABLE 17-5 SURFACE LAGRANGIAN DRIFTERS FLOAT FINAL DESTINATION

        public float[] RI;						            // INPUT VARIABLE RI(L):  I-INDICE OF L, EXCLUDING BOUNDARY CELL
                                                            // CONCENTRATION TABLE 15-5 3D LAGRANGIAN DRIFTERS
        public float[] RJ;						            // INPUT VARIABLE RJ(L):  I-INDICE OF L, EXCLUDING BOUNDARY CELL
                                                            // CONCENTRATION TABLE 15-5 3D LAGRANGIAN DRIFTERS
        public float[] RK;						            // INPUT VARIABLE RK(L):  I-INDICE OF L, EXCLUDING BOUNDARY CELL
                                                            //CONCENTRATION TABLE 15-5 3D LAGRANGIAN DRIFTERS



        // EEMS 10 drifter parameters 
        public float TimeLen;	                // MAX TIME IN LOGARITHMIC SCALE
        /// <summary>
        /// Token 0 of the first option line in the drifter input file, written back as ZOPT. The
        /// parse helpers receive the current value as their fallback, so an unparsable token leaves
        /// the field as it was.
        /// </summary>
        public int DrifterZOpt;				// SURFACE DRIFTER Z OPTION
        public int DrifterPRAN;				// RANDOM WALK OPTION 
        public int DrifterDIFOP;				// DIFFUSION OPTION
        /// <summary>
        /// When this equals Drifters.Depth.InputDepth, GetCell turns each file Z value into an
        /// elevation using the cell found for the drifter, and Write_Drifter applies the same
        /// formula to turn it back into a depth.
        /// </summary>
        public int DrifterDepthOpt;         // Depth Option, 0 = Elevations are specified, 1 = Depths are specified
        public int DrifterXYZScale;			// XYZ vector arrow size scaling

        /// <summary>
        /// Token 3 of the option line, written under the HORDIF column; DrifterZ below is token 4
        /// and is written under VERDIF.
        /// </summary>
        public float DrifterXY;				// HORIZONTAL VELOCITY DIFFUSION / FACTOR
        public float DrifterZ;				// VERTICAL VELOCITY DIFFUSION / FACTOR
        /// <summary>
        /// Token 7 of the option line, written with three decimals under SLIPFACTOR.
        /// </summary>
        public float DrifterSlipFactor;		// WALL SLIPPAGE FACTOR

        /// <summary>
        /// Start as the model's TBEGIN and TEND and are replaced by the second data line of the
        /// input file. Read_EE_File clamps each group's start and end into this range.
        /// </summary>
        public double DrifterBeg;				// TIME BEGIN DRIFTER CALC
        public double DrifterEnd;				// TIME END DRIFTER CALC
        /// <summary>
        /// Third value on the time line, written under FREQ[min].
        /// </summary>
        public float DrifterDelta;			// TIME OUTPUT DRIFTER CALC

        // EEMS 10 drifter post processing parameters
        public int DrifterView;				// VIEW AS XYZ VECTORS, TRACES, PLAN SYMBOLS, or No Style 
        /// <summary>
        /// Loaded through InputIni.ReadInteger into this float field.
        /// </summary>
        public float DrifterExposure;			// Exposure (Time to display)
        /// <summary>
        /// The constructor initializes these four extents from the grid's bounding values.
        /// </summary>
        public double DrifterXMin;
        public double DrifterYMin;
        public double DrifterXMax;
        public double DrifterYMax;
        public Pen DrifterTrace;
        public SymbolObject DrifterSymbol1;
        public int iShowDrifter;

        /// <summary>
        /// Set by Drifter_Group_Count from oil-spill groups only; the mass total is density times
        /// volume summed and then divided by 1000.
        /// </summary>
        public double OilTotalVolume;
        public double OilTotalMass;

        /// <summary>
        /// Token 8 of the option line, written under IOSWD.
        /// </summary>
        public int IOSWD;
        /// <summary>
        /// Defaults that stay in place when the option line has fewer than 10 or 11 tokens;
        /// otherwise tokens 9 and 10 replace them, and both are written back with fixed decimals.
        /// </summary>
        public double OSWDA = 0.004865D;
        public double OSWDB = 0.0014434D;
        /// <summary>
        /// GetData has a parameter with this same name, so this field is not the value GetData
        /// reads.
        /// </summary>
        public int TimeOption= 3;
        /// <summary>
        /// Defaults to 1 and is replaced only when the option line has a seventh token.
        /// </summary>
        public int DrifterADJVERP=1;

        // Drifter Position Data
        public List<long> DrifterPos;

        /// <summary>
        /// Source of timing, grid geometry, results readers and the work path; every method that
        /// touches cells or files goes through it.
        /// </summary>
        private Model m_model;
        #endregion

        /// <summary>
        /// Takes the tracking window from the model timing and the display extents from the grid,
        /// and seeds one default group numbered 1 so group lookups have an entry before any file is
        /// read.
        /// </summary>
        public LPTModule(Model model) : base()
        {
            m_model = model;
            DrifterBeg = m_model.Timing.TBEGIN;
            DrifterEnd = m_model.Timing.TEND;
            DrifterGroup = new List<EEDrifterGroup>();
            Drifters = new List<DrifterPosition>();
            var EE = new EEDrifterGroup(m_model, 1);
            DrifterGroup.Add(EE);
            DrifterXMin = m_model.Grid.Xmin;
            DrifterYMin = m_model.Grid.Ymin;
            DrifterXMax = m_model.Grid.Xmax;
            DrifterYMax = m_model.Grid.Ymax;
        }
        /// <summary>
        /// Cache of output times filled by GetLPTimes; it stays null until that call finds an
        /// output file.
        /// </summary>
        private double[] m_times;
        public double[] Times {
            get { return m_times; }
            set { m_times = value; }
        }
        public void ResizeWCLayers(int KKC)
        {
        }

        /// <summary>
        /// The NPD parameter hides the field of the same name, so the three arrays are resized to
        /// the argument and the NPD field is left unchanged.
        /// </summary>
        public void ResizeRIJK(int NPD)
        {
            ArrayResize.Resize1D(ref RI, NPD);
            ArrayResize.Resize1D(ref RJ, NPD);
            ArrayResize.Resize1D(ref RK, NPD);
        }

        /// <summary>
        /// Searches the cached times with the manager's time tolerance. It does not load anything,
        /// so GetLPTimes must have filled m_times first.
        /// </summary>
        public int TimeIndex(double time)
        {
            return m_model.Results.FindTime(m_times, time, m_model.Manager.TimeArray.Tolerance);
        }

        /// <summary>
        /// Reports true once more than 100000 drifters are loaded; 100000 itself still returns
        /// false.
        /// </summary>
        public bool NoSymbolStyle()
        {
            return Drifters.Count > 100000;
        }

        /// <summary>
        /// Reads display settings from the given section, then per-group settings from sections
        /// named Drifter_Group1, Drifter_Group2 and so on. Every group already in the list is read,
        /// whatever nDrifterGroups says.
        /// </summary>
        public void Read_EE_File(string fileName, string Section)
        {
            // A missing file or model returns silently, leaving all current settings unchanged.
            if (!File.Exists(fileName) || m_model == null)
            {
                return;
            }
            using (var InputIni = new IniFile(fileName))
            {
                DrifterView = InputIni.ReadInteger(Section, "DrifterView", 3);
                DrifterExposure = InputIni.ReadInteger(Section, "DrifterExposure", 0);
                DrifterTrace = InputIni.ReadPen(Section, "DrifterTrace");
                DrifterSymbol1 = InputIni.ReadSymbol(Section, "DrifterSymbol1");
                iShowDrifter = InputIni.ReadInteger(Section, "ShowDrifter", 1);
                // The stored group count is used only when the group list is empty; otherwise the
                // existing groups decide how many sections are read.
                int NGrps = InputIni.ReadInteger(Section, "nDrifterGroups", 0);
                if (m_model.LPTModule.DrifterGroup.Count == 0)
                {
                    for (int i = 0; i < NGrps; i++)
                    {
                        var DG = new EEDrifterGroup(m_model, i + 1);
                        m_model.LPTModule.DrifterGroup.Add(DG);
                    }
                }
                string Section_i = "";
                for (int i = 0; i < m_model.LPTModule.DrifterGroup.Count; i++)
                {
                    Section_i = "Drifter_Group" + (i + 1);
                    // Dates that are absent fall back to the current tracking window, so a group
                    // with no section spans DrifterBeg to DrifterEnd.
                    DrifterGroup[i].DayStart = InputIni.ReadDouble(Section_i, "dSrt", DrifterBeg);
                    DrifterGroup[i].DayEnd = InputIni.ReadDouble(Section_i, "dEnd", DrifterEnd);
                    DrifterGroup[i].UsePoly = InputIni.ReadBoolean(Section_i, "bUsePoly");
                    DrifterGroup[i].DelX = InputIni.ReadDouble(Section_i, "DelX");
                    DrifterGroup[i].DelY = InputIni.ReadDouble(Section_i, "DelY");
                    DrifterGroup[i].SeedD = InputIni.ReadDouble(Section_i, "SeedD");
                    // Clamps the start into the tracking window. Example: with a window of 0 to
                    // 10, dSrt -2 becomes 0 and dSrt 12 becomes 10.
                    if (DrifterGroup[i].DayStart < m_model.LPTModule.DrifterBeg)
                    {
                        DrifterGroup[i].DayStart = m_model.LPTModule.DrifterBeg;
                    }
                    if (DrifterGroup[i].DayStart > m_model.LPTModule.DrifterEnd)
                    {
                        DrifterGroup[i].DayStart = m_model.LPTModule.DrifterEnd;
                    }
                    // An end before the (already clamped) start, or past the window, becomes the
                    // window end. Example: window 0 to 10, start 10 and dEnd 5 gives an end of 10;
                    // dEnd 15 also gives 10.
                    if (DrifterGroup[i].DayEnd < DrifterGroup[i].DayStart)
                    {
                        DrifterGroup[i].DayEnd = m_model.LPTModule.DrifterEnd;
                    }
                    if (DrifterGroup[i].DayEnd > m_model.LPTModule.DrifterEnd)
                    {
                        DrifterGroup[i].DayEnd = m_model.LPTModule.DrifterEnd;
                    }
                    DrifterGroup[i].iType = InputIni.ReadInteger(Section_i, "iType", 0);
                    DrifterGroup[i].IsDistributed = InputIni.ReadBoolean(Section_i, "bDistributed", false);
                    DrifterGroup[i].OilSpill = InputIni.ReadBoolean(Section_i, "OilSpill", false);
                    DrifterGroup[i].PolyFile = InputIni.ReadString(Section_i, "PolyFile", "");
                    DrifterGroup[i].Symbol = InputIni.ReadSymbol(Section_i, "DrifterSymbol");
                    DrifterGroup[i].SymbolIC = InputIni.ReadSymbol(Section_i, "DrifterSymbol0");
                    DrifterGroup[i].SymbolExit = InputIni.ReadSymbol(Section_i, "DrifterSymbol2");
                    // The NoStyle flags default to true, and they are set on the symbol objects
                    // just returned by ReadSymbol.
                    DrifterGroup[i].Symbol.NoStyle = InputIni.ReadBoolean(Section_i, "DrifterSymbol_NoStyle", true);
                    DrifterGroup[i].SymbolIC.NoStyle = InputIni.ReadBoolean(Section_i, "DrifterSymbol0_NoStyle", true);
                    DrifterGroup[i].SymbolExit.NoStyle = InputIni.ReadBoolean(Section_i, "DrifterSymbol2_NoStyle", true);
                    // Stores the group back through the model's module as well as this instance's
                    // list.
                    m_model.LPTModule.DrifterGroup[i] = DrifterGroup[i];
                }
            }
        }

        /// <summary>
        /// Same first-match scan as GetEFDCIndex, written with foreach over the cell collection.
        /// </summary>
        public bool GetEFDCIndex_delme(double x, double y, out Cell outcell)
        {
            outcell = null;
            foreach (var cell in m_model.Grid.Cells)
            {
                var contains = cell.Contains(x, y, false);
                if (contains)
                {
                    outcell = cell;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan that returns the first cell in grid order whose Contains test passes. Cost
        /// grows with the cell count and it runs once per drifter, so seeding large drifter sets
        /// scales with drifters times cells. With no match the out cell is null and false is
        /// returned.
        /// </summary>
        public bool GetEFDCIndex(double x, double y, out Cell outcell)
        {
            var nCell = m_model.Grid.Cells.Count;
            outcell = null;
            for (int i = 0; i < nCell; i++)
            {
                bool contains = m_model.Grid.Cells[i].Contains(x, y, false);
                if (contains)
                {
                    outcell = m_model.Grid.Cells[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True as soon as any group is flagged as oil spill; an empty group list gives false.
        /// </summary>
        public bool IsOil()
        {
            foreach (var group in DrifterGroup)
            {
                if (group.OilSpill)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recounts drifters per group and totals oil volume and mass into the ref arguments. nGrps
        /// must not exceed DrifterGroup.Count, since the first nGrps entries are indexed directly.
        /// </summary>
        public static void Drifter_Group_Count(List<DrifterPosition> Drifters, List<EEDrifterGroup> DrifterGroup, int nGrps, ref double TotalVolume, ref double TotalMass)
        {
            int i = 0;
            TotalVolume = 0;
            TotalMass = 0;
            for (int gi = 0; gi < nGrps; gi++)
                {
                    // Each count is rebuilt from zero, so repeated calls do not accumulate.
                    DrifterGroup[gi].NumDrifters = 0;
                    i = 0;
                    for (i = 0; i < Drifters.Count; i++)
                    {
                        // Group numbers on drifters are 1-based, so group index gi matches
                        // drifters whose Group equals gi + 1.
                        if (Drifters[i].Group == gi + 1)
                        {
                            DrifterGroup[gi].NumDrifters++;
                        }
                    }
            }
            // Only oil-spill groups add volume and mass; with no oil group both totals stay 0.
            if (DrifterGroup.Any(g => g.OilSpill))
            {
                for (int gi = 0; gi < nGrps; gi++)
                {
                    if (DrifterGroup[gi].OilSpill)
                    {
                        TotalVolume += DrifterGroup[gi].Volume;
                        TotalMass += DrifterGroup[gi].Density * DrifterGroup[gi].Volume;
                    }
                }
            }
            // Example: one oil group with Density 900 and Volume 10 gives 9000 before this line
            // and 9 after it.
            TotalMass = TotalMass / 1000.0;
        }

        /// <summary>
        /// Returns cached output times, re-reading them from the drifter output file when nothing
        /// is cached yet or when forced is true.
        /// </summary>
        public double[] GetLPTimes(bool forced = false)
        {
            // The non-short-circuit | evaluates both operands, which here only means both are
            // checked; a cached array is reused unless forced.
            if (m_times == null | forced)
            {
                // The output file is looked for under the model work path, in the #output folder.
                string outFile = Path.Combine(m_model.WorkPath, "#output\\EE_DRIFTER.OUT");
                if (File.Exists(outFile))
                {
                    var lpt = m_model.Results.OutputLPT;
                    // The shared LPT results reader is opened, read for its time list and closed
                    // again, so no file handle stays open afterward.
                    lpt.Open(outFile);
                    m_times = lpt.ReadTimes();
                    lpt.Close();
                }
                else
                {
                    // Without an output file the cache is cleared, so callers receive null and
                    // TimeIndex then has nothing to search.
                    m_times = null;
                }
            }
            return m_times;
        }

        /// <summary>
        /// Read the DRIFTER.INP file.
        /// </summary>
        /// <param name="strWorkPath"></param>
        /// <param name="fileName"></param>
        public void Read_Drifter(string strWorkPath, string fileName)
        {
            // An empty work path returns without any message, while a missing file prints an error
            // to the console; both leave the current settings and drifters untouched.
            if (string.IsNullOrEmpty(strWorkPath))
            {
                return;
            }
            string pathFileName = Path.Combine(strWorkPath, fileName);
            if (fileName == null || !File.Exists(pathFileName))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            // isEEMS85 selects the older layout: no INI read, no group block, and drifter lines
            // limited to X, Y and Z.
            bool isEEMS85 = false;
            int i, j = 0, k;
            int NS = 0;
            string[] str;
            string strTemp = "";
            try
            {
                // FileShare.ReadWrite lets the file open even while another process holds it open
                // for writing.
                using (StreamReader FileReader =
                    new StreamReader(new FileStream(pathFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Default))
                {
                    try
                    {
                        // Skips blank lines and lines whose first character is in
                        // Utilities.Comments. This first data line is uppercased before the header
                        // test.
                        do
                        {
                            strTemp = FileReader.ReadLine().Trim().ToUpper();
                        } while (!FileReader.EndOfStream && (string.IsNullOrEmpty(strTemp) || Utilities.Comments.Contains(strTemp[0])));

                        // IndexOf greater than 0 means the text must appear after the first
                        // character; a line that begins with it does not count.
                        isEEMS85 = strTemp.IndexOf("EXPLICIT EULER") > 0;
                        if (!isEEMS85)
                        {
                            // The INI settings, including any groups it creates, are loaded before
                            // the option tokens are parsed, so the option values from this file
                            // take precedence.
                            Read_EE_File(Path.Combine(strWorkPath, "EFDC.EE"), "Drifters");
                        }
                        // Token positions map as 0 ZOPT, 1 PRAN, 2 DIFOP, 3 HORDIF, 4 VERDIF, 5
                        // DEPOP, 6 ADJVERP, 7 SLIPFACTOR, 8 IOSWD, 9 OSWDA, 10 OSWDB; missing
                        // trailing tokens keep current values.
                        str = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (str.Length >= 1)
                        {
                            if (str.Length >= 1)
                            {
                                DrifterZOpt = Utilities.ParseInt(str[0], DrifterZOpt);
                            }
                            if (str.Length > 1)
                            {
                                DrifterPRAN = Utilities.ParseInt(str[1], DrifterPRAN);
                            }
                            if (str.Length > 2)
                            {
                                DrifterDIFOP = Utilities.ParseInt(str[2], DrifterDIFOP);
                            }
                            if (str.Length > 3)
                            {
                                DrifterXY = Utilities.ParseFltSafe(str[3], DrifterXY);
                            }
                            if (str.Length > 4)
                            {
                                DrifterZ = Utilities.ParseFltSafe(str[4], DrifterZ);
                            }
                            if (str.Length > 5)
                            {
                                DrifterDepthOpt = Utilities.ParseInt(str[5], DrifterDepthOpt);
                            }
                            //Adjust vertical particle position with water depth changes
                            if (str.Length > 6)
                            {
                                DrifterADJVERP = Utilities.ParseInt(str[6], DrifterADJVERP);
                            }
                            if (str.Length > 7)
                            {
                                DrifterSlipFactor = Utilities.ParseFltSafe(str[7], DrifterSlipFactor);
                            }
                            if (str.Length > 8)
                            {//IOSWD
                                IOSWD = Utilities.ParseInt(str[8], IOSWD);
                            }
                            if (str.Length > 9)
                            {//OSWDA
                                OSWDA = Utilities.ParseDblSafe(str[9], OSWDA);
                            }
                            if (str.Length > 10)
                            {//OSWDB
                                OSWDB = Utilities.ParseDblSafe(str[10], OSWDB);
                            }
                        }
                        // Second data line holds begin day, end day and output frequency.
                        do
                        {
                            strTemp = FileReader.ReadLine().Trim();
                        } while (!FileReader.EndOfStream && (string.IsNullOrEmpty(strTemp) || Utilities.Comments.Contains(strTemp[0])));

                        str = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // All three time values are read only when the line has at least three
                        // tokens; otherwise the window keeps its earlier values.
                        if (str.Length > 2)
                        {
                            DrifterBeg = Utilities.ParseDblSafe(str[0], DrifterBeg);
                            DrifterEnd = Utilities.ParseDblSafe(str[1], DrifterEnd);
                            DrifterDelta = Utilities.ParseFltSafe(str[2], DrifterDelta);
                        }
                        // Third data line holds the drifter count NS and, in the newer layout, the
                        // number of groups.
                        do
                        {
                            strTemp = FileReader.ReadLine().Trim();
                        } while (!FileReader.EndOfStream && (string.IsNullOrEmpty(strTemp) || Utilities.Comments.Contains(strTemp[0])));

                        str = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (str.Length >= 1)
                        {
                            NS = Utilities.ParseInt(str[0], NS);
                        }

                        // Placeholder group object; it is replaced whenever the group list has to
                        // grow.
                        var EE = new EEDrifterGroup(m_model, 1);
                        if (!isEEMS85)
                        {
                            //Start Reading Drifter groups
                            var nGrps = str.Length > 1 ? Utilities.ParseInt(str[1], 0) : 1;
                            // A missing or non-positive group count is treated as one group.
                            if (nGrps < 1)
                            {
                                nGrps = 1;
                            }
                            // Scans forward to the first group data line, noting whether any
                            // skipped comment line mentions BEDFIX. Write_Drifter's header
                            // contains that word, so files it wrote are read with the BEDFIX
                            // column.
                            bool hasBedFix = false;
                            do
                            {
                                strTemp = FileReader.ReadLine().Trim();
                                // As with the header test, BEDFIX must appear after the first
                                // character of the line.
                                if (strTemp.ToUpper().IndexOf("BEDFIX") > 0)
                                {
                                    hasBedFix = true;
                                }
                            } while (!FileReader.EndOfStream &&
                                (string.IsNullOrEmpty(strTemp) ||
                                Utilities.Comments.Contains(strTemp[0])));
                            str = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                            string ID = "Group_1";
                            // ParseDataLine re-splits the line into str and returns the trailing
                            // identifier in ID.
                            var dataEntries = InputUtilities.ParseDataLine(strTemp, out str, out ID, true);
                            if (str.Length >= 1)
                            {
                                int ngrp = 0;
                                // Groups are filled by position i, reading one data line per
                                // group. The leading group number is only range-checked against
                                // 1..nGrps, not used as the target index.
                                for (i = 0; i < nGrps; i++)
                                {
                                    // Grows the group list when the file declares more groups than
                                    // currently exist.
                                    if (i >= DrifterGroup.Count)
                                    {
                                        EE = new EEDrifterGroup(m_model, i + 1);
                                        DrifterGroup.Add(EE);
                                    }
                                    ngrp = Utilities.ParseInt(str[0], 0);
                                    if (ngrp >= 1 && ngrp <= nGrps)
                                    {
                                        //drf_iGrp,drf_Volume,drf_Density,drf_WS,drf_GRate,drf_GTemp,drf_GVapor,drf_GVol
                                        if (str.Length < 3)
                                        {
                                            // A line with fewer than three tokens carries only the
                                            // group number and settling velocity.
                                            DrifterGroup[i].WS = Utilities.ParseFltSafe(str[1], 0);
                                            strTemp = FileReader.ReadLine();
                                            dataEntries = InputUtilities.ParseDataLine(strTemp, out str, out ID, true);
                                        }
                                        else
                                        {
                                            // Column 1 is the oil flag: any positive integer sets
                                            // OilSpill, and zero or an unparsable value clears it.
                                            if (Utilities.ParseInt(str[1], 0) > 0)
                                            {
                                                DrifterGroup[i].OilSpill = true;
                                            }
                                            else
                                            {
                                                DrifterGroup[i].OilSpill = false;
                                            }
                                            DrifterGroup[i].WS = Utilities.ParseFltSafe(str[2], 0);
                                            // k tracks the next column. Without BEDFIX, GVOL is
                                            // str[3] and GVMO is str[8]; with BEDFIX every later
                                            // value shifts right by one, so GVMO is str[9].
                                            k = 3;
                                            if (hasBedFix)
                                            {
                                                DrifterGroup[i].BedFix = Utilities.ParseInt(str[3], 0) > 0;
                                                k = 4;
                                            }
                                            // Each value falls back to the group's current value
                                            // when its token does not parse.
                                            DrifterGroup[i].Volume = Utilities.ParseDblSafe(str[k], DrifterGroup[i].Volume);
                                            k++;
                                            DrifterGroup[i].Density = Utilities.ParseDblSafe(str[k], DrifterGroup[i].Density);
                                            k++;
                                            DrifterGroup[i].GRAT = Utilities.ParseFltSafe(str[k], DrifterGroup[i].GRAT);
                                            k++;
                                            DrifterGroup[i].GTEM = Utilities.ParseFltSafe(str[k], DrifterGroup[i].GTEM); k++;
                                            DrifterGroup[i].GVAP = Utilities.ParseFltSafe(str[k], DrifterGroup[i].GVAP);
                                            k++;
                                            DrifterGroup[i].GVMO = Utilities.ParseFltSafe(str[k], DrifterGroup[i].GVMO);
                                            DrifterGroup[i].ID = ID;
                                            // Reads the next line straight from the stream,
                                            // without the comment-skipping loop, so group lines
                                            // must follow one another.
                                            strTemp = FileReader.ReadLine();
                                            ID = "Group_" + (i+2);
                                            dataEntries = InputUtilities.ParseDataLine(strTemp, out str, out ID, true);
                                        }
                                    }
                                }
                            }
                        }
                        // Read Independent Drifter Initial Data
                        do
                        {
                            // Skips to the first drifter coordinate line.
                            strTemp = FileReader.ReadLine().Trim();
                        } while (!FileReader.EndOfStream && (string.IsNullOrEmpty(strTemp) || Utilities.Comments.Contains(strTemp[0])));
                        str = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                        i = 0;
                        j = 0;
                        // Drifters are read only when this first line has at least two tokens;
                        // otherwise none are added and NS stays as declared.
                        if (str.Length >= 2)
                        {
                            // Reads NS consecutive lines, one drifter per line, appending to any
                            // drifters already in the list.
                            for (i = 0; i < NS; i++)
                            {
                                j++;
                                var drifter = new DrifterPosition(m_model,2);
                                // TryParse writes 0 on failure, so a bad coordinate becomes 0
                                // rather than stopping the read.
                                double.TryParse(str[0], out drifter.X[0]);
                                double.TryParse(str[1], out drifter.Y[0]);
                                float.TryParse(str[2], out drifter.Z[0]);
                                // Release day, end day and group are taken only in the newer
                                // layout and only when at least six tokens are present.
                                if (!isEEMS85 && (str.Length > 5))
                                {
                                    double.TryParse(str[3], out drifter.DayStart);
                                    double.TryParse(str[4], out drifter.DayEnd);
                                    int.TryParse(str[5], out drifter.Group);
                                    // Out-of-range groups fall back to 1. Example: with three
                                    // groups, a group value of 5 or 0 becomes 1.
                                    if (drifter.Group < 1 || drifter.Group > m_model.LPTModule.DrifterGroup.Count)
                                    {
                                        drifter.Group = 1;
                                    }
                                }
                                Drifters.Add(drifter);
                                // At end of file ReadLine returns null and str keeps the previous
                                // line's tokens.
                                strTemp = FileReader.ReadLine();
                                if (strTemp != null)
                                {
                                    str = strTemp.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                }
                            }
                            // NS becomes the number of lines consumed by the loop.
                            NS = j;
                        }
                        Console.WriteLine("Finished Reading " + fileName);
                        Console.WriteLine("Getting Drifter L Indices");
                        j = 0;

                        //AutoDetect how many threads based on processors
                        int threads = (int)(Environment.ProcessorCount * 0.5);
                        // threads is half the processor count, truncated. Examples: 2 processors
                        // give 1 and a single pass, 8 give 4, 12 give 6, and 16 or more take the
                        // eight-way split.
                        if (threads < 4)
                        {
                            if (Drifters.Count > 10000)
                            {
                                Console.WriteLine("Single Threaded");
                            }
                            GetCell(Drifters, 0, Drifters.Count);
                        }
                        else if (threads >= 4 && threads < 6)
                        {
                            if (Drifters.Count > 10000)
                            {
                                Console.WriteLine("4 Threads");
                            }
                            // Each task covers a contiguous slice and writes only its own
                            // drifters. The last slice absorbs the remainder: with 10 drifters and
                            // four slices, the bounds are 0-2, 2-4, 4-6 and 6-10.
                            Parallel.Invoke(
                                () => GetCell(Drifters, 0, Drifters.Count / 4),
                                () => GetCell(Drifters, Drifters.Count / 4, (Drifters.Count / 4) * 2),
                                () => GetCell(Drifters, (Drifters.Count / 4) * 2, (Drifters.Count / 4) * 3),
                                () => GetCell(Drifters, (Drifters.Count / 4) * 3, Drifters.Count));
                        }
                        else if (threads >= 6 && threads < 8)
                        {
                            if (Drifters.Count > 10000)
                            {
                                Console.WriteLine("6 Threads");
                            }
                            Parallel.Invoke(
                            () => GetCell(Drifters, 0, Drifters.Count / 6),
                            () => GetCell(Drifters, Drifters.Count / 6, (Drifters.Count / 6) * 2),
                            () => GetCell(Drifters, (Drifters.Count / 6) * 2, (Drifters.Count / 6) * 3),
                            () => GetCell(Drifters, (Drifters.Count / 6) * 3, (Drifters.Count / 6) * 4),
                            () => GetCell(Drifters, (Drifters.Count / 6) * 4, (Drifters.Count / 6) * 5),
                            () => GetCell(Drifters, (Drifters.Count / 6) * 5, Drifters.Count)
                            );

                        }
                        else
                        {
                            if (Drifters.Count > 10000)
                            {
                                Console.WriteLine("8 Threads");
                            }
                            Parallel.Invoke(
                            () => GetCell(Drifters, 0, Drifters.Count / 8),
                            () => GetCell(Drifters, Drifters.Count / 8, (Drifters.Count / 8) * 2),
                            () => GetCell(Drifters, (Drifters.Count / 8) * 2, (Drifters.Count / 8) * 3),
                            () => GetCell(Drifters, (Drifters.Count / 8) * 3, (Drifters.Count / 8) * 4),
                            () => GetCell(Drifters, (Drifters.Count / 8) * 4, (Drifters.Count / 8) * 5),
                            () => GetCell(Drifters, (Drifters.Count / 8) * 5, (Drifters.Count / 8) * 6),
                            () => GetCell(Drifters, (Drifters.Count / 8) * 6, (Drifters.Count / 8) * 7),
                            () => GetCell(Drifters, (Drifters.Count / 8) * 7, Drifters.Count)
                            );
                        }
                        // Removes drifters that GetCell marked with -999. The index is stepped
                        // back after each removal so the element that shifted into slot i is
                        // checked next.
                        for (i = 0; i < NS && i < Drifters.Count; i++)
                        {
                            if (Drifters[i].L[0] == -999)
                            {
                                Console.WriteLine("Drifter # " + i + " is not inside the model domain. Removing");
                                Drifters.RemoveAt(i);
                                NS--;
                                i--;
                            }
                        }
                        // Recounts every group and refreshes the oil totals only after
                        // out-of-domain drifters are gone.
                        Drifter_Group_Count(Drifters, DrifterGroup, m_model.LPTModule.DrifterGroup.Count, ref OilTotalVolume, ref OilTotalMass);
                        Console.WriteLine("Finished Processing " + fileName);
                    }
                    catch (Exception e)
                    {
                        // Parse errors inside the open file are shown in a dialog; drifters and
                        // groups read before the error stay loaded.
                        DialogService.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors opening or reading the file itself are reported through the shared
                // file-error helper.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Finds the cell for drifters i1 up to i2 (exclusive) and stores its ID in L[0], or -999
        /// when no cell contains the point. Read_Drifter runs several ranges at once, so each call
        /// must touch only its own slice.
        /// </summary>
        private void GetCell(List<DrifterPosition> Drifters, int i1, int i2)
        {
            Cell tcell = null;
            bool contains = false;
            for (int ip = i1; ip < i2; ip++)
            {
                // Progress is printed only by the slice that starts at 0 and only when its end
                // passes 1000.
                if ((i1 == 0) && (i2 > 1000))
                { //Only print progress for main thread and large numbers of drifters
                    if ((ip) % 1000 == 0)
                    {
                        // Percent is taken against this slice's end. Example: ip 1000 with i2 2500
                        // prints 40.0.
                        var p = ((float)(ip) / (float)(i2) * 100f);
                        Console.WriteLine("Drifter L % Complete: " + p.ToString("F1"));
                    }
                }
                // Guards against a range end past the list length.
                if (ip < Drifters.Count)
                {
                    contains = GetEFDCIndex(Drifters[ip].X[0], Drifters[ip].Y[0], out tcell);
                    if (contains)
                    {
                        Drifters[ip].L[0] = tcell.ID;
                        // Converts a depth to an elevation as cell Depth plus BELV minus the given
                        // value. Example: Depth 5, BELV -10 and input 2 give -7.
                        if (DrifterDepthOpt == (int)EFDC.Drifters.Depth.InputDepth)
                        {//Convert from Depth to elevation.
                            Drifters[ip].Z[0] = tcell.Depth + tcell.BELV - Drifters[ip].Z[0];
                        }
                    }
                    else
                    {
                        // -999 is the marker Read_Drifter tests to drop the drifter.
                        Drifters[ip].L[0] = -999;
                    }
                }
            }
            if ((i1 == 0) && (i2 > 1000))
            { 
                Console.WriteLine("Drifter L % Complete: 100.0");
            }
        }

        /// <summary>
        /// Writes the LPT INP File
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="fileName"></param>
        /// <param name="fileFormat"></param>
        public void Write_Drifter(string strPath, string fileName, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Writes the drifter input file with the option line, time line, counts, one line per
            // group and one line per drifter, in the order Read_Drifter parses them.
            try
            {
                // The file name is lowercased before it is combined with the path, and any
                // existing file is overwritten.
                using (var writer = new StreamWriter(Path.Combine(strPath, fileName.ToLower())))
                {
                    // Both header styles start each line with '*', which Read_Drifter treats as a
                    // comment and skips.
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        writer.WriteLine("*** " + m_model.ProjectTitle);
                        writer.WriteLine("* DRIFTER.INP File for Version 8.2 or higher");
                        writer.WriteLine("* Comment Lines Starts With '*'");
                        writer.WriteLine("* Using C67 ISPD in EFDC.INP");
                    }
                    else
                    {
                        writer.WriteLine("* {0} - LAGRANGIAN PARTICLE PARAMETERS - Version: {1}",
                            "drifter.inp", EFDC_Data.Version);
                        writer.WriteLine("* Project: " + m_model.ProjectTitle);
                        writer.WriteLine("* ");
                        writer.WriteLine("* File used for version 8.2 and later. Using C67 ISPD in EFDC.INP");
                        writer.WriteLine("* ");
                    }
                    writer.WriteLine("* ISPD:    0 Drifter calculations not performed");
                    writer.WriteLine("*          2 Lagrangian Particle Tracks Computed using Runge-Kutta 4");
                    writer.WriteLine("* ZOPT:    Lagrangian Particle Tracking Option in the Z direction:");
                    writer.WriteLine("*          0 Depths are Fixed at the Initial Seeding Depth");
                    writer.WriteLine("*          1 Fully 3D Lagrangian Neutrally Buoyant Particles");
                    writer.WriteLine("* PRAN:    Random Walk Option to add a random movement");
                    writer.WriteLine("*          0 No random component");
                    writer.WriteLine("*          1 Random Walk, Horizontal ONLY");
                    writer.WriteLine("*          2 Random Walk, Vertical   ONLY");
                    writer.WriteLine("*          3 Random Walk, 3D Random  FULL");
                    writer.WriteLine("* DIFOP    Option For Random Walk Diffusivity");
                    writer.WriteLine("*          0 Use AH(L,K) and AV(L,K) from EFDC+ computations (Horizontal diffusion should be turned on in EFDC)");
                    writer.WriteLine("*          1 Use HORDIF  VERDIF from this file");
                    writer.WriteLine("* HORDIF   Horizontal Diffusivity (m^2/s) in case of DIFOP = 1");
                    writer.WriteLine("*          Horizontal Factor for derivative in case of DIFOP = 0");
                    writer.WriteLine("* VERDIF   Vertical Diffusivity   (m^2/s) in case of DIFOP = 1");
                    writer.WriteLine("*          Vertical Factor for derivative in case of DIFOP = 0");
                    writer.WriteLine("* DEPOP:   Option for specifying initial vertical position in input file");
                    writer.WriteLine("*          0 Elevations are specified");
                    writer.WriteLine("*          1 Depths are specified");
                    writer.WriteLine("* ADJVERP: Adjust particle depth with water depth changes (Version EE8.4)");
                    writer.WriteLine("*          0 No");
                    writer.WriteLine("*          1 Yes (does not apply to oil spill groups)");
                    writer.WriteLine("* SLIPFACTOR: Wall Slippage Factor.    (Version EE8.4.4)");
                    writer.WriteLine("*          0 No Slip (i.e. Full Drag) at the Wall");
                    writer.WriteLine("*          1 Full Slip (i.e. No Drag) at the Wall");
                    writer.WriteLine("*  IOSWD:  WIND SHEAR EFFECTS ON FLOATING PRODUCT OIL SPILL OPTION");
                    writer.WriteLine("*          0 IGNORE WIND SHEAR EFFECTS");
                    writer.WriteLine("*            WIND SHEAR COEFFICIENT COEF = OSWDA * WSPD + OSWDB");
                    writer.WriteLine("*          1 WIND SHEAR COEFFICIENT IS FUNCTION OF WIND MAGNITUDE");
                    writer.WriteLine("*          2 WIND SHEAR COEFFICIENT IS COMPUTED FOR EAST/NORTH SEPARATELY");
                    writer.WriteLine("*  OSWDA:  SHEAR COEFFICIENT A MULTIPLIER ON SPEED   (s/m)");
                    writer.WriteLine("*  OSWDB:  SHEAR COEFFICIENT B      (dimensionless facter)");
                    writer.WriteLine("*");
                    writer.WriteLine("*     ZOPT PRAN DIFOP       HORDIF       VERDIF      DEPOP    ADJVERP SLIPFACTOR    IOSWD      OSWDA      OSWDB");
                    // Column order matches token positions 0 to 10 that Read_Drifter parses from
                    // the first data line.
                    writer.WriteLine(" {0,9:D} {1,4:D} {2,5:D} {3,12:G4} {4,12:G5} {5,10:D} {6,10:D} {7,10:F3} {8,8:D} {9,10:F6} {10,10:F5}",
                                              DrifterZOpt, DrifterPRAN, DrifterDIFOP, DrifterXY, DrifterZ, DrifterDepthOpt,
                                              DrifterADJVERP, DrifterSlipFactor, IOSWD, OSWDA, OSWDB);
                    writer.WriteLine("**********************************************************************");
                    writer.WriteLine("*   Julian Time to BEGIN and END Particle Tracking Computations");
                    writer.WriteLine("*                                  OUTPUT ");
                    writer.WriteLine("*   BEGIN[day]      END[day]      FREQ[min]");
                    // Begin, end and frequency appear in the order Read_Drifter assigns them to
                    // DrifterBeg, DrifterEnd and DrifterDelta.
                    writer.WriteLine(" {0,13:F} {1,13:F} {2,14:F}", DrifterBeg, DrifterEnd, DrifterDelta);
                    writer.WriteLine("**********************************************************************");
                    writer.WriteLine("* Number_Drifters  Number_Groups  ");
                    writer.WriteLine("*      NPD      NGRP");
                    // The drifter and group counts are read back as NS and the group count on the
                    // third data line.
                    writer.WriteLine(" {0,9:D} {1,9:D}", (m_model.LPTModule.Drifters.Count),
                        (m_model.LPTModule.DrifterGroup.Count));
                    writer.WriteLine("**********************************************************************");
                    writer.WriteLine("* NG        Group Number");
                    writer.WriteLine("* ISOILSPI  Option to specify particle behavior and properties");
                    writer.WriteLine("*           0 Normal drifter");
                    writer.WriteLine("*           1 Particles represent oil spill");
                    writer.WriteLine("* SVel      Settling velocity of drifter [m/s]");
                    // This comment line contains BEDFIX after its first character, which makes
                    // Read_Drifter expect the BEDFIX column that every group line below includes.
                    writer.WriteLine("* BEDFIX    Fix particle when it is deposited on bed (Version EE8.1.1)");
                    writer.WriteLine("*           0 Do not fix particle (allow particle to continue to move freely/resuspend)");
                    writer.WriteLine("*           1 Fix particle after contacting bed (stops that particle's computations)");
                    writer.WriteLine("* GVOL      Total volume of oil spill for a group when ISOILSPI=1  [m^3]");
                    writer.WriteLine("* GDEN      Density of an oil drifter when ISOILSPI=1              [kg/m^3]");
                    writer.WriteLine("* GRAT      First order biodegradation rate of an oil drifter when ISOILSPI=1   [1/day,>=0]");
                    // Only the explanatory text for GTEM changes with the temperature setting; the
                    // column itself is written either way.
                    if (!m_model.IsTemperatureOn)
                    {
                        writer.WriteLine("* GTEM      Temperature of oil when temperature is not simulated   [deg C]");
                    }
                    else
                    {
                        writer.WriteLine("* GTEM      Biodegradation Rate Reference Temperature              [deg C]");
                    }
                    writer.WriteLine("* GVAP      Vapor pressure of an oil drifter when ISOILSPI=1       [Pa]");
                    writer.WriteLine("* GVMO      Molar volume of an oil drifter at STP when ISOILSPI=1  [m^3/mol]");
                    writer.WriteLine("*");
                    writer.WriteLine("*   NG  ISOILSPI           SVel  BEDFIX    GVOL      GDEN    GRAT    GTEM    GVAP    GVMO     ID");
                    writer.WriteLine("*  [-]    [-]             [M/S]     [-]    [M3]   [KG/M3] [1/DAY]     [C]    [PA] [M3/MOL]    [-]");
                    int i1, i2;
                    for (int i = 0; i < m_model.LPTModule.DrifterGroup.Count; i++)
                    {
                        // Each group line starts with its 1-based number, the oil flag as 1 or 0
                        // and the settling velocity in exponent form.
                        writer.Write(" {0,5:D} {1,9:D} {2,14:E4}", i + 1, DrifterGroup[i].OilSpill ? 1 : 0, DrifterGroup[i].WS);
                        if (DrifterGroup[i].OilSpill)
                        {
                            // Oil group values are written with default formatting and single
                            // spaces, which the separator-based reader splits the same way.
                            writer.Write(" {0,7:D} {1} {2} {3} {4} {5} {6}",
                                        DrifterGroup[i].BedFix ? 1 : 0,
                                        DrifterGroup[i].Volume, DrifterGroup[i].Density,
                                        DrifterGroup[i].GRAT, DrifterGroup[i].GTEM, DrifterGroup[i].GVAP,
                                        DrifterGroup[i].GVMO);
                        }
                        else
                        {
                            // Non-oil groups write zeros for every oil property except GTEM, so
                            // reading the file back resets those properties to 0.
                            writer.Write(" {0,7:D} {1,7:F} {2,9:F} {3,7:F} {4,7:F4} {5,7:F} {6,7:F}",
                                DrifterGroup[i].BedFix ? 1 : 0, 0, 0, 0, DrifterGroup[i].GTEM, 0, 0);
                        }
                        // The group ID follows "!" at the end of the line, where ParseDataLine
                        // picks it up as the identifier.
                        writer.WriteLine(" ! {0}",DrifterGroup[i].ID);
                    }
                    writer.WriteLine("**********************************************************************");
                    writer.WriteLine("* Initial Coordinates Of Drifters            Julian time(Day)");
                    writer.WriteLine("*          XLA           YLA       ZLA/DLA    REL_Time    END_Time   GROUP");

                    i1 = 0; i2 = 0;
                    bool found = false;
                    float zval = 0;
                    Cell tCell = null;
                    for (int k = 0; k < m_model.LPTModule.Drifters.Count; k++)
                    {
                        // In depth mode the stored elevation is turned back into a depth through
                        // the drifter's seeded cell.
                        if (DrifterDepthOpt == (int)EFDC.Drifters.Depth.InputDepth)
                        {
                            // The cell is looked up from L[0], the ID that GetCell stored when the
                            // drifter was seeded.
                            tCell = m_model.Grid.Cell(Drifters[k].L[0]);
                            found = (tCell != null);
                            if (!found)
                            {
                                Console.WriteLine("Drifter #" + k + " is not inside the model domain.");
                                // A drifter whose cell cannot be found has its Z set to NaN and is
                                // reported on the console.
                                Drifters[k].Z[0] = float.NaN;
                                //Not sure if we should change the drifter depth.
                            }
                            else
                                if (tCell != null)
                                {
                                    // Same formula as in GetCell, which reverses itself. Example:
                                    // Depth 5, BELV -10 and stored elevation -7 write 2.
                                    zval = (float)(tCell.Depth + tCell.BELV - Drifters[k].Z[0]);
                                }
                        }
                        else
                        {
                            // In elevation mode the stored Z is written unchanged.
                            zval = (float)Drifters[k].Z[0];
                        }
                        var X = Drifters[k].X[0]; var Y = Drifters[k].Y[0];
                        // Each drifter line holds X, Y, Z or depth, release day, end day and
                        // group, matching the columns Read_Drifter reads.
                        writer.WriteLine(" {0,13:F3} {1,13:F3} {2,13:F3} {3,11:F4} {4,11:F4} {5,7:D}",
                                                      X, Y, zval,
                                                      Drifters[k].DayStart, Drifters[k].DayEnd, Drifters[k].Group);
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Computes a per cell value of the drifters for the given parameter.
        /// </summary>
        /// <param name="TimeOption"></param>
        /// <param name="par"></param>
        public float[] GetData(int TimeOption, Parameter.Parameter par)
        {
            // Returns null when no group is an oil spill, even for the drifter count parameter.
            if (!m_model.LPTModule.IsOil())
            {
                return null;
            }
            List<DrifterPosition> tDrifter = new List<DrifterPosition>();
            // With end at 2 only slot 1 of each drifter's L and Volume arrays is summed; a nonzero
            // TimeOption widens this to every slot from 1 up.
            int end = 2;
            int cellIndex = 0;
            // One value per grid cell in enumeration order. Inactive cells get 0, so the array
            // length LC must cover every cell in Grid.Cells.
            var Tdata = new float[m_model.Grid.LC];
            float countr = 0;


            foreach (var tcell in m_model.Grid.Cells)
            {
                countr = 0;
                if (tcell.IsActive)
                {
                    // Slot 0 holds the seeding cell from GetCell, which is why the loop starts at
                    // 1.
                    if (TimeOption != 0 && Drifters.Count > 0)
                    {
                        end = Drifters[0].L.Length;
                    }
                    for (int il = 1; il < end; il++)
                    {
                        // The count parameter includes drifters of every group, oil or not.
                        if (par.ID == Parameters.LPT_Count)
                        {
                            tDrifter = Drifters.Where(s => s.L[il] == (tcell.ID)).ToList();
                            countr += tDrifter.Count;
                        }
                        else
                        {
                            // Every other parameter considers only drifters whose group is an oil
                            // spill.
                            tDrifter = Drifters.Where(s => m_model.LPTModule.DrifterGroup[s.Group-1].OilSpill
                                && s.L[il] == (tcell.ID)).ToList();
                            var x = new double[tcell.Nodes.Length];
                            var y = new double[tcell.Nodes.Length];
                            double area;
                            // The cell polygon is copied from its nodes so PolyArea can compute
                            // the area; the absolute value makes the result independent of node
                            // order.
                            for (int i = 0; i < tcell.Nodes.Length; i++)
                            {
                                x[i] = tcell.Nodes[i].Item1;
                                y[i] = tcell.Nodes[i].Item2;
                            }
                            // The cell area.
                            area = Math.Abs(EVRALIX.Common.Geometry.Geometry.PolyArea(x, y));
                            foreach (var drifter in tDrifter)
                            {
                                // Thickness in millimetres. Example: 0.5 m3 of oil in a 1000 m2
                                // cell gives 0.0005 m, written as 0.5.
                                if (par.ID == Parameters.LPT_Thickness)
                                {
                                    //m thick = M3/M2 * 1000 mm/m
                                    countr += (float)(drifter.Volume[il] / area * 1000);
                                }
                                else if (par.ID == Parameters.LPT_Volume_Thickness)
                                { //m thick = M3/M2
                                    // Same ratio without the millimetre factor, so the example
                                    // above gives 0.0005.
                                    countr += (float)(drifter.Volume[il] / (area));
                                }
                                else if (par.ID == Parameters.LPT_Weight)
                                {
                                    // Mass per area from group density. Example: density 900,
                                    // volume 0.5 and area 1000 give 0.45.
                                    countr += (float)(m_model.LPTModule.DrifterGroup[drifter.Group - 1].Density * drifter.Volume[il] / (area));
                                }
                                else if (par.ID == Parameters.LPT_Volume)
                                {
                                    // Sums raw drifter volumes over all counted slots without
                                    // dividing by area.
                                    countr += (float)(drifter.Volume[il]);
                                }
                                else if (par.ID == Parameters.LPT_Density)
                                {
                                    // Adds the group density once per drifter, so three drifters
                                    // of density 900 in one cell give 2700.
                                    countr += (float)m_model.LPTModule.DrifterGroup[drifter.Group - 1].Density;
                                }
                            }
                        }
                    }
                }
                // The cell total is stored at the next position, keeping array order tied to cell
                // enumeration order.
                Tdata[cellIndex] = countr;
                cellIndex++;
            }
            return Tdata;
        }
    }
}
