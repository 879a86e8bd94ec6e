using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using EVRALIX.Common;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using SymbolStyle = EVRALIX.Common.Geometry.SymbolStyle;

namespace EVRALIX.EFDC
{
    public class BoundaryLayer : EFDC_Layer, ILayerNativeRender
    {

        protected bool m_isBottom;
        protected float m_offset = 0.1f;
        private BcLayerType m_visibleBcTypes = BcLayerType.All;
        /// <summary>
        /// Display settings for each boundary group, keyed by layer type and the group's index in
        /// its repository list. A group with no entry, or an entry that IsDefault, draws with the
        /// layer-wide settings.
        /// </summary>
        private readonly Dictionary<(BcLayerType type, int ordinal), BcGroupDisplay> m_groupDisplay = new();
        /// <summary>
        /// Compare by reference so two labels with equal content stay distinct entries; membership
        /// must track the exact label instances in m_label_list.
        /// </summary>
        private readonly HashSet<TextLabel> m_manualLabels = new(ReferenceEqualityComparer.Instance);

        public BcLayerType VisibleBcTypes
        {
            get => m_visibleBcTypes;
            set => m_visibleBcTypes = value;
        }
        // Per-boundary model-3D geometry. Each group keeps its own element-type shading pen;
        // the pen and per-cell geometry are rebuilt only when something that feeds the scene changes.
        private BoundaryMapLayer m_mapLayer;
        private NativeLayerSet m_native;
        private ShapeSetLayer m_sceneLayer;
        private Visualization.Geometry.ICoordinateTransform2D m_sceneToView;
        private (object, int, object, int, object, int, object, int, object, int, int, bool, float, int, float, object, int) m_sceneStamp;

        public override ZBand ZBand => ZBand.MapLayer;

        public BoundaryLayer(int id, Model model)
            : base(id, model)
        {
            InitContexMenu();
            m_type = LayerType.BoundaryCondition;
            ID = id;
            GenerateLabels();
            IsLabeled = true;
            m_savelabel = true;
        }

        public BoundaryLayer(int id, Model model, EVRALIX.EFDC.Parameter.Parameter par, bool isView3D)
            : this(id, model)
        {
            // Coincident grid layers form one lifecycle family (see
            // EfdcStateRevision.IsGridFamilyMember); boundary shares the family with
            // any visible grid sibling rather than carrying a parallel stamp set.
            // Boundary stamps are the one suite-wide exclusion (none of these are
            // computation inputs).
            StampGridFamilyIdentity(par, isView3D);
            // The legend is off by default for this constructor; GetLegend still returns an entry
            // when a name is set.
            IsLegendOn = false;
        }

        public override LegendContent GetLegend()
        {
            // Without a name, no legend entry is produced.
            if (string.IsNullOrEmpty(Name))
                return null;
            var item = new LegendLine(Name, MapLayerBridge.ToPenStyle(LineStyle));
            return new LegendContent(Name, new LegendItem[] { item });
        }

        #region Boundary groups and per-group display

        /// <summary>
        /// The groups of one boundary type, in repository order - the order the per-group
        /// display settings key on. Empty when the model has no boundary repository.
        /// </summary>
        public IReadOnlyList<BoundaryGroupBase> GetGroups(BcLayerType type)
        {
            var repository = m_model?.BoundaryConditionRepository;
            if (repository == null)
                return Array.Empty<BoundaryGroupBase>();
            // Only single flags map to a list. All or a combination of flags falls to the default
            // arm and yields an empty result.
            IEnumerable<BoundaryGroupBase> groups = type switch
            {
                BcLayerType.OpenBC => repository.BcGroupLevel,
                BcLayerType.PointSource => repository.BcGroupPointSource,
                BcLayerType.WithdrawalReturn => repository.BcGroupWR,
                BcLayerType.Structure => repository.BcGroupStruct,
                BcLayerType.JetPlume => repository.BcGroupJet,
                _ => null,
            };
            // A copy is returned, so indices a caller holds stay fixed even if the repository list
            // changes afterwards.
            return groups == null ? Array.Empty<BoundaryGroupBase>() : new List<BoundaryGroupBase>(groups);
        }

        /// <summary>
        /// The display settings for a group, created empty on first demand so untouched groups
        /// keep drawing with the layer-wide settings.
        /// </summary>
        public BcGroupDisplay GetGroupDisplay(BcLayerType type, int ordinal)
        {
            var key = (type, ordinal);
            if (!m_groupDisplay.TryGetValue(key, out var display))
            {
                display = new BcGroupDisplay();
                m_groupDisplay.Add(key, display);
            }
            return display;
        }

        /// <summary>
        /// The display settings owning a label - how the properties dialog finds the group behind
        /// a clicked label. Null for labels the layer did not generate (it does not carry its own).
        /// </summary>
        public BcGroupDisplay FindLabelDisplay(TextLabel label)
        {
            if (label == null)
                return null;
            foreach (var type in GroupTypeOrder)
            {
                var groups = GetGroups(type);
                for (int i = 0; i < groups.Count; i++)
                {
                    // Matching is by the label instance stored in Tag when the labels were
                    // generated, so the label must come from the current generation.
                    if (groups[i].Tag == label)
                        return GetGroupDisplay(type, i);
                }
            }
            return null;
        }

        /// <summary>
        /// Moves a single group's label to an explicit offset, flagging it manual so collision
        /// nudging leaves it where it was dropped, then redraws.
        /// </summary>
        public void SetLabelOffset(TextLabel label, PointF offset)
        {
            var display = FindLabelDisplay(label);
            if (display == null)
                return;
            // ManualPlacement excludes the label from collision nudging, so the dropped offset
            // survives the regeneration in RefreshDisplay.
            display.ManualPlacement = true;
            display.Offset = offset;
            RefreshDisplay();
        }

