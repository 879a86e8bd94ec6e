// Stand-in for OpenTK 4's OpenTK.Graphics.OpenGL.GL (compatibility profile): only the functions and
// overloads the project calls (and the shader calls GLShaderProgram of folder 005 makes). Each one hands
// on to the same GL function of Debian's OpenTK 1.1 (libopentk1.1-cil), which calls the driver; enum
// values are the OpenGL constants, so they are handed on by number. A GL context must be current, as with
// the real library (the stand-in GLControl of stubs/OpenTK.WinForms makes one).
extern alias OpenTK1;

using System.Drawing;
using GL1 = OpenTK1::OpenTK.Graphics.OpenGL.GL;
using T1 = OpenTK1::OpenTK.Graphics.OpenGL;

namespace OpenTK.Graphics.OpenGL
{
    /// <summary>OpenGL functions (compatibility profile).</summary>
    public static unsafe partial class GL
    {
        // ---- immediate mode ----

        public static void Begin(PrimitiveType mode) => GL1.Begin((T1.PrimitiveType)mode);

        public static void End() => GL1.End();

        public static void Vertex2(double x, double y) => GL1.Vertex2(x, y);

        public static void Vertex2(float x, float y) => GL1.Vertex2(x, y);

        public static void Vertex3(double x, double y, double z) => GL1.Vertex3(x, y, z);

        public static void Vertex3(float x, float y, float z) => GL1.Vertex3(x, y, z);

        public static void Normal3(float[] v) => GL1.Normal3(v);

        public static void TexCoord2(float s, float t) => GL1.TexCoord2(s, t);

        public static void TexCoord2(int s, int t) => GL1.TexCoord2(s, t);

        public static void TexCoord3(int s, int t, int r) => GL1.TexCoord3(s, t, r);

        public static void Color3(Color color) => GL1.Color3(color.R, color.G, color.B);

        public static void Color3(float red, float green, float blue) => GL1.Color3(red, green, blue);

        public static void Color4(Color color) => GL1.Color4(color.R, color.G, color.B, color.A);

        public static void Color4(float red, float green, float blue, float alpha) => GL1.Color4(red, green, blue, alpha);

        public static void LineWidth(float width) => GL1.LineWidth(width);

        public static void PointSize(float size) => GL1.PointSize(size);

        public static void LineStipple(int factor, short pattern) => GL1.LineStipple(factor, pattern);

        public static void LineStipple(int factor, ushort pattern) => GL1.LineStipple(factor, pattern);

        // ---- state ----

        public static void Enable(EnableCap cap) => GL1.Enable((T1.EnableCap)cap);

        public static void Disable(EnableCap cap) => GL1.Disable((T1.EnableCap)cap);

        public static bool IsEnabled(EnableCap cap) => GL1.IsEnabled((T1.EnableCap)cap);

        public static void EnableClientState(ArrayCap array) => GL1.EnableClientState((T1.ArrayCap)array);

        public static void DisableClientState(ArrayCap array) => GL1.DisableClientState((T1.ArrayCap)array);

        public static void BlendFunc(BlendingFactor sfactor, BlendingFactor dfactor)
            => GL1.BlendFunc((T1.BlendingFactorSrc)sfactor, (T1.BlendingFactorDest)dfactor);

        public static void Clear(ClearBufferMask mask) => GL1.Clear((T1.ClearBufferMask)mask);

        public static void ClearColor(Color color) => GL1.ClearColor(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);

        public static void ClearColor(float red, float green, float blue, float alpha) => GL1.ClearColor(red, green, blue, alpha);

        public static void ColorMask(bool red, bool green, bool blue, bool alpha) => GL1.ColorMask(red, green, blue, alpha);

        public static void ColorMaterial(MaterialFace face, ColorMaterialParameter mode)
            => GL1.ColorMaterial((T1.MaterialFace)face, (T1.ColorMaterialParameter)mode);

