using System.ComponentModel;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// The track options of a particle (LPT) layer, as its TimeOption holds them: 0 draws no track,
    /// 1 the last TimeLen hours, 2 the entire track and 3 the track up to the current time.
    /// </summary>
    public enum LPTTrackType
    {
        [Description("No Track")]
        NoTrace = 0,
        [Description("Last Hours")]
        Last_hrs = 1,
        [Description("Entire Track")]
        EntireTrack = 2,
        [Description("To Current Time")]
        ToCurrentTime = 3
    }
}
