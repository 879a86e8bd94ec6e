/*
 * Reads cruise observations, vertical profiles of samples at track positions and times, into a
 * list of CruiseData and compares them with model results. Stations come from GetStation. Profiles
 * come from either a delimited layout or a fixed-width USGS layout, and the USGS reader takes
 * positions from the station list. LoadObservationData turns profiles into the Data series.
 * LoadTSResult samples the model at each profile's time and cell into Result, and LoadVPResult
 * walks the track between consecutive profiles to build paired quad meshes of interpolated
 * observations and model values on a distance–elevation section. Times are days after the run's
 * base date, and crData is the state all these steps share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;

using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.EFDC.FieldData;
using Geometry = EVRALIX.Common.Geometry;
namespace EVRALIX.EFDC
{
    /// <summary>
    /// CruiseStation class
    /// </summary>
    public class CruiseStation
    {
        /// <summary>
        /// Zero-based position in the station file; the USGS reader uses it to find the stations
        /// lying between two listed consecutively.
        /// </summary>
        public int Idx { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public float Z { get; set; }
    }

    /// <summary>
    /// CruiseData class
    /// </summary>
    public class CruiseData
    {
        /// <summary>
        /// Set only by the USGS reader; the delimited reader leaves it at zero.
        /// </summary>
        public float StationID { get; set; }
        public Cell Cell { get; set; }
        public double Time { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>
        /// Z and Data are parallel per-sample lists; Model is filled only for the section columns
        /// built by LoadVPResult, one entry per Z level.
        /// </summary>
        public List<float> Z { get; set; }
        public List<float> Data { get; set; }
        public List<float> Model { get; set; }
    }

    /// <summary>
    /// Cruise class
    /// </summary>
    public class Cruise
    {
        private ICoordinateTransformation _trans;
        #region Private members
        protected Model m_model = null;
        protected List<CruiseStation> crStation = new List<CruiseStation>();
        /// <summary>
        /// Filled by the readers and read by LoadTSResult and LoadVPResult, which therefore need
        /// LoadObservationData to run first.
        /// </summary>
        protected List<CruiseData> crData = new List<CruiseData>();

        public TimeSeriesData Data;
        public TimeSeriesData Result;

        /// <summary>
        /// ClsID, SubOpt and DOCutoff only reach the model through TSRequest.
        /// </summary>
        public int ClsID = 0;
        public int SubOpt = 0;
        public float DOCutoff;
        /// <summary>
        /// Only value 1 makes LoadObservationData fill Data from the profiles; the single-argument
        /// constructor keeps this default.
        /// </summary>
        protected int m_typePlot = 1;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor @Cruise object
        /// </summary>
        public Cruise(Model model, int typePlot)
        {
            m_model = model;
            m_typePlot = typePlot;
        }
        public Cruise(Model model)
        {
            UpdateModel(model);
        }
        public void UpdateModel(Model model)
        {
            m_model = model;
        }
        #endregion

        #region Properties
        public int TypePlot { set { m_typePlot = value; } }
        public List<CruiseStation> CRStation
        {
            get { return crStation; }
            set { crStation = value; }

        }

        public List<CruiseData> CRData
        {
            get { return crData; }
            set { crData = value; }

        }
        #endregion

        #region Methods

        /// <summary>
        /// Accepts two line layouts: a numeric time followed by x, y, z and value, or a date and
        /// clock field followed by x, y, z and value. Consecutive lines sharing time and position
        /// form one profile.
        /// </summary>
        private void GetDataEVRALIXFormat(string fileName, Parameters parId, ICoordinateTransformation trans)
        {
            double NextMinX = 0;
            double NextMinY = 0;
            try
            {
                double newValue = 0;
                CruiseData cr = null;
                DateTime baseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
                using (StreamReader sr = File.OpenText(fileName))
                {
                    string line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Blank lines and lines starting with '*' or '$' are skipped.
                        if (!string.IsNullOrEmpty(line) && line.Substring(0, 1) != "*" && line.Substring(0, 1) != "$") //Comment line
                        {
                            string[] values;
                            string delimiter = "";
                            int rtn = InputUtilities.ParseDataLine(line, out values, out delimiter);
                            if (rtn > 2 && double.TryParse(values[0], out newValue))
                            {
                                // A new profile starts when the time or the position differs from
                                // the current one. For example, lines at time 1.0 and point
                                // (10,20) with depths 0, 2 and 4 build one profile of three
                                // samples, while a following line at 1.0 but (11,20) starts
                                // another.
                                if (cr == null || cr.Time != newValue ||
                                    NextMinX != Parse.ParseDblSafe(values[1]) ||
                                    NextMinY != Parse.ParseDblSafe(values[2]))
                                {
                                    cr = new CruiseData();
                                    cr.Time = newValue;

                                    NextMinX = Parse.ParseDblSafe(values[1]);
                                    NextMinY = Parse.ParseDblSafe(values[2]);

                                    cr.X = NextMinX;
                                    cr.Y = NextMinY;
                                    cr.Z = new List<float>();
                                    cr.Data = new List<float>();

                                    cr.Z.Add(Parse.ParseFltSafe(values[3]));
                                    cr.Data.Add(Parse.ParseFltSafe(values[4]));
                                    crData.Add(cr);
                                }
                                else
                                {
                                    cr.Z.Add(Parse.ParseFltSafe(values[3]));
                                    cr.Data.Add(Parse.ParseFltSafe(values[4]));
                                }
                            }
                            else if (rtn > 3 && DateTime.TryParse(string.Format("{0} {1}", values[0], values[1]), out DateTime date))
                            {
                                // Day offset from the base date, e.g. a base of midnight on one
                                // day and 06:00 the next day gives 1.25.
                                newValue = date.ToOADate() - baseDate.ToOADate();
                                if (cr == null || cr.Time != newValue ||
                                        NextMinX != Parse.ParseDblSafe(values[2]) ||
                                        NextMinY != Parse.ParseDblSafe(values[3]))
                                {
                                    cr = new CruiseData();
                                    cr.Time = newValue;
                                    NextMinX = Parse.ParseDblSafe(values[2]);
                                    NextMinY = Parse.ParseDblSafe(values[3]);

                                    cr.X = NextMinX;
                                    cr.Y = NextMinY;
                                    cr.Z = new List<float>();
                                    cr.Data = new List<float>();

                                    cr.Z.Add(Parse.ParseFltSafe(values[4]));
                                    cr.Data.Add(Parse.ParseFltSafe(values[5]));
                                    crData.Add(cr);
                                }
                                else
                                {
                                    cr.Z.Add(Parse.ParseFltSafe(values[4]));
                                    cr.Data.Add(Parse.ParseFltSafe(values[5]));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure mid-file discards every profile read so far, including ones read
                // before this call.
                crData.Clear();
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }
        /// <summary>
        /// Reads a fixed-width USGS table with one line per sample. Lines of the same station form
        /// one profile, and positions come from crStation, so GetStation must run first.
        /// </summary>
        private void GetDataUSGSFormat(string fileName, Parameters parId, string strDate)
        {
            // Field i spans columns Fields[i] up to Fields[i+1], giving 18 fields; field 0 is the
            // station ID, 1 the clock time, 2 the depth, and 15 or 16 the parameter value.
            int[] Fields = new int[] { 0, 7, 13, 20, 27, 34, 43, 49, 55, 62, 69, 74, 80, 89, 94, 101, 108, 115, 123 };

            string[] strField = new string[Fields.Length - 1];
            bool isHaveStation = false;
            float stationId = 0;
            int idx = 0;
            int curIdx = 0;
            double time = 0;
            double X = 0;
            double Y = 0;
            float z = 0;
            float newData = 0;
            int ParStart = 0;
            // Parameters other than WTMP and DO keep ParStart at 0, the station-ID field.
            switch (parId)
            {
                case Parameters.WTMP:
                    ParStart = 15;
                    break;
                case Parameters.DO:
                    ParStart = 16;
                    break;
            }
            try
            {


                CruiseData cr = null;
                crData.Clear();
                curIdx = -1;
                using (StreamReader sr = File.OpenText(fileName))
                {
                    string line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // A data line must be longer than 13 characters once trimmed, and its
                        // first 6 characters must parse as a number.
                        if (line.Trim().Length > Fields[2] && float.TryParse(line.Substring(Fields[0], 6), out float tempId))
                        {
                            for (int i = 0; i < Fields.Length - 1; i++)
                            {
                                // Fields that lie past the end of a short line are not
                                // overwritten, so they keep the values from an earlier line
                                // because strField is reused.
                                if (line.Length >= Fields[i + 1])
                                    strField[i] = line.Substring(Fields[i], (Fields[i + 1] - Fields[i])).Trim();
                            }
                            // Lines with no value for the chosen parameter are dropped before any
                            // station handling.
                            if (string.IsNullOrWhiteSpace(strField[ParStart])) continue;
                            // A change of station ID starts a new profile; further lines from the
                            // same station append samples to it.
                            if (stationId != tempId)
                            {
                                stationId = Parse.ParseFltSafe(strField[0], stationId);
                                isHaveStation = false;
                                // For an ID missing from the station list, isHaveStation stays
                                // false, so its lines are ignored until another station appears.
                                CruiseStation st = crStation.FirstOrDefault(e => e.ID == stationId);
                                if (st != null)
                                {
                                    idx = st.Idx;
                                    // When the station index jumps, each station in between gets a
                                    // one-sample profile carrying the previous station's time and
                                    // first depth and value. For example, moving from index 2 to 5
                                    // adds fillers for 3 and 4.
                                    if (curIdx != -1 && Math.Abs(idx - curIdx) > 1)
                                    {
                                        int dif = idx > curIdx ? 1 : -1;
                                        int j = curIdx + dif;
                                        do
                                        {
                                            cr = new CruiseData();
                                            cr.StationID = crStation[j].ID;
                                            cr.Time = time;
                                            cr.X = crStation[j].X;
                                            cr.Y = crStation[j].Y;
                                            cr.Z = new List<float>();
                                            cr.Data = new List<float>();
                                            cr.Z.Add(z);
                                            cr.Data.Add(newData);
                                            crData.Add(cr);
                                            j += dif;
                                        } while (j != idx);
                                    }
                                    isHaveStation = true;
                                    curIdx = st.Idx;
                                    // The parse fallbacks keep the previous profile's depth and
                                    // value when a field does not parse.
                                    time = GetUSGSTime(strDate, strField[1]);
                                    z = Parse.ParseFltSafe(strField[2], z);
                                    newData = Parse.ParseFltSafe(strField[ParStart], newData);

                                    cr = new CruiseData();
                                    cr.StationID = stationId;
                                    cr.Time = time;
                                    cr.X = st.X;
                                    cr.Y = st.Y;
                                    cr.Z = new List<float>();
                                    cr.Data = new List<float>();
                                    cr.Z.Add(z);
                                    cr.Data.Add(newData);
                                    crData.Add(cr);
                                }
                            }
                            else
                            {
                                // Appended samples fall back to the first sample's depth and value
                                // of this profile, since z and newData are not updated here.
                                if (isHaveStation)
                                {
                                    cr.Z.Add(Parse.ParseFltSafe(strField[2], z));
                                    cr.Data.Add(Parse.ParseFltSafe(strField[ParStart], newData));
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                crData.Clear();
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }
        /// <summary>
        /// Converts an HMM or HHMM clock string to a fraction of a day and adds it to the date's
        /// day offset. For example, "1330" gives (13 + 30/60)/24 = 0.5625. Other lengths add
        /// nothing.
        /// </summary>
        private double GetUSGSTime(string strDate, string time)
        {
            double dSec = 0;
            if (time.Length == 3)
            {
                dSec = (Parse.ParseDblSafe(time.Substring(0, 1)) +
                       Parse.ParseDblSafe(time.Substring(1, 2)) / 60) / 24;
            }
            if (time.Length == 4)
            {
                dSec = (Parse.ParseDblSafe(time.Substring(0, 2)) +
                       Parse.ParseDblSafe(time.Substring(2, 2)) / 60) / 24;
            }

            DateTime date;
            DateTime baseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
            if (DateTime.TryParse(strDate, out date))
            {
                return date.ToOADate() - baseDate.ToOADate() + dSec;
            }
            // An unparsable date falls back to the run's begin date.
            return m_model.JsonInputData.RunControl.Timing.DateBegin.ToOADate() - baseDate.ToOADate() + dSec;
        }

        /// <summary>
        /// Each accepted line supplies x, y, station ID and name; Idx counts only accepted lines,
        /// so comments do not shift it.
        /// </summary>
        public void GetStation(string fileName)
        {
            double log = 0;
            double lat = 0;
            int i = 0;
            crStation.Clear();
            try
            {
                using (StreamReader sr = File.OpenText(fileName))
                {
                    string line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line != "" && line.Substring(0, 1) != "*" && line.Substring(0, 1) != "$") //Comment line
                        {
                            string[] values;
                            string delimiter = "";
                            int rtn = InputUtilities.ParseDataLine(line, out values, out delimiter);
                            if (double.TryParse(values[0], out log))
                            {
                                CruiseStation ds = new CruiseStation();
                                ds.Idx = i++;
                                ds.X = log;

                                // The fallback is ds.Y, which is still 0 at this point.
                                lat = Parse.ParseDblSafe(values[1], ds.Y);

                                int tryId = 0;
                                // An ID that does not parse becomes 0.
                                int.TryParse(values[2], out tryId);
                                ds.ID = tryId;

                                ds.Name = values[3];

                                ds.X = log;
                                ds.Y = lat;
                                crStation.Add(ds);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// A missing file leaves no profiles and an empty Data, so a station without a file shows
        /// nothing of the one read before it. The USGS layout is read only after stations are loaded.
        /// </summary>
        public void LoadObservationData(Station station = null)
        {
            crData.Clear();
            Data = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
            if (!File.Exists(station.FileData)) return;
            IODiagnostic.Instance.SetText("Loading data series from file for " + station.Name);
            if (station.isCruiseUSGS)
            {
                if (crStation.Count > 0)
                    GetDataUSGSFormat(station.FileData, station.Parameter.ID, station.Info);
            }
            else
                GetDataEVRALIXFormat(station.FileData, station.Parameter.ID, _trans);

            if (crData.Count == 0) return;
            // With K of 0 a profile becomes one point, the mean of its samples (10, 12 and 14 give
            // 12); otherwise every sample is added at the same time.
            if (m_typePlot == 1)
            {
                DateTime baseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
                Data = new TimeSeriesData(baseDate);
                for (int i = 0; i < crData.Count; i++)
                {
                    if (station.K == 0)
                    {
                        Data.AddPoint(crData[i].Time, crData[i].Data.Average());
                    }
                    else
                    {
                        for (int lay = 0; lay < crData[i].Data.Count; lay++)
                        {
                            Data.AddPoint(crData[i].Time, crData[i].Data[lay]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds Result from the model at each profile's time step and cell. Profiles outside the
        /// result times or outside the grid add nothing. The layer choice follows the station: a
        /// fixed layer when K is above 0, the profile's mean depth when averaging, otherwise one
        /// point for each sample depth.
        /// </summary>
        public void LoadTSResult(Station stn = null)
        {

            // With no result times, Result keeps whatever it held before.
            if (m_model.Results.Times == null) return;
            DateTime baseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
            Result = new TimeSeriesData(baseDate);

            IODiagnostic.Instance.Reset(crData.Count);
            var parId = stn.Parameter.ID;
            var times = m_model.GetTimes(parId);
            var request = TSRequest(parId);
            var domain = VerticalMode.DomainFor(m_model.GetParameter(parId));
            for (int i = 0; i < crData.Count; i++)
            {
                if (i % 30 == 0) IODiagnostic.Instance.MoveForward(i);
                // The step index is the one whose interval contains the profile time; endIndex
                // starts equal to it and Extract may move it.
                int valInx = FindTime(m_model, crData[i].Time);
                int endIndex = valInx;
                if (valInx == int.MinValue) continue;
                // Only the first grid cell containing the profile position is used.
                var cells = FindCell(m_model, crData[i].X, crData[i].Y);
                if (cells == null) continue;
                {
                    crData[i].Cell = cells[0];
                    if (stn.K > 0)
                    {
                        var verticalRequest = request with
                        {
                            Vertical = VerticalMode.FromLegacyLayerOption(stn.K, domain),
                        };
                        var temp = Extract(verticalRequest, cells, times, valInx, ref endIndex);
                        // The value taken belongs to the first cell, first time and first entry of
                        // the extracted block.
                        if (temp != null) Result.AddPoint(crData[i].Time, temp[0][0][0]);
                        continue;
                    }
                    if (stn.isCruiseAverage)
                    {
                        var verticalRequest = request with
                        {
                            Vertical = VerticalMode.FromLegacyLayerOption(stn.K, domain, crData[i].Z.Average()),
                        };
                        var temp = Extract(verticalRequest, cells, times, valInx, ref endIndex);
                        if (temp != null) Result.AddPoint(crData[i].Time, temp[0][0][0]);
                        continue;
                    }
                    for (int k = 0; k < crData[i].Data.Count; k++)
                    {
                        var verticalRequest = request with
                        {
                            Vertical = VerticalMode.FromLegacyLayerOption(0, domain, crData[i].Z[k]),
                        };
                        var temp = Extract(verticalRequest, cells, times, valInx, ref endIndex);
                        if (temp != null) Result.AddPoint(crData[i].Time, temp[0][0][0]);
                    }
                }
            }
            IODiagnostic.Instance.Done();
        }

        /// <summary>
        /// SubOpt feeds the WQ, toxic and time options at once, and DOCutoff also serves as
        /// TimeLen.
        /// </summary>
        public FieldRequest TSRequest(Parameters parId)
        {
            return new FieldRequest
            {
                ParameterId = parId,
                ClassOption = ClsID,
                WQOption = SubOpt,
                DOCutoff = DOCutoff,
                ToxicOption = SubOpt,
                TimeOption = SubOpt,
                TimeLen = DOCutoff,
            };
        }

        /// <summary>
        /// Builds a model series for the cells over the index range and returns the end index the
        /// provider actually used through endIndex.
        /// </summary>
        private float[][][] Extract(FieldRequest request, List<Cell> cells, double[] times, int beginIndex, ref int endIndex)
        {
            var values = FieldProviders.BuildTS(m_model, request, cells, TimeRange.ByIndex(times, beginIndex, endIndex));
            if (values == null) return null;
            endIndex = values.EndIndex;
            return values.Values;
        }

        /// <summary>
        /// Foot of the perpendicular from (Xc,Yc) onto the line through points 1 and 2. Example:
        /// line (0,0)–(1,1) and point (0,2) give A=1, B=0, A2=-1, B2=2 and a foot at (1,1).
        /// Vertical and horizontal lines are handled first to avoid infinite slopes.
        /// </summary>
        private void GetVerticalPoint(double X1, double Y1, double X2, double Y2, double Xc, double Yc, out double Xh, out double Yh)
        {
            if (X1 == X2)
            {
                Xh = X1;
                Yh = Yc;
                return;
            }
            if (Y1 == Y2)
            {
                Xh = Xc;
                Yh = Y1;
                return;
            }
            double A = (Y2 - Y1) / (X2 - X1);
            double B = Y1 - A * X1;
            double A2 = -1 / A;
            double B2 = Yc - A2 * Xc;
            Xh = (B2 - B) / (A - A2);
            Yh = A2 * Xh + B2;
        }
        /// <summary>
        /// Builds a distance–elevation section along the cruise track. Each segment between
        /// consecutive profiles is split at the grid cells it crosses, and each cell becomes a
        /// column of bed plus layer levels holding observed values interpolated from both profiles
        /// and model values from BuildVP. Neighbouring columns are then joined into quads, in data
        /// for observations and in result for the model.
        /// </summary>
        public void LoadVPResult(Parameters parId, out List<Cell> data, out List<Cell> result)
        {
            float Xcur = 0;
            float Xh = 0;
            float Zh = 0;
            float Dis = 0;
            double Xn, Yn, Xn1, Yn1;
            double Xhh, Yhh;
            double[] crTimes, crZs;
            float[] crValues;
            List<CruiseData> crDatas = new List<CruiseData>();
            CruiseData crD = null;

            IODiagnostic.Instance.SetText("Finding cruise path and Interpolate data.");
            IODiagnostic.Instance.Reset(crData.Count);
            var request = new FieldRequest
            {
                ParameterId = parId,
                Vertical = VerticalMode.FromLegacyLayerOption(0, VerticalMode.DomainFor(m_model.GetParameter(parId))),
            };
            // Starting at 1 pairs each profile with the one before it; fewer than two profiles, or
            // no usable column, leaves both outputs null.
            for (int i = 1; i < crData.Count; i++)
            {
                if (i % 5 == 0)
                    IODiagnostic.Instance.MoveForward(i);
                int valInx = FindTime(m_model, crData[i].Time);
                if (valInx == int.MinValue) continue;
                Xn1 = Xn = crData[i - 1].X;
                Yn1 = Yn = crData[i - 1].Y;
                Xn = crData[i].X;
                Yn = crData[i].Y;

                // A segment lying entirely inside one cell crosses no cell edge, so it gives null
                // and is skipped.
                List<Cell> cells = CellsIntersect(Xn1, Yn1, Xn, Yn);
                if (cells == null) continue;
                // Order the crossed cells along the segment, from the previous profile onwards.
                cells = cells.OrderBy(c => (c.Xc - Xn1) * (Xn - Xn1) + (c.Yc - Yn1) * (Yn - Yn1)).ToList();
                // Samples of both profiles are stacked, previous first, at their distances along the track, as interpolation input.
                crTimes = new double[crData[i - 1].Z.Count + crData[i].Z.Count];
                crZs = new double[crData[i - 1].Z.Count + crData[i].Z.Count];
                crValues = new float[crData[i - 1].Z.Count + crData[i].Z.Count];
                for (int j = 0; j < crData[i - 1].Z.Count; j++)
                {
                    crTimes[j] = Xh;
                    crZs[j] = crData[i - 1].Z[j];
                    crValues[j] = (float)crData[i - 1].Data[j];
                }
                int n = crData[i - 1].Z.Count;
                for (int j = 0; j < crData[i].Z.Count; j++)
                {
                    // The current profile sits one segment length further along. For example, with
                    // Xh=0 and a segment from (0,0) to (300,400), the previous samples are at 0
                    // and the current ones at 500.
                    crTimes[n + j] = Xh + Math.Sqrt((Xn - Xn1) * (Xn - Xn1) + (Yn - Yn1) * (Yn - Yn1));
                    crZs[n + j] = crData[i].Z[j];
                    crValues[n + j] = (float)crData[i].Data[j];
                }
                var dx1 = Xn - Xn1;
                var dy1 = Yn - Yn1;
                // Dis is added to Xh at the end of the pass, so Xh is the track distance at each
                // segment's start. Pairs skipped by the continue statements above do not advance
                // it.
                Dis = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);
                Xcur = 0;
                //cells.Count - 1 to loop valid points and skip last point ( cell not available)
                int m = (i == crData.Count - 1) ? cells.Count : cells.Count - 1;
                for (int j = 0; j < m; j++)
                {
                    crD = new CruiseData();
                    crD.Time = crData[i].Time;
                    crD.Cell = cells[j];
                    //Find start and end point that cross with element cell
                    if (j != 0)
                    {
                        var cellX = cells[j].Xc;
                        var cellY = cells[j].Yc;
                        GetVerticalPoint(Xn1, Yn1, Xn, Yn, cellX, cellY, out Xhh, out Yhh);
                        dx1 = Xhh - Xn1;
                        dy1 = Yhh - Yn1;
                        Xcur = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);
                    }

                    crD.X = Xcur + Xh;
                    crD.Z = new List<float>();
                    crD.Data = new List<float>();
                    crD.Model = new List<float>();
                    var currentCell = new List<Cell>();
                    currentCell.Add(cells[j]);
                    // The column starts at the bed elevation and rises by each layer's share of
                    // the depth at the profile's time.
                    var zData = cells[j].BELV;
                    // Depth comes from the results at this time step, with the cell's static depth
                    // used when the results return nothing.
                    var depth = m_model.Results.GetWaterDepth(crData[i].Time, valInx, new[] { cells[j].ID - 1 })?[0] ?? cells[j].Depth;
                    crD.Z.Add(zData);
                    // A single sample gives a constant column; otherwise observations are
                    // interpolated in distance and elevation, with the samples' mean also passed
                    // in.
                    Zh = crValues.Length == 1 ? crValues[0] :
                         Interpolation2D.Interpolate_XYZ(crD.X, zData, crTimes, crZs, crValues, crValues.Average(), 3, 3);
                    crD.Data.Add(Zh);
                    var cruise = FieldProviders.BuildVP(m_model, request, currentCell,
                        new TimeRef(crData[i].Time, valInx, valInx == 0));
                    float[][] results = cruise?.Values;
                    // A column is kept only when BuildVP returns values, so the Z, Data and Model
                    // lists of a stored column always have KC+1 entries.
                    if (results != null && results.Length > 0 && results[0] != null)
                    {
                        // The bed level reuses layer 0's model value, so Model[0] and Model[1]
                        // match and Model lines up with the KC+1 Z levels.
                        crD.Model.Add(results[0][0]);
                        for (int k = 0; k < m_model.Grid.KC; k++)
                        {
                            var globalDzcByK = m_model.Grid.ControlData.GridVertical.GlobalDzc;
                            // For example, BELV -10, depth 8 and two layers of 0.5 give levels
                            // -10, -6 and -2.
                            zData += globalDzcByK[k] * depth;
                            crD.Z.Add(zData);
                            Zh = crValues.Length == 1 ? crValues[0] :
                                 Interpolation2D.Interpolate_XYZ(crD.X, zData, crTimes, crZs, crValues, crValues.Average(), 3, 3);
                            crD.Data.Add(Zh);
                            crD.Model.Add(results[0][k]);
                        }
                        crDatas.Add(crD);
                    }
                }
                Xh += Dis;
            }
            data = null;
            result = null;
            if (crDatas.Count == 0) return;
            data = new List<Cell>();
            result = new List<Cell>();

            int A = 0;
            IODiagnostic.Instance.SetText("Preparing data to draw Cruise Profile.");
            IODiagnostic.Instance.Reset(crDatas.Count);
            // Each pair of neighbouring columns with KC+1 levels yields KC quads; for example, 3
            // columns and KC=2 give 4 cells in each output.
            for (int i = 1; i < crDatas.Count; i++)
            {
                if (i % 5 == 0) IODiagnostic.Instance.MoveForward(i);
                for (int j = 1; j < crDatas[i].Z.Count; j++)
                {
                    A++;
                    // Nodes run previous column top, previous bottom, current bottom, current top,
                    // and each Zn holds the observed value at that node.
                    Cell c = new Cell(null, A, i, j, 5);
                    c.Nodes[0] = (crDatas[i - 1].X, crDatas[i - 1].Z[j]);
                    c.Zn[0] = crDatas[i - 1].Data[j];
                    c.Nodes[1] = (crDatas[i - 1].X, crDatas[i - 1].Z[j - 1]);
                    c.Zn[1] = crDatas[i - 1].Data[j - 1];

                    c.Nodes[2] = (crDatas[i].X, crDatas[i].Z[j - 1]);
                    c.Zn[2] = crDatas[i].Data[j - 1];
                    c.Nodes[3] = (crDatas[i].X, crDatas[i].Z[j]);
                    c.Zn[3] = crDatas[i].Data[j];
                    data.Add(c);
                    // The model cell shares the observed cell's node positions and number, so both
                    // meshes overlay one to one.
                    Cell r = new Cell(null, A, i, j, 5);
                    for (int k = 0; k < 4; k++)
                    {
                        r.Nodes[k] = c.Nodes[k];
                    }
                    r.Zn[0] = crDatas[i - 1].Model[j];
                    r.Zn[1] = crDatas[i - 1].Model[j - 1];
                    r.Zn[2] = crDatas[i].Model[j - 1];
                    r.Zn[3] = crDatas[i].Model[j];
                    result.Add(r);
                }
            }
        }

        /// <summary>
        /// Returns every grid cell whose polygon has an edge crossed by the segment, in grid order,
        /// or null when none is crossed.
        /// </summary>
        private List<Cell> CellsIntersect(double X1, double Y1, double X2, double Y2)
        {
            Geometry.Point3D S1 = new Geometry.Point3D(X1, Y1, 0), E1 = new Geometry.Point3D(X2, Y2, 0), pCr;
            double rangCur1, rangCur2;
            List<Cell> result = null;
            for (int t = 0; t < m_model.Grid.Cells.Count; t++)
            {
                var s = m_model.Grid.Cells[t];
                Geometry.Polyline3D poly = s.Polygon();
                for (int i = 0; i < poly.PointCount - 1; i++)
                {
                    Geometry.Geometry.Intersect(S1, E1, poly.Points[i], poly.Points[i + 1], out pCr, out rangCur1, out rangCur2);
                    // Both parameters within 0..1 put the crossing on the segment and on the edge;
                    // the break adds each cell at most once.
                    if (rangCur1 >= 0 && rangCur1 <= 1 && rangCur2 >= 0 && rangCur2 <= 1)
                    {
                        if (result == null) result = new List<Cell>();
                        result.Add(s);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns i with Times[i] &lt;= obsTime &lt; Times[i+1], or int.MinValue before the first
        /// time or at or after the last. Example: Times {0, 0.5, 1} and 0.7 give 1.
        /// </summary>
        private int FindTime(Model model, double obsTime)
        {
            double[] Times = model.Results.Times;
            for (int i = 0; i < Times.Length - 1; i++)
            {
                if (Times[i] <= obsTime && obsTime < Times[i + 1])//valid Observation times
                {
                    return i;
                }
            }
            return int.MinValue;
        }
        /// <summary>
        /// Wraps the first cell containing the point in a one-element list, or returns null when
        /// the point is outside every cell.
        /// </summary>
        private List<Cell> FindCell(Model model, double X, double Y)
        {
            List<Cell> cells = null;
            foreach (Cell s in model.Grid.Cells)
            {
                if (s.Contains(X, Y))
                {
                    cells = new List<Cell>();
                    cells.Add(s);
                    return cells;
                }
            }
            return cells;
        }
        #endregion
    }       //End of Cruise
}
