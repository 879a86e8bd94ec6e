/*
 * Computes in-place radix-2 fast Fourier transforms on separate real and imaginary arrays whose
 * length must be a power of two. ComplexFFT2 checks the length with TestInput, builds the twiddle
 * table and runs FFT. RealFFT2 packs real samples in pairs into a half-length complex sequence,
 * transforms it, then separates the result into the spectrum of the real signal with
 * UnscrambleComplexOutput. The sine and cosine tables live in instance fields and are only rebuilt
 * when the point count changes. FFT and UnscrambleComplexOutput read those fields, so
 * MakeSinCosTable must first run for the same point count.
 */
using System;
using EVRALIX.Common.SystemHelpers;
//Good introduction and tutorial to FFT
//https://mathinsight.org/fast_fourier_transform_basics


namespace EVRALIX.Common.Numerical
{
    public class AnalysisFFT
    {
        /// <summary>
        /// Point count the tables were last built for; it starts at 0, so the first MakeSinCosTable
        /// call always builds them.
        /// </summary>
        private int m_tabSize;
        /// <summary>
        /// Entry k holds -sin(2*pi*k/m_tabSize) for k below m_tabSize/2; the minus sign makes the
        /// butterflies multiply by e^(-i*angle), the forward direction.
        /// </summary>
        private double[] m_tabSin;
        private double[] m_tabCos;
        public AnalysisFFT()
        {
        }
        #region fft 1D functions
        /// <summary>
        /// numPoints counts real samples in xRe and must be twice a power of two, at least 4; on
        /// success xRe and xIm are replaced by new arrays of numPoints/2 entries holding the first
        /// half of the spectrum.
        /// </summary>
        public void RealFFT2(int numPoints, bool inverse, ref double[] xRe, ref double[] xIm, ref byte error)
        {
            //real data
            numPoints >>= 1;
            byte numBits;
            // Tested on the halved count: 16 real samples become 8 complex points with numBits 3.
            TestInput(numPoints, out numBits, out error);
            if (error == 0)
            {
                // Sample 2i becomes the real part and sample 2i+1 the imaginary part of point i,
                // so one half-length transform carries the spectra of the even and odd samples
                // together.
                MakeRealDataComplex(numPoints, ref xRe, ref xIm);
                // Must precede FFT and UnscrambleComplexOutput, which both read the table fields
                // built here for the halved count.
                MakeSinCosTable(numPoints, ref m_tabSize, ref m_tabSin, ref m_tabCos);
                FFT(numBits, numPoints, false, ref xRe, ref xIm);
                UnscrambleComplexOutput(numPoints, ref xRe, ref xIm);
                // For real input the inverse transform is the conjugate of the forward one.
                if (inverse)
                {
                    for (int i = 0; i < numPoints; i++)
                    {
                        xIm[i] = -xIm[i];
                    }
                }
            }
        }

        /// <summary>
        /// Transforms xRe and xIm in place; on a nonzero error code from TestInput the arrays are
        /// left untouched.
        /// </summary>
        public void ComplexFFT2(int numPoints, bool inverse, ref double[] xRe, ref double[] xIm, ref byte error)
        {
            //complex number
            byte numBits;
            TestInput(numPoints, out numBits, out error);
            if (error == 0)
            {
                MakeSinCosTable(numPoints, ref m_tabSize, ref m_tabSin, ref m_tabCos);
                FFT(numBits, numPoints, inverse, ref xRe, ref xIm);
            }
        }

