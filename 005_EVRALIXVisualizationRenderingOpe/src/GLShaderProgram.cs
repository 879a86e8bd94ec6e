using OpenTK.Graphics.OpenGL;

namespace EVRALIX.Visualization.Rendering.OpenGL;

/// <summary>
/// A linked vertex and fragment shader program. Compiling, linking and
/// deleting need the owning GL context current.
/// </summary>
internal sealed class GLShaderProgram : IDisposable
{
  private int _program;

  // Uniform locations by name, looked up once per program.
  private readonly Dictionary<string, int> _uniforms = new();

  /// <exception cref="InvalidOperationException">A shader does not compile or the program does not link; the message carries the GL info log.</exception>
  public GLShaderProgram(string vertexSource, string fragmentSource)
  {
    int vertex = Compile(ShaderType.VertexShader, vertexSource);
    int fragment;
    try
    {
      fragment = Compile(ShaderType.FragmentShader, fragmentSource);
    }
    catch
    {
      GL.DeleteShader(vertex);
      throw;
    }
    _program = GL.CreateProgram();
    GL.AttachShader(_program, vertex);
    GL.AttachShader(_program, fragment);
    GL.LinkProgram(_program);
    // The linked program keeps the compiled code, so the shader objects go now.
    GL.DetachShader(_program, vertex);
    GL.DetachShader(_program, fragment);
    GL.DeleteShader(vertex);
    GL.DeleteShader(fragment);
    GL.GetProgram(_program, GetProgramParameterName.LinkStatus, out int linked);
    if (linked == 0)
    {
      string log = GL.GetProgramInfoLog(_program);
      GL.DeleteProgram(_program);
      _program = 0;
      throw new InvalidOperationException("Shader program did not link: " + log);
    }
  }

  private static int Compile(ShaderType type, string source)
  {
    int shader = GL.CreateShader(type);
    GL.ShaderSource(shader, source);
    GL.CompileShader(shader);
    GL.GetShader(shader, ShaderParameter.CompileStatus, out int compiled);
    if (compiled == 0)
    {
      string log = GL.GetShaderInfoLog(shader);
      GL.DeleteShader(shader);
      throw new InvalidOperationException($"{type} did not compile: {log}");
    }
    return shader;
  }

  /// <summary>Makes this the current program.</summary>
  public void Use() => GL.UseProgram(_program);

  /// <summary>The location of uniform <paramref name="name"/>; -1 when the program has no such active uniform.</summary>
  public int UniformLocation(string name)
  {
    if (!_uniforms.TryGetValue(name, out int location))
      _uniforms[name] = location = GL.GetUniformLocation(_program, name);
    return location;
  }

  public void Dispose()
  {
    if (_program != 0) GL.DeleteProgram(_program);
    _program = 0;
    _uniforms.Clear();
  }
}
