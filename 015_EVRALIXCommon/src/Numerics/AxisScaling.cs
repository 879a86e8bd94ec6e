using c = System.Math;

namespace EVRALIX.Common.Numerics
{
    public static class AxisScaling
    {
        /// <summary>
        /// Swapped limits give the same result because the pair is ordered first. auto_count is the
        /// number of auto_interval steps from auto_min up to auto_max.
        /// </summary>
        public static void AutoScaling(float min_value, float max_value, float min_interval, out float auto_min, out float auto_max, out float auto_interval, out int auto_count)
        {
            //Adjust min, max and inc to make a nice plot
            auto_min = min_value < max_value ? min_value : max_value;
            auto_max = min_value > max_value ? min_value : max_value;

            double m;
            int n;
            // The span is split into a significand of at most 15 and a power of ten. For a span of
            // 250 this gives m 2.5 and n 2, so range is 200.
            MathHelpers.FloatingPower(auto_max - auto_min, 15.0, out m, out n);
            //The range as a large integer between 1 & 15
            double range = (double)(int)m * c.Pow(10.0, (double)n);
            //The range more rounded to something we can work with
            int irange = (int)m;

            // This maps the truncated significand to 8 to 15 divisions: 0 or 1 gives 8, 2 or 3
            // gives 8 or 12, 4 to 7 gives 8 to 14. For 200 it gives 8 steps of 25.
            if (irange == 0)
                irange = 8;
            else if (irange < 2)
                irange *= 8;
            else if (irange < 4)
                irange *= 4;
            else if (irange < 8)
                irange *= 2;

            double adjusted_inc = range / irange;
            MathHelpers.FloatingPower(auto_min, 10.0, out m, out n);
            double adjusted_min = m * c.Pow(10.0, (double)n);
            // min_interval is applied after the division, so it can only widen the step.
            if (adjusted_inc < min_interval)
                adjusted_inc = min_interval;

            double adjusted_max = adjusted_min;
            // A zero step comes from equal limits with min_interval 0. It skips both loops,
            // leaving max equal to min and a count of 0.
            if (adjusted_inc != 0.0)
            {
                //Adjust min lower to a nice value.
                while (c.Round(adjusted_min, 9) - adjusted_inc / 1000.0 > c.Round((double)auto_min, 9))
                    adjusted_min -= adjusted_inc;
                //See how many intervals we need through the max value
                irange = 0;
                while (c.Round(adjusted_max, 9) + adjusted_inc / 1000.0 < c.Round((double)auto_max, 9))
                {
                    adjusted_max += adjusted_inc;
                    ++irange;
                }
            }
            auto_min = (float)adjusted_min;
            auto_max = (float)adjusted_max;
            auto_interval = (float)adjusted_inc;
            auto_count = irange;
        }

        /// <summary>
        /// Given the input interval, returns a close but larger interval that is "nicer"
        /// </summary>
        /// <param name="interval"></param>
        /// <returns></returns>
        public static double NiceInterval(double interval)
        {
            if (double.IsNaN(interval) || double.IsInfinity(interval) || interval <= 0.0)
                return interval;

            //Find the power of 10 for the interval, then modify to 1,2,5,10
            double minorder = c.Pow(10.0, c.Floor(c.Log10(interval)));
            // Rounding keeps a ratio such as 2.9999999999 from falling below a cut point. The
            // result is the nearest of 1, 2, 5 or 10 times the power of ten, so it can be below
            // the input: 1.4 gives 1, 0.37 gives 0.5.
            double minmult = c.Round(interval / minorder, 9);
            double mult = 10.0;
            if (minmult < 1.5)
                mult = 1.0;
            else if (minmult < 3.5)
                mult = 2.0;
            else if (minmult < 7.5)
                mult = 5.0;

            return mult * minorder;
        }

        /// <summary>
        /// Returns a set of min / max and invervall values that all make nice plot ranges.  The Inc value is changed on output to the nice Inc.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="Inc"></param>
        public static void SmartMaxMin(ref double min, ref double max, ref double Inc)
        {
            // NaN leaves min, max and Inc untouched.
            if (double.IsNaN(min) || double.IsNaN(max))
                return;

            double res, newMin = min, newMax = max;
            res = c.Abs(newMax - newMin);
            int ierr;
            double power;
            if (res <= 1)
            {
                string sciForm = res.ToString("#.E+00");
                // The last three characters of the scientific form are the signed exponent of the
                // span.
                ierr = -Parse.ParseInt(sciForm.Substring(sciForm.Length - 3), 0, "");
                power = c.Pow(10, ierr + 1);
                if (power != 0)
                {
                    newMin = (c.Floor(min * power)) * 1.0 / power;
                }
                Inc = c.Pow(10, -(ierr + 1));
                if (power != 0)
                {
                    newMax = (c.Floor((max + Inc) * power + .5)) * 1.0 / power;
                }
                // For spans up to 1 the step is always a tenth of the final range.
                Inc = (newMax - newMin) / 10;
            }
            else
            {
                string sciForm = res.ToString("#.E+00");
                ierr = Parse.ParseInt(sciForm.Substring(sciForm.Length - 3), 0, "");
                power = c.Pow(10, ierr);
                // The leading digit of the span chooses between a quarter power and a whole power.
                // The step is then doubled above 15 steps and halved below 6. For min 10 and max
                // 440 the span is 430, so Inc is 25, then 50, giving a range of 0 to 450.
                int powa = Parse.ParseInt(sciForm.Substring(0, 1), 0, "");
                if (powa < 6)
                    Inc = power / 4;
                else
                    Inc = power;

                if ((res / Inc) > 15)
                    Inc *= 2;
                else if ((res / Inc) < 6)
                    Inc /= 2;

                newMin = (c.Floor(min / Inc)) * Inc;
                res = max - newMin;
                // An extra step is added only when max is not already on a step.
                if (res / Inc == c.Floor(res / Inc))
                    powa = 0;
                else
                    powa = 1;

                newMax = newMin + Inc * (c.Floor(res / Inc) + powa);
            }

            if (newMin == min && (min + 0.000001) >= max)
            {
                newMin = newMin - Inc;
                newMax = newMax - Inc;
            }
            // A zero-width result is widened to plus and minus 1 with a step of 1.
            if (newMin == newMax)
            {
                newMin -= 1;
                newMax += 1;
                Inc = 1;
            }
            min = newMin;
            max = newMax;
        }
    }
}
