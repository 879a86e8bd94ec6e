namespace EVRALIX.Data.Components
{
    /// <summary>
    /// Volume-weighted summary of a grid of values.
    /// </summary>
    public class VolumeStatistics
    {
        /// <summary>Sum of value × volume over the total volume; 0 when there is no volume.</summary>
        public double Average { get; }

        /// <summary>Total volume the average was taken over (m3).</summary>
        public double TotalVolume { get; }

        public VolumeStatistics(double average, double totalVolume)
        {
            Average = average;
            TotalVolume = totalVolume;
        }
    }
}
