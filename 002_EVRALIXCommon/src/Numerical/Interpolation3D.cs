/*
 * Estimates several attribute values at a 3D position by inverse-distance weighting of the nearest
 * rows in a point table. Each row holds x, y, z followed by NC attribute values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVRALIX.Common.Numerical
{
    public class Interpolation3D
    {
        /// <summary>
        /// Returns null for empty data or when no row lies within 1e8. A non-positive power is
        /// replaced by 3, and fewer than two neighbours by two. Unlike the 2D routines, rows are
        /// not filtered for no-data values.
        /// </summary>
        public static float[] Interpolate_XYZ(double Xp, double Yp, double Zp,
                                              List<float[]> data, int NC, double power=3, int neighbors=3)
        {
            int nP = data.Count;
            if (nP <= 0) return null;
            if (power <= 0) power = 3.0f;
            if (neighbors < 2) neighbors = 2;

            double gr, dist, xTmp, yTmp, zTmp;
            int i, j, k;
            double small = 0.00000001;

            int[] iarray = new int[neighbors];
            double[] dMin = new double[neighbors];

            for (j = 0; j < neighbors; j++)
            {
                iarray[j] = -1;
                dMin[j] = 1.0 / small;
            }

            // Loop over all the actual data points.
            for (i = 0; i < nP; i++)
            {
                xTmp = data[i][0];
                yTmp = data[i][1];
                zTmp = data[i][2];

                xTmp -= Xp;
                yTmp -= Yp;
                zTmp -= Zp;
                gr = Math.Sqrt((xTmp * xTmp) + (yTmp * yTmp) + (zTmp * zTmp));

                for (j = 0; j < neighbors; j++)
                {
                    if (gr < dMin[j])
                    {
                        // shift all trailing radii up one (overwrite previous)
                        for (k = neighbors - 2; k >= j; k--)
                        {
                            iarray[k + 1] = iarray[k];
                            dMin[k + 1] = dMin[k];
                        }
                        // save the new point in sorted order.
                        iarray[j] = i;
                        dMin[j] = gr;
                        break;
                    }
                }
            }

            int ii;
            double w, sumWeights = 0;
            float[] results = new float[NC];
            Array.Clear(results, 0, NC);
            for (j = 0; j < neighbors; j++)
            {
                ii = iarray[j];
                if (iarray[j] >= 0)
                {
                    dist = dMin[j];
                    if (dist < small) dist = small;
                    dist = Math.Pow(dist, power);    // Power of the radii.
                    if (dist <= 0) dist = small;
                    w = 1.0 / dist;

                    sumWeights += w;    // Sum of weights
                    // Each of the NC attributes accumulates its weighted sum with the same weight,
                    // so every row read must have at least 3 + NC entries.
                    for (i = 0; i < NC; i++)
                        results[i] += (float)(data[ii][3 + i] * w);
                }
            }

            if (sumWeights > 0)
            {
                // Multiplying by the reciprocal of the weight total turns each sum into a weighted
                // mean.
                float fact = (float)(1.0 / sumWeights);
                for (i = 0; i < NC; i++)
                    results[i] *= fact;
                return results;
            }

            return null;
        }
    }
}
