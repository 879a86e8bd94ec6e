/*
 * Describes one calibration station, from its project-file section to loaded observed and model
 * series and export files. ReadFromFile picks the section reader for the comparison type, then
 * resolves the parameter either from legacy ParID/ClsID codes (ConvertParamCode, MapParameters) or
 * from an explicit VarID (GetViewParametersCode), and finally builds file names in UpdateFileName.
 * Series come from data files, from model output (LoadModelResult, LoadModelResultHF,
 * LoadModelResultVP, FluxTool) or from an exported .dat file (ReadExistingData). Moving X or Y
 * clears the cached CellIdx and IsModelLoaded, and a changed view code clears IsModelLoaded, so
 * the next load searches and reads again. Several helpers read m_model, which the mapping methods
 * and FluxTool store.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.WaterQuality;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Holds both the station's configuration (location, layer option, parameter codes, file names)
	/// and the series loaded for it; the copy constructor shares the series objects with the source
	/// instead of rebuilding them.
	/// </summary>
	public class Station
    {
        /// <summary>
        /// Model stored by MapParameters, CheckParameters, GetViewParametersCode and FluxTool.
        /// IsBcGroupLevel dereferences it and GetParamName passes it on, so one of those methods
        /// must run first; ExportCalibrationVPChart tolerates it being null.
        /// </summary>
        protected Model m_model;
		ICoordinateTransformation trans;
		/// <summary>
		/// Backing fields for X and Y, kept separate so the property setters can route every change
		/// through SetLocation.
		/// </summary>
		private double m_x;
		private double m_y;

		public int ID { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// Setting X or Y to a different value clears CellIdx and IsModelLoaded through
		/// SetLocation; assigning the same value changes nothing.
		/// </summary>
		public double X { get { return m_x; } set { SetLocation(ref m_x, value); } }
		public double Y { get { return m_y; } set { SetLocation(ref m_y, value); } }
		public double Z { get; set; }
		public int I, J, L;
		/// <summary>
		/// Layer option after ConvertLayerOpts: 0, a layer number from 1 to KC, or one of -2, -3,
		/// -4 and -6. The value -4 makes the model loaders weight by the boundary group found from
		/// Z, and -6 makes ReadExistingData build a result series with several values per point.
		/// </summary>
		public int K { get; set; }
		public double Shift = 0.0;
		/// <summary>
		/// Parameter enum value, where 0 means unresolved. ReadFromFile takes the legacy-code path
		/// only while it is 0, and MapParameters resets it to 0 before mapping.
		/// </summary>
		public EVRALIX.Common.Enums.Parameters VarID;
		public OutputType FileID;
		public int ParID { get; set; }
		/// <summary>
		/// Class option whose meaning depends on ParID: a tracer, toxic or sediment class, a
		/// velocity component number, an ice type, or an offset that MapParameters adds to a base
		/// enum value.
		/// </summary>
		public int ClsID;
		/// <summary>
		/// Sub-option shared by several parameters: the unit or output choice in GetUnitOptions,
		/// the trailing field of the view code in SetParams, and both WQOption and ToxicOption in
		/// GetLayerOption.
		/// </summary>
		public int SubOpt;
		public float DOCutoff;
		/// <summary>
		/// View code string produced by SetParams from ParID and ClsID; GetViewParametersCode
		/// clears IsModelLoaded whenever the recomputed code differs from this value.
		/// </summary>
		public string ViewParID { get; set; }
		public int GrpID { get; set; }
		public float Ravg { get; set; }
		public int Index;
        public string Params { get; set; }
		public double Scale = 1.0;
		/// <summary>
		/// Image and export file names rebuilt by UpdateFileName; LoadExportedData reads
		/// FileExport.
		/// </summary>
		public string FileImage = "";
		public string FileExport = "";
		/// <summary>
		/// Comparison prefix (TS, CP, HF, VP, FX or CR) set by ReadFromFile and UpdateFileName and
		/// placed at the front of FileImage.
		/// </summary>
		public string Prefix = "";
		public string Layers = "";

        public double Elev;
        public Parameter.Parameter Parameter;
        public int bcType;
        /// <summary>
        /// Vertical-profile series: VPData holds observed profiles read by LoadVeticalProfileData
        /// and VPResult the model profiles from LoadModelResultVP; ExportCalibrationVPChart pairs
        /// them by position.
        /// </summary>
        public TimeseriesVPData VPData, VPResult;
        public TimeSeriesData Data;
        /// <summary>
        /// For FX stations, the flux series: per transect polyline a flow series and, when the
        /// parameter's output is OutputWC or OutputWQ, a mass-flux series (Type 1) and an
        /// average-concentration series (Type 2), in that order.
        /// </summary>
        public List<TimeSeriesData> FluxData;
        /// <summary>
        /// Model series for the station; when K is -6, ReadExistingData can give each point several
        /// values.
        /// </summary>
        public TimeSeriesData Result;
        public TimeSeriesData Depth;
        public ErrorStat Stats = new ErrorStat();
        public ErrorStat MinStats = new ErrorStat();
        public ErrorStat MaxStats = new ErrorStat();

        /// <summary>
        /// Comparison type; ReadFromFile dispatches on it to a section reader, and ReadExistingData
        /// and ExportCalibrationTimeSeries branch on FX and VP.
        /// </summary>
        public ComparisonType Type;
        
        /// <summary>
        /// Load and export state flags. IsLoadExported is set by ReadExistingData, IsDataExported
        /// by LoadExportedData, IsDataLoaded by the observation loaders, IsModelLoaded by
        /// LoadModelResultVP and FluxTool, and IsFluxLoaded by FluxTool.
        /// </summary>
        public bool IsLoadExported;
        public bool IsDataExported;
        public bool IsDataLoaded;
        public bool IsModelLoaded;
        public bool IsFluxLoaded;
        public bool UseIce;
        public bool isMessage = true;

        // for flux calibration stations
        public List<Polyline3D> FluxPoly;
        // for cruise
        public bool isCruiseUSGS;
        /// <summary>
        /// Read from the CruiseAverage key of CRCalib sections; the isCruiseUSGS flag above it
        /// comes from USGSFormat or CRDataType.
        /// </summary>
        public bool isCruiseAverage;
        // for HF Station
        public bool isHF;

        /// <summary>
        /// Set by the section readers from the Use key and cleared by MapParameters when no
        /// parameter resolves.
        /// </summary>
        public bool IsUsed { get; set; }
        /// <summary>
        /// Free text from the Info key (or the Date key for cruise stations); when K is -4 it names
        /// the boundary group that LocateBcGroupByName looks for.
        /// </summary>
        public string Info { get; set; }
        /// <summary>
        /// Path of the observed data file read by LoadObservationData and LoadVeticalProfileData.
        /// </summary>
        public string FileData { get; set; }
        /// <summary>
        /// Transect polyline file for FX stations, from Fxline or FXFile; CR sections store their
        /// raw CRDataType text here instead.
        /// </summary>
        public string FXLine { get; set; }
        public bool IsCruiseLoaded;

        public List<Cell> CruiseData, CruiseResult;
        /// <summary>
        /// Cached zero-based index (cell ID minus one) of the cell containing X,Y, filled by
        /// GetCellIdx or LoadModelResult; null means not yet located or cleared by a move.
        /// </summary>
        public int[] CellIdx;
        /// <summary>
        /// Name of the last polyline read by LoadFluxPoly.
        /// </summary>
        public string FluxID;
        public Cruise Cruise;
        public Output OutputHF;
        public OutputHF_HYD OutputHydHF;

        /// <summary>
        /// The default name counts from one: ID 0 gives Station_1 and ID 4 gives Station_5.
        /// </summary>
        public Station(int id = 0)
        {
            ID = id;
            Name = "Station_" + (id + 1);
        }

        /// <summary>
        /// Copies configuration field by field and then the loaded state through GetData. X and Y
        /// go through their setters, which on a changed value clear CellIdx and IsModelLoaded;
        /// GetData runs afterwards and so restores both from the source.
        /// </summary>
        public Station(Station stn)
        {
            ID = stn.ID;
            Name = stn.Name;
            X = stn.X;
            Y = stn.Y;
            Z = stn.Z;
            I = stn.I;
            J = stn.J;
            K = stn.K;
            L = stn.L;
            Ravg = stn.Ravg;
            GrpID = stn.GrpID;
            Type = stn.Type;
            Params = stn.Params;
            VarID = stn.VarID;
            ViewParID = stn.ViewParID;
            ParID = stn.ParID;
            Shift = stn.Shift;
            Scale = stn.Scale;
            Parameter = stn.Parameter;
            ClsID = stn.ClsID;
            Info = stn.Info;
            FileData = stn.FileData; // data file
            FXLine = stn.FXLine;
            Elev = stn.Elev;
            IsUsed = stn.IsUsed;
            Prefix = stn.Prefix;
            FileImage = stn.FileImage;
            FileExport = stn.FileExport;
            SubOpt = stn.SubOpt;
            DOCutoff = stn.DOCutoff;
            UseIce = stn.UseIce;

            GetData(stn);
        }

        /// <summary>
        /// Copies the loaded state from another station. Series, lists, cruise data and the HF
        /// output are assigned as references, so both stations see later changes to those objects;
        /// only the cell index goes through DeepClone.
        /// </summary>
        public void GetData(Station stn)
        {
            CruiseData = stn.CruiseData;
            CruiseResult = stn.CruiseResult;

            IsDataLoaded = stn.IsDataLoaded;
            IsModelLoaded = stn.IsModelLoaded;
            IsFluxLoaded = stn.IsFluxLoaded;
            IsLoadExported = stn.IsLoadExported;
            IsDataExported = stn.IsDataExported;
            IsCruiseLoaded = stn.IsCruiseLoaded;

            isHF = stn.isHF;
            isCruiseUSGS = stn.isCruiseUSGS;
            isCruiseAverage = stn.isCruiseAverage;
            FluxPoly = stn.FluxPoly;
            VPData = stn.VPData;
            VPResult = stn.VPResult;
            Data = stn.Data;
            FluxData = stn.FluxData;
            Result = stn.Result;
            Depth = stn.Depth;
            CellIdx = stn.CellIdx.DeepClone();
            FluxID = stn.FluxID;
            OutputHF = stn.OutputHF;
        }
		/// <summary>
		/// Writes a coordinate through its ref backing field. An unchanged value returns early so
		/// repeated assignments keep the cached cell; a real move drops CellIdx, forcing the next
		/// GetCellIdx or LoadModelResult to search the grid again, and clears IsModelLoaded so
		/// model series are reloaded.
		/// </summary>
		private void SetLocation(ref double coordinate, double value)
		{
			if (coordinate == value) { return; }
			coordinate = value;
			CellIdx = null;
			IsModelLoaded = false;
        }

        /// <summary>
        /// Wraps the station position in an Annotation whose Data refers back to this station and
        /// whose Text is the station name, so the annotation can be traced back to its station.
        /// </summary>
        public Annotation Location()
        {
            Annotation p = new Annotation(X, Y, Z);
            p.Data = this;
            p.Text = Name;
            return p;
        }


        /// <summary>
        /// Sets only the column and row; L and CellIdx are left as they were.
        /// </summary>
        public void SetCellIndices(int col, int row)
        {
            I = col;
            J = row;
        }

        /// <summary>
        /// Reads the TSCalib_&lt;index&gt; section; an empty or absent section leaves the station
        /// untouched. Keys ID, I, J, K, X, Y, Z, Class, Grp and FName are read by indexer, so a
        /// missing one throws into the catch below; the other keys are read only when present.
        /// </summary>
        public void ReadTSCalib(Model model, IniFile fi, int index)
        {
            try
            {
                Dictionary<string, string> keyvalue = new Dictionary<string, string>();
                keyvalue = fi.ReadSection("TSCalib_" + index.ToString());
                int varid = 0;
                if (keyvalue.Count > 0)
                {
                    ID = index;
                    Name = keyvalue["ID"];

                    // Each Parse call receives the current field value as its second argument.
                    I = keyvalue["I"].ParseInt(I);
                    J = keyvalue["J"].ParseInt(J);
                    K = keyvalue["K"].ParseInt(K);
                    // X and Y pass through their setters, so a changed position here also clears
                    // CellIdx and IsModelLoaded.
                    X = keyvalue["X"].ParseDbl(X);
                    Y = keyvalue["Y"].ParseDbl(Y);
                    Z = keyvalue["Z"].ParseDbl(Z);
                    if (keyvalue.ContainsKey("VarID"))
                    {
                        // The parsed integer is cast to the Parameters enum; a VarID present here
                        // makes ReadFromFile skip the legacy code mapping.
                        VarID = (Common.Enums.Parameters)keyvalue["VarID"].ParseInt(varid);
                    }
                    // Param supplies the legacy ParID code that MapParameters resolves when VarID
                    // is absent.
                    if (keyvalue.ContainsKey("Param")) { ParID = keyvalue["Param"].ParseInt(ParID); }
                    ClsID = keyvalue["Class"].ParseInt(ClsID);
                    if (keyvalue.ContainsKey("SubOpt")) { SubOpt = keyvalue["SubOpt"].ParseInt(SubOpt); }
                    if (keyvalue.ContainsKey("DOCutoff")) { DOCutoff = keyvalue["DOCutoff"].ParseFltSafe(DOCutoff); }
                    if (keyvalue.ContainsKey("UseIce")) { UseIce = keyvalue["UseIce"].ParseBool(UseIce); }
                    GrpID = keyvalue["Grp"].ParseInt(GrpID);
                    if (keyvalue.ContainsKey("RAvg")) Ravg = keyvalue["RAvg"].ParseFltSafe(Ravg);
                    // An integer Use value means used only when it equals 1, so "2" reads as
                    // false; non-integer text such as "true" goes through ParseBool.
                    if (keyvalue.ContainsKey("Use"))
                    {
                        int use;
                        if (int.TryParse(keyvalue["Use"].ToString(), out use))
                            IsUsed = (use == 1);
                        else
                            IsUsed = keyvalue["Use"].ParseBool(IsUsed);
                    }
                    FileData = keyvalue["FName"];
                    // Info is reset first so a section without it clears earlier text; when K is
                    // -4 it holds the boundary group name that LocateBcGroupByName matches.
                    Info = "";
                    if (keyvalue.ContainsKey("Info"))
                    {
                        Info = keyvalue["Info"];
                    }
                    // Layer codes are normalised before the -4 test: -1 becomes -6, -2 to -4 stay,
                    // and out-of-range layers become 0, so a file value of -4 still reaches
                    // LocateBcGroupByName.
                    K = ConvertLayerOpts(model.Grid.KC, K);
                    if (K == -4)
                    {
                        LocateBcGroupByName(model);
                    }
                    // Sub2Ind gives the cell ID for the file's I,J, kept when no cell contains
                    // X,Y.
                    L = model.Grid.Sub2Ind(I, J);
                    double x = X, y = Y;
                    foreach (Cell c in model.Grid.Cells)
                    {
                        if (c.Contains(x, y))
                        {
                            L = c.ID;
                            I = c.Col;
                            J = c.Row;
                            break;
                        }
                    }
                }
                // Clearing these locals does not affect the caller's dictionary or IniFile object.
                keyvalue = null;
                fi = null;
            }
            catch (Exception e)
            {
                // Any exception, including a missing required key, is reported in a dialog rather
                // than thrown, and fields assigned before it keep their new values.
                DialogService.Show(e.Message);
            }
        }

        /// <summary>
        /// Normalises a legacy layer option against the layer count KC. With KC = 5: 3 stays 3, 0
        /// stays 0, -1 becomes -6, -3 stays -3, while 7 or -5 both become 0.
        /// </summary>
        private int ConvertLayerOpts(int KC, int Layer)
        {
            switch (Layer)
            {
                case 0:
                    return 0;
                // -1 is translated to -6, the code ReadExistingData tests for its multi-value
                // result.
                case -1:
                    return -6;
                case -2:
                    return -2;
                case -3:
                    return -3;
                case -4:
                    return -4;
                // Any other value is either a real layer in 1..KC or falls back to 0.
                default:
                    if (Layer > 0 && Layer <= KC)
                        return Layer;
                    else
                        return 0;
            }
        }

        /// <summary>
        /// Reads the HFCalib_&lt;index&gt; section with the same layout as TSCalib, except that
        /// Param and RAvg are also read by indexer and SubOpt and DOCutoff are not read. There is
        /// no try/catch here, so a missing required key propagates to the caller.
        /// </summary>
        public void ReadHFCalib(Model model, IniFile fi, int index)
        {
            Dictionary<string, string> keyvalue = new Dictionary<string, string>();
            keyvalue = fi.ReadSection("HFCalib_" + index.ToString());
            int varid = 0;
            if (keyvalue.Count > 0)
            {
                ID = index;
                Name = keyvalue["ID"];

                I = keyvalue["I"].ParseInt(I);
                J = keyvalue["J"].ParseInt(J);
                K = keyvalue["K"].ParseInt(K);
                X = keyvalue["X"].ParseDbl(X);
                Y = keyvalue["Y"].ParseDbl(Y);
                Z = keyvalue["Z"].ParseDbl(Z);
                // Param is required here, unlike in TSCalib where it is optional.
                ParID = keyvalue["Param"].ParseInt(ParID);
                if (keyvalue.ContainsKey("VarID"))
                {
                    VarID = (Common.Enums.Parameters)keyvalue["VarID"].ParseInt(varid);
                }
                ClsID = keyvalue["Class"].ParseInt(ClsID);
                GrpID = keyvalue["Grp"].ParseInt(GrpID);
                Ravg = keyvalue["RAvg"].ParseFltSafe(Ravg);
                if (keyvalue.ContainsKey("UseIce")) { UseIce = keyvalue["UseIce"].ParseBool(UseIce); }
                if (keyvalue.ContainsKey("Use"))
                {
                    int use;
                    if (int.TryParse(keyvalue["Use"].ToString(), out use))
                        IsUsed = (use == 1);
                    else
                        IsUsed = keyvalue["Use"].ParseBool(IsUsed);
                }
                FileData = keyvalue["FName"];
                Info = "";
                if (keyvalue.ContainsKey("Info"))
                {
                    Info = keyvalue["Info"];
                }
                // L is set from I,J before K is normalised; neither step reads the other's result,
                // so the order does not change the outcome.
                L = model.Grid.Sub2Ind(I, J);
                K = ConvertLayerOpts(model.Grid.KC, K);
                if (K == -4)
                {
                    LocateBcGroupByName(model);
                }
                double x = X, y = Y;
                foreach (Cell c in model.Grid.Cells)
                {
                    if (c.Contains(x, y))
                    {
                        L = c.ID;
                        I = c.Col;
                        J = c.Row;
                        break;
                    }
                }
            }
            keyvalue = null;
            fi = null;
        }

        /// <summary>
        /// Reads the VPCalib_&lt;index&gt; section. It carries no K or Z: the layer is forced to
        /// the KC argument. ID, I, J, X, Y, Class, Use and FName are read by indexer and must be
        /// present; VarID, Param, SubOpt, DOCutoff, UseIce and Grp are optional.
        /// </summary>
        public void ReadVPCalib(Model model, IniFile fi, int index, int KC)
        {
            Dictionary<string, string> keyvalue = new Dictionary<string, string>();
            keyvalue = fi.ReadSection("VPCalib_" + index.ToString());
            int varid = 0;
            if (keyvalue.Count == 0) return;

            ID = index;
            Name = keyvalue["ID"];

            I = keyvalue["I"].ParseInt(I);
            J = keyvalue["J"].ParseInt(J);
            X = keyvalue["X"].ParseDbl(X);
            Y = keyvalue["Y"].ParseDbl(Y);
            if (keyvalue.ContainsKey("VarID"))
            {
                VarID = (Common.Enums.Parameters)keyvalue["VarID"].ParseInt(varid);
            }
            if (keyvalue.ContainsKey("Param")) { ParID = keyvalue["Param"].ParseInt(ParID); }
            ClsID = keyvalue["Class"].ParseInt(ClsID);
            if (keyvalue.ContainsKey("SubOpt")) { SubOpt = keyvalue["SubOpt"].ParseInt(SubOpt); }
            if (keyvalue.ContainsKey("DOCutoff")) { DOCutoff = keyvalue["DOCutoff"].ParseFltSafe(DOCutoff); }
            if (keyvalue.ContainsKey("UseIce")) { UseIce = keyvalue["UseIce"].ParseBool(UseIce); }
            if (keyvalue.ContainsKey("Grp")) { GrpID = keyvalue["Grp"].ParseInt(GrpID); }
            int use;
            if (int.TryParse(keyvalue["Use"].ToString(), out use))
                IsUsed = (use == 1);
            else
                IsUsed = keyvalue["Use"].ParseBool(IsUsed);
            FileData = keyvalue["FName"];
            // K takes the KC argument; ReadFromFile passes model.Grid.KC, so with 8 layers K
            // becomes 8 and ConvertLayerOpts below keeps it, as 8 lies within 1..KC.
            K = KC;
            L = model.Grid.Sub2Ind(I, J);
            double x = X, y = Y;
            foreach (Cell c in model.Grid.Cells)
            {
                if (c.Contains(x, y))
                {
                    L = c.ID;
                    I = c.Col;
                    J = c.Row;
                    break;
                }
            }
            keyvalue = null;
            // Normalisation comes last here, after the cell search; a KC argument larger than the
            // grid's layer count turns into 0.
            K = ConvertLayerOpts(model.Grid.KC, K);
            fi = null;
        }

        /// <summary>
        /// Reads the FXCalib_&lt;index&gt; section for a flux station. It has no position keys, and
        /// ID, Param, Class, Use, FName, Z, Info, RAvg and Grp are read by indexer. K is not read,
        /// so ConvertLayerOpts normalises whatever K already held, 0 on a new station.
        /// </summary>
        public void ReadFXCalib(Model model, IniFile fi, int index)
        {
            int varid = 0;
            Dictionary<string, string> keyvalue = new Dictionary<string, string>();
            keyvalue = fi.ReadSection("FXCalib_" + index.ToString());
            if (keyvalue.Count == 0) return;

            ID = index;
            Name = keyvalue["ID"];
            if (keyvalue.ContainsKey("VarID"))
            {
                VarID = (Common.Enums.Parameters)keyvalue["VarID"].ParseInt(varid);
            }
            ParID = keyvalue["Param"].ParseInt(ParID);
            ClsID = keyvalue["Class"].ParseInt(ClsID);
            if (keyvalue.ContainsKey("UseIce")) { UseIce = keyvalue["UseIce"].ParseBool(UseIce); }
            int use;
            if (int.TryParse(keyvalue["Use"].ToString(), out use))
                IsUsed = (use == 1);
            else
                IsUsed = keyvalue["Use"].ParseBool(IsUsed);
            FileData = keyvalue["FName"];

            // Fxline wins when both keys exist; with neither, FXLine keeps its previous value.
            if (keyvalue.ContainsKey("Fxline"))
                FXLine = keyvalue["Fxline"];
            else if (keyvalue.ContainsKey("FXFile"))
                FXLine = keyvalue["FXFile"];

            Z = keyvalue["Z"].ParseDblSafe(Z);
            Info = keyvalue["Info"];
            Ravg = keyvalue["RAvg"].ParseFltSafe(Ravg);
            GrpID = keyvalue["Grp"].ParseInt(GrpID);
            keyvalue = null;
            K = ConvertLayerOpts(model.Grid.KC, K);
            fi = null;
        }

		/// <summary>
		/// Reads the CRCalib_&lt;index&gt; section for a cruise station. Every key except Use is
		/// optional and leaves its field unchanged when absent. The data format flag comes from
		/// USGSFormat when present, else from CRDataType; CRDataType's raw text is also kept in
		/// FXLine, and Date is kept in Info.
		/// </summary>
		public void ReadCRCalib(Model model, IniFile fi, int index)
		{
			Dictionary<string, string> keyvalue = new Dictionary<string, string>();
			int varid = 0;
			keyvalue = fi.ReadSection("CRCalib_" + index.ToString());
			if (keyvalue.Count == 0) return;

			ID = index;
			if (keyvalue.ContainsKey("ID"))
			{
				Name = keyvalue["ID"];
			}
			if (keyvalue.ContainsKey("VarID"))
			{
				VarID = (Common.Enums.Parameters)keyvalue["VarID"].ParseInt(varid);
			}
			if (keyvalue.ContainsKey("Param")) { ParID = keyvalue["Param"].ParseInt(ParID); }
			if (keyvalue.ContainsKey("Class")) { ClsID = keyvalue["Class"].ParseInt(ClsID); }
			if (keyvalue.ContainsKey("UseIce")) { UseIce = keyvalue["UseIce"].ParseBool(UseIce); }
			if (keyvalue.ContainsKey("Grp")) { GrpID = keyvalue["Grp"].ParseInt(GrpID); }
			if (keyvalue.ContainsKey("I")) { I = keyvalue["I"].ParseInt(I); }
			if (keyvalue.ContainsKey("J")) { J = keyvalue["J"].ParseInt(J); }
			if (keyvalue.ContainsKey("X")) { X = keyvalue["X"].ParseDbl(X); }
			if (keyvalue.ContainsKey("Y")) { Y = keyvalue["Y"].ParseDbl(Y); }
			int use;
			if (int.TryParse(keyvalue["Use"].ToString(), out use))
				IsUsed = (use == 1);
			else
				IsUsed = keyvalue["Use"].ParseBool(IsUsed);
			// USGSFormat is a boolean and takes priority over CRDataType.
			if (keyvalue.ContainsKey("USGSFormat"))
				isCruiseUSGS = keyvalue["USGSFormat"].ParseBool(isCruiseUSGS);
			else if (keyvalue.ContainsKey("CRDataType"))
			{
				// varid is reused for the CRDataType number; only a value read as 1 marks the
				// cruise as USGS format, so 1 gives true and 2 or 3 give false.
				varid = keyvalue["CRDataType"].ParseInt(2);
				isCruiseUSGS = (varid == 1);
			}
			if (keyvalue.ContainsKey("CruiseAverage"))
				isCruiseAverage = keyvalue["CruiseAverage"].ParseBool(isCruiseAverage);
			if (keyvalue.ContainsKey("FName"))
			{
				FileData = keyvalue["FName"];
			}
			if (keyvalue.ContainsKey("CRDataType"))
			{
				FXLine = keyvalue["CRDataType"];
			}
			if (keyvalue.ContainsKey("Date"))
			{
				Info = keyvalue["Date"];
			}
			if (keyvalue.ContainsKey("K"))
			{
				K = keyvalue["K"].ParseInt(K);
			}
			// Same placement as the other readers: Sub2Ind fallback, layer normalisation, then the
			// containing-cell search, which overrides I, J and L.
			L = model.Grid.Sub2Ind(I, J);
			K = ConvertLayerOpts(model.Grid.KC, K);
			double x = X, y = Y;
			foreach (Cell c in model.Grid.Cells)
			{
				if (c.Contains(x, y))
				{
					L = c.ID;
					I = c.Col;
					J = c.Row;
					break;
				}
			}
			keyvalue = null;
			fi = null;
		}
		/// <summary>
		/// Entry point for loading a station from the project file. The comparison type selects the
		/// section reader, with CP sharing the TS reader. Stations without a VarID then go through
		/// the legacy conversion and MapParameters and get ViewParID from SetParams; stations with
		/// a VarID go through HandleSpecialCases, which derives ParID, ClsID and ViewParID from it.
		/// UpdateFileName runs last because the names include the resolved parameter.
		/// </summary>
		public void ReadFromFile(Model model, int index, IniFile fi, ComparisonType type = ComparisonType.TS)
        {
            Type = type;
            switch (Type)
            {
                case ComparisonType.TS:
                case ComparisonType.CP:
                    ReadTSCalib(model, fi, index);
                    // CP and TS read the same section and differ only in this prefix.
                    Prefix = Type == ComparisonType.CP ? "CP" : "TS";
                    break;
                case ComparisonType.HF:
                    ReadHFCalib(model, fi, index);
                    Prefix = "HF";
                    break;
                case ComparisonType.VP:
                    ReadVPCalib(model, fi, index, model.Grid.KC);
                    Prefix = "VP";
                    break;
                case ComparisonType.FX:
                    ReadFXCalib(model, fi, index);
                    Prefix = "FX";
                    break;
                case ComparisonType.CR:
                    ReadCRCalib(model, fi, index);
                    Prefix = "CR";
                    break;
            }

            // For an FX station with ParID 0 or -1 or no VarID, this sets FlowFM now, so such a
            // station takes the HandleSpecialCases branch below.
            HandleFXType(model);

            // VarID 0 means the section gave only the legacy Param and Class codes.
            if (VarID == 0)
            {
                // The conversion must precede MapParameters because it rewrites ParID and ClsID
                // from older project files before they are mapped.
                ConvertParamCode(model);
                MapParameters(model);
                HandleFXType(model);
                // ViewParID is built from the possibly rewritten codes, for example ParID 10 with
                // ClsID 2 gives "12".
                ViewParID = SetParams(ParID, ClsID);
            }
            else
            {
                // With VarID known, ParID and ClsID are derived from it instead of the other way
                // round.
                HandleSpecialCases(model);
            }

            UpdateFileName(Type);
        }

        /// <summary>
        /// Gives FX stations a usable flow parameter: when VarID is unset or ParID is 0 or -1, the
        /// station is switched to FlowFM with the legacy pair ParID 10, ClsID 7, the same pair
        /// MapParameters maps back to FlowFM. Other comparison types return at once.
        /// </summary>
        private void HandleFXType(Model model)
        {
            if (Type != ComparisonType.FX)
                return;
            if (ParID == 0 || ParID == -1 || VarID == 0)
            {
                VarID = Common.Enums.Parameters.FlowFM;
                Parameter = model.GetParameter(Common.Enums.Parameters.FlowFM);
                ParID = 10;
                ClsID = 7;
            }
        }

        /// <summary>
        /// Resolves a station whose section gave a VarID. PhytoBlmFrac is first replaced by
        /// PhytoSolAvailFrac with class 0 and sub-option 1, so the lookup, the view code and later
        /// unit handling all use the replacement. GetViewParametersCode then writes the matching
        /// ParID, ClsID and ViewParID.
        /// </summary>
        private void HandleSpecialCases(Model model)
        {
            if (VarID == Common.Enums.Parameters.PhytoBlmFrac)
            {
                VarID = Common.Enums.Parameters.PhytoSolAvailFrac;
                ClsID = 0;
                SubOpt = 1;
            }

            // A VarID that the model does not provide leaves Parameter null; UpdateFileName then
            // names files from the enum description.
            Parameter = model.GetParameter(VarID);
            GetViewParametersCode(model);
            if ((Type == ComparisonType.FX) && (VarID == Common.Enums.Parameters.FlowFM))
            {
                ParID = 10;
                ClsID = 7;
            }
        }

        /// <summary>
        /// Rewrites legacy codes from project files older than version 10; newer projects pass
        /// through unchanged. Only ParID 14 and ParID 8 are touched, and the ParID 8 rules are
        /// tested in order with early returns, so the first matching rule decides.
        /// </summary>
        private void ConvertParamCode(Model model)
        {
            // ParID 14 always gets ClsID 1, which MapParameters maps to Ice.
            if (model.ProjEEVer < 10f && ParID == 14)
                ClsID = 1;
            if (model.ProjEEVer < 10f && ParID == 8)
            {
                // ClsID 55 becomes ParID 800, ClsID 4, SubOpt 1; the resulting ClsID 4 matches
                // none of the later tests, so nothing else changes.
                if (ClsID == 55)
                {
                    ParID = 800;
                    ClsID = 4;
                    SubOpt = 1;
                }
                // ClsID 56 or 59 keeps ParID 8 but becomes class 0.
                if (ClsID == 56 || ClsID == 59)
                {
                    ClsID = 0;
                    return;
                }
                // ClsID 26 becomes ParID 800 with class 0 and SubOpt 1.
                if (ClsID == 26 || ClsID == 56)
                {
                    ParID = 800;
                    ClsID = 0;
                    SubOpt = 1;
                    return;
                }
                // Other classes accepted by IsBetween(23, 65) shift up by one, for example 30
                // becomes 31.
                if (((double)ClsID).IsBetween(23, 65))
                {
                    ClsID++; // ClsID from 24 to 66
                    return;
                }
                // Classes accepted by IsBetween(96, 99) move to ParID 9 with the offset removed:
                // 97 becomes ParID 9, ClsID 1.
                if (((double)ClsID).IsBetween(96, 99))
                {
                    ClsID -= 96;
                    ParID = 9;
                    return;
                }
                // Classes accepted by IsBetween(1, 3), and class 22, move to ParID 8000; 22 then
                // becomes the last phytoplankton class index when that list exists, so 4 classes
                // give ClsID 3.
                if (((double)ClsID).IsBetween(1, 3) || ClsID == 22)
                {
                    ParID = 8000;
                    if (ClsID == 22 && model.WQModule.SubModules.Phyto != null && model.WQModule.SubModules.Phyto.Classes != null)
                        ClsID = model.WQModule.SubModules.Phyto.Classes.Count - 1;
                }
            }
        }

        /// <summary>
        /// Builds FileImage and FileExport from the prefix, the three-digit ID, the station name
        /// and the parameter name. With ID 7, Name "Gauge", Parameter "Salinity" and no split, the
        /// image name is "TS007_Gauge_Salinity" followed by PlotSuffix and PlotExtention, then
        /// passed through SanitizeFileName.
        /// </summary>
        public void UpdateFileName(ComparisonType Calitype, string split = "")
        {
            switch (Calitype)
            {
                case ComparisonType.TS:
                case ComparisonType.CP:
                    Prefix = Calitype == ComparisonType.CP ? "CP" : "TS";
                    break;
                case ComparisonType.HF:
                    Prefix = "HF";
                    break;
                case ComparisonType.VP:
                    Prefix = "VP";
                    break;
                case ComparisonType.FX:
                    Prefix = "FX";
                    break;
                case ComparisonType.CR:
                    Prefix = "CR";
                    break;
            }
            // Without a parameter the name falls back to the VarID description, and stays "None"
            // only when VarID is also 0.
            string name = Parameter == null ? "None" : Parameter.Name;
            if (Parameter == null && VarID != 0)
            {
                name = VarID.GetDescription();
            }
            name = name + split + FileEE.PlotSuffix;
            // CP stations export under a TS-prefixed .dat name while their image keeps the CP
            // prefix, so the export name equals that of a TS station with the same ID, name and
            // parameter.
            if (Calitype == ComparisonType.CP)
            {
                FileExport = string.Format("{0}{1:D3}_{2}_{3}{4}", "TS", ID, Name, name, ".dat");
                FileExport = Utilities.SanitizeFileName(FileExport);
                FileImage = string.Format("{0}{1:D3}_{2}_{3}{4}", Prefix, ID, Name, name, FileEE.PlotExtention);
                FileImage = Utilities.SanitizeFileName(FileImage);
            }
            else
            {
                // For other types the export name is the sanitised image name with its extension
                // swapped for .dat.
                FileImage = string.Format("{0}{1:D3}_{2}_{3}{4}", Prefix, ID, Name, name, FileEE.PlotExtention);
                FileImage = Utilities.SanitizeFileName(FileImage);
                FileExport = Path.ChangeExtension(FileImage, ".dat");
            }
        }

        /// <summary>
        /// Applies one base date to the observed, model and depth series; all three must be
        /// non-null or the call throws.
        /// </summary>
        public void SetBaseDate(DateTime d)
		{
			Data.BaseDate = d;
			Result.BaseDate = d;
			Depth.BaseDate = d;
		}

        /// <summary>
        /// Passes the stored m_model, so a mapping method or FluxTool must have run first to set
        /// it.
        /// </summary>
        public string GetParamName(bool isCls = false)
        {
            return Calibration.GetParName(m_model, this, true, isCls);
        }

        /// <summary>
        /// Maps the legacy ParID/ClsID codes to VarID and looks up the model Parameter. VarID and
        /// Parameter are cleared first, so a code with no match, or a module switched off, leaves
        /// both empty. With no parameter found it marks the station unused and returns false,
        /// unless isLoadExisting is true, in which case IsUsed is left alone and true is returned.
        /// </summary>
        public bool MapParameters(Model model, bool isLoadExisting = false)
        {
            m_model = model;
            DateTime baseDate = model.JsonInputData.RunControl.Timing.BaseDate;

            VarID = 0;
            Parameter = null;
            Common.Enums.Parameters varid = 0;

            switch (ParID)
            {
                case -1:
                    VarID = Common.Enums.Parameters.Shear;
                    Parameter = model.GetParameter(Common.Enums.Parameters.Shear);
                    break;
                case 0:
                    VarID = Common.Enums.Parameters.Waves;
                    Parameter = model.GetParameter(Common.Enums.Parameters.Waves);
                    break;
                case 1:
					VarID = Common.Enums.Parameters.Temperature;
                    Parameter = model.GetParameter(Common.Enums.Parameters.Temperature);
                    break;
                case 2:
					VarID = Common.Enums.Parameters.Salinity;
                    Parameter = model.GetParameter(Common.Enums.Parameters.Salinity);
                    break;
                case 3:
					VarID = Common.Enums.Parameters.Tracer;
                    Parameter = model.GetParameter(Common.Enums.Parameters.Tracer);
                    // Tracer classes are clamped into 1..ClassCount when the model has tracers:
                    // with 3 classes, 0 becomes 1 and 5 becomes 3.
                    if (ClsID <= 0 && model.TracerModule.ClassCount > 0)
                        ClsID = 1;
                    if (ClsID > model.TracerModule.ClassCount && model.TracerModule.ClassCount > 0)
                        ClsID = model.TracerModule.ClassCount;
                    break;
                case 5:
                    // Toxic is chosen only for a class within 0..the ChemFate class count; SubOpt
                    // is reset to 0 whenever IsBetween(0, 7) rejects it, whatever the class.
                    if (ClsID >= 0 && ClsID <= model.ChemFate.Classes.Count)
                    {
						VarID = Common.Enums.Parameters.Toxic;
                        Parameter = model.GetParameter(Common.Enums.Parameters.Toxic);
                    }
                    if (((double)SubOpt).IsBetween(0, 7) == false)
                        SubOpt = 0;
                    break;
                case 6:
                    // Class 0 selects ToxicSediment, classes 1..NSED the SandSedimentLayer and the
                    // next NSND classes the MudSedimentLayer. With NSED 2 and NSND 3, class 2
                    // gives SandSedimentLayer and class 4 MudSedimentLayer. A class past NSED +
                    // NSND keeps VarID ToxicSediment with Parameter null.
                    if (ClsID >= 0 && ClsID <= model.SedimentModule.Classes.Count)
                    {
						VarID = Common.Enums.Parameters.ToxicSediment;
                        if (ClsID == 0)
                        {
							VarID = Common.Enums.Parameters.ToxicSediment;
                            Parameter = model.GetParameter(Common.Enums.Parameters.ToxicSediment);
                        }
                        else if (ClsID > 0 && ClsID <= m_model.NSED)
                        {
							VarID = Common.Enums.Parameters.SandSedimentLayer;
                            Parameter = model.GetParameter(Common.Enums.Parameters.SandSedimentLayer);
                        }
                        else if (ClsID > m_model.NSED && ClsID <= m_model.NSED + m_model.NSND)
                        {
							VarID = Common.Enums.Parameters.MudSedimentLayer;
                            Parameter = model.GetParameter(Common.Enums.Parameters.MudSedimentLayer);
                        }
                    }
                    break;
                // ParID 60, 61 and 62 name the three bed parameters directly, with no class check;
                // GetViewParametersCode produces these codes.
                case 60:
					VarID = Common.Enums.Parameters.ToxicSediment;
                    Parameter = model.GetParameter(Common.Enums.Parameters.ToxicSediment);
                    break;
                case 61:
					VarID = Common.Enums.Parameters.SandSedimentLayer;
                    Parameter = model.GetParameter(Common.Enums.Parameters.SandSedimentLayer);
                    break;
                case 62:
					VarID = Common.Enums.Parameters.MudSedimentLayer;
                    Parameter = model.GetParameter(Common.Enums.Parameters.MudSedimentLayer);
                    break;
                case 8:
                    // Water-quality codes map only when that module is on; otherwise VarID and
                    // Parameter stay cleared.
                    if (model.IsWaterQualityOn == false) break;
                    varid = (Common.Enums.Parameters)0;
                    // Classes 1..65 map to enum value ClsID + 1700, so 12 gives 1712; any other
                    // class looks up enum value 0.
                    if (ClsID > 0 && ClsID <= 65)
                    {
                        varid = (Common.Enums.Parameters)(ClsID + 1700);
                    }
					VarID = varid;
                    Parameter = model.GetParameter(varid);
                    break;
                case 9:
                    if (model.IsWaterQualityOn == false) break;
                    // No class range check here: the enum value is ClsID + 1802, so class 1 gives
                    // 1803; GetViewParametersCode reverses this for 1801..1805.
                    varid = (Common.Enums.Parameters)(ClsID + 1802);
					VarID = varid;
					Parameter = model.GetParameter(varid);
                    break;
                case 10:
                    // Class numbers 1 to 7 pick Velocity_X, Velocity_Y, Velocity_Z, VELMAG,
                    // SpeedNorm, VelocityDirection and FlowFM in that order; any other class falls
                    // back to Velocity_X.
                    if (ClsID == 1)
                    {
						VarID = Common.Enums.Parameters.Velocity_X;
                        Parameter = model.GetParameter(Common.Enums.Parameters.Velocity_X);
                    }
                    else if (ClsID == 2)
                    {
						VarID = Common.Enums.Parameters.Velocity_Y;
                        Parameter = model.GetParameter(Common.Enums.Parameters.Velocity_Y);
                    }
					else if (ClsID == 3)
					{
						VarID = Common.Enums.Parameters.Velocity_Z;
						Parameter = model.GetParameter(Common.Enums.Parameters.Velocity_Z);
					}
					else if (ClsID == 4)
					{
						VarID = Common.Enums.Parameters.VELMAG;
						Parameter = model.GetParameter(Common.Enums.Parameters.VELMAG);
					}
					else if (ClsID == 5)
					{
						VarID = Common.Enums.Parameters.SpeedNorm;
						Parameter = model.GetParameter(Common.Enums.Parameters.SpeedNorm);
					}
					else if (ClsID == 6)
					{
						VarID = Common.Enums.Parameters.VelocityDirection;
						Parameter = model.GetParameter(Common.Enums.Parameters.VelocityDirection);
					}
					else if (ClsID == 7)
					{
						VarID = Common.Enums.Parameters.FlowFM;
						Parameter = model.GetParameter(Common.Enums.Parameters.FlowFM);
					}
					else
					{
						VarID = Common.Enums.Parameters.Velocity_X;
						Parameter = model.GetParameter(Common.Enums.Parameters.Velocity_X);
					}
					break;
                case 14:
                    // Only classes 1 and 2 resolve, to Ice and FrazilIce; other classes leave the
                    // station unresolved.
                    if (ClsID == 1)
                    {
						VarID = Common.Enums.Parameters.Ice;
                        Parameter = model.GetParameter(Common.Enums.Parameters.Ice);
                    }
                    else if (ClsID == 2)
                    {
						VarID = Common.Enums.Parameters.FrazilIce;
                        Parameter = model.GetParameter(Common.Enums.Parameters.FrazilIce);
                    }
                    break;
                case 18:
                    // Diagenesis output uses ClsID + 2200; flux output uses ClsID + 2250, so class
                    // 55 gives 2305, the inverse of GetViewParametersCode's VarID - 2300 + 50.
                    // With neither on, enum value 0 is looked up.
                    if (model.IsDiagenesisOn)
                    {
                        varid = (Common.Enums.Parameters)(ClsID + 2200);
                    }
                    else if (model.IsFluxOn)
                    {
                        varid = (Common.Enums.Parameters)(ClsID + 2300 - 50);
                    }
					VarID = varid;
                    Parameter = model.GetParameter(varid);
                    break;
                case 800:
                    if (model.IsWaterQualityOn == false) break;
                    // Phytoplankton-based codes need the class list to exist and accept classes
                    // from -2 up to its count.
                    if (model.WQModule.SubModules.Phyto != null && model.WQModule.SubModules.Phyto.Classes != null)
                    {
                        if (ClsID >= -2 && ClsID <= model.WQModule.SubModules.Phyto.Classes.Count)
                        {
							VarID = Common.Enums.Parameters.PhytoSolAvailFrac;
                            Parameter = model.GetParameter(Common.Enums.Parameters.PhytoSolAvailFrac);
                        }
                    }
                    break;
                case 801:
                    if (model.IsWaterQualityOn == false) break;
                    if (model.WQModule.SubModules.Phyto != null && model.WQModule.SubModules.Phyto.Classes != null)
                    {
                        if (ClsID >= -2 && ClsID <= model.WQModule.SubModules.Phyto.Classes.Count)
                        {
							VarID = Common.Enums.Parameters.GrowthLimitationNitrogen;
                            Parameter = model.GetParameter(Common.Enums.Parameters.GrowthLimitationNitrogen);
                        }
                    }
                    break;
                case 802:
                    if (model.IsWaterQualityOn == false) break;
                    if (model.WQModule.SubModules.Phyto != null && model.WQModule.SubModules.Phyto.Classes != null)
                    {
                        // ParID 802 starts its accepted class range at 0 rather than -2.
                        if (ClsID >= 0 && ClsID <= model.WQModule.SubModules.Phyto.Classes.Count)
                        {
							VarID = Common.Enums.Parameters.GrowthLimFacRNitrogen;
                            Parameter = model.GetParameter(Common.Enums.Parameters.GrowthLimFacRNitrogen);
                        }
                    }
                    break;
                case 803:
                    if (model.IsWaterQualityOn == false) break;
                    if (model.WQModule.SubModules.Zoop != null && model.WQModule.SubModules.Zoop.Classes != null)
                    {
                        // Zooplankton carbon accepts classes from -1 up to the zooplankton class
                        // count.
                        if (ClsID >= -1 && ClsID <= model.WQModule.SubModules.Zoop.Classes.Count)
                        {
							VarID = Common.Enums.Parameters.ZooplanktonCarbon;
                            Parameter = model.GetParameter(Common.Enums.Parameters.ZooplanktonCarbon);
                        }
                    }
                    break;
                case 1200:
                    // Bedrock-related outputs are chosen by classes 1 to 4; any other class leaves
                    // the station unresolved.
                    if (ClsID == 1)
                    {
						VarID = Common.Enums.Parameters.BedrockElevation;
                        Parameter = model.GetParameter(Common.Enums.Parameters.BedrockElevation);
                    }
                    else if (ClsID == 2)
                    {
						VarID = Common.Enums.Parameters.WaterDepUsingBedrockElevation;
                        Parameter = model.GetParameter(Common.Enums.Parameters.WaterDepUsingBedrockElevation);
                    }
                    else if (ClsID == 3)
                    {
						VarID = Common.Enums.Parameters.BedElevUsingBedrockElevation;
                        Parameter = model.GetParameter(Common.Enums.Parameters.BedElevUsingBedrockElevation);
                    }
                    else if (ClsID == 4)
                    {
						VarID = Common.Enums.Parameters.BedShearUsingUsingBedrockElevation;
                        Parameter = model.GetParameter(Common.Enums.Parameters.BedShearUsingUsingBedrockElevation);
                    }
                    break;
                default:
                    // Any other code is an enum value offset by 1000: ParID 1023 looks up enum
                    // value 23. This is the inverse of GetViewParametersCode's fallback ParID =
                    // 1000 + VarID.
                    varid = (Common.Enums.Parameters)(ParID - 1000);
					VarID = varid;
					Parameter = model.GetParameter(varid);
                    break;
            }
            // isLoadExisting keeps the station in use even when no parameter matched.
            if (Parameter == null && isLoadExisting == false)
            {
                IsUsed = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the same ParID/ClsID mapping as MapParameters but only into locals, to report
        /// whether the model has a matching parameter; VarID and Parameter are not changed. It
        /// still stores m_model, clamps a tracer ClsID and resets an out-of-range SubOpt for ParID
        /// 5. Unlike MapParameters, ClsID 7 under ParID 10 falls to the Velocity_X branch here, and
        /// isLoadExisting only turns a miss into true.
        /// </summary>
        public bool CheckParameters(Model model, bool isLoadExisting = false)
        {
            m_model = model;
            Common.Enums.Parameters varid = 0;
            Parameter.Parameter par = null;
            Common.Enums.Parameters parID = 0;
            switch (ParID)
            {
                case -1:
                    varid = Common.Enums.Parameters.Shear;
                    par = model.GetParameter(Common.Enums.Parameters.Shear);
                    break;
                case 0:
                    varid = Common.Enums.Parameters.Waves;
                    par = model.GetParameter(Common.Enums.Parameters.Waves);
                    break;
                case 1:
					varid = Common.Enums.Parameters.Temperature;
                    par = model.GetParameter(Common.Enums.Parameters.Temperature);
                    break;
                case 2:
					varid = Common.Enums.Parameters.Salinity;
                    par = model.GetParameter(Common.Enums.Parameters.Salinity);
                    break;
                case 3:
					varid = Common.Enums.Parameters.Tracer;
                    par = model.GetParameter(Common.Enums.Parameters.Tracer);
                    if (ClsID <= 0 && model.TracerModule.ClassCount > 0)
                        ClsID = 1;
                    if (ClsID > model.TracerModule.ClassCount && model.TracerModule.ClassCount > 0)
                        ClsID = model.TracerModule.ClassCount;
                    break;
                case 5:
                    if (ClsID >= 0 && ClsID <= model.ChemFate.Classes.Count)
                    {
						varid = Common.Enums.Parameters.Toxic;
                        par = model.GetParameter(Common.Enums.Parameters.Toxic);
                    }
                    if (((double)SubOpt).IsBetween(0, 7) == false)
                        SubOpt = 0;
                    break;
                case 6:
                    if (ClsID >= 0 && ClsID <= model.SedimentModule.Classes.Count)
                    {
						varid = Common.Enums.Parameters.ToxicSediment;
                        if (ClsID == 0)
                        {
							varid = Common.Enums.Parameters.ToxicSediment;
                            par = model.GetParameter(Common.Enums.Parameters.ToxicSediment);
                        }
                        else if (ClsID > 0 && ClsID <= m_model.NSED)
                        {
							varid = Common.Enums.Parameters.SandSedimentLayer;
                            par = model.GetParameter(Common.Enums.Parameters.SandSedimentLayer);
                        }
                        else if (ClsID > m_model.NSED && ClsID <= m_model.NSED + m_model.NSND)
                        {
							varid = Common.Enums.Parameters.MudSedimentLayer;
                            par = model.GetParameter(Common.Enums.Parameters.MudSedimentLayer);
                        }
                    }
                    break;
                case 60:
                    par = model.GetParameter(Common.Enums.Parameters.ToxicSediment);
                    break;
                case 61:
                    par = model.GetParameter(Common.Enums.Parameters.SandSedimentLayer);
                    break;
                case 62:
                    par = model.GetParameter(Common.Enums.Parameters.MudSedimentLayer);
                    break;
                case 8:
                    if (model.IsWaterQualityOn == false) break;
                    parID = (Common.Enums.Parameters)0;
                    if (ClsID > 0 && ClsID <= 65)
                    {
                        parID = (Common.Enums.Parameters)(ClsID + 1700);
                    }
                    varid = parID;
                    par = model.GetParameter(parID);
                    break;
                case 9:
                    if (model.IsWaterQualityOn == false) break;
                    parID = (Common.Enums.Parameters)(ClsID + 1802);
                    varid = parID;
                    par = model.GetParameter(parID);
                    break;
                case 10:
                    if (ClsID == 1)
                    {
						varid = Common.Enums.Parameters.Velocity_X;
                        par = model.GetParameter(Common.Enums.Parameters.Velocity_X);
                    }
                    else if (ClsID == 2)
                    {
						varid = Common.Enums.Parameters.Velocity_Y;
                        par = model.GetParameter(Common.Enums.Parameters.Velocity_Y);
                    }
					else if (ClsID == 3)
					{
						varid = Common.Enums.Parameters.Velocity_Z;
						par = model.GetParameter(Common.Enums.Parameters.Velocity_Z);
					}
					else if (ClsID == 4)
					{
						varid = Common.Enums.Parameters.VELMAG;
						par = model.GetParameter(Common.Enums.Parameters.VELMAG);
					}
					else if (ClsID == 5)
					{
						varid = Common.Enums.Parameters.SpeedNorm;
						par = model.GetParameter(Common.Enums.Parameters.SpeedNorm);
					}
					else if (ClsID == 6)
					{
						varid = Common.Enums.Parameters.VelocityDirection;
						par = model.GetParameter(Common.Enums.Parameters.VelocityDirection);
					}
					else
					{
						varid = Common.Enums.Parameters.Velocity_X;
						par = model.GetParameter(Common.Enums.Parameters.Velocity_X);
					}
					break;
                case 14:
                    if (ClsID == 1)
                    {
						varid = Common.Enums.Parameters.Ice;
                        par = model.GetParameter(Common.Enums.Parameters.Ice);
                    }
                    else if (ClsID == 2)
                    {
						varid = Common.Enums.Parameters.FrazilIce;
                        par = model.GetParameter(Common.Enums.Parameters.FrazilIce);
                    }
                    break;
                case 18:
                    if (model.IsDiagenesisOn)
                    {
                        parID = (Common.Enums.Parameters)(ClsID + 2200);
                    }
                    else if (model.IsFluxOn)
                    {
                        parID = (Common.Enums.Parameters)(ClsID + 2300 - 50);
                    }
                    varid = parID;
                    par = model.GetParameter(parID);
                    break;
                case 800:
                    if (model.IsWaterQualityOn == false) break;
                    if (model.WQModule.SubModules.Phyto != null && model.WQModule.SubModules.Phyto.Classes != null)
                    {
                        if (ClsID >= -2 && ClsID <= model.WQModule.SubModules.Phyto.Classes.Count)
                        {
							varid = Common.Enums.Parameters.PhytoSolAvailFrac;
                            par = model.GetParameter(Common.Enums.Parameters.PhytoSolAvailFrac);
                        }
                    }
                    break;
                case 801:
                    if (model.IsWaterQualityOn == false) break;
                    if (model.WQModule.SubModules.Phyto != null && model.WQModule.SubModules.Phyto.Classes != null)
                    {
                        if (ClsID >= -2 && ClsID <= model.WQModule.SubModules.Phyto.Classes.Count)
                        {
							varid = Common.Enums.Parameters.GrowthLimitationNitrogen;
                            par = model.GetParameter(Common.Enums.Parameters.GrowthLimitationNitrogen);
                        }
                    }
                    break;
                case 802:
                    if (model.IsWaterQualityOn == false) break;
                    if (model.WQModule.SubModules.Phyto != null && model.WQModule.SubModules.Phyto.Classes != null)
                    {
                        if (ClsID >= 0 && ClsID <= model.WQModule.SubModules.Phyto.Classes.Count)
                        {
							varid = Common.Enums.Parameters.GrowthLimFacRNitrogen;
                            par = model.GetParameter(Common.Enums.Parameters.GrowthLimFacRNitrogen);
                        }
                    }
                    break;
                case 803:
                    if (model.IsWaterQualityOn == false) break;
                    if (model.WQModule.SubModules.Zoop != null && model.WQModule.SubModules.Zoop.Classes != null)
                    {
                        if (ClsID >= -1 && ClsID <= model.WQModule.SubModules.Zoop.Classes.Count)
                        {
							varid = Common.Enums.Parameters.ZooplanktonCarbon;
                            par = model.GetParameter(Common.Enums.Parameters.ZooplanktonCarbon);
                        }
                    }
                    break;
                case 1200:
                    if (ClsID == 1)
                    {
						varid = Common.Enums.Parameters.BedrockElevation;
                        par = model.GetParameter(Common.Enums.Parameters.BedrockElevation);
                    }
                    else if (ClsID == 2)
                    {
						varid = Common.Enums.Parameters.WaterDepUsingBedrockElevation;
                        par = model.GetParameter(Common.Enums.Parameters.WaterDepUsingBedrockElevation);
                    }
                    else if (ClsID == 3)
                    {
						varid = Common.Enums.Parameters.BedElevUsingBedrockElevation;
                        par = model.GetParameter(Common.Enums.Parameters.BedElevUsingBedrockElevation);
                    }
                    else if (ClsID == 4)
                    {
						varid = Common.Enums.Parameters.BedShearUsingUsingBedrockElevation;
                        par = model.GetParameter(Common.Enums.Parameters.BedShearUsingUsingBedrockElevation);
                    }
                    break;
                default:
                    parID = (Common.Enums.Parameters)(ParID - 1000);
                    par = model.GetParameter(parID);
                    break;
            }
            if (par == null && isLoadExisting == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Translates the station's legacy settings into a FieldRequest: the layer option K,
        /// together with the parameter's vertical domain and Z, becomes a VerticalMode, and SubOpt
        /// fills both WQOption and ToxicOption.
        /// </summary>
        public static FieldRequest GetLayerOption(Station stn)
        {
            return new FieldRequest
            {
                ParameterId = stn.VarID,
                ClassOption = stn.ClsID,
                Vertical = VerticalMode.FromLegacyLayerOption(stn.K, VerticalMode.DomainFor(stn.Parameter), stn.Z),
                WQOption = stn.SubOpt,
                DOCutoff = stn.DOCutoff,
                ToxicOption = stn.SubOpt
            };
        }

        /// <summary>
        /// Chooses the unit list and title for plotting. Without a Parameter, the title is the
        /// VarID description and units exist only for the velocity, direction and flow enums, any
        /// other VarID returning null. With a Parameter, the toxic, phytoplankton and LnkXDH types
        /// take their units from SubOpt, and the rest use the parameter's own name and units.
        /// </summary>
        public static Units[] GetUnitOptions(Station stn, int Option, out string Title, string clsName = "")
        {
            Parameter.Parameter par = stn.Parameter;
            Units[] uc = null;
            Title = "";
            if (par == null)
            {
                // The title falls back to the enum description because there is no parameter name
                // to use.
                Title = stn.VarID.GetDescription();
                if (uc == null)
                {
                    if (stn.Parameter == null)
                    {
                        switch (stn.VarID)
                        {
                            case Common.Enums.Parameters.DIR:
                            case Common.Enums.Parameters.Velocity:
                            case Common.Enums.Parameters.Velocity_X:
                            case Common.Enums.Parameters.Velocity_Y:
                            case Common.Enums.Parameters.Velocity_Z:
                            case Common.Enums.Parameters.SpeedNorm:
                            case Common.Enums.Parameters.VELMAG:
							{
                                uc = new Units[] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() };
								break;
							}
                            case Common.Enums.Parameters.VelocityDirection:
                            {
                                // Direction offers degrees in both slots, keeping the two-entry
                                // shape of the speed and flow lists.
                                uc = new Units[] { new UnitArcDegree(), new UnitArcDegree() };
                                break;
                            }
							case Common.Enums.Parameters.FlowFM:
							{
								uc = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
								break;
							}
                            default:
                                break;
                        }
                    }
                }
            }
            else
            {
                // ToxicBed and Toxic build both title and units from SubOpt.
                if (par.ID == Common.Enums.Parameters.ToxicBed)
				{
					Title = ToxicBed.GetToxOpt(stn.SubOpt, out uc);
				}
                else if (stn.Parameter.ID == Common.Enums.Parameters.Toxic)
                {
					Title = ToxicWC.GetToxOpt(stn.SubOpt, out uc);
                }
                else if (stn.Parameter.ID == Common.Enums.Parameters.PhytoSolAvailFrac)
                {
                    // Both phytoplankton types title the chart with the class name given by the
                    // caller and read units through SubOpt cast to WQBioUnitOptions.
                    Title = clsName;
                    Biota.GetUnits((WQBioUnitOptions)stn.SubOpt, out uc); ;
                }
                else if (stn.Parameter.ID == Common.Enums.Parameters.GrowthLimitationNitrogen)
                {
                    Title = clsName;
                    BiotaDensity.GetUnits((WQBioUnitOptions)stn.SubOpt, out uc); 
                }
                else if (stn.Parameter.ID == Common.Enums.Parameters.LnkXDH)
                {
                    // LnkXDH takes its title and units from DissolvedOxygen.GetDoOpt using SubOpt
                    // and DOCutoff.
                    Title = DissolvedOxygen.GetDoOpt(stn.SubOpt, stn.DOCutoff, out uc);
                }
                else if (stn.Parameter.ID == Common.Enums.Parameters.GrowthLimFacRNitrogen)
                {
                    // GrowthLimFacRNitrogen has a fixed title but the parameter's own units.
                    Title = "Growth Factor";
                    uc = par.Units;
                }
                else if (par.ID == Common.Enums.Parameters.ToxicSediment || (int)stn.Parameter.Group == (int)Common.Enums.Group.SedimentBed)
                {
                    // Sediment-bed parameters and ToxicSediment end with the same name-and-units
                    // result as the default branch.
                    Title = par.Name;
                    uc = par.Units;
                }
                else
                {
                    Title = par.Name;
                    uc = par.Units;
                }
            }

            return uc;
        }

		/// <summary>
		/// Inverse of MapParameters: derives the legacy ParID/ClsID codes from VarID, then rebuilds
		/// ViewParID. A changed view code clears IsModelLoaded so model series are read again for
		/// the new selection. For the phytoplankton and zooplankton cases ParID is written only
		/// when water quality is on, and otherwise keeps its previous value.
		/// </summary>
		public void GetViewParametersCode(Model model)
		{
            m_model = model;
            switch (VarID)
			{
				case Common.Enums.Parameters.Shear:
				{
					ParID = -1;
					break;
				}
				case Common.Enums.Parameters.Waves:
				{
					ParID = 0;
					break;
				}
				case Common.Enums.Parameters.Temperature:
				{
					ParID = 1;
					break;
				}
				case Common.Enums.Parameters.Salinity:
				{
					ParID = 2;
					break;
				}
				case Common.Enums.Parameters.Tracer:
				{
					ParID = 3;
					// The tracer class is raised to at least 1, so class 0 becomes 1.
					if (ClsID < 1) { ClsID = 1; }
					break;
				}
				case Common.Enums.Parameters.Toxic:
				{
					// Toxic gets ParID 5 only for a class within the ChemFate class count;
					// otherwise ParID keeps its previous value.
					if (ClsID >= 0 && ClsID <= model.ChemFate.Classes.Count)
					{
						ParID = 5;
					}
					break;
				}
				case Common.Enums.Parameters.ToxicSediment:
				{
					ParID = 60;
					break;
				}
				case Common.Enums.Parameters.SandSedimentLayer:
				{
					ParID = 61;
					break;
				}
				case Common.Enums.Parameters.MudSedimentLayer:
				{
					ParID = 62;
					break;
				}
				case Common.Enums.Parameters.Velocity_X:
				{
					// These class numbers match the ones MapParameters reads under ParID 10.
					ParID = 10;
					ClsID = 1;
					break;
				}
				case Common.Enums.Parameters.Velocity_Y:
				{
					ParID = 10;
					ClsID = 2;
					break;
				}
				case Common.Enums.Parameters.Velocity_Z:
				{
					ParID = 10;
					ClsID = 3;
					break;
				}
				case Common.Enums.Parameters.VELMAG:
				{
					ParID = 10;
					ClsID = 4;
					break;
				}
				case Common.Enums.Parameters.VelocityDirection:
				{
					ParID = 10;
					ClsID = 6;
					break;
				}
				case Common.Enums.Parameters.SpeedNorm:
				{
					ParID = 10;
					ClsID = 5;
					break;
				}
				case Common.Enums.Parameters.FlowFM:
				{
					ParID = 10;
					ClsID = 7;
					break;
				}
				case Common.Enums.Parameters.Ice:
				{
					ParID = 14;
					ClsID = 1;
					break;
				}
				case Common.Enums.Parameters.FrazilIce:
				{
					ParID = 14;
					ClsID = 2;
					break;
				}
				case Common.Enums.Parameters.PhytoSolAvailFrac:
				{
					if (model.IsWaterQualityOn) ParID = 800;
					break;
				}
				case Common.Enums.Parameters.GrowthLimitationNitrogen:
				{
					if (model.IsWaterQualityOn) ParID = 801;
					break;
				}
				case Common.Enums.Parameters.GrowthLimFacRNitrogen:
				{
					if (model.IsWaterQualityOn) ParID = 802;
					break;
				}
				case Common.Enums.Parameters.Zooplankton:
				{
					if (model.IsWaterQualityOn) ParID = 803;
					break;
				}
				// Only WaterDepUsingBedrockElevation maps back to ParID 1200 here; the other three
				// bedrock enums have no case and go through the default branch.
				case Common.Enums.Parameters.WaterDepUsingBedrockElevation:
				{
					ParID = 1200;
					ClsID = 2;
					break;
				}
				default:
				{
					// Numeric ranges recover class codes: 1712 gives ParID 8, ClsID 12; 1803 gives
					// ParID 9, ClsID 1; with diagenesis on, 2210 gives ParID 18, ClsID 10; with
					// flux on, 2305 gives ParID 18, ClsID 55. Anything else, or any value when
					// water quality is off, becomes 1000 + VarID.
					bool found = false;
					if (model.IsWaterQualityOn)
					{
                        if ((int)VarID > 1700 && (int)VarID <= 1765)
                        {
							ParID = 8;
							ClsID = (int)VarID - 1700;
							found = true;
						}
                        else if ((int)VarID >= 1801 && (int)VarID <= 1805)
                        {
							ParID = 9;
							ClsID = (int)VarID - 1802;
							found = true;
						}
						else if (model.IsDiagenesisOn)
						{
                            if (((double)(int)VarID).IsBetween(2200, 2243))
                            {
								ParID = 18;
								ClsID = (int)VarID - 2200;
								found = true;
							}
						}
						else if (model.IsFluxOn)
						{
                            if (((double)(int)VarID).IsBetween(2301, 2309))
                            {
								ParID = 18;
								ClsID = (int)VarID - 2300 + 50;
								found = true;
							}
						}
					}
					if (found == false)
					{
						ParID = 1000 + (int)VarID;
					}
					break;
				}
			}

			// Comparing before assigning is what lets a new parameter selection invalidate the
			// loaded model series.
			string custViewID = "";
            custViewID = SetParams(ParID, ClsID);
			if (custViewID != ViewParID)
			{
				IsModelLoaded = false;
            }
			ViewParID = custViewID;
		}

        /// <summary>
        /// Builds the view code string from a ParID and class. Examples: (5, 2) with SubOpt 3 gives
        /// "52, 3"; (6, 2) gives "60, 2"; (61, 1) gives "61, 1"; (10, 7) gives "17"; (1200, 2)
        /// gives "1202"; (8, 12) gives "812".
        /// </summary>
        public string SetParams(int iParam, int iClass)
        {
            switch (iParam)
            {
                case 5:
                    return string.Format("{0}, {1}", (iParam * 10) + iClass, SubOpt);
                case 6:
                    return string.Format("{0}, {1}", (iParam * 10), iClass);
                case 60:
                case 61:
                case 62:
                    return string.Format("{0}, {1}", iParam, iClass);
                case 7:
                    return string.Format("{0}, {1}", (iParam * 10), iClass);
                case 10:
                case 1200:
                    return string.Format("{0}", (iParam + iClass));
                case 8:
                    // Class 19 under ParID 8 also carries SubOpt, giving "819, " followed by
                    // SubOpt.
                    if (iClass == 19) { return string.Format("{0}, {1}", (iParam * 100 + iClass), SubOpt); }
                    return string.Format("{0}", (iParam * 100 + iClass));
                case 800:
                case 801:
                case 802:
                case 803:
                    // The phytoplankton and zooplankton codes carry all three values, so (800, 1)
                    // with SubOpt 1 gives "800, 1, 1".
                    return string.Format("{0}, {1}, {2}", iParam, iClass, SubOpt);
                case 9:
                    // Fixed bases: (9, 1) gives "897", (14, 2) gives "902" and (18, 55) gives
                    // "964".
                    return string.Format("{0}", 896 + iClass);
                case 14:
                    return string.Format("{0}", 900 + iClass);
                case 18:
                    return string.Format("{0}", 909 + iClass);
                default:
                    // ParID -1 to 2 give their own number; the tracer code 3 gives 3000 plus a
                    // class of at least 1, so (3, 0) gives "3001". Other codes add the class, so
                    // (1023, 0) gives "1023".
                    if (iParam > -2 && iParam < 4)
                    {
                        if (iParam == 3)
                        {
                            if(iClass < 1) { iClass = 1; }
                            return string.Format("{0}", (iParam * 1000 + iClass));
                        }
                        return string.Format("{0}", iParam);
                    }
                    return string.Format("{0}", (iParam + iClass));
            }
        }

        /// <summary>
        /// A column counts as observed data only when its name is exactly "Data", ignoring case.
        /// </summary>
        private static bool IsDataColumn(TimeSeriesData series)
        {
            return series != null && string.Equals(series.Name, "Data", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Model columns are recognised by a name that starts with "Model", ignoring case.
        /// </summary>
        private static bool IsModelColumn(TimeSeriesData series)
        {
            return series != null && series.Name != null && series.Name.StartsWith("Model", StringComparison.OrdinalIgnoreCase);
        }

		/// <summary>
		/// Parses a version 2.0 export, starting with the already-read line strData and continuing
		/// to the end of the stream. A $ColumnHeaders= line creates one series per column after the
		/// first, which holds time; comment lines may set a base date for numeric times, $NoData=
		/// and $TimeFormat=. Each data line gets a time in days since baseDate and adds its values
		/// to the column series. The new series reach LData only after the whole stream is read; an
		/// exception discards them.
		/// </summary>
		private void BindColumn2Series(System.IO.StreamReader fi, List<TimeSeriesData> LData, string strData, DateTime baseDate, double TBegin = -1, double TEnd = -1)
		{
			try
			{
				double x = 0;
				double y = 0;
				DateTime d = baseDate;
				// The no-data value starts from the Data field, so Data must be set before the
				// call; ReadExistingData sets it first.
				float noData = this.Data.NoData;
				List<TimeSeriesData> xx = new List<TimeSeriesData>();
				string columnHeaders = "$ColumnHeaders=";
				string timeFmt = "";
				int nfmt = 0;
				while (true)
				{
					// Blank lines are skipped, and a blank line at end of stream ends the loop.
					strData = strData.Trim();
					if (strData.Length == 0)
                    {
                        if (fi.EndOfStream)
                            break;
                        strData = fi.ReadLine();
                        continue;
                    }
					if (strData.StartsWith(columnHeaders))
					{
						string header = strData.Substring(columnHeaders.Length);
						// Commas take priority as separators; a header without commas is split on
						// StringConstants.Separators with empty entries dropped.
						var columns = header.IndexOf(',') >= 0
							? header.Split(',')
							: header.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
						//first one is 'time'
						for (int i = 1; i < columns.Length; i++)
						{
							TimeSeriesData aTS = new TimeSeriesData(baseDate);
							aTS.Name = columns[i].Trim();
							xx.Add(aTS);
						}
					}
					else if (Parse.Comments.Contains(strData[0]))
					{
						// d becomes the base date for plain numeric times; comment lines matching
						// none of the three headers are ignored.
						if (TimeSeriesData.TryParseBaseDateHeader(strData, out DateTime parsedBaseDate))
						{
							d = parsedBaseDate;
						}
						else if (strData.StartsWith("$NoData="))
						{
							// $NoData= is parsed with invariant culture; an unparsable value keeps
							// the previous no-data value.
							if (float.TryParse(strData.Substring(8).Trim(),
								System.Globalization.NumberStyles.Float,
								System.Globalization.CultureInfo.InvariantCulture, out float nv))
								noData = nv;
						}
						else if (strData.StartsWith("$TimeFormat="))
						{
							timeFmt = strData.Substring(12);
						}
					}
					else
					{
						// Time parsing tries its forms in order. With a $TimeFormat of length n
						// and a longer line, the first n characters are parsed exactly and the
						// values are re-split from the rest, starting at index 0; a line whose
						// exact parse fails is skipped.
						nfmt = timeFmt.Length;
						var strDTs = System.Text.RegularExpressions.Regex.Split(strData, "[\\s,]+");
						if (strDTs.Length >= 2)
						{
							bool isOK = true;
							int j = 1;
							string str2parse;
							if (nfmt > 0 && strData.Length > nfmt)
							{
								str2parse = strData.Substring(0, nfmt);
								isOK = DateTime.TryParseExact(str2parse, timeFmt, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime dt);
								if (isOK)
								{
									x = dt.Subtract(baseDate).TotalDays;
									strDTs = System.Text.RegularExpressions.Regex.Split(strData.Substring(nfmt).Trim(), "[\\s,]+");
									j = 0;
								}
							}
							else
							{
                                // Date and time in two tokens: a time shorter than six characters
                                // gets ":00", so "12:30" becomes "12:30:00", and values start at
                                // token 2. DateTime.TryParse here uses the current culture.
                                if (strDTs.Length > 2 && strDTs[1].IndexOf(':') > 0)
								{
                                    if (strDTs[1].Length < 6)
                                        strDTs[1] += ":00";
									str2parse = string.Join(" ", strDTs.Take(2));
									isOK = DateTime.TryParse(str2parse, out DateTime dt);
									if (isOK)
									{
										x = dt.Subtract(baseDate).TotalDays;
										j = 2;
									}
								}
                                else if (strDTs[0].IndexOf('/') > 0
                                         || strDTs[0].IndexOf('-') != strDTs[0].LastIndexOf('-'))
                                {
                                        //mm/dd/yyyy hh:mm
                                        isOK = DateTime.TryParse(strDTs[0], out DateTime dt);
                                        // The date-only form takes a first token with a slash, or
                                        // with at least two hyphens, and values start at token 1;
                                        // a single hyphen, as in "-5", leaves the token to the
                                        // numeric form.
                                        if (isOK)
                                        {
                                            x = dt.Subtract(baseDate).TotalDays;
                                        }
                                    
                                }
                                else
                                {
                                    // Plain numbers are days relative to the header base date d,
                                    // shifted onto baseDate: if d is 10 days after baseDate, a
                                    // time of 2.5 becomes 12.5.
                                    isOK = double.TryParse(strDTs[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x);
                                    if (isOK)
                                    {
                                        x += d.Subtract(baseDate).TotalDays;
                                    }
                                }
							}
							if (isOK == true)
							{
								// Column i takes token i + j; a missing token skips that column,
								// and values equal to noData or outside the time window are
								// dropped.
								for (int i = 0; i < xx.Count; i++)
								{
                                    if (strDTs.Length > i + j)
                                    {                              
                                        bool isPool = double.TryParse(strDTs[i + j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y);
                                        if (InTimeWindow(x, TBegin, TEnd) && isPool && y != noData)
                                        {
                                                xx[i].AddPoint(x, y);
                                        }
                                    }
								}
							}
						}
					}
					// The next line is read only after the current one is handled, so the first
					// line handled is the one the caller passed in.
					if (fi.EndOfStream)
						break;
					strData = fi.ReadLine();
				}
				// read to the end
				if (xx.Count > 0)
				{
					LData.AddRange(xx);
				}
			}
			catch
			{
			}
        }

        /// <summary>
        /// Splits the columns read from an exported calibration .dat file into the
        /// observed data column and the modelled columns. The observed column is
        /// identified by name ("Data"); when no column carries that name the first
        /// column is treated as the observed data. Every remaining column is
        /// modelled output. The returned modelled list may be empty when the file
        /// holds only observed data.
        /// </summary>
        public static void SplitExportedColumns(
            List<TimeSeriesData> columns,
            out TimeSeriesData observed,
            out List<TimeSeriesData> modelled)
        {
            // The first-column fallback applies only when there are at least two columns, so a
            // lone column not named "Data" stays modelled and observed is null.
            observed = columns.FirstOrDefault(s => string.Equals(s.Name, "Data", StringComparison.OrdinalIgnoreCase));
            if (observed == null && columns.Count > 1)
            {
                observed = columns[0];
            }
            // A copy is needed because an out parameter cannot be used inside a lambda.
            var dataColumn = observed;
            modelled = columns.Where(s => s != dataColumn).ToList();
        }

        /// <summary>
        /// Reloads a station from its exported .dat file. A first pass finds the $Format= version;
        /// the second pass hands the first line and the open reader to the matching parser and
        /// returns after that single dispatch. A missing file returns with nothing changed. Version
        /// 2.0 uses named columns; any other version uses consecutive count-prefixed blocks, model
        /// blocks first and the observed block last.
        /// </summary>
        public void ReadExistingData(string fileName, DateTime baseDate, double timeBegin = -1, double timeEnd = -1)
        {
            if (!File.Exists(fileName))
                return;

	        var LData = new List<TimeSeriesData>();

            // Data starts as an empty series so the parsers have a target and a NoData value.
            Data = new TimeSeriesData(baseDate);

			string strData = "";
            // Files without a $Format= line are treated as version 1.0; when several exist the
            // last one wins.
            string ver = "1.0";
			try
			{
				// FileShare.ReadWrite lets the file be opened while another handle has it open for
				// reading or writing.
				using (var fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					while (!fi.EndOfStream)
					{
						strData = fi.ReadLine();
                        if (strData.Trim().StartsWith("$Format="))
                        {
                            // The three characters after "$Format=" are the version, so
                            // "$Format=2.0" gives "2.0".
                            ver = strData.Substring(8, 3);
                        }
					}
				}

				// The second pass reopens the file to start again from its first line.
				using (var fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					while (!fi.EndOfStream)
					{
						strData = fi.ReadLine();
						strData = strData.Trim();
						// The dispatch happens on the first line read, which the chosen parser
						// treats as its starting line.
						if (ver == "2.0")
						{
							BindColumn2Series(fi, LData, strData, baseDate, timeBegin, timeEnd);
						    // The observed column is found by name; every other column is model
						    // output.
						    var dataCol = LData.FirstOrDefault(IsDataColumn);

						    var reultCols = LData.Where(s => !IsDataColumn(s)).ToList();
					        if (dataCol == null) { //For NoData case
						        if (!LData.Any(IsModelColumn)) { reultCols = LData; }
					        }
                            if (Type == ComparisonType.FX)
                            {
                                FluxData = new List<TimeSeriesData>();
                                // Flux exports take up to three model columns when the parameter's
                                // output is OutputWC or OutputWQ; otherwise only the first column
                                // is taken.
                                int nFX = (Parameter != null && (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)) ? 3 : 1;
                                for (int i = 0; i < reultCols.Count && i < nFX; i++)
                                {
                                    FluxData.Add(reultCols[i]);
                                }
                            }
                            else if (K == -6 && reultCols.Count > 1)
                            {
                                // For K == -6 the model columns are merged into one series whose
                                // points carry one value per column, timed by the first column. A
                                // column with fewer rows leaves 0 in its slot; three columns of 10
                                // rows give 10 points of three values.
                                Result = new TimeSeriesData(baseDate);
                                for (int d = 0; d < reultCols[0].Data.Count; d++)
                                {
                                    float[] vals = new float[reultCols.Count];
                                    for (int col = 0; col < reultCols.Count; col++)
                                    {
                                        if (d < reultCols[col].Data.Count)
                                        {
                                            vals[col] = reultCols[col].Data[d].Values[0];
                                        }
                                    }
                                    Result.AddPoint(reultCols[0].Data[d].X, vals);
                                }
                            }
                            else if(reultCols.Count > 0)
                            {
						        // Otherwise only the first model column becomes Result.
						        Result = reultCols[0];
                            }
						    // Data is replaced only when a named data column exists; otherwise it
						    // stays the empty series created above.
						    if (dataCol != null) { Data = dataCol; }
						}
						else
						{
							// Version 1 files hold count-prefixed blocks that ReadData consumes
							// one per call, so the read order here must match the block order in
							// the file.
							if (Type == ComparisonType.FX)
                            {
                                FluxData = new List<TimeSeriesData>();
                                //flux only
                                TimeSeriesData fluxData = new TimeSeriesData(baseDate);
                                // The flow block is always read first for FX stations.
                                ReadData(fluxData, fi, strData, baseDate, timeBegin, timeEnd);
                                FluxData.Add(fluxData);
                                //concentration and mass only
                                if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                                {
                                    // Concentration-type parameters have two more blocks, mass
                                    // then concentration, marked Type 1 and Type 2; Parameter must
                                    // be resolved here, since its Output decides the block count.
                                    TimeSeriesData massData = new TimeSeriesData(baseDate);
                                    massData.Type = 1;
                                    TimeSeriesData conData = new TimeSeriesData(baseDate);
                                    conData.Type = 2;
                                    ReadData(massData, fi, strData, baseDate, timeBegin, timeEnd);
                                    ReadData(conData, fi, strData, baseDate, timeBegin, timeEnd);
                                    FluxData.Add(massData);
                                    FluxData.Add(conData);
                                }
                            }
                            else if (K == -6)
                            {
                                // K == -6 files hold three model blocks; they are merged point by
                                // point into three-value points only when all three have the same
                                // length, otherwise Result is just the first block.
                                TimeSeriesData USConcData = new TimeSeriesData(baseDate);
                                TimeSeriesData LCConcData = new TimeSeriesData(baseDate);
                                TimeSeriesData SAConcData = new TimeSeriesData(baseDate);
                                ReadData(USConcData, fi, strData, baseDate, timeBegin, timeEnd);
                                ReadData(LCConcData, fi, strData, baseDate, timeBegin, timeEnd);
                                ReadData(SAConcData, fi, strData, baseDate, timeBegin, timeEnd);
                                Result = new TimeSeriesData(baseDate);
                                if (LCConcData != null && SAConcData != null && LCConcData.Data.Count == USConcData.Data.Count && SAConcData.Data.Count == USConcData.Data.Count)
                                {
                                    for (int d = 0; d < USConcData.Data.Count; d++)
                                    {
                                        float[] vals = new float[] { USConcData.Data[d].Values[0], LCConcData.Data[d].Values[0], SAConcData.Data[d].Values[0] };
                                        Result.AddPoint(USConcData.Data[d].X, vals);
                                    }
                                }
                                else
                                    Result = USConcData;
                            }
                            else
                            {
                                Result = new TimeSeriesData(baseDate);
                                ReadData(Result, fi, strData, baseDate, timeBegin, timeEnd);
                            }
							// The observed block comes last in version 1 files.
							ReadData(Data, fi, strData, baseDate, timeBegin, timeEnd);
						}
                                    // Marks the export as loaded and returns after the first
                                    // line's dispatch, since the parsers have already consumed
                                    // what they need.
                                    IsLoadExported = true;
						return;
					}
				}
			}
			catch ( Exception e) 
			{
                // Read errors are reported through ShowReadWriteFileError; series assigned before
                // the failure keep their values.
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Reads one count-prefixed block into the series parameter, which hides the Data field
        /// inside this method. Lines starting with *, $ or ! are headers that can set the series
        /// base date or a $TimeFormat; the first other line with at least two tokens is the block
        /// header giving the point count and series name. The next count lines go through
        /// BindingData, stopping early when it returns false, and the method returns after one
        /// block.
        /// </summary>
        private void ReadData(TimeSeriesData Data, StreamReader fi, string strData, DateTime d, double timeBegin = -1, double timeEnd = -1)
        {
            int n = 0;
            int i;
            string[] strDTs;
            string timeFmt = "";
            while (!fi.EndOfStream)
            {
                strData = fi.ReadLine();
                strData = strData.Trim();
                n = 0;
                if (strData.StartsWith("*") || strData.StartsWith("$") || strData.StartsWith("!"))
                {
                    if (TimeSeriesData.TryParseBaseDateHeader(strData, out DateTime parsedBaseDate))
                    {
                        Data.BaseDate = parsedBaseDate;
                    }
                    else if (strData.StartsWith("$TimeFormat="))
                    {
                        timeFmt = strData.Substring(12);
                    }
                }
                else
                {
                    // Header candidates are split on whitespace and commas.
                    strDTs = System.Text.RegularExpressions.Regex.Split(strData.Trim(), "[\\s,]+");
                    if (strDTs.Length > 1)
                    {
                        // A header with other than two tokens is re-split on tabs, so a multi-word
                        // name must be tab-separated from the count: 120, a tab, then Model
                        // Salinity gives 120 points named "Model Salinity".
                        if (strDTs.Length != 2) { strDTs = strData.Split('\t'); }
                        // A count that does not parse leaves n at 0 and the scan moves on to the
                        // next line.
                        int.TryParse(strDTs[0], out n);
                        Data.Name = string.Join(" ", strDTs.Skip(1));
                    }
                }
                if (n >= 1)
                {
                    // Point times are relative to the block's own base date, which a header line
                    // may have changed; earlier points in the series are cleared.
                    DateTime dt2 = Data.BaseDate;
                    Data.Data.Clear();
                    // Reads at most n lines; BindingData returning false stops the block early.
                    for (i = 0; i < n; i++)
                    {
                        strData = fi.ReadLine();
                        if (BindingData(Data, strData, dt2, timeFmt, timeBegin, timeEnd) == false)
                        {
                            break;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Parses one data line into a point. It accepts the same time forms as BindColumn2Series
        /// but reads a single value, and its number parsing uses the current culture. Returns false
        /// to stop the block for a null line, a line with fewer than two tokens, or a time past
        /// timeEnd; a line that fails to parse returns true and is skipped.
        /// </summary>
        private bool BindingData(TimeSeriesData Data, string strData, DateTime d0, string timeFmt, double timeBegin = -1, double timeEnd = -1)
        {
            DateTime dt;
            string[] strDTs;
            int nfmt = timeFmt.Length;
            if (strData == null) { return false; }
            strData = strData.Trim();
            strDTs = System.Text.RegularExpressions.Regex.Split(strData, "[\\s,]+");
            if (strDTs.Length < 2)
                return false;

            bool isOK = true;
            double t2sec = 0.0, v = 0.0;
            string str2parse;
            // With a $TimeFormat, the first characters are the time and the rest of the line must
            // be a single number.
            if (nfmt > 0 && strData.Length > nfmt)
            {
                str2parse = strData.Substring(0, nfmt);
                strData = strData.Substring(nfmt).Trim();
                isOK = DateTime.TryParseExact(str2parse, timeFmt, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt) && double.TryParse(strData, out v);
                if (isOK)
                {
                    t2sec = dt.Subtract(d0).TotalDays;
                }
            }
            else if (strDTs.Length > 2 && strDTs[1].IndexOf(':') > 0)
            {
                // Date and time in two tokens with the value in the third; a short time gets ":00"
                // appended as in BindColumn2Series.
                if (strDTs[1].Length < 6)
                    strDTs[1] += ":00";
                str2parse = string.Join(" ", strDTs.Take(2));
                isOK = DateTime.TryParse(str2parse, out dt) && double.TryParse(strDTs[2], out v);
                if (isOK)
                {
                    t2sec = dt.Subtract(d0).TotalDays;
                }
            }
            else if (strDTs[0].IndexOf('/') > 0 || strDTs[0].IndexOf('-') != strDTs[0].LastIndexOf('-'))
            {
                //mm/dd/yyyy hh:mm
                isOK = DateTime.TryParse(strDTs[0], out dt) && double.TryParse(strDTs[1], out v);
                // Date in the first token, value in the second.
                if (isOK)
                {
                    t2sec = dt.Subtract(d0).TotalDays;
                }
            }
            else if (strDTs.Length > 1)
            {
                // Plain number of days relative to d0 and the value; no header base-date shift is
                // added here, unlike BindColumn2Series.
                isOK = double.TryParse(strDTs[0], out t2sec) && double.TryParse(strDTs[1], out v);
            }
            if (isOK)
            {
                // Points equal to the series NoData or outside the time window are not added.
                if (InTimeWindow(t2sec, timeBegin, timeEnd) && v != Data.NoData)
                {
                    Data.AddPoint(t2sec, v);
                }
                // A time past a set timeEnd ends the block; the point itself was already rejected
                // by the window test.
                if (timeEnd != -1 && t2sec > timeEnd)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Time window test with -1 as the unset marker. Both unset passes every time; both set
        /// passes times in the closed range, so (5, 2, 10) is true. With only one bound set nothing
        /// passes: (5, -1, 10) is false.
        /// </summary>
        public static bool InTimeWindow(double x, double timeBegin, double timeEnd)
        {
            return timeBegin == -1 && timeEnd == -1 || (timeBegin != -1 && timeEnd != -1 && x >= timeBegin && x <= timeEnd);
        }

        /// <summary>
        /// Replaces Data with a series read from FileData inside the time window and marks the data
        /// loaded.
        /// </summary>
        public virtual void LoadObservationData(DateTime d, double tolerance, double TBegin, double TEnd)
        {
            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Loading from file for " + this.Name, true);
            Data = new TimeSeriesData(d);
            Data.ReadFromFile(FileData, TBegin, TEnd);
            IsDataLoaded = true;
        }

        /// <summary>
        /// Result is replaced by an empty series even when FileExport is missing; in that case
        /// IsDataExported is cleared and the read is skipped.
        /// </summary>
        public virtual void LoadExportedData(DateTime d, double tolerance, double TBegin, double TEnd)
        {
            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Loading from file for " + this.Name, true);
            Result = new TimeSeriesData(d);
            if (!File.Exists(FileExport))
            {
                IsDataExported = false;
                return;
            }
            Result.ReadFromFile(FileExport, TBegin, TEnd);
            IsDataExported = true;
        }

        /// <summary>
        /// Reads the transect polylines from FXLine into FluxPoly using the model's horizontal
        /// coordinate system, or none when m_model is unset. Non-polyline objects are ignored. A
        /// station still at 0,0 takes the first point of the first non-empty polyline, which
        /// through the setters clears CellIdx and IsModelLoaded.
        /// </summary>
        public void LoadFluxPoly(DateTime d)
        {
            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Loading Flux Lines for " + Name, true);
            if (!File.Exists(FXLine))
            {
                FluxPoly = null;
            }
            var Layer = new OverlayLayer();
            // The flag passed to GetCoordSys is true only when the horizontal option equals
            // CoordSysOpt.StateCoordinatePlane.
            var coordinateSystem = m_model == null ? null : Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, (int)m_model.JsonInputData.CoordinateSystems.Horizontal.Option == (int)CoordSysOpt.StateCoordinatePlane);
Layer.SetCoordSys(coordinateSystem);
            if (File.Exists(FXLine))
                Layer.ReadFromFile(FXLine);
            if (Layer.Objects != null)
            {
                FluxPoly = new List<Polyline3D>();
                foreach (object o in Layer.Objects)
                {
                    if (o is Polyline3D)
                    {
                        var pts3 = o as Polyline3D;
                        if (this.X == 0 && this.Y == 0)
                        {
                            if (pts3.Points.Count > 0)
                            {
                                this.X = pts3.Points[0].X;
                                this.Y = pts3.Points[0].Y;
                            }
                        }
                        FluxPoly.Add(pts3);
                        FluxID = pts3.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Computes flow across each transect polyline for time indices timeStartIdx..timeEndIdx
        /// and, for OutputWC or OutputWQ parameters, mass flux and average concentration, storing
        /// the series in FluxData. It first lists the cells each polyline crosses, then for every
        /// step sums face flows over those cells from depths, velocities and concentrations.
        /// fluxOpt picks total, east/west, north/south or dominant direction; isreport also builds
        /// a text report of the last step.
        /// </summary>
        public void FluxTool(Model model, int fluxOpt, double[] times, int timeStartIdx, int timeEndIdx, bool isreport, out string report, int ilyr = -1, string parName = "")
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            ICoordinateTransformation ctrans = null;
            m_model = model;
            DateTime baseDate = model.JsonInputData.RunControl.Timing.BaseDate;

            double dl = 0;
            double step = 0;
            double xe = 0;
            double px = 0, py = 0;
            float[,] Css, Bss, nArea, sArea;
            double[] lArea, mArea;
            float[] nAreaCount, eAreaCount;
            double[,] qm, qc, Cqm, Cqc;
            double currentFluxArea = 0;
            float w = 0, v = 0;
            List<List<Cell>> cellListXfacePoly = null;
            List<List<Cell>> cellListYfacePoly = null;
            double y = 0, xArea = 0, A = 0;
            double c1, c2, areaTotal, z, westDX, westDY, southDX, southDY, cellArea, nbrArea, westFace, southFace;
            // KC is read from m_model, which was set just above.
            int KC = m_model.Grid.KC;
            double[] dz = new double[KC];
            int nid, sid, eid, wid;
            // Zero-based class slot for a single class, clamped to the last class: with 3 classes,
            // ClsID 2 gives 1 and ClsID 5 gives 2. ClsID 0 never uses it, because that case sums
            // all classes.
            int ipt = ClsID > this.Parameter.Classes ? this.Parameter.Classes - 1 : ClsID - 1;
            float Result3 = 0f;

            report = "";
            if (timeStartIdx < 0) timeStartIdx = 0;
            // Inclusive count: start 10 and end 19 give 10 steps; an end more than one below the
            // start makes it negative, which is checked after the cell search.
            int ntime = timeEndIdx - timeStartIdx + 1;

            bool isCellFoundAndAdded = false;

            OutputWC wc = model.Results.OutputWC;
            OutputWS ws = model.Results.OutputWS;
            OutputVel vel = model.Results.OutputVel;
            OutputWQ wq = model.Results.OutputWQ;

            // Without velocity output no flux can be computed.
            if (vel == null)
            {
                return;
            }

            LoadFluxPoly(baseDate);

            // Remembers which outputs were already open so only those opened here are closed
            // again; a missing output counts as open and is never touched.
            bool[] isFileOpen = { ws == null ? true : ws.IsOpened,
                            wc == null ? true : wc.IsOpened,
                            vel == null ? true : vel.IsOpened,
                            wq == null ? true : wq.IsOpened};

            if (!isFileOpen[0]) { ws.Open(false); }
            if (!isFileOpen[1]) { wc.Open(false); }
            if (!isFileOpen[2]) { vel.Open(false); }
            if (!isFileOpen[3]) { wq.Open(false); }

            Cell lastIwc = null;

            if (model.Results.Times == null) 
                model.Results.ReadTimes(false);

            // Unit labels for the report: flows in m^3/s and face depths in m.
            string xtext = "m^3/s";
            string ytext = "m";
            try
            {
                // No polylines means nothing to compute; the outputs opened here are closed before
                // returning.
                if (FluxPoly == null)
                {
                    if (!isFileOpen[0]) { ws.Close(); }
                    if (!isFileOpen[1]) { wc.Close(); }
                    if (!isFileOpen[2]) { vel.Close(); }
                    if (!isFileOpen[3]) { wq.Close(); }
                    return;
                }
                FluxData = new List<TimeSeriesData>();
                IODiagnostic.Instance.SetText("Determining the Cell List.", true);
                IODiagnostic.Instance.Prefix = string.Format("Station '{0}': ", Name);
                cellListXfacePoly = new List<List<Cell>>();
                cellListYfacePoly = new List<List<Cell>>();
                for (int i = 0; i < FluxPoly.Count; i++)
                {
                    var pts2 = FluxPoly[i].DataPoints(2);
                    dl = FluxPoly[i].Length;
                    step = model.Grid.MinDxDy();
                    // cells crossed by the transect
                    List<Cell> xList = new List<Cell>();
                    // crossed cells and their neighbours
                    List<Cell> yList = new List<Cell>();
                    xe = 0.0;
                    // Samples the polyline at one tenth of the smallest cell spacing: a 1000 m
                    // line with a 50 m minimum gives a 5 m step and about 200 samples. Each sample
                    // scans all cells for the one containing it.
                    while (xe < dl)
                    {
                        Geometry.PolySlider(pts2, xe, ref px, ref py);
                        foreach (Cell wwc in model.Grid.Cells)
                        {
                            if (wwc.IsPointInside(px, py))
                            {
                                if (wwc != null)
                                {
                                    // A cell is added only when it differs from the previous
                                    // sample's cell, so many samples in one cell add it once,
                                    // while a cell left and entered again is added again. Its four
                                    // neighbours go into yList so their depths and concentrations
                                    // are read too.
                                    if ((lastIwc == null) || (wwc.ID != lastIwc.ID))
                                    {
                                        isCellFoundAndAdded = true;
                                        xList.Add(wwc);
                                        yList.Add(wwc);
                                        if (wwc.North != null)
                                        {
                                            yList.Add(wwc.North);
                                        }
                                        if (wwc.East != null)
                                        {
                                            yList.Add(wwc.East);
                                        }
                                        if (wwc.South != null)
                                        {
                                            yList.Add(wwc.South);
                                        }
                                        if (wwc.West != null)
                                        {
                                            yList.Add(wwc.West);
                                        }
                                        lastIwc = wwc;
                                        break;
                                    }
                                }
                                lastIwc = wwc;
                            }
                        }
                        xe += step / 10.0;
                    }
                    cellListXfacePoly.Add(xList);
                    // yList is deduplicated because neighbours of adjacent crossed cells overlap;
                    // xList keeps its order and any repeats.
                    cellListYfacePoly.Add(yList.Distinct().ToList());
                }
                // Stops when no polyline crossed any cell.
                if (!isCellFoundAndAdded)
                {
                    DialogService.Show("Bad transect file. Could not found any cells!");
                    return;
                }
                if (ntime < 0)
                {
                    DialogService.Show("No results loaded!");
                    return;
                }
                bool isAdd = false;
                float concQ = 0f;
                // Per time step and polyline: Css and Bss hold signed and absolute east/west flow,
                // sArea and nArea signed and absolute north/south flow, qm and Cqm signed mass
                // flux on those faces, and qc and Cqc the flow-weighted concentrations. lArea,
                // mArea and the two count arrays hold average face depths and face counts.
                Css = new float[ntime, FluxPoly.Count];
                Bss = new float[ntime, FluxPoly.Count];
                nArea = new float[ntime, FluxPoly.Count];
                sArea = new float[ntime, FluxPoly.Count];
                lArea = new double[FluxPoly.Count];
                mArea = new double[FluxPoly.Count];
                nAreaCount = new float[FluxPoly.Count];
                eAreaCount = new float[FluxPoly.Count];

                qm = new double[ntime, FluxPoly.Count];
                qc = new double[ntime, FluxPoly.Count];
                Cqm = new double[ntime, FluxPoly.Count];
                Cqc = new double[ntime, FluxPoly.Count];

                IODiagnostic.Instance.SetText("Station: " + Name, true);
                // Clears any earlier escape request before the long loop.
                Utilities.isEscape = false;
                IODiagnostic.Instance.Reset(ntime);
                int zusIdx = 0;
                int timeIdx2 = 0;
                // The model time index for step t is timeStartIdx + t; zusIdx and timeIdx2 only
                // clamp the indices shown in the progress display.
                for (int t = 0; t < ntime; t++)
                {
                    zusIdx = timeStartIdx;
                    if (zusIdx >= times.Length)
                    {
                        zusIdx = times.Length - 1;
                    }
                    timeIdx2 = zusIdx + t;
                    if (zusIdx + t >= times.Length)
                    {
                        timeIdx2 = zusIdx;
                    }
                    // An escape request ends the loop; the remaining time rows keep the zeros they
                    // were allocated with, and the series built below still include them.
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    {
                        t = t - 1;
                        break;
                    }
                    if (zusIdx + ntime > times.Length)
                    {
                        IODiagnostic.Instance.UpdateProgress(ntime, t, times[timeIdx2], times[times.Length - 1], true);
                    }
                    else
                    {
                        IODiagnostic.Instance.UpdateProgress(ntime, t, times[timeIdx2], times[zusIdx + ntime - 1], true);
                    }
                    IODiagnostic.Instance.MoveForward(t);
                    for (int i = 0; i < FluxPoly.Count; i++)
                    {
                        TimeSeriesData xtsdq = new TimeSeriesData(baseDate);
                        TimeSeriesData xtsdc = new TimeSeriesData(baseDate);
                        TimeSeriesData xtsAvc = new TimeSeriesData(baseDate);
                        List<Cell> cList = cellListXfacePoly[i];
                        List<Cell> allCells = cellListYfacePoly[i];
                        // cIndex holds zero-based IDs of all cells read for this polyline; H, C
                        // and the velocity arrays are indexed by position in cIndex, and
                        // Array.IndexOf maps a cell back to that position.
                        int[] cIndex = new int[allCells.Count];
                        int ncell;
                        for (int j = 0; j < allCells.Count; j++)
                        {
                            cIndex[j] = allCells[j].ID - 1;
                        }

                        // All accumulators for this step and polyline start from zero; depth
                        // averages and face counts are reset every step, so after the loop they
                        // describe the last step.
                        Bss[t, i] = 0;
                        Css[t, i] = 0;
                        nArea[t, i] = 0;
                        sArea[t, i] = 0;
                        lArea[i] = 0;
                        mArea[i] = 0;
                        nAreaCount[i] = 0;
                        eAreaCount[i] = 0;
                        qm[t, i] = 0;
                        qc[t, i] = 0;
                        Cqm[t, i] = 0;
                        Cqc[t, i] = 0;

                        // Depths for this step; a null read ends the whole method at once.
                        float[] H = ws.ReadCellData(timeStartIdx + t, cIndex);
                        if (H == null) 
	                        return;
                        // C is indexed [class][cell position][layer]; the first velocity component
                        // feeds the east/west faces and the second the north/south faces.
                        float[][][] C = this.Parameter.GetCellValues(times[timeStartIdx + t], timeStartIdx + t, cIndex);
                        float[][][] Veleee = vel.ReadVelocities_UnRotated(Common.Enums.Parameters.VEL, timeStartIdx + t, cIndex);
                        ncell = 0;
                        currentFluxArea = 0;

                        // east/west faces
                        foreach (Cell wwc in cList)
                        {
                            // Positions in cIndex for this cell and its neighbours; a missing
                            // neighbour gives -1.
                            ncell = Array.IndexOf(cIndex, wwc.ID - 1);
                            nid = wwc.North == null ? -1 : Array.IndexOf(cIndex, wwc.North.ID - 1);
                            sid = wwc.South == null ? -1 : Array.IndexOf(cIndex, wwc.South.ID - 1);
                            eid = wwc.East == null ? -1 : Array.IndexOf(cIndex, wwc.East.ID - 1);
                            wid = wwc.West == null ? -1 : Array.IndexOf(cIndex, wwc.West.ID - 1);
                            // dz starts as this cell's DZCK layer values; the branch for a higher
                            // west bottom replaces it with renormalised values.
                            for (int p = 0; p < KC; p++)
                            {
                                dz[p] = m_model.Grid.DZCK(wwc.ID - 1, p, 1f);
                            }
                            // Only cells whose west neighbour is not itself on the transect
                            // contribute an east/west flow.
                            isAdd = false;
                            foreach (Cell wwc2 in cList)
                            {
                                if (wwc.West != null && wwc2.ID == wwc.West.ID)
                                {
                                    isAdd = true;
                                    break;
                                }
                            }
                            if (!isAdd)
                            {
                                // Depth and face width default to this cell's own values and
                                // change only when a west neighbour exists.
                                y = H[ncell];
                                A = wwc.DY;
                                if (wwc.West != null)
                                {
                                    Cell west = wwc.West;
                                    Cell south = wwc.South;
                                    westDX = 0.5 * (wwc.DX + west.DX);
                                    westDY = 0.5 * (wwc.DY + west.DY);
                                    southDX = 0.5 * (wwc.DX + (south != null ? south.DX : 0f));
                                    southDY = 0.5 * (wwc.DY + (south != null ? south.DY : 0f));
                                    cellArea = wwc.DX * wwc.DY;
                                    nbrArea = west.DX * west.DY;
                                    westFace = westDX * westDY;
                                    // With equal bottom layers the face depth is half the
                                    // area-weighted sum of both depths over the face area: two 10
                                    // by 10 cells with depths 2 and 4 give 0.5 * (100*2 + 100*4) /
                                    // 100 = 3.
                                    if (west.KL == wwc.KL)
                                    {
                                        y = 0.5 * (cellArea * y + nbrArea * H[wid]) / westFace;
                                    }
                                    else if (west.KL > wwc.KL)
                                    {
                                        // With a higher west bottom the depth is the larger of
                                        // half this depth times the DZCK value at the west bottom
                                        // layer and the west depth raised by a tenth of that
                                        // value; the DZCK values from that layer up are
                                        // renormalised to sum to 1 and lower layers become 0.
                                        c1 = H[ncell] * m_model.Grid.DZCK(wwc.ID - 1, west.KL - 1, 1f);
                                        y = 0.5 * c1;
                                        c2 = H[wid] * (1 + m_model.Grid.DZCK(wwc.ID - 1, west.KL - 1, 1f) * 0.1);
                                        y = Math.Max(y, c2);
                                        areaTotal = 0;
                                        dz = new double[KC];
                                        for (int j = west.KL - 1; j < KC; j++)
                                        {
                                            dz[j] = m_model.Grid.DZCK(wwc.ID - 1, j, 1f);
                                            areaTotal = areaTotal + dz[j];
                                        }
                                        if (areaTotal > 0)
                                        {
                                            for (int j = west.KL - 1; j < KC; j++)
                                            {
                                                dz[j] = dz[j] / areaTotal;
                                            }
                                        }
                                    }
                                    else if (west.KL < wwc.KL)
                                    {
                                        c1 = H[wid] * m_model.Grid.DZCK(west.ID - 1, wwc.KL - 1, 1f);
                                        y = 0.5 * c1;
                                        c2 = H[ncell] * (1 + m_model.Grid.DZCK(west.ID - 1, wwc.KL - 1, 1f) * 0.1);
                                        y = Math.Max(y, c2);
                                    }
                                    // The face width becomes the mean of the two cells' DY.
                                    A = westDY;
                                }
                                z = 0.0;
                                if (Veleee != null)
                                {
                                    // Flow through the face sums, over the layers from KL-1 up,
                                    // velocity times face width times layer value times depth: one
                                    // layer with velocity 0.5, width 10, value 1 and depth 3 gives
                                    // 15.
                                    for (int n = KC - 1; n >= wwc.KL - 1; n--)
                                    {
                                        z = z + Veleee[0][ncell][n] * A * dz[n] * y;
                                    }
                                    // w is the depth-averaged velocity, or the layer ilyr value;
                                    // its sign chooses which cell supplies the concentration.
                                    if (ilyr < 0) //averaged
                                    {
                                        w = 0;
                                        for (int n = wwc.KL - 1; n < KC; n++)
                                        {
                                            // The east/west average weights each layer by its DZCK
                                            // value, over layers from KL-1 up.
                                            w = w + (float)(Veleee[0][ncell][n] * m_model.Grid.DZCK(wwc.ID - 1, n, 1f));
                                        }
                                    }
                                    else // single layer
                                    {
                                        w = Veleee[0][ncell][ilyr];
                                    }
                                }
                                // Depths and flows accumulate per polyline; the depth sum is
                                // divided by the face count after the loop.
                                lArea[i] += y;
                                Css[t, i] += (float)z;
                                Bss[t, i] += (float)Math.Abs(z);
                                nAreaCount[i]++;
                                // Mass flux and concentration are computed only for parameters
                                // whose output is OutputWC or OutputWQ.
                                if (this.Parameter.Output is OutputWC || this.Parameter.Output is OutputWQ)
                                {
                                    concQ = 0f;
                                    // For positive w the west cell supplies the concentration
                                    // unless it is a boundary-group cell, in which case this cell
                                    // does unless it is one itself; otherwise this cell supplies
                                    // it unless the east neighbour is a boundary-group cell. The
                                    // value is summed over layers weighted by DZCK.
                                    if (w > 0)
                                    {
                                        if (wwc.West != null && !IsBcGroupLevel(wwc.West))
                                        {
                                            for (int k = wwc.West.KL - 1; k < KC; k++)
                                            {
                                                Result3 = 0f;
                                                // ClsID 0 sums all classes; otherwise only the
                                                // single class slot ipt is used.
                                                if (ClsID == 0)
                                                {
                                                    for (int m = 0; m < this.Parameter.Classes; m++)
                                                    {
                                                        Result3 += C[m][wid][k];
                                                    }
                                                }
                                                else
                                                {
                                                    Result3 = C[ipt][wid][k];
                                                }
                                                concQ += (float)(Result3 * m_model.Grid.DZCK(wwc.West.ID - 1, k, 1f));
                                            }
                                        }
                                        else if (!IsBcGroupLevel(wwc))
                                        {
                                            for (int k = wwc.KL - 1; k < KC; k++)
                                            {
                                                Result3 = 0f;
                                                if (ClsID == 0)
                                                {
                                                    for (int m = 0; m < this.Parameter.Classes; m++)
                                                    {
                                                        Result3 += C[m][ncell][k];
                                                    }
                                                }
                                                else
                                                {
                                                    Result3 = C[ipt][ncell][k];
                                                }
                                                concQ += (float)(Result3 * m_model.Grid.DZCK(wwc.ID - 1, k, 1f));
                                            }
                                        }
                                    }
                                    else if (!IsBcGroupLevel(wwc.East))
                                    {
                                        for (int k = wwc.KL - 1; k < KC; k++)
                                        {
                                            Result3 = 0f;
                                            if (ClsID == 0)
                                            {
                                                for (int m = 0; m < this.Parameter.Classes; m++)
                                                {
                                                    Result3 += C[m][ncell][k];
                                                }
                                            }
                                            else
                                            {
                                                Result3 = C[ipt][ncell][k];
                                            }
                                            concQ += (float)(Result3 * m_model.Grid.DZCK(wwc.ID - 1, k, 1f));
                                        }
                                    }
                                    // Negative concentrations count as zero.
                                    if (concQ < 0)
                                    {
                                        concQ = 0;
                                    }
                                    // qm keeps the signed mass flux; qc accumulates concentration
                                    // times absolute flow, later divided by the total absolute
                                    // flow to give a flow-weighted average.
                                    qm[t, i] += concQ * z;
                                    qc[t, i] += concQ * Math.Abs(z);
                                    currentFluxArea += Math.Abs(z);
                                }
                            }
                        }
                        if (nAreaCount[i] > 0)
                        {
                            // Average east/west face depth over the contributing faces.
                            lArea[i] = lArea[i] / nAreaCount[i];
                            if (this.Parameter.Output is OutputWC || this.Parameter.Output is OutputWQ)
                            {
                                // Concentration 5 on a flow of 10 and concentration 1 on a flow of
                                // -30 give qc = (50 + 30) / 40 = 2.
                                if (currentFluxArea > 0)
                                {
                                    qc[t, i] = qc[t, i] / currentFluxArea;
                                }
                            }
                        }

                        // north/south faces
                        currentFluxArea = 0;
                        ncell = 0;
                        foreach (Cell wwc in cList)
                        {
                            ncell = Array.IndexOf(cIndex, wwc.ID - 1);
                            nid = wwc.North == null ? -1 : Array.IndexOf(cIndex, wwc.North.ID - 1);
                            sid = wwc.South == null ? -1 : Array.IndexOf(cIndex, wwc.South.ID - 1);
                            eid = wwc.East == null ? -1 : Array.IndexOf(cIndex, wwc.East.ID - 1);
                            wid = wwc.West == null ? -1 : Array.IndexOf(cIndex, wwc.West.ID - 1);
                            for (int k = 0; k < KC; k++)
                            {
                                dz[k] = m_model.Grid.DZCK(wwc.ID - 1, k, 1f);
                            }
                            // The north/south pass mirrors the east/west one with the south
                            // neighbour: only cells whose south neighbour is off the transect
                            // contribute, the face width is the cell's DX, and the second velocity
                            // component is used.
                            isAdd = false;
                            foreach (Cell wwc2 in cList)
                            {
                                if (wwc.South != null && wwc2.ID == wwc.South.ID)
                                {
                                    isAdd = true;
                                    break;
                                }
                            }
                            if (!isAdd)
                            {
                                y = H[ncell];
                                xArea = wwc.DX;
                                if (wwc.South != null)
                                {
                                    Cell west = wwc.West;
                                    Cell south = wwc.South;
                                    westDX = 0.5 * (wwc.DX + (west != null ? west.DX : 0f));
                                    westDY = 0.5 * (wwc.DY + (west != null ? west.DY : 0f));
                                    southDX = 0.5 * (wwc.DX + south.DX);
                                    southDY = 0.5 * (wwc.DY + south.DY);
                                    cellArea = wwc.DX * wwc.DY;
                                    nbrArea = south.DX * south.DY;
                                    southFace = southDX * southDY;
                                    // Same face-depth rule as for the west face, applied with the
                                    // south neighbour.
                                    if (south.KL == wwc.KL)
                                    {
                                        y = 0.5 * (cellArea * y + nbrArea * H[sid]) / southFace;
                                    }
                                    else if (south.KL > wwc.KL)
                                    {
                                        c1 = H[ncell] * m_model.Grid.DZCK(wwc.ID - 1, south.KL - 1, 1f);
                                        y = 0.5 * c1;
                                        c2 = H[sid] * (1 + m_model.Grid.DZCK(wwc.ID - 1, south.KL - 1, 1f) * 0.1);
                                        y = Math.Max(y, c2);
                                        areaTotal = 0;
                                        dz = new double[KC];
                                        for (int j = south.KL - 1; j < KC; j++)
                                        {
                                            dz[j] = m_model.Grid.DZCK(wwc.ID - 1, j, 1f);
                                            areaTotal = areaTotal + dz[j];
                                        }
                                        if (areaTotal > 0)
                                        {
                                            for (int j = south.KL - 1; j < KC; j++)
                                            {
                                                dz[j] = dz[j] / areaTotal;
                                            }
                                        }
                                    }
                                    else if (south.KL < wwc.KL)
                                    {
                                        c1 = H[sid] * m_model.Grid.DZCK(south.ID - 1, wwc.KL - 1, 1f);
                                        y = 0.5 * c1;
                                        c2 = H[ncell] * (1 + m_model.Grid.DZCK(south.ID - 1, wwc.KL - 1, 1f) * 0.1);
                                        y = Math.Max(y, c2);
                                    }
                                    A = westDY;
                                }
                                z = 0.0;
                                if (Veleee != null)
                                {
                                    for (int n = KC - 1; n >= wwc.KL - 1; n--)
                                    {
                                        // North/south flow uses the cell's DX as face width.
                                        z = z + Veleee[1][ncell][n] * xArea * dz[n] * y;
                                    }
                                    if (ilyr < 0) //averaged
                                    {
                                        v = 0;
                                        for (int n = wwc.KL - 1; n < KC; n++)
                                        {
                                            // The north/south average weights by dz, which holds
                                            // the renormalised values when the south side starts
                                            // higher.
                                            v = v + (float)(Veleee[1][ncell][n] * dz[n]);
                                        }
                                    }
                                    else // single layer
                                    {
                                        v = Veleee[1][ncell][ilyr];
                                    }
                                }
                                mArea[i] += y;
                                sArea[t, i] += (float)z;
                                nArea[t, i] += (float)Math.Abs(z);
                                eAreaCount[i]++;
                                if (this.Parameter.Output is OutputWC || this.Parameter.Output is OutputWQ)
                                {
                                    concQ = 0f;
                                    // Positive v takes the concentration from the south cell
                                    // unless it is a boundary-group cell, then from this cell;
                                    // otherwise from this cell when the north neighbour exists and
                                    // is not a boundary-group cell, else concQ stays 0.
                                    if (v > 0)
                                    {
                                        if (wwc.South != null && !IsBcGroupLevel(wwc.South))
                                        {
                                            for (int n = wwc.South.KL - 1; n < KC; n++)
                                            {
                                                Result3 = 0f;
                                                if (ClsID == 0)
                                                {
                                                    for (int k = 0; k < this.Parameter.Classes; k++)
                                                    {
                                                        Result3 += C[k][sid][n];
                                                    }
                                                }
                                                else
                                                {
                                                    Result3 = C[ipt][sid][n];
                                                }
                                                concQ += (float)(Result3 * m_model.Grid.DZCK(wwc.South.ID - 1, n, 1f));
                                            }
                                        }
                                        else if (!IsBcGroupLevel(wwc))
                                        {
                                            for (int n = wwc.KL - 1; n < KC; n++)
                                            {
                                                Result3 = 0f;
                                                if (ClsID == 0)
                                                {
                                                    for (int k = 0; k < this.Parameter.Classes; k++)
                                                    {
                                                        Result3 += C[k][ncell][n];
                                                    }
                                                }
                                                else
                                                {
                                                    Result3 = C[ipt][ncell][n];
                                                }
                                                concQ += (float)(Result3 * m_model.Grid.DZCK(wwc.ID - 1, n, 1f));
                                            }
                                        }
                                    }
                                    else if (wwc.North != null && !IsBcGroupLevel(wwc.North))
                                    {
                                        for (int n = wwc.KL - 1; n < KC; n++)
                                        {
                                            Result3 = 0f;
                                            if (ClsID == 0)
                                            {
                                                for (int k = 0; k < this.Parameter.Classes; k++)
                                                {
                                                    Result3 += C[k][ncell][n];
                                                }
                                            }
                                            else
                                            {
                                                Result3 = C[ipt][ncell][n];
                                            }
                                            concQ += (float)(Result3 * m_model.Grid.DZCK(wwc.ID - 1, n, 1f));
                                        }
                                    }
                                    if (concQ < 0)
                                    {
                                        concQ = 0;
                                    }
                                    Cqm[t, i] += concQ * z;
                                    Cqc[t, i] += concQ * Math.Abs(z);
                                    currentFluxArea += Math.Abs(z);
                                }
                            }
                            ncell++;
                        }
                        // Averages for the north/south faces, as for the east/west ones.
                        if (eAreaCount[i] > 0)
                        {
                            mArea[i] = mArea[i] / eAreaCount[i];
                            if (this.Parameter.Output is OutputWC || this.Parameter.Output is OutputWQ)
                            {
                                if (currentFluxArea != 0)
                                {
                                    // Flow-weighted average concentration on the north/south
                                    // faces.
                                    Cqc[t, i] = Cqc[t, i] / currentFluxArea;
                                }
                            }
                        }
                    }
                }
                // Marks the model flux as loaded and closes only the outputs opened by this call.
                IODiagnostic.Instance.Done();
                IsModelLoaded = true;
                IsFluxLoaded = true;
                if (!isFileOpen[0]) { ws.Close(); }
                if (!isFileOpen[1]) { wc.Close(); }
                if (!isFileOpen[2]) { vel.Close(); }
                if (!isFileOpen[3]) { wq.Close(); }
                if (string.IsNullOrEmpty(parName))
                    parName = this.Parameter.Name;
                for (int i = 0; i < FluxPoly.Count; i++)
                {
                    TimeSeriesData xtsdq = new TimeSeriesData(baseDate);
                    TimeSeriesData xtsdc = new TimeSeriesData(baseDate);
                    TimeSeriesData xtsAvc = new TimeSeriesData(baseDate);
                    double a = 0;
                    double b1 = 0;
                    // Totals of absolute east/west flow (a) and north/south flow (b1) over all
                    // steps choose the dominant direction for fluxOpt values other than 0, 1 and
                    // 2.
                    for (int j = 0; j < sArea.GetLength(0); j++)
                    {
                        b1 += Math.Abs(sArea[j, i]);
                        a += Math.Abs(Css[j, i]);
                    }
                    for (int j = 0; j < sArea.GetLength(0); j++)
                    {
                        zusIdx = timeStartIdx;
                        if (zusIdx >= times.Length)
                        {
                            zusIdx = times.Length - 1;
                        }
                        timeIdx2 = zusIdx + j;
                        if (zusIdx + j >= times.Length)
                        {
                            timeIdx2 = zusIdx;
                        }
                        // fluxOpt 0 adds the absolute flows of both directions and the signed mass
                        // fluxes of both, and averages the two concentrations.
                        if (fluxOpt == 0)
                        {
                            // Points use the model time of the step, times[timeStartIdx + j].
                            xtsdq.AddPoint(times[timeStartIdx + j], (float)(nArea[j, i] + Bss[j, i]));
                            if (this.Parameter.Output is OutputWC || this.Parameter.Output is OutputWQ)
                            {
                                // The average concentration is the mean of the two directions'
                                // flow-weighted values, so 2 and 4 give 3.
                                xtsdc.AddPoint(times[timeStartIdx + j], (float)(Cqm[j, i] + qm[j, i]));
                                xtsAvc.AddPoint(times[timeStartIdx + j], (float)(qc[j, i] + Cqc[j, i]) / 2);
                            }
                        }
                        else if (fluxOpt == 1)//i-n, e-w
                        {
                            // fluxOpt 1 uses the east/west faces only.
                            xtsdq.AddPoint(times[timeStartIdx + j], (float)Css[j, i]);
                            if (this.Parameter.Output is OutputWC || this.Parameter.Output is OutputWQ)
                            {
                                xtsdc.AddPoint(times[timeStartIdx + j], (float)qm[j, i]);
                                xtsAvc.AddPoint(times[timeStartIdx + j], (float)qc[j, i]);
                            }
                        }
                        else if (fluxOpt == 2)
                        {
                            // fluxOpt 2 uses the north/south faces only.
                            xtsdq.AddPoint(times[timeStartIdx + j], (float)sArea[j, i]);
                            if (this.Parameter.Output is OutputWC || this.Parameter.Output is OutputWQ)
                            {
                                xtsdc.AddPoint(times[timeStartIdx + j], (float)Cqm[j, i]);
                                xtsAvc.AddPoint(times[timeStartIdx + j], (float)Cqc[j, i]);
                            }
                        }
                        else
                        {
                            // Any other fluxOpt uses the direction with the larger total: a = 120
                            // and b1 = 80 select east/west, and a tie also selects east/west.
                            if (b1 > a)
                            {
                                xtsdq.AddPoint(times[timeStartIdx + j], sArea[j, i]);
                            }
                            else
                            {
                                xtsdq.AddPoint(times[timeStartIdx + j], Css[j, i]);
                            }
                            if (this.Parameter.Output is OutputWC || this.Parameter.Output is OutputWQ)
                            {
                                if (b1 <= a)
                                {
                                    xtsdc.AddPoint(times[timeStartIdx + j], qm[j, i]);
                                    xtsAvc.AddPoint(times[timeStartIdx + j], qc[j, i]);
                                }
                                else
                                {
                                    xtsdc.AddPoint(times[timeStartIdx + j], Cqm[j, i]);
                                    xtsAvc.AddPoint(times[timeStartIdx + j], Cqc[j, i]);
                                }
                            }
                        }
                    }
                    // Per polyline FluxData receives the flow series, then, for concentration
                    // outputs, the mass flux (Type 1) and average concentration (Type 2) series.
                    FluxData.Add(xtsdq);
                    
                    // The flow series is named after its polyline plus a direction label.
                    xtsdq.Name = FluxPoly[i].Name;
                    xtsdc.Type = 0;
                    if (fluxOpt == 0)
                    {
                        xtsdq.Name += ", Total Flow";
                    }
                    else if (fluxOpt == 1)
                    {
                        xtsdq.Name += ", E/W Flow";
                    }
                    else if (fluxOpt == 2)
                    {
                        xtsdq.Name += ", N/S Flow";
                    }
                    else
                    {
                        // The label follows the same choice as the values above.
                        xtsdq.Name += a < b1 ? ", N/S Flow" : ", E/W Flow";
                    }
                    if ((this.Parameter.Output is OutputWC || this.Parameter.Output is OutputWQ))
                    {
                        xtsdc.Name = FluxPoly[i].Name;
                        xtsdc.Name += ", Mass Flux (g/s)";
                        xtsdc.Type = 1;
                        FluxData.Add(xtsdc);

                        xtsAvc.Name = FluxPoly[i].Name;
                        xtsAvc.Name += ", Average Conc";
                        xtsAvc.Type = 2;
                        FluxData.Add(xtsAvc);
                    }
                }
                if (isreport)
                {
                    // The report opens with the averages of all FluxData series and then lists,
                    // per polyline, the face flows and depths of the last step only.
                    report = AveragesSeries() + "\r\r";
                    report += m_model.RunTitle + "\r";

                    int p = ntime - 1;

                    for (int k = 0; k < FluxPoly.Count; k++)
                    {
                        if (p + timeStartIdx < times.Length)
                        {
                            report += string.Format("\tTime: {0}\t", times[p + timeStartIdx]);
                            // Depth Averaged when ilyr is negative, else the layer number.
                            report += "\t\t" + (ilyr < 0 ? "Depth Averaged" : "Layer: " + ilyr);
                            report += "\r\r";
                            report += "Water Flux - Sign Convention: (+) North/East, (-) South/West\r";
                            report += string.Format("   EW Flux:  \t{0:F3}\t ({1})\t\t# EW Faces:\t{2}\r\r", Css[p, k], xtext, nAreaCount[k]);
                            report += string.Format("   EW Abs:   \t{0:F3}\t ({1})\t\t# NS Faces:\t{2}\r\r", Bss[p, k], xtext, eAreaCount[k]);
                            report += string.Format("   NS Flux:  \t{0:F3}\t ({1})\r", sArea[p, k], xtext);
                            report += string.Format("   NS  Abs:  \t{0:F3}\t ({1})\r\r", nArea[p, k], xtext);
                            // Net flux here is the sum of the absolute north/south and east/west
                            // signed totals.
                            report += string.Format("   Net Flux: \t{0:F3}\t ({1})\r", Math.Abs(sArea[p, k]) + Math.Abs(Css[p, k]), xtext);
                            report += string.Format("   Total Abs: \t{0:F3}\t ({1})\r\r", nArea[p, k] + Bss[p, k], xtext);
                            report += "Average Face Depths\r";
                            report += string.Format("   EW Face:   \t{0:F3}\t ({1})\r", lArea[k], ytext);
                            report += string.Format("   NS Face:   \t{0:F3}\t ({1})\r\r\r", mArea[k], ytext);
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                // Errors during the computation are logged, not thrown; FluxData keeps whatever
                // was added before the failure.
                Common.SystemHelpers.LimitedLogger.Log("Error: " + ee.Message);
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        /// <summary>
        /// Summarises FluxData: for each series the count and mean of points whose value is not
        /// -999, plus the time range over all such points. With no valid points at all, the range
        /// shows the float limits it starts from. FluxData must not be null.
        /// </summary>
        public string AveragesSeries()
        {
            var sum2ln = 0.0;
            int n2sum = 0;

            int[] n0SumN = new int[FluxData.Count];
            double[] n0sum = new double[FluxData.Count];
            int k = 0;
            double no = -999;
            double xfirst = Single.MaxValue;
            double xlast = Single.MinValue;

            foreach (var s in FluxData)
            {
                for (int i = 0; i < s.Data.Count(); i++)
                {
                    if (s.Data[i].Y != no)
                    {
                        n2sum++;
                        sum2ln += s.Data[i].Y;
                        n0SumN[k]++;
                        n0sum[k] += s.Data[i].Y;
                        xfirst = Math.Min(xfirst, s.Data[i].X);
                        xlast = Math.Max(xlast, s.Data[i].X);
                    }
                }
                // A series without valid points reports -999 as its average.
                n0sum[k] = n0SumN[k] <= 0 ? no : n0sum[k] / n0SumN[k];
                k++;
            }
            sum2ln = n2sum <= 0 ? no : sum2ln / n2sum;

            var rpt = string.Format("Data Statistics: From {0:F3} to {1:F3}\n\r", xfirst, xlast);
            rpt += string.Format("Discharge {0} and Mass Flux Rate (g/s)",
                           (new UnitFlowCubicMeterPerSecond()).AsPrefix()) + "\n\r";
            k = 0;
            foreach (var s in FluxData)
            {
                rpt += string.Format(" Line {0}\t{1}\tnPoints: {2}\tAverage: {3:F3}\n\r", (k + 1).ToString("00"), s.Name, n0SumN[k], n0sum[k]);
                k++;
            }
            return rpt;
        }

		/// <summary>
		/// True when the cell's column and row match any cell of any group in BcGroupLevel; null
		/// gives false. Needs m_model set and scans every group cell on each call.
		/// </summary>
		public bool IsBcGroupLevel(Cell cell)
		{
            if (cell == null) { return false; }
            foreach (var bcg in m_model.BoundaryConditionRepository.BcGroupLevel)
			{
				foreach (var item in bcg.Cells)
				{
					if (item.Options.column_idx == cell.Col && item.Options.row_idx == cell.Row)
						return true;
				}
			}
			return false;
		}

		#region VP Station calibration
		/// <summary>
		/// Reads observed vertical profiles from FileData, shifted by timeOffset, relative to the
		/// model base date, and marks the data loaded.
		/// </summary>
		public virtual void LoadVeticalProfileData(Model model, double TBegin, double TEnd, double timeOffset = 0.0)
		{
			IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Loading from file for " + this.Name, true);
			VPData = new TimeseriesVPData(model.JsonInputData.RunControl.Timing.BaseDate);
			VPData.ReadVPFile(model, this.FileData, TBegin, TEnd, timeOffset);
			IsDataLoaded = true;
		}
		/// <summary>
		/// Builds the model profiles for this station, optionally at the given cell, and marks the
		/// model loaded.
		/// </summary>
		public virtual void LoadModelResultVP(Model model, Cell tcell = null)
		{
			IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Loading from model output for " + this.Name, true);
			VPResult = new TimeseriesVPData(model.JsonInputData.RunControl.Timing.BaseDate);
			VPResult.LoadModel(this, model, tcell);
			this.IsModelLoaded = true;
		}
		#endregion
		#region TS Station
		/// <summary>
		/// Locates the station cell once and keeps its zero-based index in CellIdx; if no cell
		/// contains X,Y it stays null and the search repeats on the next call. Result must already
		/// exist, since a null Result loads nothing.
		/// </summary>
		public virtual void LoadModelResult( IFieldLayer lyr, Model model, float TimeTol, double time, int timeIdx)
		{
			if (CellIdx == null)
			{
				Cell tcell = null;
                foreach (Cell pp in model.Grid.Cells)
                {
                    double xx = X, yy = Y;
                    if (pp.Contains(xx, yy))
                    {
                        tcell = pp;
                        break;
                    }
                }
                if (tcell != null)
                {
					CellIdx = new int[1];
					CellIdx[0] = tcell.ID-1;
				}
			}
			// The weighting boundary group is looked up only when K is -4.
			var lyrop = K == -4 ? FlowWeightingBcGroup(model) : null;
			if (this.Result != null)
				Result.LoadModel( lyr, this, model, time, timeIdx, lyrop);
		}

		/// <summary>
		/// Z holds the group ordinal written by LocateBcGroupByName: point-source groups first,
		/// then the BcGroupWR groups.
		/// </summary>
		private BoundaryGroupBase FlowWeightingBcGroup(Model model)
		{
			return BcGroupAt<BoundaryGroupBase>(Z, model.BoundaryConditionRepository.BcGroupPointSource, model.BoundaryConditionRepository.BcGroupWR);
		}

		/// <summary>
		/// Returns the boundary group owning the global ring/ordinal <paramref name="position"/>.
		/// Negative positions carry no group; positions past the loaded groups return null.
		/// </summary>
		public static T BcGroupAt<T>(double position, IReadOnlyList<T> pointSources, IReadOnlyList<T> withdrawalReturns) where T : class
		{
			// Example with 3 point sources and 2 BcGroupWR groups: 1.7 truncates to 1 and gives
			// point source 1; 4 gives BcGroupWR 1; 5 gives null; NaN or -1 gives null.
			if (double.IsNaN(position) || position < 0)
				return null;
			int idx = (int)position;
			if (idx < pointSources.Count)
				return pointSources[idx];
			idx -= pointSources.Count;
			if (idx >= withdrawalReturns.Count)
				return null;
			return withdrawalReturns[idx];
		}
		/// <summary>
		/// Turns the station's Info text into the group ordinal stored in Z, the form BcGroupAt
		/// reads. BcGroupWR is searched first, so a name in both lists resolves to it: with 3 point
		/// sources and a match at BcGroupWR 1, Z becomes 4. With no match Z keeps its file value.
		/// </summary>
		private void LocateBcGroupByName(Model model)
		{
			var bcgPS = model.BoundaryConditionRepository.BcGroupPointSource;
			var bcgWR = model.BoundaryConditionRepository.BcGroupWR;
			int index = bcgWR.FindIndex(bc => this.Info == bc.Options.Name);
			if (index >= 0)
			{
				this.Z = bcgPS.Count + index;
			}
			else
			{
				index = bcgPS.FindIndex(bc => this.Info == bc.Options.Name);
				if (index >= 0)
				{
					this.Z = index;
				}
			}
		}
		/// <summary>
		/// Same containing-cell search as LoadModelResult, filling CellIdx only when it is null.
		/// </summary>
		public void GetCellIdx(Model model)
		{
			if (CellIdx == null)
			{
				Cell tcell = null;
                foreach (Cell pp in model.Grid.Cells)
                {
                    double xx = X, yy = Y;
                    if (pp.Contains(xx, yy))
                    {
                        tcell = pp;
                        break;
                    }
                }
                if (tcell != null)
                {
					CellIdx = new int[1];
					CellIdx[0] = tcell.ID-1;
				}
			}
		}

		#endregion
		#region HF Station
		/// <summary>
		/// Loads the HF model series: locates the cell, picks the weighting group when K is -4, and
		/// reuses Result when present, creating it at the model base date otherwise. Times is
		/// passed by reference to LoadModelHF.
		/// </summary>
		public virtual void LoadModelResultHF(
			IFieldLayer lyr,
			Model model,
			float TimeTol,
			double TB, double TE,
			ref double[] Times)
		{
			IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Loading from model output for " + this.Name, true);
			GetCellIdx(model);
			var lyrop = K == -4 ? FlowWeightingBcGroup(model) : null;
			var time0 = model.JsonInputData.RunControl.Timing.BaseDate;
			
			if (this.Result == null)
				this.Result = new TimeSeriesData(time0);

			this.Result.LoadModelHF( lyr,  this, model, TB, TE, TimeTol, ref Times, lyrop);
		}
		#endregion
		/// <summary>
		/// Writes the calibration series to fileName. FX stations combine Data with the flux
		/// series, labelling columns only when the combination has rank 2, or write the first flux
		/// series alone; VP stations write the profile chart; other types combine Data with Result
		/// or write Result alone. With only observed data, nothing is written.
		/// </summary>
		public void ExportCalibrationTimeSeries(string fileName)
        {
            if (Type == ComparisonType.FX)
            {
                if (FluxData != null && Data != null && FluxData.Count > 0 && FluxData[0] != null)
                {
                    TimeSeriesData combTS = TimeSeriesData.CombineSeriesColumnsFX(Data, FluxData);
                    if (combTS != null)
                    {
                        if (combTS.Rank == 2)
                            combTS.Columns = new string[] { "Data", "Model" };
                        combTS.ExportToFile(fileName);
                    }
                }
                else if (FluxData != null && FluxData.Count > 0 && FluxData[0] != null)
                {
			        FluxData[0].Columns = new string[] { "Model" };
			        FluxData[0].ExportToFile(fileName);
                }
                    
            }
			else if (Type == ComparisonType.VP)
			{
				ExportCalibrationVPChart(fileName);
			}
            else
            {
                if (Result != null && Data != null)
                {
                    TimeSeriesData combTS = TimeSeriesData.CombineSeriesColumns(Data, Result);
					combTS.Columns = new string[] { "Data", "Model" };
					combTS.ExportToFile(fileName);
                }
                else if (Result != null)
                {
			        Result.Columns = new string[] { "Model" };
			        Result.ExportToFile(fileName);
                }
            }
		}
		
		/// <summary>
		/// Writes the vertical profiles in a nested count-prefixed text layout: a line with the
		/// profile count, then per profile a line with the number of sets, and each set as a count
		/// line followed by X and depth pairs on one line. When observed data exist, only as many
		/// profiles as both lists hold are written.
		/// </summary>
		public void ExportCalibrationVPChart(string fileName)
		{
			// Nothing is written without model profiles.
			if (VPResult == null || VPResult.pfDatas == null || VPResult.pfDatas.Count == 0) return;

			// Labels and tolerance come from the model's calibration settings when m_model is set,
			// else the defaults.
			string dataLbl = m_model?.Calibration?.DataLabel ?? "Data";
			string modelLbl = m_model?.Calibration?.ModelLabel ?? "Model";
			double tol = m_model?.Calibration?.VPTimeTol ?? 0.0f;
			bool hasData = VPData != null && VPData.pfDatas != null && VPData.pfDatas.Count > 0;

			int count = hasData
				? Math.Min(VPData.pfDatas.Count, VPResult.pfDatas.Count)
				: VPResult.pfDatas.Count;

			using (var sw = new StreamWriter(fileName))
			{
				// Outer: number of VP pairs
				sw.WriteLine("{0}\t({1})", count, "Vertical Profile: " + Name);

				for (int p = 0; p < count; p++)
				{
					var resultPts = VPResult.pfDatas[p];
					// The last model point gives the reference depth; observed depths are written
					// as refZ - Y, so with refZ 5.0 an observed Y of 1.2 is written as 3.8000.
					float refZ = resultPts[resultPts.Count - 1].Y; // depth at subtract (model surface)

					// Without observed data every model profile is written; with data, the model
					// set appears only when PairsWith accepts its time against the data within
					// VPTimeTol.
					bool pairsWithData = !hasData || VPResult.PairsWith(VPData, p, tol);
					var label = new ProfileTimeLabel(
						dataLbl,
						hasData ? (DateTime?)VPData.BaseDate.AddDays(VPData.Times[p]) : null,
						modelLbl,
						pairsWithData ? (DateTime?)VPResult.BaseDate.AddDays(VPResult.Times[p]) : null);
					string dataText = label.DataText;
					string modelText = label.ModelText;

					// Inner line: description + number of field sets (Data and/or Model)
					string desc = label.Title(ProfileTimeTitle.DataAndModel);
					// The set count is 2 for a matched pair and 1 for data alone or model alone.
					int numSets = (hasData ? 1 : 0) + (pairsWithData ? 1 : 0);

					sw.WriteLine("{0}\t({1})", numSets, desc);

					// Data field set (flip Y relative to reference so canvas draws correctly)
					if (hasData)
					{
						var dataPts = VPData.pfDatas[p];
						sw.WriteLine("{0}\t({1})", dataPts.Count, dataText);
						foreach (var pt in dataPts)
							sw.Write("{0}\t{1:F4} ", pt.X, refZ - pt.Y);
						sw.WriteLine();
					}

                    // Model field set (skip first/last reference rows, same as file)
                    if (pairsWithData)
                    {
						// The first and last model points are left out, so a profile of 12 points
						// writes 10.
						int nModel = resultPts.Count - 2;
						sw.WriteLine("{0}\t({1})", nModel, modelText);
						for (int i = 1; i < resultPts.Count - 1; i++)
							sw.Write("{0}\t{1:F4} ", resultPts[i].X, resultPts[i].Y);
						sw.WriteLine();
					}
				}
			}
		}

		/// <summary>
		/// Display text: name, parameter name, class when positive, then the layer, fixed depth or
		/// fixed elevation, or "Depth Averaged" when K is 0 and ParID positive, for example "Gauge,
		/// Salinity, Layer 3".
		/// </summary>
		public override string ToString()
		{
            var dlname = Name;
            if (Parameter != null)
            {
                dlname += ", " + Parameter.Name;
            }

            if (ClsID > 0)
            {
                dlname += ", Class " + ClsID;
            }

            if (K > 0)
            {
                dlname += ", Layer " + K;
            }
            else if(K == (int)Aggregate.Fixed)
            {
                // Fixed depth and fixed elevation both show Z with two decimals in metres.
                dlname += ", Fixed Depth " + $"{Z:F2} m";
            }
            else if(K == (int)Aggregate.FixedZ)
			{
				dlname += ", Fixed Elev. " + $"{Z:F2} m";
            }
            else if(K == 0 && ParID > 0)
			{
				dlname += ", Depth Averaged";
            }
            

			return dlname;
		}
    }
}
