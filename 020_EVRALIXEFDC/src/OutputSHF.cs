/*
 * Reads a binary file of per-farm results, made of a header, a per-cell farm flag table and a
 * sequence of fixed-size time blocks. Opening with scanning enabled runs ScanData10000, which
 * reads the header, builds a two-way map between grid cells and packed farm cells, and registers
 * each parameter with its position inside a block. ReadData and ReadCellData both go through
 * ReadData10000, which seeks to one parameter in one time block and spreads the packed values into
 * a classes-by-cells-by-layers array. Reads rely on the counts and maps that scanning sets, so a
 * scan must come first.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    public class OutputSHF : Output
    {
        /// <summary>
        /// Used as the class count of every parameter, and as the outer dimension that ReadCellData
        /// copies.
        /// </summary>
        protected int m_NSF;
        /// <summary>
        /// Number of farm cells; sizes m_FARMIDX and is the per-class cell count of the
        /// two-dimensional parameters.
        /// </summary>
        protected int m_NSFCELLS;
        protected int m_NSFHARV;
        /// <summary>
        /// Holds one flag per grid cell as read from the file; after scanning it holds that cell's
        /// packed farm index, or -1 for a cell without a farm.
        /// </summary>
        protected int[] m_FARMCELL;
        /// <summary>
        /// Inverse of m_FARMCELL, mapping a packed farm index back to its grid cell index.
        /// </summary>
        protected int[] m_FARMIDX;


        public OutputSHF(Model model, string fileName = "") : base(model, fileName)
        {
            m_verMax = 10000;

            m_model = model;
            // The header is ten ints plus one flag int per cell, so LC = 100 gives (10 + 100) * 4
            // = 440 bytes.
            m_HeaderSize = (10 + model.Grid.LC) * 4;
            // Skips the 8-byte double time value at the start of each time block.
            m_FieldOffset = 8 * 1;
            m_TimeOffset = 0;

            if (string.IsNullOrEmpty(fileName))
            {
                m_FileName = Path.Combine(model.WorkPath, @"#output\EE_SHF.OUT");
            }

            ComputedSGZ = true;
        }

        // open output file
        public override void Open(string fileName, bool isScan = false)
        {
            // A missing file returns quietly, leaving the object unopened and unscanned.
            if (!File.Exists(fileName))
            {
                return;
            }

            base.Open(fileName, false);
            // Scanning runs at most once, and only when the caller asks for it.
            if (!m_IsOpened || !isScan || m_IsScanned) { return; }

            m_items.Clear();

            // scan data
            if (m_ver >= 10000)
            { m_IsScanned = ScanData10000(); }

            m_FileName = fileName;
        }

        public bool ScanData10000()
        {
            // Header values are read in file order, so these reads must stay in this sequence.
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();

            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            m_NSF = m_Reader.ReadInt32();
            m_NSFCELLS = m_Reader.ReadInt32();
            m_NSFHARV = m_Reader.ReadInt32();

            m_FARMCELL = new int[m_LC];
            int dims, size;
            int cell3DOffset = 0;

            size = m_LC * 4;
            byte[] buffer = m_Reader.ReadBytes(size);
            Buffer.BlockCopy(buffer, 0, m_FARMCELL, 0, size);

            m_FARMIDX = new int[m_NSFCELLS];
            int layer, vertCells;
            int idx = 0;
            int i = 0;

            // Packs the farm cells in grid order; for example, flags 0, 3, 0, 1 become -1, 0, -1,
            // 1, and m_FARMIDX becomes 1, 3.
            for (i = 0; i < m_LC; i++)
            {
                if (m_FARMCELL[i] > 0)
                {
                    m_FARMCELL[i] = idx;
                    m_FARMIDX[idx] = i;
                    idx++;

                    var cell = m_model.Grid.Cells[i];
                    layer = cell.KL - 1;
                    // Counts the layers from the cell's bottom layer up to the top; with m_KC = 5
                    // and KL = 3 that is 5 - 2 = 3 values.
                    vertCells = m_KC - layer;
                    cell3DOffset += vertCells;
                }
                else
                {
                    m_FARMCELL[i] = -1;
                }
            }

            m_TimeIsDouble = true;
            // Replaces the header size read from the file with one computed from the cell count.
            m_HeaderSize = (10 + m_LC) * 4;
            m_FieldOffset = 8 * 1;
            m_TimeOffset = 0;
            m_Cell3D = cell3DOffset;

            //--------------------------------------------------
            dims = m_NSF * cell3DOffset;

            // Each AddParam returns the running offset that the next call starts from, so
            // parameters are laid out in call order inside a block. The first eleven are sized per
            // class per farm-cell layer, and the rest per class per farm cell.
            int offset = 0;
            offset = AddParam(Parameters.SHF_CCMASS, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_CDMASS, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_MRPTOT, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_MRPINTR, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_MRPMIN, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_MZ, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_SCMASAD, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_SCMASDP, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_SCMASGF, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_SCMASSW, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_DISOX, m_NSF, m_KC, 1, 0, typeof(float), dims, offset);

            dims = m_NSF * m_NSFCELLS;
            offset = AddParam(Parameters.SHF_EFIELD, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_TEMLOW, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_TEMHIGH, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_FKEYJOB, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_FSALLOW, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_FSHIGH, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_FSINIT, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_REEDMES, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_REEFMES, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_FKASS, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_FKEYFH, m_NSF, 1, 1, 0, typeof(float), dims, offset);
            offset = AddParam(Parameters.SHF_FWEIGHT, m_NSF, 1, 1, 0, typeof(float), dims, offset);

            // The final offset marks the end of all parameter data in one block.
            m_FieldSize = offset;
            return true;
        }

        // read data
        private float[][][] ReadData10000(Parameters parId, int timeIdx)
        {
            // An unregistered parameter, for example before any scan, gives null.
            if (!m_items.ContainsKey(parId)) { return null; }
            OutputItem param = m_items[parId];

            int dims1 = m_LC;
            int dims2 = param.Layers;
            int dims3 = param.Classes;

            int size = dims3 * dims1 * dims2;

            bool isOpen = IsOpened;
            // If the file was closed, it is opened just for this read and closed again once the
            // bytes are in.
            if (!isOpen) { Open(false); }

            // seek position
            long pos = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            // For example, with header 440, block size 1000 and time index 2, the read starts at
            // 440 + 2000 + 8 plus the parameter offset.
            m_Stream.Position = pos + param.Offset;

            // read block
            byte[] buffer = m_Reader.ReadBytes(size * sizeof(float));
            if (!isOpen) { Close(); }

            // An empty buffer, as when reading past the end of the file, gives null.
            if (buffer.Length == 0) { return null; }

            // Cells without a farm, and layers below a cell's bottom layer, keep NaN.
            float[][][] data = ArrayResize.Assign(dims3, dims1, dims2, float.NaN);
            int k1;
            int li = 0;
            int lj = 0;
            for (li = 0; li < dims3; li++)
            {
                for (int i = 0; i < m_NSFCELLS; i++)
                {
                    int j = m_FARMIDX[i];
                    var cell = m_model.Grid.Cells[j];
                    // Clamping lets single-layer parameters take one value per cell. With dims2 =
                    // 1, k1 is 0, while with dims2 = 5 and KL = 3, layers 2 to 4 are filled.
                    k1 = Math.Min(cell.KL - 1, dims2 - 1);

                    for (int k = k1; k < dims2; k++)
                    {
                        // Values are consumed strictly in class, packed cell, then layer order, so
                        // this loop order has to match the file.
                        data[li][j][k] = BitConverter.ToSingle(buffer, lj);
                        lj += 4;
                    }
                }
            }
            return data;
        }

        // read all cells for parameter and specified timeesteps
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] data = null;
            if (timeIdx >= SnapShots) { return null; }
            // A null cell list means all cells; an empty list returns null.
            int len = cellIdx == null ? m_LC : cellIdx.Length;
            if (len == 0) { return null; }

            // read cell data for specific cells
            if (cellIdx != null)
            { return ReadCellData(parId, timeIdx, cellIdx); }

            // read binary data
            data = ReadData10000(parId, timeIdx);

            return data;
        }

        // read specific cells for parameter and specified timesteps
        public override float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] data;

            // read 3D data
            data = ReadData10000(parId, timeIdx);
            if (data == null) { return null; }

            //----------------------------------
            // determine number of cells
            int n3d;
            if (cellIdx != null) { n3d = cellIdx.Length; }
            else { n3d = m_LC; }

            // The layer count is taken from the first class and first cell.
            int dims2 = data[0][0].Length;

            // allocate data array
            float[][][] refs;
            // The outer loop runs over m_NSF, assuming the parameter's class count equals it.
            refs = ArrayResize.New<float>(m_NSF, n3d, dims2);

            // organize data sets
            for (int s = 0; s < m_NSF; s++)
            {
                for (int i = 0; i < n3d; i++)
                {
                    int k;

                    if (cellIdx != null)
                        k = cellIdx[i];
                    else
                        k = i;

                    // Rows are assigned by reference, so the result shares rows with the full
                    // array. A negative index leaves the freshly allocated row in place.
                    if (k >= 0)
                        refs[s][i] = data[s][k];
                }
            }
            return refs;
        }
    }
}
