/*
 * Names the keyboard keys the input layer distinguishes; Unknown is the default value.
 */
namespace EVRALIX.Visualization.Input;

public enum Key
{
    Unknown,
    Escape,
    Delete,
    Enter,
    Space,
    Left,
    Right,
    Up,
    Down,
    Shift,
    Control,
    Alt,
}