        /// <summary>
        /// Returns a label to the layer-wide automatic placement and redraws.
        /// </summary>
        public void ResetLabelPlacement(TextLabel label)
        {
            var display = FindLabelDisplay(label);
            if (display == null)
                return;
            display.ManualPlacement = false;
            display.Offset = PointF.Empty;
            // Clearing the override as well returns the label fully to automatic placement, not
            // just to a zero offset.
            display.PositionOverride = null;
            RefreshDisplay();
        }

        /// <summary>
        /// Hides one group's label without touching the rest of the group's settings.
        /// </summary>
        public void HideLabel(TextLabel label)
        {
            var display = FindLabelDisplay(label);
            if (display == null)
                return;
            display.ShowLabel = false;
            RefreshDisplay();
        }

        public void SetGroupDisplay(BcLayerType type, int ordinal, BcGroupDisplay display)
        {
            // Null is stored as empty settings, which IsDefault treats as the layer-wide settings.
            m_groupDisplay[(type, ordinal)] = display ?? new BcGroupDisplay();
        }

        /// <summary>
        /// Stamp component over every group's display settings, so a per-group change reaches
        /// the scene cache through the scene stamp.
        /// </summary>
        private int GroupDisplayDigest()
        {
            int digest = 0;
            foreach (var pair in m_groupDisplay)
            {
                // Default entries are skipped. GetGroupDisplay creates empty entries on read
                // (AddToLabels, ScenePen), and that must not change the stamp or force a rebake.
                if (pair.Value == null || pair.Value.IsDefault)
                    continue;
                // Keys are combined with 397 and XOR, and the sum over pairs does not depend on
                // the order the dictionary enumerates in. For a type value of 1 and ordinal 2, key
                // = 397 ^ 2 = 399.
                int key = ((int)pair.Key.type * 397) ^ pair.Key.ordinal;
                digest += (key * 397) ^ pair.Value.Digest();
            }
            return digest;
        }

        #endregion Boundary groups and per-group display

        /// <summary>
        /// Method to generate label list
        /// </summary>
        public void GenerateLabels()
        {
            Native.InvalidateLabels();
            m_label_list.Clear();
            // The manual set must not outlive the boundaries it names - repositories can be
            // replaced and groups regenerated, which would leak dead references in the set.
            m_manualLabels.Clear();
            m_label_list.Style.Align = 3;

            // The types are added in GroupTypeOrder order, and ApplySavedLabelSettings pairs saved
            // labels with generated ones by list index. Reordering these blocks would apply saved
            // label settings to the wrong boundaries.
            if (m_visibleBcTypes.HasFlag(BcLayerType.PointSource) &&
                m_model.BoundaryConditionRepository.BcGroupPointSource != null)
            {
                AddToLabels(m_model.BoundaryConditionRepository.BcGroupPointSource, BcLayerType.PointSource);
            }

            if (m_visibleBcTypes.HasFlag(BcLayerType.OpenBC) &&
                m_model.BoundaryConditionRepository.BcGroupLevel != null)
            {
                AddToLabels(m_model.BoundaryConditionRepository.BcGroupLevel, BcLayerType.OpenBC);
            }

            if (m_visibleBcTypes.HasFlag(BcLayerType.WithdrawalReturn) &&
                m_model.BoundaryConditionRepository.BcGroupWR != null)
            {
                AddToLabels(m_model.BoundaryConditionRepository.BcGroupWR, BcLayerType.WithdrawalReturn);
            }

            if (m_visibleBcTypes.HasFlag(BcLayerType.Structure) &&
                m_model.BoundaryConditionRepository.BcGroupStruct != null)
            {
                AddToLabels(m_model.BoundaryConditionRepository.BcGroupStruct, BcLayerType.Structure);
            }

            if (m_visibleBcTypes.HasFlag(BcLayerType.JetPlume) &&
                m_model.BoundaryConditionRepository.BcGroupJet != null)
            {
                AddToLabels(m_model.BoundaryConditionRepository.BcGroupJet, BcLayerType.JetPlume);
            }
            // Runs after every type is added, so boundaries of different types at the same cell
            // stack together.
            ApplyCollisionOffsets();
        }

        /// <summary>
        /// Rebuilds the labels and invalidates the native bake, so a per-group display change shows
        /// without a refresh cycle. Label identity is not stable here - GenerateLabels builds new
        /// TextLabel references each time - so the LabelDigest path alone would miss the change.
        /// </summary>
        public void RefreshDisplay()
        {
            // The labels are rebuilt first so ReDraw and the invalidate see the new per-group
            // values.
            GenerateLabels();
            ReDraw();
            m_manager?.Control?.Invalidate();
        }

        /// <summary>
        /// Method to add boundaries to label list
        /// </summary>
        public void AddToLabels(IEnumerable<EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase> boundaries, BcLayerType type)
        {
            int ordinal = -1;
            foreach (var boundary in boundaries)
            {
                // The ordinal advances before the visibility and null-label checks, so it always
                // equals the group's index in the repository list. The display settings and saved
                // keys are keyed on that index.
                ordinal++;
                var display = GetGroupDisplay(type, ordinal);
                // Hidden groups produce no label and keep whatever Tag they already had.
                if (!display.Visible)
                    continue;
                TextLabel label = boundary.AddToLabelText(boundary.Name);
                if (label == null)
                    continue;
                display.Apply(label);
                if (display.ManualPlacement)
                    m_manualLabels.Add(label);
                boundary.Tag = label;
                m_label_list.Add(label);
            }
        }

