namespace EVRALIX
{
    /// <summary>
    /// Folder group numbers under which the plot windows remember their folders
    /// (FolderSettings.SetPlotWorkingFolderByGroup): LP is the longitudinal profile group
    /// (frmPlotEEChart.GetFolderGroup), chartLayout the group chart layouts are read from
    /// (frmPlotEEChart's LayoutFilePath).
    /// </summary>
    public static class PlotType
    {
        public const int LP = 7;
        public const int chartLayout = 9;
    }
}
