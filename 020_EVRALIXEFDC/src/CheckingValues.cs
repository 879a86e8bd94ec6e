/*
 * Keeps a base series of per-point values (BaseData rows on BaseTimes, in days after basedate) and
 * compares a second series against it. Interpolation finds a base row at any time by bisection,
 * with a tolerance in minutes. ErrorStatistics walks the other object's CheckTimes, interpolates
 * this object's base data at each one and feeds every value pair into a fresh ErrorStat. ByTime
 * reshapes layered, time-major results into per-cell rows of first-layer values. Passed reads the
 * Stats field, which ErrorStatistics does not write; its result comes back only through the out
 * parameter.
 */
using System;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.EFDC;
namespace EVRALIX.EFDC
{
    public class CheckingValues
    {
        #region Private fields
        protected Model m_model = null;
        public Parameters ParID;
        public Parameters VarID;
        public int ID { get; set; }
        public string Name { get; set; }
        public float ValueCheck { get; set; }
        public OutputType FileID;
        /// <summary>
        /// Rows line up with BaseTimes and hold one value per point; interpolation sizes its output
        /// from row 0, so every row used is expected to be at least that long.
        /// </summary>
        public float[][] BaseData = null;
        public float[][] CheckData = null;
        /// <summary>
        /// Times are days after basedate, as TimeMin and TimeMax show by adding them with AddDays;
        /// Interpolation's bisection needs BaseTimes in ascending order.
        /// </summary>
        public double[] BaseTimes = null;
        public double[] CheckTimes = null;
        public bool IsUsed { get; set; }
        /// <summary>
        /// Both bounds read BaseTimes without a null check, so they need the array set, even if
        /// empty.
        /// </summary>
        public DateTime TimeMin
        {
            get
            {
                if (BaseTimes.Length > 0) return basedate.AddDays(BaseTimes[0]);
                else return basedate;
            }
        }
        public DateTime TimeMax
        {
            get
            {
                if (BaseTimes.Length > 0) return basedate.AddDays(BaseTimes[BaseTimes.Length - 1]);
                else return basedate;
            }
        }
        public double ValueMin
        {
            get
            {
                if (CheckData.GetLength(0) > 0) return m_min;
                else return double.NaN;
            }
        }
        public double ValueMax
        {
            get
            {
                if (CheckData.GetLength(0) > 0) return m_max;
                else return double.NaN;
            }
        }
        public ErrorStat Stats = new ErrorStat();
        protected float m_min = float.NaN;
        protected float m_max = float.NaN;
        public DateTime basedate;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor @CheckingValues object
        /// </summary>
        public CheckingValues()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the base row at a time given in days, or null when fewer than two usable rows
        /// exist or the time lies outside the base range widened by the tolerance. Example with
        /// BaseTimes {0, 1, 2}, time 1.5 and a 5-minute tolerance: the search ends at lo=1, hi=2,
        /// neither end is within tolerance, and ft=0.5 gives the midpoint of rows 1 and 2.
        /// </summary>
        public float[] Interpolation(double time, float TimeTol)
        {
            // Length is the last index valid in both arrays, so a mismatch in their lengths is
            // tolerated and one row alone is rejected.
            int Length = Math.Min(this.BaseData.Length, this.BaseTimes.Length) - 1;
            if (Length < 1) return null;

            int mid;
            double dT;
            double ft = 1.0;
            // For example, 15 minutes gives 15/1440 ≈ 0.0104 days.
            double tol = TimeTol / 1440f; // Convert from minutes to days
            int lo = 0;
            int hi = Length;

            if ((time < (this.BaseTimes[lo] - tol)) || (time > (this.BaseTimes[hi] + tol)))
            {
                return null;
            }
            // Bisection relies on BaseTimes ascending and ends with lo and hi adjacent, around
            // the requested time.
            while (hi - lo > 1)
            {
                mid = (int)Math.Floor((lo + hi) / 2.0);
                if (time >= this.BaseTimes[mid])
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }
            dT = this.BaseTimes[hi] - this.BaseTimes[lo];
            int count = this.BaseData[0].Length;
            float[] CT_vol1_WQS;
            // A time within tolerance of a bracketing sample returns that stored row itself, not a
            // copy. The lo end is checked before the hi end.
            if (Math.Abs(time - this.BaseTimes[lo]) <= tol) return this.BaseData[lo];
            else if (Math.Abs(time - this.BaseTimes[hi]) <= tol) return this.BaseData[hi];
            else if (Math.Abs(dT) <= tol)
            {
                CT_vol1_WQS = new float[count];
                for (int n = 0; n < count; n++)
                {
                    CT_vol1_WQS[n] = (float)(0.5 * (this.BaseData[lo][n] + this.BaseData[hi][n]));
                }
                return CT_vol1_WQS;
            }
            else
            {
                try
                {
                    // ft is the fraction of the interval already passed, e.g. time 1.25 between 1
                    // and 2 gives 0.25.
                    ft = (time - BaseTimes[lo]) / dT;
                    CT_vol1_WQS = new float[count];
                    for (int n = 0; n < count; n++)
                    {
                        CT_vol1_WQS[n] = (float)(this.BaseData[lo][n] + ft * (this.BaseData[hi][n] - this.BaseData[lo][n]));
                    }
                    return CT_vol1_WQS;

                }
                catch (Exception e)
                {
                    ErrorHelpers.Instance.GenericErrorHandler(e);
                }
                return null;
            }
        }
        /// <summary>
        /// Calculate Error Statistics of two checking values
        /// </summary>
        public void ErrorStatistics(CheckingValues cval, float TimeTol, out ErrorStat stats)
        {
            // stats is replaced on every call, and the early return hands back an empty ErrorStat
            // without ComputeErrors.
            stats = new ErrorStat();
            if (cval.BaseData == null || cval.CheckData == null || cval.BaseData.GetLength(0) < 1) return;
            for (int j = 0; j < cval.CheckTimes.Length; j++)
            {
                // NaN check times and times with no matching CheckData row are skipped, as are
                // times Interpolation cannot cover.
                if (!double.IsNaN(cval.CheckTimes[j]) && j < cval.CheckData.Length)
                {
                    float[] data = Interpolation(cval.CheckTimes[j], TimeTol);
                    if (data == null) continue;
                    for (int i = 0; i < data.Length; i++)
                    {
                        // Each pair is added as check value first, then the interpolated base
                        // value, with the time and the point and time indices.
                        if (!double.IsNaN(data[i]) && i < cval.CheckData[j].Length)
                        {
                            stats.Add(cval.CheckData[j][i], data[i], cval.CheckTimes[j], i, j);
                        }
                    }
                }
            }
            // ComputeErrors receives the first and last base times, or zero for both when
            // BaseTimes is empty.
            double tbase = BaseTimes.Length != 0 ? BaseTimes[0] : 0;
            double tstep = BaseTimes.Length != 0 ? BaseTimes[BaseTimes.Length - 1] : 0;
            stats.ComputeErrors(tbase, tstep);
        }
        /// <summary>
        /// Convert time->cell->layer to cell->time using the first layer
        /// </summary>
        public static float[][] ByTime(float[][][] values)
        {
            // Output row i holds cell i across all time steps, taking layer 0 only. For example, 2
            // time steps of 3 cells give 3 rows of 2 values; missing steps, cells or empty layer
            // arrays become NaN.
            if (values == null || values.Length == 0 || values[0] == null) return Array.Empty<float[]>();
            // The cell count comes from the first time step, so cells that exist only in later
            // steps are dropped.
            int numcells = values[0].Length;//assume all layers in the first time step are not null
            float[][] cruiseData = new float[numcells][];
            for (int i = 0; i < numcells; i++)
            {
                cruiseData[i] = new float[values.Length];
                for (int j = 0; j < values.Length; j++)
                {
                    float[] temp = (values[j] != null && i < values[j].Length) ? values[j][i] : null;
                    cruiseData[i][j] = temp != null && temp.Length > 0 ? temp[0] : float.NaN;
                }

            }
            return cruiseData;
        }

        #endregion
        #region Properties
        /// <summary>
        /// Check if statistics are in the range.
        /// </summary>
        public bool Passed => Stats.N > 0 && Stats.MaxAE <= (double)ValueCheck;
        #endregion
    }       //End of CheckingValues
}
