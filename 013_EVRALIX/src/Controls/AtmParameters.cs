namespace EVRALIX.Controls
{
    /// <summary>
    /// Names of the columns of an atmospheric series, in column order, for the ATM parameter a
    /// time frame plots. The third column is wet bulb temperature or relative humidity, as the
    /// series' IRELH chooses.
    /// </summary>
    public static class AtmParameters
    {
        public static readonly string[] Names =
        {
            "Atmospheric Pressure",
            "Dry Bulb Temperature",
            "Humidity",
            "Rainfall",
            "Evaporation",
            "Solar Radiation",
            "Cloud Cover"
        };

        /// <summary>
        /// The name of column index, or "" when there is no such column (an unset ATM is -1).
        /// </summary>
        public static string Name(int index)
        {
            return index >= 0 && index < Names.Length ? Names[index] : "";
        }
    }
}
