/*
 * Estimates values over scattered X/Y samples and in one-dimensional tables, and edits sample
 * values inside polygons. The three inverse-distance routines share one pattern. They collect the
 * nearest valid samples into distance-sorted slots, then return the sum of value times
 * 1/distance^power divided by the sum of those weights. Interpolate_XYZ_Field also splits the
 * search by direction and widens its radius until it finds more than one sample.
 * Interpolate_Array_S walks a monotonic table, reports the segment it used through iTmp, and hands
 * end segments to Interpolate_Linear. Every method is static, and the only state kept between
 * calls is the public static fields.
 */
using EVRALIX.Common.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.Common.Numerics
{
    public class Interpolation2D
    {
        static public int nNeighbor = 3;
        static public int nQuads = 8;
        /// <summary>
        /// Public, static and writable, so a change here is seen by every caller in the process.
        /// </summary>
        static public double PowerInvDist = 3;

        /// <summary>
        /// Writes value into Z in place and returns the indices it touched. With polygons, only
        /// samples whose (X[i], Y[i]) fall inside some Polyline3D change. A sample inside several
        /// polygons is processed once per polygon, and its index is added once per hit. Without
        /// polygons, every sample changes. progressBar1 is dereferenced on both paths, so it must
        /// not be null.
        /// </summary>
        static public List<int> SetValue(double[] X,double[] Y,ref float[] Z, List<OverlayLayer> polygons, System.Windows.Forms.ProgressBar progressBar1, float value, int method)
        {
            List<int> ids = new List<int>();
            // method chooses how the new value meets the old one. 1 keeps the smaller, so with
            // value 5 an old 7 becomes 5 and an old 3 stays 3. 2 keeps the larger. Any other
            // number overwrites.
            Func<float, float, float> func;
            if (method == 1)
            {
                func = (newvalue, oldvalue) =>
                {
                    return (newvalue < oldvalue) ? newvalue : oldvalue;
                };
            }
            else if(method == 2)
            {
                func = (newvalue, oldvalue) =>
                {
                    return (newvalue > oldvalue) ? newvalue : oldvalue;
                };
            }
            else
            {
                func = (newvalue, oldvalue) =>
                {
                    return newvalue;
                };
            }

            if(polygons != null && polygons.Count > 0)
            {
                int count_all = 0;
                foreach (OverlayLayer layer in polygons)
                    count_all += layer.Objects.Count;
                progressBar1.Value = 0;
                progressBar1.Maximum = count_all * Z.Length;

                foreach (OverlayLayer layer in polygons)
                {
                    foreach (object po in layer.Objects)
                    {
                        if (po is Polyline3D)
                        {
                            Polyline3D poly = po as Polyline3D;
                            for (int i = 0; i < Z.Length; i++)
                            {
                                // The test point is built with Z = 0, so only the horizontal
                                // position decides membership.
                                if (PointInPolygon.CrossingsTest(new Point3D(X[i], Y[i], 0), poly.Points, false))
                                {
                                    Z[i] = func(value, Z[i]);
                                    ids.Add(i);
                                }
                                progressBar1.Increment(1);
                            }
                        }
                    }
                }
            }
            else
            {
                progressBar1.Value = 0;
                progressBar1.Maximum = Z.Length;
                for (int i= 0; i < Z.Length; i++)
                {
                    Z[i] = func(value, Z[i]);
                    progressBar1.Increment(1);
                    ids.Add(i);
                }
            }
            return ids;
        }
        //Interpolation
        static public float Interpolate_XYZ(double Xp, double Yp, double[] X, double[] Y, float[] Z,
            float defaultvalue, double power, int neighbors)
        {
            // Inverse-distance weighting over the closest neighbors valid samples. No samples
            // gives 0, a single sample gives Z[0] without the validity check, and power <= 0 gives
            // 0. Example with power 2: neighbors at distances 1 and 2 holding 10 and 20 get
            // weights 1 and 0.25, so the result is (10 + 5) / 1.25 = 12.
            int cntCurvePoints = Z.Length;

            // If 0 points, return 0
            if (cntCurvePoints < 1) return 0;
            // If 1, return value of the one
            if (cntCurvePoints < 2) return Z[0];
            if (power <= 0) return 0.0f;
            // At least two slots are kept, so the estimate blends more than one sample when they
            // exist.
            if (neighbors < 2) neighbors = 2;

            double dcur, dy, dx;
            int idtmp;
            double identical_dist = 0.00000001;
            // Parallel slot arrays sorted by ascending distance. nb_i holds the sample index as a
            // double, and -1 marks an empty slot.
            double[] nb_i = new double[neighbors];
            double[] nb_dst = new double[neighbors];
            double[] nb_vl = new double[neighbors];
            for (int m = 0; m < neighbors; m++)
            {
                nb_i[m] = -1;
                // Empty slots start at 1/identical_dist = 1e8, so a sample farther away than that
                // is never taken.
                nb_dst[m] = 1 / identical_dist;
            }
            // find nb closest point
            for (int j = 0; j < cntCurvePoints; j++)
            {
                // Values at or below -999, or at or above 1e15, are treated as missing and
                // skipped.
                if (Z[j] > -999 && Z[j] < 1e15)
                {
                    dx = X[j] - Xp;
                    dy = Y[j] - Yp;
                    dcur = Math.Sqrt(dx * dx + dy * dy);

                    for (int m = 0; m < neighbors; m++)
                    {
                        // The first slot farther than dcur is where the sample belongs. On a tie
                        // the earlier sample stays in front, because the test is strict.
                        if (dcur < nb_dst[m])
                        {
                            // Shifts slots m..neighbors-2 down one place before the insert,
                            // dropping the farthest. The break then stops the same sample from
                            // filling later slots.
                            for (idtmp = neighbors - 2; idtmp >= m; idtmp--)
                            {
                                nb_i[idtmp + 1] = nb_i[idtmp];
                                nb_dst[idtmp + 1] = nb_dst[idtmp];
                                nb_vl[idtmp + 1] = nb_vl[idtmp];
                            }
                            nb_i[m] = j;
                            nb_dst[m] = dcur;
                            nb_vl[m] = Z[j];
                            break;
                        }
                    }
                }
            }

            // interpolate
            double zv = 0;
            double pv = 0;
            int cnt = 0;
            double value;
            for (int m = 0; m < neighbors; m++)
            {
                if (nb_i[m] >= 0)
                {
                    dcur = nb_dst[m];
                    // The clamp keeps a sample lying exactly at (Xp, Yp) from dividing by zero.
                    // Its huge weight makes the result essentially that sample's value.
                    if (dcur < identical_dist) dcur = identical_dist;
                    dcur = Math.Pow(dcur, power);
                    // Math.Pow can underflow to 0 for tiny distances and large powers, which would
                    // otherwise give an infinite weight.
                    if (dcur <= 0) dcur = identical_dist;
                    value = 1 / dcur;
                    pv += value;
                    zv += nb_vl[m] * value;
                    cnt++;
                }
            }

            // no interpolation performed
            if (cnt <= 0) return (float)defaultvalue;
            return (float)(zv / pv);
        }

        //Interpolation
        static public double Interpolate(double Xp, double Yp, List<Point3D> points, double defaultvalue, double power, int neighbors)
        {
            // Same nearest-neighbor search, filtering and weighting as Interpolate_XYZ, but it
            // reads X, Y and value from each Point3D and returns a double. A single point returns
            // points[0].Z.
            int cntCurvePoints = points.Count;

            // If 0 points, return 0
            if (cntCurvePoints < 1) return 0;
            // If 1, return value of the one
            if (cntCurvePoints < 2) return points[0].Z;
            if (power <= 0) return 0.0f;
            if (neighbors < 2) neighbors = 2;

            double dcur, dy, dx;
            int idtmp;
            double identical_dist = 0.00000001;
            double[] nb_i = new double[neighbors];
            double[] nb_dst = new double[neighbors];
            double[] nb_vl = new double[neighbors];
            for (int m = 0; m < neighbors; m++)
            {
                nb_i[m] = -1;
                nb_dst[m] = 1 / identical_dist;
            }
            // find nb closest point
            for (int j = 0; j < cntCurvePoints; j++)
            {
                if (points[j].Z > -999 && points[j].Z < 1e15)
                {
                    dx = points[j].X - Xp;
                    dy = points[j].Y - Yp;
                    dcur = Math.Sqrt(dx * dx + dy * dy);

                    for (int m = 0; m < neighbors; m++)
                    {
                        if (dcur < nb_dst[m])
                        {
                            for (idtmp = neighbors - 2; idtmp >= m; idtmp--)
                            {
                                nb_i[idtmp + 1] = nb_i[idtmp];
                                nb_dst[idtmp + 1] = nb_dst[idtmp];
                                nb_vl[idtmp + 1] = nb_vl[idtmp];
                            }
                            nb_i[m] = j;
                            nb_dst[m] = dcur;
                            nb_vl[m] = points[j].Z;
                            break;
                        }
                    }
                }
            }

            // interpolate
            double zv = 0;
            double pv = 0;
            int cnt = 0;
            double value;
            for (int m = 0; m < neighbors; m++)
            {
                if (nb_i[m] >= 0)
                {
                    dcur = nb_dst[m];
                    if (dcur < identical_dist) dcur = identical_dist;
                    dcur = Math.Pow(dcur, power);
                    if (dcur <= 0) dcur = identical_dist;
                    value = 1 / dcur;
                    pv += value;
                    zv += nb_vl[m] * value;
                    cnt++;
                }
            }

            // no interpolation performed
            if (cnt <= 0) return defaultvalue;
            return zv / pv;
        }

        //Interpolation in a field with separate nearest neighbors in different directions
        static public float Interpolate_XYZ_Field(double Xp, double Yp, double[] X, double[] Y, float[] Z,
            float defaultvalue, double radius, double power, int neighbor, int quads)
        {
            // Inverse-distance weighting that keeps up to neighbor nearest samples in each of
            // quads equal angular sectors around (Xp, Yp), so samples on every side contribute
            // rather than one dense cluster. Only samples closer than radius count. The radius
            // doubles until more than one slot is filled or it reaches the larger side of the
            // data's bounding box.
            int nCntXYZP = Z.Length;
            if (nCntXYZP <= 0) return 0.0f;
            if (nCntXYZP < 2) return Z[0];
            if (power <= 0) return 0.0f;

            if (neighbor < 2) neighbor = 2;
            // Too few samples to fill every sector, so a single sector holding every sample is
            // used. With 10 samples, 8 sectors and 2 neighbors, 10 < 16 and the search keeps all
            // 10.
            if (nCntXYZP < quads * neighbor)
            {
                quads = 1;
                neighbor = nCntXYZP;
            }

            double[,] nb_i = new double[quads, neighbor];
            double[,] nb_dst = new double[quads, neighbor];
            double[,] nb_vl = new double[quads, neighbor];

            double nullValue = -999;
            double dcur, dy, dx;
            int idtmp;
            double identical_dist = 0.00000001;
            double xrng_min = X.Min();
            double xrng_max = X.Max();
            double yrng_min = Y.Min();
            double yrng_max = Y.Max();
            double xw = xrng_max - xrng_min;
            double yw = yrng_max - yrng_min;
            // A non-positive radius means automatic: a quarter of the larger bounding-box side for
            // more than 100 samples, otherwise one and a half times it. If every sample shares one
            // X and one Y, this gives 0, no sample passes dcur < radius, and defaultvalue is
            // returned.
            if (radius <= 0)
            {
                if (nCntXYZP > 100) radius = 0.25 * Math.Max(xw, yw);
                else radius = 1.5 * Math.Max(xw, yw);
            }
            int quad;
            while (true)
            {
                // Slots are cleared on each pass, because a wider radius repeats the whole search.
                for (quad = 0; quad < quads; quad++)
                {
                    for (int nb = 0; nb < neighbor; nb++)
                    {
                        nb_i[quad, nb] = -1;
                        nb_dst[quad, nb] = 1 / identical_dist;
                    }
                }
                // Angular width of one sector, 2π / quads; with 8 sectors it is π/4.
                double ramin = Math.PI / (0.5 * quads);

                for (int i = 0; i < nCntXYZP; i++)
                {
                    // Only the exact -999 counts as missing here, unlike the range test in the
                    // other two routines.
                    if (Z[i] != nullValue)
                    {
                        dx = X[i] - Xp;
                        dy = Y[i] - Yp;
                        dcur = Math.Sqrt(dx * dx + dy * dy);
                        if (dcur < radius)
                        {
                            double a = Math.Atan2(dy, dx);
                            // Atan2 gives an angle in (-π, π]. Flooring it by the sector width,
                            // and adding quads to negatives, maps it into 0..quads-1. With 8
                            // sectors, a = -π/8 gives floor(-0.5) = -1, which wraps to sector 7.
                            quad = (int)Math.Floor(a / ramin);
                            if (a < 0) quad += quads;

                            for (int nb = 0; nb < neighbor; nb++)
                            {
                                if (dcur < nb_dst[quad, nb])
                                {
                                    // Shifts this sector's slots nb..neighbor-2 one place toward
                                    // the end, dropping the last, then inserts.
                                    for (idtmp = neighbor - 1; idtmp > nb; idtmp--)
                                    {
                                        nb_i[quad, idtmp] = nb_i[quad, idtmp - 1];
                                        nb_dst[quad, idtmp] = nb_dst[quad, idtmp - 1];
                                        nb_vl[quad, idtmp] = nb_vl[quad, idtmp - 1];
                                    }
                                    nb_i[quad, nb] = i;
                                    nb_dst[quad, nb] = dcur;
                                    nb_vl[quad, nb] = Z[i];
                                    break;
                                }
                            }
                        }
                    }
                }

                // idtmp is reused to count filled slots across all sectors.
                idtmp = 0;
                for (quad = 0; quad < quads; quad++)
                {
                    for (int nb = 0; nb < neighbor; nb++)
                    {
                        if (nb_i[quad, nb] > -1) idtmp++;
                    }
                }

                // Example: radius 10, a data extent of 100 and a single sample found. The passes
                // run at 10, 20, 40, 80 and 160, and stop after the 160 pass even if it still
                // finds one sample.
                if (idtmp > 1 || radius >= Math.Max(xw, yw)) break;
                radius *= 2;
            }
            // interpolate
            double zv = 0;
            double pv = 0;
            idtmp = 0;
            double value;
            for (quad = 0; quad < quads; quad++)
            {
                for (int nb = 0; nb < neighbor; nb++)
                {
                    if (nb_i[quad, nb] > -1)
                    {
                        dcur = nb_dst[quad, nb];
                        if (dcur < identical_dist) dcur = identical_dist;
                        dcur = Math.Pow(dcur, power);
                        if (dcur <= 0) dcur = identical_dist;
                        value = 1 / dcur;
                        pv += value;
                        zv += nb_vl[quad, nb] * value;
                        idtmp++;
                    }
                }
            }

            // no interpolation performed
            if (idtmp <= 0) return (float)defaultvalue;
            return (float)(zv / pv);
        }

        /// <summary>
        /// Piecewise-linear lookup of XVal in the first nPoints entries of a monotonic table. The
        /// direction comes from comparing the first and last X. iTmp is in and out: on return it
        /// holds the segment used. BFlat clamps values outside the table to the end values;
        /// otherwise the end segments are extended.
        /// </summary>
        static public double Interpolate_Array_S(double XVal, double[] XArray, double[] YArray, int nPoints, ref int iTmp, bool BFlat = false)
        {
            double delta_x, pos;
            bool XA_Up;
            int i;
            // Only a negative iTmp acts as a start hint, and only the ascending scan uses it. Zero
            // or positive starts at segment 0.
            int nStart = iTmp < 0 ? Math.Abs(iTmp) : 0;

            if (nPoints < 1) return 0;
            if (nPoints == 1)
            {
                iTmp = 0;
                return YArray[0];
            }
            else
            {
                XA_Up = (XArray[0] > XArray[nPoints - 1]) ? false : true;
                if (BFlat)
                {
                    int nStart1 = (XA_Up ? 0 : nPoints - 1);
                    int nEnd = (XA_Up ? nPoints - 1 : 0);
                    if (XVal <= XArray[nStart1])
                    {
                        iTmp = nStart1;
                        return YArray[nStart1];
                    }
                    if (XVal >= XArray[nEnd])
                    {
                        iTmp = nEnd;
                        return YArray[nEnd];
                    }
                }
                if (XA_Up)
                {
                    // Ascending: the first segment whose right end reaches XVal is used. With X =
                    // {0, 10, 20}, Y = {0, 100, 400} and XVal = 15, segment 1 gives pos = 0.5, so
                    // the result is 100 + 300 × 0.5 = 250 and iTmp becomes 1. An XVal below the
                    // scan's first X is extrapolated there, since pos goes negative.
                    for (i = nStart; i < nPoints - 1; i++)
                    {
                        delta_x = XArray[i + 1] - XArray[i];
                        if (XArray[i + 1] >= XVal)
                        {
                            if (delta_x != 0)
                            {
                                iTmp = i;
                                pos = (XVal - XArray[i]) / delta_x;
                                return (YArray[i] + (YArray[i + 1] - YArray[i]) * pos);
                            }
                            break;
                        }
                    }
                    // The scan ran out: XVal lies past the last X, or the start hint skipped every
                    // segment.
                    if (i >= nPoints - 1)
                    {
                        if (XVal > XArray[nPoints - 1])
                        {
                            // Extend on last interval
                            iTmp = i;
                            return Interpolate_Linear(XVal, XArray[nPoints - 2], YArray[nPoints - 2], XArray[nPoints - 1], YArray[nPoints - 1]);
                        }
                        else if (XVal < XArray[nPoints - 1])
                        {
                            // Interpolate on last interval
                            iTmp = nPoints - 2;
                            delta_x = XArray[nPoints - 1] - XArray[nPoints - 2];
                            pos = (XVal - XArray[nPoints - 2]) / delta_x;
                            return (YArray[nPoints - 2] + (YArray[nPoints - 1] - YArray[nPoints - 2]) * pos);
                        }
                        else
                        {
                            iTmp = 0;
                            return Interpolate_Linear(XVal, XArray[0], YArray[0], XArray[1], YArray[1]);
                        }
                    }
                }
                else
                {
                    // Descending: the first i with XVal greater than XArray[i] picks the segment
                    // from i - 1 to i, and iTmp reports its right end. With X = {10, 5, 0}, Y =
                    // {100, 50, 0} and XVal = 7, i = 1 and pos = (5 - 7) / -5 = 0.4. The result is
                    // 50 - (50 - 100) × 0.4 = 70.
                    for (i = 1; i < nPoints - 1; i++)
                    {
                        delta_x = XArray[i] - XArray[i - 1];
                        if (XVal > XArray[i])
                        {
                            if (delta_x != 0)
                            {
                                iTmp = i;
                                pos = (XArray[i] - XVal) / delta_x;
                                return (YArray[i] - (YArray[i] - YArray[i - 1]) * pos);
                            }
                            break;
                        }
                    }
                    // XVal is at or below every interior X, so the line through the last two
                    // points is extended.
                    if (i >= nPoints - 1)
                    {
                        iTmp = nPoints - 1;
                        return Interpolate_Linear(XVal, XArray[nPoints - 1], YArray[nPoints - 1], XArray[nPoints - 2], YArray[nPoints - 2]);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Value at XVal on the straight line through (x1, y1) and (x2, y2), extrapolating outside
        /// them. When the two X values lie within 1e-6 of each other, pos stays 0.5 and the average
        /// is returned, so y1 = 4, y2 = 8 gives 6.
        /// </summary>
        static public double Interpolate_Linear(double XVal, double x1, double y1, double x2, double y2)
        {
            double pos = 0.5;
            double delta_x = x2 - x1;
            if (Math.Abs(delta_x) > 0.000001)
            {
                pos = (XVal - x1) / delta_x;
            }
            return (y1 + (y2 - y1) * pos);
        }
    }
}
