using System;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Overlays;

/// <summary>Payload of <see cref="Overlay.ResizeRequested"/>.</summary>
public sealed class OverlayResizeEventArgs : EventArgs
{
    /// <summary>
    /// Values are stored as given, with no check relating Size to EntrySize or requiring positive
    /// sizes.
    /// </summary>
    public OverlayResizeEventArgs(Vector2d size, Vector2d entrySize, bool isStart)
    {
        Size = size;
        EntrySize = entrySize;
        IsStart = isStart;
    }

    /// <summary>Target content size in px.</summary>
    public Vector2d Size { get; }

    /// <summary>Content size at gesture start.</summary>
    public Vector2d EntrySize { get; }

    /// <summary>True at gesture start.</summary>
    public bool IsStart { get; }
}