        public static void ColorMaterial(TriangleFace face, ColorMaterialParameter mode)
            => GL1.ColorMaterial((T1.MaterialFace)face, (T1.ColorMaterialParameter)mode);

        public static void CullFace(CullFaceMode mode) => GL1.CullFace((T1.CullFaceMode)mode);

        public static void FrontFace(FrontFaceDirection mode) => GL1.FrontFace((T1.FrontFaceDirection)mode);

        public static void DepthFunc(DepthFunction func) => GL1.DepthFunc((T1.DepthFunction)func);

        public static void DepthMask(bool flag) => GL1.DepthMask(flag);

        public static void PolygonMode(MaterialFace face, PolygonMode mode)
            => GL1.PolygonMode((T1.MaterialFace)face, (T1.PolygonMode)mode);

        public static void PolygonMode(TriangleFace face, PolygonMode mode)
            => GL1.PolygonMode((T1.MaterialFace)face, (T1.PolygonMode)mode);

        public static void PolygonOffset(float factor, float units) => GL1.PolygonOffset(factor, units);

        public static void ShadeModel(ShadingModel mode) => GL1.ShadeModel((T1.ShadingModel)mode);

        public static void Scissor(int x, int y, int width, int height) => GL1.Scissor(x, y, width, height);

        public static void Viewport(int x, int y, int width, int height) => GL1.Viewport(x, y, width, height);

        public static void PushAttrib(AttribMask mask) => GL1.PushAttrib((T1.AttribMask)mask);

        public static void PopAttrib() => GL1.PopAttrib();

        public static void PushClientAttrib(ClientAttribMask mask) => GL1.PushClientAttrib((T1.ClientAttribMask)mask);

        public static void PopClientAttrib() => GL1.PopClientAttrib();

        public static void Finish() => GL1.Finish();

        public static void Flush() => GL1.Flush();

        public static ErrorCode GetError() => (ErrorCode)GL1.GetError();

        public static string GetString(StringName name) => GL1.GetString((T1.StringName)name);

        public static void GetInteger(GetPName pname, out int data) => GL1.GetInteger((T1.GetPName)pname, out data);

        public static void GetInteger(GetPName pname, int[] data) => GL1.GetInteger((T1.GetPName)pname, data);

        public static void ReadPixels(int x, int y, int width, int height, PixelFormat format, PixelType type, IntPtr pixels)
            => GL1.ReadPixels(x, y, width, height, (T1.PixelFormat)format, (T1.PixelType)type, pixels);

        // ---- lighting and materials ----

        public static void Light(LightName light, LightParameter pname, float[] @params)
            => GL1.Light((T1.LightName)light, (T1.LightParameter)pname, @params);

        public static void LightModel(LightModelParameter pname, float[] @params)
            => GL1.LightModel((T1.LightModelParameter)pname, @params);

        public static void LightModel(LightModelParameter pname, int param)
            => GL1.LightModel((T1.LightModelParameter)pname, param);

        public static void Material(MaterialFace face, MaterialParameter pname, float param)
            => GL1.Material((T1.MaterialFace)face, (T1.MaterialParameter)pname, param);

        public static void Material(MaterialFace face, MaterialParameter pname, float[] @params)
            => GL1.Material((T1.MaterialFace)face, (T1.MaterialParameter)pname, @params);

        public static void Material(MaterialFace face, MaterialParameter pname, int param)
            => GL1.Material((T1.MaterialFace)face, (T1.MaterialParameter)pname, param);

        public static void Material(TriangleFace face, MaterialParameter pname, float param)
            => GL1.Material((T1.MaterialFace)face, (T1.MaterialParameter)pname, param);

        public static void Material(TriangleFace face, MaterialParameter pname, float[] @params)
            => GL1.Material((T1.MaterialFace)face, (T1.MaterialParameter)pname, @params);

        // ---- matrices ----

        public static void MatrixMode(MatrixMode mode) => GL1.MatrixMode((T1.MatrixMode)mode);

