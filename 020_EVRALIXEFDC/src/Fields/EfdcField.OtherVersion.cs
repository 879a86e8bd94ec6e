/*
 * Holds one time-varying forcing field for a model grid, with values stored per component, per
 * cell and per layer, and moves it between two on-disk forms. One form is a binary file with an
 * 80-byte header followed by one block per time step; the other is a commented ASCII file with a
 * one-line header and values separated by whitespace. For binary files ReadFromFile scans only the
 * step times and per-step cell counts, and GetData later seeks to the blocks it needs and
 * interpolates between the two steps around a requested time. ASCII files are read entirely into
 * Data. The header fields (NT, NC, NL, NK, scales, base date) are shared state: each reader
 * overwrites them, and the writers and converters use them to size and format their output.
 */
using EVRALIX.Common;
using EVRALIX.Common.Models;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EVRALIX.EFDC.Fields
{
    /// <summary>
    /// One instance per field type and model. The header fields below describe the current file,
    /// and Times and Data are indexed by time step. Values are held as [component][cell][layer],
    /// and cell index n corresponds to grid cell ID n + 1.
    /// </summary>
    public class EfdcField
    {
        /// <summary>
        /// Twenty 4-byte words: the version word, 8 integer settings, 5 floats, year, month, day
        /// and 3 reserved words (9 + 5 + 3 + 3 = 20, so 20 × 4 = 80 bytes). Step blocks start right
        /// after this.
        /// </summary>
        private static int m_HeaderSize = 80;

        /// <summary>
        /// These magic values are written as the first word of a binary file. With Version2, each
        /// step record also carries its own ITOPT, IUPDATE and IDIST, which makes the record 24
        /// bytes instead of 12; in ITYPE 1 blocks Version2 also drops the leading cell ID word.
        /// </summary>
        public const int Version1 = 0x31444C46; // Binary Ver. 1
        public const int Version2 = 0x32444C46; // Binary Ver. 2

        public Model m_model;
        public FieldDataType Type;
        public int Version;
        /// <summary>
        /// Layout selector. 0 means every cell is listed in grid order in each step; 1 means only
        /// listed cells appear, each prefixed by its coordinates. The readers reject any other
        /// value.
        /// </summary>
        public int ITYPE;
        /// <summary>
        /// Number of time steps; it sizes Times and Data.
        /// </summary>
        public int NT;
        /// <summary>
        /// Number of components per cell. It stays at 1 unless a header or the Wind type raises it;
        /// the readers lift values below 1 back to 1.
        /// </summary>
        public int NC = 1;
        /// <summary>
        /// Cell count per step for ITYPE 0. The constructors take it from Grid.LC, and it sets the
        /// second dimension of every value array.
        /// </summary>
        public int NL;
        /// <summary>
        /// Layers per cell; it sets the third dimension of every value array.
        /// </summary>
        public int NK = 1;
        public int ITOPT;
        public int IUPDATE;
        public int IDIST;
        public int NI;
        /// <summary>
        /// Cells whose value equals this marker are treated as empty by GetDataCells, and the
        /// writers substitute it for NaN.
        /// </summary>
        public float NODATA = -999.0f;
        /// <summary>
        /// Multiplier that turns file time units into seconds. The default of 86400 means file
        /// times are in days. A zero read from a header is replaced by this default.
        /// </summary>
        public float TScale = 86400f;
        public float TShift = 0f;
        /// <summary>
        /// Value conversion factor kept with the header. GetUnits maps such a factor back to a
        /// unit, and the readers replace a zero with 1.
        /// </summary>
        public float VScale = 1f;
        public float VShift = 0f;
        /// <summary>
        /// Step times in days, computed as (file time + TShift) × TScale / 86400. They must be
        /// ascending for FindTime to work. Null means no file has been read successfully.
        /// </summary>
        public double[] Times;
        /// <summary>
        /// One entry per step. After a binary scan each entry carries only its NL and flags, and
        /// its Values are filled only by the ASCII reader or ReadFileBinary.
        /// </summary>
        public FieldData[] Data;
        public DateTime BaseDate;

        private FieldFileType m_currentFileType = FieldFileType.Binary;
        private string m_filePath;

        public FieldFileType CurrentFileType { get => m_currentFileType; set => m_currentFileType = value; }
        /// <summary>
        /// The setter lower-cases every path it stores, so the extension comparisons against ".inp"
        /// and ".fld" elsewhere see lower-case text.
        /// </summary>
        public string CurrentFilePath { get => m_filePath; private set => m_filePath = value.ToLower(); }
        public string FileName { get; private set; }
        public string InputFilePath { get; set; }
        public List<string> listrow = new List<string>();
        /// <summary>
        /// Without a model, the base date falls back to January 1 of the current year.
        /// </summary>
        public EfdcField()
        {
            BaseDate = new DateTime(DateTime.Now.Year, 1, 1);
        }
        /// <summary>
        /// Binds the field to a model and derives its default file path from the work path, the
        /// type's base name and the extension that matches fileType.
        /// </summary>
        public EfdcField(Model model, FieldDataType type, FieldFileType fileType)
        {
            // With a null model the instance keeps its field defaults and has no path, because
            // BuildFilePath and the grid size both need the model.
            if (model == null)
                return;

            this.m_model = model;
            this.Type = type;
            this.NL = model.Grid.LC;
            CurrentFileType = fileType;
            // CurrentFileType has to be set first, because BuildFilePath picks the extension from
            // it.
            CurrentFilePath = BuildFilePath();
            FileName = Path.GetFileName(CurrentFilePath);
            // Wind fields carry two components per cell.
            if (type == FieldDataType.Wind)
                NC = 2;
            BaseDate = model.Timing.DateBase;
        }

        /// <summary>
        /// Like the constructor above, but FileName comes from the supplied name while
        /// CurrentFilePath is still built from the model work path and the type's base name.
        /// </summary>
        public EfdcField(Model model, FieldDataType type, int fileType, string fileName)
        {
            this.m_model = model;
            this.Type = type;
            this.NL = model.Grid.LC;
            CurrentFileType = (FieldFileType)fileType;
            CurrentFilePath = BuildFilePath();
            FileName = Path.GetFileName(fileName);
            if (type == FieldDataType.Wind)
                NC = 2;
            BaseDate = model.Timing.DateBase;
        }
        /// <summary>
        /// Brings every step's Values in line with the current grid after a grid change, passing
        /// each array by reference to Grid.UpdateCellArray with NaN. NL is refreshed from Grid.LC
        /// first. Nothing happens when no data has been loaded.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            if (this.Data == null)
                return;

            NL = this.m_model.Grid.LC;
            for (int n = 0; n < this.Data.Length; n++)
                this.m_model.Grid.UpdateCellArray(ref this.Data[n].Values, float.NaN);
        }

        #region Header
        /// <summary>
        /// Integer view of CurrentFileType, for callers that store the type as a number.
        /// </summary>
        public int FileFlag { get { return (int)CurrentFileType; } set { CurrentFileType = (FieldFileType)value; } }

        /// <summary>
        /// The extension match is an exact, case-sensitive string comparison, so anything other
        /// than ".fld" or ".inp" yields NotUsed.
        /// </summary>
        public FieldFileType GetFieldTypeFromPath(string file)
        {
            if (Path.GetExtension(file) == ".fld")
                return FieldFileType.Binary;
            else if (Path.GetExtension(file) == ".inp")
                return FieldFileType.Ascii;
            return FieldFileType.NotUsed;
        }
        /// <summary>
        /// Every type other than Ascii, including NotUsed, maps to the binary extension.
        /// </summary>
        public string fileExtension()
        {
            if (CurrentFileType == FieldFileType.Ascii)
                return ".inp";
            else
                return ".fld";
        }
        /// <summary>
        /// Reads the 80-byte header from the current stream position into the instance fields. A
        /// wrong version word or an invalid base date stops reading and returns false. Other
        /// out-of-range settings are logged, replaced with defaults and reported through a false
        /// return, but reading continues, so callers still get usable field values.
        /// </summary>
        private bool ReadBinaryHeader(BinaryReader fi)
        {
            bool isOkay = true;
            Version = fi.ReadInt32();
            // The version is checked before anything else, because the block layout computed later
            // depends on it.
            if (Version != Version1 && Version != Version2)
            {
                Console.WriteLine("Error: Invalid file format when reading " + FileName);
                return false;
            }
            try
            {
                ITYPE = fi.ReadInt32();
                if (ITYPE != 0 && ITYPE != 1)
                {
                    Console.WriteLine("Error: Invalid INPT when reading " + FileName);
                    isOkay = false;
                }
                NT = fi.ReadInt32();
                NC = fi.ReadInt32();
                // A component count below 1 would give empty value arrays, so it is raised to 1.
                if (NC < 1) NC = 1;
                NL = fi.ReadInt32();
                // For ITYPE 0 every grid cell must be present in each step. On a mismatch NL is
                // forced to the model's cell count so later arrays match the grid, but the file's
                // own blocks are still laid out by the count it was written with.
                if (ITYPE == 0 && m_model != null && NL != m_model.Grid.Cells.Count)
                {
                    Console.WriteLine("Error: Cell count does not match model cells for " + FileName);
                    NL = m_model.Grid.Cells.Count;
                    isOkay = false;
                }
                NK = fi.ReadInt32();
                ITOPT = fi.ReadInt32();
                IUPDATE = fi.ReadInt32();
                if (IUPDATE < 0 || IUPDATE > 3)
                {
                    Console.WriteLine("Error: Invalid INPT when reading " + FileName);
                    IUPDATE = 0;
                    isOkay = false;
                }
                IDIST = fi.ReadInt32();
                if (IDIST != 0 && IDIST != 1)
                {
                    Console.WriteLine("Error: Invalid IDST when reading " + FileName);
                    IDIST = 0;
                    isOkay = false;
                }
                NODATA = fi.ReadSingle();
                TScale = fi.ReadSingle();
                TShift = fi.ReadSingle();
                // A zero TScale would collapse every step time to TShift × 0 = 0, so both time
                // settings fall back to their defaults (86400 and 0).
                if (TScale == 0)
                {
                    Console.WriteLine("Error: Invalid TScale when reading " + FileName);
                    TScale = 86400;
                    TShift = 0;
                    isOkay = false;
                }
                VScale = fi.ReadSingle();
                VShift = fi.ReadSingle();
                if (VScale == 0)
                {
                    Console.WriteLine("Error: Invalid VScale when reading " + FileName);
                    VScale = 1f;
                    VShift = 0;
                    isOkay = false;
                }
                // Base date words follow the five floats, at byte offset 56 (14 words × 4).
                int yy = fi.ReadInt32();
                int mm = fi.ReadInt32();
                int dd = fi.ReadInt32();
                // Three reserved words complete the 20-word header. They are read only to advance
                // the stream to offset 80.
                int reserved1 = fi.ReadInt32();
                int reserved2 = fi.ReadInt32();
                int reserved3 = fi.ReadInt32();
                // DateTime throws on values such as month 0 or day 32, and that is treated as a
                // failed header.
                try
                {
                    BaseDate = new DateTime(yy, mm, dd);
                }
                catch
                {
                    Console.WriteLine("Error: Invalid yyyy-mm-dd format when reading " + FileName);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(FileName, ex, true);
            }
            return isOkay;
        }

        #endregion

        #region Reading Binary Times / Blocks

        /// <summary>
        /// Opens the binary file and records only each step's time and cell count, hopping from
        /// record to record by computed offsets without reading any values. ReadBlock later
        /// recomputes the same offsets to fetch one step's values. If the header fails, Times
        /// becomes null, and ReadFromFile treats that as an unreadable file.
        /// </summary>
        private void ReadBinaryTimes()
        {
            try
            {
                using (var fi = new BinaryReader(File.Open(CurrentFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
                {
                    if (!ReadBinaryHeader(fi))
                    {
                        // FindTime, ReadBlock and ReadFromFile all test Times for null to detect
                        // the failed read.
                        Times = null; // Prevent further use
                        return;
                    }

                    Times = new double[NT];
                    Data = new FieldData[NT];
                    // Records start right after the header. Each iteration seeks explicitly
                    // because the value bytes between records are never read.
                    long offset = m_HeaderSize;
                    for (int n = 0; n < NT; n++)
                    {
                        fi.BaseStream.Position = offset;
                        double t = fi.ReadDouble();
                        // Example: a file time of 12 with TScale 3600 and TShift 0 gives (12 + 0)
                        // × 3600 / 86400 = 0.5 days.
                        Times[n] = (t + TShift) * TScale / (3600 * 24);
                        Data[n] = new FieldData(ITOPT, IUPDATE, IDIST);
                        Data[n].NL = fi.ReadInt32();
                        // The 12-byte record header is an 8-byte time plus a 4-byte cell count.
                        // Version2 adds three 4-byte flags for 24 bytes. Per-step flags are
                        // skipped here, so each entry keeps the file-level ones.
                        if (Version == Version1)
                            offset += 12; // Time (double), NL (int)
                        else
                            offset += 24; // Time (double), NL (int), ITOPT, IUPDATE, IDIST (int)
                        // In ITYPE 0 blocks every cell is present, so the step's count is replaced
                        // by NL. Example: NC 2, NL 100, NK 1 gives 2 × 100 × 1 × 4 = 800 value
                        // bytes.
                        if (ITYPE == 0)
                        {
                            Data[n].NL = NL;
                            offset += NC * NL * NK * 4;
                        }
                        else
                        {
                            // Each listed cell holds 3 (Version1: ID, I, J) or 2 (Version2: I, J)
                            // integer words plus NC × NK floats. Example: NC 2, NK 1 under
                            // Version1 gives (3 + 2) × 4 = 20 bytes per cell.
                            if (Version == Version1)
                                offset += Data[n].NL * (3 + NC * NK) * 4; // L, I, J, Layers
                            else
                                offset += Data[n].NL * (2 + NC * NK) * 4; // I, J, Layers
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
        /// Returns the index of the step that starts the interval containing time, or -1 when time
        /// lies outside the file's range. The first call loads the binary times on demand.
        /// </summary>
        private int FindTime(double time)
        {
            // The lazy load happens whatever the current file type is; an ASCII read sets Times
            // directly, so this branch is skipped after one.
            if (Times == null)
                ReadBinaryTimes();

            // Out-of-range times are rejected before the scan, so the loop below only runs for
            // times inside the file's range.
            if (Times == null || NT < 1 || time < Times[0] || time > Times[NT - 1])
                return -1;

            // The loop needs at least two times to form an interval.
            for (int n = 0; n < NT - 1; n++)
            {
                if (time >= Times[n] && time <= Times[n + 1])
                    return n;
            }
            // Reached only when there is a single step and time equals it. Example: NT 1 with
            // Times[0] 3.0 and time 3.0 returns 0. With two or more steps, a time equal to the
            // last step is caught in the loop as index NT - 2.
            return time == Times[NT - 1] ? NT - 1 : -1;
        }

        /// <summary>
        /// Reads the values of one binary step into a NaN-filled [component][cell][layer] array.
        /// The byte offset is found by summing the sizes of all earlier blocks from their recorded
        /// cell counts, and the file is reopened on each call. It returns null for an unloaded file
        /// or an out-of-range index.
        /// </summary>
        private float[][][] ReadBlock(int idx)
        {
            long offset = m_HeaderSize;
            if (Data == null)
                ReadBinaryTimes();
            if (Times == null || idx < 0 || idx >= NT || idx >= Data.Length)
                return null;
            // Each earlier block adds its record header (12 or 24 bytes) plus its value bytes.
            // Example: Version1, ITYPE 0, NC 1, NL 50, NK 1 gives 12 + 200 = 212 bytes per block,
            // so step 2 starts at 80 + 2 × 212 = 504.
            for (int n = 0; n < idx; n++)
            {
                if (ITYPE == 0)
                {
                    if (Version == Version1)
                        offset += 12 + NC * NL * NK * 4;
                    else
                        offset += 24 + NC * NL * NK * 4;
                }
                else
                {
                    if (Version == Version1)
                        offset += 12 + Data[n].NL * (3 + NC * NK) * 4;
                    else
                        offset += 24 + Data[n].NL * (2 + NC * NK) * 4;
                }
            }
            // Skips the target step's own time and count words, so the stream lands on the first
            // value.
            if (Version == Version1)
                offset += 12; // Time (double), NL (int)
            else
                offset += 24; // Time (double), NL (int), ITOPT, IUPDATE, IDIST (int)

            // Starting from NaN leaves cells that an ITYPE 1 block does not list marked as having
            // no data.
            float[][][] l_data = InitValueArray();
            try
            {
                using (var fi = new BinaryReader(File.Open(CurrentFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
                {
                    fi.BaseStream.Position = offset;
                    if (ITYPE == 0)
                    {
                        // ITYPE 0 values come component first, then cell, then layer, matching the
                        // order WriteFileBinary uses.
                        int numBytes = NC * Data[idx].NL * NK * 4;
                        var values = fi.ReadBytes(numBytes);
                        int p = 0;
                        for (int nc = 0; nc < NC; nc++)
                            for (int cell = 0; cell < Data[idx].NL; cell++)
                                for (int lay = 0; lay < NK; lay++)
                                {
                                    l_data[nc][cell][lay] = BitConverter.ToSingle(values, p);
                                    p += 4;
                                }
                    }
                    else
                    {
                        int numBytes = Version == Version1 ? (Data[idx].NL * (3 + NC * NK) * 4) : (Data[idx].NL * (2 + NC * NK) * 4);
                        var values = fi.ReadBytes(numBytes);
                        int p = 0;
                        for (int cell = 0; cell < Data[idx].NL; cell++)
                        {
                            // The Version1 cell ID word is skipped; the cell is always located
                            // from its I, J pair.
                            if (Version == Version1)
                                p += 4;
                            int I = BitConverter.ToInt32(values, p);
                            p += 4;
                            int J = BitConverter.ToInt32(values, p);
                            p += 4;
                            // Cells whose coordinates are not in the grid are not stored, and
                            // their value bytes are not consumed by the read pointer. The next
                            // cell's coordinates are then read from those value bytes.
                            Cell c = m_model.Grid.Cell(I, J);
                            if (c != null)
                            {
                                // Grid IDs start at 1 and value arrays at 0, so ID 5 maps to index
                                // 4.
                                int cellIdx = c.ID - 1;
                                for (int nc = 0; nc < NC; nc++)
                                    for (int lay = 0; lay < NK; lay++)
                                    {
                                        l_data[nc][cellIdx][lay] = BitConverter.ToSingle(values, p);
                                        p += 4;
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
            return l_data;
        }

        /// <summary>
        /// Returns the field at time, in days on the Times scale: either one step's array, when
        /// time matches a step within 1e-9, or a new array interpolated linearly between the two
        /// steps around it. It returns null when time is outside the loaded range.
        /// </summary>
        public float[][][] GetData(double time)
        {
            int l_timeIdx = FindTime(time);
            if (l_timeIdx < 0)
                return null;

            // ASCII files keep all values in memory, while binary files are read block by block.
            // Any other type goes through ReadBlock.
            float[][][] V1 = CurrentFileType == FieldFileType.Ascii ? Data[l_timeIdx].Values : ReadBlock(l_timeIdx);
            // An exact match returns the stored or freshly read array itself, not a copy, so
            // callers edit the source array when they change it.
            if (Math.Abs(time - Times[l_timeIdx]) < 1e-9)
                return V1;

            int l_timeIdx2 = l_timeIdx + 1;
            float[][][] V2 = CurrentFileType == FieldFileType.Ascii ? Data[l_timeIdx2].Values : ReadBlock(l_timeIdx2);

            if (Math.Abs(time - Times[l_timeIdx2]) < 1e-9)
                return V2;

            double dt = Times[l_timeIdx2] - Times[l_timeIdx];
            // Linear weight within the interval. Example: steps at 1.0 and 2.0 and time 1.25 give
            // tf 0.25, so values 10 and 20 blend to 10 + 0.25 × 10 = 12.5. Duplicate step times
            // use the midpoint weight 0.5 instead of dividing by zero.
            double tf = dt > 1e-9 ? (time - Times[l_timeIdx]) / dt : 0.5;

            // The result is sized from the current NC, NL and NK, so both source arrays must have
            // at least those dimensions.
            float[][][] V = ArrayResize.New<float>(NC, NL, NK);
            for (int nc = 0; nc < NC; nc++)
                for (int cell = 0; cell < NL; cell++)
                    for (int lay = 0; lay < NK; lay++)
                        V[nc][cell][lay] = (float)(V1[nc][cell][lay] + tf * (V2[nc][cell][lay] - V1[nc][cell][lay]));
            return V;
        }

        /// <summary>
        /// Flattens one component of an in-memory step to one value per grid cell. layerOpt 0
        /// averages all layers, and any other value is a 1-based layer number, so the default 1
        /// picks the first layer.
        /// </summary>
        private float[] GetData(int timeIdx, int clsIdx, int layerOpt = 1)
        {
            long LC = m_model.Grid.LC;
            float[] l_data = new float[m_model.Grid.LC];
            for (int cell = 0; cell < LC; cell++)
            {
                // Average over the layers of a cell includes NaN entries, which makes the average
                // NaN for any cell with a missing layer.
                if (layerOpt == 0)
                    l_data[cell] = Data[timeIdx].Values[clsIdx][cell].Average();
                else
                    l_data[cell] = Data[timeIdx].Values[clsIdx][cell][layerOpt - 1];
            }
            return l_data;
        }
        #endregion

        #region Reading File (Binary / Ascii)
        public void ReadFromFile()
        {
            ReadFromFile(null);
        }

        /// <summary>
        /// Loads a field file, chosen by its extension, from path or, when path is empty, from
        /// CurrentFilePath. Binary files get only their time index, and ASCII files are read in
        /// full. When nothing could be read, the instance is marked NotUsed and its path is
        /// cleared.
        /// </summary>
        public void ReadFromFile(string path)
        {
            try
            {
                // An empty argument means reload the current file.
                string l_filePath = string.IsNullOrEmpty(path) ? CurrentFilePath : path;
                if (string.IsNullOrEmpty(l_filePath))
                    throw new ArgumentNullException("filePath");
                InputFilePath = l_filePath;
                // The extension decides the type, overriding whatever type the instance had, so a
                // path without a known extension reads nothing.
                CurrentFileType = GetFieldTypeFromPath(InputFilePath);
                if (CurrentFileType == FieldFileType.Binary && File.Exists(l_filePath))
                {
                    CurrentFilePath = l_filePath;
                    // CurrentFilePath is set before the scan because ReadBinaryTimes, and later
                    // ReadBlock, open that path rather than the argument.
                    ReadBinaryTimes();
                }
                else if (CurrentFileType == FieldFileType.Ascii && File.Exists(l_filePath))
                {
                    ReadFileASCII(l_filePath);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Times stays null after a failed header, a missing file, an unknown extension or an
            // exception. Any of these disables the field. A Times array left from an earlier load
            // is not cleared here, so this check cannot tell a failed reload from a good one.
            if (Times == null)
            {
                Console.WriteLine("Could not read field file: " + Path.GetFileName(CurrentFilePath));
                CurrentFileType = FieldFileType.NotUsed;
                CurrentFilePath = "";
            }
        }

        #region Binary
        /// <summary>
        /// Reads a whole binary file into memory, including each step's values. For ITYPE 1 it maps
        /// each listed cell to its grid index by I, J, and unlisted cells stay NaN.
        /// </summary>
        private void ReadFileBinary(string fileName)
        {
            int id, i, j;
            byte[] values;
            using (BinaryReader fi = new BinaryReader(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                if (!ReadBinaryHeader(fi))
                    return;
                Times = new double[NT];
                Data = new FieldData[NT];
                for (int n = 0; n < NT; n++)
                {
                    // The raw file time is stored as read, with no TShift or TScale applied.
                    Times[n] = fi.ReadDouble();
                    Data[n] = new FieldData(ITOPT, IUPDATE, IDIST);
                    Data[n].NL = fi.ReadInt32();
                    // Version2 records carry their own flags right after the cell count, and these
                    // override the file-level values passed to FieldData.
                    if (Version == Version2)
                    {
                        Data[n].ITOPT = fi.ReadInt32();
                        Data[n].IUPDATE = fi.ReadInt32();
                        Data[n].IDIST = fi.ReadInt32();
                    }
                    Data[n].Values = new float[NC][][];
                    // ITYPE 0 arrays are built directly at NL by NK per component, and every cell
                    // is read in order.
                    if (ITYPE == 0)
                    {
                        for (int nc = 0; nc < NC; nc++)
                        {
                            Data[n].Values[nc] = new float[NL][];
                            for (int cell = 0; cell < NL; cell++)
                            {
                                Data[n].Values[nc][cell] = new float[NK];
                                for (int lay = 0; lay < NK; lay++)
                                {
                                    Data[n].Values[nc][cell][lay] = fi.ReadSingle();
                                }
                            }
                        }
                    }
                    else
                    {
                        // For ITYPE 1 the array starts NaN-filled, so cells absent from the block
                        // read as no data.
                        Data[n].Values = InitValueArray();
                        for (int cell = 0; cell < Data[n].NL; cell++)
                        {
                            // The Version1 ID word is read only to move past it; the I, J lookup
                            // decides the target cell.
                            if (Version == Version1)
                                id = fi.ReadInt32();
                            i = fi.ReadInt32();
                            j = fi.ReadInt32();
                            values = fi.ReadBytes(NC * NK * 4);
                            Cell c = m_model.Grid.Cell(i, j);
                            if (c != null)
                            {
                                int cellIdx = c.ID - 1;
                                int nc = 0, v = 0;
                                for (; nc < NC; nc++)
                                    for (int lay = 0; lay < NK; lay++)
                                    {
                                        Data[n].Values[nc][cellIdx][lay] = BitConverter.ToSingle(values, v);
                                        v += 4;
                                    }
                            }
                        }
                    }
                }
            }

            // After the read, the instance points at the full path of this file and is marked as
            // Ascii.
            FileName = Path.GetFileName(fileName);
            CurrentFileType = FieldFileType.Ascii;
            CurrentFilePath = Path.GetFullPath(fileName);
        }
        #endregion

        #region Ascii
        /// <summary>
        /// Reads an ASCII field file fully into Times and Data. Leading blank and comment lines are
        /// skipped, the one header line fills the settings, and then each step is read as a line
        /// with its time and optional cell count and flags, followed by value lines. A cell count
        /// different from Grid.LC aborts the read after the header, leaving Times untouched.
        /// </summary>
        private void ReadFileASCII(string fileName)
        {
            if (!File.Exists(fileName))
                return;
            Console.WriteLine("Reading " + fileName + "...");
            int id = 0, i = 0, j = 0, nl = 0;
            int N, nc;

            string[] lstr;
            string str = "";
            int oldlen;
            using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // read head
                do
                {
                    // A line counts as a comment when its first character is in
                    // Utilities.Comments. The loop stops at the first data line or at end of file.
                    str = sr.ReadLine();
                } while (!sr.EndOfStream && (string.IsNullOrEmpty(str) || Utilities.Comments.Contains(str[0])));
                // The count returned here is used as the number of header fields, and the checks
                // below are based on it.
                oldlen = InputUtilities.ParseDataLine(str, out lstr, out string strComment, true);

                // At least nine fields (ITYPE through NODATA) are required, and shorter headers
                // leave the file unread. Fields 10 to 13 are optional, and the date needs all 16.
                if (oldlen > 8)
                {
                    ITYPE = Utilities.ParseInt(lstr[0], ITYPE, "");
                    if (ITYPE != 0 && ITYPE != 1)
                    {
                        Console.WriteLine("Error: Invalid INPT when reading " + FileName);
                        sr.Close();
                        return;
                    }
                    NT = Utilities.ParseInt(lstr[1], NT, "");
                    NC = Utilities.ParseInt(lstr[2], NC, "");
                    if (NC < 1) NC = 1;
                    NL = Utilities.ParseInt(lstr[3], NL, "");
                    // This count check against Grid.Cells only logs a message. The test at the NL
                    // != Grid.LC check below is the one that stops the read.
                    if (NL != m_model.Grid.Cells.Count && ITYPE == 0)
                    {
                        Console.WriteLine("Error: Cell count does not match model cells for " + FileName);
                    }
                    NK = Utilities.ParseInt(lstr[4], NK, "");
                    ITOPT = Utilities.ParseInt(lstr[5], ITOPT, "");
                    IUPDATE = Utilities.ParseInt(lstr[6], IUPDATE, "");
                    if (IUPDATE < 0 || IUPDATE > 3)
                    {
                        Console.WriteLine("Error: Invalid IUPDATE when reading " + FileName);
                        IUPDATE = 0;
                    }
                    IDIST = Utilities.ParseInt(lstr[7], IDIST, "");
                    if (IDIST != 0 && IDIST != 1)
                    {
                        Console.WriteLine("Error: Invalid IDIST when reading " + FileName);
                        IDIST = 0;
                    }
                    NODATA = Utilities.ParseFltSafe(lstr[8], NODATA, "");

                    // Missing optional fields take their defaults: TScale 86400, TShift 0, VScale
                    // 1, VShift 0.
                    TScale = oldlen > 9 ? Utilities.ParseFltSafe(lstr[9], TScale, "") : 24f * 3600;
                    TShift = oldlen > 10 ? Utilities.ParseFltSafe(lstr[10], TShift, "") : 0f;
                    if (TScale == 0)
                    {
                        Console.WriteLine("Error: Invalid TScale when reading " + FileName);
                        TScale = 86400;
                        TShift = 0;
                    }
                    VScale = oldlen > 11 ? Utilities.ParseFltSafe(lstr[11], VScale, "") : 1f;
                    VShift = oldlen > 12 ? Utilities.ParseFltSafe(lstr[12], VShift, "") : 0;
                    if (VScale == 0)
                    {
                        Console.WriteLine("Error: Invalid VScale when reading " + FileName);
                        VScale = 1;
                        VShift = 0;
                    }
                    // The base date is read only when all three date fields are present, so a 14-
                    // or 15-field header keeps the previous BaseDate.
                    if (oldlen > 15)
                    {
                        int yy = Utilities.ParseInt(lstr[13], 0, "");
                        int mm = Utilities.ParseInt(lstr[14], 0, "");
                        int dd = Utilities.ParseInt(lstr[15], 0, "");
                        BaseDate = new DateTime(yy, mm, dd);
                    }

                    // The stored arrays are sized from NL, so a file whose cell count differs from
                    // the grid is rejected with a dialog instead of being loaded.
                    if (NL != m_model.Grid.LC)
                    {
                        DialogService.Show(String.Format("Number of cells in data file\n{0}\n does not match the model grid.\nAbort reading.", fileName));
                        sr.Close();
                        return;
                    }
                    if (NC < 1) NC = 1;
                    if (NK < 1) NK = 1;
                    // read data
                    Times = new double[NT];
                    Data = new FieldData[NT];
                    // Reading also stops at end of file, so a short file leaves the trailing Times
                    // entries at 0 and the Data entries null.
                    for (N = 0; N < NT && !sr.EndOfStream; N++)
                    {
                        str = sr.ReadLine(); lstr = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (lstr.Length > 0)
                        {
                            double t = Utilities.ParseDblSafe(lstr[0], 0, "");
                            // Same conversion as the binary scan. Example: 36 with TScale 3600 and
                            // TShift 0 gives 36 × 3600 / 86400 = 1.5 days.
                            Times[N] = (t + TShift) * TScale / (3600 * 24);
                        }
                        // The per-step cell count is optional on the time line. Without it the
                        // step uses the header's NL.
                        if (lstr.Length > 1)
                            nl = Utilities.ParseInt(lstr[1], nl, "");
                        else
                            nl = NL;
                        Data[N] = new FieldData(ITOPT, IUPDATE, IDIST);
                        Data[N].Values = new float[NC][][];
                        // Five or more tokens on the time line mark Version2 per-step flags.
                        // Version is reset on every step, so it ends up reflecting the last step
                        // read.
                        if (lstr.Length > 4)
                        {
                            Version = Version2;
                            Data[N].NL = nl;
                            Data[N].ITOPT = Utilities.ParseInt(lstr[2], Data[N].ITOPT, "");
                            Data[N].IUPDATE = Utilities.ParseInt(lstr[3], Data[N].IUPDATE, "");
                            Data[N].IDIST = Utilities.ParseInt(lstr[4], Data[N].IDIST, "");
                        }
                        else
                        {
                            Version = Version1;
                            Data[N].NL = nl;
                        }
                        if (ITYPE == 0)
                        {
                            // ITYPE 0 values may be spread over any number of lines; the token
                            // pointer p moves to a fresh line whenever the current one runs out.
                            str = sr.ReadLine(); lstr = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            oldlen = lstr.Length;
                            int p = 0;
                            for (nc = 0; nc < NC; nc++)
                            {
                                Data[N].Values[nc] = new float[NL][];
                                for (int cell = 0; cell < NL; cell++)
                                {
                                    Data[N].Values[nc][cell] = new float[NK];
                                    for (int lay = 0; lay < NK; lay++)
                                    {
                                        // A blank continuation line keeps the old tokens, and p
                                        // restarts at 0 over them.
                                        if (p >= oldlen)
                                        {
                                            str = sr.ReadLine();
                                            if (!string.IsNullOrEmpty(str))
                                            {
                                                lstr = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                                oldlen = lstr.Length;
                                            }
                                            p = 0;
                                        }
                                        Data[N].Values[nc][cell][lay] = Utilities.ParseFltSafe(lstr[p++], Data[N].Values[nc][cell][lay], "");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Only listed cells are filled; every other cell stays NaN.
                            Data[N].Values = InitValueArray();
                            for (int cell = 0; cell < nl; cell++)
                            {
                                str = sr.ReadLine(); lstr = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                oldlen = lstr.Length;
                                if (oldlen > 2)
                                {
                                    int p = 0;
                                    // Version1 lines start with an ID and two coordinates, and
                                    // Version2 lines with two coordinates. The pointer p ends just
                                    // past them, where the values begin on the same line.
                                    if (Version == Version1)
                                    {
                                        id = Utilities.ParseInt(lstr[p++], id, "");
                                        j = Utilities.ParseInt(lstr[p++], j, "");
                                        i = Utilities.ParseInt(lstr[p++], i, "");
                                    }
                                    else
                                    {
                                        id = 0;
                                        j = Utilities.ParseInt(lstr[p++], j, "");
                                        i = Utilities.ParseInt(lstr[p++], i, "");
                                    }
                                    // The two coordinate tokens are passed to Grid.Cell in the
                                    // order they appear in the file.
                                    Cell c = m_model.Grid.Cell(j, i);
                                    // When the coordinates match no cell, the index falls back to
                                    // ID minus 2. WriteFileASCII writes Cell.ID + 1 there, and (ID
                                    // + 1) - 2 = ID - 1 is the same index the lookup would give. A
                                    // Version2 line, whose id is 0, gets -2 here.
                                    int cellIdx = c != null ? c.ID - 1 : id - 2;
                                    for (nc = 0; nc < NC; nc++)
                                        for (int lay = 0; lay < NK; lay++)
                                        {
                                            if (p >= oldlen)
                                            {
                                                str = sr.ReadLine();
                                                lstr = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                                oldlen = lstr.Length;
                                                p = 0;
                                            }
                                            // Values for cells with no usable index are still
                                            // consumed by advancing p, so the next value lands in
                                            // the right place.
                                            if (cellIdx >= 0)
                                                Data[N].Values[nc][cellIdx][lay] = Utilities.ParseFltSafe(lstr[p], Data[N].Values[nc][cellIdx][lay], "");
                                            p++;
                                        }
                                }
                            }
                        }
                    }
                }
            }
            // The type is set to Ascii even when the read aborted early.
            CurrentFileType = FieldFileType.Ascii;
        }

        #endregion
        #region Write to File
        /// <summary>
        /// Saves to the model work path, in the current file type's format.
        /// </summary>
        public async Task WriteToFile() => await WriteToFile("", FileName);

        /// <summary>
        /// The target is always BuildFilePath(workPath), that is the type's base name plus the
        /// current extension, whatever name is passed in. An empty workPath uses the model's work
        /// path.
        /// </summary>
        public async Task WriteToFile(string workPath, string fileName, bool report = false)
        {
            string l_filePath = BuildFilePath(workPath);
            if (CurrentFileType == FieldFileType.Binary)
                await HandleBinaryOutput(l_filePath, report);
            else
                await HandleAsciiOutput(l_filePath, report);
        }

        /// <summary>
        /// Writes the in-memory field as a Version1 binary file when every step's values are
        /// loaded. Otherwise it copies the existing file to filePath, unless the two paths are the
        /// same when compared ignoring case. A binary file loaded by ReadFromFile has no Values in
        /// memory, so it takes the copy branch.
        /// </summary>
        public async Task HandleBinaryOutput(string filePath, bool report = false)
        {
            // All four conditions are needed because WriteFileBinary indexes Times, Data and every
            // Values array for each of the NT steps.
            if (Data != null && Data.Length == NT && Times != null && Times.Length == NT && Data.All(d => d != null && d.Values != null))
            {
                WriteFileBinary(filePath, Version1);
                CurrentFileType = FieldFileType.Binary;
                CurrentFilePath = filePath;
                if (report) { DialogService.Show(Constants.FieldFileSaveSuccess + filePath, Constants.Success, MessageBoxButtons.OK, MessageBoxIcon.Information); }
            }
            else
            {
                try
                {
                    // Copying a file onto itself is skipped. CurrentFilePath is already lower
                    // case, and lower-casing filePath makes the comparison ignore case.
                    if (CurrentFilePath.ToLower() != filePath.ToLower())
                    {
                        Console.WriteLine("Copying " + FileName);
                        File.Copy(CurrentFilePath, filePath, true);
                        CurrentFilePath = filePath;
                    }
                }
                catch (Exception ex)
                {
                    ErrorHelpers.Instance.GenericErrorHandler(ex);
                }
            }
        }
        /// <summary>
        /// Rewrites the editable header settings of the current binary file in place, from ITOPT
        /// through the base date, while keeping the dimensions and all step blocks. Anything other
        /// than an existing binary file only gets a warning dialog.
        /// </summary>
        public void UpdateBinaryHeader()
        {
            if (File.Exists(CurrentFilePath) && CurrentFileType == FieldFileType.Binary)
            {
                using (var br = new BinaryWriter(File.Open(CurrentFilePath, FileMode.Open)))
                {
                    // Skips six 4-byte words (version, ITYPE, NT, NC, NL, NK), which are kept
                    // because they define the block layout.
                    br.BaseStream.Position = 24; // 4 * 6
                    br.Write(ITOPT);
                    br.Write(IUPDATE);
                    br.Write(IDIST);
                    br.Write(NODATA);
                    br.Write(TScale);
                    br.Write(TShift);
                    br.Write(VScale);
                    br.Write(VShift);
                    br.Write(BaseDate.Year);
                    br.Write(BaseDate.Month);
                    br.Write(BaseDate.Day);
                }
            }
            else { DialogService.Show("Could not update field file header: " + Path.GetFileName(CurrentFilePath), Constants.Warning, MessageBoxButtons.OK, MessageBoxIcon.Information); }
        }
        /// <summary>
        /// Replaces the header of the current ASCII file: the file is moved aside, a fresh header
        /// is written, and every line after the first 30 of the old file is appended.
        /// </summary>
        public void UpdateAsciiHeader()
        {
            try
            {
                // A missing file only produces a dialog. File.Move below then throws, and the
                // exception is logged and rethrown.
                if (!File.Exists(CurrentFilePath))
                {
                    DialogService.Show("Could not find file: " + Path.GetFileName(CurrentFilePath), Constants.Warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                string oldFile = Path.Combine(Path.GetDirectoryName(CurrentFilePath), "old_" + Path.GetFileName(CurrentFilePath));    // move file
                if (File.Exists(oldFile))
                    File.Delete(oldFile);

                // The old file is kept as "old_" plus its name until its body has been copied
                // back. An earlier leftover with that name is deleted first so the move cannot
                // fail on it.
                File.Move(CurrentFilePath, oldFile);
                File.WriteAllText(CurrentFilePath, AsciiHeader());

                // AsciiHeader writes exactly 30 lines (29 comment lines plus the settings row), so
                // skipping 30 assumes the file's header came from AsciiHeader.
                var lines = File.ReadLines(oldFile).Skip(30);
                File.AppendAllLines(CurrentFilePath, lines);
                File.Delete(oldFile);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }
        /// <summary>
        /// Title line for the ASCII header. Unknown types get a bare "*" so the line still reads as
        /// a comment.
        /// </summary>
        private string AsciiTypeHeading()
        {
            switch (Type)
            {
                case FieldDataType.Topography: return "BOTTOM TOPOGRAPHY (MODEL UNITS: m)";
                case FieldDataType.Roughness: return "BOTTOM ROUGHNESS (MODEL UNITS: m)";
                case FieldDataType.Vegetation: return "VEGETATION";
                case FieldDataType.Groundwater: return "GROUNDWATER (MODEL UNITS: m)";
                case FieldDataType.Wind: return "WIND VELOCITIES (MODEL UNITS: m/s)";
                case FieldDataType.Pressure: return "AIR PRESSURE (MODEL UNITS: hPa)";
                case FieldDataType.Rainfall: return "RAINFALL (MODEL UNITS: m/s)";
                case FieldDataType.Evaporation: return "EVAPORATION (MODEL UNITS: m/s)";
                case FieldDataType.WindShelter: return "WIND SHELTER";
                case FieldDataType.AtmShading: return "SUN SHADING";
                case FieldDataType.Ice: return "ICE (MODEL UNITS: m)";
                case FieldDataType.SedZLJ: return "SEDZLJ EROSION RATE (A and N)";
            }
            return "*";
        }

        /// <summary>
        /// Builds the 30-line ASCII header: 29 comment lines explaining each setting, then one row
        /// of the 16 current settings. The file name shown in the first line comes from path, or
        /// from CurrentFilePath when path is empty.
        /// </summary>
        private string AsciiHeader(string path = "")
        {
            if (path == "")
                path = CurrentFilePath;
            StringWriter sw = new StringWriter();
            sw.WriteLine("* {0} - TIME VARIABLE FORCING FIELD DATA - Version: {1}", Path.GetFileName(path).ToUpper(), BoundaryConditions.EFDC_Data.Version);
            sw.WriteLine("*  Project: {0}", m_model != null ? m_model.ProjectTitle : "");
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
            // Column captions. The next line must keep the same 16 fields in this order, because
            // the ASCII readers map tokens by position.
            sw.WriteLine("*  ITYPE      NT      NC      NL      NK   ITOPT IUPDATE   IDIST  NODATA  TSCALE  TSHIFT  VSCALE  VSHIFT      YY      MM      DD");
            // Each field is right-aligned in 7 characters; wider values simply stretch the row,
            // and the readers split on whitespace anyway.
            sw.WriteLine(" {0,7} {1,7} {2,7} {3,7} {4,7} {5,7} {6,7} {7,7} {8,7} {9,7} {10,7} {11,7} {12,7} {13,7} {14,7} {15,7}", ITYPE, NT, NC, NL, NK, ITOPT, IUPDATE, IDIST, NODATA, TScale, TShift, VScale, VShift, BaseDate.Year, BaseDate.Month, BaseDate.Day);

            return sw.ToString();
        }

        /// <summary>
        /// Same rule as the binary handler, with one difference: the copy branch also requires the
        /// source file to exist, and otherwise shows a warning.
        /// </summary>
        public async Task HandleAsciiOutput(string filePath, bool report = false)
        {
            // Unlike the binary check, this one does not test each step's Values, so
            // WriteFileASCII would meet a null array for a step that was never filled.
            if (Data != null && Data.Length == NT && Times != null && Times.Length == NT)
            {
                WriteFileASCII(filePath, Version1);
                CurrentFileType = FieldFileType.Ascii;
                CurrentFilePath = filePath;
                if (report) { DialogService.Show(Constants.FieldFileSaveSuccess + filePath, Constants.Success, MessageBoxButtons.OK, MessageBoxIcon.Information); }
            }
            else
            {
                try
                {
                    // When the source path equals the target, nothing is copied, but a success
                    // report is still shown.
                    if (File.Exists(CurrentFilePath))
                    {
                        if (CurrentFilePath.ToLower() != filePath.ToLower())
                        {
                            Console.WriteLine("Copying " + FileName);
                            File.Copy(CurrentFilePath, filePath, true);
                            CurrentFileType = FieldFileType.Ascii;
                            CurrentFilePath = filePath;
                        }
                        if (report) { DialogService.Show(Constants.FieldFileSaveSuccess + filePath, Constants.Success, MessageBoxButtons.OK, MessageBoxIcon.Information); }
                    }
                    else
                        DialogService.Show("Could not save field file: " + Path.GetFileName(CurrentFilePath), Constants.Warning, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    ErrorHelpers.Instance.GenericErrorHandler(ex);
                }
            }
        }
        /// <summary>
        /// Writes the whole in-memory field as a binary file: an 80-byte header, then one record
        /// per step. ITYPE 0 writes all NL cells, and ITYPE 1 writes only cells that hold data,
        /// each with its coordinates.
        /// </summary>
        private void WriteFileBinary(string filePath, int version = EfdcField.Version1)
        {
            int id = 0;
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
                // Three zero words complete the 20-word, 80-byte header that the readers skip.
                fo.Write(id);   // reserved header words
                fo.Write(id);
                fo.Write(id);
                for (int n = 0; n < NT; n++)
                {
                    // Inverse of the read conversion. Example: 0.5 days with TScale 3600 and
                    // TShift 0 gives 0.5 × 86400 / 3600 - 0 = 12.
                    fo.Write(Times[n] * (3600 * 24) / TScale - TShift);
                    if (ITYPE == 0)
                    {
                        // For ITYPE 0 the step's own count is written, but NL values follow, and
                        // readers size the block from NL.
                        fo.Write(Data[n].NL);
                        if (version == Version2)
                        {
                            fo.Write(Data[n].ITOPT);
                            fo.Write(Data[n].IUPDATE);
                            fo.Write(Data[n].IDIST);
                        }
                        for (int nc = 0; nc < NC; nc++)
                            for (int cell = 0; cell < NL; cell++)
                                for (int lay = 0; lay < NK; lay++)
                                {
                                    fo.Write(Data[n].Values[nc][cell][lay]);
                                }
                    }
                    else
                    {
                        // For ITYPE 1 the count written is the number of cells that hold data in
                        // this step, so each step can list a different set of cells.
                        List<int> dataCells = GetDataCells(Data[n].Values);
                        fo.Write(dataCells.Count);
                        if (version == Version2)
                        {
                            fo.Write(Data[n].ITOPT);
                            fo.Write(Data[n].IUPDATE);
                            fo.Write(Data[n].IDIST);
                        }
                        for (int j = 0; j < dataCells.Count; j++)
                        {
                            int cellIdx = dataCells[j];
                            Cell c = m_model.Grid.Cells[cellIdx];
                            // Version1 records carry the cell ID before the coordinates, and the
                            // readers skip it.
                            if (version == Version1)
                                fo.Write(c.ID);
                            fo.Write(c.Col);
                            fo.Write(c.Row);
                            for (int nc = 0; nc < NC; nc++)
                                for (int lay = 0; lay < NK; lay++)
                                {
                                    // NaN entries, meaning cells never filled, are stored as
                                    // NODATA, so binary files contain no NaN values from this
                                    // writer.
                                    fo.Write(!float.IsNaN(Data[n].Values[nc][cellIdx][lay]) ? Data[n].Values[nc][cellIdx][lay] : NODATA);
                                }
                        }
                    }
                }
                fo.Flush();
            }
        }
        /// <summary>
        /// Writes the in-memory field as ASCII: the header from AsciiHeader, then for each step a
        /// time line followed by value lines of up to ten values each.
        /// </summary>
        private void WriteFileASCII(string filePath, int version = EfdcField.Version1)
        {
            using (StreamWriter fo = new StreamWriter(filePath))
            {
                fo.Write(AsciiHeader());
                for (int n = 0; n < NT; n++)
                {
                    // The time line is written without a line break here, so the count (and flags
                    // for Version2) that follow end up on the same line.
                    fo.Write("{0:F6}", Times[n] * (3600 * 24) / TScale - TShift);
                    if (ITYPE == 0)
                    {
                        if (version == Version1)
                            fo.WriteLine(" {0}", NL);
                        else
                            fo.WriteLine(" {0} {1} {2} {3}", NL, Data[n].ITOPT, Data[n].IUPDATE, Data[n].IDIST);
                        for (int nc = 0; nc < NC; nc++)
                        {
                            int cntr = 0;
                            for (int cell = 0; cell < NL; cell++)
                                for (int lay = 0; lay < NK; lay++)
                                {
                                    fo.Write("{0:0.00000e+0} ", Data[n].Values[nc][cell][lay]);
                                    // Ten values per line. Example: NL × NK = 25 values give lines
                                    // of 10, 10 and 5.
                                    if (++cntr % 10 == 0)
                                        fo.WriteLine();
                                }
                            // This closes a partly filled last line. When the value count is an
                            // exact multiple of ten, the loop already ended the line.
                            if (cntr % 10 > 0)
                                fo.WriteLine();
                        }
                    }
                    else
                    {
                        List<int> dataCells = GetDataCells(Data[n].Values);
                        if (version == Version1)
                            fo.WriteLine(" {0}", dataCells.Count);
                        else
                            fo.WriteLine(" {0} {1} {2} {3}", dataCells.Count, Data[n].ITOPT, Data[n].IUPDATE, Data[n].IDIST);
                        for (int j = 0; j < dataCells.Count; j++)
                        {
                            int cellIdx = dataCells[j];
                            Cell c = m_model.Grid.Cells[cellIdx];

                            // Version1 writes Cell.ID + 1 as the leading ID, and ReadFileASCII's
                            // fallback index of ID - 2 undoes that offset.
                            if (version == Version1)
                                fo.Write("{0} {1} {2}", c.ID + 1, c.Col, c.Row);
                            else
                                fo.Write("{0} {1}", c.Col, c.Row);

                            int cntr = 0;
                            for (int nc = 0; nc < NC; nc++)
                                for (int lay = 0; lay < NK; lay++)
                                {
                                    // Entries that are NaN or already equal to NODATA are written
                                    // in plain form instead of scientific notation.
                                    if (!float.IsNaN(Data[n].Values[nc][cellIdx][lay]) && Data[n].Values[nc][cellIdx][lay] != NODATA)
                                        fo.Write(" {0:0.00000e+0}", Data[n].Values[nc][cellIdx][lay]);
                                    else
                                        fo.Write(" {0}", NODATA);
                                    if (++cntr % 10 == 0)
                                        fo.WriteLine();
                                }
                            if (cntr % 10 > 0)
                                fo.WriteLine();
                        }
                    }
                }
                fo.Flush();
            }
        }
        /// <summary>
        /// Returns the 0-based indexes of cells that have at least one component/layer value that
        /// is neither NaN nor NODATA. Example: with NC 2 and NK 1, a cell holding {NaN, 3.2} is
        /// kept and one holding {NaN, NODATA} is dropped.
        /// </summary>
        private List<int> GetDataCells(float[][][] data)
        {
            List<int> l_cells = new List<int>();
            for (int n = 0; n < NL; n++)
            {
                bool isValid = false;
                for (int nc = 0; nc < NC; nc++)
                {
                    for (int lay = 0; lay < NK; lay++)
                    {
                        if (!float.IsNaN(data[nc][n][lay]) && data[nc][n][lay] != NODATA)
                        {
                            isValid = true;
                            break;
                        }
                    }
                    if (isValid)
                        break;
                }
                if (isValid)
                    l_cells.Add(n);
            }
            return l_cells;
        }
        #endregion
        /// <summary>
        /// Allocates a [component][cell][layer] array of NC × NL × NK, filled with NaN, which the
        /// code reads as no data.
        /// </summary>
        private float[][][] InitValueArray()
        {
            float[][][] values = new float[NC][][]; // Component-Cells-Layers
            for (int nc = 0; nc < NC; nc++)
            {
                values[nc] = new float[NL][];
                for (int cell = 0; cell < NL; cell++)
                {
                    values[nc][cell] = new float[NK];
                    for (int lay = 0; lay < NK; lay++)
                        values[nc][cell][lay] = float.NaN;
                }
            }
            return values;
        }
        #endregion
        #region Conversions
        /// <summary>
        /// Converts the current file to the other format beside it, with the same base name and the
        /// swapped extension. The instance then points at the new file. Returns true when the path
        /// now ends in the expected new extension; a missing source gives a dialog and false.
        /// </summary>
        public async Task<bool> ConvertFile()
        {
            if (!File.Exists(CurrentFilePath))
            {
                DialogService.Show("File " + CurrentFilePath + " does not exist.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (CurrentFileType == FieldFileType.Binary)
            {
                string fileout = Path.ChangeExtension(CurrentFilePath, ".inp");
                await ConvertBinary2ASCII(CurrentFilePath, fileout);
                // ConvertBinary2ASCII2 moves CurrentFilePath to the .inp output only when the
                // header was valid, so the extension test shows whether the conversion happened.
                // If it stopped early, the type is still Binary, the next block is skipped and the
                // method returns false.
                if (Path.GetExtension(CurrentFilePath) == ".inp")
                    return true;
            }

            // This block runs for files that started as ASCII. A binary conversion that succeeded
            // has already returned.
            if (CurrentFileType == FieldFileType.Ascii)
            {
                string fileout = Path.ChangeExtension(CurrentFilePath, ".fld");
                await ConvertASCII2Binary(CurrentFilePath, fileout);   // binary version 1    
                if (Path.GetExtension(CurrentFilePath) == ".fld")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Streams an ASCII field file straight into a binary file in writeVersion format without
        /// keeping values in memory. The ASCII header is parsed into the instance fields, each
        /// step's tokens are copied as floats, and the input's own version is detected from the
        /// first time line that has flags. Afterwards the instance points at fileOut as a binary
        /// file.
        /// </summary>
        public void ConvertASCII2Binary2(string fileInp, string fileOut, IProgress<int> progress = null, int writeVersion = EfdcField.Version1)
        {
            Console.WriteLine("Converting " + fileInp + "...");
            string[] lstr;
            string str0 = "", str = "";
            int id = 0, i = 0, j = 0, nl = 0;
            int n, nc, oldlen;
            double t = 0f;
            float data = 0f;

            int id0 = 0;
            // The input version starts as Version1 and switches to Version2 once a time line has
            // five or more tokens. It never switches back, and it decides how the cell lines that
            // follow are parsed.
            int version = Version1;

            using (BinaryWriter fo = new BinaryWriter(File.Open(fileOut, FileMode.Create)))
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileInp, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // read head
                    do
                    {
                        str0 = sr.ReadLine();
                    } while (!sr.EndOfStream && (string.IsNullOrEmpty(str0) || Utilities.Comments.Contains(str0[0])));
                    oldlen = InputUtilities.ParseDataLine(str0, out lstr, out str, true);

                    if (oldlen > 8)
                    {
                        ITYPE = Utilities.ParseInt(lstr[0], ITYPE, "");
                        NT = Utilities.ParseInt(lstr[1], NT, "");
                        NC = Utilities.ParseInt(lstr[2], NC, "");
                        NL = Utilities.ParseInt(lstr[3], NL, "");
                        NK = Utilities.ParseInt(lstr[4], NK, "");
                        ITOPT = Utilities.ParseInt(lstr[5], ITOPT, "");
                        IUPDATE = Utilities.ParseInt(lstr[6], IUPDATE, "");
                        IDIST = Utilities.ParseInt(lstr[7], IDIST, "");
                        NODATA = Utilities.ParseFltSafe(lstr[8], NODATA, "");
                        // Missing optional fields take the same defaults as ReadFileASCII. Unlike
                        // that reader, these settings are not range-checked, and a zero scale is
                        // written as is.
                        TScale = oldlen > 9 ? Utilities.ParseFltSafe(lstr[9], TScale, "") : 24 * 3600;
                        TShift = oldlen > 10 ? Utilities.ParseFltSafe(lstr[10], TShift, "") : 0f;
                        VScale = oldlen > 11 ? Utilities.ParseFltSafe(lstr[11], VScale, "") : 1f;
                        VShift = oldlen > 12 ? Utilities.ParseFltSafe(lstr[12], VShift, "") : 0f;
                        if (oldlen > 15)
                        {
                            int yy = Utilities.ParseInt(lstr[13], 0, "");
                            int mm = Utilities.ParseInt(lstr[14], 0, "");
                            int dd = Utilities.ParseInt(lstr[15], 0, "");
                            BaseDate = new DateTime(yy, mm, dd);
                        }

                        if (NC < 1) NC = 1;
                        if (NK < 1) NK = 1;

                        // The header mirrors WriteFileBinary's layout, so the result has the
                        // standard 80-byte header.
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
                        fo.Write(id0);   // reserved header words
                        fo.Write(id0);
                        fo.Write(id0);
                        // Progress is reported as a whole percentage. Example: step 5 of 20
                        // reports 25, and 100 is reported once all steps are written.
                        for (n = 0; n < NT; n++)
                        {
                            if (progress != null)
                                progress.Report(100 * n / NT);
                            str = sr.ReadLine(); lstr = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (lstr.Length > 0)
                                t = Utilities.ParseDblSafe(lstr[0], t, "");
                            if (lstr.Length > 1)
                                nl = Utilities.ParseInt(lstr[1], nl, "");
                            else
                                nl = NL;

                            // Per-step flags found on the time line overwrite the instance's
                            // file-level ITOPT, IUPDATE and IDIST, so later steps without flags
                            // repeat the last values seen.
                            if (lstr.Length > 4)
                            {
                                version = Version2;
                                ITOPT = Utilities.ParseInt(lstr[2], ITOPT, "");
                                IUPDATE = Utilities.ParseInt(lstr[3], IUPDATE, "");
                                IDIST = Utilities.ParseInt(lstr[4], IDIST, "");
                            }

                            // The raw file time is copied without scaling, matching binary
                            // readers, which apply TShift and TScale themselves.
                            fo.Write(t);
                            fo.Write(nl);
                            // Flags are written only for a Version2 target, whatever the input
                            // version was.
                            if (writeVersion == Version2)
                            {
                                fo.Write(ITOPT);
                                fo.Write(IUPDATE);
                                fo.Write(IDIST);
                            }
                            if (ITYPE == 0)
                            {
                                str = sr.ReadLine(); lstr = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                oldlen = lstr.Length;
                                int p = 0;
                                for (nc = 0; nc < NC; nc++)
                                    for (int cell = 0; cell < NL; cell++)
                                        for (int lay = 0; lay < NK; lay++)
                                        {
                                            // Values may wrap across lines; when the current
                                            // line's tokens run out, the next line is read and
                                            // counting restarts at 0.
                                            if (p >= oldlen)
                                            {
                                                str = sr.ReadLine(); lstr = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                                oldlen = lstr.Length;
                                                p = 0;
                                            }
                                            data = Utilities.ParseFltSafe(lstr[p++], data, "");
                                            fo.Write(data);
                                        }
                            }
                            else
                            {
                                for (int cell = 0; cell < nl; cell++)
                                {
                                    str = sr.ReadLine(); lstr = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    oldlen = lstr.Length;
                                    if (oldlen > 2)
                                    {
                                        // Version1 lines hold an ID and two coordinates before the
                                        // values, and Version2 lines only the coordinates.
                                        if (version == Version1)
                                        {
                                            id = Utilities.ParseInt(lstr[0], id, "");
                                            i = Utilities.ParseInt(lstr[1], i, "");
                                            j = Utilities.ParseInt(lstr[2], j, "");
                                        }
                                        else
                                        {
                                            i = Utilities.ParseInt(lstr[0], i, "");
                                            j = Utilities.ParseInt(lstr[1], j, "");
                                            Cell c = m_model.Grid.Cell(i, j);
                                            // Version2 input has no ID, so one is derived from the
                                            // grid as Cell.ID - 1, or 0 when the coordinates match
                                            // no cell. It is written only for a Version1 target.
                                            id = c != null ? c.ID - 1 : 0;
                                        }
                                        if (writeVersion == Version1)
                                            fo.Write(id);
                                        fo.Write(i);
                                        fo.Write(j);
                                        // Values start right after the coordinate tokens on the
                                        // same line: index 3 for Version1 input, 2 for Version2.
                                        int p = version == Version1 ? 3 : 2;
                                        for (nc = 0; nc < NC; nc++)
                                            for (int lay = 0; lay < NK; lay++)
                                            {
                                                if (p >= oldlen)
                                                {
                                                    str = sr.ReadLine();
                                                    lstr = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                                    oldlen = lstr.Length;
                                                    p = 0;
                                                }
                                                data = Utilities.ParseFltSafe(lstr[p++], data, "");
                                                fo.Write(data);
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
            // The instance now describes the new binary file, with its header fields taken from
            // the converted input. Data and Times are left as they were.
            CurrentFileType = FieldFileType.Binary;
            CurrentFilePath = fileOut;
        }
        /// <summary>
        /// Wrapper that fixes the output version to Version1. It contains no await, so the
        /// conversion runs synchronously on the caller's thread before the task completes.
        /// </summary>
        public async Task ConvertASCII2Binary(string fileInp, string fileOut, IProgress<int> progress = null)
        {
            ConvertASCII2Binary2(fileInp, fileOut, progress, Version1);
        }
        /// <summary>
        /// Converts a binary field file to ASCII in writeVersion format, reading each step in
        /// sequence and writing values ten per line with NaN replaced by NODATA. The finished
        /// output is then loaded with ReadFileASCII, so the instance ends up holding the converted
        /// data. An invalid header stops the method before any output is created.
        /// </summary>
        public void ConvertBinary2ASCII2(string fileInp, string fileOut, IProgress<int> progress = null, int writeVersion = EfdcField.Version1)
        {
            Console.WriteLine("Converting " + fileInp + "...");
            int id = 0, i, j, nl;
            int n, nc, numdata;
            double t = 0f;
            float data = 0f;
            using (BinaryReader fi = new BinaryReader(File.Open(fileInp, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                // ReadBinaryHeader fills the instance settings that AsciiHeader and the loops
                // below use.
                if (!ReadBinaryHeader(fi))
                    return;
                using (StreamWriter fo = new StreamWriter(fileOut))
                {
                    // The header names the output file, not the current path.
                    fo.Write(AsciiHeader(fileOut));
                    for (n = 0; n < NT; n++)
                    {
                        if (progress != null)
                            progress.Report(100 * n / NT);
                        t = fi.ReadDouble();
                        nl = fi.ReadInt32();
                        // Version2 per-step flags replace the instance values, so the Version2
                        // time line written next shows this step's flags.
                        if (Version == Version2)
                        {
                            ITOPT = fi.ReadInt32();
                            IUPDATE = fi.ReadInt32();
                            IDIST = fi.ReadInt32();
                        }
                        if (writeVersion == Version1)
                            fo.WriteLine("{0:F6} {1}", t, nl);
                        else
                            fo.WriteLine("{0:F6} {1} {2} {3} {4}", t, nl, ITOPT, IUPDATE, IDIST);
                        if (ITYPE == 0)
                        {
                            numdata = 0;
                            for (nc = 0; nc < NC; nc++)
                                for (int cell = 0; cell < NL; cell++)
                                    for (int lay = 0; lay < NK; lay++)
                                    {
                                        data = fi.ReadSingle();
                                        // Every value is followed by a space, and ten values end a
                                        // line. Example: 23 values produce lines of 10, 10 and 3.
                                        fo.Write("{0:0.00000e+0} ", !float.IsNaN(data) ? data : NODATA);
                                        if (++numdata % 10 == 0)
                                            fo.WriteLine();
                                    }

                            if (numdata % 10 > 0)
                                fo.WriteLine();
                        }
                        else
                        {
                            for (int cell = 0; cell < nl; cell++)
                            {
                                if (Version == Version1)
                                    id = fi.ReadInt32();
                                i = fi.ReadInt32();
                                j = fi.ReadInt32();
                                // A Version1 target gets an ID taken from the grid, Cell.ID - 1 or
                                // 0 when the coordinates match no cell. The ID word stored in a
                                // Version1 input is replaced by this value.
                                if (writeVersion == Version1)
                                {
                                    Cell c = m_model.Grid.Cell(i, j);
                                    id = c != null ? c.ID - 1 : 0;
                                    fo.WriteLine("{0} {1} {2}", id, i, j);
                                }
                                else
                                    fo.WriteLine("{0} {1}", i, j);
                                int cntr = 0;
                                for (nc = 0; nc < NC; nc++)
                                    for (int lay = 0; lay < NK; lay++)
                                    {
                                        data = fi.ReadSingle();
                                        fo.Write("{0:0.00000e+0} ", !float.IsNaN(data) ? data : NODATA);
                                        if (++cntr % 10 == 0)
                                            fo.WriteLine();
                                    }
                                if (cntr % 10 > 0)
                                    fo.WriteLine();
                            }
                        }
                    }
                    if (progress != null)
                        progress.Report(100);
                }
            }
            CurrentFileType = FieldFileType.Ascii;
            CurrentFilePath = fileOut;
            // The conversion finishes by loading the new file, which fills Times and Data and
            // leaves the instance in the Ascii state.
            ReadFileASCII(fileOut);
        }
        /// <summary>
        /// Wrapper that fixes the output version to Version1. Like its ASCII-to-binary counterpart,
        /// it contains no await and runs synchronously.
        /// </summary>
        public async Task ConvertBinary2ASCII(string fileInp, string fileOut, IProgress<int> progress = null)
        {
            ConvertBinary2ASCII2(fileInp, fileOut, progress, Version1);
        }
        /// <summary>
        /// Builds the path for this field type: the directory (newPath, or the model work path when
        /// empty), plus the lower-case base name from GetFileName, plus the extension of the
        /// current file type.
        /// </summary>
        public string BuildFilePath(string newPath = "")
        {
            string l_path = string.IsNullOrEmpty(newPath) ? m_model.WorkPath : newPath;
            string l_output = Path.Combine(l_path, EfdcField.GetFileName(Type).ToLower() + fileExtension());
            // A file that already exists at the combined path is returned unchanged.
            if (File.Exists(l_output))
                return l_output;

            // Otherwise the same name is joined with a backslash and expanded to a full path,
            // which resolves a relative work path against the current directory.
            l_output = Path.GetFullPath(l_path + @"\" + EfdcField.GetFileName(Type).ToLower() + fileExtension());
            return l_output;
        }
        #endregion

        #region Static
        /// <summary>
        /// Display name for each field type; types not listed return an empty string.
        /// </summary>
        public static string GetName(FieldDataType type)
        {
            switch (type)
            {
                case FieldDataType.Topography: return "Bottom Topography";
                case FieldDataType.Roughness: return "Bottom Roughness";
                case FieldDataType.Vegetation: return "Vegetation";
                case FieldDataType.Groundwater: return "Groundwater";
                case FieldDataType.Wind: return "Wind Velocities";
                case FieldDataType.Pressure: return "Air Pressure";
                case FieldDataType.Rainfall: return "Rainfall";
                case FieldDataType.Evaporation: return "Evaporation";
                case FieldDataType.WindShelter: return "Wind Shelter";
                case FieldDataType.AtmShading: return "Sun Shading";
                case FieldDataType.Ice: return "Ice";
                case FieldDataType.SedZLJ: return "SEDZLJ Erosion Rate (A and N)";
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps a conversion factor to the unit it stands for, for the quantity that type carries,
        /// and returns null when no listed factor matches within 1e-9. For Groundwater, option 1
        /// selects speed units and any other option selects flow units.
        /// </summary>
        public static Units GetUnits(FieldDataType type, float value, int option = 0)
        {
            // The float argument is compared against each factor as a double. Float literals below
            // are therefore converted to double first, and for factors such as 0.01f they match
            // only float input of the same value.
            Func<double, bool> isSame = (factor) => Math.Abs(value - factor) < 1e-9;

            switch (type)
            {
                case FieldDataType.Topography:
                case FieldDataType.Roughness:
                case FieldDataType.Ice:
                    {
                        if (isSame(1.0)) return new UnitLengthMeter();
                        if (isSame(0.01f)) return new UnitLengthCentimeter();
                        if (isSame(0.001f)) return new UnitLengthMillimeter();

                        if (isSame(0.0254f)) return new UnitLengthInch();
                        if (isSame(0.3048f)) return new UnitLengthFoot();
                        if (isSame(0.9144f)) return new UnitLengthYard();

                        break;
                    }
                case FieldDataType.Groundwater:
                    {
                        // Option 1 treats groundwater values as a rate per area (speed units); the
                        // else branch treats them as a volume flow.
                        if (option == 1)
                        {
                            if (isSame(1)) return new UnitSpeedMeterPerSecond();
                            if (isSame(1f / 86400f)) return new UnitSpeedMeterPerDay();
                            if (isSame(0.01f / 86400f)) return new UnitSpeedCentimeterPerDay();
                            if (isSame(0.001f / 86400f)) return new UnitSpeedMillimeterPerDay();
                            // 31557600 seconds is a 365.25-day year (365.25 × 86400).
                            if (isSame(0.001f / 31557600f)) return new UnitSpeedMillimeterPerYear();
                            if (isSame(0.3048f)) return new UnitSpeedFootPerSecond();
                            if (isSame(0.0254f)) return new UnitSpeedInchPerSecond();
                        }
                        else
                        {
                            if (isSame(1)) return new UnitFlowCubicMeterPerSecond();
                            if (isSame(1f / 3600f)) return new UnitFlowCubicMeterPerHour();
                            if (isSame(1f / 86400f)) return new UnitFlowCubicMeterPerDay();
                            if (isSame(1f / 31557600f)) return new UnitFlowCubicMeterPerYear();
                            if (isSame(1e6f / 31557600f)) return new UnitFlowMillionCubicMeterPerYear();
                            if (isSame(0.001f)) return new UnitFlowLiterPerSecond();
                            // A US gallon is 231 cubic inches, so 231 × 0.0254³ / 60 is cubic
                            // metres per second for one gallon per minute.
                            if (isSame((float)(231.0 * Math.Pow(0.0254, 3) / 60.0))) return new UnitFlowGallonPerMinute();
                            if (isSame((float)(231e6 * Math.Pow(0.0254, 3) / 86400.0))) return new UnitFlowMegagallonPerDay();
                            if (isSame((float)Math.Pow(0.3048, 3))) return new UnitFlowCubicFootPerSecond();
                            if (isSame((float)(86400.0 * Math.Pow(0.3048, 3)))) return new UnitFlowDaySecondFoot();
                        }
                        break;
                    }
                case FieldDataType.Wind:
                case FieldDataType.Rainfall:
                case FieldDataType.Evaporation:
                    {
                        if (isSame(1)) return new UnitSpeedMeterPerSecond();
                        if (isSame(0.3048f)) return new UnitSpeedFootPerSecond();
                        if (isSame(0.0254f)) return new UnitSpeedInchPerSecond();
                        if (isSame(1f / 3.6f)) return new UnitSpeedKilometerPerHour();
                        if (isSame(0.44704f)) return new UnitSpeedMilePerHour();
                        if (isSame(1852f / 3600f)) return new UnitSpeedKnot();
                        if (isSame(0.001f / 3600f)) return new UnitSpeedMillimeterPerHour();
                        if (isSame(1f / 86400f)) return new UnitSpeedMeterPerDay();
                        if (isSame(0.01f / 86400f)) return new UnitSpeedCentimeterPerDay();
                        if (isSame(0.001f / 86400f)) return new UnitSpeedMillimeterPerDay();
                        if (isSame(1f / 31557600f)) return new UnitSpeedMeterPerYear();
                        if (isSame(0.001f / 31557600f)) return new UnitSpeedMillimeterPerYear();
                        break;
                    }
                case FieldDataType.Pressure:
                    {
                        // Pressure factors are relative to hectopascals, the model unit, so
                        // pascals are 0.01 and bar is 1000.
                        if (isSame(0.01f)) return new UnitPressurePascal();
                        if (isSame(1)) return new UnitPressureHectoPascal();
                        if (isSame(1000)) return new UnitPressureBar();
                        if (isSame(1.333224f)) return new UnitPressureMilliHg();
                        if (isSame(33.86389f)) return new UnitPressureInchHg();
                        if (isSame(2.490889f)) return new UnitPressureInchWater();
                        break;
                    }
                case FieldDataType.SedZLJ:
                default: break;
            }

            return null;
        }

        /// <summary>
        /// Base file name for each field type. BuildFilePath adds the extension, and an unlisted
        /// type gives an empty name.
        /// </summary>
        public static string GetFileName(FieldDataType type)
        {
            switch (type)
            {
                case FieldDataType.Topography: return "bathfld";
                case FieldDataType.Roughness: return "roughfld";
                case FieldDataType.Vegetation: return "vegefld";
                case FieldDataType.Groundwater: return "gwspfld";
                case FieldDataType.Wind: return "windfld";
                case FieldDataType.Pressure: return "presfld";
                case FieldDataType.Rainfall: return "rainfld";
                case FieldDataType.Evaporation: return "evapfld";
                case FieldDataType.WindShelter: return "shelfld";
                case FieldDataType.AtmShading: return "shadfld";
                case FieldDataType.Ice: return "icefld";
                case FieldDataType.SedZLJ: return "sedzljfld";
            }
            return string.Empty;
        }
        #endregion
    }
}
