/*
 * Counts the cells that the context marks as wet and returns the count as a float.
 */
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EE
{
    /// <summary>
    /// Wet cell count: number of cells with depth above HOFF (dry-cell threshold).
    /// </summary>
    public class WetCellCountStatistic : IModelStatistic
    {
        public string Key => "WetCellCount";
        public string Name => "Wet Cell Count";
        public string UnitName => "cells";
        public string Description => "Wet Cell Count = number of cells with depth > HOFF (dry-cell threshold)";
        /// <summary>
        /// Both unit slots hold the same dimensionless unit, since a count is the same in either
        /// unit system.
        /// </summary>
        public Units[] Units => new Units[] { new UnitDimensionless(), new UnitDimensionless() };

        public float Compute(ModelStatisticContext context)
        {
            int n = context.Model.Grid.LC;
            int count = 0;
            for (int i = 0; i < n; i++)
            {
                if (context.IsWet(i))
                    count++;
            }
            // The int count converts implicitly to float; with no wet cells it is 0.
            return count;
        }
    }
}
