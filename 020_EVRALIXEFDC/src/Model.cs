using System.Threading;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.Data.InputDataModels.MarineHydrokinetic;
using EVRALIX.Data.InputDataModels.RunControl;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Fields;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.Hydrodynamic;
using FluentValidation;
using Microsoft.Win32;
using ProjNet.CoordinateSystems;
using Sentry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Constituent = EVRALIX.EFDC.Constants.Enums.Constituent;
using CoordinateSystem = ProjNet.CoordinateSystems.CoordinateSystem;
using DataSeries = EVRALIX.EFDC.BoundaryConditions.DataSeries;
using Projection = EVRALIX.Common.Mapping.Projection;
using ParameterId = EVRALIX.Common.Enums.Parameters;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// One simulation project: control settings, grid, modules and boundary series, with the load
	/// and save of its input folder. Equality compares ID only.
	/// </summary>
	[Serializable]
	public class Model : IDisposable
	{
		// Model fields ---------------------------------------

		InputFileHandler jsonFileHandler;
	public long ID;
	public ModelManager Manager;
	protected UnitSystem m_unit;
	public System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
	public string Hash = "";
	public string RunID = "New Model";
	public Form Form;
	public Thread ModelThread;
	public bool ThreadCancelled;

	/// <summary>
	/// Replaced during load by the efdc.inp stamp or the current version, and set to the current
	/// version after each save.
	/// </summary>
	public float ProjEEVer = EFDC_Data.Version;
	public DateTime ProjVersion; // date
	public string EEVersion = "EEMS10";

	/// <summary>
	/// Flag to use the legacy Lat-Lon (True) or Cartesian (False) coordinates for model boundaries.
	/// </summary>
	[JsonInclude] public bool IsEFDC_TT = false;

	/// <summary>
	/// Flag to use spherical or cartographic coordinates.
	/// </summary>
	[JsonInclude] public bool IsEFDC_EVRALIX = true;

	/// <summary>
	/// Flag that is set to true if the GVC ice coefficients are present in the ssed.inp file.
	/// </summary>
	public bool HasIceGVC = false;

	/// <summary>
	/// Flag that is set to true if EVRALIX specific ice parameters in the ssed.inp file are set.
	/// </summary>
	public bool HasIceEVRALIX = false;

	/// <summary>
	/// Flag that is set to true if all Ice parameters in the ssed.inp are set.
	/// </summary>
	public bool HasIceTT = false;

	/// <summary>
	/// Flag to segment the informations into sections, | to a text file.
	/// </summary>
	public int GenEVRALIX = 0;

	/// <summary>
	/// Flag to convert from EFDC+ to EFDC GVC or Legacy. Set to ‘1’ to write input files for EFDC-GVC or to 0 to use the EFDC+ format.
	/// </summary>
	public bool IsEFDC_GVC = false;

	/// <summary>
	/// Run Count
	/// </summary>
	public int RunCount = 0;

	/// <summary>
	/// 0 writes every file, 1 writes all but the time series files, and 2 or more makes SaveToFiles
	/// return without writing.
	/// </summary>
	public int WriteOption = 0;
	/// <summary>
	/// Set by the water-quality options when wq3dwc.inp, the point-source loads and the WQ time series have been changed there.
	/// </summary>
	public bool IsSave3dwc, IsSaveEEWQPSL, IsSaveWQTSFile;
	/// <summary>
	/// Set during load to the wetting-drying dry depth, or to 0 when wetting and drying is off.
	/// </summary>
	public float HOFF = 0.0f;
	public int KBH = 0;

	public ParameterCollection Parameters;

	public bool isCalViewMenu;

	public EFDC_Results Results;
	public bool IsCalibTSDataLoaded = false;

	public FileInventory fileList;
	public bool CheckAllTimeSeriesForTiming = false;

	public int nTracers = 0;
	public bool isAutoGen = false;
	public bool isRunLaunched = false;
	public bool isRunFlagSeen = false;

	// Override Functions ------------------
		/// <summary>
		/// This is the input directory if read from EFDC.
		/// </summary>
		public string WorkPath
		{
			get { return m_workPath; }
			set { m_workPath = value; }
		}

		/// <summary>
		/// The short run ID used by the default app.
		/// </summary>
		public string ShortRunID
		{
			get
			{
				// Without a manager, the full RunID is used.
				if (Manager != null)
					return Manager.ShortRunID(this);
				else
					return RunID;
			}
		}

	public string RunTitle
	{
		get { return JsonInputData.Titles.RunTitle; }
		set { JsonInputData.Titles.RunTitle = value; }
	}

	public string ProjectTitle
	{
		get { return JsonInputData.Titles.ProjectId; }
		set { JsonInputData.Titles.ProjectId = value; }
	}

	/// <summary>
	/// Flag to use MHK device outputs in model run.
	/// </summary>
	[JsonInclude] public bool IsMHKOn
	{
		get { return MHK.ControlData.Enable; }
		set { MHK.ControlData.Enable = value; }
	}

	public string m_workPath = "";
	public string AnalysisPath = "";
	public string Run_Log = "";

	/// <summary>
	/// Gets or sets the model unit system, setting this value will also change the unit of all parameters.
	/// </summary>
	public UnitSystem Units
	{
		get { return m_unit; }
		set { ChangeUnitSystem(value); }
	}
	/// <summary>
	/// The model's grid. When the grid is replaced, all modules are updated to use the new grid.
	/// </summary>
	public Grid Grid
	{
		get => _grid;
		// Both branches attach the mediator to the new grid, but only a replacement re-registers
		// the modules. The first assignment, from the constructor, leaves registration until every
		// module exists. value must not be null, because its Mediator is set.
		set
		{
			if (_grid != null)
			{
				_grid = value;
				_grid.Mediator = Mediator;

				// Ensure all modules' mediator connections continue working
				RegisterModulesWithMediator();
			}
			else
			{
				_grid = value;
				_grid.Mediator = Mediator;
			}
		}
	}

	/// <summary>
	/// Does this model share the same grid as another model?
	/// </summary>
	/// <param name="other"></param>
	/// <remarks>
	/// The legacy use of grid cell ID's to check for identical grids is flawed.
	/// Here we consider all relevant grid attributes to determine if the models share the same grid.
	/// </remarks>
	/// <returns></returns>
	public bool HasSameGrid(Model other)
	{
		if (ReferenceEquals(this, other))
			return true;
		// The same instance always matches, even without a grid. A null model, or one without a
		// grid, never matches.
		if (other == null || Grid == null || other.Grid == null)
			return false;

		return Grid.HasSameLayout(other.Grid);
	}

	public GroundwaterModule GroundwaterModule;
	public HydrodynamicModule HydroModule { get; set; }
	public SalinityModule SaltModule { get; set; }
	public TemperatureModule TempModule { get; set; }
	public AtmosphericModule AtmModule;
	public WindModule WindModule;

	private EVRALIX.EFDC.Modules.TracerModule _tracerModule;

	/// <summary>
	/// The Tracer module, responsible for managing tracer settings and data.	
	/// </summary>
	/// <remarks>
	/// Setting is null-safe, ensuring that any previous module is properly released from the mediator.
	/// </remarks>
	public EVRALIX.EFDC.Modules.TracerModule TracerModule 
	{ 
		get => _tracerModule; 
		set  
		{
			// Assigning the current instance returns early, so the module is not released and
			// registered again.
			if (ReferenceEquals(_tracerModule, value))
				return;

			// The old module is released before the swap, so it is detached from the mediator.
			_tracerModule?.ReleaseFromMediator();
			_tracerModule = value;
			_tracerModule?.RegisterWithMediator(Mediator);
		}
	}

	public ShellfishModule SFLModule;
	public SedimentModule SedimentModule { get; set; }
	public SedimentBed SedimentBed { get; set; }
	public ChemFateModule ChemFate { get; set; }
	public IceModule IceModule;
	public LPTModule LPTModule;
	public WaterQualityModule WQModule;
	public WaveModule WaveModule;
	public HabitatModule HabitatModule;
	public Input564 input564 = new Input564();
	public Dummy Dummy;
	public EFDC_Linkage Linkage;
	public NetCDF NetCDFBase;
	public Array_Out ArrayOutBase;
	public ModChan ModChan;

	public MHKModule MHK;
	public PropWashModule PropWash;
	public CycloneModule Cyclone;

	public EfdcField Topo;
	public EfdcField Roughness;
	public EfdcField Vegetation;
	public EfdcField Seepage;
	public EfdcField Wind;
	public EfdcField Pressure;
	public EfdcField Rainfall;
	public EfdcField Evaporation;
	public EfdcField WindShelter;
	public EfdcField AtmShading;
	public EfdcField SnowDepth;
	public EfdcField Snowfall;
	public EfdcField IceThickness;
	public EfdcField SedZLJ_ERate;

	/// <summary>
	/// Id if the model is the EVRALIX Air and Water Quality Model.
	/// </summary>
	public bool isAQModel;

	/// <summary>
	/// A list of the CPU section descriptions written in the TIMELOG file
	/// </summary>
	public string[] CPUDesc;

	/// <summary>
	/// A list of the CPU times for the various sections written in the TIMELOG file
	/// </summary>
	public string[] CPUTime;

	/// <summary>
	/// The number of MPI domains (processors) that the model was run separated.
	/// </summary>
	public int MPIDomains;

	#region PROPERTIES
	/// <summary>Is Shellfish Simulation </summary>
	public int NSFL
	{
		get { return SFLModule.NSF; }
		set { SFLModule.NSF = value; }
	}
	#endregion

	/// <summary>
	/// Static, so one value is shared by every model instance.
	/// </summary>
	[JsonInclude] public static double GSI = 9.807100296020508; // Gravity Acceleration

	public static UnitSystem UnitSystemType;

	#region WCHYDRO
	#region PROPERTIES
	/// <summary>Number of zooplankton in a model </summary>
	public int NZOOP
	{
		// 0 when the WQ module or any link in the chain is null.
		get { return WQModule?.SubModules?.Zoop?.Classes?.Count ?? 0; }
	}

	/// <summary>Number of algae in a model </summary>
	public int NALGAE
	{
		get { return WQModule?.SubModules?.Phyto?.Classes?.Count ?? 0; }
	}

	/// <summary>Number of dyes (tracers) in a model </summary>
	public int NDYE => TracerModule?.Classes?.Count ?? 0;

	/// <summary>Number of toxics (chemical fate classes) in a model </summary>
	public int NTOX => ChemFate?.Classes?.Count ?? 0;
	#endregion
	#endregion

	#region Sediments

	/// <summary>
	/// Number of sediment bed layers.
	/// </summary>
	public int KB
	{
		get { return SedimentModule?.ControlData?.SedimentLayers ?? 0; }
		set
		{
			if (SedimentModule == null || SedimentModule.ControlData?.SedimentLayers != value)
			{
				var sed = SedimentModule.ControlData;
				sed.SedimentLayers = value;
				if (sed.SedimentLayers > 0)
				{
					// Resize array
					if (SedimentModule.IsSedZLJ)
					{
						// The ZLJ sediment model passes the bedload size cutoff; the other path
						// passes -1 in its place.
						SedimentModule.ResizeArrays(Grid.LC,
							sed.SedimentLayers,
							NSED, NSND, SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
					}
					else
					{
						SedimentModule.ResizeArrays(Grid.LC,
							sed.SedimentLayers,
							NSED, NSND,
							-1
							);
					}

					// KB here reads back the layer count just stored.
					if (SedimentBed != null)
						SedimentBed.ResizeArrays(Grid.LC, KB, NSXD);

					if (SedimentModule.SedZLJ != null)
						SedimentModule.SedZLJ.ResizeArray();

					// Listeners are told of the new size only when a mediator and a grid with
					// cells exist.
					if (Mediator != null && Grid != null && Grid.LC > 0)
					{
						var args = new GridSizeEventArgs(Grid.LC, Grid.KC, sed.SedimentLayers, Grid.Cells.Cast<ICellData>().ToList());
						Mediator.Notify(this, "GridSizeUpdated", args);
					}
				}
			}
		}
	}

	public int NSED
	{
		get { return this.SedimentModule?.NSED ?? 0; }
		set { this.SedimentModule.NSED = value; }
	}

	public int NSED2
	{
		get { return this.SedimentModule?.NSED2 ?? 0; }
		set { this.SedimentModule.NSED2 = value; }
	}

	public int NSND
	{
		get { return this.SedimentModule?.NSND ?? 0; }
		set { this.SedimentModule.NSND = value; }
	}

	public int NSXD
	{
		get { return this.SedimentModule?.NSXD ?? 0; }
	}
	#endregion

	/// <summary>
	/// Identify if the salinity boundary conditions are activated in the model
	/// </summary>
	public bool IsSalinityOn
	{
		get { return SaltModule.Enabled; }
	}

	public bool IsTemperatureOn
	{
		get { return TempModule.Enabled; }
	}

	public bool IsShellfishOn
	{
		get { return SFLModule.Enabled; }
	}

	public bool IsZooplanktonOn
	{
		get { return WQModule.SubModules.Zoop.Enabled; }
	}

	public bool IsSedimentOn
	{
		get { return this.SedimentModule.Enabled; }
	}

	public bool IsMorphologyOn
	{
		// Always false for the air and water quality model.
		get { return IsSedimentOn && SedimentModule != null && SedimentModule.ControlData.Morphology > 0 && !isAQModel; }
	}

	public bool IsWaterQualityOn
	{
		get { return WQModule.Enabled; }
	}

	public bool IsShellfishFarmOn
	{
		// Needs water quality on and at least one shellfish.
		get { return IsWaterQualityOn && SFLModule.FarmEnabled && SFLModule.NSF > 0; }
	}

	public bool IsWaveOn
	{
		get { return this.WaveModule.Enabled; }
	}

	public bool IsLPTOn
	{
		get { return this.LPTModule.Enabled; }
	}
	public bool IsPropWashOn
	{
		get { return this.PropWash.Enabled; }
	}

	public bool IsIceOn
	{
		get { return this.IceModule != null && this.IceModule.Enabled; }
	}

	public bool IsVegetationOn
	{
		get { return this.Grid != null && HydroModule.ControlData.Vegetation.Option > 0; }
	}

	public bool IsDiagenesisOn
	{
		// IWQBEN 1 means diagenesis, while IsFluxOn takes 0 and 2, so the two never hold at once.
		get { return IsWaterQualityOn && WQModule != null && WQModule.IWQBEN == 1; }
	}

	public bool IsFluxOn
	{
		get { return IsWaterQualityOn && WQModule != null && (WQModule.IWQBEN == 0 || WQModule.IWQBEN == 2); }
	}
	public bool IsCycloneOn
	{
		get { return this.HydroModule != null && HydroModule.ControlData.WindDrag.TropicalCyclone.Option > 0; }
	}

	public bool IsDynamicTimeStep
	{
		get
		{
			if (HydroModule == null) return false;
			SolutionMethod t = HydroModule.ControlData.SolutionMethod;
			// Option above 0 is the two-time-level scheme, which is dynamic when enabled or when a
			// positive safety factor is set. Otherwise the three-time-level method decides.
			if (t.Option > 0)
			{
				var d = t.TwoTimeLevel.DynamicStepping;
				return d.Enabled || d.SafetyFactor > 0.0;
			}

			return (t.ThreeTimeLevel.DynamicStepping.Method > 0);
		}
	}

	#region WaterProperties Function ---

	public IConstituentControl GetConstituentControl(int i)
	{
		switch (i)
		{
			case (int)Constituent.Salinity:
				return SaltModule.ControlData;
			case (int)Constituent.Temperature:
				return TempModule.ControlData;
			case (int)Constituent.Tracer:
				return TracerModule.ControlData;
			case (int)Constituent.Shellfish:
				return SFLModule.ControlData;
			case (int)Constituent.ChemicalFate:
				return  ChemFate.ControlData;
			case (int)Constituent.SedimentCohesive:
				return this.SedimentModule.SedOrg.Cohesives.ControlData;
			case (int)Constituent.SedimentNonCohesive:
				return this.SedimentModule.SedOrg.NonCohesives.ControlData;
			case (int)Constituent.Eutrophication:
				return WQModule.ControlData;

			// Any other index returns null.
			default:
				return null;
		}
	}

	#endregion

	#region PRIVATE FUNCTIONS

	public int IsGeographic(CoordinateSystem coordSys)
	{
		if (coordSys is GeographicCoordinateSystem)
			return 1;
		return 0;
	}

	/// <summary>
	/// Get the model's horizontal projection system.
	/// </summary>
	public CoordinateSystem GetCoordSys()
	{
		switch (JsonInputData.CoordinateSystems.Horizontal.Option)
		{
			case CoordSysOpt.None :
				return null;
			case CoordSysOpt.Geographic:
				return GeographicCoordinateSystem.WGS84;
			case CoordSysOpt.UTM:
				{
					// The sign of UtmZone carries the hemisphere: 33 is zone 33 north and -33 is
					// zone 33 south. A zone of 0, or one beyond ±60, falls through to null.
					int zone = Math.Abs(JsonInputData.CoordinateSystems.Horizontal.UtmZone);
					if (zone > 0 && zone <= 60)
					{
						return ProjectedCoordinateSystem.WGS84_UTM(zone, JsonInputData.CoordinateSystems.Horizontal.UtmZone > 0);
					}
				}
				break;
			case CoordSysOpt.WKT:
				return Grid.CoordSys;
		}

		return null;
	}

	public void SetCoordSys(CoordinateSystem coordSys)
	{
		var gHoz = Grid.ControlData.GridHorizontal;
		CoordinateSystems cs = JsonInputData.CoordinateSystems;

		// A geographic system clears the zone. A projected system updates the zone only while the
		// option is already UTM. Any other system switches the option to WKT with zone 0, and is kept
		// as the grid's system with its WKT (what GetCoordSys and the loader read for WKT).
		if (coordSys is GeographicCoordinateSystem)
		{
			cs.Horizontal.Option = CoordSysOpt.Geographic;
			cs.Horizontal.UtmZone = 0;
		}
		else if (cs.Horizontal.Option == CoordSysOpt.UTM && coordSys is ProjectedCoordinateSystem)
		{
			cs.Horizontal.UtmZone = Cartography.GetUtmZone(cs.Horizontal.UtmZone, coordSys);
		}
		else if (coordSys == null)
		{
			// A null system sets no projection and returns, leaving UtmZone as it was.
			cs.Horizontal.Option = CoordSysOpt.None;
			return;
		}
		else
		{
			cs.Horizontal.Option = CoordSysOpt.WKT;
			cs.Horizontal.UtmZone = 0;
			cs.Horizontal.Wkt = coordSys.WKT;
			Grid.CoordSys = coordSys;
		}			
	}

	/// <summary>
	/// Gets a projection utility that is suitable for the model's position, 
	/// intended for use over moderate spatial extents.
	/// </summary>
	public Projection GetProjection()
	{
		// Could be caching this projection until the Utm zone changes,
		// now that it's a sealed class. But it's actually pretty cheap
		// to construct.
		return Projection.ForUtmZone(JsonInputData.CoordinateSystems.Horizontal.UtmZone);
	}

	public void ModelToGeo(double x, double y, out double lon, out double lat)
	{
		// Conversion always uses the UTM projection of the model's zone, whatever the horizontal
		// option.
		Projection.ToGeo(GetProjection(), x, y, out lon, out lat);
	}

	public void GeoToModel(double lon, double lat, out double x, out double y)
	{
		Projection.FromGeo(GetProjection(), lon, lat, out x, out y);
	}

	#endregion
	public string RunFolder = "";
	public List<Cell> ListSelCells = new List<Cell>();
	// The layers last chosen for the time-series, vertical-profile, longitudinal-profile and 2DV plots.
	public EFDCLayerManager TSLayers = new EFDCLayerManager(null);
	public EFDCLayerManager VPLayers = new EFDCLayerManager(null);
	public EFDCLayerManager LPLayers = new EFDCLayerManager(null);
	public EFDCLayerManager VSLayers = new EFDCLayerManager(null);
	// The UTM zone of the coordinate system (the sign carries the hemisphere), 0 when none.
	public int UTMZ
	{
		get { return JsonInputData.CoordinateSystems.Horizontal.UtmZone; }
		set { JsonInputData.CoordinateSystems.Horizontal.UtmZone = value; }
	}

	public float SecchiFactor = 1.8f; // m
	public float IrradianceDepth = 2; // m

	public List<WSELDataSeries> PSER = new List<WSELDataSeries>();

	public List<FlowDataSeries> QSER = new List<FlowDataSeries>();

	public List<WithdrawlReturnDataSeries> QWRSR = new List<WithdrawlReturnDataSeries>();

	public List<TransportDataSeries> SSER = new();

	/// <summary>
	/// Collection of Temperature Time Series. 
	/// This is a List because its count grows as the number of Temperature Data Series grow,
	/// typically this parameter is fixed as Count=1.
	/// </summary>
	public List<TransportDataSeries> TSER = new();

	public List<ConcentrationDataSeries> SFLSR = new();

	public List<ConcentrationDataSeries> TXSER = new();

	public List<ConcentrationDataSeries> TXDRY = new();

	public List<ConcentrationDataSeries> TXWET = new();

	/// <summary>Scalar Cohesive Sediment Time Series </summary>
	public List<ConcentrationDataSeries> SDSER = new();

	/// <summary>Scalar Non-cohesive Sediment Time Series </summary>
	public List<ConcentrationDataSeries> SNSER = new();

	public List<GroundwaterDataSeries> GWSER = new List<GroundwaterDataSeries>();

	public List<HarmonicDataSeries> HARSER = new List<HarmonicDataSeries>();

	public List<LookupTableDataSeries> FLOWTABLE = new List<LookupTableDataSeries>();

	public List<ControlDataSeries> QCTLSER = new List<ControlDataSeries>();

	public List<HydraulicStructure> HYDSTR = new List<HydraulicStructure>();

	public List<ControlRules> QCTRULES = new List<ControlRules>();

	public InputData JsonInputData { get; private set; } = new InputData();

	public Timing Timing;
	public Restart Restart = new Restart();
	public List<Station> CalTS = new List<Station>();
	public List<Station> CalCP = new List<Station>();
	public List<Station> CalHF = new List<Station>();
	public List<Station> CalVP = new List<Station>();
	public List<Station> CalFlux = new List<Station>();
	public List<Station> CalTrack = new List<Station>();

	public List<SavedPlot> SavedPlots_2DH = new List<SavedPlot>();
	public List<SavedPlot> SavedPlots_3D = new List<SavedPlot>();
	public List<SavedPlot> SavedPlots_3DH = new List<SavedPlot>();
	public List<SavedPlot> SavedPlots_LP = new List<SavedPlot>();
	public List<SavedPlot> SavedPlots_2DV = new List<SavedPlot>();

	public Calibration Calibration = new Calibration();

	public string originalFolder = "";

		public string DrapeFile = "";

		protected List<Object> m_objects = new List<Object>();

	public int LPOpt = 1;
	public int IJin = 1;

	public int[] ISCDCA = new int[9]; // {0} = undefined, {1 - 8} = 2D Time Vary = {Bottom Roughness, Wind, Surface Heat Exchange, Evaporation, Pressure, Rainfall, Snow, Horizontal Thermal Diffusivity}
	public List<Parameters> ActiveParameters = new List<Parameters>();

	public GridMediator Mediator = new GridMediator();
	public SettingFormInfo settingFormInfo;
	private readonly DemoModelChecks _demoModelChecks;
	private Grid _grid;
	private BoundaryConditionRepository _boundaryConditionRepository;
	private readonly ModelValidator _modelValidator;
	private readonly LegacyData _legacyData;

	private static readonly ValueTuple<string, Func<Model, int>>[] SeriesFilesNotWritten = new ValueTuple<string, Func<Model, int>>[]
	{
		("qser.inp",      m => m.QSER?.Count ?? 0),
		("qwrs.inp",      m => m.QWRSR?.Count ?? 0),
		("pser.inp",      m => m.PSER?.Count ?? 0),
		("gwser.inp",     m => m.GWSER?.Count ?? 0),
		("sser.inp",      m => m.SSER?.Count ?? 0),
		("tser.inp",      m => m.TSER?.Count ?? 0),
		("dser.inp",      m => 0),
		("sdser.inp",     m => 0),
		("snser.inp",     m => 0),
		("txser.inp",     m => m.TXSER?.Count ?? 0),
		("txdry.inp",     m => m.TXDRY?.Count ?? 0),
		("txwet.inp",     m => m.TXWET?.Count ?? 0),
		("aser.inp",      m => m.AtmModule?.ASER?.Count ?? 0),
		("atmmap.inp",    m => 0),
		("pshade.inp",    m => 0),
		("svhtfact.inp",  m => 0),
		("temb.inp",      m => 0),
		("tempb.inp",     m => 0),
		("wser.inp",      m => m.WindModule?.WSER?.Count ?? 0),
		("wndmap.inp",    m => 0),
	};

	public Model(string eeVersion, DateTime releaseDate) : this(releaseDate) => EEVersion = eeVersion;

	public Model(DateTime releaseDate)
	{
		Timing = new Timing(() => JsonInputData.RunControl.Timing);
		BoundaryConditionRepository = new BoundaryConditionRepository(this);
		// Grid is assigned while _grid is still null, so the setter does not try to re-register
		// modules that do not exist yet.
		Grid = new Grid(this, Mediator);
		GroundwaterModule = new GroundwaterModule(this);
		HydroModule = new HydrodynamicModule(this);
		AtmModule = new AtmosphericModule(this);
		WindModule = new WindModule(this);
		ModChan = new ModChan(this);
		Linkage = new EFDC_Linkage(this);
		Dummy = new Dummy();
		NetCDFBase = new NetCDF(this, null);
		ArrayOutBase = new Array_Out(this);

		Parameters = new ParameterCollection(this);

		// Setup Data modules
		SaltModule = new (this);
		TempModule = new (this);
		// The tracer starts with no control data and registers with the mediator through the
		// property setter.
		TracerModule = new (Mediator, null);
		SFLModule = new (this);
		SedimentModule = new (this);
		SedimentBed = new (this);
		ChemFate = new(this);
		IceModule = new (this);
		LPTModule = new (this);
		WQModule = new (this);
		WaveModule = new (this);
		HabitatModule = new (this);
		MHK = new (this);
		PropWash = new (this);
		Cyclone = new(this);
		Results = new (this);
		// ID is the construction time in ticks. Equals and GetHashCode use only this value.
		ID = DateTime.Now.Ticks;

		settingFormInfo = new SettingFormInfo();
		JsonInputData.VersionId.EemsVersion = EVRALIX.Data.Helpers.GetAppVersion();
		JsonInputData.VersionId.EemsDate = releaseDate;

		// Registration runs after every module is built, so all of them are connected.
		RegisterModulesWithMediator();

		// Instantiate helper classes
		_demoModelChecks = new DemoModelChecks(this);
		_modelValidator = new(this);
		_legacyData = new LegacyData();
	}

	public void ResizeModuleArrays(int nDYE, int nSED, int nSND, int nTOX, int nWQ)
	{
		// Ensure at least one dye exists so downstream boundary arrays are sized > 0.
		// (Dye series must exist regardless of whether a dye tracer is configured.)
		if (nDYE < 1) nDYE = 1;

		NSED = nSED;
		NSND = nSND;
		// With water quality off, the boundary arrays get no WQ constituents, whatever nWQ says.
		int nWQC = IsWaterQualityOn ? nWQ : 0;

		BoundaryConditionRepository.ResizeBoundaryArrays(nDYE, nSED, nSND, nTOX, nWQC);

		ResizeSediments(Grid.LC, nSED, nSND);
		if (ChemFate.Enabled)
		{
			if (ChemFate != null)
				ChemFate.ResizeArrays();
		}

		if (IsWaveOn)
		{
			if (WaveModule != null)
				WaveModule.ResizeArray(Grid.LC);
		}
	}

	public void ResizeWCLayers()
	{
		int KC = Grid.KC;

		// Resize WC Arrays
		if (SaltModule != null) SaltModule.ResizeWCLayers(KC);
		if (TempModule != null) TempModule.ResizeWCLayers(KC);
		if (SFLModule != null) SFLModule.ResizeWCLayers(KC);
		if (WQModule.SubModules.Zoop != null) WQModule.SubModules.Zoop.ResizeWCLayers(KC);

		foreach (var boundaryItem in QSER)
			boundaryItem.ResizeWCLayers(KC);
		foreach (var boundaryItem in SSER)
			boundaryItem.ResizeWCLayers(KC);
		foreach (var boundaryItem in TSER)
			boundaryItem.ResizeWCLayers(KC);
		foreach (var boundaryItem in TracerModule.DataSeries)
			boundaryItem.ResizeWCLayers(KC);
		foreach (var boundaryItem in FLOWTABLE)
			boundaryItem.ResizeWCLayers(KC);

		foreach (var boundaryItem in SDSER)
			boundaryItem.ResizeWCLayers(KC);
		foreach (var boundaryItem in SNSER)
			boundaryItem.ResizeWCLayers(KC);

		// Resize Sediment WC Variables
		if (SedimentModule != null)
			SedimentModule.ResizeWCLayers(KC, NSED, NSND);

		// Should these be resized to 1 layer above the bed and them re-interpolated to the new full vertical grid?
		if (ChemFate != null)
		{
			foreach (var boundaryItem in TXSER)
				boundaryItem.ResizeWCLayers(KC);
			// Dry and wet deposition series always keep one layer, whatever KC is.
			foreach (var boundaryItem in TXDRY)
				boundaryItem.ResizeWCLayers(1);
			foreach (var boundaryItem in TXWET)
				boundaryItem.ResizeWCLayers(1);

			ChemFate.ResizeWCLayers();
		}

		if (WQModule != null)
			WQModule.ResizeWCLayers(KC);
	}

	public void ResizeSediments(int newLC, int newNSED, int newNSND)
	{
		NSED = newNSED;
		NSND = newNSND;

		if (IsSedimentOn)
		{
			// An active sediment model always has at least one bed layer.
			SedimentModule.ControlData.SedimentLayers = SedimentModule.ControlData.SedimentLayers < 1 ? 1 : SedimentModule.ControlData.SedimentLayers;

			if (SedimentModule != null)
			{
				if (SedimentModule.IsSedZLJ)
				{
					SedimentModule.ResizeArrays(Grid.LC,
						SedimentModule.ControlData.SedimentLayers,
						NSED, NSND, SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
				}
				else
				{
					SedimentModule.ResizeArrays(newLC,
						SedimentModule.ControlData.SedimentLayers,
						NSED, NSND,
						-1
					);
				}
			}

			if (SedimentBed != null)
				SedimentBed.ResizeArrays(newLC, SedimentModule.ControlData.SedimentLayers, NSXD);

			if (SedimentModule.SedZLJ != null)
				SedimentModule.SedZLJ.ResizeArray();
		}
	}

	private void RegisterModulesWithMediator()
	{
		// Re-register grid mediator connections
		ModuleHierarchyHelper.ForEachSubModule(this, module => module.RegisterWithMediator(Mediator));
		// SedimentModule is registered here by name, in addition to the modules the walk visits.
		SedimentModule?.RegisterWithMediator(Mediator);
	}

	public void Changed(object sender, System.EventArgs e)
	{
		if (OnChanged != null)
			OnChanged(this, null);
	}

	public void ChangeUnitSystem(UnitSystem unit_system)
	{
		// Passing the current system returns early, so parameters are not converted again.
		if (m_unit == unit_system)
			return;

		m_unit = unit_system;

		if (this.Parameters != null)
			this.Parameters.ChangeUnitSystem(unit_system);
	}

	/// <summary>
	/// Remove excess memu cells from the grid then rebuild cell maps for other items in the model.
	/// </summary>
	public void RemoveGridCells()
	{
		Grid.DeleteCells();

		// Boundary cell indices are rebuilt only when the deletion changed the cell map.
		if (Grid.IsCellMapChanged)
		{
			BoundaryConditionRepository.UpdateCellIndices();
		}
	}

	public Parameter.Parameter GetParameter(Parameters key)
	{
		return Parameters.GetParameter(key);
	}

	public void UpdateModelLatLon()
	{
		double lon, lat;
		var coordSys = JsonInputData.CoordinateSystems.Horizontal;
		int utmzone = coordSys.UtmZone;
		// The reference point is the centre of the grid extents; for example, X from 400000 to
		// 410000 gives 405000.
		double x = 0.5 * (Grid.Xmin + Grid.Xmax), y = 0.5 * (Grid.Ymin + Grid.Ymax);
		var at = JsonInputData.boundary_conditions.TwoDBoundaries.Atmospheric;

		// A geographic grid already holds longitude and latitude, so the centre is stored directly
		// and only the zone is derived.
		if (coordSys.Option == CoordSysOpt.Geographic)
		{
			at.Longitude = x;
			at.Latitude = y;
			utmzone = Projection.UtmZone(x, y);
		}
		else if (coordSys.Option == CoordSysOpt.UTM)
		{
			// The model's coordinates must be real UTM eastings/northings of its chosen zone.
			// Lab-scale models are often centered on a zone, which put UTM in the 100,000-500,000 m easting range.
			// In that cause the model grid coordinates must be shifted to true UTM coordinates.
			// Latitude/longitude cannot be derived reliably in that case. It can only be used for locating only.
			if (!Cartography.IsUtmRange(Grid.Xmin, Grid.Ymin, Grid.Xmax, Grid.Ymax))
			{
				string msg = string.Format(
					"The grid is set to UTM Zone {0}, but its coordinates are not UTM eastings/northings:\n" +
					"  X: {1:F1} to {2:F1} m,  Y: {3:F1} to {4:F1} m\n\n" +
					"A local (laboratory) grid like this should use No Projection, or be shifted to true UTM coordinates. " +
					"Latitude/longitude derived from these values would be wrong, so the model latitude/longitude was left unchanged.",
					coordSys.UtmZone, Grid.Xmin, Grid.Xmax, Grid.Ymin, Grid.Ymax);
				DialogService.Show(msg, "Projection Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				CompleteStationCoordinates(); // Still complete known model station readings
				return;
			}

			Projection p = new Projection();
			p.Zone = coordSys.UtmZone;
			p.UTM_2_Geo(x, y, out lon, out lat);
			at.Longitude = lon;
			at.Latitude = lat;

			// The zone is recomputed from the derived position. Under the None or WKT options
			// utmzone stays the model's zone, so no prompt follows.
			utmzone = Projection.UtmZone(lon, lat);
		}

		int absZone = Math.Abs(utmzone);
		// The prompt appears only for a different zone within 1..60, and the zone changes only on
		// Yes.
		if (utmzone != coordSys.UtmZone && absZone >= 1 && absZone <= 60)
		{
			string message = string.Format("The grid coordinates fall in UTM Zone {0}, but this model is set to UTM Zone {1}.\n" +
				"Would you like to reset the model to Zone {0}?", utmzone, coordSys.UtmZone);
			if (DialogService.Show(message, "Projection Information", MessageBoxButtons.YesNo) == DialogResult.Yes)
				coordSys.UtmZone = utmzone;
		}

		CompleteStationCoordinates();
	}

	/// <summary>
	/// Complete the lat, lon, x, and y properties any stations in calibration data series.
	/// </summary>
	internal void CompleteStationCoordinates()
	{
		try
		{
			var atm = AtmModule?.ControlData;
			if (atm == null) return;  // AtmosphericBoundaries not set so exit			

			int zone = Grid.UtmZone;
			// One failing station ends the loop. The error goes only to the console, and the
			// stations after it stay as they were.
			foreach (var series in StationBearingSeries())
				series.Station = series.Station.CompleteOrFallback(zone, atm.Longitude, atm.Latitude);
		}
		catch (Exception ex)
		{
			Console.Write("Error: " + ex.Message);
		}
	}

	/// <summary>
	/// Prefer supplied lat/lon, else re-derive coordinates from the Easting/Northings if the model's UTM zone was changed.
	/// </summary>
	/// <param name="zoneBefore"></param>
	public void ReprojectStationsToZone(int zoneBefore)
	{
		int zone = Grid.UtmZone;

		try
		{
			foreach (var series in StationBearingSeries())
			{
				// zoneBefore must be the zone in force when the stored coordinates were produced.
				series.Station = series.Station.ReprojectToZone(zoneBefore, zone);
			}
		}
		catch (Exception ex)
		{
			Console.Write("Error: " + ex.Message);
		}
	}

	/// <summary>
	/// Series that can carry a <see cref="Station"/> for calibration plots/timing.
	/// Only time-aware series can reconcile their station against the running model's timing,
	/// so constant series (ConstantTSED / MatrixInput) are intentionally excluded.
	/// </summary>
	private IEnumerable<DataSeries> StationBearingSeries()
	{		
		// Wind/atmospheric
		foreach (var s in WindModule.WSER)
			yield return s;
		// Wind, atmospheric, ice, open-boundary and flow series are always yielded. Salinity,
		// temperature, tracer and toxic series are yielded only while their module is on. The
		// sequence is lazy, so it reflects the lists at enumeration time.
		foreach (var s in AtmModule.ASER)
			yield return s;
		foreach (var s in IceModule.ISER)
			yield return s;

		// Pressure (wsel)
		foreach (var s in PSER)
			yield return s;

		// Flow
		foreach (var s in FLOWTABLE)
			yield return s;
		foreach (var s in QSER)
			yield return s;
		foreach (var s in QWRSR)
			yield return s;

		if (IsSalinityOn && SaltModule != null)
			foreach (var s in SSER) yield return s;

		if (IsTemperatureOn && TempModule != null)
			foreach (var s in TSER) yield return s;

		if (TracerModule.Enabled)
			foreach (var s in TracerModule.DataSeries) yield return s;

		if (ChemFate.Enabled)
			foreach (var s in TXSER) yield return s;
	}


	public void GetTotalFileSize(bool shouldReadJnp = false)
	{
		// The inventory lists the files expected for the current options; its byte total drives
		// the load progress.
		fileList = new FileInventory(WorkPath);

		fileList.Add("efdc.inp");
		fileList.Add("cell.inp");
		fileList.Add("dxdy.inp");
		fileList.Add("lxly.inp");
		fileList.Add("corners.inp");

		var boundary_conditions = JsonInputData.boundary_conditions;

		var bg = boundary_conditions.TwoDBoundaries.Groundwater.Option;
		// Groundwater option 1 uses gwater.inp and 2 uses gwser.inp. Option 3 uses gwseep.inp only
		// when classes are defined. Any option above 0 adds gwmap.inp.
		if (bg == 1)
			fileList.Add("gwater.inp");
		if (bg == 2)
			fileList.Add("gwser.inp");
		if ((bg == 3) && GroundwaterModule.Classes.Count > 0)
			fileList.Add("gwseep.inp");
		if (bg > 0)
			fileList.Add("gwmap.inp");

		if (Grid.ControlData.UseChannels > 0)
			fileList.Add("modchan.inp");

		if (HydroModule.ControlData.Turbulence.Horizontal.Subset > 0)
		{
			fileList.Add("maphmd.inp");
		}

		fileList.Add("pshade.inp");

		if (Grid.ControlData.ThinMasksEnabled)
			fileList.Add("mask.inp");

		if (Grid.ControlData.PartialMasksEnabled == true)
			fileList.Add("layermask.inp");

		if (Grid.ControlData.CellConnections > 0)
		{
			fileList.Add("mappgns.inp");
			fileList.Add("mappgew.inp");
		}

		if (WindModule.ReadsSeries(WorkPath ?? string.Empty))
		{
			fileList.Add("wser.inp");
			fileList.Add("wndmap.inp");
		}

		if (AtmModule.ReadsSeries(WorkPath ?? string.Empty))
		{
			fileList.Add("aser.inp");
			fileList.Add("atmmap.inp");
		}
		if (TempModule.ControlData.BedHeat.InitialConditions.Icflag > 0)
		{
			fileList.Add("temb.inp");
		}
		if (boundary_conditions.openbc.NumberOfTimeSeries > 0)
		{
			fileList.Add("pser.inp");
			fileList.Add("harconst.inp");
		}

		if (boundary_conditions.structurebc.RatingTables.NumberOfTables > 0)
		{
			fileList.Add("qctl.inp");
		}

		if (boundary_conditions.psbc.NumberOfTimeSeries > 0)
			fileList.Add("qser.inp");

		if (boundary_conditions.wrbc.NumberOfTimeSeries > 0)
			fileList.Add("qwrs.inp");

		if (IsSalinityOn)
		{
			fileList.Add("salt.inp");
			fileList.Add("sser.inp");
		}

		if (IsTemperatureOn)
		{
			fileList.Add("temp.inp");
			fileList.Add("tser.inp");
		}

		if (TracerModule.Enabled)
		{
			fileList.Add("dye.inp");
			fileList.Add("dser.inp");
		}

		if (IsSedimentOn)
		{
			fileList.Add("sdser.inp");
			fileList.Add("snser.inp");

			if (NSED > 0)
			{
				fileList.Add("sedw.inp");
				fileList.Add("sedb.inp");
			}

			if (NSND > 0)
			{
				fileList.Add("sndw.inp");
				fileList.Add("sndb.inp");

				if (SedimentModule.ControlData.BedInputUnits > 1)
				{
					fileList.Add("bedlay.inp");
					fileList.Add("bedbdn.inp");
					fileList.Add("bedddn.inp");
				}
			}
		}

		if (ChemFate.Enabled)
		{
			fileList.Add("txser.inp");

			if (IsSedimentOn && SedimentModule.ControlData.SedimentLayers > 0)
			{
				fileList.Add("toxb.inp");
			}

			fileList.Add("docw.inp");
			fileList.Add("pocw.inp");
			fileList.Add("fpocw.inp");
			fileList.Add("fpocb.inp");
			if (ChemFate.ControlData.OrganicCarbonOptions.PocBed.ValueSource == EVRALIX.Data.InputDataModels.ChemFate.PocValueSource.Map)
			{
				fileList.Add("focb.inp");
				fileList.Add("pseudo_focb.inp");
			}

			int nDryDepCall = 0;
			for (int n = 0; n < ChemFate.Classes.Count; n++)
			{
				if (ChemFate.Classes[n].AtmosphericDeposition.DryDepositionOption > 0)
					nDryDepCall++;
			}

			if (nDryDepCall > 0)
				fileList.Add("txdry.inp");

			int nWetDepCall = 0;
			for (int n = 0; n < ChemFate.Classes.Count; n++)
			{
				if (ChemFate.Classes[n].AtmosphericDeposition.WetDepositionOption > 0)
					nWetDepCall++;
			}

			if (nWetDepCall > 0)
				fileList.Add("txwet.inp");
		}

		if (IsWaterQualityOn)
		{
			fileList.Add("wq3dsd.inp");
			fileList.Add("wq3dwc.inp");
			fileList.Add("wqrpem.inp");
		}

		if (IsIceOn)
		{
			fileList.Add("iser.inp");
			fileList.Add("icecover.inp");
			fileList.Add("icemap.inp");
			fileList.Add("istat.inp");

			fileList.Add("ice.inp");
		}

		// show.inp is read only for legacy loads, so it is counted only then.
		if (!shouldReadJnp)
		{
			fileList.Add("show.inp");
		}

		if (HydroModule.ControlData.Vegetation.Option > 0)
		{
			fileList.Add("vege.inp");
		}

		var hydro = HydroModule.ControlData;

		var waves = hydro.Waves;
		if (waves.Option > 0)
		{
			if (waves.Option == 1 && waves.Parameters.WaveInputs != 1)
			{
				if (!WaveModule.bWaveNewF)
				{
					fileList.Add("wavebl.inp");
					if (waves.Parameters.WaveInputs == 0)
					{
						// The loop body is empty. The condition adds WV001.INP, WV002.INP and so
						// on, numbering from 1 through ++i, and stops at the first name for which
						// Add returns false.
						for (int i = 0; fileList.Add("WV" + string.Format("{0:000}", ++i) + ".INP"); );
					}
				}
				else
				{
					fileList.Add("wave.inp");
				}
			}
			// New Wave should have two output options
			else if (waves.Option == 2 && waves.Parameters.WaveInputs != 1)
			{
				fileList.Add("wave.inp");
				if (WaveModule.bWaveNewF) fileList.Add("wavetime.inp");
			}
			else if ((waves.Option == 1 || waves.Option == 2) && waves.Parameters.WaveInputs == 1)
			{
				if (waves.Parameters.SteadyWave == 0)
					fileList.Add("wavetime.inp");

				if (waves.Parameters.SwanOutput == 1)
					fileList.Add("swan_grp.inp");
				else if (waves.Parameters.SwanOutput == 2)
				{
					fileList.Add("swan_loc.inp");
					fileList.Add("swan_tbl.inp");
				}
			}
			else if (waves.Option > 0 && waves.Parameters.WaveCells == 1)
			{
				fileList.Add("wavecells.inp");
			}
		}
		if (JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Enable)
			fileList.Add("restart.inp");
	}

	public void MoveForward(params string[] fileNames)
	{
		// Does nothing until GetTotalFileSize has built the inventory. Each name advances progress
		// by that file's size.
		if (fileList == null)
			return;

		foreach (string fileName in fileNames)
		{
			long size = fileList.GetSize(fileName);
			IODiagnostic.Instance.MoveForward(size);
		}
	}

	// Options to write files: EFDC-GVC and EFDC-Explorer

	public void SetEFDC_Type()
	{
		var temp = TempModule.ControlData;
		var hydro = HydroModule.ControlData;
		var wq = WQModule;

		if (IsEFDC_GVC)
		{
			IsEFDC_TT = true;
			IsEFDC_EVRALIX = false;

			// Legacy Rules for GVC format 
			if (temp.TransportOption < 0 || temp.TransportOption > 3)
				temp.TransportOption = 0;

			if (IsWaterQualityOn)
			{
				if (wq.IWQSUN < 0 || wq.IWQSUN > 2)
					wq.IWQSUN = 0;
				if (wq.IWQPSL < 0 || wq.IWQPSL > 1)
					wq.IWQPSL = 1;
				wq.kWQBC = 1; // Not used by EFDC-T&T
				Dummy.ISDMPQ = 0; // Not used by EFDC-T&T
				KBH = (KBH < 2) ? 10 : KBH; // Not used by EFDC-T&T

				// Extended features for WC waves are removed from the .legacy IO files and are not to be used in GVC
				HydroModule.ControlData.Waves.Option = 0;
			}

			HydroModule.ControlData.WettingDrying.NormalizeOption();

			// Legacy Rules for hydrodynamic explicit/midpoint step in the input file.
			HydroModule.ControlData.SolutionMethod.Option = 0;
			HydroModule.ISETGVC = 1;
		}
		else
		{
			IsEFDC_TT = true;
			IsEFDC_EVRALIX = true;
			// Legacy Rules but using Cartographic projections for Legacy files:
			if (temp.TransportOption < 0 || temp.TransportOption > 5)
				temp.TransportOption = 0;

			if (AtmModule != null)
			{
				if ((temp.EvaporativeLosses.Option < 0) || (temp.EvaporativeLosses.Option > 12))
					temp.EvaporativeLosses.Option = 2;
			}

			if (IsWaterQualityOn)
			{
				if (wq.IWQSUN < 0 || wq.IWQSUN > 3)
					wq.IWQSUN = 0;
				if ((wq.IWQPSL) < 0 || (wq.IWQPSL > 1))
					wq.IWQPSL = 1;
				wq.kWQBC = (wq.IWQPSL == 2) ? (Grid.KC) : 1;
				Dummy.ISDMPQ = 0;
				KBH = (KBH < 2) ? 10 : KBH;
			}

			HydroModule.ControlData.WettingDrying.NormalizeOption();
		}

		// These are forced by the model
		JsonInputData.RunControl.RuntimeStatus.Enabled = true;
		HydroModule.ControlData.SolutionMethod.ExternalMode.Solver = 9;
		HydroModule.KSIG = Grid.KC;
	}

	#region CLOSE FUNCTIONS
	public void Close()
	{
		// Closes the forms registered through AddObject; other objects are left alone.
		foreach (Object obj in m_objects)
		{
			if (obj is Form)
				((Form)obj).Close();
		}

		if (this.ModelThread != null)
		{
			this.ModelThread.Abort();
		}
	}

	public void Cancel()
	{
		this.ThreadCancelled = true;
	}

	#endregion

	#region OPEN/SAVE FUNCTIONS

	public void LoadASCII(string folder, BackgroundWorker worker, DoWorkEventArgs e, bool QACheck)
	{
		IODiagnostic.Instance.WorkPath = folder;
		watch.Start();

		LoadFromFiles(QACheck);

		watch.Stop();
		LimitedLogger.Log($"Execution Time: {watch.ElapsedMilliseconds} ms");	

		// Update Lat/Lon Values
		if ((AtmModule.ControlData.Latitude == 0) && (JsonInputData.CoordinateSystems.Horizontal.UtmZone != 0))
			UpdateModelLatLon();

		if (IODiagnostic.Instance.ErrorCount > 0)
		{
			DialogService.Show("There are errors when loading model input.\nThese should be resolved before runing the model:\n\n" + IODiagnostic.Instance.Errors, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	public void SaveASCII(string folder, BackgroundWorker worker, DoWorkEventArgs e, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
	{
		IODiagnostic.Instance.WorkPath = folder;
		SaveToFiles(fileFormat);
	}

	/// <summary>
	/// This function updates the Number of Time Series in the control file that will be saved to disk.
	/// </summary>
	/// <remarks>
	/// Note that this sets Nser=0 even if the boundary condition is set to active .
	/// </remarks>
	public void UpdateNCSER()
	{
		JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = PSER?.Count ?? 0;

		// A module's count is written only when the module is on or has series; otherwise the
		// stored count stays. The open-boundary count is always written.
		if (IsSalinityOn || SSER?.Count > 0)
			SaltModule.ControlData.NumberOfTimeSeries = SSER?.Count ?? 0;

		if (IsTemperatureOn || ChemFate.ControlData.IsActive || TSER?.Count > 0)
			TempModule.ControlData.NumberOfTimeSeries = TSER?.Count ?? 0;

		if (TracerModule.Enabled || TracerModule.DataSeries?.Count > 0)
			TracerModule.ControlData.NumberOfTimeSeries = TracerModule.DataSeries?.Count ?? 0;

		if (ChemFate.Enabled || TXSER?.Count > 0)
			ChemFate.ControlData.NumberOfTimeSeries = TXSER?.Count ?? 0;

		// SDSER[m,k+1,mw] Cohesive Sediment Boundary	SDSER.m  = 	DSER_Cohesive.ControlData.Active > 0
		if (SedimentModule.SedZLJ.Enabled || SedimentModule.SedOrg.Cohesives.Enabled || SDSER?.Count > 0)
			SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries = SDSER?.Count ?? 0;

		if (SedimentModule.SedOrg.NonCohesives.Enabled || SNSER?.Count > 0)
			SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries = SNSER?.Count ?? 0;

		if (IsWaterQualityOn)
		{
			var wq = WQModule;
			WQModule.ControlData.NumberOfTimeSeries = wq.CWQSR?.Count ?? 0;

			// Every WQ variable gets the same series count.
			for (int NW = 0; NW < WQModule.NWQV; NW++)
				WQModule.NWQCSR[NW] = wq.CWQSR?.Count ?? 0;

			WQModule.NPSTMSR = wq.PSLSR?.Count ?? 0;
		}
	}

	/// <summary>
	/// Reads the project version from the euh.inp file.
	/// </summary>
	/// <remarks>
	/// This is obsolete, we have a file stamp on all jnp files. Should only use on project organizer.
	/// The file must be readable (not locked by another process); a locked file is reported
	/// instead of reading back an empty version.
	/// </remarks>
	public static float ReadProjectVersion(string filePath)
	{
		try
		{
			foreach (var line in File.ReadLines(filePath))
			{
				string upper = line.ToUpper();
				// Either banner spelling is accepted, case-insensitively through ToUpper. A match
				// counts only when it is not at the first character, since first must be above 0.
				int first = upper.IndexOf("EFDC+ EXPLORER");
				if (first == -1)
					first = upper.IndexOf("EFDC_EXPLORER");
				if (first > 0)
				{
					// The version is the first number anywhere on the line; for example "... 12.3"
					// gives 12.3.
					Match m = Regex.Match(upper, @"(\d+\.?\d*)");
					if (m.Success && float.TryParse(m.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var version))
						return version;
				}

				// The banner sits in the header, so the scan stops at the first line starting with
				// "C1 ".
				if (upper.TrimStart().StartsWith("C1 "))
					break;
			}
		}
		catch (Exception ex)
		{
			// Errors, such as a locked file, go to Sentry and 0 is returned. LoadFromFiles treats
			// 0 like a current version and reads the .jnp.
			SentrySdk.CaptureException(ex);
		}

		return 0;
	}

	/// <summary>
	/// The legacy IO no-slip wall is derived from the solution method rather than acting as an independent wall-model toggle.
	/// </summary>
	private void ApplyLegacyNoSlipWall()
	{
		var h = HydroModule.ControlData;
		// Solution option 0 gives NoSlip 1; any other option gives 0.
		h.Turbulence.Horizontal.NoSlip = h.SolutionMethod.Option == 0 ? 1 : 0;
	}

	/// <summary>
	/// The .jnp is the only source of the tracer classes, which the legacy files cannot represent,
	/// so the tracer read back from it replaces the one from efdc.inp while keeping the control settings read there.
	/// </summary>
	private void ApplyLegacyTracerClasses(string jnpPath)
	{
		var jnpTracer = EVRALIX.Data.InputDataModels.Tracers.LegacyGenericJnp.ReadTracer(jnpPath);
		if (jnpTracer == null)
			return;

		var tracer = TracerModule.ControlData;

		if (jnpTracer.Classes.Count != tracer.Classes.Count)
			LimitedLogger.Log("QA: efdcplus.jnp holds {0} tracer classes but efdc.inp declares {1}; the jnp classes are used.", jnpTracer.Classes.Count, tracer.Classes.Count);

		// The control settings read from efdc.inp are carried onto the sidecar tracer, so only its
		// classes come from the sidecar.
		jnpTracer.IsActive = tracer.IsActive;
		jnpTracer.NumberOfTimeSeries = tracer.NumberOfTimeSeries;
		jnpTracer.Restart = tracer.Restart;
		jnpTracer.AntiDiffusion = tracer.AntiDiffusion;
		jnpTracer.FluxCorrector = tracer.FluxCorrector;
		jnpTracer.TransportOption = tracer.TransportOption;

		// Assigning through the property releases the old module from the mediator.
		TracerModule = new EVRALIX.EFDC.Modules.TracerModule(Mediator, jnpTracer);
	}

	/// <summary>
	/// The point source boundary cards are structurally identical for every class and the legacy POINT.INP
	/// carried no class count, so each boundary is matched with its QSER entry by name.
	/// </summary>
	private void ApplyLegacyWqPointSources(string jnpPath)
	{
		var parsed = EVRALIX.Data.InputDataModels.Tracers.LegacyGenericJnp.ReadPointSourceWq(jnpPath);
		if (parsed.Count == 0)
			return;

		// Legacy point-source constant order.
		int nClasses = 3 + (TracerModule.Enabled ? TracerModule.ClassCount : 0) + ChemFate.ClassCount + NSED + NSND;

		foreach (var pointSource in BoundaryConditionRepository.BcGroupPointSource)
		{
			// A boundary without a name match in the sidecar keeps its efdc.inp values.
			if (pointSource?.Options == null || !parsed.TryGetValue(pointSource.Options.Name, out var wq))
				continue;

			pointSource.Options.SeriesIndices[SeriesKey.Eutrophication] = wq.SeriesId;

			var euConstants = pointSource.Options.ConstantConcentration.Eutrophication;
			// The sidecar constants are used only when the count matches exactly. Any other length
			// keeps the values read from efdc.inp and logs a QA message.
			if (wq.Constants.Length == nClasses + euConstants.Count)
			{
				for (int i = 0; i < euConstants.Count; i++)
					euConstants[i] = wq.Constants[nClasses + i];
			}
			else
			{
				LimitedLogger.Log($"QA: point source {pointSource.Options.Name} in efdcplus.jnp holds {wq.Constants.Length} time-constant concentrations, " +
					$"expected {nClasses + euConstants.Count}; its eutrophication constants are left as read from efdc.inp.");
			}
		}
	}

	/// <summary>
	/// Loads the ASCII model from disk
	/// </summary>
	/// <param name="QACheck"></param>
	public void LoadFromFiles(bool QACheck)
	{
		string folder = IODiagnostic.Instance.WorkPath;
		IODiagnostic.Instance.SetText("Loading EFDC+ model in " + folder, true);
		originalFolder = folder;

		// Strips a trailing backslash, so originalFolder compares equal to paths without one.
		if (originalFolder.EndsWith(@"\"))
			originalFolder = Path.GetDirectoryName(originalFolder);

		string fileName = string.Empty;

		// Set the working path in the model, AnalysisPath is used in some output functions
		WorkPath = folder;
		// AnalysisPath keeps its trailing backslash.
		AnalysisPath = Path.Combine(folder, "#analysis\\");

		// Make sure analysis path exists
		FolderEE.CheckFolder(AnalysisPath, "", true);

		var legacyControlFile = Path.Combine(WorkPath, "efdc.inp");
		jsonFileHandler = new InputFileHandler(folder, true);
		string message = "Reading ";

		// Legacy-authored tracker: efdc.inp plus the omit-marked efdcplus.jnp sidecar.
		// Columns a writer no longer reproduces are absent regardless of the version the file is stamped with.
		bool sidecarTracer = File.Exists(legacyControlFile)
			&& jsonFileHandler.IsValid
			&& (EVRALIX.Data.InputDataModels.Tracers.LegacyGenericJnp.IsSidecar(jsonFileHandler.InputFilePath));

		// The read source is chosen here. A sidecar .jnp always means efdc.inp is read. If
		// efdc.inp and a valid .jnp both exist, the version stamp in efdc.inp decides. A stamp of
		// 13.0 or later reads the .jnp, and so does no stamp found, where ReadProjectVersion
		// returns 0. A stamp of 12.5 reads efdc.inp. Without efdc.inp, the .jnp is read whenever
		// it is valid. ProjEEVer is assigned inside the condition, so it holds the stamp after
		// this line.
		bool shouldReadJnp = sidecarTracer ? false : (File.Exists(legacyControlFile) && jsonFileHandler.IsValid) ? 
			(ProjEEVer = ReadProjectVersion(legacyControlFile)) >= 13.0 || ProjEEVer == 0
			: jsonFileHandler.IsValid;

		// A .jnp read counts as the current version and replaces whatever stamp was read from
		// efdc.inp.
		if (shouldReadJnp)
			ProjEEVer = EFDC_Data.Version;

		string deferredError = null;
		if (!shouldReadJnp && File.Exists(legacyControlFile))
		{
			// The read can stop part way through (a card this build cannot re-balance) and still
			// hand back the model partially populated; whatever the log says must not read as ready.
			if (!InputMaster.ReadFromFile(this))
				deferredError = "efdc.inp could not be read completely, so the model as opened is not the one on disk. The log names the card that stopped the read.";

			// This matches the default the .jnp path applies when the turbulence transport value
			// is absent.
			HydroModule.ControlData.SolutionMethod.TurbTransport = 0;

			// The legacy IO no-slip wall governs the wall shear:
			// 'WSCB on CB off' is 0 (no-slip), 'WSCB off CB on' is 1 (movable). The legacy input files have
			// no independent wall-model toggle (Explorer/cr.dat adds it), and Vertical.Closure.Wall replaced
			// ITURBWM, so the no-slip flag is derived from the already-read solution method.
			ApplyLegacyNoSlipWall();

			// The legacy IO reader cannot store a per-cell surface-heating fraction; the richer surface-heat
			// path is governed by the option-0 'process cell data' inputs, which defaults POLTBI to no
			// solar-to-water and re-enables the bed solar terms.
			TempModule.ControlData.BedHeat.SolarToWater = false;

			// The sidecar is the only record of the tracer classes
			if (sidecarTracer)
				ApplyLegacyTracerClasses(jsonFileHandler.InputFilePath);
		}

		CoordSysOpt legacyCoordOption = CoordSysOpt.None;
		int legacyCoordZone = 0;
		string legacyCoordWkt = "";

		// data is null when efdc.inp is the source, or when the .jnp read fails. A failed read
		// leaves default settings and queues a message.
		InputData data = shouldReadJnp ? jsonFileHandler.Read() : null;
		string deferredJsonError = shouldReadJnp && data == null
			? $"{Path.GetFileName(jsonFileHandler.InputFilePath)} could not be read and the model was opened with default settings: {jsonFileHandler.ReadError?.Message ?? "unknown error"}"
			: null;

		if (deferredJsonError != null)
		{
			LimitedLogger.Log($"Error: {deferredJsonError}");
		}

		// JSON data is the primary format for control data
		// Skip Legacy control data if JSON control data could be loaded
		if (data != null)
		{
			JsonInputData = data;
			ProjVersion = data.VersionId.EemsDate;

			// Titles.RunID is not saved in the JSON file, so set it to the folder name
			RunID = Path.GetFileName(WorkPath);

			HydroModule.ControlData = data.Hydrodynamics;
			if (!HydroModule.ControlData.SolutionMethod.HasTurbTransport)
				HydroModule.ControlData.SolutionMethod.TurbTransport = 0;
			if (!HydroModule.ControlData.Turbulence.Horizontal.HasNoSlip)
				ApplyLegacyNoSlipWall();

			HydroModule.ControlData.Turbulence.Horizontal.NormalizeOption();
			HydroModule.ControlData.WettingDrying.NormalizeOption();

			// The input files carry the time step, not the output interval
			UpdateNTSPTC();

			Grid.ControlData = data.GridSettings;
			data.Linkages.NetcdfOut.Params.ApplyToFlags(NetCDFBase.Flags);
			MHK.ControlData = data.MarineHydrokinetic;
			PropWash.ControlData = data.Propwash;
			PropWash.EnsureConfig();

			if (data?.Constituents?.Salinity != null)
				SaltModule.ControlData = data.Constituents.Salinity;
			if (data?.Constituents?.Temperature != null)
			{
				TempModule.ControlData = data.Constituents.Temperature;

				// The atmospheric conduction heat edits' module gate is seeded here rather than at reset, so a model
				// whose temperature control block was absent from the file keeps the all-cells spanning gates they carry.
				AtmModule.HeatFactors = data.Constituents.Temperature.SurfaceHeat.SpatiallyVary > 0;

				// An older file without the solar-to-water flag reads as false, the same as the
				// legacy path.
				if (!TempModule.ControlData.BedHeat.HasSolarToWater)
					TempModule.ControlData.BedHeat.SolarToWater = false;

			}

			if (data?.Constituents?.Shellfish != null)
				SFLModule.ControlData = data.Constituents.Shellfish;
			if (data?.Constituents?.ChemicalFate != null)
			{
				ChemFate.ControlData = data.Constituents.ChemicalFate;
				// Toxic classes are numbered from 1 in list order.
				for (int n = 0; n < ChemFate.Classes.Count; n++)
					ChemFate.Classes[n].NTOXN = n + 1;
			}

			if (data?.Constituents?.Sediments != null)
				this.SedimentModule.ControlData = data.Constituents.Sediments;
			if (data?.Constituents?.ParticleTracking != null)
				this.LPTModule.ControlData = data.Constituents.ParticleTracking;
			if (data?.Constituents?.Eutrophication != null)
				WQModule.ControlData = data.Constituents.Eutrophication;

			// The tracer module is always rebuilt from the file's tracer data, which releases the
			// previous one.
			TracerModule = new EVRALIX.EFDC.Modules.TracerModule(Mediator, data.Constituents.Tracer);

			// Wind and atmospheric optional JSON objects in old models
			if (data?.boundary_conditions?.TwoDBoundaries?.Wind != null)
				WindModule.ControlData = data.boundary_conditions.TwoDBoundaries.Wind;
			if (data?.boundary_conditions?.TwoDBoundaries?.Atmospheric != null)
				AtmModule.ControlData = data.boundary_conditions.TwoDBoundaries.Atmospheric;

			BoundaryConditionRepository.LoadBoundaryConditions(data.boundary_conditions);

			// The coordinate settings are saved now because Grid.ReadFromFiles below may overwrite
			// them from cell.inp. They are put back after that read.
			var coordSys = data.CoordinateSystems?.Horizontal;
			legacyCoordOption = coordSys?.Option ?? CoordSysOpt.None;
			legacyCoordZone = coordSys?.UtmZone ?? 0;
			legacyCoordWkt = coordSys?.Wkt ?? "";
		}

		// Capture Declared Values before loading files to file, so we can see what is actually being loaded.
		var seriesCountsBefore = SeriesFileConsistency.Capture(this);

		// Get total of all file sizes to estimate read time
		GetTotalFileSize(shouldReadJnp);

		// Update time to read files.
		IODiagnostic.Instance.Reset(fileList.TotalFileSize);

		if (deferredJsonError != null)
			IODiagnostic.Instance.AddError(deferredJsonError);
		if (deferredError != null)
			IODiagnostic.Instance.AddError(deferredError);

		// efdc.inp counts as read whether the control data came from it or from the .jnp.
		MoveForward("efdc.inp");

		// IsEFDC_TT set with IsEFDC_EVRALIX cleared and GVC not yet set marks a legacy model,
		// which is then read as GVC.
		if (!IsEFDC_EVRALIX && IsEFDC_TT && !IsEFDC_GVC)
		{
			// Legacy model --> Set using efdc.inp
			IsEFDC_GVC = true;
		}

		// HOFF is the application-owned mirror of the wetting-drying dry depth: it is only kept when
		// wetting and drying is enabled, otherwise it is zeroed.
		HOFF = HydroModule.ControlData.WettingDrying.Option != 0 ? HydroModule.ControlData.WettingDrying.DryDepth : 0;

		// Set Bathymetric Grid -------------------------------
		Grid.ReadFromFiles(folder);

		// For legacy models, we must re-apply all file coordinate settings because a cell.inp file could
		// contain different values than the .jnp. e.g. (UTMZ=0).
		if (shouldReadJnp)
		{
			// The zone and option saved from the .jnp are restored over whatever cell.inp set.
			var c = JsonInputData?.CoordinateSystems?.Horizontal;
			if (c != null)
			{
				c.Option = legacyCoordOption;
				c.UtmZone = legacyCoordZone;

				// This must override the default behavior, which tries to keep the model coordinates in tact.
				// This would force denser zones in the distal zones when they contain projections from a prior zone.
				if (legacyCoordOption == CoordSysOpt.WKT && !string.IsNullOrEmpty(legacyCoordWkt))
				{
					c.Wkt = legacyCoordWkt;
					Grid.CoordSys = Cartography.GetCoordSys(legacyCoordWkt);
				}
			}
		}

		Grid.ReadGridComponents(folder);

		// Boundary cell lookup needs the grid components read just above.
		BoundaryConditionRepository.GetCellIndices();
		MoveForward("cell.inp", "dxdy.inp", "lxly.inp", "corners.inp");

		int numCells = Grid.Cells.Count;
		// These maps are indexed like Grid.Cells, so they are sized only after the grid is read.
		HydroModule.AHOMF = new float[numCells];
		HydroModule.MapAHO = new float[numCells];
		HydroModule.MapAHD = new float[numCells];

		// Attach to aeh.inp - AHMAP, AHOMF
		var bg = HydroModule.ControlData.Turbulence.Horizontal.Background;
		var sm = HydroModule.ControlData.Turbulence.Horizontal.Smagorinsky;
		if (sm.SpatiallyVary == 1)
		{
			// Value overwitten by MAPHMD file
			var file = HydroModule.Files.FirstOrDefault(f => f.FileName == "ahmap.inp");
			file?.Read(folder);
		}
		else if (bg.Multiplier > 0)
		{
			// In the multiplier case, AHOMF holds the multiplier and MapAHO the multiplier times
			// the cell area. Example: DX 100 and DY 50 give an area of 5000, so a multiplier of
			// 0.2 gives MapAHO 1000.
			for (int i = 0; i < numCells; i++)
			{
				float area = Grid.Cells[i].DX * Grid.Cells[i].DY;
				HydroModule.AHOMF[i] = bg.Multiplier;
				HydroModule.MapAHO[i] = bg.Multiplier * area;
				HydroModule.MapAHD[i] = sm.Constant;
			}
		}
		else
		{
			// In the constant case, MapAHO holds the constant and AHOMF the constant per unit
			// area: 10 over an area of 5000 gives 0.002. A cell with zero DX or DY gives an
			// infinite or NaN factor, since float division does not throw.
			for (int i = 0; i < numCells; i++)
			{
				float area = Grid.Cells[i].DX * Grid.Cells[i].DY;
				HydroModule.MapAHO[i] = bg.Constant;
				HydroModule.MapAHD[i] = sm.Constant;
				HydroModule.AHOMF[i] = bg.Constant / area;
			}
		}

		// Attach to aev.inp - AVMAP, AVBO
		HydroModule.MapAVO = new float[numCells];
		HydroModule.MapABO = new float[numCells];
		if (HydroModule.ControlData.Turbulence.Vertical.Background.SpatiallyVary == 0)
		{
			for (int i = 0; i < numCells; i++)
			{
				HydroModule.MapAVO[i] = (float)HydroModule.ControlData.Turbulence.Vertical.Background.ConstantViscosity;
				HydroModule.MapABO[i] = (float)HydroModule.ControlData.Turbulence.Vertical.Background.ConstantDiffusivity;
			}
		}
		else
		{
			var file = HydroModule.Files.FirstOrDefault(f => f.FileName == "avmap.inp");
			file?.Read(folder);
		}

		if (HydroModule.ControlData.Turbulence.Vertical.Closure.Option > 0)
		{
			var file = HydroModule.Files.FirstOrDefault(f => f.FileName == "gotm_turb.jnp");
			file?.Read(folder);
		}

		// JSON file
		GroundwaterModule.ReadInputGroundwater(folder, message, this);

		if (Grid.ControlData.UseChannels > 0)
		{
			IODiagnostic.Instance.SetText(message + "modchan.inp", true);
			ModChan.ReadMODCHAN(Path.Combine(folder, "modchan.inp"));
			MoveForward("modchan.inp");
		}

		// JSON file
		if (HydroModule.ControlData.Turbulence.Horizontal.Subset > 0)
		{
			var file = HydroModule.Files.FirstOrDefault(f => f.FileName == "maphmd.inp");
			file?.Read(folder);
			MoveForward("maphmd.inp");
		}

		// Legacy settings
		WindModule.ReadInputWinds(folder, message, this);

		// Legacy settings
		AtmModule.ReadInputAtmospheric(folder, message, this);

		new BoundaryConditions.IO.Open.PserFile(this).Read(folder);
		MoveForward("pser.inp");

		if (QACheck)
		{
			QAModule.BcGroupLevelCheck(this, false);
		}

		new BoundaryConditions.IO.HydraulicStructure.QctlFile(this).Read(folder);
		MoveForward("qctl.inp");
		new BoundaryConditions.IO.HydraulicStructure.QctlSerFile(this).Read(folder);
		MoveForward("qctlser.inp");
		new BoundaryConditions.IO.HydraulicStructure.QctRulesFile(this).Read(folder);
		MoveForward("qctrules.inp");

		new BoundaryConditions.IO.PointSource.QserFile(this).Read(folder);
		MoveForward("qser.inp");

		// JSON with legacy data
		if (IsSalinityOn)
		{
			SaltModule.ReadInputSalinity(folder, message, this);
		}

		if (IsTemperatureOn)
		{
			TempModule.ReadInputTemperature(folder, message, this);

			if (QACheck)
			{
				// Temperatures are checked against 0..100. The lower bound drops to -5 when
				// salinity is on.
				float ymin = 0;
				float ymax = 100;
				if (IsSalinityOn)
					ymin = -5f;

				QAModule.DataseriesRanges(this, TSER, "tser.inp", ymin, ymax, false);
			}
		}
		if (TracerModule.Enabled)
		{
			TracerModule.ReadInputDye(folder, message, this);
		}

		if (IsSedimentOn)
		{
			this.SedimentModule.ReadInputSediments(folder, message, this);
		}

		if (ChemFate.Enabled)
		{
			ChemFate.ReadInputToxics(folder, message, this);
		}

		if (IsWaterQualityOn)
		{
			WQModule.ReadInputWaterQuality(folder, message, this);

			// This runs after ReadInputWaterQuality and only for a sidecar .jnp.
			if (sidecarTracer)
				ApplyLegacyWqPointSources(jsonFileHandler.InputFilePath);
		}

		if (SFLModule.FarmEnabled)
		{
			SFLModule.ReadInputShellfish(folder, message, this);
		}

		// Series of inactive modules are read only after every active module has done its own
		// read.
		ReadInactiveModuleSeries(folder);

		if (IsIceOn)
		{
			this.IceModule.ReadInputIce(folder, message, this);
		}

		new BoundaryConditions.IO.WithdrawalReturn.QwrsFile(this).Read(folder);
		MoveForward("qwrs.inp");

		var spatiallyVaryingFields = JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
		if (spatiallyVaryingFields.Bathymetric > 0)
		{
			IODiagnostic.Instance.SetText(message + "bathfld", true);
			fileName = Path.Combine(WorkPath, "bathfld");
			// Each field object is created on the first load and reused on later loads.
			if (Topo == null)
				Topo = new EfdcField(this, FieldDataType.Topography, spatiallyVaryingFields.Bathymetric, fileName);
			Topo.ReadFromFile();
		}

		if (spatiallyVaryingFields.BottomRoughness > 0)
		{
			IODiagnostic.Instance.SetText(message + "roughfld", true);
			fileName = Path.Combine(WorkPath, "roughfld");
			if (Roughness == null)
				Roughness = new EfdcField(this, FieldDataType.Roughness, spatiallyVaryingFields.BottomRoughness, fileName);
			Roughness.ReadFromFile();
		}

		if (spatiallyVaryingFields.Vegetation > 0)
		{
			IODiagnostic.Instance.SetText(message + "vegefld", true);
			fileName = Path.Combine(WorkPath, "vegefld");
			if (Vegetation == null)
				Vegetation = new EfdcField(this, FieldDataType.Vegetation, spatiallyVaryingFields.Vegetation, fileName);
			Vegetation.ReadFromFile();
		}

		if (!shouldReadJnp)
		{
			IODiagnostic.Instance.SetText(message + "show.inp", true);
			Linkage.ReadSHOW(Path.Combine(folder, "show.inp"));
			MoveForward("show.inp");
		}

		if (HydroModule.ControlData.Vegetation.Option > 0)
		{
			var veg = HydroModule.Files.OfType<VegeFile>().FirstOrDefault();
			// A .jnp model reads only the vegetation companion files; a legacy model reads
			// vege.inp itself.
			if (shouldReadJnp)
				veg?.ReadCompanionFiles(folder);
			else
				veg?.Read(folder);

			MoveForward("vege.inp");
		}

		WaveModule.ReadInputWaves(folder, message, this);

		if (!shouldReadJnp && JsonInputData.Linkages.Explorer.HighFrequency.Domain.Enable)
			Linkage.ReadSnapshot(Path.Combine(folder, "snapshots.inp"));

		if (!shouldReadJnp && JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Enable)
		{
			IODiagnostic.Instance.SetText(message + "subset.inp", true);
			Linkage.ReadSubset(Path.Combine(folder, "subset.inp"));
			MoveForward("subset.inp");
		}

		if (IsLPTOn)
			LPTModule.ReadInputLPT(folder, message, this);

		if (IsMHKOn)
		{
			MHK = MHK ?? new MHKModule(this);

			if (shouldReadJnp)
				MHK.FillMissingNames(WorkPath);
			else
				MHK.ReadFromFiles(WorkPath);
			MHK.CheckQA();
		}

		if (PropWash.ControlData.Option > 0)
		{
			PropWash = PropWash ?? new PropWashModule(this);

			IODiagnostic.Instance.SetText(message + "Propwash Files", true);
			PropWash.ReadFromFiles(WorkPath);
			MoveForward("propwash_tracks.jnp");
		}

		if (JsonInputData.RunControl.RestartOptions.Read && !JsonInputData.RunControl.RestartOptions.Continuation)
		{
			IODiagnostic.Instance.SetText(message + "restart.inp", true);
			Restart.ReadMainRestart(this, Path.Combine(folder, "restart.inp"));

			// salt.rst, temp.rst and tempb.rst are read only for GVC-format models. tempb.rst also
			// needs ISBEDTEMI 0.
			if (SaltModule.ControlData.Restart.InFlag == 1 && IsEFDC_GVC)
				Restart.ReadSalilityRestart(this, Path.Combine(folder, "salt.rst"));
			if (TempModule.ControlData.Restart.InFlag > 0 && IsEFDC_GVC)
			{
				Restart.ReadTempRestart(this, Path.Combine(folder, "temp.rst"));
				if (IsEFDC_GVC && LegacyData.ISBEDTEMI == 0)
					Restart.ReadTempbRestart(this, Path.Combine(folder, "tempb.rst"));
			}

			MoveForward("restart.inp");
		}
		else if (JsonInputData.RunControl.RestartOptions.Read)
		{
			// In this case the restart file is missing, so update the continuation version
			Restart.UpdateContinuationVersion(this, folder);
		}

		if (IsCycloneOn)
		{
			Cyclone = Cyclone ?? new CycloneModule(this);
			Cyclone.ReadFromFiles(WorkPath);
			// Cyclone tracks are projected with the model's UTM-zone projection.
			Cyclone.ProcessTracks(GetProjection());
			Cyclone.ActiveParameters();
		}

		// These steps need every series file in place. Reconcile then compares the counts with the
		// snapshot taken before the reads.
		AtmModule.AssignArrays();
		BoundaryConditionRepository.ReconcileHarmonicConstituents();

		SeriesFileConsistency.Reconcile(this, seriesCountsBefore);		
		IODiagnostic.Instance.Done();

		// Leave this instruction near the end of the method
		FolderSettings.ModelFolder = folder;
	}

	/// <summary>
	/// Series files owned by modules that are switched off in the model: they are loaded from the folder
	/// anyway so the declared counts written back out still match the files, and so a re-enabled module
	/// defaults to the supplied time series rather than an empty entry fixed up at read time.
	/// </summary>
	private void ReadInactiveModuleSeries(string folder)
	{
		if (!IsSalinityOn && SaltModule?.ControlData?.NumberOfTimeSeries > 0)
		{
			new BoundaryConditions.IO.Transport.TransportSerFile(this, DataSeriesType.Salinity)
				.ReadFromFile(SSER, Grid.KC, folder, SaltModule.ControlData.NumberOfTimeSeries);
			// The declared count is replaced by the number actually read, so the next save writes
			// a count that matches the file.
			SaltModule.ControlData.NumberOfTimeSeries = SSER.Count;
			MoveForward("sser.inp");
		}

		if (!IsTemperatureOn)
		{
			if (TempModule?.ControlData != null)
			{
				// It can not be enacted when there is an unexplained discrepancy the numbers of value rows.
				int nTser = TempModule.ControlData.NumberOfTimeSeries > 0 ? TempModule.ControlData.NumberOfTimeSeries : -1;
				new BoundaryConditions.IO.Transport.TransportSerFile(this, DataSeriesType.Temperature)
					.ReadFromFile(TSER, Grid.KC, folder, nTser);
				TempModule.ControlData.NumberOfTimeSeries = TSER.Count;
				MoveForward("tser.inp");
			}
		}

		if (!TracerModule.Enabled)
			TracerModule.ReadDataSeries(this, folder);

		if (!ChemFate.Enabled)
		{
			// ReadIf reads only when a count is declared; progress advances either way.
			ChemFate.Files.ReadIf<Modules.IO.ChemFate.TxSerFile>(ChemFate.ControlData.NumberOfTimeSeries > 0, folder);
			MoveForward("txser.inp");
		}

		if (!IsSedimentOn)
		{
			var sedOrg = SedimentModule.ControlData.SedOrg;
			SedimentModule.Files.ReadIf<Modules.IO.Sediment.SdSerFile>(sedOrg?.Cohesives?.NumberOfTimeSeries > 0, folder);
			SedimentModule.Files.ReadIf<Modules.IO.Sediment.SnSerFile>(sedOrg?.NonCohesives?.NumberOfTimeSeries > 0, folder);
			MoveForward("sdser.inp", "snser.inp");
		}
	}


	private void UpdateSeriesCount()
	{
		var bc = JsonInputData.boundary_conditions;
		var hs = bc.structurebc;

		if (PSER != null)
			bc.openbc.NumberOfTimeSeries = this.PSER.Count;

		if (QCTLSER != null)
			hs.NumberOfTimeSeries = this.QCTLSER.Count;

		if (QCTRULES != null)
			hs.NumberOfRules = this.QCTRULES.Count;

		if (QSER != null)
			bc.psbc.NumberOfTimeSeries = this.QSER.Count;

		if (QWRSR != null)
			bc.wrbc.NumberOfTimeSeries = this.QWRSR.Count;

		if (GWSER != null)
			bc.TwoDBoundaries.Groundwater.NumberOfSeries = this.GWSER.Count;

		if (FLOWTABLE != null)
		{
			hs.RatingTables.NumberOfTables = this.FLOWTABLE.Count;
			// Labels follow the list, with null names written as empty strings.
			hs.RatingTables.TableLabels = FLOWTABLE.Select(t => t.Name ?? string.Empty).ToList();
		} 

		if (HYDSTR != null)
		{
			hs.PhysicEquations.NumberOfEquations = this.HYDSTR.Count;
			hs.PhysicEquations.EquationLabels = HYDSTR.Select(h => h.ControlData?.Name ?? string.Empty).ToList();
		}

		if (WindModule?.WSER != null)
		{
			// Wind and atmospheric counts are 0 while the module is off. The series stay in memory
			// and a warning is logged.
			WindModule.ControlData.NumberOfSeries = WindModule.Enabled ? WindModule.WSER.Count : 0;
			if (!WindModule.Enabled && WindModule.WSER.Count > 0)
				LimitedLogger.Log("Warning: Wind is turned off. Its {0} series are kept in {1} but EFDC+ runs without wind forcing.", WindModule.WSER.Count, "wser.inp");
		}

		if (AtmModule?.ASER != null)
		{
			AtmModule.ControlData.NumberOfSeries = AtmModule.Enabled ? AtmModule.ASER.Count : 0;
			if (!AtmModule.Enabled && AtmModule.ASER.Count > 0)
				LimitedLogger.Log("Warning: Atmospheric data is turned off. Its {0} series are kept in {1} but EFDC+ runs without atmospheric forcing.", AtmModule.ASER.Count, "aser.inp");
		}
	}


	/// <summary>
	/// Save the disply layout files to the new directory
	/// </summary>
	/// <param name="saveFolder"></param>
	private void CopyLayoutFiles(string saveFolder)
	{
		string fullname;
		string copyName;
		string folder = Path.Combine(originalFolder, "#calib_plots\\");
		if (Directory.Exists(folder))
		{
			copyName = "";
			fullname = "";
			string[] fileNames = Directory.GetFiles(folder, "*.*", SearchOption.TopDirectoryOnly);
			if (fileNames != null)
			{
				foreach (string name in fileNames)
				{
					// Names are lowercased, so matching ignores case and each copy gets a
					// lowercase name. Existing copies are overwritten.
					fullname = Path.GetFileName(name).ToLower();
					if (fullname == "calts_layout.cts" || fullname == "calcp_layout.ccp" || fullname == "calhf_layout.chf" ||
						fullname == "calfx_layout.cfx" || fullname == "calvp_layout.cvp" || fullname == "calcr_layout.crl" ||
						fullname == "calcr_layout.crp")
					{
						copyName = FolderEE.CheckFolder(saveFolder, "#calib_plots\\", true);
						fullname = Path.Combine(copyName, fullname);
						File.Copy(name, fullname, true);
					}
				}
			}
		}
	}

	private void CopySeriesFilesNotWritten(string fromFolder, string toFolder)
	{
		if (string.IsNullOrEmpty(fromFolder) || string.IsNullOrEmpty(toFolder) || !Directory.Exists(fromFolder))
			return;

		// Source and target are the same folder, ignoring case and a trailing backslash, so
		// nothing needs copying.
		if (string.Equals(Path.GetFullPath(fromFolder).TrimEnd('\\'), Path.GetFullPath(toFolder).TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
			return;

		// Which declared counts actually belong in the saved model
		var declared = SeriesFilesNotWritten
			.Select(f => (name: f.Item1, count: f.Item2(this)))
			.ToList();

		if (IsWaterQualityOn)
			declared.Add(("wqcsr01.inp", WQModule?.CWQSR?.Count ?? 0));

		var missing = new List<string>();
		foreach (var path in Directory.GetFiles(fromFolder, "*.inp", SearchOption.TopDirectoryOnly))
		{
			string name = Path.GetFileName(path).ToLower();
			// Any wqcsr or cwqsr file with the same length as wqcsr01.inp (11 characters) is
			// copied as well.
			bool isWqCsrCard = (name.StartsWith("wqcsr") || name.StartsWith("cwqsr")) && name.Length == "wqcsr01.inp".Length;
			bool isDeclared = SeriesFilesNotWritten.Any(f => f.Item1 == name);
			if (!isWqCsrCard && !isDeclared)
				continue;

			try
			{
				File.Copy(path, Path.Combine(toFolder, name), true);
			}
			catch (Exception e)
			{
				missing.Add($"{name} could not be copied: {e.Message}");
			}
		}

		foreach (var d in declared)
		{
			// cwqsr01.inp also satisfies wqcsr01.inp.
			bool copied = File.Exists(Path.Combine(toFolder, d.name)) || d.name == "wqcsr01.inp" && File.Exists(Path.Combine(toFolder, "cwqsr01.inp"));
			if (d.count > 0 && !copied)
				missing.Add($"{d.name} is not in the source folder, but the model uses {d.count} series from it.");
		}

		// No dialog is shown when everything needed was copied.
		if (missing.Count == 0)
			return;

		foreach (string item in missing)
			LimitedLogger.Log("QA: " + item);

		DialogService.Show(
			"\"Write All except Time Series Files\" does not write the time series files, and some could not be copied from " + fromFolder + ":\n\n" +
			string.Join("\n", missing) +
			"\n\nThe saved model will load without these series. Save with \"Full Write\" to keep them.",
			"Save Model", MessageBoxButtons.OK, MessageBoxIcon.Warning);
	}

	private void CopySwanFilesNotWritten(string fromFolder, string toFolder)
	{
		if (string.IsNullOrEmpty(fromFolder) || string.IsNullOrEmpty(toFolder) || !Directory.Exists(fromFolder))
			return;

		if (string.Equals(Path.GetFullPath(fromFolder).TrimEnd('\\'), Path.GetFullPath(toFolder).TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
			return;

		var parameters = HydroModule.ControlData.Waves.Parameters;

		// The files EFDC+ reads directly in SWAN mode. In SWAN mode wave.inp is not read and the wave data come
		// either from wavetime.inp (one time series history for all wave cells) or from the swan_grp.inp / 
		// swan_loc.inp and swan_tbl.inp pair (a table history for each cell)
		var required = new List<string>();
		// wavetime.inp is required only for unsteady waves. SwanOutput 1 requires swan_grp.inp,
		// and 2 requires swan_loc.inp and swan_tbl.inp.
		if (parameters.SteadyWave == 0)
			required.Add("wavetime.inp");

		if (parameters.SwanOutput == 1)
			required.Add("swan_grp.inp");
		else if (parameters.SwanOutput == 2)
		{
			required.Add("swan_loc.inp");
			required.Add("swan_tbl.inp");
		}

		var missing = new List<string>();
		foreach (var name in required)
		{
			string fromPath = Path.Combine(fromFolder, name);
			if (!File.Exists(fromPath))
			{
				missing.Add($"{name} is not in the source folder.");
				continue;
			}

			try
			{
				IODiagnostic.Instance.SetText("Copying " + name, true);
				File.Copy(fromPath, Path.Combine(toFolder, name), true);
			}
			catch (Exception e)
			{
				missing.Add($"{name} could not be copied: {e.Message}");
			}
		}

		if (missing.Count == 0)
			return;

		foreach (string item in missing)
			LimitedLogger.Log("QA: " + item);

		DialogService.Show(
			"The model reads waves directly from SWAN output, which EE does not write, and some files could not be copied from " + fromFolder + ":\n\n" +
			string.Join("\n", missing) +
			"\n\nEFDC+ cannot run the waves without them. Re-import the SWAN output from the Waves form.",
			"Save Model", MessageBoxButtons.OK, MessageBoxIcon.Warning);
	}


	/// <summary>
	/// Saves the model as ASCII files to the folder from EVRALIX.Common.IODiagnostic.Instance.WorkPath.
	/// </summary>
	/// <param name="fileFormat">The input file format to write.</param>
	public void SaveToFiles(Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
	{
		// WriteOption 2 or higher skips the save entirely. 1 writes everything except the time
		// series files, which are copied from the source folder. 0 writes everything.
		if(WriteOption >=2)
			return;

		string fileName;

		string folder = IODiagnostic.Instance.WorkPath;

		// Write out the rest of a model
		try
		{
			var bc = JsonInputData.boundary_conditions;

			// When a model is opened for QA and then saved to a new folder, copy the layout files if they exist
			// to the new model run folder
			if (!string.IsNullOrEmpty(originalFolder))
			{
				if (folder != originalFolder)
				{
					CopyLayoutFiles(folder);	

					// Without restart reading, restart files already in the target folder are
					// removed, so the saved folder holds none.
					if (!JsonInputData.RunControl.RestartOptions.Read)
					{
						fileName = Path.Combine(folder, "restart.inp");
						if (File.Exists(fileName)) File.Delete(fileName);
						fileName = Path.Combine(folder, "rstwd.inp");
						if (File.Exists(fileName)) File.Delete(fileName);
						fileName = Path.Combine(folder, "temp.rst");
						if (File.Exists(fileName)) File.Delete(fileName);
						fileName = Path.Combine(folder, "tempb.rst");
						if (File.Exists(fileName)) File.Delete(fileName);
					}
					else
					{
						// Save restart files to the new folder
						Restart.CopyRestartSet(originalFolder, folder, JsonInputData.RunControl.RestartOptions.Version);
					}
				}
			}
		}
		catch (Exception e)
		{
			IODiagnostic.Instance.AddError(e.Message);
		}

		// QA checks run before anything is written.
		ModelValidator.ChecksQAQC();
		string saveName = Path.Combine(folder, "efdc.inp");
		// From here on, progress counts fixed steps out of 100 rather than bytes.
		IODiagnostic.Instance.Reset(100); // Change display of Progress bars

		// Additional call before saving files
		if (WriteOption == 1)
			CopySeriesFilesNotWritten(originalFolder, folder);

		string message = "Writing ";

		// Counts are synced to the lists before the .jnp is written, so the file declares the
		// series actually held.
		UpdateSeriesCount();

		#region Write Control Data
		WriteEfdcPlusJnp(folder);

		#endregion Write Control Data

		IODiagnostic.Instance.MoveForward(1);

		// Write Output ASCII files
		IODiagnostic.Instance.MoveForward(4);

		// Saving always clears the GVC flag, so a model loaded as GVC is written in the current
		// format.
		IsEFDC_GVC = false;
		if (Settings.WriteLegacyInputFiles)
		{
			MasterWrite.WriteToFile_new(this, saveName, fileFormat);
		}
		else
		{
			// An efdc.inp left over from the original model would take precedence over efdcplus.jnp when opened
			DeleteStaleLegacyControlFile(saveName);
		}


		#region Marine Hydrokinetic
		
		if (MHK != null)
		{
			// With MHK off, the device types are cleared, while the cell count is still recorded.
			if (!IsMHKOn)
			{
				MHK.ResetVeg();
				MHK.ControlData.DeviceTypes = new List<MarineHydrokineticDeviceType>();
			}

			MHK.ControlData.NumberOfCells = MHK.Cells?.Count ?? 0;
			if (IsMHKOn)
				MHK.WriteToFiles(folder);
		}
		#endregion

		Grid.WriteToFiles(this, folder, fileFormat);

		if (JsonInputData.Linkages.Wasp.Option == 17)
		{
			var file = HydroModule.Files.FirstOrDefault(f => f.FileName == "efdc.wsp");
			file?.Write(folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		// Vegetation - which should be valid no matter if GVC is set or not because the GVC dynamic version of EFDC will not run with vegetation enabled.
		if (HydroModule.ControlData.Vegetation.Option > 0)
		{
			var file = HydroModule.Files.FirstOrDefault(f => f.FileName == "vege.inp");
			file?.Write(folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		// Groundwater 
		if (JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option > 0)
		{
			IODiagnostic.Instance.SetText(message + "Groundwater...", true);
			GroundwaterModule.WriteToFiles(folder, fileFormat);
			IODiagnostic.Instance.MoveForward(3);
		}

		if (IsTemperatureOn && AtmModule != null)
		{
			foreach (var file in AtmModule.Files)
			{
				if (file.FileName == "temb.inp" || file.FileName == "tempb.inp")
				{
					if (file.ShouldWrite)
					{
						IODiagnostic.Instance.SetText(message + file.FileName, true);
						file.Write(folder, fileFormat);
						IODiagnostic.Instance.MoveForward(1);
					}
				}
			}
		}

		// Written when the model has links (added ones too) or the file read held some (all deleted since).
		if (Grid.ControlData.UseChannels > 0 && (ModChan.SegChan.Count > 0 || ModChan.CM_nLinks > 0))
		{
			IODiagnostic.Instance.SetText(message + "modchan.inp", true);
			ModChan.WriteMODCHAN(Path.Combine(folder, "modchan.inp"), fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		if (HydroModule.ControlData.Turbulence.Horizontal.Subset > 0)
		{
			var file = HydroModule.Files.FirstOrDefault(f => f.FileName == "maphmd.inp");
			file?.Write(folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		// These 3 files already have been set up to write in different formats
		foreach (var file in HydroModule.Files)
		{
			if (file.FileName == "ahmap.inp" || file.FileName == "avmap.inp" || file.FileName == "gotm_turb.jnp")
			{
				if(file.ShouldWrite)
					file.Write(folder, fileFormat);
			}
		}

		if (IsSalinityOn && SaltModule != null)
		{
			IODiagnostic.Instance.SetText("Writing Salinity IC...", true);
			SaltModule.WriteToFiles(this, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}


		if (IsTemperatureOn && TempModule != null)
		{
			IODiagnostic.Instance.SetText("Writing Temperature IC...", true);
			TempModule.WriteToFiles(this, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		if (TracerModule.Enabled)
		{
			IODiagnostic.Instance.SetText("Writing Dye IC...", true);
			TracerModule.WriteToFiles(this, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		if (SFLSR != null && SFLSR.Count > 0)
		{
			IODiagnostic.Instance.SetText("Writing Shellfish Larvae TS...", true);
			SFLModule.WriteToFiles(this, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		if (SFLModule.FarmEnabled)
		{
			IODiagnostic.Instance.SetText("Writing Shellfish files ...", true);
			SFLModule.WriteToFiles(this, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}


		if (IsZooplanktonOn)
		{
			IODiagnostic.Instance.SetText("Writing Zooplankton files ...", true);
			WQModule.SubModules.Zoop.WriteToFiles(this, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		if (IsSedimentOn)
		{
			IODiagnostic.Instance.SetText("Writing Sediments IC ...", true);
			this.SedimentModule.WriteToFiles(this, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(7);
		}

		// Series files are written only in a full write; WriteOption 1 relies on the copies made
		// earlier.
		if (WriteOption == 0)
		{
			// node, aer, evap, heat & flux, open, points

			if (AtmModule.Enabled || AtmModule.ASER.Count > 0)
			{
				IODiagnostic.Instance.SetText(message + "aser.inp", true);
				AtmModule.WriteToFiles(this, folder, fileFormat);
				IODiagnostic.Instance.MoveForward(2);
			}

			if (WindModule.Enabled || WindModule.WSER.Count > 0)
			{
				IODiagnostic.Instance.SetText(message + "wser.inp", true);
				WindModule.WriteToFiles(this, folder, fileFormat);
				IODiagnostic.Instance.MoveForward(2);
			}

			new BoundaryConditions.IO.PointSource.QserFile(this).Write(folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
			new BoundaryConditions.IO.WithdrawalReturn.QwrsFile(this).Write(folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
			new BoundaryConditions.IO.Open.PserFile(this).Write(folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
			new BoundaryConditions.IO.Groundwater.GwSerFile(this).Write(folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
			new BoundaryConditions.IO.Transport.TransportSerFile(this, DataSeriesType.Salinity).Write(folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
			new BoundaryConditions.IO.Transport.TransportSerFile(this, DataSeriesType.Temperature).Write(folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);

			if (TracerModule.DataSeries != null && TracerModule.DataSeries.Count > 0)
			{
				IODiagnostic.Instance.SetText("Writing Tracer TS...", true);
				DataFileBase.WriteDataSeriesFile(this, "dser.inp", TracerModule.DataSeries, DataSeriesType.Tracer, folder, fileFormat);
				IODiagnostic.Instance.MoveForward(1);
			}

			if (SDSER != null && SDSER.Count > 0)
			{
				IODiagnostic.Instance.SetText("Writing Cohesive Sediment TS...", true);
				DataFileBase.WriteDataSeriesFile(this, "sdser.inp", SDSER, DataSeriesType.SedimentCohesive, folder, fileFormat);
				IODiagnostic.Instance.MoveForward(1);
			}

			if (SNSER != null && SNSER.Count > 0)
			{
				IODiagnostic.Instance.SetText("Writing Non-cohesive Sediment TS...", true);
				DataFileBase.WriteDataSeriesFile(this, "snser.inp", SNSER, DataSeriesType.SedimentNonCohesive, folder, fileFormat);
				IODiagnostic.Instance.MoveForward(1);
			}
		}

		// Contaminants are NOT included when all files not written
		if (ChemFate.Enabled)
		{
			IODiagnostic.Instance.SetText("Writing Contaminants...", true);
			ChemFate.WriteToFiles(this, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(7);
		}

		// The contaminant series follow the same full-write-only rule as the other series.
		if (TXSER != null && TXSER.Count > 0 && WriteOption == 0)
		{
			IODiagnostic.Instance.SetText("Writing Contaminant TS...", true);
			DataFileBase.WriteDataSeriesFile(this, "txser.inp", TXSER, DataSeriesType.Toxic, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		if (TXDRY != null && TXDRY.Count > 0 && WriteOption == 0)
		{
			IODiagnostic.Instance.SetText("Writing Toxic Dry Deposition TS...", true);
			DataFileBase.WriteDataSeriesFile(this, "txdry.inp", TXDRY, DataSeriesType.ToxicDryDep, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		if (TXWET != null && TXWET.Count > 0 && WriteOption == 0)
		{
			IODiagnostic.Instance.SetText("Writing Toxic Wet Deposition TS...", true);
			DataFileBase.WriteDataSeriesFile(this, "txwet.inp", TXWET, DataSeriesType.ToxicWetDep, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(1);
		}

		if (IsWaterQualityOn)
		{
			IODiagnostic.Instance.SetText("Writing Water Quality...", true);
			// The water-quality module is told whether this is a full write.
			WQModule.WriteToFiles(this, folder, WriteOption == 0, fileFormat);
			IODiagnostic.Instance.MoveForward(3);
		}

		new BoundaryConditions.IO.HydraulicStructure.QctlFile(this).Write(folder, fileFormat);
		IODiagnostic.Instance.MoveForward(1);
		new BoundaryConditions.IO.HydraulicStructure.QctlSerFile(this).Write(folder, fileFormat);
		IODiagnostic.Instance.MoveForward(1);
		new BoundaryConditions.IO.HydraulicStructure.QctRulesFile(this).Write(folder, fileFormat);
		IODiagnostic.Instance.MoveForward(1);

		var spatiallyVaryingFields = JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
	
		if (IsIceOn && spatiallyVaryingFields.IceThickness > 0 && IceThickness != null)
		{
			IceThickness.WriteToFile(folder, "icefld");
		}

		if (IsSedimentOn && this.SedimentModule.IsSedZLJ && spatiallyVaryingFields.SedzljErosionRate > 0 && SedZLJ_ERate != null)
		{
			SedZLJ_ERate.WriteToFile(folder, "sedzljfld");
		}

		if (IsIceOn)
		{
			IODiagnostic.Instance.SetText("Writing Ice Data...", true);
			this.IceModule.WriteToFiles(this, folder, fileFormat);
			IODiagnostic.Instance.MoveForward(5);
		}

		var waves = HydroModule.ControlData.Waves;
		if (waves.Option == 1 || waves.Option == 2)
		{
			// Without wave input files (WaveInputs not 1), wave.inp and wavetime.inp are written.
			// Otherwise nothing is written here and the swan_* files are copied instead.
			if (waves.Parameters.WaveInputs != 1)
			{
				IODiagnostic.Instance.SetText(message + "wave.inp", true);
				WaveModule.WriteWaves(Path.Combine(folder, "wave.inp"), fileFormat);
				WaveModule.WriteWaveTimes(Path.Combine(folder, "wavetime.inp"), fileFormat);
				IODiagnostic.Instance.MoveForward(5);
			}
			else
			{
				// Wave option 2 + SWAN path: EFDC+ reads the wave data directly from the SWAN output, so every file
				// it will open must be present in the saved model's folder.
				CopySwanFilesNotWritten(originalFolder, folder);
			}
		}
		else
		{
			if (waves.Parameters.WaveCells == 1)
			{
				IODiagnostic.Instance.SetText(message + "wavecells.inp", true);
				WaveModule.WriteWaveCells(Path.Combine(folder, "wavecells.inp"), fileFormat);
			}
			else
			{
				// EFDC+ reads wavecells.inp only when WaveParameters == 1; delete an out-of-date copy from a prior save
				// so it cannot be mistaken for part of the model.
				File.Delete(Path.Combine(folder, "wavecells.inp"));
			}
			IODiagnostic.Instance.MoveForward(5);
		}

		if (IsLPTOn && LPTModule.ControlData.ISPD > 0)
		{
			IODiagnostic.Instance.SetText(message + "drifter.inp", true);
			LPTModule.Write_Drifter(folder, "drifter.inp", fileFormat);
			IODiagnostic.Instance.MoveForward(5);
		}

		if (PropWash != null && IsPropWashOn)
		{
			PropWash.WriteToFiles(folder);
		}

		if(Cyclone != null)
		{
			if (Cyclone.Tracks != null)
			{
				if(Cyclone.Tracks.Count > 0)
				{
					Cyclone.WriteToFiles(folder);

				}
			}
		}

		IODiagnostic.Instance.Done();
		LimitedLogger.Log("Write Complete. Ready");
		// After a save the model counts as the current version, whatever it was loaded from.
		ProjEEVer = EFDC_Data.Version;
		FolderSettings.ModelFolder = folder;
	}

	/// <summary>
	/// Deletes a control file left behind by the legacy IO: the model is being saved as efdcplus.jnp, so an old
	/// efdc.inp in the folder would shadow it on the next open.
	/// </summary>
	private static void DeleteStaleLegacyControlFile(string fileName)
	{
		try
		{
			if (!File.Exists(fileName))
				return;

			File.Delete(fileName);
			LimitedLogger.Log($"Removed {Path.GetFileName(fileName)}: legacy input files are not being written, and an old copy would take precedence over efdcplus.jnp on open.");
		}
		catch (Exception e)
		{
			// A failed delete is recorded as an error; the save is not stopped.
			IODiagnostic.Instance.AddError($"Could not remove the outdated {Path.GetFileName(fileName)}: {e.Message}");
		}
	}

	/// <summary>
	/// Write Json file data to folder
	/// </summary>
	/// <param name="saveFolder"></param>
	public bool WriteEfdcPlusJnp(string saveFolder)
	{
		try
		{
			// When JsonInputData is null, a fresh InputData is written instead.
			var data = JsonInputData ?? new InputData();

			// Update EE Version
			data.VersionId.EemsVersion = EVRALIX.Data.Helpers.GetAppVersion();

			// Validate time step settings before updating NTSPTC from tmunit
			MasterWrite.TimingValidate(this);

			data.Hydrodynamics = HydroModule?.ControlData;
			var coordSys = data.CoordinateSystems?.Horizontal;
			if (coordSys != null)
				coordSys.Wkt = coordSys.Option == CoordSysOpt.WKT ? (Grid?.CoordSys?.WKT ?? coordSys.Wkt) : "";
			data.GridSettings = Grid?.ControlData;

			if(data.Linkages != null && NetCDFBase != null)
				data.Linkages.NetcdfOut.Params = EVRALIX.Data.InputDataModels.Linkages.NetcdfParams.FromFlags(NetCDFBase.Flags);

			if (SaltModule != null)
				data.Constituents.Salinity = SaltModule.ControlData;
			if (TempModule != null)
				data.Constituents.Temperature = TempModule.ControlData;
			if (TracerModule != null)
				data.Constituents.Tracer = TracerModule.ControlData;
			if (SFLModule != null)
				data.Constituents.Shellfish = SFLModule.ControlData;
			if (this.SedimentModule != null)
				data.Constituents.Sediments = this.SedimentModule.ControlData;
			if (ChemFate != null)
				data.Constituents.ChemicalFate = ChemFate.ControlData;
			// Eutrophication and particle tracking are stored only while on; otherwise the values
			// already in JsonInputData stay.
			if (IsWaterQualityOn && WQModule != null)
				data.Constituents.Eutrophication = WQModule.ControlData;
			if (IsLPTOn && this.LPTModule != null)
				data.Constituents.ParticleTracking = this.LPTModule.ControlData;
			if (PropWash != null)
				data.Propwash = PropWash.ControlData;
			if (MHK != null)
			{
				// The cell count is refreshed before the MHK data are stored.
				MHK.ControlData.NumberOfCells = MHK.Cells?.Count ?? 0;
				data.MarineHydrokinetic = MHK.ControlData;
			}
			int numActiveAlgClasses = WQModule?.SubModules?.Phyto?.Classes?.Count(c => c.IsActive) ?? 0;
			int numActiveZooClasses = WQModule?.SubModules?.Zoop?.Classes?.Count(c => c.IsActive) ?? 0;
			// 19 fixed WQ constituents plus the active algae and zooplankton classes; 3 active
			// algae and 1 zooplankton give 23. Water quality off gives 0.
			int numWQCtoS = IsWaterQualityOn ? 19 + numActiveAlgClasses + numActiveZooClasses : 0;

			// Boundary arrays are sized before SaveBoundaryConditions, so the saved data match the
			// current class counts.
			BoundaryConditionRepository.ResizeBoundaryArrays(
				TracerModule?.ClassCount ?? 0, NSED, NSND, ChemFate?.ClassCount ?? 0, numWQCtoS);

			data.boundary_conditions = BoundaryConditionRepository.SaveBoundaryConditions();

			// Predecessor input with no replacement field in the control data
			data.Constituents.UpdateVolatilizationTemperatureOption();

			InputFileHandler.Write(data, saveFolder);

			return true;
		}
		catch (Exception ex)
		{
			// Any failure is recorded in the diagnostic and reported as false; SaveToFiles carries
			// on either way.
			IODiagnostic.Instance.AddError(ex.Message);
			return false;
		}
	}


	#endregion

	#region Private Functions | Variable Checks

	/// <summary>
	/// Check outputs after participating that outputs are available to process.
	/// </summary>
	public void CheckOutput()
	{
		string outPath = "#output\\";
		string outName = Path.Combine(WorkPath, outPath + "EE_WS.OUT");
		var isWSCELLhere = File.Exists(outName);

		// Let the user know this may be an issue
		if (isWSCELLhere)
		{
			LimitedLogger.Log("Reading output times for -->  " + Path.GetFileName(WorkPath));
		}
		else
		{
			LimitedLogger.Log("No EFDC+ model output available");
		}

		Results.CheckOutput(null);
		// Parameters are added after the output scan, and bed and WQ entries are updated next.
		// Calibration stations are rescanned last.
		Parameters.AddParameters();
		Parameters.UpdateBed();
		Parameters.UpdateWQ();

		this.Calibration.RescanCalibStation(this);
	}

	/// <summary>
	/// Reset TimeArrays due to user input day change from the Time Series Set Up UI.
	/// </summary>
	public void ActivateQuantities()
	{
		this.Parameters.ActivateQuantities();
		this.Calibration.RescanCalibStation(this);
	}

	#endregion

	#region GetTimeArray ----
	[JsonIgnore]
	public string Title
	{
		get
		{
			// Only null falls through; an empty ProjectTitle is returned as it is.
			return ProjectTitle ?? RunTitle ?? string.Empty;
		}		
	} 

	/// <summary>
	/// Demo model specific helper methods for QA checking and run status.
	/// </summary>
	public DemoModelChecks DemoModelChecks
	{
		get { return _demoModelChecks; }
	}

	public BoundaryConditionRepository BoundaryConditionRepository
	{
		get { return _boundaryConditionRepository; }
		private set { _boundaryConditionRepository = value; }
	}

	public ModelValidator ModelValidator
	{
		get { return _modelValidator; }
	}

	/// <summary>
	/// Contains the legacy efdc.inp control data that falls out of scope with the new json
	/// folder model. Variables here need to be migrated out of the legacy data and either
	/// be stored in the .json or discarded.
	/// </summary>
	public LegacyData LegacyData
	{
		get { return _legacyData; }
	}

	///<summary> The time vector (in days) of the current selected variable .</summary>
	public double[] GetTimes(Parameters parId, bool forced = false, int clsOpt = -1)
	{
		// Water-surface output times are the default and are returned unchanged for an unknown
		// parameter.
		double[] tm = Results.GetTimes(Results.OutputWS, forced);
		Parameter.Parameter par = GetParameter(parId);

		if (par == null)
			return tm;

		var windAndPressureIds = new[] {
			ParameterId.WIND,
			ParameterId.WINDDIR,
			ParameterId.WIND2,
			ParameterId.WSTR,
			ParameterId.PALT,
			ParameterId.PSTR,
			ParameterId.WNDSHL,
			ParameterId.WNDSDIR,
			ParameterId.WNDSSPD
		};

		if (par.Group == Common.Enums.Group.GROUP_WC || par.Group == Common.Enums.Group.GROUP_BASIC)
			tm = Results.GetTimes(Results.OutputWC, forced);
		else if (par.Group == Common.Enums.Group.GROUP_LINKAGE)
		{
			if (par.ID == ParameterId.FREETIME)
			{
				// ZLJ bed output is preferred, then bed output, then water-column output.
				if (SedimentModule.IsSedZLJ && Results.IsOutputSedZLJReady)
				{
					tm = Results.GetTimes(Results.OutputBedZLJ, forced);
					if (tm == null)
						tm = Results.GetTimes(Results.OutputBedORG, forced);
				}
				else if (Results.IsOutputBedReady)
					tm = Results.GetTimes(Results.OutputBedORG, forced);
				else if (Results.IsOutputWCReady)
					tm = Results.GetTimes(Results.OutputWC, forced);
			}
			else if (par.ID == ParameterId.RESIDTIME)
				tm = Results.GetTimes(Results.OutputWC, forced);
		}
		else if (par.Group == Common.Enums.Group.GROUP_WQ)
			tm = Results.GetTimes(Results.OutputWQ, forced);
		else if (par.Group == Common.Enums.Group.GROUP_WQSD)
			tm = WQModule.SubModules.SD.BenTimes;
		else if (par.Group == Common.Enums.Group.GROUP_VELOCITY)
			tm = Results.GetTimes(Results.OutputVel, forced);
		else if (par.Group == Common.Enums.Group.GROUP_WAVES)
		{
			if (HydroModule.ControlData.Waves.Option == 1 || HydroModule.ControlData.Waves.Option == 2)
			{
				if (WaveModule.Times != null)
					tm = WaveModule.Times;
			}
		}
		else if (par.Group == Common.Enums.Group.GROUP_RPEM)
			tm = Results.GetTimes(Results.OutputRPEM, forced);
		else if (par.Group == Common.Enums.Group.GROUP_SD && SedimentModule != null)
			tm = Results.GetTimes(Results.OutputSD, forced);
		else if (par.Group == Common.Enums.Group.GROUP_SEDIMENT)
		{
			if (par.ID == ParameterId.BEDTOP)
			{
				if (IsMorphologyOn && Results.IsOutputWCReady)
					tm = Results.GetTimes(Results.OutputWC, forced);
				else if (this.SedimentModule.IsSedZLJ && Results.IsOutputSedZLJReady)
					tm = Results.GetTimes(Results.OutputBedZLJ, forced);
			}
			else if (this.SedimentModule.IsSedZLJ && Results.IsOutputSedZLJReady)
			{
				var accZljParams = new[] { ParameterId.BL_CHGD, ParameterId.SED_TCAPMAP, ParameterId.BL_QSXA, ParameterId.BL_SCALEF };
				// Accumulated ZLJ quantities, or parameters present in the ZLJ output, use its
				// times. Others start from null and fall back below.
				if (accZljParams.Contains(par.ID) || Results.OutputBedZLJ.Items.ContainsKey(parId))
				{
					tm = Results.GetTimes(Results.OutputBedZLJ, forced);
				}
				else
				{
					tm = null;
				}
			}
			else if (Results.IsOutputBedReady)
				tm = Results.GetTimes(Results.OutputBedORG, forced);
			else if (Results.IsOutputWCReady)
				tm = Results.GetTimes(Results.OutputWC, forced);

			// Bed output, then water-column output, fill in whenever no times were found above.
			if (tm == null && Results.IsOutputBedReady)
				tm = Results.GetTimes(Results.OutputBedORG, forced);
			if (tm == null && Results.IsOutputWCReady)
				tm = Results.GetTimes(Results.OutputWC, forced);
		}
		else if (par.Group == Common.Enums.Group.GROUP_LPT)
			tm = Results.GetTimes(Results.OutputLPT, forced);
		else if (par.ID == ParameterId.PW_MESHVEL && PropWash != null)
		{
			if (clsOpt < 0)
				tm = PropWash.GetAlltimes();
			else
			{
				var ships = PropWash.GetShip(clsOpt, true);
				tm = null;
				if (ships != null && ships.Count > 0)
					tm = PropWash.GetMeshTimes(ships[0], tm, forced);
			}
		}
		else if (par.ID == ParameterId.ICE_THICK || par.ID == ParameterId.ICE_COVER && TempModule.ControlData.Ice.IceOption < 3)
		{
			if (IceModule.ISER.Count > 0)
				tm = IceModule.ISER[0].Times;
		}
		else if (par.ID == ParameterId.PW_SHIPS && PropWash != null)
		{
			tm = null;
			if (clsOpt < 0)
				tm = PropWash.GetAlltimes();
			else
			{
				var ships = PropWash.GetShip(clsOpt, false);
				if (ships != null && ships.Count > 0)
					tm = PropWash.GetMeshTimes(ships[0], tm, forced);
			}
		}
		else
		{
			if (par.Group == Common.Enums.Group.GROUP_LAYERPROPERTIES)
			{
				switch (parId)
				{
					case ParameterId.TOPO:
						tm = Topo.Times;
						break;
					case ParameterId.BOTTMROUGH:
						tm = Roughness.Times;
						break;
					case ParameterId.VEGCHANGE:
						tm = Vegetation.Times;
						break;
					case ParameterId.SEEPMAP:
						tm = Seepage.Times;
						break;
					case ParameterId.RAINMAP:
						tm = Rainfall.Times;
						break;
					case ParameterId.EVAPMAP:
						tm = Evaporation.Times;
						break;
					case ParameterId.SHELTERING:
						tm = WindShelter.Times;
						break;
					case ParameterId.SOLARTRANS:
						tm = AtmShading.Times;
						break;
					case ParameterId.ICEMAP:
						tm = IceThickness.Times;
						break;
					case ParameterId.WINDMAP:
						tm = Wind.Times;
						break;
					case ParameterId.PRESSMAP:
						tm = Pressure.Times;
						break;
					case ParameterId.SEDZLJ_ERATE:
					case ParameterId.SEDMAPERATE:
						tm = SedZLJ_ERate.Times;
						break;
				}
			}
			else if (windAndPressureIds.Contains(par.ID) && IsCycloneOn && Cyclone != null)
			{
				// Cyclone times are returned directly, bypassing the result above.
				return Cyclone.GetTimes();
			}
		}

		return tm;
	}

	///<summary> Find the time vector (in days) of the current selected variable at a time.</summary>
	public double[] GetTimes(Parameters parId, double time, out int timeIdx, bool forced = false, int clsOpt = -1)
	{
		timeIdx = 0;
		double[] tm = GetTimes(parId, forced, clsOpt);

		// Is the time within the tolerance?
		double tol = Manager.TimeArray.Tolerance, dt = 0;
		if (tm != null && tm.Length > 1)
		{
			// The tolerance is capped at half the first output interval, so with uniform spacing
			// the windows around neighbouring records do not overlap. Example: a tolerance of 0.01
			// d with records 0.0104 d apart gives dt 0.0052, which becomes the tolerance. With
			// fewer than two times, the manager's tolerance is used as it is.
			dt = (tm[1] - tm[0]) / 2;
			if (tol > dt)
				tol = dt;
		}

		// A NaN time, or a null time vector, skips the search and leaves timeIdx at 0.
		if (tm != null && !float.IsNaN((float)time))
		{
			timeIdx = Results.FindTime(tm, time, tol);
		}

		return tm;
	}

	#endregion

	/// <summary>
	/// Find the waterdepth (m) at a user x and y location.
	/// </summary>
	public float GetBottom(double x, double y)
	{
		float bottom = float.NaN;

		// Cells are searched in parallel and the search stops at a containing cell. NaN means no
		// cell contains the point.
		Parallel.ForEach(Grid.Cells, (cell, state) =>
		{
			if (cell.Contains(x, y, false))
			{
				bottom = cell.BELV;
				state.Break();
			}
		});

		return bottom;
	}

	public void WriteIniFile(StreamWriter fo, string Prefix)
	{
		fo.WriteLine(Prefix + "RunID={0}", RunID);
		fo.WriteLine(Prefix + "Title={0}", RunTitle);
		fo.WriteLine(Prefix + "Project={0}", ProjectTitle);
		fo.WriteLine(Prefix + "Path={0}", originalFolder);
	}

	public void ReadIniFile(IniFile fi, string Section, string Prefix)
	{
		// Keys match those written by WriteIniFile; absent keys read as empty strings.
		RunID = fi.ReadString(Section, Prefix + "RunID", "");
		RunTitle = fi.ReadString(Section, Prefix + "Title", "");
		ProjectTitle = fi.ReadString(Section, Prefix + "Project", "");
		originalFolder = fi.ReadString(Section, Prefix + "Path", "");

		if (originalFolder.EndsWith(@"\"))
			originalFolder = Path.GetDirectoryName(originalFolder);
	}

	public override bool Equals(object obj)
	{
		Model m = obj as Model;
		// Two models are equal only when their construction ticks match; contents are not
		// compared.
		return (m == null) ? false : this.ID.Equals(m.ID);
	}

	public override int GetHashCode()
	{
		return ID.GetHashCode();
	}

	public override string ToString()
	{
		return RunID;
	}

	public void ReadTIMELOG(string fileName)
	{
		if (!File.Exists(fileName))
			return;

		// Path.Combine returns fileName unchanged when it is an absolute path.
		string filePath = Path.Combine(WorkPath, fileName);
		string sLine;
		string[] C_Strings = null;
		string NulLine;  // Declaring packet strings to place parsed data into
		string[] Column;
		bool B_CPU = false;
		int i = 0;

		// CPU Time
		CPUDesc = new string[28];
		CPUTime = new string[28];
		MPIDomains = 0;

		// Get transient parameters
		try
		{
			// opens the file
			using (var si = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			{
				while (!si.EndOfStream)
				{
					sLine = si.ReadLine();
					NulLine = sLine.Trim();

					// Blank lines are skipped, except the last line of the file, which still goes
					// through the parse.
					if (!si.EndOfStream && string.IsNullOrEmpty(NulLine))
						continue;

					try
					{
						if ((NulLine.Contains("This EFDCPlus Run used") || NulLine.Contains("***T")) | B_CPU)
						{
							C_Strings = Regex.Split(NulLine.Trim(), "=");
							if (NulLine.Contains("***T"))
							{
								C_Strings = Regex.Split(NulLine.Trim(), "=");
								CPUDesc = new string[25];
								CPUTime = new string[25];
								B_CPU = true;
								if (C_Strings.Length == 2)
								{
									CPUDesc[i] = "Number of Threads Used";
									CPUTime[i] = C_Strings[1].Trim();
									B_CPU = true;
								}
							}
							else if (NulLine.Contains("This EFDCPlus Run used"))
							{
								// The thread count is the first integer after the first "and" in
								// the line; for example "... and 8 ..." gives 8.
								int k = NulLine.IndexOf("and");
								int np_omp = 0;
								Match m = Regex.Match(NulLine.Substring(k + 3, NulLine.Length - k - 3), @"(\d+)");
								if (m.Success)
								{
									np_omp = Parse.ParseInt(m.Groups[1].Value, np_omp);
									CPUDesc[i] = "Number of Threads Used";   // hardwire
									CPUTime[i] = np_omp.ToString();
									B_CPU = true;
								}

								// Try to capture the number of MPI domains used (used to double per-rank bandwidth estimates)
								Match mpiM = Regex.Match(NulLine, @"(\d+)\s*MPI");
								if (mpiM.Success)
									MPIDomains = Parse.ParseInt(mpiM.Groups[1].Value, 0);
							}

							else if (C_Strings.Length > 2 & B_CPU)
							{
								// A line with two '=' holds two description/value pairs. The
								// middle segment is split at double spaces: its first part is the
								// first value and its second part is the second description.
								// Example: "A = 12.5  B = 3.1" stores "A =" with 12.5 and "B="
								// with 3.1.
								Column = Regex.Split(C_Strings[1].Trim(), "  ");
								if (C_Strings.Length > 1)
								{
									// i is advanced before each pair is stored, so slot 0 stays
									// reserved for the thread count.
									i++;
									// A last segment longer than 10 characters carries two values
									// separated by spaces or a comma. The second value is stored
									// under the label "T Toxics =".
									if (C_Strings[2].Trim().Length > 10)
									{
										CPUDesc[i] = C_Strings[0] + "=";
										CPUTime[i] = Column[0].Trim();
										i++;
										CPUDesc[i] = Column[1] + "=";
										Column = Regex.Split(C_Strings[2].Trim(), "[\\s,]+");
										CPUTime[i] = Column[0].Trim();
										i++;
										CPUDesc[i] = "T Toxics =";
										CPUTime[i] = Column[1].Trim();
									}
									else
									{
										CPUDesc[i] = C_Strings[0] + "=";
										CPUTime[i] = Column[0].Trim();
										i++;
										CPUDesc[i] = Column[1] + "=";
										CPUTime[i] = C_Strings[2].Trim();
									}
								}
							}
						}
					}
					catch (Exception EX) { LimitedLogger.Log("Error when reading the file <" + Path.GetFileName(fileName) + ">. " + EX.Message); }
				}
			}
		}
		catch (Exception e) { CommonLib.ShowReadWriteFileError(fileName, e); }
	}

	/// <summary>
	/// Hot start option in the legacy EFDC code.
	/// Take data from current conditions as an initial condition for next model simulation.
	/// </summary>
	public void InitializeGVC()
	{
		// With vertical grid option 0, every cell gets the full column: KL 1, ZScale 1 and bulk
		// location.
		if (Grid.ControlData.GridVertical.Option == 0)
		{
			foreach (Cell cell in Grid.Cells)
			{
				cell.ZScale = 1;
				cell.iGVC = (int)CellLocation.Bulk;
				cell.KL = 1;
			}
			HydroModule.ISETGVC = 1;
		}
		else
		{
			foreach (Cell cell in Grid.Cells)
			{
				// KL 0 is raised to 1 without touching ZScale or iGVC.
				if (cell.KL == 0)
				{
					cell.KL = 1;
				}
				else if (cell.KL != 1)
				{
					// ZScale stretches the KC − KL + 1 layers to the full column. Example: KC 10
					// with KL 4 gives 10 / 7 ≈ 1.43. The float cast keeps the fraction.
					cell.ZScale = Grid.KC / (float)(Grid.KC - cell.KL + 1);
					cell.iGVC = (int)CellLocation.Active;
				}
				else
				{
					cell.ZScale = 1;
					cell.iGVC = (int)CellLocation.Bulk;
				}
			}
			HydroModule.ISETGVC = 0;
		}
	}


	#region EVENTS ----

	/// <summary>
	/// Event for notifing when values in the object has changed.
	/// </summary>
	public event System.EventHandler<System.EventArgs> OnChanged;


	public void AddObject(Object obj)
	{
		m_objects.Add(obj);
	}

	#endregion

	#region Disposable

	public void Dispose()
	{
		// clear boundary condistion data
		PSER = null;
		QSER = null;
		QWRSR = null;
		SSER = null;
		TSER = null;
		SFLSR = null;
		TXSER = null;
		TXDRY = null;
		TXWET = null;
		SDSER = null;
		SNSER = null;
		GWSER = null;
		HARSER = null;
		
		if (BoundaryConditionRepository != null)
			BoundaryConditionRepository.Tides = null;
		
		FLOWTABLE = null;
		QCTLSER = null;
		HYDSTR = null;
		QCTRULES = null;
	}

	#endregion Disposable



	/// <summary>
	/// Sets the model time step from NTSPTC and the current global run period.
	/// </summary>
	/// <remarks>
	/// Call when the model is switched (before or after the new JSON is loaded).
	/// </remarks>
	public void UpdateTimeStep()
	{
		var timing = JsonInputData.RunControl.Timing;
		var solutionMethod = HydroModule.ControlData.SolutionMethod;

		// Example: RefTimePeriod 86400 with NTSPTC 2880 gives 30. An NTSPTC below 1 is treated as
		// 1.
		solutionMethod.TimeStep = timing.RefTimePeriod / Math.Max(1, timing.NTSPTC);
	}

	/// <summary>
	/// Recovers NTSPTC from the model's existing time step and run period. Used after reading
	/// a legacy efdc.inp/jnp, which carry the time step but not the output interval.
	/// </summary>
	public void UpdateNTSPTC()
	{
		var timing = JsonInputData.RunControl.Timing;
		var solutionMethod = HydroModule.ControlData.SolutionMethod;
		// A zero or negative time step leaves NTSPTC untouched.
		if (solutionMethod.TimeStep <= 0)
			return;

		// Inverse of UpdateTimeStep: 86400 / 30 gives 2880, rounded and never below 1.
		timing.NTSPTC = Math.Max(1, (int)Math.Round(timing.RefTimePeriod / solutionMethod.TimeStep));
	}

	public bool isEvralixWebsiteModel(ref string info)
	{
		return _demoModelChecks.isEvralixWebsiteModel(ref info);
	}
}
}
