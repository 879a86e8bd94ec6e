/*
 * Defines the edit-mode codes that choose what a user action does, each labelled for display by a
 * System.ComponentModel Description attribute that can be read back by reflection. Codes are
 * explicit integers grouped by range: 1–51 for grid cells, connections, blocking masks and
 * boundary groups, 1001 for controls, 21xx–23xx for scatter points, labels and photos, 31xx–32xx
 * for bed cores, 40xx–44xx for analysis, plot, time-series, ship-track and calibration tools,
 * 5000–5003 for coordinates, focus and drifter export, and 9001–9002 for undo and redo. No member
 * has the value 0, so default(EditOptions) matches no named mode.
 */
using System.ComponentModel;

namespace EVRALIX
{
    /// <summary>
    /// Editing Options
    /// </summary>
    public enum EditOptions
    {
        /// <summary>
        /// Grid-cell operations take 1–7 and connection and mask operations begin at 11, so 8–10
        /// name no member and Enum.IsDefined returns false for them.
        /// </summary>
        [Description("Add/Activate Grid Cell")]
        AddGridCell = 1,

        [Description("Remove/Deactivate Grid Cell")]
        RemoveGridCell = 2,

        /// <summary>
        /// Rotate and AutoRotate are separate codes, 3 and 4; members are single values, not bit
        /// flags, so 3 does not mean AddGridCell plus RemoveGridCell.
        /// </summary>
        [Description("Rotate Grid Cell Corners")]
        RotateGridCell = 3,

        [Description("Auto Rotate Grid Cell Corners")]
        AutoRotateGridCell = 4,

        [Description("Reverse Grid Cell Corners")]
        ReverseGridCell = 5,

        /// <summary>
        /// The cell shape choices 6 and 7 sit in the same 1–7 grid-cell block as the add, remove
        /// and corner edits.
        /// </summary>
        [Description("Triangle Cell")]
        TriangularCells = 6,

        [Description("Quads Cell")]
        QuadrangularCells = 7,

        /// <summary>
        /// Add N-S Connection
        /// </summary>
        [Description("Add N-S Connection")]
        AddNSConnection = 11,

        /// <summary>
        /// Add E-W
        /// </summary>
        [Description("Add E-W Connection")]
        AddEWConnection = 12,

        /// <summary>
        /// Add N-S
        /// </summary>
        [Description("Add N-S Connection Group")]
        AddNSGroup = 13,

        /// <summary>
        /// Add E-W
        /// </summary>
        [Description("Add E-W Connection Group")]
        AddEWGroup = 14,

        /// <summary>
        /// Remove N-S Connection
        /// </summary>
        [Description("Delete N-S Connection")]
        DeleteNSConnection = 15,

        /// <summary>
        /// Remove E-W Connection
        /// </summary>
        [Description("Delete E-W Connection")]
        DeleteEWConnection = 16,

        /// <summary>
        /// Remove N-S Group
        /// </summary>
        [Description("Delete N-S Connection Group")]
        DeleteNSGroup = 17,

        /// <summary>
        /// Remove E-W Group
        /// </summary>
        [Description("Delete E-W Connection Group")]
        DeleteEWGroup = 18,

        /// <summary>
        /// Remove N-S Connection
        /// </summary>
        [Description("Delete Selected N-S Connection")]
        DeleteNSSelected = 19,

        /// <summary>
        /// Remove E-W Connection
        /// </summary>
        [Description("Delete Selected E-W Connection")]
        DeleteEWSelected = 20,

        /// <summary>
        /// Edit Blocking/Masking
        /// </summary>
        [Description("Edit Blocking/Masks")]
        EditBlockingMask = 21,

        /// <summary>
        /// Add Westwise Full Blocking Mask
        /// </summary>
        [Description("Add Completly Blocking West Mask")]
        AddWestMask = 22,

