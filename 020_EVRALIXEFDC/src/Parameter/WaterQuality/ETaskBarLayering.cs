namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// Legacy layer-option codes (FieldRequest.LegacyLayerOption) that the plant parameters test for.
    /// </summary>
    public enum ETaskBarLayering
    {
        /// <summary>Averaged from a height above the bottom elevation (-3).</summary>
        BelVerticalAvg = -3,
        /// <summary>The withdrawal value of the boundary group's cells (-4).</summary>
        WithDrawalElev = -4
    }
}
