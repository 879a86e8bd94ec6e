using System.Drawing;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Styles;
using EVRALIX.Visualization.Text;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Rendering.OpenGL;

/// <summary>
/// OpenGL immediate-mode fixed-function backend. Outside a scene pass,
/// world positions are pushed through the 2D transform stack and
/// <see cref="IViewport.WorldToScreen"/> exactly once and emitted in screen
/// space.
/// </summary>
public sealed partial class GLRenderContext : IRenderContext
{
  private IViewport _view;

  // Rasterizes label text for DrawTextPlaced.
  private readonly ITextRasterizer _text;

  /// <summary>
  /// Set while a <see cref="SceneState"/> pass is in flight: world vertices
  /// are emitted relative to the scene anchor so the shared 3D ModelView
  /// applies.
  /// </summary>
  private SceneState? _scene;

  /// <summary>
  /// Depth of nested object-local <see cref="PushTransform"/> scopes inside a
  /// scene pass. While &gt; 0, immediate vertices are emitted raw so the
  /// object's own transform applies.
  /// </summary>
  private int _sceneObjectDepth;

  /// <summary>Depth-bias ranks to polygon-offset units: one eighth of a unit per rank.</summary>
  private const float DepthBiasUnitsPerRank = 1.0f / 8;

  /// <summary>
  /// Added to <see cref="MaterialStyle.DepthBias"/> so that engine-owned
  /// ranks below zero still map to a non-negative offset.
  /// </summary>
  private const int DepthBiasFrontTier = 8;
  /// <summary>Constant polygon-offset factor added once the baked rank reaches
  /// <see cref="DepthBiasDecalRank"/> (see <see cref="DrawMeshScene"/>).</summary>
  private const float DepthBiasSlopeBase = 0.5f;
  /// <summary>Baked rank from which <see cref="DepthBiasSlopeBase"/> applies.</summary>
  private const int DepthBiasDecalRank = 4;
  /// <summary>Polygon-offset factor per baked rank.</summary>
  private const float DepthBiasSlopePerRank = 1.0f / 64;

  private GLShaderProgram? _spriteProgram;

  private const string SpriteVertexSrc = @"#version 330 core
        layout(location = 0) in vec3 position;
        layout(location = 1) in vec4 color;
        out vec4 fColor;
        uniform mat4 MVP;
        void main() {
          gl_Position = MVP * vec4(position, 1.0);
          fColor = color;
        }";

  // Point sprites shaded as a lit unit sphere: fragments outside the disc are
  // discarded, the rest get a diffuse and specular term from the sphere normal.
  private const string SpriteFragmentSrc = @"#version 330 core
        in vec4 fColor;
        out vec4 vFragColor;
        uniform vec3 lightDir = vec3(0,0,1);
        void main(void)
        {
            float Ns = 250.0;
            vec4 mat_specular = vec4(1.0);
            vec4 light_specular = vec4(1.0);
            vec3 N;
            N.xy = gl_PointCoord * 2.0 - vec2(1.0);
            float mag = dot(N.xy, N.xy);
            if (mag > 1.0) discard;
            N.z = sqrt(1.0 - mag);
            float diffuse = max(0.0, dot(lightDir, N));
            vec3 eye = vec3(0.0, 0.0, 1.0);
            vec3 halfVector = normalize(eye + lightDir);
            float spec = max(pow(dot(N, halfVector), Ns), 0.0);
            vec4 S = light_specular * mat_specular * spec;
            vFragColor = fColor * diffuse + S;
        }";

  private readonly List<Matrix4d> _transforms = new();
  private readonly List<(int X, int Y, int W, int H)?> _scissorStack = new();
  private readonly List<(WeakReference<ImageBuffer>, int)> _imageTextures = new();

  /// <param name="view">The world-to-screen source; must outlive this context.</param>
  public GLRenderContext(IViewport view, ITextRasterizer textRasterizer)
  {
    _view = view;
    _text = textRasterizer;
  }

  /// <summary>
  /// Re-binds the backend to another viewport provider, e.g. for an
  /// off-screen capture. Returns the prior provider so the caller can
  /// restore it as a stack (nested captures).
  /// </summary>
  internal IViewport BindViewport(IViewport view)
  {
    var previous = _view;
    _view = view;
    return previous;
  }

  /// <summary>
  /// Snapshot of the scoped backend state a nested render pass on the same
  /// GL context must leave as it found it. Capturing and restoring the counts
  /// and the scene handle, rather than clearing the stacks, keeps outer
  /// scopes intact.
  /// </summary>
  internal readonly record struct PassState(
      int Transforms,
      int Clips,
      SceneState? Scene,
      int SceneObjectDepth);

  internal PassState CaptureState() =>
      new(_transforms.Count, _scissorStack.Count, _scene, _sceneObjectDepth);

  internal void RestoreState(in PassState state)
  {
    // The stacks only shrink here. A count above the current size leaves that stack unchanged.
    if (_transforms.Count > state.Transforms)
      _transforms.RemoveRange(state.Transforms, _transforms.Count - state.Transforms);
    if (_scissorStack.Count > state.Clips)
      _scissorStack.RemoveRange(state.Clips, _scissorStack.Count - state.Clips);
    _scene = state.Scene;
    _sceneObjectDepth = state.SceneObjectDepth;
  }