        /// <summary>
        /// Add South Full Blocking Mask
        /// </summary>
        [Description("Add Completly Blocking South Mask")]
        AddSouthMask = 23,

        /// <summary>
        /// Add both West and South Full Blocking Masks
        /// </summary>
        [Description("Add Completly Blocking West & South Masks")]
        AddBothMasks = 24,

        /// <summary>
        /// Removed Westwise Full Blocking Mask
        /// </summary>
        [Description("Delete Completly Blocking West Mask")]
        DeleteWestMask = 25,

        /// <summary>
        /// Removed South Full Blocking Mask
        /// </summary>
        [Description("Delete Completly Blocking South Mask")]
        DeleteSouthMask = 26,

        /// <summary>
        /// Remove both West and South Full Blocking Masks
        /// </summary>
        [Description("Delete Both Completly Blocking West & South Masks")]
        DeleteBothMasks = 27,

        /// <summary>
        /// Remove Westwise Partial Blocking Mask
        /// </summary>
        [Description("Delete Partially Blocking West Mask")]
        DeleteWestBlock = 28,

        /// <summary>
        /// Remove South Partial Blocking Mask
        /// </summary>
        [Description("Delete Partially Blocking South Mask")]
        DeleteSouthBlock = 29,

        /// <summary>
        /// Remove both West and South Partial Blocking Masks
        /// </summary>
        [Description("Delete Both Partially Blocking West & South Masks")]
        DeleteBothBlocks = 30,

        /// <summary>
        /// Boundary codes run 31–51, but their declaration order does not follow value order, which
        /// matters to anything that lists members.
        /// </summary>
        [Description("Add New Boundary Group")]
        AddBcGroup = 31,

        [Description("Add to Adjacent Boundary Group")]
        AddBcCellAdjacent = 32,

        /// <summary>
        /// EditBcGroup is declared between 32 and 33 but holds 48; Enum.GetValues returns members
        /// sorted by value, so a list built from it shows this entry after ViewBcGroupFlow (47),
        /// not after AddBcCellAdjacent.
        /// </summary>
        [Description("Edit Boundary Group")]
        EditBcGroup = 48,

        [Description("Edit Boundary Cell")]
        EditBcCell = 33,

        [Description("Delete Boundary Cell")]
        DeleteBcCell = 34,

        [Description("Delete Entire Boundary Group")]
        DeleteBcGroup = 35,

        /// <summary>
        /// DeleteBcGroupandSeries follows the same pattern: declared beside 35 but holding 50, so
        /// it is listed after ViewBcCellLookupTable (49) when members are enumerated by value.
        /// </summary>
        [Description("Delete Entire Boundary Group and all associated series")]
        DeleteBcGroupandSeries = 50,

        [Description("View Boundary Group")]
        ViewBcGroup = 36,

        [Description("View Boundary Group TSS")]
        ViewTSSBcGroup = 37,

        [Description("Edit Boundary Label")]
        EditBcLabel = 38,

        /// <summary>
        /// From here through DownloadOnlineDataForTidalLevel (39–47, 49 and 51) no Description
        /// attribute is attached, so a lookup of that attribute finds none and any text shown for
        /// these modes cannot come from a Description.
        /// </summary>
        ViewBcControl = 39,

        ViewBcFlux = 40,

        ViewBcStates = 41,

        ViewOpeningStates = 42,

        ViewOpeningHeight = 43,

        ViewOpeningWith = 44,

        ViewOpeningSill = 45,

        ViewBcCellFlow = 46,

        ViewBcGroupFlow = 47,

        ViewBcCellLookupTable = 49,

        DownloadOnlineDataForTidalLevel = 51,

        /// <summary>
        /// Manage Controls
        /// </summary>
        [Description("Manage Controls")]
        ManageControls = 1001,

// Scatter Plot

        [Description("Load XYZ Scatter Data")]
        LoadXYZData = 2101,

