/*
 * Keeps sediment diagenesis and benthic flux settings for one water quality module and moves them
 * between the model's text input files and its fields. Per-cell state lives in SD, indexed by slot
 * and by cell ID minus one. Per-zone parameters live in parallel arrays sized by ResizeNSMZArrays,
 * and time-varying fluxes live in WQC47 with their times in BenTimes. Readers fill these fields,
 * writers emit the same column layouts, and GetFlux serves flux values per cell according to the
 * module's IWQBEN. SD must exist before Init_SD_FromConstants does anything, and WQC47 must be
 * filled before flux queries.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static EVRALIX.EFDC.Constants.Enums;
using static EVRALIX.EFDC.Postprocess.TabularData;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC { 
    /// <summary>
    /// Holds the WaterQualityModule passed to the constructor and that module's Model. Every method
    /// that reads the grid, the run timing or NSMZ goes through these references, so those methods
    /// need a non-null module.
    /// </summary>
    public class SedimentDiagenesisModule
    {
        // Load SMZ lines from wqsdmap.inp and wqbenmap.inp files
        public int iSMZ = 1; // IWQBEN = 1
        public int iICI = 1; // IWQBEN = 1

        public int iHyst = 0; // IWQBEN=2
        public int iZB = 0; // IWQBEN=2

        /// <summary>
        /// ResizeISMTSArrays sizes ISMTSI, ISMTSJ and the rows of ICSMTS to one count it is given.
        /// The scalars from ISMTS to ISSDBIN are only held here and carried over by GetDataFrom.
        /// </summary>
        public int ISMTS = 1;
        public float TSMTSB;
        public float TSMTSE;
        public float SMTSDT = 24.0f;
        public int[] ISMTSI;
        public int[] ISMTSJ;
        public int[,] ICSMTS; //  (ISMTS, NTSSMV);
        public int ISSDBIN = -12;

        public float DifT = 0.00000009f; // Sediment-water interface and sediment diffusion coefficient for temperature.

        /* WQ3DMUD.INP **/
        public float FNBc1 = 0.65f; // EEM SECTION IV, MUD FRACTION
        /// <summary>
        /// CheckFractions flags any of the nine FNB, FPB and FCB triples whose sum falls outside
        /// 0.9999 to 1.0001. The defaults pass, for example 0.65 + 0.25 + 0.1 = 1.0 and 0.65 + 0.2
        /// + 0.15 = 1.0. The three FPB triples are checked only when the module's IWQTS is at least
        /// 1.
        /// </summary>
        public float FNBc2 = 0.25f;
        public float FNBc3 = 0.1f; // fraction of carbon pool 3 fluxing positively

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
        public float FCBc3 = 0.15f; // fraction of carbon fluxing positively

        public float FCBd1 = 0.65f;
        public float FCBd2 = 0.2f;
        public float FCBd3 = 0.15f;

        public float FCBg1 = 0.65f;
        public float FCBg2 = 0.2f;
        public float FCBg3 = 0.15f;

        /* WQ3DSD.INP **/ // encompasses variables in cards C05, C06, C07, C08, C15, C16, C17, C18, C19, C20
        public float KPON1 = 0.012f;
        public float KPON2 = 0.0012f; // Decay rate associated with RPON1/KLC1/SD0 and RPON2/KLC2/SD1.
        /// <summary>
        /// The third-class rates KPON3, KPOP3 and KPOC3 have no initializer and so start at 0,
        /// while their temperature factors ThKN3, ThKP3 and ThKC3 default to 1.
        /// </summary>
        public float KPON3;
        public float KPOP1 = 0.009f;
        public float KPOP2 = 0.0012f;
        public float KPOP3;
        public float KPOC1 = 0.035f;
        public float KPOC2 = 0.0018f;
        public float KPOC3;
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

        /// <summary>
        /// These initial values default to 0. Init_SD_FromConstants copies each into SD for every
        /// cell: CPON1 to CPOC3 into slots 0 to 8; C1NH4, C2NH4, C2NO3, C2PO4 and C2H2S into 18,
        /// 19, 21, 23 and 25; C2Si into 27; CPSi into 28; and CBSt and GT into 29 and 30.
        /// </summary>
        public float  CPON1 ;
        public float  CPON2 ;
        public float  CPON3 ;
        public float  CPOP1 ;
        public float  CPOP2 ;
        public float  CPOP3 ;
        public float  CPOC1 ;
        public float  CPOC2 ;
        public float  CPOC3 ;
        public float  C1NH4 ;
        public float  C2NH4 ;
        public float  C2NO3 ;
        public float  C2PO4 ;
        public float  C2H2S ;
        public float  CPSi  ;
        public float  C2Si ;

//=====================WQ3DSD.INP card C30 Benthic parameters, varying spatially.=========================
        public int[] IZ;
        /// <summary>
        /// The arrays from Hsed to FCRP3 hold one entry per sediment zone. ResizeNSMZArrays sizes
        /// them together and seeds new entries, reading the length of IZ as the current zone count,
        /// so IZ must be resized along with the rest. CheckFractions reads the FNRP, FPRP and FCRP
        /// triples for zones 0 to NSMZ − 1, so they need at least NSMZ entries.
        /// </summary>
        public float[] Hsed; // Benthic boundary layer thickness in model layers above sediment (> 0), m
        public float[] W2;
        public float[] Dd;
        public float[] Dp;
        public float[] KNH4;
        public float[] KNO31;
        public float[] KNO32;
        public float[] DP1PO4;
        public float[] SODmult;
        public float[] FNRP1;
        public float[] FNRP2;
        public float[] FNRP3;
        public float[] FPRP1;
        public float[] FPRP2;
        public float[] FPRP3;
        public float[] FCRP1;
        public float[] FCRP2;
        public float[] FCRP3;

