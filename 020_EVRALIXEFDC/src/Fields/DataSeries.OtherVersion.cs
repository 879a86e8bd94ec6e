/*
 * Holds one time series of values, NC components by NK layers per time, loads it from a text file
 * and interpolates it linearly in time. Static helpers build lists of series from a CSV index file
 * or from a flat string list read five entries at a time. Each entry is then filled by
 * ReadDataFromFile, and WriteListToFile writes the index back. ReadDataFromFile fills Times and
 * Values, and Interpolate later resets Count from Times. For wind series with two components, each
 * speed and direction pair is turned into x and y components as it is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

using EVRALIX.Common;

namespace EVRALIX.EFDC.Fields
{
  public class DataSeries
  {
    public FieldDataType Type;

    public string Name { get; set; }
    public float X { get; set; }
    public float Y { get; set; }
    public int NC { get; set; }
    public int NK { get; set; }

    public int Count;
    public DateTime[] Times;
    public float[][][] Values;
    public string DataFile { get; set; }

    public DateTime BaseDate;

    /// <summary>
    /// NC and NK are raised to at least 1 so the allocation loops always make one slot. BaseDate
    /// anchors numeric day offsets in ReadDataFromFile.
    /// </summary>
    public DataSeries(Model model, FieldDataType type, int nc, int nk)
    {
      Type = type;
      BaseDate = model.Timing.DateBase;
      NC = nc > 0 ? nc : 1;
      NK = nk > 0 ? nk : 1;
    }

    /// <summary>
    /// Uses the pair of records around the time. Times before the first record use the first pair
    /// and times after the last use the last pair, so the weight falls outside 0..1 and the values
    /// are extrapolated, not clamped. Returns null when there is no data, and the stored Values[0]
    /// array itself when there is a single record.
    /// </summary>
    public float[][] Interpolate(DateTime time)
    {
      if (Times == null || Values == null || Times.Length < 1) { return null; }

      Count = Times.Length;
      if (Count == 1)
      {
        return Values[0];
      }

      int tidx = 0;
      if (time < Times[0])
      {
        tidx = 0;
      }
      else if (time > Times[Count - 1])
      {
        tidx = Count - 2;
      }
      else
      {
        // The scan assumes Times is ascending; when times tie, the first matching interval is
        // used.
        for (int i = 0; i < Count - 1; i++)
        {
          if (time >= Times[i] && time <= Times[i + 1])
          {
            tidx = i;
            break;
          }
        }
      }

      double dT = Times[tidx + 1].Subtract(Times[tidx]).TotalDays;
      // Example: records at day 0 and day 2 and a time of day 0.5 give wt = 0.25, so the value is
      // v0 + 0.25 * (v1 - v0). Two equal record times give the midpoint instead of dividing by
      // zero.
      double wt = Math.Abs(dT) < 1E-12 ? 0.5 :
        time.Subtract(Times[tidx]).TotalDays / dT;

      float[][] vals = new float[NC][];
      for (int nc = 0; nc < NC; nc++)
      {
        vals[nc] = new float[NK];
        for (int nk = 0; nk < NK; nk++)
        {
          vals[nc][nk] = (float)(Values[tidx][nc][nk] + wt * (Values[tidx + 1][nc][nk] - Values[tidx][nc][nk]));
        }
      }

      return vals;
    }

    /// <summary>
    /// Returns quietly when the file is missing. Any exception goes to the common file-error
    /// handler, leaving whatever was read so far.
    /// </summary>
    public void ReadDataFromFile(string fileName)
    {
      if (!File.Exists(fileName)) { return; }

      try
      {
        using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
          string[] split; string line;
          while (!sr.EndOfStream)
          {
            line = sr.ReadLine();
            // Lines starting with these markers are skipped, including any line that starts with C
            // or c.
            if (line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("!") || line.StartsWith("C") || line.StartsWith("c"))
            {
              continue;
            }

            split = line.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

            if (split.Length == 0) { continue; }
            // The first token of a header line is the record count. A line whose count is not a
            // positive integer is ignored, and each valid count starts a new block that replaces
            // the earlier Times and Values.
            int.TryParse(split[0], out Count);

            if (Count > 0) // Series Data
            {
              Times = new DateTime[Count];
              Values = new float[Count][][];
              string[] names = new string[Count];

              for (int i = 0; i < Count; i++)
              {
                line = sr.ReadLine();
                // If the file ends early, the arrays shrink to the records already read.
                if (line == null)
                {
                  Count = i;
                  Array.Resize(ref Times, i);
                  Array.Resize(ref Values, i);
                  break;
                }
                split = line.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // A colon after the first character and more than two tokens mark a date-time
                // record: the first two tokens form the timestamp and the values start at the
                // third. Otherwise the first token is a day offset from BaseDate.
                if (line.IndexOf(":") > 0 && split.Length > 2)
                {
                  DateTime.TryParse(split[0] + " " + split[1], out Times[i]);
                  int si = 2;
                  Values[i] = new float[NC][];
                  for (int v = 0; v < NC; v++)
                  {
                    Values[i][v] = new float[NK];
                    for (int k = 0; k < NK; k++)
                    {
                      // Values missing at the end of a row stay 0.
                      if (si < split.Length)
                      {
                        float.TryParse(split[si++], out Values[i][v][k]);
                      }
                    }
                  }
                }
                else
                {
                  double tVal = 0;
                  // Example: a token of 1.5 gives BaseDate plus 1 day 12 hours.
                  double.TryParse(split[0], out tVal);
                  int si = 1;
                  Values[i] = new float[NC][];
                  for (int v = 0; v < NC; v++)
                  {
                    Values[i][v] = new float[NK];
                    for (int k = 0; k < NK; k++)
                    {
                      if (si < split.Length)
                      {
                        float.TryParse(split[si++], out Values[i][v][k]);
                      }
                    }
                  }

                  Times[i] = BaseDate.AddDays(tVal);
                }

                // Component 0 holds the speed and component 1 the direction in degrees, and the
                // angle used is 90 minus the direction. Example: speed 10 with direction 90 gives
                // angle 0, so x = 10 and y = 0; direction 0 gives x ≈ 0 and y = 10.
                if (Type == FieldDataType.Wind && NC == 2)
                {
                  double angle = (90 - Values[i][1][0]) * Math.PI / 180.00;
                  double vx = Values[i][0][0] * Math.Cos(angle);
                  double vy = Values[i][0][0] * Math.Sin(angle);
                  Values[i][0][0] = (float)vx;
                  Values[i][1][0] = (float)vy;
                }
              }
            }
          }
        }
      }
      catch (Exception exp)
      {
        Common.CommonLib.ShowReadWriteFileError(fileName, exp, true);
      }
    }

    /// <summary>
    /// Returns the heading's position, or the passed index when the heading is absent, so the
    /// current column stays in use.
    /// </summary>
    public static int getColumnIndex(string[] columns, string heading, int index)
    {
      int i = Array.IndexOf(columns, heading);
      if (i == -1) { return index; }
      return i;
    }

    /// <summary>
    /// Returns null when the file is missing. If an exception stops the read partway, the list
    /// holds the series read so far.
    /// </summary>
    public static BindingList<DataSeries> ReadListFromFile(Model model, FieldDataType type, string path)
    {
      if (!File.Exists(path)) { return null; }


      BindingList<DataSeries> list = new BindingList<DataSeries>();

      try
      {
        int idxName = 0;
        int idxX = 1;
        int idxY = 2;
        int idxF = 3;

        foreach (var line in File.ReadLines(path))
        {
          if (string.IsNullOrEmpty(line)) { continue; }
          // Lines are upper-cased before splitting, so names and paths are stored in upper case.
          var items = line.Trim().ToUpper().Split(new char[] { ',', '\t' });

          // Any row containing ID, or both X and Y, is a header that remaps the columns; headers
          // may repeat. With no header the defaults are ID, X, Y and PATH in columns 0 to 3.
          if (items.Contains("ID") || (items.Contains("X") && items.Contains("Y")))
          {
            idxName = getColumnIndex(items, "ID", idxName);
            idxX = getColumnIndex(items, "X", idxX);
            idxY = getColumnIndex(items, "Y", idxY);
            idxF = getColumnIndex(items, "PATH", idxF);
            continue;
          }

          if (string.IsNullOrEmpty(items[idxF])) { Console.WriteLine("Warning - Field data file path is empty"); continue; }
          if (!File.Exists(items[idxF])) { Console.WriteLine("Warning - Can't find field data file at: " + items[idxF]); continue; }

          // Wind series get two components (speed, direction) and other types get one, always with
          // one layer.
          DataSeries fd = new DataSeries(model, type, type == FieldDataType.Wind ? 2 : 1, 1);
          // The parse falls back to the current value, 0, when the text is not a number.
          fd.X = Utilities.ParseFltSafe(items[idxX], fd.X);
          fd.Y = Utilities.ParseFltSafe(items[idxY], fd.Y);
          fd.Name = items[idxName];
          fd.DataFile = items[idxF];

          fd.ReadDataFromFile(fd.DataFile);
          list.Add(fd);
        }
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
        Common.SystemHelpers.DialogService.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      return list;
    }


    /// <summary>
    /// Reads the list as records of five strings: name, X, Y, an unused entry and the data file
    /// path. Strings left over after the last full record are ignored; for example, 12 strings give
    /// records at 0 and 5.
    /// </summary>
    public static BindingList<DataSeries> ReadFromString(Model model, FieldDataType type, List<string> list)
    {
      BindingList<DataSeries> fDataLst = new BindingList<DataSeries>();

      try
      {
        for (int row = 0; row <= list.Count - 5; row += 5)
        {
          DataSeries fd = new DataSeries(model, type, type == FieldDataType.Wind ? 2 : 1, 1);
          fd.Name = list[row];
          fd.X = Utilities.ParseFltSafe(list[row + 1], fd.X);
          fd.Y = Utilities.ParseFltSafe(list[row + 2], fd.Y);
          fd.DataFile = list[row + 4];
          fd.ReadDataFromFile(fd.DataFile);
          fDataLst.Add(fd);
        }
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
        Common.SystemHelpers.DialogService.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      return fDataLst;
    }

    /// <summary>
    /// The header order X,Y,NC,NK,ID,PATH reads back through ReadListFromFile, because that method
    /// finds ID, X, Y and PATH by heading. Coordinates are written with three decimals, and the
    /// file name is lower-cased before it is opened.
    /// </summary>
    public static void WriteListToFile(BindingList<DataSeries> list, FieldDataType type, string fileName)
    {
      if (list == null) { return; }

      try
      {
        using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
        {
          sw.WriteLine("X,Y,NC,NK,ID,PATH");
          foreach (DataSeries v in list)
          {
            sw.WriteLine("{0:F3},{1:F3},{2},{3},{4},{5}", v.X, v.Y, v.NC, v.NK, v.Name, v.DataFile);
          }
        }
      }
      catch (Exception err)
      {
        CommonLib.ShowReadWriteFileError(fileName, err, true);
      }
    }
  }
}
