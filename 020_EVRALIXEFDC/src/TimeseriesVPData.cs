/*
 * Holds vertical profiles over time: each entry of Times (days after BaseDate) goes with the
 * profile at the same index of pfDatas. ReadVPFile fills an observed series from a text file.
 * LoadModel builds the modelled series for one station cell by matching each observed time to the
 * nearest model output. ErrorStatisticsVPData, GetPlotVPData and CombineSeriesColumnsVP compare
 * modelled and observed series. RebaseTo shifts Times when BaseDate changes so absolute times stay
 * fixed, and Interpolation reads a value at an elevation from one profile.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Data.InputDataModels.RunControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.TimeSeries;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
    public class TimeseriesVPData : TimeSeriesData
    {
        #region Public Fields

        /// <summary>
        /// One profile per time, kept in step with Times by index; Interpolation reads Y as
        /// elevation and X as value, and LoadModel builds its profiles the same way.
        /// </summary>
        public List<List<DataPoint>> pfDatas;

        /// <summary>
        /// Profile times in days relative to BaseDate, appended in the order they are read or
        /// matched.
        /// </summary>
        public List<double> Times;

        /// <summary>
        /// Last offset, in days, passed to ReadVPFile; it is already included in the Times that
        /// call stores.
        /// </summary>
        public double TimeOffset = 0;
        #endregion Public Fields

        #region Public Constructors

        public TimeseriesVPData() : base()
        {
            pfDatas = new List<List<DataPoint>>();
            Times = new List<double>();
        }

        public TimeseriesVPData(DateTime basedate) : base()
        {
            BaseDate = basedate;
            pfDatas = new List<List<DataPoint>>();
            Times = new List<double>();
        }
        #endregion Public Constructors

        /// <summary>
        /// Adds the old-minus-new base difference to every time so each absolute date is unchanged;
        /// e.g. moving BaseDate 9 days earlier gives delta 9, and a stored 2.0 becomes 11.0.
        /// </summary>
        public override void RebaseTo(DateTime baseDate)
        {
            double delta = this.BaseDate.Subtract(baseDate).TotalDays;
            if (delta != 0 && Times != null)
            {
                for (int j = 0; j < Times.Count; j++)
                {
                    Times[j] += delta;
                }
            }
            this.BaseDate = baseDate;
        }

        #region Public Properties

        /// <summary>
        /// Converts each relative time back to an absolute date by adding it, in days, to BaseDate.
        /// </summary>
        public DateTime[] TimeValues()
        {
            int cnt = Times.Count;
            var result = new DateTime[cnt];
            for (int i = 0; i < cnt; i++)
            {
                result[i] = this.BaseDate.AddDays(Times[i]);
            }
            return result;
        }

        /// <summary>
        /// Uses the first entry of Times, which is the earliest only when Times is ascending; with
        /// no times it falls back to BaseDate.
        /// </summary>
        public DateTime TimeMin
        {
            get
            {
                if (Times.Count > 0)
                {
                    return BaseDate.AddDays(Times[0]);
                }
                else
                {
                    return BaseDate;
                }
            }
        }

        /// <summary>
        /// Uses the last entry of Times, which is the latest only when Times is ascending; with no
        /// times it returns BaseDate.
        /// </summary>
        public DateTime TimeMax
        {
            get
            {
                if (Times.Count > 0)
                {
                    return BaseDate.AddDays(Times[Times.Count - 1]);
                }
                else
                {
                    return BaseDate;
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Replaces Times and pfDatas with the file's profiles whose time lies in [timeBegin,
        /// timeEnd], both in days from BaseDate. Each record is a header line (point count, then a
        /// date-time), a line of elevations and a line of values. A missing file returns without
        /// touching the existing data.
        /// </summary>
        public void ReadVPFile(Model model, string fileName, double timeBegin = -1, double timeEnd = -1, double timeOffset = 0)
        {
            // Set before the existence check, so it changes even when the file is missing.
            TimeOffset = timeOffset;

            if (!System.IO.File.Exists(fileName))
                return;

            int j;
            DateTime dt = new DateTime();
            double doavar = 0;

            // Both bounds at -1 means none were given, so the run control's start and end times
            // are used; a single -1 stays a literal bound.
            if (timeBegin == -1 && timeEnd == -1)
            {
                var timeInfo = model.JsonInputData.RunControl.Timing;
                timeBegin = timeInfo.StartTime;
                timeEnd = timeInfo.EndTime;
            }

            int strLabel = 0;
            var line1 = "";
            var line2 = "";

            StreamReader reader;

            try
            {
                // Employ try/finally blocks to actually use the StreamReader class
                reader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

                try
                {
                    // Read all of the lines in the file until we hit the end.
                    this.Times = new List<double>();
                    // Both lists are replaced only after the file opens; if reading later throws,
                    // they keep the profiles added before the exception.
                    pfDatas = new List<List<DataPoint>>();
                    while (!reader.EndOfStream)
                    {
                        line1 = reader.ReadLine();
                        line1 = line1.Trim();

                        // Ignore this line if it is a comment line
                        if (line1.StartsWith("*") || line1.StartsWith("$") || line1.StartsWith("!"))
                        {
                            continue;
                        }
                        
                        // Read the first line, which is the metadata for this profile
                        var BufferStr1 = System.Text.RegularExpressions.Regex.Split(line1, "[\\s,]+");
                        // A blank line splits into one empty token and is skipped here, as is any
                        // header with no time part.
                        if (BufferStr1.Length < 2)
                        {
                            continue;
                        }

                        // A non-numeric count leaves strLabel at 0, which the next check skips.
                        int.TryParse(BufferStr1[0], out strLabel);  // Number of points in this profile

                        if (strLabel < 1)
                            continue;   // No points in this profile

                        // Rejoins the remaining tokens with single spaces so a date-time written
                        // with commas or extra spaces can still be parsed.
                        line2 = string.Join(" ", BufferStr1.Skip(1));

                        // Convert the datetime stamp to a double such that it matches model time indexes
                        doavar = 0;
                        // The last colon starts the final time field; keeping two characters after
                        // it drops any trailing text, e.g. a header ending in 12:30:00 extra is
                        // cut just after 12:30:00.
                        j = line2.LastIndexOf(':');
                        bool isValidDate = j > 0 && (j + 3) <= line2.Length && DateTime.TryParse(line2.Substring(0, (j + 3)), out dt);
                        if (isValidDate)
                        {
                            // OLE Automation dates count days, so the difference is the time in
                            // days after BaseDate, plus the offset.
                            doavar = dt.ToOADate() - this.BaseDate.ToOADate() + timeOffset;
                        }

                        string line3 = reader.ReadLine();
                        string line4 = reader.ReadLine();

                        // A header without both following lines ends the read, so a truncated last
                        // record is dropped.
                        if (line3 == null || line4 == null) break;

                        // A profile is kept only if its time is valid and inside the window and
                        // both rows parse, are non-empty and have the same length. Otherwise its
                        // three lines are still consumed and reading continues.
                        if (isValidDate &&
                            doavar >= timeBegin &&
                            doavar <= timeEnd &&
                            TryParseRow(line3, out double[] elevationValues) &&
                            TryParseRow(line4, out double[] valuesAtElevations) &&
                            elevationValues.Length >= 1 &&
                            elevationValues.Length == valuesAtElevations.Length)
                        {

                            // Uses at most the declared count; e.g. 3 declared with 5 elevations
                            // stores the first 3, and 5 declared with 3 elevations stores 3.
                            int count = Math.Min(strLabel, elevationValues.Length);
                            // A fresh list for each profile, so the profiles stored in pfDatas
                            // never share one list.
                            Data = new List<DataPoint>(count + 1);
                            for (j = 0; j < count; j++)
                            {
                                AddPoint(valuesAtElevations[j], elevationValues[j]);
                            }

                            Times.Add(doavar);
                            pfDatas.Add(Data);
                        }
                    }
                }
                finally
                {
                    reader.Dispose();
                }
            }
            catch (Exception e)
            {
                // An exception from opening or reading ends the read at that point and goes to the
                // common file-error handler.
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        /// <summary>
        /// Splits on runs of whitespace or commas and needs every token to parse as an
        /// invariant-culture number; e.g. 1.5, 2 gives [1.5, 2]. An empty line or a leading comma
        /// produces an empty token, which fails.
        /// </summary>
        private static bool TryParseRow(string line, out double[] numbers)
        {
            var parts = Regex.Split(line.Trim(), @"[\s,]+");
            numbers = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!double.TryParse(parts[i],
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out numbers[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Fills station.VPResult from model output for tcell: for each time in station.VPData it
        /// picks the nearest output time and appends that time and a modelled profile. Nothing
        /// happens when tcell is null, and the call returns early if water-column output is not
        /// ready or there are no output times.
        /// </summary>
        public void LoadModel(Station station, Model model, Cell tcell = null)
        {
            if (tcell != null)
            {
                float[][] ctemp;

                int timeOutputCount;
                int ID = station.ClsID;

                station.L = tcell.ID;
                station.Elev = tcell.BELV;

                var tCellList = new List<Cell>();
                tCellList.Add(tcell);

                // Single-element cell index, one less than the cell ID, passed to the
                // bottom-elevation and water-depth readers.
                var wSId = new int[] { tcell.ID - 1 };

                if (!model.Results.IsOutputWCReady) return;

                var outWS = model.Results.OutputWS;
                // Remembers whether each output file was already open so that only the files
                // opened here are closed at the end.
                bool wsWasOpen = outWS.IsOpened;
                if (!wsWasOpen && outWS != null) outWS.Open();

                var outWC = model.Results.OutputWC;
                bool wcWasOpen = outWC.IsOpened;
                if (!wcWasOpen && outWC != null) outWC.Open();

                string BufferStr = "";

                //---Adjust time data
                double[] atmp = model.GetTimes(station.Parameter.ID, 0, out timeOutputCount, false, clsOpt: -1);

                if (atmp == null || atmp.Length == 0) return;

                double atimSEC = 0;

                // For these parameter groups the class option sent in the field request is 0
                // instead of the station's class ID.
                if (station.Parameter.Group == EVRALIX.Common.Enums.Group.Temperature ||
                    station.Parameter.Group == EVRALIX.Common.Enums.Group.EFDCArrays ||
                    station.Parameter.Group == EVRALIX.Common.Enums.Group.Sediment ||
                    station.Parameter.Group == EVRALIX.Common.Enums.Group.WQ)
                {
                    ID = 0;
                }

                // Built once and reused for every time; only the TimeRef changes from one profile
                // to the next.
                var fieldRequest = new FieldRequest
                {
                    ParameterId = station.Parameter.ID,
                    Vertical = FieldData.VerticalMode.FromLegacyLayerOption(
                                   0,
                                   FieldData.VerticalMode.DomainFor(station.Parameter)),
                    ClassOption = ID,
                    WQOption = station.SubOpt,
                    DOCutoff = station.DOCutoff,
                    ToxicOption = station.SubOpt,
                    UseIce = station.UseIce,
                };

                for (int i = 0; i < station.VPData.Times.Count; i++)
                {
                    atimSEC = station.VPData.Times[i];

                    // Find nearest neighbor in model output list
                    timeOutputCount = NearestOutput(atmp, atimSEC);
                    float[] belevs, dephts;
                    // Index 0 is the initial condition, so bed elevation and depth come from the
                    // cell itself rather than from the results; -1 cannot occur because atmp is
                    // non-empty here.
                    if (timeOutputCount > 0)
                    {
                        belevs = model.Results.GetBottomElevation(atmp[timeOutputCount], timeOutputCount, wSId, false);
                        dephts = model.Results.GetWaterDepth(atmp[timeOutputCount], timeOutputCount, wSId, false, false);
                    }
                    else
                    {
                        belevs = new float[1];
                        dephts = new float[1];
                        belevs[0] = tcell.BELV;
                        dephts[0] = tcell.Depth;
                    }

                    IODiagnostic.Instance.SetText("Loading model times...");
                    IODiagnostic.Instance.SetText("");
                    double loadTime = atmp[timeOutputCount];
                    IODiagnostic.Instance.SetText($"Station: {Name}, Times: {loadTime}");
                    IODiagnostic.Instance.Prefix = $"Station '{station.Name}': ";
                    // Flags index 0 as the initial condition, consistent with the bed and depth
                    // source chosen above.
                    var timeRef = new TimeRef(loadTime, timeOutputCount, IsInitialCondition: timeOutputCount == 0);
                    var colField = FieldProviders.BuildVP(model, fieldRequest, tCellList, timeRef);
                    // ctemp[0] is the column for the single requested cell, indexed by layer k;
                    // ctemp is null when BuildVP returns null.
                    ctemp = colField?.Values;
                    IODiagnostic.Instance.Prefix = "";

                    // Progress text every 100 profiles, showing the last model output time and the
                    // current one.
                    if (i % 100 == 0)
                    {
                        IODiagnostic.Instance.SetText(BufferStr + string.Format(". Last: {0}, Current: {1}", atmp[^1], loadTime));
                    }

                    if (belevs == null) break;

                    // Records the matched model output time, not the observed time, so
                    // VPResult.Times can differ from VPData.Times.
                    station.VPResult.Times.Add(atmp[timeOutputCount]);

                    var tpfdata = new List<DataPoint>();

                    double temp = 0;
                    double zElevation;
                    // Thickness of the layer below the bottom active one; DZCK returns 0 there,
                    // which also keeps KL = 1 from reading layer -1, so this start value is 0.
                    double dztemp = DZCK(model, tcell, tcell.KL - 2);
                    var zElevs = new double[model.Grid.KC];
                    zElevs[tcell.KL - 1] = -0.5 * dztemp;

                    // Builds each layer's mid-height as a cumulative fraction: half the bottom
                    // layer, then half of each adjacent pair; e.g. four layers of 0.25 give 0.125,
                    // 0.375, 0.625 and 0.875.
                    for (int k = tcell.KL - 1; k < model.Grid.KC; k++)
                    {
                        if (k > 0)
                        {
                            zElevs[k] = zElevs[k - 1] + 0.5 * (DZCK(model, tcell, k) + DZCK(model, tcell, k - 1));
                        }
                        else
                        {
                            zElevs[k] = zElevs[k] + DZCK(model, tcell, k);
                            zElevs[k] = 0.5 * zElevs[k];
                        }
                    }

                    // Each profile starts with a bed point and ends with a water-surface point,
                    // both with value 0; the comparison methods skip these two points and read the
                    // surface elevation from the last one.
                    tpfdata.Add(new DataPoint(0, belevs[0]));

                    for (int k = tcell.KL - 1; k < model.Grid.KC; k++)
                    {
                        // Bed elevation plus fraction times depth; e.g. bed -5, depth 4 and
                        // fraction 0.375 give -3.5.
                        zElevation = belevs[0] + zElevs[k] * dephts[0];
                        // With ParID -1 the value is added to the bed elevation before scaling;
                        // with no field values it uses twice the bed elevation instead.
                        if (station.ParID == -1)
                        {
                            if (ctemp != null && ctemp.Length > 0 && ctemp[0].Length > 0)
                                temp = (belevs[0] + ctemp[0][k]) * station.Scale + station.Shift;
                            else
                                temp = (belevs[0] + belevs[0]) * station.Scale + station.Shift;
                        }
                        else
                        {
                            if (ctemp != null)
                                temp = ctemp[0][k] * station.Scale + station.Shift;
                        }
                        tpfdata.Add(new DataPoint(temp, zElevation));
                    }
                    tpfdata.Add(new DataPoint(0, belevs[0] + dephts[0]));

                    station.VPResult.pfDatas.Add(tpfdata);
                }

                // Reports when observed times existed but no modelled profile was produced.
                if (station.VPResult.pfDatas.Count < 1 && station.VPData.Times.Count > 0)
                {
                    IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + $"Failed to load model output in data time: {station.VPData.Times[0]} to {station.VPData.Times[^1]}.");
                }

                // Closes only the output files that this call opened.
                if (!wsWasOpen && outWS != null) outWS.Close();
                if (!wcWasOpen && outWC != null) outWC.Close();
            }
        }

        /// <summary>
        /// Returns the cell layer thickness (DZC).
        /// </summary>
        private double DZCK(Model model, Cell cell, int k)
        {
            // Any index below the bottom active layer KL-1, including -1, counts as zero thickness
            // and does not read DZC.
            return k < cell.KL - 1 ? 0.0 : cell.DZC[k];
        }

        /// <summary>
        /// Returns the index of the model output time closest to the requested time.
        /// Uses binary search on the sorted times array.
        /// </summary>
        public static int NearestOutput(double[] times, double time)
        {
            // Array.BinarySearch needs times sorted ascending; a null or empty array gives -1.
            if (times == null || times.Length == 0)
                return -1;

            int index = Array.BinarySearch(times, time);
            if (index >= 0)
                return index;

            // A miss returns the complement of the insertion point; e.g. times {0, 1, 2} and 1.4
            // give insertion point 2, and since 0.4 ≤ 0.6 the result is 1. Times before the first
            // or after the last clamp to the ends, and ties go to the earlier output.
            int insertPoint = ~index;
            if (insertPoint == 0)
                return 0;
            if (insertPoint == times.Length)
                return times.Length - 1;

            // Return whichever neighbor is closer
            return (time - times[insertPoint - 1]) <= (times[insertPoint] - time)
                ? insertPoint - 1
                : insertPoint;
        }

        /// <summary>
        /// Returns true if index i exists in both series and the two times agree
        /// within the tolerance in minutes; a non-positive tolerance always pairs.
        /// </summary>
        public bool PairsWith(TimeseriesVPData obs, int i, double toleranceMinutes)
        {
            if (obs == null || i >= obs.Times.Count || i >= Times.Count || i >= pfDatas.Count)
                return false;
            if (toleranceMinutes <= 0)
                return true;
            // Times are in days, so 1440 converts to minutes; e.g. 0.01 days apart is 14.4
            // minutes.
            double dtMinutes = Math.Abs(Times[i] - obs.Times[i]) * 1440.0;
            return dtMinutes <= toleranceMinutes;
        }

        /// <summary>
        /// Compares this modelled series with obs profile by profile: each paired index gets its
        /// own ErrorStat, and all of them are merged into stats and computed over this series' time
        /// range.
        /// </summary>
        public void ErrorStatisticsVPData(TimeseriesVPData obs, Parameter.Parameter Par, Cell tcell, double toleranceMinutes, out ErrorStat stats)
        {
            stats = null;
            var tsd = new TimeseriesVPData(BaseDate);
            var dtsd = new TimeseriesVPData(BaseDate);
            var lstat = new List<ErrorStat>();
            stats = new ErrorStat();
            int j = 0;
            // Any exception is swallowed and stats is returned as built so far, possibly empty.
            try
            {
                var stat = new ErrorStat();
                for (int i = 0; i < obs.pfDatas.Count; i++)
                {
                    // Unpaired indices are skipped, so tsd.Times holds only the paired observation
                    // times.
                    if (!PairsWith(obs, i, toleranceMinutes)) continue;
                    tsd.Data = new List<DataPoint>();
                    dtsd.Data = new List<DataPoint>();
                    tsd.Times.Add(obs.Times[i]);
                    // Interior model points only, with X and Y swapped; this drops the bed and
                    // surface points that LoadModel adds.
                    for (j = 1; j < pfDatas[i].Count - 1; j++)
                    {
                        tsd.Data.Add(new DataPoint(pfDatas[i][j].Y, pfDatas[i][j].X));
                    }
                    // Modelled water-surface elevation from the profile's last point; each
                    // observed Y is subtracted from it.
                    float f = pfDatas[i][pfDatas[i].Count - 1].Y;
                    for (j = 0; j < obs.pfDatas[i].Count; j++)
                    {
                        dtsd.Data.Add(new DataPoint(f - obs.pfDatas[i][j].Y, obs.pfDatas[i][j].X));
                    }
                    tsd.ErrorStatistics(dtsd, Par, out stat, true, Times[i]);
                    lstat.Add(stat);
                }
                for (int i = 0; i < lstat.Count; i++)
                {
                    stats.Add(lstat[i]);
                }
                if (Times != null && Times.Count > 0)
                {
                    stats.ComputeErrors(Times[0], Times[Times.Count - 1]);
                }
            }
            catch (Exception)
            {
            }
            return;
        }

        /// <summary>
        /// Flattens per-profile statistics into one two-column series: for each profile i of first,
        /// every observed/compared pair in Stats[i] becomes a point at first.Times[i]. Returns null
        /// after logging if anything throws.
        /// </summary>
        public static TimeSeriesData CombineSeriesColumnsVP(TimeseriesVPData first,
                                                            TimeseriesVPData second,
                                                            ErrorStat[] Stats, int option)
        {
            try
            {
                TimeSeriesData tsdOut = null;

                int outputColCount = 1;
                var obsColIndex = outputColCount;
                // Rank is 2, matching the two output columns named after first and second.
                var rank = obsColIndex + 1;

                var timeComparer = new TimeComparer((double)first.TimeTol);

                var valY = first.TimeValues();
                var valX = second.TimeValues();

                DateTime[] X;
                if (option == 1)
                {
                    //Union
                    X = TimeComparer.Union(valY, valX, timeComparer);
                }
                else
                {
                    //Intersection
                    X = valY.Intersect(valX).ToArray();
                }

                var Datas = new List<DataPoint>();

                Array.Sort(X);

                int cnt = first.Times.Count;

                // Stops at the shorter of first's profiles and Stats, and within a profile at the
                // shorter of Obs and Cmp.
                for (int i = 0; i < cnt && i < Stats.Length; i++)
                {
                    for (int j = 0; j < Stats[i].Obs.Count && j < Stats[i].Cmp.Count; j++)
                    {
                        var time = first.Times[i];
                        float val1 = (float)Stats[i].Obs[j];
                        float val2 = (float)Stats[i].Cmp[j];

                        var stat = new float[] { val1, val2 };

                        Datas.Add(new DataPoint(time, stat));
                    }
                }

                tsdOut = new TimeSeriesData(first.BaseDate);
                tsdOut.BaseDate = first.BaseDate;
                tsdOut.NoData = first.NoData;
                tsdOut.Data = Datas;
                tsdOut.Rank = rank;
                tsdOut.Columns = new string[] { first.Name, second.Name };

                return tsdOut;
            }
            catch (Exception ex)
            {
                LimitedLogger.Log("Error: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Computes one ErrorStat per observed profile by comparing res profile i with obs profile
        /// i, so res needs at least as many profiles as obs.
        /// </summary>
        public static void GetPlotVPData(TimeseriesVPData obs, TimeseriesVPData res, Parameter.Parameter Par, out ErrorStat[] stats)
        {
            var tsd = new TimeseriesVPData(obs.BaseDate);
            var dtsd = new TimeseriesVPData(res.BaseDate);
            stats = new ErrorStat[obs.pfDatas.Count];
            for (int i = 0; i < obs.pfDatas.Count; i++)
            {
                dtsd.Data = new List<DataPoint>();
                tsd.Data = new List<DataPoint>();
                // Assigns the observed Times list itself, so dtsd shares it with obs.
                dtsd.Times = obs.Times;
                // Interior points of the modelled profile with X and Y swapped, as in
                // ErrorStatisticsVPData.
                for (int j = 1; j < res.pfDatas[i].Count - 1; j++)
                {
                    dtsd.Data.Add(new DataPoint(res.pfDatas[i][j].Y, res.pfDatas[i][j].X));
                }
                if (obs.pfDatas.Count > 0)
                {
                    // Observed Y values are subtracted from the modelled surface elevation held in
                    // the profile's last point.
                    float f = res.pfDatas[i][res.pfDatas[i].Count - 1].Y;
                    for (int j = 0; j < obs.pfDatas[i].Count; j++)
                    {
                        if (i < obs.pfDatas.Count)
                        {
                            tsd.Data.Add(new DataPoint(f - obs.pfDatas[i][j].Y, obs.pfDatas[i][j].X));
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < obs.pfDatas[i].Count; j++)
                    {
                        tsd.Data.Add(new DataPoint(-obs.pfDatas[i][j].Y, obs.pfDatas[i][j].X));
                    }
                }
                dtsd.ErrorStatistics(tsd, Par, out stats[i], true, obs.Times[i]);
            }
        }

        /// <summary>
        /// Linearly interpolates profile itime at elevation WEle, with Y as elevation sorted
        /// ascending and X as the value; fewer than two points give NaN. Outside the elevation
        /// range the end pair is extrapolated.
        /// </summary>
        public double Interpolation(double WEle, int itime)
        {
            int j, jleft, jright;

            int cCell = pfDatas[itime].Count - 1;

            // Tol is 0, so the shortcuts below apply only on exact matches or equal elevations.
            double Tol = 0.0;
            double Vvar;
            double Value = 1;
            if (cCell < 1)
            {
                return Double.NaN;
            }

            // Do the binary search
            jleft = 0; jright = cCell;
            // Narrows to the pair with Y[jleft] ≤ WEle < Y[jright] when WEle lies within range.
            while (jright - jleft > 1)
            {
                j = (int)Math.Floor((jleft + jright) / 2.0);

                if (WEle >= pfDatas[itime][j].Y)   //---Ele[j])
                    jleft = j;
                else
                    jright = j;
            }

            Vvar = pfDatas[itime][jright].Y - pfDatas[itime][jleft].Y;

            //---Check for zero value
            if (Math.Abs(WEle - pfDatas[itime][jleft].Y) <= Tol) return pfDatas[itime][jleft].X;
            if (Math.Abs(WEle - pfDatas[itime][jright].Y) <= Tol) return pfDatas[itime][jright].X;
            if (Math.Abs(Vvar) <= Tol) return 0.5 * (pfDatas[itime][jleft].X + pfDatas[itime][jright].X);

            //---Do the interpolation
            try
            {
                // E.g. points (10, Y 0) and (20, Y 2) at WEle 0.5 give fraction 0.25 and value
                // 12.5.
                Value = (WEle - pfDatas[itime][jleft].Y) / Vvar;
                return pfDatas[itime][jleft].X + Value * (pfDatas[itime][jright].X - pfDatas[itime][jleft].X);
            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);

                return double.NaN;
            }
        }
        #endregion Public Methods
    }
}