  public void Dispose()
  {
    // Deleting textures here and in the sprite program needs the GL context current.
    foreach (var (_, tex) in _imageTextures)
      GL.DeleteTexture(tex);
    _imageTextures.Clear();
    _spriteProgram?.Dispose();
    _spriteProgram = null;
  }

  private Vector2d Map(in Vector3d world)
  {
    var p = world;
    // Applied from the last pushed to the first, so the innermost PushTransform acts on the point
    // first.
    for (int i = _transforms.Count - 1; i >= 0; i--)
      p = Vector3d.TransformPosition(p, _transforms[i]);
    return _view.WorldToScreen(p);
  }

  private void Emit(in Vector3d world)
  {
    if (_scene is {} scene)
    {
      // Scene pass: ship the coordinate relative to the scene anchor, which
      // removes the float jitter of projecting large coordinates. Inside an
      // object-local PushTransform the object transform carries the anchor,
      // so vertices ship raw.
      if (_sceneObjectDepth > 0)
      {
        GL.Vertex3(world.X, world.Y, world.Z);
        return;
      }
      // The subtraction happens in double before the value reaches GL. Worked: X = 10,000,000.3
      // with anchor 10,000,000 ships 0.3, where float spacing near 1e7 is a whole unit.
      var local = world - scene.Anchor;
      GL.Vertex3(local.X, local.Y, local.Z);
      return;
    }
    var s = Map(world);
    GL.Vertex3(s.X, s.Y, 0.0);
  }

  public void DrawText(string text, Vector3d anchor, in TextStyle style)
      => DrawTextPlaced(text, anchor, style);

  public TextQuad? DrawTextPlaced(string text, Vector3d anchor, in TextStyle style)
  {
    // Null or empty text draws nothing, skips rasterizing and returns null.
    if (string.IsNullOrEmpty(text))
      return null;

    // Placement goes through TextPlacement so a label has the same geometry
    // on every backend. The glyph bitmap is placed on that quad's local axes
    // and sampled nearest when its origin snaps to a pixel.
    var raster = _text.Rasterize(text, style);
    var quad = TextPlacement.Compute(
        Map(anchor),
        raster.ContentW,
        raster.ContentH,
        style.Align,
        style.OffsetXPx,
        style.OffsetYPx,
        style.RotationDegrees);
    // The angle is negated because screen Y grows downward, so positive degrees turn the label
    // counter-clockwise on screen.
    double radians = -style.RotationDegrees * Math.PI / 180.0;
    var xAxis = new Vector2d(Math.Cos(radians), Math.Sin(radians));
    var yAxis = new Vector2d(-Math.Sin(radians), Math.Cos(radians));
    // Steps back from the content corner P0 by the content's left and top offsets along the
    // rotated axes, giving the bitmap's top-left corner.
    var rasterOrigin = quad.P0 -
        raster.ContentLeft * xAxis -
        raster.ContentTop * yAxis;
    bool snappedRasterOrigin = TextPlacement.TrySnapRasterOrigin(
        rasterOrigin,
        style.RotationDegrees,
        out Vector2d snappedOrigin);
    if (snappedRasterOrigin)
    {
      // The quad moves by the same delta, so the returned geometry matches the drawn pixels.
      var delta = snappedOrigin - rasterOrigin;
      quad = new TextQuad(quad.P0 + delta, quad.P1 + delta, quad.P2 + delta, quad.P3 + delta);
      rasterOrigin = snappedOrigin;
    }
    var widthEnd = rasterOrigin + raster.Image.Width * xAxis;
    var heightEnd = rasterOrigin + raster.Image.Height * yAxis;
    var fillCorner = widthEnd + raster.Image.Height * yAxis;
    // Nearest sampling only when snapped, where texels meet pixels one to one. The texture lives
    // for this call only and is deleted by EndTexture.
    int tex = UploadTexture(
        raster.Image,
        snappedRasterOrigin ? TextureMinFilter.Nearest : TextureMinFilter.Linear);
    // The bitmap is transparent around the glyphs: it is blended over what is already drawn,
    // whatever blending the host left on.
    GL.Enable(EnableCap.Blend);
    GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
    GL.Color4(1f, 1f, 1f, 1f);
    GL.Begin(PrimitiveType.Quads);
    Emit2D(rasterOrigin, 0, 0);
    Emit2D(widthEnd, 1, 0);
    Emit2D(fillCorner, 1, 1);
    Emit2D(heightEnd, 0, 1);
    GL.End();
    EndTexture(tex);
    return quad;
  }

  public void DrawImage(ImageBuffer image, in Bounds2d extent)
  {
    var bl = Map(new Vector3d(extent.MinX, extent.MaxY, 0)); // up in world => top in screen
    var br = Map(new Vector3d(extent.MaxX, extent.MaxY, 0));
    var tr = Map(new Vector3d(extent.MaxX, extent.MinY, 0));
    var tl = Map(new Vector3d(extent.MinX, extent.MinY, 0));
    // Cached texture: re-uploading the whole raster each frame would be
    // costly. Texturing state is restored at the end.
    int tex = GetOrCreateImageTexture(image);
    GL.Enable(EnableCap.Texture2D);
    GL.BindTexture(TextureTarget.Texture2D, tex);
    GL.Color4(1f, 1f, 1f, 1f);
    GL.Begin(PrimitiveType.Quads);
    Emit2D(bl, 0, 0);
    Emit2D(br, 1, 0);
    Emit2D(tr, 1, 1);
    Emit2D(tl, 0, 1);
    GL.End();
    GL.BindTexture(TextureTarget.Texture2D, 0);
    GL.Disable(EnableCap.Texture2D);
  }

