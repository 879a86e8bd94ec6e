/*
 * Defines an online gridded dataset that downloads coordinate axes and field values from a server
 * over HTTP and parses the comma-separated text it returns, plus the Windows Forms entry point.
 * GetTimes uses GetCoords to fill the time axis and its begin/end range. GetField fetches a
 * rectangular grid and can save it to a file. DownloadData fetches the grid around a set of points
 * and interpolates a value for each point and time step. Dataset definitions are read from and
 * written to INI files as a General section holding a count, followed by numbered dataset
 * sections.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common.SystemHelpers;
using System.IO;
using System.Net;

using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;

namespace EVRALIX
{
  /// <summary>
  /// One dataset and its server settings. The Lng, Lat and Time axes and the Fields list are shared
  /// state: GetTimes and the axis lookups fill them, and the download methods read them.
  /// </summary>
  public class OnlineDataSet
  {
    #region Variables

    public string Name = "";
    public TimeOption TimeOption;
    public DataCycle FileCycle;
    public int MajorCycle;
    public int MinorCycle;
    public int Interval = 1;
    public DateTime BaseDate;
    public double TimeScale = 3600; // time in hour, official time = BaseDate + (Timescale * time)
    public string Server = "";

    // coordinate definitions
    public DataVariable Lng = new DataVariable("x", 21601, -180, 180);
    public DataVariable Lat = new DataVariable("y", 10801, -90, 90);
    public DataVariable Time = new DataVariable("time", 0, 0, 0);

    /// <summary>
    /// These stay at their extreme defaults until GetTimes sets them from the first and last
    /// entries of the time axis; DownloadData checks requested times against them.
    /// </summary>
    public DateTime TimeBegin = DateTime.MinValue;
    public DateTime TimeEnd = DateTime.MaxValue;

    // available data for a dataset
    public List<DataVariable> Fields = new List<DataVariable>();
    /// <summary>
    /// Set by DownloadData when a request throws or when no usable value was read or interpolated.
    /// </summary>
    public string ErrMsg = "";

    #endregion

    /// <summary>
    /// Requests Server followed by "?" and the variable name, then looks for the line starting with
    /// the name and "[". The line after it is split on commas and stored in field.Data. Entries
    /// that fail to parse become 0, because TryParse writes 0 to its out argument on failure.
    /// Returns null when nothing matches, when the match is the last line, or when the request
    /// throws.
    /// </summary>
    public float[] GetCoords(DataVariable field)
    {
      string req = Server + "?" + field.Name;
      using (var wc = new WebClient())
      {
        try
        {
          // This setting is process-wide, so it also applies to every later connection the process
          // opens.
          ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
          string content = wc.DownloadString(req);
          string[] lines = content.Split('\n');
          Console.WriteLine("Received  {0} lines, {1} bytes", lines.Length, content.Length);
          for (int k = 0, kmax = lines.Length; k < kmax; k++)
          {
            if (lines[k].StartsWith(field.Name + "[") && k < kmax - 1)
            {
              string[] words = lines[k + 1].Split(',');
              int n = words.Length;
              if (n > 0)
              {
                field.Data = new float[n];
                for (int i = 0; i < n; i++)
                {
                  // The parsed value is written straight into field.Data; no check is made that
                  // the axis values ascend.
                  float.TryParse(words[i].Trim(), out field.Data[i]);
                }
                return field.Data;
              }
            }
          }
        }
        catch (Exception ex)
        {
          Sentry.SentrySdk.CaptureException(ex);
          Console.WriteLine("Error: " + ex.Message);
        }
      }
      return null;
    }

    /// <summary>
    /// Returns null without a request when the dataset has no time option. Otherwise the range uses
    /// the first and last axis values. For example, with TimeScale 3600 and Time.Data {0, 3, 6},
    /// TimeEnd is BaseDate plus 6 hours.
    /// </summary>
    public float[] GetTimes()
    {
      if (TimeOption == TimeOption.None) { return null; }

      GetCoords(Time);
      if (Time.Data != null && Time.Data.Length > 0)
      {
        int n = Time.Data.Length;
        TimeBegin = BaseDate.AddSeconds(TimeScale * Time.Data[0]);
        TimeEnd = BaseDate.AddSeconds(TimeScale * Time.Data[n - 1]);
      }
      return Time.Data;
    }

    #region Get a field

    /// <summary>
    /// Downloads the rectangle from (lng1, lat1) to (lng2, lat2) into field.Data in row-major
    /// order, row 0 at Y1. Cells that get no valid value stay NaN. Returns true only when every
    /// cell received a valid value. When fileName is given and a response arrived, the data is also
    /// saved.
    /// </summary>
    public bool GetField(DataVariable field, double lng1, double lat1, double lng2, double lat2,
      DateTime time1, DateTime time2, string fileName = "")
    {
      bool res = false;
      // Axes are loaded from the server only when they have no entries yet, so the first call may
      // make extra requests.
      if (Lng.Count == 0) Lng.GetAxis(Server);
      if (Lat.Count == 0) Lat.GetAxis(Server);

      int i1 = Lng.Index(lng1);
      int j1 = Lat.Index(lat1);
      int i2 = Lng.Index(lng2);
      int j2 = Lat.Index(lat2);
      field.DX = Lng.Resolution;
      field.DY = Lat.Resolution;
      // The grid origin is snapped to the index returned by Index, not to lng1 itself, so X1 can
      // differ from the requested corner by up to one cell.
      field.X1 = Lng.Min + i1 * field.DX;
      field.Y1 = Lat.Min + j1 * field.DY;
      field.NX = i2 - i1 + 1;
      field.NY = j2 - j1 + 1;
      int n = field.NX * field.NY;

      double tt1 = 0, tt2 = 0;

      // make url request
      string req = this.Server;
      // Interval divides the hour offsets below, so zero is replaced by 1 and stored back in the
      // field.
      if (Interval == 0) Interval = 1;
      // A time range is used only when both bounds are set and ordered. Example: time1 = BaseDate
      // + 12 h with Interval 3 gives tt1 = 4.
      if (time1 > DateTime.MinValue && time2 < DateTime.MaxValue && time1 <= time2)
      {
        tt1 = time1.Subtract(BaseDate).TotalHours / Interval;
        tt2 = time2.Subtract(BaseDate).TotalHours / Interval;
        // Server is used as a format string: {0} takes field.File and {1} takes time1, so any date
        // pattern in Server is filled from the start time.
        req = string.Format(this.Server, field.File, time1);
      }
      else
      {
        req = string.Format(this.Server, field.File);
      }
      if (string.IsNullOrEmpty(field.Format))
      {
        if (field.TimeOption != TimeOption.None)
          field.Format = "{0}[{5}:1:{6}][{2}:1:{4}][{1}:1:{3}]";
        else
          field.Format = "{0}[{2}:1:{4}][{1}:1:{3}]";
      }
      // The placeholders are {0} name, {1} i1, {2} j1, {3} i2, {4} j2, {5} and {6} the time
      // bounds. The default template orders them time, latitude, longitude with stride 1. For
      // example, name "sst" with i1=10, j1=20, i2=12, j2=21 gives "sst[20:1:21][10:1:12]".
      string args = string.Format(field.Format, field.Name, i1, j1, i2, j2, tt1, tt2);

      req += "?" + System.Web.HttpUtility.UrlEncode(args);

      string msg = "";
      field.Data = new float[n];
      // Every cell starts as NaN so any cell left unfilled by the response stays marked as
      // missing.
      for (int q = 0; q < n; q++) field.Data[q] = float.NaN;
      using (var wc = new WebClient())
      {
        try
        {
          // https://learn.microsoft.com/en-us/dotnet/framework/network-programming/tls
          ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
          msg = wc.DownloadString(req);
          string[] lines = msg.Split('\n');
          Console.WriteLine("Received  {0} lines, {1} bytes", lines.Length, msg.Length);
          string[] ss;

          int nRead = 0;

          for (int i = 0; i < lines.Length; i++)
          {
            // The data block starts at a line headed by the name twice, joined by a dot. The next
            // NY lines are rows, and each row holds a leading entry before its NX values, so
            // values are read from position ii+1. Rows with no more than NX entries are skipped.
            if (lines[i].StartsWith(field.Name + '.' + field.Name))
            {
              for (int jj = 0; jj < field.NY; jj++)
              {
                ss = lines[++i].Split(',');
                if (ss.Length > field.NX)
                {
                  for (int ii = 0; ii < field.NX; ii++)
                  {
                    float val = float.NaN;
                    // A value counts only if it parses, is not NaN and differs from the field's
                    // NoData value.
                    if (float.TryParse(ss[ii + 1].Trim(), out val) && !float.IsNaN(val) && val != field.NoData)
                    {
                      field.Data[jj * field.NX + ii] = val;
                      nRead++;
                    }
                  }
                }
              }
            }
            else if (lines[i].StartsWith(field.Name + '.' + Lng.Name))
            {
              // Lines headed by the name and an axis name are followed by that axis's value line,
              // which is skipped.
              i++;
            }
            else if (lines[i].StartsWith(field.Name + '.' + Lat.Name))
            {
              i++;
            }
          }

          res = nRead >= n;
        }
        catch (Exception ex)
        {
          Console.WriteLine("Error: " + ex.Message);
          try
          {
            Sentry.SentrySdk.CaptureException(ex);
          }
          catch { }
        }
      }
      // Saving uses the raw response, so it runs even when some cells failed to parse. Nothing is
      // saved when the request failed.
      if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(msg))
      {
        string fext = Path.GetExtension(fileName).ToLower();
        Console.WriteLine("Saving data to " + fileName);
        if (fext == ".asc")
        {
          // Missing cells, whether NaN or the field's NoData, are written with this value, which
          // the NODATA_VALUE header declares.
          float nodata = -99999;
          try
          {
            using (StreamWriter wri = new StreamWriter(fileName))
            {
              wri.WriteLine("NCOLS {0}", field.NX);
              wri.WriteLine("NROWS {0}", field.NY);
              wri.WriteLine("XLLCORNER {0}", field.X1);
              wri.WriteLine("YLLCORNER {0}", field.Y1);
              wri.WriteLine("CELLSIZE {0}", field.DX);
              wri.WriteLine("NODATA_VALUE {0}", nodata);
              // An ASCII grid lists its top row first, while row 0 of field.Data lies at Y1, so
              // rows are written from NY-1 down to 0.
              for (int jj = field.NY - 1; jj >= 0; jj--)
              {
                for (int ii = 0; ii < field.NX; ii++)
                {
                  float val = field.Data[jj * field.NX + ii];
                  if (float.IsNaN(val) || val == field.NoData) val = nodata;
                  wri.Write("{0} ", val);
                }
                wri.WriteLine();
              }
            }
          }
          catch (Exception ex)
          {
            CommonLib.ShowReadWriteFileError(fileName, ex, true);
          }
        }
        else
        {
          // Any extension other than .asc receives the server response text unchanged.
          File.WriteAllText(fileName, msg);
        }
      }
      return res;
    }

    /// <summary>
    /// Interpolates field values at the points (x[j], y[j]) for each time step between time1 and
    /// time2. Results go into results[k][j], and the matching step times go into times. The point
    /// count is the shorter of the x and y lengths. Returns false when no points are given, the
    /// times are out of range, or nothing could be read or interpolated.
    /// </summary>
    public bool DownloadData(DataVariable field, float[] x, float[] y, DateTime time1, DateTime time2,
      ref DateTime[] times, ref float[][] results, bool[] flags, string fileName = "")
    {
      if (x == null || y == null) return false;
      int n = x.Length < y.Length ? x.Length : y.Length;
      if (n == 0) return false;
      float x1 = float.MaxValue, x2 = float.MinValue, y1 = float.MaxValue, y2 = float.MinValue;
      for (int j = 0; j < n; j++)
      {
        // Longitudes outside the axis range are shifted by 360 in the caller's own array. For
        // example, with a maximum of 180, a longitude of 190 becomes -170.
        if (x[j] > Lng.Max) x[j] -= 360;
        else if (x[j] < Lng.Min) x[j] += 360;
        if (x1 > x[j]) x1 = x[j];
        if (x2 < x[j]) x2 = x[j];
        if (y1 > y[j]) y1 = y[j];
        if (y2 < y[j]) y2 = y[j];
      }
      string msg;
      if (Lng.Count == 0) Lng.GetAxis(Server);
      if (Lat.Count == 0) Lat.GetAxis(Server);

      // make url datarequest
      int i1 = Lng.Index(x1);
      int j1 = Lat.Index(y1);
      int i2 = Lng.Index(x2);
      int j2 = Lat.Index(y2);

      // Each direction must span at least two indices so that every cell has an ii+1 and jj+1
      // neighbour. For example, when all points fall in one column, i2 becomes i1 + 1 and ni = 2.
      if (i2 <= i1) i2 = i1 + 1;
      if (j2 <= j1) j2 = j1 + 1;
      double dx = Lng.Resolution;
      double dy = Lat.Resolution;
      double minx = Lng.Min + i1 * dx;
      double miny = Lat.Min + j1 * dy;
      int ni = i2 - i1 + 1;
      int nj = j2 - j1 + 1;
      int nk = 1;
      int k1 = 0, k2 = 0;
      if (field.TimeOption != TimeOption.None)
      {
        // The time axis is fetched on first use only.
        if (Time.Data == null || Time.Data.Length == 0) GetTimes();
        if (Time.Data != null && Time.Data.Length > 0)
        {
          if (time1 >= TimeBegin && time1 <= TimeEnd && time2 >= TimeBegin && time2 <= TimeEnd)
          {
            float tt1 = (float)(time1.Subtract(BaseDate).TotalSeconds / TimeScale);
            float tt2 = (float)(time2.Subtract(BaseDate).TotalSeconds / TimeScale);
            // A negative BinarySearch result is the complement of the insertion point. For
            // example, with Time.Data {0, 3, 6} and tt1 = 4, the result is ~2, so k1 becomes 2 and
            // the step at 6 is used.
            k1 = Array.BinarySearch(Time.Data, tt1);
            k2 = Array.BinarySearch(Time.Data, tt2);
            if (k1 < 0)
            {
              msg = "The dataset does not have data for the beginning time!" +
                "\nYou should pay attention to the beginning time and Time Zone";
              AutoClosingMessageBox.Show(msg, "No data found", 2000);
              Console.WriteLine("Warning: " + msg.Replace("\n", string.Empty));
              k1 = ~k1;
              // When the requested time lies past the last axis value, there is no step to fall
              // back on.
              if (k1 >= Time.Data.Length) return false;
            }
            if (k2 < 0)
            {
              msg = "The dataset does not have data for the ending time!" +
                "\nYou should pay attention to the ending time and Time Zone";
              AutoClosingMessageBox.Show(msg, "No data found", 2000);
              Console.WriteLine("Warning: " + msg.Replace("\n", string.Empty));
              k2 = ~k2;
              if (k2 >= Time.Data.Length) return false;
            }
            // A start index beyond the end index yields no steps and the call fails.
            nk = k2 - k1 + 1;
            if (nk <= 0) return false;
            times = new DateTime[nk];
            for (int k = 0; k < nk; k++)
            {
              times[k] = BaseDate.AddSeconds(TimeScale * Time.Data[k1 + k]);
            }
          }
          else
          {
            msg = "The dataset does not have data for the required time!";
            AutoClosingMessageBox.Show("The dataset does not have data for the required time!", "No data found", 20);
            Console.WriteLine("Warning: " + msg);
            return false;
          }
        }
      }

      // make url request

      string url = this.Server;
      if (Interval == 0) Interval = 1;
      // The same Server format rule as in GetField applies: {0} takes File and {1} takes the start
      // time.
      if (time1 > DateTime.MinValue && time2 < DateTime.MaxValue && time1 <= time2)
      {
        url = string.Format(this.Server, field.File, time1);
      }
      else
      {
        url = string.Format(this.Server, field.File);
      }
      if (string.IsNullOrEmpty(field.Format))
      {
        if (field.TimeOption != TimeOption.None)
          field.Format = "{0}[{5}:1:{6}][{2}:1:{4}][{1}:1:{3}]";
        else
          field.Format = "{0}[{2}:1:{4}][{1}:1:{3}]";
      }

      // Unlike GetField, the time placeholders here take the axis indices k1 and k2, not hour
      // offsets.
      var args = string.Format(field.Format, field.Name, i1, j1, i2, j2, k1, k2);

      string req = url + "?" + System.Web.HttpUtility.UrlEncode(args);

      msg = "";
      int nRead = 0;
      float[][][] datas = null;
      using (WebClient wc = new WebClient())
      {
        try
        {
          // https://learn.microsoft.com/en-us/dotnet/framework/network-programming/tls
          ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
          msg = wc.DownloadString(req);
          string[] lines = msg.Split('\n');
          Console.WriteLine("Received  {0} lines, {1} bytes", lines.Length, msg.Length);
          string[] ss;

          for (int i = 0; i < lines.Length; i++)
          {
            if (lines[i].StartsWith(field.Name + '.' + field.Name))
            {
              // Values are held as datas[step][row][column], with rows ordered from the lower edge
              // at miny.
              datas = new float[nk][][];
              for (int k = 0; k < nk; k++)
              {
                datas[k] = new float[nj][];
                for (int j = 0; j < nj; j++)
                {
                  ss = lines[++i].Split(',');
                  if (ss.Length > ni)
                  {
                    datas[k][j] = new float[ni];
                    for (int q = 0; q < ni; q++) datas[k][j][q] = float.NaN;
                    for (int ii = 0; ii < ni; ii++)
                    {
                      float val = float.NaN;
                      if (float.TryParse(ss[ii + 1].Trim(), out val) && !float.IsNaN(val) && val != field.NoData)
                      {
                        datas[k][j][ii] = val;
                        nRead++;
                      }
                    }
                  }
                }
              }
            }
            else if (lines[i].StartsWith(field.Name + '.' + Lng.Name))
            {
              i++;
            }
            else if (lines[i].StartsWith(field.Name + '.' + Lat.Name))
            {
              i++;
            }
          }
          // Within this method the raw response is written only after a successful download and
          // parse.
          if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(msg))
          {
            File.WriteAllText(fileName, msg);
          }
        }
        catch (Exception ex)
        {
          Sentry.SentrySdk.CaptureException(ex);
          ErrMsg = ex.Message;
          Console.WriteLine("Error: " + ex.Message);
        }
      }
      if (nRead == 0)
      {
        ErrMsg = string.Format("There is no Data at {0}", Name);
        return false;
      }

      // interpolation
      if (results == null) results = new float[nk][];
      float[] ww = new float[4];
      float[] uu = new float[4];
      int nResult = 0;
      for (int k = 0; k < nk; k++)
      {
        if (results[k] == null)
          results[k] = new float[n];
        for (int j = 0; j < n; j++)
        {
          // When flags is given, points whose flag is false are not interpolated.
          if (flags != null && !flags[j]) { continue; }
          // Finds the cell holding the point. For example, with minx 10, dx 0.25 and x 10.6, ii =
          // 2, giving a cell from 10.5 to 10.75.
          int ii = (int)((x[j] - minx) / dx);
          int jj = (int)((y[j] - miny) / dy);
          // A point on the last grid line is moved into the cell before it, so the ii+1 and jj+1
          // corners stay in range.
          if (ii == ni - 1) ii--;
          if (jj == nj - 1) jj--;
          if (ii < 0 || ii >= ni || jj < 0 || jj >= nj) continue;
          double x11 = minx + ii * dx;
          double y11 = miny + jj * dy;
          double x22 = minx + (ii + 1) * dx;
          double y22 = miny + (jj + 1) * dy;
          // Corners are weighted by inverse squared distance and numbered counter-clockwise from
          // the lower-left corner.
          ww[0] = Weight(x11 - x[j], y11 - y[j]);
          ww[1] = Weight(x22 - x[j], y11 - y[j]);
          ww[2] = Weight(x22 - x[j], y22 - y[j]);
          ww[3] = Weight(x11 - x[j], y22 - y[j]);
          uu[0] = datas[k][jj][ii];
          uu[1] = datas[k][jj][ii + 1];
          uu[2] = datas[k][jj + 1][ii + 1];
          uu[3] = datas[k][jj + 1][ii];
          float uv = 0;
          float wv = 0;
          for (int i = 0; i < 4; i++)
          {
            // NaN corners are left out and the remaining weights are normalised. If all four
            // corners are NaN, wv stays 0 and the point is left unset.
            if (!float.IsNaN(uu[i]))
            {
              uv += ww[i] * uu[i];
              wv += ww[i];
            }
          }
          if (wv > 0)
          {
            results[k][j] = uv / wv;
            nResult++;
          }
        }
      }
      if (nResult == 0)
      {
        ErrMsg = string.Format("There is no Data at {0}", Name);
      }
      return nResult > 0;
    }

    /// <summary>
    /// Returns the inverse squared distance. For example, dX 0.5 and dY 0 give 1 / 0.25 = 4. A
    /// near-zero distance returns 1e9, so a coincident corner dominates the weighted average.
    /// </summary>
    public float Weight(double dX, double dY)
    {
      float res = (float)(dX * dX + dY * dY);
      return Math.Abs(res) < 1e-9 ? 1e9f : 1 / res;
    }

    #endregion

    #region Load & save dataset to a data file

    /// <summary>
    /// Each key falls back to the current value, so missing keys leave fields unchanged. The axes
    /// and field definitions are read only when Fields is positive, and the existing Fields list is
    /// then replaced.
    /// </summary>
    public virtual void LoadFromFile(IniFile fi, string section)
    {
      int ntype = (int)TimeOption;
      Name = fi.ReadString(section, "Name", Name);
      Server = fi.ReadString(section, "Server", Server);
      TimeOption = (TimeOption)fi.ReadInteger(section, "Type", ntype);
      BaseDate = fi.ReadDateTime(section, "BaseDate", BaseDate);
      FileCycle = (DataCycle)fi.ReadInteger(section, "FileCycle", (int)FileCycle);
      MajorCycle = fi.ReadInteger(section, "MajorCycle", MajorCycle);
      MinorCycle = fi.ReadInteger(section, "MinorCycle", MinorCycle);
      Interval = fi.ReadInteger(section, "Interval", Interval);
      TimeScale = fi.ReadDouble(section, "TimeScale", TimeScale);


      int numFields = fi.ReadInteger(section, "Fields", 0);
      if (numFields > 0)
      {
        string line = fi.ReadString(section, "Time", "");
        Time.ParseCoords(line);
        line = fi.ReadString(section, "Lng", "");
        Lng.ParseCoords(line);
        line = fi.ReadString(section, "Lat", "");
        Lat.ParseCoords(line);
        Fields.Clear();
        for (int i = 0; i < numFields; i++)
        {
          DataVariable fld = new DataVariable();
          // Read Field Definitions from file
          line = fi.ReadString(section, string.Format("Field{0}", i + 1), "");
          fld.ParseParams(line);
          Fields.Add(fld);
        }
      }
    }

    /// <summary>
    /// Writes keys matching the ones LoadFromFile reads. Axes are stored as name, count, min and
    /// max, with two decimals for the limits; each field is stored as seven comma-separated values.
    /// </summary>
    public virtual void SaveToFile(IniFile fi, string section)
    {
      fi.WriteString(section, "Name", Name);
      fi.WriteString(section, "Server", Server);
      fi.WriteInteger(section, "Type", (int)TimeOption);
      fi.WriteDateTime(section, "BaseDate", BaseDate);
      fi.WriteInteger(section, "FileCycle", (int)FileCycle);
      fi.WriteInteger(section, "MajorCycle", MajorCycle);
      fi.WriteInteger(section, "MinorCycle", MinorCycle);
      fi.WriteInteger(section, "Interval", Interval);
      fi.WriteDouble(section, "TimeScale", TimeScale);
      fi.WriteInteger(section, "Fields", Fields.Count);
      fi.WriteString(section, "Time", string.Format("{0},{1},{2:F2},{3:F2}",
        Time.Name, Time.Count, Time.Min, Time.Max));
      fi.WriteString(section, "Lng", string.Format("{0},{1},{2:F2},{3:F2}",
        Lng.Name, Lng.Count, Lng.Min, Lng.Max));
      fi.WriteString(section, "Lat", string.Format("{0},{1},{2:F2},{3:F2}",
        Lat.Name, Lat.Count, Lat.Min, Lat.Max));

      for (int i = 0; i < Fields.Count; i++)
      {
        DataVariable fld = Fields[i];
        fi.WriteString(section, string.Format("Field{0}", i + 1), string.Format("{0},{1},{2},{3},{4},{5},{6}",
          fld.Name, fld.Scale, fld.NoData, (int)fld.TimeOption, fld.Desc, fld.File, fld.Format));
      }

    }


    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// Reads the count from the General section's "datasets" key, then loads sections dataset1 to
    /// datasetN in order. The virtual LoadFromFile lets subclasses read extra keys.
    /// </summary>
    public static List<T> LoadFromFile<T>(string fileName) where T : OnlineDataSet
    {
      List<T> datasets = new List<T>();
      // Read dataset definitions from file
      using (IniFile fi = new IniFile(fileName))
      {
        string section = "General";
        // read general parameters
        int numDatasets = fi.ReadInteger(section, "datasets", 0);
        if (numDatasets > 0)
        {
          for (int n = 1; n <= numDatasets; n++)
          {
            section = string.Format("dataset{0}", n);
            // Passing null arguments to Activator.CreateInstance selects the parameterless
            // constructor, so T must have one.
            T dataset = (T)Activator.CreateInstance(typeof(T), null);
            dataset.LoadFromFile(fi, section);
            datasets.Add(dataset);
          }
        }
      }
      return datasets;
    }

    /// <summary>
    /// Save All Datasets to a file
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="datasets"></param>
    public static void SaveToFile<T>(List<T> datasets, string fileName) where T : OnlineDataSet
    {
      // Writes the count first and then one numbered section per dataset, the layout the static
      // LoadFromFile reads back.
      using (IniFile fi = new IniFile(fileName))
      {
        string section = "General";
        int n = datasets.Count;
        // write general parameters
        fi.WriteInteger(section, "datasets", n);

        for (int i = 0; i < n; i++)
        {
          section = string.Format("dataset{0}", i + 1);
          datasets[i].SaveToFile(fi, section);
        }
      }
    }

    #endregion

  }
  static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      // The usual Windows Forms start-up: visual styles are enabled before any form is created,
      // and the converter form runs on this STA thread until it closes.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new frmHorizontal_Coordinate_Converter(48));
    }
  }
}
