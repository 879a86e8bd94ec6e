using System.Collections;
using System.ComponentModel;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Query;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Visualization.Composition;

/// <summary>
/// The authored side of the composition split: a tree of named, reorderable,
/// groupable layers. Owns the ordered topology and the per-node display state,
/// maps 1:1 onto the panel's TreeView, and flattens into the renderer's draw
/// order via <see cref="GetDrawList"/>. <see cref="AddLayer"/> returns a plain
/// leaf at the root, so callers that treat the tree as a flat stack keep working.
///
/// Mutation has exactly one front door, <see cref="Apply(LayerTreeChange)"/>,
/// which takes a batch of the closed <see cref="LayerTreeChange"/> vocabulary
/// and is atomic within an instance: the whole batch applies and the observable
/// <see cref="Version"/> advances by exactly one, or nothing changes at all.
/// Single-node mutation methods (<see cref="AddLayer"/>, <see cref="AddGroup"/>,
/// <see cref="Remove"/>) delegate, so every mutation runs through one path.
///
/// <para><b>Change-record conventions.</b> Applying a change yields the
/// changes that undo it—the node state it displaces—so a failed batch is rolled
/// back without a transaction table. Ids are not minted by the tree: an add
/// must carry a fresh, non-empty <see cref="LayerNodeId"/>, and a <c>null</c>
/// parent means the root.</para>
///
/// <para><b>Threading.</b> Not thread-safe. Apply is not re-entrant: a
/// <see cref="Changed"/> or <c>INotifyPropertyChanged</c> handler that applies a
/// batch while one is being applied is a programming error and throws.
/// </para>
/// </summary>
public sealed class LayerTree
{
    /// <summary>
    /// Holds every node, including the root, and ids are unique within the tree.
    /// </summary>
    private readonly Dictionary<LayerNodeId, LayerTreeNode> _nodes = new Dictionary<LayerNodeId, LayerTreeNode>();
    /// <summary>
    /// Reverse index from a layer instance to its leaf, with at most one leaf per layer.
    /// </summary>
    private readonly Dictionary<MapLayer, LayerLeafNode> _leavesByLayer = new Dictionary<MapLayer, LayerLeafNode>();

    private LayerDrawList? _drawList;
    /// <summary>
    /// Set for the whole of an apply or refresh, including while handlers run.
    /// </summary>
    private bool _mutating;

    public LayerTree()
    {
        // The root takes a fresh id and is registered like any node, so changes can name it by id.
        // Its null parent is what ends every upward walk.
        Root = new LayerGroupNode(LayerNodeId.New(), "Root");
        Root.Attach(this, parent: null);
        _nodes.Add(Root.Id, Root);
    }

    /// <summary>The tree's fixed root group. It is a container, not an authored element: it cannot be removed, moved, or renamed.</summary>
    public LayerGroupNode Root { get; }

    /// <summary>The observable version of the tree: starts at <c>0</c> and advances by exactly one per successfully applied non-empty batch. An empty batch leaves it untouched.</summary>
    public int Version { get; private set; }

    /// <summary>
    /// Raised when an <see cref="Apply(LayerTreeChange)"/> batch settles: one
    /// event per successful batch, after the whole batch has applied, the
    /// version has advanced, and every affected node's <c>PropertyChanged</c>
    /// has been raised at most once per property. An empty batch raises nothing.
    /// <see cref="LayerInvalidated"/> is the content-side counterpart and is
    /// forwarded from the enrolled layers.
    /// </summary>
    public event EventHandler<LayerTreeChangedEventArgs>? Changed;

    /// <summary>Raised when an enrolled layer's content changes (its own <c>Invalidated</c>), forwarded unchanged from that layer.
    /// Structure and parameter changes are announced by <see cref="Changed"/>.
    /// Only raised while the layer is in the tree—<see cref="Remove"/> unsubscribes on the way out.</summary>
    public event EventHandler? LayerInvalidated;

    /// <summary>The node carrying <paramref name="id"/>, or <c>null</c>.</summary>
    public LayerTreeNode? Find(LayerNodeId id) => _nodes.TryGetValue(id, out LayerTreeNode? node) ? node : null;

    /// <summary>
    /// The leaf enrolling <paramref name="layer"/>, or <c>null</c>—the tree is
    /// the reverse index from a layer instance to its node. A layer may appear
    /// at most once in a tree (<see cref="Apply(LayerTreeChange)"/> enforces
    /// it), so this never returns an ambiguous answer.
    /// </summary>
    public LayerLeafNode? FindLeaf(MapLayer? layer) =>
        layer is not null && _leavesByLayer.TryGetValue(layer, out LayerLeafNode? leaf) ? leaf : null;

    /// <summary>
    /// Every node below the root, depth-first in document order (the read-side
    /// surface the panel maps onto its TreeView). Groups come before their
    /// children. The sequence is not a snapshot: do not enumerate it across a
    /// mutation.
    /// </summary>
    public IEnumerable<LayerTreeNode> Descendants()
    {
        // Starting from the root's children keeps the root itself out of the sequence.
        foreach (LayerTreeNode child in Root.Children)
        {
            foreach (LayerTreeNode node in child.SelfAndDescendants())
            {
                yield return node;
            }
        }
    }

    /// <summary>
    /// Every <b>leaf</b>—the nodes that actually draw—in document order:
    /// <paramref name="topFirst"/> is the authored order (the top of the panel
    /// leads), <c>false</c> is bottom-to-top as the renderer consumes it. This
    /// is not the cached flattened draw list (<see cref="GetDrawList"/>), which
    /// contains only the effectively visible subset.
    /// </summary>
    public IEnumerable<LayerLeafNode> Leaves(bool topFirst = true)
    {
        IEnumerable<LayerLeafNode> leaves = Descendants().OfType<LayerLeafNode>();
        // Reverse buffers the whole sequence before yielding the first leaf.
        return topFirst ? leaves : leaves.Reverse();
    }

