/*
 * Routes OpenTK GL calls through IOpenGLWrapper, covering what is needed to create, attach, check,
 * read and delete an offscreen framebuffer with its texture and renderbuffer. Every GL call acts
 * on whichever context is current on the calling thread, so MakeCurrent on the wrapped control has
 * to run before the others; apart from that control the wrapper keeps no state.
 */
using System;
using OpenTK.Graphics.OpenGL;
using OpenTK.WinForms;

namespace EVRALIX.Common.Graphics;

public class OpenGLWrapper : IOpenGLWrapper
{
	private readonly OpenTK.GLControl.GLControl _glControl;

	public OpenGLWrapper(OpenTK.GLControl.GLControl glControl)
	{
		_glControl = glControl;
	}

	public void MakeCurrent()
	{
		_glControl.MakeCurrent();
	}

	public void GenFramebuffers(int n, out int fbo)
	{
		GL.GenFramebuffers(n, out fbo);
	}

	public void BindFramebuffer(FramebufferTarget target, int fbo)
	{
		GL.BindFramebuffer(target, fbo);
	}

	public void GenTextures(int n, out int texture)
	{
		GL.GenTextures(n, out texture);
	}

	public void BindTexture(TextureTarget target, int texture)
	{
		GL.BindTexture(target, texture);
	}

	/// <summary>
	/// Passing IntPtr.Zero as data allocates the texture storage without uploading any pixels.
	/// </summary>
	public void TexImage2D(TextureTarget target, int level, PixelInternalFormat internalFormat, 
		int width, int height, int border, PixelFormat format, PixelType type, IntPtr data)
	{
		GL.TexImage2D(target, level, internalFormat, width, height, border, format, type, data);
	}

	public void TexParameter(TextureTarget target, TextureParameterName pname, int param)
	{
		GL.TexParameter(target, pname, param);
	}

	public void FramebufferTexture2D(FramebufferTarget target, FramebufferAttachment attachment, 
		TextureTarget textarget, int texture, int level)
	{
		GL.FramebufferTexture2D(target, attachment, textarget, texture, level);
	}

	public void GenRenderbuffers(int n, out int renderbuffer)
	{
		GL.GenRenderbuffers(n, out renderbuffer);
	}

	public void BindRenderbuffer(RenderbufferTarget target, int renderbuffer)
	{
		GL.BindRenderbuffer(target, renderbuffer);
	}

	public void RenderbufferStorage(RenderbufferTarget target, RenderbufferStorage internalformat, 
		int width, int height)
	{
		GL.RenderbufferStorage(target, internalformat, width, height);
	}

	public void FramebufferRenderbuffer(FramebufferTarget target, FramebufferAttachment attachment, 
		RenderbufferTarget renderbuffertarget, int renderbuffer)
	{
		GL.FramebufferRenderbuffer(target, attachment, renderbuffertarget, renderbuffer);
	}

	/// <summary>
	/// Returns FramebufferComplete only when the attachments make the bound framebuffer usable; it
	/// should be checked before drawing into it.
	/// </summary>
	public FramebufferErrorCode CheckFramebufferStatus(FramebufferTarget target)
	{
		return GL.CheckFramebufferStatus(target);
	}

	public void Viewport(int x, int y, int width, int height)
	{
		GL.Viewport(x, y, width, height);
	}

	public void DepthFunc(DepthFunction func)
	{
		GL.DepthFunc(func);
	}

	public void Clear(ClearBufferMask mask)
	{
		GL.Clear(mask);
	}

	/// <summary>
	/// The buffer behind data must hold width*height pixels of the chosen format, e.g. 100x50 with
	/// Rgba and UnsignedByte needs 20000 bytes; rows start at the bottom-left.
	/// </summary>
	public void ReadPixels(int x, int y, int width, int height, PixelFormat format, 
		PixelType type, IntPtr data)
	{
		GL.ReadPixels(x, y, width, height, format, type, data);
	}

	/// <summary>
	/// GL silently ignores a name of 0 and names that are not in use when deleting.
	/// </summary>
	public void DeleteFramebuffers(int n, ref int fbo)
	{
		GL.DeleteFramebuffers(n, ref fbo);
	}

	public void DeleteTextures(int n, ref int texture)
	{
		GL.DeleteTextures(n, ref texture);
	}

	public void DeleteRenderbuffers(int n, ref int renderbuffer)
	{
		GL.DeleteRenderbuffers(n, ref renderbuffer);
	}
}