        public static void LoadIdentity() => GL1.LoadIdentity();

        public static void LoadMatrix(double[] m) => GL1.LoadMatrix(m);

        public static void PushMatrix() => GL1.PushMatrix();

        public static void PopMatrix() => GL1.PopMatrix();

        public static void Ortho(double left, double right, double bottom, double top, double zNear, double zFar)
            => GL1.Ortho(left, right, bottom, top, zNear, zFar);

        // ---- display lists ----

        public static int GenLists(int range) => GL1.GenLists(range);

        public static void NewList(int list, ListMode mode) => GL1.NewList(list, (T1.ListMode)mode);

        public static void EndList() => GL1.EndList();

        public static void CallList(int list) => GL1.CallList(list);

        public static void DeleteLists(int list, int range) => GL1.DeleteLists(list, range);

        // ---- client arrays and buffers ----

        public static void VertexPointer(int size, VertexPointerType type, int stride, IntPtr pointer)
            => GL1.VertexPointer(size, (T1.VertexPointerType)type, stride, pointer);

        public static void VertexPointer<T>(int size, VertexPointerType type, int stride, T[] pointer) where T : struct
            => GL1.VertexPointer(size, (T1.VertexPointerType)type, stride, pointer);

        public static void NormalPointer(NormalPointerType type, int stride, IntPtr pointer)
            => GL1.NormalPointer((T1.NormalPointerType)type, stride, pointer);

        public static void ColorPointer(int size, ColorPointerType type, int stride, IntPtr pointer)
            => GL1.ColorPointer(size, (T1.ColorPointerType)type, stride, pointer);

        public static void ColorPointer<T>(int size, ColorPointerType type, int stride, T[] pointer) where T : struct
            => GL1.ColorPointer(size, (T1.ColorPointerType)type, stride, pointer);

        public static void TexCoordPointer(int size, TexCoordPointerType type, int stride, IntPtr pointer)
            => GL1.TexCoordPointer(size, (T1.TexCoordPointerType)type, stride, pointer);

        public static void DrawArrays(PrimitiveType mode, int first, int count)
            => GL1.DrawArrays((T1.PrimitiveType)mode, first, count);

        public static void DrawElements(PrimitiveType mode, int count, DrawElementsType type, IntPtr indices)
            => GL1.DrawElements((T1.PrimitiveType)mode, count, (T1.DrawElementsType)type, indices);

        public static void DrawElements(PrimitiveType mode, int count, DrawElementsType type, int offset)
            => GL1.DrawElements((T1.PrimitiveType)mode, count, (T1.DrawElementsType)type, offset);

        public static void DrawElements<T>(PrimitiveType mode, int count, DrawElementsType type, T[] indices) where T : struct
            => GL1.DrawElements((T1.PrimitiveType)mode, count, (T1.DrawElementsType)type, indices);

        public static void GenBuffers(int n, out int buffers) => GL1.GenBuffers(n, out buffers);

        public static void GenBuffers(int n, int[] buffers) => GL1.GenBuffers(n, buffers);

        /// <summary>Writes <paramref name="n"/> new buffer names from <paramref name="buffers"/> on (a caller's array element).</summary>
        public static void GenBuffers<T>(int n, ref T buffers) where T : unmanaged
        {
            fixed (T* p = &buffers)
                GL1.GenBuffers(n, (int*)p);
        }

        public static void BindBuffer(BufferTarget target, int buffer) => GL1.BindBuffer((T1.BufferTarget)target, buffer);

        public static void BufferData(BufferTarget target, int size, IntPtr data, BufferUsageHint usage)
            => GL1.BufferData((T1.BufferTarget)target, (IntPtr)size, data, (T1.BufferUsageHint)usage);

        public static void BufferData<T>(BufferTarget target, int size, T[] data, BufferUsageHint usage) where T : struct
            => GL1.BufferData((T1.BufferTarget)target, (IntPtr)size, data, (T1.BufferUsageHint)usage);

