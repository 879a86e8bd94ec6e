using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;

using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Atmospheric inputs for one model. Per-cell arrays are indexed by cell ID - 1 and sized to
    /// the grid's LC.
    /// </summary>
    public class AtmosphericModule
    {
        #region Fields

        private Model m_model;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the original comment header per file name. Write_ShadeMap reads
        /// header["pshade.inp"], so the initializer must create that key.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();

        /// <summary>
        /// Atmospheric module data 
        /// Initialization of atmospheric components
        /// </summary>
        public List<AtmosphericDataSeries> ASER;       // atmospheric data series
        public EFDC_Weight AtmMap = null;             // weighting for multiple members
        public float[] PShade = null;
        public float[] TBedThk = null;
        public float[] REVC = null;
        public float[] RCHC = null;
        public float[] BACKE = null;
        /// <summary>
        /// Has 2 rows in the standard layout and KBH rows in the GVC layout. In the standard layout
        /// only row 0 is filled by SetTEMB and by reading.
        /// </summary>
        public float[][] TBed = null;       // Vertical profiles of Bed  temperature (2, or KBH*)
        public float TEMTHKO = -1;
        public int IEvap = 0;
        public int IASWRAD = 0;
        public float MinFracSR;
        public float TEMBO = 0.0f;
        public float REVC0 = 1.0f;
        public float RCHC0 = 1.0f;
        public float HTBED1 = 0f;
        public float HTBED2;
        public float SWRATNF = 0.35f;         // BACKE - ratio of solar shortwave radiation that penetrates into the bed - fine sediment
        public float SWRATNS = 0.23f;         //         ratio of solar shortwave radiation that penetrates into the bed - sand
        public float FSWRATF = 0.58f;         // FSWRAT - fraction of shortwave solar radiation at water surface in wavelengths < 700 nm     
        public float KeTSS = 0.052f;          // KE_TSS - light extinction coefficient for TSS in W.M.m-2
        public bool HeatFactors = false;        // Use file 'svhtfact.inp' with REVC, RCHC, BACKE for evaporation,back radiation and solar radiation 

        /// <summary>
        /// Miscellaneous data in Atmospheric Module
        /// </summary>
        public float[] MiscData = new float[13];
        public float PBLZ = 600;
        public float TEMPZ = 2;
        public int NITS = 10;
        public float Keb = 0.044f;              // black body coefficient

        public bool IsComputeSolRad;     // If compute solar rad
        public bool IsUseShade;          // If use shade map
        public bool IsDataRead = false;       // check if any required data input is missing

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public AtmosphericModule(Model model)
        {
            m_model = model;
            ASER = new List<AtmosphericDataSeries>();
            this.InitializeHeaderArray();
        }

        public virtual void UpdateCellIndices()
        {
            // New cells are filled with default values: 1 for shade and thickness, REVC0, RCHC0
            // and SWRATNF for the heat factors.
            m_model.Grid.UpdateCellArray<float>(ref PShade, 1);         // the cell shade map
            m_model.Grid.UpdateCellArray<float>(ref TBedThk, 1);        // bed temp thickeness default 1 meter

            // Every row is resized, both the 2-row standard layout and the KBH-row GVC profiles.
            if (TBed != null)
            {
                for (int n = 0; n < TBed.Length; n++) 
                    m_model.Grid.UpdateCellArray<float>(ref TBed[n], 0);
            }
            m_model.Grid.UpdateCellArray<float>(ref REVC, REVC0);
            m_model.Grid.UpdateCellArray<float>(ref RCHC, RCHC0);
            m_model.Grid.UpdateCellArray<float>(ref BACKE, SWRATNF);

            if (AtmMap != null) AtmMap.UpdateCellIndices();
        }

        public void InitializeHeaderArray()
        {
            header.Clear();
            header.Add("pshade.inp", "");
        }

        /// <summary>
        /// Initializes arrays for proper voiding of data if not otherwise set.
        /// </summary>
        public void InitArrays()
        {
            // -999 marks "not read" so that AssignArrays can tell missing cells apart from real
            // zeros. It must run before the file read, and AssignArrays must run after it.
            REVC = new float[m_model.Grid.LC];
            RCHC = new float[m_model.Grid.LC];
            BACKE = new float[m_model.Grid.LC];

            for (int n = 0; n < m_model.Grid.LC; n++)
            {
                REVC[n] = -999f;
                RCHC[n] = -999f;
                BACKE[n] = -999f;
            }
        }

        public void AssignArrays()
        {
            if (m_model.AtmModule == null) return;
            AtmosphericModule a = m_model.AtmModule;
            for (int n = 0; n < m_model.Grid.LC; n++)
            {
                // The defaults come from m_model.AtmModule rather than this instance.
                if (REVC[n] == -999f) REVC[n] = a.REVC0;
                if (RCHC[n] == -999f) RCHC[n] = a.RCHC0;
                if (BACKE[n] == -999f) BACKE[n] = a.SWRATNF;
            }
        }


        public void ResizeArray()
        {
            // Every cell, not only the new ones, is reset to full exposure (1.0).
            ArrayResize.Resize1D(ref PShade, m_model.Grid.LC);
            // Assign default value for updated  cells
            for (int c = 0; c < m_model.Grid.LC; c++)
                PShade[c] = 1.0f;
        }

        /// <summary>
        /// Get the interpolated data for the model in the specified indexes 
        /// from the zero based component parId based at time value
        /// The data are extrapolated when values for time are beyond the valid time range of the model
        /// </summary>
        public float[] GetComponents(Parameters parId, double timeValue, int[] cellIdx=null)
        {
            if (m_model == null || ASER.Count == 0) return null;

            // With no index list, every cell 0..LC-1 is computed. Otherwise the result follows the
            // order of cellIdx, and each entry is a zero-based cell position into the weight
            // arrays.
            int Ncells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] comps = new float[Ncells];
            AtmosphericDataSeries dataSet;
            // A single series needs no weighting map, so every cell gets the same value.
            if (ASER.Count == 1)           // just one time-series for all cells
            {
                dataSet = ASER[0];
                float val = dataSet.GetComponents(parId, timeValue);
                for (int j = 0; j < Ncells; j++)
                    comps[j] = val;
                return comps;
            }

            // Compute the weighted value of component for all cells
            // array for sum of weighting values
            float[] weightSums = new float[Ncells];
            Array.Clear(weightSums, 0, Ncells);

            for (int i = 0; i < ASER.Count; i++)
            {
                dataSet = ASER[i];
                float val = dataSet.GetComponents(parId, timeValue);
                // Series numbers in the map are 1-based, so series i uses map member i + 1.
                float[] weights = AtmMap.Weights(timeValue, i + 1);
                for (int j = 0; j < Ncells; j++)
                {
                    int idx = cellIdx == null ? j : cellIdx[j];
                    comps[j] += val * weights[idx];
                    weightSums[j] += weights[idx];
                }
            }
            for (int j = 0; j < Ncells; j++)
                comps[j] /= (weightSums[j]);
            return comps;
        }


        /// <summary>
        /// Read atmospheric data series and the atmospheric weighting map
        /// </summary>
        public bool ReadFromFiles(Model model, string strPath, IODiagnostic diag)
        {
            // AtmMap is always rebuilt after the series are read, because the map is tied to the
            // current series list.
            AtmosphericData.ReadFromFile(ref model, ASER, strPath, diag, model.NASER);
            if (ASER == null)
                return false;
            AtmMap = new EFDC_Weight(model.Grid, model.Timing, model.NASER, ASER);
            if (model.NASER > 1)
            {
                // IsDataRead becomes true only when the map file is read for more than one series.
                // With one series it keeps its previous value.
                IsDataRead = AtmMap.ReadFromFile(model, model.NASER, Path.Combine(strPath, @"atmmap.inp"), diag);
            }
            AtmMap.ReadFromEFDC_EE(strPath, model, ASER, "ASER_");

            // Version 80 maps are derived from the series rather than read cell by cell, and only
            // after the map file has been read successfully.
            if (IsDataRead && AtmMap.Version == 80) AtmMap.ComputeMap(model, ASER);
            return IsDataRead;
        }

        public void WriteToFiles(Model model, string strPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (model.WriteOption == 0)
                AtmosphericData.WriteToFile(model, ASER, Path.Combine(strPath, @"aser.inp"), diag, fileFormat);
            // The map file is written only when several series need weighting, matching the read
            // side.
            if (AtmMap != null && model.NASER > 1)
                AtmMap.WriteToFiles(model, ASER, 1, strPath, @"atmmap.inp", diag, fileFormat);
        }

        /// <summary>
        /// Set bed temperature and bed temperature thickness of all cells to default values
        /// </summary>
        /// <param name="vtbed">Single value for bed temperature</param>
        public void SetTEMB(float vtbed)
        {
            float vtbedthk;
            // With atmospheric series, the thickness is |TEMTHKO|. Without them it is 10.
            if (m_model.NASER > 0 && ASER.Count > 0)
                vtbedthk = Math.Abs(TEMTHKO);
            else vtbedthk = 10;     //if empty ASER use default value

            if (m_model.IsEFDC_GVC)
            {
                TBed = new float[m_model.KBH][];
                for (int i = 0; i < m_model.KBH; i++)
                    TBed[i] = new float[m_model.Grid.Cells.Count];
                TBedThk = new float[m_model.Grid.Cells.Count];
                foreach (Cell c in m_model.Grid.Cells)
                    for (int i = 0; i < m_model.KBH; i++)
                    {
                        // In GVC, each of the KBH layers gets the same starting temperature.
                        // Thickness is one value per cell.
                        TBed[i][c.ID - 1] = vtbed;
                        TBedThk[c.ID - 1] = vtbedthk;
                    }
            }
            else
            {
                TBed = new float[2][];
                for (int i = 0; i < 2; i++)
                    TBed[i] = new float[m_model.Grid.Cells.Count];
                TBedThk = new float[m_model.Grid.Cells.Count];
                foreach (Cell c in m_model.Grid.Cells)
                {
                    TBed[0][c.ID - 1] = vtbed;
                    TBedThk[c.ID - 1] = vtbedthk;
                }
            }
        }

        /// <summary>
        /// Read temb.inp file
        /// </summary>
        public void Read_TEMB(string fileName, IODiagnostic diag)
        {
            string[] vs;
            string strLine = "";
            int np, col, row;
            int ISBEDCON = 0;
            Cell cell = null;
            if (m_model == null) return;

            string shortName = Path.GetFileName(fileName);

            // Defaults are set before the file check, so a missing or partial file still leaves
            // every cell filled. The source of the default is |TEMBO| when series exist and |TEMO|
            // when they do not.
            if (m_model.NASER > 0) SetTEMB(Math.Abs(TEMBO));
            else SetTEMB(Math.Abs((float)m_model.TEMO));

            if (!File.Exists(fileName))            // File doesn't exist
            {
                Console.WriteLine("Warning: File <" + shortName + "> does not exist!");
                // A missing file is flagged through ISBEDTEMI = 1, and the defaults remain.
                m_model.ISBEDTEMI = 1;
                return;
            }

            try             // Read data
            {
                StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                using (sr)
                {
                    while (!sr.EndOfStream)
                    {
                        try         // skip wrong line
                        {
                            // The last line read is kept even if it is a comment, when the stream
                            // ends on it.
                            do		// Skip comment lines
                            {
                                strLine = sr.ReadLine().Trim();
                            } while (!sr.EndOfStream && (String.IsNullOrEmpty(strLine) || Utilities.Comments.Contains(strLine[0])));

                            // Parse data from first data line
                            vs = strLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            np = vs.Length;

                            if (m_model.IsEFDC_GVC)
                            {
                                if (np > 0) ISBEDCON = Utilities.ParseInt(vs[0], ISBEDCON);
                                for (int n = 0; n < m_model.Grid.LC; n++)
                                {
                                    np = InputUtilities.ReadDataLine(sr, out vs, out strLine);
                                    if (np <= 0) continue;
                                    // Unparseable values keep the current cell value, because each
                                    // default is passed back to ParseFltSafe.
                                    if (ISBEDCON == 0)
                                    {
                                        cell = m_model.Grid.Cell(n + 1);
                                        if (cell == null) continue;
                                        for (int i = 0; i < m_model.KBH; i++)
                                            TBed[i][cell.ID - 1] = Utilities.ParseFltSafe(vs[i], TBed[i][cell.ID - 1]);
                                    }
                                    else
                                    {
                                        cell = m_model.Grid.Cell(Utilities.ParseInt(vs[0], 0), Utilities.ParseInt(vs[1], 0));
                                        if (cell == null) continue;
                                        for (int i = 0; i < m_model.KBH; i++)
                                            TBed[i][cell.ID - 1] = Utilities.ParseFltSafe(vs[i + 2], TBed[i][cell.ID - 1]);
                                    }
                                }                                
                            }
                            else
                            {
                                // Reads until the end of the stream. A row needs I, J and a
                                // temperature, while thickness is optional. Rows whose cell is not
                                // found are skipped.
                                while (true)
                                {
                                    if (np > 2)
                                    {
                                        col = Utilities.ParseInt(vs[0], 0);
                                        row = Utilities.ParseInt(vs[1], 0);
                                        cell = m_model.Grid.Cell(col, row);
                                        if (cell != null)
                                        {
                                            TBed[0][cell.ID - 1] = Utilities.ParseFltSafe(vs[2], TBed[0][cell.ID - 1]);
                                            if (np > 3)
                                                TBedThk[cell.ID - 1] = Utilities.ParseFltSafe(vs[3], TBedThk[cell.ID - 1]);
                                        }
                                    }
                                    if (sr.EndOfStream) break;
                                    np = InputUtilities.ReadDataLine(sr, out vs, out strLine);
                                }
                            }
                        }
                        catch (Exception ex)
                        { Console.WriteLine("Error when reading file <" + shortName + ">. " + ex.Message); }
                    }
                }
            }
            catch (Exception ex)
            { CommonLib.ShowReadWriteFileError(fileName, ex, true); }
        }

        /// <summary>
        /// Writes the bed temperature data, located in the source file `temb.inp`, into a destination file specified by the `fileName` parameter.
        /// This method checks if the grid is ready before proceeding. It iterates through all cells in the grid, writing the bed temperature
        /// and bed temperature thickness values for each cell, if they are not NaN, into the file.
        /// </summary>
        /// <param name="fileName">The path and name of the file where the bed temperature data will be written.</param>
        /// <param name="diag">IODiagnostic type. Not used</param>
        /// <param name="fileFormat">The input format for the EFDC model (defaults to standard EFDC format).</param>
        public void Write_TEMPBED(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            float temp = 0f, thk = 0f;
            // Nothing is written, not even a header, until the grid is ready.
            if (!m_model.Grid.IsReady) return;
            try
            {          // write temp.inp files
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    if (m_model.IsEFDC_GVC)
                    {
                        sw.WriteLine("C  {0} - BED TEMPERATURE DATA - Version: {1}", "tempb.inp", EFDC_Data.Version);
                        sw.WriteLine("C  Project: " + m_model.ProjectTitle);
                        sw.WriteLine("C");
                        sw.WriteLine("C      I    J   TEMB(1) ... TEMB(KBH) ");
                        sw.WriteLine("    1");
                        for (int k = 0; k < m_model.Grid.LC; k++)
                        {
                            // Cells are looked up by 1-based L, and inactive cells are left out of
                            // the output.
                            Cell c = m_model.Grid.Cell(k + 1);
                            if (c == null || !c.IsActive) continue;
                            sw.Write("    {0,4:D} {1,4:D}", c.Col, c.Row);
                            for (int i = 0; i < m_model.KBH; i++)
                                sw.Write(" {0,7:F2}", TBed[i][k]);
                            sw.WriteLine();
                        }
                    }
                    else
                    {
                        sw.WriteLine("C  {0} - BED TEMPERATURE DATA - Version: {1}", "temb.inp", EFDC_Data.Version);
                        sw.WriteLine("C  Project: " + m_model.ProjectTitle);
                        sw.WriteLine("C");
                        sw.WriteLine("C      I    J    TEMB TBEDTHK");
                        for (int k = 0; k < m_model.Grid.LC; k++)
                        {
                            Cell c = m_model.Grid.Cell(k + 1);
                            if (c == null || !c.IsActive) continue;

                            // NaN and missing arrays are written as 0 so that the file stays
                            // numeric.
                            thk = TBedThk != null && !float.IsNaN(TBedThk[k]) ? TBedThk[k] : 0;
                            temp = (TBed != null && TBed.Length > 0) && (TBed[0] != null && !float.IsNaN(TBed[0][k])) ? TBed[0][k] : 0;

                            sw.WriteLine("    {0,4:D} {1,4:D} {2,7:F2} {3,7:F2}", c.Col, c.Row, temp, thk);
                        }
                    }
                }
            }
            catch (Exception ex)
            { CommonLib.ShowReadWriteFileError(fileName, ex, false); }
        }

        /// <summary>
        /// Read solar shading map 
        /// </summary>
        /// <param name="fileName">File name of the solar shading map file</param>
        public void Read_ShadeMap(string fileName, IODiagnostic diag)
        {
            string[] vs;
            string strLine = "";
            int col, row;
            float val;
            Cell cell;
            if (m_model == null) return;

            List<string> headerLines = new List<string>();
            string strPath = Path.Combine(m_model.WorkPath, fileName);
            // A missing shade file leaves PShade unchanged. PShade must already be sized, or every
            // row will fail inside the per-line catch.
            if (!File.Exists(strPath)) return;
            try             // Read data
            {
                StreamReader sr = new StreamReader(new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                using (sr)
                {
                    // Parse data from first data line
                    do  // Skip comment lines
                    {
                        var line = sr.ReadLine();
                        strLine = line.Trim();
                        // Raw lines are kept untrimmed, so the header can be rewritten unchanged.
                        headerLines.Add(line);
                    } while (!sr.EndOfStream && (String.IsNullOrEmpty(strLine) || Utilities.Comments.Contains(strLine[0])));

                    vs = strLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    while (true)
                    {
                        try         // skip wrong line
                        {
                            if (vs.Length >= 3)
                            {
                                col = Utilities.ParseInt(vs[0], 0);         // I
                                row = Utilities.ParseInt(vs[1], 0);         // J
                                // float.Parse throws on bad input. That skips only the current
                                // row, and the message is printed.
                                val = float.Parse(vs[2]);                   // PSHADE(I,J)
                                cell = m_model.Grid.Cell(col, row);         // Get cell at I, J
                                if (cell != null) PShade[cell.ID - 1] = val;
                            }
                        }
                        catch (Exception ex)
                        { Console.WriteLine("Error when reading the file <" + fileName + ">. " + ex.Message); }
                        if (sr.EndOfStream) break;
                        strLine = sr.ReadLine();
                        vs = strLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    }
                }
            }
            catch (Exception ex)
            { CommonLib.ShowReadWriteFileError(fileName, ex, true); }

            if (headerLines.Count == 0) return;
            // The last collected line is the first data row, not a header, so it is dropped.
            headerLines.RemoveAt(headerLines.Count - 1);
            header[fileName] = string.Join(Environment.NewLine, headerLines.ToArray());
        }

        /// <summary>
        /// Read heat factor file (svhtfact.inp)
        /// </summary>
        /// <param name="fileName">File name of the spatially varying heat factors file</param>
        public void Read_SVHTFACT(string fileName, IODiagnostic diag)
        {
            string[] vs;
            int col, row, L;
            Cell cell;
            string strLine = "";
            if (m_model == null) return;

            List<string> headerLines = new List<string>();
            // The lower-cased file name is used for the path, but the original name is used in
            // messages.
            string strPath = Path.Combine(m_model.WorkPath, fileName.ToLower());
            if (!File.Exists(strPath)) return;

            // Arrays are replaced and filled with defaults, so cells missing from the file keep
            // default values.
            REVC = new float[m_model.Grid.LC];
            RCHC = new float[m_model.Grid.LC];
            BACKE = new float[m_model.Grid.LC];
            for (int n = 0; n < m_model.Grid.LC; n++)
            {
                REVC[n] = REVC0;
                RCHC[n] = RCHC0;
                BACKE[n] = SWRATNF;
            }
            try             // Read data
            {
                StreamReader sr = new StreamReader(new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                using (sr)
                {
                    do  // Skip Comment lines
                    {
                        var line = sr.ReadLine();
                        strLine = line.Trim();
                        headerLines.Add(line);
                    } while (!sr.EndOfStream && (String.IsNullOrEmpty(strLine) || Utilities.Comments.Contains(strLine[0])));

                    vs = strLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    while (true)
                    {
                        try         // skip wrong line
                        {
                            if (vs.Length == 6)
                            {
                                L = Utilities.ParseInt(vs[0], 0);           // L
                                col = Utilities.ParseInt(vs[1], 0);         // I
                                row = Utilities.ParseInt(vs[2], 0);         // J
                                cell = m_model.Grid.Cell(col, row);
                                if (cell != null)
                                {
                                    // A failed TryParse writes 0 into that cell.
                                    float.TryParse(vs[3], out REVC[cell.ID - 1]);
                                    float.TryParse(vs[4], out RCHC[cell.ID - 1]);
                                    float.TryParse(vs[5], out BACKE[cell.ID - 1]);
                                }
                            }
                        }
                        catch (Exception ex)
                        { Console.WriteLine("Error when reading the file <" + fileName + ">. " + ex.Message); }
                        if (sr.EndOfStream) break;
                        strLine = sr.ReadLine();
                        vs = strLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    }
                }
            }
            catch (Exception ex)
            { CommonLib.ShowReadWriteFileError(fileName, ex, true); }
        }

        /// <summary>
        /// Write solar shading map 
        /// </summary>
        /// <param name="fileName">File name of the solar shading map file</param>
        /// <param name="diag">IODiagnostic type. Not used</param>
        /// <param name="fileFormat">The input format for the EFDC model (defaults to standard EFDC format).</param>
        public void Write_ShadeMap(Model model, string destinationFolder, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!m_model.Grid.IsReady || PShade == null) return;
            var file = Path.Combine(destinationFolder, fileName.ToLower());
            try
            {
                using (StreamWriter sw = new StreamWriter(file))
                {
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        // A stored header longer than the check length is reused as it is.
                        // Otherwise a standard header is written.
                        if (header[fileName].Length > Constants.HeaderLengthCheck)
                            sw.WriteLine(header[fileName]);
                        else
                        {
                            sw.WriteLine($"C {"pshade.inp"} - SOLAR SHADING MAP - Version: {EFDC_Data.Version}");
                            sw.WriteLine("C Project: " + m_model.ProjectTitle);
                            sw.WriteLine("C");
                            sw.WriteLine("C    I     J     PSHADE");
                        }

                        foreach (Cell c in m_model.Grid.Cells)
                        {
                            // Need the index '-1' because the cell id is 1 based
                            var loc = c.ID - 1;
                            // Cells beyond the PShade length are skipped, so a grid that has grown
                            // since PShade was sized still writes without throwing.
                            if (loc >= PShade.Length) continue;
                            sw.WriteLine(" {0,9:D} {1,4:D} {2,7:F2}", c.Col, c.Row, PShade[loc]);
                        }
                    }
                    else // EEMS 10
                    {
                        sw.WriteLine($"C {"pshade.inp"} - SOLAR SHADING MAP - Version: {EFDC_Data.Version}");
                        sw.WriteLine("C Project: " + m_model.ProjectTitle);
                        sw.WriteLine("C");
                        sw.WriteLine("C    I     J     PSHADE");
                        foreach (Cell c in m_model.Grid.Cells)
                        {
                            var loc = c.ID - 1;
                            if (loc >= PShade.Length) continue;
                            sw.WriteLine(" {0,5:D} {1,5:D} {2,10:F3}", c.Col, c.Row, PShade[loc]);
                        }
                    }
                }
            }
            catch (Exception ex)
            { CommonLib.ShowReadWriteFileError(fileName, ex, true); }
        }

        /// <summary>
        /// Write heat factor file (svhtfact.inp)
        /// </summary>
        /// <param name="fileName">File name of the spatially varying heat factors file</param>
        /// <param name="diag">IODiagnostic type. Not used</param>
        public void Write_SVHTFACT(Model model, string destinationFolder, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // All three factor arrays must exist. Only the array pointers are checked; a cell ID
            // beyond an array's length will still throw.
            if (m_model.AtmModule.REVC == null || m_model.AtmModule.RCHC == null || m_model.AtmModule.BACKE == null) return;

            var file = Path.Combine(destinationFolder, fileName);

            try         // write SVHTFACT files
            {
                using (StreamWriter sw = new StreamWriter(file.ToLower()))
                {
                    sw.WriteLine("C {0} - SPATIALLY VARYING HEAT FACTORS - Version: {1}", "svhtfact.inp", EFDC_Data.Version);
                    sw.WriteLine("C Project: " + m_model.ProjectTitle);
                    sw.WriteLine("*   L    I    J    REVC    RCHC   BACKKE");
                    foreach (Cell c in m_model.Grid.Cells)
                    {
                        int id = c.ID - 1;
                        sw.WriteLine(" {0,4:D} {1,5:D} {2,3:D} {3,8:F3} {4,7:F3} {5,5:F3}", 
                            c.ID, c.Col, c.Row, m_model.AtmModule.REVC[id], m_model.AtmModule.RCHC[id], m_model.AtmModule.BACKE[id]);
                    }
                }
            }
            catch (Exception ex)
            { CommonLib.ShowReadWriteFileError(fileName, ex, true); }
        }
    }
}
