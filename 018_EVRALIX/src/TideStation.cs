/*
 * Holds a tide gauge's harmonic constituents and sums them into predicted water levels.
 * PredictTides runs day by day: each day it calls UpdateTime, which fetches
 * TideHarmonics.Coefficients once and hands them to every constituent with positive amplitude. It
 * then samples Prediction in hours from that day's start. DataVariable describes one gridded
 * variable: a float buffer, scale and no-data settings parsed from comma-separated text, and an
 * axis (Count, Min, Max). The axis comes from a constructor, SetAxis, ParseCoords or an ERDDAP
 * query in GetAxis, and Index uses it to map a coordinate to a clamped cell.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace EVRALIX
{
    public class TideStation
    {
        /// <summary>
        /// Constituents with zero or negative amplitude stay in the list but are skipped by
        /// UpdateTime, Prediction and nothing else, so WriteToFile still writes them.
        /// </summary>
        public List<Constituent> Tides = new();
        public int ID;
        public string Name;
        public double Datum;
        public double TimeZone;
        /// <summary>
        /// Going by PredictTides, TimeStart and Duration are in days relative to t0 and TimeStep is
        /// in minutes.
        /// </summary>
        public double TimeStart;
        public double TimeStep;
        public double Duration;
        public double Longitude;
        public double Latitude;
        public double X;
        public double Y;

        public void UpdateTime(DateTime time)
        {
            double[,] zeta = TideHarmonics.Coefficients(time);
            for (int i = 0; i < Tides.Count; i++)
            {
                if(Tides[i].Amplitude > 0)
                {
                    Tides[i].UpdateArgs(zeta);
                }
            }
        }

        public double Prediction(double time, double datum = 0)
        {
            // The sum starts at the datum, and NaN terms are dropped, so one bad constituent
            // cannot turn the whole level into NaN.
            double sum = datum;
            for (int i = 0; i < Tides.Count; i++)
            {
                if (Tides[i].Amplitude > 0)
                {
                    double tide = Tides[i].Prediction(time, TideHarmonics.deg2rad);
                    if(!double.IsNaN(tide))
                    {
                        sum += tide;
                    }
                }
            }
            return sum;
        }

        public void PredictTides(DateTime t0, out double[] times, out double[] values, double datum = 0)
        {
            // A zero step would divide by zero below, so both outputs come back null and callers
            // must check for that.
            if(TimeStep == 0)
            {
                times = null;
                values = null;
                return;
            }
            // Example: TimeStep 30 gives step = 1440 / 30 = 48 samples a day; Duration 2 then
            // gives sampleCount 97. A step that does not divide 1440 (say 7) truncates to 205.
            int step = (int)(60 * 24 / TimeStep);
            int sampleCount = (int)(step * Duration) + 1;        
            times = new double[sampleCount];
            values = new double[sampleCount];
            // With a fractional Duration such as 1.5, k takes 0 and 1, so the second day is only
            // partly filled.
            for (int k = 0; k < Duration; k++)
            {
                DateTime t = t0.AddDays(TimeStart + k);
                // This must run before the inner loop, because Prediction uses the arguments it
                // sets for this day.
                UpdateTime(t);
                // The inclusive bound writes step + 1 samples per day; the last one lands on index
                // (k + 1) * step, which the next day overwrites with its own first sample at hour
                // zero. A part day (Duration 1.5) stops at the closing sample sampleCount - 1.
                for (int i = 0; i <= step && k * step + i < sampleCount; i++)
                {
                    int j = k * step + i;
                    times[j] = TimeStart + k + i * TimeStep / 1440;
                    // The time passed is hours since the start of day k, i * TimeStep / 60, not
                    // the absolute time in times[j].
                    values[j] = Prediction(i * TimeStep / 60, datum);
                }                    
            }
        }

        public void ReadFromFile(StreamReader fi)
        {
            // The header may end with "!name"; a '!' in the first column is not split off because
            // pos must be above zero.
            string text = fi.ReadLine().Trim();
            int pos = text.IndexOf('!');
            if(pos > 0)
            {
                Name = text.Substring(pos + 1).Trim();
                text = text.Substring(0, pos).Trim();
            }
            // Fields are separated by any run of whitespace or commas.
            string[] items = Regex.Split(text, @"[\s,]+");
            // With fewer than 11 fields, nothing is assigned and no constituent lines are read, so
            // the reader stays just past the header.
            if(items.Length >= 11)
            {
                int n = 0;
                // Fields 3, 7 and 8 are ignored here; WriteToFile writes 1, 1.0 and 1.0 in those
                // places.
                int.TryParse(items[0], out n);
                double.TryParse(items[1], out Datum);
                double.TryParse(items[2], out TimeZone);
                double.TryParse(items[4], out TimeStart);
                double.TryParse(items[5], out Duration);
                double.TryParse(items[6], out TimeStep);
                double.TryParse(items[9], out Longitude);
                double.TryParse(items[10], out Latitude);
                Tides.Clear();
                for (int i = 0; i < n; i++)
                {
                    text = fi.ReadLine();
                    items = Regex.Split(text.Trim(), @"[\s,]+");
                    // Each constituent line gives number, name, amplitude and phase; the name is
                    // not read, since Constituent(tno) is built from the number alone.
                    int.TryParse(items[0], out int tno);
                    double.TryParse(items[2], out double amp);
                    double.TryParse(items[3], out double pha);
                    // Numbers outside the harmonic table are dropped, but their lines are still
                    // consumed, so Tides.Count can end below n.
                    if (tno > 0 && tno < TideHarmonics.Count)
                    {
                        var item = new Constituent(tno);
                        item.Amplitude = amp;
                        item.Phase = pha;
                        Tides.Add(item);
                    }
                }
            }
        }

        public void WriteToFile(StreamWriter fo)
        {
            // The header is written in the layout ReadFromFile parses, with the current
            // Tides.Count as the constituent count.
            fo.WriteLine(" {0,6:D} {1,6:F3} {2,6:F2} {3,6:D} {4,6:F3} {5,6:F3} {6,6:F3} {7,6:F3} {8,6:F3} {9,12:F6} {10,12:F6} !{11}",
                Tides.Count, Datum, TimeZone, 1, TimeStart, Duration, TimeStep, 1.0, 1.0, Longitude, Latitude, Name);
            foreach(var tide in Tides)
            {
                fo.WriteLine("{0,6:D}\t{1,15}\t{2,6:F3}\t{3,6:F3}",
                    tide.ID, tide.Name, tide.Amplitude, tide.Phase);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class DataVariable
    {
        public string Name;
        public string Desc= "";
        public string File = "";
        public float Scale = 1;
        public float NoData = -999;
        public string Format = "";
        public int Count;
        public double Min;
        public double Max;
        public int NX;
        public int NY;
        public double DX;
        public double DY;
        public double X1;
        public double Y1;
        public double X2;
        public double Y2;

        /// <summary>
        /// Its length is fixed by the constructor or SetData; ParseDataLine2 needs at least four
        /// elements.
        /// </summary>
        public float[] Data;
        public bool IsActive;

        public TimeOption TimeOption;

        public DataVariable()
        {
        }

        public DataVariable(string name, int size, int count, float min, float max)
        {
            Name = name;
            Data = new float[size];
            SetAxis(count, min, max);
        }

        public DataVariable(string name, int size, float scale, float nodata)
        {
            Name = name;
            Data = new float[size];
            Scale = scale;
            NoData = nodata;
        }

        public DataVariable(int size, string text)
        {
            Data = new float[size];
            ParseParams(text);
        }

        public double Resolution
        {
            // Example: Min -180, Max 180, Count 361 gives a resolution of 1; Count 0 yields 0.
            get { return (Count > 0) ? (Max - Min) / (Count - 1) : 0; }
        }

        public int Index(double value)
        {
            // Wraps the value by 360 into Min..Max, as for longitude; for Min 0, Max 359, Count
            // 360, a value of -10 becomes 350 and maps to index 350.
            while(value > Max) { value -= 360; }
            while(value < Min) { value += 360; }
            double dx = Resolution;
            int k = (int)((value - Min) / dx);
            // Clamped, so a value between cells or past the last cell still gives a valid index.
            if (k < 0) { k = 0; } else if (k >= Count) { k = Count - 1; }
            return k;
        }

        public void SetAxis(int count, float min, float max)
        {
            Count = count;
            Min = min;
            Max = max;
        }

        public void SetData(int size, float scale, float nodata)
        {
            Data = new float[size];
            Scale = scale;
            NoData = nodata;
        }

        public void ParseCoords(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            var items = text.Split(',');
            if (items.Length > 0) Name = items[0];
            if (items.Length > 1) int.TryParse(items[1].Trim(), out Count);
            if (items.Length > 2) double.TryParse(items[2].Trim(), out Min);
            if (items.Length > 3) double.TryParse(items[3].Trim(), out Max);
        }

        public void ParseParams(string text)
        {
            if(string.IsNullOrEmpty(text)) return;
            int topt = (int)TimeOption;
            // Order is name, scale, no-data, time option, description, file, format; missing
            // trailing fields keep their current values, and a field that fails to parse becomes
            // 0.
            var items = text.Split(',');
            if (items.Length > 0) Name = items[0];
            if (items.Length > 1) float.TryParse(items[1].Trim(), out Scale);
            if (items.Length > 2) float.TryParse(items[2].Trim(), out NoData);
            if (items.Length > 3) { int.TryParse(items[3].Trim(), out topt); TimeOption = (TimeOption)topt; }
            if (items.Length > 4) Desc = items[4].Trim();
            if (items.Length > 5) File = items[5].Trim();
            if (items.Length > 6) Format = items[6].Trim();
        }

        public void ParseDataLine(string text)
        {
            var items = text.Split(',');
            // Takes the first two fields into Data[0] and Data[1].
            float.TryParse(items[0].Trim(), out Data[0]);
            float.TryParse(items[1].Trim(), out Data[1]);
        }

        public void ParseDataLine1(string text)
        {
            var items = text.Split(',');
            // Skips the first field, putting fields 1 and 2 into Data[0] and Data[1].
            float.TryParse(items[1].Trim(), out Data[0]);
            float.TryParse(items[2].Trim(), out Data[1]);
        }

        public void ParseDataLine2(string text)
        {
            var items = text.Split(',');
            // Fills Data[3] then Data[2], the reverse of the field order.
            float.TryParse(items[1].Trim(), out Data[3]);
            float.TryParse(items[2].Trim(), out Data[2]);
        }

        public void CheckValidData()
        {
            for (int i = 0; i < Data.Length; i++)
                if (Data[i] == NoData) Data[i] = float.NaN;
        }

        #region "ERDDAP"

        public void GetAxis(string dataset, string component = "")
        {
            // The dataset text becomes the format string, so any "{0}" in it takes the component;
            // "{1}" appends the variable name as the query.
            string url = string.Format(dataset + "?{1}", component, Name);
            using (var client = new System.Net.WebClient())
            {
                try
                {
                    string text;
                    // Now try to get axis
                    var response = client.DownloadString(url);
                    var lines = response.Split('\n');
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // The line starting with the variable name carries the count in brackets;
                        // the following lines are joined and split on commas to get the axis
                        // values.
                        if (lines[i].StartsWith(Name))
                        {
                            int i1 = lines[i].IndexOf('[');
                            int i2 = lines[i].IndexOf(']');
                            int.TryParse(lines[i].Substring(i1 + 1, i2 - i1 - 1), out Count);
                            text = string.Join("", lines.Skip(i + 1));
                            var values = text.Split(',');
                            // Min and Max come from the first and last values only when the number
                            // of values equals the count.
                            if (values.Length == Count)
                            {
                                double.TryParse(values[0].Trim(), out Min);
                                double.TryParse(values[Count-1].Trim(), out Max);
                            }
                            break;
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Errors are reported and swallowed, so the axis keeps its earlier values, or
                    // only Count changes if parsing stopped partway.
                    Sentry.SentrySdk.CaptureException(ex);
                    Console.WriteLine("Error: " + ex.Message);                                        
                }
            }
        }


        #endregion

        public override string ToString()
        {
            // Adds the description after a colon only when one is set.
            return Name + (!string.IsNullOrEmpty(Desc) ? ": " + Desc : "");
        }


    }
}