  private int GetOrCreateImageTexture(ImageBuffer image)
  {
    int found = -1;
    // Runs in reverse so RemoveAt skips no entry. Each call also deletes the GL textures of
    // collected buffers.
    for (int i = _imageTextures.Count - 1; i >= 0; i--)
    {
      if (!_imageTextures[i].Item1.TryGetTarget(out var tracked))
      {
        GL.DeleteTexture(_imageTextures[i].Item2);
        _imageTextures.RemoveAt(i);
      }
      else if (ReferenceEquals(tracked, image))
        found = _imageTextures[i].Item2;
    }
    if (found >= 0)
      return found;
    int tex = UploadTexture(image, TextureMinFilter.Linear);
    // UploadTexture leaves texturing enabled and bound. DrawImage re-enables it around its own
    // draw.
    GL.BindTexture(TextureTarget.Texture2D, 0);
    GL.Disable(EnableCap.Texture2D);
    _imageTextures.Add((new WeakReference<ImageBuffer>(image), tex));
    return tex;
  }

  public IGeometryCache CreateCache(MeshData mesh) => new GLGeometryCache(mesh);

  public void DrawMesh(IGeometryCache mesh, in MaterialStyle material)
  {
    if (mesh is not GLGeometryCache gl)
      throw new ArgumentException("Geometry cache was not created by this backend.", nameof(mesh));
    if (_scene is {} scene)
    {
      // Scene pass: lit mesh through the full scene projection. Wireframe
      // and cull toggles are strictly local to this draw.
      bool wire = material.Wireframe;
      bool cull = material.Cull;
      if (wire) { GL.PolygonMode(TriangleFace.FrontAndBack, PolygonMode.Line); }
      if (cull) { GL.Enable(EnableCap.CullFace); }
      DrawMeshScene(gl, material, scene, _sceneObjectDepth > 0);
      if (cull) { GL.Disable(EnableCap.CullFace); }
      if (wire) { GL.PolygonMode(TriangleFace.FrontAndBack, PolygonMode.Fill); }
      return;
    }
    // Vertex colors are used only when both requested and present. Otherwise the plain list takes
    // the material color.
    bool useVertexColors = material.UseVertexColors && gl.Mesh.VertexColors != null;
    // The colored list sets a color per vertex, so no flat color is set for it.
    int list = gl.GetList(useVertexColors);
    if (!useVertexColors) GL.Color4(material.Color);

    GL.MatrixMode(MatrixMode.Modelview);
    GL.PushMatrix();
    // Per-vertex positions go straight to GL, so no per-vertex Vector3d TransformPosition
    // would be applied; bake the current push stack into one matrix on the GL stack instead.
    var m = WorldToScreenAffine(gl.Anchor);
    GL.MultMatrix(ref m);
    // The colours carry the layer's opacity and its transparent no-data cells: they are blended
    // over what is drawn beneath, and the host's blending is left as it was.
    bool blend = GL.IsEnabled(EnableCap.Blend);
    GL.Enable(EnableCap.Blend);
    GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
    GL.CallList(list);
    if (!blend) GL.Disable(EnableCap.Blend);
    GL.PopMatrix();
  }

  /// <summary>
  /// Opens a scene pass: loads the scene's projection and ModelView, enables
  /// depth testing and applies the scene light. Disposing the returned scope
  /// restores the previous state.
  /// </summary>
  public IDisposable BeginScene(in SceneState state)
  {
    // The outer scene is saved so nested BeginScene scopes restore it on dispose.
    var previousScene = _scene;
    _scene = state;
    GL.MatrixMode(MatrixMode.Projection);
    GL.PushMatrix();
    var projection = ToFloat(state.Projection);
    GL.LoadMatrix(ref projection);
    GL.MatrixMode(MatrixMode.Modelview);
    GL.PushMatrix();
    var modelView = ToFloat(state.ModelView);
    GL.LoadMatrix(ref modelView);
    GL.Enable(EnableCap.DepthTest);
    // With Less, coplanar fragments drawn later fail the depth test. DrawMeshScene's polygon
    // offset separates such layers.
    GL.DepthFunc(DepthFunction.Less);
    // Line smoothing is switched off for the scene pass and the caller's
    // setting is restored afterwards.
    bool lineSmooth = GL.IsEnabled(EnableCap.LineSmooth);
    if (lineSmooth) GL.Disable(EnableCap.LineSmooth);
    ApplyLight(state.Light, state.LightDirectionForModelView);
    return new PopScope(() =>
    {
      _scene = previousScene;
      // After the scope, lighting, LIGHT0, normalize and depth test are off, whatever their state
      // before BeginScene.
      GL.Disable(EnableCap.Lighting);
      GL.Disable(EnableCap.Light0);
      GL.Disable(EnableCap.Normalize);
      GL.Disable(EnableCap.DepthTest);
      if (lineSmooth) GL.Enable(EnableCap.LineSmooth);
      // The stacks are popped in reverse push order, and the scope leaves ModelView as the current
      // matrix mode.
      GL.MatrixMode(MatrixMode.Modelview);
      GL.PopMatrix();
      GL.MatrixMode(MatrixMode.Projection);
      GL.PopMatrix();
      GL.MatrixMode(MatrixMode.Modelview);
    });
  }

