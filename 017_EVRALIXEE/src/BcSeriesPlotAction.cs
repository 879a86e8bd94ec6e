namespace EVRALIX.EE;

using AggregationMode = EVRALIX.EFDC.BoundaryConditions.AggregationMode;
using DataSeriesType = EVRALIX.Common.Enums.DataSeriesType;

/// <summary> How the user picked something to plot, and what it was: chart every matrix
/// column, open the selector dialog, or aggregate into a single series. </summary>
public sealed record BcSeriesPlotRequest
{
	/// <summary> Plot the complete time series for all columns. </summary>
	public static readonly BcSeriesPlotRequest Default = new() { LayerMode = AggregationMode.Separate };

	/// <summary> Open the selection dialog. </summary>
	public static readonly BcSeriesPlotRequest Options = new() { Action = BcPlotAction.OptionsDialog };

	/// <summary> What was asked for. </summary>
	public BcPlotAction Action { get; init; }

	/// <summary> How the selected layers fold together. </summary>
	public AggregationMode LayerMode { get; init; } = AggregationMode.Sum;
	/// <summary> Layer indices to include; `null` means all of them. </summary>
	public int[] Layers { get; init; }

	/// <summary> How the selected classes fold together. </summary>
	public AggregationMode ClassMode { get; init; } = AggregationMode.Sum;
	/// <summary> Class indices to include; `null` means all of them. </summary>
	public int[] Classes { get; init; }

	/// <summary> <see cref="Layers"/> as one flag per layer. </summary>
	public bool[] LayerMask(int count) { return Mask(Layers, count); }
	/// <summary> <see cref="Classes"/> as one flag per class. </summary>
	public bool[] ClassMask(int count) { return Mask(Classes, count); }

	private static bool[] Mask(int[] selected, int count)
	{
		// A negative count yields an empty mask instead of throwing.
		var mask = new bool[Math.Max(count, 0)];
		// Only null selects everything; an empty array selects nothing.
		if (selected == null) { Array.Fill(mask, true); return mask; }
		// Indices outside 0..count-1 are skipped and duplicates just set the same flag again; for
		// example {1, 5} with count 3 gives [false, true, false].
		foreach (var i in selected) { if (i >= 0 && i < mask.Length) { mask[i] = true; } }
		return mask;
	}
}

/// <summary> The traits a boundary-condition time-series plot is built from: which shape the
/// series has, what its columns stand for, and what it can offer. </summary>
public sealed class BcSeriesPlotTraits
{
	/// <summary>
	/// A null series still gives usable traits: one layer, no columns, and every active class kept,
	/// since the index limit falls back to int.MaxValue. Only TotalFlow then counts as loads.
	/// </summary>
	public static BcSeriesPlotTraits For(EVRALIX.EFDC.Model model, DataSeriesType type,
		EVRALIX.EFDC.BoundaryConditions.DataSeries series)
	{
		var shape = ShapeOf(type);
		var classActive = shape == BcSeriesShape.ClassConstituent;
		// Classes, a total label and per-class plotting apply only to the class shape. Sediment
		// decay has classes but no total and cannot be plotted class by class.
		var t = new BcSeriesPlotTraits
		{
			Type = type,
			Shape = shape,
			LayerCount = series?.ColCnt ?? 1,
			LayersAreLoads = shape == BcSeriesShape.LayerFlow || (series?.MassLoading ?? false),
			Classes = classActive
				? EVRALIX.EFDC.BoundaryConditions.SeriesClassCatalog.GetClasses(model, type, series)
					.Where(c => c.IsActive && c.Index < (series?.ClassCnt ?? int.MaxValue)).ToList()
				: Array.Empty<EVRALIX.EFDC.BoundaryConditions.SeriesClass>(),
			ClassTotalLabel = classActive ? TotalLabelFor(type, model?.SedimentModule?.IsSedZLJ == true) : null,
			CanPlotEachClass = classActive,
			Columns = series?.Columns ?? Array.Empty<string>(),
		};
		return t;
	}

	public DataSeriesType Type { get; init; }
	public BcSeriesShape Shape { get; init; }
	public int LayerCount { get; init; } = 1;
	public IReadOnlyList<EVRALIX.EFDC.BoundaryConditions.SeriesClass> Classes { get; init; }
		= Array.Empty<EVRALIX.EFDC.BoundaryConditions.SeriesClass>();
	public IReadOnlyList<string> Columns { get; init; } = Array.Empty<string>();
	public bool LayersAreLoads { get; init; }
	public string ClassTotalLabel { get; init; }
	public bool CanPlotEachClass { get; init; }

	/// <summary> Which shape a series has - the type alone decides. </summary>
	public static BcSeriesShape ShapeOf(DataSeriesType type)
	{
		// Any type not listed is treated as plain columns.
		return type switch
		{
			DataSeriesType.Harmonic => BcSeriesShape.Harmonic,
			DataSeriesType.RatingCurveData => BcSeriesShape.RatingCurve,
			DataSeriesType.Flow => BcSeriesShape.LayerFlow,
			DataSeriesType.Salinity or DataSeriesType.Temperature => BcSeriesShape.LayerConstituent,
			DataSeriesType.Cohesive
				or DataSeriesType.NonCohesive
				or DataSeriesType.Toxics => BcSeriesShape.ClassConstituent,
			_ => BcSeriesShape.Columns,
		};
	}

	/// <summary> What the combined series over all classes is called. </summary>
	public static string TotalLabelFor(DataSeriesType type, bool isSedZlj)
	{
		// Types not listed here, sediment decay included, get null, meaning there is no combined
		// series to label.
		return type switch
		{
			DataSeriesType.Cohesive => isSedZlj ? "Total Suspended Sediment (TSS)" : "Total Cohesive",
			DataSeriesType.NonCohesive => "Total Non-Cohesive",
			DataSeriesType.Toxics => "Sum of All Classes",
			_ => null,
		};
	}
}
