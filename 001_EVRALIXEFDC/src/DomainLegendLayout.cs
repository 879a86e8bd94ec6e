using System;
using System.Drawing;

namespace EVRALIX.EFDC;

/// <summary>
/// Pure column/grid layout math for a categorical domain legend. Holds the
/// baked multi-column arrangement (rows, columns, rows-per-column, column
/// width, row height, margin) and answers the derived geometry the overlay
/// drawing needs — total width, content bottom, and the top-left origin of a
/// given row. No GDI, no colors, no entry lists: it depends only on integers.
/// </summary>
public readonly struct DomainLegendLayout
{
    private DomainLegendLayout(int rows, int columns, int rowsPerColumn, int columnWidth, int rowHeight, int margin)
    {
        Rows = rows;
        Columns = columns;
        RowsPerColumn = rowsPerColumn;
        ColumnWidth = columnWidth;
        RowHeight = rowHeight;
        Margin = margin;
    }

    public int Rows { get; }
    public int Columns { get; }
    public int RowsPerColumn { get; }
    public int ColumnWidth { get; }
    public int RowHeight { get; }
    public int Margin { get; }

    /// <summary>
    /// Total overlay width: zero when there are no columns or no column width;
    /// otherwise edge margin + Columns × (ColumnWidth + inter-column margin).
    /// </summary>
    public int Width =>
        (Columns > 0 && ColumnWidth > 0)
            ? Margin + Columns * (ColumnWidth + Margin)
            : 0;

    /// <summary>
    /// The bottom edge of the entry area (top margin, the two header rows,
    /// then RowsPerColumn row-steps).
    /// </summary>
    public int ContentBottom => Margin + 2 * RowHeight + RowsPerColumn * (RowHeight + Margin);

    /// <summary>
    /// Top-left origin of entry row <paramref name="index"/>: it fills down a
    /// column (<c>RowsPerColumn</c> rows), then wraps to the next column.
    /// </summary>
    public Point RowOrigin(int index)
    {
        // RowsPerColumn is 0 only for an empty or default layout; then every index stays in column
        // 0.
        int column = RowsPerColumn <= 0 ? 0 : index / RowsPerColumn;
        int row = RowsPerColumn <= 0 ? index : index % RowsPerColumn;
        return new Point(
            Margin + column * (ColumnWidth + Margin),
            Margin + 2 * RowHeight + row * (RowHeight + Margin));
    }

    /// <summary>
    /// Bakes the multi-column layout. Given a row count, a per-column cap, a
    /// column cap, width metrics, heights, and the margin, computes the
    /// column/row split: <c>columns = min(maxColumns, ceil(rows / maxRowsPerColumn))</c>,
    /// <c>rowsPerColumn = ceil(rows / columns)</c>. Caps clamp to ≥ 1.
    /// </summary>
    public static DomainLegendLayout Build(int rows, int maxRowsPerColumn, int maxColumns,
        int columnWidth, int rowHeight, int margin)
    {
        // With no rows the layout has zero columns, so Width is 0 and ContentBottom covers only
        // the top margin and the two header rows; row height and margin are kept.
        if (rows <= 0)
            return new DomainLegendLayout(0, 0, 0, 0, rowHeight, margin);

        // Clamping both caps to at least 1 keeps the two divisions below from dividing by zero.
        maxRowsPerColumn = Math.Max(1, maxRowsPerColumn);
        maxColumns = Math.Max(1, maxColumns);

        // The column cap wins over the row cap. For 23 rows, 10 per column and 2 columns,
        // ceil(23/10)=3 is capped to 2, then ceil(23/2)=12 rows per column, more than the
        // requested 10.
        int columns = Math.Min(maxColumns, (rows + maxRowsPerColumn - 1) / maxRowsPerColumn);
        int rowsPerColumn = (rows + columns - 1) / columns;

        return new DomainLegendLayout(rows, columns, rowsPerColumn, columnWidth, rowHeight, margin);
    }
}
