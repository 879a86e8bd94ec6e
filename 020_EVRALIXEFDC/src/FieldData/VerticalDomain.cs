namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Spatial vertical domain that a field carrier covers.
    /// WaterColumn = cells above bed surface; SedimentBed = bed cells above impervious layer.
    /// </summary>
    public enum VerticalDomain
    {
        /// <summary>
        /// Zero value, so an unset domain reads as NotApplicable.
        /// </summary>
        NotApplicable,
        WaterColumn,
        SedimentBed
    }
}
