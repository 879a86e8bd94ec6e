using System.Collections.ObjectModel;

namespace EVRALIX.Visualization.Composition;

/// <summary>
/// Where a dragged row lands relative to a target row.
/// </summary>
public enum DropPosition
{
    /// <summary>The dragged row lands immediately before the target row.</summary>
    Above,

    /// <summary>The dragged row lands immediately after the target row.</summary>
    Below,

    /// <summary>
    /// The dragged row is inserted <em>into</em> the target row — the target
    /// must be a group, and the insert position is index <c>0</c> (the first
    /// child).
    /// </summary>
    Into,
}

/// <summary>
/// Which representation flag a toggle gesture flips —
/// <see cref="LayerLeafNode"/>'s representational flags, never the node kind
/// itself.
/// </summary>
public enum LayerToggleKind
{
    /// <summary>The “in hit lists” checkbox — <see cref="LayerLeafNode.IsSelectable"/>.</summary>
    Selectable,

    /// <summary>The “editable in place” checkbox — <see cref="LayerLeafNode.IsEditable"/>.</summary>
    Editable,

    /// <summary>The “has its own labels” checkbox — <see cref="LayerLeafNode.IsLabeled"/>.</summary>
    Labeled,
}

/// <summary>
/// How a row gesture moves the <see cref="LayerTreeSelection"/>, by analogy with
/// a <c>Control</c>/<c>Shift</c>-click in a list. Used by
/// <see cref="LayerTreePresenter.Select(int, SelectMode)"/>.
/// </summary>
public enum SelectMode
{
    /// <summary>
    /// Replace the whole selection with just the row, and move the active
    /// anchor to it — a plain click.
    /// </summary>
    Single,

    /// <summary>
    /// Add the row to the selection, or drop it if already selected, and move
    /// the active anchor to it — a <c>Control</c>+click. The active leaf is
    /// left unchanged.
    /// </summary>
    Toggle,

    /// <summary>
    /// Replace the selection with the rows between the active anchor and the
    /// clicked row, in display order, and leave the anchor where it was — a
    /// <c>Shift</c>+click. With no anchor yet (clicking on a fresh, untouched
    /// presenter), the range is just the clicked row.
    /// </summary>
    Extend,
}

/// <summary>
/// How one row's visibility checkbox reads on screen in
/// <see cref="LayerTreePresenter.Rows"/>: <see cref="Checked"/>,
/// <see cref="Unchecked"/>, and a group whose own flag is set over a subtree
/// mixed between on and off.
/// </summary>
public enum VisibilityMark
{
    /// <summary>Set: a leaf, or a group whose whole subtree agrees it is visible.</summary>
    Checked,

    /// <summary>
    /// Clear: the node's own visibility flag is off, whatever its subtree holds.
    /// </summary>
    Unchecked,

    /// <summary>
    /// A group whose own flag is set while the subtree underneath is mixed
    /// between on and off.
    /// </summary>
    MixedChildren,
}

/// <summary>
/// <c>LayerTreePresenter</c> raises <see cref="LayerTreePresenter.RowsChanged"/>
/// when anything about what it shows changes — the tree's own contents
/// (rename, toggle, add, remove, move), or the selection.
/// <para>
/// <see cref="InvalidatedRows"/> is the list of row indices that changed in
/// place; null when the shape of the list itself changed (a row added,
/// removed, reordered, or a group expanded/collapsed) and the caller should
/// re-read <see cref="LayerTreePresenter.Rows"/> in full.
/// </para>
/// </summary>
public sealed class RowsChangedEventArgs : EventArgs
{
    /// <summary>
    /// Reset is derived from the null test, so Reset and InvalidatedRows can never disagree. Only
    /// this assembly constructs one.
    /// </summary>
    internal RowsChangedEventArgs(IReadOnlyList<int>? invalidatedRows)
    {
        Reset = invalidatedRows == null;
        InvalidatedRows = invalidatedRows;
    }

    /// <summary>
    /// True when the whole list must be re-read — the shape of the list
    /// changed (a row added, removed, reordered, or a group expanded or
    /// collapsed) rather than one row's per-row state changing in place. When
    /// true, <see cref="InvalidatedRows"/> is null.
    /// </summary>
    public bool Reset { get; }

    /// <summary>
    /// The row indices that changed in place; null when <see cref="Reset"/> is
    /// true. Sorted ascending; never empty when non-null.
    /// </summary>
    public IReadOnlyList<int>? InvalidatedRows { get; }
}

