/*
 * Immutable pointer and key event records for tool handlers; by default a pointer event is a
 * single click with no wheel movement.
 */
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Input;

public sealed record PointerEvent(
    Vector2d ScreenPoint,
    Vector3d WorldPoint,
    PointerButton Button,
    InputModifiers Modifiers,
    int ClickCount = 1,
    double WheelDelta = 0);

public sealed record KeyEvent(
    Key Key,
    InputModifiers Modifiers,
    int NativeCode = 0);
