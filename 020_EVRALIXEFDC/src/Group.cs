using System.ComponentModel;

namespace EVRALIX.Common.Enums
{
	/// <summary>
	/// Values step by 100, which leaves room for subgroup numbers in between. The step to 2500
	/// skips 2400, and Cyclone and Calibration jump further; numbers must stay unique.
	/// </summary>
	public enum Group
	{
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
		/// <summary>
		/// The Description has a trailing space, which is shown as is.
		/// </summary>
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
		// Other names the callers use for the groups above.
		[Description("Hydrodynamics")]Hydrodynamic = Hydrodynamics,
		[Description("Hydrodynamics")]G300_Hydrodynamics = Hydrodynamics,
		[Description("Hydrodynamics")]Hydraulic = Hydrodynamics,
		[Description("Hydrodynamics")]Flow = Hydrodynamics,
		[Description("Hydrodynamics")]Physical = Hydrodynamics,
		[Description("Hydrodynamics")]FluxCalcs = Hydrodynamics,
		[Description("Hydrodynamics")]Transport = Hydrodynamics,
		[Description("Hydrodynamics")]Transport2DV = Hydrodynamics,
		[Description("Hydrodynamics")]SurfaceFirstOrder = Hydrodynamics,
		[Description("Hydrodynamics")]VEGETATION = Hydrodynamics,
		[Description("Model Metrics")]TimeAndOutputControl = ModelMetrics,
		[Description("Model Metrics")]Derived = ModelMetrics,
		[Description("Model Metrics")]G900_CustomComputedParameters = ModelMetrics,
		[Description("Model Metrics")]GROUP_LINKAGE = ModelMetrics,
		[Description("Model Grid")]Geometry = Grid,
		[Description("Model Grid")]MODEL_GRID = Grid,
		[Description("Water Level")]GROUP_BASIC = WaterLevel,
		[Description("Wave Parameters")]Waves = WaveParams,
		[Description("Wave Parameters")]Wave = WaveParams,
		[Description("Wave Parameters")]WaveEffects = WaveParams,
		[Description("Wave Parameters")]GROUP_WAVES = WaveParams,
		[Description("Boundary Conditions")]Boundary = Boundaries,
		[Description("Boundary Conditions")]BoundaryConditions = Boundaries,
		[Description("Boundary Conditions")]Dam = Boundaries,
		[Description("Boundary Conditions")]PowerAndWaste = Boundaries,
		[Description("Chemical Fate and Transport")]Toxic = Toxics,
		[Description("Chemical Fate and Transport")]ToxicCs = Toxics,
		[Description("Water Quality")]WQ = WaterQuality,
		[Description("Water Quality")]WATERQUALITY = WaterQuality,
		[Description("Water Quality")]WaterQualityAll = WaterQuality,
		[Description("Water Quality")]Eutrophication = WaterQuality,
		[Description("Water Quality")]PLANT = WaterQuality,
		[Description("Water Quality")]GROUP_WQ = WaterQuality,
		[Description("Thermal / Ice")]Temperature = Thermal,
		[Description("Thermal / Ice")]ICE = Thermal,
		[Description("Thermal / Ice")]BottomTemperature = Thermal,
		[Description("Thermal / Ice")]Extinction = Thermal,
		[Description("Atmospheric")]Evaporation = Atmospheric,
		[Description("Atmospheric")]AtmosphericPressure = Atmospheric,
		[Description("Atmospheric")]Pressure = Atmospheric,
		[Description("Shellfish Farm")]Shellfish = ShellfishFarm,
		[Description("LPT / Oilspill")]Lagrangian = LPT,
		[Description("LPT / Oilspill")]LagrangianParticleTracking = LPT,
		[Description("LPT / Oilspill")]OilSpill = LPT,
		[Description("LPT / Oilspill")]GROUP_LPT = LPT,
		[Description("Sediment Bed")]Sediment = SedimentBed,
		[Description("Sediment Bed")]Cohesives = SedimentBed,
		[Description("Sediment Bed")]Bed = SedimentBed,
		[Description("Sediment Bed")]BedMorphology = SedimentBed,
		[Description("Sediment Bed")]GROUP_SEDIMENT = SedimentBed,
		[Description("Propeller Wash")]PROPELLER_WASH = PropWash,
		[Description("Propeller Wash")]SHIP = PropWash,
		[Description("Water Column")]Salinity = WaterColumn,
		[Description("Water Column")]Tracer = WaterColumn,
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
		[Description("Forcing Fields")]GROUP_LAYERPROPERTIES = Fields
	}
}