/// <summary>
/// The presenter's UI-verb surface over a <see cref="LayerTree"/> and its
/// <see cref="LayerTreeSelection"/> — a GUI-framework-neutral class every
/// binding can use for selection and <see cref="LayerTree.Apply"/> gestures.
/// <para>
/// <b>Row addressing.</b> Every row-taking method takes a zero-based index into
/// <see cref="Rows"/> as of the last <see cref="RowsChanged"/> (or, before any
/// fires, as of construction) — row enumeration is depth-first, expanded-only,
/// respecting each group's child order, so an index outside <c>Rows</c>
/// throws <see cref="ArgumentOutOfRangeException"/>. A binding re-reads
/// <see cref="Rows"/> on <see cref="RowsChanged"/> (in full when
/// <see cref="RowsChangedEventArgs.Reset"/> is true, else just the
/// <see cref="RowsChangedEventArgs.InvalidatedRows"/>) before its next call.
/// </para>
/// <para>
/// <b>Gesture grouping.</b> Every public method that mutates the tree (or the
/// selection) holds an internal gesture depth across its work, so the
/// <see cref="LayerTree.Changed"/> cascade and the
/// <see cref="LayerTreeSelection.Changed"/> cascade each trigger exactly one
/// refresh at the very end rather than re-emitting <see cref="RowsChanged"/>
/// per mutation.
/// </para>
/// </summary>
public sealed class LayerTreePresenter : IDisposable
{
    /// <summary>The icon key every group row reports.</summary>
    public const string GroupIconKey = "group";

    /// <summary>The icon key a leaf row reports when no selector supplies one.</summary>
    public const string DefaultLeafIconKey = "layer";

    private readonly LayerTree _tree;
    private readonly LayerTreeSelection _selection;
    private readonly Func<LayerLeafNode, string>? _iconKeySelector;

    /// <summary>
    /// Replaced wholesale by each Refresh and never edited in place. Every row index a caller
    /// passes is resolved against this snapshot, so a stale index can address a different node.
    /// </summary>
    private ReadOnlyCollection<LayerRow> _rows;

    /// <summary>
    /// The shift-range anchor — the last row a single/toggle click landed on
    /// (default before the first such click on a fresh presenter). A
    /// <see cref="SelectMode.Extend"/> click selects everything between this
    /// row and the new one and leaves the anchor where it was.
    /// </summary>
    private LayerNodeId _anchor;

    /// <summary>
    /// Nesting count of open gestures. Refreshes are deferred while it is above zero, and only the
    /// outermost EndGesture runs the deferred one.
    /// </summary>
    private int _gestureDepth;
    /// <summary>
    /// Set by Invalidate inside a gesture and consumed by the outermost EndGesture, so a batch
    /// refreshes once or not at all.
    /// </summary>
    private bool _refreshPending;
    private bool _disposed;

    /// <summary>
    /// Opens a presenter over <paramref name="tree"/> and its
    /// <paramref name="selection"/>. A binding calls <see cref="Dispose"/> when
    /// the presenter is no longer needed, to drop its two subscriptions; the
    /// presenter never disposes the <paramref name="tree"/> or
    /// <paramref name="selection"/> it was given.
    /// </summary>
    /// <param name="tree">The tree this presenter reads, and mutates through
    /// its own row-gesture methods.</param>
    /// <param name="selection">The selection this presenter reads, and moves
    /// through <see cref="Select"/>/<see cref="Activate"/>.</param>
    /// <param name="iconKeySelector">
    /// Maps a leaf to the icon key <see cref="LayerRow.IconKey"/> reports,
    /// called once per leaf row at each rebuild. A leaf for which the selector
    /// returns null or the empty string, or no selector at all, reports
    /// <see cref="DefaultLeafIconKey"/> instead. A group row always reports
    /// <see cref="GroupIconKey"/>, selector or not.
    /// </param>
    public LayerTreePresenter(LayerTree tree, LayerTreeSelection selection, Func<LayerLeafNode, string>? iconKeySelector = null)
    {
        _tree = tree ?? throw new ArgumentNullException(nameof(tree));
        _selection = selection ?? throw new ArgumentNullException(nameof(selection));
        _iconKeySelector = iconKeySelector;
        // _rows must be built before subscribing, because Refresh reads the previous _rows and
        // must never find it null.
        _rows = new ReadOnlyCollection<LayerRow>(BuildRows());

        _tree.Changed += OnTreeChanged;
        _selection.Changed += OnSelectionChanged;
    }

    /// <summary>
    /// The visible (depth-first, expanded-only) row list as of the last
    /// <see cref="RowsChanged"/> fire (or construction).
    /// </summary>
    public IReadOnlyList<LayerRow> Rows => _rows;

    /// <summary>
    /// Raised after each refresh that changed what the rows show — the tree's
    /// own contents (rename, toggle, add, remove, move), or the selection.
    /// Coalesced across a gesture batch: one fire at the batch's end if
    /// anything in it changed the rows, none if nothing did
    /// (<see cref="RowsChangedEventArgs"/>).
    /// </summary>
    public event EventHandler<RowsChangedEventArgs>? RowsChanged;

