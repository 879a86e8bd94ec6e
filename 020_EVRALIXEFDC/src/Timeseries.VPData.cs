using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Class to manage data relating to vertical profile surveys
    /// The pfDatas field holds a list of vertical profiles, each of which is a list of DataPoint.
    /// </summary>
    public class TimeseriesVPData : TimeSeriesData
    {
        public List<List<DataPoint>> pfDatas;
        public List<double> Times;

        /// <summary>
        /// Create new instance
        /// </summary>
        public TimeseriesVPData()
        {
            pfDatas = new List<List<DataPoint>>();
            Times = new List<double>();
        }

        /// <summary>
        /// Create new instance using basedate
        /// </summary>
        /// <param name="basedate"></param>
        public TimeseriesVPData(DateTime basedate)
        {
            BaseDate = basedate;
            pfDatas = new List<List<DataPoint>>();
            Times = new List<double>();
        }

        /// <summary>
        /// Create time values array based on number of Times
        /// </summary>
        /// <returns></returns>
        public DateTime[] TimeValues()
        {
            int count = Times.Count;
            DateTime[] results = new DateTime[count];
            for (int i = 0; i < count; i++) results[i] = BaseDate.AddDays(Times[i]);
            return results;
        }

        /// <summary>
        /// First time in file
        /// </summary>
        public DateTime TimeMin
        {
            get { return Times.Count > 0 ? BaseDate.AddDays(Times[0]) : BaseDate; }
        }

        /// <summary>
        /// Last time in file
        /// </summary>
        public DateTime TimeMax
        {
            get { return Times.Count > 0 ? BaseDate.AddDays(Times[Times.Count - 1]) : BaseDate; }
        }

        /// <summary>
        /// Read VP data from file, adding only profiles between the specified time range
        /// the expected format is:
        ///    *File: vp_data.dat
        ///    * Vertical Profiles
        ///    $Base_Date=2023-01-01
        ///    5 2023-01-01 10:30:00
        ///    2.5     5.1     7.8     9.2     11.0
        ///    10.5    11.1    11.8    12.2    12.8
        ///    6 2023-01-01 11:00:00
        ///    1.5     3.1     5.8     8.2     10.0    11.5
        ///    8.5     9.1     9.8     10.2    10.8    14.0
        /// </summary>
        /// <param name="model"></param>
        /// <param name="fileName"></param>
        /// <param name="diag"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeEnd"></param>
        /// <returns></returns>
        public void ReadVPFile(Model model, string fileName, IODiagnostic diag, double timeBegin = -1, double timeEnd = -1)
        {
            // A missing file returns silently and leaves any profiles already held untouched; the
            // lists are reset only once the file opens.
            if (File.Exists(fileName) == false) return;
            int Bdx, k;
            int nValues = 0;
            DateTime tdate;
            double OATime = 0;
            double value = 0;
            string[] sa;

            // Passing -1 for both bounds means the model run window is used; -1 for only one of
            // them keeps that literal bound.
            if (timeBegin == -1 && timeEnd == -1)
            {
                timeBegin = model.Timing.TBEGIN;
                timeEnd = model.Timing.TEND;
            }

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Each read replaces earlier profiles, so Times and pfDatas always describe
                    // one file.
                    Times = new List<double>();
                    pfDatas = new List<List<DataPoint>>();
                    while (!sr.EndOfStream)
                    {
                        string sLine = sr.ReadLine();
                        sLine = sLine.Trim();

                        // header lines will be either starting with * (free comment) or commands starting with $
                        if (sLine.StartsWith("*") || sLine.StartsWith("$") || sLine.StartsWith("!"))
                        {
                            if (sLine.StartsWith("$Base_Date="))
                                DateTime.TryParse(sLine.Substring(11, 10), out BaseDate);
                            continue;
                        }

                        // split the string using  spaces
                        sa = Regex.Split(sLine.Trim(), @"[\s" + @"," + "]+");
                        // first check if this is the number of values
                        if (sa.Length > 1)
                        {
                            // A line with more than one field is treated as a profile header; its
                            // first field is the point count. A failed parse sets nValues to 0, so
                            // no data lines are read for that header.
                            int.TryParse(sa[0], out nValues);
                            // the remainder should be the date
                            var ss = string.Join(" ", sa.Skip(1));
                            if (ss == null) break;
                            // The last ':' marks the minutes:seconds separator; cutting three
                            // characters past it keeps "ss" and drops anything after the time.
                            Bdx = ss.LastIndexOf(':');
                            if (Bdx > 0)
                            {
                                // assume that we are using yyyy-MM-dd HH:mm:ss or M/d/yyyy HH:mm:ss format
                                DateTime.TryParse(ss.Substring(0, Bdx + 3), out tdate);
                                double.TryParse(ss.Substring(Bdx + 3).Trim(), out value);
                                // Times are stored as days since BaseDate, e.g. 2023-01-01 10:30
                                // with base 2023-01-01 gives 0.4375.
                                OATime = tdate.ToOADate() - BaseDate.ToOADate();
                                // A header with no ':' keeps the previous OATime, so its data
                                // lines are filtered with the earlier profile's time.
                                if (OATime >= timeBegin && OATime <= timeEnd) Times.Add(OATime);
                            }
                            // now read the data
                            if (nValues >= 1 && OATime >= timeBegin && OATime <= timeEnd)
                            {
                                double[] dArray = new double[nValues];
                                double[] xArray = new double[nValues];
                                // the next should be the values
                                sLine = sr.ReadLine();
                                if (sLine == null) break;
                                // double.Parse throws on a non-numeric token, and the exception
                                // ends the whole read through the catch below.
                                dArray = Regex.Split(sLine.Trim(), @"[\s" + @"," + "]+").Select(s => double.Parse(s)).ToArray();
                                // then the data
                                sLine = sr.ReadLine();
                                if (sLine == null) break;
                                xArray = Regex.Split(sLine.Trim(), @"[\s" + @"," + "]+").Select(s => double.Parse(s)).ToArray();
                                // A profile is kept only when both rows have the same length;
                                // otherwise its time is still in Times, so Times can hold more
                                // entries than pfDatas.
                                if (dArray.Length >= 1 && dArray.Length == xArray.Length)
                                {
                                    Data = new List<DataPoint>();
                                    // AddPoint receives (value, depth), so X holds the measured
                                    // value and Y holds the depth row.
                                    for (k = 0; k < nValues; k++)
                                        if (k < dArray.Length)
                                            AddPoint(xArray[k],dArray[k]);
                                    pfDatas.Add(Data);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                CommonLib.ShowReadWriteFileError(fileName, excep, true);
            }
        }

        /// <summary>
        /// Load model results for the given station at the given location (cell) for the time locations (line) of the station observed data
        /// </summary>
        /// <param name="station"></param>
        /// <param name="model"></param>
        /// <param name="tcell"></param>
        /// <param name="diag"></param>
        public void LoadModel(Station station, Model model, Cell tcell, IODiagnostic diag = null)
        {
            //no cell given?
            if (tcell == null) return;

            int ClassOption = station.ClsID;
            EFDC_Layer Layer = new EFDC_Layer(1);
            Layer.Parameter = station.Parameter;
            // A negative K or one above KC selects the top layer KC.
            Layer.LayerOption = (station.K < 0) || (station.K > model.Grid.KC) ? model.Grid.KC : station.K;
            Layer.Model = model;
            EFDC_Layer BStressLayer = new EFDC_Layer(1);
            BStressLayer.Parameter = model.GetParameter(Parameters.Bottom_Elevation);
            BStressLayer.LayerOption = (station.K < 0) || (station.K > model.Grid.KC) ? model.Grid.KC : station.K;
            BStressLayer.Model = model;
            double[] times = model.Results.GetTimes(model.Results.OutputWS, false, diag);

            station.L = tcell.ID;
            station.Elev = tcell.BELV;

            List<Cell> cells = new List<Cell>();
            cells.Add(tcell);
            // Result readers take zero-based cell indices, while cell IDs are one-based.
            int[] idx = new int[] { tcell.ID - 1 };
            if (model.Results.IsOutputWCReady == false) return;
            OutputWS openedWS = model.Results.OutputWS;
            // The open state is recorded so that only files opened here are closed at the end.
            bool wsStatus = openedWS.IsOpened;
            if (!wsStatus && openedWS != null) openedWS.Open();
            OutputWC openedWC = model.Results.OutputWC;
            bool wcStatus = openedWC.IsOpened;
            if (!wcStatus && openedWC != null) openedWC.Open();
            string prefix = diag != null ? diag.Text : "";

            // load current results
            int l;
            float[][] current;
            float[][][] extraC = null;
            double[] dateTimes;
            if (diag != null) station.Parameter.Diag = diag;
            dateTimes = model.GetTimes(station.Parameter.ID, 0, out l, false, null);
            if (dateTimes == null) return;

            // load time by time result for the cell
            double datetime = 0;
            if (diag != null) diag.isWriteLog = false;

            // These groups ignore the station's class option and always request class 0.
            if (Layer.Parameter.Group == Group.WaterQuality || Layer.Parameter.Group == Group.Velocities ||
                Layer.Parameter.Group == Group.RPEM || Layer.Parameter.Group == Group.SedimentDiagenesis)
                ClassOption = 0;
            for (int n = 0; n < station.VPData.Times.Count; n++)
            {
                l = 0;
                datetime = station.VPData.Times[n];

                // find the model time closest to the observed datetime
                for (l = 0; l < dateTimes.Length; l++)
                {
                    if (dateTimes[l] > datetime)
                    {
                        int tmpidx = l - 1;
                        if (tmpidx >= 0)
                        {
                            //pick the closest datetime of the data resource
                            if (Math.Abs(dateTimes[l] - datetime) > Math.Abs(dateTimes[tmpidx] - datetime))
                            { l = tmpidx; break; }
                            else
                                break;

                        }
                        else
                            break;

                    }
                }

                // Observations later than every model time end the loop, so later profiles get no
                // model result.
                if (l >= dateTimes.Length) break;

                float[] bottomElevation;
                float[] depth;

                // Snapshot 0 uses the static cell bottom and depth instead of reading them from
                // output.
                if (l > 0)
                {
                    bottomElevation = model.Results.GetBottomElevation(dateTimes[l], l, idx, false);
                    depth = model.Results.GetWaterDepth(dateTimes[l], l, idx, false);
                }
                else
                {
                    bottomElevation = new float[1];
                    depth = new float[1];
                    bottomElevation[0] = tcell.BELV;
                    depth[0] = tcell.Depth;
                }

                if (diag != null) diag.Text = "Loading model times...";
                //Calculate & store the result of cell 
                if (diag != null) diag.Text = "";//Clear the diag text so next line will appear in a new line at the diag

                double datetimeOA = dateTimes[l];
                if (diag != null) diag.Text = String.Format("Station: {0}, Times: {1}", Name, datetimeOA);
                if (diag != null) diag.Prefix = String.Format("Station '{0}': ", station.Name);
                LayerOptions passlayeroption = new LayerOptions();
                passlayeroption.ClassOption = ClassOption;
                passlayeroption.WQOption = station.SubOpt;
                passlayeroption.DOCutoff = station.DOCutoff;
                passlayeroption.ToxicOption = station.SubOpt;
                passlayeroption.UseIce = station.UseIce;
                current = EFDC_Layers.GetDataVP(cells, out extraC, model, station.Parameter.ID, datetimeOA, l, l == 0, ref Layer, passlayeroption);
                if (diag != null) diag.Prefix = "";
                if (diag != null && n % 100 == 0)
                    diag.Text = prefix + String.Format(". Last: {0}, Current: {1}", dateTimes[dateTimes.Length - 1], dateTimes[l]);
                station.VPResult.Times.Add(dateTimes[l]);
                if (bottomElevation != null)
                {
                    List<DataPoint> data;
                    data = new List<DataPoint>();
                    double yValue = 0;
                    double xValue = 0;
                    double subTotByK;
                    // build the layer sums
                    double DZK = DZCK(model, tcell, tcell.KL - 2);
                    double[] wqKSums = new double[model.Grid.KC];
                    // wqKSums[k] is the cumulative thickness fraction to the centre of layer k;
                    // with two layers of 0.5 each the centres are 0.25 and 0.75.
                    wqKSums[tcell.KL - 1] = -DZK / 2;
                    for (int k = tcell.KL - 1; k < model.Grid.KC; k++)
                    {
                        if (k > 0)
                            wqKSums[k] = wqKSums[k - 1] + (DZCK(model, tcell, k) + DZCK(model, tcell, k - 1)) / 2;
                        else
                        {
                            wqKSums[k] += DZCK(model, tcell, k);
                            wqKSums[k] = wqKSums[k] / 2;
                        }
                    }
                    // The profile is closed at both ends: first a point at the bed and last a
                    // point at the surface, both with value 0. Readers skip these two points.
                    data.Add(new DataPoint(0, bottomElevation[0]));
                    for (int k = tcell.KL - 1; k < model.Grid.KC; k++)
                    {
                        // Layer-centre elevation is the bed plus fraction times depth, e.g. bed
                        // -10, depth 4, fraction 0.25 gives -9.
                        yValue = (bottomElevation[0] + wqKSums[k] * depth[0]);
                        // ParID -1 plots the value added to the bed elevation instead of the raw
                        // value.
                        if (station.ParID == -1)
                        {
                            if (current != null && current.Length > 0 && current[0].Length > 0)
                                subTotByK = bottomElevation[0] + current[0][k];
                            else
                                subTotByK = bottomElevation[0] + bottomElevation[0];
                            xValue = subTotByK * station.Scale + station.Shift;
                        }
                        else
                        {
                            if (current != null)
                                xValue = current[0][k] * station.Scale + station.Shift;
                        }
                        data.Add(new DataPoint(xValue, yValue));
                    }
                    data.Add(new DataPoint(0, bottomElevation[0] + depth[0]));

                    //add the data list here
                    station.VPResult.pfDatas.Add(data);
                }
            }
            if (diag != null) diag.isWriteLog = true;
            if (diag != null && station.VPResult.pfDatas.Count < 1 && station.VPData.Times.Count > 0) diag.Text = diag.Prefix + String.Format("Failed to load model output in data time: {0} to {1}.", station.VPData.Times[0], station.VPData.Times[station.VPData.Times.Count - 1]);
            // close the output files if they were opened here
            if (!wsStatus && openedWS != null) openedWS.Close();
            if (!wcStatus && openedWC != null) openedWC.Close();
        }

        /// <summary>
        /// Layer thickness fraction of layer k, zero below the bottom layer of the cell
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        double DZCK(Model model, Cell cell, int k)
        {
            // Layers below the cell's bottom layer KL have zero thickness.
            if (k < cell.KL - 1) return 0;
            return cell.DZC[k];
        }

        /// <summary>
        /// Compute error statistics for this (observed) VP time series given the computed (model) time series VP data
        /// </summary>
        /// <param name="obs">Model calculated VP time series</param>
        /// <param name="Par">Parameter</param>
        /// <param name="tcell"></param>
        /// <param name="stats">Error statistics matching timing of observation/model result comparisons - a list of ErrorStat, one for each Z</param>
        public void ErrorStatisticsVPData(TimeseriesVPData obs, EFDC.Parameter.Parameter Par, Cell tcell, out ErrorStat stats)
        {
            // initialize output
            stats = null;
            TimeseriesVPData tdatar = new TimeseriesVPData(this.BaseDate);
            TimeseriesVPData compTdata = new TimeseriesVPData(this.BaseDate);
            List<ErrorStat> errStats = new List<ErrorStat>();

            stats = new ErrorStat();

            int i = 0;
            int ii = 0;
            double obsTime = 0;
            try
            {
                ErrorStat prsStats = new ErrorStat();
                for (int t = 0; t < obs.pfDatas.Count; t++)
                {
                    // find the index of the time closest to the one to evaluate
                    tdatar.Data = new List<DataPoint>();
                    compTdata.Data = new List<DataPoint>();
                    i = 0;
                    obsTime = obs.Times[t];
                    // Same closest-time search as in LoadModel; an observation later than every
                    // result stops the comparison.
                    for (i = 0; i < Times.Count; i++)
                    {
                        if (Times[i] > obsTime)
                        { 
                            int tmpidx = i - 1;
                            if (tmpidx >= 0)
                            {
                                //pick the closest datetime of the data resource
                                if (Math.Abs(Times[i] - obsTime) > Math.Abs(Times[tmpidx] - obsTime))
                                {i = tmpidx; break;}
                                else
                                    break;
                            }else
                                break;
 

                        }

                    }
                    if (i >= Times.Count) break;
                    tdatar.Times.Add(obs.Times[t]);

                    // The closing bed and surface points are skipped, and X and Y are swapped so
                    // elevation becomes X.
                    for (ii = 1; ii < pfDatas[i].Count - 1; ii++)
                        tdatar.Data.Add(new DataPoint((double)pfDatas[i][ii].Y, pfDatas[i][ii].X));

                    if (pfDatas.Count > 0)
                    {
                        // The surface point is the last one, so observed depths are turned into
                        // elevations as surface minus depth.
                        float surfElev = pfDatas[i][pfDatas[i].Count - 1].Y;
                        for (ii = 0; ii < obs.pfDatas[t].Count; ii++)
                        {
                            if (i < pfDatas.Count)
                                compTdata.Data.Add(new DataPoint(surfElev - obs.pfDatas[t][ii].Y, obs.pfDatas[t][ii].X));
                        }
                    }
                    else
                    {
                        for (ii = 0; ii < obs.pfDatas[t].Count; ii++)
                            compTdata.Data.Add(new DataPoint(-obs.pfDatas[t][ii].Y, obs.pfDatas[t][ii].X));
                    }
                    // Statistics are tagged with the matched model time, not the observation time.
                    tdatar.ErrorStatistics(compTdata, Par, out prsStats,true, Times[i]);
                    errStats.Add(prsStats);
                }

                for (int s = 0; s < errStats.Count; s++) stats.Add(errStats[s]);

                if (Times != null && Times.Count > 0)
                    stats.ComputeErrors(Times[0], Times[Times.Count - 1]);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Combine VP data to Excel compatible data 
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="Stats"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public static TimeSeriesData CombineSeriesColumnsVP(TimeseriesVPData first, TimeseriesVPData second,
                                                          ErrorStat[] Stats, int option)
        {
            try
            {

                TimeSeriesData output = null;
                int colOffset = 1;
                int rank = 1;
                TimeComparer comparer = new TimeComparer(first.TimeTol);
                DateTime[] firstTimes = first.TimeValues();
                DateTime[] secondTimes = second.TimeValues();
                DateTime[] commonTimes = null;
                // prepare union or intersection arrays of times
                if (option == 1)
                    commonTimes = firstTimes.Union(secondTimes, comparer).ToArray();
                else
                    commonTimes = firstTimes.Intersect(secondTimes).ToArray();
                Array.Sort(commonTimes);
                int newColumns = rank + colOffset;
                int index = first.Times.Count;
                List<DataPoint> newdata = new List<DataPoint>();
                for (int i = 0; i < index && i < Stats.Length; i++)
                {
                    // Pairs are taken only up to the shorter of the observed and computed lists.
                    for (int s = 0; s < Stats[i].Obs.Count && s < Stats[i].Cmp.Count; s++)
                    {
                        double xValue = first.Times[i];
                        float xObs = (float)Stats[i].Obs[s];
                        float xCmp = (float)Stats[i].Cmp[s];
                        float[] yValue = new float[(2)] {
                            (float)xObs,    //vp type time series would have only two values on x axis in each profile
                            (float)xCmp
                        };
                        // Each point carries the profile time as X and the observed and computed
                        // values as a two-column Y.
                        newdata.Add(new DataPoint(xValue, yValue));
                    }

                }

                output = new TimeSeriesData(first.BaseDate);

                output.BaseDate = first.BaseDate;
                output.NoData = first.NoData;

                output.Data = newdata;
                output.Rank = newColumns;
                output.Columns = new string[2] { first.Name, second.Name };
                return output;
            }catch(Exception ex)
            { 
                Console.WriteLine("Error: " + ex.Message);
            
            }
            return null;
        }

        /// <summary>
        /// Compute plot and error report values for VP data given obs and res Timeseries VP datas
        /// </summary>
        /// <param name="obs">Observed VP time series</param>
        /// <param name="res">Modeled VP time series</param>
        /// <param name="Par"></param>
        /// <param name="stats"></param>
        public static void GetPlotVPData(TimeseriesVPData obs, TimeseriesVPData res, EFDC.Parameter.Parameter Par, out ErrorStat[] stats)
        {

            TimeseriesVPData tdatar = new TimeseriesVPData(obs.BaseDate);
            TimeseriesVPData compTdata = new TimeseriesVPData(res.BaseDate);
            int i = 0;

            stats = new ErrorStat[obs.pfDatas.Count];



            for (i = 0; i < obs.pfDatas.Count; i++)
            {
                compTdata.Data = new List<DataPoint>();
                tdatar.Data = new List<DataPoint>();

                compTdata.Times = obs.Times;
                // Profiles are paired by index, so res must have at least as many profiles as obs,
                // each with its closing points.
                for (int j = 1; j < res.pfDatas[i].Count - 1; j++)
                    compTdata.Data.Add(new DataPoint((double)res.pfDatas[i][j].Y, res.pfDatas[i][j].X));

                if (obs.pfDatas.Count > 0)
                {
                    // Observed depths are converted using the model surface elevation of the
                    // paired profile.
                    float surfElev = res.pfDatas[i][res.pfDatas[i].Count - 1].Y;
                    for (int j = 0; j < obs.pfDatas[i].Count; j++)
                    {
                        if (i < obs.pfDatas.Count)
                            tdatar.Data.Add(new DataPoint(surfElev - obs.pfDatas[i][j].Y, obs.pfDatas[i][j].X));
                    }
                }
                else
                {
                    for (int j = 0; j < obs.pfDatas[i].Count; j++)
                        tdatar.Data.Add(new DataPoint(-obs.pfDatas[i][j].Y, obs.pfDatas[i][j].X));

                }
                // error statistics referenced to the observation time
                compTdata.ErrorStatistics(tdatar, Par, out stats[i],true, obs.Times[i]);
            }
        }

        /// <summary>
        /// Write VP data to batch interpolation format file
        /// </summary>
        /// <param name="fileName"></param>
        public static void ExportVPToFile(TimeseriesVPData obs, TimeseriesVPData res, string fileName)
        {
            // create file
            using (StreamWriter outfile = new StreamWriter(fileName))
            {
                // write headers
                outfile.WriteLine("* Exported from EEMS at {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                outfile.WriteLine("* Vertical Profile Calibration Export");
                outfile.WriteLine("$BaseDate={0:yyyy-MM-dd}", res.BaseDate);
                outfile.WriteLine("$ProfileCount={0}", res.Times.Count);
                for (int t = 0; t < res.Times.Count; t++)
                {

                    DateTime date = res.BaseDate.AddDays(res.Times[t]);
                    outfile.WriteLine("$Profile={0:yyyy-MM-dd HH:mm:ss}", date);

                    var pDatas = res.pfDatas[t];
                    // skip the first and last points that close the profile
                    int layers = pDatas.Count - 2;
                    outfile.WriteLine("$Series=Model,{0}", layers);
                    outfile.WriteLine("$Columns=Elevation,Value");
                    for (int i = 1; i < pDatas.Count - 1; i++)
                    {
                        outfile.WriteLine("{0:F4}\t{1:F4}", pDatas[i].Y, pDatas[i].X);
                    }
                    if (obs != null && t < obs.pfDatas.Count)
                    {
                        var surfElev = pDatas[pDatas.Count - 1].Y;
                        // depth must be from surface
                        var data = obs.pfDatas[t].Select(pt => (depth: surfElev - pt.Y, value: pt.X)).OrderBy(pt => pt.depth).ToList();
                        outfile.WriteLine("$Series=Data,{0}", data.Count);
                        outfile.WriteLine("$Columns=Elevation,Value");
                        foreach (var value in data)
                        {
                            outfile.WriteLine("{0:F4}\t{1:F4}", value.depth, value.value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Interpolate  profile data for a given depth
        /// </summary>
        /// <param name="WEle"></param>
        /// <param name="itime"></param>
        /// <returns></returns>
        public double Interpolation(double WEle, int itime)
        {
            int N;
            int LOW, HIGH, MID;
            double dif;
            double epsilon = 0;
            double delt = 1;
            // N is the index of the last point; a profile with fewer than two points gives NaN.
            N = this.pfDatas[itime].Count - 1;
            if (N < 1) return double.NaN;

            //find the index of elevation right before the one to evaluate
            LOW = 0;
            HIGH = N;
            // Binary search assumes Y increases along the profile; outside the range the end
            // segment is extrapolated.
            while ((HIGH - LOW) > 1)
            {
                MID = (int)Math.Floor((LOW + HIGH) / 2.0);
                if (WEle >= pfDatas[itime][MID].Y)
                    LOW = MID;
                else
                    HIGH = MID;
            }
            // No need to check for equality in the zone boundaries
            dif = this.pfDatas[itime][HIGH].Y - pfDatas[itime][LOW].Y;
            //check for the boundaries of the profile
            //this works for above and below limits
            if (Math.Abs(WEle - pfDatas[itime][LOW].Y) <= epsilon)
                return pfDatas[itime][LOW].X;
            if (Math.Abs(WEle - pfDatas[itime][HIGH].Y) <= epsilon)
                return pfDatas[itime][HIGH].X;
            //check for equal points
            if (Math.Abs(dif) <= epsilon)
                return 0.5 * (pfDatas[itime][LOW].X + pfDatas[itime][HIGH].X);
            // finally interpolate
            try
            {
                delt = (WEle - pfDatas[itime][LOW].Y) / dif;
                return pfDatas[itime][LOW].X + delt * (pfDatas[itime][HIGH].X - pfDatas[itime][LOW].X);
            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
            return double.NaN;
        }
    }

}
