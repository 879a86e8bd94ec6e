/*
 * Holds the eutrophication water quality settings of a model and moves them between memory and
 * input files. Classes begin with a block of 19 fixed parameter classes, and NWQV adds the
 * phytoplankton and zooplankton class counts to that. ResizeNWQVArrays keeps every per-class
 * array, boundary and point-source array and series at that width, or at 23 when IsWQ102 selects
 * the layout with three leading algal classes. Setting NWQZ or NSMZ resizes the zone arrays here
 * and in the submodules. ReadFromFiles picks the layout, resizes, then reads settings, zones,
 * kinetics, initial conditions, benthic data and series in a fixed order, and WriteToFiles writes
 * the matching files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Parameter.WaterQuality;
using EVRALIX.Data.Components;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static EVRALIX.Common.Parse;

namespace EVRALIX.EFDC
{
    /// <summary> Defines the <see cref="WaterQualityModule" />. </summary>
    public class WaterQualityModule : WCTransportModule<WaterQualityClass, Eutrophication>, IResizableWithKind
    {
        #region Fields

        /// <summary>
        /// Count of fixed parameter classes. NWQV adds the algal and zooplankton class counts to
        /// it, UpdateDataSeries moves algal columns to start at this index, and the initial
        /// condition readers and writers size their state rows as this plus NALGAE plus NZOOP.
        /// </summary>
        public const int FIXEDPARAMS = 19;
        /// <summary>
        /// Constant initial condition per class, matched to Classes by position (not by ParID) in
        /// SetClassesIcConstant. ResizeNWQVArrays sizes it to NWQV, or to 23 in the WQ102 layout,
        /// and RemoveAt shifts it along with the other per-class arrays.
        /// </summary>
        public float[] IC0;
        public float Bmin;
        /// <summary>
        /// Created only when IWQSUN is 1 during ReadFromFiles, as a two-by-one CWQSR-type series
        /// filled by Read_WQ_SUNDAY; otherwise it stays unset.
        /// </summary>
        public TransportDataSeries SundaySR;
        /// <summary>
        /// WQI1 to WQI3 are taken from the last three tokens of a header line containing RADIATION
        /// in Read_WQWCRST, and Write_WQWCRST writes them back on that header, so the pair
        /// round-trips them. WQI0 is only copied in GetDataFrom.
        /// </summary>
        public double WQI0;
        public double WQI1;
        public double WQI2;
        public double WQI3;
        public double SolarRad;
        /// <summary>
        /// Set in ReadFromFiles when wq3dwc.inp exists in the project folder. When true, per-class
        /// arrays are 23 wide, PopulateFixedParamClasses puts three algal classes ahead of the
        /// fixed block and ends with CHM instead of CO2, FecalColiformIndex is 20, and several
        /// per-zone and per-cell text files are read. Read_wq_bio_zones and Read_wq_bio_zoo_zn set
        /// it back to false.
        /// </summary>
        public bool IsWQ102;
        /// <summary>
        /// Mirrors IsWQ102 at the end of ReadFromFiles; GetDataFrom copies it.
        /// </summary>
        public bool IsWR102;
        public bool isWQPSL_Gen;
        public bool isAppendSer;
        public int nTSML;
        public int nTSConc;
        public int nTSOff;
        /// <summary>
        /// Any value above 0 makes ReadFromFiles read the RPEM settings and their initial condition
        /// file. A value of 1 or more makes WriteToFiles write the RPEM JSON file and two IC files.
        /// </summary>
        public int ISRPEM;
        /// <summary>
        /// Selects the benthic path. With 1, the diagenesis JSON or text file, zone files and ICI
        /// files are read and written, and CheckFractions also runs the sediment checks. With 2,
        /// the benthic flux and map files are used instead.
        /// </summary>
        public int IWQBEN;
        public int IWQSI;
        public int IWQSRP;
        public int IWQSTOX;
        public int IWQVLIM;
        public float WQHRAVG;
        public int IDOSFRM;
        public int IDOSELE;
        public float DOELEV;
        public int IWQNC;
        public int NDLTAVG;
        /// <summary>
        /// A value above 0 makes UpdateDataSeries move class 22 into the next free algal slot, but
        /// only for series with at least 23 classes. Together with IsWQ102 it makes ReadFromFiles
        /// read macalgmp.inp.
        /// </summary>
        public int IDNOTRVA;
        /// <summary>
        /// At 1 with IsWQ102, ReadFromFiles reads wqalgg.inp. Read_WQ_SETL, Read_WQ_MACALGMP and
        /// Read_WQ_AlgalGR reset it to 0 when their file is missing or empty.
        /// </summary>
        public int IWQAGR;
        /// <summary>
        /// At 1, ReadFromFiles reads wqsetl.inp for per-zone settling values; in the WQ102 layout
        /// the same file is also read inside the zone block.
        /// </summary>
        public int IWQSTL;
        public int IWQNPL;
        public int ISDIURDO;
        /// <summary>
        /// Above 0, zones are read from wqwcmap.inp together with per-zone kinetics, and
        /// WriteToFiles writes the zone map. The per-zone JSON files are written only when it
        /// equals 1. When it is 0 and NWQZ is above 1, zone 0 kinetics are copied to the other
        /// zones. Read_WQ_Kinetics sets it to 0 if kinetics.inp is missing, and Read_WQ_AlgalGR
        /// sets it to 1.
        /// </summary>
        public int IWQZONES;
        /// <summary>
        /// Number of rows given to WQTS_Ind in Init_WCArrays.
        /// </summary>
        public int IWQTS;
        public double TWQTSB;
        public double TWQTSE;
        public int WQTSDT;
        public int isWQAVG;
        public int isWQMIN;
        public int isWQMAX;
        public int isCOMP;
        /// <summary>
        /// Sized IWQTS rows by NWQV + 1 columns in Init_WCArrays; GetDataFrom deep-clones it.
        /// </summary>
        public int[,] WQTS_Ind;
        public float WQKHCO2C;
        public float KHCO2D;
        public float KHCO2G;
        public float KHCO2M;
        public float SIceAdj;
        public float KRCalg;
        public float KLCalg;
        public float KDCalg;
        public float KDCalgm;
        public float FPRc;
        public float FPRd;
        public float FPRg;
        public float FPLc;
        public float FPLd;
        public float FPLg;
        public float FPIc;
        public float FPId;
        public float FPIg;
        public float FPIm;
        public float KRPalg;
        public float KLPalg;
        public float FNIP;
        public float FNRc;
        public float FNRd;
        public float FNRg;
        public float FNLc;
        public float FNLd;
        public float FNLg;
        public float FNIPM;
        public float FNIc;
        public float FNId;
        public float FNIg;
        public float FNIm;
        public float KRNalg;
        public float KLNalg;
        public float KDNalg;
        public float FSIP;
        public float FSId;
        public float KSAp;
        /// <summary>
        /// If any of these four counts is above 0, IsUse_CWQSRxx reports that the integrated
        /// time-series file must be read. ReadFromFiles also uses them when deciding whether algal
        /// series are read.
        /// </summary>
        public int NWQOBS;
        public int NWQOBW;
        public int NWQOBE;
        public int NWQOBN;
        public float WSc;
        public float WSd;
        public float WSg;
        public float WSm;
        public float WSrp;
        public float WSlp;
        public float WSs;
        public float FPO4;
        public float FNH4;
        public float FNO3;
        public float FSAD;
        public float FCOD;
        public float SOD;
        public int IWQPS;
        public int NPSTMSR;
        public float[] XPSL;
        public float XDSQ;
        public float[] XDSL;
        public float[] WQATM;

        /// <summary>
        /// Zone number per cell and layer, indexed [cell ID - 1][layer]. Zones are numbered from 1.
        /// Init_WCArrays and EnsureWQZone fill entries with 1, Read_WQ_WCZones overwrites entries
        /// from wqwcmap.inp, and Update_velocity_limitation_zone matches entries against zone index
        /// + 1.
        /// </summary>
        public int[][] WQZone;
        #endregion

        #region Properties

        /// <summary>
        /// Is 19 only when IWQLVL is 2 and 0 otherwise, so with the default IWQLVL of 1 it is 0.
        /// </summary>
        public int ALGAL_OFFSET => IWQLVL != 2 ? 0 : FIXEDPARAMS;
        /// <summary>
        /// Position of the FCB class in Classes. PopulateFixedParamClasses gives FCB id 18 (index
        /// 17), or id 21 (index 20) when three algal classes come first in the WQ102 layout.
        /// </summary>
        public int FecalColiformIndex => IsWQ102 ? 20 : 17;

        /// <summary>
        /// Total class count across the module: for example, 19 fixed classes, 4 phytoplankton
        /// classes and 1 zooplankton class give 24. Both submodules must exist when this is read,
        /// because their Classes are reached without null checks.
        /// </summary>
        public int NWQV
        {
            get => FIXEDPARAMS + SubModules.Phyto.Classes.Count + SubModules.Zoop.Classes.Count;
        }

        /// <summary>
        /// Setting the value also resizes the sediment submodule's zone arrays, so assigning it has
        /// side effects, as in GetDataFrom. Writing m_NSMZ directly skips them.
        /// </summary>
        public int NSMZ
        {
            get => m_NSMZ;
            set
            {
                m_NSMZ = value;

                SubModules.SD.ResizeNSMZArrays(value);
            }
        }

        /// <summary>
        /// Setting the value resizes KineticZones and the phytoplankton and zooplankton per-zone
        /// arrays through Resize. Read_WQ_Kinetics and Read_WQ_WCZones set it to 1 on bad or
        /// missing files, which shrinks those arrays.
        /// </summary>
        public int NWQZ
        {
            get => m_NWQZ;
            set
            {
                m_NWQZ = value;

                Resize(ResizeKind.Z, value);
            }
        }

        /// <summary>
        /// Dispatches on kind. Z reads one size from parameters. V ignores parameters and resizes
        /// to NWQV. VSZ expects NWQV, NSMZ and NWQZ in that order. Any other kind does nothing.
        /// </summary>
        public void Resize(ResizeKind kind, params int[] parameters)
        {
            switch (kind)
            {
                case ResizeKind.Z:
                    ResizeNWQZArrays(parameters[0]);
                    break;
                case ResizeKind.V:
                    ResizeNWQVArrays();
                    break;
                case ResizeKind.VSZ:
                    ResizeWQArrays(parameters[0], parameters[1], parameters[2]);
                    break;
            }
        }

        /// <summary>
        /// KineticZones keeps its 11 rows and gets one column per zone.
        /// </summary>
        public void ResizeNWQZArrays(int nWQZones)
        {
            ArrayResize.Resize2D(ref KineticZones, 11, nWQZones);

            // The submodules come through the model's WQModule rather than this instance.
            // Null-conditional access lets the call run while the model has no WQModule yet, such
            // as during construction.
            PhytoplanktonModule phytoplanktonModule = m_model.WQModule?.SubModules?.Phyto;
            ZooplanktonModule zooplanktonModule = m_model.WQModule?.SubModules?.Zoop;

            phytoplanktonModule?.Resize(nWQZones);
            zooplanktonModule?.Resize(ResizeKind.Zones, nWQZones);
        }

        /// <summary>
        /// Created in the constructor before the fixed classes are added, because NWQV and the
        /// resize methods read the phytoplankton, zooplankton and sediment submodules.
        /// </summary>
        public WaterQualitySubModules SubModules { get; }

        /// <summary>
        /// Turning the module on sets the restart in and out flags to 1. It also resizes every
        /// class, sediment and zone array to the current NWQV, NSMZ and NWQZ, plus the sediment
        /// time-series arrays. Turning it off only clears the flags and leaves the arrays as they
        /// are.
        /// </summary>
        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;

                if (value)
                {
                    ControlData.Restart.InFlag = 1;
                    ControlData.Restart.OutFlag = 1;
                    Resize(ResizeKind.VSZ, NWQV, NSMZ, NWQZ);
                    SubModules.SD.ResizeISMTSArrays(SubModules.SD.ISMTS, NTSSMV);
                }
                else
                {
                    ControlData.Restart.InFlag = 0;
                    ControlData.Restart.OutFlag = 0;
                }
            }
        }

        /// <summary>
        /// Short names of the fixed classes, in the order the non-WQ102 layout creates them; its 19
        /// entries match FIXEDPARAMS.
        /// </summary>
        public readonly string[] FixedParams = new string[]
        {
            "ROC",
            "LOC",
            "DOC",
            "ROP",
            "LOP",
            "DOP",
            "P4D",
            "RON",
            "LON",
            "DON",
            "NHX",
            "NOX",
            "SUU",
            "SAA",
            "COD",
            "DOX",
            "TAM",
            "FCB",
            "CO2"
        };

        /// <summary>
        /// Drives ALGAL_OFFSET; GetDataFrom copies it.
        /// </summary>
        public int IWQLVL = 1; // Eutrophication option (Always 1 WQ Constituents)

        // Card C1
        public string[] Title = new string[3]; // CSERT(3)

        // WQ_3DWC.INP:
        // Card C2
        public List<WQ_OBC> bcCells = new List<WQ_OBC>(); // IWQBC(IBC)

        /// <summary>
        /// Point-source cells whose ConWQ array holds one value per class and is resized and
        /// shifted with the other per-class arrays. When IWQPSL is 1, ReadFromFiles clamps each
        /// ICSER8 to the series count.
        /// </summary>
        public List<WQ_PointSource> psCells = new List<WQ_PointSource>();

        // Card C4
        public List<ConcentrationDataSeries> CWQSR = new();

        // Card C47/C48
        public int[] NWQCSR = new int[21];

        // Card C41/C42
        public double C2DW = 0.45;

        // Card C6
        public double WQFD = 1;

        // Card C7
        public string WQICIFN = "WQ_WCRST.INP";

        // Card C45
        public float WQPSL_Int = 1;

        /// <summary>
        /// Point-source series that are resized with the class count and water column layers, and
        /// shifted by RemoveAt, like CWQSR. GetDataFrom does not copy this list.
        /// </summary>
        public List<ConcentrationDataSeries> PSLSRC = new List<ConcentrationDataSeries>();
        /// <summary>
        /// Point-source concentration series. ResizeNWQVArrays updates only their class count,
        /// while ResizeWCLayers also resizes their layers. With mass loading on projects below
        /// ProjEEVer 13, they are either converted or moved to the front of CWQSR.
        /// </summary>
        public List<ConcentrationDataSeries> PSLSR = new List<ConcentrationDataSeries>(); // CWQPSR(ND)

        public int kWQBC = 1;
        /// <summary>
        /// Backing field of NWQZ; assigning it directly does not resize the per-zone arrays.
        /// </summary>
        public int m_NWQZ = 1;
        public int NWQPS = 1;
        public int NWQTD = 700;
        public int NWQTS = 1;
        public int NTSWQV = 1;
        public int NSMG = 3;
        /// <summary>
        /// Backing field of NSMZ; assigning it directly does not resize the sediment zone arrays.
        /// </summary>
        public int m_NSMZ = 1;
        public int NTSSMV = 1;
        public int NSMTS = 1;
        public float WQKDPT = 1;
        public int IWQDT = 2;
        public int IWQM = 1;
        public int IWQKA = 1;
        public int IWQRST = 1;
        public int NDMWQ = 1;
        public int LDMWQ = 732;
        public int IWQICI = 2;
        public int IWQSUN = 2;
        public int IWQPSL = 2;
        public int WQDIUDT = 24;
        public List<Cell> WQTS_Cells = new List<Cell>();
        /// <summary>
        /// Holds a fixed 100 entries; GetDataFrom copies it with Array.Clone.
        /// </summary>
        public int[] WQGroupsN = new int[100];
        public float KHNc = 0.01F;
        public float KHNd = 0.01F;
        public float KHNg = 0.01F;
        public float KHNm = 0.02F;
        public float KHPc = 0.001F;
        public float KHPd = 0.001F;
        public float KHPg = 0.001F;
        public float KHPm = 0.002F;
        public float KHS = 0.05F;
        public float STOX = 1F;
        public float KeChl = 0.031F;
        public float KeChle = 1F;
        public float KePOC = 0.078F;
        public float KeDOC = 0.2F;
        public float CChlc = 0.065F;
        public float CChld = 0.065F;
        public float CChlg = 0.065F;
        public float CChlm = 0.1F;
        public float DOPTc = 1F;
        public float DOPTd = 1F;
        public float DOPTg = 1F;
        public float DOPTm = 1F;
        public float I0 = 350F;
        public float IsMIN = 40F;
        public float FD = 0.5F;
        public float CIa = 0.7F;
        public float CIb = 0.2F;
        public float CIc = 0.1F;
        public float CIm = 0.7F;
        public float ReaAdj = 1F;
        public float PARadj = 0.45F;

        public float TMc1 = 24F;
        public float TMc2 = 28F;
        public float TMd1 = 18F;
        public float TMd2 = 22F;
        public float TMg1 = 22F;
        public float TMg2 = 28F;
        public float TMm1 = 22F;
        public float TMm2 = 28F;
        public float TMp1 = 18F;
        public float TMp2 = 29F;
        public float KTG1c = 0.01F;
        public float KTG2c = 0.01F;
        public float KTG1d = 0.01F;
        public float KTG2d = 0.01F;
        public float KTG1g = 0.01F;
        public float KTG2g = 0.01F;
        public float KTG1m = 0.005F;
        public float KTG2m = 0.005F;
        public float KTG1p = 0.001F;
        public float KTG2p = 0.001F;
        public float TRc = 20F;
        public float TRd = 20F;
        public float TRg = 20F;
        public float TRm = 20F;
        public float KTBc = 0.069F;
        public float KTBd = 0.069F;
        public float KTBg = 0.069F;
        public float KTBm = 0.069F;
        public float FCRP = 0.35F;
        public float FCLP = 0.55F;
        public float FCDP = 0.1F;
        public float FCDc = 0.25F;
        public float FCDd = 0.25F;
        public float FCDg = 0.25F;
        public float KHRc = 0.5F;
        public float KHRd = 0.5F;
        public float KHRg = 0.5F;
        public float FCRPM = 0.25F;
        public float FCLPM = 0.25F;
        public float FCDPM = 0.5F;
        public float FCDM = 0.2F;
        public float KHRm = 0.5F;
        public float KRC = 0.005F; // Value used from KRC in KINETICS.INP
        public float KLC = 0.075F; // Value used from KLC in KINETICS.INP
        public float KDC = 0.01F; // Value used from KDC in KINETICS.INP
        public float TRHDR = 20F;
        public float TRMNL = 20F;
        public float KTHDR = 0.069F;
        public float KTMNL = 0.069F;
        public float KHORDO = 1F;
        public float KHDNN = 0.1F;
        public float AANOX = 0.5F;
        public float FPRP = 0.1F;
        public float FPLP = 0.2F;
        public float FPDP = 0.5F;
        public float FPIP = 0.2F;
        public float FPRPM = 0.1F;
        public float FPLPM = 0.2F;
        public float FPDPM = 0.5F;
        public float FPIPM = 0.2F;
        public float FPRm = 0.2F;
        public float FPLm = 0.3F;
        public float APCM = 1F;
        public float FPDc = 1F;
        public float FPDd = 1F;
        public float FPDg = 1F;
        public float FPDm = 1F;
        public float KPO4p = 0.04F;
        public float KRP = 0.005F; // Value used from KRP in KINETICS.INP
        public float KLP = 0.075F; // Value used from KLP in KINETICS.INP
        public float KDP = 0.1F; // Value used from KDP in KINETICS.INP
        public float KDPalg = 0.2F;
        public float CPprm1 = 42;
        public float CPprm2 = 85;
        public float CPprm3 = 200;
        public float FNRP = 0.35F;
        public float FNLP = 0.55F;
        public float FNDP = 0.1F;
        public float FNRPM = 0.4F;
        public float FNLPM = 0.5F;
        public float FNDPM = 0.1F;
        public float FNRm = 0.2F;
        public float FNLm = 0.4F;
        public float FNDc = 1F;
        public float FNDd = 1F;
        public float FNDg = 1F;
        public float FNDm = 1F;
        public float ANCc = 0.167F;
        public float ANCd = 0.167F;
        public float ANCg = 0.167F;
        public float ANCm = 0.167F;
        public float ANDC = 0.933F;
        public float rNitM = 0.07F;
        public float KHNitDO = 1F;
        public float KHNitN = 1F;
        public float TNit = 27F;
        public float KNit1 = 0.0045F;
        public float Knit2 = 0.0045F;
        public float KRN = 0.005F; // Value used from KRN in KINETICS.INP
        public float KLN = 0.075F; // Value used from KLN in KINETICS.INP
        public float KDN = 0.015F; // Value used from KDN in KINETICS.INP
        public float FSPP = 1F;
        public float FSPd = 1F;
        public float ASCd = 0.36F;
        public float KSU = 0.05F;
        public float TRSUA = 20F;
        public float KTSUA = 0.092F;
        public float AOCR = 2.67F;
        public float AONT = 4.33F;
        public float KRO = 1F; // Value used from KRO in KINETICS.INP
        public float KTR = 1.024F; // Value used from KTR in KINETICS.INP
        public float KHCOD = 1.5F; // Value used from KHCOD in KINETICS.INP
        public float KCD = 0.1F; // Value used from KCD in KINETICS.INP
        public float TRCOD = 20F;
        public float KTCOD = 0.041F;
        public float AOCRpm = 2.67F;
        public float AOCRrm = 2.67F;
        public float KHbmf = 0.5F;
        public float BFTAM = 0.1F;
        public float Ttam = 16F;
        public float Ktam = 0.2F;
        public float TAMdmx = 0.015F;
        public float Kdotam = 1F;
        public float KFCB = 0.25F;
        public float TFCB = 1.07F;
        public float PMc = 2.5F;
        public float PMd = 2.5F;
        public float PMg = 2.5F;
        public float PMm = 1F;
        public float BMRc = 0.04F;
        public float BMRd = 0.01F;
        public float BMRg = 0.01F;
        public float BMRm = 0.01F;
        public float PRRc = 0.01F;
        public float PRRd = 0.35F;
        public float PRRg = 0.215F;
        public float PRRm = 0.3F;
        public float Keb = 0.045F;
        public float STEMFAC = 1.065F;

        // Align to C3DWC51 - WQ EUTRO Section
        public string[] WQC51 = new string[9];

        /// <summary>
        /// Kinetic settings per zone. Rows are addressed by casting Kinetics members to int,
        /// columns are zones, and the array starts with one column. setup_zonal_kinetics,
        /// Read_WQ_Kinetics, Read_WQ_SETL, Read_WQ_AlgalGR and Read_wq_kin_zn fill it, and
        /// Create_wq_kin_zn writes it out.
        /// </summary>
        public float[,] KineticZones = new float[11, 1] {
            {0F},
            {1F},
            {1.024F},
            {1F},
            {0.01F},
            {0.1F},
            {1.5F},
            {0.1F},
            {0.2F},
            {0.2F},
            {0.2F} };

        /// <summary>
        /// Per-cell parameters read from macalgmp.inp. The array starts with eight rows and one
        /// column. Before reading, Init_WQKArrays reshapes it to nine rows by LC and copies column
        /// 0 into every cell. Update_velocity_limitation_zone then reads it by WQALGMPIndex row and
        /// cell column.
        /// </summary>
        public float[,] WQALGMP = new float[8, 1] {
            {0.25F},
            {0.15F},
            {6.5F},
            {1F},
            {12F},
            {0.3F},
            {0.25F},
            {2F} };

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WaterQualityModule"/> class.
        /// </summary>
        /// <param name="model">The model<see cref="Model"/></param>
        public WaterQualityModule(Model model) : base(model, ConstituentType.WQ)
        {
            m_prec = 4;
            CWQSR = new List<ConcentrationDataSeries>();

            // Must come before PopulateFixedParamClasses and ResizeArrays, which read NWQV and the
            // submodules.
            SubModules = new WaterQualitySubModules(this, model);
            // With IsWQ102 still false, an empty class list gets the 19 fixed classes ending in
            // CO2, with their default flags.
            PopulateFixedParamClasses();

            // Sizes the per-class arrays to NWQV and copies names and constant ICs into the new
            // classes.
            ResizeArrays();
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// The AddClass
        /// </summary>
        public void AddClass(int id, Parameters parId, int kineticFlag, int benFlag)
        {
            // ISTRWQ takes the kinetic flag and WQBENN the benthic flag passed in;
            // PopulateFixedParamClasses relies on this to carry flags over when it rebuilds the
            // list.
            WaterQualityClass cls = new WaterQualityClass(id)
            {
                ParID = parId,
                ISTRWQ = kineticFlag,
                WQBENN = benFlag
            };

            // Only the FCB class gets the MPN per 100 ml unit here; every other class keeps the
            // unit it was constructed with.
            if (parId == Parameters.FCB) { cls.Unit = new UnitMPNPer100ml(); }

            Classes.Add(cls);
        }

        /// <summary>
        /// Finds the FCB class by position through FecalColiformIndex, not by ParID, so it relies
        /// on the class order PopulateFixedParamClasses builds. When Classes is shorter than that
        /// index, nothing changes.
        /// </summary>
        private void ApplyFecalColiformUnit()
        {
            int idx = FecalColiformIndex;
            if (idx < Classes.Count && Classes[idx].Unit is not UnitMPNPer100ml)
            {
                Classes[idx].Unit = new UnitMPNPer100ml();
            }
        }

        /// <summary>Remove a water quality class at index and shift array data.</summary>
        /// <param name="Idx">The Idx<see cref="int"/></param>
        public void RemoveAt(int Idx)
        {
            // Moves every per-class entry after Idx one slot left in the module arrays, each point
            // source and each open boundary cell, so later classes keep their data under their new
            // index. NWQV is re-read on each pass, so the bound follows the current class count.
            for (int w = Idx; w < NWQV - 1; w++)
            {
                NWQCSR[w] = NWQCSR[w + 1];
                IC0[w] = IC0[w + 1];
                XDSL[w] = XDSL[w + 1];
                WQATM[w] = WQATM[w + 1];
                IC[w] = IC[w + 1];

                foreach (WQ_PointSource ps in psCells)
                {
                    ps.ConWQ[w] = ps.ConWQ[w + 1];
                }

                if (bcCells != null)
                {
                    foreach (WQ_OBC obcell in bcCells)
                    {
                        obcell.WQOBC[0][w] = obcell.WQOBC[0][w + 1];
                        obcell.WQOBC[1][w] = obcell.WQOBC[1][w + 1];
                        obcell.IWQOB[w] = obcell.IWQOB[w + 1];
                    }
                }
            }

            // Each concentration series removes its own column for Idx.
            foreach (ConcentrationDataSeries cwqsr in CWQSR)
            {
                cwqsr.RemoveAt(Idx);
            }

            foreach (ConcentrationDataSeries pslsrc in PSLSRC)
            {
                pslsrc.RemoveAt(Idx);
            }

            foreach (ConcentrationDataSeries pslsr in PSLSR)
            {
                pslsr.RemoveAt(Idx);
            }
        }

        /// <summary>
        /// The base class removes the class first; ResizeArrays then brings the per-class arrays
        /// and IC constants back in line. The early return covers a model whose WQModule is not yet
        /// assigned.
        /// </summary>
        protected override void OnClassRemoved(object sender, EntityEventArgs<WaterQualityClass> e)
        {
            base.OnClassRemoved(sender, e);

            if (m_model?.WQModule == null) { return; }

            ResizeArrays();
        }

        /// <summary>
        /// The SetClassesIcConstant - Aligns constant ICs populated by ResizeArrays into Class objects.
        /// </summary>
        private void SetClassesIcConstant()
        {
            // Parameter definitions whose names are copied into the classes; the flag argument
            // asks for the non-WQ102 list.
            EEParameter[] parms = WqParamHelpers.GetParametersWQ(!IsWQ102, false);
            // In the non-WQ102 layout, start is 3, and together with the later + 9 shift this
            // turns each ParID into an index into parms. For a class whose ParID value is 1704
            // with start 3, parIdx is 0 and nameIdx is 9.
            int start = IsWQ102 ? 0 : 3;
            int count = 0;

            foreach (WaterQualityClass cls in Classes)
            {
                // Map class to parameter name
                int parIdx = (int)cls.ParID - 1701 - start;
                if (cls.ParID == Parameters.CO2) { parIdx--; } // CO2 follows an unused slot in the parameter numbering
                int nameIdx = parIdx + 9;
                // Classes whose computed index falls outside parms keep their current name.
                if (nameIdx >= 0 && nameIdx < parms.Length) { cls.Name = parms[nameIdx].Name; }

                // Apply constant IC from DefaultIC
                if (IC0 != null && count < IC0.Length) { cls.InitialConditions.IcConstant = IC0[count]; }
                // count tracks the class position, so IC0[0] goes to the first class, IC0[1] to
                // the second, and so on. Classes past the end of IC0 keep their IcConstant.
                count++;
            }
        }

        /// <summary>
        /// Resizes all water quality arrays based on NWQV.
        /// IC and the per-class arrays are always 23 wide for WQ102.
        /// </summary>
        public void ResizeNWQVArrays()
        {
            // Needs the grid, because IC is sized classes by LC cells by KC layers.
            int KC = m_model.Grid.KC;

            int n = NWQV;

            // Both branches resize the same arrays; the non-WQ102 branch uses NWQV and the WQ102
            // branch uses a fixed width of 23.
            if (!IsWQ102)
            {
                ArrayResize.Resize1D(ref NWQCSR, n);

                ArrayResize.Resize1D(ref IC0, n);
                ArrayResize.Resize1D(ref XDSL, n);
                ArrayResize.Resize1D(ref WQATM, n);
                ArrayResize.Resize3D(ref IC, n, m_model.Grid.LC, KC);

                if (bcCells != null)
                {
                    foreach (WQ_OBC c in bcCells)
                    {
                        ArrayResize.Resize2D(ref c.WQOBC, 2, n);
                        ArrayResize.Resize1D(ref c.IWQOB, n);
                    }
                }

                foreach (WQ_PointSource ps in psCells)
                {
                    ArrayResize.Resize1D(ref ps.ConWQ, n);
                }

                foreach (ConcentrationDataSeries c in CWQSR)
                {
                    c.ClassCnt = n;
                    c.ResizeWCLayers(KC);
                }

                foreach (ConcentrationDataSeries c in PSLSRC)
                {
                    c.ClassCnt = n;
                    c.ResizeWCLayers(KC);
                }

                // PSLSR series only get their class count here; their layers are resized in
                // ResizeWCLayers.
                foreach (ConcentrationDataSeries c in PSLSR)
                {
                    c.ClassCnt = n;
                }
            }
            else
            {
                // The WQ102 layout keeps 23 entries whatever NWQV is, so adding or removing algal
                // classes does not change these widths.
                n = 23;

                ArrayResize.Resize1D(ref NWQCSR, n);

                ArrayResize.Resize1D(ref IC0, n);
                ArrayResize.Resize1D(ref XDSL, n);
                ArrayResize.Resize1D(ref WQATM, n);
                ArrayResize.Resize3D(ref IC, n, m_model.Grid.LC, KC);

                foreach (WQ_PointSource ps in psCells)
                {
                    ArrayResize.Resize1D(ref ps.ConWQ, n);
                }

                foreach (ConcentrationDataSeries c in CWQSR)
                {
                    c.ClassCnt = n;
                    c.ResizeWCLayers(KC);
                }

                foreach (ConcentrationDataSeries c in PSLSRC)
                {
                    c.ClassCnt = n;
                    c.ResizeWCLayers(KC);
                }

                foreach (ConcentrationDataSeries c in PSLSR)
                {
                    c.ClassCnt = n;
                }

                if (bcCells != null)
                {
                    foreach (WQ_OBC c in bcCells)
                    {
                        ArrayResize.Resize2D(ref c.WQOBC, 2, n);
                        ArrayResize.Resize1D(ref c.IWQOB, n);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the fixed water quality classes, preserving existing kinetic and benthic flags.
        /// </summary>
        private void PopulateFixedParamClasses()
        {
            // fixedStart is the class id offset of the fixed block: 0 normally, and 3 after the
            // three leading algal classes of the WQ102 layout.
            int fixedStart = 0;
            bool isEmpty = Classes.Count == 0;
            // In the WQ102 layout, a list of 19 or fewer classes also counts as empty and is
            // rebuilt from scratch with default flags.
            isEmpty = isEmpty || (Classes.Count <= 19 && IsWQ102);

            // Ref for parameter order in wq_3dwc.inp file
            if (isEmpty)
            {
                // Each AddClass call passes id, parameter, kinetic flag and benthic flag. In the
                // WQ102 layout, ids 1 to 3 are the algal classes and the fixed block runs from id
                // 4.
                if (IsWQ102)
                {
                    AddClass(1, Parameters.CHC, 0, 0);
                    AddClass(2, Parameters.CHD, 0, 0);
                    AddClass(3, Parameters.CHG, 1, 0);

                    fixedStart = 3;
                }

                AddClass(fixedStart + 1, Parameters.ROC, 1, 0);
                AddClass(fixedStart + 2, Parameters.LOC, 1, 1);
                AddClass(fixedStart + 3, Parameters.DOC, 1, 1);
                AddClass(fixedStart + 4, Parameters.ROP, 1, 9);
                AddClass(fixedStart + 5, Parameters.LOP, 1, 9);
                AddClass(fixedStart + 6, Parameters.DOP, 1, 9);
                AddClass(fixedStart + 7, Parameters.P4D, 1, 9);
                AddClass(fixedStart + 8, Parameters.RON, 1, 9);
                AddClass(fixedStart + 9, Parameters.LON, 1, 9);
                AddClass(fixedStart + 10, Parameters.DON, 1, 3);
                AddClass(fixedStart + 11, Parameters.NHX, 1, 8);
                AddClass(fixedStart + 12, Parameters.NOX, 1, 9);
                AddClass(fixedStart + 13, Parameters.SUU, 0, 3);
                AddClass(fixedStart + 14, Parameters.SAA, 0, 8);
                AddClass(fixedStart + 15, Parameters.COD, 0, 9);
                AddClass(fixedStart + 16, Parameters.DOX, 1, 9);
                AddClass(fixedStart + 17, Parameters.TAM, 0, 9);
                AddClass(fixedStart + 18, Parameters.FCB, 0, 9);

                // The last class takes id fixedStart + 19: CO2 with id 19 normally, or CHM with id
                // 22 in the WQ102 layout, giving 19 or 22 classes in all.
                if (!IsWQ102) { AddClass(fixedStart + FIXEDPARAMS, Parameters.CO2, 0, 9); }
                else { AddClass(fixedStart + FIXEDPARAMS, Parameters.CHM, 1, 9); }
            }
            else
            {
                //  Preserve existing kinetic and benthic properties
                int cnt = Classes.Count;
                // Flags are captured by list position before the list is cleared. The reads below
                // go up to position fixedStart + 18, so the existing list must hold at least 19
                // classes, or 22 in the WQ102 layout, or an IndexOutOfRangeException is thrown.
                int[] ISTRWQ = new int[cnt]; // Kinetic Flag preserved
                int[] WQBENN = new int[cnt]; // Bentic Flag Preserved

                foreach (WaterQualityClass w in Classes)
                {
                    ISTRWQ[fixedStart] = w.ISTRWQ;
                    WQBENN[fixedStart] = w.WQBENN;

                    fixedStart++;
                }

                fixedStart = 0;

                //  Clear existing ICs
                foreach (WaterQualityClass w in Classes)
                {
                    // Each class's IC data component is removed from the mediator before the class
                    // is dropped, so no component of a removed class stays registered.
                    Mediator?.UnregisterComponent(w.InitialConditions?.Data);
                }

                Classes.Clear();

                if (IsWQ102)
                {
                    AddClass(1, Parameters.CHC, ISTRWQ[0], WQBENN[0]);
                    AddClass(2, Parameters.CHD, ISTRWQ[1], WQBENN[1]);
                    AddClass(3, Parameters.CHG, ISTRWQ[2], WQBENN[2]);

                    fixedStart = 3;
                }

                AddClass(fixedStart + 1, Parameters.ROC, ISTRWQ[fixedStart], WQBENN[fixedStart]);
                AddClass(fixedStart + 2, Parameters.LOC, ISTRWQ[fixedStart + 1], WQBENN[fixedStart + 1]);
                AddClass(fixedStart + 3, Parameters.DOC, ISTRWQ[fixedStart + 2], WQBENN[fixedStart + 2]);
                AddClass(fixedStart + 4, Parameters.ROP, ISTRWQ[fixedStart + 3], WQBENN[fixedStart + 3]);
                AddClass(fixedStart + 5, Parameters.LOP, ISTRWQ[fixedStart + 4], WQBENN[fixedStart + 4]);
                AddClass(fixedStart + 6, Parameters.DOP, ISTRWQ[fixedStart + 5], WQBENN[fixedStart + 5]);
                AddClass(fixedStart + 7, Parameters.P4D, ISTRWQ[fixedStart + 6], WQBENN[fixedStart + 6]);
                AddClass(fixedStart + 8, Parameters.RON, ISTRWQ[fixedStart + 7], WQBENN[fixedStart + 7]);
                AddClass(fixedStart + 9, Parameters.LON, ISTRWQ[fixedStart + 8], WQBENN[fixedStart + 8]);
                AddClass(fixedStart + 10, Parameters.DON, ISTRWQ[fixedStart + 9], WQBENN[fixedStart + 9]);
                AddClass(fixedStart + 11, Parameters.NHX, ISTRWQ[fixedStart + 10], WQBENN[fixedStart + 10]);
                AddClass(fixedStart + 12, Parameters.NOX, ISTRWQ[fixedStart + 11], WQBENN[fixedStart + 11]);
                AddClass(fixedStart + 13, Parameters.SUU, ISTRWQ[fixedStart + 12], WQBENN[fixedStart + 12]);
                AddClass(fixedStart + 14, Parameters.SAA, ISTRWQ[fixedStart + 13], WQBENN[fixedStart + 13]);
                AddClass(fixedStart + 15, Parameters.COD, ISTRWQ[fixedStart + 14], WQBENN[fixedStart + 14]);
                AddClass(fixedStart + 16, Parameters.DOX, ISTRWQ[fixedStart + 15], WQBENN[fixedStart + 15]);
                AddClass(fixedStart + 17, Parameters.TAM, ISTRWQ[fixedStart + 16], WQBENN[fixedStart + 16]);
                AddClass(fixedStart + 18, Parameters.FCB, ISTRWQ[fixedStart + 17], WQBENN[fixedStart + 17]);

                // CO2 always gets kinetic flag 0 here, while its benthic flag is preserved.
                if (!IsWQ102) { AddClass(fixedStart + FIXEDPARAMS, Parameters.CO2, 0, WQBENN[fixedStart + 18]); }
                else { AddClass(fixedStart + FIXEDPARAMS, Parameters.CHM, ISTRWQ[fixedStart + 18], WQBENN[fixedStart + 18]); }
            }
        }

        /// <summary>
        /// Resizes the per-class arrays and refreshes the class names and constant initial conditions.
        /// </summary>
        public void ResizeArrays()
        {
            // Resize with kind V ignores the extra arguments and sizes everything to NWQV; the IC
            // refresh that follows depends on the resized IC0.
            int nWQV_ = 0;
            int nSMZ_ = 0;

            Resize(ResizeKind.V, m_NC, nWQV_, nSMZ_);
            SetClassesIcConstant();
        }

        /// <summary>
        /// Order matters: class arrays first, then sediment zones, then water quality zones, then
        /// RPEM arrays.
        /// </summary>
        public void ResizeWQArrays(int NWQV_, int NSMZ_, int NWQZ_)
        {
            int nPhytoClasses = 0;
            int nZooClasses = 0;

            PhytoplanktonModule phyto = SubModules.Phyto;
            ZooplanktonModule zoop = SubModules.Zoop;

            nPhytoClasses = phyto?.Classes.Count ?? 0;
            nZooClasses = zoop?.Classes.Count ?? 0;

            // The V kind ignores the counts passed here; sizes come from NWQV.
            Resize(ResizeKind.V, NWQV_, nPhytoClasses, nZooClasses);

            SubModules.SD.ResizeNSMZArrays(NSMZ_);
            Resize(ResizeKind.Z, NWQZ_);
            phyto.Resize(NWQZ_);
            SubModules.RPEM.ResizeArrays();
        }

        public void Init_WCArrays()
        {
            // Resets the per-cell state. WQTS_Ind gets IWQTS rows and NWQV + 1 columns, and WQZone
            // becomes LC by KC with every entry set to zone 1, so any zone map read earlier is
            // lost.
            ArrayResize.Resize2D(ref WQTS_Ind, IWQTS, NWQV + 1);
            ArrayResize.Resize2D(ref WQZone, m_model.Grid.LC, m_model.Grid.KC);

            for (int i = 0; i < m_model.Grid.LC; i++)
            {
                for (int k = 0; k < m_model.Grid.KC; k++)
                {
                    WQZone[i][k] = 1;
                }
            }

            // The sediment and RPEM arrays are reset against the same grid, then the open boundary
            // cell list is emptied.
            SubModules.SD.Init_WCArrays();
            SubModules.RPEM.ResizeArrays();

            bcCells.Clear();
        }

        /// <summary>
        /// The ResizeWCLayers
        /// </summary>
        /// <param name="KC">The KC<see cref="int"/></param>
        /// <param name="model">The model<see cref="Model"/></param>
        public void ResizeWCLayers(int KC, Model model = null)
        {
            // Unlike ResizeNWQVArrays, this gives all three series lists, PSLSR included, the new
            // layer count.
            foreach (ConcentrationDataSeries c in CWQSR)
            {
                c.ResizeWCLayers(KC);
            }

            foreach (ConcentrationDataSeries c in PSLSRC)
            {
                c.ResizeWCLayers(KC);
            }

            foreach (ConcentrationDataSeries c in PSLSR)
            {
                c.ResizeWCLayers(KC);
            }

            // The WQ102 layout keeps two extra IC rows: with NWQV 22, that is 24 rows.
            int nStates = IsWQ102 ? (NWQV + 2) : (NWQV);
            ArrayResize.Resize3D(ref IC, nStates, m_model.Grid.LC, KC);

            // Because Init_WCArrays runs here, a layer change also resets every zone to 1 and
            // empties bcCells.
            Init_WCArrays();
        }

        private void Init_WQKArrays()
        {
            // Grows WQALGMP from its single default column to one column per cell; row 8 is left
            // as the resize provides it.
            ArrayResize.Resize2D(ref WQALGMP, 9, m_model.Grid.LC);
            // Copies the eight default rows of column 0 into every other cell, so cells absent
            // from macalgmp.inp keep these defaults.
            for (int i = 1; i < m_model.Grid.LC; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    WQALGMP[j, i] = WQALGMP[j, 0];
                }
            }
        }

        /// <summary>
        /// Get the current WQ initial conditions array at a specific cell and parameter index.
        /// </summary>
        /// <param name="cellIdx">0-based cell index (0..LC-1)</param>
        /// <param name="param">parameter index (NWQV-1)</param>
        /// <returns>float[KC] for the specified cell, or null if indices are invalid</returns>
        public float[] GetWQIC(int cellIdx, int param)
        {
            // Valid cells run from 0 to LC - 1 and parameters from 0 to NWQV - 1. Indices outside
            // return null, even when IC has extra rows as in the WQ102 layout.
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC || param < 0 || param >= NWQV)
            {
                return null;
            }

            // Returns the layer array stored inside IC itself, so writing into it changes the
            // module's initial conditions.
            return IC[param][cellIdx];
        }

        /// <summary>
        /// Deviations up to 0.0001 pass. While a file is being read, the message is logged;
        /// otherwise it goes to the writer and is shown later in a single dialog.
        /// </summary>
        private void ShowWQ3DWCError(double deviation, StringWriter builder, string str, bool isReadFile)
        {
            if (deviation > 0.0001)
            {
                if (isReadFile) { LimitedLogger.Log("Error: " + str); }
                else { builder.WriteLine(str); }
            }
        }

        public void CheckFractions(int group = 0, bool isReadFile = false)
        {
            StringWriter sw = new StringWriter();
            string msgString = string.Empty;

            // Card C14
            if (group != 2)
            {
                // Each check compares a sum of fractions to 1. With the defaults FCRP 0.35, FCLP
                // 0.55 and FCDP 0.1 the sum is 1 and no message appears. Likewise, FPRc, FPLc and
                // FPIc left at 0 with FPDc at 1 pass.
                ShowWQ3DWCError(System.Math.Abs(1.0f - (FCRP + FCLP + FCDP)), sw,
                "WQ_3DWC.INP - Card C14: SMFNBC(1)+SMFNBC(2)+SMFNBC(3) not equal to 1.0", isReadFile);

                // Card C18 / 20 / 18C
                ShowWQ3DWCError(System.Math.Abs(1.0f - (FPRc + FPLc + FPDc + FPIc)), sw,
                "WQ_3DWC.INP - Card C18/20: FPRC + FPLC + FPDC + FPIC not equal to 1.0", isReadFile);
                ShowWQ3DWCError(System.Math.Abs(1.0f - (FPRd + FPLd + FPDd + FPId)), sw,
                "WQ_3DWC.INP - Card C18/20: FPRD + FPLD + FPDD + FPID not equal to 1.0", isReadFile);
                ShowWQ3DWCError(System.Math.Abs(1.0f - (FPRg + FPLg + FPDg + FPIg)), sw,
                "WQ_3DWC.INP - Card C18/20: FPRG + FPLG + FPDG + FPIG not equal to 1.0", isReadFile);

                // Card C22 / 24 / 22C
                ShowWQ3DWCError(System.Math.Abs(1.0f - (FNRc + FNLc + FNDc + FNIc)), sw,
                "WQ_3DWC.INP - Card C22/24: FNRC + FNLC + FNDC + FNIC not equal to 1.0", isReadFile);
                ShowWQ3DWCError(System.Math.Abs(1.0f - (FNRd + FNLd + FNDd + FNId)), sw,
                "WQ_3DWC.INP - Card C22/24: FNRD + FNLD + FNDD + FNID not equal to 1.0", isReadFile);
                ShowWQ3DWCError(System.Math.Abs(1.0f - (FNRg + FNLg + FNDg + FNIg)), sw,
                "WQ_3DWC.INP - Card C22/24: FNRG + FNLG + FNDG + FNIG not equal to 1.0", isReadFile);

                // Back to Card C18 / 22
                ShowWQ3DWCError(System.Math.Abs(1.0f - (FPRP + FPLP + FPDP + FPIP)), sw,
                "WQ_3DWC.INP - Card C18: FPRP+FPLP+FPDP+FPIP not equal to 1.0", isReadFile);
                ShowWQ3DWCError(System.Math.Abs(1.0f - (FNRP + FNLP + FNDP + FNIP)), sw,
                "WQ_3DWC.INP - Card C22: FNRP + FNLP + FNDP + FNIP not equal to 1.0", isReadFile);
            }

            // group 1 skips the sediment checks and group 2 skips the module's own checks; group 0
            // runs both. The sediment checks run only when IWQBEN is 1.
            if (IWQBEN == 1 && group != 1) { SubModules.SD.CheckFractions(sw, group, isReadFile); }

            msgString = sw.ToString();
            // One dialog shows every collected message. During file reads, messages are logged
            // instead, so the writer stays empty and no dialog appears.
            if (!msgString.Equals(string.Empty)) { DialogService.Show(msgString, "EFDC+ Explorer", MessageBoxButtons.OK); }
        }

        /// <summary>
        /// Copies all settings from another water quality module.
        /// </summary>
        /// <param name="wq">The module to copy from.</param>
        public void GetDataFrom(WaterQualityModule wq)
        {
            // Copies every setting field by field. Arrays go through a deep clone or Array.Clone
            // so the two modules do not share them, lists are rebuilt item by item, and the
            // sediment and RPEM submodules use their own GetDataFrom.
            SubModules.RPEM.GetDataFrom(wq.SubModules.RPEM);
            IWQLVL = wq.IWQLVL;
            IWQZONES = wq.IWQZONES;
            IWQSTL = wq.IWQSTL;
            IWQAGR = wq.IWQAGR;
            WQKDPT = wq.WQKDPT;
            KineticZones = (float[,])DeepCopyByExpressionTrees.DeepClone(wq.KineticZones);
            IWQSRP = wq.IWQSRP;
            IWQICI = wq.IWQICI;
            // Classes is replaced with the source's Clone result before NSMZ and NWQZ are set.
            Classes = wq.Classes.Clone();
            IDNOTRVA = wq.IDNOTRVA;
            NWQPS = wq.NWQPS;
            NWQTS = wq.NWQTS;
            IWQTS = wq.IWQTS;
            // These assignments go through the setters, which resize the sediment, kinetic and
            // plankton zone arrays to the source's sizes.
            NSMZ = wq.NSMZ;
            NWQZ = wq.NWQZ;
            IWQNC = wq.IWQNC;
            IWQRST = wq.IWQRST;
            NPSTMSR = wq.NPSTMSR;
            IWQAGR = wq.IWQAGR;
            NWQCSR = (int[])DeepCopyByExpressionTrees.DeepClone(wq.NWQCSR);
            ISRPEM = wq.ISRPEM;
            Title = (string[])DeepCopyByExpressionTrees.DeepClone(wq.Title);
            NWQTD = wq.NWQTD;
            NTSWQV = wq.NTSWQV;
            NSMG = wq.NSMG;
            NTSSMV = wq.NTSSMV;
            NSMTS = wq.NSMTS;
            IWQDT = wq.IWQDT;
            IWQM = wq.IWQM;
            IWQBEN = wq.IWQBEN;
            IWQSI = wq.IWQSI;
            IWQSTOX = wq.IWQSTOX;
            IWQKA = wq.IWQKA;
            IWQVLIM = wq.IWQVLIM;
            LDMWQ = wq.LDMWQ;
            WQHRAVG = wq.WQHRAVG;
            IDOSFRM = wq.IDOSFRM;
            IDOSELE = wq.IDOSELE;
            DOELEV = wq.DOELEV;
            NDLTAVG = wq.NDLTAVG;
            IWQSUN = wq.IWQSUN;
            IWQPSL = wq.IWQPSL;
            IWQNPL = wq.IWQNPL;
            WQDIUDT = wq.WQDIUDT;
            TWQTSB = wq.TWQTSB;
            TWQTSE = wq.TWQTSE;
            WQTSDT = wq.WQTSDT;
            isWQAVG = wq.isWQAVG;
            isWQMIN = wq.isWQMIN;
            isWQMAX = wq.isWQMAX;
            isCOMP = wq.isCOMP;
            WQTS_Ind = (int[,])DeepCopyByExpressionTrees.DeepClone(wq.WQTS_Ind);
            // Builds a new list holding the same Cell entries; a null source stays null.
            WQTS_Cells = wq.WQTS_Cells == null ? null : new List<Cell>(wq.WQTS_Cells);
            KHNc = wq.KHNc;
            KHNd = wq.KHNd;
            KHNg = wq.KHNg;
            KHNm = wq.KHNm;
            KHPc = wq.KHPc;
            KHPd = wq.KHPd;
            KHPg = wq.KHPg;
            KHPm = wq.KHPm;
            KHS = wq.KHS;
            STOX = wq.STOX;
            WQKHCO2C = wq.WQKHCO2C;
            KHCO2D = wq.KHCO2D;
            KHCO2G = wq.KHCO2G;
            KHCO2M = wq.KHCO2M;
            KeChl = wq.KeChl;
            KeChle = wq.KeChle;
            KeDOC = wq.KeDOC;
            CChlc = wq.CChlc;
            CChld = wq.CChld;
            CChlg = wq.CChlg;
            CChlm = wq.CChlm;
            DOPTc = wq.DOPTc;
            DOPTd = wq.DOPTd;
            DOPTg = wq.DOPTg;
            DOPTm = wq.DOPTm;
            KePOC = wq.KePOC;
            I0 = wq.I0;
            IsMIN = wq.IsMIN;
            FD = wq.FD;
            CIa = wq.CIa;
            CIb = wq.CIb;
            CIc = wq.CIc;
            CIm = wq.CIm;
            ReaAdj = wq.ReaAdj;
            PARadj = wq.PARadj;
            PMc = wq.PMc;
            PMd = wq.PMd;
            PMg = wq.PMg;
            PMm = wq.PMm;
            BMRc = wq.BMRc;
            BMRd = wq.BMRd;
            BMRg = wq.BMRg;
            BMRm = wq.BMRm;
            PRRc = wq.PRRc;
            PRRd = wq.PRRd;
            PRRg = wq.PRRg;
            PRRm = wq.PRRm;
            // Keb is not taken from the source; it comes from this model's temperature module
            // extinction setting.
            Keb = m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast;
            SIceAdj = wq.SIceAdj;

            // Align to C3DWC51 - WQ EUTRO Section
            TMc1 = wq.TMc1;
            TMc2 = wq.TMc2;
            TMd1 = wq.TMd1;
            TMd2 = wq.TMd2;
            TMg1 = wq.TMg1;
            TMg2 = wq.TMg2;
            TMm1 = wq.TMm1;
            TMm2 = wq.TMm2;
            TMp1 = wq.TMp1;
            TMp2 = wq.TMp2;
            KTG1c = wq.KTG1c;
            KTG2c = wq.KTG2c;
            KTG1d = wq.KTG1d;
            KTG2d = wq.KTG2d;
            KTG1g = wq.KTG1g;
            KTG2g = wq.KTG2g;
            KTG1m = wq.KTG1m;
            KTG2m = wq.KTG2m;
            KTG1p = wq.KTG1p;
            KTG2p = wq.KTG2p;
            TRc = wq.TRc;
            TRd = wq.TRd;
            TRg = wq.TRg;
            TRm = wq.TRm;
            KTBc = wq.KTBc;
            KTBd = wq.KTBd;
            KTBg = wq.KTBg;
            KTBm = wq.KTBm;
            FCRP = wq.FCRP;
            FCLP = wq.FCLP;
            FCDP = wq.FCDP;
            FCDc = wq.FCDc;
            FCDd = wq.FCDd;
            FCDg = wq.FCDg;
            KHRc = wq.KHRc;
            KHRd = wq.KHRd;
            KHRg = wq.KHRg;
            FCRPM = wq.FCRPM;
            FCLPM = wq.FCLPM;
            FCDPM = wq.FCDPM;
            FCDM = wq.FCDM;
            KHRm = wq.KHRm;

            // End align sets
            KRC = wq.KRC;
            KLC = wq.KLC;
            KDC = wq.KDC;
            KRCalg = wq.KRCalg;
            KLCalg = wq.KLCalg;
            KDCalg = wq.KDCalg;
            KDCalgm = wq.KDCalgm;
            TRHDR = wq.TRHDR;
            TRMNL = wq.TRMNL;
            KTHDR = wq.KTHDR;
            KTMNL = wq.KTMNL;
            KHORDO = wq.KHORDO;
            KHDNN = wq.KHDNN;
            AANOX = wq.AANOX;
            FPRP = wq.FPRP;
            FPLP = wq.FPLP;
            FPDP = wq.FPDP;
            FPIP = wq.FPIP;
            FPRc = wq.FPRc;
            FPRd = wq.FPRd;
            FPRg = wq.FPRg;
            FPLc = wq.FPLc;
            FPLd = wq.FPLd;
            FPLg = wq.FPLg;
            FPRPM = wq.FPRPM;
            FPLPM = wq.FPLPM;
            FPDPM = wq.FPDPM;
            FPIPM = wq.FPIPM;
            FPRm = wq.FPRm;
            FPLm = wq.FPLm;
            APCM = wq.APCM;
            FPDc = wq.FPDc;
            FPDd = wq.FPDd;
            FPDg = wq.FPDg;
            FPDm = wq.FPDm;
            FPIc = wq.FPIc;
            FPId = wq.FPId;
            FPIg = wq.FPIg;
            FPIm = wq.FPIm;
            KPO4p = wq.KPO4p;
            KRP = wq.KRP;
            KLP = wq.KLP;
            KDP = wq.KDP;
            KRPalg = wq.KRPalg;
            KLPalg = wq.KLPalg;
            KDPalg = wq.KDPalg;
            CPprm1 = wq.CPprm1;
            CPprm2 = wq.CPprm2;
            CPprm3 = wq.CPprm3;
            FNRP = wq.FNRP;
            FNLP = wq.FNLP;
            FNDP = wq.FNDP;
            FNIP = wq.FNIP;
            FNRc = wq.FNRc;
            FNRd = wq.FNRd;
            FNRg = wq.FNRg;
            FNLc = wq.FNLc;
            FNLd = wq.FNLd;
            FNLg = wq.FNLg;
            FNRPM = wq.FNRPM;
            FNLPM = wq.FNLPM;
            FNDPM = wq.FNDPM;
            FNIPM = wq.FNIPM;
            FNRm = wq.FNRm;
            FNLm = wq.FNLm;
            FNDc = wq.FNDc;
            FNDd = wq.FNDd;
            FNDg = wq.FNDg;
            FNDm = wq.FNDm;
            FNIc = wq.FNIc;
            FNId = wq.FNId;
            FNIg = wq.FNIg;
            FNIm = wq.FNIm;
            ANCc = wq.ANCc;
            ANCd = wq.ANCd;
            ANCg = wq.ANCg;
            ANCm = wq.ANCm;
            ANDC = wq.ANDC;
            rNitM = wq.rNitM;
            KHNitDO = wq.KHNitDO;
            KHNitN = wq.KHNitN;
            TNit = wq.TNit;
            KNit1 = wq.KNit1;
            Knit2 = wq.Knit2;
            KRN = wq.KRN;
            KLN = wq.KLN;
            KDN = wq.KDN;
            KRNalg = wq.KRNalg;
            KLNalg = wq.KLNalg;
            KDNalg = wq.KDNalg;
            FSPP = wq.FSPP;
            FSIP = wq.FSIP;
            FSPd = wq.FSPd;
            FSId = wq.FSId;
            ASCd = wq.ASCd;
            KSAp = wq.KSAp;
            KSU = wq.KSU;
            TRSUA = wq.TRSUA;
            KTSUA = wq.KTSUA;
            AOCR = wq.AOCR;
            AONT = wq.AONT;
            KRO = wq.KRO;
            KTR = wq.KTR;
            KHCOD = wq.KHCOD;
            KCD = wq.KCD;
            TRCOD = wq.TRCOD;
            KTCOD = wq.KTCOD;
            AOCRpm = wq.AOCRpm;
            AOCRrm = wq.AOCRrm;
            KHbmf = wq.KHbmf;
            BFTAM = wq.BFTAM;
            Ttam = wq.Ttam;
            Ktam = wq.Ktam;
            TAMdmx = wq.TAMdmx;
            Kdotam = wq.Kdotam;
            KFCB = wq.KFCB;
            TFCB = wq.TFCB;

            NWQOBS = wq.NWQOBS;
            NWQOBW = wq.NWQOBW;
            NWQOBE = wq.NWQOBE;
            NWQOBN = wq.NWQOBN;

            // Each open boundary cell is copied into a new WQ_OBC through its Clone method.
            bcCells = new List<WQ_OBC>();
            foreach (WQ_OBC wqOBC in wq.bcCells)
            {
                WQ_OBC newItem = new WQ_OBC(); newItem.Clone(wqOBC);
                bcCells.Add(newItem);
            }

            IC0 = (float[])DeepCopyByExpressionTrees.DeepClone(wq.IC0);

            PMc = wq.PMc;
            PMd = wq.PMd;
            PMg = wq.PMg;
            PMm = wq.PMm;
            BMRc = wq.BMRc;
            BMRd = wq.BMRd;
            BMRg = wq.BMRg;
            BMRm = wq.BMRm;
            PRRc = wq.PRRc;
            PRRd = wq.PRRd;
            PRRg = wq.PRRg;
            FPO4 = wq.FPO4;
            FNH4 = wq.FNH4;
            FNO3 = wq.FNO3;
            FSAD = wq.FSAD;
            FCOD = wq.FCOD;
            SOD = wq.SOD;
            NPSTMSR = wq.NPSTMSR;
            STEMFAC = wq.STEMFAC;

            // Each point source is rebuilt through its copy constructor; a null source list leaves
            // psCells null.
            psCells = wq.psCells?.Select(ps => new WQ_PointSource(ps)).ToList();

            XDSL = (float[])DeepCopyByExpressionTrees.DeepClone(wq.XDSL);
            XDSQ = wq.XDSQ;

            WQATM = (float[])DeepCopyByExpressionTrees.DeepClone(wq.WQATM);
            WQC51 = (string[])DeepCopyByExpressionTrees.DeepClone(wq.WQC51);
            WQZone = (int[][])DeepCopyByExpressionTrees.DeepClone(wq.WQZone);
            IC = (float[][][])DeepCopyByExpressionTrees.DeepClone(wq.IC);

            // CWQSR and PSLSR are copied through WaterQualityData.CopyData, which receives the
            // target lists by reference.
            WaterQualityData.CopyData(wq.CWQSR, ref CWQSR);
            WaterQualityData.CopyData(wq.PSLSR, ref PSLSR);

            SubModules.SD.GetDataFrom(wq.SubModules.SD);

            // IsWQ102 is copied after the arrays and classes, so the setter side effects above run
            // while this module still has its own layout flag.
            IsWQ102 = wq.IsWQ102;
            IsWR102 = wq.IsWR102;
            Bmin = wq.Bmin;
            isAppendSer = wq.isAppendSer;
            nTSML = wq.nTSML;
            nTSConc = wq.nTSConc;
            nTSOff = wq.nTSOff;
            C2DW = wq.C2DW;
            WQI0 = wq.WQI0;
            WQI1 = wq.WQI1;
            WQI2 = wq.WQI2;
            WQI3 = wq.WQI3;
            WQFD = wq.WQFD;
            SolarRad = wq.SolarRad;
            ISDIURDO = wq.ISDIURDO;
            WSc = wq.WSc;
            WSd = wq.WSd;
            WSg = wq.WSg;
            WSm = wq.WSm;
            WSrp = wq.WSrp;
            WSlp = wq.WSlp;
            WSs = wq.WSs;

            // RPEM Routines
            IWQPS = wq.IWQPS;
            // Array.Clone makes new arrays of these value types; a null source leaves the target
            // null.
            XPSL = (float[])wq.XPSL?.Clone();
            WQALGMP = (float[,])wq.WQALGMP?.Clone();
            WQGroupsN = (int[])wq.WQGroupsN?.Clone();
            WQICIFN = wq.WQICIFN;
            isWQPSL_Gen = wq.isWQPSL_Gen;
            WQPSL_Int = wq.WQPSL_Int;
            kWQBC = wq.kWQBC;
            NDMWQ = wq.NDMWQ;
        }

        /// <summary>
        /// Remaps the zone and initial condition arrays to the current grid cells.
        /// </summary>
        public void UpdateCellIndices()
        {
            // UpdateCellArray remaps by cell, filling WQZone with zone 1 and IC with 0.
            // EnsureWQZone then forces WQZone into the LC by KC shape.
            m_model.Grid.UpdateCellArray(ref WQZone, 1);
            EnsureWQZone();
            m_model.Grid.UpdateCellArray(ref IC, 0f);
        }

        private void EnsureWQZone()
        {
            // Returns early when the shape already matches. Otherwise it grows or shrinks to LC by
            // KC and sets only new rows or new layers to zone 1: going from 100 cells by 3 layers
            // to 120 by 3 sets rows 100 to 119 to 1.
            int targetLC = m_model.Grid.LC;
            int targetKC = m_model.Grid.KC;
            int oldLC = WQZone?.Length ?? 0;
            int oldKC = (oldLC > 0 && WQZone[0] != null) ? WQZone[0].Length : 0;

            if (oldLC == targetLC && oldKC == targetKC) { return; }

            ArrayResize.Resize2D(ref WQZone, targetLC, targetKC);

            // Fill new entries with defaults (zone 1)
            for (int i = 0; i < targetLC; i++)
            {
                for (int k = 0; k < targetKC; k++)
                {
                    if (i >= oldLC || k >= oldKC)
                    {
                        WQZone[i][k] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the WQ time series so the algal series follow the fixed parameters,
        /// one block per algal class in the Phyto module.
        /// </summary>
        /// <param name="model"></param>
        public void UpdateDataSeries(Model model)
        {
            // The steps for each Array are similar, but they all represent a different aspect of the model, so we separate them out.

            WaterQualityModule wq = model.WQModule;
            // Reorders each series from a layout with three algal columns first to one with fixed
            // classes first and nAlgae algal columns after them. With classes 0 and 2 kinetic and
            // nAlgae 2, tmp gets old columns 0 and 2, and old columns 3 to 21 move to 0 to 18.
            // Columns 19 and 20 then take tmp 0 and 1, and ClassCnt becomes 21. The same steps run
            // for CWQSR, PSLSRC and PSLSR.
            int ser = 0;
            int nAlgae = model.NALGAE;

            ConcentrationDataSeries tmp = null;

            foreach (ConcentrationDataSeries cwqsrss in wq.CWQSR)
            {
                // Local copy of class count.
                int classCount = cwqsrss.ClassCnt;

                // Clone to get the set of values.
                tmp = cwqsrss.Clone() as ConcentrationDataSeries;

                // Reset the class count.
                tmp.ClassCnt = nAlgae;

                // Move forward index
                int idx = 0;

                // Copy series for first three classes
                for (int i = 0; i < 3; i++)
                {
                    // Only leading classes with a kinetic flag above 0 keep a series; idx counts
                    // how many were kept.
                    if (wq.Classes[i].ISTRWQ > 0)
                    {
                        // Copy the series for the algae class into the local copy.
                        for (int j = 0; j < cwqsrss.RowCnt; j++)
                        {
                            for (int k = 0; k < cwqsrss.ColCnt; k++)
                            {
                                tmp.Values[idx, j, k] = cwqsrss.Values[i, j, k];
                            }
                        }

                        idx++;
                    }
                }

                // "If Diatom is not included for silica then its values need to be moved up"
                if (wq.IDNOTRVA > 0 && classCount > 22)
                {
                    for (int j = 0; j < cwqsrss.RowCnt; j++)
                    {
                        for (int k = 0; k < cwqsrss.ColCnt; k++)
                        {
                            // Reads column 22 from the clone, which still holds the old layout,
                            // and writes it into the next free algal slot after the kept classes.
                            tmp.Values[idx, j, k] = tmp.Values[22, j, k];
                        }
                    }
                }

                // Copy other values into new locations
                for (int n = 0; n < WaterQualityModule.FIXEDPARAMS; n++)
                {
                    for (int j = 0; j < cwqsrss.RowCnt; j++)
                    {
                        for (int k = 0; k < cwqsrss.ColCnt; k++)
                        {
                            // The shift runs upward in place. The source n + 3 is always above the
                            // destination n, so each source is read before any step overwrites it.
                            cwqsrss.Values[n, j, k] = cwqsrss.Values[n + 3, j, k];
                        }
                    }
                }

                // Copy algal series from the copied value into the transport values.
                for (int n = 0; n < nAlgae; n++)
                {
                    for (int j = 0; j < cwqsrss.RowCnt; j++)
                    {
                        for (int k = 0; k < cwqsrss.ColCnt; k++)
                        {
                            // The algal columns come from tmp rather than the series, because the
                            // shift above has already overwritten the old columns 0 to 2.
                            cwqsrss.Values[n + WaterQualityModule.FIXEDPARAMS, j, k] = tmp.Values[n, j, k];
                        }
                    }
                }

                // Change class count to account for WaterQualityModule.FIXEDPARAMS.
                cwqsrss.ClassCnt = WaterQualityModule.FIXEDPARAMS + nAlgae;

                ser++;
            }

            ser = 0;
            // Same remap for the point-source load series.
            foreach (ConcentrationDataSeries t in wq.PSLSRC)
            {
                int classCount = t.ClassCnt;
                tmp = t.Clone() as ConcentrationDataSeries;
                tmp.ClassCnt = nAlgae;

                int idx2 = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (wq.Classes[i].ISTRWQ > 0)
                    {
                        for (int j = 0; j < t.RowCnt; j++)
                        {
                            for (int k = 0; k < t.ColCnt; k++)
                            {
                                tmp.Values[idx2, j, k] = t.Values[i, j, k];
                            }
                        }

                        idx2++;
                    }
                }

                if (wq.IDNOTRVA > 0 && classCount > 22)
                {
                    for (int j = 0; j < t.RowCnt; j++)
                    {
                        for (int k = 0; k < t.ColCnt; k++)
                        {
                            tmp.Values[idx2, j, k] = tmp.Values[22, j, k];
                        }
                    }
                }

                for (int n = 0; n < WaterQualityModule.FIXEDPARAMS; n++)
                {
                    for (int j = 0; j < t.RowCnt; j++)
                    {
                        for (int k = 0; k < t.ColCnt; k++)
                        {
                            t.Values[n, j, k] = t.Values[n + 3, j, k];
                        }
                    }
                }

                for (int n = 0; n < nAlgae; n++)
                {
                    for (int j = 0; j < t.RowCnt; j++)
                    {
                        for (int k = 0; k < t.ColCnt; k++)
                        {
                            t.Values[n + WaterQualityModule.FIXEDPARAMS, j, k] = tmp.Values[n, j, k];
                        }
                    }
                }

                t.ClassCnt = WaterQualityModule.FIXEDPARAMS + nAlgae;

                ser++;
            }

            ser = 0;
            // Same remap for the point-source concentration series.
            foreach (ConcentrationDataSeries t1 in wq.PSLSR)
            {
                int classCount = t1.ClassCnt;
                tmp = t1.Clone() as ConcentrationDataSeries;
                tmp.ClassCnt = nAlgae;

                int idx3 = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (wq.Classes[i].ISTRWQ > 0)
                    {
                        for (int j = 0; j < t1.RowCnt; j++)
                        {
                            for (int k = 0; k < t1.ColCnt; k++)
                            {
                                tmp.Values[idx3, j, k] = t1.Values[i, j, k];
                            }
                        }

                        idx3++;
                    }
                }

                if (wq.IDNOTRVA > 0 && classCount > 22)
                {
                    for (int j = 0; j < t1.RowCnt; j++)
                    {
                        for (int k = 0; k < t1.ColCnt; k++)
                        {
                            tmp.Values[idx3, j, k] = tmp.Values[22, j, k];
                        }
                    }
                }

                for (int n = 0; n < WaterQualityModule.FIXEDPARAMS; n++)
                {
                    for (int j = 0; j < t1.RowCnt; j++)
                    {
                        for (int k = 0; k < t1.ColCnt; k++)
                        {
                            t1.Values[n, j, k] = t1.Values[n + 3, j, k];
                        }
                    }
                }

                for (int n = 0; n < nAlgae; n++)
                {
                    for (int j = 0; j < t1.RowCnt; j++)
                    {
                        for (int k = 0; k < t1.ColCnt; k++)
                        {
                            t1.Values[n + WaterQualityModule.FIXEDPARAMS, j, k] = tmp.Values[n, j, k];
                        }
                    }
                }

                t1.ClassCnt = WaterQualityModule.FIXEDPARAMS + nAlgae;

                ser++;
            }
        }

        public bool IsUse_CWQSRxx(Model model)
        {
            // algStart is the largest series number any class uses in NWQCSR, scanning no further
            // than NWQV entries or the array length.
            int algStart = 0;
            for (int i = 0; i < NWQV && i < NWQCSR.Length; i++)
            {
                algStart = Math.Max(algStart, NWQCSR[i]);
            }

            bool isFound = false;

            // The integrated time-series file is needed for any open boundary count, any class
            // series number, or point-source cells under the matching IWQPSL rule. Projects below
            // ProjEEVer 13 need IWQPSL 2 and newer ones any IWQPSL above 0, so a project at 12
            // with IWQPSL 1 and no other source returns false.
            if (model.WQModule.NWQOBS > 0 || model.WQModule.NWQOBW > 0
                || model.WQModule.NWQOBE > 0 || model.WQModule.NWQOBN > 0 || algStart > 0
                || (model.ProjEEVer < 13f && model.WQModule.IWQPSL == 2 && model.JsonInputData.boundary_conditions.psbc.CellCount > 0)
                || (model.ProjEEVer >= 13f && model.WQModule.IWQPSL > 0 && model.JsonInputData.boundary_conditions.psbc.CellCount > 0)
                )
            {
                isFound = true;
            }
            return isFound;
        }

        public override void ReadFromFiles(Model model, string strPath)
        {
            string fPath = "";

            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phyto = (model.WQModule.SubModules.Phyto);

            // Decided before any resize, so the arrays take the WQ102 width of 23 when this text
            // file is present.
            bool isWQ102 = File.Exists(Path.Combine(strPath, "wq3dwc.inp"));
            wq.IsWQ102 = isWQ102;

            // Resets class arrays, zones and open boundary cells before any file is read.
            wq.ResizeArrays();
            Init_WCArrays();

            // Read WQ from the .jnp format first - WQ_3DWC.JNP
            string jsonPath = Path.Combine(strPath, "wq_3dwc.jnp");

            // Falls back to the upper-case file name when the lower-case one is missing.
            if (!File.Exists(jsonPath)) { jsonPath = Path.Combine(strPath, "WQ3DWC.JNP"); }

            // JSON path: reads the core file, then phytoplankton when its file exists, then
            // zooplankton when enabled.
            if (File.Exists(jsonPath))
            {
                // Read core eutrophication settings from .jnp
                InputWQ3DWC.ReadFromFileJSON(model, jsonPath, false);

                // Read ALGAE from .jnp

                jsonPath = Path.Combine(strPath, "wq_biota.jnp");
                if (!File.Exists(jsonPath)) { jsonPath = Path.Combine(strPath, "WQ_ALGAE.JNP"); }

                if (File.Exists(jsonPath) && (model.WQModule.SubModules.Phyto != null))
                {
                    (model.WQModule.SubModules.Phyto).ReadFromFiles(model, strPath, "allfiles");
                }

                // Read ZOOPLANKTON from .jnp
                if (model.IsZooplanktonOn)
                {
                    model.WQModule.ReadInputZooplankton(strPath, null, model);
                }

                // For projects older than V20240108 with solar radiation option 3, the extinction
                // value read into Keb is copied into the temperature module; GetDataFrom copies it
                // the other way.
                if (model.ProjVersion < Versions.V20240108)
                {
                    if (model.TempModule.ControlData.SolarRadiation.Option == 3)
                        model.TempModule.ControlData.SolarRadiation.ExtinctionFast = model.WQModule.Keb;
                }
            }
            else
            {
                // Text path: reads the core file, rebuilds the algal groups, then copies the
                // scalar kinetics into every zone.
                jsonPath = Path.Combine(strPath, "wq3dwc.inp");
                if (File.Exists(jsonPath))
                {
                    InputWQ3DWC.ReadFromFile(model, strPath, "wq3dwc.inp", false);
                    InputWQ3DWC.UpdateAlgalGroups(m_model, wq, null);
                }

                // Copy the scalar kinetic settings into every zone
                setup_zonal_kinetics(model);
                // Phyto is fetched again, so later steps use whatever instance the submodules hold
                // after these reads.
                phyto = (model.WQModule.SubModules.Phyto);
            }

            InputWQ3DWC.CleanTitle(ref wq.Title);

            // For those who have an empty WQ_3DWC.INP/WQkinetics.Xml, we need to populate fixed params
            if (Classes.Count == 0)
            {
                // Happens when the core file held no class definitions.
                PopulateFixedParamClasses();
            }

            // Runs after classes exist, so FCB gets its unit whichever path created them.
            ApplyFecalColiformUnit();

            var z = (model.WQModule.SubModules.Zoop);
            int fixedCnt = WaterQualityModule.FIXEDPARAMS;
            // Without a phytoplankton module, four algal states are assumed.
            int algalCnt = (phyto != null) ? phyto.Classes.Count : 4;
            int zoopCnt = (z != null) ? z.Classes.Count : 0;
            // State rows for IC: NWQV + 2 in the WQ102 layout, otherwise fixed plus algal plus
            // zooplankton counts, for example 19 + 4 + 0 = 23.
            int nStates = wq.IsWQ102 ? (wq.NWQV + 2) : (fixedCnt + algalCnt + zoopCnt);

            ArrayResize.Resize3D(ref IC, nStates, m_model.Grid.LC, m_model.Grid.KC);

            // Readjust BC array sizes
            model.BoundaryConditionRepository.ResizeBoundaryArrays(true);

            // currCell stays 0 unless the zone copy loop below runs (NWQZ above 1 with IWQZONES
            // 0), in which case it ends at 10; the open boundary test near the end of the method
            // reads it.
            int currCell = 0;

            if (NWQZ >= 1)
            {
                if (IWQZONES > 0)
                {
                    // The zone map comes first, so later per-zone data applies to known zones.
                    // Kinetics then come from wq_kin_zones.jnp outside the WQ102 layout when that
                    // file is present, and from kinetics.inp otherwise.
                    Read_WQ_WCZones(strPath);

                    // New for WQ_3DWC.XML and .JNP formats.
                    jsonPath = Path.Combine(strPath, "wq_kin_zones.jnp");

                    if (!wq.IsWQ102 && File.Exists(jsonPath))
                    {
                        Read_wq_kin_zn(model, jsonPath);
                    }
                    else
                    {
                        Read_WQ_Kinetics(strPath);
                    }

                    // Next read biology according to zones.
                    if (!wq.IsWQ102)
                    {
                        jsonPath = Path.Combine(strPath, "wq_bio_zones.jnp");
                        if (File.Exists(jsonPath)) { Read_wq_bio_zones(model, phyto, jsonPath); }

                        if (model.IsZooplanktonOn)
                        {
                            jsonPath = Path.Combine(strPath, "wq_bio_zoo_zn.jnp");
                            if (File.Exists(jsonPath)) { Read_wq_bio_zoo_zn(model, phyto, jsonPath); }
                        }
                    }
                }
                else
                {
                    // Copies rows 0 to 9 of zone 0 into every other zone; this loop does not copy
                    // row 10.
                    for (int nwq = 1; nwq < NWQZ; nwq++)
                    {
                        currCell = 0;

                        while (currCell < 10)
                        {
                            KineticZones[currCell, nwq] = KineticZones[currCell, 0];
                            currCell++;
                        }
                    }
                }

                // These three per-zone or per-cell text files are read only in the WQ102 layout,
                // and only when they exist.
                if (IDNOTRVA > 0 && wq.IsWQ102)
                {
                    fPath = Path.Combine(strPath, "macalgmp.inp");
                    if (File.Exists(fPath)) { Read_WQ_MACALGMP(strPath, phyto); }
                }

                if (IWQAGR == 1 && wq.IsWQ102)
                {
                    fPath = Path.Combine(strPath, "wqalgg.inp");
                    if (File.Exists(fPath)) { Read_WQ_AlgalGR(wq, strPath, phyto); }
                }

                if (IWQSTL == 1 && wq.IsWQ102)
                {
                    fPath = Path.Combine(strPath, "wqsetl.inp");
                    if (File.Exists(fPath)) { Read_WQ_SETL(wq, phyto, strPath); }
                }
            }

            // Pre-Init BenthicFlux Arrays
            Array.Resize(ref SubModules.SD.XBENMUD, m_model.Grid.LC);
            SubModules.SD.IBENMAP = new int[2][];
            SubModules.SD.IBENMAP[0] = new int[m_model.Grid.LC];
            SubModules.SD.IBENMAP[1] = new int[m_model.Grid.LC];

            // Then read initial conditions and override with file data
            if (IWQICI == 0)// Select Constant Initial Conditions
            {
                // Constant ICs are collected in class order: fixed classes, then algal classes,
                // then zooplankton classes, matching the IC row order.
                List<float> icValues = new List<float>();

                foreach (WaterQualityClass w in m_model.WQModule.Classes)
                {
                    icValues.Add(w.InitialConditions.IcConstant); // Fixed params first
                }

                if (phyto != null)
                {
                    foreach (PhytoplanktonClass w in phyto.Classes)
                    {
                        icValues.Add(w.InitialConditions.IcConstant); // Algal classes next
                    }
                }

                if (z != null)
                {
                    foreach (ZooplanktonClass w in z.Classes)
                    {
                        icValues.Add(w.InitialConditions.IcConstant); // Zooplankton classes last
                    }
                }

                int totalCells = m_model.Grid.LC;

                // Stops at the shorter of the value list and the IC rows.
                for (int nState = 0; nState < icValues.Count && nState < IC.Length; nState++)
                {
                    for (int cell = 0; cell < totalCells; cell++)
                    {
                        // The grid numbers cells from 1, while IC stores them from 0.
                        Cell c = m_model.Grid.Cell(cell + 1);

                        // Fills from the cell's bottom active layer, KL - 1, up to the top layer;
                        // layers below KL - 1 keep their values.
                        for (int lay = c.KL - 1; lay < m_model.Grid.KC; lay++)
                        {
                            IC[nState][cell][lay] = icValues[nState];
                        }
                    }
                }
            }
            else // Read from File
            {
                Read_WQ_InitialConditions(strPath); // IDNOTIC
            }

            // Read Diagenesis if enabled
            if (IWQBEN == 1)
            {
                // The JSON diagenesis file is used outside the WQ102 layout when present;
                // otherwise wq3dsd.inp is read.
                jsonPath = Path.Combine(strPath, "wq_3dsd.jnp");

                if (!wq.IsWQ102 && !File.Exists(jsonPath)) { jsonPath = Path.Combine(strPath, "WQ3DSD.JNP"); }
                if (!wq.IsWQ102 && File.Exists(jsonPath))
                {
                    InputWQ3DSD.ReadFromFileJSON(m_model, jsonPath);
                }
                else
                {
                    InputWQ3DSD.ReadFromFile(this, strPath, "wq3dsd.inp");
                }

                if (NSMZ > 1) { SubModules.SD.Read_WQ_DiagenZones(strPath); }

                // iICI 1 reads wqsdici.inp, 2 reads wqsdrst.inp, and any other value sets the
                // sediment state from constants.
                if (SubModules.SD.iICI == 1) { SubModules.SD.Read_WQ_DiagenICI(Path.Combine(strPath, "wqsdici.inp"), SubModules.SD.iICI); }
                else if (SubModules.SD.iICI == 2) { SubModules.SD.Read_WQ_DiagenICI(Path.Combine(strPath, "wqsdrst.inp"), SubModules.SD.iICI); }
                else { SubModules.SD.Init_SD_FromConstants(); }
            }
            else if (IWQBEN == 2)
            {
                SubModules.SD.Read_WQ_BENFLX(wq, strPath, ref fPath);
                SubModules.SD.Read_WQ_BenMap(strPath, ref fPath);
            }

            // Read whatever IWQBEN is.
            SubModules.SD.ReadBenthic_POCFromFileIC(strPath, "wqbed_ici.inp", ref SubModules.SD.benthicOrganic.IC);

            // Read Surface Long Wave Data
            if (IWQSUN == 1)
            {
                // Two-by-one series filled by Read_WQ_SUNDAY.
                SundaySR = new TransportDataSeries(DataSeriesType.CWQSR, 2, 1);
                SundaySR.Read_WQ_SUNDAY(wq, DataSeriesType.CWQSR, strPath);
            }

            // Read WQSETL.INP for algae settling velocity zone IWQSTL == 1
            if (IWQSTL == 1)
            {
                fPath = Path.Combine(strPath, "wqsetl.inp");

                if (File.Exists(fPath)) { Read_WQ_SETL(wq, phyto, strPath); }
            }

            // Called with isReadFile true, so fraction problems are logged and no dialog opens.
            CheckFractions(0, true);

            // Get point source boundary conditions
            if (model.ProjEEVer < 13f) { WqBoundaryMethods.GetWQPointSourceBCs(model); }

            bool plsSet = false;
            // Applies to projects below ProjEEVer 13 with mass-loading point sources. The loads
            // are read, then the user chooses between converting them and keeping them as series.
            if (model.ProjEEVer < 13f && model.WQModule.IWQPSL == 1)
            {
                // Read 3DWC.inp Mass Loading Point Source
                WqPslFile wqPslFile = new WqPslFile(model);
                wqPslFile.ReadWqMlTimeSeries(DataSeriesType.CWQSR, model.Grid.KC, NWQV, strPath, false);

                // Ask user whether or not to use concentratin time-series values instead of mass-loading point sources.
                DialogResult tsQuestion = DialogService.Show("A legacy EFDC model used mass loading for WQ point sources.  Convert to flow/concentration based?", "", MessageBoxButtons.YesNo);

                // Yes converts the loads into point-source BCs and concentration series. No moves
                // every PSLSR series to the front of CWQSR, shifting existing series numbers up by
                // PSLSR.Count, and empties PSLSR.
                if (tsQuestion == DialogResult.Yes)
                {
                    // User Wants to Convert Mass Loading -> Concentration Series
                    LimitedLogger.Log("Convert mass loading to Concentration time series ...");

                    // Get the total list of WQ Concentration point sources.
                    WqBoundaryMethods.SetNewWQPointSourceBCs(model, model.WQModule.PSLSR);
                    // Marks that the point-source BCs are already set, so the later
                    // SetNewWQPointSourceBCs call is skipped.
                    plsSet = true;

                    WaterQualityData.Convert_Mass_Loading(model, false);
                }
                else
                {
                    // User Wants to Keep Existing Mass Loading -> Move mass loading BCs into the Concentration Point Source BCs
                    CWQSR.InsertRange(0, model.WQModule.PSLSR);

                    // For mass loading series there should be no concentration point source time-series so clear them.
                    model.WQModule.PSLSR.Clear();
                }
            }

            // Read the integrated time series file - C4 -  CWQSR (NWQVC) Line: (Typically this is the wq_3dwc_ts.inp)
            if (IsUse_CWQSRxx(model))
            {
                // New list that collects from reader, and then is added to the end of the current set.
                List<ConcentrationDataSeries> cwqsrs = new List<ConcentrationDataSeries>();

                CwqsrFile cwqsr = new CwqsrFile(model);

                // New series are read into a separate list and appended after any series already
                // in CWQSR, so existing series keep their numbers.
                cwqsr.ReadFromFile(cwqsrs, DataSeriesType.CWQSR, model.Grid.KC, nStates, strPath, "allfiles", false);

                CWQSR.AddRange(cwqsrs);
            }

            bool nwqobc = model.WQModule.NWQOBS > 0 || model.WQModule.NWQOBW > 0 || model.WQModule.NWQOBE > 0 || model.WQModule.NWQOBN > 0;
            // Series are in use when CWQSR has any, when open boundaries exist and the zone copy
            // loop set currCell, or when point-source cells exist.
            bool plsh_ = CWQSR.Count > 0 || (nwqobc && currCell > 0) || model.JsonInputData.boundary_conditions.psbc.CellCount > 0;

            // Algal series are read only outside the WQ102 layout, when algae are present and
            // series are in use.
            if (model.NALGAE > 0 && !wq.IsWQ102 && plsh_)
            {
                phyto.ReadTimeSeries(model, CWQSR, strPath, "allfiles", false);
            }

            if (model.IsZooplanktonOn)
            {
                // Zooplankton series are read into model.WQModule.CWQSR, using NWQV as the class
                // count.
                ZoopSrFile zoopSrFile = new ZoopSrFile(model);
                zoopSrFile.ReadFromFile(model.WQModule.CWQSR, DataSeriesType.CWQSR, model.Grid.KC, model.WQModule.NWQV, strPath, false);
            }

            // Projects below ProjEEVer 13 move open boundary and point-source data into the
            // boundary condition objects, then read them back.
            if (model.ProjEEVer < 13f)
            {
                // Move from 3DWC.INP to BC's
                WqBoundaryMethods.Update_WQ_OpenBCs(model);
                if (!plsSet) { WqBoundaryMethods.SetNewWQPointSourceBCs(model, CWQSR); }

                WqBoundaryMethods.Set_WQ_OpenBCs(model, false, false);

                WqBoundaryMethods.Get_WQ_OpenBCs(model);
            }

            if (model.WQModule.IWQPSL == 1)
            {
                int def = 0;
                foreach (WQ_PointSource p in model.WQModule.psCells)
                {
                    // Series numbers are clamped into 0 to CWQSR.Count: with 5 series, an ICSER8
                    // of 7 becomes 5, and -1 becomes 0 with a log line numbered by def.
                    if (p.ICSER8 > CWQSR.Count) { p.ICSER8 = CWQSR.Count; }
                    if (p.ICSER8 < 0)
                    {
                        LimitedLogger.Log($"C48  Error!  Point Source: {def++} Points to an invalid mass loading series!  Setting Series to 0.");
                        p.ICSER8 = 0;
                    }
                }
            }

            // In this .inp version the constituent ID came from RPEM.
            if (ISRPEM > 0)
            {
                // The JSON RPEM settings are used outside the WQ102 layout when present; otherwise
                // wqrpem.inp or RPEM.INP is read. The RPEM IC file is read in both cases.
                jsonPath = Path.Combine(strPath, "wq_rpem.jnp");
                if (!File.Exists(jsonPath)) { jsonPath = Path.Combine(strPath, "WQRPEM.JNP"); }

                if (!wq.IsWQ102 && File.Exists(jsonPath))
                {
                    InputWQRPEM.ReadFromFileJSON(model, jsonPath);
                }
                else
                {
                    fPath = "wqrpem.inp";
                    if (!File.Exists(Path.Combine(strPath, fPath))) { fPath = "RPEM.INP"; }
                    InputWQRPEM.ReadFromFile(model, strPath, fPath);
                }

                RPEMModule rpem = wq.SubModules.RPEM;
                InputWQRPEM.ReadFromICFile(model, rpem, strPath, "wqrpemsic.inp", rpem.INITRPEM);
            }

            wq.IsWR102 = wq.IsWQ102;

            // Load possibly NEW data into old time series (Done, after file reading is completed)
            if (wq.IsWQ102)
            {
                // WQ102 series are remapped after all reads, so the new algal layout applies to
                // every series read above.
                WaterQualityData.UpdateAlgaeDataSeries(model);
                phyto.UpdateALGAG102(model);
            }

            // The series count is published to the control data after all the additions and moves
            // above.
            model.WQModule.ControlData.NumberOfTimeSeries = CWQSR.Count;
        }


        /// <summary>
        /// Copies the scalar kinetic settings into every water quality zone.
        /// </summary>
        /// <param name="model">Model to apply zonal properties.</param>
        private void setup_zonal_kinetics(Model model)
        {
            // Works on the model's WQModule. It resizes KineticZones to one column per zone and
            // writes the same scalar values into ten rows of each column; the GrazingLgtAdj row is
            // not written here.
            WaterQualityModule wq = model.WQModule;

            ArrayResize.Resize2D(ref wq.KineticZones, 11, wq.NWQZ);

            int zone = 0;

            while (zone < wq.NWQZ)
            {
                wq.KineticZones[(int)Kinetics.IWQKA, zone] = wq.IWQKA;
                wq.KineticZones[(int)Kinetics.KRO, zone] = wq.KRO;
                wq.KineticZones[(int)Kinetics.KTR, zone] = wq.KTR;
                wq.KineticZones[(int)Kinetics.ReaAdj, zone] = wq.ReaAdj;
                wq.KineticZones[(int)Kinetics.KDC, zone] = wq.KDC;
                wq.KineticZones[(int)Kinetics.KCD, zone] = wq.KCD;
                wq.KineticZones[(int)Kinetics.KHCOD, zone] = wq.KHCOD;
                wq.KineticZones[(int)Kinetics.WSrp, zone] = wq.WSrp;
                wq.KineticZones[(int)Kinetics.WSlp, zone] = wq.WSlp;
                wq.KineticZones[(int)Kinetics.WSs, zone] = wq.WSs;

                zone++;
            }
        }

        public void Read_WQ_Kinetics(string strPath)
        {
            string fPath = Path.Combine(strPath, "kinetics.inp");

            fPath = Path.ChangeExtension(Path.Combine(strPath, "kinetics.inp"), ".inp");

            // Gives KineticZones one column per zone before parsing.
            ArrayResize.Resize2D(ref KineticZones, 11, NWQZ);

            try
            {
                // The reader is null when the file is missing; a using block accepts null, and the
                // check below returns before the reader is touched.
                using (StreamReader sr = File.Exists(fPath) ? new StreamReader(new FileStream(fPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) : null)
                {
                    try
                    {
                        // Missing file: zones are turned off and every zone column copies column
                        // 0.
                        if (!File.Exists(fPath))
                        {
                            LimitedLogger.Log($"Warning: File {Path.GetFileName(fPath)} does not exist!  Setting kinetics to spatially constant.");
                            IWQZONES = 0;

                            for (int nwq = 1; nwq < NWQZ; nwq++)
                            {
                                for (int k = 0; k < 11; k++)
                                {
                                    KineticZones[k, nwq] = KineticZones[k, 0];
                                }
                            }

                            return;
                        }

                        LimitedLogger.Log("Reading kinetics.inp");

                        string blockText = "";

                        // Skips blank and comment lines; the first data line stays in blockText
                        // for zone 0.
                        do
                        {
                            blockText = sr.ReadLine().Trim();
                        }
                        while (!sr.EndOfStream && (string.IsNullOrEmpty(blockText) || Parse.Comments.Contains(blockText[0])));

                        string[] vals;

                        // Reads one line per zone, in file order. Token 0 is not used. Tokens 1 to
                        // 5, 9 and 10 fill KineticZones, and tokens 6 to 8 fill every
                        // phytoplankton class with mobility_flag 0.
                        for (int i = 0; i < NWQZ; i++)
                        {
                            // The end check comes before parsing, so if the stream is already at
                            // its end after the first data line was taken, zone 0 is not parsed.
                            if (sr.EndOfStream) { break; }

                            if (i > 0) { blockText = sr.ReadLine(); }

                            vals = blockText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            // A short line ends the read and sets NWQZ to 1 through its setter,
                            // which shrinks the zone arrays.
                            if (vals.Length < 10)
                            {
                                LimitedLogger.Log("Warning: Bad KINETICS.INP file!  Resetting # Kinetics zones to 1.");
                                NWQZ = 1;

                                break;
                            }

                            // float.TryParse writes 0 into the target when a token does not parse.
                            float.TryParse(vals[1], out KineticZones[(int)Kinetics.IWQKA, i]);
                            float.TryParse(vals[2], out KineticZones[(int)Kinetics.KRO, i]);
                            float.TryParse(vals[3], out KineticZones[(int)Kinetics.KTR, i]);
                            float.TryParse(vals[4], out KineticZones[(int)Kinetics.ReaAdj, i]);
                            float.TryParse(vals[5], out KineticZones[(int)Kinetics.KDC, i]);
                            float.TryParse(vals[9], out KineticZones[(int)Kinetics.KCD, i]);
                            float.TryParse(vals[10], out KineticZones[(int)Kinetics.KHCOD, i]);

                            foreach (PhytoplanktonClass w in m_model.WQModule.SubModules.Phyto.Classes)
                            {
                                if (w.mobility_flag == 0)
                                {
                                    float.TryParse(vals[6], out w.KDCalgm_zone[i]);
                                    float.TryParse(vals[7], out w.KHRa_zone[i]);
                                    float.TryParse(vals[8], out w.optimal_depth_zone[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Read_WQ_Kinetics. " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fPath, ex, true);
            }
        }

        private void Read_WQ_SETL(WaterQualityModule wq, PhytoplanktonModule phyto, string strPath)
        {
            // Falls back to the name stored in WQC51 under WQSETLR; if neither file exists, IWQAGR
            // is set to 0 and nothing is read.
            string fPath = Path.Combine(strPath, "wqsetl.inp");

            try
            {
                if (!File.Exists(fPath)) { fPath = Path.Combine(strPath, wq.WQC51[(int)WQC51Index.WQSETLR]); }
                if (!File.Exists(fPath))
                {
                    LimitedLogger.Log("Warning: File " + Path.GetFileName(fPath) + " does not exist! Resetting Algal rates to constant.");
                    IWQAGR = 0;
                    return;
                }

                LimitedLogger.Log("Reading wqsetl.inp");

                // Only do this if no plants information was added
                if (phyto.Classes.Count < 4) { return; }

                // Reached only when the phytoplankton module has at least four classes.
                string blockText = "";
                string[] vals;

                // Disposed in the finally block below; exceptions go to the outer catch.
                StreamReader sr = new StreamReader(new FileStream(fPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

                try
                {
                    do
                    {
                        blockText = sr.ReadLine().Trim();
                    }
                    while (!sr.EndOfStream && (string.IsNullOrEmpty(blockText) || Parse.Comments.Contains(blockText[0])));

                    for (int i = 0; i < NWQZ; i++)
                    {
                        if (sr.EndOfStream) { break; }

                        if (i > 0) { blockText = sr.ReadLine(); }

                        vals = blockText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // A line needs at least eight tokens. Tokens 1 to 3 and 7 go to four
                        // phytoplankton classes addressed by PhytoType, and tokens 4 to 6 go to
                        // the WSrp, WSlp and WSs kinetic rows. Each parse passes the current value
                        // as its fallback.
                        if (vals.Length > 7)
                        {
                            if (phyto.Classes.Count > 2)
                            {
                                phyto.Classes[(int)PhytoType.Cyanobacteria].settling_zone[i] = ParseFltSafe(vals[1], phyto.Classes[(int)PhytoType.Cyanobacteria].settling_zone[i]);
                                phyto.Classes[(int)PhytoType.Diatom].settling_zone[i] = ParseFltSafe(vals[2], phyto.Classes[(int)PhytoType.Diatom].settling_zone[i]);
                                phyto.Classes[(int)PhytoType.GreenMacroAlgae].settling_zone[i] = ParseFltSafe(vals[3], phyto.Classes[(int)PhytoType.GreenMacroAlgae].settling_zone[i]);
                                phyto.Classes[(int)PhytoType.NitrogenFixingAlgae].settling_zone[i] = ParseFltSafe(vals[7], phyto.Classes[(int)PhytoType.NitrogenFixingAlgae].settling_zone[i]);
                            }

                            KineticZones[(int)Kinetics.WSrp, i] = ParseFltSafe(vals[4], KineticZones[(int)Kinetics.WSrp, i]);
                            KineticZones[(int)Kinetics.WSlp, i] = ParseFltSafe(vals[5], KineticZones[(int)Kinetics.WSlp, i]);
                            KineticZones[(int)Kinetics.WSs, i] = ParseFltSafe(vals[6], KineticZones[(int)Kinetics.WSs, i]);
                        }
                    }
                }
                finally
                {
                    if (sr != null) { sr.Dispose(); }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fPath, ex, true);
            }
        }

        private void Read_WQ_MACALGMP(string strPath, PhytoplanktonModule phyto)
        {
            string fPath = Path.Combine(strPath, "macalgmp.inp");

            // Spreads the defaults to every cell the first time, while WQALGMP still has a single
            // column.
            if (WQALGMP.GetLength(1) == 1) { Init_WQKArrays(); }

            try
            {
                // The file is opened before the existence check, so a missing file raises an
                // exception that the outer catch reports. The inner check therefore only catches
                // an empty file, which sets IWQAGR to 0.
                using (StreamReader sr = new StreamReader(new FileStream(fPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    try
                    {
                        if (!File.Exists(fPath) || sr.EndOfStream)
                        {
                            LimitedLogger.Log("Warning: File " + Path.GetFileName(fPath) + " does not exist! Resetting MacroAlg rates to constant.");
                            IWQAGR = 0;
                            return;
                        }

                        LimitedLogger.Log("Reading macalgmp.inp");

                        string blockText = "";

                        do
                        {
                            blockText = sr.ReadLine().Trim();
                        }
                        while (!sr.EndOfStream && (string.IsNullOrEmpty(blockText) || Parse.Comments.Contains(blockText[0])));

                        string[] vals;

                        for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                        {
                            if (sr.EndOfStream) { break; }

                            if (i > 0) { blockText = sr.ReadLine(); }

                            vals = blockText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (vals.Length > 9)
                            {
                                Cell cell = m_model.Grid.Cell(ParseInt(vals[0], 0), ParseInt(vals[1], 0));

                                if (cell != null)
                                {
                                    // Cell IDs start at 1, while WQALGMP columns start at 0.
                                    int index = cell.ID - 1;

                                    WQALGMP[0, index] = ParseFltSafe(vals[3], WQALGMP[0, index]);
                                    WQALGMP[1, index] = ParseFltSafe(vals[4], WQALGMP[1, index]);
                                    WQALGMP[2, index] = ParseFltSafe(vals[5], WQALGMP[2, index]);
                                    WQALGMP[3, index] = ParseFltSafe(vals[6], WQALGMP[3, index]);
                                    WQALGMP[4, index] = ParseFltSafe(vals[7], WQALGMP[4, index]);
                                    WQALGMP[5, index] = ParseFltSafe(vals[8], WQALGMP[5, index]);
                                    WQALGMP[6, index] = ParseFltSafe(vals[9], WQALGMP[6, index]);
                                    WQALGMP[7, index] = ParseFltSafe(vals[10], WQALGMP[7, index]);
                                }
                            }
                        }

                        // The per-cell values are then summarized per zone for the immobile
                        // classes.
                        Update_velocity_limitation_zone(phyto);
                    }
                    catch (Exception ex)
                    {
                        LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Read_WQ_macalgmp. " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fPath, ex, true);
            }
        }

        private void Update_velocity_limitation_zone(PhytoplanktonModule phyto)
        {
            // For each phytoplankton class with mobility_flag 0 and each zone, the first cell (in
            // cell order, then layer order) with any layer in zone i + 1 supplies its WQALGMP
            // column as that zone's plant density and velocity limitation values. If zone 2 first
            // appears at cell 5, column 5 is used. Zones with no cell keep their values.
            foreach (PhytoplanktonClass item in phyto.Classes)
            {
                if (item.mobility_flag == 0)
                {
                    for (int i = 0; i < NWQZ; i++)
                    {
                        int zoneFound = 0;
                        for (int j = 0; j < m_model.Grid.LC; j++)
                        {
                            for (int k = 0; k < m_model.Grid.KC; k++)
                            {
                                if (WQZone[j][k] == i + 1)
                                {
                                    item.plant_density_zone[i] = WQALGMP[(int)WQALGMPIndex.PDENS, j];
                                    item.velocity_limitation_zone[0, i] = WQALGMP[(int)WQALGMPIndex.KD, j];
                                    item.velocity_limitation_zone[1, i] = WQALGMP[(int)WQALGMPIndex.FI, j];
                                    item.velocity_limitation_zone[2, i] = WQALGMP[(int)WQALGMPIndex.VLIMITNW, j];
                                    item.velocity_limitation_zone[3, i] = WQALGMP[(int)WQALGMPIndex.KHR, j];
                                    item.velocity_limitation_zone[4, i] = WQALGMP[(int)WQALGMPIndex.VMINNW, j];
                                    item.velocity_limitation_zone[5, i] = WQALGMP[(int)WQALGMPIndex.VELMU2, j];
                                    item.velocity_limitation_zone[6, i] = WQALGMP[(int)WQALGMPIndex.VELTHRS, j];
                                    zoneFound = 1;
                                    break;
                                }
                            }

                            if (zoneFound == 1)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        public void Read_WQWCRST(string strWorkPath, string fileName, float[][][] WQIC)
        {
            // Missing file: IWQICI becomes 0, so ICs fall back to constants.
            string sFile = Path.Combine(strWorkPath, fileName);

            if (!File.Exists(sFile))
            {
                LimitedLogger.Log("Warning: File " + Path.GetFileName(sFile) + " does not exist! Resetting eutrophication initial conditions to constant.");
                IWQICI = 0;
                return;
            }

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    try
                    {
                        LimitedLogger.Log("Reading " + fileName);

                        string blockText = "";
                        string[] vals;

                        do
                        {
                            blockText = sr.ReadLine().Trim();

                            // The RADIATION header written by Write_WQWCRST carries three values
                            // at its end, which are read into WQI1 to WQI3.
                            if (blockText.Contains("RADIATION"))
                            {
                                vals = blockText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                WQI1 = ParseDblSafe(vals[vals.Length - 3], WQI1);
                                WQI2 = ParseDblSafe(vals[vals.Length - 2], WQI2);
                                WQI3 = ParseDblSafe(vals[vals.Length - 1], WQI3);
                            }
                        }
                        while (!sr.EndOfStream && (string.IsNullOrEmpty(blockText) || Parse.Comments.Contains(blockText[0])));

                        // A file with only header lines leaves IC unchanged.
                        if (sr.EndOfStream) { return; }

                        int count = 0;
                        int jj = 0, ii = 0;
                        int totalCells = m_model.Grid.LC * m_model.Grid.KC;

                        bool isFirst = false;

                        // Columns read per line: fixed classes plus algal and zooplankton classes.
                        int nStates = FIXEDPARAMS + m_model.NALGAE + m_model.NZOOP;

                        while (!sr.EndOfStream)
                        {
                            // The first pass uses the data line left over from the header loop.
                            if (isFirst) { blockText = sr.ReadLine(); }
                            isFirst = true;

                            vals = blockText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            // L in the file is cell index + 2 and K is layer + 1, matching
                            // Write_WQWCRST, so L 2 with K 1 goes to cell 0, layer 0.
                            ii = ParseInt(vals[0], 0) - 2;
                            jj = ParseInt(vals[1], 0) - 1;
                            count++;

                            Cell cell = m_model.Grid.Cell(ii + 1);

                            // Lines for unknown cells, or for layers outside 0 to KC - 1, are
                            // skipped but still counted.
                            if (cell != null && jj >= 0 && jj < m_model.Grid.KC)
                            {
                                for (int nw = 0; nw < nStates; nw++)
                                {
                                    // State values start at token 2; missing trailing tokens leave
                                    // their entries untouched.
                                    if ((nw + 2) < vals.Length) { WQIC[nw][ii][jj] = ParseFltSafe(vals[nw + 2], WQIC[nw][ii][jj]); }
                                }
                            }
                        }

                        // Compares the line count with LC times KC and only logs a mismatch.
                        if (count != totalCells)
                        {
                            LimitedLogger.Log("Not all of the cells/layers have IC's assigned");
                        }
                    }
                    catch (Exception ex)
                    {
                        LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Read_WQ_IC. " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        public void Read_WQ_InitialConditions(string strWorkPath)
        {
            if (string.IsNullOrEmpty(strWorkPath)) { return; }

            // IWQICI 1 reads per-cell values from wqici.inp, and values above 1 read the layered
            // restart file. The caller handles 0 with constants.
            if (IWQICI == 1) // IWQICI == 0 is a constant initial conditions for all cells.
            {
                string idOld = "wqici.inp";
                Read_WQ_ICI(strWorkPath, idOld, ref IC);
            }
            else if (IWQICI > 1)
            {
                Read_WQ_3DIC(strWorkPath);
            }
        }

        public bool Read_WQ_ICI(string strWorkPath, string fName, ref float[][][] WQIC)
        {
            // Returns false when the file is missing or reading fails, and true otherwise; a
            // missing file also sets IWQICI to 0.
            string sFile = Path.Combine(strWorkPath, fName);

            try
            {
                if (!File.Exists(sFile))
                {
                    LimitedLogger.Log($"Warning: File {Path.GetFileName(sFile)} does not exist! Resetting eutrophication initial conditions to constant.");
                    IWQICI = 0;
                    return false;
                }

                using (StreamReader sr = new StreamReader(new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    try
                    {
                        if (!File.Exists(sFile))
                        {
                            LimitedLogger.Log($"Warning: File {Path.GetFileName(sFile)} does not exist! Resetting MacroAlg rates to constant.");
                            IWQICI = 0;
                            return false;
                        }

                        LimitedLogger.Log($"Reading {fName}");

                        string blockText = "";
                        string[] vals;
                        int nCol = 0;

                        // nCol counts lines consumed by the header loop. It keeps the main loop
                        // running once, so the last line read here is parsed even when it ends the
                        // file.
                        do
                        {
                            blockText = sr.ReadLine().Trim();
                            ++nCol;
                        }
                        while (!sr.EndOfStream && (string.IsNullOrEmpty(blockText) || Parse.Comments.Contains(blockText[0])));

                        int count = 0;
                        bool isFirst = false;

                        // Number of states: fixed parameters, algae and zooplankton
                        int nStates = FIXEDPARAMS + m_model.NALGAE + m_model.NZOOP;
                        // Keeps any extra rows IC already has, such as the wider WQ102 layout,
                        // while making room for all states.
                        int total = Math.Max(nStates, WQIC?.Length ?? 0);

                        // WQIC is passed by reference, so the resized array replaces the caller's
                        // array.
                        ArrayResize.Resize3D(ref WQIC, total, m_model.Grid.LC, m_model.Grid.KC);

                        while (!sr.EndOfStream || nCol > 0)
                        {
                            if (isFirst) { blockText = sr.ReadLine(); }
                            nCol = 0;

                            vals = blockText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            isFirst = true;

                            if (vals.Length > 9)
                            {
                                Cell cell = m_model.Grid.Cell(ParseInt(vals[0], 0), ParseInt(vals[1], 0));

                                if (cell != null)
                                {
                                    int index = cell.ID - 1;

                                    for (int nw = 0; nw < nStates; nw++)
                                    {
                                        if ((nw + 2) < vals.Length)
                                        {
                                            // A token that fails to parse gets 0 as its fallback.
                                            // The value is written into every active layer from KL
                                            // - 1 up, so each cell starts vertically uniform.
                                            float icVal = ParseFltSafe(vals[nw + 2], 0);

                                            for (int lay = cell.KL - 1; lay < m_model.Grid.KC; lay++)
                                            {
                                                WQIC[nw][index][lay] = icVal;
                                            }
                                        }
                                    }

                                    ++count;
                                }
                            }
                        }

                        // Counts cells assigned, not lines; fewer than LC opens a dialog but keeps
                        // what was read.
                        if (count != m_model.Grid.LC)
                        {
                            DialogService.Show($"Not all of the cells have IC's assigned!");
                        }
                    }
                    catch (Exception ex)
                    {
                        LimitedLogger.Log($"{Constants.ErrorPrefix}Failed to Read WQICI.INP. {ex.Message}");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(sFile, ex, true);
                return false;
            }

            return true;
        }

        public void Read_WQ_3DIC(string strWorkPath)
        {
            // Tries WQWCRST.BIN, then wq_wcrst.inp, then WQWCRST.INP; if none exists, IWQICI
            // becomes 0.
            string sFile = "WQWCRST.BIN";
            string fPath = Path.Combine(strWorkPath, sFile);

            if (!File.Exists(fPath))
            {
                sFile = "WQWCRST.BIN";
                fPath = Path.Combine(strWorkPath, sFile);
            }

            if (!File.Exists(fPath))
            {
                sFile = "wq_wcrst.inp";
                fPath = Path.Combine(strWorkPath, sFile);

                if (!File.Exists(fPath)) { sFile = "WQWCRST.INP"; fPath = Path.Combine(strWorkPath, sFile); }
                if (!File.Exists(fPath)) { LimitedLogger.Log($"Warning: File {Path.GetFileName(fPath)} does not exist!"); IWQICI = 0; return; }
            }

            // IC is resized to NWQV rows before the file is parsed into it.
            ArrayResize.Resize3D(ref IC, m_model.WQModule.NWQV, m_model.Grid.LC, m_model.Grid.KC);
            Read_WQWCRST(strWorkPath, sFile, IC);
        }

        private void Read_WQ_AlgalGR(WaterQualityModule wq, string strPath, PhytoplanktonModule phyto)
        {
            // Falls back to the name stored in WQC51 under WQALGGR. The file is opened before the
            // existence check, so a missing file goes to the outer catch.
            string fPath = Path.Combine(strPath, "wqalgg.inp");

            if (!File.Exists(fPath)) { fPath = Path.Combine(strPath, wq.WQC51[(int)WQC51Index.WQALGGR]); }

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    try
                    {
                        if (!File.Exists(fPath))
                        {
                            LimitedLogger.Log("Warning: File " + Path.GetFileName(fPath) + " does not exist! Resetting Algal rates to constant.");
                            IWQAGR = 0;
                            return;
                        }

                        LimitedLogger.Log("Reading wqalgg.inp");

                        string blockText = "";

                        // Only do this if no plants information was added
                        if (phyto.Classes.Count < 4) { return; }

                        do
                        {
                            blockText = sr.ReadLine().Trim();
                        }
                        while (!sr.EndOfStream && (string.IsNullOrEmpty(blockText) || Parse.Comments.Contains(blockText[0])));

                        string[] vals;

                        for (int i = 0; i < NWQZ; i++)
                        {
                            if (sr.EndOfStream) { break; }

                            if (i > 0) { blockText = sr.ReadLine(); }

                            vals = blockText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            // A line needs at least 13 tokens, and group_index picks the columns.
                            // Growth comes from token group_index, metabolism from group_index +
                            // 4, and predation from group_index + 8, so group 2 reads tokens 2, 6
                            // and 10.
                            if (vals.Length > 12)
                            {
                                foreach (PhytoplanktonClass item in phyto.Classes)
                                {
                                    if (item.group_index == 1) // Diatom
                                    {
                                        float.TryParse(vals[1], out item.max_growth_zone[i]);
                                        float.TryParse(vals[5], out item.max_metabolism_zone[i]);
                                        float.TryParse(vals[9], out item.max_predation_zone[i]);
                                    }
                                    else if (item.group_index == 2) // Cyanobacteria
                                    {
                                        float.TryParse(vals[2], out item.max_growth_zone[i]);
                                        float.TryParse(vals[6], out item.max_metabolism_zone[i]);
                                        float.TryParse(vals[10], out item.max_predation_zone[i]);
                                    }
                                    else if (item.group_index == 3) // Green Algae
                                    {
                                        float.TryParse(vals[3], out item.max_growth_zone[i]);
                                        float.TryParse(vals[7], out item.max_metabolism_zone[i]);
                                        float.TryParse(vals[11], out item.max_predation_zone[i]);
                                    }
                                    else if (item.group_index == 4) // Macro Algae
                                    {
                                        float.TryParse(vals[4], out item.max_growth_zone[i]);
                                        float.TryParse(vals[8], out item.max_metabolism_zone[i]);
                                        float.TryParse(vals[12], out item.max_predation_zone[i]);
                                    }
                                }

                                // A fourteenth token fills the zone's GrazingLgtAdj kinetic row.
                                if (vals.Length > 13)
                                {
                                    // WQKADJ_KHS_
                                    float.TryParse(vals[13], out KineticZones[(int)Kinetics.GrazingLgtAdj, i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Read WQ_AlgaeGR. " + ex.Message);
                    }

                    // Set after the inner catch, so zones are turned on even if parsing stopped
                    // partway; the early returns above skip it.
                    IWQZONES = 1;
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fPath, ex, true);
            }
        }

        // Read in zone group ID and index
        public void Read_WQ_WCZones(string strPath)
        {
            string fPath = Path.Combine(strPath, "wqwcmap.inp");
            long nCells;
            long Count = 0;
            long coefIdx;
            long zCount = 0;
            int zIndex = 0;

            // Missing map: NWQZ is set to 1 through its setter, which shrinks the zone arrays.
            if (!File.Exists(fPath))
            {
                LimitedLogger.Log("Warning: File " + Path.GetFileName(fPath) + " does not exist!  Setting kinetics to spatially constant.");
                NWQZ = 1;
                return;
            }

            int ii, ij, kk;
            string blockText = "";
            LimitedLogger.Log("Reading wqwcmap.inp");

            try
            {
                StreamReader sr = new StreamReader(new FileStream(fPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

                try
                {
                    string[] vals;

                    do
                    {
                        blockText = sr.ReadLine().Trim();
                    }
                    while (!sr.EndOfStream && (string.IsNullOrEmpty(blockText) || Parse.Comments.Contains(blockText[0])));

                    // Reads at most one line per cell and layer.
                    nCells = m_model.Grid.Cells.Count * m_model.Grid.KC;

                    for (Count = 0; Count < nCells; Count++)
                    {
                        if (sr.EndOfStream) { break; }

                        if (Count > 0) { blockText = sr.ReadLine(); }

                        vals = blockText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                        // Tokens are I, J, layer and zone. The layer is 1-based and must lie
                        // between 1 and KC, and the zone number is stored as given.
                        if (vals.Length >= 4)
                        {
                            ii = ParseInt(vals[0], 0);
                            ij = ParseInt(vals[1], 0);
                            coefIdx = ParseInt(vals[2], 0);
                            kk = ParseInt(vals[3], 0);
                            Cell cell = m_model.Grid.Cell(ii, ij);

                            if (cell != null && (coefIdx > 0 && coefIdx <= m_model.Grid.KC))
                            {
                                zCount++;
                                zIndex = cell.ID;
                                WQZone[zIndex - 1][coefIdx - 1] = kk;
                            }
                        }
                    }

                    // Entries not listed keep their current zone, which is 1 after Init_WCArrays.
                    if (zCount != nCells)
                    {
                        LimitedLogger.Log("Warning: File " + fPath + "!  Not all of the active cells-layers assigned a zone.  The default zone is Zone 1.");
                    }
                }
                catch (Exception ex)
                {
                    LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Read_WQ_WCZones. " + ex.Message);
                }
                finally
                {
                    // Closed in finally, so the file handle is released on parse errors.
                    sr.Close();
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fPath, ex, true);
            }
        }

        /// <summary>
        /// Reads from a .jnp file.  Assumes filePath has a valid file.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="fileName"></param>
        public void Read_wq_kin_zn(Model model, string fileName)
        {
            // Allow for failover.
            if (!File.Exists(fileName)) { return; }

            try
            {
                // The whole file is deserialized into the same KineticsTurbulence shape that
                // Create_wq_kin_zn writes.
                string str = File.ReadAllText(fileName);
                KineticsTurbulence tmp = JsonConvert.DeserializeObject<KineticsTurbulence>(str);

                if (tmp == null) { return; }

                WaterQualityModule wq = model.WQModule;

                int zones = wq.NWQZ;

                // Copies an array into one KineticZones row only when its length equals NWQZ
                // exactly. With three zones, a two-value Option array leaves the IWQKA row
                // unchanged.
                Action<double[], int> copyInto = (src, row) =>
                {
                    // Copy the raw double[] directly into the float[,]
                    if (src != null && src.Length == zones)
                    {
                        for (int i = 0; i < zones; i++)
                        {
                            KineticZones[row, i] = (float)src[i];
                        }
                    }
                };

                copyInto(tmp.Reaeration.Option, (int)Kinetics.IWQKA);
                copyInto(tmp.Reaeration.Constant, (int)Kinetics.KRO);
                copyInto(tmp.Reaeration.TemperatureRateConst, (int)Kinetics.KTR);
                copyInto(tmp.Reaeration.AdjustmentFactor, (int)Kinetics.ReaAdj);

                copyInto(tmp.MinimumDocHydrolysisRate, (int)Kinetics.KDC);
                copyInto(tmp.CodDecay.Rate, (int)Kinetics.KCD);
                copyInto(tmp.CodDecay.OxygenHalfSatConst, (int)Kinetics.KHCOD);

                // BackgroundLightExtinctionCoeff maps to the GrazingLgtAdj row, the same row
                // Create_wq_kin_zn writes it from.
                copyInto(tmp.BackgroundLightExtinctionCoeff, (int)Kinetics.GrazingLgtAdj);
                
                copyInto(tmp.SettlingVelocity.RPOM, (int)Kinetics.WSrp);
                copyInto(tmp.SettlingVelocity.LPOM, (int)Kinetics.WSlp);
                copyInto(tmp.SettlingVelocity.TAM, (int)Kinetics.WSs);
            }
            catch (JsonException ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        public void Read_wq_bio_zones(Model model, PhytoplanktonModule phyto, string fileName)
        {
            // Allow for failover.
            if (!File.Exists(fileName)) { return; }

            // Reading this JSON file switches the module out of the WQ102 layout, even if parsing
            // then fails.
            model.WQModule.IsWQ102 = false;
            int nz = -1;

            try
            {
                string str = File.ReadAllText(fileName);
                var tmp = JsonConvert.DeserializeObject<WqBioZones>(str);
                nz = model.WQModule.NWQZ;

                if (tmp?.Groups == null) { return; }

                // Groups are matched to phytoplankton classes by position, up to the shorter of
                // the two lists; names and IsActive are not compared.
                for (int i = 0; i < tmp.Groups.Count && i < phyto.Classes.Count; i++)
                {
                    BioZoneGroup src = tmp.Groups[i];
                    PhytoplanktonClass algae = phyto.Classes[i];

                    // 1) AlgaeDynamic -> per-zone maxGrowth / metabolism / predation
                    CopyListToArray(src.AlgaeDynamic.MaxGrowthRate, algae.max_growth_zone, nz);
                    CopyListToArray(src.AlgaeDynamic.MetabolismRate, algae.max_metabolism_zone, nz);
                    CopyListToArray(src.AlgaeDynamic.PredationDeathRate, algae.max_predation_zone, nz);

                    // 2) Top-level zone arrays
                    CopyListToArray(src.GrowthOptimalDepth, algae.optimal_depth_zone, nz);
                    CopyListToArray(src.InitialBiomassZone, algae.initial_biomass_zone, nz);
                    CopyListToArray(src.MinimumBiomassZone, algae.minimum_biomass_zone, nz);
                    CopyListToArray(src.BurialRateZone, algae.burial_rate_zone, nz);
                    CopyListToArray(src.PlantDensityZone, algae.plant_density_zone, nz);
                    CopyListToArray(src.SettlingZone, algae.settling_zone, nz);
                    CopyListToArray(src.HydrolysisToMacrophytes, algae.KDCalgm_zone, nz);
                    CopyListToArray(src.HalfSaturationDocExcretion, algae.KHRa_zone, nz);

                    // 3) VelocityLimitation -> both simple 1D lists and the LogisticFunction 1D lists
                    // first the two flat lists
                    CopyListTo2D(src.VelocityLimitation.HalfSaturationVelocity, algae.velocity_limitation_zone, 0, nz);
                    CopyListTo2D(src.VelocityLimitation.MinimumVelocity, algae.velocity_limitation_zone, 1, nz);

                    // then the five LogisticFunction lists
                    var lf = src.VelocityLimitation.LogisticFunction;
                    CopyListTo2D(lf.ParamA, algae.velocity_limitation_zone, 2, nz);
                    CopyListTo2D(lf.ParamB, algae.velocity_limitation_zone, 3, nz);
                    CopyListTo2D(lf.ParamC, algae.velocity_limitation_zone, 4, nz);
                    CopyListTo2D(lf.ParamD, algae.velocity_limitation_zone, 5, nz);
                    CopyListTo2D(lf.ParamE, algae.velocity_limitation_zone, 6, nz);
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        public void Read_wq_bio_zoo_zn(Model model, PhytoplanktonModule phyto, string fileName)
        {
            // Allow for failover.
            if (!File.Exists(fileName)) { return; }

            int k = 0;
            WaterQualityModule wq = model.WQModule;
            ZooplanktonModule zoop = model.WQModule.SubModules.Zoop;
            ZooplanktonClass zooClass = null;

            wq.IsWQ102 = false;

            string str = File.ReadAllText(fileName);

            try
            {
                // The groups array is walked by hand. Zooplankton class k takes group k whether or
                // not it is active, and classes past the end of the array are left alone.
                var obj = JObject.Parse(str);
                JArray jarray = null;
                JArray jarray2 = null;

                if (obj.ContainsKey("groups"))
                {
                    jarray = JArray.Parse(obj["groups"].ToString());

                    for (k = 0; k < zoop.Classes.Count; k++)
                    {
                        if (k < jarray.Count)
                        {
                            zooClass = zoop.Classes[k];

                            JObject jobject = JObject.Parse(jarray[k].ToString());

                            if (jobject.ContainsKey("zooplankton_dynamic"))
                            {
                                JObject jobject2 = JObject.Parse(jobject["zooplankton_dynamic"].ToString());

                                jarray2 = JArray.Parse(jobject2["max_grazing_ration"].ToString());

                                // For each zone, an entry is read only when the array is
                                // non-empty; a non-empty array shorter than NWQZ raises an
                                // exception that the catch reports.
                                for (int l = 0; l < wq.NWQZ; l++)
                                {
                                    if (jarray2.Count > 0)
                                        zooClass.max_grazing_ration_zn[l] = ParseFltSafe(jarray2[l].ToString(), zooClass.max_grazing_ration_zn[l]);
                                }

                                jarray2 = JArray.Parse(jobject2["metabolism_rate"].ToString());

                                for (int l = 0; l < wq.NWQZ; l++)
                                {
                                    if (jarray2.Count > 0)
                                        zooClass.metabolism_rate_zn[l] = ParseFltSafe(jarray2[l].ToString(), zooClass.metabolism_rate_zn[l]);
                                }

                                jarray2 = JArray.Parse(jobject2["predation_rate"].ToString());

                                for (int l = 0; l < wq.NWQZ; l++)
                                {
                                    if (jarray2.Count > 0)
                                        zooClass.predation_rate_zn[l] = ParseFltSafe(jarray2[l].ToString(), zooClass.predation_rate_zn[l]);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        private void Create_wq_kin_zn(string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Writes the inverse of Read_wq_kin_zn: one array of NWQZ values per KineticZones row,
            // in the same row mapping, as indented JSON. Failures are logged.
            string fPath = Path.Combine(strPath, "wq_kin_zones.jnp");

            try
            {
                WaterQualityModule wq = m_model.WQModule;
                int nz = wq.NWQZ;
                KineticsTurbulence kEff = new KineticsTurbulence
                {
                    Reaeration = new ReaerationSettings
                    {
                        Option = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.IWQKA, i])
                                     .ToArray(),
                        Constant = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.KRO, i])
                                     .ToArray(),
                        TemperatureRateConst = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.KTR, i])
                                     .ToArray(),
                        AdjustmentFactor = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.ReaAdj, i])
                                     .ToArray()
                    },
                    MinimumDocHydrolysisRate = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.KDC, i])
                                     .ToArray(),
                    CodDecay = new CodDecaySettings
                    {
                        Rate = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.KCD, i])
                                     .ToArray(),
                        OxygenHalfSatConst = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.KHCOD, i])
                                     .ToArray()
                    },
                    BackgroundLightExtinctionCoeff = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.GrazingLgtAdj, i])
                                     .ToArray(),
                    SettlingVelocity = new SettlingVelocitySettings
                    {
                        RPOM = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.WSrp, i])
                                     .ToArray(),
                        LPOM = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.WSlp, i])
                                     .ToArray(),
                        TAM = Enumerable
                                     .Range(0, nz)
                                     .Select(i => (double)KineticZones[(int)Kinetics.WSs, i])
                                     .ToArray()
                    }
                };
                // Serialize to JSON with indenting
                string fileJson = JsonConvert.SerializeObject(
                    kEff,
                    Newtonsoft.Json.Formatting.Indented);
                // Write file
                File.WriteAllText(fPath, fileJson);
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Create_Kinetics. " + ex.Message);
            }
        }

        private void Create_wq_bio_zoo_zn(string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            string fPath = Path.Combine(strPath, "wq_bio_zoo_zn.jnp");

            try
            {
                LimitedLogger.Log("Writing wq_bio_zoo_zn.jnp");
                ZooplanktonModule zoop = m_model.WQModule.SubModules.Zoop;

                // The file name is forced to lower case with a .jnp extension.
                fPath = Path.ChangeExtension(Path.Combine(Path.GetDirectoryName(fPath), Path.GetFileName(fPath).ToLower()), ".jnp");
                ZooplanktonClass cont = null;

                string indent = "  ";
                string indent1 = indent + indent;

                using (StreamWriter sw = new StreamWriter(fPath))
                {
                    int groupNum = 0;
                    sw.WriteLine("{");

                    sw.WriteLine("{0}\"groups\": [ ", indent);

                    // Only active classes are written, and index counts them from 1 in write
                    // order.
                    for (int i = 0; i < zoop.Classes.Count; i++)
                    {
                        cont = zoop.Classes[i];

                        if (cont.IsActive)
                        {
                            sw.WriteLine("{0}{{", indent);

                            sw.WriteLine("{0}\"name\": \"{1}\",", indent1, cont.Name);

                            // index is written as a quoted string.
                            sw.WriteLine("{0}\"index\": \"{1}\",", indent1, groupNum + 1);
                            groupNum++;

                            sw.WriteLine("{0}\"zooplankton_dynamic\": {{", indent1);

                            sw.Write("{0}\"max_grazing_ration\": [ ", indent1);

                            for (int j = 0; j < NWQZ; j++)
                            {
                                sw.Write("{0}", cont.max_grazing_ration_zn[j]);
                                if (j < NWQZ - 1) { sw.Write(", "); }
                            }
                            sw.WriteLine(" ],");

                            sw.Write("{0}\"metabolism_rate\": [ ", indent1);

                            for (int j = 0; j < NWQZ; j++)
                            {
                                sw.Write("{0}", cont.metabolism_rate_zn[j]);
                                if (j < NWQZ - 1) { sw.Write(", "); }
                            }
                            sw.WriteLine(" ],");

                            sw.Write("{0}\"predation_rate\": [ ", indent1);

                            for (int j = 0; j < NWQZ; j++)
                            {
                                sw.Write("{0}", cont.predation_rate_zn[j]);
                                if (j < NWQZ - 1) { sw.Write(", "); }
                            }
                            sw.WriteLine(" ],");


                            sw.WriteLine("{0}}}", indent1);

                            sw.WriteLine("{0}}},", indent);
                        }
                    }

                    sw.WriteLine("{0} ]", indent);
                    sw.WriteLine("}");
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Create_Bio_Zoo_ZN. " + ex.Message);
            }
        }

        private void Create_wq_bio_zones(string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            string fPath = Path.Combine(strPath, "wq_bio_zones.jnp");

            try
            {
                LimitedLogger.Log("Writing wq_bio_zones.jnp");

                int nz = m_model.WQModule.NWQZ;
                PhytoplanktonModule phyto = m_model.WQModule.SubModules.Phyto;
                WqBioZones zb = new WqBioZones();
                int idxG = 1;

                // Only active classes are written, indexed from 1 in order. Each zone array is cut
                // to NWQZ entries with Take, and velocity rows 0 to 6 become the two velocity
                // lists and the five logistic parameters.
                foreach (PhytoplanktonClass cls in phyto.Classes.Where(c => c.IsActive))
                {
                    BioZoneGroup grp = new BioZoneGroup
                    {
                        Name = cls.Name,
                        Index = idxG++,

                        GrowthOptimalDepth = cls.optimal_depth_zone.Take(nz).ToList(),
                        InitialBiomassZone = cls.initial_biomass_zone.Take(nz).ToList(),
                        MinimumBiomassZone = cls.minimum_biomass_zone.Take(nz).ToList(),
                        BurialRateZone = cls.burial_rate_zone.Take(nz).ToList(),
                        PlantDensityZone = cls.plant_density_zone.Take(nz).ToList(),
                        SettlingZone = cls.settling_zone.Take(nz).ToList(),
                        HydrolysisToMacrophytes = cls.KDCalgm_zone.Take(nz).ToList(),
                        HalfSaturationDocExcretion = cls.KHRa_zone.Take(nz).ToList(),

                        AlgaeDynamic = new AlgaeDynamic
                        {
                            MaxGrowthRate = cls.max_growth_zone.Take(nz).ToList(),
                            MetabolismRate = cls.max_metabolism_zone.Take(nz).ToList(),
                            PredationDeathRate = cls.max_predation_zone.Take(nz).ToList()
                        },

                        VelocityLimitation = new VelocityLimitation
                        {
                            HalfSaturationVelocity =
                                Enumerable.Range(0, nz)
                                         .Select(z => cls.velocity_limitation_zone[0, z])
                                         .ToList(),
                            MinimumVelocity =
                                Enumerable.Range(0, nz)
                                         .Select(z => cls.velocity_limitation_zone[1, z])
                                         .ToList(),
                            LogisticFunction = new LogisticFunction
                            {
                                ParamA =
                                    Enumerable.Range(0, nz)
                                             .Select(z => cls.velocity_limitation_zone[2, z])
                                             .ToList(),
                                ParamB =
                                    Enumerable.Range(0, nz)
                                             .Select(z => cls.velocity_limitation_zone[3, z])
                                             .ToList(),
                                ParamC =
                                    Enumerable.Range(0, nz)
                                             .Select(z => cls.velocity_limitation_zone[4, z])
                                             .ToList(),
                                ParamD =
                                    Enumerable.Range(0, nz)
                                             .Select(z => cls.velocity_limitation_zone[5, z])
                                             .ToList(),
                                ParamE =
                                    Enumerable.Range(0, nz)
                                             .Select(z => cls.velocity_limitation_zone[6, z])
                                             .ToList()
                            },
                        },
                    };

                    zb.Groups.Add(grp);
                }

                string fileJson = JsonConvert.SerializeObject(zb, Newtonsoft.Json.Formatting.Indented);

                fPath = Path.ChangeExtension(Path.Combine(Path.GetDirectoryName(fPath), Path.GetFileName(fPath).ToLower()), ".jnp");

                File.WriteAllText(fPath, fileJson);
            }
            catch (Exception ex)
            {
                LimitedLogger.Log($"{Constants.ErrorPrefix}Failed to Create wq_bio_zones.jnp. {ex.Message}");
            }
        }

        /// <summary>
        /// Copies up to <paramref name="count"/> entries from <paramref name="src"/> into
        /// <paramref name="dst"/>, leaving the rest of the dst array untouched.
        /// </summary>
        private void CopyListToArray(List<float> src, float[] dst, int count)
        {
            // Copies the smaller of count and src.Count entries: with count 3 and a five-item
            // list, three are copied. A shorter list leaves the later entries as they were.
            for (int i = 0; i < count && i < src.Count; i++)
            {
                dst[i] = src[i];
            }
        }

        /// <summary>
        /// Copies up to <paramref name="count"/> values from <paramref name="src"/> into
        /// dst[row, i], leaving the rest of the 
        /// row untouched.
        /// </summary>
        /// <param name="src">The list to read from.</param>
        /// <param name="dst">The 2D per-zone array (e.g. algae.velocity_limitation_zone).</param>
        /// <param name="row">Which row of dst to fill (0…6).</param>
        /// <param name="count">Number of elements to copy (e.g. nz).</param>
        private void CopyListTo2D(List<float> src, float[,] dst, int row, int count)
        {
            // Same rule as CopyListToArray, applied to one row of a two-dimensional array.
            for (int i = 0; i < count && i < src.Count; i++)
            {
                dst[row, i] = src[i];
            }
        }


        /// <summary>
        /// Writes the layered water column initial conditions file.
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="fileFormat"></param>
        public void Write_WQWCRST(string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Writes one line per cell and layer with every state, the inverse of Read_WQWCRST.
            int nStates = FIXEDPARAMS + m_model.NALGAE + m_model.NZOOP;

            string path = Path.Combine(strPath, "wq_wcrst.inp");
            StreamWriter fileOUT = null;

            try
            {
                LimitedLogger.Log("Writing wq_wcrst.inp");
                fileOUT = new StreamWriter(Path.Combine(Path.GetDirectoryName(path), Path.GetFileName(path).ToLower()));
                fileOUT.WriteLine("C {0} - WQ INITIAL CONDITIONS - Version: {1}", "wq_wcrst.inp", EFDC_Data.Version);
                fileOUT.WriteLine("C Project: " + m_model.ProjectTitle);
                // The RADIATION header carries WQI1 to WQI3, which Read_WQWCRST reads back from
                // the last three tokens.
                fileOUT.WriteLine("CC  PREVIOUS DAYS SOLAR RADIATION = {0,10:F3} {1,10:F3} {2,10:F3}", WQI1, WQI2, WQI3);
                fileOUT.Write("*{0,5}{1,4}{2,11}{3,11}{4,11}{5,11}{6,11}{7,11}{8,11}{9,11}{10,11}{11,11}{12,11}{13,11}{14,11}{15,11}{16,11}{17,11}{18,11}{19,11}{20,11}",
                    "L", "K", "ROC", "LOC", "DOC", "ROP", "LOP", "DOP", "P4D", "RON", "LON", "DON", "NHX", "NOX", "SUU", "SAA", "COD", "DOX", "TAM", "FCB", "CO2");

                for (int nw = 0; nw < m_model.NALGAE; nw++)
                {
                    fileOUT.Write("{0,11}", "ALG" + (nw + 1).ToString());
                }

                for (int nw = 0; nw < m_model.NZOOP; nw++)
                {
                    fileOUT.Write("{0,11}", "ZOO" + (nw + 1).ToString());
                }

                fileOUT.WriteLine();

                for (int ll = 0; ll < m_model.Grid.LC; ll++)
                {
                    for (int k = 0; k < m_model.Grid.KC; k++)
                    {
                        // L is written as cell index + 2 and K as layer + 1; Read_WQWCRST
                        // subtracts 2 and 1.
                        fileOUT.Write("{0,6} {1,3} ", ll + 2, k + 1);

                        for (int nw = 0; nw < nStates; nw++)
                        {
                            // States beyond the rows IC has are written as 0.
                            float icValue = nw < IC.GetLength(0) ? IC[nw][ll][k] : 0f;
                            fileOUT.Write(" {0,9:F6} ", icValue);
                        }

                        fileOUT.WriteLine();
                    }
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Create wq_wcrst.inp" + ex.Message);
            }
            finally
            {
                fileOUT?.Close();
            }
        }

        public void Write_WQICI(string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Writes one depth-averaged value per cell and state for wqici.inp, which Read_WQ_ICI
            // spreads back over all active layers, so vertical variation is not kept.
            int nStates = FIXEDPARAMS + m_model.NALGAE + m_model.NZOOP;
            string path = Path.Combine(strPath, "wqici.inp");
            StreamWriter fileOUT = null;

            try
            {
                LimitedLogger.Log("Writing wqici.inp");

                fileOUT = new StreamWriter(Path.Combine(Path.GetDirectoryName(path), Path.GetFileName(path).ToLower()));

                fileOUT.WriteLine("C {0} - WQ INITIAL CONDITIONS - Version: {1}", "wqici.inp", EFDC_Data.Version);
                fileOUT.WriteLine("C Project: " + m_model.ProjectTitle);
                fileOUT.WriteLine("C Loop over each cell for vertically averaged concentration");
                fileOUT.WriteLine("C **");
                fileOUT.WriteLine("C  I    J   (WQIC(NW),NW=1,NWQV)");

                for (int nc = 0; nc < m_model.Grid.LC; nc++)
                {
                    Cell cell2 = m_model.Grid.Cell(nc + 1);

                    if (cell2 != null)
                    {
                        fileOUT.Write("{0,6} {1,6} ", cell2.Col, cell2.Row);
                    }

                    for (int nw = 0; nw < nStates; nw++)
                    {
                        float sconc = 0f;

                        if (nw < IC.GetLength(0))
                        {
                            double num = 0.0;
                            double den = 0.0;

                            // Averages over active layers from KL - 1, weighted by layer thickness
                            // and skipping NaN thicknesses. Layers 0.4 and 0.6 thick holding 2 and
                            // 4 give (0.8 + 2.4) / 1.0 = 3.2.
                            for (int k = cell2.KL - 1; k < m_model.Grid.KC; k++)
                            {
                                float dz = m_model.Grid.DZCK(cell2.ID - 1, k, 1f);

                                if (!float.IsNaN(dz))
                                {
                                    num += IC[nw][nc][k] * dz;
                                    den += dz;
                                }
                            }

                            // With no usable thickness, the value stays at 0.
                            if (den > 0)
                            {
                                sconc = (float)(num / den);
                            }
                        }

                        fileOUT.Write(" {0,9:F6} ", sconc);
                    }

                    fileOUT.WriteLine();
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Create wqici.inp" + ex.Message);
            }
            finally
            {
                fileOUT?.Close();
            }
        }

        public void WriteToFiles(Model model, string strPath, bool IsWriteTimeSeries = true, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // When writing WQ_3DWC in .jnp format...
            // Fold any legacy multi-algal data into the canonical 4-group structure
            InputWQ3DWC.ConvertMultipleTo4AlgalGroups(model);

            // New Format
            string jsonPath = Path.Combine(strPath, "wq_3dwc.jnp");

            // The core settings are always written as wq_3dwc.jnp, after algal data are folded
            // into four groups.
            LimitedLogger.Log("Writing wq_3dwc.jnp");
            InputWQ3DWC.WriteToFileJSON(model, jsonPath);

            // Phytoplankton files are written only when algae exist.
            if (m_model.NALGAE > 0)
            {
                LimitedLogger.Log("Writing wq_biota.jnp");
                m_model.WQModule.SubModules.Phyto.WriteToFiles(model, strPath, Constants.Enums.InputFormat.EEMS10);
            }

            if (ISRPEM >= 1)
            {
                // New Format
                jsonPath = Path.Combine(strPath, "wq_rpem.jnp".ToLower());
                InputWQRPEM.WriteToFileJSON(model, jsonPath);

                // Old Format
                InputWQRPEM.WriteToICFile(model, strPath, "wqrpemrst.inp".ToLower(), fileFormat);
                InputWQRPEM.WriteToICFile(model, strPath, "wqrpemsic.inp".ToLower(), fileFormat);
            }

            if (IsWriteTimeSeries)
            {
                // Series are always written in the EEMS103 format with FIXEDPARAMS as the class
                // argument, whatever fileFormat is; the series count is then stored in the control
                // data.
                new CwqsrFile(model).WriteToFile(CWQSR, DataSeriesType.CWQSR, model.Grid.KC, FIXEDPARAMS, strPath, Constants.Enums.InputFormat.EEMS103);
                model.WQModule.ControlData.NumberOfTimeSeries = CWQSR.Count;
            }

            // Initial Conditions
            if (m_model.WQModule.IWQICI > 0)
            {
                // Mirrors the reader: IWQICI 1 writes the per-cell wqici.inp, values above 1 write
                // the layered wq_wcrst.inp, and 0 writes no IC file.
                if (m_model.WQModule.IWQICI == 1) { m_model.WQModule.Write_WQICI(strPath, fileFormat); }
                else { m_model.WQModule.Write_WQWCRST(strPath, fileFormat); }
            }

            if (IWQBEN == 1)
            {
                jsonPath = Path.Combine(strPath, "wq_3dsd.jnp");
                InputWQ3DSD.WriteToFileJSON(m_model, jsonPath);
            }
            else if (IWQBEN == 2)
            {
                SubModules.SD.Create_WQ_BENFLX(strPath, fileFormat);
                SubModules.SD.Create_WQ_BenMap(strPath);
            }

            // The zone map is written for any IWQZONES above 0, but the per-zone JSON files only
            // when it equals 1. Kinetics are then always written, and the plankton files only when
            // those modules have classes.
            if (NWQZ >= 1)
            {
                if (IWQZONES > 0)
                {
                    Create_WQ_WCZones(strPath, fileFormat);                    // Creates wqwcmap.inp
                }
                if (IWQZONES == 1)
                {
                    Create_wq_kin_zn(strPath, fileFormat);                     // Creates wq_kin_zones.jnp
                }
                if (IWQZONES == 1 && m_model.WQModule.SubModules.Phyto.Classes.Count > 0)
                {
                    Create_wq_bio_zones(strPath, fileFormat);                  // Creates wq_bio_zones.jnp
                }
                if (IWQZONES == 1 && (m_model.WQModule.SubModules.Zoop.Classes.Count > 0))
                {
                    Create_wq_bio_zoo_zn(strPath, fileFormat);                 // Creates wq_bio_zoo_zn.jnp
                }
                if (NSMZ > 1)
                {
                    SubModules.SD.Create_WQ_DiagenZones(strPath, fileFormat);
                }
            }

            if (IWQBEN == 1)
            {
                SubModules.SD.Create_WQ_DiagenICI(strPath, fileFormat);
            }

            // Benthic POC ICs are written whenever their option is not 0.
            if (SubModules.SD.benthicOrganic.initial_condition_option != 0)
            {
                SubModules.SD.Create_Benthic_POC(strPath);
            }
        }

        private void Create_WQ_WCZones(string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (WQZone == null) { return; }

            string path = Path.Combine(strPath, "wqwcmap.inp");
            // The writer is opened before the try, so an error opening the file reaches the
            // caller; once open, the writer is closed in finally.
            StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(path), Path.GetFileName(path).ToLower()));

            int idTmp = 0;

            try
            {
                LimitedLogger.Log("Writing wqwcmap.inp");

                writer.WriteLine("C {0} - WQ KINETIC ZONES - Version: {1}", "wqwcmap.inp", EFDC_Data.Version);
                writer.WriteLine("C Project: " + m_model.ProjectTitle);
                writer.WriteLine("C");
                writer.WriteLine("C   I    J    K iZone");

                // Loops over grid rows, then columns, and writes each active cell's layers as I,
                // J, layer + 1 and zone, the form Read_WQ_WCZones reads.
                for (int j = 0; j < m_model.Grid.JC; j++)
                {
                    for (int i = 0; i < m_model.Grid.IC; i++)
                    {
                        Cell cell = m_model.Grid.Cell(i, j);

                        if (cell != null && cell.IsActive)
                        {
                            idTmp = cell.ID;

                            for (int k = 0; k < m_model.Grid.KC; k++)
                            {
                                writer.WriteLine(" {0,4:D} {1,4:D} {2,4:D} {3,4:D}", i, j, k + 1, WQZone[idTmp - 1][k]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to Create_WQ_WCZones. " + ex.Message);
            }
            finally
            {
                writer.Close();
            }
        }
        #endregion

        public void WriteIniFile(StreamWriter fo)
        {
            // Writes only the RPEM polygon file and the series count; ReadIniFile reads back only
            // the polygon file.
            fo.WriteLine("[WaterQuality]");
            fo.WriteLine("RPEM_PolyFile={0}", SubModules.RPEM.PolyFile);
            fo.WriteLine("[WQControls]");
            fo.WriteLine("nCSeries={0}", m_model.WQModule.CWQSR.Count);
        }

        public void ReadIniFile(IniFile fi)
        {
            SubModules.RPEM.PolyFile = fi.ReadString("WaterQuality", "RPEM_PolyFile", "");
        }

        public void ReadInputZooplankton(string folder, string msg, Model model)
        {
            IODiagnostic.Instance.SetText("Reading Zooplankton", true);
            // Creates the zooplankton module when none exists, reads it, then calls
            // model.MoveForward with zoop.inp.
            SubModules.Zoop = SubModules.Zoop ?? new ZooplanktonModule(model);
            SubModules.Zoop.ReadFromFiles(model, folder);
            model.MoveForward("zoop.inp");
        }

        public void ReadInputWaterQuality(string folder, string msg, Model model)
        {
            IODiagnostic.Instance.SetText("Eutrophication Section", true);
            // Reads the whole water quality set, then calls model.MoveForward with the three core
            // file names.
            ReadFromFiles(model, folder);
            model.MoveForward("wq3dsd.inp", "wq3dwc.inp", "wqrpem.inp");
            IODiagnostic.Instance.SetText("End Water Quality Section", true);
        }

        public override void RegisterWithMediator(GridMediator mediator = null)
        {
            base.RegisterWithMediator(mediator);

            // Each submodule registers with this module's Mediator property rather than the
            // mediator argument.
            ModuleHierarchyHelper.ForEachSubModule(SubModules, submodule =>
            {
                submodule.RegisterWithMediator(Mediator);
            });
        }

        public override void ReleaseFromMediator()
        {
            base.ReleaseFromMediator();

            ModuleHierarchyHelper.ForEachSubModule(SubModules, submodule =>
            {
                submodule.ReleaseFromMediator();
            });
        }

        public override void RegisterWithMediatorRecursive(GridMediator mediator = null)
        {
            // Calls the non-recursive base registration, then walks the submodules recursively.
            base.RegisterWithMediator(mediator);

            ModuleHierarchyHelper.ForEachSubModuleRecursive(SubModules, submodule =>
            {
                submodule.RegisterWithMediator(Mediator);
            });
        }
    }
}
