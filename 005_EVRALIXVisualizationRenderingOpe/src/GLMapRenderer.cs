using System.Drawing;
using EVRALIX.Visualization.Text;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Rendering.OpenGL;

/// <summary>
/// Map renderer of an interactive GL surface. One <see cref="GLRenderContext"/>
/// serves every pass, re-bound to the pass's viewport, so its cached textures
/// and lists live as long as the renderer. Every call needs the surface's GL
/// context current; presenting the frame (SwapBuffers) stays with the surface.
/// </summary>
public sealed class GLMapRenderer : IDisposable
{
  private readonly GLRenderContext _context;
  private readonly ITextRasterizer _text;
  // The host's projection and model-view as RenderFrame found them, which its pixel pass replaces.
  private (Matrix4 Projection, Matrix4 Modelview)? _host;

  public GLMapRenderer(ITextRasterizer textRasterizer)
  {
    _text = textRasterizer;
    // No viewport until a pass binds one.
    _context = new GLRenderContext(null, textRasterizer);
  }

  /// <summary>The largest texture edge, in texels, the current context accepts.</summary>
  public int MaxTextureSize
  {
    get
    {
      GL.GetInteger(GetPName.MaxTextureSize, out int size);
      return size;
    }
  }

  /// <summary>
  /// Clears the surface to <paramref name="background"/> and composes the scene
  /// in pixel space over the camera's whole pixel rectangle.
  /// </summary>
  public void RenderFrame(MapScene scene, Color background)
  {
    var camera = scene.Camera;
    GL.Viewport(0, 0, camera.WidthPx, camera.HeightPx);
    GL.ClearColor(background);
    GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
    // Viewports other than the camera (the overlay pass, or one a layer asks for) get a context of
    // their own, bound for this frame only.
    var others = new List<GLRenderContext>();
    GL.GetFloat(GetPName.ProjectionMatrix, out Matrix4 projection);
    GL.GetFloat(GetPName.ModelviewMatrix, out Matrix4 modelview);
    _host = (projection, modelview);
    try
    {
      using var pass = BeginPixelSpacePass(camera);
      SceneComposer.Compose(scene, view =>
      {
        if (ReferenceEquals(view, camera)) return pass.Context;
        var other = new GLRenderContext(view, _text);
        others.Add(other);
        return other;
      });
    }
    finally
    {
      _host = null;
      foreach (var other in others) other.Dispose();
    }
  }

  /// <summary>
  /// Opens a pass whose drawing is in pixels of <paramref name="view"/> (origin
  /// top left, y down), the space the context emits in outside a scene pass:
  /// the projection and model-view are replaced until the pass is disposed.
  /// </summary>
  public GLRenderPass BeginPixelSpacePass(IViewport view)
  {
    GL.MatrixMode(MatrixMode.Projection);
    GL.PushMatrix();
    GL.LoadIdentity();
    GL.Ortho(0, view.WidthPx, view.HeightPx, 0, -1, 1);
    GL.MatrixMode(MatrixMode.Modelview);
    GL.PushMatrix();
    GL.LoadIdentity();
    return new GLRenderPass(_context, view, restoresMatrices: true);
  }

  /// <summary>
  /// Opens a pass under the host's own projection and model-view (those of the
  /// legacy viewer drawing around it), which it leaves as they are.
  /// </summary>
  public GLRenderPass BeginHostSpacePass(IViewport view)
  {
    if (_host is not { } host)
      return new GLRenderPass(_context, view, restoresMatrices: false);
    // Inside RenderFrame the host's matrices are brought back over the frame's pixel pass.
    GL.MatrixMode(MatrixMode.Projection);
    GL.PushMatrix();
    GL.LoadMatrix(ref host.Projection);
    GL.MatrixMode(MatrixMode.Modelview);
    GL.PushMatrix();
    GL.LoadMatrix(ref host.Modelview);
    return new GLRenderPass(_context, view, restoresMatrices: true);
  }

  /// <summary>Deletes the GL names the renderer cached; the surface's context must be current.</summary>
  public void Dispose() => _context.Dispose();
}
