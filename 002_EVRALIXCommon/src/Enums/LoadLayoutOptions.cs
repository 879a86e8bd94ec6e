namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// Positions in the bool[] that a layout load hands to the charts and plot windows
    /// (ReadIniFile(fi, section, layoutOpts)); the array is sized by the count of this enum and
    /// read by position (1 the data/display, 2 the cells, 4 the titles and plot options, 6 keep the
    /// axis limits, 7 position and size of the window, 8 the profile/layer settings and whether
    /// the plot is shown). The first nine names are those of the load-layout dialog; the other
    /// names are the ones each caller uses for the same positions.
    /// </summary>
    public enum LoadLayoutOptions
    {
        Settings = 0,
        Data = 1,
        CellList = 2,
        Timing = 3,
        Titles = 4,
        Parameters = 5,
        IgnoreYaxes = 6,
        Position = 7,
        Profile = 8,

        Cells = CellList,
        IgnoreYaxis = IgnoreYaxes,
        LocationOnly = Position,
        Hidden = Profile,

        IsGraphData = Settings,
        chartinfo = Settings,
        LoadByUsingSeries = Settings,
        Axis = Settings,
        AddingSeries = Settings,

        IsLayoutOpen = Data,
        Width_Height = Data,
        LayoutFormat = Data,
        DateAxis = Data,
        CHART = Data,

        IsSameMap = Titles,
        AxisDefault = Titles,
        ColorAxis = Titles,
        XCustomValues_min = Titles,
        LoadSeries = Titles,
        Layout = Titles,
        UpdatingSeries = Titles,
        Marker = Titles,

        IsNewMap = IgnoreYaxes,
        CenterPosition = IgnoreYaxes,
        Labels = IgnoreYaxes,
        LabelsNumbers = IgnoreYaxes,
        YCustomValues_min = IgnoreYaxes,
        LoadLegend = IgnoreYaxes,
        Interval = IgnoreYaxes,
        ChangeSeries = IgnoreYaxes,
        AxisScale = IgnoreYaxes,
        Scale = IgnoreYaxes,

        LoadEtc = Position,
        Branding = Position,
        DeletingSeries = Position,

        LoadTitleLabel = Profile,
        ByChart = Profile,
        EditingLayout = Profile,
    }
}
