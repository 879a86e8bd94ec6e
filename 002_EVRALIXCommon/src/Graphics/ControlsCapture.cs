/*
 * Captures what an OpenTK GL control shows as a 24-bit GDI+ bitmap, with its visible WinForms
 * child controls painted on top. With no output size, Capture reads the currently bound
 * framebuffer at client size. Otherwise it computes a fit-inside scale factor and, for any factor
 * other than 1, builds an offscreen framebuffer at the scaled size, clears it, refreshes the
 * control and reads the pixels back. If the scaled size still differs from the requested size, the
 * bitmap is then centred on a canvas of that size. Every GL call goes through the wrapper
 * interfaces, and after each offscreen pass the viewport and the viewer's text writer are returned
 * to the control's size. A flag guarded by a lock rejects a capture that overlaps another.
 */
using System;
using System.Diagnostics;
using OpenTK.Graphics.OpenGL;
using System.Drawing;
using System.Drawing.Imaging;
using OpenTK.WinForms;
using EVRALIX.Common.OpenGL;

namespace EVRALIX.Common.Graphics
{
    public class ControlsCapture : IDisposable
    {
        private readonly IGLControlWrapper _glControlWrapper;
        private readonly IOpenGLWrapper _openGLWrapper;
        private readonly IGraphicsFactory _graphicsFactory;
        private readonly IResolutionParser _resolutionParser;
        private readonly IScalingCalculator _scalingCalculator;
        private readonly IBitmapProcessor _bitmapProcessor;
        /// <summary>
        /// Null when the control's Tag is not a Viewer; every text-writer step is then skipped.
        /// </summary>
        private readonly Viewer _viewer;
        /// <summary>
        /// Horizontal DPI divided by 96, computed once in the constructor, so 144 DPI gives 1.5.
        /// </summary>
        private readonly float _dpiScalingFactor;
        /// <summary>
        /// True only while a Capture call runs. It is read and written under _captureLock, so a
        /// second call from this or any other thread is rejected instead of interleaving GL state.
        /// </summary>
        private bool _isCapturing;
        private bool _disposed;
        private readonly object _captureLock = new object();

        public ControlsCapture(
            IGLControlWrapper glControlWrapper,
            IOpenGLWrapper openGLWrapper,
            IGraphicsFactory graphicsFactory,
            IResolutionParser resolutionParser,
            IScalingCalculator scalingCalculator,
            IBitmapProcessor bitmapProcessor)
        {
            _glControlWrapper = glControlWrapper;
            _openGLWrapper = openGLWrapper;
            _graphicsFactory = graphicsFactory;
            _resolutionParser = resolutionParser;
            _scalingCalculator = scalingCalculator;
            _bitmapProcessor = bitmapProcessor;
            _viewer = glControlWrapper.Tag as Viewer;
            // Uses _graphicsFactory, so it has to run after the fields above are assigned.
            _dpiScalingFactor = GetDpiScalingFactor();
        }

        /// <summary>
        /// Builds the default implementations around one GLControl; the bitmap processor gets its
        /// own GraphicsFactory instance.
        /// </summary>
        public ControlsCapture(OpenTK.GLControl.GLControl glControl) : this(
            new GLControlWrapper(glControl),
            new OpenGLWrapper(glControl),
            new GraphicsFactory(),
            new ResolutionParser(),
            new ScalingCalculator(),
            new BitmapProcessor(new GraphicsFactory()))
        {
        }

        public Size GetResolutionSize(string resolution)
        {
            // The control's outer Width and Height are returned when the string is "Screen Size"
            // or does not parse.
            var defaultSize = new Size(_glControlWrapper.Width, _glControlWrapper.Height);
            return _resolutionParser.ParseResolution(resolution, defaultSize);
        }

