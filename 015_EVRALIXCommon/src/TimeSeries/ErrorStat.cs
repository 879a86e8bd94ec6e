using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.TimeSeries
{
    /// <summary>
    /// A class to hold error statistics between two sets of data (time-series)
    /// </summary>
    public class ErrorStat
    {
        #region member variables

        /// <summary>
        /// Slots 0 to 27 are the displayed statistics, in the same order as the 28 entries of
        /// ErrorStats, ErrorHeaders and ErrorFormat. Slots 28 to 45 hold the error extremes, their
        /// positions and times, and the running sums the statistics are derived from.
        /// </summary>
        public const int NumStats = 46;

        /// <summary>
        /// Also used as the index of MinE, the first slot after the displayed ones, so changing it
        /// moves MinE as well as the display count.
        /// </summary>
        public const int ShowStats = 28; //# of columns to display in the error statistic list item

        /// <summary>
        /// Array to store error statistics
        /// </summary>
        protected double[] m_stats = new double[NumStats];
        /// <summary>
        /// Sized NumStats here. SetDefaultFlags keeps an existing array's length, so this stays 46
        /// long after Clear.
        /// </summary>
        protected bool[] m_flags = new bool[NumStats];

        // These two arrays are only use for Standard Deviation calculation
        protected List<double> m_obs = new List<double>();
        /// <summary>
        /// Each list gets one entry per non-NaN value added, paired or not. ComputeModel and
        /// ComputeObserved take their counts from these lists.
        /// </summary>
        protected List<double> m_cmp = new List<double>();

        // Sums of x, y, x² and y² over the paired values only
        private double[] m_paired = new double[4];

        #endregion

        #region properties

        /// <summary>
        /// An out-of-range index reads as 0 rather than throwing.
        /// </summary>
        public double this[int idx]
        {
            get
            {
                if (idx < 0 || idx >= NumStats)
                    return 0;

                return m_stats[idx];
            }
        }

        //Start Time (Date)
        public double MinT => m_stats[0];

        //End Time (Date)
        public double MaxT => m_stats[1];

        //Number Of Data Pairs, N
        public double N => m_stats[2];

        //Data Average, X
        public double AvgX => m_stats[3];

        //Model Average, Y
        public double AvgY => m_stats[4];

        //Data Min., X Minimum
        public double MinX => m_stats[5];

        //Model Min., Y Minimum
        public double MinY => m_stats[6];

        //Data Max., X Maximum
        public double MaxX => m_stats[7];

        //Model Max., Y Maximum
        public double MaxY => m_stats[8];

        //Standard Deviation Observed --> SigmaX
        public double StdX => m_stats[9];

        //Standard Deviation Predicted --> SigmaY
        public double StdY => m_stats[10];

        //Mean Error, ME
        public double ME => m_stats[11];

        //Maximum Absolute Error, MaxE
        public double MaxAE => m_stats[14];

        //Centered RMSE, E prime
        public double CRMSE => m_stats[18];

        //Correlation Coefficient, R
        public double R => m_stats[25];

        //Min. Error
        public double MinE => m_stats[ShowStats];

        //Max. Error
        public double MaxE => m_stats[29];

        //Observed index for MinE
        public double MinEX => m_stats[30];

        //Model index for MinE
        public double MinEY => m_stats[31];

        //Date/Time for MinE (Minimum Error)
        public double MinET => m_stats[34];

        //Observed index for MaxE
        public double MaxEX => m_stats[32];

        //Model index for MaxE
        public double MaxEY => m_stats[33];

        //Time for MaxE (Maximum Error Time)
        public double MaxET => m_stats[35];

        public double SumX => m_stats[36];

        public double SumY => m_stats[37];

        public double SumX2 => m_stats[38];
        public double SumY2 => m_stats[39];

        public double SumXY => m_stats[40];

        public double SumE => m_stats[41];

        public double SumE2 => m_stats[42];

        public double SumAE => m_stats[43];

        public double SumDX => m_stats[44];
        public double SumDY => m_stats[45];


        public List<double> Obs => m_obs;
        public List<double> Cmp => m_cmp;

        #endregion

        #region constructor and destructors

        /// <summary>
        /// Standard constructor
        /// </summary>
        public ErrorStat()
        {
            // Must run before any Add, because the extreme slots have to start at the values set
            // in Clear, not at 0.
            Clear();
        }
        #endregion

        #region member functions

        /// <summary>
        /// Clear the all the statistics, reset all to MAXVALUE, MINVALUE or 0
        /// </summary>
        public void Clear()
        {
            // Zeroes every sum and the pair count before the starting extremes below are written.
            Array.Clear(m_stats, 0, m_stats.Length);

            SetDefaultFlags(ref m_flags);
            m_obs.Clear();
            m_cmp.Clear();
            Array.Clear(m_paired, 0, m_paired.Length);

            // Minimums start at double.MaxValue and maximums at double.MinValue, the most negative
            // double, so the first value added always replaces them.
            m_stats[0] = double.MaxValue; //MinT
            m_stats[5] = double.MaxValue; //MinX
            m_stats[6] = double.MaxValue; //MinY
            m_stats[ShowStats] = double.MaxValue;  //MinE

            m_stats[1] = double.MinValue; //MaxT
            m_stats[7] = double.MinValue; //MaxX
            m_stats[8] = double.MinValue; //MaxY
            m_stats[29] = double.MinValue; //MaxE
                                           //Position of Extremes
            m_stats[30] = double.MaxValue;
            m_stats[31] = double.MaxValue;
            m_stats[31] = double.MaxValue;
            m_stats[32] = double.MinValue;
            m_stats[33] = double.MinValue;
            m_stats[35] = double.MinValue;

        }

        /// <summary>
        /// Adds one model value that has no observed partner. It feeds SumY, SumY2, the model
        /// extremes and Cmp, but not N or any error sum. A NaN value is skipped, but its time still
        /// widens the time range.
        /// </summary>
        public void AddModel(double cmp, double time)
        {
            if (!double.IsNaN(cmp))
            {
                m_stats[37] += cmp;
                m_stats[39] += cmp * cmp;


                if (m_stats[6] > cmp) m_stats[6] = cmp;
                if (m_stats[8] < cmp) m_stats[8] = cmp;

                m_cmp.Add(cmp);
            }

            if (!double.IsNaN(time))
            {
                if (m_stats[0] > time) m_stats[0] = time;
                if (m_stats[1] < time) m_stats[1] = time;
            }

        }

        /// <summary>
        /// Observed counterpart of AddModel: it feeds SumX, SumX2, the observed extremes and Obs,
        /// but not N.
        /// </summary>
        public void AddObserved(double obs, double time)
        {
            if (!double.IsNaN(obs))
            {
                m_stats[36] += obs;
                m_stats[38] += obs * obs;


                if (m_stats[5] > obs) m_stats[5] = obs;
                if (m_stats[7] < obs) m_stats[7] = obs;

                m_obs.Add(obs);
            }

            if (!double.IsNaN(time))
            {
                if (m_stats[0] > time) m_stats[0] = time;
                if (m_stats[1] < time) m_stats[1] = time;
            }

        }

        /// <summary>
        /// Adds one observed/model pair. The error is cmp - obs, so a positive error means the
        /// model is above the observation. For example, obs 2 and cmp 5 give error 3, which adds 9
        /// to SumE2 and 3 to SumAE. The whole pair is dropped when either value is NaN.
        /// </summary>
        public void Add(double obs, double cmp, double time, int obs_idx, int cmp_idx)
        {
            if (double.IsNaN(obs) || double.IsNaN(cmp))
                return;

            double error;
            m_stats[2]++;
            error = cmp - obs;
            double abs = Math.Abs(error);

            m_stats[36] += obs;
            m_stats[37] += cmp;
            m_stats[41] += error;

            m_paired[0] += obs;
            m_paired[1] += cmp;
            m_paired[2] += obs * obs;
            m_paired[3] += cmp * cmp;

            m_stats[39] += cmp * cmp;
            m_stats[38] += obs * obs;
            m_stats[40] += obs * cmp;
            m_stats[42] += error * error;
            m_stats[43] += abs;

            // A NaN time fails both comparisons and leaves the range unchanged.
            if (m_stats[0] > time) m_stats[0] = time;
            if (m_stats[1] < time) m_stats[1] = time;

            if (m_stats[5] > obs) m_stats[5] = obs;
            if (m_stats[7] < obs) m_stats[7] = obs;
            if (m_stats[6] > cmp) m_stats[6] = cmp;
            if (m_stats[8] < cmp) m_stats[8] = cmp;

            // Strict comparisons keep the first pair that reaches a new extreme, together with its
            // two indexes and its time.
            if (m_stats[ShowStats] > error)
            {
                m_stats[ShowStats] = error;
                m_stats[30] = obs_idx;
                m_stats[31] = cmp_idx;
                m_stats[34] = time;
            }

            if (m_stats[29] < error)
            {
                m_stats[29] = error;
                m_stats[32] = obs_idx;
                m_stats[33] = cmp_idx;
                m_stats[35] = time;
            }

            // Starts from 0, which any absolute error reaches, so no starting extreme is needed.
            if (m_stats[14] < abs) m_stats[14] = abs;

            m_obs.Add(obs);
            m_cmp.Add(cmp);
        }

        /// <summary>
        /// Accumulate the model statistics
        /// </summary>
        /// <param name="stats"></param>
        public void AddModel(ErrorStat stats)
        {
            // Merges only the model-side sums, extremes and values. N and the error sums are left
            // to Add(ErrorStat).
            if (stats == null)
                return;

            m_stats[37] += stats.SumY;
            m_stats[39] += stats.SumY2;

            if (m_stats[6] > stats.MinY)
                m_stats[6] = stats.MinY;

            if (m_stats[8] < stats.MaxY)
                m_stats[8] = stats.MaxY;

            m_cmp.AddRange(stats.Cmp);
        }

        /// <summary>
        /// Accumulate the observed statistics
        /// </summary>
        /// <param name="stats"></param>
        public void AddObserved(ErrorStat stats)
        {
            if (stats == null)
                return;

            m_stats[36] += stats.SumX;
            m_stats[38] += stats.SumX2;

            if (m_stats[5] > stats.MinX)
                m_stats[5] = stats.MinX;

            if (m_stats[7] < stats.MaxX)
                m_stats[7] = stats.MaxX;

            m_obs.AddRange(stats.Obs);
        }

        /// <summary>
        /// Accumulate the observed and model statistics
        /// </summary>
        /// <param name="stats"></param>
        public void Add(ErrorStat stats)
        {
            // The model and observed sides are merged first, even when the other object holds no
            // pairs, so its unpaired values still count towards the per-series averages.
            AddModel(stats);
            AddObserved(stats);

            if (stats == null || stats.N <= 0)
                return;

            m_stats[2] += stats.N;
            for (int k = 0; k < m_paired.Length; k++)
                m_paired[k] += stats.m_paired[k];
            m_stats[41] += stats.SumE;
            m_stats[40] += stats.SumXY;

            m_stats[42] += stats.SumE2;

            m_stats[43] += stats.SumAE;

            // Sums of absolute deviations from the observed mean. ComputeErrors falls back to
            // these when its value lists don't match N.
            m_stats[44] += stats.SumDX;
            m_stats[45] += stats.SumDY;

            if (m_stats[0] > stats.MinT)
                m_stats[0] = stats.MinT;

            if (m_stats[1] < stats.MaxT)
                m_stats[1] = stats.MaxT;

            // An extreme carries its indexes and time with it, as in the single-pair Add.
            if (m_stats[ShowStats] > stats.MinE)
            {
                m_stats[ShowStats] = stats.MinE;
                m_stats[30] = stats.MinEX;
                m_stats[31] = stats.MinEY;
                m_stats[34] = stats.MinET;
            }

            if (m_stats[29] < stats.MaxE)
            {
                m_stats[29] = stats.MaxE;
                m_stats[32] = stats.MaxEX;
                m_stats[33] = stats.MaxEY;
                m_stats[35] = stats.MaxET;
            }

            if (m_stats[14] < stats.MaxAE) m_stats[14] = stats.MaxAE;
        }

        /// <summary>
        /// Compute Model Std. and Ave.
        /// </summary>
        public void ComputeModel(double timeBegin, double timeEnd)
        {
            // With no values, only the time range is set to the given bounds; the average and
            // spread keep their previous values.
            int cnt = m_cmp.Count;
            if (cnt < 1)
            {
                m_stats[0] = timeBegin;
                m_stats[1] = timeEnd;
                return;
            }

            double sum = m_stats[37];
            double ssum = m_stats[39];
            // n·Σy² − (Σy)² is n² times the population variance. Clamping at 0 stops rounding from
            // putting a negative under the square root. For example, values 1 and 3 give 2·10 − 16
            // = 4; its square root is 2, and dividing by 2 gives a standard deviation of 1.
            double numerator = Math.Max((cnt * ssum) - (sum * sum), 0);

            //Compute Expected Value Y
            double EY = sum / cnt;
            //Variance Y, needed to avoid the case when NaN --> sqrt(-1)*sqrt(-1) =(-1)*(-1)=1
            double varY = Math.Sqrt(numerator) / cnt;

            m_stats[4] = EY;
            // Holds the population standard deviation, whatever the variable name says.
            m_stats[10] = varY;
        }

        /// <summary>
        /// Compute Observed Std. and Ave..
        /// </summary>
        public void ComputeObserved(double timeBegin, double timeEnd)
        {
            int cnt = m_obs.Count;
            if (cnt < 1)
            {
                m_stats[0] = timeBegin;
                m_stats[1] = timeEnd;
                return;
            }

            double sum = m_stats[36];
            double ssum = m_stats[38];
            // Same formula and clamping as ComputeModel, on the observed side.
            double numerator = Math.Max((cnt * ssum) - (sum * sum), 0);

            //Compute Expected Value X
            double EX = sum / cnt;
            //Variance X, needed to avoid the case when NaN --> sqrt(-1)*sqrt(-1) =(-1)*(-1)=1
            double varX = Math.Sqrt(numerator) / cnt;

            m_stats[3] = EX;
            m_stats[9] = varX;
        }

        /// <summary>
        /// The per-series averages and spreads are first computed over every value added. When
        /// there is at least one pair, they are then overwritten below with values over the pairs,
        /// divided by N.
        /// </summary>
        public void ComputeErrors(double timeBegin, double timeEnd)
        {
            if (Cmp.Count > 0)
                ComputeModel(timeBegin, timeEnd);

            if (Obs.Count > 0)
                ComputeObserved(timeBegin, timeEnd);

            if (Cmp.Count > 0 && Obs.Count > 0)
            {
                // Both series have values but none were paired. Only the time range is set, and
                // the per-series results stay.
                if (N < 1)
                {
                    m_stats[0] = timeBegin;
                    m_stats[1] = timeEnd;
                    return;
                }


                double sumX = m_paired[0];
                double sumY = m_paired[1];
                double sumXX = m_paired[2];
                double sumYY = m_paired[3];
                double sumXY = m_stats[40];
                double sumE = m_stats[41];
                double sumE2 = m_stats[42];
                double errAE = m_stats[43];
                double minX = m_stats[5];
                double maxX = m_stats[7];

                // numX and numY are N² times the population variances of the paired values. numXY
                // is N² times their covariance and is not clamped, because it may be negative.
                double numX = Math.Max((N * sumXX) - (sumX * sumX), 0);
                double numY = Math.Max((N * sumYY) - (sumY * sumY), 0);
                double numXY = (N * sumXY) - (sumX * sumY);

                //Compute Expected Value X
                double EX = sumX / N;
                //Compute Expected Value Y
                double EY = sumY / N;
                //Variance X, needed to avoid the case when NaN --> sqrt(-1)*sqrt(-1) =(-1)*(-1)=1
                double varX = Math.Sqrt(numX) / N;
                //Variance Y, needed to avoid the case when NaN --> sqrt(-1)*sqrt(-1) =(-1)*(-1)=1
                double varY = Math.Sqrt(numY) / N;


                double ME = sumE / N;

                double MAE = errAE / N;
                // Percent bias against the observed mean. There is no guard, so a zero observed
                // mean gives infinity or NaN.
                double RME = 100 * ME / EX;
                // For example, errors 1 and -3 give SumE2 10, MSE 5 and RMSE about 2.236.
                double MSE = sumE2 / N;

                //Compute RMSE
                double RMSE = Math.Sqrt(MSE);
                double MnMx = maxX - minX;
                // RRMSE is scaled by the observed range and stored in slot 17, labelled SRMSE; an
                // observed range of 0 gives infinity or NaN. RelRMSE is scaled by the observed
                // mean and stored in slot 16, labelled RRMSE. The variable names and the labels
                // differ, so the slot order is what matters.
                double RRMSE = 100 * RMSE / (MnMx);
                double RelRMSE = EX > 0 ? 100 * RMSE / EX : 0;

                /*
                        * Nash-Sutcliffe efficiency (NSE).  Indicates how well the plot of observed 
                        * versus simulated data fits the 1:1 line.  NSE ranges between -inf and 1, 
                        * with 1 being the optimal value.  Values should be larger than 0.0; otherwise, 
                        * the mean of the observed data is a better predictor 
                        * than the simulated data, which indicates unacceptable model performance.
                        * 
                        * */
                double NSE = sumXX - N * EX * EX != 0 ?
                                1 - sumE2 / (sumXX - N * EX * EX) : 0;

                /*
                        * Kling-Gupta Efficiency (KGE).  KGE is scaled Euclidean distance of the three  
                        * components of NSE: correlation, bias, and variability error. 
                        * The perfect score is 1.0, higher values are better.
                        * 
                        * */
                double r = (numXY * numXY) / (numX * numY);

                // R is the slope of the least-squares line of model on observed values, stored in
                // slot 26 labelled A. A here is the intercept, stored in slot 27 labelled B. The R
                // property reads slot 25, the correlation, not this value.
                double R = numXY / numX;
                double A = EY - R * EX;

                // All observations are equal, so numX is 0. This replaces the results of the
                // division by zero above with slope 1 and intercept 0.
                if (numX <= 0)
                {
                    R = 1;
                    A = 0;
                }

                // avoid linq, it is really slow
                double sumObsMean = 0;
                double sumPredMean = 0;

                // Deviations are recomputed from the stored values only when both lists hold
                // exactly the N paired values. Otherwise, such as after unpaired values were added
                // or after merging with Add(ErrorStat), the accumulated slots 44 and 45 are used.
                if (N > 0 && m_obs.Count == N && m_cmp.Count == N)
                {
                    for (int i = 0; i < N; i++)
                    {
                        sumObsMean += Math.Abs(m_obs[i] - EX);
                        // Model deviations are measured from the observed mean, because the index
                        // of agreement's denominator is Σ|y − x̄| + Σ|x − x̄|.
                        sumPredMean += Math.Abs(m_cmp[i] - EX);
                    }
                    m_stats[44] = sumObsMean;
                    m_stats[45] = sumPredMean;
                }
                else
                {
                    sumObsMean = m_stats[44];
                    sumPredMean = m_stats[45];
                }


                /*
                        * Coefficient of Efficiency (COE).  Similar to NSE, but gives less weight  
                        * to outliers by normalizing squared differences by the observed values
                        * instead of the variance.
                        * Number good to compare percentage accuracy of own models with respect to other models
                        * The larger the value the better
                        * */
                double COE = 1 - errAE / sumObsMean;

                /*
                        * Modified Index of Agreement   d(j).  Normalized measure of how well the plot of 
                        * observed versus simulated data agree, ranges between 0.0 and 1.0, 
                        * with 1.0 being the optimal value.
                        * 
                        * Index of Agreement.  Normalized measure of how well the plot of 
                        * observed versus simulated data agree, ranges between 0.0 and 1.0, 
                        * with 1.0 being the optimal value.
                        * 
                        * If d or dj values are 1 then we will call h=0 (if dj is one really h is
                        * equal to 0, but ...)
                        * because d is dimensionless, it says a little about model performance 
                        * with respect to the magnitude of individual model-estimated deviations 
                        * from the observed mean
                        * */
                double IOA = 1 - errAE / (sumObsMean + sumPredMean);

                #region Taylor Diagram

                // r is the squared correlation, stored in slot 24; a zero numX or numY makes it
                // NaN or infinite. Its square root takes the sign of the covariance, so slot 25
                // holds the signed correlation.
                double Rxy = numXY < 0 ? -Math.Sqrt(r) : Math.Sqrt(r);

                // Centered RMSE from the two spreads and the correlation: E'² = σx² + σy² −
                // 2·R·σx·σy.
                double CRMSE = Math.Sqrt((varX * varX) + (varY * varY) - (2 * Rxy * varX * varY));
                double MSD = Math.Sqrt(MSE);
                // MSD equals RMSE, so RSR is RMSE divided by the observed standard deviation.
                double RSR = MSD / varX;


                // Distance from the ideal point where correlation, mean ratio ȳ/x̄ and spread
                // ratio σy/σx are all 1. A perfect match gives 1. A model with correlation 1 and
                // the right spread but a mean 10% too high gives 0.9.
                double KGE = 1 - Math.Sqrt(Math.Pow((Rxy - 1), 2) + Math.Pow((EY / EX) - 1, 2) + Math.Pow((varY / varX) - 1, 2));

                #endregion Taylor Diagram

                m_stats[3] = EX;

                m_stats[4] = EY;

                m_stats[11] = ME;
                m_stats[12] = RME;
                m_stats[13] = MAE;
                m_stats[15] = RMSE;
                m_stats[17] = RRMSE;
                // NSE = 1 − Σe² / Σ(x − x̄)². It is stored as 0 when every observation is the
                // same, since that sum is then 0.
                m_stats[19] = NSE;

                m_stats[9] = varX;
                m_stats[10] = varY;
                m_stats[16] = RelRMSE;
                m_stats[18] = CRMSE;
                m_stats[20] = RSR;
                m_stats[21] = KGE;
                // COE = 1 − Σ|e| / Σ|x − x̄| and IOA = 1 − Σ|e| / (Σ|y − x̄| + Σ|x − x̄|). For
                // example, observations 1 and 3 with model values 2 and 2 give Σ|e| 2, Σ|x − x̄| 2
                // and Σ|y − x̄| 0, so COE is 0 and IOA is 0.
                m_stats[22] = COE;
                m_stats[23] = IOA;
                m_stats[24] = r;
                m_stats[25] = Rxy;
                m_stats[26] = R;
                m_stats[27] = A;
            }
        }

        /// <summary>
        /// Default flags to hide or show in the statistics view
        /// </summary>
        /// <param name="flags"></param>
        public static void SetDefaultFlags(ref bool[] flags)
        {
            // A null array is replaced by a new one only ShowStats long. An existing array is
            // cleared and keeps its length.
            flags = flags ?? new bool[ShowStats];
            // Entries 0 to 4, 15 and 19 are then set to true; every other entry stays false.
            Array.Clear(flags, 0, flags.Length);

            // Hide# of Pairs ...
            for (int i = 0; i < 5; ++i)
                flags[i] = true;

            // Hide Root Mean Square Error
            flags[15] = true;

            // Hide Nash-Sutcliffe
            flags[19] = true;


        }

        /// <summary>
        /// Entry i names slot i of the statistics. These three lists each have ShowStats entries
        /// and must stay in step with one another and with the slot order.
        /// </summary>
        public static string[] ErrorStats()
        {
            string[] names = [
                "Starting Date/Time",
                "Ending Date/Time",
                "# Pairs",
                "Data average",
                "Model average",
                "Data minimum",
                "Model minmum",
                "Data maximum",
                "Model maximum",
                "Standard Deviation Observed",
                "Standard Deviation Predicted",
                "Mean Error (ME) or Mean Bias Error (MBE)",
                "Relative Mean Error (RME) or Percent Bias",
                "Mean Absolute Error (MAE)",
                "Maximum Absolute Error (MaxAE)",
                "Root Mean Square Error (RMSE)",
                "Relative Root Mean Square Error (RRMSE)",
                "Scaled Root Mean Square Error (SRMSE)",
                "Centered Root Mean Square Error (CRMSE)",
                "Nash-Sutcliffe Coefficient of Efficiency (NSE)",
                "RMSE-observations standard deviation ratio (RSR)",
                "Kling-Gupta Efficiency (KGE)",
                "Coefficient of Efficiency (COE)",
                "Index of Agreement (IOA)",
                "Coefficient of Determination (R²)",
                "Correlation Coefficient (R)",
                "Slope of Linear Regression (A)",
                "Intercept of Linear Regression (B)"
                ];

            return names;
        }

        /// <summary>
        /// Column headers with HTML line breaks, in the same order as ErrorStats.
        /// </summary>
        public static string[] ErrorHeaders()
        {
            string[] headers = [
            "Starting<br/>Date/Time",
                "Ending<br/>Date/Time",
                "# Pairs",
                "Mean<br/>Observed",
                "Mean<br/>Predicted",
                "Min.<br/>Observed",
                "Min.<br/>Predicted",
                "Max.<br/>Observed",
                "Max.<br/>Predicted",
                "Std Dev.<br/>Observed",
                "Std Dev.<br/>Predicted",
                "Mean<br/>Error<br/>(ME)",
                "Relative<br/>Error (%)<br/>(RME)",
                "Mean<br/>Abs. Error<br/>(MAE)",
                "Maximum<br/>Abs. Error<br/>(MaxAE)",
                "RMS<br/>Error<br/>(RMSE)",
                "Relative-<br/>RMSE (%)<br/>(RRMSE)",
                "Scaled<br/>RMS Error (%)<br/>(SRMSE)",
                "Centered RMSE<br>(CRMSE)",
                "Nash-<br/>Sutcliffe<br/>(NSE)",
                "RMSE-Std Dev<br>Ratio (RSR)",
                "Kling-Gupta<br/>(KGE)",
                "Coefficient of<br/>Efficiency<br/>(COE)",
                "Index of<br/>Agreement<br/>(IOA)",
                "R-<br/>Squared",
                "R",
                "A",
                "B"];
            return headers;
        }

        /// <summary>
        /// {0} takes the value and {1}, where present, the unit. Lines without {1} are percent or
        /// dimensionless.
        /// </summary>
        public static string[] ErrorFormat()
        {
            string[] headers = [
                    "Begin Day: {0:F3}",
                    "End Day: {0:F3}",
                    "Number of Data Pairs, N = {0}",
                    "Data Average, X̅ = {0:F3} {1}",
                    "Model Average, Y̅ = {0:F3} {1}",
                    "Data Min., X̅ = {0:F3} {1}",
                    "Model Min., Y̅ = {0:F3} {1}",
                    "Data Max., X̅ = {0:F3} {1}",
                    "Model Max., Y̅ = {0:F3} {1}",
                    "Data Std Dev., SPO = {0:F3} {1}",
                    "Model Std Dev., SPD = {0:F3} {1}",
                    "Mean Error, ME = {0:F3} {1}",
                    "Relative Error, RME = {0:F3} %",
                    "Mean Absolute Error, MAE = {0:F3} {1}",
                    "Maximum Absolute Error, MaxAE = {0:F3} {1}",
                    "Root Mean Square Error, RMSE = {0:F3} {1}",
                    "Relative Root Mean Square Error, RRMSE = {0:F3} %",
                    "Scaled Root Mean Square Error, SRMSE = {0:F3} %",
                    "Centered Root Mean Square Error, CRMSE = {0:F3}",
                    "Nash-Sutcliffe Coefficient, NSE = {0:F3}",
                    "RMSE-Std Dev Ratio, RSR = {0:F3}",
                    "Kling-Gupta Efficiency, KGE = {0:F3}",
                    "Coefficient of Efficiency, COE = {0:F3}",
                    "Index of Agreement, IOA = {0:F3}",
                    "Coefficient of Determination, R2 = {0:F3}",
                    "Coefficient of Correlation, R = {0:F3}",
                    "Regression Slope, A = {0:F3}",
                    "Regression Intercept, B = {0:F3} {1}" ];
            return headers;
        }

        #endregion
    }

    /// <summary>
    /// TimeArray contains an array of time values and indexes the position of specified
    /// time in the array.
    /// </summary>
    public class TimeArray
    {
        #region member variables


        /// <summary>
        /// Reference to the parent that owns this object
        /// </summary>
        protected object m_parent;

        /// <summary>
        /// Reference of the control that does the drawing
        /// </summary>
        protected object m_control = null;

        /// <summary>
        /// SearchByTime and MergeWithin assume this array is sorted ascending.
        /// </summary>
        protected DateTime[] m_times = null;

        /// <summary>
        /// Index to the current time in the times array
        /// </summary>
        protected int m_index = 0;

        protected bool m_julian;

        /// <summary>
        /// Display format of a time as string offset by TBEGIN (time base)
        /// </summary>
        protected int m_precision = 4;

        protected string m_format = "yyyy-MM-dd HH:mm";

        /// <summary>
        /// Reference time as reference for numbers in time series
        /// </summary>
        protected DateTime m_base = DateTime.MinValue;

        /// <summary>
        /// Offset in days to the refence time_base eg. times (plot_base=1/1/2005, 0 => 1/1/2005, 30 => 1/31/2005) 
        /// </summary>
        protected double m_TBEGIN;

        /// <summary>
        /// Number of frames to skip
        /// </summary>
        protected int m_snapshot_skip = 1;

        protected bool m_isTimeWS = true;

        /// <summary>
        /// In minutes. This is only an upper bound, because MergeWithin can narrow it further.
        /// </summary>
        protected double m_tolerance = 1.0; //minutes

        /// <summary>
        /// How much delay between frame.
        /// </summary>
        protected double m_frame_delay = 0;
        #endregion
        #region events
        // Declare the event
        public event EventHandler? ReScanTimes;

        #endregion
        #region properties

        public int SnapshotSkip
        {
            get => m_snapshot_skip;
            set => m_snapshot_skip = value;
        }

        public double FrameDelay
        {
            get => m_frame_delay;
            set => m_frame_delay = value;
        }

        public DateTime[] Times
        {
            get
            {
                return m_times;
            }
            set
            {
                m_times = value;
            }
        }

        /// <summary>
        /// Length of the time array
        /// </summary>
        public int Length
        {
            get
            {
                if (m_times == null)
                    return 0;

                return m_times.Length;
            }
        }

        /// <summary>
        /// Return the current index into the time series array
        /// </summary>
        public int Index
        {
            get
            {
                return m_index;
            }
        }

        /// <summary>
        /// Indicate the current time using a date type
        /// </summary>
        public DateTime Value
        {
            get
            {
                if (m_times == null)
                    return DateTime.MinValue;

                // An index past the end reads as DateTime.MinValue.
                if (m_index >= m_times.Count())
                    return DateTime.MinValue;

                return m_times[m_index];
            }
            set
            {
                m_times[m_index] = value;
            }
        }

        public DateTime BaseDate
        {
            get
            {
                return m_base;
            }
            set
            {
                m_base = value;
            }
        }


        public double TBEGIN
        {
            set
            {
                m_TBEGIN = value;
            }
        }

        /// <summary>
        /// Reference to the object that owns this time array
        /// </summary>
        public object Parent
        {
            get
            {
                return m_parent;
            }
            set
            {
                m_parent = value;
            }
        }

        /// <summary>
        /// Returns the control if one is specified
        /// </summary>
        public object Control
        {
            get
            {
                return m_control;
            }
            set
            {
                m_control = value;
            }
        }

        /// <summary>
        /// Flag to indicate whether the time array uses a base date
        /// </summary>
        public bool IsJulian
        {
            get
            {
                return m_julian;
            }
            set
            {
                m_julian = value;
            }
        }


        public int Precision
        {
            get
            {
                return m_precision;
            }
            set
            {
                m_precision = value;
            }
        }


        public string Format
        {
            get
            {
                return m_format;
            }
            set
            {
                m_format = value;
            }
        }

        public bool IsTimeWS
        {
            get
            {
                return m_isTimeWS;
            }
            set
            {
                m_isTimeWS = value;
            }
        }

        public double Tolerance
        {
            get
            {
                return m_tolerance;
            }
            set
            {
                // Negative values become 1 minute. A value of 0 is kept and then merges only
                // identical times.
                m_tolerance = value < 0 ? 1 : value;
            }
        }

        #endregion

        #region events

        public event EventHandler<EventArgs>? OnTimeChanged;

        #endregion

        #region constructor and destructors

        /// <summary>
        /// Assign the time series as days from the base date and initialize
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="times"></param>
        /// <param name="basedate"></param>
        /// <param name="TBEGIN"></param>
        /// <param name="julian"></param>
        public TimeArray(object parent, double[] times, DateTime basedate, double TBEGIN, bool julian = false)
        {
            // SetTimes uses the basedate argument, not m_base, so it can run before m_base is set.
            // With m_index still 0, it raises no OnTimeChanged.
            m_parent = parent;
            m_julian = julian;
            SetTimes(times, basedate);
            m_base = basedate;
            m_TBEGIN = TBEGIN;
        }

        /// <summary>
        /// Assign the time series and initialize
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="times"></param>
        public TimeArray(object parent, DateTime[] times, bool julian = false) : this(parent, null, DateTime.MinValue.Date, 0, julian)
        {
            // The chained constructor leaves m_times null; the array is set here.
            SetTimes(times);
        }
        #endregion

        #region member functions
        public void Reset()
        {
            m_times = null;
            m_index = 0;
        }

        /// <summary>
        /// Get the time at the given index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DateTime GetTime(int index = -1)
        {
            // The default index -1 is out of range and yields DateTime.MinValue.
            if (index < 0 || index >= m_times.Length)
                return DateTime.MinValue;

            return m_times[index];
        }

        public double GetTime(DateTime basedate, int index = -1)
        {
            // Days from basedate, rounded to 6 decimals (about 0.09 s). For example, 36 hours
            // after basedate gives 1.5.
            return Math.Round(GetTime(index).Subtract(basedate).TotalDays, 6);
        }

        /// <summary>
        /// Restore the current index to the time closest to the given time
        /// </summary>
        /// <param name="time"></param>
        public void RestoreTime(DateTime time)
        {
            if (m_times == null || m_times.Length == 0)
                return;

            m_index = SearchByTime(time);
        }

        /// <param name="index"></param>
        /// <param name="caller"></param>
        public void SetTimeIndex(int index, object caller)
        {
            if (m_times != null && index >= 0 && index < m_times.Length)
            {
                if (m_index != index)
                {
                    m_index = index;
                    // Raised only when the index actually changes.
                    TimeChanged(caller, null);
                }
            }
        }

        /// <param name="time"> value of time, i.e 2000/01/01</param>
        /// <param name="caller"></param>
        public int SetTimeValue(DateTime time, object caller)
        {
            int index = SearchByTime(time);
            if (m_index != index)
            {
                m_index = index;
                TimeChanged(caller, null);
            }

            return m_index;
        }

        /// <summary>
        /// Convert time series to number of days from basedate
        /// </summary>
        /// <param name="basedate"></param>
        /// <returns></returns>
        public double[] GetTimes(DateTime basedate)
        {
            if (m_times == null) return null;

            int count = m_times.Length;
            double[] times = new double[count];
            for (int i = 0; i < count; ++i)
            {
                times[i] = m_times[i].Subtract(basedate).TotalDays;
            }

            return times;
        }

        /// <summary>
        /// Assign the times series
        /// </summary>
        /// <param name="times"></param>
        public void SetTimes(DateTime[] times)
        {
            m_times = times;
            // Raises OnTimeChanged only when the index was not already 0 and the new array has
            // elements. With a null or empty array, the old index is kept.
            SetTimeIndex(0, null);
        }

        /// <summary>
        /// Assign the times series
        /// </summary>
        /// <param name="times"></param>
        public void SetTimes(double[] times, DateTime basedate)
        {
            m_times = ToDateTime(times, basedate);
            SetTimeIndex(0, null);
        }

        /// <summary>
        /// Times are day offsets from basedate; for example, 1.25 means basedate plus 30 hours.
        /// Empty input returns null, not an empty array. Any offset outside the DateTime range
        /// makes the whole result null.
        /// </summary>
        public static DateTime[] ToDateTime(double[] times, DateTime basedate)
        {
            if (times == null)
                return null;

            int cnt = times.Length;
            if (cnt == 0)
                return null;

            DateTime[] dttimes = new DateTime[cnt];

            try
            {
                for (int i = 0; i < cnt; ++i)
                {
                    dttimes[i] = basedate.AddDays(times[i]);
                }

                return dttimes;
            }
            catch
            {
                return null;
            }
        }

        public void Reload()
        {
            if (ReScanTimes != null)
                ReScanTimes(this, null);
        }

        /// <summary>
        /// Merge new times into the existing time series. It keeps the current time intact.
        /// </summary>
        /// <param name="times"></param>
        /// <param name="basedate"></param>
        public void MergeTimes(double[] times, DateTime basedate)
        {
            if (times == null)
                return;

            if (times.Length == 0)
                return;

            if (m_times == null || m_times.Length == 0)
            {
                SetTimes(times, basedate);
                return;
            }

            // The current time is captured before the merge and restored as the nearest merged
            // time afterwards, so the index follows the time rather than the position.
            DateTime time = Value;
            DateTime[] otherTimes = ToDateTime(times, basedate);
            m_times = MergeWithin(m_times, otherTimes, m_tolerance);

            // DateTime.MinValue means there was no current time, and the index is left as it was.
            if (time > DateTime.MinValue)
                RestoreTime(time);
        }

        /// <summary>
        /// Merge two sorted arrays of times, dropping a time that is within tolerance of the previous one
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="tolMinutes"></param>
        /// <returns></returns>
        private static DateTime[] MergeWithin(DateTime[] left, DateTime[] right, double tolMinutes)
        {
            if (left == null || left.Length == 0) return right;
            if (right == null || right.Length == 0) return left;

            // Both inputs must be sorted ascending. The tolerance is capped at half the closest
            // positive spacing within either input, so two distinct times from the same input are
            // never merged. For example, spacings of 10 and 6 minutes with a 5-minute tolerance
            // give a 3-minute tolerance.
            var comparer = new TimeComparer(Math.Min(tolMinutes, Math.Min(HalfClosestSpacing(left), HalfClosestSpacing(right))));

            // Two-pointer merge + sweep dedupe
            var result = new List<DateTime>(left.Length + right.Length);
            int i = 0, j = 0;

            while (i < left.Length || j < right.Length)
            {
                DateTime t;
                // On equal times the left one is taken first, so left values win ties.
                if (j < right.Length && (i >= left.Length || (left[i] > right[j])))
                    t = right[j++];
                else
                    t = left[i++];

                // Each time is compared with the last kept time, not the last one seen. A run of
                // times within tolerance of the kept one therefore collapses into the earliest.
                if (result.Count == 0 || comparer.Compare(result[^1], t) != 0)
                    result.Add(t);
            }
            return [.. result];
        }

        /// <summary>
        /// Zero and negative steps are ignored. Fewer than two times, or no positive step, gives
        /// double.MaxValue, so that input does not constrain the tolerance.
        /// </summary>
        private static double HalfClosestSpacing(DateTime[] times)
        {
            double closest = double.MaxValue;
            for (int i = 1; i < times.Length; i++)
            {
                double d = (times[i] - times[i - 1]).TotalMinutes;
                if (d > 0 && d < closest)
                    closest = d;
            }
            return closest == double.MaxValue ? double.MaxValue : (closest / 2.0);
        }

        /// <summary>
        /// Returns the index of the nearest time, or 0 for a null or empty array. Times outside the
        /// array map to the first or last element. On equal distances the earlier index wins.
        /// </summary>
        private int SearchByTime(DateTime time)
        {
            // Find the closest index based on time provided

            int index = 0;
            if (m_times != null && m_times.Length > 0)
            {
                int count = m_times.Length;

                if (time < m_times[0])
                    index = 0;
                else if (time > m_times[count - 1])
                    index = count - 1;
                else
                {
                    double diff;
                    double min_diff = double.MaxValue;
                    for (int i = 0; i < count; ++i)
                    {
                        diff = Math.Abs(m_times[i].Subtract(time).TotalDays);
                        if (min_diff > diff) { min_diff = diff; index = i; }
                    }
                }
            }

            return index;
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TimeChanged(object sender, EventArgs e)
        {
            if (OnTimeChanged != null) OnTimeChanged(sender, e);
        }

        /// <summary>
        /// Displaymap string by relative number of section beyond base date
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // With no times, the text comes from TBEGIN days after the base date: the rounded day
            // count when Julian, otherwise the formatted date.
            if (m_times == null || m_times.Length == 0)
            {
                return IsJulian ? Math.Round(m_TBEGIN, 6).ToString() : m_base.AddDays(m_TBEGIN).ToString(Format);
            }
            else
            {
                // An index past the end is moved to the last element, which changes the stored
                // index.
                if (m_index >= m_times.Count())
                    m_index = m_times.Count() - 1;

                if (m_julian)
                {
                    // Days since the base date, with Precision decimals. For example, precision 4
                    // and 1.25 days give "1.2500".
                    double value = m_times[m_index].Subtract(m_base).TotalDays;
                    string strFormat = string.Format("F{0}", m_precision);
                    return value.ToString(strFormat);
                }

                return m_times[m_index].ToString(m_format);
            }
        }

        public string ToStringNoFormat()
        {
            if (m_times == null || m_times.Length == 0)
                return "";

            if (m_julian)
            {
                double value = m_times[m_index].Subtract(m_base).TotalDays;
                return value.ToString();
            }

            return m_times[m_index].ToString();
        }


        /// <param name="timeIdx"></param>
        /// <returns></returns>
        public string GetTimeString(int timeIdx)
        {
            if (m_times == null)
                return "";

            if (m_julian)
            {
                double value = m_times[timeIdx].Subtract(m_base).TotalDays;
                string strFormat = string.Format("F{0}", m_precision);
                return value.ToString(strFormat);
            }

            return m_times[timeIdx].ToString(m_format);
        }
        /// <summary>
        /// Write settings in ini file
        /// </summary>
        /// <param name="Section"></param>
        /// <returns></returns>
        public void WriteIniFile(StreamWriter fo, string Section)
        {
            // Keys must match those read by ReadIniFile. Tolerance, SnapshotSkip and FrameDelay
            // are not written.
            fo.WriteLine("[{0}]", Section);

            fo.WriteLine("IsJulian={0}", m_julian);
            fo.WriteLine("Precision={0}", m_precision);
            fo.WriteLine("Format={0}", m_format);
        }

        /// <summary>
        /// Read from ini file
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        /// <param name="Prefix"></param>
        public void ReadIniFile(IniFile fi, string Section, string Prefix = "")
        {
            // Missing keys fall back to Julian true and precision 3, not to the field initial
            // values of false and 4.
            m_julian = fi.ReadBoolean(Section, "IsJulian", true);
            m_precision = fi.ReadInteger(Section, "Precision", 3);
            m_format = fi.ReadString(Section, "Format", StringConstants.FormatDate);
        }
        #endregion
    }
}
