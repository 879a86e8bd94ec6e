/*
 * Enumerates editing and viewing modes as integer codes, with display text attached through the
 * Description attribute from System.ComponentModel. The codes are grouped by range: units and tens
 * for grid cells, connections, blockage masks and boundary conditions; 1001 for controls; 21xx to
 * 32xx for scatter data, labels, photos and bed cores; 40xx to 44xx for plots, weighting stations,
 * ship tracks and calibration; 50xx for coordinate, focus and drifter tools; and 900x for undo and
 * redo. Every member has an explicit value, so a mode's number does not depend on where it is
 * declared.
 */
using System.ComponentModel;

namespace EVRALIX
{
    /// <summary>
    /// The integer identifies a mode, not its position, so renumbering a member changes which mode
    /// an existing integer means. Values are not contiguous (8 to 10 and 2207 to 2208 are skipped,
    /// for example), so code that visits all modes has to enumerate the declared members rather
    /// than count through a range.
    /// </summary>
    public enum EditOptions
    {
        /// <summary>
        /// A Description string can be read by reflection on the member's field. Members without
        /// the attribute, such as the detailed plot options and undo and redo, have no text to
        /// read.
        /// </summary>
        [Description("Add/Activate Grid Cell")]             AddGridCell = 1,
        [Description("Remove/Deactivate Grid Cell")]        RemoveGridCell = 2,
        [Description("Rotate Grid Cell Corners")]           RotateGridCell = 3,
        [Description("Auto Rotate Grid Cell Corners")]      AutoRotateGridCell = 4,
        [Description("Reverse Grid Cell Corners")]          ReverseGridCell = 5,
        [Description("Triangle Cell")]                      TriangularCells = 6,
        [Description("Quads Cell")]                         QuadrangularCells = 7,
        // ----- Connection group start with 11                 
        [Description("Add N-S Connection")]                 AddNSConnection = 11,
        /// <summary>
        /// Connection codes run from 11 to 20 in N-S and E-W pairs, so odd values are N-S and even
        /// values are E-W. For example, 15 is DeleteNSConnection and 16 is DeleteEWConnection.
        /// </summary>
        [Description("Add E-W Connection")]                 AddEWConnection = 12,
        [Description("Add N-S Connection Group")]           AddNSGroup = 13,
        [Description("Add E-W Connection Group")]           AddEWGroup = 14,
        [Description("Delete N-S Connection")]              DeleteNSConnection = 15,
        [Description("Delete E-W Connection")]              DeleteEWConnection = 16,
        [Description("Delete N-S Connection Group")]        DeleteNSGroup = 17,
        [Description("Delete E-W Connection Group")]        DeleteEWGroup = 18,
        [Description("Delete Selected N-S Connection")]    DeleteNSSelected = 19,
        [Description("Delete Selected E-W Connection")]    DeleteEWSelected = 20,
        // ----- Blockage group start with 21
        [Description("Edit Blocking/Masks")]                EditBlockingMask = 21,
        /// <summary>
        /// After 21 for editing, the blockage codes form three triples ordered west, south, both:
        /// 22 to 24 add complete masks, 25 to 27 delete them, and 28 to 30 delete partial ones.
        /// </summary>
        [Description("Add Completly Blocking West Mask")]   AddWestMask = 22,
        [Description("Add Completly Blocking South Mask")]  AddSouthMask = 23,
        [Description("Add Completly Blocking West & South Masks")]  AddBothMasks = 24,
        [Description("Delete Completly Blocking West Mask")]DeleteWestMask = 25,
        [Description("Delete Completly Blocking South Mask")]                DeleteSouthMask = 26,
        [Description("Delete Both Completly Blocking West & South Masks")]  DeleteBothMasks = 27,
        [Description("Delete Partially Blocking West Mask")]        DeleteWestBlock = 28,
        [Description("Delete Partially Blocking South Mask")]       DeleteSouthBlock = 29,
        [Description("Delete Both Partially Blocking West & South Masks")]  DeleteBothBlocks = 30,
        // ===== Boundary conditions 31 =====
        [Description("Add New Boundary Group")]             AddBcGroup = 31,
        [Description("Add to Adjacent Boundary Group")]     AddBcCellAdjacent = 32,
        /// <summary>
        /// At 48, EditBcGroup lies outside the 31 to 38 block, as does DeleteBcGroupandSeries at
        /// 50. A test for boundary modes written as the span 31..38 therefore excludes both.
        /// </summary>
        [Description("Edit Boundary Group")]                EditBcGroup = 48,
        [Description("Edit Boundary Cell")]                 EditBcCell = 33,
        [Description("Delete Boundary Cell")]               DeleteBcCell = 34,
        [Description("Delete Entire Boundary Group")]       DeleteBcGroup = 35,
        [Description("Delete Entire Boundary Group and all associated series")]   DeleteBcGroupandSeries = 50,
        [Description("View Boundary Group")]                ViewBcGroup = 36,
        [Description("View Boundary Group TSS")]                ViewTSSBcGroup = 37,
        [Description("Edit Boundary Label")]                EditBcLabel = 38,
        // Detailed plot options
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
        /// <summary>
        /// The detailed plot options (39 to 47 and 49) and this download mode (51) interleave with
        /// the boundary codes above and carry no Description.
        /// </summary>
        DownloadOnlineDataForTidalLevel = 51,
        // ----- Control group
        [Description("Manage Controls")]                    ManageControls = 1001,
        // ===== XYZ Dataset Group 21 =====
        [Description("Load XYZ Scatter Data")]              LoadXYZData = 2101,
        /// <summary>
        /// Within the XYZ, label and both bed core groups, the last two digits follow the same
        /// order: 01 load or save, 02 edit, 03 copy, 04 move, 05 create, 06 delete. Photos use
        /// their own order, from 01 add to 05 remove.
        /// </summary>
        [Description("Edit Data Point")]                    EditXYZDataPoint = 2102,
        [Description("Copy Data Point")]                    CopyXYZDataPoint = 2103,
        [Description("Move Data Point")]                    MoveXYZDataPoint = 2104,
        [Description("Create New Data Point")]              CreateXYZDataPoint = 2105,
        [Description("Delete Data Point")]                  DeleteXYZDataPoint = 2106,
        // ===== Label Group 22 =====
        [Description("Save Labels")]                      SaveLabels = 2201,
        [Description("Edit Label")]                    EditLabel = 2202,
        [Description("Copy Label")]                   CopyLabel = 2203,
        [Description("Move Label")]                   MoveLabel = 2204,
        [Description("Create New Label")]             CreateLabel = 2205,
        [Description("Delete Label")]                    DeleteLabel = 2206,
        /// <summary>
        /// TurnOffLabel is 2209, which leaves 2207 and 2208 unassigned.
        /// </summary>
        [Description("Turn Off Label")]               TurnOffLabel = 2209,
        // ===== Photo Group 23 =====
        [Description("Add Photos")]                    AddPhotos = 2301,
        [Description("Move Photo")]                   MovePhoto = 2302,
        [Description("Set Photo Size")]                SizePhoto = 2303,
        [Description("Show Photo as Thumbnail")]       TogglePhotoThumbnail = 2304,
        [Description("Remove Photo")]                  RemovePhoto = 2305,
        // ===== Sediment Bed Cores =====
        [Description("Load Sediment Bed Core")]             LoadSedBedCore = 3101,
        [Description("Edit Sediment Bed Core")]             EditSedBedCore = 3102,
        [Description("Copy Sediment Bed Core")]             CopySedBedCore = 3103,
        [Description("Move Sediment Bed Core")]             MoveSedBedCore = 3104,
        [Description("Create New Sediment Bed Core")]       CreateSedBedCore = 3105,
        [Description("Delete Sediment Bed Core")]           DeleteSedBedCore = 3106,
        // ===== SedZLJ Time Series Cores =====
        [Description("Load SedZLJ Bed Core")]               LoadSedZLJBedCore = 3201,
        /// <summary>
        /// The SedZLJ codes are the sediment bed core codes plus 100, so 3206 pairs with 3106.
        /// </summary>
        [Description("Edit SedZLJ Bed Core")]               EditSedZLJBedCore = 3202,
        [Description("Copy SedZLJ Bed Core")]               CopySedZLJBedCore = 3203,
        [Description("Move SedZLJ Bed Core")]               MoveSedZLJBedCore = 3204,
        [Description("Create New SedZLJ Bed Core")]         CreateSedZLJBedCore = 3205,
        [Description("Delete SedZLJ Bed Core")]             DeleteSedZLJBedCore = 3206,
        // ===== 40xx group 
        [Description("View TimeSeries Contour")]            ViewTimeSeriesContour = 4001,
        [Description("Interpolate XYZ Data to Selected Cells")] InterpCellXYZData = 4002,
        [Description("Extport Selected Cells to XYZ File")] ExportCellXYZFile = 4003,
        [Description("Create Polylines from Selected Cells")] CreateCellPolyline = 4004,
        [Description("Edit Cell Properties")]                        EditCellProperties = 4005,
        [Description("Copy Cell Properties")]                        CopyCellProperties = 4006,
        [Description("Time Series Plot")]                           ViewTimeSeries = 4007,
        [Description("Extract Time Series")]                           ExtractTimeSeries = 4008,
        // ===== 41xx group 
        [Description("View Vertical Profile Plot")]         ViewVerticalProfilePlot = 4101,
        /// <summary>
        /// Description text is not unique: ViewShipTrack at 4301 also reads "View Vertical Profile
        /// Plot", and both 4007 and 4402 read "Time Series Plot". Display text alone cannot tell
        /// these members apart.
        /// </summary>
        [Description("View Rose Plot")]         ViewRosePlot = 4102,
        [Description("DownStream Projection")]         DownStreamProjection = 4103,
        // ===== Extraction of profile along selected cell series and vertical planes 
        [Description("Extract Vertical Profile")]       ExtractVerticalProfile = 4104,
        // ===== 42xx group for Weighing station
        [Description("View TimeSeries")]                        ViewWeightingStation = 4201,
        [Description("Edit TimeSeries")]                        EditWeightingStation = 4202,
        [Description("Show Roses")]                        ShowWindRose = 4203,
        // ===== 43xx group 
        [Description("View Vertical Profile Plot")]         ViewShipTrack = 4301,
        [Description("Add Track Point")]        AddTrackPoint = 4302,
        [Description("Insert Single Track Point")]        InsertSingleTrackPoint = 4303,
        [Description("Insert Multiple Track Points")]       InsertMultipleTrackPoints = 4304,
        [Description("Move Track Point")]       MoveTrackPoint = 4305,
        [Description("Delete Track Point")]     DeleteTrackPoint = 4306,
        [Description("Delete Track")]     DeleteShipTrack = 4307,
        [Description("Delete Ship")]     DeleteShip = 4308,
        [Description("Break Track Point")]     BreakTrackPoint = 4309,
        // ===== 44xx Calibration group
        [Description("Calibration")]                        Calibration = 4400,
        /// <summary>
        /// Calibration takes the round value 4400 for the group entry, and its sub-modes follow
        /// from 4401 to 4407.
        /// </summary>
        [Description("Station Settings")]                        CalibSettings = 4401,
        [Description("Time Series Plot")]                        CalibTimeSeries = 4402,
        [Description("Correlation Plot")]                         CalibCorrelation = 4403,
        [Description("Vertical Profile Plot")]              CalibVertProfile = 4404,
        [Description("Longitudinal Profile Plot")]                  CalibLongProfile = 4405,
        [Description("Cruise Profile Plot")]                  CalibCruiseProfile = 4406,
        [Description("Cruise Line Plot")]                      CalibCruiseLine = 4407,
        // ===== 50xx group 
        [Description("Get Coordinates")]                    GetCoordinates  = 5001,
        [Description("Set Focusing Object")]                SetFocusingObject = 5002,
        [Description("Unset Focusing Object")]              UnsetFocusingObject = 5003,
        /// <summary>
        /// Enum.GetValues sorts by value, so it lists this member, 5000, ahead of GetCoordinates
        /// even though it is declared after 5003.
        /// </summary>
        [Description("Export Selected Drifter")]            ExportSelectedDrifter = 5000,
        UndoActions = 9001,
        RedoActions = 9002,
    }
}