        /// <summary>
        /// Scatter-data codes share a last-two-digit pattern with the label and bed-core blocks: 01
        /// load or save, 02 edit, 03 copy, 04 move, 05 create, 06 delete; so 2104 moves a data
        /// point just as 2204 moves a label.
        /// </summary>
        [Description("Edit Data Point")]
        EditXYZDataPoint = 2102,

        [Description("Copy Data Point")]
        CopyXYZDataPoint = 2103,

        [Description("Move Data Point")]
        MoveXYZDataPoint = 2104,

        [Description("Create New Data Point")]
        CreateXYZDataPoint = 2105,

        [Description("Delete Data Point")]
        DeleteXYZDataPoint = 2106,

// Labels

        [Description("Save Labels")]
        SaveLabels = 2201,

        /// <summary>
        /// Labels reuse the 01–06 suffixes under 22xx and extend to 07–09 for the alignment flips
        /// and turning a label off.
        /// </summary>
        [Description("Edit Label")]
        EditLabel = 2202,

        [Description("Copy Label")]
        CopyLabel = 2203,

        [Description("Move Label")]
        MoveLabel = 2204,

        [Description("Create New Label")]
        CreateLabel = 2205,

        [Description("Delete Label")]
        DeleteLabel = 2206,

        [Description("Flip Horizontal Alignment")]
        FlipLabelHAlign = 2207,

        [Description("Flip Vertical Alignment")]
        FlipLabelVAlign = 2208,

        [Description("Turn Off Label")]
        TurnOffLabel = 2209,

        /// <summary>
        /// Photo codes open a separate 23xx block that starts at 01 with add rather than following
        /// the load, edit, copy suffix order.
        /// </summary>
        [Description("Add Photos")]
        AddPhoto = 2301,

        [Description("Move Photo")]
        MovePhoto = 2302,

        [Description("Set Photo Size")]
        SizePhoto = 2303,

        [Description("Toggle Photo Thumbnail")]
        TogglePhotoThumbnail = 2304,

        [Description("Remove Photo")]
        DeletePhoto = 2305,

// Sediment Bed Chart

        [Description("Load Sediment Bed Core")]
        LoadSedBedCore = 3101,

        /// <summary>
        /// Bed-core codes under 31xx follow the 01–06 suffix order exactly, so 3101 loads and 3106
        /// deletes.
        /// </summary>
        [Description("Edit Sediment Bed Core")]
        EditSedBedCore = 3102,

        [Description("Copy Sediment Bed Core")]
        CopySedBedCore = 3103,

        [Description("Move Sediment Bed Core")]
        MoveSedBedCore = 3104,

        [Description("Create New Sediment Bed Core")]
        CreateSedBedCore = 3105,

        [Description("Delete Sediment Bed Core")]
        DeleteSedBedCore = 3106,

        //Sediment Zones
        [Description("Load SedZLJ Bed Core")]
        LoadSedZLJBedCore = 3201,

        /// <summary>
        /// The SedZLJ block mirrors 31xx one hundred higher: each SedZLJ code is its bed-core
        /// counterpart plus 100, e.g. edit is 3102 + 100 = 3202.
        /// </summary>
        [Description("Edit SedZLJ Bed Core")]
        EditSedZLJBedCore = 3202,

        [Description("Copy SedZLJ Bed Core")]
        CopySedZLJBedCore = 3203,

        [Description("Move SedZLJ Bed Core")]
        MoveSedZLJBedCore = 3204,

        [Description("Create New SedZLJ Bed Core")]
        CreateSedZLJBedCore = 3205,

        [Description("Delete SedZLJ Bed Core")]
        DeleteSedZLJBedCore = 3206,

// 4 - Misc

        [Description("View TimeSeries Contour")]
        ViewTimeSeriesContour = 4001,

        /// <summary>
        /// Misc tools take 4001–4006; editing and copying cell properties (4005, 4006) sit here
        /// rather than in the 1–51 grid-cell range.
        /// </summary>
        [Description("Interpolate XYZ Data to Selected Cells")]
        InterpCellXYZData = 4002,

