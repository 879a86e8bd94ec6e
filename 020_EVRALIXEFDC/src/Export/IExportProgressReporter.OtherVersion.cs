using EVRALIX.EFDC;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Interface for reporting progress during export operations
    /// </summary>
    public interface IExportProgressReporter
    {
        /// <summary>
        /// Called when export begins
        /// </summary>
        /// <param name="parameterName">Name of the parameter being exported</param>
        /// <param name="totalTimesteps">Total number of timesteps to process</param>
        void OnExportStarted(string parameterName, int totalTimesteps);
        
        /// <summary>
        /// Called when processing a timestep (before export)
        /// </summary>
        /// <param name="timestepId">Current timestep ID</param>
        /// <param name="time">Time value for this timestep</param>
        void OnTimestepProcessing(int timestepId, double time);
        
        /// <summary>
        /// Called when a timestep has been successfully processed
        /// </summary>
        /// <param name="timestepId">Completed timestep ID</param>
        /// <param name="time">Time value for this timestep</param>
        void OnTimestepCompleted(int timestepId, double time);
        
        /// <summary>
        /// Called when a timestep has been skipped
        /// </summary>
        /// <param name="timestepId">Skipped timestep ID</param>
        /// <param name="reason">Reason for skipping</param>
        void OnTimestepSkipped(int timestepId, string reason);
        
        /// <summary>
        /// Called when export is complete
        /// </summary>
        /// <param name="result">Final export result</param>
        void OnExportCompleted(ExportResult result);
        
        /// <summary>
        /// Called when a warning occurs during export
        /// </summary>
        /// <param name="message">Warning message</param>
        void OnWarning(string message);
        
        /// <summary>
        /// Called when elevation values have been updated
        /// </summary>
        /// <param name="timestepId">Current timestep ID</param>
        /// <param name="minZ">New minimum Z value</param>
        /// <param name="maxZ">New maximum Z value</param>
        void OnElevationsUpdated(int timestepId, double minZ, double maxZ);
    }
}
