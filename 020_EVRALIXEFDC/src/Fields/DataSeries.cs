/*
 * Loads station time series of field values such as wind from text files, interpolates them in
 * time, and writes the station list back out. ReadListFromFile or ReadFromString create one
 * DataSeries per station and call ReadDataFromFile on the data file the station names. That call
 * fills Times and Values, which Interpolate reads later. BaseDate, taken from the model, turns
 * numeric day offsets into DateTimes. Wind rows are converted from speed and direction to east and
 * north components as they are read. FieldData holds the options and interpolated values for one
 * field.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC.Fields
{
    public class DataSeries
    {
        public FieldDataType Type;      //Type of observation wind,salt,etc
        public int Count;               //Count of values (floats)
        public DateTime[] Times;        //Times for each data point
        /// <summary>
        /// The outer index is the time step and matches Times, so Values[i][c][r] is column c, row
        /// r at Times[i].
        /// </summary>
        public float[][][] Values = null;       //NC X NK array - Top Left, positive going right and down, indexed by NC,NK (column,row)
        public DateTime BaseDate;   // from the model start date

        public string Name { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public int NC { get; set; }
        public int NK { get; set; }
        public string DataFile { get; set; }

        /// <summary>
        /// Values below 1 for NC and NK are raised to 1, so every inner array built by the reader
        /// and by Interpolate has at least one element. The model's JsonInputData.RunControl.Timing
        /// must be reachable for BaseDate.
        /// </summary>
        public DataSeries(Model model, FieldDataType type, int nc, int nk)
        {
            Type = type;
            BaseDate = model.JsonInputData.RunControl.Timing.BaseDate;

            NC = nc > 0 ? nc : 1;
            NK = nk > 0 ? nk : 1;
        }

        // Method to interpolate data to an individual value
        public float[][] Interpolate(DateTime time)
        {
            if (Times == null || Values == null || Times.Length < 1)
                return null;

            // Count is reset from Times here rather than trusted, because the reader can shrink
            // the arrays.
            Count = Times.Length;
            // This branch returns the stored array itself rather than a copy. Other paths build a
            // new array.
            if (Count == 1) // if there is only one time, just return the values
                return Values[0];

            // Outside the time range the end segment is used with a beyond 0..1, so values are
            // extrapolated, not clamped. With times at day 0 and day 1 and a query at day 2, a is
            // 2 and the result is v0 + 2*(v1 - v0).
            int i = 0;
            if (time < Times[0])
                i = 0;
            else if (time > Times[Count - 1])
                i = Count - 2;
            else
            {
                for (int k = 0; k < Count - 1; k++)
                {
                    if ((time >= Times[k]) && (time <= Times[k + 1]))
                    {
                        i = k;
                        break;
                    }
                }
            }

            double deltaDays = Times[i + 1].Subtract(Times[i]).TotalDays;
            // a is the fraction of the way through segment i. For Times[i] at day 10, Times[i+1]
            // at day 12 and a query at day 11, a is 0.5. Equal neighbouring times would divide by
            // zero, so the two values are averaged instead.
            double a = Math.Abs(deltaDays) < 1e-12 ? 0.5 : time.Subtract(Times[i]).TotalDays / deltaDays;

            float[][] v = new float[NC][];
            for (int c = 0; c < NC; c++)
            {
                v[c] = new float[NK];
                for (int r = 0; r < NK; r++)
                    v[c][r] = (float)(Values[i][c][r] + a * (Values[i + 1][c][r] - Values[i][c][r]));
            }
            return v;
        }

        public void ReadDataFromFile(string fileName)
        {
            if (!File.Exists(fileName))
                return;

            try
            {
                string line; string[] fields;
                using (var sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!sr.EndOfStream)
                    {
                        line = sr.ReadLine();
                        // Comment prefixes are skipped only while looking for a count line. The
                        // data lines read inside the block below are not filtered.
                        if (line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("!") || line.StartsWith("C") || line.StartsWith("c")) continue;
                        fields = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (fields.Length == 0) continue;
                        // A line whose first field parses as a positive integer starts a block of
                        // that many data lines. If a later count line appears, it reallocates the
                        // arrays and discards the earlier block. A first field that does not parse
                        // leaves Count at 0, and the line is ignored.
                        int.TryParse(fields[0], out Count);
                        if (Count > 0)
                        {
                            Times = new DateTime[Count];
                            Values = new float[Count][][];

                            for (int i = 0; i < Count; i++)
                            {
                                line = sr.ReadLine();
                                // If the file ends early, the arrays are trimmed to the rows
                                // actually read, so Times.Length still equals Count.
                                if (line == null)
                                {
                                    Count = i;
                                    Array.Resize(ref Times, i);
                                    Array.Resize(ref Values, i);
                                    break;
                                }
                                fields = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                // Chck for date or time in first column
                                if (line.IndexOf(":") > 0 && fields.Length > 2)
                                {
                                    // A colon after the first character, with at least three
                                    // fields, marks a date and time in the first two fields.
                                    // Values then start at column 2. If the date fails to parse,
                                    // that time stays at DateTime's default value.
                                    DateTime.TryParse(fields[0] + " " + fields[1], out Times[i]);
                                    int col = 2;
                                    Values[i] = new float[NC][];
                                    for (int c = 0; c < NC; c++)
                                    {
                                        Values[i][c] = new float[NK];
                                        for (int r = 0; r < NK; r++)
                                            if (col < fields.Length)
                                                float.TryParse(fields[col++], out Values[i][c][r]);
                                    }
                                }
                                else
                                {
                                    double d = 0;
                                    // Otherwise the first field is a day offset from BaseDate; for
                                    // example, 1.5 gives BaseDate plus 36 hours. Values start at
                                    // column 1.
                                    double.TryParse(fields[0], out d);
                                    int col = 1;
                                    Values[i] = new float[NC][];
                                    for (int c = 0; c < NC; c++)
                                    {
                                        Values[i][c] = new float[NK];
                                        // Values are filled row by row within each column, one
                                        // column after another. Fields missing from a short line
                                        // leave zeros.
                                        for (int r = 0; r < NK; r++)
                                            if (col < fields.Length)
                                                float.TryParse(fields[col++], out Values[i][c][r]);
                                    }
                                    Times[i] = BaseDate.AddDays(d);
                                }
                                // transform wind speed and direction to east and north components of wind
                                if (Type == FieldDataType.Wind && NC == 2)
                                {
                                    // Only element [0] of each column is converted. Column 0 holds
                                    // speed and column 1 holds an angle in degrees, which is
                                    // turned into 90 minus that angle. Speed 10 at angle 90 gives
                                    // X = 10, Y = 0; at angle 0 it gives X ≈ 0, Y = 10.
                                    double angle = (90 - Values[i][1][0]) * Math.PI / 180;
                                    double speed = Values[i][0][0];
                                    double X = speed * Math.Cos(angle);
                                    double Y = speed * Math.Sin(angle);
                                    Values[i][0][0] = (float)X;
                                    Values[i][1][0] = (float)Y;
                                }
                            }
                        }
                    }
                } // end using StreamReader
            }
            catch (Exception exc)
            {
                // Rows parsed before the exception stay in Times and Values.
                CommonLib.ShowReadWriteFileError(fileName, exc, true);
            }
        }

        /// <returns> return the index of the column heading, returns default index if heading is not found</returns>
        public static int getColumnIndex(string[] columns, string heading, int index)
        {
            // The match is exact and case-sensitive, which is why ReadListFromFile upper-cases
            // each line before looking up headings.
            var colIndex = Array.IndexOf(columns, heading);
            return colIndex == -1 ? index : colIndex;
        }

        public static BindingList<DataSeries> ReadListFromFile(Model model, FieldDataType type, string path)
        {
            if (!File.Exists(path))
                return null;

            const string DefaultIDColumnString = "ID";
            const string DefaultXColumnString = "X";
            const string DefaultYColumnString = "Y";
            const string DefaultPathColumnString = "PATH";

            BindingList<DataSeries> list = new BindingList<DataSeries>();
            try
            {
                // These default positions apply when the file has no heading line.
                var idColIndex = 0;
                var xColIndex = 1;
                var yColIndex = 2;
                var pathColIndex = 3;
                foreach (var line in File.ReadLines(path))
                {
                    if (string.IsNullOrEmpty(line)) continue;

                    // Upper-casing also changes the stored Name and DataFile. Empty fields are
                    // kept, so column positions do not shift.
                    var fields = line.Trim().ToUpper().Split(new char[] { ',', '\t' });

                    // A heading line is any line containing ID, or both X and Y. A heading that is
                    // not found keeps the previous index. For the header WriteListToFile writes,
                    // this gives ID at 4, X at 0, Y at 1 and PATH at 5.
                    if (fields.Contains(DefaultIDColumnString) || (fields.Contains(DefaultXColumnString) && fields.Contains(DefaultYColumnString)))
                    {
                        idColIndex = getColumnIndex(fields, DefaultIDColumnString, idColIndex);
                        xColIndex = getColumnIndex(fields, DefaultXColumnString, xColIndex);
                        yColIndex = getColumnIndex(fields, DefaultYColumnString, yColIndex);
                        pathColIndex = getColumnIndex(fields, DefaultPathColumnString, pathColIndex);

                        continue;
                    }
                    if (string.IsNullOrEmpty(fields[pathColIndex]))
                    {
                        LimitedLogger.Log("Warning - Field data file path is empty");
                        continue;
                    }
                    if (!File.Exists(fields[pathColIndex]))
                    {
                        LimitedLogger.Log("Warning - Can't find field data file at: " + fields[pathColIndex]);
                        continue;
                    }
                    // Wind stations get two columns, for speed and direction, and every other type
                    // gets one. NK is always 1, so the NC and NK columns in the list file are not
                    // read.
                    DataSeries data = new DataSeries(model, type, type == FieldDataType.Wind ? 2 : 1, 1);
                    data.X = Parse.ParseFltSafe(fields[xColIndex], data.X, "");
                    data.Y = Parse.ParseFltSafe(fields[yColIndex], data.Y, "");
                    data.Name = fields[idColIndex];
                    data.DataFile = fields[pathColIndex];
                    data.ReadDataFromFile(data.DataFile);
                    list.Add(data);
                }
            }
            catch (Exception exc)
            {
                // After an exception, the stations added so far are still returned. Null is
                // returned only when the list file does not exist.
                LimitedLogger.Log(exc);
                DialogService.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return list;
        }

        public static BindingList<DataSeries> ReadFromString(Model model, FieldDataType type, List<string> list)
        {
            BindingList<DataSeries> result = new BindingList<DataSeries>();
            try
            {
                // The strings are read in groups of five: name, X, Y, an unread fourth item, then
                // the data file path. A trailing group with fewer than five items is ignored. With
                // 12 items, groups start at 0 and 5, and items 10 and 11 are skipped.
                for (int i = 0; i <= list.Count - 5; i += 5)
                {
                    DataSeries data = new DataSeries(model, type, type == FieldDataType.Wind ? 2 : 1, 1);
                    data.Name = list[i];
                    data.X = Parse.ParseFltSafe(list[i + 1], data.X, "");
                    data.Y = Parse.ParseFltSafe(list[i + 2], data.Y, "");
                    data.DataFile = list[i + 4];
                    data.ReadDataFromFile(data.DataFile);
                    result.Add(data);
                }
            }
            catch (Exception exc)
            {
                LimitedLogger.Log(exc);
                DialogService.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return result;
        }

        public static void WriteListToFile(BindingList<DataSeries> list, FieldDataType type, string fileName)
        {
            if (list == null) return;
            try
            {
                // Only the file name is lower-cased; the directory part is kept as given.
                using (var writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    // These headings are the ones ReadListFromFile recognises, so a written list
                    // can be read back. X and Y are written with three decimals.
                    writer.WriteLine("X,Y,NC,NK,ID,PATH");
                    foreach (var data in list)
                        writer.WriteLine("{0:F3},{1:F3},{2},{3},{4},{5}", data.X, data.Y, data.NC, data.NK, data.Name, data.DataFile);
                }
            }
            catch (Exception exc)
            {
                CommonLib.ShowReadWriteFileError(fileName, exc, true);
            }
        }
    } // end class DataSeries

    /// <summary>
    /// Holds the time interpolation, update and spatial interpolation options for one forcing
    /// field, along with its interpolated values for the current time step. The constructor sets
    /// only the three options; NL and Values are left at their defaults.
    /// </summary>
    public class FieldData
    {              // Wind, Currents or Waves
        public int NL;              // layers
        public int ITOPT;           // Interpolate Time Options 0 - Interpolate in time to timeseries specfied in *.inp, 2 - Assign, no interp
        public int IUPDATE;         // IFUPD or IPUPD 0 - Do not update field or forcing, 1 - update
        public int IDIST;           // IVFLW Interpolate Method 0/1/2 - Inverse Distance, 3 - Angle Interpolation, 4 - Gauss Interpolation with length scale
        public float[][][] Values;   // Interpolated values for that time-step

        public FieldData(int interp, int update, int dist)
        {
            ITOPT = interp; IUPDATE = update; IDIST = dist;
        }
    } // end class FieldData
} // end namespace
