/*
 * Exposes an OpenTK WinForms GLControl through IGLControlWrapper, forwarding every member straight
 * to the wrapped control and keeping no state of its own.
 */
using OpenTK.WinForms;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics;

public class GLControlWrapper : IGLControlWrapper
{
	private readonly OpenTK.GLControl.GLControl _glControl;

	public GLControlWrapper(OpenTK.GLControl.GLControl glControl)
	{
		_glControl = glControl;
	}

	public int Width => _glControl.Width;
	public int Height => _glControl.Height;
	public Size ClientSize => _glControl.ClientSize;
	public Rectangle ClientRectangle => _glControl.ClientRectangle;
	public Control.ControlCollection Controls => _glControl.Controls;
	public object Tag => _glControl.Tag;

	public void MakeCurrent()
	{
		_glControl.MakeCurrent();
	}

	public void Invalidate()
	{
		_glControl.Invalidate();
	}

	/// <summary>
	/// Update synchronously paints regions already invalidated, while Refresh invalidates and then
	/// updates, repainting at once.
	/// </summary>
	public void Update()
	{
		_glControl.Update();
	}

	public void Refresh()
	{
		_glControl.Refresh();
	}
}