//===============================================

        public float[][][] SD;
        /// <summary>
        /// SD is indexed [slot][cell ID − 1][0]; Init_WCArrays and Read_WQ_DiagenICI build it as 39
        /// slots of LC one-element arrays. WQSedZn holds one sediment zone number per cell.
        /// Init_WCArrays sizes it to LC, while Read_WQ_DiagenZones rebuilds it with IC × JC entries
        /// that all start at 1.
        /// </summary>
        public int[] WQSedZn;
        /// <summary>
        /// Indexed [flux kind, time index, zone index]. Kinds 0 to 5 are PO4, NH4, NO3, SAD, COD
        /// and SOD, the order in which UseConstantBenthicFluxes fills them from the module's card
        /// C47 values, and kind 6 holds the module's STEMFAC. GetFluxIC0 reads only time 0 and zone
        /// 0. GetFluxIC2 reads the time index chosen from BenTimes and the zones taken from
        /// IBENMAP.
        /// </summary>
        public float[,,] WQC47;
        /// <summary>
        /// nBenTimes is the number of usable entries in BenTimes and the second dimension of WQC47.
        /// Create_WQ_BENFLX still clamps to the smallest of the three in case they differ.
        /// </summary>
        public int nBenTimes;
        public double[] BenTimes;
        /// <summary>
        /// IBENMAP[0] and IBENMAP[1] give each cell, by ID − 1, a mud zone and a sand zone as
        /// 1-based numbers. XBENMUD gives its mud share in percent. GetFluxIC2 blends the two
        /// zones' WQC47 values with weight XBENMUD / 100 on the mud zone.
        /// </summary>
        public int[][] IBENMAP;
        public float[] XBENMUD;

        /// <summary>
        /// KMDp through GT are single values shared by all cells and zones. Apart from CBSt and GT,
        /// which Init_SD_FromConstants writes into SD slots 29 and 30, these are only held here and
        /// carried over by GetDataFrom.
        /// </summary>
        public float KMDp = 4.0f;
        public float KST = 0.01f;
        public float DpMIN = 0.000006f; // min porosity value, "0.7/103 to 0.000006
        
        public float RBIBT = 0;
        public float O2BSc = 2.0f; // SODcmin, Minimum oxygen concentration needed to support SOD

        public float P1NH4 = 1f;
        public float P2NH4 = 1f; // NH4 Benthic Flux fraction reduction
        public float KMNH4 = 0.728f;
        public float KMNH4O2 = 0.37f;
        public float ThNH4 = 1.125f;
        public float ThNO3 = 1.08f;

        public float TDMBS = 2.0f;
        public float TCMBS = 2.0f;

        public float P2PO4 = 20.0f;
        public float DOcPO4 = 2.0f;

        public float P1H2S = 10;
        public float P2H2S = 100;
        public float KH2Sd1 = 0.2f;
        public float KH2Sp1 = 0.4f;
        public float ThH2S = 1.17f;
        public float KMH2S = 4;

        public float KCH4 = 0.35f;
        public float ThCH4 = 1.035f;
        public float cSHSCH = 1;

        public float aO2C = 2.667f;
        public float aO2NO3 = 2.857f;
        public float aO2NH4 = 4.571f;

        public float KSi = 0.5f; 
        public float ThSi = 1.1f; 
        public float KMPSi = 50000;
        public float SiSat = 40.0f;
        public float P2Si = 100.0f;
        public float DP1Si = 10.0f; 
        public float DOcSi = 1.0f; 
        public float DetFPSi = 0.1f;

        public float CBSt = 1.0f;
        public float GT = 20.0f;

        /// <summary>
        /// Keyed by file name; only wqbenflx.inp is registered. Read_WQ_BENFLX stores that file's
        /// leading comment lines here, and Create_WQ_BENFLX reproduces them in the EEMS85 layout.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();
        private Model m_model;
	    private WaterQualityModule m_WQ;

        /// <summary>
        /// wq may be null, which leaves m_model null as well. InitializeHeaderArray puts the
        /// wqbenflx.inp key in place, and Create_WQ_BENFLX indexes that key directly.
        /// </summary>
        public SedimentDiagenesisModule(WaterQualityModule wq)
        {
            m_model = wq?.Model;
            m_WQ = wq;
            InitializeHeaderArray();
        }

        /// <summary>
        /// Sizes ISMTSI and ISMTSJ to ismts entries and ICSMTS to ismts rows by ntssmv columns
        /// through ArrayResize.
        /// </summary>
        public void ResizeISMTSArrays(int ismts, int ntssmv)
        {
            ArrayResize.Resize1D(ref ISMTSI, ismts);
            ArrayResize.Resize1D(ref ISMTSJ, ismts);
            ArrayResize.Resize2D(ref ICSMTS, ismts, ntssmv);
        }

        /// <summary>
        /// Brings every per-zone array to nsmzNew entries when that differs from the current length
        /// of IZ, and does nothing otherwise. Only indices from the old count upward receive
        /// defaults. Growing from 1 to 3 zones seeds indices 1 and 2 and leaves zone index 0 as it
        /// was, and shrinking runs no default loop.
        /// </summary>
        public void ResizeNSMZArrays(int nsmzNew)
        {
            // A null IZ counts as zero zones, so the first call seeds every index from 0 to
            // nsmzNew − 1.
            var nsmzOld = IZ == null ? 0 : IZ.Length;
            if (nsmzOld != nsmzNew)
            {
                // size up new array length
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

                // WQC47 gets 7 flux kinds, nsmzNew zones and at least 2 time slots. Two slots is
                // the same count UseConstantBenthicFluxes uses for its begin and end times.
                if (nBenTimes < 2) { ArrayResize.Resize3D(ref WQC47, 7, 2, nsmzNew); }
                else { ArrayResize.Resize3D(ref WQC47, 7, nBenTimes, nsmzNew); }

                // set default values
                for (var n = nsmzOld; n < nsmzNew; n++)
                {
                    // A fraction triple is seeded only when its three entries add to 0, which
                    // keeps any values already at these indices. The defaults add to 1, for
                    // instance 0.1 + 0.8 + 0.1, so CheckFractions accepts them.
                    if (FNRP1 != null && FNRP1[n] + FNRP2[n] + FNRP3[n] == 0)
                    {
                        FNRP1[n] = 0.1f; FNRP2[n] = 0.8f; FNRP3[n] = 0.1f;
                    }
                    if (FPRP1 != null && FPRP1[n] + FPRP2[n] + FPRP3[n] == 0)
                    {
                        FPRP1[n] = 0.1f; FPRP2[n] = 0.7f; FPRP3[n] = 0.2f;
                    }
                    if (FCRP1 != null && FCRP1[n] + FCRP2[n] + FCRP3[n] == 0)
                    {
                        FCRP1[n] = 0.1f; FCRP2[n] = 0.8f; FCRP3[n] = 0.1f;
                    }

                    // Unlike the fraction triples, these per-zone scalars are overwritten
                    // unconditionally at every new index.
                    if (IZ != null)   { IZ[n] = 1; }
                    if (Hsed != null) { Hsed[n] = 0.1f; }
                    if (W2 != null)   { W2[n] = 0.25f; }
                    if (Dd != null)   { Dd[n] = 0.0025f; }
                    if (Dp != null)   { Dp[n] = 0.00006f; }

                    if (KNH4 != null)   { KNH4[n] = 0.131f; }
                    if (KNO31 != null){ KNO31[n] = 0.1f; }
                    if (KNO32 != null){ KNO32[n] = 0.25f; }
                    if (DP1PO4 != null){ DP1PO4[n] = 20f; }
                    if (SODmult != null){ SODmult[n] = 2f; }
                }
            }
        }

        /// <summary>
        /// Empties the header cache and registers wqbenflx.inp with an empty header. Read_WQ_BENFLX
        /// later replaces that value, and Create_WQ_BENFLX looks the key up without checking for
        /// it.
        /// </summary>
        public void InitializeHeaderArray()
        {
            header.Clear();
            header.Add("wqbenflx.inp", "");
        }
        /// <summary>
        /// Runs only with water quality switched on. Each per-cell array is passed to the grid's
        /// UpdateCellArray with a zero fill value, and it is reached through m_model.WQModule.SD
        /// rather than through this object.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            if (m_model.IsWaterQualityOn)
            {
                m_model.Grid.UpdateCellArray(ref m_model.WQModule.SD.SD, 0f);
                m_model.Grid.UpdateCellArray(ref m_model.WQModule.SD.IBENMAP, 0);
                m_model.Grid.UpdateCellArray(ref m_model.WQModule.SD.XBENMUD, (float)0.0);
                m_model.Grid.UpdateCellArray(ref m_model.WQModule.SD.WQSedZn, 0);
            }
        }
        // Init_WCArrays
        public void Init_WCArrays() 
        {
            // Prepares the per-cell arrays for LC cells. SD becomes 39 slots of one-element
            // arrays, all zero, and WQSedZn puts every cell in zone 1. Init_SD_FromConstants
            // depends on this, since it returns without effect while SD is null.
            int l;
            int k = m_model.Grid.KC; // Number of cell layers
            // Array.Resize keeps the existing XBENMUD entries up to LC and adds zeros beyond them,
            // whereas WQSedZn and SD are built anew and lose their earlier contents.
            Array.Resize(ref this.XBENMUD, m_model.Grid.LC);
            this.WQSedZn = new int[m_model.Grid.LC];
            this.SD = new float[39][][];

            for (l = 0; l < 39; l++)
            {
                this.SD[l] = new float[m_model.Grid.LC][];
                for (int i = 0; i < m_model.Grid.LC; i++)
                    this.SD[l][i] = new float[1];
            }

            for (l = 0; l < m_model.Grid.LC; l++)
                this.WQSedZn[l] = 1;
        }

        /// <summary>
        /// Writes the scalar initial values into SD for cells 0 to LC − 1, the same value in every
        /// cell. Slots not listed here (9 to 17, 20, 22, 24, 26 and 31 to 38) keep what they held.
        /// </summary>
        public void Init_SD_FromConstants()
        {
            if (this.SD == null)
                return;
            for (int j = 0; j < m_model.Grid.LC; j++)
            {
                this.SD[0][j][0] = this.CPON1;
                this.SD[1][j][0] = this.CPON2;
                this.SD[2][j][0] = this.CPON3;
                this.SD[3][j][0] = this.CPOP1;
                this.SD[4][j][0] = this.CPOP2;
                this.SD[5][j][0] = this.CPOP3;
                this.SD[6][j][0] = this.CPOC1;
                this.SD[7][j][0] = this.CPOC2;
                this.SD[8][j][0] = this.CPOC3;
                this.SD[18][j][0] = this.C1NH4;
                this.SD[19][j][0] = this.C2NH4;
                this.SD[21][j][0] = this.C2NO3;
                this.SD[23][j][0] = this.C2PO4;
                this.SD[25][j][0] = this.C2H2S;
                this.SD[27][j][0] = this.C2Si;
                this.SD[28][j][0] = this.CPSi;
                this.SD[29][j][0] = this.CBSt;
                this.SD[30][j][0] = this.GT;
            }
        }
        /// <summary>
        /// Loads per-cell sediment initial conditions into SD in one of two layouts, chosen by the
        /// iICI argument: 1 for rows of I, J and 18 values, 2 for restart rows keyed by a cell
        /// number. Each value is parsed with the slot's current content as fallback, so SD should
        /// already hold defaults, for example from Init_SD_FromConstants. Exceptions are caught and
        /// reported on the console, and the reader is closed in finally.
        /// </summary>
        public void Read_WQ_DiagenICI(string fileName, int iICI) 
        {
            long k;
            long p = 0L; // We cannot optionally avoid reading the whole file segments if IWQBEN=2 or 0...
            int i, d, l, h; 

            string file = Path.GetFileName(fileName);
            StreamReader streamReader = null;
            try
            {
                // An iICI outside 1 to 2 turns into 0 here. The loop below then reads lines but
                // assigns nothing, and the count check at the end reports cells without initial
                // conditions.
                if (!File.Exists(fileName) || iICI < 1 || iICI > 2)
                {
                    Console.WriteLine($"Warning: File {file} does not exist. Setting Sediment Diagensis IC's to spatially constant.");
                    iICI = 0;
                }
                if (iICI == 1)
                    Console.WriteLine("Reading wqsdici.inp");
                else if (iICI == 2)
                    Console.WriteLine("Reading wqsdrst.inp");

                // Builds SD in the same 39 × LC × 1 shape as Init_WCArrays when it is still null,
                // so the assignments below have a target.
                if (this.SD == null)
                {
                    this.SD = new float[39][][];
                    for (int j = 0; j < 39; j++)
                    {
                        this.SD[j] = new float[m_model.Grid.LC][];
                        for (int m = 0; m < m_model.Grid.LC; m++)
                            this.SD[j][m] = new float[1];
                    }
                }
                string str = "";
                streamReader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

                // Skip comments
                do
                {
                    // Leaves str holding the first line that is neither blank nor starting with a
                    // character from Utilities.Comments. That line is the first data row and is
                    // parsed by the loop below before the next ReadLine.
                    str = streamReader.ReadLine().Trim();
                }
                while (!streamReader.EndOfStream && (string.IsNullOrEmpty(str) || Utilities.Comments.Contains(str[0])));

                // Read in Values
                for (int n = 0; n < m_model.Grid.Cells.Count; n++)
                {
                    // Parsing runs one line behind reading: str holds the row for this pass. Once
                    // the reader is past the end, str is null and the remaining passes skip their
                    // body. The loop makes at most one pass per grid cell.
                    if (str != null) { 
                        var vals = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                        // A first field that is not an integer marks a leftover header line, so
                        // the following line is read and parsed in its place.
                        if (!int.TryParse(vals[0], out h))
                        {
                            str = streamReader.ReadLine();
                            if (str != null)
                                vals = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        }

                        // Reads ahead the row for the next pass before this pass uses vals.
                        str = streamReader.ReadLine();

                        if (vals[0] == "")
                            break;
                    
                        if (iICI == 1)
                        {
                            // Rows with fewer than 20 fields are ignored. Field 0 is I, field 1 is
                            // J, and fields 2 to 19 hold the 18 values in the column order written
                            // by Create_WQ_DiagenICI.
                            if (vals.Length >= 20)
                            {
                                i = Utilities.ParseInt(vals[0], 0);
                                d = Utilities.ParseInt(vals[1], 0);
                                // Rows that name no grid cell are skipped and do not add to p, the
                                // count compared with the number of cells at the end.
                                Cell cell = m_model.Grid.Cell(i, d);
                                if (cell != null && iICI == 1)
                                {
                                    p++;
                                    l = cell.ID;
                                    for (k = 0L; k < 9L; k++)
                                    {
                                        // Fields 2 to 10 fill slots 0 to 8, with field 2 going
                                        // into slot 0 and field 10 into slot 8. The slot's current
                                        // value is passed to ParseFltSafe as its fallback.
                                        this.SD[k][l - 1][0] = Utilities.ParseFltSafe(vals[k + 2], this.SD[k][l - 1][0]);
                                    }
                                    this.SD[18][l - 1][0] = Utilities.ParseFltSafe(vals[11], this.SD[18][l - 1][0]);
                                    this.SD[19][l - 1][0] = Utilities.ParseFltSafe(vals[12], this.SD[19][l - 1][0]);
                                    this.SD[21][l - 1][0] = Utilities.ParseFltSafe(vals[13], this.SD[21][l - 1][0]);
                                    this.SD[23][l - 1][0] = Utilities.ParseFltSafe(vals[14], this.SD[23][l - 1][0]);
                                    this.SD[25][l - 1][0] = Utilities.ParseFltSafe(vals[15], this.SD[25][l - 1][0]);
                                    // Fields 16 and 17 go to slots 28 and 27, matching the
                                    // GPSI-then-G2SI header order. Init_SD_FromConstants fills
                                    // slot 28 from CPSi and slot 27 from C2Si.
                                    this.SD[28][l - 1][0] = Utilities.ParseFltSafe(vals[16], this.SD[28][l - 1][0]);
                                    this.SD[27][l - 1][0] = Utilities.ParseFltSafe(vals[17], this.SD[27][l - 1][0]);
                                    this.SD[29][l - 1][0] = Utilities.ParseFltSafe(vals[18], this.SD[29][l - 1][0]);
                                    this.SD[30][l - 1][0] = Utilities.ParseFltSafe(vals[19], this.SD[30][l - 1][0]);
                                }
                            }        
                        }
                        else if(iICI == 2)
                        {
                            // Restart rows have no J column, so each value sits one field to the
                            // left of the wqsdici.inp layout: fields 1 to 9 for slots 0 to 8, and
                            // fields 10 to 18 for the rest in the same slot order. Every restart
                            // row counts toward p without a cell lookup.
                            p++;
                            int index = Utilities.ParseInt(vals[0], 0) - 1;
                            for (k = 0L; k < 9L; k++)
                            {
                                this.SD[k][index - 1][0] = Utilities.ParseFltSafe(vals[k + 1], this.SD[k][index - 1][0]);
                            }
                            this.SD[18][index - 1][0] = Utilities.ParseFltSafe(vals[10], this.SD[18][index - 1][0]);
                            this.SD[19][index - 1][0] = Utilities.ParseFltSafe(vals[11], this.SD[19][index - 1][0]);
                            this.SD[21][index - 1][0] = Utilities.ParseFltSafe(vals[12], this.SD[21][index - 1][0]);
                            this.SD[23][index - 1][0] = Utilities.ParseFltSafe(vals[13], this.SD[23][index - 1][0]);
                            this.SD[25][index - 1][0] = Utilities.ParseFltSafe(vals[14], this.SD[25][index - 1][0]);
                            this.SD[28][index - 1][0] = Utilities.ParseFltSafe(vals[15], this.SD[28][index - 1][0]);
                            this.SD[27][index - 1][0] = Utilities.ParseFltSafe(vals[16], this.SD[27][index - 1][0]);
                            this.SD[29][index - 1][0] = Utilities.ParseFltSafe(vals[17], this.SD[29][index - 1][0]);
                            this.SD[30][index - 1][0] = Utilities.ParseFltSafe(vals[18], this.SD[30][index - 1][0]);
                        }
                    }
                }

                // p counts the rows assigned. A total different from the grid's cell count,
                // whether higher or lower, produces only a console warning.
                if (p != m_model.Grid.Cells.Count)
                    Console.WriteLine("Warning: File " + file + "!  Not all of the cells have IC's assigned!");
            }
            catch (Exception ex) { Console.WriteLine($"{Constants.ErrorPrefix}Failed to read {file}. {ex.Message}"); }
            finally
            {
                // Closing in finally releases the file whether parsing finished, stopped early or
                // threw.
                if (streamReader != null)
                    streamReader.Close();
            }
        }
        /// <summary>
        /// Writes SD back out in the layout selected by the iICI field: wqsdici.inp for 1 and
        /// wqsdrst.inp for 2. The EEMS85 format changes only the header lines. Nothing is written
        /// while SD is null, any other iICI value creates no file, and file names are lowered
        /// before use.
        /// </summary>
        public void Create_WQ_DiagenICI(string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            if (this.SD == null)
            {
                return;
            }
            string path = Path.Combine(strPath, "wqsdici.inp");
            string str = "";
            int i = 0;
            StreamWriter streamWriter = null;
            try
            {
                if (this.iICI == 1)
                {
                    Console.WriteLine("Writing wqsdici.inp");
                    path = Path.Combine(strPath, "wqsdici.inp".ToLower());
                    streamWriter = new StreamWriter(path.ToLower());
                    // HEADER
                    if (fileFormat == InputFormat.EEMS85)
                    {
                        streamWriter.WriteLine($"C ** Sediment Diagenesis Initial Conditions File, {m_model.ProjectTitle}");
                        streamWriter.WriteLine("C ** ");
                        streamWriter.WriteLine("C ** ");
                        streamWriter.WriteLine("C ** ");
                    }
                    else
                    {
                        streamWriter.WriteLine("C {0} - SEDIMENT DIAGENSIS INITIAL CONDITIONS FILE - Version: {1}", "wqsdici.inp", EFDC_Data.Version);
                        streamWriter.WriteLine($"C Project: " + m_model.ProjectTitle);
                        streamWriter.WriteLine("C ");
                        streamWriter.WriteLine("C ");
                    }
                    streamWriter.WriteLine("C ** {0,5}{1,6}{2,13}{3,13}{4,13}{5,13}{6,13}{7,13}{8,13}{9,13}{10,13}{11,13}{12,13}{13,13}{14,13}{15,13}{16,13}{17,13}{18,13}{19,13}",
                    "I", "J", "GPON1", "GPON2", "GPON3", "GPOP1", "GPOP2", "GPOP3", "GPOC1", "GPOC2",
                    "GPOC3", "G1NH4", "G2NH4", "G2NO3", "G2PO4", "G2H2S", "GPSI", "G2SI", "GBST", "GT");
                    // Grid rows form the outer loop and columns the inner, so cells come out row
                    // by row. Inactive cells, and positions where Grid.Cell returns null, are left
                    // out of wqsdici.inp.
                    for (int j = 0; j < m_model.Grid.JC; j++)
                    {
                        for (int k = 0; k < m_model.Grid.IC; k++)
                        {
                            
                            var cell = m_model.Grid.Cell(k, j);
                            if (cell != null && cell.IsActive)
                            {
                                streamWriter.Write(" {0,5:D} {1,5:D}", k, j);
                                i = cell.ID;
                                // Writes slots 0 to 8 first, then 18, 19, 21, 23, 25, 28, 27, 29
                                // and 30, each with four decimals. Read_WQ_DiagenICI maps fields
                                // back to slots in this order.
                                for (var l = 0; l < 9; l++)
                                    streamWriter.Write(" {0,12:F4}", this.SD[l][i - 1][0]);
                                streamWriter.Write(" {0,12:F4}", this.SD[18][i - 1][0]);
                                streamWriter.Write(" {0,12:F4}", this.SD[19][i - 1][0]);
                                streamWriter.Write(" {0,12:F4}", this.SD[21][i - 1][0]);
                                streamWriter.Write(" {0,12:F4}", this.SD[23][i - 1][0]);
                                streamWriter.Write(" {0,12:F4}", this.SD[25][i - 1][0]);
                                streamWriter.Write(" {0,12:F4}", this.SD[28][i - 1][0]);
                                streamWriter.Write(" {0,12:F4}", this.SD[27][i - 1][0]);
                                streamWriter.Write(" {0,12:F4}", this.SD[29][i - 1][0]);
                                streamWriter.WriteLine(" {0,12:F4}", this.SD[30][i - 1][0]);
                            }
                        }
                    }
                    // Closing line of the wqsdici.inp layout, written after every cell row.
                    streamWriter.WriteLine("      0 END");
                }
                else if (this.iICI == 2)
                {
                    // The restart layout writes one row for each entry in Grid.Cells, active or
                    // not. Values use 11-character fields under a header whose first column is L.
                    Console.WriteLine(""
                    + "Writing wqsdrst.inp");
                    path = Path.Combine(strPath, "wqsdrst.inp");
                    streamWriter = new StreamWriter(path.ToLower());
                    if (fileFormat == InputFormat.EEMS85)
                    {
                        streamWriter.WriteLine("CC  SM RESTART FILE TIME =   0 ");
                        streamWriter.WriteLine("CC {0,5}{1,12}{2,12}{3,12}{4,12}{5,12}{6,12}{7,12}{8,12}{9,12}{10,12}{11,12}{12,12}{13,12}{14,12}{15,12}{16,12}{17,12}{18,12}",
                            "L", "GPON1", "GPON2", "GPON3", "GPOP1", "GPOP2", "GPOP3", "GPOC1", "GPOC2", "GPOC3",
                            "1NH4", "G2NH4", "G2NO3", "G2PO4", "G2H2S", "GPSI", "G2SI", "GBST", "GT");
                    }
                    else
                    {
                        streamWriter.WriteLine("C {0} - WQ SM RESTART FILE, TIME = 0 - Version: {1}", "wqsdrst.inp", EFDC_Data.Version);
                        streamWriter.WriteLine("C{0,5}{1,13}{2,13}{3,13}{4,13}{5,13}{6,13}{7,13}{8,13}{9,13}{10,13}{11,13}{12,13}{13,13}{14,13}{15,13}{16,13}{17,13}{18,13}",
                            "L", "GPON1", "GPON2", "GPON3", "GPOP1", "GPOP2", "GPOP3", "GPOC1", "GPOC2", "GPOC3",
                            "1NH4", "G2NH4", "G2NO3", "G2PO4", "G2H2S", "GPSI", "G2SI", "GBST", "GT");
                    }

                    foreach(Cell cell in m_model.Grid.Cells) {
                        if (cell != null)
                        {
                            i = cell.ID;
                            streamWriter.Write("{0,5}", i + 1);
                            for (int n = 0; n < 9; n++)
                                streamWriter.Write(" {0,11:F4}", this.SD[n][i - 1][0]);
                            streamWriter.Write(" {0,11:F4}", this.SD[18][i - 1][0]);
                            streamWriter.Write(" {0,11:F4}", this.SD[19][i - 1][0]);
                            streamWriter.Write(" {0,11:F4}", this.SD[21][i - 1][0]);
                            streamWriter.Write(" {0,11:F4}", this.SD[23][i - 1][0]);
                            streamWriter.Write(" {0,11:F4}", this.SD[25][i - 1][0]);
                            streamWriter.Write(" {0,11:F4}", this.SD[28][i - 1][0]);
                            streamWriter.Write(" {0,11:F4}", this.SD[27][i - 1][0]);
                            streamWriter.Write(" {0,11:F4}", this.SD[29][i - 1][0]);
                            streamWriter.WriteLine(" {0,11:F4}", this.SD[30][i - 1][0]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{Constants.ErrorPrefix}Failed to Create_WQ_DiagenICI. {ex.Message}");
            }
            finally
            {
                if (streamWriter != null)
                    streamWriter.Close();
            }
        }

        /// <summary>
        /// Cache of the output times read from EE_SD.OUT. SDTimeIndex and SDTime read this field
        /// directly, so GetSDTimes must have filled it first.
        /// </summary>
        protected double[] m_sdTimes = null;
        /// <summary>
        /// Loads the times once and returns the cached array afterwards; forced makes it reread
        /// them. When the file is absent the cache becomes null and callers get null. The SD output
        /// reader is opened, asked for its times and closed in turn.
        /// </summary>
        public double[] GetSDTimes(bool forced = false)
        {
            if (m_sdTimes == null | forced)
            {
                var fp = Path.Combine(m_model.WorkPath, @"#output\EE_SD.OUT");
                if (File.Exists(fp))
                {
                    var sd = m_model.Results.OutputSD;
                    sd.Open(fp, false);
                    m_sdTimes = sd.ReadTimes(true, null);
                    sd.Close();
                }
                else { m_sdTimes = null; }
            }
            return m_sdTimes;
        }
        /// <summary>
        /// Finds the index of time in the cached times through Results.FindTime, using the
        /// tolerance of the manager's time array.
        /// </summary>
        public int SDTimeIndex(double time) => m_model.Results.FindTime(
                                                    m_sdTimes, time, m_model.Manager.TimeArray.Tolerance);
        public double SDTime(int index)
        {
            // Out-of-range requests give 0 instead of throwing: a null or empty cache, or an index
            // at or past the end, all return 0.
            return m_sdTimes == null || m_sdTimes.Length == 0 || index >= m_sdTimes.Length ? 0 : m_sdTimes[index];
        }
        /// <summary>
        /// Dispatches on the module's IWQBEN: 0 gives spatially constant fluxes, 2 gives zone- and
        /// time-dependent ones, and every other value, including 1, returns null.
        /// </summary>
        public float[] GetFlux(Parameters parId, double time, int[] cellIdx = null)
        {
            if (m_model.WQModule.IWQBEN == 0)
                return GetFluxIC0(parId, cellIdx);
            else if (m_model.WQModule.IWQBEN == 2)
                return GetFluxIC2(parId, time, cellIdx);
            return null;
        }
        /// <summary>
        /// Every element of the result gets one value from WQC47 at time index 0 and zone index 0,
        /// so cellIdx only decides the length (LC when it is null). A stored −999 is reported as
        /// NaN. Parameters other than the six flux kinds leave the array at zeros, and a null WQC47
        /// gives a null result.
        /// </summary>
        public float[] GetFluxIC0(Parameters parId, int[] cellIdx = null) // gets constant SOD, SAD, COD, NO3, NH4, and PO4 fluxes
        {
            if (WQC47 == null) return null;
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var r = new float[nc];
            switch (parId)
            {
                case Parameters.SF_SOD:
                    for (int i = 0; i < nc; i++)
                        r[i] = WQC47[5, 0, 0] == -999f ? float.NaN : WQC47[5, 0, 0];
                    break;
                case Parameters.SF_COD:
                    for (int i = 0; i < nc; i++)
                        r[i] = WQC47[4, 0, 0] == -999f ? float.NaN : WQC47[4, 0, 0];
                    break;
                case Parameters.SF_SAD:
                    for (int i = 0; i < nc; i++)
                        r[i] = WQC47[3, 0, 0] == -999f ? float.NaN : WQC47[3, 0, 0];
                    break;
                case Parameters.SF_NO3:
                    for (int i = 0; i < nc; i++)
                        r[i] = WQC47[2, 0, 0] == -999f ? float.NaN : WQC47[2, 0, 0];
                    break;
                case Parameters.SF_NH4:
                    for (int i = 0; i < nc; i++)
                        r[i] = WQC47[1, 0, 0] == -999f ? float.NaN : WQC47[1, 0, 0];
                    break;
                case Parameters.SF_PO4:
                    for (int i = 0; i < nc; i++)
                        r[i] = WQC47[0, 0, 0] == -999f ? float.NaN : WQC47[0, 0, 0];
                    break;
            }
            return r;
        }
        /// <summary>
        /// Returns one value per requested cell. SF_Mud and SF_Sand give the cell's zone numbers,
        /// SF_PercentMud gives its XBENMUD, and the six flux kinds give a mud/sand blend of WQC47
        /// at the time index in effect. Without cellIdx the cells are 0 to LC − 1; with it, each
        /// entry is a cell index into IBENMAP and XBENMUD. Other parameters leave zeros.
        /// </summary>
        public float[] GetFluxIC2(Parameters parId, double time, int[] cellIdx = null)
        {
            // Interpolate between mud and sand composition, could also be done on WQ file read
            int nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var r = new float[nc];
            float f;
            int i, mud, sand;

            // Clamp benthic sediment selection to configured zone indexing.
            for (int ca = 0; ca < nc; ca++)
            {
                // Zone numbers below 0 or above NSMZ are written back into IBENMAP as 1, so this
                // call changes the stored map. A 0 passes through and is treated as zone index 0
                // by the blend below.
                int cai = cellIdx == null ? ca : cellIdx[ca];
                if (this.IBENMAP[0][cai] < 0 || this.IBENMAP[0][cai] > m_model.WQModule.NSMZ) { this.IBENMAP[0][cai] = 1; }
                if (this.IBENMAP[1][cai] < 0 || this.IBENMAP[1][cai] > m_model.WQModule.NSMZ) { this.IBENMAP[1][cai] = 1; }
            }

            // Find time index
            i = 0;
            // Picks the last time entry strictly earlier than time and holds it, with no
            // interpolation in time. With BenTimes {0, 10, 20}, time 15 stops the scan at i = 2
            // and steps back to 1. Exactly 10 stops at i = 1 and gives 0, and 25 gives 2. Time 0
            // or earlier gives −1, which is raised to 0, and a null BenTimes uses index 0.
            if (BenTimes != null)
            {
                while (i < BenTimes.Length && time > BenTimes[i])
                    i++;
                i--;
            }
            if (i < 0)
                i = 0;

            // Interpolate values
            switch (parId)
            {
                case Parameters.SF_Mud:
                    for (int ca = 0; ca < nc; ca++)
                    {
                        var cai = cellIdx == null ? ca : cellIdx[ca];
                        r[ca] = IBENMAP[0][cai];
                    }
                    break;
                case Parameters.SF_Sand:
                    for (int ca = 0; ca < nc; ca++)
                    {
                        var cai = cellIdx == null ? ca : cellIdx[ca];
                        r[ca] = IBENMAP[1][cai];
                    }
                    break;
                case Parameters.SF_PercentMud:
                    for (int ca = 0; ca < nc; ca++)
                    {
                        var cai = cellIdx == null ? ca : cellIdx[ca];
                        r[ca] = (float)XBENMUD[cai];
                    }
                    break;
                case Parameters.SF_SOD:
                    for (int ca = 0; ca < nc; ca++)
                    {
                        var cai = cellIdx == null ? ca : cellIdx[ca];
                        // The mud share as a fraction weights the mud zone, and the remainder
                        // weights the sand zone. With XBENMUD 30, mud zone 2 and sand zone 1, f =
                        // 0.3 and the result is 0.3 × WQC47[5, i, 1] + 0.7 × WQC47[5, i, 0].
                        f = XBENMUD[cai] / 100f;
                        // Zone numbers in IBENMAP are 1-based, so zone 1 maps to index 0; a stored
                        // 0 also maps to index 0.
                        mud = IBENMAP[0][cai] >= 1 ? IBENMAP[0][cai] - 1 : 0;
                        sand = IBENMAP[1][cai] >= 1 ? IBENMAP[1][cai] - 1 : 0;
                        r[ca] = f * WQC47[5, i, mud] + (1 - f) * WQC47[5, i, sand];
                    }
                    break;
                case Parameters.SF_COD:
                    for (int ca = 0; ca < nc; ca++)
                    {
                        var cai = cellIdx == null ? ca : cellIdx[ca];
                        f = XBENMUD[cai] / 100f;
                        mud = IBENMAP[0][cai] >= 1 ? IBENMAP[0][cai] - 1 : 0;
                        sand = IBENMAP[1][cai] >= 1 ? IBENMAP[1][cai] - 1 : 0;
                        r[ca] = f * WQC47[4, i, mud] + (1 - f) * WQC47[4, i, sand];
                    }
                    break;
                case Parameters.SF_SAD:
                    for (int ca = 0; ca < nc; ca++)
                    {
                        var cai = cellIdx == null ? ca : cellIdx[ca];
                        f = XBENMUD[cai] / 100f;
                        mud = IBENMAP[0][cai] >= 1 ? IBENMAP[0][cai] - 1 : 0;
                        sand = IBENMAP[1][cai] >= 1 ? IBENMAP[1][cai] - 1 : 0;
                        r[ca] = f * WQC47[3, i, mud] + (1 - f) * WQC47[3, i, sand];
                    }
                    break;
                case Parameters.SF_NO3:
                    for (int ca = 0; ca < nc; ca++)
                    {
                        var cai = cellIdx == null ? ca : cellIdx[ca];
                        f = XBENMUD[cai] / 100f;
                        mud = IBENMAP[0][cai] >= 1 ? IBENMAP[0][cai] - 1 : 0;
                        sand = IBENMAP[1][cai] >= 1 ? IBENMAP[1][cai] - 1 : 0;
                        r[ca] = f * WQC47[2, i, mud] + (1 - f) * WQC47[2, i, sand];
                    }
                    break;
                case Parameters.SF_NH4:
                    for (int ca = 0; ca < nc; ca++)
                    {
                        var cai = cellIdx == null ? ca : cellIdx[ca];
                        f = XBENMUD[cai] / 100f;
                        mud = IBENMAP[0][cai] >= 1 ? IBENMAP[0][cai] - 1 : 0;
                        sand = IBENMAP[1][cai] >= 1 ? IBENMAP[1][cai] - 1 : 0;
                        r[ca] = f * WQC47[1, i, mud] + (1 - f) * WQC47[1, i, sand];
                    }
                    break;
                case Parameters.SF_PO4:
                    for (int ca = 0; ca < nc; ca++)
                    {
                        var cai = cellIdx == null ? ca : cellIdx[ca];
                        f = XBENMUD[cai] / 100f;
                        mud = IBENMAP[0][cai] >= 1 ? IBENMAP[0][cai] - 1 : 0;
                        sand = IBENMAP[1][cai] >= 1 ? IBENMAP[1][cai] - 1 : 0;
                        r[ca] = f * WQC47[0, i, mud] + (1 - f) * WQC47[0, i, sand];
                    }
                    break;
            }
            return r;
        }

		/// <summary>
		/// Reports str only when sum lies outside 0.9999 to 1.0001. When reading a file it goes to
		/// the console as an error; otherwise it goes into builder, which is not touched in the
		/// reading case.
		/// </summary>
		private void ShowWQBenError(double sum, StringWriter builder, string str, bool isReadFile)
		{
			if (sum < 0.9999 || sum > 1.0001)
				if (isReadFile)
					Console.WriteLine("Error: " + str);
				else
					builder.WriteLine(str);
		}
        /// <summary>
        /// Runs every fraction-sum check: the nine benthic triples on cards C06 to C08, with the
        /// three C07 triples only when IWQTS is at least 1. It then checks the three per-zone
        /// triples for each of NSMZ zones, and each failing sum adds one message.
        /// </summary>
        public void CheckFractions(StringWriter builder, int group = 0, bool isReadFile = false)
        {
            string str = string.Empty;
            this.ShowWQBenError(this.FNBc1 + this.FNBc2 + this.FNBc3, builder, "WQ3DSD.INP - Card C06: SMFNBC(1)+SMFNBC(2)+SMFNBC(3) should be 1.", isReadFile);
            this.ShowWQBenError(this.FNBd1 + this.FNBd2 + this.FNBd3, builder, "WQ3DSD.INP - Card C06: SMFNBD(1)+SMFNBD(2)+SMFNBD(3) should be 1.", isReadFile);
            this.ShowWQBenError(this.FNBg1 + this.FNBg2 + this.FNBg3, builder, "WQ3DSD.INP - Card C06: SMFNBG(1)+SMFNBG(2)+SMFNBG(3) should be 1.", isReadFile);
            if (this.m_WQ.IWQTS >= 1)
            {
                this.ShowWQBenError(this.FPBc1 + this.FPBc2 + this.FPBc3, builder, "WQ3DSD.INP - Card C07: SMFPBC(1)+SMFPBC(2)+SMFPBC(3) should be 1.", isReadFile);
                this.ShowWQBenError(this.FPBd1 + this.FPBd2 + this.FPBd3, builder, "WQ3DSD.INP - Card C07: SMFPBD(1)+SMFPBD(2)+SMFPBD(3) should be 1.", isReadFile);
                this.ShowWQBenError(this.FPBg1 + this.FPBg2 + this.FPBg3, builder, "WQ3DSD.INP - Card C07: SMFPBG(1)+SMFPBG(2)+SMFPBG(3) should be 1.", isReadFile);
            }
            this.ShowWQBenError(this.FCBc1 + this.FCBc2 + this.FCBc3, builder, "WQ3DSD.INP - Card C08: SMFCBC(1)+SMFCBC(2)+SMFCBC(3) should be 1.", isReadFile);
            this.ShowWQBenError(this.FCBd1 + this.FCBd2 + this.FCBd3, builder, "WQ3DSD.INP - Card C08: SMFCBD(1)+SMFCBD(2)+SMFCBD(3) should be 1.", isReadFile);
            this.ShowWQBenError(this.FCBg1 + this.FCBg2 + this.FCBg3, builder, "WQ3DSD.INP - Card C08: SMFCBG(1)+SMFPBG(2)+SMFPBG(3) should be 1.", isReadFile);
            // Uses NSMZ from the model's water quality module. The FNRP, FPRP and FCRP arrays must
            // have at least that many entries, or the indexing throws.
            for (int i = 0; i < this.m_model.WQModule.NSMZ; i++) // C20 - SMFNRI, SMFPRI, SMFCRI, for I=1, NSMZ
            {
                this.ShowWQBenError(this.FNRP1[i] + this.FNRP2[i] + this.FNRP3[i], builder, "WQ3DSD.INP - Card C20: SMFNR(I, 1) + SMFNR(I, 2) + SMFNR(I, 3) should be 1.", isReadFile);
                this.ShowWQBenError(this.FPRP1[i] + this.FPRP2[i] + this.FPRP3[i], builder, "WQ3DSD.INP - Card C20: SMFPR(I, 1) + SMFPR(I, 2) + SMFPR(I, 3) should be 1.", isReadFile);
                this.ShowWQBenError(this.FCRP1[i] + this.FCRP2[i] + this.FCRP3[i], builder, "WQ3DSD.INP - Card C20: SMFCR(I,1)+SMFCR(I,2)+SMFCR(I,3) should be 1.", isReadFile);
            }
        }

        /// <summary>
        /// Reads a sediment zone number for each listed cell from wqsdmap.inp into WQSedZn. Opening
        /// errors are caught by the outer handler and parse errors by the inner one, so either
        /// stops reading without throwing.
        /// </summary>
        public void Read_WQ_DiagenZones(string strPath)
        {
            string path = Path.Combine(strPath, "wqsdmap.inp");
            int p;
            int p2 = 0;
            // An absent map makes the whole grid one zone: NSMZ becomes 1 and WQSedZn is left as
            // it was.
            if (!File.Exists(path))
            {
                Console.WriteLine("Warning: File " + Path.GetFileName(path) + " does not exist!  Setting kinetics to spatially constant.");
                m_WQ.NSMZ = 1;
                return;
            }
            int J1, J2;
            string str = "";
            Console.WriteLine("Reading wqsdmap.inp");
            try
            {
                using (StreamReader streamReader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    try
                    {
                        do
                        {
                            str = streamReader.ReadLine().Trim();
                        }
                        while (!streamReader.EndOfStream && (string.IsNullOrEmpty(str) || Utilities.Comments.Contains(str[0])));
                        // WQSedZn is rebuilt with IC × JC entries set to 1, and at most IC × JC
                        // lines are read. The first data line is already in str from the skip
                        // loop, so reading advances only from the second pass onward. Later blank
                        // or comment lines are not skipped; they fail the two-field check and use
                        // up a pass.
                        int IC = m_model.Grid.IC;
                        int JC = m_model.Grid.JC;
                        p = IC * JC;
                        WQSedZn = Enumerable.Repeat(1, p).ToArray();
                        for (int p1 = 0; p1 < p; p1++)
                        {
                            if (streamReader.EndOfStream)
                                break;
                            if (p1 > 0)
                                str = streamReader.ReadLine();
                            var vals = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (vals.Length >= 2)
                            {
                                J1 = Utilities.ParseInt(vals[0], 0);
                                J2 = Utilities.ParseInt(vals[1], 0);
                                Cell cell = m_model.Grid.Cell(J1, J2);
                                if (cell != null)
                                {
                                    p2++;
                                    int iD = cell.ID;
                                    // Cell IDs outside 1 to IC × JC are ignored, which keeps the
                                    // write inside the array. A zone outside 1 to NSMZ becomes 1;
                                    // with NSMZ 3, a zone of 5 or 0 is stored as 1.
                                    if (iD > 0 && iD <= p)
                                    {
                                        WQSedZn[iD - 1] = Utilities.ParseInt(vals[2], WQSedZn[iD - 1]);
                                        if (WQSedZn[iD - 1] < 1 || WQSedZn[iD - 1] > m_WQ.NSMZ)
                                            WQSedZn[iD - 1] = 1;
                                    }
                                }
                            }
                        }
                        // p2 counts rows that named a grid cell. A different total from the number
                        // of cells gives a warning, and unlisted cells stay in zone 1.
                        if (p2 != m_model.Grid.Cells.Count)
                            Console.WriteLine("Warning: File " + path + "!  Not all of the active cells assigned a benthic zone.  The default zone is Zone 1.");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"{Constants.ErrorPrefix}Failed to Read_WQ_DiagenZones. {ex.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(path, ex, true);
            }
        }
        /// <summary>
        /// Writes Col, Row and zone for each active cell, in Grid.Cells order, under either an
        /// EEMS85 or a newer header. Nothing is written while WQSedZn is null.
        /// </summary>
        public void Create_WQ_DiagenZones(string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            if (WQSedZn == null)
                return;
            string path = Path.Combine(strPath, "wqsdmap.inp");
            Console.WriteLine("Writing wqsdmap.inp");
            try
            {
                using (StreamWriter streamWriter = new StreamWriter(path.ToLower()))
                {
                    try
                    {
                        // HEADER
                        if (fileFormat == InputFormat.EEMS85)
                        {
                            streamWriter.WriteLine($"C ** WQ Sediment Zones, {m_model.ProjectTitle}");
                            streamWriter.WriteLine("C ** IWQBEN=1 Full Diagenesis Model with Zones");
                            streamWriter.WriteLine("C ** ");
                            streamWriter.WriteLine("C **  I  J  iZone");
                        }
                        else 
                        {
                            streamWriter.WriteLine("C {0} - WQ SEDIMENT ZONES - Version: {1}", "wqsdmap.inp", EFDC_Data.Version);
                            streamWriter.WriteLine($"C Project: " + m_model.ProjectTitle);
                            streamWriter.WriteLine("C IWQBEN=1 Full Diagenesis Model with Zones");
                            streamWriter.WriteLine("C    I     J IZONE");
                        }
                        foreach (Cell cell in m_model.Grid.Cells)
                        {
                            if (cell.IsActive)
                            {
                                var id = cell.ID;
                                streamWriter.WriteLine(" {0,4:D} {1,4:D} {2,4:D}", cell.Col, cell.Row, WQSedZn[id - 1]);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"{Constants.ErrorPrefix}Failed to write wqsdmap.inp.{ex.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(path, ex, true);
            }
        }

        /// <summary>
        /// Chooses the benthic flux file name: the sixth entry of the module's WQC51 when present,
        /// reduced to its file name part, otherwise wqbenflx.inp. Blank entries and none in any
        /// letter case also fall back to the default. For example, " maps/flux.inp " gives
        /// flux.inp.
        /// </summary>
        public static string BenFluxFileName(WaterQualityModule wq)
        {
            string explicitPath = wq != null && wq.WQC51 != null && wq.WQC51.Length > 5 ? wq.WQC51[5] : null;
            if (string.IsNullOrWhiteSpace(explicitPath))
                return "wqbenflx.inp";
            explicitPath = Path.GetFileName(explicitPath.Trim());
            if (explicitPath.Length == 0 || explicitPath.Equals("none", StringComparison.OrdinalIgnoreCase))
                return "wqbenflx.inp";
            return explicitPath;
        }

        /// <summary>
        /// Fallback used when no flux file exists. It sets up two time entries and, for every zone
        /// and both times, stores the module's constant flux values in the WQC47 kind order. NSMZ
        /// is raised to 1 if it is lower, so there is at least one zone.
        /// </summary>
        private void UseConstantBenthicFluxes(string benfn)
        {
            Console.WriteLine($"Warning: File {benfn} does not exist! Using the constant benthic fluxes of card C47.");
            if (m_WQ.NSMZ < 1) { m_WQ.NSMZ = 1; }
            nBenTimes = 2;
            BenTimes = new double[nBenTimes];
            // Without timing, both times keep their initial value of 0; with it, they span TBEGIN
            // to TEND.
            if (m_model != null && m_model.Timing != null)
            {
                BenTimes[0] = m_model.Timing.TBEGIN;
                BenTimes[1] = m_model.Timing.TEND;
            }
            ArrayResize.Resize3D(ref WQC47, 7, nBenTimes, m_WQ.NSMZ);
            for (int i = 0; i < nBenTimes; i++)
                for (int j = 0; j < m_WQ.NSMZ; j++)
                {
                    WQC47[0, i, j] = m_WQ.FPO4;
                    WQC47[1, i, j] = m_WQ.FNH4;
                    WQC47[2, i, j] = m_WQ.FNO3;
                    WQC47[3, i, j] = m_WQ.FSAD;
                    WQC47[4, i, j] = m_WQ.FCOD;
                    WQC47[5, i, j] = m_WQ.SOD;
                    WQC47[6, i, j] = m_WQ.STEMFAC;
                }
        }

        /// <summary>
        /// Reads time-varying benthic fluxes. The first data line gives a count stored in stepCount
        /// and as NSMZ. Each following block is a time line, then one line per zone with seven
        /// fields: zone, FPO4, FNH4, FNO3, FSAD, FCOD, SOD. Values collect in per-column arrays
        /// indexed [zone − 1, time], are extended to the run's end if needed, then transposed into
        /// WQC47.
        /// </summary>
        public void Read_WQ_BENFLX(WaterQualityModule wq, string strPath, ref string sProb_EFDC)
        {
            int zone = 0, stepCount, n;
            float[,] a, b, k, n2, l, stemFact;
            double tCurr = 0;
            string wqbenflx = Path.Combine(strPath, "wqbenflx.inp");
            List<string> headerLines = new List<string>();
            // wqbenflx.inp is tried first, and the name from BenFluxFileName only when it is
            // absent. With neither file present, constant fluxes are installed and nothing is
            // read.
            if (!File.Exists(wqbenflx))
                wqbenflx = Path.Combine(strPath, BenFluxFileName(wq));
            if (!File.Exists(wqbenflx))
            {
                UseConstantBenthicFluxes(Path.GetFileName(wqbenflx));
                return;
            }

            Console.WriteLine("Reading " + Path.GetFileName(wqbenflx));
            string str = "";
            try
            {
                using (StreamReader streamReader = new StreamReader(new FileStream(wqbenflx, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Every line up to and including the first data line is kept in headerLines.
                    // The last one is removed after reading, leaving the leading comment lines.
                    do
                    {
                        var line = streamReader.ReadLine();
                        if (line == null) break;
                        str = line.Trim();
                        headerLines.Add(line);
                    }
                    while (!streamReader.EndOfStream && (string.IsNullOrEmpty(str) || Utilities.Comments.Contains(str[0])));

                    // The time count restarts at 0 on each read, so a second read replaces earlier
                    // times instead of appending to them.
                    nBenTimes = 0;
                    Array.Resize(ref BenTimes, nBenTimes + 1);
                    var vals = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (vals.Length == 0)
                    {
                        Console.WriteLine($"{Constants.ErrorPrefix}No data found in {Path.GetFileName(wqbenflx)}.");
                        return;
                    }
                    // A count that does not parse becomes 0, which sets NSMZ to 0 and leaves no
                    // zone lines read in each block.
                    stepCount = Utilities.ParseInt(vals[0], 0);
                    m_WQ.NSMZ = stepCount;
                    a = new float[stepCount + 1, nBenTimes + 1];
                    b = new float[stepCount + 1, nBenTimes + 1];
                    k = new float[stepCount + 1, nBenTimes + 1];
                    n2 = new float[stepCount + 1, nBenTimes + 1];
                    l = new float[stepCount + 1, nBenTimes + 1];
                    stemFact = new float[stepCount + 1, nBenTimes + 1];

                    while (!streamReader.EndOfStream)
                    {
                        str = streamReader.ReadLine();
                        if (str == null)
                            break;
                        str = str.Trim();
                        // Blank and comment lines between blocks are skipped, and the next
                        // non-blank line is taken as a time.
                        if (str.Length == 0 || Utilities.Comments.Contains(str[0])) continue;
                        {
                            vals = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (vals.Length == 0)
                                continue;
                            // Each time line adds one entry to BenTimes, and the six value arrays
                            // grow by one time column to match.
                            tCurr = Utilities.ParseDblSafe(vals[0], 0);
                            Array.Resize<double>(ref BenTimes, nBenTimes + 1);
                            BenTimes[nBenTimes] = tCurr;
                            ArrayResize.Resize2D<float>(ref a, stepCount, nBenTimes + 1);
                            ArrayResize.Resize2D<float>(ref b, stepCount, nBenTimes + 1);
                            ArrayResize.Resize2D<float>(ref k, stepCount, nBenTimes + 1);
                            ArrayResize.Resize2D<float>(ref n2, stepCount, nBenTimes + 1);
                            ArrayResize.Resize2D<float>(ref l, stepCount, nBenTimes + 1);
                            ArrayResize.Resize2D<float>(ref stemFact, stepCount, nBenTimes + 1);

                            // Reads the zone lines of this block. A blank or comment line steps i
                            // back so it does not count as a zone, but a short row still counts. A
                            // block therefore ends after stepCount other lines or at the end of
                            // the file.
                            for (int i = 0; i < stepCount; i++)
                            {
                                if (streamReader.EndOfStream)
                                    break;
                                str = streamReader.ReadLine();
                                if (str == null)
                                    break;
                                str = str.Trim();
                                if (str.Length == 0 || Utilities.Comments.Contains(str[0]))
                                {
                                    i--;
                                    continue;
                                }
                                vals = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                                // Columns: zone, FPO4, FNH4, FNO3, FSAD, FCOD, SOD
                                if (vals.Length < 7)
                                {
                                    // Rows with fewer than seven fields are reported and skipped,
                                    // and that zone keeps whatever the array held for this time.
                                    Console.WriteLine($"Warning: {Path.GetFileName(wqbenflx)}: expected 7 values for zone {i + 1} at time {tCurr}, found {vals.Length}.");
                                    continue;
                                }
                                // The zone field, not the line position, picks the row. Lines may
                                // come in any order, a repeated zone overwrites the earlier one,
                                // and zones outside 1 to stepCount are ignored.
                                zone = Utilities.ParseInt(vals[0], 0);
                                if (zone > 0 && zone <= stepCount)
                                {
                                    a[zone - 1, nBenTimes] = Utilities.ParseFltSafe(vals[1], a[zone - 1, nBenTimes]);
                                    b[zone - 1, nBenTimes] = Utilities.ParseFltSafe(vals[2], b[zone - 1, nBenTimes]);
                                    k[zone - 1, nBenTimes] = Utilities.ParseFltSafe(vals[3], k[zone - 1, nBenTimes]);
                                    n2[zone - 1, nBenTimes] = Utilities.ParseFltSafe(vals[4], n2[zone - 1, nBenTimes]);
                                    l[zone - 1, nBenTimes] = Utilities.ParseFltSafe(vals[5], l[zone - 1, nBenTimes]);
                                    stemFact[zone - 1, nBenTimes] = Utilities.ParseFltSafe(vals[6], stemFact[zone - 1, nBenTimes]);
                                }
                            }
                            // The block counts as one time even when some of its zone lines were
                            // absent or skipped.
                            nBenTimes++;
                        }
                    }
                    // When the last time falls before TEND, a copy of the last column is appended
                    // at TEND, so flux lookups hold the final values to the end of the run. With
                    // times 0 and 30 and TEND 365, nBenTimes goes from 2 to 3 and the 365 entry
                    // repeats the values for 30.
                    if (nBenTimes > 0)
                    {
                        if (BenTimes[nBenTimes - 1] < (float)m_model.Timing.TEND)
                        {
                            sProb_EFDC += "Benthic Fluxes end before the end of the run.  Setting remaining time constant to end of run.";
                            Array.Resize<double>(ref BenTimes, nBenTimes + 1);
                            BenTimes[nBenTimes] = m_model.Timing.TEND;
                            ArrayResize.Resize2D<float>(ref a, stepCount, nBenTimes + 1);
                            ArrayResize.Resize2D<float>(ref b, stepCount, nBenTimes + 1);
                            ArrayResize.Resize2D<float>(ref k, stepCount, nBenTimes + 1);
                            ArrayResize.Resize2D<float>(ref n2, stepCount, nBenTimes + 1);
                            ArrayResize.Resize2D<float>(ref l, stepCount, nBenTimes + 1);
                            ArrayResize.Resize2D<float>(ref stemFact, stepCount, nBenTimes + 1);
                            for (int i = 0; i < stepCount; i++)
                            {
                                a[i, nBenTimes] = a[i, nBenTimes - 1];
                                b[i, nBenTimes] = b[i, nBenTimes - 1];
                                k[i, nBenTimes] = k[i, nBenTimes - 1];
                                n2[i, nBenTimes] = n2[i, nBenTimes - 1];
                                l[i, nBenTimes] = l[i, nBenTimes - 1];
                                stemFact[i, nBenTimes] = stemFact[i, nBenTimes - 1];
                            }
                            nBenTimes++;
                        }
                        // Transposes the per-column arrays into WQC47[kind, time, zone]. Columns 1
                        // to 6 of each zone line become kinds 0 to 5, and kind 6 is set to the
                        // module's STEMFAC for every time and zone.
                        ArrayResize.Resize3D<float>(ref WQC47, 7, nBenTimes, stepCount);
                        for (int i = 0; i < nBenTimes; i++)
                            for (int j = 0; j < stepCount; j++)
                            {
                                WQC47[0, i, j] = a[j, i];
                                WQC47[1, i, j] = b[j, i];
                                WQC47[2, i, j] = k[j, i];
                                WQC47[3, i, j] = n2[j, i];
                                WQC47[4, i, j] = l[j, i];
                                WQC47[5, i, j] = stemFact[j, i];
                                WQC47[6, i, j] = (float)m_WQ.STEMFAC;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{Constants.ErrorPrefix}Failed to read WQBENFLX. " + ex.Message);
            }
            // Stores the leading lines as the wqbenflx.inp header after dropping the last
            // collected line, which is the first data line. This also runs when reading stopped
            // partway with an exception.
            if (headerLines.Count > 0)
            {
                headerLines.RemoveAt(headerLines.Count - 1);
                header["wqbenflx.inp"] = string.Join(Environment.NewLine, headerLines.ToArray());
            }
        }
        /// <summary>
        /// Writes WQC47 back in the layout Read_WQ_BENFLX reads: a zone count line, then for each
        /// time a time line and one line per zone with the zone number and kinds 0 to 5. Kind 6 is
        /// not written. Nothing is written without times or flux data.
        /// </summary>
        public void Create_WQ_BENFLX(string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // layer 1: XBFPO4D, 2: XBFNH4, 3: XBFNO3, 4: XBFSAD, 5: XBFCOD, 6: XBFO2
            string fileName = Path.Combine(strPath, "wqbenflx.inp");
            if (nBenTimes < 1 || BenTimes == null || WQC47 == null)
            {
                Console.WriteLine($"{Constants.ErrorPrefix}No benthic flux data to write to wqbenflx.inp.");
                return;
            }
            // Bounds the time loop by the smallest of nBenTimes, the BenTimes length and WQC47's
            // time dimension, and the zone loop by the smaller of NSMZ and WQC47's zone dimension,
            // so no index runs past an array.
            int btimes = Math.Min(nBenTimes, Math.Min(BenTimes.Length, WQC47.GetLength(1)));
            int zones = Math.Min(m_WQ.NSMZ, WQC47.GetLength(2));
            try
            {
                Console.WriteLine("Writing wqbenflx.inp");
                using (StreamWriter textWriter = new StreamWriter(fileName))
                {
                    // Header
                    if (fileFormat == InputFormat.EEMS85)
                    {
                        // In the EEMS85 layout, a stored header longer than
                        // Constants.HeaderLengthCheck is reproduced as read; otherwise a default
                        // header is written.
                        if (header["wqbenflx.inp"].Length > Constants.HeaderLengthCheck)
                            textWriter.WriteLine(header["wqbenflx.inp"]);
                        else
                        { 
                            textWriter.WriteLine("C   READ IN MAPPING INFORMATION FOR SPATIALLY-VARYING BENTHIC FLUXES.");
                            textWriter.WriteLine("C ");
                            textWriter.WriteLine("C      I    J    XMUD   IZMUD  IZSAND");
                        }
                    }
                    else
                    {
                        textWriter.WriteLine("C {0} - WQ BENTHIC FLUX, IWQBEN=2 - Version: {1}", "wqbenflx.inp", EFDC_Data.Version);
                        textWriter.WriteLine($"C Project: " + m_model.ProjectTitle);
                        textWriter.WriteLine("C ** Loop over Time:     BENDAY");
                        textWriter.WriteLine("C ** ");
                        textWriter.WriteLine("C ** Loop over Zones: Zone , XBFPO4D, XBFNH4, XBFNO3, XBFSAD, XBFCOD, XBFO2");
                    }

                    // The zone count written here becomes NSMZ when the file is read back.
                    textWriter.WriteLine($"{zones,2:D} "); // Number of Zones Header 
                    
                    for (int i = 0; i < btimes; i++)
                    {
                        textWriter.WriteLine($" {BenTimes[i],11:F3}"); // Timestamp for fluxes
                        for (int k = 0; k < zones; k++)
                        {
                            textWriter.Write($" {k + 1,2:D}");
                            textWriter.Write($" {WQC47[0, i, k], 12:F5}");
                            // Kinds 1 to 5 follow kind 0 in narrower fields, giving the column
                            // order zone, FPO4, FNH4, FNO3, FSAD, FCOD, SOD that the reader
                            // expects.
                            for (int j = 1; j < 6; j++)
                            {
                                textWriter.Write($" {WQC47[j, i, k],10:F5}");
                            }
                            textWriter.WriteLine();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }
        /// <summary>
        /// Reads a mud percentage and mud and sand zone numbers for the listed cells into XBENMUD
        /// and IBENMAP, which must already be allocated per cell. An absent file returns with both
        /// arrays unchanged, and unparsable fields keep their current value.
        /// </summary>
        public void Read_WQ_BenMap(string strPath, ref string sProb_EFDC)
        {
            int n = 0;
            int rows = 0;


            string path = Path.Combine(strPath, "wqbenmap.inp");
            try
            {
                if (!File.Exists(path))
                {
                    Console.WriteLine("Warning: File " + Path.GetFileName(path) + " does not exist! Resetting Benthic Zones rates to constant.");
                    return;
                }
                Console.WriteLine("Reading wqbenmap.inp");
                string str = "";
                using (StreamReader streamReader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        str = streamReader.ReadLine().Trim();
                    }
                    while (!streamReader.EndOfStream && (string.IsNullOrEmpty(str) || Utilities.Comments.Contains(str[0])));
                    n = 0;
                    rows = m_model.Grid.IC * m_model.Grid.JC;
                    var l = m_model.Grid.LC;
                    // Reads at most IC × JC lines. The first data line is already in str from the
                    // skip loop, so reading advances only from the second pass on.
                    for (int i = 0; i < rows; i++)
                    {
                        if (streamReader.EndOfStream) { break; }
                        if (i > 0) { str = streamReader.ReadLine(); }
                        var vals = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // Only rows with more than three fields are used: I, J, mud percent, mud
                        // zone and sand zone.
                        if (vals.Length > 3)
                        {
                            Cell scanCell = m_model.Grid.Cell(Utilities.ParseInt(vals[0], 0), Utilities.ParseInt(vals[1], 0));
                            if (scanCell != null)
                            {
                                var Lt = scanCell.ID - 1;
                                XBENMUD[Lt] = Utilities.ParseFltSafe(vals[2], XBENMUD[Lt]);
                                IBENMAP[0][Lt] = Utilities.ParseInt(vals[3], IBENMAP[0][Lt]);
                                IBENMAP[1][Lt] = Utilities.ParseInt(vals[4], IBENMAP[1][Lt]);
                            }
                            else
                            {
                                // Each row that names no grid cell appends the same warning line
                                // to sProb_EFDC.
                                sProb_EFDC += "WQBENMAP.INP  Warning!  Not all of the active cells assigned mud/sand.\r\n";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(path, ex, true);
            }
        }

        /// <summary>
        /// Writes one row per entry in Grid.Cells, active or not: Col, Row, mud percent with two
        /// decimals, and the mud and sand zone numbers, in the order Read_WQ_BenMap reads them.
        /// </summary>
        public void Create_WQ_BenMap(string strPath)
        {
            string fileName = Path.Combine(strPath, "wqbenmap.inp");

            try
            {
                Console.WriteLine("Writing wqbenmap.inp");

                using (StreamWriter streamWriter = new StreamWriter(fileName.ToLower()))
                {
                    streamWriter.WriteLine("C {0} - MAPPING INFORMATION FOR SPATIALLY-VARYING BENTHIC FLUXES, IWQBEN=2 - Version: {1}", "wqbenmap.inp", EFDC_Data.Version);
                    streamWriter.WriteLine($"C Project: " + m_model.ProjectTitle);
                    streamWriter.WriteLine("C **");
                    streamWriter.WriteLine("C ** I    J    XMUD   IZMUD  IZSAND");
                    foreach (Cell cell in m_model.Grid.Cells)
                    {
                        int num = cell.ID - 1;
                        streamWriter.WriteLine(" {0,5:D} {1,5:D} {2,8:F2} {3,5:D} {4,5:D}", cell.Col, cell.Row, XBENMUD[num], IBENMAP[0][num], IBENMAP[1][num]);
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Copies another instance's settings into this one: scalars are assigned, and arrays go
        /// through DeepCopyByExpressionTrees.DeepClone. The header dictionary, the model and module
        /// references and the cached m_sdTimes are not copied, so this instance stays bound to its
        /// own module. A null source changes nothing.
        /// </summary>
        public void GetDataFrom(SedimentDiagenesisModule sd)
        {
            if (sd == null) return;

                nBenTimes = sd.nBenTimes;
                BenTimes = DeepCopyByExpressionTrees.DeepClone(sd.BenTimes);

                WQC47 = DeepCopyByExpressionTrees.DeepClone(sd.WQC47);

                KMDp = sd.KMDp;
                KST = sd.KST;
                CBSt = sd.CBSt;
                GT = sd.GT;
                DifT = sd.DifT;
                KH2Sd1 = sd.KH2Sd1;
                KH2Sp1 = sd.KH2Sp1;
                KCH4 = sd.KCH4;
                DOcPO4 = sd.DOcPO4;
                P2PO4 = sd.P2PO4;
                Hsed = DeepCopyByExpressionTrees.DeepClone(sd.Hsed);
                W2 = DeepCopyByExpressionTrees.DeepClone(sd.W2);
                Dd = DeepCopyByExpressionTrees.DeepClone(sd.Dd);
                Dp = DeepCopyByExpressionTrees.DeepClone(sd.Dp);
                KNH4 = DeepCopyByExpressionTrees.DeepClone(sd.KNH4);
                KNO31 = DeepCopyByExpressionTrees.DeepClone(sd.KNO31);
                KNO32 = DeepCopyByExpressionTrees.DeepClone(sd.KNO32);
                DP1PO4 = DeepCopyByExpressionTrees.DeepClone(sd.DP1PO4);
                SODmult = DeepCopyByExpressionTrees.DeepClone(sd.SODmult);
                WQSedZn = DeepCopyByExpressionTrees.DeepClone(sd.WQSedZn);
                IBENMAP = DeepCopyByExpressionTrees.DeepClone(sd.IBENMAP);
                XBENMUD = DeepCopyByExpressionTrees.DeepClone(sd.XBENMUD);

                CPON1 = sd.CPON1; CPON2 = sd.CPON2; CPON3 = sd.CPON3;
                CPOP1 = sd.CPOP1; CPOP2 = sd.CPOP2; CPOP3 = sd.CPOP3;
                CPOC1 = sd.CPOC1; CPOC2 = sd.CPOC2; CPOC3 = sd.CPOC3;
                C1NH4 = sd.C1NH4; C2NH4 = sd.C2NH4; C2NO3 = sd.C2NO3;
                C2PO4 = sd.C2PO4; C2H2S = sd.C2H2S; CPSi  = sd.CPSi; C2Si = sd.C2Si;
                CBSt = sd.CBSt;
                GT = sd.GT;

                SD = DeepCopyByExpressionTrees.DeepClone(sd.SD);

                O2BSc = sd.O2BSc;
                TDMBS = sd.TDMBS;
                TCMBS = sd.TCMBS;
                KPON1 = sd.KPON1; KPON2 = sd.KPON2; KPON3 = sd.KPON3;
                KPOP1 = sd.KPOP1; KPOP2 = sd.KPOP2; KPOP3 = sd.KPOP3;
                KPOC1 = sd.KPOC1; KPOC2 = sd.KPOC2; KPOC3 = sd.KPOC3;

                ThKN1 = sd.ThKN1; ThKN2 = sd.ThKN2; ThKN3 = sd.ThKN3;
                ThKP1 = sd.ThKP1; ThKP2 = sd.ThKP2; ThKP3 = sd.ThKP3;
                ThKC1 = sd.ThKC1; ThKC2 = sd.ThKC2; ThKC3 = sd.ThKC3;

                FNRP1 = DeepCopyByExpressionTrees.DeepClone(sd.FNRP1); FNRP2 = DeepCopyByExpressionTrees.DeepClone(sd.FNRP2); FNRP3 = DeepCopyByExpressionTrees.DeepClone(sd.FNRP3);
                FPRP1 = DeepCopyByExpressionTrees.DeepClone(sd.FPRP1); FPRP2 = DeepCopyByExpressionTrees.DeepClone(sd.FPRP2); FPRP3 = DeepCopyByExpressionTrees.DeepClone(sd.FPRP3);
                FCRP1 = DeepCopyByExpressionTrees.DeepClone(sd.FCRP1); FCRP2 = DeepCopyByExpressionTrees.DeepClone(sd.FCRP2); FCRP3 = DeepCopyByExpressionTrees.DeepClone(sd.FCRP3);

                iSMZ = sd.iSMZ;
                iICI = sd.iICI;
                iHyst = sd.iHyst;
                iZB = sd.iZB;
                ISMTS = sd.ISMTS;
                TSMTSB = sd.TSMTSB;
                TSMTSE = sd.TSMTSE;
                SMTSDT = sd.SMTSDT;
                ISSDBIN = sd.ISSDBIN;
                ISMTSI = DeepCopyByExpressionTrees.DeepClone(sd.ISMTSI);
                ISMTSJ = DeepCopyByExpressionTrees.DeepClone(sd.ISMTSJ);
                ICSMTS = DeepCopyByExpressionTrees.DeepClone(sd.ICSMTS);

                FNBc1 = sd.FNBc1; FNBc2 = sd.FNBc2; FNBc3 = sd.FNBc3;
                FNBd1 = sd.FNBd1; FNBd2 = sd.FNBd2; FNBd3 = sd.FNBd3;
                FNBg1 = sd.FNBg1; FNBg2 = sd.FNBg2; FNBg3 = sd.FNBg3;
                FPBc1 = sd.FPBc1; FPBc2 = sd.FPBc2; FPBc3 = sd.FPBc3;
                FPBd1 = sd.FPBd1; FPBd2 = sd.FPBd2; FPBd3 = sd.FPBd3;
                FPBg1 = sd.FPBg1; FPBg2 = sd.FPBg2; FPBg3 = sd.FPBg3;
                FCBc1 = sd.FCBc1; FCBc2 = sd.FCBc2; FCBc3 = sd.FCBc3;
                FCBd1 = sd.FCBd1; FCBd2 = sd.FCBd2; FCBd3 = sd.FCBd3;
                FCBg1 = sd.FCBg1; FCBg2 = sd.FCBg2; FCBg3 = sd.FCBg3;

                rM1 = sd.rM1;
                rM2 = sd.rM2;
                ThDd = sd.ThDd;
                ThDp = sd.ThDp;
                GPOCr = sd.GPOCr;
            
                KST = sd.KST;
                DpMIN = sd.DpMIN;

                RBIBT = sd.RBIBT;

                P1NH4 = sd.P1NH4;
                P2NH4 = sd.P2NH4;
                KMNH4 = sd.KMNH4;
                KMNH4O2 = sd.KMNH4O2;
                ThNH4 = sd.ThNH4;
                ThNO3 = sd.ThNO3;
            
                P2PO4 = sd.P2PO4;

                P1H2S = sd.P1H2S;
                P2H2S = sd.P2H2S;
                ThH2S = sd.ThH2S;
                KMH2S = sd.KMH2S;

                ThCH4 = sd.ThCH4;
                cSHSCH = sd.cSHSCH;

                aO2C = sd.aO2C;
                aO2NO3 = sd.aO2NO3;
                aO2NH4 = sd.aO2NH4;

                KSi = sd.KSi; ThSi = sd.ThSi; KMPSi = sd.KMPSi;
                SiSat = sd.SiSat; P2Si = sd.P2Si;
                DP1Si = sd.DP1Si; DOcSi = sd.DOcSi;
                DetFPSi = sd.DetFPSi;

                IZ = DeepCopyByExpressionTrees.DeepClone(sd.IZ);

            WQC47 = DeepCopyByExpressionTrees.DeepClone(sd.WQC47);
        }
    }
}
