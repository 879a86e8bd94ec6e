/*
 * Reads a binary water-surface output file that holds one depth value per cell at each snapshot,
 * building on the shared Output reader. The constructor sets default layout values and a default
 * file name. Open tries fallback file names and, when asked to scan, picks a header parser by the
 * file version in m_ver. That parser fixes the header size, block size, field offset and cell
 * count. Every read then seeks to header + snapshot × block size + field offset + cell × 4.
 * ReadData fills a per-snapshot cache in m_Depth, which ReadCellData and GetTimeSeriesValues check
 * before going to the stream.
 */
using EVRALIX.EFDC.Parameter;
using System;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class OutputWS : Output
    {

        /// <summary>
        /// Cache of decoded depths indexed by snapshot. The outer array is sized to SnapShots by a
        /// scanning Open, and each inner array stays null until ReadData loads that snapshot.
        /// </summary>
        protected float[][] m_Depth;

        public OutputWS(Model model, string fileName = "") : base(model, fileName)
        {
            m_verMax = 8400;
            m_isWS = true;
            m_model = model;
            m_HeaderSize = 4 * 4;
            m_TimeOffset = 4;
            m_FieldOffset = 12;
            m_CellSize = 4;
            // Only an empty name gets the default path under the work folder's output subfolder.
            if (string.IsNullOrEmpty(fileName)) m_FileName = Path.Combine(model.WorkPath, @"#output\EE_WS.OUT");
        }

        public override void Open(string fileName, bool isScan = false)
        {
            // Falls back first to the stored file name, then to SURFCON.OUT in the same folder. If
            // none of these exists, the method returns with nothing opened.
            if (!File.Exists(fileName)) fileName = m_FileName;
            if (!File.Exists(fileName)) fileName = Path.Combine(m_model.WorkPath, @"#output\SURFCON.OUT");
            if (!File.Exists(fileName)) return;
            base.Open(fileName);
            if (!m_IsOpened) return;
            // Scanning runs at most once per instance. m_items is cleared before the
            // version-specific parser registers its parameters.
            if (isScan && !m_IsScanned)
            {
                m_items.Clear();
                // Versions are tested from newest down, so a file of version 8350 is parsed with
                // the 8300 layout.
                if (m_ver >= 8400)
                {
                    m_IsScanned = ScanData8400();
                }
                else if (m_ver >= 8300)
                {
                    m_IsScanned = ScanData8300();
                }
                else
                {
                    m_IsScanned = ScanData7x00();
                }
                m_FileName = fileName;
                // The depth cache exists only after a scan, so ReadData returns null until Open
                // has run with isScan true.
                var requiredSize = SnapShots;
                m_Depth = new float[requiredSize][];
            }
        }

        public bool ScanData7x00()
        {
            // From 7201 an extra int comes before the grid sizes, which adds four bytes to the
            // header.
            if (m_ver >= 7201)
            {
                long s = m_Reader.ReadInt32();
                m_HeaderSize = 5 * 4;
            }
            // From 7300 each block's prefix grows from 12 to 16 bytes before the depth field
            // starts.
            if (m_ver >= 7300)
            {
                m_FieldOffset = 16;
                m_TimeIsDouble = true;
            }
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            // The file is closed and rejected only when both IC and JC differ from the model grid.
            // On false, m_IsScanned stays false in Open.
            if (m_model != null && (m_IC != m_model.Grid.IC && m_JC != m_model.Grid.JC))
            {
                ErrorMessage = "Warning: Invalid EE_WS file: IC,JC does not match!";
                Close();
                return false;
            }
            m_LC = m_Reader.ReadInt32();
            m_KC = 1;

            AddParam(Parameters.TimeStep, 1, 1, 1, 0, typeof(float), 1);
            AddParam(Parameters.WaterDepth, 1, 1, 1, 0, typeof(float), m_LC);

            m_LayerSize = 4;
            m_CellSize = m_LayerSize;
            // Example: with 1000 cells in a 7300 file, the field is 4000 bytes and each block is
            // 16 + 4000 = 4016 bytes.
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize;
            return true;
        }

        /// <summary>
        /// This layout always has the extra header int and the 16-byte prefix, plus four more bytes
        /// per block, which gives a 20-byte field offset. GetLMin reads its int from that extra
        /// slot.
        /// </summary>
        public bool ScanData8300()
        {
            long s = m_Reader.ReadInt32();
            m_HeaderSize = 5 * 4;
            m_FieldOffset = 16;
            m_TimeIsDouble = true;
            m_FieldOffset += 4;
            
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            if (m_model != null && (m_IC != m_model.Grid.IC && m_JC != m_model.Grid.JC))
            {
                ErrorMessage = "Warning: Invalid EE_WS file: IC,JC does not match!";
                Close();
                return false;
            }
            m_LC = m_Reader.ReadInt32();
            m_KC = 1;

            int i = 0;
            i = AddParam(Parameters.TimeStep, 1, 1, 1, 0, typeof(float), 1, i);
            i = AddParam(Parameters.WaterDepth, 1, 1, 1, 0, typeof(float), m_LC);

            m_LayerSize = 4;
            m_CellSize = m_LayerSize;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize;
            return true;

        }

        public bool ScanData8400()
        {
            // From 8400 the header and block sizes are stored in the file and read directly rather
            // than derived.
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            if (m_model != null && (m_IC != m_model.Grid.IC && m_JC != m_model.Grid.JC))
            {
                ErrorMessage = "Warning: Invalid EE_WS file: IC,JC does not match!";
                Close();
                return false;
            }
            m_TimeIsDouble = true;
            m_TimeOffset = 4;
            m_FieldOffset = 20;

            int i = 0;
            i = AddParam(Parameters.TimeStep, 1, 1, 1, 0, typeof(float), 1, i);
            i = AddParam(Parameters.WaterDepth, 1, 1, 1, 0, typeof(float), m_LC, i);

            m_LayerSize = 4;
            m_CellSize = m_LayerSize;
            // The field is everything after the 20-byte prefix, so its size follows the stored
            // block size rather than m_LC.
            m_FieldSize = m_BlockSize - m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Returns the cached value when its snapshot is loaded; otherwise it seeks to the single
        /// float. Example: header 20, block 4020, offset 20, snapshot 2, cell 5 gives 20 + 8040 +
        /// 20 + 20 = 8100.
        /// </summary>
        public float ReadCellData(int timeIdx, int cellIdx)
        {
            var cIdx = cellIdx;
            // Records whether the file was already open, so the method closes only a file it
            // opened itself.
            bool isFinish = m_IsOpened;
            if (!m_IsOpened) Open(false);
            if (m_Depth != null && timeIdx < m_Depth.Length && m_Depth[timeIdx] != null)
            {
                return m_Depth[timeIdx][cIdx];
            }
            else
            {
                var loc = m_HeaderSize + (timeIdx) * m_BlockSize + m_FieldOffset + cIdx * m_CellSize;
                m_Stream.Position = loc;
                var result = m_Reader.ReadSingle();
                if (!isFinish) Close();
                return result;
            }
        }

        /// <summary>
        /// Returns null when the cache is missing or timeIdx is past its end. On a cache miss the
        /// whole field is read in one call and decoded four bytes per cell, then copied out in the
        /// [1][LC][1] shape.
        /// </summary>
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (m_Depth == null || timeIdx > m_Depth.Length - 1) return null;
            if (m_Depth[timeIdx] == null)
            {
                bool isFinish = m_IsOpened;
                if (!m_IsOpened) Open(false);
                var pos = m_HeaderSize + (timeIdx) * m_BlockSize + m_FieldOffset;
                m_Stream.Position = pos;
                byte[] data1 = m_Reader.ReadBytes((int)m_FieldSize);
                if (!isFinish) Close();
                // The decoded floats stay cached, so later reads of this snapshot skip the file.
                m_Depth[timeIdx] = new float[m_LC];
                for (int i = 0, j = 0; i < m_LC; i++)
                {
                    m_Depth[timeIdx][i] = BitConverter.ToSingle(data1, j);
                    j += 4;
                }
            }
            var result = new float[1][][];
            result[0] = new float[m_LC][];
            for (int i = 0; i < m_LC; i++)
            {
                result[0][i] = new float[1];
                result[0][i][0] = m_Depth[timeIdx][i];
            }
            return result;
        }

        /// <summary>
        /// A null list gives null. Each cell goes through the single-cell overload, so a closed
        /// file is opened and closed once per cell.
        /// </summary>
        public float[] ReadCellData(int timeIdx, int[] cellIdx)
        {
            if (cellIdx == null) return null;
            int n = cellIdx.Length;
            var result = new float[n];
            for (int i = 0; i < n; i++)
            {
                result[i] = ReadCellData(timeIdx, cellIdx[i]);
            }
            return result;
        }

        /// <summary>
        /// Reads the float at block offset 8, or offset 12 for versions 7300 and later.
        /// </summary>
        public float GetTimeStep(int timeIdx)
        {
            int p = 4;
            if (m_ver >= 7300) p += 4;
            bool isFinish = IsOpened;
            if (!isFinish) Open(false);
            long loc = m_HeaderSize + timeIdx * m_BlockSize + 4 + p;
            m_Stream.Position = loc;
            var result = m_Reader.ReadSingle();
            if (!isFinish) Close();
            return result;
        }

        /// <summary>
        /// Files older than 8300 give int.MinValue. Otherwise the int at block offset 16 is read.
        /// </summary>
        public int GetLMin(int timeIdx)
        {
            int p = 4;
            if (m_ver < 8300) return int.MinValue;
            p += 4;
            bool isFinish = IsOpened;
            if (!isFinish) Open(false);
            long loc = m_HeaderSize + timeIdx * m_BlockSize + 8 + p;
            m_Stream.Position = loc;
            var result = m_Reader.ReadInt32();
            if (!isFinish) Close();
            return result;
        }

        /// <summary>
        /// The result is indexed [cell][time][0], and timeIdxEnd is inclusive, so snapshots 3 to 5
        /// give nt = 3. A null cellIdx takes all model cells in order.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(Parameters parId, int timeIdxBegin, ref int timeIdxEnd, int[] cellIdx)
        {
            bool isFinish = m_IsOpened;
            if (!m_IsOpened) Open(false);
            var nt = timeIdxEnd - timeIdxBegin + 1;
            var cIdx = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] result = null;
            ArrayResize.Resize3D(ref result, cIdx, nt, 1);
            int cIdx1;
            for (int i = 0; i < nt; i++)
            {
                int t = i + timeIdxBegin;
                for (int j = 0; j < cIdx; j++)
                {
                    cIdx1 = cellIdx == null ? j : cellIdx[j];
                    // Relies on m_Depth having been allocated by a scanning Open. Cached snapshots
                    // are served from memory, and the rest are read one float at a time.
                    if (m_Depth[t] != null)
                    {
                        result[j][i][0] = m_Depth[t][cIdx1];
                    }
                    else
                    {
                        var loc = m_HeaderSize + (t) * m_BlockSize + m_FieldOffset + cIdx1 * 4;
                        m_Stream.Position = loc;
                        result[j][i][0] = m_Reader.ReadSingle();
                    }
                }
            }
            if (!isFinish) Close();
            return result;
        }
    }

}
