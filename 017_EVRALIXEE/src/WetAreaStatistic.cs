/*
 * Computes the total wet area of a model snapshot by summing the areas of the cells that the
 * context marks as wet, and picks display units by magnitude.
 */
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EE
{
    /// <summary>
    /// Wet area: sum of cell area for cells with depth above HOFF.
    /// </summary>
    public class WetAreaStatistic : IModelStatistic
    {
        public string Key => "WetArea";
        public string Name => "Wet Area";
        public string UnitName => "m²";
        public string Description => "Wet Area = Σ(Cell Area) for cells with depth > HOFF (dry-cell threshold)";
        public Units[] Units => new Units[] { new UnitAreaSqMeter(), new UnitAreaSqFoot() };

        public StatisticUnitScale GetUnitScale(double magnitude)
        {
            // Metric candidates go from m² to hectares to km²; imperial candidates go from ft² to
            // acres to square miles.
            return StatisticUnitScale.Pick(magnitude,
                new Units[] { new UnitAreaSqMeter(), new UnitAreaHectare(), new UnitAreaSqKilometer() },
                new Units[] { new UnitAreaSqFoot(), new UnitAreaAcre(), new UnitAreaSqMile() });
        }

        public float Compute(ModelStatisticContext context)
        {
            // No depth array is read, so there is no missing-data case; with no wet cells the
            // result is 0.
            int n = context.Model.Grid.LC;
            double sum = 0.0;
            for (int i = 0; i < n; i++)
            {
                if (context.IsWet(i))
                    sum += context.CellArea[i];
            }
            return (float)sum;
        }
    }
}
