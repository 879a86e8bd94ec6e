/*
 * Exports model results to NetCDF-4 files that describe the grid as an unstructured mesh of
 * four-cornered cells. ExportNetCDF writes either one file or one file per day, and each goes
 * through WriteNetCDF. WriteNetCDF creates the file with nc_create_file, which builds node
 * coordinates, calls DefineVars (dimensions and fixed mesh variables, then the catalogue from
 * define_nc_vars and the selected result variables from def_time_vars) and writes the static grid
 * data. WriteParameters then walks the stored time steps, and nc_write fills one time slot per
 * step through the Write* helpers. The shared nc struct carries the file handle, dimension ids,
 * variable ids in nc.idx and the current time slot, and the Flags array selects which optional
 * variables def_time_vars defines and which the writers fill.
 */
using EVRALIX.Common;
using EVRALIX.Common.DataFormats;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Summary description for NetCDF
	/// </summary>
	public class NetCDFU : NetCDF
	{
		#region Members

		/// <summary>
		/// Describes one result variable: its 1-based id, name and units, its dim_type layout (see
		/// def_var), and the layer and component dimension ids used by that layout.
		/// </summary>
		public class nc_var
		{
			/// <summary>
			/// The catalogue puts each entry at position id - 1, and def_var finds entries by that
			/// position, not by reading this field, so the two must agree.
			/// </summary>
			public int id;
			public string name;
			public string units;
			public int data_type;
			/// <summary>
			/// Picks one of the eight dimension layouts handled in def_var, and with it the
			/// coordinates attribute; the catalogue only uses values 1 to 8.
			/// </summary>
			public int dim_type;
			/// <summary>
			/// Dimension id of the innermost axis in layouts 4, 6 and 8: nc.kc_dim for water-column
			/// values or nc.kb_dim for bed values. The catalogue passes 0 where the layout has no
			/// layer axis, and def_var does not read it then.
			/// </summary>
			public int layer_dim;
			/// <summary>
			/// Dimension id of the component axis in layouts 5 to 8, for example dye, toxic,
			/// sediment class, algae group, structure or drifter. The catalogue passes 0 where
			/// there is no component axis.
			/// </summary>
			public int comp_dim;
			public string long_name;
			public int[] idx;

			/// <summary>
			/// Parameters are taken by position, and the catalogue calls this with long positional
			/// argument lists, so reordering the two int dimension parameters here would swap layer
			/// and component axes for every entry.
			/// </summary>
			public nc_var(int id1, string name1, string units1, int datatype1, int dimtype1, int layerdim1, int compdim1, string longname1)
			{
				id = id1; name = name1; units = units1; data_type = datatype1;
				dim_type = dimtype1; layer_dim = layerdim1; comp_dim = compdim1; long_name = longname1;
			}
		}

		/// <summary>
		/// Holds the open file handle, the dimension ids, and the ids of fixed and result
		/// variables. idx maps a zero-based variable index to its NetCDF variable id.
		/// </summary>
		public struct nc_dataset
		{
			/// <summary>
			/// Handle returned by NetCDFWrapper.Create and passed to every later netCDF call for
			/// the open file; a negative value means creation failed.
			/// </summary>
			public int id;
			/// <summary>
			/// Dimension ids are assigned by nc_def_dim while the file is in define mode. They
			/// belong to the file currently open and are overwritten when the next file is defined.
			/// </summary>
			public int node_dim;
			public int col_dim;
			public int row_dim;
			public int lcm_dim;
			public int cnr_dim;
			/// <summary>
			/// Number of distinct mesh corners, counted in nc_create_file before DefineVars uses it
			/// as the NODE dimension length.
			/// </summary>
			public int nodecnt;
			/// <summary>
			/// Cell, column and row counts are set in nc_create_file before DefineVars uses them as
			/// the CELL, IC and JC dimension lengths.
			/// </summary>
			public int cellcnt;
			public int colcnt;
			public int rowcnt;
			/// <summary>
			/// Variable ids of the fixed vertical variables. Their shape depends on Grid.IGRIDV:
			/// per-cell arrays when it is positive, one shared profile otherwise.
			/// </summary>
			public int nc_sig;
			public int nc_kl;
			public int nc_kc;
			public int nc_lyr;
			/// <summary>
			/// Variable ids of CUV, RSSBC and SEDDIA, defined in DefineVars and filled once by
			/// nc_create_file.
			/// </summary>
			public int nc_cuv;
			public int nc_rssbc;
			public int nc_seddia;
			public int lpt_dim;
			/// <summary>
			/// In DefineVars the nine slots hold mesh, nv, lon, lat, lonc, latc, cell, col and row
			/// in that order, and nc_create_file writes through the same slots.
			/// </summary>
			public int[] nc_msh;
			/// <summary>
			/// Drifter track variable ids. Index 0 is trk_lon, 1 trk_lat, 2 trk_lev and 3 trk_vol,
			/// and WriteLPT writes through the same indices.
			/// </summary>
			public int[] nc_lpt;
			public int[] idx;
			public int cell_dim;
			public int time_dim;
			public int name_dim;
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
			public int nqwr_dim;
			/// <summary>
			/// Zero-based slot along the time dimension. Every per-step writer uses it as the first
			/// start index, and WriteParameters sets it before each call to nc_write.
			/// </summary>
			public int time_idx;
			/// <summary>
			/// Variable id of the time coordinate. def_time_vars defines it, and nc_write writes it
			/// after all other values of a step.
			/// </summary>
			public int nc_time;
		}

		protected const int TWO = 2; // must be type int to pass into NC calls

		protected const int THREE = 3;

		protected const int FOUR = 4;

		/// <summary>
		/// Size of the catalogue and of nc.idx. The last catalogue entry uses this constant as its
		/// id, so adding an entry means raising the count and keeping ids contiguous.
		/// </summary>
		protected const int NC_VAR_CNT = 156;

		/// <summary>
		/// Catalogue rebuilt for each file after the dimension ids are known. def_var reads it by
		/// position.
		/// </summary>
		protected List<nc_var> ncvar;

		/// <summary>
		/// Mutable struct field shared by all methods. The writers receive it by value, which works
		/// because they only read the ids and time_idx from it.
		/// </summary>
		protected nc_dataset nc;

		/// <summary>
		/// Sets the length of the time dimension. It must be assigned before a file is created.
		/// </summary>
		protected long timecnt;// = total number of output time steps

		/// <summary>
		/// Holds the 0 or 1 result of ISSPH8(), computed once when the exporter is built.
		/// </summary>
		protected int m_ISSPH8;

		#endregion Members

		#region Methods

		#region Constructor

		/// <summary>
		/// The arrays are allocated once here and reused for every file, including each daily file.
		/// </summary>
		public NetCDFU(Model model, BackgroundWorker backgroundworker)
			: base(model, backgroundworker)
        {
			// The sizes must cover the highest slots assigned later: nc_msh[8] in DefineVars and
			// nc_lpt[3] for oil drifters.
			nc.nc_msh = new int[9];
			nc.nc_lpt = new int[6];
			// One slot per catalogue entry, addressed with id - 1.
			nc.idx = new int[NC_VAR_CNT];
			// Evaluated against the model as it stands at construction; later changes to the model
			// are not picked up.
			m_ISSPH8 = ISSPH8();
            // Replaces the 50-slot array made by the base constructor with the model's own array
            // reference, so selections made on the model decide what this exporter defines and
            // writes.
            Flags = model.NetCDFBase.Flags;
        }

        #endregion Constructor

		/// <summary>
		/// Builds the catalogue of all NC_VAR_CNT variables. The list position must equal id - 1,
		/// so entries must stay in id order with no gaps. It must run after the dimensions are
		/// defined, because the layer and component dimension ids are copied in here.
		/// </summary>
		private List<nc_var> define_nc_vars()
		{
			// A new list is built on every call. It is called once per file, inside DefineVars or
			// nc_create_hf_file, after the dimensions have been defined.
			List<nc_var> ncvar = new List<nc_var>();

			ncvar.Clear();

			// Layout 3 stores one value per cell per time step. The layer and component arguments
			// are 0 because def_var does not read them for this layout.
			ncvar.Add(new nc_var(1, "BELV", "m", 0, 3, 0, 0, "Bottom elevation"));
			ncvar.Add(new nc_var(2, "HP", "m", 0, 3, 0, 0, "Water depth"));
			ncvar.Add(new nc_var(3, "WSEL", "m", 0, 3, 0, 0, "Water surface elevation"));

			// Layout 4 needs a layer dimension. nc.kc_dim must already hold the id of this file's
			// KC dimension, which is why the catalogue is built after DefineVars defines it.
			ncvar.Add(new nc_var(4, "U", "m/s", 0, 4, nc.kc_dim, 0, "Eastward water velocity"));
			ncvar.Add(new nc_var(5, "V", "m/s", 0, 4, nc.kc_dim, 0, "Northward water velocity"));
			ncvar.Add(new nc_var(6, "W", "m/s", 0, 4, nc.kc_dim, 0, "Upward water velocity"));

			// DELT is layout 1, a single value per time step, written in nc_write through
			// nc_write_val.
			ncvar.Add(new nc_var(7, "DELT", "sec.", 0, 1, 0, 0, "Time step"));

			// Id 8 is defined for every file by def_time_vars. nc_write writes it only when
			// Flags[1] is set and ISBEDSTR is not 1.
			ncvar.Add(new nc_var(8, "total_shear", "N/m2", 0, 3, 0, 0, "Total bed shear stress"));
			ncvar.Add(new nc_var(9, "cohesive_shear", "N/m2", 0, 3, 0, 0, "Cohesive grain size shear stress"));
			ncvar.Add(new nc_var(10, "noncohesive_shear", "N/m2", 0, 3, 0, 0, "Non-cohesive grain size shear stress"));

			ncvar.Add(new nc_var(11, "current_shear", "N/m2", 0, 3, 0, 0, "Current-induced bed shear stress"));
			ncvar.Add(new nc_var(12, "wave_shear", "N/m2", 0, 3, 0, 0, "Wave-induced bed shear stress"));
			// Ids 13 and 14 are defined and written under Flags[3], from components 0 and 1 of the
			// wind vector.
			ncvar.Add(new nc_var(13, "wind_x", "m/s", 0, 3, 0, 0, "Eastward wind velocity"));
			ncvar.Add(new nc_var(14, "wind_y", "m/s", 0, 3, 0, 0, "Northward wind velocity"));

			// Ids 15 to 17 are defined when ISWAVE is 3 or more, and ids 18 to 21 only when ISWAVE
			// is 4.
			ncvar.Add(new nc_var(15, "wave_height", "m", 0, 3, 0, 0, "Significant wave height"));
			ncvar.Add(new nc_var(16, "wave_direction", "degree", 0, 3, 0, 0, "Wave direction"));
			ncvar.Add(new nc_var(17, "wave_period", "sec.", 0, 3, 0, 0, "Wave period"));
			ncvar.Add(new nc_var(18, "wave_dissipation", "W/m2", 0, 3, 0, 0, "Wave energy dissipation"));
			ncvar.Add(new nc_var(19, "wave_SXX", "W/m2", 0, 3, 0, 0, "Wave radian stress Sxx"));
			ncvar.Add(new nc_var(20, "wave_SXY", "W/m2", 0, 3, 0, 0, "Wave radian stress Sxy"));
			ncvar.Add(new nc_var(21, "wave_SYY", "W/m2", 0, 3, 0, 0, "Wave radian stress Syy"));

			// Salinity and temperature are layered water-column values. write_wc_2d fills them
			// with missing_value below each cell's first active layer.
			ncvar.Add(new nc_var(22, "salinity", "ppt", 0, 4, nc.kc_dim, 0, "Salinity"));
			ncvar.Add(new nc_var(23, "temperature", "degC", 0, 4, nc.kc_dim, 0, "Water temperature"));
			ncvar.Add(new nc_var(24, "bed_temperature", "degC", 0, 3, 0, 0, "Bed temperature"));

			ncvar.Add(new nc_var(25, "evaporation", "mm/s", 0, 3, 0, 0, "Evaporation"));
			ncvar.Add(new nc_var(26, "rainfall", "mm/day", 0, 3, 0, 0, "Rainfall"));

			// Layout 6 is (time, component, cell, layer). For dye the component axis has NDYE
			// entries.
			ncvar.Add(new nc_var(27, "dye", "mg/L", 0, 6, nc.kc_dim, nc.dye_dim, "Dye"));

			ncvar.Add(new nc_var(28, "shellfish_larvae", "mg/L", 0, 4, nc.kc_dim, 0, "Shellfish larvae"));

			// Water-column toxics use kc_dim as their layer axis, while bed toxics below use
			// kb_dim with the same NTOX component axis.
			ncvar.Add(new nc_var(29, "toxics", "ug/L", 0, 6, nc.kc_dim, nc.tox_dim, "Toxics"));
			ncvar.Add(new nc_var(30, "bed_toxics", "mg/kg", 0, 6, nc.kb_dim, nc.tox_dim, "Bed toxics"));

			ncvar.Add(new nc_var(31, "bed_top", "layer", 1, 3, 0, 0, "Sediment bed top layer index"));
			// Bed entries use nc.kb_dim as their layer dimension instead of the water-column
			// nc.kc_dim.
			ncvar.Add(new nc_var(32, "bed_thickness", "m", 0, 4, nc.kb_dim, 0, "Bed sediment thickness"));
			ncvar.Add(new nc_var(33, "bed_wet_density", "kg/m3", 0, 4, nc.kb_dim, 0, "Sediment bed wet density"));
			ncvar.Add(new nc_var(34, "bed_porosity", "-", 0, 4, nc.kb_dim, 0, "Bed sediment porosity"));

			// Layout 5 has a component axis but no layer axis: (time, class, cell). Cohesive
			// top-layer mass uses NSED, non-cohesive uses NSND.
			ncvar.Add(new nc_var(35, "bed_top_mass_cohesive", "g/m2", 0, 5, 0, nc.sed_dim, "Bed mass cohesive (Top Layer)"));
			ncvar.Add(new nc_var(36, "bed_top_mass_noncohesive", "g/m2", 0, 5, 0, nc.snd_dim, "Bed mass non-cohesive (Top Layer)"));

			// Water-column cohesive sediment uses the NSED2 dimension, while the bed mass of id 35
			// uses NSED.
			ncvar.Add(new nc_var(37, "cohesive_sediment", "mg/L", 0, 6, nc.kc_dim, nc.sed_dim2, "Cohesive sediment"));
			ncvar.Add(new nc_var(38, "noncohesive_sediment", "mg/L", 0, 6, nc.kc_dim, nc.snd_dim, "Non-cohesive sediment"));

			ncvar.Add(new nc_var(39, "active_layer", "-", 1, 4, nc.kb_dim, 0, "Active layer"));
			ncvar.Add(new nc_var(40, "bed_tau", "dynes/cm2", 0, 3, 0, 0, "Shear stress"));
			// Bed mass and mass fraction use the NSXD dimension, whose length is
			// m_model.NSXDValid. WriteSediment passes the same count as the component number.
			ncvar.Add(new nc_var(41, "bed_mass", "g/m2", 0, 6, nc.kb_dim, nc.sxd_dim, "Sediment mass"));
			ncvar.Add(new nc_var(42, "bed_dry_density", "g/cm3", 0, 4, nc.kb_dim, 0, "Dry bulk density"));
			ncvar.Add(new nc_var(43, "bed_mass_fraction", "-", 0, 6, nc.kb_dim, nc.sxd_dim, "Sediment mass fraction"));
			ncvar.Add(new nc_var(44, "bed_d50", "microns", 0, 3, 0, 0, "Average particle size of bed surface"));

			// The erosion and deposition rate layout depends on the project version. From this
			// version on they are per size class (time, NSXD2, cell); before it they are a single
			// total per cell. WriteSediment makes the same choice when writing.
			if (m_model.ProjVersion >= Versions.V20230507)
			{
				// nc.sxd_dim2 has length NSXDValid2, the component count WriteSediment passes for
				// these two rates in the per-class case.
				ncvar.Add(new nc_var(45, "bed_erosion_rate", "g/cm2/s", 0, 5, 0, nc.sxd_dim2, "Erosion rate in the cell for each size class"));
				ncvar.Add(new nc_var(46, "bed_deposition_rate", "g/cm2/s", 0, 5, 0, nc.sxd_dim2, "Deposition rate in the cell for each size class"));
			}
			else
			{
				ncvar.Add(new nc_var(45, "bed_erosion_rate", "g/cm2/s", 0, 3, 0, 0, "Total erosion rate in the cell"));
				ncvar.Add(new nc_var(46, "bed_deposition_rate", "g/cm2/s", 0, 3, 0, 0, "Total deposition rate in the cell"));
			}

			// Bedload variables are defined in def_time_vars only in the ZLJ branch, and only when
			// non-cohesive sediment, bedload calculation and sand classes are all present.
			ncvar.Add(new nc_var(47, "bedload_mass", "g/m2", 0, 5, 0, nc.sxd_dim, "Bedload mass for each size class"));
			ncvar.Add(new nc_var(48, "bedload_x", "g/s", 0, 5, 0, nc.sxd_dim, "Bedload transport in x-direction"));
			ncvar.Add(new nc_var(49, "bedload_y", "g/s", 0, 5, 0, nc.sxd_dim, "Bedload transport in y-direction"));
			ncvar.Add(new nc_var(50, "bedload_toxics", "mg/m2", 0, 5, 0, nc.tox_dim, "Bedload toxic concentration"));

			// Groundwater entries are defined under Flags[7]. nc_write writes them when
			// GroundwaterModule.ISGWIE is above 0.
			ncvar.Add(new nc_var(51, "EVAPSW", "m3/s", 0, 3, 0, 0, "Groundwater transpiration"));
			ncvar.Add(new nc_var(52, "EVAPGW", "m3/s", 0, 3, 0, 0, "Groundwater evaporation"));
			ncvar.Add(new nc_var(53, "gw_flow", "m3/s", 0, 3, 0, 0, "Groundwater inflow"));
			ncvar.Add(new nc_var(54, "gw_level", "m", 0, 3, 0, 0, "Groundwater table"));

			// Ice thickness and temperature are defined and written under Flags[14], each from the
			// first row of the vertically aggregated values.
			ncvar.Add(new nc_var(55, "ice_thick", "m", 0, 3, 0, 0, "Ice thickness"));
			ncvar.Add(new nc_var(56, "ice_temp", "degC", 0, 3, 0, 0, "Ice temperature"));

			// Ids 57 to 74 form a contiguous block that def_time_vars maps onto Flags[25] to
			// Flags[42] by subtracting 32. Inserting an entry inside the block would shift that
			// mapping and the nc.idx slots used by WriteWQ.
			ncvar.Add(new nc_var(57, "RPOC", "mg/L", 0, 4, nc.kc_dim, 0, "Refractory particulate organic carbon"));
			ncvar.Add(new nc_var(58, "LPOC", "mg/L", 0, 4, nc.kc_dim, 0, "Labile particulate organic carbon"));
			ncvar.Add(new nc_var(59, "DOC", "mg/L", 0, 4, nc.kc_dim, 0, "Dissolved organic carbon"));

			ncvar.Add(new nc_var(60, "RPOP", "mg/L", 0, 4, nc.kc_dim, 0, "Refractory particulate organic phosphorus"));
			ncvar.Add(new nc_var(61, "LPOP", "mg/L", 0, 4, nc.kc_dim, 0, "Labile particulate organic phosphorus"));
			ncvar.Add(new nc_var(62, "DOP", "mg/L", 0, 4, nc.kc_dim, 0, "Dissolved organic phosphorus"));
			ncvar.Add(new nc_var(63, "P4D", "mg/L", 0, 4, nc.kc_dim, 0, "Total phosphate"));

			ncvar.Add(new nc_var(64, "RPON", "mg/L", 0, 4, nc.kc_dim, 0, "Refractory particulate organic nitrogen"));
			ncvar.Add(new nc_var(65, "LPON", "mg/L", 0, 4, nc.kc_dim, 0, "Labile particulate organic nitrogen"));
			ncvar.Add(new nc_var(66, "DON", "mg/L", 0, 4, nc.kc_dim, 0, "Dissolved organic nitrogen"));
			ncvar.Add(new nc_var(67, "NHX", "mg/L", 0, 4, nc.kc_dim, 0, "Ammonia nitrogen"));
			ncvar.Add(new nc_var(68, "NOX", "mg/L", 0, 4, nc.kc_dim, 0, "Nitrate nitrogen"));

			ncvar.Add(new nc_var(69, "SUU", "mg/L", 0, 4, nc.kc_dim, 0, "Particulate biogenic silica"));
			ncvar.Add(new nc_var(70, "SAA", "mg/L", 0, 4, nc.kc_dim, 0, "Available dissolved silica"));

			ncvar.Add(new nc_var(71, "COD", "mg/L", 0, 4, nc.kc_dim, 0, "Chemical oxygen demand"));
			ncvar.Add(new nc_var(72, "DOX", "mg/L", 0, 4, nc.kc_dim, 0, "Dissolved oxygen"));
			ncvar.Add(new nc_var(73, "TAM", "mg/L", 0, 4, nc.kc_dim, 0, "Total active metal"));
			ncvar.Add(new nc_var(74, "FCB", "MPN/100ml", 0, 4, nc.kc_dim, 0, "Fecal coliform bacteria"));
			ncvar.Add(new nc_var(75, "CO2", "mg/L", 0, 4, nc.kc_dim, 0, "Carbon dioxide"));

			// ALG and ZOO use the NALG and NZOO component dimensions. WriteWQ passes NALGAE and
			// NZOOP as component counts, which are the same model values that size those
			// dimensions.
			ncvar.Add(new nc_var(76, "ALG", "mgC/L", 0, 6, nc.kc_dim, nc.nalg_dim, "Phytoplankton"));
			ncvar.Add(new nc_var(77, "ZOO", "mgC/L", 0, 6, nc.kc_dim, nc.nzoo_dim, "Zooplankton"));

			// Ids 78 to 116 are defined as one block under Flags[49], and WriteSedimentDiagenesis
			// writes them through nc.idx[77] to nc.idx[115].
			ncvar.Add(new nc_var(78, "SMPON1", "g/m3", 0, 3, 0, 0, "Particulate organic nitrogen in G-class 1"));
			ncvar.Add(new nc_var(79, "SMPON2", "g/m3", 0, 3, 0, 0, "Particulate organic nitrogen in G-class 2"));
			ncvar.Add(new nc_var(80, "SMPON3", "g/m3", 0, 3, 0, 0, "Particulate organic nitrogen in G-class 3"));

			ncvar.Add(new nc_var(81, "SMPOP1", "g/m3", 0, 3, 0, 0, "Particulate organic phosphorus in G-class 1"));
			ncvar.Add(new nc_var(82, "SMPOP2", "g/m3", 0, 3, 0, 0, "Particulate organic phosphorus in G-class 2"));
			ncvar.Add(new nc_var(83, "SMPOP3", "g/m3", 0, 3, 0, 0, "Particulate organic phosphorus in G-class 3"));

			ncvar.Add(new nc_var(84, "SMPOC1", "g/m3", 0, 3, 0, 0, "Particulate organic carbon in G-class 1"));
			ncvar.Add(new nc_var(85, "SMPOC2", "g/m3", 0, 3, 0, 0, "Particulate organic carbon in G-class 2"));
			ncvar.Add(new nc_var(86, "SMPOC3", "g/m3", 0, 3, 0, 0, "Particulate organic carbon in G-class 3"));

			ncvar.Add(new nc_var(87, "SMDFN1", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from PON into G1"));
			ncvar.Add(new nc_var(88, "SMDFN2", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from PON into G2"));
			ncvar.Add(new nc_var(89, "SMDFN3", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from PON into G3"));

			ncvar.Add(new nc_var(90, "SMDFP1", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POP into G1"));
			ncvar.Add(new nc_var(91, "SMDFP2", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POP into G2"));
			ncvar.Add(new nc_var(92, "SMDFP3", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POP into G3"));

			ncvar.Add(new nc_var(93, "SMDFC1", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POC into G1"));
			ncvar.Add(new nc_var(94, "SMDFC2", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POC into G2"));
			ncvar.Add(new nc_var(95, "SMDFC3", "g/m2/day", 0, 3, 0, 0, "Flux to sediment bed from POC into G3"));

			// The layer 1 and layer 2 entries of each pair come from the same parameter object,
			// read twice with a different LayerOption.
			ncvar.Add(new nc_var(96, "SM1NH4", "g/m3", 0, 3, 0, 0, "Ammonium-nitrogen concentration in layer 1"));
			ncvar.Add(new nc_var(97, "SM2NH4", "g/m3", 0, 3, 0, 0, "Ammonium-nitrogen concentration in layer 2"));
			ncvar.Add(new nc_var(98, "SM1NO3", "g/m3", 0, 3, 0, 0, "Nitrate-nitrogen concentration in layer 1"));
			ncvar.Add(new nc_var(99, "SM2NO3", "g/m3", 0, 3, 0, 0, "Nitrate-nitrogen concentration in layer 2"));

			ncvar.Add(new nc_var(100, "SM1PO4", "g/m3", 0, 3, 0, 0, "Orthophosphate as phosphorus concentration in layer 1"));
			ncvar.Add(new nc_var(101, "SM2PO4", "g/m3", 0, 3, 0, 0, "Orthophosphate as phosphorus concentration in layer 2"));

			ncvar.Add(new nc_var(102, "SM1H2S", "g/m3", 0, 3, 0, 0, "Sulfide concentration in layer 1"));
			ncvar.Add(new nc_var(103, "SM2H2S", "g/m3", 0, 3, 0, 0, "Sulfide concentration in layer 2"));

			ncvar.Add(new nc_var(104, "SM1SI", "g/m3", 0, 3, 0, 0, "Available dissolved silica in layer 1"));
			ncvar.Add(new nc_var(105, "SM2SI", "g/m3", 0, 3, 0, 0, "Available dissolved silica in layer 2"));
			ncvar.Add(new nc_var(106, "SMPSI", "g/m3", 0, 3, 0, 0, "Biogenic particulate silica"));

			ncvar.Add(new nc_var(107, "SMBST", "day", 0, 3, 0, 0, "Accumulated benthic stress"));
			ncvar.Add(new nc_var(108, "SMT", "degC", 0, 3, 0, 0, "Sediment temperature"));
			ncvar.Add(new nc_var(109, "SMCSOD", "g/m2/day", 0, 3, 0, 0, "Carbonaceous sediment oxygen demands"));
			ncvar.Add(new nc_var(110, "SMNSOD", "g/m2/day", 0, 3, 0, 0, "Nitrogenous sediment oxygen demands"));

			ncvar.Add(new nc_var(111, "WQBFNH4", "g/m2/day", 0, 3, 0, 0, "Ammonium flux"));
			ncvar.Add(new nc_var(112, "WQBFNO3", "g/m2/day", 0, 3, 0, 0, "Nitrate flux"));
			ncvar.Add(new nc_var(113, "WQBFO2", "g/m2/day", 0, 3, 0, 0, "Sediment oxygen flux"));
			ncvar.Add(new nc_var(114, "WQBFCOD", "g/m2/day", 0, 3, 0, 0, "COD flux"));
			ncvar.Add(new nc_var(115, "WQBFPO4D", "g/m2/day", 0, 3, 0, 0, "Phosphate flux"));
			ncvar.Add(new nc_var(116, "WQBFSAD", "g/m2/day", 0, 3, 0, 0, "Silica flux"));

			// Ids 117 to 120 are defined under Flags[46], and WriteRPEM writes them through
			// nc.idx[116] to nc.idx[119].
			ncvar.Add(new nc_var(117, "WQRPS", "gC/m2", 0, 3, 0, 0, "Shoot carbon"));
			ncvar.Add(new nc_var(118, "WQRPR", "gC/m2", 0, 3, 0, 0, "Root carbon"));
			ncvar.Add(new nc_var(119, "WQRPE", "gC/m2", 0, 3, 0, 0, "Epiphyte carbon"));
			ncvar.Add(new nc_var(120, "WQRPD", "gC/m2", 0, 3, 0, 0, "Detritus carbon"));

			// Layout 8 is (time, structure, layer), with no cell axis. The component is the
			// structure count NQCTL.
			ncvar.Add(new nc_var(121, "HS_IN", "m3/s", 0, 8, nc.kc_dim, nc.nqctl_dim, "Control structure inflow"));
			ncvar.Add(new nc_var(122, "HS_OUT", "m3/s", 0, 8, nc.kc_dim, nc.nqctl_dim, "Control structure outflow"));

			// Layout 7 holds one value per structure per time step. These entries are defined
			// under Flags[8] only when control series or rules exist, and id 124 is left out.
			ncvar.Add(new nc_var(123, "HS_STATE", "-", 1, 7, 0, nc.nqctl_dim, "Hydraulic structure operation state"));
			ncvar.Add(new nc_var(124, "HS_UNITS", "-", 1, 7, 0, nc.nqctl_dim, "Hydraulic structure operation units"));
			ncvar.Add(new nc_var(125, "HS_CURVE", "-", 1, 7, 0, nc.nqctl_dim, "Hydraulic structure operation rating curve"));
			ncvar.Add(new nc_var(126, "HS_FLOW", "m3/s", 0, 7, 0, nc.nqctl_dim, "Hydraulic structure flow"));
			ncvar.Add(new nc_var(127, "HS_HEIGHT", "m", 0, 7, 0, nc.nqctl_dim, "Hydraulic structure opening height"));
			ncvar.Add(new nc_var(128, "HS_WIDTH", "m", 0, 7, 0, nc.nqctl_dim, "Hydraulic structure opening width"));
			ncvar.Add(new nc_var(129, "HS_SILL", "m", 0, 7, 0, nc.nqctl_dim, "Hydraulic structure sill"));

			// Withdrawal and return entries use the NQWR dimension and are defined together with
			// the structure flows under Flags[8].
			ncvar.Add(new nc_var(130, "WR_STATE", "-", 1, 7, 0, nc.nqwr_dim, "Withdrawal/return operation state"));
			ncvar.Add(new nc_var(131, "WR_FLOW", "m3/s", 0, 7, 0, nc.nqwr_dim, "Withdrawal/return flow"));

			// Ids 132 to 154 are defined as one block under Flags[47], and WriteShellfish writes
			// them through nc.idx[131] to nc.idx[153]. Their component axis is NSHF, which
			// DefineVars creates only when SFLModule exists.
			ncvar.Add(new nc_var(132, "SF_WCK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish carbon weight per grid cell layer"));
			ncvar.Add(new nc_var(133, "SF_WIN", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish carbon weight per individual"));
			ncvar.Add(new nc_var(134, "SF_LIK", "mm", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish length"));
			ncvar.Add(new nc_var(135, "SF_NIK", "#", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish individuals per layer per grid cell"));
			ncvar.Add(new nc_var(136, "SF_DIK", "#", 0, 6, nc.kc_dim, nc.nshf_dim, "Number of death shellfish individuals"));
			ncvar.Add(new nc_var(137, "SF_HIK", "#", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish harvested individuals"));
			ncvar.Add(new nc_var(138, "SF_HWK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish harvested weight"));
			ncvar.Add(new nc_var(139, "SF_NPK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish net production"));
			ncvar.Add(new nc_var(140, "SF_PRK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish reproductive tissue production"));
			ncvar.Add(new nc_var(141, "SF_CRBK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish cumulative reproductive biomass"));
			ncvar.Add(new nc_var(142, "SF_SPNK", "gC", 0, 6, nc.kc_dim, nc.nshf_dim, "Shellfish spawn"));
			ncvar.Add(new nc_var(143, "SF_WDC", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish dry meat weight per grid cell"));
			ncvar.Add(new nc_var(144, "SF_NIC", "#", 0, 5, 0, nc.nshf_dim, "Shellfish individuals per grid cell"));
			ncvar.Add(new nc_var(145, "SF_FR", "L/#/hour", 0, 5, 0, nc.nshf_dim, "Shellfish filtration rate"));
			ncvar.Add(new nc_var(146, "SF_BMG", "1/day", 0, 5, 0, nc.nshf_dim, "Shellfish basal metabolic rate"));
			ncvar.Add(new nc_var(147, "SF_RESP", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish respiration"));
			ncvar.Add(new nc_var(148, "SF_GRAZ", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish ingestion"));
			ncvar.Add(new nc_var(149, "SF_DEAT", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish Death"));
			ncvar.Add(new nc_var(150, "SF_FECA", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish feces"));
			ncvar.Add(new nc_var(151, "SF_URIN", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish urine"));
			ncvar.Add(new nc_var(152, "SF_RPOC", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish RPOC"));
			ncvar.Add(new nc_var(153, "SF_LPOC", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish LPOC"));
			ncvar.Add(new nc_var(154, "SF_DOC", "gC", 0, 5, 0, nc.nshf_dim, "Shellfish DOC"));

			// Oil mass uses the NPD drifter dimension. DefineVars creates that dimension only when
			// drifters exist, and defines this entry only for oil runs under Flags[11].
			ncvar.Add(new nc_var(155, "MOC", "kg", 0, 5, 0, nc.lpt_dim, "Oil Mass"));
			// The last entry uses NC_VAR_CNT as its id, so nc.idx has exactly one slot per entry.
			ncvar.Add(new nc_var(NC_VAR_CNT, "air_pressure", "hPa", 0, 3, 0, 0, "Barometric pressure"));

			return ncvar;
		}

		/// <summary>
		/// Defines the NetCDF variable for entry varid of ncvar; varid is 1-based. The dim_type
		/// decides the dimension order: 1=(time), 2=(cell), 3=(time,cell), 4=(time,cell,layer),
		/// 5=(time,comp,cell), 6=(time,comp,cell,layer), 7=(time,comp), 8=(time,comp,layer).
		/// Returns false on the first NetCDF error.
		/// </summary>
		private bool def_var(nc_dataset nc, List<nc_var> ncvar, int varid)
		{
			// Receives the new variable's id from nc_def_var. Every attribute call below addresses
			// the variable through it, and it is finally stored in nc.idx.
			int id = 0;
			int[] dims;

			// ncvar and nc.idx are zero-based while the ids are 1-based. Variable id 13 (wind_x)
			// therefore lives at ncvar[12] and nc.idx[12], which is why the writers index nc.idx
			// with id - 1.
			int idx = varid - 1;

			// All failures in this method report with this single message, which names the
			// variable.
			var msg = "Define " + ncvar[idx].name + " error";

			var type = ncvar[idx].dim_type;

			switch (type)
			{
				case 1:
					dims = new int[] { nc.time_dim };
					if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[idx].name, NcType.NC_FLOAT, dims.Length, dims, ref id), msg)) return false;
					break;

				case 2:
					dims = new int[] { nc.cell_dim };
					if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[idx].name, NcType.NC_FLOAT, dims.Length, dims, ref id), msg)) return false;
					break;

				case 3:
					dims = new int[] { nc.time_dim, nc.cell_dim };
					if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[idx].name, NcType.NC_FLOAT, dims.Length, dims, ref id), msg)) return false;
					break;

				case 4:
					// The layer axis comes last, so one cell's layers are contiguous in the file.
					// write_wc_2d and write_cell_2d fill their buffers in the same order.
					dims = new int[] { nc.time_dim, nc.cell_dim, ncvar[idx].layer_dim };
					if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[idx].name, NcType.NC_FLOAT, dims.Length, dims, ref id), msg)) return false;
					break;

				case 5:
					// The component comes before the cell. write_wc_3d, write_cell_3d and
					// write_bed_3d make the component their outermost loop to match.
					dims = new int[] { nc.time_dim, ncvar[idx].comp_dim, nc.cell_dim };
					if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[idx].name, NcType.NC_FLOAT, dims.Length, dims, ref id), msg)) return false;
					break;

				case 6:
					dims = new int[] { nc.time_dim, ncvar[idx].comp_dim, nc.cell_dim, ncvar[idx].layer_dim };
					if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[idx].name, NcType.NC_FLOAT, dims.Length, dims, ref id), msg)) return false;
					break;

				case 7:
					dims = new int[] { nc.time_dim, ncvar[idx].comp_dim };
					if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[idx].name, NcType.NC_FLOAT, dims.Length, dims, ref id), msg)) return false;
					break;

				case 8:
					dims = new int[] { nc.time_dim, ncvar[idx].comp_dim, ncvar[idx].layer_dim };
					if (!check_err(NetCDFWrapper.nc_def_var(nc.id, ncvar[idx].name, NcType.NC_FLOAT, dims.Length, dims, ref id), msg)) return false;
					break;
			}

			// Enables shuffle and deflate (the two 1 arguments) at level DEFLEV. A level of 0
			// skips the call and leaves the variable uncompressed.
			if (NetCDF.DEFLEV > 0)
				if (!check_err(NetCDFWrapper.nc_def_var_deflate(nc.id, id, 1, 1, NetCDF.DEFLEV), msg)) return false;

			// long_name and units are copied from the catalogue entry unchanged.
			if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "long_name", ncvar[idx].long_name), msg)) return false;
			if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "units", ncvar[idx].units), msg)) return false;

			switch (ncvar[idx].dim_type)
			{
				// The coordinates attribute names the variables a reader pairs with the axes.
				// Layouts with a layer axis add sigma, and the ones with a cell axis add latc and
				// lonc.
				case 1: if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "coordinates", "time"), msg)) return false; break;
				case 2: if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "coordinates", "latc lonc"), msg)) return false; break;
				case 3: if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "coordinates", "time latc lonc"), msg)) return false; break;
				case 4: if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "coordinates", "time sigma latc lonc"), msg)) return false; break;
				case 5: if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "coordinates", "time latc lonc"), msg)) return false; break;
				case 6: if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "coordinates", "time sigma latc lonc"), msg)) return false; break;
				case 7: if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "coordinates", "time"), msg)) return false; break;
				case 8: if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "coordinates", "time sigma"), msg)) return false; break;
			}

			// Layouts 2 to 8 are tied to the mesh variable through the mesh and location
			// attributes; layout 1 (time only) is not.
			if (ncvar[idx].dim_type >= 2 && ncvar[idx].dim_type <= 8)
			{
				if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "mesh", "mesh"), msg)) return false;
				if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "location", "cell"), msg)) return false;
			}

			// The layout code itself is stored on the variable as an integer attribute named type.
			if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "type", ncvar[idx].dim_type), msg)) return false;
			// Positions never written read back as missing_value, -999. This also covers the
			// layers masked by write_wc_2d and write_wc_3d.
			if (!check_err(NetCDFWrapper.putAtt(nc.id, id, "_FillValue", missing_value), msg)) return false;

			// nc is a struct copy, but idx is an array shared with the caller's struct, so the
			// file variable id stored here stays visible to the writers.
			nc.idx[idx] = id;

			return true;
		}

		/// <summary>
		/// Defines the time coordinate and then every selected result variable. The if-chains
		/// mirror the flag tests in the write methods. A variable written without being defined
		/// here would have no valid id in nc.idx.
		/// </summary>
		private bool def_time_vars(ref nc_dataset nc, int ix, List<nc_var> ncvar)
		{
			// Holds the status of the time-coordinate calls only. The variable definitions below
			// report through their own bool results, so the final return reflects the last
			// time-coordinate call.
			int status = 0;
			var dims = new int[] { nc.time_dim };
			// Time is stored as a double in days since BASEDATE. The ix argument is not read.
			status = NetCDFWrapper.nc_def_var(nc.id, "time", NcType.NC_DOUBLE, dims.Length, dims, ref nc.nc_time);
			// The attributes describe time as the T axis in days since the base date with a julian
			// calendar, as CF conventions expect.
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_time, "long_name", "time");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_time, "units", "days since " + m_model.Timing.BASEDATE);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_time, "calendar", "julian");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_time, "axis", "T");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_time, "format", "modified julian day (MJD)");

			if (DEFLEV > 0)
				status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_time, 1, 1, DEFLEV);

			// Ids 1 to 7 (BELV, HP, WSEL, U, V, W, DELT) are always defined, because nc_write
			// writes them for every step.
			for (int i = 1; i <= 7; i++)
				if (!def_var(nc, ncvar, i)) return false;

			// Id 8 (total_shear) is defined for every file, even though nc_write writes it only
			// under some conditions.
			if (!def_var(nc, ncvar, 8)) return false;

			// Id 9 is added only when ISBEDSTR is 1 and the ZLJ sediment model is not in use.
			if (m_model.SedORG.ISBEDSTR == 1)
			{
				if (!m_model.SedimentModule.IsSedZLJ)
				{
					if (!def_var(nc, ncvar, 9))
						return false;
				}
			}

			// Flags[1] adds wave shear (id 12) and current shear (id 11). An ISWAVE of 3 or more
			// adds height, direction and period, and an ISWAVE of 4 also adds dissipation and the
			// three stress terms.
			if (Flags[1] > 0)
			{
				if (!def_var(nc, ncvar, 12)) return false;
				if (!def_var(nc, ncvar, 11)) return false;

				if (m_model.ISWAVE >= 3)
				{
					for (int i = 15; i <= 17; i++)
						if (!def_var(nc, ncvar, i)) return false;

					if (m_model.ISWAVE == 4)
					{
						for (int i = 18; i <= 21; i++)
							if (!def_var(nc, ncvar, i)) return false;
					}
				}
			}

			// Each line ties one flag to one id. For example Flags[15] defines salinity (id 22)
			// and Flags[12] temperature (id 23). nc_write tests the same flags before writing.
			if (Flags[15] > 0) if (!def_var(nc, ncvar, 22)) return false;
			if (Flags[12] > 0) if (!def_var(nc, ncvar, 23)) return false;
			if (Flags[13] > 0) if (!def_var(nc, ncvar, 24)) return false;
			if (Flags[6] > 0) if (!def_var(nc, ncvar, 25)) return false;
			if (Flags[5] > 0) if (!def_var(nc, ncvar, 26)) return false;
			if (Flags[16] > 0) if (!def_var(nc, ncvar, 27)) return false;
			if (Flags[48] > 0) if (!def_var(nc, ncvar, 28)) return false;
			if (Flags[23] > 0) if (!def_var(nc, ncvar, 29)) return false;

			// Bed top, thickness, wet density and porosity (ids 31 to 34) are defined when either
			// cohesive or non-cohesive bed output is selected.
			if (Flags[20] > 0 || Flags[21] > 0)
			{
				for (int i = 31; i <= 34; i++)
					if (!def_var(nc, ncvar, i)) return false;
			}

			if (Flags[17] > 0) if (!def_var(nc, ncvar, 37)) return false;
			if (Flags[18] > 0) if (!def_var(nc, ncvar, 38)) return false;

			// Top-layer bed masses follow their own flags: cohesive (id 35) under Flags[20],
			// non-cohesive (id 36) under Flags[21].
			if(Flags[20] > 0) if (!def_var(nc, ncvar, 35)) return false;
			if (Flags[21] > 0) if (!def_var(nc, ncvar, 36)) return false;

			// Flags[22] adds bedload x and y (ids 48 and 49) outside the ZLJ test.
			if (Flags[22] > 0)
			{
				if (!def_var(nc, ncvar, 48)) return false;
				if (!def_var(nc, ncvar, 49)) return false;
			}

			if (Flags[7] > 0)
				for (int i = 51; i <= 54; i++)
					if (!def_var(nc, ncvar, i)) return false;

			if (Flags[14] > 0)
			{
				if (!def_var(nc, ncvar, 55)) return false;
				if (!def_var(nc, ncvar, 56)) return false;
			}

			// The ZLJ model adds the active layer and ids 40 to 46. The other path defines only
			// bed mass, mass fraction and d50. In both paths bed toxics (id 30) are defined only
			// here, so Flags[24] has no effect without Flags[20] or Flags[21].
			if (Flags[20] > 0 || Flags[21] > 0)
			{
				if (m_model.SedimentModule.IsSedZLJ)
				{
					if (!def_var(nc, ncvar, 39)) return false;

					for (int i = 40; i <= 46; i++)
					{
						if (!def_var(nc, ncvar, i)) return false;
					}

					// Bedload ids 47 to 49 need non-cohesive sediment switched on, bedload
					// calculation (NCALC_BL above 0) and at least one sand class.
					if (m_model.IsNoncohesiveOn && m_model.SedZLJ.NCALC_BL > 0 && m_model.NSND > 0)
					{
						for (int i = 47; i <= 49; i++)
							if (!def_var(nc, ncvar, i))
								return false;
					}

					if (Flags[24] > 0) if (!def_var(nc, ncvar, 30)) return false;
					if (Flags[25] > 0) if (!def_var(nc, ncvar, 50)) return false;
				}
				else
				{
					if (!def_var(nc, ncvar, 41)) return false;
					if (!def_var(nc, ncvar, 43)) return false;
					if (!def_var(nc, ncvar, 44)) return false;
					if (Flags[24] > 0) if (!def_var(nc, ncvar, 30)) return false;
				}
			}

			// Ids 57 to 74 map onto consecutive flags through i - 32. For example, id 57 (RPOC)
			// uses Flags[25] and id 74 (FCB) uses Flags[42].
			for (int i = 57; i <= 74; i++) if ((Flags[(i - 32)] > 0) && !def_var(nc, ncvar, i)) return false;

			// Phytoplankton (id 76) and zooplankton (id 77) each have their own flag, Flags[44]
			// and Flags[45].
			if (Flags[44] > 0) if (!def_var(nc, ncvar, 76)) return false;
			if (Flags[45] > 0) if (!def_var(nc, ncvar, 77)) return false;

			// Diagenesis is all or nothing: the 39 variables from id 78 to 116 are defined
			// together.
			if (Flags[49] > 0)
				for (int i = 78; i <= 116; i++)
					if (!def_var(nc, ncvar, i)) return false;

			if (Flags[46] > 0)
				for (int i = 117; i <= 120; i++)
					if (!def_var(nc, ncvar, i)) return false;

			// All 23 shellfish variables, ids 132 to 154, are defined together.
			if (Flags[47] > 0)
				for (int i = 132; i <= 154; i++)
					if (!def_var(nc, ncvar, i)) return false;

			// Structure inflow and outflow need only Flags[8]. The operation variables also need
			// control series or rules, and the loop skips id 124.
			if (Flags[8] > 0)
			{
				if (!def_var(nc, ncvar, 121)) return false;
				if (!def_var(nc, ncvar, 122)) return false;

				if (m_model.NQCTLSER > 0 || m_model.NQCTRULES > 0)
					for (int i = 123; i <= 129; i++)
						if (i != 124)
							if (!def_var(nc, ncvar, i)) return false;
			}

			if (Flags[8] > 0)
			{
				if (!def_var(nc, ncvar, 130)) return false;
				if (!def_var(nc, ncvar, 131)) return false;
			}

			// Wind components (ids 13 and 14) depend on Flags[3] and air pressure, the last
			// catalogue entry, on Flags[4]. WriteWind and WriteAirPressure test the same flags.
			if (Flags[3] > 0) for (int i = 13; i <= 14; i++) if (!def_var(nc, ncvar, i)) return false;
			if (Flags[4] > 0) if (!def_var(nc, ncvar, NC_VAR_CNT)) return false;

			return status == 0;
		}

		/// <summary>
		/// Reports a failed call to the console with msg and returns false; returns true for
		/// NC_NOERR.
		/// </summary>
		public bool check_err(int status, string msg)
		{
			if (status != NetCDF.NC_NOERR) // NetCDF Call was not successful.
			{
				// The message goes only to the console. Callers get false and stop at the first
				// failing call.
				Console.WriteLine($"{msg}: {NetCdfErrorException.GetError(status)}");
				return false;
			}
			return true;
		}

		/// <summary>
		/// This method Declares the NetCDF file Dimensions and Variables
		/// </summary>
		/// <param name="nc"></param>
		/// <param name="diag"></param>
		/// <returns></returns>
		private bool DefineVars(ref nc_dataset nc, IODiagnostic diag)
		{
			// Declares all dimensions and the fixed mesh, layer and sediment variables, then the
			// result variables. The file leaves define mode only at the end, so no data may be
			// written before this returns.
			int cellcnt = m_model.Grid.Cells.Count;
			// There are three nodes more than cells, so LCM is cellcnt + 2. For example, 100 cells
			// give LCM = 102, which matches the RSSBC rows written in nc_create_file.
			int nodecnt = cellcnt + 3;
			int kc = m_model.Grid.KC; // number of vertical layers
			// An empty dimension list makes the mesh variable defined below a scalar.
			int[] dims = new int[] { }; // holds dimension ids

			// The time dimension has a fixed length of timecnt, so every write must keep time_idx
			// below it.
			int status = NetCDFWrapper.nc_def_dim(nc.id, "time", (nint)timecnt, ref nc.time_dim);
			// NODE takes nc.nodecnt as counted in nc_create_file. The local nodecnt above is used
			// only for the LCM length.
			status = NetCDFWrapper.nc_def_dim(nc.id, "NODE", (nint)nc.nodecnt, ref nc.node_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "CELL", (nint)nc.cellcnt, ref nc.cell_dim);
			// FOUR is the corner count per cell, shared by nv, CUV and RSSBC.
			status = NetCDFWrapper.nc_def_dim(nc.id, "FOUR", 4, ref nc.cnr_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "LCM", (nint)(nodecnt - 1), ref nc.lcm_dim);
			// IC and JC span the whole column and row range of the grid, including positions that
			// hold no cell.
			status = NetCDFWrapper.nc_def_dim(nc.id, "IC", (nint)nc.colcnt, ref nc.col_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "JC", (nint)nc.rowcnt, ref nc.row_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "KC", kc, ref nc.kc_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "KB", m_model.KB, ref nc.kb_dim);
			// Component dimensions take their lengths from the model counts. They are defined for
			// every file, even when no variable uses them.
			status = NetCDFWrapper.nc_def_dim(nc.id, "NDYE", m_model.NDYE, ref nc.dye_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NTOX", m_model.NTOX, ref nc.tox_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NSED", m_model.NSED, ref nc.sed_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NSED2", m_model.NSED2, ref nc.sed_dim2);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NSND", m_model.NSND, ref nc.snd_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NSXD", m_model.NSXDValid, ref nc.sxd_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NSXD2", m_model.NSXDValid2, ref nc.sxd_dim2);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NALG", m_model.NALGAE, ref nc.nalg_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NZOO", m_model.NZOOP, ref nc.nzoo_dim);
			// NSHF and NPD exist only when their modules are present. The variables that use them
			// are defined only under the matching flags.
			if (m_model.SFLModule != null) status = NetCDFWrapper.nc_def_dim(nc.id, "NSHF", m_model.SFLModule.NSF, ref nc.nshf_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NQCTL", m_model.NQCTL, ref nc.nqctl_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NQWR", m_model.NQWR, ref nc.nqwr_dim);
			// Drifters is checked for null before Count is read. Without drifters, nc.lpt_dim
			// keeps whatever value it held.
			if (m_model.LPTModule.Drifters != null) status = NetCDFWrapper.nc_def_dim(nc.id, "NPD", m_model.LPTModule.Drifters.Count, ref nc.lpt_dim);

			// Only the status of the most recent call reaches this check.
			if (IsError(status, "Could define dimensions of NetCDF file.", diag)) return false;

			// The mesh variable holds no data; it only carries the topology attributes that
			// follow.
			status = NetCDFWrapper.nc_def_var(nc.id, "mesh", NcType.NC_INT, dims.Length, dims, ref nc.nc_msh[0]);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "standard_name", "");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "cf_role", "mesh_topology");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "topology_dimension", 2);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "node_coordinates", "lon lat");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "face_coordinates", "lonc latc");
			// These attributes describe the grid as a UGRID-style mesh, with faces as cells and
			// four corner nodes each, joined through nv.
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "face_node_connectivity", "nv");

			// nv, CUV, lonc, latc and the cell, col and row indices share the CELL dimension,
			// while lon and lat use NODE.
			dims = new int[] { nc.cell_dim, nc.cnr_dim };
			status = NetCDFWrapper.nc_def_var(nc.id, "nv", NcType.NC_INT, dims.Length, dims, ref nc.nc_msh[1]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[1], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[1], "long_name", "nodes surrounding element");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[1], "cf_role", "face_node_connnectivity");
			// Node numbers in nv count from 1, matching the numbering built in nc_create_file.
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[1], "start_index", "1");

			dims = new int[] { nc.node_dim };
			// lon and lat hold geographic degrees. nc_create_file converts the averaged UTM corner
			// positions before writing them.
			status = NetCDFWrapper.nc_def_var(nc.id, "lon", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_msh[2]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[2], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[2], "standard_name", "longitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[2], "long_name", "nodal longitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[2], "units", "degrees_east");

			status = NetCDFWrapper.nc_def_var(nc.id, "lat", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_msh[3]); // must be same length as dims
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[3], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "standard_name", "latitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "long_name", "nodal latitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "units", "degrees_north");

			dims = new int[] { nc.cell_dim };
			status = NetCDFWrapper.nc_def_var(nc.id, "lonc", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_msh[4]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[4], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "standard_name", "longitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "long_name", "zonal longitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "units", "degrees_east");

			status = NetCDFWrapper.nc_def_var(nc.id, "latc", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_msh[5]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[5], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[5], "standard_name", "latitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[5], "long_name", "zonal latitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[5], "units", "degrees_north");

			// cell, col and row are float variables that hold integer indices. nc_create_file
			// fills them from float arrays.
			status = NetCDFWrapper.nc_def_var(nc.id, "cell", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_msh[6]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[6], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[6], "long_name", "cell index");

			status = NetCDFWrapper.nc_def_var(nc.id, "col", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_msh[7]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[7], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[7], "long_name", "cell column index");

			status = NetCDFWrapper.nc_def_var(nc.id, "row", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_msh[8]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[8], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[8], "long_name", "cell row index");

			// With varying layer counts per cell (IGRIDV > 0), sigma and layer thickness are
			// stored per cell. Otherwise a single profile over KC is shared by all cells.
			if (m_model.Grid.IGRIDV > 0)
			{
				dims = new int[] { nc.cell_dim };
				// layers and bottom_layer are stored as bytes. nc_create_file writes them from
				// float arrays with nc_put_var_float, which depends on netCDF converting the
				// values to the byte type.
				status = NetCDFWrapper.nc_def_var(nc.id, "layers", NcType.NC_BYTE, dims.Length, dims, ref nc.nc_kc);
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_kc, "long_name", "number of vertical layers");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_kc, "coordinates", "latc lonc");

				status = NetCDFWrapper.nc_def_var(nc.id, "bottom_layer", NcType.NC_BYTE, dims.Length, dims, ref nc.nc_kl);
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_kl, "long_name", "index of bottom layers");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_kl, "coordinates", "latc lonc");

				dims = new int[] { nc.cell_dim, nc.kc_dim };
				// Here sigma and layer_thickness are (CELL, KC), one profile per cell, written row
				// by row with write_cell_2d.
				status = NetCDFWrapper.nc_def_var(nc.id, "sigma", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_sig);
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "standard_name", "ocean_sigma_coordinate"); // special case
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "long_name", "sigma at layer midpoints");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "units", "sigma_level");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "positive", "up");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "formula_terms", "sigma: sigma eta: WSEL depth: Bottom");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "coordinates", "latc lonc");

				status = NetCDFWrapper.nc_def_var(nc.id, "layer_thickness", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_lyr);
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lyr, "long_name", "water layer thickness");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lyr, "units", "fraction");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lyr, "coordinates", "latc lonc");
			}
			else
			{
				// One KC-long profile shared by all cells. The underscore-prefixed attributes mark
				// sigma as a vertical coordinate axis for readers that use them.
				dims = new int[] { nc.kc_dim };
				status = NetCDFWrapper.nc_def_var(nc.id, "sigma", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_sig);
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "standard_name", "ocean_sigma_coordinate"); // special case
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "long_name", "sigma at layer midpoints");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "units", "sigma_level");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "positive", "up");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "formula_terms", "sigma: sigma eta: WSEL depth: Bottom");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "_CoordinateZisPositive", "up");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "_CoordinateTransformType", "Vertical");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "_CoordinateAxisType", "GeoZ");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_sig, "_CoordinateAxes", "sigma");

				status = NetCDFWrapper.nc_def_var(nc.id, "layer_thickness", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_lyr);
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lyr, "long_name", "water layer thickness");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lyr, "units", "fraction");
			}

			dims = new int[] { nc.cell_dim, nc.cnr_dim };
			// Four values per cell, filled in nc_create_file from cell.CUE, CVE, CUN and CVN in
			// that order.
			status = NetCDFWrapper.nc_def_var(nc.id, "CUV", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_cuv);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_cuv, 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_cuv, "long_name", "cell rotation");

			dims = new int[] { nc.lcm_dim, nc.cnr_dim };
			// RSSBC has LCM rows, two more than the cell count, unlike CUV.
			status = NetCDFWrapper.nc_def_var(nc.id, "RSSBC", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_rssbc);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_rssbc, 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_rssbc, "long_name", "velocity edge weighting");

			dims = new int[] { nc.sxd_dim };
			// nc_create_file writes NSED diameters into this variable, starting at index 0.
			status = NetCDFWrapper.nc_def_var(nc.id, "SEDDIA", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_seddia);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_seddia, 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_seddia, "long_name", "sediment grain size");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_seddia, "units", "micrometers");
			// Stored in the ncvar field, which the oil branch below also reads, and passed
			// explicitly to def_time_vars.
			ncvar = define_nc_vars();

			// Must follow the mesh definitions because it relies on the dimension ids set above.
			if (!def_time_vars(ref nc, 0, ncvar)) return false;

			// Drifter tracks use a (time, NPD) layout defined directly here rather than through
			// the catalogue. Oil mass is the one track quantity that goes through def_var.
			if (Flags[11] > 0)
			{
				// Lagrangian Particle Tracking (LPT)
				dims = new int[] { nc.time_dim, nc.lpt_dim };
				// Slot 1 is latitude and slot 0 is longitude. WriteLPT writes lon to nc_lpt[0] and
				// lat to nc_lpt[1], so the slots must stay paired this way.
				status = NetCDFWrapper.nc_def_var(nc.id, "trk_lat", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_lpt[1]);
				status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_lpt[1], 1, 1, NetCDF.DEFLEV);
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "standard_name", "");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "long_name", "drifter latitude");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "units", "degrees_north");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "valid_min", "-90");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "valid_max", "90");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "grid_mapping", "crs");
				// Drifters without a position in a step read back as missing_value.
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[1], "_FillValue", missing_value);

				status = NetCDFWrapper.nc_def_var(nc.id, "trk_lon", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_lpt[0]);
				status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_lpt[0], 1, 1, NetCDF.DEFLEV);
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "standard_name", "");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "long_name", "drifter longitude");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "units", "degrees_east");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "valid_min", "-180");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "valid_max", "180");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "grid_mapping", "crs");
				status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[0], "_FillValue", missing_value);

				status = NetCDFWrapper.nc_def_var(nc.id, "trk_lev", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_lpt[2]);
				status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_lpt[2], 1, 1, NetCDF.DEFLEV);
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

				if (m_model.LPTModule.IsOil())
				{
					if (!def_var(nc, ncvar, 155)) return false;
					status = NetCDFWrapper.nc_def_var(nc.id, "trk_vol", NcType.NC_FLOAT, dims.Length, dims, ref nc.nc_lpt[3]);
					status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_lpt[3], 1, 1, NetCDF.DEFLEV);
					status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "standard_name", "");
					status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "long_name", "drifter oil volume");
					status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "units", "m3");
					status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "grid_mapping", "crs");
					status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "coordinates", "trk_lat trk_lon");
					status = NetCDFWrapper.putAtt(nc.id, nc.nc_lpt[3], "_FillValue", missing_value);
				}
			}

			// Global attributes are attached with NC_GLOBAL (-1) as the variable id.
			status = NetCDFWrapper.putAtt(nc.id, NetCDF.NC_GLOBAL, "Conventions", "CF-1.4");
			// Base_date carries the same BASEDATE value that the time units attribute uses.
			status = NetCDFWrapper.putAtt(nc.id, NetCDF.NC_GLOBAL, "Base_date", m_model.Timing.BASEDATE);
			status = NetCDFWrapper.putAtt(nc.id, NetCDF.NC_GLOBAL, "Project", m_model.ProjectTitle);

			// The sign of UTMZ selects the hemisphere. For example, -33 gives "UTM Zone 33
			// Southern Hemisphere".
			string utm_zone = $"UTM Zone {Math.Abs(m_model.UTMZ)}" + (m_model.UTMZ > 0 ? " Northern Hemisphere" : " Southern Hemisphere");
			status = NetCDFWrapper.putAtt(nc.id, NetCDF.NC_GLOBAL, "utm_zone", utm_zone);

			// Like the dimension check above, this sees only the status of the utm_zone call.
			if (IsError(status, "Could put global atrribute of NetCDF file.", diag)) return false;

			// Ends define mode. Any data written before this point would fail.
			NetCDFWrapper.EndDef(nc.id);

			// EndDef's return value is not assigned to status, so this result reflects the
			// utm_zone attribute call.
			return status == 0;
		}

		/// <summary>
		/// This method creates the NetCDF file
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="diag"></param>
		/// <returns></returns>
		private bool nc_create_file(string filename, IODiagnostic diag)
        {
			// Creates the file, builds node coordinates by averaging the corners shared by
			// neighbouring cells, defines all variables, then writes the static grid, layer and
			// sediment data.
			int cellcnt = m_model.Grid.Cells.Count;
			int kc = m_model.Grid.KC; // number of vertical layers
			// CreateMode.NetCDF4 is needed because the variables are defined with deflate
			// compression, which netCDF supports only in the netCDF-4 format.
			nc.id = NetCDFWrapper.Create(filename, CreateMode.NetCDF4); // Create the netcdf file

			// A negative handle means nothing was created. The wrapper's error text is passed on
			// in diag.
			if (nc.id < 0)
			{
				diag.Text = $"Could not create netcdf file. {NetCDFWrapper.ErrorMessage}";
				return false;
			}

			nc.cellcnt = cellcnt;
			// Column and row counts come from the grid bounds, so positions inside those bounds
			// that have no cell are counted too.
			nc.colcnt = m_model.Grid.IMax - m_model.Grid.IMin + 1;
			nc.rowcnt = m_model.Grid.JMax - m_model.Grid.JMin + 1;
			// The node arrays have one extra row and column because a grid of C columns has C + 1
			// corner positions.
			float[,] lon = new float[nc.rowcnt + 1, nc.colcnt + 1];
			float[,] lat = new float[nc.rowcnt + 1, nc.colcnt + 1];
			// cn first counts how many cells touch each corner. Later it is overwritten with
			// 1-based node numbers.
			int[,] cn = new int[nc.rowcnt + 1, nc.colcnt + 1];

			int[][] nv = null;
			// One row of four node numbers per cell.
			ArrayResize.Resize2D(ref nv, nc.cellcnt, 4);

			int i, j, ii, jj, m, n;
			var lyr = new float[cellcnt];
			var col = new float[cellcnt];
			var row = new float[cellcnt];

			// Assign the node values to their surrounding cells and compute the mean value
			for (int l = 0; l < cellcnt; l++)
			{
				Cell cell = m_model.Grid.Cells[l];
				ii = cell.Col - m_model.Grid.IMin; // zero based index
				jj = cell.Row - m_model.Grid.JMin; // zero based index
				// i and j recover the original column and row, so the cell found here is the cell
				// itself.
				i = ii + m_model.Grid.IMin;
				j = jj + m_model.Grid.JMin;

				// A null result means the grid has no cell at this column and row, and its corners
				// are not added.
				Cell north = m_model.Grid.Cell(i, j);

				if (north != null)
				{
					// Corners are added in the order (row, col), (row+1, col), (row+1, col+1),
					// (row, col+1), so Nodes[0] to Nodes[3] of a cell must follow that order
					// around it.
					lon[jj, ii] += (float)north.Nodes[0].Item1;
					lat[jj, ii] += (float)north.Nodes[0].Item2;
					cn[jj, ii]++;

					lon[jj + 1, ii] += (float)north.Nodes[1].Item1;
					lat[jj + 1, ii] += (float)north.Nodes[1].Item2;
					cn[jj + 1, ii]++;

					lon[jj + 1, ii + 1] += (float)north.Nodes[2].Item1;
					lat[jj + 1, ii + 1] += (float)north.Nodes[2].Item2;
					cn[jj + 1, ii + 1]++;

					lon[jj, ii + 1] += (float)north.Nodes[3].Item1;
					lat[jj, ii + 1] += (float)north.Nodes[3].Item2;
					cn[jj, ii + 1]++;
				}

				// The index variable stores ID + 1, while col and row store the absolute grid
				// column and row, not the zero-based offsets.
				lyr[l] = cell.ID + 1;
				col[l] = i;
				row[l] = j;
			}

			// Each corner used by at least one cell is converted from UTM to geographic and gets a
			// 1-based node number stored back into cn. Zero means no node. Numbering runs column
			// by column.
			nc.nodecnt = 0;
			// Corners are averaged in UTM first and then converted with the model's zone, so
			// shared corners get one geographic position.
			var prj = new Common.Mapping.Projection();
			prj.Zone = m_model.UTMZ;

			for (i = 0; i <= nc.colcnt; i++)
			{
				for (j = 0; j <= nc.rowcnt; j++)
				{
					// A corner that no cell touched stays 0 and gets no node number.
					if (cn[j, i] == 0) continue;
					// Corner shared by two cells at x = 100 and x = 102: the sum is 202, cn = 2,
					// and the mean passed on is 101.
					prj.UTM_2_Geo(lon[j, i] / cn[j, i], lat[j, i] / cn[j, i], out double lonc, out double latc);
					lon[j, i] = (float)(lonc);
					lat[j, i] = (float)(latc);
					nc.nodecnt++;
					// nodecnt is incremented before it is stored, so node numbers start at 1. This
					// matches the start_index attribute of nv.
					cn[j, i] = nc.nodecnt;
				}
			}

			// Node arrays are sized by the count just found, so they hold only corners that cells
			// use.
			var node_lon = new float[nc.nodecnt];
			var node_lat = new float[nc.nodecnt];
			var cell_lon = new float[cellcnt];
			var cell_lat = new float[cellcnt];

			for (i = 0; i <= nc.colcnt; i++)
			{
				for (j = 0; j <= nc.rowcnt; j++)
				{
					// Subtracting 1 turns the node number into an array index. Unused corners (cn
					// = 0) give -1 and are skipped.
					n = cn[j, i] - 1;

					if (n >= 0)
					{
						node_lon[n] = (float)(lon[j, i]);
						node_lat[n] = (float)(lat[j, i]);
					}
				}
			}

			for (int l = 0; l < cellcnt; l++)
			{
				Cell cell = m_model.Grid.Cells[l];
				ii = cell.Col - m_model.Grid.IMin; // zero based index
				jj = cell.Row - m_model.Grid.JMin; // zero based index

				// Corners are ordered (row, col), (row, col+1), (row+1, col+1), (row+1, col). Each
				// cell's centre is the mean of its four nodes.
				nv[l][0] = cn[jj, ii];
				nv[l][1] = cn[jj, ii + 1];
				nv[l][2] = cn[jj + 1, ii + 1];
				nv[l][3] = cn[jj + 1, ii];

				cell_lon[l] = 0f;
				cell_lat[l] = 0f;
				n = 0;

				// j is reused here as a node index. Node numbers are 1-based, hence the - 1 when
				// indexing node_lon and node_lat.
				for (i = 0; i < 4; i++)
				{
					j = nv[l][i] - 1;
					cell_lon[l] += (float)(node_lon[j]);
					cell_lat[l] += (float)(node_lat[j]);
					n++;
				}

				if (n > 0)
				{
					cell_lon[l] /= n;
					cell_lat[l] /= n;
				}
			}

			// Definition has to wait until the corners are counted, because the NODE dimension
			// length is nc.nodecnt.
			if (!DefineVars(ref nc, diag)) return false; // Define the variables

			// The static int overload writes nv as a (cell, 4) table starting at [0, 0], with no
			// time index.
			if (!write_cell_1d(nc.id, nc.nc_msh[1], nv, 4, "nv")) return false;
			if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[2], node_lon), "lon")) return false;
			if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[3], node_lat), "lat")) return false;
			if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[4], cell_lon), "lonc")) return false;
			if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[5], cell_lat), "latc")) return false;
			// The labels passed for error messages differ from the variable names; for example the
			// cell index array is reported as L.
			if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[6], lyr), "L")) return false;
			if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[7], col), "I")) return false;
			if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_msh[8], row), "J")) return false;

			if (m_model.Grid.IGRIDV > 0)
			{
				// vertical layer information
				var cnt = new float[cellcnt];
				var kcc = new float[cellcnt]; // hold the number of layers per cell
				var ly0 = new float[cellcnt][];
				var ly2 = new float[cellcnt][];

				for (int l = 0; l < cellcnt; l++)
				{
					Cell cell = m_model.Grid.Cells[l];
					// Active layers run from KL to KC. For example, KC = 5 and KL = 3 give 3
					// layers. Layers below KL - 1 are set to missing_value.
					kcc[l] = kc - cell.KL + 1;
					// cnt holds KL itself and goes to bottom_layer. kcc holds the active layer
					// count and goes to layers.
					cnt[l] = cell.KL;

					float thk = 0;
					ly0[l] = new float[kc];
					ly2[l] = new float[kc];

					for (m = 0; m < cell.KL - 1; m++) { ly0[l][m] = missing_value; ly2[l][m] = missing_value; }

					for (m = cell.KL - 1; m < kc; m++)
                    {
						// thk adds up layer fractions from layer KL - 1 upward, so the sigma
						// midpoints count from the lowest active layer.
						thk += m_model.Grid.DZCK(cell.ID - 1, m, 1);
						// The midpoint is the running total minus half the current layer. With
						// layer fractions of 0.25, the midpoints are 0.125, 0.375, 0.625 and
						// 0.875.
						ly0[l][m] = thk - 0.5f * m_model.Grid.DZCK(cell.ID - 1, m, 1);
						ly2[l][m] = m_model.Grid.DZCK(cell.ID - 1, m, 1);
					}
				}

				if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_kl, cnt), "kl")) return false;
				if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_kc, kcc), "kc")) return false;
				// The static write_cell_2d overload writes each cell's KC values as one row,
				// matching the (CELL, KC) shape of sigma and layer_thickness.
				if (!write_cell_2d(nc.id, nc.nc_sig, ly0, kc, "dz")) return false;
				if (!write_cell_2d(nc.id, nc.nc_lyr, ly2, kc, "lyr")) return false;
			}
			else
			{
				var p = new float[kc];
				float sig = 0;

				for (m = 0; m < kc; m++)
				{
					// With KC = 2 and fractions 0.4 and 0.6, sig becomes 0.4 then 1.0, and the
					// midpoints are 0.4 - 0.2 = 0.2 and 1.0 - 0.3 = 0.7.
					sig += m_model.Grid.GetDZC(m);
					p[m] = sig - 0.5f * m_model.Grid.GetDZC(m);
				}

				if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_sig, p), "sig")) return false;
				// DZC is written as it is as the shared layer thickness profile.
				if (!check_err(NetCDFWrapper.nc_put_var_float(nc.id, nc.nc_lyr, m_model.Grid.DZC), "lyr")) return false;
			}

			float[][] lx = null;
			// Rows are allocated for Grid.LC, while only cellcnt rows are filled. write_cell_2d
			// writes LC rows.
			ArrayResize.Resize2D(ref lx, m_model.Grid.LC, 4);

			for (int l = 0; l < cellcnt; l++)
			{
				Cell cell = m_model.Grid.Cells[l];
				// Readers of CUV depend on this column order: CUE, CVE, CUN, CVN.
				lx[l][0] = cell.CUE;
				lx[l][1] = cell.CVE;
				lx[l][2] = cell.CUN;
				lx[l][3] = cell.CVN;
			}

			if (!write_cell_2d(nc.id, nc.nc_cuv, lx, 4, "CUV")) return false;

			// RSSBC comes from the velocity output, so it is written only when that output exists.
			var vel = m_model.Results.OutputVel;

			if (vel != null)
			{
				// RSSBC arrays are read starting at index 1 and stored one row lower, giving
				// cellcnt + 2 rows to match the LCM dimension.
				int nodecnt = cellcnt + 3;
				// For 100 cells, nodecnt is 103, and the loop copies source indices 1 to 102 into
				// rows 0 to 101.
				ArrayResize.Resize2D(ref lx, nodecnt - 1, 4);

				for (int l = 1; l < nodecnt; l++)
				{
					lx[l - 1][0] = vel.RSSBCE[l];
					lx[l - 1][1] = vel.RSSBCW[l];
					lx[l - 1][2] = vel.RSSBCN[l];
					lx[l - 1][3] = vel.RSSBCS[l];
				}

				if (!write_cell_2d(nc.id, nc.nc_rssbc, lx, 4, "rssbc")) return false;
			}

			// SEDDIA is written only when sediment classes exist.
			if (m_model.IsSedimentOn && m_model.NSED > 0)
			{
				// Diameters are read only when the class list is present and not empty, and only
				// for the first NSED classes.
				if (m_model.SedimentModule.Classes != null && m_model.SedimentModule.Classes.Count > 0)
				{
					var sedd = new float[m_model.NSED];

					for (int l = 0; l < m_model.NSED; l++)
						sedd[l] = (float)m_model.SedimentModule.Classes[l].SEDDIA;

					// A (start 0, count NSED) slab; each diameter is converted to float when the
					// array is filled above.
					if (!check_err(NetCDFWrapper.PutVar(nc.id, nc.nc_seddia, new int[] { 0 }, new int[] { sedd.Length }, sedd), "Error SEDDIA")) return false;
				}
			}

			return true;
		}

		/// <summary>
		/// This method creates the NetCDF file
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="writeGrid"></param>
		/// <param name="diag"></param>
		/// <returns></returns>
		private int nc_create_hf_file(string filename, bool writeGrid, IODiagnostic diag)
        {
			// Creates a second file layout with cell index, position and name variables but no
			// mesh geometry, then defines the same result variables through def_time_vars.
			nc.id = NetCDFWrapper.Create(filename, CreateMode.NetCDF4); // Create the netcdf file

			if (nc.id < 0)
			{
				diag.Text = $"Could not create netcdf file. {NetCDFWrapper.ErrorMessage}";
				// Returns -1 when creation fails. A failed definition returns the non-zero netCDF
				// status, and success returns the file handle.
				return -1;
			}

			// The time dimension is named TIME here, in upper case, unlike the time dimension in
			// DefineVars.
			int status = NetCDFWrapper.nc_def_dim(nc.id, "TIME", (nint)timecnt, ref nc.time_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "KC", (nint)m_model.Grid.KC, ref nc.kc_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "KB", m_model.KB, ref nc.kb_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NDYE", m_model.NDYE, ref nc.dye_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NTOX", m_model.NTOX, ref nc.tox_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NSED", m_model.NSED, ref nc.sed_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NSED2", m_model.NSED2, ref nc.sed_dim2);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NSND", m_model.NSND, ref nc.snd_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NSXD", m_model.NSXDValid, ref nc.sxd_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NSXD2", m_model.NSXDValid2, ref nc.sxd_dim2);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NALG", m_model.NALGAE, ref nc.nalg_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NZOO", m_model.NZOOP, ref nc.nzoo_dim);
			if (m_model.SFLModule != null) status = NetCDFWrapper.nc_def_dim(nc.id, "NSHF", m_model.SFLModule.NSF, ref nc.nshf_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NQCTL", m_model.NQCTL, ref nc.nqctl_dim);
			status = NetCDFWrapper.nc_def_dim(nc.id, "NQWR", m_model.NQWR, ref nc.nqwr_dim);

			if (IsError(status, "Could define dimensions of NetCDF file.", diag)) return status;

			int[] dims = new int[] { nc.cell_dim };

			// The nc_msh slots take different meanings in this layout: 0 cell, 1 col, 2 row, 3
			// lon, 4 lat, 5 name.
			status = NetCDFWrapper.nc_def_var(nc.id, "cell", NcType.NC_INT, dims.Length, dims, ref nc.nc_msh[0]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[0], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[0], "long_name", "cell index");

			status = NetCDFWrapper.nc_def_var(nc.id, "col", NcType.NC_INT, dims.Length, dims, ref nc.nc_msh[1]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[1], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[1], "long_name", "cell column index");

			status = NetCDFWrapper.nc_def_var(nc.id, "row", NcType.NC_INT, dims.Length, dims, ref nc.nc_msh[2]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[2], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[2], "long_name", "cell row index");

			// lon and lat are NC_INT variables here, unlike the float node coordinates of the mesh
			// file.
			status = NetCDFWrapper.nc_def_var(nc.id, "lon", NcType.NC_INT, dims.Length, dims, ref nc.nc_msh[3]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[3], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "standard_name", "longitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "long_name", "longitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[3], "units", "degrees_east");

			status = NetCDFWrapper.nc_def_var(nc.id, "lat", NcType.NC_INT, dims.Length, dims, ref nc.nc_msh[4]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[4], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "standard_name", "latitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "long_name", "latitude");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[4], "units", "degrees_north");

			dims = new int[] { nc.cell_dim, nc.name_dim };
			// name is a character array over the cell and name dimensions, one fixed-width string
			// per row.
			status = NetCDFWrapper.nc_def_var(nc.id, "name", NcType.NC_CHAR, dims.Length, dims, ref nc.nc_msh[5]);
			status = NetCDFWrapper.nc_def_var_deflate(nc.id, nc.nc_msh[5], 1, 1, NetCDF.DEFLEV);
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[5], "standard_name", "name");
			status = NetCDFWrapper.putAtt(nc.id, nc.nc_msh[5], "long_name", "name");

			ncvar = define_nc_vars();

			// Its result is not checked here.
			def_time_vars(ref nc, 0, ncvar);

			status = NetCDFWrapper.putAtt(nc.id, NetCDF.NC_GLOBAL, "Conventions", "CF-1.4");
			// Base_date is written here as DateBase formatted with StringConstants.FormatDate,
			// whereas DefineVars writes BASEDATE.
			status = NetCDFWrapper.putAtt(nc.id, NetCDF.NC_GLOBAL, "Base_date", m_model.Timing.DateBase.ToString(StringConstants.FormatDate));
			status = NetCDFWrapper.putAtt(nc.id, NetCDF.NC_GLOBAL, "Project", m_model.ProjectTitle);

			string utm_zone = $"UTM Zone {Math.Abs(m_model.UTMZ)}" + (m_model.UTMZ > 0 ? " Northern Hemisphere" : " Southern Hemisphere");
			status = NetCDFWrapper.putAtt(nc.id, NetCDF.NC_GLOBAL, "utm_zone", utm_zone);

			if (IsError(status, "Could put global atrribute of NetCDF file.", diag)) return status;

			NetCDFWrapper.EndDef(nc.id);

			return nc.id;
		}

		/// <summary>
		/// This method exports results to time separated NetCDF files
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="isDaily"></param>
		/// <param name="step"></param>
		/// <param name="diag"></param>
		/// <returns></returns>
		public bool ExportNetCDF(string filename, DateTime start, DateTime end, bool isDaily, int step, IODiagnostic diag)
		{
            // The step is stored before any file is written, because WriteParameters reads
            // m_OutStep for every file of this export, daily ones included.
            m_OutStep = step;
            bool success = true;
			string filePath = Path.GetDirectoryName(filename); //get directory path only

			// The target directory is created before any file, so single and daily files can both
			// be written into it.
			CommonLib.CreateDirectory(filePath); // Create the directories if they don't exist

			if (isDaily)
			{
				string baseName = Path.GetFileNameWithoutExtension(filename);

				// Day boundaries are midnight. The first day starts at start and a day ending on
				// end's date stops at end. For example, start at 06:00 covers 06:00 to the next
				// midnight.
				for (DateTime day = new DateTime(start.Year, start.Month, start.Day); day < end; day = day.AddDays(1))
				{
					DateTime day0 = day.Year == start.Year && day.Month == start.Month && day.Day == start.Day ? start : day;
					DateTime day1 = day.Year == end.Year && day.Month == end.Month && day.Day == end.Day ? end : day.AddDays(1);
					// Daily file names add the day's offset from DateBase in days. For example,
					// with DateBase at midnight, a day two days later gives a name ending in
					// -2.nc.
					string ncfile = Path.Combine(filePath, string.Format("{0}-{1}.nc", baseName, (day.Subtract(m_model.Timing.DateBase).TotalDays)));

					// Each daily call deletes and recreates its own file and closes it before the
					// next day starts, so the nc handle is reused one file at a time.
					success = WriteNetCDF(ncfile, day0, day1, diag);

					// The export stops at the first daily file that fails. Files already written
					// stay on disk.
					if (!success)
						return success;
				}
			}
			else
				success = WriteNetCDF(filename, start, end, diag);

			// Resets the escape flag so a later export does not begin already cancelled.
			Utilities.isEscape = false;
			return success;
		}

		#region Private Methods

		/// <summary>
		/// Writes one file covering [from, to]. Any existing file is deleted first, because
		/// nc_create_file always creates a new file. On every failure path the handle is closed,
		/// with the success flag set to false.
		/// </summary>
		private bool WriteNetCDF(string filename, DateTime from, DateTime to, IODiagnostic diag)
        {
			if (File.Exists(filename)) // Delete first
			{
				try
				{
					// A locked or read-only file stops the export here, and diag receives the
					// exception text.
					File.Delete(filename);
				}
				catch (System.Exception ex)
				{
					diag.Text = $"Could not delete {filename} .Maybe this file is in use by another program.\n{ex.Message}";
					return false;
				}
			}

			// If creation fails part-way, Close still runs on the handle nc.id holds and also
			// closes the result files.
			if (!nc_create_file(filename, diag))
				return Close(nc.id, false);

			// Result files are opened only after the NetCDF file and its static data exist. They
			// stay open for the whole time loop so the writers can read from them.
			OutputFiles(true);

			if (!WriteParameters(from, to, diag))
				return Close(nc.id, false);

			// Close also closes the result files opened above, on success and failure alike.
			return Close(nc.id, true);
		}

		/// <summary>
		/// Writes one scalar at the current time index of a (time) variable.
		/// </summary>
		private bool nc_write_val(nc_dataset nc, int varid, double value, string msg)
		{
			// A one-element slab at the current time slot. The value is passed as a double
			// whatever the variable's stored type.
			var start = new int[] { nc.time_idx };
			var count = new int[] { 1 };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, value);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// These overloads write one time slice of a (time, cell) variable. A null array writes
		/// nothing and counts as success.
		/// </summary>
		private bool write_cell_1d(nc_dataset nc, int varid, int[] values, string msg)
		{
			if (values == null) return true;

			// The slab width is the array length, not the CELL length, so a shorter array writes
			// only a leading part of the row.
			int cellcnt = values.Length;

			var start = new int[] { nc.time_idx, 0 };
			var count = new int[] { 1, cellcnt };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, values);

			return check_err(ret, $"Error {msg}");
		}

		private bool write_cell_1d(nc_dataset nc, int varid, float[] values, string msg)
		{
			if (values == null) return true;

			int cellcnt = values.Length;

			var start = new int[] { nc.time_idx, 0 };
			var count = new int[] { 1, cellcnt };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, values);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// Unlike the other overloads, this one does not check values for null.
		/// </summary>
		private bool write_cell_1d(nc_dataset nc, int varid, double[] values, string msg)
		{
			int cellcnt = values.Length;

			var start = new int[] { nc.time_idx, 0 };
			var count = new int[] { 1, cellcnt };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, values);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// Writes a static (cell, nk) integer table starting at [0, 0]. It reads Grid.LC rows, so
		/// array2d needs at least that many.
		/// </summary>
		private bool write_cell_1d(int id, int varid, int[][] array2d, int nk, string msg)
		{
			if (array2d == null) return true;

			// Row count comes from Grid.LC rather than from array2d, and the rows are flattened in
			// row-major order.
			int cellcnt = m_model.Grid.LC;
			var da = new int[cellcnt * nk];
			int i = 0;

			for (int j = 0; j < cellcnt; j++)
			{
				for (int k = 0; k < nk; k++)
				{
					// Cell j and column k land at j * nk + k, the order netCDF expects for a
					// (cell, nk) slab.
					da[i++] = array2d[j][k];
				}
			}

			var start = new int[] { 0, 0 };
			var count = new int[] { cellcnt, nk };

			var ret = NetCDFWrapper.PutVar(id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// Writes only index 0 of each cell's inner array as a (time, cell) slice.
		/// </summary>
		private bool write_cell_sd(nc_dataset nc, int varid, float[][] array2d, string msg) // for SMPON1,2,3 multiple layer - sediment diagenesis
		{
			if (array2d == null) return true;

			var cellcnt = m_model.Grid.LC;
			var da = new float[cellcnt];
			int i = 0;

			for (var j = 0; j < cellcnt; j++)
			{
				// Only the first value of each cell's class array is taken. For the diagenesis
				// pools this gives one value per cell for each class.
				da[i++] = array2d[j][0];
			}

			// The result is a (time, cell) slab of Grid.LC values.
			var start = new int[] { nc.time_idx, 0 };
			var count = new int[] { 1, cellcnt };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// Writes only component 0, layer 0 of the array as a (time, cell) slice.
		/// </summary>
		private bool write_cell_1d(nc_dataset nc, int varid, float[][][] array3d, string msg)
		{
			if (array3d == null) return true;

			var cellcnt = m_model.Grid.LC;
			var da = new float[cellcnt];
			int i = 0;

			for (var j = 0; j < cellcnt; j++)
			{
				// Reads component 0, layer 0. This is how bed temperature, evaporation, rainfall,
				// shear and the groundwater rates reduce to one value per cell.
				da[i++] = array3d[0][j][0];
			}

			var start = new int[] { nc.time_idx, 0 };
			var count = new int[] { 1, cellcnt };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// Writes a static (cell, nk) float table with no time index.
		/// </summary>
		private bool write_cell_2d(int id, int varid, float[][] array2d, int nk, string msg)
		{
			if (array2d == null) return true;

			int cellcnt = m_model.Grid.LC;
			var da = new float[cellcnt * nk];
			int i = 0;

			for (int j = 0; j < cellcnt; j++)
			{
				for (int k = 0; k < nk; k++)
				{
					da[i++] = array2d[j][k];
				}
			}

			var start = new int[] { 0, 0 };
			var count = new int[] { cellcnt, nk };

			// Two-entry start and count: no time axis, for fixed tables such as CUV, RSSBC and the
			// per-cell sigma.
			var ret = NetCDFWrapper.PutVar(id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// Short rows leave trailing slots at zero. Each cell starts at its own offset j * nk, so a
		/// row shorter than nk does not shift the following cells.
		/// </summary>
		private bool write_cell_2d(nc_dataset nc, int varid, float[][] array2d, int nk, string msg)
		{
			if (array2d == null) return true;

			int cellcnt = m_model.Grid.LC;
			var da = new float[cellcnt * nk];
			int i = 0;

			for (int j = 0; j < cellcnt; j++)
			{
				i = j * nk;
				for (int k = 0; k < nk && k < array2d[j].Length; k++)
				{
					da[i++] = array2d[j][k];
				}
			}

			// Three-entry slab (time, cell, nk). Slots a short row leaves unset are written as 0,
			// not as missing_value.
			var start = new int[] { nc.time_idx, 0, 0 };
			var count = new int[] { 1, cellcnt, nk };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		private bool write_cell_2d(nc_dataset nc, int varid, int[][] array2d, int nk, string msg)
		{
			// Used for the active-layer flags. Unlike the float version, it reads nk values from
			// every row.
			if (array2d == null) return true;

			int cellcnt = m_model.Grid.LC;
			var da = new int[cellcnt * nk];
			int i = 0;

			for (int j = 0; j < cellcnt; j++)
			{
				for (int k = 0; k < nk; k++)
				{
					da[i++] = array2d[j][k];
				}
			}

			var start = new int[] { nc.time_idx, 0, 0 };
			var count = new int[] { 1, cellcnt, nk };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// Writes a (time, cell, layer) slice. Layers below a cell's bottom (k &lt; KL - 1) become
		/// missing_value whatever the source holds.
		/// </summary>
		private bool write_wc_2d(nc_dataset nc, int varid, float[][] array2d, int nk, string msg)
		{
			if (array2d == null) return true;

			int cellcnt = m_model.Grid.LC;
			var da = new float[cellcnt * nk];
			int i = 0, k0;

			for (int j = 0; j < cellcnt; j++)
			{
				// KL is read per cell from Grid.Cells[j], so Grid.Cells must have at least Grid.LC
				// entries.
				k0 = m_model.Grid.Cells[j].KL;

				for (int k = 0; k < nk; k++)
				{
					// With KL = 3 and nk = 5, slots 0 and 1 get missing_value and slots 2 to 4
					// take the data.
					da[i++] = k < k0 - 1 ? missing_value : array2d[j][k];
				}
			}

			var start = new int[] { nc.time_idx, 0, 0 };
			var count = new int[] { 1, cellcnt, nk };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// Same masking as write_wc_2d, for a (time, comp, cell, layer) slice. The component is the
		/// outermost loop, matching the file's dimension order.
		/// </summary>
		private bool write_wc_3d(nc_dataset nc, int varid, float[][][] array3d, int nk, int ncmp, string msg)
		{
			if (array3d == null) return true;

			int cellcnt = m_model.Grid.LC;
			// The buffer size is cells × layers × components. With 100 cells, 5 layers and 2 dye
			// classes that is 1000 values.
			var da = new float[cellcnt * nk * ncmp];
			int i = 0, k0;

			for (int k = 0; k < ncmp; k++)
			{
				for (int j = 0; j < cellcnt; j++)
				{
					k0 = m_model.Grid.Cells[j].KL;

					for (int m = 0; m < nk; m++)
					{
						da[i++] = m < k0 - 1 ? missing_value : array3d[k][j][m];
					}
				}
			}

			var start = new int[] { nc.time_idx, 0, 0, 0 };
			var count = new int[] { 1, ncmp, cellcnt, nk };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// Returns success without writing if the first component or first cell is null. The layer
		/// count comes from the data, so nk is ignored.
		/// </summary>
		private bool write_cell_3d(nc_dataset nc, int varid, float[][][] array3d, int nk, int ncmp, string msg)
		{
			if (array3d == null) return true;
			if (array3d[0] == null) return true;
			if (array3d[0][0] == null) return true;

			nk = array3d[0][0].Length; // use the number of layers in the passed 3d array instead

			int cellcnt = m_model.Grid.LC;
			var da = new float[cellcnt * nk * ncmp];
			int i = 0;

			// Flattened as component, cell, layer, the order layout 6 expects after time.
			for (int k = 0; k < ncmp; k++)
			{
				for (int j = 0; j < cellcnt; j++)
				{
					for (int m = 0; m < nk; m++)
						da[i++] = array3d[k][j][m];
				}
			}

			var start = new int[] { nc.time_idx, 0, 0, 0 };
			var count = new int[] { 1, ncmp, cellcnt, nk };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// KBT is 1-based. A cell with KBT = 3 reads layer index 2. If that index is out of range,
		/// layer 0 is used. A null KBT always reads layer 0.
		/// </summary>
		private bool write_bed_2d(nc_dataset nc, int varid, int[] KBT, float[][] array2d, string msg)
		{
			if (array2d == null) return true;

			int cellcnt = m_model.Grid.LC;
			var da = new float[cellcnt];
			int i = 0;
			int k;

			for (int j = 0; j < cellcnt; j++)
			{				
				// KBT entries are 1-based layer numbers, so subtracting 1 gives the array index.
				k = KBT != null ? KBT[j] - 1 : 0;
				if (k >= array2d[j].Length) k = 0; 
				da[i++] = array2d[j][k];
			}

			var start = new int[] { nc.time_idx, 0 };
			var count = new int[] { 1, cellcnt };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		private bool write_bed_3d(nc_dataset nc, int varid, float[][][] array3d, int KB, int ncmp, string msg)
		{
			if (array3d == null) return true;

			int cellcnt = m_model.Grid.LC;
			// When fewer components are supplied than ncmp, only those are written and the rest of
			// the slab is left unwritten.
			if (array3d.Length < ncmp) ncmp = array3d.Length; // work around for multiple piped call, some parameters have only a single component, not an array of components
			// With KB = 1 each component contributes one value per cell, which is how the
			// top-layer bed masses fit layout 5.
			var da = new float[cellcnt * ncmp * KB];
			int i = 0;

			for (int k = 0; k < ncmp; k++)
			{
				for (int j = 0; j < cellcnt; j++)
				{
					// Every cell row is read for KB layers, so each row must hold at least KB
					// values.
					for (int m = 0; m < KB; m++)
						da[i++] = array3d[k][j][m];
				}
			}

			var start = new int[] { nc.time_idx, 0, 0, 0 };
			var count = new int[] { 1, ncmp, cellcnt, KB };

			var ret = NetCDFWrapper.PutVar(nc.id, varid, start, count, da);

			return check_err(ret, $"Error {msg}");
		}

		/// <summary>
		/// Writes every m_OutStep-th stored step in [from, to]. time_idx counts output slots from
		/// 0. For example, from index 10 with step 3, step 16 goes to slot 2.
		/// </summary>
		private bool WriteParameters(DateTime from, DateTime to, IODiagnostic diag)
		{
            // FindTimes gives the first index at or after from and the first at or after to. For
            // Times {0, 1, 2, 3} and a range of 0.5 to 2.5 days, the result is 1 and 3, so step 3
            // is included.
            FindTimes(m_model.Results.Times, from, to, out var _fromN, out var _toN);
			// The end index is clamped so it never reads past the stored times.
			if (_toN >= m_model.Results.Times.Length) _toN = m_model.Results.Times.Length - 1;

			double timeValue;
			// Integer division. For example, 10 steps with step 3 give 3, which is used only for
			// progress.
			int cntTimes = (int)((_toN - _fromN + 1) / m_OutStep);
			diag.Reset(cntTimes);
			// Log writing is switched off while the per-step progress messages are shown.
			diag.isWriteLog = false;

			for (int iTimeStep = _fromN; iTimeStep <= _toN; iTimeStep += m_OutStep)
			{
				if (backgroundWorker.CancellationPending)
				{
					// Cancellation returns false, so the file is closed as unsuccessful with the
					// remaining slots unwritten.
					iTimeStep--;
					return false;
				}

				timeValue = m_model.Results.Times[iTimeStep];

				// Water depth is read once per step and passed to nc_write.
				var depth = m_model.Results.GetWaterDepth(timeValue, iTimeStep);

				nc.time_idx = (iTimeStep - _fromN) / m_OutStep;

				string text = "Write parameters successfully";

				if (iTimeStep < _toN)
				{
					// The last step shows the plain success text instead of a percentage.
					text = string.Format("Complete: {0:F1}%", nc.time_idx / (float)cntTimes * 100f);
					text += string.Format(" Loading Snapshot: {0} of {1}, Time: {2:F6} of {3:F6}", nc.time_idx.ToString("F0"), cntTimes.ToString("F0"), timeValue, m_model.Results.Times[_toN]);
				}

				diag.Text = text;
				// Progress moves by output slot, not by stored step index.
				diag.MoveForward(nc.time_idx);

				// The error text is cleared before each step is written.
				m_error = "";

				// A failed step ends the whole file. The slots already written stay in it.
				if (!nc_write(timeValue, iTimeStep, _fromN, depth, diag))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Writes ids 1 to 3 (BELV, HP, WSEL), which are always defined.
		/// </summary>
		private bool WriteWSEL(double timeValue, int iT, IODiagnostic diag)
		{
			int cellcnt = m_model.Grid.LC;
			var par = new float[cellcnt];

            par = m_model.Results.GetBottomElevation(timeValue, iT);
            // nc.idx[0] to nc.idx[2] hold ids 1 to 3. A null result from the results reader writes
            // nothing, because the float overload treats null as success.
            if (!write_cell_1d(nc, nc.idx[0], par, "Zb")) return false;

            par = m_model.Results.GetWaterDepth(timeValue, iT);
			if (!write_cell_1d(nc, nc.idx[1], par, "HP")) return false;

            par = m_model.Results.GetWaterElevation(timeValue, iT);
			if (!write_cell_1d(nc, nc.idx[2], par, "WSEL")) return false;

			return true;
		}

		private bool WriteWind(double timeValue, int iT, IODiagnostic diag)
		{
            if (Flags[3] > 0)
            {
                // A missing parameter or null values leave the wind slots at their fill value for
                // this step.
                var wind = (WindVector)m_model.GetParameter(Parameters.WindVector);

                if (wind != null)
                {
                    var vw = wind.GetVerticallyAggregatedValues(timeValue, iT, new LayerOptions());

                    if (vw != null)
                    {
                        // Component 0 goes to wind_x (id 13, nc.idx[12]) and component 1 to wind_y
                        // (id 14).
                        if (!write_cell_1d(nc, nc.idx[12], vw[0], "wind_x")) return false;
                        if (!write_cell_1d(nc, nc.idx[13], vw[1], "wind_y")) return false;
                    }
                }
            }

			return true;
		}

		private bool WriteAirPressure(double timeValue, int iT, IODiagnostic diag)
		{
			// Tests the same flag def_time_vars used to define air pressure, so the variable
			// exists whenever this writes.
			if (Flags[4] > 0)
			{
				var patm = (AirPressure)m_model.GetParameter(Parameters.AtmPressure);

				if (patm != null)
				{
					var v = patm.GetVerticallyAggregatedValues(timeValue, iT, new LayerOptions());

					if (v != null)
					{
						// nc.idx[155] is the last entry, air_pressure.
						if (!write_cell_1d(nc, nc.idx[155], v[0], "Pa")) return false;
					}
				}
			}

			return true;
		}

		private bool WriteVEL(double timeValue, int iT, IODiagnostic diag)
		{
			var vel = (VelocityVector)m_model.GetParameter(Parameters.VelVec);

			if (vel != null)
			{
				// u holds three components, each a per-cell layer array. write_wc_2d masks each
				// one below KL.
				var u = vel.GetValues(timeValue, iT);
				// nc.idx[3] to nc.idx[5] hold ids 4 to 6, which are defined for every file.
				if (!write_wc_2d(nc, nc.idx[3], u[0], m_model.Grid.KC, "U")) return false;
				if (!write_wc_2d(nc, nc.idx[4], u[1], m_model.Grid.KC, "V")) return false;
				if (!write_wc_2d(nc, nc.idx[5], u[2], m_model.Grid.KC, "W")) return false;
			}

			return true;
		}

		private bool WriteSediment(double timeValue, int iT, IODiagnostic diag)
		{
			// Nothing is written when sediment is off, even if sediment flags are set. Any
			// variables defined for them keep their fill value.
			if (!m_model.IsSedimentOn)
				return true;

			int cellcnt = m_model.Grid.LC;
			float[][][] par = null;
			float[][] parr = null;

			if (Flags[20] > 0 || Flags[21] > 0)
			{
				var bt = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
				var kbt = bt.GetBedTop(timeValue, iT);
				// nc.idx[30] is the entry with id 31 (bed_top).
				if (!write_cell_1d(nc, nc.idx[30], kbt, "KBT")) return false;
			}

			if (Flags[17] > 0) // SED
			{
				var sed = (CohesiveSedimentWC)m_model.GetParameter(Parameters.SED);
				par = sed.GetValues(timeValue, iT);
				// Cohesive concentrations are written with NSED2 components, the length of the
				// NSED2 dimension of id 37.
				if (!write_wc_3d(nc, nc.idx[36], par, m_model.Grid.KC, m_model.NSED2, "SED")) return false;
			}

			if (Flags[18] > 0) // SND
			{
				var snd = (NoncohesiveSedimentWC)m_model.GetParameter(Parameters.SND);
				par = snd.GetValues(timeValue, iT);
				// Non-cohesive concentrations use NSND components, the length of the NSND
				// dimension of id 38.
				if (!write_wc_3d(nc, nc.idx[37], par, m_model.Grid.KC, m_model.NSND, "SND")) return false;
			}

			if (Flags[20] > 0) // Mass sediment
			{
				// Bed masses are read straight from the stored results by step index, not through
				// a parameter object.
				par = m_model.Results.ReadWaterColumn(Parameters.Bed_MassSed, iT);
				// The layer count of 1 writes one value per cell for each class, matching id 35's
				// layout 5, which has no layer axis.
				if (!write_bed_3d(nc, nc.idx[34], par, 1, m_model.NSED, "SEDB")) return false;
			}

			if (Flags[21] > 0) // Mass sand
			{
				par = m_model.Results.ReadWaterColumn(Parameters.Bed_MassSnd, iT);
				if (!write_bed_3d(nc, nc.idx[35], par, 1, m_model.NSND, "SNDB")) return false;
			}

			// These write paths follow the same ZLJ or non-ZLJ split as the definitions in
			// def_time_vars.
			if (Flags[20] > 0 || Flags[21] > 0)
			{
				if (m_model.SedimentModule.IsSedZLJ)
				{
					par = m_model.Results.ReadSedZLJ(Parameters.Bed_Thick, timeValue, iT);
					// ZLJ bed properties come back as a one-component array. Component 0 is
					// written as a (cell, KB) slice.
					if (par != null && par[0] != null) if (!write_cell_2d(nc, nc.idx[31], par[0], m_model.KB, "HBED")) return false;

					par = m_model.Results.ReadSedZLJ(Parameters.Bed_WetDensity, timeValue, iT);
					if (par != null && par[0] != null) if (!write_cell_2d(nc, nc.idx[32], par[0], m_model.KB, "BDENBED")) return false;

					par = m_model.Results.ReadSedZLJ(Parameters.Bed_Porosity, timeValue, iT);
					if (par != null && par[0] != null) if (!write_cell_2d(nc, nc.idx[33], par[0], m_model.KB, "PORBED")) return false;

					par = m_model.Results.ReadSedZLJ(Parameters.Bed_TSED, timeValue, iT);

					if (par != null)
					{
						int[][] act = null;
						ArrayResize.Resize2D(ref act, cellcnt, m_model.KB);

						for (int j = 0; j < cellcnt; j++)
						{
							// Each cell is scanned up to KB or the length of its own data,
							// whichever is smaller.
							for (int k = 0; k < m_model.KB && k < par[0][j].Length; k++)
							{
								// A layer counts as active when its mass exceeds 1e-8. The result
								// is stored as 1 or 0.
								act[j][k] = par[0][j][k] > 1e-8f ? 1 : 0;
							}
						}

						// nc.idx[38] is id 39, active_layer, which is defined only in the ZLJ
						// branch.
						if (!write_cell_2d(nc, nc.idx[38], act, m_model.KB, "LAYERACTIVE")) return false;
					}

					// ZLJ parameters.
					var bm = (BedSedimentMass)m_model.GetParameter(Parameters.Bed_Mass);
					par = bm.GetValues(timeValue, iT);
					// Bed mass goes to id 41 with NSXDValid components, the length of the NSXD
					// dimension.
					if (!write_cell_3d(nc, nc.idx[40], par, m_model.KB, m_model.NSXDValid, "Bed_Mass")) return false;

					var frc = (BedSedimentFraction)m_model.GetParameter(Parameters.Bed_Frac);
					par = frc.GetValues(timeValue, iT);
					if (!write_cell_3d(nc, nc.idx[42], par, m_model.KB, m_model.NSXDValid, "Bed_Frac")) return false;

					par = m_model.Results.ReadSedZLJ(Parameters.Bed_TAU, timeValue, iT);
					// Bed shear (id 40) is written as component 0, layer 0 of the ZLJ array.
					if (!write_cell_1d(nc, nc.idx[39], par, "TAU")) return false;

					par = m_model.Results.ReadSedZLJ(Parameters.Bed_DryDensity, timeValue, iT);
					if (par != null && par[0] != null) if (!write_cell_2d(nc, nc.idx[41], par[0], m_model.KB, "BULKDENS")) return false;

					par = m_model.Results.ReadSedZLJ(Parameters.Bed_Frac, timeValue, iT);
					if (par != null) if (!write_cell_3d(nc, nc.idx[42], par, m_model.KB, m_model.NSXDValid, "PERSED")) return false;

					var bd50 = (BedSedimentD50)m_model.GetParameter(Parameters.Bed_D50);
					parr = bd50.GetVerticallyAggregatedValues(timeValue, iT, new LayerOptions());
					// d50 (id 44) is the first row of the vertically aggregated values.
					if (parr != null && parr[0] != null) if (!write_cell_1d(nc, nc.idx[43], parr[0], "D50AVG")) return false;

					var ero = (SedZLJErosionRate)m_model.GetParameter(Parameters.Bed_ErosionRate);

					if (ero != null)
					{
						// Uses the same version test as define_nc_vars, so the per-class array is
						// written only where the variable was defined with a class axis.
						if (m_model.ProjVersion >= Versions.V20230507)
						{
							par = ero.GetValues(timeValue, iT);
							if (par != null && !write_cell_3d(nc, nc.idx[44], par, 1, m_model.NSXDValid2, "ETOTO")) return false;
						}
						else
						{
							par = ero.GetValues(timeValue, iT);
							// Older projects write component 0, layer 0 as one total per cell,
							// matching the layout 3 definition.
							if (!write_cell_1d(nc, nc.idx[44], par, "ETOTO")) return false;
						}
					}

					var dep = (SedZLJDepositionRate)m_model.GetParameter(Parameters.Bed_DepositionRate);

					if (dep != null)
					{
						if (m_model.ProjVersion >= Versions.V20230507)
						{
							par = dep.GetValues(timeValue, iT);
							if (par != null && !write_cell_3d(nc, nc.idx[45], par, 1, m_model.NSXDValid2, "DEPO")) return false;
						}
						else
						{
							par = dep.GetValues(timeValue, iT);
							if (!write_cell_1d(nc, nc.idx[45], par, "DEPO")) return false;
						}
					}

					// Bedload arrays are written only when bedload is calculated. nc.idx[46] to
					// nc.idx[48] hold ids 47 to 49.
					if (m_model.SedZLJ.NCALC_BL > 0)
					{
						par = m_model.Results.ReadSedZLJ(Parameters.Bed_Load, timeValue, iT);
						if (par != null && !write_cell_3d(nc, nc.idx[46], par, 1, m_model.NSXDValid, "CBL")) return false;

						par = m_model.Results.ReadSedZLJ(Parameters.Bed_LoadX, timeValue, iT);
						if (par != null && !write_cell_3d(nc, nc.idx[47], par, 1, m_model.NSXDValid, "QSBDLDX")) return false;

						par = m_model.Results.ReadSedZLJ(Parameters.Bed_LoadY, timeValue, iT);
						if (par != null && !write_cell_3d(nc, nc.idx[48], par, 1, m_model.NSXDValid, "QSBDLDY")) return false;
					}
				}
				else
				{
					var thk = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);
					// The non-ZLJ path reads layered values through parameter objects rather than
					// from ZLJ results.
					parr = thk.GetLayeredValues(timeValue, iT, new LayerOptions());
					if (!write_cell_2d(nc, nc.idx[31], parr, m_model.KB, "HBED")) return false;

					var den = (BedSedimentDensity)m_model.GetParameter(Parameters.Bed_WetDensity);
					parr = den.GetLayeredValues(timeValue, iT, new LayerOptions());
					if (!write_cell_2d(nc, nc.idx[32], parr, m_model.KB, "BDENBED")) return false;

					var por = (BedSedimentPorosity)m_model.GetParameter(Parameters.Bed_Porosity);
					parr = por.GetLayeredValues(timeValue, iT, new LayerOptions());
					if (!write_cell_2d(nc, nc.idx[33], parr, m_model.KB, "PORBED")) return false;

					// IEEE bed mass parameters. 
					var bm = (BedSedimentMass)m_model.GetParameter(Parameters.Bed_Mass);
					par = bm.GetValues(timeValue, iT);
					if (!write_cell_3d(nc, nc.idx[40], par, m_model.KB, m_model.NSXDValid, "Bed_Mass")) return false;

					var frc = (BedSedimentFraction)m_model.GetParameter(Parameters.Bed_Frac);
					par = frc.GetValues(timeValue, iT);
					if (!write_cell_3d(nc, nc.idx[42], par, m_model.KB, m_model.NSXDValid, "Bed_Frac")) return false;

					var arr = (BedSedimentD50)m_model.GetParameter(Parameters.Bed_D50);
					parr = arr.GetVerticallyAggregatedValues(timeValue, iT, new LayerOptions());
					if (parr != null && !write_cell_1d(nc, nc.idx[43], parr[0], "D50AVG")) return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Each block writes only the first component of its parameter, as a (time, cell, layer)
		/// slice, and only when both flag and parameter exist.
		/// </summary>
		private bool WriteWQ(double timeValue, int iT, IODiagnostic diag)
		{
			if (!m_model.IsWaterQualityOn)
				return true;

			float[][][] par = null;

			// Flags[25] to Flags[42] select ids 57 to 74, written at nc.idx[56] to nc.idx[73].
			// This is the same i - 32 mapping def_time_vars uses.
			if (Flags[25] > 0) // WQ_ROC
            {
				var ptc = (RefractoryPOC)m_model.GetParameter(Parameters.WQ_ROC);

				if (ptc != null)
                {
                    par = ptc.GetValues(timeValue, iT);
                    // Only component 0 is written. A null parameter or null values skip the
                    // variable for this step.
                    if (par != null && !write_wc_2d(nc, nc.idx[56], par[0], m_model.Grid.KC, "WQ_ROC")) return false;
                }
            }

			if (Flags[26] > 0) // WQ_LOC
			{
				var ptc = (LabilePOC)m_model.GetParameter(Parameters.WQ_LOC);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[57], par[0], m_model.Grid.KC, "WQ_LOC")) return false;
				}
			}

			if (Flags[27] > 0) // WQ_DOC
			{
				var ptc = (DissolvedOrganicCarbon)m_model.GetParameter(Parameters.WQ_DOC);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[58], par[0], m_model.Grid.KC, "WQ_DOC")) return false;
				}
			}

			if (Flags[28] > 0) // WQ_ROP
			{
				var ptc = (RefPartOrgPhosphorus)m_model.GetParameter(Parameters.WQ_ROP);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[59], par[0], m_model.Grid.KC, "WQ_ROP")) return false;
				}
			}

			if (Flags[29] > 0) // WQ_LOP
			{
				var ptc = (LabPartOrgPhosphorus)m_model.GetParameter(Parameters.WQ_LOP);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[60], par[0], m_model.Grid.KC, "WQ_LOP")) return false;
				}
			}

			if (Flags[30] > 0) // WQ_DOP
			{
				var ptc = (DissolvedOrganicPhosphorus)m_model.GetParameter(Parameters.WQ_DOP);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[61], par[0], m_model.Grid.KC, "WQ_DOP")) return false;
				}
			}

			if (Flags[31] > 0) // WQ_P4D
			{
				var ptc = (Phosphate)m_model.GetParameter(Parameters.WQ_P4D);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[62], par[0], m_model.Grid.KC, "WQ_P4D")) return false;
				}
			}

			if (Flags[32] > 0) // WQ_RON
			{
				var ptc = (RefPartOrgNitrogen)m_model.GetParameter(Parameters.WQ_RON);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[63], par[0], m_model.Grid.KC, "WQ_RON")) return false;
				}
			}

			if (Flags[33] > 0) // WQ_LON
			{
				var ptc = (LabPartOrgNitrogen)m_model.GetParameter(Parameters.WQ_LON);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[64], par[0], m_model.Grid.KC, "WQ_LON")) return false;
				}
			}

			if (Flags[34] > 0) // WQ_DON
			{
				var ptc = (DissolvedOrganicNitrogen)m_model.GetParameter(Parameters.WQ_DON);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[65], par[0], m_model.Grid.KC, "WQ_DON")) return false;
				}
			}

			if (Flags[35] > 0) // WQ_NHX
			{
				var ptc = (Ammonia)m_model.GetParameter(Parameters.WQ_NHX);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[66], par[0], m_model.Grid.KC, "WQ_NHX")) return false;
				}
			}

			if (Flags[36] > 0) // WQ_NOX
			{
				var ptc = (Nitrate)m_model.GetParameter(Parameters.WQ_NOX);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[67], par[0], m_model.Grid.KC, "WQ_NOX")) return false;
				}
			}

			if (Flags[37] > 0) // WQ_SUU
			{
				var ptc = (ParticulateSilica)m_model.GetParameter(Parameters.WQ_SUU);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[68], par[0], m_model.Grid.KC, "WQ_SUU")) return false;
				}
			}

			if (Flags[38] > 0) // WQ_SAA
			{
				var ptc = (DissolvedSilica)m_model.GetParameter(Parameters.WQ_SAA);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[69], par[0], m_model.Grid.KC, "WQ_SAA")) return false;
				}
			}

			if (Flags[39] > 0) // WQ_COD
			{
				var ptc = (ChemicalOxygenDemand)m_model.GetParameter(Parameters.WQ_COD);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[70], par[0], m_model.Grid.KC, "WQ_COD")) return false;
				}
			}

			if (Flags[40] > 0) // WQ_DOX
			{
				var ptc = (DissolvedOxygen)m_model.GetParameter(Parameters.WQ_DOX);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[71], par[0], m_model.Grid.KC, "WQ_DOX")) return false;
				}
			}

			if (Flags[41] > 0) // WQ_TAM
			{
				var ptc = (TotalActiveMetal)m_model.GetParameter(Parameters.WQ_TAM);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (par != null && !write_wc_2d(nc, nc.idx[72], par[0], m_model.Grid.KC, "WQ_TAM")) return false;
				}
			}

			if (Flags[42] > 0) // WQ_FCB
			{
				var ptc = (FecalColiform)m_model.GetParameter(Parameters.WQ_FCB);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					if (!write_wc_2d(nc, nc.idx[73], par[0], m_model.Grid.KC, "WQ_FCB")) return false;
				}
			}

			if (Flags[44] > 0) // WQ_Bio
			{
				var ptc = (Biota)m_model.GetParameter(Parameters.WQ_Bio);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					// Phytoplankton is written with NALGAE components, masked below KL. A null
					// array writes nothing.
					if (!write_wc_3d(nc, nc.idx[75], par, m_model.Grid.KC, m_model.NALGAE, "WQ_Bio")) return false;
				}
			}

			if (Flags[45] > 0) // WQ_Zoo
			{
				var ptc = (ZooPL)m_model.GetParameter(Parameters.WQ_Zoo);

				if (ptc != null)
				{
					par = ptc.GetValues(timeValue, iT);
					// Zooplankton uses NZOOP components, matching the NZOO dimension of id 77.
					if (!write_wc_3d(nc, nc.idx[76], par, m_model.Grid.KC, m_model.NZOOP, "WQ_Zoo")) return false;
				}
			}

			return true;
		}

		private bool WriteWQ_Old(double timeValue, int iT, IODiagnostic diag)
		{
			var wqmod = m_model.WQModule;
			float[][][] par = null;
			var wq = (Parameter.WaterQuality)m_model.GetParameter(Parameters.WaterQuality);

			if (wq != null)
			{
				par = wq.GetValues(timeValue, iT);
				var wqSaved = wq.WQSaved(iT);

				// wqSaved gives the source component for each of the 18 variables starting at id
				// 57. A value of -1 means the variable was not saved.
				for (int i = 0; i < 18; i++)
				{
					if (wqSaved[i] != -1)
						if (!write_wc_2d(nc, nc.idx[56 + i], par[wqSaved[i]], m_model.Grid.KC, "WQ" + i)) return false;
				}
			}

			if (m_model.NALGAE > 0)
			{
				var y = ExtractWQData(par, 19, m_model.NALGAE);
				if (!write_wc_3d(nc, nc.idx[75], y, m_model.Grid.KC, m_model.NALGAE, "ALGAE")) return false;
			}

			if (m_model.NZOOP > 0)
			{
				var z = ExtractWQData(par, 22 + m_model.NALGAE, m_model.NZOOP);
				if (!write_wc_3d(nc, nc.idx[76], z, m_model.Grid.KC, m_model.NZOOP, "ZOOP")) return false;
			}

			return true;
		}

		/// <summary>
		/// Each diagenesis parameter has three classes written as separate variables, and
		/// LayerOption selects sediment layer 1 or 2 for the two-layer values.
		/// </summary>
		private bool WriteSedimentDiagenesis(double timeValue, int iT, IODiagnostic diag)
		{
			if ((Flags[49] > 0)) // IS_SEDIMENT_DIAGENESIS
			{
				float[][][] par = null;
				float[][] parr = null;
				var opt = new LayerOptions();

				// 3D variables
				var pon = (SD_SMPON)m_model.GetParameter(Parameters.SD_SMPON);
				// Each particulate pool has three classes that become three separate (time, cell)
				// variables.
				par = pon.GetValues(timeValue, iT);
				// nc.idx[77] to nc.idx[79] hold ids 78 to 80, one for each class of par.
				if (par != null && !write_cell_sd(nc, nc.idx[77], par[0], "SMPON1")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[78], par[1], "SMPON2")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[79], par[2], "SMPON3")) return false;

				var pop = (SD_SMPOP)m_model.GetParameter(Parameters.SD_SMPOP);
				par = pop.GetValues(timeValue, iT);
				if (par != null && !write_cell_sd(nc, nc.idx[80], par[0], "SMPOP1")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[81], par[1], "SMPOP2")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[82], par[2], "SMPOP3")) return false;

				var poc = (SD_SMPOC)m_model.GetParameter(Parameters.SD_SMPOC);
				par = poc.GetValues(timeValue, iT);
				if (par != null && !write_cell_sd(nc, nc.idx[83], par[0], "SMPOC1")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[84], par[1], "SMPOC2")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[85], par[2], "SMPOC3")) return false;

				var dfn = (SD_SMDFN)m_model.GetParameter(Parameters.SD_SMDFN);
				par = dfn.GetValues(timeValue, iT);
				if (par != null && !write_cell_sd(nc, nc.idx[86], par[0], "SMDFN1")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[87], par[1], "SMDFN2")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[88], par[2], "SMDFN3")) return false;

				var dfp = (SD_SMDFP)m_model.GetParameter(Parameters.SD_SMDFP);
				par = dfp.GetValues(timeValue, iT);
				if (par != null && !write_cell_sd(nc, nc.idx[89], par[0], "SMDFP1")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[90], par[1], "SMDFP2")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[91], par[2], "SMDFP3")) return false;

				var dfc = (SD_SMDFC)m_model.GetParameter(Parameters.SD_SMDFC);
				par = dfc.GetValues(timeValue, iT);
				if (par != null && !write_cell_sd(nc, nc.idx[92], par[0], "SMDFC1")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[93], par[1], "SMDFC2")) return false;
				if (par != null && !write_cell_sd(nc, nc.idx[94], par[2], "SMDFC3")) return false;

				var nh4 = (SD_SM_NH4)m_model.GetParameter(Parameters.SD_SM_NH4);
				// The same options object is reused, so LayerOption must be set again before every
				// aggregation call.
				opt.LayerOption = 1; // layer one - VerticalAveraged
				parr = nh4.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[95], parr[0], "SM1NH4")) return false;
				opt.LayerOption = 2; // layer two - VerticalAveraged
				parr = nh4.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[96], parr[0], "SM2NH4")) return false;

				var no3 = (SD_SM_NO3)m_model.GetParameter(Parameters.SD_SM_NO3);
				opt.LayerOption = 1; // layer one - VerticalAveraged
				parr = no3.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[97], parr[0], "SM1NO3")) return false;
				opt.LayerOption = 2; // layer two - VerticalAveraged
				parr = no3.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[98], parr[0], "SM2NO3")) return false;

				var po4 = (SD_SM_PO4)m_model.GetParameter(Parameters.SD_SM_PO4);
				opt.LayerOption = 1; // layer one - VerticalAveraged
				parr = po4.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[99], parr[0], "SM1PO4")) return false;
				opt.LayerOption = 2; // layer two - VerticalAveraged
				parr = po4.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[100], parr[0], "SM2PO4")) return false;

				var h2s = (SD_SM_H2S)m_model.GetParameter(Parameters.SD_SM_H2S);
				opt.LayerOption = 1; // layer one - VerticalAveraged
				parr = h2s.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[101], parr[0], "SM1H2S")) return false;
				opt.LayerOption = 2; // layer two - VerticalAveraged
				parr = h2s.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[102], parr[0], "SM2H2S")) return false;

				var sila = (SD_SM_SI)m_model.GetParameter(Parameters.SD_SM_SI);
				opt.LayerOption = 1; // layer one - VerticalAveraged
				parr = sila.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[103], parr[0], "SM1SI")) return false;
				opt.LayerOption = 2; // layer two - VerticalAveraged
				parr = sila.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[104], parr[0], "SM2SI")) return false;

				var ps = (SD_SMPSI)m_model.GetParameter(Parameters.SD_SMPSI);
				// Option 0 is used for the single-layer quantities that follow.
				opt.LayerOption = 0;
				parr = ps.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[105], parr[0], "SMPSI")) return false;

				var bs = (SD_SMBST)m_model.GetParameter(Parameters.SD_SMBST);
				opt.LayerOption = 0;
				parr = bs.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[106], parr[0], "SMBST")) return false;

				var sdt = (SD_SMT)m_model.GetParameter(Parameters.SD_SMT);
				opt.LayerOption = 0;
				parr = sdt.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[107], parr[0], "SMT")) return false;

				var cod = (SD_SMCSOD)m_model.GetParameter(Parameters.SD_SMCSOD);
				opt.LayerOption = 0;
				parr = cod.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[108], parr[0], "SMCSOD")) return false;

				var nsod = (SD_SMNSOD)m_model.GetParameter(Parameters.SD_SMNSOD);
				opt.LayerOption = 0;
				parr = nsod.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[109], parr[0], "SMNSOD")) return false;

				var wqbfnh4 = (SD_WQBFNH4)m_model.GetParameter(Parameters.SD_WQBFNH4);
				opt.LayerOption = 0;
				parr = wqbfnh4.GetVerticallyAggregatedValues(timeValue, iT, opt);
				// The flux variables occupy nc.idx[110] to nc.idx[115], ids 111 to 116, the end of
				// the diagenesis block.
				if (parr != null && !write_cell_1d(nc, nc.idx[110], parr[0], "WQBFNH4")) return false;

				var wqbfno3 = (SD_WQBFNO3)m_model.GetParameter(Parameters.SD_WQBFNO3);
				opt.LayerOption = 0;
				parr = wqbfno3.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[111], parr[0], "WQBFNO3")) return false;

				var wqbfo2 = (SD_WQBFO2)m_model.GetParameter(Parameters.SD_WQBFO2);
				opt.LayerOption = 0;
				parr = wqbfo2.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[112], parr[0], "WQBFO2")) return false;

				var wqbfcod = (SD_WQBFCOD)m_model.GetParameter(Parameters.SD_WQBFCOD);
				opt.LayerOption = 0;
				parr = wqbfcod.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[113], parr[0], "WQBFCOD")) return false;

				var wqbfpo4d = (SD_WQBFPO4D)m_model.GetParameter(Parameters.SD_WQBFPO4D);
				opt.LayerOption = 0;
				parr = wqbfpo4d.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[114], parr[0], "WQBFPO4D")) return false;

				var wqbfsad = (SD_WQBFSAD)m_model.GetParameter(Parameters.SD_WQBFSAD);
				opt.LayerOption = 0;
				parr = wqbfsad.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (parr != null && !write_cell_1d(nc, nc.idx[115], parr[0], "WQBFSAD")) return false;
			}

			return true;
		}

		/// <summary>
		/// Writes the shoot, root, epiphyte and detritus carbon variables (ids 117 to 120) when the
		/// flag is set.
		/// </summary>
		private bool WriteRPEM(double timeValue, int iT, IODiagnostic diag)
		{
			float[][] par = null;
			var opt = new LayerOptions();

			if ((Flags[46] > 0)) // IS_RPEM
			{
				var shoot = (ShootCarbon)m_model.GetParameter(Parameters.RP_Shoot);
				// One options object set to 0 serves all four calls below.
				opt.LayerOption = 0;
				par = shoot.GetVerticallyAggregatedValues(timeValue, iT, opt);
				// nc.idx[116] to nc.idx[119] hold ids 117 to 120.
				if (par != null && !write_cell_1d(nc, nc.idx[116], par[0], "WQRPS")) return false;

				var root = (RootCarbon)m_model.GetParameter(Parameters.RP_Root);
				par = root.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (par != null && !write_cell_1d(nc, nc.idx[117], par[0], "WQRPR")) return false;

				var epi = (EpiphyteCarbon)m_model.GetParameter(Parameters.RP_Epiphyte);
				par = epi.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (par != null && !write_cell_1d(nc, nc.idx[118], par[0], "WQRPE")) return false;

				var det = (DetritusCarbon)m_model.GetParameter(Parameters.RP_Detritus);
				par = det.GetVerticallyAggregatedValues(timeValue, iT, opt);
				if (par != null && !write_cell_1d(nc, nc.idx[119], par[0], "WQRPD")) return false;
			}

			return true;
		}

		/// <summary>
		/// Writes ids 132 to 154, each as a (time, shellfish class, cell, layer) slice masked below
		/// KL.
		/// </summary>
		private bool WriteShellfish(double timeValue, int iT, IODiagnostic diag)
		{
			var grid = m_model.Grid;
			int kc = grid.KC;
			float[][][] f1 = null;

			if ((Flags[47] > 0)) // IS_SHELLFISH
			{
				// 3D
				var f15 = (ShellfishCellWeight)m_model.GetParameter(Parameters.SHF_CELL_C);
				f1 = f15.GetValues(timeValue, iT); // SFC
				// NSFL is the component count for every block here, so it must not exceed the NSHF
				// dimension defined from SFLModule.NSF.
				if (!write_wc_3d(nc, nc.idx[131], f1, kc, m_model.NSFL, "SF_WCK")) return false;

				var f16 = (ShellfishIndividualCarbonWeight)m_model.GetParameter(Parameters.SHF_INDI_C);
				f1 = f16.GetValues(timeValue, iT); // SFI
				if (!write_wc_3d(nc, nc.idx[132], f1, kc, m_model.NSFL, "SF_WIN")) return false;

				var f17 = (ShellfishLength)m_model.GetParameter(Parameters.SHF_LEN);
				f1 = f17.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[133], f1, kc, m_model.NSFL, "SF_LIK")) return false;

				var f18 = (ShellfishCellIndividuals)m_model.GetParameter(Parameters.SHF_WQEA);
				f1 = f18.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[134], f1, kc, m_model.NSFL, "SF_NIK")) return false;

				var f19 = (ShellfishDeathIndividuals)m_model.GetParameter(Parameters.SHF_INDI_D);
				f1 = f19.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[135], f1, kc, m_model.NSFL, "SF_DIK")) return false;

				var f20 = (ShellfishHarvestedIndividuals)m_model.GetParameter(Parameters.SHF_INDI_H);
				f1 = f20.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[136], f1, kc, m_model.NSFL, "SF_HIK")) return false;

				var f21 = (ShellfishHarvestedWeight)m_model.GetParameter(Parameters.SHF_HARV_C);
				f1 = f21.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[137], f1, kc, m_model.NSFL, "SF_HWK")) return false;

				var f22 = (ShellfishNetProduction)m_model.GetParameter(Parameters.SHF_NP);
				f1 = f22.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[138], f1, kc, m_model.NSFL, "SF_NPK")) return false;

				var f23 = (ShellfishTissueProduction)m_model.GetParameter(Parameters.SHF_PR);
				f1 = f23.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[139], f1, kc, m_model.NSFL, "SF_PRK")) return false;

				var f24 = (ShellfishCumulativeReproductiveBiomass)m_model.GetParameter(Parameters.SHF_CRB);
				f1 = f24.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[140], f1, kc, m_model.NSFL, "SF_CRBK")) return false;

				var f25 = (ShellfishSpawn)m_model.GetParameter(Parameters.SHF_SPAWN);
				f1 = f25.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[141], f1, kc, m_model.NSFL, "SF_SPNK")) return false;

				var f26 = (ShellfishCellDryMeatWeight)m_model.GetParameter(Parameters.SHF_WQAQ);
				f1 = f26.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[142], f1, kc, m_model.NSFL, "SF_WDC")) return false;

				var f27 = (ShellfishCellIndividuals)m_model.GetParameter(Parameters.SHF_WQEA);
				f1 = f27.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[143], f1, kc, m_model.NSFL, "SF_NIC")) return false;

				var f28 = (ShellfishFiltrationRate)m_model.GetParameter(Parameters.SHF_FR);
				f1 = f28.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[144], f1, kc, m_model.NSFL, "SF_FR")) return false;

				var f29 = (ShellfishBasalMetabolicRate)m_model.GetParameter(Parameters.SHF_BMG);
				f1 = f29.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[145], f1, kc, m_model.NSFL, "SF_BMG")) return false;

				var f30 = (ShellfishRespiration)m_model.GetParameter(Parameters.SHF_RESPI);
				f1 = f30.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[146], f1, kc, m_model.NSFL, "SF_RESP")) return false;

				var f31 = (ShellfishIngestion)m_model.GetParameter(Parameters.SHF_GRAZI);
				f1 = f31.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[147], f1, kc, m_model.NSFL, "SF_GRAZ")) return false;

				var f32 = (ShellfishDeath)m_model.GetParameter(Parameters.SHF_DEATH);
				f1 = f32.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[148], f1, kc, m_model.NSFL, "SF_DEAT")) return false;

				var f33 = (ShellfishFeces)m_model.GetParameter(Parameters.SHF_FECAL);
				f1 = f33.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[149], f1, kc, m_model.NSFL, "SF_FECA")) return false;

				var f34 = (ShellfishUrine)m_model.GetParameter(Parameters.SHF_URINE);
				f1 = f34.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[150], f1, kc, m_model.NSFL, "SF_URIN")) return false;

				var f35 = (ShellfishRPOC)m_model.GetParameter(Parameters.SHF_RPOC);
				f1 = f35.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[151], f1, kc, m_model.NSFL, "SF_RPOC")) return false;

				var f36 = (ShellfishLPOC)m_model.GetParameter(Parameters.SHF_LPOC);
				f1 = f36.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[152], f1, kc, m_model.NSFL, "SF_LPOC")) return false;

				var f37 = (ShellfishDOC)m_model.GetParameter(Parameters.SHF_DOC);
				f1 = f37.GetValues(timeValue, iT); // SFL
				if (!write_wc_3d(nc, nc.idx[153], f1, kc, m_model.NSFL, "SF_DOC")) return false;
			}

			return true;
		}

		private bool WriteHydraulicStructures(double timeValue, int iT, IODiagnostic diag)
		{
			return true;
		}

		private bool WriteWithdrawalReturn(double timeValue, int iT, IODiagnostic diag)
		{
			int ctl = m_model.NQCTL;
			int wr = m_model.NQWR;
			return true;
		}

		private bool WriteWave(double timeValue, int iT, IODiagnostic diag)
		{
			float[][] par = null;
			var wheight = (WaveHeight)m_model.GetParameter(Parameters.WaveHeight);

			if (wheight != null)
			{
				// Each wave field is optional. A null parameter or null values skip that variable
				// for the step.
				par = wheight.GetLayeredValues(timeValue, iT, new LayerOptions());
				// nc.idx[14] to nc.idx[16] hold ids 15 to 17.
				if (par != null && !write_cell_1d(nc, nc.idx[14], par[0], "Wave Height")) return false;
			}

			var wdir = (WaveDirection)m_model.GetParameter(Parameters.WaveDirection);

			if (wdir != null)
			{
				par = wdir.GetLayeredValues(timeValue, iT, new LayerOptions());
				if (par != null && !write_cell_1d(nc, nc.idx[15], par[0], "Wave Direction")) return false;
			}

			var wperiod = (WavePeriod)m_model.GetParameter(Parameters.WavePeriod);

			if (wperiod != null)
			{
				par = wperiod.GetLayeredValues(timeValue, iT, new LayerOptions());
				if (par != null && !write_cell_1d(nc, nc.idx[16], par[0], "Wave Period")) return false;
			}

			// The four extra wave variables are defined only for ISWAVE == 4, so they are written
			// only then.
			if ((m_model.ISWAVE == 4))
			{
				var wdiss = (WaveDissipation)m_model.GetParameter(Parameters.WaveDiss);

				if (wdiss != null)
				{
					// nc.idx[17] to nc.idx[20] hold ids 18 to 21, which exist only for ISWAVE 4.
					par = wdiss.GetLayeredValues(timeValue, iT, new LayerOptions());
					if (par != null && !write_cell_1d(nc, nc.idx[17], par[0], "Wave Period")) return false;
				}

				var wsxx = (WaveStressSxx)m_model.GetParameter(Parameters.WaveSxx);

				if (wsxx != null)
				{
					par = wsxx.GetLayeredValues(timeValue, iT, new LayerOptions());
					if (par != null && !write_cell_1d(nc, nc.idx[18], par[0], "Wave Sxx")) return false;
				}

				var wsxy = (WaveStressSxy)m_model.GetParameter(Parameters.WaveSxy);

				if (wsxy != null)
				{
					par = wsxy.GetLayeredValues(timeValue, iT, new LayerOptions());
					if (par != null && !write_cell_1d(nc, nc.idx[19], par[0], "Wave Sxy")) return false;
				}

				var wssy = (WaveStressSyy)m_model.GetParameter(Parameters.WaveSyy);

				if (wssy != null)
				{
					par = wssy.GetLayeredValues(timeValue, iT, new LayerOptions());
					if (par != null && !write_cell_1d(nc, nc.idx[20], par[0], "Wave Syy")) return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Unset drifter positions stay missing_value. At the first stored time the drifters'
		/// initial positions are used; at later times positions come from the particle count
		/// parameter.
		/// </summary>
		private bool WriteLPT(double timeValue, int iT, IODiagnostic diag)
		{
			if (m_model.LPTModule.Drifters == null)
				return true;

			if (Flags[11] > 0) // IS_LPT
			{
				var prjodcs = new Common.Mapping.Projection();
				prjodcs.Zone = m_model.UTMZ; // UTM
				var npd = m_model.LPTModule.Drifters.Count;

				// With no drifters there is nothing to write.
				if (npd == 0) return true;

				var lon = new float[npd];
				var lat = new float[npd];
				var elev = new float[npd];
				var vol = new float[npd];

				for (int i = 0; i < npd; i++)
				{
					// The arrays are pre-filled so that drifters absent from the data keep the
					// fill value.
					lon[i] = missing_value;
					lat[i] = missing_value;
					elev[i] = missing_value;
					vol[i] = missing_value;
				}

				// Exact equality with the first stored time selects the initial positions from the
				// drifter definitions.
				if (timeValue == m_model.Results.Times[0])
				{
					var drifters = m_model.LPTModule.Drifters;
                    
					for (int i = 0; i < drifters.Count; i++)
					{
						// Positions are converted from UTM to geographic with the model's zone.
						// Only index 0 of each drifter's coordinate lists is used.
						prjodcs.UTM_2_Geo(drifters[i].X[0], drifters[i].Y[0], out double _lon, out double _lat);
						lon[i] = (float)(_lon);
						lat[i] = (float)(_lat);
						elev[i] = (float)(drifters[i].Z[0]);
						vol[i] = (float)(drifters[i].Volume[0]);
					}
				}
				else
				{
					var pc = (ParticleCount)m_model.GetParameter(Parameters.LPT_Count);

					if (pc != null)
					{
						// Reads drifter data for this time and uses only the first returned group.
						var drifters = pc.GetData(timeValue, 0, 0f);

						if (drifters != null && drifters[0] != null && drifters[0][0] != null)
						{
							// Loops over the returned count, which must not exceed npd because the
							// arrays were sized by the drifter list.
							for (int i = 0; i < drifters[0].Count; i++)
							{
								prjodcs.UTM_2_Geo(drifters[0][i].X[0], drifters[0][i].Y[0], out double _lon, out double _lat);
								lon[i] = (float)(_lon);
								lat[i] = (float)(_lat);
								elev[i] = (float)(drifters[0][i].Z[0]);
								vol[i] = (float)(drifters[0][i].Volume[0]);
							}
						}
					}
				}
				
				// write_cell_1d writes a (time, NPD) slab of npd values, taking its width from the
				// array length.
				if (!write_cell_1d(nc, nc.nc_lpt[0], lon, "XLA")) return false;
				if (!write_cell_1d(nc, nc.nc_lpt[1], lat, "YLA")) return false;
				if (!write_cell_1d(nc, nc.nc_lpt[2], elev, "ZLA")) return false;

				if (m_model.LPTModule.IsOil())
					if (!write_cell_1d(nc, nc.nc_lpt[3], vol, "DVOL")) return false;
			}

			return true;
		}

		/// <summary>
		/// Returns 1 when any ISTRAN entry equals 1 or ISSPH[3] &gt;= 1, and 0 otherwise.
		/// </summary>
		private int ISSPH8()
		{
			int issph8 = 0;

			// Scans every entry, so one entry equal to 1 is enough to set the result.
			for (int n = 0; n < m_model.ISTRAN.Length; n++)
			{
				if (m_model.ISTRAN[n] == 1)
				{
					issph8 = 1;
				}
			}

			if (m_model.Dummy.ISSPH[3] >= 1)
			{
				issph8 = 1;
			}

			return issph8;
		}

		/// <summary>
		/// Writes all selected quantities for one output step at nc.time_idx. The time value is
		/// written last.
		/// </summary>
		private bool nc_write(double timeValue, int iT, int iStart, float[] depth, IODiagnostic diag)
		{
			int cellcnt = m_model.Grid.LC;
			var par = new float[cellcnt];
			float[][] parr = null;
			float[][][] parrr = null;

			// The time step is read from the water surface result file. OutputFiles(true) opens it
			// in WriteNetCDF when EE_WS.OUT exists.
			float parv = m_model.Results.OutputWS.GetTimeStep(iT);
			if (!nc_write_val(nc, nc.idx[6], parv, "DELT")) return false;

			// Bed elevation, depth, surface elevation and velocity are written every step,
			// matching the ids def_time_vars always defines.
			if (!WriteWSEL(timeValue, iT, diag)) return false;
			if (!WriteVEL(timeValue, iT, diag)) return false;

			// Total shear is written only when ISBEDSTR is not 1.
			if (Flags[1] > 0 && m_model.SedORG.ISBEDSTR != 1)
			{
				var tbs = (TotalBedShear)m_model.GetParameter(Parameters.ShearTot);

				if (tbs != null)
				{
					parr = tbs.GetVerticallyAggregatedValues(timeValue, iT, new LayerOptions());
					if (parr != null && !write_cell_1d(nc, nc.idx[7], parr[0], "SHEAR")) return false;
				}
			}

			// Wave fields need both Flags[1] and Flags[2], while def_time_vars defines them from
			// Flags[1] and ISWAVE.
			if (Flags[1] > 0 && Flags[2] > 0) if (!WriteWave(timeValue, iT, diag)) return false;

			if (Flags[15] > 0) // IS_TRANSPORT_SAL
			{
				var sal = (Salinity)m_model.GetParameter(Parameters.Salinity);
				parr = sal.GetLayeredValues(timeValue, iT, new LayerOptions());
				// Salinity is a (cell, KC) array masked below KL. nc.idx[21] holds id 22.
				if (!write_wc_2d(nc, nc.idx[21], parr, m_model.Grid.KC, "Salt")) return false;
			}

			if (Flags[12] > 0) // IS_TRANSPORT_TEM
			{
				var tem = (Temperature)m_model.GetParameter(Parameters.Temperature);
				parr = tem.GetLayeredValues(timeValue, iT, new LayerOptions());
				if (!write_wc_2d(nc, nc.idx[22], parr, m_model.Grid.KC, "TEM")) return false;
			}

			if (Flags[13] > 0) // IS_TRANSPORT_BED_TEM
			{
				var btem = (BedTemperature)m_model.GetParameter(Parameters.BedHeat);
				parrr = btem.GetValues(timeValue, iT);
				// Bed temperature writes component 0, layer 0 of the parameter's values.
				if (!write_cell_1d(nc, nc.idx[23], parrr, "TEMB")) return false;
			}

			if (Flags[6] > 0) // IS_TRANSPORT_ET
			{
				// An IEvap of 1 reads atmospheric evaporation and a value above 1 reads the
				// computed evaporation. Any other value writes nothing and leaves the fill value.
				if (m_model.AtmModule.IEvap == 1)
				{
					var et1 = (AtmEvaporation)m_model.GetParameter(Parameters.AtmEvaporation);
					parr = et1.GetVerticallyAggregatedValues(timeValue, iT, new LayerOptions());
					if (!write_cell_1d(nc, nc.idx[24], parr[0], "EVAPT")) return false;
				}
				else if (m_model.AtmModule.IEvap > 1)
				{
					var et2 = (Parameter.Evaporation)m_model.GetParameter(Parameters.Evaporation);
					parrr = et2.GetValues(timeValue, iT);
					if (!write_cell_1d(nc, nc.idx[24], parrr, "EVAPT")) return false;
				}
			}

			if (Flags[5] > 0) // IS_TRANSPORT_RAIN
			{
				if (m_model.AtmModule.IEvap == 1)
				{
					var rain1 = (AtmRainfall)m_model.GetParameter(Parameters.AtmRainfall);
					parr = rain1.GetVerticallyAggregatedValues(timeValue, iT, new LayerOptions());
					if (!write_cell_1d(nc, nc.idx[25], parr[0], "RAINT")) return false;
				}
				else if (m_model.AtmModule.IEvap > 1)
				{
					var rain2 = (Rainfall)m_model.GetParameter(Parameters.Rainfall);
					parrr = rain2.GetValues(timeValue, iT);
					if (!write_cell_1d(nc, nc.idx[25], parrr, "RAINT")) return false;
				}
			}

			if (Flags[16] > 0) // IS_TRANSPORT_DYE
			{
				var dye = (Dye)m_model.GetParameter(Parameters.Dye);
				parrr = dye.GetValues(timeValue, iT);
				// Dye is written with NDYE components at id 27.
				if (!write_wc_3d(nc, nc.idx[26], parrr, m_model.Grid.KC, m_model.NDYE, "DYE")) return false;
			}

			// special case ignore parameters updated to WaterColumn.cs library for SFL, just pull data off disk
			if (Flags[48] > 0)
				if (!write_wc_2d(nc, nc.idx[27], m_model.Results.ReadWaterColumn(Parameters.SFL, iT)[0], m_model.Grid.KC, "SFL")) return false;

			if (Flags[23] > 0) // IS_TOXICS
			{
				var wct = (ToxicWC)m_model.GetParameter(Parameters.Toxics);
				wct.ToxOpt = 0;
				parrr = wct.GetValues(timeValue, iT);
				if (!write_wc_3d(nc, nc.idx[28], parrr, m_model.Grid.KC, m_model.NTOX, "TOX")) return false;
			}

			if (Flags[24] > 0) // IS_BED_TOXICS
			{
				var btx = (ToxicBed)m_model.GetParameter(Parameters.Bed_Toxics);
				btx.ToxOpt = 0;
				parrr = btx.GetValues(timeValue, iT);
				// Bed toxics use KB layers and NTOX components, matching id 30's (time, NTOX,
				// cell, KB) layout.
				if (!write_bed_3d(nc, nc.idx[29], parrr, m_model.KB, m_model.NTOX, "TOXB")) return false;
			}

			if (m_model.GroundwaterModule.ISGWIE > 0) // GW Module
			{
				var gws = (GroundwaterTranspirationRate)m_model.GetParameter(Parameters.EVAPSW);
				parrr = gws.GetValues(timeValue, iT);
				if (!write_cell_1d(nc, nc.idx[50], parrr, "EVAPSW")) return false;

				var gwg = (GroundwaterEvaporationRate)m_model.GetParameter(Parameters.EVAPGW);
				parrr = gwg.GetValues(timeValue, iT);
				if (!write_cell_1d(nc, nc.idx[51], parrr, "EVAPGW")) return false;

				var gwq = (GroundwaterFlow)m_model.GetParameter(Parameters.QGW);
				parrr = gwq.GetValues(timeValue, iT);
				if (!write_cell_1d(nc, nc.idx[52], parrr, "QGW")) return false;

				var gwe = (GroundwaterElevation)m_model.GetParameter(Parameters.AGWELV);
				parrr = gwe.GetValues(timeValue, iT);
				if (!write_cell_1d(nc, nc.idx[53], parrr, "AGWELV")) return false;
			}

			if (Flags[14] > 0) // IS_ICE_THM
			{
				var targ = (IceThickness)m_model.GetParameter(Parameters.IceThickness);
				parr = targ.GetVerticallyAggregatedValues(timeValue, iT, new LayerOptions());
				if (parr != null && !write_cell_1d(nc, nc.idx[54], parr[0], "ICETHICK")) return false;

				var tmpg = (IceTemperature)m_model.GetParameter(Parameters.IceTemp);
				parr = tmpg.GetVerticallyAggregatedValues(timeValue, iT, new LayerOptions());
				if (parr != null && !write_cell_1d(nc, nc.idx[55], parr[0], "ICETEMP")) return false;
			}

			// A failure inside any of these writers stops the step.
			if (!WriteSediment(timeValue, iT, diag)) return false;
			if (!WriteWQ(timeValue, iT, diag)) return false;
			if (!WriteSedimentDiagenesis(timeValue, iT, diag)) return false;
			if (!WriteRPEM(timeValue, iT, diag)) return false;
			if (!WriteShellfish(timeValue, iT, diag)) return false;
			if (!WriteWithdrawalReturn(timeValue, iT, diag)) return false;
			// Wind, air pressure and drifters come after the sediment and biology groups. The
			// order does not change what lands in the file, because each call targets its own
			// variable at the same time_idx.
			if (!WriteWind(timeValue, iT, diag)) return false;
			if (!WriteAirPressure(timeValue, iT, diag)) return false;
			if (!WriteLPT(timeValue, iT, diag)) return false;

			// Written after the data so that a step which fails earlier leaves no time value.
			if (!nc_write_val(nc, nc.nc_time, timeValue, "Time")) return false;

			return true;
		}

		#endregion Private Methods

		#endregion Methods
	}
}
