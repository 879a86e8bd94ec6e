/*
 * Loads observed data and model results for calibration stations grouped by comparison type,
 * computes flux series through transects, and writes error statistics. The statistics entry points
 * call CalibrationLoadModel, or CalibrationLoadCruise for cruises, to load data first.
 * CalibrationLoadModel opens the needed output files, reads observations through LoadDataFiles,
 * and extracts model values one time step at a time. For HF it uses LoadOutputHF, and for flux
 * transects it uses LoadFluxTool, which finds the crossed cells with GetCellinFluxPoly. Each
 * station's IsDataLoaded, IsModelLoaded and IsFluxLoaded flags are shared state that decides what
 * a later call skips, and RescanData clears them. Static helpers interpolate vertical profiles,
 * write an HTML check-model report and a text export, and build parameter and class labels.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC {
    /// <summary>
    /// Settings and working state for one calibration session. The Station objects passed to its
    /// methods carry the loaded series and flags from one call to the next.
    /// </summary>
    public class Calibration {
        private ICoordinateTransformation _trans;

        /// <summary>
        /// Cleared at the start of each load or statistics call. The cruise and VP statistics
        /// methods set it to the caught exception's message.
        /// </summary>
        public string ErrorMessage;
        public float TimeOffset;
        /// <summary>
        /// Copied by CloneCalib and read by CalibrationLoadModel as one of the conditions for
        /// rereading the result times.
        /// </summary>
        public bool ReloadResult;
        /// <summary>
        /// A new inventory is made by each CalibrationLoadModel call. OpenOuputFiles adds station
        /// data files to it and MoveForward looks up their sizes, so it must be set before
        /// MoveForward is used.
        /// </summary>
        public FileInventory fileList;
        public bool isShowtype = false; //show type name in Calibration Result Form
        /// <summary>
        /// When set, LoadDataFiles reads station series already exported to disk instead of
        /// extracting them from the model output.
        /// </summary>
        public bool UseExistingModelExtraction = false;

        public bool isGenExported = false;
        /// <summary>
        /// When set, LoadDataFiles reads every observation (window -1, -1) and ignores the
        /// requested TBegin and TEnd.
        /// </summary>
        public bool isEntireDataSeries = false;
        /// <summary>
        /// When set, model extraction uses the run period TBEGIN..TEND instead of the requested
        /// window.
        /// </summary>
        public bool isEntireModelSeries = false;
        public bool isMultiColumn = false;

        /// <summary>
        /// Created or refreshed by CalibrationLoadModel for CR comparisons. LoadDataFiles calls
        /// into it for CR stations, so it must exist before stations of that type are loaded.
        /// </summary>
        public Cruise Cruise = null;

        /// <summary>
        /// One folder per FolderIndex value. LoadDataFiles takes slot 3 as the folder of exported
        /// station series.
        /// </summary>
        public string[] Calib_Paths;

        public bool isSplit = false;
        /// <summary>
        /// Cruise track station file. CalibrationLoadModel imports it into Cruise only when the
        /// file exists.
        /// </summary>
        public string CalTrackStationFile;

        public string[] LayoutFile;

        /// <summary>
        /// Sets the defaults. TBegin and TEnd of -1 mean no window was requested, and the loaders
        /// then fall back to the model run period.
        /// </summary>
        public Calibration() {
            TimeTol = 5.0f;
            TBegin = -1;
            TEnd = -1;
            isUseLayout = true;
            Duration = 10;
            // Flag arrays are indexed by position; their sizes must match the code that reads
            // them.
            GeneralOpts = new bool[5]; // Station Options: left 4 padings,default/range depth,color by type/value,tolerance,add an empty page,classification/land mask/show legend/first row as header
            CalTypes = new bool[7]; //7 type of checking
            ErrorFlags = new bool[28]; //error flag type
            htmlReport = true;
            ModelLabel = "Model"; //legend lable
            DataLabel = "Data"; //legend lable
            LayoutOpts = new bool[3]; // Layout Options
            TimeTol = 5.0f;
            TimeOffset = 0.0f;
            LayoutFile = new string[8];

            // One path slot per FolderIndex value.
            int n = Enum.GetValues(typeof(FolderIndex)).Length;

            Calib_Paths = new string[n];

            GeneralOpts[0] = true;
            GeneralOpts[1] = true;
            GeneralOpts[2] = true;

            //Layout

            LayoutOpts[0] = true;
            LayoutOpts[1] = true;
            LayoutOpts[2] = false;

            // Replaces the array above with a new all-true array of the same length, so every
            // checking type starts enabled.
            CalTypes = Enumerable.Repeat(true, 7).ToArray();

            // Passed by reference, so the callee can fill or replace the error-flag array.
            ErrorStat.SetDefaultFlags(ref ErrorFlags);
        }

        /// <summary>
        /// Matching tolerance given to observation loading and model extraction, and copied onto
        /// both series before the TS error statistics.
        /// </summary>
        public float TimeTol;
        /// <summary>
        /// The load and statistics methods take their own TBegin and TEnd parameters, and inside
        /// them those parameters hide these fields.
        /// </summary>
        public double TBegin;
        public double TEnd;
        public bool isUseLayout;
        public float Duration; //layout option

        public bool[] GeneralOpts;
        public bool[] CalTypes; //checking type
        public bool[] ErrorFlags; //error flags
        public bool htmlReport;

        public string ModelLabel;
        public string DataLabel; //legend lable

        public bool[] LayoutOpts;

        /// <summary>
        /// Copies the settings into a new object; arrays are deep-cloned so edits to the copy do
        /// not reach the source.
        /// </summary>
        public static Calibration CloneCalib(Calibration calib) {
            // Starts from a freshly constructed object, so fields not copied below, such as
            // LayoutOpts, Cruise and fileList, keep the constructor defaults or stay null.
            Calibration calib2 = new Calibration();
            calib2.TimeTol = calib.TimeTol;
            calib2.TimeOffset = calib.TimeOffset;
            calib2.ReloadResult = calib.ReloadResult;
            calib2.TBegin = calib.TBegin;
            calib2.TEnd = calib.TEnd;
            calib2.isShowtype = calib.isShowtype;
            calib2.UseExistingModelExtraction = calib.UseExistingModelExtraction;
            calib2.Duration = calib.Duration;
            calib2.isGenExported = calib.isGenExported;
            calib2.isEntireDataSeries = calib.isEntireDataSeries;
            calib2.isEntireModelSeries = calib.isEntireModelSeries;
            calib2.isUseLayout = calib.isUseLayout;
            calib2.isMultiColumn = calib.isMultiColumn;
            calib2.isSplit = calib.isSplit;
            calib2.LayoutFile = calib.LayoutFile.DeepClone();

            calib2.Calib_Paths = calib.Calib_Paths.DeepClone();
            calib2.GeneralOpts = calib.GeneralOpts.DeepClone();
            calib2.CalTypes = calib.CalTypes.DeepClone();
            calib2.ErrorFlags = calib.ErrorFlags.DeepClone();
            calib2.htmlReport = calib.htmlReport;
            calib2.CalTrackStationFile = calib.CalTrackStationFile;
            calib2.ModelLabel = calib.ModelLabel;
            calib2.DataLabel = calib.DataLabel;
            return calib2;
        }

        /// <summary>
        /// Advances the progress bar by the inventory size of each file; does nothing without a
        /// diagnostic.
        /// </summary>
        public void MoveForward(IODiagnostic diag, params string[] fileNames) {
            if (diag == null) return;

            foreach (string fileName in fileNames) {
                // The size is looked up in fileList by name, so the file should already have been
                // added by OpenOuputFiles. A name that is missing gives whatever size the
                // inventory returns for it.
                int n = fileList.GetSize(fileName);
                diag.MoveForward(n);
            }
        }

        /// <summary>
        /// Resets each of the model's station lists in turn, so that the next load of any
        /// comparison type reads observations and model results again.
        /// </summary>
        public void RescanCalibStation(Model model) {
            RescanData(model, model.CalTS);
            RescanData(model, model.CalHF);
            RescanData(model, model.CalVP);
            RescanData(model, model.CalCP);
            RescanData(model, model.CalFlux);
            RescanData(model, model.CalTrack);
        }

        /// <summary>
        /// Marks every station unloaded and rebinds its parameter so the next run reads everything
        /// again.
        /// </summary>
        public void RescanData(Model model, List<Station> Stations) {
            foreach (Station stn in Stations) {
                stn.IsDataLoaded = false;
                stn.IsLoadExported = false;
                stn.IsModelLoaded = false;
                // The parameter is looked up again from VarID, so each station is bound to the
                // model's current parameter objects.
                stn.Parameter = model.GetParameter(stn.VarID);
            }
        }

        /// <summary>
        /// Asks the results to attach the HF output handlers to the station, then opens them only
        /// for a station that still needs model results. Handlers already open are left as they
        /// are.
        /// </summary>
        public void OpenOutputHF(Model model, Station stn) {
            model.Results.GetOutputHF(model, stn);

            if (stn.Parameter != null && !stn.IsModelLoaded && stn.OutputHF != null) //Setup output file handlers
            {
                if (!stn.OutputHF.IsOpened)
                    stn.OutputHF.Open(true);
                if (stn.OutputHydHF != null && !stn.OutputHydHF.IsOpened)
                    stn.OutputHydHF.Open(true);
            }
        }

        /// <summary>
        /// Opens the output files used by the stations of one type and adds their data files to the
        /// inventory used for progress size.
        /// </summary>
        private void OpenOuputFiles(Model model, List<Station> stations, ComparisonType CaliType) {
            // Stations are matched on their exact type here, so for a CP comparison only stations
            // typed CP have their files opened.
            foreach (Station stn in stations) {
                if (stn.IsUsed && stn.Type == CaliType) {
                    // Added before any file is opened, so the inventory's total size covers every
                    // used station of this type. CalibrationLoadModel then passes that total to
                    // diag.Reset.
                    fileList.Add(stn.FileData);
                    if (CaliType == ComparisonType.HF)
                        OpenOutputHF(model, stn);
                    else {
                        if (stn.Parameter != null && stn.Parameter.Output != null) {
                            if (!stn.Parameter.Output.IsOpened)
                                stn.Parameter.Output.Open(false);
                            if (stn.Parameter.ID == Parameters.WaterElevation && model.Results.OutputWC != null && !model.Results.OutputWC.IsOpened)
                                model.Results.OutputWC.Open(false);
                            if (CaliType == ComparisonType.FX && model.Results.OutputVel != null && !model.Results.OutputVel.IsOpened)
                                model.Results.OutputVel.Open(false);
                            // Clearing Times makes the output read its time stamps again before a
                            // station that is not yet loaded is extracted.
                            if (!stn.IsModelLoaded)
                                stn.Parameter.Output.Times = null;
                        }
                    }
                }
            }
            // The water-surface output is opened whatever the station type, and CloseOuputFiles
            // closes it at the end.
            if (model.Results.OutputWS != null && !model.Results.OutputWS.IsOpened)
                model.Results.OutputWS.Open(false);
        }

        /// <summary>
        /// CP stations are matched by the TS type. IsModelLoaded is set before the HF check, so the
        /// HF close branch below never runs.
        /// </summary>
        private void CloseOuputFiles(Model model, List<Station> stations, ComparisonType CaliType) {
            foreach (Station stn in stations) {
                bool b = CaliType == ComparisonType.CP ? stn.Type == ComparisonType.TS : stn.Type == CaliType;
                if (stn.IsUsed & b) {
                    // Every used station of the type is marked model-loaded here. The next
                    // CalibrationLoadModel call skips its extraction until RescanData clears the
                    // flag.
                    if (!stn.IsModelLoaded)
                        stn.IsModelLoaded = true;

                    if (CaliType == ComparisonType.HF) {
                        //Dispose output file handlers            
                        if (stn.Parameter != null && !stn.IsModelLoaded && stn.OutputHF != null) {
                            if (stn.OutputHF.IsOpened)
                                stn.OutputHF.Close();
                            if (stn.OutputHydHF != null && stn.OutputHydHF.IsOpened) {
                                stn.OutputHydHF.Close();
                            }
                        }
                    }
                    else {
                        if (stn.Parameter != null && stn.Parameter.Output != null) {
                            if (stn.Parameter.Output.IsOpened)
                                stn.Parameter.Output.Close();

                            if (stn.Parameter.ID == Parameters.WaterElevation && model.Results.OutputWC != null && model.Results.OutputWC.IsOpened)
                                model.Results.OutputWC.Close();
                            if (CaliType == ComparisonType.FX && model.Results.OutputVel != null && model.Results.OutputVel.IsOpened)
                                model.Results.OutputVel.Close();
                        }
                    }
                }
            }

            // Closed if open, matching the open at the end of OpenOuputFiles.
            if (model.Results.OutputWS != null && model.Results.OutputWS.IsOpened)
                model.Results.OutputWS.Close();
        }

        /// <summary>
        /// Loads observation data, flux polylines and model-result holders for each used station,
        /// flagging in notReadFiles the stations whose model results still need extracting.
        /// </summary>
        private void LoadDataFiles(Model model, List<Station> stations, ComparisonType CaliType, out double TB, out double TE, out bool[] notReadFiles, double TBegin = -1,
            double TEnd = -1, bool isLine = false, IODiagnostic diag = null) {

            bool b;
            string exportFile = "";
            // K starts at -1 and is increased first in each pass, so inside the loop it is the
            // station's index in stations and in notReadFiles.
            int K = -1;
            // Holds the last VP cell found. It is shared across stations, so a VP station whose
            // point lies in no cell is given the previous station's cell, or null.
            Cell VPMCell = null;
            double X, Y;
            // The out window starts as the requested window and is overwritten by each station's
            // observation and model windows, so the caller receives the last one set.
            TB = TBegin;
            TE = TEnd;

            double[] Times = model.Results.Times;

            notReadFiles = new bool[stations.Count];
            foreach (Station stn in stations) {
                K++;

                // Lets the UI process pending input, including the escape key, between stations.
                System.Windows.Forms.Application.DoEvents();
                stn.UpdateFileName(CaliType, "");

                // Escape stops the loop; notReadFiles is then left partly filled.
                if (Utilities.AskToESC("Loading Data")) break;
                if (Utilities.isEscape)
                    return;

                // For CP comparisons, the stations typed TS are the ones processed.
                b = CaliType == ComparisonType.CP ? stn.Type == ComparisonType.TS : stn.Type == CaliType;
                if (stn.IsUsed & b) {
                    if (UseExistingModelExtraction) //do not load exported TS data
                        exportFile = Path.Combine(FolderEE.CheckFolder(this.Calib_Paths[3], "", true), stn.FileExport);

                    // VP stations never read an export, so they always take the extraction branch
                    // below.
                    if (stn.Type != ComparisonType.VP &&
                        UseExistingModelExtraction && File.Exists(exportFile))  //do not load exported TS data
                    {
                        stn.ReadExistingData(exportFile, model.Timing.DateBase, -1, -1);

                        // A station whose exported series did not load is still flagged, so its
                        // model results are extracted later.
                        if (!stn.IsLoadExported && !notReadFiles[K]) {
                            notReadFiles[K] = true;
                        }
                    }
                    else {
                        // Every station that reaches this branch is flagged, so
                        // CalibrationLoadModel will extract model results for it.
                        if (!notReadFiles[K]) {
                            notReadFiles[K] = true;
                        }

                        //Find VPM cell (won't work with grid shifting)
                        if (stn.Type == ComparisonType.VP) {
                            // The first cell containing the station point is taken, and the search
                            // scans the whole grid for each VP station.
                            foreach (Cell cell in model.Grid.Cells) {
                                X = stn.X;
                                Y = stn.Y;
                                if (cell.Contains(X, Y)) {
                                    VPMCell = cell;
                                    break;
                                }
                            }
                        }

                        // Cruise observations are loaded through the shared Cruise, and for a line
                        // plot the station takes Cruise.Data. Setting IsDataLoaded then skips the
                        // generic observation loader below.
                        if (stn.Type == ComparisonType.CR) {
                            Cruise.LoadObservationData(stn, diag);
                            if (isLine) { //isTSLine
                                stn.Data = Cruise.Data;
                            }

                            stn.IsDataLoaded = true;
                        }

                        if (!stn.IsDataLoaded) {
                            if (diag != null)
                                diag.Text = diag.Prefix + "Loading observation data for " + stn.Name;
                            TB = TBegin;
                            TE = TEnd;
                            // Entire data series reads all observations (-1, -1); with no range
                            // given the model run period is used.
                            if (isEntireDataSeries) {
                                TB = -1;
                                TE = -1;
                            }
                            else if (!isEntireDataSeries && TB == -1 && TE == -1) {
                                TB = model.Timing.TBEGIN;
                                TE = model.Timing.TEND;
                            }

                            // overide TB ,TE
                            if (stn.Type == ComparisonType.VP)
                                stn.LoadVeticalProfileData(model, TB, TE, diag);
                            else
                                stn.LoadObservationData(model.Timing.DateBase, TimeTol, TB, TE, diag);
                            MoveForward(diag, stn.FileData);
                        }

                        // The flux polylines are loaded once per station. IsFluxLoaded is set only
                        // by LoadFluxTool after it binds the flux series.
                        if (!stn.IsFluxLoaded && stn.Type == ComparisonType.FX) //Station as cross transect
                        {
                            if (diag != null)
                                diag.Text = diag.Prefix + "Loading flux poly for " + stn.Name;
                            stn.LoadFluxPoly(model.Timing.DateBase, diag);
                            MoveForward(diag, stn.FileData);
                        }

                        // b1 means this station's model results must still be loaded.
                        bool b1 = !(stn.IsModelLoaded);
                        if (UseExistingModelExtraction && CaliType != ComparisonType.VP) //vertical profile always export
                        {
                            // With existing extractions, model results are not loaded here for any
                            // type but VP and CR.
                            if (CaliType != ComparisonType.CR || CaliType != ComparisonType.CR)
                                b1 = false;
                        }

                        // A CR station in profile mode depends on its cruise flag, and in line
                        // mode it is always reloaded when it has no Result yet.
                        if (stn.Type == ComparisonType.CR && !isLine)
                            b1 = !(stn.IsCruiseLoaded);
                        else if (stn.Type == ComparisonType.CR & isLine && stn.Result == null)
                            b1 = true;

                        // Nothing is loaded when the result times are unknown.
                        if (b1 && Times != null) {
                            if (diag != null)
                                diag.Text = diag.Prefix + "Loading model result for " + stn.Name;

                            TB = TBegin;
                            TE = TEnd;

                            // Here -1 for both ends, or the entire-model option, falls back to the
                            // run period. Unlike the observation window, -1 never means all
                            // records for model results.
                            if (isEntireModelSeries || (TB == -1 && TE == -1)) {
                                TB = model.Timing.TBEGIN;
                                TE = model.Timing.TEND;
                            }

                            if (stn.Type == ComparisonType.VP) {
                                stn.LoadModelResultVP(model, VPMCell, diag);
                                stn.IsModelLoaded = true;
                            }
                            else if (stn.Type == ComparisonType.CR && !isLine) {
                                Cruise.TypePlot = isLine ? 1 : 2;
                                Cruise.LoadVPResult(stn.Parameter.ID, out stn.CruiseData, out stn.CruiseResult, diag);
                                stn.IsCruiseLoaded = true;
                                stn.IsModelLoaded = true;
                            }
                            else if (stn.Type == ComparisonType.CR & isLine) //line plot
                            {
                                // Only parameter ids 3, 5 and 6 keep the station class; all others
                                // use class 0.
                                int id = (stn.ParID == 3 || stn.ParID == 5 || stn.ParID == 6) ? stn.ClsID : 0;
                                Cruise.ClsID = id; //note: '0' for PON, POP, POC
                                Cruise.SubOpt = stn.SubOpt;
                                Cruise.DOCutoff = stn.DOCutoff;
                                Cruise.TypePlot = isLine ? 1 : 2;
                                Cruise.LoadTSResult(stn, diag);
                                stn.Result = Cruise.Result;
                                stn.IsModelLoaded = true;
                            }
                            else if (stn.Type == ComparisonType.HF) {
                                // Only an empty series with the model base date is made here.
                                // CalibrationLoadModel fills it later through LoadModelResult, or
                                // through LoadModelResultHF for HF.
                                stn.Result = new TimeSeriesData(model.Timing.DateBase);
                            }
                            else if (stn.Type == ComparisonType.TS || stn.Type == ComparisonType.CP) {
                                stn.Result = new TimeSeriesData(model.Timing.DateBase);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Times is passed by reference to each station's load, so any array a station assigns is
        /// the one the next station receives. Stations are not filtered by type here, so every used
        /// station with a parameter and no model results is loaded this way. Escape stops the loop.
        /// </summary>
        private void LoadOutputHF(Model model, List<Station> stations, double TB, double TE, ref double[] Times, EFDC_Layer lyr) {
            foreach (Station stn in stations) {
                if (stn.IsUsed && !(stn.IsModelLoaded) && stn.Parameter != null) {
                    if (Utilities.AskToESC("Loading Data")) break;
                    if (Utilities.isEscape)
                        return;
                    stn.LoadModelResultHF(lyr, model, TimeTol, TB, TE, ref Times);
                }

            }
        }

        /// <summary>
        /// Loads observations and model results for the stations of one comparison type, opening
        /// the needed output files first and closing them at the end.
        /// </summary>
        public void CalibrationLoadModel(Model model, List<Station> stations, IODiagnostic diag, ComparisonType CaliType, double TBegin = -1, double TEnd = -1, bool isLine = false) {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            ErrorMessage = "";

            bool[] arr = new bool[10];
            bool b1 = false;
            // A new inventory is rooted at the model work path for each call, so file sizes from
            // an earlier comparison do not add to this progress total.
            fileList = new FileInventory(model.WorkPath);

            // The second part of this test is always true, so any type except VP returns at once
            // when existing extractions are used.
            bool b = UseExistingModelExtraction && CaliType != ComparisonType.VP &&
                (CaliType != ComparisonType.CR || !(CaliType == ComparisonType.CR));

            if (b) {
                return;
            }

            // Opening the files first fills fileList, whose total size sets the progress range
            // just below.
            OpenOuputFiles(model, stations, CaliType);

            // The comparison type's description is used as a prefix on progress text only when
            // isShowtype is set.
            string preName = isShowtype ? Utilities.GetDescription(CaliType) + ": " : "";

            if (diag != null) {
                diag.Reset(fileList.TotalFileSize);
                diag.Prefix = preName;
                diag.Text = diag.Prefix + "Loading observation data...";
            }

            string exportFile = "";
            Cell VPMCell = null;
            // Result times are read once when not yet known, and vTimes below is taken from them.
            if (model.Results.Times == null)
                model.Results.ReadTimes(false, null);

            double[] bTimes = null; //times of the station's parameter
            double[] vTimes = model.Results.Times; // times to extract

            // Cleared so that an escape from an earlier run does not stop this one at once.
            Utilities.isEscape = false;
            bool[] notReadFiles = new bool[stations.Count];

            // CR comparisons reuse one Cruise object and point it at the current model before
            // LoadDataFiles calls into it.
            if (CaliType == ComparisonType.CR) {
                if (Cruise == null)
                    Cruise = new Cruise(model);
                else
                    Cruise.UpdateModel(model);

                Cruise.TypePlot = isLine ? 1 : 2;
                if (File.Exists(CalTrackStationFile)) {
                    Cruise.GetStation(CalTrackStationFile); //import cruise track station
                }
            }


            double TBX = TBegin;
            double TEX = TEnd;

            // TBX and TEX come back as the window last used for a station, and are then widened
            // below when needed.
            LoadDataFiles(model, stations, CaliType, out TBX, out TEX, out notReadFiles, TBegin, TEnd, isLine, diag);

            int nTimes = 0;
            // Without result times no model values can be extracted. The files opened above are
            // closed before returning, so only observations stay loaded.
            if (vTimes == null) {
                CloseOuputFiles(model, stations, CaliType);
                return;
            }

            if (vTimes != null) { nTimes = vTimes.Length; }

            double[] Times = null;
            bool b2 = false;

            // b2 is set when any station was flagged in notReadFiles; only then are model results
            // extracted.
            for (int I = 0; I < stations.Count; I++) {
                if (notReadFiles[I]) {
                    b2 = true;
                    break;
                }

            }

            bool isLoad = false;
            for (int I = 0; I < stations.Count; I++) {
                // b1 is always false here, so isLoad stays false and the times are not reread.
                if (stations[I].IsUsed & b1 && !(stations[I].IsModelLoaded)) {
                    isLoad = true;
                    break;
                }

            }

            if (isLoad && ReloadResult) {
                model.Results.ReadTimes(b2, diag);
                vTimes = model.Results.Times;
                nTimes = vTimes.Length;
            }

            // HF length is the largest number of samples in any linkage subset, clipped to the
            // model end. Example: 48 h at a 15 min interval gives 48*4+1 = 193.
            if (CaliType == ComparisonType.HF) {
                int Length = nTimes;
                // Each linkage subset can ask for more samples than there are result times, and
                // the largest count wins.
                for (int I = 0; I < model.Linkage.Subsets.Count; I++) {
                    // Duration is in hours, so Julian plus Duration/24 is the subset's end in
                    // days. A subset running past TEND is cut at TEND.
                    double Duration = model.Linkage.Subsets[I].Duration;
                    if (model.Linkage.Subsets[I].Julian + model.Linkage.Subsets[I].Duration / 24.0 > model.Timing.TEND)
                        Duration = (model.Timing.TEND - model.Linkage.Subsets[I].Julian) * 24;

                    // 60 / Interval divides as integers when Interval is integral, so intervals
                    // that do not divide 60 round down.
                    if (model.Linkage.Subsets[I].Interval > 0 && Duration * (60 / model.Linkage.Subsets[I].Interval) > Length)
                        Length = (int)(Duration * (60 / model.Linkage.Subsets[I].Interval)) + 1;
                }
                nTimes = Length;
            }

            // An entire-model request, or no window at all, spans the whole run.
            if (isEntireModelSeries || (TBX == -1 && TEX == -1)) {
                TBX = model.Timing.TBEGIN;
                TEX = model.Timing.TEND;
            }

            int LengthXX = nTimes;

            // Sized by nTimes, which for HF is the subset-derived length. LoadOutputHF receives it
            // by reference.
            Times = new double[nTimes];

            double MJD1 = 0, MJD2 = 0;
            EFDC_Layer lyr = new EFDC_Layer(1);
            string report = "";
            bool isNext = false;
            double TimeMjdX = 0;

            if (b2) {
                // Flux stations get their series from LoadFluxTool, called only when at least one
                // used FX station still lacks model results.
                if (CaliType == ComparisonType.FX) {
                    isNext = false;
                    foreach (Station stn in stations) {
                        if (stn.IsUsed && stn.Type == ComparisonType.FX && !(stn.IsModelLoaded)) {
                            isNext = true;
                            break;
                        }
                    }
                    if (isNext)
                        LoadFluxTool(model, stations, 3, vTimes, TBX, TEX, false, out report, -1, true, diag);
                }
                // Load modeled time series
                else {
                    if (diag != null)
                        diag.isWriteLog = false;
                    TimeMjdX = TBX;
                    // iTime 0 marks that the start index has not yet been found, which happens for
                    // the first station inside the loop.
                    int iTime = CaliType == ComparisonType.HF ? 1 : 0;
                    if (TBX == -1) TBX = model.Timing.TBEGIN;
                    if (TEX == -1) TEX = model.Timing.TEND;

                    int i1, i2;
                    if (CaliType != ComparisonType.HF) {
                        // LengthXX counts the steps between the two indices. For example, TBX at
                        // index 10 and TEX at index 40 give 30 steps.
                        i1 = model.Results.FindTime(vTimes, TBX);
                        i2 = model.Results.FindTime(vTimes, TEX);
                        LengthXX = i2 - i1;
                    }
                    else {
                        // HF always uses the whole run and all nTimes samples.
                        TBX = model.Timing.TBEGIN;
                        TEX = model.Timing.TEND;
                        i1 = 0;
                        i2 = nTimes;
                        LengthXX = nTimes;
                    }
                    bool isTS = true;

                    Utilities.isEscape = false;

                    if (CaliType != ComparisonType.HF) {
                        // Walks time index iTime across all stations, loading one model step per
                        // pass until TEX is passed or the user escapes.
                        while (isTS) {
                            foreach (Station stn in stations) {
                                if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape) {
                                    LengthXX = iTime;
                                    TEX = iTime - 1;
                                    isTS = false;
                                }

                                // b1 is reused here to mean that the station matches the
                                // comparison type, with CP matching TS stations.
                                b1 = (CaliType == ComparisonType.CP ? stn.Type == ComparisonType.TS : stn.Type == CaliType);

                                if (stn.IsUsed & b1) {

                                    if (!stn.IsModelLoaded && stn.Parameter != null) {
                                        // Each station reads with its own parameter's times, while
                                        // the stop test below uses the shared result times.
                                        bTimes = model.GetTimes(stn.Parameter.ID);
                                        // iTime starts at the index of TBX in the first station's
                                        // own times, and that start is shared by every station.
                                        if (iTime == 0) {
                                            i1 = model.Results.FindTime(bTimes, TBX);
                                            iTime = i1;
                                        }

                                        // Times is newly allocated and all zero, so the comparison
                                        // with TEX passes whenever TEX is not negative.
                                        if (bTimes != null && iTime < bTimes.Length && iTime < Times.Length && Times[iTime] <= TEX)
                                            TimeMjdX = bTimes[iTime];
                                        else
                                            TimeMjdX = TEX + 1;

                                        // The loop continues while the station time is within TEX,
                                        // or while fewer than LengthXX steps have been taken.
                                        isTS = (TimeMjdX <= TEX || iTime < LengthXX);

                                        if (bTimes != null && iTime < bTimes.Length) {
                                            if (EVRALIX.Common.Utilities.AskToESC("Loading Data")) break;
                                            if (Utilities.isEscape)
                                                break;
                                            System.Windows.Forms.Application.DoEvents();
                                            // MJD1 is the time of this step, passed to the
                                            // station's load together with iTime.
                                            MJD1 = bTimes[iTime];

                                            if (iTime < bTimes.Length - 1)
                                                MJD2 = bTimes[iTime + 1];
                                            else
                                                MJD2 = TBX;

                                            // Progress is shown as steps from the start index out
                                            // of LengthXX.
                                            if (diag != null && (iTime - i1 < LengthXX))
                                                diag.UpdateText(LengthXX, iTime - i1, TimeMjdX, TEX, true);

                                            if (stn.Type == ComparisonType.TS || stn.Type == ComparisonType.CP) {
                                                if (UseExistingModelExtraction)
                                                {
                                                    // This path uses the #calib_export folder under the
                                                    // work path, while LoadDataFiles looks in
                                                    // Calib_Paths[3].
                                                    exportFile = System.IO.Path.Combine(FolderEE.CheckFolder(model.WorkPath, @"#calib_export\", true), stn.FileExport);
                                                }
                                                if (!b || !File.Exists(exportFile) || (stn.IsLoadExported))
                                                    stn.LoadModelResult(lyr, model, TimeTol, MJD1, iTime);
                                            }
                                        }
                                    }

                                    // Advancing stops once the shared result time at iTime passes
                                    // TEX or the shared times run out.
                                    if (iTime < vTimes.Length && Times[iTime] <= TEX) {
                                        TimeMjdX = vTimes[iTime];
                                    }
                                    else
                                        TimeMjdX = TEX + 1;

                                    isTS = (TimeMjdX <= TEX);
                                }
                            }
                            // One time index per pass over all stations, so every station advances
                            // together.
                            iTime++;
                        }
                    }
                    else //for OutputHF data, new way to load model results

                        LoadOutputHF(model, stations, TBX, TEX, ref Times, lyr);
                }
            }

            if (diag != null) {
                diag.isWriteLog = true;
                diag.Done();
            }

            // After closing, each used station of this type has IsModelLoaded set, so a repeat
            // call skips it.
            CloseOuputFiles(model, stations, CaliType);
        }

        /// <summary>
        /// Get a list of cells from polyline(transect)
        /// </summary>
        /// <param name="model"></param>
        /// <param name="FluxPoly"></param>
        /// <param name="CellList"></param>
        /// <param name="CellListRead"></param>
        /// <returns></returns>
        public bool GetCellinFluxPoly(Model model, List<Polyline3D> FluxPoly, out List<List<Cell>> CellList, out List<List<Cell>> CellListRead) {
            double polyLength = 0, minLength, gap;
            double X = 0, Y = 0;

            // prev is shared across all polylines, so a polyline that starts in the cell where the
            // previous one ended does not add that cell again.
            Cell prev = null;
            // b becomes true as soon as any polyline finds a cell, and it is the method's result.
            bool b = false;

            CellList = new List<List<Cell>>();
            CellListRead = new List<List<Cell>>();

            for (int I = 0; I < FluxPoly.Count; I++) {
                // The resulting point list is what PolySlider walks to find each sample point.
                List<DataPoint> data = FluxPoly[I].DataPoints(2);

                polyLength = FluxPoly[I].Length;
                // The step is recomputed for each polyline from the smallest cell dimension of the
                // grid.
                minLength = model.Grid.MinDxDy();

                List<Cell> thisList = new List<Cell>();
                List<Cell> readList = new List<Cell>();

                gap = 0;
                // Sampling stops before polyLength, so the very end point is not sampled when the
                // length is an exact multiple of the step.
                while (gap < polyLength) //sample polylines
                {
                    // Sets X and Y to the point at distance gap along the polyline.
                    Geometry.PolySlider(data, gap, ref X, ref Y, 0, 0, 0); //get point on polyline
                    // Each sample scans the whole grid, so the cost is samples times cells. For
                    // example, 100 samples on a 10 000 cell grid make up to a million point tests.
                    foreach (Cell cell in model.Grid.Cells) {
                        if (cell.IsPointInside(X, Y))
                        {
                            // Only a change of cell is recorded, so consecutive samples in one
                            // cell add it once; a cell revisited later on the line is added again.
                            if (cell != null && (prev == null || cell.ID != prev.ID)) {
                                b = true;
                                thisList.Add(cell);
                                readList.Add(cell);
                                // Neighbours are also read because LoadFluxTool uses the west and
                                // south cells' depths and the neighbours' concentrations at each
                                // face.
                                if (cell.North != null) readList.Add(cell.North);
                                if (cell.East != null) readList.Add(cell.East);
                                if (cell.South != null) readList.Add(cell.South);
                                if (cell.West != null) readList.Add(cell.West);
                                prev = cell;
                                break; //search on this polylsegment only, so reduced time
                            }

                            prev = cell;
                        }
                    }
                    // The step is a tenth of the smallest cell dimension, so no cell can be
                    // skipped between samples. A zero MinDxDy would never advance the loop.
                    gap += minLength / 10; //at least 10 samples per minlength
                }
                // thisList keeps the transect cells in the order they are met along the line.
                CellList.Add(thisList);
                // The read list keeps each cell once, because neighbours of adjacent transect
                // cells overlap.
                CellListRead.Add(readList.Distinct().ToList());
            }

            return b;
        }

        /// <summary>
        /// Tests each cell outline against the segment pt1-pt2 and returns the crossed cells;
        /// cListRead gets the first new crossed cell and its neighbours.
        /// </summary>
        public List<Cell> SelectByLine(List<Cell> Cells, Point3D pt1, Point3D pt2, out List<Cell> cListRead) {
            List<Cell> lines = new List<Cell>();

            // The segment from pt1 to pt2, as x and y pairs, is the line tested against each cell
            // outline.
            double[] xs = new double[] { pt1.X, pt2.X };
            double[] ys = new double[] { pt1.Y, pt2.Y };
            double[] X = new double[5];
            double[] Y = new double[5];

            Cell prev = null;

            cListRead = new List<Cell>();
            foreach (Cell cell in Cells) //loop to sample cells
            {
                // Five points with I % 4 close the cell outline by repeating the first node.
                for (int I = 0; I < 5; I++) {
                    // Item1 and Item2 of each node are taken as its x and y.
                    X[I] = cell.Nodes[I % 4].Item1;
                    Y[I] = cell.Nodes[I % 4].Item2;
                }

                if (Geometry.LinesIntersect(xs, ys, X, Y)) //if any line segment cross the face
                {
                    lines.Add(cell);

                    if (cell != null && (prev == null || cell.ID != prev.ID)) {
                        lines.Add(cell);

                        cListRead.Add(cell);
                        if (cell.North != null) cListRead.Add(cell.North);
                        if (cell.East != null) cListRead.Add(cell.East);
                        if (cell.South != null) cListRead.Add(cell.South);
                        if (cell.West != null) cListRead.Add(cell.West);
                        prev = cell;
                        // The loop ends at the first new cell that crosses, so at most one cell
                        // goes into cListRead.
                        break; //search on this polylsegment only, so reduced time
                    }

                    prev = cell;
                }
            }

            return lines;
        }

        /// <summary>
        /// True when the cell's column and row match any boundary cell of the given level groups; a
        /// null cell is never a boundary cell.
        /// </summary>
        public bool IsBcGroupLevel(List<BoundaryGroup> BcGroupLevel, Cell cell) {
            if (cell == null) return false;

            foreach (BoundaryGroup bc in BcGroupLevel) {
                foreach (BcLevelCell point in bc.Cells) {
                    // A boundary cell matches when its IBBC and JBBC equal the cell's column and
                    // row.
                    if (point.IBBC == cell.Col && point.JBBC == cell.Row)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Computes water flow and mass flux through each flux polyline of the unloaded FX stations
        /// for each time step in TB..TE, then binds the series to the stations. fluxOpt picks the
        /// series: 0 total, 1 east/west faces, 2 north/south faces, any other value the direction
        /// with more total absolute flow.
        /// </summary>
        public void LoadFluxTool(Model model, List<Station> stations, int fluxOpt, double[] times, double TB, double TE, bool isreport, out string report,
            int ilyr = -1, bool forced = false, IODiagnostic diag = null) {

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The _To arrays add signed flow and the _Do arrays add absolute flow. Arrays ending
            // in _c hold north/south faces, and the others hold east/west faces.
            float[,] avgWG_To, avgWG_Do, avgWG_To_c, avgWG_Do_c;
            // Sum of face depths per line, turned into the average face depth once the faces are
            // counted.
            double[] totAWG_To, totAWG_To_c;
            float[] numFaces_To, numFaces_Do, numFaces_To_c, numFaces_Do_c;
            // Mass flux sums per time and line. The _Do arrays become flow-weighted concentrations
            // after dividing by the total absolute flow.
            double[,] avgConc_To, avgConc_Do, avgConc_To_c, avgConc_Do_c;

            double sum = 0;
            float dconc = 0;

            double DZ = 0, thisData = 0, depthw;

            double DYU = 0;

            int kc = model.Grid.KC;
            // Layer fractions of the current cell. The uneven-bottom branches can replace the
            // array with one renormalised over fewer layers.
            double[] DZC = new double[kc];

            double SumW, SumMassF;
            double SumAbsWG_T, SumWG_T;
            int iH;
            int I1, I2, II, LL, K;

            // Holds the concentration of one layer, summed over all classes when the class id is
            // 0.
            float AvgVel = 0.0f;

            // Unit labels used only in the text report.
            String outputTitle = "m^3/s";
            String dispTitle = "m";
            report = "";

            OutputWC OutputUpWater = model.Results.OutputWC;
            OutputWS OutputWater = model.Results.OutputWS;
            OutputVel OutputVelocity = model.Results.OutputVel;
            OutputWQ OutputWQState = model.Results.OutputWQ;

            // Without velocity output no flow can be computed, so nothing is loaded.
            if (OutputVelocity == null)
                return;

            // Records which outputs were already open so that only files opened here are closed at
            // the end. A missing output counts as open so it is neither opened nor closed.
            bool[] isOuputOpened = new bool[4];
            isOuputOpened[0] = OutputWater != null ? OutputWater.IsOpened : true;
            isOuputOpened[1] = OutputUpWater != null ? OutputUpWater.IsOpened : true;
            isOuputOpened[2] = OutputVelocity != null ? OutputVelocity.IsOpened : true;
            isOuputOpened[3] = OutputWQState != null ? OutputWQState.IsOpened : true;

            if (!isOuputOpened[0])
                OutputWater.Open(false);
            if (!isOuputOpened[1])
                OutputUpWater.Open(false);
            if (!isOuputOpened[2])
                OutputVelocity.Open(false);
            if (!isOuputOpened[3])
                OutputWQState.Open(false);

            // Clearing the cached times makes each output reread its time stamps.
            if (forced) {
                if (OutputUpWater != null)
                    OutputUpWater.Times = null;
                if (OutputVelocity != null)
                    OutputVelocity.Times = null;
                if (OutputWQState != null)
                    OutputWQState.Times = null;
            }

            if (model.Results.Times == null)
                model.Results.ReadTimes(forced, diag); //force to reload time//read in all time stamp

            List<Polyline3D> FluxPolys = new List<Polyline3D>();
            List<Parameter.Parameter> pars = new List<Parameter.Parameter>();

            List<int> ClsIDs = new List<int>();

            List<List<Cell>> CellList = new List<List<Cell>>();
            List<List<Cell>> CellLists = new List<List<Cell>>();

            try {
                bool isTransect = false;
                foreach (Station stn in stations) {
                    // FX stations that already have model results are left out, so each call
                    // computes only the stations still pending.
                    if (stn.IsUsed && stn.Type == ComparisonType.FX && !stn.IsModelLoaded && stn.FluxPoly != null) {
                        for (int I = 0; I < stn.FluxPoly.Count; I++) {
                            FluxPolys.Add(stn.FluxPoly[I]);
                            pars.Add(stn.Parameter);
                            // Variable ids above 1700 up to 1765 always use class 1; others use
                            // the station class.
                            int id = (int)stn.VarID;
                            if (id > 1700 && id <= 1765) //dynamic bed variables, toxics      
                                ClsIDs.Add(1);
                            else
                                ClsIDs.Add(stn.ClsID);
                        }
                    }
                }

                if (diag != null)
                    diag.Text = "Determining the Cell List.";

                // Cell lists are indexed the same as FluxPolys, pars and ClsIDs, one entry per
                // polyline.
                isTransect = GetCellinFluxPoly(model, FluxPolys, out CellList, out CellLists);
                if (!isTransect) {
                    Console.WriteLine("Error: Bad transect file. Could not found any cells!");
                    return;
                }

                // nTimes counts the saved steps from the index of TB to the index of TE,
                // inclusive.
                int sTindex = model.Results.TimeIndex(TB);
                // For example, TB at saved index 5 and TE at index 24 give nTimes 20.
                int eTindex = model.Results.TimeIndex(TE);
                int nTimes = eTindex - sTindex + 1;

                int LineCount = 0;
                // Every per-time array is [time offset, line], with one column per entry of
                // FluxPolys.
                avgWG_To = new float[nTimes, FluxPolys.Count];
                avgWG_Do = new float[nTimes, FluxPolys.Count];
                avgWG_To_c = new float[nTimes, FluxPolys.Count];
                avgWG_Do_c = new float[nTimes, FluxPolys.Count];

                totAWG_To = new double[FluxPolys.Count];
                totAWG_To_c = new double[FluxPolys.Count];

                numFaces_To = new float[FluxPolys.Count];
                numFaces_Do = new float[FluxPolys.Count];
                numFaces_To_c = new float[FluxPolys.Count];
                numFaces_Do_c = new float[FluxPolys.Count];

                avgConc_To = new double[nTimes, FluxPolys.Count];
                avgConc_Do = new double[nTimes, FluxPolys.Count];
                avgConc_To_c = new double[nTimes, FluxPolys.Count];
                avgConc_Do_c = new double[nTimes, FluxPolys.Count];

                Parameter.Parameter par = null;
                int cid;
                float[] Heads;
                float[][][] wqv; //water quality

                bool isModelWQ;

                Utilities.isEscape = false;

                if (diag != null) {
                    // Progress runs over the nTimes steps of the window.
                    diag.Reset(nTimes);
                    diag.isWriteLog = false;
                }

                for (I1 = 0; I1 < nTimes; I1++) {
                    // times is indexed from sTindex, so I1 is an offset into the selected window;
                    // steps outside TB..TE are left at zero.
                    if (I1 + sTindex < times.Length && Utilities.IsBetween(times[I1 + sTindex], TB, TE)) //within required time
                    {
                        if (EVRALIX.Common.Utilities.AskToESC("Loading Data")) break;
                        if (Utilities.isEscape)
                            break;

                        if (diag != null) {
                            // The last argument is times[nTimes-1], an index from the start of
                            // times, not from sTindex.
                            diag.UpdateText(nTimes, I1, times[I1 + sTindex], times[nTimes - 1], true);
                            diag.MoveForward(I1);
                        }

                        for (LineCount = 0; LineCount < FluxPolys.Count; LineCount++) {
                            if (FluxPolys[LineCount] != null) {
                                par = pars[LineCount];

                                // cid is the zero-based class index; class 0 means sum over all
                                // classes, which gives cid -1.
                                cid = ClsIDs[LineCount] - 1;
                                // A line without a parameter keeps zeros for every step.
                                if (par != null) {

                                    if (EVRALIX.Common.Utilities.AskToESC("Loading Data")) break;
                                    if (Utilities.isEscape)
                                        break;

                                    List<Cell> cells = CellList[LineCount];

                                    // reads holds the zero-based ids of every cell to read, and
                                    // all later lookups index into the arrays read for it.
                                    int[] reads = new int[CellLists[LineCount].Count];
                                    // A polyline with no cells to read keeps zeros for this step.
                                    if (CellLists[LineCount].Count >= 1) {
                                        for (int I = 0; I < CellLists[LineCount].Count; I++) {
                                            reads[I] = CellLists[LineCount][I].ID - 1;
                                        }

                                        // These totals are reset for each step and line. totAWG
                                        // and numFaces are indexed by line only, so after the loop
                                        // they hold the last step's values.
                                        avgWG_To[I1, LineCount] = 0;
                                        avgWG_Do[I1, LineCount] = 0; //water fluxes
                                        avgWG_To_c[I1, LineCount] = 0;
                                        avgWG_Do_c[I1, LineCount] = 0;

                                        totAWG_To[LineCount] = 0;
                                        totAWG_To_c[LineCount] = 0;

                                        numFaces_To[LineCount] = 0;
                                        numFaces_Do[LineCount] = 0;
                                        numFaces_To_c[LineCount] = 0;
                                        numFaces_Do_c[LineCount] = 0;

                                        avgConc_To[I1, LineCount] = 0;
                                        avgConc_Do[I1, LineCount] = 0;
                                        avgConc_To_c[I1, LineCount] = 0;
                                        avgConc_Do_c[I1, LineCount] = 0;


                                        //read all cells on the transect

                                        Heads = OutputWater.ReadCellData(I1 + sTindex, reads);
                                        // A failed read of water depths ends the whole method,
                                        // leaving the station series unbound.
                                        if (Heads == null) return;

                                        // Mass flux and concentration are computed only for
                                        // parameters read from the water-column or water-quality
                                        // output.
                                        isModelWQ = par.Output is OutputWC || par.Output is OutputWQ;

                                        // The velocity arrays are indexed [component][cell in
                                        // reads][layer], with 0 for the east/west faces and 1 for
                                        // the north/south faces.
                                        wqv = par.GetCellValues(times[I1 + sTindex], I1, reads); //read cell values of the WQ variable
                                        float[][][] vel = OutputVelocity.ReadVelocities_UnRotated(Parameters.VelVec, I1 + sTindex, reads);

                                        // wqv is indexed like vel, [class][position in
                                        // reads][layer], and cid selects the class.
                                        int indx = 0;

                                        // sum collects the absolute face flow of the E/W pass and
                                        // becomes the divisor for the flow-weighted concentration.
                                        sum = 0;
                                        foreach (Cell cell in cells) {
                                            if (EVRALIX.Common.Utilities.AskToESC("Loading Data")) break;
                                            if (Utilities.isEscape)
                                                break;

                                            // Converts a cell id into its position in reads, the
                                            // index used for Heads, wqv and vel.
                                            indx = reads.ToList().IndexOf(cell.ID - 1);
                                            int northIndex = cell.North == null ? -1 : reads.ToList().IndexOf(cell.North.ID - 1);
                                            int southIndex = cell.South == null ? -1 : reads.ToList().IndexOf(cell.South.ID - 1);
                                            int eastIndex = cell.East == null ? -1 : reads.ToList().IndexOf(cell.East.ID - 1);
                                            int westIndex = cell.West == null ? -1 : reads.ToList().IndexOf(cell.West.ID - 1);

                                            bool isContinued = false;

                                            // A cell whose west neighbour is also on the transect
                                            // is skipped, so a shared east/west face is counted
                                            // only once per run of cells.
                                            foreach (Cell cell1 in cells) {
                                                if (cell.West != null && cell1.ID == cell.West.ID) {
                                                    isContinued = true;
                                                    break;
                                                }
                                            }

                                            if (!isContinued) {
                                                thisData = Heads[indx];
                                                // A cell with no west neighbour uses its own DY as
                                                // the face width and its own depth.
                                                DZ = cell.DY;

                                                // DZC holds the layer fractions of this cell. It is
                                                // rebuilt on every cell because the uneven-bottom
                                                // branch below can replace it.
                                                for (K = 0; K < model.Grid.KC; K++)
                                                    DZC[K] = model.Grid.DZCK(cell.ID - 1, K);

                                                //water-current fluxes
                                                if (cell.West != null) {
                                                    Cell cellY = cell.West;
                                                    Cell cellX = cell.South;

                                                    // Face geometry between this cell and its west
                                                    // neighbour: YU and DYR are the mean DX and DY, and
                                                    // areaUU is their product.
                                                    double YU = 0.5 * (cell.DX + cellY.DX);
                                                    double DYR = 0.5 * (cell.DY + cellY.DY);
                                                    double XI = 0.5 * (cell.DX + (cellX != null ? cellX.DX : 0));
                                                    double XR = 0.5 * (cell.DY + (cellX != null ? cellX.DY : 0));
                                                    double areaIJ = cell.DX * cell.DY;
                                                    double areaLJ = cellY.DX * cellY.DY;
                                                    double areaUU = YU * DYR;

                                                    // With equal bottom layers the face depth is the
                                                    // area-weighted mean of both cells' depths over the
                                                    // face area.
                                                    if (cellY.KL == cell.KL)
                                                        thisData = 0.5 * (areaIJ * thisData + areaLJ * Heads[westIndex]) / areaUU;
                                                    else if (cellY.KL > cell.KL) {
                                                        // When the west cell's bottom layer is higher, the
                                                        // depth is half of this depth times the fraction at
                                                        // that layer, raised to at least the west depth
                                                        // scaled by 1 plus a tenth of that fraction.
                                                        SumW = thisData * model.Grid.DZCK(cell.ID - 1, cellY.KL - 1);
                                                        thisData = 0.5 * SumW;
                                                        SumWG_T = Heads[westIndex] * (1.0 + model.Grid.DZCK(cell.ID - 1, cellY.KL - 1) * 0.1);
                                                        thisData = Math.Max(thisData, SumWG_T);

                                                        SumMassF = 0;
                                                        // The new array leaves the layers below the west
                                                        // bottom layer at zero, so they add no flow. The
                                                        // layers above are rescaled to sum to 1. For
                                                        // example, five layers of 0.2 with the west KL at 3
                                                        // become 1/3 each for the top three.
                                                        DZC = new double[kc];
                                                        for (int k = cellY.KL - 1; k < kc; k++) {
                                                            DZC[k] = model.Grid.DZCK(cell.ID - 1, k);
                                                            SumMassF = SumMassF + DZC[k];
                                                        }
                                                        if (SumMassF > 0) {
                                                            for (int k = cellY.KL - 1; k < kc; k++) {
                                                                DZC[k] /= SumMassF;
                                                            }
                                                        }
                                                    }
                                                    else if (cellY.KL < cell.KL) {
                                                        // When this cell's bottom layer is higher, the same
                                                        // rule is applied with the two cells swapped, and
                                                        // DZC keeps this cell's full fractions.
                                                        SumW = Heads[westIndex] * model.Grid.DZCK(cellY.ID - 1, cell.KL - 1);
                                                        thisData = 0.5 * SumW;
                                                        SumWG_T = Heads[indx] * (1.0 + model.Grid.DZCK(cellY.ID - 1, cell.KL - 1) * 0.1);
                                                        thisData = Math.Max(thisData, SumWG_T);
                                                    }

                                                    // Past this point the face width is the mean DY of
                                                    // the two cells.
                                                    DZ = DYR;
                                                }

                                                SumAbsWG_T = 0;
                                                // Face flow sums over the active layers of velocity
                                                // times face width times layer fraction times depth,
                                                // giving m^3/s.
                                                for (K = kc - 1; K >= cell.KL - 1; K--)
                                                    SumAbsWG_T = SumAbsWG_T + vel[0][indx][K] * DZ * DZC[K] * thisData;

                                                // ilyr below 0 takes the depth-weighted mean
                                                // velocity; otherwise it takes that one layer. Only
                                                // its sign is used, to choose the upstream cell for
                                                // the concentration.
                                                if (ilyr < 0) {
                                                    depthw = 0;
                                                    for (K = (int)(cell.KL) - 1; K < model.Grid.KC; K++)
                                                        depthw = depthw + vel[0][indx][K] * model.Grid.DZCK(cell.ID - 1, K);
                                                }
                                                else
                                                    depthw = vel[0][indx][ilyr];

                                                // The face depth is added for the average in the
                                                // report, and a face is counted whether or not it
                                                // carries flow.
                                                totAWG_To[LineCount] = totAWG_To[LineCount] + thisData;
                                                avgWG_To[I1, LineCount] = avgWG_To[I1, LineCount] + (float)SumAbsWG_T;
                                                avgWG_Do[I1, LineCount] = avgWG_Do[I1, LineCount] + (float)Math.Abs(SumAbsWG_T);
                                                numFaces_To[LineCount]++;

                                                if (isModelWQ) {
                                                    dconc = 0;
                                                    //model WQ sum and abs
                                                    if (depthw > 0) {
                                                        if (cell.West != null && !IsBcGroupLevel(model.BcGroupLevel, cell.West)) {
                                                            for (K = cell.West.KL - 1; K < model.Grid.KC; K++) {
                                                                AvgVel = 0;
                                                                // dconc is the layer-fraction-weighted mean over the
                                                                // layers. For example, fractions 0.5 and 0.5 with
                                                                // values 2 and 4 give 3.
                                                                if (ClsIDs[LineCount] == 0) {
                                                                    for (LL = 0; LL < par.Classes; LL++) {
                                                                        AvgVel = AvgVel + wqv[LL][westIndex][K];
                                                                    }
                                                                }
                                                                else {
                                                                    AvgVel = wqv[cid][westIndex][K];
                                                                }

                                                                dconc += AvgVel * model.Grid.DZCK(cell.West.ID - 1, K);
                                                            }
                                                        }
                                                        else if (!IsBcGroupLevel(model.BcGroupLevel, cell)) {
                                                            for (K = cell.KL - 1; K < model.Grid.KC; K++) {
                                                                AvgVel = 0;
                                                                if (ClsIDs[LineCount] == 0) {
                                                                    for (LL = 0; LL < par.Classes; LL++) {

                                                                        AvgVel = AvgVel + wqv[LL][indx][K];
                                                                    }
                                                                }
                                                                else {
                                                                    AvgVel = wqv[cid][indx][K];
                                                                }
                                                                dconc = dconc + (float)(AvgVel * model.Grid.DZCK(cell.ID - 1, K));
                                                            }
                                                        }
                                                    }
                                                    else {
                                                        // Zero or westward flow takes this cell's
                                                        // concentration, unless the east neighbour is a
                                                        // boundary-group cell. A missing east neighbour is
                                                        // not a boundary cell.
                                                        if (!(IsBcGroupLevel(model.BcGroupLevel, cell.East))) {
                                                            for (K = cell.KL - 1; K < model.Grid.KC; K++) {
                                                                AvgVel = 0;
                                                                if (ClsIDs[LineCount] == 0) {
                                                                    for (LL = 0; LL < par.Classes; LL++) {
                                                                        AvgVel = AvgVel + wqv[LL][indx][K];
                                                                    }
                                                                }
                                                                else if (cid >= 0 && cid < par.Classes) {
                                                                    AvgVel = wqv[cid][indx][K];
                                                                }
                                                                dconc = dconc + (float)(AvgVel * model.Grid.DZCK(cell.ID - 1, K));
                                                            }
                                                        }
                                                    }

                                                    // A negative depth-averaged concentration is set to
                                                    // zero before it weights the mass flux.
                                                    if (dconc < 0)
                                                        dconc = 0;

                                                    // Mass flux is concentration times signed flow; the
                                                    // Do sum uses absolute flow so it can be turned into
                                                    // a flow-weighted concentration.
                                                    avgConc_To[I1, LineCount] = avgConc_To[I1, LineCount] + (dconc * SumAbsWG_T);
                                                    avgConc_Do[I1, LineCount] = avgConc_Do[I1, LineCount] + (dconc * Math.Abs(SumAbsWG_T));

                                                    sum = sum + Math.Abs(SumAbsWG_T);
                                                } //water quality conc

                                            }
                                        }

                                        if (numFaces_To[LineCount] > 0) {
                                            // totAWG becomes the average face depth over the
                                            // counted faces for the report.
                                            totAWG_To[LineCount] = totAWG_To[LineCount] / numFaces_To[LineCount];
                                            // For example, faces with flows 2 and -6 and
                                            // concentrations 1 and 3 give (1*2 + 3*6)/8 = 2.5.
                                            if (isModelWQ && sum > 0)
                                                avgConc_Do[I1, LineCount] = avgConc_Do[I1, LineCount] / sum; //flux weighted

                                        }

                                        // The divisor is restarted for the N/S pass.
                                        sum = 0;

                                        // Same pass for north/south faces, skipping a cell whose
                                        // south neighbour is on the transect.
                                        foreach (Cell cell in cells) {
                                            indx = reads.ToList().IndexOf(cell.ID - 1);
                                            int northIndex = cell.North == null ? -1 : reads.ToList().IndexOf(cell.North.ID - 1);
                                            int southIndex = cell.South == null ? -1 : reads.ToList().IndexOf(cell.South.ID - 1);
                                            int eastIndex = cell.East == null ? -1 : reads.ToList().IndexOf(cell.East.ID - 1);
                                            int westIndex = cell.West == null ? -1 : reads.ToList().IndexOf(cell.West.ID - 1);

                                            bool isContinued = false;

                                            foreach (Cell cell1 in cells) {
                                                if (cell.South != null && cell1.ID == cell.South.ID) {
                                                    isContinued = true;
                                                    break;
                                                }
                                            }

                                            if (!isContinued) {
                                                thisData = Heads[indx];
                                                // In this pass the flow uses DYU, this cell's own
                                                // DX, as the face width.
                                                DYU = cell.DX;
                                                for (K = 0; K < kc; K++)
                                                    DZC[K] = model.Grid.DZCK(cell.ID - 1, K);

                                                if (cell.South != null) {
                                                    Cell cellX = cell.West;
                                                    Cell cellY = cell.South;

                                                    // Face geometry with the south neighbour: XI and XR
                                                    // are the mean DX and DY, and areaUV is the face
                                                    // area for the depth average.
                                                    double YU = 0.5 * (cell.DX + (cellX != null ? cellX.DX : 0));
                                                    double DYR = 0.5 * (cell.DY + (cellX != null ? cellX.DY : 0));
                                                    double XI = 0.5 * (cell.DX + cellY.DX);
                                                    double XR = 0.5 * (cell.DY + cellY.DY);
                                                    double areaIJ = cell.DX * cell.DY;
                                                    double areaLJ = cellY.DX * cellY.DY;
                                                    double areaUV = XI * XR;

                                                    if (cellY.KL == cell.KL)
                                                        thisData = 0.5 * (areaIJ * thisData + areaLJ * Heads[southIndex]) / areaUV;
                                                    else if (cellY.KL > cell.KL) {
                                                        SumW = thisData * model.Grid.DZCK(cell.ID - 1, cellY.KL - 1);
                                                        thisData = 0.5 * SumW;
                                                        SumWG_T = Heads[southIndex] * (1.0 + model.Grid.DZCK(cell.ID - 1, cellY.KL - 1) * 0.1);
                                                        thisData = Math.Max(thisData, SumWG_T);

                                                        SumMassF = 0;
                                                        DZC = new double[kc];
                                                        for (K = cellY.KL - 1; K < kc; K++) {
                                                            DZC[K] = model.Grid.DZCK(cell.ID - 1, K);
                                                            SumMassF = SumMassF + DZC[K];
                                                        }

                                                        if (SumMassF > 0) {
                                                            for (K = cellY.KL - 1; K < kc; K++) {
                                                                DZC[K] /= SumMassF;
                                                            }
                                                        }
                                                    }
                                                    else if (cellY.KL < cell.KL) {
                                                        SumW = Heads[southIndex] * model.Grid.DZCK(cellY.ID - 1, cell.KL - 1);
                                                        thisData = 0.5 * SumW;
                                                        SumWG_T = Heads[indx] * (1.0 + model.Grid.DZCK(cellY.ID - 1, cell.KL - 1) * 0.1);
                                                        thisData = Math.Max(thisData, SumWG_T);
                                                    }

                                                    DZ = DYR;
                                                }

                                                SumAbsWG_T = 0;
                                                for (K = kc - 1; K >= cell.KL - 1; K--)
                                                    SumAbsWG_T = SumAbsWG_T + vel[1][indx][K] * DYU * DZC[K] * thisData;

                                                if (ilyr < 0) {
                                                    depthw = 0;
                                                    for (K = (int)(cell.KL) - 1; K < model.Grid.KC; K++) {
                                                        depthw = depthw + (float)vel[1][indx][K] * (float)model.Grid.DZCK(cell.ID - 1, K);
                                                    }
                                                }
                                                else
                                                    depthw = vel[1][indx][ilyr];

                                                totAWG_To_c[LineCount] = totAWG_To_c[LineCount] + thisData;
                                                avgWG_To_c[I1, LineCount] = avgWG_To_c[I1, LineCount] + (float)SumAbsWG_T;
                                                avgWG_Do_c[I1, LineCount] = avgWG_Do_c[I1, LineCount] + (float)Math.Abs(SumAbsWG_T);
                                                numFaces_To_c[LineCount]++;


                                                if (isModelWQ) {
                                                    dconc = 0;
                                                    //model WQ sum and abs
                                                    if (depthw > 0) {
                                                        if (cell.South != null && !IsBcGroupLevel(model.BcGroupLevel, cell.South)) {
                                                            for (K = cell.South.KL - 1; K < model.Grid.KC; K++) {
                                                                AvgVel = 0;
                                                                if (ClsIDs[LineCount] == 0) {
                                                                    for (LL = 0; LL < par.Classes; LL++) {
                                                                        AvgVel = AvgVel + wqv[LL][southIndex][K];
                                                                    }
                                                                }
                                                                else {
                                                                    AvgVel = wqv[cid][southIndex][K];
                                                                }
                                                                dconc += AvgVel * model.Grid.DZCK(cell.South.ID - 1, K);
                                                            }
                                                        }
                                                        else if (!IsBcGroupLevel(model.BcGroupLevel, cell)) {
                                                            for (K = cell.KL - 1; K < model.Grid.KC; K++) {
                                                                AvgVel = 0;
                                                                if (ClsIDs[LineCount] == 0) {
                                                                    for (LL = 0; LL < par.Classes; LL++) {
                                                                        AvgVel = AvgVel + wqv[LL][indx][K];
                                                                    }
                                                                }
                                                                else {
                                                                    AvgVel = wqv[cid][indx][K];
                                                                }
                                                                dconc = dconc + (float)(AvgVel * model.Grid.DZCK(cell.ID - 1, K));
                                                            }
                                                        }
                                                    }
                                                    else if (cell.North != null && !IsBcGroupLevel(model.BcGroupLevel, cell.North)) {
                                                        for (K = cell.KL - 1; K < model.Grid.KC; K++) {
                                                            AvgVel = 0;
                                                            if (ClsIDs[LineCount] == 0) {
                                                                for (LL = 0; LL < par.Classes; LL++) {
                                                                    AvgVel = AvgVel + wqv[LL][indx][K];
                                                                }
                                                            }
                                                            else if (cid >= 0 && cid < par.Classes) {
                                                                AvgVel = wqv[cid][indx][K];
                                                            }
                                                            dconc = dconc + (float)(AvgVel * model.Grid.DZCK(cell.ID - 1, K));
                                                        }
                                                    }
                                                    if (dconc < 0)
                                                        dconc = 0;

                                                    avgConc_To_c[I1, LineCount] = avgConc_To_c[I1, LineCount] + (dconc * SumAbsWG_T);
                                                    avgConc_Do_c[I1, LineCount] = avgConc_Do_c[I1, LineCount] + (dconc * Math.Abs(SumAbsWG_T));
                                                    sum = sum + Math.Abs(SumAbsWG_T);
                                                } //wq

                                            }
                                        } //end for-each cell

                                        if (numFaces_To_c[LineCount] > 0) {
                                            totAWG_To_c[LineCount] = totAWG_To_c[LineCount] / numFaces_To_c[LineCount];
                                            if (isModelWQ && sum != 0)
                                                avgConc_Do_c[I1, LineCount] = avgConc_Do_c[I1, LineCount] / sum;
                                        }
                                    }
                                }
                            }
                        } //loop line count
                    }
                } //loop all times

                if (!isOuputOpened[0])
                    OutputWater.Close();
                if (!isOuputOpened[1])
                    OutputUpWater.Close();
                if (!isOuputOpened[2])
                    OutputVelocity.Close();
                if (!isOuputOpened[3])
                    OutputWQState.Close();

                if (diag != null) {
                    diag.isWriteLog = true;
                    diag.Done();
                }

                // LineCount here continues across stations in the same order that the polylines
                // were added to FluxPolys above, so the arrays line up.
                LineCount = -1;
                foreach (Station stn in stations) {
                    if (stn.IsUsed && stn.Type == ComparisonType.FX && !stn.IsModelLoaded && stn.FluxPoly != null) {
                        if (diag != null)
                            diag.Text = "Station: " + stn.Name + ", Binding data to series...";

                        // Any earlier flux series of the station are replaced.
                        stn.FluxData = new List<TimeSeriesData>();

                        // Mass flux and concentration series are built only for parameters from
                        // the water-column or water-quality output.
                        bool b = stn.Parameter.Output is OutputWC || stn.Parameter.Output is OutputWQ;

                        for (I2 = 0; I2 < stn.FluxPoly.Count; I2++) //Flux: line index
                        {
                            // LineCount advances even for a null polyline, so it stays aligned
                            // with FluxPolys and the arrays.
                            LineCount++;
                            // tsdata is the flow, tsdata1 the mass flux and tsdata2 the average
                            // concentration. Each starts at the model base date.
                            TimeSeriesData tsdata = new TimeSeriesData(model.Timing.DateBase);
                            TimeSeriesData tsdata1 = new TimeSeriesData(model.Timing.DateBase);
                            TimeSeriesData tsdata2 = new TimeSeriesData(model.Timing.DateBase);

                            if (stn.FluxPoly[I2] != null) {
                                double AvgWG = 0; double AvgWA = 0;
                                // Total absolute flow over the window for each direction, which
                                // the automatic choice uses to pick the stronger one.
                                for (int I = 0; I < avgWG_To_c.GetLength(0); I++) {
                                    II = I + sTindex;
                                    if ((II < times.Length) && EVRALIX.Common.Utilities.IsBetween(times[II], TB, TE)) {
                                        AvgWA = AvgWA + Math.Abs(avgWG_To_c[I, LineCount]);
                                        AvgWG = AvgWG + Math.Abs(avgWG_To[I, LineCount]);
                                    }
                                }

                                for (int I = 0; I < avgWG_To_c.GetLength(0); I++) {
                                    II = I + sTindex;

                                    if (II < times.Length && EVRALIX.Common.Utilities.IsBetween(times[II], TB, TE)) {
                                        if (fluxOpt == 0) //Total flow only
                                        {
                                            // Total flow adds the absolute sums of both
                                            // directions, so it is never negative.
                                            tsdata.AddPoint(times[II], (float)(avgWG_Do_c[I, LineCount] + avgWG_Do[I, LineCount]));
                                            if (b) {

                                                // Mass flux adds the signed E/W and N/S sums.
                                                tsdata1.AddPoint(times[II], (float)(avgConc_To_c[I, LineCount] + avgConc_To[I, LineCount]));
                                                // For total flow the average concentration is the
                                                // mean of the two flow-weighted directional values.
                                                tsdata2.AddPoint(times[II], (float)(avgConc_Do[I, LineCount] + avgConc_Do_c[I, LineCount]) / 2);
                                            }
                                        }
                                        else if (fluxOpt == 1) //E/W only
                                        {
                                            tsdata.AddPoint(times[II], (float)avgWG_To[I, LineCount]); //avg water flow  
                                            if (b) {
                                                tsdata1.AddPoint(times[II], (float)avgConc_To[I, LineCount]);
                                                tsdata2.AddPoint(times[II], (float)avgConc_Do[I, LineCount]); //flux weighted conc
                                            }
                                        }
                                        else if (fluxOpt == 2) //N/S only
                                        {
                                            tsdata.AddPoint(times[II], (float)avgWG_To_c[I, LineCount]);
                                            if (b) {
                                                tsdata1.AddPoint(times[II], (float)avgConc_To_c[I, LineCount]);
                                                tsdata2.AddPoint(times[II], (float)avgConc_Do_c[I, LineCount]);
                                            }
                                        }
                                        else
                                        {
                                            // For example, an E/W absolute total of 50 and an N/S
                                            // total of 80 select the N/S series for every step of
                                            // this line.
                                            if (AvgWG < AvgWA) //Auto select
                                                tsdata.AddPoint(times[II], avgWG_To_c[I, LineCount]);
                                            else
                                                tsdata.AddPoint(times[II], avgWG_To[I, LineCount]);

                                            if (b) {
                                                if (AvgWG < AvgWA) {
                                                    tsdata1.AddPoint(times[II], avgConc_To_c[I, LineCount]);
                                                    tsdata2.AddPoint(times[II], avgConc_Do_c[I, LineCount]);
                                                }
                                                else {
                                                    tsdata1.AddPoint(times[II], avgConc_To[I, LineCount]);
                                                    tsdata2.AddPoint(times[II], avgConc_Do[I, LineCount]);
                                                }

                                            }
                                        }
                                    }
                                }

                                tsdata.Name = stn.FluxPoly[I2].Name;
                                // The flow series is marked type 0, and the two WQ series are
                                // given types 1 and 2 below.
                                tsdata1.Type = 0;

                                if (fluxOpt == 0)
                                    tsdata.Name += ", Total Flow";
                                else if (fluxOpt == 1)
                                    tsdata.Name += ", E/W Flow";
                                else if (fluxOpt == 2)
                                    tsdata.Name += ", N/S Flow";
                                else {
                                    // The label names the direction picked by the same total
                                    // comparison.
                                    tsdata.Name += (AvgWG < AvgWA ? ", N/S Flow" : ", E/W Flow");
                                }

                                if (b) {
                                    tsdata1.Name = stn.FluxPoly[I2].Name;
                                    tsdata1.Name += ", Mass Flux (g/s)";
                                    tsdata1.Type = 1;
                                    tsdata2.Name = stn.FluxPoly[I2].Name;
                                    tsdata2.Name += ", Average Conc";
                                    tsdata2.Type = 2;
                                }

                                stn.FluxData.Add(tsdata);

                                // Mass flux and concentration are added only for the first
                                // polyline of a station; later polylines add flow only. FX
                                // statistics read index 1 when present.
                                if (b && stn.FluxData.Count < 3) {
                                    stn.FluxData.Add(tsdata1);
                                    stn.FluxData.Add(tsdata2);
                                }
                            }
                        }

                        // Both flags are set, so LoadDataFiles no longer reloads the polylines and
                        // later calls skip this station.
                        stn.IsFluxLoaded = true;
                        stn.IsModelLoaded = true;
                    }
                }

                if (isreport) {
                    // The report lists each line's flows and face depths separated by carriage
                    // returns.
                    report = model.RunTitle + "\r";
                    // The text report shows the last time step of the window only.
                    iH = nTimes - 1;
                    LineCount = 0;
                    for (LineCount = 0; LineCount < FluxPolys.Count; LineCount++)
                    {
                        if (FluxPolys[LineCount] != null && iH + sTindex < times.Length && EVRALIX.Common.Utilities.IsBetween(times[iH + sTindex], TB, TE)) {
                            report += String.Format("\tTime: {0}\t", times[iH + sTindex]);

                            report += "\t\t" + (ilyr < 0 ? "Depth Averaged" : "Layer: " + ilyr);
                            report += "\r\r";

                            report += "**Water Flux - Sign Convention: (+) North/East, (-) South/West\r";
                            // The face counts are per line, and so are the depths in the last
                            // rows.
                            report += String.Format("  EW Flux:  \t{0:F3}\t ({1})\t\t# EW Faces:\t{2}\r\r", avgWG_To[iH, LineCount], outputTitle, numFaces_To[LineCount]);
                            report += String.Format("  EW Abs:   \t{0:F3}\t ({1})\t\t# NS Faces:\t{2}\r\r", avgWG_Do[iH, LineCount], outputTitle, numFaces_To_c[LineCount]);
                            report += String.Format("  NS Flux:  \t{0:F3}\t ({1})\r", avgWG_To_c[iH, LineCount], outputTitle); //cell
                            report += String.Format("  NS  Abs:  \t{0:F3}\t ({1})\r\r", avgWG_Do_c[iH, LineCount], outputTitle);

                            // Net Flux adds the absolute values of the two directions, so flows of
                            // opposite sign do not cancel.
                            report += String.Format("  Net Flux: \t{0:F3}\t ({1})\r", (Math.Abs(avgWG_To_c[iH, LineCount]) + Math.Abs(avgWG_To[iH, LineCount])), outputTitle);
                            report += String.Format("  Total Abs: \t{0:F3}\t ({1})\r\r", avgWG_Do_c[iH, LineCount] + avgWG_Do[iH, LineCount], outputTitle);
                            report += "**Average Face Depths\r";
                            report += String.Format("  EW Face:   \t{0:F3}\t ({1})\r", totAWG_To[LineCount], dispTitle);
                            report += String.Format("  NS Face:   \t{0:F3}\t ({1})\r\r", totAWG_To_c[LineCount], dispTitle);
                        }
                    }
                }
            }
            catch (Exception ex) {
                Console.WriteLine("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Linear interpolation of a vertical profile with kc equal layers over depth, layer
        /// centres at (I+0.5)*dz from the bottom. Example: depth 10, kc 5 gives dz 2; height 3
        /// gives I = floor(1.5-0.5) = 1 and weight (3-1-2)/2 = 0, so the layer 1 value.
        /// </summary>
        public static double InterpolateProfile(int j, int kc, double depth, double height, ref float[][][] data) {
            // Depth below 0.001 and heights outside 0..depth give NaN instead of extrapolating.
            if (depth < 0.001 || height < 0 || height > depth)
                return double.NaN;

            try {
                double dz = depth / kc;
                int I = (int)Math.Floor((height / dz) - 0.5); if (I < 0) I = 0; if (I > kc - 2) I = kc - 2;
                double weight = (height - (dz * 0.5) - (I * dz)) / dz;
                return data[0][j][I] + weight * (data[0][j][I + 1] - data[0][j][I]);
            }
            catch (Exception e) {
                Console.WriteLine(Constants.ErrorPrefix + e.Message);
                return double.NaN;
            }
        }

        /// <summary>
        /// Same interpolation as above on a single flat profile array indexed by layer.
        /// </summary>
        public static double InterpolateProfile(int kc, double depth, double height, ref float[] data) {
            if (depth < 0.001 || height < 0 || height > depth)
                return double.NaN;

            try {
                double dz = depth / kc;
                int I = (int)Math.Floor((height / dz) - 0.5); if (I < 0) I = 0; if (I > kc - 2) I = kc - 2;
                double weight = (height - (dz * 0.5) - (I * dz)) / dz;
                // data must have at least kc entries, since I + 1 can reach kc - 1.
                return data[I] + weight * (data[I + 1] - data[I]);
            }
            catch (Exception e) {
                Console.WriteLine(Constants.ErrorPrefix + e.Message);
                return double.NaN;
            }
        }

        /// <summary>
        /// Same interpolation on a jagged array of 2-D blocks, reading data[i][j, layer].
        /// </summary>
        public static double InterpolateProfile(int i, int j, int kc, double depth, double height, ref float[][,] data) {
            if (depth < 0.001 || height < 0 || height > depth)
                return double.NaN;

            try {
                double dz = depth / kc;
                int I = (int)Math.Floor((height / dz) - 0.5); if (I < 0) I = 0; if (I > kc - 2) I = kc - 2;
                double weight = (height - (dz * 0.5) - (I * dz)) / dz;
                // The block is chosen by i, the row by j and the column by the layer.
                return data[i][j, I] + weight * (data[i][j, I + 1] - data[i][j, I]);
            }
            catch (Exception e) {
                Console.WriteLine(Constants.ErrorPrefix + e.Message);
                return double.NaN;
            }
        }

        /// <summary>
        /// Takes every used station whatever its type, and needs a diag that is not null.
        /// </summary>
        public void CalibrationLoadCruise(Model model, List<Station> stations, Cruise cruise, IODiagnostic diag) {
            ErrorMessage = "";

            int I = 0;
            diag.Reset(stations.Count);

            EVRALIX.Common.Utilities.isEscape = false;
            foreach (Station stn in stations) {
                // Escape stops the loop. A station partly loaded keeps the flags already set.
                if (Utilities.AskToESC("Loading Data")) break;

                if (Utilities.isEscape) return;

                if (stn.IsUsed) {
                    diag.Prefix = string.Format("Station '{0}': ", stn.Name);

                    if (!stn.IsDataLoaded) {
                        diag.Text = "Loading observations for " + stn.Name;
                        cruise.LoadObservationData(stn, diag);
                        // The station takes the cruise's current Data after each load, so the
                        // cruise object is reused from station to station.
                        stn.Data = cruise.Data;
                        stn.IsDataLoaded = true;
                    }

                    if (!stn.IsModelLoaded) {
                        diag.Text = "Loading model results for " + stn.Name;
                        cruise.LoadTSResult(stn, diag);
                        stn.Result = cruise.Result;
                        stn.IsModelLoaded = true;
                    }

                    diag.Prefix = "";
                }

                // Progress is given the number of stations handled before this one.
                diag.MoveForward(I++);
            }
        }

        public void CalibrationCruiseStatistics(Model model, IODiagnostic diag, List<Station> Stations, Cruise cruise, ComparisonType CaliType, bool forced = false, int id = 0) {
            try {
                ErrorMessage = "";

                // forced only ever sets the flag to false, and a false forced leaves it unchanged.
                if (forced)
                    model.IsCalibTSDataLoaded = !forced;

                CalibrationLoadCruise(model, Stations, cruise, diag);

                for (int I = 0; I < Stations.Count; I++) {
                    if (Stations[I].IsUsed && Stations[I].Type == CaliType && Stations[I].Data != null) {
                        diag.Text = "Loading Cruise Statistics for " + Stations[I].Name;
                        // The data and the result are given the model's base date before their
                        // statistics are compared.
                        Stations[I].Data.BaseDate = model.Timing.DateBase;
                        if (Stations[I].Result != null) {
                            Stations[I].Result.BaseDate = model.Timing.DateBase;
                            Stations[I].Result.ErrorStatistics(Stations[I].Data, Stations[I].Parameter, out Stations[I].Stats);
                        }

                    }
                }
            }
            catch (Exception e) {
                Console.WriteLine(Constants.ErrorPrefix + e.Message);
                ErrorMessage = e.Message;
            }
        }

        public void CalibrationStatistics_TS(Model model, IODiagnostic diag, List<Station> Stations, ComparisonType CaliType, bool forced = false, int id = 0, double TBegin = -1, double TEnd = -1) {

            ErrorMessage = "";

            if (forced)
                model.IsCalibTSDataLoaded = !forced;

            // Loads with isLine false, then compares each used station of this type that has both
            // a result and data.
            CalibrationLoadModel(model, Stations, diag, CaliType, TBegin, TEnd);

            string preName = Utilities.GetDescription(CaliType);

            diag.Text = preName + ": Error Statistics...";
            for (int I = 0; I < Stations.Count; I++) {
                if (Stations[I].Result != null && Stations[I].Data != null) {
                    // The tolerance is copied onto both series, whatever the station's type or
                    // use.
                    Stations[I].Result.TimeTol = TimeTol; //Use tolerance
                    Stations[I].Data.TimeTol = TimeTol;

                    if (Stations[I].IsUsed && Stations[I].Type == CaliType && Stations[I].Data != null) {
                        Stations[I].Data.BaseDate = model.Timing.DateBase;
                        diag.Text = String.Format(preName + ": Error Statistics for Station ({0}/{1}): {2}", I + 1, Stations.Count, Stations[I].Name);
                        // K of -6 gives min and max statistics from the lower and upper bound
                        // series as well as the mean.
                        if (Stations[I].K == -6)
                        {
                            Stations[I].Result.ErrorStatistics(Stations[I].Data, Stations[I].Parameter, out Stations[I].Stats); //mean
                            if (Stations[I].Result.LBound != null)
                                Stations[I].Result.LBound.ErrorStatistics(Stations[I].Data, Stations[I].Parameter, out Stations[I].MinStats);

                            if (Stations[I].Result.UBound != null)
                                Stations[I].Result.UBound.ErrorStatistics(Stations[I].Data, Stations[I].Parameter, out Stations[I].MaxStats);
                        }
                        else
                            Stations[I].Result.ErrorStatistics(Stations[I].Data, Stations[I].Parameter, out Stations[I].Stats);
                    }
                }
            }
        }

        public void CalibrationStatistics_VP(Model model, IODiagnostic diag, List<Station> Stations, ComparisonType CaliType, bool forced = false,
            int id = 0, double TBegin = -1, double TEnd = -1) {
            try {
                string preName = Utilities.GetDescription(CaliType);

                ErrorMessage = "";
                bool[] arr = new bool[model.Grid.LC];
                EVRALIX.Common.Utilities.isEscape = false;
                foreach (Station stn in Stations) {
                    // The loop ends on escape and goes on to the statistics for whatever has been
                    // loaded.
                    if (Utilities.AskToESC("Animation") || Utilities.isEscape) break;

                    // Model results are loaded for the cell at the station's L index.
                    Cell cell = model.Grid.Cell(stn.L);

                    if (!stn.IsDataLoaded) {
                        diag.Text = preName + ": Loading observations for " + stn.Name;
                        stn.LoadVeticalProfileData(model, TBegin, TEnd, diag);
                    }
                    if (!stn.IsModelLoaded) {
                        diag.Text = preName + ": Loading model results for " + stn.Name;
                        stn.LoadModelResultVP(model, cell, diag);
                    }
                }

                diag.Text = preName + ": Error Statistics...";

                //class based variables
                double X, Y;
                for (int I = 0; I < Stations.Count; I++) {
                    Cell vpmCell = null;
                    // The statistics use the cell containing the station point, found by scanning
                    // the grid.
                    foreach (Cell cell in model.Grid.Cells) {
                        X = Stations[I].X;
                        Y = Stations[I].Y;
                        if (cell.Contains(X, Y)) {
                            vpmCell = cell;
                            break;
                        }
                    }

                    if (Stations[I].IsUsed && Stations[I].Type == CaliType && Stations[I].VPData != null) {
                        diag.Text = string.Format(preName + ": Error Statistics for Station({0}/{1}): {2}", I + 1, Stations.Count, Stations[I].Name);
                        Stations[I].VPData.BaseDate = model.Timing.DateBase;
                        Stations[I].VPResult.ErrorStatisticsVPData(Stations[I].VPData, Stations[I].Parameter, vpmCell, out Stations[I].Stats);
                    }
                }
            }
            catch (Exception e) {
                Console.WriteLine(Constants.ErrorPrefix + e.Message);
                ErrorMessage = e.Message;
            }
        }

        public void CalibrationStatistics_FX(Model model, IODiagnostic diag, List<Station> Stations, ComparisonType CaliType, bool forced = false, int id = 0,
            double TBegin = -1, double TEnd = -1) {

            string preName = Utilities.GetDescription(CaliType);

            ErrorMessage = "";

            //flux
            Calibration calib = model.Calibration;
            // Loading runs on the model's own Calibration object, so its settings apply rather
            // than this object's.
            if (!(model.IsCalibTSDataLoaded))
                calib.CalibrationLoadModel(model, Stations, diag, CaliType, TBegin, TEnd);

            for (int I = 0; I < Stations.Count; I++) {
                if (Stations[I].IsUsed && Stations[I].Type == CaliType) {
                    diag.Text = String.Format(preName + ": Error Statistics for Station({0}/{1}): {2}", I + 1, Stations.Count, Stations[I].Name);
                    // With more than one series the statistics use the mass flux at index 1;
                    // otherwise they use the flow.
                    if (Stations[I].FluxData != null && Stations[I].FluxData.Count > 0) {
                        // With more than one series, the statistics use the mass flux at index 1,
                        // and otherwise they use the flow.
                        if (Stations[I].FluxData.Count > 1) {
                            Stations[I].FluxData[1].CalibType = CaliType;
                            Stations[I].FluxData[1].Mult = Stations[I].Z;
                            Stations[I].FluxData[1].ErrorStatistics(Stations[I].Data, Stations[I].Parameter, out Stations[I].Stats);
                        }
                        else if (Stations[I].FluxData.Count == 1) {
                            Stations[I].FluxData[0].CalibType = CaliType;
                            Stations[I].FluxData[0].Mult = Stations[I].Z;
                            Stations[I].FluxData[0].ErrorStatistics(Stations[I].Data, Stations[I].Parameter, out Stations[I].Stats);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes an HTML table of check-model statistics for each checked result, then overall
        /// figures per parameter from the N-weighted sums.
        /// </summary>
        public static void ReportErrorStatistics_Results(string fileName, string strPath, string strTitle, List<CheckingValues> CheckingResults, Model basemodel, Model checkmode,
            double[] Times) {
            // The distinct parameters of the used results, in first-seen order, give the rows of
            // sumStats.
            List<Parameters> pars = (from s in CheckingResults where s.IsUsed select s.ParID).Distinct().ToList(); //list of all parameters checked
            int Count = pars.Count;
            int i;

            //for average
            double[,] sumStats = new double[Count, 15];
            // Rows follow pars, the distinct parameters of the used results in first-seen order.
            Array.Clear(sumStats, 0, (Count * 15));

            double v;
            string[] arrErrors = {
                "Average<br/>Error", "Relative<br/>Error (%)", "Average<br/>Abs. Error", "RMS<br/>Error", "Scaled<br/>RMS Error (%)",
                "Nash-<br/>Sutcliffe", "Min<br/>Error", "Max<br/>Error", "Passed"
            };

            try {
                using (StreamWriter w = new StreamWriter(fileName)) {
                    w.WriteLine("<html>\r\n<head>\r\n<title>Result Models Statistics</title>");
                    w.WriteLine(@"<link rel=""stylesheet"" href=""file://{0}efdc_explorer.css"" type=""text/css"">", AppDomain.CurrentDomain.BaseDirectory);
                    w.WriteLine("</head>\r\n<body>\r\n<center>");
                    w.WriteLine("<h1>Result Models Statistics</h1>");
                    w.WriteLine("<h2>Run Title: <strong>" + strTitle + "</strong></h2>");
                    w.WriteLine("<h3>Working Folder: <strong>" + strPath + "</strong></h3>");
                    w.WriteLine("<table>");
                    w.Write("<tr><th>Parameter</th><th>Starting<br/>Date/Time</th><th>Ending<br/>Date/Time</th><th># Check Model<br/>Pairs</th><th>Check Model<br/>Average</th><th>Base Model<br/>Average</th>");

                    for (i = 0; i < 9; i++) {
                        w.Write("<th>" + arrErrors[i] + "</th>");
                    }
                    w.WriteLine("</tr>");

                    foreach (CheckingValues cvalue in CheckingResults) {
                        if (cvalue.IsUsed) {
                            w.Write("<tr><td>" + cvalue.ParID.ToString() + "</td>");
                            double N = cvalue.Stats.N;
                            // Stats[0] and Stats[1] are OLE Automation dates, shown as date and
                            // time.
                            w.Write("</td><td>{0:yyyy-MM-dd HH:mm}</td>", DateTime.FromOADate(cvalue.Stats[0]));
                            w.Write("<td>{0:yyyy-MM-dd HH:mm}</td>", DateTime.FromOADate(cvalue.Stats[1]));

                            w.Write("<td align=\"right\">{0:F0}</td>", N);

                            // Stats entries 11 to 19 are written in order, blank when the value is
                            // NaN or N is 0.
                            for (int k = 11; k < 20; k++) {
                                w.Write("<td align=\"right\">{0}</td>", (!double.IsNaN(cvalue.Stats[k])) && (cvalue.Stats.N > 0) ? cvalue.Stats[k].ToString("F3") : "&nbsp;");
                            }
                            // The minimum error is at Stats[28], with its cell at 30 and time at
                            // 34. The maximum is at 29, with 32 and 35.
                            w.Write("<td align=\"right\">MinErr: {0} at Cell: {1} Time: {2}</td>",
                                (!double.IsNaN(cvalue.Stats[28]) && N > 0 ? cvalue.Stats[28].ToString("F3") : "&nbsp;"),
                                (!double.IsNaN(cvalue.Stats[30]) && N > 0 ? cvalue.Stats[30].ToString("F0") : "&nbsp;"),
                                (!double.IsNaN(cvalue.Stats[34]) && N > 0 ? cvalue.Stats[34].ToString("F3") : "&nbsp;"));

                            w.Write("<td align=\"right\">MaxErr: {0} at Cell: {1} Time: {2}</td>",
                                (!double.IsNaN(cvalue.Stats[29]) && N > 0 ? cvalue.Stats[29].ToString("F3") : "&nbsp;"),
                                (!double.IsNaN(cvalue.Stats[32]) && N > 0 ? cvalue.Stats[32].ToString("F0") : "&nbsp;"),
                                (!double.IsNaN(cvalue.Stats[35]) && N > 0 ? cvalue.Stats[35].ToString("F3") : "&nbsp;"));

                            if (N > 0) {
                                // Passes when the maximum error does not exceed the check value.
                                if (cvalue.Stats[29] > cvalue.ValueCheck)
                                    w.Write("<td align=\"right\">Failed at value check:{0:F4}</td>", cvalue.ValueCheck);
                                else
                                    w.Write("<td align=\"right\">Passed at value check:{0:F4}</td>", cvalue.ValueCheck);
                            }
                            w.WriteLine("</tr>");

                            //Sum statistics
                            int j = pars.IndexOf(cvalue.ParID);
                            if (j >= 0 && j < Count && N > 0) {
                                sumStats[j, 0] += N;
                                // The first accepted row sets the earliest start and latest end,
                                // and later rows widen them.
                                if (sumStats[j, 1] > cvalue.Stats[0] || sumStats[j, 0] == 0)
                                    sumStats[j, 1] = cvalue.Stats[0];
                                if (sumStats[j, 2] < cvalue.Stats[1] || sumStats[j, 0] == 0)
                                    sumStats[j, 2] = cvalue.Stats[1];

                                // Columns 3 and 4 add Stats[36] and Stats[37] as they are, while
                                // columns 5 to 10 add values times N.
                                sumStats[j, 3] += cvalue.Stats[36];
                                sumStats[j, 4] += cvalue.Stats[37];

                                sumStats[j, 5] += (cvalue.Stats[11] * N);
                                sumStats[j, 6] += (cvalue.Stats[12] * N);
                                sumStats[j, 7] += (cvalue.Stats[13] * N);
                                // RMS is summed as its square times N, so the overall value is
                                // sqrt(sum/N). Example: N 2 at RMS 1 and N 2 at RMS 3 gives
                                // sqrt(20/4) = 2.24.
                                sumStats[j, 8] += (cvalue.Stats[15] * cvalue.Stats[15] * N);

                                sumStats[j, 9] += (cvalue.Stats[17] * N);
                                sumStats[j, 10] += (cvalue.Stats[19] * N);
                            }
                        }
                    }
                    w.WriteLine("</table><hr/>");

                    w.WriteLine("<h2>Overall Statistics</h2>");
                    w.WriteLine("<table>");
                    w.Write("<tr><th>Parameter</th><th># Data<br/>Pairs</th><th>Data<br/>Average</th><th>Model<br/>Average</th>");
                    for (i = 0; i < 6; i++) {
                        w.Write("<th>" + arrErrors[i] + "</th>");
                    }
                    w.WriteLine("</tr>");

                    for (i = 0; i < Count; i++) {
                        if (sumStats[i, 0] > 0) {
                            string strx = pars[i].ToString();
                            w.Write("<tr><td>" + strx + "</td>");

                            w.Write("<td align=\"right\">{0:F0}</td>", sumStats[i, 0]);

                            // Columns 3 to 10 fill the two averages and the six error headers,
                            // each divided by the total N, and column 8 is taken as a square root.
                            for (int j = 3; j < 11; j++) {
                                if (j == 8)
                                    v = Math.Sqrt(sumStats[i, j] / sumStats[i, 0]);
                                else
                                    v = sumStats[i, j] / sumStats[i, 0];
                                w.Write("<td align=\"right\">{0}</td>", !double.IsNaN(v) ? v.ToString("F3") : "&nbsp;");
                            }
                            w.WriteLine("</tr>");
                        }
                    }
                    w.WriteLine("</table>");
                    w.WriteLine("</center>");

                    using (StringWriter tw = new StringWriter()) {
                        // The footer is written to a string first and then copied into the HTML
                        // file.
                        Report.WriteReportFooter(tw);
                        w.Write(tw.ToString());
                    }
                }
            }
            catch (Exception e) {
                CommonLib.ShowReadWriteFileError(fileName, e, true); //writing exception to a file
            }
        }

        /// <summary>
        /// Writes a count and title line, then time and scaled value pairs; NaN values are written
        /// as NODATA, not scaled.
        /// </summary>
        public static void ExportTextFile(string fileName, string strTitle, double Scale, double Shift, ref double[] times, ref double[] data, int Count) {
            double val;
            try {
                using (StreamWriter w = new StreamWriter(fileName)) {
                    // The first line holds the count and the title, separated by a tab.
                    w.WriteLine("{0}\t{1}", Count, strTitle);
                    // Count must not exceed the length of times or data.
                    for (long i = 0; i < Count; i++) {
                        if (double.IsNaN(data[i]))
                            val = Constants.NODATA;
                        else
                            val = Scale * data[i] + Shift;
                        // Times use six decimals and values three. For example, Scale 2 and Shift
                        // 1 turn 3 into 7.000.
                        w.WriteLine("{0:F6}\t{1:F3}", times[i], val);
                    }
                }
            }
            catch (Exception e) {
                CommonLib.ShowReadWriteFileError(fileName, e, true); //writing exception to a file
            }
        }

        public static string GetParName(Model m_model, Station stn, bool isLegend = false, bool withClass = false) {
            string parName = "", lName = "";
            // The layer options come from the station and decide the class and layer labels below.
            LayerOptions lyrOpts = Station.GetLayerOption(stn);
            string clsName = withClass ? GetClassName(m_model, stn.Parameter, lyrOpts, isLegend) : "";

            Units[] arrUnits = null;

            // Without a bound parameter the label is the description of VarID plus any class name.
            if (stn.Parameter == null)
                return EVRALIX.Common.Utilities.GetDescription(stn.VarID) + clsName;

            switch (stn.Parameter.ID) {
                case Parameters.WQ_DOX:
                    parName = "Dissolved Oxygen";
                    // SubOpt 1 gives DO Saturation and 2 gives Anoxic Volume. Any other value
                    // keeps Dissolved Oxygen, and no class name is added.
                    if (stn.SubOpt != 0) {
                        if (stn.SubOpt == 1)
                            parName = "DO Saturation";
                        else if (stn.SubOpt == 2)
                            parName = "Anoxic Volume";
                    }
                    else
                        parName = "Dissolved Oxygen";

                    break;
                case Parameters.WQ_Bio:
                    return Biota.GetLyrName(m_model, lyrOpts, isLegend, false);
                case Parameters.WQ_Bio_Density:
                    return BiotaDensity.GetLyrName(m_model, lyrOpts.ClassOption, isLegend);
                case Parameters.WQ_Growth_Factor:
                    return BiotaGrowthFactor.GetLyrName(m_model, lyrOpts, isLegend, !isLegend);
                case Parameters.WQ_Zoo:
                    // lName describes the chosen vertical layer or aggregation and is appended to
                    // a zooplankton class name.
                    lName = VerticalAggregation.LayerName(lyrOpts.LayerOption, m_model.Grid.KC, lyrOpts.Level);
                    // Class option 0 (or below) gives the total, and option n > 0 reads Classes[n-1].
                    if (lyrOpts.ClassOption <= 0)
                        parName = "Total Zooplankton";
                    else {
                        parName = "";

                        // The prefix is added when the class name lacks "zoopl" in any case. For
                        // example, Copepods becomes "Zooplankton : Copepods" followed by the layer
                        // name.
                        if (m_model.ZoopModule.Classes[lyrOpts.ClassOption - 1].Name.ToLower().IndexOf("zoopl") == -1)
                            parName = "Zooplankton : ";
                        parName += m_model.ZoopModule.Classes[lyrOpts.ClassOption - 1].Name + lName;
                    }
                    return parName;
                default:
                    // Other parameters show their own name, followed by the class name when there
                    // is one.
                    if (!String.IsNullOrEmpty(clsName))
                        parName = String.Format("{0}, {1}", stn.Parameter.Name, clsName);
                    else
                        return stn.Parameter.Name;
                    return parName;
            }

            return parName;
        }

        public static string GetClassName(Model m_model, Parameter.Parameter par, LayerOptions lyrOpts = null, bool isLegend = false) {
            if (par == null)
                return "";

            string clsName = "";
            //For Cohesives
            switch (par.ID) {
                case Parameters.TSS:

                    // Class options are one-based for class names, and 0 selects the total label.
                    if (lyrOpts.ClassOption != 0)
                        return m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    else
                        return "Total Suspended Sediments";

                case Parameters.SED:
                    if (lyrOpts.ClassOption != 0)
                        return m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    else
                        return "Total Cohesives";

                //For Noncohesives
                case Parameters.SND:
                    if (lyrOpts.ClassOption != 0)
                        return m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    else
                        return "Total Non-Cohesives";

                case Parameters.Toxics:
                case Parameters.Bed_Toxics:
                    // Option 0 gives the total and a positive option names the class. A negative
                    // option falls through to the empty result.
                    if (lyrOpts.ClassOption == 0)
                        return "Total Contaminants";
                    else if (lyrOpts.ClassOption > 0) {
                        return "Contaminant #" + (lyrOpts.ClassOption).ToString() + " - " + m_model.ToxicModule.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    break;

                case Parameters.WQ_DOX:
                    // Only WQ option 2 adds the DO cutoff label.
                    if (lyrOpts.WQOption == 2)
                        return String.Format("Do Cutoff: {0} (mg/L)", lyrOpts.DOCutoff);
                    else
                        return "";

                case Parameters.WQ_Growth_Factor:
                    return BiotaGrowthFactor.GetLyrName(m_model, lyrOpts, isLegend, !isLegend);

                default:
                    // Parameters not listed above are labelled by group. Sediment bed classes
                    // follow the same one-based rule as the cases above.
                    if (par.Group == Group.SedimentBed) {
                        if (lyrOpts.ClassOption == 0)
                            return "Total Sediments";
                        else if (lyrOpts.ClassOption > 0)
                            return "#" + (lyrOpts.ClassOption).ToString() + " - " + m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    else if (par.Group == Group.SedimentDiagenesis) {

                        // Diagenesis parameters take a G-Class label from LayerOption. The layer
                        // cases below override it when the parameter has more than one layer.
                        if (lyrOpts.LayerOption == 0 && par.Classes > 1)
                            clsName = "G-Class:Total";
                        else if (lyrOpts.LayerOption > 0)
                            clsName = String.Format("G-Class:{0}", lyrOpts.LayerOption);

                        if (par.Layers > 1) {
                            switch (par.ID) {
                                case Parameters.SD_SM_NH4:
                                case Parameters.SD_SM_NO3:
                                case Parameters.SD_SM_PO4:
                                case Parameters.SD_SM_H2S:
                                    // For example, SD_SM_NH4 with LayerOption 1 and more than one
                                    // layer gives "Layer: 1".
                                    if (lyrOpts.LayerOption == 0)
                                        clsName = "Layer: Average";
                                    else if (lyrOpts.LayerOption == 1)
                                        clsName = "Layer: 1";
                                    else if (lyrOpts.LayerOption == 2)
                                        clsName = "Layer: 2";
                                    break;

                                case Parameters.SD_SM_SI:
                                    if (lyrOpts.LayerOption == 0)
                                        clsName = "P Bio Si";
                                    else if (lyrOpts.LayerOption == 1)
                                        clsName = "Layer: 1";
                                    else if (lyrOpts.LayerOption == 2)
                                        clsName = "Layer: 2";
                                    break;

                                case Parameters.SD_SM_SOD:
                                    if (lyrOpts.LayerOption == 0)
                                        clsName = "Total"; //"BioC + BioN"
                                    else if (lyrOpts.LayerOption == 1)
                                        clsName = "C Only"; //"BioC"
                                    else if (lyrOpts.LayerOption == 2)
                                        clsName = "N Only"; //"BioN"
                                    break;
                            }
                        }

                        return clsName;
                    }
                    else if (par.Group == Group.WaterColumn ||
                        par.Group == Group.WaterQuality ||
                        par.Group == Group.Velocities) {
                        // Only Dye with a positive class option gets a class name, read from the
                        // dye module.
                        if (par.ID == Parameters.Dye && lyrOpts.ClassOption > 0)
                            return m_model.DyeModule.Classes[lyrOpts.ClassOption - 1].Name;
                        else
                            return clsName;
                    }
                    else
                        return clsName;
                    break;
            }

            // Reached only when a toxic or sediment-bed parameter has a negative class option.
            clsName = "";

            return clsName;
        }

    }
}
