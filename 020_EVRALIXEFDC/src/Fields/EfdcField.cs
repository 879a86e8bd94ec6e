/*
 * Loads, samples, rewrites and converts one time-varying field on the model grid, stored as a
 * header followed by NT time blocks whose values are indexed [component][cell][layer].
 * ReadFromFile indexes a binary file lazily. ReadBinaryTimes reads only the block headers into
 * Times and Data, and GetData later uses FindTime and ReadBlock to seek to the one or two blocks
 * it interpolates between. ReadFileASCII parses an ASCII file fully into Data. WriteToFile either
 * writes the blocks held in memory or copies the source file, and the converters stream one format
 * into the other. CurrentFileType and CurrentFilePath are shared state that the readers, writers
 * and converters consult and reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;


namespace EVRALIX.EFDC.Fields
{
    /// <summary>
    /// The public header fields follow the order of the binary header: Version through IDIST as
    /// ints, then NODATA and the four scale and shift floats, then the base date. Readers overwrite
    /// them and writers emit them, so an instance describes whichever file it last read or
    /// converted.
    /// </summary>
    public class EfdcField
    {
        #region Constants ********************************************************************************************
        /// <summary>
        /// Marker int at the start of a binary field file in the first layout. Each time block
        /// there has a 12-byte header (a double time and an int cell count), and each ITYPE 1 cell
        /// record carries ID, column and row before its values.
        /// </summary>
        public const int Version1 = 0x31444C46;
        /// <summary>
        /// Marker for the second layout. Block headers grow to 24 bytes with per-block ITOPT,
        /// IUPDATE and IDIST ints, and each ITYPE 1 cell record carries only column and row.
        /// </summary>
        public const int Version2 = 0x32444C46;
        #endregion Constants *****************************************************************************************


        #region Fields ***********************************************************************************************
        /// <summary>
        /// The model containing this field.
        /// </summary>
        public Model m_model;

        /// <summary>
        /// The EFDC Field type.
        /// </summary>
        public FieldDataType Type;

        
        /// <summary>
        /// Data format version.
        /// </summary>
        public int Version;

        /// <summary>
        /// Input type flag: 0 = Values for all cells; 1 = Values without cell positions.
        /// </summary>
        public int ITYPE;

        /// <summary>
        /// Number of time entries.
        /// </summary>
        public int NT;

        /// <summary>
        /// Number of data channels: 1 = scalar field; 2 = vector (“wind”) field.
        /// </summary>
        public int NC = 1;

        /// <summary>
        /// Number of cells.
        /// </summary>
        public int NL;

        /// <summary>
        /// Number of layers.
        /// </summary>
        public int NK = 1;

        /// <summary>
        /// Interpolation option: 0 = no interpolation; 1 = linear time interpolation.
        /// </summary>
        public int ITOPT;

        /// <summary>
        /// Field update option: 0 = add; 1=replace.
        /// </summary>
        public int IUPDATE;

        /// <summary>
        /// Field distribution option.
        /// </summary>
        public int IDIST;

        /// <summary>
        /// Number of intermediate computational intervals.
        /// </summary>
        public int NI;

        /// <summary>
        /// Value to denote NODATA.
        /// </summary>
        public float NODATA = -999.0f;

        /// <summary>
        /// Field time scale factor.
        /// </summary>
        public float TScale = 86400.0f;

        /// <summary>
        /// Filed time shift.
        /// </summary>
        public float TShift;

        /// <summary>
        /// Field value scale factor.
        /// </summary>
        public float VScale = 1.0f;

        /// <summary>
        /// Field value shift.
        /// </summary>
        public float VShift;

        /// <summary>
        /// Filed to UTC base date.
        /// </summary>
        public DateTime BaseDate;

        /// <summary>
        /// Filed time values.
        /// </summary>
        public double[] Times;

        /// <summary>
        /// Filed data at specific time values.
        /// </summary>
        public FieldData[] Data;

        public List<string> listrow = new List<string>();

        /// <summary>
        /// Current field file type.
        /// </summary>
        private FieldFileType m_currentFileType = FieldFileType.Binary;
        /// <summary>
        /// The file type picks the extension returned by fileExtension, and so the name that
        /// BuildFilePath makes. It also picks the branch taken by GetData, WriteToFile and
        /// ConvertFile. Readers, writers and converters reset it to the format they last handled.
        /// </summary>
        public FieldFileType CurrentFileType { get { return m_currentFileType; } set { m_currentFileType = value; } }


        /// <summary>
        /// Current filed file path.
        /// </summary>
        private string m_filePath;

        /// <summary>
        /// Path of the field file which was read by ReadFromFile.
        /// </summary>
        public string InputFilePath { get; set; }

        /// <summary>
        /// Filed file name
        /// </summary>
        public string FileName { get; private set; }

        #endregion Fields ********************************************************************************************


        #region Properties *******************************************************************************************

        /// <summary>
        /// Holds the path that ReadBlock, ReadBinaryTimes, the header updaters and ConvertFile
        /// open. Only this class can set it, through the normalizing setter.
        /// </summary>
        public string CurrentFilePath
        {
            get { return m_filePath; }
            // Only the file name part is lowercased, and the directory keeps its case:
            // "C:\Proj\WindFLD.FLD" is stored as "C:\Proj\windfld.fld". A null or empty value is
            // stored as given, which is how ReadFromFile marks an unreadable file as having no
            // path.
            private set { m_filePath = string.IsNullOrEmpty(value) ? value : Path.Combine(Path.GetDirectoryName(value), Path.GetFileName(value).ToLower()); }
        }
        #endregion Properties ****************************************************************************************


        #region Constructors *****************************************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        public EfdcField()
        {
            // The default base date is 1 January of the current year. The model constructors
            // replace it with the run-control base date, and the readers replace it with the date
            // in the file header.
            BaseDate = new DateTime(System.DateTime.Now.Year, 1, 1);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">The model that contains this field data.</param>
        /// <param name="type">The field type.</param>
        /// <param name="fileType">The field file type. File extension ".fld" for binary and ".inp" for ASCII.</param>
        public EfdcField(
            Model model, FieldDataType type, FieldFileType fileType)
        {
            // With no model the object keeps only its field initializers. BaseDate stays
            // default(DateTime) because this constructor does not chain to the parameterless one.
            if (model == null)
                return;

            m_model = model;
            Type = type;
            // NL starts as the grid's LC count, the number of cells that ITYPE 0 blocks and
            // InitValueArray size their arrays to.
            NL = model.Grid.LC;
            // The file type must be set before BuildFilePath runs, because the extension it
            // appends comes from fileExtension, which reads CurrentFileType.
            CurrentFileType = fileType;
            CurrentFilePath = BuildFilePath();
            FileName = Path.GetFileName(CurrentFilePath);

            // Wind fields hold two components per cell, so every value array gets a second
            // first-level slot.
            if (type == FieldDataType.Wind)
                NC = 2;

            BaseDate = model.JsonInputData.RunControl.Timing.BaseDate;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">The model that contains this field data.</param>
        /// <param name="type">The field type.</param>
        /// <param name="fileType">The field file type. File extension ".fld" for binary and ".inp" for ASCII.</param>
        public EfdcField(
            Model model, FieldDataType type, int fileType, string fileName)
        {
            // This overload has no null check, so a null model throws at the first member access.
            // FileName comes from the given name, while CurrentFilePath is still built from the
            // field type. The two are set independently here.
            m_model = model;
            Type = type;
            NL = model.Grid.LC;
            CurrentFileType = (FieldFileType)fileType;
            CurrentFilePath = BuildFilePath();
            FileName = Path.GetFileName(fileName);

            if (type == FieldDataType.Wind)
                NC = 2;

            BaseDate = model.JsonInputData.RunControl.Timing.BaseDate;
        }
        #endregion Constructors **************************************************************************************

        #region Methods **********************************************************************************************
        /// <summary>
        /// Resizes the blocks already in memory after the grid changes. NL is reset to the new LC,
        /// and each block's Values array is passed by reference to the grid with float.NaN, the
        /// same marker InitValueArray uses for cells without data.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            if (Data == null)
                return;

            NL = m_model.Grid.LC;

            for (int ntidx = 0; ntidx < Data.Length; ntidx++)
                m_model.Grid.UpdateCellArray(ref Data[ntidx].Values, float.NaN);
        }

        /// <summary>
        /// Integer view of CurrentFileType, so a stored flag maps straight onto the enumeration by
        /// cast in both directions.
        /// </summary>
        public int FileFlag { get => (int)CurrentFileType; set { CurrentFileType = (FieldFileType)value; 
            } }

        /// <summary>
        /// Get the field file type as determined by the file extension.
        /// </summary>
        /// <param name="file">The input file name including extension.</param>
        /// <returns>The FileType enumeration value.</returns>
        public FieldFileType GetFieldTypeFromPath(string file)
        {
            // The extension comparison is case-sensitive, so "wind.FLD" maps to NotUsed.
            // ReadFromFile then reads nothing for such a file.
            if (Path.GetExtension(file) == ".fld") return FieldFileType.Binary;
            if (Path.GetExtension(file) == ".inp") return FieldFileType.Ascii;
            return FieldFileType.NotUsed;
        }

        public string fileExtension()
        {
            // Only Ascii gives ".inp". Binary and NotUsed both give ".fld".
            if (CurrentFileType == FieldFileType.Ascii) return ".inp";
            return ".fld";
        }


        /// <summary>
        /// Read field file header.
        /// </summary>
        /// <param name="fi">BinaryReader for the field file.</param>
        /// <returns>True if header was read and there were not errors.</returns>
        private bool ReadBinaryHeader(BinaryReader fi)
        {
            // Errors that leave the stream position usable set ret to false, store a fallback
            // value and keep reading, so every header word is still consumed. A bad version or
            // date, or sizes that do not fit the stream, return false at once.
            bool ret = true;

            // The marker comes first, and it decides both the block header size (12 or 24 bytes)
            // and the cell record layout used by every later reader.
            Version = fi.ReadInt32();
            if (Version != Version1 && Version != Version2)
            {
                LimitedLogger.Log($"Error: Invalid file format when reading {FileName}");
                return false;
            }

            try
            {
                ITYPE = fi.ReadInt32();
                if (ITYPE != 0 && ITYPE != 1)
                {
                    LimitedLogger.Log($"Error: Invalid INPT when reading {FileName}");
                    ret = false;
                }

                NT = fi.ReadInt32();
                NC = fi.ReadInt32();
                // NC is clamped to at least 1 so the value arrays always have one component slot.
                if (NC < 1) NC = 1;

                NL = fi.ReadInt32();
                // For ITYPE 0 every block holds one value per model cell, so a header count
                // different from the grid's cell count is logged and replaced by the grid count.
                // Without a model the check is skipped and the file's NL stands.
                if (ITYPE == 0 && m_model != null && NL != m_model.Grid.Cells.Count)
                {
                    LimitedLogger.Log($"Error: Cell count does not match model cells for {FileName}");
                    NL = m_model.Grid.Cells.Count;
                    ret = false;
                }

                // NK is not checked here. HeaderSizesFit rejects a negative NK after the whole
                // header is read.
                NK = fi.ReadInt32();
                ITOPT = fi.ReadInt32();
                IUPDATE = fi.ReadInt32();
                if (IUPDATE < 0 || ITYPE > 3)
                {
                    LimitedLogger.Log($"Error: Invalid INPT when reading {FileName}");
                    IUPDATE = 0;
                    ret = false;
                }

                IDIST = fi.ReadInt32();
                if (IDIST != 0 && IDIST != 1)
                {
                    LimitedLogger.Log($"Error: Invalid IDST when reading {FileName}");
                    IDIST = 0;
                    ret = false;
                }

                NODATA = fi.ReadSingle();
                TScale = fi.ReadSingle();
                TShift = fi.ReadSingle();
                // A zero TScale is replaced by 86400 with no shift. TScale is a divisor when times
                // are written back, as Times * 86400 / TScale - TShift.
                if (TScale == 0.0f)
                {
                    LimitedLogger.Log($"Error: Invalid TScale when reading {FileName}");
                    TScale = 86400f;
                    TShift = 0.0f;
                    ret = false;
                }
                VScale = fi.ReadSingle();
                VShift = fi.ReadSingle();
                // A zero VScale is replaced by 1 with no shift, which leaves values unscaled.
                if (VScale == 0.0f)
                {
                    LimitedLogger.Log($"Error: Invalid VScale when reading {FileName}");
                    VScale = 1.0f;
                    VShift = 0.0f;
                    ret = false;
                }
                int yy = fi.ReadInt32();
                int mm = fi.ReadInt32();
                int dd = fi.ReadInt32();
                // The three reserved ints are read only to consume them, which leaves the stream
                // exactly at the 80-byte m_HeaderSize where the first time block starts.
                int reserved1 = fi.ReadInt32();
                int reserved2 = fi.ReadInt32();
                int reserved3 = fi.ReadInt32();
                try
                {
                    // DateTime rejects out-of-range parts such as month 13 or day 0 by throwing,
                    // and that case makes the whole header invalid.
                    BaseDate = new DateTime(yy, mm, dd);
                }
                catch
                {
                    LimitedLogger.Log($"Error: Invalid yyyy-mm-dd format when reading {FileName}");
                    return false;
                }

                // Rejects headers whose NT, NL or NK are negative or could not fit in the bytes
                // that follow. This keeps ReadBinaryTimes from allocating arrays sized by corrupt
                // counts.
                if (!HeaderSizesFit(fi.BaseStream))
                {
                    LimitedLogger.Log($"Error: Invalid NT, NC, NL or NK when reading {FileName}");
                    return false;
                }

            }
            catch (Exception ex)
            {
                // IO or stream exceptions are shown through the shared file-error reporter, and
                // the method then returns its ret value.
                CommonLib.ShowReadWriteFileError($"{FileName}", ex, true);
            }
            return ret;
        }

        /// <summary>
        /// Tests whether the time and data sizes in the header can be held by the rest of the stream.
        /// </summary>
        /// <param name="stream">The field file stream.</param>
        /// <returns>True if the sizes fit the stream length.</returns>
        private bool HeaderSizesFit(Stream stream)
        {
            // Negative counts are rejected outright, and NC was already clamped to at least 1 by
            // the caller.
            if (NT < 0 || NL < 0 || NK < 0)
                return false;

            // The bytes after the fixed 80-byte header are the only room the time blocks have.
            long available = stream.Length - m_HeaderSize;
            long blockHeader = Version == Version1 ? 12 : 24;
            // Each block needs at least its own block header. Example in the first layout: 824
            // bytes after the header allow at most 824 / 12 = 68 blocks, so NT = 2 passes.
            if (available < 0 || NT > available / blockHeader)
                return false;

            if (ITYPE == 0 && NT > 0 && NL > 0)
            {
                // For ITYPE 0, the words left per block per cell must hold NC * NK values.
                // Example: NT = 2, NL = 100, 824 available bytes: (824 - 24) / 2 / 100 / 4 = 1
                // word, so NC * NK = 1 fits and NC * NK = 2 does not.
                long valueWords = (available - NT * blockHeader) / NT / NL / 4;
                if ((long)NC * NK > valueWords)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads just the Times from a binary field file, without reading the whole file.
        /// </summary>
        private void ReadBinaryTimes()
        {
            // Builds the block index without loading values. Each block's time and cell count are
            // read, and the offset then jumps over its payload. Data entries get no Values, so
            // IsDataFullyLoaded stays false, and saving a binary field copies the file instead of
            // rewriting it.
            try
            {
                using (BinaryReader fi = new BinaryReader(File.Open(CurrentFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
                {
                    // On a bad header Times is cleared, which ReadFromFile reads as an unreadable
                    // file, and FindTime returns -1 for every time.
                    if (!ReadBinaryHeader(fi))
                    {
                        Times = null;
                        return;
                    }

                    Times = new double[NT];
                    Data = new FieldData[NT];
                    long byteOffset = m_HeaderSize;
                    for (int n = 0; n < NT; n++)
                    {
                        // The position is set explicitly for each block because only the time and
                        // count are read. The rest of the block is skipped by arithmetic on
                        // byteOffset.
                        fi.BaseStream.Position = byteOffset; // seek to the current time block

                        double time = fi.ReadDouble();
                        // File times become days. Example: TScale = 3600 (hours), TShift = 0 and a
                        // file time of 48 give 48 * 3600 / 86400 = 2 days.
                        Times[n] = (time + TShift) * TScale / 86400.0;

                        // Each block starts with the file-level ITOPT, IUPDATE and IDIST. In the
                        // second layout the per-block copies sit in the 12 extra header bytes,
                        // which the offset skips without reading.
                        Data[n] = new FieldData(ITOPT, IUPDATE, IDIST);
                        Data[n].NL = fi.ReadInt32();
                        if (Version == Version1)
                            byteOffset += 12;
                        else
                            byteOffset += 24;

                        if (ITYPE == 0)
                        {
                            // For ITYPE 0 the block's own count is replaced by the header NL,
                            // because the payload size is fixed at NC * NL * NK floats.
                            Data[n].NL = NL;
                            byteOffset += NC * NL * NK * 4;
                        }
                        else
                        {
                            // One ITYPE 1 cell record is three position words in the first layout
                            // (ID, column, row) or two in the second, plus NC * NK floats. With NC
                            // = 2 and NK = 1 that is 5 or 4 words.
                            long cellWords = (Version == Version1 ? 3 : 2) + (long)NC * NK;
                            // The block's cell count must fit in the bytes left. Example: 400
                            // bytes left with 5-word records allow at most 400 / 4 / 5 = 20 cells.
                            // A larger or negative count drops the whole index.
                            if (Data[n].NL < 0 || Data[n].NL > (fi.BaseStream.Length - byteOffset) / 4 / cellWords)
                            {
                                LimitedLogger.Log($"Error: Invalid cell count when reading {FileName}");
                                Times = null;
                                Data = null;
                                return;
                            }
                            // The offset moves past all cell records so the next iteration seeks
                            // to the next block header.
                            byteOffset += Data[n].NL * cellWords * 4;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(FileName, ex, true);
            }
        }

        /// <summary>
        /// Gets the index of a time value less than or equal to the provided time.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private int FindTime(double time)
        {
            // Times is loaded on first use. This lets GetData work on a binary field that was only
            // constructed, not read.
            if (Times == null)
                ReadBinaryTimes();

            // Times outside the span covered by the file give -1, and GetData returns null for
            // them instead of extrapolating.
            if (Times == null || NT < 1 || time < Times[0] || time > Times[NT - 1])
                return -1;

            // Returns the first interval that contains the time. With Times {0, 1, 2}, 1.5 gives
            // 1, and 1.0 gives 0 because the end of the first interval is checked before the
            // second.
            for (int n = 0; n < NT - 1; n++)
            {
                if (time >= Times[n] && time <= Times[n + 1])
                    return n;
            }
            // Reached with an in-range time only when NT is 1. Then the single entry matches when
            // the time equals it exactly.
            return time == Times[NT - 1] ? NT - 1 : -1;
        }

        /// <summary>
        /// Reads one block from a field file.
        /// </summary>
        /// <param name="idx">The index of the time block to read.</param>
        /// <returns>The field data block at that time index.</returns>
        private float[][][] ReadBlock(int idx)
        {
            // Finds the block's position by summing the sizes of all earlier blocks from the cell
            // counts that ReadBinaryTimes stored. A block is then read without scanning the file
            // again.
            long byteOffset = m_HeaderSize;
            // The block index is built on first use. Times == null after that means the header was
            // invalid, and null is returned.
            if (Data == null)
                ReadBinaryTimes();
            if (Times == null || idx < 0 || idx >= NT || idx >= Data.Length)
                return null;

            // Example in the first layout with ITYPE 0, NC = 1, NL = 100, NK = 1: block 2 starts
            // at 80 + 2 * (12 + 400) = 904 bytes.
            for (int i = 0; i < idx; i++)
            {
                if (ITYPE == 0)
                {
                    if (Version == Version1)
                        byteOffset += 12 + NC * NL * NK * 4;
                    else
                        byteOffset += 24 + NC * NL * NK * 4;
                }
                else
                {
                    if (Version == Version1)
                        byteOffset += (12 + Data[i].NL * (3 + NC * NK) * 4);
                    else
                        byteOffset += (24 + Data[i].NL * (2 + NC * NK) * 4);
                }
            }

            // The target block's own header is skipped as well, so reading starts at its first
            // value word.
            if (Version == Version1)
                byteOffset += 12;
            else
                byteOffset += 24;

            // Cells absent from an ITYPE 1 block keep NaN, which later writers treat as no data.
            float[][][] blockData = InitValueArray();

            try
            {
                // The file is opened on each call and shared for reading, so GetData reopens it
                // for each of the one or two blocks it needs.
                using (BinaryReader fi = new BinaryReader(File.Open(CurrentFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
                {
                    fi.BaseStream.Position = byteOffset; // seek to the current time block

                    // ITYPE 0 values are stored with the component outermost, then cell, then
                    // layer innermost, matching the loop nesting here and in the writers.
                    if (ITYPE == 0)
                    {
                        int blockSize = NC * Data[idx].NL * NK * 4;
                        byte[] value = fi.ReadBytes(blockSize);
                        int pos = 0;
                        for (int n = 0; n < NC; n++)
                            for (int l = 0; l < Data[idx].NL; l++)
                                for (int k = 0; k < NK; k++)
                                {
                                    blockData[n][l][k] = BitConverter.ToSingle(value, pos);
                                    pos += 4;
                                }
                    }
                    else // ITYPE == 1
                    {
                        // ITYPE 1 block size in bytes: the cell count times the record words (3 or
                        // 2 position words plus NC * NK values) times 4.
                        int blockSize = ((Version == Version1) ? Data[idx].NL * (3 + NC * NK) : Data[idx].NL * (2 + NC * NK)) * 4;
                        byte[] value = fi.ReadBytes(blockSize);
                        int pos = 0;
                        for (int i = 0; i < Data[idx].NL; i++)
                        {
                            if (Version == Version1) // skip over the ID
                            {
                                int discard = BitConverter.ToInt32(value, pos);
                                pos += 4;
                            }

                            int col = BitConverter.ToInt32(value, pos);
                            pos += 4;
                            int row = BitConverter.ToInt32(value, pos);
                            pos += 4;

                            // Records are placed by grid column and row, not by the stored ID. The
                            // cell's one-based ID gives the array slot.
                            Cell cell = m_model.Grid.Cell(col, row);
                            if (cell != null)
                            {
                                int cellID = cell.ID - 1; // need zero-based array index
                                for (int n = 0; n < NC; n++)
                                    for (int k = 0; k < NK; k++)
                                    {
                                        blockData[n][cellID][k] = BitConverter.ToSingle(value, pos);
                                        pos += 4;
                                    }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(FileName, ex, true);
            }

            return blockData;
        }

        /// <summary>
        /// Retrieves field data at a given time.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public float[][][] GetData(double time)
        {
            // Returns the stored block when the time hits a block time, otherwise a linear blend
            // of the two blocks around it. Returns null when the time is out of range or the index
            // could not be built.
            int idx = FindTime(time);
            if (idx < 0)
                return null;

            // An ASCII field is fully in memory after ReadFileASCII, while a binary field is read
            // from disk block by block.
            float[][][] data1 = CurrentFileType == FieldFileType.Ascii ? Data[idx].Values : ReadBlock(idx);

            // Time matches within 1e-9 days return the stored block itself rather than a copy.
            if (Math.Abs(time - Times[idx]) < 1e-9)
                return data1;

            int idx2 = idx + 1;
            float[][][] data2 = CurrentFileType == FieldFileType.Ascii ? Data[idx2].Values : ReadBlock(idx2);

            if (Math.Abs(time - Times[idx2]) < 1e-9)
                return data2;

            double dt = Times[idx2] - Times[idx];
            // Example: Times 0 and 2 days with time 0.5 give a fraction of 0.25, so values 10 and
            // 18 blend to 10 + 0.25 * 8 = 12. Blocks closer than 1e-9 apart blend at the midpoint.
            double fraction = dt > 1e-9 ? (time - Times[idx]) / dt : 0.5;

            // The blend goes into a new NC by NL by NK array, so the blocks returned from Data are
            // not changed.
            float[][][] data = ArrayResize.New<float>(NC, NL, NK);
            for (int n = 0; n < NC; n++)
                for (int l = 0; l < NL; l++)
                    for (int k = 0; k < NK; k++)
                        data[n][l][k] = (float)(data1[n][l][k] + fraction * (data2[n][l][k] - data1[n][l][k]));

            return data;
        }

        /// <summary>
        /// Returns the field data for a specific time index and component index.
        /// </summary>
        /// <param name="timeIdx">The time step index.</param>
        /// <param name="clsIdx">The numerical index for the component, such as U for wind.</param>
        /// <param name="layerOpt">Whether to take an average over all vertical layers or choose a specific layer.</param>
        /// <returns>An array of the specified data for the entire domain.</returns>
        private float[] GetData(int timeIdx, int clsIdx, int layerOpt = 1)
        {
            // Reads from in-memory Values only, for one time index and one component, over LC
            // cells.
            long ngrid = m_model.Grid.LC;

            float[] cellData = new float[m_model.Grid.LC];
            for (int n = 0; n < ngrid; n++)
            {
                // A layerOpt of 0 averages all layers of a cell. Otherwise it is a one-based layer
                // number: with NK = 3, layerOpt 2 reads layer index 1.
                if (layerOpt == 0)
                    cellData[n] = Data[timeIdx].Values[clsIdx][n].Average();
                else
                    cellData[n] = Data[timeIdx].Values[clsIdx][n][layerOpt - 1];
            }

            return cellData;
        }

        /// <summary>
        /// Reads a field file.
        /// </summary>
        public void ReadFromFile()
        {
            // Passing null makes the overload read from CurrentFilePath, the path built from the
            // model work directory and field type.
            ReadFromFile(null);
        }

        /// <summary>
        /// Reads a field file from the given path.
        /// </summary>
        /// <param name="path"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public void ReadFromFile(string path)
        {
            try
            {
                // An explicit path wins. Otherwise the current path is used, and a missing path is
                // reported through the catch block as an error.
                string filePath = string.IsNullOrEmpty(path) ? CurrentFilePath : path;
                if (string.IsNullOrEmpty(filePath))
                    throw new ArgumentNullException("filePath");

                InputFilePath = filePath;
                CurrentFilePath = filePath;
                // The reader is chosen by the path's extension, not by the type set at
                // construction. An unknown extension reads nothing and leaves Times as it was.
                CurrentFileType = GetFieldTypeFromPath(InputFilePath);
                if (CurrentFileType == FieldFileType.Binary && File.Exists(filePath))
                    ReadBinaryTimes();
                else if (CurrentFileType == FieldFileType.Ascii && File.Exists(filePath))
                    ReadFileASCII(filePath);
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(ex);
            }

            // A file that is not there keeps the type and path its flag gave (the flag read from
            // the model's input); a file that is there and could not be read is not used.
            if (Times == null && File.Exists(InputFilePath))
            {
                LimitedLogger.Log($"Could not read field file: {Path.GetFileName(CurrentFilePath)}");
                CurrentFileType = FieldFileType.NotUsed;
                CurrentFilePath = "";
            }
        }

        /// <summary>
        /// Reads a binary field file. 
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private void ReadFileBinary(string fileName)
        {
            // Loads every block into memory, including all values. Times keep the raw file values
            // here, without the TScale and TShift conversion applied by ReadBinaryTimes and
            // ReadFileASCII.
            using (BinaryReader fi = new BinaryReader(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                if (!ReadBinaryHeader(fi))
                    return;

                Times = new double[NT];
                Data = new FieldData[NT];
                for (int n = 0; n < NT; n++)
                {
                    Times[n] = fi.ReadDouble();
                    Data[n] = new FieldData(ITOPT, IUPDATE, IDIST);
                    Data[n].NL = fi.ReadInt32();
                    // Second-layout block headers carry their own interpolation, update and
                    // distribution flags, which override the file-level defaults for that block.
                    if (Version == Version2)
                    {
                        Data[n].ITOPT = fi.ReadInt32();
                        Data[n].IUPDATE = fi.ReadInt32();
                        Data[n].IDIST = fi.ReadInt32();
                    }
                    Data[n].Values = new float[NC][][];
                    if (ITYPE == 0)
                    {
                        for (int i = 0; i < NC; i++)
                        {
                            // ITYPE 0 blocks hold a value for every one of the NL cells, read in
                            // component, cell, layer order.
                            Data[n].Values[i] = new float[NL][];
                            for (int j = 0; j < NL; j++)
                            {
                                Data[n].Values[i][j] = new float[NK];
                                for (int k = 0; k < NK; k++)
                                    Data[n].Values[i][j][k] = fi.ReadSingle();
                            }
                        }
                    }
                    else
                    {
                        // ITYPE 1 blocks list only some cells, so the array starts as NaN and is
                        // filled cell by cell.
                        Data[n].Values = InitValueArray();
                        for (int j = 0; j < Data[n].NL; j++)
                        {
                            int ID = -1;
                            if (Version == Version1)
                                ID = fi.ReadInt32();
                            int col = fi.ReadInt32();
                            int row = fi.ReadInt32();
                            // The record's values are read before the grid lookup. This keeps the
                            // stream aligned on the next record even when the column and row match
                            // no cell.
                            byte[] value = fi.ReadBytes(NC * NK * 4);

                            Cell cell = m_model.Grid.Cell(col, row);
                            if (cell != null)
                            {
                                int ci = cell.ID - 1;
                                int pos = 0;
                                for (int i = 0; i < NC; i++)
                                    for (int k = 0; k < NK; k++)
                                    {
                                        Data[n].Values[i][ci][k] = BitConverter.ToSingle(value, pos);
                                        pos += 4;
                                    }
                            }
                        }
                    }
                }
            }

            // Afterwards the data is held as if it came from ASCII. GetData then uses the
            // in-memory Values instead of seeking into the binary file.
            FileName = Path.GetFileName(fileName);
            CurrentFileType = FieldFileType.Ascii;
            CurrentFilePath = Path.GetFullPath(fileName);
        }

        /// <summary>
        /// Reads an ASCII field file. 
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private void ReadFileASCII(string fileName)
        {
            // Parses the whole ASCII file into Times and Data. The first non-comment line is the
            // header, and each time block is a line with time and cell count followed by value
            // lines.
            if (!File.Exists(fileName))
                return;
            
            LimitedLogger.Log("Reading " + fileName + "...");

            string buffer = "";
            int ID = 0, col = 0, row = 0, n, k, nc;
            int yy = 0, mm = 0, dd = 0;
            int number = 0;

            // ReadWrite sharing lets the file be opened while another process still has it open
            // for writing.
            StreamReader fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            try
            {
                // Blank lines and lines whose first character is in Parse.Comments are skipped, so
                // the header line is the first data line after the comment block that AsciiHeader
                // writes.
                do
                {
                    buffer = fi.ReadLine();
                }
                while (!fi.EndOfStream && (string.IsNullOrEmpty(buffer) || Parse.Comments.Contains(buffer[0])));

                int nread = InputUtilities.ParseDataLine(buffer, out string[] tokens, out string rest, true);

                //read data in line
                if (nread > 8)
                {
                    ITYPE = Parse.ParseInt(tokens[0], ITYPE);

                    if (ITYPE != 0 && ITYPE != 1)
                    {
                        LimitedLogger.Log($"Error: Invalid INPT when reading {FileName}");
                        fi.Close();
                        return;
                    }

                    NT = Parse.ParseInt(tokens[1], NT);
                    NC = Parse.ParseInt(tokens[2], NC);
                    if (NC < 1)
                        NC = 1;
                    NL = Parse.ParseInt(tokens[3], NL);
                    if (NL != m_model.Grid.Cells.Count && ITYPE == 0)
                        LimitedLogger.Log($"Error: Cell count does not match model cells for {FileName}");
                    NK = Parse.ParseInt(tokens[4], NK);
                    ITOPT = Parse.ParseInt(tokens[5], ITOPT);

                    IUPDATE = Parse.ParseInt(tokens[6], IUPDATE);
                    if (IUPDATE < 0 || ITYPE > 3)
                    {
                        LimitedLogger.Log($"Error: Invalid IUPDATE when reading {FileName}");
                        IUPDATE = 0;
                    }

                    IDIST = Parse.ParseInt(tokens[7], IDIST);
                    if (IDIST != 0 && IDIST != 1)
                    {
                        LimitedLogger.Log($"Error: Invalid IDIST when reading {FileName}");
                        IDIST = 0;
                    }

                    NODATA = Parse.ParseFltSafe(tokens[8], NODATA);
                    // Trailing header tokens are optional. With 11 tokens TScale and TShift come
                    // from the file, while VScale and VShift fall back to 1 and 0.
                    TScale = nread > 9 ? Parse.ParseFltSafe(tokens[9], TScale) : 86400.0f;
                    TShift = nread > 10 ? Parse.ParseFltSafe(tokens[10], TShift) : 0.0f;

                    if (TScale == 0.0f)
                    {
                        LimitedLogger.Log($"Error: Invalid TScale when reading {FileName}");
                            TScale = 86400f;
                        TShift = 0.0f;        
                    }
                    
                    VScale = nread > 11 ? Parse.ParseFltSafe(tokens[11], VScale) : 1.0f;
                    VShift = nread > 12 ? Parse.ParseFltSafe(tokens[12], VShift) : 0.0f;
                    if (VScale == 0.0f)
                    {
                        LimitedLogger.Log($"Error: Invalid VScale when reading {FileName}");
                        VScale = 1.0f;
                        VShift = 0.0f;                    
                    }

                    // The base date is read only when all 16 columns are present (tokens 13 to
                    // 15). Otherwise the current BaseDate is kept.
                    if (nread > 15)
                    {
                        yy = Parse.ParseInt(tokens[13], yy);
                        mm = Parse.ParseInt(tokens[14], mm);
                        dd = Parse.ParseInt(tokens[15], dd);
                        BaseDate = new DateTime(yy, mm, dd);
                    }

                    // For both ITYPE values the header NL must equal the grid's LC. On a mismatch
                    // the user is told and nothing more is read, so Times stays as before.
                    if (NL != m_model.Grid.LC)
                    {
                        DialogService.Show(String.Format("Number of cells in data file\n{0}\n does not match the model grid.\nAbort reading.", fileName));
                        fi.Close();
                        return;
                    }

                    if (NC < 1) NC = 1;
                    if (NK < 1) NK = 1;

                    // Rough size checks against the file length before allocating. NT cannot
                    // exceed the byte count, and for ITYPE 0 NC * NK times NL cannot exceed it
                    // either. Example: a 10,000-byte file with NL = 100 allows NC * NK up to 100.
                    long fileLength = fi.BaseStream.Length;
                    if (NT < 0 || NT > fileLength || (ITYPE == 0 && (long)NC * NK > fileLength / Math.Max(NL, 1)))
                    {
                        LimitedLogger.Log($"Error: Invalid NT, NC or NK when reading {FileName}");
                        fi.Close();
                        return;
                    }

                    Times = new double[NT];
                    Data = new FieldData[NT];
                    // Reading stops at end of stream. Blocks beyond that keep a time of 0 and a
                    // null Data entry.
                    for (int m = 0; m < NT && !fi.EndOfStream; m++)
                    {
                        buffer = fi.ReadLine();
                        tokens = buffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (tokens.Length > 0)
                        {
                            double t = Parse.ParseDblSafe(tokens[0], 0.0);
                            // The same day conversion as ReadBinaryTimes: with TScale 86400 and
                            // TShift 0.5, a file time of 1 gives 1.5 days.
                            Times[m] = (t + TShift) * TScale / 86400.0;
                        }
                        if (tokens.Length > 1)
                        {
                            number = Parse.ParseInt(tokens[1], number);
                        }
                        else
                        {
                            // A block line with only a time gives the full NL as its cell count.
                            number = NL;
                        }

                        Data[m] = new FieldData(ITOPT, IUPDATE, IDIST);
                        Data[m].Values = new float[NC][][];
                        // More than four tokens on a block line means the second layout, carrying
                        // per-block ITOPT, IUPDATE and IDIST. Version is set again for each block,
                        // so the last block read decides it.
                        if (tokens.Length > 4)
                        {
                            Version = Version2;
                            Data[m].NL = number;
                            Data[m].ITOPT = Parse.ParseInt(tokens[2], Data[m].ITOPT);
                            Data[m].IUPDATE = Parse.ParseInt(tokens[3], Data[m].IUPDATE);
                            Data[m].IDIST = Parse.ParseInt(tokens[4], Data[m].IDIST);
                        }
                        else
                        {
                            Version = Version1;
                            Data[m].NL = number;
                        }

                        if (ITYPE == 0)
                        {
                            buffer = fi.ReadLine();
                            tokens = buffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            nread = tokens.Length;
                            // Values may wrap over any number of lines. The token list is refilled
                            // whenever the counter passes the end of the current line.
                            int total = NC * NL * NK;
                            int cntr = 0;
                            for (nc = 0; nc < NC; nc++)
                            {
                                Data[m].Values[nc] = new float[NL][];
                                for (n = 0; n < NL; n++)
                                {
                                    Data[m].Values[nc][n] = new float[NK];
                                    for (k = 0; k < NK; k++)
                                    {
                                        if (cntr >= nread)
                                        {
                                            buffer = fi.ReadLine();
                                            if (!string.IsNullOrEmpty(buffer))
                                            {
                                                tokens = buffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                                nread = tokens.Length;
                                            }
                                            cntr = 0;
                                        }

                                        Data[m].Values[nc][n][k] = Parse.ParseFltSafe(tokens[cntr++], Data[m].Values[nc][n][k]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            Data[m].Values = InitValueArray();
                            // The block line's count sets how many cell lines follow. Lines with
                            // two or fewer tokens are skipped but still counted.
                            for (n = 0; n < number; n++)
                            {
                                buffer = fi.ReadLine();
                                tokens = buffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                nread = tokens.Length;
                                if (nread > 2)
                                {
                                    int pos = 0;
                                    if (Version == Version1)
                                    {
                                        ID = Parse.ParseInt(tokens[pos++], ID);
                                        col = Parse.ParseInt(tokens[pos++], col);
                                        row = Parse.ParseInt(tokens[pos++], row);
                                    }
                                    else
                                    {
                                        ID = 0;
                                        col = Parse.ParseInt(tokens[pos++], col);
                                        row = Parse.ParseInt(tokens[pos++], row);                                        
                                    }

                                    Cell cell = m_model.Grid.Cell(col, row);

                                    // When column and row match no grid cell, the first-layout ID
                                    // gives the slot as ID - 2. WriteFileASCII writes ID + 1, so a
                                    // cell with ID 5 is written as 6 and read back to slot 4.
                                    // Second-layout lines have ID 0, which gives -2.
                                    int ci = cell != null ? cell.ID - 1 : ID - 2;

                                    for (nc = 0; nc < NC; nc++)
                                        for (k = 0; k < NK; k++)
                                        {
                                            if (pos >= nread)
                                            {
                                                buffer = fi.ReadLine();
                                                tokens = buffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                                nread = tokens.Length;
                                                pos = 0;
                                            }
                                            // Values for a negative slot are still consumed, by
                                            // advancing pos, so the next value lands on the right
                                            // component and layer.
                                            if (ci >= 0)
                                                Data[m].Values[nc][ci][k] = Parse.ParseFltSafe(tokens[pos], Data[m].Values[nc][ci][k]);
                                            pos++;
                                        }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                fi.Close();
            }

            // The file type is set after the finally block has closed the reader, including after
            // an early return for a bad ITYPE or cell count.
            CurrentFileType = FieldFileType.Ascii;
        }

        /// <summary>
        /// Writes an EFDC field file (binary or ASCII) to the project work directory.
        /// </summary>
        /// <returns></returns>
        public async Task WriteToFile()
        {
            // An empty work path makes BuildFilePath use the model's work directory.
            await WriteToFile("", FileName, false);
        }

        /// <summary>
        /// Writes a field file to the given work directory.
        /// </summary>
        /// <param name="workPath"></param>
        /// <returns></returns>
        public async Task WriteToFile(string workPath, string fileName, bool report = false)
        {
            // The output name comes from the field type and the current extension, so the file's
            // base name is fixed by the type.
            string filePath = BuildFilePath(workPath);

            if (CurrentFileType == FieldFileType.Binary)
            {
                await HandleBinaryOutput(filePath, report);
            }
            else
            {
                await HandleAsciiOutput(filePath, report);
            }
        }

        /// <summary>
        /// Writes the binary field file from memory, or copies the source file if the data is not loaded.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        public Task HandleBinaryOutput(string filePath, bool report = false)
        {
            // A binary field indexed by ReadBinaryTimes has no Values, so the file on disk is
            // copied instead of being rebuilt from memory.
            if (IsDataFullyLoaded())
                WriteFromMemory(filePath, report);
            else
                CopyFromSourceFile(filePath);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Test if field data is loaded.
        /// </summary>
        /// <returns></returns>
        private bool IsDataFullyLoaded()
        {
            // True only when both arrays have NT entries and every block holds Values. With NT = 0
            // and empty arrays, All returns true and an empty field is written.
            return Data != null && Data.Length == NT &&
                   Times != null && Times.Length == NT &&
                   Data.All(d => d != null && d.Values != null);
        }

        /// <summary>
        /// Write data in memory to a binary file.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="report"></param>
        private void WriteFromMemory(string filePath, bool report)
        {
            // Memory is written in the first layout, whatever layout the field was read from, and
            // the field then points at the new file.
            WriteFileBinary(filePath, Version1);
            CurrentFileType = FieldFileType.Binary;
            CurrentFilePath = filePath;

            if (report)
                DialogService.Show(Constants.FieldFileSaveSuccess + filePath,
                                   Constants.Success,
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Information);
        }

        /// <summary>
        /// Copy the field file from the source path to the destination of the current model project.
        /// </summary>
        /// <param name="filePath"></param>
        private void CopyFromSourceFile(string filePath)
        {
            try
            {
                // Paths are compared without regard to case. Saving onto the file's own path does
                // nothing, which avoids copying a file onto itself.
                if (CurrentFilePath.ToLower() != filePath.ToLower())
                {
                    LimitedLogger.Log("Copying " + FileName);
                    File.Copy(CurrentFilePath, filePath, true);
                    CurrentFilePath = filePath;
                }
            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }

        /// <summary>
        /// Rewrites the editable header words in place. The version, ITYPE and the NT, NC, NL and
        /// NK counts are left alone because they fix the size of the data that follows.
        /// </summary>
        public void UpdateBinaryHeader()
        {
            if (File.Exists(CurrentFilePath) && CurrentFileType == FieldFileType.Binary)
            {
                using (BinaryWriter fo = new BinaryWriter(File.Open(CurrentFilePath, FileMode.Open)))
                {
                    // 6 * 4 skips the version, ITYPE, NT, NC, NL and NK ints, so writing starts at
                    // ITOPT, in the same order ReadBinaryHeader reads it.
                    fo.BaseStream.Position = 6 * 4;
                    fo.Write(ITOPT);
                    fo.Write(IUPDATE);
                    fo.Write(IDIST);
                    fo.Write(NODATA);
                    fo.Write(TScale);
                    fo.Write(TShift);
                    fo.Write(VScale);
                    fo.Write(VShift);
                    fo.Write(BaseDate.Year);
                    fo.Write(BaseDate.Month);
                    fo.Write(BaseDate.Day);
                }
            }
            else
            {
                DialogService.Show("Could not update field file header: " + Path.GetFileName(CurrentFilePath),
                                   Constants.Warning,
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Replaces the header of an ASCII field file. The file is renamed to a temporary "old_"
        /// copy, a new header is written, all lines after the old header are appended, and the copy
        /// is deleted. Errors are logged and rethrown to the caller.
        /// </summary>
        public void UpdateAsciiHeader()
        {
            try
            {
                //update old file
                if (!File.Exists(CurrentFilePath))
                {
                    DialogService.Show("Could not find file: " + Path.GetFileName(CurrentFilePath),
                                       Constants.Warning,
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Stop);
                }
                string updatePath = Path.Combine(Path.GetDirectoryName(CurrentFilePath), "old_" + Path.GetFileName(CurrentFilePath));
                // A leftover temporary file from an earlier run is removed so that File.Move can
                // use the name.
                if (File.Exists(updatePath)) File.Delete(updatePath);
                File.Move(CurrentFilePath, updatePath);

                File.WriteAllText(CurrentFilePath, AsciiHeader());
                // The old file is assumed to start with the same 30-line header that AsciiHeader
                // writes. Adding or removing a header line there requires changing this count.
                var lines = File.ReadLines(updatePath).Skip(30);
                File.AppendAllLines(CurrentFilePath, lines);

                File.Delete(updatePath);
            }
            catch(Exception e)
            {
                LimitedLogger.Log(e);
                throw;
            }

        }

        /// <summary>
        /// The heading shown in the ASCII header for each field type. Unknown types give "*", so
        /// the line still starts as a comment.
        /// </summary>
        private string AsciiTypeHeading()
        {
            switch (Type)
            {
                case FieldDataType.Topography:
                    return "BOTTOM TOPOGRAPHY (MODEL UNITS: m)";
                case FieldDataType.Roughness:
                    return "BOTTOM ROUGHNESS (MODEL UNITS: m)";
                case FieldDataType.Vegetation:
                    return "VEGETATION";
                case FieldDataType.Groundwater:
                    return "GROUNDWATER (MODEL UNITS: m)";
                case FieldDataType.Wind:
                    return "WIND VELOCITIES (MODEL UNITS: m/s)";
                case FieldDataType.Pressure:
                    return "AIR PRESSURE (MODEL UNITS: hPa)";
                case FieldDataType.Rainfall:
                    return "RAINFALL (MODEL UNITS: m/s)";
                case FieldDataType.Evaporation:
                    return "EVAPORATION (MODEL UNITS: m/s)";
                case FieldDataType.WindShelter:
                    return "WIND SHELTER";
                case FieldDataType.AtmShading:
                    return "SUN SHADING";
                case FieldDataType.Ice:
                    return "ICE (MODEL UNITS: m)";
                case FieldDataType.SedZLJ:
                    return "SEDZLJ EROSION RATE (A and N)"; 
                default:
                    return "*";
            }
        }

        /// <summary>
        /// Builds the 30-line comment header plus one data line. The data line is the first
        /// non-comment line, and ReadFileASCII and ConvertASCII2Binary2 parse it as the header.
        /// </summary>
        private string AsciiHeader(string path = "")
        {
            if (path == "")
                path = CurrentFilePath;

            var sw = new StringWriter();
            // The file name in the title is uppercased, and the version shown is the shared
            // EFDC_Data version, not the binary format marker.
            sw.WriteLine("* {0} - TIME VARIABLE FORCING FIELD DATA - Version: {1}",
                Path.GetFileName(path).ToUpper(),
                EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
            sw.WriteLine("*  Project: {0}", m_model == null ? "" : m_model.ProjectTitle);
            sw.WriteLine("*");
            sw.WriteLine("* {0}", AsciiTypeHeading());
            sw.WriteLine("*");
            sw.WriteLine("*    ITYPE: Input format:");
            sw.WriteLine("*           ITYPE = 0: ((VALUES(T,N,L,K), K=1,KC), L=2,LA), N=1,NC)");
            sw.WriteLine("*           ITYPE = 1: L,I,J,(((VALUES(T,N,L,K), K=1,KC), L=1,NL), N=1,NC)");
            sw.WriteLine("*       NT: Number of time steps");
            sw.WriteLine("*       NC: Number of components (e.g., 1 for pressure, 2 for wind-X, wind-Y)");
            sw.WriteLine("*       NL: Number of cells (should = LA - 1 or LC - 2)");
            sw.WriteLine("*       NK: Number of layers (default = 1)");
            sw.WriteLine("*    ITOPT: Interpolation between time steps (0 = No interp., 1 = Linear interp.)");
            sw.WriteLine("*  IUPDATE: Flag to direct how to update the current cell value with the  field value");
            sw.WriteLine("*           IUPDATE = 0: Cell value will be replaced by the field value");
            sw.WriteLine("*           IUPDATE = 1: Cell value will be added with the field value");
            sw.WriteLine("*           IUPDATE = 2: Cell value will be the min. of the current value and the field value");
            sw.WriteLine("*           IUPDATE = 3: Cell value will be the max. of the current value and the field value");
            sw.WriteLine("*    IDIST: Data operation after interpolation");
            sw.WriteLine("*           IDIST = 0: Cell value = field value");
            sw.WriteLine("*           IDIST = 1: Cell value = field value multiplies cell area");
            sw.WriteLine("*   NODATA: No data. No update for cells with this field value");
            sw.WriteLine("*   TSCALE: Time conversion factor to seconds  (should > 0, default 86400)");
            sw.WriteLine("*   TSHIFT: Time shift (the same units as times, default 0)");
            sw.WriteLine("*   VSCALE: Value conversion factor to MODEL UNITS (should > 0, default 1)");
            sw.WriteLine("*   VSHIFT: Value shift (the same units as values, default 0)");
            sw.WriteLine("* YY MM DD: Base date");
            sw.WriteLine("*");
            sw.WriteLine("*  ITYPE      NT      NC      NL      NK   ITOPT IUPDATE   IDIST  NODATA  TSCALE  TSHIFT  VSCALE  VSHIFT      YY      MM      DD");
            // Writes all 16 header values in the order the parsers expect them, each padded to
            // width 7. Since 16 tokens are present, readers also take the base date from this
            // line.
            sw.WriteLine(" {0,7} {1,7} {2,7} {3,7} {4,7} {5,7} {6,7} {7,7} {8,7} {9,7} {10,7} {11,7} {12,7} {13,7} {14,7} {15,7}",
                         ITYPE, NT, NC, NL, NK, ITOPT, IUPDATE, IDIST, NODATA, TScale, TShift, VScale, VShift, BaseDate.Year, BaseDate.Month, BaseDate.Day);
            return sw.ToString();
        }

        /// <summary>
        /// Writes the ASCII file from memory when both arrays have NT entries. Otherwise it copies
        /// the existing file to the target path, or warns the user when there is none to copy.
        /// </summary>
        public Task HandleAsciiOutput(string filePath, bool report = false)
        {
            if (Data != null && Data.Length == NT &&
                Times != null && Times.Length == NT)
            {
                WriteFileASCII(filePath, Version1);
                CurrentFileType = FieldFileType.Ascii;
                CurrentFilePath = filePath;
                if (report)
                    DialogService.Show(Constants.FieldFileSaveSuccess + filePath, Constants.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                try
                {
                    if (File.Exists(CurrentFilePath))
                    {
                        // A save onto the same path, ignoring case, skips the copy but still
                        // reports success when asked to.
                        if (CurrentFilePath.ToLower() != filePath.ToLower())
                        {
                            LimitedLogger.Log("Copying " + FileName);
                            File.Copy(CurrentFilePath, filePath, true);
                            CurrentFileType = FieldFileType.Ascii;
                            CurrentFilePath = filePath;
                        }

                        if (report)
                            DialogService.Show(Constants.FieldFileSaveSuccess + filePath, Constants.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        DialogService.Show("Could not save field file: " + Path.GetFileName(CurrentFilePath),
                                           Constants.Warning, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception ex)
                {
                    ErrorHelpers.Instance.GenericErrorHandler(ex);
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the 80-byte header followed by NT blocks. Times are converted back from days to
        /// file units, and ITYPE 1 blocks list only cells that hold data.
        /// </summary>
        private void WriteFileBinary(string filePath, int version = Version1)
        {
            // Zero is written into the three reserved header words so the header keeps its fixed
            // 80-byte size.
            int iWrite = 0;
            using (BinaryWriter fo = new BinaryWriter(File.Open(filePath, FileMode.Create)))
            {
                fo.Write(version);
                fo.Write(ITYPE);
                fo.Write(NT);
                fo.Write(NC);
                fo.Write(NL);
                fo.Write(NK);
                fo.Write(ITOPT);
                fo.Write(IUPDATE);
                fo.Write(IDIST);
                fo.Write(NODATA);
                fo.Write(TScale);
                fo.Write(TShift);
                fo.Write(VScale);
                fo.Write(VShift);
                fo.Write(BaseDate.Year);
                fo.Write(BaseDate.Month);
                fo.Write(BaseDate.Day);
                fo.Write(iWrite);
                fo.Write(iWrite);
                fo.Write(iWrite);

                for (int n = 0; n < NT; n++)
                {
                    // This reverses the day conversion. Example: 2 days with TScale = 3600 and
                    // TShift = 0 is written as 2 * 86400 / 3600 = 48.
                    fo.Write(Times[n] * 86400.0 / TScale - TShift);
                    if (ITYPE == 0)
                    {
                        // For ITYPE 0 the block count comes from the block, while the payload
                        // always spans NC * NL * NK values.
                        fo.Write(Data[n].NL);
                        if (version == Version2)
                        {
                            fo.Write(Data[n].ITOPT);
                            fo.Write(Data[n].IUPDATE);
                            fo.Write(Data[n].IDIST);
                        }
                        for (int nc = 0; nc < NC; nc++)
                            for (int l = 0; l < NL; l++)
                                for (int k = 0; k < NK; k++)
                                    fo.Write(Data[n].Values[nc][l][k]);
                    }
                    else
                    {
                        // Cells holding only NaN or NODATA are left out, and the count written
                        // matches the records that follow.
                        List<int> cellList = GetDataCells(Data[n].Values);
                        fo.Write(cellList.Count);
                        if (version == Version2)
                        {
                            fo.Write(Data[n].ITOPT);
                            fo.Write(Data[n].IUPDATE);
                            fo.Write(Data[n].IDIST);
                        }
                        for (int l = 0; l < cellList.Count; l++)
                        {
                            int cell = cellList[l];
                            // A cell's index in Values is used directly as its index in the grid's
                            // Cells list.
                            Cell sdfCell = m_model.Grid.Cells[cell];
                            if (version == Version1)
                                fo.Write(sdfCell.ID);
                            fo.Write(sdfCell.Col);
                            fo.Write(sdfCell.Row);
                            for (int nc = 0; nc < NC; nc++)
                                for (int k = 0; k < NK; k++)
                                    fo.Write(!float.IsNaN(Data[n].Values[nc][cell][k]) ? Data[n].Values[nc][cell][k] : NODATA);
                        }
                    }
                }
                fo.Flush();
            }
        }

        /// <summary>
        /// Writes the text form that ReadFileASCII parses: the header, then for each block a line
        /// with time and count, followed by value lines.
        /// </summary>
        private void WriteFileASCII(string filePath, int version = Version1)
        {
            using (StreamWriter fo = new StreamWriter(filePath))
            {
                fo.Write(AsciiHeader());

                for (int n = 0; n < NT; n++)
                {
                    // Times are written with six decimals in file units, which is the inverse of
                    // the day conversion on read.
                    fo.Write("{0:F6}", Times[n] * 86400.0 / TScale - TShift);
                    if (ITYPE == 0)
                    {
                        if (version == Version1)
                            fo.WriteLine(" {0}", NL);
                        else
                            fo.WriteLine(" {0} {1} {2} {3}", NL, Data[n].ITOPT, Data[n].IUPDATE, Data[n].IDIST);

                        for (int nc = 0; nc < NC; nc++)
                        {
                            int cntr = 0;
                            for (int l = 0; l < NL; l++)
                                for (int k = 0; k < NK; k++)
                                {
                                    fo.Write("{0:0.00000e+0} ", Data[n].Values[nc][l][k]);
                                    // Values wrap after ten per line, and a partial last line is
                                    // closed. With NL * NK = 25, the lines hold 10, 10 and 5
                                    // values.
                                    if ((++cntr % 10) == 0) fo.WriteLine();
                                }
                            if (cntr % 10 > 0) fo.WriteLine();
                        }
                    }
                    else
                    {
                        List<int> cellList = GetDataCells(Data[n].Values);
                        if (version == Version1)
                            fo.WriteLine(" {0}", cellList.Count);
                        else
                            fo.WriteLine(" {0} {1} {2} {3}", cellList.Count, Data[n].ITOPT, Data[n].IUPDATE, Data[n].IDIST);
                        for (int l = 0; l < cellList.Count; l++)
                        {
                            int cell = cellList[l];
                            Cell sdfCell = m_model.Grid.Cells[cell];
                            // First-layout lines carry ID + 1 ahead of column and row.
                            // ReadFileASCII subtracts 2 from it when the grid lookup fails.
                            if (version == Version1)
                                fo.Write("{0} {1} {2}", sdfCell.ID + 1, sdfCell.Col, sdfCell.Row);
                            else
                                fo.Write("{0} {1}", sdfCell.Col, sdfCell.Row);
                            int cntr = 0;
                            for (int nc = 0; nc < NC; nc++)
                                for (int k = 0; k < NK; k++)
                                {
                                    // NaN and NODATA are both written as the plain NODATA value,
                                    // not in exponent format.
                                    if (!float.IsNaN(Data[n].Values[nc][cell][k]) && Data[n].Values[nc][cell][k] != NODATA)
                                        fo.Write(" {0:0.00000e+0}", Data[n].Values[nc][cell][k]);
                                    else
                                        fo.Write(" {0}", NODATA);
                                    if ((++cntr % 10) == 0) fo.WriteLine();
                                }
                            if (cntr % 10 > 0) fo.WriteLine();
                        }
                    }
                }
                fo.Flush();
            }
        }

        /// <summary>
        /// Gets the list of cells to be written to the file, excluding cells that hold only NaN or NODATA values.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private List<int> GetDataCells(float[][][] data)
        {
            // A cell is listed when any component and layer holds a real value. With NC = 2, a
            // cell whose U is NaN but whose V is 3.0 is included.
            List<int> list = new List<int>();

            for (int l = 0; l < NL; l++)
            {
                bool found = false;
                for (int nc = 0; nc < NC; nc++)
                {
                    for (int k = 0; k < NK; k++)
                    {
                        if (!float.IsNaN(data[nc][l][k]) && data[nc][l][k] != NODATA)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                        break;
                }
                if (found)
                    list.Add(l);
            }

            return list;
        }

        /// <summary>
        /// Initializes a field array with all values equal to NaN (NODATA), sized to the number of cells in the grid.
        /// </summary>
        /// <returns></returns>
        private float[][][] InitValueArray()
        {
            // Sized to the current NC, NL and NK, so those counts must be set from the header
            // before it is called.
            float[][][] data = new float[NC][][];
            for (int n = 0; n < NC; n++)
            {
                data[n] = new float[NL][];
                for (int l = 0; l < NL; l++)
                {
                    data[n][l] = new float[NK];
                    for (int k = 0; k < NK; k++)
                        data[n][l][k] = float.NaN;
                }
            }

            return data;
        }

        /// <summary>
        /// Converts a field file between ASCII and binary input types.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> ConvertFile()
        {
            // Converts the current file into the other format next to it, with the same base name
            // and the swapped extension. The field then points at the new file.
            if (!File.Exists(CurrentFilePath))
            {
                DialogService.Show("File " + CurrentFilePath + " does not exist.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (CurrentFileType == FieldFileType.Binary)
            {
                string fileNew = Path.ChangeExtension(CurrentFilePath, ".inp");
                await ConvertBinary2ASCII(CurrentFilePath, fileNew);
                // The converter has already switched CurrentFileType to Ascii and the path to
                // ".inp". Returning here keeps the next branch from converting the new file
                // straight back.
                if (Path.GetExtension(CurrentFilePath) == ".inp")
                    return true;
            }

            if (CurrentFileType == FieldFileType.Ascii)
            {
                string fileNew = Path.ChangeExtension(CurrentFilePath, ".fld");
                await ConvertASCII2Binary(CurrentFilePath, fileNew);
                if (Path.GetExtension(CurrentFilePath) == ".fld")
                    return true;
            }

            return false;
        }

        /// <summary>
        /// File converts code from ASCII to Binary, used when writeVersion is Version1 or Version2.
        /// 
        /// This code is a somewhat complicated opening and writing of file.
        /// </summary>
        /// <param name="fileInp"></param>
        /// <param name="fileOut"></param>
        /// <param name="progress">The optional progress indicator used to report percent complete</param>
        public void ConvertASCII2Binary2(string fileInp, string fileOut, IProgress<int> progress = null, int writeVersion = Version1)
        {
            // Streams an ASCII field into a binary file line by line without keeping the values.
            // It writes the layout given by writeVersion, whatever layout the input uses.
            LimitedLogger.Log("Converting " + fileInp + "...");

            string buffer = "";
            int ID = 0, col = 0, row = 0, n, k, nc;
            int yy = 0, mm = 0, dd = 0, iWrite = 0;
            // Starts as the first layout and switches to the second once any block line carries
            // more than four tokens. It then stays there for the rest of the file.
            int version = Version1;
            double t = 0.0;
            int number = 0;
            float value = 0.0f;

            //opening and writing of an output fld file
            using (BinaryWriter fo = new BinaryWriter(File.Open(fileOut, FileMode.Create)))
            {
                //open the input file and read in the header files
                using (StreamReader fi = new StreamReader(new FileStream(fileInp, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    //read and discard the comment lines
                    do
                    {
                        buffer = fi.ReadLine();
                    }
                    while (!fi.EndOfStream && (string.IsNullOrEmpty(buffer) || Parse.Comments.Contains(buffer[0])));

                    int nread = InputUtilities.ParseDataLine(buffer, out string[] tokens, out string rest, true);

                    //check if the buffer length is at least 9 to read the file properly
                    if (nread > 8)
                    {
                        ITYPE = Parse.ParseInt(tokens[0], ITYPE);

                        NT = Parse.ParseInt(tokens[1], NT);
                        NC = Parse.ParseInt(tokens[2], NC);
                        NL = Parse.ParseInt(tokens[3], NL);
                        NK = Parse.ParseInt(tokens[4], NK);
                        ITOPT = Parse.ParseInt(tokens[5], ITOPT);

                        IUPDATE = Parse.ParseInt(tokens[6], IUPDATE);

                        IDIST = Parse.ParseInt(tokens[7], IDIST);
                        NODATA = Parse.ParseFltSafe(tokens[8], NODATA);
                        TScale = nread > 9 ? Parse.ParseFltSafe(tokens[9], TScale) : 86400.0f;
                        TShift = nread > 10 ? Parse.ParseFltSafe(tokens[10], TShift) : 0.0f;
                        VScale = nread > 11 ? Parse.ParseFltSafe(tokens[11], VScale) : 1.0f;
                        VShift = nread > 12 ? Parse.ParseFltSafe(tokens[12], VShift) : 0.0f;

                        if (nread > 15)
                        {
                            yy = Parse.ParseInt(tokens[13], yy);
                            mm = Parse.ParseInt(tokens[14], mm);
                            dd = Parse.ParseInt(tokens[15], dd);
                            BaseDate = new DateTime(yy, mm, dd);
                        }

                        // Zero or negative NC and NK are raised to 1 before the header is written,
                        // so the counts in the output match the loops below.
                        if (NC < 1) NC = 1;
                        if (NK < 1) NK = 1;

                        // The same 80-byte layout as WriteFileBinary, with zero in the reserved
                        // words.
                        fo.Write(writeVersion);
                        fo.Write(ITYPE);
                        fo.Write(NT);
                        fo.Write(NC);
                        fo.Write(NL);
                        fo.Write(NK);
                        fo.Write(ITOPT);
                        fo.Write(IUPDATE);
                        fo.Write(IDIST);
                        fo.Write(NODATA);
                        fo.Write(TScale);
                        fo.Write(TShift);
                        fo.Write(VScale);
                        fo.Write(VShift);
                        fo.Write(BaseDate.Year);
                        fo.Write(BaseDate.Month);
                        fo.Write(BaseDate.Day);
                        fo.Write(iWrite);
                        fo.Write(iWrite);
                        fo.Write(iWrite);

                        for (int m = 0; m < NT; m++)
                        {
                            // Progress counts finished blocks as a percentage: with NT = 4 it
                            // reports 0, 25, 50 and 75, then 100 after the loop.
                            if (progress != null)
                                progress.Report((100 * m) / NT);
                            buffer = fi.ReadLine();
                            tokens = buffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (tokens.Length != 0)
                            {
                                // The time is copied unconverted. Both formats store times in file
                                // units, with TScale and TShift kept in the header.
                                t = Parse.ParseDblSafe(tokens[0], t);
                            }
                            if (tokens.Length > 1)
                            {
                                number = Parse.ParseInt(tokens[1], number);
                            }
                            else
                            {
                                number = NL;
                            }
                            // Per-block flags from a second-layout line replace the field-level
                            // ITOPT, IUPDATE and IDIST. These are the values written when the
                            // output is in the second layout.
                            if (tokens.Length > 4)
                            {
                                version = Version2;
                                ITOPT = Parse.ParseInt(tokens[2], ITOPT);
                                IUPDATE = Parse.ParseInt(tokens[3], IUPDATE);
                                IDIST = Parse.ParseInt(tokens[4], IDIST);
                            }

                            fo.Write(t);
                            fo.Write(number);
                            if (writeVersion == Version2)
                            {
                                fo.Write(ITOPT);
                                fo.Write(IUPDATE);
                                fo.Write(IDIST);
                            }

                            // ITYPE 0 values are copied in file order, wrapping across input lines
                            // as in ReadFileASCII.
                            if (ITYPE == 0)
                            {
                                buffer = fi.ReadLine();
                                tokens = buffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                nread = tokens.Length;
                                int total = NC * NL * NK;
                                int cntr = 0;
                                for (nc = 0; nc < NC; nc++)
                                    for (n = 0; n < NL; n++)
                                        for (k = 0; k < NK; k++)
                                        {
                                            if (cntr >= nread)
                                            {
                                                buffer = fi.ReadLine();
                                                tokens = buffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                                nread = tokens.Length;
                                                cntr = 0;
                                            }

                                            value = Parse.ParseFltSafe(tokens[cntr++], value);
                                            fo.Write(value);
                                        }
                            } 
                            else
                            {
                                for (n = 0; n < number; n++)
                                {
                                    buffer = fi.ReadLine();
                                    tokens = buffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    nread = tokens.Length;
                                    if (nread > 2)
                                    {
                                        // First-layout input supplies the ID. For second-layout
                                        // input the ID is taken from the grid cell's ID minus 1,
                                        // or 0 when column and row match no cell.
                                        if (version == Version1)
                                        {
                                            ID = Parse.ParseInt(tokens[0], ID);
                                            col = Parse.ParseInt(tokens[1], col);
                                            row = Parse.ParseInt(tokens[2], row);
                                        }
                                        else
                                        {
                                            col = Parse.ParseInt(tokens[0], col);
                                            row = Parse.ParseInt(tokens[1], row);
                                            var cell = m_model.Grid.Cell(col, row);
                                            ID = cell != null ? cell.ID - 1 : 0;
                                        }

                                        if (writeVersion == Version1)
                                        {
                                            fo.Write(ID);
                                        }
                                        fo.Write(col);
                                        fo.Write(row);
                                        // Values on a cell line begin after its position tokens,
                                        // which are three in the first layout and two in the
                                        // second.
                                        var pos = version == Version1 ? 3 : 2;
                                        for (nc = 0; nc < NC; nc++)
                                        {
                                            for (k = 0; k < NK; k++)
                                            {
                                                if (pos >= nread)
                                                {
                                                    buffer = fi.ReadLine();
                                                    tokens = buffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                                    nread = tokens.Length;
                                                    pos = 0;
                                                }
                                                value = Parse.ParseFltSafe(tokens[pos++], value);
                                                fo.Write(value);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (progress != null)
                            progress.Report(100);
                    }
                }
                fo.Flush();
            }

            // The field now refers to the binary output, although the values themselves are not
            // loaded.
            CurrentFileType = FieldFileType.Binary;
            CurrentFilePath = fileOut;

        }
              

        /// <summary>
        /// Runs synchronously and returns a completed task, so awaiting it does not move work off
        /// the calling thread.
        /// </summary>
        public Task ConvertASCII2Binary(string fileInp, string fileOut, IProgress<int> progress = null)
        {
            ConvertASCII2Binary2(fileInp, fileOut, progress, Version1);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Converts field file from binary to ASCII.
        /// </summary>
        /// <param name="fileInp"></param>
        /// <param name="fileOut"></param>
        /// <param name="progress"></param>
        public void ConvertBinary2ASCII2(string fileInp, string fileOut, IProgress<int> progress = null, int writeVersion = Version1)
        {
            // Streams a binary field into ASCII, then parses the new file with ReadFileASCII so
            // Data holds its values.
            LimitedLogger.Log("Converting " + fileInp + "...");

            int ID = 0, col = 0, row = 0, number, n, k, nc;
            double time = 0.0;
            float value = 0.0f;

            using (BinaryReader fi = new BinaryReader(File.Open(fileInp, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                // An invalid header aborts before the output file is created, and the field's file
                // type and path stay unchanged.
                if (!ReadBinaryHeader(fi))
                    return;

                using (StreamWriter fo = new StreamWriter(fileOut))
                {
                    // The header title names the output file, and the header values are those just
                    // read from the binary file.
                    fo.Write(AsciiHeader(fileOut));
                    for (int m = 0; m < NT; m++)
                    {
                        if (progress != null)
                            progress.Report((100 * m) / NT);
                        time = fi.ReadDouble();
                        number = fi.ReadInt32();
                        // Second-layout block flags overwrite the field-level values. They are
                        // echoed on the block line only when writing the second layout.
                        if (Version == Version2)
                        {
                            ITOPT = fi.ReadInt32();
                            IUPDATE = fi.ReadInt32();
                            IDIST = fi.ReadInt32();
                        }
                        if (writeVersion == Version1)
                            fo.WriteLine("{0:F6} {1}", time, number);
                        else
                            fo.WriteLine("{0:F6} {1} {2} {3} {4}", time, number, ITOPT, IUPDATE, IDIST);
                        if (ITYPE == 0)
                        {
                            int cntr = 0;
                            for (nc = 0; nc < NC; nc++)
                                for (n = 0; n < NL; n++)
                                    for (k = 0; k < NK; k++)
                                    {
                                        value = fi.ReadSingle();
                                        fo.Write("{0:0.00000e+0} ", !float.IsNaN(value) ? value : NODATA);
                                        if ((++cntr % 10) == 0) fo.WriteLine();
                                    }
                            if (cntr % 10 > 0) fo.WriteLine();
                        }
                        else
                        {
                            for (n = 0; n < number; n++)
                            {
                                if (Version == Version1)
                                    ID = fi.ReadInt32();
                                col = fi.ReadInt32();
                                row = fi.ReadInt32();
                                if (writeVersion == Version1)
                                {
                                    // The first layout's ID is taken from the grid as the cell ID
                                    // minus 1, or 0 for an unknown cell, not from the ID stored in
                                    // the binary file.
                                    Cell cell = m_model.Grid.Cell(col, row);
                                    ID = cell != null ? cell.ID - 1 : 0;
                                    fo.WriteLine("{0} {1} {2}", ID, col, row);
                                }
                                else
                                {
                                    fo.WriteLine("{0} {1}", col, row);                                    
                                }
                                int cntr = 0;
                                for (nc = 0; nc < NC; nc++)
                                    for (k = 0; k < NK; k++)
                                    {
                                        value = fi.ReadSingle();
                                        // NaN values in the binary file are written as NODATA.
                                        fo.Write("{0:0.00000e+0} ", !float.IsNaN(value) ? value : NODATA);
                                        if ((++cntr % 10) == 0) fo.WriteLine();
                                    }
                                if (cntr % 10 > 0) fo.WriteLine();
                            }
                        }
                    }
                    if (progress != null)
                        progress.Report(100);
                }
            }
            CurrentFileType = FieldFileType.Ascii;
            CurrentFilePath = fileOut;

            // reads the new file
            ReadFileASCII(fileOut);
        }

        /// <summary>
        /// A synchronous wrapper that always writes the first layout.
        /// </summary>
        public Task ConvertBinary2ASCII(string fileInp, string fileOut, IProgress<int> progress = null)
        {
            ConvertBinary2ASCII2(fileInp, fileOut, progress, Version1);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds a path based on a working directory and the current field file type.
        /// If there is a local file, it takes precedence if using the default project work directory.
        /// </summary>
        /// <param name="newPath"></param>
        /// <returns></returns>
        public string BuildFilePath(string newPath = "")
        {
            // The base name is the type's lowercased file name plus the extension for the current
            // file type. For a wind field stored as binary that is "windfld.fld".
            string path = string.IsNullOrEmpty(newPath) ? m_model.WorkPath : newPath;
            string localPath = Path.Combine(path, GetFileName(Type).ToLower() + fileExtension());

            // A file already at the combined path is returned as is. Otherwise the same name is
            // joined with a backslash and made absolute, which also resolves a relative work path.
            if (File.Exists(localPath))
                return localPath;

            return Path.GetFullPath(path + "\\" + GetFileName(Type).ToLower() + fileExtension());
        }


        /// <summary>
        /// Display name for each field type. Unknown types give an empty string.
        /// </summary>
        public static string GetName(FieldDataType type)
        {
            switch (type)
            {
                case FieldDataType.Topography:
                    return "Bottom Topography";
                case FieldDataType.Roughness:
                    return "Bottom Roughness";
                case FieldDataType.Vegetation:
                    return "Vegetation";
                case FieldDataType.Groundwater:
                    return "Groundwater";
                case FieldDataType.Wind:
                    return "Wind Velocities";
                case FieldDataType.Pressure:
                    return "Air Pressure";
                case FieldDataType.Rainfall:
                    return "Rainfall";
                case FieldDataType.Evaporation:
                    return "Evaporation";
                case FieldDataType.WindShelter:
                    return "Wind Shelter";
                case FieldDataType.AtmShading:
                    return "Sun Shading";
                case FieldDataType.Ice:
                    return "Ice";
                case FieldDataType.SedZLJ:
                    return "SEDZLJ Erosion Rate (A and N)";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Picks the unit class whose scale factor equals the given VScale value, for the unit
        /// family of the field type. Returns null when no factor matches or the type has no units.
        /// </summary>
        public static Units GetUnits(FieldDataType type, float value, int option = 0)
        {
            // The float argument is widened to double and compared within 1e-9. Constants are
            // therefore written at float precision so that a VScale stored as a float can still
            // match them.
            bool Matches(double factor) => Math.Abs(value - factor) < 1e-9;

            double inchCubed = Math.Pow(0.0254, 3);
            double footCubed = Math.Pow(0.30479999999999996, 3);

            switch (type)
            {
                case FieldDataType.Topography:
                case FieldDataType.Roughness:
                case FieldDataType.Ice:
                    if (Matches(1))
                        return new UnitLengthMeter();
                    else if (Matches(0.009999999776482582))
                        return new UnitLengthCentimeter();
                    else if (Matches(0.0010000000474974513))
                        return new UnitLengthMillimeter();
                    else if (Matches(0.02539999969303608))
                        return new UnitLengthInch();
                    else if (Matches(0.30480000376701355))
                        return new UnitLengthFoot();
                    else if (Matches(0.9143999814987183))
                        return new UnitLengthYard();
                    // A length factor matching none of the listed values gives null.
                    return null;
                case FieldDataType.Groundwater:
                    // Groundwater factors are read as speeds when option is 1, and as flows
                    // otherwise.
                    if (option == 1)
                    {
                        if (Matches(1))
                            return new UnitSpeedMeterPerSecond();
                        else if (Matches(1.1574074051168282e-05))
                            return new UnitSpeedMeterPerDay();
                        else if (Matches(1.1574073965903153e-07))
                            return new UnitSpeedCentimeterPerDay();
                        else if (Matches(1.1574075031717257e-08))
                            return new UnitSpeedMillimeterPerDay();
                        else if (Matches(3.1688089652259777e-11))
                            return new UnitSpeedMillimeterPerYear();
                        else if (Matches(0.30480000376701355))
                            return new UnitSpeedFootPerSecond();
                        else if (Matches(0.02539999969303608))
                            return new UnitSpeedInchPerSecond();
                        return null;
                    }
                    else
                    {
                        // The computed flow factors are cast to float first. For larger products,
                        // float spacing is far above 1e-9, and the unrounded double could never
                        // match a float VScale.
                        if (Matches(1))
                            return new UnitFlowCubicMeterPerSecond();
                        else if (Matches(0.00027777778450399637))
                            return new UnitFlowCubicMeterPerHour();
                        else if (Matches(1.1574074051168282e-05))
                            return new UnitFlowCubicMeterPerDay();
                        else if (Matches(3.16880885975479e-08))
                            return new UnitFlowCubicMeterPerYear();
                        else if (Matches(0.031688086688518524))
                            return new UnitFlowMillionCubicMeterPerYear();
                        else if (Matches(0.0010000000474974513))
                            return new UnitFlowLiterPerSecond();
                        else if (Matches((float)(231.0 * inchCubed / 60.0)))
                            return new UnitFlowGallonPerMinute();
                        else if (Matches((float)(2.31e+08 * inchCubed / 86400.0)))
                            return new UnitFlowMegagallonPerDay();
                        else if (Matches((float)footCubed))
                            return new UnitFlowCubicFootPerSecond();
                        else if (Matches((float)(86400.0 * footCubed)))
                            return new UnitFlowDaySecondFoot();

                        return null;
                    }
                // Wind, rainfall and evaporation share one list of speed factors. The first match
                // in list order wins.
                case FieldDataType.Wind:
                case FieldDataType.Rainfall:
                case FieldDataType.Evaporation:
                    if (Matches(1))
                        return new UnitSpeedMeterPerSecond();
                    else if (Matches(0.30480000376701355))
                        return new UnitSpeedFootPerSecond();
                    else if (Matches(0.02539999969303608))
                        return new UnitSpeedInchPerSecond();
                    else if (Matches(0.2777777910232544))
                        return new UnitSpeedKilometerPerHour();
                    else if (Matches(0.44703999161720276))
                        return new UnitSpeedMilePerHour();
                    else if (Matches(0.5144444704055786))
                        return new UnitSpeedKnot();
                    else if (Matches(2.7777778655035945e-07))
                        return new UnitSpeedMillimeterPerHour();
                    else if (Matches(1.1574074051168282e-05))
                        return new UnitSpeedMeterPerDay();
                    else if (Matches(1.1574073965903153e-07))
                        return new UnitSpeedCentimeterPerDay();
                    else if (Matches(1.1574075031717257e-08))
                        return new UnitSpeedMillimeterPerDay();
                    else if (Matches(3.16880885975479e-08))
                        return new UnitSpeedMeterPerYear();
                    else if (Matches(3.1688089652259777e-11))
                        return new UnitSpeedMillimeterPerYear();

                    return null;
                // Pressure factors are matched against the list, whose value of 1 returns the
                // hectopascal class.
                case FieldDataType.Pressure:
                    if (Matches(0.009999999776482582))
                        return new UnitPressurePascal();
                    else if (Matches(1))
                        return new UnitPressureHectoPascal();
                    else if (Matches(1000))
                        return new UnitPressureBar();
                    else if (Matches(1.3332239389419556))
                        return new UnitPressureMilliHg();
                    else if (Matches(33.863887786865234))
                        return new UnitPressureInchHg();
                    else if (Matches(2.490889072418213))
                        return new UnitPressureInchWater();

                    return null;
                default:
                    return null;
            }


        }

        /// <summary>
        /// Base file name for each field type. BuildFilePath lowercases it and adds ".fld" or
        /// ".inp". Unknown types give an empty name.
        /// </summary>
        public static string GetFileName(FieldDataType type)
        {
            switch (type)
            {
                case FieldDataType.Topography:
                    return "bathfld";
                case FieldDataType.Roughness:
                    return "roughfld";
                case FieldDataType.Vegetation:
                    return "vegefld";
                case FieldDataType.Groundwater:
                    return "gwspfld";
                case FieldDataType.Wind:
                    return "windfld";
                case FieldDataType.Pressure:
                    return "presfld";
                case FieldDataType.Rainfall:
                    return "rainfld";
                case FieldDataType.Evaporation:
                    return "evapfld";
                case FieldDataType.WindShelter:
                    return "shelfld";
                case FieldDataType.AtmShading:
                    return "shadfld";
                case FieldDataType.Ice:
                    return "icefld";
                case FieldDataType.SedZLJ:
                    return "sedzljfld";
                default:
                    return string.Empty;
            }
        }
        #endregion Methods *******************************************************************************************

        /// <summary>
        /// 10 + 4 + 6 four-byte words make 80 bytes, the same total as the header written by
        /// WriteFileBinary (nine ints, five floats and six date and reserved ints). Time block
        /// offsets are measured from here.
        /// </summary>
        static int m_HeaderSize = 10 * sizeof(int) + 4 * sizeof(float) + 6 * sizeof(int);
    }


}
