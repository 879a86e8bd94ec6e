namespace EVRALIX.EFDC
{
    /// <summary>
    /// Defines the possible options for exporting data to a SWAN.
    /// </summary>
    public enum SWANExportType
    {
        /// <summary>
        /// Export Master SWAN input file 
        /// </summary>
        [System.ComponentModel.Description("Master Input")]
        SWN,
        /// <summary>
        /// Export computation grid settings
        /// </summary>
        [System.ComponentModel.Description("Computation Grid")]
        CGrid,
        /// <summary>
        /// Export the bottom topography data
        /// </summary>
        [System.ComponentModel.Description("Bottom Topography")]
        BotEle,
        /// <summary>
        /// Export time varying forcings data
        /// </summary>
        [System.ComponentModel.Description("Time Varying Forcings")]
        Time,
        /// <summary>
        /// Export the wind forcing data
        /// </summary>
        [System.ComponentModel.Description("Wind Forcings")]
        Wind,
        /// <summary>
        /// Export the open boundary conditions 
        /// </summary>
        [System.ComponentModel.Description("Open Boundary Conditions")]
        Bcs,
        /// <summary>
        /// Export the water surface elevations
        /// </summary>
        [System.ComponentModel.Description("Water Surface Elevation")]
        WS,
        /// <summary>
        /// Export the flow velocities 
        /// </summary>
        [System.ComponentModel.Description("Flow Velocities")]
        Flow,
        /// <summary>
        ///  Export the output locations
        /// </summary>
        [System.ComponentModel.Description("Output Locations")]
        Locations,
        /// <summary>
        /// Export the vegetation into
        /// </summary>
        [System.ComponentModel.Description("vegetation")]
        VEG,
    }
}
