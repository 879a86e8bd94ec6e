/*
 * Names the groups layers are sorted into, each with display text in a Description attribute, and
 * lets many spellings map onto one group. Top-level groups sit on multiples of 100 (plus 4000 and
 * 10000), subgroups take a value inside their parent's hundred, and alias names are set equal to
 * an existing member so they share its value. Names with no group of their own take values from
 * 5001 up and carry no Description. Because several names share a value, converting a value back
 * to its name can yield any of them.
 */
using System.ComponentModel;

namespace EVRALIX.Common.Enums
{
	/// <summary>
	/// Worked example of the numbering: EProc is 1709, which rounded down to the hundred gives
	/// 1700, WaterQuality, and it carries that group's Description; every numbered subgroup here
	/// follows this rule, so a new subgroup should take an unused value inside its parent's
	/// hundred.
	/// </summary>
	public enum Group
	{
		/// <summary>
		/// Aliases repeat their base group's Description text because the runtime gives back one
		/// name for a shared value, and whichever field a Description lookup lands on then yields
		/// the same text.
		/// </summary>
		[Description("Model Grid")]
		Grid = 100,
		[Description("Bottom")]
		Bottom = 200,
		[Description("Water Level")]
		WaterLevel = 300,
		[Description("Boundary Conditions")]
		Boundaries = 400,
		[Description("Fixed Parameters")]
		FixedParams = 500,
		[Description("Hydrodynamics")]
		Hydrodynamics = 600,
		[Description("Velocities")]
		Velocities = 700,
		[Description("Wind")]
		Wind = 800,
		[Description("Atmospheric")]
		Atmospheric = 900,
		[Description("Model Metrics")]
		ModelMetrics = 1000,
		[Description("Water Column")]
		WaterColumn = 1100,
		[Description("Thermal / Ice")]
		Thermal = 1200,
		[Description("Sediment Bed")]
		SedimentBed = 1300,
		[Description("Sediment Diagenesis")]
		SedimentDiagenesis = 1400,
		[Description("Wave Parameters")]
		WaveParams = 1500,
		[Description("LPT / Oilspill")]
		LPT = 1600,
		[Description("Water Quality")]
		WaterQuality = 1700,
		[Description("Chemical Fate and Transport")]
		Toxics = 1800,
		[Description("Cell Indices")]
		CellIndices = 1900,
		[Description("RPEM")]
		RPEM = 2000,
		[Description("Sediment Fluxes")]
		SedimentFlux = 2100,
		[Description("SEDZLJ Options")]
		SEDZLJ = 2200,
		[Description("Volumes")]
		Volumes = 2300,
		[Description("Forcing Fields")]
		Fields = 2500,
		[Description("Groundwater ")]
		GroundWater = 2600,
		[Description("Time Series")]
		TimeSeries = 2700,
		[Description("EFDC+ Arrays")]
		EFDCArrays = 2800,
		[Description("Shellfish Farm")]
		ShellfishFarm = 2900,
		[Description("Propeller Wash")]
		PropWash = 3000,
		[Description("Cyclone")]
		Cyclone = 4000,
		[Description("Calibration Locations")]
		Calibration = 10000,
		// Groups the 001 view layers name that no group above means (5001 on); Dye is the tracer group.
		UNDEFINED = 0,
		/// <summary>
		/// These members, like User, UnitsConv and the 5014 to 5020 ones below, have no
		/// Description, and rounding them down gives no real group; UNDEFINED, just above, is 0 and
		/// so is the value of any Group field never assigned.
		/// </summary>
		MAXIMUM = 5001,
		MINIMUM = 5002,
		EXTREM_MAX_Z = 5003,
		StateVar = 5004,
		Hydrodynamic_EngUnit = 5005,
		Toxics_Eco = 5006,
		SandLayers = 5007,
		SandParticles = 5008,
		References = 5009,
		Uatm = 5010,
		Ive = 5011,
		/// <summary>
		/// Dye refers to Tracer, declared further down; C# allows this forward reference in an
		/// enum, so Dye is 1102 and matches Tracer's Description.
		/// </summary>
		[Description("Water Column")]Dye = Tracer,
		// Groups the callers name besides the ones above: the same group under another spelling, or a
		// subgroup numbered inside the range of the group it belongs to.
		[Description("Hydrodynamics")]Hydrodynamic = 601,
		/// <summary>
		/// Set equal to Hydrodynamics, so Enum.Parse of "Hydraulic" or "VEGETATION" returns 600,
		/// while ToString on 600 may return any of the four names sharing it.
		/// </summary>
		[Description("Hydrodynamics")]G300_Hydrodynamics = Hydrodynamics,
		[Description("Hydrodynamics")]Hydraulic = Hydrodynamics,
		[Description("Hydrodynamics")]Flow = 604,
		[Description("Water Column")]Physical = WaterColumn,
		[Description("Sediment Fluxes")]FluxCalcs = SedimentFlux,
		[Description("Hydrodynamics")]Transport = 607,
		[Description("Hydrodynamics")]Transport2DV = 608,
		[Description("Hydrodynamics")]SurfaceFirstOrder = 609,
		[Description("Hydrodynamics")]VEGETATION = Hydrodynamics,
		[Description("Model Metrics")]TimeAndOutputControl = ModelMetrics,
		[Description("Model Metrics")]Derived = 1002,
		[Description("Atmospheric")]G900_CustomComputedParameters = Atmospheric,
		[Description("Model Metrics")]GROUP_LINKAGE = ModelMetrics,
		[Description("Model Grid")]Geometry = Grid,
		[Description("Model Grid")]MODEL_GRID = Grid,
		[Description("Water Level")]GROUP_BASIC = WaterLevel,
		[Description("Wave Parameters")]Waves = WaveParams,
		[Description("Wave Parameters")]Wave = WaveParams,
		[Description("Wave Parameters")]WaveEffects = WaveParams,
		[Description("Wave Parameters")]GROUP_WAVES = WaveParams,
		/// <summary>
		/// Boundary is its own subgroup at 401, while BoundaryConditions and PowerAndWaste are
		/// aliases of 400, so an equality check against Boundaries does not match Boundary.
		/// </summary>
		[Description("Boundary Conditions")]Boundary = 401,
		[Description("Boundary Conditions")]BoundaryConditions = Boundaries,
		[Description("Boundary Conditions")]Dam = 403,
		[Description("Boundary Conditions")]PowerAndWaste = Boundaries,
		[Description("Chemical Fate and Transport")]Toxic = Toxics,
		[Description("Chemical Fate and Transport")]ToxicCs = Toxics,
		[Description("Water Quality")]WQ = WaterQuality,
		[Description("Water Quality")]WATERQUALITY = WaterQuality,
		[Description("Water Quality")]WaterQualityAll = WaterQuality,
		[Description("Water Quality")]Eutrophication = WaterQuality,
		[Description("Water Quality")]PLANT = WaterQuality,
		[Description("Water Quality")]GROUP_WQ = WaterQuality,
		[Description("Thermal / Ice")]Temperature = 1201,
		[Description("Thermal / Ice")]ICE = Thermal,
		[Description("Thermal / Ice")]BottomTemperature = 1203,
		[Description("Thermal / Ice")]Extinction = 1204,
		[Description("Atmospheric")]Evaporation = Atmospheric,
		[Description("Atmospheric")]AtmosphericPressure = Atmospheric,
		[Description("Atmospheric")]Pressure = Atmospheric,
		[Description("Shellfish Farm")]Shellfish = ShellfishFarm,
		[Description("LPT / Oilspill")]Lagrangian = LPT,
		[Description("LPT / Oilspill")]LagrangianParticleTracking = LPT,
		[Description("LPT / Oilspill")]OilSpill = LPT,
		[Description("LPT / Oilspill")]GROUP_LPT = LPT,
		[Description("Sediment Bed")]Sediment = 1301,
		[Description("Sediment Bed")]Cohesives = 1302,
		[Description("Sediment Bed")]Bed = SedimentBed,
		[Description("Sediment Bed")]BedMorphology = 1304,
		[Description("Sediment Bed")]GROUP_SEDIMENT = SedimentBed,
		[Description("Propeller Wash")]PROPELLER_WASH = PropWash,
		[Description("Propeller Wash")]SHIP = PropWash,
		[Description("Water Column")]Salinity = 1101,
		[Description("Water Column")]Tracer = 1102,
		[Description("Water Column")]Water = WaterColumn,
		[Description("Water Column")]GROUP_WC = WaterColumn,
		[Description("Sediment Diagenesis")]SEDIMENT_DIAGER = SedimentDiagenesis,
		[Description("Sediment Diagenesis")]Diagenesis = SedimentDiagenesis,
		[Description("Sediment Diagenesis")]GROUP_SD = SedimentDiagenesis,
		[Description("Sediment Fluxes")]SedimentAndWaterFluxes = SedimentFlux,
		[Description("Sediment Fluxes")]GROUP_WQSD = SedimentFlux,
		[Description("Groundwater ")]Groundwater = GroundWater,
		[Description("Wind")]WindSpeedandShearStress = Wind,
		[Description("Wind")]WindField = Wind,
		[Description("Velocities")]Velocity = Velocities,
		[Description("Velocities")]GROUP_VELOCITY = Velocities,
		[Description("RPEM")]GROUP_RPEM = RPEM,
		[Description("Forcing Fields")]GROUP_LAYERPROPERTIES = Fields,
		// Groups the main window's two isValidLayer switches (017 frmMain.CellPlots.cs, frmMain.SelectionMenus.cs) name:
		// the same group under another spelling, or a subgroup of its own inside the group's range
		// (names that share a switch keep distinct values).
		[Description("Hydrodynamics")]Global = 610,
		/// <summary>
		/// C# rejects a switch with two case labels of the same constant value, so names used as
		/// separate cases in one switch need distinct numbers rather than an alias.
		/// </summary>
		[Description("Hydrodynamics")]Turbulence = 611,
		[Description("Hydrodynamics")]HydroEnergy = 612,
		[Description("Boundary Conditions")]Structure = 402,
		/// <summary>
		/// Aliases may chain: HydStruct equals Structure, which is 402; Evapor and Cohesive below
		/// resolve the same way to 900 and 1302.
		/// </summary>
		[Description("Boundary Conditions")]HydStruct = Structure,
		[Description("Thermal / Ice")]Ice = 1202,
		[Description("Thermal / Ice")]Heat = Thermal,
		[Description("Atmospheric")]Evapor = Evaporation,
		[Description("Sediment Bed")]Cohesive = Cohesives,
		[Description("Wave Parameters")]WaveTopography = 1501,
		[Description("LPT / Oilspill")]LaggrangianTracers = Lagrangian,
		[Description("LPT / Oilspill")]Particle = 1601,
		[Description("LPT / Oilspill")]Oil = OilSpill,
		[Description("Water Quality")]Bacteria = 1701,
		[Description("Water Quality")]MacroAlgae = 1702,
		/// <summary>
		/// ToxicEco and Toxics_Eco both hold 5006 and neither has a Description.
		/// </summary>
		ToxicEco = Toxics_Eco,
		User = 5012,
		UnitsConv = 5013,
		// Groups the time series and calibration windows of 017 (frmExtractTS, frmCalibParams) name: the
		// same group under another spelling, or a subgroup of its own inside the group's range (5014 on
		// where no group is known; names that share a switch keep distinct values).
		[Description("Water Column")]Water_Column = WaterColumn,
		/// <summary>
		/// Tracers, Tracer and Dye all hold 1102, so they cannot appear as separate cases in one
		/// switch.
		/// </summary>
		[Description("Water Column")]Tracers = Tracer,
		[Description("Water Column")]SUSPSOLIDS = 1103,
		[Description("Chemical Fate and Transport")]TOXS = Toxics,
		[Description("Chemical Fate and Transport")]TOXT = Toxics,
		[Description("Sediment Diagenesis")]SedimentDiagensesis = SedimentDiagenesis,
		[Description("Sediment Diagenesis")]SEDDIAG = SedimentDiagenesis,
		[Description("Sediment Fluxes")]SEDDIAGFLUX = SedimentFlux,
		[Description("SEDZLJ Options")]SEDDZLZ = SEDZLJ,
		[Description("Sediment Bed")]SEDIMENT = SedimentBed,
		[Description("Sediment Bed")]Sediments = 1305,
		[Description("Sediment Bed")]SEDMODULE = 1309,
		[Description("Sediment Bed")]Between_Layers = 1310,
		[Description("Water Quality")]HAB = 1704,
		[Description("Water Quality")]SILICA1 = 1705,
		[Description("Water Quality")]SILICA2 = 1706,
		[Description("Water Quality")]Benthic = 1707,
		[Description("Water Quality")]ECO = 1708,
		[Description("Water Quality")]EProc = 1709,
		[Description("Water Quality")]GCBalance = 1710,
		[Description("Hydrodynamics")]FlowTransport = 615,
		/// <summary>
		/// Values from 5014 on are not consecutive (5016, 5017 and 5019 are unused), so a new
		/// member needs a check against the list before taking a number.
		/// </summary>
		EXPLORATORY = 5014,
		OPTION = 5015,
		Spreadsheet = 5018,
		PCS = 5020,
	}
}
