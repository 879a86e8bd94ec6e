using System;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;

namespace EVRALIX.EFDC;

/// <summary>
/// Cell-centered 2D vector overlay for a <see cref="EE_Vector2D"/> layer.
/// Each arrow is drawn through VectorGlyphBridge.
///
/// Reads from layer properties:
///   - Values (float[][] of {value, vx, vy} per cell, 0-based ID-1 indexing
///     when VelMapOpt == 0; bridge-map point order when VelMapOpt &gt; 0)
///   - LineStyle, ColorRamp, UseRamp (color/width)
///   - Position, HeadLength, HeadWidth, FilledHead, isFixedLegth (arrow geometry)
///   - SkipI / SkipJ (sub-sampling, only applies to the grid path)
///   - Scale (screen-px length used for the arrows)
///   - Model.Grid (grid cell X/Y + IsPlotted, used for the grid path)
///   - BridgeVelMap (Layer of Polyline3D, used when VelMapOpt &gt; 0)
///   - LayerToView (transform applied to layer coords for screen position)
/// </summary>
public sealed class Vector2DMapLayer : MapLayer
{
    private readonly EE_Vector2D m_layer;

    public Vector2DMapLayer(EE_Vector2D layer)
    {
        m_layer = layer ?? throw new ArgumentNullException(nameof(layer));
        Name = "Vectors2D";
        IsSelectable = false;
    }

    public ICoordinateTransform2D LayerToView { get; set; }
    public ICoordinateTransform2D ViewToLayer { get; set; }

    public override void Render(IRenderContext ctx, IViewport view)
    {
        float[][] values = m_layer.Values;
        if (values == null) return;

        // Computed once per render so every arrow in this view shares one pixel-to-layer factor.
        double scale = ArrowScale(view);       // view-screen px → layer length

        System.Drawing.Pen origPen = m_layer.LineStyle;
        // A zero width turns off drawLine, but the pen still gets width 1.
        bool drawLine = origPen.Width > 0f;
        float lineWidth = origPen.Width > 0f ? origPen.Width : 1f;
        ColorRamp ramp = m_layer.ColorRamp;
        // A ramp needs at least two stops to interpolate; otherwise the pen colour is used.
        bool useRamp = ramp != null && ramp.Count > 1 && m_layer.UseRamp;
        System.Drawing.Color color = origPen.Color;

        if (m_layer.VelMapOpt > 0 && m_layer.BridgeVelMap != null)
        {
            // One running index across all polylines, so values must follow the map's point order
            // over every polyline. A null entry still uses up its slot.
            int idx = 0;
            foreach (object obj in m_layer.BridgeVelMap.Objects)
            {
                if (obj is not Polyline3D poly) continue;
                foreach (Point3D pt in poly.Points)
                {
                    // Returning here, not breaking, ends every remaining polyline once the values
                    // run out.
                    if (idx >= values.Length) return;
                    float[] entry = values[idx++];
                    if (entry == null) continue;

                    if (useRamp) color = ramp.Interpolate(entry[0], false);
                    EmitArrow(ctx, pt.X, pt.Y, entry[1], entry[2], scale, color, lineWidth, drawLine);
                }
            }
        }
        else
        {
            Grid grid = m_layer.Model?.Grid;
            if (grid == null) return;
            // The stride is Skip + 1 and the loop starts at that stride, not at 1. SkipI = 2
            // visits i = 3, 6, 9; Skip 0 visits every cell.
            for (int j = m_layer.SkipJ + 1; j <= grid.JC; j += m_layer.SkipJ + 1)
            {
                for (int i = m_layer.SkipI + 1; i <= grid.IC; i += m_layer.SkipI + 1)
                {
                    Cell cell = grid.Cell(i, j);
                    if (cell == null || !cell.IsPlotted) continue;
                    // Cell IDs are 1-based; values are 0-based.
                    int idx = cell.ID - 1;
                    if (idx < 0 || idx >= values.Length || values[idx] == null) continue;
                    float[] entry = values[idx];

                    if (useRamp) color = ramp.Interpolate(entry[0], false);
                    EmitArrow(ctx, cell.Xc, cell.Yc, entry[1], entry[2], scale, color, lineWidth, drawLine);
                }
            }
        }
    }

    /// <summary>
    /// Compute the arrow's layer-space (vx, vy) and forward to
    /// VectorGlyphBridge.Draw, which applies LayerToView and draws the glyph.
    /// </summary>
    private void EmitArrow(IRenderContext ctx, double x, double y,
                           float vxData, float vyData,
                           double scale, System.Drawing.Color color,
                           float lineWidth, bool drawLine)
    {
        double vx, vy;
        if (m_layer.isFixedLegth)
        {
            // Only the direction is kept, so every arrow gets the full Scale length. A zero vector
            // gives Atan2(0, 0) = 0 and points along +X.
            double angle = Math.Atan2(vyData, vxData);
            vx = scale * Math.Cos(angle);
            vy = scale * Math.Sin(angle);
        }
        else
        {
            // Length follows speed. With Scale 20 px, a speed of 0.5 gives a 10 px arrow.
            vx = scale * vxData;
            vy = scale * vyData;
        }

        PenStyle pen = new PenStyle(color, lineWidth, LineDash.Solid);
        VectorGlyphBridge.Draw(ctx, x, y,
            vx, vy,
            m_layer.Position, m_layer.HeadLength, m_layer.HeadWidth, m_layer.FilledHead,
            drawLine, pen, LayerToView, 0.0);
    }

    /// <summary>
    /// Compute the layer-space length of layer.Scale (a view-screen pixel
    /// count), measured along the screen-X direction from the view center.
    /// </summary>
    private double ArrowScale(IViewport view)
    {
        double cx = view.WidthPx / 2.0;
        double cy = view.HeightPx / 2.0;
        Vector3d w0 = view.ScreenToWorld(new Vector2d(cx, cy));
        Vector3d w1 = view.ScreenToWorld(new Vector2d(cx + m_layer.Scale, cy));

        double x0 = w0.X, y0 = w0.Y;
        double x1 = w1.X, y1 = w1.Y;
        // With no ViewToLayer, world coordinates are taken as layer coordinates.
        ViewToLayer?.Transform(x0, y0, out x0, out y0);
        ViewToLayer?.Transform(x1, y1, out x1, out y1);
        double dx = x1 - x0, dy = y1 - y0;
        // Taking the distance, not dx alone, keeps the length right if the view-to-layer transform
        // rotates.
        return Math.Sqrt(dx * dx + dy * dy);
    }
}
