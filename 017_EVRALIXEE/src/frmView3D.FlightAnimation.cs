/*
 * Draws the watermark overlay, bakes the selection highlight, turns the view to face a flight
 * path's first leg, and plays flight animations that move the 3D camera along a path. The
 * watermark is a screen-space textured quad, centred on the visible part of the model's bounding
 * box. Both animation methods use FlightCam3D to set each frame's eye and look-at point. When
 * video export is on, they save every frame as a numbered PNG into the folder held in imgPath,
 * using the shared frameCount and bmp fields. They end by calling FlyPath(null, null). Smaller
 * handlers track dragging of the cell-info label and add layers to the layer manager and its
 * control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;

using ProjNet.CoordinateSystems.Transformations;

using OpenTK;
using OpenTK.Graphics.OpenGL;
using Sentry;

using EVRALIX.EFDC; // IODiagnostic, Model, ModelManager, EFDCLayerManager
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers; // Layer, LayerManager
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Interfaces; // IFormTimeUpdater

namespace EVRALIX.EE
{
    public partial class frmView3D : frmBase, IFormTimeUpdater
	{
        #region Selection Drawing
        /// <summary>
        /// Projects the model's bounding box to screen space, centres a quad a tenth of the
        /// viewport wide on its visible part, and draws the watermark texture there in a temporary
        /// orthographic pass.
        /// </summary>
        private void DrawWatermarkOverlay()
        {
            // Nothing is drawn until a watermark bitmap exists and the GL context is loaded.
            if (_watermarkBmp == null || !gl_loaded) return;

            // The texture is made lazily on the first draw; if creation fails the id stays
            // negative, so the next draw tries again.
            if (_watermarkTexId < 0)
                _watermarkTexId = CreateWatermarkTexture(_watermarkBmp);
            if (_watermarkTexId < 0) return;

            int screenW = m_viewer.Viewport.Width;
            int screenH = m_viewer.Viewport.Height;

            // Project the 4 corners of the model bounding box to screen space
            var corners = new[]
            {
        new Point3D(m_bounds.Min.X, m_bounds.Min.Y, 0),
        new Point3D(m_bounds.Max.X, m_bounds.Min.Y, 0),
        new Point3D(m_bounds.Min.X, m_bounds.Max.Y, 0),
        new Point3D(m_bounds.Max.X, m_bounds.Max.Y, 0),
    };

            // Start values make the first projected corner set every bound.
            float minSx = float.MaxValue, maxSx = float.MinValue;
            float minSy = float.MaxValue, maxSy = float.MinValue;
            foreach (var c in corners)
            {
                // Only the four z = 0 corners are projected, so the box is the model's plan extent
                // at zero elevation.
                PointF sp = m_viewer.WorldToScreen(c, _toViewer);
                if (sp.X < minSx) minSx = sp.X;
                if (sp.X > maxSx) maxSx = sp.X;
                if (sp.Y < minSy) minSy = sp.Y;
                if (sp.Y > maxSy) maxSy = sp.Y;
            }

            // Clamp to screen bounds to get the visible viewport area of the model
            float viewMinX = Math.Max(0, minSx);
            // Example: a 1000 px wide viewport with the box spanning -200 to 700 px gives a
            // visible range of 0 to 700 and a centre x of 350.
            float viewMaxX = Math.Min(screenW, maxSx);
            float viewMinY = Math.Max(0, minSy);
            float viewMaxY = Math.Min(screenH, maxSy);

            float watermarkCx, watermarkCy;
            // An empty range after clamping means the box lies wholly off one side of the
            // viewport.
            if (viewMinX < viewMaxX && viewMinY < viewMaxY)
            {
                // Centroid of visible model viewport area
                watermarkCx = (viewMinX + viewMaxX) / 2f;
                // Example: screenH 600 with visible y from 100 to 300 gives 600 - 200 = 400 in the
                // bottom-up orthographic space.
                watermarkCy = screenH - (viewMinY + viewMaxY) / 2f; // flip Y
            }
            else
            {
                // Model fully off-screen — fall back to screen center
                watermarkCx = screenW / 2f;
                // The screen centre is the same whichever way Y runs, so no flip is needed here.
                watermarkCy = screenH / 2f;
            }

            // Scale: fit image to 10% of the screen width
            float scale = screenW * 0.1f / _watermarkBmp.Width;
            float wW = _watermarkBmp.Width * scale;
            float wH = _watermarkBmp.Height * scale;
            // The quad extends half its size each way from the centre point.
            float x0 = watermarkCx - wW * 0.5f;
            float x1 = watermarkCx + wW * 0.5f;
            float y0 = watermarkCy - wH * 0.5f;
            float y1 = watermarkCy + wH * 0.5f;

            // 2D orthographic pass on top of everything
            GL.MatrixMode(MatrixMode.Projection);
            // Both matrices are pushed so the 3D projection and modelview come back unchanged
            // after the overlay.
            GL.PushMatrix();
            GL.LoadIdentity();
            // One unit per pixel with the origin at the bottom-left, matching the flipped centre
            // above.
            GL.Ortho(0, screenW, 0, screenH, -1, 1);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.LoadIdentity();

            // Depth testing is turned off so scene geometry cannot hide the overlay; it is
            // re-enabled only if it was on before.
            bool depthWasEnabled = GL.IsEnabled(EnableCap.DepthTest);
            if (depthWasEnabled) GL.Disable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Blend);
            // Standard alpha blending lets transparent watermark pixels show the scene beneath.
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, _watermarkTexId);
            // White modulation leaves the texture colours as they are.
            GL.Color4(1f, 1f, 1f, 1f);
            GL.Begin(PrimitiveType.Quads);
            // Texture row 0 holds the bitmap's top row, so t = 1 goes at the bottom edge y0 and t
            // = 0 at the top edge y1 to keep the image upright.
            GL.TexCoord2(0f, 1f); GL.Vertex2(x0, y0);
            GL.TexCoord2(1f, 1f); GL.Vertex2(x1, y0);
            GL.TexCoord2(1f, 0f); GL.Vertex2(x1, y1);
            GL.TexCoord2(0f, 0f); GL.Vertex2(x0, y1);
            GL.End();
            GL.Disable(EnableCap.Texture2D);
            GL.Disable(EnableCap.Blend);
            if (depthWasEnabled) GL.Enable(EnableCap.DepthTest);

            // Modelview is popped first, then projection, and the mode is left at modelview as the
            // later drawing expects.
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Projection);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
        }

        /// <summary>
        /// Uploads the bitmap as an RGBA texture and returns its GL id, or -1 if any step throws.
        /// </summary>
        private int CreateWatermarkTexture(Bitmap bmp)
        {
            try
            {
                int texId = GL.GenTexture();
                GL.BindTexture(TextureTarget.Texture2D, texId);
                // Linear filtering without mipmaps; the default minification filter wants mipmaps
                // and would leave the texture incomplete.
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);                
                // Redrawing into a 32bpp ARGB copy gives a known layout whatever the source
                // format; in memory those bytes are B, G, R, A, which is what PixelFormat.Bgra
                // reads.
                using (var temp = new Bitmap(bmp.Width, bmp.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                    {
                        using (var g = Graphics.FromImage(temp))
                            g.DrawImage(bmp, 0, 0);

                        var data = temp.LockBits(
                            new Rectangle(0, 0, temp.Width, temp.Height),
                            ImageLockMode.ReadOnly,
                            System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        GL.TexImage2D(TextureTarget.Texture2D, 0,
                            PixelInternalFormat.Rgba, data.Width, data.Height, 0,
                            OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);

                        // TexImage2D has already copied the pixels to GL, so the bits can be
                        // unlocked and the copy disposed.
                        temp.UnlockBits(data);
                    }
                return texId;
            }
            catch { return -1; }
        }

        /// <summary>
        /// Works out the vertical offset for the highlight, then has SelectionHighlight bake the
        /// selection shapes at that height.
        /// </summary>
        public void DrawSelection()
        {
            // Only a single EFDC cell selected in an EFDC layer carries its own selection height;
            // every other case uses 0.
            float Selection_SubLayerHeight = 0;
            if ((m_selectedLayer is EFDC_Layer) &&
                (m_selection.Count == 1) &&
                (m_selection[0] is EFDC.Cell))
            {
                Selection_SubLayerHeight = ((EFDC.Cell)m_selection[0]).SelectionHeight;
            }
            // Line width and colour are set here, ahead of the Sync call.
            GL.LineWidth(2);
            GL.Color3(Color.Black);
            // The selection glyphs are drawn by the scene's selection layer (DrawSelectionScene)
            // from the shapes this bakes.
            SelectionHighlight.Sync(m_viewer, _toViewer, Selection_SubLayerHeight, false);
        }

        /// <summary>
        /// Turns the view to the side pane that matches the direction of the path's first segment;
        /// paths with fewer than two points are ignored.
        /// </summary>
        public void ShowFlightDeparture(Polyline3D path)
        {
            if (path == null || path.PointCount < 2) return;

            Point3D first = path.Points[0];
            Point3D second = path.Points[1];

            double dx = second.X - first.X;
            double dy = second.Y - first.Y;

            int selectedPane = 1;

            // Pick dominant direction
            if (Math.Abs(dx) > Math.Abs(dy))
            {
                selectedPane = (dx > 0) ? 1 : 2; // East or West
            }
            else
            {
                selectedPane = (dy > 0) ? 3 : 4; // North or South
            }

            ViewSide(selectedPane);
            glControl1.Invalidate();
        }
        #endregion
        #region Play Animation
        #region Animate Flight
        /// <summary>
        /// Puts the 3D camera, which draws the frames, at eye looking at target (viewer coordinates,
        /// as Forward gives them); the point looked at becomes its orbit target.
        /// </summary>
        private void FlightCam3D(OpenTK.Mathematics.Vector3 eye, OpenTK.Mathematics.Vector3 target)
        {
            // Backward with a null transform turns viewer coordinates back into the camera's world
            // coordinates.
            Point3D e = m_viewer.Backward(eye.X, eye.Y, eye.Z, null);
            Point3D t = m_viewer.Backward(target.X, target.Y, target.Z, null);
            m_camera3D.Target = new OpenTK.Mathematics.Vector3d(e.X, e.Y, e.Z);
            // Putting the target at the eye with zero distance places the camera at the eye;
            // RetargetKeepingEye then swings the target to t without moving the eye.
            m_camera3D.Distance = 0;
            m_camera3D.RetargetKeepingEye(new OpenTK.Mathematics.Vector3d(t.X, t.Y, t.Z));
            // The controller is told the view changed after the camera is moved.
            m_controller3D.NotifyViewChanged();
        }
        /// <summary>
        /// Flies the camera along the points from FlightBuildTrip, one frame per point except the
        /// last, optionally saving each frame for a video.
        /// </summary>
        public void AnimateFlightPath()
        {
            // A missing flight or path, fewer than two path points or zero steps leaves the view
            // untouched.
            if (m_flight == null || m_flight.Steps < 1 || m_flight.Path == null || m_flight.Path.PointCount < 2) return;

            Application.UseWaitCursor = true;
            this.Cursor = Cursors.WaitCursor;
            m_ResolutionSize = m_flight.VideoOptions.GetResolutionSize(this.glControl1.ClientSize);


            // Apply smoothing if needed
            m_flight.Path.Type = (m_flight.Smooth > 0) ? PolylineType.Spline : PolylineType.Linear;

            if (m_flight.ShowPath)
            {
                // The path is drawn once, before the loop, when ShowPath is set.
                m_flight.Path.Draw3D(m_viewer, _toViewer);
            }
            double tanPitch = Math.Tan(m_flight.Pitch * Math.PI / 180);
            int frameRate = m_flight.VideoOptions.FrameRate;

            // Frames go to a timestamped subfolder of the model's working folder; the first
            // capture is saved as frame0001 before any camera move.
            if (m_flight.ToAVI || m_flight.ToMP4)
            {
                imgPath = FolderSettings.GetWorkingFolderByGroup(m_model.Hash, 3);
                imgPath = Path.Combine(imgPath, DateTime.Now.ToString("yyyyMMddHHmmss"));
                CommonLib.CreateDirectory(imgPath);
                frameCount = 0;
                bmp = GetBitmap(m_ResolutionSize);
                bmp.Save(Path.Combine(imgPath, "frame" + (frameCount + 1).ToString("D4") + ".png"));
            }

            Point3D[] t = new Point3D[5];
            int iTRULES;
            // FlightBuildTrip returns the point list and its count in iTRULES, which also sizes
            // the progress reset below.
            Point3D[] pathPoints = FlightBuildTrip(t, m_flight.Path.PointCount, out iTRULES); 
            #region Animation
            diag.isWriteLog = true;
            diag.Reset(iTRULES);
            try
            {
                // The last point is never a camera position because each step needs the point
                // after it.
                for (int step = 0; step < iTRULES - 1; step++)
                {
                    // Progress text is updated every 100 steps.
                    if (step>0 && step%100==0)
                    {
                        diag.SetText(string.Format("Flight Path Loop: {0}", step), false);
                    }
                    // Escape resets the path and leaves the loop early; any frames saved so far
                    // still go to video creation below.
                    if (Utilities.AskToESC("Animation") || Utilities.isEscape)
                    {
                        FlyPath(null, null); // reset path

                        break;
                    }

                    Point3D currentPos = pathPoints[step];
                    // At step 0 the previous point is the current one, so the heading runs from
                    // current to next.
                    Point3D prevPos = (step == 0)
                        ? currentPos
                        : pathPoints[step - 1];
                    Point3D nextPos = pathPoints[step + 1];

                    OpenTK.Mathematics.Vector3 previousPosition = m_viewer.Forward(prevPos.X, prevPos.Y, (float)prevPos.Z, _toViewer);
                    OpenTK.Mathematics.Vector3 cameraPosition = m_viewer.Forward(currentPos.X, currentPos.Y, (float)currentPos.Z, _toViewer);
                    OpenTK.Mathematics.Vector3 nextPosition = m_viewer.Forward(nextPos.X, nextPos.Y, (float)nextPos.Z, _toViewer);

                    // Heading from the previous to the next point
                    double dirX = nextPosition.X - previousPosition.X;
                    double dirY = nextPosition.Y - previousPosition.Y;
                    double heading = Math.Atan2(dirY, dirX);

                    // Look ahead and down along the pitch angle
                    double pitchRad = m_flight.Pitch * Math.PI / 180.0;
                    // The target point becomes the 3D camera's orbit target, and the camera's near
                    // plane is that distance less the scene's radius, so it is kept close: a hundredth
                    // of the view's width (2 in viewer coordinates). Example: pitch 30° puts it
                    // 0.0173 ahead and 0.01 below.
                    double lookDistance = 0.02;
                    double dropZ = lookDistance * Math.Sin(pitchRad);
                    double reach = lookDistance * Math.Cos(pitchRad);
                    OpenTK.Mathematics.Vector3 targetPosition = new OpenTK.Mathematics.Vector3(
                        (float)(cameraPosition.X + reach * Math.Cos(heading)),
                        (float)(cameraPosition.Y + reach * Math.Sin(heading)),
                        (float)(cameraPosition.Z - dropZ));

                    // The look-at point becomes the camera's orbit target for this frame.
                    FlightCam3D(cameraPosition, targetPosition);

                    glControl1.Invalidate();

                    // The loop runs on the UI thread, so pending window messages are handled
                    // between frames.
                    Application.DoEvents(); // keep UI responsive

                    if (m_flight.ToAVI || m_flight.ToMP4)
                    {
                        // frameCount is incremented before naming, so step 0 writes frame0002,
                        // following the frame0001 taken before the loop.
                        frameCount++;
                        bmp = GetBitmap(m_ResolutionSize);
                        bmp.Save(Path.Combine(imgPath, "frame" + (frameCount + 1).ToString("D4") + ".png"));
                        bmp.Dispose();
                    }
                }
            }
            catch (Exception e) { SentrySdk.CaptureException(e); }
            #endregion

            // imgPath is a field and may still hold an earlier folder, so the video is built only
            // when this flight exports. Exceptions from the loop are sent to Sentry and execution
            // continues here.
            if (!string.IsNullOrEmpty(imgPath))
            {
                // As at the end of a Rotate Z, the user is told where the frames were left when the
                // video could not be made.
                if ((m_flight.ToAVI || m_flight.ToMP4) && !m_flight.VideoOptions.CreateVideoFromFrames(imgPath))
                    DialogService.Show("The flight video could not be created:" + Environment.NewLine + m_flight.VideoOptions.FileName + Environment.NewLine + Environment.NewLine +
                        "The captured frames were left in:" + Environment.NewLine + imgPath, EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // The path is reset and the cursors restored whether the loop finished, was escaped or
            // threw.
            FlyPath(null, null);

            this.Cursor = Cursors.Default;
            Application.UseWaitCursor = false;
        }

        /// <summary>
        /// Samples the path's cubic B-spline at Steps + 1 evenly spaced parameters from 0 to 1 and
        /// aims the camera at the ground ahead at the flight's pitch.
        /// </summary>
        public void AnimateFlight()
        {
            try
            {
                if (m_flight == null || m_flight.Steps < 1 || m_flight.Path == null || m_flight.Path.PointCount < 2) return;

                Application.UseWaitCursor = true;
                this.Cursor = Cursors.WaitCursor;

                // Apply smoothing if needed
                m_flight.Path.Type = (m_flight.Smooth > 0) ? PolylineType.Spline : PolylineType.Linear;
                // SmoothingProcess runs after the type is set, so the spline or linear form is in
                // effect before sampling.
                m_flight.Path.SmoothingProcess();
                
                OpenTK.Mathematics.Vector3 cameraPosition;

                Point3D p, t0, t1;
                double dx, dy, height, d, q, tanPitch = Math.Tan(m_flight.Pitch * Math.PI / 180);
                int frameRate = m_flight.VideoOptions.FrameRate;
                // Example: Steps = 4 gives parameters 0, 0.25, 0.5, 0.75 and 1.
                float point = 1f/ m_flight.Steps;
                if (m_flight.ShowPath)
                {
                    m_flight.Path.Draw3D(m_viewer, _toViewer);
                }
                if (m_flight.ToAVI || m_flight.ToMP4)
                {
                    imgPath = FolderSettings.GetWorkingFolderByGroup(m_model.Hash, 3);
                    imgPath = Path.Combine(imgPath, DateTime.Now.ToString("yyyyMMddHHmmss"));
                    CommonLib.CreateDirectory(imgPath);
                    frameCount = 0;
                    bmp = GetBitmap(m_ResolutionSize);
                    bmp.Save(Path.Combine(imgPath, "frame" + (frameCount + 1).ToString("D4") + ".png"));

                }

                for (int i = 0; i <= m_flight.Steps; i++)
                {
                    if (Utilities.AskToESC("Animation") || Utilities.isEscape)
                    {
                        FlyPath(null, null); // reset path

                        break;
                    }
                    //Parametric relationship for all Cubic Bspline Curves.

                    p = m_flight.Path.BSplineVertex(i * point);
                    // At each end the missing neighbour is replaced by the current point, giving a
                    // one-sided difference there.
                    t0 = i == 0 ? p : m_flight.Path.BSplineVertex((i - 1) * point);
                    Point3D t1x = i == (m_flight.Steps) ? p : m_flight.Path.BSplineVertex((i + 1) * point);
                    dx = t1x.X - t0.X;
                    dy = t1x.Y - t0.Y;
                    // The camera's height above z = 0 sets how far ahead the ground point seen at
                    // the pitch angle lies.
                    height = p.Z;
                    // Calculate horizontal distance
                    d = Math.Sqrt(dx * dx + dy * dy);

                    // Camera position at the current path point
                    cameraPosition = m_viewer.Forward((float)p.X, (float)p.Y, (float)p.Z, _toViewer);

                    // Calculate target position using pitch
                    q = height/ tanPitch;
                    // The offset is the direction times d·tan(pitch)/height. Example: height 100,
                    // pitch 45°, dx = 10, dy = 0 gives q = 100, d = 10 and an x offset of 1. Pitch
                    // 0 makes q infinite and the offset zero.
                    dx = (dx*d)/q;
                    dy = (dy*d)/q;
                    // The target's z is p.Z - height, which is 0, so the camera always looks at
                    // the ground plane.
                    OpenTK.Mathematics.Vector3 targetPosition = m_viewer.Forward((float)(p.X + dx), (float)(p.Y + dy),(float) (p.Z-height), _toViewer);

                    FlightCam3D(cameraPosition, targetPosition);
                    glControl1.Invalidate();

                    if (m_flight.ToAVI || m_flight.ToMP4)
                    {
                        frameCount++;
                        bmp = GetBitmap(m_ResolutionSize);
                        bmp.Save(Path.Combine(imgPath, "frame" + (frameCount + 1).ToString("D4") + ".png"));
                        bmp.Dispose();
                    }
                }
                // Video creation and the path reset run after the loop, including after an escape.
                m_flight.VideoOptions.CreateVideoFromFrames(imgPath);
                FlyPath(null, null);

                this.Cursor = Cursors.Default;
                Application.UseWaitCursor = false;
            }
            catch (Exception ex)
            {
                // Errors go to the shared handler and the cursor is restored.
                ErrorHelpers.Instance.GenericErrorHandler(ex);
                this.Cursor = Cursors.Default;
            }
        }
        #endregion
        #endregion
        #region Cell Info
        /// <summary>
        /// Arms dragging of the cell-info label and records the press point as the reference for
        /// later moves.
        /// </summary>
        private void lblCellInfo_MouseDown(object sender, MouseEventArgs e)
        {
            m_MoveCellInfo = true;
            m_oldX = e.X;
            m_oldY = e.Y;
        }
        private void lblCellInfo_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button ends the drag.
            m_MoveCellInfo = false;
        }
        #endregion
        #region Layer

        /// <summary>
        /// Adds the layer, refreshes the manager's data, assigns the manager to the layer control,
        /// and returns the new layer count.
        /// </summary>
        public int AddLayer(EVRALIX.Common.ViewLayers.Layer layer)
        {
            m_layers.AddLayer(layer, true, true);
            m_layers.RefreshData(null);
            layerControl1.Layers = m_layers;
            return m_layers.Count;
        }
        #endregion
    }
}
