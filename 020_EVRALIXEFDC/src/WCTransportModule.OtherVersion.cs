/*
 * Holds, reads, writes and summarizes water-column initial conditions for one transported
 * constituent type. The values are kept as a class-by-cell-by-layer array sized from the model
 * grid. WaterColumnClass describes one class (name, units, IC flag), and WCTransportModule<T> owns
 * a list of such classes together with the IC array. ReadFromFiles picks an IC file from the
 * constituent type and fills IC from it through ReadFromFileIC, or falls back to a constant value
 * through SetConstantIC. WriteToFiles decides from model and restart switches whether to write,
 * then formats rows through WriteToFileIC. WCAverage and Statistics reduce the array to
 * volume-weighted summaries, and LayerName and UnitName build display labels from the class list.
 */
using static EVRALIX.EFDC.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Text.Json.Serialization;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// One constituent class in the water column, holding its display name, unit label, IC mode
    /// flag and starting value. Equality and hashing use only ID, so two instances with the same ID
    /// but different names compare equal and collide in dictionaries and sets.
    /// </summary>
    public class WaterColumnClass
    {
        public int ID;
        public string Name;
        public EVRALIX.EFDC.Parameters ParID;
        /// <summary>
        /// Initial concentration of the state variable
        /// </summary>
        public float IC_Constant;
        /// <summary>
        /// Units and UnitLabel are separate fields, so changing one does not update the other;
        /// UnitName reads Units, while the name helpers read UnitLabel.
        /// </summary>
        public Units Units = new UnitDensityMilligramPerLiter();
        public string UnitLabel = "mg/L";
        public bool IsActive = true;
        /// <summary>
        /// IC mode for this class. SetConstantIC fills only classes whose flag is 0. WriteToFiles
        /// writes toxics only when the first toxic class has flag 2 or 3. The default of 1 leaves a
        /// class out of constant filling.
        /// </summary>
        public int ICFLAG = 1;
        public float WCLimit;
        public EVRALIX.EFDC.Data.Volatilization vol = new Data.Volatilization();

        public WaterColumnClass(int id)
        {
            ID = id;
            // Default name built from the ID, so class 3 is named "Class 3" until a caller renames
            // it.
            Name = string.Format("Class {0}", id);
        }
        public string NameWithUnits()
        {
            // Example: Name "Class 3" with UnitLabel "mg/L" gives "Class 3 (mg/L)".
            return string.Format("{0} ({1})", Name, UnitLabel);
        }

        /// <summary>
        /// Returns the Name with ID but without Units
        /// </summary>
        /// <returns>string</returns>
        public string NameWithIDWithoutUnits()
        {
            // Example: ID 3 gives "[3] Class 3".
            return string.Format("[{0}] {1}", ID, Name);
        }

        /// <summary>
        /// Returns the Name with ID and Units
        /// </summary>
        /// <returns>string</returns>
        public string NameWithID()
        {
            // Example: ID 3 gives "[3] Class 3 (mg/L)".
            return string.Format("[{0}] {1} ({2})", ID, Name, UnitLabel);
        }

        public override string ToString()
        {
            return Name;
        }
        public override bool Equals(object other)
        {
            // Null and objects of other types are never equal. Any WaterColumnClass subclass is
            // compared by ID alone.
            if (other == null || !(other is WaterColumnClass))
            {
                return false;
            }
            return ID.Equals((other as WaterColumnClass).ID);
        }

        public override int GetHashCode()
        {
            // Kept consistent with Equals: equal IDs give equal hash codes.
            return ID.GetHashCode();
        }
    }


    /// <summary>
    /// Owns the IC array and class list for one constituent type. The type, chosen in the
    /// constructor, drives file names, write switches and labels in ReadFromFiles, WriteToFiles and
    /// LayerName. IC is laid out as [class][cell][layer] and sized from Grid.LC and Grid.KC, so it
    /// must be resized whenever the grid or class count changes before any cell-indexed access.
    /// </summary>
    public class WCTransportModule<T> where T : WaterColumnClass
    {
        protected Model m_model;
        [JsonIgnore]
        public Model Model
        {
            get => m_model;
            set => m_model = value;
        }

        protected int m_prec;
        /// <summary>
        /// Salinity, Temperature, or Dye
        /// </summary>
        protected ConstituentType m_type = ConstituentType.Salinity;
        /// <summary>
        /// Number of classes used as the outer dimension of IC and as the loop bound in
        /// SetConstantIC, GetIC and Statistics. ResizeClasses sets it.
        /// </summary>
        protected int m_NC = 1;
        /// <summary>
        /// Requested class count. The constructor clamps it to at least 1, so a value of 0 or below
        /// still yields one class slot.
        /// </summary>
        protected int m_clsCnt = 1;

        /// <summary>
        /// Matrix of initial conditions by layer in WC, i.e. [NC][LA][KC]
        /// </summary>
        public float[][][] IC;
        /// <summary>
        /// One entry per class, filled by Statistics with the six-value result of WCAverage for
        /// that class.
        /// </summary>
        public float[][] ICStats;

        /// <summary>
        /// List of Classes for each type, Toxic and Dyes, where each class has a unique set of properties
        /// </summary>
        public List<T> Classes;

        /// <summary>
        /// Input file names, Salinity, Temperature, Dye
        /// </summary>
        public string FileIC;
        public string FileBC;

        /// <summary>
        /// Keys are the IC file names this module knows; InitializeHeaderArray sets every value to
        /// an empty string.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();

        public WCTransportModule(Model model, ConstituentType type, int clsCnt = 1)
        {
            m_model = model;
            m_type = type;
            // Example: clsCnt 0 or -2 is stored as 1, so the IC array always has at least one
            // class slot.
            m_clsCnt = clsCnt > 0 ? clsCnt : 1;
            // ResizeArrays runs before InitializeHeaderArray and needs m_model.Grid, so the model
            // passed in must already have a grid.
            ResizeArrays();
            InitializeHeaderArray();
        }
        public virtual void UpdateCellIndices(float value = float.NaN)
        {
            // Passes the IC array by reference to the grid's UpdateCellArray with a fill value
            // that defaults to NaN. The grid method may replace the array, so IC is reassigned
            // through the ref.
            m_model.Grid.UpdateCellArray(ref IC, value);
        }
        /// <summary>
        /// Resize the WCTransport data arrays
        /// </summary>
        public virtual void ResizeArrays()
        {
            // m_NC is set from m_clsCnt before ResizeClasses and Resize3D. ResizeClasses can be
            // overridden, so whatever it leaves in m_NC sets the class dimension of the resize.
            m_NC = m_clsCnt;
            var LA = m_model.Grid.LC;
            var KC = m_model.Grid.KC;

            ResizeClasses(m_clsCnt);
           
            // The resized array is [m_NC][LC][KC]; cell and layer counts come from the current
            // grid.
            ArrayResize.Resize3D(ref IC, m_NC, LA, KC);
        }
        public virtual void InitializeHeaderArray()
        {
            // Clear comes first because Dictionary.Add throws on a duplicate key. Without it, a
            // second call would fail on "salt.inp".
            header.Clear();
            header.Add("salt.inp", "");
            header.Add("temp.inp", "");
            header.Add("dye.inp", "");
            header.Add("sfl.inp", "");
            header.Add("toxw.inp", "");
            header.Add("sedw.inp", "");
            header.Add("sndw.inp", "");
            header.Add("wqici.inp", "");
        }

        public virtual void ResizeWCLayers(int KC)
        {
            try
            {
                // Keeps the class count and cell count and changes only the layer dimension to the
                // given KC.
                ArrayResize.Resize3D(ref IC, m_NC, m_model.Grid.LC, KC);
            } catch (Exception ex)
            {
                // An exception from the resize is caught here and not passed on to the caller.
                var x = ex.Message;
            }
        }
        public virtual void ResizeClasses(int NC)
        {
            // Only records the new class count. Derived types can override this to also resize
            // their class lists.
            m_NC = NC;
        }
        /// <summary>
        /// Compute volume averaged WC value for selected layers and cells
        /// </summary>
        public float[] WCAverage(float[][] data, int lyrcnt = -1, bool[] selectedCells = null, bool[] selectedLayers = null, bool isToxPar = false)
        {
            float ret = 0f;
            float N = 0;
            int KC = m_model.Grid.KC;
            float wcICTotal = 0;
            float wcVolTotal = 0;
            float vol;
            float minValue = float.MaxValue;
            float maxValue = float.MinValue;

            if (data != null)
            {
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                    if (selectedCells != null && !selectedCells[i])
                    {
                        continue;
                    }
                    // Without isToxPar the loop starts at the cell's KL less one. With isToxPar it
                    // starts at 0, the bottom layer of that data.
                    var k1 = isToxPar ? 0 : (m_model.Grid.Cells[i].KL - 1);
                    // lyrcnt is replaced by KC the first time it is -1 and keeps that value for
                    // all later cells.
                    if (lyrcnt == -1)
                    {
                        lyrcnt = KC;
                    }
                    // toxics, sediments, shellfish RST starts with subscript 0 for the bottom WC layer
                    for (int k = k1; k <= lyrcnt; k++)
                    {
                        //make sure the depth of the cell is above Hydro shallow value
                        if(m_model.Grid.Cells[i].Depth <= Model.HOFF)
                            continue; 
                        // selectedLayers is indexed by k, the same index used into data[i], so the
                        // mask must follow the same layer numbering as the data.
                        if (selectedLayers != null && !selectedLayers[k])
                        {
                            continue;
                        }
                        // Each layer's weight is its volume from the grid, so thick or wide cells
                        // pull the average toward their value.
                        vol = m_model.Grid.CellLayerVolume(i, k);
                        if (!float.IsNaN(vol) && vol > 0 && !float.IsNaN(data[i][k]))
                        {
                            wcICTotal += vol * data[i][k];
                            wcVolTotal += vol;
                            N++;
                            if (minValue > data[i][k])
                            {
                                minValue = data[i][k];
                            }
                            if (maxValue < data[i][k])
                            {
                                maxValue = data[i][k];
                            }
                        }
                    }
                }
            }
            if (wcVolTotal > 0)
            {
                // Example: every contributing value is 7, so min and max are both 7 and 7 is
                // returned without dividing the sums.
                ret = (minValue == maxValue) ? minValue : wcICTotal / wcVolTotal;
                return new float[] { ret, minValue, maxValue, N, wcVolTotal, wcICTotal };
            }
            // With no volume, min and max are reported as 0 rather than their float.MaxValue and
            // float.MinValue starting values.
            return new float[] { ret, 0, 0, N, wcVolTotal, wcICTotal };
        }

        /// <summary>
        /// Initialial conditions statistics
        /// </summary>
        public float Statistics(float[][][] data)
        {
            // Returns the sum of the per-class averages, and stores each class's full WCAverage
            // result in ICStats. Example: class averages of 2 and 5 return 7.
            float ret = 0;
            if (data == null)
            {
                return ret;
            }
            // ICStats is rebuilt on every call. Slots for classes beyond data.Length stay null
            // because the loop stops at the shorter of m_NC and data.Length.
            ICStats = new float[m_NC][];
            for (int c = 0; c < m_NC && c < data.Length; c++)
            {
                // Uses WCAverage defaults: all cells, all layers, up to KC, starting at each
                // cell's KL less one.
                ICStats[c] = WCAverage(data[c]);
                ret += ICStats[c][0];
            }
            return ret;
        }

        /// <summary>
        /// Retrieve IC data at layer
        /// </summary>
        public float[] GetIC(int clsIdx, int layerIdx, float fixedlevel)
        {
            // Builds one value per cell for class clsIdx. Each cell's layer column IC[clsIdx][i]
            // is passed to VerticalAggregation with the cell's Depth, BELV, the layer option and
            // the fixed level. Only the first element of the returned array is kept.
            int LC = m_model.Grid.LC;
            int KC = m_model.Grid.KC;
            float[] array;

            float[] ret = new float[LC];
            for (int i = 0; i < LC; i++)
            {
                Cell c = m_model.Grid.Cells[i];
                array = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, c, layerIdx, IC[clsIdx][i], c.Depth, c.BELV, fixedlevel);
                ret[i] = array[0];
            }
            return ret;
        }

        /// <summary>
        /// Retrieve array of IC data for BestModel object processing
        /// </summary>
        public float[][] GetIC(int cellIdx)
        {
            // Returns a new [m_NC][KC] array holding every class's layer values for one cell, or
            // null when there are no classes. Writing to the result does not change IC.
            float[][] ret = null;
            if (m_NC < 1)
            {
                return ret;
            }
            int KC = m_model.Grid.KC;
            ArrayResize.Resize2D(ref ret, m_NC, KC);
            for (int c = 0; c < m_NC; c++)
            {
                for (int k = 0; k < KC; k++)
                {
                    // cellIdx must be a valid cell position, 0..LC-1, in every class of IC.
                    ret[c][k] = IC[c][cellIdx][k];
                }
            }
            return ret;
        }


        /// <summary>
        /// Set the IC to a constant value
        /// </summary>
        public void SetConstantIC(ref float[][] IC, int NK, float value)
        {
            // Fills layers 0..NK-1 of every one of the LC cells. The parameter IC is the
            // single-class slice passed in, not the module's field.
            int LA = m_model.Grid.LC;
            for (int i = 0; i < LA; i++)
            {
                for (int k = 0; k < NK; k++)
                {
                    IC[i][k] = value;
                }
            }
        }

        public void SetConstantIC(ref float[][][] IC, float value)
        {
            int LA = m_model.Grid.LC;
            int KC = m_model.Grid.KC;
            // Initialize arrays if NULL or invalid
            if (IC == null || IC.GetLength(0) != LA)
            {
                ArrayResize.Resize3D(ref IC, m_NC, LA, KC);
            }
            // set constant values into the 3D array
            for (int c = 0; c < m_NC; c++)
            {
                // Only classes flagged 0 get the constant. Classes with any other ICFLAG keep
                // their current values, so callers that want every class filled set ICFLAG to 0
                // first, as ReadFromFiles does for temperature.
                if (Classes[c].ICFLAG == 0)
                {
                    SetConstantIC(ref IC[c], KC, value);
                }
            }
        }
        /// <summary>
        /// Initialize ICs from the text files, or Contant IC values
        /// </summary>
        /// <param name="icFlag">Output flag for the type of IC to generate is from the file or constant values</param>
        public void InitilizeIC(ref int icFlag)
        {
            // Only an unallocated IC is filled, with 0 and only for classes flagged 0. An existing
            // IC is left untouched, but icFlag is always reported back as 1.
            float value = 0;
            if (IC == null)
            {
                SetConstantIC(ref IC, value);
            }
            icFlag = 1;
        }

        public void GetWCData()
        {
        }






        /// <summary>
        /// Single layer IC based on the 2D dataset
        /// </summary>
        public void ReadFromFileIC(string strPath, string fileName, ref float[][] IC, int KC, IODiagnostic diag)
        {
            // Reads a single-class IC table into IC[cell][layer] for KC layers. The first
            // non-comment line gives the format type. Type 1 rows carry L, I, J index columns
            // before the values; any other type takes values from the first token. At most LC data
            // lines are read, one cell slot per line.
            int nType = 0;
            string[] vals;
            string strLine = "";
            int I, J, K, count = 0;
            int offset, i, lcnt = 0;

            diag.Text = "Reading " + fileName;
            string fc = Path.Combine(strPath, fileName);
            int L = m_model.Grid.LC;

            try
            {
                using (var reader = new StreamReader(new FileStream(fc, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Skip comments
                    do
                    {
                        // Blank lines and lines starting with a character from Utilities.Comments
                        // are skipped. The loop also ends at end of stream, so a file holding only
                        // comments leaves its last comment line to be parsed as the header.
                        strLine = reader.ReadLine().Trim();
                        count++;
                    } while ((string.IsNullOrEmpty(strLine) || Utilities.Comments.Contains(strLine[0])) && !reader.EndOfStream);

                    if (strLine != null)
                    {
                        // Read the first line
                        vals = strLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (vals.Length >= 1)
                        {
                            // A missing or non-numeric first token leaves nType at 0, so rows are
                            // treated as value-only.
                            nType = Utilities.ParseInt(vals[0], 0, "");
                        }
                        else
                        {
                            nType = 0;
                        }
                        // Read the rest of the data
                        while (lcnt < L && !reader.EndOfStream)
                        {
                            // By default a row fills the cell at its sequential position; lcnt is
                            // advanced first, so every data line uses up one slot of the LC limit.
                            i = lcnt;
                            lcnt = lcnt + 1;
                            offset = 0;

                            strLine = reader.ReadLine();
                            count++;
                            vals = strLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (nType == 1)
                            {
                                // identify the r,c index
                                I = Utilities.ParseInt(vals[1], 0, "");
                                J = Utilities.ParseInt(vals[2], 0, "");
                                // Based on R,C index, assign values to the i index
                                Cell c = m_model.Grid.Cell(I, J);
                                if (c != null)
                                {
                                    // For type 1, the row and column from tokens 1 and 2 locate
                                    // the cell, and its 1-based ID becomes the 0-based array
                                    // index. Example: row "12 5 7 1.2 1.3" fills the cell found at
                                    // (5,7). When no cell matches, the value falls back to the
                                    // sequential slot.
                                    i = c.ID - 1;
                                }
                                offset = 3;
                            }
                            // Assign the data values after the first 1 or 3 index columns
                            for (K = 0; K < KC; K++)
                            {
                                // Rows with fewer tokens than needed fill only the layers they
                                // have; later layers keep their previous values.
                                if (K + offset < vals.Length)
                                {
                                    // float.TryParse writes 0 to the target when a token does not
                                    // parse, so a bad token replaces the stored value with 0.
                                    float.TryParse(vals[K + offset], out IC[i][K]);
                                }
                            }
                        }
                        // The warning fires only when the file ends before LC data lines were
                        // read; count gives the last line number reached.
                        if (reader.EndOfStream && lcnt < L)
                        {
                            Console.WriteLine(string.Format("Warning: Not enough data, line {0} while reading {1}!", count, fileName));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // error reading file
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Reads the selected Kth index layer from the IC file
        /// </summary>
        public void ReadFromFileIC(string strPath, string fileName, ref float[][][] IC, int NK, int idx, int NC, IODiagnostic diag)
        {
            // Reads NC class blocks, each with its own header line and up to LC rows of NK layer
            // values. Block ii goes to IC[ii + idx], so idx lets a caller load into a later class
            // range. An empty path or a missing file returns without changes.
            int nType = 0;
            string[] vals;
            string strLine = "";
            int I, J, K, count = 0;
            if (string.IsNullOrEmpty(strPath))
            {
                return;
            }
            diag.Text = "Reading " + fileName;
            string fc = Path.Combine(strPath, fileName);
            int L = m_model.Grid.LC;
            // does the newer WC IC files exist?
            if (!File.Exists(fc))
            {
                return;
            }
            try
            {
                using (var reader = new StreamReader(new FileStream(fc, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // allocate memory
                    if (IC == null)
                    {
                        // Allocation happens only when IC is null. An existing array is used as
                        // is, so it must already have at least idx + NC classes, LC cells and NK
                        // layers.
                        IC = ArrayResize.New<float>(NC, L, NK);
                    }
                    // read in multiple layered file
                    for (int ii = 0; ii < NC; ii++)
                    {
                        string line = null;
                        // Skip comments
                        try
                        {
                            do
                            {
                                if (!reader.EndOfStream)
                                {
                                    // Comment skipping is repeated before each class block. An
                                    // exception inside it is swallowed and line keeps its last
                                    // value; at end of stream line stays null and the block is
                                    // skipped.
                                    line = reader.ReadLine().Trim();
                                }
                                count++;
                            } while ((string.IsNullOrEmpty(line) || Utilities.Comments.Contains(line[0])) && !reader.EndOfStream);
                        }
                        catch
                        {

                        }

                        if (line != null)
                        {
                            // Read the first line
                            vals = Regex.Split(line.Trim(), @"[\s,]+");
                            if (vals.Length >= 1)
                            {
                                nType = Utilities.ParseInt(vals[0], 0, "");
                            }
                            else
                            {
                                nType = 0;
                            }
                            // Read the rest of the data
                            int offset, i, lcnt = 0;
                            while (lcnt < L && !reader.EndOfStream)
                            {
                                i = lcnt;
                                lcnt = lcnt + 1;

                                strLine = reader.ReadLine();
                                count++;
                                // Blank Line - (must have enough separators to ident col 1 & 2)
                                if (string.IsNullOrEmpty(strLine.Trim()))
                                {
                                    continue;
                                }
                                vals = Regex.Split(strLine.Trim(), @"[\s,]+");
                                // Lines with fewer tokens than NK are skipped. Example with NK 3
                                // and type 1: "5 4 7 10.5 11 12" gives 10.5, 11, 12, while "5 4 7"
                                // passes this check but supplies no values because the bounds
                                // check below rejects every layer.
                                if (vals.Length < NK)
                                {
                                    continue;
                                }
                                offset = 0;
                                if (nType == 1)
                                {
                                    // identify the r,c index
                                    I = Utilities.ParseInt(vals[1], 0, "");
                                    J = Utilities.ParseInt(vals[2], 0, "");
                                    // Based on R,C index, assign values to the i index
                                    Cell c = m_model.Grid.Cell(I, J);
                                    if (c != null)
                                    {
                                        i = c.ID - 1;
                                    }
                                    offset = 3;
                                }
                                // Assign the data values after the first 1 or 3 index columns
                                for (K = 0; K < NK; K++)
                                {
                                    if (K + offset < vals.Length)
                                    {
                                        // The current array value is passed as the fallback
                                        // argument to ParseFltSafe.
                                        IC[ii + idx][i][K] = Utilities.ParseFltSafe(vals[K + offset], IC[ii + idx][i][K]);
                                    }
                                }
                            }
                            if (reader.EndOfStream && lcnt < L)
                            {
                                Console.WriteLine(string.Format("Warning: Not enough data, line {0} while reading {1}!", count, fileName));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // error reading file
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Read TOXPARIC.INP IC file
        /// </summary>
        public void ReadTOXPARIC(string strPath, string fileName, ref float[][][] IC, int NSCM, int idx, int NC, IODiagnostic diag)
        {
            // Reads toxic IC blocks in the same layout as the multi-class reader, with NSCM values
            // per row. Every row is located by its row and column tokens whatever the header line
            // holds, and values start at token 3.
            int nType = 0;
            string[] vals;
            string strLine = "";
            int I, J, K, count = 0;
            if (string.IsNullOrEmpty(strPath))
            {
                return;
            }
            diag.Text = "Reading " + fileName;
            string fc = Path.Combine(strPath, fileName);
            int L = m_model.Grid.LC;
            // does the newer WC IC files exist?
            if (!File.Exists(fc))
            {
                return;
            }
            try
            {
                using (var reader = new StreamReader(new FileStream(fc, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // allocate memory
                    if (IC == null)
                    {
                        // Allocated as [NC][LC][NSCM] only when no array was passed in.
                        IC = ArrayResize.New<float>(NC, L, NSCM);
                    }
                    // read in multiple layered file
                    for (int ii = 0; ii < NC; ii++)
                    {
                        string line = null;
                        // Skip comments                    
                        try
                        {
                            do
                            {
                                if (!reader.EndOfStream)
                                {
                                    line = reader.ReadLine().Trim();
                                }
                                count++;
                            } while ((string.IsNullOrEmpty(line) || Utilities.Comments.Contains(line[0])) && !reader.EndOfStream);
                        }
                        catch
                        {

                        }

                        if (line != null)
                        {
                            // Read the first line
                            vals = Regex.Split(line.Trim(), @"[\s,]+");

                            // Read the rest of the data
                            int offset, i, lcnt = 0;
                            while (lcnt < L && !reader.EndOfStream)
                            {
                                i = lcnt;
                                lcnt = lcnt + 1;
                                // count is advanced before the read here, unlike the other
                                // readers, so the warning's line number tracks the same position
                                // one step earlier.
                                count++;
                                strLine = reader.ReadLine();
                                // Blank Line - (must have enough separators to ident col 1 & 2)
                                if (string.IsNullOrEmpty(strLine.Trim()))
                                {
                                    continue;
                                }
                                vals = Regex.Split(strLine.Trim(), @"[\s,]+");
                                // Rows shorter than NSCM tokens are skipped. A row needs 3 + NSCM
                                // tokens to supply every layer.
                                if (vals.Length < NSCM)
                                {
                                    continue;
                                }
                                offset = 0;
                                // always use Row & Col as index since the Modeler input was run thru ReadParcelIC to generate layers w/ rows and cols
                                {
                                    // identify the r,c index
                                    I = Utilities.ParseInt(vals[1], 0, "");
                                    J = Utilities.ParseInt(vals[2], 0, "");
                                    // Based on R,C index, assign values to the i index
                                    Cell c = m_model.Grid.Cell(I, J);
                                    if (c != null)
                                    {
                                        // When the row and column match no cell, the row falls
                                        // back to the sequential cell slot.
                                        i = c.ID - 1;
                                    }
                                    offset = 3;
                                }
                                // Assign the data values after the first 3 index columns
                                for (K = 0; K < NSCM; K++)
                                {
                                    if (K + offset < vals.Length)
                                    {
                                        IC[ii + idx][i][K] = Utilities.ParseFltSafe(vals[K + offset], IC[ii + idx][i][K]);
                                    }
                                }
                            }
                            // Reported when the stream ends before LC rows were consumed for the
                            // current block.
                            if (reader.EndOfStream && lcnt < L)
                            {
                                Console.WriteLine(string.Format("Warning: Not enough data, line {0} while reading {1}!", count, fileName));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // error reading file
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }




        /// <summary>
        /// Write WC initial conditions
        /// </summary>
        public void WriteToFileIC(string strPath, float[][][] IC, int n0, int n1, string fileName, string format, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Writes classes n0..n1-1 of IC to one file. Each class gets a comment header whose
            // layout depends on fileFormat and fileName, a line holding the format type 1, and
            // then one row per cell: L index, column, row and KC values in the given format.
            if (IC == null)
            {
                return;
            }

            int nidx = 1;
            int KC = m_model.Grid.KC;

            // Only the path uses the lower-cased name; the header and label checks below compare
            // fileName as passed, so "SALT.INP" would get the chemical-style header.
            string fileIC = Path.Combine(strPath, fileName.ToLower());
            try
            {
                // StreamWriter with a path creates the file or overwrites an existing one, so each
                // call replaces the whole file.
                using (var writer = new StreamWriter(fileIC))
                {
                    for (int ii = n0; ii < n1; ii++)
                    {
                        if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                        {
                            if (fileName == "salt.inp" || fileName == "temp.inp" || fileName == "dye.inp")
                            {
                                writer.WriteLine("C  {0} - IC DATA FILE - Version: {1}", fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                                // The class line appears only when the upper bound is above 1. A
                                // single-class write over 0..1 gets no class line.
                                if (n1 > 1)
                                {
                                    writer.WriteLine("C  Class: {0}", ii + 1);
                                }
                                writer.WriteLine("C  Project: " + m_model.ProjectTitle);
                                writer.WriteLine("C  ***  ISTYP 0 - ParamVal(L,1:KC)");
                                writer.WriteLine("C  ***        1 - L, I, J, ParamVal(L,1:KC)");
                            }
                            else
                            {
                                // Water Quality Chemical IC
                                writer.WriteLine("C  {0} - IC DATA FILE - Version: {1}", fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                                if (n1 > 1)
                                {
                                    writer.WriteLine("C  Class: {0}", ii + 1);
                                }
                                writer.WriteLine("C  Project: " + m_model.ProjectTitle);
                                writer.WriteLine("C ");
                                writer.WriteLine("C  ***  ISTYP 0 - ParamVal(L,1:KC)");
                                writer.WriteLine("C  ***        1 - L, I, J, ParamVal(L,1:KC)");
                                writer.WriteLine("C ");
                                writer.WriteLine("C ");
                                // sndw.inp gets one extra comment line when the model is not the
                                // GVC variant.
                                if (fileName == "sndw.inp" && !m_model.IsEFDC_GVC)
                                {
                                    writer.WriteLine("C ");
                                }
                            }
                        }
                        else
                        {
                            // toxw.inp and wqici.inp match none of the names below, so their
                            // ISALTYP lines carry an empty label.
                            string sLabel = "";
                            // Define the name label to use for all the Constituent IC types
                            if (fileName == "salt.inp")
                            {
                                sLabel = "SAL(L,1:KC)";
                            }
                            else if (fileName == "temp.inp")
                            {
                                sLabel = "TEM(L,1:KC)";
                            }
                            else if (fileName == "dye.inp")
                            {
                                sLabel = "DYE(L,1:KC,NC)";
                            }
                            else if (fileName == "sfl.inp")
                            {
                                sLabel = "SFL(L,1:KC)";
                            }
                            else if (fileName == "sedw.inp")
                            {
                                sLabel = "SED(L,1:KC,NC)";
                            }
                            else if (fileName == "sndw.inp")
                            {
                                sLabel = "SND(L,1:KC,NC)";
                            }

                            // Scalar constituents write the first 5 lines of comment blocks
                            if (fileName == "salt.inp" || fileName == "temp.inp" || fileName == "sfl.inp")
                            {
                                writer.WriteLine("C **  {0} - IC data file for the water column - Version: {1}", fileName, EFDC_Data.Version);
                                writer.WriteLine("C ** Project: " + m_model.ProjectTitle);
                                writer.WriteLine("C **");
                                writer.WriteLine("C **  ISALTYP 0 - {0}", sLabel);
                                writer.WriteLine("C **          1 - L, I, J, {0}", sLabel);
                                writer.WriteLine("C **");
                                writer.WriteLine("C ** ISALTYP");
                            }
                            else
                            {
                                // Array constituents don't repeat the first 3 lines of comment blocks
                                if (ii == n0)
                                {
                                    writer.WriteLine("C **  {0} - IC data file for the water column - Version: {1}", fileName, EFDC_Data.Version);
                                    writer.WriteLine("C ** Project: " + m_model.ProjectTitle);
                                    writer.WriteLine("C **");
                                    writer.WriteLine("C **  ISALTYP 0 - {0}", sLabel);
                                    writer.WriteLine("C **          1 - L, I, J, {0}", sLabel);
                                    writer.WriteLine("C **");
                                }
                                // Array constituents write the Class group name after the comment block
                                writer.WriteLine("C *****************************************************************************");
                                writer.WriteLine("C ** ISALTYP     Class: {0}", ii + 1);
                            }

                        }

                        // Type of format to use for the data rows
                        writer.WriteLine("{0,12}", nidx);
                        // water column
                        int k1 = 1;
                        for (int i = 0; i < m_model.Grid.LC; i++)
                        {
                            k1++;
                            if (nidx == 1)
                            {
                                writer.Write(" {0,8:D} {1,5:D} {2,5:D} ",
                                    k1,
                                    m_model.Grid.Cells[i].Col,
                                    m_model.Grid.Cells[i].Row);
                            }
                            // plot in the IC row for a single class/substance
                            for (int k = 0; k < KC; k++)
                            {
                                // Expecting null values if data is missing based on the interpolation by inverse weighting method
                                float va = (ii < IC.Length && i < IC[ii].Length && k < IC[ii][i].Length) ? IC[ii][i][k] : float.NaN;
                                writer.Write(format,
                                    float.IsNaN(va) ? 0 : (fileName == "temp.inp") ? Math.Max(va, 0) : va);
                            }
                            writer.WriteLine();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // error writing file
                CommonLib.ShowReadWriteFileError(fileName, ex, false);
            }
        }


        /// <summary>
        /// Read Salt, temperature, dye, sfl input ic files
        /// </summary>
        public virtual void ReadFromFiles(Model model, string strPath, IODiagnostic diag)
        {
            // Chooses the IC file, default constant and whether to read from m_type, then either
            // loads the file or fills constants. Types with no case here keep an empty file name.
            string funame = "";
            float T0 = 0;
            bool bDo = true;
            DataSeriesType dstype = DataSeriesType.Salinity;
            List<TransportDataSeries> tds = null;
            switch (m_type)
            {
                case ConstituentType.Salinity:
                    tds = model.SSER;
                    dstype = DataSeriesType.Salinity;
                    funame = "salt.inp";
                    break;
                case ConstituentType.Temperature:
                    tds = model.TSER;
                    if (model.ISTOPT[2] == 0 & model.TEMO > 0)
                    {
                        // With temperature off in ISTOPT[2] and a positive TEMO, the file is not
                        // read, and the temperature constant is applied below.
                        bDo = false;
                    }
                    // Set default temperature based on IC for the cells
                    T0 = (float)Math.Abs(model.TEMO);
                    dstype = DataSeriesType.Temp;
                    funame = "temp.inp";
                    break;
                case ConstituentType.Dye:
                    if (m_model.ISTOPT[3] == 0)
                    {
                        bDo = false;
                    }
                    dstype = DataSeriesType.Dye;
                    funame = "dye.inp";
                    break;
                case ConstituentType.SFL:
                    dstype = DataSeriesType.SFL;
                    funame = "sfl.inp";
                    break;
            }


            // allocate memory and initialize values to NaN
            ArrayResize.Resize3D(ref IC, m_NC, model.Grid.LC, model.Grid.KC);

            if (string.IsNullOrEmpty(strPath))
            {
                return;
            }

            // With an empty file name, Path.Combine returns the directory itself and File.Exists
            // is false for a directory, so such types take the constant branch with T0 0.
            string fc = Path.Combine(strPath, funame);
            if (File.Exists(fc) & bDo == true)
            {
                // Reads m_NC class blocks of KC layers each into IC, starting at class 0.
                ReadFromFileIC(strPath, funame, ref IC, model.Grid.KC, 0, m_NC, diag);
                if (funame == "temp.inp")
                {
                    // Only temperature ICs are passed to the QA check after reading.
                    QAModule.CheckTempIC(IC);
                }
            }
            else
            {
                // assume it's using a constant value
                if (dstype == DataSeriesType.Temp)
                {
                    // Set a series of Static Boundary values
                    foreach (var b in Classes)
                    {
                        WaterColumnClass c = (b as WaterColumnClass);
                        // Setting every temperature class to flag 0 makes the following
                        // SetConstantIC fill all of them with T0. For other types, only classes
                        // already flagged 0 receive the value 0.
                        c.ICFLAG = 0;
                    }
                }
                SetConstantIC(ref IC, T0);
            }

        }



        /// <summary>
        /// Write the initial conditions to each file
        /// </summary>
        public virtual void WriteToFiles(Model model, string strPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Picks the file name, decimal precision and class range from m_type, decides from
            // model switches whether the file is needed, and writes through WriteToFileIC. Types
            // with no case here leave bDo false and write nothing.
            string funame = "";

            int prec = 5;
            int s0 = 0;
            int s1 = 1;
            bool bDo = false;
            DataSeriesType dstype = DataSeriesType.Salinity;

            switch (m_type)
            {
                case ConstituentType.Salinity:
                    dstype = DataSeriesType.Salinity;
                    funame = "salt.inp";
                    prec = 5;
                    // && binds tighter than ||, so the file is written when salinity is on,
                    // ISTOPT[1] is at least 1, and either there is no restart, the restart has
                    // ISCI[1] of 0, or ISTOPT[1] is above 1. Example: ISRESTI 1, ISCI[1] 1 and
                    // ISTOPT[1] 1 skip the write.
                    bDo = (model.IsSalinityOn && (model.Restart.ISRESTI == 0 || (model.Restart.ISRESTI >= 1 && model.Restart.ISCI[1] == 0 || model.ISTOPT[1] > 1))) && !(model.ISTOPT[1] < 1);
                    break;
                case ConstituentType.Temperature:
                    dstype = DataSeriesType.Temp;
                    funame = "temp.inp";
                    prec = 3;
                    // Temperature also writes when TEMO is negative, even with ISTOPT[2] below 1.
                    // ISTOPT[2] must exceed 9, not 1, to force a write under restart.
                    bDo = (model.IsTemperatureOn && (model.Restart.ISRESTI == 0 || (model.Restart.ISRESTI >= 1 && model.Restart.ISCI[2] == 0 || model.ISTOPT[2] > 9))) && (!(model.ISTOPT[2] < 1) || model.TEMO < 0);
                    break;
                case ConstituentType.Dye:
                    dstype = DataSeriesType.Dye;
                    funame = "dye.inp";
                    // Dye writes NDYE class blocks instead of the single block used for salinity
                    // and temperature.
                    s1 = m_model.NDYE;
                    bDo = (model.IsDyeOn && (model.Restart.ISRESTI == 0 || (model.Restart.ISRESTI >= 1 && model.Restart.ISCI[3] == 0 || model.ISTOPT[3] > 1)));
                    prec = 4;
                    break;
                case ConstituentType.SFL:
                    dstype = DataSeriesType.SFL;
                    funame = "sfl.inp";
                    prec = 5;
                    bDo = (model.IsShellfishOn && model.Restart.ISRESTI == 0 && !(model.ISTOPT[4] < 1));
                    break;
                case ConstituentType.Toxic:
                    dstype = DataSeriesType.Toxics;
                    funame = "toxw.inp";
                    s1 = m_model.NTOX;
                    prec = 5;
                    // Toxics are written only when the first toxic class has ICFLAG 2 or 3, and
                    // also under restart when ISCI[5] is nonzero or ISLTMT is positive.
                    bDo = model.IsToxicsOn && (model.Restart.ISRESTI < 1 || model.Restart.ISCI[5] != 0 || model.HydroModule.ISLTMT > 0) &&
                        (model.ToxicModule.Classes[0].ICFLAG == 2 || model.ToxicModule.Classes[0].ICFLAG == 3);
                    break;
            }
            if (bDo)
            {
                diag.Text = "Writing " + funame;
                // Example: prec 5 gives " {0,10:F5}", a width-10 right-aligned value with five
                // decimals. Toxics get " {0,10}" with default float formatting.
                string nmt = " {0," + string.Format("{0}", prec + 5);
                if (m_type != ConstituentType.Toxic)
                {
                    nmt += string.Format(":F{0}", prec);
                }
                nmt += "}";
                WriteToFileIC(strPath, IC, s0, s1, funame, nmt, fileFormat);
            }
        }

        public void SetICFlag(int flag)
        {
            // Applies the same flag to every class. Flag 0 makes the next SetConstantIC fill every
            // class.
            foreach (var c in Classes)
            {
                WaterColumnClass w = c as WaterColumnClass;
                w.ICFLAG = flag;
            }
        }

        /// <summary>
        /// WC Transport Model - Only certain constituents have layer selections
        /// </summary>
        public string LayerName(int clsOpt, int lyrOpt, object level)
        {
            // clsOpt 0 asks for a total label; other values are 1-based class numbers, so clsOpt
            // must not exceed the class count for types that read Classes.
            string name = VerticalAggregation.LayerName(lyrOpt, m_model.Grid.KC, level);
            if (!string.IsNullOrEmpty(name))
            {
                // A leading space is added only when the layer text is not empty, so labels never
                // end in a stray space.
                name = " " + name;
            }
            switch (m_type)
            {
                case ConstituentType.Salinity:
                    return "Salinity" + name;
                case ConstituentType.Temperature:
                    return "Temperature" + name;
                case ConstituentType.SFL:
                    return "Shellfish Larvae" + name;
                case ConstituentType.Dye:
                    if (m_model.NDYE < 1)
                    {
                        // With no dyes configured, the first class's name is used whatever clsOpt
                        // is.
                        return Classes[0].Name + name;
                    }
                    return ((clsOpt == 0 ? "Total Dyes" : "D" + clsOpt + " - " + Classes[clsOpt - 1].Name)) + name;
                case ConstituentType.Toxic:
                    // Example: clsOpt 2 with a default-named second class gives "T2 - Class 2"
                    // followed by the layer text.
                    return ((clsOpt == 0 ? "Total Contaminants" : "T" + clsOpt + " - " + Classes[clsOpt - 1].Name)) + name;
                case ConstituentType.Cohesive:
                    return ((clsOpt == 0 ? "Total Cohesives" : "Coh" + clsOpt)) + name;
                case ConstituentType.NonCohesive:
                    return ((clsOpt == 0 ? "Total Non-Cohesives" : "NoCoh" + clsOpt)) + name;
                case ConstituentType.Sediment:
                    return ((clsOpt == 0 ? "Total Suspended Sediments" : Classes[clsOpt - 1].Name)) + name;
                case ConstituentType.WQ:
                    return ((clsOpt == 0 ? "Total" : Classes[clsOpt - 1].Name)) + name;
                default:
                    // Other types use the enum description, e.g. "Total " plus the description for
                    // clsOpt 0, or the description, "#", the number and the class name otherwise.
                    return ((clsOpt == 0 ? "Total " + Utilities.GetDescription(m_type) : Utilities.GetDescription(m_type) + " #" + clsOpt + " - " + Classes[clsOpt - 1].Name)) + name;
            }
        }

        public string UnitName(int clsOpt)
        {
            // clsOpt 0, the total, uses the first class's units, so totals assume every class
            // shares those units.
            return Classes[clsOpt > 0 ? clsOpt - 1 : 0].Units.AsPrefix();
        }


    }


}
