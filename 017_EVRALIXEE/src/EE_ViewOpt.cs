/*
 * Defines the integer keys of a tree of view options and fills a caller-supplied dictionary with a
 * display label for those keys. The constants form blocks. Each block has a header key on a round
 * thousand (or ten thousand) and item keys that sit inside the same block, so a key's block shows
 * which group it belongs to. InitializeOptions clears the dictionary before adding the labels, so
 * calling it again on the same dictionary resets it to the same contents.
 */
using System.Collections.Generic;

namespace EVRALIX.EE {
    public class EE_ViewOpt {

        /// <summary>
        /// Header of the grid group. Its items step by hundreds inside 1000–1999 (1100 through
        /// 1600). Any new constant needs a value no other added constant uses, or InitializeOptions
        /// throws on the repeated key.
        /// </summary>
        public const int VIEW_GRID = 1000;
        public const int VIEW_GRD_GRID = 1100;
        public const int VIEW_GRD_MASK = 1200;
        public const int VIEW_GRD_BOUNDARY = 1300;
        public const int VIEW_GRD_NSCON = 1400;
        public const int VIEW_GRD_ORTHO = 1500;
        public const int VIEW_GRD_ANGLE = 1600;

        public const int VIEW_BOTTOM = 2000;
        /// <summary>
        /// Items in this block end in 1 or 0 (2101, 2200). Dictionary lookups match the exact
        /// value, so code referring to an item must use these values unchanged.
        /// </summary>
        public const int VIEW_BOT_LEV = 2101;
        public const int VIEW_BOT_ROUGH = 2200;

        public const int VIEW_WSEL = 3000;
        public const int VIEW_WSEL_LEV = 3101;
        public const int VIEW_WSEL_DEPTH = 3201;

        public const int VIEW_FIXPAR = 5000;
        public const int VIEW_WINDWEIGHT = 5100;
        public const int VIEW_ATMWEIGHT = 5200;
        public const int VIEW_SHELTER = 5300;
        public const int VIEW_SHADING = 5400;

        public const int VIEW_METRICS = 6000;
        public const int VIEW_CFLDT = 6100;
        public const int VIEW_COURANT = 6200;
        public const int VIEW_CELERITY = 6400;
        public const int VIEW_FROUDE = 6500;
        public const int VIEW_RICHARDSON = 6600;
        public const int VIEW_DENS = 6700; 

        /// <summary>
        /// The velocity items run 7101 to 7501 in steps of 100, all ending in 1, like most item
        /// groups from here on.
        /// </summary>
        public const int VIEW_VELOLITY = 7000;
        public const int VIEW_VEL_VEC = 7101;
        public const int VIEW_VEL_MAG = 7201;
        public const int VIEW_VEL_DIR = 7301;
        public const int VIEW_VEL_VERTICAL = 7401;
        public const int VIEW_VEL_ROW = 7501;

        public const int VIEW_BED_SED = 8000;
        /// <summary>
        /// Unlike the other groups, the bed items raise their last digit along with the hundreds
        /// (8001, 8102, 8203 … 8506). The first item sits at 8001, one above the 8000 header.
        /// </summary>
        public const int VIEW_BED_HBED = 8001;
        public const int VIEW_BED_BDENBED = 8102;
        public const int VIEW_BED_PORBED = 8203;
        public const int VIEW_BED_SEDB = 8304;
        public const int VIEW_BED_SNDB = 8405;
        public const int VIEW_BED_TOXB = 8506;

        /// <summary>
        /// Header of the shear block, whose items run 9101 to 9501 in steps of 100.
        /// </summary>
        public const int VIEW_BED_SHEAR = 9000;
        public const int VIEW_SHEAR_TOT = 9101;
        public const int VIEW_SHEAR_SED = 9201;
        public const int VIEW_SHEAR_SND = 9301;
        public const int VIEW_SHEAR_CUR = 9401;
        public const int VIEW_SHEAR_WAV = 9501;

        public const int VIEW_VOLUMES = 10000;
        public const int VIEW_VOL_EVAP = 10101;
        public const int VIEW_VOL_RAIN = 10201;
        public const int VIEW_VOL_ICE = 10301;
        public const int VIEW_VOL_TEMP = 10401;

        public const int VIEW_BYLAYER = 11000;
        public const int VIEW_LYR_SALT = 11101;
        public const int VIEW_LYR_TEMP = 11201;
        public const int VIEW_LYR_SED = 11301;
        public const int VIEW_LYR_TOXICS = 11401;
        public const int VIEW_LYR_DYE = 11501;
        public const int VIEW_LYR_EXTCOEF = 11601;
        public const int VIEW_LYR_SECCHI = 11701;
        public const int VIEW_LYR_IRRADWATER = 11801;
        public const int VIEW_LYR_IRRADBED = 11901;

