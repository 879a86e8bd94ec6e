using System.Windows.Forms;
using EVRALIX.Visualization.Overlays;

namespace EVRALIX.Visualization.Hosting.WinForms;

/// <summary>
/// Shows the resize cursor for the overlay edges under the pointer on a control, and puts the
/// control's own cursor back once the pointer leaves those edges.
/// </summary>
internal sealed class OverlayResizeCursor
{
    private readonly Control _control;
    // The cursor the control had before a resize cursor was shown; null while none is shown.
    private Cursor? _saved;

    public OverlayResizeCursor(Control control) => _control = control;

    /// <summary>Shows the cursor for <paramref name="edges"/>; None restores the control's cursor.</summary>
    public void Update(OverlayResizeEdges edges)
    {
        Cursor? cursor = edges switch
        {
            OverlayResizeEdges.Right => Cursors.SizeWE,
            OverlayResizeEdges.Bottom => Cursors.SizeNS,
            OverlayResizeEdges.Both => Cursors.SizeNWSE,
            _ => null,
        };
        if (cursor == null)
        {
            Restore();
            return;
        }
        _saved ??= _control.Cursor;
        _control.Cursor = cursor;
    }

    /// <summary>Puts back the cursor the control had before a resize cursor was shown.</summary>
    public void Restore()
    {
        if (_saved == null) return;
        _control.Cursor = _saved;
        _saved = null;
    }
}
