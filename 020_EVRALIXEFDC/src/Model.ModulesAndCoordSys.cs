/*
 * Holds the model's process modules, input field references, run-wide switches and counts, and
 * converts between the stored projection settings and ProjNet coordinate systems. Most on/off
 * switches are properties over slots of the ISTRAN array. Turning one on writes its slot and
 * creates the matching module with this model as argument if it is null; most of them also set the
 * same slot of Restart.ISCI and Restart.ISCO. Count properties such as NDYE, NSFL, NZOOP and
 * NALGAE only reach a module when the matching switch is already on. GetCoordSys and SetCoordSys
 * translate in both directions through Grid.ISWGS84 and UTMZ.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Text.Json.Serialization;
using ProjNet.CoordinateSystems;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;


namespace EVRALIX.EFDC
{
    [Serializable]
    public partial class Model : IDisposable
    {
        //Classes
        public long ID;
        /// <summary>
        /// Many of these modules stay null until the matching Is...On setter or count property
        /// creates them. Turning a switch off never sets a module back to null, so code that reads
        /// a module must still check the switch, not just whether the module exists.
        /// </summary>
        public HydrodynamicModule HydroModule { get; set; }
        public AtmosphericModule AtmModule;
        public WindModule WindModule;
        public TemperatureModule TempModule { get; set; }
        public SalinityModule SaltModule;
        public DyeModule DyeModule;
        public ShellfishModule SFLModule;
        public ZooplanktonModule ZoopModule;
        public PhytoplanktonModule PhytoModule;
        public SedimentModule SedimentModule;
        public SedimentBed SedimentBed;
        public SedOrigModule SedORG;
        public SedZLJModule SedZLJ;
        public SedimentsWC SedSUS;
        public SedimentBedIO SedIO;
        public ToxicModule ToxicModule;
        public IceModule IceModule;
        public LPTModule LPTModule;
        public WaterQualityModule WQModule;
        public WaveModule WaveModule;
        public HabitatModule HabitatModule;
        public Dummy Dummy;
        public EFDC_Linkage Linkage;
        public NetCDF NetCDFBase;
        public Array_Out ArrayOutBase;
        public ModChan ModChan;
        public MHKModule MHK;
        public PropWashModel PropWash;
        public CycloneModule Cyclone;

        /// <summary>
        /// Backing store for Units; only the getter reads it here.
        /// </summary>
        protected EVRALIX.Common.UnitConversion.UnitSystem m_unit;
        public EVRALIX.Common.UnitConversion.UnitSystem Units
        {
            get { return m_unit; }
            // Assigning Units does not write m_unit directly; the new system goes through
            // ChangeUnitSystem.
            set { this.ChangeUnitSystem(value); }
        }

        public Form Form;
        public Thread ModelThread;

        public bool ThreadCancelled;

        public DateTime ProjVersion;
        [JsonInclude]
        public bool IsEFDC_GVC;
        [JsonInclude]
        public bool IsEFDC_TT;
        public bool HasIceGVC;
        public bool HasIceEVRALIX;
        public bool HasIceTT;
        public int GenEVRALIX;
        /// <summary>
        /// This attribute applies to Latitude; the blank line between them does not separate it
        /// from that field.
        /// </summary>
        [JsonInclude]

        public double Latitude;
        [JsonInclude]
        public double Longitude;
        public bool UseWaveCells;
        public Fields.EfdcField Topo;
        public Fields.EfdcField Roughness;
        public Fields.EfdcField Vegetation;
        public Fields.EfdcField Seepage;
        public Fields.EfdcField Wind;
        public Fields.EfdcField Pressure;
        public Fields.EfdcField Rainfall;
        public Fields.EfdcField Evaporation;
        public Fields.EfdcField WindShelter;
        public Fields.EfdcField AtmShading;
        public Fields.EfdcField SnowDepth;
        public Fields.EfdcField Snowfall;
        public Fields.EfdcField IceThickness;
        public Fields.EfdcField SedZLJ_ERate;
        public int TopoFlag;
        public int RoughnessFlag;
        public int VegetationFlag;
        public int SeepageFlag;
        public int WindFlag;
        public int PressureFlag;
        public int RainfallFlag;
        public int EvaporationFlag;
        public int WindShelterFlag;
        public int AtmShadingFlag;
        public int SnowFlag;
        public int SnowfallFlag;
        public int IceThicknessFlag;
        public int SedZLJ_ERateFlag;
        public int ICShow;
        public int JCShow;
        public DateTime EERelease;
        public int WriteOption;
        [JsonInclude]
        public bool IsMHKOn;
        public bool isAQModel;
        public int ISSFFARM;
        public int IZOOP;
        public float HOFF;
        public int NWSER;
        public int NASER;
        public int ISGWIT;
        public int ISCHAN;

        public int ISWAVE;
        public int ITIDASM;
        public int ISPERC;
        public int ISBODYF;
        public int ISPNHYDS;

        public int ISPROPWASH;

        public int NPBS;
        public int NPBW;
        public int NPBE;
        public int NPBN;
        public int MTIDE;
        public int NPFOR;
        public int NPFORT;
        public int NPSER;
        public double PDGINIT;
        public double WDRAG1;
        public int ISWSEDA;
        public int NLWSEDA;

        public int ISUVDA;
        public int NLUVDA;
        public int NUVSER;

        public int[] IWSEDA;
        public int[] JWSEDA;
        public int[] NWSESERA;
        public double[] TSWSEA;

        public int[] IUVDA;
        public int[] JUVDA;
        public int[] NUVSERA;
        public double[] TSUVDA;
        public double[] FSUVDA;
        public int[] IWUVDA;
        public int[] IRUVDA;
        public double[] RRUVDA;

        protected int m_NSED;
        protected int m_NSED2;
        public int NSED
        {
            get { return m_NSED; }
            set { m_NSED = value; }
        }

        /// <summary>
        /// NSED2 counts the cohesive classes plus one extra for each fast-settling class. The
        /// setter recomputes it from the sediment classes; the assigned value is not used.
        /// </summary>
        public int NSED2
        {
            get { return m_NSED2; }
            set
            {
                // The count starts at m_NSED, so set NSED before NSED2. Extra classes are only
                // counted when prop wash is on and both fraction_fast and fast_multiplier are
                // positive.
                m_NSED2 = m_NSED;
                if (this.IsPropWashOn && PropWash != null && PropWash.parms.fraction_fast > 0 && PropWash.parms.fast_multiplier > 0)
                {
                    for (int nn = 0; nn < m_NSED; nn++)
                    {
                        // Each class with SEDDIA below 65 and a positive settling rate adds one.
                        // The rate is DWS under SedZLJ and WSEDO otherwise. Example: NSED 3, two
                        // such classes, gives NSED2 5.
                        if (SedimentModule.Classes[nn].SEDDIA < 65)
                        {
                            if (SedimentModule.IsSedZLJ && SedimentModule.Classes[nn].DWS > 0)
                                m_NSED2++;
                            else if (!SedimentModule.IsSedZLJ && SedimentModule.Classes[nn].WSEDO > 0)
                                m_NSED2++;
                        }
                    }
                }
                SedimentModule.FastSettlingClasses = SedimentModule.Classes;
            }
        }

        protected int m_NSND;
        public int NSND
        {
            get { return m_NSND; }
            set { m_NSND = value; }
        }
        /// <summary>
        /// Total of cohesive and noncohesive classes, whether or not either transport switch is on.
        /// </summary>
        public int NSXD
        {
            get { return m_NSED + m_NSND; }
        }
        /// <summary>
        /// Counts only the classes whose transport switch is on. Example: NSED 3, NSND 2, cohesive
        /// on, noncohesive off, gives 3. With both switches off the result is 0.
        /// </summary>
        public int NSXDValid
        {
            get
            {
                if (IsCohesiveOn && IsNoncohesiveOn)
                    return m_NSED + m_NSND;
                else if (IsCohesiveOn && !IsNoncohesiveOn)
                    return m_NSED;
                else if (!IsCohesiveOn && IsNoncohesiveOn)
                    return m_NSND;
                else
                    return 0;
            }
        }
        /// <summary>
        /// Same selection as NSXDValid, but the cohesive part comes from m_NSED2, so fast-settling
        /// classes are included.
        /// </summary>
        public int NSXDValid2
        {
            get
            {
                if (IsCohesiveOn && IsNoncohesiveOn)
                    return m_NSED2 + m_NSND;
                else if (IsCohesiveOn && !IsNoncohesiveOn)
                    return m_NSED2;
                else if (!IsCohesiveOn && IsNoncohesiveOn)
                    return m_NSND;
                else
                    return 0;
            }
        }
        protected int m_NTOX;
        public int NTOX
        {
            get { return m_NTOX; }
            set { m_NTOX = value; }
        }

        /// <summary>
        /// The count is always stored. The dye module is touched only when ISTRAN[3] is set.
        /// </summary>
        public int NDYE
        {
            get { return m_NDYE; }
            set
            {
                m_NDYE = value;
                if (ISTRAN[3] > 0)
                {
                    // With dye on, a count of zero or less is raised to 1. A newly created
                    // DyeModule is built from this model and does not receive the count through
                    // this path.
                    if (m_NDYE < 1) m_NDYE = 1;
                    if (DyeModule == null) { DyeModule = new DyeModule(this); }

                    else DyeModule.NDYE = m_NDYE;
                }
            }
        }

        protected int m_NSFL;
        /// <summary>
        /// The count is always stored. The shellfish module is created or resized only when
        /// ISTRAN[4] is set.
        /// </summary>
        public int NSFL
        {
            get { return m_NSFL; }
            set
            {
                m_NSFL = value;

                if (ISTRAN[4] > 0)
                {
                    if (SFLModule == null) { SFLModule = new ShellfishModule(this); }

                    else SFLModule.NSF = m_NSFL;
                }
            }
        }

        protected int m_NZOOP;
        /// <summary>
        /// The count is always stored. The zooplankton module is created or resized only when IZOOP
        /// is positive.
        /// </summary>
        public int NZOOP
        {
            get { return m_NZOOP; }
            set
            {
                m_NZOOP = value;
                if (IZOOP > 0)
                {
                    if (ZoopModule == null) { ZoopModule = new ZooplanktonModule(this); }
                    else
                        ZoopModule.NZOOP = m_NZOOP;
                }
            }
        }

        protected int m_NALG;
        /// <summary>
        /// With water quality on, the phytoplankton module gets the new count. Existing zooplankton
        /// and shellfish modules then resize their per-algae arrays to the same count.
        /// </summary>
        public int NALGAE
        {
            get { return m_NALG; }
            set
            {
                m_NALG = value;
                if (IsWaterQualityOn)
                {
                    if (PhytoModule == null) { PhytoModule = new PhytoplanktonModule(this); }
                    else
                        PhytoModule.NALGAE = m_NALG;

                    if (ZoopModule != null)
                        ZoopModule.ResizeArraysGrazing(m_NALG);
                    if (SFLModule != null)
                        SFLModule.ResizeArraysAlgaes(m_NALG);
                }
            }
        }

        protected int m_KB;
        /// <summary>
        /// Bed layer count. Sediment arrays are resized only when the value changes and is
        /// positive. The order is SedimentModule first, then SedimentBed, then SedZLJ.
        /// SedimentModule must already exist, and under SedZLJ so must SedZLJ, because its
        /// Bedload_Cutoff is read.
        /// </summary>
        public int KB
        {
            get { return m_KB; }
            set
            {
                // m_KB is assigned before the resizes, so this.KB below already returns the new
                // value. Outside SedZLJ the cutoff argument is -1.
                if (m_KB != value)
                {
                    m_KB = value;
                    if (m_KB > 0)
                    {
                        if (SedimentModule.IsSedZLJ)
                            SedimentModule.ResizeArrays(Grid.LC, m_KB, this.m_NSED, m_NSND, SedZLJ.Bedload_Cutoff);
                        else
                            SedimentModule.ResizeArrays(Grid.LC, m_KB, this.m_NSED, m_NSND, -1);

                        if (SedimentBed != null)
                        {
                            SedimentBed.ResizeArrays(Grid.LC, this.KB, this.NSXD);
                        }
                        if (SedZLJ != null)
                        {
                            SedZLJ.ResizeArray();
                        }
                    }
                }
                // SedIO receives the value even when it did not change or is zero, because this
                // line sits outside the change check.
                if (SedIO != null) SedIO.KB = value;
            }
        }

        /// <summary>
        /// ISTRAN slots used by the switches here: 1 salinity, 2 temperature, 3 dye, 4 shellfish, 5
        /// toxics, 6 cohesive, 7 noncohesive, 8 water quality. Turning a switch on sets the same
        /// slot of Restart.ISCI and Restart.ISCO to 1; turning it off leaves those flags as they
        /// are.
        /// </summary>
        public bool IsSalinityOn
        {
            get { return ISTRAN[1] > 0; }
            set
            {
                ISTRAN[1] = value ? 1 : 0;
                if (value)
                {
                    if (SaltModule == null) SaltModule = new SalinityModule(this);
                    Restart.ISCI[1] = 1;
                    Restart.ISCO[1] = 1;
                }
            }
        }

        /// <summary>
        /// The getter is true when ISTRAN[2] is set, and also when any dye or toxic class has a
        /// positive volatilization option KL_Opt, even with ISTRAN[2] at 0.
        /// </summary>
        public bool IsTemperatureOn
        {
            get
            {
                if (ISTRAN[2] > 0)
                    return true;

                bool needsTemperature = false;
                if (DyeModule != null)
                {
                    for (int nn = 0; nn < DyeModule.Classes.Count; nn++)
                    {
                        if (DyeModule.Classes[nn].Volatil.KL_Opt > 0)
                        {
                            needsTemperature = true;
                            break;
                        }
                    }
                }
                if (ToxicModule != null)
                {
                    for (int nn = 0; nn < ToxicModule.Classes.Count; nn++)
                    {
                        if (ToxicModule.Classes[nn].vol.KL_Opt > 0)
                        {
                            needsTemperature = true;
                            break;
                        }
                    }
                }
                return needsTemperature;
            }
            // Turning temperature off also sets ISICE to 0. With ISTRAN[2] cleared, the getter can
            // still return true through a volatilizing dye or toxic class.
            set
            {
                ISTRAN[2] = value ? 1 : 0;
                if (value)
                {
                    if (TempModule == null) TempModule = new TemperatureModule(this);
                    Restart.ISCI[2] = 1;
                    Restart.ISCO[2] = 1;
                }
                else
                    ISICE = 0;
            }
        }

        /// <summary>
        /// Turning dye on raises the dye count to at least 1 before the module is created.
        /// </summary>
        public bool IsDyeOn
        {
            get { return ISTRAN[3] > 0; }
            set
            {
                ISTRAN[3] = value ? 1 : 0;
                if (value)
                {
                    if (m_NDYE < 1) m_NDYE = 1;
                    if (DyeModule == null) DyeModule = new DyeModule(this);
                    Restart.ISCI[3] = 1;
                    Restart.ISCO[3] = 1;
                }
                else
                    ISTRAN[3] = 0;
            }
        }

        public bool IsShellfishOn
        {
            get { return ISTRAN[4] > 0; }
            set
            {
                ISTRAN[4] = value ? 1 : 0;
                if (value)
                {
                    if (SFLModule == null) SFLModule = new ShellfishModule(this);
                    Restart.ISCI[4] = 1;
                    Restart.ISCO[4] = 1;
                }
            }
        }

        /// <summary>
        /// The getter also needs ISTRAN[2] and ISTRAN[8]. Setting it true while temperature or
        /// water quality is off still reads false.
        /// </summary>
        public bool IsZooplanktonOn
        {
            get { return ISTRAN[2] > 0 && ISTRAN[8] > 0 && IZOOP > 0; }
            set
            {
                IZOOP = value ? 1 : 0;
                if (value && ZoopModule == null)
                    ZoopModule = new ZooplanktonModule(this);
            }
        }

        public bool IsCohesiveOn
        {
            get { return ISTRAN[6] > 0; }
            set
            {
                ISTRAN[6] = value ? 1 : 0;
                if (value)
                {
                    if (SedimentModule == null) SedimentModule = new SedimentModule(this);
                    Restart.ISCI[6] = 1;
                    Restart.ISCO[6] = 1;
                }
            }
        }

        public bool IsNoncohesiveOn
        {
            get { return ISTRAN[7] > 0; }
            set
            {
                ISTRAN[7] = value ? 1 : 0;
                if (value)
                {
                    if (SedimentModule == null) SedimentModule = new SedimentModule(this);
                    Restart.ISCI[7] = 1;
                    Restart.ISCO[7] = 1;
                }
            }
        }

        /// <summary>
        /// Sets both sediment slots together but, unlike the individual cohesive and noncohesive
        /// setters, leaves the Restart flags unchanged.
        /// </summary>
        public bool IsSedimentOn
        {
            get { return ISTRAN[6] > 0 || ISTRAN[7] > 0; }
            set
            {
                ISTRAN[7] = value ? 1 : 0;
                ISTRAN[6] = value ? 1 : 0;
                if (value && SedimentModule == null)
                    SedimentModule = new SedimentModule(this);
            }
        }

        /// <summary>
        /// Reads SedimentBed.IMORPH after checking only SedimentModule. Morphology always reports
        /// off for isAQModel.
        /// </summary>
        public bool IsMorphologyOn
        {
            get { return IsSedimentOn && SedimentModule != null && SedimentBed.IMORPH > 0 && !isAQModel; }
        }

        public bool IsToxicsOn
        {
            get { return ISTRAN[5] > 0; }
            set
            {
                ISTRAN[5] = value ? 1 : 0;
                if (value)
                {
                    if (ToxicModule == null) ToxicModule = new ToxicModule(this);
                    Restart.ISCI[5] = 1;
                    Restart.ISCO[5] = 1;
                }
            }
        }

        /// <summary>
        /// The getter needs both ISTRAN[2] and ISTRAN[8]. Setting only this switch while
        /// temperature is off still reads false.
        /// </summary>
        public bool IsWaterQualityOn
        {
            get { return ISTRAN[2] > 0 && ISTRAN[8] > 0; }
            set
            {
                ISTRAN[8] = value ? 1 : 0;
                if (value)
                {
                    Restart.ISCI[8] = 1;
                    Restart.ISCO[8] = 1;
                    if (WQModule == null) WQModule = new WaterQualityModule(this);
                    // Arrays are resized to the sizes already held by WQModule, so a new or
                    // reloaded module keeps consistent array lengths.
                    WQModule.ResizeWQArrays(WQModule.NWQV, WQModule.NSMZ, WQModule.NWQZ);
                    WQModule.SD.ResizeISMTSArrays(WQModule.SD.ISMTS, WQModule.NTSSMV);
                    // A water-quality point source is added for every flow boundary cell that is
                    // not already in psCells. XPSL gets two slots more than the number of
                    // water-quality variables.
                    foreach (BoundaryGroup group in BcGroupFlow)
                    {
                        foreach (BcFlowCell cell in group.Cells)
                        {
                            // An existing entry matches only when I, J and N are all equal. N is
                            // taken from the cell's ICSER[8], so the same cell with a different
                            // series gets its own point source.
                            if (WQModule.psCells.Any(p => p.I == cell.IPS && p.J == cell.JPS && p.N == cell.ICSER[8]))
                                continue;
                            WQ_PointSource pointSource = new WQ_PointSource();
                            pointSource.I = cell.IPS;
                            pointSource.J = cell.JPS;
                            pointSource.N = cell.ICSER[8];
                            ArrayResize.Resize1D<float>(ref pointSource.XPSL, WQModule.NWQV + 2);
                            WQModule.psCells.Add(pointSource);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses ISTRAN[8] alone, without the temperature check that IsWaterQualityOn applies.
        /// </summary>
        public bool IsShellfishFarmOn
        {
            get { return ISTRAN[8] > 0 && ISSFFARM > 0; }
            set
            {
                ISSFFARM = value ? 1 : 0;
                if (value && SFLModule == null)
                    SFLModule = new ShellfishModule(this);
            }
        }

        /// <summary>
        /// ISWAVE carries a mode, not just on/off.
        /// </summary>
        public bool IsWaveOn
        {
            get { return ISWAVE > 0; }
            set
            {
                // When ISWAVE is outside 1 to 4, true writes 1. Otherwise true keeps the current
                // mode. Example: ISWAVE 3 set true stays 3; ISWAVE 0 set true becomes 1. False
                // always writes 0.
                if (ISWAVE < 1 || ISWAVE > 4)
                    ISWAVE = value ? 1 : 0;
                else
                    ISWAVE = value ? ISWAVE : 0;

                if (value && WaveModule == null)
                    WaveModule = new WaveModule(this);
            }
        }

        /// <summary>
        /// The getter is false while LPTModule is null. Setting false with no module does nothing.
        /// </summary>
        public bool IsLPTOn
        {
            get { return LPTModule != null && LPTModule.ISPD > 0; }
            set
            {
                if (LPTModule != null)
                    LPTModule.ISPD = value ? 1 : 0;
                if (value)
                {
                    if (LPTModule == null) LPTModule = new LPTModule(this);
                    LPTModule.ISPD = 1;
                }
            }
        }

        public bool IsPropWashOn
        {
            get { return ISPROPWASH > 0; }
            set
            {
                // True keeps any nonzero ISPROPWASH value and only raises 0 to 1.
                if (ISPROPWASH == 0 && value)
                    ISPROPWASH = 1;
                else if (!value)
                    ISPROPWASH = 0;

                if (value)
                {
                    if (PropWash == null) PropWash = new PropWashModel(this);
                    if (PropWash.Ships == null) PropWash.Ships = new List<ShipInfo>();
                    // The ship track data is created with the model's base date and UTM zone, so
                    // Timing and UTMZ should be set first.
                    if (PropWash.Data == null) PropWash.Data = new ShipTrackFile(Timing.DateBase, UTMZ);
                }
                // ActiveParameters runs on every assignment while the model exists, including when
                // prop wash is turned off.
                if (PropWash != null)
                    PropWash.ActiveParameters();
            }
        }

        /// <summary>
        /// Turning ice on gives missing or empty thickness and temperature arrays one entry per
        /// grid cell, and keeps any ISICE mode already set. Existing arrays are not resized.
        /// </summary>
        public bool IsIceOn
        {
            get { return IceModule != null && ISICE > 0; }
            set
            {
                if (value)
                {
                    if (IceModule == null) IceModule = new IceModule(this);
                    if (IceModule.IceThickness == null || IceModule.IceThickness.Length == 0)
                        IceModule.IceThickness = new float[Grid.Cells.Count];
                    if (IceModule.IceTemperature == null || IceModule.IceTemperature.Length == 0)
                        IceModule.IceTemperature = new float[Grid.Cells.Count];
                    if (ISICE == 0)
                        ISICE = 1;
                }
                else
                    ISICE = 0;
            }
        }

        /// <summary>
        /// Checks Grid but reads ISVEG from HydroModule.
        /// </summary>
        public bool IsVegetationOn
        {
            get { return Grid != null && HydroModule.ISVEG > 0; }
        }

        /// <summary>
        /// IWQBEN 1 selects diagenesis, while 0 and 2 select flux, so at most one of these two is
        /// true. Any other IWQBEN value makes both false.
        /// </summary>
        public bool IsDiagenesisOn
        {
            get { return IsWaterQualityOn && WQModule != null && WQModule.IWQBEN == 1; }
        }

        public bool IsFluxOn
        {
            get { return IsWaterQualityOn && WQModule != null && (WQModule.IWQBEN == 0 || WQModule.IWQBEN == 2); }
        }

        /// <summary>
        /// With no cyclone module the switch reads false; otherwise it is on when CycloneModel is
        /// positive.
        /// </summary>
        public bool IsCycloneOn
        {
            get
            {
                if (Cyclone == null)
                    return false;
                return Cyclone.CycloneModel > 0;
            }
        }

        public int ISSBAL;
        public int NQSIJ;
        public int NQJPIJ;
        public int NQSER;
        public int NQCTL;
        public int NQCTLT;
        public int NQWR;
        public int NQWRSR;
        public int ISDIQ;
        public int NQCTLSER;
        public int NQCTRULES;
        public int NHYDST;
        public int NVBS;
        public int NUBW;
        public int NUBE;
        public int NVBN;
        public string[] HSDef_ID;
        public int[] HSDef_iType;
        public int[] HSDef_iReverse;
        public int[] HSDef_iXSType;
        public double[] HSDef_Width;
        public double[] HSDef_Height;
        public double[] HSDef_Length;
        public double[] HSDef_Mann;
        public double[] HSDef_Angle;
        public double[] HSDef_USElev;
        public double[,] HSDef_coeff;
        public int IBSC;
        public int ISBEDTEMI;
        public int KBH;
        public double RKDYE;
        public int NCBS;
        public int NCBW;
        public int NCBE;
        public int NCBN;
        public int TEMFlag;
        public int ISICE;
        public int NISER;
        public int ISPD;
        public int NPD;
        public int NPDRT;
        public int NWPD;
        public int ISLRPD;
        public int ILRPD1;
        public int ILRPD2;
        public int JLRPD1;
        public int JLRPD2;
        public int MLRPDRT;
        public int IPLRPD;
        public int ISVSFP;
        public int MDVSFP;
        public int MLVSFP;
        public float TMVSFP;
        public float TAVSFP;
        [JsonInclude]
        public int UTMZ;
        public double ActiveTime;

        public ParameterCollection Parameters;
        public Grid Grid;

        public bool isCalViewMenu;
        public EFDC_Results Results;
        public bool IsCalibTSDataLoaded;

        public EVRALIX.Common.SystemHelpers.FileInventory fileList;

        public bool CheckAllTimeSeriesForTiming;

        public int nTracers;

        public bool isAutoGen = false;

        /// <summary>
        /// Excluded from JSON because it is computed each time from the disk. It is true when
        /// EE_WS.OUT exists in the #output folder under WorkPath.
        /// </summary>
        [JsonIgnore]
        public bool hasModelOutput
        {
            get
            {

                string pathToWS = Path.Combine(this.WorkPath, @"#output\EE_WS.OUT");
                return File.Exists(pathToWS);

            }

        }
        public GroundwaterModule GroundwaterModule;

        public string[] CPUDesc;
        public string[] CPUTime;
        public SettingFormInfo settingFormInfo;

        /// <summary>
        /// The isgeo check comes first, so a geographic flag wins over any zone. The zone test uses
        /// the absolute value, but the text keeps the sign. Example: utmz -33 gives "UTM Zone -33
        /// Projected Coordinate System". Zone 0 or beyond 60 gives "Experimental".
        /// </summary>
        public string GetCoordSysType(int utmz, int isgeo)
        {
            int zone = Math.Abs(utmz);
            if (isgeo == 1)
                return "WGS84 Geographic Coordinate System";
            if (zone > 0 && zone <= 60)
                return string.Format("UTM Zone {0} Projected Coordinate System", utmz);
            return "Experimental";
        }

        /// <summary>
        /// Produces the 0/1 form that GetCoordSysType takes as isgeo. A null argument gives 0.
        /// </summary>
        public int IsGeographic(CoordinateSystem coordSys)
        {
            return coordSys is GeographicCoordinateSystem ? 1 : 0;
        }

        /// <summary>
        /// Grid.ISWGS84 chooses the source. 0 builds a WGS84 UTM system from UTMZ, with a positive
        /// UTMZ meaning the northern hemisphere. 1 is WGS84 geographic. 2 is the system stored on
        /// the grid. 3 and any unknown value give null, and so does case 0 when the zone is 0 or
        /// beyond 60.
        /// </summary>
        public CoordinateSystem GetCoordSys()
        {
            switch (Grid.ISWGS84)
            {
                case 0:
                    int zone = Math.Abs(UTMZ);
                    if (zone > 0 && zone <= 60)
                        return ProjectedCoordinateSystem.WGS84_UTM(zone, UTMZ > 0);
                    break;
                case 1:
                    return GeographicCoordinateSystem.WGS84;
                case 2:
                    return Grid.CoordSys;
                case 3:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// This is the inverse of GetCoordSys. Any geographic system sets ISWGS84 to 1 and leaves
        /// UTMZ unchanged. A projected system updates only UTMZ when ISWGS84 is 0; under any other
        /// ISWGS84 it falls through to 2. Null sets 3. Every other case sets ISWGS84 to 2 and
        /// clears UTMZ. The order matters, because null must not reach the final branch.
        /// </summary>
        public void SetCoordSys(CoordinateSystem coordSys)
        {
            if (coordSys is GeographicCoordinateSystem)
            {
                Grid.ISWGS84 = 1;
                return;
            }
            if (Grid.ISWGS84 == 0 && coordSys is ProjectedCoordinateSystem)
            {
                UTMZ = Cartography.GetUtmZone(UTMZ, coordSys);
                return;
            }
            if (coordSys == null)
            {
                Grid.ISWGS84 = 3;
                return;
            }
            Grid.ISWGS84 = 2;
            UTMZ = 0;
        }
    }
}
