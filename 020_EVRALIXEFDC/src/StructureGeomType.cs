namespace EVRALIX.EFDC
{
    /// <summary>
    /// Cross-section codes of a hydraulic structure (C32A HS_XSTYPE) that are not a shape of
    /// CrossSectionType: 8 marks a broad-crested weir, as frmHydStr stores it.
    /// </summary>
    public enum StructureGeomType
    {
        BroadCrestedWeir = 8,
    }
}
