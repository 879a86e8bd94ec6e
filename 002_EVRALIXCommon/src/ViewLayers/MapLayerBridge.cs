/*
 * Connects a viewer to the GL map renderer. Each viewer gets one GLMapRenderer on first use,
 * stored in its SurfaceRenderer and built with the single shared text rasterizer;
 * ReleaseSurfaceRenderer detaches it and disposes it. The render entry points take the viewer's
 * Camera2D and then either compose the scene through a supplied context factory or pass it to that
 * renderer. The geometry helpers turn camera view boxes, view quads and screen rectangles into
 * world bounds at the viewer's mid height, then pass them through a coordinate transformation. The
 * conversion helpers copy GDI+ bitmaps, pens, fonts and label styles into the engine's image
 * buffer and style records.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Rendering.OpenGL;
using EVRALIX.Visualization.Styles;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using TextAlign = EVRALIX.Visualization.Styles.TextAlign;
using OpenTK.GLControl;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using GL = OpenTK.Graphics.OpenGL.GL;
using StringName = OpenTK.Graphics.OpenGL.StringName;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Routes a viewer's drawing through the map rendering engine: owns the
    /// viewer's surface renderer and converts GDI+ styles and images to the
    /// engine's own types.
    /// </summary>
    public static class MapLayerBridge
    {
        /// <summary>
        /// Passed to every renderer that RendererFor creates, so all viewers share this one
        /// instance.
        /// </summary>
        internal static readonly GdiTextRasterizer TextRasterizer = new GdiTextRasterizer();

        /// <summary>
        /// The viewer's surface renderer, created on first use.
        /// </summary>
        internal static GLMapRenderer RendererFor(Viewer viewer)
        {
            // The renderer is cached on the viewer, so later calls return the same one until
            // ReleaseSurfaceRenderer clears it.
            GLMapRenderer renderer = viewer.SurfaceRenderer;
            if (renderer is not null)
                return renderer;

            // Diagnostics setup and GL info logging run only on the path that creates a new
            // renderer.
            GLFWDiagnostics.Install();
            LogSurfaceGLInfo();
            return viewer.SurfaceRenderer = new GLMapRenderer(TextRasterizer);
        }

        /// <summary>
        /// Logs the renderer, vendor and version strings of the current GL context. It returns
        /// without logging when the vendor string is null or empty, and it swallows any exception
        /// so that logging cannot stop renderer creation.
        /// </summary>
        private static void LogSurfaceGLInfo()
        {
            try
            {
                string vendor = GL.GetString(StringName.Vendor);
                if (string.IsNullOrEmpty(vendor))
                    return;
                GLFWDiagnostics.LogOnceIfChanged($"OpenGL: {GL.GetString(StringName.Renderer)} | {vendor} | version {GL.GetString(StringName.Version)}");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Detaches the viewer's surface renderer and deletes its GL resources
        /// when the surface's context can still be made current.
        /// </summary>
        public static void ReleaseSurfaceRenderer(Viewer viewer, GLControl surface)
        {
            GLMapRenderer renderer = viewer?.SurfaceRenderer;
            if (renderer is null)
                return;

            // Cleared before any context check, so every return path below leaves the viewer
            // without this renderer and the next RendererFor call builds a new one.
            viewer.SurfaceRenderer = null;
            if (surface is null || !surface.HasValidContext)
                return;

            // Dispose deletes GL names, which needs this surface's context to be current. If the
            // context cannot be made current, the error is logged and the renderer is dropped
            // without being disposed.
            if (!GLFWDiagnostics.TryMakeCurrent(surface, out string error))
            {
                GLFWDiagnostics.Log("OpenGL: surface context could not be made current at teardown, so its cached GL names were dropped rather than deleted (" + error + ")");
                return;
            }
            renderer.Dispose();
        }

        /// <summary>
        /// Returns 0 for a null viewer. Otherwise it may create the viewer's renderer as a side
        /// effect of querying the texture limit.
        /// </summary>
        public static int MaxTextureSize(Viewer viewer)
        {
            if (viewer != null)
                return RendererFor(viewer).MaxTextureSize;
            return 0;
        }

        /// <summary>
        /// Returns false without drawing when the viewer, the layer or the camera is missing, and
        /// true once Render has run.
        /// </summary>
        public static bool TryRender(Viewer viewer, MapLayer mapLayer)
        {
            if (viewer == null || mapLayer is null)
                return false;

            Camera2D camera = viewer.Camera2DForBridge();
            if (camera is null)
                return false;

            Render(viewer, camera, mapLayer);
            return true;
        }

        /// <summary>
        /// The visible box in world coordinates, at the viewer's mid height.
        /// </summary>
        public static Bounds ViewBoxWorld(Viewer viewer, ICoordinateTransformation trans)
        {
            Camera2D camera = viewer.Camera2DForBridge();
            // Without a camera, the viewer's own X/Y bounds are used as the visible box.
            Bounds2d box = camera is not null
                ? camera.ViewBoxWorld()
                : new Bounds2d(viewer.Bounds.Min.X, viewer.Bounds.Min.Y, viewer.Bounds.Max.X, viewer.Bounds.Max.Y);
            // Example: Min.Z 0 and Max.Z 100 give z = 50 for both corners.
            double z = 0.5 * (viewer.Bounds.Min.Z + viewer.Bounds.Max.Z);
            Bounds bounds = new Bounds(new Point3D(box.MinX, box.MinY, z), new Point3D(box.MaxX, box.MaxY, z));
            return bounds.Transform(trans);
        }

        /// <summary>
        /// The visible quadrilateral in world coordinates, which follows the
        /// camera's rotation rather than its bounding box.
        /// </summary>
        public static ViewRegion ViewRegionWorld(Viewer viewer, ICoordinateTransformation trans)
        {
            Camera2D camera = viewer.Camera2DForBridge();
            // With no camera, falls back to the axis-aligned box from ViewBoxWorld, which has
            // already applied trans.
            if (camera is null)
                return ViewRegion.FromBounds(ViewBoxWorld(viewer, trans));

            double z = 0.5 * (viewer.Bounds.Min.Z + viewer.Bounds.Max.Z);
            Vector3d[] quad = camera.ViewQuadWorld();
            Point3D[] corners = new Point3D[quad.Length];
            // Each corner is transformed on its own, so the quad keeps its shape and corner order
            // instead of being collapsed to a box. Z is the viewer's mid height and is not
            // transformed.
            for (int i = 0; i < quad.Length; i++)
            {
                (double x, double y) = Cartography.Transform(trans, quad[i].X, quad[i].Y);
                corners[i] = new Point3D(x, y, z);
            }
            return new ViewRegion(corners);
        }

        /// <summary>
        /// Applies the viewer's east and north exaggeration to the box's X and Y limits through
        /// Camera2D. The Z limits stay as new Bounds(box) sets them.
        /// </summary>
        public static Bounds ExaggeratedExtents(Viewer viewer, Bounds box)
        {
            Bounds2d extents = Camera2D.ExaggeratedExtents(
                new Bounds2d(box.Min.X, box.Min.Y, box.Max.X, box.Max.Y),
                viewer.EastExaggeration, viewer.NorthExaggeration);
            Bounds result = new Bounds(box);
            result.SetLimX(extents.MinX, extents.MaxX);
            result.SetLimY(extents.MinY, extents.MaxY);
            return result;
        }

        /// <summary>
        /// The world rectangle under a screen rectangle given by two corners.
        /// </summary>
        public static Bounds ScreenRectWorld(Viewer viewer, Point3D pt1, Point3D pt2, ICoordinateTransformation trans)
        {
            (double x1, double y1) = (pt1.X, pt1.Y);
            (double x2, double y2) = (pt2.X, pt2.Y);
            Camera2D camera = viewer.Camera2DForBridge();
            Bounds2d rect;
            // Without a camera, the two points are taken as world X/Y and only ordered into min
            // and max. For example, (5,9) and (2,1) give X 2..5 and Y 1..9.
            if (camera is null)
            {
                rect = new Bounds2d(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
            }
            else
            {
                Vector3d corner1 = new Vector3d(x1, y1, 0d);
                Vector3d corner2 = new Vector3d(x2, y2, 0d);
                // With a camera, ScreenRectToWorld converts the two screen corners, whose Z is set
                // to 0.
                rect = camera.ScreenRectToWorld(ref corner1, ref corner2);
            }
            double z = 0.5 * (viewer.Bounds.Min.Z + viewer.Bounds.Max.Z);
            // The rectangle is placed at the viewer's mid height before the transformation, as in
            // ViewBoxWorld.
            return new Bounds(new Point3D(rect.MinX, rect.MinY, z), new Point3D(rect.MaxX, rect.MaxY, z)).Transform(trans);
        }

        /// <summary>
        /// This overload passes no context factory, so the frame is drawn by the viewer's GL
        /// renderer.
        /// </summary>
        public static bool TryRenderFrame(Viewer viewer, MapScene scene, Color background)
        {
            return TryRenderFrame(viewer, scene, background, null);
        }

        internal static bool TryRenderFrame(Viewer viewer, MapScene scene, Color background,
                                            Func<IViewport, IRenderContext> contextFactory)
        {
            if (viewer == null || scene is null)
                return false;

            Camera2D camera = viewer.Camera2DForBridge();
            if (camera is null)
                return false;

            // Set before either branch, so both the factory path and the GL path draw with the
            // viewer's current camera.
            scene.Camera = camera;
            if (contextFactory != null)
            {
                // With a factory, the scene is composed through it and no GL renderer is created;
                // background is not used on this path.
                SceneComposer.Compose(scene, contextFactory);
                return true;
            }
            RendererFor(viewer).RenderFrame(scene, background);
            return true;
        }

        public static void RenderFrame(Viewer viewer, MapScene scene, Color background)
        {
            RenderFrame(viewer, scene, background, null);
        }

        /// <summary>
        /// Unlike TryRenderFrame, this does not set scene.Camera. The factory path runs even with a
        /// null viewer, while the GL path needs a viewer.
        /// </summary>
        internal static void RenderFrame(Viewer viewer, MapScene scene, Color background,
                                         Func<IViewport, IRenderContext> contextFactory)
        {
            if (scene is null)
                return;

            if (contextFactory != null)
            {
                SceneComposer.Compose(scene, contextFactory);
                return;
            }
            if (viewer == null)
                return;

            RendererFor(viewer).RenderFrame(scene, background);
        }

        /// <summary>
        /// Copies a bitmap into an RGBA image buffer.
        /// </summary>
        public static ImageBuffer ToImageBuffer(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            // Locking as Format32bppArgb gives 4 bytes per pixel in B,G,R,A memory order whatever
            // the bitmap's own format. Stride can exceed width*4, so each row is copied
            // separately.
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height),
                                              ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            ImageBuffer image = new ImageBuffer(width, height, (byte[])null);
            try
            {
                byte[] pixels = image.Pixels;
                byte[] row = new byte[width * 4];
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    // The output is tightly packed, with row y starting at y*width*4. For example,
                    // width 10 puts row 3 at byte 120.
                    int offset = y * width * 4;
                    //BGRA to RGBA
                    for (int x = 0; x < row.Length; x += 4)
                    {
                        pixels[offset + x] = row[x + 2];
                        pixels[offset + x + 1] = row[x + 1];
                        pixels[offset + x + 2] = row[x];
                        pixels[offset + x + 3] = row[x + 3];
                    }
                }
            }
            finally
            {
                // Unlocks even if the copy throws, so the bitmap is not left locked.
                bitmap.UnlockBits(data);
            }
            return image;
        }

        public static PenStyle ToPenStyle(this Pen pen)
        {
            if (pen is null)
                return new PenStyle(Color.Black, 1f, LineDash.Solid);

            // DashStyle values from Solid through DashDotDot are cast across directly, which
            // depends on LineDash sharing those numeric values. Custom and any other value become
            // Solid.
            LineDash dash = pen.DashStyle >= DashStyle.Solid && pen.DashStyle <= DashStyle.DashDotDot
                ? (LineDash)pen.DashStyle
                : LineDash.Solid;
            return new PenStyle(pen.Color, pen.Width, dash);
        }

        public static TextStyle ToTextStyle(LabelStyle style)
        {
            if (style?.Font is null)
                return new TextStyle(Color.Black, 13.3f, TextAlign.Center, 0f, null, TextFontStyle.Regular, default, default(PenStyle?), default, 0f, 0f);

            // Point sizes are converted to pixels at 96 DPI, so 10 pt gives 10*96/72 ≈ 13.33 px,
            // matching the 13.3 default. Pixel-unit fonts keep their size.
            float size = style.Font.Unit == GraphicsUnit.Pixel
                ? style.Font.Size
                : style.Font.SizeInPoints * 96f / 72f;

            // Align is read as a 3x3 grid index with row = Align/3 and column = Align%3. For
            // example, 5 gives row 1, column 2, which is MiddleRight. 4 (the middle cell) and any
            // value outside 0..8 fall through to Center.
            int column = style.Align % 3;
            int row = style.Align / 3;
            TextAlign align = (row, column) switch
            {
                (0, 0) => TextAlign.TopLeft,
                (0, 1) => TextAlign.TopCenter,
                (0, 2) => TextAlign.TopRight,
                (1, 0) => TextAlign.MiddleLeft,
                (1, 2) => TextAlign.MiddleRight,
                (2, 0) => TextAlign.BottomLeft,
                (2, 1) => TextAlign.BottomCenter,
                (2, 2) => TextAlign.BottomRight,
                _ => TextAlign.Center,
            };

            Pen outline = style.BoxOutline;
            // The box border is drawn only when it is visible and its outline pen exists, has
            // nonzero width, is not transparent and does not use a Custom dash style.
            bool boxVisible = style.IsBoxVisible
                && outline is not null
                && outline.Width > 0f
                && outline.Color != Color.Transparent
                && outline.DashStyle != DashStyle.Custom;

            // Built up through successive with-expressions. Each condition below leaves its field
            // at default when it is false.
            TextStyle text = new TextStyle(style.TextColor, size, align, 0f, null, TextFontStyle.Regular, default, default(PenStyle?), default, 0f, 0f);
            // The GDI+ font style is cast directly to TextFontStyle, which depends on the two
            // types having matching flag values.
            text = text with { FontFamily = style.Font.Name, FontStyle = (TextFontStyle)style.Font.Style };
            text = text with { BackgroundColor = style.IsBgFilled && style.FillColor != Color.Transparent
                ? style.FillColor
                : default };
            text = text with { BoxPen = boxVisible ? ToPenStyle(outline) : default(PenStyle?) };
            text = text with { OutlineColor = style.IsOutlined && style.TextOutline != Color.Transparent
                ? style.TextOutline
                : default };
            return text;
        }

        /// <summary>
        /// Uses the same pixel-size conversion as ToTextStyle(LabelStyle), but keeps the caller's
        /// color, center alignment and no box, background or outline.
        /// </summary>
        public static TextStyle ToTextStyle(this Font font, Color color)
        {
            if (font is null)
                return new TextStyle(color, 13.3f, TextAlign.Center, 0f, null, TextFontStyle.Regular, default, default(PenStyle?), default, 0f, 0f);

            float size = font.Unit == GraphicsUnit.Pixel
                ? font.Size
                : font.SizeInPoints * 96f / 72f;
            return new TextStyle(color, size, TextAlign.Center, 0f, null, TextFontStyle.Regular, default, default(PenStyle?), default, 0f, 0f)
            {
                FontFamily = font.Name,
                FontStyle = (TextFontStyle)font.Style
            };
        }

        /// <summary>
        /// The pass is disposed once the layer has drawn, including when mapLayer.Render throws.
        /// </summary>
        internal static void Render(Viewer viewer, IViewport camera, MapLayer mapLayer)
        {
            using (GLRenderPass pass = RendererFor(viewer).BeginPixelSpacePass(camera))
            {
                mapLayer.Render(pass.Context, camera);
            }
        }
    }
}
