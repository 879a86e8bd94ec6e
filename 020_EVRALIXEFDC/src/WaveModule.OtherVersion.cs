/*
 * Keeps per-cell wave conditions for a model grid: height, direction, period, length, dissipation
 * and radiation stresses, each stored as time blocks. Several readers parse wave, SWAN group, SWAN
 * table, location, time and cell-list files into these arrays, and matching writers emit the same
 * layouts back. The block arrays are indexed [block][cell.ID - 1], and nBlocks gives the number of
 * blocks. ReadWaveTimes sets nBlocks from a times file, and ReadSwanGroup and ReadSwanTable use
 * that value as given. ReadSwanTable also takes nSWNLOC and XCEL/YCEL as filled by
 * ReadSwanLocation. Two wave-length solvers, an iterative one and a bisection one, supply lengths
 * when a reader has only a period and a depth.
 */
#region

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.SystemHelpers;

#endregion

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Every per-cell array uses cell.ID - 1 as its cell index. Every block array puts the block
    /// first, so Height[b][cell.ID - 1] is that cell's height in time block b. ResizeArrayBlock
    /// always takes the block count as the first dimension.
    /// </summary>
    public class WaveModule
    {

        #region Field Members

        /// <summary>
        /// Gravitational acceleration in m/s². It is used by both WaveLength methods, by
        /// DISRELATION and by the height conversion in ReadWaves; RadiationStresses uses the
        /// literal 9.81 instead.
        /// </summary>
        public static float GSI = 9.8071f;
        /// <summary>
        /// Owning model. It supplies the grid (LC, JC, Cell lookups, Cells and GetMaxDXDY), the
        /// timing, the results time search and the run title used by every reader and writer.
        /// </summary>
        private Model m_model;
        /// <summary>
        /// Supplies the M1, N1, M2, N2 window that ReadSwanGroup walks. GetDataFrom assigns this
        /// reference directly, so two modules can end up sharing one SwanModel.
        /// </summary>
        public SwanModel SwanModel;

        //****  WAVINP.Inp Entries
        public int WaveCell;
        public int IFWAVE;
        public int SWANGRP;
        /// <summary>
        /// When 1, ReadSwanGroup returns right after filling its first block.
        /// </summary>
        public int ISSTEAD;

        public int ISWRSI;
        public int ISWVSD;

        /// <summary>
        /// Period applied to every cell by ReadWaves when the file header contains WVPRD. Each
        /// cell's length is then found by bisection from this period and the cell depth.
        /// </summary>
        public float WVPRD;

        /// <summary>
        /// ResizeArray sets every entry true, and ReadWaveCells clears it before marking only the
        /// listed cells. Each wave-value reader marks true every cell it fills, and WriteWaveCells
        /// and WriteSwanLOC output only marked cells.
        /// </summary>
        public bool[] WaveCells; //*** Cell Index Array indicated if the cell was identified for waves -  bool true=has waves
        /// <summary>
        /// Each block array has shape [block][LC]. Among the readers, only ReadSwanGroup and
        /// ReadSwanTable set Sxx, Sxy and Syy, through RadiationStresses.
        /// </summary>
        public float[][] Height; //*** fortran is a reverse array hA(mcx*mcy),
        public float[][] Direction;
        public float[][] Period;
        public float[][] Length;
        public float[][] Dissipation;
        public float[][] Sxx;
        public float[][] Sxy;
        public float[][] Syy;

        /// <summary>
        /// One time per block, loaded by ReadWaveTimes. TimeIndex searches it and WriteWaveTimes
        /// writes it back.
        /// </summary>
        public double[] Times;     //*** wavetime.inp
        /// <summary>
        /// Number of SWAN output points. It sizes XCEL and YCEL and sets how many lines make up one
        /// block in ReadSwanTable.
        /// </summary>
        public int nSWNLOC;

        /// <summary>
        /// Point coordinates loaded by ReadSwanLocation. ReadSwanTable locates cells from them when
        /// a line has no coordinates of its own, and Grid_InterpolateWV takes its search radius
        /// from their extent.
        /// </summary>
        public double[] XCEL;      //*** swan_loc.inp
        public double[] YCEL;

        // New
        public bool isInter;
        /// <summary>
        /// Interpolation option, kept with the interpolation flag and copied by GetDataFrom.
        /// </summary>
        public int iInterOpt = -1;
        /// <summary>
        /// Polygon file name; it is the only setting persisted through the [Wave] section of the
        /// ini file.
        /// </summary>
        public string PolyFile = "";

        #endregion

        #region WaveModule()

        /// <summary>
        /// Field initializers run before this body, so nBlocks is already 1 and nSWNLOC is 0 when
        /// ResizeArray sizes one block per cell and empty location arrays.
        /// </summary>
        public WaveModule(Model model)
        {
            this.m_model = model;

            // The SwanModel is built on the same model, so its grid window refers to this module's
            // cells.
            this.SwanModel = new SwanModel(this.m_model);

            ResizeArray((int)this.m_model.Grid.LC);
        }

        public Model Model => this.m_model;

        /// <summary>
        /// Passes every per-cell array, including each block of all eight wave fields, to the
        /// grid's UpdateCellArray so they follow a change in the cell list. WaveCells is passed
        /// with a false second argument.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            this.m_model.Grid.UpdateCellArray(ref this.WaveCells, false);

            // Loops to nBlocks, so nBlocks must not exceed the first dimension of the block
            // arrays.
            for (int i = 0; i < nBlocks; ++i)
            {
                m_model.Grid.UpdateCellArray(ref Height[i]);
                m_model.Grid.UpdateCellArray(ref Direction[i]);
                m_model.Grid.UpdateCellArray(ref Period[i]);
                m_model.Grid.UpdateCellArray(ref Length[i]);
                m_model.Grid.UpdateCellArray(ref Dissipation[i]);
                m_model.Grid.UpdateCellArray(ref Sxx[i]);
                m_model.Grid.UpdateCellArray(ref Sxy[i]);
                m_model.Grid.UpdateCellArray(ref Syy[i]);
            }
        }

        #endregion

        public double KS_Rough = 0.000025;

        public int ISWRSR = 1;

        //swan1d adds
        public int ISWCBL;

        public int ISDZBR;

        public double WVDISV = 1.0;
        public double WVLSH = 0.1;
        public double WVLSX = 0.1;
        public int WVLCAL;

        /// <summary>
        /// Default 200. ReadWaveBL replaces it with the fifth field of a settings line that has at
        /// least six fields.
        /// </summary>
        public int NTSWV = 200;

        /// <summary>
        /// Read from the first field of the boundary-layer line, or from the second when the line
        /// names NWVDAT. ReadWaveBL replaces a parsed zero with 1 only in the first case.
        /// </summary>
        public float CVTWHA;
        public string NWVDAT = "";

        /// <summary>
        /// Number of time blocks. Every block reader and writer loops to this count, and the
        /// readers that rebuild the arrays pass it to ResizeArrayBlock.
        /// </summary>
        public int nBlocks = 1;
        /// <summary>
        /// Water density in kg/m³. SWAN dissipation values are divided by it, and RadiationStresses
        /// multiplies by it.
        /// </summary>
        public int RHO = 1025;
        /// <summary>
        /// When false, ReadWaveXXX computes a zero wave length from the cell's period and depth.
        /// </summary>
        public bool bWaveNewF = true;

        #region public void ResizeArray(int lc)

        /// <summary>
        /// Sizes all per-cell storage for lc cells. WaveCells becomes all true, so every cell
        /// counts as a wave cell until a cell list says otherwise. The block arrays get nBlocks
        /// rows of lc, and XCEL and YCEL get nSWNLOC entries.
        /// </summary>
        public void ResizeArray(int lc)
        {
            WaveCells = new bool[lc];
            WaveCells = Enumerable.Repeat(true, lc).ToArray();

            ResizeArrayBlock(lc, nBlocks);

            ArrayResize.Resize1D(ref XCEL, nSWNLOC);
            ArrayResize.Resize1D(ref YCEL, nSWNLOC);
        }

        /// <summary>
        /// Resizes all eight block arrays through ArrayResize.Resize2D. The parameter hides the
        /// nBlocks field, so readers can reserve room in chunks (nBlocks + 100 or nBlocks + 500)
        /// without changing the field.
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


        /// <summary>
        /// Returns block 0 for one zero-based cell index in this order: height, Sxx, Syy, Sxy,
        /// dissipation, direction. This differs from the field declaration order, so callers must
        /// index the result by this layout.
        /// </summary>
        public float[] GetWaveIC(int cellIdx)
        {
            float[] ICs = new float[6];

            ICs[0] = Height[0][cellIdx];
            ICs[1] = Sxx[0][cellIdx];
            ICs[2] = Syy[0][cellIdx];
            ICs[3] = Sxy[0][cellIdx];
            ICs[4] = Dissipation[0][cellIdx];
            ICs[5] = Direction[0][cellIdx];

            return ICs;
        }

        

        #region public int TimeIndex(double time)

        /// <summary>
        /// Delegates to Results.FindTime over Times, using the manager's time-array tolerance, so
        /// Times must already be loaded.
        /// </summary>
        public int TimeIndex(double time)
        {
            return this.m_model.Results.FindTime(this.Times, time, this.m_model.Manager.TimeArray.Tolerance);
        }

        #endregion

        #region public static double WaveLength(double h, double T)

        /// <summary>
        /// Solves the linear dispersion relation L = L0·tanh(2πh/L) for depth h and period T. It
        /// uses damped fixed-point iteration, starting from the deep-water length L0 = g·T²/(2π).
        /// </summary>
        public static double WaveLength(double h, double T)
        {
            // For T = 8 s: 9.8071 / 6.2832 × 64 ≈ 99.89 m.
            double _L0 = WaveModule.GSI / (2 * Math.PI) * T * T;
            // KH holds 2πh, so KH / L_new is kh for the current guess.
            double KH = 2 * Math.PI * h;
            double L_new = _L0;
            double L_old;
            double L_next;

            for (int i = 1; i <= 10; i++)
            {
                // For h = 5 m and T = 8 s: tanh(31.42 / 99.89) ≈ 0.305, so L_old ≈ 30.4 m on the
                // first pass.
                L_old = _L0 * Math.Tanh(KH / L_new);
                // Weighting the new value twice and the old guess once damps the swing of the
                // plain iteration. The first pass gives (2 × 30.4 + 99.89) / 3 ≈ 53.6 m.
                L_next = (2 * L_old + L_new) / 3;
                // compare with 0.001 m
                if (Math.Abs(L_new - L_next) < 1e-3)
                {
                    return L_next;
                }

                L_new = L_next;
            }

            // If ten passes do not bring the change under 1 mm, the last guess is returned as it
            // stands.
            return L_new;
        }

        #endregion


        /// <summary>
        /// Gives the phase speed L/T of a trial length minus the speed the dispersion relation
        /// gives for that length at depth HD. The result is zero at the true wave length, negative
        /// for shorter trial lengths and positive for long enough ones; the bisection relies on
        /// that sign pattern.
        /// </summary>
        public static double DISRELATION(double RLS, double TP, double HD)
        {
            return RLS / TP - Math.Sqrt(WaveModule.GSI * RLS / (2 * Math.PI) * Math.Tanh(2 * Math.PI * HD / RLS));
        }


        /// <summary>
        /// Finds the wave length root of the dispersion relation by bisection
        /// </summary>
        public static float WaveLength(double x1, double x2, double xacc,
            double tp, double hd)
        {
            // Bisection on DISRELATION between x1 and x2. The search starts from whichever end
            // gives a negative value and halves the step up to 40 times. The estimate moves only
            // while the midpoint is still at or below zero, so it approaches the root from the
            // short side.
            double f = 0;
            double fMid;
            int jMax = 40;
            double dx;
            double xMid;
            float rootx = 0;

            f = DISRELATION(x2, tp, hd);
            double fl = DISRELATION(x1, tp, hd);

            // When both ends have the same sign there is no bracket. rootx is then overwritten on
            // the lines below, so the search still runs from the end chosen there.
            if (fl * f >= 0) rootx = (float)x2;
            if (fl < 0.0)
            {
                rootx = (float)x1;
                dx = x2 - x1;
            }
            else
            {
                rootx = (float)x2;
                dx = x1 - x2;
            }
            // Stops once the half-step drops under xacc or the midpoint lands exactly on the root.
            // With x1 = 0.1, x2 = 2000 and xacc = 0.001 this takes 21 halvings, since 1999.9 /
            // 2^21 ≈ 0.00095.
            for (int j = 0; j < jMax; ++j)
            {
                dx *= 0.5;
                xMid = rootx + dx;
                fMid = DISRELATION(xMid, tp, hd);
                if (fMid <= 0.0)
                {
                    rootx = (float)xMid;
                }

                if (Math.Abs(dx) < xacc || fMid == 0.0) return rootx;
            }

            return rootx;
        }

        #region Read Methods

        /// <summary>
        /// Reads boundary-layer settings in repeated passes. Each pass takes the next non-blank,
        /// non-comment line and, when it has at least six fields, sets CVTWHA (and NWVDAT when
        /// named), NTSWV from the fifth field and ISDZBR from the sixth. Unreadable numbers keep
        /// the current values through the parse fallbacks.
        /// </summary>
        public void ReadWaveBL(string fileName, IODiagnostic diag)
        {
            if (this.m_model == null)
            {
                return;
            }

            if (!File.Exists(fileName))
            {
                Console.WriteLine("Warning: The file <" + fileName + "> does not exist!");
                return;
            }

            string[] op;
            string buf = "";
            string buf2 = "";
            int mR;
            try
            {
                using (
                    StreamReader reader =
                        new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    diag.Text = "Reading " + Path.GetFileName(fileName);

                    while (!reader.EndOfStream)
                    {
                        try
                        {
                            #region

                            do
                            {
                                buf2 = reader.ReadLine().Trim();
                            } while (string.IsNullOrEmpty(buf2) || Utilities.Comments.Contains(buf2[0]));

                            op = buf2.Split(StringConstants.Separators,
                                StringSplitOptions.RemoveEmptyEntries);

                            mR = op.Length;
                            // Leaves nBlocks at zero after every pass; this reader does not resize
                            // the block arrays.
                            nBlocks = 0;
                            if (mR >= 6)
                            {
                                // IndexOf > 0 matches NWVDAT only when the keyword does not start
                                // at the first character of the line.
                                if (buf2.IndexOf("NWVDAT") > 0)
                                {
                                    NWVDAT = op[0];
                                    CVTWHA = Utilities.ParseFltSafe(op[1], CVTWHA);
                                }
                                else
                                {
                                    CVTWHA = Utilities.ParseFltSafe(op[0], CVTWHA);
                                    if (CVTWHA == 0) CVTWHA = 1.0F;
                                }

                                NTSWV = Utilities.ParseInt(op[4], NTSWV);
                                ISDZBR = Utilities.ParseInt(op[5], ISDZBR);
                            }

                            #endregion
                                // Reads past the data line that follows the settings line, before
                                // the loop tests for end of stream.
                                mR = InputUtilities.ReadDataLine(reader, out op, out buf);

                        }
                        catch (Exception e)
                        {
                            // A failure on one pass is logged, and the loop tries the next line.
                            Console.WriteLine("Error when reading the file <" + fileName + ">. " + e.Message);
                        }
                    }
                }
            }

            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Reads one time per data line into Times, taking the first field of each non-blank,
        /// non-comment line; a field that does not parse is stored as 0. It then sets nBlocks to
        /// the number of lines and resizes the block arrays when that count changes, so the times
        /// file fixes how many blocks the SWAN readers fill.
        /// </summary>
        public void ReadWaveTimes(string fileName, IODiagnostic diag)
        {
            if (this.m_model == null)
            {
                return;
            }

            if (!File.Exists(fileName))
            {
                Console.WriteLine("Warning: The file <" + fileName + "> does not exist!");
                return;
            }

            try
            {
                using (
                    StreamReader reader =
                        new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    int count = 0;
                    // Starts with one slot and grows by one per line, so an empty file leaves a
                    // single zero entry while nBlocks becomes 0.
                    Times = new double[1];
                    String buf = "";
                    // The progress total is the old block count, since the new one is not known
                    // yet.
                    diag.Reset(nBlocks);

                    while (!reader.EndOfStream)
                    {
                        buf = reader.ReadLine();
                        if (string.IsNullOrEmpty(buf) || Utilities.Comments.Contains(buf[0]))
                        {
                            continue;
                        }

                        string[] tokens = buf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (tokens.Length == 0) continue;

                        count += 1;

                        Array.Resize(ref Times, count);

                        double.TryParse(tokens[0], out Times[count - 1]);

                        diag.MoveForward(count);
                    }

                    // For example, five time lines read while nBlocks = 1 give nBlocks = 5 and
                    // block arrays resized to five rows of LC cells.
                    if (count != nBlocks)
                    {
                        nBlocks = count;
                        ResizeArrayBlock(m_model.Grid.LC, nBlocks);
                    }
                }
            }

            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }


        /// <summary>
        /// Reads a wave file block by block into growing block arrays and accepts two line layouts.
        /// A three-field line holds height, direction and period for the next cell in file order,
        /// looked up through Grid.Cell(line). Otherwise a line holds I, J, height, direction,
        /// period, length and dissipation, and a line whose J equals the grid's JC closes the
        /// current block.
        /// </summary>
        public void ReadWaveXXX(string fileName, IODiagnostic diag)
        {
            string[] op;
            string buf = "";

            if (this.m_model == null)
            {
                return;
            }

            if (!File.Exists(fileName))
            {
                Console.WriteLine("Warning: The file <" + fileName + "> does not exist!");
                return;
            }

            try
            {
                using (
                    StreamReader reader =
                        new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))

                {
                    diag.Text = "Reading " + Path.GetFileName(fileName);

                    nBlocks = 0;

                    // Starts the block count at zero and reserves room for 500 blocks. The arrays
                    // grow by another 500 each time the count reaches a multiple of 500 and are
                    // trimmed to nBlocks at the end.
                    ResizeArrayBlock(m_model.Grid.LC, nBlocks + 500);
                    int line = 0;

                    // SWAN2D wave conditions with EFDC Grid
                    double maxDXDY = 0;
                    // Upper bracket for the wave-length bisection: twenty times the largest cell
                    // size reported by GetMaxDXDY.
                    maxDXDY = m_model.Grid.GetMaxDXDY() * 20;

                    String buf2 = "";
                    while (!reader.EndOfStream)
                    {
                        try
                        {
                            do
                            {
                                buf2 = reader.ReadLine().Trim();
                            } while (string.IsNullOrEmpty(buf2) || Utilities.Comments.Contains(buf2[0]));

                            // Splits on any run of whitespace or commas, so "1, 2 3" gives three
                            // fields.
                            op = Regex.Split(buf2.Trim(), "[\\s,]+");

                            int mR = op.Length;

                            // Three fields select the row-ordered layout. Its line counter numbers
                            // cells across the whole file and never closes a block, so nBlocks
                            // stays unchanged for these lines.
                            if (mR == 3)
                            {
                                // SWAN24_2003 format, it is block row ordering
                                // May update cells may be outside the waterbody
                                line++;
                                Cell cell = m_model.Grid.Cell(line);

                                if (cell != null)
                                {
                                    int i = cell.ID - 1;

                                    this.WaveCells[i] = true;

                                    // ParseFltSafe falls back to the current array value, so an
                                    // unreadable field leaves that cell's value unchanged.
                                    Height[nBlocks][i] = Utilities.ParseFltSafe(op[0], Height[nBlocks][i]);
                                    Direction[nBlocks][i] = Utilities.ParseFltSafe(op[1], Direction[nBlocks][i]);
                                    Period[nBlocks][i] = Utilities.ParseFltSafe(op[2], Period[nBlocks][i]);
                                }
                            }
                            else
                            {
                                int c = Utilities.ParseInt(op[0], 0);
                                int r = Utilities.ParseInt(op[1], 0);

                                // A null cell skips the values, but the JC test below still runs,
                                // so the line can still close a block.
                                Cell cell = m_model.Grid.Cell(c, r);
                                if (cell != null)
                                {
                                    int i = cell.ID - 1;
                                    this.WaveCells[i] = true;

                                    Height[nBlocks][i] = Utilities.ParseFltSafe(op[2], Height[nBlocks][i]);
    Direction[nBlocks][i] = Utilities.ParseFltSafe(op[3], Direction[nBlocks][i]);
    Period[nBlocks][i] = Utilities.ParseFltSafe(op[4], Period[nBlocks][i]);
    Length[nBlocks][i] = Utilities.ParseFltSafe(op[5], Length[nBlocks][i]);
    // Only when bWaveNewF is false: a zero length with a height above 0.0001 m is replaced by the
    // bisection root between 0.1 m and maxDXDY, using the cell's period and depth.
    if (!bWaveNewF && Length[nBlocks][i] == 0 && Height[nBlocks][i] > 0.0001)
    {
        Length[nBlocks][i] = (float)WaveLength(0.1, maxDXDY, 0.001, (double)Period[nBlocks][i], (double)cell.Depth);
    }

    Dissipation[nBlocks][i] = Utilities.ParseFltSafe(op[6], Dissipation[nBlocks][i]);
                                
                                }

                                // Each line whose J equals JC closes one block. With JC = 40,
                                // three lines carrying J = 40 yield nBlocks = 3.
                                if (r == m_model.Grid.JC)
                                {
                                    nBlocks++;

                                    if (nBlocks % 500 == 0)
                                    {
                                        ResizeArrayBlock(m_model.Grid.LC, nBlocks + 500);
                                    }

                                }
                            }


                        }
                        catch (Exception e)
                        {
                            // An error on one line is logged, and reading continues with the next
                            // line.
                            Console.WriteLine("Error when reading the file <" + fileName + ">. " + e.Message);
                        }
                    }

                    // Trims the arrays from the reserved chunk to the blocks actually read.
                    ResizeArrayBlock(m_model.Grid.LC, nBlocks);


                }


            }

            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Reads consecutive blocks of LC data lines each, taking the layout from the header and
        /// first data line. With VERSION in the header, the columns give height, direction, period,
        /// length and dissipation, and an eighth column overrides dissipation. Otherwise column 3
        /// is converted to a height, and period and length come either from WVPRD or from columns 7
        /// and 8. The arrays grow in chunks of 100 blocks.
        /// </summary>
        public void ReadWaves(string fileName, IODiagnostic diag)
        {
            string[] op;
            string buf = "";
            string buf2 = "";
            int numberColumns = 0;
            int mR;
            int c;
            int r;

            bool bVersionFormat = false;
            bool bWPRD = false;

            float fx;

            if (this.m_model == null)
            {
                return;
            }

            if (!File.Exists(fileName))
            {
                Console.WriteLine("Warning: The file <" + fileName + "> does not exist!");
                return;
            }

            try
            {

                using (
                    StreamReader reader =
                        new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Each line read here is upper-cased and checked for the keywords, including
                    // the first data line that ends the loop. A keyword counts only when it is not
                    // at the very start of the line.
                    do
                    {
                        buf = reader.ReadLine().Trim().ToUpper();

                        if (buf.IndexOf("VERSION") > 0) bVersionFormat = true;
                        if (buf.IndexOf("WVPRD") > 0) bWPRD = true;
                    } while (!reader.EndOfStream && (string.IsNullOrEmpty(buf) || Utilities.Comments.Contains(buf[0])));

                    // The first data line sets numberColumns for the whole file and is also the
                    // first record the block loop parses.
                    op = Regex.Split(buf, "[\\s,]+");
                    numberColumns = op.Length;

                    double maxDXDY = 0;
                    maxDXDY = m_model.Grid.GetMaxDXDY() * 20;


                    diag.Text = "Reading " + Path.GetFileName(fileName);

                    nBlocks = 0;

                    ResizeArrayBlock(m_model.Grid.LC, nBlocks + 100);

                    while (!reader.EndOfStream)
                    {
                        try
                        {
                            // Each outer pass treats exactly LC records as one block, whatever
                            // cells they name. With fewer than seven columns no record is parsed
                            // or read in here, so every block then comes from the read after this
                            // loop.
                            for (int i = 0; i < m_model.Grid.LC; i++)
                            {
                                #region

                                if (numberColumns >= 7)
                                {
                                    c = Utilities.ParseInt(op[0], 0);
                                    r = Utilities.ParseInt(op[1], 0);

                                    Cell cell = m_model.Grid.Cell(c, r);
                                    if (cell != null)
                                    {
                                        int i1 = cell.ID - 1;
                                        this.WaveCells[i1] = true;

                                        if (bVersionFormat)
                                        {
                                            Height[nBlocks][i1] = Utilities.ParseFltSafe(op[2], Height[nBlocks][i1]);
                                            Direction[nBlocks][i1] = Utilities.ParseFltSafe(op[3], Direction[nBlocks][i1]);
                                            Period[nBlocks][i1] = Utilities.ParseFltSafe(op[4], Period[nBlocks][i1]);
                                            Length[nBlocks][i1] = Utilities.ParseFltSafe(op[5], Length[nBlocks][i1]);
                                            Dissipation[nBlocks][i1] = Utilities.ParseFltSafe(op[6],
                                                Dissipation[nBlocks][i1]);

                                            // An eighth column replaces the dissipation just read
                                            // from the seventh.
                                            if (numberColumns > 7)
                                            {
                                                Dissipation[nBlocks][i1] = Utilities.ParseFltSafe(op[7],
                                                    Dissipation[nBlocks][i1]);
                                            }
                                        }
                                        else
                                        {
                                            // Column 3 is converted with H = 2·√(2x/g). For x =
                                            // 0.5: 2 × 0.5 / 9.8071 ≈ 0.102, its root is 0.319,
                                            // and H ≈ 0.639.
                                            fx = Utilities.ParseFltSafe(op[2], 0);
                                            Height[nBlocks][i1] = (float)(2f * (float)Math.Sqrt((double)(2f * fx / GSI)));

                                            if (bWPRD)
                                            {
                                                Period[nBlocks][i1] = WVPRD;
                                                Length[nBlocks][i1] = (float) WaveLength(0.1, maxDXDY, 0.001,
                                                    (double) WVPRD,
                                                    (double) cell.Depth);
                                            }
                                            else
                                            {
                                                // Without WVPRD the period is in column 7, and an
                                                // eighth column holds the length. Direction and
                                                // dissipation are left as they were in this layout.
                                                Period[nBlocks][i1] = Utilities.ParseFltSafe(op[6], Period[nBlocks][i1]);

                                                if (numberColumns > 7)
                                                {
                                                    Length[nBlocks][i1] = Utilities.ParseFltSafe(op[7],
                                                        Length[nBlocks][i1]);
                                                }
                                            }
                                        }
                                    }

                                    // Fetches the next record here, so the following inner pass
                                    // parses it.
                                    mR = InputUtilities.ReadDataLine(reader, out op, out buf);
                                }

                                #endregion

                            }

                            // One outer pass equals one block, whether or not any of its records
                            // matched a cell.
                            nBlocks++;

                            if (nBlocks % 100 == 0)
                            {
                                ResizeArrayBlock(m_model.Grid.LC, nBlocks + 100);
                            }

                            // Replaces the record fetched after the block's last cell with the
                            // next data line, so one line between consecutive blocks is passed
                            // over and the next block starts after it.
                            mR = InputUtilities.ReadDataLine(reader, out op, out buf);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("Error when reading the file <" + fileName + ">. " + e.Message);
                        }
                    }

                    ResizeArrayBlock(m_model.Grid.LC, nBlocks);


                }


            }

            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Computes the three radiation stress components of one cell from linear wave theory, with
        /// the angle in radians. a = 4π·depth/length is 2kh, ppp = ρ·g·H²/8 is the wave energy, and
        /// ratio = (1 + a/sinh a)/2 is the group-to-phase speed ratio n.
        /// </summary>
        private void RadiationStresses(float depth, float height, double angle, float length,
            out float Sxx, out float Sxy, out float Syy)
        {
            //*** Calculate the Radiation Stresses for Waves (1D Solution)

            //*** Solve For Ratios: Cg / C, And Kh, Create Term "a"
            double a = 4 * Math.PI / length * depth;
            // For H = 1 m and RHO = 1025: ppp = 9.81 × 1025 / 8 ≈ 1256.9.
            float ppp = (float)(9.81 * RHO * height * height / 8);
            // ratio runs from 1 in very shallow water (a near 0) to 0.5 in deep water (large a).
            // With angle 0 and ratio 0.5: Sxx = ppp × (0.5 + 0.5 − 0.5) = 0.5·ppp, while Sxy and
            // Syy are 0.
            float ratio = (float)(1 + a / Math.Sinh(a)) / 2;

            //*** Radiation Stress SXX Component
            Sxx = (float)(ppp * (ratio * Math.Pow(Math.Cos(angle), 2) + ratio - 0.5));

            //*** Radiation Stress SXY Component
            Sxy = (float)(ppp * (ratio * Math.Sin(2 * angle) / 2));

            //*** Radiation Stress SYY Component
            Syy = (float)(ppp * (ratio * Math.Pow(Math.Sin(angle), 2) + ratio - 0.5));
        }

        /// <summary>
        /// Reads SWAN grouped output for the rectangular window M1..M2 by N1..N2 from SwanModel,
        /// expecting one line per window position in each of nBlocks blocks. Lines over active
        /// cells fill height, direction, period, length and dissipation. Where the height is
        /// positive, the line's depth field also drives the radiation stresses.
        /// </summary>
        public void ReadSwanGroup(string fileName, IODiagnostic diag)
        {
            long lineNumber = 0;
            String strFile = Path.GetFileName(fileName);

            if (File.Exists(fileName) == false)
            {
                Console.WriteLine("Warning: The file <" + fileName + "> does not exist!");
                return;
            }

            // Each SwanModel bound is shifted up by one before being used as a Grid.Cell column or
            // row. A negative bound after the shift stops the read.
            int M1 = SwanModel.M1 + 1;
            int N1 = SwanModel.N1 + 1;
            int M2 = SwanModel.M2 + 1;
            int N2 = SwanModel.N2 + 1;
            if (M1 < 0 || N1 < 0 || M2 < 0 || N2 < 0)
            {
                return;
            }

            try
            {
                using (
                    StreamReader reader =
                        new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    lineNumber = 0;

                    // Line count of the file, used only to push the progress bar to its end after
                    // the loop.
                    FileInventory countlines = new FileInventory(Path.GetFullPath(fileName));
                    countlines.Add(strFile);
                    long nLines = countlines.GetSize(strFile);

                    diag.Text = "Reading " + strFile;

                    Console.WriteLine("Reading " + strFile);


                    string buf = "";


                    // The first non-blank, non-comment line is the first record of block 0.
                    do
                    {
                        buf = reader.ReadLine().Trim();
                        lineNumber++;
                    } while (!reader.EndOfStream && (string.IsNullOrEmpty(buf) || Utilities.Comments.Contains(buf[0])));

                    String[] op;
                    int i;

                    op = Regex.Split(buf, "[\\s,]+");
                    // Sizes the arrays to nBlocks as it stands, so the block count must already be
                    // set, for example by ReadWaveTimes.
                    ResizeArrayBlock((int)this.m_model.Grid.LC, nBlocks);

                    int m, n;

                    // Multiplies degrees into radians: 90 × π/180 = π/2.
                    double RTD = Math.PI / 180;
                    float dpt = 0;

                    //*** Loop Time Intervals
                    diag.Reset(nBlocks);

                    // Stops early at end of file or when Utilities.AskToESC returns true.
                    for (int b1 = 0; b1 < nBlocks && !reader.EndOfStream; b1++)
                    {
                        if (Utilities.AskToESC("Loading Data...")) break;
                        //*** Loop Rows
                        for (n = N1; n <= N2; n++)
                        {
                            // Positions are visited with rows outer and columns inner. For M1 = 1,
                            // M2 = 3, N1 = 1 and N2 = 2, successive lines map to (1,1), (2,1),
                            // (3,1), (1,2), (2,2), (3,2).
                            for (m = M1; m <= M2; m++) //****  Loop Columns
                            {
                                Cell cell = this.m_model.Grid.Cell(m, n);
                                // A position outside the active grid still holds a line in the
                                // file, so it is not parsed but its line is still read past below.
                                if (cell != null && op != null && op.Length > 4)
                                {
                                    i = cell.ID - 1;
                                    this.WaveCells[i] = true;
                                    float.TryParse(op[0], out Height[b1][i]);
                                    float.TryParse(op[1], out Direction[b1][i]);
                                    float.TryParse(op[2], out Period[b1][i]);
                                    float.TryParse(op[3], out Length[b1][i]);

                                    float.TryParse(op[4], out dpt);
                                    // Dissipation is divided by RHO only when it parses; a failed
                                    // parse leaves the 0 that TryParse stores.
                                    if (float.TryParse(op[5], out Dissipation[b1][i]))
                                        Dissipation[b1][i] = Dissipation[b1][i] / RHO;
                                    // Stresses are computed only for positive heights; otherwise
                                    // Sxx, Sxy and Syy keep their earlier values.
                                    if (Height[b1][i] > 0)
                                        RadiationStresses(dpt, Height[b1][i], Direction[b1][i] * RTD,
                                            Length[b1][i], out Sxx[b1][i], out Sxy[b1][i], out Syy[b1][i]);
                                }

                                //*** Read the Next Line of data
                                buf = reader.ReadLine();
                                lineNumber++;
                                if (buf != null)
                                {
                                    // At end of file op keeps the last line, so any remaining
                                    // positions in the window reuse it.
                                    op = Regex.Split(buf.Trim(), "[\\s,]+");
                                }
                            }
                        }

                        if (b1 % 50 == 0)
                        {
                            diag.Text = "Reading Block " + b1;
                        }

                        diag.MoveForward(b1);

                        // A steady run keeps only the first block.
                        if (ISSTEAD == 1)
                        {
                            return;
                        }
                    }

                    diag.MoveForward(nLines);
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Reads SWAN table output for nBlocks blocks of nSWNLOC lines and puts each line into the
        /// grid cell that contains its point. It can then interpolate each block over all cells. A
        /// line with more than seven fields carries its own x and y in fields 7 and 8. A shorter
        /// line is matched to the XCEL/YCEL entry at the same position.
        /// </summary>
        public void ReadSwanTable(string fileName, bool isInterpolate = false, int iOpt = -1, IODiagnostic diag = null)
        {
            if (File.Exists(fileName) == false)
            {
                Console.WriteLine("Warning: The file <" + fileName + "> does not exist!");
                return;
            }

            double RTD = Math.PI / 180;

            try
            {
                using (
                    StreamReader reader =
                        new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // diag is used here before anything else, so callers must pass one despite the
                    // null default.
                    diag.Text = "Reading " + Path.GetFileName(fileName);
                    // Logging is switched off for the block loop and turned back on after it.
                    diag.isWriteLog = false;

                    try
                    {
                        Console.WriteLine("Reading swan_tbl.inp");


                        string buf = "";

                        do
                        {
                            buf = reader.ReadLine().Trim().ToUpper();
                        } while (!reader.EndOfStream &&
                                 (string.IsNullOrEmpty(buf) || Utilities.Comments.Contains(buf[0])));

                        // Sizes the arrays to the block count already set, which also bounds the
                        // loop below.
                        ResizeArrayBlock(m_model.Grid.LC, nBlocks);

                        String[] op = Regex.Split(buf, "[\\s,]+");

                        float dpt = 0;
                        float x1, y1;
                        bool bIn = false;
                        int m = 0;

                        diag.Reset(nBlocks);

                        for (int b1 = 0; b1 < nBlocks && !reader.EndOfStream; b1++)
                        {
                            diag.Text = "Reading " + Path.GetFileName(fileName) + ", Block: " + b1;

                            for (int id = 0; id < nSWNLOC; id++)
                            {
                                if (op.Length > 7)
                                {
                                    float.TryParse(op[6], out x1);
                                    float.TryParse(op[7], out y1);

                                    // Linear search over all cells using IsPointInside, where the
                                    // first containing cell wins. bIn is reset for every cell, so
                                    // it stays true only after the break. Each block costs up to
                                    // LC tests per line.
                                    foreach (Cell cell in m_model.Grid.Cells)
                                    {
                                        bIn = false;
                                        if (cell.IsPointInside(x1, y1))
                                        {
                                            m = cell.ID - 1;
                                            bIn = true;
                                            break;
                                        }
                                    }

                                    if (bIn)
                                    {
                                        if (op.Length > 5)
                                        {
                                            WaveCells[m] = true;

                                            float.TryParse(op[0], out Height[b1][m]);
                                            float.TryParse(op[1], out Direction[b1][m]);
                                            float.TryParse(op[2], out Period[b1][m]);
                                            float.TryParse(op[3], out Length[b1][m]);
                                            float.TryParse(op[4], out dpt);
                                            float.TryParse(op[5], out Dissipation[b1][m]);

                                            // Dissipation is divided by RHO; with RHO = 1025, a
                                            // value of 2.05 becomes 0.002.
                                            Dissipation[b1][m] = Dissipation[b1][m] / RHO;
                                            if (Height[b1][m] > 0)
                                            {
                                                RadiationStresses(dpt, Height[b1][m], Direction[b1][m] * RTD,
                                                    Length[b1][m], out Sxx[b1][m], out Sxy[b1][m], out Syy[b1][m]);
                                            }
                                        }
                                    }

                                    buf = reader.ReadLine();

                                    if (buf != null)
                                    {
                                        op = buf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    }
                                }

                                else
                                {
                                    // The point comes from XCEL/YCEL at index id, so table lines
                                    // must follow the order of the location file.
                                    bIn = false;
                                    //*** if len(op)=6, unstructured grid
                                    foreach (Cell cell in m_model.Grid.Cells)
                                    {
                                        if (cell.IsPointInside(XCEL[id], YCEL[id]))
                                        {
                                            m = cell.ID - 1;
                                            bIn = true;
                                            break;
                                        }
                                    }

                                    if (bIn)
                                    {
                                        // Lines with fewer than six fields match a cell but set
                                        // nothing.
                                        if (op.Length > 5)
                                        {
                                            WaveCells[m] = true;

                                            float.TryParse(op[0], out Height[b1][m]);
                                            float.TryParse(op[1], out Direction[b1][m]);
                                            float.TryParse(op[2], out Period[b1][m]);
                                            float.TryParse(op[3], out Length[b1][m]);
                                            float.TryParse(op[4], out dpt);
                                            float.TryParse(op[5], out Dissipation[b1][m]);

                                            Dissipation[b1][m] = Dissipation[b1][m] / RHO;
                                            if (Height[b1][m] > 0)
                                            {
                                                RadiationStresses(dpt, Height[b1][m], Direction[b1][m] * RTD,
                                                    Length[b1][m], out Sxx[b1][m], out Sxy[b1][m],
                                                    out Syy[b1][m]);
                                            }
                                        }
                                    }

                                    buf = reader.ReadLine();

                                    if (buf != null)
                                    {
                                        op = buf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    }
                                }
                            }

                            // Interpolation runs after each block is complete, using only that
                            // block's values.
                            if (isInterpolate)
                            {
                                diag.Text = "Block: " + b1 + ", Interpolating data...";
                                Grid_InterpolateWV(b1);
                            }

                            diag.MoveForward(b1);
                        }

                        if (ISSTEAD == 1)
                        {
                            return;
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures inside the block loop are reported here, and the method then
                        // turns logging back on.
                        Console.WriteLine("Failed to Read_SWAN_TBL: " + e.Message);
                    }

                    diag.isWriteLog = true;
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Smooths block idx over the whole grid. It copies each cell's center and five wave values
        /// into scratch arrays, then replaces each cell's value with an inverse-distance
        /// interpolation of that copy, so the result does not depend on the order cells are
        /// updated. Sxx, Sxy and Syy are left as they were.
        /// </summary>
        public void Grid_InterpolateWV(int idx)
        {
            double xmax = double.MinValue;
            double ymax = double.MinValue;
            double xmin = double.MaxValue;
            double ymin = double.MaxValue;

            double xTem, yTem, tem_radius;

            int LC = m_model.Grid.LC;

            double[] _X = new double[LC];
            double[] _Y = new double[LC];
            float[][] _F = null;

            ArrayResize.Resize2D(ref _F, 5, LC);

            // XCEL and YCEL must hold at least one point, since Min and Max throw on an empty
            // sequence.
            xmin = XCEL.Min();
            xmax = XCEL.Max();
            ymin = YCEL.Min();
            ymax = YCEL.Max();

            // The radius is a quarter of the longer side of the points' bounding box. For x from 0
            // to 1000 and y from 0 to 400, it is 1000 / 4 = 250.
            xTem = xmax - xmin;
            yTem = ymax - ymin;
            if (xTem > yTem)
            {
                tem_radius = xTem / 4;
            }
            else
            {
                tem_radius = yTem / 4;
            }

            int i = 0;
            // i follows enumeration order while idx0 uses the cell ID, so the scratch arrays hold
            // one entry per enumerated cell. A null entry leaves zeros in its slot.
            foreach (Cell cell in m_model.Grid.Cells)
            {
                if (cell != null)
                {
                    int idx0 = cell.ID - 1;
                    _X[i] = cell.Xc;
                    _Y[i] = cell.Yc;
                    _F[0][i] = Height[idx][idx0];
                    _F[1][i] = Direction[idx][idx0];
                    _F[2][i] = Period[idx][idx0];
                    _F[3][i] = Length[idx][idx0];
                    _F[4][i] = Dissipation[idx][idx0];
                }

                i++;
            }

            foreach (Cell cell in m_model.Grid.Cells)
            {
                int idx0 = cell.ID - 1;

                for (int k = 0; k < 5; k++)
                {
                    // Field k selects which of the five scratch arrays is interpolated and which
                    // wave field receives the result.
                    float tempValue = Interpolation2D.Interpolate_XYZ_Field(cell.Xc, cell.Yc, _X, _Y, _F[k],
                        0, tem_radius, Interpolation2D.PowerInvDist, 0, Interpolation2D.nQuads);

                    if (k == 0)
                    {
                        Height[idx][idx0] = tempValue;
                    }
                    else if (k == 1)
                    {
                        Direction[idx][idx0] = tempValue;
                    }
                    else if (k == 2)
                    {
                        Period[idx][idx0] = tempValue;
                    }
                    else if (k == 3)
                    {
                        Length[idx][idx0] = tempValue;
                    }
                    else if (k == 4)
                    {
                        Dissipation[idx][idx0] = tempValue;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the SWAN output point coordinates. Leading blank or comment lines are skipped,
        /// every remaining line counts as one point, and x and y come from the first two fields.
        /// </summary>
        public void ReadSwanLocation(string fileName, IODiagnostic diag)
        {
            if (this.m_model == null)
            {
                return;
            }

            if (!File.Exists(fileName))
            {
                Console.WriteLine("Warning: The file <" + fileName + "> does not exist!");
                return;
            }

            diag.Text = "Reading " + Path.GetFileName(fileName);

            string[] op;
            var dum = File.ReadAllLines(fileName);

            int i = 0;
            int mq = dum.Length;
            while (i < mq && (string.IsNullOrEmpty(dum[i]) || Utilities.Comments.Contains(dum[i][0]))) i++;
            // For example, three comment lines followed by ten point lines give nSWNLOC = 10.
            // Blank lines after the first point are counted as points too.
            nSWNLOC = mq - i;

            ArrayResize.Resize1D(ref XCEL, nSWNLOC);
            ArrayResize.Resize1D(ref YCEL, nSWNLOC);

            diag.Reset(nSWNLOC);

            for (int m = 0; m < nSWNLOC; m++)
            {
                op = Regex.Split(dum[m + i].Trim(), "[\\s,]+");
                // A line with fewer than two fields keeps the current coordinates, and
                // ParseDblSafe also falls back to them on a bad number.
                if (op.Length > 1)
                {
                    XCEL[m] = Utilities.ParseDblSafe(op[0], XCEL[m]);
                    YCEL[m] = Utilities.ParseDblSafe(op[1], YCEL[m]);
                }

                diag.MoveForward(m);
            }
        }

        /// <summary>
        /// Replaces the wave-cell mask with the cells listed as I, J pairs, one per data line,
        /// ignoring positions outside the grid. When the file is missing, the current mask is kept,
        /// which after ResizeArray marks every cell.
        /// </summary>
        public void ReadWaveCells(string fileName, IODiagnostic diag)
        {
            string buf = "";
            string buf2 = "";

            if (this.m_model == null)
            {
                return;
            }

            if (!File.Exists(fileName))
            {
                Console.WriteLine("Error: The file <" + fileName + "> does not exist!  Using all cells for waves.");
                return;
            }

            try
            {
                using (
                    StreamReader reader =
                        new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))

                {
                    diag.Text = "Reading " + Path.GetFileName(fileName);
                    do
                    {
                        buf = reader.ReadLine().Trim();
                    } while (!reader.EndOfStream && (string.IsNullOrEmpty(buf) || Utilities.Comments.Contains(buf[0])));

                    String[] op = Regex.Split(buf, "[\\s,]+");

                    // A new array starts all false, so only listed cells end up marked.
                    WaveCells = new bool[m_model.Grid.LC];

                    int mR;
                    // The first data line is handled here because the header loop already consumed
                    // it.
                    int tc = Utilities.ParseInt(op[0], 0);
                    int tr = Utilities.ParseInt(op[1], 0);

                    Cell cell = m_model.Grid.Cell(tc, tr);
                    if (cell != null)
                    {
                        WaveCells[cell.ID - 1] = true;
                    }

                    while (!reader.EndOfStream)
                    {
                        try
                        {
                            mR = InputUtilities.ReadDataLine(reader, out op, out buf2);
                            tc = Utilities.ParseInt(op[0], 0);
                            tr = Utilities.ParseInt(op[1], 0);

                            cell = m_model.Grid.Cell(tc, tr);

                            if (cell != null)
                            {
                                WaveCells[cell.ID - 1] = true;
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure on one line is logged, and the remaining lines are still
                            // read.
                            Console.WriteLine("Error when reading the file <" + fileName + ">. " + e.Message);
                        }
                    }
                }
            }

            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        #endregion

        #region Write methods

        /// <summary>
        /// Writes all five wave fields of each block for each cell, in Grid.Cells order, under a
        /// comment header. Each line holds column, row and five values in E4 format, the
        /// seven-field layout ReadWaveXXX accepts.
        /// </summary>
        public void WriteWaves(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!m_model.Grid.IsReady)
            {
                return;
            }

            try
            {
                // The file name is lower-cased before opening.
                using (StreamWriter fout = new StreamWriter(fileName.ToLower()))
                {
                    fout.WriteLine("C ** {0}, WAVE.INP Wave Data File, ", m_model.RunTitle);
                    fout.WriteLine("C ** Specify Information For Wave-Current Boundary Layer and Wave Induced Flow");
                    fout.WriteLine("C ** ");
                    fout.WriteLine("C ** I   J    WVHEI    WANGLE    WVPER    WVLEN    WVDISP");
                    fout.WriteLine("C ** ");
                    fout.WriteLine("C **  I,J Cell Indices");
                    fout.WriteLine("C ** ");
                    fout.WriteLine("C **  WVHEI  = Wave Height (m)");
                    fout.WriteLine("C **  WANGLE    = Wave Angle (Degrees from East)");
                    fout.WriteLine("C **  WVPER    = Wave Period (seconds)");
                    fout.WriteLine("C **  WVLEN    = Wave Length (meters)");
                    fout.WriteLine("C **  WVDISP = Wave Energy Dissipation in (m/s)**3");
                    fout.WriteLine("C ** ");

                    // Every block is written in turn, from 0 to nBlocks - 1.
                    for (int mz = 0; mz < nBlocks; mz++)
                    {
                        for (int m = 0; m < m_model.Grid.LC; m++)
                        {
                            Cell cell = m_model.Grid.Cells[m];
                            if (cell != null)
                            {
                                int ij = cell.ID - 1;
                                // NaN or negative heights are written as 0; the other fields are
                                // written as stored.
                                float wi = float.IsNaN(Height[mz][ij]) || Height[mz][ij] < 0 ? 0 : Height[mz][ij];

                                fout.WriteLine(" {0,5:D} {1,5:D} {2,14:E4} {3,14:E4} {4,14:E4} {5,14:E4} {6,14:E4}",
                                    cell.Col, cell.Row, wi, Direction[mz][ij],
                                    Period[mz][ij],
                                    Length[mz][ij], Dissipation[mz][ij]);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Writes one time per line. With fewer than two blocks or times, it replaces Times with
        /// the run's TBEGIN and TEND and writes those two values.
        /// </summary>
        public void WriteWaveTimes(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!m_model.Grid.IsReady)
            {
                return;
            }

            try
            {
                using (StreamWriter fout = new StreamWriter(fileName.ToLower()))
                {
                    fout.WriteLine("C ** {0}, WAVETIME.INP Time Series FILE, ", m_model.RunTitle);
                    fout.WriteLine("C ** JULIAN DAYS CORRESPONDING TO EXTR. WIND FILES");
                    fout.WriteLine("C ** FOR SWAN MODEL RUN IN CASE OF UNSTEADY WAVES");

                    // For example, nBlocks = 1 writes TBEGIN and TEND, so a steady case still gets
                    // a two-line time file.
                    if (nBlocks < 2 || Times == null || Times.Length < 2)
                    {
                        Times = new double[2];
                        Times[0] = m_model.Timing.TBEGIN;
                        Times[1] = m_model.Timing.TEND;
                        fout.WriteLine(" {0,12:F6}", Times[0]);
                        fout.WriteLine(" {0,12:F6}", Times[1]);

                    }
                    else if (Times != null)
                    {
                        // Stops at whichever of nBlocks and Times.Length is smaller.
                        for (int i = 0; i < nBlocks && i < Times.Length; i++)
                        {
                            fout.WriteLine(" {0,12:F6}", Times[i]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Writes the column and row of each marked cell, the pair layout ReadWaveCells reads.
        /// </summary>
        public void WriteWaveCells(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!m_model.Grid.IsReady)
            {
                return;
            }

            try
            {
                using (StreamWriter fout = new StreamWriter(fileName.ToLower()))
                {
                    fout.WriteLine("C ** {0}, wavecells.inp Time Series FILE, ", m_model.RunTitle);
                    fout.WriteLine("C ** Define a list of Wave Computational Cells if ISWAVE>0 and Using a Subset of Cells");
                    fout.WriteLine("C ** I    J");
                    foreach (Cell cell in m_model.Grid.Cells)
                    {
                        if (cell == null || !WaveCells[cell.ID - 1]) continue;

                        fout.WriteLine(" {0,5:D} {1,5:D}", cell.Col, cell.Row);
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Writes the center x and y of each marked cell with three decimals, in Grid.Cells order,
        /// one point per line as ReadSwanLocation reads them. It writes nothing when the grid is
        /// not ready or the mask is empty.
        /// </summary>
        public void WriteSwanLOC(string fileName, IODiagnostic diag)
        {
            if (!m_model.Grid.IsReady || WaveCells.Length < 1)
            {
                return;
            }

            try
            {
                using (StreamWriter fout = new StreamWriter(fileName.ToLower()))
                {
                    foreach (Cell cell in m_model.Grid.Cells)
                    {
                        if (cell == null || !WaveCells[cell.ID - 1]) continue;

                        fout.WriteLine(" {0,12:F3} {1,12:F3}", cell.Xc, cell.Yc);
                    }
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        #endregion


        /// <summary>
        /// Copies another module's settings and arrays into this one. Arrays go through
        /// DeepCopyByExpressionTrees.DeepClone, while SwanModel is assigned by reference, so both
        /// modules then share one object. m_model is not copied, so the arrays keep the source
        /// module's sizes.
        /// </summary>
        public void GetDataFrom(WaveModule wave)
        {
            ISDZBR = wave.ISDZBR;
            WVDISV = wave.WVDISV;
            ISWCBL = wave.ISWCBL;
            WVPRD = wave.WVPRD;
            ISWRSR = wave.ISWRSR;
            ISWRSI = wave.ISWRSI;
            WVLCAL = wave.WVLCAL;
            WVLSH = wave.WVLSH;
            WVLSX = wave.WVLSX;
            ISWVSD = wave.ISWVSD;
            NTSWV = wave.NTSWV;

            ISSTEAD = wave.ISSTEAD;

            WaveCells = DeepCopyByExpressionTrees.DeepClone(wave.WaveCells);
            Times = DeepCopyByExpressionTrees.DeepClone(wave.Times);

            Height = DeepCopyByExpressionTrees.DeepClone(wave.Height);
            Direction = DeepCopyByExpressionTrees.DeepClone(wave.Direction);
            Period = DeepCopyByExpressionTrees.DeepClone(wave.Period);
            Length = DeepCopyByExpressionTrees.DeepClone(wave.Length);
            Dissipation = DeepCopyByExpressionTrees.DeepClone(wave.Dissipation);

            Sxx = DeepCopyByExpressionTrees.DeepClone(wave.Sxx);
            Sxy = DeepCopyByExpressionTrees.DeepClone(wave.Sxy);
            Syy = DeepCopyByExpressionTrees.DeepClone(wave.Syy);

            XCEL = DeepCopyByExpressionTrees.DeepClone(wave.XCEL);
            YCEL = DeepCopyByExpressionTrees.DeepClone(wave.YCEL);


            SwanModel = wave.SwanModel;

            WaveCell = wave.WaveCell;
            IFWAVE = wave.IFWAVE;
            SWANGRP = wave.SWANGRP;

            KS_Rough = wave.KS_Rough;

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

        /// <summary>
        /// Writes a [Wave] section holding only PolyFile; ReadIniFile reads it back with an empty
        /// default.
        /// </summary>
        public void WriteIniFile(StreamWriter fo)
        {
            fo.WriteLine("[Wave]");
            fo.WriteLine("PolyFile={0}", PolyFile);
        }

        public void ReadIniFile(IniFile fi)
        {
            PolyFile = fi.ReadString("Wave", "PolyFile", "");
        }

    }
}
