/*
 * Reads the binary water-quality output file written by the model and turns it into per-variable
 * arrays of floats indexed by class, cell and layer. Open finds the file, then scans its header
 * with the ScanData variant that matches m_ver. The scan fills the flag array m_IWQ, the slot map
 * iWQSaved, the count nWQSaved and the sizes m_HeaderSize, m_BlockSize and m_FieldOffset, and
 * registers parameters through AddParam. ReadData uses those fields, so the file must be opened
 * with scanning before any read. ReadData sends each request, by version, to a whole-field reader
 * that parses the buffered time block, or to a per-cell reader that seeks in the stream. If a
 * reader returns null, ReadData falls back to the parameter's initial condition.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EFDC.Parameter.WaterQuality;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Water-quality reader built on Output. Every field below is set during scanning and is then
    /// read by the ReadField and ReadCellWQ methods, so those results are only meaningful after a
    /// successful scan.
    /// </summary>
    public class OutputWQ : Output
    {
        /// <summary>
        /// Number of algae classes, read from the header only by the 10300 and 13000 formats. The
        /// newer readers use it to size the algae arrays and to find the algae slots, which sit
        /// just before the zooplankton slots at the end of the saved list.
        /// </summary>
        protected int m_NALGAE;
        /// <summary>
        /// Number of zooplankton classes, read only by the 10300 and 13000 formats. Their slots are
        /// the last m_NZOOPL entries of the saved list.
        /// </summary>
        protected int m_NZOOPL;

        /// <summary>
        /// Save flags, one per water-quality variable, in header order. A positive value means the
        /// variable's values are present in each time block.
        /// </summary>
        protected int[] m_IWQ;
        /// <summary>
        /// Starts at 22, but every scan replaces it with the count read from the header.
        /// </summary>
        protected int m_NWQVAR = 22;
        public int NWQV { get { return m_NWQVAR; } }

        /// <summary>
        /// Number of variables with a positive flag, which is also the number of data slots in each
        /// block.
        /// </summary>
        public int nWQSaved;
        /// <summary>
        /// Maps a saved slot to a variable index. For example, flags [1,0,1,1] give [0,2,3,-1] in
        /// the newest formats. Entries past nWQSaved stay -1.
        /// </summary>
        public int[] iWQSaved;
        /// <summary>
        /// Number of positive flags among the first three entries. The pre-10300 scanners count
        /// these as biota classes and group them under PHYTO_DEN.
        /// </summary>
        public int nBiota;

        /// <summary>
        /// The default version limit and offsets set here are placeholders. Open replaces them with
        /// values that depend on the file's version.
        /// </summary>
        public OutputWQ(Model model, string fileName = "")
            : base(model, fileName)
        {
            m_verMax = 13000;
            m_model = model;
            m_TimeOffset = 0;
            m_FieldOffset = 4;

            // With no explicit name, the primary output name under the model's work path is used.
            // Open tries an alternate name if that file does not exist.
            if (string.IsNullOrEmpty(fileName))
            {
                m_FileName = Path.Combine(model.WorkPath, @"#output\EE_WQ.OUT");
            }

            // The per-cell readers only use the compact SGZ layout when this is true, so turning
            // it off makes them assume every cell stores all kc layers.
            ComputedSGZ = true;
        }

        #region Scanning the data file

        /// <summary>
        /// Resolves which file to use, opens it, and when isScan is set scans the header once. It
        /// then checks the layer count and the header against the model grid.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            // If the default name does not exist, it switches to the alternate name. That name is
            // also used as the argument when the caller's fileName does not exist either.
            if (!File.Exists(m_FileName))
            {
                m_FileName = Path.Combine(m_model.WorkPath, @"#output\WQ_EE.OUT");
                if (!File.Exists(fileName)) fileName = m_FileName;
            }

            // When no file is found it returns without opening, so m_IsOpened and m_IsScanned keep
            // their earlier values.
            if (!File.Exists(fileName))
                return;

            // The version checks below read m_ver and the header reads use m_Reader, so base.Open
            // must come first.
            base.Open(fileName);// Open the file 
            // Scanning happens only once per reader. Clearing m_items stops a second scan from
            // registering the same parameters twice.
            if (m_IsOpened && isScan && !m_IsScanned)
            {
                m_items.Clear();
                // The highest threshold is tested first. For example, m_ver 10500 goes to
                // ScanData10300 and m_ver 8350 goes to ScanData8300. Version 101, and any version
                // below 100, falls through to ScanData.
                if (m_ver >= 13000)
                    m_IsScanned = ScanData13000();
                else if (m_ver >= 10300)
                    m_IsScanned = ScanData10300();
                else if (m_ver >= 8400)
                    m_IsScanned = ScanData8400();
                else if (m_ver >= 8300) //Ver 8.3
                    m_IsScanned = m_model.Grid.ControlData.GridVertical.Option != VerticalGridOption.UniformAndSigma ? ScanData8300() : ScanData7300();
                else if (m_ver >= 7300) //Ver 7.3
                    m_IsScanned = ScanData7300();
                else if (m_ver >= 102)  //Ver 102...
                    m_IsScanned = ScanData102();
                else if (m_ver == 100) //Ver 100...
                    m_IsScanned = ScanData100();
                else
                    m_IsScanned = ScanData();

                // For versions below 8400 the block size is recomputed from the grid by
                // GetBlockSize. This also replaces the value ScanData8300 worked out from its
                // parameter offsets. Versions 8400 and up keep the size read from the header.
                if (m_ver < 8400)
                    m_BlockSize = GetBlockSize();

                // From here on the chosen file name is kept, so later Open calls on this reader
                // use the same file.
                m_FileName = fileName;
                // A layer count that differs from the grid's KC would shift every offset, so the
                // file is closed and marked as not scanned. ReadData checks this condition again.
                if (m_model != null && m_KC != m_model.Grid.KC)
                {
                    LimitedLogger.Log("Warning: Invalid EE_WQ file: KC does not match!");
                    Close();
                    m_IsScanned = false;// Check if output file matches grid
                }

                // Check if output file matches grid
                if (m_IsScanned && !HeaderMatchesGrid("EE_WQ.OUT"))
                    m_IsScanned = false;
            }
        }

        /// <summary>
        /// Get the result data set size for each data block. This is important for file read
        /// </summary>
        /// <returns></returns>
        public long GetBlockSize()
        {
            // The size covers the values of every saved variable for every stored layer, plus the
            // part of the block that is not data. That part adds up to m_FieldOffset: 4 bytes, or
            // 8 from version 7300 on, where the time is stored as a double.
            long blockSize = 0;
            if (IsSGZ(ForceSGZ))
            {
                // With SGZ, cell l stores only layers KL..KC. For example, LC=2, KC=5, KL values 1
                // and 3 and nWQSaved=4 give (5+3)*4*4 = 128 bytes, then 132, then 136 for version
                // 7300 and up. The loop indexes m_model.Grid.Cells, so the grid must have at least
                // m_LC cells.
                for (int l = 0; l < m_LC; l++)
                {
                    blockSize += (m_KC - m_model.Grid.Cells[l].KL + 1) * nWQSaved * 4;
                }
                blockSize += 4;
            }
            else
            {
                // Without SGZ every cell stores all m_KC layers. For example, LC=100, KC=5 and
                // nWQSaved=4 give 8000+4 bytes.
                blockSize = m_LC * m_KC * nWQSaved * 4 + 4;
            }
            if (m_ver >= 7300)
                blockSize += 4;

            return blockSize;
        }

        /// <summary>
        /// Scan the Water Quality file for version 13.0.0 and higher
        /// </summary>
        /// <returns></returns>
        public bool ScanData13000()
        {
            //WQ file Header
            //Integer(4)
            m_HeaderSize = m_Reader.ReadInt32();	  //Byte size of the header
            // Versions 13000 and up store the block size in the header, and Open keeps it as is
            // for these versions.
            m_BlockSize = m_Reader.ReadInt32();	  //Byte size of each block
            m_IGRIDV = m_Reader.ReadInt32();	  //Grid mode: 0: uniform vertical grid : 1: non-uniform grid
            m_Cell3D = m_Reader.ReadInt32();      //Size of 3D array
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            // Algae and zooplankton counts come right after the grid sizes. Both are 0 when those
            // submodels write no classes.
            m_NALGAE = m_Reader.ReadInt32();
            m_NZOOPL = m_Reader.ReadInt32();
            // The next m_NWQVAR ints are the save flags, so this count must be read before the
            // flag loop.
            m_NWQVAR = m_Reader.ReadInt32();

            // Each of the first 19 variables is registered as its own parameter. The later slots
            // are grouped into the algae and zooplankton parameters.
            int nWQSkip = 19; //First 19 are physicochemical WQ parameters
            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;
            // The positive flags are compacted into iWQSaved in file order. For example, flags
            // [1,0,1] give iWQSaved [0,2,-1] and nWQSaved 2. Slot i of a block then holds variable
            // iWQSaved[i].
            for (int i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0 && i < m_NWQVAR)
                {
                    iWQSaved[nWQSaved] = i;
                    nWQSaved++;
                }
            }

            // The header's 3D size is replaced by one computed from the grid. Every slot offset in
            // the readers is a multiple of m_Cell3D*4.
            m_Cell3D = TotalCells3D(m_LC);

            //Fields
            m_TimeIsDouble = true;
            // Each block starts with the snapshot time as an 8-byte double, so the values begin at
            // byte 8.
            m_TimeOffset = 0; //snapshot time at the begining of block
            m_FieldOffset = 8; //8 bytes from the begining of block

            // Each AddParam call returns a value that is passed as the last argument of the next
            // call. This chains the registered parameters in file order.
            int idx = 0;
            for (int i = 0; i < nWQSkip; i++)
            {
                // The parameter id is 1704 plus the variable index. The readers look slots up with
                // the same sum, 1704 + iWQSaved[i].
                if (m_IWQ[i] > 0)
                    idx = AddParam((Parameters)(1704 + i), 1, m_KC, 1, 0, typeof(System.Single), m_Cell3D, idx);
            }

            // All algae classes are registered as one parameter of m_NALGAE classes, each m_Cell3D
            // values long.
            if (m_NALGAE > 0)
                idx = AddParam(Parameters.PHYTO_DEN, m_NALGAE, m_KC, 1, 0, typeof(System.Single), m_NALGAE * m_Cell3D, idx);

            if (m_NZOOPL > 0)
                idx = AddParam(Parameters.EEZOOP1, m_NZOOPL, m_KC, 1, 0, typeof(System.Single), m_NZOOPL * m_Cell3D, idx);

            // After all the slots come three bottom arrays. Each has 3 values per cell and only
            // one layer, which is why the readers size them as (3, LC, 1).
            idx = AddParam(Parameters.LCBOT, 3, 1, 1, 0, typeof(Single), 3 * m_LC, idx);
            idx = AddParam(Parameters.RSBOT, 3, 1, 1, 0, typeof(Single), 3 * m_LC, idx);
            idx = AddParam(Parameters.HPBOT, 3, 1, 1, 0, typeof(Single), 3 * m_LC, idx);

            // The field is everything in the block after the 8-byte time.
            m_FieldSize = m_BlockSize - m_FieldOffset;

            // WQ_DEN is registered last with a start of 0, so it covers the whole field. Its
            // length is the field's byte size divided by 4 bytes per float.
            AddParam(Parameters.WQ_DEN, nWQSaved, m_KC, 1, 0, typeof(System.Single), (int)(m_FieldSize / 4), 0);

            return true;
        }

        /// <summary>
        /// Scan the Water Quality file for version 10.3.0 through 12.38.0
        /// </summary>
        /// <returns></returns>
        public bool ScanData10300()
        {
            //WQ file Header
            //Integer(4)
            m_HeaderSize = m_Reader.ReadInt32();	  //Byte size of the header
            // As in 13000, the header stores the block size directly, and Open does not recompute
            // it for this version range.
            m_BlockSize = m_Reader.ReadInt32();	  //Byte size of each block
            m_IGRIDV = m_Reader.ReadInt32();	  //Grid mode: 0: uniform vertical grid : 1: non-uniform grid
            m_Cell3D = m_Reader.ReadInt32();      //Size of 3D array
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NALGAE = m_Reader.ReadInt32();
            m_NZOOPL = m_Reader.ReadInt32();
            // The flag count comes last in the fixed header. The flags follow immediately.
            m_NWQVAR = m_Reader.ReadInt32();

            // Same split as in the 13000 format: each of the first 19 variables gets its own
            // parameter and the rest are grouped by submodel.
            int nWQSkip = 19; //First 19 are physicochemical WQ parameters
            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;
            for (int i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0 && i < m_NWQVAR)
                {
                    iWQSaved[nWQSaved] = i;
                    nWQSaved++;
                }
            }


            // Slot offsets are computed from this grid-based size, not from the size stored in the
            // header.
            m_Cell3D = TotalCells3D(m_LC);

            //Fields
            m_TimeIsDouble = true;
            m_TimeOffset = 0; //snapshot time at the begining of block
            m_FieldOffset = 8; //8 bytes from the begining of block

            int idx = 0;
            for (int i = 0; i < nWQSkip; i++)
            {
                if (m_IWQ[i] > 0)
                    idx = AddParam((Parameters)(1704 + i), 1, m_KC, 1, 0, typeof(System.Single), m_Cell3D, idx);
            }

            if (m_NALGAE > 0)
                idx = AddParam(Parameters.PHYTO_DEN, m_NALGAE, m_KC, 1, 0, typeof(System.Single), m_NALGAE * m_Cell3D, idx);

            if (m_NZOOPL > 0)
                idx = AddParam(Parameters.EEZOOP1, m_NZOOPL, m_KC, 1, 0, typeof(System.Single), m_NZOOPL * m_Cell3D, idx);

            // This format has no bottom arrays after the slots, so the field is simply the block
            // minus the 8-byte time.
            m_FieldSize = m_BlockSize - m_FieldOffset;

            // WQ_DEN starts at 0 and spans the whole field, so a request for all variables reads
            // every saved slot.
            AddParam(Parameters.WQ_DEN, nWQSaved, m_KC, 1, 0, typeof(System.Single), (int)(m_FieldSize / 4), 0);

            return true;
        }

        /// <summary>
        /// Scan the Water Quality file for version 8.4.0 through 10.0.274
        /// </summary>
        /// <returns></returns>
        public bool ScanData8400()
        {
            //WQ file Header
            //Integer(4)
            m_HeaderSize = m_Reader.ReadInt32();	  //Byte size of the header
            // From 8400 on the block size comes from the header. This header has no algae or
            // zooplankton counts, so the flag count follows LC directly.
            m_BlockSize = m_Reader.ReadInt32();	  //Byte size of each block
            m_IGRIDV = m_Reader.ReadInt32();	  //Grid mode: 0: uniform vertical grid : 1: non-uniform grid
            m_Cell3D = m_Reader.ReadInt32();      //Size of 3D array
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            // In this layout the first three flags are biota classes. The other variables follow
            // shifted by three.
            m_NWQVAR = m_Reader.ReadInt32();

            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];

            // Whether any phytoplankton class in the model has mobility_flag 1 changes where
            // variable 21 is mapped in the loop below.
            bool addMobilePhyto = false;
            foreach (var cl in m_model.WQModule.SubModules.Phyto.Classes)
            {
                if (cl.mobility_flag == 1)
                {
                    addMobilePhyto = true;
                    break;
                }
            }

            nWQSaved = 0;
            for (int i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                // The first three variables map to 19, 20 and 21, and the others map to i-3. For
                // example, i=1 becomes 20 and i=5 becomes 2. With a mobile class, i=21 maps to 22
                // instead of 18.
                if (m_IWQ[i] > 0)
                {
                    if (addMobilePhyto && i == 21)
                        iWQSaved[nWQSaved] = 22;
                    else
                        iWQSaved[nWQSaved] = i < 3 ? 19 + i : i - 3;
                    nWQSaved++;
                }
            }

            m_Cell3D = TotalCells3D(m_LC);

            //Fields
            m_TimeIsDouble = true;
            m_TimeOffset = 0; //snapshot time at the begining of block
            m_FieldOffset = 8; //8 bytes from the begining of block

            int idx = 0;
            // Counts how many of the three biota flags are set. That count becomes the class count
            // of the PHYTO_DEN parameter.
            nBiota = 0;
            for (int i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0)
                    nBiota++;
            }
            // Biota slots sit at the front of the block because their flags come first in the
            // header.
            idx = AddParam(Parameters.PHYTO_DEN, nBiota, m_KC, 1, 0, typeof(System.Single), m_Cell3D, idx);


            // 1700+i+1 equals 1704+(i-3). Each id therefore matches the remapped index in
            // iWQSaved, which is what ReadField_8_4_0 compares against.
            for (int i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                    idx = AddParam((Parameters)(1700 + i + 1), 1, m_KC, 1, 0, typeof(System.Single), m_Cell3D, idx);
            }

            // The block size from the header minus the 8-byte time gives the bytes of float data
            // per snapshot.
            m_FieldSize = m_BlockSize - m_FieldOffset;

            // WQ_DEN spans the whole field from offset 0 and is read slot by slot in
            // ReadField_8_4_0.
            AddParam(Parameters.WQ_DEN, nWQSaved, m_KC, 1, 0, typeof(System.Single), (int)(m_FieldSize / 4), 0);

            return true;
        }

        /// <summary>
        /// Scans the layout where each cell stores all saved variables interleaved layer by layer.
        /// The header carries the grid sizes but no block size, so the sizes are built from the
        /// parameter offsets.
        /// </summary>
        private bool ScanData8300()
        {
            int NWQ = m_Reader.ReadInt32();	  //Byte size of the header
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            // The flag count is the last fixed header int. The flags follow and are read in the
            // loop below.
            m_NWQVAR = m_Reader.ReadInt32();

            // As in the other pre-10300 scanners, a mobile phytoplankton class redirects variable
            // 21 to index 22.
            bool addMobilePhyto = false;
            foreach (var cl in m_model.WQModule.SubModules.Phyto.Classes)
            {
                if (cl.mobility_flag == 1)
                {
                    addMobilePhyto = true;
                    break;
                }
            }

            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;
            for (int i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                // Same remap as ScanData8400: the first three flags go to 19, 20 and 21, and the
                // rest go to i-3.
                if (m_IWQ[i] > 0)
                {
                    if (addMobilePhyto && i == 21)
                        iWQSaved[nWQSaved] = 22;
                    else
                        iWQSaved[nWQSaved] = i < 3 ? 19 + i : i - 3;
                    nWQSaved++;
                }
            }

            m_Cell3D = TotalCells3D(m_LC);

            //allocate parameter items in the EEOutput

            int offset1 = 0;//offset between variables, when variables are stored in layer major order
            // idx counts the registered parameters and is passed as the fifth AddParam argument.
            int idx = 0; //index of added parameter
            long offset2 = 0;//offset between parameters, when variables are stored in surface major order

            nBiota = 0;
            // WQ_DEN is registered first with a stride of nWQSaved, because every value of every
            // variable is interleaved per cell and layer.
            AddParam(Parameters.WQ_DEN, nWQSaved, m_KC, 1, idx++, typeof(System.Single), m_Cell3D, 0);

            //count the number of biota classes
            for (int i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0)
                    nBiota++;
            }
            // offset1 counts floats and is divided by m_LC when passed as a start. For example,
            // m_Cell3D=500 and m_LC=100 give a step of 5 per variable.
            offset2 = AddParam(Parameters.PHYTO_DEN, nBiota, m_KC, nWQSaved, idx++, typeof(System.Single), m_Cell3D, offset1 / m_LC);
            // All biota classes together take up nBiota*m_Cell3D floats.
            offset1 += nBiota * m_Cell3D;

            for (int i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                {
                    // Each saved non-biota variable adds m_Cell3D floats. offset1 is increased
                    // before its value is passed to AddParam.
                    offset1 += m_Cell3D;
                    offset2 = AddParam((Parameters)(1700 + i + 1), 1, m_KC, nWQSaved, idx++, typeof(System.Single), m_Cell3D, offset1 / m_LC);
                }
            }

            //pre-allocate a data buffer for reading
            m_FieldOffset = 8; //8 bytes from the begining of block
            m_TimeIsDouble = true;
            // The header is (m_NWQVAR+6) ints. For example, 22 flags give 112 bytes before the
            // first block.
            m_HeaderSize = (m_NWQVAR + 6) * 4; // + Header
            m_LayerSize = 0;
            m_CellSize = 0;
            // offset1 now holds nWQSaved*m_Cell3D floats. For example, 10 saved variables and
            // m_Cell3D 500 give a field of 20000 bytes. Open replaces the block size with
            // GetBlockSize for this version.
            m_FieldSize = 4 * offset1; // size of a line in bytes
            m_BlockSize = m_FieldSize + m_FieldOffset;

            return true;
        }

        /// <summary>
        /// Scan the Water Quality file for version 7.3.0 thsrough 8.2.94
        /// </summary>
        /// <returns></returns>
        private bool ScanData7300()
        {
            // Same header as the 8300 format. The two differ only in how the parameters are laid
            // out.
            int NWQ = m_Reader.ReadInt32();	  //Byte size of the header
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NWQVAR = m_Reader.ReadInt32();

            // Mobile phytoplankton changes the mapping of variable 21, the same as in the other
            // pre-10300 scans.
            bool addMobilePhyto = false;
            foreach (var cl in m_model.WQModule.SubModules.Phyto.Classes)
            {
                if (cl.mobility_flag == 1)
                {
                    addMobilePhyto = true;
                    break;
                }
            }

            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;
            for (int i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                // The first three flags map to 19, 20 and 21, and later ones to i-3, so the
                // readers can match 1704 + iWQSaved.
                if (m_IWQ[i] > 0)
                {
                    if (addMobilePhyto && i == 21)
                        iWQSaved[nWQSaved] = 22;
                    else
                        iWQSaved[nWQSaved] = i < 3 ? 19 + i : i - 3;
                    nWQSaved++;
                }
            }


            //allocate parameter items in the EEOutput
            int offset1 = 0;//offset between variables, when variables are stored in layer major order
            int idx = 0; //index of added parameter

            nBiota = 0;
            //count the number of biota classes
            for (int i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0)
                    nBiota++;
            }
            // Each parameter is added with a size of 1 and a stride of nWQSaved. The chained
            // offset1 ends up as the number of values per layer, which becomes m_LayerSize.
            offset1 = AddParam(Parameters.PHYTO_DEN, nBiota, m_KC, nWQSaved, idx++, typeof(System.Single), 1, offset1);

            for (int i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                    offset1 = AddParam((Parameters)(1700 + i + 1), 1, m_KC, nWQSaved, idx++, typeof(System.Single), 1, offset1);
            }

            //pre-allocate a data buffer for reading
            m_FieldOffset = 8; //8 bytes from the begining of block
            m_TimeIsDouble = true;
            // Same header size as 8300: six fixed ints plus one int per flag.
            m_HeaderSize = (m_NWQVAR + 6) * 4; // + Header
            // The per-layer stride comes from the parameter chain. A full cell is KC layers of
            // that stride.
            m_LayerSize = offset1;
            m_CellSize = m_KC * m_LayerSize;
            // The block size is taken from the grid, and the field is the block without the 8-byte
            // time.
            m_BlockSize = GetBlockSize();
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Scan the Water Quality file for version 6.4.0 to 7.0.1
        /// </summary>
        /// <returns></returns>
        private bool ScanData()
        {
            // The oldest format's header is only the flag count and the flags. It has no grid
            // sizes.
            m_NWQVAR = m_Reader.ReadInt32();
            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;

            // Even in this format, variable 21 is redirected to 22 when any phytoplankton class is
            // mobile.
            bool addMobilePhyto = false;
            foreach (var cl in m_model.WQModule.SubModules.Phyto.Classes)
            {
                if (cl.mobility_flag == 1)
                {
                    addMobilePhyto = true;
                    break;
                }
            }

            // Same compaction and remap as the newer pre-10300 scans.
            for (int i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    if (addMobilePhyto && i == 21)
                        iWQSaved[nWQSaved] = 22;
                    else
                        iWQSaved[nWQSaved] = i < 3 ? 19 + i : i - 3;
                    nWQSaved++;
                }
            }

            //allocate parameter items in the EEOutput
            int offset1 = 0;//offset between variables, when variables are stored in layer major order
            int idx = 0; //index of added parameter

            nBiota = 0;
            //count the number of biota classes
            for (int i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0)
                    nBiota++;
            }
            offset1 = AddParam(Parameters.PHYTO_DEN, nBiota, m_KC, nWQSaved, idx++, typeof(System.Single), 1, offset1);

            for (int i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                    offset1 = AddParam((Parameters)(1700 + i + 1), 1, m_KC, nWQSaved, idx++, typeof(System.Single), 1, offset1);
            }

            // The header has no grid dimensions, so KC, KB and LC are taken from the loaded model
            // instead.
            m_KC = m_model.Grid.KC;
            m_KB = m_model.KB;
            m_LC = m_model.Grid.LC;
            // In this format the time is a 4-byte float, so the values start 4 bytes into each
            // block.
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            // The header is two ints plus one int per flag.
            m_HeaderSize = (2 + m_NWQVAR) * 4; // + Header
            m_LayerSize = offset1;
            m_CellSize = m_KC * m_LayerSize;
            m_BlockSize = GetBlockSize();
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Scan the Water Quality file for version 1.0.2
        /// </summary>
        /// <returns></returns>
        private bool ScanData102()
        {
            // Same header shape as 7300 (five ints then flags), but the time in each block is a
            // 4-byte float.
            int NWQ = m_Reader.ReadInt32();	  //Byte size of the header
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NWQVAR = m_Reader.ReadInt32();

            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;

            bool addMobilePhyto = false;
            foreach (var cl in m_model.WQModule.SubModules.Phyto.Classes)
            {
                if (cl.mobility_flag == 1)
                {
                    addMobilePhyto = true;
                    break;
                }
            }

            // The first three flags go to 19, 20 and 21. Later flags go to i-3, or to 22 for
            // variable 21 when a class is mobile.
            for (int i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    if (addMobilePhyto && i == 21)
                        iWQSaved[nWQSaved] = 22;
                    else
                        iWQSaved[nWQSaved] = i < 3 ? 19 + i : i - 3;
                    nWQSaved++;
                }
            }

            //allocate parameter items in the EEOutput
            int offset1 = 0;//offset between variables, when variables are stored in layer major order
            int idx = 0; //index of added parameter

            nBiota = 0;
            //count the number of biota classes
            for (int i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0)
                    nBiota++;
            }
            // Biota classes are registered first, then each saved variable from index 3 upward.
            offset1 = AddParam(Parameters.PHYTO_DEN, nBiota, m_KC, nWQSaved, idx++, typeof(System.Single), 1, offset1);

            for (int i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                    offset1 = AddParam((Parameters)(1700 + i + 1), 1, m_KC, nWQSaved, idx++, typeof(System.Single), 1, offset1);
            }

            // A 4-byte float time puts the values at offset 4, which matches the +4 that
            // GetBlockSize adds for versions below 7300.
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            // Six fixed ints plus the flags, the same size as the 7300 header.
            m_HeaderSize = (6 + m_NWQVAR) * 4; // + Header
            m_LayerSize = offset1;
            m_CellSize = m_KC * m_LayerSize;
            m_BlockSize = GetBlockSize();
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Scan the Water Quality file for version 1.0.0
        /// </summary>
        /// <returns></returns>
        private bool ScanData100()
        {
            // Only the flag count is fixed. The grid sizes come from the model further down.
            m_NWQVAR = m_Reader.ReadInt32();

            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;


            // The first run of m_NWQVAR ints is read into m_IWQ. The second loop reads another
            // m_NWQVAR ints over it, and only those values are kept.
            for (int i = 0; i < m_NWQVAR; i++)
            {
                m_IWQ[i] = m_Reader.ReadInt32();
            }

            bool addMobilePhyto = false;
            foreach (var cl in m_model.WQModule.SubModules.Phyto.Classes)
            {
                if (cl.mobility_flag == 1)
                {
                    addMobilePhyto = true;
                    break;
                }
            }

            // The second list is the one used for the slot mapping. The two lists together account
            // for the 2*m_NWQVAR ints in m_HeaderSize.
            for (int i = 0; i < m_NWQVAR; i++)
            {
                iWQSaved[i] = -1;
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    if (addMobilePhyto && i == 21)
                        iWQSaved[nWQSaved] = 22;
                    else
                        iWQSaved[nWQSaved] = i < 3 ? 19 + i : i - 3;

                    nWQSaved++;
                }
            }

            //allocate parameter items in the EEOutput
            int offset1 = 0;//offset between variables, when variables are stored in layer major order
            int idx = 0; //index of added parameter

            nBiota = 0;
            //count the number of biota classes
            for (int i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0)
                    nBiota++;
            }
            // Parameters are registered with a size of 1 and a stride of nWQSaved. The chained
            // offset becomes the per-layer stride.
            offset1 = AddParam(Parameters.PHYTO_DEN, nBiota, m_KC, nWQSaved, idx++, typeof(System.Single), 1, offset1);

            for (int i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                    offset1 = AddParam((Parameters)(1700 + i + 1), 1, m_KC, nWQSaved, idx++, typeof(System.Single), 1, offset1);
            }

            // The grid sizes are not in this header, so the model's KC, KB and LC are used.
            m_KC = m_model.Grid.KC;
            m_KB = m_model.KB;
            m_LC = m_model.Grid.LC;
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            // The header is two ints plus both flag lists. For example, 22 flags give (2+44)*4 =
            // 184 bytes.
            m_HeaderSize = (2 + m_NWQVAR + m_NWQVAR) * 4; // + Header + m_NWWQVAR (indices)
            m_LayerSize = offset1;
            m_CellSize = m_KC * m_LayerSize;
            m_FieldSize = m_LC * m_CellSize;
            // The block size from the grid decides the field size. The assignment two lines up is
            // replaced.
            m_BlockSize = GetBlockSize();
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }
        #endregion

        #region Reading the data file
        /// <summary>
        /// Copies one variable from m_Buffer into result[n], cell by cell, reading layers KL-1 up
        /// to KC-1 and leaving the layers below at 0. For example, KC=5 and KL=3 read three floats
        /// into k=2..4. offset is advanced by ref, so the caller can read the next slot straight
        /// after it.
        /// </summary>
        private void ReadResult(int n, float[][][] result, ref int offset)
        {
            for (int l = 0; l < m_LC; l++)
            {
                Cell c = m_model.Grid.Cells[l];
                int kk = c.KL - 1;
                for (int k = kk; k < m_KC; k++)
                {
                    result[n][l][k] = System.BitConverter.ToSingle(m_Buffer, offset);
                    offset += 4;
                }
            }
        }

        /// <summary>
        /// Reads a field of data from the datafile for version 13.0.0 and higher
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public float[][][] ReadField_13_0_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // Reads a whole field for one time step from the buffered block. The result array's
            // shape depends on which parameter is requested.
            float[][][] result = null;
            // The parsing below reads m_Buffer only, so ReadBuffer must load the block for timeIdx
            // first.
            ReadBuffer(timeIdx);
            // nm sizes the BENTHIC_DEN array. That branch fills one row per algae class whose
            // mobility_flag is 0.
            var nm = m_model.WQModule.SubModules.Phyto.CountMobility(0);
            // For WQ_DEN, rows are indexed by variable index, not by slot: the 19 basic variables
            // first, then all algae, then all zooplankton.
            if (parId == Parameters.WQ_DEN)//Returns all parameters
                result = ArrayResize.New<float>(19 + m_NALGAE + m_NZOOPL, m_LC, m_KC);
            else if (parId == Parameters.PHYTO_DEN) //Returns all algae parameters
                result = ArrayResize.New<float>(m_NALGAE, m_LC, m_KC);
            else if (parId == Parameters.BENTHIC_DEN) //Returns all non-mobile algae parameters
                result = ArrayResize.New<float>(nm, m_LC, m_KC);
            else if (parId == Parameters.EEZOOP1) //Returns all zooplankton parameters
                result = ArrayResize.New<float>(m_NZOOPL, m_LC, m_KC);
            else if (parId == Parameters.LCBOT || parId == Parameters.RSBOT || parId == Parameters.HPBOT)
                result = ArrayResize.New<float>(3, m_LC, 1);
            else
                result = ArrayResize.New<float>(1, m_LC, m_KC);

            int offset = 0;
            if (parId == Parameters.WQ_DEN)
            {
                //values are stored in layer order

                for (int i = 0; i < nWQSaved; i++)
                {
                    // Slots are stored one after another, each m_Cell3D floats long. For example,
                    // slot 2 with m_Cell3D 1000 starts at byte 8000 of the buffer.
                    offset = i * m_Cell3D * 4;
                    ReadResult(iWQSaved[i], result, ref offset);
                }
            }
            else if (parId == Parameters.EEZOOP1) //Returns all zooplankton parameters
            {
                // Zooplankton take the last m_NZOOPL slots. For example, nWQSaved 25 and 2 classes
                // start at slot 23. Each ReadResult call leaves offset at the next class.
                offset = (nWQSaved - m_NZOOPL) * m_Cell3D * 4;

                for (int i = 0; i < m_NZOOPL; i++)
                {
                    ReadResult(i, result, ref offset);
                }
                return result;
            }
            else if (parId == Parameters.BENTHIC_DEN) //Returns all non-mobile algae parameters
            {
                // Algae class i sits at slot nWQSaved - m_NALGAE - m_NZOOPL + i. Only classes with
                // mobility_flag 0 are copied, packed into rows 0, 1, 2 and so on by c1.
                int c1 = 0;
                for (int i = 0; i < m_NALGAE; i++)
                {
                    if (m_model.WQModule.SubModules.Phyto.Classes[i].mobility_flag == 0)
                    {
                        offset = (nWQSaved - m_NALGAE - m_NZOOPL + i) * m_Cell3D * 4;
                        ReadResult(c1, result, ref offset);
                        c1++;
                    }
                }
                return result;
            }
            else if (parId == Parameters.PHYTO_DEN) //Returns all algae parameters
            {
                // Algae slots come just before the zooplankton slots, so reading starts m_NALGAE +
                // m_NZOOPL slots from the end.
                offset = (nWQSaved - m_NALGAE - m_NZOOPL) * m_Cell3D * 4;

                for (int i = 0; i < m_NALGAE; i++)
                {
                    ReadResult(i, result, ref offset);
                }
                return result;
            }
            else if (parId == Parameters.LCBOT || parId == Parameters.RSBOT || parId == Parameters.HPBOT)
            {
                // The bottom arrays follow all the slots in the order LC, RS, HP, each 3*m_LC
                // floats. For example, m_LC 100 puts RSBOT 1200 bytes and HPBOT 2400 bytes after
                // offset2.
                int offset2 = nWQSaved * m_Cell3D * 4;
                if (parId == Parameters.LCBOT) //LCBOT
                    offset = offset2;
                else if (parId == Parameters.RSBOT)//RSBOT
                    offset = offset2 + 3 * m_LC * 4;
                else if (parId == Parameters.HPBOT)//HPBOT
                    offset = offset2 + 6 * m_LC * 4;

                // Each bottom parameter fills three rows of one value per cell, always in layer 0.
                for (int i = 0; i < 3; i++)
                {
                    for (int l = 0; l < this.LC; l++)
                    {
                        result[i][l][0] = System.BitConverter.ToSingle(m_Buffer, offset);
                        offset += 4;
                    }
                }
                return result;
            }
            else
            {
                // A single variable is found by matching its id with 1704 plus the slot's variable
                // index. If no slot matches, the zero-filled array is returned, not null, so
                // ReadData does not fall back to the initial condition.
                for (int i = 0; i < nWQSaved; i++)
                {
                    if ((int)parId == 1704 + iWQSaved[i])
                    {
                        offset = i * m_Cell3D * 4;
                        ReadResult(0, result, ref offset);
                        return result;
                    }
                }
            }
            return result; //No QC stored in this file version
        }

        /// <summary>
        /// Reads a field of data from the datafile for version 10.3.0 through 12.38.0
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public float[][][] ReadField_10_3_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {

            // Same layout as the 13000 format without the bottom arrays. Bottom parameters
            // therefore take the single-variable branch below.
            float[][][] result = null;
            ReadBuffer(timeIdx);
            // Counts the non-mobile classes to size the BENTHIC_DEN result.
            var nm = m_model.WQModule.SubModules.Phyto.CountMobility(0);
            // WQ_DEN rows cover the 19 basic variables plus every algae and zooplankton class,
            // indexed by variable index.
            if (parId == Parameters.WQ_DEN)//Returns all parameters
                result = ArrayResize.New<float>(19 + m_NALGAE + m_NZOOPL, m_LC, m_KC);
            else if (parId == Parameters.PHYTO_DEN) //Returns all algae parameters
                result = ArrayResize.New<float>(m_NALGAE, m_LC, m_KC);
            else if (parId == Parameters.BENTHIC_DEN) //Returns all non-mobile algae parameters
                result = ArrayResize.New<float>(nm, m_LC, m_KC);
            else if (parId == Parameters.EEZOOP1) //Returns all zooplankton parameters
                result = ArrayResize.New<float>(m_NZOOPL, m_LC, m_KC);
            else
                result = ArrayResize.New<float>(1, m_LC, m_KC);

            int offset = 0;
            if (parId == Parameters.WQ_DEN)
            {
                //values are stored in layer order
                for (int i = 0; i < nWQSaved; i++)
                {
                    // Slot i starts i*m_Cell3D floats into the buffer.
                    offset = i * m_Cell3D * 4;
                    ReadResult(iWQSaved[i], result, ref offset);
                }
            }
            else if (parId == Parameters.EEZOOP1) //Returns all zooplankton parameters
            {
                // Zooplankton are the last m_NZOOPL slots and are read one after another.
                offset = (nWQSaved - m_NZOOPL) * m_Cell3D * 4;

                for (int i = 0; i < m_NZOOPL; i++)
                {
                    ReadResult(i, result, ref offset);
                }
                return result;
            }
            else if (parId == Parameters.BENTHIC_DEN) //Returns all non-mobile algae parameters
            {
                // Non-mobile algae are packed into consecutive rows. Mobile classes are skipped,
                // although their slots stay in the file.
                int c1 = 0;
                for (int i = 0; i < m_NALGAE; i++)
                {
                    if (m_model.WQModule.SubModules.Phyto.Classes[i].mobility_flag == 0)
                    {
                        offset = (nWQSaved - m_NALGAE - m_NZOOPL + i) * m_Cell3D * 4;
                        ReadResult(c1, result, ref offset);
                        c1++;
                    }
                }
                return result;
            }
            else if (parId == Parameters.PHYTO_DEN) //Returns all algae parameters
            {
                // Algae start m_NALGAE + m_NZOOPL slots before the end of the saved list.
                offset = (nWQSaved - m_NALGAE - m_NZOOPL) * m_Cell3D * 4;

                for (int i = 0; i < m_NALGAE; i++)
                {
                    ReadResult(i, result, ref offset);
                }
                return result;
            }
            else
            {
                // If no saved slot matches the id, the zero-filled array is returned.
                for (int i = 0; i < nWQSaved; i++)
                {
                    if ((int)parId == 1704 + iWQSaved[i])
                    {
                        offset = i * m_Cell3D * 4;
                        ReadResult(0, result, ref offset);
                        return result;
                    }
                }
            }
            return result; //No QC stored in this file version
        }

        /// <summary>
        /// Reads a field of data from the datafile for version 8.4.0 through 10.0.274
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public float[][][] ReadField_8_4_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // found tells a missing variable apart from one read as zeros. ReadData treats a null
            // result as "not in the file".
            bool found = false;
            float[][][] result = null;
            ReadBuffer(timeIdx);

            // WQ_DEN rows are indexed by the remapped variable index, which can reach 22, so two
            // rows are added beyond m_NWQVAR.
            if (parId == Parameters.WQ_DEN)
                result = ArrayResize.New<float>(m_NWQVAR + 2, m_LC, m_KC);
            else if (parId == Parameters.PHYTO_DEN)  // If biota
                result = ArrayResize.New<float>(m_model.WQModule.SubModules.Phyto.Classes.Count, m_LC, m_KC);
            else
                result = ArrayResize.New<float>(1, m_LC, m_KC);

            int offset = 0;
            int n = 0;

            for (int i = 0; i < nWQSaved; i++)
            {
                // Matches either a biota slot (remapped index 19 or more) for PHYTO_DEN, or the
                // slot whose index gives the requested id. The method returns right after copying
                // the first match.
                if ((parId == Parameters.PHYTO_DEN && iWQSaved[i] >= 19) || (int)parId == 1704 + iWQSaved[i])
                {
                    found = true;
                    offset = i * m_Cell3D * 4;
                    // Biota classes land in rows 0 to 2 (index minus 19). A single variable always
                    // lands in row 0.
                    if (parId == Parameters.PHYTO_DEN && iWQSaved[i] >= 19)
                        n = iWQSaved[i] - 19;
                    else
                        n = 0;
                    for (int l = 0; l < m_LC; l++)
                    {
                        Cell c = m_model.Grid.Cells[l];
                        int kk = c.KL - 1;
                        for (int k = kk; k < m_KC; k++)
                        {
                            result[n][l][k] = System.BitConverter.ToSingle(m_Buffer, offset);
                            offset += 4;
                        }
                    }
                    return result;
                }
                // For WQ_DEN, every saved slot with a valid index is copied into the row named by
                // its remapped index.
                if (parId == Parameters.WQ_DEN)
                {
                    n = (int)iWQSaved[i];
                    if (n >= 0)
                    {
                        found = true;
                        offset = i * m_Cell3D * 4;
                        for (int l = 0; l < m_LC; l++)
                        {
                            Cell c = m_model.Grid.Cells[l];
                            int kk = c.KL - 1;
                            for (int k = kk; k < m_KC; k++)
                            {
                                result[n][l][k] = System.BitConverter.ToSingle(m_Buffer, offset);
                                offset += 4;
                            }
                        }
                    }
                }
            }
            // Returns null when the file has no slot for the parameter, so ReadData can try the
            // initial condition.
            if (!found) return null;

            return result;  //No QC stored in this file version
        }

        /// <summary>
        /// Reads a field of data from the datafile for versions 8.3.0 through 8.3.94
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public float[][][] ReadField_8_3_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // In this layout each cell stores its layers one after another, and each layer holds
            // the nWQSaved values side by side. A single linear offset walks the whole buffer.
            bool found = false;
            ReadBuffer(timeIdx);
            float[][][] result = null;

            // PHYTO_DEN gets four rows, because biota indices 19 to 22 map to rows 0 to 3.
            if (parId == Parameters.WQ_DEN)
                result = ArrayResize.New<float>(m_NWQVAR + 2, m_LC, m_KC);
            else if (parId == Parameters.PHYTO_DEN)  // If biota
                result = ArrayResize.New<float>(4, m_LC, m_KC);
            else
                result = ArrayResize.New<float>(1, m_LC, m_KC);

            int offset = 0;
            int n = 0;
            //values are stored in surface order
            for (int l = 0; l < m_LC; l++)
            {
                Cell c = m_model.Grid.Cells[l];
                // Without SGZ every cell stores all m_KC layers, so k starts at 0.
                int kk = IsSGZ(false) ? c.KL - 1 : 0;
                for (int k = kk; k < m_KC; k++)
                {
                    // Every slot moves the offset by 4, matched or not. For example, with nWQSaved
                    // 3, slot 1 of the second stored value is at byte 16.
                    for (int i = 0; i < nWQSaved; i++)
                    {
                        if ((parId == Parameters.PHYTO_DEN && iWQSaved[i] >= 19) || (int)parId == 1704 + iWQSaved[i])
                        {
                            found = true;
                            if (parId == Parameters.PHYTO_DEN && iWQSaved[i] >= 19)
                                n = iWQSaved[i] - 19;
                            else
                                n = 0;
                            // Stops reading past the buffered block when the file is shorter than
                            // expected. That entry is left at zero.
                            if (offset < m_Buffer.Length)
                                result[n][l][k] = System.BitConverter.ToSingle(m_Buffer, offset);
                        }
                        else if (parId == Parameters.WQ_DEN)
                        {
                            // WQ_DEN writes each slot into the row of its remapped variable index.
                            n = (int)iWQSaved[i];
                            found = true;
                            result[n][l][k] = System.BitConverter.ToSingle(m_Buffer, offset);
                        }
                        offset += 4;
                    }
                }
            }
            // null means no slot matched, which makes ReadData fall back to the initial condition.
            if (!found) return null;
            return result;
        }

        /// <summary>
        /// Reads a field of data from the datafile. This method will determine whether to use
        /// the ReadField_13_0_0, ReadField_10_3_0, ReadField_8_4_0 or ReadField_8_3_0 method
        /// to read a field of data from the data file
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // Reads one snapshot of a parameter. With cellIdx null it reads the whole field from
            // the buffered block. Otherwise it reads only the listed cells by seeking in the file.
            float[][][] result = null;
            // A time index beyond the snapshots in the file gives null. The initial-condition
            // fallback below is not reached in that case.
            if (timeIdx >= SnapShots)
                return null;

            // Byte position of the first value of the snapshot. For example, header 112, block
            // 20008, timeIdx 2 and offset 8 give 112+40016+8 = 40136. timeIdx*m_BlockSize is
            // computed in long.
            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;

            // Any read with a layer count that differs from the grid would give wrong values, so
            // it is refused here as well as in Open.
            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                LimitedLogger.Log("Warning: Invalid EE_WQ file: KC does not match!");
                return null;
            }

            // Versions are handled newest first, the same order as the scan dispatch in Open.
            // Every version below 8400 uses the 8.3 readers.
            if (m_ver >= 13000)
            {
                if (cellIdx == null)
                    result = ReadField_13_0_0(parId, timeIdx, cellIdx);
                else
                    ReadCellWQ_130(parId, position, m_KC, cellIdx.Length, ref result, cellIdx, true, true);
            }
            else if (m_ver >= 10300)
            {
                if (cellIdx == null)
                    result = ReadField_10_3_0(parId, timeIdx, cellIdx);
                else
                    ReadCellWQ_103(parId, position, m_KC, cellIdx.Length, ref result, cellIdx, true, true);
            }
            else if (m_ver >= 8400)
            {
                if (cellIdx == null)
                    result = ReadField_8_4_0(parId, timeIdx, cellIdx);
                else
                    ReadCellWQ_084(parId, position, m_KC, cellIdx.Length, ref result, cellIdx, true, true);
            }
            else
            {
                if (cellIdx == null)
                    result = ReadField_8_3_0(parId, timeIdx, cellIdx);
                else
                    ReadCellWQ_083(parId, position, ref result, cellIdx);
            }

            //if lookup failed, get it from the IC.
            if (result == null)
            {
                // The cast assumes the model parameter for this id is a water-quality parameter.
                // Its initial condition then stands in for values the file does not contain.
                var icWQ = (Parameter.WaterQuality.WaterQuality)m_model.GetParameter(parId);
                if (icWQ != null)
                    result = icWQ.GetIC(cellIdx);
            }

            return result;
        }

        /// <summary>
        /// Reads water quality data for specific cells from
        /// the data file. This method will work for version 8.3.0 through 8.3.94
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="position"></param>
        /// <param name="result"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public long ReadCellWQ_083(Parameters parId, long position, ref float[][][] result, int[] cellIdx = null)
        {
            // If the file was not already open, it is opened here and closed again after the read.
            // A caller that keeps the file open avoids reopening it on every call.
            bool isOpen = m_IsOpened;
            if (!isOpen)
            {
                Open(false);
            }

            // No lyrMajor is passed, so the call takes the interleaved per-cell branch of
            // GetCellData_083.
            GetCellData_083(parId, position, ref m_Stream, ref m_Reader, m_KC, cellIdx, ref result, true);

            if (!isOpen)
                Close();

            // The position passed in is returned unchanged. No read offset is reported back.
            return position;
        }

        /// <summary>
        /// Reads water quality data for specific cells from
        /// the data file. This method will work for version 8.3.0 through 8.3.94
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="position"></param>
        /// <param name="st"></param>
        /// <param name="rd"></param>
        /// <param name="kc"></param>
        /// <param name="cellIdx"></param>
        /// <param name="result"></param>
        /// <param name="read"></param>
        /// <param name="lyrMajor"></param>
        public void GetCellData_083(Parameters parId, long position, ref FileStream st, ref BinaryReader rd,
            int kc, int[] cellIdx, ref float[][][] result, bool read = false, bool lyrMajor = false)
        {
            // The local sizes start with every cell holding all kc layers. They are reset per cell
            // once the SGZ start layer is known.
            int offset = 0;
            int rowLen = kc - offset;
            int nwq = nWQSaved;
            int bufferLen = nwq * rowLen;
            int offset1 = 0;
            long cell3D = 0;
            int wq = 0;
            // With SGZ each cell stores only layers KL..kc, which changes both where the cell
            // starts and how many values it holds.
            bool isSgz = IsSGZ(false);
            //data is read in Fortran style: colIdx, RowIdx, lyrIdx
            if (read)
            {
                //Get the whole 3d array for a certain parameter for all cells
                if (parId == Parameters.WQ_DEN)
                    ArrayResize.Resize3D(ref result, m_NWQVAR + 2, cellIdx.Length, kc);
                else if (parId == Parameters.PHYTO_DEN)  // If biota
                    result = ArrayResize.New<float>(4, m_LC, m_KC);
                else
                    ArrayResize.Resize3D(ref result, 1, cellIdx.Length, kc);

                // Layer-major means each variable's values for all cells are stored together. Per
                // cell, the read starts at the variable's block.
                if (lyrMajor)
                {
                    for (int i = 0; i < nWQSaved; i++)
                    {
                        if (parId == Parameters.WQ_DEN || (parId == Parameters.PHYTO_DEN && iWQSaved[i] >= 19) ||
                            (int)parId == 1704 + iWQSaved[i] + 1)
                        {
                            if (parId == Parameters.WQ_DEN)
                                wq = iWQSaved[i];
                            else if (parId == Parameters.PHYTO_DEN && iWQSaved[i] >= 19)
                                wq = iWQSaved[i] - 19;
                            else
                                wq = 0;

                            for (int j = 0; j < cellIdx.Length; j++)
                            {
                                var cell = m_model.Grid.Cells[cellIdx[j]];
                                // With SGZ the cell's position comes from GetCellPositionSGZ and
                                // is used as a byte offset. Otherwise it is cellIdx*kc*4 bytes.
                                if (isSgz)
                                    cell3D = GetCellPositionSGZ(cellIdx[j]);
                                else
                                    cell3D = cellIdx[j] * kc * 4;
                                // Values are written from layer KL-1 up, so the layers below the
                                // start layer stay at zero.
                                offset = isSgz ? cell.KL - 1 : 0;
                                rowLen = kc - offset;
                                st.Position = position + cell3D;
                                byte[] b = rd.ReadBytes(rowLen * 4);
                                offset1 = 0;
                                for (int k = 0; k < rowLen; k++)
                                {
                                    result[wq][j][k + offset] = System.BitConverter.ToSingle(b, offset1);
                                    offset1 += 4; //every 4 bytes is a result
                                }
                            }
                            if ((int)parId == 1704 + iWQSaved[i] + 1) break;
                        }
                    }
                }
                else
                {
                    // Interleaved layout: each cell holds rowLen layers, and each layer holds nwq
                    // values. For example, cell 10, kc 5 and nwq 3 without SGZ start 10*5*3*4 =
                    // 600 bytes into the snapshot.
                    for (int j = 0; j < cellIdx.Length; j++)
                    {
                        var cell = m_model.Grid.Cells[cellIdx[j]];
                        if (isSgz)
                            cell3D = GetCellPositionSGZ(cellIdx[j]) * nwq;
                        else
                            cell3D = cellIdx[j] * kc * nwq * 4;

                        st.Position = position + cell3D;

                        cell = m_model.Grid.Cells[cellIdx[j]];
                        offset1 = 0;
                        offset = isSgz ? cell.KL - 1 : 0;
                        rowLen = kc - offset;
                        bufferLen = nwq * rowLen;
                        byte[] b = rd.ReadBytes(bufferLen * 4);  //Read the bytes up to each kc
                        // An empty read means the position is past the end of the file, so the
                        // method stops and keeps whatever was filled so far.
                        if (b.Length < 1)
                            return;
                        for (int k = 0; k < rowLen; k++)
                        {
                            for (int i = 0; i < nWQSaved; i++)
                            {
                                if (parId == Parameters.WQ_DEN || (parId == Parameters.PHYTO_DEN && iWQSaved[i] >= 19) ||
                                    (int)parId == 1704 + iWQSaved[i])
                                {
                                    if (parId == Parameters.WQ_DEN)
                                        wq = iWQSaved[i];
                                    else if (parId == Parameters.PHYTO_DEN && iWQSaved[i] >= 19)
                                        wq = iWQSaved[i] - 19;
                                    else
                                        wq = 0;
                                    // Inside a layer, slot i is at byte i*4, so the value is taken
                                    // at offset1 + i*4.
                                    result[wq][j][k + offset] = System.BitConverter.ToSingle(b, offset1 + i * 4); //every 4 bytes is a result
                                    if ((int)parId == 1704 + iWQSaved[i] + 1)
                                        break;
                                }
                            }

                            // Moves to the next layer, which starts nwq floats later.
                            offset1 += 4 * nwq;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 8.4.0 and higher version
        /// </summary>
        /// <param name="position"></param>
        /// <param name="kc"></param>
        /// <param name="clsCnt"></param>
        /// <param name="lc"></param>
        /// <param name="result"></param>
        /// <param name="cellIdx"></param>
        /// <param name="paramRead"></param>
        /// <param name="lyrMajor"></param>
        /// <returns></returns>
        public long ReadDataWQ_084(long position, int kc, int clsCnt, int lc, ref float[][][] result, bool[] cellIdx = null,
            bool paramRead = false, bool lyrMajor = false)
        {
            // Reads clsCnt classes of one parameter starting at position and returns the position
            // just after them. Callers can chain calls for consecutive parameters this way.
            int kk1, shft = 0, shft1 = 0;
            int bufferLen = 0;
            bool isCellRead;
            // The byte count depends on the shape. Full-depth fields use the compact m_Cell3D
            // size. Other depths assume lc*kc values, and a depth of 1 uses lc values per class.
            if (kc == m_KC)
                bufferLen = m_Cell3D * clsCnt;
            else if (kc > 1)
                bufferLen = lc * kc * clsCnt;
            else
                bufferLen = lc * clsCnt;

            bool isOpen = m_IsOpened;
            if (!isOpen)
                Open(false);

            // Without paramRead nothing is read. Only the end position is computed, which lets a
            // caller skip over this parameter.
            if (paramRead)
            {
                m_Stream.Position = position;
                byte[] buffer = m_Reader.ReadBytes(bufferLen * 4); //Read the bytes up to each kc
                ArrayResize.Resize3D(ref result, clsCnt, lc, kc);

                // Layer-major: each class is stored for all cells in turn. A skipped cell still
                // moves shft past its kc-KL+1 values, so the next cell stays aligned.
                if (lyrMajor)
                {
                    shft = 0;
                    for (int c = 0; c < clsCnt; c++)
                    {
                        for (int l = 0; l < lc; l++)
                        {
                            isCellRead = cellIdx == null || cellIdx[l];
                            if (isCellRead)
                            {
                                kk1 = m_model.Grid.Cells[l].KL - 1;
                                shft1 = kc - kk1;
                                for (int k = 0; k < shft1; k++)
                                {
                                    result[c][l][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                    shft += 4; //every 4 bytes is a result
                                }
                            }
                            else
                                shft += 4 * (kc - m_model.Grid.Cells[l].KL + 1);
                        }
                    }
                }
                else
                {
                    // Otherwise the classes are interleaved inside each layer of a cell. A skipped
                    // cell moves shft by its layers times clsCnt.
                    for (int l = 0; l < lc; l++)
                    {
                        isCellRead = cellIdx == null || cellIdx[l];
                        if (isCellRead)
                        {
                            kk1 = m_model.Grid.Cells[l].KL - 1;
                            shft1 = kc - kk1;
                            for (int k = 0; k < shft1; k++)
                            {
                                for (int c = 0; c < clsCnt; c++)
                                {
                                    result[c][l][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                    shft += 4; //every 4 bytes is a result
                                }
                            }
                        }
                        else
                        {
                            shft += 4 * (kc - m_model.Grid.Cells[l].KL + 1) * clsCnt;
                        }
                    }
                }
            }

            if (!isOpen)
                Close();

            // bufferLen counts floats, so the next position is 4*bufferLen bytes later.
            return position + bufferLen * 4;
        }

        /// <summary>
        /// Reads a field of field of data for a specific cell from
        /// the data file. This method will work for version 13.0.0 and higher
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="position"></param>
        /// <param name="kc"></param>
        /// <param name="lc"></param>
        /// <param name="result"></param>
        /// <param name="cellIdx"></param>
        /// <param name="paramRead"></param>
        /// <param name="lyrMajor"></param>
        public void ReadCellWQ_130(Parameters parId, long position, int kc, int lc, ref float[][][] result, int[] cellIdx = null,
            bool paramRead = false, bool lyrMajor = false)
        {
            // Reads the requested cells of one snapshot of a 13000-format file by seeking to each
            // cell's values directly, not by loading the whole block.
            int kk1 = 0, shft = 0, shft1 = 0;
            // The compact layout is only used when every layer is requested (kc equals m_KC).
            // Otherwise each cell is taken as holding kc values.
            bool isSGZ = ComputedSGZ && IsSGZ(false) && kc == m_KC; //only for v8.4 or higher
            int nwq = nWQSaved;
            // Sizes the BENTHIC_DEN result by the number of non-mobile classes.
            var nm = m_model.WQModule.SubModules.Phyto.CountMobility(0);

            bool isOpen = m_IsOpened;
            if (!isOpen)
                Open(false);

            if (paramRead)
            {
                // For all variables, each saved slot is read for each requested cell and put in
                // the row of its variable index. The second dimension is the requested-cell
                // position, not the cell number.
                if (parId == Parameters.WQ_DEN) //if the total number of parameters is requested
                {
                    result = ArrayResize.New<float>(19 + m_NALGAE + m_NZOOPL, lc, kc);

                    long pos = position;
                    for (int w = 0; w < nWQSaved; w++)
                    {
                        int NW = iWQSaved[w];
                        for (int c = 0; c < cellIdx.Length; c++)
                        {
                            Cell cell = m_model.Grid.Cells[cellIdx[c]];
                            if (cell == null)
                                continue;

                            kk1 = isSGZ ? cell.KL - 1 : 0;
                            shft1 = kc - kk1;

                            // Slot w starts w*m_Cell3D floats after the snapshot start. The cell's
                            // position inside that slot is then added.
                            if (isSGZ)
                                position = pos + w * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                            else
                                position = pos + w * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                            m_Stream.Position = position;
                            byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                            shft = 0;
                            for (int k = 0; k < shft1; k++)
                            {
                                // k+kk1 puts values back at their true layer, so layers below the
                                // cell's start stay at zero.
                                result[NW][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                shft += 4; //every 4 bytes is a result
                            }
                        }

                    }
                    if (!isOpen)
                        Close();

                    return;
                }
                else if (parId == Parameters.PHYTO_DEN) //if all algae classes are requested
                {
                    ArrayResize.Resize3D(ref result, m_NALGAE, lc, kc);
                }
                else if (parId == Parameters.EEZOOP1) //if all zooplankton classes are requested
                {
                    ArrayResize.Resize3D(ref result, m_NZOOPL, lc, kc);
                }
                else if (parId == Parameters.BENTHIC_DEN) //if all non-mobile algae classes are requested
                {
                    ArrayResize.Resize3D(ref result, nm, lc, kc);
                }
                else if (parId == Parameters.LCBOT || parId == Parameters.RSBOT || parId == Parameters.HPBOT)
                    result = ArrayResize.New<float>(3, lc, 1);
                else
                    ArrayResize.Resize3D(ref result, 1, lc, kc);

                // offset keeps the snapshot start, because position is overwritten with each
                // cell's address below.
                long offset = position;
                if (parId == Parameters.LCBOT || parId == Parameters.RSBOT || parId == Parameters.HPBOT)
                {
                    // The bottom arrays come after every saved slot. HPBOT, for example, is 6*m_LC
                    // floats past their start.
                    long offset2 = offset + (long)nWQSaved * (long)m_Cell3D * 4L;
                    long offset3 = 0L;
                    if (parId == Parameters.RSBOT)//RSBOT
                        offset3 = 3L * m_LC * 4L;
                    else if (parId == Parameters.HPBOT)//HPBOT
                        offset3 = 6L * m_LC * 4L;
                    for (int i = 0; i < 3; i++)
                    {
                        for (int c = 0; c < cellIdx.Length; c++)
                        {
                            // Each of the three rows has one value per cell. For example, HPBOT
                            // row 1 of cell 7 with m_LC 100 is at offset2 + 2400 + 400 + 28.
                            var pos = offset2 + offset3 + i * m_LC * 4L + cellIdx[c] * 4;
                            m_Stream.Position = pos;
                            result[i][c][0] = m_Reader.ReadSingle();
                        }
                    }
                    if (!isOpen)
                        Close();

                    return;
                }

                // Layer-major means each slot holds one variable for all cells, so each requested
                // cell is read with one seek per class.
                if (lyrMajor)
                {
                    shft = 0;
                    if (parId == Parameters.EEZOOP1) //if all zooplankton classes are requested
                    {
                        for (int ll = 0; ll < m_NZOOPL; ll++)
                        {
                            // Zooplankton class ll is in slot nWQSaved - m_NZOOPL + ll, which is
                            // the last group of slots.
                            int l = nWQSaved - m_NZOOPL + ll;
                            for (int c = 0; c < cellIdx.Length; c++)
                            {
                                Cell cell = m_model.Grid.Cells[cellIdx[c]];
                                if (cell == null)
                                    continue;

                                kk1 = isSGZ ? cell.KL - 1 : 0;
                                shft1 = kc - kk1;
                                if (isSGZ)
                                    position = offset + l * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                                else
                                    position = offset + l * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                                m_Stream.Position = position;
                                byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                                // A zero-length read means the seek went past the end of the file.
                                // Reading ends with the values filled so far.
                                if (buffer.Length == 0) return;
                                shft = 0;

                                for (int k = 0; k < shft1; k++)
                                {
                                    result[ll][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                    shft += 4; //every 4 bytes is a result
                                }
                            }
                        }
                        if (!isOpen)
                            Close();

                        return;
                    }
                    else if (parId == Parameters.PHYTO_DEN) //if all algae classes are requested
                    {
                        for (int ll = 0; ll < m_NALGAE; ll++)
                        {
                            // Algae class ll is in the group of slots just before the zooplankton.
                            int l = nWQSaved - m_NALGAE - m_NZOOPL + ll;
                            for (int c = 0; c < cellIdx.Length; c++)
                            {
                                Cell cell = m_model.Grid.Cells[cellIdx[c]];
                                if (cell == null)
                                    continue;

                                kk1 = isSGZ ? cell.KL - 1 : 0;
                                shft1 = kc - kk1;
                                if (isSGZ)
                                    position = offset + l * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                                else
                                    position = offset + l * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                                m_Stream.Position = position;
                                byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                                if (buffer.Length == 0) return;
                                shft = 0;
                                for (int k = 0; k < shft1; k++)
                                {
                                    result[ll][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                    shft += 4; //every 4 bytes is a result
                                }
                            }
                        }
                        if (!isOpen)
                            Close();

                        return;
                    }
                    else if (parId == Parameters.BENTHIC_DEN) //if all non-mobile algae classes are requested
                    {
                        // tt packs the non-mobile classes into consecutive rows, while ll still
                        // picks each class's slot.
                        int tt = 0;
                        for (int ll = 0; ll < m_NALGAE; ll++)
                        {
                            int l = nWQSaved - m_NALGAE - m_NZOOPL + ll;
                            // Only classes whose model entry has mobility_flag 0 are read.
                            // Phyto.Classes must list the classes in the same order as the file's
                            // algae slots.
                            if (m_model.WQModule.SubModules.Phyto.Classes[ll].mobility_flag == 0)
                            {
                                for (int c = 0; c < cellIdx.Length; c++)
                                {
                                    Cell cell = m_model.Grid.Cells[cellIdx[c]];
                                    if (cell == null)
                                        continue;

                                    kk1 = isSGZ ? cell.KL - 1 : 0;
                                    shft1 = kc - kk1;
                                    if (isSGZ)
                                        position = offset + l * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                                    else
                                        position = offset + l * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                                    m_Stream.Position = position;
                                    byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                                    if (buffer.Length == 0) return;
                                    shft = 0;
                                    for (int k = 0; k < shft1; k++)
                                    {
                                        result[tt][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                        shft += 4; //every 4 bytes is a result
                                    }
                                }
                                tt += 1;
                            }
                        }
                        if (!isOpen)
                            Close();

                        return;
                    }
                    else
                    {
                        // A single variable is found by id. Its slot index w sets where its values
                        // start.
                        for (int w = 0; w < nwq; w++)
                        {
                            if ((int)parId == 1704 + iWQSaved[w])
                            {
                                for (int c = 0; c < cellIdx.Length; c++)
                                {
                                    Cell cell = m_model.Grid.Cells[cellIdx[c]];
                                    if (cell == null)
                                        continue;

                                    kk1 = isSGZ ? cell.KL - 1 : 0;
                                    shft1 = kc - kk1;
                                    if (isSGZ)
                                        position = offset + w * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                                    else
                                        position = offset + w * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                                    m_Stream.Position = position;
                                    byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                                    if (buffer.Length == 0) return;
                                    shft = 0;
                                    for (int k = 0; k < shft1; k++)
                                    {
                                        result[0][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                        shft += 4; //every 4 bytes is a result
                                    }
                                }
                                if (!isOpen)
                                    Close();

                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Interleaved layout: each cell block holds nwq values per layer, and the
                    // requested variable is picked by its slot position inside each layer.
                    for (int c = 0; c < cellIdx.Length; c++)
                    {
                        Cell cell = m_model.Grid.Cells[cellIdx[c]];
                        if (cell == null)
                            continue;

                        kk1 = isSGZ ? cell.KL - 1 : 0;
                        shft1 = kc - kk1;
                        if (isSGZ)
                            position = offset + GetCellPositionSGZ(cellIdx[c]) * nwq;
                        else
                            position = offset + cellIdx[c] * shft1 * nwq * 4;


                        m_Stream.Position = position;
                        byte[] buffer = m_Reader.ReadBytes(shft1 * nwq * 4); //Read the bytes up to each kc

                        if (buffer.Length == 0) return;
                        shft = 0;
                        for (int k = 0; k < shft1; k++)
                        {
                            for (int w = 0; w < nwq; w++)
                            {
                                if ((int)parId == 1704 + iWQSaved[w])
                                {
                                    // Slot w is at byte w*4 inside the layer group that starts at
                                    // shft.
                                    result[0][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft + w * 4);
                                    break;
                                }
                            }

                            // Moves to the next layer, nwq floats further on.
                            shft += 4 * nwq; //every 4 bytes is a result
                        }
                    }
                }
            }

            if (!isOpen)
                Close();

            return;
        }
        /// <summary>
        /// Per-cell reader for the 10300 to 12.x layout. It works like ReadCellWQ_130 without the
        /// bottom arrays, so bottom-parameter ids go to the single-variable search.
        /// </summary>
        public void ReadCellWQ_103(Parameters parId, long position, int kc, int lc, ref float[][][] result, int[] cellIdx = null,
         bool paramRead = false, bool lyrMajor = false)
        {
            int kk1 = 0, shft = 0, shft1 = 0;
            // The compact per-cell layout applies only when all m_KC layers are requested.
            bool isSGZ = ComputedSGZ && IsSGZ(false) && kc == m_KC; //only for v8.4 or higher
            int nwq = nWQSaved;
            var nm = m_model.WQModule.SubModules.Phyto.CountMobility(0);

            bool isOpen = m_IsOpened;
            if (!isOpen)
                Open(false);

            if (paramRead)
            {
                if (parId == Parameters.WQ_DEN) //if the total number of parameters is requested
                {
                    // Rows are indexed by variable index: the 19 basic variables, then the algae,
                    // then the zooplankton.
                    result = ArrayResize.New<float>(19 + m_NALGAE + m_NZOOPL, lc, kc);

                    long pos = position;
                    for (int w = 0; w < nWQSaved; w++)
                    {
                        int NW = iWQSaved[w];
                        for (int c = 0; c < cellIdx.Length; c++)
                        {
                            Cell cell = m_model.Grid.Cells[cellIdx[c]];
                            if (cell == null)
                                continue;

                            kk1 = isSGZ ? cell.KL - 1 : 0;
                            shft1 = kc - kk1;

                            if (isSGZ)
                                position = pos + w * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                            else
                                position = pos + w * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                            m_Stream.Position = position;
                            byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                            // Ends early when the seek goes past the end of the file.
                            if (buffer == null || buffer.Length == 0) return;
                            shft = 0;
                            for (int k = 0; k < shft1; k++)
                            {
                                // Guards against a short final read, so a partial cell fills only
                                // the values that were present.
                                if (shft < buffer.Length)
                                    result[NW][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                shft += 4; //every 4 bytes is a result
                            }
                        }

                    }
                    if (!isOpen)
                        Close();

                    return;
                }
                else if (parId == Parameters.PHYTO_DEN) //if all algae classes are requested
                {
                    // The existing array is resized to one row per algae class.
                    ArrayResize.Resize3D(ref result, m_NALGAE, lc, kc);
                }
                else if (parId == Parameters.EEZOOP1) //if all zooplankton classes are requested
                {
                    ArrayResize.Resize3D(ref result, m_NZOOPL, lc, kc);
                }
                else if (parId == Parameters.BENTHIC_DEN) //if all non-mobile algae classes are requested
                {
                    ArrayResize.Resize3D(ref result, nm, lc, kc);
                }
                else
                    ArrayResize.Resize3D(ref result, 1, lc, kc);

                // The snapshot start is kept, because position is overwritten with each cell's
                // address.
                long offset = position;

                if (lyrMajor)
                {
                    shft = 0;
                    if (parId == Parameters.EEZOOP1) //if all zooplankton classes are requested
                    {
                        for (int ll = 0; ll < m_NZOOPL; ll++)
                        {
                            // Zooplankton classes take the final m_NZOOPL slots.
                            int l = nWQSaved - m_NZOOPL + ll;
                            for (int c = 0; c < cellIdx.Length; c++)
                            {
                                Cell cell = m_model.Grid.Cells[cellIdx[c]];
                                if (cell == null)
                                    continue;

                                kk1 = isSGZ ? cell.KL - 1 : 0;
                                shft1 = kc - kk1;
                                if (isSGZ)
                                    position = offset + l * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                                else
                                    position = offset + l * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                                m_Stream.Position = position;
                                byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                                if (buffer.Length == 0) return;
                                shft = 0;

                                for (int k = 0; k < shft1; k++)
                                {
                                    result[ll][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                    shft += 4; //every 4 bytes is a result
                                }
                            }
                        }
                        if (!isOpen)
                            Close();

                        return;
                    }
                    else if (parId == Parameters.PHYTO_DEN) //if all algae classes are requested
                    {
                        for (int ll = 0; ll < m_NALGAE; ll++)
                        {
                            // Algae classes take the m_NALGAE slots just before the zooplankton.
                            int l = nWQSaved - m_NALGAE - m_NZOOPL + ll;
                            for (int c = 0; c < cellIdx.Length; c++)
                            {
                                Cell cell = m_model.Grid.Cells[cellIdx[c]];
                                if (cell == null)
                                    continue;

                                kk1 = isSGZ ? cell.KL - 1 : 0;
                                shft1 = kc - kk1;
                                if (isSGZ)
                                    position = offset + l * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                                else
                                    position = offset + l * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                                m_Stream.Position = position;
                                byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                                if (buffer.Length == 0) return;
                                shft = 0;
                                for (int k = 0; k < shft1; k++)
                                {
                                    result[ll][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                    shft += 4; //every 4 bytes is a result
                                }
                            }
                        }
                        if (!isOpen)
                            Close();

                        return;
                    }
                    else if (parId == Parameters.BENTHIC_DEN) //if all non-mobile algae classes are requested
                    {
                        // Non-mobile classes are packed into rows from 0, in model class order.
                        int tt = 0;
                        for (int ll = 0; ll < m_NALGAE; ll++)
                        {
                            int l = nWQSaved - m_NALGAE - m_NZOOPL + ll;
                            if (m_model.WQModule.SubModules.Phyto.Classes[ll].mobility_flag == 0)
                            {
                                for (int c = 0; c < cellIdx.Length; c++)
                                {
                                    Cell cell = m_model.Grid.Cells[cellIdx[c]];
                                    if (cell == null)
                                        continue;

                                    kk1 = isSGZ ? cell.KL - 1 : 0;
                                    shft1 = kc - kk1;
                                    if (isSGZ)
                                        position = offset + l * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                                    else
                                        position = offset + l * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                                    m_Stream.Position = position;
                                    byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                                    if (buffer.Length == 0) return;
                                    shft = 0;
                                    for (int k = 0; k < shft1; k++)
                                    {
                                        result[tt][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                        shft += 4; //every 4 bytes is a result
                                    }
                                }
                                tt += 1;
                            }
                        }
                        if (!isOpen)
                            Close();

                        return;
                    }
                    else
                    {
                        for (int w = 0; w < nwq; w++)
                        {
                            // Looks for the slot whose variable index plus 1704 equals the
                            // requested id.
                            if ((int)parId == 1704 + iWQSaved[w])
                            {
                                for (int c = 0; c < cellIdx.Length; c++)
                                {
                                    Cell cell = m_model.Grid.Cells[cellIdx[c]];
                                    if (cell == null)
                                        continue;

                                    kk1 = isSGZ ? cell.KL - 1 : 0;
                                    shft1 = kc - kk1;
                                    if (isSGZ)
                                        position = offset + w * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                                    else
                                        position = offset + w * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                                    m_Stream.Position = position;
                                    byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                                    if (buffer.Length == 0) return;
                                    shft = 0;
                                    for (int k = 0; k < shft1; k++)
                                    {
                                        result[0][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                        shft += 4; //every 4 bytes is a result
                                    }
                                }
                                if (!isOpen)
                                    Close();

                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Interleaved per-cell reading: the whole cell block is read at once, then the
                    // requested slot is picked out of every layer.
                    for (int c = 0; c < cellIdx.Length; c++)
                    {
                        Cell cell = m_model.Grid.Cells[cellIdx[c]];
                        if (cell == null)
                            continue;

                        kk1 = isSGZ ? cell.KL - 1 : 0;
                        shft1 = kc - kk1;
                        if (isSGZ)
                            position = offset + GetCellPositionSGZ(cellIdx[c]) * nwq;
                        else
                            position = offset + cellIdx[c] * shft1 * nwq * 4;


                        m_Stream.Position = position;
                        byte[] buffer = m_Reader.ReadBytes(shft1 * nwq * 4); //Read the bytes up to each kc

                        if (buffer.Length == 0) return;
                        shft = 0;
                        for (int k = 0; k < shft1; k++)
                        {
                            for (int w = 0; w < nwq; w++)
                            {
                                if ((int)parId == 1704 + iWQSaved[w])
                                {
                                    result[0][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft + w * 4);
                                    break;
                                }
                            }

                            shft += 4 * nwq; //every 4 bytes is a result
                        }
                    }
                }
            }

            if (!isOpen)
                Close();

            return;
        }

        /// <summary>
        ///  Reads a field of data for a specific cell from 
        ///  the data file. This method will work for version 8.4.0 and higher
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="position"></param>
        /// <param name="kc"></param>
        /// <param name="lc"></param>
        /// <param name="result"></param>
        /// <param name="cellIdx"></param>
        /// <param name="paramRead"></param>
        /// <param name="lyrMajor"></param>
        public void ReadCellWQ_084(Parameters parId, long position, int kc, int lc, ref float[][][] result, int[] cellIdx = null,
            bool paramRead = false, bool lyrMajor = false)
        {
            // Per-cell reader for 8400 to 10.x files. There are no algae or zooplankton counts in
            // this format, so biota are found by a remapped index of 19 or more.
            int kk1 = 0, shft = 0, shft1 = 0, shft2 = 0;
            // The compact per-cell layout is used only when reading all m_KC layers with
            // ComputedSGZ on.
            bool isSGZ = ComputedSGZ && IsSGZ(false) && kc == m_KC; //only for v8.4 or higher
            int nwq = nWQSaved;

            bool isOpen = m_IsOpened;
            if (!isOpen)
                Open(false);

            if (paramRead)
            {
                if (parId == Parameters.WQ_DEN) //if the total number of parameters is requested
                {
                    // WQ_DEN rows go up to the largest remapped index, so m_NWQVAR+2 rows are
                    // allocated with m_KC layers each.
                    result = ArrayResize.New<float>(m_NWQVAR + 2, lc, m_KC);

                    long pos = position;
                    for (int w = 0; w < nWQSaved; w++)
                    {
                        // NW is the remapped variable index. For example, slot 0 holding the first
                        // biota class writes row 19.
                        int NW = iWQSaved[w];
                        for (int c = 0; c < cellIdx.Length; c++)
                        {
                            Cell cell = m_model.Grid.Cells[cellIdx[c]];
                            if (cell == null)
                                continue;

                            kk1 = isSGZ ? cell.KL - 1 : 0;
                            shft1 = kc - kk1;

                            if (isSGZ)
                                position = pos + w * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                            else
                                position = pos + w * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                            m_Stream.Position = position;
                            byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc
                            shft = 0;
                            for (int k = 0; k < shft1; k++)
                            {
                                result[NW][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                shft += 4; //every 4 bytes is a result
                            }
                        }

                    }
                    if (!isOpen)
                        Close();

                    return;
                }
                else if (parId == Parameters.PHYTO_DEN) //if all algae classes are requested
                {
                    // The biota result is sized from the model's class count and the full grid,
                    // not from lc. Each requested cell is written at its position in cellIdx.
                    result = ArrayResize.New<float>(m_model.WQModule.SubModules.Phyto.Classes.Count, m_LC, m_KC);
                }
                else
                    ArrayResize.Resize3D(ref result, 1, lc, kc);

                // The snapshot start is kept so that each slot's address can be computed from it.
                long offset = position;

                if (lyrMajor)
                {
                    shft = 0;
                    // In layer-major order the first slot that matches is read for every requested
                    // cell, and the method then returns.
                    for (int w = 0; w < nWQSaved; w++)
                    {
                        if ((parId == Parameters.PHYTO_DEN && iWQSaved[w] >= 19) || (int)parId == 1704 + iWQSaved[w])
                        {
                            // A biota slot goes to row index-19. For example, index 20 fills row
                            // 1. A single variable goes to row 0.
                            if (parId == Parameters.PHYTO_DEN && iWQSaved[w] >= 19)
                                shft2 = iWQSaved[w] - 19;
                            else
                                shft2 = 0;

                            for (int c = 0; c < cellIdx.Length; c++)
                            {
                                Cell cell = m_model.Grid.Cells[cellIdx[c]];
                                if (cell == null)
                                    continue;

                                kk1 = isSGZ ? cell.KL - 1 : 0;
                                shft1 = kc - kk1;
                                if (isSGZ)
                                    position = offset + w * m_Cell3D * 4 + GetCellPositionSGZ(cellIdx[c]);
                                else
                                    position = offset + w * m_Cell3D * 4 + cellIdx[c] * shft1 * 4;

                                m_Stream.Position = position;
                                byte[] buffer = m_Reader.ReadBytes(shft1 * 4); //Read the bytes up to each kc

                                if (buffer.Length == 0) return;
                                shft = 0;
                                for (int k = 0; k < shft1; k++)
                                {
                                    result[shft2][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft);
                                    shft += 4; //every 4 bytes is a result
                                }

                            }
                            if (!isOpen)
                                Close();

                            return;
                        }
                    }
                }
                else
                {
                    // Interleaved layout: one read fetches every slot for every stored layer of
                    // the cell.
                    for (int c = 0; c < cellIdx.Length; c++)
                    {
                        Cell cell = m_model.Grid.Cells[cellIdx[c]];
                        if (cell == null)
                            continue;

                        kk1 = isSGZ ? cell.KL - 1 : 0;
                        shft1 = kc - kk1;
                        if (isSGZ)
                            position = offset + GetCellPositionSGZ(cellIdx[c]) * nwq;
                        else
                            position = offset + cellIdx[c] * shft1 * nwq * 4;


                        m_Stream.Position = position;
                        byte[] buffer = m_Reader.ReadBytes(shft1 * nwq * 4); //Read the bytes up to each kc

                        if (buffer.Length == 0) return;
                        shft = 0;
                        for (int k = 0; k < shft1; k++)
                        {
                            for (int w = 0; w < nwq; w++)
                            {
                                // The inner loop stores the first slot that matches the request
                                // for each layer and then moves to the next layer.
                                if (parId == Parameters.PHYTO_DEN && iWQSaved[w] >= 19)
                                    shft2 = iWQSaved[w] - 19;
                                else
                                    shft2 = 0;

                                if (parId == Parameters.PHYTO_DEN || (int)parId == 1704 + iWQSaved[w])
                                {
                                    result[shft2][c][k + kk1] = System.BitConverter.ToSingle(buffer, shft + w * 4);
                                    break;
                                }
                            }

                            // Moves to the next layer's group of nwq values.
                            shft += 4 * nwq; //every 4 bytes is a result
                        }
                    }
                }
            }

            if (!isOpen)
                Close();

            return;
        }
        #endregion
    }
}
