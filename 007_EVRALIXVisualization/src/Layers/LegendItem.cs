using System.Drawing;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Layers;

public readonly record struct GradientStop(float Position, Color Color);

/// <summary>One entry in a layer's legend: a swatch in some form with a text label beside it.</summary>
public abstract record LegendItem(string Label);

public sealed record LegendSwatch(string Label, Color Color) : LegendItem(Label);

/// <summary>A continuous color ramp through the given stops, from Minimum to Maximum. MinimumText/MaximumText, when set, are shown instead of the formatted minimum/maximum values.</summary>
public sealed record LegendRamp(string Label, IReadOnlyList<GradientStop> Stops,
    double Minimum = 0, double Maximum = 1, string Format = "F4",
    bool Reversed = false, string? MinimumText = null, string? MaximumText = null) : LegendItem(Label)
{
    /// <summary>
    /// Default record equality would compare the Stops list by reference. Here ramps built from
    /// separate lists holding the same stops in the same order are equal.
    /// </summary>
    public bool Equals(LegendRamp? other) => other is not null
        && Label == other.Label
        && Minimum.Equals(other.Minimum)
        && Maximum.Equals(other.Maximum)
        && Format == other.Format
        && Reversed == other.Reversed
        && MinimumText == other.MinimumText
        && MaximumText == other.MaximumText
        && Stops.SequenceEqual(other.Stops);



    /// <summary>
    /// Hashes the same fields as Equals, stops in order, so equal ramps always hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = new HashCode();
        hash.Add(Label);
        hash.Add(Minimum);
        hash.Add(Maximum);
        hash.Add(Format);
        hash.Add(Reversed);
        hash.Add(MinimumText);
        hash.Add(MaximumText);
        foreach (var stop in Stops)
            hash.Add(stop);
        return hash.ToHashCode();
    }
}

/// <summary>A legend entry showing a symbol style.</summary>
public sealed record LegendSymbol(string Label, SymbolStyle Symbol) : LegendItem(Label);

public sealed record LegendLine(string Label, PenStyle Pen) : LegendItem(Label);
