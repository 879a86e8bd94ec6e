/*
 * Holds per-cell wave fields (height, direction, period, length, dissipation and the radiation
 * stresses Sxx, Sxy, Syy) as jagged arrays indexed [time block][cell ID − 1], loads them from
 * several wave input formats and writes them back out. ReadInputWaves picks readers from the
 * control-data wave option and input kind. Block readers set nBlocks and resize every block array
 * to match, while ReadSwanGroup and ReadSwanTable fill the nBlocks already set by ReadWaveTimes.
 * ReadSwanTable can also find cells from the XCEL/YCEL points loaded by ReadSwanLocation. Static
 * helpers solve the linear dispersion relation for wavelength, and RadiationStresses turns height,
 * direction, depth and length into stresses for SWAN inputs.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using Newtonsoft.Json;

using EVRALIX.Data.InputDataModels.Hydrodynamics;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;

using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC
{
    public class WaveModule : IResizableWithKind
    {
        #region Variables
        /// <summary>
        /// The owning model, set only by the constructor; readers, writers and Enabled reach the
        /// grid, control data, timing and progress reporting through it.
        /// </summary>
        private Model m_model = null;

        public bool bWaveNewF = true;       // Is it new FORMAT (new theory)?
        public string NWVDAT = "";            // Should wind data be used in the WAVE.INP file?
        /// <summary>
        /// Count of time blocks, which is the number of rows the block arrays are expected to hold;
        /// readers reset it and resize the arrays to it, and UpdateCellIndices and WriteWaves
        /// iterate over it.
        /// </summary>
        public int nBlocks = 1;           // Number of the time-blocks
        /// <summary>
        /// Water density used to scale wave energy in RadiationStresses and to divide SWAN
        /// dissipation values as they are read.
        /// </summary>
        public int RHO = 1025;          // kg/m3 density of salt water
        /// <summary>
        /// Used by ReadWaves as the period of every cell, and to derive each wavelength, when a
        /// WVPRD marker appears in the header; no method here assigns it, and GetDataFrom does not
        /// copy it.
        /// </summary>
        public float WVPRD = 0.0f;          // Constant wave period when IWVOPT = 1 or 2
        /// <summary>
        /// Read from the first or second field of wavebl.inp by ReadWaveBL; in the layout without
        /// an NWVDAT marker a parsed 0 is replaced by 1.
        /// </summary>
        public float CVTWHA = 0.0f;
        public int iInterOpt = -1;

        /// <summary>
        /// One time per block, parsed from the first field of each wavetime.inp data line or spaced
        /// evenly over the run by ReadInputWaves; TimeIndex searches it.
        /// </summary>
        public double[] Times = null; // time-block for Waves

        /// <summary>
        /// Per-cell flag, indexed by cell ID − 1, marking cells that carry wave data; readers set
        /// it for each cell they fill, ReadWaveCells clears it before marking the listed cells, and
        /// WriteWaveCells and WriteSwanLOC output only flagged cells.
        /// </summary>
        public bool[] WaveCells = null;

        #region JSON Encapsulated

        /// <summary>
        /// Used to calculate and operate iterative 1 way coupling
        /// </summary>
        public int WaveCell = 0;

        /// <summary>
        /// Row n holds block n; ResizeArrayBlock gives all eight block arrays the same
        /// rows-by-cells shape.
        /// </summary>
        public float[][] Height = null; // [HC][Cell]
        public float[][] Direction = null; // [HC][Cell]
        public float[][] Period = null; // [HC][Cell]
        public float[][] Length = null; // [HC][Cell]
        public float[][] Dissipation = null; // [HC][Cell]

        /// <summary>
        /// Written by ReadSwanGroup and ReadSwanTable through RadiationStresses for cells with
        /// positive height; the other readers do not set them.
        /// </summary>
        public float[][] Sxx = null;
        public float[][] Sxy = null;
        public float[][] Syy = null;

        /// <summary>
        /// For swanModel 2
        /// </summary>
        public SwanModel SwanModel;

        /// <summary>
        /// for swanModel 3
        /// </summary>
        public int nSWNLOC = 0;

        /// <summary>
        /// SWAN output point coordinates from swan_loc.inp; ReadSwanTable maps each point to the
        /// cell containing it, and Grid_InterpolateWV takes its bounding box from them.
        /// </summary>
        public double[] XCEL = null; // [nSWNLOC]
        public double[] YCEL = null; // [nSWNLOC]

        /// <summary>
        /// Points wihin Polygon
        /// </summary>
        public bool isInter = false;
        /// <summary>
        /// Persisted through the [Wave] section of the ini file by WriteIniFile and ReadIniFile.
        /// </summary>
        public string PolyFile = "";
        #endregion

        #endregion

        #region Properties
        /// <summary>
        /// Singleton and global reference to the Model
        /// </summary>
        public Model Model { get { return m_model; } }


        /// <summary>
        /// Not serialized because it reads and writes the control-data wave option rather than
        /// state of its own.
        /// </summary>
        [JsonIgnore]
        public bool Enabled
        {
            // Any positive option counts as enabled.
            get => m_model.HydroModule.ControlData.Waves.Option > 0;//Option 0 => No Waves
            set
            {
                Waves waves = m_model.HydroModule.ControlData.Waves;
                // Turning on keeps a valid option from 1 to 4 and otherwise falls back to 1;
                // turning off always stores 0. For example, Option 3 set true stays 3, while
                // Option 7 set true becomes 1.
                if (waves.Option < 1 || waves.Option > 4) waves.Option = value ? 1 : 0;
                else waves.Option = value ? waves.Option : 0;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// default constructor
        /// </summary>
        public WaveModule(Model model)
        {
            // Assigned first because every later member reaches the grid and control data through
            // it.
            m_model = model;
            SwanModel = new SwanModel(m_model);
            // nBlocks still holds its initial 1 here, so a new module starts with one block of LC
            // cells, every cell flagged, and empty SWAN point arrays because nSWNLOC is 0.
            ResizeArray(m_model.Grid.LC);
        }
        #endregion

        #region Grid
        /// <summary>
        /// Passes each per-cell array to Grid.UpdateCellArray, with false for the flags and 0 for
        /// numeric rows; only rows 0 to nBlocks − 1 are touched, so the arrays must already have at
        /// least nBlocks rows.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            m_model.Grid.UpdateCellArray(ref WaveCells, false);
            for (int n = 0; n < nBlocks; n++)
            {
                m_model.Grid.UpdateCellArray(ref Height[n], 0);
                m_model.Grid.UpdateCellArray(ref Direction[n], 0);
                m_model.Grid.UpdateCellArray(ref Period[n], 0);
                m_model.Grid.UpdateCellArray(ref Length[n], 0);
                m_model.Grid.UpdateCellArray(ref Dissipation[n], 0);

                m_model.Grid.UpdateCellArray(ref Sxx[n], 0);
                m_model.Grid.UpdateCellArray(ref Sxy[n], 0);
                m_model.Grid.UpdateCellArray(ref Syy[n], 0);
            }
        }
        #endregion

        #region Resizing
        /// <summary>
        /// Interface method to resize the wave arrays based upon the resizekind commands and parameters
        /// </summary>
        /// <param name="kind">ResizeKind enumeration defining the data element to be resized.</param>
        /// <param name="parameters"> A variable parameter list of the integer *count* associated with the current resize.
        /// </param>
        public void Resize(ResizeKind kind, params int[] parameters)
        {
            // Cell resizes everything to parameters[0] cells with the current nBlocks; CellNBlock
            // takes parameters[0] cells and parameters[1] blocks; any other kind leaves the arrays
            // unchanged.
            switch (kind)
            {
                case ResizeKind.Cell:
                    ResizeArray(parameters[0]);
                    break;

                case ResizeKind.CellNBlock:
                    ResizeArrayBlock(parameters[0], parameters[1]);
                    break;
            }

        }

        public void ResizeArray(int lc)
        {
            //WaveCells
            WaveCells = new bool[lc];
            // The earlier flags are discarded and every cell is marked as a wave cell.
            WaveCells = Enumerable.Repeat<bool>(true, lc).ToArray();
            // Passes the nBlocks field, so the block count is kept while the cell count changes.
            ResizeArrayBlock(lc, nBlocks);
            // SWAN point arrays follow nSWNLOC, not the cell count.
            ArrayResize.Resize1D(ref XCEL, nSWNLOC);
            ArrayResize.Resize1D(ref YCEL, nSWNLOC);
        }

        /// <summary>
        /// The nBlocks parameter shadows the field, so this only reshapes the arrays; callers that
        /// change the block count must also assign the field, as ReadWaveTimes does.
        /// </summary>
        public void ResizeArrayBlock(int lc, int nBlocks)
        {
            ArrayResize.Resize2D(ref Height, nBlocks, lc);
            ArrayResize.Resize2D(ref Direction, nBlocks, lc);
            ArrayResize.Resize2D(ref Period, nBlocks, lc);
            ArrayResize.Resize2D(ref Length, nBlocks, lc);
            ArrayResize.Resize2D(ref Dissipation, nBlocks, lc);

            ArrayResize.Resize2D(ref Sxx, nBlocks, lc);
            ArrayResize.Resize2D(ref Sxy, nBlocks, lc);
            ArrayResize.Resize2D(ref Syy, nBlocks, lc);
        }
        #endregion

        #region Misc
        /// <summary>
        /// Returns block 0 values for one zero-based cell index in the order height, Sxx, Syy, Sxy,
        /// dissipation, direction, with Syy placed before Sxy.
        /// </summary>
        public float[] GetWaveIC(int cellIdx)
        {
            float[] dat = new float[6];
            dat[0] = Height[0][cellIdx];
            dat[1] = Sxx[0][cellIdx];
            dat[2] = Syy[0][cellIdx];
            dat[3] = Sxy[0][cellIdx];
            dat[4] = Dissipation[0][cellIdx];
            dat[5] = Direction[0][cellIdx];
            return dat;
        }

        public int TimeIndex(double time)
        {
            // Delegates the lookup of a time within Times to Results.FindTime, using the run
            // manager's time tolerance.
            return m_model.Results.FindTime(Times, time, m_model.Manager.TimeArray.Tolerance);
        }
        #endregion

        #region Wave Misc Shared Methods
        /// <summary>
        /// Gravity accel Gs=GSI*ABS(sin(LatSet*DEG2RAD))/9.80665
        /// </summary>
        public static float GSI = 9.8071f; //m/s2  
        /// <summary>
        /// Iterative Approximate of Wavelength
        /// </summary>
        /// <param name="h"></param>
        /// <param name="T"></param>
        /// <returns></returns>
        public static double WaveLength(double h, double T)
        {
            // Starts from the deep-water length L0 = g·T²/(2π); for T = 8 s that is about 99.9 m.
            double L0 = (WaveModule.GSI / (2 * Math.PI)) * (T * T);//Wave Length m
            // KH is 2π·h, so KH divided by the current guess is kh for that guess.
            double KH = 2 * Math.PI * h;
            double L1, LTanh;
            double LOLD = L0;
            for (int i = 0; i < 10; i++)
            {
                // Each step averages the old guess with twice L0·tanh(kh), a damped fixed-point
                // iteration for L = L0·tanh(2πh/L). For h = 5 m and T = 8 s the guesses run 99.9,
                // 53.6, 53.0, 53.1 and settle near 53.07 m.
                LTanh = L0 * Math.Tanh(KH / LOLD);
                L1 = 2.0 * LTanh + LOLD;
                L1 /= 3.0;
                // Stops once successive guesses differ by under 1 mm; after 10 steps the latest
                // guess is returned whether or not it has settled.
                if (Math.Abs(LOLD - L1) < 0.001) { return L1; }
                LOLD = L1;
            }
            return LOLD;
        }

        /// <summary>
        /// Function to evaluate linear dispersion relationship
        ///       ***  LSS = GS * TP**2/(2.*PI)   ***
        /// </summary>
        public static double DISRELATION(double RLS, double TP, double HD)
        {
            // Phase speed L/T minus the linear-theory speed sqrt(g·L/(2π)·tanh(2πh/L)); it is zero
            // at the wavelength that satisfies dispersion, negative for shorter lengths and
            // positive for longer ones. A depth of 0 makes tanh 0, so the result is just L/T.
            return RLS / TP - Math.Sqrt(WaveModule.GSI * RLS / (2d * Math.PI) * Math.Tanh(2d * Math.PI * HD / RLS));
        }

        /// <summary>
        /// Uses a bisection algorithm to find the wavelength (m) for a given [deep water] period (s) and depth (m).
        /// </summary>
        public static float WaveLength(double x1, double x2, double xacc, double tp, double hd)
        {
            // Evaluates the dispersion function at both ends of the bracket from x1 to x2.
            double fh = WaveModule.DISRELATION(x2, tp, hd);
            double fl = WaveModule.DISRELATION(x1, tp, hd);

            float rtsafe = 0f;
            double dx;
            if (fl * fh >= 0.0) { rtsafe = (float)x2; }
            // The walk starts from x1 when its value is negative and otherwise from x2, with dx
            // spanning to the opposite end, so rtsafe sits on the side where the function is not
            // positive.
            if (fl < 0.0)
            {
                rtsafe = (float)x1;
                dx = x2 - x1;
            }
            else
            {
                rtsafe = (float)x2;
                dx = x1 - x2;
            }

            double f;
            int maxit = 40;
            for (int j = 0; j < maxit; j++)
            {
                // Each pass halves the step and moves rtsafe to the midpoint when the function
                // there is not positive, keeping the root between rtsafe and rtsafe + dx. With a
                // 2000 m bracket the step drops below a 0.001 m tolerance after 21 halvings, well
                // inside the 40 allowed.
                dx = dx * 0.5;
                double xmid = rtsafe + dx;
                f = WaveModule.DISRELATION(xmid, tp, hd);
                if (f <= 0.0) { rtsafe = (float)xmid; }
                if (Math.Abs(dx) < xacc || f == 0.0)
                {
                    // Returns the last point with a non-positive value, so the result lies at or
                    // just below the root, within xacc.
                    return rtsafe;
                }
            }
            return rtsafe;
        }
        #endregion

        #region Read/Write
        /// <summary>
        /// Reads the wave boundary layer settings
        /// </summary>
        /// <param name="fileName">full path to iostat file, wavebl.inp</param>
        public void ReadWaveBL(string fileName)
        {
            // Nothing is read without a model because the settings are stored into its control
            // data.
            if (m_model == null) { return; }

            if (!File.Exists(fileName)) { LimitedLogger.Log("Warning: The file <" + fileName + "> does not exist!"); return; }

            string[] Datain;
            string iTemp;
            string bufR = "";      // long bc
            int DataLCD;            // Number of Data Elements on the Current Line

            try
            {
                // FileShare.ReadWrite lets the file be read while another process holds it open
                // for writing.
                using (StreamReader fi = new StreamReader(new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    IODiagnostic.Instance.SetText("Reading " + Path.GetFileName(fileName));

                    for (; !fi.EndOfStream;)
                    {
                        try
                        {

                         // Skips blank lines and lines whose first character after trimming is a
                         // comment marker.
                         do bufR = fi.ReadLine().Trim(); while (string.IsNullOrEmpty(bufR) || (Parse.Comments.Contains(bufR[0])));

                        Datain = bufR.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        DataLCD = Datain.Length;
                        // Reset on every pass, so this reader leaves nBlocks at 0 for the wave
                        // files read after it.
                        nBlocks = 0;                               // number of wave time series 

                        // Only lines with at least six fields are parsed; shorter lines leave the
                        // settings unchanged.
                        if (DataLCD >= 6) // old file format for bl_wave.inp 
                        {
                            // IndexOf > 0 means the marker appears after the first character, such
                            // as a trailing label; then field 0 is NWVDAT and field 1 is CVTWHA,
                            // otherwise field 0 is CVTWHA.
                            if (bufR.IndexOf("NWVDAT") > 0)
                            {
                                NWVDAT = Datain[0];
                                CVTWHA = Parse.ParseFltSafe(Datain[1], CVTWHA);
                            }
                            else
                            {
                                CVTWHA = Parse.ParseFltSafe(Datain[0], CVTWHA);
                                if (CVTWHA == 0) { CVTWHA = 1; }
                            }

                            // Fields 4 and 5 supply the ramp-up time and diagnostics level, with
                            // the current values passed as defaults.
                            m_model.HydroModule.ControlData.Waves.Parameters.TimeRampup = Parse.ParseInt(Datain[4], m_model.HydroModule.ControlData.Waves.Parameters.TimeRampup);
                            m_model.HydroModule.ControlData.Waves.Parameters.Diagnostics = Parse.ParseInt(Datain[5], m_model.HydroModule.ControlData.Waves.Parameters.Diagnostics);
                        }

                        // Consumes one more data line through InputUtilities.ReadDataLine after
                        // each parsed line, and its fields are not used.
                        DataLCD = InputUtilities.ReadDataLine(fi, out Datain, out iTemp);
                        }catch (Exception ex)
                        {
                            // A failing line is logged and reading goes on; errors opening the
                            // file reach the outer catch instead.
                            LimitedLogger.Log("Error when reading the file <" + fileName + ">. " + ex.Message);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            return;
        }


        public void ReadWaveTimes(string fileName)
        {
            if (m_model == null) { return; }

            if (!File.Exists(fileName)) { LimitedLogger.Log("Warning: The file <" + fileName + "> does not exist!"); return; }

            string[] Datain;
            string bufR = "";

            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    int nTimes = 0;

                    // Times is rebuilt from scratch; the progress bar is reset with the old block
                    // count because the new one is not known yet.
                    Times = new double[1];
                    bufR = "";
                    IODiagnostic.Instance.Reset(nBlocks);

                    //              read waveTime file to determine, nBlocks
                    while (!fi.EndOfStream)
                    {
                        // The line is not trimmed, so only a comment marker in the very first
                        // column marks a comment.
                        bufR = fi.ReadLine();           // line starting with "C ", read and skip
                        if (!string.IsNullOrEmpty(bufR))
                            if (!Parse.Comments.Contains(bufR[0]))
                            {
                                Datain = bufR.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                // Lines holding only separators split to zero fields and are
                                // skipped without being counted.
                                if (Datain.Length == 0)
                                {
                                    continue;
                                }
                                nTimes++;
                                Array.Resize(ref Times, nTimes);
                                // A time that fails to parse stays 0 but still counts as a block.
                                double.TryParse(Datain[0], out Times[nTimes - 1]);
                                IODiagnostic.Instance.MoveForward(nTimes);
                            }
                        
                    }

                    // Arrays are reshaped only when the count changed, keeping nBlocks equal to
                    // the row count; five time lines after a one-block setup give nBlocks = 5 and
                    // arrays of 5 × LC.
                    if (nTimes != nBlocks)
                    {
                        nBlocks = nTimes;
                        Resize( ResizeKind.CellNBlock, m_model.Grid.LC, nBlocks);
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            return;
        }

        public void ReadWaveXXX(string fileName)
        {
            string[] Datain;
            string iTemp = "", bufR = "";
            if (m_model == null) { return; }

            if (!File.Exists(fileName)) { LimitedLogger.Log("Warning: The file <" + fileName + "> does not exist!"); return; }

            try
            {

                int dataLINS, i, j, m, n;
                Cell cel;
                double xend;     // m

                using (StreamReader fi = new StreamReader(new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    IODiagnostic.Instance.SetText("Reading " + Path.GetFileName(fileName));

                    // Each call starts again at block 0, so when ReadInputWaves reads several
                    // WVnnn.INP files in turn each one fills blocks from row 0.
                    nBlocks = 0;                               // number of wave time series 
                    // Preallocates 500 rows so blocks can be added without resizing on every
                    // block.
                    Resize(ResizeKind.CellNBlock, m_model.Grid.LC, nBlocks + 500);

                    i = 0;

                    // Upper end of the bisection bracket for wavelengths: twenty times the largest
                    // cell dimension.
                    xend = m_model.Grid.GetMaxDXDY() * 20.0;

                    while (!fi.EndOfStream)
                    {
                        try
                        {

                            do bufR = fi.ReadLine().Trim(); while (string.IsNullOrEmpty(bufR) || Parse.Comments.Contains(bufR[0]));

                            // Splits on any run of whitespace or commas; the line was trimmed, so
                            // no empty leading field appears.
                            Datain = Regex.Split(bufR.Trim(), @"[\s,]+");

                            dataLINS = Datain.Length;
                            // Three-field lines give height, direction and period for cells taken
                            // in sequence; the counter i is used as a single cell number and is
                            // never reset, so it keeps counting across blocks.
                            if (dataLINS == 3)
                            {
                                i++;

                                cel = m_model.Grid.Cell(i);
                                if (cel != null)
                                {
                                    n = cel.ID - 1;
                                    WaveCells[n] = true;
                                    Height[nBlocks][n] = Parse.ParseFltSafe(Datain[0], Height[nBlocks][n]);
                                    Direction[nBlocks][n] = Parse.ParseFltSafe(Datain[1], Direction[nBlocks][n]);
                                    Period[nBlocks][n] = Parse.ParseFltSafe(Datain[2], Period[nBlocks][n]);
                                }
                            }
                            else
                            {
                                j = Parse.ParseInt(Datain[0]);
                                m = Parse.ParseInt(Datain[1]);

                                cel = m_model.Grid.Cell(j, m);
                                if (cel != null)
                                {
                                    n = cel.ID - 1;
                                    WaveCells[n] = true;
                                    Height[nBlocks][n] = Parse.ParseFltSafe(Datain[2], Height[nBlocks][n]);
                                    Direction[nBlocks][n] = Parse.ParseFltSafe(Datain[3], Direction[nBlocks][n]);
                                    Period[nBlocks][n] = Parse.ParseFltSafe(Datain[4], Period[nBlocks][n]);
                                    Length[nBlocks][n] = Parse.ParseFltSafe(Datain[5], Length[nBlocks][n]);
                                    // In the old format a zero length on a cell with height above
                                    // 0.0001 m is derived from the period and cell depth by
                                    // bisection between 0.1 m and xend.
                                    if (!bWaveNewF && (Length[nBlocks][n] == 0.0f) && (Height[nBlocks][n] > 0.0001))
                                    {
                                        Length[nBlocks][n] = ((float)WaveLength(0.1, xend, 0.001, (double)Period[nBlocks][n], (double)cel.Depth));
                                    }
                                    Dissipation[nBlocks][n] = Parse.ParseFltSafe(Datain[6], Dissipation[nBlocks][n]);
                                }

                                // A block ends after the line for the last row, J = JC;
                                // three-field lines never end a block.
                                if (m == m_model.Grid.JC)
                                {
                                    nBlocks++;
                                    // Each time the count reaches a multiple of 500 another 500
                                    // rows are added, so at 500 blocks the arrays grow to 1000
                                    // rows.
                                    if (nBlocks % 500 == 0) { Resize(ResizeKind.CellNBlock, m_model.Grid.LC, nBlocks + 500); }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // A bad line is logged and skipped; fields parsed before the error
                            // keep their new values.
                            LimitedLogger.Log("Error when reading the file <" + fileName + ">. " + ex.Message);
                        }
                    }

                    // Sets the row count to the number of completed blocks.
                    Resize(ResizeKind.CellNBlock, m_model.Grid.LC, nBlocks);
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            return;
        }

        /// <summary>
        /// Function to read wave input
        /// </summary>
        /// <param name="fileName">full path to wave.inp file</param>
        public void ReadWaves(string fileName)
        {
            string[] Datain;
            string bufR = "";
            int dataLINS, i, j, m;
            bool isVersionField = false, isWVPRD = false;
            Cell cel = null;
            float qq = 0f;

            if (m_model == null) { return; }

            if (!File.Exists(fileName)) { LimitedLogger.Log("Warning: The file <" + fileName + "> does not exist!"); return; }

            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Reads lines up to the first data line, uppercased; VERSION or WVPRD found
                    // after the first character of any line read here selects the new field layout
                    // or the constant-period mode.
                    do
                    {
                        // read line to determine type of file
                        bufR = fi.ReadLine().Trim().ToUpper();

                        if (bufR.IndexOf("VERSION") > 0)
                        {
                            isVersionField = true;
                        }
                        if (bufR.IndexOf("WVPRD") > 0) { isWVPRD = true; }
                    }
                    while (!fi.EndOfStream && (string.IsNullOrEmpty(bufR) || Parse.Comments.Contains(bufR[0])));

                    // The first data line is parsed here and used as the first cell line of block
                    // 0.
                    Datain = Regex.Split(bufR, @"[\s,]+");
                    dataLINS = Datain.Length;

                    // calculating max dxdy for kind of input
                    double xend = m_model.Grid.GetMaxDXDY() * 20.0;
                    string sTemp;
                    IODiagnostic.Instance.SetText("Reading " + Path.GetFileName(fileName));
                    nBlocks = 0;
                    // Starts at block 0 with 100 rows preallocated.
                    Resize(ResizeKind.CellNBlock, m_model.Grid.LC, nBlocks + 100);
                    while (!fi.EndOfStream)
                    {
                        try
                        {
                        for (m = 0; m < m_model.Grid.LC; m++)
                        {
                            // A line with fewer than seven fields is not replaced inside this
                            // loop, so the remaining passes do nothing and that line ends the
                            // block.
                            if (dataLINS >= 7)
                            {
                                i = Parse.ParseInt(Datain[0]);
                                j = Parse.ParseInt(Datain[1]);

                                cel = m_model.Grid.Cell(i, j);
                                if (cel != null)
                                {
                                    int idx = cel.ID - 1;

                                    WaveCells[idx] = true;
                                    if (isVersionField)
                                    {
                                        // New layout: height, direction, period, length and
                                        // dissipation in fields 2 to 6, with an eighth field, when
                                        // present, replacing the dissipation.
                                        Height[nBlocks][idx] = Parse.ParseFltSafe(Datain[2], Height[nBlocks][idx]);
                                        Direction[nBlocks][idx] = Parse.ParseFltSafe(Datain[3], Direction[nBlocks][idx]);
                                        Period[nBlocks][idx] = Parse.ParseFltSafe(Datain[4], Period[nBlocks][idx]);
                                        Length[nBlocks][idx] = Parse.ParseFltSafe(Datain[5], Length[nBlocks][idx]);
                                        Dissipation[nBlocks][idx] = Parse.ParseFltSafe(Datain[6], Dissipation[nBlocks][idx]);
                                        if (dataLINS > 7)
                                        {
                                            Dissipation[nBlocks][idx] = Parse.ParseFltSafe(Datain[7], Dissipation[nBlocks][idx]);
                                        }
                                    }
                                    else // Old format for Height, Depth or Compound Force for compatibility
                                    {
                                        // Old layout: field 2 becomes a height through H =
                                        // 2·sqrt(2·q/g); q = 1.226 gives 2·q/g ≈ 0.25, a square
                                        // root of 0.5 and H = 1.0 m. A value that does not parse
                                        // gives 0 and H = 0.
                                        qq = Parse.ParseFltSafe(Datain[2], 0f);
                                        {
                                            Height[nBlocks][idx] = (float)(2.0f * (float)Math.Sqrt(2.0f * qq / GSI));
                                        }
                                        // With a WVPRD header every cell gets the constant period
                                        // WVPRD and a wavelength solved from it and the cell
                                        // depth; otherwise the period comes from field 6 and the
                                        // length from field 7 when present.
                                        if (isWVPRD)
                                        {
                                            Period[nBlocks][idx] = WVPRD;
                                            Length[nBlocks][idx] = ((float)WaveLength(0.1, xend, 0.001, WVPRD, cel.Depth));
                                        }
                                        else
                                        {
                                            Period[nBlocks][idx] = Parse.ParseFltSafe(Datain[6], Period[nBlocks][idx]);
                                            if (dataLINS > 7) { Length[nBlocks][idx] = Parse.ParseFltSafe(Datain[7], Length[nBlocks][idx]); }
                                        }

                                    }
                                }

                                // Advances to the next cell line only after a line with seven or
                                // more fields.
                                dataLINS = InputUtilities.ReadDataLine(fi, out Datain, out sTemp);
                            }
                        }
                        // A block is counted once the cell loop ends, and rows grow by 100 at each
                        // multiple of 100 blocks.
                        nBlocks++;
                        if (nBlocks % 100 == 0) { Resize(ResizeKind.CellNBlock, m_model.Grid.LC, nBlocks + 100); }

                        // Once a block's lines are read, Datain already holds the following line;
                        // this read replaces it, so one line between blocks is read and dropped.
                        dataLINS = InputUtilities.ReadDataLine(fi, out Datain, out sTemp);
                        }
                        catch (Exception ex)
                        {
                            LimitedLogger.Log("Error when reading the file <" + fileName + ">. " + ex.Message);
                        }
                    }

                    // Sets the row count to the number of blocks counted.
                    Resize(ResizeKind.CellNBlock, m_model.Grid.LC, nBlocks);
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            return;
        }


        /// <summary>
        /// ******  Calculating Radiation Stresses in x and y Direction  ******
        /// </summary>
        private void RadiationStresses(float depth, float height, double angle, float length, out float Sxx, out float Sxy, out float Syy)
        {
            // KL is 2kh with k = 2π/L; the energy uses 9.81 rather than GSI.
            double KL = 4 * Math.PI * depth / length;
            float EE = (float)(9.81 * RHO * height * height / 8.0);
            // AA is the group-to-phase speed ratio n = (1 + 2kh/sinh 2kh)/2, running from 0.5 in
            // deep water to 1 in shallow water. A zero depth makes KL/sinh(KL) 0/0, so all three
            // stresses become NaN.
            float AA = (float)(1.0 + KL / Math.Sinh(KL)) / 2.0f;

            // With θ in radians: Sxx = E(n cos²θ + n − ½), Sxy = E·n·sin2θ/2, Syy = E(n sin²θ + n
            // − ½). For H = 1 m and ρ = 1025, E ≈ 1257; with θ = 0, deep water gives Sxx ≈ 628 and
            // Syy = 0, and shallow water gives Sxx ≈ 1885 and Syy ≈ 628.
            Sxx = (float)(EE * (AA * Math.Pow(Math.Cos(angle), 2) + AA - 0.5));
            Sxy = (float)(EE * (AA * Math.Sin(2 * angle) / 2));
            Syy = (float)(EE * (AA * Math.Pow(Math.Sin(angle), 2) + AA - 0.5));
        }


        /// <summary>
        /// To read a group of SWAN points
        /// </summary>
        /// <param name="fileName">full path to "swan_grp.inp" file</param>
        public void ReadSwanGroup(string fileName)
        {
            long k = 0;

            string filePathName = Path.GetFileName(fileName);
            if (!File.Exists(fileName)) { LimitedLogger.Log("Warning: The file <" + fileName + "> does not exist!"); return; }

            // The SWAN window bounds M1 to M2 and N1 to N2 are shifted by one before use as grid
            // column and row indices; any shifted bound below zero ends the read.
            int m1 = SwanModel.M1 + 1;
            int n1 = SwanModel.N1 + 1;
            int m2 = SwanModel.M2 + 1;
            int n2 = SwanModel.N2 + 1;
            if (m1 < 0 || n1 < 0 || m2 < 0 || n2 < 0) { return; }

            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    k = 0;
                    // The file size from FileInventory is used only for the final progress step.
                    FileInventory files = new FileInventory(Path.GetFullPath(fileName));
                    files.Add(filePathName);
                    long fileSize = files.GetSize(filePathName); // get the file total size
                    IODiagnostic.Instance.SetText("Reading " + filePathName);

                    LimitedLogger.Log("Reading " + filePathName);

                    string buf = "";
                    string[] Datain;
                    int i, j;
                    Cell cel = null;
                    float tempSrf = 0;
                    // Converts SWAN directions from degrees to radians for RadiationStresses.
                    double rad = Math.PI / 180.0;
                    do
                    {
                        buf = fi.ReadLine().Trim();
                        k++;
                    } while (!fi.EndOfStream && (string.IsNullOrEmpty(buf) || (Parse.Comments.Contains(buf[0]))));

                    Datain = Regex.Split(buf, @"[\s,]+");

                    // Rows come from the nBlocks set earlier, normally by ReadWaveTimes; this
                    // reader never changes the block count.
                    Resize(ResizeKind.CellNBlock, m_model.Grid.LC, nBlocks);

                    IODiagnostic.Instance.Reset(nBlocks);
                    // Stops after nBlocks blocks, at end of file, or when Utilities.AskToESC
                    // returns true.
                    for (int n = 0; n < nBlocks && !fi.EndOfStream; n++)
                    {
                        if (Utilities.AskToESC("Loading Data...")) { break; }
                        // Within a block the file holds one line per grid position, with columns
                        // varying fastest within each row, and every position consumes a line even
                        // where the grid has no cell. With M1 to M2 = 0 to 9 and N1 to N2 = 0 to
                        // 4, each block takes 10 × 5 = 50 lines.
                        for (j = n1; j <= n2; j++)
                        {
                            for (i = m1; i <= m2; i++)
                            {
                                cel = m_model.Grid.Cell(i, j);
                                if (cel != null)
                                {
                                    int idx = cel.ID - 1;
                                    // Fields are height, direction, period, length, depth and
                                    // dissipation; a line with five or fewer fields leaves the
                                    // cell unchanged.
                                    if (Datain != null && Datain.Length > 4)
                                    {
                                        WaveCells[idx] = true;
                                        float.TryParse(Datain[0], out Height[n][idx]);
                                        float.TryParse(Datain[1], out Direction[n][idx]);
                                        float.TryParse(Datain[2], out Period[n][idx]);
                                        float.TryParse(Datain[3], out Length[n][idx]);
                                        float.TryParse(Datain[4], out tempSrf);
                                        // Dissipation is divided by RHO only when it parses.
                                        if (float.TryParse(Datain[5], out Dissipation[n][idx])) { Dissipation[n][idx] /= RHO; }
                                        // Stresses are computed only for positive heights, using
                                        // the depth from the file rather than the cell depth.
                                        if (Height[n][idx] > 0)
                                        {
                                            RadiationStresses(tempSrf, Height[n][idx], Direction[n][idx] * rad, Length[n][idx], out Sxx[n][idx], out Sxy[n][idx], out Syy[n][idx]);
                                        }
                                    }
                                }
                                // Reading the next line here keeps exactly one line per grid
                                // position; at end of file buf is null and Datain is left as it
                                // was.
                                buf = fi.ReadLine();
                                k++;
                                if (buf != null) { Datain = Regex.Split(buf.Trim(), @"[\s,]+"); }
                            }
                        }

                        if (n % 50 == 0) { IODiagnostic.Instance.SetText("Reading Block " + n.ToString()); }
                        IODiagnostic.Instance.MoveForward(n);

                        // For a steady wave only the first block is read and the method returns,
                        // skipping the final progress step.
                        if (m_model.HydroModule.ControlData.Waves.Parameters.SteadyWave == 1) { return; }
                    }
                    IODiagnostic.Instance.MoveForward(fileSize);
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            return;
        }

        /// <summary>
        /// ReadSwanTable
        /// </summary>
        public void ReadSwanTable(string fileName, bool isInterpolate = false, int iOpt = -1)
        {
            if (!File.Exists(fileName)) { LimitedLogger.Log("Warning: The file <" + fileName + "> does not exist!"); return; }

            double rad = Math.PI / 180.0;				
            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    IODiagnostic.Instance.SetText("Reading " + Path.GetFileName(fileName));

                    try
                    {
                        LimitedLogger.Log("Reading swan_tbl.inp");

                        string buf = "";
                        string[] Datain = null;
                        float tempSrf = 0.0f;

                        // Skips to the first data line, which is then split and treated as the
                        // first point of block 0.
                        do { buf = fi.ReadLine().Trim().ToUpper(); }
                        while (!fi.EndOfStream && (string.IsNullOrEmpty(buf) || (Parse.Comments.Contains(buf[0]))));

                        // Uses the nBlocks set earlier, normally by ReadWaveTimes.
                        Resize(ResizeKind.CellNBlock, m_model.Grid.LC, nBlocks);
                        Datain = Regex.Split(buf, @"[\s,]+");

                        IODiagnostic.Instance.Reset(nBlocks);
                        // Each block holds one line per SWAN point, nSWNLOC lines in all, so
                        // ReadSwanLocation must run first.
                        for (int j = 0; j < nBlocks && !fi.EndOfStream; j++)
                        {
                            IODiagnostic.Instance.SetText("Reading " + Path.GetFileName(fileName) + ", Block: " + j.ToString());
                            for (int i = 0; i < nSWNLOC; i++)
                            {
                                // Lines with eight or more fields carry their own X and Y in
                                // fields 6 and 7; shorter lines use the matching XCEL/YCEL point
                                // from swan_loc.inp.
                                if (Datain.Length > 7) //wave model 1 length
                                {
                                    float x1, y1;
                                    float.TryParse(Datain[6], out x1);                       //X-coordinate [m]
                                    float.TryParse(Datain[7], out y1);                       //Y-coordinate [m]

                                    int ni = -1;
                                    // The containing cell is found by scanning every cell, so each
                                    // point costs a pass over the grid; a point outside all cells
                                    // consumes its line without changing any cell.
                                    foreach (Cell c in m_model.Grid.Cells)
                                    {
                                        if (c.IsPointInside(x1, y1)) { ni = c.ID - 1; break; }
                                    }

                                    if (ni >= 0 && ni < m_model.Grid.LC && Datain.Length > 5)
                                    {
                                        WaveCells[ni] = true;
                                        float.TryParse(Datain[0], out Height[j][ni]);
                                        float.TryParse(Datain[1], out Direction[j][ni]);
                                        float.TryParse(Datain[2], out Period[j][ni]);
                                        float.TryParse(Datain[3], out Length[j][ni]);
                                        float.TryParse(Datain[4], out tempSrf);
                                        float.TryParse(Datain[5], out Dissipation[j][ni]);
                                        // Same field layout as swan_grp.inp: height, direction,
                                        // period, length, depth and dissipation, the last divided
                                        // by RHO.
                                        Dissipation[j][ni] /= RHO; //Wave Forcing (m3/s3)
                                        if (Height[j][ni] > 0)
                                        {
                                            RadiationStresses(tempSrf, Height[j][ni], Direction[j][ni] * rad, Length[j][ni], out Sxx[j][ni], out Sxy[j][ni], out Syy[j][ni]);
                                        }
                                    }

                                    buf = fi.ReadLine();
                                    if (buf != null) { Datain = buf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries); }
                                }
                                else
                                {
                                    int ni = -1;
                                    foreach (Cell c in m_model.Grid.Cells)
                                    {
                                        if (c.IsPointInside(XCEL[i], YCEL[i])) { ni = c.ID - 1; break; }
                                    }

                                    if (ni >= 0 && ni < m_model.Grid.LC && Datain.Length > 5)
                                    {
                                        WaveCells[ni] = true;
                                        float.TryParse(Datain[0], out Height[j][ni]);
                                        float.TryParse(Datain[1], out Direction[j][ni]);
                                        float.TryParse(Datain[2], out Period[j][ni]);
                                        float.TryParse(Datain[3], out Length[j][ni]);
                                        float.TryParse(Datain[4], out tempSrf);
                                        float.TryParse(Datain[5], out Dissipation[j][ni]);
                                        Dissipation[j][ni] /= RHO; //Wave Forcing (m3/s3)
                                        if (Height[j][ni] > 0)
                                        {
                                            RadiationStresses(tempSrf, Height[j][ni], Direction[j][ni] * rad, Length[j][ni], out Sxx[j][ni], out Sxy[j][ni], out Syy[j][ni]);
                                        }
                                    }

                                    buf = fi.ReadLine();
                                    if (buf != null) { Datain = buf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries); }
                                }
                            }

                            // With isInterpolate, each block is spread from the point cells to the
                            // whole grid before the next block is read; ReadInputWaves calls this
                            // without it.
                            if (isInterpolate)
                            {
                                IODiagnostic.Instance.SetText("Block: " + j.ToString() + ", Interpolating data...");
                                Grid_InterpolateWV(j);
                            }
                            IODiagnostic.Instance.MoveForward(j);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any error while parsing stops the whole read with a log message; blocks
                        // already filled keep their values.
                        LimitedLogger.Log("Failed to Read_SWAN_TBL: " + ex.Message);
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }

            return;
        }


        public void Grid_InterpolateWV(int idx)
        {
            double xmax = double.MinValue;
            double ymax = double.MinValue;
            double xmin = double.MaxValue;
            double ymin = double.MaxValue;

            double dx, dy, nn;

            int LCM = m_model.Grid.LC;
            double[] x = new double[LCM];
            double[] y = new double[LCM];

            float[][] z = null;
            ArrayResize.Resize2D(ref z, 5, LCM);

            // The bounding box of the SWAN points sets nn to a quarter of its larger side; points
            // spanning 8000 m in x and 2000 m in y give nn = 2000. With no points, Min throws on
            // the empty array.
            xmin = XCEL.Min();
            xmax = XCEL.Max();
            ymin = YCEL.Min();
            ymax = YCEL.Max();
            dx = xmax - xmin;
            dy = ymax - ymin;

            if (dx > dy) { nn = dx / 4; }
            else { nn = dy / 4; }

            int k = 0;
            // Samples every cell centre and its current block values into parallel arrays; k
            // advances even for null cells so the slots stay aligned with the cell list.
            foreach (Cell c in m_model.Grid.Cells)
            {
                if (c != null)
                {
                    int i = c.ID - 1;
                    x[k] = c.Xc;
                    y[k] = c.Yc;

                    z[0][k] = Height[idx][i];
                    z[1][k] = Direction[idx][i];
                    z[2][k] = Period[idx][i];
                    z[3][k] = Length[idx][i];
                    z[4][k] = Dissipation[idx][i];
                }
                k++;
            }

            float v;
            // Cells are overwritten from the snapshot in z, so values written earlier in this loop
            // do not feed later interpolations.
            foreach (Cell c in m_model.Grid.Cells)
            {
                Cell cel = c;
                int i = cel.ID - 1;

                // A null mask interpolates every cell; otherwise only cells whose mask value is
                // non-zero.
                if ((SwanModel.Grid_PolyMask == null) || (SwanModel.Grid_PolyMask[i] != 0))
                {
                    for (int j = 0; j < 5; j++)
                    {
                        // Each of the five fields is interpolated at the cell centre from all
                        // samples, with nn, the inverse-distance power and the quadrant count
                        // passed to Interpolation2D.
                        v = Interpolation2D.Interpolate_XYZ_Field(cel.Xc, cel.Yc, x, y, z[j], 0f, (float)nn,
                                    Interpolation2D.PowerInvDist, 0, Interpolation2D.nQuads);

                        if (j == 0) { Height[idx][i] = v; }
                        else if (j == 1) { Direction[idx][i] = v; }
                        else if (j == 2) { Period[idx][i] = v; }
                        else if (j == 3) { Length[idx][i] = v; }
                        else if (j == 4) { Dissipation[idx][i] = v; }
                    }
                }
            }
        }

        // Swan_loc.inp, lat_lon, Cartesian coordinate
        public void ReadSwanLocation(string fileName)
        {
            if (m_model == null) { return; }

            if (!File.Exists(fileName)) { LimitedLogger.Log("Warning: The file <" + fileName + "> does not exist!"); return; }

            IODiagnostic.Instance.SetText("Reading " + Path.GetFileName(fileName));

            // Only leading blank or comment lines are skipped; every line after them counts as a
            // point, so 12 lines with 3 leading comment lines give nSWNLOC = 9.
            string[] lines = File.ReadAllLines(fileName);
            string[] Datain = { "", "" };
            int idx = 0, swanIDMax = lines.Length;
            for (; idx < swanIDMax && (string.IsNullOrEmpty(lines[idx]) || (Parse.Comments.Contains(lines[idx][0]))); idx++) { }
            nSWNLOC = swanIDMax - idx;

            ArrayResize.Resize1D(ref XCEL, nSWNLOC);
            ArrayResize.Resize1D(ref YCEL, nSWNLOC);
            IODiagnostic.Instance.Reset(nSWNLOC);
            for (int k = 0; k < nSWNLOC; k++, idx++)
            {
                Datain = Regex.Split(lines[idx].Trim(), @"[\s,]+");
                // A line with fewer than two fields leaves that point's coordinates as the array
                // held them.
                if (Datain.Length > 1)
                {
                    XCEL[k] = Parse.ParseDblSafe(Datain[0], XCEL[k]);
                    YCEL[k] = Parse.ParseDblSafe(Datain[1], YCEL[k]);
                }

                IODiagnostic.Instance.MoveForward(k);
            }
        }

        /// <summary>
        /// Reads the list of cells used in the wave calculation
        /// </summary>
        /// <param name="fileName">full path to waveCell.inp file</param>
        public void ReadWaveCells(string fileName)
        {

            string bufR = "", datadescr;

            if (m_model == null) { return; }

            // Without the file the existing flags are left unchanged.
            if (!File.Exists(fileName)) { LimitedLogger.Log("Error: The file <" + fileName + "> does not exist!  Using all cells for waves."); return; }

            int i, j, DataLCD;
            string[] Datain;
            Cell cel;

            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    IODiagnostic.Instance.SetText("Reading " + Path.GetFileName(fileName));

                    // The first data line is read here and handled apart from the loop, which
                    // reads through InputUtilities.ReadDataLine.
                    do bufR = fi.ReadLine().Trim(); while (!fi.EndOfStream && (string.IsNullOrEmpty(bufR) || (Parse.Comments.Contains(bufR[0]))));
                    Datain = Regex.Split(bufR, @"[\s,]+");

                    // All flags start false, so only cells listed in the file take part.
                    WaveCells = new bool[m_model.Grid.LC];                          // initialize cells to not used in wave calculation

                    i = Parse.ParseInt(Datain[0]);
                    j = Parse.ParseInt(Datain[1]);

                    cel = m_model.Grid.Cell(i, j);
                    if (cel != null)
                    {
                        WaveCells[cel.ID - 1] = true;
                    }

                    while (!fi.EndOfStream)
                    {
                        try
                        {
                        DataLCD = InputUtilities.ReadDataLine(fi, out Datain, out datadescr);
                        i = Parse.ParseInt(Datain[0]);
                        j = Parse.ParseInt(Datain[1]);
                        cel = m_model.Grid.Cell(i, j);
                        if (cel != null)
                        {
                            WaveCells[cel.ID - 1] = true;
                        }
                        }
                        catch (Exception ex)
                        {
                            // A bad line is logged and the loop moves on.
                            LimitedLogger.Log("Error when reading the file <" + fileName + ">. " + ex.Message);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            return;
        }
        #endregion

        #region Write
        /// <summary>
        /// Function to write wave input
        /// </summary>
        /// <param name="fileName">full path to wave.inp file</param>
        public void WriteWaves(string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            if (!m_model.Grid.IsReady) { return; }

            float tempfloat;
            try
            {
                // The file name is lowercased while the directory is kept as given.
                using (var fs = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    fs.WriteLine("C ** {0}, WAVE.INP Wave Data File, ", m_model.RunTitle);
                    fs.WriteLine("C ** Specify Information For Wave-Current Boundary Layer and Wave Induced Flow");
                    fs.WriteLine("C ** ");
                    fs.WriteLine("C ** I   J    WVHEI    WANGLE    WVPER    WVLEN    WVDISP");
                    fs.WriteLine("C ** ");
                    fs.WriteLine("C **  I,J Cell Indices");
                    fs.WriteLine("C ** ");
                    fs.WriteLine("C **  WVHEI  = Wave Height (m)");
                    fs.WriteLine("C **  WANGLE    = Wave Angle (Degrees from East)");
                    fs.WriteLine("C **  WVPER    = Wave Period (seconds)");
                    fs.WriteLine("C **  WVLEN    = Wave Length (meters)");
                    fs.WriteLine("C **  WVDISP = Wave Energy Dissipation in (m/s)**3");
                    fs.WriteLine("C ** ");

                    // Waves switched on without wave input leave the block arrays at the size they
                    // had when the module was made; they are padded with zeros to the grid.
                    if (nBlocks > 0 && (Height.Length < nBlocks || Height[nBlocks - 1].Length < m_model.Grid.LC))
                        ResizeArrayBlock(m_model.Grid.LC, nBlocks);
                    // Writes every block back to back, one line per non-null cell in Grid.Cells
                    // order, as I, J and five fields in width-14 scientific notation.
                    for (int n = 0; n < nBlocks; n++)
                    {
                        for (int m = 0; m < m_model.Grid.LC; m++)
                        {
                            Cell cel = m_model.Grid.Cells[m];
                            if (cel != null)
                            {
                                int cellIdx = cel.ID - 1;

                                // NaN or negative heights are written as 0; the other fields are
                                // written as stored.
                                tempfloat = (float.IsNaN(Height[n][cellIdx]) || Height[n][cellIdx] < 0f) ? 0f : Height[n][cellIdx];
                                fs.WriteLine(" {0,5:D} {1,5:D} {2,14:E4} {3,14:E4} {4,14:E4} {5,14:E4} {6,14:E4}", cel.Col, cel.Row, tempfloat, Direction[n][cellIdx], Period[n][cellIdx], Length[n][cellIdx], Dissipation[n][cellIdx]);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            return;
        }

        public void WriteWaveTimes(string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            if (!m_model.Grid.IsReady) { return; }

            try
            {
                using (var fs = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    fs.WriteLine("C ** {0}, WAVETIME.INP Time Series FILE, ", m_model.RunTitle);
                    fs.WriteLine("C ** JULIAN DAYS CORRESPONDING TO EXTR. WIND FILES");
                    fs.WriteLine("C ** FOR SWAN MODEL RUN IN CASE OF UNSTEADY WAVES");

                    // With fewer than two blocks or times, Times is replaced by the run start and
                    // end and both are written, so the field itself changes.
                    if (nBlocks < 2 || Times == null || Times.Length < 2)
                    {
                        Times = new double[2];
                        Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
                        Times[1] = m_model.JsonInputData.RunControl.Timing.EndTime;
                        fs.WriteLine(" {0,12:F6}", Times[0]);
                        fs.WriteLine(" {0,12:F6}", Times[1]);
                    }
                    else if (Times != null)
                    {
                        // Otherwise writes one time per block, stopping at whichever of nBlocks or
                        // Times runs out first.
                        for (int i = 0; i < nBlocks && i < Times.Length; i++)
                        {
                            fs.WriteLine(" {0,12:F6}", Times[i]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            return;
        }

        public void WriteWaveCells(string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            if (!m_model.Grid.IsReady) { return; }

            try
            {
                using (var fs = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    fs.WriteLine("C ** {0}, wavecells.inp Time Series FILE, ", m_model.RunTitle);
                    fs.WriteLine("C ** Define a list of Wave Computational Cells if ISWAVE>0 and Using a Subset of Cells");
                    fs.WriteLine("C ** I    J");

                    foreach (Cell cel in m_model.Grid.Cells)
                    {
                        if (cel != null && WaveCells[cel.ID - 1])
                        {
                            fs.WriteLine(" {0,5:D} {1,5:D}", cel.Col, cel.Row);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            return;

        }


        public void WriteSwanLOC(string fileName)
        {
            // Nothing is written before the grid is ready or when there are no flags.
            if (!m_model.Grid.IsReady || WaveCells.Length < 1) { return; }

            try
            {
                using (StreamWriter fs = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    foreach (Cell cel in m_model.Grid.Cells)
                    {
                        if (cel != null && WaveCells[cel.ID - 1])
                        {
                            // Writes the centre coordinates of each flagged cell with no header
                            // lines, so ReadSwanLocation counts every line as a point.
                            fs.WriteLine(" {0,12:F3} {1,12:F3}", cel.Xc, cel.Yc);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            return;
        }
        #endregion

        #region Misc
        public void GetDataFrom(WaveModule wave)
        {
            WaveCells = DeepCopyByExpressionTrees.DeepClone(wave.WaveCells, null);

            Times = DeepCopyByExpressionTrees.DeepClone(wave.Times, null);

            Height = DeepCopyByExpressionTrees.DeepClone(wave.Height, null);
            Direction = DeepCopyByExpressionTrees.DeepClone(wave.Direction, null);
            Period = DeepCopyByExpressionTrees.DeepClone(wave.Period, null);
            Length = DeepCopyByExpressionTrees.DeepClone(wave.Length, null);
            Dissipation = DeepCopyByExpressionTrees.DeepClone(wave.Dissipation, null);

            Sxx = DeepCopyByExpressionTrees.DeepClone(wave.Sxx, null);
            Sxy = DeepCopyByExpressionTrees.DeepClone(wave.Sxy, null);
            Syy = DeepCopyByExpressionTrees.DeepClone(wave.Syy, null);

            XCEL = DeepCopyByExpressionTrees.DeepClone(wave.XCEL, null);
            YCEL = DeepCopyByExpressionTrees.DeepClone(wave.YCEL, null);

            // Assigned by reference, so both modules then share one SwanModel; m_model and WVPRD
            // are not copied and keep this module's values.
            SwanModel = wave.SwanModel;
            WaveCell = wave.WaveCell;

            NWVDAT = wave.NWVDAT;
            CVTWHA = wave.CVTWHA;
            nSWNLOC = wave.nSWNLOC;

            nBlocks = wave.nBlocks;
            RHO = wave.RHO;

            bWaveNewF = wave.bWaveNewF;
            isInter = wave.isInter;

            iInterOpt = wave.iInterOpt;
            PolyFile = wave.PolyFile;
        }

        #region Ini File
        public void WriteIniFile(StreamWriter fo)
        {
            fo.WriteLine("[Wave]");
            fo.WriteLine("PolyFile={0}", PolyFile);
        }
        public void ReadIniFile(IniFile fi)
        {
            // A missing key yields an empty PolyFile.
            PolyFile = fi.ReadString("Wave", "PolyFile", "");
        }
        #endregion
        #endregion

        #region ContrtolPanel
        /// <summary>
        /// basically same as ReadWaves for wave files
        /// </summary>
        /// <param name="folder">full path to folder containing wave input data</param>
        public void ReadInputWaves(string folder, string msg, Model model)
        {
            if (string.IsNullOrEmpty(folder)) { return; }
            // Resets the arrays to the passed model's cell count, flagging every cell, before any
            // file is read.
            ResizeArray(model.Grid.LC);

            if (model.HydroModule.ControlData.Waves.Option > 0)
            {
                // Linear waves from non-SWAN input: the old format reads wavebl.inp and numbered
                // WVnnn.INP files, the new format reads wave.inp and then wavetime.inp.
                if (model.HydroModule.ControlData.Waves.Option == (int)WaveOption.LinearWave
                    && model.HydroModule.ControlData.Waves.Parameters.WaveInputs != 1)
                {
                    if (!bWaveNewF)
                    {
                        ReadWaveBL(Path.Combine(folder, "wavebl.inp"));                            // read the BC for waves model = 1
                        model.MoveForward("wavebl.inp");

                        // WaveInputs 0 reads WV001.INP, WV002.INP and so on, stopping at the first
                        // missing number.
                        if (model.HydroModule.ControlData.Waves.Parameters.WaveInputs == 0) // Wave time series
                        {
                            int i = 0;
                            string filename;
                            do // Read the array data
                            {
                                i++;
                                filename = Path.Combine(folder, "WV" + string.Format("{0:000}", i) + ".INP");
                                if (File.Exists(filename)) { ReadWaveXXX(filename); }
                                else { break; }
                            } while (true);
                        }
                    }
                    else
                    {
                        // This branch runs only when bWaveNewF is true, so wavetime.inp supplies
                        // the times.
                        ReadWaves(Path.Combine(folder, "wave.inp"));

                        if (bWaveNewF) { ReadWaveTimes(Path.Combine(folder, "wavetime.inp")); }
                        else
                        {
                            Times = new double[nBlocks];
                            Times[0] = model.JsonInputData.RunControl.Timing.StartTime;
                            for (int i = 1; i < nBlocks; i++)
                            {
                                Times[i] = Times[i - 1] + (model.JsonInputData.RunControl.Timing.EndTime - model.JsonInputData.RunControl.Timing.StartTime) / nBlocks;
                            }

                        }
                    }
                }
                else if (model.HydroModule.ControlData.Waves.Option == (int)WaveOption.NormalWave && model.HydroModule.ControlData.Waves.Parameters.WaveInputs != 1)
                {
                    ReadWaves(Path.Combine(folder, "wave.inp"));

                    if (bWaveNewF) { ReadWaveTimes(Path.Combine(folder, "wavetime.inp")); }
                    else
                    {
                        // Without wavetime.inp, block times are spread evenly from the run start
                        // as start + i·(end − start)/nBlocks, so a 0 to 10 day run with 4 blocks
                        // gives 0, 2.5, 5 and 7.5. At least one block is needed, since Times[0] is
                        // assigned.
                        Times = new double[nBlocks];
                        Times[0] = model.JsonInputData.RunControl.Timing.StartTime;
                        for (int i = 1; i < nBlocks; i++)
                        {
                            Times[i] = Times[i - 1] + (model.JsonInputData.RunControl.Timing.EndTime - model.JsonInputData.RunControl.Timing.StartTime) / nBlocks;
                        }
                    }
                }
                else
                {
                    // SWAN input for linear or normal waves.
                    if ((model.HydroModule.ControlData.Waves.Option == (int)WaveOption.LinearWave || model.HydroModule.ControlData.Waves.Option == (int)WaveOption.NormalWave)
                        && model.HydroModule.ControlData.Waves.Parameters.WaveInputs == 1)
                    {
                        // Unsteady SWAN runs read wavetime.inp first because it sets nBlocks,
                        // which the SWAN readers use as their block count.
                        if (model.HydroModule.ControlData.Waves.Parameters.SteadyWave == 0)
                        {
                            // read timeseries related to swan outputs                 
                            ReadWaveTimes(Path.Combine(folder, "wavetime.inp"));
                            model.MoveForward("wavetime.inp");
                        }

                        // SwanOutput 1 reads a gridded window; 2 reads the point locations and
                        // then their table, in that order because the table maps its lines to
                        // those points.
                        if (model.HydroModule.ControlData.Waves.Parameters.SwanOutput == 1)
                        {
                            ReadSwanGroup(Path.Combine(folder, "swan_grp.inp"));        // read a group of SWAN points
                            model.MoveForward("swan_grp.inp");
                        }
                        else if (model.HydroModule.ControlData.Waves.Parameters.SwanOutput == 2)
                        {
                            ReadSwanLocation(Path.Combine(folder, "swan_loc.inp"));     // "swan_loc.inp" locations of the SWAN points
                            ReadSwanTable(Path.Combine(folder, "swan_tbl.inp"));        // "swan_tbl.inp" timeseries for swanModel
                            model.MoveForward("swan_loc.inp", "swan_tbl.inp");
                        }
                    }
                    else if (model.HydroModule.ControlData.Waves.Option > 0)
                    {
                        // Other wave options take their cell list from wavecells.inp when
                        // WaveCells is 1, and otherwise flag every non-null cell.
                        if (model.HydroModule.ControlData.Waves.Parameters.WaveCells == 1)
                        {
                            ReadWaveCells(Path.Combine(folder, "wavecells.inp")); model.MoveForward("wavecells.inp");
                        }
                        else if (model.WaveModule != null)
                        {
                            foreach (Cell cel in model.Grid.Cells) { if (cel != null) { WaveCells[cel.ID - 1] = true; } }
                        }
                    }

                }


            }

        }
        #endregion
    }
}