        /// <summary>
        /// Checks the position of all label points and applies offset for coincident points
        /// </summary>
        private void ApplyCollisionOffsets()
        {
            if (m_label_list == null)
                return;
            // Ordinal grouping by exact position. A culture-dependent string key ("N0")
            // could collide on rounding, wrongly offsetting labels at different points.
            var lists = new Dictionary<(double x, double y), List<TextLabel>>();
            foreach (TextLabel label in m_label_list)
            {
                // Manual labels keep their placement; only automatic ones are nudged.
                if (label?.Position == null || m_manualLabels.Contains(label))
                    continue;
                // Reset the vertical offset before stacking so repeated calls do not accumulate.
                // The horizontal offset is kept.
                label.Offset = new PointF(label.Offset.X, 0f);
                (double x, double y) key = (label.Position.X, label.Position.Y);
                if (!lists.TryGetValue(key, out var list))
                {
                    list = new List<TextLabel>();
                    lists.Add(key, list);
                }
                list.Add(label);
            }
            foreach (var list in lists.Values)
            {
                // Descending loop: list[i] is offset from its neighbor list[i+1], which
                // must therefore already be final.
                for (int i = list.Count - 2; i >= 0; i--)
                {
                    // Each label sits half the summed heights above the next one. With heights 10
                    // and 14, the last label keeps Y = 0 and the one before it gets Y = 12.
                    float nudge = 0.5f * (list[i].Size.Height + list[i + 1].Size.Height);
                    list[i].Offset = new PointF(list[i].Offset.X, list[i + 1].Offset.Y + nudge);
                }
            }
        }

        /// <summary>
        /// Boundary layers map geography lazily (<c>_toViewer</c> is null until the
        /// viewer is attached and a projection is known). The transform resolves the
        /// projection at call time through the layer, so it tracks a later viewer
        /// attach or projection change on its own.
        /// </summary>
        public BoundaryMapLayer MapLayer => m_mapLayer ??= new BoundaryMapLayer(this)
        {
            LayerToView = new ProjNetTransform2D(() => _toViewer),
        };

        public ShapeSetLayer LabelLayer => Native.Labels;

        private NativeLayerSet Native => m_native ??= new NativeLayerSet("Boundary labels", new MapLayer[] { MapLayer });

        /// <inheritdoc/>
        public override IReadOnlyList<MapLayer> NativeLayers => Native.Layers;

        /// <summary>Native-composition bake-reuse count (LabelLayer instance identity).</summary>
        public int LabelBakes => Native.LabelBakes;

        public override void ClearDisplayList() => Native.Invalidate();

        // Exposed to the render bridge (M7a). Reading the layer state is a display
        // projection, so the bake runs at reconcile; storage keeps its `m_isBottom`
        // and `m_offset` as the source of truth.
        internal bool BridgeIsBottom => m_isBottom;

        internal float BridgeOffset => m_offset;

        /// <summary>
        /// Reconciles the native label bake on the documented fallback
        /// chain (spec §6.3): digest first (dirty only on a real change),
        /// instance swap between digest checks, removed-last-label close,
        /// MapLayer moves always fall through to the instance seam.
        /// </summary>
        public override void SyncNative(Viewer viewer)
        {
            // Gate decides whether any native work runs this pass; transforms and labels are only
            // updated past it.
            if (!Native.Gate(m_visible, viewer, IsLabeled))
                return;
            UpdateTransformations(viewer);
            if (IsLabeled)
                Native.SyncLabels(viewer, m_label_list, _toViewer, _fromViewer, LabelDigest());
        }

        /// <summary>
        /// Draws the shared label model into the scene. A boundary becomes a label
        /// source here, never glyph geometry; labels that fall outside the current
        /// viewport are skipped rather than clipped. Called by the scene label seam
        /// after the layer's own geometry, so labels sit above it.
        /// </summary>
        public void DrawSceneText(Visualization.Rendering.IRenderContext ctx,
            SceneLabelBridge.Projector project)
        {
            if (!IsLabeled)
                return;
            SceneLabelBridge.DrawLabels(ctx, project, _toViewer, m_label_list);
        }

        /// <summary>
        /// Content identity of the rendered label set. `GenerateLabels` clears and
        /// rebuilds the list every native refresh, so instance identity rebakes on
        /// every change; this digest is the suite's digest-first invalidation
        /// (spec §6.3) over everything that can change the baked text, colors,
        /// metrics, or positions — text, positions, offsets, angles, visibility,
        /// label style instance, and the show text/symbol flags.
        /// </summary>
        private int LabelDigest()
        {
            if (m_label_list == null)
                return 0;
            int hash = 17;
            foreach (TextLabel label in m_label_list)
            {
                if (label == null)
                {
                    // A null entry still shifts the hash, so the positions of later labels count.
                    hash *= 31;
                    continue;
                }
                // Multiplication by 31 wraps silently in the default unchecked context, which is
                // acceptable for a digest.
                hash = hash * 31 + (label.Text?.GetHashCode() ?? 0);
                if (label.Position != null)
                {
                    hash = hash * 31 + label.Position.X.GetHashCode();
                    hash = hash * 31 + label.Position.Y.GetHashCode();
                }
                // Offsets are included because collision nudging changes them without touching
                // text or position.
                hash = hash * 31 + label.Offset.GetHashCode();
                hash = hash * 31 + label.Angle.GetHashCode();
                hash = hash * 31 + (label.Visible ? 1 : 0);
                hash = hash * 31 + (label.ShowText ? 2 : 0);
                hash = hash * 31 + (label.ShowSymbol ? 4 : 0);
                // The style counts by instance identity only. Swapping in a new style rebakes, but
                // editing an existing style in place does not change the digest.
                hash = hash * 31 + (label.Style == null ? 0 : RuntimeHelpers.GetHashCode(label.Style));
            }
            return hash;
        }

        /// <summary>
        /// Publishes this boundary condition set as model-3D meshes. A boundary condition is
        /// a set of cells - a point source, a reported flow branch, an open-water elevation,
        /// and so on - each with its own element-type shading pen. Each group keeps its own
        /// pen; the geometry is rebuilt only when the repository, the display settings, or
        /// the vertical placement change.
        /// </summary>
        public override bool DrawScene(Visualization.Rendering.IRenderContext ctx,
            in Visualization.Rendering.SceneState state,
            Visualization.Rendering.IViewport view)
        {
            if (!m_visible)
                return false;
            UpdateTransformations(m_viewer);
            var grid = SyncSceneShapes();
            if (grid == null)
                return false;
            SceneLayerBridge.Render(ctx, in state, grid, view);
            return true;
        }

