/*
 * Fills or overwrites values on a grid of nodes given as parallel X, Y and Z arrays, either
 * everywhere or only inside polygons. SetValue writes a constant under a min, max or overwrite
 * rule. The Interpolate overloads collect scattered data points from overlay layers and estimate
 * each node with inverse-distance weighting (IDW) over its nearest valid points. Where no estimate
 * can be formed, the node's old value is used as the default. Interpolate_XYZ_Field is a variant
 * that looks for neighbours by angular sector within a search radius. Interpolate_Array_S and
 * Interpolate_Linear do one-dimensional table lookup and straight-line interpolation.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EVRALIX.Common.Numerical
{
    public class Interpolation2D
    {
        // IDW constants. Can be reset by whatever program is calling it.
        public static int nNeighbor = 3;
        public static int nQuads = 8;
        public static double PowerInvDist = 3.0;

        #region Set Value

        /// <summary>
        /// Writes value into Z in place and returns the indices it visited. When polygons are
        /// given, only nodes inside a Polyline3D of those layers are visited; otherwise every node
        /// is. X, Y and Z are read at the same index, so they must be at least Z.Length long.
        /// progressBar1 is reset and advanced as nodes are tested, so it must not be null.
        /// </summary>
        public static List<int> SetValue(double[] X, double[] Y, ref float[] Z, List<OverlayLayer> polygons,
                                    ProgressBar progressBar1, float value, int method)
        {
            List<int> indices = new List<int>();
            int count = 0;
            Func<float, float, float> compare;

            // For example, with value 5 a node holding 8 becomes 5 and a node holding 3 stays 3.
            // Method 2 keeps the larger of the two instead, and any other method number
            // overwrites.
            if (method == 1) // change if value is less than specified
            {
                compare = (newvalue, oldvalue) =>
                {
                    if (newvalue < oldvalue)
                    {
                        count++;
                        return newvalue;
                    }
                    else
                        return oldvalue;
                };
            }
            else if (method == 2) // change if value is greater than specified
            {
                compare = (newvalue, oldvalue) =>
                {
                    if (newvalue > oldvalue)
                    {
                        count++;
                        return newvalue;
                    }
                    else
                        return oldvalue;
                };
            }
            else // change regardless of current value
            {
                compare = (newvalue, oldvalue) =>
                {
                    count++;
                    return newvalue;
                };
            }

            // set the value in polygons only
            if (polygons != null && polygons.Count > 0)
            {
                // count the total number of objects in the polygons
                int pg_count = 0;
                foreach (OverlayLayer overlay in polygons)
                {
                    pg_count += overlay.Objects.Count;
                }

                progressBar1.Value = 0;
                // The maximum is every object in every layer times the node count; each Polyline3D
                // object advances the bar once per node.
                progressBar1.Maximum = pg_count * Z.Length;

                foreach (OverlayLayer overlay in polygons)
                {
                    foreach (var obj in overlay.Objects)
                    {
                        if (obj is Polyline3D)
                        {
                            Polyline3D pline = obj as Polyline3D;
                            for (int n = 0; n < Z.Length; n++)
                            {
                                Point3D pt = new Point3D(X[n], Y[n], 0.0);
                                // A node inside several polylines is passed through compare once
                                // per polyline, and its index is added each time, so the returned
                                // list can hold duplicates.
                                if (PointInPolygon.CrossingsTest(pt, pline.Points, false)) // Z is not used
                                {
                                    Z[n] = compare(value, Z[n]);
                                    // The index is recorded whether or not compare actually
                                    // changed the value.
                                    indices.Add(n);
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

                // With no polygons, every node goes through compare and every index from 0 to
                // Z.Length - 1 is returned once, in order.
                for (int n = 0; n < Z.Length; n++)
                {
                    Z[n] = compare(value, Z[n]);
                    progressBar1.Increment(1);
                    indices.Add(n);
                }
            }

            return indices;
        }

        #endregion
        #region Interpolation

        /// <summary>
        /// Estimates every node from the points of one overlay layer and returns a new array; Z
        /// itself is not modified. The data set is all vertices of every Polyline3D in the layer
        /// plus every standalone Point3D. Other object types are ignored.
        /// </summary>
        public static float[] Interpolate(double[] X, double[] Y, float[] Z, OverlayLayer data, double power, int neighbors)
        {
            float[] output = new float[Z.Length];
            // The copy is returned unchanged when the layer is null, empty, or holds no usable
            // points, so callers always get a full-length array.
            Array.Copy(Z, output, Z.Length);

            if (data == null || data.Objects.Count == 0)
                return output;

            List<Point3D> dataPoints = new List<Point3D>();

            foreach (object obj in data.Objects)
            {
                if (obj is Polyline3D)
                    dataPoints.AddRange((obj as Polyline3D).Points);
                else if (obj is Point3D)
                    dataPoints.Add(obj as Point3D);
            }

            if (dataPoints.Count > 0)
            {
                double[] Xp = new double[dataPoints.Count];
                double[] Yp = new double[dataPoints.Count];
                float[] Zp = new float[dataPoints.Count];

                for (int i = 0; i < dataPoints.Count; i++)
                {
                    Xp[i] = dataPoints[i].X;
                    Yp[i] = dataPoints[i].Y;
                    Zp[i] = (float)dataPoints[i].Z;
                }

                // Each iteration writes only its own output slot. The node's current Z is passed
                // as the default, so a node with no valid neighbour keeps its value.
                Parallel.For(0, Z.Length, (i) =>
                {
                    output[i] = Interpolation2D.Interpolate_XYZ(X[i], Y[i], Xp, Yp, Zp, Z[i], power, neighbors);
                });
            }

            return output;
        }

        /// <summary>
        /// Applies the single-layer overload once per layer and replaces the Z reference with each
        /// result. Every element of data must be an OverlayLayer, because the foreach casts each
        /// one.
        /// </summary>
        public static void Interpolate(double[] X, double[] Y, ref float[] Z, List<object> data, double power, int neighbors)
        {
            if (data == null || data.Count == 0)
                return;

            foreach (OverlayLayer overlay in data)
            {
                // Each pass starts from the previous pass's output. A later layer therefore
                // overwrites every node for which it yields an estimate, and only falls back to
                // earlier results where it finds no valid neighbour.
                Z = Interpolate(X, Y, Z, overlay, power, neighbors);
            }
        }

        /// <summary>
        /// Interpolates polygon by polygon. For each Polyline3D in polygons, only the nodes inside
        /// it are estimated, and only from the data points that lie inside the same polygon. Nodes
        /// outside every polygon, and polygons that contain no data, leave the copied Z values as
        /// they are.
        /// </summary>
        public static float[] Interpolate(double[] X, double[] Y, float[] Z, List<object> data, OverlayLayer polygons, double power, int neighbors)
        {
            int totalPoints = Z.Length;

            float[] result = new float[totalPoints];
            Array.Copy(Z, result, totalPoints);

            if (data == null || data.Count == 0 || polygons == null || totalPoints == 0)
                return result;

            foreach (object poly in polygons.Objects)
            {
                if (poly is Polyline3D)
                {
                    Polyline3D pline = poly as Polyline3D;
                    List<int> indices = new List<int>();

                    // Get the points in the current polyline
                    for (int n = 0; n < totalPoints; n++)
                    {
                        // Z is stored in the point only to build it; the crossings test uses X and
                        // Y alone.
                        Point3D pt3d = new Point3D(X[n], Y[n], Z[n]);
                        if (PointInPolygon.CrossingsTest(pt3d, pline.Points, false)) // Z is not used
                        {
                            indices.Add(n);
                        }
                    }

                    if (indices.Count > 0)
                    {
                        // Data is limited to points inside the current polygon, so values do not
                        // blend across polygon borders.
                        List<Point3D> dataPoints = new List<Point3D>();

                        // get the data points within the polyline polygon
                        foreach (OverlayLayer overlay in data)
                        {
                            foreach (object obj in overlay.Objects)
                            {
                                if (obj is Polyline3D)
                                {
                                    Polyline3D op = obj as Polyline3D;
                                    foreach (Point3D pt in op.Points)
                                    {
                                        if (PointInPolygon.CrossingsTest(pt, pline.Points, false))
                                        {
                                            dataPoints.Add(pt);
                                        }
                                    }
                                }
                                else if (obj is Point3D)
                                {
                                    Point3D pt = obj as Point3D;
                                    if (PointInPolygon.CrossingsTest(pt, pline.Points, false))
                                    {
                                        dataPoints.Add(pt);
                                    }
                                }
                            }
                        }

                        if (dataPoints.Count > 0)
                        {
                            double[] Xp = new double[dataPoints.Count];
                            double[] Yp = new double[dataPoints.Count];
                            float[] Zp = new float[dataPoints.Count];

                            for (int i = 0; i < dataPoints.Count; i++)
                            {
                                Xp[i] = dataPoints[i].X;
                                Yp[i] = dataPoints[i].Y;
                                Zp[i] = (float)dataPoints[i].Z;
                            }

                            // The indices list holds each node once per polygon, so each iteration
                            // writes a different result slot. The default comes from the input Z,
                            // not from result, so where polygons overlap the last polygon that
                            // yields an estimate wins.
                            Parallel.For(0, indices.Count, (i) =>
                            {
                                int index = indices[i];
                                result[index] = Interpolate_XYZ(X[index], Y[index], Xp, Yp, Zp, Z[index], power, neighbors);
                            });
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the polygon-restricted overload for each polygon layer in turn and feeds each
        /// result forward as the next Z.
        /// </summary>
        public static void Interpolate(double[] X, double[] Y, ref float[] Z, List<object> data, List<OverlayLayer> polygons, double power, int neighbors)
        {
            if (data == null || data.Count == 0 || polygons == null || polygons.Count == 0)
                return;
            foreach (OverlayLayer poly in polygons)
            {
                Z = Interpolate(X, Y, Z, data, poly, power, neighbors);
            }
        }

        /// <summary>
        /// Returns the IDW estimate at (Xp, Yp) from the `neighbors` nearest points whose Z is
        /// strictly between -999 and 1e15. With no points it returns 0, and with exactly one point
        /// it returns that point's Z unchecked. A non-positive power also returns 0. If no point
        /// passes the Z filter, it returns defaultvalue.
        /// </summary>
        public static float Interpolate_XYZ(double Xp, double Yp, double[] X, double[] Y, float[] Z,
                                            float defaultvalue, double power = 3.0, int neighbors = 3)
        {
            int nP = Z.Length;
            if (nP < 1)
                return 0;
            if (nP < 2)
                return Z[0];
            if (power <= 0)
                return 0;
            // At least two neighbours are always searched, even if a smaller count is passed.
            if (neighbors < 2)
                neighbors = 2;

            double gr, dist, xTmp, yTmp;
            int i, j, n;
            double small = 0.00000001;

            double[] iarray = new double[neighbors];
            double[] dMin = new double[neighbors];
            double[] zArray = new double[neighbors];

            for (j = 0; j < neighbors; j++)
            {
                iarray[j] = -1.0;
                // Each slot starts at distance 1e8 with index -1 marking it empty, so a point 1e8
                // or more away can never be selected.
                dMin[j] = 1.0 / small;
            }

            // Loop over all the actual data points.
            for (n = 0; n < nP; n++)
            {
                if (Z[n] > -999.0f && Z[n] < 1e15)
                {
                    xTmp = X[n] - Xp;
                    yTmp = Y[n] - Yp;
                    gr = Math.Sqrt((xTmp * xTmp) + (yTmp * yTmp));

                    // The dMin slots are kept sorted in ascending order. The new point goes into
                    // the first slot it beats, after the slots from there on move down one place.
                    // Whatever was in the last slot falls off the end.
                    for (j = 0; j < neighbors; j++)
                    {
                        if (gr < dMin[j])
                        {
                            // shift all trailing radii up one (overwrite previous)
                            for (i = neighbors - 2; i >= j; i--)
                            {
                                iarray[i + 1] = iarray[i];
                                dMin[i + 1] = dMin[i];
                                zArray[i + 1] = zArray[i];
                            }
                            // save the new point in sorted order.
                            iarray[j] = n;
                            dMin[j] = gr;
                            zArray[j] = Z[n];
                            break;
                        }
                    }
                }
            }

            double sum, sumWeights;
            int knt = 0;

            sum = 0.0;
            sumWeights = 0.0;

            // Weight is 1 / d^power. For example, with power 2 and neighbours at distance 1 (Z 10)
            // and 2 (Z 20), the weights are 1 and 0.25. The result is (10 + 5) / 1.25 = 12.
            for (j = 0; j < neighbors; j++)
            {
                if (iarray[j] >= 0)
                {
                    dist = dMin[j];
                    // Distances are floored at 1e-8, so a point lying on the target gets a huge
                    // but finite weight and dominates the result instead of dividing by zero.
                    if (dist < small) dist = small;
                    dist = Math.Pow(dist, power);    // Power of the radii.
                    if (dist <= 0) dist = small;
                    dist = 1.0 / dist;

                    sumWeights += dist;    // Sum of weights
                    sum += zArray[j] * dist;   // Sum of actual data.
                    knt++;
                }
            }

            if (knt > 0)    // This prevents us from dividing by zero.
            {
                return (float)(sum / sumWeights);
            }

            return defaultvalue;
        }

        /// <summary>
        /// Same nearest-neighbour IDW as Interpolate_XYZ, but it reads X, Y and Z from a list of
        /// Point3D and works in double throughout. The same -999 to 1e15 filter, early returns and
        /// 1e8 search limit apply.
        /// </summary>
        public static double Interpolate(double Xp, double Yp, List<Point3D> points, double defaultvalue, double power, int neighbors)
        {
            int nP = points.Count;
            if (nP < 1)
                return 0;      // Just do something.
            if (nP < 2)
                return points[0].Z;
            if (power <= 0)
                return 0;
            if (neighbors < 2)
                neighbors = 2;

            double gr, dist, xTmp, yTmp;
            int i, j, n;
            double small = 0.00000001;

            double[] iarray = new double[neighbors];
            double[] dMin = new double[neighbors];
            double[] zArray = new double[neighbors];

            for (j = 0; j < neighbors; j++)
            {
                iarray[j] = -1.0;
                dMin[j] = 1.0 / small;
            }

            // Loop over all the actual data points.
            for (n = 0; n < nP; n++)
            {
                if (points[n].Z > -999.0 && points[n].Z < 1e15)
                {
                    xTmp = points[n].X - Xp;
                    yTmp = points[n].Y - Yp;
                    gr = Math.Sqrt((xTmp * xTmp) + (yTmp * yTmp));

                    for (j = 0; j < neighbors; j++)
                    {
                        if (gr < dMin[j])
                        {
                            // shift all trailing radii up one (overwrite previous)
                            for (i = neighbors - 2; i >= j; i--)
                            {
                                iarray[i + 1] = iarray[i];
                                dMin[i + 1] = dMin[i];
                                zArray[i + 1] = zArray[i];
                            }
                            // save the new point in sorted order.
                            iarray[j] = n;
                            dMin[j] = gr;
                            zArray[j] = points[n].Z;
                            break;
                        }
                    }
                }
            }

            int knt = 0;
            double sum = 0;
            double sumWeights = 0;

            for (j = 0; j < neighbors; j++)
            {
                if (iarray[j] >= 0)
                {
                    dist = dMin[j];
                    if (dist < small) dist = small;
                    dist = Math.Pow(dist, power);    // Power of the radii.
                    if (dist <= 0) dist = small;
                    dist = 1.0 / dist;

                    sumWeights += dist;    // Sum of weights
                    sum += zArray[j] * dist;   // Sum of actual data.
                    knt++;
                }
            }

            if (knt > 0)    // This prevents us from dividing by zero.
            {
                return sum / sumWeights;
            }

            return defaultvalue;
        }

        /// <summary>
        /// IDW that splits the plane around (Xp, Yp) into `quads` equal angular sectors. It keeps
        /// up to `neighbor` nearest points per sector within `radius`, and only Z values exactly
        /// equal to -999 are skipped. If the search finds at most one point, the radius doubles and
        /// the search repeats. It stops growing once the radius reaches the larger extent of the
        /// data.
        /// </summary>
        public static float Interpolate_XYZ_Field(double Xp, double Yp, double[] X, double[] Y, float[] Z, float defaultvalue,
                                                  double radius, double power, int neighbor, int quads)
        {
            int nP = Z.Length;
            if (nP <= 0)
                return 0;
            else if (nP < 2)
                return Z[0];
            if (power <= 0) return 0;
            neighbor = neighbor < 2 ? 2 : neighbor;
            // When there are too few points to fill every sector, it uses one sector holding all
            // points. For example, 10 points with 8 sectors of 3 would need 24, so the search
            // becomes 1 sector of 10.
            if (nP < quads * neighbor){
                quads = 1;
                neighbor = nP;
            }

            double[,] closeindex = new double[quads, neighbor];
            double[,] iarray = new double[quads, neighbor];
            double[,] zArray = new double[quads, neighbor];
            int[] nPts = new int[quads];

            double noData = -999.0f;
            double small = 0.00000001;

            double gr;
            int i, j, k, pts;
            bool loop = true;
            double xmin, xmax, ymin, ymax, xdiff, ydiff;

            xmin = X.Min();
            xmax = X.Max();
            ymin = Y.Min();
            ymax = Y.Max();
            xdiff = xmax - xmin;
            ydiff = ymax - ymin;

            // A non-positive radius selects a default: a quarter of the larger data extent for
            // more than 100 points, otherwise 1.5 times it.
            if (radius <= 0)
            {
                if (nP > 100)
                    radius = 0.25 * Math.Max(xdiff, ydiff);
                else
                    radius = 1.5 * Math.Max(xdiff, ydiff);
            }

            double xTmp, yTmp;
            double sum, sumWeights;

            while (loop)
            {
                for (k = 0; k < quads; k++)
                {
                    for (j = 0; j < neighbor; j++)
                    {
                        closeindex[k, j] = -1.0;
                        iarray[k, j] = 1.0 / small;
                    }
                }

                // The sector width is 2π / quads.
                double theta_incr = Math.PI / (0.5 * quads);

                for (i = 0; i < nP; i++)
                {
                    if (Z[i] == noData) continue;
                    xTmp = X[i] - Xp;
                    yTmp = Y[i] - Yp;
                    gr = Math.Sqrt((xTmp * xTmp) + (yTmp * yTmp));
                    if (gr >= radius) continue;

                    double theta = Math.Atan2(yTmp, xTmp);
                    // Atan2 returns an angle in (-π, π], and negative angles are wrapped by adding
                    // quads. For example, with 4 sectors of π/2, a point down and to the left at
                    // -3π/4 gives floor(-1.5) = -2, which becomes sector 2.
                    k = (int)Math.Floor(theta / theta_incr);
                    if (theta < 0)
                        k += quads;

                    for (j = 0; j < neighbor; j++)
                    {
                        if (gr < iarray[k, j])
                        {
                            for (pts = (neighbor - 1); pts > j; pts--)
                            {
                                closeindex[k, pts] = closeindex[k, pts - 1];
                                iarray[k, pts] = iarray[k, pts - 1];
                                zArray[k, pts] = zArray[k, pts - 1];
                            }
                            closeindex[k, j] = i;
                            iarray[k, j] = gr;
                            zArray[k, j] = Z[i];
                            break;
                        }
                    }
                }

                // if data points found in more than one loop in this zone then stop
                pts = 0;
                for (k = 0; k < quads; k++)
                {
                    for (j = 0; j < neighbor; j++)
                    {
                        if (closeindex[k, j] > -1)
                            pts++;
                    }
                }

                // More than one point found in total across all sectors ends the search.
                if (pts > 1 || radius >= Math.Max(xdiff, ydiff))
                    break;
                else
                    radius *= 2;
            }

            sum = 0.0;
            sumWeights = 0;
            pts = 0;

            // The weights match Interpolate_XYZ, summed over every filled slot of every sector;
            // defaultvalue is returned only when nothing was found.
            for (k = 0; k < quads; k++)
            {
                for (j = 0; j < neighbor; j++)
                {
                    if (closeindex[k, j] > -1)
                    {
                        gr = iarray[k, j];
                        if (gr < small) gr = small;
                        gr = Math.Pow(gr, power);    // Power of the radii.
                        if (gr <= 0) gr = small;
                        gr = 1.0 / gr;

                        sumWeights += gr;     // Sum of weights
                        sum += zArray[k, j] * gr;  // Sum of actual data.
                        pts++;
                    }
                }
            }

            if (pts > 0)  // We got stuff!
                return (float)(sum / sumWeights);
            else
                return defaultvalue;
        }

        /// <summary>
        /// Piecewise-linear lookup of XVal in a table that may be increasing or decreasing, judged
        /// by comparing its first and last X. iTmp returns the segment index used. A negative iTmp
        /// on entry sets the starting segment for the increasing scan; zero or positive starts at
        /// 0. BFlat clamps XVal beyond either end to that end's Y instead of extrapolating.
        /// </summary>
        public static double Interpolate_Array_S(double XVal, double[] XArray, double[] YArray, int nPoints, ref int iTmp, bool BFlat = false)
        {
            if (nPoints < 1) return 0;
            else if (nPoints == 1)
            {
                iTmp = 0;
                return YArray[0];
            }

            double diff, dX;

            int iStart = iTmp < 0 ? Math.Abs(iTmp) : 0;
            bool bInc = XArray[0] <= XArray[nPoints - 1];

            if (BFlat)
            {
                int idx0, idx1;
                if (bInc) { idx0 = 0; idx1 = nPoints - 1; }
                else { idx0 = nPoints - 1; idx1 = 0; }
                if (XVal <= XArray[idx0]) { iTmp = idx0; return YArray[idx0]; }
                else if (XVal >= XArray[idx1]) { iTmp = idx1; return YArray[idx1]; }
            }

            if (bInc)
            {
                int i;
                // Takes the first segment whose right end is at or beyond XVal and whose width is
                // non-zero. For X = {0, 10, 20}, Y = {0, 100, 400} and XVal 15: segment 1 matches,
                // dX = 0.5, and the result is 100 + 300 × 0.5 = 250.
                for (i = iStart; i < nPoints - 1; i++)
                {
                    diff = XArray[i + 1] - XArray[i];
                    if (XArray[i + 1] >= XVal && diff != 0)
                    {
                        iTmp = i;
                        dX = (XVal - XArray[i]) / diff;
                        return YArray[i] + ((YArray[i + 1] - YArray[i]) * dX);
                    }
                }

                // With no match, a value past the last X is extrapolated along the last segment. A
                // value below the last X, which is possible when a negative iTmp skipped early
                // segments, also uses the last segment. An exact tie uses the first segment.
                if (i >= nPoints - 1)    // not found, extrapolate off defined end
                {
                    if (XVal > XArray[nPoints - 1])
                    {
                        iTmp = i;
                        return Interpolate_Linear(XVal, XArray[nPoints - 2], YArray[nPoints - 2], XArray[nPoints - 1], YArray[nPoints - 1]);
                    }
                    else if (XVal < XArray[nPoints - 1])
                    {
                        iTmp = nPoints - 2;
                        diff = XArray[nPoints - 1] - XArray[nPoints - 2];
                        dX = (XVal - XArray[nPoints - 2]) / diff;
                        return YArray[nPoints - 2] + ((YArray[nPoints - 1] - YArray[nPoints - 2]) * dX);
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
                int i;
                // For a decreasing table this takes the first interior point that XVal exceeds and
                // interpolates toward the previous point. For X = {20, 10, 0}, Y = {400, 100, 0}
                // and XVal 15, i = 1 gives dX = 0.5 and 100 + 300 × 0.5 = 250. Otherwise it falls
                // through to the last two points.
                for (i = 1; i < nPoints - 1; i++)
                {
                    diff = XArray[i] - XArray[i - 1];
                    if (XVal > XArray[i] && diff != 0)
                    {
                        iTmp = i;
                        dX = (XArray[i] - XVal) / diff;
                        return YArray[i] - ((YArray[i] - YArray[i - 1]) * dX);
                    }
                }

                if (i >= nPoints - 1)    // Not found so extrapolate
                {
                    iTmp = nPoints - 1;
                    return Interpolate_Linear(XVal, XArray[nPoints - 1], YArray[nPoints - 1], XArray[nPoints - 2], YArray[nPoints - 2]);
                }
            }

            return 0;
        }

        /// <summary>
        /// Straight-line interpolation or extrapolation through two points. When x1 and x2 are
        /// within 1e-6, it returns the midpoint of y1 and y2 instead of dividing.
        /// </summary>
        public static double Interpolate_Linear(double XVal, double x1, double y1, double x2, double y2)
        {
            double dX = 0.5;

            double diff = x2 - x1;
            if (Math.Abs(diff) > 0.000001) dX = (XVal - x1) / diff;
            return y1 + (((y2 - y1) * dX));
        }

        #endregion
    }
}
