using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;

using OpenTK.Mathematics;


namespace EVRALIX.EFDC
{
    public class OutputLPT : Output
    {
        private int m_IsOil;
        private int m_Drifters;
        private int m_Scale;
        protected float[][][] m_data;
        private List<long> m_positions;
        private IODiagnostic m_diag;

        protected List<DrifterPosition> m_DriftersPos;
        protected List<DrifterPosition>[] m_driftersdata;

        public OutputLPT(Model model, string fileName = "")
            : base(model, fileName)
        {
            m_verMax = 8400;
            m_model = model;

            m_HeaderSize = 160;
            m_TimeOffset = 4;
            m_FieldOffset = 8;  // Drifter Id - x, y, z, (volume)
            m_CellSize = 4;

            m_DriftersPos = m_model.LPTModule.Drifters;
            m_Drifters = m_model.LPTModule.Drifters.Count;
            m_positions = m_model.LPTModule.DrifterPos;
            if (string.IsNullOrEmpty(fileName))
            {
                m_FileName = Path.Combine(model.WorkPath, @"#output\EE_DRIFTER.OUT");
            }
        }

        public override void Open(bool isScan = false)
        {
            Open(m_FileName, isScan);            
        }

        public override void Open(string fileName, bool isScan = false)
        {
            if(!File.Exists(fileName))
                return;

            base.Open(fileName);
            
            if(!m_IsOpened || !isScan || m_IsScanned)
                return;

            m_items.Clear();

            if(m_ver < 100)
            {
                m_ver = 100;
            }
            if(m_ver == 8400)
            {
                m_IsScanned = ScanData8400();
            }
            else
            {
                m_IsScanned = ScanData7300();
            }

            m_FileName = fileName;
        }

        public bool ScanData8400()
        {
            // 8400 version data: H12. Specific for oil simulations only.
            m_HeaderSize = m_Reader.ReadInt32();         // 4
            m_Drifters = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_Scale = m_Reader.ReadInt32();             // Scale should be the same as the input file.
            m_model.LPTModule.DrifterXYZScale = m_Scale;
            m_IsOil = m_Reader.ReadInt32();

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8; // Drifter Id - x, y, z, (volume)

            int fs = 0;
            fs = AddParam(Parameters.DRIFTER_1_ID, 1, 1, 1, index: 0, typeof(int), 1, fs);
            fs = AddParam(Parameters.DRIFTER_2_X, 1, 1, 1, index: 0, typeof(int), 1, fs);
            fs = AddParam(Parameters.DRIFTER_3_Y, 1, 1, 1, index: 0, typeof(int), 1, fs);
            fs = AddParam(Parameters.DRIFTER_4_Z, 1, 1, 1, index: 0, typeof(int), 1, fs);
            fs = AddParam(Parameters.DRIFTER_5_L, 1, 1, 1, index: 0, typeof(int), 1, fs);
            if (m_IsOil == 1)
            {
                fs = AddParam(Parameters.DRIFTER_8_TBP_VOL, 1, 1, 1, index: 0, typeof(int), 1, fs);
                AddParam(Parameters.DRIFTER_6_DENS, 1, 1, 1, index: 0, typeof(int), 1, fs);
                AddParam(Parameters.DRIFTER_7_EMULSIFICATION, 1, 1, 1, index: 0, typeof(int), 1, fs);
                AddParam(Parameters.DRIFTER_10_VISCOSITY, 1, 1, 1, index: 0, typeof(int), 1, fs);
                AddParam(Parameters.DRIFTER_9_MASS, 1, 1, 1, index: 0, typeof(int), 1, fs);
            }
            return true;
        }

