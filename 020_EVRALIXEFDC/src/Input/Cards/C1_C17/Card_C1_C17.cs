/*
 * Reads and writes the first group of efdc.inp control cards (C1A, C2, C2A, C3, C4), each an
 * EfdcCard subclass that maps one data line to fields on the Model. For each card, GetHeader
 * returns the legend and column titles, Write emits the data line beneath them, and Read starts
 * with ctx.Index on the card's title line and advances it onto the lines it consumes. The C1A, C2
 * and C3 readers inspect the title text to tell which column layout a file uses. Most parses pass
 * the model's current value as the fallback, so unreadable fields leave the model as it was. The
 * C1A, C2, C3 and C4 readers send failures to InputMaster's error log and call AddToCheckin only
 * when no error occurred.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Grid;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    /// <summary>
    /// C1A card: time integration mode, vertical grid type with its sigma-zed settings, and the
    /// horizontal coordinate system. Read accepts three title layouts, while Write always emits the
    /// six-column one.
    /// </summary>
    public class CardC1A : EfdcCard
    {
        #region Members
        public override string CardId => "C1A";

        #endregion

        #region Serialization

        #region Write

        /// <summary>
        /// Builds the text in a StringWriter and returns it whole; neither argument is consulted,
        /// so every project gets the same header.
        /// </summary>
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            var sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine("C1A  GRID CONFIGURATION AND TIME INTEGRATION MODE SELECTION");
            sb.WriteLine("*");
            sb.WriteLine("*  IS2TIM:        0 THREE-TIME LEVEL INTEGRATION");
            sb.WriteLine("*                 1 TWO-TIME LEVEL INTEGRATION");
            sb.WriteLine("*");
            sb.WriteLine("*  IGRIDH:        NOT USED");
            sb.WriteLine("*");
            sb.WriteLine("*  IGRIDV:        0 STANDARD SIGMA VERTICAL GRID OR SINGLE LAYER DEPTH AVERAGE");
            sb.WriteLine("*                 1 SIGMA-ZED (SGZ) VERTICAL LAYERING ALLOWING VARYING LAYERS FOR EACH CELL       (EVRALIX)");
            sb.WriteLine("*                 2 SIGMA-ZED (SGZ) VERTICAL GRID USING HORIZONTALLY UNIFORM LAYER THICKNESS      (EVRALIX)");
            sb.WriteLine("*                 3 SIGMA-ZED (SGZ) USER DEFINED LAYER THICKNESSES, STARTING AT THE WATER SURFACE (EVRALIX)");
            sb.WriteLine("*  SGZMin:        MINIMUM NUMBER OF LAYERS FOR SIGMA-ZED");
            sb.WriteLine("*  SGZHPDelta:    TYPICAL RISE OF WATER ABOVE THE INITIAL CONDITIONS WHEN IGRIDV>0 (M)");
            sb.WriteLine("*");
            sb.WriteLine("*  ISWGS84:       0 NO PROJECTION (CARTESIAN COORDINATES)");
            sb.WriteLine("*                 1 WGS84 GEOGRAPHIC COORDINATES (LON/LAT) IN DEGREES");
            sb.WriteLine("*                 2 UTM COORDINATES IN METERS");
            sb.WriteLine("*                 3 USER-DEFINED PROJECTION (WKT IN MODEL.PRJ)");
            sb.WriteLine("*");
            sb.WriteLine("C1A  IS2TIM  IGRIDH  IGRIDV  SGZMin  SGZHPDelta   ISWGS84");
            return sb.ToString();
        }

        #endregion

        #region Read

        /// <summary>
        /// Uses the title line to choose among three column layouts, then parses the data line that
        /// follows it; ctx.Index is left on the data line.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            Model _m = ctx.Model;
            // The title line is kept only to tell the layouts apart by the tokens it contains.
            string cStr = ctx.Lines[ctx.Index];
            // Pre-incrementing moves ctx.Index from the title onto the data line before parsing; N
            // counts the fields placed in f.
            int N = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] f, out _, true);
            int iError = 0;

            // Four fields is the least any layout reads. With fewer, the card is logged as too
            // short and the model is not touched.
            if (N >= 4)
            {
                try
                {
                    // Layout naming SGZHPDELTA: IS2TIM in column 0, IGRIDH in column 1 (skipped),
                    // IGRIDV, SGZMin and SGZHPDelta in columns 2 to 4, and optionally ISWGS84 in
                    // column 5.
                    if (cStr.Contains("SGZHPDELTA"))
                    {
                        _m.HydroModule.ControlData.SolutionMethod.Option = Parse.ParseInt(f[0], _m.HydroModule.ControlData.SolutionMethod.Option);
                        // The grid option is parsed as an integer and cast to VerticalGridOption;
                        // the fallback is the current option cast to int.
                        _m.Grid.ControlData.GridVertical.Option = (VerticalGridOption)Parse.ParseInt(f[2], (int)_m.Grid.ControlData.GridVertical.Option);
                        _m.Grid.ControlData.GridVertical.SigmaZed.MinimumLayers = Parse.ParseInt(f[3], _m.Grid.ControlData.GridVertical.SigmaZed.MinimumLayers);
                        _m.Grid.ControlData.GridVertical.SigmaZed.DepthAdjustment = Parse.ParseDblSafe(f[4], _m.Grid.ControlData.GridVertical.SigmaZed.DepthAdjustment);

                        // The 6th column (index 5) is optional; when it is missing the current value is kept.
                        if (N > 5)
                        {
                            var coordsys = _m.JsonInputData.CoordinateSystems.Horizontal;
                            coordsys.Option = ParseIswgs84(_m, f[5], coordsys.Option);
                        }
                    }
                    else if (cStr.Contains("IGRIDH"))
                    {
                        // Layout naming IGRIDH: column 1 holds the minimum layer count, column 2
                        // the vertical grid option and column 3 the solution method, so the
                        // solution method sits in a different column than in the layout above.
                        _m.Grid.MINKV = Parse.ParseInt(f[1], _m.Grid.MINKV);
                        _m.Grid.ControlData.GridVertical.Option = (VerticalGridOption)Parse.ParseInt(f[2], (int)_m.Grid.ControlData.GridVertical.Option);
                        _m.HydroModule.ControlData.SolutionMethod.Option = Parse.ParseInt(f[3], _m.HydroModule.ControlData.SolutionMethod.Option);

                        // This layout has no SGZMin column, so the sigma-zed minimum is copied
                        // from MINKV. It also has no ISWGS84 column, so the coordinate system is
                        // set to Cartesian.
                        _m.Grid.ControlData.GridVertical.SigmaZed.MinimumLayers = _m.Grid.MINKV;
                        _m.JsonInputData.CoordinateSystems.Horizontal.Option = CoordSysOpt.Cartesian;
                    }
                    else
                    {
                        // Any other title: only column 3 (the solution method) is read, MINKV is
                        // zeroed, and the grid is forced to standard sigma with Cartesian
                        // coordinates.
                        _m.Grid.MINKV = 0;
                        _m.Grid.ControlData.GridVertical.Option = VerticalGridOption.Standard;
                        _m.HydroModule.ControlData.SolutionMethod.Option = Parse.ParseInt(f[3], _m.HydroModule.ControlData.SolutionMethod.Option);
                        _m.JsonInputData.CoordinateSystems.Horizontal.Option = CoordSysOpt.Cartesian;
                    }
                }
                catch
                {
                    // Any exception raised while parsing lands here, for example a field index
                    // missing from f. It is logged with a different second code than the too-short
                    // case, so the two failures can be told apart.
                    ++iError;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++iError;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }
            // Check-in happens only when neither error path ran.
            if (iError == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        /// <summary>
        /// Translates an ISWGS84 token into a CoordSysOpt. Newer projects use the value directly;
        /// older projects map 0 to Cartesian, 1 to WGS84 geographic and 2 to WKT, anything else to Cartesian.
        /// Returns the provided fallback when the token is missing or out of range.
        /// </summary>
        private static CoordSysOpt ParseIswgs84(Model model, string field, CoordSysOpt fallback)
        {
            // -1 acts as the sentinel for an unparsable token, because valid values start at 0.
            var value = Parse.ParseInt(field, -1);

            if (value < 0 || value > 3) // -1 = missing, > 3 = out of range
            {
                return fallback;
            }

            // Projects at or above EE version 13, or at or above the threshold project version,
            // take the number as the enum value itself. In those projects the file must follow
            // CoordSysOpt's own numbering.
            if (model.ProjEEVer >= 13.0f || model.ProjVersion >= Versions.V20260611)
            {
                return (CoordSysOpt)value;
            }

            // Worked case: a token of 2 in an older project yields UserDefined, while
            // CoordSysOptToLegacy writes UserDefined as 3. Such a project therefore shows a
            // different number in column 6 after its next save.
            return value == 0 ? CoordSysOpt.Cartesian : value == 1 ? CoordSysOpt.Geographic : value == 2 ? CoordSysOpt.UserDefined : CoordSysOpt.Cartesian;
        }

        #endregion

        #region Write

        /// <summary>
        /// Writes the six-column layout. It first recomputes MINKV, and for sigma-zed grids the
        /// stored minimum layers, so calling Write also changes the model.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            var sW = ctx.Writer;
            var hydro = ctx.Model.HydroModule;
            var grid = ctx.Model.Grid;
            // Every column is seven characters wide. fI and fE prepend formatIndent: fI is used
            // for the first field and fE for the SGZHPDelta value.
            var nWide = 7;
            var fS_I = MasterWrite.FormatInt(nWide);
            var fS_E = MasterWrite.FormatExpG(nWide);
            var fE = MasterWrite.formatIndent + fS_E;
            var fI = MasterWrite.formatIndent + fS_I;
            if (grid.ControlData.GridVertical.Option != VerticalGridOption.Standard)
            {
                // Calculate minimum layers for cards that do no use it (all sigma layers should be the same min, everything else receives 1)
                grid.MINKV = grid.KC;
                // Each cell has KC - KL + 1 active layers. Worked case: KC = 10 and cells with KL
                // 1, 4 and 7 give 10, 7 and 4, so MINKV ends at 4. With no cells, MINKV stays at
                // KC.
                foreach (var cell in grid.Cells)
                {
                    grid.MINKV = Math.Min(grid.MINKV, grid.KC - cell.KL + 1);
                }

                // The computed minimum is stored back, so field 4 reflects the cell layering and
                // not a value typed in earlier.
                grid.ControlData.GridVertical.SigmaZed.MinimumLayers = grid.MINKV;
            }
            else
            {
                // For standard sigma, a positive stored minimum wins and otherwise MINKV becomes
                // KC. MinimumLayers itself is left alone, so field 4 can still be written as 0.
                grid.MINKV = grid.ControlData.GridVertical.SigmaZed.MinimumLayers > 0
                    ? grid.ControlData.GridVertical.SigmaZed.MinimumLayers : grid.KC;
            }

            // Isotropic Time-step, old 2-D, non-sigma
            //  2    0    0    1    1500.0
            sW.Write(fI, (int)hydro.ControlData.SolutionMethod.Option);      // Field 1 -> (Ignored)
            // IGRIDH is always written as 0, whatever the model holds.
            sW.Write(fS_I, 0);                                   // Field 2 -> (Ignored)
            sW.Write(fS_I, (int)grid.ControlData.GridVertical.Option); // Field 3 -> (Ignored)
            sW.Write(fS_I, grid.ControlData.GridVertical.SigmaZed.MinimumLayers);   // Field 4
            sW.Write(fE, grid.ControlData.GridVertical.SigmaZed.DepthAdjustment);  // Field 5

            // Field 6 - ISWGS84
            sW.WriteLine(fS_I, CoordSysOptToLegacy(ctx.Model.JsonInputData.CoordinateSystems.Horizontal.Option));
        }

        /// <summary>
        /// Gives the ISWGS84 number for column 6. Any enum member other than the four listed falls
        /// to 0, so it reads back as Cartesian.
        /// </summary>
        private static int CoordSysOptToLegacy(CoordSysOpt opt)
        {
            switch (opt)
            {
                case CoordSysOpt.Cartesian:
                    return 0;
                case CoordSysOpt.Geographic:
                    return 1;
                case CoordSysOpt.UTM:
                    return 2;
                case CoordSysOpt.UserDefined:
                    return 3;
                default:
                    return 0;
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// C2 card: restart reading and writing, residual transport output, logging and debug switches,
    /// run continuation and runtime status. Read needs at least ten columns, and Write always emits
    /// eleven.
    /// </summary>
    public class CardC2 : EfdcCard
    {

        #region Members
        public override string CardId => "C2";
        #endregion

        #region Serialization

        #region Write
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            var sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine("C2 RESTART, GENERAL CONTROL AND DIAGNOSTIC SWITCHES");
            sb.WriteLine("*");
            sb.WriteLine("*  ISRESTI:  1 FOR READING INITIAL CONDITIONS FROM FILE restart.inp");
            sb.WriteLine("*           -1 AS ABOVE BUT ADJUST FOR CHANGING BOTTOM ELEVATION");
            sb.WriteLine("*           10 FOR READING IC'S FROM restart.inp WRITTEN BEFORE 8 SEPT 92");
            sb.WriteLine("*");
            sb.WriteLine("*  ISRESTO: -1 FOR WRITING RESTART FILE restart.out AT END OF RUN");
            sb.WriteLine("*            N INTEGER.GE.0 FOR WRITING restart*.out EVERY N REF TIME PERIODS");
            sb.WriteLine("*  ISRESTR:  1 FOR WRITING RESIDUAL TRANSPORT FILE RESTRAN.OUT");
            sb.WriteLine("*  ISGREGOR:   0/1 NOT USE/USE DATE STAMPED RESTART FILES");
            sb.WriteLine("*  ICONTINUE:  RUN CONTINUATION OPTION FOR EE LINKAGE FILES WHEN ISRESTI=1");
            sb.WriteLine("*            0 NO RUN CONTINUATION - EFDC+ WRITES EE_*.OUT FILES AS USUAL");
            sb.WriteLine("*            1 ACTIVATE RUN CONTINUATION - EE LINKAGE OUTPUT WILL BE APPENDED TO THE EXISTING FILES");
            sb.WriteLine("*  ISLOG:    1 FOR WRITING LOG FILE EFDC.LOG");
            sb.WriteLine("*  IDUM:       NOT USED");
            sb.WriteLine("*");
            sb.WriteLine("*");
            sb.WriteLine("*  ISDIVEX:  1 FOR WRITING EXTERNAL MODE DIVERGENCE TO SCREEN");
            sb.WriteLine("*  ISNEGH:   1 FOR SEARCHING FOR NEGATIVE DEPTHS AND WRITING TO SCREEN");
            sb.WriteLine("*  ISMMC:    <0 FLAG TO GLOBALLY ACTIVATE WRITING EXTRA MODEL RESULTS LOG FILES");
            sb.WriteLine("*");
            sb.WriteLine("*  ISBAL:    MASS, MOMENTUM AND ENERGY BALANCES - DEPRECATED");
            sb.WriteLine("*  IDUM:       NOT USED");
            sb.WriteLine("*  ISHOW:   >0 TO SHOW RUNTIME STATUS ON SCREEN, SEE INSTRUCTIONS FOR FILE SHOW.INP");
            sb.WriteLine("*");
            sb.WriteLine("C2  ISRESTI ISRESTO ISRESTR ISGREGOR  ISLOG ISDIVEX  ISNEGH   ISMMC   ISBAL ICONTINUE ISHOW");
            return sb.ToString();
        }
        #endregion

        #region Read

        public override void Read(CardReadContext ctx)
        {
            Model _m = ctx.Model;
            string cStr = ctx.Lines[ctx.Index];
            // Moves ctx.Index onto the data line. The title in cStr is read, but no column choice
            // depends on it.
            int N = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] f, out _, true);
            int iError = 0;

            // Ten columns are required because column 9 (ICONTINUE) is read unconditionally; the
            // eleventh column, ISHOW, is optional.
            if (N >= 10)
            {
                try
                {
                    // The restart in/out values are stored raw, so a -1 for ISRESTI or a period
                    // count for ISRESTO is kept exactly as written.
                    _m.JsonInputData.RunControl.RestartOptions.ISRESTICompat = Parse.ParseInt(f[0], _m.JsonInputData.RunControl.RestartOptions.ISRESTICompat);
                    _m.JsonInputData.RunControl.RestartOptions.ISRESTOCompat = Parse.ParseInt(f[1], _m.JsonInputData.RunControl.RestartOptions.ISRESTOCompat);
                    _m.JsonInputData.Linkages.ResidualTransport.Write = Parse.ParseInt(f[2], _m.JsonInputData.Linkages.ResidualTransport.Write);
                    // Only the exact value 1 turns time-stamped restart files on. Any other
                    // number, or an unparsable token, gives false rather than keeping the old
                    // setting.
                    _m.JsonInputData.RunControl.RestartOptions.TimeStamp = Parse.ParseInt(f[3], 0) == 1;
                    _m.Restart.ISLOG = Parse.ParseInt(f[4], _m.Restart.ISLOG);
                    _m.JsonInputData.RunControl.DebugOptions.ExternalDivergence = Parse.ParseInt(f[5], _m.JsonInputData.RunControl.DebugOptions.ExternalDivergence);
                    _m.JsonInputData.RunControl.DebugOptions.CheckNegativeDepths = Parse.ParseInt(f[6], _m.JsonInputData.RunControl.DebugOptions.CheckNegativeDepths);
                    // Any positive ISMMC enables global debug output; zero, negative or unparsable
                    // values disable it.
                    _m.JsonInputData.RunControl.DebugOptions.GlobalEnable = Parse.ParseInt(f[7], 0) > 0;
                    // Column 8 (ISBAL) is skipped. Column 9 sets Continuation only when it is
                    // exactly 1.
                    _m.JsonInputData.RunControl.RestartOptions.Continuation = Parse.ParseInt(f[9], 0) == 1;
                    if (N > 10)
                    {
                        // With no eleventh column, the runtime status keeps its current value.
                        _m.JsonInputData.RunControl.RuntimeStatus.Enabled = Parse.ParseInt(f[10], 0) == 1;
                    }
                    // EVRALIX runs always have runtime status enabled, whatever column 11 holds.
                    if (_m.IsEFDC_EVRALIX)
                    {
                        _m.JsonInputData.RunControl.RuntimeStatus.Enabled = true;
                    }
                }
                catch
                {
                    ++iError;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++iError;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }
            if (iError == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }
        #endregion

        #region Write

        /// <summary>
        /// Emits the eleven columns in the header's order, writing booleans as 1 or 0.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            var sW = ctx.Writer;
            var model = ctx.Model;
            var res = model.Restart;
            var nWide = 7;
            var fS_I = MasterWrite.FormatInt(nWide);
            var fI = MasterWrite.formatIndent + fS_I;
            // An ISRESTI of 1 is written as -1 when BathyOverwrite is set, which selects the
            // restart that adjusts for a changed bottom elevation. Any other value, including a
            // stored -1, is written as is.
            var restarti = model.JsonInputData.RunControl.RestartOptions.ISRESTICompat;
            //  1  0   1   0   1   1   0   0    0    0    1
            sW.Write(fI, restarti == 1 && model.JsonInputData.RunControl.RestartOptions.BathyOverwrite ? -1 : restarti);
            sW.Write(fS_I, model.JsonInputData.RunControl.RestartOptions.ISRESTOCompat);
            sW.Write(fS_I, model.JsonInputData.Linkages.ResidualTransport.Write);
            sW.Write(fS_I, model.JsonInputData.RunControl.RestartOptions.TimeStamp ? 1 : 0);
            sW.Write(fS_I, res.ISLOG);
            sW.Write(fS_I, model.JsonInputData.RunControl.DebugOptions.ExternalDivergence);
            sW.Write(fS_I, model.JsonInputData.RunControl.DebugOptions.CheckNegativeDepths);
            sW.Write(fS_I, model.JsonInputData.RunControl.DebugOptions.GlobalEnable ? 1 : 0);
            // Column 8, ISBAL, is deprecated and always written as 0.
            sW.Write(fS_I, 0);
            sW.Write(fS_I, model.JsonInputData.RunControl.RestartOptions.Continuation ? 1 : 0);
            sW.WriteLine(fS_I, model.JsonInputData.RunControl.RuntimeStatus.Enabled ? 1 : 0);
        }
        #endregion

        #endregion

    }

    /// <summary>
    /// C2A card: the restart file version and path used for run continuation. The path occupies its
    /// own line after the version line.
    /// </summary>
    public class CardC2A : EfdcCard
    {

        #region Members
        public override string CardId => "C2A";
        #endregion

        #region Serialization

        #region Write
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            var sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine("C2A OPTIONS FOR RESTART FILE WHEN ICONTINUE = 1 and ISRESTI = 1");
            sb.WriteLine("*");
            sb.WriteLine("*  RSTVER:     RESTART FILE VERSION NUMBER");
            sb.WriteLine("*  RSTFile:    FILENAME FOR RESTART FILE");
            sb.WriteLine("*");
            sb.WriteLine("C2A   RSTVER    RSTFile on Next Line");
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// The card is emitted only when restarts are read, continuation is on and BathyOverwrite
        /// is off. With BathyOverwrite set, C2 writes an ISRESTI of 1 as -1, and the header's
        /// condition of ISRESTI = 1 no longer holds.
        /// </summary>
        public override bool ShouldWrite(Model model, Enums.InputFormat fileFormat)
        {
            var opts = model.JsonInputData.RunControl.RestartOptions;
            return opts.Read && !opts.BathyOverwrite && opts.Continuation;
        }

        #region Read

        /// <summary>
        /// The title is upper-cased and searched, and a match at position 0 does not count. RSTVER
        /// means a version line and then a path line follow. RSTFILE alone means there is no
        /// version line, so Version becomes 0 and the next line is the path. If neither token is
        /// found, no line is consumed. This reader never logs an error or checks in.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            Model _m = ctx.Model;
            string cStr = ctx.Lines[ctx.Index];
            var opts = _m.JsonInputData.RunControl.RestartOptions;
            if (cStr.ToUpper().IndexOf("RSTVER") > 0)
            {
                // Each line is consumed by pre-incrementing ctx.Index, which leaves the index on
                // the path line.
                opts.Version = Parse.ParseDblSafe(ctx.Lines[++ctx.Index], opts.Version);
                opts.Path = ctx.Lines[++ctx.Index];
            }
            else if (cStr.ToUpper().IndexOf("RSTFILE") > 0)
            {
                opts.Version = 0;
                opts.Path = ctx.Lines[++ctx.Index];
            }
        }
        #endregion

        #region Write

        public override void Write(CardWriteContext ctx)
        {
            var sW = ctx.Writer;
            var opts = ctx.Model.JsonInputData.RunControl.RestartOptions;
            var nWide = 7;
            var fS_I = MasterWrite.FormatInt(nWide);
            var fI = MasterWrite.formatIndent + fS_I;
            // The int cast truncates Version, so 1.7 is written as 1. The title from GetHeader
            // contains RSTVER, so Read takes the two-line branch for this output.
            sW.WriteLine(fI, (int)opts.Version);
            // The path is written unpadded on its own line, matching the whole line Read takes as
            // the path.
            sW.WriteLine(opts.Path);
        }
        #endregion

        #endregion

    }

    /// <summary>
    /// C3 card: external-mode solver settings, atmospheric pressure, the wind drag option and the
    /// wet/dry face reset. Read handles several title layouts and then forces the solver choice.
    /// </summary>
    public class CardC3 : EfdcCard
    {
        #region Members
        public override string CardId => "C3";
        #endregion

        #region Serialization

        #region Write
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            var sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine("C3 EXTERNAL MODE SOLUTION OPTION PARAMETERS AND SWITCHES");
            sb.WriteLine("*");
            sb.WriteLine("*  RP:        OVER RELAXATION PARAMETER");
            sb.WriteLine("*  RSQM:      TARGET SQUARE RESIDUAL OF ITERATIVE SOLUTION SCHEME");
            sb.WriteLine("*  ITERM:     MAXIMUN NUMBER OF ITERATIONS");
            sb.WriteLine("*  IRVEC:   9 CONJUGATE GRADIENT SOLUTION - SCALE BY MINIMUM DIAGONAL (ALWAYS USED)");
            sb.WriteLine("*  IATMP:   0 DO NOT USE ATMOSPHERIC PRESSURE IN THE CALPUV SOLUTION");
            sb.WriteLine("*           1 USE ATMOSPHERIC PRESSURE IN THE CALPUV SOLUTION IF NASER > 1");
            sb.WriteLine("*  IWDRAG:  0 USE ORIGINAL EFDC+ WIND DRAG FORMULATION");
            sb.WriteLine("*           1 USE ORIGINAL EFDC+ WIND DRAG FORMULATION WITH RELATIVE WATER VELOCITY CORRECTION");
            sb.WriteLine("*           2 HERSBACH 2011, EUROPEAN CENTRE FOR MEDIUM-RANGE WEATHER FORECASTS (ECMWF)");
            sb.WriteLine("*           3 USE SIMPLIFIED COARE 3.6 APPROACH AT NEUTRAL ATM AND RELATIVE WATER VELOCITY CORRECTION");
            sb.WriteLine("*           4 USER DEFINED WIND DRAG COEFFICIENTS SPECIFIED IN C14D");
            sb.WriteLine("*  ITERHPM: 0 RESET SUB/SVB EVERY TIMESTEP WHEN USING WETTING AND DRYING (DEFAULT)");
            sb.WriteLine("*           1 ONLY RESET SUB/SVB SWITCHES WHEN SIGNIFICANT");
            sb.WriteLine("*  IDRYCK:    NOT USED");
            sb.WriteLine("*  ISDSOLV:   NOT USED");
            sb.WriteLine("*  FILT3TL:   NOT USED");
            sb.WriteLine("*");
            sb.WriteLine("C3       RP    RSQM   ITERM   IRVEC   IATMP  IWDRAG ITERHPM  IDRYCK ISDSOLV FILT3TL");
            return sb.ToString();
        }
        #endregion

        #region Read

        public override void Read(CardReadContext ctx)
        {
            Model _m = ctx.Model;
            string cStr = ctx.Lines[ctx.Index];
            // Moves onto the data line. The title in cStr decides which columns hold IATMP, IWDRAG
            // and ITERHPM.
            int N = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] f, out _, true);
            int iError = 0;

            // f_sn is the column read for ITERHPM. It is 7 by default and becomes 6 when the title
            // names IWDRAG but not DUMMY, which is the title GetHeader writes.
            int f_sn = 7;
            if (N >= 10)
            {
                try
                {
                    // The first four columns (RP, RSQM, ITERM, IRVEC) are the same in every
                    // layout.
                    _m.HydroModule.ControlData.SolutionMethod.ExternalMode.OverRelaxation = Parse.ParseDblSafe(f[0], _m.HydroModule.ControlData.SolutionMethod.ExternalMode.OverRelaxation);
                    _m.HydroModule.ControlData.SolutionMethod.ExternalMode.Residual = Parse.ParseDblSafe(f[1], _m.HydroModule.ControlData.SolutionMethod.ExternalMode.Residual);
                    _m.HydroModule.ControlData.SolutionMethod.ExternalMode.MaxIterations = Parse.ParseInt(f[2], _m.HydroModule.ControlData.SolutionMethod.ExternalMode.MaxIterations);
                    _m.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver = Parse.ParseInt(f[3], _m.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver);

                    // Title naming IWDRAG: IATMP is in column 4 and IWDRAG in column 5, and a
                    // failure in either only skips that one value.
                    if (cStr.Contains("IWDRAG"))
                    {
                        try
                        {
                            _m.HydroModule.ControlData.SolutionMethod.ExternalMode.AtmosphericPressure = Parse.ParseInt(f[4], _m.HydroModule.ControlData.SolutionMethod.ExternalMode.AtmosphericPressure);
                        }
                        catch
                        {
                            // Ignore if atm pressure is missing
                        }

                        // TryParse is used here, so a non-integer IWDRAG logs a warning and the
                        // current option stays in place.
                        if (!int.TryParse(f[5], out var iWDRAG))
                        {
                            LimitedLogger.Log("Warning: IWDRAG is not valid");
                        }
                        else
                        {
                            _m.HydroModule.ControlData.WindDrag.Option = iWDRAG;
                        }

                        if (!cStr.Contains("DUMMY"))
                        {
                            // Without a DUMMY column, ITERHPM sits directly after IWDRAG, one
                            // column earlier than the default.
                            f_sn = 6;
                        }
                    }
                    else if (cStr.Contains("RPADJ"))   // The found string is upto the space, since we know the format (even though it said RPADJ was max).
                    {
                        try
                        {
                            // Title naming RPADJ: only IWDRAG in column 5 is read. If this title
                            // also lacks IATMP, the later check sets atmospheric pressure to 0.
                            _m.HydroModule.ControlData.WindDrag.Option = Parse.ParseInt(f[5], _m.HydroModule.ControlData.WindDrag.Option);
                        }
                        catch
                        {
                            LimitedLogger.Log("Warning: IWDRAG is not valid");
                        }
                    }
                    else
                    {
                        // Any other title: column 4 is IATMP and column 5 is IWDRAG. Only the
                        // IWDRAG parse is guarded, so a failure in column 4 aborts the card
                        // through the outer catch.
                        _m.HydroModule.ControlData.SolutionMethod.ExternalMode.AtmosphericPressure = Parse.ParseInt(f[4], _m.HydroModule.ControlData.SolutionMethod.ExternalMode.AtmosphericPressure);
                        try
                        {
                            _m.HydroModule.ControlData.WindDrag.Option = Parse.ParseInt(f[5], _m.HydroModule.ControlData.WindDrag.Option);
                        }
                        catch
                        {
                            LimitedLogger.Log("Warning: IWDRAG is not valid");
                        }
                    }
                    // Worked case: the title GetHeader writes gives f_sn = 6, so ITERHPM comes
                    // from f[6].
                    _m.HydroModule.ControlData.WettingDrying.ResetFaces = Parse.ParseInt(f[f_sn], _m.HydroModule.ControlData.WettingDrying.ResetFaces);
                    
                    // WindDrag coefficients
                    if (N >= f_sn + 8)
                    {
                        // Four optional drag coefficients start four columns after ITERHPM. With
                        // f_sn = 6 they require N >= 14 and come from f[10] to f[13]; otherwise
                        // the current coefficients stay.
                        _m.HydroModule.ControlData.WindDrag.WDRAG1 = Parse.ParseDblSafe(f[f_sn+4], _m.HydroModule.ControlData.WindDrag.WDRAG1);
                        _m.HydroModule.ControlData.WindDrag.WDRAG2 = Parse.ParseDblSafe(f[f_sn+5], _m.HydroModule.ControlData.WindDrag.WDRAG2);
                        _m.HydroModule.ControlData.WindDrag.CDRAG1 = Parse.ParseDblSafe(f[f_sn+6], _m.HydroModule.ControlData.WindDrag.CDRAG1);
                        _m.HydroModule.ControlData.WindDrag.CDRAG2 = Parse.ParseDblSafe(f[f_sn+7], _m.HydroModule.ControlData.WindDrag.CDRAG2);
                    }

                    // The solver read from column 3 is overridden here. GVC models keep 9 or 99
                    // and turn anything else into 9, so 5 becomes 9; all other models always get
                    // 9.
                    if (_m.IsEFDC_GVC)
                    {
                        _m.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver = _m.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver != 9 &&
                                                                                         _m.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver != 99
                                                                                             ? 9 : _m.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver;
                    }
                    else
                    {
                        _m.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver = 9;
                    }

                    // Initial testing has shown that wetting and drying responds better to not remaining in a fully wet circulation mode.
                    // This is a direct fix for the observed issues.
                    // Might need to enable other parts of this too, but it's a small change for the compat mode
                    if (_m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.GrowthMinIterations < 10)
                    {
                        _m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.RampupIterations = 100;
                    }
                    // A title without IATMP gets atmospheric pressure 0, overriding any value read
                    // from column 4 above.
                    if (!cStr.Contains("IATMP"))
                    {
                        _m.HydroModule.ControlData.SolutionMethod.ExternalMode.AtmosphericPressure = 0;
                    }
                }
                catch
                {
                    ++iError;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++iError;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }
            if (iError == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        #endregion

        #region Write

        /// <summary>
        /// Writes the ten columns of GetHeader's title, with only the first one indented. No DUMMY
        /// column is written, so Read takes ITERHPM from column 6.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            var sW = ctx.Writer;
            var hydro = ctx.Model.HydroModule;
            var nWide = 7;
            var fF = MasterWrite.FormatExpG(nWide);
            var fI = MasterWrite.FormatInt(nWide);

            // RP   RSQM   ITERM   IRVEC   IATMP  IWDRAG ISHDMF
            sW.Write(MasterWrite.formatIndent + fF, hydro.ControlData.SolutionMethod.ExternalMode.OverRelaxation);
            sW.Write(fF, hydro.ControlData.SolutionMethod.ExternalMode.Residual);
            sW.Write(fI, hydro.ControlData.SolutionMethod.ExternalMode.MaxIterations);
            sW.Write(fI, hydro.ControlData.SolutionMethod.ExternalMode.Solver);
            sW.Write(fI, hydro.ControlData.SolutionMethod.ExternalMode.AtmosphericPressure);
            sW.Write(fI, (int)hydro.ControlData.WindDrag.Option);
            sW.Write(fI, hydro.ControlData.WettingDrying.ResetFaces);
            // IDRYCK, ISDSOLV and FILT3TL are always written as zeros.
            sW.Write(fI, 0);
            sW.Write(fI, 0);
            sW.Write(fF, 0);
            sW.WriteLine();
        }
        #endregion

        #endregion

    }

    /// <summary>
    /// C4 card: ISLTMT plus the residual mass transport frequency and averaging interval, three
    /// columns in each direction.
    /// </summary>
    public class CardC4 : EfdcCard
    {

        #region Members
        public override string CardId => "C4";
        #endregion

        #region Serialization

        #region Write
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            var sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine("C4 LONGTERM MASS TRANSPORT INTEGRATION ONLY SWITCHES");
            sb.WriteLine("*");
            sb.WriteLine("*  ISLTMT:   NOT USED");
            sb.WriteLine("*  ISSSMMT: 0 DISABLES MEAN MASS TRANSPORT FIELD CALCULATIONS & RESTRAN.OUT");
            sb.WriteLine("*           1 WRITES MEAN MASS TRANSPORT TO RESTRAN.OUT AFTER EACH");
            sb.WriteLine("*             AVERAGING PERIOD  (FOR WASP/ICM/RCA LINKAGE)");
            sb.WriteLine("*           2 WRITES MEAN MASS TRANSPORT TO RESTRAN.OUT AFTER LAST");
            sb.WriteLine("*             AVERAGING PERIOD  (FOR RESEARCH PURPOSES)");
            sb.WriteLine("*  RESSTEP:   NUMBER OF SECONDS TO AVERAGE FOR MEAN MASS TRANSPORT VARIABLES, e.g. WASP/ICM Linkage");
            sb.WriteLine("*");
            sb.WriteLine("C4   ISLTMT ISSSMMT RESSTEP");
            return sb.ToString();
        }
        #endregion

        #region Read

        public override void Read(CardReadContext ctx)
        {
            Model _m = ctx.Model;
            // The title line is not kept here; ctx.Index moves straight onto the data line.
            int N = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] f, out _, true);
            int iError = 0;

            if (N >= 3)
            {
                try
                {
                    _m.HydroModule.ISLTMT = Parse.ParseInt(f[0], _m.HydroModule.ISLTMT);
                    _m.JsonInputData.Linkages.ResidualTransport.Frequency = Parse.ParseInt(f[1], _m.JsonInputData.Linkages.ResidualTransport.Frequency);
                    // GVC models ignore the interval column and keep the current Interval, but the
                    // column must still be present to pass the N >= 3 check.
                    if (!_m.IsEFDC_GVC)
                    {
                        _m.JsonInputData.Linkages.ResidualTransport.Interval = Parse.ParseDblSafe(f[2], _m.JsonInputData.Linkages.ResidualTransport.Interval);
                    }
                }
                catch
                {
                    ++iError;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++iError;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }
            if (iError == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        #endregion

        #region Write

        public override void Write(CardWriteContext ctx)
        {
            var sW = ctx.Writer;
            var model = ctx.Model;
            var nWide = 7;
            // The interval is written in the FormatExpG format and the two integers with
            // FormatInt; only ISLTMT carries the indent.
            var fF = MasterWrite.FormatExpG(nWide);
            var fI = MasterWrite.FormatInt(nWide);
            var foip = MasterWrite.formatIndent + fI;

            sW.Write(foip, model.HydroModule.ISLTMT);
            sW.Write(fI, model.JsonInputData.Linkages.ResidualTransport.Frequency);
            sW.Write(fF, model.JsonInputData.Linkages.ResidualTransport.Interval);
            sW.WriteLine();
        }
        #endregion

        #endregion

    }
}
