using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using DrawingPen = System.Drawing.Pen;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Map layer that renders a <see cref="EVRALIX.EFDC.GridLayer"/> —
    /// the active model's grid cell rings, domain outlines and cell-connection
    /// runs. The layer's styling lives on <c>GridLayer</c> itself.
    /// </summary>
    /// <remarks>
    /// Coordinates are laid into the view SRS through
    /// <see cref="LayerToView"/>, a transform from the model's layer coordinates
    /// to the view.
    /// </remarks>
    public sealed class GridMapLayer : MapLayer
    {
        private readonly GridLayer m_layer;

        public GridMapLayer(GridLayer layer)
        {
            // A null layer fails here rather than in Render, so Render can use m_layer without
            // checking it.
            m_layer = layer ?? throw new ArgumentNullException(nameof(layer));
            Name = "Model Grid";
            IsSelectable = false;
        }

        /// <summary>The layer-coordinate to view-SRS transform; identity when unset.</summary>
        public ICoordinateTransform2D LayerToView { get; set; }

        public override void Render(IRenderContext ctx, IViewport view)
        {
            // With no model or no grid the layer draws nothing instead of failing.
            Grid grid = m_layer.Model?.Grid;
            if (grid == null)
                return;

            if (m_layer.ShowGrid && Draws(m_layer.GridLine))
                RenderCellRings(ctx, grid, m_layer.UseCorners, MapLayerBridge.ToPenStyle(m_layer.GridLine));

            var outlines = m_layer.Outlines;
            if (m_layer.ShowOutline && Draws(m_layer.GridOutline) && outlines != null)
                RenderOutlines(ctx, outlines, MapLayerBridge.ToPenStyle(m_layer.GridOutline));

            if (m_layer.ShowEast)
                RenderConnectionRuns(ctx, grid, MapLayerBridge.ToPenStyle(m_layer.EastLine), alongRows: true);

            if (m_layer.ShowSouth)
                RenderConnectionRuns(ctx, grid, MapLayerBridge.ToPenStyle(m_layer.SouthLine), alongRows: false);
        }

        /// <summary>
        /// A pen draws only if it is not transparent and its dash style is not Custom.
        /// </summary>
        private static bool Draws(DrawingPen pen) =>
            pen.Color != System.Drawing.Color.Transparent &&
            pen.DashStyle != DashStyle.Custom;                // Custom is the "no line" marker

        /// <summary>Each plotted cell's closed corner (or centre) ring.</summary>
        private void RenderCellRings(IRenderContext ctx, Grid grid, bool useCorners, PenStyle pen)
        {
            // One list is reused for every cell and cleared each time. The span from
            // CollectionsMarshal.AsSpan views the list's backing array, so the list must not
            // change until DrawPolyline returns.
            var ring = new List<Vector3d>(8);
            foreach (Cell cell in grid.Cells)
            {
                if (!cell.IsPlotted)
                    continue;

                var points = cell.GetPoints(useCorners);
                ring.Clear();
                for (int i = 0; i < points.Count; i++)
                    ring.Add(ToView(points[i].X, points[i].Y));
                ctx.DrawPolyline(ring.ToArray(), ref pen);
            }
        }

        /// <summary>Each domain outline, closed where the outline is closed.</summary>
        private void RenderOutlines(IRenderContext ctx, List<Polyline3D> outlines, PenStyle pen)
        {
            var run = new List<Vector3d>();
            foreach (Polyline3D outline in outlines)
            {
                if (outline.PointCount < 2)
                    continue;
                // Open polylines with more than two points are skipped. Only polygons and
                // two-point lines are drawn.
                if (!outline.IsClosed && outline.PointCount != 2)  // the single-line case
                    continue;

                run.Clear();
                for (int i = 0; i < outline.PointCount; i++)
                {
                    Point3D p = outline[i];
                    run.Add(ToView(p.X, p.Y));
                }
                // Repeating the first point makes the drawn polyline shut the ring.
                if (outline.IsClosed)
                {
                    Point3D first = outline[0];
                    run.Add(ToView(first.X, first.Y));
                }
                ctx.DrawPolyline(run.ToArray(), ref pen);
            }
        }

        /// <summary>
        /// Cell-to-cell connection runs — the east or north segments between cell
        /// centres, drawn where a cell connects onward and broken where it does not.
        /// </summary>
        private void RenderConnectionRuns(IRenderContext ctx, Grid grid, PenStyle pen, bool alongRows)
        {
            var run = new List<Vector3d>();

            // Along rows, each row is walked across its columns following East links. Otherwise
            // each column is walked following North links.
            int outer    = alongRows ? grid.JC : grid.IC;   // the rows / columns being walked
            int inner    = alongRows ? grid.IC : grid.JC;

            // Indices are 1-based. l runs up to outer inclusive, and m runs up to inner inclusive.
            for (int l = 1; l <= outer; l++)
            {
                run.Clear();
                for (int m = 1; m <= inner; m++)
                {
                    Cell cell = alongRows ? grid.Cell(m, l) : grid.Cell(l, m);
                    // A missing cell ends any open run at that point.
                    if (cell == null)
                    {
                        Flush(ctx, run, pen);
                        continue;
                    }

                    Cell next = alongRows ? cell.East : cell.North;   // the cell it connects to
                    // A run starts only at a cell that links onward. The first cell without a link
                    // is added as the run's last point and then flushed. For example, A→B→C where
                    // C has no East link gives one 3-point run.
                    if (run.Count > 0)
                    {
                        run.Add(ToView(cell.Xc, cell.Yc));            // extend the open run
                        if (next == null)
                            Flush(ctx, run, pen);                     // …and close it at a break
                    }
                    else if (next != null)
                    {
                        run.Add(ToView(cell.Xc, cell.Yc));            // start a new run
                    }
                }
                // Draw any run still open at the end of the row or column.
                Flush(ctx, run, pen);
            }
        }

        private static void Flush(IRenderContext ctx, List<Vector3d> run, PenStyle pen)
        {
            // A single point is not a segment, so one-point runs are dropped. The list is cleared
            // either way.
            if (run.Count > 1)
                ctx.DrawPolyline(run.ToArray(), ref pen);
            run.Clear();
        }

        /// <summary>Model coordinates to view SRS through <see cref="LayerToView"/> — flat in z.</summary>
        private Vector3d ToView(double x, double y)
        {
            // When LayerToView is null, x and y pass through unchanged.
            LayerToView?.Transform(x, y, out x, out y);
            return new Vector3d(x, y, 0);
        }
    }
}