        [Description("Extport Selected Cells to XYZ File")]
        ExportCellXYZFile = 4003,

        [Description("Create Polylines from Selected Cells")]
        CreateCellPolyline = 4004,

        [Description("Edit Cell Properties")]
        EditCellProperties = 4005,

        [Description("Copy Cell Properties")]
        CopyCellProperties = 4006,

// Plot

        [Description("View Vertical Profile Plot")]
        ViewVerticalProfilePlot = 4101,

        /// <summary>
        /// Plot codes run 4101–4106; the variants with options take 4105 and 4106 rather than
        /// sitting next to their plain forms at 4104 and 4101.
        /// </summary>
        [Description("View Rose Plot")]
        ViewRosePlot = 4102,

        [Description("DownStream Projection")]
        DownStreamProjection = 4103,

        [Description("View Time Series Plot")]
        ViewTimeSeriesPlot = 4104,

        [Description("View Time Series Plot with Options")]
        ViewTimeSeriesPlotOptions = 4105,

        [Description("View Vertical Profile Plot with Options")]
        ViewVerticalProfilePlotOptions = 4106,

        //WS
        [Description("View TimeSeries")]
        ViewWeightingStation = 4201,

        [Description("Edit TimeSeries")]
        EditWeightingStation = 4202,

        [Description("Show Roses")]
        ShowWindRose = 4203,

        //ShipTrack
        [Description("View Vertical Profile Plot")]
        ViewShipTrack = 4301,

        /// <summary>
        /// Ship-track point and track edits run 4302–4309, directly after the view code 4301.
        /// </summary>
        [Description("Add Track Point")]
        AddTrackPoint = 4302,

        [Description("Insert Single Track Point")]
        InsertSingleTrackPoint = 4303,

        [Description("Insert Multiple Track Points")]
        InsertMultipleTrackPoints = 4304,

        [Description("Move Track Point")]
        MoveTrackPoint = 4305,

        [Description("Delete Track Point")]
        DeleteTrackPoint = 4306,

        [Description("Delete Track")]
        DeleteShipTrack = 4307,

        [Description("Delete Ship")]
        DeleteShip = 4308,

        [Description("Break Track Point")]
        BreakTrackPoint = 4309,

        //Calibration
        [Description("Calibration")]
        Calibration = 4400,

        /// <summary>
        /// The calibration block begins with Calibration itself at 4400, so unlike the other 4xxx
        /// blocks its first member ends in 00 and its sub-views run 4401–4407.
        /// </summary>
        [Description("Station Settings")]
        CalibSettings = 4401,

        [Description("Time Series Plot")]
        CalibTimeSeries = 4402,

        [Description("Correlation Plot")]
        CalibCorrelation = 4403,

        [Description("Vertical Profile Plot")]
        CalibVertProfile = 4404,

        [Description("Longitudinal Profile Plot")]
        CalibLongProfile = 4405,

        [Description("Cruise Profile Plot")]
        CalibCruiseProfile = 4406,

        [Description("Cruise Line Plot")]
        CalibCruiseLine = 4407,

        /// <summary>
        /// Coordinate and focus codes take 5001–5003, while ExportSelectedDrifter, declared after
        /// them, holds 5000 and so comes first when members are enumerated by value.
        /// </summary>
        [Description("Get Coordinates")]
        GetCoordinates = 5001,

        [Description("Set Focusing Object")]
        SetFocusingObject = 5002,

        [Description("Unset Focusing Object")]
        UnsetFocusingObject = 5003,

        // Drifter
        [Description("Export Selected Drifter")]
        ExportSelectedDrifter = 5000,
        
        /// <summary>
        /// Undo and redo sit apart at 9001 and 9002, far above every editing code, and carry no
        /// Description attribute.
        /// </summary>
        UndoActions = 9001,

        RedoActions = 9002
    }
}
