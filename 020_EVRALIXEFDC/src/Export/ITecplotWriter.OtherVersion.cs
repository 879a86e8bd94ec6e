namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Interface for writing data to Tecplot format files
    /// </summary>
    public interface ITecplotWriter
    {
        /// <summary>
        /// Export a single timestep to Tecplot format
        /// </summary>
        /// <param name="exportData">Data to export</param>
        /// <param name="filePath">Target file path</param>
        /// <param name="isFirstTimestep">Whether this is the first timestep (creates new file)</param>
        void ExportTimestep(TecplotExportData exportData, string filePath, bool isFirstTimestep);
    }
}
