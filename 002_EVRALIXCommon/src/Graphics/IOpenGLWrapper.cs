using System;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.Common.Graphics;

/// <summary>
/// The GL calls ControlsCapture makes, implemented by OpenGLWrapper.
/// </summary>
public interface IOpenGLWrapper
{
	void MakeCurrent();
	void GenFramebuffers(int n, out int fbo);
	void BindFramebuffer(FramebufferTarget target, int fbo);
	void GenTextures(int n, out int texture);
	void BindTexture(TextureTarget target, int texture);
	void TexImage2D(TextureTarget target, int level, PixelInternalFormat internalFormat, int width, int height, int border, PixelFormat format, PixelType type, IntPtr data);
	void TexParameter(TextureTarget target, TextureParameterName pname, int param);
	void FramebufferTexture2D(FramebufferTarget target, FramebufferAttachment attachment, TextureTarget textarget, int texture, int level);
	void GenRenderbuffers(int n, out int renderbuffer);
	void BindRenderbuffer(RenderbufferTarget target, int renderbuffer);
	void RenderbufferStorage(RenderbufferTarget target, RenderbufferStorage internalformat, int width, int height);
	void FramebufferRenderbuffer(FramebufferTarget target, FramebufferAttachment attachment, RenderbufferTarget renderbuffertarget, int renderbuffer);
	FramebufferErrorCode CheckFramebufferStatus(FramebufferTarget target);
	void Viewport(int x, int y, int width, int height);
	void DepthFunc(DepthFunction func);
	void Clear(ClearBufferMask mask);
	void ReadPixels(int x, int y, int width, int height, PixelFormat format, PixelType type, IntPtr data);
	void DeleteFramebuffers(int n, ref int fbo);
	void DeleteTextures(int n, ref int texture);
	void DeleteRenderbuffers(int n, ref int renderbuffer);
}
