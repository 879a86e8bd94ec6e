namespace EVRALIX.Controls
{
    /// <summary>
    /// Tags of the scale bar's context menu items.
    /// </summary>
    public enum EnumScaleBarMenu
    {
        DistanceKilometers = 1,
        DistanceNauticalMiles,
        DistanceMiles,
        DistanceMeters,
        DistanceFeet,
        DistanceInches,
        DistanceCentimeters,
        SetValue,
        Hide,
        FontSettings,
        DistancePrecision
    }

    /// <summary>
    /// Values of an EvralixControl's ChangeMode: none, moving, resizing (the codes its mouse
    /// handlers use), and Box, set while a press has not yet chosen one of them.
    /// </summary>
    public enum EnumMouseMode
    {
        None = 0,
        Move = 1,
        Resize = 2,
        Box = 3
    }
}
