/*
 * Numbers five hydraulic structure types from 0 (culvert) to 4 (broad crested weir), each with
 * display text; the explicit values keep stored numbers stable if members are reordered.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum HydStrStructureType
    {
        [Description("Culvert")]
        Culvert = 0,        //(0) Culvert
        [Description("Orifice")]
        Orifice = 1,        //(1) Orifice
        [Description("Sluice Gate")]
        SluiceGate = 2,        //(2) SluiceGate
        [Description("Sharp Crested Weir")]
        SharpCrestedWeir = 3,        //(3) SharpCrestedWeir
        [Description("Broad Crested Weir")]
        BroadCrestedWeir = 4        //(4) BroadCrestedWeir
    }
}
