/*
 * Reports what percentage of active cells are wet by counting the grid cells that the context
 * reports as wet and dividing by the active cell count; it returns NaN without depth data and 0
 * when there are no active cells.
 */
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EE
{
	/// <summary>
	/// Flooded-area ratio: the percentage of active cells that are wet.
	/// </summary>
	public class FloodedPercentageStatistic : IModelStatistic
	{
		public string Key => "FloodedPercentage";
		public string Name => "Flooded Percentage";
		public string UnitName => "%";

		public string Description =>
			"Flooded Percentage = Wet Cell Count ÷ Active Cell Count × 100, cells with depth > HOFF (dry-cell threshold)";

		public Units[] Units => new Units[]
		{
			new UnitDimensionless(0, "percent", "%", 1, 0),
			new UnitDimensionless(0, "percent", "%", 1, 0),
		};

		public float Compute(ModelStatisticContext context)
		{
			// No depth data => not applicable.
			if (context.GetWaterDepth() == null) return float.NaN;

			int active = context.ActiveCellCount;
			if (active < 1) return 0;

			int cellCount = context.Model.Grid.LC;
			int wet = 0;
			for (int c = 0; c < cellCount; c++)
				if (context.IsWet(c)) wet++;

			// The result is scaled to a percentage in double before narrowing, so 30 wet cells out
			// of 120 active gives 25.
			return (float)(100.0 * wet / active);
		}
	}
}
