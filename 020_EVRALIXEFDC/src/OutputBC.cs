/*
 * Reads the binary boundary-condition output file of a model run (EE_BC.OUT under the work path by
 * default) and serves boundary flows per cell, per group, per time step and over time windows. The
 * constructor presets the boundary counts from the model's JSON input. Open with isScan set then
 * reads the file header through ScanData8400 or ScanData7300, which replace those counts and set
 * the header size, block size and field offset. Every reader seeks to header + timeIdx * blockSize
 * + fieldOffset and then skips records in a fixed order: QSUME, QSUM when KC > 1, an optional
 * groundwater record, the four open-face records, structure records, then optional trailing
 * records. So each reader recomputes its offsets from the same shared counts, and a change to one
 * skip rule has to be made in all of them. The Load_* methods leave their result in m_QSUM or the
 * structure arrays for SumData and the properties to read, while ReadFluxSeries and the
 * Read*Series methods stream snapshots over a window.
 */
using System;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Data;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Relies on reader state that this class does not declare and so inherits from Output:
    /// m_Reader, m_Stream, the header, block, time and field offsets, m_LC and m_KC, Goto,
    /// ReadTimes, Close and m_ver. Each Load_* call overwrites the shared result fields of the
    /// previous call.
    /// </summary>
    public class OutputBC : Output
    {
        /// <summary>
        /// Values for the fluxMode argument of ReadBCFlux. Mode 0 fills cells from QSUME and the
        /// source/sink records, and mode 1 fills them only from the four open-face records.
        /// </summary>
        public const int BCFLUX_SOURCESINK = 0;
        public const int BCFLUX_OPENFACE = 1;

        /// <summary>
        /// The constructor presets this as the sum of the open, jet plume, structure, withdrawal
        /// and point-source cell counts, and a header scan replaces it with NBCS. When KC &gt; 1 it
        /// sizes the QSUM record at m_nBCs * KC floats.
        /// </summary>
        private int m_nBCs;//#boundary cells
        private int m_nBCCells;//#boundary cells in i,j format when bcs are open
        private int m_nBCCellList;//number of BC cells recorded
        /// <summary>
        /// Filled only by a header read and exposed through BcCells. No offset calculation in this
        /// class uses it.
        /// </summary>
        private int[] m_BCCells;//List of BC cells recorded ( negative numbers in block elements)
        private int m_NPBS;//# of open boundary in south
        private int m_NPBW;//# of open boundary in west
        private int m_NPBE;//# of open boundary in east
        private int m_NPBN;//# of open boundary in north
        private int m_NQCTL;// number of hydraulic structure flow-control
        private int m_NQSIJ;//number of point sources
        private int m_NQWR;// number of withdrawal/returns
        private int m_NQJP;// number of jetplume
        private int m_NQCTLSER;//number of ts for hydraulic structure
        private int m_NQCTRULES; //number of rules for hydraulic structure
        private int m_NGWSER; // number of ts for groundwater interaction
        /// <summary>
        /// When this or m_NGWSER is nonzero and KC &gt; 1, each block carries a groundwater record
        /// after QSUM. Every reader tests the same pair of values before it skips or reads that
        /// record.
        /// </summary>
        private int m_ISGWIT;//if 0 there is no groundwater interaction
        /// <summary>
        /// These three flags come from the header only for versions 8500, 8600 and 8700 and later,
        /// and are 0 otherwise. Each nonzero flag adds trailing records of LC floats to a block,
        /// and ISRAINEVAP adds two of them.
        /// </summary>
        private int m_ISDRYWASTE;
        private int m_ISICEFLUX;
        private int m_ISRAINEVAP;

        /// <summary>
        /// Holds 1-based L values of the source/sink cells in the order of the QSUM record. It
        /// stays null until a version 8400+ header with NBCS &gt; 0 is read.
        /// </summary>
        private int[] m_LBCS;
        /// <summary>
        /// These face lists give the L value of each entry, in the order of the matching face
        /// record: south, west, east, then north.
        /// </summary>
        private int[] m_LPBS;
        private int[] m_LPBW;
        private int[] m_LPBE;
        private int[] m_LPBN;

        // Boundary Condition Outputs at Each Timestep
        private float[][] m_QSUM;// boundary inflow or outflow
        /// <summary>
        /// Filled only by the mass-balance readers, indexed [selected time][LBCS position][layer].
        /// </summary>
        private float[][][] m_QBC;// boundary inflow or outflow distributed over vertical per station - stations are not equal to boundaries
        private float[][] m_QSUME;// exchange flows
        private float[][] m_QGW;//water volume infiltration/exfiltration form/to groundwater model
        private float[][][] m_QBCS;//open boundary flow south
        private float[][][] m_QBCW;//open boundary flow west
        private float[][][] m_QBCE;//open boundary flow east
        private float[][][] m_QBCN;//open boundary flow north
        private float[][][] m_QCTUS;//flow through hydraulic structure in U and S direction
        private float[][][] m_QCTDS;//flow through hydraulic structure in U and S direction

        /// <summary>
        /// This array and the four float arrays below are filled by Load_HS_Group with one entry
        /// per structure in the file, not per cell of a group.
        /// </summary>
        private int[] m_STATE;//state of Hs controlled by n'th ts (n is up to number of hs only for those that are controlled) 
        private float[] m_FLOW;//flow through ctrled Hs
        private float[] m_HEIGHT;//height of ctrled Hs
        private float[] m_WIDTH;//width of ctrled Hs
        private float[] m_SILL;//sill elevation of ctrled Hs  

        //NOTE: IC(2..ICM - 1), JC(2..JCM - 1), KC - 1..KC, LC(2..LCM - 1), nbcs
        //      LBCS(nbcn), LPBS(npbs), LPBW(npbw), LPBE(npbe), LPBN(npbn)
        //NOTE: POSITIONS in OutputBC file (version 8400 and later) -- 
        /*
            1 Int32 HEADSIZ
            1 Int32 BLOCKSIZ
            1 Int32 IC
            1 Int32 JC
            1 Int32 KC
            1 Int32 LC
            1 Int32 NBCS
            1 Int32 NBCCELLS
            1 Int32 NBCCELLLIST
            * Int32*NBCCELLLIST  ; size is NBCCELLLIST
            1 Int32 NPBS
            1 Int32 NPBW
            1 Int32 NPBE
            1 Int32 NPBN
            1 Int32 NQCTL
            1 Int32 NQWR
            1 Int32 NQCTLSER 
            1 Int32 NQCTLRULES
            1 Int32 NGWSER
            1 Int32 ISGWIT
            * Int32*NBCS
            * Int32* NPBS
            * Int32* NPBW
            * Int32* NPBE
            * Int32* NPBN
            1 Int32 ISDRYWASTE (version 8500 and later)
            1 Int32 ISICEFLUX (version 8600 and later)
            1 Int32 ISRAINEVAP (version 8700 and later)
            ----------------Start of time step -------------
            1 Double TIMESTEP
            **CELLSIZE = SIZE OF FLOAT (4)
            * CELLSIZE * LC; QSUME
            #KC>1 - CELLSIZE * KC * NBCS; each float has a KC value for each cell in LBCS list
            #KC>1 & (NGWSER>0 | ISGWIT<>0) - groundwater block
            * CELLSIZE * KC * NPBS
            * CELLSIZE * KC * NPBW
            * CELLSIZE * KC * NPBE
            * CELLSIZE * KC * NPBN
            * CELLSIZE*KC*NQCTL*2; each float has a KC value for U and S direction flow per gates
            #NQCTLSER>0 | NQCTLRULES>0 - CELLSIZE * NQCTL * 7:
                Int32 STATE * NQCTL
                8 bytes * NQCTL
                FLOW * NQCTL
                HEIGHT * NQCTL
                WIDTH * NQCTL
                SILL * NQCTL
            #NQWR>0 - CELLSIZE * NQWR * 2
            #ISDRYWASTE<>0 - CELLSIZE * LC
            #ISICEFLUX<>0 - CELLSIZE * LC
            #ISRAINEVAP<>0 - CELLSIZE * LC * 2
        */


        public OutputBC(Model model, string fileName = "") : base(model, fileName)
        {
            // Resets the version bound kept by Output before anything is read.
            m_verMax = 0;

            EVRALIX.Data.InputDataModels.boundary_conditions bc = model.JsonInputData.boundary_conditions;
            EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary.OpenBoundaries openinfo = bc.openbc;
            // These counts decide how many face bytes the readers skip. Until a scanned header
            // overrides them, they come from the input.
            m_NPBS = openinfo.CellCount(FaceType.South);
            m_NPBW = openinfo.CellCount(FaceType.West);
            m_NPBE = openinfo.CellCount(FaceType.East);
            m_NPBN = openinfo.CellCount(FaceType.North);

            m_NQSIJ = bc.psbc.CellCount;
            m_NQCTL = bc.structurebc.CellCount;
            m_NQWR = bc.wrbc.CellCount;
            m_NQJP = bc.jpbc.CellCount;

            m_NQCTLSER = model.JsonInputData.boundary_conditions.structurebc.NumberOfTimeSeries;
            m_NQCTRULES = model.JsonInputData.boundary_conditions.structurebc.NumberOfRules;

            // Both groundwater values start at zero, so no groundwater record is skipped until a
            // scan, ScanData7300 or a mass-balance read sets them.
            m_NGWSER = 0;
            m_ISGWIT = 0;

            // For example, 3 south cells, 2 point sources and 1 structure cell give 3 + 1 + 2 = 6.
            m_nBCs = m_NPBS + m_NPBW + m_NPBE + m_NPBN + m_NQJP + m_NQCTL + m_NQWR + m_NQSIJ;
            m_model = model;
            // Estimates 4 bytes per BC plus 20 integers, so 6 BCs give (6 + 20) * 4 = 104 bytes.
            // Both scan methods overwrite it with the size stored in the file.
            m_HeaderSize = (m_nBCs + 20) * 4;
            // Before a scan the time is read 4 bytes into a block and the fields start at byte 8.
            // ScanData8400 moves the time to byte 0.
            m_TimeOffset = 4;
            m_FieldOffset = 8;
            m_CellSize = 4;
            // An explicit file name is passed to the base class; only an empty one falls back to
            // the default output path.
            if (string.IsNullOrEmpty(fileName))
                m_FileName = Path.Combine(model.WorkPath, @"#output\EE_BC.OUT");
        }

        #region Properties

        /// <summary>
        /// These five arrays hold the last controlled-structure record that Load_HS_Group read, and
        /// stay null until it has run.
        /// </summary>
        public int[] STATE { get { return m_STATE; } }//state of Hs controlled by n'th ts (n is up to number of hs only for those that are controlled)
        public float[] FLOW { get { return m_FLOW; } }//flow through ctrled Hs
        public float[] HEIGHT { get { return m_HEIGHT; } }//height of ctrled Hs
        public float[] WIDTH { get { return m_WIDTH; } }//width of ctrled Hs
        public float[] SILL { get { return m_SILL; } }//sill elevation of ctrled Hs  

        /// <summary>
        /// Counts reflect the input-based constructor values until a header is read. The L lists
        /// stay null until a version 8400+ header lists them.
        /// </summary>
        public int NBCS { get { return m_nBCs; } }
        public int[] LBCS { get { return m_LBCS; } }
        public int NPBS { get { return m_NPBS; } }
        public int[] LPBS { get { return m_LPBS; } }
        public int NPBW { get { return m_NPBW; } }
        public int[] LPBW { get { return m_LPBW; } }
        public int NPBE { get { return m_NPBE; } }
        public int[] LPBE { get { return m_LPBE; } }
        public int NPBN { get { return m_NPBN; } }
        public int[] LPBN { get { return m_LPBN; } }
        public int[] BcCells { get { return m_BCCells; } }
        public int NQCTL { get { return m_NQCTL; } }
        public float[][][] QBC { get { return m_QBC; } }
        public float[][] QSUM { get { return m_QSUM; } }
        public float[][] QSUME { get { return m_QSUME; } }
        public float[][] QGW { get { return m_QGW; } }
        public float[][][] QBCS { get { return m_QBCS; } }
        public float[][][] QBCW { get { return m_QBCW; } }
        public float[][][] QBCE { get { return m_QBCE; } }
        public float[][][] QBCN { get { return m_QBCN; } }
        public float[][][] QCTUS { get { return m_QCTUS; } }
        public float[][][] QCTDS { get { return m_QCTDS; } }
        #endregion

        #region Read/Open/Scan Methods

        /// <summary>
        /// Opens the stored file without scanning, so the header counts, block size and offsets
        /// keep their last values.
        /// </summary>
        public void Open()
        {
            Open(m_FileName);
        }

        /// <summary>
        /// returns aggregated qbc data 
        /// </summary>
        /// <param name="timeIdx"></param>
        /// <param name="cell"></param>
        /// <returns></returns>
        public bool Load_BC_Cell(int timeIdx, Cell cell)
        {
            try
            {
                // Points at the field data of block timeIdx, just past the double time value.
                long pos = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
                long p = 0;
                int i = 0;
                float[][][] qbc = null;

                BoundaryCell bcCell = m_model.BoundaryConditionRepository.FindBCCell(cell, null);
                if (bcCell == null) //this cell is not a BC cell
                    return false;

                byte[] buffer = null;
                BoundaryGroupBase bcGroup = m_model.BoundaryConditionRepository.FindBcGroup(cell);

                // This is the cell's position in LBCS, found by ID + 1, or -1. A result of -1, or
                // KC == 1, sends even a multi-layer grid to the single-value branch below.
                int cellIdx = this.FindBCCellList(cell);
                bool isOpenBoundary = bcGroup != null && bcGroup.Type == BoundaryType.Open;
                // Groups without open options default to South, whose record starts at the first
                // face offset.
                FaceType face = ((bcGroup as OpenBcGroup)?.Options?.Face) ?? FaceType.South;

                //-1 means this bc cell is not found in the bcCell list of past time
                if (cellIdx != -1 && KC > 1)
                {//Skip forward BC time series and QSME
                    if (isOpenBoundary)
                    {
                        // Skips QSUME (LC floats) and QSUM (nBCs * KC floats). For example, LC =
                        // 100, nBCs = 5 and KC = 3 give pos + 400 + 60.
                        p = pos + m_LC * 4 + m_nBCs * 4 * m_KC;

                        // Skips the groundwater record, sized here at KC - KL + 1 floats for each
                        // of the first LC grid cells.
                        if (m_NGWSER > 0 || m_ISGWIT != 0)
                        {
                            int numberOfLayers = 0;
                            for (int j = 0; j < m_LC; j++)
                            {
                                numberOfLayers = m_KC - m_model.Grid.Cells[j].KL + 1;
                                p += numberOfLayers * 4;
                            }
                        }

                        // Face records are stored South, West, East, North with KC floats per
                        // cell. For example, East with NPBS = 4, NPBW = 2 and KC = 3 adds 6 * 12 =
                        // 72 bytes.
                        if (face == FaceType.West)
                            p += m_NPBS * 4 * KC;
                        else if (face == FaceType.East)
                            p = p + (m_NPBS + m_NPBW) * 4 * KC;
                        else if (face == FaceType.North)
                            p = p + (m_NPBS + m_NPBW + m_NPBE) * 4 * KC;

                        int idxInGroup = 0;
                        var group = bcGroup;
                        // The cell's index within its group is used as its entry in the face
                        // record, so the two orders are taken to match.
                        idxInGroup = group.FindBcCellIndex(cell.Col, cell.Row);

                        if (idxInGroup >= 0)
                        {
                            p += idxInGroup * 4 * KC;

                            if (!Goto(p))
                                return false;
                            buffer = m_Reader.ReadBytes(m_KC * 4);

                            this.m_QSUM = new float[1][];
                            this.m_QSUM[0] = new float[m_KC];
                            for (int j = 0; j < m_KC; j++)
                            {
                                m_QSUM[0][j] = BitConverter.ToSingle(buffer, j * 4);
                            }

                        }
                    }
                    else
                    {
                        // A non-open cell in LBCS is found by its list position, KC floats per
                        // entry, just after QSUME.
                        p = pos + m_LC * 4 + cellIdx * 4 * KC;

                        if (!Goto(p))
                            return false;
                        buffer = m_Reader.ReadBytes(m_KC * 4);
                        this.m_QSUM = new float[1][];
                        this.m_QSUM[0] = new float[m_KC];
                        for (int j = 0; j < m_KC; j++)
                        {
                            m_QSUM[0][j] = BitConverter.ToSingle(buffer, j * 4);
                        }
                    }
                }
                else
                {
                    p = pos;
                    if (isOpenBoundary)
                    {
                        // This branch skips neither QSUM nor groundwater and counts one float per
                        // face entry.
                        p += m_LC * 4;

                        if (face == FaceType.West)
                            p += m_NPBS * 4;
                        else if (face == FaceType.East)
                            p += (m_NPBS + m_NPBW) * 4;
                        else if (face == FaceType.North)
                            p += (m_NPBS + m_NPBW + m_NPBE) * 4;

                        BoundaryGroupBase group = bcGroup;
                        int idxInGroup = group.FindBcCellIndex(cell.Col, cell.Row);
                        if (idxInGroup >= 0)
                        {
                            p += idxInGroup * 4;
                            if (!Goto(p))
                                return false;
                            buffer = m_Reader.ReadBytes(4);
                            this.m_QSUM = new float[1][];
                            this.m_QSUM[0] = new float[1];
                            m_QSUM[0][0] = BitConverter.ToSingle(buffer, 0);
                        }
                    }
                    else
                    {
                        // Non-open cells read QSUME directly, at the float indexed by cell.ID - 1.
                        p = pos + (cell.ID - 1) * 4;

                        if (!Goto(p))
                            return false;
                        buffer = m_Reader.ReadBytes(4);

                        this.m_QSUM = new float[1][];
                        this.m_QSUM[0] = new float[1];
                        m_QSUM[0][0] = BitConverter.ToSingle(buffer, 0);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to load BC cell. " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// returns 2D m_Qsum : BC time series for each cell of a group
        /// </summary>
        /// <param name="bcGroup"></param>
        public bool Load_BC_Group(int timeIdx, BoundaryGroupBase bcGroup, bool readDS)
        {
            // { "BCOUT_QBC_BC_HT", DSIIDReservedTypes.ID_BC_HT },
            // ( KC.GT.1 ) THEN
            //      READ(BCO) ((QSUM(L,K), L=1,LCM), K=1,KC),
            //      # ((((QBC(NW,L,K), L=1,LCM), K=1,KC), NW=1, NQXYSER),
            //      #  ((((QBCGW(L,K), L=1,LCM), K=1,KC), themes below
            //      ## ((QBCS(L,K), L=1,LCM), K=1,KC),(QBCW(L,K), L=1,LCM), K=1,KC),(QBCE(L,K), L=1,LCM), K=1,KC),(QBCN(L,K), L=1,LCM), K=1,KC),
            // { "BCOUT_QHS_HS_HT", DSIIDReservedTypes.ID_HS_HT },
            //      ## ((QCTUS(NW,L,K), L=1,LCM), K=1,KC), (QCTDS(NW,L,K), L=1,LCM), K=1,KC), NW=1,NQCTL)
            //      #  (XG(I),YG(I)), NW=1,NQWR),
            // { "BCOUT_STATEHS_HS_HT", DSIIDReservedTypes.ID_HS_HT },
            //      ## ((NSTR(NW,NS),NS=1,NQCTLSER),NW=1,NQCTL)
            //      #  ((((BCQWR(NW,NS),NS=1,NQWRSERQ),NW=1,NQWR),
            //      #  ((((BCSALWR(NW,NS,NST), NST=1,NSTM),NS=1,NQWRSERS),NW=1,NQWR),
            //      #  ((((BCTMPWR(NW,NS,NST),NST=1,NSTM),NS=1,NQWRSERT),NW=1,NQWR))
            // { "BCOUT_QHS_HS_HT_WD", DSIIDReservedTypes.ID_HS_HT },
            //      ## ((HQCTL(NW,NST),NST=1,NQCTLSER),NW=1,NQCTL),
            //      ## ((WQCTL(NW,NST),NST=1,NQCTLSER),NW=1,NQCTL),
            //      ## ((ZQCTL(NW,NST),NST=1,NQCTLSER),NW=1,NQCTL),
            //      ## (AHGT(3,NW),NW=1,NQCTL),
            //      ## ((NSTR(NW,NS),NS=1,NQCTLSER),NW=1,NQCTL)
            // ELSE
            //     READ(BCO) (QSUM(L),     L=1,LCM),
            //      #  ((QBC(NW,L), L=1,LCM), NW=1,NQSER),
            //      #  (QBCS(L),    L=1,LCM),
            //      #  (QBCW(L),    L=1,LCM),
            //      #  (QBCE(L),    L=1,LCM),
            //      #  (QBCN(L),    L=1,LCM),
            //      #  ((QCTUS(NW,L), L=1,LCM), (QCTDS(NW,L), L=1,LCM), NW=1,NQCTL),
            //      #  ((NSTR(NW,NS), NS=1,NQCTLSER), NW=1,NQCTL),
            //      #  ((((BCQWR(NW,NS), NS=1,NQWRSERQ), NW=1,NQWR), ((BCSALWR(NW,NS,NST), NST=1,NSTM), NS=1,NQWRSERS), NW=1,NQWR), ((((BCTMPWR(NW,NS,NST), NST=1,NSTM), NS=1,NQWRSERT), NW=1,NQWR), QBCGW(L),   L=1,LCM
            //      #  ((HQCTL(NW,NST), NST=1,NQCTLSER), NW=1,NQCTL),
            //      #  ((WQCTL(NW,NST), NST=1,NQCTLSER), NW=1,NQCTL),
            //      #  ((ZQCTL(NW,NST), NST=1,NQCTLSER), NW=1,NQCTL),
            //      #  (AHGT(3,NW), NW=1,NQCTL),
            //      #  ((NSTR(NW,NS), NS=1,NQCTLSER), NW=1,NQCTL)

            try
            {
                if (bcGroup == null)
                {
                    this.ErrorMessage = "BCG-NULL: bcGroup is null";
                    return false;
                }

                // The file must already be open, because this method never opens it.
                if (!this.m_IsOpened)
                {
                    this.ErrorMessage = $"BCG-NOTOPEN: file not open (scan={this.m_IsScanned}, blockSize={m_BlockSize}, headerSize={m_HeaderSize})";
                    return false;
                }


                long pos = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
                long p = 0;
                int i = 0;
                bool found = false;
                int j = 0;
                bool isOpenBoundary = bcGroup.Type == BoundaryType.Open;
                FaceType face = ((bcGroup as BoundaryConditions.OpenBcGroup)?.Options?.Face) ?? FaceType.South;
                byte[] buffer = null;
                int numberOfCells = bcGroup.CellCnt();
                // Row i belongs to the group's i-th cell, and rows that are never filled stay
                // null.
                this.m_QSUM = new float[numberOfCells][];

                if (KC > 1)
                {
                    if (isOpenBoundary)
                    {
                        // Uses the same face-record skip as Load_BC_Cell: QSUME, then QSUM, then
                        // groundwater, then the earlier faces.
                        p = pos + m_LC * 4 + m_nBCs * 4 * m_KC;

                        if (m_NGWSER > 0 || m_ISGWIT != 0)
                        {
                            int numberOfLayers = 0;
                            for (int k = 0; k < m_LC; k++)
                            {
                                numberOfLayers = m_KC - m_model.Grid.Cells[k].KL + 1;
                                p += numberOfLayers * 4;
                            }
                        }

                        if (face == FaceType.West)
                            p += m_NPBS * 4 * KC;
                        else if (face == FaceType.East)
                            p = p + (m_NPBS + m_NPBW) * 4 * KC;
                        else if (face == FaceType.North)
                            p = p + (m_NPBS + m_NPBW + m_NPBE) * 4 * KC;

                        i = 0;
                        if (!Goto(p))
                        {
                            ErrorMessage = $"BCG-GOTO1: Goto failed KC>1 open, pos={p} fileSize={m_FileSize} face={face} tIdx={timeIdx} hdr={m_HeaderSize} blk={m_BlockSize} LC={m_LC} nBCs={m_nBCs} KC={m_KC} NPBS={m_NPBS}";
                            return false;
                        }
                        // Reads numberOfCells * KC floats from the start of this face's record and
                        // gives row i to the group's i-th cell.
                        byte[] rawBcData = m_Reader.ReadBytes(numberOfCells * m_KC * 4);


                        int rawDataIdx = 0;
                        for (i = 0; i < numberOfCells; i++)
                        {
                            m_QSUM[i] = new float[m_KC];
                            for (int k = 0; k < m_KC; k++)
                            {
                                this.m_QSUM[i][k] = BitConverter.ToSingle(rawBcData, rawDataIdx);
                                rawDataIdx += 4;
                            }
                        }

                    }
                    else
                    {
                        p = pos + m_LC * 4;

                        if (!Goto(p))
                        {
                            ErrorMessage = $"BCG-GOTO2: Goto failed KC>1 non-open, pos={p} fileSize={m_FileSize} tIdx={timeIdx}";
                            return false;
                        }

                        // Reads the whole QSUM record and walks it in LBCS order. Each entry whose
                        // cell belongs to the group is copied to the row given by the group's own
                        // index for that cell.
                        byte[] rawBcData = m_Reader.ReadBytes(m_nBCs * m_KC * 4);

                        int rawDataIdx = 0;
                        for (i = 0; i < m_nBCs; i++)
                        {
                            BoundaryCell bc = null;
                            // LBCS holds 1-based L values, and L - 1 is the index passed to
                            // Grid.Cell.
                            Cell lc = m_model.Grid.Cell(this.m_LBCS[i] - 1);
                            if( lc != null )
                                bc = bcGroup.FindBcCell(lc.Col, lc.Row);
                            if (bc != null)
                            {
                                found = true;
                                j = bcGroup.FindBcCellIndex(lc.Col, lc.Row);
                                m_QSUM[j] = new float[m_KC];
                                for (int k = 0; k < m_KC; k++)
                                {
                                    m_QSUM[j][k] = BitConverter.ToSingle(rawBcData, rawDataIdx);
                                    rawDataIdx += 4;
                                }

                                // Here rawDataIdx has already moved KC floats, so continue skips
                                // the advance at the bottom of the loop. A one-cell group stops at
                                // its first match.
                                if( numberOfCells >= 2 ) 
                                {
                                    continue;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // Entries that do not belong to the group are passed over by KC
                            // floats.
                            rawDataIdx += 4 * m_KC;
                        }

                        if (!found)
                            m_QSUM = null;
                    }
                }
                else if (numberOfCells > 0)
                {
                    this.m_QSUM = new float[numberOfCells][];

                    if (isOpenBoundary)
                    {
                        // With KC == 1 each face entry is one float, so the read covers exactly
                        // one value per group cell.
                        p = pos + m_LC * 4;

                        if (face == FaceType.West)
                            p += m_NPBS * 4;
                        else if (face == FaceType.East)
                            p += (m_NPBS + m_NPBW) * 4;
                        else if (face == FaceType.North)
                            p += (m_NPBS + m_NPBW + m_NPBE) * 4;

                        if (!Goto(p))
                        {
                            ErrorMessage = $"BCG-GOTO3: Goto failed K=1 open, pos={p} fileSize={m_FileSize} face={face} tIdx={timeIdx} hdr={m_HeaderSize} blk={m_BlockSize} LC={m_LC} NPBS={m_NPBS}";
                            return false;
                        }
                        byte[] rawBcData = m_Reader.ReadBytes(numberOfCells * m_KC * 4);
                        int dataIdx = 0;
                        for (i = 0; i < numberOfCells; i++)
                        {
                            m_QSUM[i] = new float[m_KC];
                            for (int k = 0; k < m_KC; k++)
                            {
                                m_QSUM[i][k] = BitConverter.ToSingle(rawBcData, dataIdx);
                                dataIdx += 4;
                            }
                        }
                    }
                    else
                    {
                        // Each row reads QSUME at its grid cell's ID - 1. A cell with no grid cell
                        // keeps a single 0.
                        i = 0;
                        for (i = 0; i < numberOfCells; i++)
                        {
                            m_QSUM[i] = new float[1];
                            var group = bcGroup;
                            Cell targetCell = group.GetGridCell(i, 0);
                            if (targetCell != null)
                            {
                                p = pos + (targetCell.ID - 1) * 4;
                                if (!Goto(p))
                                {
                                    ErrorMessage = $"BCG-GOTO4: Goto failed K=1 non-open cell, pos={p} fileSize={m_FileSize} cellID={targetCell.ID} tIdx={timeIdx}";
                                    return false;
                                }

                                buffer = m_Reader.ReadBytes(4);
                                // A read past the end of the file returns fewer bytes, and an
                                // empty buffer is reported instead of reaching BitConverter.
                                if (buffer == null || buffer.Length < 1)
                                {
                                    ErrorMessage = $"BCG-BUF: buffer empty K=1 non-open, pos={p} tIdx={timeIdx}";
                                    return false;
                                }
                                m_QSUM[i][0] = BitConverter.ToSingle(buffer, 0);
                            }
                        }
                    }
                }
                else
                    m_QSUM = null;

                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = "BCG-EX: " + ex.GetType().Name + ": " + ex.Message;
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to load BC group. " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// reads state, flow, height, width and sill of the controlled hydraulic structures
        /// </summary>
        /// <param name="bcGroup"></param>
        public bool Load_HS_Group(int timeIdx, BoundaryGroupBase bcGroup, bool readDS)
        {
            try
            {
                if (bcGroup == null)
                    return false;

                long pos = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
                long p = 0;
                int i = 0;
                bool found = false;
                int j = 0;
                int idx = 0;
                bool isOpenBoundary = bcGroup.Type == BoundaryType.Open;

                byte[] buffer = null;
                int numberOfCells = 0;
                float[] buffer1;

                if ((m_NQCTL > 0 && bcGroup.Type == BoundaryType.HydrStructure))
                {
                    if (KC > 1)
                    {
                        // When KC > 1 this skips QSUME, QSUM and the groundwater record. With KC
                        // == 1 only QSUME is skipped.
                        p = pos + 4 * m_LC + m_nBCs * 4 * KC;

                        if (m_NGWSER > 0 || m_ISGWIT != 0)
                        {
                            int numberOfLayers = 0;
                            for (int k = 0; k < m_LC; k++)
                            {
                                numberOfLayers = m_KC - m_model.Grid.Cells[k].KL + 1;
                                p += numberOfLayers * 4;
                            }
                        }


                    }
                    else
                    {
                        p = pos + 4 * m_LC;
                    }
                    // Then skips the four face records and the U and S records of every structure
                    // (2 * KC floats each) to land on the controlled record.
                    p += (m_NPBS + m_NPBW + m_NPBE + m_NPBN) * 4 * KC;
                    p += m_NQCTL * 2 * KC * 4;


                    if (!Goto(p))
                        return false;

                    // The controlled record holds NQCTL * 7 four-byte values; NQCTL = 2, for
                    // example, gives 56 bytes, split below.
                    byte[] rawBcData = m_Reader.ReadBytes(m_NQCTL * 7 * 4);

                    m_STATE = new int[m_NQCTL];
                    m_FLOW = new float[m_NQCTL];
                    m_HEIGHT = new float[m_NQCTL];
                    m_WIDTH = new float[m_NQCTL];
                    m_SILL = new float[m_NQCTL];
                    idx = 0;
                    for (i = 0; i < m_NQCTL; i++)
                    {
                        m_STATE[i] = BitConverter.ToInt32(rawBcData, idx);
                        idx += 4;
                    }
                    // Passes over the 8 bytes per structure that lie between STATE and FLOW in the
                    // layout.
                    idx += (8 * m_NQCTL);

                    for (i = 0; i < m_NQCTL; i++)
                    {
                        m_FLOW[i] = BitConverter.ToSingle(rawBcData, idx);
                        idx += 4;
                    }

                    for (i = 0; i < m_NQCTL; i++)
                    {
                        m_HEIGHT[i] = BitConverter.ToSingle(rawBcData, idx);
                        idx += 4;
                    }
                    for (i = 0; i < m_NQCTL; i++)
                    {
                        m_WIDTH[i] = BitConverter.ToSingle(rawBcData, idx);
                        idx += 4;
                    }
                    for (i = 0; i < m_NQCTL; i++)
                    {
                        m_SILL[i] = BitConverter.ToSingle(rawBcData, idx);
                        idx += 4;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to load BC group. " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// returns cell index from past cell index (cell count) list 
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        private int FindBCCellList(Cell cell)
        {
            int cellIndex = -1;
            for (int i = 0; i < m_nBCs; i++)
            {
                if (cell.ID + 1 == m_LBCS[i])
                {
                    cellIndex = i;
                    break;
                }
            }
            return cellIndex;
        }

        /// <summary>
        /// returns total volumetric flow of a group. Positive values are inflow, negative values are outflow ft3/sec
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public float SumData(int type)
        {
            float[][] x_in = null;
            if (type == 1)
                x_in = m_QSUM;

            if (x_in == null)
                return 0f;

            float Vin = 0;

            int fList = x_in.Length;
            for (int i = 0; i < fList; i++)
            {
                if (x_in[i] != null)
                    Vin += x_in[i].Sum();
            }

            return Vin;
        }

        /// <summary>
        /// Returns the same total and also splits it: positives go to Vinout[0] and negatives to
        /// Vinout[1]. For example, {1, -2} and {3} give 4 and -2 with a return of 2. Zeros count in
        /// neither, and Vinout stays {0, 0} on an early return.
        /// </summary>
        public float SumData(int type, out double[] Vinout)
        {
            Vinout = new double[] { 0, 0 };
            float[][] x_in = null;
            if (type == 1)
                x_in = m_QSUM;

            if (x_in == null)
                return 0f;

            float Vin = 0;

            int fList = x_in.Length;
            for (int i = 0; i < fList; i++)
            {
                if (x_in[i] != null)
                {
                    for (int k = 0; k < x_in[i].Length; k++)
                    {
                        float t = x_in[i][k];

                        if (t > 0)
                        {
                            Vinout[0] += t;
                        }

                        if (t < 0)
                        {
                            Vinout[1] += t;
                        }

                        Vin += t;
                    }
                }
            }
            return Vin;
        }

        /// <summary>
        /// Returns quietly if the file is missing or the base open fails. Only a call with isScan
        /// set, when no scan has run yet, reads the header, choosing the reader from the version in
        /// m_ver.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            if (File.Exists(fileName) == false)
                return;

            base.Open(fileName);
            if (!this.m_IsOpened)
                return;

            if (isScan && !m_IsScanned)
            {
                m_items.Clear();
                if (m_ver >= 8400)
                    m_IsScanned = ScanData8400();
                else
                    m_IsScanned = ScanData7300();
                // The file name is stored only after a scan, so a plain Open of another path
                // leaves m_FileName as it was.
                m_FileName = fileName;
            }
        }

        /// <summary>
        /// Reads the header in the order of the layout note: sizes, grid dimensions, BC counts, the
        /// BC cell list, structure and groundwater counts, then LBCS and the four face lists. Any
        /// list whose count is zero keeps its previous value. Always returns true; a short file
        /// makes ReadInt32 throw.
        /// </summary>
        public bool ScanData8400()
        {
            m_TimeIsDouble = true;

            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_nBCs = m_Reader.ReadInt32();
            m_nBCCells = m_Reader.ReadInt32();
            m_nBCCellList = m_Reader.ReadInt32();
            if (m_nBCCellList > 0)
            {
                m_BCCells = new int[m_nBCCellList];
                for (int i = 0; i < m_nBCCellList; i++)
                    m_BCCells[i] = m_Reader.ReadInt32();
            }
            m_NPBS = m_Reader.ReadInt32();
            m_NPBW = m_Reader.ReadInt32();
            m_NPBE = m_Reader.ReadInt32();
            m_NPBN = m_Reader.ReadInt32();
            m_NQCTL = m_Reader.ReadInt32();
            m_NQWR = m_Reader.ReadInt32();
            m_NQCTLSER = m_Reader.ReadInt32();
            m_NQCTRULES = m_Reader.ReadInt32();
            m_NGWSER = m_Reader.ReadInt32(); ;
            m_ISGWIT = m_Reader.ReadInt32(); ;
            if (m_nBCs > 0)
            {
                m_LBCS = new int[m_nBCs];
                for (int i = 0; i < m_nBCs; i++)
                    m_LBCS[i] = m_Reader.ReadInt32();
            }
            if (m_NPBS > 0)
            {
                m_LPBS = new int[m_NPBS];
                for (int i = 0; i < m_NPBS; i++)
                    m_LPBS[i] = m_Reader.ReadInt32();
            }
            if (m_NPBW > 0)
            {
                m_LPBW = new int[m_NPBW];
                for (int i = 0; i < m_NPBW; i++)
                    m_LPBW[i] = m_Reader.ReadInt32();
            }
            if (m_NPBE > 0)
            {
                m_LPBE = new int[m_NPBE];
                for (int i = 0; i < m_NPBE; i++)
                    m_LPBE[i] = m_Reader.ReadInt32();
            }
            if (m_NPBN > 0)
            {
                m_LPBN = new int[m_NPBN];
                for (int i = 0; i < m_NPBN; i++)
                    m_LPBN[i] = m_Reader.ReadInt32();
            }

            // Each trailing flag is present only from its own version on, so older files read
            // nothing for it and keep 0.
            m_ISDRYWASTE = (m_ver >= 8500) ? m_Reader.ReadInt32() : 0;
            m_ISICEFLUX = (m_ver >= 8600) ? m_Reader.ReadInt32() : 0;
            m_ISRAINEVAP = (m_ver >= 8700) ? m_Reader.ReadInt32() : 0;

            m_TimeIsDouble = true;
            // Time is a double at byte 0 of each block, so the fields start at byte 8 and the
            // field size is the block size less 8.
            m_TimeOffset = 0;
            m_FieldOffset = 8; //Double Time
            m_FieldSize = m_BlockSize - m_FieldOffset;



            return true;
        }

        /// <summary>
        /// Reads the older header, which holds only its own size, the BC counts and the cell list.
        /// The block size is then rebuilt from grid sizes and counts taken from the model. For
        /// example, LC = 100, KC = 3, nBCs = 5, no groundwater and 4 south cells give 8 + 400 + 60
        /// + 48 = 516 bytes.
        /// </summary>
        public bool ScanData7300()
        {
            m_LC = m_model.Grid.LC;
            m_KC = m_model.Grid.KC;
            long HEADSIZ = m_Reader.ReadInt32();
            m_HeaderSize = HEADSIZ;
            m_TimeIsDouble = true;

            m_nBCs = m_Reader.ReadInt32();
            m_nBCCells = m_Reader.ReadInt32();
            m_nBCCellList = m_Reader.ReadInt32();
            m_BCCells = new int[m_nBCCellList];
            for (int isize = 0; isize < m_nBCCellList; isize++)
                m_BCCells[isize] = m_Reader.ReadInt32();

            if (m_KC > 1)
            {
                m_BlockSize = 8 + m_LC * 4; // {Double Time, QSUME}
                m_BlockSize += m_nBCs * 4 * m_KC;

                m_NGWSER = m_model.GroundwaterModule.GWSeries.Length;
                m_ISGWIT = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option;
                if (m_NGWSER > 0 || m_ISGWIT != 0)
                {
                    // In this older layout the groundwater record counts as one float per cell.
                    m_BlockSize += m_LC * 4;
                }
            }
            else
            {
                m_BlockSize = 8 + m_LC * 4; // {Double Time, QSUME}
            }

            // Face counts here are still the constructor's input-based values, because this header
            // does not carry them.
            m_BlockSize += m_NPBS * m_KC * 4;
            m_BlockSize += m_NPBW * m_KC * 4;
            m_BlockSize += m_NPBE * m_KC * 4;
            m_BlockSize += m_NPBN * m_KC * 4;

            m_FieldOffset = 8;
            m_FieldSize = m_BlockSize - m_FieldOffset;

            return true;
        }

        /// <summary>
        /// Returns an array indexed [0][cell][0]. Values are written only for parID QGW when KC
        /// &gt; 1 and the block has a groundwater record, one float per requested cell. Opens and
        /// closes the file if it was not open, and returns null when a seek fails.
        /// </summary>
        public float[][][] ReadBCs(Parameters parID, int timeIdx, int[] cellIdx = null)
        {
            // With no cellIdx, all LC model cells are taken in order and cell j reads groundwater
            // float j.
            int numberOfCell = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
            int numberOfTimeStep = 1;
            int numberOfLayer = 1;
            float[][][] qbc = null;
            ArrayResize.Resize3D(ref qbc, numberOfLayer, numberOfCell, numberOfTimeStep);

            bool isopen = this.IsOpened;
            if (!isopen)
                this.Open();

            long pos = m_HeaderSize + timeIdx * m_BlockSize;
            if (!this.Goto(pos + this.m_TimeOffset))
            {
                if (!isopen)
                    this.Close();
                return null;
            }
            pos += m_FieldOffset;

            if (m_KC > 1)
            {
                // Skips QSUME and QSUM to reach the groundwater record.
                pos += 4 * (m_LC + m_nBCs * KC);

                if (m_NGWSER > 0 || m_ISGWIT != 0)
                {
                    long recordSize = m_LC * 4;
                    if (parID == Parameters.QGW)
                    {
                        if (!this.Goto(pos))
                        {
                            if (!isopen)
                                this.Close();
                            return null;
                        }
                        byte[] buffer = m_Reader.ReadBytes(m_LC * 4);

                        for (int j = 0; j < numberOfCell; j++)
                        {
                            int cIdx = (cellIdx == null) ? j : cellIdx[j];
                            // Reads one float per cell at the cell's index in the groundwater
                            // record, which here is LC floats long.
                            qbc[0][j][0] = BitConverter.ToSingle(buffer, cIdx * 4);
                        }
                    }
                    pos += 4 * m_LC;
                }

            }
            else
            {
                pos += 4 * m_LC;
            }

            if (!isopen)
                this.Close();

            return qbc;
        }

        /// <summary>
        /// Builds one time step's flux for the grid's LC cells, with NaN where nothing applies, and
        /// returns it whole or picked at cellIdx (NaN for out-of-range indices). Open-face mode
        /// uses only the face records. Source/sink mode uses QSUME and then overwrites the non-open
        /// LBCS cells. Returns null when a seek fails.
        /// </summary>
        public float[] ReadBCFlux(int timeIdx, int layerOption, int fluxMode, int[] cellIdx = null)
        {
            bool isopen = this.IsOpened;
            if (!isopen)
                this.Open();

            long pos = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            if (!this.Goto(pos))
            {
                if (!isopen)
                    this.Close();
                return null;
            }

            // layer selection: k in [0, KC-1]; -1 sums all layers
            int k = (layerOption > 0 && m_KC > 1) ? Math.Min(layerOption - 1, m_KC - 1) : -1;

            // QSUME(L) -- one float per LC cell
            byte[] QSUME = m_Reader.ReadBytes(4 * m_LC);

            // QSUM(NB, L, K) -- float[nBCs*KC] in record order; read unconditionally (even if later unused)
            byte[] QSUM = (m_KC > 1) ? m_Reader.ReadBytes(4 * m_KC * m_nBCs) : null;

            if (m_KC > 1)
            {
                if (m_NGWSER > 0 || m_ISGWIT != 0)
                {
                    m_Reader.ReadBytes(4 * m_LC);
                }
            }

            // A face with a zero count reads nothing and leaves its buffer null, which ScatterFace
            // ignores.
            byte[] QBCS = m_NPBS > 0 ? m_Reader.ReadBytes(4 * m_KC * m_NPBS) : null;
            byte[] QBCW = m_NPBW > 0 ? m_Reader.ReadBytes(4 * m_KC * m_NPBW) : null;
            byte[] QBCE = m_NPBE > 0 ? m_Reader.ReadBytes(4 * m_KC * m_NPBE) : null;
            byte[] QBCN = m_NPBN > 0 ? m_Reader.ReadBytes(4 * m_KC * m_NPBN) : null;

            if (!isopen)
                this.Close();

            // The result is sized by the grid's LC while the loops use the file's m_LC and L
            // lists, so every write is bounds-checked.
            float[] fullFlux = new float[m_model.Grid.LC];
            for (int i = 0; i < fullFlux.Length; i++) fullFlux[i] = float.NaN;

            if (fluxMode == BCFLUX_OPENFACE)
            {
                // only the face arrays are used in open face mode
                ScatterFace(fullFlux, QBCS, m_LPBS, m_NPBS, k);
                ScatterFace(fullFlux, QBCW, m_LPBW, m_NPBW, k);
                ScatterFace(fullFlux, QBCE, m_LPBE, m_NPBE, k);
                ScatterFace(fullFlux, QBCN, m_LPBN, m_NPBN, k);
            }
            else // BCFLUX_SOURCESINK
            {
                // internal cells come from the source/sink block 
                if ((k < 0 || k == m_KC - 1) && QSUME.Length == 4 * m_LC)
                {
                    for (int L = 0; L < m_LC && L < fullFlux.Length; L++)
                    {
                        float q = BitConverter.ToSingle(QSUME, L * 4);
                        if (q != 0) fullFlux[L] = q;
                    }
                }

                // open faces are excluded from the source/sink records for the same cell
                bool[] isOpen = new bool[fullFlux.Length];
                MarkOpen(isOpen, m_LPBS, m_NPBS);
                MarkOpen(isOpen, m_LPBW, m_NPBW);
                MarkOpen(isOpen, m_LPBE, m_NPBE);
                MarkOpen(isOpen, m_LPBN, m_NPBN);

                // Each LBCS entry takes its KC floats from QSUM, reduced by AggregateFlux; for
                // example, nb = 2 with KC = 3 starts at byte 24. Cells on an open face are
                // skipped.
                if (m_KC > 1 && QSUM != null && m_LBCS != null)
                {
                    // QSUM(NB,...) is filled in LBCS order, so enumerate it the same way
                    for (int nb = 0; nb < m_nBCs && nb < m_LBCS.Length; nb++)
                    {
                        int cell = CellIndexFromL(m_LBCS[nb]);
                        if (cell >= 0 && cell < fullFlux.Length && !isOpen[cell])
                        {
                            fullFlux[cell] = AggregateFlux(QSUM, nb * m_KC * 4, k);
                        }
                    }
                }
                else if (m_LBCS != null)
                {
                    for (int i = 0; i < m_LBCS.Length; i++)
                    {
                        int cell = CellIndexFromL(m_LBCS[i]);
                        if (cell >= 0 && cell < fullFlux.Length && !isOpen[cell])
                            fullFlux[cell] = BitConverter.ToSingle(QSUME, cell * 4);
                    }
                }
            }

            if (cellIdx == null)
                return fullFlux; // full-grid (LC) return 

            float[] result = new float[cellIdx.Length];
            for (int j = 0; j < cellIdx.Length; j++)
            {
                int cid = cellIdx[j];
                result[j] = (cid >= 0 && cid < fullFlux.Length) ? fullFlux[cid] : float.NaN;
            }
            return result;
        }

        // LBCS and LPB* are 1-based LC indices; fullFlux is 0-based
        private static int CellIndexFromL(int L)
        {
            // L = ID + 1, so index = L - 2
            return L - 2;
        }

        /// <summary>
        /// Flags each listed cell whose converted index is in range. count limits how many list
        /// entries are used, and a null list flags nothing.
        /// </summary>
        private void MarkOpen(bool[] isOpen, int[] cells, int count)
        {
            if (cells == null) return;
            for (int n = 0; n < count && n < cells.Length; n++)
            {
                int cell = CellIndexFromL(cells[n]);
                if (cell >= 0 && cell < isOpen.Length) isOpen[cell] = true;
            }
        }

        /// <summary>
        /// Reads the KC floats that start at byteOffset and returns layer k when k &gt;= 0, else
        /// their sum. For example, layers 1.5, -0.5 and 2 with k = -1 give 3. A null buffer gives
        /// NaN.
        /// </summary>
        private float AggregateFlux(byte[] buffer, int byteOffset, int k)
        {
            if (buffer == null) return float.NaN;
            if (k >= 0) return BitConverter.ToSingle(buffer, byteOffset + k * 4);

            float total = 0;
            for (int L = 0; L < m_KC; L++)
                total += BitConverter.ToSingle(buffer, byteOffset + L * 4);
            return total;
        }

        /// <summary>
        /// The offset is counted in floats and turned into bytes here. Cells outside the result are
        /// dropped.
        /// </summary>
        private void ScatterCell(float[] full, int L, byte[] buffer, int floatOffset, int k)
        {
            int cell = CellIndexFromL(L);
            if (cell < 0 || cell >= full.Length) return;
            full[cell] = AggregateFlux(buffer, floatOffset * 4, k);
        }

        /// <summary>
        /// Entry n of a face record starts n * KC floats in, so a south record with KC = 2 puts
        /// entry 3 at float 6.
        /// </summary>
        private void ScatterFace(float[] full, byte[] buffer, int[] cells, int count, int k)
        {
            if (buffer == null || cells == null) return;
            for (int n = 0; n < count && n < cells.Length; n++)
                ScatterCell(full, cells[n], buffer, n * m_KC, k); //4 bytes per float so offset units are floats not bytes
        }

        /// <summary>
        /// Where each block sits within a time step for the flux reads. #QSUM is omitted entirely when KC <= 1
        /// </summary>
        private struct BlockLayout
        {
            /// <summary>
            /// All offsets are in bytes from the start of a block's fields, after the time value.
            /// </summary>
            public long QSume;
            public long QBC;
            public long Faces;
            public long Structs;
            public bool HasQBC;
        }

        /// <summary>
        /// Sizes every record from the header counts and accepts a layout only when their sum
        /// equals the block size less the field offset. The groundwater record is tried at both
        /// sizes. For example, LC = 100, KC = 1, 4 south cells and nothing else needs a 416-byte
        /// field. On success it sets the offsets of QSUME, QSUM, faces and structures; otherwise it
        /// logs and returns false.
        /// </summary>
        private bool ResolveLayout(out BlockLayout layout)
        {
            layout = new BlockLayout();
            if (m_BlockSize <= m_FieldOffset || m_LC < 1) return false;

            // every term is four bytes per scalar
            long qsume = 4L * m_LC;
            // QSUM is present only in multi-layer files.
            long qbc = (m_KC > 1) ? 4L * m_KC * m_nBCs : 0L;
            long faces = 4L * m_KC * (m_NPBS + m_NPBW + m_NPBE + m_NPBN);
            long structs = 4L * m_KC * m_NQCTL * 2L;
            // The controlled-structure record, NQCTL * 7 values, is present when structures have
            // time series or rules.
            long controlled = (m_NQCTLSER > 0 || m_NQCTRULES > 0) ? 4L * m_NQCTL * 7L : 0L;
            long withdrawals = (m_NQWR > 0) ? 4L * m_NQWR * 2L : 0L;
            long dryWaste = (m_ISDRYWASTE != 0) ? qsume : 0L;
            long ice = (m_ISICEFLUX != 0) ? qsume : 0L;
            long rainEvap = (m_ISRAINEVAP != 0) ? 2L * qsume : 0L;

            // the groundwater block is present only when kc > 1 && (ngwser > 0 || isgwit != 0); it is either one
            // value per cell or one value per soil layer of each cell, so both sizes are tried
            long gwDrain = 0;
            // The per-layer groundwater size is KC - KL + 1 floats for each of the first LC grid
            // cells.
            if (m_model?.Grid?.Cells != null)
            {
                for (int n = 0; n < m_LC && n < m_model.Grid.Cells.Count; n++)
                {
                    Cell gridCell = m_model.Grid.Cells[n];
                    if (gridCell != null)
                        gwDrain += 4L * (m_KC - gridCell.KL + 1);
                }
            }
            bool KgreaterThanOne = m_KC > 1;
            bool hasDrains = KgreaterThanOne && (m_NGWSER > 0 || m_ISGWIT != 0);
            long gwCell = KgreaterThanOne ? qsume : 0L;
            // Without a groundwater record the single alternative is the 0 held by a new
            // one-element array.
            long[] gwAlternatives = hasDrains ? new long[] { gwCell, gwDrain } : new long[1];

            long target = m_BlockSize - m_FieldOffset;
            foreach (long groundwater in gwAlternatives)
            {
                if (qsume + qbc + groundwater + faces + structs + controlled + withdrawals
                    + dryWaste + ice + rainEvap == target)
                {
                    layout.QSume = 0;
                    layout.QBC = qsume;
                    // The faces start after QSUME, QSUM and whichever groundwater size matched,
                    // and the structures start after the faces.
                    layout.Faces = qsume + qbc + groundwater;
                    layout.Structs = layout.Faces + faces;
                    layout.HasQBC = m_KC > 1;
                    return true;
                }
            }

            // the block size does not match the header, so the boundary fluxes are unavailable
            LimitedLogger.Log(Constants.ErrorPrefix + $"EE_BC.OUT block layout does not add up (declared field {target} bytes, computed " +
                              $"{qsume + qbc + faces + structs + controlled + withdrawals + dryWaste + ice + rainEvap} without groundwater). " +
                              "Boundary fluxes unavailable.");
            return false;
        }

        /// <summary>
        /// Gives a face record's byte offset from the field start, together with its L list. West
        /// with NPBS = 4 and KC = 2, for example, adds 32 bytes to layout.Faces. Returns false for
        /// an unknown face or a null or empty list.
        /// </summary>
        private bool FaceBlock(FaceType face, BlockLayout layout, out long offset, out int[] cells)
        {
            offset = layout.Faces;
            switch (face)
            {
                case FaceType.South:
                    cells = m_LPBS;
                    break;
                case FaceType.West:
                    offset += 4L * m_KC * m_NPBS;
                    cells = m_LPBW;
                    break;
                case FaceType.East:
                    offset += 4L * m_KC * (m_NPBS + m_NPBW);
                    cells = m_LPBE;
                    break;
                case FaceType.North:
                    offset += 4L * m_KC * (m_NPBS + m_NPBW + m_NPBE);
                    cells = m_LPBN;
                    break;
                default:
                    cells = null;
                    break;
            }
            return cells != null && cells.Length > 0;
        }

        /// <summary>
        /// Returns the positions in the cell list whose cell id is valid, seen for the first time and,
        /// when a claim function is given, accepted by it.
        /// </summary>
        internal static List<int> DistinctCellSlots(
            IReadOnlyList<int> cellIds, System.Func<int, bool> claim)
        {
            var slots = new List<int>();
            if (cellIds == null) return slots;

            var claimed = new HashSet<int>();
            for (int i = 0; i < cellIds.Count; i++)
            {
                int id = cellIds[i];
                // The id is added to the set before claim is asked, so a rejected id still blocks
                // its later repeats. For example, {5, -1, 5, 7} with no claim gives slots {0, 3}.
                if (id < 0 || !claimed.Add(id)) continue;    // a repeat or an invalid cell is skipped
                if (claim == null || claim(id)) slots.Add(i);
            }

            return slots;
        }

        /// <summary>
        /// The flow one boundary group exchanges over a window, snapshot by snapshot.
        /// Each snapshot is weighted by the part of its interval that overlaps the window.
        /// Only files of version 8400 and later are supported.
        /// </summary>
        public BcFluxSeries ReadFluxSeries(BoundaryGroupBase group,
            double time1, double time2, ProgressReporter progress = null, BcCellClaims claims = null)
        {
            // Returns null for a missing group or model, a file older than 8400, a layout that
            // does not add up, fewer than two times, no resolved cell, a short read, cancelled
            // progress or a logged exception. The file is closed again only if this call opened
            // it.
            if (group == null || m_model == null) return null;
            bool isopen = this.IsOpened;
            if (!isopen) this.Open();
            try
            {
                if (!m_IsOpened || m_ver < 8400) return null;
                if (!ResolveLayout(out var L)) return null;

                double[] times = ReadTimes(false);
                if (times == null || times.Length < 2) return null;

                bool isOpenBoundary = group.Type == BoundaryType.Open;

                // Where this group lives in the block, and whether the file lists its cells
                bool lBasedCells;
                long blockOffset;
                int[] lCellIds;
                if (isOpenBoundary)
                {
                    // An open group reads its face record, and its cells are listed by that face's
                    // L list.
                    FaceType face = ((group as BoundaryConditions.OpenBcGroup)?.Options?.Face) ?? FaceType.South;
                    if (!FaceBlock(face, L, out blockOffset, out lCellIds)) return null;
                    lBasedCells = true;
                }
                else if (group.Type == BoundaryType.HydrStructure && m_NQCTL > 0)
                {
                    // Structure flows are read from the U and S records, matched to cells by the
                    // group's own cell order.
                    blockOffset = L.Structs;
                    lCellIds = null;                          // no L list for structures; uses group order
                    if (m_model.BoundaryConditionRepository?.BcGroupStruct?.Count > 1)
                        LimitedLogger.Log(Constants.ErrorPrefix +
                            "EE_BC.OUT structure flux is read by group cell order, which is ambiguous across multiple structure groups. Flows may be attributed to the wrong group.");
                }
                else
                {
                    // Source/sink
                    blockOffset = L.HasQBC ? L.QBC : L.QSume;
                    lCellIds = m_LBCS;
                }

                int numberOfCells = group.CellCnt();
                if (numberOfCells < 1) return null;

                var cellSlots = new List<int>(numberOfCells);
                var cellIndices = new List<int>(numberOfCells);
                // Without an L list, slot i is the group's i-th cell, and its model index is ID -
                // 1, or -1 when it has no grid cell.
                if (lCellIds == null)
                {
                    for (int i = 0; i < numberOfCells; i++)
                    {
                        Cell c = group.GetGridCell(i, 0);
                        cellSlots.Add(i);
                        cellIndices.Add(c != null ? c.ID - 1 : -1);
                    }
                }
                else
                {
                    // resolve each entry to the model, keep only cells of this group and drop the repeats
                    var entryCell = new int[lCellIds.Length];
                    // Each list entry is resolved to a grid cell and kept only if that cell
                    // belongs to this group; others become -1, which DistinctCellSlots skips.
                    for (int i = 0; i < lCellIds.Length; i++)
                    {
                        Cell c = m_model.Grid.Cell(lCellIds[i] - 1);
                        bool owned = c != null && group.FindBcCellIndex(c.Col, c.Row) >= 0;
                        entryCell[i] = owned ? c.ID - 1 : -1;
                    }

                    string groupName = group.Name;
                    // When claims is given, a cell is kept only if claims.Claim accepts it for
                    // this group's name.
                    System.Func<int, bool> claim = claims == null ? (System.Func<int, bool>)null
                        : id => claims.Claim(id, groupName);
                    foreach (int i in DistinctCellSlots(entryCell, claim))
                    {
                        cellSlots.Add(i);
                        cellIndices.Add(entryCell[i]);
                    }
                }

                if (cellSlots.Count < 1) return null;

                // Each cell is KC floats in one record; structures carry two records each
                int k = (L.HasQBC || isOpenBoundary) ? m_KC : 1;
                bool isStructures = group.Type == BoundaryType.HydrStructure && m_NQCTL > 0;    // two records each, U then S
                // A structure spans 2 * KC floats, U then S, and each slot reads only its first
                // KC, the U record.
                int stride  = isStructures ? 2 * m_KC : m_KC;                                   
                // A QSUME read takes the whole LC-float record and each cell at its model index.
                // The others read up to the last slot's record; a last slot of 4 with a stride of
                // 6, for example, reads 30 floats.
                bool wholeRecord = !L.HasQBC && !isOpenBoundary && !isStructures;
                int floats  = wholeRecord ? m_LC : (cellSlots[cellSlots.Count - 1] + 1) * stride;

                var outTimes   = new List<double>();
                var outIntervals = new List<double>();
                var outQ       = new List<float[][]>();

                // Snapshot n is paired with the interval that ends at its time, so the first
                // snapshot only supplies a start time.
                for (int n = 1; n < times.Length; n++)
                {
                    // Progress is checked every 256 snapshots, and a false Report cancels the
                    // whole read.
                    if (progress != null && (n & 0xff) == 0 && !progress.Report()) return null;

                    double t0 = times[n - 1];
                    double t1 = times[n];
                    // For example, window [10, 12] and interval [9.5, 10.5] overlap by 0.5, so the
                    // snapshot is kept with that weight.
                    if (t1 <= time1 || t0 >= time2) continue;

                    // Weight each snapshot by how much of its interval the window actually covers
                    double overlap = Math.Min(t1, time2) - Math.Max(t0, time1);
                    if (overlap <= 0) continue;                                                 

                    // The block of snapshot n, stamped t1, supplies the values for the interval
                    // ending at t1.
                    long pos = m_HeaderSize + n * m_BlockSize + m_FieldOffset + blockOffset;    
                    if (!Goto(pos)) return null;
                    byte[] buffer = m_Reader.ReadBytes(4 * floats);
                    if (buffer.Length < 4 * floats) return null;                                

                    // unmatched cells keep zero flow
                    float[][] q = new float[cellSlots.Count][];
                    for (int s = 0; s < cellSlots.Count; s++)
                    {
                        q[s] = new float[k];
                        int offset = wholeRecord ? cellIndices[s] : cellSlots[s] * stride;      
                        // Cells with no model index keep zero flow in every layer.
                        if (offset < 0) continue;

                        for (int p = 0; p < k; p++)
                            q[s][p] = BitConverter.ToSingle(buffer, 4 * (offset + p));
                    }

                    outTimes.Add(t1);
                    // The overlap is scaled by 86400, the seconds in a day.
                    outIntervals.Add(overlap * 86400d);
                    outQ.Add(q);
                }

                return new BcFluxSeries
                {
                    Times = outTimes.ToArray(),
                    Intervals = outIntervals.ToArray(),
                    CellIds = cellIndices.ToArray(),
                    Q = outQ.ToArray(),
                    Layers = k
                };
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "BCFLUX-EX: " + ex.GetType().Name + ": " + ex.Message;
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to read BC group flux series. " + ex.Message);
                return null;
            }
            finally
            {
                if (!isopen) this.Close();
            }
        }

        /// <summary>
        /// The volume the dry cells gained over the window, obtained by differencing the running total.
        /// Sign positive into a cell.
        /// </summary>
        public BcVolumeSeries ReadDryWasteSeries(double time1, double time2, ProgressReporter progress = null)
        {
            // The trailing records are numbered 0 to 3: dry waste, ice, rainfall, evaporation. A
            // flag that is off passes -1, which makes ReadRunningTotal return null.
            return ReadRunningTotal(m_ISDRYWASTE != 0 ? 0 : -1, 8500, time1, time2, progress);
        }

        /// <summary>The volume an ice cover displaced between the water body and the atmosphere.</summary>
        public BcVolumeSeries ReadIceFluxSeries(double time1, double time2, ProgressReporter progress = null)
        {
            // Index 1 is valid only for version 8600 files with the ice flag set.
            return ReadRunningTotal(m_ISICEFLUX != 0 ? 1 : -1, 8600, time1, time2, progress);
        }

        /// <summary>The volume rainfall added to the surface layer.</summary>
        public BcVolumeSeries ReadRainfallSeries(double time1, double time2, ProgressReporter progress = null)
        {
            // Rainfall and evaporation share ISRAINEVAP, and rainfall is the first of the two
            // records.
            return ReadRunningTotal(m_ISRAINEVAP != 0 ? 2 : -1, 8700, time1, time2, progress);
        }

        /// <summary>The volume evaporation removed from the surface layer.</summary>
        public BcVolumeSeries ReadEvaporationSeries(double time1, double time2, ProgressReporter progress = null)
        {
            return ReadRunningTotal(m_ISRAINEVAP != 0 ? 3 : -1, 8700, time1, time2, progress);
        }

        /// <summary>
        /// Which of the four trailing records are flagged: dry waste, ice, rainfall and evaporation; the last two share one flag.
        /// </summary>
        private bool[] TrailingRecords()
        {
            // The order matches the order of the trailing records at the end of each block.
            return new[] { m_ISDRYWASTE != 0, m_ISICEFLUX != 0, m_ISRAINEVAP != 0, m_ISRAINEVAP != 0 };
        }

        /// <summary>
        /// How many trailing records follow the one a field starts at, so a total can be located by subtraction.
        /// </summary>
        internal static int RecordsAfter(int which, bool[] present)
        {
            // Counts the present records from which to the end, which itself included. For
            // example, which = 2 with {true, false, true, true} gives 2, so rainfall starts two
            // LC-records before the block end.
            if (present == null || which < 0 || which >= present.Length) return 0;
            int n = 0;
            for (int i = which; i < present.Length; i++)
                if (present[i]) n++;
            return n;
        }

        /// <summary>
        /// Reads one running total from the tail of the block and differences it over the window.
        /// </summary>
        private BcVolumeSeries ReadRunningTotal(int which, int minVersion,
            double time1, double time2, ProgressReporter progress = null)
        {
            // Returns null for a negative record index, a missing model, a file older than
            // minVersion, fewer than two times, an unreachable offset or a logged exception.
            // Closes the file only if it opened it.
            if (m_model == null || which < 0) return null;
            bool isopen = this.IsOpened;
            if (!isopen) this.Open();
            try
            {
                if (!m_IsOpened || m_ver < minVersion || m_LC < 1) return null;

                double[] times = ReadTimes(false);
                if (times == null || times.Length < 2) return null;

                int cells = m_LC;
                // The record is found by subtracting from the block end. For example, a 1216-byte
                // block, LC = 100 and 2 records from this one onward give byte 416.
                long offset = m_BlockSize - 4L * cells * RecordsAfter(which, TrailingRecords());
                if (offset < m_FieldOffset) return null;     // the tail cannot be reached

                // Each snapshot's cumulative value is the record summed over all LC cells, read
                // lazily by Total.
                return RunningTotalSeries(times,
                    i => Total(i, offset, cells), time1, time2, progress);
            }
            catch (Exception ex)
            {
                // This picks the log wording from the record index.
                string what = which == 0 ? "dry cell loss" : which == 1 ? "ice exchange" : which == 2 ? "rainfall" : "evaporation";
                this.ErrorMessage = "BCTOTAL-EX: " + ex.GetType().Name + ": " + ex.Message;
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to read the " + what + " from EE_BC.OUT. " + ex.Message);
                return null; //if any error return null
            }
            finally
            {
                if (!isopen) this.Close();
            }
        }

        /// <summary>
        /// Differences a running total between consecutive snapshots. The rate of each interval is weighted by
        /// the part of the interval that overlaps the window to give the volume.
        /// </summary>
        internal static BcVolumeSeries RunningTotalSeries(double[] times, System.Func<int, double> cumulative,
            double time1, double time2, ProgressReporter progress = null)
        {
            // Each interval's rate is (current - previous) / (width * 86400). For example, totals
            // of 100 then 964 over 0.01 days (864 s) give a rate of 1. An overlap of 0.005 days
            // then adds 432 to Volume.
            if (times == null || times.Length < 2 || cumulative == null) return null;

            var tList = new List<double>();
            var ivList = new List<double>();
            var rList = new List<float>();
            double volume = 0;
            double previous = double.NaN;

            for (int n = 1; n < times.Length; n++)
            {
                if (progress != null && (n & 0xff) == 0 && !progress.Report()) return null;

                double t0 = times[n - 1];
                double t1 = times[n];
                double width = t1 - t0;
                double overlap = Math.Min(t1, time2) - Math.Max(t0, time1);
                if (width <= 0 || overlap <= 0)
                {
                    // After a skipped interval the next kept one re-reads its own starting total,
                    // so no difference spans a gap.
                    previous = double.NaN;      // never assume the totals are adjacent
                    continue;
                }

                if (double.IsNaN(previous))
                {
                    previous = cumulative(n - 1);
                    // Any unreadable total makes the whole series null rather than partial.
                    if (double.IsNaN(previous)) return null;
                }

                double current = cumulative(n);
                if (double.IsNaN(current)) return null;

                double rate = (current - previous) / (width * 86400d);
                previous = current;

                tList.Add(t1);
                ivList.Add(overlap * 86400d);
                rList.Add((float)rate);
                volume += rate * overlap * 86400d;
            }

            // A window that touches no interval gives null.
            if (tList.Count < 1) return null;

            return new BcVolumeSeries
            {
                Times = tList.ToArray(),
                Intervals = ivList.ToArray(),
                Rates = rList.ToArray(),
                Volume = volume
            };
        }

        /// <summary>
        /// One record summed over the cells.
        /// </summary>
        private double Total(int snapshot, long offset, int cells)
        {
            // Sums one record of LC floats at the given byte offset within the snapshot's block.
            // Returns NaN when the seek fails or the read is short.
            long pos = m_HeaderSize + snapshot * m_BlockSize + offset;
            if (!Goto(pos)) return double.NaN;
            byte[] buffer = m_Reader.ReadBytes(4 * cells);
            if (buffer.Length < 4 * cells) return double.NaN;

            double total = 0;
            for (int i = 0; i < cells; i++)
                total += BitConverter.ToSingle(buffer, 4 * i);
            return total;
        }

        /// <summary>
        /// Fills times and a one-column values array with the U-direction flow of structure idx,
        /// summed over KC layers, at every snapshot. Leaves both null when there are no structures
        /// or the version is older than 8400. A failed seek stops early and leaves later entries at
        /// zero. Does not open the file.
        /// </summary>
        public void ReadHydStrFlow(int idx, ref double[] times, ref float[,] values)
        {
            times = null;
            values = null;
            if (m_NQCTL < 1)
                return;

            if (m_ver < 8400)
                return; //incompatible results version

            int ntimes = this.SnapShots;
            // Each structure spans a U and an S record of KC floats, so size is 2 * KC * 4 bytes,
            // and only its first half is read.
            int size = 2 * m_KC * 4;
            // data
            times = new double[ntimes];
            values = new float[ntimes, 1];
            for (int i = 0; i < ntimes; i++)
            {
                long pos = m_HeaderSize + i * m_BlockSize;

                if (!Goto(pos + this.m_TimeOffset))
                {
                    return;
                }
                times[i] = m_Reader.ReadDouble();

                pos += m_FieldOffset;//skip reading time full buffers QSME QBC etc.
                if (m_KC > 1)
                {
                    // Skips QSUME, QSUM and the groundwater record (one float per cell) before the
                    // face records.
                    pos += 4 * (m_LC + m_nBCs * KC);

                    if (m_NGWSER > 0 || m_ISGWIT != 0)
                    {
                        pos += 4 * m_LC;
                    }
                }
                else
                {
                    pos += 4 * m_LC;
                }
                pos += (m_NPBS + m_NPBW + m_NPBE + m_NPBN) * 4 * m_KC;
                // idx * size selects structure idx within the U and S records.
                if (!this.Goto(pos + idx * size))
                {
                    return;
                }

                byte[] buffer = m_Reader.ReadBytes(size / 2);
                values[i, 0] = 0;
                for (int t = 0; t < m_KC; t++)
                {
                    values[i, 0] += BitConverter.ToSingle(buffer, t * 4);
                }
            }
        }

        /// <summary>
        /// reads QSUM,QSUME,QGW,QBCS,QBCW,QBCE,QBCN,QCTUS,QCTDS of a specific time step
        /// </summary>
        /// <param name="timeIdx"></param>
        public void ReadTimeStep(int timeIdx, out float[][] QSUM, out float[] QSUME, out float[] QGW,
                                out float[][] QBCS, out float[][] QBCW, out float[][] QBCE, out float[][] QBCN,
                                out float[][] QCTUS, out float[][] QCTDS)
        {
            QSUM = null;
            QGW = null;
            QCTUS = null;
            QCTDS = null;

            QBCS = null;
            QBCW = null;
            QBCE = null;
            QBCN = null;

            bool isopen = this.IsOpened;
            if (!isopen)
                this.Open();

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;//,, Double Time
            m_FieldSize = m_BlockSize - m_FieldOffset;

            int numberOfSnapShots = (int)((this.m_FileSize - m_HeaderSize) / m_BlockSize);

            float[][] qbc = null;
            float[][] qbcs = null;
            float[][] qbcw = null;
            float[][] qbce = null;
            float[][] qbcn = null;

            int[][] LBCC = null;
            int[][] LPBSC = null;
            int[][] LPBWC = null;
            int[][] LPBEC = null;
            int[][] LPBNC = null;
            byte[] buffer = null;

            long pos = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            // Setting the stream position directly means an out-of-range timeIdx is not checked
            // here; the reads then return short buffers.
            this.m_Stream.Position = pos;
            buffer = m_Reader.ReadBytes(4 * m_LC);
            QSUME = new float[m_LC];
            for (int k = 0, j = 0; k < m_LC; k++, j += 4)
            {
                QSUME[k] = BitConverter.ToSingle(buffer, j);
            }

            if (this.m_KC > 1)
            {
                buffer = m_Reader.ReadBytes(4 * m_KC * m_nBCs);
                // Rows follow LBCS order, each holding KC floats.
                QSUM = new float[m_nBCs][];
                for (int k = 0, j = 0; k < m_nBCs; k++)
                {
                    var idx = m_LBCS[k];
                    QSUM[k] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QSUM[k][L] = BitConverter.ToSingle(buffer, j);
                        j += 4;
                    }
                }

                // The groundwater record is read as one float per cell here.
                if (m_NGWSER > 0 || m_ISGWIT != 0)
                {
                    buffer = m_Reader.ReadBytes(4 * m_LC);
                    QGW = new float[m_LC];
                    for (int k = 0, j = 0; k < m_LC; k++, j += 4)
                    {
                        QGW[k] = BitConverter.ToSingle(buffer, j);
                    }

                }


            }

            if (this.m_NPBS > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_KC * m_NPBS);
                QBCS = new float[m_NPBS][];
                for (int k = 0, j = 0; k < m_NPBS; k++)
                {
                    var idx = m_LPBS?[k] ?? 0;
                    QBCS[k] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QBCS[k][L] = BitConverter.ToSingle(buffer, j);
                        j += 4;
                    }
                }
            }

            if (this.m_NPBW > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_KC * m_NPBW);
                QBCW = new float[m_NPBW][];
                for (int k = 0, j = 0; k < m_NPBW; k++)
                {
                    var idx = m_LPBW?[k] ?? 0;
                    QBCW[k] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QBCW[k][L] = BitConverter.ToSingle(buffer, j);
                        j += 4;
                    }
                }
            }

            if (this.m_NPBE > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_KC * m_NPBE);
                QBCE = new float[m_NPBE][];
                for (int k = 0, j = 0; k < m_NPBE; k++)
                {
                    var idx = m_LPBE?[k] ?? 0;
                    QBCE[k] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QBCE[k][L] = BitConverter.ToSingle(buffer, j);
                        j += 4;
                    }
                }
            }

            if (this.m_NPBN > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_KC * m_NPBN);
                QBCN = new float[m_NPBN][];
                for (int k = 0, j = 0; k < m_NPBN; k++)
                {
                    var idx = m_LPBN?[k] ?? 0;
                    QBCN[k] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QBCN[k][L] = BitConverter.ToSingle(buffer, j);
                        j += 4;
                    }
                }
            }

            if (this.m_NQCTL > 0)
            {
                // Each structure contributes KC U values followed by KC S values.
                buffer = m_Reader.ReadBytes(4 * m_KC * m_NQCTL * 2);
                QCTUS = new float[m_NQCTL][];
                QCTDS = new float[m_NQCTL][];
                for (int k = 0, j = 0; k < m_NQCTL; k++)
                {
                    QCTUS[k] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QCTUS[k][L] = BitConverter.ToSingle(buffer, j);
                        j += 4;
                    }
                    QCTDS[k] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QCTDS[k][L] = BitConverter.ToSingle(buffer, j);
                        j += 4;
                    }

                }
            }

            // These reads only advance the stream past the controlled-structure and withdrawal
            // records.
            if (this.m_NQCTLSER > 0 || this.m_NQCTRULES > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_NQCTL * 7);
            }

            if (this.m_NQWR > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_NQWR * 2);
            }

            if (!isopen)
                this.Close();

        }

        /// <summary>
        /// Superseded by ReadFluxSeries.
        /// </summary>
        /// <param name="opt"></param>
        /// <param name="bgw"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        [Obsolete("Superseded by ReadFluxSeries, which streams one snapshot at a time. This loaded the whole " +
            "window up front - a year of 900 s snapshots on a 1639-cell, 10-layer model is 1.8 GB of float " +
            "arrays - and what it filled was only ever read through a disabled branch.", error: true)]
        public bool ReadMassBalance(ComputationalOptions opt, BackgroundWorker bgw, DoWorkEventArgs e)
        {
            if (m_ver >= 8400)
                return ReadMassBalance8400(opt, bgw, e);
            else
                return ReadMassBalance7300(opt, bgw, e);
        }

        /// <summary>
        /// Closes the file only when the caller had not opened it.
        /// </summary>
        private void CloseFile(bool isopen)
        {
            if (!isopen)
                this.Close();
        }

        /// <summary>
        /// Reads a pre-8400 file: header values from the reader's current position, grid sizes and
        /// counts from the model input, then every snapshot between opt.BeginTime and opt.EndTime
        /// into [time][...] arrays. Cancelling or escaping breaks the loop and still returns true.
        /// A short read calls ReadError and returns false.
        /// </summary>
        private bool ReadMassBalance7300(ComputationalOptions opt, BackgroundWorker bgw, DoWorkEventArgs e)
        {
            string mssg = "Reading BC Output at {0}%...";
            double T1 = opt.BeginTime;
            double T2 = opt.EndTime;

            bool isopen = this.IsOpened;
            if (!isopen)
                this.Open();

            m_HeaderSize = m_Reader.ReadInt32();
            m_nBCs = m_Reader.ReadInt32();
            m_nBCCells = m_Reader.ReadInt32();
            m_nBCCellList = m_Reader.ReadInt32();
            if (m_nBCCellList > 0)
            {
                m_BCCells = new int[m_nBCCellList];
                for (int i = 0; i < m_nBCCellList; i++)
                    m_BCCells[i] = m_Reader.ReadInt32();
            }

            m_IC = m_model.Grid.IC;
            m_JC = m_model.Grid.JC;
            m_KC = m_model.Grid.KC;
            m_LC = m_model.Grid.LC;

            EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary.OpenBoundaries openinfo = m_model.JsonInputData.boundary_conditions.openbc;
            m_NPBS = openinfo.CellCount(FaceType.South);
            m_NPBW = openinfo.CellCount(FaceType.West);
            m_NPBE = openinfo.CellCount(FaceType.East);
            m_NPBN = openinfo.CellCount(FaceType.North);
            m_NQCTL = m_model.JsonInputData.boundary_conditions.structurebc.CellCount;
            m_NQWR = m_model.JsonInputData.boundary_conditions.wrbc.CellCount;
            m_NQCTLSER = m_model.JsonInputData.boundary_conditions.structurebc.NumberOfTimeSeries;
            m_NQCTRULES = m_model.JsonInputData.boundary_conditions.structurebc.NumberOfRules;
            m_ISGWIT = m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option;

            m_LBCS = null;
            m_LPBS = null;
            m_LPBW = null;
            m_LPBE = null;
            m_LPBN = null;

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;//,, Double Time
            m_FieldSize = m_BlockSize - m_FieldOffset;
            m_Times = ReadTimes(false);
            if (Utilities.isEscape)
            {
                this.CloseFile(isopen);
                return false;
            }

            // Selects the snapshot indices for the two bounds, so tb = 10 and te = 14, for
            // example, load 5 snapshots.
            int tb = m_model.Results.FindTime(m_Times, T1);
            int te = m_model.Results.FindTime(m_Times, T2);
            int ttl = te - tb + 1;
            int ns = 0;
            this.m_QSUME = new float[ttl][];

            if (this.m_KC > 1)
            {
                this.m_QBC = new float[ttl][][];
                if (m_NGWSER > 0 || m_ISGWIT != 0)
                {
                    this.m_QGW = new float[ttl][];
                }
            }

            if (this.m_NPBS > 0)
            {
                this.m_QBCS = new float[ttl][][];
            }
            if (this.m_NPBW > 0)
            {
                this.m_QBCW = new float[ttl][][];
            }
            if (this.m_NPBE > 0)
            {
                this.m_QBCE = new float[ttl][][];
            }
            if (this.m_NPBN > 0)
            {
                this.m_QBCN = new float[ttl][][];
            }

            byte[] buffer = null;
            int size;
            for (int i = 0; i < ttl; i++)
            {
                if (!Utilities.ReportProgress(mssg, (100 * i / ttl), bgw, e) || Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    break;

                ns = tb + i;
                // Each snapshot is reached by absolute position, so the loop does not depend on
                // what the previous step consumed.
                this.m_Stream.Position = m_HeaderSize + ns * m_BlockSize + m_FieldOffset;
                buffer = m_Reader.ReadBytes(size = 4 * m_LC);
                if (buffer.Length < size)
                {
                    ReadError(isopen);
                    return false;
                }

                this.m_QSUME[i] = new float[m_LC];
                for (int k = 0, j = 0; k < m_LC; k++, j += 4)
                {
                    m_QSUME[i][k] = BitConverter.ToSingle(buffer, j);
                }

                if (this.m_KC > 1)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_nBCs);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QBC[i] = new float[m_nBCs][];

                    for (int k = 0, j = 0; k < m_nBCs; k++)
                    {
                        this.m_QBC[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBC[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }

                    if (m_NGWSER > 0 || m_ISGWIT != 0)
                    {
                        buffer = m_Reader.ReadBytes(size = 4 * m_LC);
                        if (buffer.Length < size)
                        {
                            ReadError(isopen);
                            return false;
                        }

                        this.m_QGW[i] = new float[m_LC];
                        for (int k = 0, j = 0; k < m_LC; k++, j += 4)
                        {
                            m_QGW[i][k] = BitConverter.ToSingle(buffer, j);
                        }
                    }
                }

                if (this.m_NPBS > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_NPBS);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QBCS[i] = new float[m_NPBS][];
                    for (int k = 0, j = 0; k < m_NPBS; k++)
                    {
                        this.m_QBCS[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCS[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }
                }

                if (this.m_NPBW > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_NPBW);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QBCW[i] = new float[m_NPBW][];
                    for (int k = 0, j = 0; k < m_NPBW; k++)
                    {
                        this.m_QBCW[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCW[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }
                }

                if (this.m_NPBE > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_NPBE);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QBCE[i] = new float[m_NPBE][];
                    for (int k = 0, j = 0; k < m_NPBE; k++)
                    {
                        this.m_QBCE[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCE[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }
                }

                if (this.m_NPBN > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_NPBN);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QBCN[i] = new float[m_NPBN][];
                    for (int k = 0, j = 0; k < m_NPBN; k++)
                    {
                        this.m_QBCN[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCN[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }
                }

                // The older layout has no structure records, so these arrays are cleared on every
                // step.
                this.m_QCTUS = null;
                this.m_QCTDS = null;
            }

            if (!isopen)
                this.Close();
            return true;
        }

        /// <summary>
        /// Reads a version 8400+ file: the header in the same order as ScanData8400, except for the
        /// trailing flags, then every snapshot in the selected time range. Unlike the older reader
        /// it also reads the structure records and checks the controlled and withdrawal records.
        /// Cancelling or escaping closes the file and returns false, and a short read calls
        /// ReadError and returns false.
        /// </summary>
        private bool ReadMassBalance8400(ComputationalOptions opt, BackgroundWorker bgw, DoWorkEventArgs e)
        {
            string mssg = "Reading BC Output at {0}%...";
            double T1 = opt.BeginTime;
            double T2 = opt.EndTime;

            bool isopen = this.IsOpened;
            if (!isopen)
                this.Open();

            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_nBCs = m_Reader.ReadInt32();
            m_nBCCells = m_Reader.ReadInt32();
            m_nBCCellList = m_Reader.ReadInt32();
            if (m_nBCCellList > 0)
            {
                m_BCCells = new int[m_nBCCellList];
                for (int i = 0; i < m_nBCCellList; i++)
                    m_BCCells[i] = m_Reader.ReadInt32();
            }
            m_NPBS = m_Reader.ReadInt32();
            m_NPBW = m_Reader.ReadInt32();
            m_NPBE = m_Reader.ReadInt32();
            m_NPBN = m_Reader.ReadInt32();
            m_NQCTL = m_Reader.ReadInt32();
            m_NQWR = m_Reader.ReadInt32();
            m_NQCTLSER = m_Reader.ReadInt32();
            m_NQCTRULES = m_Reader.ReadInt32();
            m_NGWSER = m_Reader.ReadInt32();
            m_ISGWIT = m_Reader.ReadInt32();

            if (m_nBCs > 0)
            {
                m_LBCS = new int[m_nBCs];
                for (int i = 0; i < m_nBCs; i++)
                    m_LBCS[i] = m_Reader.ReadInt32();
            }

            if (m_NPBS > 0)
            {
                m_LPBS = new int[m_NPBS];
                for (int i = 0; i < m_NPBS; i++)
                    m_LPBS[i] = m_Reader.ReadInt32();
            }

            if (m_NPBW > 0)
            {
                m_LPBW = new int[m_NPBW];
                for (int i = 0; i < m_NPBW; i++)
                    m_LPBW[i] = m_Reader.ReadInt32();
            }

            if (m_NPBE > 0)
            {
                m_LPBE = new int[m_NPBE];
                for (int i = 0; i < m_NPBE; i++)
                    m_LPBE[i] = m_Reader.ReadInt32();
            }

            if (m_NPBN > 0)
            {
                m_LPBN = new int[m_NPBN];
                for (int i = 0; i < m_NPBN; i++)
                    m_LPBN[i] = m_Reader.ReadInt32();
            }

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;//,, Double Time
            m_FieldSize = m_BlockSize - m_FieldOffset;
            m_Times = ReadTimes(false);

            if (Utilities.isEscape)
            {
                this.CloseFile(isopen);
                return false;
            }

            int tb = m_model.Results.FindTime(m_Times, T1);
            int te = m_model.Results.FindTime(m_Times, T2);
            int ttl = te - tb + 1;
            int ns = 0;
            // m_Times is replaced with an array holding the times of the selected range.
            m_Times = m_Times.Skip(tb).Take(ttl).ToArray();
            this.m_QSUME = new float[ttl][];

            if (this.m_KC > 1)
            {
                this.m_QBC = new float[ttl][][];
                if (m_NGWSER > 0 || m_ISGWIT != 0)
                    this.m_QGW = new float[ttl][];
            }

            if (this.m_NPBS > 0)
                this.m_QBCS = new float[ttl][][];
            if (this.m_NPBW > 0)
                this.m_QBCW = new float[ttl][][];
            if (this.m_NPBE > 0)
                this.m_QBCE = new float[ttl][][];
            if (this.m_NPBN > 0)
                this.m_QBCN = new float[ttl][][];

            if (this.m_NQCTL > 0)
            {
                this.m_QCTUS = new float[ttl][][];
                this.m_QCTDS = new float[ttl][][];
            }

            byte[] buffer = null;
            int size;
            // Row i of each array belongs to snapshot tb + i and to m_Times[i] after the narrowing
            // above.
            for (int i = 0; i < ttl; i++)
            {
                if (!Utilities.ReportProgress(mssg, (100 * i / ttl), bgw, e))
                {
                    this.CloseFile(isopen);
                    return false;
                }

                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    this.CloseFile(isopen);
                    return false;
                }

                ns = tb + i;
                this.m_Stream.Position = m_HeaderSize + ns * m_BlockSize + m_FieldOffset;
                buffer = m_Reader.ReadBytes(size = 4 * m_LC);
                if (buffer.Length < size)
                {
                    ReadError(isopen);
                    return false;
                }

                this.m_QSUME[i] = new float[m_LC];
                for (int k = 0, j = 0; k < m_LC; k++, j += 4)
                {
                    m_QSUME[i][k] = BitConverter.ToSingle(buffer, j);
                }

                if (this.m_KC > 1)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_nBCs);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QBC[i] = new float[m_nBCs][];

                    for (int k = 0, j = 0; k < m_nBCs; k++)
                    {
                        int idx = m_LBCS[k];
                        this.m_QBC[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBC[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }

                    if (m_NGWSER > 0 || m_ISGWIT != 0)
                    {
                        buffer = m_Reader.ReadBytes(size = 4 * m_LC);
                        if (buffer.Length < size)
                        {
                            ReadError(isopen);
                            return false;
                        }

                        this.m_QGW[i] = new float[m_LC];
                        for (int k = 0, j = 0; k < m_LC; k++, j += 4)
                        {
                            m_QGW[i][k] = BitConverter.ToSingle(buffer, j);
                        }
                    }
                }

                if (this.m_NPBS > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_NPBS);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QBCS[i] = new float[m_NPBS][];
                    for (int k = 0, j = 0; k < m_NPBS; k++)
                    {
                        this.m_QBCS[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCS[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }
                }

                if (this.m_NPBW > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_NPBW);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QBCW[i] = new float[m_NPBW][];
                    for (int k = 0, j = 0; k < m_NPBW; k++)
                    {
                        this.m_QBCW[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCW[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }
                }

                if (this.m_NPBE > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_NPBE);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QBCE[i] = new float[m_NPBE][];
                    for (int k = 0, j = 0; k < m_NPBE; k++)
                    {
                        this.m_QBCE[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCE[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }
                }

                if (this.m_NPBN > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_NPBN);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QBCN[i] = new float[m_NPBN][];
                    for (int k = 0, j = 0; k < m_NPBN; k++)
                    {
                        this.m_QBCN[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCN[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }
                }

                // Structure flows are stored per selected time, per structure and per layer, in U
                // and S arrays.
                if (this.m_NQCTL > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_KC * m_NQCTL * 2);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                    this.m_QCTUS[i] = new float[m_NQCTL][];
                    this.m_QCTDS[i] = new float[m_NQCTL][];
                    for (int k = 0, j = 0; k < m_NQCTL; k++)
                    {
                        this.m_QCTUS[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QCTUS[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                        this.m_QCTDS[i][k] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QCTDS[i][k][L] = BitConverter.ToSingle(buffer, j);
                            j += 4;
                        }
                    }
                }

                // These records are read only to check their length, and their values are
                // discarded.
                if (this.m_NQCTLSER > 0 || this.m_NQCTRULES > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_NQCTL * 7);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                }

                if (this.m_NQWR > 0)
                {
                    buffer = m_Reader.ReadBytes(size = 4 * m_NQWR * 2);
                    if (buffer.Length < size)
                    {
                        ReadError(isopen);
                        return false;
                    }
                }
            }

            if (!isopen)
                this.Close();
            return true;
        }

        #endregion
    }
}
