/*
 * Builds the text header for the harmonic forcing file and evaluates tidal boundary series made
 * from harmonic constituents. HarmonicData only writes header text and sets the shared file name,
 * while HarmonicDataSeries holds one station's constituents. GenerateTimeSeries and ComputeRange
 * first call Compute on every constituent to fill two coefficient arrays. They then call GetValue
 * at each sample time, which sums a cosine and a sine term per constituent. Times are in days
 * throughout, and sample steps are in minutes.
 */
using System.Collections.Generic;
using System.IO;

using static System.Math;

using EVRALIX.Common;
using EVRALIX.EFDC;
using static EVRALIX.Common.DateTimeFuncs;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class HarmonicData : EFDC_Data
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HarmonicData():base() { }
        //---------------------------------------------------------------------------

        /// <summary>
        /// Generates the file header for the harmonic forcing file harconst.inp
        /// </summary>
        /// <param name="model"></param>
        /// <param name="fileFormat"></param>
        /// <returns></returns>
        public static string FileHeader(Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // The two layouts differ in their column lines: the EEMS85 block lists timing fields
            // and amplitudes in metres, while the other lists station coordinates and amplitudes
            // in centimetres.
            using (StringWriter fo = new StringWriter())
            {
                if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                {
                    fo.WriteLine("EE  " + model.ProjectTitle + Version.ToString());
                    fo.WriteLine("C **  NSTA = Number stations");
                    fo.WriteLine("C **  MTIDE  = Number of tidal harmonic constants of this station");
                    fo.WriteLine("C **  DATUM = Datum  in meters");
                    fo.WriteLine("C **  TIMEZONE = Time zone");
                    fo.WriteLine("C **  AMPCON = Conversion factor to convert amplitude to meters");
                    fo.WriteLine("C **  PHACON = Conversion factor to convert phase to degrees");
                    fo.WriteLine("C **  NAME = Station name");
                    fo.WriteLine("C **  TIMEUSE = 0 Model Period");
                    fo.WriteLine("C **            1 User Defined");
                    fo.WriteLine("C **  NSTA");
                    fo.WriteLine("C **  MTIDE  DATUM  TIMEZONE  TIMEUSE  STARTDATE  DURATION TIMESTEP  AMPCON  PHACON  NAME");
                    fo.WriteLine("C **  ID   NAME       AMP(m)     PHA(deg)");
                }
                else {
                    // Format items {0} and {1} take the fixed file name and the Version inherited
                    // from EFDC_Data.
                    fo.WriteLine("*  {0} - HARMONIC FORCINGS - Version: {1}", "harconst.inp", Version);
                    fo.WriteLine("*  Project: " + model.ProjectTitle);
                    fo.WriteLine("*  NSTA = Number stations");
                    fo.WriteLine("*  MTIDE  = Number of tidal harmonic constants of this station");
                    fo.WriteLine("*  DATUM = Datum  in meters");
                    fo.WriteLine("*  TIMEZONE = Time zone");
                    fo.WriteLine("*  AMPCON = Conversion factor to convert amplitude to meters");
                    fo.WriteLine("*  PHACON = Conversion factor to convert amplitude to degrees");
                    fo.WriteLine("*  NAME = Station name");
                    fo.WriteLine("*  TIMEUSE = 0 Model Period");
                    fo.WriteLine("*            1 User Defined");
                    fo.WriteLine("*  NSTA");
                    fo.WriteLine("*  MTIDE  XCOORD  YCOORD  DATUM  TIMEZONE  AMPCON  PHACON  NAME");
                    fo.WriteLine("*  ID   CONSTITUENT AMP(cm)  PHA(deg) ");
                }

                // Every line written above ends with a line break, so a caller can append data
                // lines straight after the returned text.
                return fo.ToString();
            }
        }
        //---------------------------------------------------------------------------

        /// <summary>
        /// Sets the file name of the harmonic forcing file
        /// </summary>
        /// <param name="model"></param>
        /// <param name="data"></param>
        /// <param name="strWorkPath"></param>
        /// <param name="diag"></param>
        /// <param name="fileFormat"></param>
        public static void WriteToFile80(Model model, List<HarmonicDataSeries> data, string strWorkPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Assigns m_filename, which must be a static field inherited from EFDC_Data because a
            // static method sets it here, so the other EFDC_Data readers and writers assign the
            // same field.
            m_filename = "harconst.inp";
        }
        //---------------------------------------------------------------------------
    }


    #region HarmonicDataSeries
    //------------------------------------------------------------------------------

    /// <summary>
    /// Harmonic data series class
    /// </summary>
    [System.Serializable]
    public class HarmonicDataSeries
    {
        /// <summary>
        /// Holds one entry per constituent, in the order of the list given to the constructor; the
        /// pcb and psb arrays in GetValue are indexed in the same order and need at least this many
        /// entries.
        /// </summary>
        public Harmonics[] Tides;

        public int    ID       { get; set; }
        public string Name     { get; set; }
        public double XCoord   { get; set; }
        public double YCoord   { get; set; }
        //---------------------------------------------------------------------------

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Series ID</param>
        /// <param name="tides">List of harmonic constants used for the series</param>
        public HarmonicDataSeries(int id, List<Harmonics> tides)
        {
            ID = id;
            Name = string.Format("Harmonic Series {0}", id);

            // A new Harmonics is built from each given constituent's ID alone, so the passed
            // objects themselves are not stored. An empty list gives an empty array, and GetValue
            // then returns 0.
            int cnt = tides.Count;
            Tides = new Harmonics[cnt];

            for (int i = 0; i < cnt; i++)
            {
                Tides[i] = new Harmonics(tides[i].ID);
            }
        }
        //---------------------------------------------------------------------------

        public double GetValue(double time, int npfort, double[] pcb, double[] psb, double tp = 0)
        {
            int nt = Tides.Length;
            double arg, omegat;
            double val = 0;
            for (int i = 0; i < nt; i++)
            {
                // Example: with PERIOD 43200 and time 1.25 days, the time is 108000 seconds,
                // 108000 % 43200 = 21600, and arg = 2π/43200 × 21600 = π, so this constituent adds
                // -pcb[i]. PERIOD is therefore in seconds and has to be nonzero.
                omegat = 2 * PI / Tides[i].PERIOD;
                arg = omegat * ((time * 24 * 3600) % Tides[i].PERIOD); // modulo the period to fix round off errors for long series.
                val = val + pcb[i] * Cos(arg) + psb[i] * Sin(arg);
            }
            return val;
        }
        //---------------------------------------------------------------------------

        public void GenerateTimeSeries(out double[] times, out float[,] values, double timeBegin, double timeEnd, double timeStep = 60, int npfort = 0, double tp = 0)
        {
            // timeStep is in minutes and times are in days, so 60 / 1440 gives a step of 1/24 day.
            // For timeBegin 0, timeEnd 1 and timeStep 60, nt = (int)(24) + 1 = 25 times from 0 to
            // 1 inclusive. The cast truncates, so a span that is not a whole number of steps ends
            // before timeEnd.
            double timeDiff = timeStep / 1440;
            int nt = (int)((timeEnd - timeBegin) / timeDiff) + 1;
            times = new double[nt];
            for (int i = 0; i < nt; i++)
            {
                times[i] = timeBegin + i * timeDiff;
            }

            GenerateTimeSeries(times, out values, npfort, tp);
        }
        //---------------------------------------------------------------------------

        public void GenerateTimeSeries(double[] times, out float[,] values, int npfort = 0, double tp = 0)
        {
            // Constituent coefficients depend only on npfort and tp, not on time, so they are
            // computed once here and reused for every sample.
            int nt = Tides.Length;
            double[] harmonicAmplitude = new double[nt];
            double[] harmonicPhase = new double[nt];
            for (int j = 0; j < Tides.Length; j++)
            {
                Tides[j].Compute(npfort, tp, out harmonicAmplitude[j], out harmonicPhase[j]);
            }

            // nt is reused for the sample count; the output has one column and one row per given
            // time.
            nt = times.Length;
            values = new float[nt, 1];

            for (int i = 0; i < nt; i++)
            {
                values[i, 0] = (float)GetValue(times[i], npfort, harmonicAmplitude, harmonicPhase, tp);
            }
        }
        //---------------------------------------------------------------------------

        public void ComputeRange(out double minValue, out double maxValue, double timeBegin, double timeEnd, double timeStep = 60, int npfort = 0, double tp = 0)
        {
            double curTime;
            int nt = Tides.Length;
            double[] harmonicAmplitude = new double[nt];
            double[] harmonicPhase     = new double[nt];
            for (int j = 0; j < nt; j++)
            {
                Tides[j].Compute(npfort, tp, out harmonicAmplitude[j], out harmonicPhase[j]);
            }

            // stepTime is samples per day, the inverse of GenerateTimeSeries' timeDiff, so for
            // equal arguments both give the same sample count: 1440 / 60 = 24 per day.
            double stepTime = 1440 / timeStep;
            nt = (int)(stepTime * (timeEnd - timeBegin)) + 1;
            // Starting the minimum at double.MaxValue and the maximum at double.MinValue lets the
            // first sample set both. If timeEnd lies far enough before timeBegin that nt is 0 or
            // less, the loop does not run and these starting values are returned unchanged.
            minValue = double.MaxValue;
            maxValue = double.MinValue;

            double value;
            for (int i = 0; i < nt; i++)
            {
                // i / stepTime is i steps expressed in days; with 24 steps per day, i = 6 gives
                // timeBegin + 0.25.
                curTime = timeBegin + i / stepTime;
                value = GetValue(curTime, npfort, harmonicAmplitude, harmonicPhase, tp);
                if (minValue > value) minValue = value;
                if (maxValue < value) maxValue = value;
            }
        }
        //---------------------------------------------------------------------------

        public override string ToString()
        {
            return Name;
        }

    }
    #endregion

}