    /// <summary>
    /// Raised when a row is <em>activated</em> (<see cref="Activate"/>), for
    /// example by a double-click on its name. Raised whether or not the
    /// activated row is a leaf — a handler that cares about leaf-only
    /// activation checks <c>e.Row.Node is LayerLeafNode</c> itself. Fires
    /// synchronously.
    /// </summary>
    public event EventHandler<LayerRowEventArgs>? ItemActivated;

    /// <summary>
    /// Raised when a gesture asks for a row's context menu
    /// (<see cref="RequestContextMenu"/>). The presenter has no menu of its
    /// own; a binding shows its own menu from this event, over the current
    /// selection.
    /// <para>
    /// A request at a row outside the current selection replaces the
    /// selection with that row alone (setting the shift-range anchor there
    /// too) before raising; a request on a row already selected raises
    /// without touching the selection.
    /// </para>
    /// </summary>
    public event EventHandler<LayerRowEventArgs>? ContextMenuRequested;

    /// <summary>
    /// Flips the row's visibility — <see cref="LayerTreeNode.Visible"/>, any
    /// node kind, group included.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    public void ToggleVisible(int row)
    {
        LayerTreeNode node = NodeAt(row, nameof(ToggleVisible));
        // The row's node is the live tree node, so this flips the current flag and not a stale
        // copy of it.
        ApplyGesture(new LayerTreeChange.SetVisible(node.Id, !node.Visible));
    }

    /// <summary>
    /// Flips <see cref="LayerLeafNode.IsSelectable"/> for the row — leaf-only;
    /// a group row throws.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="row"/> is outside
    /// <see cref="Rows"/>.</exception>
    /// <exception cref="InvalidOperationException">The row is a group.</exception>
    public void ToggleSelectable(int row)
    {
        LayerLeafNode node = LeafAt(row, nameof(ToggleSelectable));
        ApplyGesture(new LayerTreeChange.SetSelectable(node.Id, !node.IsSelectable));
    }

    /// <summary>
    /// Flips <see cref="LayerLeafNode.IsEditable"/> for the row — leaf-only;
    /// a group row throws.
    /// </summary>
    public void ToggleEditable(int row)
    {
        LayerLeafNode node = LeafAt(row, nameof(ToggleEditable));
        ApplyGesture(new LayerTreeChange.SetEditable(node.Id, !node.IsEditable));
    }

    /// <summary>
    /// Flips <see cref="LayerLeafNode.IsLabeled"/> for the row — leaf-only;
    /// a group row throws.
    /// </summary>
    public void ToggleLabeled(int row)
    {
        LayerLeafNode node = LeafAt(row, nameof(ToggleLabeled));
        ApplyGesture(new LayerTreeChange.SetLabeled(node.Id, !node.IsLabeled));
    }

    /// <summary>
    /// Sets the row's expanded toggle — a no-op when it already matches.
    /// </summary>
    public void SetExpanded(int row, bool expanded)
    {
        LayerTreeNode node = NodeAt(row, nameof(SetExpanded));
        // Returning early keeps an already matching state from applying an empty change.
        if (node.IsExpanded == expanded)
        {
            return;
        }

        ApplyGesture(new LayerTreeChange.SetExpanded(node.Id, expanded));
    }

    /// <summary>
    /// Renames the row, group or leaf alike — <paramref name="newName"/> is
    /// trimmed first; blank text throws (a caller resolving an empty edit
    /// cancels the edit instead). A name unchanged after trimming is a no-op.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="newName"/> is
    /// null.</exception>
    /// <exception cref="ArgumentException"><paramref name="newName"/> is
    /// blank.</exception>
    public void Rename(int row, string newName)
    {
        LayerTreeNode node = NodeAt(row, nameof(Rename));
        // The row is checked before the name, so a bad row throws ArgumentOutOfRangeException even
        // when the name is also null.
        if (newName == null)
        {
            throw new ArgumentNullException(nameof(newName));
        }

        string trimmed = newName.Trim();
        if (trimmed.Length == 0)
        {
            throw new ArgumentException(
                $"{nameof(Rename)}: row {row} (\"{node.Name}\") cannot be renamed to blank text; " +
                "cancel the edit instead.", nameof(newName));
        }

        // Ordinal comparison, so a case-only edit such as "roads" to "Roads" still applies a
        // rename.
        if (string.Equals(trimmed, node.Name, StringComparison.Ordinal))
        {
            return;
        }

        ApplyGesture(new LayerTreeChange.Rename(node.Id, trimmed));
    }

    /// <summary>
    /// Moves the row one position up among its siblings, under the same
    /// parent; a no-op (returns with no <see cref="RowsChanged"/> fire) when
    /// the row has no previous sibling to move above. Never crosses a parent
    /// boundary (that is <see cref="Drop"/>'s job).
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="row"/> is outside
    /// <see cref="Rows"/>.</exception>
    public void MoveUp(int row) => Nudge(row, -1, nameof(MoveUp));

