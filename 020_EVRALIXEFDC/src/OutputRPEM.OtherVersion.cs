using EVRALIX.Common.SystemHelpers;
using System;
using System.IO;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Output 'RPEM' class with all Root Epiphyte related data storages.
    /// </summary>
    /// <seealso cref="EVRALIX.EFDC.Output" />
    public class OutputRPEM : Output
    {
        /// <summary>
        /// The nrpem
        /// </summary>
        protected int m_NRPEM;

        /// <summary>
        /// The INITRPEM
        /// </summary>
        protected int m_INITRPEM;

        /// <summary>
        /// The m_LMASK
        /// </summary>
        protected int[] m_LMASK;

        /// <summary>
        /// The m_LRPEM
        /// </summary>
        protected int[] m_LRPEM;

        /// <summary>
        /// The m_count
        /// </summary>
        protected int m_count;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputRPEM" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="fileName">Name of the file.</param>
        public OutputRPEM(Model model, string fileName = "")
            : base(model, fileName)
        {
            // Files at version 8400 or above take the self-describing header path in Open; older
            // files take ScanData101 or ScanData100.
            m_verMax = 8400;
            m_model = model;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            if (string.IsNullOrEmpty(fileName))
            {
                m_FileName = Path.Combine(model.WorkPath, @"#output\EE_RPEM.OUT");
            }
        }

        /// <summary>
        /// Rpems the count
        /// </summary>
        private void RpemCount()
        {
            // m_LRPEM maps a grid cell to its slot in the stored values; it is filled only for the
            // cells that are stored.
            m_count = m_LC;
            m_LRPEM = new int[m_LC];
            // When INITRPEM is nonzero, only cells whose mask is -1 are stored, numbered 0, 1, 2
            // and so on in cell order. For example, masks {-1, 0, -1} give m_count 2 and slots {0,
            // _, 1}.
            if (m_INITRPEM != 0)
            {
                m_count = 0;
                for (int i = 0; i < m_LC; i++)
                {
                    if (m_LMASK[i] == -1)
                    {
                        m_LRPEM[i] = m_count;
                        ++m_count;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isScan">if set to <c>true</c> [is scan].</param>
        public override void Open(string fileName, bool isScan = false)
        {
            if (!File.Exists(fileName))
            {
                return;
            }

            // The base is told not to scan; the RPEM header layout is parsed here by version
            // instead.
            base.Open(fileName, false); // just open the file

            if (!m_IsOpened || !isScan || m_IsScanned) { return; }

            m_items.Clear();                  // we will re-create this list after scanning

            if (m_ver >= 8400)
                m_IsScanned = ScanData8400();       // read the data and organize it
            else if (m_ver > 100)
                m_IsScanned = ScanData101();       // read the data and organize it
            else
                m_IsScanned = ScanData100();       // read the data and organize it

            m_FileName = fileName;
        }

        /// <summary>
        /// Scans the header and blocks in file 'EE_RPEM.OUT'.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if reading the file is successfully done, otherwise <c>false</c>.
        /// </returns>
        public bool ScanData8400()
        {
            // The 8400 header stores its own size and the size of each time block, so later
            // positions need no computation.
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize  = m_Reader.ReadInt32();

            m_IC  = m_Reader.ReadInt32();  // Col
            m_JC  = m_Reader.ReadInt32();  // Row
            m_KC  = m_Reader.ReadInt32();  // Layer
            m_KB  = m_Reader.ReadInt32();  // KB sediment cell
            m_LC  = m_Reader.ReadInt32();  // cell count
            m_NRPEM    = m_Reader.ReadInt32();  // number of rpem cells
            // This flag selects between every cell being stored and only the cells with mask -1
            // being stored.
            m_INITRPEM = m_Reader.ReadInt32();  // whether rpem cell files are all cells or only the water column cells

            m_LMASK = new int[m_LC];            // cell mask
            int byteSize = m_LC * sizeof(int);
            byte[] orgArray = m_Reader.ReadBytes(byteSize);
            // The mask is copied as raw bytes into the int array, which relies on the file using
            // the same byte order as the host.
            Buffer.BlockCopy(orgArray, 0, m_LMASK, 0, byteSize);
            RpemCount();

            m_TimeIsDouble = true;
            m_TimeOffset   = 0;
            m_FieldOffset  = 8;

            int offset = 0;
            // Each parameter holds m_count 4-byte values, so offsets advance field by field: Shoot
            // comes first, then Root, and so on.
            offset = AddParam(Parameters.RP_Shoot,    1, 1, 1, 0, typeof(float), m_count, offset);
            offset = AddParam(Parameters.RP_Root,     1, 1, 1, 0, typeof(float), m_count, offset);
            offset = AddParam(Parameters.RP_Epiphyte, 1, 1, 1, 0, typeof(float), m_count, offset);
            offset = AddParam(Parameters.RP_Detritus, 1, 1, 1, 0, typeof(float), m_count, offset);

            // Fix for multiple calls to the same file
            m_FieldSize = m_BlockSize - m_FieldOffset;
            
            return true;
        }

        private bool ScanData101()   // Also used for version below ver 8400
        {
            // The first int is read only to move the stream forward; its value is not used.
            long m = m_Reader.ReadInt32();
            m_KC  = m_Reader.ReadInt32();
            // A layer count that differs from the model grid means the file belongs to a different
            // model, so it is rejected and the file is closed.
            if (m_model != null && m_KC != m_model.Grid.KC)  // EE Output isn't connected
            {
                Console.WriteLine("Warning: Invalid RPEM file: KC does not match!");
                base.Close();
                return false;
            }
            m_KB  = m_Reader.ReadInt32();
            m_LC  = m_Reader.ReadInt32();
            m_NRPEM     = m_Reader.ReadInt32();
            m_INITRPEM  = m_Reader.ReadInt32();

            m_LMASK = new int[m_LC];            // cell mask
            int size  = m_LC * sizeof(int);
            byte[] sb = m_Reader.ReadBytes(size);
            Buffer.BlockCopy(sb, 0, m_LMASK, 0, size);

            int offset = 0;
            // Here each parameter holds a single value, so the four fields are interleaved per
            // cell and each cell record is 16 bytes.
            offset = AddParam(Parameters.RP_Shoot,    1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.RP_Root,     1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.RP_Epiphyte, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.RP_Detritus, 1, 1, 1, 0, typeof(float), 1, offset);

            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            if (m_ver >= 7300)
            {
                m_FieldOffset  = 8;
                m_TimeIsDouble = true;
            }
            // The header size counts seven ints plus the mask. For example, 100 cells give (7 +
            // 100) * 4 = 428 bytes.
            m_HeaderSize = (7 + m_LC) * sizeof(int);
            m_CellSize   = offset;
            RpemCount();
            // For example, 50 stored cells give 50 * 16 = 800 bytes of values, plus the field
            // offset per block.
            m_FieldSize  = m_count * m_CellSize;
            m_BlockSize  = m_FieldOffset + m_FieldSize;
            return true;
        }

        private bool ScanData100()
        {
            m_NRPEM = m_Reader.ReadInt32();
            // A file whose NRPEM does not match the model's RPEM setting is rejected and closed.
            if (m_model.WQModule.RPEM.NRPEMEE != this.m_NRPEM)
            {
                Console.WriteLine("Error: NRPEM in file RPEM.OUT is not consistent with the current data.");
                base.Close();
                return false;
            }

            // This value is read only to move past it in the header.
            int repetition = m_Reader.ReadInt32();


            int offset = 0;
            offset = AddParam(Parameters.RP_Shoot,    1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.RP_Root,     1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.RP_Epiphyte, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.RP_Detritus, 1, 1, 1, 0, typeof(float), 1, offset);

            m_FieldOffset  = 4;
            m_TimeIsDouble = false;

            // The version 100 header holds just the two ints read above and has no cell mask.
            m_HeaderSize = 8;
            m_CellSize = offset;
            RpemCount();
            m_FieldSize = m_count * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize;
            return true;
        }

        /// <summary>
        /// Gets the times from times sample.
        /// </summary>
        /// <param name="wsTimes">The wattershed times.</param>
        public override void GetTimesMatch(double[] wsTimes)
        {
            int k = 0;
            // Model output times are taken with a stride of |NRPEMEE|. For example, with NRPEMEE =
            // 3 the times used are wsTimes[0], [3], [6] and so on.
            for (int i = 0; i < this.SnapShots; ++i)
            {
                this.m_Times[i] = wsTimes[k];
                k += Math.Abs(m_model.WQModule.RPEM.NRPEMEE);
            }
        }

        /// <summary>
        /// Gets the data.8400
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="result">The result.</param>
        /// <param name="cellIdx">The cell indexes.</param>
        /// <param name="isRead">if set to <c>true</c> [is read].</param>
        /// <param name="lyrMajor">The lyr is major.</param>
        /// <returns>The position after the field.</returns>
        public long GetData084(long position, ref float[][][] result, int[] cellIdx = null, bool isRead = false, bool lyrMajor = false)
        {
            int offset = 0;
            int cells = m_count;      // bypass the values which are not RPEM's
            bool IsReadable = false;

            if (isRead)
            {
                // The values for this field are read in one block, and results are filled only
                // when this field is the one requested.
                m_Stream.Position = position;          // skip cell mask
                int nC = (cellIdx == null) ? m_LC : cellIdx.Length;
                 byte[] sb = m_Reader.ReadBytes(cells * 4);

                ArrayResize.Resize3D(ref result, 1, nC, 1);

                offset = 0;
                for (int j = 0; j < nC; j++)
                {
                    int k = (cellIdx == null) ? j : cellIdx[j];
                    // Masked-out cells stay NaN and use no stored value, so offset advances only
                    // over the cells that are stored.
                    IsReadable = m_INITRPEM == 0 || m_LMASK[k] == -1;
                    result[0][j][0] = float.NaN;
                    if (IsReadable)
                    {
                        result[0][j][0] = BitConverter.ToSingle(sb, offset);
                        offset += 4;
                    }
                }
            }
            // always advance position
            return position + cells * 4;
        }

        public long GetData084_Cell(long position, ref float[][][] result, int[] cellIdx = null, bool isRead = false, bool lyrMajor = false)
        {
            int offset = 0;
            int cells = m_count;      // bypass the values which are not RPEM's
            bool IsReadable = false;
            if (isRead)
            {
                int nC = (cellIdx == null) ? m_LC : cellIdx.Length;
                ArrayResize.Resize3D(ref result, 1, nC, 1);

                offset = 0;
                for (int j = 0; j < nC; j++)
                {
                    int k = (cellIdx == null) ? j : cellIdx[j];
                    IsReadable = m_INITRPEM == 0 || m_LMASK[k] == -1;
                    result[0][j][0] = float.NaN;

                    if (IsReadable)
                    {
                        offset = 0;
                        m_Stream.Position = position + (m_INITRPEM != 0 ? m_LRPEM[k] : k) * 4L;
                        byte[] sb = m_Reader.ReadBytes(4);     // Exactly one int-type value per location
                        result[0][j][0] = BitConverter.ToSingle(sb, offset);                        
                    }
                }
            }
            // always advance position
            return position + cells * 4;
        }

        /// <summary>
        /// Gets the data (sample based on int/float 4-byte type).
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="result">The result.</param>
        /// <param name="read">The read.</param>
        /// <returns>The position after the value.</returns>
        public long GetData(long position, byte[] buffer, ref int bufIdx, ref float result, bool read = false)
        {           
            int t = 1;
            if (read)
            {
                result = BitConverter.ToSingle(buffer, bufIdx);
                bufIdx += 4;
            }
            else
            {
                bufIdx += t * 4;
            }
            // Each call consumes one 4-byte value, so four calls cover one 16-byte cell record.
            return position += t * 4;
        }

        /// <summary>
        /// Gets the data (sample based on int/float 4-byte type).
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="result">The result.</param>
        /// <param name="read">The read.</param>
        /// <returns>The position after the value.</returns>
        public long GetData_Cell(long position, ref float result, bool read = false)
        {
            if (read)
            {
                m_Stream.Position = position;          // skip cell mask
                byte[] sb = m_Reader.ReadBytes(4);
                // A read at the end of the file returns no bytes, and result then keeps its
                // previous value.
                if (sb.Length != 0)
                    result = BitConverter.ToSingle(sb, 0);
            }
            return position += 4;
        }

        public float[][][] ReadData084(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int nC = (cellIdx == null) ? m_LC : cellIdx.Length;
            float[][][] vars = null;
            ArrayResize.Resize3D(ref vars, 1, nC, 1);
            // Blocks are indexed from 0 here, and m_FieldOffset skips the time value at the start
            // of each block.
            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;

            // Every field is visited in file order so the position chain stays correct; only the
            // matching parameter is decoded.
            position = GetData084(position, ref vars, cellIdx, parId == Parameters.RP_Shoot);
            position = GetData084(position, ref vars, cellIdx, parId == Parameters.RP_Root);
            position = GetData084(position, ref vars, cellIdx, parId == Parameters.RP_Epiphyte);
            position = GetData084(position, ref vars, cellIdx, parId == Parameters.RP_Detritus);

            return vars;
        }

        public float[][][] ReadData084_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int nC = (cellIdx == null || cellIdx.Length == 0) ? m_LC : cellIdx.Length;
            float[][][] vars = new float[1][][];

            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            if (!m_items.ContainsKey(parId)) { return null; }
            OutputItem item = m_items[parId];
            position += item.Offset;

            ArrayResize.Resize3D(ref vars, 1, nC, 1);

            bool IsReadable;
            int offset = 0;
            long posx = 0;
            for (int j = 0; j < nC; j++)
            {
                int k = (cellIdx == null || cellIdx.Length == 0) ? j : cellIdx[j];
                // Only stored cells occupy slots, so the compacted index m_LRPEM is used to find a
                // value rather than the grid index.
                if (m_INITRPEM != 0)
                {
                    posx = position + m_LRPEM[k] * 4;
                }
                else
                {
                    posx = position + k * 4;
                }
                IsReadable = m_INITRPEM == 0 || m_LMASK[k] == -1;
                vars[0][j][0] = float.NaN;

                if (IsReadable)
                {
                    offset = 0;                   
                    m_Stream.Position = posx;                      // read 4-byte block at a time (frame offset)
                    byte[] sb = m_Reader.ReadBytes(4);             // all initial skips as handled by item selection 
                    // A read at the end of the file means the block is truncated, and null is
                    // returned for the whole request.
                    if (sb.Length == 0) { return null; }
                    vars[0][j][0] = BitConverter.ToSingle(sb, offset);
                }
            }

            return vars;
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="parId">The parameterized identifier.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="cellIdx">The cell indexes.</param>
        /// <returns>Data value associated with specified parameter ID and time index.</returns>
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // Requests past the number of snapshots return null before the file is touched.
            if (timeIdx >= this.SnapShots)
            {
                return null;
            }
            float[][][] vars = null;

            bool opened = this.IsOpened;
            if (!opened)
            {
                Open(false);
            }

            // Version 8400 files store values field by field, while older files store them
            // interleaved per cell, so each layout has its own reader.
            if(m_ver >= 8400)
            { 
                if (cellIdx == null)
                {
                    vars = ReadData084(parId, timeIdx);
                }
                else
                {
                    vars = ReadData084_Cell(parId, timeIdx, cellIdx: cellIdx);
                }
            }
            else
            {
                if (cellIdx == null)
                {
                    vars = ReadData083(parId, timeIdx, cellIdx: null);
                }
                else
                {
                    vars = ReadData083_Cell(parId, timeIdx, cellIdx: cellIdx);
                }
            }

            if (!opened)
            {
                Close();
            }
            return vars;
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="parId">The parameterized identifier.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="cellIdx">Flags of the cells to read.</param>
        /// <returns>Data value associated with specified parameter ID and time index.</returns>
        public float[][][] ReadData083(Parameters parId, int timeIdx, bool[] cellIdx = null)
        {
            bool cFlag;
            int nC = (cellIdx == null || cellIdx.Length == 0) ? m_LC : cellIdx.Length;
            float[][][] vars = new float[1][][];
            ArrayResize.Resize3D(ref vars, 1, nC, 1);

            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            m_Stream.Position = position;
            int n = (int)m_BlockSize;
            // The values of the whole block are read once and decoded in memory.
            byte[] bArr = m_Reader.ReadBytes((int)m_FieldSize);
            int offset = 0;
            int internalCellCount = 0;

            for (int i = 0; i < m_LC; i++)
            {
                // When a flag is false, GetData still moves the offset forward, which keeps the
                // interleaved record aligned for the next cell.
                cFlag = (cellIdx == null) || cellIdx[i];
                vars[0][i][0] = float.NaN;
                // Only cells that are stored consume four values; cells that are not stored keep
                // NaN.
                if ((m_INITRPEM == 0) || (m_LMASK[i] == -1))
                {
                    ++internalCellCount;
                    position = GetData(position, bArr, ref offset, ref vars[0][i][0], cFlag && (parId == Parameters.RP_Shoot));
                    position = GetData(position, bArr, ref offset, ref vars[0][i][0], cFlag && (parId == Parameters.RP_Root));
                    position = GetData(position, bArr, ref offset, ref vars[0][i][0], cFlag && (parId == Parameters.RP_Epiphyte));
                    position = GetData(position, bArr, ref offset, ref vars[0][i][0], cFlag && (parId == Parameters.RP_Detritus));
                }
            }

            return vars;
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="parId">The parameterized identifier.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="cellIdx">The cell indexes.</param>
        /// <returns>Data value associated with specified parameter ID and time index.</returns>
        public float[][][] ReadData083_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int nC = (cellIdx == null) ? m_LC : cellIdx.Length;
            float[][][] vars = new float[1][][];
            ArrayResize.Resize3D(ref vars, 1, nC, 1);

            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            OutputItem item = m_items[parId];
            position += item.Offset;

            long posx = 0;
            // Note: Don't need to skip the masked cells: for EE_RPEM this index is already subset to water cell count in
            // the output. I.e. the time step size is smaller. (Do this in the model reader instead).
            for (int j = 0; j < nC; j++)
            {
                int k = (cellIdx == null) ? j : cellIdx[j];
                // Cells that have no grid entry are left unset rather than NaN.
                Cell cell = m_model.Grid.Cells[k];
                if(cell != null)
                { 
                    if (m_INITRPEM != 0)
                    {
                        // Each stored cell record holds four floats, so a cell's record starts at
                        // slot * 16 and the parameter offset selects the field within it.
                        posx = position + m_LRPEM[k] * 4 * 4;
                    }
                    else
                    {
                        posx = position + k * 4 * 4;
                    }
                    // construct a masking flags
                    bool IsReadable = m_INITRPEM == 0 || m_LMASK[k] == -1;
                    vars[0][j][0] = float.NaN;

                    if (IsReadable)
                    {
                        int offset = 0;
                        m_Stream.Position = posx;                   // read 4-byte block at a time (frame offset)
                        byte[] sb = m_Reader.ReadBytes(4);
                        vars[0][j][0] = BitConverter.ToSingle(sb, offset);
                    }
                }
            }

            return vars;
        }
    }
}
