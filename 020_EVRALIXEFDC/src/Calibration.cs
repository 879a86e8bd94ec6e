/*
 * Holds the settings for comparing model output with observed station data, and runs the loading
 * and error-statistics passes for each comparison type. CalibrationLoadModel is the main path.
 * OpenOuputFiles opens the needed outputs and LoadDataFiles reads observations or earlier exports.
 * Then the time loop, LoadOutputHF or LoadFluxTool fills in model results, and CloseOuputFiles
 * closes the outputs and marks stations loaded. The station flags IsDataLoaded and IsModelLoaded
 * carry state between calls so later passes skip finished work; RescanData clears them.
 * Utilities.isEscape is checked in the loading loops so the user can stop early.
 */
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.WaterQuality;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Settings and working state for one calibration session. The instance also keeps the Cruise
    /// used for CR comparisons and the FileInventory that drives progress during a load.
    /// </summary>
    public class Calibration
    {
        /// <summary>
        /// Sets the defaults a new session starts with. Later assignments win, so after
        /// construction CalTypes holds seven true entries, GeneralOpts is true, true, true, false,
        /// false, LayoutOpts is true, true, false, and ErrorFlags has 28 entries set by
        /// ErrorStat.SetDefaultFlags.
        /// </summary>
        public Calibration()
        {
            TimeTol = 5.0f;
            // A TBegin and TEnd pair of -1 means no window was chosen; the loaders then fall back
            // to the run's StartTime and EndTime.
            TBegin = -1;
            TEnd = -1;
            LayoutOpts = new[] { true, true, false };
            Duration = 10.0f;
            GeneralOpts = new[] { true, true, true, false, false };
            CalTypes = new[] { false, false, false, false, false, false, false };
            ErrorFlags = new bool[28];
            htmlReport = true;
            ModelLabel = "Model";
            DataLabel = "Data";
            TimeTol = 5.0f;
            TimeOffset = 0.0f;
            LayoutFile = new string[8];
            // One slot per FolderIndex value, so a folder's path is read with the enum cast to
            // int; SetDefaultPaths fills these slots.
            Calib_Paths = new string[Enum.GetValues(typeof(FolderIndex)).Length];

            GeneralOpts[0] = true;
            GeneralOpts[1] = true;
            GeneralOpts[2] = true;
            LayoutOpts[0] = true;
            LayoutOpts[1] = true;
            LayoutOpts[2] = false;
            CalTypes = Enumerable.Repeat(true, 7).ToArray();

            // Passed by ref, so SetDefaultFlags may replace the 28-entry array as well as set its
            // values.
            ErrorStat.SetDefaultFlags(ref ErrorFlags);
        }
        /// <summary>
        /// Time tolerance handed to observation and model result loading, and copied onto both
        /// series before TS error statistics are computed.
        /// </summary>
        public float TimeTol;
        public float TimeOffset;
        /// <summary>
        /// When true and some station still lacks model results, CalibrationLoadModel reads the
        /// model output times again before the time loop.
        /// </summary>
        public bool ReloadResult;
        public Cruise Cruise;
        public string ErrorMessage;
        public double TBegin;
        public double TEnd;
        public bool[] LayoutOpts;
        public bool isUseLayout = true;
        public float Duration;
        public bool[] GeneralOpts;
        public bool[] CalTypes;
        public bool[] ErrorFlags;
        public FileInventory fileList;
        public bool htmlReport;
        public string[] LayoutFile;
        public string ModelLabel;
        public string DataLabel;
        public string[] Calib_Paths;
        public bool isSplit;
        public bool isShowtype;
        /// <summary>
        /// When true, non-VP stations are first read from an earlier export in the Calib_Paths[3]
        /// folder. Model outputs are then read only for stations whose export could not be loaded.
        /// </summary>
        public bool UseExistingModelExtraction;
        public bool isGenExported;
        /// <summary>
        /// Loads the whole observation series, ignoring any TBegin and TEnd window.
        /// </summary>
        public bool isEntireDataSeries;
        /// <summary>
        /// Widens the model result window to the run's StartTime and EndTime.
        /// </summary>
        public bool isEntireModelSeries;
        public bool isMultiColumn;
        ICoordinateTransformation _trans;
        /// <summary>
        /// Station file for cruise tracks; read only when the file exists at the start of a CR
        /// load.
        /// </summary>
        public string CalTrackStationFile;
        /// <summary>
        /// Time tolerance passed to the vertical profile error statistics instead of TimeTol.
        /// </summary>
        public float VPTimeTol;
        /// <summary>
        /// Offset used when vertical profiles are read; a station whose profiles were read with a
        /// different offset is loaded again.
        /// </summary>
        public double VPTimeOffset;
        /// <summary>
        /// Maps a folder slot to its default location below workPath. PLOTS and Layout share
        /// #calib_plots, EXPORT and DataImport share #calib_export, and STATS uses #calib_stats.
        /// Any other folder falls back to workPath itself. Each subfolder name ends with the
        /// platform's directory separator before FolderEE.CheckFolder receives it.
        /// </summary>
        public static string DefaultPath(FolderIndex folder, string workPath)
        {
            switch (folder)
            {
                case FolderIndex.PLOTS:
                case FolderIndex.Layout: return FolderEE.CheckFolder(workPath, "#calib_plots" + Path.DirectorySeparatorChar, false);
                case FolderIndex.EXPORT:
                case FolderIndex.DataImport: return FolderEE.CheckFolder(workPath, "#calib_export" + Path.DirectorySeparatorChar, false);
                case FolderIndex.STATS: return FolderEE.CheckFolder(workPath, "#calib_stats" + Path.DirectorySeparatorChar, false);
            }
            return workPath;
        }

        /// <summary>
        /// True when the SameFolder extension says path names the same folder that DefaultPath
        /// gives for this folder and workPath.
        /// </summary>
        public static bool IsDefaultPath(FolderIndex folder, string path, string workPath)
        {
            return path.SameFolder(DefaultPath(folder, workPath));
        }

        /// <summary>
        /// Overwrites each slot of paths with its default. A null array is left alone, and enum
        /// values whose int value is beyond the array's length are skipped, so a shorter array gets
        /// only the slots it has.
        /// </summary>
        public static void SetDefaultPaths(string[] paths, string workPath)
        {
            if (paths == null) { return; }
            foreach (FolderIndex folder in Enum.GetValues(typeof(FolderIndex)))
            {
                if ((int)folder < paths.Length)
                {
                    paths[(int)folder] = DefaultPath(folder, workPath);
                }
            }
        }

        /// <summary>
        /// Resets this instance's Calib_Paths to the defaults under workPath.
        /// </summary>
        public void SetDefaultPaths(string workPath)
        {
            SetDefaultPaths(Calib_Paths, workPath);
        }

        /// <summary>
        /// Builds a new instance and copies the settings fields onto it; the array fields go
        /// through DeepClone instead of being assigned. Cruise, fileList and ErrorMessage are not
        /// copied, so the clone keeps the constructor's values for them. A CR load on the clone
        /// therefore creates its own Cruise.
        /// </summary>
        public static Calibration CloneCalib(Calibration calib)
        {
            Calibration newCalib = new Calibration();
            newCalib.TimeTol = calib.TimeTol;
            newCalib.TimeOffset = calib.TimeOffset;
            newCalib.ReloadResult = calib.ReloadResult;
            newCalib.TBegin = calib.TBegin;
            newCalib.TEnd = calib.TEnd;
            newCalib.isShowtype = calib.isShowtype;
            newCalib.UseExistingModelExtraction = calib.UseExistingModelExtraction;
            newCalib.Duration = calib.Duration;
            newCalib.isGenExported = calib.isGenExported;
            newCalib.isEntireDataSeries = calib.isEntireDataSeries;
            newCalib.isEntireModelSeries = calib.isEntireModelSeries;
            newCalib.isMultiColumn = calib.isMultiColumn;
            newCalib.isSplit = calib.isSplit;
            newCalib.isUseLayout = calib.isUseLayout;
            newCalib.LayoutFile = calib.LayoutFile.DeepClone();
            newCalib.LayoutOpts = calib.LayoutOpts.DeepClone();
            newCalib.Calib_Paths = calib.Calib_Paths.DeepClone();
            newCalib.GeneralOpts = calib.GeneralOpts.DeepClone();
            newCalib.CalTypes = calib.CalTypes.DeepClone();
            newCalib.ErrorFlags = calib.ErrorFlags.DeepClone();
            newCalib.htmlReport = calib.htmlReport;
            newCalib.CalTrackStationFile = calib.CalTrackStationFile;
            newCalib.ModelLabel = calib.ModelLabel;
            newCalib.DataLabel = calib.DataLabel;
            newCalib.VPTimeTol = calib.VPTimeTol;
            newCalib.VPTimeOffset = calib.VPTimeOffset;

            return newCalib;
        }

        /// <summary>
        /// Advances the shared progress bar once per file name. It moves by the file's size from
        /// fileList, or by 1 when the name is null or the size is not positive, so every file moves
        /// the bar at least one unit. fileList must already be set, as CalibrationLoadModel does,
        /// before a non-null name is passed.
        /// </summary>
        public void MoveForward(params string[] fileNames)
        {
            foreach (string fileName in fileNames)
            {
                int size = fileName == null ? 0 : fileList.GetSize(fileName);
                IODiagnostic.Instance.MoveForward(size > 0 ? size : 1);
            }
        }

        /// <summary>
        /// Acts only on a VP station with loaded data and VPData whose TimeOffset differs from
        /// VPTimeOffset. Both flags are cleared so the next pass reads the profiles and the model
        /// results again. For example, profiles read with offset 0 are dropped once VPTimeOffset is
        /// 1.
        /// </summary>
        private void ForgetProfilesReadWithAnotherOffset(Station stn)
        {
            if (stn.Type != ComparisonType.VP || !stn.IsDataLoaded || stn.VPData == null) { return; }
            if (stn.VPData.TimeOffset == VPTimeOffset) { return; }
            stn.IsDataLoaded = false;
            stn.IsModelLoaded = false;
        }

        /// <summary>
        /// Clears the loaded state of every station in all six calibration lists so the next load
        /// reads everything again.
        /// </summary>
        public void RescanCalibStation(Model model)
        {
            RescanData(model, model.CalTS);
            RescanData(model, model.CalHF);
            RescanData(model, model.CalVP);
            RescanData(model, model.CalCP);
            RescanData(model, model.CalFlux);
            RescanData(model, model.CalTrack);
        }

        /// <summary>
        /// Besides clearing the three flags, looks up each station's Parameter again from its
        /// VarID, so the station picks up the model's current parameter object.
        /// </summary>
        public void RescanData(Model model, List<Station> Stations)
        {
            foreach (Station stn in Stations)
            {
                stn.IsDataLoaded = false;
                stn.IsLoadExported = false;
                stn.IsModelLoaded = false;
                stn.Parameter = model.GetParameter(stn.VarID);
            }
        }

        /// <summary>
        /// GetOutputHF attaches the station's high-frequency outputs first. The files are then
        /// opened only when the station has a parameter, has no model results yet and has an HF
        /// output. The hydrodynamic HF output is optional and is opened only when present.
        /// </summary>
        public void OpenOutputHF(Model model, Station stn)
        {
            model.Results.GetOutputHF(model, stn);
            if (stn.Parameter == null || stn.IsModelLoaded || stn.OutputHF == null) { return; }
            if (!stn.OutputHF.IsOpened) { stn.OutputHF.Open(true); }
            if (stn.OutputHydHF == null) { return; }
            if (!stn.OutputHydHF.IsOpened) { stn.OutputHydHF.Open(true); }
        }

        /// <summary>
        /// Opens every output that the later loading steps read for stations of this comparison
        /// type. It also registers each station's data file with fileList so the progress total can
        /// be based on file sizes. The CP type works on TS stations, the same rule the loaders and
        /// CloseOuputFiles use.
        /// </summary>
        private void OpenOuputFiles(Model model, List<Station> stations, ComparisonType CaliType)
        {
            foreach (Station stn in stations)
            {
                if (stn.IsUsed && (CaliType == ComparisonType.CP ? stn.Type == ComparisonType.TS : stn.Type == CaliType))
                {
                    if (stn.FileData != null) fileList.Add(stn.FileData);
                    if (CaliType == ComparisonType.HF)
                    {
                        OpenOutputHF(model, stn);
                    }
                    else if (stn.Parameter != null && stn.Parameter.Output != null)
                    {
                        // For a station that still needs results, the output's Times are set to
                        // null after opening.
                        if (!stn.Parameter.Output.IsOpened) { stn.Parameter.Output.Open(); }
                        // VCTRWQ also needs the OutputWC file, and FX comparisons also need the
                        // velocity output.
                        if ((stn.Parameter.ID == Parameters.VCTRWQ) && (model.Results.OutputWC != null) && (!model.Results.OutputWC.IsOpened)) { model.Results.OutputWC.Open(); }
                        if ((CaliType == ComparisonType.FX) && (model.Results.OutputVel != null) && (!model.Results.OutputVel.IsOpened)) { model.Results.OutputVel.Open(); }
                        if (!stn.IsModelLoaded)
                        {
                            stn.Parameter.Output.Times = null;
                        }
                    }
                    else if (stn.Parameter != null && stn.Parameter.Group == Group.Derived)
                    {
                        // Derived parameters have no output of their own, so their sediment and
                        // water quality sources are opened instead.
                        OpenDerivedThermalSources(model);
                    }
                }
            }
            // OutputWS is opened whenever it exists, even when no station matched.
            if (model.Results.OutputWS != null && !model.Results.OutputWS.IsOpened)
            {
                model.Results.OutputWS.Open();
            }
        }

        /// <summary>
        /// Opens OutputWC only when sediment is on and OutputWQ only when water quality is on; an
        /// output that is already open is left as it is.
        /// </summary>
        private static void OpenDerivedThermalSources(Model model)
        {
            if (model.IsSedimentOn && model.Results.OutputWC != null && !model.Results.OutputWC.IsOpened)
            {
                model.Results.OutputWC.Open();
            }

            if (model.IsWaterQualityOn && model.Results.OutputWQ != null && !model.Results.OutputWQ.IsOpened)
            {
                model.Results.OutputWQ.Open();
            }
        }

        /// <summary>
        /// Closes both outputs whenever they are open, without checking the module switches used
        /// when opening them.
        /// </summary>
        private static void CloseDerivedThermalSources(Model model)
        {
            if (model.Results.OutputWC != null && model.Results.OutputWC.IsOpened)
            {
                model.Results.OutputWC.Close();
            }

            if (model.Results.OutputWQ != null && model.Results.OutputWQ.IsOpened)
            {
                model.Results.OutputWQ.Close();
            }
        }

        /// <summary>
        /// Mirror of OpenOuputFiles with the same station filter. With markLoaded true, every used
        /// station of the type is marked as having model results, whether or not anything was read
        /// for it. Callers pass false when nothing was read or the user escaped, so those stations
        /// are loaded again next time.
        /// </summary>
        private void CloseOuputFiles(Model model, List<Station> stations, ComparisonType CaliType, bool markLoaded = true)
        {
            foreach (var stn in stations)
            {
                bool isUsed = CaliType== ComparisonType.CP ? stn.Type == ComparisonType.TS : stn.Type == CaliType;
                if (stn.IsUsed && isUsed)
                {
                    if (markLoaded && !stn.IsModelLoaded)
                    { stn.IsModelLoaded = true; }// once opened, mark as read once
                    if (CaliType == ComparisonType.HF)
                    {
                        if (stn.Parameter != null && stn.OutputHF != null)
                        {
                            if (stn.OutputHF.IsOpened) { stn.OutputHF.Close(); }
                            if (stn.OutputHydHF != null && stn.OutputHydHF.IsOpened) { stn.OutputHydHF.Close(); }
                        }
                    }
                    else if (stn.Parameter != null && stn.Parameter.Output != null)
                    {
                        if (stn.Parameter.Output.IsOpened) { stn.Parameter.Output.Close(); }
                        if (stn.Parameter.ID == Parameters.VCTRWQ && model.Results.OutputWC != null && model.Results.OutputWC.IsOpened) { model.Results.OutputWC.Close(); }
                        if (CaliType== ComparisonType.FX && model.Results.OutputVel != null && model.Results.OutputVel.IsOpened) { model.Results.OutputVel.Close(); }
                    }
                    else if (stn.Parameter != null && stn.Parameter.Group == Group.Derived)
                    {
                        CloseDerivedThermalSources(model);
                    }
                }
            }
            // OutputWS is closed after the station loop, matching its unconditional open.
            if (model.Results.OutputWS != null && model.Results.OutputWS.IsOpened)
            {
                model.Results.OutputWS.Close();
            }

        }

        /// <summary>
        /// Loads observation data for each used station of the type and prepares its model result
        /// holder. notReadFiles[i] is true for a used station that was not served by an earlier
        /// export and so still needs model output read; CalibrationLoadModel reads that array. TB
        /// and TE return the last window chosen. A true AskToESC stops the loop, and a set
        /// Utilities.isEscape returns at once.
        /// </summary>
        private void LoadDataFiles(Model model, List<Station> stations, ComparisonType CaliType,
                                    out double TB, out double TE, out bool[] notReadFiles, double TBegin = -1, double TEnd = -1, bool isLine = false)
        {
            string strFile = "";
            bool isUsed;
            int ii = -1; Cell cell = null;
            double x, y;
            TB = TBegin; TE = TEnd;
            // Model output times; when they are null, no model result holder is created below.
            double[] times = model.Results.Times;
            notReadFiles = new bool[stations.Count];
            DateTime baseDate = model.JsonInputData.RunControl.Timing.BaseDate;
            var timing = model.JsonInputData.RunControl.Timing;

            foreach (Station stn in stations)
            {
                ii++;
                // Lets the window handle pending input so an escape can be seen between stations.
                Application.DoEvents();
                // UpdateFileName runs for every station, used or not, before the escape checks.
                stn.UpdateFileName(CaliType);
                if (Utilities.AskToESC("Loading Data"))
                    break;
                if (Utilities.isEscape)
                    return;

                // CP comparisons select TS stations.
                isUsed = CaliType == ComparisonType.CP ? stn.Type == ComparisonType.TS : stn.Type == CaliType;
                if (stn.IsUsed && isUsed)
                {
                    // strFile is built only here, and the check below reads it only when
                    // UseExistingModelExtraction is also true.
                    if (UseExistingModelExtraction)
                    {
                        strFile = Path.Combine(FolderEE.CheckFolder(Calib_Paths[3], "", true), stn.FileExport);
                    }
                    // VP stations never take results from an export; other types use one when the
                    // export file exists.
                    if ((stn.Type != ComparisonType.VP) && UseExistingModelExtraction && File.Exists(strFile))
                    {
                        stn.ReadExistingData(strFile, baseDate, -1, -1);
                        // IsLoadExported reports that the export was read, so both observation and
                        // model are complete. Otherwise the station is marked for reading from
                        // model output.
                        if (stn.IsLoadExported)
                        {
                            stn.IsDataLoaded = true;
                            stn.IsModelLoaded = true;
                        }
                        else if (!notReadFiles[ii])
                            notReadFiles[ii] = true;
                    }
                    else
                    {
                        // Every station that reaches this branch is marked for model output
                        // reading.
                        if (!notReadFiles[ii]) notReadFiles[ii] = true;

                        // VP model results come from the first grid cell whose outline contains
                        // the station's X and Y; cell keeps that value for the model step below.
                        if (stn.Type == ComparisonType.VP)
                        {
                            foreach (Cell cl in model.Grid.Cells)
                            {
                                x = stn.X; y = stn.Y;

                                if (cl.Contains(x, y, false))
                                {
                                    cell = cl;
                                    break;
                                }
                            }
                        }
                        // Cruise observations come from the shared Cruise, and only line plots
                        // copy Cruise.Data onto the station. Marking it loaded makes the
                        // observation block below skip it.
                        if (stn.Type == ComparisonType.CR)
                        {
                            Cruise.LoadObservationData(stn);
                            if (isLine) { stn.Data = Cruise.Data; }
                            stn.IsDataLoaded = true;
                        }

                        // Profiles already processed with another time offset must be read again
                        ForgetProfilesReadWithAnotherOffset(stn);

                        if (!stn.IsDataLoaded)
                        {
                            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix +
                                                            "Loading observation data for " + stn.Name);

                            // Window for observations. isEntireDataSeries forces -1, -1; otherwise
                            // an unset pair becomes the run's StartTime and EndTime. With TBegin
                            // and TEnd both -1 and a run from 0 to 30, observations load between 0
                            // and 30.
                            TB = TBegin;
                            TE = TEnd;
                            if (isEntireDataSeries)
                            { TB = -1; TE = -1; }
                            else if (!isEntireDataSeries && TB == -1 && TE == -1)
                            {
                                TB = timing.StartTime;
                                TE = timing.EndTime;
                            }

                            // VP profiles take VPTimeOffset; other types take TimeTol and the
                            // window.
                            if (stn.Type == ComparisonType.VP)
                            {
                                stn.LoadVeticalProfileData(model, TB, TE, VPTimeOffset);
                            }
                            else
                            {
                                stn.LoadObservationData(baseDate, TimeTol, TB, TE);
                            }
                            // Progress moves by the size of the station's data file.
                            MoveForward(stn.FileData);
                        }
                        // The flux polylines of an FX station are read once; IsFluxLoaded stops a
                        // second read.
                        if (!stn.IsFluxLoaded && stn.Type == ComparisonType.FX)
                        {
                            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Loading flux poly for " + stn.Name);
                            stn.LoadFluxPoly(baseDate);
                            MoveForward(stn.FileData);
                        }

                        // Decides whether model results are set up here. With an existing
                        // extraction, types other than VP and CR never load here. CR point plots
                        // load when IsCruiseLoaded is false. CR line plots load whenever Result is
                        // null, even if IsModelLoaded is set.
                        bool canLoadModel = !stn.IsModelLoaded;
                        if (UseExistingModelExtraction &&
                            CaliType != ComparisonType.VP &&
                            CaliType != ComparisonType.CR)
                        {
                            canLoadModel = false;
                        }
                        if (stn.Type == ComparisonType.CR && !isLine)
                        { canLoadModel = !stn.IsCruiseLoaded; }
                        else if ((stn.Type == ComparisonType.CR) && isLine && stn.Result == null)
                        { canLoadModel = true; }

                        // Without model times nothing is loaded for the station. The model window
                        // widens to StartTime and EndTime when isEntireModelSeries is set or both
                        // bounds are -1.
                        if (canLoadModel && times != null)
                        {
                            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Loading model result for " + stn.Name);
                            TB = TBegin;
                            TE = TEnd;
                            if (isEntireModelSeries || ((TB == -1) && (TE == -1)))
                            {
                                TB = timing.StartTime;
                                TE = timing.EndTime;
                            }
                            if (stn.Type == ComparisonType.VP)
                            {
                                // Uses the cell found for the station above.
                                stn.LoadModelResultVP(model, cell);
                                stn.IsModelLoaded = true;
                            }
                            else if (stn.Type == ComparisonType.CR && !isLine)
                            {
                                // isLine is false in this branch, so TypePlot is set to 2.
                                Cruise.TypePlot = isLine ? 1 : 2;
                                Cruise.LoadVPResult(stn.Parameter.ID, out stn.CruiseData, out stn.CruiseResult);
                                stn.IsCruiseLoaded = true;
                                stn.IsModelLoaded = true;
                            }
                            else if (stn.Type == ComparisonType.CR && isLine)
                            {
                                // Only ParID 3, 5 and 6 pass the station's class id to Cruise;
                                // every other ParID passes 0.
                                int clsId = (stn.ParID == 3) ||
                                            (stn.ParID == 5) ||
                                            (stn.ParID == 6) ? stn.ClsID : 0;
                                Cruise.ClsID = clsId;
                                Cruise.SubOpt = stn.SubOpt;
                                Cruise.DOCutoff = stn.DOCutoff;
                                Cruise.TypePlot = isLine ? 1 : 2;
                                Cruise.LoadTSResult(stn);
                                stn.Result = Cruise.Result;
                                stn.IsModelLoaded = true;
                            }
                            else if (stn.Type == ComparisonType.HF)
                            {
                                // HF stations get an empty series for their results here and are
                                // not marked loaded; LoadOutputHF handles them later.
                                stn.Result = new TimeSeriesData(baseDate);
                            }
                            else if (stn.Type == ComparisonType.TS || stn.Type == ComparisonType.CP)
                            {
                                // TS and CP stations also start from an empty series;
                                // CalibrationLoadModel later calls LoadModelResult for them at
                                // each time step.
                                stn.Result = new TimeSeriesData(baseDate);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads HF results for each used station that has a parameter and no results yet. The
        /// station type is not checked here, so the caller passes the list it wants. Times is
        /// passed by ref to every call, so each station's call sees the array the previous call
        /// left.
        /// </summary>
        private void LoadOutputHF(Model model, List<Station> stations, double TB, double TE, ref double[] Times, IFieldLayer lyr)
        {
            foreach (Station stn in stations)
            {
                if (stn.IsUsed && !stn.IsModelLoaded && stn.Parameter != null)
                {
                    // Escape checks come before each station's read.
                    if (Utilities.AskToESC("Loading Data"))
                        break;
                    if (Utilities.isEscape) { return; }
                    stn.LoadModelResultHF(lyr, model, TimeTol, TB, TE, ref Times);
                }
            }
        }

        /// <summary>
        /// Loads observations and model results for every used station of one comparison type.
        /// Outputs are opened first so their sizes feed the progress total, and LoadDataFiles then
        /// reads observations. Model results are read only when some station was not served by an
        /// earlier export. FX goes through LoadFluxTool, HF through LoadOutputHF, and TS or CP
        /// through the time loop below. Outputs are closed on every return, and stations are marked
        /// loaded unless the user escaped.
        /// </summary>
        public void CalibrationLoadModel(IViewLayerSource layers, Model model, List<Station> stations, ComparisonType CaliType,
                                         double TBegin = -1, double TEnd = -1, bool isLine = false)
        {
            Cursor.Current = Cursors.WaitCursor;
            ErrorMessage = "";
            bool isUsed = false;
            // A new inventory per call; OpenOuputFiles adds each station's data file to it, and
            // MoveForward reads sizes from it.
            fileList = new FileInventory(model.WorkPath);

            // True when an existing extraction supplies both observation and model data for this
            // type; VP and CR always read model data.
            bool extractedStationsAreComplete = UseExistingModelExtraction &&
                                                    CaliType != ComparisonType.VP &&
                                                    CaliType != ComparisonType.CR;

            OpenOuputFiles(model, stations, CaliType);

            string showtype = isShowtype ? EnumHelper.GetDescription(CaliType) + ": " : "";

            // Progress counts the bytes of the registered files, or one unit per station when
            // their total size is 0.
            IODiagnostic.Instance.Reset(fileList.TotalFileSize > 0 ? fileList.TotalFileSize : stations.Count);
            IODiagnostic.Instance.Prefix = showtype;
            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + "Loading observation data...");

            // Times are read here if not yet known; ReloadResult can force a second read below.
            if (model.Results.Times == null)
            { model.Results.ReadTimes(); }
            double[] ts = null;
            double[] times = model.Results.Times;
            var timing = model.JsonInputData.RunControl.Timing;

            // Clears any escape left by an earlier run so the loops below start fresh.
            Utilities.isEscape = false;

            bool[] notReadFiles = new bool[stations.Count];
            // CR loads reuse the kept Cruise, refreshed for this model, or create one; the track
            // station file is read when it exists.
            if (CaliType == ComparisonType.CR)
            {
                if (Cruise == null) { Cruise = new Cruise(model); }
                else { Cruise.UpdateModel(model); }
                Cruise.TypePlot = isLine ? 1 : 2;
                if (File.Exists(CalTrackStationFile))
                { Cruise.GetStation(CalTrackStationFile); }
            }

            // LoadDataFiles overwrites TB and TE with the last window it chose.
            double TB = TBegin, TE = TEnd;
            LoadDataFiles(model, stations, CaliType, out TB, out TE, out notReadFiles, TBegin, TEnd, isLine);

            int n = 0;
            bool isReadStation = false;
            // isReadStation is true when at least one station still needs model output read.
            for (int i = 0; i < stations.Count; i++)
            {
                if (notReadFiles[i])
                { isReadStation = true; break; }
            }

            // Every station was served by an earlier export, so outputs are closed and the
            // stations marked loaded.
            if (extractedStationsAreComplete && !isReadStation)
            {
                IODiagnostic.Instance.Done(); CloseOuputFiles(model, stations, CaliType); return;
            }


            // Without output times no model results can be read; the stations are left unmarked so
            // a later call tries again.
            if (times == null)
            {
                ErrorMessage = "No model output times are available, so no model results were loaded.";
                CloseOuputFiles(model, stations, CaliType, false);
                return;
            }

            n = times.Length;
            double[] ResultTimes = null;
            bool isFoundTimeStation = false;
            // Looks for a used station of this type that still has no model results.
            for (int i = 0; i < stations.Count; i++)
            {
                bool isUsedLocal = CaliType == ComparisonType.CP ? stations[i].Type == ComparisonType.TS : stations[i].Type == CaliType;
                if (stations[i].IsUsed && isUsedLocal && !stations[i].IsModelLoaded)
                {
                    isFoundTimeStation = true;
                    break;
                }
            }

            // With ReloadResult set, output times are read again and replace the local copy when
            // the read succeeds.
            if (isFoundTimeStation && ReloadResult)
            {
                model.Results.ReadTimes(isReadStation);
                if (model.Results.Times != null)
                {
                    times = model.Results.Times;
                    n = times.Length;
                }
            }
            // For HF, the number of result slots is the largest sample count over the configured
            // subsets. A subset's Duration is divided by 24 before being added to its JDate, and a
            // duration cut at the run's EndTime is multiplied back by 24. Samples are duration *
            // 60 / Interval, plus one. For example, JDate 10, Duration 48, EndTime 11 and Interval
            // 15 give a cut duration of 24 and 96 samples, so maxn becomes 97 if it was smaller.
            if (CaliType == ComparisonType.HF)
            {
                int maxn = n;
                for (int i = 0; i < model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Count; i++)
                {
                    double duration = model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[i].Duration;
                    if (model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[i].JDate + model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[i].Duration / 24f > timing.EndTime)
                    {
                        duration = (timing.EndTime - model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[i].JDate) * 24;
                    }
                    if (model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[i].Interval > 0.0 && duration * (60f / model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[i].Interval) > maxn)
                    {
                        maxn = (int)(duration * (60f / model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[i].Interval)) + 1;
                    }
                }
                n = maxn;
            }
            // An unset window or isEntireModelSeries widens TB and TE to the whole run.
            if (isEntireModelSeries || (TB == -1 && TE == -1))
            {
                TB = timing.StartTime; TE = timing.EndTime;
            }

            int total = n; //Number of total results
            // ResultTimes has one slot per model time, or per HF sample.
            ResultTimes = new double[n];

            double t = 0.0, t1 = 0.0;
            // A single carrier layer is shared by every model result read below.
            IFieldLayer lyr1 = layers.CreateCarrier(1);
            bool isUsedFX = false;
            double nt = 0;
            // Model outputs are read only when some station still needs them.
            if (isReadStation)
            {
                // FX stations go through LoadFluxTool with option 3, which picks each polyline's
                // dominant direction. forced is set so the outputs' time lists are cleared before
                // reading.
                if (CaliType == ComparisonType.FX)
                {
                    isUsedFX = false;
                    foreach (var stn in stations)
                    {
                        if (stn.IsUsed && stn.Type == ComparisonType.FX && !stn.IsModelLoaded)
                        { isUsedFX = true; break; }
                    }
                    if (isUsedFX)
                    {
                        string report;
                        // The flux report is not requested here, and the returned text is
                        // discarded.
                        LoadFluxTool(model, stations, 3, times, TB, TE, false, out report, -1, true);
                    }
                }
                else
                {
                    // TxB is the time index being read. It starts at 1 for HF and at 0 otherwise,
                    // where 0 means the start index has not been located yet.
                    nt = TB;
                    int TxB = CaliType == ComparisonType.HF ? 1 : 0;
                    if (TB == -1)
                        TB = timing.StartTime;
                    if (TE == -1)
                        TE = timing.EndTime;
                    int n1, n2;

                    // For TS and CP, total is the number of time indices between TB and TE as
                    // FindTime locates them.
                    if (CaliType != ComparisonType.HF)
                    {
                        n1 = model.Results.FindTime(times, TB);
                        n2 = model.Results.FindTime(times, TE);
                        total = n2 - n1;
                    }
                    else
                    {
                        // HF resets TB and TE to the run and spans all n slots.
                        TB = timing.StartTime;
                        TE = timing.EndTime;
                        n1 = 0; n2 = n; total = n;
                    }
                    bool hasTime = true;
                    Utilities.isEscape = false;
                    if (CaliType == ComparisonType.HF)
                    {
                        LoadOutputHF(model, stations, TB, TE, ref ResultTimes, lyr1);

                    }
                    else
                    {
                        // Each pass reads time index TxB for every used station and then advances
                        // TxB; the loop ends once the next time lies beyond TE.
                        while (hasTime)
                        {
                            foreach (var stn in stations)
                            {
                                // An escape sets hasTime false and leaves isEscape set, so
                                // CloseOuputFiles below does not mark stations as loaded.
                                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                                {
                                    total = TxB;
                                    TE = TxB - 1;
                                    hasTime = false;
                                    Utilities.isEscape = true;
                                }

                                isUsed = CaliType == ComparisonType.CP ? stn.Type == ComparisonType.TS : stn.Type == CaliType;
                                if (stn.IsUsed && isUsed)
                                {
                                    if (!stn.IsModelLoaded && stn.Parameter != null)
                                    {
                                        // These are the times of the station's own parameter
                                        // output. On the first pass TxB jumps to the index of TB
                                        // in those times, and n1 keeps it as the base for the
                                        // progress offset.
                                        ts = model.GetTimes(stn.Parameter.ID, false); // For show the correct order;
                                        if (TxB == 0)
                                        {
                                            n1 = model.Results.FindTime(ts, TB);
                                            TxB = n1;
                                        }
                                        // nt is the time at TxB, or TE + 1 once TxB has run past
                                        // the times, so the loop can end.
                                        if (ts != null && TxB < ts.Length && TxB < ResultTimes.Length && ResultTimes[TxB] <= TE)
                                        {
                                            nt = ts[TxB];
                                        }
                                        else
                                        {
                                            nt = TE + 1;
                                        }

                                        hasTime = nt <= TE || (TxB < total);
                                        if (ts != null && TxB < ts.Length)
                                        {
                                            if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;

                                            Application.DoEvents();
                                            t = ts[TxB];
                                            t1 = TxB < ts.Length - 1 ? ts[TxB + 1] : TB;

                                            // Progress is updated only while TxB - n1 is still
                                            // within total.
                                            if (TxB - n1 < total)
                                                IODiagnostic.Instance.UpdateProgress(
                                                    total, TxB - n1, nt, TE, true);

                                            // Only TS and CP stations read a value here, at time t
                                            // and index TxB.
                                            if (stn.Type == ComparisonType.TS || stn.Type == ComparisonType.CP)
                                            {
                                                stn.LoadModelResult(lyr1, model, TimeTol, t, TxB);
                                            }
                                        }
                                    }

                                    // hasTime is recomputed from the model times at TxB for every
                                    // used station, so the last station checked decides whether
                                    // another pass runs.
                                    if (TxB < times.Length && ResultTimes[TxB] <= TE)
                                    {
                                        nt = times[TxB];
                                    }
                                    else
                                    {
                                        nt = TE + 1;
                                    }

                                    hasTime = nt <= TE;
                                }
                            }
                            TxB++;
                        }
                    }
                }
            }
            // Escape leaves stations unmarked so they are read again next time.
            IODiagnostic.Instance.Done();
            CloseOuputFiles(model, stations, CaliType, !Utilities.isEscape);
        }

        /// <summary>
        /// Finds the grid cells that each flux polyline crosses. The line is sampled every tenth of
        /// the grid's smallest cell spacing, and at each sample a cell containing the point is
        /// looked for. When its ID differs from the previous cell found, it goes into CellList, and
        /// it and its four neighbours go into CellListRead. A 1000 m line on a grid with a 100 m
        /// minimum spacing gives samples every 10 m, 100 in all. Returns true when any polyline hit
        /// a cell.
        /// </summary>
        public bool GetCellinFluxPoly(Model model, List<Polyline3D> FluxPoly, out List<List<Cell>> CellList, out List<List<Cell>> CellListRead)
        {
            double Todist = 0;
            double TLine = 0;
            double dist = 0;
            double x = 0, y = 0;
            Cell c = null;
            bool InPoly = false;
            CellList = new List<List<Cell>>();
            CellListRead = new List<List<Cell>>();

            for (int j = 0; j < FluxPoly.Count; j++)
            {
                var pts = FluxPoly[j].DataPoints(2);
                TLine = FluxPoly[j].Length;
                dist = model.Grid.MinDxDy();
                List<Cell> cellList = new List<Cell>();
                List<Cell> cellListRead = new List<Cell>();
                Todist = 0;

                while (Todist < TLine)
                {
                    // PolySlider places x and y at distance Todist along the points.
                    Geometry.PolySlider(pts, Todist, ref x, ref y);
                    foreach (Cell cd in model.Grid.Cells)
                    {
                        if (cd.IsPointInside(x, y))
                        {
                            if (cd != null)
                            {
                                if ((c == null || cd.ID != c.ID))
                                {
                                    InPoly = true; cellList.Add(cd);
                                    cellListRead.Add(cd);

                                    if (cd.North != null)
                                    {
                                        cellListRead.Add(cd.North);
                                    }
                                    if (cd.East != null)
                                    {
                                        cellListRead.Add(cd.East);
                                    }
                                    if (cd.South != null)
                                    {
                                        cellListRead.Add(cd.South);
                                    }
                                    if (cd.West != null)
                                    {
                                        cellListRead.Add(cd.West);
                                    }
                                    c = cd;

                                    break;
                                }
                            }
                            c = cd;

                        }
                    }
                    Todist += dist * 0.1;
                }
                CellList.Add(cellList);
                // The read list drops repeats, since neighbouring cells share neighbours; CellList
                // only keeps consecutive repeats out, and the previous cell carries over from one
                // polyline to the next.
                CellListRead.Add(cellListRead.Distinct().ToList());

            }
            return InPoly;
        }

        /// <summary>
        /// Returns the cells whose outline crosses the segment from pt1 to pt2, in the order of
        /// Cells. Each intersecting cell whose ID differs from the previous intersecting one also
        /// adds itself and its existing neighbours to cListRead, which is not deduplicated here.
        /// </summary>
        public List<Cell> SelectByLine(List<Cell> Cells, Point3D pt1, Point3D pt2, out List<Cell> cListRead)
        {
            List<Cell> cList = new List<Cell>();
            double[] x = { pt1.X, pt2.X };
            double[] y = { pt1.Y, pt2.Y };
            double[] cx = new double[5];
            double[] cy = new double[5];
            Cell cPre = null;
            cListRead = new List<Cell>();

            foreach (Cell cd in Cells)
            {
                // Copies the four nodes into five points, repeating node 0 at the end (i % 4 wraps
                // 4 to 0), so the outline is closed for the intersection test.
                for (int i = 0; i < 5; i++)
                {
                    cx[i] = cd.Nodes[i % 4].Item1;
                    cy[i] = cd.Nodes[i % 4].Item2;
                }
                if (Geometry.LinesIntersect(x, y, cx, cy))
                {
                    cList.Add(cd);
                    if (cd != null)
                    {
                        if ((cPre == null || cd.ID != cPre.ID))
                        {
                            cList.Add(cd);
                            cListRead.Add(cd);

                            if (cd.North != null)
                            {
                                cListRead.Add(cd.North);
                            }
                            if (cd.East != null)
                            {
                                cListRead.Add(cd.East);
                            }
                            if (cd.South != null)
                            {
                                cListRead.Add(cd.South);
                            }
                            if (cd.West != null)
                            {
                                cListRead.Add(cd.West);
                            }
                            cPre = cd;
                            continue;
                        }
                    }
                    cPre = cd;
                }
            }
            return cList;
        }

        /// <summary>
        /// True when any cell of any level boundary group has the same column and row as cell; a
        /// null cell returns false. Each call scans every group and cell.
        /// </summary>
        public bool IsBcGroupLevel(List<OpenBcGroup> BcGroupLevel, Cell cell)
        {
            if (cell == null) { return false; }
            foreach (OpenBcGroup bc in BcGroupLevel)
            {
                foreach (BcLevelCell c in bc.Cells)
                {
                    if ((c.Options.column_idx) == cell.Col &&
                        (c.Options.row_idx) == cell.Row)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Flux Tool
        /// </summary>
        public void LoadFluxTool(Model model, List<Station> stations, int fluxOpt, double[] times, double TB, double TE, bool isreport, out string report,
            int ilyr = -1, bool forced = false)
        {
            // Computes, at every model time between TB and TE, the water flow across the E/W and
            // N/S faces of the cells that each pending FX polyline crosses. For WC or WQ
            // parameters it also computes mass flux and flow-weighted concentration. Results are
            // bound to each station's FluxData according to fluxOpt, and with isreport set a text
            // report of the last step is built. Outputs opened here are closed again; those that
            // were already open are left open.
            Cursor.Current = Cursors.WaitCursor;
            float[,] flux_ew; float[,] flux_ns;
            float[,] absflux_ew; float[,] absflux_ns;
            double[] facedepth_ew;
            double[] facedepth_ns;
            float[] faceinfo_ew; float[] faceinfo_ns;
            double[,] mflux_ew; double[,] mflux_ns;
            double[,] avgconc_ew; double[,] avgconc_ns;

            double area = 0;
            double mm = 0;
            double val = 0;
            float velVal = 0;
            float vc_val = 0;
            float conc = 0;
            double tmp=0, len=0, hei=0, grid = 0;
            double BotLvl = 0;
            int n = 0;
            int kc = model.Grid.KC;
            double[] dz = new double[kc];
            double tnx, tny;
            int idE, idW, idN, idS;
            report = "";
            OutputWC oWC = model.Results.OutputWC;
            OutputWS oWS = model.Results.OutputWS;
            OutputVel oVel = model.Results.OutputVel;
            OutputWQ oWQ = model.Results.OutputWQ;

            // Velocity output is required; without it the method returns with an empty report and
            // no station changes.
            if (oVel == null) return;
            // Records which outputs were already open so only those opened here are closed later.
            // A missing output counts as open, so it is never opened or closed.
            bool[] isOpens = new bool[] { oWS != null ? oWS.IsOpened : true, oWC != null ? oWC.IsOpened : true,
                                          oVel != null ? oVel.IsOpened : true, oWQ != null ? oWQ.IsOpened : true };

            if (!isOpens[0]) { oWS.Open(); }
            if (!isOpens[1]) { oWC.Open(); }
            if (!isOpens[2]) { oVel.Open(); }
            var timing = model.JsonInputData.RunControl.Timing;
            var baseDate = timing.BaseDate;
            if (!isOpens[3]) { (oWQ).Open(); }

            // forced sets the outputs' Times to null before the times are read.
            if (forced)
            {
                if (oWC != null)
                    oWC.Times = null;
                if (oVel != null)
                    oVel.Times = null;
                if (oWQ != null)
                    oWQ.Times = null;
            }
            if (model.Results.Times == null)
                model.Results.ReadTimes(forced);

            string strUnit2 = "m^3/s";
            string strUnit3 = "m";
            List<Polyline3D> polygons = new List<Polyline3D>();
            List<Parameter.Parameter> PPar = new List<Parameter.Parameter>();
            List<List<Cell>> cellListPolygons = new List<List<Cell>>();
            List<List<Cell>> cellListPolygonsRead = new List<List<Cell>>();

            try
            {
                bool isInPolygons = false;
                List<int> listCls = new List<int>();
                // Flattens every polyline of each pending FX station into one list. PPar and
                // listCls are kept parallel to it, so index p names the polyline, its parameter
                // and its class.
                foreach (Station stn in stations)
                {
                    if (stn.IsUsed && stn.Type == ComparisonType.FX && !stn.IsModelLoaded && stn.FluxPoly != null)
                    {
                        for (int i = 0; i < stn.FluxPoly.Count; i++)
                        {
                            polygons.Add(stn.FluxPoly[i]);
                            PPar.Add(stn.Parameter);
                            int id = (int)stn.VarID;
                            if (id > 1700 && id <= 1765) // to read lygr 1 only for Biota parameters
                                listCls.Add(1);
                            else
                                listCls.Add(stn.ClsID);
                        }
                    }
                }
                IODiagnostic.Instance.SetText(
                    "Determining the Cell List.");
                // Cell lists are built per polyline in the same order.
                isInPolygons = GetCellinFluxPoly(model, polygons, out cellListPolygons, out cellListPolygonsRead);
                if (!isInPolygons)
                {
                    LimitedLogger.Log("Error: Bad transect file. Could not found any cells!");
                    return;
                }
                bool isInWater = false;
                // total counts the time indices from TB to TE inclusive; indices 10 to 19 give 10
                // steps.
                int n1 = model.Results.TimeIndex(TB);
                int n2 = model.Results.TimeIndex(TE);
                int total = n2 - n1 + 1;
                // Per-step results are indexed [step, polyline]. Face depths and face counts are
                // per polyline and reset each step, so after the loop they describe the last step
                // processed.
                flux_ew = new float[total, polygons.Count]; flux_ns = new float[total, polygons.Count];
                absflux_ew = new float[total, polygons.Count]; absflux_ns = new float[total, polygons.Count];
                facedepth_ew = new double[polygons.Count]; facedepth_ns = new double[polygons.Count];
                faceinfo_ew = new float[polygons.Count]; faceinfo_ns = new float[polygons.Count];
                mflux_ew = new double[total, polygons.Count]; mflux_ns = new double[total, polygons.Count];
                avgconc_ew = new double[total, polygons.Count]; avgconc_ns = new double[total, polygons.Count];

                Parameter.Parameter par = null;
                Utilities.isEscape = false;
                IODiagnostic.Instance.Reset(total);
                for (int k = 0; k < total; k++)
                {
                    // Steps whose time lies outside TB to TE, or beyond the times array, are
                    // skipped and keep zeros.
                    if (k + n1 < times.Length && MathHelpers.IsBetween(times[k + n1], TB, TE))
                    {
                        // Escape ends the time loop; the binding below still runs on what was
                        // computed.
                        if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) { k--; break; }
                        IODiagnostic.Instance.UpdateProgress(total, k,
                            times[k + n1], times[total - 1], true);

                        IODiagnostic.Instance.MoveForward(k);

                        for (int p = 0; p < polygons.Count; p++)
                        {
                            if (polygons[p] != null)
                            {
                                par = PPar[p];
                                // n is the zero-based class to read. A class id of 0 gives -1, and
                                // the concentration code then sums all classes instead.
                                n = listCls[p] - 1;
                                if (par != null)
                                {
                                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;

                                    List<Cell> cd = cellListPolygons[p];

                                    // index holds the zero-based IDs of the cells to read. Depth,
                                    // concentration and velocity arrays come back in this order,
                                    // so a cell's position is found with IndexOf on it.
                                    int[] index = new int[cellListPolygonsRead[p].Count];
                                    // A polyline with no cells is skipped for this step.
                                    if (cellListPolygonsRead[p].Count < 1) continue;
                                    for (int i = 0; i < cellListPolygonsRead[p].Count; i++)
                                    {
                                        index[i] = (int)cellListPolygonsRead[p][i].ID - 1;
                                    }
                                    flux_ew[k, p] = 0; flux_ns[k, p] = 0;
                                    absflux_ew[k, p] = 0; absflux_ns[k, p] = 0;
                                    facedepth_ew[p] = 0; facedepth_ns[p] = 0;
                                    faceinfo_ew[p] = 0; faceinfo_ns[p] = 0;
                                    mflux_ew[k, p] = 0; mflux_ns[k, p] = 0;
                                    avgconc_ew[k, p] = 0; avgconc_ns[k, p] = 0;

                                    // A null depth read returns at once, before the outputs are
                                    // closed and before any station gets FluxData.
                                    float[] depth = (oWS).ReadCellData(k + n1, index);
                                    if (depth == null) return;
                                    // A concentration output from WC or WQ makes this a mass
                                    // parameter, which adds mass flux and average concentration.
                                    bool isMass = (par.Output is OutputWC || par.Output is OutputWQ);
                                    // data is indexed [class][position in index][layer].
                                    float[][][] data = par.GetCellValues(times[k + n1], k, index);

                                    // vel is indexed [component][position in index][layer];
                                    // component 0 is used for E/W faces and component 1 for N/S
                                    // faces.
                                    float[][][] vel = oVel.ReadVelocities_UnRotated(Parameters.VEL, k + n1, index);//Always read from the velocity output (VEL, as OutputVel registers it)
                                    int indexOfCell = 0;
                                    area = 0;

                                    // E/W pass: each transect cell adds its west face. A cell
                                    // whose west neighbour is also on the transect is skipped, so
                                    // along an east-west run only the westernmost cell
                                    // contributes.
                                    foreach (Cell cv in cd)
                                    {
                                        if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;
                                        // Each transect cell and its neighbours were put into the
                                        // read list together, so these lookups find them; a
                                        // missing neighbour gives -1.
                                        indexOfCell = index.ToList().IndexOf(cv.ID - 1);
                                        idN = cv.North == null ? -1 : index.ToList().IndexOf(cv.North.ID - 1);
                                        idS = cv.South == null ? -1 : index.ToList().IndexOf(cv.South.ID - 1);
                                        idE = cv.East == null ? -1 : index.ToList().IndexOf(cv.East.ID - 1);
                                        idW = cv.West == null ? -1 : index.ToList().IndexOf(cv.West.ID - 1);

                                        isInWater = false;
                                        foreach (Cell clv in cd)
                                        {
                                            if (cv.West != null && clv.ID == cv.West.ID)
                                            {
                                                isInWater = true; break;
                                            }
                                        }
                                        if (!isInWater)
                                        {
                                            // Defaults for a cell without a west neighbour: its
                                            // own depth, its DY as face width and its own layer
                                            // fractions.
                                            BotLvl = depth[indexOfCell];
                                            grid = cv.DY;
                                            for (int j = 0; j < model.Grid.KC; j++)
                                                dz[j] = model.Grid.DZCK(cv.ID - 1, j);

                                            // With a west neighbour, the face uses averaged widths
                                            // and a face depth built from both cells.
                                            if (cv.West != null)
                                            {
                                                Cell cw = cv.West;
                                                Cell cs = cv.South;
                                                tnx = (cv.DX + cw.DX) * 0.5; tny = (cv.DY + cw.DY) * 0.5;
                                                len = 0.5 * (cv.DX + (cs == null ? 0 : cs.DX));
                                                hei = 0.5 * (cv.DY + (cs == null ? 0 : cs.DY));
                                                double a1 = cv.DX * cv.DY;
                                                double a2 = cw.DX * cw.DY;
                                                double a = tnx * tny;
                                                if (cw.KL == cv.KL)
                                                {
                                                    // Equal bottom layers: the face depth is an
                                                    // area-weighted sum divided by the averaged area,
                                                    // times 0.5. With a1 = a2 = a = 100 and depths 4 and
                                                    // 6, BotLvl = 0.5 * (400 + 600) / 100 = 5.
                                                    BotLvl = 0.5 * (a1 * BotLvl + a2 * depth[idW]) / a;
                                                }
                                                else if (cw.KL > cv.KL)
                                                {
                                                    // The west neighbour's bottom layer index is higher.
                                                    // The face depth is the larger of half this cell's
                                                    // depth times the fraction of layer cw.KL-1, and the
                                                    // west depth scaled by 1 + 0.1 times that fraction.
                                                    // The layer fractions from cw.KL-1 upward are then
                                                    // rescaled to sum to 1, so three layers of 0.25 each
                                                    // become 1/3.
                                                    mm = depth[indexOfCell] * model.Grid.DZCK(cv.ID - 1, cw.KL - 1);
                                                    BotLvl = 0.5 * mm;

                                                    mm = depth[idW] * (1 + model.Grid.DZCK(cv.ID - 1, cw.KL - 1) * 0.1);
                                                    BotLvl = Math.Max(BotLvl, mm);
                                                    val = 0.0;
                                                    dz = new double[kc];
                                                    for (int j = cw.KL - 1; j < kc; j++) { dz[j] = model.Grid.DZCK(cv.ID - 1, j); val += dz[j]; }
                                                    if (val > 0) for (int j = cw.KL - 1; j < kc; j++) { dz[j] = dz[j] / val; } //convert
                                                }
                                                else if (cw.KL < cv.KL)
                                                {
                                                    // The west neighbour's bottom layer index is lower:
                                                    // the same rule with the cells swapped, using the
                                                    // west cell's layer fraction, while dz keeps this
                                                    // cell's fractions.
                                                    mm = depth[idW] * model.Grid.DZCK(cw.ID - 1, cv.KL - 1);
                                                    BotLvl = 0.5 * mm;
                                                    mm = depth[indexOfCell] * (1 + model.Grid.DZCK(cw.ID - 1, cv.KL - 1) * 0.1);
                                                    BotLvl = Math.Max(BotLvl, mm);
                                                }

                                                // The face width becomes the averaged DY.
                                                grid = tny;
                                            }

                                            tmp = 0;
                                            // Flow through the face is velocity times width times
                                            // layer fraction times face depth, summed from the top
                                            // layer down to this cell's bottom layer. A uniform
                                            // velocity of 0.5, width 100, fractions summing to 1
                                            // and depth 5 give 250.
                                            for (int j = model.Grid.KC - 1; j >= cv.KL - 1; j--) { tmp += vel[0][indexOfCell][j] * grid * dz[j] * BotLvl; }
                                            // velVal is the depth-weighted velocity, or one
                                            // layer's value when ilyr is set. Only its sign is
                                            // used, to choose the cell that concentration is taken
                                            // from.
                                            if (ilyr < 0)
                                            {
                                                velVal = 0;
                                                for (int j = cv.KL - 1; j < model.Grid.KC; j++) { velVal += vel[0][indexOfCell][j] * model.Grid.DZCK(cv.ID - 1, j); }
                                            }
                                            else
                                            {
                                                velVal = vel[0][indexOfCell][ilyr];
                                            }

                                            // Sums are per polyline for this step; the face count
                                            // later turns the depth sum into a mean.
                                            facedepth_ew[p] += BotLvl;
                                            flux_ew[k, p] += (float)tmp;
                                            absflux_ew[k, p] += (float)Math.Abs(tmp);
                                            faceinfo_ew[p]++;

                                            if (isMass)
                                            {
                                                vc_val = 0;
                                                // Positive flow takes concentration from the west
                                                // cell unless it is a level boundary cell, and then
                                                // from this cell unless this cell is one; otherwise
                                                // concentration stays 0. Concentration is a
                                                // layer-fraction-weighted sum, taken over all
                                                // classes when the class id is 0.
                                                if (velVal > 0)
                                                {
                                                    if (cv.West != null && !IsBcGroupLevel(model.BoundaryConditionRepository.BcGroupLevel, cv.West))
                                                    {
                                                        for (int j = cv.West.KL - 1; j < model.Grid.KC; j++)
                                                        {
                                                            conc = 0;
                                                            if (listCls[p] == 0)
                                                            {
                                                                for (int i = 0; i < par.Classes; i++)
                                                                    conc += data[i][idW][j];
                                                            }
                                                            else
                                                                conc = data[n][idW][j];

                                                            vc_val += conc * model.Grid.DZCK(cv.West.ID - 1, j);
                                                        }
                                                    }
                                                    else if (!IsBcGroupLevel(model.BoundaryConditionRepository.BcGroupLevel, cv))
                                                    {
                                                        for (int j = cv.KL - 1; j < model.Grid.KC; j++)
                                                        {
                                                            conc = 0;
                                                            if (listCls[p] == 0)
                                                            {
                                                                for (int i = 0; i < par.Classes; i++)
                                                                    conc += data[i][indexOfCell][j];
                                                            }
                                                            else
                                                                conc = data[n][indexOfCell][j];

                                                            vc_val += conc * model.Grid.DZCK((int)(cv.ID - 1), j);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Zero or negative flow takes this cell's
                                                    // concentration unless the east neighbour is a level
                                                    // boundary cell; IsBcGroupLevel returns false for a
                                                    // null neighbour.
                                                    if (!IsBcGroupLevel(model.BoundaryConditionRepository.BcGroupLevel, cv.East))
                                                    {
                                                        for (int j = cv.KL - 1; j < model.Grid.KC; j++)
                                                        {
                                                            conc = 0;
                                                            if (listCls[p] == 0)
                                                            {
                                                                for (int i = 0; i < par.Classes; i++)
                                                                    conc += data[i][indexOfCell][j];
                                                            }
                                                            else if (n >= 0 && n < par.Classes)
                                                                conc = data[n][indexOfCell][j];

                                                            vc_val += conc * model.Grid.DZCK((int)(cv.ID - 1), j);
                                                        }
                                                    }
                                                }
                                                // Negative concentration is clamped to 0.
                                                if (vc_val < 0) { vc_val = 0; }
                                                // Mass flux is concentration times signed flow.
                                                // Average concentration is weighted by absolute
                                                // flow, with area summing that weight. Faces with
                                                // flows 100 and -50 and concentrations 2 and 4 give
                                                // mass flux 0 and an average of (200 + 200) / 150 =
                                                // 2.667.
                                                mflux_ew[k, p] += vc_val * tmp;
                                                avgconc_ew[k, p] += vc_val * Math.Abs(tmp);
                                                area += Math.Abs(tmp);
                                            }
                                        }
                                    }
                                    // Face depth becomes a mean over the faces, and average
                                    // concentration is divided by the flow weight when that weight
                                    // is positive.
                                    if (faceinfo_ew[p] > 0)
                                    {
                                        facedepth_ew[p] /= faceinfo_ew[p];
                                        if (isMass)
                                        {
                                            if (area > 0)
                                                avgconc_ew[k, p] /= area;
                                        }
                                    }

                                    // The N/S pass mirrors the E/W pass with the south neighbour,
                                    // DX as face width and velocity component 1. A cell whose
                                    // south neighbour is also on the transect is skipped.
                                    area = 0;
                                    indexOfCell = 0;
                                    foreach (Cell cv in cd)
                                    {
                                        indexOfCell = index.ToList().IndexOf(cv.ID - 1);
                                        idN = cv.North == null ? -1 : index.ToList().IndexOf(cv.North.ID - 1);
                                        idS = cv.South == null ? -1 : index.ToList().IndexOf(cv.South.ID - 1);
                                        idE = cv.East == null ? -1 : index.ToList().IndexOf(cv.East.ID - 1);
                                        idW = cv.West == null ? -1 : index.ToList().IndexOf(cv.West.ID - 1);

                                        isInWater = false;
                                        foreach (Cell clv in cd)
                                        {
                                            if (cv.South != null && clv.ID == cv.South.ID)
                                            {
                                                isInWater = true; break;
                                            }
                                        }
                                        if (!isInWater)
                                        {
                                            BotLvl = depth[indexOfCell];
                                            grid = cv.DX;
                                            for (int j = 0; j < kc; j++)
                                                dz[j] = model.Grid.DZCK(cv.ID - 1, j);
                                            if (cv.South != null)
                                            {
                                                //Depends on the face direction to using the layer data
                                                Cell cw = cv.West;
                                                Cell cs = cv.South;
                                                tnx = (cv.DX + (cw == null ? 0 : cw.DX)) * 0.5; tny = (cv.DY + (cw == null ? 0 : cw.DY)) * 0.5;
                                                len = 0.5 * (cv.DX + cs.DX);
                                                hei = 0.5 * (cv.DY + cs.DY);
                                                double a1 = cv.DX * cv.DY;
                                                double a2 = cs.DX * cs.DY;
                                                // Here the averaged area comes from this cell and
                                                // its south neighbour.
                                                double a = len * hei;
                                                if (cs.KL == cv.KL)
                                                {
                                                    // Equal bottom layers: an area-weighted sum of both
                                                    // depths, as in the E/W pass.
                                                    BotLvl = 0.5 * (a1 * BotLvl + a2 * depth[idS]) / a;
                                                }
                                                else if (cs.KL > cv.KL)
                                                {
                                                    // The same bottom layer rules as the E/W pass, using
                                                    // the south neighbour.
                                                    val = depth[indexOfCell] * model.Grid.DZCK(cv.ID - 1, cs.KL - 1);
                                                    BotLvl = 0.5 * val;

                                                    val = depth[idS] * (1 + model.Grid.DZCK(cv.ID - 1, cs.KL - 1) * 0.1);
                                                    BotLvl = Math.Max(BotLvl, val);
                                                    val = 0.0;
                                                    dz = new double[kc];
                                                    for (int j = cs.KL - 1; j < kc; j++) { dz[j] = model.Grid.DZCK(cv.ID - 1, j); val += dz[j]; }
                                                    if (val > 0) for (int j = cs.KL - 1; j < kc; j++) { dz[j] = dz[j] / val; } //convert
                                                }
                                                else if (cs.KL < cv.KL)
                                                {
                                                    val = depth[idS] * model.Grid.DZCK(cs.ID - 1, cv.KL - 1);
                                                    BotLvl = 0.5 * val;
                                                    val = depth[indexOfCell] * (1 + model.Grid.DZCK(cs.ID - 1, cv.KL - 1) * 0.1);
                                                    BotLvl = Math.Max(BotLvl, val);
                                                }
                                            }

                                            tmp = 0;
                                            // Flow through the south face, summed as in the E/W
                                            // pass but with velocity component 1.
                                            for (int j = model.Grid.KC - 1; j >= cv.KL - 1; j--) { tmp += vel[1][indexOfCell][j] * grid * dz[j] * BotLvl; }
                                            if (ilyr < 0)
                                            {
                                                velVal = 0;
                                                for (int j = cv.KL - 1; j < model.Grid.KC; j++) { velVal += vel[1][indexOfCell][j] * model.Grid.DZCK(cv.ID - 1, j); }
                                            }
                                            else
                                            {
                                                velVal = vel[1][indexOfCell][ilyr];
                                            }

                                            facedepth_ns[p] += BotLvl;
                                            flux_ns[k, p] += (float)tmp;
                                            absflux_ns[k, p] += (float)Math.Abs(tmp);
                                            faceinfo_ns[p]++;

                                            if (isMass)
                                            {
                                                vc_val = 0;
                                                // Positive flow reads from the south cell first.
                                                // Otherwise this cell's concentration is used only
                                                // when the north neighbour exists and is not a level
                                                // boundary cell.
                                                if (velVal > 0)
                                                {
                                                    if (cv.South != null && !IsBcGroupLevel(model.BoundaryConditionRepository.BcGroupLevel, cv.South))
                                                    {
                                                        for (int j = cv.South.KL - 1; j < model.Grid.KC; j++)
                                                        {
                                                            conc = 0;
                                                            if (listCls[p] == 0)
                                                            {
                                                                for (int i = 0; i < par.Classes; i++)
                                                                    conc += data[i][idS][j];
                                                            }
                                                            else
                                                                conc = data[n][idS][j];

                                                            vc_val += conc * model.Grid.DZCK(cv.South.ID - 1, j);
                                                        }
                                                    }
                                                    else if (!IsBcGroupLevel(model.BoundaryConditionRepository.BcGroupLevel, cv))
                                                    {
                                                        for (int j = cv.KL - 1; j < model.Grid.KC; j++)
                                                        {
                                                            conc = 0;
                                                            if (listCls[p] == 0)
                                                            {
                                                                for (int i = 0; i < par.Classes; i++)
                                                                    conc += data[i][indexOfCell][j];
                                                            }
                                                            else
                                                                conc = data[n][indexOfCell][j];

                                                            vc_val += conc * model.Grid.DZCK((int)(cv.ID - 1), j);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (cv.North != null && !IsBcGroupLevel(model.BoundaryConditionRepository.BcGroupLevel, cv.North))
                                                    {
                                                        for (int j = cv.KL - 1; j < model.Grid.KC; j++)
                                                        {
                                                            conc = 0;
                                                            if (listCls[p] == 0)
                                                            {
                                                                for (int i = 0; i < par.Classes; i++)
                                                                    conc += data[i][indexOfCell][j];
                                                            }
                                                            else if (n >= 0 && n < par.Classes)
                                                                conc = data[n][indexOfCell][j];

                                                            vc_val += conc * model.Grid.DZCK((int)(cv.ID - 1), j);
                                                        }
                                                    }
                                                }
                                                if (vc_val < 0) { vc_val = 0; }
                                                mflux_ns[k, p] += vc_val * tmp;
                                                avgconc_ns[k, p] += vc_val * Math.Abs(tmp);
                                                area += Math.Abs(tmp);
                                            }
                                        }
                                    }

                                    if (faceinfo_ns[p] > 0)
                                    {
                                        facedepth_ns[p] /= faceinfo_ns[p];
                                        if (isMass)
                                        {
                                            if (area != 0)
                                                avgconc_ns[k, p] /= area;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Only outputs opened at the start of this method are closed.
                if (!isOpens[0]) { (oWS).Close(); }
                if (!isOpens[1]) { oWC.Close(); }
                if (!isOpens[2]) { oVel.Close(); }
                if (!isOpens[3]) { oWQ.Close(); }
                IODiagnostic.Instance.Done();
                // n walks the polylines again in the order they were collected. The station filter
                // matches the collecting loop, so n lines up with p.
                n = -1;
                foreach (Station stn in stations)
                {
                    if (stn.IsUsed && stn.Type == ComparisonType.FX && !stn.IsModelLoaded && stn.FluxPoly != null)
                    {
                        IODiagnostic.Instance.SetText(
                            "Station: " + stn.Name + ", Binding data to series...");
                        // Any earlier FluxData of the station is replaced.
                        stn.FluxData = new List<TimeSeriesData>();
                        bool isMass = stn.Parameter.Output is OutputWC || stn.Parameter.Output is OutputWQ;
                        for (int i = 0; i < stn.FluxPoly.Count; i++)
                        {
                            n++;
                            // Three series are made per polyline; ts2 and ts3 are filled only for
                            // mass parameters.
                            TimeSeriesData ts1 = new TimeSeriesData(baseDate);
                            TimeSeriesData ts2 = new TimeSeriesData(baseDate);
                            TimeSeriesData ts3 = new TimeSeriesData(baseDate);
                            if (stn.FluxPoly[i] != null)
                            {
                                // sum and fsum total the absolute E/W and N/S flow over the
                                // window. When fluxOpt is not 0, 1 or 2, the larger total decides
                                // the direction, so sum 300 and fsum 500 pick N/S.
                                double fsum = 0;
                                double sum = 0;
                                int jj = n1;
                                for (int k = 0; k < flux_ns.GetLength(0); k++)
                                {
                                    jj = k + n1;
                                    if (jj < times.Length && MathHelpers.IsBetween(times[jj], TB, TE))
                                    {
                                        sum += Math.Abs(flux_ew[k, n]);
                                        fsum += Math.Abs(flux_ns[k, n]);
                                    }
                                }
                                for (int k = 0; k < flux_ns.GetLength(0); k++)
                                {
                                    jj = k + n1;
                                    if (jj < times.Length && MathHelpers.IsBetween(times[jj], TB, TE))
                                    {
                                        // fluxOpt 0 gives total absolute flow, signed mass flux
                                        // over both directions and the mean of the two average
                                        // concentrations; 1 gives E/W only and 2 gives N/S only.
                                        if (fluxOpt == 0)
                                        {
                                            ts1.AddPoint(times[jj], (float)(absflux_ns[k, n] + absflux_ew[k, n]));
                                            if (isMass)
                                            {
                                                ts2.AddPoint(times[jj], (float)(mflux_ns[k, n] + mflux_ew[k, n]));
                                                ts3.AddPoint(times[jj], (float)(avgconc_ew[k, n] + avgconc_ns[k, n]) / 2);
                                            }
                                        }
                                        else if (fluxOpt == 1)
                                        {
                                            ts1.AddPoint(times[jj], (float)flux_ew[k, n]);
                                            if (isMass)
                                            {
                                                ts2.AddPoint(times[jj], (float)mflux_ew[k, n]);
                                                ts3.AddPoint(times[jj], (float)avgconc_ew[k, n]);
                                            }
                                        }
                                        else if (fluxOpt == 2)
                                        {
                                            ts1.AddPoint(times[jj], (float)flux_ns[k, n]);
                                            if (isMass)
                                            {
                                                ts2.AddPoint(times[jj], (float)mflux_ns[k, n]);
                                                ts3.AddPoint(times[jj], (float)avgconc_ns[k, n]);
                                            }
                                        }
                                        else
                                        {
                                            if (fsum > sum)
                                            {
                                                ts1.AddPoint(times[jj], flux_ns[k, n]);
                                            }
                                            else
                                            {
                                                ts1.AddPoint(times[jj], flux_ew[k, n]);
                                            }
                                            if (isMass)
                                            {
                                                if (fsum > sum)
                                                {
                                                    ts2.AddPoint(times[jj], mflux_ns[k, n]);
                                                    ts3.AddPoint(times[jj], avgconc_ns[k, n]);
                                                }
                                                else
                                                {
                                                    ts2.AddPoint(times[jj], mflux_ew[k, n]);
                                                    ts3.AddPoint(times[jj], avgconc_ew[k, n]);
                                                }
                                            }
                                        }
                                    }
                                }
                                ts1.Name = stn.FluxPoly[i].Name;
                                // Type 0 is flow, 1 is mass flux and 2 is concentration;
                                // ComparedFlux looks for Type 1.
                                ts2.Type = 0; //m^3/s
                                // The flow series name ends with the direction used.
                                if (fluxOpt == 0)
                                {
                                    ts1.Name += ", Total Flow";
                                }
                                else if (fluxOpt == 1)
                                {
                                    ts1.Name += ", E/W Flow";
                                }
                                else if (fluxOpt == 2)
                                {
                                    ts1.Name += ", N/S Flow";
                                }
                                else
                                {
                                    if (fsum > sum)
                                        ts1.Name += ", N/S Flow";
                                    else
                                        ts1.Name += ", E/W Flow";
                                }

                                if (isMass)
                                {
                                    ts2.Name = stn.FluxPoly[i].Name;
                                    ts2.Name += ", Mass Flux (g/s)";
                                    ts2.Type = 1; //gs
                                    ts3.Name = stn.FluxPoly[i].Name;
                                    ts3.Name += ", Average Conc";
                                    ts3.Type = 2; //mg/L
                                }
                                stn.FluxData.Add(ts1);
                                // Mass and concentration series are added only while FluxData has
                                // fewer than three entries. So only the first polyline of a mass
                                // station adds them, and later polylines add only their flow
                                // series.
                                if (isMass && stn.FluxData.Count < 3)
                                {
                                    stn.FluxData.Add(ts2);
                                    stn.FluxData.Add(ts3);
                                }
                            }
                        }
                        // Both flags are set even when all of the station's polylines were null.
                        stn.IsFluxLoaded = true;
                        stn.IsModelLoaded = true;
                    }
                }
                // The report covers only the last step, total - 1, for each polyline whose time
                // lies inside the window. Net Flux adds the absolute signed flows of both
                // directions, and Total Abs adds their absolute sums.
                if (isreport)
                {
                    report = model.RunTitle + "\r";
                    int k = total - 1;
                    for (int p = 0; p < polygons.Count; p++)
                    {
                        if (polygons[p] != null && k + n1 < times.Length && MathHelpers.IsBetween(times[k + n1], TB, TE))
                        {
                            report += string.Format("\tTime: {0}\t", times[k + n1]);
                            report += "\t\t" + (ilyr < 0 ? "Depth Averaged" : "Layer: " + ilyr);
                            report += "\r\r";
                            report += @"**Water Flux - Sign Convention: (+) North/East, (-) South/West" + "\r";
                            report += string.Format("  EW Flux:  \t{0:F3}\t ({1})\t\t# EW Faces:\t{2}\r\r", flux_ew[k, p], strUnit2, faceinfo_ew[p]);
                            report += string.Format("  EW Abs:   \t{0:F3}\t ({1})\t\t# NS Faces:\t{2}\r\r", absflux_ew[k, p], strUnit2, faceinfo_ns[p]);
                            report += string.Format("  NS Flux:  \t{0:F3}\t ({1})\r", flux_ns[k, p], strUnit2);
                            report += string.Format("  NS  Abs:  \t{0:F3}\t ({1})\r\r", absflux_ns[k, p], strUnit2);
                            report += string.Format("  Net Flux: \t{0:F3}\t ({1})\r", Math.Abs(flux_ns[k, p]) + Math.Abs(flux_ew[k, p]), strUnit2);
                            report += string.Format("  Total Abs: \t{0:F3}\t ({1})\r\r", absflux_ns[k, p] + absflux_ew[k, p], strUnit2);
                            report += "**Average Face Depths\r";
                            report += string.Format("  EW Face:   \t{0:F3}\t ({1})\r", facedepth_ew[p], strUnit3);
                            report += string.Format("  NS Face:   \t{0:F3}\t ({1})\r\r", facedepth_ns[p], strUnit3);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed; the closing and binding steps inside the
                // try are then skipped.
                LimitedLogger.Log("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Treats the profile as kc equal layers over depth, with values at layer centres (k + 0.5)
        /// * depth / kc, and interpolates linearly between the two centres around height. k is
        /// clamped to 0..kc-2, so near the bed or surface ww falls outside 0..1 and the value is
        /// extrapolated. With depth 10 and kc 5 the ratio is 2: height 6 gives k 2 and ww 0.5, and
        /// height 0.5 gives k 0 and ww -0.25. Reads data[0][j].
        /// </summary>
        public static double InterpolateProfile(int j, int kc, double depth, double height, ref float[][][] data)
        {
            // A depth below 0.001, or a height outside 0..depth, returns NaN.
            if (depth < 0.001 || height < 0 || height > depth) return double.NaN;
            try
            {
                double ratio = (double)depth / kc;
                int k = (int)Math.Floor(height / ratio - 0.5);
                if (k < 0) k = 0;
                // With kc below 2, k becomes negative, the index fails and the catch returns NaN.
                if (k > kc - 2) k = kc - 2;
                double ww = (height - 0.5 * ratio - (double)k * ratio) / ratio;
                return data[0][j][k] + ww * (data[0][j][k + 1] - data[0][j][k]);
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + ex.Message);
                return double.NaN;
            }
        }

        /// <summary>
        /// The same interpolation as above, on a single array of layer values.
        /// </summary>
        public static double InterpolateProfile(int kc, double depth, double height, ref float[] data)
        {
            if (depth < 0.001 || height < 0 || height > depth) return double.NaN;
            try
            {
                double ratio = (double)depth / kc;
                int k = (int)Math.Floor(height / ratio - 0.5);
                if (k < 0) k = 0;
                if (k > kc - 2) k = kc - 2;
                double ww = (height - 0.5 * ratio - (double)k * ratio) / ratio;
                return data[k] + ww * (data[k + 1] - data[k]);
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + ex.Message);
                return double.NaN;
            }
        }

        /// <summary>
        /// The same interpolation, on row j of the 2-D array data[i].
        /// </summary>
        public static double InterpolateProfile(int i, int j, int kc, double depth, double height, ref float[][,] data)
        {
            if (depth < 0.001 || height < 0 || height > depth) return double.NaN;
            try
            {
                double ratio = (double)depth / kc;
                int k = (int)Math.Floor(height / ratio - 0.5);
                if (k < 0) k = 0;
                if (k > kc - 2) k = kc - 2;
                double ww = (height - 0.5 * ratio - (double)k * ratio) / ratio;
                return (double)data[i][j, k] + ww * (data[i][j, k + 1] - data[i][j, k]);
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + ex.Message);
                return double.NaN;
            }
        }

        /// <summary>
        /// Loads observations and model results through the given cruise for every used station,
        /// whatever its type, and skips each part already loaded. Progress advances with an
        /// increasing count, 0, 1, 2 and so on, once per station.
        /// </summary>
        public void CalibrationLoadCruise(Model model, List<Station> stations, Cruise cruise)
        {
            ErrorMessage = "";
            int n = 0;
            IODiagnostic.Instance.Reset(stations.Count);
            Utilities.isEscape = false;
            foreach (Station stn in stations)
            {
                if (Utilities.AskToESC("Loading Data"))
                { break; }
                if (Utilities.isEscape)
                { return; }
                if (stn.IsUsed)
                {
                    // Prefix names the station during its two loads and is cleared afterwards.
                    IODiagnostic.Instance.Prefix = String.Format("Station '{0}': ", stn.Name);

                    if (!stn.IsDataLoaded)
                    {
                        IODiagnostic.Instance.SetText("Loading observations for " + stn.Name);
                        cruise.LoadObservationData(stn);
                        stn.Data = cruise.Data;
                        stn.IsDataLoaded = true;
                    }
                    if (!stn.IsModelLoaded)
                    {
                        IODiagnostic.Instance.SetText("Loading model results for " + stn.Name);
                        cruise.LoadTSResult(stn);
                        stn.Result = cruise.Result;
                        stn.IsModelLoaded = true;

                    }
                    IODiagnostic.Instance.Prefix = "";

                }
                IODiagnostic.Instance.MoveForward(n++);

            }
        }

        /// <summary>
        /// forced sets model.IsCalibTSDataLoaded to false before loading. Statistics are computed
        /// only for used stations of CaliType with observations and results, and both series get
        /// the run's BaseDate first. Exceptions are logged, and their message is kept in
        /// ErrorMessage.
        /// </summary>
        public void CalibrationCruiseStatistics(Model model, List<Station> Stations, Cruise cruise, ComparisonType CaliType, bool forced = false, int id = 0)
        {
            try
            {
                ErrorMessage = "";
                if (forced)
                {
                    model.IsCalibTSDataLoaded = !forced;
                }
                CalibrationLoadCruise(model, Stations, cruise);
                for (int i = 0; i < Stations.Count; i++)
                {
                    if (Stations[i].IsUsed && Stations[i].Type == CaliType && Stations[i].Data != null)
                    {
                        IODiagnostic.Instance.SetText(
                            "Loading Cruise Statistics for " + Stations[i].Name);

                        Stations[i].Data.BaseDate = model.JsonInputData.RunControl.Timing.BaseDate;
                        if (Stations[i].Result != null)
                        {
                            Stations[i].Result.BaseDate = model.JsonInputData.RunControl.Timing.BaseDate;
                            Stations[i].Result.ErrorStatistics(
                            Stations[i].Data, Stations[i].Parameter, out Stations[i].Stats);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + ex.Message);
                ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Loads through CalibrationLoadModel in point mode, then computes statistics for used
        /// stations of CaliType that have both series. TimeTol is copied onto both series of any
        /// station that has them, before the type filter, and both series are rebased to the run's
        /// BaseDate. A station with K of -6 also gets statistics for its lower and upper bound
        /// series when present.
        /// </summary>
        public void CalibrationStatistics_TS(IViewLayerSource layers, Model model, List<Station> Stations, ComparisonType CaliType, bool forced = false, int id = 0, double TBegin = -1, double TEnd = -1)
        {
            ErrorMessage = "";
            if (forced)
            {
                model.IsCalibTSDataLoaded = !forced;
            }
            CalibrationLoadModel(layers, model, Stations, CaliType, TBegin, TEnd);
            string showType = EnumHelper.GetDescription(CaliType);
            IODiagnostic.Instance.SetText(
                showType + ": Error Statistics...");
            for (int i = 0; i < Stations.Count; i++)
            {

                if (Stations[i].Result != null && Stations[i].Data != null)
                {
                    Stations[i].Result.TimeTol = TimeTol;
                    Stations[i].Data.TimeTol = TimeTol;
                    if (Stations[i].IsUsed && Stations[i].Type == CaliType && Stations[i].Data != null)
                    {
                        Stations[i].Data.RebaseTo(model.JsonInputData.RunControl.Timing.BaseDate);
                        Stations[i].Result.RebaseTo(model.JsonInputData.RunControl.Timing.BaseDate);

                        IODiagnostic.Instance.SetText(string.Format(showType +
                            ": Error Statistics for Station ({0}/{1}): {2}",
                            i + 1, Stations.Count, Stations[i].Name));

                        if (Stations[i].K == -6)
                        {
                            Stations[i].Result.ErrorStatistics(
                                Stations[i].Data, Stations[i].Parameter, out Stations[i].Stats);
                            if (Stations[i].Result.LBound != null)
                            {
                                Stations[i].Result.LBound.ErrorStatistics(
                                Stations[i].Data, Stations[i].Parameter, out Stations[i].MinStats);
                            }
                            if (Stations[i].Result.UBound != null)
                            {
                                Stations[i].Result.UBound.ErrorStatistics(
                                    Stations[i].Data, Stations[i].Parameter, out Stations[i].MaxStats);
                            }
                        }
                        else
                        {
                            Stations[i].Result.ErrorStatistics(
                                Stations[i].Data, Stations[i].Parameter, out Stations[i].Stats);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads profiles and results for every station in the list, used or not, then computes
        /// statistics for used stations of CaliType. TBegin and TEnd are passed as given, without
        /// the -1 fallback of the other loaders. Exceptions go to the log and to ErrorMessage.
        /// </summary>
        public void CalibrationStatistics_VP(Model model, List<Station> Stations, ComparisonType CaliType, bool forced = false, int id = 0, double TBegin = -1, double TEnd = -1)
        {
            try
            {
                string showType = EnumHelper.GetDescription(CaliType);
                ErrorMessage = "";

                Utilities.isEscape = false;
                double x, y;
                foreach (Station stn in Stations)
                {
                    if (Utilities.AskToESC("Animation") || Utilities.isEscape) break;
                    // Model results come from the cell at the station's L index, while the
                    // statistics below use the first cell whose outline contains the station's X
                    // and Y.
                    Cell cell = model.Grid.Cell(stn.L);
                    // Profiles already processed with another time offset must be read again
                    ForgetProfilesReadWithAnotherOffset(stn);

                    if (!stn.IsDataLoaded)
                    {
                        IODiagnostic.Instance.SetText(
                            showType + ": Loading observations for " + stn.Name);
                        stn.LoadVeticalProfileData(model, TBegin, TEnd, VPTimeOffset);
                    }

                    if (!stn.IsModelLoaded)
                    {
                        IODiagnostic.Instance.SetText(
                            showType + ": Loading model results for " + stn.Name);
                        stn.LoadModelResultVP(model, cell);

                    }
                }

                IODiagnostic.Instance.SetText(
                    showType + ": Error Statistics...");
                for (int i = 0; i < Stations.Count; i++)
                {
                    Cell cell = null;
                    foreach (Cell cl in model.Grid.Cells)
                    {
                        x = Stations[i].X; y = Stations[i].Y;
                        if (cl.Contains(x, y, false))
                        {
                            cell = cl;
                            break;
                        }
                    }

                    if (Stations[i].IsUsed && Stations[i].Type == CaliType && Stations[i].VPData != null)
                    {
                        IODiagnostic.Instance.SetText(String.Format(showType +
                            ": Error Statistics for Station({0}/{1}): {2}",
                            i + 1, Stations.Count, Stations[i].Name));

                        // Only the observed profiles are rebased here; the results keep their own
                        // base date.
                        Stations[i].VPData.RebaseTo(model.JsonInputData.RunControl.Timing.BaseDate);

                        Stations[i].VPResult.ErrorStatisticsVPData(Stations[i].VPData, Stations[i].Parameter,
                                    cell, VPTimeTol, out Stations[i].Stats);
                    }
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + ex.Message);
                ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Loads through the model's own Calibration instance, which may not be this one, and only
        /// when model.IsCalibTSDataLoaded is false. Statistics use the series ComparedFlux picks,
        /// with the station's Z as Mult.
        /// </summary>
        public void CalibrationStatistics_FX(IViewLayerSource layers, Model model, List<Station> Stations, ComparisonType CaliType, bool forced = false, int id = 0, double TBegin = -1, double TEnd = -1)
        {
            string showType = EnumHelper.GetDescription(CaliType);
            ErrorMessage = "";
            Calibration calib = model.Calibration;
            if (!model.IsCalibTSDataLoaded)
            {
                calib.CalibrationLoadModel(layers, model, Stations, CaliType, TBegin, TEnd);
            }
            for (int i = 0; i < Stations.Count; i++)
            {
                if (Stations[i].IsUsed && Stations[i].Type == CaliType)
                {
                    IODiagnostic.Instance.SetText(String.Format(showType +
                        ": Error Statistics for Station({0}/{1}): {2}",
                        i + 1, Stations.Count, Stations[i].Name));

                    if (Stations[i].FluxData != null && Stations[i].FluxData.Count > 0)
                    {
                        TimeSeriesData ts1 = ComparedFlux(Stations[i].FluxData);
                        ts1.CalibType = CaliType;
                        ts1.Mult = Stations[i].Z;
                        ts1.ErrorStatistics(Stations[i].Data, Stations[i].Parameter, out Stations[i].Stats);
                    }
                }
            }
        }

        //Prefers the mass flux series (Type 1); otherwise returns the first series.
        public static TimeSeriesData ComparedFlux(List<TimeSeriesData> fluxData)
        {
            // An empty list throws on fluxData[0]; CalibrationStatistics_FX checks Count first.
            return fluxData.FirstOrDefault(s => s != null && s.Type == 1) ?? fluxData[0];
        }

        /// <summary>
        /// Builds an HTML page with one row per used check result, then an overall table per
        /// parameter. Stats[0] and Stats[1] are day offsets from basedate, printed as dates. The
        /// eight indices 3, 4, 11, 12, 13, 15, 17 and 19 fill the columns from Check Model Average
        /// to Nash-Sutcliffe in header order, followed by min error, max error and the pass column.
        /// Rows with no pairs print blank cells.
        /// </summary>
        public static string BuildErrorStatistics_Results(string strPath, string strTitle,
                                                    List<CheckingValues> CheckingResults)
        {
			// Distinct parameters of the used results, in first-seen order; their positions index
			// st.
			List<Parameters> par = CheckingResults.Where(s => s.IsUsed).Select(s => s.ParID).Distinct().ToList();

			int m1, L = par.Count;
            // Per parameter: column 0 is the pair count, and columns 1 and 2 track Stats[0] and
            // Stats[1] and are not printed. Columns 3 and 4 sum Stats[36] and Stats[37], and
            // columns 5 to 10 hold pair-weighted sums of six statistics, with RMS squared.
            double[,] st = new double[L, 15];
            Array.Clear(st, 0, L * 15);
            double val;
            string[] items = { "Average<br/>Error", "Relative<br/>Error (%)", "Average<br/>Abs. Error", "RMS<br/>Error", "Scaled<br/>RMS Error (%)", "Nash-<br/>Sutcliffe", "Min<br/>Error", "Max<br/>Error", "Passed" };

            using StringWriter sw = new();

            // The stylesheet is linked from the application's base directory.
            sw.WriteLine("<html>\r\n<head>\r\n<title>Result Models Statistics</title>");
            sw.WriteLine("<link rel=\"stylesheet\" href=\"file://{0}efdc_explorer.css\" type=\"text/css\">",
                         System.AppDomain.CurrentDomain.BaseDirectory);
            sw.WriteLine("</head>\r\n<body>\r\n<center>");
            sw.WriteLine("<h1>Result Models Statistics</h1>");
            sw.WriteLine("<h2>Run Title: <strong>" + strTitle + "</strong></h2>");
            sw.WriteLine("<h3>Working Folder: <strong>" + strPath + "</strong></h3>");
            sw.WriteLine("<table>");
            sw.Write("<tr><th>Parameter</th><th>Starting<br/>Date/Time</th><th>Ending<br/>Date/Time</th><th># Check Model<br/>Pairs</th><th>Check Model<br/>Average</th><th>Base Model<br/>Average</th>");
            for (int i = 0; i < items.Length; i++)
            {
                sw.Write("<th>" + items[i] + "</th>");
            }
            sw.WriteLine("</tr>");
            foreach (CheckingValues cval in CheckingResults)
            {
                if (cval.IsUsed)
                {
                    sw.Write("<tr><td>" + cval.ParID.ToString() + "</td>");

                    double N2 = cval.Stats.N;

					// Stat prints a statistic with three decimals, or a blank cell when there are
					// no pairs or the value is NaN. AtCell adds the cell as Stats[cell] + 1 and
					// the time as a date.
					string Stat(int stat) => (N2 > 0d && !double.IsNaN(cval.Stats[stat])) ? cval.Stats[stat].ToString("F3") : "&nbsp;";
					string Date(int stat) => N2 > 0d ? cval.basedate.AddDays(cval.Stats[stat]).ToString("yyyy-MM-dd HH:mm") : "&nbsp;";
					string AtCell(int error, int cell, int time) => N2 > 0d ? $"{Stat(error)} at Cell {cval.Stats[cell] + 1d}, {Date(time)}" : "&nbsp;";

					sw.Write("<td>{0}</td><td>{1}</td>", Date(0), Date(1));
					sw.Write("<td align=\"right\">{0:F0}</td>", N2);
                    foreach (var se in new[] { 3, 4, 11, 12, 13, 15, 17, 19 })
                        sw.Write("<td align=\"right\">{0}</td>", Stat(se));
                    
					// Min error with the cell and time stored at 30 and 34, then max error with
					// those at 32 and 35.
					sw.Write("<td align=\"right\">{0}</td>", AtCell(28, 30, 34));
					sw.Write("<td align=\"right\">{0}</td>", AtCell(29, 32, 35));
					// The pass column shows Passed or Failed with the value check only when there
					// are pairs.
					if (N2 > 0d)
                    {
                        sw.Write("<td align=\"right\">{0} at value check: {1:F4}</td>",
                        cval.Passed ? "Passed" : "Failed", cval.ValueCheck);
                    }
                    else
                    {
                        sw.Write("<td>&nbsp;</td>");
                    }
                    sw.WriteLine("</tr>");
                    m1 = par.IndexOf(cval.ParID);

                    // Only rows with pairs feed the overall totals, weighted by their pair count.
                    if (m1 >= 0 && m1 < L && N2 > 0d)
                    {
                        st[m1, 0] += N2;
                        if (st[m1, 1] > cval.Stats[0] || st[m1, 0] == 0) st[m1, 1] = cval.Stats[0];
                        if (st[m1, 2] < cval.Stats[1] || st[m1, 0] == 0) st[m1, 2] = cval.Stats[1];
                        st[m1, 3] += cval.Stats[36];
                        st[m1, 4] += cval.Stats[37];
                        st[m1, 5] += cval.Stats[11] * N2;
                        st[m1, 6] += cval.Stats[12] * N2;
                        st[m1, 7] += cval.Stats[13] * N2;
                        // RMS is summed as its square so the overall value can be the root of the
                        // weighted mean.
                        st[m1, 8] += cval.Stats[15] * cval.Stats[15] * N2;
                        st[m1, 9] += cval.Stats[17] * N2;
                        st[m1, 10] += cval.Stats[19] * N2;
                    }
                }
            }
            sw.WriteLine("</table><hr/>");
            sw.WriteLine("<h2>Overall Statistics</h2>");
            sw.WriteLine("<table>");
            sw.Write("<tr><th>Parameter</th><th># Check Model<br/>Pairs</th><th>Check Model<br/>Average</th><th>Base Model<br/>Average</th>");
            for (int i = 0; i < 6; i++)
            {
                sw.Write("<th>" + items[i] + "</th>");
            }
            sw.WriteLine("</tr>");
            for (int m = 0; m < L; m++)
            {
                // A parameter whose rows all had no pairs is left out of the overall table.
                if (st[m, 0] > 0)
                {
                    sw.Write("<tr><td>" + par[m].ToString() + "</td>");
                    sw.Write("<td align=\"right\">{0:F0}</td>", st[m, 0]);
                    // Columns 3 to 10 are divided by the total pair count, and column 8 is
                    // square-rooted. Two sets with 10 pairs at RMS 1 and 30 pairs at RMS 2 give
                    // sqrt((10 + 120) / 40) = 1.803.
                    for (int ii = 3; ii < 11; ii++)
                    {
                        val = ii == 8 ? Math.Sqrt(st[m, ii] / st[m, 0]) : st[m, ii] / st[m, 0];
                        sw.Write("<td align=\"right\">{0}</td>",
                            !double.IsNaN(val) ? val.ToString("F3") : "&nbsp;");
                    }
                    sw.WriteLine("</tr>");
                }
            }
            sw.WriteLine("</table>");
            sw.WriteLine("</center>");
            using (StringWriter swReport = new StringWriter())
            {
                // The footer is written into its own writer and then appended.
                Report.WriteReportFooter(swReport);
                sw.Write(swReport.ToString());
            }


            return sw.ToString();
        }

        /// <summary>
        /// Writes Count and the title on the first line, then one tab-separated line per point: the
        /// time with six decimals and Scale * value + Shift with three. NaN becomes
        /// Constants.NODATA without scaling. Scale 2 and Shift 1 turn 3 into 7.000. Count must not
        /// exceed either array, and errors are shown through CommonLib.ShowReadWriteFileError.
        /// </summary>
        public static void ExportTextFile(string fileName, string strTitle,
            double Scale, double Shift, ref double[] times, ref double[] data, int Count)
        {
            try
            {
                double val;
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.WriteLine("{0}\t{1}", Count, strTitle);
                    for (long i = 0; i < Count; i++)
                    {
                        if (double.IsNaN(data[i]))
                            val = Constants.NODATA;
                        else
                            val = Scale * data[i] + Shift;
                        sw.WriteLine("{0:F6}\t{1:F3}", times[i], val);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Builds a display name for a station's parameter. The class name is computed first, only
        /// when withClass is set, and with no parameter the VarID description plus class name is
        /// returned. Dissolved oxygen, biota and zooplankton parameters return their own labels
        /// without the class name. Every other parameter returns its name, followed by a comma and
        /// the class name when there is one.
        /// </summary>
        public static string GetParName(Model m_model, Station stn, bool isLegend = false, bool withClass = false)
        {
            string str = "", str1 = "";
            FieldRequest lyrOpts = Station.GetLayerOption(stn);
            string ClassName = withClass ? GetClassName(m_model, stn.Parameter, lyrOpts, isLegend) : "";

            if (stn.Parameter == null)
            {
                return EnumHelper.GetDescription(stn.VarID) + ClassName;
            }

            switch (stn.Parameter.ID)
            {
                case Parameters.WQV1:
                    str = "Dissolved Oxygen";
                    // SubOpt 1 and 2 pick alternative labels; other values keep Dissolved Oxygen.
                    if (stn.SubOpt != 0)
                    {
                        if (stn.SubOpt == 1) { str = "DO Saturation"; }
                        else if (stn.SubOpt == 2) { str = "Anoxic Volume"; }
                    }

                    return str;
                // Biota parameters take their names from their own helpers.
                case Parameters.SFEMBT: return Biota.GetLyrName(m_model, lyrOpts, isLegend);
                case Parameters.SFZMDNST:
                    return BiotaDensity.GetLyrName(m_model, lyrOpts.ClassOption, isLegend);
                case Parameters.SFZMDGFCT:
                    return BiotaGrowthFactor.GetLyrName(m_model, lyrOpts, isLegend, !isLegend, true);
  				case Parameters.WQZPL:
                {
                    //Special process for Zoop.
                    str1 = VerticalAggregation.LayerName(lyrOpts.LegacyLayerOption(), m_model.Grid.KC, lyrOpts.LegacyLevel());
                    // Option 0 (or below) means the total, and option n > 0 reads Classes[n-1].
                    if (lyrOpts.ClassOption <= 0)
                        str = "Total Zooplankton";
                    else
                    {
                        str = "";
                        // The class name gets the Zooplankton prefix only when it does not already
                        // contain zoopl in any letter case; the vertical aggregation name is
                        // appended after it.
                        if (m_model.WQModule.SubModules.Zoop.Classes[lyrOpts.ClassOption - 1].Name.ToLower().IndexOf("zoopl") == -1)
                            str = "Zooplankton : ";
                        str += (m_model.WQModule.SubModules.Zoop.Classes[lyrOpts.ClassOption - 1].Name + str1);
                    }
                    return str;
                }
            }
            if (!string.IsNullOrEmpty(ClassName))
            {
                str = string.Format("{0}, {1}",
                                    stn.Parameter.Name, ClassName);
            }
            else
                return stn.Parameter.Name;
            return str;
        }

        /// <summary>
        /// Returns the class or layer label for a parameter, or an empty string. lyrOpts must be
        /// set for every branch that reads it; only the default branch with no matching group
        /// avoids it.
        /// </summary>
        public static string GetClassName(Model m_model, Parameter.Parameter par, FieldRequest lyrOpts = null, bool isLegend = false)
        {
            if (par == null) { return ""; }
            String str = "";
            switch (par.ID)
            {
                case Parameters.CV1D:
                    // For these sediment IDs, ClassOption 0 means the total and n reads class n -
                    // 1.
                    return lyrOpts.ClassOption != 0 ? m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name : "Total Suspended Sediments";
                case Parameters.CV2D:
                    return lyrOpts.ClassOption != 0 ? m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name : "Total Cohesives";
                case Parameters.CV3D:
                    return lyrOpts.ClassOption != 0 ? m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name : "Total Non-Cohesives";
                case Parameters.CV4D:
                case Parameters.TOXCW:
                    // A negative ClassOption falls through and returns an empty string.
                    if (lyrOpts.ClassOption == 0)
                        return "Total Contaminants";
                    else if (lyrOpts.ClassOption > 0)
                        return "Contaminant #" + lyrOpts.ClassOption + " - " + m_model.ChemFate.Classes[lyrOpts.ClassOption - 1].Name;
                    break;
                case Parameters.WQV1:
                    // The DO cutoff label appears only when WQOption is 2.
                    return lyrOpts.WQOption == 2 ? String.Format("Do Cutoff: {0} (mg/L)", lyrOpts.DOCutoff) : "";
                case Parameters.SFZMDGFCT:
                    return BiotaGrowthFactor.GetLyrName(m_model, lyrOpts, isLegend, !isLegend, true);
                default:
                    if (par.Group == Group.SedimentBed)
                    {
                        if (lyrOpts.ClassOption == 0)
                            return "Total Sediments";
                        else if (lyrOpts.ClassOption > 0)
                            return "#" + lyrOpts.ClassOption + " - " + m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    else if (par.Group == Group.Toxics)
                    {
                        // Toxic labels start as a G-Class label from the layer option. Bed
                        // parameters with more than one layer then replace it with their own
                        // labels for options 0 to 2.
                        if (lyrOpts.LegacyLayerOption() == 0 && par.Classes > 1)
                            str = "G-Class:Total";
                        else if (lyrOpts.LegacyLayerOption() > 0)
                            str = string.Format("G-Class:{0}", lyrOpts.LegacyLayerOption());

                        if (par.Layers > 1)
                        {
                            switch (par.ID)
                            {
                                case Parameters.BEDTCn:
                                case Parameters.BEDTCp:
                                case Parameters.BEDTCd:
                                case Parameters.BEDTCb:
                                    if (lyrOpts.LegacyLayerOption() == 0) str = "Layer: Average";
                                    else if (lyrOpts.LegacyLayerOption() == 1) str = "Layer: 1";
                                    else if (lyrOpts.LegacyLayerOption() == 2) str = "Layer: 2";
                                    break;
                                case Parameters.BEDTCs:
                                    if (lyrOpts.LegacyLayerOption() == 0) str = "P Bio Si";
                                    else if (lyrOpts.LegacyLayerOption() == 1) str = "Layer: 1";
                                    else if (lyrOpts.LegacyLayerOption() == 2) str = "Layer: 2";
                                    break;
                                case Parameters.STXB:
                                    if (lyrOpts.LegacyLayerOption() == 0) str = "Total";
                                    else if (lyrOpts.LegacyLayerOption() == 1) str = "C Only";
                                    else if (lyrOpts.LegacyLayerOption() == 2) str = "N Only";
                                    break;
                            }
                        }

                        return str;
                    }
                    else if (par.Group == Group.WaterQuality || par.Group == Group.Tracer || par.Group == Group.ShellfishFarm)
                    {
                        // Only a tracer with a positive ClassOption gets a class name; other water
                        // quality, tracer and shellfish groups return an empty string.
                        if (par.ID == Parameters.TRCR && lyrOpts.ClassOption > 0) // Tracer
                            return m_model.TracerModule.Classes[lyrOpts.ClassOption - 1].Name;
                        return str;
                    }
                    break;
            }
            return str;
        }
    }
}