    /// <summary>The single mutation front door. Applies <paramref name="change"/> with the same atomicity
    /// and notification contract as the batch overload; the whole batch is the one change.</summary>
    /// <remarks>
    /// ORDERING RULE: <see cref="Changed"/> and <c>INotifyPropertyChanged</c> notifications arrive only after the
    /// batch has settled, so a handler never observes an intermediate state and a batch settles once.
    /// </remarks>
    public LayerTreeTransaction Apply(LayerTreeChange change)
    {
        if (change is null)
        {
            throw new ArgumentNullException(nameof(change));
        }
        return Apply(new[] { change });
    }

    /// <summary>The single mutation front door. The batch is atomic within this instance: every change
    /// validates and applies, the version advances once, and notifications are coalesced—or, on the first rejection, everything
    /// applied so far is undone and the exception is rethrown. An empty batch returns a transaction whose undo direction is
    /// empty and raises no notifications.</summary>
    public LayerTreeTransaction Apply(IReadOnlyList<LayerTreeChange> batch)
    {
        if (batch is null)
        {
            throw new ArgumentNullException(nameof(batch));
        }
        if (_mutating)
        {
            throw new InvalidOperationException(
                $"{nameof(LayerTree)}.{nameof(Apply)}: re-entrant call from inside a {nameof(Changed)}/" +
                $"{nameof(INotifyPropertyChanged.PropertyChanged)} handler. A batch must settle before the next " +
                $"one starts (design decision D-g); post the follow-up mutation back to the UI queue instead.");
        }

        // The batch is copied and null-checked before any change applies. A null entry therefore
        // throws with the tree untouched, and later edits to the caller's list cannot alter the
        // transaction.
        var applied = new List<LayerTreeChange>(batch.Count);
        for (int i = 0; i < batch.Count; i++)
        {
            applied.Add(batch[i] ?? throw new ArgumentException($"{nameof(LayerTree)}.{nameof(Apply)}: batch entry {i} is null.", nameof(batch)));
        }

        int fromVersion = Version;
        // The re-entrancy check above still runs first, so even an empty batch throws inside a
        // handler. An empty batch never sets the guard, bumps the version or raises anything.
        if (applied.Count == 0)
        {
            return new LayerTreeTransaction(applied, new List<LayerTreeChange>(), fromVersion, fromVersion);
        }

        // The guard stays set while notifications and Changed are raised, which is what makes a
        // nested Apply from a handler throw.
        _mutating = true;
        try
        {
            var undoSteps = new List<List<LayerTreeChange>>(applied.Count);
            var pending = new List<Notification>();
            try
            {
                foreach (LayerTreeChange change in applied)
                {
                    undoSteps.Add(ApplyOne(change, pending));
                }
            }
            catch (Exception rejection)
            {
                // The pending notifications are dropped with the rollback and the version is not
                // advanced. The bare throw keeps the original exception and stack.
                RollBack(undoSteps, rejection);
                throw;
            }

            // The version advances before any handler runs, so handlers see the new version and
            // GetDrawList rebuilds for them.
            Version++;
            // Property notifications go out before Changed, each node and property once.
            RaiseNotifications(pending);

            // Example: a batch [A, B] whose undos are [a] and [b1, b2] yields [b1, b2, a], so
            // replaying it in order undoes B before A.
            var transaction = new LayerTreeTransaction(applied, Flatten(undoSteps), fromVersion, Version);
            Changed?.Invoke(this, new LayerTreeChangedEventArgs(transaction, IsStructural(applied)));
            return transaction;
        }
        finally
        {
            // Cleared even when a change or a handler throws, so the tree accepts the next batch.
            _mutating = false;
        }
    }

    /// <summary>Enrols <paramref name="layer"/> as a leaf under <paramref name="parent"/>
    /// (the root when omitted) at <paramref name="index"/>, and returns it. Thin delegate over
    /// <c>Apply(LayerTreeChange.AddLayer)</c>, kept so every single-node mutation path runs through the batch front door.</summary>
    public LayerLeafNode AddLayer(MapLayer layer, LayerGroupNode? parent = null, int index = 0, string? persistentKey = null)
    {
        // The id is minted here and the node is fetched back by it. Apply throws on rejection, so
        // the lookup and cast only run for a node that was added.
        LayerNodeId id = LayerNodeId.New();
        Apply(new LayerTreeChange.AddLayer(layer, id, ParentIdOf(parent, nameof(AddLayer)), index, persistentKey));
        return (LayerLeafNode)_nodes[id];
    }

    /// <summary>Adds an empty group named <paramref name="name"/> under <paramref name="parent"/>
    /// (the root when omitted) at <paramref name="index"/>, and returns it. Thin delegate over <c>Apply(LayerTreeChange.AddGroup)</c>.</summary>
    public LayerGroupNode AddGroup(string name, LayerGroupNode? parent = null, int index = 0)
    {
        LayerNodeId id = LayerNodeId.New();
        Apply(new LayerTreeChange.AddGroup(name, id, ParentIdOf(parent, nameof(AddGroup)), index));
        return (LayerGroupNode)_nodes[id];
    }

    /// <summary>Removes the node as ONE change—its whole subtree and every one of its leaves' enrollments—and returns whether it was present. Thin delegate over <c>Apply(LayerTreeChange.RemoveNode)</c>; a missing node is a <c>false</c>, not an exception.</summary>
    public bool Remove(LayerNodeId id)
    {
        // An empty id or an id already gone yields false. The root's id is present, so removing
        // the root still throws.
        if (!_nodes.ContainsKey(id))
        {
            return false;
        }
        Apply(new LayerTreeChange.RemoveNode(id));
        return true;
    }

    /// <summary>
    /// The cached flattening of the tree, rebuilt when <see cref="Version"/>
    /// has run past the cache, so it rebuilds at most once per version for
    /// every consumer. Groups contribute nothing; every effectively visible
    /// leaf flattens with its effective opacity, in bottom-to-top draw order.
    /// <para><b>Threading.</b> The tree is not thread-safe: a list handed out
    /// here is replaced after the next change, so a consumer running off-thread
    /// must copy before reading across threads.</para>
    /// </summary>
    public LayerDrawList GetDrawList()
    {
        // A fresh tree has no cache, so the first call always builds. After that, only a version
        // change triggers a rebuild.
        if (_drawList is null || _drawList.Version != Version)
        {
            _drawList = BuildDrawList();
        }
        return _drawList;
    }

