namespace EVRALIX
{
    /// <summary>
    /// The folder groups that FolderSettings keeps a working folder for, per model (the grpID of
    /// Get/SetPlotWorkingFolderByGroup). Written from its callers: the numbers are the groups that
    /// SaveLayoutDialog saves each layout under, so a layout is looked for where it was saved.
    /// </summary>
    public enum WorkingFolderType
    {
        TimeSeriesLayout = 1,
        ProjectLayout = 4,
        HorizPlotLayout = 5,
        V2PlotLayout = 6,
        LateralPlotLayout = 7,
        VerticalPlotLayout = 8,
        D3PlotLayout = 10,
        CalTimePlotLayout = 11,
        CalCorrPlotLayout = 12,
        CalHiFreqLayout = 13,
        CalCrpPlotLayout = 14,
        CalFlux3DPlotLayout = 15,
        CalVertPlotLayout = 16
    }
}