        /// <summary>
        /// Builds the layer's scene shapes: a symbol at each boundary cell and a line between
        /// paired cells, baked on the generic <see cref="Visualization.Layers.ShapeSetLayer"/>.
        /// The shapes are rebuilt only when the stamp over the repository, the visible types,
        /// the vertical placement, the layer pen, the projection and the per-group display changes.
        /// Returns null when there is nothing to draw.
        /// </summary>
        protected ShapeSetLayer SyncSceneShapes()
        {
            var repository = m_model?.BoundaryConditionRepository;
            if (repository == null)
                return null;
            // GroupDisplayDigest covers the per-group display map; the remaining inputs below are
            // the layer-wide settings, which flow into every group's poly pens and label styles.
            var stamp = ((object)repository.BcGroupLevel, repository.BcGroupLevel?.Count ?? 0,
                (object)repository.BcGroupPointSource, repository.BcGroupPointSource?.Count ?? 0,
                (object)repository.BcGroupWR, repository.BcGroupWR?.Count ?? 0,
                (object)repository.BcGroupStruct, repository.BcGroupStruct?.Count ?? 0,
                (object)repository.BcGroupJet, repository.BcGroupJet?.Count ?? 0,
                (int)m_visibleBcTypes, m_isBottom, m_offset, m_line.Color.ToArgb(),
                m_line.Width, (object)_toViewer, GroupDisplayDigest());
            // Value-tuple equality compares each list by reference and by count, so a list swapped
            // for a new instance or grown or shrunk in place forces a rebake. Edits to the cells
            // of an existing group at the same count are not covered by this stamp. _toViewer is
            // also compared by reference, so a new projection object rebakes even if its contents
            // are the same.
            if (!stamp.Equals(m_sceneStamp))
            {
                // Created once; the lambda reads _toViewer on each call, so a later projection
                // change needs no new transform.
                m_sceneToView ??= new ProjNetTransform2D(() => _toViewer);
                var shapes = new List<ShapeSetLayer.Shape>();
                // Geographic sizing also needs a viewer; BakeSymbols checks that separately.
                bool geographic = m_model?.JsonInputData != null &&
                    m_model.JsonInputData.CoordinateSystems.Horizontal.Option
                        == CoordSysOpt.Geographic;
                // Each group bakes with the pen its own settings resolve to - the layer-wide
                // color/width unless the group overrides either - and is skipped when the group
                // is hidden.
                if (m_visibleBcTypes.HasFlag(BcLayerType.OpenBC) && repository.BcGroupLevel != null)
                {
                    int ordinal = -1;
                    foreach (var group in repository.BcGroupLevel)
                    {
                        // Advance the ordinal whether or not the group is drawn, so hidden groups
                        // keep later groups' indices aligned with GetGroupDisplay.
                        int index = ++ordinal;
                        if (!ScenePen(BcLayerType.OpenBC, index, out var display, out var symbolPen, out var linePen, out var symbolsVisible))
                            continue;
                        // A face outside the four listed directions falls back to the default
                        // symbol style.
                        BakeSymbols(shapes, group.Cells,
                            group.Options.Face switch
                            {
                                FaceType.East => SymbolStyle.East,
                                FaceType.West => SymbolStyle.West,
                                FaceType.North => SymbolStyle.North,
                                FaceType.South => SymbolStyle.South,
                                _ => default(SymbolStyle),
                            },
                            c => (c.Options.column_idx, c.Options.row_idx),
                            symbolsVisible,
                            symbolPen,
                            geographic,
                            scale: display.SymbolScale);
                    }
                }

                if (m_visibleBcTypes.HasFlag(BcLayerType.PointSource) && repository.BcGroupPointSource != null)
                {
                    int ordinal = -1;
                    foreach (var group in repository.BcGroupPointSource)
                    {
                        if (!ScenePen(BcLayerType.PointSource, ++ordinal, out var display, out var symbolPen, out var linePen, out var symbolsVisible))
                            continue;
                        BakeSymbols(shapes, group.Cells, SymbolStyle.Circle,
                            c => (c.Options.column_idx, c.Options.row_idx),
                            symbolsVisible,
                            symbolPen,
                            geographic,
                            scale: display.SymbolScale);
                    }
                }

                if (m_visibleBcTypes.HasFlag(BcLayerType.WithdrawalReturn) && repository.BcGroupWR != null)
                {
                    int ordinal = -1;
                    foreach (var group in repository.BcGroupWR)
                    {
                        if (!ScenePen(BcLayerType.WithdrawalReturn, ++ordinal, out var display, out var symbolPen, out var linePen, out var symbolsVisible))
                            continue;
                        // The withdrawal end gets ExchangeMax and the return end ExchangeMin, with
                        // a line from withdrawal to return.
                        BakeSymbols(shapes, group.Cells, SymbolStyle.WithdrawalW,
                            c => (c.Options.Withdrawal.column_idx, c.Options.Withdrawal.row_idx),
                            symbolsVisible,
                            symbolPen,
                            geographic,
                            scale: display.SymbolScale);
                        BakeSymbols(shapes, group.Cells, SymbolStyle.ReturnR,
                            c => (c.Options.Return.column_idx, c.Options.Return.row_idx),
                            symbolsVisible,
                            symbolPen,
                            geographic,
                            scale: display.SymbolScale);
                        BakeLines(shapes, group.Cells,
                            c => (c.Options.Withdrawal.column_idx, c.Options.Withdrawal.row_idx),
                            c => (c.Options.Return.column_idx, c.Options.Return.row_idx),
                            linePen);
                    }
                }

                if (m_visibleBcTypes.HasFlag(BcLayerType.Structure) && repository.BcGroupStruct != null)
                {
                    int ordinal = -1;
                    foreach (var group in repository.BcGroupStruct)
                    {
                        if (!ScenePen(BcLayerType.Structure, ++ordinal, out var display, out var symbolPen, out var linePen, out var symbolsVisible))
                            continue;
                        BakeSymbols(shapes, group.Cells, SymbolStyle.Structure,
                            c => (c.Options.column_idx, c.Options.row_idx),
                            symbolsVisible,
                            symbolPen,
                            geographic,
                            scale: display.SymbolScale);
                        // A structure's line runs from its own cell to the downstream cell.
                        BakeLines(shapes, group.Cells,
                            c => (c.Options.column_idx, c.Options.row_idx),
                            c => (c.Options.Downstream.Column, c.Options.Downstream.Row),
                            linePen);
                    }
                }

                if (m_visibleBcTypes.HasFlag(BcLayerType.JetPlume) && repository.BcGroupJet != null)
                {
                    int ordinal = -1;
                    foreach (var group in repository.BcGroupJet)
                    {
                        if (!ScenePen(BcLayerType.JetPlume, ++ordinal, out var display, out var symbolPen, out var linePen, out var symbolsVisible))
                            continue;
                        BakeSymbols(shapes, group.Cells, SymbolStyle.JetPlume,
                            c => (c.Options.column_idx, c.Options.row_idx),
                            symbolsVisible,
                            symbolPen,
                            geographic,
                            scale: display.SymbolScale);
                        // A jet's line runs from its withdrawal cell to the jet cell, the reverse
                        // order of the other paired types.
                        BakeLines(shapes, group.Cells,
                            c => (c.Options.Withdrawal.Column, c.Options.Withdrawal.Row),
                            c => (c.Options.column_idx, c.Options.row_idx),
                            linePen);
                    }
                }

                // The scene layer is created once and refilled. The stamp is stored only after the
                // shapes are set, so a failure partway leaves the old stamp and the next call
                // retries.
                m_sceneLayer ??= new ShapeSetLayer { Name = "Boundary3D" };
                m_sceneLayer.SetShapes(shapes);
                m_sceneStamp = stamp;
            }

            // An existing layer with no shapes is reported as nothing to draw.
            return (m_sceneLayer?.Shapes.Count ?? 0) > 0 ? m_sceneLayer : null;
        }