        /// <summary>
        /// Expects numBits = log2(numPoints) and a table built for numPoints. Both directions scale
        /// by 1/sqrt(numPoints), so a forward then inverse pass returns the input.
        /// </summary>
        public void FFT(byte numBits, int numPoints, bool Inverse, ref double[] xRe, ref double[] xIm)
        {
            //increase performance can be applied by standardizing the input vectors to fit Xn=2^n, where n is an integer.
            //by zero padding the vectors.
            //in other words, size of data is = 2^n, n is incredemental value up to how big the data can be.

            double s5 = 0.707106781186548D;
            // Reordering first lets every stage combine neighbouring blocks in natural order.
            BitInvert(numBits, numPoints, ref xRe, ref xIm);
            // The inverse is taken as conjugate input, forward transform, conjugate output; the
            // output conjugation happens in the final scaling loop.
            if (Inverse)
            {
                for (int i = 0; i < numPoints; i++)
                {
                    xIm[i] = -xIm[i];
                }
            }

            int i_n, k, j;
            double tr, ti, ts, m;
            byte stage;
            int c, l3, l2, l1, stride = numPoints;

            int s = 1;

            // Each stage doubles the butterfly span s; stride is the step into the twiddle table,
            // so index i_n*stride is the angle 2*pi*i_n/s.
            for (stage = 1; stage <= numBits; stage++)
            {
                // c is the distance between butterfly partners, s the group span, l1 = s/8, l2 =
                // s/4, l3 = c - 1. Example numPoints 16, stage 3: stride 2, c 4, s 8, l1 1, l2 2,
                // l3 3.
                stride >>= 1;
                c = s;
                s <<= 1;
                l3 = c - 1;
                l2 = c >> 1;
                l1 = l2 >> 1;
                // Index 0 of each group has twiddle 1, so no multiply is needed.
                for (int i = 0; i < numPoints; i += s)
                {
                    k = i + c;
                    m = xRe[k];
                    ti = xIm[k];
                    xRe[k] = xRe[i] - m;
                    xIm[k] = xIm[i] - ti;
                    xRe[i] += m;
                    xIm[i] += ti;
                }

                // Generic twiddles from the table, up to but not including the pi/4 index l1.
                for (i_n = 1; i_n < l1; i_n++)
                {
                    k = i_n * stride;
                    tr = m_tabCos[k];
                    ts = m_tabSin[k];
                    for (int i = i_n; i < numPoints; i += s)
                    {
                        k = i + c;
                        m = xRe[k] * tr - xIm[k] * ts;
                        ti = xRe[k] * ts + xIm[k] * tr;
                        xRe[k] = xRe[i] - m;
                        xIm[k] = xIm[i] - ti;
                        xRe[i] += m;
                        xIm[i] += ti;
                    }
                }

                // Angle pi/4: twiddle (1 - i)*s5, where s5 is 1/sqrt(2). The guard matters because
                // l1 is 0 at stages 1 and 2, where this loop would redo index 0.
                if (stage > 2)
                {
                    for (int i = l1; i < numPoints; i += s)
                    {
                        k = i + c;
                        m = s5 * (xRe[k] + xIm[k]);
                        ti = s5 * (xIm[k] - xRe[k]);
                        xRe[k] = xRe[i] - m;
                        xIm[k] = xIm[i] - ti;
                        xRe[i] += m;
                        xIm[i] += ti;
                    }
                }

                for (i_n = l1 + 1; i_n < l2; i_n++)
                {
                    k = i_n * stride;
                    tr = m_tabCos[k];
                    ts = m_tabSin[k];
                    for (int i = i_n; i < numPoints; i += s)
                    {
                        k = i + c;
                        m = xRe[k] * tr - xIm[k] * ts;
                        ti = xRe[k] * ts + xIm[k] * tr;
                        xRe[k] = xRe[i] - m;
                        xIm[k] = xIm[i] - ti;
                        xRe[i] += m;
                        xIm[i] += ti;
                    }
                }

                // Angle pi/2: twiddle -i, so (a + ib)(-i) = b - ia. At stage 1 l2 is 0, hence the
                // guard.
                if (stage > 1)
                {
                    for (int i = l2; i < numPoints; i += s)
                    {
                        k = i + c;
                        m = xIm[k];
                        ti = -xRe[k];
                        xRe[k] = xRe[i] - m;
                        xIm[k] = xIm[i] - ti;
                        xRe[i] += m;
                        xIm[i] += ti;
                    }
                }

                for (i_n = l2 + 1; i_n < c - l1; i_n++)
                {
                    k = i_n * stride;
                    tr = m_tabCos[k];
                    ts = m_tabSin[k];
                    for (int i = i_n; i < numPoints; i += s)
                    {
                        k = i + c;
                        m = xRe[k] * tr - xIm[k] * ts;
                        ti = xRe[k] * ts + xIm[k] * tr;
                        xRe[k] = xRe[i] - m;
                        xIm[k] = xIm[i] - ti;
                        xRe[i] = xRe[i] + m;
                        xIm[i] = xIm[i] + ti;
                    }
                }

                // Angle 3*pi/4: twiddle -(1 + i)*s5.
                if (stage > 2)
                {
                    for (int i = c - l1; i < numPoints; i += s)
                    {
                        k = i + c;
                        m = -s5 * (xRe[k] - xIm[k]);
                        ti = -s5 * (xRe[k] + xIm[k]);
                        xRe[k] = xRe[i] - m;
                        xIm[k] = xIm[i] - ti;
                        xRe[i] += m;
                        xIm[i] += ti;
                    }
                }

                // At stage 3 every generic range is empty and the three special cases cover
                // indices 1 to 3.
                for (i_n = (c - l1) + 1; i_n <= l3; i_n++)
                {
                    k = i_n * stride;
                    tr = m_tabCos[k];
                    ts = m_tabSin[k];
                    for (int i = i_n; i < numPoints; i += s)
                    {
                        k = i + c;
                        m = xRe[k] * tr - xIm[k] * ts;
                        ti = xRe[k] * ts + xIm[k] * tr;
                        xRe[k] = xRe[i] - m;
                        xIm[k] = xIm[i] - ti;
                        xRe[i] = xRe[i] + m;
                        xIm[i] = xIm[i] + ti;
                    }
                }
            }

            // ti is negative for the inverse, so one multiply both scales and conjugates the
            // imaginary part.
            ti = (Inverse ? -1 : 1) / Math.Sqrt(numPoints);
            tr = Math.Abs(ti);
            for (j = 0; j < numPoints; j++)
            {
                xRe[j] *= tr;
                xIm[j] *= ti;
            }
        }

