using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.EFDC;

/// <summary>
/// One row inside a grouped legend section. Swatch is a filled square; Count is optional and
/// rendered right-aligned when present.
/// </summary>
/// <param name="Label">Row label text.</param>
/// <param name="Fill">Fill color for the row's swatch.</param>
/// <param name="Count">Optional numeric count rendered right-aligned (e.g. number of water cells in a depth band).</param>
public sealed record CellMapLegendRow(string Label, Color Fill, int? Count = null);

/// <summary>
/// One row inside a keyed legend (link/cell/segment). Swatch carries the same pen shape the
/// renderer draws for the matching entity so legend and map stay visually consistent.
/// </summary>
/// <param name="Text">Swatch key text.</param>
/// <param name="Color">Stroke (link) or fill (cell/segment/control-structure) color for the row.</param>
/// <param name="Width">Stroke width in pen points; drives legend line swatch thickness.</param>
/// <param name="Box">True draws the swatch as a colored square; false draws it as a line.</param>
public sealed record CellMapLegendKey(string Text, Color Color, float Width, bool Box);

/// <summary>
/// Complete legend layout handed to <see cref="CellMapLegendRenderer"/>.
/// Title and row swatch styling are separate so each block can evolve independently without
/// flat-parameter proliferation. <see cref="Rows"/> drives grouped legends (cell depth bands);
/// <see cref="Keys"/> drives keyed legends (link/cell/segment/control-structure status).
/// Callers populate whichever collection matches; the other stays empty.
/// </summary>
public sealed record CellMapLegendContent
{
    public CellMapLegendContent()
    {
        Title = "Legend";

        // The size follows 1 dos pt = 1.33 px, so 10 pt × 1.33 = 13.3 px.
        TitleStyle = new TextStyle(
            Color: Color.Black,
            SizePx: 13.3f,           // 10 dos pt.
            Align: TextAlign.MiddleLeft,
            RotationDegrees: 0f,
            FontFamily: null,
            FontStyle: TextFontStyle.Regular,
            BackgroundColor: default,
            BoxPen: null,
            OutlineColor: default,
            OffsetXPx: 0f,
            OffsetYPx: 0f);

        RowStyle = new RowStyleSet();

        BackgroundColor = Color.White;
        BorderPen = new PenStyle(Color.Black, Width: 1.000f, LineDash.Solid);

        SwatchWidth  = 32;
        RowHeight    = 16;
        Margin       = 8;
        // These start empty rather than null so Equals and GetHashCode can walk both lists without
        // null checks.
        Rows        = [];
        Keys = [];
        CountReserveText = "";
        MaxRowsPerColumn = int.MaxValue;
        // As with MaxRowsPerColumn, int.MaxValue leaves the width effectively unbounded.
        MaxWidth         = int.MaxValue;
    }

    public string         Title           { get; init; }
    public TextStyle      TitleStyle      { get; init; }
    public RowStyleSet    RowStyle        { get; init; }
    public Color?         BackgroundColor { get; init; }
    public PenStyle?      BorderPen       { get; init; }
    public int            SwatchWidth     { get; init; }
    public int            RowHeight       { get; init; }
    public int            Margin          { get; init; }
    public IReadOnlyList<CellMapLegendRow> Rows { get; init; }

    /// <summary>Keyed rows (status swatches). Leave empty for grouped legends.</summary>
    public IReadOnlyList<CellMapLegendKey> Keys { get; init; }

    /// <summary>
    /// Layout helper: sample text used to reserve right-hand room for how-many-rows-per-column
    /// math. Empty by default.
    /// </summary>
    public string CountReserveText { get; init; }

    /// <summary>
    /// Maximum rows stacked in one column before the legend <b>flows right</b> into
    /// side-by-side columns instead of running off the bottom of the destination rectangle.
    /// </summary>
    /// <remarks>
    /// Default <see cref="int.MaxValue"/> keeps single-column behavior (no flow-right).
    /// </remarks>
    public int MaxRowsPerColumn { get; init; }

    /// <summary>
    /// Maximum total rendered width in pixels per rendered section.
    /// </summary>
    public int MaxWidth { get; init; }

    /// <summary>
    /// The generated record equality would compare Rows and Keys by reference, so this compares
    /// them element by element, in order. Both lists must be non-null because SequenceEqual throws
    /// on null. A field added to this record has to be added here and in GetHashCode too.
    /// </summary>
    public bool Equals(CellMapLegendContent? other) => other is not null
        && Title                == other.Title
        && TitleStyle.Equals(other.TitleStyle)
        && RowStyle.Equals(other.RowStyle)
        && Nullable.Equals(BackgroundColor, other.BackgroundColor)
        && Nullable.Equals(BorderPen, other.BorderPen)
        && SwatchWidth          == other.SwatchWidth
        && RowHeight            == other.RowHeight
        && Margin               == other.Margin
        && CountReserveText     == other.CountReserveText
        && MaxRowsPerColumn     == other.MaxRowsPerColumn
        && MaxWidth             == other.MaxWidth
        && Rows.SequenceEqual(other.Rows)
        && Keys.SequenceEqual(other.Keys);

    public override int GetHashCode()
    {
        HashCode hash = new HashCode();
        hash.Add(Title);
        hash.Add(TitleStyle);
        hash.Add(RowStyle);
        hash.Add(BackgroundColor);
        hash.Add(BorderPen);
        hash.Add(SwatchWidth);
        hash.Add(RowHeight);
        hash.Add(Margin);
        hash.Add(CountReserveText);
        hash.Add(MaxRowsPerColumn);
        hash.Add(MaxWidth);
        // Hashing each element keeps equal sequences at equal hashes, as Equals requires. The same
        // rows in another order hash differently, just as they compare unequal.
        foreach (var row in Rows)
            hash.Add(row);
        foreach (var key in Keys)
            hash.Add(key);
        return hash.ToHashCode();
    }
}

/// <summary>
/// Bundle of text styling applied to legend row labels. Kept separate from
/// <see cref="CellMapLegendContent"/> so programmers can swap fonts/colors without editing the
/// layout fields. 1 dos pt = 1.33 actual px.
/// </summary>
public readonly record struct RowStyleSet : IEquatable<RowStyleSet>
{
    /// <summary>
    /// Only this constructor sets the defaults. default(RowStyleSet), or an uninitialized array
    /// slot, gets an empty Color, SizePx 0 and a null FontFamily.
    /// </summary>
    public RowStyleSet()
    {
        Color      = Color.Black;
        // 8 pt × 1.33 = 10.64, rounded to 10.7 px.
        SizePx     = 10.7f;    // 8 dos pt.
        FontFamily = null;
    }

    public Color  Color      { get; init; }
    public float  SizePx     { get; init; }
    public string FontFamily { get; init; }

    /// <summary>Expands the row style into a full <see cref="TextStyle"/> with left-middle alignment.</summary>
    public TextStyle AsTextStyle() => new(Color, SizePx, TextAlign.MiddleLeft,
                                          0f, FontFamily, TextFontStyle.Regular, default, null, default, 0f, 0f);
}
