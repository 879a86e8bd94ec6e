/*
 * Reads a binary model output file made of a header followed by equal-sized snapshot blocks, and
 * hands back per-parameter values for all or selected cells and layers. Open reads the leading
 * Int32 version and rejects files newer than m_verMax; every byte position is then computed from
 * m_HeaderSize, m_BlockSize, m_TimeOffset and m_FieldOffset, which this class only zeroes, so they
 * must be filled before any read. AddParam records each parameter's offset, size and class/layer
 * counts in m_items, and ReadDataWC_ByPar and ReadCell_084 use those records to find and decode
 * the floats. ReadTimes builds the snapshot time list, first trying to reuse the WS file's times
 * and otherwise scanning the first value of every block. Most readers open the file themselves
 * when it is closed and close it again afterwards, so callers may use them either way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Grid;
using System.Runtime.InteropServices;

namespace EVRALIX.EFDC
{
    public abstract class Output
    {
        #region Members

        /// <summary>
        /// True only between an Open that found a non-empty file with an accepted version and the
        /// next Close; readers check it to decide whether to close after reading.
        /// </summary>
        protected bool m_IsOpened = false;
        protected bool m_IsScanned = false;

        protected Model m_model;
        /// <summary>
        /// Created only in Open and only for a non-empty file, so reads before a successful Open
        /// fail on the null-forgiving access.
        /// </summary>
        protected FileStream? m_Stream;
        protected BinaryReader? m_Reader;
        /// <summary>
        /// Byte length from FileInfo at Open; it bounds SnapShots, Goto and GetCellData_083.
        /// </summary>
        protected long m_FileSize = 0;
        /// <summary>
        /// First Int32 of the file; compared against 7300, 8300 and m_verMax.
        /// </summary>
        protected int m_ver;
        /// <summary>
        /// Zero disables the upper version limit in CheckVersion.
        /// </summary>
        protected int m_verMax;
        protected int m_IC = 0;
        protected int m_JC = 0;
        /// <summary>
        /// Cell count from the file header; HeaderMatchesGrid refuses the file when it differs from
        /// the grid's LC, and GetCellPositionSGZ sums over it.
        /// </summary>
        protected int m_LC = 0;
        /// <summary>
        /// Layer count; an item whose layer count equals it is read with each cell starting at its
        /// own KL-1 layer.
        /// </summary>
        protected int m_KC;
        protected int m_KB;
        protected int m_NSED;
        protected int m_NSED2;
        protected int m_NSND;
        protected int m_NDYE = 1;
        protected int m_NTOX;
        /// <summary>
        /// Seven transport flags; the Has* properties below give the meaning of each index, and a
        /// value above zero means the quantity is present.
        /// </summary>
        protected int[] m_IsTran = new int[7];

        /// <summary>
        /// Count of stored cell-layer values; when non-zero it sets the read length and class
        /// stride for full-layer items.
        /// </summary>
        protected int m_Cell3D;
        protected int m_IGRIDV;

        /// <summary>
        /// Bytes before the first snapshot block; snapshot i starts at m_HeaderSize + i *
        /// m_BlockSize.
        /// </summary>
        protected long m_HeaderSize = 0;
        protected int m_LayerSize = 0;  // for each time step
        protected int m_CellSize = 0;   // for each time step
        protected long[] m_CellSize83;  // for each time step
        /// <summary>
        /// Per-cell cache of byte offsets from GetCellPositionSGZ; zero means not yet computed.
        /// </summary>
        protected long[] m_CellOffset;
        /// <summary>
        /// Bytes in one snapshot block; SnapShots and every seek depend on it.
        /// </summary>
        protected long m_BlockSize = 0; // for each time step
        /// <summary>
        /// Bytes of field data that ReadBuffer takes from one block.
        /// </summary>
        protected long m_FieldSize = 0; // for each time step
        /// <summary>
        /// Offset of the snapshot time inside each block.
        /// </summary>
        protected int m_TimeOffset = 0;
        /// <summary>
        /// Offset of the field data inside each block; item offsets from AddParam are relative to
        /// it.
        /// </summary>
        protected int m_FieldOffset = 0; // for each time step
        protected double[]? m_Times;
        /// <summary>
        /// Selects 8-byte double or 4-byte single snapshot times.
        /// </summary>
        protected bool m_TimeIsDouble;
        /// <summary>
        /// Snapshot index whose field bytes sit in m_Buffer; -1 means none loaded.
        /// </summary>
        protected long m_TimeIdx = -1;
        protected byte[]? m_Buffer;

        /// <summary>
        /// Keyed by parameter; AddParam keeps the first entry for an id, and HeaderMatchesGrid
        /// clears it.
        /// </summary>
        protected Dictionary<Parameters, OutputItem> m_items = new Dictionary<Parameters, OutputItem>();
        protected string m_FileName = string.Empty;
        /// <summary>
        /// When true, ReadTimes does not fetch the WS output's times for matching.
        /// </summary>
        protected bool m_isWS;
        protected float[]? m_SedDia;
        /// <summary>
        /// Once false, CheckVersion fails at once without showing its dialog again.
        /// </summary>
        protected bool m_VersionValid = true;

        public string ErrorMessage = string.Empty;
        /// <summary>
        /// Must be true for ReadCell_084 to use the packed per-cell layer layout.
        /// </summary>
        public bool ComputedSGZ;
        public bool ForceSGZ = true;
        // Bulk-read byte cap for the strided time column (see ReadTimeColumn).
        protected const long BulkTimeScanBlockLimit = 65_536;
        /// <summary>
        /// Bytes per bulk read in ReadTimeColumn; a block at the 65,536-byte limit gives 4,194,304
        /// / 65,536 = 64 blocks per read.
        /// </summary>
        protected const int BulkTimeScanSpanBytes = 4_194_304;

        #endregion Members

        #region Properties

        public int Version
        {
            get { return m_ver; }
        }
        public bool IsOpened
        {
            get { return m_IsOpened; }
        }
        public bool IsScanned
        {
            get { return m_IsScanned; }
        }

        public int LC
        {
            get { return m_LC; }
        }
        public int KC
        {
            get { return m_KC; }
        }
        public int KB
        {
            get { return m_KB; }
        }

        public bool HasSalinity { get { return m_IsTran[0] > 0; } }
        public bool HasTemperature { get { return m_IsTran[1] > 0; } }
        public bool HasDye { get { return m_IsTran[2] > 0; } }
        public bool HasShellfish { get { return m_IsTran[3] > 0; } }
        public bool HasToxics { get { return m_IsTran[4] > 0; } }
        public bool HasCohesive { get { return m_IsTran[5] > 0; } }
        public bool HasNoncohesive { get { return m_IsTran[6] > 0; } }
        public bool HasSediment { get { return m_IsTran[5] > 0 || m_IsTran[6] > 0; } }

        public int NSED
        {
            get { return m_NSED; }
            set { m_NSED = value; }
        }
        public int NSED2
        {
            get { return m_NSED2; }
            set { m_NSED2 = value; }
        }
        public int NSND
        {
            get { return m_NSND; }
            set { m_NSND = value; }
        }
        public int NTOX
        {
            get { return m_NTOX; }
            set { m_NTOX = value; }
        }

        public Dictionary<Parameters, OutputItem> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        public double[]? Times
        {
            get { return m_Times; }
            set { m_Times = value; }
        }
        public float[]? SedDia
        {
            get { return m_SedDia; }
            set { m_SedDia = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Needs a model with a grid, since m_CellOffset is sized from its cell count; no file is
        /// touched until Open.
        /// </summary>
        public Output(Model model, string fileName = "")
        {
            m_model = model;

            m_IsOpened = false;
            m_IsScanned = false;
            m_IC = 0;
            m_JC = 0;
            m_LC = 0;
            m_FileSize = 0;

            m_HeaderSize = 0;
            m_CellSize = 0;
            m_BlockSize = 0;
            m_TimeOffset = 0;
            m_FieldOffset = 0;

            m_IsTran = new int[7];
            m_NSED = 0;
            m_NSED2 = 0;
            m_NSND = 0;
            m_KB = 0;
            m_KC = 0;
            m_NTOX = 0;

            m_FileName = fileName;
            // Open sizes this again, so the cache always matches the grid at open time.
            m_CellOffset = new long[m_model.Grid.LC];
        }

        #endregion Constructors

        #region Methods

        public void SetFileName(string filename)
        {
            m_FileName = filename;
        }

        public virtual void Open(bool isScan = false)
        {
            Open(m_FileName, isScan);
        }
        /// <summary>
        /// A missing or empty file returns without opening and leaves m_IsOpened as it was;
        /// exceptions are logged, not thrown, so callers must check IsOpened.
        /// </summary>
        public virtual void Open(string fileName, bool isScan = false)
        {
            try
            {
                if (!File.Exists(fileName))
                    return;

                m_FileName = fileName;

                FileInfo fi = new FileInfo(m_FileName);
                m_FileSize = fi.Length;

                if (m_FileSize > 0)
                {
                    // FileShare.ReadWrite lets the file be read while another process still has it
                    // open for writing.
                    m_Stream = new FileStream(m_FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    m_Reader = new BinaryReader(m_Stream);
                    m_Stream.Position = 0;

                    // The first four bytes hold the format version.
                    m_ver = m_Reader.ReadInt32();

                    // Cached cell offsets from an earlier file would be wrong for this one, so the
                    // cache is reset.
                    m_CellOffset = new long[m_model.Grid.LC];

                    // Set before CheckVersion so that Close, which returns early when not opened,
                    // actually releases the stream on rejection.
                    m_IsOpened = true;
                    if (!CheckVersion())
                        Close();
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(ex);
            }
        }
        /// <summary>
        /// Does nothing unless opened, so calling it twice or before Open is harmless; the stream
        /// and reader fields keep their references.
        /// </summary>
        public virtual void Close()
        {
            if (!m_IsOpened)
                return;

            m_IsOpened = false;
            m_Reader?.Close();
            m_Stream?.Close();
        }

        // Refuse files written for a different grid's cell count: a stale output from an earlier grid reads as garbage.
        protected bool HeaderMatchesGrid(string fileLabel)
        {
            // No model, an unknown header cell count (zero or less) or an exact match all let the
            // file through.
            if (m_model == null || m_LC <= 0 || m_LC == m_model.Grid.LC)
                return true;

            ErrorMessage = $"Warning: {fileLabel} ({m_FileName}) was written for {m_LC} active cells but the grid has {m_model.Grid.LC}; it is not read.";
            LimitedLogger.Log(ErrorMessage);
            // With the items gone, ReadDataWC_ByPar and ReadCell_084 return null for every
            // parameter from now on.
            Items.Clear();
            Close();
            return false;
        }

        /***********************************************************************************/
        /*
		 * Fill members used later in reading
		 */
        public int AddParam(Parameters id, int clsCnt, int lyrCnt, int compCnt, int index, Type type, int size, int offset)
        {
            int n = size * Marshal.SizeOf(type);

            OutputItem item = new OutputItem();
            item.SetSize(this, offset, n, type, index, compCnt, clsCnt, lyrCnt);

            if (!m_items.ContainsKey(id))
                m_items.Add(id, item);

            return offset + n;
        }
        /*-----------------------------------------------------------------------------------*/

        /***********************************************************************************/
        public bool IsSGZ(bool forceFormat = false)
        {
            if (m_model.Grid.ControlData.GridVertical.Option != VerticalGridOption.SIGMA)
            {
                if (m_ver >= 8300 || ((m_ver >= 7300 && m_model.ProjVersion > Versions.V20170117) && forceFormat))
                {
                    return true;
                }
            }
            return false;
        }

        /*-----------------------------------------------------------------------------------*/

        public virtual double[]? ReadTimes(bool forced = false)
        {
            if (m_Times == null || forced)
            {
                double[] wsTimes = null;
                if (!m_isWS)
                    wsTimes = m_model.Results.GetTimes(m_model.Results.OutputWS, forced);

                if (m_TimeIsDouble)
                    ReadTimeDouble(wsTimes);
                else
                    ReadTimeSingle(wsTimes);
            }

            if (m_Times != null)
            {
                int n = m_Times.Length;
                if (n > 0)
                    if (m_Times[0] == 0.0)
                        m_Times[0] = m_model.JsonInputData!.RunControl!.Timing!.StartTime;

                // Check for corrupted / unfinished output file
                int badIndex = -1;
                // Finds the first point where time decreases; the list is then cut to end at that
                // point. Example: times 1, 2, 3, 2.5 give badIndex 2 and keep 1, 2, 3.
                for (int i = 0; i < n - 1; i++)
                {
                    if (m_Times[i] > m_Times[i + 1])
                    {
                        badIndex = i;
                        IODiagnostic.Instance.SetText("The output times are corrupted.", true);
                        break;
                    }
                }

                if (badIndex != -1)
                {
                    n = badIndex + 1;
                    ArrayResize.Resize1D(ref m_Times, n);
                }

                if (m_Times.Length > 0)
                {
                    // The linkage range is taken from the first and last times kept after
                    // truncation.
                    m_model.Linkage.LinkFirst = m_Times[0];
                    m_model.Linkage.LinkLast = m_Times[n - 1];
                }
            }

            return m_Times;
        }

        /// <summary>
        /// Base matching is one to one with the WS times; the method is virtual so a stride can be
        /// supplied.
        /// </summary>
        public virtual bool GetTimesMatch(double[] wsTimes)
        {
            return GetTimesMatchStrided(wsTimes, 1);
        }

        // Match our snapshot times to every frequency-th WS time in one pass.
        protected bool GetTimesMatchStrided(double[] wsTimes, int frequency)
        {
            // Returns false without changes unless snapshot count, our array and the WS array are
            // all usable.
            int n = SnapShots;
            if (wsTimes == null || m_Times == null || n < 1 || m_Times.Length < n)
                return false;

            // A negative stride uses its absolute value and zero is treated as one.
            int freq = System.Math.Abs(frequency);
            if (freq < 1)
                freq = 1;

            // The WS list must hold exactly (n-1) * freq + 1 entries so its first and last times
            // line up with ours; the product is taken in long to avoid int overflow. Example: n =
            // 5, freq = 3 needs 13 WS times.
            if ((long)(n - 1) * (long)freq != wsTimes.Length - 1)
                return false;

            int idx = 0;
            for (int i = 0; i < n; i++)
            {
                // On success m_Times is overwritten in place from WS indices 0, freq, 2*freq and
                // so on, with no file read.
                m_Times[i] = wsTimes[idx];
                idx += freq;
            }

            return true;
        }

        // Read the first time of each block from the file in one forward pass.
        // Small blocks are read as spans of many blocks at once and the gaps between the times are skipped.
        protected int ReadTimeColumn(double[]? times, bool isDouble, bool stopOnDecreasing)
        {
            int n = times == null ? 0 : times.Length;
            if (n < 1 || m_Stream == null || m_BlockSize < 1)
                return 0;

            // Byte position of block 0's time; block i's time lies m_BlockSize bytes further on
            // per block.
            long origin = m_HeaderSize + m_TimeOffset;
            int span = isDouble ? 8 : 4;

            // Blocks above the limit get 0 and take the per-block path. Example: a 1,000-byte
            // block gives 4,194 blocks per bulk read.
            int blocksPerRead = m_BlockSize <= BulkTimeScanBlockLimit
                ? (int)(BulkTimeScanSpanBytes / m_BlockSize)
                : 0;

            // Block too big to bulk-read: one head read per block.
            if (blocksPerRead < 2)
            {
                for (int i = 0; i < n; i++)
                {
                    if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                        return i;

                    // i * m_BlockSize is computed in long because m_BlockSize is long.
                    m_Stream.Position = origin + i * m_BlockSize;
                    times[i] = isDouble ? m_Reader!.ReadDouble() : m_Reader!.ReadSingle();
                    if (stopOnDecreasing && i > 0 && times[i] < times[i - 1]) { ReportCorruptTimes(); return i; }
                    // Progress is reported every 1,000 blocks, only for files with more than 1,000
                    // snapshots.
                    if (n > 1000 && i % 1000 == 0) LogTimeScanProgress(i, n);
                }

                return n;
            }

            // At most BulkTimeScanSpanBytes bytes, because blocksPerRead was derived from it.
            byte[] buffer = new byte[blocksPerRead * m_BlockSize];
            int done = 0;
            while (done < n)
            {
                if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                    return done;

                int count = System.Math.Min(blocksPerRead, n - done);
                // Reads only up to the end of the last block's time, not the whole last block, so
                // the final span needs no bytes past the last time value. Example: 3 blocks of
                // 1,000 bytes with double times read 2 * 1,000 + 8 = 2,008 bytes.
                int spanBytes = (int)((count - 1) * m_BlockSize) + span;
                m_Stream.Position = origin + done * m_BlockSize;
                // A short read returns the count before this span, leaving the span's times unset.
                if (ReadFully(buffer, spanBytes) < spanBytes)
                    return done;

                for (int j = 0; j < count; j++)
                {
                    // j * m_BlockSize stays below the span size, so it fits in an int.
                    int b = (int)(j * m_BlockSize);
                    double t = isDouble ? BitConverter.ToDouble(buffer, b) : BitConverter.ToSingle(buffer, b);
                    times[done + j] = t;
                    if (stopOnDecreasing && done + j > 0 && t < times[done + j - 1]) { ReportCorruptTimes(); return done + j; }
                }

                if (n > 1000)
                    LogTimeScanProgress(System.Math.Min(done + count, n), n);

                // On the last partial span this overshoots n, which ends the loop.
                done += blocksPerRead;
            }

            return n;
        }

        // FileStream.Read may return fewer bytes than asked; accumulate instead of assuming it does not.
        private int ReadFully(byte[] buffer, int count)
        {
            int total = 0;
            while (total < count)
            {
                int got = m_Stream!.Read(buffer, total, count - total);
                if (got < 1)
                    break;

                total += got;
            }

            return total;
        }

        private static void ReportCorruptTimes()
        {
            IODiagnostic.Instance.SetText("The output times are corrupted.", true);
            IODiagnostic.Instance.Done();
        }

        private static void LogTimeScanProgress(int done, int total)
        {
            // Example: 2,500 of 10,000 logs "Complete: 25.0%".
            float pct = done / (float)total * 100.0f;
            LimitedLogger.Log("Complete: " + pct.ToString("F1") + "%");
            IODiagnostic.Instance.SetProgress(done, total);
        }

        /// <summary>
        /// The last block's time is read first; only when it matches the last WS time within 0.0001
        /// and the strided match succeeds are the WS times used, otherwise every block is scanned.
        /// With zero snapshots the index n-1 read throws, and the catch logs it and returns the
        /// empty array.
        /// </summary>
        protected double[]? ReadTimeDouble(double[]? wsTimes = null)
        {
            try
            {
                bool isOpen = m_IsOpened;
                if (!isOpen)
                    Open(false);
                int n = SnapShots;
                m_Times = new double[n];

                IODiagnostic.Instance.SetText("Reading output times...");
                IODiagnostic.Instance.Reset(n);

                long pos = m_HeaderSize + m_TimeOffset;
                m_Stream!.Position = pos + (((long)n - 1L) * m_BlockSize);
                m_Times[n - 1] = m_Reader!.ReadDouble();

                if (wsTimes == null || wsTimes.Length < 1
                    || !MathHelpers.IsClose(m_Times[n - 1], wsTimes[wsTimes.Length - 1], 0.0001f)
                    || !GetTimesMatch(wsTimes))
                {
                    // Read all the times
                    Utilities.isEscape = false;
                    // The double scan does not stop on a drop; ReadTimes truncates at the first
                    // drop afterwards.
                    ReadTimeColumn(m_Times, true, false);
                }

                IODiagnostic.Instance.SetText("Complete reading output times.");
                IODiagnostic.Instance.Done();

                if (!isOpen)
                    Close();

                return m_Times;
            }
            catch (Exception e) { LimitedLogger.Log(e); return m_Times; }
        }
        /// <summary>
        /// Same flow as ReadTimeDouble with 4-byte times widened to double, except that the scan
        /// stops at the first drop and the escape flag is not cleared first.
        /// </summary>
        protected double[]? ReadTimeSingle(double[]? wsTimes = null)
        {
            try
            {
                bool isOpen = m_IsOpened;
                if (!isOpen)
                    Open(false);
                int n = SnapShots;
                m_Times = new double[n];

                IODiagnostic.Instance.SetText("Reading output times...");
                IODiagnostic.Instance.Reset(n);

                long pos = m_HeaderSize + m_TimeOffset;
                m_Stream!.Position = pos + (((long)n - 1L) * m_BlockSize);
                m_Times[n - 1] = m_Reader!.ReadSingle();

                if (wsTimes == null || wsTimes.Length < 1
                    || !MathHelpers.IsClose(m_Times[n - 1], wsTimes[wsTimes.Length - 1], 0.0001f)
                    || !GetTimesMatch(wsTimes))
                {
                    // A stop leaves zeros after the drop, so ReadTimes truncates there. Example:
                    // 1, 2, 3, 2.5 returns 3 with 2.5 stored; ReadTimes then keeps 1, 2, 3.
                    ReadTimeColumn(m_Times, false, true);
                }

                IODiagnostic.Instance.SetText("Complete reading output times.");
                IODiagnostic.Instance.Done();

                if (!isOpen)
                    Close();

                return m_Times;
            }
            catch (Exception e) { LimitedLogger.Log(e); return m_Times; }
        }
        /*-----------------------------------------------------------------------------------*/

        /*************************************************************************************/
        protected void ReadBuffer(int timeIdx)
        {
            if (m_Buffer == null || m_TimeIdx != timeIdx)
            {
                m_TimeIdx = timeIdx;
                bool isOpen = m_IsOpened;
                if (!isOpen)
                    Open(false);

                // timeIdx is widened to long by the multiplication with m_BlockSize.
                long pos = m_HeaderSize + (timeIdx * m_BlockSize) + m_FieldOffset;
                m_Stream!.Position = pos;
                m_Buffer = m_Reader!.ReadBytes((int)m_FieldSize);

                if (!isOpen)
                    Close();
            }
        }
        /*-----------------------------------------------------------------------------------*/

        public virtual float[][][]? GetTimeSeriesValues(Parameters parId, int timeIdxBegin, ref int timeIdxEndxBeg, int[] cellIdx)
        {
            return null;
        }

        /// <summary>
        /// Decodes clsCnt * (kc - k0) floats for one cell from buffer at bufIdx into layers
        /// k0..kc-1, leaving lower layers untouched. Both bufIdx and the returned position advance
        /// by that many 4-byte values whether or not read is set. Example: k0 = 2, kc = 5, clsCnt =
        /// 3 gives M = 3, N = 9 and an advance of 36 bytes. A null or empty buffer returns position
        /// with bufIdx unchanged.
        /// </summary>
        public long GetData(long position, int k0, int kc, int clsCnt, int cellIdx, byte[]? buffer, ref int bufIdx, ref float[][][]? result, bool read = false, bool lyrMajor = false)
        {
            int M = kc - k0;
            int N = clsCnt * M;

            if (buffer == null)
                return position;
            else if (buffer.Length == 0)
                return position;

            if (read)
            {
                // Allocated as [classes][header cell count][kc] when the caller passes none.
                if (result == null)
                    ArrayResize.Resize3D(ref result, clsCnt, m_LC, kc);

                // Layer-major stores all layers of one class before the next class; otherwise each
                // layer holds every class in turn.
                if (lyrMajor)
                {
                    for (int c = 0; c < clsCnt; c++)
                    {
                        for (int k = 0; k < M; k++)
                        {
                            if (bufIdx < buffer.Length)
                                result![c][cellIdx][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            // Past the buffer end the value is skipped but the index still
                            // advances, keeping later values aligned.
                            bufIdx += 4;
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < M; k++)
                    {
                        for (int c = 0; c < clsCnt; c++)
                        {
                            if (bufIdx < buffer.Length)
                                result![c][cellIdx][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
            }
            else
            {
                bufIdx += N * 4;
            }

            return position + N * 4;
        }
        /// <summary>
        /// Reads selected cells straight from the stream, with position at the start of the
        /// parameter's data; results are indexed by position in cellIdx, not by cell number.
        /// Layer-major data holds one plane of LC * M floats per class. Example: LC = 100, M = 3,
        /// class 1, cell 5 seeks to position + 1,200 + 60 = 1,260. Otherwise each cell's N floats
        /// are contiguous. Nothing happens when read is false.
        /// </summary>
        public void GetCellData(long position, ref FileStream st, ref BinaryReader rd, int k0, int kc, int clsCnt, int[] cellIdx, ref float[][][]? result, bool read = false, bool lyrMajor = false)
        {
            int M = kc - k0;
            int N = clsCnt * M;
            int bufIdx = 0;

            if (read)
            {
                if (result == null)
                    ArrayResize.Resize3D(ref result, clsCnt, cellIdx.Length, kc);

                if (lyrMajor)
                {
                    for (int c = 0; c < clsCnt; c++)
                    {
                        for (int i = 0; i < cellIdx.Length; i++)
                        {
                            // The grid cell count is cast to long before multiplying so large
                            // grids do not overflow the plane offset.
                            st.Position = position + ((long)m_model.Grid.LC * M * c * 4) + (cellIdx[i] * M * 4);
                            byte[] buffer = rd.ReadBytes(M * 4);
                            bufIdx = 0;
                            for (int k = 0; k < M; k++)
                            {
                                if (bufIdx < buffer.Length)
                                    result![c][i][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                                bufIdx += 4;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < cellIdx.Length; i++)
                    {
                        st.Position = position + (cellIdx[i] * N * 4);
                        byte[] buffer = rd.ReadBytes(N * 4);
                        bufIdx = 0;
                        for (int k = 0; k < M; k++)
                        {
                            for (int c = 0; c < clsCnt; c++)
                            {
                                if (bufIdx < buffer.Length)
                                    result![c][i][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                                bufIdx += 4;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads one cell's N floats at position when position lies inside the file, otherwise the
        /// result is left as it was. Position advances by N * 4 bytes only for the packed format,
        /// so the caller can walk consecutive cells.
        /// </summary>
        public void GetCellData_083(ref long position, ref FileStream st, ref BinaryReader rd, int k0, int kc, int clsCnt, int cellCnt, int cellIdx, ref float[][][]? result, bool read = false, bool lyrMajor = false)
        {
            int M = kc - k0;
            int N = clsCnt * M;
            int bufIdx = 0;

            if (result == null)
                if (read)
                    ArrayResize.Resize3D(ref result, clsCnt, cellCnt, kc);

            byte[]? buffer = null;
            if (read)
            {
                if (position > 0 && position < m_FileSize)
                {
                    st.Position = position;
                    buffer = rd.ReadBytes(N * 4);
                }
            }

            if (buffer != null && buffer.Length > 0)
            {
                if (lyrMajor)
                {
                    for (int c = 0; c < clsCnt; c++)
                    {
                        for (int k = 0; k < M; k++)
                        {
                            if (bufIdx < buffer.Length)
                                result![c][cellIdx][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < M; k++)
                    {
                        for (int c = 0; c < clsCnt; c++)
                        {
                            if (bufIdx < buffer.Length)
                                result![c][cellIdx][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
            }

            // For water quality we save the first kc layers but all layers are counted in SGZ
            if (IsSGZ(false))
                position = position + (N * 4);
        }

        // Returns the content of the given parameter for all cells (& given layers) for the given time index
        // Is the primary call for reading data
        public float[][][]? ReadDataWC_ByPar(Parameters parId, int timeIdx, bool lyrMajor = true)
        {
            if (!m_items.ContainsKey(parId))
                return null;

            OutputItem item = m_items[parId];
            int C = m_model.Grid.LC;
            int M = item.Layers;
            int clsCnt = item.Classes;

            if (clsCnt < 1)
                return null;

            string? md = null;
            if (RenderTiming.Enabled)
                md = $"par={parId} LC={C} KC={M} cls={clsCnt} timeIdx={timeIdx}";
            using var t = RenderTiming.Begin("Output.ReadData.WCByPar", md);

            // Full-layer items with a known stored count read m_Cell3D values per class; otherwise
            // C * M or C per class. Example: C = 100, M = KC = 5, m_Cell3D = 420, 2 classes reads
            // 840 floats, or 1,000 when m_Cell3D is 0.
            int bufLen = 0;
            if (M == m_KC && m_Cell3D > 0)
                bufLen = m_Cell3D * clsCnt;
            else if (M > 1)
                bufLen = C * M * clsCnt;
            else
                bufLen = C * clsCnt;

            bool isOpen = m_IsOpened;
            if (!isOpen)
                Open(false);

            // A negative index is clamped to the first snapshot.
            if (timeIdx < 0)
                timeIdx = 0;

            // Same block layout as ReadBuffer; the item offset is added when seeking.
            long pos = m_HeaderSize + (timeIdx * m_BlockSize) + m_FieldOffset;
            m_Stream!.Position = pos + item.Offset;
            byte[] buffer = m_Reader!.ReadBytes(bufLen*4);

            if (!isOpen)
                Close();

            if (buffer.Length == 0)
                return null;

            float[][][]? results = null;
            ArrayResize.Resize3D(ref results, clsCnt, C, M);
            bool testing = false;
            // This parameter is stored as Int32 and converted to float; every other one is read as
            // float.
            if (parId==Parameters.ISWQBED)
                testing = true;

            int bufIdx = 0;
            int k0New = 0;
            if (lyrMajor)
            {
                bufIdx = 0;
                for (int c = 0; c < clsCnt; c++)
                {
                    for (int i = 0; i < C; i++)
                    {
                        // For a full-layer item each cell stores only layers KL-1 to KC-1, so
                        // lower layers stay zero and the buffer advances only for stored layers.
                        // Example: KC = 5, KL = 3 reads layers 2, 3 and 4, 12 bytes per class.
                        k0New = M == m_KC ? m_model.Grid.Cells[i].KL - 1 : 0;
                        for (int k = k0New; k < M; k++)
                        {
                            if (bufIdx < buffer.Length)
                                results![c][i][k] = testing ? BitConverter.ToInt32(buffer, bufIdx) : BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < C; i++)
                {
                    // Same per-cell first layer as the layer-major branch, with all classes
                    // interleaved inside each layer.
                    k0New = M == m_KC ? m_model.Grid.Cells[i].KL - 1 : 0;
                    for (int k = k0New; k < M; k++)
                    {
                        for (int c = 0; c < clsCnt; c++)
                        {
                            if (bufIdx < buffer.Length)
                                results![c][i][k] = testing ? BitConverter.ToInt32(buffer, bufIdx) : BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
            }

            return results;
        }

        /*-----------------------------------------------------------------------------------*/
        // Used by ReadDataCell (specifically for version 8.4)
        public float[][][]? ReadCell_084(Parameters parId, int timeIdx, int[]? cellIdx, bool lyrMajor = true)
        {
            if (!m_items.ContainsKey(parId))
                return null;

            OutputItem item = m_items[parId];
            int C = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int M = item.Layers;
            int clsCnt = item.Classes;

            if (clsCnt < 1)
                return null;

            int k0 = 0;
            int cnt = 0;
            int bufIdx = 0;

            bool isOpen = m_IsOpened;
            if (!isOpen)
            {
                Open(false);
                item = m_items[parId];
            }

            long pos = m_HeaderSize + (timeIdx * m_BlockSize) + m_FieldOffset + item.Offset;
            long pos2 = pos;

            byte[] buffer;
            float[][][]? results = null;
            ArrayResize.Resize3D(ref results, clsCnt, C, M);
            bool testing = false;
            if (parId == Parameters.ISWQBED)
                testing = true;

            // The packed layout is used only when ComputedSGZ is set, IsSGZ holds without forcing,
            // and the item spans all KC layers.
            bool sgz = ComputedSGZ && IsSGZ(false) && M == KC;

            Cell cell = null;
            if (lyrMajor)
            {
                for (int c = 0; c < clsCnt; c++)
                {
                    if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                        break;

                    // Each class plane holds m_Cell3D floats when packed, else LC * M floats.
                    if (sgz && m_Cell3D != 0)
                        pos = pos2 + (m_Cell3D * c * 4);
                    else
                        pos = pos2 + (m_model.Grid.LC * M * c * 4);

                    for (int i = 0; i < C; i++)
                    {
                        int n = cellIdx == null ? i : cellIdx[i];
                        cell = n >= 0 ? m_model.Grid.Cells[n] : null;
                        if (cell != null)
                        {
                            // A first layer at or beyond M falls back to 0, so such a cell reads
                            // all M layers.
                            k0 = sgz ? cell.KL - 1 : 0;
                            k0 = k0 >= M ? 0 : k0;
                            cnt = M - k0;
                            if (sgz)
                            {
                                // Byte offset of this cell inside one class plane, from the stored
                                // layers of the cells before it.
                                long xx = GetCellPositionSGZ(n);
                                if (pos + xx <= 0)
                                    return null;
                                m_Stream!.Position = pos + xx;
                            }
                            else
                            {
                                // Without packing k0 is 0 so cnt equals M and cells sit at n * M *
                                // 4 bytes.
                                if (pos + (n * cnt * 4) <= 0)
                                    return null;
                                m_Stream!.Position = pos + (n * cnt * 4);
                            }

                            buffer = m_Reader!.ReadBytes(cnt * 4);

                            if (buffer.Length == 0)
                                return null;

                            bufIdx = 0;
                            for (int k = 0; k < cnt; k++)
                            {
                                results![c][i][k + k0] = testing ? BitConverter.ToInt32(buffer, bufIdx) : BitConverter.ToSingle(buffer, bufIdx);
                                bufIdx += 4;
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < C; i++)
                {
                    if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                        break;

                    int n = cellIdx == null ? i : cellIdx[i];
                    cell = n >= 0 ? m_model.Grid.Cells[n] : null;
                    if (cell != null)
                    {
                        k0 = sgz ? cell.KL - 1 : 0;
                        k0 = k0 >= M ? 0 : k0;
                        cnt = M - k0;
                        // With classes interleaved, every stored layer holds clsCnt values, so the
                        // single-class offset is scaled. Example: offset 48 bytes with 2 classes
                        // seeks 96 bytes in.
                        if (sgz)
                            pos = pos2 + (GetCellPositionSGZ(n) * clsCnt);
                        else
                            pos = pos2 + (n * cnt * 4) * clsCnt;

                        if (pos <= 0)
                            return null;

                        m_Stream!.Position = pos;
                        buffer = m_Reader!.ReadBytes(cnt * clsCnt * 4);

                        if (buffer.Length == 0)
                            return null;

                        bufIdx = 0;
                        for (int k = 0; k < cnt; k++)
                        {
                            for (int c = 0; c < clsCnt; c++)
                            {
                                results![c][i][k + k0] = testing ? BitConverter.ToInt32(buffer, bufIdx) : BitConverter.ToSingle(buffer, bufIdx);
                                bufIdx += 4;
                            }
                        }
                    }
                }
            }

            if (!isOpen)
                Close();

            return results;
        }
        /*-----------------------------------------------------------------------------------*/

        public virtual long GetCellPositionSGZ(int cellIdx)
        {
            long xx = m_CellOffset[cellIdx];
            if (xx == 0)
            {
                int k0;
                for (int i = 0; i < m_LC; i++)
                {
                    if (i == cellIdx)
                        break;
                    k0 = m_model.Grid.Cells[i].KL - 1;
                    k0 = k0 >= m_KC ? 0 : k0;
                    xx += m_KC - k0;
                }
                xx = xx * 4;
                m_CellOffset[cellIdx] = xx;
            }
            return xx;
        }

        /// <summary>
        /// Base returns null; format-specific readers override it.
        /// </summary>
        public virtual float[][]? ReadDataHF(Parameters parId, int timeIdx, int nPts, int iPt, Cell cell = null)
        {
            return null;
        }

        // This function is overriden
        public virtual float[][][]? ReadData(Parameters parId, int timeIdx, int[]? cellIdx = null)
        {
            return null;
        }

        // This function is overriden
        public virtual float[][][]? ReadCellData(Parameters parId, int timeIdx, int[]? cellIdx = null)
        {
            return null;
        }
        /*-----------------------------------------------------------------------------------*/

        /***********************************************************************************/
        // Returns the requested values back into the values[classes][cells][layers]
        // Used in the json editor code
        public float[][][] GetDataForSelectedCells(float[][][] values, int NC, int NK, int[] cellIdx = null)
        {
            if (cellIdx == null)
                return values;

            int cnt = cellIdx.Length;
            float[][][] results = ArrayResize.New<float>(NC, cnt, NK);
            int idx;
            for (int i = 0; i < cnt; i++)
            {
                idx = cellIdx[i];
                for (int c = 0; c < NC; c++)
                {
                    for (int k = 0; k < NK; k++)
                    {
                        results[c][i][k] = values[c][idx][k];
                    }
                }
            }

            return results;
        }
        /*-----------------------------------------------------------------------------------*/

        public virtual int TimeIndex(double time, int timeIdx)
        {
            // Read all the times
            if (m_Times == null)
                ReadTimes(false);

            // If times still cannot be read, index 0 is returned.
            if (m_Times == null)
                return 0;

            // Snap to the exact output slot we already know, else to the nearest snapshot.
            double rel = SnapshotTolerance();
            // Example: times 0, 1, 2 give a tolerance of 0.5, so time 1.3 with timeIdx 1 keeps 1
            // because the gap is 0.3.
            if (timeIdx >= 0 && timeIdx < m_Times.Length && System.Math.Abs(m_Times[timeIdx] - time) <= rel)
                return timeIdx;

            return EFDC_Results.NearestTimeIndex(m_Times, time);
        }

        /// <summary>
        /// Unknown or empty times count as covered. The range is widened by the tolerance on both
        /// ends; example: times 10 to 20 in steps of 1 cover 9.5 to 20.5.
        /// </summary>
        public bool CoversTime(double time)
        {
            if (m_Times == null)
                ReadTimes(false);

            if (m_Times == null || m_Times.Length == 0)
                return true;

            double rel = SnapshotTolerance();
            return time >= m_Times[0] - rel && time <= m_Times[m_Times.Length - 1] + rel;
        }

        // Half the output interval, else the model's time tolerance.
        private double SnapshotTolerance()
        {
            // The interval is taken from the first two times only.
            if (m_Times != null && m_Times.Length > 1)
                return (m_Times[1] - m_Times[0]) / 2.0;
            // Falls back to 0 when the manager or its time array is absent.
            return m_model.Manager?.TimeArray?.Tolerance ?? 0.0;
        }

        // Ensure time index is not -1
        public int GetTimeIdx(double time, int timeIdx)
        {
            // A negative time skips the lookup and keeps the given index, and a negative result
            // becomes 0.
            int tIdx = timeIdx;
            if (this != null)
                if (time >= 0.0)
                    tIdx = TimeIndex(time, timeIdx);

            if (tIdx < 0)
                tIdx = 0;
            return tIdx;
        }
        /*-----------------------------------------------------------------------------------*/


        /*-----------------------------------------------------------------------------------*/
        // When time values are stored, just a quick check that the index is correct (within model .ws tolerance)
        // Otherwise read the time value and check explicitly
        public virtual bool TimeIsCorrect(int timeIdx, double timeValue = 0)
        {
            if (m_Times != null)
                return EFDC_Results.FindTimeWithin(m_Times, timeValue, m_model.Manager.TimeArray.Tolerance / 1440) == timeIdx;

            if (timeValue == 0)
                return true;

            bool isOpen = m_IsOpened;
            if (!isOpen)
                Open(false);

            long pos = m_HeaderSize + (timeIdx * m_BlockSize);
            m_Stream!.Position = pos + m_TimeOffset;
            double t = 0;

            if (m_TimeIsDouble)
                t = m_Reader!.ReadDouble();
            else
                t = m_Reader!.ReadSingle();

            if (!isOpen)
                Close();

            if (Math.Round(t, 5) != Math.Round(timeValue, 5))
                return false;

            return true;
        }

        public override String ToString()
        {
            return String.Format("Version={0}, IC={1}, JC={2}, LC={3}\nHeaderSize={4}, FieldSize={5}, TimeOffset={6}, FieldOffset={7}\nBlockSize={8}, SnapShots={9}",
                Version, m_IC, m_JC, m_LC, m_HeaderSize, m_FieldSize, m_TimeOffset, m_FieldOffset, m_BlockSize, SnapShots);
        }

        /// <summary>
        /// Whole blocks after the header; a trailing partial block is ignored. Example: 10,000
        /// bytes, header 400, block 1,000 gives floor(9.6) = 9.
        /// </summary>
        public int SnapShots
        {
            get
            {
                if (m_BlockSize > 0)
                    return (int)Math.Floor((double)(m_FileSize - m_HeaderSize) / (double)m_BlockSize);
                else
                    return 0;
            }
        }
        public bool Goto(long position)
        {
            // A position at or past the end sets ErrorMessage and leaves the stream where it was.
            if (position >= m_FileSize)
            {
                ErrorMessage = "End of the file.";
                return false;
            }
            m_Stream!.Position = position;
            return true;
        }

        /// <summary>
        /// Closes only when the caller had opened the file for this read, then logs the overrun.
        /// </summary>
        public void ReadError(bool isopen)
        {
            if (!isopen)
                Close();

            LimitedLogger.Log("Error: Read beyond end of file!");
        }

        // Total cells from 0 to 'id'
        public int TotalCells3D(long id)
        {
            int n = 0;
            for (int i = 0; i < id; i++)
            {
                // Confirm that the .inp and .out grid sizes are the same
                if (i < m_model.Grid.Cells.Count)
                    n += m_KC - (m_model.Grid.Cells[i].KL) + 1;
            }
            return n;
        }

        /// <summary>
        /// A zero m_verMax accepts any version. Example: m_verMax 8400 and version 8500 fail and
        /// show the dialog once; later calls fail silently.
        /// </summary>
        public bool CheckVersion()
        {
            if (!m_VersionValid)
                return false;

            bool valid = m_verMax == 0 || !(m_ver > m_verMax);
            if (!valid)
            {
                m_VersionValid = false;
                string msg = string.Format("The file version {1} of \n\n{0}\n\nis newer than this version of EFDC_Explorer supports." +
                            "\nPlease use the latest version of EFDC_Explorer.", m_FileName, m_ver);
                DialogService.Show(msg, "Invalid file format", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return valid;
        }

        /*-----------------------------------------------------------------------------------*/
        #endregion Methods
    }
}
