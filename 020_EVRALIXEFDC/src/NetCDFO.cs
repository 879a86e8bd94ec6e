/*
 * Exports model results to netCDF files, either one file for a whole period or one file per
 * calendar day, and tags each file with the CF-1.4 "Conventions" attribute. ExportNetCDF sets the
 * grid sizes, rebuilds the Vars catalogue and calls WriteNetCDF once per file. WriteNetCDF defines
 * dimensions and variables (CreateFile, def_time_vars, DefineVariable), writes the static grid and
 * bathymetry, loops over result snapshots writing each enabled field, and then writes the wave
 * series on its own time axis. The integer Flags array decides which variables exist.
 * DefineVariable stores each netCDF variable id in NCVar.ID for the writers to read later, and a
 * variable that is never defined keeps ID -1. Each snapshot writer lays model cells onto a
 * row-by-column raster over IMin..IMax and JMin..JMax, masks absent and dry cells with
 * missing_value, and writes one record at time index (iT - iStart) / m_OutStep.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.IO;
using System.Linq;

using System.Windows.Forms;



using EVRALIX.Common;
using EVRALIX.Common.DataFormats;
using EVRALIX.Common.Mapping;

using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Dimension ids, variable ids and grid sizes are instance fields that are overwritten for
    /// every file written. Files are therefore produced one after another by the same object, and
    /// each file depends on the state set up just before it.
    /// </summary>
    public class NetCDFO : NetCDF
    {
      /// <summary>
      /// netCDF dimension ids returned by nc_def_dim in CreateFile. DefineVariable combines them
      /// into the shape of each variable. wave_dim and timew_dim are assigned only when the wave
      /// flag is on, and lpt_dim only when a drifter list exists.
      /// </summary>
      protected int time_dim, timew_dim, row_dim, col_dim, lyr_dim, kb_dim;
      protected int cnr_dim, wave_dim, dye_dim, sed_dim, snd_dim, sxd_dim, tox_dim, cwq_dim;
      protected int lpt_dim, alg_dim, zoo_dim;

      /// <summary>
      /// A length of 0 passed to nc_def_dim defines netCDF's unlimited record dimension. The time
      /// axis grows by one record each time a snapshot writes at a new index, instead of being
      /// sized in advance.
      /// </summary>
      protected const long time_len = 0;

      protected long timew_len;
      /// <summary>
      /// Raster sizes taken from the grid's index bounds in ExportNetCDF. For example, IMin 2 and
      /// IMax 11 give row_len 10. lyr_len is the number of water-column layers (grid.KC).
      /// </summary>
      protected int row_len, col_len, lyr_len;
      /// <summary>
      /// Each cell carries four corner nodes, which matches the c &lt; 4 loops in WriteGrid and the
      /// third dimension of lon_bnds and lat_bnds.
      /// </summary>
      protected const int cnr_len = 4;
      protected int wave_len;
      /// <summary>
      /// Variable ids for cell-center longitude and latitude (nc_xc, nc_yc) and their corner bounds
      /// (nc_xb, nc_yb). They are defined in CreateFile and filled once by WriteGrid.
      /// </summary>
      protected int nc_xc, nc_yc, nc_xb, nc_yb;
      /// <summary>
      /// Variable ids for drifter longitude, latitude, elevation and volume. They are defined by
      /// DefineVariableLPT and written per snapshot by WriteLPT on the (time, npd) shape.
      /// </summary>
      protected int nc_trk_xc, nc_trk_yc, nc_trk_sig, nc_trk_vol;
      protected int nc_crs, nc_sig, nc_tim, nc_timw;

      /// <summary>
      /// Id of the per-cell "layers" variable. It is defined and written only when the vertical
      /// grid option is above 0, the case where each cell has its own count of active layers.
      /// </summary>
      protected int nc_kc;

      /// <summary>
      /// Each member is also the position of its NCVar in Vars, because InitNCVars adds one entry
      /// per member in this exact order. Loops in def_time_vars rely on contiguous ranges (WQ_CHC
      /// up to WQ_MAC, BED_TOP to BED_MASS, BED_D50 to SedZLJ_Friction), so inserting or reordering
      /// members changes which entries those loops define and which flags they read.
      /// </summary>
      private enum NCIndex
      {
        Bottom, WSEL, Vx, Vy, Vz, TauB, Wx, Wy,
        Wave_H, Wave_A, Wave_P,
        Salt, Temp, Dye, SFL, Toxic, SED, SND,
        WQ_CHC, WQ_CHD, WQ_CHG, 
        WQ_ROC, WQ_LOC, WQ_DOC, 
        WQ_ROP, WQ_LOP, WQ_DOP, WQ_P4D, 
        WQ_RON, WQ_LON, WQ_DON, WQ_NHX, WQ_NOX, 
        WQ_SUU, WQ_SAA, WQ_COD, WQ_DOX, WQ_TAM, WQ_FCB, WQ_MAC,
        WQ_ALG, WQ_ZOO,
        LPT,
        BED_TOP, BED_THICKNESS, BED_WET_DENSITY, BED_POROSITY, BED_MASS, BED_TOXICS, BED_D50,
        SedZLJ_CoreID,
        SedZLJ_D50,
        SedZLJ_EROSION_RATE,
        SedZLJ_DEPOSITION_RATE,
        SedZLJ_BEDLOADMASS,
        SedZLJ_FLUX,
        SedZLJ_BedLoadToxics,
        SedZLJ_Friction
      };

      /// <summary>
      /// Builds the catalogue of every exportable field, with one NCVar per NCIndex member and in
      /// member order, so that Vars[(int)NCIndex.X] finds X. The seventh constructor argument is
      /// the Type code that DefineVariable maps to a dimension layout: 2 is a static raster, 3 is a
      /// raster per time, 4 adds water layers, 5, 6, 7, 10, 16 and 17 add a class dimension after
      /// layers, 11 uses bed layers, 12 and 14 use bed layers with a class dimension, and 0 uses
      /// the wave axes.
      /// </summary>
      public void InitNCVars()
      {
        // Clearing discards the IDs and Values buffers from any earlier export, so every entry
        // starts again with ID -1 and is undefined until DefineVariable runs for the new file.
        Vars.Clear();

        //Bottom
        Vars.Add(new NCVar((int)NCIndex.Bottom, "Bottom", "m", "down", "crs", "latc lonc", 2, missing_value, "bottom", "bottom bathymetry"));
        //WSEL
        Vars.Add(new NCVar((int)NCIndex.WSEL, "WSEL", "m", "up", "crs", "latc lonc", 3, missing_value, "wsel", "water surface elevation"));
        //Vx
        Vars.Add(new NCVar((int)NCIndex.Vx, "Vx", "m/s", "", "crs", "latc lonc", 4, missing_value, "Vx", "eastward flow velocity"));
        //Vy
        Vars.Add(new NCVar((int)NCIndex.Vy, "Vy", "m/s", "", "crs", "latc lonc", 4, missing_value, "Vy", "northward flow velocity"));
        //Vz
        Vars.Add(new NCVar((int)NCIndex.Vz, "Vz", "m/s", "", "crs", "latc lonc", 4, missing_value, "Vz", "upward flow velocity"));
        //TauB
        Vars.Add(new NCVar((int)NCIndex.TauB, "TauB", "N/m2", "", "crs", "latc lonc", 3, missing_value, "shear", "bottom shear stress"));
        //Wx
        Vars.Add(new NCVar((int)NCIndex.Wx, "Wx", "m/s", "", "crs", "latc lonc", 3, missing_value, "shear", "Eastward Wind Velocity"));
        //Wy
        Vars.Add(new NCVar((int)NCIndex.Wy, "Wy", "m/s", "", "crs", "latc lonc", 3, missing_value, "shear", "Northward Wind Velocity"));

        //Wave_H
        Vars.Add(new NCVar((int)NCIndex.Wave_H, "Wave_H", "m", "", "crs", "latc lonc", 0, missing_value, "WaveH", "Wave Height"));
        //Wave_A
        Vars.Add(new NCVar((int)NCIndex.Wave_A, "Wave_A", "m", "", "crs", "latc lonc", 0, missing_value, "WaveA", "Wave Angle"));
        //Wave_P
        Vars.Add(new NCVar((int)NCIndex.Wave_P, "Wave_P", "m", "", "crs", "latc lonc", 0, missing_value, "WaveP", "Wave Period"));
        //Salt
        Vars.Add(new NCVar((int)NCIndex.Salt, "Salt", "ppt", "", "crs", "latc lonc", 4, missing_value, "salt3d","salinity"));
        //Temp
        Vars.Add(new NCVar((int)NCIndex.Temp, "Temp", "deg.C", "", "crs", "latc lonc", 4, missing_value, "temp3d", "temperature"));
        //Dye
        Vars.Add(new NCVar((int)NCIndex.Dye, "Dye", "mg/l", "", "crs", "latc lonc", 10, missing_value, "dye", "dye"));
        //Shellfish Larvae
        Vars.Add(new NCVar((int)NCIndex.SFL, "SFL", "mg/l", "", "crs", "latc lonc", 4, missing_value, "sfl", "Shellfish Larvae"));
        //Toxic
        Vars.Add(new NCVar((int)NCIndex.Toxic, "Contaminant", "mg/l", "", "crs", "latc lonc", 7, missing_value, "Contaminant", "Chemical Fate and Transport"));
        //SED
        Vars.Add(new NCVar((int)NCIndex.SED, "SED", "mg/l", "", "crs", "latc lonc", 5, missing_value, "sed", "Cohesive Sediment"));
        //SND
        Vars.Add(new NCVar((int)NCIndex.SND, "SND", "mg/l", "", "crs", "latc lonc", 6, missing_value, "snd", "Non-cohesive Sediment"));

        //WQ_CHC
        Vars.Add(new NCVar((int)NCIndex.WQ_CHC, "WQ_CHC", "mg C/L", "", "crs", "latc lonc", 4, missing_value, "CBact", "CHC - cyanobacteria"));
        //WQ_CHD
        Vars.Add(new NCVar((int)NCIndex.WQ_CHD, "WQ_CHD", "mg C/L", "", "crs", "latc lonc", 4, missing_value, "Alg - D", "CHG - diatom algae"));
        //WQ_CHG
        Vars.Add(new NCVar((int)NCIndex.WQ_CHG, "WQ_CHG", "mg C/L", "", "crs", "latc lonc", 4, missing_value, "Alg - G", "CHD - green algae"));
        //WQ_ROC
        Vars.Add(new NCVar((int)NCIndex.WQ_ROC, "WQ_ROC", "mg/l", "", "crs", "latc lonc", 4, missing_value, "RPOrg C", "ROC - refractory particulate organic carbon"));
        //WQ_LOC
        Vars.Add(new NCVar((int)NCIndex.WQ_LOC, "WQ_LOC", "mg/l", "", "crs", "latc lonc", 4, missing_value, "LPOrg C", "LOC - labile particulate organic carbon"));
        //WQ_DOC
        Vars.Add(new NCVar((int)NCIndex.WQ_DOC, "WQ_DOC", "mg/l", "", "crs", "latc lonc", 4, missing_value, "DOrg C", "DOC - dissolved organic carbon"));
        //WQ_ROP
        Vars.Add(new NCVar((int)NCIndex.WQ_ROP, "WQ_ROP", "mg/l", "", "crs", "latc lonc", 4, missing_value, "RPOrg P", "ROP - refractory particulate organic phosphorus"));
        //WQ_LOP
        Vars.Add(new NCVar((int)NCIndex.WQ_LOP, "WQ_LOP", "mg/l", "", "crs", "latc lonc", 4, missing_value, "LPOrg P", "LOP - labile particulate organic phosphorus"));
        //WQ_DOP
        Vars.Add(new NCVar((int)NCIndex.WQ_DOP, "WQ_DOP", "mg/l", "", "crs", "latc lonc", 4, missing_value, "DOrg P", "DOP - dissolved organic phosphorus"));
        //WQ_P4D
        Vars.Add(new NCVar((int)NCIndex.WQ_P4D, "WQ_P4D", "mg/l", "", "crs", "latc lonc", 4, missing_value, "TPO4 - P", "P4D - total phosphate"));
        //WQ_RON
        Vars.Add(new NCVar((int)NCIndex.WQ_RON, "WQ_RON", "mg/l", "", "crs", "latc lonc", 4, missing_value, "RPOrg N", "RON - refractory particulate organic nitrogen"));
        //WQ_LON
        Vars.Add(new NCVar((int)NCIndex.WQ_LON, "WQ_LON", "mg/l", "", "crs", "latc lonc", 4, missing_value, "LPOrg N", "LON - labile particulate organic nitrogen"));
        //WQ_DON
        Vars.Add(new NCVar((int)NCIndex.WQ_DON, "WQ_DON", "mg/l", "", "crs", "latc lonc", 4, missing_value, "DOrg N", "DON - dissolved organic nitrogen"));
        //WQ_NHX
        Vars.Add(new NCVar((int)NCIndex.WQ_NHX, "WQ_NHX", "mg/l", "", "crs", "latc lonc", 4, missing_value, "NH4 - N", "NHX - ammonia nitrogen"));
        //WQ_NOX
        Vars.Add(new NCVar((int)NCIndex.WQ_NOX, "WQ_NOX", "mg/l", "", "crs", "latc lonc", 4, missing_value, "NO3 - N", "NOX - nitrate nitrogen"));
        //WQ_SUU
        Vars.Add(new NCVar((int)NCIndex.WQ_SUU, "WQ_SUU", "mg/l", "", "crs", "latc lonc", 4, missing_value, "PBioSi", "SUU - particulate biogenic silica"));
        //WQ_SAA
        Vars.Add(new NCVar((int)NCIndex.WQ_SAA, "WQ_SAA", "mg/l", "", "crs", "latc lonc", 4, missing_value, "AvailSi", "SAA - dissolved available silica"));
        //WQ_COD
        Vars.Add(new NCVar((int)NCIndex.WQ_COD, "WQ_COD", "mg/l", "", "crs", "latc lonc", 4, missing_value, "COD", "COD - chemical oxygen demand"));
        //WQ_DOX
        Vars.Add(new NCVar((int)NCIndex.WQ_DOX, "WQ_DOX", "mg/l", "", "crs", "latc lonc", 4, missing_value, "DO", "DOX - dissolved oxygen"));
        //WQ_TAM
        Vars.Add(new NCVar((int)NCIndex.WQ_TAM, "WQ_TAM", "mg/l", "", "crs", "latc lonc", 4, missing_value, "TActM", "TAM - total active metal"));
        //WQ_FCB
        Vars.Add(new NCVar((int)NCIndex.WQ_FCB, "WQ_FCB", "mg/l", "", "crs", "latc lonc", 4, missing_value, "FColi", "FCB - fecal coliform bacteria"));
        //WQ_MAC
        Vars.Add(new NCVar((int)NCIndex.WQ_MAC, "WQ_MAC", "mg C/L", "", "crs", "latc lonc", 4, missing_value, "MacAlg", "MAC - Macroalgae"));

        //WQ_ALG
        Vars.Add(new NCVar((int)NCIndex.WQ_ALG, "WQ_ALG", "mg C/L", "", "crs", "latc lonc", 16, missing_value, "Algae", "Algae"));
        //WQ_ZOO
        Vars.Add(new NCVar((int)NCIndex.WQ_ZOO, "WQ_ZOO", "mg C/L", "", "crs", "latc lonc", 17, missing_value, "Zooplankton", "Zooplankton"));

        //LPT
        Vars.Add(new NCVar((int)NCIndex.LPT, "LPT", "", "", "crs", "latc lonc", 3, missing_value, "LPT", "LPT"));

        //BED_TOP
        Vars.Add(new NCVar((int)NCIndex.BED_TOP, "BED_TOP", "", "", "crs", "latc lonc", 3, missing_value, "BED_TOP", "Sediment Bed Top Layer"));
        //BED_THICKNESS
        Vars.Add(new NCVar((int)NCIndex.BED_THICKNESS, "BED_THICKNESS", "m", "", "crs", "latc lonc", 11, missing_value, "BED_THICKNESS", "Sediment Bed Layer Thickness"));
        //BED_WET_DENSITY
        Vars.Add(new NCVar((int)NCIndex.BED_WET_DENSITY, "BED_WET_DENSITY", "kg/m3", "", "crs", "latc lonc", 11, missing_value, "BED_WET_DENSITY", "Sediment Bed Wet Density"));

        //BED_POROSITY
        Vars.Add(new NCVar((int)NCIndex.BED_POROSITY, "BED_POROSITY", "", "", "crs", "latc lonc", 11, missing_value, "BED_POROSITY", "Sediment Bed Porosity"));
        //BED_MASS
        Vars.Add(new NCVar((int)NCIndex.BED_MASS, "BED_MASS", "g/m2", "", "crs", "latc lonc", 12, missing_value, "BED_MASS", "Sediment Bed Mass"));
        //BED_TOXICS
        Vars.Add(new NCVar((int)NCIndex.BED_TOXICS, "BED_TOXICS", "mg/kg", "", "crs", "latc lonc", 14, missing_value, "BED_TOXICS", "Sediment Bed Toxics"));
        //BED_D50
        Vars.Add(new NCVar((int)NCIndex.BED_D50, "BED_D50", "microns", "", "crs", "latc lonc", 3, missing_value, "BED_D50", "Particle Size of Bed Surface"));

        //SedZLJ_CoreID
        Vars.Add(new NCVar((int)NCIndex.SedZLJ_CoreID, "SedZLJ_CoreID", "", "", "crs", "latc lonc", 3, missing_value, "SedZLJ Core ID", "SedZLJ Core ID"));
        //SedZLJ_D50
        Vars.Add(new NCVar((int)NCIndex.SedZLJ_D50, "SedZLJ_D50", "microns", "", "crs", "latc lonc", 3, missing_value, "SedZLJ D50", "SedZLJ D50"));
        //SedZLJ_EROSION_RATE
        Vars.Add(new NCVar((int)NCIndex.SedZLJ_EROSION_RATE, "BED_EROSION_RATE", "g/cm^2/s", "", "crs", "latc lonc", 3, missing_value, "BED_EROSION_RATE", "Total Erosion Rate"));
        //SedZLJ_DEPOSITION_RATE
        Vars.Add(new NCVar((int)NCIndex.SedZLJ_DEPOSITION_RATE, "BED_DEPOSITION_RATE", "g/cm^2/s", "", "crs", "latc lonc", 3, missing_value, "BED_DEPOSITION_RATE", "Total Deposition Rate"));

        //SedZLJ_BEDLOADMASS
        Vars.Add(new NCVar((int)NCIndex.SedZLJ_BEDLOADMASS, "SedZLJ_BEDLOADMASS", "g/m^2", "", "crs", "latc lonc", 3, missing_value, "SedZLJ_BEDLOADMASS", "SedZLJ Bedload Mass"));
        //SedZLJ_FLUX
        Vars.Add(new NCVar((int)NCIndex.SedZLJ_FLUX, "SedZLJ_FLUX", "g/s", "", "crs", "latc lonc", 3, missing_value, "SedZLJ_FLUX", "SedZLJ Bedload Flux"));
        //SedZLJ_BedLoadToxics
        Vars.Add(new NCVar((int)NCIndex.SedZLJ_BedLoadToxics, "SedZLJ_BedLoadToxics", "mg/m^2", "", "crs", "latc lonc", 3, missing_value, "SedZLJ BedLoad Contaminant", "SedZLJ BedLoad Contaminant"));

        //SedZLJ_Friction
        Vars.Add(new NCVar((int)NCIndex.SedZLJ_Friction, "SedZLJ_Friction", "dynes/cm^2", "", "crs", "latc lonc", 3, missing_value, "SedZLJ Friction", "SedZLJ Friction"));
      }

      /// <summary>
      /// Catalogue indexed by NCIndex value. Writers fill each entry's Values buffer and pass it,
      /// together with the entry's ID, to the WriteScalar helpers.
      /// </summary>
      protected List<NCVar> Vars = new List<NCVar>();
      /// <summary>
      /// Describes one exported netCDF variable: its attribute strings, its dimension layout code,
      /// the id assigned at definition and the buffer of values for the current snapshot.
      /// </summary>
      public class NCVar
      {
        /// <summary>
        /// The parameter named stardname is stored in StandardName. The arguments are positional,
        /// so the order of the strings in the InitNCVars calls must follow this signature.
        /// </summary>
        public NCVar(int index, string name, string units, string positive, string gridmapping,
          string coordinates, int type, float fillvalue, string stardname, string longname)
        {
          Index = index;
          Name = name;
          Units = units;
          Positive = positive;
          GridMapping = gridmapping;
          Coordinates = coordinates;
          Type = type;
          Fillvalue = fillvalue;
          StandardName = stardname;
          LongName = longname;
        }
        public int Index;
        public string Name;
        public string Units;
        public string Positive;
        public string GridMapping;
        public string Coordinates;
        /// <summary>
        /// Dimension layout code chosen in the switch of DefineVariable. A code that has no case
        /// there defines nothing.
        /// </summary>
        public int Type;
        public float Fillvalue;
        public string StandardName;
        public string LongName;
        /// <summary>
        /// Stays -1 until DefineVariable succeeds. WriteScalar3D returns early for a negative id,
        /// which lets 3-D writers run even when their variable was not defined for this file.
        /// </summary>
        public int ID = -1;

        /// <summary>
        /// Replaced with a new array by each PutValues call, sized for the current snapshot's
        /// layout, and read right after by the matching WriteScalar call.
        /// </summary>
        public float[] Values;
      }

      /// <summary>
      /// Takes the export flags from the model's NetCDFBase. Their element values decide which
      /// dimensions, variables and writers are active in every file this object produces.
      /// </summary>
      public NetCDFO(Model model, BackgroundWorker backgroundworker)
              : base(model, backgroundworker)
      {
        Flags = model.NetCDFBase.Flags;
      }

      /// <summary>
      /// Returns false as soon as one file fails, leaving any daily files already written in place.
      /// step becomes m_OutStep, which divides snapshot counts and advances the time loops, so it
      /// must be at least 1.
      /// </summary>
      public bool ExportNetCDF(string filename, DateTime start, DateTime end, bool isDaily, int step, IODiagnostic diag)
      {
        var grid = m_model.Grid;
        // The sizes are recomputed on every export so that the raster dimensions match the current
        // grid before CreateFile defines them.
        row_len = grid.IMax - grid.IMin + 1;
        col_len = grid.JMax - grid.JMin + 1;
        lyr_len = grid.KC;
        m_OutStep = step;
        bool ret = true;

        var dir = Path.GetDirectoryName(filename);
        CommonLib.CreateDirectory(dir);
        // InitNCVars runs once per export, before any file is created, so def_time_vars and the
        // writers index a fresh catalogue.
        InitNCVars();
        if (isDaily)
        {
          var title = Path.GetFileNameWithoutExtension(filename);
          // dstart walks calendar midnights starting at the start day. Example: start at 06:00 on
          // day D and end at 12:00 on day D+2 give three files, for D 06:00–D+1 00:00, D+1
          // 00:00–D+2 00:00 and D+2 00:00–12:00. If end falls exactly at midnight of D+2, the loop
          // stops after D+1, whose window already ends at end.
          for (DateTime dstart = new DateTime(start.Year, start.Month, start.Day); dstart < end; dstart = dstart.AddDays(1))
          {
            // The first day keeps the real start time and the day holding end keeps the real end
            // time. Every other day spans midnight to midnight.
            var dfrom = (dstart.Year == start.Year && dstart.Month == start.Month && dstart.Day == start.Day) ? start : dstart;
            var dto = (dstart.Year == end.Year && dstart.Month == end.Month && dstart.Day == end.Day) ? end : dstart.AddDays(1);
            // The file name suffix is the number of days from DateBase to the day's midnight. For
            // example, a day ten whole days after a midnight DateBase produces "title-10.nc",
            // written into the same folder as the requested file name.
            var file = Path.Combine(dir, String.Format("{0}-{1}.nc", title, dstart.Subtract(m_model.Timing.DateBase).TotalDays));
            ret = WriteNetCDF(file, dfrom, dto, diag);
            if (!ret)
              return ret;
          }
        }
        else
          ret = WriteNetCDF(filename, start, end, diag);

        return ret;
      }

      /// <summary>
      /// The order matters. Dimensions and variables are defined first, which is what assigns the
      /// ids. The grid and bottom come next because WriteZbot uses the id of the Bottom variable.
      /// The snapshots follow, then the waves. Each failure closes the file through Close with
      /// false.
      /// </summary>
      private bool WriteNetCDF(string filename, DateTime from, DateTime to, IODiagnostic diag)
      {
        int err = 0;
        // An existing file must be removed first. If deleting it fails, for example because
        // another program holds it open, the method reports the message and returns false without
        // creating anything.
        if (File.Exists(filename))
        {
          try { File.Delete(filename); }
          catch
          {
            diag.SetText("Could not delete " + filename + " .Maybe this file is in use by another program.");
            return false;
          }
        }


        // The escape flag is cleared per file so that a cancel from an earlier file does not stop
        // this one. WriteWave can set it, and it is checked after the snapshot loop.
        Utilities.isEscape = false;

        int id = CreateFile(filename, diag);
        if (id < 0)
          err = -1;

        // CreateFile returns a negative value on failure after it has put its own message in diag,
        // so diag.Text is passed back as the message here.
        if (IsError(err, diag.Text, diag))
          return Close(id, false);

        err = WriteGrid(id);
        if (IsError(err, "Could not write the grid.", diag))
          return Close(id, false);

        // err stays 0 when the bottom flag is off, so the check that follows passes and writing
        // continues.
        if (Flags[9] > 0)  // Bottom
          err = WriteZbot(id, diag);
        if (IsError(err, "Could not write bottom elevation.", diag))
          return Close(id, false);

        if (!WriteParameters(id, from, to, diag))
          return Close(id, false);

        // A cancel during the snapshot loop still closes the file as a success, keeping the
        // records already written, and the wave series is skipped.
        if (Utilities.isEscape)
          return Close(id, true);

        // Waves are written after every other field because they use their own time list and the
        // timewave axis.
        if (Flags[2] > 0)  // Wave
          if (!WriteWave(id, from, to, diag))
            return Close(id, false);

        return Close(id, true);
      }

      /// <summary>
      /// Runs in netCDF define mode and returns the file id on success, or a negative value or an
      /// error code on failure. It defines all dimensions, coordinate variables, the crs grid
      /// mapping, sigma, the time axes, every flagged field (through def_time_vars) and the global
      /// attributes, then calls EndDef. An exception is caught and reported through diag, and -1 is
      /// returned.
      /// </summary>
      private int CreateFile(string filename, IODiagnostic diag)
      {
        // NetCDF error number
        int err = 0;
        try
        {
          // CLOBBER mode overwrites a file of the same name at the library level, in addition to
          // the delete done earlier in WriteNetCDF.
          int id = NetCDFWrapper.Create(filename, Common.DataFormats.CreateMode.CLOBBER);
          if (id < 0)
          {
            diag.SetText("Could not create netcdf file. " + NetCDFWrapper.ErrorMessage, false);
            return -1;
          }
          
          // Fixed order of dimensions. The per-class dimensions (dye, toxics, sediments,
          // water-quality variables, algae, zooplankton) take their lengths from the model's class
          // counts so that the 5-D variables can carry one slot per class.
          err = NetCDFWrapper.nc_def_dim(id, "time", (IntPtr)time_len, out time_dim);
          err = NetCDFWrapper.nc_def_dim(id, "row", (IntPtr)(row_len), out row_dim);
          err = NetCDFWrapper.nc_def_dim(id, "col", (IntPtr)(col_len), out col_dim);
          err = NetCDFWrapper.nc_def_dim(id, "lyr", (IntPtr)(lyr_len), out lyr_dim);
          
          err = NetCDFWrapper.nc_def_dim(id, "cnr", (IntPtr)(cnr_len), out cnr_dim);
          err = NetCDFWrapper.nc_def_dim(id, "ndye", (IntPtr)(m_model.NDYE), out dye_dim);
          err = NetCDFWrapper.nc_def_dim(id, "ntox", (IntPtr)(m_model.NTOX), out tox_dim);
          err = NetCDFWrapper.nc_def_dim(id, "nsed", (IntPtr)(m_model.NSED), out sed_dim);
          err = NetCDFWrapper.nc_def_dim(id, "nsnd", (IntPtr)(m_model.NSND), out snd_dim);
          err = NetCDFWrapper.nc_def_dim(id, "nsxd", (IntPtr)(m_model.NSXD), out sxd_dim);
          err = NetCDFWrapper.nc_def_dim(id, "nwqv", (IntPtr)(m_model.WQModule.NWQV), out cwq_dim);
          err = NetCDFWrapper.nc_def_dim(id, "nalg", (IntPtr)(m_model.NALGAE), out alg_dim);
          err = NetCDFWrapper.nc_def_dim(id, "nzoo", (IntPtr)(m_model.NZOOP), out zoo_dim);
          
          // The drifter dimension exists only when a drifter list exists, and its length is the
          // list's count. WriteLPT later writes arrays sized from the same list.
          if (m_model.LPTModule.Drifters != null)
            err = NetCDFWrapper.nc_def_dim(id, "npd", (IntPtr)(m_model.LPTModule.Drifters.Count), out lpt_dim);

          err = NetCDFWrapper.nc_def_dim(id, "kb", (IntPtr)(m_model.KB), out kb_dim);

          // The wave axes are defined only with the wave flag on. nwavecell gets the number of
          // wave cells in the wave module.
          if (Flags[2] > 0)  // Wave
          {
            wave_len = m_model.WaveModule.WaveCells.Length;
            err = NetCDFWrapper.nc_def_dim(id, "timewave", (IntPtr)timew_len, out timew_dim);
            err = NetCDFWrapper.nc_def_dim(id, "nwavecell", (IntPtr)(wave_len), out wave_dim);
          }

          if (IsError(err, "Could define dimensions of NetCDF file.", diag))
            return err;

          int[] ids = new int[1];
          ids[0] = 0;
          // crs is a scalar byte variable (zero dimensions, so ids is ignored). It exists only to
          // carry the grid-mapping attributes that each field names through its grid_mapping
          // attribute.
          err = NetCDFWrapper.nc_def_var(id, "crs", NcType.NC_BYTE, 0, ids, out nc_crs);
          // nc_def_var_deflate(id, var, shuffle, deflate, level) turns on the shuffle filter and
          // compression at level DEFLEV. A DEFLEV of 0 or below leaves the variable uncompressed.
          if (DEFLEV > 0)  // Chunking
            err = NetCDFWrapper.nc_def_var_deflate(id, nc_crs, 1, 1, DEFLEV);

          // Describes the geographic coordinates through a latitude_longitude mapping with the
          // ellipsoid parameters written below.
          err = NetCDFWrapper.putAtt(id, nc_crs, "grid_mapping_name", "latitude_longitude");
          err = NetCDFWrapper.putAtt(id, nc_crs, "longitude_of_prime_meridian", (float)0.0);
          err = NetCDFWrapper.putAtt(id, nc_crs, "semi_major_axis", (Single)6378137.0f);
          err = NetCDFWrapper.putAtt(id, nc_crs, "inverse_flattening", (Single)298.25f);
          if (IsError(err, "Could define grid mapping of NetCDF file.", diag))
            return err;

          // The cell-center coordinates use the (row, col) shape, so the longitude at grid indices
          // i and j sits at flat index (i - IMin) * col_len + (j - JMin), which is the order
          // WriteGrid fills.
          ids = new int[2];
          ids[0] = row_dim;
          ids[1] = col_dim;
          err = NetCDFWrapper.nc_def_var(id, "lonc", NcType.NC_DOUBLE, 2, ids, out nc_xc);
          if (DEFLEV > 0)  // Chunking
            err = NetCDFWrapper.nc_def_var_deflate(id, nc_xc, 1, 1, DEFLEV);

          err = NetCDFWrapper.putAtt(id, nc_xc, "standard_name", "longitude");
          err = NetCDFWrapper.putAtt(id, nc_xc, "long_name", "longitude at grid cell center");
          err = NetCDFWrapper.putAtt(id, nc_xc, "units", "degrees_east");
          err = NetCDFWrapper.putAtt(id, nc_xc, "bounds", "lon_bnds");
          err = NetCDFWrapper.putAtt(id, nc_xc, "FillValue", missing_value);
          if (IsError(err, "Could define longitude of NetCDF file.", diag))
            return err;

          ids = new int[2];
          ids[0] = row_dim;
          ids[1] = col_dim;
          err = NetCDFWrapper.nc_def_var(id, "latc", NcType.NC_DOUBLE, 2, ids, out nc_yc);
          if (DEFLEV > 0)  // Chunking
            err = NetCDFWrapper.nc_def_var_deflate(id, nc_yc, 1, 1, DEFLEV);

          err = NetCDFWrapper.putAtt(id, nc_yc, "standard_name", "latitude");
          err = NetCDFWrapper.putAtt(id, nc_yc, "long_name", "latitude at grid cell center");
          err = NetCDFWrapper.putAtt(id, nc_yc, "units", "degrees_north");
          err = NetCDFWrapper.putAtt(id, nc_yc, "bounds", "lat_bnds");
          err = NetCDFWrapper.putAtt(id, nc_yc, "FillValue", missing_value);
          if (IsError(err, "Could define latitude of NetCDF file.", diag))
            return err;

          // The corner bounds add the four-entry cnr dimension. lat_bnds reuses the same ids array
          // a few lines below.
          ids = new int[3];
          ids[0] = row_dim;
          ids[1] = col_dim;
          ids[2] = cnr_dim;
          err = NetCDFWrapper.nc_def_var(id, "lon_bnds", NcType.NC_DOUBLE, 3, ids, out nc_xb);
          if (DEFLEV > 0)  // Chunking
            err = NetCDFWrapper.nc_def_var_deflate(id, nc_xb, 1, 1, DEFLEV);

          err = NetCDFWrapper.putAtt(id, nc_xb, "FillValue", missing_value);
          if (IsError(err, "Could define longitude corners of NetCDF file.", diag))
            return err;

          err = NetCDFWrapper.nc_def_var(id, "lat_bnds", NcType.NC_DOUBLE, 3, ids, out nc_yb);
          if (DEFLEV > 0)  // Chunking
            err = NetCDFWrapper.nc_def_var_deflate(id, nc_yb, 1, 1, DEFLEV);

          err = NetCDFWrapper.putAtt(id, nc_yb, "FillValue", missing_value);
          if (IsError(err, "Could define latitude corners of NetCDF file.", diag))
            return err;

          // With a vertical option above 0, layer thickness varies by cell. Sigma then becomes a
          // (row, col, lyr) field, with a per-cell "layers" count beside it. Otherwise one sigma
          // profile over lyr serves every cell. WriteZbot branches on the same option to match.
          if (m_model.Grid.ControlData.GridVertical.Option > 0)
          {
            ids = new int[2];
            ids[0] = row_dim;
            ids[1] = col_dim;
            err = NetCDFWrapper.nc_def_var(id, "layers", NcType.NC_INT, 2, ids, out nc_kc);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, nc_kc, 1, 1, DEFLEV);
            err = NetCDFWrapper.putAtt(id, nc_kc, "long_name", "number of vertical layers");
            err = NetCDFWrapper.putAtt(id, nc_kc, "coordinates", "latc lonc");
            err = NetCDFWrapper.putAtt(id, nc_kc, "FillValue", missing_value);

            // The 3-D sigma layout is (row, col, lyr), so WriteZbot's flat index is ((i - IMin) *
            // col_len + (j - JMin)) * lyr_len + n.
            ids = new int[3];
            ids[0] = row_dim;
            ids[1] = col_dim;
            ids[2] = lyr_dim;
            err = NetCDFWrapper.nc_def_var(id, "sigma", NcType.NC_FLOAT, 3, ids, out nc_sig);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, nc_sig, 1, 1, DEFLEV);

            err = NetCDFWrapper.putAtt(id, nc_sig, "standard_name", "ocean_sigma_coordinate");
            err = NetCDFWrapper.putAtt(id, nc_sig, "long_name", "sigma at layer midpoints");
            err = NetCDFWrapper.putAtt(id, nc_sig, "positive", "down");
            err = NetCDFWrapper.putAtt(id, nc_sig, "formula_terms", "sigma: lev eta: wsel depth: zbot");
            err = NetCDFWrapper.putAtt(id, nc_sig, "coordinates", "latc lonc");
            err = NetCDFWrapper.putAtt(id, nc_kc, "FillValue", missing_value);
            if (IsError(err, "Could define sigma_coordinate of NetCDF file.", diag))
              return err;
          }
          else
          {
            // With uniform layering, sigma is a single 1-D profile of lyr_len values.
            ids = new int[1];
            ids[0] = lyr_dim;
            err = NetCDFWrapper.nc_def_var(id, "sigma", NcType.NC_FLOAT, 1, ids, out nc_sig);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, nc_sig, 1, 1, DEFLEV);

            err = NetCDFWrapper.putAtt(id, nc_sig, "standard_name", "ocean_sigma_coordinate");
            err = NetCDFWrapper.putAtt(id, nc_sig, "long_name", "sigma at layer midpoints");
            err = NetCDFWrapper.putAtt(id, nc_sig, "positive", "down");
            err = NetCDFWrapper.putAtt(id, nc_sig, "formula_terms", "sigma: lev eta: wsel depth: zbot");
            if (IsError(err, "Could define sigma_coordinate of NetCDF file.", diag))
              return err;
          }

          // The time variable lies on the unlimited time dimension. WriteParameters writes one
          // value per record after that record's fields.
          ids = new int[1];
          ids[0] = time_dim;
          err = NetCDFWrapper.nc_def_var(id, "time", NcType.NC_FLOAT, 1, ids, out nc_tim);
          if (DEFLEV > 0)  // Chunking
            err = NetCDFWrapper.nc_def_var_deflate(id, nc_tim, 1, 1, DEFLEV);

          err = NetCDFWrapper.putAtt(id, nc_tim, "standard_name", "time");
          err = NetCDFWrapper.putAtt(id, nc_tim, "long_name", "time");
          // Time values are model times expressed as days from the model's base date, which is
          // also written as the Base_date global attribute.
          err = NetCDFWrapper.putAtt(id, nc_tim, "units", String.Format("days since {0}", m_model.Timing.BASEDATE));
          err = NetCDFWrapper.putAtt(id, nc_tim, "calendar", "julian");
          if (IsError(err, "Could define time of NetCDF file.", diag))
            return err;

          // The wave time variable reuses the one-element ids array with the timewave dimension in
          // place of time.
          if (Flags[2] > 0)  // Wave
          {
            ids[0] = timew_dim;

            err = NetCDFWrapper.nc_def_var(id, "timew", NcType.NC_FLOAT, 1, ids, out nc_timw);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, nc_timw, 1, 1, DEFLEV);

            err = NetCDFWrapper.putAtt(id, nc_timw, "standard_name", "time wave");
            err = NetCDFWrapper.putAtt(id, nc_timw, "long_name", "time wave");
            err = NetCDFWrapper.putAtt(id, nc_timw, "units", string.Format("days since {0}", m_model.Timing.BASEDATE));
            err = NetCDFWrapper.putAtt(id, nc_timw, "calendar", "julian");
            if (IsError(err, "Could define time wave of NetCDF file.", diag))
              return err;
          }

          // The fields must be defined before EndDef, because netCDF does not allow adding
          // variables once the file is in data mode.
          if (!def_time_vars(id, diag))
            return -1;


          // A variable id of -1 makes these global attributes that belong to the file rather than
          // to a variable.
          err = NetCDFWrapper.putAtt(id, -1, "Conventions", "CF-1.4");
          err = NetCDFWrapper.putAtt(id, -1, "Base_date", m_model.Timing.BASEDATE);
          err = NetCDFWrapper.putAtt(id, -1, "Project", m_model.ProjectTitle);
          // The sign of UtmZone selects the hemisphere and its absolute value is the zone number.
          // For example, -17 gives "UTM Zone 17 Southern Hemisphere", and 0 also counts as
          // southern.
          string zone = string.Format("UTM Zone {0}",Math.Abs(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone))+ (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone> 0 ? " Northern Hemisphere" : " Southern Hemisphere");
          err = NetCDFWrapper.putAtt(id, -1, "utm_zone", zone);
          if (IsError(err, "Could put global atrribute of NetCDF file.", diag))
            return err;

          // EndDef leaves define mode. Every PutVar call that follows, starting with WriteGrid,
          // needs the file in data mode.
          NetCDFWrapper.EndDef(id);
          return id;
        }
        catch (Exception ex)
        {
          diag.SetText(ex.Message, false);
          return -1;
        }
      }

      /// <summary>
      /// Defines the Bottom, WSEL and Vx, Vy and Vz variables whatever the flags are, then one
      /// group per flag. It stops on the first definition that fails. Each successful definition
      /// stores its netCDF id in the NCVar, and entries that are skipped keep ID -1.
      /// </summary>
      private bool def_time_vars(int id, IODiagnostic diag)
      {
        if (!DefineVariable(id, Vars[(int)NCIndex.Bottom], diag)) //Bottom
          return false;
        if (!DefineVariable(id, Vars[(int)NCIndex.WSEL], diag))  //WSEL
          return false;
        if (!DefineVariable(id, Vars[(int)NCIndex.Vx], diag)) //Vx
          return false;
        if (!DefineVariable(id, Vars[(int)NCIndex.Vy], diag)) //Vy
          return false;
        if (!DefineVariable(id, Vars[(int)NCIndex.Vz], diag)) //Vz
          return false;

        // The flag indices read here are the same ones the writers read. Bottom shear is 1, wind
        // 3, wave 2, salinity 15, temperature 12, dye 16, toxics 23, cohesive sediment 17 and
        // non-cohesive sediment 18. This keeps each writer's variable defined whenever the writer
        // runs.
        if (Flags[1] > 0)  // Bottom Shear
        {
          if (!DefineVariable(id, Vars[(int)NCIndex.TauB], diag))  //TauB
            return false;
        }

        if (Flags[3] > 0)  // Wind
        {
          if (!DefineVariable(id, Vars[(int)NCIndex.Wx], diag))  //Wx
            return false;
          if (!DefineVariable(id, Vars[(int)NCIndex.Wy], diag))  //Wy
            return false;
        }

        if (Flags[2] > 0)   // Wave
        {
          if (!DefineVariable(id, Vars[(int)NCIndex.Wave_H], diag))  //Wave_H
            return false;
          if (!DefineVariable(id, Vars[(int)NCIndex.Wave_A], diag))  //Wave_A
            return false;
          if (!DefineVariable(id, Vars[(int)NCIndex.Wave_P], diag))  //Wave_P
            return false;
        }

        if (Flags[15] > 0)  // Salinity
          if (!DefineVariable(id, Vars[(int)NCIndex.Salt], diag))  //Salt
            return false;

        if (Flags[12] > 0)  // Temperature
          if (!DefineVariable(id, Vars[(int)NCIndex.Temp], diag))  //Temp
            return false;

        if (Flags[16] > 0)  // DYE
          if (!DefineVariable(id, Vars[(int)NCIndex.Dye], diag))  //Dye
            return false;

        if (Flags[46] > 0)  // SFM
          if (!DefineVariable(id, Vars[(int)NCIndex.SFL], diag))  //Shellfish Larvae
            return false;

        if (Flags[23] > 0)  // Toxic
          if (!DefineVariable(id, Vars[(int)NCIndex.Toxic], diag))  //Toxic
            return false;

        if (Flags[17] > 0)  // SED
          if (!DefineVariable(id, Vars[(int)NCIndex.SED], diag))  //SED
            return false;
        if (Flags[18] > 0)  // SND
          if (!DefineVariable(id, Vars[(int)NCIndex.SND], diag))  //SND
            return false;

        // The flag read for each water-quality entry is its enum value plus 4. For example, WQ_CHC
        // (18) reads Flags[22] and WQ_CHD (19) reads Flags[23]. The upper bound is exclusive, so
        // WQ_MAC is never defined here.
        for (NCIndex i = NCIndex.WQ_CHC; i < NCIndex.WQ_MAC; i++)  // WQ
          if (Flags[(int)i + 4] > 0)
            if (!DefineVariable(id, Vars[(int)i], diag))
              return false;

        if (Flags[44] > 0)  // Biota
          if (!DefineVariable(id, Vars[(int)NCIndex.WQ_ALG], diag))  //ALG
            return false;

        if (Flags[45] > 0)  // Zoo
          if (!DefineVariable(id, Vars[(int)NCIndex.WQ_ZOO], diag))  //ZOO
            return false;

        if (Flags[11] > 0)  // LPT
          if (!DefineVariableLPT(id, diag))
            return false;

        // The bed property block needs flag 20 or flag 21. The toxics entry additionally needs
        // flag 24, which WriteSediment also checks before writing bed toxics.
        if (Flags[20] > 0 || Flags[21] > 0)  // Sediment Depth and Properties
        {
          for (NCIndex i = NCIndex.BED_TOP; i <= NCIndex.BED_MASS; i++)
            if (!DefineVariable(id, Vars[(int)i], diag))
              return false;

          if (Flags[24] > 0)
            if (!DefineVariable(id, Vars[(int)NCIndex.BED_TOXICS], diag))  //BED_TOXICS
              return false;

          // All the SedZLJ entries are defined whenever the bed block is on. WriteSediment writes
          // them only when the sediment module reports IsSedZLJ.
          for (NCIndex i = NCIndex.BED_D50; i <= NCIndex.SedZLJ_Friction; i++)
            if (!DefineVariable(id, Vars[(int)i], diag))
              return false;
        }
        return true;
      }

      /// <summary>
      /// Defines the four drifter track variables on (time, npd). It returns false when there is no
      /// drifter list, and def_time_vars then fails file creation whenever the LPT flag is on.
      /// </summary>
      private bool DefineVariableLPT(int id, IODiagnostic diag)
      {
        if (m_model.LPTModule.Drifters == null) return false;
        int[] varDims;
        int err = 0;

        // Each track variable holds one row of drifter values per time record. WriteScalar1D fills
        // row n with values.Length entries.
        varDims = new int[2];
        varDims[0] = time_dim; varDims[1] = lpt_dim;
        err = NetCDFWrapper.nc_def_var(id, "trk_lat", NcType.NC_DOUBLE, 2, varDims, out nc_trk_yc);
        if (DEFLEV > 0)  // Chunking
          err = NetCDFWrapper.nc_def_var_deflate(id, nc_trk_yc, 1, 1, DEFLEV);

        err = NetCDFWrapper.putAtt(id, nc_trk_yc, "standard_name", "latitude");
        err = NetCDFWrapper.putAtt(id, nc_trk_yc, "long_name", "Drifter Latitude");
        err = NetCDFWrapper.putAtt(id, nc_trk_yc, "units", "degrees_north");
        err = NetCDFWrapper.putAtt(id, nc_trk_yc, "axis", "Y");
        err = NetCDFWrapper.putAtt(id, nc_trk_yc, "projection", "geographic");
        err = NetCDFWrapper.putAtt(id, nc_trk_yc, "FillValue", missing_value);
        if (IsError(err, "Could define Drifter Latitude of NetCDF file.", diag))
          return false;

        varDims = new int[2];
        varDims[0] = time_dim; varDims[1] = lpt_dim;
        err = NetCDFWrapper.nc_def_var(id, "trk_lon", NcType.NC_DOUBLE, 2, varDims, out nc_trk_xc);
        if (DEFLEV > 0)  // Chunking
          err = NetCDFWrapper.nc_def_var_deflate(id, nc_trk_xc, 1, 1, DEFLEV);

        err = NetCDFWrapper.putAtt(id, nc_trk_xc, "standard_name", "longitude");
        err = NetCDFWrapper.putAtt(id, nc_trk_xc, "long_name", "Drifter Longitude");
        err = NetCDFWrapper.putAtt(id, nc_trk_xc, "units", "degrees_east");
        err = NetCDFWrapper.putAtt(id, nc_trk_xc, "axis", "X");
        err = NetCDFWrapper.putAtt(id, nc_trk_xc, "projection", "geographic");
        err = NetCDFWrapper.putAtt(id, nc_trk_xc, "FillValue", missing_value);
        if (IsError(err, "Could define Drifter Longitude of NetCDF file.", diag))
          return false;

        varDims = new int[2];
        varDims[0] = time_dim; varDims[1] = lpt_dim;
        err = NetCDFWrapper.nc_def_var(id, "trk_sigma", NcType.NC_FLOAT, 2, varDims, out nc_trk_sig);
        if (DEFLEV > 0)  // Chunking
          err = NetCDFWrapper.nc_def_var_deflate(id, nc_trk_sig, 1, 1, DEFLEV);

        err = NetCDFWrapper.putAtt(id, nc_trk_sig, "standard_name", "");
        err = NetCDFWrapper.putAtt(id, nc_trk_sig, "long_name", "Drifter Elevation");
        err = NetCDFWrapper.putAtt(id, nc_trk_sig, "units", "m");
        err = NetCDFWrapper.putAtt(id, nc_trk_sig, "coordinates", "trk_lat trk_lon");
        err = NetCDFWrapper.putAtt(id, nc_trk_sig, "FillValue", missing_value);
        if (IsError(err, "Could define Drifter Elevation of NetCDF file.", diag))
          return false;

        varDims = new int[2];
        varDims[0] = time_dim; varDims[1] = lpt_dim;
        err = NetCDFWrapper.nc_def_var(id, "trk_vol", NcType.NC_FLOAT, 2, varDims, out nc_trk_vol);
        if (DEFLEV > 0)  // Chunking
          err = NetCDFWrapper.nc_def_var_deflate(id, nc_trk_vol, 1, 1, DEFLEV);

        err = NetCDFWrapper.putAtt(id, nc_trk_vol, "standard_name", "");
        err = NetCDFWrapper.putAtt(id, nc_trk_vol, "long_name", "Drifter Oil Volume");
        err = NetCDFWrapper.putAtt(id, nc_trk_vol, "units", "m");
        err = NetCDFWrapper.putAtt(id, nc_trk_vol, "coordinates", "trk_lat trk_lon");
        err = NetCDFWrapper.putAtt(id, nc_trk_vol, "FillValue", missing_value);
        if (IsError(err, "Could define Drifter Oil Volume of NetCDF file.", diag))
          return false;

        return true;
      }

      /// <summary>
      /// Picks a dimension shape from var.Type, defines the variable as float with optional
      /// compression, then writes the non-empty string attributes and the fill value. The id is
      /// stored in var.ID only after the definition check passes, so a failed definition leaves ID
      /// at -1.
      /// </summary>
      private bool DefineVariable(int id, NCVar var, IODiagnostic diag)
      {
        int[] varDims;
        int varid = 0;
        int err = 0;
        // Every layout begins with the record dimension (time or timew), except code 2, which is
        // the static (row, col) shape used by Bottom. Class dimensions always come after the layer
        // dimension, which is what PutValues4D's innermost class loop assumes.
        switch (var.Type)
        {
          // Wave fields lie on the (timew, nwavecell) axes, which exist only when the wave flag is
          // on. def_time_vars requests this code only under that flag.
          case 0: //timew, wave cell
            varDims = new int[2];
            varDims[0] = timew_dim; varDims[1] = wave_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 2, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 1: //time
            varDims = new int[1];
            varDims[0] = time_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 1, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 2: //x, y
            varDims = new int[2];
            varDims[0] = row_dim; varDims[1] = col_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 2, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 3: //time x, y
            varDims = new int[3];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 3, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 4: //time x, y, lyr
            varDims = new int[4];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = lyr_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 4, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 5: //time x, y, lyr, sed
            varDims = new int[5];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = lyr_dim; varDims[4] = sed_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 5, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 6: //time x, y, lyr, snd
            varDims = new int[5];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = lyr_dim; varDims[4] = snd_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 5, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 7: //time x, y, lyr, tox
            varDims = new int[5];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = lyr_dim; varDims[4] = tox_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 5, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 8: //time x, y, lyr, cwq
            varDims = new int[5];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = lyr_dim; varDims[4] = cwq_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 5, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 9: //time, drifter
            varDims = new int[2];
            varDims[0] = time_dim; varDims[1] = lpt_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 2, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 10:
            varDims = new int[5];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = lyr_dim; varDims[4] = dye_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 5, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          // Bed-layer profiles use the kb dimension, whose length is the model's KB. WriteSediment
          // passes the same KB as the layer count for bed thickness, density and porosity.
          case 11:
            varDims = new int[4];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = kb_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 4, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          // Bed mass per layer and per class (nsxd) is the layout that WriteSediment fills for
          // BED_MASS with the NSXD class count.
          case 12:
            varDims = new int[5];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = kb_dim; varDims[4] = sxd_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 5, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 13:
            varDims = new int[4];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = sxd_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 4, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          // Bed contaminants per bed layer and per toxic class are filled for BED_TOXICS with the
          // NTOX class count and KB layers.
          case 14:
            varDims = new int[5];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = kb_dim; varDims[4] = tox_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 5, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 15:
            varDims = new int[4];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = tox_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 4, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 16: //time x, y, lyr, alg
            varDims = new int[5];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = lyr_dim; varDims[4] = alg_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 5, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
          case 17: //time x, y, lyr, zoo
            varDims = new int[5];
            varDims[0] = time_dim; varDims[1] = row_dim; varDims[2] = col_dim; varDims[3] = lyr_dim; varDims[4] = zoo_dim;
            err = NetCDFWrapper.nc_def_var(id, var.Name, NcType.NC_FLOAT, 5, varDims, out varid);
            if (DEFLEV > 0)  // Chunking
              err = NetCDFWrapper.nc_def_var_deflate(id, varid, 1, 1, DEFLEV);
            break;
        }

        // The check uses the status of the define and deflate calls only. The attribute writes
        // that follow do not change the return value.
        if (IsError(err, "Could not define variable " + var, diag))
          return false;

        // Empty strings are skipped, so variables such as LPT or the bed entries that have no
        // units get no units attribute.
        if (!string.IsNullOrEmpty(var.LongName))
          err = NetCDFWrapper.putAtt(id, varid, "long_name", var.LongName);
        if (!string.IsNullOrEmpty(var.Units))
          err = NetCDFWrapper.putAtt(id, varid, "units", var.Units);
        if (!string.IsNullOrEmpty(var.Positive))
          err = NetCDFWrapper.putAtt(id, varid, "positive", var.Positive);
        if (!string.IsNullOrEmpty(var.GridMapping))
          err = NetCDFWrapper.putAtt(id, varid, "grid_mapping", var.GridMapping);
        if (!string.IsNullOrEmpty(var.Coordinates))
          err = NetCDFWrapper.putAtt(id, varid, "coordinates", var.Coordinates);
        // The fill value attribute is always written. Its name matches the one used for the
        // coordinate variables in CreateFile.
        NetCDFWrapper.putAtt(id, varid, "FillValue", missing_value);
        // Writers read this id later. It remains valid only until InitNCVars runs again at the
        // next export.
        var.ID = varid;

        return true;
      }
      /// <summary>
      /// Fills cell-center coordinates and corner bounds for the whole rectangle IMin..IMax by
      /// JMin..JMax. Positions without a cell receive -999 in every slot, so the arrays stay
      /// aligned with the (row, col) raster. It returns the first nonzero PutVar status, or the
      /// status of the last write.
      /// </summary>
      private int WriteGrid(int id)
      {
        //    Longitude
        double[] lonc = new double[col_len * row_len];
        double[] latc = new double[col_len * row_len];
        double[] bndLon = new double[4 * col_len * row_len];
        double[] bndLat = new double[4 * col_len * row_len];

        int k = 0;
        int l = 0;

        Grid grid = m_model.Grid;
        // k advances for every raster position, holes included, so position (i, j) lands at (i -
        // IMin) * col_len + (j - JMin). Example: IMin 1, JMin 1 and col_len 4 put cell (2, 3) at k
        // = 6, with its corners at bnd indices 24 to 27.
        for (int i = grid.IMin; i <= grid.IMax; i++)
          for (int j = grid.JMin; j <= grid.JMax; j++)
          {
            Cell cell = grid.Cell(i, j);
            if (cell != null)
            {
              lonc[k] = cell.Xc;
              latc[k] = cell.Yc;
              for (int c = 0; c < 4; c++)
              {
                bndLon[l] = cell.Nodes[c].Item1;
                bndLat[l] = cell.Nodes[c].Item2;
                l++;
              }
            }
            else
            {
              // A hole in the grid still takes its four corner slots, so l keeps equal to 4 * k
              // for the next cell.
              lonc[k] = -999;
              latc[k] = -999;
              for (int c = 0; c < 4; c++)
              {
                bndLon[l] = -999;
                bndLat[l] = -999;
                l++;
              }
            }
            k++;
          }

        // The centers are passed as one flat block of row_len * col_len values in row-major order,
        // the same order as the loop above.
        int[] start = { 0 };
        int[] count = { col_len * row_len }; ;
        int stat = NetCDFWrapper.PutVar(id, nc_xc, start, count, lonc);
        if (stat != 0)
          return stat;
        stat = NetCDFWrapper.PutVar(id, nc_yc, start, count, latc);
        if (stat != 0)
          return stat;

        // The bounds go out as a full (row, col, corner) block. Corner c of the cell at flat
        // position k sits at 4 * k + c.
        start = new[] { 0, 0, 0 };
        int[] countbnds = { row_len, col_len, cnr_len };
        stat = NetCDFWrapper.PutVar(id, nc_xb, start, countbnds, bndLon);
        if (stat != 0)
          return stat;
        stat = NetCDFWrapper.PutVar(id, nc_yb, start, countbnds, bndLat);

        return stat;
      }

      /// <summary>
      /// Writes the vertical layer coordinate and the static bottom elevation. It runs after EndDef
      /// and after def_time_vars, because it writes through Vars[Bottom].ID. It returns the status
      /// of the bottom write.
      /// </summary>
      private int WriteZbot(int id, IODiagnostic diag)
      {
        float[] sigma = new float[lyr_len];
        float[] depth = new float[col_len * row_len];
        int k = 0;
        int l = 0;

        var grid = m_model.Grid;
        int stat = 0;
        float sig, dz;
        float total = 0f;
        // With a vertical option above 0, the kc and three arrays start as missing_value, so
        // layers below a cell's bottom active layer and raster holes stay missing.
        if (m_model.Grid.ControlData.GridVertical.Option > 0)
        {
          float[] kc = ArrayResize.Assign<float>(col_len * row_len, missing_value);
          float[] three = ArrayResize.Assign<float>(col_len * row_len * lyr_len, missing_value);
          for (int i = grid.IMin; i <= grid.IMax; i++)
            for (int j = grid.JMin; j <= grid.JMax; j++)
            {
              Cell cell = grid.Cell(i, j);
              if (cell != null)
              {
                // KL is the cell's lowest active layer (1-based), so the count of active layers is
                // KC - KL + 1. Example: KC 8 and KL 3 give 6 layers.
                kc[k] = m_model.Grid.KC - cell.KL + 1;
                total = 0;
                for (int n = 0; n < lyr_len; n++)
                  if (n >= (cell.KL - 1))
                  {
                    // Flat index into the (row, col, lyr) sigma array. Example: col_len 4 and
                    // lyr_len 3, with the cell one row and two columns from the origin at layer 1,
                    // give (1 * 4 + 2) * 3 + 1 = 19.
                    l = (((i - grid.IMin) * col_len) + (j - grid.JMin)) * lyr_len + n;
                    dz = m_model.Grid.DZCK(cell.ID, n);
                    if (float.IsNaN(dz))
                      dz = 0;
                    // sig is the height of the layer's midpoint as a fraction of the cell's own
                    // active column, counted from the first active layer. Storing -(1 - sig) turns
                    // it into a negative depth fraction. Example: four layers of dz 0.25 give
                    // -0.875 for the first active layer and -0.625 for the next.
                    sig = (float)(total + 0.5 * dz);
                    // A zero or NaN midpoint, which happens when dz is zero or NaN from the first
                    // active layer on, is written as missing_value instead of -1.
                    three[l] = (float.IsNaN(sig) || sig == 0) ? missing_value : -(float)(1 - sig);
                    total += dz;
                  }
              }
              k++;
            }

          stat = NetCDFWrapper.nc_put_var_float(id, nc_kc, kc);
          stat = NetCDFWrapper.nc_put_var_float(id, nc_sig, three);
        }
        else
        {
          // Uniform layering: one profile built from the global layer fractions GlobalDzc.
          total = 0;
          for (int n = 0; n < lyr_len; n++)
          {
            total += m_model.Grid.ControlData.GridVertical.GlobalDzc[n];
            // Cumulative fraction minus half the layer minus 1 is the same midpoint formula as in
            // the per-cell branch. For example, GlobalDzc of 0.25 per layer gives -0.875 and then
            // -0.625.
            sigma[n] = (float)(total - 0.5 * m_model.Grid.ControlData.GridVertical.GlobalDzc[n] - 1);
          }
          stat = NetCDFWrapper.nc_put_var_float(id, nc_sig, sigma);
        }

        k = 0;
        for (int i = grid.IMin; i <= grid.IMax; i++)
          for (int j = grid.JMin; j <= grid.JMax; j++)
          {
            Cell cell = grid.Cell(i, j);
            // BELV is the cell's bottom elevation, and holes receive missing_value in the (row,
            // col) layout of Bottom.
            depth[k] = (cell != null) ? cell.BELV : missing_value;
            k++;
          }
        stat = NetCDFWrapper.nc_put_var_float(id, Vars[(int)NCIndex.Bottom].ID, depth);
        return stat;
      }

      /// <summary>
      /// Writes every enabled field for each selected result snapshot between from and to, then the
      /// time value of that record. It returns false on the first write that fails (with m_error
      /// set for the field groups) or on a cancel.
      /// </summary>
      private bool WriteParameters(int id, DateTime from, DateTime to, IODiagnostic diag)
      {
        int err = 0;

        int iStart = 0, iEnd = 0;
        // FindTimes turns the date window into indices into Results.Times. iEnd is treated as an
        // inclusive last index and clamped to the final snapshot.
        FindTimes(m_model.Results.Times, from, to, out iStart, out iEnd);
        if (iEnd >= m_model.Results.Times.Length)
          iEnd = m_model.Results.Times.Length - 1;

        double timeValue;
        // Integer division gives the number of records for the progress bar. Example: iStart 10,
        // iEnd 29 and step 4 give 20 / 4 = 5, and the loop visits iT = 10, 14, 18, 22 and 26,
        // which become records 0 to 4.
        int snapshots = (iEnd - iStart + 1) / m_OutStep;
        diag.Reset(snapshots);
        // iT advances by m_OutStep at the bottom of the loop, so every exit before that point (a
        // cancel or a failure) leaves the method.
        for (int iT = iStart; iT <= iEnd;)
        {
          // A cancel stops the export between snapshots and returns false, so no further daily
          // file is written. Records already written stay in the file.
          if (backgroundWorker.CancellationPending)
          {
            iT--; return false;
          }

          timeValue = m_model.Results.Times[iT];
          // The water depth per cell for this snapshot is shared by all the writers as the
          // dry-cell mask. PutValues writes missing_value wherever the depth is not above HOFF.
          float[] depth = m_model.Results.GetWaterDepth(timeValue, iT);

          // n is the record index in the file. Every writer recomputes the same (iT - iStart) /
          // m_OutStep so that all fields of one snapshot share one time record.
          int n = (iT - iStart) / m_OutStep;
          string msg = "Write parameters successfully";
          // The last snapshot reports plain success. Earlier ones report the percent done and the
          // times, for example record 2 of 5 as "Complete: 40.0%".
          if (iT < iEnd)
          {
            msg = string.Format("Complete: {0:F1}%", (float)n / (float)snapshots * 100);
            msg += String.Format(" Loading Snapshot: {0} of {1}, Time: {2:F6} of {3:F6}", n.ToString("F0"), snapshots.ToString("F0"), timeValue, m_model.Results.Times[iEnd]);
          }
          diag.SetText(msg, false);
          diag.MoveForward(n);

          m_error = "";
          // The writers run in a fixed order. Each one checks its own flags, or the model's module
          // switches, and returns true when it has nothing to write, so only real write failures
          // stop the loop.
          if (!WriteWSEL(id, timeValue, iT, iStart, depth, diag))
          {
            m_error = "Could not export Water Elevation.";
            return false;
          }

          if (!WriteWC(id, timeValue, iT, iStart, depth, diag))
          {
            m_error = "Could not export Water Column.";
            return false;
          }

          if (!WriteVEL(id, timeValue, iT, iStart, depth, diag))
          {
            m_error = "Could not export Velocity.";
            return false;
          }

          if (!WriteSediment(id, timeValue, iT, iStart, depth, diag))
          {
            m_error = "Could not export Sediment.";
            return false;
          }

          if (!WriteWQ(id, timeValue, iT, iStart, depth, diag))
          {
            m_error = "Could not export Water Quality.";
            return false;
          }

          if (!WriteLPT(id, timeValue, iT, iStart, depth, diag))
          {
            m_error = "Could not export LPT.";
            return false;
          }

          if (!WriteWind(id, timeValue, iT, iStart, depth, diag))
          {
            m_error = "Could not export Wind.";
            return false;
          }


          // The time value is written after the fields of record n, at the same index n on the
          // unlimited time dimension.
          err = WriteScalar(id, nc_tim, timeValue, n);
          if (IsError(err, "Could not write time values", diag))
            return false;

          iT += m_OutStep;
        }

        return true;
      }

      /// <summary>
      /// Writes the wind components as 2-D fields for the current record when the wind flag is on
      /// and a wind parameter exists. Each component is written only when its array is present.
      /// </summary>
      private bool WriteWind(int id, double timeValue, int iT, int iStart, float[] depth, IODiagnostic diag)
      {
        int err = 0;

        float[][] aggregateValues = null;
        int n = (int)NCIndex.Wx;

        if (Flags[3] > 0)  // Wind
        {
          var param = m_model.GetParameter(Parameters.WindVector) as Parameter.WindVector;
          if (param != null)
          {
            // Element 0 of the aggregated wind vector is the eastward component and element 1 the
            // northward one. They go to Wx and Wy, matching the Vx and Vy naming.
            aggregateValues = param.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
            int ntime = (iT - iStart) / m_OutStep;

            if (aggregateValues != null)
            {
              if (aggregateValues[0] != null)
              {
                PutValues2D(n, aggregateValues[0], depth);
                err = WriteScalar2D(id, Vars[n].ID, Vars[n].Values, ntime);
                if (IsError(err, "Could not write values for Wind X.", diag))
                  return false;
              }
              if (aggregateValues[1] != null)
              {
                n = (int)NCIndex.Wy;
                PutValues2D(n, aggregateValues[1], depth);
                err = WriteScalar2D(id, Vars[n].ID, Vars[n].Values, ntime);
                if (IsError(err, "Could not write values for Wind Y.", diag))
                  return false;
              }
            }
          }
        }
        return true;
      }
      /// <summary>
      /// Always runs. WSEL is defined whatever the flags are, so it receives a (row, col) record in
      /// every snapshot.
      /// </summary>
      private bool WriteWSEL(int id, double timeValue, int iT, int iStart, float[] depth, IODiagnostic diag)
      {
        int err = 0;
        int n = (int)NCIndex.WSEL;

        // The two false arguments are passed through to GetWaterElevation unchanged. The result is
        // indexed by cell.ID - 1 in PutValues2D.
        float[] data = m_model.Results.GetWaterElevation(timeValue, iT, false, false);
        PutValues2D(n, data, depth);
        int ntime = (iT - iStart) / m_OutStep;
        err = WriteScalar2D(id, Vars[n].ID, Vars[n].Values, ntime);
        if (IsError(err, "Could not write values for Water Surface Elevation", diag))
          return false;

        return true;
      }

      /// <summary>
      /// Writes the layered scalars present in the water column: temperature and salinity as one
      /// value per layer, dye and toxics with an extra class dimension. Each is guarded by its flag
      /// and by a parameter of the expected type.
      /// </summary>
      private bool WriteWC(int id, double timeValue, int iT, int iStart, float[] depth, IODiagnostic diag)
      {
        int err = 0;


        var grid = m_model.Grid;

        // count is the number of water-column layers. It equals lyr_len, the length of the lyr
        // dimension in the 4-D and 5-D variable shapes.
        int count = grid.KC;

        float[][] aggregateValues = null;
        float[][][] aggregateValues3D = null;
        int nv = (int)NCIndex.Temp;
        int n = (iT - iStart) / m_OutStep;
        if (Flags[12] > 0)  // Temp
        {
          var param = m_model.GetParameter(Parameters.Temperature) as Parameter.Temperature;
          if (param != null)
          {
            // GetLayeredValues returns one array per cell (indexed by cell.ID - 1), each holding
            // count layer values. This is the shape PutValues3D reads.
            aggregateValues = param.GetLayeredValues(timeValue, iT, new FieldRequest());
            PutValues3D(nv, count, aggregateValues, depth);
            err = WriteScalar3D(id, Vars[nv].ID, Vars[nv].Values, count, n);
            if (IsError(err, "Could not write values for Temperature.", diag))
              return false;
          }
        }

        nv = (int)NCIndex.Salt;
        if (Flags[15] > 0)  // SALT
        {
          var param = m_model.GetParameter(Parameters.Salinity) as Parameter.Salinity;
          if (param != null)
          {
            aggregateValues = param.GetLayeredValues(timeValue, iT, new FieldRequest());
            PutValues3D(nv, count, aggregateValues, depth);
            err = WriteScalar3D(id, Vars[nv].ID, Vars[nv].Values, count, n);
            if (IsError(err, "Could not write values for Salt.", diag))
              return false;
          }
        }

        nv = (int)NCIndex.Dye;
        if (Flags[16] > 0)  // Dye
        {
          var param = m_model.GetParameter(Parameters.Dye) as Parameter.Dye;
          if (param != null)
          {
            // GetValues returns the values class by class, then per cell, then per layer
            // (data[c][cell][layer]). PutValues4D expects this order when it interleaves classes
            // innermost.
            aggregateValues3D = param.GetValues(timeValue, iT);
            PutValues4D(nv, m_model.NDYE, count, aggregateValues3D, depth);
            err = WriteScalar4D(id, Vars[nv].ID, Vars[nv].Values, m_model.NDYE, count, n);
            if (IsError(err, "Could not write values for Dye.", diag))
              return false;
          }
        }

        nv = (int)NCIndex.Toxic;
        if (Flags[23] > 0)  // Toxic
        {
          var param = m_model.GetParameter(Parameters.Toxics) as Parameter.ToxicWC;
          if (param != null)
          {
            // ToxOpt is set to 0 before reading, so GetValues uses that option for this export.
            param.ToxOpt = 0;
            aggregateValues3D = param.GetValues(timeValue, iT);
            PutValues4D(nv, m_model.NTOX, count, aggregateValues3D, depth);
            err = WriteScalar4D(id, Vars[nv].ID, Vars[nv].Values, m_model.NTOX, count, n);
            if (IsError(err, "Could not write values for Contaminants, " + Vars[nv].Name, diag))
              return false;
          }
        }

        return true;
      }

      /// <summary>
      /// Writes Vx, Vy and Vz on every snapshot where the velocity-vector parameter exists, with no
      /// flag check, matching def_time_vars, which always defines the three variables.
      /// </summary>
      private bool WriteVEL(int id, double timeValue, int iT, int iStart, float[] depth, IODiagnostic diag)
      {
        int err = 0;

        var grid = m_model.Grid;

        int count = grid.KC;

        float[][][] aggregateValues = null;
        int n = (iT - iStart) / m_OutStep;


        int nv = (int)NCIndex.Vx;

        var param = m_model.GetParameter(Parameters.VelVec) as Parameter.VelocityVector;
        if (param != null)
        {
          // Slot 0 of the result is the eastward component, slot 1 the northward one and slot 2
          // the vertical one. Each is a per-cell layer array for PutValues3D.
          aggregateValues = param.GetValues(timeValue, iT);
          PutValues3D(nv, count, aggregateValues[0], depth);
          err = WriteScalar3D(id, Vars[nv].ID, Vars[nv].Values, count, n);

          nv = (int)NCIndex.Vy;
          PutValues3D(nv, count, aggregateValues[1], depth);
          err = WriteScalar3D(id, Vars[nv].ID, Vars[nv].Values, count, n);

          nv = (int)NCIndex.Vz;
          PutValues3D(nv, count, aggregateValues[2], depth);
          err = WriteScalar3D(id, Vars[nv].ID, Vars[nv].Values, count, n);

          if (IsError(err, "Could not write values for Velocity.", diag))
            return false;
        }
        return true;
      }

      /// <summary>
      /// Returns true at once when water quality is off. Otherwise it writes one 3-D variable per
      /// enabled constituent from ROC to FCB (Flags[25] to Flags[42]), then the algae and
      /// zooplankton classes. These are the same flags def_time_vars reads through the enum value
      /// plus 4.
      /// </summary>
      private bool WriteWQ(int id, double timeValue, int iT, int iStart, float[] depth, IODiagnostic diag)
      {
        if (!m_model.IsWaterQualityOn)
          return true;

        int err = 0;
        int index;

        var grid = m_model.Grid;

        int count = grid.KC;
        var wq = m_model.WQModule;
        float[][][] data = null;
        int n = (iT - iStart) / m_OutStep;

        // Each constituent is its own parameter. Only slot 0 of its GetValues result is used as
        // the per-cell layer array.
        if (Flags[25] > 0)  // SOC
        {
          var param = m_model.GetParameter(Parameters.WQ_ROC);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_ROC;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[26] > 0)  // SOC
        {
          var param = m_model.GetParameter(Parameters.WQ_LOC);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_LOC;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[27] > 0)  // SOC
        {
          var param = m_model.GetParameter(Parameters.WQ_DOC);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_DOC;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }

        if (Flags[28] > 0)  // SOP
        {
          var param = m_model.GetParameter(Parameters.WQ_ROP);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_ROP;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[29] > 0)  // SOP
        {
          var param = m_model.GetParameter(Parameters.WQ_LOP);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_LOP;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[30] > 0)  // SOP
        {
          var param = m_model.GetParameter(Parameters.WQ_DOP);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_DOP;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[31] > 0)  // SOP
        {
          var param = m_model.GetParameter(Parameters.WQ_P4D);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_P4D;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }

        if (Flags[32] > 0)  // SON
        {
          var param = m_model.GetParameter(Parameters.WQ_RON);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_RON;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[33] > 0)  // SON
        {
          var param = m_model.GetParameter(Parameters.WQ_LON);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_LON;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[34] > 0)  // SON
        {
          var param = m_model.GetParameter(Parameters.WQ_DON);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_DON;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[35] > 0)  // SON
        {
          var param = m_model.GetParameter(Parameters.WQ_NHX);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_NHX;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[36] > 0)  // SON
        {
          var param = m_model.GetParameter(Parameters.WQ_NOX);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_NOX;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[37] > 0)  // SOSI
        {
          var param = m_model.GetParameter(Parameters.WQ_SUU);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_SUU;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[38] > 0)  // SOSI
        {
          var param = m_model.GetParameter(Parameters.WQ_SAA);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_SAA;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[39] > 0)  // DO
        {
          var param = m_model.GetParameter(Parameters.WQ_COD);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_COD;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[40] > 0)  // SOD
        {
          var param = m_model.GetParameter(Parameters.WQ_DOX);
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_DOX;

            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[41] > 0)  // TAM
        {
          var param = m_model.GetParameter(Parameters.WQ_TAM) as Parameter.WaterQuality.TotalActiveMetal;
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_TAM;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[42] > 0)  // FCB
        {
          var param = m_model.GetParameter(Parameters.WQ_FCB) as Parameter.WaterQuality.FecalColiform;
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_FCB;
            PutValues3D(index, count, data[0], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        // Algae and zooplankton need both the flag and at least one class. A zero class count
        // skips them, since the class dimension would have no length.
        if (Flags[44] > 0 && m_model.NALGAE > 0)  // phytoplankton
        {
          var param = m_model.GetParameter(Parameters.WQ_Bio) as Parameter.WaterQuality.Biota;
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_ALG;
            PutValues4D(index, m_model.NALGAE, count, data, depth);
            err = WriteScalar4D(id, Vars[index].ID, Vars[index].Values, m_model.NALGAE, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        if (Flags[45] > 0 && m_model.NZOOP > 0)  // zooplankton
        {
          var param = m_model.GetParameter(Parameters.WQ_Zoo) as Parameter.WaterQuality.ZooPL;
          if (param != null)
          {
            data = param.GetValues(timeValue, iT);
            index = (int)NCIndex.WQ_ZOO;
            PutValues4D(index, m_model.NZOOP, count, data, depth);
            err = WriteScalar4D(id, Vars[index].ID, Vars[index].Values, m_model.NZOOP, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }

        return true;
      }

      /// <summary>
      /// Reads every water-quality constituent from the single combined WaterQuality parameter and
      /// splits its slots into the per-constituent, algae, macroalgae and zooplankton variables.
      /// </summary>
      private bool WriteWQ_Old(int id, double timeValue, int iT, int iStart, float[] depth, IODiagnostic diag)
      {
        if (!m_model.IsWaterQualityOn)
          return true;

        int err = 0;

        var grid = m_model.Grid;

        int count = grid.KC;

        var wq = m_model.WQModule;

        float[][][] data = null;
        int n = (iT - iStart) / m_OutStep;
        var param = m_model.GetParameter(Parameters.WaterQuality) as Parameter.WaterQuality.WaterQuality;
        if (param != null)
        {
          data = param.GetValues(timeValue, iT);
          int index = (int)NCIndex.WQ_ROC;
          // Walks the first 19 slots of data. Each slot is tied to Flags[i + 25], and the
          // Flags.Length test keeps the loop from reading past the end of the flag array.
          for (int i = 0; i < 19; i++)
          {
            if (i + 25 < Flags.Length && Flags[i + 25] > 0)
            {
              if (i != 18)
              {
                PutValues3D(index, count, data[i], depth);
                err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
                if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
                  return false;
              }
              index++;
            }
          }

          // The algae classes start at slot 19 of the combined data and take NALGAE slots.
          // ExtractWQData hands them over as a class-first array for PutValues4D.
          index = (int)NCIndex.WQ_ALG;
          if (Flags[44] > 0 && m_model.NALGAE > 0)  // phytoplankton
          {
            float[][][] algae = ExtractWQData(data, 19, m_model.NALGAE);
            PutValues4D(index, m_model.NALGAE, count, algae, depth);
            err = WriteScalar4D(id, Vars[index].ID, Vars[index].Values, m_model.NALGAE, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;

            // Macroalgae uses the first algae class whose mobility_flag is 0. If no class
            // qualifies, jMac stays 0 and the first class is written.
            index = (int)NCIndex.WQ_MAC;
            int jMac = 0;
            for (int i = 0; i < m_model.NALGAE; i++)
            {
              if (m_model.WQModule.SubModules.Phyto.Classes[i].mobility_flag == 0)
              {
                jMac = i; break;
              }
            }
            PutValues3D(index, count, algae[jMac], depth);
            err = WriteScalar3D(id, Vars[index].ID, Vars[index].Values, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
          // The zooplankton slots start at 22 + NALGAE, which places them after the algae block.
          index = (int)NCIndex.WQ_ZOO;
          if (Flags[45] > 0 && m_model.NZOOP > 0)  // zooplankton
          {
            float[][][] zoo = ExtractWQData(data, 22 + m_model.NALGAE, m_model.NZOOP);
            PutValues4D(index, m_model.NZOOP, count, zoo, depth);
            err = WriteScalar4D(id, Vars[index].ID, Vars[index].Values, m_model.NZOOP, count, n);
            if (IsError(err, "Could not write values for Water Quality, " + Vars[index].Name, diag))
              return false;
          }
        }
        return true;
      }

      /// <summary>
      /// Returns true when the sediment module is off. Otherwise it writes bed shear, cohesive and
      /// non-cohesive suspended sediment, the bed property block (under flag 20 or 21) and, for
      /// SedZLJ models, the SedZLJ bed fields, stopping on the first write that fails.
      /// </summary>
      private bool WriteSediment(int id, double timeValue, int iT, int iStart, float[] depth, IODiagnostic diag)
      {
        if (!m_model.IsSedimentOn)
          return true;

        int err = 0;

        var grid = m_model.Grid;
        int count = grid.KC;
        // Bed profiles use KB layers, the length of the kb dimension, instead of the water-column
        // count KC.
        int kbCount = m_model.KB;

        float[] data = null;
        float[][] aggregateValues = null;
        float[][][] aggregateValues3D = null;
        int nv = (int)NCIndex.TauB;
        int ntime = (iT - iStart) / m_OutStep;

        // Total bed shear is stored as a 2-D field. Only slot 0 of the vertically aggregated
        // result is used.
        if (Flags[1] > 0)  // Bottom Shear
        {
          var param = m_model.GetParameter(Parameters.ShearTot) as Parameter.TotalBedShear;
          if (param != null)
          {
            aggregateValues = param.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null && aggregateValues.Length > 0 && aggregateValues[0] != null)
              PutValues2D(nv, aggregateValues[0], depth);
            err = WriteScalar2D(id, Vars[nv].ID, Vars[nv].Values, ntime);
            if (IsError(err, "Could not write values for Total Bed Shear.", diag))
              return false;
          }
        }

        nv = (int)NCIndex.SED;
        if (Flags[17] > 0)  // Sediment
        {
          var param = m_model.GetParameter(Parameters.SED) as Parameter.CohesiveSedimentWC;

          if (param != null)
          {
            aggregateValues3D = param.GetValues(timeValue, iT);
            if (aggregateValues3D != null)
              PutValues4D(nv, m_model.NSED, count, aggregateValues3D, depth);
            err = WriteScalar4D(id, Vars[nv].ID, Vars[nv].Values, m_model.NSED, count, ntime);
            if (IsError(err, "Could not write values for Dye.", diag))
              return false;
          }
        }

        nv = (int)NCIndex.SND;
        if (Flags[18] > 0)  // non-Cohesive Sediment
        {
          var param = m_model.GetParameter(Parameters.SND) as Parameter.NoncohesiveSedimentWC;
          if (param != null)
          {
            aggregateValues3D = param.GetValues(timeValue, iT);
            if (aggregateValues3D != null)
              PutValues4D(nv, m_model.NSND, count, aggregateValues3D, depth);
            err = WriteScalar4D(id, Vars[nv].ID, Vars[nv].Values, m_model.NSND, count, ntime);
            if (IsError(err, "Could not write values for Dye.", diag))
              return false;
          }
        }

        // This block mirrors the variables that def_time_vars defines under the same flags. Each
        // sub-block writes only when its parameter has the expected type.
        nv = (int)NCIndex.BED_TOP;
        if (Flags[20] > 0 || Flags[21] > 0)  // Sediment Depth and Properties
        {
          // Bed_Top
          var param0 = m_model.GetParameter(Parameters.Bed_Top) as Parameter.BedSedimentTop;
          if (param0 != null)
          {
            // GetBedTop returns one value per cell, and PutValues2D places it on the (row, col)
            // raster.
            var data0 = param0.GetBedTop(timeValue, iT, null);
            PutValues2D(nv, data0, depth);
            err = WriteScalar2D(id, Vars[nv].ID, Vars[nv].Values, ntime);
            if (IsError(err, "Could not write values for Bed Top.", diag))
              return false;
          }


          // Bed_THICK
          nv = (int)NCIndex.BED_THICKNESS;
          var param1 = m_model.GetParameter(Parameters.Bed_Thick) as Parameter.BedSedimentThickness;
          if (param1 != null)
          {
            // Bed thickness, density and porosity arrive as one array per cell with KB layer
            // values, written on the (time, row, col, kb) shape.
            aggregateValues = param1.GetLayeredValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null)
              PutValues3D(nv, kbCount, aggregateValues, depth);

            err = WriteScalar3D(id, Vars[nv].ID, Vars[nv].Values, kbCount, ntime);
            if (IsError(err, "Could not write values for Bed Thickness.", diag))
              return false;
          }

          // Bed_WD
          nv = (int)NCIndex.BED_WET_DENSITY;
          var param2 = m_model.GetParameter(Parameters.Bed_WetDensity) as Parameter.BedSedimentDensity;
          if (param2 != null)
          {
            aggregateValues = param2.GetLayeredValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null)
              PutValues3D(nv, kbCount, aggregateValues, depth);
            err = WriteScalar3D(id, Vars[nv].ID, Vars[nv].Values, kbCount, ntime);
            if (IsError(err, "Could not write values for Bed Density.", diag))
              return false;
          }

          // Bed_Porosity
          nv = (int)NCIndex.BED_POROSITY;
          var param3 = m_model.GetParameter(Parameters.Bed_Porosity) as Parameter.BedSedimentPorosity;
          if (param3 != null)
          {
            aggregateValues = param3.GetLayeredValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null)
              PutValues3D(nv, kbCount, aggregateValues, depth);
            err = WriteScalar3D(id, Vars[nv].ID, Vars[nv].Values, kbCount, ntime);
            if (IsError(err, "Could not write values for Bed Porosity.", diag))
              return false;
          }

          // Bed_Mass
          nv = (int)NCIndex.BED_MASS;
          var param4 = m_model.GetParameter(Parameters.Bed_Mass) as Parameter.BedSedimentMass;
          if (param4 != null)
          {
            aggregateValues3D = param4.GetValues(timeValue, iT);
            int kbSxdCount = m_model.NSXD;
            if (aggregateValues3D != null)
              PutValues4D(nv, kbSxdCount, kbCount, aggregateValues3D, depth, (float)1e-3);
            err = WriteScalar4D(id, Vars[nv].ID, Vars[nv].Values, kbSxdCount, kbCount, ntime);
            if (IsError(err, "Could not write values for Bed Mass.", diag))
              return false;
          }

          // Bed_D50
          nv = (int)NCIndex.BED_D50;
          {
            var param = m_model.GetParameter(Parameters.Bed_D50) as Parameter.BedSedimentD50;
            if (param != null)
            {
              aggregateValues = param.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
              if (aggregateValues != null && aggregateValues.Length > 0 && aggregateValues[0] != null)
              {
                PutValues2D(nv, aggregateValues[0], depth);
                err = WriteScalar2D(id, Vars[nv].ID, Vars[nv].Values, ntime);
                if (IsError(err, "Could not write values for Bed D50.", diag))
                  return false;
              }
            }
          }

          // Bed contaminants are written only with flag 24 on, the same flag that made
          // def_time_vars define BED_TOXICS.
          if (Flags[24] > 0)
          {
            nv = (int)NCIndex.BED_TOXICS;
            var param = m_model.GetParameter(Parameters.Bed_Toxics) as Parameter.ToxicBed;
            if (param != null)
            {
              param.ToxOpt = 0;
              aggregateValues3D = param.GetValues(timeValue, iT);
              if ((aggregateValues3D != null))
                PutValues4D(nv, m_model.NTOX, kbCount, aggregateValues3D, depth);
              err = WriteScalar4D(id, Vars[nv].ID, Vars[nv].Values, m_model.NTOX, kbCount, ntime);
              if (IsError(err, "Could not write values for Bed Contaminants.", diag))
                return false;
            }
          }
        }

        // SedZLJ
        if (m_model.SedimentModule.IsSedZLJ && (Flags[20] > 0 || Flags[21] > 0))
        {

          // Bedload flux
          nv = (int)NCIndex.SedZLJ_FLUX;
          // The type pattern does the null check and the cast together. A missing parameter, or
          // one of another type, skips the field.
          if (m_model.GetParameter(Parameters.Bed_LoadFlux) is Parameter.SedZLJBedloadFlux bedloadFlux)
          {
            aggregateValues = bedloadFlux.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null && aggregateValues[0] != null)
            {
              PutValues2D(nv, aggregateValues[0], depth);
              err = WriteScalar2D(id, Vars[nv].ID, Vars[nv].Values, ntime);
              if (IsError(err, "Could not write values for SedZLJ Bed load Flux.", diag))
                return false;
            }
          }

          // Bedload mass
          nv = (int)NCIndex.SedZLJ_BEDLOADMASS;
          if (m_model.GetParameter(Parameters.Bed_LoadMass) is Parameter.SedZLJBedLoadMass bedloadMass)
          {
            aggregateValues = bedloadMass.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null && aggregateValues[0] != null)
            {
              PutValues2D(nv, aggregateValues[0], depth);
              err = WriteScalar2D(id, Vars[nv].ID, Vars[nv].Values, ntime);
              if (IsError(err, "Could not write values for SedZLJ Bed load Mass.", diag))
                return false;
            }
          }

          //bedload toxic mass
          nv = (int)NCIndex.SedZLJ_BedLoadToxics;
          if (m_model.GetParameter(Parameters.Bed_ToxicLoad) is Parameter.SedZLJToxicLoad bedloadtoxics)
          {
            aggregateValues3D = bedloadtoxics.GetValues(timeValue, iT);
            if (aggregateValues3D != null)
            {
              PutValues4D(nv, 1, 1, aggregateValues3D, depth);
              err = WriteScalar4D(id, Vars[nv].ID, Vars[nv].Values, m_model.NTOX, kbCount, ntime);
              if (IsError(err, "Could not write values for SedZLJ Bed Load Contaminants.", diag))
                return false;
            }
          }


          // Sediment bed core zone
          nv = (int)NCIndex.SedZLJ_CoreID;
          if (m_model.GetParameter(Parameters.Bed_CoreZone) is Parameter.SedZLJCoreZone bedCoreZone)
          {
            aggregateValues = bedCoreZone.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null && aggregateValues[0] != null)
            {
              PutValues2D(nv, aggregateValues[0], depth);
              err = WriteScalar2D(id, Vars[nv].ID, Vars[nv].Values, ntime);
              if (IsError(err, "Could not write values for SedZLJ Bed Core Zone.", diag))
                return false;
            }
          }
          // Active Sediment Median Diameter for SAND-CLAY Mixture
          nv = (int)NCIndex.SedZLJ_D50;
          if (m_model.GetParameter(Parameters.Bed_D50Active) is Parameter.SEDZLJD50Active d50active)
          {
            aggregateValues = d50active.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null && aggregateValues[0] != null)
            {
              PutValues2D(nv, aggregateValues[0], depth);
              err = WriteScalar2D(id, Vars[nv].ID, Vars[nv].Values, ntime);
              if (IsError(err, "Could not write values for SedZLJ D50 Active.", diag))
                return false;
            }
          }

          // deposition rate
          nv = (int)NCIndex.SedZLJ_DEPOSITION_RATE;
          if (m_model.GetParameter(Parameters.Bed_DepositionRate) is Parameter.SedZLJDepositionRate depositionRate)
          {
            aggregateValues = depositionRate.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null && aggregateValues[0] != null)
            {
              PutValues2D(nv, aggregateValues[0], depth);
              err = WriteScalar2D(id, Vars[nv].ID, Vars[nv].Values, ntime);
              if (IsError(err, "Could not write values for Bed Deposition Rate.", diag))
                return false;
            }
          }

          // Erosion rate
          nv = (int)NCIndex.SedZLJ_EROSION_RATE;
          if (m_model.GetParameter(Parameters.Bed_ErosionRate) is Parameter.SedZLJErosionRate erosionRate)
          {
            aggregateValues = erosionRate.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null && aggregateValues[0] != null)
            {
              PutValues2D(nv, aggregateValues[0], depth);
              err = WriteScalar2D(id, Vars[nv].ID, Vars[nv].Values, ntime);
              if (IsError(err, "Could not write values for Bed Erosion Rate.", diag))
                return false;
            }
          }
          // Shear stress friction
          nv = (int)NCIndex.SedZLJ_Friction;
          if (m_model.GetParameter(Parameters.Bed_TAU) is Parameter.SEDZLJShearStress shearStress)
          {
            aggregateValues = shearStress.GetVerticallyAggregatedValues(timeValue, iT, new FieldRequest());
            if (aggregateValues != null && aggregateValues[0] != null)
            {
              PutValues2D(nv, aggregateValues[0], depth);
              err = WriteScalar2D(id, Vars[nv].ID, Vars[nv].Values, ntime);
              if (IsError(err, "Could not write values for SedZLJ Shear Stress.", diag))
                return false;
            }
          }
        }
        return true;
      }
      /// <summary>
      /// Returns the first class's bottom-layer value (data3D[0][cell][0]) for every cell. It
      /// returns null when the input is null, when class 0 is null, or when its cell count differs
      /// from the grid's LC.
      /// </summary>
      private float[] GetArray1D(float[][][] data3D)
      {
        if (data3D == null) return null;
        if (data3D[0] == null) return null;
        if (data3D[0].Length != m_model.Grid.LC) return null;

        float[] array1D = new float[m_model.Grid.LC];
        for (int i = 0; i < m_model.Grid.LC; i++)
          array1D[i] = data3D[0][i][0];

        return array1D;
      }

      /// <summary>
      /// Writes one (time, drifter) record of drifter positions, elevation and volume. Positions
      /// are converted from UTM to geographic with the model's zone, and slots that receive no
      /// drifter data keep -999 or missing_value.
      /// </summary>
      private bool WriteLPT(int id, double timeValue, int iT, int iStart, float[] depth, IODiagnostic diag)
      {
        if (Flags[11] > 0)  // LPT
          if (m_model.LPTModule.Drifters != null)
          {
            int err = 0;
            Projection prj = new Projection();
            prj.Zone = m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone;

            int nd = m_model.LPTModule.Drifters.Count;
            // With an empty drifter list nothing is written for this record, and the method
            // reports success.
            if (nd == 0)
              return true;

            double[] lonc = new double[nd];
            double[] latc = new double[nd];
            float[] sigma = new float[nd];
            float[] volume = new float[nd];

            double lon, lat;
            for (int i = 0; i < nd; i++)
            {
              lonc[i] = -999;
              latc[i] = -999;
              sigma[i] = missing_value;
              volume[i] = missing_value;
            }

            // At the first result time the drifters' initial positions come from the LPT module
            // itself, index 0 of each drifter's X, Y, Z and Volume. Later times read them from the
            // particle-count results.
            if (timeValue == m_model.Results.Times[0])
            {
              List<DrifterPosition> tlist = m_model.LPTModule.Drifters;
              for (int i = 0; i < tlist.Count; i++)
              {
                prj.UTM_2_Geo(tlist[i].X[0], tlist[i].Y[0], out lon, out lat);
                lonc[i] = (float)lon;
                latc[i] = (float)lat;
                sigma[i] = tlist[i].Z[0];
                volume[i] = tlist[i].Volume[0];
              }
            }
            else
            {
              // Entry i of the returned list fills slot i of the arrays, so the result's order
              // must follow the drifter list's order.
              var param = m_model.GetParameter(Parameters.LPT_Count) as Parameter.ParticleCount;
              if (param != null)
              {
                var data = param.GetData(timeValue, 0, 0);
                if (data != null && data[0] != null && data[0][0] != null)
                  for (int i = 0; i < data[0].Count; i++)
                  {
                    prj.UTM_2_Geo(data[0][i].X[0], data[0][i].Y[0], out lon, out lat);
                    lonc[i] = lon;
                    latc[i] = lat;
                    sigma[i] = data[0][i].Z[0];
                    volume[i] = data[0][i].Volume[0];
                  }
              }
            }

            // The record index uses the same formula as the other writers, which keeps the tracks
            // on the same time record as the fields.
            int ntime = (iT - iStart) / m_OutStep;

            err = WriteScalar1D(id, nc_trk_xc, lonc, ntime);
            err = WriteScalar1D(id, nc_trk_yc, latc, ntime);
            err = WriteScalar1D(id, nc_trk_sig, sigma, ntime);
            err = WriteScalar1D(id, nc_trk_vol, volume, ntime);

            if (IsError(err, "Could not write values for LPT", diag))
              return false;
          }
        return true;
      }

      /// <summary>
      /// Writes a single value into a 1-D record variable at record index snapshots. It is used for
      /// the time and timew axes.
      /// </summary>
      private int WriteScalar(int id, int varid, double value, int snapshots)
      {
        int[] start = new int[1];
        int[] count = new int[1];
        start[0] = snapshots;
        count[0] = 1;

        return NetCDFWrapper.PutVar(id, varid, start, count, value);
      }

      /// <summary>
      /// Rasterizes a per-cell array onto the (row, col) layout. A position gets missing_value when
      /// it has no cell or when the cell's depth is not above HOFF. Example: with HOFF 0.05, a cell
      /// with ID 5 and depth[4] equal to 0.03 is written as missing. When data is null, the fresh
      /// buffer keeps its zero values.
      /// </summary>
      private void PutValues2D(int varid, float[] data, float[] depth)
      {
        Vars[varid].Values = new Single[row_len * col_len];
        if (data == null)
          return;
        int k = 0;
        var grid = m_model.Grid;
        for (int i = grid.IMin; i <= grid.IMax; i++)
          for (int j = grid.JMin; j <= grid.JMax; j++)
          {
            Cell cell = grid.Cell(i, j);
            // Cell IDs are 1-based while the per-cell arrays are 0-based, hence cell.ID - 1 for
            // both depth and data.
            Vars[varid].Values[k] = (cell != null && depth[cell.ID - 1] > m_model.HOFF) ? data[cell.ID - 1] : missing_value;
            k++;
          }
      }

      /// <summary>
      /// Same rasterizing as the float overload, for integer per-cell data. The values are
      /// converted to float on storage.
      /// </summary>
      private void PutValues2D(int varid, int[] data, float[] depth)
      {
        Vars[varid].Values = new Single[row_len * col_len];
        if (data == null)
          return;
        int k = 0;
        var grid = m_model.Grid;
        for (int i = grid.IMin; i <= grid.IMax; i++)
          for (int j = grid.JMin; j <= grid.JMax; j++)
          {
            Cell cell = grid.Cell(i, j);
            Vars[varid].Values[k] = (cell != null && depth[cell.ID - 1] > m_model.HOFF) ? data[cell.ID - 1] : missing_value;
            k++;
          }
      }

      /// <summary>
      /// Writes one row of the (time, npd) track variables: start {snapshots, 0} and count {1,
      /// values.Length}. values.Length must equal the npd dimension length, which WriteLPT ensures
      /// by sizing from the same drifter list.
      /// </summary>
      private int WriteScalar1D(int id, int varid, float[] values, int snapshots)
      {
        int[] start = new int[2];
        int[] count = new int[2];
        start[0] = snapshots;
        start[1] = 0;
        count[0] = 1;
        count[1] = values.Length;

        return NetCDFWrapper.PutVar(id, varid, start, count, values);
      }
      /// <summary>
      /// Double overload for the drifter longitude and latitude, which are defined as double
      /// variables.
      /// </summary>
      private int WriteScalar1D(int id, int varid, double[] values, int snapshots)
      {
        int[] start = new int[2];
        int[] count = new int[2];
        start[0] = snapshots;
        start[1] = 0;
        count[0] = 1;
        count[1] = values.Length;

        return NetCDFWrapper.PutVar(id, varid, start, count, values);
      }

      /// <summary>
      /// Writes one (row, col) slice at the given record index. values must hold row_len * col_len
      /// entries in row-major order, as PutValues2D builds them.
      /// </summary>
      private int WriteScalar2D(int id, int varid, float[] values, int snapshots)
      {
        int[] start = new int[3];
        int[] count = new int[3];
        start[0] = snapshots;
        start[1] = 0;
        start[2] = 0;
        count[0] = 1;
        count[1] = row_len;
        count[2] = col_len;

        return NetCDFWrapper.PutVar(id, varid, start, count, values);
      }

      /// <summary>
      /// Rasterizes per-cell layer arrays into (row, col, layer) order with the layer innermost.
      /// Example: col_len 4 and lyrCnt 3, with a cell one row and two columns from the origin at
      /// layer 1, give flat index (1 * 4 + 2) * 3 + 1 = 19.
      /// </summary>
      private void PutValues3D(int varid, int lyrCnt, float[][] data2D, float[] depth)
      {
        Vars[varid].Values = new Single[row_len * col_len * lyrCnt];
        if (data2D == null)
          return;
        int k = 0;
        var grid = m_model.Grid;
        for (int i = grid.IMin; i <= grid.IMax; i++)
        {
          for (int j = grid.JMin; j <= grid.JMax; j++)
          {
            Cell cell = grid.Cell(i, j);
            for (int l = 0; l < lyrCnt; l++)
            {
              // The data is indexed per cell and then per layer (data2D[cell][layer]). Each
              // per-cell array needs at least lyrCnt entries.
              Vars[varid].Values[k] = (cell != null && depth[cell.ID - 1] > m_model.HOFF) ? data2D[cell.ID - 1][l] : missing_value;
              k++;
            }
          }
        }
      }

      /// <summary>
      /// Writes one (row, col, layer) block at record snapshots. lyrCnt must equal the length of
      /// the variable's layer dimension (lyr, kb, or the layer count used for waves).
      /// </summary>
      private int WriteScalar3D(int id, int varid, float[] values, int lyrCnt, int snapshots)
      {
        // A variable with a negative id was never defined for this file, so the write is skipped
        // and reported as success (0).
        if (varid < 0)
          return 0;
        int[] start = new int[4];
        int[] count = new int[4];
        start[0] = snapshots;
        start[1] = 0;
        start[2] = 0;
        start[3] = 0;
        count[0] = 1;
        count[1] = row_len;
        count[2] = col_len;
        count[3] = lyrCnt;

        return NetCDFWrapper.PutVar(id, varid, start, count, values);
      }

      /// <summary>
      /// Rasterizes class-first data (data3D[class][cell][layer]) into (row, col, layer, class)
      /// order with the class innermost, and multiplies each value by ratio. Example: col_len 4,
      /// lyrCnt 2 and clsCnt 3, with a cell one row and two columns from the origin at layer 1 and
      /// class 2, give ((1 * 4 + 2) * 2 + 1) * 3 + 2 = 41.
      /// </summary>
      private void PutValues4D(int varid, int clsCnt, int lyrCnt, float[][][] data3D, float[] depth, float ratio = 1.0f)
      {
        Vars[varid].Values = new Single[clsCnt * row_len * col_len * lyrCnt];
        if (data3D == null)
          return;

        int k = 0;
        var grid = m_model.Grid;
        for (int i = grid.IMin; i <= grid.IMax; i++)
          for (int j = grid.JMin; j <= grid.JMax; j++)
          {
            Cell cell = grid.Cell(i, j);
            for (int l = 0; l < lyrCnt; l++)
            {
              for (int c = 0; c < clsCnt; c++)
              {
                // Masked positions receive missing_value without scaling. Only real values are
                // multiplied by ratio.
                Vars[varid].Values[k] = (cell != null && depth[cell.ID - 1] > m_model.HOFF) ? data3D[c][cell.ID - 1][l] * ratio : missing_value;
                k++;
              }
            }
          }
      }

      /// <summary>
      /// Writes one (row, col, layer, class) block at record snapshots. clsCnt and lyrCnt must
      /// equal the lengths of the variable's class and layer dimensions, in the order
      /// DefineVariable gave them.
      /// </summary>
      private int WriteScalar4D(int id, int varid, float[] values, int clsCnt, int lyrCnt, int snapshots)
      {
        int[] start = new int[5];
        int[] count = new int[5];
        start[0] = snapshots;
        start[1] = 0;
        start[2] = 0;
        start[3] = 0;
        start[4] = 0;
        count[0] = 1;
        count[1] = row_len;
        count[2] = col_len;
        count[3] = lyrCnt;
        count[4] = clsCnt;

        return NetCDFWrapper.PutVar(id, varid, start, count, values);
      }

      /// <summary>
      /// Builds one separate buffer per class instead of one interleaved array. Each buffer is
      /// prefilled with missing_value and laid out as (row, col, layer), so a class can be written
      /// as its own slice.
      /// </summary>
      private float[][] PutClass4D(int varid, int clsCnt, int lyrCnt, float[][][] data3D, float[] depth)
      {
        float[][] ret = new float[clsCnt][];
        for (int i = 0; i < clsCnt; i++)
          ret[i] = ArrayResize.Assign<float>(col_len * row_len * lyrCnt, missing_value);

        if (data3D == null)
          return ret;

        int k = 0;
        var grid = m_model.Grid;
        for (int c = 0; c < clsCnt; c++)
        {
          // k restarts for each class because every class has its own buffer of row_len * col_len
          // * lyrCnt values.
          k = 0;
          for (int i = grid.IMin; i <= grid.IMax; i++)
            for (int j = grid.JMin; j <= grid.JMax; j++)
            {
              Cell cell = grid.Cell(i, j);
              for (int l = 0; l < lyrCnt; l++)
              {
                ret[c][k] = (cell != null && depth[cell.ID - 1] > m_model.HOFF) ? data3D[c][cell.ID - 1][l] : missing_value;
                k++;
              }
            }
        }
        return ret;
      }

      /// <summary>
      /// Writes the class buffers one slice at a time, with start[4] = ii and count[4] = 1 on the
      /// class dimension. It stops at the first nonzero status and returns it, or returns the last
      /// status, which is 0 when clsCnt is 0.
      /// </summary>
      private int WriteClass4D(int id, int varid, float[][] values, int clsCnt, int lyrCnt, int snapshots)
      {
        int[] start = new int[5];
        int[] count = new int[5];

        int iret = 0;
        for (int ii = 0; ii < clsCnt; ii++)
        {
          start[0] = snapshots;
          start[1] = 0;
          start[2] = 0;
          start[3] = 0;
          start[4] = ii;
          count[0] = 1;
          count[1] = col_len;
          count[2] = row_len;
          count[3] = lyrCnt;
          count[4] = 1;

          iret = NetCDFWrapper.PutVar(id, varid, start, count, values[ii]);
          if (iret != 0) break;
        }
        return iret;
      }

      /// <summary>
      /// Writes wave height, direction and period for each selected wave time and then the wave
      /// time value, each record at index (iT - iStart) / m_OutStep on the timewave axis. It
      /// returns false on the first write that fails.
      /// </summary>
      private bool WriteWave(int id, DateTime from, DateTime to, IODiagnostic diag)
      {
        int n;
        float[][] aggregateValues = null;
        int iStart, iEnd;
        double timeValue;
        int err = 0;
        var grid = m_model.Grid;

        int count = grid.KC;

        // Waves have their own time list, taken from the wave period parameter. Without that list
        // the whole file is closed as a failure.
        double[] times = m_model.GetTimes(Parameters.WavePeriod);
        if (times == null) return false;

        FindTimes(times, from, to, out iStart, out iEnd);
        if (iEnd >= times.Length)
          iEnd = times.Length - 1;

        // The record count for the progress bar uses the same integer division as WriteParameters,
        // but over the wave times.
        int snapshots = (iEnd - iStart + 1) / m_OutStep;
        diag.Reset(snapshots);
        for (int iT = iStart; iT <= iEnd;)
        {
          int ntime = (iT - iStart) / m_OutStep;
          // A cancel here ends the wave loop while the method still returns true, so the file
          // closes as a success with the wave records written so far.
          if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
          {
            iT--;
            break;
          }
          timeValue = times[iT];
          float[] depth = m_model.Results.GetWaterDepth(timeValue, iT);
          string msg = "Write wave successfully";
          if (iT < iEnd)
          {
            msg = string.Format("Complete: {0:F1}%", (float)ntime / (float)snapshots * 100);
            msg += String.Format(" Loading Snapshot: n = {0} of {1}, Time: {2:F6} of {3:F6}", ntime.ToString("F0"), snapshots.ToString("F0"), timeValue, times[iEnd]);
          }
          diag.SetText(msg, false);
          diag.MoveForward(ntime);

          n = (int)NCIndex.Wave_H;
          var paramH = m_model.GetParameter(Parameters.WaveHeight) as Parameter.WaveHeight;
          if (paramH != null)
          {
            aggregateValues = paramH.GetLayeredValues(timeValue, iT, new FieldRequest());
            // The layer count comes from the parameter's own Layers value, not from the grid.
            // PutValues3D and WriteScalar3D must receive the same value for the buffer size and
            // the write count to agree.
            PutValues3D(n, paramH.Layers, aggregateValues, depth);
            err = WriteScalar3D(id, Vars[n].ID, Vars[n].Values, paramH.Layers, ntime);
            if (IsError(err, "Could not write values for Wave Height.", diag))
              return false;
          }

          n = (int)NCIndex.Wave_A;
          var paramD = m_model.GetParameter(Parameters.WaveDirection) as Parameter.WaveDirection;
          if (paramD != null)
          {
            aggregateValues = paramD.GetLayeredValues(timeValue, iT, new FieldRequest());
            PutValues3D(n, paramD.Layers, aggregateValues, depth);
            err = WriteScalar3D(id, Vars[n].ID, Vars[n].Values, paramD.Layers, ntime);
            if (IsError(err, "Could not write values for Wave Direction.", diag))
              return false;
          }

          n = (int)NCIndex.Wave_P;
          var paramP = m_model.GetParameter(Parameters.WavePeriod) as Parameter.WavePeriod;
          if (paramP != null)
          {
            aggregateValues = paramP.GetLayeredValues(timeValue, iT, new FieldRequest());
            PutValues3D(n, paramP.Layers, aggregateValues, depth);
            err = WriteScalar3D(id, Vars[n].ID, Vars[n].Values, paramP.Layers, ntime);
            if (IsError(err, "Could not write values for Wave Period.", diag))
              return false;
          }

          // The wave time value goes to timew at the same record index as the three wave fields
          // just written.
          err = WriteScalar(id, nc_timw, timeValue, ntime);
          if (IsError(err, "Could not write wave time values", diag))
            return false;

          iT += m_OutStep;
        }
        return true;
      }
    }
}
