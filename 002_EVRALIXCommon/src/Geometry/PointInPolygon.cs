/*
 * Decides whether a point lies inside a polygon by casting a horizontal ray toward increasing X
 * and examining each edge that crosses the point's Y. Overloads take a plain point list, several
 * separate polylines, a multi-ring Polygon or raw coordinate arrays, and each repeats the same
 * edge loop. With winding false, the result is the even-odd parity of the crossings; with winding
 * true, it is whether the signed winding count is nonzero.
 */
using System.Collections.Generic;

namespace EVRALIX.Common.Geometry
{
    public class PointInPolygon
    {
        /// <summary>
        /// Each edge runs from the previous vertex to the current one, starting from the last
        /// vertex, so the closing edge is included without repeating the first point; the list must
        /// not be empty. For the square (0,0),(2,0),(2,2),(0,2) and point (1,1), only edge
        /// (2,0)-(2,2) crosses to the right. That gives one crossing and a winding number of 1, so
        /// the point is inside.
        /// </summary>
        public static bool CrossingsTest(Point3D point, List<Point3D> polygon, bool winding = false)
        {
            bool cur, prev;

            double px = point.X;
            double py = point.Y;

            int count = polygon.Count;
            Point3D pt = polygon[count - 1];
            bool yprev = pt.Y >= py;
            int winding_number = 0;
            bool crossings = false;
            for (int i = 0; i < count; i++)
            {
                Point3D n = polygon[i];
                // An edge counts only when its endpoints fall on different sides of y = py. The >=
                // comparison puts points exactly on the line above it, so a vertex lying on the
                // ray is not counted twice.
                if (yprev != (cur = n.Y >= py))
                {
                    bool q = (pt.X >= px);
                    // If both endpoints lie on the same side in X, the crossing is to the right of
                    // the point exactly when both endpoints are. Otherwise the edge's X at height
                    // py is computed and compared with px.
                    if (q == (prev = n.X >= px))
                    {
                        if (winding)
                        {
                            // Edges going down (previous vertex above) subtract one, and edges
                            // going up add one.
                            if (q)
                                winding_number += yprev ? -1 : 1;
                        }
                        else
                        {
                            if (q)
                                crossings = !crossings;
                        }
                    }
                    else if ((n.X - (n.Y - py) * (pt.X - n.X) / (pt.Y - n.Y) >= px))
                    {
                        if (winding)
                            winding_number += yprev ? -1 : 1;
                        else
                            crossings = !crossings;
                    }
                }
                yprev = cur;
                pt = n;
            }
            if (winding)
                crossings = (winding_number != 0);
            return crossings;
        }

        public static bool CrossingsTest(double x, double y, List<Polyline3D> polygons, bool winding = false)
        {
            // Reports inside when the point is inside any one polyline, each tested on its own, so
            // nested polylines do not cancel. NaN coordinates or an empty list give false.
            if (polygons == null || polygons.Count == 0 || double.IsNaN(x) || double.IsNaN(y))
                return false;
            Point3D point = new(x, y, 0);
            for (int iPoly = 0; iPoly < polygons.Count; iPoly++)
            {
                if (CrossingsTest(point, polygons[iPoly].Points, winding))
                    return true;
            }
            return false;
        }

        public static bool CrossingsTest(Point3D point, Polygon polygon, bool winding = false)
        {
            double px = point.X;
            double py = point.Y;

            bool cur, prev;
            // Crossings are accumulated over all rings together. Under even-odd, a point inside a
            // hole ring crosses both boundaries and counts as outside. Under winding, a hole
            // cancels only if it runs opposite to the outer ring.
            int winding_number = 0;
            bool crossings = false;
            for (int r = 0; r < polygon.Rings.Count; r++)
            {
                PointCollection ring = polygon.Rings[r];

                int count = ring.PointCount;
                Point3D pt = ring[count - 1];
                bool yprev = pt.Y >= py;
                for (int i = 0; i < count; i++)
                {
                    Point3D n = ring[i];
                    if (yprev != (cur = n.Y >= py))
                    {
                        bool q = (pt.X >= px);
                        if (q == (prev = n.X >= px))
                        {
                            if (winding)
                            {
                                if (q)
                                    winding_number += yprev ? -1 : 1;
                            }
                            else
                            {
                                if (q)
                                    crossings = !crossings;
                            }
                        }
                        else if ((n.X - (n.Y - py) * (pt.X - n.X) / (pt.Y - n.Y) >= px))
                        {
                            if (winding)
                                winding_number += yprev ? -1 : 1;
                            else
                                crossings = !crossings;
                        }
                    }
                    yprev = cur;
                    pt = n;
                }
            }
            if (winding)
                crossings = (winding_number != 0);
            return crossings;
        }

        public static bool CrossingsTest(double px, double py, double[][] polygon, bool winding = false)
        {
            // Same test on arrays where element 0 is X and element 1 is Y.
            bool cur, prev;
            int count = polygon.Length;
            double[] pt = polygon[count - 1];
            bool yprev = pt[1] >= py;
            int winding_number = 0;
            bool crossings = false;
            for (int i = 0; i < count; i++)
            {
                double[] n = polygon[i];
                if (yprev != (cur = n[1] >= py))
                {
                    bool q = (pt[0] >= px);
                    if (q == (prev = n[0] >= px))
                    {
                        if (winding)
                        {
                            if (q)
                                winding_number += yprev ? -1 : 1;
                        }
                        else
                        {
                            if (q)
                                crossings = !crossings;
                        }
                    }
                    else if ((n[0] - (n[1] - py) * (pt[0] - n[0]) / (pt[1] - n[1]) >= px))
                    {
                        if (winding)
                            winding_number += yprev ? -1 : 1;
                        else
                            crossings = !crossings;
                    }
                }
                yprev = cur;
                pt = n;
            }
            if (winding)
                crossings = (winding_number != 0);
            return crossings;
        }
    }
}