        public bool ScanData7300()
        {
            long pos = 0;
            if (m_ver == 100) pos = 160; // skip the FNAME 80 bytes.
            if (m_ver >=101) pos = 164; // file as above though type is 4 bytes.
            m_Stream.Position = pos;
            m_model.LPTModule.NPD = m_Reader.ReadInt32();                       pos += 4;           // 4  = number of drifters
            int nps = m_Reader.ReadInt32();                                     pos += 4;           // 4  = number of particles

            // H12
            if (m_ver >= 7300)
            {
                m_model.LPTModule.DrifterXYZScale = m_Reader.ReadInt32();       pos += 4;           // 4  - (Int) XYZ Real Number Scaling, 1000 = meters, 100000 = lat/lon
                m_TimeIsDouble = true;
                m_FieldOffset = 8;                                                                  // Drifter Id - x, y, z, (volume)
            }
            else
            {
                m_TimeIsDouble = false;
                m_FieldOffset = 4;  // Field offset (again) with only 4 bytes before DrifterPositions
            }
            m_HeaderSize = pos;                                 // now  164 or 168
            m_TimeOffset = 0;

            // setup the fields for the timesteps
            int fs = 0;
            fs = AddParam(Parameters.DRIFTER_1_ID, 1, 1, 1, index: 0, typeof(int), 1, fs);
            fs = AddParam(Parameters.DRIFTER_2_X, 1, 1, 1, index: 0, typeof(int), 1, fs);
            fs = AddParam(Parameters.DRIFTER_3_Y, 1, 1, 1, index: 0, typeof(int), 1, fs);
            fs = AddParam(Parameters.DRIFTER_4_Z, 1, 1, 1, index: 0, typeof(int), 1, fs);
            fs = AddParam(Parameters.DRIFTER_5_L, 1, 1, 1, index: 0, typeof(int), 1, fs);
            if (m_model.LPTModule.IsOil())
            {
                fs = AddParam(Parameters.DRIFTER_8_TBP_VOL, 1, 1, 1, index: 0, typeof(int), 1, fs);
                AddParam(Parameters.DRIFTER_6_DENS, 1, 1, 1, index: 0, typeof(int), 1, fs);
                AddParam(Parameters.DRIFTER_7_EMULSIFICATION, 1, 1, 1, index: 0, typeof(int), 1, fs);
                AddParam(Parameters.DRIFTER_10_VISCOSITY, 1, 1, 1, index: 0, typeof(int), 1, fs);
                AddParam(Parameters.DRIFTER_9_MASS, 1, 1, 1, index: 0, typeof(int), 1, fs);
            }
            return true;
        }

        public override double[] ReadTimes(bool forced = false)
        {
            if (m_Times == null || forced)
            {
                if (m_TimeIsDouble)
                {
                    m_Times = ReadTimeDouble(null);
                }
                else
                {
                    m_Times = ReadTimeSingle(null);
                }
                // From the DrifterPosition, store the times.
                m_model.LPTModule.Times = m_Times;
                m_model.LPTModule.DrifterPos = m_positions;
            }
            else // use the cached versions already loaded.
            {
                m_Times = m_model.LPTModule.Times;
            }

            // Allocate the drifter block cache if not done yet.
            int nTimesteps = Times != null ? Times.Length : 1;
            if (m_driftersdata == null)
            {
                m_driftersdata = new List<DrifterPosition>[nTimesteps];
            }

            return Times;
        }

        /// <summary>
        /// Double file format version
        /// </summary>
        /// <param name="diag"></param>
        /// <returns></returns>
        private double[] ReadTimeDouble(IODiagnostic diag = null)
        {
            bool isOpenedFlag = m_IsOpened;
            if (!isOpenedFlag)
                Open();

            if (m_IsOpened)
            {
                long pos = m_HeaderSize + (0) + m_TimeOffset;
                long blockSize = m_BlockSize;
                List<double> times = new List<double>();
                m_Times = new double[1]; // tell the progress system to use 1.
                m_positions = new List<long>();
                IODiagnostic.Instance.SetText("Reading output times...");
                times.Add(m_model.JsonInputData.RunControl.Timing.StartTime);

                try
                {
                    do
                    {
                        m_Stream.Position = pos;

                        m_positions.Add(pos);
                        times.Add(m_Reader.ReadDouble());
                        int nPart = m_Reader.ReadInt32();
                        pos += 8 + 4; // skip time value

                        if (m_ver >= 720 && m_model.LPTModule.IsOil())
                        {
                            pos += nPart * 6 * 4;       // 4 bytes per number, 6 numbers.
                        }
                        else
                        {
                            pos += nPart * 5 * 4;   // no ML on fraction predicted for this version number or no oil at all
                        }

                    } while (pos < m_FileSize);

                    var tLen = times.Count;
                    m_Times = times.ToArray();

                    if (!isOpenedFlag)
                        Close();

                    return m_Times;
                }
                catch
                {
                    var tLen = times.Count;
                    m_Times = times.ToArray();

                    if (!isOpenedFlag)
                        Close();

                    return m_Times;
                }
            }
            else
            {
                if (!isOpenedFlag)
                    Close();
                return null;
            }
        }