    /// <summary>
    /// Renders every effectively visible leaf layer in draw order. Groups
    /// contribute nothing to the renderer's pass.
    /// </summary>
    /// <remarks>
    /// <paramref name="contextFor"/> is the screen-space caller's hook: given a
    /// viewport it returns a context for answering <c>Render</c> calls there.
    /// When it is supplied, a screen-space layer renders through the context for
    /// a screen viewport of the view's size, and the context for the map view
    /// is then fetched again for the layers that follow. When omitted every
    /// layer renders through <paramref name="ctx"/> and <paramref name="view"/>.
    /// </remarks>
    public void Render(IRenderContext ctx, IViewport view, Func<IViewport, IRenderContext>? contextFor = null)
    {
        ScreenViewport? screenView = null;
        foreach (LayerDrawList.Entry entry in GetDrawList().Entries)
        {
            if (!entry.Node.EffectiveVisible)
            {
                // Defensive: a leaf with a hidden ancestor is not flattened at
                // all (BuildDrawList), so this holds by construction—the
                // guard protects the caller's hook regardless.
                continue;
            }
            if (contextFor is not null && entry.Layer.IsScreenSpace)
            {
                // The screen viewport is built once per call at the view's pixel size and shared
                // by every screen-space layer.
                screenView ??= new ScreenViewport(view.WidthPx, view.HeightPx);
                entry.Layer.Render(contextFor(screenView), screenView);
                // After a screen-space layer, the map context is fetched again and replaces ctx
                // for every layer that follows. Each screen-space layer thus costs two calls to
                // contextFor.
                ctx = contextFor(view);
            }
            else
            {
                entry.Layer.Render(ctx, view);
            }
        }
    }

    /// <summary>
    /// Queries every selectable, effectively visible <see cref="ISpatialQueryable"/>
    /// leaf layer, topmost first, and yields the hits in that order; ordering
    /// WITHIN a layer is whatever the layer's <see cref="ISpatialQueryable.Query"/>
    /// already returns. A selectable leaf beneath a hidden group is not queried,
    /// matching what the canvas paints, and layers that do not implement
    /// <see cref="ISpatialQueryable"/> are skipped.
    /// </summary>
    public IEnumerable<FeatureHit> Query(SpatialFilter filter, IViewport view)
    {
        // Top-first order puts hits from the topmost layer first. This is an iterator: nothing is
        // queried until enumeration, and the tree must not change while it runs.
        foreach (LayerLeafNode leaf in Leaves(topFirst: true))
        {
            if (!leaf.EffectiveVisible || !leaf.IsSelectable)
            {
                continue;
            }
            if (leaf.Layer is not ISpatialQueryable queryable)
            {
                continue;
            }
            foreach (FeatureHit hit in queryable.Query(filter, view))
            {
                yield return hit;
            }
        }
    }

    /// <summary>
    /// The post-settle reflection unit: walks every enrolled leaf top-first,
    /// lets each one fold its drifted content into the batch through
    /// <see cref="LayerLeafNode.CollectDrift"/> (along with the matching undo
    /// changes and the names of the properties it reports), and settles them as
    /// one transaction: one version advance, coalesced notifications and one
    /// <see cref="Changed"/> event. Returns the transaction; when nothing drifted
    /// the version is left untouched and nothing is raised.
    /// </summary>
    public LayerTreeTransaction RefreshFromLayers()
    {
        if (_mutating)
        {
            throw new InvalidOperationException(
                $"{nameof(LayerTree)}.{nameof(RefreshFromLayers)}: re-entrant call from inside a " +
                $"{nameof(Changed)}/{nameof(INotifyPropertyChanged.PropertyChanged)} handler (D-g).");
        }

        var batch = new List<LayerTreeChange>();
        var undo = new List<LayerTreeChange>();
        var pending = new List<Notification>();
        var reported = new List<string>(capacity: 2);
        // Snapshot first: the walk stays independent of any later mutation of the tree.
        foreach (LayerLeafNode leaf in Leaves(topFirst: true).ToList())
        {
            // The buffer is shared across leaves, so it must be cleared before each one.
            reported.Clear();
            leaf.CollectDrift(batch, undo, reported);
            foreach (string propertyName in reported)
            {
                pending.Add(new Notification(leaf, propertyName));
            }
        }

        int before = Version;
        // With nothing drifted, the version stays put and nothing is raised.
        if (batch.Count == 0)
        {
            return new LayerTreeTransaction(batch, undo, before, before);
        }
        // None of these changes passes through ApplyOne. The batch is recorded as collected, and
        // the event always reports it as non-structural.
        _mutating = true;
        try
        {
            Version++;
            RaiseNotifications(pending);
            var transaction = new LayerTreeTransaction(batch, undo, before, Version);
            Changed?.Invoke(this, new LayerTreeChangedEventArgs(transaction, structureChanged: false));
            return transaction;
        }
        finally
        {
            _mutating = false;
        }
    }

    /// <summary>
    /// Captures the tree's arrangement—nesting, order, display state, and each
    /// leaf's <see cref="LayerLeafNode.PersistentKey"/> and flags. Keyless
    /// leaves appear in the capture (it is a true picture) but cannot be
    /// re-matched by <see cref="ApplyLayout"/>.
    /// </summary>
    public LayerTreeLayout CaptureLayout()
    {
        // The root itself is not captured, so the layout starts at its children.
        var roots = new List<LayerTreeLayout.Node>(Root.Children.Count);
        foreach (LayerTreeNode child in Root.Children)
        {
            roots.Add(CaptureNode(child));
        }
        return new LayerTreeLayout(roots);
    }