    /// <summary>
    /// Moves the row one position down among its siblings, under the same
    /// parent; a no-op when it has no next sibling (mirroring
    /// <see cref="MoveUp"/>).
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="row"/> is outside
    /// <see cref="Rows"/>.</exception>
    public void MoveDown(int row) => Nudge(row, +1, nameof(MoveDown));

    /// <summary>
    /// Whether <see cref="MoveUp"/> would move the row — <c>false</c> exactly
    /// when the row has no previous sibling to move above. Never applies a
    /// change.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="row"/> is outside
    /// <see cref="Rows"/>.</exception>
    public bool CanMoveUp(int row)
    {
        LayerTreeNode node = NodeAt(row, nameof(CanMoveUp));
        return TryPlanNudge(node, -1, out _, out _);
    }

    /// <summary>
    /// Mirror of <see cref="CanMoveUp"/> for the last-sibling boundary.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="row"/> is outside
    /// <see cref="Rows"/>.</exception>
    public bool CanMoveDown(int row)
    {
        LayerTreeNode node = NodeAt(row, nameof(CanMoveDown));
        return TryPlanNudge(node, +1, out _, out _);
    }

    /// <summary>
    /// Whether <c>Drop(sourceRow, targetRow, pos)</c> would land — a pre-check
    /// a binding's drop policy can ask without mutating: legal exactly when
    /// the move is not a no-op, not onto itself, not into one of its own
    /// descendants, and <paramref name="pos"/> is <see cref="DropPosition.Into"/>
    /// only for a group target. Never applies a change.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="sourceRow"/>
    /// or <paramref name="targetRow"/> is outside <see cref="Rows"/>, or
    /// <paramref name="pos"/> is not one of <see cref="DropPosition"/>'s three
    /// values.</exception>
    public bool CanDrop(int sourceRow, int targetRow, DropPosition pos)
    {
        LayerTreeNode source = NodeAt(sourceRow, nameof(CanDrop));
        LayerTreeNode target = NodeAt(targetRow, nameof(CanDrop));
        return TryPlanDrop(source, target, pos, out _, out _);
    }

    /// <summary>
    /// Drags the row at <paramref name="sourceRow"/> onto the row at
    /// <paramref name="targetRow"/> — <see cref="DropPosition.Into"/> drops in
    /// as the target's first child (the target must be a group),
    /// <see cref="DropPosition.Above"/>/<see cref="DropPosition.Below"/>
    /// reorder it among the target's siblings. One
    /// <see cref="LayerTreeChange.MoveNode"/> per gesture; a gesture that fails
    /// <see cref="CanDrop"/>'s legality check throws rather than silently
    /// recording a rejected change.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="sourceRow"/>
    /// or <paramref name="targetRow"/> is outside <see cref="Rows"/>, or
    /// <paramref name="pos"/> is not one of <see cref="DropPosition"/>'s three
    /// values.</exception>
    /// <exception cref="InvalidOperationException">The row pair is not a legal
    /// move per <see cref="CanDrop"/> (a no-op, a self-drop, a parent dropped
    /// into its own descendant, or <see cref="DropPosition.Into"/> on a leaf
    /// target).</exception>
    public void Drop(int sourceRow, int targetRow, DropPosition pos)
    {
        LayerTreeNode source = NodeAt(sourceRow, nameof(Drop));
        LayerTreeNode target = NodeAt(targetRow, nameof(Drop));

        if (!TryPlanDrop(source, target, pos, out LayerGroupNode newParent, out int newIndex))
        {
            throw new InvalidOperationException(
                $"{nameof(Drop)}: dropping row {sourceRow} (\"{source.Name}\") {pos} row {targetRow} " +
                $"(\"{target.Name}\") is not a legal move; ask {nameof(CanDrop)} before dropping.");
        }

        ApplyGesture(new LayerTreeChange.MoveNode(source.Id, newParent.Id, newIndex));
    }

    /// <summary>
    /// Adds a new, empty group named <paramref name="name"/> above the row at
    /// <paramref name="row"/>, at the same depth, as part of one gesture batch
    /// — one <see cref="LayerTreeChange.AddGroup"/>, one
    /// <see cref="RowsChanged"/>. A blank <paramref name="name"/> throws
    /// rather than silently adding a nameless group; trimming and the blank
    /// check are the same as <see cref="Rename"/>.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="row"/> is outside
    /// <see cref="Rows"/>.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
    /// <exception cref="ArgumentException"><paramref name="name"/> is blank.</exception>
    public void AddGroupAbove(int row, string name)
    {
        LayerTreeNode node = NodeAt(row, nameof(AddGroupAbove));
        if (name == null)
        {
            throw new ArgumentNullException(nameof(name));
        }

        string trimmed = name.Trim();
        if (trimmed.Length == 0)
        {
            throw new ArgumentException($"{nameof(AddGroupAbove)}: a group needs a name.", nameof(name));
        }

        // Rows start at the root's children, so the root is never a row and every row's node has a
        // parent.
        LayerGroupNode parent = node.Parent!;
        // Inserting at the node's current index pushes the node down by one, so the new group sits
        // directly above it at the same depth. Each call mints a fresh id.
        ApplyGesture(
            new LayerTreeChange.AddGroup(trimmed, LayerNodeId.New(), parent.Id, parent.IndexOf(node)));
    }