        public void MakeSinCosTable(int numPoints, ref int tabSize, ref double[] tabSin, ref double[] tabCos)
        {
            if (numPoints != tabSize)
            {
                int column;

                //n/2 terms
                int tableSize = numPoints >> 1;

                //Each phase shift:
                //Cos(2pi / num_data_points)
                //sin pivot
                double thetaT = Math.Cos(Math.PI * 2 / numPoints);
                // Equals -sin(2*pi/numPoints), since that sine is not negative for numPoints of 2
                // or more.
                double phiT = -Math.Sqrt(1.0 - thetaT * thetaT);

                tabSin = new double[tableSize];
                tabCos = new double[tableSize];


                tabCos[0] = 1.0f;
                tabSin[0] = 0.0f;
                if (tableSize > 1)
                {
                    tabCos[1] = thetaT;
                    tabSin[1] = phiT;
                }

                // Each entry rotates the previous one by the base angle, so rounding error
                // accumulates along the table.
                for (int i = 2; i < tableSize; i++)
                {
                    column = i - 1;
                    // use result from col -1. 
                    tabCos[i] = tabCos[column] * thetaT - tabSin[column] * phiT;
                    tabSin[i] = tabCos[column] * phiT + tabSin[column] * thetaT;
                }
                tabSize = numPoints;
            }
        }

        /// <summary>
        /// j tracks the bit reversal of i. For numPoints 8 this swaps 1 with 4 and 3 with 6.
        /// Testing i &lt; j swaps each pair once, and the last index is skipped because it reverses
        /// to itself.
        /// </summary>
        public void BitInvert(byte numBits, int numPoints, ref double[] xRe, ref double[] xIm)
        {
            //reset index back to bitinverted
            int next = numPoints >> 1;
            int j = 0;
            double t;
            for (int i = 0; i < numPoints - 1; i++)
            {
                if (i < j)
                {
                    t = xRe[j];
                    xRe[j] = xRe[i];
                    xRe[i] = t;
                    t = xIm[j];
                    xIm[j] = xIm[i];
                    xIm[i] = t;
                }
                int k = next;
                // Reversed increment: clear set bits from the top down, then set the first clear
                // one.
                while (k <= j)
                {
                    j -= k;
                    k >>= 1;
                }
                j += k;
            }
        }

