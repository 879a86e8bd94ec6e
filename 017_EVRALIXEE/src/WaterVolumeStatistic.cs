/*
 * Computes the total water volume of a model snapshot by summing cell area times depth over the
 * cells the context marks as wet, and picks display units by magnitude.
 */
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EE
{
    /// <summary>
    /// Water volume: sum of cell area times water depth for cells with depth above HOFF.
    /// </summary>
    public class WaterVolumeStatistic : IModelStatistic
    {
        public string Key => "WaterVolume";
        public string Name => "Water Volume";
        public string UnitName => "m³";
        public string Description => "Water Volume = Σ(Cell Area × Water Depth) for cells with depth > HOFF (dry-cell threshold)";
        public Units[] Units => new Units[] { new UnitVolumeCubicMeter(), new UnitVolumeCubicFoot() };

        public StatisticUnitScale GetUnitScale(double magnitude)
        {
            // Metric candidates rise from m³ to million m³ to km³; imperial candidates are ft³ and
            // acre-feet.
            return StatisticUnitScale.Pick(magnitude,
                new Units[] { new UnitVolumeCubicMeter(), new UnitVolumeMillionCubicMeter(), new UnitVolumeCubicKilometer() },
                new Units[] { new UnitVolumeCubicFoot(), new UnitVolumeAcreFoot() });
        }

        public float Compute(ModelStatisticContext context)
        {
            float[] depth = context.GetWaterDepth();
            // Missing depth data gives NaN rather than zero, so it is not read as a dry domain.
            if (depth == null) return float.NaN;

            int n = context.Model.Grid.LC;
            // The sum is kept in double and cast to float once, which limits rounding across many
            // cells.
            double sum = 0.0;
            for (int i = 0; i < n; i++)
            {
                if (context.IsWet(i))
                    sum += context.CellArea[i] * depth[i];
            }
            return (float)sum;
        }
    }
}
