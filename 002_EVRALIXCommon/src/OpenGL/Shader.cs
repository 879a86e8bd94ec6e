using System;
using System.Collections.Generic;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.Common.OpenGL
{
	/// <summary>
	/// Builds the GLSL programs of the 3D layers (polylines, vectors, particles) from their source.
	/// </summary>
	public static class Shader
	{
		/// <summary>GL_GEOMETRY_SHADER, which the served ShaderType list does not name.</summary>
		private const ShaderType GeometryShader = (ShaderType)0x8DD9;

		/// <summary>
		/// Compiles the vertex, fragment and (when given) geometry shader, links them into a program
		/// and returns its id. The attribute locations are those the shaders declare with
		/// layout(location = n); attributes lists them by location and name as the callers bind
		/// their buffers.
		/// </summary>
		public static int CreateProgram(string vertexSource, string fragmentSource, string geometrySource, Dictionary<int, string> attributes)
		{
			List<int> shaders = new List<int>();
			shaders.Add(Compile(ShaderType.VertexShader, vertexSource));
			shaders.Add(Compile(ShaderType.FragmentShader, fragmentSource));
			if (!string.IsNullOrEmpty(geometrySource))
				shaders.Add(Compile(GeometryShader, geometrySource));

			int program = GL.CreateProgram();
			foreach (int shader in shaders)
				GL.AttachShader(program, shader);
			GL.LinkProgram(program);
			// The shaders are flagged for deletion; GL frees them with the program.
			foreach (int shader in shaders)
			{
				GL.DetachShader(program, shader);
				GL.DeleteShader(shader);
			}
			GL.GetProgram(program, GetProgramParameterName.LinkStatus, out int linked);
			if (linked == 0)
			{
				string log = GL.GetProgramInfoLog(program);
				GL.DeleteProgram(program);
				throw new InvalidOperationException("Shader program failed to link: " + log);
			}
			return program;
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
				throw new InvalidOperationException(type + " failed to compile: " + log);
			}
			return shader;
		}
	}
}
