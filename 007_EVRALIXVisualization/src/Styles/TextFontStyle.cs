namespace EVRALIX.Visualization.Styles;

/// <summary>
/// Font style bit-flags — combine bold/italic/underline/strikeout without a
/// separate value per combination.
/// </summary>
[Flags]
public enum TextFontStyle
{
    Regular = 0,
    /// <summary>
    /// Bold with Italic is 3. Regular is 0, so it cannot be tested with HasFlag.
    /// </summary>
    Bold = 1 << 0,
    Italic = 1 << 1,
    Underline = 1 << 2,
    Strikeout = 1 << 3,
}