        /// <summary>
        /// Single file format version
        /// </summary>
        /// <param name="diag"></param>
        /// <returns></returns>
        private double[] ReadTimeSingle(IODiagnostic? diag = null)
        {
            bool isOpenedFlag = m_IsOpened;
            if (!isOpenedFlag)
                Open(false);

            if (m_IsOpened)
            {
                long pos = m_HeaderSize + (0) + m_TimeOffset;
                long blockSize = m_BlockSize;
                List<double> times = new List<double>();
                m_Times = new double[1]; // tell the progress system to use 1.
                m_positions = new List<long>();
                IODiagnostic.Instance.SetText("Reading output times...");
                times.Add(m_model.JsonInputData.RunControl.Timing.StartTime);

                try
                {
                do
                {
                    m_Stream.Position = pos;

                    m_positions.Add(pos);
                    times.Add(m_Reader.ReadSingle());  // Like the real file and not the actual docs, we get the time first, then the drifter numbers
                    int nPart; // this must come before the position modifier below.
                    if (m_ver < 102)
                    {
                        nPart = m_model.LPTModule.Drifters.Count;   
                    }
                    else
                        nPart = m_Reader.ReadInt32();

                    pos += 8;
                    if (m_ver > 101)
                        pos += 4 * nPart; //  ID as Int
                    if (m_ver > 100)
                        pos += 4 * nPart; // cells as int
                    pos += (20) * nPart;  // x, y , z doubles
                    if (m_ver >= 720 && m_model.LPTModule.IsOil())
                    {
                        pos += nPart * 4;   // ML_SIMULATION present.
                    }

                } while (pos < m_FileSize);
                }
                catch (EndOfStreamException)
                {
                }

                m_Times = times.ToArray();
                
                if (!isOpenedFlag)
                    Close();
                
                return m_Times;
            }
            else
            {
                if (!isOpenedFlag)
                    Close();
                return null;
            }
        }