    /// <summary>
    /// Removes every currently-selected row's node — groups and leaves alike,
    /// deleting a group's whole subtree with it. A selected node whose
    /// ancestor is also selected is dropped from the batch (one
    /// <see cref="LayerTreeChange.RemoveNode"/>, at the topmost selected
    /// ancestor, takes the whole subtree with it). A no-op when nothing is
    /// selected. One <see cref="RowsChanged"/>, one gesture batch.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    public void RemoveSelected()
    {
        RequireAlive();

        IReadOnlyList<LayerTreeNode> selected = _selection.Selected;
        if (selected.Count == 0)
        {
            return;
        }

        // Holds every selected node, so the ancestor test below can see selected groups at any
        // depth.
        HashSet<LayerTreeNode> set = new(selected);
        List<LayerTreeChange> changes = new(selected.Count);
        // Only the topmost selected nodes survive. With group G and its child L both selected,
        // this gives one RemoveNode for G, and L goes with G's subtree.
        foreach (LayerTreeNode node in selected)
        {
            if (!HasAncestorIn(node, set))
            {
                changes.Add(new LayerTreeChange.RemoveNode(node.Id));
            }
        }

        if (changes.Count == 0)
        {
            return;
        }

        ApplyGesture(changes);
    }

    /// <summary>
    /// A row gesture that moves the selection — a plain click
    /// (<see cref="SelectMode.Single"/>), a <c>Control</c>+click
    /// (<see cref="SelectMode.Toggle"/>), or a <c>Shift</c>+click
    /// (<see cref="SelectMode.Extend"/>).
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="row"/> is
    /// outside <see cref="Rows"/>, or <paramref name="mode"/> is not one of
    /// <see cref="SelectMode"/>'s three values.</exception>
    public void Select(int row, SelectMode mode)
    {
        LayerTreeNode node = NodeAt(row, nameof(Select));
        // Checked before BeginGesture, so an unknown mode throws without moving the anchor or
        // opening a batch.
        if (mode is not (SelectMode.Single or SelectMode.Toggle or SelectMode.Extend))
        {
            throw new ArgumentOutOfRangeException(nameof(mode), mode, $"{nameof(Select)}: unknown select mode.");
        }

        BeginGesture();
        try
        {
            switch (mode)
            {
                case SelectMode.Single:
                    // Single and Toggle move the anchor, but Extend never does, so repeated
                    // Shift-clicks all measure from the same row.
                    _anchor = node.Id;
                    _selection.SetSelected(new[] { node });
                    // A group click leaves Active as it was, because Active only ever holds a
                    // leaf.
                    if (node is LayerLeafNode leaf)
                    {
                        _selection.SetActive(leaf);
                    }
                    break;

                case SelectMode.Toggle:
                    _anchor = node.Id;
                    // Works on a copy of the current selection. Remove returns false when the node
                    // is absent, and the node is then added. SetSelected re-sorts the list into
                    // tree order, so appending at the end is enough.
                    List<LayerTreeNode> toggled = new(_selection.Selected);
                    if (!toggled.Remove(node))
                    {
                        toggled.Add(node);
                    }

                    _selection.SetSelected(toggled);
                    break;

                case SelectMode.Extend:
                    // No tree change happens in this gesture, so _rows still matches the indices
                    // used by the range.
                    _selection.SetSelected(RangeFromAnchor(row));
                    break;
            }
        }
        finally
        {
            // In a finally block so the depth always unwinds. A leaked depth would defer every
            // later refresh forever.
            EndGesture();
        }
    }

    /// <summary>
    /// Activates the row — a leaf becomes the active edit target, a group
    /// changes nothing — then raises <see cref="ItemActivated"/>
    /// synchronously.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    public void Activate(int row)
    {
        LayerTreeNode node = NodeAt(row, nameof(Activate));

        BeginGesture();
        try
        {
            if (node is LayerLeafNode leaf)
            {
                _selection.SetActive(leaf);
            }
        }
        finally
        {
            EndGesture();
        }

        // Raised after EndGesture, so any RowsChanged has already fired. Setting Active changes
        // only per-row state and not the list's shape, so row still addresses the same node.
        ItemActivated?.Invoke(this, new LayerRowEventArgs(_rows[row]));
    }

