/*
 * Lists vessel navigation states, each with its display text in a Description attribute.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// No member sets a value, so each takes its position from 0 (UnderWayUsingEngine) to 15
    /// (Undefined), the same numbering as the AIS navigational status field; the reserved members
    /// hold 9, 10 and 13 and must stay in place or every later value shifts.
    /// </summary>
    public enum NavigationStatus
    {
        [Description("under way using engine")]
        UnderWayUsingEngine,
        [Description("at anchor")]
        Anchor,
        [Description("not under command")]
        NotUnderCommand,
        [Description("restricted maneuverability")]
        RestrictedNaneuverability,
        [Description("constrained by her draught")]
        ConstrainedByDraught,
        [Description("moored")]
        Moored,
        [Description("aground")]
        Aground,
        [Description("engaged in fishing")]
        EngagedInFishing,
        [Description("under way sailing")]
        UnderWaySailing,
        [Description("reserved")]
        Reserved1,
        [Description("reserved")]
        Reserved2,
        [Description("power-driven vessel towing astern")]
        TowingAstern,
        [Description("power-driven vessel pushing ahead or towing alongside")]
        PushingAheadOrTowingAlongside,
        [Description("reserved")]
        Reserved3,
        [Description("AIS-SART, MOB-AIS, EPIRB-AIS")]
        AIS,
        [Description("undefined")]
        Undefined
    }
}