    /// <summary>
    /// Replaces the tree's arrangement by applying ONE batch of the
    /// <see cref="LayerTreeChange"/> vocabulary: it removes the current
    /// top-level nodes, rebuilds the layout's groups, and re-matches the
    /// layout's leaves to the already-enrolled layers by
    /// <see cref="LayerLeafNode.PersistentKey"/>. Any currently enrolled layer
    /// left unmatched by the incoming layout is appended at the root with its
    /// own id, opacity and expansion, so the tree's leaf set and the layer set
    /// never diverge. Layers reattach by identity from the live instances.
    /// </summary>
    /// <param name="layout">The arrangement to apply.</param>
    public LayerTreeTransaction ApplyLayout(LayerTreeLayout layout)
    {
        if (layout is null)
        {
            throw new ArgumentNullException(nameof(layout));
        }

        // A snapshot taken before the batch, used both to match keys and to append what stays
        // unmatched.
        List<LayerLeafNode> enrolled = Leaves(topFirst: true).ToList();
        // A queue per key lets several enrolled leaves share a key, and layout entries with that
        // key claim them in top-first order. Keys compare ordinally, so case matters. Keyless
        // leaves are never claimed.
        var byKey = new Dictionary<string, Queue<LayerLeafNode>>(StringComparer.Ordinal);
        foreach (LayerLeafNode leaf in enrolled)
        {
            if (leaf.PersistentKey is not null)
            {
                if (!byKey.TryGetValue(leaf.PersistentKey, out Queue<LayerLeafNode>? queue))
                {
                    queue = new Queue<LayerLeafNode>();
                    byKey.Add(leaf.PersistentKey, queue);
                }
                queue.Enqueue(leaf);
            }
        }

        // ONE batch: clear the previous arrangement, rebuild top-down, then park
        // anything the layout did not mention at the end of the root, so the
        // result is one version bump and one notification.
        var batch = new List<LayerTreeChange>();
        // Only the top-level nodes are removed, and each RemoveNode takes its whole subtree.
        // Removing first frees every id and layer, so the adds below can reuse the layout's ids
        // and re-enroll the same layer instances within this one batch.
        foreach (LayerTreeNode child in Root.Children)
        {
            batch.Add(new LayerTreeChange.RemoveNode(child.Id));
        }

        var matched = new HashSet<LayerLeafNode>();
        // The index advances only when an entry was emitted. A dropped leaf therefore leaves no
        // gap, and every index stays within 0..Count of its parent.
        int rootIndex = 0;
        foreach (LayerTreeLayout.Node node in layout.Roots)
        {
            if (EmitLayoutNode(node, parentId: null, rootIndex, byKey, matched, batch))
            {
                rootIndex++;
            }
        }

        foreach (LayerLeafNode leaf in enrolled)
        {
            if (!matched.Contains(leaf))
            {
                // Reusing the leaf's own id is accepted because its old node was removed earlier
                // in this same batch.
                batch.Add(new LayerTreeChange.AddLayer(
                    leaf.Layer, leaf.Id, null, rootIndex, leaf.PersistentKey));
                AppendNodeState(leaf.Id, leaf.Opacity, leaf.IsExpanded, batch);
                rootIndex++;
            }
        }

        // One Apply call makes the rearrangement atomic. Any rejected change, such as two layout
        // nodes carrying the same id, rolls the whole batch back and leaves the current
        // arrangement in place.
        return Apply(batch);
    }

    // ----- The gate body ---------------------------------------------------

