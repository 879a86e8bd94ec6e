/*
 * Describes one calibration station and carries it from its INI section to loaded, mapped and
 * exported series. ReadFromFile picks a reader by ComparisonType (TS/CP, HF, VP, FX or CR), which
 * fills location, codes and file paths from a "<Type>Calib_<index>" section. It then either turns
 * the legacy ParID/ClsID pair into a Parameters value and a model Parameter (ConvertParamCode,
 * MapParameters), or derives the view codes from an explicit VarID (HandleSpecialCases,
 * GetViewParametersCode), and finally builds the file names with UpdateFileName. Later calls load
 * observed series, model results or earlier exports into Data, Result, VPData, VPResult and
 * FluxData, and FluxTool integrates velocity times depth across polylines to fill FluxData. The
 * layer option K decides how Z is read, and m_model is set only by the mapping methods and
 * FluxTool, so IsBcGroupLevel depends on one of them having run first.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.IO.Specialized;
using EVRALIX.EFDC.Parameter;

using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Fields and properties are public and are written directly by the readers, mappers and
    /// loaders in this class. Assignments from outside pass through no checks.
    /// </summary>
    public class Station
    {
        /// <summary>
        /// Model captured by MapParameters, CheckParameters, GetViewParametersCode and FluxTool.
        /// IsBcGroupLevel, LoadFluxPoly, GetParamName and ExportCalibrationVPChart read it. Until
        /// one of the setters has run it is null: LoadFluxPoly then passes a null coordinate
        /// system, and the VP export falls back to the plain "Data" and "Model" labels.
        /// </summary>
        protected Model m_model;
        private ICoordinateTransformation trans;

        /// <summary>
        /// The copy constructor copies it together with Shift. The default of 1 applies to stations
        /// built any other way.
        /// </summary>
        public double Scale = 1;

        /// <summary>
        /// These are the coordinate location for observational data or EE2 location information
        /// </summary>
        public int I, J, L;

        public double Shift;
        /// <summary>
        /// For station paramter type, LayerOption 
        /// </summary>
        public Parameters VarID;

        /// <summary>
        /// Section number of the calibration entry, set by each reader from its index argument.
        /// UpdateFileName prints it with at least three digits, so 7 becomes "007" and 1234 stays
        /// "1234".
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        ///  Station Name
        /// </summary>
        public String Name { get; set; }

        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>
        /// What Z means depends on K. It is a fixed depth when K is -2, a fixed elevation when K is
        /// -3, and a combined flow/WR boundary-group position when K is -4. GetLayerOption and
        /// GetModelResult pass it on as the layer Level.
        /// </summary>
        public double Z { get; set; }

        /// <summary>
        /// This is the corresponding EE Layer Number
        /// </summary>
        public int K { get; set; }

        /// <summary>
        /// Calibration parameter code
        /// </summary>

        public int ParID { get; set; }

        /// <summary>
        /// Parameter code string used for viewing
        /// </summary>
        public string ViewParID { get; set; }

        public string Params { get; set; }

        public int GrpID { get; set; }
        public float Ravg { get; set; }
        /// <summary>
        /// Taken from the "Use" key, where an integer counts as used only when it is 1.
        /// MapParameters also turns it off when the codes map to no model parameter, unless
        /// existing results are being reloaded.
        /// </summary>
        public bool IsUsed { get; set; }
        /// <summary>
        /// Holds the "Info" text for TS, HF and FX sections. The TS and HF readers match it against
        /// boundary group names when K is -4. Cruise stations hold the "Date" key here instead.
        /// </summary>
        public string Info { get; set; }
        /// <summary>
        /// Path of the observation file from the "FName" key. LoadObservationData reads time series
        /// from it, and LoadVeticalProfileData reads profiles from it.
        /// </summary>
        public string FileData { get; set; }
        /// <summary>
        /// For flux stations, this is the polyline file read by LoadFluxPoly. It comes from
        /// "Fxline" or, failing that, "FXFile". Cruise stations reuse it for the CRDataType text.
        /// </summary>
        public string FXLine { get; set; }

        public OutputType FileID;
        public int ClsID, SubOpt;
        /// <summary>
        /// Dissolved oxygen cutoff read from "DOCutoff". It goes into the layer options and into
        /// DissolvedOxygen.GetDoOpt when unit options are built.
        /// </summary>
        public float DOCutoff;
        public int Index;

        /// <summary>
        /// Set by GetModelResult from the bed elevation (BELV) of the cell that holds the station.
        /// </summary>
        public double Elev;

        /// <summary>
        /// UpdateFileName rebuilds FileImage and FileExport from Prefix, ID, Name and the parameter
        /// text. LoadExportedData reads FileExport back, and the empty defaults hold until
        /// UpdateFileName runs.
        /// </summary>
        public String FileImage = "";
        public String FileExport = "";
        public String Prefix = "";
        public string Layers = "";
        public int bcType;

        /// <summary>
        /// Model parameter chosen by MapParameters or HandleSpecialCases, or null when the codes
        /// map to nothing. FluxTool and the FX branches of ReadExistingData read Parameter.Output
        /// directly, so those paths require a mapped parameter.
        /// </summary>
        public Parameter.Parameter Parameter;

        /// <summary>
        /// Observed and modelled vertical profiles for VP stations, filled by
        /// LoadVeticalProfileData and LoadModelResultVP.
        /// </summary>
        public TimeseriesVPData VPData;
        public TimeseriesVPData VPResult;
        /// <summary>
        /// Data holds observations and Result holds the model series at the station.
        /// ReadExistingData and LoadExportedData replace them with series read from files, and
        /// GetData shares them between copies.
        /// </summary>
        public TimeSeriesData Data, Result, Depth;
        /// <summary>
        /// Series for flux stations, per polyline: a flow series, followed by mass-flux and
        /// average-concentration series when the parameter's output is OutputWC or OutputWQ.
        /// ReadExistingData relies on that order when it reloads an export.
        /// </summary>
        public List<TimeSeriesData> FluxData;
        
        /// <summary>
        /// Chooses the reader in ReadFromFile, the file prefix, the FX handling in mapping and
        /// loading, and the export layout.
        /// </summary>
        public ComparisonType Type;
        /// <summary>
        /// The error statistics start as new, empty objects. The copy constructor does not copy
        /// them, so a copy starts with its own empty statistics.
        /// </summary>
        public ErrorStat Stats = new ErrorStat();
        public ErrorStat MinStats = new ErrorStat();
        public ErrorStat MaxStats = new ErrorStat();

        /// <summary>
        /// To control user interaction or automatic recaluation
        /// </summary>
        public bool isMessage = true;

        /// <summary>
        /// Load-state flags. GetData copies them together with the series they describe, and
        /// GetViewParametersCode clears IsModelLoaded when the view code changes.
        /// </summary>
        public bool IsLoadExported = false;
        public bool IsDataExported = false;
        public bool IsDataLoaded = false;
        public bool IsModelLoaded = false;
        public bool IsFluxLoaded = false;
        public bool UseIce = false;

        #region Structure Version     
        /// <summary>
        /// Polylines read from FXLine by LoadFluxPoly. FluxTool reloads them on every call and
        /// returns without results when this stays null.
        /// </summary>
        public List<Polyline3D> FluxPoly;
        #endregion

        /// <summary>
        /// Cruise settings from ReadCRCalib. isCruiseUSGS comes from "USGSFormat" or from
        /// CRDataType 1, and isCruiseAverage comes from "CruiseAverage".
        /// </summary>
        public bool isCruiseUSGS;
        public bool isCruiseAverage;
        public bool IsCruiseLoaded;
        /// <summary>
        /// Cruise cell lists, which GetData shares by reference between copies.
        /// </summary>
        public List<Cell> CruiseData;
        public List<Cell> CruiseResult;
        public Cruise Cruise;

        /// <summary>
        /// The name is one-based while ID is kept as given, so new Station(0) has ID 0 and Name
        /// "Station_1".
        /// </summary>
        public Station(int id = 0)
        {
            ID = id;
            Name = "Station_" + (id + 1).ToString();
        }

        /// <summary>
        /// Copies the settings. GetData then shares the loaded series by reference, while the cell
        /// index gets its own copy.
        /// </summary>
        public Station(Station stn)
        {
            ID = stn.ID;
            Name = stn.Name;

            X = stn.X;
            Y = stn.Y;
            Z = stn.Z;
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

            // The Parameter object is shared rather than cloned, so both stations refer to the
            // same model parameter.
            this.Parameter = stn.Parameter;

            ClsID = stn.ClsID;

            Info = stn.Info;

            FileData = stn.FileData;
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
        /// Takes over another station's loaded results and load flags without touching this
        /// station's own settings such as name, codes or location. Lists and series are shared, so
        /// points added through one station show in the other. Only CellIdx gets its own copy.
        /// </summary>
        public void GetData(Station stn)
        {
            this.CruiseData = stn.CruiseData;
            this.CruiseResult = stn.CruiseResult;
            this.IsDataLoaded = stn.IsDataLoaded;
            this.IsModelLoaded = stn.IsModelLoaded;
            this.IsFluxLoaded = stn.IsFluxLoaded;
            this.IsLoadExported = stn.IsLoadExported;
            this.IsDataExported = stn.IsDataExported;
            this.IsCruiseLoaded = stn.IsCruiseLoaded;
            this.isHF = stn.isHF;

            this.isCruiseUSGS = stn.isCruiseUSGS;
            this.isCruiseAverage = stn.isCruiseAverage;

            FluxPoly = stn.FluxPoly;
            this.VPData = stn.VPData;
            this.VPResult = stn.VPResult;

            this.Data = stn.Data;
            this.FluxData = stn.FluxData;
            this.Result = stn.Result;
            this.Depth = stn.Depth;
            // Deep-cloned so that re-locating one copy does not move the other.
            this.CellIdx = DeepCopyByExpressionTrees.DeepClone(stn.CellIdx, null);

            // FluxID and OutputHF are shared too, so a copy reports the same flux line name and HF
            // output as its source.
            FluxID = stn.FluxID;

            this.OutputHF = stn.OutputHF;
        }


        /// <summary>
        /// Builds a map label at X, Y, Z. Data refers back to this station and Text carries Name,
        /// so code that receives the annotation can reach the station.
        /// </summary>
        public Annotation Location()
        {
            Annotation pa = new Annotation(X, Y, Z);
            pa.Data = this;
            pa.Text = Name;
            return pa;
        }
         
        public void SetCellIndices(int col, int row)
        {
            I = col;
            J = row;
        }
        

        /// <summary>
        /// Fills a TS or CP station from section "TSCalib_&lt;index&gt;", and an empty or missing
        /// section changes nothing. ID, I, J, K, X, Y, Z, Class, Grp and FName are read without a
        /// key check, so a section lacking one throws KeyNotFoundException. The catch below only
        /// shows the message, and the fields set up to that point keep their new values.
        /// </summary>
        public void ReadTSCalib(Model model, IniFile fi, int index)
        {
            try
            {
                Dictionary<string, string> de = new Dictionary<string, string>();

                de = fi.ReadSection("TSCalib_" + index.ToString());
                int varID = 0;
                if (de.Count > 0)
                {
                    // ID comes from the section number, while the section's "ID" key becomes the
                    // display Name.
                    ID = index;
                    Name = de["ID"];
                    // Each parse helper gets the current field value as its second argument, which
                    // serves as the fallback, as with CRDataType in the cruise reader.
                    this.I = Utilities.ParseInt(de["I"], this.I);
                    this.J = Utilities.ParseInt(de["J"], this.J);
                    this.K = Utilities.ParseInt(de["K"], this.K);
                    this.X = Utilities.ParseDbl(de["X"], this.X);
                    this.Y = Utilities.ParseDbl(de["Y"], this.Y);
                    this.Z = Utilities.ParseDbl(de["Z"], this.Z);

                    if (de.ContainsKey("VarID"))
                    {
                        // A VarID entry that does not parse gives 0. ReadFromFile treats 0 as no
                        // VarID and maps from the legacy codes instead.
                        this.VarID = (Parameters)Utilities.ParseInt(de["VarID"], varID);
                    }
                    if (de.ContainsKey("Param"))
                    {
                        // ParID keeps its previous value when the section has no "Param" key.
                        this.ParID = Utilities.ParseInt(de["Param"], this.ParID);
                    }
                    this.ClsID = Utilities.ParseInt(de["Class"], this.ClsID);

                    // SubOpt later picks the toxic, biota or dissolved-oxygen unit variant. A
                    // missing key keeps the previous value.
                    if (de.ContainsKey("SubOpt"))
                    {
                        this.SubOpt = Utilities.ParseInt(de["SubOpt"], this.SubOpt);
                    }
                    if (de.ContainsKey("DOCutoff"))
                    {
                        this.DOCutoff = Utilities.ParseFltSafe(de["DOCutoff"], this.DOCutoff);
                    }

                    if (de.ContainsKey("UseIce"))
                    {
                        this.UseIce = Utilities.ParseBool(de["UseIce"], this.UseIce);
                    }

                    this.GrpID = Utilities.ParseInt(de["Grp"], this.GrpID);
                    if (de.ContainsKey("RAvg"))
                    {
                        this.Ravg = Utilities.ParseFltSafe(de["RAvg"], this.Ravg);
                    }

                    if (de.ContainsKey("Use"))
                    {
                        // An integer "Use" is true only when it equals 1. Any other number means
                        // unused, and non-numeric text is read as a boolean.
                        if (int.TryParse(de["Use"].ToString(), out int result))
                        {
                            this.IsUsed = result == 1;
                        }
                        else
                        {
                            this.IsUsed = Utilities.ParseBool(de["Use"], this.IsUsed);
                        }

                    }                 
                    this.FileData = de["FName"];

                    // Info is cleared first, so a section without the key does not keep text from
                    // an earlier read.
                    this.Info = "";
                    if (de.ContainsKey("Info"))
                    {
                        this.Info = de["Info"];
                    }

                    // Only the options 0, -1, -2, -3, -4 or a layer 1..KC survive. Anything else
                    // becomes 0.
                    K = ConvertLayerOpts(model.Grid.KC, K);
                 
                    // K == -4 selects a boundary group by name. Z then holds a position in one
                    // combined list, with flow groups first and withdrawal/return groups after
                    // them. For example, with 3 flow groups, the second WR group gives Z = 4.
                    // LoadModelResult and LoadModelResultHF decode Z back into a group using the
                    // same layout.
                    if (K == -4)
                    {
                        // k is the position in the flow list. If the name matches no group in
                        // either list, Z keeps the value read from the file. A name found in both
                        // lists ends as the WR position, because the second loop runs after the
                        // first.
                        int k = 0;
                        foreach (BoundaryGroup bc in model.BcGroupFlow)
                        {
                            if (Info == bc.Name)
                            {
                                Z = k;
                                break;
                            }
                            k++;
                        }
                        // WR positions start after the last flow group, even when a flow group
                        // already matched. The break above only leaves the first loop.
                        k = model.BcGroupFlow.Count;
                        foreach(BoundaryGroup bc in model.BcGroupWR)
                        {                          
                            if (Info == bc.Name)
                            {
                                Z = k;
                                break;
                            }
                            k++;
                        }
                    }

                    L = model.Grid.Sub2Ind(I, J);

                    double px1 = this.X;
                    double py1 = this.Y;
                    foreach (Cell task in model.Grid.Cells)
                    {
                        if (task.Contains(px1, py1, false))
                        {
                            L = task.ID;
                            I = task.Col;
                            J = task.Row;
                            break;
                        }
                    }                    
                }
                de = null;
                fi = null;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and not rethrown, so ReadFromFile goes on to map
                // whatever was read.
                DialogService.Show(ex.Message);
            }
        }

        /// <summary>
        /// Normalises a layer option read from a file. With KC 5, 3 stays 3, 7 and -5 become 0, and
        /// -1 becomes -6. The codes -2, -3 and -4 pass through unchanged.
        /// </summary>
        private int ConvertLayerOpts(int KC, int Layer)
        {
            switch (Layer)
            {
                case 0:
                    {
                        return 0;
                    }
                case -1:
                    {
                        // Layer option -1 from the file is kept internally as -6. ReadExistingData
                        // treats K == -6 as a multi-value result with one value per column.
                        return -6;

                    }
                case -2:
                    {
                        return -2;
                    }
                case -3:
                    {
                        return -3;
                    }
                case -4:
                    {
                        return -4;
                    }

                default:
                    if (Layer > 0 && Layer <= KC)
                    {
                        return Layer;
                    }                 
                    else
                    {
                        // Out-of-range layers fall back to 0, which ToString reports as depth
                        // averaged.
                        return  0;
                    }
            }
        }

        /// <summary>
        /// Same layout as ReadTSCalib, for section "HFCalib_&lt;index&gt;", with these differences:
        /// Param and RAvg are required, SubOpt and DOCutoff are not read, and there is no
        /// try/catch. A missing required key therefore throws to the caller.
        /// </summary>
        public void ReadHFCalib(Model model, IniFile fi, int index)
        {

            Dictionary<string, string> de = new Dictionary<string, string>();
            de = fi.ReadSection("HFCalib_" + index.ToString());
            int varID = 0;
            if (de.Count > 0)
            {
                ID = index;
                Name = de["ID"];
                this.I = Utilities.ParseInt(de["I"], this.I);
                this.J = Utilities.ParseInt(de["J"], this.J);
                this.K = Utilities.ParseInt(de["K"], this.K);
                this.X = Utilities.ParseDbl(de["X"], this.X);
                this.Y = Utilities.ParseDbl(de["Y"], this.Y);
                this.Z = Utilities.ParseDbl(de["Z"], this.Z);

                this.ParID = Utilities.ParseInt(de["Param"], this.ParID);
                if (de.ContainsKey("VarID"))
                {
                    this.VarID = (Parameters)Utilities.ParseInt(de["VarID"], varID);
                }
                this.ClsID = Utilities.ParseInt(de["Class"], this.ClsID);
                this.GrpID = Utilities.ParseInt(de["Grp"], this.GrpID);
                // RAvg is required here, while the TS reader treats it as optional.
                this.Ravg = Utilities.ParseFltSafe(de["RAvg"], this.Ravg);

                if (de.ContainsKey("UseIce"))
                {
                    this.UseIce = Utilities.ParseBool(de["UseIce"], this.UseIce);
                }

                if (de.ContainsKey("Use"))
                {
                    if (int.TryParse(de["Use"].ToString(), out int result))
                    {
                        this.IsUsed = result == 1;
                    }
                    else
                    {
                        this.IsUsed = Utilities.ParseBool(de["Use"], this.IsUsed);
                    }

                }
                this.FileData = de["FName"];

                this.Info = "";
                if (de.ContainsKey("Info"))
                {
                    this.Info = de["Info"];
                }

               
                L = model.Grid.Sub2Ind(I, J);
                K = ConvertLayerOpts(model.Grid.KC, K);
                // Uses the same combined flow-then-WR position for K == -4 as ReadTSCalib. Both
                // readers must keep this layout in step with LoadModelResult and
                // LoadModelResultHF, which decode it.
                if (K == -4)
                {
                    int k = 0;
                    foreach (BoundaryGroup bc in model.BcGroupFlow)
                    {
                        if (Info == bc.Name)
                        {
                            Z = k;
                            break;
                        }
                        k++;
                    }
                    k = model.BcGroupFlow.Count;
                    foreach (BoundaryGroup bc in model.BcGroupWR)
                    {
                        if (Info == bc.Name)
                        {
                            Z = k;
                            break;
                        }
                        k++;
                    }
                }

                double px = this.X;
                double py = this.Y;
                foreach (Cell task in model.Grid.Cells)
                {
                    if (task.Contains(px, py, false))
                    {
                        L = task.ID;
                        I = task.Col;
                        J = task.Row;
                        break;
                    }
                }
               
                
            }
            de = null;
            fi = null;
        }


        /// <summary>
        /// Fills a VP station from section "VPCalib_&lt;index&gt;" and returns at once when the
        /// section is empty. No K or Z is read, because K is set to KC below.
        /// </summary>
        public void ReadVPCalib(Model model, IniFile fi, int index, int KC)
        {

            Dictionary<string, string> de = new Dictionary<string, string>();
            de = fi.ReadSection("VPCalib_" + index.ToString());
            if (de.Count == 0)
            {
                return;
            }
            ID = index;
            // The "ID" key is required in VP sections, and a missing one throws to the caller.
            Name = de["ID"];
            int varID = 0;
            this.I = Utilities.ParseInt(de["I"], this.I);
            this.J = Utilities.ParseInt(de["J"], this.J);
            this.X = Utilities.ParseDbl(de["X"], this.X);
            this.Y = Utilities.ParseDbl(de["Y"], this.Y);
            if (de.ContainsKey("VarID"))
            {
                this.VarID = (Parameters)Utilities.ParseInt(de["VarID"], varID);
            }
            if (de.ContainsKey("Param"))
            {
                this.ParID = Utilities.ParseInt(de["Param"], this.ParID);
            }
            this.ClsID = Utilities.ParseInt(de["Class"], this.ClsID);

            if (de.ContainsKey("SubOpt"))
            {
                this.SubOpt = Utilities.ParseInt(de["SubOpt"], this.SubOpt);
            }
            if (de.ContainsKey("DOCutoff"))
            {
                this.DOCutoff = Utilities.ParseFltSafe(de["DOCutoff"], this.DOCutoff);
            }

            if (de.ContainsKey("UseIce"))
            {
                this.UseIce = Utilities.ParseBool(de["UseIce"], this.UseIce);
            }

            // "Use" is read without a key check in the VP, FX and CR readers, so a section without
            // it throws KeyNotFoundException.
            if (int.TryParse(de["Use"].ToString(), out int result))
            {
                this.IsUsed = result == 1;
            }
            else
            {
                this.IsUsed = Utilities.ParseBool(de["Use"], this.IsUsed);
            }

            this.FileData = de["FName"];
            // Vertical profiles always start from the top layer, KC. ConvertLayerOpts then keeps
            // it, since KC is within 1..KC.
            K = KC;
            L = model.Grid.Sub2Ind(I, J);     
            double px = this.X;
            double py = this.Y;

            foreach (Cell task in model.Grid.Cells)
            {
                if (task.Contains(px, py, false))
                {
                    L = task.ID;
                    I = task.Col;
                    J = task.Row;
                    break;
                }
            }
           

            de = null;
            // KC here comes from the grid, while the assignment above used the KC argument.
            // ReadFromFile passes model.Grid.KC, so the layer survives. A larger KC from another
            // caller would come back as 0.
            K = ConvertLayerOpts(model.Grid.KC, K);
            fi = null;
        }

        /// <summary>
        /// Fills an FX station from section "FXCalib_&lt;index&gt;". No I, J, X or Y is read, so
        /// the location comes later from the flux line in LoadFluxPoly, and K keeps whatever value
        /// it held before normalisation. Param, Class, Use, FName, Z, Info, RAvg and Grp are
        /// required keys.
        /// </summary>
        public void ReadFXCalib(Model model, IniFile fi, int index)
        {
            int varID = 0;
            Dictionary<string, string> de = new Dictionary<string, string>();
            de = fi.ReadSection("FXCalib_" + index.ToString());
            if (de.Count == 0)
            {
                return;
            }
            ID = index;
            Name = de["ID"];
            if (de.ContainsKey("VarID"))
            {
                this.VarID = (Parameters)Utilities.ParseInt(de["VarID"], varID);
            }
            // Param and Class are required here, although HandleFXType may still replace them with
            // the flow codes.
            this.ParID = Utilities.ParseInt(de["Param"], this.ParID);
            this.ClsID = Utilities.ParseInt(de["Class"], this.ClsID);

            if (de.ContainsKey("UseIce"))
            {
                this.UseIce = Utilities.ParseBool(de["UseIce"], this.UseIce);
            }

            if (int.TryParse(de["Use"].ToString(), out int result))
            {
                this.IsUsed = result == 1;
            }
            else
            {
                this.IsUsed = Utilities.ParseBool(de["Use"], this.IsUsed);
            }

            this.FileData = de["FName"];
            // "Fxline" takes precedence over "FXFile". With neither key, FXLine keeps its previous
            // value.
            if (de.ContainsKey("Fxline"))
            {
                this.FXLine = de["Fxline"];
            }else if (de.ContainsKey("FXFile"))
            {
                this.FXLine = de["FXFile"];
            }
            

            // Z uses the Safe parser here, unlike the TS and HF readers.
            this.Z = Utilities.ParseDblSafe(de["Z"], this.Z);
            this.Info = de["Info"];

            this.Ravg = Utilities.ParseFltSafe(de["RAvg"], this.Ravg);
            this.GrpID = Utilities.ParseInt(de["Grp"], this.GrpID);

            de = null;
            K = ConvertLayerOpts(model.Grid.KC, K);
            fi = null;
        }

        /// <summary>
        /// Fills a cruise station from section "CRCalib_&lt;index&gt;". Nearly every key is
        /// optional, and only "Use" is read unchecked. X and Y are not read, so the cell search
        /// below uses the coordinates the station already had.
        /// </summary>
        public void ReadCRCalib(Model model, IniFile fi, int index)
        {
            int varID = 0;
            Dictionary<string, string> de = new Dictionary<string, string>();
            de = fi.ReadSection("CRCalib_" + index.ToString());
            if (de.Count == 0)
            {
                return;
            }
            ID = index;

            // Without an "ID" key, the name given by the constructor, such as "Station_3", stays.
            if (de.ContainsKey("ID"))
            {
                Name = de["ID"];
            }
               
            if (de.ContainsKey("VarID"))
            {
                this.VarID = (Parameters)Utilities.ParseInt(de["VarID"], varID);
            }

            if (de.ContainsKey("Param"))
            {
                this.ParID = Utilities.ParseInt(de["Param"], this.ParID);
            }

            if (de.ContainsKey("Class"))
            {
                this.ClsID = Utilities.ParseInt(de["Class"], this.ClsID);
            }
                

            if (de.ContainsKey("UseIce"))
            {
                this.UseIce = Utilities.ParseBool(de["UseIce"], this.UseIce);
            }

            if (int.TryParse(de["Use"].ToString(), out int result))
            {
                this.IsUsed = result == 1;
            }
            else
            {
                this.IsUsed = Utilities.ParseBool(de["Use"], this.IsUsed);
            }

            // When both keys are present, "USGSFormat" decides isCruiseUSGS, though the CRDataType
            // text is still copied into FXLine below.
            if (de.ContainsKey("USGSFormat"))
            {
                this.isCruiseUSGS = Utilities.ParseBool(de["USGSFormat"], this.isCruiseUSGS);
            }else if (de.ContainsKey("CRDataType"))
            {
                // CRDataType 1 means USGS format. A missing or unparsable value defaults to 2,
                // which is not USGS.
                varID = Utilities.ParseInt(de["CRDataType"], 2);
                this.isCruiseUSGS = varID == 1;
            }

            if (de.ContainsKey("CruiseAverage"))
            {
                this.isCruiseAverage = Utilities.ParseBool(de["CruiseAverage"], this.isCruiseAverage);
            }                

            if (de.ContainsKey("FName"))
            {
                this.FileData = de["FName"];
            }

            if (de.ContainsKey("CRDataType"))
            {
                // The CR data type text is kept in FXLine, and the "Date" key is kept in Info.
                this.FXLine = de["CRDataType"];
            }
               
            if (de.ContainsKey("Date"))
            {
                this.Info = de["Date"];
            }

            // K keeps its previous value when the key is missing. For a new station that value is
            // 0, which ConvertLayerOpts keeps as depth averaged.
            if (de.ContainsKey("K"))
            {
                K = Utilities.ParseInt(de["K"], K);
            }                

            L = model.Grid.Sub2Ind(I, J);
            K = ConvertLayerOpts(model.Grid.KC, K);

            double px1 = this.X;
            double py1 = this.Y;
            foreach (Cell task in model.Grid.Cells)
            {
                if (task.Contains(px1, py1, false))
                {
                    L = task.ID;
                    I = task.Col;
                    J = task.Row;
                    break;
                }
            }

            de = null;
            fi = null;
        }

        public void ReadFromFile(Model model, int index, IniFile fi, 
            ComparisonType type = ComparisonType.TS)
        {
            // Type is stored first because HandleFXType, HandleSpecialCases and UpdateFileName
            // read it. An unknown type runs no reader, and the station goes through the mapping
            // steps with its earlier values.
            Type = type;

            switch (Type)
            {
                case ComparisonType.TS:
                case ComparisonType.CP:
                    {
                        ReadTSCalib(model, fi, index);
                        // UpdateFileName sets the same prefix again at the end.
                        Prefix = Type == ComparisonType.CP ? "CP" : "TS";
                        break;
                    }
                case ComparisonType.HF:
                    {
                        ReadHFCalib(model, fi, index);
                        Prefix = "HF";
                        break;
                    }
                case ComparisonType.VP:
                    {
                        ReadVPCalib(model, fi, index, model.Grid.KC);
                        Prefix = "VP";
                        break;
                    }
                case ComparisonType.FX:
                    {
                        ReadFXCalib(model, fi, index);
                        Prefix = "FX";
                        break;
                    }
                case ComparisonType.CR:
                    {
                        ReadCRCalib(model, fi, index);
                        Prefix = "CR";
                        break;
                    }
                
            }
            // Called before mapping so that a flux station without a usable code is forced to flow
            // (VelFlow, ParID 10, ClsID 7).
            HandleFXType(model);
            // VarID 0 means the file only gave the legacy ParID/ClsID codes, which must be
            // converted and mapped. A non-zero VarID is authoritative, and the view codes are
            // derived from it instead.
            if (VarID == 0)
            {
                // Legacy renumbering must come before MapParameters, because the mapping switch
                // expects the current class numbers.
                ConvertParamCode(model);
                MapParameters(model);
                // Called again because MapParameters resets VarID and Parameter. Without this, a
                // flux station would lose its VelFlow mapping.
                HandleFXType(model);
                // ViewParID is built from the codes as they stand after conversion and the FX
                // override. For example, ParID 10 with ClsID 7 gives "17".
                ViewParID = SetParams(ParID, ClsID);

            }
            else
            {
                // With an explicit VarID, ParID and ClsID are derived from it instead of being
                // mapped.
                HandleSpecialCases(model);
            }

            // Must run after mapping, since the file names include the parameter name.
            UpdateFileName(Type);
        }

        #region Helper Methods

        /// <summary>
        /// Affects FX stations only. On the first call VarID is still None unless the section had a
        /// VarID key, so an FX station read without VarID is switched to flow whatever its Param
        /// was. After mapping, the method catches codes that left VarID as None, as well as the
        /// depth (0) and elevation (-1) codes.
        /// </summary>
        private void HandleFXType(Model model)
        {
            if (Type == ComparisonType.FX)
            {
                if(ParID == 0 || ParID == -1 || VarID == 0)
                {
                    VarID = Parameters.VelFlow;
                    this.Parameter = model.GetParameter(Parameters.VelFlow);
                    ParID = 10;
                    ClsID = 7;
                }                
            }
            
        }

        /// <summary>
        /// Normalises an explicit VarID. Chlorophyll becomes biota, the model parameter is looked
        /// up, and GetViewParametersCode fills ParID, ClsID and ViewParID from it. Unlike
        /// MapParameters, IsUsed is not changed when the lookup returns null.
        /// </summary>
        private void HandleSpecialCases(Model model)
        {
            if (VarID == Parameters.WQ_Chla)
            {
                // Chlorophyll is handled as biota class 0 with sub option 1.
                VarID = Parameters.WQ_Bio;
                ClsID = 0;
                SubOpt = 1;
            }
            this.Parameter = model.GetParameter(VarID);
            GetViewParametersCode(model);

            if(Type == ComparisonType.FX && VarID == Parameters.VelFlow)
            {
                ParID = 10;
                ClsID = 7;
            }
        }

        #endregion

        /// <summary>
        /// Convert the parameter and class code to master parameter and subclass code
        /// </summary>
        private void ConvertParamCode(Model model)
        {
            // Codes from projects older than version 10 use a different class numbering and are
            // renumbered before mapping.
            if(model.ProjEEVer < 10 && ParID == 14)
            {
                // Ice codes (ParID 14) from projects before version 10 are read as class 1, ice
                // thickness, whatever class the file gave.
                ClsID = 1;
            }

            // Water-quality codes (ParID 8) from projects before version 10 are renumbered. A
            // class that matches none of the rules below keeps its number.
            if (model.ProjEEVer < 10 && ParID == 8)
            {
                // Class 55 becomes ParID 800, biota class 4, and class 26 becomes ParID 800, biota
                // class 0, both with sub option 1. Classes 56 and 59 become class 0 under ParID 8.
                if (ClsID == 55)
                {
                    ParID = 800;
                    ClsID = 4;
                    SubOpt = 1;
                }
                else if (ClsID == 56 || ClsID == 59)
                {
                    ClsID = 0;
                }else if (ClsID == 26 || ClsID == 56)
                {
                    ParID = 800;
                    ClsID = 0;
                    SubOpt = 1;
                }
                else
                {
                    if (ClsID >= 23 && ClsID <= 65)
                    {
                        // Older class numbers 23..65 are one lower than the current ones. For
                        // example, 30 becomes 31.
                        ClsID = ClsID + 1;
                    }
                    else if (ClsID >= 96 && ClsID <= 99)
                    {
                        // Classes 96..99 move to parameter 9 as classes 0..3. MapParameters then
                        // gives 1802..1805.
                        ClsID = ClsID - 96;
                        ParID = 9;
                    }
                    else if (ClsID >= 1 && ClsID <= 3 || ClsID == 22)
                    {
                        // ParID 8000 has no case of its own in MapParameters. It falls to the
                        // default branch, which asks for parameter 7000.
                        ParID = 8000;


                        // Class 22 becomes the last phytoplankton class when that module and its
                        // class list exist, so with 3 classes ClsID becomes 2. Otherwise it stays
                        // 22 under ParID 8000.
                        if (ClsID == 22 && model.PhytoModule != null && model.PhytoModule.Classes != null)
                            ClsID = model.PhytoModule.Classes.Count - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Builds FileImage and FileExport from Prefix, a three-digit ID, Name and the parameter
        /// text, then passes them through SanitizeFileName. split is appended after the parameter
        /// text: ID 12, Name "Pier", Temperature and split "_B" give "TS012_Pier_Temperature_B"
        /// plus the plot extension. An unknown type leaves Prefix as it was.
        /// </summary>
        public void UpdateFileName(ComparisonType Calitype, string split = "")
        {
            switch (Calitype)
            {
                case ComparisonType.TS:
                case ComparisonType.CP:
                    {
                        Prefix = Calitype == ComparisonType.CP ? "CP" : "TS";
                        break;
                    }
                case ComparisonType.HF:
                    {
                        Prefix = "HF";
                        break;
                    }
                case ComparisonType.VP:
                    {
                        Prefix = "VP";
                        break;
                    }
                case ComparisonType.FX:
                    {
                        Prefix = "FX";
                        break;
                    }
                case ComparisonType.CR:
                    {
                        Prefix = "CR";
                        break;
                    }
            }

            // Without a parameter object, the VarID description is used if one is set, otherwise
            // "None".
            String txt = (this.Parameter == null) ? "None" : this.Parameter.Name;
            if(this.Parameter == null && VarID != 0)
            {
                txt = Utilities.GetDescription(VarID);
            }
            txt += split;

            if (Calitype == ComparisonType.CP)
            {
                // Comparison-plot stations export under the "TS" prefix, so CP and TS stations
                // with the same ID, name and parameter share one .dat file. For example, ID 7,
                // name A and Salinity give "TS007_A_Salinity.dat".
                FileExport = string.Format("{0}{1:D3}_{2}_{3}{4}", "TS"
                    , ID, Name, txt, ".dat");
                FileExport = Utilities.SanitizeFileName(FileExport);

                FileImage = string.Format("{0}{1:D3}_{2}_{3}{4}", Prefix
                    , ID, Name, txt, FileEE.PlotExtention);
                FileImage = Utilities.SanitizeFileName(FileImage);
            }
            else
            {
                FileImage = string.Format("{0}{1:D3}_{2}_{3}{4}", Prefix
                    , ID, Name, txt, FileEE.PlotExtention);
                FileImage = Utilities.SanitizeFileName(FileImage);
                // For other types the export name is the image name with a .dat extension.
                FileExport = Path.ChangeExtension(FileImage, ".dat");
            }
        }

        /// <summary>
        /// All three series must already exist. They are set in order Data, Result, Depth, so a
        /// null one throws after the earlier ones have been updated.
        /// </summary>
        public void SetBaseDate(DateTime d)
        {
            Data.BaseDate = d;
            Result.BaseDate = d;
            Depth.BaseDate = d;
        }

        /// <summary>
        /// Passes m_model, which stays null until one of the mapping methods or FluxTool has run.
        /// </summary>
        public string GetParamName(bool isCls = false)
        {
            return Calibration.GetParName(m_model, this, true, isCls);
        }
        /// <summary>
        /// Convert the calibration param and cls into parameter and class index. In the CAL file, the param and class is 
        /// not direct mapping to the parameter and classes described in the model. In this function, it will also handle
        /// the diagenesis, flux model and gravel model parameters by converting them into higher layered paramter.
        /// </summary>
        /// <param name="model">EFDC Model</param>
        public bool MapParameters(Model model, bool isLoadExisting = false)
        {
            // m_model is stored here because GetParamName and IsBcGroupLevel use it later.
            m_model = model;
           
            // Both are cleared first, so a code that reaches no assignment below ends with VarID
            // None and no parameter.
            VarID = Parameters.None;
            this.Parameter = null;
            Parameters val = Parameters.None;
            switch (ParID)
            {
                case -1:
                    //From the Table 1.2 of the model manual, paramter 0 is Water elevation
                    {
                        VarID = Parameters.WaterElevation;
                        this.Parameter = model.GetParameter(Parameters.WaterElevation);
                        break;
                    }
                case 0:
                    //From the Table 1.2 of the model manual, paramter 1 is Water Depth
                    {
                        VarID = Parameters.WaterDepth;
                        this.Parameter = model.GetParameter(Parameters.WaterDepth);
                        break;
                    }
                case 1:
                    //From the Table 1.2 of the model manual, paramter 2 is Salinity
                    {
                        VarID = Parameters.Salinity;
                        this.Parameter = model.GetParameter(Parameters.Salinity);
                        break;
                    }
                case 2:
                    //From the Table 1.2 of the model manual, paramter 3 is Temperature
                    {
                        VarID = Parameters.Temperature;
                        this.Parameter = model.GetParameter(Parameters.Temperature);
                        break;
                    }
                case 3:
                    //From the Table 1.2 of the model manual, paramter 4 is Dye
                    {
                        VarID = Parameters.Dye;
                        this.Parameter = model.GetParameter(Parameters.Dye);
                        // The dye class is clamped to 1..NDYE whenever dyes exist.
                        if(ClsID <= 0 && model.NDYE > 0)
                        {
                            ClsID = 1;
                        }
                        if (ClsID > model.NDYE && model.NDYE > 0) 
                            ClsID = model.NDYE;
                        break;
                    }
                case 5:
                    //From the Table 1.2 of the model manual, paramter 5 is Toxics, concentration in water column
                    {
                        // Toxic class 0 is accepted as well as 1..Count. A class outside that
                        // range leaves Parameter null, which switches the station off below.
                        // ToxicModule must be non-null here.
                        if(ClsID >= 0 && ClsID <= model.ToxicModule.Classes.Count)
                        {
                            VarID = Parameters.Toxics;
                            this.Parameter = model.GetParameter(Parameters.Toxics);
                        }

                        // Toxic sub options outside 0..7 are reset to 0.
                        if (!Utilities.IsBetween(SubOpt, 0, 7))
                        {
                            SubOpt = 0;
                        }
                        break;
                    }
                case 6:
                    //From the Table 1.2 of the model manual, paramter 6 is TSS, sediment
                    {
                        // A sediment class beyond the module's class count leaves no parameter, so
                        // the station is switched off unless results are being reloaded.
                        if ((ClsID < 0 || ClsID > model.SedimentModule.Classes.Count))
                        {
                            break;
                        }
                        VarID = Parameters.TSS;
                        // ClsID 0 is total suspended solids. 1..NSED are cohesive classes, and the
                        // next NSND classes are noncohesive. For example, with NSED 2 and NSND 3,
                        // ClsID 4 is SND.
                        if (ClsID == 0)
                        {
                            this.Parameter = model.GetParameter(Parameters.TSS);
                            VarID = Parameters.TSS;
                            break;
                        }
                        else if(ClsID > 0 && ClsID <= m_model.NSED)
                        {
                            this.Parameter = model.GetParameter(Parameters.SED);
                            VarID = Parameters.SED;
                            break;
                        }
                        else if (ClsID > m_model.NSED && ClsID <= m_model.NSED + m_model.NSND)
                        {
                            this.Parameter = model.GetParameter(Parameters.SND);
                            VarID = Parameters.SND;
                            break;
                        }
                       
                        break;
                    }
                // Codes 60, 61 and 62 are what GetViewParametersCode writes back for TSS, SED and
                // SND, so those stations map the same way after a round trip.
                case 60:
                    //From EE2 code, paramter 60
                    {
                        this.Parameter = model.GetParameter(Parameters.TSS);
                        VarID = Parameters.TSS;
                        break;
                    }
                case 61:                     
                    //From EE2 code, paramter 61
                    {
                        this.Parameter = model.GetParameter(Parameters.SED);
                        VarID = Parameters.SED;
                        break;
                    }
                case 62:
                    //From EE2 code, paramter 62
                    {
                        this.Parameter = model.GetParameter(Parameters.SND);
                        VarID = Parameters.SND;
                        break;
                    }
                case 8:
                    //From the Table 1.2 of the model manual, paramter 7 is Water quality, biological 
                    {
                        // With water quality off, ParID 8 maps to nothing and the station is
                        // switched off.
                        if (!model.IsWaterQualityOn) 
                            break;
                        val = Parameters.None;
                        if (ClsID > 0 && ClsID <= 65)
                        {
                            // Legacy water quality codes map class 1..65 onto enum values
                            // 1701..1765. For example, ClsID 19 gives 1719. Any other class leaves
                            // VarID as None, so no parameter is found.
                            val = (Parameters)(1700 + ClsID);
                        }

                        VarID = val;
                        this.Parameter = model.GetParameter(val);
                        break;
                    }
                case 9:
                    //From the Table 1.2 of the model manual, paramter 8 is Water quality, biological density?
                    {
                        // The class has no range check here, so whether the resulting code exists
                        // is left to GetParameter.
                        if (!model.IsWaterQualityOn) 
                            break;
                        // Biological density codes are offset from 1802. GetViewParametersCode
                        // reverses this as ClsID = VarID - 1802, so the pair round-trips. For
                        // example, ClsID 1 gives 1803.
                        val = (Parameters)(1802 + ClsID);
                        VarID = val;
                        this.Parameter = model.GetParameter(val);
                        break;
                    }
                case 800:
                    {
                        // The four biota codes need water quality on and a non-null class list.
                        // Codes 800 and 801 accept classes -2..Count, 802 accepts 0..Count, and
                        // 803 checks the zooplankton classes from -1.
                        if (model.IsWaterQualityOn && model.PhytoModule != null && model.PhytoModule.Classes != null
                            && ClsID >= -2 && ClsID <= model.PhytoModule.Classes.Count)
                        {
                            VarID = Parameters.WQ_Bio;
                            this.Parameter = model.GetParameter(Parameters.WQ_Bio);
                        }
                        break;
                    }
                case 801:
                    {
                        if (model.IsWaterQualityOn && model.PhytoModule != null && model.PhytoModule.Classes != null
                            && ClsID >= -2 && ClsID <= model.PhytoModule.Classes.Count)
                        {
                            VarID = Parameters.WQ_Bio_Density;
                            this.Parameter = model.GetParameter(Parameters.WQ_Bio_Density);
                        }
                        break;
                    }
                case 802:
                    {
                        if (model.IsWaterQualityOn && model.PhytoModule != null && model.PhytoModule.Classes != null
                            && ClsID >= 0 && ClsID <= model.PhytoModule.Classes.Count)
                        {
                            VarID = Parameters.WQ_Growth_Factor;
                            this.Parameter = model.GetParameter(Parameters.WQ_Growth_Factor);
                        }
                        break;
                    }
                case 803:
                    {
                        if (model.IsWaterQualityOn && model.ZoopModule != null && model.ZoopModule.Classes != null
                            && ClsID >= -1 && ClsID <= model.ZoopModule.Classes.Count)
                        {
                            VarID = Parameters.WQ_Zoo;
                            this.Parameter = model.GetParameter(Parameters.WQ_Zoo);
                        }
                        break;
                    }
                case 10:
                    //From the Table 1.2 of the model manual, paramter 10 is Final Currents
                    {
                        // Classes 1 to 7 pick the velocity component. GetViewParametersCode
                        // produces the same class numbers for these values, so they round-trip.
                        if (ClsID == 1)
                        {
                            VarID = Parameters.VelMag;
                            this.Parameter = model.GetParameter(Parameters.VelMag);
                            break;
                        }
                        else if (ClsID == 2)
                        {
                            VarID = Parameters.VelX;
                            this.Parameter = model.GetParameter(Parameters.VelX);
                            break;
                        }
                        else if (ClsID == 3)
                        {
                            VarID = Parameters.VelY;
                            this.Parameter = model.GetParameter(Parameters.VelY);
                            break;
                        }
                        else if (ClsID == 4)
                        {
                            VarID = Parameters.VelZ;
                            this.Parameter = model.GetParameter(Parameters.VelZ);
                            break;
                        }
                        else if (ClsID == 5)
                        {
                            VarID = Parameters.VelMagXYZ;
                            this.Parameter = model.GetParameter(Parameters.VelMagXYZ);
                            break;
                        }
                        else if (ClsID == 6)
                        {
                            VarID = Parameters.VelDir;
                            this.Parameter = model.GetParameter(Parameters.VelDir);
                            break;
                        }
                        else if (ClsID == 7)
                        {
                            // Class 7 is flow, the code that HandleFXType assigns to flux
                            // stations.
                            VarID = Parameters.VelFlow;
                            this.Parameter = model.GetParameter(Parameters.VelFlow);
                            break;
                        }
                        else
                        {
                            // Any class outside 1..7 falls back to velocity magnitude.
                            VarID = Parameters.VelMag;
                            this.Parameter = model.GetParameter(Parameters.VelMag);
                            break;                            
                        }
                    }
                case 1200:
                    {
                        // Only class 2 of code 1200 has a mapping. GetViewParametersCode writes
                        // SecchiDepth back as 1200 with class 2.
                        if (ClsID == 2)
                        {
                            VarID = Parameters.SecchiDepth;
                            this.Parameter = model.GetParameter(Parameters.SecchiDepth);
                            break;
                        }
                            
                        break;
                    }
                case 14:
                    //From the Table 1.2 of the model manual, parameter 14 is Ice (thickness, temperature)
                    {
                        // Ice codes use class 1 for thickness and class 2 for temperature. Any
                        // other class maps to nothing, and ConvertParamCode forces old projects to
                        // class 1.
                        if(ClsID == 1)
                        {
                            VarID = Parameters.IceThickness;
                            this.Parameter = model.GetParameter(Parameters.IceThickness);
                            break;
                        }
                        else if(ClsID == 2)
                        {
                            VarID = Parameters.IceTemp;
                            this.Parameter = model.GetParameter(Parameters.IceTemp);
                            break;
                        }
                        break;
                    }
                case 18:
                    //Parameter 18 is modeled diagenesis paramteres
                    {
                        // With neither diagenesis nor flux on, val stays None and no parameter is
                        // found.
                        if (model.IsDiagenesisOn)
                        {
                            // Diagenesis classes map directly: ClsID 5 gives 2205. Diagenesis
                            // takes priority when both diagenesis and flux are on.
                            val = (Parameters)(2200 + ClsID);
                        }
                        else if (model.IsFluxOn)
                        {
                            // Flux-model classes start at 51, so ClsID 51 gives 2301.
                            // GetViewParametersCode reverses this with ClsID = VarID - 2300 + 50.
                            val = (Parameters)(2300 + ClsID - 50);
                        }

                        VarID = val;
                        this.Parameter = model.GetParameter(val);
                        break;
                    }
                

                default:
                    //From the Table 1.2 of the model manual, all the parameter above 1000 directly associated with the model parameter superset 
                    {
                        // Any other code is read as 1000 plus the enum value, so ParID 1450 asks
                        // for parameter 450. VarID is not set here and stays None.
                        val = (Parameters)(ParID - 1000);
                        this.Parameter = model.GetParameter(val);
                        break;
                    }
            }
            
            // When the code maps to nothing, the station is switched off, unless existing results
            // are being reloaded.
            if(this.Parameter == null && !isLoadExisting)
            {
                IsUsed = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the same mapping as MapParameters but leaves VarID, Parameter and IsUsed untouched.
        /// It still clamps ClsID for dye and SubOpt for toxics.
        /// </summary>
        public bool CheckParameters(Model model, bool isLoadExisting = false)
        {
            // Sets m_model as a side effect, so IsBcGroupLevel and GetParamName can run after a
            // check alone.
            m_model = model;

            Parameters val = Parameters.None;
            Parameter.Parameter parameter = null;
            Parameters val2 = Parameters.None;
            // Each case mirrors MapParameters, and the result depends only on whether a parameter
            // object is found.
            switch (ParID)
            {
                case -1:
                    //From the Table 1.2 of the model manual, paramter 0 is Water elevation
                    {
                        val = Parameters.WaterElevation;
                        parameter = model.GetParameter(Parameters.WaterElevation);
                        break;
                    }
                case 0:
                    //From the Table 1.2 of the model manual, paramter 1 is Water Depth
                    {
                        val = Parameters.WaterDepth;
                        parameter = model.GetParameter(Parameters.WaterDepth);
                        break;
                    }
                case 1:
                    //From the Table 1.2 of the model manual, paramter 2 is Salinity
                    {
                        val = Parameters.Salinity;
                        parameter = model.GetParameter(Parameters.Salinity);
                        break;
                    }
                case 2:
                    //From the Table 1.2 of the model manual, paramter 3 is Temperature
                    {
                        val = Parameters.Temperature;
                        parameter = model.GetParameter(Parameters.Temperature);
                        break;
                    }
                case 3:
                    //From the Table 1.2 of the model manual, paramter 4 is Dye
                    {
                        val = Parameters.Dye;
                        parameter = model.GetParameter(Parameters.Dye);
                        if (ClsID <= 0 && model.NDYE > 0)
                        {
                            ClsID = 1;
                        }
                        if (ClsID > model.NDYE && model.NDYE > 0)
                            ClsID = model.NDYE;
                        break;
                    }
                case 5:
                    //From the Table 1.2 of the model manual, paramter 5 is Toxics, concentration in water column
                    {
                        if (ClsID >= 0 && ClsID <= model.ToxicModule.Classes.Count)
                        {
                            val = Parameters.Toxics;
                            parameter = model.GetParameter(Parameters.Toxics);
                        }

                        if (!Utilities.IsBetween(SubOpt, 0, 7))
                        {
                            SubOpt = 0;
                        }
                        break;
                    }
                case 6:
                    //From the Table 1.2 of the model manual, paramter 6 is TSS, sediment
                    {
                        if ((ClsID < 0 || ClsID > model.SedimentModule.Classes.Count))
                        {
                            break;
                        }
                        val = Parameters.TSS;
                        if (ClsID == 0)
                        {
                            parameter = model.GetParameter(Parameters.TSS);
                            val = Parameters.TSS;
                            break;
                        }
                        else if (ClsID > 0 && ClsID <= m_model.NSED)
                        {
                            parameter = model.GetParameter(Parameters.SED);
                            val = Parameters.SED;
                            break;
                        }
                        else if (ClsID > m_model.NSED && ClsID <= m_model.NSED + m_model.NSND)
                        {
                            parameter = model.GetParameter(Parameters.SND);
                            val = Parameters.SND;
                            break;
                        }

                        break;
                    }
                case 60:
                    //From EE2 code, paramter 60
                    {
                        parameter = model.GetParameter(Parameters.TSS);
                        break;
                    }
                case 61:
                    //From EE2 code, paramter 61
                    {
                        parameter = model.GetParameter(Parameters.SED);
                        break;
                    }
                case 62:
                    //From EE2 code, paramter 62
                    {
                        parameter = model.GetParameter(Parameters.SND);
                        break;
                    }
                case 8:
                    //From the Table 1.2 of the model manual, paramter 7 is Water quality, biological 
                    {
                        if (!model.IsWaterQualityOn)
                            break;
                        val2 = Parameters.None;
                        if (ClsID > 0 && ClsID <= 65)
                        {
                            val2 = (Parameters)(1700 + ClsID);
                        }

                        val = val2;
                        parameter = model.GetParameter(val2);
                        break;
                    }
                case 9:
                    //From the Table 1.2 of the model manual, paramter 8 is Water quality, biological density?
                    {
                        if (!model.IsWaterQualityOn)
                            break;
                        val2 = (Parameters)(1802 + ClsID);
                        val = val2;
                        parameter = model.GetParameter(val2);
                        break;
                    }
                case 800:
                    {
                        if (model.IsWaterQualityOn && model.PhytoModule != null && model.PhytoModule.Classes != null
                            && ClsID >= -2 && ClsID <= model.PhytoModule.Classes.Count)
                        {
                            val = Parameters.WQ_Bio;
                            parameter = model.GetParameter(Parameters.WQ_Bio);
                        }
                        break;
                    }
                case 801:
                    {
                        if (model.IsWaterQualityOn && model.PhytoModule != null && model.PhytoModule.Classes != null
                            && ClsID >= -2 && ClsID <= model.PhytoModule.Classes.Count)
                        {
                            val = Parameters.WQ_Bio_Density;
                            parameter = model.GetParameter(Parameters.WQ_Bio_Density);
                        }
                        break;
                    }
                case 802:
                    {
                        if (model.IsWaterQualityOn && model.PhytoModule != null && model.PhytoModule.Classes != null
                            && ClsID >= 0 && ClsID <= model.PhytoModule.Classes.Count)
                        {
                            val = Parameters.WQ_Growth_Factor;
                            parameter = model.GetParameter(Parameters.WQ_Growth_Factor);
                        }
                        break;
                    }
                case 803:
                    {
                        if (model.IsWaterQualityOn && model.ZoopModule != null && model.ZoopModule.Classes != null
                            && ClsID >= -1 && ClsID <= model.ZoopModule.Classes.Count)
                        {
                            val = Parameters.WQ_Zoo;
                            parameter = model.GetParameter(Parameters.WQ_Zoo);
                        }
                        break;
                    }
                case 10:
                    //From the Table 1.2 of the model manual, paramter 10 is Final Currents
                    {
                        if (ClsID == 1)
                        {
                            val = Parameters.VelMag;
                            parameter = model.GetParameter(Parameters.VelMag);
                            break;
                        }
                        else if (ClsID == 2)
                        {
                            val = Parameters.VelX;
                            parameter = model.GetParameter(Parameters.VelX);
                            break;
                        }
                        else if (ClsID == 3)
                        {
                            val = Parameters.VelY;
                            parameter = model.GetParameter(Parameters.VelY);
                            break;
                        }
                        else if (ClsID == 4)
                        {
                            val = Parameters.VelZ;
                            parameter = model.GetParameter(Parameters.VelZ);
                            break;
                        }
                        else if (ClsID == 5)
                        {
                            val = Parameters.VelMagXYZ;
                            parameter = model.GetParameter(Parameters.VelMagXYZ);
                            break;
                        }
                        else if (ClsID == 6)
                        {
                            val = Parameters.VelDir;
                            parameter = model.GetParameter(Parameters.VelDir);
                            break;
                        }
                        else
                        {
                            val = Parameters.VelMag;
                            parameter = model.GetParameter(Parameters.VelMag);
                            break;
                        }
                    }
                case 1200:
                    {
                        if (ClsID == 2)
                        {
                            val = Parameters.SecchiDepth;
                            parameter = model.GetParameter(Parameters.SecchiDepth);
                            break;
                        }

                        break;
                    }
                case 14:
                    //From the Table 1.2 of the model manual, parameter 14 is Ice (thickness, temperature)
                    {
                        if (ClsID == 1)
                        {
                            val = Parameters.IceThickness;
                            parameter = model.GetParameter(Parameters.IceThickness);
                            break;
                        }
                        else if (ClsID == 2)
                        {
                            val = Parameters.IceTemp;
                            parameter = model.GetParameter(Parameters.IceTemp);
                            break;
                        }
                        break;
                    }
                case 18:
                    //Parameter 18 is modeled diagenesis paramteres
                    {
                        if (model.IsDiagenesisOn)
                        {
                            val2 = (Parameters)(2200 + ClsID);
                        }
                        else if (model.IsFluxOn)
                        {
                            val2 = (Parameters)(2300 + ClsID - 50);
                        }

                        val = val2;
                        parameter = model.GetParameter(val2);
                        break;
                    }


                default:
                    //From the Table 1.2 of the model manual, all the parameter above 1000 directly associated with the model parameter superset 
                    {
                        val2 = (Parameters)(ParID - 1000);
                        parameter = model.GetParameter(val2);
                        break;
                    }
            }

            // Returns true whenever isLoadExisting is set, even when no parameter was found.
            if (parameter == null && !isLoadExisting)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ToxicOption and WQOption both come from SubOpt. Level comes from Z.
        /// </summary>
        public static LayerOptions GetLayerOption(Station stn)
        {
            // K is passed as it is, so internal codes such as -6 and -4 reach the layer options
            // unchanged.
            LayerOptions lOption = new LayerOptions();
            lOption.ClassOption = stn.ClsID;
            lOption.LayerOption = stn.K;
            lOption.WQOption = stn.SubOpt;
            lOption.DOCutoff = stn.DOCutoff;
            lOption.ToxicOption = stn.SubOpt;
            lOption.Level = stn.Z;
            return lOption;
        }

        /// <summary>
        /// Query the unit option base on the parameter type. 
        /// </summary>
        /// <param name="stn">Station to request the query</param>
        /// <param name="Option">Selected unit option</param>
        /// <param name="Title">Unit option name</param>
        /// <param name="clsName">Class name used as the title</param>
        /// <returns>Array of units</returns>
        public static Units[] GetUnitOptions(Station stn, int Option, out string Title, string clsName = "")
        {
            Parameter.Parameter param = stn.Parameter;
            Units[] options = null;

            Title = "";
            // Without a parameter object, the title comes from the VarID description.
            if (param == null)
            {
                Title = Utilities.GetDescription(stn.VarID);
                // Without a parameter object, units are chosen from VarID for velocity-type values
                // only. Any other VarID returns null.
                if (options == null && stn.Parameter == null)
                {
                    switch (stn.VarID)
                    {
                        case Parameters.VelDir:
                            // Direction offers degrees in both slots, so either unit choice gives
                            // degrees.
                            options = new Units[] { new UnitArcDegree(), new UnitArcDegree() };
                            break;

                        case Parameters.VelFlow:
                            options = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
                            break;
                        case Parameters.Velocity:
                        case Parameters.VelVec:
                        case Parameters.VelMag:
                        case Parameters.VelX:
                        case Parameters.VelY:
                        case Parameters.VelZ:
                        case Parameters.VelMagXYZ:
                            {
                                options = new Units[] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() };

                                break;
                            }
                    }
                }
                return options;
            }
            else
            {
                // For toxics, bed toxics and dissolved oxygen, SubOpt chooses the unit set and the
                // title. Other parameters outside the biota and growth cases use their own Units
                // and Name.
                if (param.ID == Parameters.Bed_Toxics)
                {
                    Title = ToxicBed.GetToxOpt(stn.SubOpt, out options);
                }
                else if (stn.Parameter.ID == Parameters.Toxics)
                {

                    Title = ToxicWC.GetToxOpt(stn.SubOpt, out options);
                }
                else if (stn.Parameter.ID == Parameters.WQ_Bio)
                {
                    Title = clsName;
                    // Biota units depend on SubOpt cast to WQBioUnitOptions, and the title becomes
                    // the class name passed in.
                    Biota.GetUnits((WQBioUnitOptions)stn.SubOpt, out options);
                }
                else if (stn.Parameter.ID == Parameters.WQ_Bio_Density)
                {
                    Title = clsName;
                    BiotaDensity.GetUnits((WQBioUnitOptions)stn.SubOpt, out options);
                }
                else if (stn.Parameter.ID == Parameters.WQ_DOX)
                {
                    // Dissolved oxygen units and title depend on both SubOpt and DOCutoff.
                    Title = DissolvedOxygen.GetDoOpt(stn.SubOpt, stn.DOCutoff, out options);
                }else if(stn.Parameter.ID == Parameters.WQ_Growth_Factor)
                {
                    Title = "Growth Factor";
                    options = param.Units;
                }
                else
                {
                    if(param.ID == Parameters.TSS 
                         || stn.Parameter.Group == Group.SedimentDiagenesis)
                    {
                        Title = param.Name;
                        options = param.Units;
                    }
                    else
                    {
                        Title = param.Name;
                        options = param.Units;
                    }
                    
                }
                return options;
            }
        }

        /// <summary>
        /// Inverse of MapParameters. From VarID it sets ParID, and ClsID where the code fixes it,
        /// then rebuilds ViewParID. Values without a case get ParID 1000 plus the enum value and
        /// keep their ClsID.
        /// </summary>
        public void GetViewParametersCode(Model model)
        {
            m_model = model;
            switch (VarID)
            {
                case Parameters.WaterElevation:
                    {
                        ParID = -1;
                        break;
                    }
                case Parameters.WaterDepth:
                    {
                        ParID = 0;
                        break;
                    }
                case Parameters.Salinity:
                    {
                        ParID = 1;
                        break;
                    }
                case Parameters.Temperature:
                    {
                        ParID = 2;
                        break;
                    }
                case Parameters.Dye:
                    {
                        ParID = 3;
                        // Dye classes start at 1, so a class of 0 or below becomes 1.
                        if (ClsID < 1)
                        {
                            ClsID = 1;
                        }
                        break;
                    }
                case Parameters.Toxics:
                    {

                        // An out-of-range toxic class leaves ParID at its previous value.
                        if (ClsID >= 0 && ClsID <= model.ToxicModule.Classes.Count)
                        {
                            ParID = 5;
                        }
                        break;
                    }
                case Parameters.TSS:
                    {
                        // Sediment values are written back as the direct codes 60 to 62 rather
                        // than ParID 6 with a class, and ClsID is left as it was.
                        ParID = 60;
                        break;
                    }
                case Parameters.SED:
                    {
                        ParID = 61;
                        break;
                    }
                case Parameters.SND:
                    {
                        ParID = 62;
                        break;
                    }
                case Parameters.VelMag:
                    {
                        // Velocity values all use ParID 10 with the class that MapParameters reads
                        // back, so VelDir, for example, gives class 6.
                        ParID = 10;
                        ClsID = 1;
                        break;
                    }
                case Parameters.VelX:
                    {
                        ParID = 10;
                        ClsID = 2;
                        break;
                    }
                case Parameters.VelY:
                    {
                        ParID = 10;
                        ClsID = 3;
                        break;
                    }

                case Parameters.VelZ:
                    {
                        ParID = 10;
                        ClsID = 4;
                        break;
                    }
                case Parameters.VelDir:
                    {
                        ParID = 10;
                        ClsID = 6;
                        break;
                    }
                case Parameters.VelMagXYZ:
                    {
                        ParID = 10;
                        ClsID = 5;
                        break;
                    }
                case Parameters.VelFlow:
                    {
                        ParID = 10;
                        ClsID = 7;
                        break;
                    }
                case Parameters.IceThickness:
                    {
                        ParID = 14;
                        ClsID = 1;
                        break;
                    }
                case Parameters.IceTemp:
                    {
                        ParID = 14;
                        ClsID = 2;
                        break;
                    }
                case Parameters.WQ_Bio:
                    {
                        // The biota codes are written only when water quality is on. Otherwise
                        // ParID keeps its previous value and does not fall to the default code.
                        if (model.IsWaterQualityOn)
                        {
                            ParID = 800;
                        }
                        break;
                    }
                case Parameters.WQ_Bio_Density:
                    {
                        if (model.IsWaterQualityOn)
                        {
                            ParID = 801;
                        }

                        break;
                    }
                case Parameters.WQ_Growth_Factor:
                    {
                        if (model.IsWaterQualityOn)
                        {
                            ParID = 802;
                        }

                        break;
                    }
                case Parameters.Zooplankton:
                    {
                        if (model.IsWaterQualityOn)
                        {
                            ParID = 803;
                        }
                        break;
                    }
                case Parameters.SecchiDepth:
                    {
                        ParID = 1200;
                        ClsID = 2;
                        break;
                    }
                default:
                    {
                        bool foundParam = false;
                        // These offset ranges are decoded only with water quality on. With it off,
                        // a diagenesis or water-quality VarID falls to the 1000-plus code below.
                        if (model.IsWaterQualityOn)
                        {
                            if ((int)VarID > 1700 && (int)VarID <= 1700 + 65)
                            {
                                ParID = 8;
                                // Inverse of the ParID 8 mapping: 1719 gives ParID 8, ClsID 19.
                                ClsID = (int)VarID - 1700;
                                foundParam = true;
                            }
                            else if ((int)VarID >= 1801 && (int)VarID <= 1801 + 4)
                            {
                                ParID = 9;
                                // Covers 1801..1805. Because of the 1802 offset, 1801 gives ClsID
                                // -1 and 1805 gives 3.
                                ClsID = (int)VarID - 1802;
                                foundParam = true;
                            }
                            else if (model.IsDiagenesisOn)
                            {                                
                                // Diagenesis is tried before flux, matching the priority in
                                // MapParameters. For example, 2205 gives ParID 18 and ClsID 5, and
                                // on the flux side 2301 gives ClsID 51.
                                if(Utilities.IsBetween((int)VarID, 2200, 2243))
                                {
                                    ParID = 18;
                                    ClsID = (int)VarID - 2200;
                                    foundParam = true;
                                }                                
                            }
                            else if (model.IsFluxOn)
                            {
                                if (Utilities.IsBetween((int)VarID, 2301, 2309))
                                {
                                    ParID = 18;
                                    ClsID = (int)VarID - 2300 + 50;
                                    foundParam = true;
                                }
                            }
                        }
                        
                        if (foundParam == false)
                        {
                            // Fallback view code is 1000 plus the enum value, which the default
                            // branch of MapParameters reads back.
                            ParID = 1000 + (int)VarID;
                        }
                        break;
                    }
            }
            string text = "";
            text = SetParams(this.ParID, this.ClsID);           
            // A different view code means the parameter or class changed, so any model series
            // already loaded no longer matches and must be reloaded.
            if (text != ViewParID)
                IsModelLoaded = false;
            ViewParID = text;
        }

        /// <summary>
        /// Formats the view code for a parameter and class pair. iParam and iClass come from the
        /// arguments, but SubOpt is this station's. Sediment (6) and code 7 print ten times the
        /// parameter and then the class, so 6 with class 2 gives "60, 2". Codes 60 to 62 print both
        /// values as given.
        /// </summary>
        public string SetParams(int iParam, int iClass)
        {
            switch (iParam)
            {
                case 5:
                    // Toxics code is the parameter times 10 plus the class, followed by the sub
                    // option. For example, class 2 with SubOpt 3 gives "52, 3".
                    return $"{iParam * 10 + iClass}, {SubOpt}";
                case 6:
                    return $"{iParam * 10}, {iClass}";
                case 60:
                case 61:
                case 62:
                    return $"{iParam}, {iClass}";
                case 7:
                    return $"{iParam * 10}, {iClass}";
                case 10:
                case 1200:
                    // Currents and Secchi codes add the class to the parameter. For example, 10
                    // with class 3 gives "13", and 1200 with class 2 gives "1202".
                    return $"{iParam + iClass}";
                case 8:
                    if (iClass == 19) // Dissolved Oxygen
                    {
                        // Dissolved oxygen also carries the sub option. For example, 8 with class
                        // 19 and SubOpt 1 gives "819, 1".
                        return $"{iParam * 100 + iClass}, {SubOpt}";
                    }
                    return $"{iParam * 100 + iClass}";
                case 800: 
                case 801:
                case 802:
                case 803:
                    return $"{iParam}, {iClass}, {SubOpt}";
                case 9:
                    // Parameter 9 with class 1 gives "897".
                    return $"{900 + iClass - 4}";
                case 14:
                    // Ice with class 2 gives "902".
                    return $"{900 + iClass}";
                case 18:
                    // Diagenesis with class 5 gives "914".
                    return $"{909 + iClass}";
                // Elevation, depth, salinity and temperature print just the code, so -1 gives
                // "-1".
                case -1:
                case 0:
                case 1:
                case 2:
                case 3:
                    {
                        if (iParam == 3)
                        {
                            if (iClass < 1)
                            {
                                iClass = 1;
                            }
                            // Dye gets its own code range with the class forced to at least 1. For
                            // example, class 2 gives "3002".
                            return $"{iParam * 1000 + iClass}";
                        }
                        return $"{iParam}";
                    }
                // Other codes add the class, so the 1000-plus fallback with class 0 gives, for
                // example, "1450".
                default:
                    return $"{iParam + iClass}";
            }
        }

        /// <summary>
        /// Reads a format 2.0 column file. A "$ColumnHeaders=" line names one series per column
        /// after the time, header lines set the base date and an optional exact time format, and
        /// each data line adds one point per named column at its time in days from the base date.
        /// strData is the line the caller has already read, and series are appended to LData only
        /// at the end.
        /// </summary>
        private void BindColumn2Series(StreamReader fi, List<TimeSeriesData> LData, 
            string strData, DateTime baseDate, double TBegin = -1, double TEnd = -1)
        {
            try
            {
                double dt = 0;
                double val = 0;
                // d is the time origin for every point. A "$Base_Date=" or "$BaseDate=" header
                // replaces it and also sets Data.BaseDate, while the new series keep the baseDate
                // they were created with.
                DateTime d = baseDate;
                List<TimeSeriesData> LDataTmp = new List<TimeSeriesData>();
                // Key that starts the column header line. The series names follow it.
                string TStr = "$ColumnHeaders=";
                string TStr2=""; 
                string[] col;
                bool isBaseDate = false;
                string timeFmt = "";

                while (!fi.EndOfStream)
                {
                    // Skips blank and comment lines while picking up header keys. A data line
                    // reached by this loop is kept and processed below.
                    bool isRead = false;
                    // Runs while the current line is empty or starts with a comment character,
                    // reading ahead until a data line appears.
                    while (!fi.EndOfStream && (string.IsNullOrEmpty(strData) || Utilities.Comments.Contains(strData[0])))
                    {
                        strData = fi.ReadLine().Trim();
                        isRead = true;
                        if (strData.StartsWith(TStr))
                        {
                            TStr2 = strData.Substring(TStr.Length, strData.Length - TStr.Length);
                            // The whole header line is split. Token 0 still carries the
                            // "$ColumnHeaders=" key, so one series is created per remaining token.
                            col = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            for (int i = 1; i < col.Length; i++)                        
                            {                            
                                TimeSeriesData tmpSeries = new TimeSeriesData(baseDate);
                                tmpSeries.Name = col[i];
                                LDataTmp.Add(tmpSeries);
                            }                       
                        }
                        else if(strData.StartsWith("*") || strData.StartsWith("$") || strData.StartsWith("!"))
                        {
                            if (strData.StartsWith("$Base_Date="))
                            {
                                // "$Base_Date=" is 11 characters, and the next 10 must hold the
                                // date. A shorter line throws and ends the read through the empty
                                // catch.
                                if (DateTime.TryParse(strData.Substring(11, 10), out d))
                                {
                                    Data.BaseDate = d;
                                }
                            }
                            else if (strData.StartsWith("$BaseDate="))
                            {
                                if (DateTime.TryParse(strData.Substring(10, 10), out d))
                                {
                                    Data.BaseDate = d;
                                }
                            }
                            else if (strData.StartsWith("$TimeFormat="))
                            {
                                // The rest of the line is the exact format string, for example
                                // "yyyy-MM-dd HH:mm". Its length is also the number of leading
                                // characters of each data line that form the timestamp.
                                timeFmt = strData.Substring(12);
                            }
                        }
                    }

                    // When the inner loop read nothing, strData still holds the line handled on
                    // the previous pass, or the caller's line on the first pass, so the next line
                    // is read here.
                    if (!isRead)
                        strData = fi.ReadLine();
                    if (strData != null)
                    {
                        strData = strData.Trim();
                        int fmtLen = timeFmt.Length;
                        strData = strData.Trim();
                        DateTime tmpDate;
                        // Tokens are split on runs of whitespace and commas, so "0.5, 12.3 7"
                        // gives three tokens.
                        var values = Regex.Split(strData, "[\\s,]+");
                        bool flag = true;
                        int n = 1;
                        string sdate;
                        
                        // A line with fewer than two tokens has no time-value pair and is skipped.
                        if (values.Length >= 2)
                        {
                            // With a $TimeFormat, the first characters up to the format's length
                            // are the timestamp. The values then start at column 0 of the rest of
                            // the line.
                            if (fmtLen > 0 && strData.Length > fmtLen)
                            {
                                sdate = strData.Substring(0, fmtLen);
                                // The timestamp is parsed with the invariant culture, so the
                                // format string alone decides the layout.
                                flag = DateTime.TryParseExact(sdate, timeFmt, System.Globalization.CultureInfo.InvariantCulture, 
                                    System.Globalization.DateTimeStyles.None, out tmpDate);
                                if (flag)
                                {
                                    dt = tmpDate.Subtract(d).TotalDays;
                                    strData = strData.Substring(fmtLen).Trim();
                                    values = Regex.Split(strData, "[\\s,]+");
                                    n = 0;
                                }
                            }
                            else if (values.Length > 2 && values[1].IndexOf(':') > 0)
                            {
                                // A time written as HH:mm is padded to HH:mm:ss. Date and time
                                // then take the first two tokens, so the values start at column 2.
                                if (values[1].Length < 6)
                                    values[1] += ":00";
                                sdate = string.Join(" ", values.Take(2));
                                flag = DateTime.TryParse(sdate, out tmpDate);
                                if (flag)
                                {
                                    dt = tmpDate.Subtract(d).TotalDays;
                                    n = 2;
                                }
                            }
                            else if (values[0].IndexOf('/') > 0 || values[0].IndexOf('-') != values[0].LastIndexOf('-'))
                            {
                                flag = DateTime.TryParse(values[0], out tmpDate);
                                if (flag)
                                    dt = tmpDate.Subtract(d).TotalDays;
                            }
                            else if (values.Length > 1)
                            {                                
                                // Otherwise the first column is time in days from the base date.
                                flag = double.TryParse(values[0], out dt);
                            }
                            

                            // A line whose time does not parse adds nothing.
                            if (flag)
                            {
                                for (int i = 0; i < LDataTmp.Count; i++)
                                {
                                    // Columns missing from a short line are skipped, and columns
                                    // beyond the named headers are ignored.
                                    if (values.Length > i + n)
                                    {
                                        flag = double.TryParse(values[i + n], out val);
                                        // Once either time bound is set, a value is kept only if
                                        // both bounds are set, it lies inside them, it parsed, and
                                        // it is not NoData.
                                        if ((TBegin != -1 || TEnd != -1))
                                        {
                                            if (!(TBegin != -1 && TEnd != -1 && dt >= TBegin && dt <= TEnd && flag) || val == Data.NoData)
                                                continue;
                                        }
                                        LDataTmp[i].AddPoint(dt, val);
                                    }
                                }
                            }                       
                        }
                    }
                }

                // Series are added only after the whole file is read. If an exception interrupts
                // the read, LData is left unchanged.
                if (LDataTmp.Count > 0)
                    LData.AddRange(LDataTmp);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reloads an exported result file into Result, Data or FluxData, choosing the layout from
        /// the "$Format=" version and the station type. Points can be limited to a time window in
        /// days from baseDate, where -1 means no bound.
        /// </summary>
        public void ReadExistingData(string fileName, DateTime baseDate,
                                     double timeBegin = -1, double timeEnd = -1)
        {
            // A missing file returns before Data is reset, so the earlier series stay.
            if (!File.Exists(fileName))
                    return;
            
            
            List<TimeSeriesData> LData = new List<TimeSeriesData>();
            // Data is replaced by an empty series. It stays empty if the file has no observation
            // column or block.
            Data = new TimeSeriesData(baseDate);
            
            string strData = "";
            string fmtVer = "1.0";

            try
            {
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                using (var fi = new StreamReader(new FileStream(fileName, FileMode.Open, 
                    FileAccess.Read, FileShare.ReadWrite)))
                {
                    // The first pass only finds the "$Format=" version, which is the three
                    // characters after the key. The second pass reads the data.
                    while (!fi.EndOfStream)
                    {
                        // Every line is scanned, so a later "$Format=" line overrides an earlier
                        // one.
                        strData = fi.ReadLine();
                        if (strData.Trim().StartsWith("$Format="))
                        {
                            // A line such as "$Format=2.0" gives "2.0". Any other version, or
                            // none, selects the legacy block reader. A key line shorter than
                            // eleven characters throws, and the catch reports it.
                            fmtVer = strData.Substring(8, 3);
                        }                        
                    }
                }

                
                using (var fi = new StreamReader(new FileStream(fileName, FileMode.Open, 
                    FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!fi.EndOfStream)
                    {
                        strData = fi.ReadLine();
                        strData = strData.Trim();

                        if (fmtVer == "2.0")
                        {                           
                            BindColumn2Series(fi, LData, strData, baseDate, timeBegin, timeEnd);
                            if (Type == ComparisonType.FX)
                            {
                                FluxData = new List<TimeSeriesData>();

                                if (LData.Count > 0)
                                    FluxData.Add(LData[0]);

                                // Concentration outputs carry mass flux and average concentration
                                // as the second and third series, after the flow.
                                if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                                {
                                    if (LData.Count > 1)
                                        FluxData.Add(LData[1]);
                                    if (LData.Count > 2)
                                        FluxData.Add(LData[2]);
                                }
                            }
                            else if(K == -6 && LData.Count > 0)
                            {                                
                                // With K == -6, each column becomes one component of a multi-value
                                // point. Every column is indexed with the first column's point
                                // count.
                                float[] val = new float[LData.Count];
                                Result = new TimeSeriesData(baseDate);
                                for (int k = 0; k < LData[0].Data.Count; k++)
                                {
                                    for(int i = 0; i < LData.Count; i++)
                                    {
                                        val[i] = LData[i].Data[k].Values[0];
                                    }
                                    Result.AddPoint(LData[0].Data[k].X, val) ;
                                }

                            }else
                            {
                                // For ordinary stations, the first column becomes Result and the
                                // second, when present, becomes Data.
                                if (LData.Count > 0)
                                    Result = LData[0];

                                if (LData.Count > 1)
                                    Data = LData[1];
                            }
                        }
                        else
                        {
                            // Legacy files hold consecutive blocks, each a count-and-name header
                            // followed by that many lines. For flux stations the blocks are flow,
                            // then mass flux and average concentration when the output is WC or
                            // WQ, and the observed block comes last.
                            if (Type == ComparisonType.FX)
                            {
                                FluxData = new List<TimeSeriesData>();

                                TimeSeriesData series0 = new TimeSeriesData(baseDate);
                                ReadData(series0, fi, strData, baseDate, timeBegin, timeEnd);
                                
                                FluxData.Add(series0);
                                if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                                {
                                    TimeSeriesData series1 = new TimeSeriesData(baseDate);
                                    TimeSeriesData series2 = new TimeSeriesData(baseDate);
                                    ReadData(series1, fi, strData, baseDate, timeBegin, timeEnd);
                                    ReadData(series2, fi, strData, baseDate, timeBegin, timeEnd);
                                    FluxData.Add(series1);
                                    FluxData.Add(series2);
                                }
                            }
                            else if(K == -6)
                            {
                                // For K == -6, three model blocks are read in turn before the
                                // observed block.
                                TimeSeriesData series0 = new TimeSeriesData(baseDate);
                                TimeSeriesData series1 = new TimeSeriesData(baseDate);
                                TimeSeriesData series2 = new TimeSeriesData(baseDate);
                                ReadData(series0, fi, strData, baseDate, timeBegin, timeEnd);
                                ReadData(series1, fi, strData, baseDate, timeBegin, timeEnd);
                                ReadData(series2, fi, strData, baseDate, timeBegin, timeEnd);
                                Result = new TimeSeriesData(baseDate);
                                // The three legacy blocks are merged into multi-value points only
                                // when their lengths match. Otherwise only the first block is
                                // kept.
                                if(series1 != null 
                                    && series2 != null 
                                    && series1.Data.Count == series0.Data.Count 
                                    && series2.Data.Count == series0.Data.Count)
                                {
                                    for(int k = 0; k < series0.Data.Count; k ++)
                                    {
                                        float[] val = new float[] { series0.Data[k].Values[0]
                                                                    , series1.Data[k].Values[0]
                                                                    , series2.Data[k].Values[0] };
                                        Result.AddPoint(series0.Data[k].X, val);
                                    }
                                }
                                else
                                {
                                    Result = series0;
                                }
                                
                            }else
                            {
                                Result = new TimeSeriesData(baseDate);
                                ReadData(Result, fi, strData, baseDate, timeBegin, timeEnd);
                            }

                            // The observed block is read last in every legacy layout.
                            ReadData(Data, fi, strData, baseDate, timeBegin, timeEnd);
                        }
                        IsLoadExported = true;                        
                        // The readers called above consume the rest of the file, so only the first
                        // line starts a read.
                        return;
                    }
                }               
            }
            catch (Exception ex)
            {
                // Read errors, including a short "$Format=" line, go to ShowReadWriteFileError.
                // Fields assigned before the error keep their new values.
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }            
        }

        /// <summary>
        /// Reads one legacy block into the series passed as Data, which hides the field of that
        /// name. Header lines before the block update the base date and time format. The first line
        /// whose first token parses as an integer count of 1 or more starts the block, and after
        /// the block the method returns with the reader positioned at the next block.
        /// </summary>
        private void ReadData(TimeSeriesData Data, StreamReader fi, string strData, DateTime d,
            double timeBegin = -1, double timeEnd = -1)
        {
            int n = 0;
            int k;
            string[] valueStrings;
            string timeFmt = "";

            while (!fi.EndOfStream)
            {
                strData = fi.ReadLine();
                strData = strData.Trim();
                n = 0;
                // Lines starting with *, $ or ! are headers or comments, and only the three keys
                // below are acted on.
                if (strData.StartsWith("*") || strData.StartsWith("$") || strData.StartsWith("!"))
                {
                    if (strData.StartsWith("$Base_Date="))
                    {
                        if (DateTime.TryParse(strData.Substring(11, 10), out d))
                        {
                            Data.BaseDate = d;
                        }
                    }
                    else if (strData.StartsWith("$BaseDate="))
                    {
                        if (DateTime.TryParse(strData.Substring(10, 10), out d))
                        {
                            Data.BaseDate = d;
                        }
                    }
                    else if (strData.StartsWith("$TimeFormat="))
                    {
                        timeFmt = strData.Substring(12);
                    }
                }
                else
                {
                    // A two-token line is a header as split. Longer lines are re-split on tabs
                    // below.
                    valueStrings = Regex.Split(strData.Trim(), "[\\s,]+");
                    if (valueStrings.Length > 1)
                    {
                        // A header line with more than two tokens is re-split on tabs, so a series
                        // name that contains spaces stays whole.
                        if (valueStrings.Length != 2)
                        {
                            valueStrings = strData.Split('\t', StringSplitOptions.None);
                        } 
                        // For example, "120\tModel Salinity" gives n 120 and Name "Model
                        // Salinity". A first token that is not an integer leaves n at 0, so the
                        // line is passed over.
                        int.TryParse(valueStrings[0], out n);
                        Data.Name = string.Join(" ", valueStrings.Skip(1));
                    }
                }
                // A header count n of at least 1 starts a block of n data lines. Existing points
                // are cleared first, so the last block read wins.
                if (n >= 1)
                {
                    // Times in the block are measured from the series' BaseDate, which a
                    // "$BaseDate=" line before the header can change.
                    DateTime curDat = Data.BaseDate;
                    Data.Data.Clear();
                    for (k = 0; k < n; k++)
                    {
                        strData = fi.ReadLine();
                        // BindingData returns false at the end of the stream, on a line with fewer
                        // than two tokens, or once time passes the window end, and the block stops
                        // there.
                        if (!BindingData(Data, strData, curDat, timeFmt, timeBegin, timeEnd))
                            break;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Parses one data line into a time in days from d0 and one value, and adds the point when
        /// it passes the time window. It returns false to stop the block. A line whose time or
        /// value does not parse returns true and adds nothing.
        /// </summary>
        private bool BindingData(TimeSeriesData Data, string strData, DateTime d0,string timeFmt,
            double timeBegin = -1, double timeEnd = -1)
        {
            DateTime d;
            string[] valueStrings;
            string sdate;
            int fmtLen = timeFmt.Length;
            if (strData == null) return false;
            strData = strData.Trim();
            valueStrings = Regex.Split(strData, "[\\s,]+");
            if (valueStrings.Length < 2)
                return false;
            
            bool flag = true;
            double val1 = 0;
            double val2 = 0;
            // With a $TimeFormat, the rest of the line after the timestamp must be one number. For
            // the format "yyyy-MM-dd HH:mm", the line "2021-03-04 06:30  12.5" gives the value
            // 12.5 at the days elapsed since d0.
            if (fmtLen > 0 && strData.Length > fmtLen)
            {
                sdate = strData.Substring(0, fmtLen);
                strData = strData.Substring(fmtLen).Trim();
                flag = DateTime.TryParseExact(sdate, timeFmt, System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out d) && double.TryParse(strData, out val2);
                if (flag)
                {
                    val1 = d.Subtract(d0).TotalDays;
                }
            }
            else if (valueStrings.Length > 2 && valueStrings[1].IndexOf(':') > 0)
            {
                if (valueStrings[1].Length < 6)
                    valueStrings[1] += ":00";
                sdate = string.Join(" ", valueStrings.Take(2));
                flag = DateTime.TryParse(sdate, out d) && double.TryParse(valueStrings[2], out val2);
                if (flag)
                {
                    val1 = d.Subtract(d0).TotalDays;
                }
            }else if(valueStrings[0].IndexOf('/') > 0 || valueStrings[0].IndexOf('-') != valueStrings[0].LastIndexOf('-'))
            {
                flag = DateTime.TryParse(valueStrings[0], out d) && double.TryParse(valueStrings[1], out val2);
                if (flag)
                {
                    val1 = d.Subtract(d0).TotalDays;
                }
            }else if (valueStrings.Length > 1)
            {
                flag = double.TryParse(valueStrings[0], out val1) && double.TryParse(valueStrings[1], out val2);
            }

            if (flag)
            {                
                // Points are kept when no window is given, or when both bounds are set and the
                // value lies inside them and is not NoData. A single bound keeps nothing.
                if ((timeBegin == -1 && timeEnd == -1)
                    || (timeBegin != -1 && timeEnd != -1 && val1 >= timeBegin && val1 <= timeEnd && val2 != Data.NoData))
                {
                    Data.AddPoint(val1, val2);
                }

                // Returning false stops the block once time passes the end of the window.
                if (timeEnd != -1 && val1 > timeEnd)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces Data with a new series read from FileData for the window TBegin..TEnd.
        /// IsDataLoaded is set once ReadFromFile returns.
        /// </summary>
        public virtual void LoadObservationData(DateTime d, double tolerance,
                    double TBegin, double TEnd, IODiagnostic diag = null)
        {
            if(diag != null)
                diag.Text = diag.Prefix + "Loading from file for " + Name;
            Data = new TimeSeriesData(d);
            Data.ReadFromFile(FileData, diag, TBegin, TEnd);
            IsDataLoaded = true;
        }

        /// <summary>
        /// diag is used without a null check, so callers must pass one. Result is replaced before
        /// the existence check, so a missing export leaves an empty Result and IsDataExported
        /// false.
        /// </summary>
        public virtual void LoadExportedData(DateTime d, IODiagnostic diag, double tolerance
                     , double TBegin, double TEnd)
        {
            diag.Text = diag.Prefix + "Loading from file for " + Name;
            Result = new TimeSeriesData(d);
            if (!File.Exists(FileExport))
            {
                IsDataExported = false;
                return;
            }
            Result.ReadFromFile(FileExport, diag, TBegin, TEnd);
            IsDataExported = true;
        }

        /// <summary>
        /// Reads the polylines from FXLine in the model's coordinate system and keeps every
        /// Polyline3D as a flux line. Objects of other kinds in the file are ignored.
        /// </summary>
        public void LoadFluxPoly(DateTime d, IODiagnostic diag = null)
        {
            if (diag != null)
                diag.Text = diag.Prefix + "Loading Flux Lines for " + Name;
            // A missing file clears FluxPoly first. The list is rebuilt below only if the overlay
            // still reports objects.
            if(!File.Exists(FXLine))
            {
                FluxPoly = null;
            }

            OverlayLayer ovl = new OverlayLayer();

            // Flux lines are read in the model's UTM zone, using WGS84 when the grid flag is 1.
            CoordinateSystem horizCoordSystem = m_model == null ? null :
                Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
            ovl.SetCoordSys(horizCoordSystem, false);           
            if (File.Exists(FXLine))
            {
                ovl.ReadFromFile(FXLine, true);
            }

            if (ovl.Objects != null)
            {
                FluxPoly = new List<Polyline3D>();
                foreach (var obj in ovl.Objects)
                {
                    if(obj is Polyline3D)
                    {
                        Polyline3D item = obj as Polyline3D;
                        // A station without coordinates takes the first point of a flux line as
                        // its location.
                        if (this.X == 0 && this.Y == 0 && item.Points.Count > 0)
                        {
                            this.X = item.Points[0].X;
                            this.Y = item.Points[0].Y;
                        }

                        FluxPoly.Add(item);
                        // When there are several lines, FluxID ends up as the name of the last
                        // one.
                        FluxID = item.Name;
                    }
                }
            }
        }

        #region Flux Calc
        /// <summary>
        /// Index of the station's cell in the model grid output.
        /// </summary> 
        public int[] CellIdx = null;

        /// <summary>
        /// Name of the last polyline loaded by LoadFluxPoly, shared with copies through GetData.
        /// </summary>
        public string FluxID;

        /// <summary>
        /// This function determines the total volume flux at the flux face base on the flux options.
        /// It populates all fluxes on individual flow line on a individual flux face. These fluxes are stored at
        /// the station's local variables. If flux is for the output types OutputWC and OutputWQ, then it will also 
        /// calculate the mass flux and concentration and populate the station's local varibles.
        /// </summary>
        public void FluxTool(Model model, int fluxOpt, double[] times,
            int timeStartIdx, int timeEndIdx, bool isreport, out string report, int ilyr = -1,
            IODiagnostic diag = null, string parName = "")
        {
            // The cursor is set back to Default after the try block, which the exception path also
            // reaches.
            Cursor.Current = Cursors.WaitCursor;
            ICoordinateTransformation trans = null;
            m_model = model;

            double length;
            double minDx;
            double stepPos;
            double px = 0;
            double py = 0;
            double sumFlux = 0;

            float[,] NS_s, EWFlux, NSFlux, EW_s;
            double[] tmp_depth, tmp_depth2;
            float[] EWC, NSC;

            double[,] NS_massFlux, NS_conc, EW_massFlux, EW_conc;
            
            float v3 = 0;
            float v4 = 0;

            List<List<Cell>> LLFCall = null;
            List<List<Cell>> LLFUnique = null;
            double Xbdy;
            double Ybdy;
            double Xwse;
            double Xvel;
            double Lpar;
            // KC comes from m_model, which was just set to model, so both refer to the same grid.
            int KC = m_model.Grid.KC;
            // newZ holds the per-layer weights for the current cell. The unequal-bottom cases
            // replace it with a new, rescaled array.
            double[] newZ = new double[KC];

            double v1;
            double v2;
            double m1;
            double deltx;
            double delte;
            double conc1;

            // Converts the one-based ClsID into a zero-based class index, clamped to the last
            // class. For example, with 3 classes, ClsID 2 gives 1 and ClsID 5 gives 2. When ClsID
            // is 0 the result is -1, but that index is never used because the ClsID == 0 branches
            // sum all classes instead.
            int _p = ClsID > this.Parameter.Classes ? this.Parameter.Classes - 1 : ClsID - 1;
            float q = 0;

            report = "";
            if (timeStartIdx < 0) timeStartIdx = 0;
            // Number of time steps, inclusive. For example, indices 10..19 give 10.
            int pth = timeEndIdx - timeStartIdx + 1;
            
            bool cellFound = false;

            // A missing velocity output ends the call at once, before anything is opened.
            OutputWC outWC = model.Results.OutputWC;
            OutputWS outWS = model.Results.OutputWS;
            OutputVel outV = model.Results.OutputVel;
            OutputWQ outWQ = model.Results.OutputWQ;

            if (outV == null)
            {
                return;
            }

            // Polylines are reloaded from FXLine on every call. This also sets X,Y from the first
            // flux line's first point when they are still 0,0.
            LoadFluxPoly(m_model.Timing.DateBase, diag);

            // Records which outputs were already open, so that only those opened here are closed
            // again. A missing output counts as open and is never touched.
            bool[] IsOpen = new bool[] { outWS != null ? outWS.IsOpened : true,
                                             outWC != null ? outWC.IsOpened : true,
                                             outV != null ? outV.IsOpened : true,
                                             outWQ != null ? outWQ.IsOpened : true };
            if (!IsOpen[0])
                outWS.Open(false);
            if (!IsOpen[1])
                outWC.Open(false);
            if (!IsOpen[2])
                outV.Open(false);
            if (!IsOpen[3])
                outWQ.Open(false);

            Cell locCell = null;
            // Result times are read once and kept on model.Results.
            if (model.Results.Times == null)
                model.Results.ReadTimes(false);

            // Unit labels used only in the text report.
            string lc = "m^3/s";
            string li = "m";
            
            try
            {

                if (FluxPoly == null)
                {
                    if (!IsOpen[0])
                        outWS.Close();
                    if (!IsOpen[1])
                        outWC.Close();
                    if (!IsOpen[2])
                        outV.Close();
                    if (!IsOpen[3])
                        outWQ.Close();
                    return;
                }


                // The line is sampled every minDx/10. For example, a 100 m line with a smallest
                // cell size of 5 m gives steps of 0.5 m, which is 200 samples.
                int numTriggleSamples = 10;
                // FluxData is replaced up front, so an early return after this point leaves it
                // empty.
                FluxData = new List<TimeSeriesData>();


                if (diag != null)
                {
                    diag.Text = "Determining the Cell List.";
                    diag.Prefix = string.Format("Station '{0}': ", Name);
                }
                //There may be several poly lines here, scan thru them              
                LLFCall = new List<List<Cell>>();
                LLFUnique = new List<List<Cell>>();
                //This section finds the cells along the flux line, and puts them into "Call" which stands for
                // "cell all" since it contains all cells along the flux line even duplicate cells from when the
                // line crosses over the cell lines.  Call will be used to do flux calcs.
                for (int n_p = 0; n_p < FluxPoly.Count; n_p++)
                {
                    //Go along the polyline and sample the length using smalles cell size
                    var pnts = FluxPoly[n_p].DataPoints(2);
                    length = FluxPoly[n_p].Length;
                    // Each step along the line is a tenth of model.Grid.MinDxDy().
                    minDx = model.Grid.MinDxDy();
                    //Colelction of all cells along the flux line
                    List<Cell> LLFCall_sub = new List<Cell>();
                    List<Cell> LLFUnique_sub = new List<Cell>();
                    stepPos = 0;
                    // Walks each polyline from its start in fixed steps. A cell is added each time
                    // the sampling enters it from a different cell, so a line that leaves and
                    // re-enters a cell lists it twice in LLFCall.
                    while (stepPos < length)
                    {
                        Geometry.PolySlider(pnts, stepPos, ref px, ref py, 0, 0, 0);
                        foreach (var cell in model.Grid.Cells)
                        {
                            // Every sample scans all cells until one contains the point, and a
                            // point outside the grid adds nothing.
                            if (cell.IsPointInside(px, py))
                            {
                                // List of cells that will be used for computation
                                if (cell != null && (locCell == null || cell.ID != locCell.ID))
                                {
                                    cellFound = true;
                                    LLFCall_sub.Add(cell);
                                    LLFUnique_sub.Add(cell);

                                    // Neighbours are collected so that their water surface and
                                    // concentration are read together with the line cells.
                                    if (cell.North != null)
                                        LLFUnique_sub.Add(cell.North);

                                    if (cell.East != null)
                                        LLFUnique_sub.Add(cell.East);

                                    if (cell.South != null)
                                        LLFUnique_sub.Add(cell.South);

                                    if (cell.West != null)
                                        LLFUnique_sub.Add(cell.West);

                                    locCell = cell;
                                    break;
                                }

                                locCell = cell; 
                            }
                        }

                        stepPos += minDx / numTriggleSamples;
                    }

                    LLFCall.Add(LLFCall_sub);
                    //Distinct cells along the flux line for reporting
                    LLFUnique.Add(LLFUnique_sub.Distinct().ToList());
                }

                if(!cellFound)
                {
                    DialogService.Show("Bad transect file. Could not found any cells!");
                    return;
                }

                // A pth below 0 means the end index lies before the start. A pth of 0 runs no
                // steps but still reaches the output stage.
                if (pth < 0)
                {
                    DialogService.Show("No results loaded!");
                    return;
                }

                //Define work arrays used to hold calc results across multiple try.
                bool isS = false;
                // Per-step, per-polyline accumulators hold signed and absolute flux, mass flux and
                // weighted concentration for each face direction. Face depth sums and face counts
                // are per polyline.
                q = 0;
                EWFlux = new float[pth, FluxPoly.Count];
                NSFlux = new float[pth, FluxPoly.Count];
                NS_s = new float[pth, FluxPoly.Count];
                EW_s = new float[pth, FluxPoly.Count];
                tmp_depth = new double[FluxPoly.Count];
                tmp_depth2 = new double[FluxPoly.Count];
                EWC = new float[FluxPoly.Count];
                NSC = new float[FluxPoly.Count];
                EW_massFlux = new double[pth, FluxPoly.Count];
                NS_massFlux = new double[pth, FluxPoly.Count];
                EW_conc = new double[pth, FluxPoly.Count];
                NS_conc = new double[pth, FluxPoly.Count];

                if (diag != null)
                {
                    diag.Text = "Station: " + Name;
                }
                // The escape flag is cleared so that an earlier cancel does not stop this run.
                Utilities.isEscape = false;
                diag?.Reset(pth);
                if(diag != null)
                    diag.isWriteLog = false;

                // Progress for the parameter's own reads goes to the same diagnostic.
                Parameter.Diag = diag;
                int j = 0;
                int l = 0;

                // One pass per time step. Each pass reads water surface, constituent and velocity
                // values for the unique cells of each polyline.
                for (int k = 0; k < pth; k++)
                {
                    // j is the first time index, clamped to the last one, and l is the index shown
                    // in the progress text. The reads themselves use timeStartIdx + k.
                    j = timeStartIdx;

                    if (j >= times.Length)
                        j = times.Length - 1;

                    l = j + k;
                    if (j + k >= times.Length)
                        l = j;
                    // Escape ends the loop, and results up to the last finished step are kept.
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    {
                        // On escape, k is stepped back to the last completed step.
                        k--;
                        break;
                    }

                    if (diag != null)
                    {
                        // The progress range ends at the last available time when the window runs
                        // past the end of times.
                        if (j + pth > times.Length)
                            diag.UpdateText(pth, k, times[l], times[times.Length - 1]);
                        else
                            diag.UpdateText(pth, k, times[l], times[j + pth - 1]);
                        diag.MoveForward(k);
                    }

                    for (int n_p = 0; n_p < FluxPoly.Count; n_p++)
                    {
                        //Collect the time series data for the individual locations at this time index
                        TimeSeriesData Series = new TimeSeriesData(model.Timing.DateBase);
                        TimeSeriesData SeriesW = new TimeSeriesData(model.Timing.DateBase);
                        TimeSeriesData SeriesS = new TimeSeriesData(model.Timing.DateBase);

                        //Grab the list of cells on the flux line
                        List<Cell> LocLFCall = LLFCall[n_p];

                        //Instantiate a collection of cell indexes to use for grabing result data         
                        int[] IJ = new int[LLFUnique[n_p].Count];
                        // Result reads take zero-based cell IDs for the unique cells, so the data
                        // arrays are indexed by a cell's position in LLFUnique, which IndexOf
                        // supplies below.
                        for (int i = 0; i < LLFUnique[n_p].Count; i++)
                            IJ[i] = LLFUnique[n_p][i].ID - 1;


                        // Accumulators for this step and polyline start at zero. Face depths and
                        // counts are reset too, so they describe the current step only, and the
                        // report shows the last step computed.
                        EWFlux[k, n_p] = 0;
                        NSFlux[k, n_p] = 0;
                        NS_s[k, n_p] = 0;
                        EW_s[k, n_p] = 0;
                        EW_massFlux[k, n_p] = 0;
                        NS_massFlux[k, n_p] = 0;
                        EW_conc[k, n_p] = 0;
                        NS_conc[k, n_p] = 0;
                        tmp_depth[n_p] = 0;
                        tmp_depth2[n_p] = 0;
                        EWC[n_p] = 0;
                        NSC[n_p] = 0;

                        // A failed read ends the whole calculation without closing the outputs or
                        // resetting the cursor.
                        float[] WSE = outWS.ReadCellData(timeStartIdx + k, IJ);
                        if (WSE == null)
                            return;
                        // elvConc is indexed [class][position][layer]. It is read for every
                        // parameter, though only WC and WQ outputs use it below.
                        float[][][] elvConc = this.Parameter
                                .GetCellValues(times[timeStartIdx + k], timeStartIdx + k, IJ);
                        // Velocity[0] supplies the east-west face velocities and Velocity[1] the
                        // north-south ones, each indexed [position][layer].
                        float[][][] Velocity = outV.ReadVelocities_UnRotated(Parameters.VelVec, timeStartIdx + k, IJ); // m/sec

                        int idx = 0;
                        sumFlux = 0;
                        foreach (Cell item in LocLFCall)
                        {
                            // idx, idx2 and idx4 locate this cell and its south and west
                            // neighbours in the read arrays. A neighbour missing from the list
                            // gives -1.
                            idx = LLFUnique[n_p].ToList().IndexOf(item);
                            int idx1 = item.North == null ? -1 : LLFUnique[n_p].ToList().IndexOf(item.North);
                            int idx2 = item.South == null ? -1 : LLFUnique[n_p].ToList().IndexOf(item.South);
                            int idx3 = item.East == null ? -1 : LLFUnique[n_p].ToList().IndexOf(item.East);
                            int idx4 = item.West == null ? -1 : LLFUnique[n_p].ToList().IndexOf(item.West);

                            // The default layer weights are this cell's own thicknesses. They are
                            // replaced below when the west cell's bottom layer is higher.
                            for (int i = 0; i < model.Grid.KC; i++)
                            {
                                newZ[i] = m_model.Grid.DZCK(item.ID - 1, i);
                            }

                            isS = false;
                            //Walk through all cells in the flux list to see if this cell is used in both flow line directions                            
                            foreach (Cell tcell in LocLFCall)
                            {
                                if (item.West != null)
                                {
                                    if (tcell.ID == item.West.ID)
                                    {
                                        isS = true;
                                        break;
                                    }
                                }
                            }

                            // When the west neighbour is itself on the line, flow through the face
                            // between them runs along the line rather than across it, so this cell
                            // adds nothing to the E-W flux.
                            if (!isS)
                            {
                                // Xwse starts as this cell's value from the water surface read.
                                Xwse = WSE[idx];
                                //Plug the cells W or S dy or dx into Lpar
                                Lpar = item.DY;
                                // With equal bottom layers, the face depth is the area-weighted
                                // mean of both cells. For two 10 x 10 cells with depths 2 and 4,
                                // 0.5 × (100 × 2 + 100 × 4) / (10 × 10) gives 3.
                                if (item.West != null)
                                {
                                    //Covers the case where the West cell is smaller than the X cell
                                    if (item.West.KL == item.KL)
                                        Xwse = 0.5 * (item.DX * item.DY * Xwse + item.West.DX * item.West.DY * WSE[idx4]) / (0.5 * (item.DX + item.West.DX) * 0.5 * (item.DY + item.West.DY));
                                    else if (item.West.KL > item.KL)
                                    {
                                        // When the west cell's bottom layer is higher, only the
                                        // layers from that level up carry flow. Their thicknesses
                                        // are rescaled so they sum to 1.
                                        Xbdy = WSE[idx] * m_model.Grid.DZCK(item.ID - 1, item.West.KL - 1);
                                        Xwse = 0.5 * Xbdy;
                                        Ybdy = WSE[idx4] * (1 + m_model.Grid.DZCK(item.ID - 1, item.West.KL - 1) * 0.1);
                                        Xwse = Math.Max(Xwse, Ybdy);

                                        Xvel = 0;
                                        newZ = new double[KC];
                                        for (int i = item.West.KL - 1; i < KC; i++)
                                        {
                                            newZ[i] = m_model.Grid.DZCK(item.ID - 1, i);
                                            Xvel += newZ[i];
                                        }

                                        if (Xvel > 0)
                                        {
                                            for (int i = item.West.KL - 1; i < KC; i++)
                                            {
                                                newZ[i] /= Xvel;
                                            }
                                        }
                                    }
                                    else if (item.West.KL < item.KL)
                                    {
                                        // When the west bottom is lower, the depth is the larger
                                        // of half the west depth scaled by the layer thickness t
                                        // and this cell's depth raised by a tenth of t. With west
                                        // depth 4, own depth 3 and t 0.2, these are 0.4 and 3.06,
                                        // so 3.06 is used.
                                        Xbdy = WSE[idx4] * m_model.Grid.DZCK(item.West.ID - 1, item.KL - 1);
                                        Xwse = 0.5 * Xbdy;
                                        Ybdy = WSE[idx] * (1 + m_model.Grid.DZCK(item.West.ID - 1, item.KL - 1) * 0.1);
                                        Xwse = Math.Max(Xwse, Ybdy);
                                    }
                                    //All components for Lpar are in place, so calc the value for api
                                    Lpar = (0.5 * (item.DY + item.West.DY));
                                }
                                //Calc at velocity face. WSE is from cell upstream
                                delte = 0;
                                if (Velocity != null)
                                {
                                    // Face flux sums velocity × width × layer weight × depth over
                                    // the wet layers. With two layers of weight 0.5, velocities
                                    // 0.2 and 0.4, width 10 and depth 3, that is 3 + 6 = 9.
                                    for (int i = KC - 1; i >= item.KL - 1; i--)
                                        delte += Velocity[0][idx][i] * Lpar * newZ[i] * Xwse;

                                    // v3 only serves as the sign test that picks the upstream
                                    // side. It is the depth-weighted velocity, or layer ilyr's
                                    // velocity when a layer is given.
                                    if (ilyr < 0)
                                    {
                                        v3 = 0;
                                        for (int i = item.KL - 1; i < m_model.Grid.KC; i++)
                                        {
                                            v3 += (float)(Velocity[0][idx][i] * m_model.Grid.DZCK(item.ID - 1, i));
                                        }
                                    }
                                    else
                                        v3 = Velocity[0][idx][ilyr];
                                }

                                // Signed sums give the net flux and absolute sums give the total
                                // exchange. Depths and face counts feed the average face depth in
                                // the report.
                                EWFlux[k, n_p] += (float)delte;
                                EW_s[k, n_p] += (float)Math.Abs(delte);
                                tmp_depth[n_p] = tmp_depth[n_p] + Xwse;
                                EWC[n_p] = EWC[n_p] + 1;
                                // Mass flux and concentration are computed only when the
                                // parameter's output is a water-column or water-quality file.
                                if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                                {
                                    conc1 = 0;
                                    // The sign of the depth-averaged velocity picks the upstream
                                    // cell for concentration. Positive takes the west cell,
                                    // otherwise the cell itself. Cells in level boundary groups
                                    // are left out.
                                    if (v3 > 0)
                                    {
                                        if (item.West != null && !IsBcGroupLevel(item.West))
                                        {
                                            for (int i = item.West.KL - 1; i < model.Grid.KC; i++)
                                            {
                                                q = 0;
                                                // ClsID 0 sums every class at each layer. Otherwise
                                                // class _p alone is used.
                                                if (ClsID == 0)
                                                {
                                                    for (int j2 = 0; j2 < Parameter.Classes; j2++)
                                                        q += elvConc[j2][idx4][i];
                                                }
                                                else
                                                {
                                                    q = elvConc[_p][idx4][i];
                                                }
                                                conc1 += q * m_model.Grid.DZCK(item.West.ID - 1, i);
                                            }
                                        }
                                        else if (!IsBcGroupLevel(item))
                                        {
                                            for (int i = item.KL - 1; i < model.Grid.KC; i++)
                                            {
                                                q = 0;
                                                if (ClsID == 0)
                                                {
                                                    for (int j2 = 0; j2 < Parameter.Classes; j2++)
                                                        q += elvConc[j2][idx][i];
                                                }
                                                else
                                                {
                                                    q = elvConc[_p][idx][i];
                                                }
                                                conc1 += q * m_model.Grid.DZCK(item.ID - 1, i);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For non-positive velocity, this cell's own values are
                                        // used unless its east neighbour is in a level boundary
                                        // group. IsBcGroupLevel returns false for a missing
                                        // neighbour.
                                        if (!IsBcGroupLevel(item.East))
                                        {
                                            for (int i = item.KL - 1; i < model.Grid.KC; i++)
                                            {
                                                q = 0;
                                                if (ClsID == 0)
                                                {
                                                    for (int j2 = 0; j2 < Parameter.Classes; j2++)
                                                        q += elvConc[j2][idx][i];
                                                }
                                                else
                                                {
                                                    q = elvConc[_p][idx][i];
                                                }
                                                conc1 += q * m_model.Grid.DZCK(item.ID - 1, i);
                                            }
                                        }
                                    }

                                    // Negative depth-weighted concentrations are clamped to 0
                                    // before they are multiplied into mass flux.
                                    if (conc1 < 0)
                                        conc1 = 0;

                                    EW_massFlux[k, n_p] += conc1 * delte;
                                    // Accumulates |flux| × concentration. Dividing by the summed
                                    // |flux| below gives a flux-weighted average concentration.
                                    EW_conc[k, n_p] += conc1 * Math.Abs(delte);                                    
                                    sumFlux = sumFlux + Math.Abs(delte);
                                }
                            }
                        }

                        // Average the EW Face depth
                        if (EWC[n_p] > 0)
                        {
                            // The average face depth is the plain mean over the counted faces.
                            tmp_depth[n_p] = tmp_depth[n_p] / EWC[n_p];

                            if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                            {
                                if (sumFlux > 0)
                                    EW_conc[k, n_p] /= sumFlux;
                            }
                        }

                        // The N-S pass repeats the E-W logic with south neighbours, DX as the face
                        // width and Velocity[1].
                        sumFlux = 0;
                        idx = 0;
                        foreach (Cell item in LocLFCall)
                        {
                            idx = LLFUnique[n_p].ToList().IndexOf(item);
                            int idx1 = item.North == null ? -1 : LLFUnique[n_p].ToList().IndexOf(item.North);
                            int idx2 = item.South == null ? -1 : LLFUnique[n_p].ToList().IndexOf(item.South);
                            int idx3 = item.East == null ? -1 : LLFUnique[n_p].ToList().IndexOf(item.East);
                            int idx4 = item.West == null ? -1 : LLFUnique[n_p].ToList().IndexOf(item.West);
                           

                            for (int i = 0; i < KC; i++)
                            {
                                newZ[i] = m_model.Grid.DZCK(item.ID - 1, i);
                            }

                            isS = false;
                            //Walk through all cells in the flux list to see if this cell is used in both flow line directions
                            foreach (Cell tcell in LocLFCall)
                            {
                                if (item.South != null)
                                {
                                    if (tcell.ID == item.South.ID)
                                    {
                                        isS = true;
                                        break;
                                    }
                                }
                            }

                            // Same face rule as the E-W pass, using the south neighbour.
                            if (!isS)
                            {
                                Xwse = WSE[idx];
                                Lpar = item.DX;

                                if (item.South != null)
                                {
                                    Cell South = item.South;

                                    // Mean cell sizes and areas for the area-weighted depth,
                                    // computed as in the E-W pass.
                                    v1 = 0.5 * (item.DX + South.DX);
                                    v2 = 0.5 * (item.DY + South.DY);
                                    m1 = item.DX * item.DY;
                                    deltx = South.DX * South.DY;

                                    //Covers the case where the South cell is smaller than the X cell                                    
                                    if (South.KL == item.KL)
                                        Xwse = (0.5 * (m1 * Xwse + deltx * WSE[idx2])) / (v1 * v2);
                                    else if (South.KL > item.KL)
                                    {
                                        // When the south bottom is higher, the depth and the
                                        // rescaled layer weights follow the west case.
                                        Xbdy = WSE[idx] * m_model.Grid.DZCK(item.ID - 1, South.KL - 1);
                                        //Ajust for the shallow flow situation
                                        Xwse = 0.5 * Xbdy;
                                        Ybdy = WSE[idx2] * (1 + m_model.Grid.DZCK(item.ID - 1, South.KL - 1) * 0.1);
                                        Xwse = Math.Max(Xwse, Ybdy);

                                        Xvel = 0;
                                        newZ = new double[KC];
                                        for (int i = South.KL - 1; i < KC; i++)
                                        {
                                            newZ[i] = m_model.Grid.DZCK(item.ID - 1, i);
                                            Xvel += newZ[i];
                                        }

                                        if (Xvel > 0)
                                        {
                                            for (int i = South.KL - 1; i < KC; i++)
                                            {
                                                newZ[i] /= Xvel;
                                            }
                                        }
                                    }
                                    else if (South.KL < item.KL)
                                    {
                                        // When the south bottom is lower, the same rule as the
                                        // west case applies, using the south depth and the south
                                        // cell's layer thickness.
                                        Xbdy = WSE[idx2] * m_model.Grid.DZCK(South.ID - 1, item.KL - 1);
                                        Xwse = 0.5 * Xbdy;
                                        Ybdy = WSE[idx] * (1 + m_model.Grid.DZCK(South.ID - 1, item.KL - 1) * 0.1);
                                        Xwse = Math.Max(Xwse, Ybdy);
                                    }

                                    //All components for Lpar are in place, so calc the value for api
                                    Lpar = (0.5 * (item.DX + South.DX));
                                }
                                //m3/s, Calc at velocity face. WSE is from cell upstream
                                delte = 0;
                                if (Velocity != null)
                                {
                                    for (int i = KC - 1; i >= item.KL - 1; i--)
                                        delte += Velocity[1][idx][i] * Lpar * newZ[i] * Xwse;

                                    if (ilyr < 0)
                                    {
                                        v4 = 0;
                                        for (int i = item.KL - 1; i < model.Grid.KC; i++)
                                        {
                                            v4 += (float)(Velocity[1][idx][i] * newZ[i]);
                                        }
                                    }
                                    else
                                        v4 = Velocity[1][idx][ilyr];
                                }
                                NSFlux[k, n_p] += (float)delte;
                                NS_s[k, n_p] += (float)Math.Abs(delte);
                                tmp_depth2[n_p] = tmp_depth2[n_p] + Xwse;
                                NSC[n_p] = NSC[n_p] + 1;

                                if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                                {
                                    conc1 = 0;
                                    // Positive velocity takes the south cell's values. Otherwise
                                    // this cell's values are used, provided its north neighbour
                                    // exists and is not in a level group.
                                    if (v4 > 0)
                                    {
                                        if (item.South != null && !IsBcGroupLevel(item.South))
                                        {
                                            for (int i = item.South.KL - 1; i < model.Grid.KC; i++)
                                            {
                                                q = 0;
                                                if (ClsID == 0)
                                                {
                                                    for (int j2 = 0; j2 < Parameter.Classes; j2++)
                                                        q += elvConc[j2][idx2][i];
                                                }
                                                else
                                                {
                                                    q = elvConc[_p][idx2][i];
                                                }
                                                conc1 += q * m_model.Grid.DZCK(item.South.ID - 1, i);
                                            }
                                        }
                                        else if (!IsBcGroupLevel(item))
                                        {
                                            for (int i = item.KL - 1; i < model.Grid.KC; i++)
                                            {
                                                q = 0;
                                                if (ClsID == 0)
                                                {
                                                    for (int j2 = 0; j2 < Parameter.Classes; j2++)
                                                        q += elvConc[j2][idx][i];
                                                }
                                                else
                                                {
                                                    q = elvConc[_p][idx][i];
                                                }
                                                conc1 += q * m_model.Grid.DZCK(item.ID - 1, i);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (item.North != null
                                            && !IsBcGroupLevel(item.North))
                                        {
                                            for (int i = item.KL - 1; i < model.Grid.KC; i++)
                                            {
                                                q = 0;
                                                if (ClsID == 0)
                                                {
                                                    for (int j2 = 0; j2 < Parameter.Classes; j2++)
                                                        q += elvConc[j2][idx][i];
                                                }
                                                else
                                                {
                                                    q = elvConc[_p][idx][i];
                                                }
                                                conc1 += q * m_model.Grid.DZCK(item.ID - 1, i);
                                            }
                                        }
                                    }

                                    if (conc1 < 0)
                                        conc1 = 0;

                                    // Mass flux keeps the sign of the face flux, while
                                    // concentration is weighted by the absolute flux.
                                    NS_massFlux[k, n_p] += conc1 * delte;
                                    NS_conc[k, n_p] += conc1 * Math.Abs(delte);
                                    sumFlux = sumFlux + Math.Abs(delte);
                                }
                            }
                        }

                        if (NSC[n_p] > 0)
                        {
                            tmp_depth2[n_p] = tmp_depth2[n_p] / NSC[n_p];

                            if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                            {
                                if (sumFlux != 0)
                                    NS_conc[k, n_p] /= sumFlux;
                            }
                        }
                    }                
                }
                if (diag != null)
                {
                    diag.isWriteLog = true;
                    diag.Done();
                }
                // Both flags are set even if the loop stopped early on escape.
                IsModelLoaded = true;
                IsFluxLoaded = true;

                // Only outputs opened by this call are closed.
                if (!IsOpen[0])
                    outWS.Close();
                if (!IsOpen[1])
                    outWC.Close();
                if (!IsOpen[2])
                    outV.Close();
                if (!IsOpen[3])
                    outWQ.Close();

                if (string.IsNullOrEmpty(parName))
                    parName = this.Parameter.Name;

                // The loop variable Z hides the station's Z field inside this loop. One set of
                // series is built per polyline.
                for (int Z = 0; Z < FluxPoly.Count; Z++)
                {
                    TimeSeriesData Series = new TimeSeriesData(model.Timing.DateBase);
                    TimeSeriesData SeriesW = new TimeSeriesData(model.Timing.DateBase);
                    TimeSeriesData SeriesS = new TimeSeriesData(model.Timing.DateBase);
                    double sumNS = 0;
                    double sumEW = 0;
                    // Whole-period absolute sums decide the direction for options other than 0, 1
                    // and 2.
                    for (int i1 = 0; i1 < NSFlux.GetLength(0); i1++)
                    {
                        sumNS += Math.Abs(NSFlux[i1, Z]);
                        sumEW += Math.Abs(EWFlux[i1, Z]);
                    }
                    for (int k = 0; k < NSFlux.GetLength(0); k++)
                    {
                        j = timeStartIdx;
                        if (j >= times.Length)
                        {
                            j = times.Length - 1;
                        }
                        l = j + k;
                        if (j + k >= times.Length)
                        {
                            l = j;
                        }

                        // Option 0 sums both directions, 1 uses E-W only, 2 uses N-S only. Any
                        // other value picks, for the whole period, the direction with the larger
                        // summed |flux|.
                        if (fluxOpt == 0)
                        {
                            //Use total flow
                            Series.AddPoint(times[timeStartIdx + k],
                                (float)(NSFlux[k, Z] + EWFlux[k, Z]));
                            if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                            {
                                SeriesW.AddPoint(times[timeStartIdx + k],
                                    (float)(EW_massFlux[k, Z] + NS_massFlux[k, Z]));
                                // Total-flow concentration is the plain mean of the E-W and N-S
                                // averages.
                                SeriesS.AddPoint(times[timeStartIdx + k],
                                    (EW_conc[k, Z] + NS_conc[k, Z]) / 2);
                            }
                        }
                        else if (fluxOpt == 1)
                        {
                            //Only E-W Flow
                            Series.AddPoint(times[timeStartIdx + k],
                                (float)EWFlux[k, Z]);

                            if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                            {
                                SeriesW.AddPoint(times[timeStartIdx + k], EW_massFlux[k, Z]);
                                SeriesS.AddPoint(times[timeStartIdx + k], EW_conc[k, Z]);
                            }
                        }
                        else if (fluxOpt == 2)
                        {
                            //Only N-S Flow
                            Series.AddPoint(times[timeStartIdx + k],
                                (float)NSFlux[k, Z]);
                            if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                            {
                                SeriesW.AddPoint(times[timeStartIdx + k],
                                    (float)NS_massFlux[k, Z]);
                                SeriesS.AddPoint(times[timeStartIdx + k],
                                    (float)NS_conc[k, Z]);
                            }
                        }
                        else
                        {
                            if (sumNS > sumEW)
                            {
                                Series.AddPoint(times[timeStartIdx + k],
                                    NSFlux[k, Z]);
                            }
                            else
                            {
                                Series.AddPoint(times[timeStartIdx + k],
                                        EWFlux[k, Z]);
                            }
                            if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                            {
                                if (sumNS <= sumEW)
                                {
                                    SeriesW.AddPoint(times[timeStartIdx + k], EW_massFlux[k, Z]);
                                    SeriesS.AddPoint(times[timeStartIdx + k], EW_conc[k, Z]);
                                }
                                else
                                {
                                    SeriesW.AddPoint(times[timeStartIdx + k], NS_massFlux[k, Z]);
                                    SeriesS.AddPoint(times[timeStartIdx + k], NS_conc[k, Z]);
                                }
                            }
                        }
                    }

                    // Per polyline, FluxData gets the flow series and then, for WC/WQ, mass flux
                    // and concentration, tagged with Type 0, 1 and 2.
                    FluxData.Add(Series);
                    Series.Name = FluxPoly[Z].Name;
                    SeriesW.Type = 0;
                    if (fluxOpt == 0)
                    {
                        Series.Name += ", Total Flow";
                    }
                    else if (fluxOpt == 1)
                    {
                        Series.Name += ", E/W Flow";
                    }
                    else if (fluxOpt == 2)
                    {
                        Series.Name += ", N/S Flow";
                    }
                    else
                    {
                        if (sumNS > sumEW)
                        {
                            Series.Name += ", N/S Flow";
                        }
                        else
                        {
                            Series.Name += ", E/W Flow";
                        }
                    }
                    if (Parameter.Output is OutputWC || Parameter.Output is OutputWQ)
                    {
                        SeriesW.Name = FluxPoly[Z].Name;
                        SeriesW.Name += ", Mass Flux (g/s)";
                        SeriesW.Type = 1;
                        FluxData.Add(SeriesW);

                        SeriesS.Name = FluxPoly[Z].Name;
                        SeriesS.Name += ", Average Conc";
                        SeriesS.Type = 2;
                        FluxData.Add(SeriesS);
                    }
                }

                // The report lists the per-series averages, followed by the last time step's
                // figures for each polyline.
                if (isreport)
                {
                    // AveragesSeries reads FluxData, which now holds this run's series.
                    report = AveragesSeries() + "\r\r";

                    report += model.RunTitle + "\r";
                    //Look just at the last one
                    int k = pth - 1;
                            
                    for (int Z = 0; Z < FluxPoly.Count; Z++)
                    {
                        // A last index beyond the time array adds nothing for that polyline.
                        if(k + timeStartIdx < times.Length)
                        {
                            
                            report += $"\tTime: {times[k + timeStartIdx]}\t";
                            //Layer to report flux, negative is depth averaged 
                            report += "\t\t" + (ilyr < 0 ? "Depth Averaged" : "Layer: " + ilyr);
                            report += "\r\r";
                            //Add in the report
                            report += ("Water Flux - Sign Convention: (+) North/East, (-) South/West\r");
                            report += $"   EW Flux:  \t{EWFlux[k, Z]:F3}\t ({lc})\t\t# EW Faces:\t{EWC[Z]}\r\r";
                            report += $"   EW Abs:   \t{EW_s[k, Z]:F3}\t ({lc})\t\t# NS Faces:\t{NSC[Z]}\r\r";
                            report += $"   NS Flux:  \t{NSFlux[k, Z]:F3}\t ({lc})\r";
                            report += $"   NS  Abs:  \t{NS_s[k, Z]:F3}\t ({lc})\r\r";
                            // Net Flux adds the absolute values of the signed E-W and N-S totals,
                            // while Total Abs adds the absolute-face sums. For E-W 5 and N-S -3,
                            // the net flux is 8.
                            report += $"   Net Flux: \t{Math.Abs(NSFlux[k, Z]) + Math.Abs(EWFlux[k, Z]):F3}\t ({lc})\r";
                            report += $"   Total Abs: \t{NS_s[k, Z] + EW_s[k, Z]:F3}\t ({lc})\r\r";
                            report += ("Average Face Depths\r");
                            report += $"   EW Face:   \t{tmp_depth[Z]:F3}\t ({li})\r";
                            report += $"   NS Face:   \t{tmp_depth2[Z]:F3}\t ({li})\r\r\r";
                        }                        
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// min and max track the time (X) of valid points, not their values. -999 marks NoData,
        /// both in input and in averages with no points.
        /// </summary>
        public string AveragesSeries()
        {
            
            double avg = 0;
            int n = 0;
            int[] sumcnt = new int[FluxData.Count];
            double[] sumSeries = new double[FluxData.Count];
            int i = 0;
            double NoData = -999;
            double min, max;
            min = float.MaxValue;
            max = float.MinValue;

            foreach (var fData in FluxData)
            {
                for(int j = 0; j < fData.Data.Count(); j ++)
                {
                    if (fData.Data[j].Y != NoData)
                    {
                        n++;
                        avg += fData.Data[j].Y;
                        sumcnt[i]++;
                        sumSeries[i] += fData.Data[j].Y;
                        min = Math.Min(min, fData.Data[j].X);
                        max = Math.Max(max, fData.Data[j].X);
                    }
                }
                // A series with no valid point shows -999 as its average.
                sumSeries[i] = sumcnt[i] <= 0 ? NoData : sumSeries[i] / sumcnt[i];
                i++;
            }
            avg = n <= 0 ? NoData : avg / n;

            // Lines end in "\n\r", and the printed range covers point times, not values.
            string report = string.Format("Data Statistics: From {0:F3} to {1:F3}\n\r", min,max);
            report += $"Discharge {new UnitFlowCubicMeterPerSecond().AsPrefix()} and Mass Flux Rate (g/s)" + "\n\r";

            i = 0;
            foreach (var fData in FluxData)
            {
                report += string.Format(" Line {0}\t{1}\tnPoints: {2}\tAverage: {3:F3}\n\r"
                            , (i + 1).ToString("00"), fData.Name, sumcnt[i], sumSeries[i]);
                i++;
            }

            return report;
        }

        /// <summary>
        /// Cells are matched to level boundary cells by column and row.
        /// </summary>
        public bool IsBcGroupLevel(Cell cell)
        {
            if (cell == null)
                return false;

            // Scans every cell of every level group, so the cost grows with the number of level
            // cells. m_model must have been set by one of the mapping methods or FluxTool.
            foreach(var bg in m_model.BcGroupLevel)
            {
                foreach(BcLevelCell bgCell in bg.Cells)
                {
                    if(bgCell.IBBC == cell.Col && bgCell.JBBC == cell.Row)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
        /// <summary>
        /// Replaces VPData with profiles read from FileData, limited to TBegin..TEnd, and marks the
        /// data as loaded.
        /// </summary>
        public virtual void LoadVeticalProfileData(Model model, double TBegin, double TEnd, IODiagnostic diag = null)
        {
            if (diag != null)
                diag.Text = diag.Prefix + "Loading from file for " + this.Name;
            VPData = new TimeseriesVPData(model.Timing.DateBase);
            VPData.ReadVPFile(model, FileData, diag, TBegin, TEnd);
            IsDataLoaded = true;
        }

        /// <summary>
        /// Replaces VPResult with profiles taken from the model output at tcell, and marks the
        /// model as loaded.
        /// </summary>
        public virtual void LoadModelResultVP(Model model, Cell tcell, IODiagnostic diag = null)
        {
            if (diag != null)
                diag.Text = diag.Prefix + "Loading from model output for " + this.Name;
            VPResult = new TimeseriesVPData(model.Timing.DateBase);
            VPResult.LoadModel(this, model, tcell, diag);
            IsModelLoaded = true;
        }

        /// <summary>
        /// Reads a time series at one grid cell for this station's parameter and layer options. It
        /// also writes the cell's ID and bed elevation into station.L and station.Elev. It returns
        /// null when Grid.Cell gives no cell or no data comes back, and otherwise returns the first
        /// cell's data.
        /// </summary>
        private float[][] GetModelResult(Station station, Model model, int cellIdx, IODiagnostic diag,
            double TBegin = -1, double TEnd = -1)
        {
            float[][] result = null;
            var eeCell = model.Grid.Cell(cellIdx);
            if (eeCell != null)
            {
                // A one-layer option object carries the parameter, with its layer set to KC.
                var stnLayerOpt = new EFDC_Layer(1);

                stnLayerOpt.Parameter = station.Parameter;
                stnLayerOpt.LayerOption = model.Grid.KC;

                if (model.Results.Times == null)
                    model.Results.ReadTimes(false);

                station.L = eeCell.ID;
                station.Elev = eeCell.BELV;
                // Only dye, toxics and sediment use the class index. Every other parameter uses
                // class 0.
                int paramIdx = station.ParID == 3 || station.ParID == 5 || station.ParID == 6
                    ? station.ClsID : 0;
                List<Cell> cellIdxTmps = new List<Cell>();
                cellIdxTmps.Add(eeCell);


                result = new float[model.Results.Times.Length][];
                // The time indices refer to the parameter's own time array from GetTimes.
                double[] times = model.GetTimes(station.Parameter.ID);
                int ts = 0;
                int te = times.Length - 1;
                if (TBegin != -1 && TEnd != -1)
                {
                    // With both bounds set, FindTime maps the window to indices within the
                    // manager's tolerance. GetDataTS can still move te through the ref argument.
                    ts = model.Results.FindTime(times, TBegin, model.Manager.TimeArray.Tolerance);
                    te = model.Results.FindTime(times, TEnd, model.Manager.TimeArray.Tolerance);
                    // Keeps the end index inside the time array.
                    te = te < times.Length ? te : times.Length - 1;
                }

                if (diag != null)
                    diag.Prefix = $"Station '{station.Name}': ";

                // SubOpt is passed as both the WQ option and the toxic option, and Z as the level,
                // matching GetLayerOption.
                LayerOptions stnOption = EFDC_Layers.GetLayerOpts(paramIdx,
                                         station.K, station.SubOpt, station.DOCutoff, 0, 0, 0, 0,
                                         station.SubOpt, station.Z, false, (stnLayerOpt != null ? stnLayerOpt.OrthorPositive : true));

                float[][][] data = EFDC_Layers.GetDataTS(cellIdxTmps, model, station.Parameter.ID,
                                                         times, ts, ref te, stnLayerOpt, stnOption, diag);
                if (diag != null)
                    diag.Prefix = "";

                if (data == null)
                    return null;
                result = data[0];
            }
            return result;
        }

        /// <summary>
        /// Loads the model series at this station into the existing Result, so nothing is loaded
        /// when Result is null. When K is -4, the boundary group is passed along.
        /// </summary>
        public virtual void LoadModelResult(EFDC_Layer lyr, Model model,float TimeTol, double time, int timeIdx, IODiagnostic diag = null)
        {
            if (diag != null)
                diag.Text = diag.Prefix + "Loading from model ouput for " + this.Name;

            // The cell index is found once from X,Y and cached. A point outside every cell leaves
            // it null.
            if(CellIdx == null)
            {
                Cell eeCell = null;
                foreach (var cell in model.Grid.Cells)
                {
                    double px = this.X;
                    double py = this.Y;
                    if (cell.Contains(px, py, false))
                    {
                        eeCell = cell;
                        break;
                    }
                }

                if (eeCell != null)
                {
                    CellIdx = new int[1];
                    CellIdx[0] = eeCell.ID - 1;
                }
            }
            BoundaryGroup bcGroup = null;
            // Decodes Z back into a flow group or a WR group, using the combined order built when
            // the file was read.
            if (this.K == -4)
            {
                // With 3 flow groups and 2 WR groups, Z 1 selects flow group 1, Z 4 selects WR
                // group 1, and Z 5 selects none.
                if (this.Z >= 0 && this.Z < model.BcGroupFlow.Count)
                    bcGroup = model.BcGroupFlow[(int)this.Z];
                if (this.Z >= model.BcGroupFlow.Count && this.Z < model.BcGroupFlow.Count + model.BcGroupWR.Count)
                {
                    bcGroup = model.BcGroupWR[(int)this.Z - model.BcGroupFlow.Count];
                }
            }

            if(this.Result != null)
                this.Result.LoadModel(lyr, this, model, time, timeIdx, bcGroup);
        }

        /// <summary>
        /// Finds and caches the zero-based index of the cell containing X,Y, as LoadModelResult
        /// does. A cached value is never recomputed, so moving the station requires setting CellIdx
        /// back to null.
        /// </summary>
        public void GetCellIdx(Model model)
        {
            if (CellIdx == null)
            {
                Cell eeCell = null;
                foreach (var cell in model.Grid.Cells)
                {
                    double px = this.X;
                    double py = this.Y;
                    if (cell.Contains(px, py, false))
                    {
                        eeCell = cell;
                        break;
                    }
                }

                if (eeCell != null)
                {
                    CellIdx = new int[1];
                    CellIdx[0] = eeCell.ID - 1;
                }
            }
        }

        /// <summary>
        /// isHF and OutputHF are shared with copies through GetData, but OutputHydHF is not.
        /// </summary>
        public bool isHF = false;
        public Output OutputHF;
        public OutputHF_HYD OutputHydHF;

        /// <summary>
        /// Unlike LoadModelResult, this creates Result when it is missing before loading. Times is
        /// passed through to LoadModelHF by reference.
        /// </summary>
        public virtual void LoadModelResultHF(EFDC_Layer lyr, Model model, float TimeTol
                                , double TB, double TE, ref double[] Times, IODiagnostic diag = null)
        {
            if (diag != null)
                diag.Text = diag.Prefix + "Loading from model ouput for " + this.Name;
            
            GetCellIdx(model);
            BoundaryGroup bcGroup = null;
            if (this.K == -4)
            {
                if (this.Z >= 0 && this.Z < model.BcGroupFlow.Count)
                    bcGroup = model.BcGroupFlow[(int)this.Z];
                if (this.Z >= model.BcGroupFlow.Count && this.Z < model.BcGroupFlow.Count + model.BcGroupWR.Count)
                {
                    bcGroup = model.BcGroupWR[(int)this.Z - model.BcGroupFlow.Count];
                }
            }
            if (Result == null)
                Result = new TimeSeriesData(model.Timing.DateBase);
            Result.LoadModelHF(lyr, this, model, TB, TE, TimeTol, ref Times, bcGroup, diag);
        }
        
        /// <summary>
        /// Writes the station's series to fileName. FX stations combine Data with FluxData or write
        /// the first flux series alone, VP stations write the profile chart, and other types
        /// combine Data with Result or write Result alone. When no branch has series, nothing is
        /// written.
        /// </summary>
        public void ExportCalibrationTimeSeries(string fileName)
        {
            if (Type == ComparisonType.FX)
            {
                // The combined FX export needs both Data and a first flux series. When
                // CombineSeriesColumnsFX returns null, nothing is written.
                if(FluxData != null && Data != null && FluxData.Count > 0 && FluxData[0] != null)
                {
                    var seriesComb = TimeSeriesData.CombineSeriesColumnsFX(Data, FluxData);
                    if(seriesComb != null)
                    {
                        seriesComb.Columns = new string[] { "Data", "Model" };
                        seriesComb.ExportToFile(fileName);
                        return;
                    }
                }else if(FluxData != null && FluxData.Count > 0 && FluxData[0] != null)
                {
                    FluxData[0].Columns = new string[] { "Model" };
                    FluxData[0].ExportToFile(fileName);
                    return;
                }
            }else if (Type == ComparisonType.VP)
            {
                ExportCalibrationVPChart(fileName);
                return;
            }
            else
            {
                if (Result != null && Data != null)
                {
                    var series = TimeSeriesData.CombineSeriesColumns(Data, Result);
                    series.Columns = new string[] { "Data", "Model" };
                    series.ExportToFile(fileName);
                    return;
                }
                else if (Result != null)
                {
                    Result.Columns = new string[] { "Model" };
                    Result.ExportToFile(fileName);
                }
            }
        }

        /// <summary>
        /// Writes the profile groups as text. The file starts with a group count line; each group
        /// then has a series count line, an optional observed line and a model line, each written
        /// as "count\t(label)" followed by tab-separated X and height pairs. Nothing is written
        /// when there are no model profiles.
        /// </summary>
        public void ExportCalibrationVPChart(string fileName)
        {
            
            if (VPResult == null || VPResult.pfDatas == null || VPResult.pfDatas.Count == 0)
                return;

            var dataLbl = m_model?.Calibration?.DataLabel ?? "Data";
            var modelLbl = m_model?.Calibration?.ModelLabel ?? "Model";

            bool hasData = VPData != null && VPData.pfDatas != null && VPData.pfDatas.Count > 0;
            // With observations, only as many groups as both lists share are written. Without
            // them, every model group is written.
            int nGroups = hasData ? Math.Min(VPData.pfDatas.Count, VPResult.pfDatas.Count) : VPResult.pfDatas.Count;

            using (StreamWriter writer = new StreamWriter(fileName))
            {
                writer.WriteLine("{0}\t({1})", nGroups, "Vertical Profile: " + Name);
                for (int n = 0; n < nGroups; n++)
                {
                    var resultGroup = VPResult.pfDatas[n];
                    // The last point of a model profile gives the reference height H. Observed
                    // values are written as H minus Y.
                    float H = resultGroup[resultGroup.Count - 1].Y;

                    // Per-group date (capture before the if/else so it's in scope for the surface label)
                    DateTime groupDate = hasData
                        ? VPData.BaseDate.AddDays(VPData.Times[n])
                        : VPResult.BaseDate.AddDays(VPResult.Times[n]);

                    // Data labels carry the date of the observed group, and model labels carry the
                    // raw model time with six decimals.
                    string dataParam = dataLbl + ": " + groupDate.ToString("yyyy-MM-dd HH:mm:ss");
                    string modelParam = modelLbl + ": " + VPResult.Times[n].ToString("F6");

                    string surfParam = dataParam + ", " + modelParam;

                    // Each group declares one series when there are no observations and two when
                    // there are.
                    int nSeries = hasData ? 2 : 1;
                    writer.WriteLine("{0}\t({1})", nSeries, surfParam);

                    if (hasData)
                    {
                        var dataGroup = VPData.pfDatas[n];
                        writer.WriteLine("{0}\t({1})", dataGroup.Count, dataParam);
                        foreach (var item in dataGroup)
                            writer.Write("{0}\t{1:F4} ", item.X, H - item.Y);
                        writer.WriteLine();
                    }

                    // The first and last points of each model profile are not written, so the
                    // count is two less than the list size.
                    int nPoints = resultGroup.Count - 2;
                    writer.WriteLine("{0}\t({1})", nPoints, modelParam);
                    for (int i = 1; i < resultGroup.Count - 1; i++)
                        writer.Write("{0}\t{1:F4} ", resultGroup[i].X, resultGroup[i].Y);
                    writer.WriteLine();
                }
            }
        }

        /// <summary>
        /// Builds a label from the name, parameter, class and layer option, such as "Pier,
        /// Salinity, Class 2, Layer 3" or "Pier, TSS, Depth Averaged". K values -4 and -6 add no
        /// layer text, and ParID 0 or -1 with K 0 adds nothing either.
        /// </summary>
        public override string ToString()
        {
            string text = Name;
            if (this.Parameter != null)
            {
                text = text + ", " + this.Parameter.Name;
            }
            // Class text appears only for positive classes, so a biota class of 0 or -1 is not
            // shown.
            if (ClsID > 0)
            {
                text = text + ", Class " + ClsID.ToString();
            }
            if (K > 0)
            {
                text = text + ", Layer " + K.ToString();
            }
            else if (K == -2)
            {
                // Option -2 reads Z as a fixed depth, and -3 reads it as a fixed elevation.
                text += string.Format(", Fixed Depth {0:F2} m", Z);
            }
            else if (K == -3)
            {
                text += string.Format(", Fixed Elev. {0:F2} m", Z);
            }
            else if (K == 0 && ParID > 0)
            {
                text += ", Depth Averaged";
            }
            return text;
        }
    }
}
