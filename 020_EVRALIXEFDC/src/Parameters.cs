using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Concurrent;
using EVRALIX.Common.Enums;

namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// Each quantity's numeric code is fixed, so reordering, inserting or renaming members never
    /// changes an existing value. Any integer stored or compared elsewhere depends on these codes,
    /// so an existing code must not be renumbered or reused for a different quantity. Codes are
    /// grouped by range, roughly: 1xx grid, 3xx surface and head, 4xx boundaries, 5xx forcing,
    /// 5001–5015 spatial fields, 6xx controls, 65x–66x hydrodynamic coefficients, 7xx velocity, 8xx
    /// shear, 10xx constituents, 12xx heat, 13xx bed, 15xx waves, 16xx particle tracking, 17xx
    /// water quality, 18xx vegetation, 19xx groundwater, 22xx diagenesis, 23xx sediment flux, 24xx
    /// shellfish, 3xxx ships, 4xxx cyclones, and 9xxx calibration and arrays. A new member should
    /// take an unused code inside the range that matches its group.
    /// </summary>
    public enum Parameters
    {
        /// <summary>
        /// The value of default(Parameters) is None, so an unset field or an unrecognised zero
        /// reads as "no quantity". None has no Description, so it has no display label.
        /// </summary>
        None = 0,
        /// <summary>
        /// A Description label is not unique across the enum. For example, "Precipitation",
        /// "Zooplankton", "Ice Thickness", "Water Density", "Part. Biogenic Silica" and "Sediment
        /// Oxygen Demands" each appear on two members. Looking up a member from its label can
        /// therefore match more than one value.
        /// </summary>
        [Description("Model Grid")]Grid = 101,
        [Description("Cell Masks")]GridMask = 102,
        [Description("Connections")]GridConnection = 103,
        [Description("Channel Modifier")]ChannelModifier = 106,
        [Description("Orthogonal Deviation")]GridOrtho = 107,
        [Description("Cell Angle")]GridAngle = 108,
        [Description("Cell Indices")]CellIndices = 109,
        [Description("Cell Connectors")]CellConnectors = 110,
        [Description("SGZ Bottom")]SGZBottom = 111,
        [Description("SGZ Layers")]SGZLayers = 112,
        [Description("GVC Layers")]GVCLayers = 113,
        [Description("MPI Subdomain")] MPISubdomain = 114,
        [Description("MPI Balance")] MPIActiveCells = 115,

        [Description("Water Surface Elevation")]WaterElevation = 301,
        [Description("Water Depth")]WaterDepth = 302,
        [Description("Wet/Dry Cells")]WetDryCell = 303,
        [Description("Total Head")]TotalHead = 304,
        [Description("Overtopping Head")]OvertoppingHead = 305,
        [Description("Hazard Area Extents")]HazardAreaExtents = 306,
        [Description("Area Extents")]AreaExtents = 307,
        [Description("Overtopping Flow")]OvertoppingFlow = 308,
        [Description("Tidal Amplitude")]TidalAmplitude = 312,
        [Description("Tidal Phase")]TidalPhase = 313,

        [Description("Boundaries")]Boundaries = 400,
        /// <summary>
        /// The BC_ members from 401 to 407 carry no Description, so any label lookup on them finds
        /// no DescriptionAttribute. The same applies to ToxicsPartition, Bed_ToxicsPartition,
        /// Bed_TSED and the LPT_ members from 1601 to 1610.
        /// </summary>
        BC_QSUM = 401,
        BC_QNBCS = 402,
        BC_QGW = 403,
        BC_QPBS = 404,
        BC_QPBW = 405,
        BC_QPBE = 406,
        BC_QPBN = 407,

        //5 - Atmosphere and Forcing
        [Description("Wind Weighting")]WindWeight = 501,
        [Description("Wind Shelter")]WindShelter = 502,
        [Description("Wind Speed")]WindSpeed = 503,
        [Description("Wind Direction")]WindDirection = 504,
        [Description("Wind Vector")]WindVector = 505,
        [Description("X-Wind")]WindX = 506,
        [Description("Y-Wind")]WindY = 507,
        /// <summary>
        /// WindStation is declared before WindFetch even though its code is higher. Enum.GetValues
        /// returns members sorted by value, not in declaration order, so lists built that way show
        /// 554 before 555.
        /// </summary>
        [Description("Wind Station")]WindStation = 555,
        [Description("Wind Fetch")]WindFetch = 554,

        [Description("Atmospheric Weighting")]AtmWeight = 510,
        [Description("Shading Factors")]AtmShading = 511,
        [Description("Barometric Pressure")]AtmPressure = 512,
        [Description("Dry Bulb Temperature")]AtmTemp = 513,
        [Description("Relative Humidity")]AtmHumidity = 514,
        [Description("Precipitation")]AtmRainfall = 515,
        [Description("Atmospheric Evaporation")]AtmEvaporation = 516,
        [Description("Solar Radiation")]AtmSolarRadiation = 517,
        [Description("Cloud Cover")]AtmCloudCover = 518,
        [Description("Atmospheric Station")]AtmStation = 519,

        /// <summary>
        /// Rainfall and Evaporation are separate codes from AtmRainfall, AtmEvaporation,
        /// Precipitation and Evapotranspiration. Although the labels are close, each member is its
        /// own quantity and must not be merged into another.
        /// </summary>
        [Description("Rainfall")]Rainfall = 520,
        [Description("Evaporation")]Evaporation = 521,

        /// <summary>
        /// The 5001–5015 block uses four-digit codes, so it sorts after 5xx and far from it by
        /// value. GroundwaterMap (553) and SEDZLJ (556) are declared after this block but belong to
        /// the 5xx range by value.
        /// </summary>
        [Description("Topography")] Topography = 5001,
        [Description("Roughness")] Roughness = 5002,
        [Description("Vegetation")] Vegetation = 5003,
        [Description("Groundwater")] Groundwater = 5004,
        [Description("Wind")] WindField = 5005,
        [Description("Pressure")] PressureField = 5006,
        [Description("Precipitation")] Precipitation = 5007,
        [Description("Evapotranspiration")] Evapotranspiration = 5008,
        [Description("Wind shelter")] WindShelterField = 5009,
        [Description("Atmospheric shading")] ShadingField = 5010,
        [Description("Snow Depth")] SnowDepthField = 5011,
        [Description("Snowfall")] SnowfallField = 5012,
        [Description("Ice Thickness")] IceThicknessField = 5013,

        /// <summary>
        /// SedZLJ_A and SedZLJ_N extend the 50xx field block. The next free code in that block is
        /// 5016.
        /// </summary>
        [Description("SedZLJ Erosion Rate Multiplier")] SedZLJ_A = 5014,
        [Description("SedZLJ Erosion Rate Exponent")] SedZLJ_N = 5015,

        [Description("Groundwater Map")] GroundwaterMap = 553,
        [Description("SEDZLJ Bed Type")]SEDZLJ = 556,

        //6 - Hydrodynamic Controls
        [Description("Time Step")]TimeStep = 601,
        [Description("Wind Data")]WSER = 602,
        [Description("Atmospheric Data")]ASER = 603,
        [Description("CFL DeltaT")]CFLDeltaT = 604,
        [Description("Courant Numbers")]Courant = 605,
        [Description("Celerity")]Celerity = 606,
        [Description("Froude Number")]Froude = 607,
        [Description("Richardson Number")]Richardson = 608,
        [Description("Density Froude")]Density = 609,
        [Description("Reynolds #")]ReynoldsNumber = 610,
        [Description("Chanel Index")]ChanelIndex = 611,

        //7 Hydrodynamics
        [Description("Hydrodynamics")]Hydrodynamics = 650,
        [Description("Bottom Roughness")]BotRough = 651,
        [Description("Vegetation Class")]VegClass = 652,
        [Description("Vegetation Density")]VegDensity = 653,
        [Description("Vegetation Diameter")]VegDiameter = 654,
        [Description("Vegetation Height")]VegHeight = 655,
        [Description("Vegetation Depth Factor")]VegDepth = 656,
        [Description("Vegetation Drag")]VegDrag = 657,

        /// <summary>
        /// The codes from 660 to 668 sit between the 65x vegetation codes and the 700 velocity
        /// block. Only codes 658 and 659 and codes 669 to 699 remain free before Velocity.
        /// </summary>
        [Description("Background Eddy Viscosity")] AHO = 660,
        [Description("Smagorinsky Coefficient")] AHD = 661,
        [Description("Vertical Eddy Diffusivity")] AVO = 662,
        [Description("Vertical Diffusivity")] ABO = 663,
        [Description("Horizontal Diffusivity")] AH = 664,
        [Description("Vertical Eddy Viscosity")] AV = 665,
        [Description("MHK")] MHK = 666,
        /// <summary>
        /// WaterDensity (667) and WQ_RHO (1765) share the label "Water Density" but have distinct
        /// codes.
        /// </summary>
        [Description("Water Density")] WaterDensity = 667,
        [Description("AHO Multiplicative Factor")] AHOMF = 668,

        //8 Velocities
        [Description("Velocity")]Velocity = 700,
        [Description("Velocity Vector")] VelVec = 701,
        [Description("Velocity Magitude")] VelMag = 702,
        [Description("Velocity Direction")] VelDir = 703,
        [Description("X-Velocity")] VelX = 704,
        [Description("Y-Velocity")] VelY = 705,
        [Description("Z-Velocity")] VelZ = 706,
        [Description("Discharge")] VelFlow = 707,
        [Description("Velocity Magitude XYZ")] VelMagXYZ = 708,

        //9 Bottom Stress and Hydrodynamics
        [Description("Total Bed Shear")]ShearTot = 801,
        [Description("Cohesive Grain Size Stress")]ShearSed = 802,
        [Description("Non-cohesive Grain Size Stress")]ShearSnd = 803,
        [Description("Current-induced Shear Stress")]ShearCurr = 804,
        [Description("Wave-induced Shear Stress")]ShearWave = 805,

        //13 WQ Constituents
        [Description("Salinity")]Salinity = 1001,
        [Description("Temperature")]Temperature = 1002,
        [Description("Dye")]Dye = 1003,
        /// <summary>
        /// SFL at 1004 is a transport constituent. It is separate from the SHF_ shellfish outputs
        /// in the 24xx range.
        /// </summary>
        [Description("Shellfish Larvae")]SFL = 1004,
        [Description("Total Suspended Sediments")]TSS = 1005,
        [Description("Cohesive Sediment")]SED = 1006,
        [Description("Non-cohesive Sediment")]SND = 1007,
        [Description("Chemical Fate and Transport")]Toxics = 1009,
        [Description("Zooplankton")]Zooplankton = 1010,
        /// <summary>
        /// ToxicsPartition skips 1011 to 1019, so the codes from 1010 to 1020 are not contiguous.
        /// </summary>
        ToxicsPartition = 1020,

        //15 Heat Exchange Parameters
        [Description("Extinction Coefficient")]ExtinctionCoeff = 1201,
        [Description("Secchi Depth")]SecchiDepth = 1202,
        [Description("Irradiated Water")]IrradWater = 1203,
        [Description("Irradiated Bed")]IrradBed = 1204,
        [Description("Bed Temperature")]BedHeat = 1205,
        [Description("Evaporative Coefficient")]REVC = 1206,
        [Description("Convective Coefficient")]RCHC = 1207,
        [Description("Background Extinction Coefficient")]BACKE = 1208,
        [Description("Thermal Thick")]Thermal_Thick = 1209,
        /// <summary>
        /// IceThickness (1211) and IceThicknessField (5013) share the label "Ice Thickness" but
        /// have distinct codes.
        /// </summary>
        [Description("Ice Thickness")]IceThickness = 1211,
        [Description("Ice Temperature")]IceTemp = 1212,
        [Description("Ice Weight")]IceWeight = 1213,
        [Description("Ice Station")]IceStation = 1214,

        //16 Bed
        [Description("Bed Level")]Bottom_Elevation = 1300,
        [Description("Bed Change")]Bed_Change = 1301,
        [Description("Bed Wet Density")]Bed_WetDensity = 1302,
        [Description("Bed Porosity")]Bed_Porosity = 1303,
        [Description("Bed D50")]Bed_D50 = 1304,
        [Description("Bed Thickness")]Bed_Thick = 1305,
        [Description("Top Layer")]Bed_Top = 1306,
        [Description("Sediment Mass")]Bed_Mass = 1307,
        [Description("Cohesive Mass")]Bed_MassSed = 1308,
        [Description("Non-cohesive Mass")]Bed_MassSnd = 1309,
        [Description("Sediment Fraction")]Bed_Frac = 1310,
        [Description("Cohesive Fraction")]Bed_FracSed = 1311,
        [Description("Non-cohesive Fraction")]Bed_FracSnd = 1312,
        [Description("Bed Load")]Bed_Load = 1313,
        [Description("Bed Load Vector")]Bed_LoadVector = 1314,
        [Description("Bed Load Qbx")]Bed_LoadX = 1315,
        [Description("Bed Load Qby")]Bed_LoadY = 1316,
        [Description("Bed Chemical Fate and Transport")]Bed_Toxics = 1317,
        [Description("Bed Hard Bottom")]Bed_Map = 1318,
        [Description("Bed Net Dep/Ero Rate")]Bed_NetRate = 1319,
        [Description("Bed Erosion Rate")]Bed_ErosionRate = 1320,
        [Description("Bed Deposition Rate")]Bed_DepositionRate = 1321,
        [Description("Bed Load Contaminant")]Bed_ToxicLoad = 1322,
        [Description("Bed Shear")]Bed_TAU = 1323,
        [Description("Bed Dry Density")]Bed_DryDensity = 1324,
        [Description("Bed Load Mass")]Bed_LoadMass = 1325,
        [Description("Bed Load Flux")]Bed_LoadFlux = 1326,
        [Description("Bed Core Zone")]Bed_CoreZone = 1327,
        [Description("Bed d50 (Active Layer)")]Bed_D50Active = 1328,
        [Description("Bed Topography")]Bed_Topography = 1329,
        /// <summary>
        /// Bed_ToxicsPartition and Bed_TSED continue the 13xx sequence without labels. The next
        /// free bed code is 1332.
        /// </summary>
        Bed_ToxicsPartition = 1330,
        Bed_TSED = 1331,

        //17 Waves
        [Description("Wave Height")]WaveHeight = 1501,
        [Description("Wave Period")]WavePeriod = 1502,
        [Description("Wave Direction")]WaveDirection = 1503,
        [Description("Wave Length")]WaveLength = 1504,
        [Description("Wave Vector")]WaveVector = 1505,
        [Description("Wave Dissipation")]WaveDiss = 1506,
        [Description("Wave Stress Sxx")]WaveSxx = 1507,
        [Description("Wave Stress Syy")]WaveSyy = 1508,
        [Description("Wave Stress Sxy")]WaveSxy = 1509,
        [Description("Wave Cell")]WaveCell = 1510,

        [Description("LPT / Oilspill")]LPT = 1600,
        LPT_Count = 1601,
        LPT_LLA = 1602,
        LPT_X = 1603,
        LPT_Y = 1604,
        LPT_Z = 1605,
        LPT_Density = 1606,
        LPT_Thickness = 1607,
        LPT_Volume = 1608,
        LPT_Weight = 1609,
        LPT_Volume_Thickness = 1610,

        /// <summary>
        /// The 17xx water-quality block is not contiguous. WQ_Bio (1830) and WQ_Zoo (1850) are
        /// declared here but take codes in the 18xx range. They do not collide with the RPEM and
        /// RP_ codes from 1801 to 1805, and any new 18xx code must also avoid them.
        /// </summary>
        [Description("Water Quanlity")]WaterQuality = 1700,
        [Description("Cyanobacteria")]WQ_CHC = 1701,
        [Description("Diatom Algae")]WQ_CHD = 1702,
        [Description("Green Algae")]WQ_CHG = 1703,
        [Description("Ref. Part. Org. Carbon")]WQ_ROC = 1704,
        [Description("Lab. Part. Org. Carbon")]WQ_LOC = 1705,
        [Description("Diss. Org. Carbon")]WQ_DOC = 1706,
        [Description("Ref. Part. Org. Phosphorus")]WQ_ROP = 1707,
        [Description("Lab. Part. Org. Phosphorus")]WQ_LOP = 1708,
        [Description("Diss. Org. Phosphorus")]WQ_DOP = 1709,
        [Description("Total Phosphate")]WQ_P4D = 1710,
        [Description("Ref. Part. Org. Nitrogen")]WQ_RON = 1711,
        [Description("Lab. Part. Org. Nitrogen")]WQ_LON = 1712,
        [Description("Diss. Org. Nitrogen")]WQ_DON = 1713,
        [Description("Ammonia Nitrogen")]WQ_NHX = 1714,
        [Description("Nitrate Nitrogen")]WQ_NOX = 1715,
        [Description("Part. Biogenic Silica")]WQ_SUU = 1716,
        [Description("Diss. Available Silica")]WQ_SAA = 1717,
        [Description("Chemical Oxygen Demand")]WQ_COD = 1718,
        [Description("Dissolved Oxygen")]WQ_DOX = 1719,
        [Description("Total Active Metal")]WQ_TAM = 1720,
        [Description("Fecal Coliform Bacteria")]WQ_FCB = 1721,
        /// <summary>
        /// WQ_Bio and WQ_Zoo are declared between WQ_FCB (1721) and WQ_MAC (1722). Sorting by value
        /// moves both of them after the submerged-vegetation codes.
        /// </summary>
        [Description("Biota")]WQ_Bio = 1830,
        /// <summary>
        /// Zooplankton (1010) and WQ_Zoo (1850) share the label "Zooplankton" but have distinct
        /// codes.
        /// </summary>
        [Description("Zooplankton")]WQ_Zoo = 1850,
        [Description("Macroalgae")]WQ_MAC = 1722,
        [Description("Carbon Dioxide")]WQ_CO2 = 1723,
        [Description("Total Organic Carbon")]WQ_TOC = 1724,
        [Description("Total Nitrogen")]WQ_TN = 1725,
        [Description("Total Phosphorus")]WQ_TP = 1726,
        [Description("Chlorophyll a")]WQ_Chla = 1727,
        [Description("Total Organic Nitrogen")]WQ_TORN = 1728,
        [Description("Total Inorganic Nitrogen")]WQ_TION = 1729,
        [Description("Total Organic Phosphorus")]WQ_TORP = 1730,
        [Description("P Limit-Cyanobacteria")]WQ_LimPC = 1731,
        [Description("P Limit-Diatoms")]WQ_LimPD = 1732,
        [Description("P Limit - Greens")]WQ_LimPG = 1733,
        [Description("N Limit-Cyanobacteria")]WQ_LimNC = 1734,
        [Description("N Limit-Diatoms")]WQ_LimND = 1735,
        [Description("N Limit-Greens")]WQ_LimNG = 1736,
        [Description("NP Limit-Cyanobacteria")]WQ_LimNPC = 1737,
        [Description("NP Limit-Diatoms")]WQ_LimNPD = 1738,
        [Description("NP Limit-Greens")]WQ_LimNPG = 1739,
        [Description("L Limit-Cyanobacteria")]WQ_LimLC = 1740,
        [Description("L Limit-Diatoms")]WQ_LimLD = 1741,
        [Description("L Limit-Greens")]WQ_LimLG = 1742,
        [Description("T Limit-Cyanobacteria")]WQ_LimTC = 1743,
        [Description("T Limit-Diatoms")]WQ_LimTD = 1744,
        [Description("T Limit-Greens")]WQ_LimTG = 1745,
        [Description("Net Limit-Cyanobacteria")]WQ_LimAC = 1746,
        [Description("Net Limit-Diatoms")]WQ_LimAD = 1747,
        [Description("Net Limit-Greens")]WQ_LimAG = 1748,
        [Description("Trophic State Index")]WQ_TSI = 1749,
        [Description("Particulate Organic Carbon")]WQ_POC = 1750,
        [Description("Particulate Organic Phosphorus")]WQ_POP = 1751,
        [Description("Particulate Organic Nitrogen")]WQ_PON = 1752,
        [Description("TSS (Inorg + Org)")]WQ_TSS_io = 1753,
        [Description("Total Kjeldahl Nitrogen")]WQ_TKN = 1754,
        [Description("Total Dissolved Phosphorus")]WQ_TDP = 1755,
        [Description("Macroalgae Carbon Density")]WQ_MAC_density = 1756,
        [Description("Macroalgae Chl-a Density")]WQ_MAC_chla = 1757,
        [Description("Macroalgae Biomass Density")]WQ_MAC_biomass = 1758,
        [Description("P Limit-Algae")]WQ_LimP_Alg = 1759,
        [Description("N Limit-Algae")]WQ_LimN_Alg = 1760,
        [Description("NP Limit-Algae")]WQ_LimNP_Alg = 1761,
        [Description("L Limit-Algae")]WQ_LimL_Alg = 1762,
        [Description("T Limit-Algae")]WQ_LimT_Alg = 1763,
        [Description("Net Limit-Algae")]WQ_LimA_Alg = 1764,
        [Description("Water Density")]WQ_RHO = 1765,
        [Description("WQ Zone")]WQ_Zone = 1766,

        /// <summary>
        /// The WQ_Bio_ sub-quantities from 1767 to 1772 continue the 17xx sequence after WQ_Zone.
        /// They are not placed next to WQ_Bio (1830).
        /// </summary>
        [Description("Growth Factor")]WQ_Growth_Factor = 1767,
        [Description("Biota Density")]WQ_Bio_Density = 1768,
        [Description("Metabolism Temperature Effect")]WQ_Bio_MetaTempEff = 1769,
        [Description("Predation Temperature Effect")]WQ_Bio_PredTempEff = 1770,
        [Description("Vegertation Height")]WQ_Bio_Height = 1771,
        [Description("Layers Penetrated")]WQ_Bio_Layers = 1772,


        //18 Submerged Vegetation
        [Description("Rpem")]RPEM = 1801,
        [Description("Shoot Carbon")]RP_Shoot = 1802,
        [Description("Root Carbon")]RP_Root = 1803,
        [Description("Epiphyte Carbon")]RP_Epiphyte = 1804,
        [Description("Detritus Carbon")]RP_Detritus = 1805,

        //19 Groundwater
        [Description("Transpiration Rate")]EVAPSW = 1901,
        [Description("Evaporation Rate")]EVAPGW = 1902,
        [Description("Groundwater Flow")]QGW = 1903,
        [Description("Groundwater Elevation")]AGWELV = 1904,
        [Description("Groundwater Factor")]GWFactor = 1905,
        [Description("Groundwater Zone")]GWZone = 1906,
        [Description("Groundwater Fluxes")]GWFluxes = 1907,

        //22 Sediment Diagenesis
        [Description("Sediment Diagenesis")]SD = 2200,
        [Description("Part. Org. Nitrogen")]SD_SMPON = 2201,
        [Description("Part. Org. Nitrogen in G-class 1")]SD_SMPON1 = 2202,
        [Description("Part. Org. Nitrogen in G-class 2")]SD_SMPON2 = 2203,
        [Description("Part. Org. Nitrogen in G-class 3")]SD_SMPON3 = 2204,

        [Description("Part. Org. Phosphorus")]SD_SMPOP = 2205,
        [Description("Part. Org. Phosphorusin G-class 1")]SD_SMPOP1 = 2206,
        [Description("Part. Org. Phosphorusin G-class 2")]SD_SMPOP2 = 2207,
        [Description("Part. Org. Phosphorusin G-class 3")]SD_SMPOP3 = 2208,

        [Description("Part. Org. Carbon")]SD_SMPOC = 2209,
        [Description("Part. Org. Carbonin G-class 1")]SD_SMPOC1 = 2210,
        [Description("Part. Org. Carbonin G-class 2")]SD_SMPOC2 = 2211,
        [Description("Part. Org. Carbonin G-class 3")]SD_SMPOC3 = 2212,

        [Description("NH4-N Total")]SD_SM_NH4 = 2213,
        [Description("NH4-N layer 1")]SD_SM1NH4 = 2214,
        [Description("NH4-N layer 2")]SD_SM2NH4 = 2215,

        [Description("NO3-N Total")]SD_SM_NO3 = 2216,
        [Description("NO3-N layer 1")]SD_SM1NO3 = 2217,
        [Description("NO3-N layer 2")]SD_SM2NO3 = 2218,

        [Description("PO4-P Total")]SD_SM_PO4 = 2219,
        [Description("PO4-P layer 1")]SD_SM1PO4 = 2220,
        [Description("PO4-P layer 2")]SD_SM2PO4 = 2221,

        [Description("H2S Total")]SD_SM_H2S = 2222,
        [Description("H2S layer 1")]SD_SM1H2S = 2223,
        [Description("H2S layer 2")]SD_SM2H2S = 2224,

        [Description("Diss. Silica")]SD_SM_SI = 2225,
        [Description("Diss. Silica layer 1")]SD_SM1SI = 2226,
        [Description("Diss. Silica layer 2")]SD_SM2SI = 2227,

        /// <summary>
        /// SD_SMPSI and WQ_SUU (1716) share the label "Part. Biogenic Silica".
        /// </summary>
        [Description("Part. Biogenic Silica")]SD_SMPSI = 2228,
        [Description("Accumulated Benthic Stress")]SD_SMBST = 2229,
        [Description("Sediment Temperature")]SD_SMT = 2230,
        [Description("Sediment Oxygen Demands")]SD_SM_SOD = 2231,
        [Description("Carbonaceous Sediment Oxygen Demands")]SD_SMCSOD = 2232,
        [Description("Nitrogenous Sediment Oxygen Demands")]SD_SMNSOD = 2233,
        [Description("Sediment Flux from PON")]SD_SMDFN = 2234,
        [Description("Sediment Flux from POP")]SD_SMDFP = 2235,
        [Description("Sediment Flux from POC")]SD_SMDFC = 2236,
        [Description("Ammonium Flux")]SD_WQBFNH4 = 2237,
        [Description("Nitrate Flux")]SD_WQBFNO3 = 2238,
        [Description("O2 Sediment Flux (Oxygen)")]SD_WQBFO2 = 2239,
        [Description("COD Flux")]SD_WQBFCOD = 2240,
        [Description("PO4 Flux")]SD_WQBFPO4D = 2241,
        [Description("Silica Flux")]SD_WQBFSAD = 2242,
        [Description("Sediment Diagenesis Zone")]SD_Zone = 2243,

        //25 Sediment Flux
        [Description("Zone: Mud")]SF_Mud = 2301,
        [Description("Zone: Sand")]SF_Sand = 2302,
        [Description("Zone: Percent Mud")]SF_PercentMud = 2303,
        /// <summary>
        /// SF_SOD and SD_SM_SOD (2231) share the label "Sediment Oxygen Demands".
        /// </summary>
        [Description("Sediment Oxygen Demands")]SF_SOD = 2304,
        [Description("COD")]SF_COD = 2305,
        [Description("SAD")]SF_SAD = 2306,
        [Description("NO3")]SF_NO3 = 2307,
        [Description("NH4")]SF_NH4 = 2308,
        [Description("PO4")]SF_PO4 = 2309,

        /// <summary>
        /// The SHF_ codes run from 2401 to 2426 with no gaps. Each trailing comment repeats the
        /// member name.
        /// </summary>
        [Description("Carbon Weight per Grid Cell Layer")]SHF_CELL_C = 2401,   //SHF_CELL_C
        [Description("Carbon Weight per Individual")]SHF_INDI_C = 2402,   //SHF_INDI_C
        [Description("Dry Weight per Individual")]SHF_DW = 2403,   //SHF_DW
        [Description("Shell Length")]SHF_LEN = 2404,   //SHF_LEN
        [Description("Number of Individuals")]SHF_INDI = 2405,   //SHF_INDI
        [Description("Death Individuals")]SHF_INDI_D = 2406,   //SHF_INDI_D
        [Description("Harvested Individuals")]SHF_INDI_H = 2407,   //SHF_INDI_H
        [Description("Harvested Biomass")]SHF_HARV_C = 2408,   //SHF_HARV_C
        [Description("Net Production")]SHF_NP = 2409,   //SHF_NP
        [Description("Reproductive Tissue Production")]SHF_PR = 2410,   //SHF_PR
        [Description("Cumulative Peproductive Biomass")]SHF_CRB = 2411,   //SHF_CRB
        [Description("Spawn")]SHF_SPAWN = 2412,   //SHF_SPAWN
        [Description("Dry meat weight per grid cell")]SHF_WQAQ = 2413,   //SHF_WQAQ
        [Description("Shellfish individuals per grid cell")]SHF_WQEA = 2414,   //SHF_WQEA

        [Description("Filtration Rate")]SHF_FR = 2415,   //SHF_FR
        [Description("Basal Metabolic Rate")]SHF_BMG = 2416,   //SHF_BMG
        [Description("Respiration")]SHF_RESPI = 2417,   //SHF_RESPI
        [Description("Grazing")]SHF_GRAZI = 2418,   //SHF_GRAZI
        [Description("Death")]SHF_DEATH = 2419,   //SHF_DEATH
        [Description("Fecal")]SHF_FECAL = 2420,   //SHF_FECAL
        [Description("Urine")]SHF_URINE = 2421,   //SHF_URINE
        [Description("RPOC")]SHF_RPOC = 2422,   //SHF_RPOC
        [Description("LPOC")]SHF_LPOC = 2423,   //SHF_LPOC
        [Description("DOC")]SHF_DOC = 2424,   //SHF_DOC

        [Description("Stocking Density")]SHF_DENS = 2425,   //SHF_DENS
        [Description("Farm Group")]SHF_Zone = 2426,   //SHF_Zone


        /// <summary>
        /// EFDCArrays (9901) is declared before the 3xxx and 4xxx members, but sorting by value
        /// places it last, after CalibTracks (9007).
        /// </summary>
        [Description("EEArray")]EFDCArrays = 9901,
        [Description("Ship Track")]Ship_Track = 3001,
        [Description("Ship Position Count")]ShipCount = 3002,
        [Description("Propeller Wash Sub-Grid")]PropWashMesh = 3003,
        [Description("Track Data Summary")]TrackDataSummary = 3004,
        [Description("Cyclone Track")]CycloneTrack = 4001,
        [Description("Cyclone Pressure")]CyclonePressure = 4002,
        [Description("Cyclone Wind")]CycloneWind = 4003,
        /// <summary>
        /// The calibration codes run from 9001 to 9007. New calibration kinds can take codes up to
        /// 9900 without meeting EFDCArrays.
        /// </summary>
        [Description("Time-Series Calibrations")]CalibTS = 9001,
        [Description("Correlation Calibrations")]CalibCR = 9002,
        [Description("High Frequency Calibrations")]CalibHF = 9003,
        [Description("Vertical Profile Calibrations")]CalibVP = 9004,
        [Description("Longitudinal Profile Calibrations")]CalibLP = 9005,
        [Description("Transect Calibrations")]CalibXS = 9006,
        [Description("Cruise Track Calibrations")]CalibTracks = 9007
    }
}
