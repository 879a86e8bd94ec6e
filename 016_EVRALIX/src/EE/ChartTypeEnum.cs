namespace EVRALIX.EE
{
    /// <summary>
    /// The chart kinds the EFDC chart legend tests its chart's ChartType (an int) against.
    /// Velocity_Vector is the 2DV view, which draws velocity vectors. Time_Colormap and Time_Shade
    /// are the time-versus-elevation contour charts; no plot window gives a chart these kinds yet, so
    /// they take codes after the last ChartType.
    /// </summary>
    public static class ChartTypeEnum
    {
        public const int Velocity_Vector = (int)EVRALIX.ChartType.View2DV;
        public const int Time_Colormap = 7;
        public const int Time_Shade = 8;
    }
}
