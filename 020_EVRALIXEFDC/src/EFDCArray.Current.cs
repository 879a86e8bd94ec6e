/*
 * Reads a binary EFDC array output file made of an 8-byte header (version, then the count of
 * time-varying records) and a run of records. Each record carries a 16-byte label (type, time-vary
 * flag, 8-byte ID) followed by a float payload sized from the grid's cell count LC, layer count KC
 * and KB. Open caches those grid sizes and may call ScanData7300, which walks the records to build
 * the EFDCArray list and the id-keyed OutputItem offsets. GetData7300 and GetCellData7300 then
 * seek to one record by time index and offset and unpack it into a [1][cell][layer] float array,
 * either for all cells or for a chosen subset. ScanData, GetData and GetDataCells follow an older
 * path that splits static records from time-varying blocks, and every reader shares the open
 * stream, reader, m_Buffer and the sizes set by a scan, so a scan has to run before any read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Describes one array record found in the output file: its label, its shape code and whether
    /// it repeats at every time step.
    /// </summary>
    public class EFDCArray
    {
        protected string m_id;
        protected string m_desc;
        protected int m_type; // 0 -- lyrCnt * lCnt; 1 -- kCnt * lCnt; 2 -- (kCnt + 1) * lCnt; 3 -- kbCnt * lCnt; 
        protected int m_timevar; // 0 -- static output; 1 -- time varying output;

        public string ID { get { return m_id; } }
        public int Type { get { return m_type; } }
        public int TimeVar { get { return m_timevar; } }

        public EFDCArray(string id, string desc, int type, int timevar)
        {
            m_id = id;
            m_desc = desc;
            m_type = type;
            m_timevar = timevar;
        }

        /// <summary>
        /// Returns the ID, so a list of these objects shows each array by its label.
        /// </summary>
        public override string ToString()
        {
            return m_id;
        }
    }

    /// <summary>
    /// Fields not declared here, such as m_Stream, m_Reader, m_Buffer, m_LC and the offset and size
    /// fields, come from the base Output class.
    /// </summary>
    public class OutputArray : Output
    {
        /// <summary>
        /// Number of time-varying records per time block, read from the second header integer; the
        /// scan loops stop once that many have been counted.
        /// </summary>
        protected int m_nTimeVary;

        /// <summary>
        /// Filled by the scan methods with one descriptor per record; the read methods return early
        /// while it is empty.
        /// </summary>
        protected List<EFDCArray> m_list = new List<EFDCArray>();
        public List<EFDCArray> ListArray { get { return m_list; } }

        /// <summary>
        /// Maps each record ID to its OutputItem, which holds the byte offset of that record inside
        /// a time block; built by ScanData7300 and required by GetData7300 and GetCellData7300.
        /// Only the first item for a repeated ID is kept.
        /// </summary>
        protected Dictionary<string, OutputItem> m_varitems = new Dictionary<string, OutputItem>();
        public Dictionary<string, OutputItem> VarItems { get { return m_varitems; } }

        /// <summary>
        /// When no file name is given, points at EE_ARRAYS.OUT in the #output folder under the
        /// model's WorkPath.
        /// </summary>
        public OutputArray(Model model, string fileName = "") : base(model, fileName)
        {
            // Version 0 is the old format and default
            m_verMax = 0;
            m_model = model;
            if (string.IsNullOrEmpty(fileName))
                m_FileName = Path.Combine(model.WorkPath, "#output\\EE_ARRAYS.OUT");
        }

        /// <summary>
        /// A missing file returns without changing any state. A zero-length file sets the name and
        /// size but leaves the file unopened. Otherwise LC, KC and KB are copied from the model
        /// now, so later record sizes follow the grid as it was at open time; isScan runs
        /// ScanData7300 straight away.
        /// </summary>
        public override void Open(string fileName, bool isScan = false)
        {
            if (!File.Exists(fileName))
            {
                return;
            }
            m_FileName = fileName;
            FileInfo fi = new FileInfo(m_FileName);
            m_FileSize = fi.Length;

            if (m_FileSize > 0)
            {
                // FileShare.ReadWrite lets the file be opened while another process still has it
                // open for writing.
                m_Stream = new FileStream(m_FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                m_Reader = new BinaryReader(m_Stream);
                m_LC = m_model.Grid.LC;
                m_KC = m_model.Grid.KC;
                m_KB = m_model.KB;
                m_IsOpened = true;
                if (isScan)
                    ScanData7300();
            }
        }

        /// <summary>
        /// Older scan: walks the records after the header, summing the byte length of static
        /// records into m_FieldOffset and of time-varying records into m_BlockSize, and lists each
        /// record whose type is 0 to 3.
        /// </summary>
        public bool ScanData()
        {
            Cursor.Current = Cursors.WaitCursor;
            m_list.Clear();
            int type;
            int cnt = 0;
            int timevary;
            int size = 0;
            string id;
            int idx = 0;

            m_Stream.Position = 0;
            m_ver = m_Reader.ReadInt32();
            //type version
            m_nTimeVary = (int)m_Reader.ReadInt32();
            // The header is two 32-bit integers, version then time-varying count, so records start
            // at byte 8.
            m_HeaderSize = 8;
            m_Stream.Position = m_HeaderSize; //Hard Code

            m_BlockSize = 0;
            m_FieldOffset = 0;

            Utilities.isEscape = false;

            // The loop ends when the counted time-varying records reach m_nTimeVary, at end of
            // file, or when the user presses Escape; the count is checked only after a record has
            // been read.
            do
            {
                if (m_Stream.Position >= m_FileSize) break;
                type = m_Reader.ReadInt32();
                timevary = m_Reader.ReadInt32();


                byte[] bytes = new byte[8];
                bytes = m_Reader.ReadBytes(8);
                id = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                id = id.Trim();

                // Payload length in floats for each type; for LC = 100, KC = 5 and KB = 2, types 0
                // to 3 give 100, 500, 600 and 200.
                if (type == 0)
                    size = m_LC;
                else if (type == 1)
                    size = m_LC * m_KC;
                else if (type == 2)
                    size = m_LC * (m_KC + 1);
                else if (type == 3)
                    size = m_LC * m_KB;

                // Each record takes its payload bytes plus a 16-byte label, so a type 1 record
                // with LC = 100 and KC = 5 adds 500 * 4 + 16 = 2016 bytes.
                if (timevary == 1)
                {
                    cnt++;
                    m_BlockSize += size * 4 + 16;
                }
                else
                {
                    m_FieldOffset += size * 4 + 16;
                }

                // The payload is read even when it is not kept, so the stream lands on the next
                // record's label.
                m_Buffer = m_Reader.ReadBytes(size * 4);

                // AskToESC is polled once per record so a long scan can be cancelled; a cancelled
                // scan leaves m_list and the offsets partial.
                if (Utilities.AskToESC("Loading Data"))
                {
                    break;
                }

                if (Utilities.isEscape)
                {
                    break;
                }

                //Read data from buffer1
                float[][][] data = null;
                idx = 0;

                // Payload values are stored layer by layer, all LC cells of layer 0 and then all
                // of layer 1, so the cell index varies fastest.
                if (type == 0)
                {
                    ArrayResize.Resize3D(ref data, 1,  m_LC, 1);
                    for (int l = 0; l < m_LC; l++)
                    {
                        if (m_Stream.Position >= m_FileSize) break;
                        data[0][l][0] = BitConverter.ToSingle(m_Buffer, idx);
                        idx += 4;
                    }
                }
                else if (type == 1)
                {
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KC);
                    for (int k = 0; k < m_KC; k++)
                    {
                        for (int l = 0; l < m_LC; l++)
                        {
                            if (m_Stream.Position >= m_FileSize) break;
                            data[0][l][k] = BitConverter.ToSingle(m_Buffer, idx);
                            idx += 4;
                        }
                    }
                }
                else if (type == 2)
                {
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KC + 1);
                    for (int k = 0; k < (m_KC + 1); k++)
                    {
                        for (int l = 0; l < m_LC; l++)
                        {
                            if (m_Stream.Position >= m_FileSize) break;
                            data[0][l][k] = BitConverter.ToSingle(m_Buffer, idx);
                            idx += 4;
                        }
                    }
                }
                else if (type == 3)
                {
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                    for (int k = 0; k < m_KB; k++)
                    {
                        for (int l = 0; l < m_LC; l++)
                        {
                            if (m_Stream.Position >= m_FileSize) break;
                            data[0][l][k] = BitConverter.ToSingle(m_Buffer, idx);
                            idx += 4;
                        }
                    }
                }

                // A record whose type is outside 0 to 3 leaves data null and is not listed.
                if (data != null)
                {
                    m_list.Add(new EFDCArray(id, id, type, timevary));
                }
            } while (cnt != m_nTimeVary);

            Cursor.Current = Cursors.Default;
            return true;
        }

        /// <summary>
        /// A non-null cellidx is handed to GetDataCells. Otherwise this seeks to one time block and
        /// steps through its m_nTimeVary records in order, reading each label and payload so the
        /// stream stays aligned, and unpacks the time-varying records that appear in m_list.
        /// </summary>
        public void GetData(string id, int timeIdx, int[] cellidx)
        {
            if (cellidx != null)
            {
                GetDataCells(timeIdx, cellidx);
                return;
            }

            if (m_nTimeVary < 0 || m_list.Count == 0)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            int type, timevary, size = 0;
            int idx = 0;
            if (timeIdx < 0) timeIdx = 0;
            // Time index 1 maps to the first block right after the header and the static records:
            // with F static bytes and block size B, index 3 starts at 8 + F + 2B.
            m_Stream.Position = m_HeaderSize + m_FieldOffset + (timeIdx - 1) * m_BlockSize;
            if (m_Stream.Position >= m_FileSize)
            {
                return;
            }
            for (int t = 0; t < m_nTimeVary; t++)
            {
                type = m_Reader.ReadInt32();
                timevary = m_Reader.ReadInt32();

                byte[] bytes = new byte[8];
                bytes = m_Reader.ReadBytes(8);
                id = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                id = id.Trim();
                if (type == 0)
                    size = m_LC;
                else if (type == 1)
                    size = m_LC * m_KC;
                else if (type == 2)
                    size = m_LC * (m_KC + 1);
                else if (type == 3)
                    size = m_LC * m_KB;

                // The payload size depends on the type just read, so each record must be read in
                // full before the next label.
                m_Buffer = m_Reader.ReadBytes(size * 4);

                if (timevary == 1)
                {
                    // FirstOrDefault returns null when no scanned entry has this id, so the null
                    // check below skips a missing entry.
                    EFDCArray efdcArray = m_list.Where(a => a.ID == id).FirstOrDefault();
                    if (efdcArray != null)
                    {
                        //Read data from buffer1
                        float[][][] data = null;
                        idx = 0;

                        if (type == 0) //Read Layer
                        {
                            ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                            for (int l = 0; l < m_LC; l++)
                            {
                                data[0][l][0] = BitConverter.ToSingle(m_Buffer, idx);
                                idx += 4;
                            }
                        }
                        else if (type == 1) //Read Cell
                        {
                            ArrayResize.Resize3D(ref data, 1, m_LC, m_KC);
                            for (int k = 0; k < m_KC; k++)
                            {
                                for (int l = 0; l < m_LC; l++)
                                {
                                    data[0][l][k] = BitConverter.ToSingle(m_Buffer, idx);
                                    idx += 4;
                                }
                            }
                        }
                        else if (type == 2) //Read FaceU FaceV
                        {
                            ArrayResize.Resize3D(ref data, 1, m_LC, m_KC + 1);
                            for (int k = 0; k < (m_KC + 1); k++)
                            {
                                for (int l = 0; l < m_LC; l++)
                                {
                                    data[0][l][k] = BitConverter.ToSingle(m_Buffer, idx);
                                    idx += 4;
                                }
                            }
                        }
                        else if (type == 3) //Read Viscosity
                        {
                            ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                            for (int k = 0; k < m_KB; k++)
                            {
                                for (int l = 0; l < m_LC; l++)
                                {
                                    data[0][l][k] = BitConverter.ToSingle(m_Buffer, idx);
                                    idx += 4;
                                }
                            }
                        }
                    }
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Works like GetData but keeps only the cells listed in cellidx, reading each one at its
        /// position inside a layer's run of LC values instead of sequentially.
        /// </summary>
        public void GetDataCells(int timeIdx, int[] cellidx)
        {
            if (m_nTimeVary < 0 || m_list.Count == 0)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            int type, timevary, size = 0;
            int cellcount = cellidx == null ? m_model.Grid.LC : cellidx.Length;

            m_Stream.Position = m_HeaderSize + m_FieldOffset + (timeIdx - 1) * m_BlockSize;
            if (m_Stream.Position >= m_FileSize)
            {
                return;
            }
            for (int t = 0; t < m_nTimeVary; t++)
            {
                type = m_Reader.ReadInt32();
                timevary = m_Reader.ReadInt32();

                byte[] bytes = new byte[8];
                bytes = m_Reader.ReadBytes(8);
                string id = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                id = id.Trim();
                if (type == 0)
                    size = m_LC;
                else if (type == 1)
                    size = m_LC * m_KC;
                else if (type == 2)
                    size = m_LC * (m_KC + 1);
                else if (type == 3)
                    size = m_LC * m_KB;

                m_Buffer = m_Reader.ReadBytes(size * 4);

                if (timevary == 1)
                {
                    EFDCArray efdcArray = m_list.Where(a => a.ID == id).FirstOrDefault();
                    if (efdcArray != null)
                    {
                        //Read data from buffer1
                        float[][][] data = null;

                        if (type == 0) //Read Layer
                        {
                            ArrayResize.Resize3D(ref data, 1, cellcount, 1);
                            for (int l = 0; l < cellcount; l++)
                            {
                                // For one-layer records, a cell's value sits at the cell index
                                // times 4 bytes into the payload.
                                data[0][l][0] = BitConverter.ToSingle(m_Buffer, cellidx[l] * 4);
                            }
                        }
                        else if (type == 1) //Read Cell
                        {
                            ArrayResize.Resize3D(ref data, 1, cellcount, m_KC);
                            for (int k = 0; k < m_KC; k++)
                            {
                                for (int l = 0; l < cellcount; l++)
                                {
                                    // Layer k starts k * LC values into the payload; with LC =
                                    // 100, layer 2 and cell 7 read from byte (200 + 7) * 4 = 828.
                                    data[0][l][k] = BitConverter.ToSingle(m_Buffer, (k * m_model.Grid.LC + cellidx[l]) * 4);
                                }
                            }
                        }
                        else if (type == 2) //Read FaceU FaceV
                        {
                            ArrayResize.Resize3D(ref data, 1, cellcount, m_KC + 1);
                            for (int k = 0; k < (m_KC + 1); k++)
                            {
                                for (int l = 0; l < cellcount; l++)
                                {
                                    data[0][l][k] = BitConverter.ToSingle(m_Buffer, (k * m_model.Grid.LC + cellidx[l]) * 4);
                                }
                            }
                        }
                        else if (type == 3) //Read Viscosity
                        {
                            ArrayResize.Resize3D(ref data, 1, cellcount, m_KB);
                            for (int k = 0; k < m_KB; k++)
                            {
                                for (int l = 0; l < cellcount; l++)
                                {
                                    data[0][l][k] = BitConverter.ToSingle(m_Buffer, (k * m_model.Grid.LC + cellidx[l]) * 4);
                                }
                            }
                        }
                    }
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Unpacks lyrcnt layers of LC values from m_Buffer, starting at byte bufIdx, into a
        /// [1][LC][lyrcnt] array in the same layer-major order as the payloads; the inner loop
        /// stops early once the stream is at end of file.
        /// </summary>
        private float[][][] GetData(int lyrcnt, int bufIdx)
        {
            float[][][] data = null;
            ArrayResize.Resize3D(ref data, 1, m_LC, lyrcnt);
            for (int k = 0; k < lyrcnt; k++)
            {
                for (int l = 0; l < m_LC; l++)
                {
                    if (m_Stream.Position >= m_FileSize) break;
                    data[0][l][k] = BitConverter.ToSingle(m_Buffer, bufIdx);
                    bufIdx += 4;
                }
            }
            return data;
        }

        /// <summary>
        /// Scan used when opening with isScan. It walks the records like ScanData, but adds only
        /// time-varying records to m_BlockSize, leaves m_FieldOffset at 0, and registers each
        /// record's byte offset within a block through AddVariableItem.
        /// </summary>
        public bool ScanData7300()
        {
            Cursor.Current = Cursors.WaitCursor;
            m_list.Clear();
            int type;
            int cnt = 0;
            int timevary;
            int cmpCnt = 0;
            int blkSize = 0;
            string id;
            int idx = 0;

            m_Stream.Position = 0;
            m_ver = m_Reader.ReadInt32();
            //type version
            m_nTimeVary = (int)m_Reader.ReadInt32();
            m_HeaderSize = 8;
            m_Stream.Position = m_HeaderSize; //Hard Code

            m_BlockSize = 0;
            m_FieldOffset = 0;

            Utilities.isEscape = false;
            int varidx = 0;
            do
            {
                if (m_Stream.Position >= m_FileSize) break;
                type = m_Reader.ReadInt32();
                timevary = m_Reader.ReadInt32();


                byte[] bytes = new byte[8];
                bytes = m_Reader.ReadBytes(8);
                id = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                id = id.Trim();

                if (type == 0)
                    cmpCnt = m_LC;
                else if (type == 1)
                    cmpCnt = m_LC * m_KC;
                else if (type == 2)
                    cmpCnt = m_LC * (m_KC + 1);
                else if (type == 3)
                    cmpCnt = m_LC * m_KB;

                // Only time-varying records count toward the stop condition and toward the block
                // size.
                if (timevary == 1)
                {
                    cnt++;
                    m_BlockSize += cmpCnt * 4 + 16;
                }

                // Record length in 4-byte units: the payload plus 4 for the 16-byte label.
                // AddVariableItem multiplies this by the size of int, 4, so a type 1 record with
                // LC = 100 and KC = 5 gives (500 + 4) * 4 = 2016 bytes, the same as its share of
                // m_BlockSize.
                blkSize = cmpCnt + 4;
                m_Buffer = m_Reader.ReadBytes(cmpCnt * 4);

                if (Utilities.AskToESC("Loading Data"))
                {
                    break;
                }

                if (Utilities.isEscape)
                {
                    break;
                }

                //Read data from buffer1
                float[][][] data = null;
                idx = 0;

                // varidx carries the running byte offset. Every record of type 0 to 3 advances it,
                // static or not, and each item is stored at the offset it had before the advance.
                // The layer counts are 1, KC, KC + 1 and KB.
                if (type == 0)
                {
                    varidx = AddVariableItem(id, 1, 1, 1, 0, typeof(int), blkSize, varidx);
                }
                else if (type == 1)
                {
                    varidx = AddVariableItem(id, 1, m_KC, 1, 0, typeof(int), blkSize, varidx);
                }
                else if (type == 2)
                {
                    varidx = AddVariableItem(id, 1, m_KC + 1, 1, 0, typeof(int), blkSize, varidx);
                }
                else if (type == 3)
                {
                    varidx = AddVariableItem(id, 1, m_KB, 1, 0, typeof(int), blkSize, varidx);
                }

                // Every record is listed here, whatever its type.
                m_list.Add(new EFDCArray(id, id, type, timevary));

            } while (cnt != m_nTimeVary);

            Cursor.Current = Cursors.Default;
            return true;
        }


        /// <summary>
        /// Creates an OutputItem at byte offset offset that spans size elements of type, stores it
        /// under id unless that id is already present, and returns the offset where the next record
        /// starts. A duplicate id still advances the offset, so later records keep their positions.
        /// </summary>
        public int AddVariableItem(string id, int clsCnt, int lyrCnt, int compCnt, int index, Type type, int size, int offset)
        {
            // Marshal.SizeOf(typeof(int)) is 4, so a size counted in 4-byte slots becomes a byte
            // count.
            int l_size = size * Marshal.SizeOf(type);
            OutputItem item = new OutputItem();
            item.SetSize(this, offset, l_size, type, index, compCnt, clsCnt, lyrCnt);
            if (!m_varitems.ContainsKey(id))
                m_varitems.Add(id, item);

            return offset + l_size;
        }

        /// <summary>
        /// Reads one whole record for id at time index timeIdx, or delegates to GetCellData7300
        /// when cells are picked. The record label is checked against id and the payload is
        /// unpacked layer-major into [1][LC][layers]. Null is returned when the id is unknown,
        /// nothing was scanned, the position is past the end, nothing was read or the label does
        /// not match.
        /// </summary>
        public float[][][] GetData7300(string id, int timeIdx, int[] cellidx)
        {
            float[][][] data = null;
            if (cellidx != null)
            {
                return GetCellData7300(id, timeIdx, cellidx);
            }

            // Remembers whether the file was already open, so a file opened here is closed again
            // after the read while a file the caller opened stays open.
            bool isOpen = IsOpened;
            if (!isOpen)
            {
                Open(false);
            }

            if (!m_varitems.ContainsKey(id))
            {
                return null;
            }
            OutputItem item = m_varitems[id];
            if (m_nTimeVary < 0 || m_list.Count == 0)
            {
                return null;
            }

            Cursor.Current = Cursors.WaitCursor;

            int type, timevary;
            int idx = 0;
            int bufIdx = 0;
            int LC =m_model.Grid.LC;
            int LyrCnt = item.Layers;
            int ClsCnt = item.Classes;
            if(ClsCnt < 1)
            {
                return null;
            }
            int cellcount = item.Size;

            if (timeIdx < 0) timeIdx = 0;

            // Time index 0 is the first block: with block size B = 2016, index 2 and an item
            // offset of 0 seek to 8 + 4032 + m_FieldOffset.
            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            m_Stream.Position = position + item.Offset;
            if (m_Stream.Position >= m_FileSize)
            {
                if (!isOpen)
                {
                    Close();
                }
                return null;
            }

            // The buffer starts with the record's 16-byte label, which is parsed before the
            // values.
            m_Buffer = m_Reader.ReadBytes(cellcount * 4);
            if (!isOpen)
            {
                Close();
            }
            if (m_Buffer.Length == 0) return null;
            type = BitConverter.ToInt32(m_Buffer, bufIdx);
            bufIdx += 4;
            timevary = BitConverter.ToInt32(m_Buffer, bufIdx);
            bufIdx += 4;
            string sid = System.Text.Encoding.UTF8.GetString(m_Buffer, bufIdx, 8);
            sid = sid.Trim();
            bufIdx += 8;
            // A label that differs from id leaves data null, so a misaligned offset yields null
            // instead of another record's values.
            if (id == sid)
            {
                float[][][] buffer = null;
                ArrayResize.Resize3D(ref buffer, ClsCnt, LC, LyrCnt);

                if (type == 0) //Read Layer
                {
                    ArrayResize.Resize3D(ref data, 1, m_LC, 1);
                    for (int l = 0; l < m_LC; l++)
                    {
                        data[0][l][0] = BitConverter.ToSingle(m_Buffer, bufIdx);
                        bufIdx += 4;
                    }
                }
                else if (type == 1) //Read Cell
                {
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KC);
                    for (int k = 0; k < m_KC; k++)
                    {
                        for (int l = 0; l < m_LC; l++)
                        {
                            data[0][l][k] = BitConverter.ToSingle(m_Buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
                else if (type == 2) //Read FaceU FaceV
                {
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KC + 1);
                    // Layer 0 is skipped, so layers 1 to KC fill indices 0 to KC - 1, and index KC
                    // is not written here.
                    bufIdx += m_LC * 4;     // Need to eat the first filter bed value
                    for (int k = 0; k < m_KC; k++)
                    {
                        for (int l = 0; l < m_LC; l++)
                        {
                            data[0][l][k] = BitConverter.ToSingle(m_Buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
                else if (type == 3) //Read Viscosity
                {
                    ArrayResize.Resize3D(ref data, 1, m_LC, m_KB);
                    for (int k = 0; k < m_KB; k++)
                    {
                        for (int l = 0; l < m_LC; l++)
                        {
                            data[0][l][k] = BitConverter.ToSingle(m_Buffer, bufIdx);
                            bufIdx += 4;
                        }
                    }
                }
            }

            Cursor.Current = Cursors.Default;
            return data;
        }

        /// <summary>
        /// Uses the same seek and label check as GetData7300 but unpacks only the cells in cellidx,
        /// reading each at its position within the record's payload.
        /// </summary>
        public float[][][] GetCellData7300(string id, int timeIdx, int[] cellidx)
        {
            bool isOpen = IsOpened;
            if (!isOpen)
            {
                Open(false);
            }
            if (m_nTimeVary < 0 || m_list.Count == 0)
            {
                return null;
            }

            if (!m_varitems.ContainsKey(id))
            {
                return null;
            }
            OutputItem item = m_varitems[id];
            if (m_nTimeVary < 0 || m_list.Count == 0 || item == null)
            {
                return null;
            }

            Cursor.Current = Cursors.WaitCursor;

            int type, timevary;
            int cellcount = cellidx == null ? m_model.Grid.LC : cellidx.Length;
            int LyrCnt = item.Layers;
            int idx = 0;
            int ClsCnt = item.Classes;
            if (timeIdx < 0) timeIdx = 0;
            long position = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            m_Stream.Position = position + item.Offset;
            if (m_Stream.Position >= m_FileSize)
            {
                if (!isOpen)
                {
                    Close();
                }
                return null;
            }

            // The file is closed right after this read and before the buffer is parsed, because
            // all values come from m_Buffer.
            m_Buffer = m_Reader.ReadBytes(item.Size * 4);
            if (!isOpen)
            {
                Close();
            }
            if (m_Buffer.Length == 0) return null;
            type = BitConverter.ToInt32(m_Buffer, idx);
            idx += 4;
            timevary = BitConverter.ToInt32(m_Buffer, idx);
            idx += 4;
            string sid = System.Text.Encoding.UTF8.GetString(m_Buffer, idx, 8);
            idx += 8;
            sid = sid.Trim();
            float[][][] buffer = null;
            ArrayResize.Resize3D(ref buffer, ClsCnt, LC, LyrCnt);
            float[][][] data = null;
            // Values begin after the 16-byte label, so every computed position adds 16.
            int start = 16;
            if (sid == id)
            {
                if (type == 0) //Read Layer
                {
                    ArrayResize.Resize3D(ref data, 1, cellcount, 1);
                    for (int l = 0; l < cellcount; l++)
                    {
                        idx = start + cellidx[l] * 4;
                        data[0][l][0] = BitConverter.ToSingle(m_Buffer, idx);
                    }
                }
                else if (type == 1) //Read Cell
                {
                    ArrayResize.Resize3D(ref data, 1, cellcount, m_KC);
                    for (int k = 0; k < m_KC; k++)
                    {
                        for (int l = 0; l < cellcount; l++)
                        {
                            // With LC = 100, layer 2 and cell 7 read from byte 16 + (200 + 7) * 4
                            // = 844.
                            idx = start + (k * m_model.Grid.LC + cellidx[l]) * 4;
                            data[0][l][k] = BitConverter.ToSingle(m_Buffer, idx);
                        }
                    }
                }
                else if (type == 2) //Read FaceU FaceV
                {
                    // All KC + 1 layers of a face record are read here, starting from layer 0.
                    ArrayResize.Resize3D(ref data, 1, cellcount, m_KC + 1);
                    for (int k = 0; k < (m_KC + 1); k++)
                    {
                        for (int l = 0; l < cellcount; l++)
                        {
                            idx = start + (k * m_model.Grid.LC + cellidx[l]) * 4;
                            data[0][l][k] = BitConverter.ToSingle(m_Buffer, idx);
                        }
                    }
                }
                else if (type == 3) //Read Viscosity
                {
                    ArrayResize.Resize3D(ref data, 1, cellcount, m_KB);
                    for (int k = 0; k < m_KB; k++)
                    {
                        for (int l = 0; l < cellcount; l++)
                        {
                            idx = start + (k * m_model.Grid.LC + cellidx[l]) * 4;
                            data[0][l][k] = BitConverter.ToSingle(m_Buffer, idx);
                        }
                    }
                }
            }

            Cursor.Current = Cursors.Default;
            return data;
        }
    }
}
