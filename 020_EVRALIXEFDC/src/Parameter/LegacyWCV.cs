namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Legacy water-column layer-option codes (FieldRequest.LegacyLayerOption) that the array parameters test for.
    /// </summary>
    public enum LegacyWCV
    {
        /// <summary>At a fixed elevation, read against the bottom elevation (-3).</summary>
        Elevation = -3
    }
}
