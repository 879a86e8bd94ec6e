using System;
using System.Buffers;
using System.IO;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

using OpenTK.Mathematics;

namespace EVRALIX.EFDC
{
    public class OutputRPEM : Output
    {
        protected int m_NRPEM;
        protected int m_INITRPEM;
        protected int[] m_LMASK;
        protected int[] m_LRPEM; //LRPEMA(LA)
        protected int m_count;

        /// <summary>
        /// Structure to store the output for EE_RPEM.OUT
        /// </summary>
        public OutputRPEM(Model model, string fileName = "") : base(model, fileName)
        {
            m_verMax = 8400;
            m_model = model;
            m_TimeOffset = 0;
            m_FieldOffset = 8;  // Only a single number included in the file for all timesteps.
            if (string.IsNullOrEmpty(fileName))
            {
                m_FileName = Path.Combine(model.WorkPath, @"#output\EE_RPEM.OUT");
            }
        }

        private void RpemCount()
        {
            m_count = m_LC;
            m_LRPEM = new int[m_LC];
            if (m_INITRPEM != 0)
            {
                m_count = 0;
                for (int k = 0; k < m_LC; k++)
                {
                    if (m_LMASK[k] == -1)
                    {
                        m_LRPEM[k] = m_count;
                        m_count++;
                    }
                }
            }
        }

        public override void Open(string fileName, bool isScan = false)
        {
            if (!File.Exists(fileName))
                return;

            base.Open(fileName);

            if (!m_IsOpened || !isScan || m_IsScanned)
                return;

            m_items.Clear();

            if (m_ver >= 8400)
            {
                m_IsScanned = ScanData8400();
            }
            else if (m_ver > 100)
            {
                m_IsScanned = ScanData101();
            }
            else
            {
                m_IsScanned = ScanData100();
            }

            m_FileName = fileName;
        }

        public bool ScanData8400()
        {
            m_HeaderSize = m_Reader.ReadInt32(); // 4
            m_BlockSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NRPEM = m_Reader.ReadInt32();
            m_INITRPEM = m_Reader.ReadInt32();

            m_LMASK = new int[m_LC];
            // LMASK is a size LC int array. Read it directly as bytes and copy into the array
            int nBytes = m_LC * 4;
            byte[] tempIArray = m_Reader.ReadBytes(nBytes);
            Buffer.BlockCopy(tempIArray, 0, m_LMASK, 0, nBytes);

            RpemCount();

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;

            //setup the fields for the block size
            int tFS = 0;
            tFS = AddParam(Parameters.RPEM_1_SED_DEP, 1, 1, 1, 0, typeof(float), m_count, tFS);
            tFS = AddParam(Parameters.RPEM_2_SED_DAC, 1, 1, 1, 0, typeof(float), m_count, tFS);
            tFS = AddParam(Parameters.RPEM_3_SED_TAU, 1, 1, 1, 0, typeof(float), m_count, tFS);
            tFS = AddParam(Parameters.RPEM_4_SED_VEL, 1, 1, 1, 0, typeof(float), m_count, tFS);

            m_FieldSize = m_BlockSize - m_FieldOffset;

            return true;
        }

        private bool ScanData101()
        {
            long pos = m_Reader.ReadInt32(); // not used          
            m_KC = m_Reader.ReadInt32();
            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                LimitedLogger.Log("Warning: Invalid RPEM file: KC does not match!");
                base.Close();
                return false;
            }

            m_KB = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            m_NRPEM = m_Reader.ReadInt32();
            m_INITRPEM = m_Reader.ReadInt32();
            m_LMASK = new int[m_LC];
            int nBytes = m_LC * 4;
            byte[] tempIArray = m_Reader.ReadBytes(nBytes);
            Buffer.BlockCopy(tempIArray, 0, m_LMASK, 0, nBytes);

