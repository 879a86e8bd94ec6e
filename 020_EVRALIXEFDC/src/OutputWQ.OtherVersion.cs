/*
 * Reads the water-quality binary output file and turns its snapshots into per-variable, per-cell,
 * per-layer float arrays. Open resolves the file name, lets the base class open the file, and
 * picks a ScanData routine by m_ver. That routine reads the header, records which variables were
 * saved (m_IWQ, iWQSaved, nWQSaved) and sets the header, block and field sizes that every reader
 * uses. A snapshot is found at header size plus time index times block size plus field offset.
 * ReadData then picks a whole-field or per-cell reader by version and falls back to the
 * parameter's initial condition when that reader returns null, so a scan must come before any
 * read.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Keeps all format state in fields shared by the scan and read methods. That state is set
    /// while scanning: grid dimensions, sizes, the saved-variable map and the registered items in
    /// m_items. The readers depend on it being consistent, so a rescan must replace every piece of
    /// it together.
    /// </summary>
    public class OutputWQ : Output
    {
        /// <summary>
        /// Until a scan replaces m_NWQVAR with the count read from the header, it holds 22. The
        /// scans also use it as the length of m_IWQ and iWQSaved.
        /// </summary>
        public int NWQV { get { return m_NWQVAR; } } protected int m_NWQVAR = 22;

        /// <summary>
        /// Only ScanData10300 sets this. It sizes the WQ_Bio and WQ_MAC results and places the
        /// algae slots just before the zooplankton slots at the end of the saved list.
        /// </summary>
        protected int m_NALGAE;

        /// <summary>
        /// Only ScanData10300 sets this. The zooplankton classes occupy the last m_NZOOPL saved
        /// slots, so readers locate them as nWQSaved - m_NZOOPL.
        /// </summary>
        protected int m_NZOOPL;

        /// <summary>
        /// Holds one header flag per variable, in file order. A value above zero means that
        /// variable was written to the file, and only those variables take space in each snapshot.
        /// </summary>
        protected int[] m_IWQ;

        /// <summary>
        /// Counts the flags above zero. It is the number of per-variable blocks in the block
        /// layouts and the number of values per layer in the interleaved layouts, so every offset
        /// stride depends on it.
        /// </summary>
        public int nWQSaved;

        /// <summary>
        /// Maps each saved slot, in file order, to a result layer. Entries at nWQSaved and beyond
        /// stay -1. In the pre-10300 scans, flags set at i = 0 and i = 4 give {19, 1, -1, ...},
        /// because indices below 3 move to 19 + i and the rest move down by 3.
        /// </summary>
        public int[] iWQSaved;

        /// <summary>
        /// Counts how many of the first three flags are set. The pre-10300 scans use this count as
        /// the class count of the WQ_Bio item.
        /// </summary>
        public int nBiota;

        #region CONSTRUCTORS

        /// <summary>
        /// Only the default offsets are set here; the real sizes come from the scan during
        /// Open(isScan: true).
        /// </summary>
        public OutputWQ(Model model, string fileName = "") : base(model, fileName)
        {
            // Matches the newest branch in Open's version dispatch, ScanData10300.
            m_verMax = 10300;
            m_model = model;
            m_TimeOffset = 0;
            // Defaults to 4 bytes ahead of the field data. Scans of double-time formats change it
            // to 8.
            m_FieldOffset = 4;
            // A name given by the caller is left to the base constructor. Only a null or empty
            // name is replaced by the default EE_WQ.OUT path under the model's work path.
            if (string.IsNullOrEmpty(fileName))
            {
                m_FileName = System.IO.Path.Combine(model.WorkPath, @"#output\EE_WQ.OUT");
            }
            // Lets ReadCellWQ_103 and ReadCellWQ_084 use the IsSGZ layout. They still also require
            // IsSGZ(false) and a kc equal to m_KC.
            ComputedSGZ = true;
        }

        #endregion
        /// <summary>
        /// The fileName argument is what gets opened. m_FileName is only used for the existence
        /// check and is updated to the name actually opened once a scan runs.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            // When the stored name is missing, the reader switches to the WQ_EE.OUT file name.
            // fileName is redirected too only if it was the same stored name, so an explicitly
            // different file name is still tried as given.
            if (!File.Exists(m_FileName))
            {
                string altName = System.IO.Path.Combine(m_model.WorkPath, @"#output\WQ_EE.OUT");
                if (fileName == m_FileName) { fileName = altName; }
                m_FileName = altName;
            }
            // A missing file ends Open silently without calling base.Open. m_IsOpened and
            // m_IsScanned keep their previous values.
            if (!File.Exists(fileName)) { return; }
            base.Open(fileName);
            // A scan needs the file to be open, isScan to be true and no earlier scan. Clearing
            // m_items first keeps the items registered by AddParam from being added twice.
            if (m_IsOpened && isScan && !m_IsScanned)
            {
                m_items.Clear();
                // The newest version is checked first. A version of 9000 uses ScanData8400.
                // Versions from 8300 use ScanData8300 only when the grid's IGRIDV is positive and
                // ScanData7300 otherwise. Version 101 matches neither ">= 102" nor "== 100" and so
                // falls to ScanData.
                if(m_ver >= 10300)
                {
                    m_IsScanned = ScanData10300();
                }
                else if (m_ver >= 8400)
                {
                    m_IsScanned = ScanData8400();
                }
                else if (m_ver >= 8300)
                {
                    m_IsScanned = m_model.Grid.IGRIDV > 0 ? ScanData8300() : ScanData7300();
                }
                else if (m_ver >= 7300)
                {
                    m_IsScanned = ScanData7300();
                }
                else if (m_ver >= 102)
                {
                    m_IsScanned = ScanData102();
                }
                else if (m_ver == 100)
                {
                    m_IsScanned = ScanData100();
                }
                else
                {
                    m_IsScanned = ScanData();
                }

                // Versions below 8400 get their block size recomputed from the model grid,
                // overwriting any value the scan set. Newer files keep the block size read from
                // their header.
                if (m_ver < 8400) { m_BlockSize = GetBlockSize(); }
                m_FileName = fileName;
                // A layer count that differs from the model grid closes the file and clears
                // m_IsScanned. ReadData repeats this check and returns null on a mismatch.
                if(m_model != null && m_KC != m_model.Grid.KC)
                {
                    Console.WriteLine("Warning: Invalid EE_WQ file: KC does not match!");
                    Close();
                    m_IsScanned = false;
                }
            }
        }

        /// <summary>
        /// Returns the bytes in one snapshot for the layouts without a stored block size. Outside
        /// IsSGZ, with LC = 100, KC = 3 and nWQSaved = 5, the field is 100*3*5*4 = 6000 bytes, plus
        /// 4 gives 6004, plus 4 more for version &gt;= 7300 gives 6008.
        /// </summary>
        public long GetBlockSize()
        {
            long blkSz = 0;
            // When IsSGZ(ForceSGZ) holds, each cell stores only its layers from KL up to m_KC.
            // With KC = 3, a cell with KL = 2 contributes 2 layers instead of 3.
            if (IsSGZ(ForceSGZ))
            {
                for (int n = 0; n < m_LC; n++)
                {
                    // Uses m_model.Grid.Cells for KL, so the model grid must list its cells in the
                    // same order and number as the file's m_LC.
                    blkSz += ((m_KC - m_model.Grid.Cells[n].KL + 1) * nWQSaved) * 4;
                }
                // The first 4 bytes are counted in every version. Together with the extra 4 for
                // version >= 7300 they equal the m_FieldOffset the scans set (4 or 8), so field
                // size is block size minus field offset.
                blkSz += 4;
            }
            else
            {
                blkSz = (m_LC * m_KC) * nWQSaved * 4 + 4;
            }
            if (m_ver >= 7300) { blkSz += 4; }
            return blkSz;
        }

        #region SCAN_DATA

        /// <summary>
        /// Reads the newest header, which stores its own header size, block size, grid dimensions
        /// and class counts. The flags follow, then the items are registered as consecutive blocks
        /// of m_Cell3D floats.
        /// </summary>
        public bool ScanData10300()
        {
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IGRIDV = m_Reader.ReadInt32();
            m_Cell3D = m_Reader.ReadInt32();

            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            m_NALGAE = m_Reader.ReadInt32();
            m_NZOOPL = m_Reader.ReadInt32();
            m_NWQVAR = m_Reader.ReadInt32();

            // Each of the first 19 flags gets its own item with id 1704 + index. The loop below
            // indexes m_IWQ up to 18, so the header must declare at least 19 variables.
            int iPar = 19;
            int sPar, i, ip;

            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;
            // In this format iWQSaved keeps the raw variable index with no remapping. Flags {1, 0,
            // 1, ...} give iWQSaved = {0, 2, ...}, and ReadField_10_3_0 writes slot n straight to
            // layer iWQSaved[n].
            for (i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0 && i < m_NWQVAR)
                {
                    iWQSaved[nWQSaved] = i;
                    nWQSaved++;
                }
            }
            // Replaces the cell count read from the header with TotalCells3D(LC). Every later
            // block offset (n * m_Cell3D * 4) uses this value.
            m_Cell3D = TotalCells3D(LC);
            // Timestamps are doubles in this format, so field data starts 8 bytes into each block.
            // This matches the 4-plus-4 bytes GetBlockSize counts for version >= 7300.
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;

            sPar = 0;
            for (ip = 0; ip < iPar; ip++)
            {
                if (m_IWQ[ip] > 0)
                {
                    // Each single-variable item spans m_Cell3D floats. AddParam's return is passed
                    // back as the next call's last argument, so the items are placed one after
                    // another.
                    sPar = AddParam((Parameters)(1704 + ip), 1, m_KC, 1, 0, typeof(float), m_Cell3D, sPar);
                }
            }

            // Algae and zooplankton are registered as class groups spanning class count × m_Cell3D
            // floats. Zooplankton is registered only when the model has it switched on.
            if (m_NALGAE > 0)
            {
                sPar = AddParam(Parameters.WQ_Bio, m_NALGAE, m_KC, 1, 0, typeof(float), m_NALGAE * m_Cell3D, sPar);
            }

            if (m_model.IsZooplanktonOn && m_NZOOPL > 0)
            {
                sPar = AddParam(Parameters.WQ_Zoo, m_NZOOPL, m_KC, 1, 0, typeof(float), m_NZOOPL * m_Cell3D, sPar);
            }
            // The whole-field item covers everything after the field offset. A block of 6008 bytes
            // with an offset of 8 gives 6000 bytes, or 1500 floats, starting at 0.
            m_FieldSize = m_BlockSize - m_FieldOffset;
            AddParam(Parameters.WaterQuality, nWQSaved, m_KC, 1, 0, typeof(float), (int)(m_FieldSize / 4), 0);
            
            return true;
        }

        /// <summary>
        /// Uses the same header layout as 10300 but without algae or zooplankton counts. Saved
        /// indices are remapped as in the older scans, so the readers match ids against 1704 +
        /// iWQSaved.
        /// </summary>
        public bool ScanData8400()
        {
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IGRIDV = m_Reader.ReadInt32();
            m_Cell3D = m_Reader.ReadInt32();

            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            m_NWQVAR = m_Reader.ReadInt32();

            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];

            // The flag becomes 1 as soon as any phytoplankton class has mobility_flag equal to 1.
            // The loop below uses it to send flag 21 to layer 22.
            int numNonmobile = 0;
            foreach (PhytoplanktonClass cls in m_model.PhytoModule.Classes)
            {
                if (cls.mobility_flag == 1)
                {
                    numNonmobile = 1;
                    break;
                }   
            }

            int sPar, i, ip;

            nWQSaved = 0;
            for (i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    // Flag 21 maps to layer 22 only when such a class exists. Otherwise it goes
                    // through the general rule below and lands on 18.
                    if(numNonmobile > 0 && i == 21)
                    {
                        iWQSaved[nWQSaved] = 22;
                    }
                    else
                    {
                        // The first three variables move to layers 19 to 21 and the rest move down
                        // by three. For example, i = 1 maps to 20 and i = 5 maps to 2.
                        iWQSaved[nWQSaved] = (i < 3) ? 19 + i : i - 3;
                    }
                    nWQSaved++;
                }
            }
            m_Cell3D = TotalCells3D(LC);
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;

            sPar = 0;
            nBiota = 0;
            // WQ_Bio is registered with as many classes as there are set flags among the first
            // three, even when that count is zero. The header must declare at least three
            // variables.
            for (ip = 0; ip < 3; ip++)
            {
                if (m_IWQ[ip] > 0) { nBiota++; }
            }
            sPar = AddParam(Parameters.WQ_Bio, nBiota, m_KC, 1, 0, typeof(float), m_Cell3D, sPar);

            for (ip = 3; ip < m_NWQVAR; ip++)
            {
                if(m_IWQ[ip] > 0)
                {
                    // The id 1700 + ip + 1 equals 1704 + (ip - 3), which is the id the readers
                    // compute from the remapped iWQSaved. ip = 5 gives 1706, and iWQSaved = 2
                    // gives 1704 + 2.
                    sPar = AddParam((Parameters)(1700 + ip + 1), 1, m_KC, 1, 0, typeof(float), m_Cell3D, sPar);
                }
            }
            // As in ScanData10300, the whole-field item spans the full field after the 8-byte
            // offset.
            m_FieldSize = m_BlockSize - m_FieldOffset;
            AddParam(Parameters.WaterQuality, nWQSaved, m_KC, 1, 0, typeof(float), (int)(m_FieldSize / 4), 0);
            
            return true;
        }

        /// <summary>
        /// The header holds a value kept only in the local nc, then KC, KB, LC, the variable count
        /// and the flags. The header size is derived rather than read. The variables are stored
        /// interleaved per cell and layer, which ReadField_8_3_0 walks.
        /// </summary>
        bool ScanData8300()
        {

            int nc = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NWQVAR = m_Reader.ReadInt32();
            int offset = 0, plsOffset = 0, sPar, i, ip;
            long sbOffset;
            int numNonmobile = 0;

            foreach (PhytoplanktonClass cls in m_model.PhytoModule.Classes)
            {
                if (cls.mobility_flag == 1)
                {
                    numNonmobile = 1;
                    break;
                }
            }

            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;

            for (i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    if (numNonmobile > 0 && i == 21)
                    {
                        iWQSaved[nWQSaved] = 22;
                    }
                    else
                    {
                        iWQSaved[nWQSaved] = (i < 3) ? 19 + i : i - 3;
                    }
                    nWQSaved++;
                }
            }
            m_Cell3D = TotalCells3D(LC);

            sPar = 0;
            plsOffset = 0;
            sbOffset = 0;
            nBiota = 0;

            // The whole-field item is registered first, at position index 0. Each later item takes
            // the next index from plsOffset++. These items pass nWQSaved where the 8400+ scans
            // pass 1.
            AddParam(Parameters.WaterQuality, nWQSaved, m_KC, 1, plsOffset++, typeof(float), m_Cell3D, 0);

            for (ip = 0; ip < 3; ip++)
            {
                if (m_IWQ[ip] > 0) { nBiota++; }
            }
            sbOffset = AddParam(Parameters.WQ_Bio, nBiota, m_KC, nWQSaved, plsOffset++, typeof(float), m_Cell3D, sPar / m_LC);
            // offset counts floats. The biota take nBiota blocks and each other set flag adds one
            // m_Cell3D block, so offset ends at nWQSaved × m_Cell3D. With nBiota = 2, three others
            // and m_Cell3D = 300, that is 1500 floats, or 6000 bytes.
            offset += nBiota * m_Cell3D;
            for (ip = 3; ip < m_NWQVAR; ip++)
            {
                if (m_IWQ[ip] > 0)
                {
                    offset += m_Cell3D;
                    // The last argument is a per-cell value offset/m_LC. With offset = 900 and
                    // m_LC = 100 it is 9.
                    sbOffset = AddParam((Parameters)(1700 + ip + 1), 1, m_KC, nWQSaved, plsOffset++, typeof(float), m_Cell3D, offset / m_LC);
                }
            }
            m_FieldOffset = 8;
            m_TimeIsDouble = true;
            // The header spans (m_NWQVAR + 6) four-byte values. With 22 variables that is 112
            // bytes before the first snapshot.
            m_HeaderSize = (m_NWQVAR + 6) * 4;
            m_LayerSize = 0;
            m_CellSize = 0;
            m_FieldSize = 4 * offset;
            // Open recomputes this with GetBlockSize because the version is below 8400. The result
            // is the same only when the IsSGZ cell totals agree with m_Cell3D.
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Reads the same header as ScanData8300. It is also used for files from 8300 up when
        /// IGRIDV is not positive. The items are registered with size 1, and AddParam's returns are
        /// chained as per-layer offsets that become m_LayerSize.
        /// </summary>
        bool ScanData7300()
        {
            int nc = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NWQVAR = m_Reader.ReadInt32();
            int offset, plsOffset, i;
            int numNonmobile = 0;

            foreach (PhytoplanktonClass cls in m_model.PhytoModule.Classes)
            {
                if (cls.mobility_flag == 1)
                {
                    numNonmobile = 1;
                    break;
                }
            }
            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;
            for (i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    if (numNonmobile > 0 && i == 21)
                    {
                        iWQSaved[nWQSaved] = 22;
                    }
                    else
                    {
                        iWQSaved[nWQSaved] = (i < 3) ? 19 + i : i - 3;
                    }
                    nWQSaved++;
                }
            }
            offset = 0;
            plsOffset = 0;
            nBiota = 0;
            for (i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0)
                { nBiota++; }
            }
            // AddParam's return becomes the next call's offset. After the loop, offset holds
            // whatever AddParam accumulated across the biota item and each set flag from index 3
            // on.
            offset = AddParam(Parameters.WQ_Bio, nBiota, m_KC, nWQSaved, plsOffset++, typeof(float), 1, offset);
            for (i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                {
                    offset = AddParam((Parameters)(1700 + i + 1), 1, m_KC, nWQSaved, plsOffset++, typeof(float), 1, offset);
                }
            }
            m_FieldOffset = 8;
            m_TimeIsDouble = true;
            m_HeaderSize = (m_NWQVAR + 6) * 4;
            // The layer size is the chained offset and the cell size is m_KC times it.
            // ReadCellValues and ReadTimeSeriesValues move by cellIdx × m_CellSize when IsSGZ does
            // not hold.
            m_LayerSize = offset;
            m_CellSize = m_KC * m_LayerSize;
            // The block size comes from the grid here, and Open recomputes it again for this
            // version range.
            m_BlockSize = GetBlockSize();
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Reads the oldest header, which holds only the variable count and the flags. It is used
        /// for versions below 100 and for 101. The grid dimensions come from the model because the
        /// file does not store them.
        /// </summary>
        bool ScanData()
        {
            int offset, plsOffset, i;
            m_NWQVAR = m_Reader.ReadInt32();
            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;
            // Set when any phytoplankton class has mobility_flag equal to 1. As in the newer
            // scans, it sends flag 21 to layer 22.
            bool hasPhyto = false;
            foreach (PhytoplanktonClass cls in m_model.PhytoModule.Classes)
            {
                if (cls.mobility_flag == 1)
                {
                    hasPhyto = true;
                    break;
                }
            }
            for (i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    if (hasPhyto && i == 21)
                    {
                        iWQSaved[nWQSaved] = 22;
                    }
                    else
                    {
                        iWQSaved[nWQSaved] = (i < 3) ? 19 + i : i - 3;
                    }

                    nWQSaved++;
                }
            }
            offset = 0;
            plsOffset = 0;
            nBiota = 0;
            for (i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0)
                { nBiota++; }
            }
            offset = AddParam(Parameters.WQ_Bio, nBiota, m_KC, nWQSaved, plsOffset++, typeof(float), 1, offset);
            for (i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                {
                    offset = AddParam((Parameters)(1700 + i + 1), 1, m_KC, nWQSaved, plsOffset++, typeof(float), 1, offset);
                }
            }
            // Because m_KC is copied from the model grid, the KC checks in Open and ReadData
            // always pass for this format.
            m_KC = m_model.Grid.KC;
            m_KB = m_model.KB;
            m_LC = m_model.Grid.LC;
            // Single-precision timestamps leave 4 bytes before the field. This matches
            // GetBlockSize adding no second 4 bytes for versions below 7300.
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            // The header is two four-byte values plus one flag per variable. For 22 variables that
            // is 96 bytes.
            m_HeaderSize = (2 + m_NWQVAR) * 4;
            m_LayerSize = offset;
            m_CellSize = m_KC * m_LayerSize;
            m_BlockSize = GetBlockSize();
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Used for versions from 102 up to 7299. It reads a header size and the grid dimensions
        /// from the file. The header size read here is replaced at the end by (6 + m_NWQVAR) * 4.
        /// </summary>
        bool ScanData102()
        {
            m_HeaderSize = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NWQVAR = m_Reader.ReadInt32();
            int offset, plsOffset, i;
            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;
            bool hasPhyto = false;
            foreach (PhytoplanktonClass cls in m_model.PhytoModule.Classes)
            {
                if (cls.mobility_flag == 1)
                {
                    hasPhyto = true;
                    break;
                }
            }
            for (i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    if (hasPhyto && i == 21)
                    {
                        iWQSaved[nWQSaved] = 22;
                    }
                    else
                    {
                        iWQSaved[nWQSaved] = (i < 3) ? 19 + i : i - 3;
                    }
                    nWQSaved++;
                }
            }
            offset = 0;
            plsOffset = 0;
            nBiota = 0;
            for (i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0)
                { nBiota++; }
            }
            offset = AddParam(Parameters.WQ_Bio, nBiota, m_KC, nWQSaved, plsOffset++, typeof(float), 1, offset);
            for (i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                {
                    offset = AddParam((Parameters)(1700 + i + 1), 1, m_KC, nWQSaved, plsOffset++, typeof(float), 1, offset);
                }
            }
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            // The derived header size wins over the value read at the start of the scan.
            m_HeaderSize = (6 + m_NWQVAR) * 4;
            m_LayerSize = offset;
            m_CellSize = m_KC * m_LayerSize;
            m_BlockSize = GetBlockSize();
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Used only for version 100. The header holds the flag array twice: the first loop reads
        /// the first copy, and the second copy, read in the next loop, fills m_IWQ and the
        /// saved-slot map.
        /// </summary>
        bool ScanData100()
        {
            int offset, plsOffset, i;
            m_NWQVAR = m_Reader.ReadInt32();
            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;

            for (i = 0; i < m_NWQVAR; i++)
            {
                m_IWQ[i] = m_Reader.ReadInt32();
            }
            bool hasPhyto = false;
            foreach (PhytoplanktonClass cls in m_model.PhytoModule.Classes)
            {
                if (cls.mobility_flag == 1)
                {
                    hasPhyto = true;
                    break;
                }
            }
            for (i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    if (hasPhyto && i == 21)
                    {
                        iWQSaved[nWQSaved] = 22;
                    }
                    else
                    {
                        iWQSaved[nWQSaved] = (i < 3) ? 19 + i : i - 3;
                    }

                    nWQSaved++;
                }

            }
            offset = 0;
            plsOffset = 0;
            nBiota = 0;
            for (i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0)
                { nBiota++; }
            }
            offset = AddParam(Parameters.WQ_Bio, nBiota, m_KC, nWQSaved, plsOffset++, typeof(float), 1, offset);
            for (i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                {
                    offset = AddParam((Parameters)(1700 + i + 1), 1, m_KC, nWQSaved, plsOffset++, typeof(float), 1, offset);
                }
            }
            // As in ScanData, the grid dimensions come from the model because this header does not
            // hold them.
            m_KC = m_model.Grid.KC;
            m_KB = m_model.KB;
            m_LC = m_model.Grid.LC;
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            // The header counts both flag copies, so with 22 variables it is (2 + 44) * 4 = 184
            // bytes.
            m_HeaderSize = (2 + m_NWQVAR + m_NWQVAR) * 4;
            m_LayerSize = offset;
            m_CellSize = m_KC * m_LayerSize;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = GetBlockSize();
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        #endregion

        /// <summary>
        /// Copies one variable's block from m_Buffer into result[n]. It covers only layers KL-1 to
        /// m_KC-1 of each cell, in cell order, and leaves lower layers untouched. offset is passed
        /// by reference and ends just after the block, so a caller can read the next class without
        /// recomputing.
        /// </summary>
        private void ReadResult(int n, float[][][] result, ref int offset)
        {
            for (int il = 0; il < m_LC; il++)
            {
                Cell c = m_model.Grid.Cells[il];
                // KL is one-based, so with KC = 3 and KL = 2 the loop reads layers 1 and 2, which
                // is 8 bytes.
                int k0 = c.KL - 1;
                for (int k = k0; k < m_KC; k++)
                {
                    result[n][il][k] = BitConverter.ToSingle(m_Buffer, offset);
                    offset += 4;
                }
            }
        }

        #region READING

        /// <summary>
        /// Reads a whole snapshot of the 10300 block layout. Slot n starts n × m_Cell3D × 4 bytes
        /// into m_Buffer after ReadBuffer(timeIdx). Algae and zooplankton are found from the end of
        /// the saved list.
        /// </summary>
        public float[][][] ReadField_10_3_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] result = null;
            ReadBuffer(timeIdx);
            // Counts the phytoplankton classes with mobility 0. This is the layer count of the
            // WQ_MAC result.
            int mobilityCnt = m_model.PhytoModule.CountMobility(0);
            if (parId == Parameters.WaterQuality)
            {
                // Layers 0 to 18 hold the individual variables, followed by the algae and
                // zooplankton classes. Each saved slot goes to its raw index.
                result = ArrayResize.New<float>(19 + m_NALGAE + m_NZOOPL, m_LC, m_KC);
            }
            else if(parId == Parameters.WQ_Bio)
            {
                result = ArrayResize.New<float>(m_NALGAE, m_LC, m_KC);
            }
            else if (parId == Parameters.WQ_MAC)
            {
                result = ArrayResize.New<float>(mobilityCnt, m_LC, m_KC);
            }
            else if (parId == Parameters.WQ_Zoo)
            {
                result = ArrayResize.New<float>(m_NZOOPL, m_LC, m_KC);
            }
            else
            {
                result = ArrayResize.New<float>(1, m_LC, m_KC);
            }
            
            int offset = 0;
            if(parId == Parameters.WaterQuality)
            {
                for (int n = 0; n < nWQSaved; n++)
                {
                    offset = n * m_Cell3D * 4;
                    ReadResult(iWQSaved[n], result, ref offset);
                }
            }
            else
            {
                if (parId == Parameters.WQ_Zoo)
                {
                    // The zooplankton classes are the last m_NZOOPL slots. With nWQSaved = 25,
                    // m_NZOOPL = 2 and m_Cell3D = 300, they start at 23 × 300 × 4 = 27600 bytes.
                    offset = (nWQSaved - m_NZOOPL) * m_Cell3D * 4;
                    for (int n = 0; n < m_NZOOPL; n++)
                    {
                        ReadResult(n, result, ref offset);
                    }
                    return result;
                }
                if (parId == Parameters.WQ_MAC)
                {
                    // m counts only the classes with mobility_flag 0, so they fill result layers
                    // 0, 1, ... in order. Flags {1, 0, 0} put classes 1 and 2 in layers 0 and 1.
                    int m = 0;
                    for (int n = 0; n < m_NALGAE; n++)
                    {
                        if(m_model.PhytoModule.Classes[n].mobility_flag == 0)
                        {
                            // Each class's slot is recomputed from the start of the algae slots,
                            // so skipped classes do not disturb the offset.
                            offset = (nWQSaved - m_NALGAE - m_NZOOPL + n) * m_Cell3D * 4;
                            ReadResult(m, result, ref offset);
                            m++;
                        }  
                    }
                    return result;
                }
                if (parId == Parameters.WQ_Bio)
                {
                    // The algae slots come just before the zooplankton. With the numbers above
                    // (m_NALGAE = 3), they start at (25 - 5) × 1200 = 24000 bytes.
                    offset = (nWQSaved - m_NALGAE - m_NZOOPL) * m_Cell3D * 4;
                    for (int n = 0; n < m_NALGAE; n++)
                    {
                        ReadResult(n, result, ref offset);
                    }
                    return result;
                }
                // A single variable is found by matching its id to 1704 + iWQSaved[n]. If no slot
                // matches, the zero-filled single-layer array is returned rather than null.
                for (int n = 0; n < nWQSaved; n++)
                {
                    if ((int)parId == (1704 + iWQSaved[n]))
                    {
                        offset = n * m_Cell3D * 4;
                        ReadResult(0, result, ref offset);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads a whole snapshot of the 8400 block layout, where the saved indices are remapped.
        /// Remapped indices 19 and above belong to WQ_Bio, and single variables match 1704 +
        /// iWQSaved[n].
        /// </summary>
        public float[][][] ReadField_8_4_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            bool bFound = false;
            float[][][] result = null;
            ReadBuffer(timeIdx);
            if (parId == Parameters.WaterQuality)
            {
                // m_NWQVAR + 2 layers leave room for remapped layer 22 when at least 21 variables
                // are declared.
                result = ArrayResize.New<float>(m_NWQVAR + 2, m_LC, m_KC);
            }
            else if(parId == Parameters.WQ_Bio)
            {
                // WQ_Bio is sized by the model's phytoplankton class count, not by nBiota.
                result = ArrayResize.New<float>(m_model.PhytoModule.Classes.Count, m_LC, m_KC);
            }
            else
            {
                result = ArrayResize.New<float>(1, m_LC, m_KC);
            }   
            int offset = 0, lyrIdx = 0;
            for (int n = 0; n < nWQSaved; n++)
            {
                // A slot matching the requested item is copied, and the method returns at once
                // from inside the loop.
                if (parId == Parameters.WQ_Bio && iWQSaved[n] >= 19 || (int)parId == (1704 + iWQSaved[n]))
                {
                    bFound = true;
                    offset = n * m_Cell3D * 4;
                    // Biota slots mapped to 19, 20 and 21 land in WQ_Bio layers 0, 1 and 2. Single
                    // variables always use layer 0.
                    lyrIdx = (parId == Parameters.WQ_Bio && iWQSaved[n] >= 19) ? iWQSaved[n] - 19 : 0;
                    for (int il = 0; il < m_LC; il++)
                    {
                        Cell c = m_model.Grid.Cells[il];
                        int k0 = c.KL - 1;
                        for (int k = k0; k < m_KC; k++)
                        {
                            result[lyrIdx][il][k] = BitConverter.ToSingle(m_Buffer, offset);
                            offset += 4;
                        }
                    }
                    return result;
                }
                else if(parId == Parameters.WaterQuality)
                {
                    // The whole-field read skips unused -1 entries and copies each saved slot to
                    // its remapped layer.
                    lyrIdx = iWQSaved[n];
                    if (lyrIdx >= 0)
                    {
                        bFound = true;
                        offset = n * m_Cell3D * 4;
                        for (int il = 0; il < m_LC; il++)
                        {
                            Cell c = m_model.Grid.Cells[il];
                            int k0 = c.KL - 1;
                            for (int k = k0; k < m_KC; k++)
                            {
                                result[lyrIdx][il][k] = BitConverter.ToSingle(m_Buffer, offset);
                                offset += 4;
                            }
                        }
                    }
                }
            }
            // Returning null lets ReadData fall back to the parameter's initial condition.
            if (!bFound)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Reads a whole snapshot of the interleaved layout. For each cell and each layer, all
        /// nWQSaved values are stored together. offset advances 4 bytes for every value, whether or
        /// not it is used, so it stays in step. With nWQSaved = 4, slot 2 of cell 0 is at byte 8
        /// for the first layer and byte 24 for the next.
        /// </summary>
        public float[][][] ReadField_8_3_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            bool bFound = false;
            ReadBuffer(timeIdx);
            float[][][] result = null;
            if (parId == Parameters.WaterQuality)
            {
                result = ArrayResize.New<float>(m_NWQVAR + 2, m_LC, m_KC);
            }
            else if(parId == Parameters.WQ_Bio)
            {
                // WQ_Bio gets four layers, enough for remapped indices 19 to 22 minus 19.
                result = ArrayResize.New<float>(4, m_LC, m_KC);
            }
            else
            {
                result = ArrayResize.New<float>(1, m_LC, m_KC);
            }   
            
            int offset = 0, lyrIdx = 0;
            for (int il = 0; il < m_LC; il++)
            {
                Cell c = m_model.Grid.Cells[il];
                // With IsSGZ(false), each cell starts at its KL layer. Otherwise all m_KC layers
                // are stored.
                int k0 = IsSGZ(false) ? c.KL - 1 : 0;
                for (int k = k0; k < m_KC; k++)
                {
                    for (int n = 0; n < nWQSaved; n++)
                    {
                        if (parId == Parameters.WQ_Bio && iWQSaved[n] >= 19 || (int)parId == (1704 + iWQSaved[n]))
                        {
                            bFound = true;
                            lyrIdx = (parId == Parameters.WQ_Bio && iWQSaved[n] >= 19) ? iWQSaved[n] - 19 : 0;
                            // Only this branch guards against reading past the end of m_Buffer.
                            if(offset < m_Buffer.Length)
                            {
                                result[lyrIdx][il][k] = BitConverter.ToSingle(m_Buffer, offset);
                            }
                        }
                        else if(parId == Parameters.WaterQuality)
                        {
                            lyrIdx = iWQSaved[n];
                            bFound = true;
                            result[lyrIdx][il][k] = BitConverter.ToSingle(m_Buffer, offset); 
                        }
                        offset += 4;
                    }
                }
            }
            if (!bFound)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Returns one item for one snapshot, for all cells or only the listed cells. The byte
        /// position is computed once for the per-cell readers. With header 100, block 6008, offset
        /// 8 and timeIdx 2, it is 100 + 12016 + 8 = 12124.
        /// </summary>
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] field = null;
            // A time index at or beyond SnapShots returns null before any file access.
            if (timeIdx >= SnapShots) { return null; }
            long position = m_HeaderSize + (long)timeIdx * (long)m_BlockSize + m_FieldOffset;
            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                Console.WriteLine("Warning: Invalid EE_WQ file: KC does not match!");
                return null;
            }
            // Versions from 10300 and from 8400 have separate readers. All older versions share
            // the interleaved readers. A cell list routes to the per-cell methods with lc =
            // cellIdx.Length.
            if (m_ver >= 10300)
            {
                if(cellIdx == null)
                {
                    field = ReadField_10_3_0(parId, timeIdx, cellIdx);
                }
                else
                {
                    ReadCellWQ_103(parId, position, m_KC, cellIdx.Length, ref field, cellIdx, paramRead: true, lyrMajor: true);
                }
            }
            else if (m_ver >= 8400)
            {
                if (cellIdx == null)
                {
                    field = ReadField_8_4_0(parId, timeIdx, cellIdx);
                }
                else
                {
                    ReadCellWQ_084(parId, position, m_KC, cellIdx.Length, ref field, cellIdx, true, true);
                }
            }
            else
            {
                if(cellIdx == null)
                {
                    field = ReadField_8_3_0(parId, timeIdx, cellIdx);
                }
                else
                {
                    ReadCellWQ_083(parId, position, ref field, cellIdx);
                }
            }

            // When the reader returns null, the parameter's initial condition for the same cells
            // is returned instead.
            if (field == null)
            {
                Parameter.WaterQuality wq = (Parameter.WaterQuality)(object)m_model.GetParameter(parId);
                if (wq != null) 
                { 
                    field = wq.GetIC(cellIdx); 
                }
            }
            return field;
        }

        /// <summary>
        /// Opens the file if it is closed, reads the listed cells in the interleaved layout, and
        /// closes it again only if this method opened it. It returns the position it was given.
        /// </summary>
        public long ReadCellWQ_083(Parameters parId, long position, ref float[][][] result, int[] cellIdx = null)
        {
            int lc = (cellIdx == null) ? m_LC : cellIdx.Length;
            bool isOpened = m_IsOpened;
            if (!isOpened) { Open(false); }
            long pos = position;
            GetCellData_083(parId, position, ref m_Stream, ref m_Reader, m_KC, cellIdx, ref result, read: true, lyrMajor: false);
            if (!isOpened) { Close(); }
            return position;
        }

        /// <summary>
        /// Reads the listed cells from either layout. With lyrMajor set, it reads per-variable runs
        /// of layers. Otherwise, for each cell it reads one record of nWQSaved values per layer. It
        /// seeks the given stream and reader directly, so they must be open.
        /// </summary>
        public void GetCellData_083(Parameters parId, long position, ref FileStream st, ref BinaryReader rd, int kc, int[] cellIdx, ref float[][][] result, bool read = false, bool lyrMajor = false)
        {
            int k0 = 0;
            int ktotal = (kc - k0);
            int stepcount = nWQSaved;
            int n = ktotal * stepcount;
            int n0 = 0;
            long offset = 0;
            int lyrIdx = 0;
            // The IsSGZ state is read once and decides both the cell offsets and the starting
            // layer of every cell.
            bool sgz = IsSGZ(false);
            if (read)
            {
                if (parId == Parameters.WaterQuality)
                {
                    ArrayResize.Resize3D<float>(ref result, m_NWQVAR + 2, cellIdx.Length, kc);
                }
                else if (parId == Parameters.WQ_Bio)
                {
                    result = ArrayResize.New<float>(4, m_LC, m_KC);
                }
                else
                {
                    ArrayResize.Resize3D<float>(ref result, 1, cellIdx.Length, kc);
                }
                if (lyrMajor)
                {
                    // Single variables are matched here against 1704 + iWQSaved[m] + 1. The
                    // interleaved branch below matches 1704 + iWQSaved[m].
                    for (int m = 0; m < nWQSaved; m++)
                    {
                        if (parId == Parameters.WaterQuality || (parId == Parameters.WQ_Bio && iWQSaved[m] >= 19 || (int)parId == (1704 + iWQSaved[m] + 1)))
                        {
                            if(parId == Parameters.WaterQuality)
                            {
                                lyrIdx = iWQSaved[m];
                            }
                            else
                            {
                                lyrIdx = (parId == Parameters.WQ_Bio && iWQSaved[m] >= 19) ? iWQSaved[m] - 19 : 0;
                            }
                            for (int il = 0; il < cellIdx.Length; il++)
                            {
                                Cell c = m_model.Grid.Cells[cellIdx[il]];
                                // Outside IsSGZ, a cell's layers start at cellIdx × kc × 4. Cell
                                // 10 with kc = 3 starts at byte 120.
                                if (sgz) { offset = GetCellPositionSGZ(cellIdx[il]); }
                                else { offset = cellIdx[il] * (long)kc * 4; }
                                k0 = sgz ? c.KL - 1 : 0;
                                ktotal = (kc - k0);
                                st.Position = position + offset;
                                byte[] bytes = rd.ReadBytes(ktotal * 4);
                                n0 = 0;

                                for (int k = 0; k < ktotal; k++)
                                {
                                    result[lyrIdx][il][k + k0] = BitConverter.ToSingle(bytes, n0);
                                    n0 += 4;
                                }
                            }
                            if ((int)parId == (1704 + iWQSaved[m] + 1)) { break; }
                        }
                    }
                }
                else
                {
                    // Each cell's record holds nWQSaved values per layer. Outside IsSGZ, cell 10
                    // with kc = 3 and 4 saved values starts at 10 × 3 × 4 × 4 = 480 bytes. Under
                    // IsSGZ, the position from GetCellPositionSGZ is multiplied by nWQSaved.
                    for (int il = 0; il < cellIdx.Length; il++)
                    {
                        Cell c = m_model.Grid.Cells[cellIdx[il]];
                        if(sgz) { offset = GetCellPositionSGZ(cellIdx[il]) * (long)stepcount; }
                        else { offset = cellIdx[il] * (long)kc * (long)stepcount * 4; }
                        st.Position = position + offset;
                        c = m_model.Grid.Cells[cellIdx[il]];
                        n0 = 0;
                        k0 = sgz ? c.KL - 1 : 0;
                        ktotal = (kc - k0);
                        n = stepcount * ktotal;
                        byte[] bytes = rd.ReadBytes(n * 4);
                        // An empty read, as at the end of the file, stops the loop and leaves the
                        // remaining cells unfilled.
                        if (bytes.Length < 1) { break; }
                        for (int k = 0; k < ktotal; k++)
                        {
                            for (int m = 0; m < nWQSaved; m++)
                            {
                                if (parId == Parameters.WaterQuality || (parId == Parameters.WQ_Bio && iWQSaved[m] >= 19 || (int)parId == (1704 + iWQSaved[m])))
                                {
                                    if (parId == Parameters.WaterQuality)
                                    {
                                        lyrIdx = iWQSaved[m];
                                    }
                                    else
                                    {
                                        lyrIdx = (parId == Parameters.WQ_Bio && iWQSaved[m] >= 19) ? iWQSaved[m] - 19 : 0;
                                    }
                                    // Slot m of the layer starts at n0 + m × 4, and n0 then moves
                                    // by one full layer record (nWQSaved × 4).
                                    result[lyrIdx][il][k + k0] = BitConverter.ToSingle(bytes, (n0 + (m * 4)));
                                    if ((int)parId == (1704 + iWQSaved[m] + 1)) { break; }
                                }
                            }
                            n0 += stepcount * 4;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the layers of one cell for the snapshots from startTime up to, but not including,
        /// endTime, in the interleaved layout. Cell index 0 is rejected, so accepted indices run
        /// from 1 to m_LC. It returns null when the item is unknown or inactive, or when the file
        /// is closed.
        /// </summary>
        public override float[][][][] ReadTimeSeriesValues(Parameters parId, int cellIdx, int startTime, int endTime, out int readCount, int clsIdx = -1)
        {
            readCount = 0;
            if (!m_items.ContainsKey(parId)) { return null; }
            OutputItem parItem = m_items[parId];
            if (m_IsOpened && parItem != null && parItem.Active && cellIdx > 0 && cellIdx <= m_LC)
            {
                int lc = parItem.Layers;
                // A class index from 1 to Classes selects that one class. Any other value,
                // including the default -1, returns all classes.
                int cc = (clsIdx > 0 && clsIdx <= parItem.Classes) ? 1 : parItem.Classes;
                long position;
                int totalTimes = endTime - startTime;
                float[][][][] result = null;
                ArrayResize.Resize4D<float>(ref result, totalTimes, cc, 1, lc);
                int readLen = (4 * nWQSaved * lc);
                byte[] bytes = new byte[readLen];
                int offset = 0;
                // The escape flag is cleared before the loop. Pressing escape at step i keeps i -
                // 1 rows when the array is resized at the end; for example, escape at i = 5 keeps
                // 4 rows.
                Utilities.isEscape = false;
                for (int i = 0; i < totalTimes; i++)
                {
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    {
                        totalTimes = i - 1;
                        break;
                    }
                    // Finds the snapshot, then the cell within it. Under IsSGZ the cell's position
                    // is multiplied by nWQSaved. Otherwise it moves by cellIdx × m_CellSize.
                    position = m_HeaderSize + ((long)i + startTime) * (long)m_BlockSize + m_FieldOffset;
                    if (IsSGZ(ForceSGZ)) { position += GetCellPositionSGZ(cellIdx) * nWQSaved; }
                    else { position += cellIdx * m_CellSize; }
                    m_Stream.Position = position;
                    bytes = m_Reader.ReadBytes(readLen);
                    // Values of one class are nWQSaved × 4 bytes apart. With clsIdx = 2 and
                    // nWQSaved = 5, the reads are at bytes 4, 24 and 44.
                    if(clsIdx > 0 && clsIdx <= parItem.Classes)
                    {
                        int cIdx = clsIdx - 1;
                        offset = cIdx * 4;
                        for (int j = 0; j < lc; j++)
                        {
                            result[i][0][0][j] = BitConverter.ToSingle(bytes, offset);
                            offset += 4 * nWQSaved;
                        }
                    }
                    else
                    {
                        // With all classes, the first cc values of each layer are read in a row.
                        // The offset moves 4 bytes per value and does not jump to the next layer
                        // record.
                        offset = 0;
                        for (int j = 0; j < lc; j++)
                        {
                            for (int c = 0; c < cc; c++)
                            {
                                result[i][c][0][j] = BitConverter.ToSingle(bytes, offset);
                                offset += 4;
                            }
                        }
                    }
                    readCount++;
                }
                // Trims the result to the rows actually kept after an escape.
                ArrayResize.Resize4D<float>(ref result, totalTimes, cc, 1, lc);
                return result;
            }
            return null;
        }


        /// <summary>
        /// Reads one cell at one snapshot with the same addressing and class selection as
        /// ReadTimeSeriesValues. It opens the file only for the read if it is closed, and returns
        /// null for an unknown or inactive item or an out-of-range time.
        /// </summary>
        public override float[][] ReadCellValues(Parameters parId, int cellIdx, int timeIdx, int clsIdx = -1)
        {
            int totalTimes = SnapShots;
            if (!m_items.ContainsKey(parId)) { return null; }
            OutputItem parItem = m_items[parId];
            if (parItem != null && parItem.Active && timeIdx >= 0 && timeIdx < totalTimes)
            {
                int lc = parItem.Layers;
                int cc = (clsIdx > 0 && clsIdx <= parItem.Classes) ? 1 : parItem.Classes;
                long position;
                float[][] result = null;
                ArrayResize.Resize2D<float>(ref result, cc, lc);
                int readLen = (4 * nWQSaved * lc);
                byte[] bytes = new byte[readLen];
                position = m_HeaderSize + timeIdx * (long)m_BlockSize + m_FieldOffset;
                if (IsSGZ(ForceSGZ)) { position += GetCellPositionSGZ(cellIdx) * nWQSaved; }
                else  { position += cellIdx * m_CellSize; }

                bool WasOpened = m_IsOpened;
                if (!WasOpened) { Open(false); }
                m_Stream.Position = position;
                bytes = m_Reader.ReadBytes(readLen);
                if (!WasOpened) { Close(); }
                if (clsIdx > 0 && clsIdx <= parItem.Classes)
                {
                    int cIdx = clsIdx - 1;
                    int offset = cIdx * 4;
                    for (int j = 0; j < lc; j++)
                    {
                        result[0][j] = BitConverter.ToSingle(bytes, offset);
                        offset += 4 * nWQSaved;
                    }
                }
                else
                {
                    int offset = 0;
                    for (int j = 0; j < lc; j++)
                    {
                        for (int c = 0; c < cc; c++)
                        {
                            result[c][j] = BitConverter.ToSingle(bytes, offset);
                            offset += 4;
                        }
                    }
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Reads one item's block of clsCnt classes in a single read at position. cellIdx is a
        /// per-cell mask, where null means every cell. It returns position + readLen so a caller
        /// can chain consecutive items, and it advances that position even when paramRead is false
        /// and nothing is read.
        /// </summary>
        public long ReadDataWQ_084(long position, int kc, int clsCnt, int lc, ref float[][][] result, bool[] cellIdx = null, bool paramRead = false, bool lyrMajor = false)
        {
            int k0;
            int ktotal;
            int n = 0;
            int n0 = 0;
            int totalcnt = 0;
            int readLen = 0;
            bool readcell = false;
            // The float count is m_Cell3D × clsCnt for a full-depth item, lc × kc × clsCnt for
            // other multi-layer items, and lc × clsCnt for a single layer.
            if(kc == m_KC) { n = m_Cell3D * clsCnt; }
            else if (kc > 1) { n = lc * kc * clsCnt; }
            else { n = lc * clsCnt;  }
            readLen = n * 4;
            byte[] bytes = new byte[n * 4];
            bool bIsOpenned = m_IsOpened;
            if (!bIsOpenned) { Open(false); }
            if (paramRead)
            {
                m_Stream.Position = position;
                bytes = m_Reader.ReadBytes(n * 4);
                ArrayResize.Resize3D<float>(ref result, clsCnt, lc, kc);
                // With lyrMajor set, each class is a block of all cells' active layers. Cells left
                // out by the mask are skipped by advancing n0 past their (kc - KL + 1) values.
                if(lyrMajor)
                {
                    n0 = 0;
                    for (int cl = 0; cl < clsCnt; cl++)
                    {
                        for (int il = 0; il < lc; il++)
                        {
                            readcell = cellIdx == null || cellIdx[il];
                            if (readcell)
                            {
                                k0 = m_model.Grid.Cells[il].KL - 1;
                                ktotal = (kc - k0);
                                for (int k = 0; k < ktotal; k++)
                                {
                                    result[cl][il][k + k0] = BitConverter.ToSingle(bytes, n0);
                                    n0 += 4;
                                    totalcnt++;
                                }
                            }
                            else
                            {
                                n0 += 4 * (kc - m_model.Grid.Cells[il].KL + 1);
                            }
                        }
                    }
                }
                else
                {
                    // Otherwise, each cell's active layers hold all clsCnt classes together, with
                    // the class index changing fastest.
                    for (int il = 0; il < lc; il++)
                    {
                        readcell = cellIdx == null || cellIdx[il];
                        if (readcell)
                        {
                            k0 = m_model.Grid.Cells[il].KL - 1;
                            ktotal = (kc - k0);
                            for (int k = 0; k < ktotal; k++)
                            {
                                for (int cl = 0; cl < clsCnt; cl++)
                                {
                                    result[cl][il][k + k0] = BitConverter.ToSingle(bytes, n0);
                                    n0 += 4;
                                    totalcnt++;
                                }
                            }
                        }
                        else
                        {
                            n0 += 4 * (kc - m_model.Grid.Cells[il].KL) * clsCnt;
                        }
                    }
                }
            }
            if (!bIsOpenned) { Close(); }
            return position + readLen;
        }

        /// <summary>
        /// Reads the listed cells of the 10300 block layout. Slot ip starts ip × m_Cell3D × 4 bytes
        /// past position, and a cell within the slot is placed by GetCellPositionSGZ or by cellIdx
        /// × ktotal × 4. It opens the file if needed and returns through several branches.
        /// </summary>
        public void ReadCellWQ_103(Parameters parId, long position, int kc, int lc, ref float[][][] result, int[] cellIdx = null, bool paramRead = false, bool lyrMajor = false)
        {
            int k0;
            int ktotal = 0;
            int n0 = 0;
            bool bIsOpenned = m_IsOpened;
            if (!bIsOpenned) { Open(false); }
            // IsSGZ addressing is used only when ComputedSGZ is set, IsSGZ(false) holds and kc
            // equals the file's layer count. Otherwise every cell is read from layer 0.
            bool sgz = ComputedSGZ && IsSGZ(false) && kc == m_KC;
            int parCnt = nWQSaved;
            int mobilityCnt = m_model.PhytoModule.CountMobility(0);
            if (paramRead)
            {
                if (parId == Parameters.WaterQuality)
                {
                    // Each saved slot goes to its raw index, matching the layer layout of
                    // ReadField_10_3_0.
                    result = ArrayResize.New<float>((19 + m_NALGAE + m_NZOOPL), lc, kc);
                    long wqPosition = position;
                    for (int ip = 0; ip < nWQSaved; ip++)
                    {
                        int ipw = iWQSaved[ip];
                        for (int il = 0; il < cellIdx.Length; il++)
                        {
                            Cell c = m_model.Grid.Cells[cellIdx[il]];
                            if (c != null)
                            {
                                k0 = sgz? c.KL - 1 : 0;
                                ktotal = (kc - k0);
                                // With ip = 2 and m_Cell3D = 300, the slot starts 2400 bytes past
                                // wqPosition. Outside IsSGZ, cell 10 with ktotal = 3 adds 120 more
                                // bytes.
                                if(sgz) { position = wqPosition + ip * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[il]); }
                                else { position = wqPosition + (ip * m_Cell3D * 4) + (cellIdx[il] * ktotal * 4); }
                                m_Stream.Position = position;
                                byte[] bytes = m_Reader.ReadBytes(ktotal * 4);
                                // An empty read ends the method at once. The check inside the loop
                                // below also stops a short read from running past the bytes
                                // returned.
                                if(bytes == null || bytes.Length == 0) { return; }
                                n0 = 0;
                                for (int k = 0; k < ktotal; k++)
                                {
                                    if (n0 < bytes.Length) 
                                    { 
                                        result[ipw][il][k + k0] = BitConverter.ToSingle(bytes, n0);
                                        n0 += 4;
                                    }
                                }
                            }
                        }
                    }
                    if (!bIsOpenned) { Close(); }
                    return;
                }
                if (parId == Parameters.WQ_Bio)
                {
                    ArrayResize.Resize3D<float>(ref result, m_NALGAE, lc, kc);
                }
                else if (parId == Parameters.WQ_Zoo)
                {
                    ArrayResize.Resize3D<float>(ref result, m_NZOOPL, lc, kc);
                }
                else if (parId == Parameters.WQ_MAC)
                {
                    ArrayResize.Resize3D<float>(ref result, mobilityCnt, lc, kc);
                }
                else 
                {
                    ArrayResize.Resize3D<float>(ref result, 1, lc, kc);
                }
                
                long parPosition = position;
                if(lyrMajor)
                {
                    n0 = 0;
                    if(parId == Parameters.WQ_Zoo)
                    {
                        for(int ip = 0; ip < m_NZOOPL; ip++)
                        {
                            // Zooplankton slots are the last m_NZOOPL saved slots, and class ip
                            // goes to result layer ip.
                            int ipw = nWQSaved - m_NZOOPL + ip;
                            for(int il = 0; il < cellIdx.Length; il++)
                            {
                                Cell c = m_model.Grid.Cells[cellIdx[il]];
                                if(c != null)
                                {
                                    k0 = sgz ? c.KL - 1 : 0;
                                    ktotal = (kc - k0);
                                    if(sgz) { position = parPosition + ipw * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[il]); }
                                    else { position = parPosition + (ipw * m_Cell3D * 4) + (cellIdx[il] * ktotal * 4); }
                                    m_Stream.Position = position;
                                    byte[] bytes = m_Reader.ReadBytes(ktotal * 4);
                                    if (bytes.Length == 0) { return; }
                                    n0 = 0;
                                    for (int k = 0; k < ktotal; k++)
                                    {
                                        result[ip][il][k + k0] = BitConverter.ToSingle(bytes, n0);
                                        n0 += 4;
                                    }
                                }
                            }
                        }
                        if (!bIsOpenned) { Close(); }
                        return;
                    } 
                    else if(parId == Parameters.WQ_Bio)
                    {
                        for (int ip = 0; ip < m_NALGAE; ip++)
                        {
                            // Algae slots come right before the zooplankton, as in
                            // ReadField_10_3_0.
                            int ipw = nWQSaved - m_NALGAE - m_NZOOPL + ip;
                            for (int il = 0; il < cellIdx.Length; il++)
                            {
                                Cell c = m_model.Grid.Cells[cellIdx[il]];
                                if (c != null)
                                {
                                    k0 = sgz ? c.KL - 1 : 0;
                                    ktotal = (kc - k0);
                                    if(sgz) { position = parPosition + ipw * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[il]); }
                                    else { position = parPosition + (ipw * m_Cell3D * 4) + (cellIdx[il] * ktotal * 4); }
                                    m_Stream.Position = position;
                                    byte[] bytes = m_Reader.ReadBytes(ktotal * 4);
                                    if (bytes.Length == 0) { return; }
                                    n0 = 0;
                                    for (int k = 0; k < ktotal; k++)
                                    {
                                        result[ip][il][k + k0] = BitConverter.ToSingle(bytes, n0);
                                        n0 += 4;
                                    }
                                }
                            }
                        }
                        if (!bIsOpenned) { Close(); }
                        return;
                    }
                    else if (parId == Parameters.WQ_MAC)
                    {
                        int m = 0;
                        for (int ip = 0; ip < m_NALGAE; ip++)
                        {
                            int ipw = nWQSaved - m_NALGAE - m_NZOOPL + ip;
                            // Only classes with mobility_flag 0 are read. They fill result layers
                            // in order through m, the same packing ReadField_10_3_0 uses.
                            if (m_model.PhytoModule.Classes[ip].mobility_flag == 0)
                            {
                                for (int il = 0; il < cellIdx.Length; il++)
                                {
                                    Cell c = m_model.Grid.Cells[cellIdx[il]];
                                    if (c != null)
                                    {
                                        k0 = sgz ? c.KL - 1 : 0;
                                        ktotal = (kc - k0);
                                        if(sgz) { position = parPosition + ipw * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[il]); }
                                        else { position = parPosition + (ipw * m_Cell3D * 4) + (cellIdx[il] * ktotal * 4); }
                                        m_Stream.Position = position;
                                        byte[] bytes = m_Reader.ReadBytes(ktotal * 4);
                                        if (bytes.Length == 0) { return; }
                                        n0 = 0;
                                        for (int k = 0; k < ktotal; k++)
                                        {
                                            result[m][il][k + k0] = BitConverter.ToSingle(bytes, n0);
                                            n0 += 4;
                                        }
                                    }
                                }
                                m++;
                            }
                        }
                        if (!bIsOpenned) { Close(); }
                        return;
                    }
                    else
                    {
                        // A single variable uses the first slot whose 1704 + iWQSaved matches its
                        // id. The method returns after that slot. If none matches, it falls
                        // through to the final close.
                        for (int ip = 0; ip < parCnt; ip++)
                        {
                            if ((int)parId == (1704 + iWQSaved[ip]))
                            {
                                for (int il = 0; il < cellIdx.Length; il++)
                                {
                                    Cell c = m_model.Grid.Cells[cellIdx[il]];
                                    if (c != null)
                                    {
                                        k0 = sgz ? c.KL - 1 : 0;
                                        ktotal = (kc - k0);
                                        if(sgz) { position = parPosition + ip * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[il]); }
                                        else { position = parPosition + (ip * m_Cell3D * 4) + (cellIdx[il] * ktotal * 4); }
                                        m_Stream.Position = position;
                                        byte[] bytes = m_Reader.ReadBytes(ktotal * 4);
                                        if (bytes.Length == 0) { return; }
                                        n0 = 0;
                                        for (int k = 0; k < ktotal; k++)
                                        {
                                            result[0][il][k + k0] = BitConverter.ToSingle(bytes, n0);
                                            n0 += 4;
                                        }
                                    }
                                }
                                if (!bIsOpenned) { Close(); }
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Without lyrMajor, each cell is read as one record of parCnt values per
                    // layer. The requested variable is picked at n0 + ip × 4, and n0 moves by one
                    // record per layer.
                    for (int il = 0; il < cellIdx.Length; il++)
                    {
                        Cell c = m_model.Grid.Cells[cellIdx[il]];
                        if(c != null)
                        {
                            k0 = sgz ? c.KL - 1 : 0;
                            ktotal = (kc - k0);
                            // Under IsSGZ, the cell's position is multiplied by parCnt. Otherwise
                            // cell 10 with ktotal = 3 and parCnt = 4 starts 480 bytes past
                            // parPosition.
                            if(sgz) { position = parPosition + GetCellPositionSGZ(cellIdx[il]) * (long)parCnt; }
                            else { position = parPosition + (cellIdx[il] * ktotal * (int)parCnt * 4); }
                            m_Stream.Position = position;
                            byte[] bytes = m_Reader.ReadBytes(ktotal * parCnt * 4);
                            if (bytes.Length == 0) { return; }
                            n0 = 0;
                            for (int k = 0; k < ktotal; k++)
                            {
                                for (int ip = 0; ip < parCnt; ip++)
                                {
                                    if ((int)parId == (1704 + iWQSaved[ip]))
                                    {
                                        result[0][il][k + k0] = BitConverter.ToSingle(bytes, (n0 + (ip * 4)));
                                        break;
                                    }
                                }
                                n0 += 4 * parCnt;
                            }
                        }
                    }
                }
            }
            if (!bIsOpenned) { Close(); }
        }

        /// <summary>
        /// Reads the listed cells of the 8400 block layout with remapped indices. Slot ip's block
        /// starts ip × m_Cell3D × 4 bytes past position. WQ_Bio and single variables are matched as
        /// in ReadField_8_4_0.
        /// </summary>
        public void ReadCellWQ_084(Parameters parId, long position, int kc, int lc, ref float[][][] result, int[] cellIdx = null, bool paramRead = false, bool lyrMajor = false)
        {
            int k0;
            int ktotal = 0;
            int n0 = 0;
            int lyrIdx = 0;
            bool bIsOpenned = m_IsOpened;
            if (!bIsOpenned) { Open(false); }
            bool sgz = ComputedSGZ && IsSGZ(false) && kc == m_KC;
            int parCnt = nWQSaved;
            if (paramRead)
            {
                if (parId == Parameters.WaterQuality)
                {
                    // Sized with m_KC layers rather than kc, m_NWQVAR + 2 deep, so remapped layer
                    // 22 fits.
                    result = ArrayResize.New<float>(m_NWQVAR + 2, lc, m_KC);
                    long wqPosition = position;
                    for (int ip = 0; ip < parCnt; ip++)
                    {
                        int ipw = iWQSaved[ip];
                        for (int il = 0; il < cellIdx.Length; il++)
                        {
                            Cell c = m_model.Grid.Cells[cellIdx[il]];
                            if (c != null)
                            {
                                k0 = sgz ? c.KL - 1 : 0;
                                ktotal = (kc - k0);
                                // Places the cell inside the slot's block. Outside IsSGZ, cell 10
                                // with ktotal = 3 adds 120 bytes after ip × m_Cell3D × 4.
                                if(sgz) { position = wqPosition + ip * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[il]); }
                                else { position = wqPosition + (ip * m_Cell3D * 4) + (cellIdx[il] * ktotal * 4); }
                                m_Stream.Position = position;
                                byte[] bytes = m_Reader.ReadBytes(ktotal * 4);
                                n0 = 0;
                                for (int k = 0; k < ktotal; k++)
                                {
                                    result[ipw][il][k + k0] = BitConverter.ToSingle(bytes, n0);
                                    n0 += 4;
                                }
                            }
                        }
                    }
                    if (!bIsOpenned) { Close(); }
                    return;
                }
                else if (parId == Parameters.WQ_Bio)
                {
                    result = ArrayResize.New<float>(m_model.PhytoModule.Classes.Count, m_LC, m_KC);
                }
                else
                {
                    ArrayResize.Resize3D<float>(ref result, 1, lc, kc);
                }
                
                long parPosition = position;
                if(lyrMajor)
                {
                    n0 = 0;
                    for (int ip = 0; ip < parCnt; ip++)
                    {
                        // The first slot that matches fills its layer. The method then closes, if
                        // it opened the file, and returns, so later matching slots are not read.
                        if ((parId == Parameters.WQ_Bio && iWQSaved[ip] >= 19 || (int)parId == (1704 + iWQSaved[ip])))
                        {
                            // Biota slots mapped to 19 and above go to WQ_Bio layers counted from
                            // 0. Single variables use layer 0.
                            int ipw = (parId == Parameters.WQ_Bio && iWQSaved[ip] >= 19) ? iWQSaved[ip] - 19 : 0;
                            for (int il = 0; il < cellIdx.Length; il++)
                            {
                                Cell c = m_model.Grid.Cells[cellIdx[il]];
                                if(c != null)
                                {
                                    k0 = sgz? c.KL - 1 : 0;
                                    ktotal = (kc - k0);
                                    if(sgz) { position = parPosition + ip * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[il]); }
                                    else { position = parPosition + (ip * m_Cell3D * 4) + (cellIdx[il] * ktotal * 4); }
                                    m_Stream.Position = position;
                                    byte[] bytes = m_Reader.ReadBytes(ktotal * 4);
                                    if (bytes.Length == 0) { return; }
                                    n0 = 0;
                                    for (int k = 0; k < ktotal; k++)
                                    {
                                        result[ipw][il][k + k0] = BitConverter.ToSingle(bytes, n0);
                                        n0 += 4;
                                    }
                                }
                            }
                            if (!bIsOpenned) { Close(); }
                            return;
                        }
                    }
                }
                else
                {
                    for (int il = 0; il < cellIdx.Length; il++)
                    {
                        Cell c = m_model.Grid.Cells[cellIdx[il]];
                        if (c != null) {
                            k0 = sgz ? c.KL - 1 : 0;
                            ktotal = (kc - k0);
                            // Without lyrMajor, the layout is interleaved: each cell is one record
                            // of parCnt values per layer, and under IsSGZ the cell's position is
                            // multiplied by parCnt.
                            if(sgz) { position = parPosition + GetCellPositionSGZ(cellIdx[il]) * parCnt; }
                            else { position = parPosition + (cellIdx[il] * ktotal * (int)parCnt * 4); }
                            m_Stream.Position = position;
                            byte[] bytes = m_Reader.ReadBytes(ktotal * parCnt * 4);
                            if (bytes.Length == 0) { return; }
                            n0 = 0;
                            for (int k = 0; k < ktotal; k++)
                            {
                                for (int ip = 0; ip < parCnt; ip++)
                                {
                                    if (parId == Parameters.WQ_Bio && iWQSaved[ip] >= 19)
                                    {
                                        lyrIdx = iWQSaved[ip] - 19;
                                    }
                                    else
                                    {
                                        lyrIdx = 0;
                                    }
                                    if (parId == Parameters.WQ_Bio || (int)parId == (1704 + iWQSaved[ip]))
                                    {
                                        result[lyrIdx][il][k + k0] = BitConverter.ToSingle(bytes, (n0 + (ip * 4)));
                                        break;
                                    }
                                }
                                // n0 moves by a full record per layer, so slot ip of layer k is
                                // always at n0 + ip × 4.
                                n0 += 4 * parCnt;
                            }
                        }
                    }
                }
            }
            // Closes the file only when this method opened it.
            if (!bIsOpenned) { Close(); }
        }
        #endregion
    }
}
