/*
 * Maps each output parameter to a fixed integer code, with its display label in a
 * DescriptionAttribute. Codes are grouped in ranges: -1 to 6 for surface, depth and transported
 * constituents, 11 to 17 for velocity products, 801 to 858 for water quality, 896 to 899 for
 * vegetation carbon pools and 901 for ice. The numbers are codes rather than bit positions, so
 * renumbering a member changes the meaning of any integer already cast to this type.
 */
using System;
using System.ComponentModel;



namespace EVRALIX.EFDC
{
    /// <summary>
    /// Enumerated data parameter code types.
    /// </summary>
    [Flags]
    public enum Parameter_Codes
    {
        /// <summary>
        /// -999 marks no parameter, but it is not the default: an unset Parameter_Codes field holds
        /// 0, which is Depth.
        /// </summary>
        [Description("None")]
        None = -999,
        /// <summary>
        /// -1, 1, 2, 3 and 5 have the same numbers as WaterSurface, Salinity, Temperature, Dye and
        /// Toxic in ConstituentType, so a cast between the two enums keeps those meanings; 0 and 6
        /// do not line up, since there they are Turbulence and Cohesive.
        /// </summary>
        [Description("Water Surface Elevation")]
        WELe = -1,
        [Description("Water Depth")]
        Depth = 0,
        [Description("Sallity")]
        Sallity = 1,
        [Description("Temperature")]
        Temperature = 2,
        [Description("Tracer")]
        Dye = 3,
        [Description("Chemical Fate and Transport")]
        Toxic = 5,
        [Description("Solid")]
        Solid = 6,
        /// <summary>
        /// Velocity products take 11 to 17 with no gaps; 4 and 7 to 10 have no member.
        /// </summary>
        [Description("XY Magitude")]
        VelMag = 11,
        [Description("X Component")]
        VelDir = 12,
        [Description("Y-Component ")]
        VelX = 13,
        [Description("Z-Component ")]
        VelY = 14,
        [Description("XYZ Magnitude ")]
        VelZ = 15,
        [Description("Direction")]
        VelF = 16,
        [Description("Mass Flux")]
        VelFlow = 17,




        //WQV
        [Description("Cyanobacteria")]
        WQ_CHC = 801,
        /// <summary>
        /// The algae codes run cyanobacteria, diatoms, greens at 801 to 803, and the limitation
        /// codes below keep that same order.
        /// </summary>
        [Description("Diatom Algae")]
        WQ_CHD = 802,
        [Description("Green Algae")]
        WQ_CHG = 803,
        [Description("Ref. Part. Org. Carbon")]
        WQ_ROC = 804,
        [Description("Lab. Part. Org. Carbon")]
        WQ_LOC = 805,
        [Description("Diss. Org. Carbon")]
        WQ_DOC = 806,
        [Description("Ref. Part. Org. Phosphorus")]
        WQ_ROP = 807,
        [Description("Lab. Part. Org. Phosphorus")]
        WQ_LOP = 808,
        [Description("Diss. Org. Phosphorus")]
        WQ_DOP = 809,
        [Description("Total Phosphate")]
        WQ_P4D = 810,
        [Description("Ref. Part. Org. Nitrogen")]
        WQ_RON = 811,
        [Description("Lab. Part. Org. Nitrogen")]
        WQ_LON = 812,
        [Description("Diss. Org. Nitrogen")]
        WQ_DON = 813,
        [Description("Ammonia Nitrogen")]
        WQ_NHX = 814,
        [Description("Nitrate Nitrogen")]
        WQ_NOX = 815,
        [Description("Part. Biogenic Silica")]
        WQ_SUU = 816,
        [Description("Diss. Available Silica")]
        WQ_SAA = 817,
        [Description("Chemical Oxygen Demand")]
        WQ_COD = 818,
        [Description("Dissolved Oxygen")]
        WQ_DOX = 819,
        [Description("Total Active Metal")]
        WQ_TAM = 820,
        [Description("Fecal Coliform Bacteria")]
        WQ_FCB = 821,
        [Description("Macroalgae")]
        WQ_MAC = 822,
        /// <summary>
        /// 823 has no member, so 822 Macroalgae is followed directly by 824.
        /// </summary>
        [Description("Total Organic Carbon")]
        WQ_TOC = 824,
        [Description("Total Nitrogen")]
        WQ_TN = 825,
        [Description("Total Phosphorus")]
        WQ_TP = 826,
        [Description("Chlorophyll a")]
        WQ_Chla = 827,
        [Description("Total Organic Nitrogen")]
        WQ_TORN = 828,
        [Description("Total Inorganic Nitrogen")]
        WQ_TION = 829,
        [Description("Total Organic Phosphorus")]
        WQ_TORP = 830,


