/*
 * Holds the sediment diagenesis and benthic flux inputs of the water quality model and moves them
 * between memory and the model's text input files. Kinetic constants sit in scalar fields.
 * Per-zone parameters sit in arrays sized by ResizeNSMZArrays, per-cell initial conditions in the
 * jagged SD array, and time-varying zone fluxes in WQC47 with their times in BenTimes. Read_ and
 * Create_ methods come in pairs per file: reading skips leading comment lines, and writing emits a
 * header of lines prefixed with "C". GetFlux turns WQC47, IBENMAP and XBENMUD into one value per
 * cell for a given time, and GetDataFrom copies the settings of another instance.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;
using System.Text.Json;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Each instance is built from a water quality module and takes its model from it, so every
    /// method that reads the grid needs that module to have had a model when the instance was
    /// constructed.
    /// </summary>
    public class SedimentDiagenesisModule
    {
        public int iHyst;		// Sediment Desorption Method for organic Carbon 0=Langmuir 1=Hysterysis
        public int iZB;		// Zone mapping 

        public int iSMZ = 1;		// IZONE kinetics calc.  if IWQBEN = 2
        /// <summary>
        /// Create_WQ_DiagenICI reads this field to pick its output: 1 writes wqsdici.inp, 2 writes
        /// wqsdrst.inp, and any other value writes nothing.
        /// </summary>
        public int iICI = 1;		// Read benthic initial conditions
        public int iRST = 1;		// Write benthic initial conditions

        public int ISMTS = 1;		// Total number of cells in which Benthic flux SMTS^2/day are computed
        public float TSMTSB;
        public float TSMTSE;
        /// <summary>
        /// ISMTSI and ISMTSJ hold one grid index pair per entry and ICSMTS one row per entry;
        /// ResizeISMTSArrays resizes the three of them together.
        /// </summary>
        public int[] ISMTSI;
        public int[] ISMTSJ;
        public int[,] ICSMTS;
        public float SMTSDT = 24f;
        public int ISSDBIN = -12;
        public float DifT = 9e-08f;
        /// <summary>
        /// The three values of each FNB, FPB and FCB group form one split. CheckFractions reports
        /// any group whose sum falls outside 0.9999 to 1.0001, and every default here adds up to 1,
        /// e.g. 0.65 + 0.25 + 0.1 or 0.65 + 0.2 + 0.15.
        /// </summary>
        public float FNBc1 = 0.65f;
        public float FNBc2 = 0.25f;
        public float FNBc3 = 0.1f;
        public float FNBd1 = 0.65f;
        public float FNBd2 = 0.25f;
        public float FNBd3 = 0.1f;
        public float FNBg1 = 0.65f;
        public float FNBg2 = 0.25f;
        public float FNBg3 = 0.1f;
        public float FPBc1 = 0.65f;
        public float FPBc2 = 0.2f;
        public float FPBc3 = 0.15f;
        public float FPBd1 = 0.65f;
        public float FPBd2 = 0.2f;
        public float FPBd3 = 0.15f;
        public float FPBg1 = 0.65f;
        public float FPBg2 = 0.2f;
        public float FPBg3 = 0.15f;
        public float FCBc1 = 0.65f;
        public float FCBc2 = 0.2f;
        public float FCBc3 = 0.15f;
        public float FCBd1 = 0.65f;
        public float FCBd2 = 0.2f;
        public float FCBd3 = 0.15f;
        public float FCBg1 = 0.65f;
        public float FCBg2 = 0.2f;
        public float FCBg3 = 0.15f;
        public float KPON1 = 0.012f;
        public float KPON2 = 0.0012f;
        /// <summary>
        /// KPON3, KPOP3 and KPOC3 have no initializer and start at zero, while the matching ThKN3,
        /// ThKP3 and ThKC3 default to 1.
        /// </summary>
        public float KPON3;
        public float KPOP1 = 0.009f;
        public float KPOP2 = 0.0012f;
        public float KPOP3;
        public float KPOC1 = 0.035f;
        public float KPOC2 = 0.0018f;
        public float KPOC3;
        public float RBIBT;
        public float ThKN1 = 1.1f;
        public float ThKN2 = 1.1f;
        public float ThKN3 = 1f;
        public float ThKP1 = 1.1f;
        public float ThKP2 = 1.1f;
        public float ThKP3 = 1f;
        public float ThKC1 = 1.1f;
        public float ThKC2 = 1.1f;
        public float ThKC3 = 1f;
        public float rM1 = 0.5f;
        public float rM2 = 0.5f;
        public float ThDd = 1.08f;
        public float ThDp = 1.117f;
        public float GPOCr = 100f;
        public float KMDp = 4f;
        public float KST = 0.01f;
        public float DpMIN = 6e-06f;
        public float O2BSc = 2f;
        public float TDMBS = 2f;
        public float TCMBS = 2f;
        public float P1NH4 = 1f;
        public float P2NH4 = 1f;
        public float KMNH4 = 0.728f;
        public float KMNH4O2 = 0.37f;
        public float ThNH4 = 1.125f;
        public float ThNO3 = 1.08f;
        public float P2PO4 = 20f;
        public float DOcPO4 = 2f;
        public float P1H2S = 10f;
        public float P2H2S = 100f;
        public float KH2Sd1 = 0.2f;
        public float KH2Sp1 = 0.4f;
        public float ThH2S = 1.17f;
        public float KMH2S = 4f;
        public float KCH4 = 0.35f;
        public float ThCH4 = 1.035f;
        public float cSHSCH = 1f;
        public float aO2C = 2.667f;
        public float aO2NO3 = 2.857f;
        public float aO2NH4 = 4.571f;
        public float KSi = 0.5f;
        public float ThSi = 1.1f;
        public float KMPSi = 50000f;
        public float SiSat = 40f;
        public float P2Si = 100f;
        public float DP1Si = 10f;
        public float DOcSi = 1f;
        public float DetFPSi = 0.1f;
        /// <summary>
        /// Spatially constant initial values that Init_SD_FromConstants spreads over every cell of
        /// SD; they start at zero, apart from CBSt and GT.
        /// </summary>
        public float CPON1;
        public float CPON2;
        public float CPON3;
        public float CPOP1;
        public float CPOP2;
        public float CPOP3;
        public float CPOC1;
        public float CPOC2;
        public float CPOC3;
        public float C1NH4;
        public float C2NH4;
        public float C2NO3;
        public float C2PO4;
        public float C2H2S;
        public float CPSi;
        public float C2Si;
        public float CBSt = 1f;
        public float GT = 20f;

        /// <summary>
        /// The per-zone arrays below are indexed by zone number minus one and resized together by
        /// ResizeNSMZArrays, which takes IZ's length as the current zone count.
        /// </summary>
        public int[] IZ;
        public float[] Hsed;
        public float[] W2;
        public float[] Dd;
        public float[] Dp;
        public float[] KNH4;
        public float[] KNO31;
        public float[] KNO32;
        public float[] DP1PO4;
        public float[] SODmult;
        /// <summary>
        /// The three arrays of each triple hold one split per zone, which CheckFractions expects to
        /// add up to 1; ResizeNSMZArrays fills in defaults for new zones whose triple sums to zero.
        /// </summary>
        public float[] FNRP1; //Reactivity partition for organic N
        public float[] FNRP2;
        public float[] FNRP3;
        public float[] FPRP1; //Reactivity partition for organic P
        public float[] FPRP2;
        public float[] FPRP3;
        public float[] FCRP1; //Reactivity partition for organic C
        public float[] FCRP2;
        public float[] FCRP3;

        /// <summary>
        /// Sediment state laid out as SD[row][cell ID - 1][0]: 39 rows with one value per cell.
        /// Rows 0 to 8 take the nine CPON, CPOP and CPOC values, 18 and 19 C1NH4 and C2NH4, 21
        /// C2NO3, 23 C2PO4, 25 C2H2S, 27 C2Si, 28 CPSi, 29 CBSt and 30 GT. No code here sets the
        /// other rows.
        /// </summary>
        public float[][][] SD;

        /// <summary>
        /// Diagenesis zone per cell, 1-based and indexed by cell ID - 1. Init_WCArrays sizes it to
        /// LC, while Read_WQ_DiagenZones rebuilds it with IC*JC entries.
        /// </summary>
        public int[] WQSedZn;
        /// <summary>
        /// Keeps the raw leading lines of an input file, keyed by file name; InitializeHeaderArray
        /// adds the benthic flux file as the only key.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();

        protected double[] m_sdTimes;
        /// <summary>
        /// m_model comes from the module passed to the constructor, so it is null when that module
        /// is null, and grid reads through it would then throw.
        /// </summary>
        private Model m_model;
        private WaterQualityModule m_WQ;

        /// <summary>
        /// Serialized to JSON by BenthicOrganicToJson. Its IC array, read as IC[0][i] and IC[1][i]
        /// per cell, feeds wqbed_ici.inp.
        /// </summary>
        public BenthicOrganic benthicOrganic;
        /// <summary>
        /// Number of flux time levels in use. BenTimes and the second dimension of WQC47 should
        /// hold at least this many, and Create_WQ_BENFLX takes the smallest of the three before
        /// writing.
        /// </summary>
        public int nBenTimes;
        /// <summary>
        /// Times of the flux levels in file order. GetFluxIC2 scans them from the start and picks a
        /// level on the assumption that they ascend.
        /// </summary>
        public double[] BenTimes;
        /// <summary>
        /// IBENMAP[0] holds the mud zone and IBENMAP[1] the sand zone of each cell, by cell ID - 1.
        /// Both are 1-based zone numbers into the zone dimension of WQC47.
        /// </summary>
        public int[][] IBENMAP;
        /// <summary>
        /// Mud percent per cell. GetFluxIC2 divides it by 100 to weight the mud zone flux against
        /// the sand zone flux.
        /// </summary>
        public float[] XBENMUD;

        /// <summary>
        /// wq may be null, in which case m_model stays null as well. The header dictionary is
        /// filled at once, so Read_WQ_BENFLX finds its key present.
        /// </summary>
        public SedimentDiagenesisModule(WaterQualityModule wq)
        {
            m_model = wq?.Model;
            m_WQ = wq;

            this.benthicOrganic = new BenthicOrganic();
            this.InitializeHeaderArray();
        }

        /// <summary>
        /// Returns a JSON property fragment, the key followed by the indented object, rather than a
        /// complete document, so the caller has to place it inside an enclosing object.
        /// </summary>
        public string BenthicOrganicToJson()
        {
            var options = new JsonSerializerOptions { WriteIndented = true };
            return "\"benthic_organic\": " + JsonSerializer.Serialize(this.benthicOrganic, options);
        }

        /// <summary>
        /// Expects only the object itself, without the "benthic_organic" key that
        /// BenthicOrganicToJson puts in front. The result replaces benthicOrganic as a whole.
        /// </summary>
        public void BenthicOganicFromJson(string json)
        {
            this.benthicOrganic = JsonSerializer.Deserialize<BenthicOrganic>(json);
        }

        /// <summary>
        /// Dynamically resize arrays used for SMTSI, SMTSJ, and SMTS to handle increase and decrease in size based on new number of ISMTS set.
        /// </summary>
        public void ResizeISMTSArrays(int ismts, int ntssmv)
        {
            //Dynamically resize
            ArrayResize.Resize1D<int>(ref ISMTSI, ISMTS);
            ArrayResize.Resize1D<int>(ref ISMTSJ, ISMTS);
            ArrayResize.Resize2D<int>(ref ICSMTS, ISMTS, ntssmv);
        }

        /// <summary>
        /// Resizes every per-zone array to nsmzNew and seeds the slots from the old count upward
        /// with default values. The old count comes from IZ's length, so IZ has to stay in step
        /// with the other arrays. Nothing happens when the count is unchanged.
        /// </summary>
        public void ResizeNSMZArrays(int nsmzNew)
        {
            var nsmzOld = IZ == null ? 0 : IZ.Length;
            if (nsmzOld != nsmzNew)
            {
                ArrayResize.Resize1D(ref FNRP1, nsmzNew);
                ArrayResize.Resize1D(ref FNRP2, nsmzNew);
                ArrayResize.Resize1D(ref FNRP3, nsmzNew);
                ArrayResize.Resize1D(ref FPRP1, nsmzNew);
                ArrayResize.Resize1D(ref FPRP2, nsmzNew);
                ArrayResize.Resize1D(ref FPRP3, nsmzNew);
                ArrayResize.Resize1D(ref FCRP1, nsmzNew);
                ArrayResize.Resize1D(ref FCRP2, nsmzNew);
                ArrayResize.Resize1D(ref FCRP3, nsmzNew);
                ArrayResize.Resize1D(ref IZ, nsmzNew);
                ArrayResize.Resize1D(ref W2, nsmzNew);
                ArrayResize.Resize1D(ref Hsed, nsmzNew);
                ArrayResize.Resize1D(ref Dd, nsmzNew);
                ArrayResize.Resize1D(ref Dp, nsmzNew);
                ArrayResize.Resize1D(ref KNH4, nsmzNew);
                ArrayResize.Resize1D(ref KNO31, nsmzNew);
                ArrayResize.Resize1D(ref KNO32, nsmzNew);
                ArrayResize.Resize1D(ref FCRP3, nsmzNew);
                ArrayResize.Resize1D(ref DP1PO4, nsmzNew);
                ArrayResize.Resize1D(ref SODmult, nsmzNew);
                // WQC47 always gets at least two time levels: with fewer than two flux times its
                // shape is still 7 by 2 by nsmzNew.
                if (nBenTimes < 2)
                {
                    ArrayResize.Resize3D(ref WQC47, 7, 2, nsmzNew);
                }
                else
                {
                    ArrayResize.Resize3D(ref WQC47, 7, nBenTimes, nsmzNew);
                }
                // Only indices from the old count upward are seeded. When shrinking, nsmzOld is
                // larger than nsmzNew and the body never runs. Example: growing from 2 to 4 zones
                // touches indices 2 and 3.
                for (int i = nsmzOld; i < nsmzNew; i++)
                {
                    // A triple is replaced only when its three values sum to exactly zero, so a
                    // split that already holds values for that slot is kept.
                    if (FNRP1 != null && ((FNRP1[i] + FNRP2[i] + FNRP3[i]) == 0))
                    {
                        FNRP1[i] = 0.1f; FNRP2[i] = 0.8f; FNRP3[i] = 0.1f;
                    }
                    if (FPRP1 != null && (FPRP1[i] + FPRP2[i] + FPRP3[i]) == 0)
                    {
                        FPRP1[i] = 0.1f; FPRP2[i] = 0.7f; FPRP3[i] = 0.2f;
                    }
                    if (FCRP1 != null && (FCRP1[i] + FCRP2[i] + FCRP3[i]) == 0)
                    {
                        FCRP1[i] = 0.1f; FCRP2[i] = 0.8f; FCRP3[i] = 0.1f;
                    }
                    // Unlike the triples, the parameters below are set for every new zone whatever
                    // they hold.
                    if (IZ != null)
                        IZ[i] = 1;
                    if (Hsed != null)
                        Hsed[i] = 0.1f;
                    if (W2 != null)
                        W2[i] = 0.25f;
                    if (Dd != null)
                        Dd[i] = 0.0025f;
                    if (Dp != null)
                        Dp[i] = 0.00006f;
                    if (KNH4 != null)
                        KNH4[i] = 0.131f;
                    if (KNO31 != null)
                        KNO31[i] = 0.10f;
                    if (KNO32 != null)
                        KNO32[i] = 0.25f;
                    if (DP1PO4 != null)
                        DP1PO4[i] = 20f;
                    if (SODmult != null)
                        SODmult[i] = 2.0f;
                }
            }

        }

        /// <summary>
        /// Clears the dictionary and re-adds the single benthic flux key, so Read_WQ_BENFLX can
        /// assign to it by index.
        /// </summary>
        public void InitializeHeaderArray()
        {
            this.header.Clear();
            header.Add("wqbenflx.inp", "");                       // Card 60
        }

        /// <summary>
        /// Asks the grid to refit each per-cell array to its current cells, with zero as the fill
        /// value. It acts on the module reached through m_model.WQModule.SubModules.SD, not
        /// directly on this instance, and does nothing when water quality is off.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            if (m_model.IsWaterQualityOn)
            {
                m_model.Grid.UpdateCellArray(ref m_model.WQModule.SubModules.SD.SD, 0f);
                m_model.Grid.UpdateCellArray(ref m_model.WQModule.SubModules.SD.IBENMAP, 0);
                m_model.Grid.UpdateCellArray(ref m_model.WQModule.SubModules.SD.XBENMUD, 0.0f);
                m_model.Grid.UpdateCellArray(ref m_model.WQModule.SubModules.SD.WQSedZn, 0);
            }
        }

        /// <summary>
        /// Allocates per-cell storage for LC cells, so the grid must be set up before it runs.
        /// WQSedZn is rebuilt with every cell in zone 1, and SD gets 39 rows of one-element arrays,
        /// one array per cell.
        /// </summary>
        public void Init_WCArrays()
        {
            // Array.Resize keeps the existing mud percentages up to the new length and zeroes any
            // added cells, whereas WQSedZn below is recreated from scratch.
            Array.Resize(ref XBENMUD, m_model.Grid.LC);
            WQSedZn = new int[m_model.Grid.LC];

            //Constants defined in Documentation.pdf 7.2.3.2 Sediment Diagensis Model
            SD = new float[39][][];
            for (int i = 0; i < 39; i++)
            {
                SD[i] = new float[m_model.Grid.LC][];
                for (int j = 0; j < m_model.Grid.LC; j++)
                {
                    SD[i][j] = new float[1];
                }
            }
            for (int i = 0; i < m_model.Grid.LC; i++)
            {
                WQSedZn[i] = 1;
            }

        }

        /// <summary>
        /// Copies the spatially constant initial values into every cell of SD. SD must already
        /// exist, e.g. from Init_WCArrays; otherwise the method returns at once. Rows not listed
        /// here keep their current values.
        /// </summary>
        public void Init_SD_FromConstants()
        {
            if (SD == null) { return; }
            for (int i = 0; i < m_model.Grid.LC; i++)
            {
                SD[0][i][0] = CPON1;
                SD[1][i][0] = CPON2;
                SD[2][i][0] = CPON3;
                SD[3][i][0] = CPOP1;
                SD[4][i][0] = CPOP2;
                SD[5][i][0] = CPOP3;
                SD[6][i][0] = CPOC1;
                SD[7][i][0] = CPOC2;
                SD[8][i][0] = CPOC3;
                SD[18][i][0] = C1NH4;
                SD[19][i][0] = C2NH4;
                SD[21][i][0] = C2NO3;
                SD[23][i][0] = C2PO4;
                SD[25][i][0] = C2H2S;
                SD[27][i][0] = C2Si;
                SD[28][i][0] = CPSi;
                SD[29][i][0] = CBSt;
                SD[30][i][0] = GT;
            }
        }

        public void Read_WQ_DiagenICI(string fileName, int iICI)
        {

            long L, LL = 0;
            int I, J, LID;
            int IVAL;
            string value = "";
            string fn = Path.GetFileName(fileName);
            StreamReader reader = null;

            try
            {
                // The parameter iICI hides the field of the same name, so resetting it here
                // affects only this call.
                if (!File.Exists(fileName) || iICI < 1 || iICI > 2)
                {
                    LimitedLogger.Log("Warning: File " + fn + " does not exist. Setting Sediment Diagensis IC's to spatially constant.");
                    iICI = 0;
                }

                if (iICI == 1)
                {
                    LimitedLogger.Log("Reading wqsdici.inp");
                }
                else if (iICI == 2)
                {
                    LimitedLogger.Log("Reading wqsdrst.inp");
                }

                // SD is allocated with the same 39 by LC by 1 shape as Init_WCArrays when nothing
                // has built it yet, so this method can run before that call.
                if (SD == null)
                {
                    SD = new float[39][][];
                    for (int i = 0; i < 39; i++)
                    {
                        SD[i] = new float[m_model.Grid.LC][];
                        for (int j = 0; j < m_model.Grid.LC; j++)
                        {
                            SD[i][j] = new float[1];
                        }
                    }
                }

                value = "";

                reader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                // Skips leading blank and comment lines. Afterwards value holds the first data
                // line, which the loop below handles before it reads any further.
                do
                {
                    value = reader.ReadLine().Trim();
                } while (!reader.EndOfStream && (string.IsNullOrEmpty(value) || Parse.Comments.Contains(value[0])));
                // Consumes at most one line per grid cell; any lines beyond that count are left
                // unread.
                for (int i = 0; i < (int)(m_model.Grid.Cells.Count); i++)
                {
                    if (value != null)
                    {
                        string[] vals = value.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // A first token that is not an integer marks a non-data line, so the line
                        // after it is split and used in its place.
                        if (!int.TryParse(vals[0], out IVAL))
                        {
                            value = reader.ReadLine();
                            if (value != null)
                            {
                                vals = value.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }

                        // Reads ahead so that value holds the next line on the next pass. At end
                        // of file value becomes null, and the remaining passes do nothing.
                        value = reader.ReadLine();

                        if (vals[0] == "")
                        {
                            break;
                        }
                        else if (iICI == 1)
                        {
                            // Lines with fewer than 20 tokens, such as the closing END line, are
                            // passed over. Token layout: I, J, nine values for rows 0 to 8, then
                            // rows 18, 19, 21, 23, 25, 28, 27, 29 and 30.
                            if (vals.Length >= 20)
                            {
                                I = Parse.ParseInt(vals[0]);
                                J = Parse.ParseInt(vals[1]);
                                Cell c = m_model.Grid.Cell(I, J);
                                if (c != null && iICI == 1)
                                {
                                    // LL counts the lines actually applied, for the completeness
                                    // warning after the loop.
                                    LL++;
                                    LID = c.ID;
                                    for (L = 0; L <= 8; L++)
                                        SD[L][LID - 1][0] = Parse.ParseFltSafe(vals[L + 2], SD[L][LID - 1][0]);                  // Card 6 -> 9^3
                                    SD[18][LID - 1][0] = Parse.ParseFltSafe(vals[11], SD[18][LID - 1][0]);                     // Card  6 -> 1ST NH4
                                    SD[19][LID - 1][0] = Parse.ParseFltSafe(vals[12], SD[19][LID - 1][0]);                     // Card  6 -> 2ND NH4
                                    SD[21][LID - 1][0] = Parse.ParseFltSafe(vals[13], SD[21][LID - 1][0]);                     // Card  6 -> 2ND NO3
                                    SD[23][LID - 1][0] = Parse.ParseFltSafe(vals[14], SD[23][LID - 1][0]);                     // Card  6 -> 2ND PO4
                                    SD[25][LID - 1][0] = Parse.ParseFltSafe(vals[15], SD[25][LID - 1][0]);                     // Card  6 -> 2ND H2S
                                    // Row 28 comes before row 27 in the column order, matching the
                                    // order in which Create_WQ_DiagenICI writes them.
                                    SD[28][LID - 1][0] = Parse.ParseFltSafe(vals[16], SD[28][LID - 1][0]);                     // Card  6 -> 2ND SI
                                    SD[27][LID - 1][0] = Parse.ParseFltSafe(vals[17], SD[27][LID - 1][0]);                     // Card  6 -> 2ND SI
                                    SD[29][LID - 1][0] = Parse.ParseFltSafe(vals[18], SD[29][LID - 1][0]);
                                    SD[30][LID - 1][0] = Parse.ParseFltSafe(vals[19], SD[30][LID - 1][0]);
                                }
                            }
                        }
                        else if (iICI == 2)
                        {
                            // In the restart layout the first token is the cell ID plus one, as
                            // Create_WQ_DiagenICI writes it. Subtracting one gives the ID, and ID
                            // - 1 the array index. Example: token 6 gives ID 5 and index 4. The
                            // values start one column earlier than in the I, J layout.
                            LL++;
                            LID = Parse.ParseInt(vals[0]) - 1;
                            for (L = 0; L <= 8; L++)
                                SD[L][LID - 1][0] = Parse.ParseFltSafe(vals[L + 1], SD[L][LID - 1][0]);                    // Card 6 -> 9^3
                            SD[18][LID - 1][0] = Parse.ParseFltSafe(vals[10], SD[18][LID - 1][0]);                         // Card  6 -> 1ST NH4
                            SD[19][LID - 1][0] = Parse.ParseFltSafe(vals[11], SD[19][LID - 1][0]);                         // Card  6 -> 2ND NH4
                            SD[21][LID - 1][0] = Parse.ParseFltSafe(vals[12], SD[21][LID - 1][0]);                         // Card  6 -> 2ND NO3
                            SD[23][LID - 1][0] = Parse.ParseFltSafe(vals[13], SD[23][LID - 1][0]);                         // Card  6 -> 2ND PO4
                            SD[25][LID - 1][0] = Parse.ParseFltSafe(vals[14], SD[25][LID - 1][0]);                         // Card  6 -> 2ND H2S
                            SD[28][LID - 1][0] = Parse.ParseFltSafe(vals[15], SD[28][LID - 1][0]);                         // Card  6 -> 2ND SI
                            SD[27][LID - 1][0] = Parse.ParseFltSafe(vals[16], SD[27][LID - 1][0]);                         // Card  6 -> 2ND SI
                            SD[29][LID - 1][0] = Parse.ParseFltSafe(vals[17], SD[29][LID - 1][0]);
                            SD[30][LID - 1][0] = Parse.ParseFltSafe(vals[18], SD[30][LID - 1][0]);

                        }
                    }
                }
                // LL counts applied lines, not distinct cells, so a cell that appears twice counts
                // twice in this comparison.
                if (LL != m_model.Grid.Cells.Count)
                {
                    LimitedLogger.Log("Warning: File " + fn + "!" + "  Not all of the cells have IC's assigned!");
                }

                return;
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to read " + fn + ". " + ex.Message);
                return;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Writes SD back out in the layout chosen by the iICI field: 1 writes wqsdici.inp keyed by
        /// grid indices, 2 writes wqsdrst.inp keyed by stored cell number, and any other value
        /// produces no file. It returns early when SD was never allocated, and exceptions are
        /// logged.
        /// </summary>
        public void Create_WQ_DiagenICI(string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            if (SD == null)
            {
                return;
            }

            string fnameAndPath = Path.Combine(strPath, "wqsdici.inp");
            string format = "C";
            int LID = 0;
            StreamWriter writer = null;
            try
            {
                if (this.iICI == 1)
                {
                    LimitedLogger.Log("Writing wqsdici.inp");
                    fnameAndPath = Path.Combine(strPath, "wqsdici.inp".ToLower());
                    writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(fnameAndPath), Path.GetFileName(fnameAndPath).ToLower()));
                    writer.WriteLine("{0} {1} - SEDIMENT DIAGENSIS INITIAL CONDITIONS FILE - Version: {2}", format, "wqsdici.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                    writer.WriteLine(format + " Project: " + m_model.ProjectTitle);
                    writer.WriteLine("{0} ", format);
                    writer.WriteLine("{0} ", format);
                    writer.WriteLine("{0} ** {1,5}{2,6}{3,13}{4,13}{5,13}{6,13}{7,13}{8,13}{9,13}{10,13}{11,13}{12,13}{13,13}{14,13}{15,13}{16,13}{17,13}{18,13}{19,13}",
                    format, "I", "J", "GPON1", "GPON2", "GPON3", "GPOP1", "GPOP2", "GPOP3", "GPOC1", "GPOC2", "GPOC3", "G1NH4", "G2NH4", "G2NO3", "G2PO4", "G2H2S", "GPSI", "G2SI", "GBST", "GT");

                    for (int j = 0; j < m_model.Grid.JC; j++)
                    {
                        for (int i = 0; i < (int)(m_model.Grid.IC); i++)
                        {
                            Cell cell = m_model.Grid.Cell(i, j);
                            if (cell != null && cell.IsActive)
                            {
                                writer.Write(" {0,5:D} {1,5:D}", i, j);
                                LID = cell.ID;
                                // Same column order the reader expects: rows 0 to 8, then 18, 19,
                                // 21, 23, 25, 28, 27, 29 and 30, each as a four-decimal field 12
                                // wide.
                                for (int G = 0; G < 9; G++)
                                {
                                    writer.Write(" {0,12:F4}", SD[G][LID - 1][0]);
                                }

                                writer.Write(" {0,12:F4}", SD[18][LID - 1][0]);
                                writer.Write(" {0,12:F4}", SD[19][LID - 1][0]);
                                writer.Write(" {0,12:F4}", SD[21][LID - 1][0]);
                                writer.Write(" {0,12:F4}", SD[23][LID - 1][0]);
                                writer.Write(" {0,12:F4}", SD[25][LID - 1][0]);
                                writer.Write(" {0,12:F4}", SD[28][LID - 1][0]);
                                writer.Write(" {0,12:F4}", SD[27][LID - 1][0]);
                                writer.Write(" {0,12:F4}", SD[29][LID - 1][0]);
                                writer.WriteLine(" {0,12:F4}", SD[30][LID - 1][0]);

                            }
                        }
                    }

                    // Terminator line. With only two tokens it falls below the reader's 20-token
                    // minimum and is skipped on input.
                    writer.WriteLine("      0 END");
                }
                else if (this.iICI == 2)
                {
                    LimitedLogger.Log("Writing wqsdrst.inp");
                    fnameAndPath = Path.Combine(strPath, "wqsdrst.inp");
                    writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(fnameAndPath), Path.GetFileName(fnameAndPath).ToLower()));
                    writer.WriteLine("{0} {1} - WQ SM RESTART FILE, TIME = 0 - Version: {2}", format, "wqsdrst.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                    writer.WriteLine("{0}{1,5}{2,13}{3,13}{4,13}{5,13}{6,13}{7,13}{8,13}{9,13}{10,13}{11,13}{12,13}{13,13}{14,13}{15,13}{16,13}{17,13}{18,13}",
                        format, "L", "GPON1", "GPON2", "GPON3", "GPOP1", "GPOP2", "GPOP3", "GPOC1", "GPOC2", "GPOC3", "1NH4", "G2NH4", "G2NO3", "G2PO4", "G2H2S", "GPSI", "G2SI", "GBST", "GT");
                    // Unlike the I, J layout, every cell in Grid.Cells is written here, with ID
                    // plus one in the first column so the reader's two subtractions land on ID -
                    // 1.
                    foreach(Cell cell in m_model.Grid.Cells)
                    {
                        if (cell != null)
                        {
                            LID = cell.ID;
                            writer.Write("{0,5}", LID + 1);
                            for (int G = 0; G < 9; G++)
                                writer.Write(" {0,11:F4}", SD[G][LID - 1][0]);
                            writer.Write(" {0,11:F4}", SD[18][LID - 1][0]);			// 1ST NH4
                            writer.Write(" {0,11:F4}", SD[19][LID - 1][0]);			// 2ND NH4
                            writer.Write(" {0,11:F4}", SD[21][LID - 1][0]);			// 2ND NO3
                            writer.Write(" {0,11:F4}", SD[23][LID - 1][0]);			// 2ND PO4
                            writer.Write(" {0,11:F4}", SD[25][LID - 1][0]);			// 2ND H2S
                            writer.Write(" {0,11:F4}", SD[28][LID - 1][0]);			// 2ND SI
                            writer.Write(" {0,11:F4}", SD[27][LID - 1][0]);			// 2ND SI
                            writer.Write(" {0,11:F4}", SD[29][LID - 1][0]);			// GBST  ug C(Si)/m2
                            writer.WriteLine(" {0,11:F4}", SD[30][LID - 1][0]);		// GT    deg C
                        }
                    }
                }
                else
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Create_WQ_DiagenICI. " + ex.Message);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <param name="cellIdx">Indices of grid cells used to subset the results.</param>
        public float[] GetFlux(Parameters parId, double time, int[] cellIdx = null)
        {
            if (m_model.WQModule.IWQBEN == 0)
            {
                return this.GetFluxIC0(parId, cellIdx);
            }
            else if (m_model.WQModule.IWQBEN == 2)
            {
                return this.GetFluxIC2(parId, time, cellIdx);
            }

            return null;
        }

        /// <summary>
        /// Reads only WQC47[row, 0, 0], the first time level of the first zone, so every requested
        /// cell gets the same number, and a stored -999 comes back as NaN. Rows: 0 PO4, 1 NH4, 2
        /// NO3, 3 SAD, 4 COD, 5 SOD. For any other parameter the array stays at zeros.
        /// </summary>
        public float[] GetFluxIC0(Parameters parId, int[] cellIdx = null)
        {
            if (this.WQC47 == null) { return null; }

            var cellCount = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var data = new float[cellCount];
            switch (parId)
            {
                case Parameters.SOD:
                    for (int i = 0; i < cellCount; i++)
                    {
                        data[i] = this.WQC47[5, 0, 0] == -999 ? float.NaN : this.WQC47[5, 0, 0];
                    }
                    break;
                case Parameters.FluxCOD:
                    for (int i = 0; i < cellCount; i++)
                    {
                        data[i] = this.WQC47[4, 0, 0] == -999 ? float.NaN : this.WQC47[4, 0, 0];
                    }
                    break;
                case Parameters.FluxSA_D:
                    for (int i = 0; i < cellCount; i++)
                    {
                        data[i] = this.WQC47[3, 0, 0] == -999 ? float.NaN : this.WQC47[3, 0, 0];
                    }
                    break;
                case Parameters.FluxNO3:
                    for (int i = 0; i < cellCount; i++)
                    {
                        data[i] = this.WQC47[2, 0, 0] == -999 ? float.NaN : this.WQC47[2, 0, 0];
                    }
                    break;
                case Parameters.FluxNH4:
                    for (int i = 0; i < cellCount; i++)
                    {
                        data[i] = this.WQC47[1, 0, 0] == -999 ? float.NaN : this.WQC47[1, 0, 0];
                    }
                    break;
                case Parameters.FluxPO4:
                    for (int i = 0; i < cellCount; i++)
                    {
                        data[i] = this.WQC47[0, 0, 0] == -999 ? float.NaN : this.WQC47[0, 0, 0];
                    }
                    break;
            }

            return data;
        }

        /// <summary>
        /// Returns one value per requested cell at the given time. It picks a flux time level and
        /// blends the mud and sand zone fluxes by the cell's mud percent. It also corrects IBENMAP
        /// in place for the cells asked for, so a call can change module state.
        /// </summary>
        public float[] GetFluxIC2(Parameters parId, double time, int[] cellIdx = null)
        {
            var cellCount = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var data = new float[cellCount];

            float f;
            int iMud, iSand;
            //Fix IBenMap incase body digits are wrongly assigned (eg only one digit)
            for (int k = 0; k < cellCount; k++)
            {
                var cellK = cellIdx == null ? k : cellIdx[k];
                if (this.IBENMAP[0][cellK] < 0 || this.IBENMAP[0][cellK] > m_model.WQModule.NSMZ)
                {
                    this.IBENMAP[0][cellK] = 1;
                }


                if (this.IBENMAP[1][cellK] < 0 || this.IBENMAP[1][cellK] > m_model.WQModule.NSMZ)
                {
                    this.IBENMAP[1][cellK] = 1;
                }
            }

            // Finds the last level strictly before time: the scan stops at the first BenTimes
            // entry not less than time, then steps back one. Example with BenTimes 0, 10, 20: time
            // 15 stops at index 2 and uses level 1, time 10 stops at 1 and uses level 0, and time
            // 25 runs off the end to 3 and uses level 2.
            var benTimeInd = 0;
            if (this.BenTimes != null)
            {
                while (benTimeInd < this.BenTimes.Length && time > this.BenTimes[benTimeInd])
                {
                    benTimeInd++;
                }
                benTimeInd--;//Backup One because we need the value behind
            }
            // A time at or before the first level gives -1, which is clamped to level 0. With
            // BenTimes null the index is level 0 as well.
            if (benTimeInd < 0) { benTimeInd = 0; }
            switch (parId)
            {
                // The two map parameters and BEN_XMUD return the stored per-cell inputs directly,
                // with no time level or blending.
                case Parameters.BEN_MAP_MUD:
                    for (int i = 0; i < cellCount; i++)
                    {
                        var cellI = cellIdx == null ? i : cellIdx[i];
                        data[i] = this.IBENMAP[0][cellI];
                    }
                    break;
                case Parameters.BEN_MAP_SAND:
                    for (int i = 0; i < cellCount; i++)
                    {
                        var cellI = cellIdx == null ? i : cellIdx[i];
                        data[i] = this.IBENMAP[1][cellI];
                    }
                    break;
                case Parameters.BEN_XMUD:
                    for (int i = 0; i < cellCount; i++)
                    {
                        var cellI = cellIdx == null ? i : cellIdx[i];
                        data[i] = this.XBENMUD[cellI];
                    }
                    break;
                case Parameters.SOD:
                    for (int i = 0; i < cellCount; i++)
                    {
                        var cellI = cellIdx == null ? i : cellIdx[i];
                        // Linear blend by mud percent. With XBENMUD 30, mud zone flux 2.0 and sand
                        // zone flux 1.0, f is 0.3 and the result is 0.3*2.0 + 0.7*1.0 = 1.3. A
                        // percent above 100 makes the sand weight negative.
                        f = this.XBENMUD[cellI] / 100.0f;
                        // Zone numbers are 1-based. A stored 0 maps to index 0, the same as zone
                        // 1.
                        iMud = this.IBENMAP[0][cellI] >= 1 ? this.IBENMAP[0][cellI] - 1 : 0;
                        iSand = this.IBENMAP[1][cellI] >= 1 ? this.IBENMAP[1][cellI] - 1 : 0;
                        data[i] = f * this.WQC47[5, benTimeInd, iMud] + (1.0f - f) * this.WQC47[5, benTimeInd, iSand];

                    }
                    break;
                // This case and the ones below repeat the SOD blend on WQC47 rows 4 down to 0;
                // only the row differs.
                case Parameters.FluxCOD:
                    for (int i = 0; i < cellCount; i++)
                    {
                        var cellI = cellIdx == null ? i : cellIdx[i];
                        f = this.XBENMUD[cellI] / 100.0f;
                        iMud = this.IBENMAP[0][cellI] >= 1 ? this.IBENMAP[0][cellI] - 1 : 0;
                        iSand = this.IBENMAP[1][cellI] >= 1 ? this.IBENMAP[1][cellI] - 1 : 0;
                        data[i] = f * this.WQC47[4, benTimeInd, iMud] + (1.0f - f) * this.WQC47[4, benTimeInd, iSand];
                    }
                    break;
                case Parameters.FluxSA_D:
                    for (int i = 0; i < cellCount; i++)
                    {
                        var cellI = cellIdx == null ? i : cellIdx[i];
                        f = this.XBENMUD[cellI] / 100.0f;
                        iMud = this.IBENMAP[0][cellI] >= 1 ? this.IBENMAP[0][cellI] - 1 : 0;
                        iSand = this.IBENMAP[1][cellI] >= 1 ? this.IBENMAP[1][cellI] - 1 : 0;
                        data[i] = f * this.WQC47[3, benTimeInd, iMud] + (1.0f - f) * this.WQC47[3, benTimeInd, iSand];
                    }
                    break;
                case Parameters.FluxNO3:
                    for (int i = 0; i < cellCount; i++)
                    {
                        var cellI = cellIdx == null ? i : cellIdx[i];
                        f = this.XBENMUD[cellI] / 100.0f;
                        iMud = this.IBENMAP[0][cellI] >= 1 ? this.IBENMAP[0][cellI] - 1 : 0;
                        iSand = this.IBENMAP[1][cellI] >= 1 ? this.IBENMAP[1][cellI] - 1 : 0;
                        data[i] = f * this.WQC47[2, benTimeInd, iMud] + (1.0f - f) * this.WQC47[2, benTimeInd, iSand];
                    }
                    break;
                case Parameters.FluxNH4:
                    for (int i = 0; i < cellCount; i++)
                    {
                        var cellI = cellIdx == null ? i : cellIdx[i];
                        f = this.XBENMUD[cellI] / 100.0f;
                        iMud = this.IBENMAP[0][cellI] >= 1 ? this.IBENMAP[0][cellI] - 1 : 0;
                        iSand = this.IBENMAP[1][cellI] >= 1 ? this.IBENMAP[1][cellI] - 1 : 0;
                        data[i] = f * this.WQC47[1, benTimeInd, iMud] + (1.0f - f) * this.WQC47[1, benTimeInd, iSand];
                    }
                    break;
                case Parameters.FluxPO4:
                    for (int i = 0; i < cellCount; i++)
                    {
                        int cellI = cellIdx == null ? i : cellIdx[i];
                        f = this.XBENMUD[cellI] / 100.0f;
                        iMud = this.IBENMAP[0][cellI] >= 1 ? this.IBENMAP[0][cellI] - 1 : 0;
                        iSand = this.IBENMAP[1][cellI] >= 1 ? this.IBENMAP[1][cellI] - 1 : 0;
                        data[i] =  f * this.WQC47[0, benTimeInd, iMud] + (1.0f - f) * this.WQC47[0, benTimeInd, iSand];
                    }
                    break;
            }

            return data;
        }

        /// <summary>
        /// Reports str when sum lies outside 1 plus or minus 0.0001: to the log when a file is
        /// being read, otherwise into builder, so builder may be null only when isReadFile is true.
        /// Example: 0.65 + 0.25 + 0.1 passes, while 0.65 + 0.2 + 0.1 = 0.95 is reported.
        /// </summary>
        private void ShowWQBenError(double sum, StringWriter builder, string str, bool isReadFile)
        {
            if (sum < 0.9999 || sum > 1.0001)
            {
                if (isReadFile)
                {
                    LimitedLogger.Log("Error: " + str);
                }
                else
                {
                    builder.WriteLine(str);
                }
            }
        }

        //Check Combined Fractions in Benthic Flux File					
        public void CheckFractions(StringWriter builder, int group = 0, bool isReadFile = false)
        {
            // Checks each three-way split for a sum of 1: the FNB and FCB groups always, the FPB
            // groups only when IWQTS is at least 1, then the per-zone reactivity splits.
            ShowWQBenError(this.FNBc1 + this.FNBc2 + this.FNBc3, builder, "WQ3DSD.INP - Card C06: SMFNBC(1)+SMFNBC(2)+SMFNBC(3) should be 1.", isReadFile);
            ShowWQBenError(this.FNBd1 + this.FNBd2 + this.FNBd3, builder, "WQ3DSD.INP - Card C06: SMFNBD(1)+SMFNBD(2)+SMFNBD(3) should be 1.", isReadFile);
            ShowWQBenError(this.FNBg1 + this.FNBg2 + this.FNBg3, builder, "WQ3DSD.INP - Card C06: SMFNBG(1)+SMFNBG(2)+SMFNBG(3) should be 1.", isReadFile);

            if (m_WQ.IWQTS >= 1)
            {
                ShowWQBenError(this.FPBc1 + this.FPBc2 + this.FPBc3, builder, "WQ3DSD.INP - Card C07: SMFPBC(1)+SMFPBC(2)+SMFPBC(3) should be 1.", isReadFile);
                ShowWQBenError(this.FPBd1 + this.FPBd2 + this.FPBd3, builder, "WQ3DSD.INP - Card C07: SMFPBD(1)+SMFPBD(2)+SMFPBD(3) should be 1.", isReadFile);
                ShowWQBenError(this.FPBg1 + this.FPBg2 + this.FPBg3, builder, "WQ3DSD.INP - Card C07: SMFPBG(1)+SMFPBG(2)+SMFPBG(3) should be 1.", isReadFile);
            }
            ShowWQBenError(this.FCBc1 + this.FCBc2 + this.FCBc3, builder, "WQ3DSD.INP - Card C08: SMFCBC(1)+SMFCBC(2)+SMFCBC(3) should be 1.", isReadFile);
            ShowWQBenError(this.FCBd1 + this.FCBd2 + this.FCBd3, builder, "WQ3DSD.INP - Card C08: SMFCBD(1)+SMFCBD(2)+SMFCBD(3) should be 1.", isReadFile);
            ShowWQBenError(this.FCBg1 + this.FCBg2 + this.FCBg3, builder, "WQ3DSD.INP - Card C08: SMFCBG(1)+SMFPBG(2)+SMFPBG(3) should be 1.", isReadFile);

            // Runs over zones 0 to NSMZ - 1, so the FNRP, FPRP and FCRP arrays must hold at least
            // NSMZ entries or the indexing throws.
            for (int L = 0; L < m_model.WQModule.NSMZ; L++)
            {
                ShowWQBenError(this.FNRP1[L] + this.FNRP2[L] + this.FNRP3[L], builder, "WQ3DSD.INP - Card C20: SMFNR(I, 1) + SMFNR(I, 2) + SMFNR(I, 3) should be 1.", isReadFile);
                ShowWQBenError(this.FPRP1[L] + this.FPRP2[L] + this.FPRP3[L], builder, "WQ3DSD.INP - Card C20: SMFPR(I, 1) + SMFPR(I, 2) + SMFPR(I, 3) should be 1.", isReadFile);
                ShowWQBenError(this.FCRP1[L] + this.FCRP2[L] + this.FCRP3[L], builder, "WQ3DSD.INP - Card C20: SMFCR(I,1)+SMFCR(I,2)+SMFCR(I,3) should be 1.", isReadFile);
            }
        }

        /// <summary>
        /// Reads the zone number of each cell from wqsdmap.inp into WQSedZn. A missing file sets
        /// NSMZ to 1 and leaves WQSedZn as it was. Otherwise WQSedZn is rebuilt with all entries in
        /// zone 1 before any line is applied, so cells the file does not list stay in zone 1.
        /// </summary>
        public void Read_WQ_DiagenZones(string strPath)
        {
            string fnameAndPath = Path.Combine(strPath, "wqsdmap.inp");

            if (!File.Exists(fnameAndPath))
            {
                LimitedLogger.Log("Warning: File " + Path.GetFileName(fnameAndPath) + " does not exist!  Setting kinetics to spatially constant.");
                m_WQ.NSMZ = 1;
                return;
            }

            long L;
            int I, J;
            string value = "";

            LimitedLogger.Log("Reading wqsdmap.inp");

            long nc, cnt = 0;

            try
            {
                using (StreamReader reader = new StreamReader(new FileStream(fnameAndPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    try
                    {
                        //Ignore initial comments first
                        do
                        {
                            value = reader.ReadLine().Trim();
                        } while (!reader.EndOfStream && (string.IsNullOrEmpty(value) || Parse.Comments.Contains(value[0])));

                        nc = m_model.Grid.IC * m_model.Grid.JC;
                        // Sized to IC*JC, the same bound the cell ID check below uses.
                        this.WQSedZn = Enumerable.Repeat(1, (int)nc).ToArray();
                        for (int n = 0; n < nc; n++)
                        {
                            // The end-of-file test comes before the read, so pass 0 uses the data
                            // line found by the skip loop and each later pass reads a fresh line.
                            if (reader.EndOfStream) { break; }  //Return early if to reach EOF sooner
                            if (n > 0) { value = reader.ReadLine(); }
                            var vals = value.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (vals.Length >= 3)
                            {
                                I = Parse.ParseInt(vals[0]);
                                J = Parse.ParseInt(vals[1]);
                                var cell = m_model.Grid.Cell(I, J);
                                if (cell != null)
                                {
                                    cnt++;
                                    L = cell.ID;

                                    // Cell IDs are 1-based, so only IDs from 1 to IC*JC land
                                    // inside WQSedZn.
                                    if (cell != null && L > 0 && L <= nc)
                                    {
                                        // A zone value that fails to parse keeps the current
                                        // entry, and a result outside 1..NSMZ falls back to 1.
                                        // Example: with NSMZ 3 a value of 5 becomes 1.
                                        this.WQSedZn[L - 1] = Parse.ParseInt(vals[2], this.WQSedZn[L - 1]);
                                        if (this.WQSedZn[L - 1] < 1 || this.WQSedZn[L - 1] > m_WQ.NSMZ)
                                        {
                                            this.WQSedZn[L - 1] = 1;
                                        }
                                    }
                                }
                            }
                        }

                        // cnt counts matched lines against the grid cell count, so a missing cell
                        // or a repeated line triggers the warning.
                        if (cnt != m_model.Grid.Cells.Count) { LimitedLogger.Log("Warning: File " + fnameAndPath + "!" + "  Not all of the active cells assigned a benthic zone.  The default zone is Zone 1."); }
                    }
                    catch (Exception ex)
                    {
                        LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Read_WQ_DiagenZones. " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fnameAndPath, ex, true);
            }


        }

        /// <summary>
        /// Writes one line per active cell with column, row and zone, which Read_WQ_DiagenZones
        /// reads back as I, J and zone. Does nothing when WQSedZn was never built.
        /// </summary>
        public void Create_WQ_DiagenZones(string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            if (this.WQSedZn == null) { return; }

            string fnameAndPath = Path.Combine(strPath, "wqsdmap.inp");
            LimitedLogger.Log("Writing wqsdmap.inp");
            try
            {
                var format = "C";
                int LID = 0;
                using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(fnameAndPath), Path.GetFileName(fnameAndPath).ToLower())))
                {
                    try
                    {
                        writer.WriteLine(format + " {0} - WQ SEDIMENT ZONES - Version: {1}", "wqsdmap.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                        writer.WriteLine(format + " Project: " + m_model.ProjectTitle);
                        writer.WriteLine("{0} IWQBEN=1 Full Diagenesis Model with Zones", format);
                        writer.WriteLine("{0}    I     J IZONE", format);
                        foreach (var cell in m_model.Grid.Cells)
                        {

                            if (cell.IsActive)
                            {
                                LID = cell.ID;
                                // WQSedZn is indexed by cell ID - 1, the same way the reader
                                // stores it.
                                writer.WriteLine(" {0,4:D} {1,4:D} {2,4:D}", cell.Col, cell.Row, WQSedZn[LID - 1]);
                            }
                        }
                        writer.Close();
                    }
                    catch (Exception ex)
                    {
                        LimitedLogger.Log(Constants.ErrorPrefix + "Failed to write wqsdmap.inp." + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fnameAndPath, ex, true);
            }
        }

        /// <summary>
        /// Get the benthic flux file name the way the model does it (from flname.inp path 5)
        /// </summary>
        public static string BenFluxFileName(WaterQualityModule wq)
        {
            string defaultName = "wqbenflx.inp";
            var name = wq?.WQC51 != null && wq.WQC51.Length > 5 ? wq.WQC51[5] : null;
            if (string.IsNullOrWhiteSpace(name)) { return defaultName; }
            name = Path.GetFileName(name.Trim());
            return name.Length == 0 || name.Equals("none", StringComparison.OrdinalIgnoreCase)
                ? defaultName : name;
        }

        /// <summary>
        /// Builds a flux table with two time levels, both holding the card C47 constants for every
        /// zone, so GetFluxIC2 finds the same value at any time. NSMZ is raised to at least 1 so
        /// the zone dimension is never empty. Without JSON input data both times stay at zero.
        /// </summary>
        private void UseConstantBenthicFluxes(string benfn)
        {
            LimitedLogger.Log($"Warning: File {benfn} does not exist! Using the constant benthic fluxes of card C47.");
            if (m_WQ.NSMZ < 1) { m_WQ.NSMZ = 1; }
            this.nBenTimes = 2;
            this.BenTimes = new double[this.nBenTimes];
            if (m_model != null && m_model.JsonInputData != null)
            {
                // The two levels span the run from start to end time, so the whole run falls
                // within the table.
                this.BenTimes[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
                this.BenTimes[1] = m_model.JsonInputData.RunControl.Timing.EndTime;
            }
            ArrayResize.Resize3D(ref this.WQC47, 7, this.nBenTimes, m_WQ.NSMZ);
            for (int i = 0; i < this.nBenTimes; i++)
            {
                for (int j = 0; j < m_WQ.NSMZ; j++)
                {
                    this.WQC47[0, i, j] = m_WQ.FPO4;
                    this.WQC47[1, i, j] = m_WQ.FNH4;
                    this.WQC47[2, i, j] = m_WQ.FNO3;
                    this.WQC47[3, i, j] = m_WQ.FSAD;
                    this.WQC47[4, i, j] = m_WQ.FCOD;
                    this.WQC47[5, i, j] = m_WQ.SOD;
                    // Row 6 carries STEMFAC, which has no column in the flux file layout.
                    this.WQC47[6, i, j] = m_WQ.STEMFAC;
                }
            }
        }


        /// <summary>
        /// Benthic flux table indexed [row, time level, zone number - 1] with 7 rows: 0 PO4, 1 NH4,
        /// 2 NO3, 3 SAD, 4 COD and 5 SOD as GetFlux reads them, and 6 STEMFAC.
        /// </summary>
        public float[,,] WQC47;

        /// <summary>
        /// Reads the time-varying zone flux table. It tries wqbenflx.inp in strPath first, then the
        /// name from BenFluxFileName, and switches to constant fluxes when neither file exists.
        /// After the comment lines come a zone count line, then for each level a line starting with
        /// its time and one line per zone holding the zone number and six values. NSMZ is
        /// overwritten with that count.
        /// </summary>
        public void Read_WQ_BENFLX(WaterQualityModule wq, string strPath, ref string sProb_EFDC)
        {
            int i = 0;
            int l;
            float[,] FPO4Dt, FNH4t, FNO3t, SODt, SODCDt, SANDt;
            double benTime = 0.0;

            string benfn = "wqbenflx.inp";
            string value;
            string[] values;
            string fnameAndPath = Path.Combine(strPath, benfn);

            List<string> hf = new List<string>();


            if (!File.Exists(fnameAndPath))
            {
                fnameAndPath = Path.Combine(strPath, BenFluxFileName(wq));
            }
            if (!File.Exists(fnameAndPath))
            {
                this.UseConstantBenthicFluxes(Path.GetFileName(fnameAndPath));
                return;
            }

            LimitedLogger.Log("Reading " + Path.GetFileName(fnameAndPath));
            value = "";
            try
            {
                using (StreamReader reader = new StreamReader(new FileStream(fnameAndPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    try
                    {
                        int n;

                        //Ignore the comments
                        do
                        {
                            // Every line read here goes into hf, comments and the first data line
                            // alike; the last entry is dropped later so only the header stays.
                            string line = reader.ReadLine();
                            if (line == null) { break; }
                            value = line.Trim();
                            hf.Add(line);
                        } while (!reader.EndOfStream && (string.IsNullOrEmpty(value) || Parse.Comments.Contains(value[0])));

                        // nBenTimes counts levels as they are read. The level being filled uses
                        // index nBenTimes until the count goes up at the end of its block.
                        nBenTimes = 0;

                        //Read NSMZ
                        Array.Resize(ref BenTimes, this.nBenTimes + 1);
                        values = value.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // An empty first data line logs an error and returns, leaving BenTimes
                        // with one zeroed slot and nBenTimes at 0.
                        if (values.Length == 0)
                        {
                            LimitedLogger.Log(Constants.ErrorPrefix + "No data found in " + Path.GetFileName(fnameAndPath) + ".");
                            return;
                        }
                        // The zone count must be the first token. The temporary tables start as n
                        // + 1 by 1 and are resized for each level.
                        n = Parse.ParseInt(values[0]);
                        m_WQ.NSMZ = n;
                        FPO4Dt = new float[n + 1, this.nBenTimes + 1];
                        FNH4t = new float[n + 1, this.nBenTimes + 1];
                        FNO3t = new float[n + 1, this.nBenTimes + 1];
                        SODt = new float[n + 1, this.nBenTimes + 1];
                        SODCDt = new float[n + 1, this.nBenTimes + 1];
                        SANDt = new float[n + 1, this.nBenTimes + 1];
                        // Each pass reads one time level; blank and comment lines between blocks
                        // are skipped.
                        while (!reader.EndOfStream)
                        {
                            value = reader.ReadLine();
                            if (value == null) { break; }
                            value = value.Trim();
                            if (value.Length == 0) { continue; }
                            if (Parse.Comments.Contains(value[0])) { continue; }
                            values = value.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (values.Length == 0) { continue; }
                            // A time that fails to parse becomes 0.0.
                            benTime = Parse.ParseDblSafe(values[0], 0.0);
                            Array.Resize(ref BenTimes, this.nBenTimes + 1);
                            BenTimes[nBenTimes] = benTime;

                            // Widens each temporary table to n zones by one more level than has
                            // been read so far.
                            ArrayResize.Resize2D(ref FPO4Dt, n, this.nBenTimes + 1);
                            ArrayResize.Resize2D(ref FNH4t, n, this.nBenTimes + 1);
                            ArrayResize.Resize2D(ref FNO3t, n, this.nBenTimes + 1);
                            ArrayResize.Resize2D(ref SODt, n, this.nBenTimes + 1);
                            ArrayResize.Resize2D(ref SODCDt, n, this.nBenTimes + 1);
                            ArrayResize.Resize2D(ref SANDt, n, this.nBenTimes + 1);
                            // Exactly n zone lines are expected per level. Blank or comment lines
                            // step the counter back so they don't use up a slot, but a line with
                            // fewer than 7 tokens is logged and does use one.
                            for (l = 0; l <= n - 1; l++)
                            {
                                if (reader.EndOfStream) { break; }
                                value = reader.ReadLine();
                                if (value == null) { break; }

                                value = value.Trim();
                                if (value.Length == 0 || Parse.Comments.Contains(value[0])) { l--; continue; }

                                //Read ISMZ, FPO4D(L), FNH4(L), FNO3(L), SOD(L), SODCD(L), SAND(L)
                                values = value.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                if (values.Length < 7)
                                {
                                    LimitedLogger.Log($"Warning: {Path.GetFileName(fnameAndPath)}: expected 7 values for zone {l + 1} at time {benTime}, found {values.Length}.");
                                    continue;
                                }

                                // Zone lines are placed by their own zone number, not by their
                                // order. A number outside 1..n is dropped, and a value that fails
                                // to parse keeps what the slot already held.
                                i = Parse.ParseInt(values[0]);
                                if (i > 0 && i <= n)
                                {
                                    FPO4Dt[i - 1, this.nBenTimes] = Parse.ParseFltSafe(values[1], FPO4Dt[i - 1, this.nBenTimes]);
                                    FNH4t[i - 1, this.nBenTimes] = Parse.ParseFltSafe(values[2], FNH4t[i - 1, this.nBenTimes]);
                                    FNO3t[i - 1, this.nBenTimes] = Parse.ParseFltSafe(values[3], FNO3t[i - 1, this.nBenTimes]);
                                    SODt[i - 1, this.nBenTimes] = Parse.ParseFltSafe(values[4], SODt[i - 1, this.nBenTimes]);
                                    SODCDt[i - 1, this.nBenTimes] = Parse.ParseFltSafe(values[5], SODCDt[i - 1, this.nBenTimes]);
                                    SANDt[i - 1, this.nBenTimes] = Parse.ParseFltSafe(values[6], SANDt[i - 1, this.nBenTimes]);
                                }
                            }

                            nBenTimes++;
                        }

                        if (nBenTimes > 0)
                        {
                            // When the last level comes before the run's end time, an extra level
                            // at the end time copies the last level's values so fluxes stay
                            // constant to the end. Example: levels at 0 and 100 with an end of 365
                            // become 0, 100, 365, and the values at 365 equal those at 100. The
                            // comparison casts the end time to float.
                            if (m_model.JsonInputData != null && BenTimes[nBenTimes - 1] < (float)m_model.JsonInputData.RunControl.Timing.EndTime)
                            {
                                sProb_EFDC = sProb_EFDC + "Benthic Fluxes end before the end of the run.  Setting remaining time constant to end of run.";
                                Array.Resize(ref BenTimes, this.nBenTimes + 1);
                                BenTimes[nBenTimes] = m_model.JsonInputData.RunControl.Timing.EndTime;
                                ArrayResize.Resize2D(ref FPO4Dt, n, this.nBenTimes + 1);
                                ArrayResize.Resize2D(ref FNH4t, n, this.nBenTimes + 1);
                                ArrayResize.Resize2D(ref FNO3t, n, this.nBenTimes + 1);
                                ArrayResize.Resize2D(ref SODt, n, this.nBenTimes + 1);
                                ArrayResize.Resize2D(ref SODCDt, n, this.nBenTimes + 1);
                                ArrayResize.Resize2D(ref SANDt, n, this.nBenTimes + 1);
                                for (int zone = 0; zone < n; zone++)
                                {
                                    FPO4Dt[zone, nBenTimes] = FPO4Dt[zone, nBenTimes - 1];
                                    FNH4t[zone, nBenTimes] = FNH4t[zone, nBenTimes - 1];
                                    FNO3t[zone, nBenTimes] = FNO3t[zone, nBenTimes - 1];
                                    SODt[zone, nBenTimes] = SODt[zone, nBenTimes - 1];
                                    SODCDt[zone, nBenTimes] = SODCDt[zone, nBenTimes - 1];
                                    SANDt[zone, nBenTimes] = SANDt[zone, nBenTimes - 1];
                                }
                                nBenTimes++;
                            }

                            // Moves the tables into WQC47, swapping to [row, level, zone] order.
                            // File column k+1 becomes row k, and row 6 gets STEMFAC in every slot.
                            ArrayResize.Resize3D(ref WQC47, 7, this.nBenTimes, n);
                            for (int j = 0; j < this.nBenTimes; j++)
                                for (i = 0; i < n; i++)
                                {
                                    this.WQC47[0, j, i] = FPO4Dt[i, j];
                                    this.WQC47[1, j, i] = FNH4t[i, j];
                                    this.WQC47[2, j, i] = FNO3t[i, j];
                                    this.WQC47[3, j, i] = SODt[i, j];
                                    this.WQC47[4, j, i] = SODCDt[i, j];
                                    this.WQC47[5, j, i] = SANDt[i, j];
                                    this.WQC47[6, j, i] = m_WQ.STEMFAC;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        LimitedLogger.Log(Constants.ErrorPrefix + "Failed to read WQBENFLX. " + ex.Message);
                    }
                }
                // The last collected line is the zone count, not header text, so it is removed
                // before the header is stored under the wqbenflx.inp key, whichever file was
                // actually read.
                if (hf.Count > 0)
                {
                    hf.RemoveAt(hf.Count - 1);
                    this.header[benfn] = String.Join(Environment.NewLine, hf.ToArray());
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fnameAndPath, ex, true);
            }
        }

        /// <summary>
        /// Writes WQC47 in the layout Read_WQ_BENFLX expects: the zone count, then for each level a
        /// time line and one line per zone. Only rows 0 to 5 are written.
        /// </summary>
        public void Create_WQ_BENFLX(string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            string fileName = "wqbenflx.inp";
            string filePath = Path.Combine(strPath, fileName);
            if (this.nBenTimes < 1 || this.BenTimes == null || this.WQC47 == null)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "No benthic flux data to write to " + fileName + ".");
                return;
            }
            // Counts are clamped to the smallest of nBenTimes, the BenTimes length and the WQC47
            // dimensions, and of NSMZ and the zone dimension, so no index runs past an array.
            int timeCount = Math.Min(this.nBenTimes, Math.Min(this.BenTimes.Length, this.WQC47.GetLength(1)));
            int zoneCount = Math.Min(m_WQ.NSMZ, this.WQC47.GetLength(2));
            try
            {
                LimitedLogger.Log("Writing " + fileName);
                var format = "C";

                using (var writer = new StreamWriter(filePath))
                {
                    writer.WriteLine("{0} {1} - WQ BENTHIC FLUX, IWQBEN=2 - Version: {2}", format, fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                    writer.WriteLine(format + " Project: " + m_model.ProjectTitle);
                    writer.WriteLine("{0} ** Loop over Time:     BENDAY", format);
                    writer.WriteLine("{0} ** ", format);
                    writer.WriteLine("{0} ** Loop over Zones: Zone , XBFPO4D, XBFNH4, XBFNO3, XBFSAD, XBFCOD, XBFO2", format);

                    //Pre Step 1
                    writer.WriteLine("{0,2:D} ", zoneCount);
                    for (int step = 0; step < timeCount; step++)
                    {
                        //Step 2
                        writer.WriteLine(" {0,11:F3}", BenTimes[step]);

                        //Step 3
                        for (int loc = 0; loc < zoneCount; loc++)
                        {
                            // Zones are numbered from 1, matching the reader's 1-based placement
                            // by zone number.
                            writer.Write(" {0,2:D}", loc + 1);
                            writer.Write(" {0,12:F5}", this.WQC47[0, step, loc]);
                            for (int k = 1; k < 6; k++)
                            {
                                writer.Write(" {0,10:F5}", this.WQC47[k, step, loc]);
                            }
                            writer.WriteLine();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex, true);
            }
        }

        /// <summary>
        /// Reads each cell's mud percent and its mud and sand zone numbers into XBENMUD and
        /// IBENMAP, which must already be allocated for every cell. A missing file leaves both
        /// unchanged. Lines need at least five tokens: I, J, percent, mud zone and sand zone.
        /// </summary>
        public void Read_WQ_BenMap(string strPath, ref string sProb_EFDC)
        {
            int nc = 0;
            string fnameAndPath = Path.Combine(strPath, "wqbenmap.inp");
            try
            {
                if (!File.Exists(fnameAndPath))
                {
                    LimitedLogger.Log("Warning: File " + Path.GetFileName(fnameAndPath) + " does not exist! Resetting Benthic Zones rates to constant.");
                    return;
                }

                LimitedLogger.Log("Reading wqbenmap.inp");
                string value = "";
                string[] values;
                using (StreamReader reader = new StreamReader(new FileStream(fnameAndPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        value = reader.ReadLine().Trim();
                    } while (!reader.EndOfStream && (string.IsNullOrEmpty(value) || Parse.Comments.Contains(value[0])));

                    // At most IC*JC data lines are consumed, one per pass; the first pass uses the
                    // line found by the skip loop.
                    nc = m_model.Grid.IC * m_model.Grid.JC;
                    for (int n = 0; n < nc; n++)
                    {
                        if (reader.EndOfStream) { break; }
                        if (n > 0) { value = reader.ReadLine(); }
                        values = value.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (values.Length > 4)
                        {
                            Cell cell = m_model.Grid.Cell(Parse.ParseInt(values[0]), Parse.ParseInt(values[1]));
                            if (cell != null)
                            {
                                int LID = cell.ID - 1;
                                // A value that fails to parse keeps the current entry. Zone
                                // numbers are not range checked here; GetFluxIC2 corrects
                                // out-of-range ones when it is called.
                                XBENMUD[LID] = Parse.ParseFltSafe(values[2], XBENMUD[LID]);
                                IBENMAP[0][LID] = Parse.ParseInt(values[3], IBENMAP[0][LID]);
                                IBENMAP[1][LID] = Parse.ParseInt(values[4], IBENMAP[1][LID]);
                            }
                            else
                            {
                                // Each line naming an unknown cell appends another warning line,
                                // so several such lines repeat the same text.
                                sProb_EFDC = sProb_EFDC + "WQBENMAP.INP  Warning!  Not all of the active cells assigned mud/sand.\r\n";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fnameAndPath, ex, true);
            }
        }

        /// <summary>
        /// Writes every cell in Grid.Cells, active or not, in the I, J, XMUD, IZMUD, IZSAND order
        /// that Read_WQ_BenMap reads back.
        /// </summary>
        public void Create_WQ_BenMap(string strPath)
        {
            string fnameAndPath = Path.Combine(strPath, "wqbenmap.inp");
            try
            {
                LimitedLogger.Log("Writing wqbenmap.inp");
                using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(fnameAndPath), Path.GetFileName(fnameAndPath).ToLower())))
                {
                    writer.WriteLine("C {0} - MAPPING INFORMATION FOR SPATIALLY-VARYING BENTHIC FLUXES, IWQBEN=2 - Version: {1}", "wqbenmap.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                    writer.WriteLine("C Project: " + m_model.ProjectTitle);
                    writer.WriteLine("C **");
                    writer.WriteLine("C ** I    J    XMUD   IZMUD  IZSAND");
                    foreach (Cell cell in m_model.Grid.Cells)
                    {
                        int LID = cell.ID - 1;
                        writer.WriteLine(" {0,5:D} {1,5:D} {2,8:F2} {3,5:D} {4,5:D}", cell.Col, cell.Row, XBENMUD[LID], IBENMAP[0][LID], IBENMAP[1][LID]);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fnameAndPath, ex, true);
            }
        }

        #region Read/Create wqbed_ici from Benthic exchange module (RST_INP)

        //WQ_BEDICI
        //Read the initial condition file from the organic carbon module

        public void ReadBenthic_POCFromFileIC(string strPath, string fileName, ref float[][] IC)
        {
            // Reads two per-cell values into IC[0] and IC[1] from a table whose rows are L, I, J
            // and then the two values. An empty path or a missing file returns with IC unchanged.
            // Otherwise IC is allocated as 2 by LC when null, and ref hands the new array back to
            // the caller.
            string[] values;
            string value = "";

            int c = 2;
            int I, J, LID;
            int iInd = 0;

            if (string.IsNullOrEmpty(strPath))
                return;

            IODiagnostic.Instance.SetText($"Reading {fileName}", true);

            string fname = Path.Combine(strPath, fileName);
            int L = m_model.Grid.LC;
            if (!File.Exists(fname))
            {
                return;
            }

            StreamReader reader = null;

            try
            {
                reader = new StreamReader(new FileStream(fname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                IC = IC ?? ArrayResize.New<float>(c, L);
                value = null;

                //Find the Start of data table
                try
                {
                    // Skips leading blank and comment lines. iInd counts the lines read, for the
                    // warning message.
                    do
                    {
                        if (!reader.EndOfStream)
                            value = reader.ReadLine().Trim();
                        iInd++;
                    } while (!reader.EndOfStream && (string.IsNullOrEmpty(value) || Parse.Comments.Contains(value[0])));
                }
                catch { }

                if (value != null)
                {
                    values = Regex.Split(value.Trim(), "[\\s,]+");

                    // The first data line must have at least five tokens, or nothing is read at
                    // all.
                    if (values.Length >= 5)
                    {
                        int l;
                        // Reads at most LC lines and stops early once the reader returns null.
                        for (l = 0; l < L && value != null; l++)
                        {
                            LID = l;
                            if (!String.IsNullOrEmpty(value.Trim()))
                            {
                                values = Regex.Split(value.Trim(), "[\\s,]+");
                                if (values.Length >= 5)
                                {
                                    I = Parse.ParseInt(values[1]);
                                    J = Parse.ParseInt(values[2]);
                                    Cell cell = m_model.Grid.Cell(I, J);
                                    if (cell != null)
                                    {
                                        LID = cell.ID - 1;
                                    }

                                    IC[0][LID] = Parse.ParseFltSafe(values[3], IC[0][LID]);
                                    IC[1][LID] = Parse.ParseFltSafe(values[4], IC[1][LID]);
                                }
                            }
                            value = reader.ReadLine();
                            iInd++;
                        }

                        // Warns when the file ended before LC lines were handled.
                        if (reader.EndOfStream && l < L)
                        {
                            LimitedLogger.Log(string.Format("Warning: Not enough data, line {0} while reading {1}!", iInd, fileName));
                        }
                    }
                }
            }
            catch (Exception ex)
            { CommonLib.ShowReadWriteFileError(fileName, ex, true); }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }

        }

        /// <summary>
        /// Writes benthicOrganic.IC for the first LC entries of Grid.Cells as L, I, J, RPOC and
        /// LPOC, the row layout ReadBenthic_POCFromFileIC reads. Each IC row must hold at least LC
        /// values.
        /// </summary>
        public void Create_Benthic_POC(string strPath)
        {
            string fnameAndPath = Path.Combine(strPath, "wqbed_ici.inp");

            try
            {
                var format = "C";
                LimitedLogger.Log("Writing wqbed_ici.inp");
                using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(fnameAndPath), Path.GetFileName(fnameAndPath).ToLower())))
                {
                    writer.WriteLine(format + " {0} - Spatially variable organic cabon in sedimend bed - Version: {1}", "wqbed_ici.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                    writer.WriteLine(format + " Project: " + m_model.ProjectTitle);
                    writer.WriteLine(format + " **");
                    writer.WriteLine(format + " **    L     I     J     RPOC    LPOC");
                    writer.WriteLine(format + " **");
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        Cell cell = m_model.Grid.Cells[i];
                        if (cell != null)
                        {
                            // The value columns are picked by position i in Grid.Cells, while the
                            // reader stores them by cell ID - 1; the two agree when IDs follow
                            // list order.
                            writer.WriteLine(" {0,8:D} {1,5:D} {2,5:D} {3,8:F3} {4,8:F3}", cell.ID, cell.Col, cell.Row, this.benthicOrganic.IC[0][i], this.benthicOrganic.IC[1][i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fnameAndPath, ex, true);
            }
        }
        #endregion	

        /// <summary>
        /// Copies the settings of sd into this instance: arrays go through
        /// DeepCopyByExpressionTrees.DeepClone and scalars are assigned. A null sd leaves
        /// everything unchanged. header, m_model and m_WQ are not copied, so the instance stays
        /// tied to its own model.
        /// </summary>
        public void GetDataFrom(SedimentDiagenesisModule sd)
        {
            if (sd == null) { return; }

            // The flux table, its times and its count are copied together, so nBenTimes stays
            // consistent with BenTimes and WQC47.
            this.nBenTimes = sd.nBenTimes;
            this.BenTimes = DeepCopyByExpressionTrees.DeepClone(sd.BenTimes);
            this.WQC47 = DeepCopyByExpressionTrees.DeepClone(sd.WQC47);
            this.KMDp = sd.KMDp;
            this.KST = sd.KST;
            this.CBSt = sd.CBSt;
            this.GT = sd.GT;
            this.DifT = sd.DifT;
            this.KH2Sd1 = sd.KH2Sd1;
            this.KH2Sp1 = sd.KH2Sp1;
            this.KCH4 = sd.KCH4;
            this.DOcPO4 = sd.DOcPO4;
            this.P2PO4 = sd.P2PO4;

            this.Hsed = DeepCopyByExpressionTrees.DeepClone(sd.Hsed);
            this.W2 = DeepCopyByExpressionTrees.DeepClone(sd.W2);
            this.Dd = DeepCopyByExpressionTrees.DeepClone(sd.Dd);
            this.Dp = DeepCopyByExpressionTrees.DeepClone(sd.Dp);
            this.KNH4 = DeepCopyByExpressionTrees.DeepClone(sd.KNH4);
            this.KNO31 = DeepCopyByExpressionTrees.DeepClone(sd.KNO31);
            this.KNO32 = DeepCopyByExpressionTrees.DeepClone(sd.KNO32);
            this.DP1PO4 = DeepCopyByExpressionTrees.DeepClone(sd.DP1PO4);
            this.SODmult = DeepCopyByExpressionTrees.DeepClone(sd.SODmult);
            this.WQSedZn = DeepCopyByExpressionTrees.DeepClone(sd.WQSedZn);
            this.IBENMAP = DeepCopyByExpressionTrees.DeepClone(sd.IBENMAP);
            this.XBENMUD = DeepCopyByExpressionTrees.DeepClone(sd.XBENMUD);

            this.CPON1 = sd.CPON1;
            this.CPON2 = sd.CPON2;
            this.CPON3 = sd.CPON3;
            this.CPOP1 = sd.CPOP1;
            this.CPOP2 = sd.CPOP2;
            this.CPOP3 = sd.CPOP3;
            this.CPOC1 = sd.CPOC1;
            this.CPOC2 = sd.CPOC2;
            this.CPOC3 = sd.CPOC3;
            this.C1NH4 = sd.C1NH4;
            this.C2NH4 = sd.C2NH4;
            this.C2NO3 = sd.C2NO3;
            this.C2PO4 = sd.C2PO4;
            this.C2H2S = sd.C2H2S;
            this.CPSi = sd.CPSi;
            this.C2Si = sd.C2Si;
            // SD is copied alongside its constant seeds, so Init_SD_FromConstants isn't needed
            // after the copy.
            this.SD = DeepCopyByExpressionTrees.DeepClone(sd.SD);

            this.O2BSc = sd.O2BSc;
            this.TDMBS = sd.TDMBS;
            this.TCMBS = sd.TCMBS;
            this.KPON1 = sd.KPON1;
            this.KPON2 = sd.KPON2;
            this.KPON3 = sd.KPON3;
            this.KPOP1 = sd.KPOP1;
            this.KPOP2 = sd.KPOP2;
            this.KPOP3 = sd.KPOP3;
            this.KPOC1 = sd.KPOC1;
            this.KPOC2 = sd.KPOC2;
            this.KPOC3 = sd.KPOC3;
            this.ThKN1 = sd.ThKN1;
            this.ThKN2 = sd.ThKN2;
            this.ThKN3 = sd.ThKN3;
            this.ThKP1 = sd.ThKP1;
            this.ThKP2 = sd.ThKP2;
            this.ThKP3 = sd.ThKP3;
            this.ThKC1 = sd.ThKC1;
            this.ThKC2 = sd.ThKC2;
            this.ThKC3 = sd.ThKC3;
            this.FNRP1 = DeepCopyByExpressionTrees.DeepClone(sd.FNRP1);
            this.FNRP2 = DeepCopyByExpressionTrees.DeepClone(sd.FNRP2);
            this.FNRP3 = DeepCopyByExpressionTrees.DeepClone(sd.FNRP3);
            this.FPRP1 = DeepCopyByExpressionTrees.DeepClone(sd.FPRP1);
            this.FPRP2 = DeepCopyByExpressionTrees.DeepClone(sd.FPRP2);
            this.FPRP3 = DeepCopyByExpressionTrees.DeepClone(sd.FPRP3);
            this.FCRP1 = DeepCopyByExpressionTrees.DeepClone(sd.FCRP1);
            this.FCRP2 = DeepCopyByExpressionTrees.DeepClone(sd.FCRP2);
            this.FCRP3 = DeepCopyByExpressionTrees.DeepClone(sd.FCRP3);

            this.iSMZ = sd.iSMZ;
            this.iICI = sd.iICI;
            this.iRST = sd.iRST;
            this.iHyst = sd.iHyst;
            this.iZB = sd.iZB;
            this.ISMTS = sd.ISMTS;
            this.TSMTSB = sd.TSMTSB;
            this.TSMTSE = sd.TSMTSE;
            this.SMTSDT = sd.SMTSDT;
            this.ISSDBIN = sd.ISSDBIN;
            this.ISMTSI = DeepCopyByExpressionTrees.DeepClone(sd.ISMTSI);
            this.ISMTSJ = DeepCopyByExpressionTrees.DeepClone(sd.ISMTSJ);
            this.ICSMTS = DeepCopyByExpressionTrees.DeepClone(sd.ICSMTS);

            this.FNBc1 = sd.FNBc1;
            this.FNBc2 = sd.FNBc2;
            this.FNBc3 = sd.FNBc3;
            this.FNBd1 = sd.FNBd1;
            this.FNBd2 = sd.FNBd2;
            this.FNBd3 = sd.FNBd3;
            this.FNBg1 = sd.FNBg1;
            this.FNBg2 = sd.FNBg2;
            this.FNBg3 = sd.FNBg3;
            this.FPBc1 = sd.FPBc1;
            this.FPBc2 = sd.FPBc2;
            this.FPBc3 = sd.FPBc3;
            this.FPBd1 = sd.FPBd1;
            this.FPBd2 = sd.FPBd2;
            this.FPBd3 = sd.FPBd3;
            this.FPBg1 = sd.FPBg1;
            this.FPBg2 = sd.FPBg2;
            this.FPBg3 = sd.FPBg3;
            this.FCBc1 = sd.FCBc1;
            this.FCBc2 = sd.FCBc2;
            this.FCBc3 = sd.FCBc3;
            this.FCBd1 = sd.FCBd1;
            this.FCBd2 = sd.FCBd2;
            this.FCBd3 = sd.FCBd3;
            this.FCBg1 = sd.FCBg1;
            this.FCBg2 = sd.FCBg2;
            this.FCBg3 = sd.FCBg3;

            this.rM1 = sd.rM1;
            this.rM2 = sd.rM2;
            this.ThDd = sd.ThDd;
            this.ThDp = sd.ThDp;
            this.GPOCr = sd.GPOCr;
            this.DpMIN = sd.DpMIN;
            this.RBIBT = sd.RBIBT;
            this.P1NH4 = sd.P1NH4;
            this.P2NH4 = sd.P2NH4;
            this.KMNH4 = sd.KMNH4;
            this.KMNH4O2 = sd.KMNH4O2;
            this.ThNH4 = sd.ThNH4;
            this.ThNO3 = sd.ThNO3;
            this.P1H2S = sd.P1H2S;
            this.P2H2S = sd.P2H2S;
            this.ThH2S = sd.ThH2S;
            this.KMH2S = sd.KMH2S;
            this.ThCH4 = sd.ThCH4;
            this.cSHSCH = sd.cSHSCH;
            this.aO2C = sd.aO2C;
            this.aO2NO3 = sd.aO2NO3;
            this.aO2NH4 = sd.aO2NH4;
            this.KSi = sd.KSi;
            this.ThSi = sd.ThSi;
            this.KMPSi = sd.KMPSi;
            this.SiSat = sd.SiSat;
            this.P2Si = sd.P2Si;
            this.DP1Si = sd.DP1Si;
            this.DOcSi = sd.DOcSi;
            this.DetFPSi = sd.DetFPSi;
            this.IZ = DeepCopyByExpressionTrees.DeepClone(sd.IZ);

            // Clone is called on sd.benthicOrganic, so that member must not be null. The result is
            // cast back and replaces this instance's benthicOrganic.
            this.benthicOrganic = (BenthicOrganic)sd.benthicOrganic.Clone();
        }
    }
}
