/*
 * Reads binary point output files in which a header is followed by one block per snapshot, and
 * each block holds a double time and then a field of float data for every point. The abstract base
 * reads the time column and single floats at the stream offset header size + time index × block
 * size + field offset + cell index × cell size. Each subclass opens its file, reads its header,
 * registers parameters through AddParam and sets the layout sizes. Its ReadDataHF then seeks to
 * one snapshot, buffers the field, and walks it with a GetData helper that decodes the requested
 * parameter and skips every other one. Offsets are only meaningful after a scan has set the sizes.
 */
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.WaterQuality;
using Newtonsoft.Json;
using System;
using System.IO;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Base for the point output readers: subclasses set m_HeaderSize, m_TimeOffset, m_FieldOffset,
    /// m_CellSize and m_BlockSize, in the constructor and again during the scan, before anything
    /// here computes an offset.
    /// </summary>
    public abstract class OutputHF : Output
    {
        public OutputHF(Model model, string fileName = "")
            : base(model, fileName)
        {
        }

        /// <summary>
        /// Fills m_Times with one time per snapshot and returns it. It opens the file when needed
        /// and afterwards closes it only if it opened it itself, so a caller's open stream stays
        /// open. Any exception is logged and whatever m_Times holds at that moment is returned.
        /// </summary>
        protected double[] ReadTimeDouble(IODiagnostic diag = null, double[] wsTimes = null)
        {
            try
            {
                var ret = false;
                if (!this.m_IsOpened)
                {
                    this.Open(false);
                    ret = true;
                }

                // With zero snapshots the array is empty and the index cnt - 1 below is out of
                // range, so control ends in the catch block and the empty array is returned.
                var cnt = this.SnapShots;
                this.m_Times = new double[cnt];
                IODiagnostic.Instance.SetText("Reading output times...");
                IODiagnostic.Instance.Reset(cnt);
                // Time values sit at the same place in every block, so the k-th time is at offset
                // + k × block size; e.g. header 16, time offset 0 and block 108 with 3 snapshots
                // put the last time at byte 16 + 2 × 108 = 232.
                var offset = this.m_HeaderSize + this.m_TimeOffset;

                var pos = offset + (cnt - 1) * this.m_BlockSize;
                this.m_Stream.Position = pos;
                // The last snapshot's time is read directly before the rest of the column is
                // filled.
                this.m_Times[cnt - 1] = this.m_Reader.ReadDouble();
                Utilities.isEscape = false;
                this.ReadTimeColumn(this.m_Times, true, false);
                IODiagnostic.Instance.SetText("Complete reading output times.");
                IODiagnostic.Instance.Done();
                // Closes only when this method did the opening.
                if (ret) this.Close();
                return this.m_Times;
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log(ex);
                return m_Times;
            }
        }

        /// <summary>
        /// Rereads only when no times are cached or forced is set. If the file exists but is neither
        /// open nor scanned yet, returns null and leaves Times as it was. A missing file clears Times.
        /// </summary>
        public override double[] ReadTimes(bool forced = false)
        {
            if (Times == null | forced)
            {
                if (File.Exists(m_FileName))
                {
                    // first time reading file, file must be open
                    if (!m_IsOpened && m_BlockSize <= 0) return null;
                    Times = ReadTimeDouble();
                }
                else
                {
                    Times = null;
                }
            }
            return this.Times;
        }

        /// <summary>
        /// Needs an open stream and a scanned layout; e.g. header 16, block 108, field offset 8 and
        /// cell size 4 put cell 2 of snapshot 1 at 16 + 108 + 8 + 8 = 140.
        /// </summary>
        public float ReadCellData(int cellIdx, int timeIdx, int k = -1)
        {
            // read file data
            this.m_Stream.Position = this.m_HeaderSize + timeIdx * this.m_BlockSize
                    + this.m_FieldOffset + cellIdx * this.m_CellSize;
            return this.m_Reader.ReadSingle();
        }
    }

    /// <summary>
    /// Water column reader: the constructor sets default sizes, and ScanData replaces them once the
    /// header has been read.
    /// </summary>
    public class OutputHF_WC : OutputHF
    {
        private int nPoints;
        public OutputHF_WC(Model model, string fileName = "")
            : base(model, fileName)
        {
            m_verMax = 0;
            m_model = model;
            m_HeaderSize = 16;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            m_CellSize = 4;
            // With no file name, the default file in the model's output folder under its work path
            // is used.
            if (String.IsNullOrEmpty(fileName))
            {
                m_FileName = Path.Combine(model.WorkPath, @"#output\EE_WS.OUT");
            }
        }

        /// <summary>
        /// A missing file returns silently and leaves all state unchanged. The base open never
        /// scans; the scan here runs once per instance because m_IsScanned stays set after it.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            if (!File.Exists(fileName)) return;
            base.Open(fileName, false);
            if (m_IsOpened && isScan && !m_IsScanned)
            {
                // Clears the parameter list so the scan rebuilds it from scratch and no entries
                // are doubled.
                m_items.Clear();
                m_IsScanned = ScanData();
                m_FileName = fileName;
            }
        }

        /// <summary>
        /// For version values of 100 and above, the header is read in this fixed order: header
        /// size, seven transport flags, KC, NSED, NSND, NTOX, point count. Below 100 none of these
        /// are read, so nPoints keeps its earlier value, which is 0 on a new instance. The value
        /// AddParam returns is used as the running offset for the next parameter.
        /// </summary>
        public bool ScanData()
        {
            int offset, cnt;
            if (this.m_ver >= 100) // version 10.0
            {
                this.m_HeaderSize = this.m_Reader.ReadInt32();

                for (int i = 0; i < 7; ++i) this.m_IsTran[i] = this.m_Reader.ReadInt32();
                this.m_KC = this.m_Reader.ReadInt32();
                this.m_NSED = this.m_Reader.ReadInt32();
                this.m_NSND = this.m_Reader.ReadInt32();
                this.m_NTOX = this.m_Reader.ReadInt32();
                this.nPoints = this.m_Reader.ReadInt32();
                // Marks stored times as doubles.
                m_TimeIsDouble = true;
            }
            // The dye class count comes from the model's tracer module, not from the file.
            m_NDYE = m_model.TracerModule.ClassCount;
            m_FieldOffset = 12;

            m_items.Clear();
            offset = 0;
            cnt = 0;
            // Bed elevation is registered first, with one value per point; cnt keeps that total so
            // the per-point part can be separated out below.
            if (this.HasSediment)
            {
                cnt = base.AddParam(Common.Enums.Parameters.BedElevation,
                    nPoints, 1, 1, 0, typeof(float), nPoints, cnt);
                offset = cnt;
            }
            if (this.HasSalinity)
            {
                offset = this.AddParam(Common.Enums.Parameters.Salinity,
                        1, this.m_KC, 1, 0, typeof(float), this.m_KC, offset);
            }
            if (this.HasTemperature)
            {
                offset = this.AddParam(Common.Enums.Parameters.Temperature,
                        1, this.m_KC, 1, 0, typeof(float), this.m_KC, offset);
            }
            if (this.HasDye)
            {
                offset = this.AddParam(Common.Enums.Parameters.Dye,
                        this.m_NDYE, this.m_KC, 1, 0, typeof(float), this.m_NDYE * this.m_KC, offset);
            }
            if (this.HasShellfish)
            {
                offset = this.AddParam(Common.Enums.Parameters.Shellfish,
                        1, this.m_KC, 1, 0, typeof(float), this.m_KC, offset);
            }
            if (this.HasToxics)
            {
                offset = this.AddParam(Common.Enums.Parameters.Toxic,
                        this.m_NTOX, this.m_KC, 1, 0, typeof(float), this.m_NTOX * this.m_KC, offset);
            }
            // Cohesive and noncohesive bed classes are registered only when sediment is present,
            // after every water column parameter.
            if (this.HasSediment)
            {
                if (this.HasCohesive)
                {
                    offset = this.AddParam(Common.Enums.Parameters.BedCohesiveSolids,
                        this.m_NSED, KC, 1, 0, typeof(float), this.m_NSED * this.m_KC, offset);
                }
                if (this.HasNoncohesive)
                {
                    offset = this.AddParam(Common.Enums.Parameters.BedNonCohesiveSolids,
                        this.m_NSND, KC, 1, 0, typeof(float), this.m_NSND * this.m_KC, offset);
                }
            }

            this.m_LayerSize = 4;
            // The cell size is the per-point span times the point count plus the bed elevation
            // part; e.g. cnt 5, final offset 45 and 5 points give 40 × 5 + 5 = 205. The block is
            // then 205 + 12 = 217.
            m_CellSize = (offset - cnt) * nPoints + cnt;
            this.m_FieldSize = this.m_CellSize;
            this.m_BlockSize = this.m_FieldSize + this.m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Returns parId's values at point iPt for snapshot timeIdx as [class][layer]. It returns
        /// null when the model has no such parameter or the block starts at or past the end of the
        /// file. The buffer is walked in the same parameter order that ScanData registered. Only
        /// the block whose parameter matches parId is decoded; the others just advance the byte
        /// position and buffer index.
        /// </summary>
        public override float[][] ReadDataHF(Common.Enums.Parameters parId, int timeIdx, int nPts, int iPt, Cell cell = null)
        {
            float[][] result = null;

            var par = m_model.GetParameter(parId);
            if (par == null) return null;
            var LC = m_model.Grid.LC;
            var layers = par.Layers;
            int classes = par.Classes;

            long position;
            var useGridMask = false;

            // For version values of 100 and above, the point count from the header replaces the
            // nPts argument.
            if (this.m_ver >= 100) nPts = nPoints;
            var ret = this.IsOpened;
            // Remembers whether the file was already open, so that only an open made here is
            // undone at the end.
            if (!ret) Open(false);

            position = this.m_HeaderSize + timeIdx *  this.m_BlockSize;
            this.m_Stream.Position = position;

            if (this.m_Stream.Position >= this.m_Stream.Length) return null;

            // Refreshes the cached time for this snapshot in place whenever the cache covers
            // timeIdx.
            if (this.m_Times != null && timeIdx < this.m_Times.Length) this.m_Times[timeIdx] = this.m_Reader.ReadDouble();
            position += this.m_FieldOffset;
            this.m_Stream.Position = position;
            // Recomputed from the block size, so the buffer below holds exactly one snapshot's
            // field.
            m_FieldSize = (int)m_BlockSize - m_FieldOffset;
            var buffer = m_Reader.ReadBytes((int)m_FieldSize);
            var bufIdx = 0;
            useGridMask = true;
            // Per-point span with the four bytes per point of bed elevation, if stored, removed;
            // e.g. field 220 and 5 points give (220 - 20) / 5 = 40. nPts must be nonzero.
            long bytePerVar = (m_FieldSize - (this.HasSediment ? nPts * 4 : 0)) / nPts;

            if (this.HasSediment)
            {
                // Bed elevations are stored for all points first: skip iPt floats, read or skip
                // this point's float, then skip the rest. E.g. 5 points and iPt 2 skip 8 bytes,
                // take 4 and skip 8, for 20 bytes in all.
                position += iPt * 4;
                bufIdx += iPt * 4;
                position = this.GetData(position, 0, 1, 1, buffer,ref bufIdx, ref result,
                   useGridMask && (parId == Common.Enums.Parameters.BedElevation), true);
                position += (nPts - iPt - 1) * 4;
                bufIdx += (nPts - iPt - 1) * 4;
            }
            // Moves past the spans of earlier points; e.g. a span of 40 with iPt 2 moves 80 bytes.
            position += iPt * bytePerVar;
            bufIdx += iPt * (int)bytePerVar;
            if (this.HasSalinity)
            {
                position = this.GetData(position, 0, this.m_KC, 1, buffer, ref bufIdx, ref result,
                        useGridMask && parId == Common.Enums.Parameters.Salinity, true);
            }
            if (this.HasTemperature)
            {
                position = this.GetData(position, 0, this.m_KC, 1, buffer, ref bufIdx, ref result,
                        useGridMask && parId == Common.Enums.Parameters.Temperature, true);
            }
            if (this.HasDye)
            {
                // Above version 100, m_NDYE dye classes are decoded for each layer; otherwise only
                // one class is decoded.
                if (m_ver > 100)
                    position = this.GetData(position, 0, this.m_KC, m_NDYE, buffer, ref bufIdx, ref result,
                        useGridMask && parId == Common.Enums.Parameters.Dye, true);
                else
                    position = this.GetData(position, 0, this.m_KC, 1, buffer, ref bufIdx, ref result,
                        useGridMask && parId == Common.Enums.Parameters.Dye, true);
            }
            if (this.HasShellfish)
            {
                position = this.GetData(position, 0, this.m_KC, 1, buffer, ref bufIdx, ref result,
                        useGridMask && parId == Common.Enums.Parameters.Shellfish, true);
            }
            if (this.HasToxics)
            {
                position = this.GetData(position, 0, this.m_KC, m_NTOX, buffer, ref bufIdx, ref result,
                        useGridMask && parId == Common.Enums.Parameters.Toxic, true);
            }
            if (this.HasSediment)
            {
                if (this.HasCohesive)
                {
                    position = this.GetData(position, 0, this.m_KC, m_NSED, buffer, ref bufIdx, ref result,
                        useGridMask && parId == Common.Enums.Parameters.CohesiveSillSolids, true);
                }
                if (this.HasNoncohesive)
                {
                    position = this.GetData(position, 0, this.m_KC, m_NSND, buffer, ref bufIdx, ref result,
                        useGridMask && parId == Common.Enums.Parameters.NonCohesiveSillSolids, true);
                }
            }
            // Closes only when this method opened the file.
            if (!ret) this.Close();
            return result;
        }

        /// <summary>
        /// Reads or skips clsCnt × (kc - k0) floats starting at bufIdx, and returns position
        /// advanced by the same byte count; e.g. k0 0, kc 3 and clsCnt 2 cover 6 floats, 24 bytes.
        /// When reading, result is resized to clsCnt × kc and each value goes to layer k + k0.
        /// </summary>
        public long GetData(long position, int k0, int kc, int clsCnt, byte[] buffer, ref int bufIdx, ref Single[][] result,
                bool read = false, bool lyrMajor = false)
        {
            var layers = kc - k0;
            var cnt = clsCnt * layers;

            if (read)
            {
                // read active mask
                Common.SystemHelpers.ArrayResize.Resize2D(ref result, clsCnt, kc);
                // With lyrMajor set, all layers of one class are consecutive; otherwise, for each
                // layer, every class comes in turn.
                if (lyrMajor) // read by layer, class
                {
                    for (int i = 0; i < clsCnt; i++)
                    {
                        for (int k = 0; k < layers; k++)
                        {
                            // Past the buffer end the read is skipped but bufIdx still advances,
                            // so that entry keeps whatever the resize left there.
                            if(bufIdx < buffer.Length) result[i][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
                else // read by class, layer
                {
                    for (int k = 0; k < layers; k++)
                    {
                        for (int i = 0; i < clsCnt; i++)
                        {
                            if (bufIdx < buffer.Length) result[i][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
            }
            else
            {
                bufIdx += cnt * 4;
            }

            position += (long)cnt * 4;
            return position;
        }
    }

    /// <summary>
    /// Water quality reader: which variables are stored comes from the per-variable flags in the
    /// header, and each stored variable takes one slot per layer.
    /// </summary>
    public class OutputHF_WQ : OutputHF
    {
        private int nPoints;
        /// <summary>
        /// Variable count taken from the header, or from the version value in old files.
        /// </summary>
        private int m_NWQVAR;
        /// <summary>
        /// Per-variable flag; a value above zero means the variable is stored.
        /// </summary>
        private int[] m_IWQ;
        /// <summary>
        /// Maps each stored slot, in file order, to a variable index.
        /// </summary>
        private int[] iWQSaved;
        /// <summary>
        /// Number of stored slots, and so the number of class rows that ReadDataHF decodes.
        /// </summary>
        private int nWQSaved;
        public OutputHF_WQ(Model model, string fileName = "")
            : base(model, fileName)
        {
            m_model = model;
            m_HeaderSize = 16;
            m_TimeOffset = 4;
            m_FieldOffset = 8;
            m_CellSize = 4;
            if (String.IsNullOrEmpty(fileName))
            {
                m_FileName = Path.Combine(model.WorkPath, @"#output\EE_WQ.OUT");
            }
        }

        /// <summary>
        /// Scans by default. Version values of 10300 and above use ScanWQ10300, and all others use
        /// ScanWQ100.
        /// </summary>
        public override void Open(string fileName, bool isScan = true)
        {
            if (!File.Exists(fileName)) return;
            base.Open(fileName, false);
            if (m_IsOpened && isScan && !m_IsScanned)
            {
                if (m_ver >= 10300) m_IsScanned = ScanWQ10300();
                else m_IsScanned = ScanWQ100();
                m_FileName = fileName;
            }
        }

        /// <summary>
        /// Header order: header size, one discarded int, variable count, point count, then per
        /// point two ints and two doubles that are read past, then one flag per variable. The
        /// registration loop reads the first 19 flags, so the header must list at least 19
        /// variables.
        /// </summary>
        public bool ScanWQ10300()
        {
            m_HeaderSize = m_Reader.ReadInt32();
            int version = m_Reader.ReadInt32();
            m_NWQVAR = m_Reader.ReadInt32();
            nPoints = m_Reader.ReadInt32();
            double val = 0.0;
            for (int i = 0; i < nPoints; i++)
            {
                version = m_Reader.ReadInt32();
                version = m_Reader.ReadInt32();
                val = m_Reader.ReadDouble();
                val = m_Reader.ReadDouble();
            }
            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;
            for (int i = 0; i < m_NWQVAR; i++)
            {
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    // Slot nWQSaved holds variable i.
                    iWQSaved[nWQSaved] = i;
                    nWQSaved++;
                }
            }

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            m_items.Clear();
            int offset = 0;
            int cnt = 0;
            m_KC = m_model.Grid.KC;
            int varCnt = 19;
            for (int i = 0; i < varCnt; i++)
            {
                if (m_IWQ[i] > 0)
                {
                    // Variable i becomes the enum value WQ_1 + i + 1, and cnt numbers the slots in
                    // order.
                    offset = AddParam((Common.Enums.Parameters)((int)Common.Enums.Parameters.WQ_1 + i + 1), 1, m_KC, 1, cnt++, typeof(float), 1, offset);
                }
            }

            int phytoCnt = m_model.WQModule.SubModules.Phyto.Classes.Count; ;
            int zoopCnt = m_model.WQModule.SubModules.Zoop.Classes.Count;
            // Phytoplankton and zooplankton class counts come from the model's modules, not from
            // the file.
            if (phytoCnt > 0)
            {
                offset = AddParam(Common.Enums.Parameters.WQ_Phyto, phytoCnt, m_KC, 1, 0, typeof(float), phytoCnt, offset);
            }
            if (m_model.IsZooplanktonOn && zoopCnt > 0)
            {
                offset = AddParam(Common.Enums.Parameters.WQ_Zoop, zoopCnt, m_KC, 1, 0, typeof(float), zoopCnt, offset);
            }

            // The running offset becomes the layer size; e.g. offset 10, KC 3 and 4 points give
            // cell 30, field 120 and block 128.
            m_LayerSize = offset;
            m_CellSize = m_KC * m_LayerSize;
            m_FieldSize = m_CellSize * nPoints;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }

        /// <summary>
        /// An exact version value of 100 reads the same header as ScanWQ10300. Otherwise the
        /// version value itself is the variable count, the header size is 4 + 4 × that count, and
        /// nPoints is not read, so the point loop is skipped on a new instance.
        /// </summary>
        public bool ScanWQ100()
        {
            int offset;
            if (m_ver == 100)
            {
                m_HeaderSize = m_Reader.ReadInt32();
                offset = m_Reader.ReadInt32();
                m_NWQVAR = m_Reader.ReadInt32();
                nPoints = m_Reader.ReadInt32();
            }
            else
            {
                m_NWQVAR = m_ver;
                m_HeaderSize = 4 + 4 * m_NWQVAR;
            }
            double val = 0.0;
            for (int i = 0; i < nPoints; i++)
            {
                offset = m_Reader.ReadInt32();
                offset = m_Reader.ReadInt32();
                val = m_Reader.ReadDouble();
                val = m_Reader.ReadDouble();
            }
            m_IWQ = new int[m_NWQVAR];
            iWQSaved = new int[m_NWQVAR];
            nWQSaved = 0;
            for (int i = 0; i < m_NWQVAR; i++)
            {
                m_IWQ[i] = m_Reader.ReadInt32();
                if (m_IWQ[i] > 0)
                {
                    // The first three variables map to indices 19, 20 and 21, and the rest shift
                    // down by three; e.g. i = 5 maps to 2.
                    iWQSaved[nWQSaved] = i < 3 ? 19 + i : i - 3;
                    nWQSaved++;
                }
            }

            m_TimeIsDouble = true;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            m_items.Clear();
            offset = 0;
            int cnt = 0;
            m_KC = m_model.Grid.KC;
            int cnt1 = 0;
            // The first three variables, counted over those that are stored, are registered
            // together as one WQ_Phyto parameter with cnt1 classes.
            for (int i = 0; i < 3; i++)
            {
                if (m_IWQ[i] > 0) cnt1++;
            }
            offset = AddParam(Common.Enums.Parameters.WQ_Phyto, cnt1, m_KC, 1, cnt++, typeof(float), 1, offset);
            for (int i = 3; i < m_NWQVAR; i++)
            {
                if (m_IWQ[i] > 0)
                {
                    offset = AddParam((Common.Enums.Parameters)((int)Common.Enums.Parameters.WQ_1 + i + 1), 1, m_KC, 1, cnt++, typeof(float), 1, offset);
                }
            }

            m_LayerSize = offset;
            m_CellSize = m_KC * m_LayerSize;
            m_FieldSize = m_CellSize * nPoints;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }

        public float[][] GetData(float[][] result, Cell cell, Common.Enums.Parameters parId, int timeIdx, int DOOpt = 0, float DOCutOff = 2.0f)
        {
            Single[][][] temp = null;
            m_LC = m_model.Grid.LC;
            Common.SystemHelpers.ArrayResize.Resize3D(ref temp, result.Length, m_LC, m_KC);

            for (int i = 0; i < result.Length; i++)
            {
                temp[i][cell.ID - 1] = result[i];
            }
            WqParamHelpers.Set_SolarRad(m_model, this.m_Times[timeIdx]);
            return null;
        }

        /// <summary>
        /// Requires an open file and returns null otherwise. Only point iPt's cell is read. Every
        /// stored slot is decoded, layer by layer, into result[slot][layer], and rows are then
        /// chosen by parId. WQ_1 keeps every slot at its variable index. Phyto or zooplankton take
        /// slots with index 19 or more as classes from 0; e.g. iWQSaved {0, 19, 20} with two phyto
        /// classes puts slots 1 and 2 in r[0] and r[1]. A single variable ID WQ_1 + 4 + index fills
        /// r[0].
        /// </summary>
        public override float[][] ReadDataHF(Common.Enums.Parameters parId, int timeIdx, int nPts, int iPt, Cell cell = null)
        {
            float[][] result = null;

            var position = this.m_HeaderSize + timeIdx * this.m_BlockSize;
            var ret = this.IsOpened;
            if (!ret) return null;
            this.m_Stream.Position = position;

            if (this.m_Stream.Position >= this.m_Stream.Length) return null;
            if (this.m_Times != null && timeIdx < this.m_Times.Length)
                this.m_Times[timeIdx] = this.m_Reader.ReadDouble();
            position = position + this.m_FieldOffset + iPt * m_CellSize;
            this.m_Stream.Position = position;

            // Buffers one cell, m_KC × layer size bytes, instead of the whole field.
            int size = m_CellSize;
            var buffer = m_Reader.ReadBytes(size);
            int bufIdx = 0;

            position = this.GetData(position, 0, this.m_KC, nWQSaved, buffer, ref bufIdx, ref result,
                    true);
            int classes = parId == Common.Enums.Parameters.WQ_1 ? nWQSaved : 1;
            if (parId == Common.Enums.Parameters.WQ_Phyto) classes = m_model.WQModule.SubModules.Phyto.Classes.Count;
            else if (parId == Common.Enums.Parameters.WQ_Zoop) classes = m_model.WQModule.SubModules.Zoop.Classes.Count;
            var r = new Single[classes][];
            var idx = 0;
            for (int i = 0; i < nWQSaved; i++)
            {
                if ((parId == Common.Enums.Parameters.WQ_1 || ((parId == Common.Enums.Parameters.WQ_Phyto || parId == Common.Enums.Parameters.WQ_Zoop) && iWQSaved[i] >= 19) || 
                        parId == (Common.Enums.Parameters)((int)Common.Enums.Parameters.WQ_1 + 4 + iWQSaved[i]))) // zoop, phyto in 19
                {
                    if (parId == Common.Enums.Parameters.WQ_1)
                    {
                        idx = iWQSaved[i];
                    }
                    else
                    {
                        if ((parId == Common.Enums.Parameters.WQ_Phyto || parId == Common.Enums.Parameters.WQ_Zoop) && iWQSaved[i] >= 19)
                        {
                            idx = iWQSaved[i] - 19;
                        }
                        else
                        {
                            idx = 0;
                        }
                    }
                    // A row is kept only when IsBetween accepts idx against the class count.
                    if (MathHelpers.IsBetween(idx, 0, classes)) r[idx] = result[i];
                    if (parId == (Common.Enums.Parameters)((int)Common.Enums.Parameters.WQ_1 + 4 + iWQSaved[i] + 1))
                        break;
                }
            }
            return r;
        }

        /// <summary>
        /// Same walk as the water column version. Here the layer-major branch has no bounds check,
        /// while the other branch checks the bounds and also advances bufIdx only while inside the
        /// buffer.
        /// </summary>
        public long GetData(long position, int k0, int kc, int clsCnt, byte[] buffer,ref int bufIdx, ref Single[][] result,
                bool read = false, bool lyrMajor = false)
        {
            int layers = kc - k0;
            var cnt = clsCnt * layers;

            if (read)
            {
                // read active mask
                Common.SystemHelpers.ArrayResize.Resize2D(ref result, clsCnt, kc);
                // read by layer then class
                if (lyrMajor)
                {
                    for (int i = 0; i < clsCnt; i++)
                    {
                        for (int k = 0; k < layers; k++)
                        {
                            result[i][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
                else // read by class then layer
                {
                    for (int k = 0; k < layers; k++)
                    {
                        for (int i = 0; i < clsCnt; i++)
                        {
                            if (bufIdx < buffer.Length)
                            {
                                result[i][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                                bufIdx += 4;
                            }
                        }
                    }
                }

            }
            else
            {
                bufIdx += cnt * 4;
            }
            position += (long)cnt * 4;
            return position;
        }
    }

    /// <summary>
    /// Hydrodynamic reader: its layout is sized from the velocity output file's version as well as
    /// from its own header.
    /// </summary>
    public class OutputHF_HYD : OutputHF
    {
        public int nPoints;
        /// <summary>
        /// Version of the velocity output file. Above 101 a cell holds three velocity components
        /// per layer; otherwise it holds two.
        /// </summary>
        private int m_Ver_VEL;
        public OutputHF_HYD(Model model, string fileName = "")
            : base(model, fileName)
        {
            m_model = model;
            m_HeaderSize = 16;
            m_TimeOffset = 0;
            m_FieldOffset = 8;
            m_CellSize = 4;
            if (String.IsNullOrEmpty(fileName))
            {
                m_FileName = Path.Combine(model.WorkPath, @"#output\HFRE_HYD_001.OUT");
            }
        }

        public override void Open(string fileName, bool isScan = true)
        {
            if (!File.Exists(fileName)) return;
            base.Open(fileName, false);
            if (m_IsOpened && isScan && !m_IsScanned)
            {
                // Version values of 100 and above read the header size, one discarded int and the
                // point count; older files have no header.
                if (m_ver >= 100)
                {
                    this.m_HeaderSize = this.m_Reader.ReadInt32();
                    int cnt = this.m_Reader.ReadInt32();
                    this.nPoints = this.m_Reader.ReadInt32();
                }
                else
                {
                    this.m_HeaderSize = 0;
                }

                var velOutput = this.m_model.Results.OutputVel;
                // Opens the model's velocity output only to read its version, then closes it.
                velOutput.Open(Path.Combine(this.m_model.WorkPath, @"#output\EE_VEL.OUT"), false);
                this.m_Ver_VEL = velOutput.Version;
                velOutput.Close();
                this.m_KC = this.m_model.Grid.KC;
                if (m_Ver_VEL > 101)
                {
                    // Cell: 8 bytes for the two leading scalars plus KC layers × components × 4
                    // bytes; e.g. KC 5 with three components gives 8 + 60 = 68, and 10 points give
                    // a block of 8 + 680 = 688.
                    this.m_CellSize = 8 + this.m_KC * 3 * 4; //from VEL
                    this.m_BlockSize = 8 + (this.nPoints * this.m_CellSize);
                }
                else
                {
                    this.m_CellSize = 8 + this.m_KC * 2 * 4; //from VEL
                    this.m_BlockSize = 8 + (this.nPoints * this.m_CellSize);
                }
                m_FileName = fileName;
            }
        }

        /// <summary>
        /// Same offset formula and fields as the base version, so it reads the first float of the
        /// cell. Neither method is virtual, so which one runs depends on the reference type.
        /// </summary>
        public float ReadCellData(int cellIdx, int timeIdx, int k = -1)
        {
            // read file data
            this.m_Stream.Position = this.m_HeaderSize + timeIdx * this.m_BlockSize
                    + this.m_FieldOffset + cellIdx * this.m_CellSize;
            return this.m_Reader.ReadSingle();
        }

        /// <summary>
        /// Requires the file to be open. The buffer starts at point iPt's cell and holds at most one
        /// field size. The two leading scalars come in order: bottom elevation, then water depth;
        /// the water surface elevation is their sum.
        /// </summary>
        public override float[][] ReadDataHF(Common.Enums.Parameters parId, int timeIdx, int nPts, int iPt, Cell cell = null)
        {

            float[][] result = new float[3][];
            var par = m_model.GetParameter(parId);

            var LC = m_model.Grid.LC;

            long position;

            bool useGridMask = false;
            if (this.m_ver >= 100) nPts = nPoints;

            position = this.m_HeaderSize + timeIdx * this.m_BlockSize;
            this.m_Stream.Position = position;

            // A snapshot that starts at or past the end of the file gives null.
            if (this.m_Stream.Position >= this.m_Stream.Length) return null;

            if (this.m_Times != null && timeIdx < this.m_Times.Length) this.m_Times[timeIdx] = this.m_Reader.ReadDouble();
            this.m_Stream.Position = position + this.m_FieldOffset + iPt * this.m_CellSize;
            m_FieldSize = (int)m_BlockSize - m_FieldOffset;
            var buffer = m_Reader.ReadBytes((int)m_FieldSize);
            int bufIdx = 0;

            useGridMask = true;
            if (parId == Common.Enums.Parameters.WSE)
            {
                Single[][] belv = null, depth = null;
                // e.g. bottom elevation 10.5 and depth 2.0 give a water surface elevation of 12.5
                // in result[0][0].
                position = this.GetData(position, 0, 1, 1, buffer, ref bufIdx, ref belv, true, true);
                position = this.GetData(position, 0, 1, 1, buffer, ref bufIdx, ref depth, true, true);
                Common.SystemHelpers.ArrayResize.Resize2D(ref result, 1, 1);
                result[0][0] = belv[0][0] + depth[0][0];
            }
            else if (parId == Common.Enums.Parameters.Velocity)
            {
                Single[][] u = null, v = null;
                position = this.GetData(position, 0, 1, 1, buffer, ref bufIdx, ref u,
                        useGridMask, true);
                position = this.GetData(position, 0, 1, 1, buffer, ref bufIdx, ref v,
                        useGridMask, true);

                Common.SystemHelpers.ArrayResize.Resize2D(ref result, par.Classes, par.Layers);
                result[0][0] = u[0][0] + v[0][0];
            }
            else
            {
                // The two scalars are decoded only for the elevation or depth IDs listed; for any
                // other parameter they are only skipped.
                position = this.GetData(position, 0, 1, 1, buffer, ref bufIdx, ref result,
                        useGridMask && parId is Common.Enums.Parameters.BELV or Common.Enums.Parameters.Bottom_Elevation or Common.Enums.Parameters.HFRE_BELV or Common.Enums.Parameters.HFHP, true);
                position = this.GetData(position, 0, 1, 1, buffer, ref bufIdx, ref result,
                        useGridMask && parId is Common.Enums.Parameters.WaterDepth or Common.Enums.Parameters.H1P or Common.Enums.Parameters.HMP or Common.Enums.Parameters.DEPTH or Common.Enums.Parameters.HFRE_DEPTH or Common.Enums.Parameters.HFHD, true);
                // The velocity vector returns one row per component (three or two, by velocity
                // version) starting at layer KL - 1 of the given cell, so cell must be supplied.
                if (parId == Common.Enums.Parameters.VelVec)
                {
                    if (m_Ver_VEL > 101)
                    {
                        position = this.GetData(position, cell.KL - 1, this.m_KC, 3, buffer, ref bufIdx, ref result,
                                useGridMask, false);
                    }
                    else
                    {
                        position = this.GetData(position, cell.KL - 1, this.m_KC, 2, buffer, ref bufIdx, ref result,
                                useGridMask, false);
                    }
                }
                else
                {
                    // Each component is stored as KC floats in sequence, and only the component
                    // that matches parId is decoded into result.
                    position = this.GetData(position, 0, this.m_KC, 1, buffer, ref bufIdx, ref result,
                            useGridMask && parId == Common.Enums.Parameters.Velocity_U, false);
                    position = this.GetData(position, 0, this.m_KC, 1, buffer, ref bufIdx, ref result,
                            useGridMask && parId == Common.Enums.Parameters.Velocity_V, false);
                    if (m_Ver_VEL > 101)
                    {
                        position = this.GetData(position, 0, this.m_KC, 1, buffer, ref bufIdx, ref result,
                        useGridMask && parId == Common.Enums.Parameters.Velocity_W, false);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Has no bounds checks, so the buffer must hold every float requested; BitConverter throws
        /// if it runs short.
        /// </summary>
        public long GetData(long position, int k0, int kc, int clsCnt, byte[] buffer, ref int bufIdx, ref Single[][] result,
                bool read = false, bool lyrMajor = false)
        {
            var layers = kc - k0;
            var cnt = clsCnt * layers;
            if (read)
            {
                // read active mask
                Common.SystemHelpers.ArrayResize.Resize2D(ref result, clsCnt, kc);
                if (lyrMajor)
                {
                    for (int i = 0; i < clsCnt; i++)
                    {
                        for (int k = 0; k < layers; k++)
                        {
                            result[i][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < layers; k++)
                    {
                        for (int i = 0; i < clsCnt; i++)
                        {
                            result[i][k + k0] = BitConverter.ToSingle(buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
            }
            else
            {
                bufIdx += cnt * 4;
            }

            position += (long)cnt * 4;
            return position;
        }
    }
}
