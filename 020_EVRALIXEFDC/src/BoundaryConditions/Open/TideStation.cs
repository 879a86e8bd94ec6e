/*
 * Holds one tide station's header values and its list of harmonic constituents, and predicts water
 * levels from them. ReadFromFile fills both from a station header line followed by one line per
 * constituent, and WriteToFile writes them back in the same layout. Prediction sums the
 * constituent contributions for a time, but it relies on UpdateTime having first set each
 * constituent's arguments for a date. PredictTides calls UpdateTime once per day and then steps
 * through that day.
 */
using EVRALIX.EFDC.Calculators;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace EVRALIX.EFDC.BoundaryConditions.Open
{
    public class TideStation
    {
        public int ID;
        public string Name;
        public double Datum;
        public double TimeZone;
        /// <summary>
        /// In days, since PredictTides adds it to the start date with AddDays.
        /// </summary>
        public double TimeStart;
        /// <summary>
        /// In minutes: PredictTides takes 1440 / TimeStep steps per day.
        /// </summary>
        public double TimeStep;
        /// <summary>
        /// In days; PredictTides rounds it up to whole days when sizing its arrays.
        /// </summary>
        public double Duration;
        public double Longitude;
        public double Latitude;
        public double X;
        public double Y;
        public List<CalculatedHarmonicConstituent> Tides = new List<CalculatedHarmonicConstituent>();

        public TideStation()
        {
        }

        public void UpdateTime(DateTime time)
        {
            // Constituents whose first amplitude is missing or not positive are skipped, as in
            // Prediction, so their calculators keep their earlier arguments.
            if (Tides == null || Tides.Count == 0) return;
            double[,] c = TideConstants.Coefficients(time);
            for (int c0 = 0; c0 < Tides.Count; c0++)
            {
                CalculatedHarmonicConstituent cons = Tides[c0];
                if (cons?.HarmonicForcing0?.Amplitudes?.FirstOrDefault() > 0.0)
                {
                    cons.Calculator?.UpdateArgs(c);
                }
            }
        }

        public double Prediction(double time, double datum = 0.0)
        {
            // The sum starts at the datum argument, not the Datum field, and NaN contributions are
            // left out of the total.
            double w = datum;
            for (int i = 0; i < Tides.Count; i++)
            {
                if (Tides[i]?.HarmonicForcing0?.Amplitudes?.FirstOrDefault() > 0.0)
                {
                    double u = Tides[i].Prediction(time);
                    if (!double.IsNaN(u)) w += u;
                }
            }

            return w;
        }

        public void PredictTides(DateTime t0, out double[] times, out double[] values, double datum = 0.0)
        {
            if (TimeStep == 0)
            {
                times = null;
                values = null;
                return;
            }

            // Example: TimeStep 60 and Duration 2 give n 24, m 2 and 49 slots. Day 0 fills slots 0
            // to 24 and day 1 fills slots 24 to 48, so day 1's first value replaces day 0's last.
            int n = (int)(1440 / TimeStep);
            int m = (int)Math.Ceiling(Duration);
            if (m <= 0)
            {
                times = null;
                values = null;
                return;
            }

            int p = m * n + 1;
            times = new double[p];
            values = new double[p];
            for (int t = 0; t < Duration; t++)
            {
                UpdateTime(t0.AddDays(TimeStart + (double)t));
                // Prediction gets hours since the start of the current day, because UpdateTime was
                // just called for that day's date.
                for (int i = 0; i <= n; i++)
                {
                    int j = t * n + i;
                    times[j] = TimeStart + (double)t + (double)i * TimeStep / 1440.0;
                    values[j] = Prediction((double)i * TimeStep / 60.0, datum);
                }
            }
        }

        public void ReadFromFile(StreamReader fi)
        {
            string line = fi.ReadLine().Trim();
            int i0 = line.IndexOf('!');
            // Text after a '!' becomes the station name; a '!' in the very first position is not
            // split off.
            if (i0 > 0)
            {
                Name = line.Substring(i0 + 1).Trim();
                line = line.Substring(0, i0).Trim();
            }

            string[] fields = Regex.Split(line, @"[\s,]+");
            // A header with fewer than 9 fields leaves the numeric fields and the constituents
            // unchanged and reads no constituent lines.
            if (fields.Length < 9) return;
            int n = 0;
            // Fields 3, 7 and 8 are not read, and any field that fails to parse sets its target to
            // zero.
            _ = int.TryParse(fields[0], out n);
            _ = double.TryParse(fields[1], out Datum);
            _ = double.TryParse(fields[2], out TimeZone);

            _ = double.TryParse(fields[4], out TimeStart);
            _ = double.TryParse(fields[5], out Duration);
            _ = double.TryParse(fields[6], out TimeStep);
            if (fields.Length > 9) _ = double.TryParse(fields[9], out Longitude);
            if (fields.Length > 10) _ = double.TryParse(fields[10], out Latitude);

            Tides.Clear();
            for (int i = 0; i < n; i++)
            {
                line = fi.ReadLine();
                fields = Regex.Split(line.Trim(), @"[\s,]+");
                int id;
                _ = int.TryParse(fields[0], out id);
                double amp, phs;
                _ = double.TryParse(fields[2], out amp);
                _ = double.TryParse(fields[3], out phs);
                // Only ids from 1 to Count - 1 are kept, and other lines are read but dropped.
                // Each kept constituent is a clone of the template, with its first amplitude and
                // phase replaced or added.
                if (id > 0 && id < TideConstants.Count)
                {
                    CalculatedHarmonicConstituent t = TideConstants.Tides[id].Clone() as CalculatedHarmonicConstituent;
                    if (t.HarmonicForcing0.Amplitudes.Count > 0)
                    {
                        t.HarmonicForcing0.Amplitudes[0] = amp;
                        t.HarmonicForcing0.Phases[0] = phs;
                    }
                    else
                    {
                        t.HarmonicForcing0.Amplitudes.Add(amp);
                        t.HarmonicForcing0.Phases.Add(phs);
                    }

                    Tides.Add(t);
                }
            }

        }

        public void WriteToFile(StreamWriter fo)
        {
            // The first field is the constituent count that ReadFromFile uses to know how many
            // lines follow. The fixed 1, 1.0 and 1.0 fill the slots the reader skips.
            fo.WriteLine(" {0,6:D} {1,6:F3} {2,6:F2} {3,6:D} {4,6:F3} {5,6:F3} {6,6:F3} {7,6:F3} {8,6:F3} {9,12:F6} {10,12:F6} !{11}", Tides.Count, Datum, TimeZone, 1, TimeStart, Duration, TimeStep, 1.0, 1.0, Longitude, Latitude, Name);
            foreach (var t in Tides)
            {
                fo.WriteLine("{0,6:D}\t{1,15}\t{2,6:F3}\t{3,6:F3}", t.ID, t.Name, t.HarmonicForcing0?.Amplitudes?.FirstOrDefault() ?? 0, t.HarmonicForcing0?.Phases?.FirstOrDefault() ?? 0);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
