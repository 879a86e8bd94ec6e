/*
 * Builds the input set for the SWAN wave model from an EFDC model and keeps the wave settings
 * between sessions. The constructor reads timing, grid range and level boundary groups from the
 * model through GetDataFromModel. If a SWAN.EE file exists in the work folder, ReadSettingsSWAN
 * then replaces those values with its [SWAN] section. ExportToSwan recomputes the M1..N2 grid
 * window from the grid nodes and writes the coordinate, bottom, optional wind and vegetation, time
 * and point files. It then writes the master command file through WriteSwanInput and saves the
 * current settings back to SWAN.EE through WriteSettingSWAN, so the next construction reloads
 * them. The public fields are shared state: the window, the Used flags, the file names and the
 * physics switches decide what each writer emits.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using EVRALIX.Common;
using EVRALIX.Data;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
    public class SwanModel
    {
        /// <summary>
        /// Mode 0 writes a STAT run and any other value NONSTAT, and Dimention 0 drops the TWOD
        /// keyword. GenCode 1 to 3 emits a GEN line, and 3 also allows WCAP. GenType picks the
        /// source-term variant, and values outside 0..3 are reset to 0 at export. WCAPType 0 means
        /// KOMEN whitecapping and anything else WESTH. M1, N1, M2 and N2 bound the exported grid
        /// window; GetDataFromModel seeds them and ExportToSwan replaces them from the grid nodes.
        /// </summary>
        public int
            Mode = 1,
            Dimention = 1,
            GenCode = 3,
            GenType = 1,
            BotFricType = 0,
            M1 = 0,
            N1 = 0,
            M2 = 0,
            N2 = 0,
            NFreq = 24,
            MaxIterations = 15,
            WCAPType = 0;
        /// <summary>
        /// RelTol, HsTol and Tm01Tol are percentages: WriteSwanInput multiplies each by 0.01, so
        /// the default 2 becomes 0.02 on the NUMERIC line, while Convergence is written unscaled.
        /// Level is added to the mean wet-cell level on the SET LEVEL line. Invalid is the
        /// exception value written into every grid file for cells without data and named in each
        /// EXCEPT clause. cds1 and delta go with the JANSSEN option, and cds2 and stpm with KOMEN.
        /// </summary>
        public float 
            MinFreq = 0.035f,
            MaxFreq = 0.505f,
            cfjon = 0.038f,
            cfw = 0.015f,
            kn = 0.05f,
            ripS = 26.5f,
            diameter = 0.0001f,
            Level = 0f,
            RelTol = 2,
            HsTol = 2,
            Tm01Tol = 2,
            Convergence = 98,
            MinDepth = 0.05f,
            RHO = 1025.0f,
            Grav = 9.81f,
            North = 90f,
            Invalid = -999.0f,
            cds1 = 4.50f,
            stpm = 0.00302f,
            delta = 0.5f,
            cds2 = 0.000023600f;
        /// <summary>
        /// The grid, bottom, wind, vegetation, point, output and table names are also written
        /// verbatim into the master file. Renaming one here therefore changes both the exported
        /// file and the name the master file refers to.
        /// </summary>
        public string
            FilePath = "",
            FileMaster = "swan_inp.swn",
            FileGrid = "swan_grd.inp",
            FileDepth = "swan_bot.inp",
            FileLevel = "swan_wsel.inp",
            FileCurrents = "swan_vel.inp",
            FileTimes = "wavetime.inp",
            FileWinds = "wind_files.inp",
            FilePoints = "swan_loc.inp",
            FileOutput = "swan_grp.out",
            FileTable = "swan_tbl.out",
            FileVege = "swan_vege.inp";
        public DateTime
            BaseDate = new DateTime(1900, 1, 1); // Model settings will overwrite this
        /// <summary>
        /// TimeBegin and TimeEnd are days after the model base date, and NaN marks them unset so
        /// GetDataFromModel fills them from the run timing only then. TimeStep is in hours: the
        /// writers divide it by 24 to step in days, and a value of zero or less makes WriteSwanTime
        /// and WriteSwanWind write nothing.
        /// </summary>
        public double
            TimeBegin = double.NaN,
            TimeEnd = double.NaN,
            TimeStep = 3d;
        /// <summary>
        /// Ten feature flags read by index: 0 gates the master file, 4 gates the wind export and
        /// the quadruplet switch, and 9 gates vegetation. GetDataFromModel sets them from the
        /// model, SWAN.EE can replace them, and WriteSettingSWAN saves all ten.
        /// </summary>
        public bool[]
            Used = new bool[10];
        /// <summary>
        /// IsSteady only changes the STD or UNS label on the PROJ line; the STAT or NONSTAT choice
        /// comes from Mode.
        /// </summary>
        public bool IsSteady = true, IsPause = true;
        /// <summary>
        /// Per-cell polygon mask (index cell ID - 1): a zero leaves the cell out of the wave
        /// interpolation; null interpolates every cell.
        /// </summary>
        public int[] Grid_PolyMask;

        /// <summary>
        /// Path of the SWAN program, saved to and reloaded from SWAN.EE.
        /// </summary>
        public string Executable = "";

        public bool IsAGROW = true;
        public bool IsWhitecapping = true;
        /// <summary>
        /// Written after the GEN line only when IsAGROW is set and GenCode is 1 to 3.
        /// </summary>
        public float AGROW = 0.0015f;

        /// <summary>
        /// IsQuadruplet is overwritten from Used[4] every time the master file is written, so its
        /// stored value lasts only until the next export. IsTriad and IsFriction are written as
        /// given.
        /// </summary>
        public bool IsQuadruplet = true, IsTriad = true;
        /// <summary>
        /// Selects CART or NAUT at the end of the first SET line of the master file.
        /// </summary>
        public bool IsCartesian = true;
        public bool IsFriction = true;

        /// <summary>
        /// Wave boundary segments. UpdateBC fills the list from the model's level boundary groups
        /// when it is empty, and ReadSettingsSWAN replaces it from SWAN.EE. WriteSettingSWAN and
        /// ReadSettingsSWAN both need it non-null.
        /// </summary>
        public List<SwanBoundary> Boundaries;

        /// <summary>
        /// Held so UpdateBC can look up grid cells, and so ReadSettingsSWAN can fall back to the
        /// analysis path and build SwanBoundary objects.
        /// </summary>
        private Model m_model;

        /// <summary>
        /// Calls initialization member function GetDataFromModel and
        /// initializes the SWAN model array to 0.
        /// </summary>
        /// <param name="model">EFDC model instace</param>
        public SwanModel(Model model)
        {
            m_model = model;
            // Used gets a fresh ten-element array before GetDataFromModel fills it by index.
            Used = new bool[10];
            // GetDataFromModel runs UpdateBC before reading SWAN.EE, so Boundaries exists by the
            // time ReadSettingsSWAN clears and refills it.
            GetDataFromModel(model);
        }
        /// <summary>
        /// Updates the boundary conditions in the frmWave if they are not configured.
        /// </summary>
        public void UpdateBC()
        {
            // If not empty or filled in before the function returns.
            if (Boundaries != null && Boundaries.Count > 0)
            {
                // A list that already holds segments, from SWAN.EE or an earlier call, is kept as
                // it is, so edited segments are not replaced by the model's groups.
                return;
            }
            // If boundaries is empty then create a new one for BC information.
            Boundaries = Boundaries ??= new List<SwanBoundary>();
            // One segment is added per level boundary group; the group's first cell gives the
            // start indices and its last cell the end indices.
            foreach (OpenBcGroup bc in m_model.BoundaryConditionRepository.BcGroupLevel)
            {
                SwanBoundary swan = new(m_model)
                {
                    Name = bc.Options.Name,
                    M1 = bc.Cells[0].Options.column_idx,
                    N1 = bc.Cells[0].Options.row_idx
                };
                // With a single cell, M2 and N2 keep the values SwanBoundary starts with.
                if (bc.Cells.Count > 1)
                {
                    swan.M2 = bc.Cells[^1].Options.column_idx;
                    swan.N2 = bc.Cells[^1].Options.row_idx;
                }

                // Assume linear (straight line)
                Cell location1 = m_model.Grid.Cell(swan.M1, swan.N1);
                // Length is the straight distance between the two end cell centres. For example,
                // centres at (100, 200) and (400, 600) give sqrt(300² + 400²) = 500. If either
                // cell is not found, Length keeps its constructed value.
                Cell location2 = m_model.Grid.Cell(swan.M2, swan.N2);
                if (location1 != null && location2 != null)
                {
                    swan.Length = Math.Sqrt(Math.Pow(location2.Xc - location1.Xc, 2) + Math.Pow(location2.Yc - location1.Yc, 2));
                }

                Boundaries.Add(swan);
            }
        }
        /// <summary>
        /// Create bat file to run the SWAN model.
        /// </summary>
        /// <param name="fileName">Name of the bat file.</param>
        /// <param name="workPath">Analysis directory.</param>
        /// <param name="swanExec">Location and name of the swan executable.</param>
        /// <param name="endPause">If true a PAUSE flag will be set for the end.</param>
        /// <returns>returns true if was able to create file, otherwise returns false.</returns>
        public static bool CreateBatchScript(string fileName, string workPath, string swanExec, bool endPause)
        {
            bool result = false;
            // args stays empty, so the executable is started without command-line arguments.
            string args = "";

            try
            {
                // A StreamWriter opened on a path replaces any existing file of that name.
                using (StreamWriter fs = new(fileName))
                {
                    fs.WriteLine();
                    fs.WriteLine("TITLE " + workPath);
                    // The first two characters of workPath, such as C:, switch to that drive so
                    // the following CD takes effect. A path shorter than two characters throws,
                    // the catch shows the error, and the method returns false.
                    fs.WriteLine(workPath[..2]);
                    fs.WriteLine("CD \"{0}\"", workPath);
                    // The master file is copied to a file named INPUT in the work folder before
                    // the executable starts. The copy uses the fixed name SWAN_INP.SWN whatever
                    // FileMaster holds, since this method is static.
                    fs.WriteLine("COPY SWAN_INP.SWN INPUT");
                    fs.WriteLine("\"{0}\" {1}", swanExec, args);
                    if (endPause)
                    {
                        fs.WriteLine("PAUSE");
                    }
                }

                // Reached only when every line was written and the writer was disposed; any
                // failure shows the error and leaves result false.
                result = true;
            }
            catch (Exception cre)
            {
                CommonLib.ShowReadWriteFileError(fileName, cre, true);
            }

            return result;
        }
        /// <summary>
        /// Initializes the data needed to run the SWAN model
        /// </summary>
        /// <param name="model">EFDC model instance</param>
        public void GetDataFromModel(Model model)
        {
            // Data Path.
            if (string.IsNullOrEmpty(FilePath))
            {
                // A FilePath already set, for example by an earlier call, is kept; only an empty
                // path takes the model's analysis folder.
                FilePath = model.AnalysisPath;
            }

            // Timing
            BaseDate = model.JsonInputData.RunControl.Timing.BaseDate;
            // NaN means unset, so the model's start and end times apply only on first use, while
            // BaseDate is refreshed from the model on every call.
            if (double.IsNaN(TimeBegin))
            {
                TimeBegin = model.JsonInputData.RunControl.Timing.StartTime;
            }

            if (double.IsNaN(TimeEnd))
            {
                TimeEnd = model.JsonInputData.RunControl.Timing.EndTime;
            }

            // Range of EFDC grid to be exported
            M1 = -1;
            // The window starts at -1 and ends at IC-2 and JC-2. These bounds hold until SWAN.EE
            // replaces them below or ExportToSwan recomputes them from the grid nodes.
            N1 = -1;
            M2 = model.Grid.IC - 2;
            N2 = model.Grid.JC - 2;

            // Modes
            IsSteady = model.WaveModule == null || (model.HydroModule.ControlData.Waves.Parameters.SteadyWave == 1);

            // Files
            Used[0] = true; // FileMaster
            // Used[0] to [2] are set to true, and the grid and bottom files are written regardless
            // of their flags. Used[4] is on when the wind module has at least one series, and it
            // drives the wind export. Used[5] records whether level boundary groups exist. Flags 6
            // to 8 start off, and 9 follows the model's vegetation switch.
            Used[1] = true; // FileGrid
            Used[2] = true; // FileDepth
            // IsSteady came out false only when a wave module exists and its SteadyWave parameter
            // is not 1, so Used[3] is on only for unsteady runs.
            Used[3] = !IsSteady; // FileLevel
            Used[4] = model.WindModule.WSER.Count > 0; // FileCurrents
            Used[5] = model.BoundaryConditionRepository.BcGroupLevel.Count > 0; // FileBCs
            Used[6] = false; // Diffraction
            Used[7] = false; // Reflection
            Used[8] = false; // BF
            Used[9] = model.IsVegetationOn;

            // UpdateBC runs before the settings file is read, which ensures Boundaries is non-null
            // when ReadSettingsSWAN clears it.
            UpdateBC();
            
            // Check if files exist and then use those (load data from external file INI section [SWAN])
            if (!string.IsNullOrEmpty(model.WorkPath))
            {
                // The settings that ExportToSwan saved to the work folder are reloaded here, and
                // each key present in that file overrides the model-derived value set above.
                string efdcEE = Path.Combine(model.WorkPath, "SWAN.EE");
                if (File.Exists(efdcEE))
                {
                    using IniFile fi = new(efdcEE);
                    ReadSettingsSWAN(fi);
                }
            }
        }
        /// <summary>
        /// Initializes the data needed to run the SWAN model from an instance of a SWAN model
        /// </summary>
        /// <param name="sm"></param>
        public void GetDataFrom(SwanModel sm)
        {
            // Copies the wave settings field by field from another instance. cfw, stpm, North,
            // FileVege, Grid_PolyMask and m_model are not among the copied fields, so they keep
            // this instance's values.
            this.Mode = sm.Mode;
            this.GenCode = sm.GenCode;
            this.GenType = sm.GenType;

            this.IsAGROW = sm.IsAGROW;
            this.IsCartesian = sm.IsCartesian;
            this.IsWhitecapping = sm.IsWhitecapping;

            this.NFreq = sm.NFreq;
            this.MinFreq = sm.MinFreq;
            this.MaxFreq = sm.MaxFreq;

            this.IsQuadruplet = sm.IsQuadruplet;
            this.IsTriad = sm.IsTriad;
            this.IsFriction = sm.IsFriction;

            this.RelTol = sm.RelTol;
            this.HsTol = sm.HsTol;
            this.Tm01Tol = sm.Tm01Tol;
            this.Convergence = sm.Convergence;
            this.MaxIterations = sm.MaxIterations;

            this.MinDepth = sm.MinDepth;
            this.RHO = sm.RHO;

            this.FileGrid = sm.FileGrid;
            this.FileDepth = sm.FileDepth;
            this.FileLevel = sm.FileLevel;
            this.FileCurrents = sm.FileCurrents;
            this.FilePoints = sm.FilePoints;
            this.FileTimes = sm.FileTimes;
            this.FileWinds = sm.FileWinds;
            this.FilePath = sm.FilePath;

            this.FileMaster = sm.FileMaster;
            this.FileOutput = sm.FileOutput;
            this.FileTable = sm.FileTable;

            this.Invalid = sm.Invalid;
            this.M1 = sm.M1;
            this.N1 = sm.N1;
            this.M2 = sm.M2;
            this.N2 = sm.N2;

            this.BaseDate = sm.BaseDate;
            this.TimeBegin = sm.TimeBegin;
            this.TimeEnd = sm.TimeEnd;
            this.TimeStep = sm.TimeStep;

            // When the source has no list, this instance keeps its own Boundaries; otherwise it
            // gets a new list holding the source's entries in the same order.
            if (sm.Boundaries != null)
            {
                this.Boundaries = new List<SwanBoundary>();
                foreach (var b in sm.Boundaries) this.Boundaries.Add(b);
            }

            Used = new bool[10];
            // Array.Copy needs sm.Used to have at least ten elements; afterwards the two instances
            // hold separate flag arrays.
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
        /// Exports a SWAN version of the EFDC inputs
        /// </summary>
        /// <param name="model">Model instance</param>
        /// <param name="timeIdx">Index of the time step to export.</param>
        /// <returns>Path of the folder holding the exported SWAN files.</returns>
        public string ExportToSwan(Model model, int timeIdx = 0)
        {
            // fi starts as the export folder and becomes the master file path once that file is
            // written. It is used only to name the file in the error shown if saving SWAN.EE
            // fails.
            string fi = FilePath;
            // The wait cursor is reset to the default at the end. Each writer catches and reports
            // its own file errors, so one failed file does not stop the remaining files.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Need to check whether at least 2 points are not null
            GridNodes.GetGridNodes(model.Grid, out var XYC, out var M2total, out var N2total);
            // The out arguments write directly into the M1, N1, M2 and N2 fields. The window
            // chosen here is what every later writer and WriteSettingSWAN use, replacing any value
            // from GetDataFromModel or SWAN.EE.
            GridNodes.CheckEmptyGridNodes(XYC, M2total, N2total, out M1, out N1, out M2, out N2);

            // Transfer EFDC Grid to grid.inp
            IODiagnostic.Instance.SetText(string.Format("Writing '{0}'", FileGrid.ToUpper()), true);
            // XYC is indexed [m, n, k]: k 0 and 1 are the x and y coordinates, 2 is the bottom
            // value, and 3 is a flag whose positive value marks a node that gets real data. This
            // is how the grid and bottom writers read it.
            WriteSwanGrid(model, XYC, M1, N1, M2, N2, Path.Combine(FilePath, FileGrid));

            // Transfer EFDC bottom.inp
            IODiagnostic.Instance.SetText(string.Format("Writing '{0}'", FileDepth.ToUpper()), true);
            WriteSwanBottom(XYC, M1, N1, M2, N2, Path.Combine(FilePath, FileDepth));

            // Transfer Sea states to winds.inp and write wind.dat file.
            if (Used[4])
            {
                IODiagnostic.Instance.SetText(string.Format("Writing '{0}'", FileWinds.ToUpper()), true);
                // Wind grids are written only when Used[4] is set, and the master file's wind
                // block checks the same flag, so the list file and its reference appear together.
                WriteSwanWind(model, M1, N1, M2, N2, Path.Combine(FilePath, FileWinds));
            }

            if (Used[9])
            {
                IODiagnostic.Instance.SetText(string.Format("Writing '{0}'", FileVege.ToUpper()), true);
                WriteSwanVegetation(model, M1, N1, M2, N2, Path.Combine(FilePath, FileVege));
            }

            // Transfer Sea states to wavetime.inp
            IODiagnostic.Instance.SetText(string.Format("Writing '{0}'", FileTimes.ToUpper()), true);
            // The time list is always requested, but WriteSwanTime writes nothing when TimeStep is
            // zero or less.
            WriteSwanTime(model, Path.Combine(FilePath, FileTimes));

            // Write Points to SWAN_LOC.INP
            IODiagnostic.Instance.SetText(string.Format("Writing '{0}'", FilePoints.ToUpper()), true);
            // With no wave module, the null-conditional call skips the point file.
            model.WaveModule?.WriteSwanLOC(Path.Combine(FilePath, FilePoints));

            // Write SWAN main input file.
            if (Used[0])
            {
                IODiagnostic.Instance.SetText(string.Format("Writing '{0}'", FileMaster.ToUpper()), true);
                // Runs only when Used[0] is set. GetDataFromModel turns it on, but a Flags entry
                // in SWAN.EE can turn it off.
                fi = Path.Combine(FilePath, FileMaster);
                WriteSwanInput(model, M1, N1, M2, N2, fi);
                IODiagnostic.Instance.SetText("", true);
            }
            try
            {
                using StreamWriter fo = new(Path.Combine(model.WorkPath, "SWAN.EE"));
                // Saving to the model's work folder lets the next constructor call reload these
                // settings through GetDataFromModel.
                WriteSettingSWAN(fo);
            }
            catch (Exception exp)
            {
                CommonLib.ShowReadWriteFileError(fi, exp, true);
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            // Return the export folder
            return FilePath;
        }
        /// <summary>
        /// Writes the INI.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="M1">The m1.</param>
        /// <param name="N1">The n1.</param>
        /// <param name="M2">The m2.</param>
        /// <param name="N2">The n2.</param>
        /// <param name="fileName">Name of the file.</param>
        public void WriteSwanInput(Model model, int M1, int N1, int M2, int N2, string fileName)
        {
            // numM and numN are the mesh counts passed to SWAN's grid commands, while the data
            // writers emit numM + 1 values per row and numN + 1 rows for the same window. For M1 =
            // 2 and M2 = 40, numM is 38 and each row holds 39 values.
            int numM = M2 - M1;
            int numN = N2 - N1;

            // TimeBegin and TimeEnd are days after the base date, formatted as yyyyMMdd.HHmmss
            // stamps. A TimeBegin of 1.5 lands twelve hours into the day after the base date, so
            // its stamp ends in .120000.
            string start_date = model.JsonInputData.RunControl.Timing.BaseDate.AddDays(TimeBegin).ToString("yyyyMMdd.HHmmss");
            string stop_date = model.JsonInputData.RunControl.Timing.BaseDate.AddDays(TimeEnd).ToString("yyyyMMdd.HHmmss");

            // Titles longer than 16 characters are cut to their first 16, and an empty title
            // becomes WV.
            int nname = 16;

            // The master file is created under a lowercased file name in the given folder, so its
            // name on disk is lower case whatever FileMaster holds.
            try
            {
                using StreamWriter swo = new(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower()));
                string name = string.Empty;
                if (model.ProjectTitle == "")
                {
                    name = "WV";
                }
                else
                {
                    if (model.ProjectTitle.Length > nname)
                    {
                        name = model.ProjectTitle.Substring(0, nname);
                    }
                    else
                    {
                        name = model.ProjectTitle;
                    }
                }

                // Project identification
                string cmode = IsSteady ? "STD" : "UNS";
                swo.WriteLine("PROJ '{0}' '{1}'", name, cmode);
                swo.WriteLine();

                // Model mode.
                swo.WriteLine();
                // cstat also feeds the wind INPGRID line and the NUMERIC line, so Mode sets the
                // run type in three places.
                string cstat = Mode == 0 ? "STAT" : "NONSTAT";
                swo.Write("MODE {0} ", cstat);
                // name is reused for the dimension keyword, and Dimention 0 leaves the MODE line
                // without one.
                name = Dimention == 0 ? "" : "TWOD";
                swo.WriteLine("{0}", name);

                // Piece together model parameters
                int wetCells = 0;
                // The reference level is the mean of bottom elevation plus depth over cells deeper
                // than HOFF. For example, two such cells at 1.5 and 2.5 give 2.0. With no wet cell
                // the level stays 0, and Level is added on top when it is written.
                float level = 0f;
                foreach (var c in model.Grid.Cells)
                {
                    if (c != null && c.Depth > model.HOFF)
                    {
                        wetCells++;
                        level += c.BELV + c.Depth;
                    }
                }

                if (wetCells > 0)
                {
                    level /= wetCells;
                }

                if (IsCartesian)
                {
                    swo.WriteLine("SET NOR = {0}  DEPMIN = {1:F3} MAXMES = 1000  MAXERR = 3  INRHOG = 1  CART", North, MinDepth);
                }
                else
                {
                    swo.WriteLine("SET NOR = {0}  DEPMIN = {1:F3} MAXMES = 1000  MAXERR = 3  INRHOG = 1  NAUT", North, MinDepth);
                }

                swo.WriteLine("SET LEVEL={0:F3}  GRAV = {1}  RHO = {2:F1}", level + Level, Grav, RHO);
                swo.WriteLine();

                // Computation grid
                swo.WriteLine("CGRID CURV {0} {1} EXCEPT {2} {3} CIRCLE {4} {5} {6}", numM, numN, Invalid, Invalid, NFreq, MinFreq, MaxFreq);
                // The coordinate, bottom, wind and vegetation grids all use the same numM by numN
                // curvilinear shape and EXCEPT value. The separate writers therefore must share
                // the same window and the same row order.
                swo.WriteLine("READINP COORD 1.0 '{0}' 1 2 FREE", FileGrid);
                swo.WriteLine();

                // Bottom 
                swo.WriteLine("INPGRID BOTTOM CURV  0.0 0.0  {0} {1} EXCEPT {2}", numM, numN, Invalid);
                swo.WriteLine("READINP BOTTOM 1 '{0}' 1 2 FREE", FileDepth);
                swo.WriteLine();

                // Wind 
                if (Used[4])
                {
                    // The wind grid is read as a series. The file named by FileWinds lists one
                    // wind_NNN.dat per time, as written by WriteSwanWind, from start_date every
                    // TimeStep hours to stop_date.
                    swo.Write("INPGRID WIND CURV  0.0 0.0  {0} {1} EXCEPT {2}", numM, numN, Invalid);
                    swo.WriteLine(" {0} {1} {2} HR {3}", cstat, start_date, TimeStep, stop_date);
                    swo.WriteLine("READGRID WIND 1.0 SERIES '{0}' 1 1 FREE", FileWinds);
                    swo.WriteLine();
                }

                // Initial condition
                swo.WriteLine("INITIAL DEFAULT");
                swo.WriteLine();

                // Boundary condition.
                if (Boundaries != null)
                {
                    // Only segments with Kind above 0 are emitted, and their indices are shifted
                    // so that the window start becomes 0.
                    foreach (SwanBoundary bc in this.Boundaries)
                    {
                        // Only write the boundaries that are defined for swan (kind > 0).
                        if (bc.Kind > 0)
                        {
                            // For example, with M1 = 10 and M2 = 40, a segment from column 12 to
                            // 50 becomes 2 to 30, its end clamped to the window width of 30. Only
                            // the end indices are clamped.
                            int m1 = bc.M1 - M1;
                            int m2 = bc.M2 - M1;
                            if (m2 > M2 - M1)
                            {
                                m2 = M2 - M1;
                            }

                            int n1 = bc.N1 - N1;
                            int n2 = bc.N2 - N1;
                            if (n2 > N2 - N1)
                            {
                                n2 = N2 - N1;
                            }

                            // Uniform or Constant
                            if (bc.Kind == 1)
                            {
                                // Kind 1 writes one uniform parameter set (Hs, Tp, Dm, Dsp) for
                                // the whole segment.
                                swo.WriteLine("BOUND SEGMENT IJ {0} {1} {2} {3} UNIFORM PAR {4} {5} {6} {7}", m1, n1, m2, n2, bc.Hs, bc.Tp, bc.Dm, bc.Dsp);
                            }
                            // From Wave station time series Constant or Curvilinear
                            else
                            {
                                // Any other positive Kind writes one distance, file and sequence
                                // triple per Distance entry, so FileNames and Seq must be at least
                                // as long as Distance.
                                swo.Write("BOUND SEGMENT IJ {0} {1} {2} {3} VAR FILE", m1, n1, m2, n2);
                                for (int i = 0; i < bc.Distance.Length; i++)
                                {
                                    swo.Write(" {0} '{1}' {2}", bc.Distance[i], bc.FileNames[i], bc.Seq[i]);
                                }
                                swo.WriteLine();
                            }
                        }
                    }
                }

                // Physics parameters.
                swo.WriteLine();
                // GEN is written only for GenCode 1 to 3. An out-of-range GenType is reset to 0,
                // and that change stays in the field after export.
                if (GenCode > 0 && GenCode < 4)
                {
                    if (GenType < 0 || GenType > 3)
                    {
                        GenType = 0;
                    }
                    // Model type
                    string model_type = "KOMEN";
                    // The default is KOMEN with cds2 and stpm. GenType 0 switches to JANSSEN with
                    // cds1 and delta, GenType 2 selects WESTH, and GenType 3 keeps KOMEN.
                    float c1 = this.cds2;
                    float c2 = this.stpm;
                    if (GenType == 0)
                    {
                        model_type = "JANSSEN"; c1 = this.cds1; c2 = this.delta;
                    }
                    if (GenType == 2) model_type = "WESTH";
                    // Coefficients follow the model name only for GenType 0 and 1; GenType 1 with
                    // GenCode 3, for instance, gives GEN3 KOMEN followed by cds2 and stpm.
                    if (GenType < 2)
                    {
                        swo.Write("GEN{0} {1} {2} {3} ", GenCode, model_type, c1, c2);
                    }
                    else
                    {
                        swo.Write("GEN{0} {1} ", GenCode, model_type);
                    }

                    // AGROW is appended to the same line as GEN, so it can appear only when a GEN
                    // line exists.
                    if (IsAGROW)
                    {
                        swo.Write("AGROW {0}", AGROW);
                    }
                    swo.WriteLine();
                }
                // Whitecapping
                if (GenCode == 3 && IsWhitecapping)
                {
                    // WCAP is written only for GenCode 3 with whitecapping on: KOMEN for WCAPType
                    // 0 and WESTH for any other value.
                    string whitecapping = WCAPType == 0 ? "KOMEN" : "WESTH";
                    swo.WriteLine("WCAP {0}", whitecapping);

                }

                // Quadruplet
                IsQuadruplet = Used[4];
                // IsQuadruplet was just set from Used[4], so quadruplets follow the wind flag:
                // QUADRUPL when wind grids are exported, OFF QUAD otherwise.
                if (IsQuadruplet)
                {
                    swo.WriteLine("QUADRUPL");
                }
                else
                {
                    swo.WriteLine("OFF QUAD");
                }
                // Friction
                if (IsFriction)
                {
                    swo.WriteLine("FRICTION");
                }

                // Triad.
                if (IsTriad)
                {
                    swo.WriteLine("TRIADS");
                }
                swo.WriteLine();

                // Propagation scheme
                swo.WriteLine("PROP BSBT ");
                // On the NUMERIC line below, RelTol, HsTol and Tm01Tol are scaled from percent by
                // 0.01, so the default 2 becomes 0.02. Convergence is written as is, and cstat and
                // MaxIterations close the line.
                swo.WriteLine();

                // Numerics:
                swo.WriteLine("NUMERIC ACCUR {0} {1} {2} {3} {4} {5}", RelTol * 0.01, HsTol * 0.01, Tm01Tol * 0.01, Convergence, cstat, MaxIterations);
                swo.WriteLine();

                // Output options
                swo.WriteLine("QUANTITY HSWELL FSWELL=0.2 ");
                swo.WriteLine();

                // Vegetation
                if (Used[9])
                {
                    // The vegetation grid reuses the common shape. Each class whose height,
                    // diameter, density and drag are all positive adds a VEGETAT line, in class
                    // order.
                    swo.WriteLine("INPGRID NPLANTS CURV  0.0 0.0  {0} {1} EXCEPT {2}", numM, numN, Invalid);
                    swo.WriteLine("READINP NPLANTS 1 '{0}' 1 2 FREE", FileVege);
                    foreach (var veg in model.HydroModule.ControlData.Vegetation.Classes)
                    {
                        if (veg.Stem.Height > 0 && veg.Stem.Density > 0 && veg.Stem.Diameter > 0 && veg.DragCoeff > 0)
                        {
                            swo.WriteLine("VEGETAT {0} {1} {2} {3} ", veg.Stem.Height, veg.Stem.Diameter, veg.Stem.Density, veg.DragCoeff);
                        }
                    }
                }
                swo.WriteLine();
                swo.WriteLine();

                // Grid group
                swo.WriteLine("GROUP 'GRD' SUBGRID 0 {0}  0 {1}", numM, numN);
                // Grid output covers the whole computational grid and is written to FileOutput
                // from start_date every TimeStep hours.
                swo.WriteLine("TABLE 'COMPGRID' HEADER '{2}' HS PDIR RTP WLEN DEPTH DISSIP OUT {0} {1} HR", start_date, TimeStep, FileOutput);
                swo.WriteLine();

                // Point group
                swo.WriteLine("POINTS 'LOC' FILE '{0}'", FilePoints);
                // Point output uses the locations listed in FilePoints and is written to FileTable
                // on the same schedule.
                swo.WriteLine("TABLE 'LOC' HEAD '{2}' HS PDIR RTP WLEN DEPTH DISSIP XP YP OUT {0} {1} HR", start_date, TimeStep, FileTable);
                swo.WriteLine();

                // Compute - stationary start followed by the time varied run
                swo.WriteLine("COMPUTE STAT {0}", start_date);
                // A stationary computation at start_date starts the run before the time-stepping
                // COMPUTE from start to stop at TimeStep hours.
                swo.WriteLine("COMPUTE {0} {1} HR {2}", start_date, TimeStep, stop_date);
                swo.WriteLine();

                swo.WriteLine("STOP");
            }
            catch (Exception exp)
            {
                CommonLib.ShowReadWriteFileError(fileName, exp, true);
            }
        }
        /// <summary>
        /// Writes the TIME in the EFDC+ Model to the wavetime.inp file used in the SWAN preprocessor.
        /// </summary>
        /// <param name="model">The EFDC model.</param>
        /// <param name="fileName">Name of the generated file.</param>
        public void WriteSwanTime(Model model, string fileName)
        {
            // Writes one line per output time, in days with four decimals, after two comment
            // lines.
            double time = TimeBegin;
            if (TimeStep <= 0d)
            {
                // Steady State
                return;
            }

            // TimeStep hours become days. For example, TimeBegin 10, TimeEnd 11 and TimeStep 3
            // give a step of 0.125 and nine lines, 10.0000 through 11.0000.
            double step = TimeStep / 24.0;
            try
            {
                // Write each time series into a single file
                using (StreamWriter swo = new(fileName))
                {
                    swo.WriteLine("* JULIAN DAYS CORRESPONDING TO EXTR. WIND FILES");
                    swo.WriteLine("* FOR SWAN MODEL RUN IN CASE OF UNSTEADY WAVES");

                    // The end time is written when the accumulated time reaches it, since the test
                    // is less-or-equal.
                    while (time <= TimeEnd)
                    {
                        swo.WriteLine("{0:F4}", time);
                        time += step;
                    }
                }
            }
            catch (Exception exp)
            {
                CommonLib.ShowReadWriteFileError(fileName, exp, true);
            }
        }
        /// <summary>
        /// Writes the SWAN input wind file from the EFDC Plus wind.
        /// </summary>
        /// <param name="model">The EFDC model.</param>
        /// <param name="M1">The is.</param>
        /// <param name="N1">The js.</param>
        /// <param name="M2">The ie.</param>
        /// <param name="N2">The je.</param>
        /// <param name="fileName">Name of the file.</param>
        public void WriteSwanWind(Model model, int M1, int N1, int M2, int N2, string fileName)
        {
            // IC and JC bound the cell loops. values is one larger in each direction and holds U
            // at index 0 and V at index 1 of the last dimension.
            int icm = model.Grid.IC;
            int jcm = model.Grid.JC;

            float[] x;
            float[,,] values = new float[icm + 1, jcm + 1, 2];
            // Perform initalization if it is not done previously
            if (model.WindModule.WindMap == null)
            {
                // The weighting map is built once and stored on the wind module, so later exports
                // reuse it.
                model.WindModule.WindMap = new EFDC_Weight(model.Grid, model.Timing, model.WindModule.NWSER, model.WindModule.WSER);
            }

            EFDC_Weight ws_map = model.WindModule.WindMap;
            // This check comes after the map is built, so a TimeStep of zero or less still creates
            // the cached map but writes no file.
            if (TimeStep <= 0d) return;

            double step = TimeStep / 24.0;
            // This uses the same day sequence as WriteSwanTime, so each wind_NNN.dat matches one
            // line of the time file.
            double time = TimeBegin; // days since the base date
            double end_time = TimeEnd;

            int i = 0;
            try
            {
                // Write each time series into a single file
                using (StreamWriter fswm = new(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    while (time <= end_time)
                    {
                        // Pressing Escape stops the loop; files already written remain, and the
                        // list file is closed normally.
                        if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;

                        // clear arrays for green sum
                        Array.Clear(values, 0, values.Length);
                        // Each cell's wind is the weighted sum over all series: the series weight
                        // for that cell, indexed by cell ID minus one, times the series' U and V
                        // at this time. Two series with weights 0.25 and 0.75 and U of 4 and 8
                        // give U = 7.
                        for (int m = 0; m < model.WindModule.WSER.Count; m++)
                        {
                            // load data for this wind set 'ws'
                            WindDataSeries ws = model.WindModule.WSER[m];
                            var wind = ws.GetComponents(time);
                            x = ws_map.Weights(time, m);

                            // If right join the grids then sum the weight*wind_value into wind_grid values
                            for (int m1 = 0; m1 < icm; m1++)
                            {
                                for (int n1 = 0; n1 < jcm; n1++)
                                {
                                    var cell = model.Grid.Cell(m1, n1);
                                    // A series with no components at this time adds nothing, and
                                    // positions with no grid cell are set to zero.
                                    if (cell != null && wind != null)
                                    {
                                        values[m1, n1, 0] += x[cell.ID - 1] * wind[0];
                                        values[m1, n1, 1] += x[cell.ID - 1] * wind[1];
                                    }
                                    else if (cell == null)
                                    {
                                        values[m1, n1, 0] = 0;
                                        values[m1, n1, 1] = 0;
                                    }
                                }
                            }
                        }

                        // Write v and u data
                        string filename = string.Format("wind_{0:D3}.dat", i + 1);
                        // Files are numbered from 1 in time order (wind_001.dat, wind_002.dat, and
                        // so on), and each file's header records its day.
                        string header = string.Format("* WIND (U,V) AT DAY = {0}", time);
                        // Vector files go to FilePath, while the list file is placed in the folder
                        // of fileName and records only the bare file name.
                        WriteSwanVectors(values, M1, N1, M2, N2, Path.Combine(FilePath, filename), header);
                        fswm.WriteLine("{0}", filename);

                        // do for all time steps
                        time += step;
                        i++;
                    }
                }
            }
            catch (Exception exp)
            {
                CommonLib.ShowReadWriteFileError(fileName, exp, true);
            }
        }
        /// <summary>
        /// Writes the SWAN input grid based on the EFDC grid.
        /// The m,n values are not the same.  Supports grid sizes larger than 2 x 2.
        /// </summary>
        /// <param name="model">Instance of the EFDC model.</param>
        /// <param name="XYC">3D array of the EFDC grid.</param>
        /// <param name="M1">Starting M index to write.</param>
        /// <param name="N1">Starting N index to write.</param>
        /// <param name="M2">Ending M index to write.</param>
        /// <param name="N2">Ending N index to write.</param>
        /// <param name="fileName">Output file name.</param>
        public void WriteSwanGrid(Model model, double[,,] XYC, int M1, int N1, int M2, int N2, string fileName)
        {
            try
            {
                using StreamWriter sww = new(fileName);
                // The header is a comment recording the CGRID shape; the data follow as all x
                // values, then all y values.
                sww.WriteLine("* CGRID CURV {0} {1} EXC {2} {3}", M2 - M1, N2 - N1, Invalid, Invalid);
                sww.WriteLine("*");

                // Rows go from N2 down to N1, so the highest n row comes first. The bottom,
                // vegetation, value and vector writers use the same order, so positions line up
                // across files.
                for (int n1 = N2; n1 >= N1; n1--)
                {
                    for (int m1 = M1; m1 <= M2; m1++)
                    {
                        // A node is written only when its flag at index 3 is positive; otherwise
                        // Invalid is written, matching the EXCEPT value in the master file.
                        sww.Write(" {0}", XYC[m1, n1, 3] > 0 ? XYC[m1, n1, 0] : Invalid);
                    }
                    sww.WriteLine();
                }

                for (int n1 = N2; n1 >= N1; n1--)
                {
                    for (int m1 = M1; m1 <= M2; m1++)
                    {
                        sww.Write(" {0}", XYC[m1, n1, 3] > 0 ? XYC[m1, n1, 1] : Invalid);
                    }
                    sww.WriteLine();
                }
            }
            catch (Exception exp)
            {
                CommonLib.ShowReadWriteFileError(fileName, exp, true);
            }
        }
        /// <summary>
        /// Writes the SWAN bottom grid from EFDC.
        /// </summary>
        /// <param name="XYC">Array of all Cells.</param>
        /// <param name="M1">The is.</param>
        /// <param name="N1">The js.</param>
        /// <param name="M2">The ie.</param>
        /// <param name="N2">The je.</param>
        /// <param name="fileName">Name of the file.</param>
        public void WriteSwanBottom(double[,,] XYC, int M1, int N1, int M2, int N2, string fileName)
        {
            try
            {
                using StreamWriter swb = new(fileName);
                swb.WriteLine("* INPGRID BOTTOM 0.0 0.0 {0} {1} EXCEPT {2}", M2 - M1, N2 - N1, Invalid);
                swb.WriteLine("*");

                // Make sure to match M,N for grid, winds (wind.dat), and bottom
                for (int n1 = N2; n1 >= N1; n1--)
                {
                    for (int m1 = M1; m1 <= M2; m1++)
                    {
                        // Uses the same flag and order as the grid file. The stored value is
                        // negated and written with two decimals, so 5.0 at index 2 is written as
                        // -5.00, and Invalid is written as -999.0 with the default.
                        if (XYC[m1, n1, 3] > 0)
                        {
                            swb.Write(" {0:F2}", -XYC[m1, n1, 2]);
                        }
                        else
                        {
                            swb.Write(" {0:F1}", Invalid);
                        }
                    }
                    swb.WriteLine();
                }
            }
            catch (Exception exp)
            {
                CommonLib.ShowReadWriteFileError(fileName, exp, true);
            }
        }

        /// <summary>
        /// Writes the SWAN input vegetation file from the EFDC Plus vegetation classes.
        /// </summary>
        /// <param name="model">The EFDC model.</param>
        /// <param name="M1">The beginning M index in the grid.</param>
        /// <param name="N1">The beginning N index in the grid.</param>
        /// <param name="M2">The ending M index in the grid.</param>
        /// <param name="N2">The ending N index in the grid.</param>
        /// <param name="fileName">Name of the file.</param>
        public void WriteSwanVegetation(Model model, int M1, int N1, int M2, int N2, string fileName)
        {
            try
            {
                using StreamWriter swwind = new(fileName);
                // Writes each cell's plant density, which the master file reads as NPLANTS, on the
                // same window and row order as the grid.
                swwind.WriteLine("* INPGRID NPLANTS 0.0 0.0 {0} {1} EXCEPT {2}", M2 - M1, N2 - N1, Invalid);
                swwind.WriteLine("*");

                // Make sure to match M,N for both wind and grid
                for (int n1 = N2; n1 >= N1; n1--)
                {
                    for (int m1 = M1; m1 <= M2; m1++)
                    {
                        // Just skip if outside !cell.Active
                        var cell = model.Grid.Cell(m1, n1);
                        // A cell gets the stem density of its vegetation class when the class
                        // index is in range; missing cells and other indices get Invalid.
                        if (cell != null && MathHelpers.IsBetween(cell.Veg, 0, model.HydroModule.ControlData.Vegetation.Classes.Count))
                        {
                            swwind.Write(" {0:F2}", model.HydroModule.ControlData.Vegetation.Classes[cell.Veg].Stem.Density);
                        }
                        else
                        {
                            swwind.Write(" {0:F1}", Invalid);
                        }
                    }
                    swwind.WriteLine();
                }
            }
            catch (Exception exp)
            {
                CommonLib.ShowReadWriteFileError(fileName, exp, true);
            }
        }

        /// <summary>
        /// Writes a SWAN input file of grid values.
        /// </summary>
        /// <param name="values">An array of values.</param>
        /// <param name="M1">The is.</param>
        /// <param name="N1">The js.</param>
        /// <param name="M2">The ie.</param>
        /// <param name="N2">The je.</param>
        /// <param name="fileName">Name of the file.</param>
        public void WriteSwanValues(double[,] values, int M1, int N1, int M2, int N2, string fileName)
        {
            // Writes a scalar grid in the shared row order with three decimals. NaN becomes
            // Invalid with no decimals, which is -999 with the default value.
            try
            {
                using StreamWriter swv = new(fileName);
                // Make sure to match M,N for both wind and grid
                for (int n1 = N2; n1 >= N1; n1--)
                {
                    for (int m1 = M1; m1 <= M2; m1++)
                    {
                        if (!double.IsNaN(values[m1, n1]))
                        {
                            swv.Write(" {0:F3}", values[m1, n1]);
                        }
                        else
                        {
                            swv.Write(" {0:F0}", Invalid);
                        }
                    }
                    swv.WriteLine();
                }
            }
            catch (Exception exp)
            {
                CommonLib.ShowReadWriteFileError(fileName, exp, true);
            }
        }
        /// <summary>
        /// Writes the SWAN input wind file from the EFDC Plus wind.
        /// </summary>
        /// <param name="values">An array of real values. s.</param>
        /// <param name="M1">The is.</param>
        /// <param name="N1">The js.</param>
        /// <param name="M2">The ie.</param>
        /// <param name="N2">The je.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="header"></param>
        public void WriteSwanVectors(float[,,] values, int M1, int N1, int M2, int N2, string fileName, string header)
        {
            // Writes the U grid followed by the V grid, each in the shared row order with three
            // decimals, with NaN written as Invalid. WriteSwanWind passes a day header, which
            // becomes the first line.
            try
            {
                using StreamWriter sww = new(fileName);
                if (!string.IsNullOrEmpty(header))
                {
                    sww.WriteLine(header);
                }
                // Write all U first
                for (int n1 = N2; n1 >= N1; n1--)
                {
                    for (int m1 = M1; m1 <= M2; m1++)
                    {
                        if (!float.IsNaN(values[m1, n1, 0]))
                        {
                            sww.Write(" {0:F3}", values[m1, n1, 0]);
                        }
                        else
                        {
                            sww.Write(" {0:F0}", Invalid);
                        }
                    }
                    sww.WriteLine();
                }
                // Write all V next
                for (int n1 = N2; n1 >= N1; n1--)
                {
                    for (int m1 = M1; m1 <= M2; m1++)
                    {
                        if (!float.IsNaN(values[m1, n1, 1]))
                        {
                            sww.Write(" {0:F3}", values[m1, n1, 1]);
                        }
                        else
                        {
                            sww.Write(" {0:F0}", Invalid);
                        }
                    }
                    sww.WriteLine();
                }
            }
            catch (Exception exp)
            {
                CommonLib.ShowReadWriteFileError(fileName, exp, true);
            }
        }

        /// <summary>
        /// Writes the setting parameters of the waves model to an INI file.
        /// </summary>
        /// <param name="fo">An instance of StreamWriter.</param>
        public void WriteSettingSWAN(StreamWriter fo)
        {
            // The keys written here are the ones ReadSettingsSWAN looks for, and FileCurrent,
            // FileTime, FileWind and FilePoint differ from their field names. Renaming a key needs
            // the matching change in the reader.
            fo.WriteLine("[SWAN]");

            // Range of EFDC grid to be exported
            fo.WriteLine("M1={0}", M1);
            fo.WriteLine("N1={0}", N1);
            fo.WriteLine("M2={0}", M2);
            fo.WriteLine("N2={0}", N2);

            // main data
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
            fo.WriteLine("FileCurrent={0}", FileCurrents);
            fo.WriteLine("FileTime={0}", FileTimes);
            fo.WriteLine("FileWind={0}", FileWinds);
            fo.WriteLine("FilePoint={0}", FilePoints);
            fo.WriteLine("FileOutput={0}", FileOutput);
            fo.WriteLine("FileTable={0}", FileTable);

            fo.WriteLine("Mode={0}", Mode);
            fo.WriteLine("Generation={0}", GenCode);
            fo.WriteLine("GenerationOpt={0}", GenType);
            fo.WriteLine("Dimention={0}", Dimention);
            fo.WriteLine("BotFricType={0}", BotFricType);
            fo.WriteLine("WCAPType={0}", WCAPType);

            fo.WriteLine("IsAGROW={0}", IsAGROW);
            fo.WriteLine("IsCartesian={0}", IsCartesian);
            fo.WriteLine("IsWhitecapping={0}", IsWhitecapping);

            fo.WriteLine("NFreq={0}", NFreq);
            fo.WriteLine("MinFreq={0}", MinFreq);
            fo.WriteLine("MaxFreq={0}", MaxFreq);

            // These three switches are saved as 1 or 0, while the other booleans use the default
            // bool text.
            fo.WriteLine("IsQuadruplet={0}", IsQuadruplet ? 1 : 0);
            fo.WriteLine("IsTriad={0}", IsTriad ? 1 : 0);
            fo.WriteLine("IsFriction={0}", IsFriction ? 1 : 0);

            fo.WriteLine("RelTol={0}", RelTol);
            fo.WriteLine("HsTol={0}", HsTol);
            fo.WriteLine("Tm01Tol={0}", Tm01Tol);
            fo.WriteLine("Convergence={0}", Convergence);
            fo.WriteLine("MaxIterations={0}", MaxIterations);

            fo.WriteLine("Invalid={0}", Invalid);

            // coefficents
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

            // Flags are saved as ten digits, each followed by a comma, for example
            // 1,1,1,0,1,1,0,0,0,0, . The trailing comma yields eleven parts on split, which passes
            // the reader's at-least-ten check.
            fo.Write("Flags=");
            for (int i = 0; i < 10; i++)
            {
                fo.Write("{0},", Used[i] ? 1 : 0);
            }
            fo.WriteLine();

            // Boundaries must be non-null here; after construction UpdateBC has already created
            // it.
            fo.WriteLine("Boundaries={0}", this.Boundaries.Count);
            for (int i = 0; i < this.Boundaries.Count; i++)
            {
                SwanBoundary bc = this.Boundaries[i];
                // Each segment's keys use a prefix numbered from 1, giving Bc001, Bc002 and so on,
                // which the reader rebuilds the same way.
                string name = string.Format("Bc{0:D3}", i + 1);
                fo.WriteLine("{0}.Name={1}", name, bc.Name);
                fo.WriteLine("{0}.Type={1}", name, bc.Type);
                fo.WriteLine("{0}.Side={1}", name, bc.Side);
                // Begin and End pack the index pair and coordinates as M,N,X,Y, the order in which
                // ReadSettingsSWAN splits them.
                fo.WriteLine("{0}.Begin={1},{2},{3},{4}", name, bc.M1, bc.N1, bc.X1, bc.Y1);
                fo.WriteLine("{0}.End={1},{2},{3},{4}", name, bc.M2, bc.N2, bc.X2, bc.Y2);
                fo.WriteLine("{0}.Kind={1}", name, bc.Kind);
                fo.WriteLine("{0}.Params={1},{2},{3},{4}", name, bc.Hs, bc.Tp, bc.Dm, bc.Dsp);
                fo.WriteLine("{0}.Length={1}", name, bc.Length);
                fo.WriteLine("{0}.Points={1}", name, bc.NumPnts);
                // Writes one Point line per NumPnts entry, holding sequence, distance and file
                // name, so Seq, Distance and FileNames need at least NumPnts elements.
                for (int m = 0; m < bc.NumPnts; m++)
                {
                    fo.WriteLine("{0}.Point{1:D2}={2},{3},{4}", name, m + 1, bc.Seq[m], bc.Distance[m], bc.FileNames[m]);
                }
            }
        }
        /// <summary>
        /// Reads the setting parameters of the waves model from an INI file.
        /// </summary>
        /// <param name="fi">An instance of an INI file used.</param>
        public void ReadSettingsSWAN(IniFile fi)
        {
            // Each read passes the current field value as the default, so a missing key leaves
            // that value unchanged.
            string section = "SWAN";

            // Range of EFDC grid to be exported
            M1 = fi.ReadInteger(section, "M1", M1);
            N1 = fi.ReadInteger(section, "N1", N1);
            M2 = fi.ReadInteger(section, "M2", M2);
            N2 = fi.ReadInteger(section, "N2", N2);
            Mode = fi.ReadInteger(section, "Mode", Mode);
            Dimention = fi.ReadInteger(section, "Dimention", Dimention);
            // GenCode and GenType are read here under those keys and again below under Generation
            // and GenerationOpt, the keys WriteSettingSWAN writes. The later reads take precedence
            // when those keys are present.
            GenCode = fi.ReadInteger(section, "GenCode", GenCode);
            GenType = fi.ReadInteger(section, "GenType", GenType);
            BotFricType = fi.ReadInteger(section, "BotFricType", BotFricType);
            WCAPType = fi.ReadInteger(section, "WCAPType", WCAPType);

            // main data
            string realDate = fi.ReadString(section, "BaseDate", BaseDate.ToString(StringConstants.FormatDate));
            // If the stored text does not match StringConstants.FormatDate, TryParseExact sets
            // BaseDate to DateTime.MinValue.
            DateTime.TryParseExact(realDate, StringConstants.FormatDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out BaseDate);

            TimeBegin = fi.ReadDouble(section, "TimeBegin", TimeBegin);
            TimeEnd = fi.ReadDouble(section, "TimeEnd", TimeEnd);
            TimeStep = fi.ReadDouble(section, "TimeStep", TimeStep);
            Executable = fi.ReadString(section, "Executable", Executable);
            FilePath = fi.ReadString(section, "FilePath", FilePath);
            // An empty saved path falls back to the model's analysis folder, the same rule
            // GetDataFromModel applies.
            if (string.IsNullOrEmpty(FilePath))
            {
                FilePath = m_model.AnalysisPath;
            }

            FileMaster = fi.ReadString(section, "FileMaster", FileMaster);
            FileGrid = fi.ReadString(section, "FileGrid", FileGrid);
            FileDepth = fi.ReadString(section, "FileDepth", FileDepth);
            FileLevel = fi.ReadString(section, "FileLevel", FileLevel);
            // Key names follow WriteSettingSWAN (FileCurrent, FileTime, FileWind, FilePoint), not
            // the field names.
            FileCurrents = fi.ReadString(section, "FileCurrent", FileCurrents);
            FileTimes = fi.ReadString(section, "FileTime", FileTimes);
            FileWinds = fi.ReadString(section, "FileWind", FileWinds);
            FilePoints = fi.ReadString(section, "FilePoint", FilePoints);
            FileOutput = fi.ReadString(section, "FileOutput", FileOutput);
            FileTable = fi.ReadString(section, "FileTable", FileTable);
            FileVege = fi.ReadString(section, "FileVege", FileVege);


            GenCode = fi.ReadInteger(section, "Generation", GenCode);
            GenType = fi.ReadInteger(section, "GenerationOpt", GenType);
            Mode = fi.ReadInteger(section, "Mode", Mode);

            NFreq = fi.ReadInteger(section, "NFreq", NFreq);
            // Floating values are read as double and narrowed to float.
            MinFreq = (float)fi.ReadDouble(section, "MinFreq", MinFreq);
            MaxFreq = (float)fi.ReadDouble(section, "MaxFreq", MaxFreq);

            IsQuadruplet = fi.ReadBoolean(section, "IsQuadruplet", IsQuadruplet);
            IsTriad = fi.ReadBoolean(section, "IsTriad", IsTriad);
            IsFriction = fi.ReadBoolean(section, "IsFriction", IsFriction);

            IsAGROW = fi.ReadBoolean(section, "IsAGROW", IsAGROW);
            IsWhitecapping = fi.ReadBoolean(section, "IsWhitecapping", IsWhitecapping);
            IsCartesian = fi.ReadBoolean(section, "IsCartesian", IsCartesian);

            // coefficents
            Level = (float)fi.ReadDouble(section, "Level", Level);

            delta = (float)fi.ReadDouble(section, "delta", delta);
            cds1 = (float)fi.ReadDouble(section, "cds1", cds1);
            cds2 = (float)fi.ReadDouble(section, "cds2", cds2);

            cfjon = (float)fi.ReadDouble(section, "cfjon", cfjon);
            cfw = (float)fi.ReadDouble(section, "cfw", cfw);

            diameter = (float)fi.ReadDouble(section, "diameter", diameter);
            kn = (float)fi.ReadDouble(section, "kn", kn);
            ripS = (float)fi.ReadDouble(section, "ripS", ripS);
            stpm = (float)fi.ReadDouble(section, "stpm", stpm);

            AGROW = (float)fi.ReadDouble(section, "AGROW", AGROW);

            Grav = (float)fi.ReadDouble(section, "Grav", Grav);
            RHO = (float)fi.ReadDouble(section, "RHO", RHO);

            MinDepth = (float)fi.ReadDouble(section, "MinDepth", MinDepth);
            North = (float)fi.ReadDouble(section, "North", North);

            RelTol = (float)fi.ReadDouble(section, "RelTol", RelTol);
            HsTol = (float)fi.ReadDouble(section, "HsTol", HsTol);
            Tm01Tol = (float)fi.ReadDouble(section, "Tm01Tol", Tm01Tol);
            Convergence = (float)fi.ReadDouble(section, "Convergence", Convergence);
            MaxIterations = fi.ReadInteger(section, "MaxIterations", MaxIterations);

            Invalid = (float)fi.ReadDouble(section, "Invalid", Invalid);
            // Read flags
            string fl = fi.ReadString(section, "Flags", "");
            // The flag string is applied only when it splits into at least ten parts, so a missing
            // or short entry keeps the current flags. Any part other than exactly 1 reads as
            // false.
            string[] txs = fl.Split(',');
            int nBoundaries;
            if (txs.Length >= 10)
            {
                for (int i = 0; i < 10; i++)
                {
                    Used[i] = txs[i] == "1";
                }
            }

            nBoundaries = fi.ReadInteger(section, "Boundaries", 0);
            // Clearing needs Boundaries to exist, which UpdateBC ensures before GetDataFromModel
            // calls this method. A file without a Boundaries key leaves the list empty rather than
            // rebuilt from the model.
            Boundaries.Clear();
            for (int i = 0; i < nBoundaries; i++)
            {
                // Each segment starts as a new SwanBoundary and takes only the values present.
                // Packed entries with fewer than four parts, or three for points, are skipped and
                // keep the constructed values.
                SwanBoundary bc = new(m_model);
                string name = string.Format("Bc{0:D3}", i + 1);
                bc.Name = fi.ReadString(section, name + ".Name", "");
                bc.Type = fi.ReadInteger(section, name + ".Type", 0);
                bc.Side = fi.ReadInteger(section, name + ".Side", 0);
                fl = fi.ReadString(section, name + ".Begin", "");
                txs = fl.Split(',');
                if (txs.Length >= 4)
                {
                    // The parse helpers receive the current value as the fallback, so an
                    // unparsable number keeps it.
                    bc.M1 = Parse.ParseInt(txs[0], bc.M1);
                    bc.N1 = Parse.ParseInt(txs[1], bc.N1);
                    bc.X1 = Parse.ParseFltSafe(txs[2], bc.X1);
                    bc.Y1 = Parse.ParseFltSafe(txs[3], bc.Y1);
                }
                fl = fi.ReadString(section, name + ".End", "");
                txs = fl.Split(',');
                if (txs.Length >= 4)
                {
                    bc.M2 = Parse.ParseInt(txs[0], bc.M2);
                    bc.N2 = Parse.ParseInt(txs[1], bc.N2);
                    bc.X2 = Parse.ParseFltSafe(txs[2], bc.X2);
                    bc.Y2 = Parse.ParseFltSafe(txs[3], bc.Y2);
                }
                bc.Kind = fi.ReadInteger(section, name + ".Kind", 0);
                fl = fi.ReadString(section, name + ".Params", "");
                txs = fl.Split(',');
                if (txs.Length >= 4)
                {
                    bc.Hs = Parse.ParseFltSafe(txs[0], bc.Hs);
                    bc.Tp = Parse.ParseFltSafe(txs[1], bc.Tp);
                    bc.Dm = Parse.ParseFltSafe(txs[2], bc.Dm);
                    bc.Dsp = Parse.ParseFltSafe(txs[3], bc.Dsp);
                }
                bc.Length = fi.ReadDouble(section, name + ".Length", 0);

                bc.NumPnts = fi.ReadInteger(section, name + ".Points", 0);
                // Seq, Distance and FileNames are indexed up to NumPnts, so a new SwanBoundary
                // must supply arrays at least that long.
                for (int m = 0; m < bc.NumPnts; m++)
                {
                    fl = fi.ReadString(section, name + string.Format(".Point{0:D2}", m + 1), "");
                    txs = fl.Split(',');
                    if (txs.Length >= 3)
                    {
                        bc.Seq[m] = Parse.ParseFltSafe(txs[0], bc.Seq[m]);
                        bc.Distance[m] = Parse.ParseDblSafe(txs[1], bc.Distance[m]);
                        // The file name is the third part, taken as text, so a name containing a
                        // comma is cut at that comma.
                        bc.FileNames[m] = txs[2];
                    }
                }

                this.Boundaries.Add(bc);
            }
        }
    }
}
