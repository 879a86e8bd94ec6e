using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Fields;
using NetTopologySuite.IO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Serialization;
using Color = System.Drawing.Color;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Container with all EFDCPlus data.
    /// </summary>
    public partial class Model : IDisposable
    {
        #region Public Variables

        public Stopwatch watch = new Stopwatch();
        public string Hash = "";

        /// <summary>
        /// the previous RunID, used by the Run window to temporarily hold on to the true RunID while the user makes edits
        /// </summary>
        public string PreviousRunID = "";
        /// <summary>
        /// the previous RunTitle, used by the Run window to temporarily hold on to the true RunTitle while the user makes edits
        /// </summary>
        public string PreviousRunTitle = "";
        /// <summary>
        /// the previous ProjectTitle, used by the Run window to temporarily hold on to the true ProjectTitle while the user makes edits
        /// </summary>
        public string PreviousProjectTitle = "";
        /// <summary>
        /// the identifier of this particular model run, will be displayed in a list when the user goes to open another run
        /// </summary>
        public string RunID = "New Model";
        /// <summary>
        /// the user-entered title of this particular model, will be displayed in a list when the user goes to open another run
        /// </summary>
        public string RunTitle = "New EFDC+ Model";
        /// <summary>
        /// user-entered project title
        /// </summary>
        public string ProjectTitle = "";

        public ModelManager Manager = new ModelManager();

        /// <summary>
        /// Which EE version this model should use
        /// </summary>
        public string EEVersion = "EEMS10";

        /// <summary>
        /// Which version of the underlying Project structure was this created
        /// </summary>
        public float ProjEEVer = EFDC_Data.Version;

        /// <summary>
        /// Formerly called UseEVRALIXFormat
        /// Determines how EFDC+ writes local output and restart files. Set to 1 if a binary EVRALIX format is preferred.
        /// </summary>
        [System.Text.Json.Serialization.JsonInclude]
        public bool IsEFDC_EVRALIX = true; // 0 - original, 1 - EVRALIX

        /// <summary>
        /// Bottom Relationship Options
        /// 1 = 𝜏= 𝜌𝐶𝐷𝑢2. This is the recommended option in the free surface version
        /// 2 = 𝜏= 𝜌𝐶𝑓𝑅𝑒𝑢𝑅/𝐷
        /// 3 = 𝜏= 𝜌𝑔𝑛𝒉2/𝐷 1/3 . This is the recommended option in the rigid lid version.
        /// </summary>
        public int NSTYPE = 3;

        /// <summary>
        /// advanced user option, output hydrodynamics renormalized every NSHOWR timesteps
        /// </summary>
        public long NSHOWR = 1000L;

        /// <summary>
        /// advanced user option, print max hydrodynamics diagnostics every ISHPRT timesteps
        /// </summary>
        public long ISHPRT = 50L;

        /// <summary>
        /// Minimum surface elevation allowed in the simulation (-500 m).
        /// </summary>
        public float ZSSMIN = -500f;

        /// <summary>
        /// Maximum surface elevation allowed in the simulation (1000 m).
        /// </summary>
        public float ZSSMAX = 1000f;

        /// <summary>
        /// Maximum free surface acceleration in a timestep, used to check instability in the simulation (1000 m/s²).
        /// </summary>
        public float SSALMAX = 1000f;

        /// <summary>
        /// path to the model executable Debug.mod_path, release.mod_path
        /// </summary>
        public string WorkPath { get; set; } = "";

        [System.Text.Json.Serialization.JsonInclude]
        public string AnalysisPath = "";

        public string Run_Log = "";

        #region Lateral Hydrodynamics Forcing
        /// <summary>
        /// compares against NBCSP, but it appears both forcings need to be set to "on" to work
        /// </summary>
        public bool[] IsForceBC = new bool[3];

        // desired outputs
        public int LPOpt = 1; //print velocity flags 1 or 2
        public int IJin = 1;  // 2D plot to IJ out

        /// <summary>
        /// path to custom DrapeFile, only needed if some of the cells are 2D layered outside of the web
        /// </summary>
        public string DrapeFile = "";

        /// <summary>
        /// should transport go through the W direction?
        /// 0 or 1
        /// </summary>
        public int[] ISTRAN = new int[9] { 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// per-constituent switch, EFDC TVD or first-order upwind
        /// 1 = smolarkevitch
        /// 0 = upwind
        /// 2, use only ULTIMATE as limiter, 3, use both ULTIMATE and MACHO as limiter
        /// </summary>
        public int[] ISTOPT = new int[9] { 1, 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>        
        /// active cell indication when cell dried in the past 
        /// 0 = current scheme to determine if Jgc is wet by plogging into the continuity equation
        /// 1 = always treat Jgc as wet 
        /// </summary>
        public int[] ISCDCA = new int[9] { 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// Temporal discretization time weighting adjustment factor
        /// e.g. ISADAC(9)=1,1,2,1,1,2,1,1,2
        /// 0 = no 2-DT (time weighted) adjustment;
        /// 1 = 2-DT weighted;                     
        /// 2 = NOT in use, same as 0             
        /// </summary>
        public int[] ISADAC = new int[9] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };

        /// <summary>
        /// 0 = first order upwind FCT                
        /// 1 = high order FCT w/flux restraint on outflows   
        /// </summary>
        public int[] ISFCT = new int[9] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };

        /// <summary>
        /// time splitting approach  
        /// 0 = No time splitting, total/complete flux computed  
        /// 1 = Use time splitting approach, complete flux computed  
        /// </summary>
        public int[] ISPLIT = new int[9] { 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// horizontal diffusion scheme  
        /// </summary>
        public int[] ISADAH = new int[9] { 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// Vertical transport scheme
        /// EE GUI only uses [0] - which applies to all constituents?
        /// OPTION(1) => 0:ULTIMATE & 1:ULTIMATE QUICKEST       
        /// OPTION(2) => 0:SPLIT W/S AMD 1:IMPLICIT  
        /// OPTION(3) => 0:PURE 1ST ORDER W IMPLICIT  
        /// </summary>
        public int[] ISADAV = new int[9] { 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        #endregion

        #region Hydrodynamics
        /// <summary>
        /// wind terms, values from EE-CE-QUAL-ICM
        /// </summary>
        public double WDRAG2 = 20.0;
        public double CDRAG1 = 0.001;
        public double CDRAG2 = 0.0025;
        #endregion

        #region Salt and Temp Transport
        protected int m_NDYE = 1;

        /// <summary>
        /// ISEDEFF[7] in old code
        /// </summary>
        public int[] NCSER = new int[10];  // Dye concentration data count
        #endregion

        #region Calibration
        /// <summary>
        /// Secchi calibration factor
        /// </summary>
        public double BSC = 1.0;
        #endregion

        #region Advanced Params
        /// <summary>
        /// when to start learning the time weighting coefficient, units are deltaT/timestep for SATINI
        /// </summary>
        public double TEMO = 20.0;

        /// <summary>
        /// source of steady transport;  only in effect if and when SATINI = 1 at the very start of the initial run
        /// </summary>
        public double HEQT = 0.000001;

        /// <summary>
        /// maximum convection flux allowed expressed in terms of a fractional volume of the water volume used in the transport calculations.
        /// is freaky dangerous to modify
        /// </summary>
        public double volVEL_MAX = 1.0;

        /// <summary>
        /// volume depth cutoff, same as "cell depth cutoff for transport" from EE
        /// this uses the minimum depth LDMIN, aka already displayed depth cutoff from the grid;
        /// also assumes balancing interface.f is loaded (as opposed to depth_adjustment.f or new_interface.f)
        /// </summary>
        public double volDEP_MIN = 3.0;
        #endregion

        #region Ice
        /// <summary>
        /// drag coefficient for sheared sea ice under wind stress
        /// </summary>
        public double CDICE = 0.001;

        /// <summary>
        /// angle from wind to sea ice
        /// </summary>
        public double ROTA = 1.0;  //(ice allowed to rotate? 1 = yes, 0 = no)
        #endregion

        /// <summary>
        /// listening stations, saved here for convenience
        /// </summary>
        public List<Parameters> ActiveParameters = new List<Parameters>();

        /// <summary>
        /// project NC extents, saved here for convenience
        /// </summary>
        public Timing Timing = new Timing();

        // configures when results will start captures, what their time units are
        public Restart Restart = new Restart();

        public List<Station> CalTS = new List<Station>();
        public List<Station> CalCP = new List<Station>();
        public List<Station> CalHF = new List<Station>();
        public List<Station> CalVP = new List<Station>();
        public List<Station> CalFlux = new List<Station>();
        public List<Station> CalTrack = new List<Station>();

        /// <summary>
        /// user's saved plots
        /// </summary>
        public List<SavedPlot> SavedPlots_2DH = new List<SavedPlot>();
        public List<SavedPlot> SavedPlots_3D = new List<SavedPlot>();
        public List<SavedPlot> SavedPlots_3DH = new List<SavedPlot>();
        public List<SavedPlot> SavedPlots_LP = new List<SavedPlot>();
        public List<SavedPlot> SavedPlots_2DV = new List<SavedPlot>();

        /// <summary>
        /// should reference the ID of the lastly created Parameters class, used to add parameters for calibration
        /// </summary>
        public Calibration Calibration = new Calibration();

        // mostly used by QAQC runs, this is the base folder of the entire project such that
        //  we can find dll[s] and other support files for running the model, even when the data is in a different folder
        public string originalFolder = "";

        #region Return Info
        public EFDCLayerManager TSLayers = new EFDCLayerManager(null);
        public EFDCLayerManager VPLayers = new EFDCLayerManager(null);
        public EFDCLayerManager LPLayers = new EFDCLayerManager(null);
        public EFDCLayerManager VSLayers = new EFDCLayerManager(null);
        #endregion

        //List of Cells or station id selected
        public System.Collections.Generic.List<Cell> ListSelCells = new List<Cell>();

        public float SecchiFactor = 1.8f; //this is used to adjust secchi value: secchi(substitute water clarity)=secchi*Factor. 

        public float IrradianceDepth = 2f;

        #region Boundary Conditions
        public List<WSELDataSeries> PSER = new List<WSELDataSeries>();
        public List<FlowDataSeries> QSER = new List<FlowDataSeries>();
        public List<WithdrawlReturnDataSeries> QWRSR = new List<WithdrawlReturnDataSeries>();
        public List<TransportDataSeries> SSER = new List<TransportDataSeries>();
        public List<TransportDataSeries> TSER = new List<TransportDataSeries>();
        public List<ConcentrationDataSeries> SFLSR = new List<ConcentrationDataSeries>();   //Shellfish (POM)
        public List<ConcentrationDataSeries> DSER = new List<ConcentrationDataSeries>();
        public List<ConcentrationDataSeries> TXSER = new List<ConcentrationDataSeries>();
        public List<ConcentrationDataSeries> TXDRY = new List<ConcentrationDataSeries>();
        public List<ConcentrationDataSeries> TXWET = new List<ConcentrationDataSeries>();
        public List<ConcentrationDataSeries> SDSER = new List<ConcentrationDataSeries>();
        public List<ConcentrationDataSeries> SNSER = new List<ConcentrationDataSeries>();
        public List<GroundwaterDataSeries> GWSER = new List<GroundwaterDataSeries>();
        public List<HarmonicDataSeries> HARSER = new List<HarmonicDataSeries>();
        public List<Harmonics> Tides = new List<Harmonics>();
        public List<LookupTableDataSeries> FLOWTABLE = new List<LookupTableDataSeries>();
        public List<ControlDataSeries> QCTLSER = new List<ControlDataSeries>();
        public List<HydraulicStructure> HYDSTR = new List<HydraulicStructure>();
        public List<ControlRules> QCTRULES = new List<ControlRules>();
        public List<BoundaryGroup> BcGroupLevel = new List<BoundaryGroup>();
        public List<BoundaryGroup> BcGroupFlow = new List<BoundaryGroup>();
        public List<BoundaryGroup> BcGroupWR = new List<BoundaryGroup>();
        public List<BoundaryGroup> BcGroupStruct = new List<BoundaryGroup>();
        public List<BoundaryGroup> BcGroupJet = new List<BoundaryGroup>();
        #endregion

        protected List<object> m_objects = new List<object>();

        #endregion

        #region Constructors
        /// <summary>
        /// Every module is built with a reference to this model, so each can read grid and count
        /// settings from it.
        /// </summary>
        public Model(string eeVersion, DateTime releaseDate)
        {
            //Create navigation view objects
            Grid = new Grid(this);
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

            SaltModule = new SalinityModule(this);
            TempModule = new TemperatureModule(this);
            DyeModule = new DyeModule(this);
            SFLModule = new ShellfishModule(this);
            ZoopModule = new ZooplanktonModule(this);
            SedimentModule = new SedimentModule(this);
            SedimentBed = new SedimentBed(this);
            SedORG = new SedOrigModule(this);
            SedZLJ = new SedZLJModule(this);
            SedSUS = new SedimentsWC(this);
            SedIO = new SedimentBedIO(this);
            ToxicModule = new ToxicModule(this);
            IceModule = new IceModule(this);
            LPTModule = new LPTModule(this);
            WQModule = new WaterQualityModule(this);
            WaveModule = new WaveModule(this);
            HabitatModule = new HabitatModule(this);
            MHK = new MHKModule(this);
            Cyclone = new CycloneModule(this);
            Results = new EFDC_Results(this);

            // The ID comes from the current clock ticks, so two models created within the same
            // tick get the same ID.
            this.ID = DateTime.Now.Ticks;
            settingFormInfo = new SettingFormInfo();

            EEVersion = eeVersion;
            EERelease = releaseDate;
        }

        /// <summary>
        /// After creating a parameter, use this method to resize boundary condition arrays if there is an associated series already loaded.
        /// </summary>
        public void ResizeBoundaryArrays(int nDYE, int nSED, int nSND, int nTOX)
        {
            // These two series kinds take the model itself and read its counts, so the count
            // fields must already hold the new values when this runs.
            foreach (GroundwaterDataSeries g in GWSER)
            {
                g.ResizeArrays(this);
            }

            foreach (WithdrawlReturnDataSeries q in QWRSR)
            {
                q.ResizeArrays(this);
            }

            foreach (BoundaryGroup bg in BcGroupLevel)
            {
                // Level groups pass 2 as the last argument while every other group kind passes 1;
                // keep that split when adding another group list.
                bg.ResizeArrays(nDYE, nSED, nSND, nTOX, 2);
            }
            foreach (BoundaryGroup bg in BcGroupFlow)
            {
                bg.ResizeArrays(nDYE, nSED, nSND, nTOX, 1);
            }
            foreach (BoundaryGroup bg in BcGroupWR)
            {
                bg.ResizeArrays(nDYE, nSED, nSND, nTOX, 1);
            }
            foreach (BoundaryGroup bg in BcGroupStruct)
            {
                bg.ResizeArrays(nDYE, nSED, nSND, nTOX, 1);
            }
            foreach (BoundaryGroup bg in BcGroupJet)
            {
                bg.ResizeArrays(nDYE, nSED, nSND, nTOX, 1);
            }
        }

        /// <summary>
        /// If the counts of sediments have changed, call this to resize the arrays
        /// </summary>
        public void ResizeModuleArrays(int nDYE, int nSED, int nSND, int nTOX)
        {
            //if the simulationn has no dye then we need to set the dye parameter to 1.
            if (nDYE < 1)
                nDYE = 1;

            // Stores the clamped dye count, so m_NDYE is at least 1 after this method even when
            // the caller passed zero or a negative count.
            m_NDYE = nDYE;
            m_NSED = nSED;
            m_NSND = nSND;
            m_NTOX = nTOX;

            // The count fields are set before this call because the groundwater and
            // withdrawal/return series resize by reading this model rather than the arguments.
            ResizeBoundaryArrays(nDYE, nSED, nSND, nTOX);

            // Sediment arrays are sized from the current grid cell count, so the grid must already
            // reflect any cell changes before this runs.
            ResizeSediments(Grid.LC, nSED, nSND);

            if (IsToxicsOn && ToxicModule != null)
                ToxicModule.ResizeArrays();

            if (IsWaveOn && this.WaveModule != null)
                WaveModule.ResizeArray(Grid.LC);
        }

        /// <summary>
        /// Only allocates a module's arrays when its IC is still null, so modules that already hold
        /// initial conditions keep their values.
        /// </summary>
        private void ResizeICs()
        {
            if (IsSalinityOn && SaltModule.IC == null)
            {
                SaltModule.ResizeArrays();
            }

            if (IsTemperatureOn && TempModule.IC == null)
            {
                TempModule.ResizeArrays();
            }

            if (IsDyeOn && DyeModule.IC == null)
            {
                DyeModule.ResizeArrays();
            }

            if (IsCohesiveOn || IsNoncohesiveOn)
            {
                if (SedimentModule.IC == null)
                {
                    // Zero sediment or sand counts are raised to 1 through the NSED and NSND
                    // properties, which changes the model's stored counts as well as the
                    // allocation size.
                    if (NSED == 0)
                    {
                        NSED = 1;
                    }
                    if (NSND == 0)
                    {
                        NSND = 1;
                    }

                    // The ZLJ variant also needs the bedload cutoff, so it goes through a separate
                    // overload.
                    if (SedimentModule.IsSedZLJ)
                    {
                        SedimentModule.ResizeArrays(Grid.LC, KB, NSED, NSND, SedZLJ.Bedload_Cutoff);
                    }
                    else
                    {
                        SedimentModule.ResizeArrays(Grid.LC, KB, NSED, NSND);
                    }

                    if (SedimentBed != null)
                    {
                        SedimentBed.ResizeArrays(Grid.LC, KB, NSXD);
                    }
                    if (SedZLJ != null)
                    {
                        SedZLJ.ResizeArray();
                    }
                }
            }

            if (IsToxicsOn && ToxicModule.IC == null)
            {
                ToxicModule.ResizeArrays();
            }

            if (IsWaterQualityOn && WQModule.IC == null)
            {
                WQModule.ResizeArrays();
            }

            if (IsWaveOn  && WaveModule.WaveCells == null)
            {
                WaveModule.ResizeArray(Grid.LC);
            }
        }

        /// <summary>
        /// Layer count comes from Grid.KC; call this after the grid's layer count changes so
        /// domain, boundary, calibration, sediment, toxic and water quality arrays all match.
        /// </summary>
        public void ResizeWCLayers()
        {
            var nLayers = Grid.KC;

            // Domain
            if (SaltModule != null)
                SaltModule.ResizeWCLayers(nLayers);
            if (TempModule != null)
                TempModule.ResizeWCLayers(nLayers);
            if (DyeModule != null)
                DyeModule.ResizeWCLayers(nLayers);
            if (SFLModule != null)
                SFLModule.ResizeWCLayers(nLayers);
            if (ZoopModule != null)
                ZoopModule.ResizeWCLayers(nLayers);

            // BCs
            foreach (var item in QSER)
                item.ResizeWCLayers(nLayers);
            foreach (var item in SSER)
                item.ResizeWCLayers(nLayers);
            foreach (var item in TSER)
                item.ResizeWCLayers(nLayers);
            foreach (var item in DSER)
                item.ResizeWCLayers(nLayers);
            foreach (var item in FLOWTABLE)
                item.ResizeWCLayers(nLayers);

            // Calibration
            foreach (var item in SDSER)
                item.ResizeWCLayers(nLayers);
            foreach (var item in SNSER)
                item.ResizeWCLayers(nLayers);

            // Sediment module
            if (SedimentModule != null)
                SedimentModule.ResizeWCLayers(nLayers, NSED, NSND);

            // Toxic module
            if (ToxicModule != null)
            {
                // Toxic series are resized only when the toxic module exists.
                foreach (var item in TXSER)
                    item.ResizeWCLayers(nLayers);
                // Dry and wet deposition series always get a single layer, whatever the grid's
                // layer count.
                foreach (var item in TXDRY)
                    item.ResizeWCLayers(1);
                foreach (var item in TXWET)
                    item.ResizeWCLayers(1);
                ToxicModule.ResizeWCLayers();
            }

            if (WQModule != null)
                WQModule.ResizeWCLayers(nLayers);
        }

        /// <summary>
        /// Called by the ResizeSpatialData method when grid complies are
        /// changed.  This method will properly resize the array values for
        /// applicable constituants.
        /// </summary>
        /// <param name="newLC"></param>
        /// <param name="newNSED"></param>
        /// <param name="newNSND"></param>
        public void ResizeSediments(int newLC, int newNSED, int newNSND)
        {
            // The new counts are stored even when sediment is off, so later sediment allocation
            // uses them.
            m_NSED = newNSED;
            m_NSND = newNSND;

            //Handel the cell adjustment for the Group 
            if (IsSedimentOn)
            {
                // KB is clamped to at least 1 so the bed arrays always have one layer when
                // sediment is on.
                m_KB = m_KB < 1 ? 1 : m_KB;

                if (SedimentModule != null)
                {
                    if (SedimentModule.IsSedZLJ)
                    {
                        SedimentModule.ResizeArrays(Grid.LC, m_KB, m_NSED, m_NSND, SedZLJ.Bedload_Cutoff);
                    }
                    else
                    {
                        SedimentModule.ResizeArrays(newLC, m_KB, m_NSED, m_NSND);
                    }
                }

                // The bed is resized with NSXD rather than the sediment and sand counts passed in.
                if (SedimentBed != null)
                {
                    SedimentBed.ResizeArrays(newLC, m_KB, NSXD);
                }

                if (SedZLJ != null)
                {
                    SedZLJ.ResizeArray();
                }
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Called by ModelManager, which is called when
        /// 1) This Model is newly created. Preload_Model, Preliminary_Model.        
        /// 2) Parameters.cs: SaveConfig checked
        /// </summary>
        public void Changed(Object sender, EventArgs e)
        {
            if (OnChanged != null)
            {
                OnChanged(this, null);
            }
        }

        /// <summary>
        /// Converts the Measurement Units in the model to the
        /// new mode.  Model could be displayed in Metric
        /// or US Customary.
        /// </summary>
        /// <param name="unit_system"></param>
        public void ChangeUnitSystem(UnitConversion.UnitSystem unit_system)
        {
            // Returning early when the unit system is unchanged keeps parameters from being
            // converted a second time.
            if (m_unit == unit_system)
                return;

            m_unit = unit_system;

            if (Parameters != null)
                Parameters.ChangeUnitSystem(unit_system);
        }

        /// <summary>
        /// Called from MapWindow when "Remove Cell" menu item is clicked.
        /// </summary>
        public void RemoveGridCells()
        {
            Grid.DeleteCells();
            // Indices are refreshed only when the deletion actually changed the cell map.
            if (Grid.IsCellMapChanged)
            {
                UpdateCellIndices();
            }
        }

        /// <summary>
        /// Reads cell indices for every boundary group kind; UpdateCellIndices below refreshes them
        /// after the grid changes.
        /// </summary>
        public virtual void GetCellIndices()
        {
            foreach (BoundaryGroup bg in BcGroupLevel)
            {
                bg.GetCellIndices();
            }
            foreach (BoundaryGroup bg in BcGroupFlow)
            {
                bg.GetCellIndices();
            }
            foreach (BoundaryGroup bg in BcGroupWR)
            {
                bg.GetCellIndices();
            }
            foreach (BoundaryGroup bg in BcGroupStruct)
            {
                bg.GetCellIndices();
            }
            foreach (BoundaryGroup bg in BcGroupJet)
            {
                bg.GetCellIndices();
            }
        }

        /// <summary>
        /// Every boundary group, module, result set and field that holds cell references is
        /// refreshed here; a new holder must be added to this list or its indices go stale after
        /// cells are removed.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            #region Boundary Conditions
            foreach (BoundaryGroup bg in BcGroupLevel)
            {
                bg.UpdateCellIndices();
            }
            foreach (BoundaryGroup bg in BcGroupFlow)
            {
                bg.UpdateCellIndices();
            }
            foreach (BoundaryGroup bg in BcGroupWR)
            {
                bg.UpdateCellIndices();
            }
            foreach (BoundaryGroup bg in BcGroupStruct)
            {
                bg.UpdateCellIndices();
            }
            foreach (BoundaryGroup bg in BcGroupJet)
            {
                bg.UpdateCellIndices();
            }
            #endregion

            #region Hydrodynamics
            if (HydroModule != null)
            {
                HydroModule.UpdateCellIndices();
            }
            if (AtmModule != null)
            {
                AtmModule.UpdateCellIndices();
            }
            if (WindModule != null)
            {
                WindModule.UpdateCellIndices();
            }
            if (GroundwaterModule != null)
            {
                GroundwaterModule.UpdateCellIndices();
            }
            #endregion

            #region Transport
            if (SaltModule != null)
            {
                SaltModule.UpdateCellIndices();
            }
            if (TempModule != null)
            {
                TempModule.UpdateCellIndices();
            }
            if (DyeModule != null)
            {
                DyeModule.UpdateCellIndices();
            }
            if (SFLModule != null)
            {
                SFLModule.UpdateCellIndices();
            }
            if (ZoopModule != null)
            {
                ZoopModule.UpdateCellIndices();
            }
            #endregion

            #region Sediment
            if (SedimentModule != null)
            {
                SedimentModule.UpdateCellIndices();
            }
            if (SedimentBed != null)
            {
                SedimentBed.UpdateCellIndices();
            }
            if (SedORG != null)
            {
                SedORG.UpdateCellIndices();
            }
            if (SedZLJ != null)
            {
                SedZLJ.UpdateCellIndices();
            }
            #endregion

            #region Toxic
            if (ToxicModule != null)
            {
                ToxicModule.UpdateCellIndices();
            }
            #endregion

            #region WaterQuality
            if (WQModule != null)
            {
                WQModule.UpdateCellIndices();
            }
            #endregion

            #region Ice
            if (IceModule != null)
            {
                IceModule.UpdateCellIndices();
            }
            #endregion

            #region Wave
            if (WaveModule != null)
            {
                WaveModule.UpdateCellIndices();
            }
            #endregion

            #region Habitat
            if (HabitatModule != null)
            {
                HabitatModule.UpdateCellIndices();
            }
            #endregion

            if (this.WQModule.SD != null)
            {
                WQModule.SD.UpdateCellIndices();
            }

            #region Results
            if (Results != null)
            {
                Results.UpdateCellIndices();
            }
            #endregion

            #region Fields
            if (Topo != null) { Topo.UpdateCellIndices(); }
            if (Roughness != null) { Roughness.UpdateCellIndices(); }
            if (Vegetation != null) { Vegetation.UpdateCellIndices(); }
            if (Seepage != null) { Seepage.UpdateCellIndices(); }
            if (Wind != null) { Wind.UpdateCellIndices(); }
            if (Pressure != null) { Pressure.UpdateCellIndices(); }
            if (Rainfall != null) { Rainfall.UpdateCellIndices(); }
            if (Evaporation != null) { Evaporation.UpdateCellIndices(); }
            if (WindShelter != null) { WindShelter.UpdateCellIndices(); }
            if (AtmShading != null) { AtmShading.UpdateCellIndices(); }
            if (SnowDepth != null) { SnowDepth.UpdateCellIndices(); }
            if (Snowfall != null) { Snowfall.UpdateCellIndices(); }
            if (IceThickness != null) { IceThickness.UpdateCellIndices(); }
            if (SedZLJ_ERate != null) { SedZLJ_ERate.UpdateCellIndices(); }
            #endregion
        }

        /// <summary>
        /// Return the EVRALIX.EFDC.Parameters.Parameter structure 
        /// associated with the "key" parameteter id value.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Parameter.Parameter GetParameter(Parameters key)
        {
            return Parameters.GetParameter(key);
        }

        /// <summary>
        /// This method is used to set values based on Spatial grid changes.  T
        /// This is called from PreMapWindow.cs when a new grid is loaded.
        /// </summary>
        public void UpdateModelLatLon()
        {
            // These starting values are replaced in both projection branches; when ISWGS84 is
            // neither 0 nor 1, zone stays at UTMZ, so no prompt appears and Longitude and Latitude
            // keep their old values.
            double lon = UTMZ, lat = UTMZ;
            int zone = UTMZ;

            // Centre of the grid extent, e.g. Xmin 400000 and Xmax 410000 give 405000.
            double utmX = 0.5 * (Grid.Xmin + Grid.Xmax);
            double utmY = 0.5 * (Grid.Ymin + Grid.Ymax);

            // With ISWGS84 set to 1 the grid coordinates are already longitude and latitude, so
            // the centre is used as is.
            if (Grid.ISWGS84 == 1)
            {
                Longitude = utmX;
                Latitude = utmY;
                zone = Common.Mapping.Projection.UtmZone(utmX, utmY);
            }
            else if (Grid.ISWGS84 == 0)
            {
                // The grid centre is converted from UTM using the model's current zone, then the
                // zone is recomputed from the result.
                Common.Mapping.Projection prj = new Common.Mapping.Projection();
                prj.Zone = UTMZ;
                prj.UTM_2_Geo(utmX, utmY, out lon, out lat);
                Longitude = lon;
                Latitude = lat;
                zone = Common.Mapping.Projection.UtmZone(lon, lat);
            }


            var absZone = Math.Abs(zone);
            // Asks the user only when the computed zone differs from UTMZ and its magnitude is at
            // most 60; the absolute value lets southern, negative zones through.
            if (zone != UTMZ && (absZone >= 0 && absZone <= 60))//zones outside 0-60 are excluded
            {
                string msg = string.Format("This grid is set to UTM Zone {0}, but EE specifies it as UTM Zone {1}.\nWould you like to reset the UTM Zone for this grid?", UTMZ, zone);
                // UTMZ is changed only on a Yes answer; otherwise the model keeps its zone even
                // though it disagrees with the grid centre.
                if (DialogService.Show(msg, "Projection Information", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    UTMZ = zone;
                }
            }

            // Stations are filled after the zone question so they receive the newly computed
            // centre.
            UpdateTSStationLatLon();
        }

        /// <summary>
        /// This method is used to set values based on Spatial grid changes.  T
        /// This is called from PreMapWindow.cs when a new grid is loaded.
        /// </summary>
        private void UpdateTSStationLatLon()
        {
            // Any station with both coordinates exactly 0 is treated as unset and moved to the
            // grid centre, so a station really located at 0,0 is overwritten too.
            try
            {
                for (int n = 0; n < WindModule.WSER.Count; n++)
                {
                    if (WindModule.WSER[n].Longitude == 0.0 && WindModule.WSER[n].Latitude == 0.0)
                    {
                        WindModule.WSER[n].Longitude = this.Longitude;
                        WindModule.WSER[n].Latitude = this.Latitude;
                    }
                }

                for (int n = 0; n < AtmModule.ASER.Count; n++)
                {
                    if (AtmModule.ASER[n].Longitude == 0.0 && AtmModule.ASER[n].Latitude == 0.0)
                    {
                        AtmModule.ASER[n].Longitude = this.Longitude;
                        AtmModule.ASER[n].Latitude = this.Latitude;
                    }
                }

                for (int n = 0; n < PSER.Count; n++)
                {
                    if (PSER[n].Longitude == 0.0 && PSER[n].Latitude == 0.0)
                    {
                        PSER[n].Longitude = this.Longitude;
                        PSER[n].Latitude = this.Latitude;
                    }
                }

                for (int n = 0; n < FLOWTABLE.Count; n++)
                {
                    if (FLOWTABLE[n].Longitude == 0.0 && FLOWTABLE[n].Latitude == 0.0)
                    {
                        FLOWTABLE[n].Longitude = this.Longitude;
                        FLOWTABLE[n].Latitude = this.Latitude;
                    }
                }

                for (int n = 0; n < QSER.Count; n++)
                {
                    if (QSER[n].Longitude == 0.0 && QSER[n].Latitude == 0.0)
                    {
                        QSER[n].Longitude = this.Longitude;
                        QSER[n].Latitude = this.Latitude;
                    }
                }

                for (int n = 0; n < QWRSR.Count; n++)
                {
                    if (QWRSR[n].Longitude == 0.0 && QWRSR[n].Latitude == 0.0)
                    {
                        QWRSR[n].Longitude = this.Longitude;
                        QWRSR[n].Latitude = this.Latitude;
                    }
                }

                // Salinity and temperature series are filled only when their switch is on and the
                // module exists; dye and toxic series only when their switches are on.
                if (IsSalinityOn && SaltModule != null)
                {
                    SetLocation(SSER, this.Longitude, this.Latitude);
                }

                if (IsTemperatureOn && TempModule != null)
                {
                    SetLocation(TSER, this.Longitude, this.Latitude);
                }

                if (IsDyeOn)
                {
                    SetLocation(DSER, this.Longitude, this.Latitude);
                }

                if (IsToxicsOn)
                {
                    for (int n = 0; n < TXSER.Count; n++)
                    {
                        if (TXSER[n].Longitude == 0.0 && TXSER[n].Latitude == 0.0)
                        {
                            TXSER[n].Longitude = this.Longitude;
                            TXSER[n].Latitude = this.Latitude;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception ends the update at that point; stations handled before the failure
                // keep their new coordinates and the rest are left untouched.
                Console.Write("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// sets latlng for all inputs in a list, used by UpdateTSStationLatLon
        /// </summary>
        public void SetLocation<T>(List<T> series, double lng, double lat) where T : EFDC_DataSeries
        {
            // A null list is skipped, and an empty list leaves nothing to change.
            if (series != null)
            {
                for (int n = 0; n < series.Count; n++)
                {
                    if (series[n].Longitude == 0.0 && series[n].Latitude == 0.0)
                    {
                        series[n].Longitude = lng;
                        series[n].Latitude = lat;
                    }
                }
            }
        }
        #endregion
    }
}
