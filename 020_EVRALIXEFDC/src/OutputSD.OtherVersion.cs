/*
 * Reads the model's sediment-diagenesis binary output, which is a header followed by one
 * fixed-size block per saved time, and returns one parameter at a time as arrays. Open lets the
 * base class open the file. When a scan is asked for and none has run yet, it picks one of four
 * layout scanners by m_ver. Each scanner that succeeds reads the header, registers the 27
 * parameters through AddParam in file order, and sets the shared sizes that the readers seek with.
 * ReadData sends version 8400 requests to the per-parameter readers and older ones to ReadData083
 * or ReadData083_Cell. GetTimesMatch fills the snapshot times from a finer time series.
 */
using System;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Output reader for the sediment file; the header, block, field and cell sizes it keeps in
    /// base-class fields are what every read offset is built from.
    /// </summary>
    public class OutputSD : Output
    {
        /// <summary>
        /// An empty fileName makes the reader default to a fixed file under the model's work path;
        /// a given name is left to the base constructor.
        /// </summary>
        public OutputSD(Model model, string fileName = "") : base(model, fileName)
        {
            // 8400 is the newest layout this reader handles, and it matches the highest branch in
            // Open.
            m_verMax = 8400;
            m_model = model;
            // Until a scan runs, the defaults assume no time offset and a 4-byte prefix before
            // each field.
            m_TimeOffset = 0;
            m_FieldOffset = 4;

            if (string.IsNullOrEmpty(fileName))
            {
                m_FileName = System.IO.Path.Combine(model.WorkPath, @"#output\EE_SD.OUT");
            }
        }

        /// <summary>
        /// A missing file returns quietly and leaves the reader unopened, so callers must check the
        /// opened state and not rely on an exception.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            if (!System.IO.File.Exists(fileName)) return;

            // isScan is not passed on to the base; it is handled here with the sediment-specific
            // scanners.
            base.Open(fileName, false);
            if (!m_IsOpened) { return; }
            if (!isScan) return;

            // A finished scan is never redone, so the items and sizes from the first scan stay in
            // force for later Open calls.
            if (m_IsScanned) return;

            // The item table is emptied before rescanning because AddParam adds to it and
            // duplicate parameter keys would clash.
            m_items.Clear();

            // Version dispatch: 8400 and above uses the self-describing header; 8300 to 8399 uses
            // ScanData8300 only when m_IGRIDV is positive and otherwise ScanData101; 101 to 8299
            // uses ScanData101; 100 and below uses ScanData100.
            if (m_ver >= 8400)
            {
                m_IsScanned = ScanData8400();
            }
            else if (m_ver >= 8300)
            {
                m_IsScanned = (m_IGRIDV > 0) ? ScanData8300() : ScanData101();
            }
            else if (m_ver > 100)
            {
                m_IsScanned = ScanData101();
            }
            else
            {
                m_IsScanned = ScanData100();
            }
            // The stored file name is updated only on this scanning path, not when Open returns
            // early.
            m_FileName = fileName;
        }

        /// <summary>
        /// Reads the 8400 header, whose seven 32-bit integers come in this order: header size,
        /// block size, IC, JC, KC, KB and LC. It then registers the parameters in stored order and
        /// takes the block size from the file instead of computing it.
        /// </summary>
        public bool ScanData8400()
        {
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            // In this layout each time block begins with an 8-byte double time, so the field data
            // starts 8 bytes into the block.
            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;

            // Each size argument covers a whole parameter across all LC cells (3*LC or LC), so the
            // items describe a layout stored parameter by parameter. The running offset ends at
            // 39*LC: six 3-component pools give 18*LC and 21 single values give 21*LC.
            int offset = 0;
            offset = AddParam(Parameters.SD_SMPON, 3, 1, 1, 0, typeof(float), 3 * m_LC, offset);
            offset = AddParam(Parameters.SD_SMPOP, 3, 1, 1, 0, typeof(float), 3 * m_LC, offset);
            offset = AddParam(Parameters.SD_SMPOC, 3, 1, 1, 0, typeof(float), 3 * m_LC, offset);
            offset = AddParam(Parameters.SD_SMDFN, 3, 1, 1, 0, typeof(float), 3 * m_LC, offset);
            offset = AddParam(Parameters.SD_SMDFP, 3, 1, 1, 0, typeof(float), 3 * m_LC, offset);
            offset = AddParam(Parameters.SD_SMDFC, 3, 1, 1, 0, typeof(float), 3 * m_LC, offset);
            offset = AddParam(Parameters.SD_SM1NH4, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SM2NH4, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SM1NO3, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SM2NO3, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SM1PO4, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SM2PO4, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SM1H2S, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SM2H2S, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SM1SI, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SM2SI, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SMPSI, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SMBST, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SMT, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SMCSOD, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_SMNSOD, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_WQBFNH4, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_WQBFNO3, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_WQBFO2, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_WQBFCOD, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_WQBFPO4D, 1, 1, 1, 0, typeof(float), m_LC, offset);
            offset = AddParam(Parameters.SD_WQBFSAD, 1, 1, 1, 0, typeof(float), m_LC, offset);

            // The field size is whatever the header's block size leaves after the time prefix. For
            // example, a block size of 3908 with an 8-byte prefix gives a field of 3900.
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Layout for versions 101 to 8399 without the IGRIDV flag. Values are stored cell by cell,
        /// so each item gets a per-cell offset and the final offset is the per-cell record size.
        /// </summary>
        private bool ScanData101()
        {
            //Header Start
            long version = m_Reader.ReadInt32();
            // The first integer read is the version; KC follows and is checked against the loaded
            // model.
            m_KC = m_Reader.ReadInt32();

            // A layer count that differs from the model grid closes the file and returns false, so
            // m_IsScanned stays false and no items or sizes are set. With no model loaded, the
            // check is skipped.
            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                System.Console.WriteLine("Warning: Invalid RPEM file: KC does not match!");
                Close();
                return false;
            }

            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            int offset = 0;
            // The offsets run 0, 3, 6 through 18 for the six 3-component pools, then go up by 1
            // for each of the 21 single values, ending at 39.
            offset = AddParam(Parameters.SD_SMPON, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMPOP, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMPOC, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMDFN, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMDFP, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMDFC, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SM1NH4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2NH4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1NO3, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2NO3, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1PO4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2PO4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1H2S, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2H2S, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1SI, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2SI, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMPSI, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMBST, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMT, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMCSOD, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMNSOD, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFNH4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFNO3, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFO2, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFCOD, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFPO4D, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFSAD, 1, 1, 1, 0, typeof(float), 1, offset);

            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            // From version 7300 the time stamp is a double, which widens the prefix in each block
            // from 4 to 8 bytes.
            if (m_ver >= 7300)
            {
                m_FieldOffset = 8;
                m_TimeIsDouble = true;
            }

            // The field is one cell record times LC. For example, with LC = 100 the field is 3900,
            // and the block is 3904 or 3908 depending on the time width.
            m_FieldSize = offset * m_LC;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            // The header is taken as five 4-byte integers.
            m_HeaderSize = 4 * 5; //20
            // m_CellSize is the stride ReadData083_Cell uses to jump straight to one cell's
            // record.
            m_CellSize = offset;

            return true;
        }

        /// <summary>
        /// Chosen for versions 8300 to 8399 when m_IGRIDV is positive. It reads the same header
        /// fields and sets up the same cell-by-cell layout and sizes as ScanData101.
        /// </summary>
        private bool ScanData8300()
        {
            //Header Start
            long version = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();

            // A layer-count mismatch with the model grid closes the file and fails the scan, as in
            // ScanData101.
            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                System.Console.WriteLine("Warning: Invalid RPEM file: KC does not match!");
                Close();
                return false;
            }

            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            int offset = 0;

            offset = AddParam(Parameters.SD_SMPON, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMPOP, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMPOC, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMDFN, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMDFP, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMDFC, 3, 1, 1, 0, typeof(float), 3, offset);

            offset = AddParam(Parameters.SD_SM1NH4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2NH4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1NO3, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2NO3, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1PO4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2PO4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1H2S, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2H2S, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1SI, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2SI, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMPSI, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMBST, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMT, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMCSOD, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMNSOD, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFNH4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFNO3, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFO2, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFCOD, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFPO4D, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFSAD, 1, 1, 1, 0, typeof(float), 1, offset);


            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            // In this version range the 7300 test always holds, so this layout always ends up with
            // double times and an 8-byte prefix.
            if (m_ver >= 7300)
            {
                m_FieldOffset = 8;
                m_TimeIsDouble = true;
            }

            m_HeaderSize = 4 * 5;//20
            m_CellSize = offset;
            m_FieldSize = offset * m_LC;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Oldest layout: the header holds only KC, which is read into a local and not checked. The
        /// cell count must therefore come from the model, so m_model must not be null here.
        /// </summary>
        private bool ScanData100()
        {
            //Header Start
            int KC = m_Reader.ReadInt32();

            int offset = 0;
            offset = AddParam(Parameters.SD_SMPON, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMPOP, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMPOC, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMDFN, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMDFP, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SMDFC, 3, 1, 1, 0, typeof(float), 3, offset);
            offset = AddParam(Parameters.SD_SM1NH4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2NH4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1NO3, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2NO3, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1PO4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2PO4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1H2S, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2H2S, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM1SI, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SM2SI, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMPSI, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMBST, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMT, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMCSOD, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_SMNSOD, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFNH4, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFNO3, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFO2, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFCOD, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFPO4D, 1, 1, 1, 0, typeof(float), 1, offset);
            offset = AddParam(Parameters.SD_WQBFSAD, 1, 1, 1, 0, typeof(float), 1, offset);

            // Times in this layout are single floats, giving a 4-byte prefix per block.
            m_FieldOffset = 4;
            m_TimeIsDouble = false;

            m_LC = m_model.Grid.LC;
            // The header is taken as two 4-byte integers.
            m_HeaderSize = 2 * 4;//8
            m_CellSize = offset;
            // Block size is built from the per-cell record. For example, 39 per cell with 100
            // model cells gives 3900 + 4 = 3904.
            m_BlockSize = m_CellSize * m_LC + m_FieldOffset;
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Returns null for a time index at or beyond the snapshot count. Otherwise it routes by
        /// version, and a null cell list means the whole field.
        /// </summary>
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (timeIdx >= SnapShots) return null;
            if (m_ver >= 8400)
            { 
                if (cellIdx == null) return ReadDataWC_ByPar(parId, timeIdx);
                else return ReadCell_084(parId, timeIdx, cellIdx);
            }        
            // A version below 8400 with no cell list reads the whole time block at once through
            // ReadData083.
            if (cellIdx == null) return ReadData083(parId, timeIdx);
            return ReadData083_Cell(parId, timeIdx, cellIdx);
        }

        /// <summary>
        /// Sizes the result for one parameter: 3 components for the six particulate and diffusion
        /// pools and 1 for the rest. The cell count is lc and the last dimension is always 1. A
        /// parameter in neither list keeps the 1-by-1 default.
        /// </summary>
        private void ResizeData(Parameters parId, ref float[][][] result, int lc)
        {
            int nx = 1, ny = 1;


            switch (parId)
            {
                case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                case Parameters.SD_SMPOC:
                case Parameters.SD_SMDFN:
                case Parameters.SD_SMDFP:
                case Parameters.SD_SMDFC:
                    ny = 1;
                    nx = 3;
                    break;
                case Parameters.SD_SM1NH4:
                case Parameters.SD_SM2NH4:
                case Parameters.SD_SM1NO3:
                case Parameters.SD_SM2NO3:
                case Parameters.SD_SM1PO4:
                case Parameters.SD_SM2PO4:
                case Parameters.SD_SM1H2S:
                case Parameters.SD_SM2H2S:
                case Parameters.SD_SM1SI:
                case Parameters.SD_SM2SI:
                case Parameters.SD_SMPSI:
                case Parameters.SD_SMBST:
                case Parameters.SD_SMT:
                case Parameters.SD_SMCSOD:
                case Parameters.SD_SMNSOD:
                case Parameters.SD_WQBFNH4:
                case Parameters.SD_WQBFNO3:
                case Parameters.SD_WQBFO2:
                case Parameters.SD_WQBFCOD:
                case Parameters.SD_WQBFPO4D:
                case Parameters.SD_WQBFSAD:
                    ny = 1;
                    nx = 1;
                    break;
            }
            ArrayResize.Resize3D(ref result, nx, lc, ny);
        }

        /// <summary>
        /// Reads one whole time block into memory and picks out the requested parameter for every
        /// cell. A non-null cellIdx is a mask indexed by file cell, so it needs at least m_LC
        /// entries.
        /// </summary>
        public float[][][] ReadData083(Parameters parId, int timeIdx, bool[] cellIdx = null)
        {
            int cl = cellIdx == null || cellIdx.Length == 0 ? m_LC : cellIdx.Length;
            float[][][] result = null;

            bool isOpened = IsOpened;
            // If the reader was closed, it is opened just for this read and closed again straight
            // after the bytes are taken, leaving the open state as it was.
            if (!isOpened) Open(false); //We do not reinitilize when no output file loaded yet (may when load rpsetup.inp)

            // Seek target is header + timeIdx * block + time prefix. For example, 20 + 2 * 3908 +
            // 8 = 7844 for the third snapshot.
            long fieldOffset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;

            //Instant Data
            m_Stream.Position = fieldOffset;
            int count = (int)m_BlockSize;

            // One read fetches the whole field for this time, so parsing below touches only the
            // buffer and never the stream.
            byte[] data = m_Reader.ReadBytes((int)m_FieldSize);
            if (!isOpened) Close();
            int pos = 0;
            bool isCell;
            // The result is sized for all m_LC cells even when a mask is given; cells left out of
            // the mask keep their default values.
            ResizeData(parId, ref result, m_LC);
            for (int i = 0; i < m_LC; i++)
            {
                int cellId = i;
                isCell = cellIdx == null || cellIdx[i] == true;

                // GetData is called for every parameter of every cell, in the same order AddParam
                // registered them, so pos passes over each stored value. Only the call whose flag
                // is true writes into result. Reordering or dropping a call here would misalign
                // every value that follows.
                fieldOffset = GetData(fieldOffset, 0, 1, 3, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMPON));
                fieldOffset = GetData(fieldOffset, 0, 1, 3, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMPOP));
                fieldOffset = GetData(fieldOffset, 0, 1, 3, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMPOC));
                fieldOffset = GetData(fieldOffset, 0, 1, 3, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMDFN));
                fieldOffset = GetData(fieldOffset, 0, 1, 3, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMDFP));
                fieldOffset = GetData(fieldOffset, 0, 1, 3, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMDFC));

                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SM1NH4));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SM2NH4));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SM1NO3));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SM2NO3));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SM1PO4));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SM2PO4));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SM1H2S));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SM2H2S));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SM1SI));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SM2SI));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMPSI));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMBST));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMT));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMCSOD));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_SMNSOD));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_WQBFNH4));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_WQBFNO3));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_WQBFO2));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_WQBFCOD));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_WQBFPO4D));
                fieldOffset = GetData(fieldOffset, 0, 1, 1, i, data, ref pos, ref result, isCell && (parId == Parameters.SD_WQBFSAD));
            }
            return result;
        }

        /// <summary>
        /// Reads the requested parameter for chosen cells by seeking straight to each one instead
        /// of loading the whole block. It relies on m_CellSize, which only the pre-8400 scanners
        /// set.
        /// </summary>
        public float[][][] ReadData083_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int cl = cellIdx == null ? m_LC : cellIdx.Length;
            float[][][] result = null;
            if (timeIdx >= SnapShots) return null;

            long fieldOffset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            //Instant Data

            if (!m_items.ContainsKey(parId)) return null;
            OutputItem item = m_items[(Parameters)parId];
            ResizeData(parId, ref result, cl);

            // Result row i matches entry i of cellIdx. cellIdx holds zero-based file cell indexes,
            // and a null list means every cell from 0 to m_LC - 1.
            for (int i = 0; i < cl; i++)
            {
                int cellId = cellIdx == null ? i : cellIdx[i];
                // Grid cells are looked up one-based, hence the +1. A cell the grid does not
                // return is skipped, and its row keeps the values ResizeData gave it.
                Cell cell = m_model.Grid.Cell(cellId + 1);
                if (cell == null) continue;
                // Per-cell seek target: header + timeIdx * block + prefix + cellId * cellSize +
                // item offset. For example, 20 + 2 * 3908 + 8 + 10 * 39 + 3 = 8237 for the second
                // pool of cell 10 at the third snapshot.
                fieldOffset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + cellId * m_CellSize + item.Offset;

                switch (parId)
                {
                    case Parameters.SD_SMPON:
                    case Parameters.SD_SMPOP:
                    case Parameters.SD_SMPOC:
                    case Parameters.SD_SMDFN:
                    case Parameters.SD_SMDFP:
                    case Parameters.SD_SMDFC:
                        // The six pools are read as 3 components starting at the computed offset;
                        // every other parameter is read as a single value.
                        GetCellData_083(ref fieldOffset, ref m_Stream, ref m_Reader, 0, 1, 3, cl, i, ref result);
                        break;
                    case Parameters.SD_SM1NH4:
                    case Parameters.SD_SM2NH4:
                    case Parameters.SD_SM1NO3:
                    case Parameters.SD_SM2NO3:
                    case Parameters.SD_SM1PO4:
                    case Parameters.SD_SM2PO4:
                    case Parameters.SD_SM1H2S:
                    case Parameters.SD_SM2H2S:
                    case Parameters.SD_SM1SI:
                    case Parameters.SD_SM2SI:
                    case Parameters.SD_SMPSI:
                    case Parameters.SD_SMBST:
                    case Parameters.SD_SMT:
                    case Parameters.SD_SMCSOD:
                    case Parameters.SD_SMNSOD:
                    case Parameters.SD_WQBFNH4:
                    case Parameters.SD_WQBFNO3:
                    case Parameters.SD_WQBFO2:
                    case Parameters.SD_WQBFCOD:
                    case Parameters.SD_WQBFPO4D:
                    case Parameters.SD_WQBFSAD:
                        GetCellData_083(ref fieldOffset, ref m_Stream, ref m_Reader, 0, 1, 1, cl, i, ref result);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets each snapshot time from the given series, stepping |ISSDBIN| entries per snapshot.
        /// For example, ISSDBIN = -3 uses entries 0, 3, 6 and so on. wsTimes must therefore hold
        /// more than (SnapShots - 1) * |ISSDBIN| values, and an ISSDBIN of 0 gives every snapshot
        /// the first time.
        /// </summary>
        public override void GetTimesMatch(double[] wsTimes)
        {
            int wsSteps = 0;
            for (int i = 0; i < SnapShots; i++)
            {
                m_Times[i] = wsTimes[wsSteps];
                wsSteps += Math.Abs(m_model.WQModule.SD.ISSDBIN);
            }
        }
    }
}
