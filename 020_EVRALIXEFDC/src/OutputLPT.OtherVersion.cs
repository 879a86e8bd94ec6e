using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using OpenTK.Mathematics;
using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    ///Output class for Eulerian-Lagerian transportation(LPT) model.
    ///LPT is a component extension of EFDC model.
    /// </summary>
    /// <seealso cref="EVRALIX.EFDC.Output" />
    public class OutputLPT : Output
    {
        // IsOil must be integer for stream reading
        private int m_IsOil;    // =0: for no oil  =1: for oil
        /// <summary>
        /// Number of drifter records per snapshot; the 8400 header overwrites it, and ReadData
        /// falls back to it when a block stores no count.
        /// </summary>
        private int m_Drifters;

        // Drifters count in the defined area
        private int m_Scale;    // scale for positions

        /// <summary>
        /// Stream offset of each snapshot block, in the same order as the times after the first;
        /// index i points at the block for time index i + 1.
        /// </summary>
        private List<long> m_positions;
        //for binary read and write
        protected float[][][] m_data;
        // data array
        private IODiagnostic m_diag;
        //progress bar
        protected List<DrifterPosition> m_DriftersPos;
        /// <summary>
        /// Cache of decoded snapshots, indexed by time index; a null slot means that snapshot has
        /// not been read yet.
        /// </summary>
        protected List<DrifterPosition>[] m_driftersdata;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputLPT" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="diag">The diag.</param>
        public OutputLPT(Model model, string fileName = "", IODiagnostic diag = null)
            : base(model, fileName)
        {
            // Files at version 8400 take the self-describing header path in Open; all other
            // versions go through ScanData7300.
            m_verMax = 8400;
            // limited verson(revision)
            m_model = model;
            m_HeaderSize = 160;
            // initial value
            m_TimeOffset = 4;
            // skip block size
            m_FieldOffset = 8;
            // skip block size
            m_CellSize = 4;
            // size of the float/integer type
            m_DriftersPos = m_model.LPTModule.Drifters;
            // positions
            m_Drifters = m_model.LPTModule.Drifters.Count;
            // drifters
            m_positions = m_model.LPTModule.DrifterPos;

            if (string.IsNullOrEmpty(fileName))
            {
                // With no file name given, the reader points at the drifter file in the model's
                // output folder.
                m_FileName = Path.Combine(model.WorkPath, @"#output\EE_DRIFTER.OUT");
            }

            m_diag = diag;
            // process manager
        }

        /// <summary>
        /// Opens the output file.
        /// </summary>
        /// <param name="isScan">if set to <c>true</c> [is scan].</param>
        public override void Open(bool isScan = false)
        {
            Open(m_FileName, isScan);
        }

        /// <summary>
        /// Opens the output file using specified file name and flag for scan.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isScan">if set to <c>true</c> [is scan].</param>
        public override void Open(string fileName, bool isScan = false)
        {
            // A missing file leaves the reader unopened, so later reads see m_IsOpened false and
            // return null.
            if (!File.Exists(fileName))
            {
                return;
            }

            base.Open(fileName); // just open the file

            // The scan runs only once per instance and only when asked for, so repeated opens do
            // not rebuild m_items.
            if (!m_IsOpened || !isScan || m_IsScanned)
            {
                return;
            }
            m_items.Clear();
            // we will re-create this list after scanning

            if (m_ver < 100)
            {
                // Versions below 100 are read with the layout of version 100, which has a 160-byte
                // preamble.
                m_ver = 100;  // older version defaults to original version
            }

            if(m_ver == 8400)
            {
                m_IsScanned = ScanData8400();  // read the data and organize it
            }
            else
            {
                m_IsScanned = ScanData7300();  // read the data and organize it
            }
            m_FileName = fileName;
        }

        /// <summary>
        /// Scans the header and blocks in file 'EE_DRIFTER.OUT'.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if reading the file is successfully done, otherwise <c>false</c>.
        /// </returns>
        public bool ScanData8400()
        {
            // The 8400 header stores its own size first; it replaces the 160 set in the
            // constructor, so later offsets start after the real header.
            m_HeaderSize = m_Reader.ReadInt32();    // 160 may updated in Ver 10
            m_Drifters = m_Reader.ReadInt32();   // Drifters count in the defined area
            m_KC = m_Reader.ReadInt32();
            m_Scale = m_Reader.ReadInt32();      // scale for positions
            m_model.LPTModule.DrifterXYZScale = m_Scale;
            m_IsOil = m_Reader.ReadInt32();      // =0: for no oil  =1: for oil
            // From version 7300 on, snapshot times are stored as 8-byte doubles, and the field
            // offset of 8 skips that time value.
            m_TimeIsDouble = true;
            m_TimeOffset = 0;                    //Different with position_E.out
            m_FieldOffset = 8;                   //Different with position_E.out

            int offset = 0;
            // Each AddParam returns the next free offset, so the order of these calls fixes where
            // each parameter sits in a record.
            offset = AddParam(Parameters.LPT_Count, 1, 1, 1, 0, typeof(int), 1, offset);
            offset = AddParam(Parameters.LPT_LLA, 1, 1, 1, 0, typeof(int), 1, offset);
            offset = AddParam(Parameters.LPT_X, 1, 1, 1, 0, typeof(int), 1, offset);
            offset = AddParam(Parameters.LPT_Y, 1, 1, 1, 0, typeof(int), 1, offset);
            offset = AddParam(Parameters.LPT_Z, 1, 1, 1, 0, typeof(int), 1, offset);
            if (m_IsOil == 1)
            {
                // The oil parameters after Volume all start at the offset returned for Volume,
                // because the chained return values are not kept past that point.
                offset = AddParam(Parameters.LPT_Volume, 1, 1, 1, 0, typeof(int), 1, offset);
                AddParam(Parameters.LPT_Density, 1, 1, 1, 0, typeof(int), 1, offset);
                AddParam(Parameters.LPT_Thickness, 1, 1, 1, 0, typeof(int), 1, offset);
                AddParam(Parameters.LPT_Volume_Thickness, 1, 1, 1, 0, typeof(int), 1, offset);
                AddParam(Parameters.LPT_Weight, 1, 1, 1, 0, typeof(int), 1, offset);

            }
            // definition of parameter locations in binary results

            return true;
        }

        /// <summary>
        /// Scan lagerian particle output file (EE_DRIFTER.OUT)
        /// </summary>
        /// <returns></returns>
        /// Case 1: version under 7.3
        ///         header size:160 bytes before version,
        ///         Drifters(4), KC(4). (8bytes) after version
        /// Case 2: version 7.3 and above
        ///         Drifter Scale added. (4bytes, total 12 bytes) after version
        /// Case 3: If Oil module is used
        ///         oil layer thickness and oil-just-released mass added
        public bool ScanData7300()
        {
            // The starting offset depends on version: 160 bytes for version 100 and 164 for
            // version 101 and above; anything else starts at 0.
            long offset = 0;
            // manually calculated the initial offset
            if (m_ver == 100)
            {
                offset = 160;     // original file size; has preceding empty 160 bytes
            }
            else if (m_ver >= 101)
            {
                offset = 164;     // updated file size; has preceding empty 160 bytes
                                  // need subtraction for this base with File_INIT.out
            }
            // extract global data attributions for multiple-versions
            m_Stream.Position = offset;
            // The fields after the preamble are read in file order, and offset advances by 4 for
            // each one, so m_HeaderSize ends just past the last field read.
            m_model.LPTModule.NPD = m_Reader.ReadInt32(); offset += 4;
            // number of layer
            int iOil         = m_Reader.ReadInt32(); offset += 4;
            // if oil is on
            if (m_ver >= 7300)
            {
                // The position scale is present only from version 7300; stored integer coordinates
                // are later divided by it.
                m_model.LPTModule.DrifterXYZScale = m_Reader.ReadInt32();
                offset += 4;
                // set data reading variable for different version
                m_TimeIsDouble = true;
                m_FieldOffset = 8;          // skip block size: int is 4-byte; double is 8-byte
            }
            else
            {
                // set data reading variable for different version
                m_TimeIsDouble = false;
                m_FieldOffset = 4;          // skip block size: int is 4-byte; double is 8-byte
            }

            // For example, version 7300 gives a header of 164 + 4 + 4 + 4 = 176 bytes.
            m_HeaderSize = offset;          // 160 may updated in Ver 10
            m_TimeOffset = 0;               //Different with position_E.out
            int offset_Count = 0;
            offset_Count = AddParam(Parameters.LPT_Count, 1, 1, 1, 0, typeof(int), 1, offset_Count);
            int offset_LLA = AddParam(Parameters.LPT_LLA, 1, 1, 1, 0, typeof(int), 1, offset_Count);
            int offset_X = AddParam(Parameters.LPT_X, 1, 1, 1, 0, typeof(int), 1, offset_LLA);
            int offset_Y = AddParam(Parameters.LPT_Y, 1, 1, 1, 0, typeof(int), 1, offset_X);
            int offset_Z = AddParam(Parameters.LPT_Z, 1, 1, 1, 0, typeof(int), 1, offset_Y);
            // Here oil output depends on the model's LPT settings rather than a flag in the file,
            // unlike the 8400 header.
            if (m_model.LPTModule.IsOil())
            {
                int offset_Vol  = AddParam(Parameters.LPT_Volume, 1, 1, 1, 0, typeof(int), 1, offset_Z);
                AddParam(Parameters.LPT_Density, 1, 1, 1, 0, typeof(int), 1, offset_Vol);
                AddParam(Parameters.LPT_Thickness, 1, 1, 1, 0, typeof(int), 1, offset_Vol);
                AddParam(Parameters.LPT_Volume_Thickness, 1, 1, 1, 0, typeof(int), 1, offset_Vol);
                AddParam(Parameters.LPT_Weight, 1, 1, 1, 0, typeof(int), 1, offset_Vol);
            }

            return true;
        }

        /// <summary>
        /// read times from output file
        /// </summary>
        /// <param name="forced">flag to force re-read</param>
        /// <param name="diag">Diagnositc/progress bar object</param>
        /// <returns></returns>
        public override double[] ReadTimes(bool forced = false, IODiagnostic diag = null)
        {
            // The single '|' evaluates both sides; the result matches '||' here because both
            // operands are plain bools.
            if (m_Times == null | forced)
            {
                // use extended attribute for determine
                if (m_TimeIsDouble)
                {
                    m_Times = ReadTimeDouble(diag);
                }
                else
                {
                    m_Times = ReadTimeSingle(diag);
                }
                // Times and block offsets are stored on the module so that another reader of the
                // same module can reuse them without rescanning.
                m_model.LPTModule.Times = m_Times;
                m_model.LPTModule.DrifterPos = m_positions;    // Copy for position reads
            }
            else
            {
                m_Times = m_model.LPTModule.Times;
            }
            // The cache is sized only the first time. A later forced re-read that finds more
            // snapshots keeps the old array until ReadData replaces it.
            int idMax = (Times != null) ? Times.Length : 1;
            if (m_driftersdata == null)
            {
                m_driftersdata = new List<DrifterPosition>[idMax];    // Copy for position reads
            }
            return Times;
        }

        /// <summary>
        /// Reads the time series in double precision (EFDC official version)
        /// </summary>
        private double[] ReadTimeDouble(IODiagnostic diag = null)
        {
            // A file opened here is closed again before returning; a file the caller already had
            // open stays open.
            bool opened = m_IsOpened;
            if (!opened)
            {
                Open(false);
            }

            if (m_IsOpened)
            {
                long offset = m_HeaderSize;
                long blockSize = m_BlockSize;
                offset += m_TimeOffset;
                List<double> result = new List<double>();
                m_Times = new double[1];
                m_positions = new List<long>();

                if (diag != null)
                {
                    diag.Text = "Reading output times...";
                }

                // Element 0 is the model start time and has no block in the file, so Times is
                // always one longer than m_positions.
                result.Add(m_model.Timing.TBEGIN);

                try
                {
                    do
                    {
                        m_Stream.Position = offset;
                        m_positions.Add(offset);
                        // Each block begins with a double time and then an int particle count; the
                        // count fixes how far the block reaches.
                        result.Add(m_Reader.ReadDouble());

                        // There is a read step here
                        int nPD = m_Reader.ReadInt32();

                        // For example, 100 particles without oil take 12 + 100 * 5 * 4 = 2012
                        // bytes, and with oil from version 720 on, 12 + 2400 = 2412 bytes.
                        offset += 12;   // Double + int
                        if (m_ver >= 720 && m_model.LPTModule.IsOil())
                            offset += nPD * 6 * 4;
                        else
                            offset += nPD * 5 * 4;
                    }
                    while (offset < m_FileSize);
                    int nTimes = result.Count;
                    m_Times = result.ToArray();
                    if (!opened)
                    {
                        Close();
                    }
                    return m_Times;
                }
                catch
                {
                    //We don't give up, must read until here...                    
                    int nTimes = result.Count;
                    // A read past the end of a truncated last block throws, and ending up here
                    // keeps every time read before the failure.
                    m_Times = result.ToArray();
                    if (!opened)
                    {
                        Close();
                    }
                    return m_Times;
                }
            }
            else
            {
                if (!opened)
                {
                    Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Reads the time series in Single precision (future compatability: version 10?)
        /// </summary>
        private double[] ReadTimeSingle(IODiagnostic diag = null)
        {
            bool opened = m_IsOpened;
            if (!opened)
            {
                Open(false);
            }

            if (m_IsOpened)
            {
                long offset = m_HeaderSize;

                long blockSize = m_BlockSize;
                offset = offset + m_TimeOffset;
                List<double> result = new List<double>();
                m_Times = new double[1];
                m_positions = new List<long>();

                if (diag != null)
                {
                    diag.Text = "Reading output times...";
                }

                result.Add(m_model.Timing.TBEGIN);
                // EFDC itself computes beginning time
                try
                {
                do
                {
                    m_Stream.Position = offset;
                    m_positions.Add(offset);
                    result.Add(m_Reader.ReadSingle());      // time value

                    // For 720: particle count in block wasn't written, so have to read from model object
                    int nLagParticles;
                    // Versions below 102 do not store a particle count in each block, so the
                    // model's drifter count is used for every block.
                    if(m_ver < 102)
                    {
                        nLagParticles = m_model.LPTModule.Drifters.Count;
                    } else
                    {
                        // On read, nLagParticles is also count of the number of points stored in the time block.
                        nLagParticles = m_Reader.ReadInt32();
                    }

                    // The 4-byte int is counted even when the count was not read from the file.
                    offset += 8;            // 4-byte float + 4-byte int value                                                      
                    if (m_ver > 101)
                        offset += 4 * nLagParticles;      // particle id number
                    if (m_ver > 100)
                        offset += 4 * nLagParticles;      // LPT layer
                    // Five 4-byte values per particle are counted for the location fields.
                    offset += 5 * 4 * nLagParticles;  // particle locations
                    if (m_ver >= 720 && m_model.LPTModule.IsOil())
                        offset += nLagParticles * 4;  // oil volume values

                } while (offset < m_FileSize);
                }
                catch (EndOfStreamException)
                {
                }

                m_Times = result.ToArray();
                if (!opened)
                {
                    Close();
                }

                return m_Times;
            }
            else
            {
                if (!opened)
                {
                    Close();
                }
                return null;
            }
        }


        /// <summary>
        /// Reads nmodel data from lagerian particle output file (EE_DRIFTER.OUT)
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="timeIdx">index >=1 for output file</param>
        /// <param name="m_diag"></param>
        /// <returns></returns>
        /// Case 2: version 7.3
        ///         drifter ID added  (before LLA)
        ///         drifterScale Factor added   (after ver)
        /// Case 3: If Oil module is used
        ///         oil volume added
        public List<DrifterPosition> ReadData(Parameters parId, int timeIdx, double timeValue = 0, int cmpIdx = -1, IODiagnostic m_diag = null)
        {
            ReadTimes(false, m_diag);
            // determines m_positions
            if (Times == null)
            {
                return null;
            }
            int timeLength = Times.Length;

            // TimeIndex counts Times, whose element 0 has no block, so subtracting 1 maps it onto
            // m_positions; the result is clamped to the valid range.
            int iTimePos = TimeIndex(timeValue, timeIdx, m_diag) - 1;
            if (iTimePos < 0)
            {
                iTimePos = 0;
            }
            if (iTimePos > m_positions.Count - 1)
            {
                iTimePos = m_positions.Count - 1;
            }

            // Look if the dataset is already in the database
            if (m_driftersdata != null && Utilities.IsBetween(timeIdx, 0, m_driftersdata.Length - 1) && m_driftersdata[timeIdx] != null) { return m_driftersdata[timeIdx]; }
            // When timeIdx lies outside the cache, the cache is replaced by a new array sized to
            // Times, which discards every cached snapshot.
            if (!Utilities.IsBetween(timeIdx, 0, m_driftersdata.Length - 1)) { m_driftersdata = new List<DrifterPosition>[timeLength]; }

            bool opened = IsOpened;
            if (!opened)
            {
                Open(false);
            }

            int nDrifters = m_Drifters;
            try
            {
                if (m_IsOpened && iTimePos >= 0 && iTimePos < timeLength)
                {
                    long posM = m_HeaderSize + m_FieldOffset; // posM is the position of the size block of each step

                    // Skipping m_FieldOffset bytes passes over the time value and leaves the
                    // stream at the per-block particle count.
                    m_Stream.Position = m_positions[iTimePos] + m_FieldOffset;  // Move to the 2nd block.
                    if (m_ver >= 102)  // There are better ways to do this (i.e., read header data for min version)
                    {
                        nDrifters = m_Reader.ReadInt32();
                        // A count that is negative or larger than the model's drifter list is
                        // treated as a corrupt file, and no data is returned.
                        if (nDrifters < 0 || nDrifters > m_model.LPTModule.Drifters.Count)
                        {
                            Console.WriteLine("Error: Badly formatted Drifter.OUT file!.");
                            if (!opened) { Close(); }
                            base.Close();
                            return null;
                        }
                    }
                    else
                    {
                        nDrifters = m_model.LPTModule.Drifters.Count;
                        // For older files the second block is placed from the header, one 20-byte
                        // record per drifter after the first block.
                        if (iTimePos == 1) { m_Stream.Position = posM + nDrifters * 20; }
                        // Note: This skips past the first site of data written to EE_POS
                        // Position now points to the start of the data block (ie. drifter particle data)
                    }

                    if (m_diag != null)
                    {
                        m_diag.Reset(nDrifters);
                    }

                    // Note: DrifterPositions created as reads in particle data.
                    m_driftersdata[timeIdx] = ReadingBlock(nDrifters);  // Relative position to block

                    if (m_diag != null)
                    {
                        m_diag.Done();
                    }
                    if (!opened)
                    {
                        Close();
                    }
                    return m_driftersdata[timeIdx];
                }
                else
                {
                    if (!opened)
                    {
                        Close();
                    }
                    return null;
                }
            }
            catch (Exception)
            {
                // Any read failure is reported as a bad file and returns null; the cache slot for
                // this time stays empty.
                Console.WriteLine("Error: Badly formatted Drifter.OUT file!.");
                if (!opened) { Close(); }
                return null;
            }

        }

        private List<DrifterPosition> ReadingBlock(int nDrifters)
        {
            // Zero drifters gives null rather than an empty list, and callers treat null as no
            // data.
            if (nDrifters == 0)
                return null;

            int bufferIdx = 0;
            // scale definition did not change (in ver 720): even if grid doesn't change
            byte[] buffer = null;
            if (m_ver >= 7300)
            {
                // if Oil module is on, there is one extra oil volume value per drifter
                int n = (m_model.LPTModule.IsOil()) ? 6 : 5;
                buffer = new byte[nDrifters * n];
                // ReadBytes allocates its own array, so the array created on the line above is
                // replaced.
                buffer = m_Reader.ReadBytes(nDrifters * 4 * n);
            }

            if (m_model.LPTModule.DrifterXYZScale == 0)
            {
                // A zero scale would cause a division by zero below, so it is treated as 1, which
                // means no scaling.
                m_model.LPTModule.DrifterXYZScale = 1;
            }

            m_DriftersPos = new List<DrifterPosition>();
            double a = 0;
            double b = 0;
            for (int i = 0; i < nDrifters; i++)
            {
                // A new list is built on every call; cached snapshots hold their own lists and are
                // not shared.
                DrifterPosition drifter = new DrifterPosition(m_model, 1);
                if (i % 100 == 0 && m_diag != null)
                {
                    m_diag.MoveForward(i);
                }

                // Particle ID
                if (m_ver > 101)  // ID
                {
                    if (m_ver >= 7300)
                    {
                        drifter.ID = BitConverter.ToInt32(buffer, bufferIdx);
                        bufferIdx += 4;
                    }
                    else
                    {
                        drifter.ID = m_Reader.ReadInt32();
                    }
                }
                else
                {
                    // Files before version 102 store no IDs, so drifters are numbered from 1 in
                    // file order.
                    drifter.ID = (int)(i + 1);
                }

                // Layer
                if (m_ver > 100)  // LPT Layer
                {
                    if (m_ver >= 7300)
                    {
                        // The file stores 1-based layers; subtracting 1 makes them 0-based.
                        drifter.L[0] = BitConverter.ToInt32(buffer, bufferIdx) - 1;
                        // Offset by -1 for 0 starting indexes
                        bufferIdx += 4;
                    }
                    else
                    {
                        drifter.L[0] = (int)m_Reader.ReadInt32() - 1;
                        // Offset by -1 for 0 starting indexes
                    }
                }

                // Cartesian Locations
                if (m_ver >= 7300)  // Position
                {
                    // Positions are fixed-point integers. For example, with a scale of 1000, a
                    // stored 123456 becomes 123.456.
                    double scale = 1f / m_model.LPTModule.DrifterXYZScale;
                    drifter.X[0] = scale * BitConverter.ToInt32(buffer, bufferIdx);
                    bufferIdx += 4;
                    drifter.Y[0] = scale * BitConverter.ToInt32(buffer, bufferIdx);
                    bufferIdx += 4;
                    drifter.Z[0] = (float)(scale * BitConverter.ToInt32(buffer, bufferIdx));
                    bufferIdx += 4;
                }
                else
                {
                    // Before version 7300 the locations are read as double X, double Y and float Z
                    // straight from the stream.
                    drifter.X[0] = m_Reader.ReadDouble();
                    drifter.Y[0] = m_Reader.ReadDouble();
                    drifter.Z[0] = m_Reader.ReadSingle();
                }

                // Oil Volume
                if (m_ver >= 720 && m_model.LPTModule.IsOil())  // Oil
                {
                    if (m_ver >= 7300)
                    {
                        // Volume is stored as an integer in millionths, so a stored 2500000
                        // becomes 2.5.
                        drifter.Volume[0] = (float)BitConverter.ToInt32(buffer, bufferIdx) / (float)1000000;
                        bufferIdx += 4;
                    }
                    else
                    {
                        drifter.Volume[0] = (float)m_Reader.ReadSingle();
                    }
                }

                m_DriftersPos.Add(drifter);
            }

            return m_DriftersPos;
        }

        public List<List<DrifterPosition>> ReadTSData(Parameters parId, int timeIdxBegin, ref int timeIdxEnd, out List<int> timeIdxs, IODiagnostic m_diag = null)
        {
            ReadTimes(false, m_diag);
            timeIdxs = null;
            if (Times == null)
                return null;
            int timeLength = Times.Length;
            bool opened = IsOpened;
            if (!opened)
            {
                Open(false);
            }

            try
            {
                // Only parameters from LPT_Count through LPT_CCF are served; any other parameter
                // returns null.
                if (m_IsOpened && parId >= Parameters.LPT_Count && parId <= Parameters.LPT_CCF)
                {
                    long posM = m_HeaderSize + m_FieldOffset; // posM is the position of the size block of each step
                    // The range is inclusive, so a request for indexes 3 to 5 gives nStep = 3.
                    int nStep = timeIdxEnd - timeIdxBegin + 1;
                    int steps = nStep;
                    if (m_diag != null)
                    {
                        m_diag.Reset(nStep);
                    }

                    int drifters = m_Drifters;
                    List<List<DrifterPosition>> _driftersdata = new List<List<DrifterPosition>>();
                    int timepos = 0;
                    int i = 0;
                    timeIdxs = new List<int>();
                    for (int j = 0; j < nStep; j++)
                    {
                        int m = j + timeIdxBegin;
                        timepos = m - 1;
                        if (m_driftersdata != null && Utilities.IsBetween(m, 0, m_driftersdata.Length - 1) && m_driftersdata[m] != null)
                        {
                            m_DriftersPos = m_driftersdata[m];
                            timeIdxs.Add(m);
                            _driftersdata.Add(m_driftersdata[m]);
                        }
                        else
                        {
                            if (!Utilities.IsBetween(m, 0, m_driftersdata.Length - 1))
                            {
                                // The cache is replaced by an array sized to Times, which drops
                                // earlier snapshots.
                                m_driftersdata = new List<DrifterPosition>[timeLength];
                            }

                            // On escape or past the last stored block, timeIdxEnd is cut back to
                            // the last step read.
                            if (Utilities.AskToESC("Loading Data") || !Utilities.IsBetween(m, 0, m_positions.Count))
                            {
                                nStep = j;
                                timeIdxEnd = m - 1;
                                break;
                            }

                            if (m_diag != null)
                            {
                                // Times[timeIdxEnd] is evaluated every time progress is shown, so
                                // timeIdxEnd must be a valid index into Times.
                                m_diag.Text = "Loading(" + Times[timeIdxEnd].ToString("F3") + "): " + Times[m].ToString("F3");
                                m_diag.MoveForward(j);
                            }

                            // Steps with no block in the file are skipped silently and do not
                            // appear in timeIdxs.
                            if (timepos >= 0 && timepos < m_positions.Count)
                            {
                                m_Stream.Position = m_positions[timepos] + m_FieldOffset;  // Move to the 2nd block.

                                if (m_ver >= 102)  // There are better ways to do this (i.e., read header data for min version)
                                {
                                    drifters = m_Reader.ReadInt32();
                                }
                                else
                                {
                                    drifters = m_model.LPTModule.Drifters.Count;
                                    if (timepos == 1) { m_Stream.Position = posM + drifters * 20; }
                                    // Note: This skips past the first site of data written to EE_POS
                                }

                                m_driftersdata[m] = ReadingBlock(drifters);
                                // Empty snapshots are left out of both result lists, so timeIdxs
                                // stays aligned with the returned lists.
                                if (m_driftersdata[m] != null)
                                {
                                    _driftersdata.Add(m_driftersdata[m]);
                                    timeIdxs.Add(m);
                                }
                            }
                        }
                    }

                    if (m_diag != null)
                    {
                        m_diag.Done();
                    }
                    if (!opened)
                    {
                        Close();
                    }
                    return _driftersdata;
                }
                else
                {
                    if (!opened)
                    {
                        Close();
                    }
                    return null;
                }
            }
            catch
            {
                // Any exception closes a file opened here and returns null, including any partly
                // read results.
                if (!opened) { Close(); }
            }
            return null;
        }
    }
}