        public static void DeleteBuffer(int buffer) => GL1.DeleteBuffer(buffer);

        public static void DeleteBuffers(int n, ref int buffers) => GL1.DeleteBuffers(n, ref buffers);

        public static void GenVertexArrays(int n, out int arrays) => GL1.GenVertexArrays(n, out arrays);

        public static void GenVertexArrays(int n, int[] arrays) => GL1.GenVertexArrays(n, arrays);

        /// <summary>Writes <paramref name="n"/> new vertex array names from <paramref name="arrays"/> on (a caller's array element).</summary>
        public static void GenVertexArrays<T>(int n, ref T arrays) where T : unmanaged
        {
            fixed (T* p = &arrays)
                GL1.GenVertexArrays(n, (int*)p);
        }

        public static void BindVertexArray(int array) => GL1.BindVertexArray(array);

        public static void DeleteVertexArray(int array) => GL1.DeleteVertexArray(array);

        public static void DeleteVertexArrays(int n, ref int arrays) => GL1.DeleteVertexArrays(n, ref arrays);

        public static void EnableVertexAttribArray(int index) => GL1.EnableVertexAttribArray(index);

        public static void DisableVertexAttribArray(int index) => GL1.DisableVertexAttribArray(index);

        public static void VertexAttribPointer(int index, int size, VertexAttribPointerType type, bool normalized, int stride, IntPtr pointer)
            => GL1.VertexAttribPointer(index, size, (T1.VertexAttribPointerType)type, normalized, stride, pointer);

        public static void VertexAttribPointer(int index, int size, VertexAttribPointerType type, bool normalized, int stride, int offset)
            => GL1.VertexAttribPointer(index, size, (T1.VertexAttribPointerType)type, normalized, stride, offset);

        // ---- textures ----

        public static int GenTexture() => GL1.GenTexture();

        public static void GenTextures(int n, out int textures) => GL1.GenTextures(n, out textures);

        public static void BindTexture(TextureTarget target, int texture) => GL1.BindTexture((T1.TextureTarget)target, texture);

        public static void DeleteTexture(int texture) => GL1.DeleteTexture(texture);

        public static void DeleteTextures(int n, ref int textures) => GL1.DeleteTextures(n, ref textures);

        public static void TexParameter(TextureTarget target, TextureParameterName pname, int param)
            => GL1.TexParameter((T1.TextureTarget)target, (T1.TextureParameterName)pname, param);

        public static void TexEnv(TextureEnvTarget target, TextureEnvParameter pname, int param)
            => GL1.TexEnv((T1.TextureEnvTarget)target, (T1.TextureEnvParameter)pname, param);

        public static void TexImage2D(TextureTarget target, int level, PixelInternalFormat internalformat, int width, int height,
            int border, PixelFormat format, PixelType type, IntPtr pixels)
            => GL1.TexImage2D((T1.TextureTarget)target, level, (T1.PixelInternalFormat)internalformat, width, height, border,
                (T1.PixelFormat)format, (T1.PixelType)type, pixels);

        public static void TexImage2D<T>(TextureTarget target, int level, PixelInternalFormat internalformat, int width, int height,
            int border, PixelFormat format, PixelType type, T[] pixels) where T : struct
            => GL1.TexImage2D((T1.TextureTarget)target, level, (T1.PixelInternalFormat)internalformat, width, height, border,
                (T1.PixelFormat)format, (T1.PixelType)type, pixels);

        public static void TexSubImage2D(TextureTarget target, int level, int xoffset, int yoffset, int width, int height,
            PixelFormat format, PixelType type, IntPtr pixels)
            => GL1.TexSubImage2D((T1.TextureTarget)target, level, xoffset, yoffset, width, height,
                (T1.PixelFormat)format, (T1.PixelType)type, pixels);

