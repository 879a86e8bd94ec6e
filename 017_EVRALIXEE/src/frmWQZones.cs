namespace EVRALIX.EE
{
    /// <summary>
    /// The number of water quality zones (NWQZ) of the water quality module; setting it resizes the
    /// module's zone arrays. The caller resizes the phytoplankton and zooplankton classes after OK.
    /// </summary>
    public class frmWQZones : frmFieldEditor
    {
        public frmWQZones(object wq, object module, object group, object zoneType = null)
            : base("Water Quality Zones" + (zoneType != null ? " (" + zoneType + ")" : ""), null, null)
        {
            AddFields("Water Quality", wq, false, "NWQZ");
        }
    }
}