        /// <summary>
        /// Resolves one group's display: whether it draws at all, and the line pen its geometry
        /// bakes with. The symbol pen overrides the line pen's dash because symbols scale with
        /// depth and must stay solid.
        /// </summary>
        private bool ScenePen(BcLayerType type, int ordinal, out BcGroupDisplay display, out PenStyle symbolPen, out PenStyle linePen, out bool symbolsVisible)
        {
            display = GetGroupDisplay(type, ordinal);
            if (!display.Visible)
            {
                symbolPen = default;
                linePen = default;
                symbolsVisible = false;
                return false;
            }
            var pen = display.ResolvePen(m_line);
            linePen = MapLayerBridge.ToPenStyle(pen);
            symbolPen = linePen;
            // Symbols are always drawn solid; only the line geometry keeps the group's dash.
            symbolPen = symbolPen with { Dash = LineDash.Solid };
            // The per-group symbol toggle gates each point marker; line geometry and labels are
            // untouched. A fully transparent pen also hides the symbols.
            symbolsVisible = display.ShowSymbol && pen.Color != Color.Transparent;
            return true;
        }

        /// <summary>
        /// Bakes one symbol at each placed cell, sized to half the cell radius and scaled by the
        /// group's symbol scale. Geographic layers with a viewer take the glyph's metric radius
        /// from <see cref="Mapping.Cartography.Radius"/>. Cells carry no explicit placement,
        /// so they resolve through the model grid center.
        /// </summary>
        private void BakeSymbols<TCell>(List<ShapeSetLayer.Shape> shapes, List<TCell> cells,
            SymbolStyle style,
            Func<TCell, (int column, int row)?> getCellPosition,
            bool symbolsVisible,
            PenStyle pen, bool geographic, float scale = 1f)
        {
            if (!symbolsVisible || cells == null)
                return;
            foreach (var cell in cells)
            {
                var position = getCellPosition.Invoke(cell);
                if (position == null)
                    continue;
                // Cells whose column/row do not resolve to a grid cell are skipped rather than
                // failing the bake.
                var gridCell = m_model.Grid.Cell(position.Value.column, position.Value.row);
                if (gridCell == null)
                    continue;
                Point3D center = gridCell.Center(m_isBottom, m_offset);
                // The symbol size works out to scale × 0.5 × half the cell radius. For a radius of
                // 100 and a scale of 2, that is 2 × 0.5 × 50 = 50 in the non-geographic case.
                float radius = 0.5f * (float)gridCell.Radius(null);
                // Without a viewer, a geographic model falls back to the raw grid radius.
                double metric = geographic && m_viewer != null
                    ? Common.Mapping.Cartography.Radius(center, radius, true)
                    : radius;
                SymbolGlyphBridge.Bake(shapes, style,
                    center.X, center.Y, center.Z,
                    scale * 0.5f * (float)metric, pen,
                    m_sceneToView);
            }
        }

        /// <summary>Bakes a straight line between two placed cells' centers.</summary>
        private void BakeLines<TCell>(List<ShapeSetLayer.Shape> shapes, List<TCell> cells,
            Func<TCell, (int column, int row)?> getFromCell,
            Func<TCell, (int column, int row)?> getToCell,
            PenStyle pen)
        {
            if (cells == null)
                return;
            foreach (var cell in cells)
            {
                var from = getFromCell.Invoke(cell);
                var to = getToCell.Invoke(cell);
                // A pair is skipped if either end is unset or off the grid.
                if (from == null || to == null)
                    continue;
                var fromCell = m_model.Grid.Cell(from.Value.column, from.Value.row);
                var toCell = m_model.Grid.Cell(to.Value.column, to.Value.row);
                if (fromCell == null || toCell == null)
                    continue;
                var a = fromCell.Center(m_isBottom, m_offset);
                var b = toCell.Center(m_isBottom, m_offset);
                // Line ends take X and Y from the cell's Xc/Yc, while Z comes from Center, so the
                // line follows the bottom/offset placement vertically.
                var p1 = ToSceneView(fromCell.Xc, fromCell.Yc, a.Z);
                var p2 = ToSceneView(toCell.Xc, toCell.Yc, b.Z);
                shapes.Add(new ShapeSetLayer.Stroke(new[] { p1, p2 }, pen));
            }
        }

