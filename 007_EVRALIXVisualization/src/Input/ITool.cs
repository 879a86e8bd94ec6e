namespace EVRALIX.Visualization.Input;

/// <summary>
/// Entity toolsets are implementations of this interface. A viewport has exactly one
/// active tool; input is routed to it by <see cref="ViewController"/>. A return of
/// <c>true</c> from a pointer or key method means "consumed, stop routing here."
/// </summary>
public interface ITool
{
    string Name { get; }

    /// <summary>
    /// Activate and Deactivate bracket the span in which this tool is the viewport's single active
    /// tool.
    /// </summary>
    void Activate(ViewController owner);
    void Deactivate();

    /// <summary>
    /// Returning false lets the event continue to the next handler.
    /// </summary>
    bool OnPointerDown(PointerEvent e);
    bool OnPointerMove(PointerEvent e);
    bool OnPointerUp(PointerEvent e);
    bool OnWheel(PointerEvent e);

    bool OnKeyDown(KeyEvent e);
    bool OnKeyUp(KeyEvent e);
}
