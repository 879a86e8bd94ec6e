using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EE
{
    /// <summary>
    /// Average water depth: the wet cells' water volume over their area, i.e. the area-weighted
    /// mean depth of the cells with depth above HOFF.
    /// </summary>
    public class AverageWaterDepthStatistic : IModelStatistic
    {
        public string Key => "AverageWaterDepth";
        public string Name => "Average Water Depth";
        public string UnitName => "m";
        public string Description => "Average Water Depth = Σ(Cell Area × Water Depth) / Σ(Cell Area) for cells with depth > HOFF (dry-cell threshold)";
        public Units[] Units => new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };

        /// <summary>
        /// NaN when no depth is available or no cell is wet (a mean of nothing).
        /// </summary>
        public float Compute(ModelStatisticContext context)
        {
            float[] depth = context.GetWaterDepth();
            if (depth == null) return float.NaN;

            int n = context.Model.Grid.LC;
            double volume = 0.0, area = 0.0;
            for (int i = 0; i < n; i++)
            {
                if (context.IsWet(i))
                {
                    volume += context.CellArea[i] * depth[i];
                    area += context.CellArea[i];
                }
            }
            return area > 0 ? (float)(volume / area) : float.NaN;
        }
    }
}
