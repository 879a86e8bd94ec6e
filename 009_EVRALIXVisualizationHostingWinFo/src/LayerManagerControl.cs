/*
 * Paints a flat list of layer rows from a LayerTreePresenter's Rows, one per fixed-height line,
 * and maps mouse positions back to a row and a column within it. Bind replaces the presenter and
 * subscribes to its row, activation and context-menu events. Row changes recompute the scroll bar
 * and repaint, while the other two events are re-raised from this control. The vertical scroll
 * bar's Value is the index of the top visible row, shared by hit testing and painting. Dispose
 * detaches and disposes the presenter the control owns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Visualization.Composition;

namespace EVRALIX.Visualization.Hosting.WinForms;

/// <summary>A click on one of a row's toggles (selectable, editable, labeled).</summary>
public sealed class LayerToggleEventArgs : EventArgs
{
    public LayerToggleEventArgs(LayerRow row, LayerToggleKind kind)
    {
        Row = row;
        Kind = kind;
    }

    public LayerRow Row { get; }

    public LayerToggleKind Kind { get; }
}

/// <summary>
/// The layer list of a view: draws the rows of a <see cref="LayerTreePresenter"/> (indent,
/// expander, visibility box, icon, name and, when ShowToggles, the S/E/L toggles) and turns
/// clicks into the presenter's gestures. A click selects (Ctrl toggles, Shift extends), a double
/// click activates (ItemActivated), a right click asks for the context menu; the toggles are left
/// to the owner (ToggleRequested), which keeps the layer flags.
/// </summary>
public sealed class LayerManagerControl : Control
{
    /// <summary>
    /// Width of one column: each depth level, and then the expander, visibility box and icon
    /// columns, in that order from the left.
    /// </summary>
    private const int Indent = 16;
    private const int BoxSize = 12;
    private const int ToggleWidth = 18;
    /// <summary>
    /// Index order matches the S, E, L letters drawn in OnPaint and the regions RegionAt returns.
    /// </summary>
    private static readonly LayerToggleKind[] ToggleKinds = { LayerToggleKind.Selectable, LayerToggleKind.Editable, LayerToggleKind.Labeled };
    private readonly VScrollBar _scroll = new VScrollBar { Dock = DockStyle.Right };
    private bool _showToggles = true;

    public LayerManagerControl()
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        BackColor = SystemColors.Window;
        Controls.Add(_scroll);
        _scroll.ValueChanged += (s, e) => Invalidate();
    }

    public LayerTreePresenter? Presenter { get; private set; }

    public ImageList? IconImages { get; set; }

    public bool ShowToggles
    {
        get => _showToggles;
        set { _showToggles = value; Invalidate(); }
    }

    public event EventHandler<LayerRowEventArgs>? ItemActivated;

    public event EventHandler<LayerRowEventArgs>? ContextMenuRequested;

    public event EventHandler<LayerToggleEventArgs>? ToggleRequested;

    /// <summary>
    /// At least 18 pixels, more for large fonts: a font 16 pixels high gives 20.
    /// </summary>
    private int RowHeight => Math.Max(18, Font.Height + 4);

    /// <summary>Shows the rows of a new presenter over the tree and selection.</summary>
    public void Bind(LayerTree tree, LayerTreeSelection selection, Func<LayerLeafNode, string>? iconKeySelector)
    {
        // The old presenter is unsubscribed and disposed before being replaced, so it can no
        // longer raise events into this control.
        if (Presenter != null)
        {
            Presenter.RowsChanged -= Presenter_RowsChanged;
            Presenter.ItemActivated -= Presenter_ItemActivated;
            Presenter.ContextMenuRequested -= Presenter_ContextMenuRequested;
            Presenter.Dispose();
        }
        Presenter = new LayerTreePresenter(tree, selection, iconKeySelector);
        Presenter.RowsChanged += Presenter_RowsChanged;
        Presenter.ItemActivated += Presenter_ItemActivated;
        Presenter.ContextMenuRequested += Presenter_ContextMenuRequested;
        UpdateScroll();
        Invalidate();
    }

    private void Presenter_RowsChanged(object? sender, RowsChangedEventArgs e)
    {
        UpdateScroll();
        Invalidate();
    }

    private void Presenter_ItemActivated(object? sender, LayerRowEventArgs e) => ItemActivated?.Invoke(this, e);

    private void Presenter_ContextMenuRequested(object? sender, LayerRowEventArgs e) => ContextMenuRequested?.Invoke(this, e);

    private void UpdateScroll()
    {
        int rows = Presenter?.Rows.Count ?? 0;
        // Counts whole rows only, and at least one, so LargeChange stays valid on a tiny control.
        int visible = Math.Max(1, ClientSize.Height / RowHeight);
        // The user can scroll only up to Maximum - LargeChange + 1 = rows - visible: 30 rows with
        // 10 visible allow a top row of 0 to 20.
        _scroll.Maximum = Math.Max(0, rows - 1);
        _scroll.LargeChange = visible;
        _scroll.Visible = rows > visible;
        // Keeps the view full after rows disappear or the control grows; with the bar hidden this
        // pulls Value back to 0.
        if (_scroll.Value > Math.Max(0, rows - visible)) _scroll.Value = Math.Max(0, rows - visible);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        UpdateScroll();
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        if (!_scroll.Visible) return;
        // Each wheel notch moves three rows, upwards for a positive delta, clamped to the same
        // reachable range as the scroll bar.
        int v = _scroll.Value - Math.Sign(e.Delta) * 3;
        _scroll.Value = Math.Max(_scroll.Minimum, Math.Min(_scroll.Maximum - _scroll.LargeChange + 1, v));
    }

    private int RowAt(int y)
    {
        // Rows are fixed height, so the screen row is y divided by RowHeight, offset by the top
        // visible row; -1 means no row.
        int row = _scroll.Value + y / RowHeight;
        return Presenter != null && row >= 0 && row < Presenter.Rows.Count ? row : -1;
    }

    private int ContentWidth => ClientSize.Width - (_scroll.Visible ? _scroll.Width : 0);

    /// <summary>
    /// Toggle i occupies a column counted from the right edge: with ContentWidth 200, S starts at
    /// 146, E at 164 and L at 182.
    /// </summary>
    private Rectangle ToggleBounds(int i, int top) => new Rectangle(ContentWidth - (3 - i) * ToggleWidth, top, ToggleWidth, RowHeight);

    /// <summary>The part of the row under x: expander, visibility box, a toggle or the label.</summary>
    private RowRegion RegionAt(LayerRow row, int x, int top, out LayerToggleKind kind)
    {
        kind = LayerToggleKind.Selectable;
        int left = row.Depth * Indent;
        // Toggles are tested first because their columns lie over the right end of the label. Only
        // x matters here, since the y passed is always inside the row. Group rows have no toggles.
        if (_showToggles && !row.IsGroup)
            for (int i = 0; i < 3; i++)
                if (ToggleBounds(i, top).Contains(x, top + 1))
                {
                    kind = ToggleKinds[i];
                    return i == 0 ? RowRegion.ToggleSelectable : i == 1 ? RowRegion.ToggleEditable : RowRegion.ToggleLabeled;
                }
        // Past the toggles, columns follow the depth indent: at depth 2 left is 32, so x 40 hits
        // the expander, 50 the box, 70 the icon, and 80 or more the label.
        if (x < left) return RowRegion.Blank;
        if (x < left + Indent) return row.HasChildren ? RowRegion.Expander : RowRegion.Blank;
        if (x < left + 2 * Indent) return RowRegion.Checkbox;
        if (x < left + 3 * Indent) return RowRegion.Icon;
        return RowRegion.Label;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        Focus();
        int index = RowAt(e.Y);
        if (index < 0 || Presenter == null) return;
        LayerRow row = Presenter.Rows[index];
        int top = (index - _scroll.Value) * RowHeight;
        if (e.Button == MouseButtons.Right)
        {
            // A right click anywhere on a row asks for its menu, whatever column it lands in.
            Presenter.RequestContextMenu(index);
            return;
        }
        if (e.Button != MouseButtons.Left) return;
        switch (RegionAt(row, e.X, top, out LayerToggleKind kind))
        {
            case RowRegion.Expander:
                Presenter.SetExpanded(index, !row.IsExpanded);
                break;
            case RowRegion.Checkbox:
                Presenter.ToggleVisible(index);
                break;
            case RowRegion.ToggleSelectable:
            case RowRegion.ToggleEditable:
            case RowRegion.ToggleLabeled:
                ToggleRequested?.Invoke(this, new LayerToggleEventArgs(row, kind));
                break;
            case RowRegion.Icon:
            case RowRegion.Label:
                // The first click of a double click arrives with Clicks of 1 and has already
                // selected the row; the second click activates it. Ctrl wins over Shift when both
                // are held.
                if (e.Clicks > 1)
                    Presenter.Activate(index);
                else
                    Presenter.Select(index, (ModifierKeys & Keys.Control) != 0 ? SelectMode.Toggle
                        : (ModifierKeys & Keys.Shift) != 0 ? SelectMode.Extend : SelectMode.Single);
                break;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (Presenter == null) return;
        Graphics g = e.Graphics;
        int h = RowHeight;
        // Paints from the top visible row until the rows run out or the next row would start below
        // the client area.
        for (int index = _scroll.Value, top = 0; index < Presenter.Rows.Count && top < ClientSize.Height; index++, top += h)
        {
            LayerRow row = Presenter.Rows[index];
            Rectangle bounds = new Rectangle(0, top, ContentWidth, h);
            if (row.IsSelected)
                g.FillRectangle(SystemBrushes.Highlight, bounds);
            Color text = row.IsSelected ? SystemColors.HighlightText : ForeColor;
            int x = row.Depth * Indent;
            int mid = top + (h - BoxSize) / 2;
            if (row.HasChildren)
            {
                g.DrawRectangle(SystemPens.ControlDark, x + 2, mid, BoxSize - 4, BoxSize - 4);
                // The minus bar is always drawn inside the 8-pixel box; the vertical bar added for
                // a collapsed row turns it into a plus.
                g.DrawLine(Pens.Black, x + 4, mid + (BoxSize - 4) / 2, x + BoxSize - 4, mid + (BoxSize - 4) / 2);
                if (!row.IsExpanded)
                    g.DrawLine(Pens.Black, x + 2 + (BoxSize - 4) / 2, mid + 2, x + 2 + (BoxSize - 4) / 2, mid + BoxSize - 6);
            }
            x += Indent;
            // MixedChildren is drawn checked but greyed out through Inactive.
            ButtonState state = row.Mark == VisibilityMark.Checked ? ButtonState.Checked
                : row.Mark == VisibilityMark.MixedChildren ? ButtonState.Checked | ButtonState.Inactive : ButtonState.Normal;
            ControlPaint.DrawCheckBox(g, x, mid, BoxSize, BoxSize, state | ButtonState.Flat);
            x += Indent;
            if (IconImages != null && row.IconKey != null && IconImages.Images.ContainsKey(row.IconKey))
                g.DrawImage(IconImages.Images[row.IconKey], x, top + (h - 16) / 2, 16, 16);
            x += Indent + 2;
            // The label stops short of the toggle columns and ends in an ellipsis when it is too
            // long.
            int labelRight = _showToggles && !row.IsGroup ? ContentWidth - 3 * ToggleWidth : ContentWidth;
            // The bold font exists only for the active row and is disposed after drawing; for
            // other rows the using holds null and the control's font is used.
            using (Font font = row.IsActive ? new Font(Font, FontStyle.Bold) : null)
                TextRenderer.DrawText(g, row.DisplayName ?? row.Name, font ?? Font, new Rectangle(x, top, Math.Max(0, labelRight - x), h), text,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            if (_showToggles && !row.IsGroup)
            {
                bool[] on = { row.IsSelectable, row.IsEditable, row.IsLabeled };
                string[] letters = { "S", "E", "L" };
                // A toggle that is off is drawn in grey; one that is on follows the row's text
                // colour, so it stays readable on a selected row.
                for (int i = 0; i < 3; i++)
                    TextRenderer.DrawText(g, letters[i], Font, ToggleBounds(i, top), on[i] ? text : SystemColors.GrayText,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && Presenter != null)
        {
            Presenter.RowsChanged -= Presenter_RowsChanged;
            Presenter.ItemActivated -= Presenter_ItemActivated;
            Presenter.ContextMenuRequested -= Presenter_ContextMenuRequested;
            Presenter.Dispose();
            Presenter = null;
        }
        base.Dispose(disposing);
    }
}
