/*
 * Writes model results to NetCDF-4 files as a mesh of quadrilateral cells carrying time-varying
 * fields. ExportNetCDF writes either one file for the whole period or one file per day. For each
 * file, WriteNetCDF calls nc_create_file, which builds the node and cell-centre geometry, calls
 * DefineVars to declare dimensions and variables, leaves define mode and writes the static grid
 * arrays. WriteParameters then walks the stored time steps, and nc_write fills one record per step
 * through the grouped Write helpers. All of these share the nc_dataset field. Its idx array maps
 * each catalogue entry from define_nc_vars to its NetCDF variable id, and the Flags array decides
 * which entries are defined and written.
 */
using EVRALIX.Common;
using EVRALIX.Common.DataFormats;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.WaterQuality;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

// classic dimension definitions
// time   -- time                               unlimited
// KC     -- vertical layers of water column    int
// KB     -- number of sediment bed layers      int
// NDYE   -- number of dye variables            int
// NTOX   -- number of toxic variables          int
// NSED   -- number of cohesive sediment        int
// NSND   -- number of non-cohesive sediment    int
// NAXD   -- number of all sediment             NSED+NSND
// NALG   -- number of phytoplankton group      int
// NZOO   -- number of zooplankton group        int
// NSHF   -- number of shellfish  group         int
// NQCTL  -- number of hydraulic structures     int
// NQWR   -- number of withdrawl/returns        int
//
namespace EVRALIX.EFDC
{
    /// <summary>
    /// output netcdf
    /// </summary>
    public class NetCDFU : NetCDF
    {
        /// <summary>
        /// Layout codes shared with def_var and the catalogue. Code 2 means cell only, 3 means time
        /// by cell, and 4 adds a layer axis after the cell. Codes 1 and 5 to 8 are written as bare
        /// numbers in the catalogue and in def_var.
        /// </summary>
        protected const int TWO = 2;
        protected const int THREE = 3;
        protected const int FOUR = 4;
        /// <summary>
        /// Length of the catalogue built by define_nc_vars and of nc.idx. Air pressure, id 156, is
        /// the last entry and is defined through this constant.
        /// </summary>
        protected const int NC_VAR_CNT = 156;
        /// <summary>
        /// Variable catalogue. DefineVars rebuilds it only after the dimensions exist, because each
        /// entry copies dimension ids when it is constructed.
        /// </summary>
        protected List<nc_var> ncvar;
        /// <summary>
        /// Handles and dimension ids of the file being written. Because this is a struct field, its
        /// arrays are allocated once in the constructor and reused for every file. Methods that
        /// receive a copy of it by value still write through to the same idx array.
        /// </summary>
        protected nc_dataset nc;
        /// <summary>
        /// Length given to the time dimension when a file is created, by both DefineVars and
        /// nc_create_hf_file.
        /// </summary>
        protected long timecnt;
        /// <summary>
        /// Set once at construction. It is 1 when ISSPH8 finds any of constituent controls 0 to 8
        /// active or ISSPH[3] is at least 1, and 0 otherwise.
        /// </summary>
        protected int m_ISSPH8;

        /// <summary>
        /// Builds on the base exporter, allocates the id arrays that every created file reuses, and
        /// takes a snapshot of the constituent check and the output flags.
        /// </summary>
        public NetCDFU(Model model, BackgroundWorker backgroundworker)
            : base(model, backgroundworker)
        {
            // Mesh slot meaning depends on the creator. nc_create_file uses the order in the
            // trailing comment. nc_create_hf_file uses slots 0 to 5 for cell, col, row, lon, lat
            // and name.
            nc.nc_msh = new int[9];//mesh, nv, lon, lat, lonc, latc, cell, col, row
            // Drifter variable ids as DefineVars assigns them: slot 0 trk_lon, slot 1 trk_lat,
            // slot 2 trk_lev and slot 3 trk_vol.
            nc.nc_lpt = new int[6];
            // One slot per catalogue entry. Slot k receives the NetCDF id of entry k+1 when
            // def_var defines it, and otherwise keeps its initial 0.
            nc.idx = new int[NC_VAR_CNT];
            m_ISSPH8 = ISSPH8();
            // The flag positions have fixed meanings that def_time_vars and the writers both test,
            // such as 15 for salinity, 12 for temperature and 49 for diagenesis.
            Flags = model.NetCDFBase.Flags;
        }

        #region Definition