        public const int VIEW_BYDEPTH = 12000;
        public const int VIEW_DEP_SALT = 12101;
        public const int VIEW_DEP_TEMP = 12201;
        public const int VIEW_DEP_SED = 12301;
        public const int VIEW_DEP_TOXICS = 12401;
        public const int VIEW_DEP_DYE = 12501;
        public const int VIEW_DEP_EXTCOEF = 12601;
        public const int VIEW_DEP_SECCHI = 12701;
        public const int VIEW_DEP_IRRADWATER = 12801;
        public const int VIEW_DEP_IRRADBED = 12901;

        /// <summary>
        /// Stands alone with no item constants in its 13000 block. The numbering also skips the
        /// 4000 block and jumps from 14000 to 20000.
        /// </summary>
        public const int VIEW_LPT = 13000;

        public const int VIEW_WAVES = 14000;
        public const int VIEW_WAV_VEC = 14101;
        public const int VIEW_WAV_HS = 14201;
        public const int VIEW_WAV_DIR = 14301;
        public const int VIEW_WAV_PERIOD = 14401;
        public const int VIEW_WAV_LENGTH = 14501;

        /// <summary>
        /// The calibration items step by hundreds and end in 0 (20100 to 20500), like the grid
        /// group.
        /// </summary>
        public const int VIEW_CALIB = 20000;
        public const int VIEW_CALIB_TS = 20100;
        public const int VIEW_CALIB_VP = 20200;
        public const int VIEW_CALIB_LP = 20300;
        public const int VIEW_CALIB_XS = 20400;
        public const int VIEW_CALIB_TRK = 20500;

