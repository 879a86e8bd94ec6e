namespace EVRALIX.EE
{
    /// <summary>
    /// The slots of the two arrays the calibration plot generators (EE_Calibration.GenAutoPlot_*) take:
    /// the generation options (isGen: the options frmAutoGenerate and the main window pass) and the
    /// calibration folders (FilePaths, the model's Calibration.Calib_Paths, slots as FolderIndex).
    /// </summary>
    public enum PlotGeneration
    {
        // isGen: export the plot images, export the plotted data, reuse an existing model
        // extraction, write the error statistics, one data file per station
        JPGImage = 0,
        CalibData = 1,
        UseExistingModelExtraction = 2,
        ErrStastics = 3,
        CalibFXEachStation = 5,

        // FilePaths: the statistics folder, the folder of exported model extractions, the layouts
        Stats = 2,
        modelData = 3,
        calibPlot = 4,
    }
}