        /// <summary>
        /// With Z the packed transform and r = numPoints - i, E = (Z[i] + conj Z[r])/2 and O =
        /// (Z[i] - conj Z[r])/(2i) are the even and odd sample spectra; the result is E +
        /// e^(-i*pi*i/numPoints)*O. The extra 1/sqrt(2) gives overall scaling 1/sqrt(2*numPoints).
        /// </summary>
        public void UnscrambleComplexOutput(int numPoints, ref double[] xRe, ref double[] xIm)
        {
            double sReal;
            double sImag;
            double c;
            double q;
            double r;
            double s;
            double t;
            double u;
            int p;
            int StackPtr;
            int ReversePtr;
            int numTwice = numPoints << 1;
            double theta = Math.PI / numPoints;
            double rt2 = 1.0 / Math.Sqrt(2.0F);
            double[] xRe2 = new double[numTwice];
            double[] xIm2 = new double[numTwice];

            // Bin 0 becomes the sum of all samples over sqrt(2*numPoints): four samples of 1 with
            // numPoints 2 give Re0 + Im0 = 4/sqrt(2), times rt2 = 2.
            xRe2[0] = (xRe[0] + xIm[0]) * rt2;
            xIm2[0] = 0.0;
            xRe2[numPoints] = (xRe[0] - xIm[0]) * rt2;
            xIm2[numPoints] = 0.0;

            for (int i = 1; i < numPoints; i++)
            {
                sReal = 0.5 * rt2;
                sImag = theta * i;
                ReversePtr = numPoints - i;
                StackPtr = numTwice - i;

                // Odd i falls between table angles, so it is computed directly; even i uses entry
                // i/2, whose stored sine is already negated to match q.
                if ((i % 2) > 0)
                {
                    c = Math.Cos(sImag);
                    q = -Math.Sin(sImag);
                }
                else
                {
                    p = i >> 1;
                    c = m_tabCos[p];
                    q = m_tabSin[p];
                }

                r = xRe[i] + xRe[ReversePtr];
                s = xIm[i] + xIm[ReversePtr];
                t = xRe[i] - xRe[ReversePtr];
                u = xIm[i] - xIm[ReversePtr];

                xRe2[i] = sReal * (r + (c * s) + (q * t));
                xIm2[i] = sReal * (u + (q * s) - (c * t));
                // The upper half is the conjugate mirror, but only the first numPoints entries are
                // copied back.
                xRe2[StackPtr] = xRe2[i];
                xIm2[StackPtr] = -xIm2[i];
            }
            for (int i = 0; i < numPoints; i++)
            {
                xRe[i] = xRe2[i];
                xIm[i] = xIm2[i];
            }
        }

        /// <summary>
        /// xRe must hold at least 2*numPoints samples; the incoming xIm is not read, and both
        /// references end up pointing at new arrays of numPoints entries.
        /// </summary>
        public void MakeRealDataComplex(int numPoints, ref double[] xRe, ref double[] xIm)
        {
            int i, j;
            double[] xRe2 = new double[numPoints];
            double[] xIm2 = new double[numPoints];

            for (i = 0; i < numPoints; i++)
            {
                j = i << 1;
                xRe2[i] = xRe[j];
                xIm2[i] = xRe[j + 1];
            }
            xRe = xRe2;
            xIm = xIm2;
        }

        /// <summary>
        /// error is 0 for a power of two of at least 2, with numBits its log2; 1 below 2; 2
        /// otherwise. 8 gives numBits 3; 6 ends the loop at 8 with error 2.
        /// </summary>
        public void TestInput(int numPoints, out byte numBits, out byte error)
        {
            error = 2;
            if (numPoints < 2) { error = 1; }
            byte bits = 1;
            numBits = bits;
            int tt = 1;
            while ((numPoints > tt) && (error == 2))
            {
                tt *= 2;
                if (numPoints == tt)
                {
                    numBits = bits;
                    error = 0;
                }
                bits++;
            }
        }
        #endregion
    }
}
