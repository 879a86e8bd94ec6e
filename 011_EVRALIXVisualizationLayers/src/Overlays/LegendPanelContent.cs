namespace EVRALIX.Visualization.Layers.Overlays;

using EVRALIX.Visualization.Styles;
using System.Drawing;

/// <summary>
/// Resolved legend panel content after the generic legend offers run.
/// Holds the title, the per-row payload, the time line, and the
/// resolved style for everything. The panel renderer builds overlay
/// drawables directly off this.
/// </summary>
public sealed record LegendPanelContent
{
    /// <summary>Bold legend title; empty when the title strip is hidden.</summary>
    public string Title { get; init; } = "";
    /// <summary>
    /// Style for the title line. Its default is the same black, 13.3f style used by TimeStyle and
    /// RowStyle. So content built without any styles set draws the title, time and row lines alike.
    /// </summary>
    public TextStyle TitleStyle { get; init; } = new TextStyle(Color.Black, 13.3f);

    /// <summary>Composed time/title line under the title strip; empty when hidden.</summary>
    public string TimeText { get; init; } = "";
    /// <summary>
    /// Style for the time line. Each style property is initialised on its own, so setting one in an
    /// initializer or a with-expression leaves the other two at their defaults.
    /// </summary>
    public TextStyle TimeStyle { get; init; } = new TextStyle(Color.Black, 13.3f);

    /// <summary>Per-row text style.</summary>
    public TextStyle RowStyle { get; init; } = new TextStyle(Color.Black, 13.3f);

    /// <summary>Background fill; <see langword="null"/> skips the fill.</summary>
    public Color? BackgroundColor { get; init; } = Color.White;

    /// <summary>Border pen; <see langword="null"/> skips the border.</summary>
    public PenStyle? BorderPen { get; init; } = new PenStyle(Color.Black, 1f);

    /// <summary>Vertical gap between consecutive text lines.</summary>
    public float Gap { get; init; } = 2f;

    /// <summary>Inner padding between the border and the text block.</summary>
    public float Padding { get; init; } = 4f;

    /// <summary>Pixel width of the color-range bar inside the sample cell.</summary>
    public float ColorRangeWidth { get; init; } = 96f;

    /// <summary>
    /// When <see langword="true"/>, every non-empty input label gets a sample
    /// cell on its left (narrow ColorRangeWidth/4 when it has no real
    /// sample; narrow fixed-width placeholder row when the label itself is
    /// empty). Off by default.
    /// </summary>
    public bool IncludeSampleColumn { get; init; } = false;

    /// <summary>Per-row payload, one entry per legend line.</summary>
    public IReadOnlyList<LegendItem> Rows { get; init; } = [];

    /// <summary>Per-annotation rows appended beneath the data rows.</summary>
    public IReadOnlyList<LegendAnnotationLine> Annotations { get; init; } = [];

    /// <summary>
    /// Records compare list members by reference, so Rows and Annotations are compared element by
    /// element: a panel rebuilt from equal rows is equal, and setting it again does not redraw.
    /// </summary>
    public bool Equals(LegendPanelContent? other) => other is not null
        && Title == other.Title && TitleStyle == other.TitleStyle && TimeText == other.TimeText
        && TimeStyle == other.TimeStyle && RowStyle == other.RowStyle && BackgroundColor == other.BackgroundColor
        && BorderPen == other.BorderPen && Gap == other.Gap && Padding == other.Padding
        && ColorRangeWidth == other.ColorRangeWidth && IncludeSampleColumn == other.IncludeSampleColumn
        && Rows.SequenceEqual(other.Rows) && Annotations.SequenceEqual(other.Annotations);

    public override int GetHashCode() => HashCode.Combine(Title, TimeText, Rows.Count, Annotations.Count);
}