        /// <summary>
        /// Takes the dictionary by ref but only changes its contents and never assigns a new
        /// instance, so the caller's own object is filled in place. A null argument fails at the
        /// Clear call with a NullReferenceException.
        /// </summary>
        public static void InitializeOptions(ref Dictionary<int, string> treeMenu) {
            // Clearing first lets the method run again on an already filled dictionary. Without
            // it, the first Add would throw ArgumentException, because Dictionary.Add rejects a
            // key that is already present. Entries the caller put in before the call are
            // discarded.
            treeMenu.Clear();
            treeMenu.Add(VIEW_GRID, "Model Grid");
            // The header and its first item share the label "Model Grid". Labels may repeat, and
            // only the keys tell entries apart.
            treeMenu.Add(VIEW_GRD_GRID, "Model Grid");
            treeMenu.Add(VIEW_GRD_MASK, "Cell Masks");
            treeMenu.Add(VIEW_GRD_BOUNDARY, "Boundary Locations");
            treeMenu.Add(VIEW_GRD_NSCON, "N-S Cell Connections");
            treeMenu.Add(VIEW_GRD_ORTHO, "Orthogonal Deviation");
            treeMenu.Add(VIEW_GRD_ANGLE, "Cell Angle");

            treeMenu.Add(VIEW_BOTTOM, "Bottom");
            treeMenu.Add(VIEW_BOT_LEV, "Bottom Elevation");
            treeMenu.Add(VIEW_BOT_ROUGH, "Bottom Roughness");
         
            treeMenu.Add(VIEW_WSEL, "Water Level");
            treeMenu.Add(VIEW_WSEL_LEV, "Water Elevation");
            treeMenu.Add(VIEW_WSEL_DEPTH, "Water Depth");

            treeMenu.Add(VIEW_FIXPAR, "Fixed Parameters");
            treeMenu.Add(VIEW_WINDWEIGHT, "Wind Weighting");
            treeMenu.Add(VIEW_ATMWEIGHT, "Atmospheric Weighting");
            treeMenu.Add(VIEW_SHELTER, "Wind Shelter");
            treeMenu.Add(VIEW_SHADING, "Shading Factors");

            treeMenu.Add(VIEW_METRICS, "Model Metrics");
            treeMenu.Add(VIEW_CFLDT, "CFL DeltaT");
            treeMenu.Add(VIEW_COURANT, "Courant Numbers");
            treeMenu.Add(VIEW_CELERITY, "Celerity");
            treeMenu.Add(VIEW_FROUDE, "Froude Number");
            treeMenu.Add(VIEW_RICHARDSON, "Richardson Number");
            treeMenu.Add(VIEW_DENS, "Density Froude");
            
            treeMenu.Add(VIEW_VELOLITY, "Velocities");
            treeMenu.Add(VIEW_VEL_VEC, "Velocity Vector");
            treeMenu.Add(VIEW_VEL_MAG, "Velocity Magitudes");
            treeMenu.Add(VIEW_VEL_DIR, "Velocity Directions");
            treeMenu.Add(VIEW_VEL_VERTICAL, "Velocity Vertical");
            treeMenu.Add(VIEW_VEL_ROW, "Velocity Row");

            treeMenu.Add(VIEW_BED_SED, "Sediment Bed");
            // The Add order here differs from key order: 8304 and 8405 are added before 8203.
            // Dictionary does not promise any enumeration order, so the key, not the position of
            // the Add, decides an entry's group and rank.
            treeMenu.Add(VIEW_BED_HBED, "Bed Change");
            treeMenu.Add(VIEW_BED_BDENBED, "Bed Density");
            treeMenu.Add(VIEW_BED_SEDB, "Cohesive Sediment Mass");
            treeMenu.Add(VIEW_BED_SNDB, "Non-Cohesive Sediment Mass");
            treeMenu.Add(VIEW_BED_PORBED, "Sediment Porosity");
            treeMenu.Add(VIEW_BED_TOXB, "Sediment Contaminant");

            // The shear items get hyphenated labels, except the last two, whose labels ("Current
            // Only", "Wave Only") name only the source and not shear.
            treeMenu.Add(VIEW_SHEAR_TOT, "Shear-Total");
            treeMenu.Add(VIEW_SHEAR_SED, "Shear-Cohesive");
            treeMenu.Add(VIEW_SHEAR_SND, "Shear-Noncohesive");
            treeMenu.Add(VIEW_SHEAR_CUR, "Current Only");
            treeMenu.Add(VIEW_SHEAR_WAV, "Wave Only");

            treeMenu.Add(VIEW_VOLUMES, "Volumes");
            treeMenu.Add(VIEW_VOL_EVAP, "Evaporation");
            treeMenu.Add(VIEW_VOL_RAIN, "Rainfall");
            treeMenu.Add(VIEW_VOL_ICE, "Ice Thickness");
            treeMenu.Add(VIEW_VOL_TEMP, "Ice Temperature");

            treeMenu.Add(VIEW_BYLAYER, "Water by Layer");
            // These labels are repeated word for word under the 12000 block below. A label alone
            // cannot tell a layer view from a depth view; only the key can, for example 11101
            // against 12101 for "Salinity".
            treeMenu.Add(VIEW_LYR_SALT, "Salinity");
            treeMenu.Add(VIEW_LYR_TEMP, "Temperature");
            treeMenu.Add(VIEW_LYR_SED, "Sediments");
            treeMenu.Add(VIEW_LYR_TOXICS, "Chemical Fate and Transport");
            treeMenu.Add(VIEW_LYR_DYE, "Dye");
            treeMenu.Add(VIEW_LYR_EXTCOEF, "Extinction Coefficient");
            treeMenu.Add(VIEW_LYR_SECCHI, "Secchi Depth");
            treeMenu.Add(VIEW_LYR_IRRADWATER, "% Irrad. Water");
            treeMenu.Add(VIEW_LYR_IRRADBED, "% Irrad. Bed");

            treeMenu.Add(VIEW_BYDEPTH, "Water by Depth");
            treeMenu.Add(VIEW_DEP_SALT, "Salinity");
            treeMenu.Add(VIEW_DEP_TEMP, "Temperature");
            treeMenu.Add(VIEW_DEP_SED, "Sediments");
            treeMenu.Add(VIEW_DEP_TOXICS, "Chemical Fate and Transport");
            treeMenu.Add(VIEW_DEP_DYE, "Dye");
            treeMenu.Add(VIEW_DEP_EXTCOEF, "Extinction Coefficient");
            treeMenu.Add(VIEW_DEP_SECCHI, "Secchi Depth");
            treeMenu.Add(VIEW_DEP_IRRADWATER, "% Irrad. Water");
            treeMenu.Add(VIEW_DEP_IRRADBED, "% Irrad. Bed");

            // A single entry for the 13000 key, added with no items under it.
            treeMenu.Add(VIEW_LPT, "Particle Tracks");

            treeMenu.Add(VIEW_WAVES, "Waves");
            treeMenu.Add(VIEW_WAV_VEC, "Wave Vector");
            treeMenu.Add(VIEW_WAV_HS, "Wave Height");
            treeMenu.Add(VIEW_WAV_DIR, "Wave Direction");
            treeMenu.Add(VIEW_WAV_PERIOD, "Wave Period");
            treeMenu.Add(VIEW_WAV_LENGTH, "Wave Length");

            // The last group added. After this point the dictionary holds one entry per Add call
            // in this method. Each key is distinct, since a duplicate would have stopped the
            // method with an exception partway, leaving the dictionary only partly filled.
            treeMenu.Add(VIEW_CALIB, "Model calibration");
            treeMenu.Add(VIEW_CALIB_TS, "Time-series stations");
            treeMenu.Add(VIEW_CALIB_VP, "Vertical profiles");
            treeMenu.Add(VIEW_CALIB_LP, "Longitudinal profiles");
            treeMenu.Add(VIEW_CALIB_XS, "Transects");
            treeMenu.Add(VIEW_CALIB_TRK, "Cruise tracks");

        }
    }
}