        private Vector3d ToSceneView(double x, double y, double z)
        {
            // With no transform, the coordinates pass through unchanged.
            m_sceneToView?.Transform(x, y, out x, out y);
            return new Vector3d(x, y, z);
        }


        public override object GetGridCellAtPoint(Point3D point, float tolerance)
        {
            object obj = base.GetGridCellAtPoint(point, tolerance);
            // Labels are hit-tested only when the base layer finds nothing, so grid cells take
            // precedence.
            if (obj == null && m_label_list != null && IsLabeled)
                return m_label_list.GetObjectAtPoint(point, tolerance);
            return obj;
        }
        /// <summary>
        /// Method to identify boundary condition at cell location
        /// </summary>
        /// <param name="col">Column Index</param>
        /// <param name="row">Row Index</param>
        /// <returns>Boundary Condition</returns>
        public object GetElementAtCell(int col, int row)
        {
            // The first match wins, searching open boundaries, point sources, withdrawal/return,
            // structures and jets in that order, which differs from GroupTypeOrder. Paired types
            // match on either end.
            foreach (EVRALIX.EFDC.BoundaryConditions.OpenBcGroup group in m_model.BoundaryConditionRepository.BcGroupLevel ?? Enumerable.Empty<BoundaryGroupBase>())
            {
                foreach (EVRALIX.EFDC.BoundaryConditions.BcLevelCell cell in group.Cells)
                {
                    if (cell.Options.column_idx == col && cell.Options.row_idx == row)
                    {
                        return cell;
                    }
                }
            }

            foreach (EVRALIX.EFDC.BoundaryConditions.PointSourceBcGroup group in m_model.BoundaryConditionRepository.BcGroupPointSource ?? Enumerable.Empty<BoundaryGroupBase>())
            {
                foreach (EVRALIX.EFDC.BoundaryConditions.BcPtSrcCell cell in group.Cells)
                {
                    if (cell.Options.column_idx == col && cell.Options.row_idx == row)
                    {
                        return cell;
                    }
                }
            }

            foreach (EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnBcGroup group in m_model.BoundaryConditionRepository.BcGroupWR ?? Enumerable.Empty<BoundaryGroupBase>())
            {
                foreach (EVRALIX.EFDC.BoundaryConditions.BcWRPair cell in group.Cells)
                {
                    if ((cell.Options.Withdrawal.column_idx == col && cell.Options.Withdrawal.row_idx == row) ||
                        (cell.Options.Return.column_idx == col && cell.Options.Return.row_idx == row))
                    {
                        return cell;
                    }
                }
            }


            foreach (EVRALIX.EFDC.BoundaryConditions.StructureBcGroup group in m_model.BoundaryConditionRepository.BcGroupStruct ?? Enumerable.Empty<BoundaryGroupBase>())
            {
                foreach (EVRALIX.EFDC.BoundaryConditions.BcStructCell cell in group.Cells)
                {
                    if ((cell.Options.column_idx == col && cell.Options.row_idx == row) ||
                        (cell.Options.Downstream.Column == col && cell.Options.Downstream.Row == row))
                    {
                        return cell;
                    }
                }
            }

            foreach (EVRALIX.EFDC.BoundaryConditions.JetPlumeBcGroup group in m_model.BoundaryConditionRepository.BcGroupJet ?? Enumerable.Empty<BoundaryGroupBase>())
            {
                foreach (EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell cell in group.Cells)
                {
                    if ((cell.Options.column_idx == col && cell.Options.row_idx == row) ||
                        (cell.Options.Withdrawal.Column == col && cell.Options.Withdrawal.Row == row))
                    {
                        return cell;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Method to initialize context menu
        /// </summary>
        /// <returns></returns>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            if (!m_isView3D)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, ModifyDataClick));
            m_menu.Items.Add(new ToolStripMenuItem("Export ...", null, ExportBoundaryClick));
            if (m_label_list != null)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Export Label Settings...", null, SaveLabelSettingsClick));
            }
            m_menu.Items.Add(new ToolStripMenuItem("Load Label Settings...", null, LoadLabelSettingsClick));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }

        /// <summary>
        /// Click Event to edit the layer properties, then refresh the layer manager
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            LayerSettingsEditor.Current.EditProperties(this, Manager.Parent);
            m_manager.RefreshData(null);
            OnPropertiesChanged(sender, e);
        }