  /// <summary>
  /// Sets up a single directional light (LIGHT0) with two-sided lighting and
  /// the scene's global ambient, ambient, diffuse and specular colors.
  /// </summary>
  private static void ApplyLight(in LightSettings light, in Vector3d direction)
  {
    // A disabled light only turns off LIGHT0. Scene draws then skip lighting because they check
    // scene.Light.Enabled.
    if (!light.Enabled)
    {
      GL.Disable(EnableCap.Light0);
      return;
    }
    // Normals are renormalized after the ModelView, which PushTransform may scale.
    GL.Enable(EnableCap.Normalize);
    GL.ShadeModel(ShadingModel.Smooth);
    float a = light.GlobalAmbient;
    GL.LightModel(LightModelParameter.LightModelAmbient, new[] { a, a, a, 1f });
    // Two-sided lighting gives back faces the flipped normal, so open meshes stay lit from behind.
    GL.LightModel(LightModelParameter.LightModelTwoSide, 1);
    // GL transforms this position by the ModelView current at the call, which is the scene
    // ModelView loaded in BeginScene. w = 0 makes LIGHT0 directional.
    GL.Light(LightName.Light0, LightParameter.Position, new[]
    {
      (float)direction.X, (float)direction.Y, (float)direction.Z, 0f
    });
    GL.Light(LightName.Light0, LightParameter.Ambient, Rgba(light.Ambient));
    GL.Light(LightName.Light0, LightParameter.Diffuse, Rgba(light.Diffuse));
    GL.Light(LightName.Light0, LightParameter.Specular, Rgba(light.Specular));
    GL.Enable(EnableCap.Light0);
  }

  /// <summary>
  /// Lit, optionally vertex-colored and textured scene draw from a geometry
  /// cache, with the material's depth bias applied through polygon offset.
  /// All state this method sets is restored before it returns.
  /// </summary>
  private static void DrawMeshScene(
      GLGeometryCache cache, in MaterialStyle material, in SceneState scene,
      bool objectLocal)
  {
    // Buffers encode offsets from the scene anchor, so a changed anchor
    // re-uploads. Inside a PushTransform scope the object transform carries
    // the anchor, so the buffers stay anchor-free.
    cache.EnsureScene(objectLocal ? Vector3d.Zero : scene.Anchor);
    bool colors = material.UseVertexColors && cache.HasColors;
    bool lit = material.Lit
        && cache.HasNormals
        && scene.Light.Enabled;
    bool textured = cache.HasTexture;
    // Only filled polygons are offset. Under wireframe line mode, the bias set below has no
    // effect.
    GL.Enable(EnableCap.PolygonOffsetFill);
    // Ranks are DepthBias + 8, clamped at 0, so any DepthBias of -8 or below gets no offset.
    // Worked: DepthBias 0 gives rank 8, factor 8/64 + 0.5 = 0.625 and units 8/8 = 1.0. DepthBias
    // -5 gives rank 3, factor about 0.047 and units 0.375. At rank 4 the factor jumps from 3/64 to
    // 4/64 + 0.5.
    int biasRank = Math.Max(0, material.DepthBias + DepthBiasFrontTier);
    float biasFactor = biasRank * DepthBiasSlopePerRank
        + (biasRank >= DepthBiasDecalRank ? DepthBiasSlopeBase : 0f);
    GL.PolygonOffset(biasFactor, biasRank * DepthBiasUnitsPerRank);
    if (lit)
    {
      GL.Enable(EnableCap.Lighting);
      SetupMaterial(material, useVertexColors: colors);
    }
    else
    {
      GL.Disable(EnableCap.Lighting);
    }
    // White under Modulate shows the texture unchanged.
    if (!colors)
      GL.Color4(textured ? Color.White : material.Color);
    if (textured)
    {
      GL.Enable(EnableCap.Texture2D);
      GL.BindTexture(TextureTarget.Texture2D, cache.SceneTexture);
    }
    cache.BindScene(useVertexColors: colors, textured: textured);
    // Two-pass depth: a depth-only prepass, then a color pass over the
    // exactly matching depths.
    if (material.TwoPassDepth)
    {
      GL.ColorMask(false, false, false, false);
      GL.DepthMask(true);
      cache.DrawSceneElements();
      GL.ColorMask(true, true, true, true);
      GL.DepthMask(false);
      GL.DepthFunc(DepthFunction.Equal);
      cache.DrawSceneElements();
      // Leaves mask true and function Less, the state BeginScene sets.
      GL.DepthMask(true);
      GL.DepthFunc(DepthFunction.Less);
    }
    else
    {
      cache.DrawSceneElements();
    }
    cache.UnbindScene();
    if (textured)
    {
      // A leaked binding would retexture the following draws.
      GL.BindTexture(TextureTarget.Texture2D, 0);
      GL.Disable(EnableCap.Texture2D);
    }
    if (lit) GL.Disable(EnableCap.Lighting);
    GL.PolygonOffset(0f, 0f);
    GL.Disable(EnableCap.PolygonOffsetFill);
  }