    /// <summary>
    /// Validates and applies ONE change, returning the changes that undo
    /// exactly what it just did. Queues the change's notifications on
    /// <paramref name="notifications"/>, and throws before mutating when the
    /// change cannot apply—the batch driver rolls the applied prefix back with
    /// the returned undos.
    /// </summary>
    private List<LayerTreeChange> ApplyOne(LayerTreeChange change, List<Notification> notifications)
    {
        switch (change)
        {
            case LayerTreeChange.AddLayer addLayer:
            {
                if (addLayer.Layer is null)
                {
                    throw new ArgumentException($"{nameof(LayerTreeChange.AddLayer)}: {nameof(LayerTreeChange.AddLayer.Layer)} is required.", nameof(change));
                }
                LayerNodeId id = RequireFreeId(addLayer.Id, nameof(LayerTreeChange.AddLayer));
                LayerGroupNode parent = ResolveParent(addLayer.Parent, nameof(LayerTreeChange.AddLayer));
                // One enrollment per layer instance keeps the reverse index single-valued.
                if (_leavesByLayer.TryGetValue(addLayer.Layer, out LayerLeafNode? enrolled))
                {
                    throw new ArgumentException(
                        $"{nameof(LayerTreeChange.AddLayer)}: layer \"{addLayer.Layer.Name}\" is already enrolled as " +
                        $"node '{enrolled.Id}'. A layer may appear at most once in a tree so {nameof(FindLeaf)} " +
                        $"stays single-valued.",
                        nameof(change));
                }
                // The upper bound is inclusive: an index equal to the child count appends.
                RequireIndex(addLayer.Index, parent.Children.Count, nameof(LayerTreeChange.AddLayer), parent);

                InsertNode(parent, addLayer.Index, new LayerLeafNode(id, addLayer.Layer, addLayer.PersistentKey), notifications);
                // Validation above throws before anything is mutated, so a rejected add needs no
                // undo.
                return Single(new LayerTreeChange.RemoveNode(id));
            }

            case LayerTreeChange.AddGroup addGroup:
            {
                if (addGroup.Name is null)
                {
                    throw new ArgumentException($"{nameof(LayerTreeChange.AddGroup)}: {nameof(LayerTreeChange.AddGroup.Name)} is required.", nameof(change));
                }
                LayerNodeId id = RequireFreeId(addGroup.Id, nameof(LayerTreeChange.AddGroup));
                LayerGroupNode parent = ResolveParent(addGroup.Parent, nameof(LayerTreeChange.AddGroup));
                RequireIndex(addGroup.Index, parent.Children.Count, nameof(LayerTreeChange.AddGroup), parent);

                InsertNode(parent, addGroup.Index, new LayerGroupNode(id, addGroup.Name), notifications);
                return Single(new LayerTreeChange.RemoveNode(id));
            }

            case LayerTreeChange.RemoveNode removeNode:
            {
                LayerTreeNode node = RequireNotRoot(RequireNode(removeNode.Id, nameof(LayerTreeChange.RemoveNode)), nameof(LayerTreeChange.RemoveNode));
                LayerGroupNode parent = node.Parent!;
                var undo = new List<LayerTreeChange>();
                // Must run before RemoveSubtree. It reads the node's index in its parent and walks
                // its children, and both are gone once the subtree is detached.
                Recreate(node, parent.Id, parent.IndexOf(node), undo);

                // One applied change: the undo re-adds the whole subtree,
                // keeping each node's id.
                RemoveSubtree(node, notifications);
                return undo;
            }

            case LayerTreeChange.MoveNode moveNode:
            {
                LayerTreeNode node = RequireNotRoot(RequireNode(moveNode.Id, nameof(LayerTreeChange.MoveNode)), nameof(LayerTreeChange.MoveNode));
                LayerGroupNode newParent = ResolveParent(moveNode.NewParent, nameof(LayerTreeChange.MoveNode));
                // Rejects a target parent that is the node itself or lies inside its subtree,
                // since that move would cut the subtree off from the root in a cycle.
                if (IsSelfOrDescendantOf(newParent, node))
                {
                    throw new InvalidOperationException(
                        $"{nameof(LayerTreeChange.MoveNode)}: cannot move node '{moveNode.Id}' (\"{node.Name}\") into itself or its own " +
                        $"subtree (target parent '{newParent.Id}' — \"{newParent.Name}\").");
                }

                LayerGroupNode oldParent = node.Parent!;
                // Captured before detaching, so the undo move puts the node back at its original
                // slot.
                int oldIndex = oldParent.IndexOf(node);
                // The valid destination window, measured AFTER detaching: within
                // the node's own group one slot fewer is available, so an
                // append elsewhere may equal the sibling count while a reorder
                // in place stays in 0..Count-1.
                int slots = ReferenceEquals(newParent, oldParent) ? newParent.Children.Count - 1 : newParent.Children.Count;
                RequireIndex(moveNode.NewIndex, slots, nameof(LayerTreeChange.MoveNode), newParent);

                // The order is detach, then insert, then reparent, so the index checked above
                // against the post-detach count is the one used.
                oldParent.RemoveChild(node);
                newParent.Insert(moveNode.NewIndex, node);
                node.Reparent(newParent);
                NotifyStructure(node, notifications);
                // The undo moves the node back to its old parent and index, which is valid once
                // this move has been applied.
                return Single(new LayerTreeChange.MoveNode(node.Id, oldParent.Id, oldIndex));
            }

            case LayerTreeChange.Rename rename:
            {
                if (rename.Name is null)
                {
                    throw new ArgumentException($"{nameof(LayerTreeChange.Rename)}: {nameof(LayerTreeChange.Rename.Name)} is required.", nameof(change));
                }
                LayerTreeNode node = RequireNotRoot(RequireNode(rename.Id, nameof(LayerTreeChange.Rename)), nameof(LayerTreeChange.Rename));
                string previousName = node.Name;
                node.WriteName(rename.Name);
                SyncLeaf(node);
                notifications.Add(new Notification(node, nameof(LayerTreeNode.Name)));
                return Single(new LayerTreeChange.Rename(node.Id, previousName));
            }

            case LayerTreeChange.TouchDisplayName touch:
            {
                // The pure DISPLAY-state write: no tree field changes; the node
                // only reports its DisplayName.
                LayerTreeNode node = RequireNode(touch.Id, nameof(LayerTreeChange.TouchDisplayName));
                notifications.Add(new Notification(node, nameof(LayerTreeNode.DisplayName)));
                // The undo is the same touch, since nothing was changed.
                return Single(new LayerTreeChange.TouchDisplayName(node.Id));
            }

            case LayerTreeChange.SetVisible visible:
            {
                LayerTreeNode node = RequireNode(visible.Id, nameof(LayerTreeChange.SetVisible));
                bool previousValue = node.Visible;
                node.WriteVisible(visible.Value);
                SyncLeaf(node);
                notifications.Add(new Notification(node, nameof(LayerTreeNode.Visible)));
                // Every member of the subtree reports EffectiveVisible, because each one's
                // effective value depends on this node.
                NotifySubtree(node, nameof(LayerTreeNode.EffectiveVisible), notifications);
                return Single(new LayerTreeChange.SetVisible(node.Id, previousValue));
            }

            case LayerTreeChange.SetOpacity opacity:
            {
                LayerTreeNode node = RequireNode(opacity.Id, nameof(LayerTreeChange.SetOpacity));
                // The NaN test is explicit because every comparison with NaN is false, so NaN
                // would otherwise pass both range checks.
                if (double.IsNaN(opacity.Value) || opacity.Value < 0.0 || opacity.Value > 1.0)
                {
                    throw new ArgumentOutOfRangeException(nameof(change), opacity.Value, $"{nameof(LayerTreeChange.SetOpacity)}: opacity for node '{opacity.Id}' must be in 0..1.");
                }
                double previousValue = node.Opacity;
                node.WriteOpacity(opacity.Value);
                notifications.Add(new Notification(node, nameof(LayerTreeNode.Opacity)));
                NotifySubtree(node, nameof(LayerTreeNode.EffectiveOpacity), notifications);
                return Single(new LayerTreeChange.SetOpacity(node.Id, previousValue));
            }

            case LayerTreeChange.SetExpanded expanded:
            {
                LayerTreeNode node = RequireNode(expanded.Id, nameof(LayerTreeChange.SetExpanded));
                bool previousValue = node.IsExpanded;
                node.WriteExpanded(expanded.Value);
                // Expansion affects no descendant, so only the node itself reports.
                notifications.Add(new Notification(node, nameof(LayerTreeNode.IsExpanded)));
                return Single(new LayerTreeChange.SetExpanded(node.Id, previousValue));
            }

            case LayerTreeChange.SetSelectable selectable:
            {
                // The selectable, editable and labeled flags exist only on leaves, and targeting a
                // group throws.
                LayerLeafNode leaf = RequireLeaf(selectable.Id, nameof(LayerTreeChange.SetSelectable));
                bool previousValue = leaf.IsSelectable;
                leaf.WriteSelectable(selectable.Value);
                leaf.SyncReportedState();
                notifications.Add(new Notification(leaf, nameof(LayerLeafNode.IsSelectable)));
                return Single(new LayerTreeChange.SetSelectable(leaf.Id, previousValue));
            }

            case LayerTreeChange.SetEditable editable:
            {
                LayerLeafNode leaf = RequireLeaf(editable.Id, nameof(LayerTreeChange.SetEditable));
                bool previousValue = leaf.IsEditable;
                leaf.WriteEditable(editable.Value);
                leaf.SyncReportedState();
                notifications.Add(new Notification(leaf, nameof(LayerLeafNode.IsEditable)));
                return Single(new LayerTreeChange.SetEditable(leaf.Id, previousValue));
            }

            case LayerTreeChange.SetLabeled labeled:
            {
                LayerLeafNode leaf = RequireLeaf(labeled.Id, nameof(LayerTreeChange.SetLabeled));
                bool previousValue = leaf.IsLabeled;
                leaf.WriteLabeled(labeled.Value);
                leaf.SyncReportedState();
                notifications.Add(new Notification(leaf, nameof(LayerLeafNode.IsLabeled)));
                return Single(new LayerTreeChange.SetLabeled(leaf.Id, previousValue));
            }

            default:
                // The vocabulary is closed; a change type added without a case
                // here must fail loudly rather than pass silently through apply
                // and version accounting.
                throw new NotSupportedException(
                    $"{nameof(LayerTree)}.Apply: unsupported change '{change.GetType().Name}'. The change " +
                    $"vocabulary is closed — add the case here when a record is added to {nameof(LayerTreeChange)}.");
        }
    }