    /// <summary>
    /// Requests the row's context menu: when <paramref name="row"/> is not
    /// already selected, it is selected first (<see cref="SelectMode.Single"/>),
    /// then <see cref="ContextMenuRequested"/> fires; when it already is, the
    /// selection is left untouched and only the event fires.
    /// </summary>
    /// <exception cref="ObjectDisposedException">The presenter was disposed.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="row"/> is
    /// outside <see cref="Rows"/>.</exception>
    public void RequestContextMenu(int row)
    {
        // Called only for its disposed and range checks.
        NodeAt(row, nameof(RequestContextMenu));

        if (!_rows[row].IsSelected)
        {
            // Select raises RowsChanged synchronously before the menu event. A selection change
            // never alters the row count, so row stays valid.
            Select(row, SelectMode.Single);
        }

        // _rows is re-read after the possible refresh, so the event carries a row whose IsSelected
        // is already true.
        ContextMenuRequested?.Invoke(this, new LayerRowEventArgs(_rows[row]));
    }

    /// <summary>
    /// Drops this presenter's two subscriptions — it holds no other resources.
    /// The presenter never disposes the tree or selection it was built over.
    /// Idempotent; every later row or gesture method throws
    /// <see cref="ObjectDisposedException"/>.
    /// </summary>
    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;

