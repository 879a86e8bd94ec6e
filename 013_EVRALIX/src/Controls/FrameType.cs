namespace EVRALIX.Controls
{
    /// <summary>
    /// What a TimeFrame plots, stored in its settings as an integer. TimeSeries is a boundary
    /// group's flow series, OpenBCTS an open boundary's levels, WindVector and FlowVector draw
    /// vectors, ATM one atmospheric parameter. The time frames dialog uses the short names.
    /// </summary>
    public enum FrameType
    {
        TimeSeries,
        OpenBCTS,
        WindVector,
        FlowVector,
        ATM,
        Harmonics,

        EQC = TimeSeries,
        OCEAN = OpenBCTS,
        WIND = WindVector,
        OA = ATM
    }
}
