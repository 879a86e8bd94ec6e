/*
 * Draws a grid's cell-index overlay in a map view: neighbour lines, per-cell index text and user
 * labels, all taken from the wrapped EE_CellIndices on each Render call. Render reads the grid,
 * display mode, skip steps and toggles from that object. It then draws lines, then index text,
 * then user labels. Every point goes through ToView, which applies the optional LayerToView
 * transform before drawing.
 */
using System;
using System.Drawing;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC
{
    public sealed class CellIndicesMapLayer : MapLayer
    {
        /// <summary>
        /// Must not be null, which the constructor enforces. It is read afresh on every Render, so
        /// changes to its settings show on the next frame.
        /// </summary>
        private readonly EE_CellIndices m_layer;

        public float LabelSizePx { get; set; } = 13.3f;

        public CellIndicesMapLayer(EE_CellIndices layer)
        {
            m_layer = layer ?? throw new ArgumentNullException(nameof(layer));
            Name = "Cell Indices";
            IsSelectable = false;
        }

        /// <summary>
        /// When null, ToView passes layer coordinates through unchanged.
        /// </summary>
        public EVRALIX.Visualization.Geometry.ICoordinateTransform2D? LayerToView { get; set; }

        public override void Render(IRenderContext ctx, IViewport view)
        {
            var grid = m_layer.BridgeGrid;
            if (grid is null) return;

            var mode = m_layer.DisplayMode;
            var skipI = m_layer.SkipI;
            var skipJ = m_layer.SkipJ;

            // A single two-point buffer on the stack is refilled for every segment, so no array is
            // allocated per line.
            Span<Vector3d> pts = stackalloc Vector3d[2];

            // Neighbor lines
            if (m_layer.ShowEast)
            {
                var pen = new PenStyle(Color.Red, 1f);
                foreach (var cell in grid.Cells)
                {
                    var east = cell.West;
                    if (east is null) continue;
                    pts[0] = ToView(cell.Xc, cell.Yc);
                    pts[1] = ToView(east.Xc, east.Yc);
                    ctx.DrawPolyline(pts, ref pen);
                }
            }
            // Draws a blue line from each cell centre to its south neighbour; cells without one
            // are skipped.
            if (m_layer.ShowSouth)
            {
                var pen = new PenStyle(Color.Blue, 1f);
                foreach (var cell in grid.Cells)
                {
                    var south = cell.South;
                    if (south is null) continue;
                    pts[0] = ToView(cell.Xc, cell.Yc);
                    pts[1] = ToView(south.Xc, south.Yc);
                    ctx.DrawPolyline(pts, ref pen);
                }
            }

            var textStyle = new TextStyle(m_layer.BridgeLabelColor, LabelSizePx);

            // Index text grid
            if (mode == CellIndices.ShowL)
            {
                // Steps by skip plus one. With SkipI = 2, columns 1, 4, 7 and so on are labelled;
                // with a skip of 0, every cell is labelled.
                for (int j = 1; j <= grid.JC; j += skipJ + 1)
                {
                    for (int i = 1; i <= grid.IC; i += skipI + 1)
                    {
                        int id = grid.Sub2Ind(i, j);
                        // Positions whose index is zero or below get no label.
                        if (id <= 0) continue;
                        var cell = grid.Cell(id);
                        ctx.DrawText($"{id + 1}", ToView(cell.Xc, cell.Yc), ref textStyle);
                    }
                }
            }
            else if (mode == CellIndices.ShowIJ)
            {
                for (int j = 1; j <= grid.JC; j += skipJ + 1)
                {
                    for (int i = 1; i <= grid.IC; i += skipI + 1)
                    {
                        int id = grid.Sub2Ind(i, j);
                        if (id <= 0) continue;
                        var cell = grid.Cell(id);
                        // Shows the cell's own column and row, not the loop counters.
                        ctx.DrawText($"{cell.Col},{cell.Row}", ToView(cell.Xc, cell.Yc), ref textStyle);
                    }
                }
            }

            // User labels
            var labels = m_layer.BridgeUserLabels;
            if (labels is not null)
            {
                foreach (TextLabel lab in labels)
                {
                    // The offset is added in layer coordinates, before the transform.
                    var p = ToView(lab.Position.X + lab.Offset.X, lab.Position.Y + lab.Offset.Y);
                    ctx.DrawText(lab.Text, p, ref textStyle);
                }
            }
        }

        private Vector3d ToView(double x, double y)
        {
            // Transform writes its result back into x and y. If LayerToView is null, the call is
            // skipped.
            LayerToView?.Transform(x, y, out x, out y);
            return new Vector3d(x, y, 0);
        }
    }
}