            //setup the fields for the block size
            int tFS = 0;
            tFS = AddParam(Parameters.RPEM_1_SED_DEP, 1, 1, 1, 0, typeof(float), 1, tFS);
            tFS = AddParam(Parameters.RPEM_2_SED_DAC, 1, 1, 1, 0, typeof(float), 1, tFS);
            tFS = AddParam(Parameters.RPEM_3_SED_TAU, 1, 1, 1, 0, typeof(float), 1, tFS);
            tFS = AddParam(Parameters.RPEM_4_SED_VEL, 1, 1, 1, 0, typeof(float), 1, tFS);

            //setup
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            if (m_ver >= 7300)
            {
                m_FieldOffset = 8;
                m_TimeIsDouble = true;  // time as double type.
            }


            m_HeaderSize = (7 + m_LC) * 4;
            m_CellSize = tFS;

            RpemCount();

            m_FieldSize = m_count * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize; // puts us at the next timestep.
            return true;
        }

        private bool ScanData100()
        {
            m_NRPEM = m_Reader.ReadInt32();
            if (m_model.WQModule.SubModules.RPEM.NRPEMEE != m_NRPEM)
            {
                LimitedLogger.Log("Error: NRPEM in file RPEM.OUT is not consistent with the current data.");
                base.Close();
                return false;
            }

            int fn = m_Reader.ReadInt32();

            //setup the fields for the block size
            int tFS = 0;
            tFS = AddParam(Parameters.RPEM_1_SED_DEP, 1, 1, 1, 0, typeof(float), 1, tFS);
            tFS = AddParam(Parameters.RPEM_2_SED_DAC, 1, 1, 1, 0, typeof(float), 1, tFS);
            tFS = AddParam(Parameters.RPEM_3_SED_TAU, 1, 1, 1, 0, typeof(float), 1, tFS);
            tFS = AddParam(Parameters.RPEM_4_SED_VEL, 1, 1, 1, 0, typeof(float), 1, tFS);

            //setup
            m_FieldOffset = 4;
            m_TimeIsDouble = false;
            m_HeaderSize = 8;
            m_CellSize = tFS;

            RpemCount();

            m_FieldSize = m_count * m_CellSize;
            m_BlockSize = m_FieldOffset + m_FieldSize;
            return true;
        }

        public override bool GetTimesMatch(double[] wsTimes)
        {
            return GetTimesMatchStrided(wsTimes, m_model.WQModule.SubModules.RPEM.NRPEMEE);
        }

