/*
 * Builds a rotated, possibly graded rectangular mesh about Center. GenerateGrid uses GetValues to
 * turn the distances from Center to the LL and UR corners into node offsets along each axis. It
 * then fills the inherited X, Y and Code arrays and rotates every node by Rotation degrees about
 * the middle of the unrotated rectangle. The static helpers relate range, first step, last step,
 * growth factor and step count of a geometric spacing. Calculate picks among them by which inputs
 * are zero, while SolveCellSize and SolveGrowthFactor run Newton-Raphson on Function to fit both
 * sides of Center at once.
 */
using System;
using EVRALIX.Common.Numerical;
using System.Collections.Generic;
using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.Griding
{
    // formal class to define structured grid
    public class RectangularGrid: RegularGrid
    {
        public double FactorX = 1;
        public double FactorY = 1;
        public double MinDX;
        public double MinDY;
        public double MaxDX;
        public double MaxDY;
        public override void GenerateGrid()
        {
            double CX = Center.X;
            double CY = Center.Y;
            // Negative distances are clamped to zero, so if Center lies outside the LL-UR box, no
            // nodes are placed on that side.
            double LX1 = Math.Max(0, CX - LL.X);
            double LX2 = Math.Max(0, UR.X - CX);
            double LY1 = Math.Max(0, CY - LL.Y);
            double LY2 = Math.Max(0, UR.Y - CY);
            // A factor at or below zero falls back to 1, that is, uniform spacing.
            double SX = FactorX > 0 ? FactorX : 1;
            double SY = FactorY > 0 ? FactorY : 1;
            double[] cx = GetValues(MinDX, MaxDX, SX, LX1, LX2);
            double[] cy = GetValues(MinDY, MaxDY, SY, LY1, LY2);
            NX = cx.Length - 1;
            NY = cy.Length - 1;
            X = new double[NX+1, NY+1];
            Y = new double[NX+1, NY+1];
            Code = new byte[NX+1,NY+1];
            for (int i = 0; i <= NX; i++)
            {
                for (int j = 0; j <= NY; j++)
                {
                    X[i,j] = CX + cx[i];
                    Y[i,j] = CY + cy[j];
                    Code[i, j] = (byte)((i < NX && j < NY)? Boundary.BOUNDCODE.DOMAIN:Boundary.BOUNDCODE.OUTSIDE);
                }
            }
            // rotation is done here to make sure grid markers are up to date for other functions (for GUI)
            double dCX = 0.5*(X[0, 0] + X[NX,0]);
            // The midpoint of the first row in X and of the first column in Y is the box centre
            // before rotation, which serves as the pivot.
            double dCY = 0.5*(Y[0,0] + Y[0,NY]);
            // Rotation is in degrees; the matrix below turns nodes counterclockwise in X-Y for
            // positive values.
            double angle = Rotation*Math.PI/180;
            double sine = Math.Sin(angle);
            double cosine = Math.Cos(angle);
            for (int i = 0; i <= NX; i++)
            {
                for (int j = 0; j <= NY; j++)
                {
                    double dx = X[i, j] - dCX;
                    double dy = Y[i, j] - dCY;
                    X[i, j] = dCX + dx * cosine - dy * sine;
                    Y[i, j] = dCY + dx * sine + dy * cosine;
                    Bounds.Check(X[i, j], Y[i, j], 0, i==0 && j==0);
                }
            }
            ShowFocal=true;
            Ready = true;

        }

        private double[] GetValues(double minD, double maxD, double S, double L1, double L2)
        {
            // A non-positive first step collapses the axis to the single offset 0, giving zero
            // cells along it.
            if (minD <= 0) return new double[1] { 0.0 };
            const double EPS = 1E-10;
            bool ISUNIFORM = Math.Abs(S - 1) < EPS;
            // The maxD cap applies only when steps change and maxD exceeds minD. With S other than
            // 1 and maxD at or below minD, steps grow or shrink without limit.
            bool ISGEOMETRIC = (!ISUNIFORM) && (maxD > minD);

            List<double> values = new List<double>();
            double delta;
            double dBack = 0;
            if (L1 > 0)
            {
                List<double> L1vals = new List<double>();
                delta = minD;
                // Steps are added until the sum reaches L1, so the last node usually overshoots
                // the edge. Reversing then makes the offsets ascend.
                while (dBack < L1)
                {
                    dBack += delta;
                    L1vals.Add(-dBack);
                    if (!ISUNIFORM)
                    {
                        delta *= S;
                        if (ISGEOMETRIC && delta > maxD) delta = maxD;
                    }
                }
                L1vals.Reverse();
                values.AddRange(L1vals);
            }
            values.Add(0.0);
            double dFront = 0.0;
            if (L2 > 0)
            {
                delta = minD;
                // For example, minD=1, S=2, maxD=3, L2=10 gives steps 1, 2, 3, 3, 3 and offsets 1,
                // 3, 6, 9, 12.
                while (dFront < L2)
                {
                    dFront += delta;
                    values.Add(dFront);
                    if (!ISUNIFORM)
                    {
                        delta *= S;
                        if (ISGEOMETRIC && delta > maxD) delta = maxD;
                    }
                }
            }
            return values.ToArray();
        }

        public override void ComputeCellSize()
        {
            
        }


        public static void SolveCellSize(ref double D, double S, double L1, double L2, int N)
        {
            // initial value 
            D = (L1 + L2) / N;
            // Starts from the uniform step. Newton-Raphson then varies values[3] only, with
            // tolerance 1E-9 and at most 50 iterations.
            double[] values = new double[5] { L1, L2, S, D, N };
            int rs = Solver.NewtonRaphson(Function, DerivativeToDelta, ref values, 3, 1E-9, 50);
            // Only return codes from 0 to 99 are accepted; otherwise D keeps the uniform start
            // value.
            if (rs >= 0 && rs < 100) D = values[3];
        }

        public static void SolveGrowthFactor(ref double S, double D, double L1, double L2, int N)
        {
            // Newton starts above the root beyond 1 (there s^(N-2) < (1+L1/D)(1+L2/D)) and comes
            // down to it, not to s = 1, a root for every input, nor to a root below 1.
            double[] values = new double[5] { L1, L2, Math.Pow((1 + L1 / D) * (1 + L2 / D), 1.0 / (N - 2)), D, N };
            int rs = Solver.NewtonRaphson(Function, DerivativeToGrowthFactor, ref values, 2, 1E-9, 50);
            // S is changed only when the return code lies from 0 to 99.
            if (rs >= 0 && rs < 100) S = values[2];
        }

        /// <summary>
        /// Zero when N steps with first size x and ratio s, split between both sides, fill L1 and
        /// L2 exactly. A side of length Li holds x(1-s^k)/(1-s), so 1-Li(1-s)/x equals s^k.
        /// Dividing Function by x squared gives (1-L1(1-s)/x)(1-L2(1-s)/x)=s^n, so the two side
        /// counts add up to n.
        /// </summary>
        public static double Function(double[] values)
        {
            double L1 = values[0];
            double L2 = values[1];
            double s = values[2];
            double x = values[3];
            double n = values[4];
            double L = L1 + L2;
            return (L1 * L2 * (1 - s) - L * x) * (1 - s) + (1 - Math.Pow(s, n)) * x * x;
        }

        /// <summary>
        /// Partial derivative of Function with respect to x, used when solving for the cell size.
        /// </summary>
        public static double DerivativeToDelta(double[] values)
        {
            double L1 = values[0];
            double L2 = values[1];
            double s = values[2];
            double x = values[3];
            double n = values[4];
            double L = L1 + L2;
            return 2 * (1 - Math.Pow(s, n)) * x - (1 - s) * L;
        }

        /// <summary>
        /// Partial derivative of Function with respect to s: Lx - n s^(n-1) x^2 - 2(1-s)L1L2.
        /// </summary>
        public static double DerivativeToGrowthFactor(double[] values)
        {
            double L1 = values[0];
            double L2 = values[1];
            double s = values[2];
            double x = values[3];
            double n = values[4];
            double L = L1 + L2;
            return -((n * Math.Pow(s, n - 1) * x - L) * x + 2 * (1 - s) * L1 * L2);
        }

        /// <summary>
        /// Fills in the unknowns of a geometric spacing over range, where zero marks an unknown.
        /// The first branch whose pattern of given and zero inputs matches wins; if none matches,
        /// nothing changes.
        /// </summary>
        public void Calculate(double range, ref double delta, ref double min, ref double max, ref double S, ref int N)
        {

            // uniform
            if (delta > 0 && S == 1 && N == 0 && min == 0 && max == 0)
            {
                // For example, range 10 and delta 3 give 3.33+0.5, so N=3, and delta is not
                // resized to fit.
                N = (int)(range / delta + 0.5);
                min = delta;
                max = delta;
            }
            else if (delta == 0 && S == 1 && N > 0 && min == 0 && max == 0)
            {
                delta = range / N;
                min = delta;
                max = delta;
            }
            else if (min > 0 && max > 0 && N == 0 && S == 0)
            {
                // Derived from range=(min-max*S)/(1-S), the sum of steps growing from min to max.
                // For example, range 10, min 1, max 4 gives S=1.5 and N=1+int(3.42)=4.
                S = (range - min)/(range - max);
                N = 1 + (int)(Math.Log(max / min) / Math.Log(S));
            }
            else if (N > 0 && S > 0 && min == 0 && max == 0)
            {
                min = CalMinStep(range, N, S);
                max = min * Math.Pow(S, N - 1);
            }
            else if (N > 1 && min > 0 && max > 0 && (S == 0 || S == 1))
            {
                S = Math.Pow(max / min, 1.0 / (N - 1));
            }
            else if (N == 0 && min > 0 && S > 0)
            {
                // Inverts range=min(1-S^N)/(1-S) for N; truncating and adding 1 rounds up whenever
                // the log ratio is fractional.
                N = 1 + (int)(Math.Log(1 - (1 - S) * range / min) / Math.Log(S));
                max = min * Math.Pow(S, N - 1);
            }
        }
        /// <summary>
        /// Position reached from minValue after N steps that start at delta and multiply by S. For
        /// example, 0, 3, 1, 2 gives 0+1+2+4=7. Invalid input returns 0, not minValue.
        /// </summary>
        public static double CalMaxValue(double minValue, int N, double delta, double S)
        {
            if (delta > 0 && N > 0 && S > 0)
            {
                if (S != 1)
                    return minValue + (1 - Math.Pow(S, N)) / (1 - S) * delta;
                else
                    return minValue + N * delta;
            }
            else
                return 0.0;
        }
        /// <summary>
        /// First step such that N steps growing by S sum to range; range 7, N 3, S 2 gives 1.
        /// </summary>
        public static double CalMinStep(double range, int N, double S)
        {
            if (range > 0 && N > 0 && S > 0)
            {
                if (S != 1)
                    return range * (1 - S) / (1 - Math.Pow(S, N));
                else
                    return range / N;
            }
            else
                return 0.0;
        }
        /// <summary>
        /// Last step, equal to CalMinStep times S^(N-1); range 7, N 3, S 2 gives 4. Needs N above
        /// 1.
        /// </summary>
        public static double CalMaxStep(double range, int N, double S)
        {
            if (range > 0 && N > 1 && S > 0)
            {
                double tmp = Math.Pow(S, N);
                if (S != 1)
                    return range * (Math.Pow(S, N - 1) - tmp) / (1 - tmp);
                else
                    return range / N;
            }
            else
                return 0.0;
        }
        /// <summary>
        /// Uses the same ratio as Calculate's min/max branch when range is known; range 7, min 1,
        /// max 4 gives 2. Without a range it falls back on N; otherwise it returns 1.
        /// </summary>
        public static double CalGrowthFactor(double range, int N, double minDelta, double maxDelta)
        {
            if (minDelta > 0 && maxDelta > 0)
            {
                if (maxDelta == minDelta) return 1;
                else  if (range > 0) return (range - minDelta) / (range - maxDelta);
                else if (N > 1) return Math.Pow(maxDelta / minDelta, 1.0 / (N - 1));
            }
            return 1;
        }


        /// <summary>
        /// Counts the steps, starting at minDelta, needed to cover range, truncating the log and
        /// adding 1. For example, range 10, S 2, minDelta 1 gives 1+int(3.46)=4 steps: 1, 2, 4, 8.
        /// Factors below 1 or unusable input return 0.
        /// </summary>
        public static int CalStepCount(double range, double S, double minDelta, double maxDelta = 0)
        {
            if (S > 0 && minDelta > 0)
            {
                if (S == 1 && range > 0) return (int)(range / minDelta + 0.5);
                else if (S > 1 && range > 0) return  1 + (int)(Math.Log(1 - (1 - S) * range / minDelta) / Math.Log(S));
                else if (S > 1 && maxDelta > 0) return  1 + (int)(Math.Log(maxDelta / minDelta) / Math.Log(S));
            }
            return 0;
        }

        public RectangularGrid()
            : base()
        {
        }


    }
}
