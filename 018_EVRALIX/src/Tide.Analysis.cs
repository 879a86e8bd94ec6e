/*
 * Fits tidal constituents to an observed water-level series by least squares, then uses them to
 * predict levels and to write or read a station file. SelectHarmonics and CheckHarmonics judge
 * which constituents a record of a given span in days can separate. ComputeHarmonics builds normal
 * equations from every valid point, solves them with GaussSolver and stores amplitude and phase
 * into the Constituent objects passed in. ComputeError and TidePrediction rebuild a series from
 * those objects. Each Constituent keeps per-time arguments (m_u, m_f) that UpdateArgs overwrites,
 * so UpdateArgs must run for a time before ToComponents or Prediction reads them.
 */
using EVRALIX.Common;
using EVRALIX.Controls;
using EVRALIX.EE;
using Sentry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVRALIX
{
    /// <summary>
    /// Holds only static routines; the fitted results travel between calls inside the Constituent
    /// objects the caller passes in.
    /// </summary>
    public class TidalAnalysis
    {
        /// <summary>
        /// Gauss elimination solver
        /// </summary>
        public static bool GaussSolver(double[,] A, ref double[] B, int N)
        {
            int i, j, k;

            for (i = 0; i < N - 1; i++)
            {
                // With no pivoting, only an exact zero on the diagonal stops the solve; a tiny
                // nonzero pivot is still used.
                if (A[i, i] == 0.0) return false;

                for (j = i + 1; j < N; j++)
                {
                    A[i, j] /= A[i, i];
                }

                B[i] /= A[i, i];

                for (k = i + 1; k < N; k++)
                {
                    // k-th row
                    for (j = i + 1; j < N; j++)
                    {
                        // A[k,i] serves as the multiplier and is never cleared, so it must stay
                        // unchanged until both this row update and the B update for row k are
                        // finished.
                        A[k, j] -= A[k, i] * A[i, j];
                    }

                    B[k] -= A[k, i] * B[i];
                }
            }

            // The last row has no elimination pass, so it is normalized here before back
            // substitution.
            B[N - 1] /= A[N - 1, N - 1];

            // Back substitution relies on the implied unit diagonal from the scaling above, so no
            // further division happens here.
            for (i = N - 2; i >= 0; i--)
            {
                for (j = i + 1; j < N; j++)
                {
                    B[i] -= A[i, j] * B[j];
                }
            }

            return true;
        }

        /// <summary>
        /// Picks constituents that a record of `length` days can resolve. The expression
        /// 180/(24·speed) turns a speed in °/hr into half its period in days, so 15 °/hr gives 0.5.
        /// The scan starts at index 1, so table entry 0 is never examined.
        /// </summary>
        public static List<Constituent> SelectHarmonics(double length)
        {
            double speed0 = 0, speed1;
            List<Constituent> Tides = new List<Constituent>();

            int i;
            // The first constituent whose half period fits into `length` starts the list.
            for (i = 1; i < TideHarmonics.Count; i++)
            {
                TideHarmonics.Tides[i].ComputeSpeed();
                speed0 = TideHarmonics.Tides[i].Speed;
                if (180.0 / (24 * speed0) <= length) break;
            }

            // If no constituent qualified, the loop ran to the end, i equals Count, and an empty
            // list is returned.
            if (i < TideHarmonics.Count)
            {
                Tides.Add(new Constituent(i));
                while (++i < TideHarmonics.Count)
                {
                    TideHarmonics.Tides[i].ComputeSpeed();
                    speed1 = TideHarmonics.Tides[i].Speed;

                    // A speed at or below the last accepted one is skipped even if it would be
                    // resolvable on its own.
                    if (speed1 > speed0)
                    {
                        // Uses half the beat period of the two speeds, e.g. 28.98 and 30.0 °/hr
                        // differ by 1.02, giving about 7.35 days.
                        double T = 180.0 / (24 * (speed1 - speed0));
                        if (T <= length)
                        {
                            Tides.Add(new Constituent(i));
                            speed0 = speed1;
                        }
                    }
                }
            }
            return Tides;
        }

        /// <summary>
        /// Reports every constituent or pair that the record span cannot separate. A triple {i, -1,
        /// T} means constituent i alone needs T days. A triple {i, j, T} means the pair needs T
        /// days. An empty list means every check passed, or that the input was null or had fewer
        /// than two points.
        /// </summary>
        public static List<double[]> CheckHarmonics(List<Constituent> tides, ChartSeries data)
        {
            List<double[]> doubles = new List<double[]>();
            if (tides == null || tides.Count == 0 || data == null || data.Points.Count < 2)
                return doubles;

            double T, w1, w2;

            // Total duration
            int n = data.Points.Count;
            // X holds OLE Automation dates elsewhere in this file, so the span between the first
            // and last point is in days.
            double length = ((data.Points[n - 1].X - data.Points[0].X));

            for (int i = 0; i < tides.Count; i++)
            {
                // Speeds computed here are reused by the pair loop below without being recomputed.
                tides[i].ComputeSpeed();
                w2 = tides[i].Speed;
                T = 180.0 / (24 * w2);
                if (length < T)
                {
                    doubles.Add(new double[] { i, -1, T });
                }
            }

            for (int i = 0; i < tides.Count - 1; i++)
            {
                for (int j = i + 1; j < tides.Count; j++)
                {
                    w1 = tides[i].Speed;
                    w2 = tides[j].Speed;
                    // Equal speeds divide by zero and give +Infinity, so such a pair is reported
                    // for any finite span.
                    T = 180.0 / (24 * Math.Abs(w2 - w1));
                    if (length < T)
                    {
                        doubles.Add(new double[] { i, j, T });
                    }
                }
            }

            return doubles;
        }

        /// <summary>
        /// Compute harmonics
        /// </summary>
        public static void ComputeHarmonics(List<Constituent> tides, ChartSeries data, out double Z0)
        {
            double x, y;
            int m = tides.Count;

            for (int i = 0; i < m; i++)
                tides[i].ComputeSpeed();

            double[] Hcos = new double[m]; //Harmonic Coefficients
            double[] Hsin = new double[m];

            double[,] AM = new double[2 * m + 1, 2 * m + 1]; //Coefficient matrix to Ax = H 
            double[] H = new double[2 * m + 1]; //H vector

            for (int i = 0; i <= 2 * m; i++)
            {
                for (int j = 0; j <= 2 * m; j++)
                    AM[i, j] = 0;

                H[i] = 0;
            }

            int n = data.Points.Count;
            for (int i = 0; i < n; i++)
            {
                //Dataloss check
                if (double.IsNaN(data.Points[i].X) || double.IsNaN(data.Points[i].Y))
                    continue;

                x = data.Points[i].X;
                y = data.Points[i].Y;

                DateTime date = DateTime.FromOADate(x);
                // The per-time arguments must be loaded by UpdateArgs before ToComponents reads
                // m_u and m_f for the same instant.
                var p = TideHarmonics.Coefficients(date);

                for (int j = 0; j < m; j++)
                {
                    tides[j].UpdateArgs(p);
                    tides[j].ToComponents(out Hcos[j], out Hsin[j]);
                }

                for (int j = 0; j < m; j++)
                {
                    // Only entries with k ≥ j are accumulated here; the loop after the point pass
                    // copies them into the lower triangle.
                    for (int k = j; k < m; k++)
                    {
                        AM[2 * j, 2 * k] += Hcos[k] * Hcos[j];
                        AM[2 * j, 2 * k + 1] += Hsin[k] * Hcos[j];
                        AM[2 * j + 1, 2 * k] += Hcos[k] * Hsin[j];
                        AM[2 * j + 1, 2 * k + 1] += Hsin[k] * Hsin[j];
                    }
                    // The last column pairs each term with the constant, i.e. sums of the basis
                    // values themselves.
                    AM[2 * j, 2 * m] += Hcos[j];
                    AM[2 * j + 1, 2 * m] += Hsin[j];

                    H[2 * j] += y * Hcos[j];
                    H[2 * j + 1] += y * Hsin[j];
                }
                H[2 * m] += y;
                AM[2 * m, 2 * m] += 1;
            }

            //Populate the remaining symetrical part of Linear Regression Matrix
            for (int i = 0; i <= 2 * m; i++)
            {
                for (int j = i + 1; j <= 2 * m; j++)
                {
                    AM[j, i] = AM[i, j];
                }
            }

            // On success H holds the solution and AM has been overwritten by the solver.
            if (!GaussSolver(AM, ref H, 2 * m + 1))
            {
                // The system could not be solved, so no datum or constituent values are known.
                Z0 = double.NaN;
                for (int i = 0; i < m; i++)
                {
                    tides[i].Amplitude = double.NaN;
                    tides[i].Phase = double.NaN;
                }
                return;
            }

            // The constant term of the fit becomes the datum.
            Z0 = H[2 * m];

            for (int i = 0; i < m; i++)
            {
                // Each cos/sin pair becomes amplitude and phase, e.g. (3, 4) gives amplitude 5 and
                // phase about 53.13°.
                tides[i].FromComponents(H[2 * i], H[2 * i + 1]);
            }
        }

        /// <summary>
        /// Predicts a level at each valid X of the data and accumulates squared residuals. The sum
        /// is divided by data.Count, so an empty list gives 0/0 = NaN.
        /// </summary>
        public static EFDCSeries ComputeError(List<Constituent> tides,
                                List<DataPoint> data, string Station, double Z0, out double RMSE)
        {
            double deg2rad = Math.PI / 180;
            int m = tides.Count;
            int n = data.Count;

            RMSE = 0;

            EFDCSeries series = new EFDCSeries
            {
                Title = Station + "-Predicted"
            };

            for (int i = 0; i < n; i++)
            {
                //Dataloss check
                if (double.IsNaN(data[i].X) || double.IsNaN(data[i].Y))
                    continue;

                double x = data[i].X;
                double y = data[i].Y;

                DateTime date = DateTime.FromOADate(x);
                var p = TideHarmonics.Coefficients(date);

                // A constituent whose Prediction returns NaN (amplitude or phase NaN after a
                // failed fit) adds nothing to the sum.
                double fy = Z0;
                for (int j = 0; j < m; j++)
                {
                    tides[j].UpdateArgs(p);
                    // Time is passed as 0, so the time dependence comes only through the arguments
                    // in p.
                    double f = tides[j].Prediction(0, deg2rad);
                    if (!double.IsNaN(f))
                        fy += f;
                }
                double d = fy - y;
                RMSE += d * d;
                series.Add(x, fy);
            }
            RMSE = Math.Sqrt(RMSE / n);
            return series;
        }

        public static EFDCSeries ComputeError(List<Constituent> tides,
                                ChartSeries data, string Station, double Z0, out double RMSE)
        {
            // Forwards the point list to the list-based overload.
            return ComputeError(tides, data.Points, Station, Z0, out RMSE);
        }

        public static EFDCSeries ComputeError(List<Constituent> tides,
                                EFDCSeries data, string Station, double Z0, out double RMSE)
        {
            // Forwards the point list to the list-based overload.
            return ComputeError(tides, data.Points, Station, Z0, out RMSE);
        }

        /// <summary>
        /// Samples hourly from the chart's bottom axis minimum through its maximum inclusive, so a
        /// 2-day axis yields 49 points. With the default Z0 of 0 the curve oscillates about zero.
        /// </summary>
        public static EFDCSeries TidePrediction(List<Constituent> tides, EFDCChart chart, string Station = "", double Z0 = 0)
        {
            double interval = 1.0;
            double deg2rad = TideHarmonics.deg2rad;

            double fy;
            DateTime date2 = DateTime.FromOADate(chart.BottomAxis.MinVal);
            DateTime date3 = DateTime.FromOADate(chart.BottomAxis.MaxVal);

            EFDCSeries series = new EFDCSeries
            {
                Title = Station + "-Predicted"
            };

            while (date2 <= date3)
            {
                var p = TideHarmonics.Coefficients(date2);

                fy = Z0;
                for (int j = 0; j < tides.Count; j++)
                {
                    tides[j].UpdateArgs(p);
                    double f = tides[j].Prediction(0, deg2rad);
                    if (!double.IsNaN(f))
                        fy += f;
                }
                // X and Y are stored narrowed to float.
                series.Add((float)date2.ToOADate(), (float)fy);
                date2 = date2.AddHours(interval);
            }
            return series;
        }

        /// <summary>
        /// Writes a single-station file. The header lines begin with "C*", which ImportFromFile
        /// skips as comment lines. Write failures are caught and passed to
        /// CommonLib.ShowReadWriteFileError instead of being thrown.
        /// </summary>
        public static void ExportToFile(string version, List<Constituent> tides, string fileName,
                                    string Station = "", double Z0 = 0, double RMSE = 0)
        {
            try
            {
                using (var sw = new StreamWriter(fileName))
                {
                    sw.WriteLine("C* " + version);
                    sw.WriteLine("C* NSTA: Number of stations");
                    sw.WriteLine("C* MTIDE: Number of tidal harmonic constants for each station");
                    sw.WriteLine("C* DATUM: Datum  in meters");
                    sw.WriteLine("C* TIMEZONE: Time zone");
                    sw.WriteLine("C* AMPCON: Conversion factor to convert amplitude to meters");
                    sw.WriteLine("C* PHACON: Conversion factor to convert phase to degrees");
                    sw.WriteLine("C* NAME: Station name");
                    sw.WriteLine("C* TIMEUSE: 0 = Model Period, 1 = User Defined");
                    sw.WriteLine("C* ");

                    sw.WriteLine("C* NSTA");
                    sw.WriteLine("C* MTIDE  DATUM TIMEZONE  TIMEUSE STARTDATE  DURATION TIMESTEP  AMPCON PHACON LON LAT NAME");
                    sw.WriteLine("C* ID   NAME AMP(m) PHA(deg)");
                    // Number of stations
                    sw.WriteLine(" {0,6:D}", 1);

                    // Number of harmonics
                    sw.WriteLine(" {0,6:D} {1,6:F3} {2,6:F2} {3,6:D} {4,6:F3} {5,6:F3} {6,6:F3} {7,6:F3} {8,6:F3} {9,12:F6} {10,12:F6} !{11}",
                        tides.Count, Z0, 0.0, 1, 0.0, 30.0, 60.0, 1.0, 1.0, 0.0, 0.0, Station);
                    // The station line above fills the header columns in order: MTIDE, DATUM from
                    // Z0, TIMEZONE 0, TIMEUSE 1, STARTDATE 0, DURATION 30, TIMESTEP 60, AMPCON and
                    // PHACON 1, LON and LAT 0, then the name after '!'.
                    foreach (Constituent t in tides)
                    {
                        // One line per constituent in list order: ID, name right-aligned in 15
                        // characters, amplitude and phase.
                        sw.WriteLine(" {0,6:D} {1,15} {2,6:F4} {3,6:F2}",
                                    t.ID, t.Name, t.Amplitude, t.Phase);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Uses the same header, then the station count. Each station writes its own block to the
        /// shared writer in list order.
        /// </summary>
        public static void ExportTideStationsToFile(string version, List<TideStation> stations, string fileName)
        {
            try
            {
                using (var sw = new StreamWriter(fileName))
                {
                    sw.WriteLine("C* " + version);
                    sw.WriteLine("C* NSTA: Number of stations");
                    sw.WriteLine("C* MTIDE: Number of tidal harmonic constants for each station");
                    sw.WriteLine("C* DATUM: Datum  in meters");
                    sw.WriteLine("C* TIMEZONE: Time zone");
                    sw.WriteLine("C* AMPCON: Conversion factor to convert amplitude to meters");
                    sw.WriteLine("C* PHACON: Conversion factor to convert phase to degrees");
                    sw.WriteLine("C* NAME: Station name");
                    sw.WriteLine("C* TIMEUSE: 0 = Model Period, 1 = User Defined");
                    sw.WriteLine("C* ");

                    sw.WriteLine("C* NSTA");
                    sw.WriteLine("C* MTIDE  DATUM TIMEZONE  TIMEUSE STARTDATE  DURATION TIMESTEP  AMPCON PHACON LON LAT NAME");
                    sw.WriteLine("C* ID   NAME AMP(m) PHA(deg)");
                    // Number of stations
                    sw.WriteLine("{0,6:D}", stations.Count);

                    foreach (var s in stations)
                    {
                        s.WriteToFile(sw);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// A missing file yields an empty list, and so does any read error after it is reported.
        /// </summary>
        public static List<TideStation> ImportFromFile(string fileName)
        {
            List<TideStation> stations = new List<TideStation>();

            if (!File.Exists(fileName))
                return stations;

            string line = "";
            try
            {
                // FileShare.ReadWrite lets the file open even while another process holds it open
                // for writing.
                using (var sr = new StreamReader(new FileStream(fileName,
                                    FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Skips leading lines starting with "*", "C" or "EE". The first other line is
                    // taken as the station count.
                    while (!sr.EndOfStream)
                    {
                        line = sr.ReadLine();
                        if (!line.StartsWith("*") && !line.StartsWith("C") && !line.StartsWith("EE"))
                            break;
                    }

                    int n = 0;
                    // A count that fails to parse leaves n at 0, so nothing is read. This includes
                    // a file made only of comment lines, where `line` is still a comment.
                    int.TryParse(line.Trim(), out n);

                    for (int i = 0; i < n; i++)
                    {
                        TideStation s = new TideStation();
                        // Each station consumes its own lines from the shared reader, so stations
                        // must be read in file order. A station with no tides is read but dropped.
                        s.ReadFromFile(sr);
                        if (s.Tides.Count > 0)
                            stations.Add(s);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            return stations;
        }

        /// <summary>
        /// Computes the average, min and max time interval between time series data
        /// </summary>
        public static double[] TimeSeriesIntervals(EFDCSeries series)
        {
            // Intervals are in the X unit of days; the result is multiplied by 24 to give hours.
            List<DataPoint> points = series.Points;
            double dt, avg = 0, min = double.MaxValue, max = double.MinValue;
            int count = 0, i = 0;

            // Skips leading points whose Y is NaN. If all are NaN, i stops at the last point and
            // the interval loop never runs.
            while (i < points.Count)
            {
                if (!double.IsNaN(points[i].Y))
                    break;

                if (i < points.Count - 1)
                    ++i;
                else
                    break;
            }

            // Each step jumps from one valid-Y point to the next one, so gaps of NaN Y are spanned
            // by a single interval.
            while (i < points.Count - 1)
            {
                int j = i + 1;
                while (double.IsNaN(points[j].Y) && j < points.Count - 1) ++j;

                if (!double.IsNaN(points[i].X) && !double.IsNaN(points[j].X) && !double.IsNaN(points[j].Y))
                {
                    dt = (points[j].X - points[i].X);

                    ++count;

                    avg += dt;

                    if (min > dt) min = dt;
                    if (max < dt) max = dt;
                }

                i = j;
            }

            // Returns null for an empty series, a single valid point, or no usable interval.
            if (count <= 0) return null;

            // Example: X values 0, 0.5 and 1.0 give dt 0.5 twice, so average, minimum and maximum
            // are all 12 hours.
            return new double[] { 24 * avg / count, 24 * min, 24 * max };
        }
    }

    /// <summary>
    /// Tidal Constituents
    /// </summary>
    [Serializable]
    public class Constituent : IComparable<Constituent>
    {
        /// <summary>
        /// Multiplier applied to the amplitude; UpdateArgs resets it to 1 before rebuilding it for
        /// each time.
        /// </summary>
        protected double m_f = 1;

        protected int m_id;
        protected string m_name;
        /// <summary>
        /// Sixteen integers: entries 0–6 weight the arguments, 7 counts quarter turns of 90°, 8–9
        /// are signed row indices, and 10–15 are exponent/row pairs for the factor.
        /// </summary>
        protected int[] m_nc;

        protected double m_w; //Speed
        /// <summary>
        /// Argument in degrees kept in [0, 360) by UpdateArgs and read by ToComponents and
        /// Prediction.
        /// </summary>
        protected double m_u; //Equilibrium arguements  + phase offset

        public int ID => m_id;

        public string Name => m_name;

        public int[] Parameters => m_nc;

        public double Amplitude { get; set; }

        public double Phase { get; set; }

        public double Speed => m_w;

        public double V0u => m_u;

        public double Factor => m_f;

        /// <summary>
        /// Period in days: 360/speed hours divided by 24 reduces to 15/speed, so 30 °/hr gives 0.5
        /// day.
        /// </summary>
        public double Days => 15 / m_w;

        public double Hours => 360 / m_w;

        public double Minutes => 360 / m_w * 60;

        public double Seconds => 360 / m_w * 3600;

        /// <summary>
        /// Copies name, speed and parameters from table entry `id`; the speed is whatever that
        /// entry last computed.
        /// </summary>
        public Constituent(int id)
        {
            m_id = id;
            m_name = TideHarmonics.Tides[id].Name;
            m_w = TideHarmonics.Tides[id].Speed;
            m_nc = TideHarmonics.Tides[id].Parameters;
        }

        /// <summary>
        /// Builds from explicit parameters and computes the speed immediately so Speed is valid
        /// after construction.
        /// </summary>
        public Constituent(int id, string name, int n0,
                    int n1, int n2, int n3, int n4, int n5, int n6,
                    int n7, int n8, int n9, int n10, int n11,
                    int n12, int n13, int n14, int n15)
        {
            m_id = id;
            m_name = name;
            m_nc = new int[] { n0, n1, n2, n3, n4, n5, n6, n7, n8,
                                n9, n10, n11, n12, n13, n14, n15};

            ComputeSpeed();
        }

        public void ComputeSpeed()
        {
            m_w = TideHarmonics.Speed(m_nc);
        }

        /// <summary>
        /// Gives the basis values used by the least-squares fit: factor times the cosine and sine
        /// of the argument.
        /// </summary>
        public void ToComponents(out double fcos, out double fsin)
        {
            double a = m_u * Math.PI / 180;
            fcos = m_f * Math.Cos(a);
            fsin = m_f * Math.Sin(a);
        }

        /// <summary>
        /// Atan2 returns (-180, 180]; adding 360 and reducing once places the phase in (0, 360].
        /// For example, h1=1, h2=0 gives 360, and h1=-1, h2=-1 gives 225.
        /// </summary>
        public void FromComponents(double h1, double h2)
        {
            Amplitude = Math.Sqrt(h1 * h1 + h2 * h2);
            Phase = Math.Atan2(h2, h1) * 180 / Math.PI + 360;
            while (Phase > 360) Phase -= 360;
        }

        public void UpdateArgs(double[,] p)
        {
            // Row j of column 0 in p supplies the argument weighted by parameter j. For example,
            // parameter 7 = 1 adds 90°.
            m_u = 90 * m_nc[7];
            for (int j = 0; j < 7; j++)
                m_u += m_nc[j] * p[j, 0];

            // Parameters 8 and 9 are 1-based signed row numbers; -3 subtracts p[2,0]. Parameter 9
            // is read only when parameter 8 is nonzero.
            int n, n1;
            n = m_nc[8];
            if (n != 0)
            {
                n1 = Math.Abs(n);
                m_u += Math.Sign(n) * p[n1 - 1, 0];
                n = m_nc[9];
                if (n != 0)
                {
                    n1 = Math.Abs(n);
                    m_u += Math.Sign(n) * p[n1 - 1, 0];
                }
            }

            while (m_u >= 360) m_u -= 360;

            while (m_u < 0) m_u += 360;

            // The factor is a product of up to three powers of column 1 of p. Each later pair is
            // used only when the previous exponent is nonzero.
            m_f = 1;
            n = m_nc[10];
            if (n != 0)
            {
                n1 = m_nc[11];
                m_f *= Math.Pow(p[n1 - 1, 1], n);
                n = m_nc[12];
                if (n != 0)
                {
                    n1 = m_nc[13];
                    m_f *= Math.Pow(p[n1 - 1, 1], n);
                    n = m_nc[14];
                    if (n != 0)
                    {
                        n1 = m_nc[15];
                        m_f *= Math.Pow(p[n1 - 1, 1], n);
                    }
                }
            }
        }

        /// <summary>
        /// Returns NaN when the fit failed, which callers use to leave that constituent out of a
        /// sum.
        /// </summary>
        public double Prediction(double time, double deg2rad)
        {
            if (double.IsNaN(Amplitude) || double.IsNaN(Phase))
                return double.NaN;

            double rad = (m_w * time + m_u - Phase) * deg2rad;
            return m_f * Amplitude * Math.Cos(rad);
        }

        /// <summary>
        /// Same half-period test in days as SelectHarmonics.
        /// </summary>
        public bool CheckLength(double length)
        {
            ComputeSpeed();
            double period = 180.0 / (24 * m_w);
            return length >= period;
        }

        /// <summary>
        /// A constituent never conflicts with itself. Two distinct IDs with equal speeds give an
        /// infinite period and fail.
        /// </summary>
        public bool CheckTides(Constituent other, double length)
        {
            if (other.ID == ID)
                return true;

            ComputeSpeed();
            other.ComputeSpeed();
            double period = 180.0 / (24 * Math.Abs(m_w - other.Speed));
            return length >= period;
        }

        /// <summary>
        /// Ordering, equality and hashing all use ID alone, so two objects with the same ID but
        /// different fitted values count as equal.
        /// </summary>
        public int CompareTo(Constituent obj)
        {
            return ID.CompareTo(obj.ID);
        }

        public override bool Equals(object obj)
        {
            if (obj is Constituent)
            {
                return ID.Equals((obj as Constituent).ID);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        /// <summary>
        /// The label style comes from the shared TideHarmonics.LabelID; any value other than 1–5
        /// shows the name only.
        /// </summary>
        public override string ToString()
        {
            if (TideHarmonics.LabelID == 1)
                return string.Format("{0} {1:F6} °/hr", m_name, m_w);
            else if (TideHarmonics.LabelID == 2)
                return string.Format("{0} {1:F3} days", m_name, Days);
            else if (TideHarmonics.LabelID == 3)
                return string.Format("{0} {1:F3} hrs", m_name, Hours);
            else if (TideHarmonics.LabelID == 4)
                return string.Format("{0} {1:F3} min", m_name, Minutes);
            else if (TideHarmonics.LabelID == 5)
                return string.Format("{0} {1:F3} sec", m_name, Seconds);

            return m_name;
        }
    }

    /// <summary>
    /// Constituent Sorter
    /// </summary>
    public class ConstituentComparer : System.Collections.Generic.IComparer<Constituent>
    {
        private readonly System.Windows.Forms.SortOrder sortOrder_;
        private readonly string memberName_ = string.Empty;

        /// <summary>
        /// Constructs the comparer
        /// </summary>
        /// <param name="memberName">MemberName such as "cstName" or "cstID" thats passed in</param>
        /// <param name="sortOrder">Defines the SortOrder (ascending or descending) thats passed in</param>
        public ConstituentComparer(string memberName, System.Windows.Forms.SortOrder sortOrder)
        {
            memberName_ = memberName;
            sortOrder_ = sortOrder;
        }

        /// <summary>
        /// Runs a comparison between two Constituents using the specified MemberName and SortOrder
        /// </summary>
        /// <param name="constituent1">First Constituent to be compared</param>
        /// <param name="constituent2">Second Constituent to be compared</param>
        public int Compare(Constituent constituent1, Constituent constituent2)
        {
            Constituent temp;

            // Any order other than Ascending, None included, swaps the arguments and so reverses
            // the result. An unknown member name falls back to ID. Double.CompareTo places NaN
            // before every number, so failed fits sort first in ascending order.
            if (sortOrder_ != System.Windows.Forms.SortOrder.Ascending)
            {
                temp = constituent1;
                constituent1 = constituent2;
                constituent2 = temp;
            }

            // According to the MemberName that was passed in previously, we utilize a switch expression to determine
            // which property should be used to compare and which sortOrder may be used.
            return memberName_ switch
            {
                "cstName" => constituent1.Name.CompareTo(constituent2.Name),
                "cstDays" => constituent1.Days.CompareTo(constituent2.Days),
                "cstHours" => constituent1.Hours.CompareTo(constituent2.Hours),
                "cstMinutes" => constituent1.Minutes.CompareTo(constituent2.Minutes),
                "cstSeconds" => constituent1.Seconds.CompareTo(constituent2.Seconds),
                "cstSpeed" => constituent1.Speed.CompareTo(constituent2.Speed),
                "cstID" => constituent1.ID.CompareTo(constituent2.ID),
                "cstAmplitude" => constituent1.Amplitude.CompareTo(constituent2.Amplitude),
                "cstPhase" => constituent1.Phase.CompareTo(constituent2.Phase),
                "cstV0u" => constituent1.V0u.CompareTo(constituent2.V0u),
                _ => constituent1.ID.CompareTo(constituent2.ID)
            };
        }
    }
}