    /// <summary>
    /// Undo without a log: replays the undo changes captured during a failed
    /// batch, newest first, through the same <see cref="ApplyOne"/> body that
    /// applied them—the tree is only ever mutated through one path. Throws if
    /// the rollback itself cannot apply, leaving the tree inconsistent; that
    /// can only come from a defect in a change's undo derivation, never from
    /// the caller's batch, which is why the original rejection rides along in
    /// the inner exception.
    /// </summary>
    private void RollBack(List<List<LayerTreeChange>> undoSteps, Exception rejection)
    {
        // Notifications produced while undoing are discarded. After rollback the tree is back to
        // its state before the batch, so there is nothing to report.
        var discarded = new List<Notification>();
        try
        {
            // Steps are undone newest first. Within a step, the changes run in the order they were
            // emitted, so a recreated group exists before its children are re-added.
            for (int i = undoSteps.Count - 1; i >= 0; i--)
            {
                foreach (LayerTreeChange change in undoSteps[i])
                {
                    ApplyOne(change, discarded);
                }
            }
        }
        catch (Exception fatal)
        {
            throw new InvalidOperationException(
                $"{nameof(LayerTree)}.{nameof(Apply)}: a change was rejected mid-batch ({rejection.Message}) and rolling the " +
                $"batch back also failed, so the tree may be inconsistent. This is a bug in the change vocabulary's " +
                $"inverses, not in the caller's batch.",
                new AggregateException(rejection, fatal));
        }
    }

    private void InsertNode(LayerGroupNode parent, int index, LayerTreeNode node, List<Notification> notifications)
    {
        // Registration comes before insertion. RequireFreeId and the enrollment check have already
        // ruled out duplicate keys, so neither Add throws here.
        _nodes.Add(node.Id, node);
        if (node is LayerLeafNode leaf)
        {
            _leavesByLayer.Add(leaf.Layer, leaf);
            // Paired with the unsubscribe in RemoveSubtree, so a layer's Invalidated reaches
            // LayerInvalidated only while it is enrolled.
            leaf.Layer.Invalidated += OnLayerInvalidated;
        }
        parent.Insert(index, node);
        node.Attach(this, parent);
        NotifyStructure(node, notifications);
    }

    private void RemoveSubtree(LayerTreeNode node, List<Notification> notifications)
    {
        // The subtree is cut from its parent first, so the walk below covers only the removed
        // members.
        node.Parent!.RemoveChild(node);
        foreach (LayerTreeNode member in node.SelfAndDescendants())
        {
            _nodes.Remove(member.Id);
            if (member is LayerLeafNode leaf)
            {
                _leavesByLayer.Remove(leaf.Layer);
                leaf.Layer.Invalidated -= OnLayerInvalidated;
            }
            // The removed root is skipped here and detached last, after its notifications are
            // queued.
            if (!ReferenceEquals(member, node))
            {
                member.ClearTree();
            }
        }
        // Notify while the detached root still names the tree it left, then
        // clear that root.
        NotifyStructure(node, notifications);
        node.Detach();
    }

    /// <summary>
    /// Emits the changes that re-create <paramref name="node"/>—and, for a
    /// group, its whole subtree, recursively—under <paramref name="parentId"/>
    /// at <paramref name="index"/>, carrying the node's own id. Restores a
    /// leaf's layer, key, opacity and expansion; a group's name, visibility,
    /// opacity, expansion and each child, in order.
    /// </summary>
    private static void Recreate(LayerTreeNode node, LayerNodeId parentId, int index, List<LayerTreeChange> into)
    {
        if (node is LayerLeafNode leaf)
        {
            into.Add(new LayerTreeChange.AddLayer(leaf.Layer, leaf.Id, parentId, index, leaf.PersistentKey));
        }
        else
        {
            var group = (LayerGroupNode)node;
            into.Add(new LayerTreeChange.AddGroup(group.Name, group.Id, parentId, index));
            if (!group.Visible)
            {
                into.Add(new LayerTreeChange.SetVisible(group.Id, false));
            }
        }

        // State is set after the add because every setter needs the node to be in the tree. Only
        // state that differs from a fresh node's opacity 1.0 and expansion is emitted.
        AppendNodeState(node.Id, node.Opacity, node.IsExpanded, into);

        if (node is LayerGroupNode g)
        {
            for (int i = 0; i < g.Children.Count; i++)
            {
                // Index i is always valid: the children are re-added in order, so at each step i
                // equals the current child count.
                Recreate(g.Children[i], g.Id, i, into);
            }
        }
    }

