/*
 * Reads the water-column binary output at output points. Each time record has a 12-byte prefix
 * starting with the time, an optional block of one sediment bed value per point, then one
 * equal-sized group per point holding the enabled constituents over the layers. ScanData reads the
 * header counts and flags, registers an item for each enabled constituent through AddParam in file
 * order, and derives the field and block sizes from the running offset. ReadDataHF seeks to a
 * record, jumps to the requested point and calls GetData for each constituent in that same order,
 * decoding only the requested one.
 */
using System;
using EVRALIX.EFDC.Results;
using EVRALIX.EFDC.WaterQuality;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class OutputHF_WC : OutputHF
    {

        /// <summary>
        /// Count of output points per record, read from the header for version 100 and later and
        /// then used instead of the caller's point count.
        /// </summary>
        private int nPoints = 0; // number binary records in file

        /// <summary>
        /// Construct a water column output object.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="fileName">The binary water column output file.</param>
        public OutputHF_WC(Model model, string fileName = "") : base(model, fileName)
        {
            // Defaults until ScanData reads the header, which replaces the header size and moves
            // the field offset to 12.
            m_verMax = 0;
            m_model = model;
            m_HeaderSize = 16;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            m_CellSize = 4;

            if (string.IsNullOrEmpty(fileName))
                m_FileName = System.IO.Path.Combine(model.WorkPath, "#output\\EE_WS.OUT");

        }

        /// <summary>
        /// Unlike the hydrodynamic reader, scanning is off by default, so isScan must be true on
        /// the first open for the record sizes to be known.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            if (!System.IO.File.Exists(fileName)) return;

            base.Open(fileName, false);

            if (m_IsOpened && isScan && !m_IsScanned)
            {
                m_items.Clear();
                m_IsScanned = ScanData();
                m_FileName = fileName;
            }

             
        }
        /// <summary>
        /// The header fields are read in this fixed order, each ReadInt32 advancing the reader from
        /// where the base header ended.
        /// </summary>
        public bool ScanData()
        {
            if (m_ver >= 100)
            {
                m_HeaderSize = m_Reader.ReadInt32();
                for (int i = 0; i < 7; i++)
                    m_IsTran[i] = m_Reader.ReadInt32();

                m_KC = m_Reader.ReadInt32();
                m_NSED = m_Reader.ReadInt32();
                m_NSND = m_Reader.ReadInt32();
                m_NTOX = m_Reader.ReadInt32();
                nPoints = m_Reader.ReadInt32();

                m_TimeIsDouble = true;
            }

            m_NDYE = m_model.NDYE;
            // Per-record data starts 12 bytes in: the 8-byte time plus 4 more bytes.
            m_FieldOffset = 12;

            m_items.Clear();
            var offset = 0;
            var sfs = 0;

            // The bed-top block holds one value per point and precedes all per-point data; sfs
            // marks where it ends, so the per-point part is measured from there.
            if (HasSediment)
            {
                sfs = AddParam(Parameters.Bed_Top, nPoints, 1, 1, 0, typeof(float), nPoints, sfs);
                offset = sfs;
            }

            // Items are registered in the same order ReadDataHF walks the data, so the two must
            // change together.
            if (HasSalinity) offset = AddParam(Parameters.Salinity, 1, m_KC, 1, 0, typeof(float), m_KC, offset);

            if (HasTemperature) offset = AddParam(Parameters.Temperature, 1, m_KC, 1, 0, typeof(float), m_KC, offset);

            // Dye takes NDYE classes of KC layers each.
            if (HasDye) offset = AddParam(Parameters.Dye, m_NDYE, m_KC, 1, 0, typeof(float), m_NDYE * m_KC, offset);

            if (HasShellfish) offset = AddParam(Parameters.SFL, 1, m_KC, 1, 0, typeof(float), m_KC, offset);

            if (HasToxics) offset = AddParam(Parameters.Toxics, m_NTOX, m_KC, 1, 0, typeof(float), m_NTOX * m_KC, offset);

            if (HasSediment)
            {
                if (HasCohesive) offset = AddParam(Parameters.Bed_MassSed, m_NSED, KC, 1, 0, typeof(float), m_NSED * m_KC, offset);

                if (HasNoncohesive) offset = AddParam(Parameters.Bed_MassSnd, m_NSND, KC, 1, 0, typeof(float), m_NSND * m_KC, offset);

            }

            m_LayerSize = 4;
            // The offset past sfs is one point's group; multiplying by nPoints and adding the
            // bed-top block gives the whole field. Here m_CellSize therefore covers every point,
            // unlike in the hydrodynamic reader.
            m_CellSize = (offset - sfs) * nPoints + sfs;

            m_FieldSize = m_CellSize;
            // Block size is the field plus the 12-byte record prefix.
            m_BlockSize = m_FieldSize + m_FieldOffset;

            return true;
        }

        public override float[][] ReadDataHF(Parameters parId, int timeIdx, int nPts, int iPt, Cell cell = null)
        {
            float[][] result = null;

            var var = m_model.GetParameter(parId);
            if (var == null) return null;

            if (m_ver >= 100)
                nPts = nPoints;

            // A closed file is opened for this call only and closed again before the final return.
            bool isOpen = IsOpened;
            if (!isOpen) Open(false);

            // Fixed-size records: time record timeIdx starts at the header plus timeIdx blocks.
            long position = m_HeaderSize + (timeIdx * m_BlockSize);
            m_Stream.Position = position;

            if (m_Stream.Position >= m_Stream.Length)
                return null;

            //Read time
            if (m_Times != null && timeIdx < m_Times.Length)
                m_Times[timeIdx] = m_Reader.ReadDouble();

            position += m_FieldOffset;
            m_Stream.Position = position;

            m_FieldSize = (int)m_BlockSize - m_FieldOffset;
            // The whole field of the record, covering every point, is buffered, so r starts at the
            // bed-top block.
            byte[] buffer = m_Reader.ReadBytes((int)m_FieldSize);

            int r = 0;
            // Bytes per point: the field minus the bed-top block, shared evenly. Example: 10
            // points, KC = 5, salinity and temperature only, no sediment: a 400-byte field gives
            // 40 bytes per point.
            var pointSize = (m_FieldSize - (HasSediment ? nPts * 4 : 0)) / nPts;

            if (HasSediment)
            {
                // Only this point's bed-top value is decoded. The values of earlier and later
                // points are skipped, so r ends at the start of the first point group.
                position += iPt * 4;
                r += iPt * 4;

                position = GetData(position, 0, 1, 1, buffer, ref r, ref result, parId == Parameters.Bed_Top, true);

                position += (nPts - iPt - 1) * 4;
                r += (nPts - iPt - 1) * 4;
            }

            // Skips the groups of earlier points; position follows file offsets in step with r.
            position += iPt * pointSize;
            r += iPt * (int)pointSize;

            // Each constituent stores its classes one after another, with all KC layers of a class
            // together; constituents not requested only advance r.
            if (HasSalinity)
                position = GetData(position, 0, m_KC, 1, buffer, ref r, ref result, parId == Parameters.Salinity, true);

            if (HasTemperature)
                position = GetData(position, 0, m_KC, 1, buffer, ref r, ref result, parId == Parameters.Temperature, true);

            if (HasDye)
            {
                // Version 100 files read a single dye class.
                if (m_ver > 100)
                    position = GetData(position, 0, m_KC, m_NDYE, buffer, ref r, ref result, parId == Parameters.Dye, true);
                else position = GetData(position, 0, m_KC, 1, buffer, ref r, ref result, parId == Parameters.Dye, true);
            }

            if (HasShellfish)
                position = GetData(position, 0, m_KC, 1, buffer, ref r, ref result, parId == Parameters.SFL, true);

            if (HasToxics)
                position = GetData(position, 0, m_KC, m_NTOX, buffer, ref r, ref result, parId == Parameters.Toxics, true);

            if (HasSediment)
            {
                if (HasCohesive)
                    position = GetData(position, 0, m_KC, m_NSED, buffer, ref r, ref result, parId == Parameters.SED, true);

                if (HasNoncohesive)
                    position = GetData(position, 0, m_KC, m_NSND, buffer, ref r, ref result, parId == Parameters.SND, true);
            }


            if (!isOpen) Close();

            return result;
        }

        /// <summary>
        /// Works like the hydrodynamic GetData, except that values whose start index is at or past
        /// the buffer end are left unset while bufIdx still advances, so a short final record gives
        /// partly filled arrays.
        /// </summary>
        public long GetData(long position, int k0, int kc, int clsCnt, byte[] buffer, ref int bufIdx, ref float[][] result, bool read = false, bool lyrMajor = false)
        {
            var layers = kc - k0;
            var elements = clsCnt * layers;

            if (read)
            {
                // Sized to kc layers so that layer indices match model layers.
                ArrayResize.Resize2D(ref result, clsCnt, kc);
                if (lyrMajor)
                {
                    for (var c = 0; c < clsCnt; c++)
                        for (var l = 0; l < layers; l++)
                        {
                            if (bufIdx < buffer.Length)
                                result[c][l + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                }
                else
                {
                    for (var l = 0; l < layers; l++)
                        for (var c = 0; c < clsCnt; c++)
                        {
                            if (bufIdx < buffer.Length)
                                result[c][l + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }

                }
            }
            else bufIdx += elements * 4;

            return position + elements * 4;
        }
    }
}