        /// <summary>
        /// Click Event to export all instances of boundaries to a file based on user input name
        /// </summary>
        public void ExportBoundaryClick(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "Data Files (*.dat)|*.dat|Land Boundary (*.ldb)|*.ldb|P2D Files (*.p2d)|*.p2d";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (saveFileDialog1.ShowDialog((IWin32Window)Manager.Parent) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog1.FileName));
                    Cursor.Current = Cursors.WaitCursor;
                    string newFileName = Path.ChangeExtension(saveFileDialog1.FileName,
                        saveFileDialog1.FilterIndex == 1 ? ".dat" : saveFileDialog1.FilterIndex == 2 ? ".ldb" : ".p2d");
                    ExportBoundary(newFileName, saveFileDialog1.FilterIndex);
                    Cursor.Current = Cursors.Default;
                }

            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Method to export boundaries to a file
        /// </summary>
        /// <param name="fileName">File Name</param>
        /// <param name="FilterIndex">1 = dat, 2 = ldb, otherwise p2d</param>
        public void ExportBoundary(string fileName, int FilterIndex)
        {
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    // Only the dat and ldb formats get the header line; p2d starts with the
                    // projection and zone lines.
                    if (FilterIndex == 2 || FilterIndex == 1) // ldb and . dat
                    {
                        fo.WriteLine("* Boundary Locations exported on {0}", DateTime.Now.ToString(StringConstants.FormatDateTime));
                    }

                    if (_coordSys != null)
                        fo.WriteLine("*Projection={0}", _coordSys.WKT);
                    fo.WriteLine("$ UTMZone: {0}", m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                    if (FilterIndex == 2) // ldb
                    {
                        // The write order matches GroupTypeOrder and the label order.
                        WriteBoundariesLDB(fo, m_model.BoundaryConditionRepository.BcGroupPointSource);
                        WriteBoundariesLDB(fo, m_model.BoundaryConditionRepository.BcGroupLevel);
                        WriteBoundariesLDB(fo, m_model.BoundaryConditionRepository.BcGroupWR);
                        WriteBoundariesLDB(fo, m_model.BoundaryConditionRepository.BcGroupStruct);
                        WriteBoundariesLDB(fo, m_model.BoundaryConditionRepository.BcGroupJet);
                    }
                    else //.dat , p2d format
                    {
                        bool isName = FilterIndex == 1 ? true : false;
                        WriteBoundariesDat(fo, m_model.BoundaryConditionRepository.BcGroupPointSource, isName);
                        WriteBoundariesDat(fo, m_model.BoundaryConditionRepository.BcGroupLevel, isName);
                        WriteBoundariesDat(fo, m_model.BoundaryConditionRepository.BcGroupWR, isName);
                        WriteBoundariesDat(fo, m_model.BoundaryConditionRepository.BcGroupStruct, isName);
                        WriteBoundariesDat(fo, m_model.BoundaryConditionRepository.BcGroupJet, isName);
                    }
                }
            }
            catch (Exception err)
            {
                CommonLib.ShowReadWriteFileError(fileName, err, true);
            }
        }

        /// <summary>
        /// Writes the wq bc list group information
        /// </summary>
        /// <param name="fo">Stream writer</param>
        public void WriteBoundariesDat(StreamWriter fo, IEnumerable<EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase> boundaries, bool isName = false)
        {
            foreach (BoundaryGroupBase boundary in boundaries ?? Enumerable.Empty<BoundaryGroupBase>())
            {
                boundary.WriteBoundaries(fo, boundary.Name, isName);
            }
        }

        /// <summary>
        /// Writes ldb format based
        /// </summary>
        /// <param name="fo"></param>
        /// <param name="boundaries"></param>
        public void WriteBoundariesLDB(StreamWriter fo, IEnumerable<EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase> boundaries)
        {
            foreach (BoundaryGroupBase boundary in boundaries ?? Enumerable.Empty<BoundaryGroupBase>())
            {
                boundary.WriteBoundariesLDB(fo, boundary.Name);
            }
        }

        /// <summary>
        /// Click Event to save label settings
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        public void SaveLabelSettingsClick(object sender, EventArgs e)
        {
            // Export needs a generated list; the menu item is only added when one exists.
            if (m_label_list == null)
                return;
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "Label Files|*.lbl|All Files|*.*";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (saveFileDialog1.ShowDialog((IWin32Window)Manager.Parent) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog1.FileName));
                    using (StreamWriter fo = new StreamWriter(saveFileDialog1.FileName))
                    {
                        string section = "Labels";
                        fo.WriteLine("[{0}]", section);
                        fo.WriteLine("ID={0}", ID);
                        fo.WriteLine("Name={0}", Name + " Labels");
                        if (CoordSys != null)
                            fo.WriteLine("Projection={0}", CoordSys.WKT);
                        fo.WriteLine("Shading={0}", (int)m_shading);
                        fo.WriteLine("Type={0}", (int)m_type);
                        fo.WriteLine("Active={0}", m_active);
                        fo.WriteLine("Editable={0}", IsEditable);
                        fo.WriteLine("Labeled={0}", m_labeled);
                        fo.WriteLine("Legend={0}", m_legend);
                        fo.WriteLine("Marker={0}", m_showmarker);
                        fo.WriteLine("ShowLine={0}", m_showline);
                        fo.WriteLine("Selectable={0}", IsSelectable);
                        fo.WriteLine("Selected={0}", m_selected);
                        fo.WriteLine("Smooth={0}", m_smooth);
                        fo.WriteLine("Visible={0}", m_visible);
                        fo.WriteLine("FileName={0}", m_fileName);
                        fo.WriteLine("Size={0}", m_size);
                        fo.WriteLine("LabelFormat={0}", m_label_format);
                        m_label_list.WriteIniFile(fo, section, "Labels");
                    }
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Click Event to Load label settings
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        public void LoadLabelSettingsClick(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = "Label Files|*.lbl|All Files|*.*";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (openFileDialog1.ShowDialog((IWin32Window)Manager.Parent) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog1.FileName));
                    // An empty list is ensured so ApplySavedLabelSettings does not return early.
                    m_label_list = m_label_list ?? new LabelList();
                    using (IniFile fi = new IniFile(openFileDialog1.FileName))
                    {
                        ApplySavedLabelSettings(fi, "Labels", "Labels");
                    }
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Method to write the initialization file information
        /// </summary>
        /// <param name="fo">Stream writer reference</param>
        /// <param name="section">INI file section name</param>
        public override void WriteIniFile(StreamWriter fo, string section)
        {
            base.WriteIniFile(fo, section);
            WriteGroupDisplay(fo, section);
            // The per-group display is written under the BcGroup.* keys above; the layer-wide
            // label set follows for lists of up to 200 labels.
            if (m_label_list.Count <= 200)
                m_label_list.WriteIniFile(fo, section, "Labels");
        }

