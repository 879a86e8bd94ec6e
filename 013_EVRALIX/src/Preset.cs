namespace EVRALIX
{
    /// <summary>
    /// Size presets of a StandardButton, smallest first: Icon is 32 by 32 with no caption, XL is
    /// 220 by 52.
    /// </summary>
    public enum Preset
    {
        Icon,
        Small,
        Medium,
        Large,
        XL
    }
}