  private static void SetupMaterial(in MaterialStyle m, bool useVertexColors)
  {
    float s = m.Specular;
    if (useVertexColors)
    {
      // Diffuse/ambient track the per-vertex color.
      GL.Enable(EnableCap.ColorMaterial);
      GL.ColorMaterial(TriangleFace.FrontAndBack, ColorMaterialParameter.AmbientAndDiffuse);
    }
    else
    {
      GL.Disable(EnableCap.ColorMaterial);
      GL.Material(TriangleFace.FrontAndBack, MaterialParameter.Ambient, Rgba(m.Color, m.Ambient));
      // Rgba with a scale multiplies RGB and keeps alpha. Worked: color (200, 100, 0, 255) with
      // Ambient 0.5 gives (0.392, 0.196, 0, 1).
      GL.Material(TriangleFace.FrontAndBack, MaterialParameter.Diffuse, Rgba(m.Color, m.Diffuse));
    }
    GL.Material(TriangleFace.FrontAndBack, MaterialParameter.Specular, new[] { s, s, s, 1f });
    GL.Material(TriangleFace.FrontAndBack, MaterialParameter.Shininess, m.Shininess);
  }

  /// <summary>
  /// Marker sprites: point sprites through the scene projection (anchor
  /// offset) shaded by the lit-sphere shader. Vertex array and buffers are
  /// created per call and released afterwards. Outside a scene pass the
  /// points are drawn as plain 2D symbols.
  /// </summary>
  public void DrawPointSprites(ReadOnlySpan<Vector3d> pts, ReadOnlySpan<Color> colors,
      float sizePx)
  {
    // Checked before the empty test, so mismatched spans always throw.
    if (colors.Length != pts.Length)
      throw new ArgumentException("One color per point required.", nameof(colors));
    // No points means no GL work and no shader compile.
    if (pts.Length == 0) return;
    if (_scene is not {} scene)
    {
      // Screen-space fallback: plain 2D draw.
      DrawPoints(pts, colors, new SymbolStyle(Color.White, sizePx, SymbolShape.Circle));
      return;
    }
    int n = pts.Length;
    float[] posData = new float[n * 3];
    float[] colData = new float[n * 4];
    for (int i = 0; i < n; i++)
    {
      // Anchor-relative, like scene mesh buffers, so the float conversion keeps precision.
      var d = pts.At(i) - scene.Anchor;
      posData[i * 3] = (float)d.X;
      posData[i * 3 + 1] = (float)d.Y;
      posData[i * 3 + 2] = (float)d.Z;
      var c = colors.At(i);
      colData[i * 4] = c.R / 255f;
      colData[i * 4 + 1] = c.G / 255f;
      colData[i * 4 + 2] = c.B / 255f;
      colData[i * 4 + 3] = c.A / 255f;
    }
    // Compiled on first scene use, which needs a current GL context.
    var program = SpriteProgram;
    program.Use();
    GL.GetFloat(GetPName.ProjectionMatrix, out Matrix4 proj);
    GL.GetFloat(GetPName.ModelviewMatrix, out Matrix4 mv);
    // OpenTK matrices use row vectors, so mv * proj applies the ModelView first. This matches P·MV
    // in GL's column convention, which is why the upload passes transpose = false.
    Matrix4 mvp = mv * proj;
    GL.UniformMatrix4(program.UniformLocation("MVP"), false, ref mvp);
    GL.GenVertexArrays(1, out int vao);
    GL.BindVertexArray(vao);
    GL.GenBuffers(1, out int pb); GL.BindBuffer(BufferTarget.ArrayBuffer, pb);
    GL.BufferData(BufferTarget.ArrayBuffer, posData.Length * sizeof(float), posData, BufferUsageHint.StreamDraw);
    GL.EnableVertexAttribArray(0);
    GL.VertexAttribPointer(0, 3, VertexAttribPointerType.Float, false, 0, 0);
    GL.GenBuffers(1, out int cb); GL.BindBuffer(BufferTarget.ArrayBuffer, cb);
    GL.BufferData(BufferTarget.ArrayBuffer, colData.Length * sizeof(float), colData, BufferUsageHint.StreamDraw);
    GL.EnableVertexAttribArray(1);
    GL.VertexAttribPointer(1, 4, VertexAttribPointerType.Float, false, 0, 0);
    // The point sprite state is what gives the fragment shader a varying gl_PointCoord.
    GL.Enable(EnableCap.PointSprite);
    // Sizes below 1 are raised to one pixel.
    GL.PointSize(MathF.Max(sizePx, 1f));
    GL.DrawArrays(PrimitiveType.Points, 0, n);
    GL.Disable(EnableCap.PointSprite);
    GL.DisableVertexAttribArray(0);
    GL.DisableVertexAttribArray(1);
    GL.BindVertexArray(0);
    GL.DeleteBuffer(pb); GL.DeleteBuffer(cb); GL.DeleteVertexArray(vao);
    // Unbinds the program so following fixed-function draws are not shaded by it.
    GL.UseProgram(0);
  }

  private GLShaderProgram SpriteProgram =>
      _spriteProgram ??= new GLShaderProgram(SpriteVertexSrc, SpriteFragmentSrc);

