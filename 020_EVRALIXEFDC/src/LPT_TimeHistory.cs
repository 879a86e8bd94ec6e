/*
 * Lists four ways to show particle history over time, from current position only to the entire
 * track, numbered 0 to 3.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum LPT_TimeHistory
    {
        [Description("Current Position of Particle Only")]
        currPos=0,
        [Description("Display Recent History")]
        recentHistory = 1,
        [Description("Display Entire Track")]
        entireTrack = 2,
        [Description("Display Entire Track to Current Time")]
        entireTracktoCurTime = 3
    }
}
