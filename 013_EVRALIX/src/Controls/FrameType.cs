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
        OA = ATM,
        // The names the chart window (016) reads saved frames by: the boundary series frames
        // (flow and level groups), wind and atmosphere.
        FlowSource = TimeSeries,
        WQSource = OpenBCTS,
        Wind = WindVector,
        Atmo = ATM
    }
}