    /// <summary>
    /// Emits only the non-default node state instead of an unconditional
    /// setter, so a captured undo trail stays readable: a plain layer's undo is
    /// exactly <c>RemoveNode</c>, and a state change adds only what it changed.
    /// </summary>
    private static void AppendNodeState(LayerNodeId id, double opacity, bool isExpanded, List<LayerTreeChange> into)
    {
        // The comparison is exact, so any opacity other than exactly 1.0, such as 0.9999, is
        // emitted.
        if (opacity != 1.0)
        {
            into.Add(new LayerTreeChange.SetOpacity(id, opacity));
        }
        if (!isExpanded)
        {
            into.Add(new LayerTreeChange.SetExpanded(id, false));
        }
    }

    private static bool IsSelfOrDescendantOf(LayerTreeNode candidate, LayerTreeNode node)
    {
        // Walks up from candidate through its parents, and the root's null parent ends the walk.
        for (LayerTreeNode? current = candidate; current is not null; current = current.Parent)
        {
            if (ReferenceEquals(current, node))
            {
                return true;
            }
        }
        return false;
    }

    // ----- Layout capture / replay internals ------------------------------

    private static LayerTreeLayout.Node CaptureNode(LayerTreeNode node)
    {
        switch (node)
        {
            case LayerGroupNode group:
            {
                var children = new List<LayerTreeLayout.Node>(group.Children.Count);
                foreach (LayerTreeNode child in group.Children)
                {
                    children.Add(CaptureNode(child));
                }
                // A group records no key or flags.
                return new LayerTreeLayout.Node(
                    group.Id.Value, true, group.Name, group.Visible,
                    group.Opacity, group.IsExpanded, null, null, null, null, children);
            }

            default:
            {
                var leaf = (LayerLeafNode)node;
                // A leaf records an empty child list.
                return new LayerTreeLayout.Node(
                    leaf.Id.Value, false, leaf.Name, leaf.Visible,
                    leaf.Opacity, leaf.IsExpanded, leaf.PersistentKey,
                    leaf.IsSelectable, leaf.IsEditable, leaf.IsLabeled, Array.Empty<LayerTreeLayout.Node>());
            }
        }
    }

    /// <summary>
    /// Emits the change chain for one layout entry and everything beneath it:
    /// an <c>AddGroup</c> for each group (its own id, so the
    /// saved arrangement survives intact) followed by its children, or an
    /// <c>AddLayer</c> folding in the saved state for each leaf it re-matches by
    /// persistent key. Returns false (nothing emitted) when a leaf matches no
    /// unclaimed enrolled layer.
    /// </summary>
    private static bool EmitLayoutNode(
        LayerTreeLayout.Node node,
        LayerNodeId? parentId,
        int index,
        Dictionary<string, Queue<LayerLeafNode>> byKey,
        HashSet<LayerLeafNode> matched,
        List<LayerTreeChange> batch)
    {
        // The saved id is used as is. An empty or duplicate id is rejected when the batch applies,
        // which fails the whole layout.
        var id = new LayerNodeId(node.Id);
        if (node.IsGroup)
        {
            // A group is always emitted, even when none of its children match, so empty groups
            // survive a layout round trip.
            batch.Add(new LayerTreeChange.AddGroup(node.Name, id, parentId, index));
            if (!node.Visible)
            {
                batch.Add(new LayerTreeChange.SetVisible(id, false));
            }
            AppendNodeState(id, node.Opacity, node.IsExpanded, batch);

            int childIndex = 0;
            foreach (LayerTreeLayout.Node child in node.Children)
            {
                if (EmitLayoutNode(child, id, childIndex, byKey, matched, batch))
                {
                    childIndex++;
                }
            }
            return true;
        }

        // A leaf entry is dropped when it has no key, an unknown key, or a key whose enrolled
        // leaves are all claimed. The layer it would have matched, if any, is appended at the root
        // afterwards.
        if (node.PersistentKey is null
            || !byKey.TryGetValue(node.PersistentKey, out Queue<LayerLeafNode>? queue)
            || queue.Count == 0)
        {
            return false;
        }

        LayerLeafNode leaf = queue.Dequeue();
        matched.Add(leaf);
        // The re-added leaf takes the LAYOUT's id, so the captured ids stay
        // true references in the rebuilt tree.
        batch.Add(new LayerTreeChange.AddLayer(leaf.Layer, id, parentId, index, leaf.PersistentKey));
        if (node.Visible != leaf.Visible)
        {
            batch.Add(new LayerTreeChange.SetVisible(id, node.Visible));
        }
        AppendNodeState(id, node.Opacity, node.IsExpanded, batch);

        // Flags are restored only when the layout recorded them and they differ
        // from the enrolled leaf's current values.
        if (node.IsSelectable is bool isSelectable && isSelectable != leaf.IsSelectable)
        {
            batch.Add(new LayerTreeChange.SetSelectable(id, isSelectable));
        }
        if (node.IsEditable is bool isEditable && isEditable != leaf.IsEditable)
        {
            batch.Add(new LayerTreeChange.SetEditable(id, isEditable));
        }
        if (node.IsLabeled is bool isLabeled && isLabeled != leaf.IsLabeled)
        {
            batch.Add(new LayerTreeChange.SetLabeled(id, isLabeled));
        }

        return true;
    }

    // ----- Draw list, notifications, resolution ---------------------------

    /// <summary>
    /// Every effectively visible leaf in authored (top-first) order, each
    /// carrying its <see cref="LayerLeafNode.EffectiveOpacity"/>, reversed to
    /// bottom-to-top draw order: later entries paint over earlier ones.
    /// </summary>
    private LayerDrawList BuildDrawList()
    {
        var entries = new List<LayerDrawList.Entry>();
        foreach (LayerLeafNode leaf in Leaves(topFirst: true))
        {
            if (!leaf.EffectiveVisible)
            {
                // A leaf with a hidden ancestor flattens away: hiding any node
                // removes everything beneath it from the canvas.
                continue;
            }
            entries.Add(new LayerDrawList.Entry(leaf.Layer, leaf, leaf.EffectiveOpacity));
        }
        // Example: top-first [A, B, C] becomes [C, B, A], so A is drawn last and ends on top.
        entries.Reverse();
        // Stamped with the version it was built from, which GetDrawList compares to decide on a
        // rebuild.
        return new LayerDrawList(Version, entries);
    }

