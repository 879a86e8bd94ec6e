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
		Hydrodynamic = Hydrodynamics,
		G300_Hydrodynamics = Hydrodynamics,
		Hydraulic = Hydrodynamics,
		Flow = Hydrodynamics,
		Physical = Hydrodynamics,
		FluxCalcs = Hydrodynamics,
		Transport = Hydrodynamics,
		Transport2DV = Hydrodynamics,
		SurfaceFirstOrder = 3100,
		VEGETATION = Hydrodynamics,
		TimeAndOutputControl = ModelMetrics,
		Derived = ModelMetrics,
		G900_CustomComputedParameters = ModelMetrics,
		GROUP_LINKAGE = ModelMetrics,
		Geometry = Grid,
		MODEL_GRID = Grid,
		GROUP_BASIC = WaterLevel,
		Waves = WaveParams,
		Wave = WaveParams,
		WaveEffects = WaveParams,
		GROUP_WAVES = WaveParams,
		Boundary = Boundaries,
		BoundaryConditions = Boundaries,
		Dam = Boundaries,
		PowerAndWaste = Boundaries,
		Toxic = Toxics,
		ToxicCs = Toxics,
		WQ = WaterQuality,
		WATERQUALITY = WaterQuality,
		WaterQualityAll = WaterQuality,
		Eutrophication = WaterQuality,
		PLANT = WaterQuality,
		GROUP_WQ = WaterQuality,
		Temperature = Thermal,
		ICE = Thermal,
		BottomTemperature = Thermal,
		Extinction = Thermal,
		Evaporation = Atmospheric,
		AtmosphericPressure = Atmospheric,
		Pressure = Atmospheric,
		Shellfish = ShellfishFarm,
		Lagrangian = LPT,
		LagrangianParticleTracking = LPT,
		OilSpill = LPT,
		GROUP_LPT = LPT,
		Sediment = SedimentBed,
		Cohesives = 3300,
		Bed = SedimentBed,
		BedMorphology = 3200,
		GROUP_SEDIMENT = SedimentBed,
		PROPELLER_WASH = PropWash,
		SHIP = PropWash,
		Salinity = WaterColumn,
		Tracer = WaterColumn,
		Water = WaterColumn,
		GROUP_WC = WaterColumn,
		SEDIMENT_DIAGER = SedimentDiagenesis,
		Diagenesis = SedimentDiagenesis,
		GROUP_SD = SedimentDiagenesis,
		SedimentAndWaterFluxes = SedimentFlux,
		GROUP_WQSD = SedimentFlux,
		Groundwater = GroundWater,
		WindSpeedandShearStress = Wind,
		WindField = Wind,
		Velocity = Velocities,
		GROUP_VELOCITY = Velocities,
		GROUP_RPEM = RPEM,
		GROUP_LAYERPROPERTIES = Fields
	}
}
