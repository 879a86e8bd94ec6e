/*
 * Describes map legends as immutable records: a titled list of items, with each item kind a record
 * derived from LegendItem. Records holding lists replace the default record equality, which
 * compares list properties by reference, with element-by-element comparison, so two legends built
 * from separate lists with the same entries compare equal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Layers;

public sealed record LegendContent(string Title, IReadOnlyList<LegendItem> Items)
{
	/// <summary>
	/// Items are compared in order, so the same entries in a different order make the legends
	/// unequal.
	/// </summary>
	public bool Equals(LegendContent? other)
		=> other != null && Title == other.Title && Items.SequenceEqual(other.Items);

	public override int GetHashCode()
	{
		HashCode h = default;
		h.Add(Title);
		// Each item is mixed into the hash in list order, keeping the hash consistent with the
		// ordered comparison in Equals.
		foreach (LegendItem item in Items) h.Add(item);
		return h.ToHashCode();
	}
}

public sealed record LegendMiniGrid(string Label, Color Color, float Width) : LegendItem(Label);
public sealed record LegendMarkerLine(string Label, LegendGlyph Marker, PenStyle? Line, bool LineOnTop = false) : LegendItem(Label);
public sealed record LegendLptRamp(string Label, IReadOnlyList<GradientStop> Stops, string MinText, string MaxText) : LegendItem(Label)
{
	/// <summary>
	/// Applies the same ordered comparison to Stops as LegendContent does to its items, and
	/// compares the label and both texts by value.
	/// </summary>
	public bool Equals(LegendLptRamp? other)
		=> other != null && Label == other.Label && MinText == other.MinText && MaxText == other.MaxText
			&& Stops.SequenceEqual(other.Stops);

	public override int GetHashCode()
	{
		HashCode h = default;
		h.Add(Label);
		h.Add(MinText);
		h.Add(MaxText);
		foreach (GradientStop stop in Stops) h.Add(stop);
		return h.ToHashCode();
	}
}
public sealed record LegendDrifter(string Label, PenStyle? TracePen, LegendGlyph StartSymbol, LegendGlyph EndSymbol,
	bool AtCurrentPos, bool ForceCircle) : LegendItem(Label);
