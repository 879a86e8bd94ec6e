namespace EVRALIX.Visualization.Input;

/// <summary>
/// Bitmask of held modifier keys.
/// </summary>
[Flags]
public enum InputModifiers
{
    None = 0,
    /// <summary>
    /// Bits combine, so Shift with Control is 3. Test them with a mask, not with equality.
    /// </summary>
    Shift = 1 << 0,
    Control = 1 << 1,
    Alt = 1 << 2,
}
public enum PointerButton
{
    /// <summary>
    /// None is the zero value, so an unset button reads as None.
    /// </summary>
    None,
    Left,
    Right,
    Middle,
}
