/*
 * Reads a binary boundary-flow output file. The file has a header of grid sizes, boundary counts
 * and cell index lists, then fixed-size records, one per snapshot. Each record starts with an
 * 8-byte time, then holds per-cell flow sums, per-layer boundary flows, optional groundwater
 * flows, open-boundary flows by side (south, west, east, north), hydraulic-structure flows and
 * structure settings. Open scans the header, choosing one of two layouts by file version, and sets
 * the block size and offsets that every later read depends on. ReadMassBalance re-reads the header
 * and loads a time range into the arrays the properties expose. Load_BC_Cell, Load_BC_Group and
 * Load_HS_Group seek into one snapshot and fill shared fields that SumData and the structure
 * properties read back.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using Logger;
using NetTopologySuite.Geometries;
using OpenTK.Mathematics;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;


///Quantity of water exchanged with the open boundaries for 
///the entire curvilinear-orthogonal grid at the current time step, m3 s1
namespace EVRALIX.EFDC
{
    /// <summary>
    /// Class that represents EE_BC.OUT file
    /// </summary>
    public class OutputBC : Output
    {
        /// <summary>
        /// Number of rows in the per-layer boundary block (QSUM) of each record. The constructor
        /// sums it from the model's counts and the header readers replace it with the file's value.
        /// </summary>
        int m_nBCs = 0; //Dimension NOBC in EFDC+
        int m_nBCCells = 0;
        /// <summary>
        /// Length of the cell list stored in the header. When it is zero, the 8400 readers leave
        /// m_BCCells unallocated.
        /// </summary>
        int m_nBCCellList = 0; //List of BC Cells for each closed BC, used for lookup between NOBCA and NBCS
        int[] m_BCCells; //(NOBC) List of BC Cells for each closed BC, used for lookup between NOBCA and NBCS

        /// <summary>
        /// Open-boundary cell counts per side. Side blocks are stored south, west, east, north, so
        /// each side's start offset is the sum of the counts stored before it.
        /// </summary>
        int m_NPBS = 0;
        int m_NPBW = 0;
        int m_NPBE = 0;
        int m_NPBN = 0;
        /// <summary>
        /// Structure count. Each structure takes 2*KC floats per record (upstream then downstream),
        /// and also has entries in the seven-array settings block that Load_HS_Group reads.
        /// </summary>
        int m_NQCTL = 0;
        int m_NQSIJ = 0;
        int m_NQWR = 0;
        int m_NQJP = 0;
        /// <summary>
        /// When either of these is non-zero, each record holds 4*NQCTL*7 bytes of structure
        /// settings after the structure flows.
        /// </summary>
        int m_NQCTLSER = 0;
        int m_NQCTRULES = 0;

        /// <summary>
        /// Groundwater switches. When either is non-zero and KC &gt; 1, each record holds an extra
        /// LC floats right after the QSUM block, which moves every later offset by 4*LC bytes. Both
        /// start at zero and are set only by the header readers or, for older files, from the
        /// model.
        /// </summary>
        int m_NGWSER = 0;
        int m_ISGWIT = 0;

        /// <summary>
        /// One cell value per QSUM row, read from the header. Load_BC_Group subtracts one from an
        /// entry to get a grid index, and FindBCCellList compares entries with cell.ID + 1.
        /// </summary>
        int[] m_LBCS; //(NOBC) Data is printing out in order, but separated by type (west, east, south, north, QINFLOW, QSERIES, QCTL,QWR)
        /// <summary>
        /// Per-side open-boundary cell lists. Only ReadMassBalance8400 fills them from the header;
        /// they are null otherwise.
        /// </summary>
        int[] m_LPBS;
        int[] m_LPBW;
        int[] m_LPBE;
        int[] m_LPBN;


        //CODE FROM WRPLT8400 LINE 2248
        //WRITE(ILTMP) ((QSUM (L),L=1,LC ),Kt=1,KC), (QSUME(L),L=1,LC), (QGW(L),L=1,LC)  , ((QBCS(N,K),N=1,NPBS),K=1,KC)
        //  & ,((QBCW(N,K),N=1,NPBW),K=1,KC),((QBCE(N,K),N=1,NPBE),K=1,KC),((QBCN(N,K),N=1,NPBN),K=1,KC)

        float[][] m_QSUM; //QSUM(LCM,KCM)  (nBCs, KC), (1:NQSIJ),
        /// <summary>
        /// Filled by ReadMassBalance as [snapshot][QSUM row][layer]. It is allocated only when KC
        /// &gt; 1.
        /// </summary>
        float[][][] m_QBC; //(KC,nBCs,ND)
        /// <summary>
        /// Indexed [snapshot][cell] with LC floats per snapshot. Both ReadMassBalance paths
        /// allocate it for every loaded snapshot.
        /// </summary>
        float[][] m_QSUME; //QSUME(LCMEX)
        /// <summary>
        /// Indexed [snapshot][cell]. Allocated only when KC &gt; 1 and a groundwater switch is set.
        /// </summary>
        float[][] m_QGW; //QGW(LCMEX)

        /// <summary>
        /// Per-side flows as [snapshot][cell on that side][layer]. Each one stays null when its
        /// side count is zero.
        /// </summary>
        float[][][] m_QBCS;
        float[][][] m_QBCW;
        float[][][] m_QBCE;
        float[][][] m_QBCN;
        /// <summary>
        /// Structure flows as [snapshot][structure][layer], upstream and downstream.
        /// ReadMassBalance8400 fills them when NQCTL &gt; 0, while ReadMassBalance7300 sets them to
        /// null.
        /// </summary>
        float[][][] m_QCTUS;
        float[][][] m_QCTDS;

        /// <summary>
        /// Per-structure values for one snapshot, filled by Load_HS_Group. STATE holds integers and
        /// the other four hold floats.
        /// </summary>
        int[] m_STATE;
        float[] m_FLOW;
        float[] m_HEIGHT;
        float[] m_WIDTH;
        float[] m_SILL;

        public int[] STATE
        {
            get { return m_STATE; }
        }

        ///for HYDSTRA
        public float[] FLOW
        {
            get { return m_FLOW; }
        }
        public float[] HEIGHT
        {
            get { return m_HEIGHT; }
        }
        public float[] WIDTH
        {
            get { return m_WIDTH; }
        }
        public float[] SILL
        {
            get { return m_SILL; }
        }

        /// <summary>
        /// Total Number of Boundary Cells
        /// </summary>
        public int NBCS
        {
            // Right after the constructor this count also includes the NQJP, NQCTL, NQWR and NQSIJ
            // counts, not only the side counts. A header read replaces it with the file's NOBC
            // value.
            get { return m_nBCs; }
        }
        /// <summary>
        /// index of cell that is boundary cell
        /// </summary>
        public int[] LBCS
        {
            // Null until ScanData8400 or ReadMassBalance8400 reads it from the header.
            // ReadMassBalance7300 sets it back to null.
            get { return m_LBCS; }
        }

        public int NPBS
        {
            get { return m_NPBS; }
        }

        public int[] LPBS
        {
            // Like the other three side lists, this is set only by ReadMassBalance8400 and is null
            // before that call.
            get { return m_LPBS; }
        }

        public int NPBW
        {
            get { return m_NPBW; }
        }

        public int[] LPBW
        {
            get { return m_LPBW; }
        }

        public int NPBE
        {
            get { return m_NPBE; }
        }

        public int[] LPBE
        {
            get { return m_LPBE; }
        }

        public int NPBN
        {
            get { return m_NPBN; }
        }

        public int[] LPBN
        {
            get { return m_LPBN; }
        }

        public int[] BcCells
        {
            // Cell list from the header. ScanData7300 always allocates it, even when empty; the
            // 8400 readers allocate it only for a non-zero length.
            get { return m_BCCells; }
        }

        public int NQCTL
        {
            // Number of structures, as used by the structure arrays and the settings block
            // offsets.
            get { return m_NQCTL; }
        }

        public float[][][] QBC
        {
            // Returns the array built by the last ReadMassBalance call. It is null before that
            // call or when the file has a single layer.
            get { return m_QBC; }
        }

        public float[][] QSUM
        {
            // Holds the result of the latest Load_BC_Cell or Load_BC_Group call; SumData reads the
            // same field.
            get { return m_QSUM; }
        }

        public float[][] QSUME
        {
            get { return m_QSUME; }
        }

        public float[][] QGW
        {
            get { return m_QGW; }
        }

        public float[][][] QBCS
        {
            get { return m_QBCS; }
        }

        public float[][][] QBCW
        {
            get { return m_QBCW; }
        }

        public float[][][] QBCE
        {
            get { return m_QBCE; }
        }

        public float[][][] QBCN
        {
            get { return m_QBCN; }
        }

        public float[][][] QCTUS
        {
            get { return m_QCTUS; }
        }

        public float[][][] QCTDS
        {
            get { return m_QCTDS; }
        }

        /// <summary>
        /// Parameter constructor
        /// </summary>
        /// <param name="fileName">File path to output file</param>
        /// <param name="model">Model object</param>
        public OutputBC(Model model, string fileName = "")
            : base(model, fileName)
        {
            // Counts are copied from the model so offsets can be computed before any header is
            // read. The header readers later overwrite them with the file's values.
            m_verMax = 0;
            m_NPBS = model.NPBS; //(NQCTL,QCTLSTATE, QCTLFLOW, QCTLHGT, QCTLWID, QCTLSILL, QCTLCoef,QCOND ,QCTLDLTRH, QCTLHGTDN, QCTLHGTVALH, QCTLHGTVALL, QCTLDLTR)
            m_NPBW = model.NPBW;
            m_NPBE = model.NPBE;
            m_NPBN = model.NPBN;
            m_NQSIJ = model.NQSIJ;
            m_NQCTL = model.NQCTL;
            m_NQWR = model.NQWR;
            m_NQJP = model.NQJPIJ;
            m_NQCTLSER = model.NQCTLSER;
            m_NQCTRULES = model.NQCTRULES;
            // The groundwater switches start off; only the header readers or the model-based
            // older-format paths turn them on.
            m_NGWSER = 0;
            m_ISGWIT = 0;
            // Example: NPBS = 4, NPBW = 2, NQSIJ = 3 and every other count 0 give 9 rows.
            m_nBCs = m_NPBS + m_NPBW + m_NPBE + m_NPBN + m_NQJP + m_NQCTL + m_NQWR + m_NQSIJ;
            m_model = model;
            // Provisional header size of nBCs + 20 four-byte values; with 9 rows that is 116
            // bytes. The scans and ReadMassBalance replace it with the size stored in the file.
            m_HeaderSize = (m_nBCs + 20) * 4;
            // Initial offsets only. The scans and readers set the time offset to 0, so the 8-byte
            // time is read at the start of each record and the fields begin 8 bytes in.
            m_TimeOffset = 4;
            m_FieldOffset = 8;
            m_CellSize = 4;
            // Only when no path is given is a default file under the model's working path used.
            if (string.IsNullOrEmpty(fileName)) m_FileName = Path.Combine(model.WorkPath, "#output\\EE_BC.OUT");
        }

        /// <summary>
        /// Open out file for reading
        /// </summary>
        public void Open()
        {
            // Opens without scanning, because isScan defaults to false, so header-derived sizes
            // are not refreshed here.
            Open(m_FileName);
        }

        /// <summary>
        /// Reads one cell's flow at one snapshot into m_QSUM as a single row. The row holds KC
        /// layer values when the file has several layers and the cell is in LBCS; otherwise it
        /// holds one value. Returns false when the cell has no boundary definition, a seek fails or
        /// an exception occurs. If the cell is not found among its group's members, it returns true
        /// and leaves m_QSUM unchanged.
        /// </summary>
        public bool Load_BC_Cell(int timeIdx, Cell cell)
        {
            try
            {
                // Start of the field data for snapshot timeIdx: the header, then timeIdx whole
                // records, then the 8-byte time. Example: header 200, block 576 and timeIdx 2 give
                // 200 + 1152 + 8 = 1360.
                long dataOffset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
                long offset = 0;
                int len = 0;
                float[][][] data = null;
                EVRALIX.EFDC.BoundaryConditions.BoundaryCell BcCell = null;
                byte[]? buffer = null;

                // A cell with no boundary definition has no flow entry, so the method stops with
                // false.
                BcCell = m_model.FindBCCell(cell);
                if (BcCell == null) return false;
                // Position of the cell in LBCS, or -1. Together with KC it decides between the
                // per-layer layout and the single-value layout.
                int id = FindBCCellList(cell);

                // Only the four sides have their own open-boundary blocks. Other group types are
                // read from their QSUM row or from the per-cell block.
                bool IsBCCell = (BcCell.Group.Type == BoundaryConditions.BoundaryType.South ||
                   BcCell.Group.Type == BoundaryConditions.BoundaryType.East ||
                   BcCell.Group.Type == BoundaryConditions.BoundaryType.West ||
                   BcCell.Group.Type == BoundaryConditions.BoundaryType.North) ? true : false;

                if (id != -1 && m_KC > 1)
                {
                    if (IsBCCell)
                    {
                        // Skips the per-cell block (LC floats) and the QSUM block (nBCs*KC floats)
                        // to reach the south-side block.
                        offset = dataOffset + m_LC * 4 + m_nBCs * 4 * m_KC;
                        if (m_NGWSER > 0 || m_ISGWIT != 0)
                        {
                            // Here the groundwater block holds one float per cell. That size must
                            // match the writer's layout, or every open-boundary read that follows
                            // is shifted.
                            offset += m_LC * 4;
                        }
                        // South needs no extra offset. Each other side skips KC floats for every
                        // cell on the sides stored before it; for example, East skips NPBS + NPBW
                        // cells.
                        if (BcCell.Group.Type == BoundaryType.West)
                            offset += m_NPBS * 4 * KC;
                        else if (BcCell.Group.Type == BoundaryType.East)
                            offset += (m_NPBS + m_NPBW) * 4 * KC;
                        else if (BcCell.Group.Type == BoundaryType.North)
                            offset += (m_NPBS + m_NPBW + m_NPBE) * 4 * KC;

                        // idx counts the group's members in order until it reaches the one that
                        // contains this cell at (Col, Row). That position is added to the start of
                        // the side's block.
                        int idx = 0;
                        foreach (var item in BcCell.Group.Cells)
                        {
                            if (item.FindBcCell(cell.Col, cell.Row) != null)
                            {
                                // Example with KC = 3: the third member (idx 2) adds 2*4*3 = 24
                                // bytes, and 12 bytes are read, one float per layer.
                                offset += idx * 4 * KC;
                                if (!Goto(offset)) return false;
                                buffer = m_Reader.ReadBytes(m_KC * 4);
                                m_QSUM = new float[1][];
                                m_QSUM[0] = new float[m_KC];
                                for (int k = 0; k < m_KC; k++)
                                {
                                    m_QSUM[0][k] = System.BitConverter.ToSingle(buffer, k * 4);
                                }
                                break;
                            }
                            idx++;
                        }
                    }
                    else
                    {
                        // Non-side boundaries are read from their own QSUM row, which starts right
                        // after the per-cell block. The row number comes from FindBCCellList.
                        offset = dataOffset + m_LC * 4 + id * 4 * KC;
                        if (!Goto(offset)) return false;

                        buffer = m_Reader.ReadBytes(m_KC * 4);
                        m_QSUM = new float[1][];
                        m_QSUM[0] = new float[m_KC];
                        for (int k1 = 0; k1 < m_KC; k1++)
                        {
                            m_QSUM[0][k1] = System.BitConverter.ToSingle(buffer, k1 * 4);
                        }
                    }
                }
                else
                {
                    // Single-value layout: each entry is one float, so offsets step by 4 bytes per
                    // cell instead of 4*KC.
                    offset = dataOffset;

                    if (IsBCCell)
                    {
                        // Skips only the per-cell block on this path; the QSUM and groundwater
                        // blocks are not added.
                        offset += m_LC * 4;
                        if (BcCell.Group.Type == BoundaryType.West)
                            offset += m_NPBS * 4;
                        else if (BcCell.Group.Type == BoundaryType.East)
                            offset += (m_NPBS + m_NPBW) * 4;
                        else if (BcCell.Group.Type == BoundaryType.North)
                            offset += (m_NPBS + m_NPBW + m_NPBE) * 4;

                        int ij = 0;
                        foreach (var item in BcCell.Group.Cells)
                        {
                            if (item.FindBcCell(cell.Col, cell.Row) != null)
                            {
                                offset += ij * 4;
                                if (!Goto(offset)) return false;
                                buffer = m_Reader.ReadBytes(4);
                                m_QSUM = new float[1][];
                                m_QSUM[0] = new float[1];
                                m_QSUM[0][0] = System.BitConverter.ToSingle(buffer, 0);
                                break;
                            }
                            ij++;
                        }
                    }
                    else
                    {
                        // Reads the per-cell value at position cell.ID - 1. Example: ID 10 reads
                        // the float 36 bytes after the start of the field data.
                        offset += (cell.ID - 1) * 4;
                        if (!Goto(offset)) return false;

                        buffer = m_Reader.ReadBytes(4);
                        m_QSUM = new float[1][];
                        m_QSUM[0] = new float[1];
                        m_QSUM[0][0] = System.BitConverter.ToSingle(buffer, 0);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors go to the console and are reported as false rather than thrown to the
                // caller.
                Console.WriteLine(Constants.ErrorPrefix + "Failed to load BC cell. " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reading Flow at each open boundary
        /// </summary>
        /// <param name="timeIdx">time index</param>
        /// <param name="bcGroup">boundary group</param>
        /// <param name="readDS"></param>
        /// <returns>Y/N</returns>
        public bool Load_BC_Group(int timeIdx, EVRALIX.EFDC.BoundaryConditions.BoundaryGroup bcGroup, bool readDS)
        {
            // Reads the flows of every member of bcGroup at snapshot timeIdx into m_QSUM, one row
            // per member in the group's member order. Rows hold KC layer values, except for
            // non-side groups in a single-layer file, which get one value each. Returns false for
            // a null group, a failed seek, an empty read on the per-cell path, or an exception.
            try
            {
                if (bcGroup == null) return false;

                long dataOffset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
                long offset = 0;
                int len = 0;
                bool find = false;
                int offsetId = 0;
                bool IsBCCell = (bcGroup.Type == BoundaryConditions.BoundaryType.South ||
                   bcGroup.Type == BoundaryConditions.BoundaryType.East ||
                   bcGroup.Type == BoundaryConditions.BoundaryType.West ||
                   bcGroup.Type == BoundaryConditions.BoundaryType.North) ? true : false;

                int id = 0;
                byte[]? buffer = null;
                // Rows are indexed like bcGroup.Cells, so SumData can total the whole group
                // afterwards.
                m_QSUM = new float[bcGroup.Cells.Count][];
                if (m_KC > 1)
                {
                    if (IsBCCell)
                    {
                        // Uses the same offset rules as Load_BC_Cell: skip the per-cell and QSUM
                        // blocks, the optional groundwater block, then the sides stored earlier.
                        offset = dataOffset + m_LC * 4 + m_nBCs * 4 * m_KC;
                        if (m_NGWSER > 0 || m_ISGWIT != 0)
                        {
                            offset += m_LC * 4;
                        }

                        if (bcGroup.Type == BoundaryType.West)
                            offset += m_NPBS * 4 * KC;
                        else if (bcGroup.Type == BoundaryType.East)
                            offset += (m_NPBS + m_NPBW) * 4 * KC;
                        else if (bcGroup.Type == BoundaryType.North)
                            offset += (m_NPBS + m_NPBW + m_NPBE) * 4 * KC;

                        id = 0;
                        if (!Goto(offset)) return false;
                        // The members are read as one contiguous run of Cells.Count*KC floats from
                        // the start of the side's block. The run is then split into rows of KC
                        // values in member order.
                        buffer = m_Reader.ReadBytes(bcGroup.Cells.Count * m_KC * 4);

                        int i = 0;
                        foreach (var item in bcGroup.Cells)
                        {
                            m_QSUM[id] = new float[m_KC];
                            for (int k = 0; k < m_KC; k++)
                            {
                                m_QSUM[id][k] = System.BitConverter.ToSingle(buffer, i);
                                i += 4;
                            }
                            id++;
                        }
                    }
                    else
                    {
                        offset = dataOffset + m_LC * 4;
                        if (!Goto(offset)) return false;
                        // Non-side groups: the whole QSUM block is read once. Each row is then
                        // mapped through LBCS to a grid cell and matched against the group's
                        // members.
                        buffer = m_Reader.ReadBytes(m_nBCs * m_KC * 4);

                        int i = 0;
                        id = 0;
                        for (; id < m_nBCs; id++)
                        {
                            EVRALIX.EFDC.BoundaryConditions.BoundaryCell? CurBcCell = null;
                            // The LBCS value minus one is used as the grid's cell index.
                            Cell cell = m_model.Grid.Cell(m_LBCS[id] - 1);
                            if (cell != null) CurBcCell = bcGroup.FindBcCell(cell.Col, cell.Row);
                            if (CurBcCell != null)
                            {
                                find = true;
                                // The row goes to the member's position in the group, not to its
                                // QSUM position, so rows stay aligned with bcGroup.Cells.
                                offsetId = bcGroup.Cells.IndexOf(CurBcCell);

                                m_QSUM[offsetId] = new float[m_KC];
                                for (int k = 0; k < m_KC; k++)
                                {
                                    m_QSUM[offsetId][k] = System.BitConverter.ToSingle(buffer, i);
                                    i += 4;
                                }
                                // A one-member group stops after its first match. Larger groups
                                // scan every row, so a member matched by several rows keeps the
                                // last one.
                                if (bcGroup.Cells.Count < 2) break;
                            }
                            else
                            {
                                // Unmatched rows are skipped, but the byte cursor still advances
                                // KC floats so later rows stay aligned.
                                i += 4 * m_KC;
                            }
                        }
                        // When no member appears in LBCS, m_QSUM becomes null and SumData then
                        // returns 0.
                        if (!find) m_QSUM = null;
                    }
                }
                else
                {
                    // In a single-layer file an empty group sets m_QSUM to null. In a multi-layer
                    // file it leaves an empty array.
                    if (bcGroup.Cells.Count > 0)
                    {
                        m_QSUM = new float[bcGroup.Cells.Count][];
                        if (IsBCCell)
                        {
                            // Single-layer side offsets: skip the per-cell block, then one float
                            // for each cell on the sides stored earlier.
                            offset = dataOffset + m_LC * 4;
                            if (bcGroup.Type == BoundaryType.West)
                                offset += m_NPBS * 4;
                            else if (bcGroup.Type == BoundaryType.East)
                                offset += (m_NPBS + m_NPBW) * 4;
                            else if (bcGroup.Type == BoundaryType.North)
                                offset += (m_NPBS + m_NPBW + m_NPBE) * 4;


                            if (!Goto(offset)) return false;
                            buffer = m_Reader.ReadBytes(bcGroup.Cells.Count * m_KC * 4);

                            int i = 0;
                            foreach (var item in bcGroup.Cells)
                            {
                                m_QSUM[id] = new float[m_KC];
                                for (int k = 0; k < m_KC; k++)
                                {
                                    m_QSUM[id][k] = System.BitConverter.ToSingle(buffer, i);
                                    i += 4;
                                }
                                id++;
                            }
                        }
                        else
                        {
                            id = 0;
                            // Non-side groups in a single-layer file read each member's per-cell
                            // value at the first grid cell's ID - 1. A member without a grid cell
                            // keeps a row holding 0.
                            foreach (var item in bcGroup.Cells)
                            {
                                m_QSUM[id] = new float[1];
                                Cell? cell = item.GetGridCell(0);
                                if (cell != null)
                                {
                                    offset = dataOffset + (cell.ID - 1) * 4;
                                    if (!Goto(offset)) return false;

                                    buffer = m_Reader.ReadBytes(4);
                                    // A read that returns no bytes, such as one past the end of
                                    // the file, ends with false.
                                    if (buffer == null || buffer.Length < 1) return false;

                                    m_QSUM[id][0] = System.BitConverter.ToSingle(buffer, 0);
                                }
                                id++;
                            }
                        }
                    }
                    else
                        m_QSUM = null;
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(Constants.ErrorPrefix + "Failed to load BC group. " + ex.Message);
                return false;
            }
        }

        public bool Load_HS_Group(int timeIdx, EVRALIX.EFDC.BoundaryConditions.BoundaryGroup bcGroup, bool readDS)
        {
            // For structure groups only, reads the settings block of snapshot timeIdx into STATE,
            // FLOW, HEIGHT, WIDTH and SILL, one entry per structure. Any other group type, or a
            // file without structures, returns true and leaves those arrays as they were.
            try
            {
                if (bcGroup == null) return false;

                long dataOffset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
                long offset = 0;
                int len = 0;
                bool find = false;
                int offsetId = 0;
                bool IsBCCell = (bcGroup.Type == BoundaryConditions.BoundaryType.South ||
                   bcGroup.Type == BoundaryConditions.BoundaryType.East ||
                   bcGroup.Type == BoundaryConditions.BoundaryType.West ||
                   bcGroup.Type == BoundaryConditions.BoundaryType.North) ? true : false;

                int id = 0;
                byte[]? buffer = null;
                float[] values = null;

                //QDWC
                if (m_NQCTL > 0 && bcGroup.Type == BoundaryType.Struct)
                {
                    if (KC > 1)
                    {
                        // With several layers, the QSUM block and the optional groundwater block
                        // lie before the side blocks; with one layer only the per-cell block does.
                        offset = dataOffset + 4 * m_LC + m_nBCs * 4 * KC;
                        if (m_NGWSER > 0 || m_ISGWIT != 0)
                        {
                            offset += m_LC * 4;
                        }
                    }
                    else
                        offset = dataOffset + 4 * m_LC;

                    // Skips all four side blocks, then the structure flow block (upstream and
                    // downstream, KC floats each, per structure), to reach the settings block.
                    offset += (m_NPBS + m_NPBW + m_NPBE + m_NPBN) * 4 * KC;
                    offset += m_NQCTL * 2 * KC * 4;
                    if (!Goto(offset)) return false;
                    // The settings block stores seven arrays of NQCTL four-byte values one after
                    // another, not seven values per structure.
                    buffer = m_Reader.ReadBytes(m_NQCTL * 7 * 4);

                    m_STATE = new int[m_NQCTL];
                    m_FLOW = new float[m_NQCTL];
                    m_HEIGHT = new float[m_NQCTL];
                    m_WIDTH = new float[m_NQCTL];
                    m_SILL = new float[m_NQCTL];


                    int pos = 0;
                    id = 0;
                    for (; id < m_NQCTL; id++)
                    {
                        // The first array is read as integers, one state per structure.
                        m_STATE[id] = System.BitConverter.ToInt32(buffer, pos);
                        pos += 4 * 1;
                    }

                    // The second and third arrays are skipped; FLOW, HEIGHT, WIDTH and SILL are
                    // the fourth to seventh. Example with NQCTL = 2: STATE fills bytes 0 to 7, and
                    // FLOW starts at byte 24.
                    pos += 4 * 2 * m_NQCTL;
                    id = 0;
                    for (; id < m_NQCTL; id++)
                    {
                        m_FLOW[id] = System.BitConverter.ToSingle(buffer, pos);
                        pos += 4;
                    }
                    id = 0;
                    for (; id < m_NQCTL; id++)
                    {
                        m_HEIGHT[id] = System.BitConverter.ToSingle(buffer, pos);
                        pos += 4;
                    }
                    id = 0;
                    for (; id < m_NQCTL; id++)
                    {
                        m_WIDTH[id] = System.BitConverter.ToSingle(buffer, pos);
                        pos += 4;
                    }
                    id = 0;
                    for (; id < m_NQCTL; id++)
                    {
                        m_SILL[id] = System.BitConverter.ToSingle(buffer, pos);
                        pos += 4;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(Constants.ErrorPrefix + "Failed to load BC group. " + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Linear search of LBCS for the value cell.ID + 1. It returns the first matching position
        /// or -1; for example, a cell with ID 5 matches an entry of 6. m_LBCS must be loaded
        /// whenever nBCs &gt; 0.
        /// </summary>
        int FindBCCellList(Cell cell)
        {
            int id = -1;
            for (int i = 0; i < m_nBCs; i++)
            {
                if ((cell.ID + 1) == m_LBCS[i])
                {
                    id = i;
                    break;
                }
            }
            return id;
        }

        /// <summary>
        /// Adds every value of every non-null row of m_QSUM. Type 1 is the only selector that picks
        /// data, so any other type, or a null m_QSUM, gives 0.
        /// </summary>
        public float SumData(int type)
        {
            float[][] dataIn = null;
            if (type == 1) dataIn = m_QSUM;

            if (dataIn == null) return 0;
            float v = 0;

            for (int n = dataIn.Length, i = 0; i < n; i++)
            {
                if (dataIn[i] != null) v += dataIn[i].Sum();
            }
            return v;
        }

        /// <summary>
        /// Returns the same total as SumData(type) and also splits it by sign. Vinout[0] collects
        /// positive values and Vinout[1] negative ones, so it is zero or below; zeros count in
        /// neither. Example: values 2, -1 and 3 return 4 with Vinout = {5, -1}.
        /// </summary>
        public float SumData(int type, out double[] Vinout)
        {
            Vinout = new double[2] { 0, 0 };
            float[][] dataIn = null;
            if (type == 1) dataIn = m_QSUM;

            if (dataIn == null) return 0;
            float v = 0;

            for (int n = dataIn.Length, i = 0; i < n; i++)
            {
                if (dataIn[i] != null)
                {
                    for (int j = 0; j < dataIn[i].Length; j++)
                    {
                        float v1 = dataIn[i][j];
                        if (v1 > 0)
                            Vinout[0] += v1;

                        if (v1 < 0)
                            Vinout[1] += v1;
                        v += v1;
                    }
                }
            }
            return v;
        }

        /// <summary>
        /// Open EE_BC.OUT file
        /// </summary>
        /// <param name="fileName">file path to EE_BC.OUT</param>
        /// <param name="isScan">Open only/Open and extract data</param>
        public override void Open(string fileName, bool isScan = false)
        {
            // A missing file is ignored without an error, and nothing is opened.
            if (!File.Exists(fileName)) return;
            base.Open(fileName);
            // The header is scanned only when requested, only after a successful open, and not
            // again once a previous scan succeeded.
            if (!m_IsOpened || !isScan || m_IsScanned) return;

            m_items.Clear();
            // Files of version 8400 and above store sizes and counts in the header; older files
            // take most of them from the model.
            if (m_ver >= 8400)
                m_IsScanned = ScanData8400();
            else
                m_IsScanned = ScanData7300();
            // The path is stored only after a scan; a plain open keeps the previous name.
            m_FileName = fileName;
        }

        /// <summary>
        /// Reads a newer header in its fixed order: header size, block size, grid sizes, NOBC, the
        /// cell list, per-type counts, groundwater switches and finally LBCS. It reads from the
        /// reader's current position and does not read the per-side lists, which
        /// ReadMassBalance8400 reads.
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

            m_nBCs = m_Reader.ReadInt32(); //NOBC
            m_nBCCells = m_Reader.ReadInt32();

            m_nBCCellList = m_Reader.ReadInt32();
            if (m_nBCCellList > 0)
            {
                m_BCCells = new int[m_nBCCellList];
                for (int i = 0; i < m_nBCCellList; i++)
                {
                    m_BCCells[i] = m_Reader.ReadInt32();
                }
            }

            m_NPBS = m_Reader.ReadInt32();
            m_NPBW = m_Reader.ReadInt32();
            m_NPBE = m_Reader.ReadInt32();
            m_NPBN = m_Reader.ReadInt32();
            m_NQCTL = m_Reader.ReadInt32(); //QCTL
            m_NQWR = m_Reader.ReadInt32();
            m_NQCTLSER = m_Reader.ReadInt32();
            m_NQCTRULES = m_Reader.ReadInt32();

            m_NGWSER = m_Reader.ReadInt32();
            m_ISGWIT = m_Reader.ReadInt32();

            if (m_nBCs > 0)
            {
                m_LBCS = new int[m_nBCs];

                for (int i = 0; i < m_nBCs; i++)
                {
                    m_LBCS[i] = m_Reader.ReadInt32();
                }
            }
            
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            // The field size is the record minus the 8-byte time at its start.
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Older headers store only the header size, NOBC and the cell list. Grid sizes come from
        /// the model, and the block size is rebuilt from the layout the readers expect. Example: LC
        /// = 100, KC = 3, nBCs = 10, NPBS = 4, other sides 0 and no groundwater give 8 + 400 + 120
        /// + 48 = 576 bytes.
        /// </summary>
        public bool ScanData7300()
        {
            m_LC = m_model.Grid.LC;
            m_KC = m_model.Grid.KC;
            long dataSize0 = m_Reader.ReadInt32(); //marker

            m_HeaderSize = dataSize0;
            m_TimeIsDouble = true;

            m_nBCs = m_Reader.ReadInt32(); //NOBC
            m_nBCCells = m_Reader.ReadInt32();

            m_nBCCellList = m_Reader.ReadInt32();
            m_BCCells = new int[m_nBCCellList];
            for (int i = 0; i < m_nBCCellList; i++)
            {
                m_BCCells[i] = m_Reader.ReadInt32();
            }

            if (m_KC > 1)
            {
                // Block starts as the 8-byte time plus one float per cell.
                m_BlockSize = (8 + m_LC * 4); //TIME + NORMAL DATA
                m_BlockSize += m_nBCs * 4 * m_KC;
                // The groundwater switches come from the model here, since this header does not
                // store them.
                m_NGWSER = m_model.GroundwaterModule.GWSeries.Length;
                m_ISGWIT = m_model.ISGWIT;
                if (m_NGWSER > 0 || m_ISGWIT != 0)
                    m_BlockSize += m_LC * 4;
            }
            else
                m_BlockSize = (8 + m_LC * 4); //TIME + NORMAL DATA

            // These side counts are the model values copied in the constructor, because this
            // header does not hold them.
            m_BlockSize += m_NPBS * m_KC * 4;
            m_BlockSize += m_NPBW * m_KC * 4;
            m_BlockSize += m_NPBE * m_KC * 4;
            m_BlockSize += m_NPBN * m_KC * 4;

            m_FieldOffset = 8;
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Returns a [1][count][1] array for one snapshot, where count is LC or the length of
        /// cellIdx. Only groundwater fluxes are read, and only when the file has several layers and
        /// a groundwater block; every other case returns zeros. Returns null when a seek fails, and
        /// opens and closes the file itself if it was not already open.
        /// </summary>
        public float[][][] ReadBCs(Parameters parID, int timeIdx, int[] cellIdx = null)
        {
            int count = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            int nk = 1;
            int nm = 1;

            float[][][] values = null;
            ArrayResize.Resize3D<float>(ref values, nm, count, nk);
            bool isOpened = IsOpened;
            if (!isOpened) Open();

            long index = m_HeaderSize + timeIdx * m_BlockSize;
            // Seeking to the time field first checks that the snapshot's record can be reached
            // before the data offsets are used.
            if (!Goto(index + m_TimeOffset))
            {
                if (!isOpened) Close();
                return null;
            }

            index += m_FieldOffset;
            if (m_KC > 1)
            {
                // Skips the per-cell block and the QSUM block to reach the groundwater block.
                index += 4 * (this.m_LC + this.m_nBCs * KC);
                if (m_NGWSER > 0 || m_ISGWIT != 0)
                {
                    if (parID == Parameters.GWFluxes)
                    {
                        if (!Goto(index))
                        {
                            if (!isOpened) Close();
                            return null;
                        }
                        byte[]? buffer = m_Reader.ReadBytes(m_LC * 4);
                        for (int n = 0; n < count; n++)
                        {
                            int id = cellIdx == null ? n : cellIdx[n];
                            // cellIdx entries are zero-based positions in the groundwater block.
                            // Without cellIdx, the first count cells are taken in order.
                            values[0][n][0] = BitConverter.ToSingle(buffer, id * 4);
                        }
                    }
                    index += 4 * m_LC;
                }
            }
            else
                index += 4 * m_LC;

            if (!isOpened) Close();
            return values;
        }


        //Reading internal structure flows only for HYDSTRA
        public void ReadHydStrFlow(int idx, out double[] times, out float[,] values)
        {
            // For structure idx, returns every snapshot's time and its upstream flow summed over
            // all layers. Both outputs stay null for files without structures or older than
            // version 8400. A failed seek returns early, leaving the remaining snapshots at 0.
            times = null;
            values = null;

            if (m_NQCTL < 1 || m_ver < 8400) return;

            int ss = this.SnapShots;
            // Each structure takes KC upstream floats, then KC downstream floats. Example: KC = 3
            // gives 24 bytes per structure, so structure 2 starts 48 bytes into the block and 12
            // bytes are read.
            int offsetField = 2 * m_KC * 4;

            times = new double[ss];
            values = new float[ss, 1];

            for (int snapShot = 0; snapShot < ss; snapShot++)
            {
                long index = m_HeaderSize + snapShot * m_BlockSize;
                if (!Goto(index + m_TimeOffset)) return; //goto time information
                times[snapShot] = m_Reader.ReadDouble(); //reading time as double.
                index += m_FieldOffset;
                if (m_KC > 1)
                {
                    index += 4 * (m_LC + m_nBCs * KC);
                    if (m_NGWSER > 0 || m_ISGWIT != 0)
                        index += 4 * m_LC;
                }
                else
                    index += 4 * m_LC;

                // Skips all four side blocks, KC floats per side cell, to reach the structure
                // flows.
                index += 4 * (m_NPBS + NPBN + NPBE + NPBW) * KC;
                if (!Goto(index + idx * offsetField)) return;
                byte[]? buffer = m_Reader.ReadBytes(offsetField / 2); //top to bottom sum.
                values[snapShot, 0] = 0;

                for (int k = 0; k < m_KC; k++)
                {
                    values[snapShot, 0] += BitConverter.ToSingle(buffer, 4 * k);
                }
            }
        }

        /// <summary>
        /// Reads one whole record into the out arrays in file order, each read continuing from
        /// where the last one ended. Parts the file lacks (no layers, no groundwater, an empty
        /// side, no structures) stay null. The settings and NQWR blocks are read to move past them
        /// but are not returned, and the file is opened and closed here if needed.
        /// </summary>
        public void ReadTimeStep(int timeIdx, out float[][] QSUM, out float[] QSUME, out float[] QGW, out float[][] QBCS,
            out float[][] QBCW, out float[][] QBCE, out float[][] QBCN, out float[][] QCTUS, out float[][] QCTDS)
        {
            QSUM = null; QGW = null; QCTUS = null; QCTDS = null;
            QBCS = null; QBCW = null; QBCE = null; QBCN = null;
            
            bool isOpened = IsOpened;
            if (!isOpened) Open();
            // Resets the layout to a double time at the start of each record and fields 8 bytes
            // in, the same values the scans set.
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            m_FieldSize = m_BlockSize - m_FieldOffset;
            int total = (int)((this.m_FileSize - m_HeaderSize) / m_BlockSize);

            float[][] QBC = null;
            float[][] QBCS2 = null;
            float[][] QBCW2 = null;
            float[][] QBCE2 = null;
            float[][] QBCN2 = null;
            float[][] QCTUS2 = null;
            float[][] QCTDS2 = null;
            int[][] QCTLSTATE = null;
            int[][] QCTLCoef = null;
            int[][] QCTLSILL = null;
            int[][] QCTLSILLDN = null;
            int[][] QCTLWID = null;
            int[][] QCTLWIDDN = null;
            int[][] QWR = null;
            byte[]? buffer;
            long index = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;

            // Seeks straight to the field data; the snapshot's time is not read.
            m_Stream.Position = index;
            buffer = m_Reader.ReadBytes(4 * m_LC);
            QSUME = new float[m_LC];
            int i1 = 0;
            int k1 = 0;
            while (i1 < m_LC)
            {
                QSUME[i1] = BitConverter.ToSingle(buffer, k1);
                i1++;
                k1 += 4;
            }

            if (m_KC > 1)
            {
                // QSUM rows are in LBCS order, KC floats each.
                buffer = m_Reader.ReadBytes(4 * m_KC * m_nBCs);
                QSUM = new float[m_nBCs][];
                int n1 = 0;
                int k2 = 0;
                for (; n1 < m_nBCs; n1++)
                {
                    int ij = m_LBCS[n1];
                    QSUM[n1] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QSUM[n1][L] = BitConverter.ToSingle(buffer, k2);
                        k2 += 4;
                    }
                }

                if (m_NGWSER > 0 || m_ISGWIT != 0)
                {
                    buffer = m_Reader.ReadBytes(4 * m_LC);
                    QGW = new float[m_LC];
                    int n2 = 0;
                    int k3 = 0;
                    for (; n2 < m_LC; n2++)
                    {
                        QGW[n2] = BitConverter.ToSingle(buffer, k3);
                        k3 += 4;
                    }
                }
            }

            if (m_NPBS > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_KC * m_NPBS);
                QBCS = new float[m_NPBS][];
                int n3 = 0;
                int k4 = 0;
                for (; n3 < m_NPBS; n3++)
                {
                    int ij = m_LPBS?[n3] ?? 0;
                    QBCS[n3] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QBCS[n3][L] = BitConverter.ToSingle(buffer, k4);
                        k4 += 4;
                    }
                }
            }

            if (m_NPBW > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_KC * m_NPBW);
                QBCW = new float[m_NPBW][];
                int n4 = 0;
                int k5 = 0;
                for (; n4 < m_NPBW; n4++)
                {
                    int ij = m_LPBW?[n4] ?? 0;
                    QBCW[n4] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QBCW[n4][L] = BitConverter.ToSingle(buffer, k5);
                        k5 += 4;
                    }
                }
            }

            if (m_NPBE > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_KC * m_NPBE);
                QBCE = new float[m_NPBE][];
                int n5 = 0;
                int k6 = 0;
                for (; n5 < m_NPBE; n5++)
                {
                    int ij = m_LPBE?[n5] ?? 0;
                    QBCE[n5] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QBCE[n5][L] = BitConverter.ToSingle(buffer, k6);
                        k6 += 4;
                    }
                }
            }

            if (m_NPBN > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_KC * m_NPBN);
                QBCN = new float[m_NPBN][];
                int n6 = 0;
                int k7 = 0;
                for (; n6 < m_NPBN; n6++)
                {
                    int ij = m_LPBN?[n6] ?? 0;
                    QBCN[n6] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QBCN[n6][L] = BitConverter.ToSingle(buffer, k7);
                        k7 += 4;
                    }
                }
            }

            if (m_NQCTL > 0)
            {
                // Upstream and downstream values alternate by structure: KC upstream floats, then
                // KC downstream floats, then the next structure.
                buffer = m_Reader.ReadBytes(4 * m_KC * m_NQCTL * 2);
                QCTUS = new float[m_NQCTL][];
                QCTDS = new float[m_NQCTL][];
                int n7 = 0;
                int k8 = 0;
                for (; n7 < m_NQCTL; n7++)
                {
                    QCTUS[n7] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QCTUS[n7][L] = BitConverter.ToSingle(buffer, k8);
                        k8 += 4;
                    }
                    QCTDS[n7] = new float[m_KC];
                    for (int L = 0; L < m_KC; L++)
                    {
                        QCTDS[n7][L] = BitConverter.ToSingle(buffer, k8);
                        k8 += 4;
                    }
                }
            }

            if (m_NQCTLSER > 0 || m_NQCTRULES > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_NQCTL * 7);
            }

            if (m_NQWR > 0)
            {
                buffer = m_Reader.ReadBytes(4 * m_NQWR * 2);
            }
            if (!isOpened) Close();
        }

        public bool ReadMassBalance(ComputationalOptions opt, BackgroundWorker bgw, DoWorkEventArgs e)
        {
            // Chooses the loader by m_ver, so the file's version must already be known.
            if (m_ver >= 8400)
                return this.ReadMassBalance8400(opt, bgw, e);
            else
                return this.ReadMassBalance7300(opt, bgw, e);
        }

        /// <summary>
        /// Closes only when the caller found the file closed, so a file opened elsewhere stays
        /// open.
        /// </summary>
        void CloseFile(bool isopen)
        {
            if (!isopen) Close();
        }

        /// <summary>
        /// Loads the records between opt's begin and end times into m_QSUME, m_QBC, m_QGW and the
        /// per-side arrays, one entry per snapshot. Counts come from the model because this header
        /// holds only NOBC and the cell list. Cancelling stops the loop but still returns true,
        /// leaving later snapshots null; a short read returns false.
        /// </summary>
        bool ReadMassBalance7300(ComputationalOptions opt, System.ComponentModel.BackgroundWorker bgw, System.ComponentModel.DoWorkEventArgs e)
        {
            string progressString = "Reading BC Output at {0}%...";
            var beginTime = opt.BeginTime;
            var endTime = opt.EndTime;
            bool isopen = IsOpened;
            if (!isopen) Open();

            int length = 0;
            // The header is read from the stream's current position in the same order ScanData7300
            // uses.
            m_HeaderSize = m_Reader.ReadInt32(); //header marker size
            m_nBCs = m_Reader.ReadInt32(); //NOBC
            m_nBCCells = m_Reader.ReadInt32();

            m_nBCCellList = m_Reader.ReadInt32();
            if (m_nBCCellList > 0)
            {
                m_BCCells = new int[m_nBCCellList];
                for (int i = 0; i < m_nBCCellList; i++)
                {
                    m_BCCells[i] = m_Reader.ReadInt32();
                }
            }

            m_IC = m_model.Grid.IC;
            m_JC = m_model.Grid.JC;
            m_KC = m_model.Grid.KC;
            m_LC = m_model.Grid.LC;

            m_NPBS = m_model.NPBS;
            m_NPBW = m_model.NPBW;
            m_NPBE = m_model.NPBE;
            m_NPBN = m_model.NPBN;
            m_NQCTL = m_model.NQCTL;
            m_NQWR = m_model.NQWR;
            m_NQCTLSER = m_model.NQCTLSER;
            m_NQCTRULES = m_model.NQCTRULES;
            m_ISGWIT = m_model.ISGWIT;

            // The index lists are cleared because this header does not provide them.
            m_LBCS = null;
            m_LPBS = null;
            m_LPBW = null;
            m_LPBE = null;
            m_LPBN = null;
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            m_FieldSize = m_BlockSize - m_FieldOffset;

            // m_Times keeps every snapshot time. The range is located in it by time, and the
            // arrays are sized to the range only.
            m_Times = this.ReadTimes();

            if (Utilities.isEscape)
            {
                CloseFile(isopen);
                return false;
            }

            // Example: id1 = 3 and id2 = 7 load 5 snapshots, records 3 to 7.
            int id1 = this.m_model.Results.FindTime(m_Times, beginTime);
            int id2 = this.m_model.Results.FindTime(m_Times, endTime);
            int newSS = (id2 - id1) + 1;
            int id = 0;

            m_QSUME = new float[newSS][];
            if (m_KC > 1)
            {
                m_QBC = new float[newSS][][];
                if (m_NGWSER > 0 || m_ISGWIT != 0)
                    m_QGW = new float[newSS][];
            }
            if (m_NPBS > 0) m_QBCS = new float[newSS][][];
            if (m_NPBW > 0) m_QBCW = new float[newSS][][];
            if (m_NPBE > 0) m_QBCE = new float[newSS][][];
            if (m_NPBN > 0) m_QBCN = new float[newSS][][];

            byte[]? buffer = null;

            for (int n1 = 0; n1 < newSS; n1++)
            {
                if (!Utilities.ReportProgress(progressString, 100 * n1 / newSS, bgw, e)
                    || Utilities.AskToESC("Loading Data")
                    || Utilities.isEscape)
                {
                    break;
                }
                id = id1 + n1;
                // Each snapshot seeks to its own record, so parts not read below are simply passed
                // over.
                m_Stream.Position = m_HeaderSize + id * m_BlockSize + m_FieldOffset;
                buffer = m_Reader.ReadBytes(length = 4 * m_LC);

                // A short read means a truncated record; ReadError handles it, and the load fails.
                if (buffer.Length < length) { this.ReadError(isopen); return false; }

                m_QSUME[n1] = new float[m_LC];
                int n12 = 0;
                int k12 = 0;
                while (n12 < m_LC)
                {
                    m_QSUME[n1][n12] = BitConverter.ToSingle(buffer, k12);
                    n12++;
                    k12 += 4;
                }

                if (m_KC > 1)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_nBCs);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QBC[n1] = new float[m_nBCs][];
                    int n3 = 0;
                    int k3 = 0;
                    for (; n3 < m_nBCs; n3++)
                    {
                        m_QBC[n1][n3] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBC[n1][n3][L] = BitConverter.ToSingle(buffer, k3);
                            k3 += 4;
                        }
                    }

                    if (m_NGWSER > 0 || m_ISGWIT != 0)
                    {
                        buffer = m_Reader.ReadBytes(length = 4 * m_LC);
                        if (buffer.Length < length) { this.ReadError(isopen); return false; }

                        m_QGW[n1] = new float[m_LC];
                        int n4 = 0;
                        int k4 = 0;
                        for (; n4 < m_LC; n4++)
                        {
                            m_QGW[n1][n4] = BitConverter.ToSingle(buffer, k4);
                            k4 += 4;
                        }
                    }
                }

                if (m_NPBS > 0)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_NPBS);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QBCS[n1] = new float[m_NPBS][];
                    int n5 = 0;
                    int k5 = 0;
                    for (; n5 < m_NPBS; n5++)
                    {
                        m_QBCS[n1][n5] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCS[n1][n5][L] = BitConverter.ToSingle(buffer, k5);
                            k5 += 4;
                        }
                    }
                }

                if (m_NPBW > 0)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_NPBW);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QBCW[n1] = new float[m_NPBW][];
                    int n6 = 0;
                    int k6 = 0;
                    for (; n6 < m_NPBW; n6++)
                    {
                        m_QBCW[n1][n6] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCW[n1][n6][L] = BitConverter.ToSingle(buffer, k6);
                            k6 += 4;
                        }
                    }
                }

                if (m_NPBE > 0)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_NPBE);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QBCE[n1] = new float[m_NPBE][];
                    int n7 = 0;
                    int k7 = 0;
                    for (; n7 < m_NPBE; n7++)
                    {
                        m_QBCE[n1][n7] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCE[n1][n7][L] = BitConverter.ToSingle(buffer, k7);
                            k7 += 4;
                        }
                    }
                }

                if (m_NPBN > 0)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_NPBN);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QBCN[n1] = new float[m_NPBN][];
                    int n8 = 0;
                    int k8 = 0;
                    for (; n8 < m_NPBN; n8++)
                    {
                        m_QBCN[n1][n8] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCN[n1][n8][L] = BitConverter.ToSingle(buffer, k8);
                            k8 += 4;
                        }
                    }
                }

                // Structure flows are not loaded for this format, so the fields are reset rather
                // than left holding a previous load.
                m_QCTUS = null;
                m_QCTDS = null;
            }
            if (!isopen) Close();
            return true;
        }


        /// <summary>
        /// Loads like the older path, but every size and count comes from the header, including the
        /// per-side lists, and structure flows are loaded too. Cancelling closes the file and
        /// returns false, while the older path stops and returns true.
        /// </summary>
        bool ReadMassBalance8400(ComputationalOptions opt, System.ComponentModel.BackgroundWorker bgw, System.ComponentModel.DoWorkEventArgs e)
        {
            string progressString = "Reading BC Output at {0}%...";
            var beginTime = opt.BeginTime;
            var endTime = opt.EndTime;
            bool isopen = IsOpened;

            if (!isopen) Open();

            int length = 0;
            // The header order matches ScanData8400, with the per-side lists read after LBCS.
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            m_nBCs = m_Reader.ReadInt32(); //NOBC
            m_nBCCells = m_Reader.ReadInt32();

            m_nBCCellList = m_Reader.ReadInt32();
            if (m_nBCCellList > 0)
            {
                m_BCCells = new int[m_nBCCellList];
                for (int i = 0; i < m_nBCCellList; i++)
                {
                    m_BCCells[i] = m_Reader.ReadInt32();
                }
            }

            m_NPBS = m_Reader.ReadInt32();
            m_NPBW = m_Reader.ReadInt32();
            m_NPBE = m_Reader.ReadInt32();
            m_NPBN = m_Reader.ReadInt32();
            m_NQCTL = m_Reader.ReadInt32(); //QCTL
            m_NQWR = m_Reader.ReadInt32();
            m_NQCTLSER = m_Reader.ReadInt32();
            m_NQCTRULES = m_Reader.ReadInt32();

            m_NGWSER = m_Reader.ReadInt32();
            m_ISGWIT = m_Reader.ReadInt32();

            if (m_nBCs > 0)
            {
                m_LBCS = new int[m_nBCs];

                for (int i = 0; i < m_nBCs; i++)
                {
                    m_LBCS[i] = m_Reader.ReadInt32();
                }
            }

            // The per-side lists follow LBCS in the same south, west, east, north order as the
            // data blocks.
            if (m_NPBS > 0)
            {
                m_LPBS = new int[m_NPBS];

                for (int i = 0; i < m_NPBS; i++)
                {
                    m_LPBS[i] = m_Reader.ReadInt32();
                }

            }
            if (m_NPBW > 0)
            {
                m_LPBW = new int[m_NPBW];

                for (int i = 0; i < m_NPBW; i++)
                {
                    m_LPBW[i] = m_Reader.ReadInt32();
                }
            }

            if (m_NPBE > 0)
            {
                m_LPBE = new int[m_NPBE];
                for (int i = 0; i < m_NPBE; i++)
                {
                    m_LPBE[i] = m_Reader.ReadInt32();
                }
            }

            if (m_NPBN > 0)
            {
                m_LPBN = new int[m_NPBN];
                for (int i = 0; i < m_NPBN; i++)
                {
                    m_LPBN[i] = m_Reader.ReadInt32();
                }
            }



            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            m_FieldSize = m_BlockSize - m_FieldOffset;

            m_Times = this.ReadTimes();

            if (Utilities.isEscape)
            {
                CloseFile(isopen);
                return false;
            }

            int id1 = this.m_model.Results.FindTime(m_Times, beginTime);
            int id2 = this.m_model.Results.FindTime(m_Times, endTime);
            int newSS = (id2 - id1) + 1;
            int id = 0;

            // m_Times is replaced with an array holding the times of the selected range.
            m_Times = m_Times.Skip(id1).Take(newSS).ToArray();
            m_QSUME = new float[newSS][];
            if (m_KC > 1)
            {
                m_QBC = new float[newSS][][];
                if (m_NGWSER > 0 || m_ISGWIT != 0) m_QGW = new float[newSS][];
            }
            if (m_NPBS > 0) m_QBCS = new float[newSS][][];
            if (m_NPBW > 0) m_QBCW = new float[newSS][][];
            if (m_NPBE > 0) m_QBCE = new float[newSS][][];
            if (m_NPBN > 0) m_QBCN = new float[newSS][][];

            float[][] QBC = null;
            float[][] QCTLCoef2 = null;
            float[][] QCTLSILL2 = null;
            float[][] QCTLHGT2 = null;
            float[][] QCTLWID2 = null;
            int[][] QCTLSTATE = null;
            int[][] QCTLSILLDN2 = null;
            int[][] QCTLWIDDN2 = null;
            int[][] QWR2 = null;
            // Structure flow arrays are sized per snapshot only when structures exist; the
            // per-structure rows are built in the loop.
            if (m_NQCTL > 0)
            {
                m_QCTUS = new float[newSS][][];
                m_QCTDS = new float[newSS][][];
                QCTLSTATE = new int[newSS][];
                QCTLCoef2 = new float[newSS][];
                QCTLSILL2 = new float[newSS][];
                QCTLHGT2 = new float[newSS][];
                QCTLSILLDN2 = new int[newSS][];
                QCTLWID2 = new float[newSS][];
                QCTLWIDDN2 = new int[newSS][];
            }

            if (m_NQWR > 0)
            {
                QWR2 = new int[newSS][];
                QBC = new float[newSS][];
            }

            byte[]? buffer = null;

            for (int n1 = 0; n1 < newSS; n1++)
            {
                // A refused progress report cancels the load; the file is closed first if this
                // method opened it.
                if (!Utilities.ReportProgress(progressString, 100 * n1 / newSS, bgw, e))
                {
                    CloseFile(isopen);
                    return false;
                }

                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    CloseFile(isopen);
                    return false;
                }

                id = id1 + n1;
                // Each snapshot seeks to the start of its own field data, so the loop does not
                // depend on where the previous read stopped.
                m_Stream.Position = m_HeaderSize + id * m_BlockSize + m_FieldOffset;

                buffer = m_Reader.ReadBytes(length = 4 * m_LC);
                if (buffer.Length < length) { this.ReadError(isopen); return false; }

                m_QSUME[n1] = new float[m_LC];
                int n12 = 0;
                int k12 = 0;
                while (n12 < m_LC)
                {
                    m_QSUME[n1][n12] = BitConverter.ToSingle(buffer, k12);
                    n12++;
                    k12 += 4;
                }

                if (m_KC > 1)
                {
                    // QSUM rows are read in LBCS order, KC floats each.
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_nBCs);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QBC[n1] = new float[m_nBCs][];
                    int n3 = 0;
                    int k3 = 0;
                    for (; n3 < m_nBCs; n3++)
                    {
                        int ij = m_LBCS[n3];
                        m_QBC[n1][n3] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBC[n1][n3][L] = BitConverter.ToSingle(buffer, k3);
                            k3 += 4;
                        }
                    }

                    if (m_NGWSER > 0 || m_ISGWIT != 0)
                    {
                        buffer = m_Reader.ReadBytes(length = 4 * m_LC);
                        if (buffer.Length < length) { this.ReadError(isopen); return false; }

                        m_QGW[n1] = new float[m_LC];
                        int n4 = 0;
                        int k4 = 0;
                        for (; n4 < m_LC; n4++)
                        {
                            m_QGW[n1][n4] = BitConverter.ToSingle(buffer, k4);
                            k4 += 4;
                        }
                    }
                }

                if (m_NPBS > 0)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_NPBS);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QBCS[n1] = new float[m_NPBS][];
                    int n5 = 0;
                    int k5 = 0;
                    for (; n5 < m_NPBS; n5++)
                    {
                        m_QBCS[n1][n5] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCS[n1][n5][L] = BitConverter.ToSingle(buffer, k5);
                            k5 += 4;
                        }
                    }
                }

                if (m_NPBW > 0)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_NPBW);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QBCW[n1] = new float[m_NPBW][];
                    int n6 = 0;
                    int k6 = 0;
                    for (; n6 < m_NPBW; n6++)
                    {
                        m_QBCW[n1][n6] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCW[n1][n6][L] = BitConverter.ToSingle(buffer, k6);
                            k6 += 4;
                        }
                    }
                }

                if (m_NPBE > 0)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_NPBE);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QBCE[n1] = new float[m_NPBE][];
                    int n7 = 0;
                    int k7 = 0;
                    for (; n7 < m_NPBE; n7++)
                    {
                        m_QBCE[n1][n7] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCE[n1][n7][L] = BitConverter.ToSingle(buffer, k7);
                            k7 += 4;
                        }
                    }
                }

                if (m_NPBN > 0)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_NPBN);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QBCN[n1] = new float[m_NPBN][];
                    int n8 = 0;
                    int k8 = 0;
                    for (; n8 < m_NPBN; n8++)
                    {
                        m_QBCN[n1][n8] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QBCN[n1][n8][L] = BitConverter.ToSingle(buffer, k8);
                            k8 += 4;
                        }
                    }
                }

                if (m_NQCTL > 0)
                {
                    // Both directions for all structures are read in one buffer of 2*KC*NQCTL
                    // floats, then split structure by structure.
                    buffer = m_Reader.ReadBytes(length = 4 * m_KC * m_NQCTL * 2);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }

                    m_QCTUS[n1] = new float[m_NQCTL][];
                    m_QCTDS[n1] = new float[m_NQCTL][];
                    int n9 = 0;
                    int k9 = 0;
                    for (; n9 < m_NQCTL; n9++)
                    {
                        m_QCTUS[n1][n9] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QCTUS[n1][n9][L] = BitConverter.ToSingle(buffer, k9);
                            k9 += 4;
                        }
                        m_QCTDS[n1][n9] = new float[m_KC];
                        for (int L = 0; L < m_KC; L++)
                        {
                            m_QCTDS[n1][n9][L] = BitConverter.ToSingle(buffer, k9);
                            k9 += 4;
                        }
                    }
                }
                // The settings and NQWR blocks are read only to check that the record is complete;
                // a short read fails the load.
                if (m_NQCTLSER > 0 || m_NQCTRULES > 0)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_NQCTL * 7);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }
                }
                if (m_NQWR > 0)
                {
                    buffer = m_Reader.ReadBytes(length = 4 * m_NQWR * 2);
                    if (buffer.Length < length) { this.ReadError(isopen); return false; }
                }
            }

            if (!isopen) Close();
            return true;
        }
    }
}
