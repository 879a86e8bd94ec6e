/*
 * Renders the 2D view's OpenGL content and handles polyline picking and editing in the view.
 * Layers come from the shared m_layers list and are drawn through m_viewer, with _toViewer for
 * world-to-screen transforms and _fromViewer for the reverse. Rasters draw from the start of the
 * list, while texts and vectors walk it from the end. The watermark is drawn last in DrawTexts,
 * and its texture is created on first use and cached in _watermarkTexId. Node moves take two
 * calls, and m_startdraw carries the state from the first call to the second.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Griding;
using EVRALIX.Common.OpenGL;
using static EVRALIX.Common.Utilities;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Interfaces;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using OpenTK.Graphics.OpenGL;
using System;
using System.Drawing;
using System.Windows.Forms;
using DrawMode = EVRALIX.Common.Enums.DrawMode;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater
    {
        public void DrawCursor()
        {
            // A polyline that is being drawn is shown only once it has at least two points.
            // Face is left out here because its case below draws the same polyline as smooth
            // lines.
            if (m_poly != null && m_poly.Points.Count > 1 && m_draw != DrawMode.None && m_draw != DrawMode.Face)
            {
                GL.Color3(Color.Black);
                m_poly.Draw(m_viewer, _toViewer, Color.Black, 1f, Color.Red, 4f);
            }

            // The measure line is drawn only in Measure mode once a measurement exists, and the
            // line width is put back to 1 so later drawing is not thickened.
            if (m_active_mode == MouseMode.Measure && m_hasMeasure)
            {
                GL.Color3(Color.Yellow);
                GL.LineWidth(3.0f);
                m_viewer.DrawLine(m_measureStart, m_measureEnd, _toViewer);
                GL.LineWidth(1.0f);
            }

            switch (m_draw)
            {
                case DrawMode.Line:
                    GL.Color3(Color.Black);
                    m_viewer.DrawLine(m_prev, m_current, _toViewer);
                    break;
                case DrawMode.Box:
                    GL.Color3(Color.Black);
                    // The rectangle is drawn with an identity modelview that is pushed and popped,
                    // so the current view transform is restored for whatever draws next.
                    GL.MatrixMode(MatrixMode.Modelview);
                    GL.PushMatrix();
                    GL.LoadIdentity();
                    m_viewer.DrawRectangle(m_prevdraw, m_currentdraw, Color.Black, _toViewer);
                    GL.PopMatrix();
                    break;
                case DrawMode.Polygon:
                    GL.Color3(Color.Black);
                    m_viewer.DrawOutline(m_poly, m_current, _toViewer);
                    break;
                // Markers are drawn at both ends, m_PtNE and the cursor, with a line between them.
                // The width of 2 set here is left in effect after this case.
                case DrawMode.Connection:
                    GL.Color3(Color.Red);
                    m_viewer.DrawPolygon(new Pen(Color.Red, 2), Brushes.Red, 1, 5, m_PtNE.X, m_PtNE.Y, _toViewer);
                    m_viewer.DrawPolygon(new Pen(Color.Red, 2), Brushes.Red, 1, 5, m_current.X, m_current.Y, _toViewer);
                    GL.LineWidth(2.0f);
                    m_viewer.DrawLine(m_PtNE, m_current, _toViewer);
                    break;
                case DrawMode.Face:
                    GL.Color3(Color.Black);
                    m_poly.DrawSmoothLines(m_viewer, _toViewer);
                    break;
                case DrawMode.Circle:
                    GL.Color3(Color.Black);
                    m_viewer.DrawCircle(m_prev, m_current, _toViewer);
                    break;
                case DrawMode.None:
                    break;
                default:
                    break;
            }
        }

        public void DrawSelection(bool isGridEditing)
        {
            // The selection glyphs are drawn by the scene's selection layers.
            SyncSelection();
        }

        /// <summary>
        /// Layers are drawn from index 0 upward, the opposite direction to DrawTexts and
        /// DrawVectors. Only GeoImageLayer and RasterLayer entries are drawn here.
        /// </summary>
        public void DrawRasters()
        {
            for (int k = 0; k < m_layers.Count; k++)
            {
                if (m_layers[k] is GeoImageLayer)
                {
                    (m_layers[k] as GeoImageLayer).Draw(m_viewer);
                }
                else if (m_layers[k] is RasterLayer)
                {
                    (m_layers[k] as RasterLayer).Draw(m_viewer);
                }
            }
        }

        public void DrawTexts()
        {
            // Labels are drawn from the last layer back to the first. The viewer's 2D text and
            // then the watermark follow, so the watermark is drawn after every label.
            for (int k = m_layers.Count - 1; k >= 0; k--)
            {
                object layer = m_layers[k];

                if (layer is LabelLayer)
                {
                    (layer as LabelLayer).Draw(m_viewer);
                }
            }

            m_viewer.DrawText2DH(_toViewer);
            DrawWatermarkOverlay();
        }

        /// <summary>
        /// Draws the watermark overlay on top of the visible data extent.
        /// </summary>
        private void DrawWatermarkOverlay()
        {
            // Texture creation needs a live GL context, so nothing is done before the control has
            // loaded or when there is no bitmap.
            if (_watermarkBmp == null || !m_GlLoaded) return;

            // A negative id means no texture exists yet. When creation fails it stays at -1, so
            // the next call tries again.
            if (_watermarkTexId < 0)
                _watermarkTexId = CreateWatermarkTexture(_watermarkBmp);

            if (_watermarkTexId < 0) return;

            int w = m_viewer.Viewport.Width;
            int h = m_viewer.Viewport.Height;

            // Compute visible data bounds in screen pixels
            var corners = new[]
            {
                new Point3D(m_bounds.Min.X, m_bounds.Min.Y, 0),
                new Point3D(m_bounds.Max.X, m_bounds.Min.Y, 0),
                new Point3D(m_bounds.Min.X, m_bounds.Max.Y, 0),
                new Point3D(m_bounds.Max.X, m_bounds.Max.Y, 0)
            };

            // The four corners of m_bounds are projected to screen space, and their min and max
            // give the data's screen bounding box. Starting at MaxValue and MinValue lets the
            // first corner set both ends.
            float sMinX = float.MaxValue, sMaxX = float.MinValue;
            float sMinY = float.MaxValue, sMaxY = float.MinValue;
            foreach (Point3D c in corners)
            {
                PointF pf = m_viewer.WorldToScreen(c, _toViewer);
                if (pf.X < sMinX) sMinX = pf.X;
                if (pf.X > sMaxX) sMaxX = pf.X;
                if (pf.Y < sMinY) sMinY = pf.Y;
                if (pf.Y > sMaxY) sMaxY = pf.Y;
            }

            // Clip the data extent to the viewport
            float dataLeft   = Math.Max(0f, sMinX);
            float dataTop    = Math.Max(0f, sMinY);          // screen Y increases downward
            float dataRight  = Math.Min(w, sMaxX);
            float dataBottom = Math.Min(h, sMaxY);

            // If data is not on screen, fall back to viewport center
            float cx = (dataLeft < dataRight && dataTop < dataBottom)
                ? (dataLeft + dataRight) * 0.5f
                : w * 0.5f;
            float cy = (dataLeft < dataRight && dataTop < dataBottom)
                ? h - (dataBottom + dataTop) * 0.5f   // GL Y = h - screenY; we use data-center
                : h * 0.5f;

            // Keep aspect ratio: scale so the logo occupies 10% of viewport width
            float texW = _watermarkBmp.Width;
            float texH = _watermarkBmp.Height;
            // Width drives the scale and height follows it, which keeps the aspect ratio. For
            // example, an 800-pixel viewport and a 200x100 bitmap give drawScale=80/200=0.4, so
            // halfW=40, halfH=20 and the logo is 80x40 pixels.
            float drawScale = w * 0.1f / texW;
            float halfW = texW * drawScale * 0.5f;
            float halfH = texH * drawScale * 0.5f;

            // The projection is a pixel-unit orthographic one with its origin at the bottom-left,
            // matching cx and cy. Both matrices are pushed so the world view is restored
            // afterwards.
            GL.MatrixMode(MatrixMode.Projection);
            GL.PushMatrix();
            GL.LoadIdentity();
            GL.Ortho(0, w, 0, h, -1, 1);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.LoadIdentity();

            // Alpha blending lets transparent parts of the logo show the data beneath. White
            // colour leaves the texels unchanged under GL's default modulate mode.
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, _watermarkTexId);
            GL.Color4(1f, 1f, 1f, 1f);

            GL.Begin(PrimitiveType.Quads);
                // The bitmap's top row is uploaded first and so sits at t=0. Giving the bottom
                // vertices t=1 keeps the logo upright.
                GL.TexCoord2(0f, 1f); GL.Vertex2(cx - halfW, cy - halfH);
                GL.TexCoord2(1f, 1f); GL.Vertex2(cx + halfW, cy - halfH);
                GL.TexCoord2(1f, 0f); GL.Vertex2(cx + halfW, cy + halfH);
                GL.TexCoord2(0f, 0f); GL.Vertex2(cx - halfW, cy + halfH);
            GL.End();

            // State is unwound in reverse order: texturing and blending are switched off and both
            // matrices popped, ending in Modelview mode as the rest of the drawing expects.
            GL.Disable(EnableCap.Texture2D);
            GL.Disable(EnableCap.Blend);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Projection);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
        }

        /// <summary>
        /// Creates an OpenGL texture from a Bitmap.
        /// </summary>
        private int CreateWatermarkTexture(Bitmap bmp)
        {
            // Any exception during creation returns -1, which DrawWatermarkOverlay treats as no
            // texture.
            try
            {
                int texId = GL.GenTexture();
                GL.BindTexture(TextureTarget.Texture2D, texId);

                // No mipmaps are generated, so the minifying filter must be a non-mipmap one such
                // as Linear for the texture to be usable.
                GL.TexParameter(TextureTarget.Texture2D,
                    TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
                GL.TexParameter(TextureTarget.Texture2D,
                    TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);

                // Convert to ARGB for GL
                using (Bitmap argb = new Bitmap(bmp.Width, bmp.Height,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(argb))
                        g.DrawImage(bmp, 0, 0);

                    var data = argb.LockBits(
                        new Rectangle(0, 0, argb.Width, argb.Height),
                        System.Drawing.Imaging.ImageLockMode.ReadOnly,
                        System.Drawing.Imaging.PixelFormat.Format32bppArgb);

#pragma warning disable CA1416
                    GL.TexImage2D(TextureTarget.Texture2D, 0,
                        PixelInternalFormat.Rgba,
                        data.Width, data.Height, 0,
                        OpenTK.Graphics.OpenGL.PixelFormat.Bgra,
                        PixelType.UnsignedByte,
                        data.Scan0);
#pragma warning restore CA1416

                    // The bits are unlocked after the upload has read from Scan0 and before the
                    // bitmap is disposed at the end of the using block.
                    argb.UnlockBits(data);
                }

                return texId;
            }
            catch
            {
                return -1;
            }
        }

        public void DrawWeightingStations()
        {
            // The station labels are drawn by the scene's station layer.
            SyncWeightingStations();
        }

        /// <summary>
        /// Converts a scale to pixels using the screen's vertical DPI. For example, 96 dpi gives
        /// 37.795 pixels per centimetre, and a scale of 10 gives 100*37.795/10 = 377.95. A scale of
        /// 0 gives infinity, because this is floating-point division.
        /// </summary>
        private double VectorScale(float scale)
        {
            using (Graphics g = this.CreateGraphics())
            {
                double pixelPerInch = g.DpiY;
                double pixelPerCentimeter = pixelPerInch / 2.54;
                double vectorScale = 100.0 * pixelPerCentimeter / scale;
                return vectorScale;
            }
        }

        public void DrawVectors()
        {
            // Layers are drawn from last to first, and the first matching type test wins.
            // TileLayer entries are skipped, and only the generic Layer branch is set to the time
            // control's value before drawing.
            for (int i = m_layers.Count - 1; i >= 0; i--)
            {
                object ob = m_layers[i];

                if (ob is TileLayer)
                {
                    // do nothing
                }
                else if (ob is CVL_Grid)
                {
                    (ob as CVL_Grid).Draw(m_viewer);
                }
                else if (ob is OverlayLayer)
                {
                    (ob as OverlayLayer).Draw(m_viewer);
                }
                else if (ob is EFDC.LPTLayer)
                {
                    (ob as EFDC.LPTLayer).Draw(m_viewer);
                }
                else if (ob is EFDC.EE_Surface)
                {
                    (ob as EFDC.EE_Surface).Draw(m_viewer);
                }
                else if (ob is EFDC_Layer)
                {
                    (ob as EFDC_Layer).Draw(m_viewer);
                }
                else if (m_layers[i] is GeoImageLayer)
                {
                    (m_layers[i] as GeoImageLayer).Draw(m_viewer);
                }
                else if (m_layers[i] is RasterLayer)
                {
                    (m_layers[i] as RasterLayer).Draw(m_viewer);
                }
                else if (ob is Layer)
                {
                    (ob as Layer).SetTime(timeControl1.Value);
                    (ob as Layer).Draw(m_viewer);
                }
            }
        }

        /// <summary>
        /// The layer's events are hooked up and it is given the model coordinate system before it
        /// is added. Invalidating the GL control makes the new layer appear on the next repaint.
        /// </summary>
        public void LoadPolylines(string filename)
        {
            OverlayLayer layer = new OverlayLayer();
            layer.ReadFromFile(filename, true);
            layer.IsShowMarkers = false;
            layer.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
            layer.PropertiesChanged += new EventHandler(PropertiesChanged);
            layer.SetCoordSys(_modelCoordSys, false);
            m_layers.AddLayer(layer, true, true);
            glControl1.Invalidate();
        }

        private void CreateNewPolylineAt(Point3D pt)
        {
            foreach (object layer in m_layers.Layers)
            {
                if (layer is OverlayLayer && (layer as OverlayLayer).IsEditable)
                {
                    // The selection tolerance m_sel_tol is turned into a world distance through
                    // _fromViewer, so picking uses the same screen distance at any zoom.
                    object ob = (layer as OverlayLayer).GetLineAt(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
                    if (ob is Polyline3D)
                    {
                        // The loop does not stop at a hit, so the last editable overlay with a
                        // line under the point sets m_poly. With no hit, m_poly keeps its previous
                        // value.
                        m_poly = new Polyline3D(ob as Polyline3D);
                        m_poly.IsEditable = true;
                    }
                }
            }
        }

        private void MovePolylineNodeAt(Point3D pt)
        {
            // The first call, with m_startdraw false, picks the node under the point. The next
            // call writes the edited polyline back to the overlays.
            if (!m_startdraw)
            {
                foreach (object layer in m_layers.Layers)
                {
                    if (layer is OverlayLayer)
                    {
                        OverlayLayer overlay = layer as OverlayLayer;
                        if (overlay.IsEditable)
                        {
                            object ob = (layer as OverlayLayer).GetLineAt(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
                            if (ob is Polyline3D)
                            {
                                m_poly = new Polyline3D(ob as Polyline3D);
                                // The copy takes its interpolation type from the overlay, so
                                // smooth overlays are edited as smooth curves.
                                m_poly.Type = overlay.IsSmooth ? PolylineType.Smooth : PolylineType.Linear;
                                Point3D p = m_poly.GetPointAt(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
                                // The break leaves the layer loop at the first overlay whose line
                                // has a node within tolerance. Hitting a line but missing its
                                // nodes clears the selection instead.
                                if (p != null)
                                {
                                    m_movingObject = p;
                                    m_startdraw = true;
                                    m_view_changed = true;
                                    break;
                                }
                                else
                                {
                                    m_selection.Clear(false);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (object layer in m_layers.Layers)
                {
                    if (layer is OverlayLayer)
                    {
                        OverlayLayer overlay = layer as OverlayLayer;
                        if (overlay.IsEditable)
                        {
                            // The edited m_poly is passed to ReplaceSelected on every editable
                            // overlay, not only the one it was picked from. The flags are then
                            // reset so the next call picks again.
                            overlay.ReplaceSelected(m_poly);
                            m_startdraw = false;
                            m_view_changed = false;
                            glControl1.Invalidate();
                        }
                    }
                }
            }
        }

    }
}
