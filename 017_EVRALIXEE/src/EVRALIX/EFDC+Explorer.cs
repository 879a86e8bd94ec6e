/*
 * Declares shared constants and contracts for the explorer's interface: enumerations for layouts,
 * calibration kinds, boundary series, module options and menu entries, and the interfaces through
 * which 2D and 3D view hosts and layer factories expose their viewer, legend, model and time
 * controls. Nothing here runs; the types only fix names, numeric values and member shapes that
 * other code relies on. Most enums attach a DescriptionAttribute label that can differ from the
 * member name. The interfaces form two parallel chains, each 2D or 3D contract extending a common
 * host or factory base and narrowing the viewer type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ProjNet.CoordinateSystems;
using System.Drawing;
using System.Xml.Serialization;
using System.Security.Principal;
using System.Management;
using MathNet.Numerics.Interpolation;
using System.Web;
using EVRALIX.EFDC;

namespace EVRALIX
{
    /// <summary>
    /// Declared in the EVRALIX namespace rather than EVRALIX.EE, yet code in EVRALIX.EE still sees
    /// it unqualified through the enclosing namespace; Averaging is 0 and the default.
    /// </summary>
    public enum InterpolationMethod
    {
        [Description("Averaging")]
        Averaging,
        [Description("Inverse Distance")]
        InverseDistance,
        [Description("Triangulation")]
        Triangulation
    }
}

namespace EVRALIX.EE
{
    #region Menu Enum Items

    /// <summary>
    /// Members take implicit values 0 to 14 in declaration order (Proj is 0, ProjLayout is 14), so
    /// inserting or reordering a member changes the number of every later one wherever these are
    /// stored or cast as integers.
    /// </summary>
    public enum LayoutType
    {
        Proj,
        LP,
        VP,
        TS,
        View2DV,
        View2DH,
        View3D,
        CalTS,
        CalCP,
        CalHF,
        CalFX,
        CalVP,
        CalCR,
        CalCRP,
        ProjLayout
    }

    /// <summary>
    /// Adds a settable background TileLayer and four handler properties to the base factory; the
    /// handlers are get-only, so the factory itself supplies the delegate instances.
    /// </summary>
    public interface IView2DLayerFactory : IViewLayerFactory
    {
        EVRALIX.Common.ViewLayers.TileLayer Background { get; set; }

        void AddBackgroundLayer();

        EventHandler ViewMovingHandler { get; }
        EventHandler ToggleVisibilityHandler { get; }
        EventHandler EditSedimentBedCoreHandler { get; }
        EventHandler<EFDC.GotoShipTimeEventArgs> GotoShipTimeHandler { get; }
    }

    /// <summary>
    /// Extends the base host with 2D overlays, cell editing panels and coordinate-system members.
    /// </summary>
    public interface IView2DLayoutHost : IViewLayoutHost
    {
        /// <summary>
        /// The new modifier hides IViewLayoutHost.Viewer with a View2D-typed property; a caller
        /// holding the base interface still reaches the base member, so an implementer must supply
        /// both, at least one by explicit interface implementation.
        /// </summary>
        new EVRALIX.Common.OpenGL.View2D Viewer { get; }
        EVRALIX.Common.Graphics.Controls.OverlayDecorationHost Decorations { get; }
        EVRALIX.Common.Graphics.Controls.MapCommentHost Comments { get; }

        EE_Legend Legend { get; }
        Controls.ObjectProperties EditCellPanel { get; }
        Panel CopyCellPanel { get; }
        RoseFrameHost Roses { get; }
        EE_Selection Selection { get; }

        /// <summary>
        /// The factory side reports ModelCoordSys while this host reports ViewCoordSys and
        /// ToViewer, a ProjNet ICoordinateTransformation; SpatialRef is the only settable member
        /// among them.
        /// </summary>
        CoordinateSystem ViewCoordSys { get; }
        bool SpatialRef { get; set; }
        ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation ToViewer { get; }

        /// <summary>
        /// The base interface exposes Model with a getter only, so attaching a model goes through
        /// BindToModel rather than assignment.
        /// </summary>
        void BindToModel(EFDC.Model model);
        void SyncCameraFromViewer();
        void ShowCellInfo();
        void AutoScaleView();
        void UpdateView();
        void ViewFullExtent();
    }

    public interface IView3DLayerFactory : IViewLayerFactory
    {
        Bounds ModelBounds { get; }
    }

    /// <summary>
    /// Adds a View3D viewer and paired calls that write legend and camera settings to a
    /// StreamWriter and read them back from an IniFile.
    /// </summary>
    public interface IView3DLayoutHost : IViewLayoutHost
    {
        /// <summary>
        /// Hides the base Viewer in the same way as the 2D host, so both members still need
        /// implementing.
        /// </summary>
        new EVRALIX.Common.OpenGL.View3D Viewer { get; }

        EE_Legend Legend { get; }

        void WriteLegendCtl(System.IO.StreamWriter fo);

        EVRALIX.Common.Graphics.Controls.MapCommentHost Comments { get; }

        /// <summary>
        /// The pairs are not symmetric: both camera calls take a section name, but WriteLegendCtl
        /// takes only the writer while ReadLegendIni also takes a section and a key prefix.
        /// </summary>
        void ReadLegendIni(EVRALIX.Common.SystemHelpers.IniFile fi, string section, string prefix);
        void WriteLayoutCamera(System.IO.StreamWriter fo, string section);
        void ReadLayoutCamera(EVRALIX.Common.SystemHelpers.IniFile fi, string section);

        void RefreshSceneLight();
        void UnhostColorBars();

        void CheckLayerControlPosition();
        void ResetControls();
    }

    /// <summary>
    /// ViewExtentHandler uses EventHandler&lt;EventArgs&gt; and EditLayerHandler the non-generic
    /// EventHandler; they share a signature but are distinct delegate types and cannot be assigned
    /// to each other directly.
    /// </summary>
    public interface IViewLayerFactory
    {
        CoordinateSystem ModelCoordSys { get; }
        EventHandler<EventArgs> ViewExtentHandler { get; }
        EventHandler EditLayerHandler { get; }
    }

    /// <summary>
    /// Base for both host contracts; the 2D and 3D interfaces narrow its Viewer, and everything
    /// else, including the model, its manager and the time controls, is shared.
    /// </summary>
    public interface IViewLayoutHost
    {
        // Views
        Form Window { get; }
        ViewLayerPanel LayerControl { get; }
        EVRALIX.Common.ViewLayers.LayerManager Layers { get; }
        EVRALIX.Common.ViewSettings ViewSettings { get; }
        EVRALIX.Common.OpenGL.Viewer Viewer { get; }
        Control ViewSurface { get; }
        Controls.TimeControl TimeControl { get; }
        List<Controls.TimeFrame> TimeFrames { get; }
        Label CellInfoLabel { get; }

        // Model associations
        EFDC.Model Model { get; }
        EFDC.ModelManager Manager { get; }

        // Model delegates
        void ReDraw();
        /// <summary>
        /// GetLayerTimes returns through out parameters, so every implementation must assign both
        /// timeIdx and curTime before it returns, as C# requires.
        /// </summary>
        void UpdateTimeFrames(bool global, double time);
        void GetLayerTimes(EFDC_Layer layer, double time, out int timeIdx, out double curTime);
    }


    #region Data Grid

    public enum CutDecompAction { Apply, Write };
    public enum CutEnd { Start, End }

    /// <summary>
    /// None is 0 and the default; the Calib members take 1 to 6 in order. The slot aliases at the
    /// end reuse those numbers, so TS equals None (0), CP equals TSCalib (1) and VP equals CPCalib
    /// (3): casting or printing a value cannot tell the two naming schemes apart, a switch cannot
    /// list two names with one value, and a slot and a Calib member with matching letters do not
    /// share a number.
    /// </summary>
    public enum CalibrationType
    {
        [Description("None")]
        None,
        [Description("Time Series Calibration")]
        TSCalib,
        [Description("Vertical Profile Calibration")]
        VPCalib,
        [Description("Correlation Plots Calibration")]
        CPCalib,
        [Description("High Frequency Calibration")]
        HFCalib,
        [Description("Cruise Plots Calibration")]
        CRCalib,
        [Description("Flux Plots Calibration")]
        FXCalib,

        // The slots of Calibration.CalTypes (the Tags of frmAutoGenerate's check boxes).
        TS = 0, CP = 1, HF = 2, VP = 3, CR = 4, CRP = 5, FX = 6
    }

    #endregion

    #region EE_Control

    /// <summary>
    /// Both delegates take an (i, j) index pair, one returning a yes/no answer and the other an
    /// integer, so per-cell tests can be passed as arguments.
    /// </summary>
    public delegate bool CutCellActive(int i, int j);
    public delegate int CutCellDomain(int i, int j);

    public enum TabMode { Dock, Float }

    public enum BcSeriesShape
    {
        Columns,
        Harmonic,
        RatingCurve,
        LayerFlow,
        LayerConstituent,
        ClassConstituent
    }
    public enum BcPlotAction { TimeSeries, OptionsDialog, WindRose }
    /// <summary>
    /// NotUsed is 0, so a default or unset value reads as Not Used; the other seven take 1 to 7 in
    /// order.
    /// </summary>
    public enum CriticalLimitSeriesParam
    {
        [Description("Not Used")]
        NotUsed,
        [Description("Channel Index")]
        ChannelIndex,
        [Description("Bottom Elevation")]
        BottomElevation,
        [Description("Water Depth")]
        WaterDepth,
        [Description("Bed Shear")]
        BedShear,
        [Description("Fraction of Light")]
        FractionOfLight,
        [Description("Velocity")]
        Velocity,
        [Description("TSS")]
        TSS
    }

    #endregion

    #region Object Properties

    public enum CalibMenuPlot { Series, Correlation, CruiseLine, CruiseProfile }

    public enum CalibPlotWindow { TimeSeries, Profile }

    public enum FormTemplateType { ImportDataLayer, SmoothSeries, TotalFlow, RoundingOptionForBreakpoint }

    public enum ShipUpdateResultAction { None, SearchOnline, SelectInList };
    public enum ShipUpdateStatus { Updated, Complete, NotInDatabase, StillMissing };
    public enum WQZoneType
    {
        [Description("None")]
        None,
        [Description("WQZone")]
        WQZone,
        [Description("WQSedZn")]
        WQSedZn,
        [Description("MudZone")]
        MudZone,
        [Description("SandZone")]
        SandZone,
        [Description("PercentMud")]
        PercentMud
    }

    #endregion

    #endregion
    #region MainMenu

    /// <summary>
    /// Values step by 1000 from WIND at 1000 to Zooplankton at 22000 with no gaps, so value / 1000
    /// gives a 1-based position (SED, 12000, gives 12); labels can differ from names, as SFL shows
    /// as Shellfish.
    /// </summary>
    public enum SubMenuItems
    {
        [Description("Wind")]
        WIND = 1000,
        [Description("Atmospheric")]
        ATM = 2000,
        [Description("Water Level")]
        WSEL = 3000,
        [Description("Harmonic Tides")]
        HARMONIC = 4000,
        [Description("Point Source")]
        FLOW = 5000,
        [Description("Withdrawal/Return")]
        WR = 6000,
        [Description("Structure")]
        STR = 7000,
        [Description("Salinity")]
        SALT = 8000,
        [Description("Temperature")]
        TEMP = 9000,
        [Description("Custom Tracers")]
        DYE = 10000,
        [Description("Shellfish")]
        SFL = 11000,
        [Description("Cohesive Sediment")]
        SED = 12000,
        [Description("Non-Cohesive Sediment")]
        SND = 13000,
        [Description("Chemical Fate and Transport")]
        TOX = 14000,
        [Description("Eutrophication")]
        WQ = 15000,
        [Description("Waves")]
        WAVE = 16000,
        [Description("Lagrangrian Particle Tracking")]
        LPT = 17000,
        [Description("Jet/Plume")]
        JET = 18000,
        [Description("Ice")]
        ICE = 19000,
        [Description("Marine Hydrokinetic Devices")]
        MHK = 20000,
        [Description("Propeller Wash")]
        PropWash = 21000,
        [Description("Zooplankton")]
        Zooplankton = 22000
    }

    /// <summary>
    /// Values encode a hierarchy by decimal place: millions mark a top group (Modules 3000000), the
    /// second level adds multiples of 10000 (TemperatureModule 3030000) and leaves add multiples of
    /// 100 (TemperatureGeneral 3030100). Integer truncation recovers ancestors, e.g. 3030100 /
    /// 10000 * 10000 = 3030000 and 3030100 / 1000000 * 1000000 = 3000000.
    /// </summary>
    public enum MainMenuItems
    {
        [Description("General")]
        General = 1000000,
        [Description("Description")]
        Description = 1000000 + 10000,
        [Description("Change Log")]
        ChangeLogs = 1000000 + 20000,
        [Description("Domain")]
        Domain = 2000000,
        [Description("Grid")]
        Grid = 2000000 + 10000,
        [Description("Layers")]
        Layers = 2000000 + 20000,
        [Description("Modules")]
        Modules = 3000000,
        [Description("Hydrodynamics")]
        HydrodynamicModule = 3000000 + 10000,
        /// <summary>
        /// Written as HydrodynamicModule's value plus 100, which places this leaf under that
        /// module.
        /// </summary>
        [Description("Shallow Water Options")]
        WetDry = 3010000 + 100,
        [Description("Vertical Turbulence")]
        VTurbulence = 3010000 + 200,
        [Description("Horizontal Turbulence")]
        HTurbulence = 3010000 + 300,
        [Description("Numerical Options")]
        NumericalOptions = 3010000 + 400,
        [Description("Vegetation")]
        Vegetation = 3010000 + 500,
        [Description("Wind Data")]
        HydWind = 3010000 + 600,
        [Description("Coriolis Effect")]
        CoriolisEffect = 3010000 + 700,
        [Description("Density Effects Factor")]
        DensityFactor = 3010000 + 800,
        /// <summary>
        /// The label Salinity recurs on SalinityIC and SalinityData, as do Temperature, Custom
        /// Tracers and Ice, so display text alone does not identify a member.
        /// </summary>
        [Description("Salinity")]
        SalinityModule = 3000000 + 20000,
        [Description("Temperature")]
        TemperatureModule = 3000000 + 30000,
        [Description("Temperature General")]
        TemperatureGeneral = 3030000 + 100,
        [Description("Surface Heat Exchange")]
        TemperatureSurfaceHeatExchange = 3030000 + 200,
        [Description("Temperature Initial Conditions")]
        TemperatureInitialConditions = 3030000 + 300,
        [Description("Temperature Heat Exchange")]
        TemperatureHeatExchange = 3030000 + 400,
        /// <summary>
        /// Written as a literal rather than a +100 step; 3035400 still truncates to the 3030000
        /// group but sits 5400 above TemperatureModule, beyond the other temperature leaves.
        /// </summary>
        [Description("Temperature Boundary Conditions")]
        TemperatureBC = 3035400,
        [Description("Custom Tracers")]
        DyeModule = 3000000 + 40000,
        [Description("Sediment Transport")]
        SedimentModule = 3000000 + 50000,
        [Description("Chemical Fate and Transport")]
        ToxicModule = 3000000 + 60000,
        [Description("Eutrophication")]
        WaterQualityModule = 3000000 + 70000,
        [Description("Biota")]
        Biota = 3070000 + 100,
        [Description("Kinetics")]
        Kinetics = 3070000 + 200,
        [Description("Nutrients")]
        Nutrients = 3070000 + 300,
        [Description("General Options")]
        WQOptions = 3070000 + 400,
        [Description("Sediment Fluxes")]
        SedimentFluxes = 3070000 + 500,
        [Description("Rooted Plants and Epiphyte")]
        RPEM = 3070000 + 600,
        [Description("Ice")]
        IceModule = 3000000 + 80000,
        [Description("Waves")]
        WaveModule = 3000000 + 90000,
        [Description("LPT")]
        LPTModule = 3000000 + 100000,
        [Description("Shellfish Farm")]
        ShellfishFarm = 3000000 + 110000,
        /// <summary>
        /// Shellfish children step by 1000 from ShellfishFarm's 3110000, skipping 3114000;
        /// Zooplankton then jumps to 3130000, leaving 3120000 free.
        /// </summary>
        [Description("Model Settings")]
        ShellfishFarmModelSetting = 3111000,
        [Description("Shellfish Specices")]
        ShellfishFarmSpecices = 3112000,
        [Description("Farm Settings")]
        ShellfishFarmSettings = 3113000,
        [Description("Harvest Times")]
        ShellfishFarmHarvesting = 3115000,
        [Description("Harvest Rates")]
        ShellfishFarmPosition = 3116000,
        [Description("Initial Conditions")]
        ShellfishFarmIC = 3117000,
        [Description("Zooplankton")]
        Zooplankton = 3000000 + 130000,
        [Description("Marine Hydrokinetic Devices")]
        MHK = 3000000 + 140000,
        [Description("Propeller Wash")]
        PropWash = 3000000 + 150000,
        [Description("Timing / Linkage")]
        TimingLinkage = 4000000,
        [Description("Timing")]
        Timing = 4000000 + 10000,
        [Description("Linkages")]
        Linkages = 4000000 + 20000,
        [Description("Restart Options")]
        RestartOptions = 4000000 + 30000,
        [Description("Ramp-Up Options")]
        RampUpOptions = 4000000 + 40000,
        /// <summary>
        /// Bathymetry, WaterDepth and Roughness take 5010100 to 5010300, leaves under a 5010000
        /// second level that no member carries.
        /// </summary>
        [Description("Initial Condition")]
        InitialCondition = 5000000,
        [Description("Bathymetry")]
        Bathymetry = 5000000 + 10100,
        [Description("Water Depth")]
        WaterDepth = 5000000 + 10200,
        [Description("Bottom Roughness")]
        Roughness = 5000000 + 10300,
        [Description("Salinity")]
        SalinityIC = 5000000 + 20000,
        [Description("Temperature")]
        TemperatureIC = 5000000 + 30000,
        [Description("Custom Tracers")]
        DyeIC = 5000000 + 40000,
        [Description("WC Sediment")]
        SedimentWCIC = 5000000 + 50000,
        [Description("Sediment Bed")]
        SedimentBedIC = 5000000 + 60000,
        [Description("Water Column Contaminants")]
        ToxicWCIC = 5000000 + 70000,
        [Description("Bed Contaminants")]
        ToxicBedIC = 5000000 + 80000,
        [Description("Shellfish Farm")]
        ShellfishFarmInitialCondition = 5000000 + 90000,
        [Description("Eutrophication")]
        WaterQualityIC = 5000000 + 100000,
        [Description("Ice")]
        IceIC = 5000000 + 110000,
        [Description("Input")]
        ExternalForcings = 6000000,
        [Description("Wind")]
        WindData = 6000000 + 10000,
        [Description("Atmospheric Data")]
        AtmosphericData = 6000000 + 20000,
        [Description("Water Level")]
        LevelData = 6000000 + 30000,
        [Description("Harmonic Tides")]
        HarmonicData = 6000000 + 40000,
        [Description("Flow")]
        FlowData = 6000000 + 50000,
        [Description("Withdrawal/Return")]
        WithdrawalReturnData = 6000000 + 60000,
        [Description("Rating Curves")]
        RatingCurveData = 6000000 + 70000,
        [Description("Salinity")]
        SalinityData = 6000000 + 80000,
        [Description("Temperature")]
        TemperatureData = 6000000 + 90000,
        [Description("Custom Tracers")]
        DyeData = 6000000 + 100000,
        [Description("Cohesive Sediment")]
        CohesiveData = 6000000 + 110000,
        [Description("Non-Cohesive Sediment")]
        NoncohesiveData = 6000000 + 120000,
        [Description("Contaminant Data")]
        ToxicData = 6000000 + 130000,
        [Description("Eutrophication")]
        WaterQualityData = 6000000 + 140000,
        [Description("Ice")]
        IceData = 6000000 + 150000,
        [Description("Hydraulic Structures")]
        StructureData = 6000000 + 160000,
        [Description("Control Time-Series")]
        ControlData = 6000000 + 170000,
        [Description("Control Rules")]
        ControlRules = 6000000 + 180000,
        [Description("Groundwater")]
        GroundWaterData = 6000000 + 190000,
        [Description("Time Varying Fields")]
        Overrides = 6000000 + 200000,
        [Description("Contaminant Dry Deposition")]
        ToxicDry = 6000000 + 210000,
        [Description("Contaminant Wet Deposition")]
        ToxicWet = 6000000 + 220000,
        [Description("Zooplankton Data")]
        ZooplanktonData = 6000000 + 230000,
        [Description("Tropical Cyclones")]
        TropicalCycloneData = 6000000 + 240000,
        /// <summary>
        /// These Field members take 6200100 to 6201000 and so nest under Overrides (6200000) though
        /// declared after later entries; WindShelterField's 6201000 still truncates to 6200000
        /// because it is the tenth +100 step, not a new second level.
        /// </summary>
        [Description("Bathymetry")]
        BathymetryField = 6000000 + 200100,
        [Description("Roughness")]
        RoughnessField = 6000000 + 200200,
        [Description("Shading")]
        ShadingField = 6000000 + 200300,
        [Description("Pressure")]
        PressureField = 6000000 + 200400,
        [Description("Precipitation")]
        PrecipitationField = 6000000 + 200500,
        [Description("Evaporation")]
        EvaporationField = 6000000 + 200600,
        [Description("Groundwater")]
        GroundwaterField = 6000000 + 200700,
        [Description("Vegetation")]
        VegetationField = 6000000 + 200800,
        [Description("Wind Velocities")]
        WindVelocityField = 6000000 + 200900,
        [Description("Wind Sheltering")]
        WindShelterField = 6000000 + 201000,
        [Description("Boundaries")]
        Boundaries = 7000000,
        [Description("Water Level")]
        LevelBC = 7000000 + 10000,
        [Description("Point Source")]
        PointSourceBC = 7000000 + 20000,
        [Description("Withdrawal/Return")]
        WithdrawalReturnBC = 7000000 + 30000,
        [Description("Structure")]
        StructureBC = 7000000 + 40000,
        [Description("Jet/Plume")]
        JetPlumeBC = 7000000 + 50000,
        [Description("Groundwater")]
        GroundWaterBC = 7000000 + 60000,
        [Description("Model Analysis")]
        Output = 8000000,
        [Description("Computed Flows")]
        ComputedFlow = 8000000 + 10000,
        [Description("Open Boundary Flow")]
        OpenBoundaryFlow = 8000000 + 20000,
        [Description("Hydraulic Structures")]
        StructureOutput = 8000000 + 30000,
        [Description("Widthdrawal/Return")]
        WidthdrawalReturnOutput = 8000000 + 40000,
        [Description("Jet/Plume")]
        JetPlumeOutput = 8000000 + 50000,
        [Description("Calibration Time Series")]
        TimeSeriesCalibration = 8000000 + 60000,
        [Description("High-Frequency Time Series")]
        HiFreqCalibration = 8000000 + 70000,
        [Description("Transect Fluxes")]
        TransectCalibration = 8000000 + 80000,
        [Description("Longitudinal Profiles")]
        LProfilePlot = 8000000 + 90000,
        [Description("Vertical Profiles")]
        VProfilePlot = 8000000 + 100000,
        [Description("Cruise Tracks")]
        CruiseTracks = 8000000 + 110000,
        [Description("Water Balance")]
        WaterBalance = 8000000 + 120000,
        [Description("Rainfall")]
        RainfallFlow = 8000000 + 130000,
        [Description("Evaporation")]
        EvaporationFlow = 8000000 + 140000,
        [Description("Infiltration")]
        InfiltrationFlow = 8000000 + 150000,
        [Description("Habitat Analysis")]
        HabitatAnalysis = 8000000 + 160000,
        /// <summary>
        /// Adds 1000 and 2000 to HabitatAnalysis's 8160000, so these two truncate to it at the
        /// second level.
        /// </summary>
        [Description("Critical Limits Time Series")]
        CriticalLimitsTimeSeries = 8000000 + 161000,
        [Description("Habitat Suitability Analysis")]
        HabitatSuitabilityAnalysis = 8000000 + 162000,
        /// <summary>
        /// 9999999 lies outside every group: its millions digit 9 matches none of the top groups 1
        /// to 8.
        /// </summary>
        [Description("None")]
        None = 9999999
    }

    #endregion
}