    /// <summary>
    /// Queues a subtree-wide effective notification: every member's flattened
    /// result may have changed, so every member reports.
    /// </summary>
    private static void NotifySubtree(LayerTreeNode node, string propertyName, List<Notification> notifications)
    {
        foreach (LayerTreeNode member in node.SelfAndDescendants())
        {
            notifications.Add(new Notification(member, propertyName));
        }
    }

    /// <summary>Queues everything a node's move touches: its own Parent, and then its entire subtree's effective flags.</summary>
    private static void NotifyStructure(LayerTreeNode node, List<Notification> notifications)
    {
        notifications.Add(new Notification(node, nameof(LayerTreeNode.Parent)));
        NotifySubtree(node, nameof(LayerTreeNode.EffectiveVisible), notifications);
        NotifySubtree(node, nameof(LayerTreeNode.EffectiveOpacity), notifications);
    }

    private static void RaiseNotifications(List<Notification> notifications)
    {
        // Duplicates are dropped by node and property name, and the first occurrence keeps its
        // place. Example: hiding a group and then moving it queues its EffectiveVisible twice but
        // raises it once.
        var delivered = new HashSet<Notification>();
        foreach (Notification notification in notifications)
        {
            if (delivered.Add(notification))
            {
                notification.Node.RaisePropertyChanged(notification.PropertyName);
            }
        }
    }

    /// <summary>Forwards an enrolled layer's <see cref="MapLayer.Invalidated"/> as the tree's own content-side event.</summary>
    private void OnLayerInvalidated(object? sender, EventArgs e)
    {
        LayerInvalidated?.Invoke(sender, e);
    }

    private LayerTreeNode RequireNode(LayerNodeId id, string operation)
    {
        // The empty check comes first, so an empty id gets its own message rather than a not-found
        // one.
        if (id.IsEmpty)
        {
            throw new ArgumentException($"{operation}: the target node id is empty; a change must name a node.");
        }
        if (!_nodes.TryGetValue(id, out LayerTreeNode? node))
        {
            throw new ArgumentException($"{operation}: no node with id '{id}' is in this tree.");
        }
        return node;
    }

    private LayerLeafNode RequireLeaf(LayerNodeId id, string operation)
    {
        LayerTreeNode node = RequireNode(id, operation);
        if (node is not LayerLeafNode leaf)
        {
            throw new InvalidOperationException(
                $"{operation}: node '{id}' (\"{node.Name}\") is a group, and {operation} is a leaf-only change — " +
                $"groups reference no layer to carry that flag.");
        }
        return leaf;
    }

    /// <summary>Rejects an empty or already-used id on add: node ids are unique per tree (a re-add keeps its original id), and a duplicate would poison the lookup table and every captured change.</summary>
    private LayerNodeId RequireFreeId(LayerNodeId id, string operation)
    {
        if (id.IsEmpty)
        {
            throw new ArgumentException($"{operation}: the new node's id is empty; use {nameof(LayerNodeId)}.{nameof(LayerNodeId.New)}().");
        }
        if (_nodes.ContainsKey(id))
        {
            throw new ArgumentException($"{operation}: id '{id}' is already in use in this tree; ids must be unique.");
        }
        return id;
    }

    private LayerGroupNode ResolveParent(LayerNodeId? parentId, string operation)
    {
        if (parentId is null)
        {
            return Root;
        }
        LayerTreeNode node = RequireNode(parentId.Value, operation);
        if (node is not LayerGroupNode group)
        {
            throw new InvalidOperationException($"{operation}: parent '{parentId.Value}' (\"{node.Name}\") is a leaf; only groups can contain nodes.");
        }
        return group;
    }

    private LayerTreeNode RequireNotRoot(LayerTreeNode node, string operation)
    {
        if (ReferenceEquals(node, Root))
        {
            throw new InvalidOperationException($"{operation}: the Root group is a fixed container — it cannot be removed, moved, or renamed.");
        }
        return node;
    }

    private static void RequireIndex(int index, int slots, string operation, LayerGroupNode parent)
    {
        if (index < 0 || index > slots)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, $"{operation}: index must be in 0..{slots} for group '{parent.Id}' (\"{parent.Name}\").");
        }
    }

    /// <summary>Turns an optional parent of an add into its recorded id (an omitted parent is null, the root); a group from a different tree is a bug, not a value to record.</summary>
    private LayerNodeId? ParentIdOf(LayerGroupNode? parent, string operation)
    {
        if (parent is null)
        {
            return null;
        }
        // A group attached to another tree is rejected here, before any change is built.
        if (!ReferenceEquals(parent.Tree, this))
        {
            throw new ArgumentException($"{operation}: group '{parent.Id}' (\"{parent.Name}\") does not belong to this tree.", nameof(parent));
        }
        return parent.Id;
    }

    private static void SyncLeaf(LayerTreeNode node)
    {
        if (node is LayerLeafNode leaf)
        {
            leaf.SyncReportedState();
        }
    }

    /// <summary>The single-element undo batch of a change whose inverse is one change (every setter and insert-style change).</summary>
    private static List<LayerTreeChange> Single(LayerTreeChange change) => new List<LayerTreeChange>(1) { change };

    /// <summary>
    /// Whether the batch rearranges topology (adds, removes, moves).
    /// </summary>
    private static bool IsStructural(List<LayerTreeChange> batch)
    {
        foreach (LayerTreeChange change in batch)
        {
            // Renames and display-state changes never count as structural.
            if (change is LayerTreeChange.AddLayer or LayerTreeChange.AddGroup or LayerTreeChange.RemoveNode or LayerTreeChange.MoveNode)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Concatenates the per-change undo steps newest-first into the transaction's undo direction.</summary>
    private static List<LayerTreeChange> Flatten(List<List<LayerTreeChange>> undoSteps)
    {
        var undo = new List<LayerTreeChange>();
        for (int i = undoSteps.Count - 1; i >= 0; i--)
        {
            undo.AddRange(undoSteps[i]);
        }
        return undo;
    }

    /// <summary>
    /// Equality by node and property name is what RaiseNotifications deduplicates on.
    /// </summary>
    private readonly record struct Notification(LayerTreeNode Node, string PropertyName);
}
