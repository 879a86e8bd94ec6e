/*
 * Gathers fixed values shared across the EFDC code. These are a set of reference DateTime fields
 * parsed when Versions is first used, enumerations of model modules and input formats, numeric
 * constants, grid cell type codes, and the user-facing message texts and format strings. Nothing
 * here computes anything; callers read the fields directly. Static fields are assigned in textual
 * order on first use of their class, so a field built from another must stay below it. Fields
 * marked const are copied into calling code at compile time, while the static ones can be
 * reassigned at run time.
 */
using System.ComponentModel;
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
    /// <summary>
    ///     Holds all the constants for the EFDC Explorer software that are common among
    ///     all functions and applications.
    /// </summary>
    public static class Versions
    {
        //important formatting criteria dates.
        public static System.DateTime V20170914 = Utilities.ParseTime(@"2017-09-14", V20170914);
        /// <summary>
        /// Each field passes itself as the second argument to ParseTime. Inside its own initializer
        /// the field is only assigned once the call returns, so the value passed is DateTime's
        /// default. These fields are static but not readonly, so any caller can overwrite them.
        /// </summary>
        public static System.DateTime V20170117 = Utilities.ParseTime(@"2017-01-17", V20170117);
        public static System.DateTime V19900101 = Utilities.ParseTime(@"1990-01-01", V19900101);
        public static System.DateTime V20180101 = Utilities.ParseTime(@"2018-01-01", V20180101);
        public static System.DateTime V20190611 = Utilities.ParseTime(@"2019-06-11", V20190611);
        public static System.DateTime V20190628 = Utilities.ParseTime(@"2019-06-28", V20190628);
        public static System.DateTime V20210601 = Utilities.ParseTime(@"2021-06-01", V20210601);
        public static System.DateTime V20211012 = Utilities.ParseTime(@"2021-10-12", V20211012);
        public static System.DateTime V20220509 = Utilities.ParseTime(@"2022-05-09", V20220509);
        public static System.DateTime V20230323 = Utilities.ParseTime(@"2023-03-23", V20230323);
        public static System.DateTime V20230507 = Utilities.ParseTime(@"2023-05-07", V20230507);
        public static System.DateTime V20231128 = Utilities.ParseTime(@"2023-11-28", V20231128);
        public static System.DateTime V20240108 = Utilities.ParseTime(@"2024-01-08", V20240108);
        public static System.DateTime V20240408 = Utilities.ParseTime(@"2024-04-08", V20240408);
    }
    
    public static class Constants
    {

        /// <summary>
        ///     Enumerations of constants used in the software.
        /// </summary>
        public static class Enums
        {
            // The enumeration for Modules

            public enum EFDCModule
            {
                /// <summary>
                /// The members take the implicit values 0 to 12 in declaration order, Salinity 0
                /// through Zooplankton 12, so inserting a member shifts every later value. The
                /// Description attribute holds the display text, which reflection can read in place
                /// of the member name.
                /// </summary>
                [Description("Salinity")] Salinity,
                [Description("Temperature")] Temperature,
                [Description("Dye")] Dye,
                [Description("Sediment Transport (EFDC)")] SedimentTransportEFDC,
                [Description("Sediment Transport (SEDZLJ)")]
                SedimentTransportSEDZLJ,
                [Description("Chemical Fate and Transport")] ChemicalFateAndTransport,
                [Description("Water Quality")] WaterQuality,
                [Description("Waves")] Waves,
                [Description("Lagrangian Particle Tracking")] LagrangianParticleTracking,
                [Description("Propeller Wash")] PropellerWash,
                [Description("Marine Hydrokinetic Devices")] MarineHydrokineticDevices,
                [Description("Shellfish Farm")] ShellfishFarm,
                [Description("Zooplankton")] Zooplankton
            }

            //IControlFile Format
            public enum InputFormat { EEMS103 = -1, EEMS10, EEMS85 };
        }


        //Constant values
        public static double NODATA = -999;
        /// <summary>
        /// Standard gravity in m/s². Like NODATA above it, this is a static double rather than a
        /// const, so it can be reassigned at run time.
        /// </summary>
        public static double GRAV = 9.80665;
        /// <summary>
        /// Both tolerances are written out in decimal. EPSILON6 is 1e-6 and EPSILON9 is 1e-9, a
        /// thousand times smaller.
        /// </summary>
        public static double EPSILON6 = 0.000001;
        public static double EPSILON9 = 0.000000001;

        //grid cell types
        public const int CellNE = 1;
        /// <summary>
        /// The cell type codes run from 1 to 5, so 0 matches none of them. Because they are const
        /// ints, they can serve as switch case labels, and callers compiled against them keep the
        /// old values until rebuilt.
        /// </summary>
        public const int CellSE = 2;
        public const int CellSW = 3;
        public const int CellNW = 4;
        public const int CellQD = 5;

        public static int HeaderLengthCheck = 15;
        public static int FontHeight = 13;

        /// <summary>
        /// This is a single-precision constant. Once widened to double in mixed arithmetic, it
        /// becomes the nearest float value rather than exactly 2.393e-07.
        /// </summary>
        public const float RHOWCPI = 2.393e-07f;

        public const float MaxHTBED2 = 0.00001f;            //min thickness for 2nd layer in SEDZLJ

        /// <summary>
        /// Warning must stay declared above the message fields that concatenate it further down.
        /// Static initializers run top to bottom, so moving it below them would leave it null at
        /// that moment and drop the word from those messages.
        /// </summary>
        public static string Warning = "Warning";
        public static string Success = "Success";
        /// <summary>
        /// The prefix ends in a colon and a space, so ErrorPrefix + "File missing" yields "Error:
        /// File missing".
        /// </summary>
        public static string ErrorPrefix = "Error: ";
        public static string DataIsImportedSuccessfully = "Data is imported successfully";
        public static string AccessConnection = "MS Access;PWD=<password>"; //MSAccess connection string

        public static string InvalidNumericValue = "Value  must be numeric";

        public static string PleasePressAddNewButton = "Please add new series by pressing Add New Button";
        /// <summary>
        /// This is a composite format string: string.Format(OnlyCellforBCGroup, "G1") inserts G1
        /// where {0} stands.
        /// </summary>
        public static string OnlyCellforBCGroup =
            "This is the only cell for this BC Group. Are you sure want to delete Group: {0}";

        public static string FinishSmoothingSeries = "Finished smoothing the series";
        /// <summary>
        /// Filled through string.Format; passing 12 gives "Remove 12 data points that were not
        /// needed".
        /// </summary>
        public static string RemoveDataPoints = "Remove {0} data points that were not needed";

        public static string TimeSeriesDataSmoothing = "Time Series Data Smoothing";

        public const string ProductVer = "10.3.0";

        public static string SeriesIsInitialized = "Series is already initialized. Do you want to overwrite it?";
        /// <summary>
        /// It holds the same text as SeriesIsInitialized. Keeping them as separate fields lets
        /// either message change on its own.
        /// </summary>
        public static string SeriesUndoResetConfirmation = "Series is already initialized. Do you want to overwrite it?";
        public static string SeriesDeleteConfirmation = "Do you want to delete current series?";
        public static string CurrentCellDeleteConfirmation = "Do you want to delete current cell?";
        public static string AllCellsDeleteConfirmation = "Do you want delete all cells?";
        public static string StringNotFound = "String is not found";

        public static string CanNotGenerateTideSeries = "Can't generate tide series.  Probably bad Tidal Period.";
        public static string TooManyPointForGeneratingTideSeries = "Too many points to display.  Can't generate tide series.  Probably bad Tidal Period.";

        public static string BoundaryConditionTimeSeries = "Boundary Condition Time Series";
        public static string FlowAccelerationFoundAtTidalInlet = "Flow Accelerations such as found at a tidal inlet";

        /// <summary>
        /// Formatting with 3 gives "Changed 3 cells".
        /// </summary>
        public static string Change_N_Cells = "Changed {0} cells";

        //Reference Series
        public static int NONE_SERIES_ID = -1;
        /// <summary>
        /// These three values mark the absence of a reference series by id, by list position and by
        /// display name. The id is -1 while the index is 0, so each must be compared against its
        /// own constant.
        /// </summary>
        public static int NONE_SERIES_INDEX = 0;
        public static string NONE_SERIES_NAME = "None";

        /// <summary>
        /// This is built once, when the class initializes, as "Warning: Bad Series for {0}". The
        /// {0} is left in place for a later string.Format call, which fills in the item name.
        /// </summary>
        public static string IgnoringBadSeries = Constants.Warning + ": Bad Series for {0}";

        /// <summary>
        /// The concatenation yields text starting with "Warning!  ", the next field yields
        /// "Warning! There are…", and both are fixed at type initialization.
        /// </summary>
        public static string InconsistentBoundarySpec = Constants.Warning + "!  Inconsistent boundary specifications.  Constant concentrations have been used but no constant flows into the domain for any of the cells.";
        public static string BoundaryGroupIsEmpty = Constants.Warning + "! There are no cells assigned for the current group.";
        public static string ProceedAnyways = "Proceed anyways?";

        #region Boundary Conditions

        public static string INotValid = "I is invalid";
        public static string JNotValid = "J is invalid";
        public static string CellNotValid = "Cell is invalid";
        public static string CellExists = "Cell exists in this group";

        #endregion

        #region Cell Properties

        public static string AngleIsNotValid = "Angle is not valid.";
        public static string InterpolationFormTitle = "Apply Cell Properties";

        #endregion

        public static string POCFractionIsNotValid =
            "The POC fractions do not add up to 1!  Try Again.";  //PERSIST

        public static string POPFractionIsNotValid =
            "The POP fractions do not add up to 1!  Try Again.";  //PERSIST

        public static string PONFractionIsNotValid =
            "The PON fractions do not add up to 1!  Try Again.";  //PERSIST

        /// <summary>
        /// Here {0} sits right after the "&gt;" sign, so string.Format(DoYouWantToDeleteAllSeries,
        /// 5) gives "Are you sure you want to delete all series &gt;5?".
        /// </summary>
        public static string DoYouWantToDeleteAllSeries = "Are you sure you want to delete all series >{0}?";

        public static string EFDCWillNotStart = "Overwrite not selected. EFDC+ will not be started";

        public static string NotUsed = "Not Used:";

        public static string PercentOfFinerInvalid = "Percent of finer is invalid!";
        public static string DoYouWantToDeleteBedCore = "Are you sure you want to delete this bed core?";

        public static string ValueIsInvalid = "Value is invalid";

        //used in SedimentTransport
        public static string CriteriaDoNotMatch = "Criteria do not match the simulated parameters.  Aborting.";  //PERSIST 


        //ImportTimeSerie
        public static string ImportSeriesCorrectDateFormat = "Correct";
        public static string ImportSeriesIncorrectDateFormat = "BAD!";
    
        public static string FieldFileNotSave = "File is not saved as the entire data have not been loaded!"; //PERSIST
        public static string FieldHeaderSaveOnly = "Only header information is written to file."; //PERSIST

        /// <summary>
        /// The text ends with a trailing space so a path can be appended directly:
        /// FieldFileSaveSuccess + "out.dat" reads "File is saved successfully to out.dat".
        /// </summary>
        public static string FieldFileSaveSuccess = "File is saved successfully to " ;//PERSIST

        public static string DyeUnitTooltip = "Units are user configurable";

        public static string DataTimeSeriesFormatTooltip =
            "Press F2 for format definitions, Double Click for editing format";

        // Culvert issues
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

        //2D Top Animation
        public static string NoDataToPlot = "There is no data to plot!";
        public static string SelectFilePathStoreVideoFile = "Please select a file path to store the video file";
    }
}