  public IDisposable PushTransform(in Matrix4d worldTransform)
  {
    if (_scene is {} scene)
    {
      // Scene pass: fold the object transform, made anchor-relative, under
      // the shared ModelView on the MODELVIEW stack. Geometry emitted under
      // the scope is raw local.
      var effective = worldTransform * Matrix4d.CreateTranslation(-scene.Anchor) * scene.ModelView;
      GL.MatrixMode(MatrixMode.Modelview);
      GL.PushMatrix();
      var f = ToFloat(effective);
      GL.LoadMatrix(ref f);
      // While this count is above zero, Emit ships raw vertices and DrawMeshScene builds
      // anchor-free buffers.
      _sceneObjectDepth++;
      return new PopScope(() =>
      {
        _sceneObjectDepth--;
        GL.MatrixMode(MatrixMode.Modelview);
        GL.PopMatrix();
      });
    }
    _transforms.Add(worldTransform);
    // Removes the last entry, so scopes must be disposed in reverse push order.
    return new PopScope(() => _transforms.RemoveAt(_transforms.Count - 1));
  }

  public IDisposable PushClip(in Bounds2d worldRect)
  {
    if (_scene is not null)
    {
      // No scissor clipping inside a scene pass.
      return new PopScope(() => { });
    }
    var cs = new[] { Map(new Vector3d(worldRect.MinX, worldRect.MinY, 0)),
                     Map(new Vector3d(worldRect.MaxX, worldRect.MinY, 0)),
                     Map(new Vector3d(worldRect.MaxX, worldRect.MaxY, 0)),
                     Map(new Vector3d(worldRect.MinX, worldRect.MaxY, 0)) };
    // Min and max are taken over all four mapped corners, since the transforms and the Y flip can
    // rotate or mirror the rectangle.
    double minX = Math.Min(Math.Min(cs[0].X, cs[1].X), Math.Min(cs[2].X, cs[3].X));
    double maxX = Math.Max(Math.Max(cs[0].X, cs[1].X), Math.Max(cs[2].X, cs[3].X));
    double minY = Math.Min(Math.Min(cs[0].Y, cs[1].Y), Math.Min(cs[2].Y, cs[3].Y));
    double maxY = Math.Max(Math.Max(cs[0].Y, cs[1].Y), Math.Max(cs[2].Y, cs[3].Y));
    // The enclosing rect is captured now so the pop can restore it. A nested clip replaces the
    // outer scissor rather than intersecting with it.
    var previous = _scissorStack.Count > 0 ? _scissorStack[^1] : null;
    // GL scissor Y counts from the bottom of the window, so the top edge is flipped against
    // HeightPx. Worked: with HeightPx 600 and screen Y from 100 to 200.5, this gives y = 600 - 201
    // = 399 and h = ceil(100.5) = 101.
    var rect = ((int)minX, _view.HeightPx - (int)Math.Ceiling(maxY), (int)Math.Ceiling(maxX - minX), (int)Math.Ceiling(maxY - minY));
    _scissorStack.Add(rect);
    GL.Enable(EnableCap.ScissorTest);
    GL.Scissor(rect.Item1, rect.Item2, rect.Item3, rect.Item4);
    return new PopScope(() =>
    {
      _scissorStack.RemoveAt(_scissorStack.Count - 1);
      if (previous is not null) GL.Scissor(previous.Value.X, previous.Value.Y, previous.Value.W, previous.Value.H);
      else GL.Disable(EnableCap.ScissorTest);
    });
  }

  /// <summary>Affine approximation of the current transform stack (+ view) as a column-vector matrix.</summary>
  private Matrix4d WorldToScreenAffine(Vector3d anchor)
  {
    var o = Map(anchor);
    var dx = Map(anchor + Vector3d.UnitX);
    var dy = Map(anchor + Vector3d.UnitY);
    // Rows are the screen images of the unit X and Y steps and of the anchor. The zero third row
    // drops Z. Worked: if the anchor maps to (100, 50), anchor+X to (102, 50) and anchor+Y to
    // (100, 48), the rows are (2, 0), (0, -2) and translation (100, 50). A list vertex at local
    // (0, 0) then lands on (100, 50).
    return new Matrix4d(
        dx.X - o.X, dx.Y - o.Y, 0, 0,
        dy.X - o.X, dy.Y - o.Y, 0, 0,
        0, 0, 0, 0,
        o.X, o.Y, 0, 1);
  }

  private static void Emit2D(Vector2d p, float s, float t) { GL.TexCoord2(s, t); GL.Vertex3(p.X, p.Y, 0.0); }

  private void BeginUnlit()
  {
    // Outside a scene pass, lighting is left alone.
    if (_scene is not null) GL.Disable(EnableCap.Lighting);
  }

  private static void SetStipple(LineDash dash)
  {
    switch (dash)
    {
      // A factor of 1 makes each pattern bit cover one pixel.
      case LineDash.Dash: GL.Enable(EnableCap.LineStipple); GL.LineStipple(1, 0x0F0F); break;
      case LineDash.Dot: GL.Enable(EnableCap.LineStipple); GL.LineStipple(1, 0x00FF); break;
      case LineDash.DashDot: GL.Enable(EnableCap.LineStipple); GL.LineStipple(1, 0x18FF); break;
      // 0xF888 does not fit a signed short, so the cast selects the ushort overload.
      case LineDash.DashDotDot: GL.Enable(EnableCap.LineStipple); GL.LineStipple(1, (ushort)0xF888); break;
      default: GL.Disable(EnableCap.LineStipple); break;
    }
  }