        public static void PixelStore(PixelStoreParameter pname, int param) => GL1.PixelStore((T1.PixelStoreParameter)pname, param);

        // ---- framebuffer objects ----

        public static void GenFramebuffers(int n, out int framebuffers) => GL1.GenFramebuffers(n, out framebuffers);

        public static void BindFramebuffer(FramebufferTarget target, int framebuffer)
            => GL1.BindFramebuffer((T1.FramebufferTarget)target, framebuffer);

        public static void DeleteFramebuffers(int n, ref int framebuffers) => GL1.DeleteFramebuffers(n, ref framebuffers);

        public static FramebufferErrorCode CheckFramebufferStatus(FramebufferTarget target)
            => (FramebufferErrorCode)GL1.CheckFramebufferStatus((T1.FramebufferTarget)target);

        public static void FramebufferTexture2D(FramebufferTarget target, FramebufferAttachment attachment, TextureTarget textarget,
            int texture, int level)
            => GL1.FramebufferTexture2D((T1.FramebufferTarget)target, (T1.FramebufferAttachment)attachment,
                (T1.TextureTarget)textarget, texture, level);

        public static void FramebufferRenderbuffer(FramebufferTarget target, FramebufferAttachment attachment,
            RenderbufferTarget renderbuffertarget, int renderbuffer)
            => GL1.FramebufferRenderbuffer((T1.FramebufferTarget)target, (T1.FramebufferAttachment)attachment,
                (T1.RenderbufferTarget)renderbuffertarget, renderbuffer);

        public static void GenRenderbuffers(int n, out int renderbuffers) => GL1.GenRenderbuffers(n, out renderbuffers);

        public static void BindRenderbuffer(RenderbufferTarget target, int renderbuffer)
            => GL1.BindRenderbuffer((T1.RenderbufferTarget)target, renderbuffer);

        public static void DeleteRenderbuffers(int n, ref int renderbuffers) => GL1.DeleteRenderbuffers(n, ref renderbuffers);

        public static void RenderbufferStorage(RenderbufferTarget target, RenderbufferStorage internalformat, int width, int height)
            => GL1.RenderbufferStorage((T1.RenderbufferTarget)target, (T1.RenderbufferStorage)internalformat, width, height);

        // ---- shaders ----

        public static int CreateShader(ShaderType type) => GL1.CreateShader((T1.ShaderType)type);

        public static void ShaderSource(int shader, string source) => GL1.ShaderSource(shader, source);

        public static void CompileShader(int shader) => GL1.CompileShader(shader);

        public static void GetShader(int shader, ShaderParameter pname, out int @params)
            => GL1.GetShader(shader, (T1.ShaderParameter)pname, out @params);

        public static string GetShaderInfoLog(int shader) => GL1.GetShaderInfoLog(shader);

        public static void DeleteShader(int shader) => GL1.DeleteShader(shader);

        public static int CreateProgram() => GL1.CreateProgram();

        public static void AttachShader(int program, int shader) => GL1.AttachShader(program, shader);

        public static void DetachShader(int program, int shader) => GL1.DetachShader(program, shader);

        public static void LinkProgram(int program) => GL1.LinkProgram(program);

        public static void GetProgram(int program, GetProgramParameterName pname, out int @params)
            => GL1.GetProgram(program, (T1.GetProgramParameterName)pname, out @params);

        public static string GetProgramInfoLog(int program) => GL1.GetProgramInfoLog(program);

        public static void DeleteProgram(int program) => GL1.DeleteProgram(program);

        public static void UseProgram(int program) => GL1.UseProgram(program);

        public static int GetAttribLocation(int program, string name) => GL1.GetAttribLocation(program, name);

        public static int GetUniformLocation(int program, string name) => GL1.GetUniformLocation(program, name);

        public static void UniformMatrix4(int location, int count, bool transpose, double[] value)
            => GL1.UniformMatrix4(location, count, transpose, value);
    }
}
