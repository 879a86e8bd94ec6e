namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Export progress events for UI feedback
    /// </summary>
    public interface IExportProgressReporter
    {
        /// <summary>
        /// Receives the total timestep count up front, before any per-timestep call.
        /// </summary>
        void OnExportStarted(string parameterName, int totalTimesteps);
        void OnTimestepProcessing(int timestepId, double time);
        void OnTimestepCompleted(int timestepId, double time);
        /// <summary>
        /// Skipped timesteps report a reason but no time, unlike the processing and completion
        /// calls.
        /// </summary>
        void OnTimestepSkipped(int timestepId, string reason);
        void OnExportCompleted(ExportResult result);
        void OnWarning(string message);

        /// <summary>
        /// Reports actual min/max elevation values from processed timestep data.
        /// Called after each timestep is processed to enable accurate Z-axis scaling.
        /// </summary>
        /// <param name="timestepId">Timestep index</param>
        /// <param name="minZ">Minimum elevation value found</param>
        /// <param name="maxZ">Maximum elevation value found</param>
        void OnElevationsUpdated(int timestepId, double minZ, double maxZ);
    }
}