        /// <summary>
        ///  Reads all drifter positions for the requested timeIdx
        /// </summary>
        /// <param name="parId">parameter to be read, Drifter X, Y, Z, L only so far</param>
        /// <param name="timeIdx">timestep index. NOTE: May introduce an error when an older version of this is requested and applied to a newer version of this?</param>
        /// <param name="m_diag"></param>
        /// <param name="timeValue"></param>
        /// <param name="cmpIdx"></param>
        /// <returns></returns>
        public List<DrifterPosition> ReadData(Parameters parId, int timeIdx, double timeValue = 0 , int cmpIdx = -1, IODiagnostic? m_diag = null)
        {
            ReadTimes(false);
            if (Times == null)
                return null;            
            int nTimes = Times.Length;

            var tIdx = TimeIndex(timeValue, timeIdx) - 1;

            if (tIdx < 0)            
                tIdx = 0;

            if (tIdx > m_positions.Count - 1)
                tIdx = m_positions.Count - 1;

            // use any cached data still available
            if (m_driftersdata is not null && ((double)timeIdx).IsBetween(0, m_driftersdata.Length - 1) && m_driftersdata[timeIdx] is not null)
            {
                return m_driftersdata[timeIdx];
            }

            // small bug fix to prevent not enough space available
            if (!((double)timeIdx).IsBetween(0, m_driftersdata!.Length - 1))
            {
                m_driftersdata = new List<DrifterPosition>[nTimes];
            }           

            bool isOpenedFlag = IsOpened;
            if (!isOpenedFlag)
                Open(false);

            int nDrifters = m_Drifters;  // possibly needs to update after each block is read since this changes!
            try
            {
                if (m_IsOpened && tIdx >= 0 && tIdx < nTimes)
                {
                    long fieldPos = m_HeaderSize + m_FieldOffset;
                    m_Stream.Position = m_positions[tIdx] + m_FieldOffset;
                    
                    if(m_ver >= 102)    // only in H12
                    {
                        nDrifters = m_Reader.ReadInt32();
                        if (nDrifters < 0 || nDrifters > m_model.LPTModule.Drifters.Count)
                        {
                            LimitedLogger.Log("Error: Badly formatted Drifter.OUT file!.");
                            if (!isOpenedFlag)
                                Close();
                            base.Close();
                            return null;
                        }
                    }
                    else
                    {
                        nDrifters = m_model.LPTModule.Drifters.Count;  // no info available so use the number of drifters we have rather than the amount written.
                        if (tIdx == 1)  // Time 0 showed drifters==0 periodically indicating a badly formatted file. Time 1 is when they get placed.
                        {
                            m_Stream.Position = fieldPos + (nDrifters * 5 * 4);     // 1 + x, y, z and ML fields. L is always included.
                        }
                    }

                    IODiagnostic.Instance.Reset(nDrifters);
                    m_driftersdata[timeIdx] = ReadingBlock(nDrifters);
                    IODiagnostic.Instance.Done();

                    if (!isOpenedFlag)
                        Close();

                    return m_driftersdata[timeIdx];
                }
                else
                {
                    if (!isOpenedFlag)
                        Close();
                    return null;
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log("Error: Badly formatted Drifter.OUT file!.");
                if (!isOpenedFlag)
                    Close();
                return null;
            }
        }

        private List<DrifterPosition> ReadingBlock(int nDrifters)
        {
            if (nDrifters == 0) { return null; }    // Possibility for drifters to be zero == do nothing special if none available.

            int byteCount = 0;
            byte[] buffer = null;
            if (m_ver >= 7300)
            {
                int typeSize = 5; // 5 four byte values per Drifter if available 
                if (m_model.LPTModule.IsOil())
                    typeSize = 6;

                buffer = new byte[nDrifters * typeSize];
               
                buffer = m_Reader.ReadBytes(nDrifters * typeSize * 4);
            }

            if (m_model.LPTModule.DrifterXYZScale == 0)
                m_model.LPTModule.DrifterXYZScale = 1;      // avoid dividing by 0.            

            m_DriftersPos = new List<DrifterPosition>();
            double dblScale = 1.0 / m_model.LPTModule.DrifterXYZScale;
            double prog = 0;
            double progX = 0;

            for (int i = 0; i < nDrifters; i++)
            {
                DrifterPosition drifter = new DrifterPosition(m_model, 1);

                if (i % 100 == 0 && m_diag != null)
                {
                    IODiagnostic.Instance.MoveForward(i);
                }
                if (m_ver > 101) // Not included in H11.
                {
                    if (m_ver >= 7300)
                    {
                        drifter.ID = BitConverter.ToInt32(buffer, byteCount);
                        byteCount += 4; // 4 byte integers.
                    }
                    else
                    {
                        drifter.ID = m_Reader.ReadInt32();
                    }
                }
                else
                {
                    drifter.ID = i + 1;
                }

                if (m_ver > 100)  // 100 is the original version which lacks the L values in the output file -- older models DO have it.
                {
                    if(m_ver >= 7300)
                    {
                        drifter.L[0] = BitConverter.ToInt32(buffer,byteCount) - 1; byteCount += 4;
                    }
                    else
                        drifter.L[0] = m_Reader.ReadInt32() - 1;
                }

                if (m_ver >= 7300)
                {
                    drifter.X[0] = dblScale * BitConverter.ToInt32(buffer, byteCount); byteCount += 4;
                    drifter.Y[0] = dblScale * BitConverter.ToInt32(buffer, byteCount); byteCount += 4;
                    drifter.Z[0] = (float)(dblScale * BitConverter.ToInt32(buffer, byteCount)); byteCount += 4;
                }
                else
                {
                    drifter.X[0] = m_Reader.ReadDouble();
                    drifter.Y[0] = m_Reader.ReadDouble();
                    drifter.Z[0] = m_Reader.ReadSingle();
                }

                // ML_SIMULATION if at all present after every thing else.
                if (m_ver >= 720 && m_model.LPTModule.IsOil())
                {
                    if (m_ver >= 7300)
                    {
                        // read in as an integer then convert by 1,000,000 scaling.                        
                        drifter.Volume[0] = BitConverter.ToInt32(buffer, byteCount)/1000000.0F; byteCount += 4;
                    }
                    else
                    {
                        drifter.Volume[0] = m_Reader.ReadSingle(); // This is in the file as written and  may have a dividing factor of 1,000,000 for the actual value. No scaling here.
                    }
                }
                // always add the item to keep the numbers consistent.
                m_DriftersPos.Add(drifter);

            }
            return m_DriftersPos;
        }

        public List<List<DrifterPosition>> ReadTSData(Parameters parId, int timeIdxBegin, ref int timeIdxEnd, out List<int> timeIdxs, IODiagnostic? m_diag = null)
        {            
            ReadTimes(false);
            timeIdxs = null;
            if (Times == null)
                return null;
            int nTimes = Times.Length;

            bool isOpenedFlag = IsOpened;
            timeIdxs = null;
            if (!isOpenedFlag)
                Open(false);
            try
            {
                if (m_IsOpened && parId >= Parameters.DRIFTER_1_ID - 1 && parId <= Parameters.DRIFTER_10_VISCOSITY)
                {
                    
                    long fieldPos = m_HeaderSize + m_FieldOffset;
                    int len = timeIdxEnd - timeIdxBegin + 1;

                    int blockSize = len;

                    IODiagnostic.Instance.Reset(len);
                    int nDrifters = m_Drifters;
                    List<List<DrifterPosition>> ts = new List<List<DrifterPosition>>();
                    int timeIdx = 0;
                    int posIdx = 0;

                    timeIdxs = new List<int>();

                    for (int i = 0; i < len; i++)
                    {
                        timeIdx = i + timeIdxBegin;    // real look up value
                        posIdx = timeIdx - 1;       // subtract for Times Index.

                        if (m_driftersdata is not null && ((double)timeIdx).IsBetween(0, m_driftersdata.Length - 1) && m_driftersdata[timeIdx] is not null)
                        {
                            m_DriftersPos = m_driftersdata[timeIdx];  // saved version.
                            timeIdxs.Add(timeIdx);
                            ts.Add(m_driftersdata[timeIdx]);
                        }
                        else
                        {
                            if (!((double)timeIdx).IsBetween(0, m_driftersdata!.Length - 1))
                            {
                                Array.Resize(ref m_driftersdata, Math.Max(nTimes, timeIdx + 1));
                            }

                            if (Utilities.AskToESC("Loading Data") || !((double)timeIdx).IsBetween(0, m_positions.Count)) // just punch out we reachd the limit.
                            {
                                blockSize = i; // set the new blocksize to what we got
                                timeIdxEnd = timeIdx - 1; // Time index - 1 since Times includes time 0.
                                break;
                            }

                            if (m_diag != null)
                            {
                                IODiagnostic.Instance.SetText("Loading(" + Times[timeIdxEnd].ToString("F3") + "): " + Times[timeIdx].ToString("F3"));
                                IODiagnostic.Instance.MoveForward(i);
                            }

                            if (posIdx >= 0 && posIdx < m_positions.Count)
                            {
                                m_Stream.Position = m_positions[posIdx] + m_FieldOffset;

                                if (m_ver >= 102)    // only in H12
                                {
                                    nDrifters = m_Reader.ReadInt32();
                                }
                                else
                                {
                                    nDrifters = m_model.LPTModule.Drifters.Count;  // no info available so use the number of drifters we have rather than the amount written.
                                    if (posIdx == 1)  // Time 0 showed drifters==0 periodically indicating a badly formatted file. Time 1 is when they get placed.
                                    {
                                        m_Stream.Position = fieldPos + (nDrifters * 5 * 4);
                                    }
                                }

                                m_driftersdata[timeIdx] = ReadingBlock(nDrifters);
                                if (m_driftersdata[timeIdx] is not null)
                                {
                                    ts.Add(m_driftersdata[timeIdx]);  // contains a block of data
                                    timeIdxs.Add(timeIdx);
                                }
                            }
                        }
                    }
                    
                    IODiagnostic.Instance.Done();

                    if (!isOpenedFlag)
                        Close();
                    return ts; // Times are drifterpos

                }
                else
                {
                    if (!isOpenedFlag)
                        Close();
                    return null; // No data
                }
            }
            catch
            {
                if (!isOpenedFlag)
                    Close();
            }

            return null;
        }
    }

}