        //id  name  units  data_type dim_type layer_dim comp_dim longname;
        /// <summary>
        /// new added
        /// </summary>
        /// <returns></returns>
        private List<nc_var> define_nc_vars()       //same order as variables are saved in the last hotstart file
        {
            // Entries must stay in id order with no gaps, because def_var finds an entry at
            // position id-1; for example, salinity with id 22 sits at index 21. Each constructor
            // call reads nc.kc_dim, nc.sed_dim and the other dimension fields. This method must
            // therefore run after those dimensions are defined, and DefineVars calls it only after
            // its nc_def_dim calls.
            List<nc_var> l = new List<nc_var>();    // added sediment water interface variables
            l.Clear();
            // The arguments are id, name, units, data type (1 for index or state values, 0
            // otherwise), layout code, layer dimension id, component dimension id and long name.
            // BELV uses layout 3, one value per cell per record.
            l.Add(new nc_var(1, "BELV", "m", 0, THREE, 0, 0, "Bottom elevation"));
            l.Add(new nc_var(2, "HP", "m", 0, THREE, 0, 0, "Water depth"));
            l.Add(new nc_var(3, "WSEL", "m", 0, THREE, 0, 0, "Water surface elevation"));
            // Layout 4 puts the KC layer dimension last, so U is stored as (time, cell, layer),
            // which is the shape write_wc_2d produces.
            l.Add(new nc_var(4, "U", "m/s", 0, FOUR, nc.kc_dim, 0, "Eastward water velocity"));
            l.Add(new nc_var(5, "V", "m/s", 0, FOUR, nc.kc_dim, 0, "Northward water velocity"));
            l.Add(new nc_var(6, "W", "m/s", 0, FOUR, nc.kc_dim, 0, "Upward water velocity"));
            // Layout 1 makes DELT a single value per record, written by nc_write_val.
            l.Add(new nc_var(7, "DELT", "sec.", 0, 1, 0, 0, "Time step"));
            l.Add(new nc_var(8, "total_shear", "N/m2", 0, 3, 0, 0, "Total bed shear stress"));
            l.Add(new nc_var(9, "cohesive_shear", "N/m2", 0, 3, 0, 0, "Cohesive grain size shear stress"));
            l.Add(new nc_var(10, "noncohesive_shear", "N/m2", 0, 3, 0, 0, "Non-cohesive grain size shear stress"));
            l.Add(new nc_var(11, "current_shear", "N/m2", 0, 3, 0, 0, "Current-induced bed shear stress"));
            l.Add(new nc_var(12, "wave_shear", "N/m2", 0, 3, 0, 0, "Wave-induced bed shear stress"));
            l.Add(new nc_var(13, "wind_x", "m/s", 0, 3, 0, 0, "Eastward wind velocity"));
            l.Add(new nc_var(14, "wind_y", "m/s", 0, 3, 0, 0, "Northward wind velocity"));
            l.Add(new nc_var(15, "wave_height", "m", 0, 3, 0, 0, "Significant wave height"));
            l.Add(new nc_var(16, "wave_direction", "degree", 0, 3, 0, 0, "Wave direction"));
            l.Add(new nc_var(17, "wave_period", "sec.", 0, 3, 0, 0, "Wave period"));
            l.Add(new nc_var(18, "wave_dissipation", "W/m2", 0, 3, 0, 0, "Wave energy dissipation"));
            l.Add(new nc_var(19, "wave_SXX", "W/m2", 0, 3, 0, 0, "Wave radian stress Sxx"));
            l.Add(new nc_var(20, "wave_SXY", "W/m2", 0, 3, 0, 0, "Wave radian stress Sxy"));
            l.Add(new nc_var(21, "wave_SYY", "W/m2", 0, 3, 0, 0, "Wave radian stress Syy"));
            l.Add(new nc_var(22, "salinity", "ppt", 0, 4, nc.kc_dim, 0, "Salinity"));
            l.Add(new nc_var(23, "temperature", "degC", 0, 4, nc.kc_dim, 0, "Water temperature"));
            l.Add(new nc_var(24, "bed_temperature", "degC", 0, 3, 0, 0, "Bed temperature"));
            l.Add(new nc_var(25, "evaporation", "mm/s", 0, 3, 0, 0, "Evaporation"));
            l.Add(new nc_var(26, "rainfall", "mm/day", 0, 3, 0, 0, "Rainfall"));
            // Layout 6 stores dye as (time, dye class, cell, layer), which matches the
            // component-outer nesting that write_wc_3d uses.
            l.Add(new nc_var(27, "dye", "mg/L", 0, 6, nc.kc_dim, nc.dye_dim, "Tracer")); // Fixed the number of the dye variable on the Variable Type..
            l.Add(new nc_var(28, "shellfish_larvae", "mg/L", 0, 4, nc.kc_dim, 0, "Shellfish larvae"));
            l.Add(new nc_var(29, "toxics", "ug/L", 0, 6, nc.kc_dim, nc.tox_dim, "Toxics"));
            // Bed toxics also use layout 6, but the last axis is the bed layer dimension KB
            // instead of KC.
            l.Add(new nc_var(30, "bed_toxics", "mg/kg", 0, 6, nc.kb_dim, nc.tox_dim, "Bed toxics"));
            l.Add(new nc_var(31, "bed_top", "layer", 1, 3, 0, 0, "Sediment bed top layer index"));            //#new: added sediment layer variables
            l.Add(new nc_var(32, "bed_thickness", "m", 0, 4, nc.kb_dim, 0, "Bed sediment thickness"));
            l.Add(new nc_var(33, "bed_wet_density", "kg/m3", 0, 4, nc.kb_dim, 0, "Sediment bed wet density"));
            l.Add(new nc_var(34, "bed_porosity", "-", 0, 4, nc.kb_dim, 0, "Bed sediment porosity"));
            // Layout 5 gives (time, class, cell) with no layer axis. The cohesive entry runs over
            // NSED classes and the non-cohesive entry over NSND.
            l.Add(new nc_var(35, "bed_top_mass_cohesive", "g/m2", 0, 5, 0, nc.sed_dim, "Bed mass cohesive (Top Layer)"));
            l.Add(new nc_var(36, "bed_top_mass_noncohesive", "g/m2", 0, 5, 0, nc.snd_dim, "Bed mass non-cohesive (Top Layer)"));
            // Cohesive concentration runs over the NSED2 dimension rather than NSED, and
            // WriteSediment passes NSED2 as its component count to match.
            l.Add(new nc_var(37, "cohesive_sediment", "mg/L", 0, 6, nc.kc_dim, nc.sed_dim2, "Cohesive sediment"));// Added the number of the cohesive sediment on the Variable Type.
            l.Add(new nc_var(38, "noncohesive_sediment", "mg/L", 0, 6, nc.kc_dim, nc.snd_dim, "Non-cohesive sediment"));// Added the number of the noncohesive sediment on the Variable Type.
            l.Add(new nc_var(39, "active_layer", "-", 1, 4, nc.kb_dim, 0, "Active layer"));                    //#new: added ZLJ sediment variables
            l.Add(new nc_var(40, "bed_tau", "dynes/cm2", 0, 3, 0, 0, "Shear stress"));
            l.Add(new nc_var(41, "bed_mass", "g/m2", 0, 6, nc.kb_dim, nc.sxd_dim, "Sediment mass"));
            l.Add(new nc_var(42, "bed_dry_density", "g/cm3", 0, 4, nc.kb_dim, 0, "Dry bulk density"));
            l.Add(new nc_var(43, "bed_mass_fraction", "-", 0, 6, nc.kb_dim, nc.sxd_dim, "Sediment mass fraction"));
            l.Add(new nc_var(44, "bed_d50", "microns", 0, 3, 0, 0, "Average particle size of bed surface"));
            // Projects at version V20230507 or later store erosion and deposition per size class,
            // using layout 5 over NSXD2. Older projects keep one total per cell with layout 3.
            // WriteSediment applies the same version test, so the written shape follows the
            // definition.
            if (m_model.ProjVersion >= Versions.V20230507)
            {
                l.Add(new nc_var(45, "bed_erosion_rate", "g/cm2/s", 0, 5, 0, nc.sxd_dim2, "Erosion rate in the cell for each size class"));
                l.Add(new nc_var(46, "bed_deposition_rate", "g/cm2/s", 0, 5, 0, nc.sxd_dim2, "Deposition rate in the cell for each size class"));
            }
            else
            {
                l.Add(new nc_var(45, "bed_erosion_rate", "g/cm2/s", 0, 3, 0, 0, "Total erosion rate in the cell"));
                // Layout 7 gives (time, structure). The NQCTL dimension takes its size from the
                // cell count of the structure boundary set.
                l.Add(new nc_var(46, "bed_deposition_rate", "g/cm2/s", 0, 3, 0, 0, "Total deposition rate in the cell"));

            }
            l.Add(new nc_var(47, "bedload_mass", "g/m2", 0, 5, 0, nc.sxd_dim, "Bedload mass for each size class"));
            l.Add(new nc_var(48, "bedload_x", "g/s", 0, 5, 0, nc.sxd_dim, "Bedload transport in x-direction"));
            l.Add(new nc_var(49, "bedload_y", "g/s", 0, 5, 0, nc.sxd_dim, "Bedload transport in y-direction"));
            l.Add(new nc_var(50, "bedload_toxics", "mg/m2", 0, 5, 0, nc.tox_dim, "Bedload toxic concentration"));
            l.Add(new nc_var(51, "EVAPSW", "m3/s", 0, 3, 0, 0, "Groundwater transpiration"));                    //#new: added groundwater layers
            l.Add(new nc_var(52, "EVAPGW", "m3/s", 0, 3, 0, 0, "Groundwater evaporation"));
            l.Add(new nc_var(53, "gw_flow", "m3/s", 0, 3, 0, 0, "Groundwater inflow"));
            l.Add(new nc_var(54, "gw_level", "m", 0, 3, 0, 0, "Groundwater table"));
            l.Add(new nc_var(55, "ice_thick", "m", 0, 3, 0, 0, "Ice thickness"));                               //#new: added ice layers
            l.Add(new nc_var(56, "ice_temp", "degC", 0, 3, 0, 0, "Ice temperature"));
            l.Add(new nc_var(57, "RPOC", "mg/L", 0, 4, nc.kc_dim, 0, "Refractory particulate organic carbon"));//#new: added water quality layers
            l.Add(new nc_var(58, "LPOC", "mg/L", 0, 4, nc.kc_dim, 0, "Labile particulate organic carbon"));
            l.Add(new nc_var(59, "DOC", "mg/L", 0, 4, nc.kc_dim, 0, "Dissolved organic carbon"));
            l.Add(new nc_var(60, "RPOP", "mg/L", 0, 4, nc.kc_dim, 0, "Refractory particulate organic phosphorus"));
            l.Add(new nc_var(61, "LPOP", "mg/L", 0, 4, nc.kc_dim, 0, "Labile particulate organic phosphorus"));
            l.Add(new nc_var(62, "DOP", "mg/L", 0, 4, nc.kc_dim, 0, "Dissolved organic phosphorus"));
            l.Add(new nc_var(63, "P4D", "mg/L", 0, 4, nc.kc_dim, 0, "Total phosphate"));
            l.Add(new nc_var(64, "RPON", "mg/L", 0, 4, nc.kc_dim, 0, "Refractory particulate organic nitrogen"));
            l.Add(new nc_var(65, "LPON", "mg/L", 0, 4, nc.kc_dim, 0, "Labile particulate organic nitrogen"));
            l.Add(new nc_var(66, "DON", "mg/L", 0, 4, nc.kc_dim, 0, "Dissolved organic nitrogen"));
            l.Add(new nc_var(67, "NHX", "mg/L", 0, 4, nc.kc_dim, 0, "Ammonia nitrogen"));
            l.Add(new nc_var(68, "NOX", "mg/L", 0, 4, nc.kc_dim, 0, "Nitrate nitrogen"));
            l.Add(new nc_var(69, "SUU", "mg/L", 0, 4, nc.kc_dim, 0, "Particulate biogenic silica"));
            l.Add(new nc_var(70, "SAA", "mg/L", 0, 4, nc.kc_dim, 0, "Available dissolved silica"));
            l.Add(new nc_var(71, "COD", "mg/L", 0, 4, nc.kc_dim, 0, "Chemical oxygen demand"));
            l.Add(new nc_var(72, "DOX", "mg/L", 0, 4, nc.kc_dim, 0, "Dissolved oxygen"));
            l.Add(new nc_var(73, "TAM", "mg/L", 0, 4, nc.kc_dim, 0, "Total active metal"));
            l.Add(new nc_var(74, "FCB", "MPN/100ml", 0, 4, nc.kc_dim, 0, "Fecal coliform bacteria"));
            l.Add(new nc_var(75, "CO2", "mg/L", 0, 4, nc.kc_dim, 0, "Carbon dioxide"));
            l.Add(new nc_var(76, "ALG", "mgC/L", 0, 6, nc.kc_dim, nc.nalg_dim, "Phytoplankton"));             // Added the number of the algal group on the Variable Type.
            l.Add(new nc_var(77, "ZOO", "mgC/L", 0, 6, nc.kc_dim, nc.nzoo_dim, "Zooplankton"));               // Added the number of the zooplankton group on the Variable Type.
            l.Add(new nc_var(78, "SMPON1", "g/m3", 0, 3, 0, 0, "Particulate organic nitrogen in G-class 1"));//#new: added sediment layers for water quality
            l.Add(new nc_var(79, "SMPON2", "g/m3", 0, 3, 0, 0, "Particulate organic nitrogen in G-class 2"));
            l.Add(new nc_var(80, "SMPON3", "g/m3", 0, 3, 0, 0, "Particulate organic nitrogen in G-class 3"));
            l.Add(new nc_var(81, "SMPOP1", "g/m3", 0, 3, 0, 0, "Particulate organic phosphorus in G-class 1"));
            l.Add(new nc_var(82, "SMPOP2", "g/m3", 0, 3, 0, 0, "Particulate organic phosphorus in G-class 2"));
            l.Add(new nc_var(83, "SMPOP3", "g/m3", 0, 3, 0, 0, "Particulate organic phosphorus in G-class 3"));
            l.Add(new nc_var(84, "SMPOC1", "g/m3", 0, 3, 0, 0, "Particulate organic carbon in G-class 1"));
            l.Add(new nc_var(85, "SMPOC2", "g/m3", 0, 3, 0, 0, "Particulate organic carbon in G-class 2"));
            l.Add(new nc_var(86, "SMPOC3", "g/m3", 0, 3, 0, 0, "Particulate organic carbon in G-class 3"));
            l.Add(new nc_var(87, "SMDFN1", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from PON into G1"));
            l.Add(new nc_var(88, "SMDFN2", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from PON into G2"));
            l.Add(new nc_var(89, "SMDFN3", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from PON into G3"));
            l.Add(new nc_var(90, "SMDFP1", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POP into G1"));
            l.Add(new nc_var(91, "SMDFP2", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POP into G2"));
            l.Add(new nc_var(92, "SMDFP3", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POP into G3"));
            l.Add(new nc_var(93, "SMDFC1", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POC into G1"));
            l.Add(new nc_var(94, "SMDFC2", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POC into G2"));
            l.Add(new nc_var(95, "SMDFC3", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POC into G3"));
            l.Add(new nc_var(96, "SM1NH4", "g/m3", 0, 3, 0, 0, "Ammonium-nitrogen concentration in layer 1"));
            l.Add(new nc_var(97, "SM2NH4", "g/m3", 0, 3, 0, 0, "Ammonium-nitrogen concentration in layer 2"));
            l.Add(new nc_var(98, "SM1NO3", "g/m3", 0, 3, 0, 0, "Nitrate-nitrogen concentration in layer 1"));
            l.Add(new nc_var(99, "SM2NO3", "g/m3", 0, 3, 0, 0, "Nitrate-nitrogen concentration in layer 2"));
            l.Add(new nc_var(100, "SM1PO4", "g/m3", 0, 3, 0, 0, "Orthophosphate as phosphorus concentration in layer 1"));
            l.Add(new nc_var(101, "SM2PO4", "g/m3", 0, 3, 0, 0, "Orthophosphate as phosphorus concentration in layer 2"));
            l.Add(new nc_var(102, "SM1H2S", "g/m3", 0, 3, 0, 0, "Sulfide concentration in layer 1"));
            l.Add(new nc_var(103, "SM2H2S", "g/m3", 0, 3, 0, 0, "Sulfide concentration in layer 2"));
            l.Add(new nc_var(104, "SM1SI", "g/m3", 0, 3, 0, 0, "Available dissolved silica in layer 1"));
            l.Add(new nc_var(105, "SM2SI", "g/m3", 0, 3, 0, 0, "Available dissolved silica in layer 2"));
            l.Add(new nc_var(106, "SMPSI", "g/m3", 0, 3, 0, 0, "Biogenic particulate silica"));
            l.Add(new nc_var(107, "SMBST", "day", 0, 3, 0, 0, "Accumulated benthic stress"));
            l.Add(new nc_var(108, "SMT", "degC", 0, 3, 0, 0, "Sediment temperature"));
            l.Add(new nc_var(109, "SMCSOD", "g/m2/day", 0, 3, 0, 0, "Carbonaceous sediment oxygen demands"));
            l.Add(new nc_var(110, "SMNSOD", "g/m2/day", 0, 3, 0, 0, "Nitrogenous sediment oxygen demands"));
            l.Add(new nc_var(111, "WQBFNH4", "g/m2/day", 0, 3, 0, 0, "Ammonium flux"));
            l.Add(new nc_var(112, "WQBFNO3", "g/m2/day", 0, 3, 0, 0, "Nitrate flux"));
            l.Add(new nc_var(113, "WQBFO2", "g/m2/day", 0, 3, 0, 0, "Sediment oxygen flux"));
            l.Add(new nc_var(114, "WQBFCOD", "g/m2/day", 0, 3, 0, 0, "COD flux"));
            l.Add(new nc_var(115, "WQBFPO4D", "g/m2/day", 0, 3, 0, 0, "Phosphate flux"));
            l.Add(new nc_var(116, "WQBFSAD", "g/m2/day", 0, 3, 0, 0, "Silica flux"));
            l.Add(new nc_var(117, "WQRPS", "gC/m2", 0, 3, 0, 0, "Shoot carbon"));                              //#new: added rooted plant layers
            l.Add(new nc_var(118, "WQRPR", "gC/m2", 0, 3, 0, 0, "Root carbon"));
            l.Add(new nc_var(119, "WQRPE", "gC/m2", 0, 3, 0, 0, "Epiphyte carbon"));
            l.Add(new nc_var(120, "WQRPD", "gC/m2", 0, 3, 0, 0, "Detritus carbon"));
            l.Add(new nc_var(121, "HS_IN", "m3/s", 0, 8, nc.kc_dim, nc.nqctl_dim, "Control structure inflow"));// Added the number of the Hydraulic Structures on the Variable Type.
            l.Add(new nc_var(122, "HS_OUT", "m3/s", 0, 8, nc.kc_dim, nc.nqctl_dim, "Control structure outflow"));// Added the number of the Hydraulic Structures on the Variable Type.
            l.Add(new nc_var(123, "HS_STATE", "-", 1, 7, 0, nc.nqctl_dim, "Hydraulic structure operation state"));// Added the number of the Hydraulic Structures on the Variable Type.
            l.Add(new nc_var(124, "HS_UNITS", "-", 1, 7, 0, nc.nqctl_dim, "Hydraulic structure operation units"));// Added the number of the Hydraulic Structures on the Variable Type.
            l.Add(new nc_var(125, "HS_CURVE", "-", 1, 7, 0, nc.nqctl_dim, "Hydraulic structure operation rating curve"));// Added the number of the Hydraulic Structures on the Variable Type.
            l.Add(new nc_var(126, "HS_FLOW", "m3/s", 0, 7, 0, nc.nqctl_dim, "Hydraulic structure flow"));    // Added the number of the Hydraulic Structures on the Variable Type.
            l.Add(new nc_var(127, "HS_HEIGHT", "m", 0, 7, 0, nc.nqctl_dim, "Hydraulic structure opening height"));// Added the number of the Hydraulic Structures on the Variable Type.
            l.Add(new nc_var(128, "HS_WIDTH", "m", 0, 7, 0, nc.nqctl_dim, "Hydraulic structure opening width"));// Added the number of the Hydraulic Structures on the Variable Type.
            l.Add(new nc_var(129, "HS_SILL", "m", 0, 7, 0, nc.nqctl_dim, "Hydraulic structure sill"));      // Added the number of the Hydraulic Structures on the Variable Type.
            // NQWR_Dim takes its size in DefineVars from the withdrawal/return boundary cell
            // count.
            l.Add(new nc_var(130, "WR_STATE", "-", 1, 7, 0, nc.NQWR_Dim, "Withdrawal/return operation state"));// Added the number of the Withdrawl/Return on the Variable Type.
            l.Add(new nc_var(131, "WR_FLOW", "m3/s", 0, 7, 0, nc.NQWR_Dim, "Withdrawal/return flow"));      // Added the number of the Withdrawl/Return on the Variable Type.
            l.Add(new nc_var(132, "SF_WCK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish carbon weight per grid cell layer"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(133, "SF_WIN", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish carbon weight per individual"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(134, "SF_LIK", "mm", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish length"));        // Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(135, "SF_NIK", "#", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish individuals per layer per grid cell"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(136, "SF_DIK", "#", 0, 6, nc.kc_dim, nc.nshf_dim, "Number of death shellfish individuals"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(137, "SF_HIK", "#", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish harvested individuals"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(138, "SF_HWK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish harvested weight"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(139, "SF_NPK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish net production"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(140, "SF_PRK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish reproductive tissue production"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(141, "SF_CRBK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish cumulative reproductive biomass"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(142, "SF_SPNK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish spawn"));        // Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(143, "SF_WDC", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish dry meat weight per grid cell"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(144, "SF_NIC", "#", 0, 5, 0, nc.nshf_dim, "Shellfish individuals per grid cell"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(145, "SF_FR", "L/#/hour", 0, 5, 0, nc.nshf_dim, "Shellfish filtration rate")); // Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(146, "SF_BMG", "1/day", 0, 5, 0, nc.nshf_dim, "Shellfish basal metabolic rate"));// Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(147, "SF_RESP", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish respiration"));         // Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(148, "SF_GRAZ", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish ingestion"));           // Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(149, "SF_DEAT", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish Death"));               // Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(150, "SF_FECA", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish feces"));               // Added the number of the Shellfish on the Variable Type.
            l.Add(new nc_var(151, "SF_URIN", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish urine"));
            l.Add(new nc_var(152, "SF_RPOC", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish RPOC"));
            l.Add(new nc_var(153, "SF_LPOC", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish LPOC"));
            l.Add(new nc_var(154, "SF_DOC", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish DOC"));
            // MOC runs over the drifter dimension NPD. DefineVars defines that dimension only when
            // a drifter list exists.
            l.Add(new nc_var(155, "MOC", "kg", 0, 5, 0, nc.lpt_dim, "Oil Mass"));                              // Added the variable of the Oil.
            // Last entry, id 156. def_time_vars defines it through NC_VAR_CNT, and
            // WriteAirPressure writes it at slot 155.
            l.Add(new nc_var(156, "air_pressure", "hPa", 0, 3, 0, 0, "Barometric pressure"));                  //#new: added air pressure
            return l;
        }
        /// <summary>
        /// #define variable
        /// </summary>
        /// <param name="nc"></param>
        /// <param name="ncvar"></param>
        /// <param name="varid"></param>
        /// <returns></returns>
        private bool def_var(nc_dataset nc, List<nc_var> ncvar, int varid)
        {
            // Finds the catalogue entry at position varid-1 and creates a variable whose dimension
            // list follows its layout code. It then sets compression and attributes and stores the
            // new id in nc.idx. A failed library call is logged by check_err and returns false at
            // once. For example, varid 22 gives irec 21, the salinity entry with layout 4, so the
            // variable is created over (time, CELL, KC).
            int varidtmp = 0;
            int[] dimid;
            // Catalogue ids start at 1, while list positions start at 0.
            int irec = varid - 1;

            // Every check below uses this same message, so a log line names the variable being
            // defined when a call failed.
            string errmsg = $"Define {ncvar[irec].name} error";
            // Every layout creates an NC_FLOAT variable. The catalogue's data_type is not
            // consulted here.
            switch (ncvar[irec].dim_type)
            {
                // Layout 1 holds one value per record and has no cell axis.
                case 1://time
                    dimid = new int[] { nc.time_dim };
                    if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[irec].name, NcType.NC_FLOAT, dimid.Length, dimid, out varidtmp), errmsg)) return false;
                    break;
                // Layout 2 holds one value per cell and does not vary in time.
                case TWO:  //node,cell,cnr
                    dimid = new int[] { nc.cell_dim };
                    if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[irec].name, NcType.NC_FLOAT, dimid.Length, dimid, out varidtmp), errmsg)) return false;
                    break;
                case THREE:
                    dimid = new int[] { nc.time_dim, nc.cell_dim };
                    if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[irec].name, NcType.NC_FLOAT, dimid.Length, dimid, out varidtmp), errmsg)) return false;
                    break;
                case FOUR:
                    dimid = new int[] { nc.time_dim, nc.cell_dim, ncvar[irec].layer_dim };
                    if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[irec].name, NcType.NC_FLOAT, dimid.Length, dimid, out varidtmp), errmsg)) return false;
                    break;
                // Layouts 5 and 6 put the component axis before the cell axis. The component-outer
                // loops in write_wc_3d, write_cell_3d and write_bed_3d fill the data in that
                // order.
                case 5:
                    dimid = new int[] { nc.time_dim, ncvar[irec].comp_dim, nc.cell_dim };
                    if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[irec].name, NcType.NC_FLOAT, dimid.Length, dimid, out varidtmp), errmsg)) return false;
                    break;
                case 6:
                    dimid = new int[] { nc.time_dim, ncvar[irec].comp_dim, nc.cell_dim, ncvar[irec].layer_dim };
                    if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[irec].name, NcType.NC_FLOAT, dimid.Length, dimid, out varidtmp), errmsg)) return false;
                    break;
                // Layouts 7 and 8 index by structure or by withdrawal/return instead of by cell.
                case 7:
                    dimid = new int[] { nc.time_dim, ncvar[irec].comp_dim };
                    if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[irec].name, NcType.NC_FLOAT, dimid.Length, dimid, out varidtmp), errmsg)) return false;
                    break;
                case 8:
                    dimid = new int[] { nc.time_dim, ncvar[irec].comp_dim, ncvar[irec].layer_dim };
                    if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[irec].name, NcType.NC_FLOAT, dimid.Length, dimid, out varidtmp), errmsg)) return false;
                    break;
                default:
                    // An unknown layout code defines nothing and returns false without logging.
                    return false;
            }

            // A deflate level of 0 or less leaves the variable uncompressed. A positive level
            // turns on both shuffle and deflate at that level.
            if (m_model.JsonInputData.Linkages.NetcdfOut.Deflev > 0)
            {
                //set the deflate level

                if (!check_err(NetCDFWrapper.nc_def_var_deflate(nc.id, varidtmp, 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev), errmsg)) return false;
            }
            // long_name and units are copied straight from the catalogue entry.
            if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "long_name", ncvar[irec].long_name), errmsg)) return false;
            if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "units", ncvar[irec].units), errmsg)) return false;

            // The coordinates attribute names the axes that are present. Layouts with a layer
            // dimension add sigma, and layouts 1 and 7 mention only time.
            switch (ncvar[irec].dim_type)
            {
                case 1:
                    if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "coordinates", "time"), errmsg)) return false;
                    break;
                case TWO:
                    if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "coordinates", "latc lonc"), errmsg)) return false;
                    break;
                case THREE:
                    if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "coordinates", "time latc lonc"), errmsg)) return false;
                    break;
                case FOUR:
                    if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "coordinates", "time sigma latc lonc"), errmsg)) return false;
                    break;
                case 5:
                    if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "coordinates", "time latc lonc"), errmsg)) return false;
                    break;
                case 6:
                    if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "coordinates", "time sigma latc lonc"), errmsg)) return false;
                    break;
                case 7:
                    if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "coordinates", "time"), errmsg)) return false;
                    break;
                case 8:
                    if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "coordinates", "time sigma"), errmsg)) return false;
                    break;

            }
            // Layouts 2 to 8 get the mesh and location attributes, which link them to the mesh
            // faces. Layout 1 is skipped.
            if (ncvar[irec].dim_type >= 2 && ncvar[irec].dim_type <= 8)
            {
                if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "mesh", "mesh"), errmsg)) return false;
                if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "location", "cell"), errmsg)) return false;
            }
            // The layout code is stored as an attribute named type, so a reader can tell how the
            // axes are ordered.
            if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "type", ncvar[irec].dim_type), errmsg)) return false;
            // The fill value lets readers recognise entries that the writers set to missing_value,
            // such as layers below a cell's bottom.
            if (!check_err(NetCDFWrapper.putAtt(nc.id, varidtmp, "_FillValue", missing_value), errmsg)) return false;

            //flags not saved
            nc.idx[irec] = varidtmp;
            // Reached only when every call succeeded. nc.idx is an array, so the id stored just
            // above is kept even though nc was passed by value.
            return true;
        }

        /// <summary>
        /// Define variable
        /// </summary>
        /// <param name="nc"></param>
        /// <param name="ix"></param>
        /// <param name="ncvar"></param>
        /// <returns></returns>
        private bool def_time_vars(ref nc_dataset nc, int ix, List<nc_var> ncvar)
        {
            // Defines the time coordinate and then each catalogue entry the writers may fill,
            // choosing entries by the Flags array and by model options. Each def_var failure
            // returns false at once.
            int idtmp;

            //Time var
            int status = 0;
            // The time variable is a double over the time dimension. Its units attribute is built
            // from the run's base date, so the values are days since that date.
            int[] dimids = new int[] { nc.time_dim };

            status = NetCDFWrapper.nc_def_var(nc.id, "time", NcType.NC_DOUBLE, dimids.Length, dimids, out nc.nc_time);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_time, "long_name", "time");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_time, "units", "days since " + m_model.JsonInputData.RunControl.Timing.BaseDateString);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_time, "calendar", "julian");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_time, "axis", "T");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_time, "format", "modified julian day (MJD)");
            if (m_model.JsonInputData.Linkages.NetcdfOut.Deflev > 0)
            {
                //set the deflate level
                status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_time, 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            }


            // Bottom elevation, depth, wsel, and currents
            for (idtmp = 1; idtmp <= 7; idtmp++)
            {
                // Ids 1 to 7 (bottom elevation, depth, surface elevation, U, V, W and DELT) are
                // defined in every file.
                if (!def_var(nc, ncvar, idtmp)) return false;
            }

            // Always save total bed shear stress
            if (!def_var(nc, ncvar, 8)) return false;

            // Cohesive shear, id 9, is defined only when bed stress option 1 is set and the ZLJ
            // sediment model is off.
            if (m_model.SedimentModule.ControlData.SedOrg.IsBedStr == 1 && !m_model.SedimentModule.IsSedZLJ)/* 3D total bed shear stress */
                if (!def_var(nc, ncvar, 9)) return false;
            // Flag 1 adds wave shear and current shear, ids 12 and 11. Wave option 3 or higher
            // also adds height, direction and period (15 to 17). Only option 4 adds dissipation
            // and the three radiation stresses (18 to 21).
            if (Flags[1] > 0)//3D total bed shear stress
            {
                if (!def_var(nc, ncvar, 12)) return false;  // CYCWVELBP               // 12 Waves shear
                if (!def_var(nc, ncvar, 11)) return false;  // CBCZQ                   /* Wave model bottom current */
                if (m_model.HydroModule.ControlData.Waves.Option >= 3)
                {
                    for (idtmp = 15; idtmp <= 17; idtmp++)     //Wave Height, Direction,Period
                        if (!def_var(nc, ncvar, idtmp)) return false;

                    if (m_model.HydroModule.ControlData.Waves.Option == 4)     //From W1 until SXX,SXY and SYY
                    {
                        for (idtmp = 18; idtmp <= 21; idtmp++)
                            if (!def_var(nc, ncvar, idtmp)) return false;
                    }
                }
            }

            //Salinity
            if (Flags[15] > 0 && !def_var(nc, ncvar, 22))
            {
                // The && test short-circuits, so def_var runs only when the flag is set. Only a
                // failed definition returns false here; an unset flag simply skips the entry. The
                // one-line checks that follow use the same pattern.
                return false;
            }

            // Temperature
            if (Flags[12] > 0 && !def_var(nc, ncvar, 23)) return false;

            // Bed temperature
            if (Flags[13] > 0)
            {
                // Flag 13 adds bed temperature, id 24.
                if (!def_var(nc, ncvar, 24)) return false;
            }

            //Evaporation
            if (Flags[6] > 0 && !def_var(nc, ncvar, 25)) return false;

            //Rainfall
            if (Flags[5] > 0 && !def_var(nc, ncvar, 26)) return false;

            //Dye
            if (Flags[16] > 0 && !def_var(nc, ncvar, 27)) return false;

            // Shellfish
            if (Flags[48] > 0 && !def_var(nc, ncvar, 28)) return false;

            // Toxics
            if (Flags[23] > 0 && !def_var(nc, ncvar, 29)) return false;

            // Sediment bed layer variables
            if ((Flags[20] > 0) || (Flags[21] > 0))   // if either sand or cohesive net stress is on
            {
                // Ids 31 to 34 (bed top index, thickness, wet density and porosity) are defined
                // when either bed mass flag 20 or flag 21 is set.
                for (idtmp = 31; idtmp <= 34; idtmp++)
                {
                    if (!def_var(nc, ncvar, idtmp)) return false;
                }
            }

            // Concentrations (37, 38) and top-layer bed masses (35, 36) each have their own flag,
            // so a file may contain a bed mass without the matching concentration.
            if (Flags[17] > 0 && !def_var(nc, ncvar, 37)) return false;     // cohesive sediment concentration
            if (Flags[18] > 0 && !def_var(nc, ncvar, 38)) return false;      // non-cohesive sand concentration
            if (Flags[20] > 0 && !def_var(nc, ncvar, 35)) return false;     // cohesive deposition weight
            if (Flags[21] > 0 && !def_var(nc, ncvar, 36)) return false;     // none-cohesive deposition weight

            // Flag 22 defines only the x and y bedload fluxes, ids 48 and 49.
            if (Flags[22] > 0)  //#new: Adding the two variables for sediment bedload fluxes
            {
                if (!def_var(nc, ncvar, 48)) return false;
                if (!def_var(nc, ncvar, 49)) return false;
            }

            // Groundwater
            if (Flags[7] > 0)
            {
                // Flag 7 defines the four groundwater entries, ids 51 to 54.
                for (idtmp = 51; idtmp <= 54; idtmp++)
                {
                    if (!def_var(nc, ncvar, idtmp)) return false;
                }
            }

            // Ice
            if (Flags[14] > 0)
            {
                if (!def_var(nc, ncvar, 55)) return false;     //56 The number corresponds to ICETHICK          (ICETHICK)   *** NEW VARIABLE
                if (!def_var(nc, ncvar, 56)) return false;     //57 The number corresponds to ICETEMP           (ICETEMP)    *** NEW VARIABLE 
            }

            // Sediment bed variables
            if ((Flags[20] > 0) || (Flags[21] > 0))
            {
                // The ZLJ branch defines the active layer entry (39) and ids 40 to 46. It adds
                // bedload mass and fluxes (47 to 49) only when non-cohesives are enabled, the
                // bedload option is positive and NSND is positive.
                if (m_model.SedimentModule.IsSedZLJ)
                {
                    if (!def_var(nc, ncvar, 39)) return false;
                    for (idtmp = 40; idtmp <= 46; idtmp++)
                    {
                        if (!def_var(nc, ncvar, idtmp)) return false;
                    }

                    if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled && m_model.SedimentModule.ControlData.BedloadOption > 0 && m_model.NSND > 0)
                    {
                        for (idtmp = 47; idtmp <= 49; idtmp++)
                        {
                            if (!def_var(nc, ncvar, idtmp)) return false;
                        }
                    }

                    // In the ZLJ branch, flag 24 adds bed toxics (30) and flag 25 adds bedload
                    // toxics (50).
                    if (Flags[24] > 0 && !def_var(nc, ncvar, 30)) return false;
                    if (Flags[25] > 0 && !def_var(nc, ncvar, 50)) return false;
                }
                else
                {
                    // Outside ZLJ, only bed mass (41), mass fraction (43) and surface d50 (44) are
                    // defined, plus bed toxics when flag 24 is set.
                    if (!def_var(nc, ncvar, 41)) return false;
                    if (!def_var(nc, ncvar, 43)) return false;
                    if (!def_var(nc, ncvar, 44)) return false;
                    if (Flags[24] > 0 && !def_var(nc, ncvar, 30)) return false;
                }
            }

            #region Water Quality
            // Water Quality
            for (idtmp = 57; idtmp <= 74; idtmp++)
            {
                // Water-quality ids map to flags by a fixed offset of 32. Id 57 (RPOC) uses
                // Flags[25] and id 74 (FCB) uses Flags[42]. WriteWQ tests the same flags before it
                // writes.
                if (Flags[idtmp - 32] > 0) if (!def_var(nc, ncvar, idtmp)) return false;
            }

            // Algae
            if (Flags[44] > 0)
            {
                if (!def_var(nc, ncvar, 76)) return false;
            }

            // Zooplankton
            if (Flags[45] > 0)
            {
                if (!def_var(nc, ncvar, 77)) return false;
            }

            // Sediment diagenesis
            if (Flags[49] > 0)
            {
                // Flag 49 defines all 39 diagenesis entries, ids 78 to 116, in one block.
                // WriteSedimentDiagenesis writes them all under the same flag.
                for (idtmp = 78; idtmp <= 116; idtmp++)
                    if (!def_var(nc, ncvar, idtmp)) return false;
            }

            // Submerged plants
            if (Flags[46] > 0)
            {
                // Flag 46 defines the four rooted plant entries, ids 117 to 120.
                for (idtmp = 117; idtmp <= 120; idtmp++)
                {
                    if (!def_var(nc, ncvar, idtmp)) return false;
                }
            }
            #endregion

            // Shellfish
            if (Flags[47] > 0)
            {
                // Flag 47 defines the 23 shellfish entries, ids 132 to 154. Shellfish larvae, id
                // 28, is handled separately under flag 48.
                for (idtmp = 132; idtmp <= 154; idtmp++)
                { if (!def_var(nc, ncvar, idtmp)) return false; }
            }

            // Even if no hydraulic structures, set up variables so that can restart
            if (Flags[8] > 0)
            {
                // With flag 8 set, structure inflow and outflow (121, 122) are always defined.
                if (!def_var(nc, ncvar, 121)) return false;
                if (!def_var(nc, ncvar, 122)) return false;

                // Additional hydraulic structure variables
                if (((Boundary)m_model.JsonInputData.boundary_conditions.structurebc).NumberOfTimeSeries > 0 || m_model.JsonInputData.boundary_conditions.structurebc.NumberOfRules > 0)
                {
                    // State, curve, flow, height, width and sill (123 and 125 to 129) are added
                    // only when the structure boundary has time series or rules. The continue
                    // below skips id 124.
                    for (idtmp = 123; idtmp <= 129; idtmp++)
                    {
                        if (idtmp == 124) continue;           // Don't need to save the _units variable
                        if (!def_var(nc, ncvar, idtmp)) return false;
                    }
                }
            }

            // Withdrawal and return structures
            if (Flags[8] > 0)
            {
                // Withdrawal/return state and flow (130, 131) share flag 8 with the hydraulic
                // structures.
                if (!def_var(nc, ncvar, 130)) return false; //131 State of WR at the time the data are written
                if (!def_var(nc, ncvar, 131)) return false; //132 Flow of WR at the time the data are written
            }

            // Wind
            if (Flags[3] > 0)
            {
                // Flag 3 defines wind x and y, ids 13 and 14.
                for (idtmp = 13; idtmp <= 14; idtmp++)
                {
                    if (!def_var(nc, ncvar, idtmp)) return false;
                }
            }

            // Air pressure
            if (Flags[4] > 0 && !def_var(nc, ncvar, NC_VAR_CNT)) return false;

            // status holds only the result of the last time-variable call made above. def_var
            // failures have already returned false before this point.
            return (status == 0);
        }

        /// <summary>
        /// Turns a NetCDF status into a bool. NC_NOERR gives true. Any other status is logged
        /// through LimitedLogger, with msg as prefix followed by the library's error text, and
        /// gives false.
        /// </summary>
        public bool check_err(int status, string msg)
        {
            if (status != (int)NcResult.NC_NOERR)
            {
                LimitedLogger.Log($"{msg}: {NetCdfErrorException.GetError(status)}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// old code try to define the variables
        /// </summary>
        /// <param name="nc"></param>
        /// <returns></returns>
        private bool DefineVars(ref nc_dataset nc)
        {
            // Defines every dimension, the mesh and grid variables, the time-dependent catalogue
            // entries and the drifter tracks, adds the global attributes and leaves define mode.
            // It must run while the new file is still in define mode. nc_create_file relies on it
            // ending with EndDef so that the data writes that follow can succeed.
            int cellcnt = m_model.Grid.Cells.Count;     //ncvar is a new generic list which includes the nc_var class
            // compcnt is the cell count plus 3, so the LCM dimension gets cellcnt + 2 entries; 100
            // cells give an LCM of 102.
            int compcnt = cellcnt + 3;
            int kcnt = m_model.Grid.KC;

            int status;
            int[] dimarray = new int[0];
            //status == 0 means no error.
            status = NetCDFWrapper.nc_def_dim(nc.id, "time", (IntPtr)timecnt, out nc.time_dim);
            // nc_create_file fills nc.nodecnt and nc.cellcnt before it calls this method, so NODE
            // and CELL take those sizes.
            status = NetCDFWrapper.nc_def_dim(nc.id, "NODE", (IntPtr)nc.nodecnt, out nc.node_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "CELL", (IntPtr)nc.cellcnt, out nc.cell_dim);         // Diferentiate this from the current active cells
            // FOUR is the fixed corner count of each quadrilateral cell. The nv, CUV and RSSBC
            // variables all use it.
            status = NetCDFWrapper.nc_def_dim(nc.id, "FOUR", (IntPtr)(4), out nc.cnr_dim);                           //Define corners
            status = NetCDFWrapper.nc_def_dim(nc.id, "LCM", (IntPtr)(compcnt - 1), out nc.lcm_dim);                  //Max cell plus boundary
            // IC and JC are the inclusive column and row spans, IMax-IMin+1 and JMax-JMin+1,
            // computed in nc_create_file.
            status = NetCDFWrapper.nc_def_dim(nc.id, "IC", (IntPtr)(nc.colcnt), out nc.col_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "JC", (IntPtr)(nc.rowcnt), out nc.row_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "KC", (IntPtr)(kcnt), out nc.kc_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "KB", (IntPtr)(m_model.KB), out nc.kb_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NDYE", (IntPtr)(m_model.TracerModule.ClassCount), out nc.dye_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NTOX", (IntPtr)(m_model.ChemFate.ClassCount), out nc.tox_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NSED", (IntPtr)(m_model.NSED), out nc.sed_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NSED2", (IntPtr)(m_model.NSED2), out nc.sed_dim2);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NSND", (IntPtr)(m_model.NSND), out nc.snd_dim);
            // NSXD and NSXD2 both take their size from the total sediment class count, which gives
            // two dimension ids of equal length.
            status = NetCDFWrapper.nc_def_dim(nc.id, "NSXD", (IntPtr)(m_model.SedimentModule.SedOrg.TotalClassCount), out nc.sxd_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NSXD2", (IntPtr)(m_model.SedimentModule.SedOrg.TotalClassCount), out nc.sxd_dim2);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NALG", (IntPtr)(m_model.NALGAE), out nc.nalg_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NZOO", (IntPtr)(m_model.NZOOP), out nc.nzoo_dim);
            // NSHF is defined only when the shellfish module exists. Otherwise nc.nshf_dim keeps
            // whatever value it already held.
            if (m_model.SFLModule != null) status = NetCDFWrapper.nc_def_dim(nc.id, "NSHF", (IntPtr)(m_model.SFLModule.NSF), out nc.nshf_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NQCTL", (IntPtr)(((Boundary<StructureBoundaryGroup>)m_model.JsonInputData.boundary_conditions.structurebc).CellCount), out nc.nqctl_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NQWR", (IntPtr)(((Boundary<WRBoundaryGroup>)m_model.JsonInputData.boundary_conditions.wrbc).CellCount), out nc.NQWR_Dim);
            // NPD takes its size from the drifter count and is defined only when the drifter list
            // exists.
            if (m_model.LPTModule.Drifters != null) status = NetCDFWrapper.nc_def_dim(nc.id, "NPD", (IntPtr)(m_model.LPTModule.Drifters.Count), out nc.lpt_dim);


            // Each dimension call overwrites status, so IsError sees only the status of the last
            // dimension call made.
            if (IsError(status, "Could define dimensions of NetCDF file.")) return false;

            // The scalar mesh variable carries topology attributes that name the node coordinates,
            // the face centres and the nv connectivity table.
            status = NetCDFWrapper.nc_def_var(nc.id, "mesh", NcType.NC_INT, dimarray.Length, dimarray, out nc.nc_msh[0]);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "standard_name", "");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "cf_role", "mesh_topology");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "topology_dimension", 2);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "node_coordinates", "lon lat");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "face_coordinates", "lonc latc");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "face_node_connectivity", "nv");



            dimarray = new int[] { nc.cell_dim, nc.cnr_dim };
            // nv is (CELL, FOUR) and holds 1-based node numbers, as its start_index attribute
            // states.
            status = NetCDFWrapper.nc_def_var(nc.id, "nv", NcType.NC_INT, dimarray.Length, dimarray, out nc.nc_msh[1]);
            // Unlike def_var, the grid variables here call nc_def_var_deflate without first
            // testing whether the deflate level is positive.
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[1], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[1], "long_name", "nodes surrounding element");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[1], "cf_role", "face_node_connnectivity");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[1], "start_index", "1");

            dimarray = new int[] { nc.node_dim };
            // lon and lat run over the NODE dimension, while lonc and latc run over CELL.
            status = NetCDFWrapper.nc_def_var(nc.id, "lon", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_msh[2]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[2], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[2], "standard_name", "longitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[2], "long_name", "nodal longitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[2], "units", "degrees_east");

            status = NetCDFWrapper.nc_def_var(nc.id, "lat", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_msh[3]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[3], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "standard_name", "latitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "long_name", "nodal latitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "units", "degrees_north");

            dimarray = new int[] { nc.cell_dim };                         /*cell index for corners*/
            status = NetCDFWrapper.nc_def_var(nc.id, "lonc", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_msh[4]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[4], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "standard_name", "longitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "long_name", "zonal longitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "units", "degrees_east");

            status = NetCDFWrapper.nc_def_var(nc.id, "latc", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_msh[5]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[5], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[5], "standard_name", "latitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[5], "long_name", "zonal latitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[5], "units", "degrees_north");

            // modified below to writing col, row and cell index variables. These are not used in CF, but are valuable in conjunction with EFDC"s binary cell index
            status = NetCDFWrapper.nc_def_var(nc.id, "cell", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_msh[6]);
            // cell, col and row store the cell number, column and row as floats. This lets a
            // reader link each CELL entry back to grid indices.
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[6], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[6], "long_name", "cell index");

            status = NetCDFWrapper.nc_def_var(nc.id, "col", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_msh[7]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[7], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[7], "long_name", "cell column index");

            status = NetCDFWrapper.nc_def_var(nc.id, "row", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_msh[8]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[8], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[8], "long_name", "cell row index");

            // With a non-standard vertical grid, each cell has its own bottom layer, so layer
            // count, bottom index, sigma and thickness are stored per cell. With the standard
            // grid, one sigma and thickness profile over KC serves every cell.
            if (m_model.Grid.ControlData.GridVertical.Option != VerticalGridOption.Standard)
            {
                dimarray = new int[] { nc.cell_dim };       //can't do this if unstructured since cells are defined by column,row pairs
                // layers and bottom_layer are NC_BYTE variables, so their values must fit in a
                // byte.
                status = NetCDFWrapper.nc_def_var(nc.id, "layers", NcType.NC_BYTE, dimarray.Length, dimarray, out nc.nc_kc);
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_kc, "long_name", "number of vertical layers");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_kc, "coordinates", "latc lonc");

                status = NetCDFWrapper.nc_def_var(nc.id, "bottom_layer", NcType.NC_BYTE, dimarray.Length, dimarray, out nc.nc_kl);
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_kl, "long_name", "index of bottom layers");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_kl, "coordinates", "latc lonc");

                dimarray = new int[] { nc.cell_dim, nc.kc_dim };
                status = NetCDFWrapper.nc_def_var(nc.id, "sigma", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_sig);
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "standard_name", "ocean_sigma_coordinate");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "long_name", "sigma at layer midpoints");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "units", "sigma_level");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "positive", "up");
                // formula_terms links sigma to WSEL for the surface and to the name Bottom for
                // depth.
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "formula_terms", "sigma: sigma eta: WSEL depth: Bottom");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "coordinates", "latc lonc");

                status = NetCDFWrapper.nc_def_var(nc.id, "layer_thickness", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_lyr);
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lyr, "long_name", "water layer thickness");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lyr, "units", "fraction");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lyr, "coordinates", "latc lonc");
            }
            else
            {
                // On the standard grid, sigma and layer_thickness have only the KC dimension.
                dimarray = new int[] { nc.kc_dim };
                status = NetCDFWrapper.nc_def_var(nc.id, "sigma", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_sig);
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "standard_name", "ocean_sigma_coordinate");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "long_name", "sigma at layer midpoints");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "units", "sigma_level");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "positive", "up");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "formula_terms", "sigma: sigma eta: WSEL depth: Bottom");
                // These _Coordinate attributes mark sigma as an upward vertical axis for readers
                // that use them.
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "_CoordinateZisPositive", "up");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "_CoordinateTransformType", "Vertical");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "_CoordinateAxisType", "GeoZ");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "_CoordinateAxes", "sigma");

                status = NetCDFWrapper.nc_def_var(nc.id, "layer_thickness", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_lyr);
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lyr, "long_name", "water layer thickness");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lyr, "units", "fraction");
            }

            dimarray = new int[] { nc.cell_dim, nc.cnr_dim };
            // CUV holds four rotation coefficients per cell. nc_create_file fills them later from
            // CUE, CVE, CUN and CVN.
            status = NetCDFWrapper.nc_def_var(nc.id, "CUV", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_cuv);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_cuv, 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_cuv, "long_name", "cell rotation");

            dimarray = new int[] { nc.lcm_dim, nc.cnr_dim };
            // RSSBC uses the LCM dimension, cellcnt + 2 rows of four edge weights each.
            status = NetCDFWrapper.nc_def_var(nc.id, "RSSBC", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_rssbc);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_rssbc, 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_rssbc, "long_name", "velocity edge weighting");

            dimarray = new int[] { nc.sxd_dim };
            // SEDDIA runs over NSXD, but nc_create_file fills only the first NSED values, and only
            // when sediment is on.
            status = NetCDFWrapper.nc_def_var(nc.id, "SEDDIA", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_seddia);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_seddia, 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_seddia, "long_name", "sediment grain size");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_seddia, "units", "micrometers");


            //time vars variables//
            ncvar = define_nc_vars();

            // The catalogue is built here, after all nc_def_dim calls, because its entries copy
            // the dimension ids. def_time_vars then defines the entries that the flags select.
            if (!def_time_vars(ref nc, 0, ncvar)) return false;

            //LPT
            if (Flags[11] > 0)
            {
                // Flag 11 adds the drifter tracks over (time, NPD). Each track has a fill value,
                // so a drifter without a position in a record reads as missing.
                dimarray = new int[] { nc.time_dim, nc.lpt_dim };

                status = NetCDFWrapper.nc_def_var(nc.id, "trk_lat", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_lpt[1]);
                status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_lpt[1], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "standard_name", "");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "long_name", "drifter latitude");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "units", "degrees_north");
                // valid_min and valid_max are stored as text attributes, not as numbers.
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "valid_min", "-90");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "valid_max", "90");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "grid_mapping", "crs");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "_FillValue", missing_value);

                status = NetCDFWrapper.nc_def_var(nc.id, "trk_lon", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_lpt[0]);
                status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_lpt[0], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "standard_name", "");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "long_name", "drifter longitude");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "units", "degrees_east");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "valid_min", "-180");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "valid_max", "180");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "grid_mapping", "crs");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "_FillValue", missing_value);

                status = NetCDFWrapper.nc_def_var(nc.id, "trk_lev", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_lpt[2]);
                status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_lpt[2], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[2], "standard_name", "");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[2], "long_name", "drifter elevation");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[2], "units", "m");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[2], "grid_mapping", "crs");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[2], "coordinates", "trk_lat trk_lon");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[2], "_CoordinateZisPositive", "up");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[2], "_CoordinateTransformType", "Vertical");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[2], "_CoordinateAxisType", "GeoZ");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[2], "_CoordinateAxes", "lev");
                status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[2], "_FillValue", missing_value);

                // Oil runs add the per-drifter mass entry 155 and the oil volume track in slot 3.
                if (m_model.LPTModule.IsOil())
                {
                    // modified an IF condition.
                    if (!def_var(nc, ncvar, 155)) return false;
                    //DVOL
                    status = NetCDFWrapper.nc_def_var(nc.id, "trk_vol", NcType.NC_FLOAT, dimarray.Length, dimarray, out nc.nc_lpt[3]);
                    status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_lpt[3], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
                    status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "standard_name", "");
                    status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "long_name", "drifter oil volume");
                    status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "units", "m3");
                    status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "grid_mapping", "crs");
                    status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "coordinates", "trk_lat trk_lon");
                    status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "_FillValue", missing_value);
                }
            }

            // A varid of -1 targets NetCDF global attributes, which describe the whole file.
            status = NetCDFWrapper.putAtt(nc.id, -1, "Conventions", "CF-1.4");
            status = NetCDFWrapper.putAtt(nc.id, -1, "Base_date", m_model.JsonInputData.RunControl.Timing.BaseDateString);


            status = NetCDFWrapper.putAtt(nc.id, -1, "Project", m_model.ProjectTitle);

            // Coordinate systems
            string utm_zone = $"UTM Zone {Math.Abs(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone)}" + (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone > 0 ? " Northern Hemisphere" : " Southern Hemisphere");
            // The zone string uses the absolute value of the zone and its sign for the hemisphere.
            // Zone 17 gives UTM Zone 17 Northern Hemisphere, -17 gives the Southern form, and 0
            // also reads Southern.
            status = NetCDFWrapper.putAtt(nc.id, -1, "utm_zone", utm_zone);

            // Only the status of the utm_zone call reaches this check.
            if (IsError(status, "Could put global atrribute of NetCDF file.")) return false;

            // Leaves define mode so that nc_create_file can write data. The result of EndDef is
            // not checked.
            NetCDFWrapper.EndDef(nc.id);

            // status still holds the utm_zone result here, so this repeats the check above.
            return status == (int)NcResult.NC_NOERR;
        }

        #endregion

        #region EXPORT

        /// <summary>
        /// Creates a NetCDF-4 file, derives node and cell-centre coordinates from the grid and
        /// defines everything through DefineVars. It then writes the static arrays: connectivity,
        /// coordinates, cell indices, vertical profile, rotation, edge weights and grain sizes. It
        /// returns false at the first failure, and WriteNetCDF then closes the file as failed.
        /// </summary>
        private bool nc_create_file(string filename)
        {
            int cellcnt = m_model.Grid.Cells.Count;
            int kcnt = m_model.Grid.KC;

            nc.id = NetCDFWrapper.Create(filename, EVRALIX.Common.DataFormats.CreateMode.NetCDF4);
            // A negative id means the library could not create the file. The wrapper's error text
            // is sent to the diagnostic panel.
            if (nc.id < 0)
            {
                IODiagnostic.Instance.SetText($"Could not create netcdf file. {NetCDFWrapper.ErrorMessage}", true);
                return false;
            }

            nc.cellcnt = cellcnt;
            // The column and row spans are inclusive, so IMin 3 and IMax 7 give 5 columns.
            nc.colcnt = m_model.Grid.IMax - m_model.Grid.IMin + 1;
            nc.rowcnt = m_model.Grid.JMax - m_model.Grid.JMin + 1;

            // These arrays have one more row and column than the grid because cell corners sit on
            // a (rowcnt+1) by (colcnt+1) lattice. Each slot sums the corner coordinates that
            // neighbouring cells contribute, and ccount counts the contributions.
            float[,] cellx = new float[nc.rowcnt + 1, nc.colcnt + 1];
            float[,] celly = new float[nc.rowcnt + 1, nc.colcnt + 1];
            int[,] ccount = new int[nc.rowcnt + 1, nc.colcnt + 1];

            int[][] nv = null;
            ArrayResize.Resize2D(ref nv, nc.cellcnt, 4);
            double lat, lon;

            // node calcs
            int iCell, iRow, iCol, iRow2, iCol2, i, iCount;
            int iNode = 0;

            float[] els = new float[nc.cellcnt];
            float[] rls = new float[nc.cellcnt];
            float[] cls = new float[nc.cellcnt];

            // Node variables
            for (iCell = 0; iCell < cellcnt; iCell++)
            {
                // Column and row are shifted to zero-based lattice positions. iCol2 and iRow2
                // shift back to grid numbering for the Cell lookup.
                Cell c = m_model.Grid.Cells[iCell];
                iCol = c.Col - m_model.Grid.IMin;
                iRow = c.Row - m_model.Grid.JMin;
                iCol2 = iCol + m_model.Grid.IMin;
                iRow2 = iRow + m_model.Grid.JMin;

                // A corner shared by up to four cells is summed from each of them and averaged
                // later. The shared lattice point therefore becomes one node even when neighbours
                // store slightly different corner positions.
                Cell cell = m_model.Grid.Cell(iCol2, iRow2);
                if (cell != null)
                {
                    // Corners are placed by position: Nodes[0] at (row, col), Nodes[1] at (row+1,
                    // col), Nodes[2] at (row+1, col+1) and Nodes[3] at (row, col+1).
                    cellx[iRow, iCol] += (float)cell.Nodes[0].Item1;
                    celly[iRow, iCol] += (float)cell.Nodes[0].Item2;
                    ccount[iRow, iCol]++;
                    cellx[iRow + 1, iCol] += (float)cell.Nodes[1].Item1;
                    celly[iRow + 1, iCol] += (float)cell.Nodes[1].Item2;
                    ccount[iRow + 1, iCol]++;
                    cellx[iRow + 1, iCol + 1] += (float)cell.Nodes[2].Item1;
                    celly[iRow + 1, iCol + 1] += (float)cell.Nodes[2].Item2;
                    ccount[iRow + 1, iCol + 1]++;
                    cellx[iRow, iCol + 1] += (float)cell.Nodes[3].Item1;
                    celly[iRow, iCol + 1] += (float)cell.Nodes[3].Item2;
                    ccount[iRow, iCol + 1]++;
                }
                // Cell numbers are stored as ID + 1.
                els[iCell] = c.ID + 1;
                cls[iCell] = iCol2;
                rls[iCell] = iRow2;
            }

            nc.nodecnt = 0;
            var projection = m_model.GetProjection();
            // Nodes are numbered column by column with rows inner, counting only lattice points
            // that some cell touches. After averaging and projection, ccount is reused to hold the
            // 1-based node number, so 0 still means no node. For a single cell, points (row 0, col
            // 0), (1, 0), (0, 1) and (1, 1) become nodes 1 to 4.
            for (iCol = 0; iCol <= nc.colcnt; iCol++) for (iRow = 0; iRow <= nc.rowcnt; iRow++) if (ccount[iRow, iCol] > 0)
                    {
                        // Each position is averaged by dividing the summed coordinates by the
                        // number of contributing corners, then converted to geographic coordinates
                        // with the model projection.
                        Projection.ToGeo(projection, cellx[iRow, iCol] / ccount[iRow, iCol], celly[iRow, iCol] / ccount[iRow, iCol], out lat, out lon);
                        cellx[iRow, iCol] = (float)lat;
                        celly[iRow, iCol] = (float)lon;
                        nc.nodecnt++;
                        ccount[iRow, iCol] = nc.nodecnt;
                    }
            float[] lons = new float[nc.nodecnt];
            float[] lats = new float[nc.nodecnt];
            float[] lonc = new float[nc.cellcnt];
            float[] latc = new float[nc.cellcnt];

            // Copies each numbered node into the node arrays at position number minus 1. Lattice
            // points with no node are skipped.
            for (iCol = 0; iCol <= nc.colcnt; iCol++) for (iRow = 0; iRow <= nc.rowcnt; iRow++)
                {
                    iNode = ccount[iRow, iCol] - 1;
                    if (iNode >= 0)
                    {
                        lons[iNode] = cellx[iRow, iCol];
                        lats[iNode] = celly[iRow, iCol];
                    }
                }

            for (int iCellTemp = 0; iCellTemp < cellcnt; iCellTemp++)
            {
                Cell c = m_model.Grid.Cells[iCellTemp];
                iCol = c.Col - m_model.Grid.IMin;
                iRow = c.Row - m_model.Grid.JMin;

                // nv lists the corners as (row, col), (row, col+1), (row+1, col+1), (row+1, col),
                // using the node numbers left in ccount. In the single-cell example above this
                // gives 1, 3, 4, 2.
                nv[iCellTemp][0] = ccount[iRow, iCol];
                nv[iCellTemp][1] = ccount[iRow, iCol + 1];
                nv[iCellTemp][2] = ccount[iRow + 1, iCol + 1];
                nv[iCellTemp][3] = ccount[iRow + 1, iCol];

                lonc[iCellTemp] = 0.0f;
                latc[iCellTemp] = 0.0f;
                iCount = 0;
                // The cell centre is the plain mean of its four node values. iCount always reaches
                // 4 here, so the division always runs.
                for (i = 0; i < 4; i++)
                {
                    iNode = nv[iCellTemp][i] - 1;
                    lonc[iCellTemp] += lons[iNode];
                    latc[iCellTemp] += lats[iNode];
                    iCount++;
                }
                if (iCount > 0)
                {
                    lonc[iCellTemp] /= iCount;
                    latc[iCellTemp] /= iCount;
                }
            }


            // Definitions must come first. The writes below need the variable ids that DefineVars
            // records, and they need the file to be out of define mode.
            if (!DefineVars(ref nc)) return false;

            // nv has no time axis, so the int[][] overload writes it from start (0,0), one row of
            // four node numbers per cell.
            if (!write_cell_1d(nc.id, nc.nc_msh[1], nv, 4, "nv")) return false;

            if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[2], lons), "lon")) return false;
            if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[3], lats), "lat")) return false;
            if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[4], lonc), "lonc")) return false;
            if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[5], latc), "latc")) return false;
            if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[6], els), "L")) return false;
            if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[7], cls), "I")) return false;
            if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[8], rls), "J")) return false;


            if (m_model.Grid.ControlData.GridVertical.Option != VerticalGridOption.Standard)
            {

                float[] kls = new float[cellcnt];
                float[] kcs = new float[cellcnt];
                float[][] dzc = new float[cellcnt][];
                float[][] dzk = new float[cellcnt][];

                for (int iCellTemp = 0; iCellTemp < cellcnt; iCellTemp++)
                {
                    Cell c = m_model.Grid.Cells[iCellTemp];
                    // kcs is the number of active layers, KC - KL + 1; with KC 5 and KL 3 a cell
                    // has 3 layers. kls stores KL itself.
                    kcs[iCellTemp] = kcnt - c.KL + 1;
                    kls[iCellTemp] = c.KL;
                    float tmp = 0f;
                    dzc[iCellTemp] = new float[kcnt];
                    dzk[iCellTemp] = new float[kcnt];
                    // Layers below the bottom layer KL get missing_value in both the sigma array
                    // and the thickness array.
                    for (i = 0; i < c.KL - 1; i++)
                    {
                        dzc[iCellTemp][i] = missing_value;
                        dzk[iCellTemp][i] = missing_value;
                    }
                    // Sigma is the running sum of layer thicknesses up to each layer's midpoint,
                    // from the bottom layer upward. Thicknesses 0.2, 0.3 and 0.5 give sigma values
                    // 0.1, 0.35 and 0.75.
                    for (i = c.KL - 1; i < kcnt; i++)
                    {
                        tmp += m_model.Grid.DZCK(c.ID - 1, (int)i, 1f);
                        dzc[iCellTemp][i] = tmp - (0.5f * m_model.Grid.DZCK(c.ID - 1, (int)i, 1f));
                        dzk[iCellTemp][i] = m_model.Grid.DZCK(c.ID - 1, (int)i, 1f);
                    }
                }

                if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_kl, kls), "kl")) return false;
                if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_kc, kcs), "kc")) return false;
                // The id-based write_cell_2d writes the whole (cell, KC) array from start (0,0),
                // with no time index.
                if (!write_cell_2d(nc.id, nc.nc_sig, dzc, kcnt, "dz")) return false;
                if (!write_cell_2d(nc.id, nc.nc_lyr, dzk, kcnt, "lyr")) return false;
            }
            else
            {
                // On the standard grid, the same midpoint rule runs once over GlobalDzc, and the
                // raw thicknesses are written as layer_thickness.
                float[] sigma = new float[kcnt];
                float dzc = 0;

                for (i = 0; i < kcnt; i++)
                {
                    dzc += m_model.Grid.ControlData.GridVertical.GlobalDzc[i];
                    sigma[i] = dzc - (0.5f * m_model.Grid.ControlData.GridVertical.GlobalDzc[i]);
                }

                if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_sig, sigma), "sig")) return false;
                if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_lyr, m_model.Grid.ControlData.GridVertical.GlobalDzc), "lyr")) return false;
            }

            float[][] value2d = null;

            // Each rotation row holds CUE, CVE, CUN and CVN for one cell, in that order, for the
            // CUV variable.
            ArrayResize.Resize2D(ref value2d, m_model.Grid.LC, 4);
            for (int iCellTemp = 0; iCellTemp < cellcnt; iCellTemp++)
            {
                Cell c = m_model.Grid.Cells[iCellTemp];
                value2d[iCellTemp][0] = c.CUE;
                value2d[iCellTemp][1] = c.CVE;
                value2d[iCellTemp][2] = c.CUN;
                value2d[iCellTemp][3] = c.CVN;
            }

            if (!write_cell_2d(nc.id, nc.nc_cuv, value2d, 4, "CUV")) return false;

            // Edge weights are written only when velocity output is present. Otherwise RSSBC is
            // left unwritten.
            OutputVel outputVel = m_model.Results.OutputVel;
            if (outputVel != null)
            {
                // Source arrays are read from index 1 through cellcnt + 2 into rows 0 to cellcnt +
                // 1. For 100 cells, that is indices 1 to 102 into rows 0 to 101.
                int ictmp = cellcnt + 3;
                ArrayResize.Resize2D(ref value2d, ictmp - 1, 4);
                for (int iCounter = 1; iCounter < ictmp; iCounter++)
                {
                    value2d[iCounter - 1][0] = outputVel.RSSBCE[iCounter];
                    value2d[iCounter - 1][1] = outputVel.RSSBCW[iCounter];
                    value2d[iCounter - 1][2] = outputVel.RSSBCN[iCounter];
                    value2d[iCounter - 1][3] = outputVel.RSSBCS[iCounter];
                }
                if (!write_cell_2d(nc.id, nc.nc_rssbc, value2d, 4, "rssbc")) return false;
            }

            // Grain sizes are written only when sediment is on, NSED is positive and a class list
            // exists. The first NSED effective diameters go to the start of SEDDIA.
            if (m_model.IsSedimentOn && m_model.NSED > 0 && m_model.SedimentModule.Classes != null && m_model.SedimentModule.Classes.Count > 0)
            {
                float[] seddia = new float[m_model.NSED];
                for (i = 0; i < m_model.NSED; i++)
                    seddia[i] = (float)m_model.SedimentModule.Classes[i].EffectiveDiameter;
                if (!check_err(NetCDFWrapper.PutVar(nc.id, nc.nc_seddia, new int[] { 0 }, new int[] { seddia.Length }, seddia), "Error SEDDIA")) return false;
            }

            return true;
        }
        /// <summary>
        /// NetCDF function for exporting volume fluxes
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="writeGrid"></param>
        /// <returns></returns>
        private int nc_create_hf_file(string filename, bool writeGrid)
        {
            // Creates a file with dimensions, cell index and coordinate variables, a name table
            // and the same time-dependent catalogue, then leaves define mode. It returns the file
            // id on success and -1 when the file cannot be created. When the dimension or global
            // attribute check fails, it returns that failing status. The result of def_time_vars
            // is not checked.
            nc.id = NetCDFWrapper.Create(filename, EVRALIX.Common.DataFormats.CreateMode.NetCDF4);
            if (nc.id < 0)
            {
                IODiagnostic.Instance.SetText($"Could not create netcdf file. {NetCDFWrapper.ErrorMessage}", true);
                return -1;
            }
            // Here the time dimension is named TIME, not time as in DefineVars.
            int status = NetCDFWrapper.nc_def_dim(nc.id, "TIME", (IntPtr)timecnt, out nc.time_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "KC", (IntPtr)(m_model.Grid.KC), out nc.kc_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "KB", (IntPtr)(m_model.KB), out nc.kb_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NDYE", (IntPtr)(m_model.TracerModule.ClassCount), out nc.dye_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NTOX", (IntPtr)(m_model.ChemFate.ClassCount), out nc.tox_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NSED", (IntPtr)(m_model.NSED), out nc.sed_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NSED2", (IntPtr)(m_model.NSED2), out nc.sed_dim2);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NSND", (IntPtr)(m_model.NSND), out nc.snd_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NSXD", (IntPtr)(m_model.SedimentModule.SedOrg.TotalClassCount), out nc.sxd_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NSXD2", (IntPtr)(m_model.SedimentModule.SedOrg.TotalClassCount), out nc.sxd_dim2);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NALG", (IntPtr)(m_model.NALGAE), out nc.nalg_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NZOO", (IntPtr)(m_model.NZOOP), out nc.nzoo_dim);
            if (m_model.SFLModule != null) status = NetCDFWrapper.nc_def_dim(nc.id, "NSHF", (IntPtr)(m_model.SFLModule.NSF), out nc.nshf_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NQCTL", (IntPtr)(((Boundary<StructureBoundaryGroup>)m_model.JsonInputData.boundary_conditions.structurebc).CellCount), out nc.nqctl_dim);
            status = NetCDFWrapper.nc_def_dim(nc.id, "NQWR", (IntPtr)(((Boundary<WRBoundaryGroup>)m_model.JsonInputData.boundary_conditions.wrbc).CellCount), out nc.NQWR_Dim);

            if (IsError(status, "Could define dimensions of NetCDF file.")) return status;

            int[] dimid = new int[] { nc.cell_dim };
            // Mesh slots are reused with a different meaning from the main file: 0 cell, 1 col, 2
            // row, 3 lon, 4 lat and 5 name. lon and lat are integer variables in this file.
            status = NetCDFWrapper.nc_def_var(nc.id, "cell", NcType.NC_INT, dimid.Length, dimid, out nc.nc_msh[0]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[0], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "long_name", "cell index");

            status = NetCDFWrapper.nc_def_var(nc.id, "col", NcType.NC_INT, dimid.Length, dimid, out nc.nc_msh[1]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[1], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[1], "long_name", "cell column index");

            status = NetCDFWrapper.nc_def_var(nc.id, "row", NcType.NC_INT, dimid.Length, dimid, out nc.nc_msh[2]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[2], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[2], "long_name", "cell row index");

            status = NetCDFWrapper.nc_def_var(nc.id, "lon", NcType.NC_INT, dimid.Length, dimid, out nc.nc_msh[3]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[3], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "standard_name", "longitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "long_name", "longitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "units", "degrees_east");

            status = NetCDFWrapper.nc_def_var(nc.id, "lat", NcType.NC_INT, dimid.Length, dimid, out nc.nc_msh[4]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[4], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "standard_name", "latitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "long_name", "latitude");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "units", "degrees_north");

            // The name table is a character array over the cell dimension and name_dim, holding
            // one fixed-length name per flux source.
            dimid = new int[] { nc.cell_dim, nc.name_dim };             //Index for the cell and name of the flux source
            status = NetCDFWrapper.nc_def_var(nc.id, "name", NcType.NC_CHAR, dimid.Length, dimid, out nc.nc_msh[5]);
            status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[5], 1, 1, m_model.JsonInputData.Linkages.NetcdfOut.Deflev);
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[5], "standard_name", "name");
            status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[5], "long_name", "name");

            ncvar = define_nc_vars();
            def_time_vars(ref nc, 0, ncvar);
            status = NetCDFWrapper.putAtt(nc.id, -1, "Conventions", "CF-1.4");
            // Base_date is formatted here with StringConstants.FormatDate, while DefineVars uses
            // BaseDateString.
            status = NetCDFWrapper.putAtt(nc.id, -1, "Base_date", m_model.JsonInputData.RunControl.Timing.BaseDate.ToString(StringConstants.FormatDate));
            status = NetCDFWrapper.putAtt(nc.id, -1, "Project", m_model.ProjectTitle);

            // Coordinate systems
            string utm_zone = $"UTM Zone {Math.Abs(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone)}" + (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone > 0 ? " Northern Hemisphere" : " Southern Hemisphere");
            status = NetCDFWrapper.putAtt(nc.id, -1, "utm_zone", utm_zone);

            if (IsError(status, "Could put global atrribute of NetCDF file.")) return status;

            NetCDFWrapper.EndDef(nc.id);
            return nc.id;
        }

        /// <summary>
        /// Writes one file for the whole period or, when isDaily is set, one file per calendar day.
        /// step sets the stride through the stored time steps. Returns false as soon as a daily
        /// file fails, leaving the later days unwritten.
        /// </summary>
        public bool ExportNetCDF(string filename, DateTime start, DateTime end, bool isDaily, int step)
        {

            m_OutStep = step;
            bool ret = true;
            string dir = Path.GetDirectoryName(filename);
            // The target folder is created first, so every daily file can be placed beside the
            // given name.
            CommonLib.CreateDirectory(dir);

            if (isDaily)
            {
                string baseFilename = Path.GetFileNameWithoutExtension(filename);
                // Days run from midnight of the start day while they are earlier than end. The
                // first day begins at start and the day containing end stops at end; other days
                // run midnight to midnight. Start 1 Jan 06:00 and end 3 Jan 12:00 give three
                // files: 1 Jan 06:00 to 2 Jan, 2 Jan to 3 Jan, and 3 Jan to 12:00. An end at
                // exactly midnight on 3 Jan gives two files.
                for (DateTime date = new DateTime(start.Year, start.Month, start.Day); date < end; date = date.AddDays(1))
                {
                    DateTime dateStart = (date.Year == start.Year && date.Month == start.Month && date.Day == start.Day) ? start : date;
                    DateTime dateEnd = (date.Year == end.Year && date.Month == end.Month && date.Day == end.Day) ? end : date.AddDays(1);

                    // Each daily file is named by the number of days from the base date. With a
                    // base of 1 Jan at midnight, the 10 Jan file is name-9.nc. A base date with a
                    // time of day makes this suffix fractional.
                    string file = Path.Combine(dir, $"{baseFilename}-{(date.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate)).TotalDays}.nc");
                    ret = WriteNetCDF(file, dateStart, dateEnd);
                    if (!ret) return ret;
                }
            }
            else
            {
                ret = WriteNetCDF(filename, start, end);
            }

            // The escape flag is cleared only on this path. An early return from a failed daily
            // file leaves it unchanged.
            Utilities.isEscape = false;

            return ret;
        }

        /// <summary>
        /// Replaces any existing file, then creates, fills and closes one file. Close receives
        /// false when creation or writing failed and true otherwise, and its result is returned.
        /// </summary>
        private bool WriteNetCDF(string filename, DateTime from, DateTime to)
        {

            // nc_create_file creates a new file at this path, so any existing file is deleted
            // first. A locked file stops the export with a message.
            if (File.Exists(filename))
            {
                try
                {
                    File.Delete(filename);
                }
                catch (Exception ex)
                {
                    IODiagnostic.Instance.SetText("Could not delete " + filename + " .Maybe this file is in use by another program.\n" + ex.Message, true);
                    return false;
                }
            }

            // Create the file
            if (!nc_create_file(filename))
                return Close(nc.id, false);

            //Update Viewer Cache
            OutputFiles(true);

            if (!WriteParameters(from, to))
                return Close(nc.id, false);

            return Close(nc.id, true);
        }

        /// <summary>
        /// Writes one double into a time-only variable at the current record nc.time_idx. It is
        /// used for DELT and for the time coordinate.
        /// </summary>
        private bool nc_write_val(nc_dataset nc, int varid, double value, string msg)
        {
            int status;
            int[] st = new int[1];
            int[] cnt = new int[1];
            st[0] = nc.time_idx;
            cnt[0] = 1;
            status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, value);
            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Writes one value per cell into a (time, cell) variable at record nc.time_idx, taking the
        /// count from the array length. A null array writes nothing and counts as success.
        /// </summary>
        private bool write_cell_1d(nc_dataset nc, int varid, int[] values, string msg)
        {
            if (values == null) return true;
            int cellcnt = values.Length;

            int[] st = new int[] { nc.time_idx, 0 };
            int[] cnt = new int[] { 1, cellcnt };
            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Float form of the per-cell record writer. WriteLPT also uses it for drifter tracks,
        /// where the second axis is the drifter dimension instead of cells.
        /// </summary>
        private bool write_cell_1d(nc_dataset nc, int varid, float[] values, string msg)
        {
            if (values == null) return true;
            int cellcnt = values.Length;

            int[] st = new int[] { nc.time_idx, 0 };
            int[] cnt = new int[] { 1, cellcnt };
            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }


        /// <summary>
        /// Double form of the per-cell record writer. Unlike the int and float overloads, it has no
        /// null check.
        /// </summary>
        private bool write_cell_1d(nc_dataset nc, int varid, double[] values, string msg)
        {
            int cellcnt = values.Length;

            int[] st = new int[] { nc.time_idx, 0 };
            int[] cnt = new int[] { 1, cellcnt };

            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Writes a static (cell, nk) integer table with no time axis, flattening rows cell by
        /// cell. The row count comes from Grid.LC, not from the array length.
        /// </summary>
        private bool write_cell_1d(int id, int varid, int[][] array2d, int nk, string msg)
        {
            if (array2d == null) return true;
            int cellcnt = m_model.Grid.LC;
            int[] values = new int[cellcnt * nk];

            int idx = 0;
            for (int iCell = 0; iCell < cellcnt; iCell++)
                for (int i = 0; i < nk; i++)
                {
                    values[idx++] = array2d[iCell][i];
                }

            int[] st = new int[] { 0, 0 };
            int[] cnt = new int[] { cellcnt, nk };
            int status = NetCDFWrapper.PutVar(id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);

        }

        /// <summary>
        /// Writes the first value of each cell's row as one (time, cell) record. The diagenesis
        /// writer passes in one G-class slice at a time.
        /// </summary>
        private bool write_cell_sd(nc_dataset nc, int varid, float[][] array2d, string msg)
        {
            if (array2d == null) return true;
            int cellcnt = m_model.Grid.LC;
            float[] values = new float[cellcnt];

            int idx = 0;
            for (int iCell = 0; iCell < cellcnt; iCell++)
            {
                values[idx++] = array2d[iCell][0];
            }

            int[] st = new int[] { nc.time_idx, 0 };
            int[] cnt = new int[] { 1, cellcnt };
            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Takes element [0][cell][0] for each cell (the first component and the first layer) and
        /// writes it as one (time, cell) record.
        /// </summary>
        private bool write_cell_1d(nc_dataset nc, int varid, float[][][] array3d, string msg)
        {
            if (array3d == null) return true;
            int cellcnt = m_model.Grid.LC;
            float[] values = new float[cellcnt];

            int idx = 0;
            for (int iCell = 0; iCell < cellcnt; iCell++)
            {
                values[idx++] = array3d[0][iCell][0];
            }

            int[] st = new int[] { nc.time_idx, 0 };
            int[] cnt = new int[] { 1, cellcnt };
            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Static counterpart of the layered writer. It writes (cell, nk) from start (0,0) with no
        /// time axis, and is used for sigma, thickness, CUV and RSSBC.
        /// </summary>
        private bool write_cell_2d(int id, int varid, float[][] array2d, int nk, string msg)
        {
            if (array2d == null) return true;
            int cellcnt = m_model.Grid.LC;
            float[] values = new float[cellcnt * nk];

            int idx = 0;
            for (int iCell = 0; iCell < cellcnt; iCell++)
                for (int i = 0; i < nk; i++)
                {
                    values[idx++] = array2d[iCell][i];
                }

            int[] st = new int[] { 0, 0 };
            int[] cnt = new int[] { cellcnt, nk };
            int status = NetCDFWrapper.PutVar(id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);

        }

        /// <summary>
        /// Writes one (time, cell, nk) record at nc.time_idx. A row shorter than nk fills only its
        /// own length and leaves zeros, so a row of 2 values with nk 4 gives a, b, 0, 0.
        /// </summary>
        private bool write_cell_2d(nc_dataset nc, int varid, float[][] array2d, int nk, string msg)
        {
            if (array2d == null) return true;

            int cellcnt = m_model.Grid.LC;
            float[] values = new float[cellcnt * nk];

            for (int iCell = 0; iCell < cellcnt; iCell++)
                for (int i = 0; i < nk && i < array2d[iCell].Length; i++) // the array passed in may be less than nk (3d laynum).  Its okay to leave the defaul=0 rest of values
                {
                    values[iCell * nk + i] = array2d[iCell][i];
                }

            int[] st = new int[] { nc.time_idx, 0, 0 };
            int[] cnt = new int[] { 1, cellcnt, nk };

            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Integer form of the layered record writer. Each row must hold at least nk entries.
        /// </summary>
        private bool write_cell_2d(nc_dataset nc, int varid, int[][] array2d, int nk, string msg)
        {
            if (array2d == null) return true;
            int cellcnt = m_model.Grid.LC;
            int[] values = new int[cellcnt * nk];

            int idx = 0;
            for (int iCell = 0; iCell < cellcnt; iCell++)
                for (int i = 0; i < nk; i++)
                {
                    values[idx++] = array2d[iCell][i];
                }

            int[] st = new int[] { nc.time_idx, 0, 0 };
            int[] cnt = new int[] { 1, cellcnt, nk };

            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Writes a water-column record over (time, cell, nk), replacing layers below the cell's
        /// bottom layer KL with missing_value. With KL 3 and nk 5, layers 0 and 1 are missing and
        /// layers 2 to 4 come from the array.
        /// </summary>
        private bool write_wc_2d(nc_dataset nc, int varid, float[][] array2d, int nk, string msg)
        {
            if (array2d == null) return true;
            int cellcnt = m_model.Grid.LC;

            float[] values = new float[cellcnt * nk];

            int idx = 0;
            for (int iCell = 0; iCell < cellcnt; iCell++)
            {
                int kl = m_model.Grid.Cells[iCell].KL;
                for (int i = 0; i < nk; i++)
                {
                    values[idx++] = i < kl - 1 ? missing_value : array2d[iCell][i];
                }
            }

            int[] st = new int[] { nc.time_idx, 0, 0 };
            int[] cnt = new int[] { 1, cellcnt, nk };

            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Component-major form of the water-column writer. Values are laid out by component, then
        /// cell, then layer, which matches layout 6's (time, comp, cell, layer). Layers below KL
        /// are masked the same way.
        /// </summary>
        private bool write_wc_3d(nc_dataset nc, int varid, float[][][] array3d, int nk, int ncmp, string msg)
        {
            if (array3d == null) return true;
            int cellcnt = m_model.Grid.LC;

            float[] values = new float[cellcnt * nk * ncmp];

            int idx = 0;
            for (int icmp = 0; icmp < ncmp; icmp++)
                for (int iCell = 0; iCell < cellcnt; iCell++)
                {
                    int kl = m_model.Grid.Cells[iCell].KL;
                    for (int i = 0; i < nk; i++)
                    {
                        values[idx++] = i < kl - 1 ? missing_value : array3d[icmp][iCell][i];
                    }
                }

            int[] st = new int[] { nc.time_idx, 0, 0, 0 };
            int[] cnt = new int[] { 1, ncmp, cellcnt, nk };

            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Writes a (time, comp, cell, nk) record without masking. The nk argument is replaced by
        /// the length of the first row, so a caller passing KB while the data holds one value per
        /// cell writes nk 1. Returns true without writing when the outer array, the first component
        /// or the first cell row is null.
        /// </summary>
        private bool write_cell_3d(nc_dataset nc, int varid, float[][][] array3d, int nk, int ncmp, string msg)
        {
            if (array3d == null || array3d[0] == null || array3d[0][0] == null) return true;

            nk = array3d[0][0].Length;
            int cellcnt = m_model.Grid.LC;

            float[] values = new float[cellcnt * nk * ncmp];

            int idx = 0;
            for (int icmp = 0; icmp < ncmp; icmp++)
                for (int iCell = 0; iCell < cellcnt; iCell++)
                    for (int i = 0; i < nk; i++)
                    {
                        values[idx++] = array3d[icmp][iCell][i];
                    }

            int[] st = new int[] { nc.time_idx, 0, 0, 0 };
            int[] cnt = new int[] { 1, ncmp, cellcnt, nk };

            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Writes one bed value per cell, taken from the layer named by the 1-based top index KBT.
        /// A null KBT, or an index past the end of the row, falls back to layer 0; for example, KBT
        /// 3 with a row of 2 reads index 0.
        /// </summary>
        private bool write_bed_2d(nc_dataset nc, int varid, int[] KBT, float[][] array2d, string msg)
        {
            if (array2d == null) return true;
            int cellcnt = m_model.Grid.LC;

            float[] values = new float[cellcnt];

            int idx = 0;
            for (int iCell = 0; iCell < cellcnt; iCell++)
            {
                int kb = KBT == null ? 0 : KBT[iCell] - 1;
                if (kb >= array2d[iCell].Length) kb = 0;
                values[idx++] = array2d[iCell][kb];
            }
            int[] st = new int[] { nc.time_idx, 0 };
            int[] cnt = new int[] { 1, cellcnt };
            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Writes a (time, comp, cell, KB) bed record. When fewer component arrays are supplied
        /// than ncmp asks for, only those are written: asking for 3 with 2 present gives a count of
        /// 2.
        /// </summary>
        private bool write_bed_3d(nc_dataset nc, int varid, float[][][] array3d, int KB, int ncmp, string msg)
        {
            if (array3d == null) return true;

            int cellcnt = m_model.Grid.LC;

            if (array3d.Length < ncmp) ncmp = array3d.Length;

            float[] values = new float[cellcnt * ncmp * KB];

            int idx = 0;
            for (int icmp = 0; icmp < ncmp; icmp++)
                for (int iCell = 0; iCell < cellcnt; iCell++)
                    for (int i = 0; i < KB; i++)
                    {
                        values[idx++] = array3d[icmp][iCell][i];
                    }

            int[] st = new int[] { nc.time_idx, 0, 0, 0 };
            int[] cnt = new int[] { 1, ncmp, cellcnt, KB };

            int status = NetCDFWrapper.PutVar(nc.id, varid, st, cnt, values);

            return check_err(status, "Error " + msg);
        }

        /// <summary>
        /// Loops through model results write a nc file for each time series.
        /// parameter is instead written a field at a time for each time series
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        private bool WriteParameters(DateTime from, DateTime to)
        {
            // Selects the stored times between from and to, clamps the last index to the stored
            // range, and writes every m_OutStep-th step as consecutive records.
            int iStart, iEnd;
            FindTimes(m_model.Results.Times, from, to, out iStart, out iEnd);
            if (iEnd >= m_model.Results.Times.Length)
                iEnd = m_model.Results.Times.Length - 1;
            // end is the record count used for progress. Indices 10 to 29 with step 2 give 20 / 2
            // = 10 records, written for iT 10, 12, and so on up to 28.
            var end = (iEnd - iStart + 1) / m_OutStep;

            // report progress
            IODiagnostic.Instance.Reset(end);
            double timeValue;
            for (var iT = iStart; iT <= iEnd; iT += m_OutStep)
            {
                // On cancellation the method returns false, so the caller closes the file as
                // incomplete and writes no further daily files.
                if (backgroundWorker.CancellationPending)
                {
                    iT--;
                    return false;
                }
                timeValue = m_model.Results.Times[iT];
                // Depth is read once per step and passed to nc_write.
                float[] depth = m_model.Results.GetWaterDepth(timeValue, iT, null);

                // Records are counted from iStart, so numbering restarts at 0 in each file. With
                // iStart 10 and step 2, iT 14 is record 2.
                nc.time_idx = (iT - iStart) / m_OutStep;
                string m_text = "Write parameters successfully";

                // The last step shows the plain success text. Earlier steps show the percentage
                // done and the snapshot counter.
                if (iT < iEnd)
                {
                    m_text = $"Complete: {(float)nc.time_idx / end * 100:F1}%";
                    m_text += $" Loading Snapshot: {nc.time_idx.ToString("F0")} of {end.ToString("F0")}, Time: {timeValue:F6} of {m_model.Results.Times[iEnd]:F6}";
                }
                IODiagnostic.Instance.SetText(m_text, false);
                IODiagnostic.Instance.SetProgress(nc.time_idx + 1, end);
                m_error = "";

                // Any writer failure stops the loop, and the caller then closes the file as
                // failed.
                if (!nc_write(timeValue, iT, iStart, depth))
                    return false;
            }

            return true;
        }
        /// <summary>
        ///wsel
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteWSEL(double timeValue, int iT)
        {
            // Writes the three per-cell surface fields into slots 0, 1 and 2, which hold catalogue
            // ids 1 to 3. The array allocated here is replaced by each getter's result.
            int cellcnt = m_model.Grid.LC;
            float[] values = new float[cellcnt];

            // bottom elevation
            values = m_model.Results.GetBottomElevation(timeValue, iT, null);
            if (!write_cell_1d(nc, nc.idx[0], values, "Zb")) return false;

            // depth
            values = m_model.Results.GetWaterDepth(timeValue, iT, null);
            if (!write_cell_1d(nc, nc.idx[1], values, "HP")) return false;

            // Surface
            values = m_model.Results.GetWaterElevation(timeValue, iT);
            if (!write_cell_1d(nc, nc.idx[2], values, "WSEL")) return false;

            return true;
        }
        /// <summary>
        /// wind
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteWind(double timeValue, int iT)
        {
            // When flag 3 is set, the first two rows of the aggregated wind result go to slots 12
            // and 13 (ids 13 and 14). A missing parameter or a null result is skipped without
            // failure.
            if (Flags[3] > 0)
            {
                WindVector wind = (WindVector)m_model.GetParameter(Parameters.WIN);
                if (wind != null)
                {
                    float[][] result = wind.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
                    if (result != null)
                    {
                        if (!write_cell_1d(nc, nc.idx[12], result[0], "wind_x")) return false;
                        if (!write_cell_1d(nc, nc.idx[13], result[1], "wind_y")) return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// air pressure
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteAirPressure(double timeValue, int iT)
        {
            // When flag 4 is set, the first aggregated row goes to slot 155 (id 156), the entry
            // def_time_vars defines under the same flag.
            if (Flags[4] > 0)
            {
                AirPressure air = (AirPressure)m_model.GetParameter(Parameters.APR);
                if (air != null)
                {
                    float[][] result1 = air.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
                    if (result1 != null && (!write_cell_1d(nc, nc.idx[155], result1[0], "Pa"))) return false;
                }
            }
            return true;
        }
        /// <summary>
        /// VEL
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteVEL(double timeValue, int iT)
        {
            // -------------------------Currents 
            VelocityVector vector = (VelocityVector)m_model.GetParameter(Parameters.VEL);
            // The velocity result is indexed [component][cell][layer]. Each of the three
            // components is masked below the cell bottom and written to slots 3 to 5 (ids 4 to 6).
            if (vector != null)
            {
                float[][][] u = vector.GetValues(timeValue, iT);
                if (!write_wc_2d(nc, nc.idx[3], u[0], m_model.Grid.KC, "U")) return false;
                if (!write_wc_2d(nc, nc.idx[4], u[1], m_model.Grid.KC, "V")) return false;
                if (!write_wc_2d(nc, nc.idx[5], u[2], m_model.Grid.KC, "W")) return false;
            }

            return true;
        }
        /// <summary>
        /// Sediment
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteSediment(double timeValue, int iT)
        {
            // Nothing is written when sediment is off, even if sediment flags are set.
            if (!m_model.IsSedimentOn) return true;

            int cellcnt = m_model.Grid.LC;
            float[][][] values = null;
            float[][] value2d = null;

            // The bed top index (id 31) is written when it is defined, under bed mass flag 20 or 21.
            if (Flags[20] > 0 || Flags[21] > 0)
            {
                // KBT, the bed top index per cell, goes to slot 30 (id 31).
                BedSedimentTop top = (BedSedimentTop)m_model.GetParameter(Parameters.SEDBBL);
                int[] kbt = top.GetBedTop(timeValue, iT);
                if (!write_cell_1d(nc, nc.idx[30], kbt, "KBT")) return false;
            }

            if (Flags[17] > 0)
            {
                // Flag 17 writes cohesive concentration to slot 36 (id 37) over NSED2 classes.
                // Flag 18 writes the non-cohesive concentration to slot 37 (id 38) over NSND
                // classes.
                CohesiveSedimentWC wc = (CohesiveSedimentWC)m_model.GetParameter(Parameters.CSED);
                values = wc.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[36], values, m_model.Grid.KC, m_model.NSED2, "SED")) return false;
            }

            if (Flags[18] > 0)
            {
                NoncohesiveSedimentWC wc = (NoncohesiveSedimentWC)m_model.GetParameter(Parameters.NCSED);
                values = wc.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[37], values, m_model.Grid.KC, m_model.NSND, "SND")) return false;
            }

            if (Flags[20] > 0)
            {
                // ReadWaterColumn is used instead of ReadSed to avoid negative top sediment layer values
                values = m_model.Results.ReadWaterColumn(Parameters.SEDB, iT, null);
                // Top-layer cohesive bed mass is written with one bed layer per class to slot 34
                // (id 35). The non-cohesive mass below goes to slot 35 (id 36).
                if (!write_bed_3d(nc, nc.idx[34], values, 1, m_model.NSED, "SEDB")) return false;
            }

            if (Flags[21] > 0)
            {
                // ReadWaterColumn is used instead of ReadSed to avoid negative top sediment layer values
                values = m_model.Results.ReadWaterColumn(Parameters.SNDB, iT, null);
                if (!write_bed_3d(nc, nc.idx[35], values, 1, m_model.NSND, "SNDB")) return false;
            }

            // Save arrays only needed with sediment transport but not with Z-Layer maintenance approximation
            if (Flags[20] > 0 || Flags[21] > 0)
            {
                // The ZLJ branch reads layered bed properties from the ZLJ results. Each write is
                // skipped when its read returns null or has no first component.
                if (m_model.SedimentModule.IsSedZLJ)
                {
                    values = m_model.Results.ReadSedZLJ(Parameters.HBED, timeValue, iT, null);
                    if (values != null && values[0] != null)
                        if (!write_cell_2d(nc, nc.idx[31], values[0], m_model.KB, "HBED")) return false;

                    values = m_model.Results.ReadSedZLJ(Parameters.BDENBED, timeValue, iT, null);
                    if (values != null && values[0] != null)
                        if (!write_cell_2d(nc, nc.idx[32], values[0], m_model.KB, "BDENBED")) return false;
                    values = m_model.Results.ReadSedZLJ(Parameters.PORBED, timeValue, iT, null);
                    if (values != null && values[0] != null)
                        if (!write_cell_2d(nc, nc.idx[33], values[0], m_model.KB, "PORBED")) return false;

                    // Bed has different variables (cohesive and noncohesive combined bedout.SED(NSED2)
                    values = m_model.Results.ReadSedZLJ(Parameters.LAYERACTIVE, timeValue, iT, null);
                    if (values != null)
                    {
                        int[][] value3d = null;
                        ArrayResize.Resize2D(ref value3d, cellcnt, m_model.KB);
                        // Active layer values become 0 or 1 by a 1e-8 threshold: 0.5 gives 1,
                        // while 1e-9 and 0 give 0. Layers missing from a shorter row stay 0.
                        for (int iCell = 0; iCell < cellcnt; iCell++)
                        {
                            // Write active layer as quasi 2d value
                            for (int i = 0; i < m_model.KB; i++)
                                if (i < values[0][iCell].Length)
                                    value3d[iCell][i] = values[0][iCell][i] > 1e-8 ? 1 : 0;
                        }
                        if (!write_cell_2d(nc, nc.idx[38], value3d, m_model.KB, "LAYERACTIVE")) return false;
                    }

                    BedSedimentMass mass = (BedSedimentMass)m_model.GetParameter(Parameters.MUD);
                    values = mass.GetValues(timeValue, iT);
                    // Bed mass goes to slot 40 (id 41) and mass fraction to slot 42 (id 43), both
                    // over all size classes.
                    if (!write_cell_3d(nc, nc.idx[40], values, m_model.KB, m_model.SedimentModule.SedOrg.TotalClassCount, "Bed_Mass")) return false;

                    BedSedimentFraction fraction = (BedSedimentFraction)m_model.GetParameter(Parameters.PERSED);
                    values = fraction.GetValues(timeValue, iT);
                    if (!write_cell_3d(nc, nc.idx[42], values, m_model.KB, m_model.SedimentModule.SedOrg.TotalClassCount, "Bed_Frac")) return false;

                    values = m_model.Results.ReadSedZLJ(Parameters.TAUBED, timeValue, iT, null);
                    // The float[][][] overload takes the first component and first layer of the
                    // shear result and stores it in slot 39 (id 40).
                    if (!write_cell_1d(nc, nc.idx[39], values, "TAU")) return false;

                    values = m_model.Results.ReadSedZLJ(Parameters.WCBDDENS, timeValue, iT, null);
                    if (values != null && values[0] != null)
                        if (!write_cell_2d(nc, nc.idx[41], values[0], m_model.KB, "BULKDENS")) return false;

                    // Slot 42 is written again here from the ZLJ PERSED read. When that read
                    // returns data, these values are the ones kept for the record.
                    values = m_model.Results.ReadSedZLJ(Parameters.PERSED, timeValue, iT, null);
                    if (values != null)
                        if (!write_cell_3d(nc, nc.idx[42], values, m_model.KB, m_model.SedimentModule.SedOrg.TotalClassCount, "PERSED")) return false;

                    BedSedimentD50 sed50 = (BedSedimentD50)m_model.GetParameter(Parameters.D50AVG);
                    value2d = sed50.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
                    if (value2d != null && value2d[0] != null)
                        if (!write_cell_1d(nc, nc.idx[43], value2d[0], "D50AVG")) return false;

                    SedZLJErosionRate erosion = (SedZLJErosionRate)m_model.GetParameter(Parameters.BEDERR);
                    if (erosion != null)
                    {
                        values = erosion.GetValues(timeValue, iT);
                        // The version test matches the layout chosen in define_nc_vars: per-class
                        // values from V20230507 on, one value per cell before that.
                        if (m_model.ProjVersion >= Versions.V20230507)
                        {
                            if (values != null && !write_cell_3d(nc, nc.idx[44], values, 1, m_model.SedimentModule.SedOrg.TotalClassCount, "ETOTO")) return false;
                        }
                        else
                        {
                            // sum values across layers (just 1)
                            if (!write_cell_1d(nc, nc.idx[44], values, "ETOTO")) return false;
                        }
                    }

                    //DEPO //Deposition in all layers (only first layer has deposition in GEM3D)
                    SedZLJDepositionRate dep = (SedZLJDepositionRate)m_model.GetParameter(Parameters.BEDDEP);
                    if (dep != null)
                    {
                        values = dep.GetValues(timeValue, iT);
                        if (m_model.ProjVersion >= Versions.V20230507)
                        {
                            if (values != null && !write_cell_3d(nc, nc.idx[45], values, 1, m_model.SedimentModule.SedOrg.TotalClassCount, "DEPO")) return false;
                        }
                        else
                        {
                            // sum values across layers (just 1)
                            if (!write_cell_1d(nc, nc.idx[45], values, "DEPO")) return false;
                        }
                    }
                    
                    // Bedload mass and the x and y fluxes go to slots 46 to 48 (ids 47 to 49),
                    // each over all size classes.
                    if (m_model.SedimentModule.ControlData.BedloadOption > 0)
                    {
                        values = m_model.Results.ReadSedZLJ(Parameters.BDLD, timeValue, iT, null); // CBL (SSDBL, QSBDLDU, QSBDLDV)
                        if (values != null)
                            if (!write_cell_3d(nc, nc.idx[46], values, 1, m_model.SedimentModule.SedOrg.TotalClassCount, "CBL")) return false;

                        values = m_model.Results.ReadSedZLJ(Parameters.BDLDML, timeValue, iT, null); // QSBDLDX
                        if (values != null)
                            if (!write_cell_3d(nc, nc.idx[47], values, 1, m_model.SedimentModule.SedOrg.TotalClassCount, "QSBDLDX")) return false;

                        values = m_model.Results.ReadSedZLJ(Parameters.BDLDML, timeValue, iT, null); // QSBDLDY
                        if (values != null)
                            if (!write_cell_3d(nc, nc.idx[48], values, 1, m_model.SedimentModule.SedOrg.TotalClassCount, "QSBDLDY")) return false;
                    }
                }
                else
                {
                    // Outside ZLJ, thickness, wet density and porosity come from the layered
                    // parameter getters and go to slots 31 to 33. Bed mass, mass fraction and d50
                    // follow in the same slots as in the ZLJ branch.
                    BedSedimentThickness thickness = (BedSedimentThickness)m_model.GetParameter(Parameters.HBED);
                    value2d = thickness.GetLayeredValues(timeValue, iT, new FieldRequest());
                    if (!write_cell_2d(nc, nc.idx[31], value2d, m_model.KB, "HBED")) return false;
                    BedSedimentDensity density = (BedSedimentDensity)m_model.GetParameter(Parameters.BDENBED);
                    value2d = density.GetLayeredValues(timeValue, iT, new FieldRequest());
                    if (!write_cell_2d(nc, nc.idx[32], value2d, m_model.KB, "BDENBED")) return false;
                    BedSedimentPorosity porosity = (BedSedimentPorosity)m_model.GetParameter(Parameters.PORBED);
                    value2d = porosity.GetLayeredValues(timeValue, iT, new FieldRequest());
                    if (!write_cell_2d(nc, nc.idx[33], value2d, m_model.KB, "PORBED")) return false;

                    BedSedimentMass mass = (BedSedimentMass)m_model.GetParameter(Parameters.MUD);
                    values = mass.GetValues(timeValue, iT);
                    if (!write_cell_3d(nc, nc.idx[40], values, m_model.KB, m_model.SedimentModule.SedOrg.TotalClassCount, "Bed_Mass")) return false;
                    BedSedimentFraction fraction = (BedSedimentFraction)m_model.GetParameter(Parameters.PERSED);
                    values = fraction.GetValues(timeValue, iT);
                    if (!write_cell_3d(nc, nc.idx[42], values, m_model.KB, m_model.SedimentModule.SedOrg.TotalClassCount, "Bed_Frac")) return false;
                    BedSedimentD50 sed50 = (BedSedimentD50)m_model.GetParameter(Parameters.D50AVG);
                    value2d = sed50.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
                    if (value2d != null && !write_cell_1d(nc, nc.idx[43], value2d[0], "D50AVG")) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// WQ
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteWQ(double timeValue, int iT)
        {
            // Water quality is skipped entirely when the module is off. Each constituent is
            // written only when its flag is set and its parameter exists, using the first
            // component masked below the cell bottom. Flag n writes slot n+31, which is id n+32,
            // so flag 25 writes slot 56 (id 57).
            if (!m_model.IsWaterQualityOn) return true;
            float[][][] values;

            // Constituent data
            if (Flags[25] > 0)
            {
                RefractoryPOC roc = (RefractoryPOC)m_model.GetParameter(Parameters.ROC);
                if (roc != null)
                {
                    values = roc.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[56], values[0], m_model.Grid.KC, "WQ_ROC")) return false;
                }
            }

            if (Flags[26] > 0)
            {
                LabilePOC loc = (LabilePOC)m_model.GetParameter(Parameters.LOC);
                if (loc != null)
                {
                    values = loc.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[57], values[0], m_model.Grid.KC, "WQ_LOC")) return false;
                }
            }

            if (Flags[27] > 0)
            {
                DissolvedOrganicCarbon doc = (DissolvedOrganicCarbon)m_model.GetParameter(Parameters.DOCINP);
                if (doc != null)
                {
                    values = doc.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[58], values[0], m_model.Grid.KC, "WQ_DOC")) return false;
                }
            }

            if (Flags[28] > 0)
            {
                RefPartOrgPhosphorus pr = (RefPartOrgPhosphorus)m_model.GetParameter(Parameters.RPOP);
                if (pr != null)
                {
                    values = pr.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[59], values[0], m_model.Grid.KC, "WQ_ROP")) return false;
                }
            }

            if (Flags[29] > 0)
            {
                LabPartOrgPhosphorus pl = (LabPartOrgPhosphorus)m_model.GetParameter(Parameters.LPOP);
                if (pl != null)
                {
                    values = pl.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[60], values[0], m_model.Grid.KC, "WQ_LOP")) return false;
                }
            }

            if (Flags[30] > 0)
            {
                DissolvedOrganicPhosphorus dop = (DissolvedOrganicPhosphorus)m_model.GetParameter(Parameters.DOPINP);
                if (dop != null)
                {
                    values = dop.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[61], values[0], m_model.Grid.KC, "WQ_DOP")) return false;
                }
            }

            if (Flags[31] > 0)
            {
                Phosphate p4 = (Phosphate)m_model.GetParameter(Parameters.POS4);
                if (p4 != null)
                {
                    values = p4.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[62], values[0], m_model.Grid.KC, "WQ_P4D")) return false;
                }
            }

            if (Flags[32] > 0)
            {
                RefPartOrgNitrogen nr = (RefPartOrgNitrogen)m_model.GetParameter(Parameters.RPON);
                if (nr != null)
                {
                    values = nr.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[63], values[0], m_model.Grid.KC, "WQ_RON")) return false;
                }
            }

            if (Flags[33] > 0)
            {
                LabPartOrgNitrogen nl = (LabPartOrgNitrogen)m_model.GetParameter(Parameters.LPON);
                if (nl != null)
                {
                    values = nl.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[64], values[0], m_model.Grid.KC, "WQ_LON")) return false;
                }
            }

            if (Flags[34] > 0)
            {
                DissolvedOrganicNitrogen don = (DissolvedOrganicNitrogen)m_model.GetParameter(Parameters.DONINP);
                if (don != null)
                {
                    values = don.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[65], values[0], m_model.Grid.KC, "WQ_DON")) return false;
                }
            }

            if (Flags[35] > 0)
            {
                Ammonia nh4 = (Ammonia)m_model.GetParameter(Parameters.NH34);
                if (nh4 != null)
                {
                    values = nh4.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[66], values[0], m_model.Grid.KC, "WQ_NHX")) return false;
                }
            }

            if (Flags[36] > 0)
            {
                Nitrate no3 = (Nitrate)m_model.GetParameter(Parameters.NO34);
                if (no3 != null)
                {
                    values = no3.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[67], values[0], m_model.Grid.KC, "WQ_NOX")) return false;
                }
            }

            if (Flags[37] > 0)
            {
                ParticulateSilica psi = (ParticulateSilica)m_model.GetParameter(Parameters.SUU);
                if (psi != null)
                {
                    values = psi.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[68], values[0], m_model.Grid.KC, "WQ_SUU")) return false;
                }
            }

            if (Flags[38] > 0)
            {
                DissolvedSilica si = (DissolvedSilica)m_model.GetParameter(Parameters.SAA);
                if (si != null)
                {
                    values = si.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[69], values[0], m_model.Grid.KC, "WQ_SAA")) return false;
                }
            }

            if (Flags[39] > 0)
            {
                ChemicalOxygenDemand cod = (ChemicalOxygenDemand)m_model.GetParameter(Parameters.COD);
                if (cod != null)
                {
                    values = cod.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[70], values[0], m_model.Grid.KC, "WQ_COD")) return false;
                }
            }

            if (Flags[40] > 0)
            {
                DissolvedOxygen DO = (DissolvedOxygen)m_model.GetParameter(Parameters.DO);
                if (DO != null)
                {
                    values = DO.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[71], values[0], m_model.Grid.KC, "WQ_DOX")) return false;
                }
            }

            if (Flags[41] > 0)
            {
                TotalActiveMetal tm = (TotalActiveMetal)m_model.GetParameter(Parameters.TAM);
                if (tm != null)
                {
                    values = tm.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_2d(nc, nc.idx[72], values[0], m_model.Grid.KC, "WQ_TAM")) return false;
                }
            }

            if (Flags[42] > 0)
            {
                FecalColiform fc = (FecalColiform)m_model.GetParameter(Parameters.FCB);
                if (fc != null)
                {
                    values = fc.GetValues(timeValue, iT);
                    if (!write_wc_2d(nc, nc.idx[73], values[0], m_model.Grid.KC, "WQ_FCB")) return false;
                }
            }

            // Algae and zooplankton are written over their group counts NALGAE and NZOOP to slots
            // 75 and 76 (ids 76 and 77).
            if (Flags[44] > 0)
            {
                Biota bio = (Biota)m_model.GetParameter(Parameters.BIO);
                if (bio != null)
                {
                    values = bio.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_3d(nc, nc.idx[75], values, m_model.Grid.KC, m_model.NALGAE, "WQ_Bio")) return false;
                }
            }

            if (Flags[45] > 0)
            {
                ZooPL zoo = (ZooPL)m_model.GetParameter(Parameters.ZOOPL);
                if (zoo != null)
                {
                    values = zoo.GetValues(timeValue, iT);
                    if (values != null)
                        if (!write_wc_3d(nc, nc.idx[76], values, m_model.Grid.KC, m_model.NZOOP, "WQ_Zoo")) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// diagenesis
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteSedimentDiagenesis(double timeValue, int iT)
        {
            // Flag 49 writes all diagenesis fields. The three G-class arrays of each particulate
            // or flux parameter go to consecutive slots; for example, SMPON classes 1 to 3 go to
            // slots 77 to 79 (ids 78 to 80).
            if (Flags[49] > 0)
            {
                float[][][] value3d = null;
                float[][] value2d = null;
                FieldRequest request = new FieldRequest();
                SD_SMPON sm = (SD_SMPON)m_model.GetParameter(Parameters.SMPON);
                value3d = sm.GetValues(timeValue, iT);
                if (value3d != null && !write_cell_sd(nc, nc.idx[77], value3d[0], "SMPON1")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[78], value3d[1], "SMPON2")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[79], value3d[2], "SMPON3")) return false;
                SD_SMPOP sm2 = (SD_SMPOP)m_model.GetParameter(Parameters.SMPOP);
                value3d = sm2.GetValues(timeValue, iT);
                if (value3d != null && !write_cell_sd(nc, nc.idx[80], value3d[0], "SMPOP1")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[81], value3d[1], "SMPOP2")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[82], value3d[2], "SMPOP3")) return false;
                SD_SMPOC sm3 = (SD_SMPOC)m_model.GetParameter(Parameters.SMPOC);
                value3d = sm3.GetValues(timeValue, iT);
                if (value3d != null && !write_cell_sd(nc, nc.idx[83], value3d[0], "SMPOC1")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[84], value3d[1], "SMPOC2")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[85], value3d[2], "SMPOC3")) return false;
                SD_SMDFN sm4 = (SD_SMDFN)m_model.GetParameter(Parameters.SMDFN);
                value3d = sm4.GetValues(timeValue, iT);
                if (value3d != null && !write_cell_sd(nc, nc.idx[86], value3d[0], "SMDFN1")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[87], value3d[1], "SMDFN2")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[88], value3d[2], "SMDFN3")) return false;
                SD_SMDFP sm5 = (SD_SMDFP)m_model.GetParameter(Parameters.SMDFP);
                value3d = sm5.GetValues(timeValue, iT);
                if (value3d != null && !write_cell_sd(nc, nc.idx[89], value3d[0], "SMDFP1")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[90], value3d[1], "SMDFP2")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[91], value3d[2], "SMDFP3")) return false;
                SD_SMDFC sm6 = (SD_SMDFC)m_model.GetParameter(Parameters.SMDFC);
                value3d = sm6.GetValues(timeValue, iT);
                if (value3d != null && !write_cell_sd(nc, nc.idx[92], value3d[0], "SMDFC1")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[93], value3d[1], "SMDFC2")) return false;
                if (value3d != null && !write_cell_sd(nc, nc.idx[94], value3d[2], "SMDFC3")) return false;

                SD_SM_NH4 sm7 = (SD_SM_NH4)m_model.GetParameter(Parameters.SM_NH4);
                // get layered field then massage to grid data
                request = new FieldRequest() { Vertical = VerticalMode.SpecificLayer(1) };
                // Each two-layer field is read twice, with SpecificLayer 1 and then 2, and the
                // first row of each result goes to its own slot. For ammonium these are slot 95
                // for layer 1 and slot 96 for layer 2.
                value2d = sm7.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[95], value2d[0], "SM1NH4")) return false;

                request = new FieldRequest() { Vertical = VerticalMode.SpecificLayer(2) };
                value2d = sm7.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[96], value2d[0], "SM2NH4")) return false;

                SD_SM_NO3 sm8 = (SD_SM_NO3)m_model.GetParameter(Parameters.SM_NO3);
                // get layered field then massage to grid data
                request = new FieldRequest() { Vertical = VerticalMode.SpecificLayer(1) };
                value2d = sm8.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[97], value2d[0], "SM1NO3")) return false;

                request = new FieldRequest() { Vertical = VerticalMode.SpecificLayer(2) };
                value2d = sm8.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[98], value2d[0], "SM2NO3")) return false;

                SD_SM_PO4 sm9 = (SD_SM_PO4)m_model.GetParameter(Parameters.SM_PO4);
                // get layered field then massage to grid data
                request = new FieldRequest() { Vertical = VerticalMode.SpecificLayer(1) };
                value2d = sm9.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[99], value2d[0], "SM1PO4")) return false;

                request = new FieldRequest() { Vertical = VerticalMode.SpecificLayer(2) };
                value2d = sm9.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[100], value2d[0], "SM2PO4")) return false;

                SD_SM_H2S smh2 = (SD_SM_H2S)m_model.GetParameter(Parameters.SM_H2S);
                // get layered field then massage to grid data
                request = new FieldRequest() { Vertical = VerticalMode.SpecificLayer(1) };
                value2d = smh2.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[101], value2d[0], "SM1H2S")) return false;

                request = new FieldRequest() { Vertical = VerticalMode.SpecificLayer(2) };
                value2d = smh2.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[102], value2d[0], "SM2H2S")) return false;

                SD_SM_SI sms = (SD_SM_SI)m_model.GetParameter(Parameters.SM_SI);
                // get layered field then massage to grid data
                request = new FieldRequest() { Vertical = VerticalMode.SpecificLayer(1) };
                value2d = sms.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[103], value2d[0], "SM1SI")) return false;

                request = new FieldRequest() { Vertical = VerticalMode.SpecificLayer(2) };
                value2d = sms.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[104], value2d[0], "SM2SI")) return false;

                SD_SMPSI smps = (SD_SMPSI)m_model.GetParameter(Parameters.SMPSI);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                // The remaining single-value fields use a default request, so their vertical
                // handling is whatever FieldRequest defaults to.
                value2d = smps.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[105], value2d[0], "SMPSI")) return false;

                SD_SMBST smb = (SD_SMBST)m_model.GetParameter(Parameters.SMBST);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                value2d = smb.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[106], value2d[0], "SMBST")) return false;

                SD_SMT smt = (SD_SMT)m_model.GetParameter(Parameters.SMT);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                value2d = smt.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[107], value2d[0], "SMT")) return false;

                SD_SMCSOD smc = (SD_SMCSOD)m_model.GetParameter(Parameters.SMCSOD);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                value2d = smc.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[108], value2d[0], "SMCSOD")) return false;

                SD_SMNSOD nsod = (SD_SMNSOD)m_model.GetParameter(Parameters.SMNSOD);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                value2d = nsod.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[109], value2d[0], "SMNSOD")) return false;

                SD_WQBFNH4 wqbfn4 = (SD_WQBFNH4)m_model.GetParameter(Parameters.WQBFNH4);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                value2d = wqbfn4.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[110], value2d[0], "WQBFNH4")) return false;

                SD_WQBFNO3 bfo3 = (SD_WQBFNO3)m_model.GetParameter(Parameters.WQBFNO3);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                value2d = bfo3.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[111], value2d[0], "WQBFNO3")) return false;

                SD_WQBFO2 bfo2 = (SD_WQBFO2)m_model.GetParameter(Parameters.WQBFO2);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                value2d = bfo2.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[112], value2d[0], "WQBFO2")) return false;

                SD_WQBFCOD bfcod = (SD_WQBFCOD)m_model.GetParameter(Parameters.WQBFCOD);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                value2d = bfcod.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[113], value2d[0], "WQBFCOD")) return false;

                SD_WQBFPO4D bf = (SD_WQBFPO4D)m_model.GetParameter(Parameters.WQBFPO4D);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                value2d = bf.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[114], value2d[0], "WQBFPO4D")) return false;

                SD_WQBFSAD sad = (SD_WQBFSAD)m_model.GetParameter(Parameters.WQBFSAD);
                // get layered field then massage to grid data
                request = new FieldRequest() { };
                value2d = sad.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[115], value2d[0], "WQBFSAD")) return false;
            }
            return true;
        }

        /// <summary>
        /// RPE
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteRPEM(double timeValue, int iT)
        {
            float[][] value2d = null;
            FieldRequest request = new FieldRequest();

            // Flag 46 writes shoot, root, epiphyte and detritus carbon to slots 116 to 119 (ids
            // 117 to 120), reusing one default request for all four.
            if (Flags[46] > 0)
            {
                ShootCarbon sc = (ShootCarbon)m_model.GetParameter(Parameters.WQSPS);
                request = new FieldRequest();
                value2d = sc.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[116], value2d[0], "WQRPS")) return false;

                RootCarbon rc = (RootCarbon)m_model.GetParameter(Parameters.WQSPR);
                value2d = rc.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[117], value2d[0], "WQRPR")) return false;

                EpiphyteCarbon ec = (EpiphyteCarbon)m_model.GetParameter(Parameters.WQSPE);
                value2d = ec.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[118], value2d[0], "WQRPE")) return false;

                DetritusCarbon dc = (DetritusCarbon)m_model.GetParameter(Parameters.WQSPD);
                value2d = dc.GetVerticallyAggregatedValues(timeValue, iT, request);
                if (value2d != null && !write_cell_1d(nc, nc.idx[119], value2d[0], "WQRPD")) return false;
            }
            return true;
        }

        /// <summary>
        /// SFL
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteShellfish(double timeValue, int iT)
        {
            Grid grid = m_model.Grid;
            // Despite its name, cellCount holds KC. It is passed to write_wc_3d as the layer
            // count, while NSFL is the component count.
            int cellCount = grid.KC;
            float[][][] value3d = null;
            if (Flags[47] > 0)
            {
                // Each shellfish parameter maps to one slot from 131 to 153 (ids 132 to 154), in
                // catalogue order.
                ShellfishCellWeight wt = (ShellfishCellWeight)m_model.GetParameter(Parameters.SFWT);
                value3d = wt.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[131], value3d, cellCount, m_model.NSFL, "SF_WCK")) return false;

                ShellfishIndividualCarbonWeight tc = (ShellfishIndividualCarbonWeight)m_model.GetParameter(Parameters.SFTC);
                value3d = tc.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[132], value3d, cellCount, m_model.NSFL, "SF_WIN")) return false;

                ShellfishLength lk = (ShellfishLength)m_model.GetParameter(Parameters.SFLEN);
                value3d = lk.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[133], value3d, cellCount, m_model.NSFL, "SF_LIK")) return false;

                ShellfishCellIndividuals nk = (ShellfishCellIndividuals)m_model.GetParameter(Parameters.SFINDC);
                value3d = nk.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[134], value3d, cellCount, m_model.NSFL, "SF_NIK")) return false;

                ShellfishDeathIndividuals mk = (ShellfishDeathIndividuals)m_model.GetParameter(Parameters.SFDIND);
                value3d = mk.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[135], value3d, cellCount, m_model.NSFL, "SF_DIK")) return false;

                ShellfishHarvestedIndividuals hk = (ShellfishHarvestedIndividuals)m_model.GetParameter(Parameters.SFHIND);
                value3d = hk.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[136], value3d, cellCount, m_model.NSFL, "SF_HIK")) return false;

                ShellfishHarvestedWeight hwk = (ShellfishHarvestedWeight)m_model.GetParameter(Parameters.SFHWT);
                value3d = hwk.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[137], value3d, cellCount, m_model.NSFL, "SF_HWK")) return false;

                ShellfishNetProduction npk = (ShellfishNetProduction)m_model.GetParameter(Parameters.SFNPR);
                value3d = npk.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[138], value3d, cellCount, m_model.NSFL, "SF_NPK")) return false;

                ShellfishTissueProduction prk = (ShellfishTissueProduction)m_model.GetParameter(Parameters.SFTPR);
                value3d = prk.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[139], value3d, cellCount, m_model.NSFL, "SF_PRK")) return false;

                ShellfishCumulativeReproductiveBiomass crbk = (ShellfishCumulativeReproductiveBiomass)m_model.GetParameter(Parameters.SFCRB);
                value3d = crbk.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[140], value3d, cellCount, m_model.NSFL, "SF_CRBK")) return false;

                ShellfishSpawn spnk = (ShellfishSpawn)m_model.GetParameter(Parameters.SFSPWN);
                value3d = spnk.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[141], value3d, cellCount, m_model.NSFL, "SF_SPNK")) return false;

                ShellfishCellDryMeatWeight wdc = (ShellfishCellDryMeatWeight)m_model.GetParameter(Parameters.SFCDWT);
                value3d = wdc.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[142], value3d, cellCount, m_model.NSFL, "SF_WDC")) return false;

                // The cell individuals parameter is read a second time here for SF_NIC in slot
                // 143.
                ShellfishCellIndividuals nic = (ShellfishCellIndividuals)m_model.GetParameter(Parameters.SFINDC);
                value3d = nic.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[143], value3d, cellCount, m_model.NSFL, "SF_NIC")) return false;

                ShellfishFiltrationRate fr = (ShellfishFiltrationRate)m_model.GetParameter(Parameters.SFR);
                value3d = fr.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[144], value3d, cellCount, m_model.NSFL, "SF_FR")) return false;

                ShellfishBasalMetabolicRate bmg = (ShellfishBasalMetabolicRate)m_model.GetParameter(Parameters.SFBMR);
                value3d = bmg.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[145], value3d, cellCount, m_model.NSFL, "SF_BMG")) return false;

                ShellfishRespiration resp = (ShellfishRespiration)m_model.GetParameter(Parameters.SFRESP);
                value3d = resp.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[146], value3d, cellCount, m_model.NSFL, "SF_RESP")) return false;

                ShellfishIngestion graz = (ShellfishIngestion)m_model.GetParameter(Parameters.SFING);
                value3d = graz.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[147], value3d, cellCount, m_model.NSFL, "SF_GRAZ")) return false;

                ShellfishDeath mort = (ShellfishDeath)m_model.GetParameter(Parameters.SFDTH);
                value3d = mort.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[148], value3d, cellCount, m_model.NSFL, "SF_DEAT")) return false;

                ShellfishFeces feca = (ShellfishFeces)m_model.GetParameter(Parameters.SFFEC);
                value3d = feca.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[149], value3d, cellCount, m_model.NSFL, "SF_FECA")) return false;

                ShellfishUrine urin = (ShellfishUrine)m_model.GetParameter(Parameters.SFUR);
                value3d = urin.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[150], value3d, cellCount, m_model.NSFL, "SF_URIN")) return false;

                ShellfishRPOC rpoc = (ShellfishRPOC)m_model.GetParameter(Parameters.SFRPOC);
                value3d = rpoc.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[151], value3d, cellCount, m_model.NSFL, "SF_RPOC")) return false;

                ShellfishLPOC lpoc = (ShellfishLPOC)m_model.GetParameter(Parameters.SFLPOC);
                value3d = lpoc.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[152], value3d, cellCount, m_model.NSFL, "SF_LPOC")) return false;

                ShellfishDOC docc = (ShellfishDOC)m_model.GetParameter(Parameters.SFDOC);
                value3d = docc.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[153], value3d, cellCount, m_model.NSFL, "SF_DOC")) return false;
            }


            return true;
        }

        /// <summary>
        /// HS
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteHydraulicStructures(double timeValue, int iT)
        {
            return true;
        }
        /// <summary>
        /// WR
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteWithdrawalReturn(double timeValue, int iT)
        {
            int structure_cellCount = ((Boundary<StructureBoundaryGroup>)m_model.JsonInputData.boundary_conditions.structurebc).CellCount;
            int withdrawalreturn_cellCount = ((Boundary<WRBoundaryGroup>)m_model.JsonInputData.boundary_conditions.wrbc).CellCount;

            return true;
        }

        /// <summary>
        /// WAVE
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteWave(double timeValue, int iT)
        {
            // Height, direction and period go to slots 14 to 16 (ids 15 to 17). Each is skipped
            // when its parameter or result is absent.
            float[][] value2d = null;

            // Output from EFDC_Hydro for Wave not available -> sediment transport module may use default values
            WaveHeight whgt = (WaveHeight)m_model.GetParameter(Parameters.WVHGHT);
            if (whgt != null)
            {
                value2d = whgt.GetLayeredValues(timeValue, iT, new FieldRequest());
                if (value2d != null && !write_cell_1d(nc, nc.idx[14], value2d[0], "Wave Height")) return false;
            }

            WaveDirection wdir = (WaveDirection)m_model.GetParameter(Parameters.WVDIR);
            if (wdir != null)
            {
                value2d = wdir.GetLayeredValues(timeValue, iT, new FieldRequest());
                if (value2d != null && !write_cell_1d(nc, nc.idx[15], value2d[0], "Wave Direction")) return false;
            }

            WavePeriod wt = (WavePeriod)m_model.GetParameter(Parameters.WAVEPER);
            if (wt != null)
            {
                value2d = wt.GetLayeredValues(timeValue, iT, new FieldRequest());
                if (value2d != null && !write_cell_1d(nc, nc.idx[16], value2d[0], "Wave Period")) return false;
            }

            // Dissipation and the three radiation stresses go to slots 17 to 20, but only for wave
            // option 4, matching def_time_vars.
            if (m_model.HydroModule.ControlData.Waves.Option == 4)         // No need to write wave stresses if using the W1-style wave height etc.
            {
                WaveDissipation dsp = (WaveDissipation)m_model.GetParameter(Parameters.WVDISS);
                if (dsp != null)
                {
                    value2d = dsp.GetLayeredValues(timeValue, iT, new FieldRequest());
                    if (value2d != null && !write_cell_1d(nc, nc.idx[17], value2d[0], "Wave Period")) return false;
                }

                WaveStressSxx sx = (WaveStressSxx)m_model.GetParameter(Parameters.WVSXX);
                if (sx != null)
                {
                    value2d = sx.GetLayeredValues(timeValue, iT, new FieldRequest());
                    if (value2d != null && !write_cell_1d(nc, nc.idx[18], value2d[0], "Wave Sxx")) return false;
                }

                WaveStressSxy sxy = (WaveStressSxy)m_model.GetParameter(Parameters.WVSXY);
                if (sxy != null)
                {
                    value2d = sxy.GetLayeredValues(timeValue, iT, new FieldRequest());
                    if (value2d != null && !write_cell_1d(nc, nc.idx[19], value2d[0], "Wave Sxy")) return false;
                }

                WaveStressSyy sy = (WaveStressSyy)m_model.GetParameter(Parameters.WVSYY);
                if (sy != null)
                {
                    value2d = sy.GetLayeredValues(timeValue, iT, new FieldRequest());
                    if (value2d != null && !write_cell_1d(nc, nc.idx[20], value2d[0], "Wave Syy")) return false;
                }
            }

            return true;
        }
        /// <summary>
        /// particles
        /// </summary>
        /// <param name="timeValue"></param>
        /// <param name="iT"></param>
        /// <returns></returns>
        private bool WriteLPT(double timeValue, int iT)
        {
            // Nothing is written when there is no drifter list or the list is empty.
            if (m_model.LPTModule.Drifters == null) return true;

            // Lagrangian Particle Tracking
            if (Flags[11] > 0)
            {
                Projection projection = m_model.GetProjection();
                int count = m_model.LPTModule.Drifters.Count;
                if (count == 0) return true;

                // All four arrays start filled with missing_value, so a drifter absent from a
                // snapshot appears as a fill value.
                float[] XLA = new float[count];
                float[] YLA = new float[count];
                float[] ZLA = new float[count];
                float[] DVOL = new float[count];
                double lat, lon;

                for (int i = 0; i < count; i++)
                {
                    XLA[i] = missing_value;
                    YLA[i] = missing_value;
                    ZLA[i] = missing_value;
                    DVOL[i] = missing_value;
                }

                // The first stored time uses the module's initial drifter positions, and later
                // times use the ParticleCount snapshot. The comparison is exact, so it matches
                // only the first stored time value itself.
                if (timeValue == m_model.Results.Times[0])
                {
                    List<DrifterPosition> lst = m_model.LPTModule.Drifters;
                    for (int i = 0; i < lst.Count; i++)
                    {
                        Projection.ToGeo(projection, lst[i].X[0], lst[i].Y[0], out lat, out lon);
                        XLA[i] = (float)lat;
                        YLA[i] = (float)lon;
                        ZLA[i] = lst[i].Z[0];
                        DVOL[i] = lst[i].Volume[0];
                    }
                }
                else
                {
                    ParticleCount data = (ParticleCount)m_model.GetParameter(Parameters.COUNT);
                    if (data != null)
                    {
                        // Positions come back as an array of lists. Only list 0 is used, and entry
                        // i fills slot i of each track.
                        List<DrifterPosition>[] positions = data.GetData(timeValue, 0, 0);
                        if (positions != null && positions[0] != null && positions[0][0] != null)
                        {
                            for (int i = 0; i < positions[0].Count; i++)
                            {
                                Projection.ToGeo(projection, positions[0][i].X[0], positions[0][i].Y[0], out lat, out lon);
                                XLA[i] = (float)lat;
                                YLA[i] = (float)lon;
                                ZLA[i] = positions[0][i].Z[0];
                                DVOL[i] = positions[0][i].Volume[0];
                            }
                        }
                    }
                }
                // The track arrays have one entry per drifter and are written as one record over
                // the drifter dimension. Volume is written only for oil runs.
                if (!write_cell_1d(nc, nc.nc_lpt[0], XLA, "XLA")) return false;
                if (!write_cell_1d(nc, nc.nc_lpt[1], YLA, "YLA")) return false;
                if (!write_cell_1d(nc, nc.nc_lpt[2], ZLA, "ZLA")) return false;
                if (m_model.LPTModule.IsOil())
                {
                    if (!write_cell_1d(nc, nc.nc_lpt[3], DVOL, "DVOL")) return false;
                }

            }
            return true;
        }

        private int ISSPH8()
        {
            // Scans constituent controls 0 to 8 through dynamic access. A null control or a false
            // IsActive is skipped, and the first active control ends the loop.
            int ISSPH8 = 0;

            for (int i = 0; i <= 8; i++)
            {
                if (((dynamic)m_model.GetConstituentControl(i))?.IsActive == true)
                {
                    ISSPH8 = 1;
                    break;
                }
            }

            // ISSPH[3] of 1 or more sets the result even when no control is active.
            if (m_model.Dummy.ISSPH[3] >= 1)
            {
                ISSPH8 = 1;
            }

            return ISSPH8;
        }

        private bool nc_write(double timeValue, int iT, int iStart, float[] depth)
        {
            // Writes every selected field for one time step into record nc.time_idx, calling the
            // grouped writers in a fixed order and stopping at the first false. The time
            // coordinate is written last, so a step that fails earlier leaves its time value
            // unwritten.
            var cellcnt = m_model.Grid.LC;
            float[] values = new float[cellcnt];
            float[][] value2d = null;
            float[][][] value3d = null;

            // The model time step for this stored step goes to slot 6 (id 7).
            var delt = m_model.Results.OutputWS.GetTimeStep(iT);
            if (!nc_write_val(nc, nc.idx[6], delt, "DELT")) return false;

            if (!WriteWSEL(timeValue, iT)) return false;
            if (!WriteVEL(timeValue, iT)) return false;

            // -------------------------Total Bed shear
            if (Flags[1] > 0 && m_model.SedimentModule.ControlData.SedOrg.IsBedStr != 1)
            {
                // Under flag 1, total shear goes to slot 7 (id 8), but only when bed stress option
                // 1 is off.
                TotalBedShear shear = (TotalBedShear)m_model.GetParameter(Parameters.TAU);
                if (shear != null)
                {
                    value2d = shear.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
                    if (value2d != null && !write_cell_1d(nc, nc.idx[7], value2d[0], "SHEAR")) return false;
                }
            }

            // Waves
            if (Flags[1] > 0 && Flags[2] > 0)
            {
                // Wave fields are written only when both flag 1 and flag 2 are set.
                if (!WriteWave(timeValue, iT)) return false;
            }

            // Physical field variables, condition checked and included
            // Salinity  // Temperature  // BED TEMP  // EVAPORATION  // RAINFALL  //DYE  
            if (Flags[15] > 0)  //SALINITY
            {
                // Salinity and temperature are layered and masked below the bottom, then written
                // to slots 21 and 22 (ids 22 and 23).
                Salinity save = (Salinity)m_model.GetParameter(Parameters.SAL);
                value2d = save.GetLayeredValues(timeValue, iT, new FieldRequest());
                if (!write_wc_2d(nc, nc.idx[21], value2d, m_model.Grid.KC, "Salt")) return false;
            }
            if (Flags[12] > 0)  //Temperature
            {
                Temperature save = (Temperature)m_model.GetParameter(Parameters.TEM);
                value2d = save.GetLayeredValues(timeValue, iT, new FieldRequest());
                if (!write_wc_2d(nc, nc.idx[22], value2d, m_model.Grid.KC, "TEM")) return false;
            }
            if (Flags[13] > 0)   //BED TEMP
            {
                BedTemperature bet = (BedTemperature)m_model.GetParameter(Parameters.BEDTEMP);
                value3d = bet.GetValues(timeValue, iT);
                // Bed temperature takes the first component and first layer per cell and goes to
                // slot 23 (id 24).
                if (!write_cell_1d(nc, nc.idx[23], value3d, "TEMB")) return false;
            }
            if (Flags[6] > 0)     //EVAPORATION
            {
                // Evaporation and rainfall both depend on the evaporative losses option. Option 1
                // uses the atmospheric parameters, options above 1 use the meteorological ones,
                // and 0 or less writes nothing. The results go to slots 24 and 25.
                if (m_model.TempModule.ControlData.EvaporativeLosses.Option == 1)
                {
                    AtmEvaporation atm = (AtmEvaporation)m_model.GetParameter(Parameters.PET);
                    value2d = atm.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
                    if (!write_cell_1d(nc, nc.idx[24], value2d[0], "EVAPT")) return false;
                }
                else if (m_model.TempModule.ControlData.EvaporativeLosses.Option > 1) //Meteogolical
                {
                    Evaporation e = (Evaporation)m_model.GetParameter(Parameters.RET);
                    value3d = e.GetValues(timeValue, iT);
                    if (!write_cell_1d(nc, nc.idx[24], value3d, "EVAPT")) return false;     //value3d is just one layer "[layer][grid-cell index]", so needn't to calculate the accumulation.    
                }
            }
            if (Flags[5] > 0)     //RAINFALL
            {
                if (m_model.TempModule.ControlData.EvaporativeLosses.Option == 1)
                {
                    AtmRainfall atm = (AtmRainfall)m_model.GetParameter(Parameters.RA);
                    value2d = atm.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
                    if (!write_cell_1d(nc, nc.idx[25], value2d[0], "RAINT")) return false;
                }
                else if (m_model.TempModule.ControlData.EvaporativeLosses.Option > 1) //Meteogolical
                {
                    Rainfall e = (Rainfall)m_model.GetParameter(Parameters.PAT);
                    value3d = e.GetValues(timeValue, iT);
                    if (!write_cell_1d(nc, nc.idx[25], value3d, "RAINT")) return false;
                }
            }
            if (Flags[16] > 0)
            {
                Dye save = (Dye)m_model.GetParameter(Parameters.DYE);
                value3d = save.GetValues(timeValue, iT);
                // Dye is written over the tracer class count to slot 26 (id 27).
                if (!write_wc_3d(nc, nc.idx[26], value3d, m_model.Grid.KC, m_model.TracerModule.ClassCount, "DYE")) return false;
            }

            if (Flags[48] > 0)
            {
                // Shellfish larvae are read from the raw water column results, and the first
                // component goes to slot 27 (id 28).
                value3d = m_model.Results.ReadWaterColumn(Parameters.SFL, iT, null);
                if (!write_wc_2d(nc, nc.idx[27], value3d[0], m_model.Grid.KC, "SFL")) return false;
            }
            if (Flags[23] > 0)
            {
                ToxicWC TOX = (ToxicWC)m_model.GetParameter(Parameters.TOX);
                // ToxOpt is set to 0 on the shared parameter object before reading, for both the
                // water column and the bed toxics.
                TOX.ToxOpt = 0;// toxics default one class max is 3
                value3d = TOX.GetValues(timeValue, iT);
                if (!write_wc_3d(nc, nc.idx[28], value3d, m_model.Grid.KC, m_model.ChemFate.ClassCount, "TOX")) return false;
            }

            if (Flags[24] > 0)
            {
                ToxicBed TOXB = (ToxicBed)m_model.GetParameter(Parameters.TOXB);
                TOXB.ToxOpt = 0;// toxics default one class max is 3
                value3d = TOXB.GetValues(timeValue, iT);
                // Bed toxics are written over KB bed layers and the toxic class count to slot 29
                // (id 30).
                if (!write_bed_3d(nc, nc.idx[29], value3d, m_model.KB, m_model.ChemFate.ClassCount, "TOXB")) return false;
            }
            // Groundwater Variables, condition checked and included
            if (m_model.GroundwaterModule.ISGWIE > 0)
            {
                // Groundwater fields are written when ISGWIE is positive, to slots 50 to 53 (ids
                // 51 to 54).
                GroundwaterTranspirationRate tr = (GroundwaterTranspirationRate)m_model.GetParameter(Parameters.EVAPSW);
                value3d = tr.GetValues(timeValue, iT);
                if (!write_cell_1d(nc, nc.idx[50], value3d, "EVAPSW")) return false;

                GroundwaterEvaporationRate et = (GroundwaterEvaporationRate)m_model.GetParameter(Parameters.EVAPGW);
                value3d = et.GetValues(timeValue, iT);
                if (!write_cell_1d(nc, nc.idx[51], value3d, "EVAPGW")) return false;

                GroundwaterFlow flow = (GroundwaterFlow)m_model.GetParameter(Parameters.QGW);
                value3d = flow.GetValues(timeValue, iT);
                if (!write_cell_1d(nc, nc.idx[52], value3d, "QGW")) return false;

                GroundwaterElevation elv = (GroundwaterElevation)m_model.GetParameter(Parameters.AGWELV);
                value3d = elv.GetValues(timeValue, iT);
                if (!write_cell_1d(nc, nc.idx[53], value3d, "AGWELV")) return false;
            }

            // Ice Variables, condition checked and included
            if (Flags[14] > 0)
            {
                // Ice thickness and temperature go to slots 54 and 55 (ids 55 and 56).
                IceThickness ict = (IceThickness)m_model.GetParameter(Parameters.ICETHICK);
                value2d = ict.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
                if (value2d != null && !write_cell_1d(nc, nc.idx[54], value2d[0], "ICETHICK")) return false;
                IceTemperature ice = (IceTemperature)m_model.GetParameter(Parameters.ICETEMP);
                value2d = ice.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
                if (value2d != null && !write_cell_1d(nc, nc.idx[55], value2d[0], "ICETEMP")) return false;
            }

            // A false result from any of these writers stops the step.
            if (!WriteSediment(timeValue, iT)) return false;

            if (!WriteWQ(timeValue, iT)) return false;

            if (!WriteSedimentDiagenesis(timeValue, iT)) return false;

            if (!WriteRPEM(timeValue, iT)) return false;

            if (!WriteShellfish(timeValue, iT)) return false;

            if (!WriteWithdrawalReturn(timeValue, iT)) return false;

            if (!WriteWind(timeValue, iT)) return false;

            if (!WriteAirPressure(timeValue, iT)) return false;

            if (!WriteLPT(timeValue, iT)) return false;

            if (!nc_write_val(nc, nc.nc_time, timeValue, "Time")) return false;

            return true;
        }
        /// <summary>
        /// Holds the open file id, the dimension ids, counts computed from the grid, and the ids of
        /// the fixed variables. Fields ending in _dim are ids returned by nc_def_dim, not sizes;
        /// nodecnt, cellcnt, colcnt and rowcnt are sizes.
        /// </summary>
        public struct nc_dataset
        {
            /// <summary>
            /// File handle returned by Create. It is negative when creation failed.
            /// </summary>
            public int id;
            //dimention
            public int node_dim;
            public int col_dim;
            public int row_dim;
            public int lcm_dim;
            public int cnr_dim;
            /// <summary>
            /// Number of distinct corner nodes counted by nc_create_file.
            /// </summary>
            public int nodecnt;
            public int cellcnt;
            public int colcnt;
            public int rowcnt;
            /// <summary>
            /// Ids of the sigma, bottom index, layer count and layer thickness variables. nc_kl and
            /// nc_kc are defined only for non-standard vertical grids.
            /// </summary>
            public int nc_sig;
            public int nc_kl;
            public int nc_kc;
            public int nc_lyr;
            public int nc_cuv;
            public int nc_rssbc;
            public int nc_seddia;
            //LPT
            public int lpt_dim;
            //arrays
            public int[] nc_msh;
            public int[] nc_lpt;
            public int[] idx;

            public int cell_dim;
            public int time_dim;
            public int name_dim;//NEW: For Flux source name;
            public int kc_dim;
            public int dye_dim;
            public int tox_dim;
            public int nalg_dim;
            public int nzoo_dim;
            public int nshf_dim;
            public int kb_dim;
            public int sed_dim;
            public int sed_dim2;
            public int snd_dim;
            public int sxd_dim;
            public int sxd_dim2;
            public int nqctl_dim;
            public int NQWR_Dim;

            /// <summary>
            /// Current record number. WriteParameters sets it, and every record writer uses it as
            /// the time start index.
            /// </summary>
            public int time_idx;
            /// <summary>
            /// Id of the time coordinate variable, set in def_time_vars.
            /// </summary>
            public int nc_time;
        }

        /// <summary>
        /// One catalogue entry: name, units, layout code, and the ids of the layer and component
        /// dimensions it uses. layer_dim and comp_dim are dimension ids captured when
        /// define_nc_vars ran, or 0 when the layout does not use them.
        /// </summary>
        public class nc_var
        {
            public int id;
            public string name;
            public string units;
            public int data_type; //Type of variable to write... float or int
            /// <summary>
            /// Layout code read by def_var: 1 time; 2 cell; 3 time and cell; 4 time, cell and
            /// layer; 5 time, component and cell; 6 time, component, cell and layer; 7 time and
            /// component; 8 time, component and layer.
            /// </summary>
            public int dim_type;
            public int layer_dim;
            public int comp_dim;
            public string long_name;
            public int[] idx;

            public nc_var(int id1, string name1, string units1, int datatype1, int dimtype1, int layerdim1, int compdim1, string longname1)
            {
                id = id1; name = name1; units = units1; data_type = datatype1; dim_type = dimtype1; layer_dim = layerdim1; comp_dim = compdim1; long_name = longname1;
            }
        }
        #endregion
    }
}
