/*
 * Filters and smooths chart time series, and loads and saves chart layout settings. FilterLine
 * finds a series' usual spacing with GetTimeStep and resamples it in place through
 * filter_PreProcess. It then hands the values to FFT_Filter_2, which fills invalid values, mirrors
 * and de-means them, and calls FFT_FILTLO or FFT_FILTHI; each runs FFT_FOUR1 forward, zeros a band
 * of bins and runs it back. These FFT routines use 1-based slots, with each complex value stored
 * as a real/imaginary pair. Moving_AvgDate builds a trailing moving average on a fixed time grid.
 * The static chart lists are shared state that the Read_ and Write_ methods fill from, and write
 * to, INI settings.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EE;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace EVRALIX
{
    /// <summary>
    /// Holds only static members, so the chart layouts below are one set shared by every caller in
    /// the process.
    /// </summary>
    public class TS_General
    {   //TIME SERIES PLOT SUBROUTINES... higher order filter
        /// <summary>
        /// In-place complex FFT over tSer[1..2*NN]: complex value k sits in slot 2k+1 (real) and
        /// slot 2k+2 (imaginary), so the array needs at least 2*NN+1 elements. iSign sets the sign
        /// of the exponent, 1 for forward and -1 for inverse. The inverse is not divided by NN, so
        /// callers scale the result themselves, as the filter routines do by dividing by n. The bit
        /// reversal and the stage doubling rely on NN being a power of two.
        /// </summary>
        public static void FFT_FOUR1(double[] tSer, object NN, long iSign)
        {
            long idx, other, nData, m, mMax;
            long step = 0;
            nData = 2 * Convert.ToInt32(NN);
            //Convert the index from time to frequency by bit reversing the pairs and changing the DC order from trailing to leading
            other = 1;
            idx = 1;
            checked
            {
                double wr, wi, wpr, wpi, wtemp, theta, tempr, tempi;
                // Example with NN=4 (nData=8): complex values start at slots 1, 3, 5 and 7. The
                // loop swaps slots 3/4 with 5/6, exchanging values 1 and 2, and leaves values 0
                // and 3 in place. Swapping only when other > idx keeps each pair from being
                // swapped twice.
                while (idx <= nData)
                {
                    if (other > idx)
                    {
                        tempr = tSer[(int)other];
                        tempi = tSer[(int)(other + 1L)];
                        tSer[(int)other] = tSer[(int)idx];
                        tSer[(int)(other + 1L)] = tSer[(int)(idx + 1L)];
                        tSer[(int)idx] = tempr;
                        tSer[(int)(idx + 1L)] = tempi;
                    }
                    // Adds one to the bit-reversed counter 'other' from its top bit down: each set
                    // high bit is cleared and the carry moves to the next lower bit.
                    m = nData / 2;
                    while (m >= 2L && other > m)
                    {
                        other -= m;
                        m /= 2L;
                    }
                    other += m;
                    idx += 2L;
                }

                //FFT butterfly transformation
                mMax = 2L;
                // Each pass merges blocks of mMax slots into blocks of step = 2*mMax slots, until
                // one block spans all nData slots.
                do
                {
                    step = 2 * mMax;
                    // With mMax=2, theta is ±π, so the single m pass (m=1) keeps w = 1 and each
                    // butterfly adds and subtracts values two slots apart.
                    theta = 6.28318530717959 / (iSign * mMax);
                    // wpr is cos(theta)-1 written as -2sin²(theta/2); together with wpi =
                    // sin(theta), each update below multiplies w by e^(i·theta). For mMax=4 and
                    // iSign=1, wpr=-1 and wpi=1, so w goes from 1 to i.
                    wpr = -2.0 * Math.Sin(0.5 * theta) * Math.Sin(0.5 * theta);
                    wpi = Math.Sin(theta);
                    wr = 1.0;
                    wi = 0.0;
                    m = 1L;
                    while (m <= mMax)
                    {
                        idx = m;
                        while (idx <= nData)
                        {
                            other = idx + mMax;
                            tempr = wr * tSer[(int)other] - wi * tSer[(int)(other + 1L)];
                            tempi = wr * tSer[(int)(other + 1L)] + wi * tSer[(int)other];
                            tSer[(int)other] = tSer[(int)idx] - tempr;
                            tSer[(int)(other + 1L)] = tSer[(int)(idx + 1L)] - tempi;
                            tSer[(int)idx] = tSer[(int)idx] + tempr;
                            tSer[(int)(idx + 1L)] = tSer[(int)(idx + 1L)] + tempi;
                            idx += step;
                        }
                        // The old wr is kept because wi's update needs it after wr is overwritten.
                        wtemp = wr;
                        wr = wr * wpr - wi * wpi + wr;
                        wi = wi * wpr + wtemp * wpi + wi;
                        m += 2L;
                    }
                    mMax = step;
                }
                while (nData > mMax);
            }
        }

        /// <summary>
        /// Low-pass filters z[1..NT-1] into ZPASS. It pads to a power-of-two length n, transforms
        /// forward and zeros the bins from cutIndex up, with their mirrored negative frequencies.
        /// It then transforms back and leaves the real result, scaled by 1/n, in ZPASS[1..NT].
        /// ZPASS needs at least 2n+3 elements, since slot 2n+2 is zeroed when cutIndex is 0. dt and
        /// FPASS must use matching time units.
        /// </summary>
        private static void FFT_FILTLO(double[] z, double[] ZPASS, object nMax, long NT = 0L, double dt = 0.0, double FPASS = 0.0, long n = 0L)
        {
            // The incoming n is discarded; doubling from 1 makes n at least 2, even when NT is 0
            // or 1.
            n = 1L;
            checked
            {
                // n is the smallest power of two, starting from 2, with n >= NT. For NT=10, n
                // goes 2, 4, 8, 16 and stops at 16 because 16 >= 10.
                do
                {
                    n += n;
                }
                while (n < NT);
                int cutIndex;
                long idx;
                // The bin spacing of an n-point transform is 1/(n*dt), so cutIndex =
                // floor(FPASS*n*dt). Example: n=16, dt=600 and FPASS=0.0005 give 4.8, so
                // cutIndex=4.
                double freqStep = 1.0 / (n * dt);
                cutIndex = (int)(FPASS / freqStep);
                idx = 1L;
                while (idx <= 2 * n)
                {
                    ZPASS[(int)idx] = 0.0;
                    idx++;
                }

                //Program data, assumes z has NT points
                idx = 1L;
                // Sample i goes to real slot 2i-1, and imaginary slot 2i stays zero from the
                // clearing above.
                while (idx < NT)
                {
                    ZPASS[(int)(2L * idx - 1L)] = z[(int)idx];
                    idx++;
                }

                //Perform forward FFT
                FFT_FOUR1(ZPASS, n, 1L);

                //Low-pass filter
                idx = 2 * cutIndex + 1;
                // Bin k occupies slots 2k+1 and 2k+2, so this clears bins cutIndex through
                // n-cutIndex. Example with n=16 and cutIndex=3: slots 7..28 are cleared, which is
                // bins 3..13. Bins 0-2 and their mirrors 14-15 are kept, so the spectrum stays
                // symmetric and the output real.
                while (idx <= 2 * (n - cutIndex) + 2)
                {
                    ZPASS[(int)idx] = 0.0;
                    idx++;
                }

                //Perform inverse FFR1
                FFT_FOUR1(ZPASS, n, -1L);

                //Unscale data (=M/N) and put into filtered arry
                idx = 1L;
                // Moves each real part from slot 2i-1 down to slot i and divides by n. Reads run
                // ahead of writes (2i-1 >= i), so no value is overwritten before it is read.
                while (idx <= NT)
                {
                    ZPASS[(int)idx] = ZPASS[(int)(2L * idx - 1L)] / n;
                    idx++;
                }
                idx = NT + 1;
                while (idx <= 2 * n)
                {
                    ZPASS[(int)idx] = 0.0;
                    idx++;
                }
            }
        }

        /// <summary>
        /// High-pass counterpart of FFT_FILTLO, with the same inputs, padding, scaling and output
        /// layout. It clears the bins below cutIndex and their mirrors instead of those above.
        /// </summary>
        private static void FFT_FILTHI(double[] z, double[] ZPASS, object nMax, long NT = 0L, double dt = 0.0, double FPASS = 0.0, long n = 0L)
        {
            n = 1L;
            checked
            {
                do
                {
                    n += n;
                }
                while (n < NT);
                int cutIndex;
                long idx;
                double freqStep = 1.0 / (n * dt);
                cutIndex = (int)(FPASS / freqStep);
                idx = 1L;
                while (idx <= 2 * n)
                {
                    ZPASS[(int)idx] = 0.0;
                    idx++;
                }

                //Program data, assumes z has NT points
                idx = 1L;
                while (idx < NT)
                {
                    ZPASS[(int)(2L * idx - 1L)] = z[(int)idx];
                    idx++;
                }

                //Perform forward FFT
                FFT_FOUR1(ZPASS, n, 1L);

                //Filter
                idx = 1L;
                // Clears bins 0 through cutIndex-1 (slots 1..2*cutIndex), including the
                // zero-frequency bin.
                while (idx <= 2 * cutIndex)
                {
                    ZPASS[(int)idx] = 0.0;
                    idx++;
                }

                idx = 1L;
                while (idx <= 2 * cutIndex)
                {
                    ZPASS[(int)idx] = 0.0;
                    idx++;
                }
                // Clears the mirrored bins n-cutIndex+1 through n-1. Example with n=16 and
                // cutIndex=3: slots 29..32, which are bins 14 and 15, the mirrors of bins 2 and 1;
                // bins 3..13 survive.
                idx = 2L * (n - cutIndex) + 3L;
                while (idx <= n * 2L)
                {
                    ZPASS[(int)idx] = 0.0;
                    idx++;
                }

                //Perform inverse FFT
                FFT_FOUR1(ZPASS, n, -1L);
                idx = 1L;
                while (idx <= NT)
                {
                    ZPASS[(int)idx] = ZPASS[(int)(2L * idx - 1L)] / n;
                    idx++;
                }
                idx = NT + 1;
                while (idx <= 2 * n)
                {
                    ZPASS[(int)idx] = 0.0;
                    idx++;
                }
            }
        }

        /// <summary>
        /// Filters YVal[1..nPoints-1] in place, as a low-pass for iType 1 or a high-pass for iType
        /// 2. dt and tpMax share one time unit. The mean is removed before filtering and not added
        /// back. YVal[0] is left unchanged. Any other iType writes zeros to YVal[1..nPoints-1],
        /// because the output buffer is never filled.
        /// </summary>
        public static void FFT_Filter_2(double[] YVal, int nPoints, double dt, double tpMax, int iType)
        {
            checked
            {
                double fPass = 0.0;
                double mean = 0.0;
                double[] filtered, centered, work;
                long idx, nTotal, nCount;
                long nPow = 0L;
                long source;
                double invalid = -999.0;
                work = new double[2 * nPoints];
                idx = 1L;
                // Replaces each -999 with the previous filled value; work[0] is never set, so an
                // invalid YVal[1] becomes 0.
                while (idx < nPoints)
                {
                    work[(int)idx] = YVal[(int)idx];
                    if (work[(int)idx] == invalid)
                    {
                        work[(int)idx] = work[(int)(idx - 1L)];
                    }
                    idx += 1L;
                }
                source = nPoints - 1;
                idx = nPoints;
                // Appends the series in reverse, so the buffer runs forward and then back, ending
                // at YVal[0]. Example with nPoints=4: work[4..7] = YVal[3], YVal[2], YVal[1],
                // YVal[0], and each invalid value takes the one before it.
                while (idx < 2 * nPoints)
                {
                    work[(int)idx] = (YVal[(int)source] == invalid) ? work[(int)(idx - 1L)] : YVal[(int)source];
                    source -= 1L;
                    idx += 1L;
                }
                nTotal = 2 * nPoints;
                // Example: tpMax = 43200 s gives fPass ≈ 1.157e-5. With dt = 600 s and a padded
                // length of 1024, the cut falls at bin floor(1.157e-5*1024*600) = 7.
                fPass = 0.5 / tpMax;
                nCount = nTotal;
                mean = 0.0;
                idx = 1L;
                // Sums slots 1..nCount-1 and divides by nCount; centered[0] stays 0.
                while (idx < nCount)
                {
                    mean += work[(int)idx];
                    idx += 1L;
                }
                mean /= nCount;
                centered = new double[nTotal];
                // Sized at 8*nPoints so that it can hold the 2n interleaved slots that the filter
                // routines use.
                filtered = new double[4L * nTotal];
                idx = 1L;
                while (idx < nCount)
                {
                    centered[(int)idx] = work[(int)idx] - mean;
                    idx += 1L;
                }
                if (iType == 1)
                {
                    // Both filter routines compute n themselves, so nPow's value has no effect.
                    FFT_FILTLO(centered, filtered, nTotal, nCount, dt, fPass, nPow);
                }
                else if (iType == 2)
                {
                    FFT_FILTHI(centered, filtered, nTotal, nCount, dt, fPass, nPow);
                }
                idx = 1L;
                // Only the unmirrored first half is copied back; the filtered mirror in slots
                // nPoints and above is dropped.
                while (idx < nPoints)
                {
                    YVal[(int)idx] = filtered[(int)idx];
                    idx += 1L;
                }
            }
        }

        //Time series chart filtering

        public static void MergeSort(double[] input, int left, int right)
        {
            // Sorts input[left..right] ascending, with both bounds inclusive; ranges of one
            // element or fewer return at once.
            if (left < right)
            {
                int middle = (left + right) / 2;
                MergeSort(input, left, middle);
                MergeSort(input, middle + 1, right);
                double[] leftArray = new double[middle - left + 1];
                double[] rightArray = new double[right - middle];
                Array.Copy(input, left, leftArray, 0, middle - left + 1);
                Array.Copy(input, middle + 1, rightArray, 0, right - middle);
                int i = 0;
                int j = 0;
                // Once one half is used up, the other fills the rest. On ties the left element
                // goes first, so equal values keep their order.
                for (int k = left; k < right + 1; k++)
                {
                    if (i == leftArray.Length)
                    {
                        input[k] = rightArray[j];
                        j++;
                    }
                    else if (j == rightArray.Length)
                    {
                        input[k] = leftArray[i];
                        i++;
                    }
                    else if (leftArray[i] <= rightArray[j])
                    {
                        input[k] = leftArray[i];
                        i++;
                    }
                    else
                    {
                        input[k] = rightArray[j];
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the most frequent gap between consecutive entries of arrInput[0..nInput-1].
        /// nInput must be at least 2, because diffs[1] is always read. Gaps are compared by exact
        /// equality. Runs are scanned in ascending order and only a strictly longer run replaces
        /// the best, so a tie goes to the smaller gap.
        /// </summary>
        public static double GetTimeStep(double[] arrInput, int nInput = 0)
        {
            double[] diffs;
            double result = 0.0;
            diffs = new double[nInput];
            double current;
            checked
            {
                long idx;
                for (idx = 1; idx < nInput; idx++)
                {
                    diffs[(int)idx] = arrInput[(int)idx] - arrInput[(int)(idx - 1L)];
                }
                MergeSort(diffs, 1, nInput - 1);
                current = diffs[1];
                long runCount = 1L;
                long maxCount = 0L;
                idx = 2L;
                // Idx reaching nInput closes the last run. Example with times 0,1,2,4,5: the
                // sorted gaps are 1,1,1,2. The run of three 1s closes at idx=4 and sets result=1,
                // and the single 2 closed at idx=5 does not beat it.
                while (idx <= nInput)
                {
                    if (idx < nInput && diffs[(int)idx] == current)
                    {
                        runCount += 1L;
                    }
                    else
                    {
                        if (runCount > maxCount)
                        {
                            maxCount = runCount;
                            result = diffs[(int)(idx - 1L)];
                        }
                        runCount = 1L;
                        current = diffs[(int)Math.Min(idx, nInput - 1L)];
                    }
                    idx += 1L;
                }
                return result;
            }
        }

        /// <summary>
        /// Rebuilds series.Points in place as evenly spaced points from the first X, interpolating
        /// linearly between the original neighbours. Y values of -999 take the mean of the values
        /// that differ from series.InvalidFlag. The timestep argument is replaced by a fresh
        /// GetTimeStep result; the caller's variable is unchanged.
        /// </summary>
        private static void filter_PreProcess(ChartSeries series, double timestep)
        {
            checked
            {
                double[] times = new double[series.Points.Count];
                List<DataPoint> points = series.Points;
                int validCount = 0;
                double mean = 0.0;
                for (int i = 0; i < series.Points.Count; i++)
                {
                    times[i] = series.Points[i].X;
                    if (series.Points[i].Y != series.InvalidFlag)
                    {
                        validCount++;
                        mean += series.Points[i].Y;
                    }
                }
                // With no valid values, the series is left untouched.
                if (validCount == 0)
                {
                    return;
                }
                mean /= validCount;
                timestep = GetTimeStep(times, series.Points.Count);
                double t = times[0];
                double value = 0.0;
                int count = series.Points.Count;
                // points is the same list as series.Points, so the originals are copied out before
                // it is cleared and refilled.
                List<DataPoint> original = new List<DataPoint>(points);
                points.Clear();
                int idx = 1;
                while (idx < count)
                {
                    // Emits points at t, t+timestep, ... up to and including times[idx], carrying
                    // t over from the previous segment; each segment emits at least one point.
                    // Example with times 0,1,2 and timestep 0.5: segment 1 gives 0, 0.5 and 1, and
                    // segment 2 gives 1.5 and 2.
                    do
                    {
                        double t0 = times[idx - 1];
                        double y0 = (original[idx - 1].Y == -999.0) ? mean : original[idx - 1].Y;
                        double t1 = times[idx];
                        double y1 = (original[idx].Y == -999.0) ? mean : original[idx].Y;
                        // At a segment end or a zero-width segment, the right-hand value is used
                        // directly, which also avoids dividing by zero.
                        if (t == t1 || t1 - t0 == 0.0)
                        {
                            value = y1;
                        }
                        else
                        {
                            value = y0 + (y1 - y0) / (t1 - t0) * (t - t0);
                        }
                        points.Add(new DataPoint(t, value));
                        t += timestep;
                    }
                    while (t <= times[idx]);
                    idx++;
                }
            }
        }

        // add a new Series
        public static void NewSeries(out ChartSeries series, EVRALIXChart dsichart1, Station stn, List<DataPoint> Data, string title, ChartAxis xaxis, ChartAxis yaxis, List<ChartSeries> mseries)
        {
            // Builds a series on the given axes from Data, appends it to mseries and returns it
            // through series. The station's parameter name, when present, replaces the title on
            // the shared y-axis object.
            series = new ChartSeries();
            series.XAxis = xaxis;
            series.YAxis = yaxis;
            if (stn.Parameter != null)
            {
                series.YAxis.Title.Text = stn.Parameter.Name;
            }
            series.Title = title;
            series.Points.Clear();
            checked
            {
                for (int i = 0; i < Data.Count; i++)
                {
                    series.Add(Data[i].X, Data[i].Y);
                }
                mseries.Add(series);
            }
        }

        /// <summary>
        /// Resamples series onto its usual step, then splits it with an FFT filter at peakperiod
        /// hours, with X taken as days. FilterMethod 1 high-passes the values and 2 low-passes
        /// them. The filtered values are then subtracted from the points, so method 1 leaves the
        /// slower part and method 2 the faster part. With filterApply 2, the result goes into a new
        /// series added to mseries.
        /// </summary>
        public static void FilterLine(ChartSeries series, int filterApply, double peakperiod, int FilterMethod, EVRALIXChart dsichart1, Station sta, TimeSeriesData data, string title, ChartAxis xaxis, ChartAxis yaxis, List<ChartSeries> mseries)
        {
            float peakHours;
            double timeStep = 0.0;
            double[] values = new double[series.Points.Count];
            double[] times = new double[series.Points.Count];
            checked
            {
                for (int i = 0; i < series.Points.Count; i++)
                {
                    values[i] = series.Points[i].Y;
                    times[i] = series.Points[i].X;
                }
                if (series.Points.Count < 2)
                {
                    return;
                }
                timeStep = GetTimeStep(times, series.Points.Count);
                // Must run before NewSeries, which copies the points after they have been
                // resampled.
                filter_PreProcess(series, timeStep);
                // Example: hourly data has a step of 1/24 day, which becomes 3600 s; a peakperiod
                // of 12 h becomes 43200 s.
                timeStep *= 86400.0;          // sec/day
                peakperiod *= 3600.0;         // sec/hr
                if (filterApply == 2)
                {
                    //  new chart series
                    NewSeries(out series, dsichart1, sta, series.Points, series.Title, xaxis, yaxis, mseries);
                }
                peakHours = (float)peakperiod / 3600f;
                if (FilterMethod == 1)
                {
                    // high pass
                    FFT_Filter_2(values, values.Length, timeStep, peakperiod, 2);
                    series.Title = series.Title + ", Lo-filter " + peakHours.ToString() + "(hrs)";
                }
                else if (FilterMethod == 2)
                {
                    // low pass
                    FFT_Filter_2(values, values.Length, timeStep, peakperiod, 1);
                    series.Title = series.Title + ", Lo-filter " + peakHours.ToString() + "(hrs)";
                }

                // take the new line series or subtract from main series
                for (int j = 0; j < series.Points.Count; j++)
                {
                    series.Points[j] = new DataPoint(series.Points[j].X, series.Points[j].Y - values[j]);
                }
            }
        }

        /// <summary>
        /// Computes a trailing moving average of HrAvg hours, spaced timestep hours apart, with X
        /// in days. Outdata is first filled with one YInvalid point per grid slot. Each window's
        /// average of the non-NaN, non-YInvalid values is written at the window's end time into the
        /// next slot, and averages beyond the grid are appended. A running sum and count slide with
        /// the window. An empty list is returned for empty data or a timestep outside (0, HrAvg].
        /// </summary>
        public static void Moving_AvgDate(TimeSeriesData data, double timestep, float HrAvg, float YInvalid, out List<PointF> Outdata)
        {
            float sum;
            checked
            {
                int count = 0;
                int startSlot;
                int slot = 0;
                int first = 0;
                int next = 0;
                Outdata = new List<PointF>();
                if (data.Data.Count < 1)
                {
                    return;
                }
                if (timestep <= 0.0 || timestep > (double)HrAvg)
                {
                    return;
                }
                timestep /= 24.0;
                // The slot count is truncated. Example: 2 days of data with a 1 h step (1/24 day)
                // give 48 + 1 = 49 slots.
                int nSlots = (int)((data.Data[data.Data.Count - 1].X - data.Data[0].X) / timestep + 1.0);
                sum = 0f;
                count = 0;
                double winStart = data.Data[0].X + 0.00017361111111111112;
                double winEnd = winStart + HrAvg / 24f;
                // The number of steps in one window, rounded, less one, and capped at nSlots.
                // Example with HrAvg=24 and a 1 h step: round(24) - 1 = 23, so the first average
                // lands in slot 24.
                startSlot = (int)((double)HrAvg / (timestep * 24.0) + 0.5) - 1;
                startSlot = Math.Min(startSlot, nSlots);
                slot = 0;
                while (slot < nSlots)
                {
                    Outdata.Add(new PointF((float)(winStart + (double)slot * timestep), YInvalid));
                    slot++;
                }
                slot = startSlot;
                next = 0;
                // Fills the first window; first records its first valid point, where removal later
                // starts, and stays 0 if none is valid.
                while (data.Data[next].X < winEnd)
                {
                    if (!float.IsNaN((float)data.Data[next].Y) && data.Data[next].Y != YInvalid)
                    {
                        count++;
                        sum += (float)data.Data[next].Y;
                        if (count == 1)
                        {
                            first = next;
                        }
                    }
                    next++;
                    // If the data ends inside the first window, Outdata keeps only its YInvalid
                    // placeholders.
                    if (next >= data.Data.Count)
                    {
                        return;
                    }
                }
                slot++;
                PointF value = default(PointF);
                value.X = (float)winEnd;
                if (count > 0)
                {
                    value.Y = sum / (float)count;
                }
                else
                {
                    value.Y = YInvalid;
                }
                Outdata[slot] = value;
                // Slides the window one timestep per pass until its end passes the last X.
                while (winEnd < data.Data[data.Data.Count - 1].X)
                {
                    winStart += timestep;
                    winEnd = winStart + HrAvg / 24f;
                    // The break happens only once the last point lies inside the window, which
                    // also ends the outer loop, so next is never read past the end.
                    while (data.Data[next].X < winEnd)
                    {
                        if (!float.IsNaN((float)data.Data[next].Y) && data.Data[next].Y != YInvalid)
                        {
                            count++;
                            sum += (float)data.Data[next].Y;
                        }
                        next++;
                        if (next >= data.Data.Count)
                        {
                            break;
                        }
                    }
                    // Removes points before the new window start; if first catches up with next,
                    // the method stops.
                    while (data.Data[first].X < winStart)
                    {
                        if (!float.IsNaN((float)data.Data[first].Y) && data.Data[first].Y != YInvalid)
                        {
                            count--;
                            sum -= (float)data.Data[first].Y;
                        }
                        if (first == next)
                        {
                            return;
                        }
                        first++;
                    }
                    slot++;
                    value.X = (float)winEnd;
                    if (count > 0)
                    {
                        value.Y = sum / (float)count;
                    }
                    else
                    {
                        value.Y = YInvalid;
                    }
                    if (slot >= nSlots)
                    {
                        Outdata.Add(value);
                    }
                    else
                    {
                        Outdata[slot] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Loads ChartTS from the section the first time the section has entries; IsSettingLoaded
        /// then makes later calls do nothing. The Series key (default 0) sets how many EFDCSeries
        /// are added before ChartTS.ReadIniFile runs.
        /// </summary>
        public static void Read_EE_TSLayout(IniFile fi, string Section)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary = fi.ReadSection(Section);
            if (dictionary.Count > 0 && !ChartTS.IsSettingLoaded)
            {
                int seriesCount = fi.ReadInteger(Section, "Series", 0);
                checked
                {
                    for (int i = 0; i < seriesCount; i++)
                    {
                        ChartTS.Series.Add(new EFDCSeries());
                    }
                    ChartTS.ReadIniFile(fi, Section, null);
                    ChartTS.IsSettingLoaded = true;
                }
            }
        }

        /// <summary>
        /// Nothing is read when the section is empty. The overload of ReadCalLayout is picked by
        /// element type: CalVP and CalCRP hold MultiChart, and the rest hold EFDCChart.
        /// </summary>
        public static void Read_EE_Chart_CalLayouts(IniFile fi, string Section)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary = fi.ReadSection(Section);
            if (dictionary.Count > 0)
            {
                ReadCalLayout(fi, Section, "CalTS", CalTS);
                ReadCalLayout(fi, Section, "CalCP", CalCP);
                ReadCalLayout(fi, Section, "CalVP", CalVP);
                ReadCalLayout(fi, Section, "CalHF", CalHF);
                ReadCalLayout(fi, Section, "CalFX", CalFX);
                ReadCalLayout(fi, Section, "CalCRP", CalCRP);
                ReadCalLayout(fi, Section, "CalCR", CalCR);
            }
        }

        /// <summary>
        /// Reads the count from n{key}Layout, for example nCalTSLayout. When it is positive, the
        /// list is cleared and each chart is read from section {key}_1, {key}_2 and so on, then
        /// marked as loaded; these names match what Write_EE_Chart_CalLayouts writes.
        /// </summary>
        private static void ReadCalLayout(IniFile fi, string Section, string key, List<EFDCChart> CalTS)
        {
            int layoutCount = fi.ReadInteger(Section, string.Format("n{0}Layout", key), 0);
            checked
            {
                if (layoutCount > 0)
                {
                    CalTS.Clear();
                    for (int i = 0; i < layoutCount; i++)
                    {
                        EFDCChart chart = new EFDCChart();
                        chart.ReadIniFile(fi, key + "_" + (i + 1).ToString(), null);
                        CalTS.Add(chart);
                        CalTS[i].IsSettingLoaded = true;
                    }
                }
                else
                {
                    CalTS = null;
                }
            }
        }

        private static void ReadCalLayout(IniFile fi, string Section, string key, List<MultiChart> CalTS)
        {
            int layoutCount = fi.ReadInteger(Section, string.Format("n{0}Layout", key), 0);
            checked
            {
                if (layoutCount > 0)
                {
                    CalTS.Clear();
                    for (int i = 0; i < layoutCount; i++)
                    {
                        MultiChart multiChart = new MultiChart();
                        multiChart.ReadIniFile(fi, key + "_" + (i + 1).ToString(), null);
                        CalTS.Add(multiChart);
                        CalTS[i].IsSettingLoaded = true;
                    }
                }
                else
                {
                    CalTS = null;
                }
            }
        }


        public static void Write_EE_TSLayout(StreamWriter fo, string Section)
        {
            // Nothing is written when ChartTS is null.
            if (ChartTS != null)
            {
                ChartTS.WriteIniFile(fo, Section);
            }
        }


        /// <summary>
        /// For each non-empty list, writes a [Section] header, an n{key}Layout count and each chart
        /// under {key}_1, {key}_2 and so on. Empty lists write nothing, so their count reads back
        /// as the default 0.
        /// </summary>
        public static void Write_EE_Chart_CalLayouts(StreamWriter fo, string Section)
        {
            checked
            {
                int layoutIndex = 1;
                if (CalTS != null && CalTS.Count > 0)
                {
                    // The header is repeated before each list, so the same section name can appear
                    // several times.
                    fo.WriteLine("[{0}]", Section);
                    fo.WriteLine("nCalTSLayout={0}", CalTS.Count);
                    foreach (EFDCChart chart in CalTS)
                    {
                        chart.WriteIniFile(fo, "CalTS_" + (layoutIndex++).ToString(), true);
                    }
                }
                if (CalCP != null && CalCP.Count > 0)
                {
                    layoutIndex = 1;
                    fo.WriteLine("[{0}]", Section);
                    fo.WriteLine("nCalCPLayout={0}", CalCP.Count);
                    foreach (EFDCChart chart in CalCP)
                    {
                        chart.WriteIniFile(fo, "CalCP_" + (layoutIndex++).ToString(), true);
                    }
                }
                if (CalFX != null && CalFX.Count > 0)
                {
                    layoutIndex = 1;
                    fo.WriteLine("[{0}]", Section);
                    fo.WriteLine("nCalFXLayout={0}", CalFX.Count);
                    foreach (EFDCChart chart in CalFX)
                    {
                        chart.WriteIniFile(fo, "CalFX_" + (layoutIndex++).ToString(), true);
                    }
                }
                if (CalHF != null && CalHF.Count > 0)
                {
                    layoutIndex = 1;
                    fo.WriteLine("[{0}]", Section);
                    fo.WriteLine("nCalHFLayout={0}", CalHF.Count);
                    foreach (EFDCChart chart in CalHF)
                    {
                        chart.WriteIniFile(fo, "CalHF_" + (layoutIndex++).ToString(), true);
                    }
                }
                if (CalCR != null && CalCR.Count > 0)
                {
                    layoutIndex = 1;
                    fo.WriteLine("[{0}]", Section);
                    fo.WriteLine("nCalCRLayout={0}", CalCR.Count);
                    foreach (EFDCChart chart in CalCR)
                    {
                        chart.WriteIniFile(fo, "CalCR_" + (layoutIndex++).ToString(), true);
                    }
                }
                if (CalCRP != null && CalCRP.Count > 0)
                {
                    layoutIndex = 1;
                    fo.WriteLine("[{0}]", Section);
                    fo.WriteLine("nCalCRPLayout={0}", CalCRP.Count);
                    foreach (MultiChart multiChart in CalCRP)
                    {
                        multiChart.WriteIniFile(fo, "CalCRP_" + (layoutIndex++).ToString(), true);
                    }
                }
                if (CalVP != null && CalVP.Count > 0)
                {
                    layoutIndex = 1;
                    fo.WriteLine("[{0}]", Section);
                    fo.WriteLine("nCalVPLayout={0}", CalVP.Count);
                    foreach (MultiChart multiChart in CalVP)
                    {
                        multiChart.WriteIniFile(fo, "CalVP_" + (layoutIndex++).ToString(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Calibration layouts shared by the read and write methods above.
        /// </summary>
        public static List<EFDCChart> CalTS = new List<EFDCChart>();

        public static List<EFDCChart> CalCP = new List<EFDCChart>();

        public static List<MultiChart> CalVP = new List<MultiChart>();

        public static List<EFDCChart> CalFX = new List<EFDCChart>();

        public static List<EFDCChart> CalHF = new List<EFDCChart>();

        public static List<MultiChart> CalCRP = new List<MultiChart>();
        public static List<EFDCChart> CalCR = new List<EFDCChart>();
        public static EFDCChart ChartTS = new EFDCChart();

        /// <summary>
        /// Built at 1300 x 600, the size RestoreUnchosenSizes puts back.
        /// </summary>
        public static EFDCChart Chart2DV = new EFDCChart(1300, 600);
        public static EFDCChart ChartLP = new EFDCChart(1300, 600);
        public static EFDCChart ChartVP = new EFDCChart(1300, 600);
        public static EFDCChart BaseChartLayout = new EFDCChart();
        public static MultiChart BaseMTChartLayout = new MultiChart();
        public static string LayoutSettingsFile = "";

        /// <summary>
        /// After the charts are read from the settings file: a chart whose section held no size is
        /// left at the 800 x 400 that ReadIniFile falls back to, and gets back the size it was made
        /// with (ChartTS at EVRALIXChart's 1200 x 460, the others at 1300 x 600).
        /// </summary>
        public static void RestoreUnchosenSizes()
        {
            RestoreUnchosenSize(ChartTS, 1200, 460);
            RestoreUnchosenSize(Chart2DV, 1300, 600);
            RestoreUnchosenSize(ChartLP, 1300, 600);
            RestoreUnchosenSize(ChartVP, 1300, 600);
        }

        private static void RestoreUnchosenSize(EFDCChart chart, int width, int height)
        {
            // A chart at exactly 800 x 400 is reset even when its settings named that size.
            if (chart.cWidth == 800 && chart.cHeight == 400)
            {
                chart.cWidth = width;
                chart.cHeight = height;
            }
        }

        public static List<EFDCSeries> DataSeries = new List<EFDCSeries>();
        public static List<EFDCSeries> MMASeries = new List<EFDCSeries>();
        
        // this determines whether or not the theme is currently applied
        public static bool isApplyStyle = false;


        /// <summary>
        /// Formats numeric text with FormatStrings using en-US rules. Returns null when parsing
        /// fails or the format string is rejected; warning is always set to "". Text containing the
        /// current culture's decimal separator is parsed as a double. Other text is parsed as an
        /// integer and formatted as a long when it fits, or as a BigInteger otherwise. Example:
        /// 12345 with N2 gives 12,345.00. On a comma-decimal culture, 1.5 fails the integer parse
        /// and returns null.
        /// </summary>
        public static string NumberFormat(string Value, string FormatStrings, out string warning)
        {
            warning = "";
            string text = "";
            CultureInfo provider = CultureInfo.CreateSpecificCulture("en-US");
            string currentDecimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

            BigInteger bigInt;
            double dbl;
            unchecked
            {
                if (Value.Contains(currentDecimalSeparator))
                {
                    try
                    {
                        if (!double.TryParse(Value, out dbl))
                        {
                            return null;
                        }
                        text = dbl.ToString(FormatStrings, provider);
                        return text;
                    }
                    catch (FormatException)
                    {
                        return null;
                    }
                }

                if (!BigInteger.TryParse(Value, out bigInt))
                {
                    return null;
                }
                // Values outside long's range, such as a 25-digit number, fall through past this
                // block to BigInteger formatting.
                if (bigInt >= long.MinValue && bigInt <= long.MaxValue)
                {
                    long longValue = (long)bigInt;
                    try
                    {
                        text = longValue.ToString(FormatStrings, provider);
                    }
                    catch (FormatException)
                    {
                        return null;
                    }

                    return text;
                }
            }
            try
            {
                text = bigInt.ToString(FormatStrings, provider);
                return text;
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
