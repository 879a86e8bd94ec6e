/*
 * Holds the settings of a SWAN wave model tied to a parent hydrodynamic model, and writes that
 * model's grid, bathymetry, wind, vegetation, time and boundary data as SWAN text input files.
 * Construction takes timing, paths and flags from the parent, builds boundary segments from its
 * water-level boundary groups, then overrides them with any settings saved in SWAN.EE in the work
 * folder. ExportToSwan fixes the node window to export, writes each data file and then the master
 * command file that names them, and saves the settings back to SWAN.EE so a later construction
 * restores them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{ 
    //======================================================================
    public class SwanModel
    {
        // Model Settings
        public int Dimention = 1;
        /// <summary>
        /// 0 writes STAT in the master file and any other value writes NONSTAT; the same word is
        /// reused in the wind INPGRID line and the NUMERIC line.
        /// </summary>
        public int Mode = 0;
        /// <summary>
        /// Only values 1 to 3 emit a GEN line in the master file, and only 3 allows the WCAP line.
        /// </summary>
        public int GenCode = 3;
        /// <summary>
        /// Selects the GEN formulation when the master file is written: 0 gives JANSSEN with cds1
        /// and delta, 1 gives KOMEN with cds2 and stpm, 2 gives WESTH, and 3 gives KOMEN with no
        /// coefficients; values outside 0 to 3 are reset to 0 at write time.
        /// </summary>
        public int GenType = 1;
        /// <summary>
        /// Written with MinFreq and MaxFreq at the end of the CGRID line.
        /// </summary>
        public int NFreq = 24;
        public float MinFreq = 0.035f;
        public float MaxFreq = 0.505f;
        public bool IsQuadruplet = true;
        public bool IsTriad = true;
        public bool IsCartesian = true;
        public bool IsFriction = true;
        public int BotFricType = 0;
        public float Level = 0f;
        public float cfjon = 0.038f;
        public float cfw = 0.015f;
        public float kn = 0.05f;
        public float ripS = 26.5f;
        public float diameter = 0.0001f;
        /// <summary>
        /// These three tolerances are kept as percentages and scaled by 0.01 when written, so 2.0
        /// becomes 0.02 in the NUMERIC line; Convergence is written unscaled.
        /// </summary>
        public float RelTol = 2.0f;
        public float HsTol = 2.0f;
        public float Tm01Tol = 2.0f;
        public float Convergence = 98.0f;
        public int MaxIterations = 15;
        /// <summary>
        /// Written as DEPMIN with three decimals in the SET line.
        /// </summary>
        public float MinDepth = 0.05f;
        public float RHO = 1025f;
        public float Grav = 9.81f;
        /// <summary>
        /// Written unchanged as the NOR value of the SET line.
        /// </summary>
        public float North = 90.0f;
        public int WCAPType = 0;
        /// <summary>
        /// cds1 and delta are the coefficients written for GenType 0; cds2 and stpm are those
        /// written for GenType 1.
        /// </summary>
        public float cds1 = 4.5f;
        public float delta = 0.5f;
        public float cds2 = 2.36e-05f;
        public float stpm = 0.00302f;

        // Model Flags
        public string FilePath = "";
        public string FileMaster = "swan_inp.swn";
        public string FileGrid = "swan_grd.inp";
        public string FileDepth = "swan_bot.inp";
        public string FileLevel = "swan_wsel.inp";
        public string FileCurrents = "swan_vel.inp";
        public string FileTimes = "wavetime.inp";
        public string FileWinds = "wind_files.inp";
        public string FilePoints = "swan_loc.inp";
        public string FileOutput = "swan_grp.out";
        public string FileTable = "swan_tbl.out";
        public string FileVege = "swan_vege.inp";
        /// <summary>
        /// Sentinel written for nodes or cells with no valid data and given to SWAN as the EXCEPT
        /// value, so SWAN skips the same entries.
        /// </summary>
        public float Invalid = -999f;
        public DateTime BaseDate;
        /// <summary>
        /// NaN marks "not set"; GetDataFromModel fills it from the parent timing, and the value is
        /// a count of days after the base date.
        /// </summary>
        public double TimeBegin = double.NaN;
        public double TimeEnd = double.NaN;
        /// <summary>
        /// Output and wind interval in hours; it is divided by 24 wherever it advances a day count,
        /// and values of zero or less make the time and wind writers return without writing.
        /// </summary>
        public double TimeStep = 3.0;
        /// <summary>
        /// Ten flags saved as the Flags key; in this file index 0 gates the master input file,
        /// index 4 gates wind files, wind input and the quadruplet switch, and index 9 gates
        /// vegetation.
        /// </summary>
        public bool[] Used = new bool[10];

        // Model Boundaries
        public int M1, N1, M2, N2;
        /// <summary>
        /// Chooses the STD or UNS word in the PROJ line.
        /// </summary>
        public bool IsSteady = true;
        public bool IsPause = true;
        public bool IsAGROW = true;
        /// <summary>
        /// Written after AGROW on the GEN line only when IsAGROW is set.
        /// </summary>
        public float AGROW = 0.0015f;
        public bool IsWhitecapping = true;
        public string Executable = "";
        /// <summary>
        /// Wave boundary segments; null until UpdateBC runs, after which the settings writer and
        /// reader rely on the list existing.
        /// </summary>
        public List<SwanBoundary> Boundaries;

        /// <summary>
        /// Parent model used when boundaries are built and when a settings file gives an empty
        /// FilePath.
        /// </summary>
        private Model m_model;

        /// <summary>
        /// Initializes a new instance of the <see cref="SwanModel"/> class.
        /// </summary>
        /// <param name="model">parent hydrodynamic model</param>
        public SwanModel(Model model)
        {
            // m_model must be set before GetDataFromModel, because the settings reader it may call
            // creates boundaries with m_model and falls back to its AnalysisPath.
            m_model = model;
            Used = new bool[10];
            GetDataFromModel(model);
        }

        /// <summary>
        /// Updates the boundary conditions
        /// </summary>
        public void UpdateBC()
        {
            // Boundaries are built from the parent only once; a list that already holds segments,
            // for example one restored from SWAN.EE or copied from another instance, is kept as it
            // is.
            if (Boundaries != null && Boundaries.Count > 0)
                return;

            // Creating an empty list even when the parent has no level boundaries lets
            // ReadSettingsSWAN clear it and WriteSettingSWAN count it.
            Boundaries = Boundaries ?? new List<SwanBoundary>();

            // create a new boundary for each level boundary
            foreach (BoundaryGroup bc in m_model.BcGroupLevel)
            {
                SwanBoundary boundary = new SwanBoundary(m_model);

                boundary.Name = bc.Name;
                // Each level boundary group is expected to hold at least one cell of type
                // BcLevelCell; its first cell gives the segment start.
                boundary.M1 = ((BcLevelCell)bc.Cells[0]).IBBC;
                boundary.N1 = ((BcLevelCell)bc.Cells[0]).JBBC;
                // With a single cell the end indices are not set here and keep whatever the
                // SwanBoundary constructor leaves.
                if (bc.Cells.Count > 1)
                {
                    boundary.M2 = ((BcLevelCell)bc.Cells[bc.Cells.Count - 1]).IBBC;
                    boundary.N2 = ((BcLevelCell)bc.Cells[bc.Cells.Count - 1]).JBBC;
                }
                // The straight-line length is set only when both end cells exist in the grid;
                // otherwise Length keeps its constructor value.
                Cell c1 = m_model.Grid.Cell(boundary.M1, boundary.N1);
                Cell c2 = m_model.Grid.Cell(boundary.M2, boundary.N2);
                if (c1 != null && c2 != null)
                {
                    // For example, cell centres at (0, 0) and (3, 4) give a length of sqrt(9 + 16)
                    // = 5.
                    boundary.Length = Math.Sqrt(Math.Pow(c2.Xc - c1.Xc, 2.0) + Math.Pow(c2.Yc - c1.Yc, 2.0));
                }
                Boundaries.Add(boundary);
            }
        }

        /// <summary>
        /// Writes a batch script to run SWAN
        /// </summary>
        /// <param name="fileName">filename of the batch script</param>
        /// <param name="workPath">path of the working folder</param>
        /// <param name="swanExec">path of SWAN executable</param>
        /// <param name="endPause">if True, adds a PAUSE</param>
        public static bool CreateBatchScript(string fileName, string workPath, string swanExec, bool endPause)
        {
            bool RetVal = false;
            string swanArgs = "";
            try
            {
                // Writes a Windows batch file that moves into the working folder, copies the
                // master input to INPUT and starts the executable.
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    fo.WriteLine();
                    fo.WriteLine("TITLE " + workPath);
                    // The first two characters switch the drive, so "C:\work" emits "C:"; workPath
                    // must be at least two characters long.
                    fo.WriteLine(workPath.Substring(0, 2));
                    fo.WriteLine("CD \"{0}\"", workPath);
                    // The copy expects the master input under the default FileMaster name;
                    // WriteSwanInput lowercases the name it writes, and Windows file names ignore
                    // case.
                    fo.WriteLine("COPY SWAN_INP.SWN INPUT");
                    // The executable path is quoted so folders with spaces work; swanArgs is
                    // empty, so only the path is run.
                    fo.WriteLine("\"{0}\" {1}", swanExec, swanArgs);
                    if (endPause) fo.WriteLine("PAUSE");
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            RetVal = true;
            return RetVal;
        }

        /// <summary>
        /// Get Missing Parameters from the parent model
        /// </summary>
        /// <param name="model"></param>
        public void GetDataFromModel(Model model)
        {
            // Only values still unset are taken from the parent, so paths and times already set on
            // this instance are kept.
            if (string.IsNullOrEmpty(FilePath)) FilePath = model.AnalysisPath;
            BaseDate = model.Timing.DateBase;
            if (double.IsNaN(TimeBegin)) TimeBegin = model.Timing.TBEGIN;
            if (double.IsNaN(TimeEnd)) TimeEnd = model.Timing.TEND;

            // Default export window from -1 to two less than the grid counts; ExportToSwan
            // replaces it before writing, and SWAN.EE may replace it here.
            M1 = -1; N1 = -1;
            M2 = model.Grid.IC - 2;
            N2 = model.Grid.JC - 2;
            // Without a wave module the model counts as steady; otherwise ISSTEAD equal to 1 means
            // steady.
            IsSteady = model.WaveModule == null || model.WaveModule.ISSTEAD == 1;
            // The master, grid and bottom slots are on; wind follows the presence of wind series
            // and vegetation follows the parent's vegetation switch.
            Used[0] = true;
            Used[1] = true;
            Used[2] = true;
            Used[3] = !IsSteady;
            Used[4] = model.WindModule.WSER.Count > 0;
            Used[5] = model.BcGroupLevel.Count > 0;
            Used[6] = false;
            Used[7] = false;
            Used[8] = false;
            Used[9] = model.IsVegetationOn;
            // Boundaries must be built before the settings file is read, because ReadSettingsSWAN
            // clears the list and would fail if it were still null.
            UpdateBC();
            if (!string.IsNullOrEmpty(model.WorkPath))
            {
                // Settings saved by an earlier export in the work folder override what was just
                // derived from the parent.
                string fileName = Path.Combine(model.WorkPath, @"SWAN.EE");
                if (File.Exists(fileName))
                {
                    using (IniFile ini = new IniFile(fileName))
                    {
                        ReadSettingsSWAN(ini);
                    }
                }
            }
        }

        /// <summary>
        /// Updates missing parameters from another swan model
        /// </summary>
        /// <param name="sm">model to use</param>
        public void GetDataFrom(SwanModel sm)
        {
            // Model Settings
            Mode = sm.Mode;
            // Copies settings from sm field by field; cfw, stpm, North and FileVege are not
            // assigned here and keep this instance's values.
            GenCode = sm.GenCode;
            GenType = sm.GenType;

            IsAGROW = sm.IsAGROW;
            IsCartesian = sm.IsCartesian;
            IsWhitecapping = sm.IsWhitecapping;

            NFreq = sm.NFreq;
            MinFreq = sm.MinFreq;
            MaxFreq = sm.MaxFreq;

            IsQuadruplet = sm.IsQuadruplet;
            IsTriad = sm.IsTriad;
            IsFriction = sm.IsFriction;

            RelTol = sm.RelTol;
            HsTol = sm.HsTol;
            Tm01Tol = sm.Tm01Tol;
            Convergence = sm.Convergence;
            MaxIterations = sm.MaxIterations;

            MinDepth = sm.MinDepth;
            RHO = sm.RHO;

            // Model Flags
            FileGrid = sm.FileGrid;
            FileDepth = sm.FileDepth;
            FileLevel = sm.FileLevel;
            FileCurrents = sm.FileCurrents;
            FilePoints = sm.FilePoints;
            FileTimes = sm.FileTimes;
            FileWinds = sm.FileWinds;
            FilePath = sm.FilePath;
            FileMaster = sm.FileMaster;
            FileOutput = sm.FileOutput;
            FileTable = sm.FileTable;
            Invalid = sm.Invalid;

            // Model View
            M1 = sm.M1;
            N1 = sm.N1;
            M2 = sm.M2;
            N2 = sm.N2;
            BaseDate = sm.BaseDate;
            TimeBegin = sm.TimeBegin;
            TimeEnd = sm.TimeEnd;
            TimeStep = sm.TimeStep;

            // Input Files
            if (sm.Boundaries != null)
            {
                // A new list is built so later adds or removals on this instance leave sm's list
                // unchanged; when sm has no list, the current one is kept.
                Boundaries = new List<SwanBoundary>();
                foreach (SwanBoundary bc in sm.Boundaries)
                {
                    Boundaries.Add(bc);
                }
            }

            // A fresh array is filled with copies of the ten flags, so changing one instance's
            // flags later does not change the other's.
            Used = new bool[10];
            Array.Copy(sm.Used, Used, 10);
            IsSteady = sm.IsSteady;
            IsPause = sm.IsPause;
            Executable = sm.Executable;
            Grav = sm.Grav;
            AGROW = sm.AGROW;
            Level = sm.Level;
            cds1 = sm.cds1;
            cds2 = sm.cds2;
            BotFricType = sm.BotFricType;
            ripS = sm.ripS;
            cfjon = sm.cfjon;
            WCAPType = sm.WCAPType;
            delta = sm.delta;
            diameter = sm.diameter;
            Dimention = sm.Dimention;
            kn = sm.kn;
        }

        /// <summary>
        /// Exports the current model to SWAN input files at the specified path
        /// </summary>
        /// <param name="model">parent hydrodynamic model to export from</param>
        /// <param name="timeIdx">time index to export</param>
        /// <param name="diag">interface to show progress information</param>
        /// <returns>path exported</returns>
        public string ExportToSwan(Model model, int timeIdx = 0, IODiagnostic diag = null)
        {
            // Node array from GridLayer; the code reads index 0 and 1 as x and y, index 2 as the
            // value negated into depth, and index 3 greater than zero as a valid node.
            double[,,] XYC;
            // Holds the name shown if saving settings fails; it starts as the folder and becomes
            // the master file path once that file is written.
            string fileName = FilePath;

            // Show wait cursor
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // Get grid coordinates
            GridLayer.GetGridNodes(model.Grid, out XYC, out int IC, out int JC);
            // The window found here is written into the instance fields M1 to N2, so the later
            // writes and the saved settings all use it.
            GridLayer.CheckEmptyGridNodes(XYC, IC, JC, out M1, out N1, out M2, out N2);

            // Write grid file
            if (diag != null) diag.Text = string.Format("Writing '{0}'", FileGrid.ToUpper());
            // Each file goes into FilePath under its configured name, and the master file written
            // last refers to these names.
            WriteSwanGrid(model, XYC, M1, N1, M2, N2, Path.Combine(FilePath, FileGrid), diag);

            // Write bathymetry file
            if (diag != null) diag.Text = string.Format("Writing '{0}'", FileDepth.ToUpper());
            WriteSwanBottom(XYC, M1, N1, M2, N2, Path.Combine(FilePath, FileDepth), diag);

            // Write wind files
            if (Used[4])
            {
                if (diag != null) diag.Text = string.Format("Writing '{0}'", FileWinds.ToUpper());
                WriteSwanWind(model, M1, N1, M2, N2, Path.Combine(FilePath, FileWinds), diag);
            }

            // Aquatic vegetation dragging coefs
            if (Used[9])
            {
                if (diag != null) diag.Text = string.Format("Writing '{0}'", FileVege.ToUpper());
                WriteSwanVegetation(model, M1, N1, M2, N2, Path.Combine(FilePath, FileVege), diag);
            }

            // Write times file
            if (diag != null) diag.Text = string.Format("Writing '{0}'", FileTimes.ToUpper());
            WriteSwanTime(model, Path.Combine(FilePath, FileTimes), diag);

            // Write Points file
            if (diag != null) diag.Text = string.Format("Writing '{0}'", FilePoints.ToUpper());
            // Point locations are written only when a wave module exists, although the master file
            // names the points file in either case.
            if (model.WaveModule != null) model.WaveModule.WriteSwanLOC(Path.Combine(FilePath, FilePoints), diag);

            // Write master input file
            if (Used[0])
            {
                if (diag != null) diag.Text = string.Format("Writing '{0}'", FileMaster.ToUpper());
                // The master file is written after all data files.
                fileName = Path.Combine(FilePath, FileMaster);
                WriteSwanInput(model, M1, N1, M2, N2, fileName, diag);
                if (diag != null) diag.Text = "";
            }

            // Save Settings
            try
            {
                // Settings go to SWAN.EE in WorkPath, the same file GetDataFromModel reads, so the
                // next SwanModel built for this model restores them.
                using (StreamWriter fo = new StreamWriter(Path.Combine(model.WorkPath, "SWAN.EE")))
                {
                    WriteSettingSWAN(fo);
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            Cursor.Current = Cursors.Default;

            // The export folder is returned rather than a file path.
            return FilePath;
        }

        /// <summary>
        /// Writes the SWAN Master Input File
        /// </summary>
        /// <param name="fileName">file name</param>
        public void WriteSwanInput(Model model, int M1, int N1, int M2, int N2, string fileName, IODiagnostic diag)
        {
            // IC and JC are counts of meshes, one less than the node columns and rows written per
            // block; a window from 0 to 40 gives 40 meshes over 41 nodes.
            int IC = M2 - M1;
            int JC = N2 - N1;
            string t1, t2;
            int MaxLen;

            // Start and end times are BaseDate plus TimeBegin or TimeEnd days; a TimeBegin of 1.5
            // lands 36 hours after the base, so the time part reads 120000 when the base is at
            // midnight.
            DateTime tmpDate = model.Timing.DateBase;
            tmpDate = tmpDate.AddDays(TimeBegin);
            t1 = tmpDate.ToString("yyyyMMdd.HHmmss");
            tmpDate = model.Timing.DateBase;
            tmpDate = tmpDate.AddDays(TimeEnd);
            t2 = tmpDate.ToString("yyyyMMdd.HHmmss");
            // An empty title becomes "WV", and titles longer than 16 characters are cut to their
            // first 16.
            MaxLen = 16;
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName.ToLower()))
                {
                    string sTitle = string.Empty;
                    if (model.ProjectTitle == "")
                        sTitle = "WV";
                    else if (model.ProjectTitle.Length > MaxLen)
                        sTitle = model.ProjectTitle.Substring(0, MaxLen);
                    else
                        sTitle = model.ProjectTitle;
                    // PROJ gets STD or UNS from IsSteady, while MODE uses Mode, so the two fields
                    // are set independently.
                    string md = IsSteady ? "STD" : "UNS";
                    fo.WriteLine("PROJ '{0}' '{1}'", sTitle, md);
                    fo.WriteLine();
                    fo.WriteLine();

                    string modeBrief = Mode == 0 ? "STAT" : "NONSTAT";
                    fo.Write("MODE {0} ", modeBrief);
                    // Dimention 0 writes MODE without the TWOD keyword.
                    sTitle = Dimention == 0 ? "" : "TWOD";
                    fo.WriteLine("{0}", sTitle);

                    // Get Average Bottom Elevation (Approx)
                    int cnt = 0;
                    // Sums BELV plus Depth over cells whose Depth exceeds model.HOFF; with no such
                    // cells the sum stays 0 and the level is just the Level offset.
                    float belv = 0f;
                    foreach (Cell c in model.Grid.Cells)
                    {
                        if (c != null && c.Depth > model.HOFF)
                        {
                            cnt++;
                            belv += c.BELV + c.Depth;
                        }
                    }
                    // For example, cells with BELV -3 and Depth 4 and with BELV -1 and Depth 2
                    // each give 1, so the mean is 1 and a Level of 0.5 writes SET LEVEL=1.500.
                    if (cnt > 0) belv = belv / (float)cnt;
                    if (IsCartesian)
                        fo.WriteLine("SET NOR = {0}  DEPMIN = {1:F3} MAXMES = 1000  MAXERR = 3  INRHOG = 1  CART", North, MinDepth);
                    else
                        fo.WriteLine("SET NOR = {0}  DEPMIN = {1:F3} MAXMES = 1000  MAXERR = 3  INRHOG = 1  NAUT", North, MinDepth);
                    fo.WriteLine("SET LEVEL={0:F3}  GRAV = {1}  RHO = {2:F1}", belv + Level, Grav, RHO);
                    fo.WriteLine();
                    // The curvilinear grid uses Invalid for both excluded coordinates, matching
                    // the value WriteSwanGrid writes for invalid nodes.
                    fo.WriteLine("CGRID CURV {0} {1} EXCEPT {2} {3} CIRCLE {4} {5} {6}", IC, JC, Invalid, Invalid, NFreq, MinFreq, MaxFreq);
                    // The grid file holds the x block first and the y block second, in the row
                    // order WriteSwanGrid uses.
                    fo.WriteLine("READINP COORD 1.0 '{0}' 1 2 FREE", FileGrid);
                    fo.WriteLine();
                    fo.WriteLine("INPGRID BOTTOM CURV  0.0 0.0  {0} {1} EXCEPT {2}", IC, JC, Invalid);
                    fo.WriteLine("READINP BOTTOM 1 '{0}' 1 2 FREE", FileDepth);
                    fo.WriteLine();
                    // Wind is declared as a series of gridded files from t1 to t2 every TimeStep
                    // hours, listed in the file written by WriteSwanWind.
                    if (Used[4])
                    {
                        fo.Write("INPGRID WIND CURV  0.0 0.0  {0} {1} EXCEPT {2}", IC, JC, Invalid);
                        fo.WriteLine(" {0} {1} {2} HR {3}", modeBrief, t1, TimeStep, t2);
                        fo.WriteLine("READGRID WIND 1.0 SERIES '{0}' 1 1 FREE", FileWinds);
                        fo.WriteLine();
                    }
                    fo.WriteLine("INITIAL DEFAULT");
                    fo.WriteLine();

                    // BOUNDARY CONDITIONS -------------------------
                    if (Boundaries != null)
                    {
                        foreach (SwanBoundary bc in Boundaries)
                        {
                            // Kind 0 segments are skipped, Kind 1 writes uniform parameters, and
                            // any other value writes per-point spectrum files.
                            if (bc.Kind > 0)
                            {
                                // Boundary cell indices are moved so they count from the exported
                                // window's origin (M1, N1). The clamp compares the moved index
                                // with the window spans M2-M1/N2-N1. For example, with M1=2,
                                // M2=50 and bc.M2=60, n2 becomes 58 and is then clamped to 48.
                                int n1 = bc.M1 - M1;
                                int n2 = bc.M2 - M1;
                                if (n2 > M2 - M1) n2 = M2 - M1;
                                int n3 = bc.N1 - N1;
                                int n4 = bc.N2 - N1;
                                if (n4 > N2 - N1) n4 = N2 - N1;

                                if (bc.Kind == 1)
                                {
                                    fo.WriteLine("BOUND SEGMENT IJ {0} {1} {2} {3} UNIFORM PAR {4} {5} {6} {7}",
                                        n1, n3, n2, n4, bc.Hs, bc.Tp, bc.Dm, bc.Dsp);
                                }
                                else
                                {
                                    // Each point adds its distance along the segment, its file
                                    // name and its sequence value; FileNames and Seq must be at
                                    // least as long as Distance.
                                    fo.Write("BOUND SEGMENT IJ {0} {1} {2} {3} VAR FILE", n1, n3, n2, n4);
                                    for (int i = 0; i < bc.Distance.Length; i++)
                                    {
                                        fo.Write(" {0} '{1}' {2}", bc.Distance[i], bc.FileNames[i], bc.Seq[i]);
                                    }
                                    fo.WriteLine();
                                }
                            }
                        }
                    }
                    // ----------------------------------------

                    fo.WriteLine();

                    // WIND INPUT
                    if (GenCode > 0 && GenCode < 4)
                    {
                        // The out-of-range reset changes the field itself, so the corrected
                        // GenType is also saved to SWAN.EE.
                        if (GenType < 0 || GenType > 3) GenType = 0;
                        string th = "KOMEN";
                        float c1 = cds2;
                        float c2 = stpm;
                        // GenType 1 keeps the KOMEN defaults set above; GenType 0 swaps in JANSSEN
                        // and its own two coefficients.
                        if (GenType == 0)
                        {
                            th = "JANSSEN";
                            c1 = cds1;
                            c2 = delta;
                        }
                        else if (GenType == 2)
                        {
                            th = "WESTH";
                        }
                        // Coefficients are written only for GenType 0 and 1; GenType 3 therefore
                        // writes KOMEN with no coefficients.
                        if (GenType < 2)
                        {
                            fo.Write("GEN{0} {1} {2} {3} ", GenCode, th, c1, c2);
                        }
                        else
                        {
                            fo.Write("GEN{0} {1} ", GenCode, th);
                        }
                        // The AGROW term is appended to the same GEN line before it ends.
                        if (IsAGROW) fo.Write("AGROW {0}", AGROW);
                        fo.WriteLine();
                    }
                    // Whitecapping is written only with GEN3; WCAPType 0 gives KOMEN and any other
                    // value WESTH.
                    if (GenCode == 3 && IsWhitecapping)
                    {
                        string th = WCAPType == 0 ? "KOMEN" : "WESTH";
                        fo.WriteLine("WCAP {0}", th);
                    }
                    // The quadruplet switch follows whether wind files are used, replacing the
                    // stored IsQuadruplet value, which is then saved in that state.
                    IsQuadruplet = Used[4];
                    if (IsQuadruplet)
                        fo.WriteLine("QUADRUPL");
                    else
                        fo.WriteLine("OFF QUAD");

                    if (IsFriction) fo.WriteLine("FRICTION");
                    if (IsTriad) fo.WriteLine("TRIADS");

                    fo.WriteLine();
                    fo.WriteLine("PROP BSBT ");
                    fo.WriteLine();
                    // The three tolerances are scaled from percent, so defaults of 2.0 write 0.02,
                    // and the mode word and MaxIterations follow Convergence.
                    fo.WriteLine("NUMERIC ACCUR {0} {1} {2} {3} {4} {5}", RelTol * 0.01, HsTol * 0.01, Tm01Tol * 0.01, Convergence, modeBrief, MaxIterations);
                    fo.WriteLine();
                    fo.WriteLine("QUANTITY HSWELL FSWELL=0.2 ");

                    fo.WriteLine();
                    // The plant density grid and the vegetation classes are written only when the
                    // vegetation flag is on, matching the density file ExportToSwan writes.
                    if (Used[9])
                    {
                        fo.WriteLine("INPGRID NPLANTS CURV  0.0 0.0  {0} {1} EXCEPT {2}", IC, JC, Invalid);
                        fo.WriteLine("READINP NPLANTS 1 '{0}' 1 2 FREE", FileVege);
                        foreach (Vegetation veg in model.HydroModule.VegClasses)
                        {
                            // A class is emitted only when height, density, diameter and SCVeg are
                            // all positive; other classes are left out of the file.
                            if (veg.Height > 0 && veg.Density > 0 && veg.Diameter > 0 && veg.SCVeg > 0)
                            {
                                fo.WriteLine("VEGETAT {0} {1} {2} {3} ", veg.Height, veg.Diameter, veg.Density, veg.SCVeg);
                            }
                        }
                    }
                    fo.WriteLine();
                    fo.WriteLine();
                    // The output group covers the whole computational grid from 0 to IC and 0 to
                    // JC meshes.
                    fo.WriteLine("GROUP 'GRD' SUBGRID 0 {0}  0 {1}", IC, JC);
                    fo.WriteLine("TABLE 'COMPGRID' HEADER '{2}' HS PDIR RTP WLEN DEPTH DISSIP OUT {0} {1} HR", t1, TimeStep, FileOutput);
                    fo.WriteLine();

                    // Point output reads locations from the points file and writes a table at each
                    // output interval starting at t1.
                    fo.WriteLine("POINTS 'LOC' FILE '{0}'", FilePoints);
                    fo.WriteLine("TABLE 'LOC' HEAD '{2}' HS PDIR RTP WLEN DEPTH DISSIP XP YP OUT {0} {1} HR", t1, TimeStep, FileTable);
                    fo.WriteLine();
                    // A stationary computation at t1 comes first, then a run from t1 to t2 in
                    // TimeStep-hour steps.
                    fo.WriteLine("COMPUTE STAT {0}", t1);
                    fo.WriteLine("COMPUTE {0} {1} HR {2}", t1, TimeStep, t2);
                    fo.WriteLine();
                    fo.WriteLine("STOP");
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Writes the SWAN time file
        /// </summary>
        /// <param name="fileName">file name</param>
        public void WriteSwanTime(Model model, string fileName, IODiagnostic diag)
        {
            // Times are days from the base date, the same unit as TimeBegin and TimeEnd.
            double currTime = TimeBegin;
            // A zero or negative step would never advance the loop, so no file is written in that
            // case.
            if (TimeStep <= 0.0) return;
            // Hours are converted to days; the default 3 hours gives 0.125.
            double Ts = TimeStep / 24.0;

            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    fo.WriteLine("* JULIAN DAYS CORRESPONDING TO EXTR. WIND FILES");
                    fo.WriteLine("* FOR SWAN MODEL RUN IN CASE OF UNSTEADY WAVES");
                    // Both ends are included: TimeBegin 0, TimeEnd 1 and a 3-hour step write 9
                    // values from 0.0000 to 1.0000.
                    while (currTime <= TimeEnd)
                    {
                        fo.WriteLine("{0:F4}", currTime);
                        currTime += Ts;
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Writes the SWAN wind file
        /// </summary>
        /// <param name="fileName">file name</param>
        public void WriteSwanWind(Model model, int M1, int N1, int M2, int N2, string fileName, IODiagnostic diag)
        {
            // The wind array covers the full model grid, not only the export window, so window
            // indices used by WriteSwanVectors must fall inside it.
            int IC = model.Grid.IC;
            int JC = model.Grid.JC;

            float[] vals;
            // The last index holds the two wind components: 0 for U and 1 for V.
            float[,,] wind = new float[IC + 1, JC + 1, 2];

            // Interpolation weights are created on first use and stored on the wind module, so
            // later exports reuse them.
            if (model.WindModule.WindMap == null)
                model.WindModule.WindMap = new EFDC_Weight(model.Grid, model.Timing, model.NWSER, model.WindModule.WSER);
            EFDC_Weight wm = model.WindModule.WindMap;

            // Calc Time Step
            if (TimeStep <= 0.0) return;
            // Wind snapshots follow the same day sequence as WriteSwanTime, so the list of wind
            // files lines up with the times file.
            double dt = TimeStep / 24.0;
            double currDate = TimeBegin;
            double end = TimeEnd;
            int cnt = 0;
            try
            {
                // The list file names one wind file per time step in order; the finally block
                // below closes it even when the loop throws.
                StreamWriter fm = new StreamWriter(fileName.ToLower());
                try
                {
                    while (currDate <= end)
                    {
                        // Pressing Escape ends the loop early, leaving the list and wind files
                        // written so far.
                        if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                            break;
                        // Each time step starts from zero because the series contributions below
                        // are summed into the array.
                        Array.Clear(wind, 0, wind.Length);

                        for (int n = 0; n < model.WindModule.WSER.Count; n++)
                        {
                            WindDataSeries ws = model.WindModule.WSER[n];
                            {
                                // Components of series n at the current day; a null result adds
                                // nothing to any cell for that series.
                                float[] yy = ws.GetComponents(currDate);
                                // Weights of series n for each cell at this time, indexed by cell
                                // ID.
                                vals = wm.Weights(currDate, n);
                                for (int i = 0; i < IC; i++)
                                {
                                    for (int j = 0; j < JC; j++)
                                    {
                                        Cell c = model.Grid.Cell(i, j);
                                        if (c != null && yy != null)
                                        {
                                            // Cell IDs are taken as starting at 1, so ID 1 reads
                                            // weight slot 0; each cell's wind is the sum over
                                            // series of weight times component.
                                            int uu = c.ID - 1;
                                            wind[i, j, 0] += vals[uu] * yy[0];
                                            wind[i, j, 1] += vals[uu] * yy[1];
                                        }
                                        else if (c == null)
                                        {
                                            // Positions with no grid cell are set to zero wind.
                                            wind[i, j, 0] = 0f;
                                            wind[i, j, 1] = 0f;
                                        }
                                    }
                                }
                            }
                        }

                        // Files are numbered from 1 with three digits, so the first is
                        // wind_001.dat, and are written into FilePath.
                        string fn = string.Format("wind_{0:D3}.dat", (cnt + 1));
                        string hdr = string.Format("* WIND (U,V) AT DAY = {0}", currDate);
                        // Only the export window of the array is written, U block first and then V
                        // block.
                        WriteSwanVectors(wind, M1, N1, M2, N2, Path.Combine(FilePath, fn), hdr, diag);

                        // The list stores bare file names, relative to the folder the files were
                        // written to.
                        fm.WriteLine("{0}", fn);
                        currDate += dt;
                        cnt++;
                    }
                }
                finally
                {
                    // Closes the list file on both normal exit and error.
                    if (fm != null) ((IDisposable)fm).Dispose();
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        public void WriteSwanGrid(Model model, double[,,] XYC, int M1, int N1, int M2, int N2, string fileName, IODiagnostic diag)
        {
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    // The star lines are comments for SWAN and record the mesh counts and the
                    // sentinel used in this file.
                    fo.WriteLine("* CGRID CURV {0} {1} EXC {2} {3}", M2 - M1, N2 - N1, Invalid, Invalid);
                    fo.WriteLine("*");
                    // Rows run from N2 down to N1 and columns from M1 to M2, the order shared by
                    // all grid writers here; this block holds x values.
                    for (int j = N2; j >= N1; j--)
                    {
                        for (int i = M1; i <= M2; i++)
                            fo.Write(" {0}", XYC[i, j, 3] > 0 ? XYC[i, j, 0] : Invalid);
                        fo.WriteLine();
                    }
                    // The y block follows in the same order, with Invalid wherever the node flag
                    // is not positive.
                    for (int j = N2; j >= N1; j--)
                    {
                        for (int i = M1; i <= M2; i++)
                            fo.Write(" {0}", XYC[i, j, 3] > 0 ? XYC[i, j, 1] : Invalid);
                        fo.WriteLine();
                    }
                }

            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        public void WriteSwanBottom(double[,,] XYC, int M1, int N1, int M2, int N2, string fileName, IODiagnostic diag)
        {
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    // Depth is the negated node value with two decimals; invalid nodes write the
                    // sentinel with one decimal.
                    fo.WriteLine("* INPGRID BOTTOM 0.0 0.0 {0} {1} EXCEPT {2}", M2 - M1, N2 - N1, Invalid);
                    fo.WriteLine("*");
                    for (int j = N2; j >= N1; j--)
                    {
                        for (int i = M1; i <= M2; i++)
                        {
                            // A node value of -4.25 is written as depth 4.25, so values above zero
                            // become negative depths.
                            if (XYC[i, j, 3] > 0)
                                fo.Write(" {0:F2}", -XYC[i, j, 2]);
                            else
                                fo.Write(" {0:F1}", Invalid);
                        }
                        fo.WriteLine();
                    }
                }

            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        public void WriteSwanVegetation(Model model, int M1, int N1, int M2, int N2, string fileName, IODiagnostic diag)
        {
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    fo.WriteLine("* INPGRID NPLANTS 0.0 0.0 {0} {1} EXCEPT {2}", M2 - M1, N2 - N1, Invalid);
                    fo.WriteLine("*");
                    for (int j = N2; j >= N1; j--)
                    {
                        for (int i = M1; i <= M2; i++)
                        {
                            // The density of the cell's vegetation class is written; missing cells
                            // or class indices failing the IsBetween check against 0 and the class
                            // count write Invalid.
                            Cell c = model.Grid.Cell(i, j);
                            if (c != null && Utilities.IsBetween(c.Veg, 0, model.HydroModule.VegClasses.Count))
                            {
                                fo.Write(" {0:F2}", model.HydroModule.VegClasses[c.Veg].Density);
                            }
                            else
                                fo.Write(" {0:F1}", Invalid);
                        }
                        fo.WriteLine();
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Writes text files for reading into SWAN
        /// </summary>
        /// <param name="values">values to write</param>
        /// <param name="M1">start I cell</param>
        /// <param name="N1">start J cell</param>
        /// <param name="M2">end I cell</param>
        /// <param name="N2">end J cell</param>
        /// <param name="fileName">file name to write</param>
        public void WriteSwanValues(double[,] values, int M1, int N1, int M2, int N2, string fileName, IODiagnostic diag)
        {
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    // NaN entries become Invalid written with no decimals; the rest use three
                    // decimals, in the same row order as the other grid files.
                    for (int j = N2; j >= N1; j--)
                    {
                        for (int i = M1; i <= M2; i++)
                        {
                            if (!double.IsNaN(values[i, j]))
                                fo.Write(" {0:F3}", values[i, j]);
                            else
                                fo.Write(" {0:F0}", Invalid);
                        }
                        fo.WriteLine();
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Writes text files for reading into SWAN
        /// </summary>
        /// <param name="values">values to write</param>
        /// <param name="M1">start I cell</param>
        /// <param name="N1">start J cell</param>
        /// <param name="M2">end I cell</param>
        /// <param name="N2">end J cell</param>
        /// <param name="fileName">file name to write</param>
        public void WriteSwanVectors(float[,,] values, int M1, int N1, int M2, int N2, string fileName, string header, IODiagnostic diag)
        {
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    // A null or empty header writes no header line.
                    if (!string.IsNullOrEmpty(header))
                        fo.WriteLine(header);
                    for (int j = N2; j >= N1; j--)
                    {
                        for (int i = M1; i <= M2; i++)
                        {
                            if (!float.IsNaN(values[i, j, 0]))
                                fo.Write(" {0:F3}", values[i, j, 0]);
                            else
                                fo.Write(" {0:F0}", Invalid);
                        }
                        fo.WriteLine();
                    }
                    // The V block follows the U block with the same row order and NaN handling.
                    for (int j = N2; j >= N1; j--)
                    {
                        for (int i = M1; i <= M2; i++)
                        {
                            if (!float.IsNaN(values[i, j, 1]))
                                fo.Write(" {0:F3}", values[i, j, 1]);
                            else
                                fo.Write(" {0:F0}", Invalid);
                        }
                        fo.WriteLine();
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Saves setting to a file
        /// </summary>
        /// <param name="fo">writer to save to</param>
        public void WriteSettingSWAN(StreamWriter fo)
        {
            // Writes key=value lines under a [SWAN] section that ReadSettingsSWAN reads back
            // through IniFile.
            fo.WriteLine("[SWAN]");
            fo.WriteLine("M1={0}", M1);
            fo.WriteLine("N1={0}", N1);
            fo.WriteLine("M2={0}", M2);
            fo.WriteLine("N2={0}", N2);
            // The date is stored without a time of day.
            fo.WriteLine("BaseDate={0:yyyy-MM-dd}", BaseDate);
            fo.WriteLine("TimeBegin={0}", TimeBegin);
            fo.WriteLine("TimeEnd={0}", TimeEnd);
            fo.WriteLine("TimeStep={0}", TimeStep);
            fo.WriteLine("Executable={0}", Executable);

            fo.WriteLine("FilePath={0}", FilePath);
            fo.WriteLine("FileMaster={0}", FileMaster);
            fo.WriteLine("FileGrid={0}", FileGrid);
            fo.WriteLine("FileDepth={0}", FileDepth);
            fo.WriteLine("FileLevel={0}", FileLevel);
            // Several keys are shorter than the field names, such as FileCurrent and FilePoint;
            // the reader uses the same short keys.
            fo.WriteLine("FileCurrent={0}", FileCurrents);
            fo.WriteLine("FileTime={0}", FileTimes);
            fo.WriteLine("FileWind={0}", FileWinds);
            fo.WriteLine("FilePoint={0}", FilePoints);
            fo.WriteLine("FileOutput={0}", FileOutput);
            fo.WriteLine("FileTable={0}", FileTable);

            fo.WriteLine("Mode={0}", this.Mode);
            // The generation code and option are saved as Generation and GenerationOpt; the reader
            // reads these after GenCode and GenType, so they win.
            fo.WriteLine("Generation={0}", this.GenCode);
            fo.WriteLine("GenerationOpt={0}", this.GenType);
            fo.WriteLine("Dimention={0}", this.Dimention);
            fo.WriteLine("BotFricType={0}", this.BotFricType);
            fo.WriteLine("WCAPType={0}", this.WCAPType);

            fo.WriteLine("IsAGROW={0}", this.IsAGROW);
            fo.WriteLine("IsCartesian={0}", this.IsCartesian);
            fo.WriteLine("IsWhitecapping={0}", this.IsWhitecapping);

            fo.WriteLine("NFreq={0}", NFreq);
            fo.WriteLine("MinFreq={0}", MinFreq);
            fo.WriteLine("MaxFreq={0}", MaxFreq);

            // These three switches are written as 1 or 0, while the other booleans above use their
            // default text form.
            fo.WriteLine("IsQuadruplet={0}", this.IsQuadruplet ? 1 : 0);
            fo.WriteLine("IsTriad={0}", this.IsTriad ? 1 : 0);
            fo.WriteLine("IsFriction={0}", this.IsFriction ? 1 : 0);

            fo.WriteLine("RelTol={0}", RelTol);
            fo.WriteLine("HsTol={0}", HsTol);
            fo.WriteLine("Tm01Tol={0}", Tm01Tol);
            fo.WriteLine("Convergence={0}", Convergence);
            fo.WriteLine("MaxIterations={0}", MaxIterations);
            fo.WriteLine("Invalid={0}", Invalid);

            fo.WriteLine("Level={0}", Level);
            fo.WriteLine("delta={0}", delta);
            fo.WriteLine("cds1={0}", cds1);
            fo.WriteLine("cds2={0}", cds2);
            fo.WriteLine("cfjon={0}", cfjon);
            fo.WriteLine("cfw={0}", cfw);
            fo.WriteLine("diameter={0}", diameter);
            fo.WriteLine("kn={0}", kn);
            fo.WriteLine("ripS={0}", ripS);
            fo.WriteLine("stpm={0}", stpm);
            fo.WriteLine("AGROW={0}", AGROW);
            fo.WriteLine("Grav={0}", Grav);
            fo.WriteLine("RHO={0}", RHO);
            fo.WriteLine("MinDepth={0}", MinDepth);
            fo.WriteLine("North={0}", North);

            // Each flag is followed by a comma, so the line reads like "1,1,1,0,1,0,0,0,0,0," and
            // splits into 11 parts, which the reader's check of at least 10 accepts.
            fo.Write("Flags=");
            for (int i = 0; i < 10; i++)
                fo.Write("{0},", Used[i] ? 1 : 0);
            fo.WriteLine();

            // Boundaries must not be null here; the constructor path always builds the list
            // through UpdateBC.
            fo.WriteLine("Boundaries={0}", Boundaries.Count);
            for (int j = 0; j < Boundaries.Count; j++)
            {
                SwanBoundary bc = Boundaries[j];
                string pre = string.Format("Bc{0:D3}", j + 1);
                fo.WriteLine("{0}.Name={1}", pre, bc.Name);
                fo.WriteLine("{0}.Type={1}", pre, bc.Type);
                fo.WriteLine("{0}.Side={1}", pre, bc.Side);
                // Begin and End each store four comma-separated values: two cell indices and two
                // coordinates.
                fo.WriteLine("{0}.Begin={1},{2},{3},{4}", pre, bc.M1, bc.N1, bc.X1, bc.Y1);
                fo.WriteLine("{0}.End={1},{2},{3},{4}", pre, bc.M2, bc.N2, bc.X2, bc.Y2);
                fo.WriteLine("{0}.Kind={1}", pre, bc.Kind);
                fo.WriteLine("{0}.Params={1},{2},{3},{4}", pre, bc.Hs, bc.Tp, bc.Dm, bc.Dsp);
                fo.WriteLine("{0}.Length={1}", pre, bc.Length);
                fo.WriteLine("{0}.Points={1}", pre, bc.NumPnts);

                // One line per boundary point with sequence value, distance and file name,
                // numbered from 01.
                for (int n = 0; n < bc.NumPnts; n++)
                {
                    fo.WriteLine("{0}.Point{1:D2}={2},{3},{4}", pre, n + 1, bc.Seq[n], bc.Distance[n], bc.FileNames[n]);
                }
            }
        }

        /// <summary>
        /// Gets setting from a file
        /// </summary>
        /// <param name="fi">file to read from</param>
        public void ReadSettingsSWAN(IniFile fi)
        {
            string sSection = "SWAN";

            // Every read passes the current value as its default, so keys missing from the file
            // keep the values set before this call.
            M1 = fi.ReadInteger(sSection, "M1", M1);
            N1 = fi.ReadInteger(sSection, "N1", N1);
            M2 = fi.ReadInteger(sSection, "M2", M2);
            N2 = fi.ReadInteger(sSection, "N2", N2);

            Mode = fi.ReadInteger(sSection, "Mode", Mode);
            Dimention = fi.ReadInteger(sSection, "Dimention", Dimention);
            // GenCode and GenType are read under these keys and then again under Generation and
            // GenerationOpt below; the later reads take priority when both exist.
            GenCode = fi.ReadInteger(sSection, "GenCode", GenCode);
            GenType = fi.ReadInteger(sSection, "GenType", GenType);
            BotFricType = fi.ReadInteger(sSection, "BotFricType", BotFricType);
            WCAPType = fi.ReadInteger(sSection, "WCAPType", WCAPType);
            // If the stored text doesn't match the format, TryParseExact sets BaseDate to
            // DateTime.MinValue.
            string ss = fi.ReadString(sSection, "BaseDate", BaseDate.ToString(StringConstants.FormatDate));
            DateTime.TryParseExact(ss, StringConstants.FormatDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out BaseDate);
            TimeBegin = fi.ReadDouble(sSection, "TimeBegin", TimeBegin);
            TimeEnd = fi.ReadDouble(sSection, "TimeEnd", TimeEnd);
            TimeStep = fi.ReadDouble(sSection, "TimeStep", TimeStep);
            Executable = fi.ReadString(sSection, "Executable", Executable);
            FilePath = fi.ReadString(sSection, "FilePath", FilePath);
            // An empty stored path falls back to the parent model's analysis folder.
            if (string.IsNullOrEmpty(FilePath)) FilePath = m_model.AnalysisPath;
            FileMaster = fi.ReadString(sSection, "FileMaster", FileMaster);
            FileGrid = fi.ReadString(sSection, "FileGrid", FileGrid);
            FileDepth = fi.ReadString(sSection, "FileDepth", FileDepth);
            FileLevel = fi.ReadString(sSection, "FileLevel", FileLevel);
            FileCurrents = fi.ReadString(sSection, "FileCurrent", FileCurrents);
            FileTimes = fi.ReadString(sSection, "FileTime", FileTimes);
            FileWinds = fi.ReadString(sSection, "FileWind", FileWinds);
            FilePoints = fi.ReadString(sSection, "FilePoint", FilePoints);
            FileOutput = fi.ReadString(sSection, "FileOutput", FileOutput);
            FileTable = fi.ReadString(sSection, "FileTable", FileTable);
            FileVege = fi.ReadString(sSection, "FileVege", FileVege);

            // These reads use the keys WriteSettingSWAN writes; Mode is read a second time with
            // the same key and result.
            GenCode = fi.ReadInteger(sSection, "Generation", GenCode);
            GenType = fi.ReadInteger(sSection, "GenerationOpt", GenType);
            Mode = fi.ReadInteger(sSection, "Mode", Mode);

            NFreq = fi.ReadInteger(sSection, "NFreq", NFreq);
            MinFreq = (float)fi.ReadDouble(sSection, "MinFreq", MinFreq);
            MaxFreq = (float)fi.ReadDouble(sSection, "MaxFreq", MaxFreq);

            IsQuadruplet = fi.ReadBoolean(sSection, "IsQuadruplet", IsQuadruplet);
            IsTriad = fi.ReadBoolean(sSection, "IsTriad", IsTriad);
            IsFriction = fi.ReadBoolean(sSection, "IsFriction", IsFriction);

            IsAGROW = fi.ReadBoolean(sSection, "IsAGROW", IsAGROW);
            IsWhitecapping = fi.ReadBoolean(sSection, "IsWhitecapping", IsWhitecapping);
            IsCartesian = fi.ReadBoolean(sSection, "IsCartesian", IsCartesian);

            Level = (float)fi.ReadDouble(sSection, "Level", Level);
            delta = (float)fi.ReadDouble(sSection, "delta", delta);
            cds1 = (float)fi.ReadDouble(sSection, "cds1", cds1);
            cds2 = (float)fi.ReadDouble(sSection, "cds2", cds2);
            cfjon = (float)fi.ReadDouble(sSection, "cfjon", cfjon);
            cfw = (float)fi.ReadDouble(sSection, "cfw", cfw);
            diameter = (float)fi.ReadDouble(sSection, "diameter", diameter);
            kn = (float)fi.ReadDouble(sSection, "kn", kn);
            ripS = (float)fi.ReadDouble(sSection, "ripS", ripS);
            stpm = (float)fi.ReadDouble(sSection, "stpm", stpm);
            AGROW = (float)fi.ReadDouble(sSection, "AGROW", AGROW);
            Grav = (float)fi.ReadDouble(sSection, "Grav", Grav);
            RHO = (float)fi.ReadDouble(sSection, "RHO", RHO);
            MinDepth = (float)fi.ReadDouble(sSection, "MinDepth", MinDepth);
            North = (float)fi.ReadDouble(sSection, "North", North);

            RelTol = (float)fi.ReadDouble(sSection, "RelTol", RelTol);
            HsTol = (float)fi.ReadDouble(sSection, "HsTol", HsTol);
            Tm01Tol = (float)fi.ReadDouble(sSection, "Tm01Tol", Tm01Tol);
            Convergence = (float)fi.ReadDouble(sSection, "Convergence", Convergence);
            MaxIterations = fi.ReadInteger(sSection, "MaxIterations", MaxIterations);
            Invalid = (float)fi.ReadDouble(sSection, "Invalid", Invalid);

            // Flags are applied only when there are at least ten entries; otherwise the flags set
            // from the parent stay.
            ss = fi.ReadString(sSection, "Flags", "");
            string[] args = ss.Split(',');
            if (args.Length >= 10)
            {
                for (int i = 0; i < 10; i++)
                    Used[i] = args[i] == "1";
            }

            int cnt = fi.ReadInteger(sSection, "Boundaries", 0);
            // Boundaries from the parent are dropped and replaced by the saved list; a missing
            // count gives an empty list.
            Boundaries.Clear();
            for (int i = 0; i < cnt; i++)
            {
                // Each saved segment starts from a new SwanBoundary, so fields missing from the
                // file keep that object's initial values.
                SwanBoundary bc = new SwanBoundary(m_model);
                string pre = string.Format("Bc{0:D3}", i + 1);
                bc.Name = fi.ReadString(sSection, pre + ".Name", "");
                bc.Type = fi.ReadInteger(sSection, pre + ".Type", 0);
                bc.Side = fi.ReadInteger(sSection, pre + ".Side", 0);
                ss = fi.ReadString(sSection, pre + ".Begin", "");
                args = ss.Split(',');
                // Begin, End and Params are applied only when at least four fields are present,
                // and each field keeps its current value if it cannot be parsed.
                if (args.Length >= 4)
                {
                    bc.M1 = Utilities.ParseInt(args[0], bc.M1);
                    bc.N1 = Utilities.ParseInt(args[1], bc.N1);
                    bc.X1 = Utilities.ParseFltSafe(args[2], bc.X1);
                    bc.Y1 = Utilities.ParseFltSafe(args[3], bc.Y1);
                }
                ss = fi.ReadString(sSection, pre + ".End", "");
                args = ss.Split(',');
                if (args.Length >= 4)
                {
                    bc.M2 = Utilities.ParseInt(args[0], bc.M2);
                    bc.N2 = Utilities.ParseInt(args[1], bc.N2);
                    bc.X2 = Utilities.ParseFltSafe(args[2], bc.X2);
                    bc.Y2 = Utilities.ParseFltSafe(args[3], bc.Y2);
                }
                bc.Kind = fi.ReadInteger(sSection, pre + ".Kind", 0);
                ss = fi.ReadString(sSection, pre + ".Params", "");
                args = ss.Split(',');
                if (args.Length >= 4)
                {
                    bc.Hs = Utilities.ParseFltSafe(args[0], bc.Hs);
                    bc.Tp = Utilities.ParseFltSafe(args[1], bc.Tp);
                    bc.Dm = Utilities.ParseFltSafe(args[2], bc.Dm);
                    bc.Dsp = Utilities.ParseFltSafe(args[3], bc.Dsp);
                }
                // Length is read as stored, not recomputed from the grid as UpdateBC does.
                bc.Length = fi.ReadDouble(sSection, pre + ".Length", 0);
                bc.NumPnts = fi.ReadInteger(sSection, pre + ".Points", 0);
                // Point lines need at least three fields; shorter lines leave that point's entries
                // unchanged.
                for (int j = 0; j < bc.NumPnts; j++)
                {
                    ss = fi.ReadString(sSection, pre + string.Format(".Point{0:D2}", j + 1), "");
                    args = ss.Split(',');
                    if (args.Length >= 3)
                    {
                        bc.Seq[j] = Utilities.ParseFltSafe(args[0], bc.Seq[j]);
                        bc.Distance[j] = Utilities.ParseDblSafe(args[1], bc.Distance[j]);
                        bc.FileNames[j] = args[2];
                    }
                }

                // Segments are added in the order of their Bc numbers, the same order
                // WriteSettingSWAN used.
                Boundaries.Add(bc);
            }
        }

    }
}
