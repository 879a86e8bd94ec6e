using System.Windows.Forms;
using EVRALIX.Visualization.Input;

namespace EVRALIX.Visualization.Hosting.WinForms;

/// <summary>Conversions from WinForms input enums to the shared input model.</summary>
public static class WinFormsInput
{
    /// <summary>Maps a single WinForms mouse button to a pointer button; anything else maps to none.</summary>
    public static PointerButton ToPointerButton(MouseButtons buttons) => buttons switch
    {
        MouseButtons.Left => PointerButton.Left,
        MouseButtons.Right => PointerButton.Right,
        MouseButtons.Middle => PointerButton.Middle,
        _ => PointerButton.None,
    };

    /// <summary>Maps the Shift, Control and Alt flags of WinForms keys to input modifiers.</summary>
    public static InputModifiers ToModifiers(Keys modifierKeys)
    {
        // Each flag is tested on its own, so Ctrl+Shift gives Shift | Control. Key code bits in
        // the value are ignored.
        var modifiers = InputModifiers.None;
        if (modifierKeys.HasFlag(Keys.Shift)) modifiers |= InputModifiers.Shift;
        if (modifierKeys.HasFlag(Keys.Control)) modifiers |= InputModifiers.Control;
        // This is the Alt modifier flag. The Alt key itself arrives as Keys.Menu, which ToKey maps
        // to Key.Alt.
        if (modifierKeys.HasFlag(Keys.Alt)) modifiers |= InputModifiers.Alt;
        return modifiers;
    }

    /// <summary>Maps the key code part of WinForms keys to a shared key; unmapped keys map to none.</summary>
    public static Key ToKey(Keys keyCode) => (keyCode & Keys.KeyCode) switch
    {
        Keys.Escape => Key.Escape,
        Keys.Delete => Key.Delete,
        Keys.Enter => Key.Enter,
        Keys.Space => Key.Space,
        Keys.Left => Key.Left,
        Keys.Right => Key.Right,
        Keys.Up => Key.Up,
        Keys.Down => Key.Down,
        Keys.ShiftKey => Key.Shift,
        Keys.ControlKey => Key.Control,
        Keys.Menu => Key.Alt,
        _ => Key.Unknown,
    };
}