        /// <summary>
        /// Reads one field block of the 8400 format.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="result"></param>
        /// <param name="cellIdx">LINEAR ARRAY INDICES IN THE 3D MODEL - NOT A WET LINEAR ARRAY</param>
        /// <param name="isRead"></param>
        /// <param name="lyrMajor"></param>
        /// <returns></returns>
        public long GetData084(long position, ref float[][][] result, int[] cellIdx = null, bool isRead = false, bool lyrMajor = false) //8400a
        {
            int bufIdx = 0;
            int nLen = m_count;
            bool rpemLeToZero = false;
            if (isRead) // read only the given number of cells
            {
                m_Stream.Position = position;
                int size = (int)(cellIdx == null ? m_LC : cellIdx.Length);
                byte[] tBytes = m_Reader.ReadBytes(nLen * 4); // assume all floats

                // allocate for size - the fill will be NAN in all the empty spaces
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref result, 1, size, 1);
                bufIdx = 0;   // start at the beginning of the read array, before snaking to fill in values as they need to be assigned.
                for (int l = 0; l < size; l++)
                {
                    // if user requested a bunch o cell indexes then use those, else just use the builtin
                    int idx = cellIdx == null ? l : cellIdx[l]; // use user's or the built in cell indexes.
                    rpemLeToZero = m_INITRPEM == 0 || m_LMASK[idx] == -1; // prevents showing values where m_LMASK is == 0.
                    result[0][l][0] = float.NaN;
                    if (rpemLeToZero)
                    {
                        result[0][l][0] = BitConverter.ToSingle(tBytes, bufIdx);
                        bufIdx += 4;
                    }
                }
            }
            return position + (nLen * 4);
        }

        public long GetData084_Cell(long position, ref float[][][] result, int[] cellIdx = null, bool isRead = false, bool lyrMajor = false)
        {
            int bufIdx = 0;
            int nLen = m_count;
            bool rpemLeToZero = false;
            if (isRead)
            {
                int size = cellIdx == null ? m_LC : cellIdx.Length;
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref result, 1, size, 1);
                bufIdx = 0;   // start at the beginning of the read array, before snaking to fill in values as they need to be assigned.
                for (int l = 0; l < size; l++)
                {
                    int idx = cellIdx == null ? l : cellIdx[l]; // use user's or the built in cell indexes.
                    rpemLeToZero = m_INITRPEM == 0 || m_LMASK[idx] == -1;
                    result[0][l][0] = float.NaN;
                    if (rpemLeToZero) // don't read it if it's not in use.
                    {
                        bufIdx = 0;
                        m_Stream.Position = position + (m_INITRPEM != 0 ? m_LRPEM[idx] : idx) * 4L;
                        byte[] buffer = m_Reader.ReadBytes(4); // assume all floats
                        result[0][l][0] = BitConverter.ToSingle(buffer, bufIdx);
                    }
                }
            }
            return position + (nLen * 4);
        }

        public long GetData(long position, byte[] buffer, ref int bufIdx, ref float result, bool read = false)
        {
            const int nLen = 1;

            if (read)
            {
                result = BitConverter.ToSingle(buffer, bufIdx);
                bufIdx += 4;
            }
            else
            {
                bufIdx += nLen * 4;
            }
            return position + nLen * 4;
        }

        public long GetData_Cell(long position, ref float result, bool read = false)
        {
            if (read)
            {
                m_Stream.Position = position;
                byte[] buffer = m_Reader.ReadBytes(4); // assume all floats
                if (buffer.Length != 0)
                {
                    result = BitConverter.ToSingle(buffer, 0);
                }
            }
            return position + 4;
        }

        public float[][][] ReadData084(Parameters parId, int timeIdx, int[] cellIdx = null) // 8400
        {
            int kc = cellIdx == null ? m_LC : cellIdx.Length;
            float[][][] result = null;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref result, 1, kc, 1);

            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            position = GetData084(position, ref result, cellIdx, parId == Parameters.RPEM_1_SED_DEP);
            position = GetData084(position, ref result, cellIdx, parId == Parameters.RPEM_2_SED_DAC);
            position = GetData084(position, ref result, cellIdx, parId == Parameters.RPEM_3_SED_TAU);
            position = GetData084(position, ref result, cellIdx, parId == Parameters.RPEM_4_SED_VEL);

            return result;
        }

        public float[][][] ReadData084_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)  // 8400
        {
            int kc = cellIdx == null || cellIdx.Length == 0 ? m_LC : cellIdx.Length;
            float[][][] result = new float[1][][];
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref result, 1, kc, 1);

            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            if (!m_items.ContainsKey(parId))
                return null;
            OutputItem item = m_items[parId];
            position += item.Offset;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref result, 1, kc, 1);
            bool rpemLeToZero = false;
            int bufIdx = 0;
            long pos = 0;
            for (int l = 0; l < kc; l++)
            {
                // if user requested a bunch o cell indexes then use those, else just use the builtin
                int idx = cellIdx == null || cellIdx.Length == 0 ? l : cellIdx[l]; // use user's or the built in cell indexes.
                if (m_INITRPEM != 0)
                {
                    pos = position + m_LRPEM[idx] * 4;
                }
                else
                {
                    pos = position + idx * 4;
                }

                rpemLeToZero = m_INITRPEM == 0 || m_LMASK[idx] == -1; // prevents showing values where m_LMASK is == 0.
                result[0][l][0] = float.NaN;
                if (rpemLeToZero)
                {
                    bufIdx = 0;
                    m_Stream.Position = pos;   // read directly the required value from the file, not all of it.
                    byte[] tBytes = m_Reader.ReadBytes(4); // assume all floats,only 4 byte increments              

                    if (tBytes.Length == 0)
                        return null;

                    result[0][l][0] = BitConverter.ToSingle(tBytes, bufIdx);
                }
            }
            return result;
        }

        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (timeIdx >= SnapShots)
            {
                return null;
            }

            float[][][] results = null;
            bool openedFlag = IsOpened;
            if (!openedFlag)
                Open(false);

            if(m_ver >= 8400)
            {
                if (cellIdx == null)
                {
                    results = ReadData084(parId, timeIdx, cellIdx);
                }
                else
                {
                    results = ReadData084_Cell(parId, timeIdx, cellIdx);
                }
            }
            else if (cellIdx == null)
            {
                results = ReadData083(parId, timeIdx, null);
            }
            else
            {
                results = ReadData083_Cell(parId, timeIdx, cellIdx);
            }

            if (!openedFlag)
                Close();

            return results;
        }

        public float[][][] ReadData083(Parameters parId, int timeIdx, bool[]? cellIdx = null) // Single Time output only.
        {
            bool readCell;
            int kc = cellIdx == null || cellIdx.Length == 0 ? m_LC : cellIdx.Length;
            float[][][] result = new float[1][][]; // default for no data asked for
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref result, 1, kc, 1); // This initializes the null array

            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;

            // read the whole array in one block.
            m_Stream.Position = position;

            int n = (int)m_BlockSize;
            byte[] tBytes = m_Reader.ReadBytes((int)m_FieldSize);

            int bufIdx = 0;
            int cntr = 0;
            for (int i = 0; i < m_LC; i++)
            {
                readCell = cellIdx == null || cellIdx[i];

                result[0][i][0] = float.NaN;
                if (m_INITRPEM == 0 || m_LMASK[i] == -1)
                {
                    cntr++;
                    position = GetData(position, tBytes, ref bufIdx, ref result[0][i][0], readCell && parId == Parameters.RPEM_1_SED_DEP);
                    position = GetData(position, tBytes, ref bufIdx, ref result[0][i][0], readCell && parId == Parameters.RPEM_2_SED_DAC);
                    position = GetData(position, tBytes, ref bufIdx, ref result[0][i][0], readCell && parId == Parameters.RPEM_3_SED_TAU);
                    position = GetData(position, tBytes, ref bufIdx, ref result[0][i][0], readCell && parId == Parameters.RPEM_4_SED_VEL);
                }
            }
            return result;
        }

        public float[][][] ReadData083_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int kc = cellIdx == null ? m_LC : cellIdx.Length;
            float[][][] result = new float[1][][];
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref result, 1, kc, 1);


            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;

            // set it to the correct start position for the data to be read, an offset from the stream header and the parameter
            OutputItem item = m_items[parId];
            position += item.Offset;
            long pos = 0;
            bool rpemLeToZero = false;

            int bufIdx = 0;
            for (int l = 0; l < kc; l++)
            {
                // if user requested a bunch o cell indexes then use those, else just use the builtin
                int idx = cellIdx == null ? l : cellIdx[l]; // use user's or the built in cell indexes.
                Cell cell = m_model.Grid.Cells[idx];
                if (cell != null)
                {
                    if (m_INITRPEM != 0)
                    {                        
                        pos = position + m_LRPEM[idx] * 4 * 4;
                    }
                    else
                    {
                        pos = position + idx * 4 * 4;
                    }
                    
                    rpemLeToZero = m_INITRPEM == 0 || m_LMASK[idx] == -1; // prevents showing values where m_LMASK is == 0.
                    result[0][l][0] = float.NaN;
                    if (rpemLeToZero)
                    {
                        bufIdx = 0;
                        m_Stream.Position = pos;
                        byte[] tBytes = m_Reader.ReadBytes(4); // assume all floats 

                        result[0][l][0] = BitConverter.ToSingle(tBytes, bufIdx);
                    }
                }
            }
            return result;
        }
    }
}
