using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics;

/// <summary>
/// The GLControl members ControlsCapture uses, implemented by GLControlWrapper.
/// </summary>
public interface IGLControlWrapper
{
	int Width { get; }
	int Height { get; }
	Size ClientSize { get; }
	Rectangle ClientRectangle { get; }
	Control.ControlCollection Controls { get; }
	object Tag { get; }
	void MakeCurrent();
	void Invalidate();
	void Update();
	void Refresh();
}
