/*
 * Appends selection and interaction highlights as shapes to a list the caller owns, converting
 * each layer's coordinates into the viewer's coordinate system first. Context carries the viewer,
 * its transformations, the current and multiple selection, the mouse state and in-progress points.
 * Bake runs the selected-object, multi-selection and zoom-band passes in that order.
 * BakeGridStrips, BakeSplines and BakeWorkingBand are separate entry points the caller invokes on
 * its own. Grids take colours and sizes from SelectionPalette, while other objects use fixed red
 * or black pens and dot sizes. BakeSelectedObject writes ctx.SelectedSpline, so the Context is
 * changed as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using Layer = EVRALIX.Common.ViewLayers.Layer;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;

namespace GridPlus
{
    public static class SelectionHighlightBaker
    {
        /// <summary>
        /// Used for both the single selected polyline and every polyline in an overlay
        /// multi-selection.
        /// </summary>
        private static readonly PenStyle OutlinePen =
            new PenStyle(Color.Red, 2f, LineDash.Solid);

        private static readonly PenStyle BandPen =
            new PenStyle(Color.Black, 1f, LineDash.Solid);

        /// <summary>
        /// All fields are filled by the caller except SelectedSpline, which BakeSelectedObject also
        /// writes back.
        /// </summary>
        public sealed class Context
        {
            public Viewer Viewer;
            public ICoordinateTransformation ToViewer;
            public ICoordinateTransformation FromViewer;

            public object Selected;
            public SelectedObject SelectedSpline;
            public Selection MultiSel;

            public MouseState State;
            public List<Point3D> Points;
            public Point3D WorkingPoint;

            /// <summary>
            /// Screen-space corners of an active drag. Null means no drag is in progress, and
            /// BakeZoomBand then draws nothing.
            /// </summary>
            public (Vector2d first, Vector2d last)? DragRectangle;
        }

        /// <summary>
        /// Any missing argument or viewer makes the call return silently without adding shapes.
        /// Otherwise, shapes are appended to the list in pass order.
        /// </summary>
        public static void Bake(
            List<ShapeSetLayer.Shape> shapes,
            Context ctx,
            Func<ICoordinateTransformation, SelectionShapeBridge.ToScene> sceneFactory)
        {
            if (shapes == null || ctx == null || sceneFactory == null || ctx.Viewer == null) return;

            BakeSelectedObject(shapes, ctx, sceneFactory);
            BakeMultiSelection(shapes, ctx, sceneFactory);
            BakeZoomBand(shapes, ctx);
        }

        public static void BakeGridStrips(List<ShapeSetLayer.Shape> shapes, Viewer viewer, object selected)
        {
            if (shapes == null || viewer == null) return;

            if (selected is GridBlock block)
            {
                block.Bake(shapes, Cartography.GetCoordTrans(block.Grid.CoordSys, viewer.CoordSys));
                return;
            }

            // The grid comes from the selection's layer when that is a CurvilinearGrid, otherwise
            // from the first node's own grid.
            if (selected is SelectedObject so && so.Type == ObjectType.Element
                && so.Objects != null && so.Objects.Length > 0
                && so.Objects[0] is GridNode node
                && (so.Layer as CurvilinearGrid ?? node.Grid) is CurvilinearGrid grid)
            {
                ICoordinateTransformation trans = Cartography.GetCoordTrans(grid.CoordSys, viewer.CoordSys);
                CasedPen pair = SelectionPalette.ForGrid(grid).BlockEdge;
                grid.BakeCellRing(shapes, node.I, node.J, trans, pair.Core, pair.Casing);
                return;
            }

            if (selected is GridNode n)
            {
                CurvilinearGrid grid2 = n.Grid;
                ICoordinateTransformation trans2 = Cartography.GetCoordTrans(grid2.CoordSys, viewer.CoordSys);
                SelectionPalette palette = SelectionPalette.ForGrid(grid2);
                grid2.BakeLineStripI(shapes, n.I, 0, grid2.NY - 1, trans2, palette.StripI.Core, palette.StripI.Casing);
                grid2.BakeLineStripJ(shapes, n.J, 0, grid2.NX - 1, trans2, palette.StripJ.Core, palette.StripJ.Casing);
            }
        }

        /// <summary>
        /// Draws the single selected spline, any splines in a spline-layer multi-selection, and the
        /// rubber band while a spline is being placed. Each step is checked independently, so
        /// several can add shapes in one call.
        /// </summary>
        public static void BakeSplines(List<ShapeSetLayer.Shape> shapes, Context ctx)
        {
            if (shapes == null || ctx == null || ctx.Viewer == null) return;

            if (ctx.Selected is SelectedObject so)
            {
                // The first object of the selection is taken as the spline or spline collection.
                if (so.Type == ObjectType.Spline)
                    ((Spline)so.Objects[0]).Bake(shapes, ToView(ctx.ToViewer), Color.Red, 2f, 6f);

                else if (so.Type == ObjectType.SplineCollection)
                    ((SplineCollection)so.Objects[0])?.Bake(shapes, ctx.ToViewer);
            }
            else if (ctx.Selected is Spline spline)
            {
                spline.Bake(shapes, ToView(ctx.ToViewer), Color.Red, 2f, 6f);
            }

            // Only multi-selections whose layer is a SplineLayer are drawn here, and objects that
            // are not Spline are skipped.
            if (ctx.MultiSel?.Objects != null && ctx.MultiSel.Layer is SplineLayer)
            {
                foreach (object obj in ctx.MultiSel.Objects)
                {
                    if (obj is Spline sp)
                        sp.Bake(shapes, ToView(ctx.ToViewer), Color.Red, 2f, 6f);
                }
            }

            if (ctx.State == MouseState.InstantiatingSpline)
            {
                Spline.BakeRubberBand(shapes, ctx.ToViewer, ctx.Points, ctx.WorkingPoint, Color.Red, 1f, 6f);
            }
        }

        /// <summary>
        /// Wraps a transformation as the two-coordinate-to-Vector3d callback that Spline.Bake
        /// takes, with z fixed at 0.
        /// </summary>
        private static Func<double, double, Vector3d> ToView(ICoordinateTransformation trans)
        {
            return (x, y) =>
            {
                (double xt, double yt) = Cartography.Transform(trans, x, y);
                return new Vector3d(xt, yt, 0.0);
            };
        }

        /// <summary>
        /// Dispatches on the selection's runtime type. Spline and GridBlock match an empty branch
        /// and add nothing here, since BakeSplines and BakeGridStrips draw them.
        /// </summary>
        private static void BakeSelectedObject(
            List<ShapeSetLayer.Shape> shapes,
            Context ctx,
            Func<ICoordinateTransformation, SelectionShapeBridge.ToScene> sceneFactory)
        {
            Viewer view = ctx.Viewer;
            if (ctx.Selected is SelectedObject so)
            {
                // Selecting a spline records it in SelectedSpline, and selecting a spline
                // collection clears it. Any other type leaves it unchanged.
                switch (so.Type)
                {
                    case ObjectType.Spline:
                        ctx.SelectedSpline = so;
                        break;
                    case ObjectType.SplineCollection:
                        ctx.SelectedSpline = null;
                        break;
                }
            }
            else if (ctx.Selected is Spline || ctx.Selected is GridBlock) { }
            else if (ctx.Selected is GridNode grid)
            {
                CurvilinearGrid layer = grid.Grid;
                ICoordinateTransformation fromLayer = Cartography.GetCoordTrans(layer.CoordSys, view.CoordSys);
                var scene = sceneFactory(fromLayer);
                Vector3d[] centers = { scene(grid.X, grid.Y, 0.0) };
                SelectionPalette palette = SelectionPalette.ForGrid(layer);
                CasedMark nodeDot = palette.NodeDot;
                // The casing dot is baked before the core dot at its own pixel size, so the core
                // follows the casing in the list.
                SelectionShapeBridge.BakeMarks(shapes, centers, nodeDot.Casing, nodeDot.CasingSizePx);
                SelectionShapeBridge.BakeMarks(shapes, centers, nodeDot.Core, nodeDot.CoreSizePx);
            }
            else if (ctx.Selected is Polyline3D line)
            {
                Layer layer = line.Parent;
                ICoordinateTransformation fromLayer = Cartography.GetCoordTrans(layer.CoordSys, view.CoordSys);
                SelectionShapeBridge.BakeOutline(shapes, line, sceneFactory(fromLayer), OutlinePen, Color.Red, 0f);
            }
            else if (ctx.Selected is Point3D pt)
            {
                // Unlike the other branches, a point uses ctx.ToViewer directly rather than a
                // transform built from a layer's coordinate system.
                var scene = sceneFactory(ctx.ToViewer);
                Vector3d[] centers = { scene(pt.X, pt.Y, 0.0) };
                SelectionShapeBridge.BakeMarks(shapes, centers, Color.Red, 10f);
            }
        }

        /// <summary>
        /// Holds two independent if-chains: grid or spline layer first, then scatter or overlay
        /// layer. A layer can match at most one branch in each chain. Only objects of the expected
        /// type are collected in each branch.
        /// </summary>
        private static void BakeMultiSelection(
            List<ShapeSetLayer.Shape> shapes,
            Context ctx,
            Func<ICoordinateTransformation, SelectionShapeBridge.ToScene> sceneFactory)
        {
            Selection multi = ctx.MultiSel;
            if (multi?.Objects == null) return;

            Viewer view = ctx.Viewer;

            if (multi.Layer is CurvilinearGrid grid)
            {
                var scene = sceneFactory(Cartography.GetCoordTrans(grid.CoordSys, view.CoordSys));
                List<Vector3d> centers = new List<Vector3d>();
                foreach (object obj in multi.Objects)
                {
                    if (obj is GridNode node)
                        centers.Add(scene(node.X, node.Y, 0.0));
                }

                SelectionPalette palette = SelectionPalette.ForGrid(grid);
                CasedMark multiDot = palette.MultiNode;
                SelectionShapeBridge.BakeMarks(shapes, centers, multiDot.Casing, multiDot.CasingSizePx);
                SelectionShapeBridge.BakeMarks(shapes, centers, multiDot.Core, multiDot.CoreSizePx);
            }
            else if (multi.Layer is SplineLayer splineLayer)
            {
                var scene = sceneFactory(Cartography.GetCoordTrans(splineLayer.CoordSys, view.CoordSys));
                List<Vector3d> centers = new List<Vector3d>();
                foreach (object obj in multi.Objects)
                {
                    if (obj is Point3D pt)
                        centers.Add(scene(pt.X, pt.Y, 0.0));
                }

                SelectionShapeBridge.BakeMarks(shapes, centers, Color.Red, 5f);
            }

            if (multi.Layer is ScatterLayer scatterLayer)
            {
                var scene = sceneFactory(Cartography.GetCoordTrans(scatterLayer.CoordSys, view.CoordSys));
                List<Vector3d> centers = new List<Vector3d>();
                foreach (object obj in multi.Objects)
                {
                    if (obj is Point3D pt)
                        centers.Add(scene(pt.X, pt.Y, 0.0));
                }

                SelectionShapeBridge.BakeMarks(shapes, centers, Color.Black, 3f);
            }
            else if (multi.Layer is OverlayLayer overlay)
            {
                var scene = sceneFactory(Cartography.GetCoordTrans(overlay.CoordSys, view.CoordSys));
                foreach (object obj in multi.Objects)
                {
                    if (obj is Polyline3D segments)
                        SelectionShapeBridge.BakeOutline(shapes, segments, scene, OutlinePen, Color.Red, 0f);
                }

                List<Vector3d> centers = new List<Vector3d>();
                foreach (object obj in multi.Objects)
                {
                    if (obj is Point3D pt)
                        centers.Add(scene(pt.X, pt.Y, 0.0));
                }

                SelectionShapeBridge.BakeMarks(shapes, centers, Color.Red, 5f);
            }
        }

        /// <summary>
        /// Not called from Bake, so the caller must invoke it itself. It draws only while a
        /// polyline is being placed.
        /// </summary>
        public static void BakeWorkingBand(List<ShapeSetLayer.Shape> shapes, Context ctx)
        {
            if (shapes == null || ctx == null || ctx.Viewer == null) return;
            if (ctx.State != MouseState.InstantiatingPolyline) return;

            Polyline3D.BakeRubberBand(
                shapes,
                ctx.ToViewer,
                ctx.Points,
                ctx.WorkingPoint,
                Color.Red,
                1f,
                6f);
        }

        /// <summary>
        /// The drag corners are mapped from screen to world through FromViewer, at a third argument
        /// of 0. BakeFrame then receives ToViewer along with the pen.
        /// </summary>
        private static void BakeZoomBand(List<ShapeSetLayer.Shape> shapes, Context ctx)
        {
            if (ctx.DragRectangle == null) return;

            (Vector2d first, Vector2d last) = ctx.DragRectangle.Value;
            Point3D p0 = ctx.Viewer.ScreenToWorld(new PointF((float)first.X, (float)first.Y), ctx.FromViewer, 0f);
            Point3D p1 = ctx.Viewer.ScreenToWorld(new PointF((float)last.X, (float)last.Y), ctx.FromViewer, 0f);
            CursorShapeBridge.BakeFrame(shapes, p0, p1, ctx.ToViewer, BandPen);
        }
    }
}
