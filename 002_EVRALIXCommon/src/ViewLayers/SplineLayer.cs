/*
 * Keeps a map layer of splines, each a chain of control points, and handles their drawing,
 * editing, picking, file exchange and persistence. Splines live in the inherited m_objects list
 * and enter through Add, which snaps each new spline's ends onto nearby ends of splines already in
 * the layer. Triangulate builds a triangulation over all control points once there are more than
 * three splines. GetSplineCollectionAt uses it to assemble closed areas from splines whose ends
 * meet an area's vertices, caching them in m_collections, which GetSplineIntersections clears. The
 * text readers and writers share a '*Projection=' header line and transform coordinates when a
 * different target system is given, while WriteData/ReadData and SaveData/LoadData store the
 * splines in BSON and binary form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using OpenTK.Mathematics;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using System.Collections;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using TriangleNet.Geometry;
using NetTopologySuite.Features;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers.Settings;
using NetTopologySuite.Geometries;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.FileFormats;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using NetTopologySuite.IO;
using MongoDB.Bson.Serialization.Attributes;
using EVRALIX.Common.ViewLayers.Serializers;
using EVRALIX.Common.Graphics.Serializers;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// BSON serialization of this type is routed to SplineLayerSerializer by the attribute. The
    /// splines themselves sit in the inherited m_objects list, while m_collections holds the areas
    /// assembled from them.
    /// </summary>
    [BsonSerializer(typeof(SplineLayerSerializer))]
    public class SplineLayer: Layer, IEnumerable<object>
    {
        /// <summary>
        /// Triangulation over the control points of all splines. Triangulate builds it when there
        /// are more than three splines and sets it to null otherwise, and GetSplineCollectionAt
        /// looks up areas in it.
        /// </summary>
        protected Triangulation m_tri;
        /// <summary>
        /// Areas found by GetSplineCollectionAt are cached here, so later picks inside the same
        /// area reuse them. GetSplineIntersections empties the cache because the nodes it inserts
        /// change where areas are bounded.
        /// </summary>
        protected List<SplineCollection> m_collections = new List<SplineCollection>();
        /// <summary>
        /// Raised by the Create Grid menu item with null event args; the layer itself builds no
        /// grid.
        /// </summary>
        public EventHandler OnCreateGrid = null;
        /// <summary>
        /// Raised after the properties dialog closes with OK and the layer has been redrawn.
        /// </summary>
        public EventHandler OnShowProperties = null;

        /// <summary>
        /// Returns the cached area collection at index, or null when index is negative or past the
        /// end. Note that this indexer covers m_collections, while enumeration yields m_objects.
        /// </summary>
        public SplineCollection this[int index]
        {
            get
            {
                if (m_collections != null & index >= 0 && index < m_collections.Count)
                {
                    return m_collections[index];
                }
                return null;
            }
        }

        /// <summary>
        /// Hides the base Name so that each rename also passes the static counter m_id through
        /// CheckID and stores the result back in that counter, which every spline layer shares.
        /// </summary>
        public new string Name
        {
            get { return base.Name; }
            set
            {
                base.Name = value;
                m_id = CheckID(m_id);
            }
        }

        /// <summary>
        /// ID takes the current value of the shared counter and the counter then advances, so after
        /// ResetID the first new layer gets ID 1 and the next gets ID 2. ID is assigned before
        /// SetDefaultName runs.
        /// </summary>
        public SplineLayer(Viewer viewer)
        {
            // Constructor.
            m_type = LayerType.Spline;
            m_layerType = "Spline";
            m_viewer = viewer;
            ID = m_id++;
            SetDefaultName();
        }

        /// <summary>
        /// With update set, existing collections are reprojected from the old system to the new
        /// one. A transform failure is reported, and the layer keeps its old system.
        /// </summary>
        public override void SetCoordSys(ProjNet.CoordinateSystems.CoordinateSystem coordSys, bool update = false)
        {
            // Passing the current system again does nothing, so the collections are never
            // transformed onto the system they are already in.
            if (coordSys == _coordSys) return;

            // update coordSys
            if (_coordSys != null && update)
            {
                try
                {
                    // Reprojection only runs when an old system exists and update is set;
                    // otherwise base.SetCoordSys below just replaces the system and the
                    // coordinates stay as they are.
                    ICoordinateTransformation trans = Cartography.GetCoordTrans(_coordSys, coordSys);
                    foreach (SplineCollection col in m_collections)
                    {
                        // Only the cached area collections are handed the transform in this loop.
                        col.ChangeCoordSys(trans);
                    }
                }
                catch (Exception ex)
                {
                    ErrorHelpers.Instance.GenericErrorHandler(ex);
                    return;
                }
            }
            base.SetCoordSys(coordSys, update);
        }

        /// <summary>
        /// Moves the geometry of splines, labels and bounds from the current system into coordSys.
        /// Unlike SetCoordSys it does not call the base method, so _coordSys is not assigned here.
        /// Nothing happens when no current system is set.
        /// </summary>
        public override void ConvertToCoordSys(CoordinateSystem coordSys)
        {
            if (coordSys == _coordSys) return;
            if (_coordSys != null)
            {
                try
                {
                    ICoordinateTransformation trans = Cartography.GetCoordTrans(_coordSys, coordSys);
                    foreach (object obj in m_objects)
                    {
                        if (obj is Spline)
                        {
                            Spline spline = (Spline)obj;
                            spline.ConvertCoordSys(trans);
                        }
                    }

                    // The label list is optional and is converted only when present.
                    if (m_label_list != null) m_label_list.ChangeCoordSys(trans);
                    // Bounds are transformed directly rather than recomputed from the converted
                    // splines.
                    m_bounds = m_bounds.Transform(trans);
                }
                catch (Exception ex)
                {
                    ErrorHelpers.Instance.GenericErrorHandler(ex);
                }
            }

        }

        /// <summary>
        /// Removes the spline from the layer's objects and redraws; the bounds are not recalculated
        /// in this method.
        /// </summary>
        public void RemoveSpline(Spline spline)
        {
            Objects.Remove(spline);
            ReDraw();
        }

        /// <summary>
        /// Adds a spline after snapping its ends to the ends of splines already in the layer. Any
        /// end lying within tolerance of an existing Begin or End, as judged by IsClose, is
        /// replaced by that existing point. For example, with the default 1e-9, a new spline
        /// starting 1e-10 away from a neighbour's end starts exactly at that end afterwards.
        /// </summary>
        public void Add(Spline spline, float tolerance = 1.0E-9f)
        {
            Point3D p1, p2;
            Point3D b = spline.Begin;
            Point3D e = spline.End;
            // A spline lacking either end is dropped without being added.
            if (b == null || e == null) return;
            foreach (object obj in m_objects)
            {
                if (obj is Spline)
                {
                    Spline sp = (Spline)obj;
                    p1 = sp.Begin;
                    p2 = sp.End;
                    // Begin is tested first against the other spline's Begin and only then against
                    // its End, and End is tested the same way. Because every spline is visited, a
                    // later match overrides an earlier one, so the last spline in the list within
                    // tolerance decides the snap.
                    if (p1.IsClose(b, tolerance))
                    {
                        spline.Begin = p1;
                    }
                    else if (p2.IsClose(b, tolerance))
                    {
                        spline.Begin = p2;
                    }

                    if (p1.IsClose(e, tolerance))
                    {
                        spline.End = p1;
                    }
                    else if (p2.IsClose(e, tolerance))
                    {
                        spline.End = p2;
                    }
                }
            }

            // Parent is set before insertion. The bounds then grow to include the spline, and the
            // display list is cleared so that the next draw rebuilds it.
            spline.Parent = this;
            m_objects.Add(spline);
            m_bounds.Check(spline.Bounds);
            ClearDisplayList();
            IsModified = true;
        }

        /// <summary>
        /// Builds a spline from the given points in order. Each point's Changed event is hooked to
        /// the spline so that later edits of a point reach it.
        /// </summary>
        public void AddSpline(List<Point3D> points, ICoordinateTransformation trans = null)
        {
            Spline spline = new Spline();
            foreach (Point3D p in points)
            {
                p.Changed += spline.PointChanged;
                spline.Add(p);
            }
            // Conversion by trans happens before Add, so the end snapping compares the converted
            // coordinates.
            spline.ConvertCoordSys(trans);
            Add(spline);
            spline.Parent = this;
            IsModified = true;
        }

        /// <summary>
        /// Replaces the control points of the last object in the layer when it is a Spline. Nothing
        /// happens for an empty layer or when the last object is not a spline. Unlike Add, this
        /// neither snaps ends, grows bounds nor redraws.
        /// </summary>
        public void UpdatePoints(List<Point3D> points)
        {
            if (Objects != null && Objects.Count > 0)
            {

                int index = Objects.Count - 1;
                object last = Objects[index];
                if (last is Spline)
                {
                    Spline spline = last as Spline;
                    spline.Clear();
                    foreach (Point3D p in points)
                    {
                        p.Changed += spline.PointChanged;
                        spline.Add(p);
                    }
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Gathers all splines and renumbers every control point's Z with one running counter
        /// across the layer. With splines of 3 and 2 controls, the first gets Z values 0, 1, 2 and
        /// the second 3, 4. The Z values the points held before are overwritten by this.
        /// </summary>
        private void Triangulate()
        {
            int count = 0;
            int field_id = 0;
            List<Spline> lines = new List<Spline>();
            foreach (object obj in m_objects)
            {
                if (obj is Spline)
                {
                    Spline spline = (Spline)obj;
                    foreach (Point3D pt in spline.Controls)
                    {
                        pt.Z = field_id++;
                    }
                    lines.Add(spline);
                    count++;
                }
            }
            // At least four splines are required. An existing Triangulation object is reused; with
            // fewer splines m_tri is cleared, so area picking is skipped.
            if (count > 3)
            {
                m_tri = m_tri != null ? m_tri : new Triangulation();
                m_tri.Triangulate(lines);
            }
            else
            {
                m_tri = null;
            }
        }

        /// <summary>
        /// Rebuilds the triangulation and redraws, so that area picking reflects the current
        /// splines.
        /// </summary>
        public void UpdateData()
        {
            Triangulate();
            ReDraw();
        }

        public override void Draw(Viewer viewer)
        {

            // A hidden layer draws nothing. Transformations for this viewer are refreshed before
            // each spline is drawn with _toViewer and the layer's line color and width.
            if (!m_visible) return;
            UpdateTransformations(viewer);

            foreach (object obj in m_objects)
            {
                if (obj is Spline)
                {
                    Spline spline = (Spline)obj;
                    spline.Draw(viewer, _toViewer, m_line.Color, m_line.Width, 6f);
                }
            }
        }

        #region Vertex editing

        /// <summary>
        /// Offers the point to each spline in list order. The first spline for which InsertNodeAt
        /// returns a non-negative index is told its points changed and is returned. Returns null
        /// when no spline accepts the node.
        /// </summary>
        public object InsertVertexAt(Point3D point, float tolerance)
        {
            foreach (var obj in m_objects)
            {
                if (obj is Spline)
                {
                    Spline spl = (Spline)obj;
                    int index = spl.InsertNodeAt(point, tolerance);
                    if (index >= 0)
                    {
                        spl.PointChanged(null, null);
                        IsModified = true;
                        return spl;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Joins two splines that meet at point into one. Every end node for which IsClosed holds
        /// with the point and tolerance is recorded with its spline and node index, so a spline
        /// with both ends near the point adds two entries. The join only proceeds with exactly two
        /// entries from different splines; otherwise the layer is just marked modified and redrawn.
        /// Every object in m_objects is cast to Spline here.
        /// </summary>
        public void JoinSplinesAt(Point3D point, float tolerance)
        {
            int i = 0;
            int j;
            List<Spline> hit = new List<Spline>();
            List<int> index = new List<int>();
            for (i = 0; i < m_objects.Count; i++)
            {
                Spline spl = (Spline)m_objects[i];
                if (Geometry.Geometry.IsClosed(point, spl.Controls[0], tolerance))
                {
                    hit.Add(spl);
                    index.Add(0);
                }
                j = spl.Controls.Count - 1;
                if (Geometry.Geometry.IsClosed(point, spl.Controls[j], tolerance))
                {
                    hit.Add(spl);
                    index.Add(j);
                }

            }
            if (hit.Count == 2 && hit[0] != hit[1])
            {
                // The first spline ends at the point, so the second's nodes are appended after it,
                // skipping the shared node. If the second also ends there it is walked backwards:
                // [P,Q,X] and [R,S,X] give [P,Q,X,S,R].
                if (index[0] > 0)
                {
                    if (index[1] == 0)
                    {
                        for (i = 1; i < hit[1].Controls.Count; i++)
                            hit[0].Add(hit[1].Controls[i]);
                    }
                    else
                    {
                        for (i = hit[1].Controls.Count - 2; i >= 0; i--)
                            hit[0].Add(hit[1].Controls[i]);
                    }
                    // The absorbed spline is removed, which also redraws.
                    RemoveSpline(hit[1]);
                }
                else
                {
                    // The first spline starts at the point, so the second keeps its place and
                    // absorbs the first. If the second ends there, the first's nodes after the
                    // shared one are appended. If both start there, each node is inserted at the
                    // front, which reverses them: [A,B,C] and [A,D,E] give [C,B,A,D,E].
                    if (index[1] > 0)
                    {
                        for (i = 1; i < hit[0].Controls.Count; i++)
                            hit[1].Add(hit[0].Controls[i]);
                    }
                    else
                    {
                        for (i = 1; i < hit[0].Controls.Count; i++)
                            hit[1].Insert(0, hit[0].Controls[i]);
                    }
                    RemoveSpline(hit[0]);
                }
            }
            IsModified = true;
            ReDraw();
        }

        /// <summary>
        /// Splits every spline hit at pt into two. GetObjectAt returns the segment index in its
        /// integer part and the position along that segment in its fraction. Hits whose integer
        /// part is 0 are left alone.
        /// </summary>
        public void BreakSplineAt(Point3D pt, float tolerance)
        {
            for (int idx = 0; idx < m_objects.Count; idx++)
            {
                Spline spl = (Spline)m_objects[idx];
                double iIdx = spl.GetObjectAt(pt, tolerance, false);
                if (iIdx >= 0)
                {
                    int index = (int)iIdx;
                    int last = spl.Controls.Count;
                    if (index > 0 && index < last)
                    {
                        // With controls [A,B,C,D] and a hit at 1.5, the new spline is [pt,C,D] and
                        // the old one becomes [A,B,pt]. With a hit at 2.0, the new one is [C,D]
                        // and the old one [A,B,C], so both share node C.
                        double frac = iIdx - index;
                        Spline spl1 = new Spline();
                        if (frac > 0)
                        {
                            // A hit inside a segment adds pt to both halves as two separate points
                            // with Z 0.
                            spl1.Add(new Point3D(pt.X, pt.Y, 0));
                        }
                        else
                        {
                            spl1.Add(spl.Controls[index]);
                        }
                        for (int i = index + 1; i < last; i++)
                        {
                            spl1.Add(spl.Controls[i]);
                        }
                        spl.Controls.RemoveRange(index + 1, last - index - 1);
                        if (frac > 0)
                        {
                            spl.Add(new Point3D(pt.X, pt.Y, 0));
                        }
                        // Add may snap the new spline's ends to neighbours. Because the loop
                        // re-reads Count, splines appended here are also visited by the same loop.
                        Add(spl1);
                        IsModified = true;
                    }
                }
            }
            ReDraw();
        }
        #endregion Vertex editing

        #region Intersect

        /// <summary>
        /// Adds each crossing of two splines to both as a control node (unless a node lies within
        /// tolerance of it already), then triangulates again so the areas they close can be picked.
        /// </summary>
        public void GetSplineIntersections(float tolerance)
        {
            List<Spline> splines = m_objects.OfType<Spline>().ToList();
            // Returns early when no pair meets, leaving the cached areas and the triangulation
            // untouched.
            if (!SplinesIntersect(splines)) return;
            for (int i = 0; i < splines.Count - 1; ++i)
            {
                for (int j = i + 1; j < splines.Count; ++j)
                {
                    // point, index into splines[j] and index into splines[i]
                    double[] pt = splines[i].Intersect(splines[j]);
                    // Each pair contributes at most one crossing, as Intersect yields a single
                    // array. Nodes inserted for earlier pairs are already part of the splines when
                    // later pairs are tested.
                    if (pt == null) continue;
                    InsertIntersection(splines[j], pt, pt[2], tolerance);
                    InsertIntersection(splines[i], pt, pt[3], tolerance);
                }
            }
            // Cached areas are dropped and the triangulation is rebuilt, since the new nodes
            // change how the splines bound areas.
            m_collections.Clear();
            Triangulate();
            IsModified = true;
            ReDraw();
        }
        /// <summary>
        /// Adds the crossing after node k. The integer part of index gives the segment start,
        /// clamped to the second-to-last node so that k + 1 stays valid: on a 4-node spline, an
        /// index of 3.7 gives k = 2 and an insert at position 3. Nothing is inserted when the
        /// crossing lies within tolerance of either end of that segment, so existing nodes are not
        /// doubled.
        /// </summary>
        private void InsertIntersection(Spline spline, double[] pt, double index, float tolerance)
        {
            int k = Math.Min((int)index, spline.Controls.Count - 2);
            if (Geometry.Geometry.Distance(spline.Controls[k].X, spline.Controls[k].Y, pt[0], pt[1]) <= tolerance ||
                Geometry.Geometry.Distance(spline.Controls[k + 1].X, spline.Controls[k + 1].Y, pt[0], pt[1]) <= tolerance) return;
            spline.Insert(k + 1, new Point3D(pt[0], pt[1], 0));
        }

        /// <summary>
        /// True as soon as any pair of splines yields an intersection. With fewer than two splines
        /// the loops do not run and the result is false.
        /// </summary>
        private bool SplinesIntersect(List<Spline> splines)
        {
            int max = splines.Count;
            for (int i = 0; i < max - 1; ++i)
            {
                for (int j = i + 1; j < max; ++j)
                {
                    if (splines[i].Intersect(splines[j]) != null) return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Exchanges the contents of two equal-length arrays by copying through a temporary buffer;
        /// the array references themselves stay where they are. Null arrays or arrays of unequal
        /// length are left unchanged.
        /// </summary>
        private void SwapPoints(ref double[] x, ref double[] y)
        {
            if (x == null || y == null) return;
            if (x.Length != y.Length) return;
            int cnt = x.Length;
            double[] temp = new double[cnt];
            Array.Copy(x, temp, cnt);
            Array.Copy(y, x, cnt);
            Array.Copy(temp, y, cnt);
        }

        /// <summary>
        /// Exchanges two entries of values in place; both indices must lie within the array.
        /// </summary>
        private void SwapIndices(ref int[] values, int i, int j)
        {
            int tmp = values[i];
            values[i] = values[j];
            values[j] = tmp;
        }

        #endregion Intersect

        #region Get Spline or SplineCollection

        /// <summary>
        /// Asks each spline for its nearest segment index and distance, and keeps the spline with
        /// the smallest distance. Ties keep the earlier spline because the comparison is strict. On
        /// an empty layer the result is null, index is -1 and minDist is double.MaxValue. Every
        /// object is cast to Spline.
        /// </summary>
        public Spline FindNearest(double x, double y, out int index, out double minDist)
        {
            Spline result = null;
            int pIndx = 0;
            index = -1;
            minDist = double.MaxValue;
            int cnt = m_objects.Count;
            for (int i = 0; i < cnt; ++i)
            {
                Spline spl = (Spline)m_objects[i];
                spl.FindNearest(x, y, out int sIdx, out pIndx, out double dist);
                if (minDist > dist)
                {
                    minDist = dist;
                    result = spl;
                    index = sIdx;
                }
            }
            return result;
        }

        /// <summary>
        /// Scores each spline by the sum of its distances to all probe points and returns the
        /// lowest-scoring spline. index is the segment nearest to whichever probe came closest to
        /// that spline. A spline at distances 1 and 5 (sum 6) loses to one at 2 and 2 (sum 4). y
        /// must hold at least as many entries as x.
        /// </summary>
        public Spline FindNearest(double[] x, double[] y, out int index, out double minDist)
        {
            Spline result = null;
            int pIndx = 0;
            index = -1;
            minDist = double.MaxValue;
            int cnt = x.Length;
            int spCnt = m_objects.Count;
            double dist;
            for (int i = 0; i < spCnt; ++i)
            {
                Spline spl = (Spline)m_objects[i];
                dist = 0;
                int bestIdx = -1;
                double bestDistJ = double.MaxValue;
                for (int j = 0; j < cnt; ++j)
                {
                    spl.FindNearest(x[j], y[j], out int sIdx, out pIndx, out double distJ);
                    dist += distJ;
                    if (distJ < bestDistJ)
                    {
                        bestDistJ = distJ;
                        bestIdx = sIdx;
                    }
                }
                if (minDist > dist)
                {
                    minDist = dist;
                    result = spl;
                    index = bestIdx;
                }
            }
            return result;
        }

        /// <summary>
        /// Looks for a control node near point on any spline other than currentspline; the first
        /// hit gets its SelectedIndex set and is returned. Failing that, currentspline is returned
        /// if it belongs to the layer, with its selection left as it was; otherwise the result is
        /// null.
        /// </summary>
        public object GetControlNodeAt(Point3D point, float tolerance, Spline currentspline)
        {
            bool current_spline_in_layer = false;
            foreach (object obj in m_objects)
            {
                if (obj is Spline)
                {
                    Spline spline = (Spline)obj;
                    if (spline == currentspline)
                    {
                        current_spline_in_layer = true;
                        continue;
                    }
                    int index = spline.GetControlNodeAt(point, tolerance);
                    if (index >= 0)
                    {
                        spline.SelectedIndex = index;
                        return spline;
                    }
                }
            }
            if (current_spline_in_layer)
                return currentspline;
            return null;
        }

        /// <summary>
        /// Returns a SelectedObject for the first spline, other than currentSpline, that
        /// GetObjectAt reports within tolerance. The integer part of the value picks the control
        /// node and index, and the remainder is the fraction: 2.25 gives node 2 and fraction 0.25.
        /// The spline's list position i is stored as well.
        /// </summary>
        public object GetSplineAt(Point3D point, float tolerance, bool endNodeOnly = false, object currentSpline = null)
        {
            for (int i = 0; i < m_objects.Count; ++i)
            {
                Spline spline = (Spline)m_objects[i];
                if (spline == currentSpline) continue;
                double value = spline.GetObjectAt(point, tolerance, endNodeOnly);
                if (value >= 0)
                {
                    int ind = (int)value;
                    double fract = value - ind;
                    return new SelectedObject(ObjectType.Spline, this, spline, i, spline.Controls[ind], ind, fract);
                }
            }
            return null;
        }
        /// <summary>
        /// Finds the area enclosing point. A cached collection containing the point is returned
        /// first. Otherwise the triangulation supplies the vertices of the area around the point,
        /// and every spline with at least two controls whose two ends each lie within tolerance of
        /// some area vertex is added along with those two vertices.
        /// </summary>
        public object GetSplineCollectionAt(Point3D point, float tolerance)
        {
            foreach (SplineCollection spl in m_collections)
            {
                if (spl.Contains(point))
                {
                    return (spl);
                }
            }
            if (m_tri != null && m_tri.PointCount > 3)
            {
                List<Vertex> coords = m_tri.GetArea(point.X, point.Y);
                if (coords != null)
                {
                    SplineCollection spl = new SplineCollection(this, m_tri, coords);
                    foreach (object obj in m_objects)
                    {
                        if (obj is Spline)
                        {
                            Spline sp = (Spline)obj;
                            int cnt = sp.Controls.Count;
                            if (cnt > 1)
                            {
                                Point3D p1 = sp.Controls[0];
                                Point3D p2 = sp.Controls[cnt - 1];
                                Vertex v1 = null;
                                Vertex v2 = null;
                                // If several vertices lie within tolerance of an end, the last one
                                // in coords is kept.
                                foreach (Vertex v in coords)
                                {
                                    if (Geometry.Geometry.Distance(v.X, v.Y, p1.X, p1.Y) <= tolerance)
                                    {
                                        v1 = v;
                                    }
                                    if (Geometry.Geometry.Distance(v.X, v.Y, p2.X, p2.Y) <= tolerance)
                                    {
                                        v2 = v;
                                    }
                                }
                                if (v1 != null && v2 != null)
                                {
                                    spl.Add(sp, v1, v2);
                                }
                            }
                        }
                    }
                    // A new collection is sorted and cached only when at least one spline matched.
                    // An empty one is discarded and null is returned.
                    if (spl.Count > 0)
                    {
                        spl.Sort(tolerance);
                        m_collections.Add(spl);
                        return (spl);
                    }
                }
            }
            return null;
        }

        #endregion Get Spline or SplineCollection

        /// <summary>
        /// Spline hits take priority over areas, so picking on a line selects the line even inside
        /// a closed area. An area is wrapped with index 0 and a NaN fraction; when neither is
        /// found, the result is null.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            object obj = null;
            obj = GetSplineAt(point, tolerance, false, null);
            if (obj is SelectedObject)
            {
                SelectedObject so1 = (SelectedObject)obj;
                return so1;
            }
            obj = GetSplineCollectionAt(point, tolerance);
            if (obj != null)
            {
                return new SelectedObject(ObjectType.SplineCollection, this, obj, 0, 0, double.NaN);
            }
            return obj;
        }

        /// <summary>
        /// Adds every control point inside polygon to the selection and tags it with its spline,
        /// overwriting any previous Tag. The layer and type are set only once a point falls inside.
        /// A spline whose controls all lie inside is added as well, so it appears both through its
        /// points and as itself. A spline with no controls counts as fully inside.
        /// </summary>
        public override void SelectByPolygon(Selection selection, Point3D[] polygon)
        {
            for (int i = 0; i < m_objects.Count; ++i)
            {
                bool all = true;
                Spline spline = (Spline)m_objects[i];
                foreach (Point3D pt in spline.Controls)
                {
                    if (Geometry.Geometry.InsidePolygon(pt, polygon))
                    {
                        pt.Tag = spline;
                        selection.Add(pt);
                        selection.Layer = this;
                        selection.Type = Type;
                    }
                    else
                    {
                        all = false;
                    }
                }
                if (all)
                {
                    selection.Add(spline);
                }
            }
        }

        /// <summary>
        /// The menu is rebuilt each time it is requested. Create Grid appears only with at least
        /// four objects, the same number of splines Triangulate needs.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu.Items.Clear();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            if (m_objects.Count >= 4)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Create Grid ...", null, CreateGridClick));
            }
            m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Export Control Points To...", null, ExportDataClick));
            m_menu.Items.Add(new ToolStripMenuItem("-"));
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }

        /// <summary>
        /// Opens the layer options dialog with the legend, symbol, label and line sections hidden.
        /// On OK the layer is redrawn and OnShowProperties receives the original event args.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            frmLayerOptions f = new frmLayerOptions(this);
            f.Title = "Spline Properties";
            f.ShowLegend = false;
            f.ShowSymbols = false;
            f.ShowLabels = false;
            f.ShowLines = false;

            f.StartPosition = FormStartPosition.CenterParent;
            if (f.ShowDialog() == DialogResult.OK)
            {
                ReDraw();
                if (OnShowProperties != null)
                {
                    OnShowProperties(this, e);
                }
            }
        }
        private void CreateGridClick(object sender, EventArgs e)
        {
            if (OnCreateGrid != null)
            {
                OnCreateGrid(this, null);
            }
        }

        /// <summary>
        /// sender becomes the dialog owner only when it is a Form. Files ending in .ldb, .spl or
        /// .pol go to the LDB reader; every other extension goes to the P2D reader.
        /// </summary>
        public void ImportDataClick(object sender, EventArgs e)
        {
            Form f = sender is Form ? sender as Form : null;
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Filter = "Spline files (*.spl;*.p2d;*.ldb;*.pol)|*.spl;*.p2d;*.ldb;*.pol|All Files (*.*)|*.*";
            dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");

            if (dlg.ShowDialog(f) == DialogResult.OK)
            {
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                string ext = Path.GetExtension(dlg.FileName).ToLower();
                bool ret = false;
                if (ext == ".ldb" || ext == ".spl" || ext == ".pol")
                {
                    ret = ImportFileLDB(dlg.FileName);
                }
                else
                {
                    ret = ImportFileP2D(dlg.FileName);
                }

                // A projection file is consulted only when the import left no system or no spatial
                // reference; both readers set these from a Projection header line.
                if (_coordSys == null || !_spatialRef)
                {
                    LoadProjectionFile(dlg.FileName);
                }

                // Renaming through Name also runs the ID check in its setter.
                Name = Path.GetFileNameWithoutExtension(dlg.FileName);
            }
        }

        /// <summary>
        /// Uses the same extension routing as import, and the LDB path writes control points only.
        /// The modified flag is cleared and a message shown only on success, while m_fileName takes
        /// the chosen path whenever a file exists there afterwards.
        /// </summary>
        public void ExportDataClick(object sender, EventArgs e)
        {
            Form f = sender is Form ? sender as Form : null;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Spline files (*.spl;*.p2d;*.ldb;*.pol)|*.spl;*.p2d;*.ldb;*.pol|All Files (*.*)|*.*";
            dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");

            if (dlg.ShowDialog(f) == DialogResult.OK)
            {
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                string ext = Path.GetExtension(dlg.FileName).ToLower();
                bool ret = false;
                if (ext == ".ldb" || ext == ".spl" || ext == ".pol")
                {
                    ret = ExportToFileLDB(dlg.FileName, _coordSys, true);
                }
                else
                {
                    ret = ExportToFileP2D(dlg.FileName, _coordSys);
                }

                if (ret)
                {
                    IsModified = false;
                    DialogService.Show("Data have been exported successfully to\n" + dlg.FileName);
                }
                if (System.IO.File.Exists(dlg.FileName))
                {
                    m_fileName = dlg.FileName;
                }
            }
        }

        /// <summary>
        /// Reads blocks laid out the way ExportToFileLDB writes them: a name line, a line whose
        /// first field is the point count (the writer adds a second field, 3), then that many 'x y
        /// z' lines split on runs of spaces, tabs or commas. Lines starting with *, #, $ or ! are
        /// skipped, apart from the Projection header. The result is false only when the file is
        /// missing; read errors are reported and true is still returned.
        /// </summary>
        public bool ImportFileLDB(string fileName)
        {
            if (!System.IO.File.Exists(fileName)) return false;
            int count = 0;

            Spline spl = null;
            IsSpatialRef = false;
            try
            {
                using (StreamReader sr = new System.IO.StreamReader(new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)))
                {
                    string buf;
                    string[] data;

                    try
                    {
                        while (!sr.EndOfStream)
                        {
                            buf = sr.ReadLine().Trim();

                            if (buf.StartsWith("*Projection=") || buf.StartsWith("$Projection="))
                            {
                                // Both header prefixes are 12 characters long, so the rest of the
                                // line is the system definition. Reading it also marks the layer
                                // as spatially referenced.
                                _coordSysInfo = buf.Substring(12);
                                _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                                _spatialRef = true;
                                continue;
                            }

                            // A name line at the very end of the file has no count line after it
                            // and is dropped.
                            if (sr.EndOfStream) break;
                            if (!string.IsNullOrEmpty(buf) && (buf[0] == '*' || buf[0] == '#' || buf[0] == '$' || buf[0] == '!'))
                                continue;

                            if (string.IsNullOrEmpty(buf))
                            {
                                buf = string.Format("Line_{0:D3}", ++count);
                            }

                            // The name line itself is not stored. The following line is read as
                            // the count line and needs at least two fields.
                            buf = sr.ReadLine();
                            data = Regex.Split(buf.Trim(), "[\\s,]+");
                            if (data.Length > 1)
                            {
                                int cnt = Utilities.ParseInt(data[0], 0, "");

                                // Point lines are read only for counts above 1. Each point line
                                // needs x and y, and z defaults to 0 when it is missing or
                                // unparsable. Lines whose x or y fail to parse are left out.
                                if (cnt > 1)
                                {
                                    spl = new Spline();
                                    for (int i = 0; i < cnt; i++)
                                    {
                                        buf = sr.ReadLine();
                                        data = Regex.Split(buf.Trim(), "[\\s,]+");
                                        if (data.Length > 1)
                                        {
                                            double x = 0.0, y = 0.0, z = 0.0;
                                            if (data.Length > 2)
                                            {
                                                double.TryParse(data[2], out z);
                                            }
                                            if (double.TryParse(data[0], out x) && double.TryParse(data[1], out y))
                                            {
                                                spl.Add(new Point3D(x, y, z));

                                            }
                                        }
                                    }
                                    // Each completed block goes through Add, so its ends snap to
                                    // neighbouring splines.
                                    spl.Parent = this;
                                    Add(spl);
                                }
                            }
                        }//while
                    }
                    catch (Exception ex)
                    {
                        Console.Write("Error: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            m_fileName = fileName;
            return true;
        }

        /// <summary>
        /// Reads runs of 'x y [z]' lines. A line starting with * or $, or reading END, closes the
        /// current run and turns it into a spline. Lines whose first two fields are not numbers,
        /// such as the 'Polyline n' names ExportToFileP2D writes, are ignored. A final run without
        /// a terminator is added after the loop.
        /// </summary>
        public bool ImportFileP2D(string fileName)
        {
            if (!System.IO.File.Exists(fileName)) return false;
            double x, y, z;
            string buf;
            string[] data;

            List<Point3D> points = new List<Point3D>();
            IsSpatialRef = false;
            try
            {
                using (StreamReader sr = new System.IO.StreamReader(new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)))
                {
                    while (!sr.EndOfStream)
                    {
                        buf = sr.ReadLine().Trim();
                        if (buf.StartsWith("*Projection=") || buf.StartsWith("$Projection="))
                        {
                            _coordSysInfo = buf.Substring(12);
                            _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                            _spatialRef = true;
                            continue;
                        }
                        if (buf.StartsWith("*") || buf.StartsWith("$") || buf.ToUpper().Trim() == "END")
                        {
                            if (points.Count > 0)
                            {
                                // AddSpline takes the points one by one, so clearing the list
                                // afterwards lets it collect the next run.
                                AddSpline(points);
                                points.Clear();
                            }
                            continue;
                        }
                        if (string.IsNullOrEmpty(buf)) continue;

                        data = Regex.Split(buf.Trim(), "[\\s,]+");
                        if (data.Length > 1)
                        {
                            if (double.TryParse(data[0], out x) && double.TryParse(data[1], out y))
                            {
                                z = 0.0;
                                if (data.Length > 2) double.TryParse(data[2], out z);
                                points.Add(new Point3D(x, y, z));
                            }
                        }
                    }//while
                    if (points.Count > 0)
                    {
                        AddSpline(points);
                        points.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            m_fileName = fileName;
            return true;
        }

        /// <summary>
        /// Chooses the writer from the file extension. An unknown extension writes nothing and
        /// returns false. Here .ldb writes all points, not only the control points. The modified
        /// flag is cleared only on success.
        /// </summary>
        public bool ExportToFile(string filename, CoordinateSystem coordSys)
        {
            bool b = false;
            switch (Path.GetExtension(filename).ToLower())
            {
                case ".ldb": b = ExportToFileLDB(filename, coordSys, false); break;
                case ".p2d": b = ExportToFileP2D(filename, coordSys); break;
                case ".xyz":
                case ".dat":
                case ".txt": b = ExportToFileXYZ(filename, coordSys); break;
                case ".mif": b = ExportToFileMIF(filename, coordSys); break;
                case ".kml": b = ExportToFileKML(filename); break;
                case ".kmz": b = ExportToFileKMZ(filename); break;
                case ".shp": b = ExportToFileSHP_Lines(filename, coordSys); break;
                case ".json": b = ExportToFileJSON(filename, coordSys); break;
                case ".bln": b = ExportToFileBLN(filename, coordSys); break;
            }
            if (b) IsModified = false;
            return b;
        }

        /// <summary>
        /// Writes one line per point of every spline, with no separator between splines.
        /// Coordinates are transformed only when a target system is given and differs from the
        /// layer's. The target's WKT goes into the same Projection header line that the readers
        /// here parse.
        /// </summary>
        public bool ExportToFileXYZ(string fileName, CoordinateSystem coordSys)
        {
            bool ret = false;
            ICoordinateTransformation transFormat = null;
            if (coordSys != null && coordSys != _coordSys)
            {
                CoordinateTransformationFactory ctf = new CoordinateTransformationFactory();
                transFormat = ctf.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            int cnt = 0;
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    if (coordSys != null)
                    {
                        sw.WriteLine("*Projection={0}", coordSys.WKT);
                    }

                    foreach (object obj in m_objects)
                    {
                        if (obj is Spline)
                        {
                            cnt++;
                            Spline sp = (Spline)obj;
                            Polyline3D poly = sp.GetAllPoints();
                            for (int i = 0; i < poly.PointCount; i++)
                            {
                                Point3D p = poly[i];
                                double x = p.X, y = p.Y;

                                if (transFormat != null)
                                {
                                    (x, y) = Cartography.Transform(transFormat, x, y);
                                }
                                // x and y use default formatting and z three decimals. A string
                                // Tag is appended as is. An int Tag is replaced by 1 on every
                                // point but the last and 0 on the last, so a 3-point spline gets
                                // 1, 1, 0.
                                sw.Write("{0} {1} {2:F3}", x, y, p.Z);
                                if (p.Tag is string)
                                {
                                    sw.WriteLine($" {(string)p.Tag}");
                                }
                                else if (p.Tag is int)
                                {
                                    sw.WriteLine($" {(i < poly.PointCount - 1 ? 1 : 0)}");
                                }
                                else sw.WriteLine();
                            }
                        }
                    }
                }
                ret = true;
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            return ret;
        }

        /// <summary>
        /// Writes each spline as a name line (its own name, or 'Polyline n' counting splines from
        /// 1), then its points, then a '*' line that ImportFileP2D treats as the end of a run. The
        /// projection header and transform rule match ExportToFileXYZ.
        /// </summary>
        public bool ExportToFileP2D(string fileName, CoordinateSystem coordSys)
        {
            bool ret = false;
            ICoordinateTransformation transFormat = null;
            if (coordSys != null && coordSys != _coordSys)
            {
                CoordinateTransformationFactory ctf = new CoordinateTransformationFactory();
                transFormat = ctf.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            int cnt = 0;
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    if (coordSys != null)
                    {
                        sw.WriteLine("*Projection={0}", coordSys.WKT);
                    }

                    foreach (object obj in m_objects)
                    {
                        if (obj is Spline)
                        {
                            cnt++;
                            Spline sp = (Spline)obj;
                            Polyline3D poly = sp.GetAllPoints();
                            if (!string.IsNullOrWhiteSpace(poly.Name))
                                sw.WriteLine(poly.Name);
                            else
                                sw.WriteLine("Polyline {0}", cnt);
                            for (int i = 0; i < poly.PointCount; i++)
                            {
                                double x = poly[i].X, y = poly[i].Y;
                                if (transFormat != null)
                                {
                                    (x, y) = Cartography.Transform(transFormat, poly[i].X, poly[i].Y);
                                }
                                sw.WriteLine("{0} {1} {2:F3}", x, y, poly[i].Z);
                            }
                            sw.WriteLine("*");
                        }
                    }
                }
                ret = true;
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            return ret;
        }

        /// <summary>
        /// Writes a Projection header when a target system is given. Then, for each spline, it
        /// writes a name line (the spline's own name, or 'L' with a three-digit count, e.g. L003
        /// for the third), a '{count} 3' line and the points. onlyControl picks control points
        /// instead of all points, and ImportFileLDB reads this layout back.
        /// </summary>
        public bool ExportToFileLDB(string fileName, CoordinateSystem coordSys, bool onlyControl)
        {
            bool ret = false;
            ICoordinateTransformation transFormat = null;
            if (coordSys != null && coordSys != _coordSys)
            {
                CoordinateTransformationFactory ctf = new CoordinateTransformationFactory();
                transFormat = ctf.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            int cnt = 0;
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    if (coordSys != null)
                    {
                        sw.WriteLine("*Projection={0}", coordSys.WKT);
                    }
                    foreach (object obj in m_objects)
                    {
                        if (obj is Spline)
                        {
                            cnt++;
                            Spline sp = (Spline)obj;
                            Polyline3D poly = onlyControl ? sp.GetControlPoints() : sp.GetAllPoints();

                            if (!string.IsNullOrWhiteSpace(poly.Name))
                                sw.WriteLine(poly.Name);
                            else
                                sw.WriteLine(string.Format("L{0:D3}", cnt));

                            sw.WriteLine("{0} 3", poly.PointCount);
                            for (int i = 0; i < poly.PointCount; i++)
                            {
                                double x = poly[i].X, y = poly[i].Y;
                                if (transFormat != null)
                                {
                                    (x, y) = Cartography.Transform(transFormat, poly[i].X, poly[i].Y);
                                }
                                sw.WriteLine("{0} {1} {2:F3}", x, y, poly[i].Z);
                            }
                        }
                    }
                }
                ret = true;
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }

            return ret;
        }

        /// <summary>
        /// Writes each spline as a '{count},0' header followed by its points, with no projection
        /// line and no names.
        /// </summary>
        public bool ExportToFileBLN(string fileName, CoordinateSystem coordSys)
        {
            bool ret = false;
            ICoordinateTransformation transFormat = null;
            if (coordSys != null && coordSys != _coordSys)
            {
                CoordinateTransformationFactory ctf = new CoordinateTransformationFactory();
                transFormat = ctf.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    foreach (object obj in m_objects)
                    {
                        if (obj is Spline)
                        {
                            Spline sp = (Spline)obj;
                            Polyline3D poly = sp.GetAllPoints();

                            sw.WriteLine("{0},0", poly.PointCount);

                            for (int i = 0; i < poly.PointCount; i++)
                            {
                                double x = poly[i].X, y = poly[i].Y;
                                if (transFormat != null)
                                {
                                    (x, y) = Cartography.Transform(transFormat, poly[i].X, poly[i].Y);
                                }
                                sw.WriteLine("{0} {1} {2:F3}", x, y, poly[i].Z);
                            }
                        }
                    }
                }
                ret = true;
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            return ret;
        }

        /// <summary>
        /// Writes a MIF/MID pair next to filename, changing its extension for each file. The .mif
        /// holds the header, with the coordinate clause from Cartography.GetMapinfoCoordSys, and
        /// one Pline per spline with fixed-width x and y. The .mid holds one name per spline in the
        /// same order. Z values are not written.
        /// </summary>
        public bool ExportToFileMIF(string filename, CoordinateSystem coordSys)
        {
            bool ret = false;
            ICoordinateTransformation transFormat = null;
            if (coordSys != null && coordSys != _coordSys)
            {
                CoordinateTransformationFactory ctf = new CoordinateTransformationFactory();
                transFormat = ctf.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            string buf = Cartography.GetMapinfoCoordSys(coordSys);
            int cnt = 0, polyCount = 0;
            try
            {
                using (StreamWriter sw = new StreamWriter(System.IO.Path.ChangeExtension(filename, ".mid")))
                {
                    using (StreamWriter sw2 = new StreamWriter(System.IO.Path.ChangeExtension(filename, ".mif")))
                    {
                        sw2.WriteLine("Version 300");
                        sw2.WriteLine("Charset \"Neutral\"");
                        sw2.WriteLine("Delimiter \",\"");
                        sw2.WriteLine(buf);
                        sw2.WriteLine("Columns 1");
                        sw2.WriteLine("  Name Char(30)");
                        sw2.WriteLine();
                        sw2.WriteLine("Data");
                        foreach (object obj in m_objects)
                        {
                            if (obj is Spline)
                            {
                                polyCount++;
                                Spline sp = (Spline)obj;
                                Polyline3D poly = sp.GetAllPoints();
                                if (!string.IsNullOrWhiteSpace(poly.Name))
                                    sw.WriteLine(poly.Name);
                                else
                                    sw.WriteLine("L{0:D3}", polyCount);
                                sw2.WriteLine("Pline {0}", poly.PointCount);
                                for (int i = 0; i < poly.PointCount; i++)
                                {
                                    double x = poly[i].X, y = poly[i].Y;
                                    if (transFormat != null)
                                    {
                                        (x, y) = Cartography.Transform(transFormat, poly[i].X, poly[i].Y);
                                    }
                                    sw2.WriteLine("{0,15:F3} {1,15:F3}", x, y);
                                }
                                sw2.WriteLine("    Pen (2,2,43775)");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filename, ex, true);
            }
            ret = true;
            return ret;
        }

        /// <summary>
        /// The output is in WGS84. Projected layers are transformed, while a geographic or unset
        /// system is written untransformed. Header, polylines and footer text come from
        /// KeyHoleWriter, and the extension is forced to .kml.
        /// </summary>
        public bool ExportToFileKML(string filename)
        {
            bool ret = false;
            ICoordinateTransformation transFormat = null;
            GeographicCoordinateSystem coordSys = GeographicCoordinateSystem.WGS84;

            if (_coordSys != null && !(_coordSys is GeographicCoordinateSystem))
            {
                CoordinateTransformationFactory ctf = new CoordinateTransformationFactory();
                transFormat = ctf.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            try
            {
                using (StreamWriter sw = new StreamWriter(System.IO.Path.ChangeExtension(filename, ".kml")))
                {
                    sw.Write(KeyHoleWriter.Header(Name));

                    foreach (object obj in m_objects)
                    {
                        if (obj is Spline)
                        {
                            Spline sp = (Spline)obj;
                            Polyline3D poly = sp.GetAllPoints();
                            sw.Write(KeyHoleWriter.Polyline(poly, transFormat));
                        }
                    }
                    sw.Write(KeyHoleWriter.Footer());
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filename, ex, true);
            }
            ret = true;
            return ret;
        }

        /// <summary>
        /// Builds an XML document with one shared style whose line color comes from the layer pen
        /// at width 1. Each spline is added as a polyline pointing to that style, and KeyHoleWriter
        /// writes the document; its result is returned. Coordinates follow the same WGS84 rule as
        /// ExportToFileKML.
        /// </summary>
        public bool ExportToFileKMZ(string fileName)
        {
            bool ret = false;
            ICoordinateTransformation transFormat = null;
            GeographicCoordinateSystem coordSys = GeographicCoordinateSystem.WGS84;

            if (_coordSys != null && !(_coordSys is GeographicCoordinateSystem))
            {
                CoordinateTransformationFactory ctf = new CoordinateTransformationFactory();
                transFormat = ctf.CreateFromCoordinateSystems(_coordSys, coordSys);
            }

            string styleID = "LineStyle";
            XmlDocument doc = new XmlDocument();
            XmlElement root = KeyHoleWriter.CreateDocument(doc, Name);
            XmlElement node0 = KeyHoleWriter.CreateElement(doc, root, "Style");
            node0.SetAttribute("id", styleID);
            KeyHoleWriter.CreateLineStyle(doc, node0, LineStyle.Color, 1f);

            foreach (object obj in m_objects)
            {
                if (obj is Spline)
                {
                    Spline sp = (Spline)obj;
                    Polyline3D poly = sp.GetAllPoints();
                    KeyHoleWriter.CreatePolyline(doc, root, poly, transFormat, poly.Name, styleID);
                }
            }
            ret = KeyHoleWriter.WriteToFile(doc, fileName);
            return ret;
        }

        /// <summary>
        /// Writes each spline with at least two points as a 3D line feature with a 1-based ID
        /// attribute, numbered over the written features only. The header is built from the first
        /// feature, so a layer with no such spline raises an exception, which the catch reports
        /// before returning false. The .prj file takes coordSys's WKT, so a null coordSys also ends
        /// in the catch, after the shapefile has been written.
        /// </summary>
        public bool ExportToFileSHP_Lines(string fileName, CoordinateSystem coordSys)
        {
            ICoordinateTransformation transFormat = null;
            NetTopologySuite.Geometries.GeometryFactory gemFactory = new NetTopologySuite.Geometries.GeometryFactory();
            List<IFeature> list = new List<IFeature>();
            try
            {
                if (coordSys != null && coordSys != _coordSys)
                {
                    var ctf = new CoordinateTransformationFactory();
                    transFormat = ctf.CreateFromCoordinateSystems(_coordSys, coordSys);
                }
                foreach (object obj in m_objects)
                {
                    if (obj is Spline)
                    {
                        Spline spl = obj as Spline;
                        Polyline3D poly = spl.GetAllPoints();
                        System.Collections.Generic.List<CoordinateZ> coords = new List<CoordinateZ>();
                        for (int i = 0; i < poly.PointCount; i++)
                        {
                            Point3D p = poly[i];
                            double x = p.X, y = p.Y;
                            if (transFormat != null)
                            {
                                // The transform works on x and y in place; z is copied unchanged.
                                transFormat.MathTransform.Transform(ref x, ref y);
                            }
                            CoordinateZ c = new CoordinateZ(x, y, p.Z);
                            coords.Add(c);
                        }
                        if (coords.Count > 1)
                        {
                            var lineZ =
                                gemFactory.CreateLineString(
                                    coords.ToArray());
                            var attributesTable = new NetTopologySuite.Features.AttributesTable();
                            attributesTable.Add("ID", list.Count + 1);

                            var aFeature = new NetTopologySuite.Features.Feature(lineZ, attributesTable);
                            list.Add(aFeature);
                        }
                    }
                }

                var writer = new NetTopologySuite.IO.ShapefileDataWriter(fileName, gemFactory);
                writer.Header = ShapefileDataWriter.GetHeader(list[0], list.Count);
                writer.Write(list);

                File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), coordSys.WKT);

                return true;
            }
            catch (Exception exp)
            {
                ErrorHelpers.Instance.GenericErrorHandler(exp);
                return false;
            }
        }

        /// <summary>
        /// Writes a GeoJSON FeatureCollection by hand: one Feature per object, with its geometry
        /// taken from the spline's ToJSON and commas between features. There is no try/catch here,
        /// so write failures reach the caller.
        /// </summary>
        public bool ExportToFileJSON(string fileName, CoordinateSystem coordSys)
        {
            bool ret = false;

            using (var writer = new StreamWriter(Path.ChangeExtension(fileName, ".json")))
            {
                writer.Write(@"{""type"":""FeatureCollection"",""features"":[");

                for (int idx = 0; idx < m_objects.Count; ++idx)
                {
                    writer.Write(@"{""type"":""Feature"",""geometry"":");

                    if (m_objects[idx] is Spline)
                    {
                        Spline spl = (Spline)m_objects[idx];
                        Polyline3D poly = spl.GetAllPoints();
                        writer.Write(poly.ToJSON());
                    }
                    writer.Write("}");
                    if (idx < m_objects.Count - 1)
                    {
                        writer.Write(",");
                    }
                }
                writer.Write("]}");
            }

            ret = true;

            return ret;
        }

        /// <summary>
        /// Writes the splines as a BSON array named 'lines' and, when a pen is set, writes the pen
        /// under 'linestyle'. ReadData reads these field names back.
        /// </summary>
        public override void WriteData(IBsonWriter writer)
        {
            writer.WriteStartArray("lines");
            foreach (object o in Objects)
            {
                if (o is Spline)
                    BsonSerializer.Serialize(writer, (Spline)o);
            }
            writer.WriteEndArray();
            if (LineStyle != null) LineStyle.WritePen(writer, "linestyle");
        }

        /// <summary>
        /// Reads fields until the end of the document: name, type, a 16-byte binary id used as the
        /// GUID, the 'lines' array and the 'linestyle' pen. Splines go through Add, so their ends
        /// snap as they do on any insert.
        /// </summary>
        public override void ReadData(IBsonReader reader)
        {
            while (reader.ReadBsonType() != BsonType.EndOfDocument)
            {
                string fieldName = reader.ReadName();

                switch (reader.GetCurrentBsonType())
                {
                    case BsonType.String:
                        {
                            if (fieldName == "name")
                            {
                                Name = reader.ReadString();
                            }
                            break;
                        }
                    case BsonType.Int32:
                        {
                            if (fieldName == "type")
                            {
                                Type = (LayerType)reader.ReadInt32();
                            }
                            break;
                        }
                    case BsonType.Binary:
                        {
                            byte[] bt = reader.ReadBytes();
                            if (fieldName == "id" && bt.Length == 16) GUID = new Guid(bt);
                        }
                        break;
                    case BsonType.Array:
                        {
                            if (fieldName == "lines")
                            {
                                reader.ReadStartArray();
                                while (reader.ReadBsonType() != BsonType.EndOfDocument)
                                {
                                    Spline spl = BsonSerializer.Deserialize<Spline>(reader);
                                    Add(spl);
                                }
                                reader.ReadEndArray();
                            }
                            break;
                        }
                    case BsonType.Document:
                        {
                            if (fieldName == "linestyle")
                            {
                                // A missing pen is created black before its settings are read into
                                // it.
                                LineStyle = LineStyle ?? new Pen(Color.Black);
                                LineStyle.ReadPen(reader);
                            }
                            break;
                        }
                }

                // Anything the switch did not consume, such as unknown fields or known names with
                // another BSON type, is skipped here so that the loop stays aligned on the next
                // field.
                if (reader.State == BsonReaderState.Name)
                {
                    reader.SkipName();
                }

                if (reader.State == BsonReaderState.Value)
                {
                    reader.SkipValue();
                }
            }
        }

        /// <summary>
        /// Restarts the shared counter so that the next layer constructed gets ID 1.
        /// </summary>
        public static void ResetID()
        {
            m_id = 1;
        }

        #region IEnumerable Members

        /// <summary>
        /// Enumerates the layer's objects, whereas the indexer reaches the cached area collections.
        /// </summary>
        public IEnumerator<object> GetEnumerator()
        {
            return m_objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerable Members

        /// <summary>
        /// Reports the total object count, whether or not each object is a spline.
        /// </summary>
        public override string GetInfo()
        {
            return string.Format("Spline Layer:\nNumber of objects: {0}", m_objects.Count);
        }

        #region Data Serialization

        /// <summary>
        /// Writes the object count, then for each spline the value 7, its control count, and x, y
        /// and z of each control as doubles, 24 bytes per node. Only control points are stored.
        /// With saveSetting, the pen color as ARGB, the pen width and the name follow; LoadData
        /// must be called with the matching flag.
        /// </summary>
        public override void SaveData(System.IO.BinaryWriter writer, bool saveSetting)
        {
            int cntControls, cntPoints = Objects.Count;

            writer.Write(cntPoints);
            for (int i = 0; i < cntPoints; i++)
            {
                if (Objects[i] is Spline)
                {
                    var spl = (Spline)Objects[i];
                    writer.Write(7);
                    cntControls = spl.Controls.Count;
                    writer.Write(cntControls);
                    for (int j = 0; j < cntControls; ++j)
                    {
                        var pt = spl.Controls[j];
                        writer.Write(pt.X);
                        writer.Write(pt.Y);
                        writer.Write(pt.Z);
                    }
                }
            }
            if (saveSetting)
            {
                writer.Write(LineStyle.Color.ToArgb());
                writer.Write(LineStyle.Width);
                writer.Write(Name);
            }
        }

        /// <summary>
        /// Replaces the layer's content, so objects and bounds are cleared first. For each spline,
        /// the leading value is read without being checked, then the node count, then count × 24
        /// bytes in one read, decoded as three doubles per node at offsets 0, 8 and 16. Two nodes
        /// read 48 bytes, with the second node starting at byte 24.
        /// </summary>
        public override void LoadData(System.IO.BinaryReader reader, bool loadSetting)
        {
            byte[] bt;
            double x, y, z;
            int idx, cnt1;
            int cnt = reader.ReadInt32();
            Spline spl;

            Objects.Clear();
            this.Bounds.Reset();
            for (int i = 0; i < cnt; ++i)
            {
                idx = reader.ReadInt32();
                cnt1 = reader.ReadInt32();
                bt = reader.ReadBytes(cnt1 * 3 * 8);
                spl = new Spline();
                for (int j = 0; j < cnt1; ++j)
                {
                    x = BitConverter.ToDouble(bt, j * 24 + 0);
                    y = BitConverter.ToDouble(bt, j * 24 + 8);
                    z = BitConverter.ToDouble(bt, j * 24 + 16);
                    spl.Add(new Point3D(x, y, z));
                }
                // Add snaps the spline's ends and grows the bounds that were reset above.
                Add(spl);
            }

            // Settings are read in the order SaveData writes them: color, width, name.
            if (loadSetting)
            {
                LineStyle.Color = Color.FromArgb(reader.ReadInt32());
                LineStyle.Width = reader.ReadSingle();
                Name = reader.ReadString();
            }
            ReDraw();
        }

        #endregion Data Serialization

        /// <summary>
        /// Static ID counter shared by all SplineLayer instances. The constructor takes and
        /// advances it, ResetID sets it back to 1, and the Name setter replaces it with CheckID's
        /// result.
        /// </summary>
        protected static int m_id = 1;
    }
}
