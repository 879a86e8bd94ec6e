/*
 * Builds the set of pens and dot marks used to draw selection highlights over a grid, choosing
 * colours that stand apart from the grid line colour and from each other. ForGrid reads the grid's
 * line style and hands its colour, width and dash to ForPen, or returns the fixed Legacy set when
 * there is no style. ForPen picks one candidate colour per role in a fixed order, each pick
 * excluding the colours already chosen, and then derives widths, dashes and casings from the grid
 * pen.
 */
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Styles;

namespace GridPlus;

/// <summary>
/// A dot drawn as a casing of one colour and size with a core of another colour and size on top.
/// </summary>
public readonly record struct CasedMark (System.Drawing.Color Core, float CoreSizePx, System.Drawing.Color Casing, float CasingSizePx);

/// <summary>
/// Legacy passes null as each pen's casing, while ForPen gives every pen a casing derived from its
/// core colour.
/// </summary>
public readonly record struct SelectionPalette (CasedPen StripI, CasedPen StripJ, CasedPen BlockEdge, CasedPen BlockBand, PenStyle DragPreview, CasedMark NodeDot, CasedMark MultiNode)
{
    /// <summary>The fixed colours used when the grid has no line style.</summary>
    public static SelectionPalette Legacy { get; } = new (
        new CasedPen (new PenStyle (System.Drawing.Color.Black, 2, 0), null),
        new CasedPen (new PenStyle (System.Drawing.Color.Blue, 2, 0), null),
        new CasedPen (new PenStyle (System.Drawing.Color.Yellow, 2, 0), null),
        new CasedPen (new PenStyle (System.Drawing.Color.Magenta, 2, 0), null),
        new PenStyle (System.Drawing.Color.Yellow, 1, 0),
        new CasedMark (System.Drawing.Color.Red, 10, System.Drawing.Color.Red, 10),
        new CasedMark (System.Drawing.Color.Red, 5, System.Drawing.Color.Red, 5));

    // Role colour candidates; the preference lists below index into this array.
    static readonly System.Drawing.Color[] Candidates =
    [
        System.Drawing.Color.Black,
        System.Drawing.Color.White,
        System.Drawing.Color.Red,
        System.Drawing.Color.Lime,
        System.Drawing.Color.Blue,
        System.Drawing.Color.Yellow,
        System.Drawing.Color.Cyan,
        System.Drawing.Color.Magenta,
        System.Drawing.Color.FromArgb (255, 128, 0),
    ];

    // Preference order per role; a candidate too close to the grid colour or to a role already
    // chosen falls through to the next entry.
    static readonly int[] PrefStripI = [0, 6, 1, 3, 7, 4, 5, 2, 8];
    static readonly int[] PrefStripJ = [4, 7, 6, 3, 1, 0, 5, 2, 8];
    static readonly int[] PrefBlockEdge = [5, 8, 1, 6, 3, 2, 7, 4, 0];
    static readonly int[] PrefBlockBand = [7, 2, 8, 6, 1, 3, 5, 4, 0];
    static readonly int[] PrefNodeDot = [2, 7, 8, 5, 1, 6, 3, 4, 0];

    // Minimum colour distances against the grid and between roles.
    const double GridSeparation = 300, RoleSeparation = 400;

    public static SelectionPalette ForGrid (CurvilinearGrid grid)
    {
        // A null grid also lands here, so callers get Legacy rather than an exception.
        if (grid?.LineStyle is null)
            return Legacy;
        var pen = MapLayerBridge.ToPenStyle (grid.LineStyle);
        return ForPen (pen.Color, pen.Width, pen.Dash);
    }

    public static SelectionPalette ForPen (System.Drawing.Color gridColor, float gridWidth, LineDash gridDash)
    {
        // Picks run in order because each one is checked only against the indices passed in, with
        // -1 meaning no role to avoid. The node colour avoids the two strips but not the block
        // edge or band, so it can match either of them.
        var stripI = Pick (PrefStripI, gridColor, -1, -1, -1);
        var stripJ = Pick (PrefStripJ, gridColor, stripI, -1, -1);
        var edge = Pick (PrefBlockEdge, gridColor, stripI, stripJ, -1);
        var band = Pick (PrefBlockBand, gridColor, stripI, stripJ, edge);
        var node = Pick (PrefNodeDot, gridColor, stripI, stripJ, -1);

        // Worked widths: a grid width of 3 gives linear 4, punctual 5 and bandW 3; 0.5 clamps to
        // 1, giving 2, 3 and 1; 20 clamps to 10, and linear caps at 6, giving 6, 7 and 5.
        var gw = Math.Clamp (gridWidth, 1f, 10f);
        var linear = Math.Clamp (Math.Max (2f, gw + 1), 2f, 6f);   // strips
        var punctual = linear + 1;                                 // block edge and band
        var bandW = Math.Max (1f, linear - 1);
        // A solid grid gives dotted strips and a dashed drag preview; any other grid dash gives
        // solid strips and a dotted preview.
        var altDash = gridDash == LineDash.Solid ? LineDash.Dot : LineDash.Solid;
        var invDash = altDash == LineDash.Dot ? LineDash.Dash : LineDash.Dot;

        return new SelectionPalette (
            Cased (Candidates[stripI], linear, altDash),
            Cased (Candidates[stripJ], linear, altDash),
            Cased (Candidates[edge], punctual, LineDash.Solid),
            Cased (Candidates[band], punctual, LineDash.Solid),
            new PenStyle (Candidates[edge], bandW, invDash),
            Mark (Candidates[node], 10, 14),
            Mark (Candidates[node], 5, 8));
    }

    /// First preference that keeps the grid separation and clears every already-chosen role colour.
    static int Pick (int[] preference, System.Drawing.Color gridColor, int taken1, int taken2, int taken3)
    {
        foreach (var i in preference)
        {
            var c = Candidates[i];
            if (ColorMetrics.IsDistinct (gridColor, c, GridSeparation) && !Clashes (c, taken1) && !Clashes (c, taken2) && !Clashes (c, taken3))
                return i;
        }
        // This fallback skips all checks, so the returned colour may sit close to the grid colour
        // or match a role already chosen.
        return preference[0];   // no candidate separates; fall back to the first preference
    }

    /// <summary>
    /// A negative index never clashes, which lets Pick be called with fewer than three taken roles.
    /// </summary>
    static bool Clashes (System.Drawing.Color candidate, int taken) => taken >= 0 && !ColorMetrics.IsDistinct (candidate, Candidates[taken], RoleSeparation);

    static CasedPen Cased (System.Drawing.Color core, float width, LineDash dash) => new (new PenStyle (core, width, dash), new PenStyle (ColorMetrics.CasingFor (core), CasingWidth (width), dash));

    static CasedMark Mark (System.Drawing.Color core, float coreSize, float casingSize) => new (core, coreSize, ColorMetrics.CasingFor (core), casingSize);

    /// <summary>
    /// Worked example: a core width of 4 gives a casing of 7, and cores of 7 or more all get a
    /// casing of 10.
    /// </summary>
    static float CasingWidth (float coreWidth) => Math.Min (coreWidth + 3, 10);
}