        _tree.Changed -= OnTreeChanged;
        _selection.Changed -= OnSelectionChanged;
    }

    private List<LayerRow> BuildRows()
    {
        IReadOnlyList<LayerTreeNode> selected = _selection.Selected;
        // A null set stands for an empty selection, which saves building a set when nothing is
        // selected.
        HashSet<LayerTreeNode>? selectedSet = selected.Count == 0 ? null : new HashSet<LayerTreeNode>(selected);

        List<LayerRow> rows = new();
        // The root's children are depth 0, and the root itself is never listed.
        AppendRows(_tree.Root, 0, rows, selectedSet, _selection.Active);
        return rows;
    }

    private void AppendRows(LayerGroupNode parent, int depth, List<LayerRow> rows, HashSet<LayerTreeNode>? selected, LayerLeafNode? active)
    {
        foreach (LayerTreeNode child in parent.Children)
        {
            LayerGroupNode? group = child as LayerGroupNode;
            LayerLeafNode? leaf = child as LayerLeafNode;
            rows.Add(new LayerRow(
                Node: child,
                Depth: depth,
                IsGroup: group != null,
                HasChildren: group != null && group.Children.Count > 0,
                Name: child.Name,
                DisplayName: child.DisplayName,
                IconKey: IconKeyFor(leaf),
                Mark: MarkFor(child, group),
                IsExpanded: child.IsExpanded,
                IsSelectable: leaf != null && leaf.IsSelectable,
                IsEditable: leaf != null && leaf.IsEditable,
                IsLabeled: leaf != null && leaf.IsLabeled,
                IsActive: ReferenceEquals(child, active),
                IsSelected: selected != null && selected.Contains(child)));

            // A collapsed group is still listed, but its children are not. hasChildren reports
            // children whatever the expansion state.
            if (group != null && group.IsExpanded)
            {
                AppendRows(group, depth + 1, rows, selected, active);
            }
        }
    }

    /// <summary>
    /// The <see cref="LayerRow.IconKey"/> a leaf reports — the caller-supplied
    /// <c>iconKeySelector</c>'s result, or <see cref="DefaultLeafIconKey"/> when
    /// there is no selector, or the selector returns null or the empty string.
    /// A group always reports <see cref="GroupIconKey"/>.
    /// </summary>
    private string IconKeyFor(LayerLeafNode? leaf)
    {
        if (leaf == null)
        {
            return GroupIconKey;
        }

        if (_iconKeySelector == null)
        {
            return DefaultLeafIconKey;
        }

        string? chosen = _iconKeySelector(leaf);
        // A whitespace-only key is not empty, so it is returned as it is.
        return string.IsNullOrEmpty(chosen) ? DefaultLeafIconKey : chosen!;
    }

    private static VisibilityMark MarkFor(LayerTreeNode node, LayerGroupNode? group)
    {
        // The node's own flag off wins over anything in the subtree.
        if (!node.Visible)
        {
            return VisibilityMark.Unchecked;
        }

        // A group whose own flag is on, over a subtree neither entirely on nor
        // entirely off — with no descendants, or every descendant agreeing,
        // Checked is correct.
        if (group != null && HasMixedSubtree(group))
        {
            return VisibilityMark.MixedChildren;
        }

        return VisibilityMark.Checked;
    }

    private static bool HasMixedSubtree(LayerGroupNode group)
    {
        bool anyVisible = false;
        bool anyHidden = false;
        // Walks the whole subtree, not just the direct children, and skips the group itself. For
        // example, children {on, off} give true, {on, on} gives false, and no children gives
        // false.
        foreach (LayerTreeNode descendant in group.SelfAndDescendants())
        {
            if (ReferenceEquals(descendant, group))
            {
                continue;
            }

            if (descendant.Visible)
            {
                anyVisible = true;
            }
            else
            {
                anyHidden = true;
            }

            if (anyVisible && anyHidden)
            {
                // Stops as soon as both states have been seen.
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tree and selection changes both go through Invalidate, so inside a gesture they merge into
    /// one pending refresh.
    /// </summary>
    private void OnTreeChanged(object? sender, LayerTreeChangedEventArgs e) => Invalidate();

    private void OnSelectionChanged(object? sender, EventArgs e) => Invalidate();

    /// <summary>
    /// Defers the actual re-read to the batch boundary (or refreshes
    /// immediately, outside one).
    /// </summary>
    private void Invalidate()
    {
        if (_gestureDepth > 0)
        {
            _refreshPending = true;
            return;
        }

        Refresh();
    }

    /// <summary>
    /// Re-reads <see cref="_rows"/> wholesale from the current tree and
    /// selection, and raises <see cref="RowsChanged"/> with the narrowest
    /// event this change allows: a reset when the row count or the node at
    /// any row changed, else the exact indices whose per-row state changed in
    /// place; nothing when no row changed.
    /// </summary>
    private void Refresh()
    {
        ReadOnlyCollection<LayerRow> previous = _rows;
        List<LayerRow> current = BuildRows();
        _rows = new ReadOnlyCollection<LayerRow>(current);

        // A changed row count cannot be described as in-place edits, so the caller re-reads
        // everything.
        if (previous.Count != current.Count)
        {
            RowsChanged?.Invoke(this, new RowsChangedEventArgs(null));
            return;
        }

        List<int>? changed = null;
        for (int i = 0; i < current.Count; i++)
        {
            // The count is the same but a different node sits here, for example after two siblings
            // swap, so row indices have shifted and a full reset is needed.
            if (!ReferenceEquals(previous[i].Node, current[i].Node))
            {
                RowsChanged?.Invoke(this, new RowsChangedEventArgs(null));
                return;
            }

            // Indices are collected in ascending order, which keeps InvalidatedRows sorted.
            if (!previous[i].Equals(current[i]))
            {
                (changed ??= new List<int>()).Add(i);
            }
        }

        // No row differs, so no event fires, for example after a change to a node inside a
        // collapsed group that alters no visible row.
        if (changed == null)
        {
            return;
        }

        RowsChanged?.Invoke(this, new RowsChangedEventArgs(new ReadOnlyCollection<int>(changed)));
    }

    private void BeginGesture()
    {
        RequireAlive();
        _gestureDepth++;
    }

    private void EndGesture()
    {
        // Only the outermost EndGesture goes on to refresh.
        if (--_gestureDepth > 0)
        {
            return;
        }

        if (!_refreshPending)
        {
            return;
        }

        // Cleared before Refresh, so a gesture started from a RowsChanged handler begins with a
        // clear flag.
        _refreshPending = false;
        Refresh();
    }

    private void ApplyGesture(LayerTreeChange change) => ApplyGesture(new[] { change });

    private void ApplyGesture(IReadOnlyList<LayerTreeChange> batch)
    {
        BeginGesture();
        try
        {
            // Apply may raise the tree's Changed event and then the selection's reconcile. Both
            // land in Invalidate while depth is above zero, so together they cause one refresh.
            _tree.Apply(batch);
        }
        finally
        {
            EndGesture();
        }
    }

    private void Nudge(int row, int delta, string verb)
    {
        LayerTreeNode node = NodeAt(row, verb);
        // A nudge past either end returns without opening a batch, so RowsChanged does not fire.
        if (!TryPlanNudge(node, delta, out LayerGroupNode parent, out int target))
        {
            return;
        }

        ApplyGesture(new LayerTreeChange.MoveNode(node.Id, parent.Id, target));
    }

    private static bool TryPlanNudge(LayerTreeNode node, int delta, out LayerGroupNode parent, out int target)
    {
        parent = node.Parent!;
        // The target is the node's final index among its siblings. With three children, index 0
        // going up gives -1 and index 2 going down gives 3, and both are refused.
        target = parent.IndexOf(node) + delta;
        return target >= 0 && target < parent.Children.Count;
    }

    private static bool TryPlanDrop(
        LayerTreeNode source,
        LayerTreeNode target,
        DropPosition pos,
        out LayerGroupNode newParent,
        out int newIndex)
    {
        // The outputs need values on the false paths too. Callers ignore them whenever the method
        // returns false.
        newParent = null!;
        newIndex = 0;

        if (ReferenceEquals(source, target))
        {
            return false;
        }

        // The self-drop case was handled above, so this refuses a target strictly inside the
        // source's subtree, for every position. Any such move would make the source its own
        // ancestor.
        if (IsSelfOrDescendantOf(target, source))
        {
            return false;
        }

        switch (pos)
        {
            case DropPosition.Into:
                if (target is not LayerGroupNode group)
                {
                    return false;
                }

                newParent = group;
                // Into always means first child. If the source already is that first child, the
                // sibling adjustment below turns the drop into a refused no-op.
                newIndex = 0;
                break;

            case DropPosition.Above:
                newParent = target.Parent!;
                newIndex = newParent.IndexOf(target);
                break;

            case DropPosition.Below:
                newParent = target.Parent!;
                newIndex = newParent.IndexOf(target) + 1;
                break;

            default:
                // An undefined enum value throws here, so CanDrop throws for it rather than
                // returning false.
                throw new ArgumentOutOfRangeException(nameof(pos), pos, $"{nameof(Drop)}: unknown drop position.");
        }

        // Adjust for the removal this move performs when dropping within the
        // source's own siblings.
        if (ReferenceEquals(source.Parent, newParent))
        {
            // The index is taken as if the source had already been removed. For siblings [A,B,C],
            // A Below C gives 3-1=2, so A ends last. A Above B gives 1-1=0, which is its old
            // index, so the drop is refused as a no-op.
            int oldIndex = newParent.IndexOf(source);
            if (oldIndex < newIndex)
            {
                newIndex--;
            }

            if (newIndex == oldIndex)
            {
                return false;
            }
        }

        return true;
    }

    private static bool IsSelfOrDescendantOf(LayerTreeNode candidate, LayerTreeNode node)
    {
        // Starts at the candidate itself, so a node counts as its own descendant.
        for (LayerTreeNode? cursor = candidate; cursor != null; cursor = cursor.Parent)
        {
            if (ReferenceEquals(cursor, node))
            {
                return true;
            }
        }

        return false;
    }

    private static bool HasAncestorIn(LayerTreeNode node, HashSet<LayerTreeNode> set)
    {
        // Starts at the parent, so the node itself never counts as its own ancestor.
        for (LayerGroupNode? cursor = node.Parent; cursor != null; cursor = cursor.Parent)
        {
            if (set.Contains(cursor))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The selection a <see cref="SelectMode.Extend"/> click produces: the
    /// rows between the shift-range anchor and <paramref name="row"/>,
    /// inclusive, in display order. With no usable anchor (none set yet, or
    /// an id no longer visible), the range collapses to <paramref name="row"/>
    /// alone.
    /// </summary>
    private List<LayerTreeNode> RangeFromAnchor(int row)
    {
        // -1 means there is no anchor yet, or the anchored node is removed or hidden inside a
        // collapsed group. The range then collapses to the clicked row alone.
        int anchorRow = RowOf(_anchor);
        if (anchorRow < 0)
        {
            anchorRow = row;
        }

        int lo = Math.Min(anchorRow, row);
        int hi = Math.Max(anchorRow, row);
        List<LayerTreeNode> range = new(hi - lo + 1);
        for (int i = lo; i <= hi; i++)
        {
            // Every visible row in the span is taken, groups included. Children of collapsed
            // groups are not rows, so they are never picked up.
            range.Add(_rows[i].Node);
        }

        return range;
    }

    /// <summary>
    /// The row index a node id currently occupies, or -1 when
    /// <paramref name="id"/> is empty or no visible row carries it (not
    /// currently expanded into view, or removed).
    /// </summary>
    private int RowOf(LayerNodeId id)
    {
        // An empty id never matches a row.
        if (id.IsEmpty)
        {
            return -1;
        }

        for (int i = 0; i < _rows.Count; i++)
        {
            if (_rows[i].Node.Id == id)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// The node at <paramref name="row"/> — or throws when the presenter is
    /// disposed or the index is outside <see cref="Rows"/>, naming
    /// <paramref name="verb"/> and the row count.
    /// </summary>
    private LayerTreeNode NodeAt(int row, string verb)
    {
        RequireAlive();

        // Indices are checked against the snapshot, so an index that was valid before the last
        // RowsChanged can still be in range but name a different node.
        if (row < 0 || row >= _rows.Count)
        {
            throw new ArgumentOutOfRangeException(
                nameof(row),
                row,
                $"{verb}: row {row} is outside the {_rows.Count} row(s) this presenter lists. Row indices " +
                "are valid only until the next RowsChanged.");
        }

        return _rows[row].Node;
    }

    /// <summary>
    /// As <see cref="NodeAt"/>, but additionally throws for a group row — the
    /// three leaf-only toggle verbs' shared guard
    /// (<see cref="ToggleSelectable"/>/<see cref="ToggleEditable"/>/
    /// <see cref="ToggleLabeled"/>).
    /// </summary>
    private LayerLeafNode LeafAt(int row, string verb)
    {
        LayerTreeNode node = NodeAt(row, verb);
        if (node is not LayerLeafNode leaf)
        {
            throw new InvalidOperationException(
                $"{verb}: row {row} (\"{node.Name}\") is a group, and {verb} is a leaf-only toggle — a group " +
                "references no layer to carry that flag.");
        }

        return leaf;
    }

    private void RequireAlive()
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(
                nameof(LayerTreePresenter),
                $"{nameof(LayerTreePresenter)}: the presenter was disposed and no longer tracks its tree.");
        }
    }
}
