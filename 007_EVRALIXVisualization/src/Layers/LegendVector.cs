using System;
using System.Drawing;

using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Layers;

/// <summary>Scale-arrow swatch.</summary>
/// <param name="Label">Text shown next to the swatch.</param>
/// <param name="Color">Fill and pen colour of the arrow.</param>
/// <param name="Filled">Fill the interior when <see langword="true"/>;
/// otherwise draw the outline only.</param>
/// <param name="ScaleText">Formats the magnitude tick label
/// (e.g. <c>v =&gt; v.ToString("0.#")</c>). When <see langword="null"/>,
/// the swatch is drawn without a magnitude tick.</param>
/// <param name="PenWidth">Stroke width in pixels for the shaft.</param>
/// <param name="HeadLength">Arrowhead length as a fraction of the
/// total shaft length.</param>
/// <param name="HeadWidth">Arrowhead half-width as a fraction of
/// the total shaft length.</param>
/// <param name="TickPen">Pen for the magnitude tick and its label. When
/// <see langword="null"/>, the arrow stroke is reused.</param>
public sealed record LegendVector(
    string Label,
    Color Color,
    bool Filled = false,
    Func<float, string>? ScaleText = null,
    float PenWidth = 1f,
    float HeadLength = 0.25f,
    float HeadWidth = 0.075f,
    PenStyle? TickPen = default) : LegendItem(Label);