        /// <summary>
        /// Limitation codes form six blocks of three, for P, N, NP, L, T and Net in that order,
        /// each listing cyanobacteria, diatoms and greens: code = 831 + 3 × block + algae index,
        /// e.g. N limit for greens is 831 + 3 × 1 + 2 = 836.
        /// </summary>
        [Description("P Limit-Cyanobacteria")]
        WQ_LimPC = 831,
        [Description("P Limit-Diatoms")]
        WQ_LimPD = 832,
        [Description("P Limit - Greens")]
        WQ_LimPG = 833,
        [Description("N Limit-Cyanobacteria")]
        WQ_LimNC = 834,
        [Description("N Limit-Diatoms")]
        WQ_LimND = 835,
        [Description("N Limit-Greens")]
        WQ_LimNG = 836,
        [Description("NP Limit-Cyanobacteria")]
        WQ_LimNPC = 837,
        [Description("NP Limit-Diatoms")]
        WQ_LimNPD = 838,
        [Description("NP Limit-Greens")]
        WQ_LimNPG = 839,
        [Description("L Limit-Cyanobacteria")]
        WQ_LimLC = 840,
        [Description("L Limit-Diatoms")]
        WQ_LimLD = 841,
        [Description("L Limit-Greens")]
        WQ_LimLG = 842,
        [Description("T Limit-Cyanobacteria")]
        WQ_LimTC = 843,
        [Description("T Limit-Diatoms")]
        WQ_LimTD = 844,
        [Description("T Limit-Greens")]
        WQ_LimTG = 845,
        [Description("Net Limit-Cyanobacteria")]
        WQ_LimAC = 846,
        [Description("Net Limit-Diatoms")]
        WQ_LimAD = 847,
        [Description("Net Limit-Greens")]
        WQ_LimAG = 848,

        /// <summary>
        /// 849 to 858 continue without gaps after the limitation blocks.
        /// </summary>
        [Description("Trophic State Index")]
        WQ_TSI = 849,
        [Description("Particulate Organic Carbon")]
        WQ_POC = 850,
        [Description("Particulate Organic Phosphorus")]
        WQ_POP = 851,
        [Description("Particulate Organic Nitrogen")]
        WQ_PON = 852,
        [Description("TSS (Inorg + Org)")]
        WQ_TSS_io = 853,
        [Description("Total Kjeldahl Nitrogen")]
        WQ_TKN = 854,
        [Description("Total Dissolved Phosphorus")]
        WQ_TDP = 855,
        [Description("Macroalgae m\u00B2")]
        WQ_MAC_m2 = 856,
        [Description("Water Density")]
        WQ_RHO = 857,
        [Description("Macroalgae Biomass")]
        WQ_MAC_Biomass = 858,

        //SAV
        [Description("Shoot Carbon")]
        RPEM_Shoot_Carbon = 896,
        [Description("Epiphyte Carbon")]
        RPEM_Epiphyte_Carbon = 897,
        [Description("Root Carbon")]
        RPEM_Root_Carbon = 898,
        /// <summary>
        /// Vegetation codes end at 899; 900 has no member and ice takes 901.
        /// </summary>
        [Description("Detritus Carbon")]
        RPEM_Detritus_Carbon = 899,

        //New parameters
        [Description("Ice Thickness")]
        IceThickness = 901
    }

}