        public Bitmap Capture(Size? outputSize = null)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(ControlsCapture));
            }

            lock (_captureLock)
            {
                // The flag is claimed under the lock and cleared in the finally block, so a
                // capture that throws still frees it for the next call.
                if (_isCapturing)
                {
                    throw new InvalidOperationException("Capture is already in progress. Recursive capture calls are not allowed.");
                }
                _isCapturing = true;
            }

            try
            {
                // With no target size the existing framebuffer is read at client size and nothing
                // new is rendered.
                if (!outputSize.HasValue)
                {
                    return CaptureGLControl();
                }

                // The smaller axis ratio keeps the image inside the output. An 800x600 control
                // with a 1920x1080 output gives min(2.4, 1.8) = 1.8, and the scaled dimensions are
                // 1440x1080.
                float scalingFactor = _scalingCalculator.CalculateScaling(outputSize.Value, new Size(_glControlWrapper.Width, _glControlWrapper.Height));
                var (scaledWidth, scaledHeight) = _scalingCalculator.CalculateScaledDimensions(
                    new Size(_glControlWrapper.Width, _glControlWrapper.Height), 
                    scalingFactor);

                // A factor of exactly 1.0 reuses the current framebuffer; any other factor renders
                // offscreen at the scaled size.
                Bitmap glControlBitmap = scalingFactor == 1.0f ? 
                    CaptureGLControl() : 
                    CaptureGLControl(scaledWidth, scaledHeight);

                // GL.GetError also clears the error it returns, so the next check starts from no
                // error.
                var error = GL.GetError();
                if (error != ErrorCode.NoError)
                {
                    throw new Exception($"OpenGL error: {error}");
                }

                // The capture is returned as-is only when the scaled size equals the output. In
                // the example, 1440x1080 differs from 1920x1080, so the image is centred on a
                // 1920x1080 white canvas with 240-pixel bars on the left and right.
                return scaledWidth == outputSize.Value.Width && scaledHeight == outputSize.Value.Height ?
                    glControlBitmap :
                    _bitmapProcessor.ScaleBitmap(glControlBitmap, outputSize.Value, scalingFactor);
            }
            finally
            {
                lock (_captureLock)
                {
                    _isCapturing = false;
                }
            }
        }

        /// <summary>
        /// Every later GL call acts on the current context, so the context is made current before
        /// anything else.
        /// </summary>
        private Bitmap CaptureGLControl(int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("Width and height must be positive values");
            }

            _openGLWrapper.MakeCurrent();

            // Reading the error clears a pending one left by earlier drawing, so it does not
            // appear after the capture. It only throws when a debugger is attached.
            var contextError = GL.GetError();
            if (contextError != ErrorCode.NoError && Debugger.IsAttached)
            {
                throw new Exception($"OpenGL context error before capture: {contextError}");
            }

            var (fbo, texColorBuffer, rbo) = SetupFramebuffer(width, height);

            try
            {
                SetupViewportAndRender(width, height);
                return ReadPixelsAndCreateBitmap(width, height);
            }
            finally
            {
                // The offscreen objects are deleted and the viewport restored even when rendering
                // or readback throws, so the window goes on drawing at its own size.
                CleanupFramebuffer((fbo, texColorBuffer, rbo));
                ResetViewport();
            }
        }

        /// <summary>
        /// Reads whatever the bound framebuffer holds at client size, without rendering anything
        /// new.
        /// </summary>
        private Bitmap CaptureGLControl()
        {
            // Thrown before the try block, so this exception is not wrapped in the generic capture
            // failure.
            if (_glControlWrapper.ClientSize.Width <= 0 || _glControlWrapper.ClientSize.Height <= 0)
            {
                throw new InvalidOperationException("GLControl has invalid dimensions");
            }

            try
            {
                _openGLWrapper.MakeCurrent();
                int width = Math.Max(1, _glControlWrapper.ClientSize.Width);
                int height = Math.Max(1, _glControlWrapper.ClientSize.Height);

                var bmp = _graphicsFactory.CreateBitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                // Format24bppRgb stores each pixel as blue, green and red bytes, with rows padded
                // to four bytes. That layout matches reading Bgr under OpenGL's default pack
                // alignment of four.
                var data = _graphicsFactory.LockBits(bmp, _glControlWrapper.ClientRectangle, ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                try
                {
                    _openGLWrapper.ReadPixels(0, 0, width, height, OpenTK.Graphics.OpenGL.PixelFormat.Bgr, PixelType.UnsignedByte, data.Scan0);
                }
                finally
                {
                    // Unlocked in finally so the bitmap's lock is released even if ReadPixels
                    // throws.
                    _graphicsFactory.UnlockBits(bmp, data);
                }

                // OpenGL returns rows bottom-up, so a vertical flip puts the first row at the top.
                bmp.RotateFlip(RotateFlipType.RotateNoneFlipY);

                using (var graphics = _graphicsFactory.CreateGraphics(bmp))
                {
                    // Child controls are not in the GL framebuffer; they are painted at their own
                    // positions with a factor of 1.
                    _bitmapProcessor.DrawChildControls(graphics, _glControlWrapper.Controls, 1.0f);
                }

                return bmp;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with a prefixed message, and the original is kept as the
                // inner exception.
                throw new Exception("Failed to capture GLControl: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Creates a framebuffer with an RGBA texture as its colour target and a depth
        /// renderbuffer, because the render pass clears depth. The framebuffer is still bound on
        /// return, so the later clear, refresh and ReadPixels all use it. The caller owns the three
        /// ids and must pass them to CleanupFramebuffer.
        /// </summary>
        private (int fbo, int texColorBuffer, int rbo) SetupFramebuffer(int width, int height)
        {
            _openGLWrapper.GenFramebuffers(1, out int fbo);
            _openGLWrapper.BindFramebuffer(FramebufferTarget.Framebuffer, fbo);

            _openGLWrapper.GenTextures(1, out int texColorBuffer);
            _openGLWrapper.BindTexture(TextureTarget.Texture2D, texColorBuffer);
            _openGLWrapper.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, width, height, 0, 
                OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte, IntPtr.Zero);
            _openGLWrapper.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            _openGLWrapper.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            _openGLWrapper.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.ColorAttachment0, 
                TextureTarget.Texture2D, texColorBuffer, 0);

            _openGLWrapper.GenRenderbuffers(1, out int rbo);
            _openGLWrapper.BindRenderbuffer(RenderbufferTarget.Renderbuffer, rbo);
            _openGLWrapper.RenderbufferStorage(RenderbufferTarget.Renderbuffer, RenderbufferStorage.DepthComponent, width, height);
            _openGLWrapper.FramebufferRenderbuffer(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthAttachment, 
                RenderbufferTarget.Renderbuffer, rbo);

            // When the framebuffer is incomplete, the objects are deleted here, because the
            // caller's finally block is not reached when this throws.
            if (_openGLWrapper.CheckFramebufferStatus(FramebufferTarget.Framebuffer) != FramebufferErrorCode.FramebufferComplete)
            {
                CleanupFramebuffer((fbo, texColorBuffer, rbo));
                throw new Exception("Framebuffer not complete.");
            }

            return (fbo, texColorBuffer, rbo);
        }

        /// <summary>
        /// Clears colour and depth in the bound offscreen framebuffer and sizes the viewer's text
        /// writer to it. The control is then refreshed while that framebuffer is still bound.
        /// </summary>
        private void SetupViewportAndRender(int width, int height)
        {
            if (width > 0 && height > 0)
            {
                _openGLWrapper.Viewport(0, 0, width, height);
            }
            _openGLWrapper.DepthFunc(DepthFunction.Lequal);
            _openGLWrapper.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            
            if (_viewer != null && width > 0 && height > 0)
            {
                _viewer.InitializeTextWriter(new Rectangle(0, 0, width, height));
            }
            
            _glControlWrapper.Refresh();
        }

        /// <summary>
        /// Reads back the offscreen framebuffer the same way as the client-size path, but child
        /// controls are scaled by the ratio of the capture size to the control size.
        /// </summary>
        private Bitmap ReadPixelsAndCreateBitmap(int width, int height)
        {
            var bmp = _graphicsFactory.CreateBitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            var data = _graphicsFactory.LockBits(bmp, new Rectangle(0, 0, width, height), 
                ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            try
            {
                _openGLWrapper.ReadPixels(0, 0, width, height, OpenTK.Graphics.OpenGL.PixelFormat.Bgr, PixelType.UnsignedByte, data.Scan0);
            }
            finally
            {
                _graphicsFactory.UnlockBits(bmp, data);
            }

            bmp.RotateFlip(RotateFlipType.RotateNoneFlipY);

            using (var graphics = _graphicsFactory.CreateGraphics(bmp))
            {
                // For a 1440x1080 capture of an 800x600 control the factor is 1.8, so a child at
                // Left 10 with Width 100 is drawn at x 18 and 180 wide.
                float scalingFactor = _scalingCalculator.CalculateScaling(
                    new Size(width, height),
                    new Size(_glControlWrapper.Width, _glControlWrapper.Height));
                _bitmapProcessor.DrawChildControls(graphics, _glControlWrapper.Controls, scalingFactor);
            }

            return bmp;
        }

        /// <summary>
        /// Binding framebuffer 0 first returns drawing to the window before the offscreen objects
        /// are deleted.
        /// </summary>
        private void CleanupFramebuffer((int fbo, int texColorBuffer, int rbo) resources)
        {
            _openGLWrapper.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
            _openGLWrapper.DeleteFramebuffers(1, ref resources.fbo);
            _openGLWrapper.DeleteTextures(1, ref resources.texColorBuffer);
            _openGLWrapper.DeleteRenderbuffers(1, ref resources.rbo);
        }

        /// <summary>
        /// Undoes the capture-size layout by resizing both the text writer and the viewport to the
        /// control's full Width and Height.
        /// </summary>
        private void ResetViewport()
        {
            if (_viewer != null)
            {
                _viewer.InitializeTextWriter(new Rectangle(0, 0, _glControlWrapper.Width, _glControlWrapper.Height));
            }
            _openGLWrapper.Viewport(0, 0, _glControlWrapper.Width, _glControlWrapper.Height);
        }

        private float GetDpiScalingFactor()
        {
            using (var graphics = _graphicsFactory.CreateGraphics(IntPtr.Zero))
            {
                return graphics.DpiX / 96f;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the two flags change here. The GL objects made for a capture are deleted within
        /// that capture, so none are held between calls.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    lock (_captureLock)
                    {
                        _isCapturing = false;
                    }
                }

                _disposed = true;
            }
        }
    }
}