  private static int UploadTexture(
      ImageBuffer image,
      TextureMinFilter filter = TextureMinFilter.Linear)
  {
    int tex = GL.GenTexture();
    GL.Enable(EnableCap.Texture2D);
    GL.BindTexture(TextureTarget.Texture2D, tex);
    GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)filter);
    GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)filter);
    GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
    GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
    GL.TexEnv(TextureEnvTarget.TextureEnv, TextureEnvParameter.TextureEnvMode, (int)TextureEnvMode.Modulate);
    GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, image.Width, image.Height, 0, PixelFormat.Rgba, PixelType.UnsignedByte, image.Pixels);
    return tex;
  }

  private static void EndTexture(int tex)
  {
    GL.BindTexture(TextureTarget.Texture2D, 0);
    GL.Disable(EnableCap.Texture2D);
    GL.DeleteTexture(tex);
  }

  private static Matrix4 ToFloat(in Matrix4d m) => new(
      (float)m.M11, (float)m.M12, (float)m.M13, (float)m.M14,
      (float)m.M21, (float)m.M22, (float)m.M23, (float)m.M24,
      (float)m.M31, (float)m.M32, (float)m.M33, (float)m.M34,
      (float)m.M41, (float)m.M42, (float)m.M43, (float)m.M44);

  private static float[] Rgba(Color c) => new[] { c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f };

  private static float[] Rgba(Color c, float scale) =>
      new[] { c.R / 255f * scale, c.G / 255f * scale, c.B / 255f * scale, c.A / 255f };

  /// <summary>
  /// Per-mesh geometry cache. For 2D draws the mesh is compiled into display
  /// lists on first use (plain and vertex-colored); for scene draws it is
  /// uploaded into anchor-relative vertex buffers plus an element buffer.
  /// </summary>
  private sealed class GLGeometryCache : IGeometryCache
  {
    private int _plainList;
    private int _coloredList;

    // Scene vertex buffers: anchor-relative float32 positions, normals,
    // vertex colors, texture coordinates and one static element buffer.
    private int _sPos, _sNorm, _sCol, _sTex, _sIdx;
    private int _sIndexCount;
    private int _sTexObj;
    private bool _sBuilt;
    private Vector3d _sAnchor;

    public GLGeometryCache(MeshData mesh)
    {
      Mesh = mesh;
      // The anchor stays fixed for the cache's lifetime. Display lists store positions relative to
      // it.
      Anchor = CentreOf(mesh);
    }

    public MeshData Mesh { get; }

    /// <summary>
    /// Centre of the mesh's XY bounding box; display-list vertices are stored
    /// relative to it.
    /// </summary>
    public Vector3d Anchor { get; }

    private static Vector3d CentreOf(MeshData mesh)
    {
      var pts = mesh.Positions;
      if (pts.Length == 0) return Vector3d.Zero;
      double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
      foreach (var p in pts)
      {
        if (p.X < minX) minX = p.X; if (p.X > maxX) maxX = p.X;
        if (p.Y < minY) minY = p.Y; if (p.Y > maxY) maxY = p.Y;
      }
      // Z is always 0, so only XY is recentred. An empty mesh anchors at the origin.
      return new Vector3d((minX + maxX) / 2.0, (minY + maxY) / 2.0, 0.0);
    }

    public bool HasNormals => Mesh.Normals != null;

    public bool HasColors => Mesh.VertexColors != null;

    public bool HasTexture => Mesh.Texture != null && Mesh.TexCoords != null;

    /// <summary>The resident scene texture object, 0 when there is none.</summary>
    public int SceneTexture => _sTexObj;

    /// <summary>
    /// Returns the display list for the mesh, compiling it on first use.
    /// </summary>
    public int GetList(bool withVertexColors)
    {
      if (withVertexColors)
      {
        // A handle of 0 means not yet compiled, since GenLists returns nonzero names for new
        // lists.
        if (_coloredList == 0) _coloredList = Compile(withVertexColors: true);
        return _coloredList;
      }
      if (_plainList == 0) _plainList = Compile(withVertexColors: false);
      return _plainList;
    }

    private int Compile(bool withVertexColors)
    {
      var list = GL.GenLists(1);
      GL.NewList(list, ListMode.Compile);
      GL.Begin(PrimitiveType.Triangles);
      foreach (int t in Mesh.TriangleIndices)
      {
        if (withVertexColors)
          GL.Color4(Mesh.VertexColors![t]);
        var p = Mesh.Positions[t] - Anchor;
        // Z is dropped, so 2D lists are flat at z = 0.
        GL.Vertex3(p.X, p.Y, 0.0);
      }
      GL.End();
      GL.EndList();
      return list;
    }

    public void EnsureScene(Vector3d anchor)
    {
      // Rebuilds only on first use or a changed anchor. A rebuild re-uploads every buffer and the
      // texture.
      if (_sBuilt && _sAnchor == anchor) return;
      ReleaseScene();
      _sAnchor = anchor;
      int n = Mesh.Positions.Length;
      var pos = new float[n * 3];
      for (int i = 0; i < n; i++)
      {
        var d = Mesh.Positions[i] - anchor;
        pos[i * 3] = (float)d.X; pos[i * 3 + 1] = (float)d.Y; pos[i * 3 + 2] = (float)d.Z;
      }
      _sPos = ArrayBuffer(pos);
      if (HasNormals)
      {
        // Normals, colors and texture coordinates are read one per position, n entries each.
        var nrm = new float[n * 3];
        for (int i = 0; i < n; i++)
        {
          var v = Mesh.Normals![i];
          nrm[i * 3] = (float)v.X; nrm[i * 3 + 1] = (float)v.Y; nrm[i * 3 + 2] = (float)v.Z;
        }
        _sNorm = ArrayBuffer(nrm);
      }
      if (HasColors)
      {
        var col = new float[n * 4];
        for (int i = 0; i < n; i++)
        {
          var c = Mesh.VertexColors![i];
          col[i * 4] = c.R / 255f; col[i * 4 + 1] = c.G / 255f;
          col[i * 4 + 2] = c.B / 255f; col[i * 4 + 3] = c.A / 255f;
        }
        _sCol = ArrayBuffer(col);
      }
      if (HasTexture)
      {
        var uv = new float[n * 2];
        for (int i = 0; i < n; i++)
        {
          var v = Mesh.TexCoords![i];
          uv[i * 2] = (float)v.X; uv[i * 2 + 1] = (float)v.Y;
        }
        _sTex = ArrayBuffer(uv);
        _sTexObj = GLRenderContext.UploadTexture(Mesh.Texture!);
        // UploadTexture leaves texturing enabled and the object bound;
        // restore that before drawing.
        GL.BindTexture(TextureTarget.Texture2D, 0);
        GL.Disable(EnableCap.Texture2D);
      }
      var idx = new uint[Mesh.TriangleIndices.Length];
      for (int i = 0; i < idx.Length; i++) idx[i] = (uint)Mesh.TriangleIndices[i];
      GL.GenBuffers(1, out _sIdx);
      GL.BindBuffer(BufferTarget.ElementArrayBuffer, _sIdx);
      GL.BufferData(BufferTarget.ElementArrayBuffer, idx.Length * sizeof(uint), idx, BufferUsageHint.StaticDraw);
      GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
      _sIndexCount = idx.Length;
      _sBuilt = true;
    }

    public void BindScene(bool useVertexColors, bool textured)
    {
      GL.BindBuffer(BufferTarget.ArrayBuffer, _sPos);
      GL.VertexPointer(3, VertexPointerType.Float, 0, IntPtr.Zero);
      GL.EnableClientState(ArrayCap.VertexArray);
      if (HasNormals)
      {
        GL.BindBuffer(BufferTarget.ArrayBuffer, _sNorm);
        GL.NormalPointer(NormalPointerType.Float, 0, IntPtr.Zero);
        GL.EnableClientState(ArrayCap.NormalArray);
      }
      if (useVertexColors && HasColors)
      {
        GL.BindBuffer(BufferTarget.ArrayBuffer, _sCol);
        GL.ColorPointer(4, ColorPointerType.Float, 0, IntPtr.Zero);
        GL.EnableClientState(ArrayCap.ColorArray);
      }
      if (textured && HasTexture)
      {
        GL.BindBuffer(BufferTarget.ArrayBuffer, _sTex);
        GL.TexCoordPointer(2, TexCoordPointerType.Float, 0, IntPtr.Zero);
        GL.EnableClientState(ArrayCap.TextureCoordArray);
      }
      // The element buffer stays bound, since DrawSceneElements reads indices from offset zero of
      // it.
      GL.BindBuffer(BufferTarget.ElementArrayBuffer, _sIdx);
    }

    public void DrawSceneElements() =>
        GL.DrawElements(PrimitiveType.Triangles, _sIndexCount, DrawElementsType.UnsignedInt, IntPtr.Zero);

    public void UnbindScene()
    {
      // All four client arrays are disabled whether or not BindScene enabled them.
      GL.DisableClientState(ArrayCap.VertexArray);
      GL.DisableClientState(ArrayCap.NormalArray);
      GL.DisableClientState(ArrayCap.ColorArray);
      GL.DisableClientState(ArrayCap.TextureCoordArray);
      GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
      GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
    }

    private static int ArrayBuffer(float[] data)
    {
      GL.GenBuffers(1, out int b);
      GL.BindBuffer(BufferTarget.ArrayBuffer, b);
      GL.BufferData(BufferTarget.ArrayBuffer, data.Length * sizeof(float), data, BufferUsageHint.StaticDraw);
      GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
      return b;
    }

    private void ReleaseScene()
    {
      // Handles of 0 are skipped, so after the first call, repeated calls do nothing.
      if (_sPos != 0) { GL.DeleteBuffer(_sPos); _sPos = 0; }
      if (_sNorm != 0) { GL.DeleteBuffer(_sNorm); _sNorm = 0; }
      if (_sCol != 0) { GL.DeleteBuffer(_sCol); _sCol = 0; }
      if (_sTex != 0) { GL.DeleteBuffer(_sTex); _sTex = 0; }
      if (_sIdx != 0) { GL.DeleteBuffer(_sIdx); _sIdx = 0; }
      if (_sTexObj != 0) { GL.DeleteTexture(_sTexObj); _sTexObj = 0; }
      _sIndexCount = 0;
      _sBuilt = false;
    }

    public void Dispose()
    {
      if (_plainList != 0) { GL.DeleteLists(_plainList, 1); _plainList = 0; }
      if (_coloredList != 0) { GL.DeleteLists(_coloredList, 1); _coloredList = 0; }
      ReleaseScene();
    }
  }

  /// <summary>Re-entrancy-safe pop-on-dispose (idempotent: null-after-first).</summary>
  private sealed class PopScope : IDisposable
  {
    private Action? _pop;
    public PopScope(Action pop) => _pop = pop;
    public void Dispose()
    {
      _pop?.Invoke();
      _pop = null;
    }
  }

}
