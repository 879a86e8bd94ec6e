using OpenTK.Graphics.OpenGL;

namespace EVRALIX.Visualization.Rendering.OpenGL;

/// <summary>
/// A render pass of <see cref="GLMapRenderer"/>: its context bound to the
/// pass's viewport. Disposing it leaves the context as the pass found it
/// (viewport, transform and clip stacks, scene) and, for a pixel-space pass,
/// pops the matrices the pass pushed. Passes nest; dispose them in reverse
/// order of opening, once each.
/// </summary>
public readonly struct GLRenderPass : IDisposable
{
  private readonly IViewport _previousView;
  private readonly GLRenderContext.PassState _state;
  private readonly bool _restoresMatrices;

  internal GLRenderPass(GLRenderContext context, IViewport view, bool restoresMatrices)
  {
    Context = context;
    _previousView = context.BindViewport(view);
    _state = context.CaptureState();
    _restoresMatrices = restoresMatrices;
  }

  /// <summary>The context to draw the pass with.</summary>
  public GLRenderContext Context { get; }

  public void Dispose()
  {
    Context.RestoreState(_state);
    Context.BindViewport(_previousView);
    if (!_restoresMatrices) return;
    GL.MatrixMode(MatrixMode.Projection);
    GL.PopMatrix();
    GL.MatrixMode(MatrixMode.Modelview);
    GL.PopMatrix();
  }
}
