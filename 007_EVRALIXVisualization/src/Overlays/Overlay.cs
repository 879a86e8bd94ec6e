using System;
using System.Collections;
using System.Collections.Generic;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Visualization.Overlays;

/// <summary>
/// 2D, screen-space element rendered on top of the 3D scene.
/// </summary>
public abstract class Overlay
{
    private bool _visible = true;
    private bool _draggable = false;

    public OverlayPlacement Placement { get; set; } = OverlayPlacement.At(OverlayAnchor.TopLeft, 0, 0);

    /// <summary>
    /// Visibility flag for this overlay. Hidden overlays are skipped by
    /// <see cref="OverlayCollection"/> when rendering and hit-testing.
    /// </summary>
    public bool Visible { get => _visible; set { if (SetField(ref _visible, value)) Invalidate(); } }

    /// <summary>
    /// Default false. When true, the overlay is included in draggable hit-tests.
    /// </summary>
    public bool Draggable { get => _draggable; set { if (SetField(ref _draggable, value)) Invalidate(); } }

    /// <summary>
    /// Edges the user may resize. The property stores the declared intent; <see cref="EffectiveResizableEdges"/>
    /// reflects what is actually active after handler attachment.
    /// </summary>
    public OverlayResizeEdges ResizableEdges { get; set; }

    /// <summary>
    /// Fires when a resize of this overlay is requested.
    /// </summary>
    public event EventHandler<OverlayResizeEventArgs>? ResizeRequested;

    /// <summary>
    /// Resize edges that are actually active: the declared <see cref="ResizableEdges"/> only take
    /// effect when <see cref="ResizeRequested"/> has at least one subscriber.
    /// </summary>
    internal OverlayResizeEdges EffectiveResizableEdges =>
        ResizeRequested != null ? ResizableEdges : OverlayResizeEdges.None;

    /// <summary>
    /// With no subscribers this does nothing, consistent with EffectiveResizableEdges reporting
    /// None in that case.
    /// </summary>
    internal void RequestResize(Vector2d size, Vector2d entrySize, bool isStart) =>
        ResizeRequested?.Invoke(this, new OverlayResizeEventArgs(size, entrySize, isStart));

    public event EventHandler? Invalidated;

    public abstract void Render(IRenderContext ctx, IViewport view);

    /// <summary>
    /// Size in screen pixels of this overlay's rendered content (excluding anchoring).
    /// Used for hit-testing and anchoring.
    /// </summary>
    protected virtual Vector2d MeasureContent(IViewport view) => default;

    /// <summary>
    /// Internal accessor used to query a single overlay's size.
    /// </summary>
    internal Vector2d MeasureContentInternal(IViewport view) => MeasureContent(view);

    public virtual OverlayHit? HitTest(Vector2d screenPoint, IViewport view)
    {
        Vector2d size = MeasureContent(view);
        // Zero or negative size is never hit; the default MeasureContent returns zero, so overlays
        // that don't override it never receive hits.
        if (size.X <= 0 || size.Y <= 0) return null;
        var pos = Placement.Resolve(view, size);
        // Bounds are half-open: pos (10,20) with size (100,30) is hit for x in 10..<110 and y in
        // 20..<50, so the right and bottom edges miss.
        bool inside = screenPoint.X >= pos.X && screenPoint.X < pos.X + size.X
                   && screenPoint.Y >= pos.Y && screenPoint.Y < pos.Y + size.Y;
        // LocalPoint is relative to the resolved top-left, e.g. screen (15,25) at pos (10,20)
        // gives (5,5).
        return inside ? new OverlayHit(this, screenPoint - pos) : null;
    }

    /// <summary>
    /// Raises <see cref="Invalidated"/>; a containing <see cref="OverlayCollection"/> forwards it
    /// via <see cref="OverlayCollection.OverlayInvalidated"/>.
    /// </summary>
    protected void Invalidate() => Invalidated?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Internal entry point for callers that change state not covered by the standard
    /// <c>SetField</c> + <see cref="Invalidate"/> pattern.
    /// </summary>
    internal void RequestInvalidate() => Invalidate();

    protected static bool SetField<T>(ref T field, T value)
    {
        // Returning false on an equal value keeps setters from raising Invalidated when nothing
        // changed.
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        return true;
    }
}

/// <summary>
/// Ordered, enumerable collection of <see cref="Overlay"/>s.
/// </summary>
public sealed class OverlayCollection : IEnumerable<Overlay>
{
    private readonly List<Overlay> _overlays = new();

    /// <summary>
    /// Fires when a child overlay's <see cref="Overlay.Invalidated"/> triggers.
    /// </summary>
    public event EventHandler? OverlayInvalidated;

    /// <summary>Fires when the collection's membership changes (Add/Remove/Move).</summary>
    public event EventHandler? CollectionChanged;

    public int Count => _overlays.Count;

    public Overlay this[int index] => _overlays[index];

    public void Add(Overlay overlay)
    {
        _overlays.Add(overlay);
        // Adding the same overlay twice lists it twice and subscribes twice, so each of its
        // invalidations is forwarded twice until both copies are removed.
        overlay.Invalidated += OnOverlayInvalidated;
        CollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    public bool Remove(Overlay overlay)
    {
        // Unsubscribes only when the overlay was in the list; Remove drops just the first
        // occurrence and one subscription.
        if (!_overlays.Remove(overlay)) return false;
        overlay.Invalidated -= OnOverlayInvalidated;
        CollectionChanged?.Invoke(this, EventArgs.Empty);
        return true;
    }

    /// <summary>Reorders the collection by moving the element at <paramref name="fromIndex"/>
    /// to <paramref name="toIndex"/>. Render order matters (later overlays draw on top), so this
    /// is the public handle for "bring forward / send backward" operations.</summary>
    public void Move(int fromIndex, int toIndex)
    {
        var item = _overlays[fromIndex];
        // toIndex counts positions after the removal: Move(0, 2) on [A,B,C] gives [B,C,A].
        _overlays.RemoveAt(fromIndex);
        _overlays.Insert(toIndex, item);
        CollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    public void Render(IRenderContext ctx, IViewport view)
    {
        // List order is paint order, so later overlays cover earlier ones. Adding or removing
        // overlays from inside a Render call breaks this enumeration.
        foreach (var overlay in _overlays)
            if (overlay.Visible) overlay.Render(ctx, view);
    }

    public OverlayHit? HitTest(Vector2d screenPoint, IViewport view)
    {
        // Walks back to front so the topmost visible overlay under the point wins.
        for (int i = _overlays.Count - 1; i >= 0; i--)
        {
            var o = _overlays[i];
            if (!o.Visible) continue;
            var hit = o.HitTest(screenPoint, view);
            if (hit != null) return hit;
        }
        return null;
    }

    /// <summary>
    /// Hit-test only visible, draggable overlays, topmost first.
    /// </summary>
    internal OverlayHit? HitTestDraggable(Vector2d screenPoint, IViewport view)
    {
        for (int i = _overlays.Count - 1; i >= 0; i--)
        {
            var o = _overlays[i];
            if (!o.Visible || !o.Draggable) continue;
            var hit = o.HitTest(screenPoint, view);
            if (hit != null) return hit;
        }
        return null;
    }

    /// <summary>
    /// The child overlay is passed on as sender, not this collection.
    /// </summary>
    private void OnOverlayInvalidated(object? sender, EventArgs e) => OverlayInvalidated?.Invoke(sender, e);

    public IEnumerator<Overlay> GetEnumerator() => _overlays.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public sealed record OverlayHit(Overlay Overlay, Vector2d LocalPoint);