        /// <summary>
        /// Method to Save Settings in INI file
        /// </summary>
        /// <param name="fi">IniFile Object</param>
        /// <param name="section">Section Name</param>
        public override void WriteIniFile(IniFile fi, string section)
        {
            base.WriteIniFile(fi, section);
            WriteGroupDisplay(fi, section);
            // See the StreamWriter overload.
            if (m_label_list.Count <= 200)
                m_label_list.WriteIniFile(fi, section, "Labels");
        }

        /// <summary>
        /// Method to Create a layer from an INI file
        /// </summary>
        /// <param name="fi">IniFile Object</param>
        /// <param name="section">Section Name</param>
        public override void ReadIniFile(IniFile fi, string section)
        {
            base.ReadIniFile(fi, section);
            // The group display must be restored before ApplySavedLabelSettings, because that
            // method regenerates the labels and AddToLabels applies each group's display as it
            // builds them.
            ReadGroupDisplay(fi, section);
            // The per-group display is restored first; the saved layer-wide label settings are
            // then applied on top of labels regenerated from the repository.
            if (m_label_list.Count <= 200)
                ApplySavedLabelSettings(fi, section, "Labels");
            ReDraw();
        }

        /// <summary>
        /// This sets the order for FindLabelDisplay and the saved group keys. The keys name the
        /// type, so reordering the array does not invalidate files already saved.
        /// </summary>
        public static readonly BcLayerType[] GroupTypeOrder =
        {
            BcLayerType.PointSource, BcLayerType.OpenBC, BcLayerType.WithdrawalReturn,
            BcLayerType.Structure, BcLayerType.JetPlume,
        };

        /// <summary>
        /// Saved keys: BcGroup.&lt;Type&gt;.Count holds the count of groups of that type when the
        /// settings were written, and each group that has display settings is written under
        /// BcGroup.&lt;Type&gt;.&lt;Number&gt;. Numbers are 1-based.
        /// </summary>
        private static string GroupPrefix(BcLayerType type, int ordinal) => $"BcGroup.{type}.{ordinal + 1}";

        private static string GroupCountKey(BcLayerType type) => $"BcGroup.{type}.Count";

        private void WriteGroupDisplay(StreamWriter fo, string section)
        {
            foreach (var type in GroupTypeOrder)
            {
                int count = GetGroups(type).Count;
                fo.WriteLine(GroupCountKey(type) + "={0}", count);
                for (int i = 0; i < count; i++)
                {
                    // TryGetValue is used so that writing never creates display entries. Only
                    // non-default settings are written, and the count is written even when no
                    // group has settings.
                    if (m_groupDisplay.TryGetValue((type, i), out var display) && !display.IsDefault)
                        display.WriteIniFile(fo, section, GroupPrefix(type, i));
                }
            }
        }

        private void WriteGroupDisplay(IniFile fi, string section)
        {
            foreach (var type in GroupTypeOrder)
            {
                int count = GetGroups(type).Count;
                fi.WriteInteger(section, GroupCountKey(type), count);
                for (int i = 0; i < count; i++)
                {
                    if (m_groupDisplay.TryGetValue((type, i), out var display) && !display.IsDefault)
                        display.WriteIniFile(fi, section, GroupPrefix(type, i));
                }
            }
        }

        private void ReadGroupDisplay(IniFile fi, string section)
        {
            // Clearing first means a group that has no saved settings returns to the layer-wide
            // settings, instead of keeping what it had before the read.
            m_groupDisplay.Clear();
            foreach (var type in GroupTypeOrder)
            {
                int current = GetGroups(type).Count;
                // A missing count key reads as 0, so a file without group keys restores no
                // per-group display for that type.
                int recorded = fi.ReadInteger(section, GroupCountKey(type), 0);
                // Groups added since the settings were saved fall back to defaults, and settings
                // for groups since removed are dropped. With 5 recorded and 3 current groups, only
                // ordinals 0 to 2 are read.
                int count = Math.Min(current, recorded);
                for (int i = 0; i < count; i++)
                {
                    var display = new BcGroupDisplay();
                    display.ReadIniFile(fi, section, GroupPrefix(type, i));
                    // Default settings are not stored, matching what the writers skip.
                    if (!display.IsDefault)
                        m_groupDisplay[(type, i)] = display;
                }
            }
        }

        /// <summary>
        /// Applies settings from an INI section onto the labels currently generated in m_label_list.
        /// Keeps label identity stable (label.Tag, m_label_list ordering) instead of replacing the
        /// list wholesale, which leaves Tag references dangling and silently breaks position updates.
        /// </summary>
        private void ApplySavedLabelSettings(IniFile fi, string section, string prefix)
        {
            if (m_label_list == null)
                return;

            // Regenerate from the repository before applying saved values, regardless of the
            // current label state.
            if (m_model?.BoundaryConditionRepository != null)
                GenerateLabels();

            if (m_label_list.Count == 0)
            {
                // Nothing to update positionally - just load the saved settings if any exist.
                m_label_list.ReadIniFile(fi, section, prefix);
                return;
            }

            var saved = new LabelList();
            saved.ReadIniFile(fi, section, prefix);
            if (saved.Count == 0)
                return;

            // The saved style replaces the layer-wide style before the per-label properties are
            // applied.
            m_label_list.Style = saved.Style;
            // Labels are paired by position only; the extras on either side are left alone. With 8
            // generated and 5 saved labels, only the first 5 are updated.
            int n = Math.Min(m_label_list.Count, saved.Count);
            for (int i = 0; i < n; i++)
            {
                var target = m_label_list[i];
                var src = saved[i];
                if (target == null || src == null)
                    continue;
                target.UpdateProperties(src, true);
                // Reassign the parent so the label refers to the live list, not the temporary one
                // it was read alongside.
                target.Parent = m_label_list;
            }

            // Label collision offsets depend on the current label set (which match the repository,
            // not the saved INI), so recompute after applying imported settings.
            ApplyCollisionOffsets();
        }
    }
}
