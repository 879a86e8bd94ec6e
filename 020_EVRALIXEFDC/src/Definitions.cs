/*
 * Shared definitions for the EFDC code: DateTime cutoffs, enums for modules, input formats,
 * constituents, drag options and log codes, card tokens, numeric constants, user-facing message
 * text, file names and output folder names. Most members are plain values, but FileEE keeps one
 * process-wide suffix in a static field. The PlotSuffix setter sanitizes that suffix, and
 * AddPlotSuffix and StripPlotSuffix read it, so whatever was set last decides what both return.
 * FolderEE combines a model folder with its subfolder names and creates missing directories;
 * CreateFramesFolder builds on CheckFolder to add a timestamped folder under the animations
 * folder.
 */
using EVRALIX.Common;
using System;
using System.ComponentModel;
using System.IO;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Each field is parsed by Parse.ParseTime when the class is first touched, in declaration
    /// order. That order is not chronological, so code looking for the earliest or latest cutoff
    /// must compare the values rather than rely on position. The fields are static but not
    /// readonly.
    /// </summary>
    public static class Versions
    {
        public static DateTime V20170914 = Parse.ParseTime("2017-09-14");
        public static DateTime V20170117 = Parse.ParseTime("2017-01-17");
        public static DateTime V19900101 = Parse.ParseTime("1990-01-01");
        public static DateTime V20180101 = Parse.ParseTime("2018-01-01");
        public static DateTime V20190611 = Parse.ParseTime("2019-06-11");
        public static DateTime V20190628 = Parse.ParseTime("2019-06-28");
        public static DateTime V20210601 = Parse.ParseTime("2021-06-01");
        public static DateTime V20211012 = Parse.ParseTime("2021-10-12");
        public static DateTime V20220509 = Parse.ParseTime("2022-05-09");
        public static DateTime V20230323 = Parse.ParseTime("2023-03-23");
        public static DateTime V20230507 = Parse.ParseTime("2023-05-07");
        public static DateTime V20231128 = Parse.ParseTime("2023-11-28");
        public static DateTime V20240108 = Parse.ParseTime("2024-01-08");
        public static DateTime V20240328 = Parse.ParseTime("2024-03-28");
        public static DateTime V20260611 = Parse.ParseTime("2026-06-11");
    }

    public static class Constants
    {
        public static class Enums
        {
            /// <summary>
            /// No member has an explicit value, so they number from 0 in declaration order
            /// (Salinity 0 through Zooplankton 12). Inserting a member shifts every later number,
            /// which matters for any stored or cast integer. The Description text can differ from
            /// the member name: Dye shows as "Tracer" and WaterQuality as "Eutrophication".
            /// </summary>
            public enum EFDCModule
            {
                [Description("Salinity")] Salinity,
                [Description("Temperature")] Temperature,
                [Description("Tracer")] Dye,
                [Description("Sediment Transport (EFDC)")] SedimentTransportEFDC,
                [Description("Sediment Transport (SEDZLJ)")] SedimentTransportSEDZLJ,
                [Description("Chemical Fate and Transport")] ChemicalFateAndTransport,
                [Description("Eutrophication")] WaterQuality,
                [Description("Waves")] Waves,
                [Description("Lagrangian Particle Tracking")] LagrangianParticleTracking,
                [Description("Propeller Wash")] PropellerWash,
                [Description("Marine Hydrokinetic Devices")] MarineHydrokineticDevices,
                [Description("Shellfish Farm")] ShellfishFarm,
                [Description("Zooplankton")] Zooplankton
            }

            /// <summary>
            /// EEMS103 is -1, EEMS10 is 0 and EEMS85 is 1. The three aliases below share the value
            /// 0, so they compare equal to EEMS10. A switch cannot list EEMS10 and TWO as separate
            /// case labels, and Enum.ToString on 0 may return any of the names that share it.
            /// </summary>
            public enum InputFormat
            {
                EEMS103 = -1, // "EE-MS103"
                EEMS10 = 0, // "EE-MS10"
                EEMS85 = 1,

                // Other names the series editors of 017 (frmSeries_byClass, frmDataCTL) give the current format.
                TWO = EEMS10,
                NotSpecified = EEMS10,
                VariableSpacing = EEMS10,
            }

            /// <summary>
            /// The constituents by their EFDC ISTRAN number (1 salinity … 8 eutrophication), the index
            /// Model.GetConstituentControl takes.
            /// </summary>
            public enum Constituent
            {
                /// <summary>
                /// Numbering starts at 1, so casting 0 to Constituent gives a value with no named
                /// member.
                /// </summary>
                Salinity = 1,
                Temperature = 2,
                Tracer = 3,
                Shellfish = 4,
                ChemicalFate = 5,
                SedimentCohesive = 6,
                SedimentNonCohesive = 7,
                Eutrophication = 8,
            }

            /// <summary>
            /// Bottom drag approach of card C14 (ICALTB): xyLog for EFDC+ 10.0 and later, xyz for
            /// the 8.X CALTBXY approach of older projects, xyLogadhoc for the legacy one.
            /// </summary>
            public enum BottomDragOption
            {
                xyLog = 0,
                xyz = 1,
                xyLogadhoc = 2,
            }

            /// <summary>
            /// A module option at or above optONSet turns the module on (e.g. the wave option of
            /// card C14A).
            /// </summary>
            public enum CalculationOption
            {
                optONSet = 1,
            }

            /// <summary>
            /// The codes InputMaster.AddToErrorLog takes: ScanData for a line with too few values,
            /// Read for a line that fails to parse.
            /// </summary>
            public enum MsgType
            {
                ScanData = 1,
                Read = 2,
            }
        }

        /// <summary>
        /// Card names of efdc.inp, as the card readers write them in headers and check-in.
        /// </summary>
        public static class Tokens
        {
            /// <summary>
            /// Being const, these strings are copied into each calling assembly at build time, so
            /// changing one needs the callers rebuilt too.
            /// </summary>
            public const string TokenC75 = "C75";
            public const string TokenC76 = "C76";
            public const string TokenC77 = "C77";
            public const string TokenC78 = "C78";
            public const string TokenC79 = "C79";
            public const string TokenC80 = "C80";
            public const string TokenC81 = "C81";
            public const string TokenC82 = "C82";
            public const string TokenC83 = "C83";
            public const string TokenC84 = "C84";
            public const string TokenC85 = "C85";
            public const string TokenC86 = "C86";
            public const string TokenC87 = "C87";
        }

        public const float RHOWCPI = 2.393e-7f;
        public const float MaxHTBED2 = 0.00001f;
        public const string ProductVer = "10.3.0";

        // Control quick drawing method for different cell shape
        public const int CellNE = 1;
        public const int CellSE = 2;
        public const int CellSW = 3;
        public const int CellNW = 4;
        public const int CellQD = 5;
        /// <summary>
        /// The codes run 1 to 5 and then 7; 6 has no name here, so a switch over these constants
        /// reaches its default for 6.
        /// </summary>
        public const int CellSliver = 7;

        /// <summary>
        /// NODATA and the fields below are static, not const, so they are set at type
        /// initialization and can be reassigned at run time.
        /// </summary>
        public static double NODATA = -999d;
        public static double GRAV = 9.80665; //(m/s²)

        /// <summary>
        /// The two tolerances are 1e-6 and 1e-9.
        /// </summary>
        public static double EPSILON6 = 0.000001;
        public static double EPSILON9 = 0.000000001;

        public static int HeaderLengthCheck = 15;
        public static int FontHeight = 13;

        public static string Warning = "Warning";
        public static string Success = "Success";
        /// <summary>
        /// The trailing colon and space let a message be appended directly, e.g. ErrorPrefix +
        /// "Cell is invalid" gives "Error: Cell is invalid".
        /// </summary>
        public static string ErrorPrefix = "Error: ";
        public static string DataIsImportedSuccessfully = "Data is imported successfully";

        public static string AccessConnection = "MS Access;PWD=PLACEHOLDER_PASSWORD";
        public static string InvalidNumericValue = "Value  must be numeric";

        public static string PleasePressAddNewButton = "Please add new series by pressing Add New Button";

        /// <summary>
        /// The {0} here and in the other messages is a string.Format placeholder, so these must be
        /// passed through string.Format or the braces appear literally.
        /// </summary>
        public static string OnlyCellforBCGroup =
            "This is the only cell for this BC Group. Are you sure want to delete Group: {0}";

        public static string FinishSmoothingSeries = "Finished smoothing the series";
        public static string RemoveDataPoints = "Remove {0} data points that were not needed";
        public static string TimeSeriesDataSmoothing = "Time Series Data Smoothing";
        public static string SeriesIsInitialized = "Series is already initialized. Do you want to overwrite it?";
        /// <summary>
        /// This has the same text as SeriesIsInitialized but is a separate field, so editing one
        /// leaves the other unchanged.
        /// </summary>
        public static string SeriesUndoResetConfirmation = "Series is already initialized. Do you want to overwrite it?";
        public static string SeriesDeleteConfirmation = "Do you want to delete current series?";
        public static string CurrentCellDeleteConfirmation = "Do you want to delete current cell?";
        public static string AllCellsDeleteConfirmation = "Do you want to delete all cells?";
        public static string StringNotFound = "String is not found";
        public static string CanNotGenerateTideSeries = "Can't generate tide series.  Probably bad Tidal Period.";

        public static string TooManyPointForGeneratingTideSeries =
            "Too many points to display.  Can't generate tide series.  Probably bad Tidal Period.";

        public static string BoundaryConditionTimeSeries = "Boundary Condition Time Series";
        public static string FlowAccelerationFoundAtTidalInlet = "Flow Accelerations such as found at a tidal inlet";
        public static string Change_N_Cells = "Changed {0} cells";
        public static string INotValid = "I is invalid";
        public static string JNotValid = "J is invalid";
        public static string CellNotValid = "Cell is invalid";
        public static string CellExists = "Cell exists in this group";
        public static string WRRefCellsIdentical = "Upstream and downstream reference cells are the same cell";
        public static string WRWithdrawalExists = "Same withdrawal cell and layer as pair {0}";
        public static string WRReturnExists = "Same return cell and layer as pair {0}";
        public static string BcCellExists = "Same grid cell as cell {0} in this group";
        public static string JetPlumeDischargeExists = "Same discharge cell as cell {0}";
        public static string JetPlumeWithdrawalExists = "Same withdrawal cell and layer as cell {0}";
        /// <summary>
        /// Static field initializers run in textual order, so Warning is already set here and the
        /// result is "Warning! There are no cells...". If Warning were moved below this line, it
        /// would still be null and the text would start with "!".
        /// </summary>
        public static string BoundaryGroupIsEmpty = Warning + "! There are no cells assigned for the current group.";
        public static string ProceedAnyways = "Proceed anyways?";

        /// <summary>
        /// Built the same way from Warning, which gives "Warning!  Inconsistent boundary
        /// specifications..." with the two spaces of the literal kept.
        /// </summary>
        public static string InconsistentBoundarySpec =
            Warning +
            "!  Inconsistent boundary specifications.  Constant concentrations have been used but no constant flows into the domain for any of the cells.";

        /// <summary>
        /// The id and the index of the "None" series differ (-1 against 0), so an id must not be
        /// compared with an index.
        /// </summary>
        public static int NONE_SERIES_ID = -1;
        public static int NONE_SERIES_INDEX = 0;
        public static string NONE_SERIES_NAME = "None";
        /// <summary>
        /// With string.Format and "Flow" this becomes "Warning: Bad Series for Flow".
        /// </summary>
        public static string IgnoringBadSeries = Warning + ": Bad Series for {0}";
        public static string AngleIsNotValid = "Angle is not valid.";
        public static string InterpolationFormTitle = "Apply Cell Properties";
        public static string POCFractionIsNotValid = "The POC fractions do not add up to 1!  Try Again.";
        public static string POPFractionIsNotValid = "The POP fractions do not add up to 1!  Try Again.";
        public static string PONFractionIsNotValid = "The PON fractions do not add up to 1!  Try Again.";
        public static string DoYouWantToDeleteAllSeries = "Are you sure you want to delete all series >{0}?";
        public static string EFDCWillNotStart = "EFDC+ was not started because existing model outputs were found and overwrite was not enabled";

        public static string NotUsed = "Not Used:";
        public static string PercentOfFinerInvalid = "Percent of finer is invalid!";
        public static string DoYouWantToDeleteBedCore = "Are you sure you want to delete this bed core?";
        public static string ValueIsInvalid = "Value is invalid";
        public static string CriteriaDoNotMatch = "Criteria do not match the simulated parameters.  Aborting.";
        /// <summary>
        /// These two are short labels, "Correct" and "BAD!", rather than full sentences.
        /// </summary>
        public static string ImportSeriesCorrectDateFormat = "Correct";
        public static string ImportSeriesIncorrectDateFormat = "BAD!";
        public static string FieldFileNotSave = "File is not saved as the entire data have not been loaded!";
        public static string FieldHeaderSaveOnly = "Only header information is written to file.";
        /// <summary>
        /// Ends with "to " so the saved path can be appended directly.
        /// </summary>
        public static string FieldFileSaveSuccess = "File is saved successfully to ";
        public static string DyeUnitTooltip = "Units are user configurable";
        public static string DataTimeSeriesFormatTooltip = "Press F2 for format definitions, Double Click for editing format";
        public static string SillIsLowerThanBottomElevation = "The Sill is lower than bottom elevation";
        public static string InvalidInputINPFiles = "Please enter the Input Files, separated by commas";
        public static string UpstreamElevationInvalid = "Upstream Elevation is not valid";
        public static string DownstreamElevationInvalid = "DownStream Elevation is not valid";
        public static string LengthOfCulvertInvalid = "Length of Culvert is not valid";
        public static string ManningsRoughnessFactorInvalid = "Mannings Roughness factor is not valid";
        public static string SuperCriticalDischargeCoefInvalid = "Super-critical Discharge Coefficient is not valid.";
        public static string SubCriticalDischargeCoefInvalid = "Sub-critical Discharge Coefficient is not valid.";
        public static string FreeFlowCoefInvalid = "Free Flow Coefficient is not valid.";
        public static string DiameterCircleOrWidthEllipseInvalid = "Diameter (circle) or width (ellipse and rectange) is not valid.";
        public static string HeightHydraulicStructureInvalid = "Height of hydraulic structure is not valid";
        public static string SubmergedDischargeCoefInvalid = "Submerged Discharge Coefficient is not valid.";
        public static string NoDataToPlot = "There is no data to plot!";
        public static string SelectFilePathStoreVideoFile = "Please select a file path to store the video file";
        public static string TotalFractionIsInValid = "Value is invalid! Total fraction not equal to 1.0";
    }

    public static class FileEE
    {
        public const string EFDC_EE = "EFDC.EE";
        public const string EFDC_DS = "EFDC.DS";
        public const string EFDC_LOG = "EFDC_LOG.EE";
        public const string EFDC_LOG_HTML = "EFDC_LOG.HTML";

        public const string HARCONST = "HARCONST.EE";

        //Propwash File Names
        public const string PropwashVesselGroups = "propwash_vessel_groups.ee.json";

        //Light Calibration File Names
        public const string CalTS_Dat = "CalTS_Data.dat";
        public const string CalHF_Dat = "CalHF_Data.dat";
        public const string CalCP_Dat = "CalCP_Data.dat";
        public const string CalVP_Dat = "CalVP_Data.dat";
        public const string CalLP_Dat = "CalLP_Data.dat";
        public const string CalFX_Dat = "CalFX_Data.dat";
        public const string CalCR_Dat = "CalCR_Data.dat";
        public const string CalCRP_Dat = "CalCRP_Data.dat";

        public const string CalTS_Fmt = "CalTS_Format.EE";
        public const string CalHF_Fmt = "CalHF_Format.EE";
        public const string CalCP_Fmt = "CalCP_Format.EE";
        public const string CalVP_Fmt = "CalVP_Format.EE";
        public const string CalLP_Fmt = "CalLP_Format.EE";
        public const string CalFX_Fmt = "CalFX_Format.EE";
        public const string CalCR_Fmt = "CalCR_Format.EE";
        public const string CalCRP_Fmt = "CalCRP_Format.EE";

        public const string CalHF_Lay = "CalHF_Layout.chf";
        public const string CalTS_Lay = "CalTS_Layout.cts";
        public const string CalCP_Lay = "CalCP_Layout.ccp";
        public const string CalVP_Lay = "CalVP_Layout.cvp";
        public const string CalLP_Lay = "CalLP_Layout.clp";
        public const string CalFX_Lay = "CalFX_Layout.cfx";
        public const string CalCR_Lay = "CalCR_Layout.crl";
        public const string CalCRP_Lay = "CalCRP_Layout.crp";

        public const string TS_Lay = "TS_Layout.tsl";

        public const string SWAN = "SWAN.EE";

        // Plot Files
        public static string PlotSuffix
        {
            get => m_plotSuffix;
            // Null or empty clears the suffix. Otherwise the value is trimmed and every character
            // in Path.GetInvalidFileNameChars becomes '_'; that set depends on the platform, so "
            // run:1 " becomes "run_1" on Windows. A whitespace-only value trims to "" and so also
            // clears the suffix.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    m_plotSuffix = "";
                    return;
                }
                var clean = value.Trim();
                foreach (var c in Path.GetInvalidFileNameChars())
                    clean = clean.Replace(c, '_');
                m_plotSuffix = clean;
            }
        }

        /// <summary>
        /// Append <see cref="PlotSuffix"/> to the base name of <paramref name="fileName"/> (before the
        /// extension). Empty or null inputs, or an empty suffix, return the input unchanged.
        /// Example: AddPlotSuffix("WQ_TimeSeries.tsd") with suffix "_v2" => "WQ_TimeSeries_v2.tsd".
        /// </summary>
        public static string AddPlotSuffix(string fileName)
        {
            // Path.ChangeExtension drops only the last extension, so with suffix "_x",
            // "plots\a.b.emf" becomes "plots\a.b_x.emf". A name with no extension gets the suffix
            // at the end: "a" becomes "a_x".
            if (string.IsNullOrEmpty(m_plotSuffix) || string.IsNullOrEmpty(fileName)) return fileName;
            return Path.ChangeExtension(fileName, null) + m_plotSuffix + Path.GetExtension(fileName);
        }

        /// <summary>
        /// The inverse of <see cref="AddPlotSuffix"/>: strip a trailing <see cref="PlotSuffix"/> from
        /// <paramref name="stem"/>. The strip is case-sensitive.
        /// </summary>
        public static string StripPlotSuffix(string stem)
        {
            // The check is on the end of the string, so pass the name without its extension. With
            // suffix "_v2", "Depth_v2" becomes "Depth", but "Depth_v2.emf" comes back unchanged.
            // If PlotSuffix changes between the add and the strip, the old suffix is no longer
            // found.
            if (string.IsNullOrEmpty(m_plotSuffix) || string.IsNullOrEmpty(stem)) return stem;
            if (!stem.EndsWith(m_plotSuffix, StringComparison.Ordinal)) return stem;
            return stem.Substring(0, stem.Length - m_plotSuffix.Length);
        }

        /// <summary>
        /// Static and mutable, like PlotSuffix, so a change is seen by all callers in the process.
        /// </summary>
        public static string PlotExtention = ".emf";
        /// <summary>
        /// Starts empty, so until PlotSuffix is set both AddPlotSuffix and StripPlotSuffix return
        /// their input unchanged.
        /// </summary>
        private static string m_plotSuffix = "";

        //Help Files
        public const string HelpIndex = "index.htm";
        public const string Help2DH = "Help2DH.htm";
        public const string Help2DV = "Help2DV.htm";
        public const string HelpTS = "HelpTS.htm";
        public const string HelpVP = "HelpVP.htm";
        public const string HelpLP = "HelpLP.htm";
        public const string HelpCalib = "HelpCalib.htm";
        public const string Help3DView = "Help3DView.htm";
        public const string HelpCellMap = "HelpCellMap.htm";
        public const string HelpTimeSeriesFormat = "HelpTimeSeriesFormat.htm";
    }

    /// <summary>
    /// Each folder name ends in a backslash, so on non-Windows systems callers must swap it for
    /// Path.DirectorySeparatorChar, as CreateFramesFolder does.
    /// </summary>
    public static class FolderEE
    {
        public const string OUTPUT = @"#output\";
        public const string ANALYSIS = @"#analysis\";
        public const string EXPORT = @"#calib_export\";
        public const string PLOTS = @"#calib_plots\";
        public const string ANIMATIONS = @"#animations\";
        public const string REPORTS = @"#reports\";
        public const string STATS = @"#calib_stats\";
        public const string HABITAT = @"#habitat\";
        public const string RUNLOG = @"#runlog\";

        /// <summary>
        /// With an empty or null parent, nothing is created and string.Empty is returned. Leaving
        /// subFolder at its default "" makes Path.Combine return the parent itself, so the parent
        /// folder is what gets created when missing. A rooted subFolder replaces the parent in
        /// Path.Combine. With isCreate false the method only combines the two paths.
        /// </summary>
        public static string CheckFolder(string parentFolder, string subFolder = "", bool isCreate = true)
        {
            if (string.IsNullOrEmpty(parentFolder)) 
                return string.Empty;

            // A trailing separator survives the combine: "C:\Model" with "#output\" gives
            // "C:\Model\#output\".
            var path = Path.Combine(parentFolder, subFolder);
            if (isCreate && !Directory.Exists(path))
                CommonLib.CreateDirectory(path);

            return path;
        }

        public static string CreateFramesFolder(string modelWorkPath)
        {
            // CheckFolder creates the animations folder first, and the frames folder is named from
            // the local time in "yyyyMMddHHmmss" form. Two calls within the same second therefore
            // get the same path and share the folder. An empty modelWorkPath makes CheckFolder
            // return "", so the result is just the timestamp, relative to the current directory.
            var path = Path.Combine(CheckFolder(modelWorkPath, ANIMATIONS.Replace('\\', Path.DirectorySeparatorChar)), DateTime.Now.ToString("yyyyMMddHHmmss"));
            // This creates the timestamped folder itself, since CheckFolder only created its
            // parent.
            CommonLib.CreateDirectory(path);
            return path;
        }

    }

}
