/*
 * Turns the drifter data into drawable shapes for the 2D map and for the 3D scene. For the map,
 * SyncNative rebuilds the backdrop mesh and domain outline only after m_bgBaked has been cleared.
 * It rebuilds the drifter shapes on every call: seed symbols per group first, then exit and
 * current symbols with their tracks. For the 3D scene, SyncSceneShapes caches one shape layer
 * keyed on m_sceneDataVersion and the projection, and packs the particles into a single Sprites
 * shape ahead of the track strokes. Both paths use GetDrifterSnapshots to pick the track slot and
 * set each drifter's current or exit flags, and the SetColorBy family to place a position on the
 * color ramp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using OpenTK.Mathematics;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using SymbolStyle = EVRALIX.Visualization.Styles.SymbolStyle;
using SymbolShape = EVRALIX.Visualization.Styles.SymbolShape;

namespace EVRALIX.EFDC
{
    // Native 2D and 3D drawing of the LPT particles and tracks.
    public partial class LPTLayer
    {
        #region Native 2D rendering

        /// <summary>
        /// The map layers this LPT draws, bottom-up: the domain backdrop (BGMesh), the
        /// model-domain outline (BGOutline), then the drifter tracks (DrifterShapes).
        /// </summary>
        public override IReadOnlyList<MapLayer> NativeLayers => m_nativeLayers ??
            (m_nativeLayers = new MapLayer[] { BGMesh, BGOutline, DrifterShapes });

        /// <summary>
        /// The LPT domain backdrop, surfaced as a <see cref="MeshLayer"/>.
        /// </summary>
        public MeshLayer BGMesh => m_bgMesh ?? (m_bgMesh = new MeshLayer { Name = "LPT BG" });

        /// <summary>The model-domain outline drawn above the backdrop fill but beneath the
        /// drifters. Repopulated by <see cref="SyncBGDomain" />.</summary>
        public ShapeSetLayer BGOutline => m_bgShapes ?? (m_bgShapes = new ShapeSetLayer { Name = "LPT BG outline" });

        /// <summary>The particle tracks/symbols, baked into a <see cref="ShapeSetLayer"/> of typed
        /// shapes. Repopulated by <see cref="SyncDrifterShapes"/>.</summary>
        public ShapeSetLayer DrifterShapes => m_drifterShapes ?? (m_drifterShapes = new ShapeSetLayer { Name = "LPT drifters" });

        /// <summary>
        /// Counts the backdrop rebuilds; only SyncNative increments it, once for each pass that
        /// found m_bgBaked cleared.
        /// </summary>
        public int BGBakes { get; private set; }

        /// <summary>Marks the background for a re-bake.</summary>
        public override void ClearDisplayList() => ReDrawBG();

        /// <summary>
        /// Only clears the flag; the mesh and outline are rebuilt on the next SyncNative call that
        /// finds the layer visible with a viewer.
        /// </summary>
        private void ReDrawBG()
        {
            m_bgBaked = false;
        }

        /// <summary>Updates the viewer transformations, rebakes the backdrop and outline when
        /// ReDrawBG has marked them stale (counted in BGBakes), then the drifters of the current
        /// time; all three are shown only while the layer is visible and a viewer is present.</summary>
        public override void SyncNative(Viewer viewer)
        {
            // The backdrop, outline and drifter layers share one visibility. When hidden, the
            // method returns before any bake, so a pending backdrop rebuild waits until the layer
            // is shown again.
            bool want = m_visible && viewer != null;
            BGMesh.Visible = BGOutline.Visible = DrifterShapes.Visible = want;
            if (!want) return;

            // Runs before any bake so that _toViewer, which ToView and both ProjNetTransform2D
            // lambdas read, already holds the current projection.
            UpdateTransformations(viewer);
            if (!m_bgBaked)
            {
                // The flag is set only after SyncBGDomain returns, so an exception inside it
                // leaves m_bgBaked false and the next call tries the rebuild again.
                SyncBGDomain();
                m_bgBaked = true;
                BGBakes++;
            }
            SyncDrifterShapes(viewer);
        }

        /// <summary>
        /// Make <see cref="BGMesh"/> and <see cref="BGOutline"/> match the current domain: the grid
        /// painted in <see cref="BGColor"/>, with the domain outline above it.
        /// </summary>
        protected (MeshLayer, ShapeSetLayer) SyncBGDomain()
        {
            // Created here as well as in the property getters, with the same names, so a direct
            // call works before any property has been read.
            if (m_bgMesh == null) m_bgMesh = new MeshLayer { Name = "LPT BG" };
            if (m_bgShapes == null) m_bgShapes = new ShapeSetLayer { Name = "LPT BG outline" };

            // A missing model, grid or cell list, or an empty cell list, takes the else branch,
            // which empties the mesh instead of showing a stale grid.
            var grid = m_model?.Grid;
            if (grid?.Cells != null && grid.Cells.Count > 0)
            {
                // A flat, value-free mesh painted in BGColor.
                m_bgSource = new EfdcGridMeshSource(grid, new float[grid.Cells.Count], null, false, EfdcGridMeshSource.MeshTriangulation.PerCellFan, 0f);
                // Built once and reused. The lambda reads _toViewer on each call, so a changed
                // projection takes effect without rebuilding the transform.
                if (m_bgToWorld == null) m_bgToWorld = new ProjNetTransform2D(() => _toViewer);
                // The color function ignores the cell value and returns BGColor, which paints
                // every cell the same flat color.
                m_bgMesh.SetSource(m_bgSource, _ => BGColor);
                m_bgMesh.RefreshFromSource(m_bgToWorld);
            }
            else
            {
                // Both the source and the mesh are cleared, so a later RefreshFromSource has
                // nothing to rebuild from.
                m_bgMesh.SetSource(null, null);
                m_bgMesh.SetMesh(null);
            }

            // Domain outline above the fill.
            var strokes = new List<ShapeSetLayer.Shape>();
            if (IsDomain_Outline && m_model != null)
            {
                // The outline pen is converted to a PenStyle, and a copy with alpha forced to 255
                // keeps its color, width and dash but draws the outline fully opaque.
                PenStyle outlineStyle = MapLayerBridge.ToPenStyle(DomainOutLine);
                PenStyle opaque = new PenStyle(Color.FromArgb(255, outlineStyle.Color), outlineStyle.Width, outlineStyle.Dash);
                foreach (Polyline3D outline in m_model.Grid.Outline(null))
                {
                    outline.Style = DomainOutLine;
                    List<Vector3d> loop = new List<Vector3d>();
                    // Each outline vertex is projected to viewer coordinates with z set to 0, so
                    // the outline lies flat on the map plane.
                    foreach (Point3D p in outline.Points) loop.Add(ToView(p.X, p.Y));
                    strokes.Add(new ShapeSetLayer.Stroke(loop.ToArray(), opaque, null));
                }
            }
            // Called even with an empty list, so switching IsDomain_Outline off or losing the
            // model removes the old strokes.
            m_bgShapes.SetShapes(strokes);
            return (m_bgMesh, m_bgShapes);
        }

        protected ShapeSetLayer SyncDrifterShapes(Viewer viewer)
        {
            // Lazily created with the same name as the DrifterShapes getter, so this works even if
            // the property was never read.
            if (m_drifterShapes == null) m_drifterShapes = new ShapeSetLayer { Name = "LPT drifters" };

            List<ShapeSetLayer.Shape> shapes = new List<ShapeSetLayer.Shape>();

            // ReDraw runs when IsRedrawSymbol finds a group with a styled seed or current symbol;
            // with flat point symbols the check returns false at once.
            if (IsRedrawSymbol()) ReDraw();

            // Objects and ParticleCount are reset on every bake. The bake helpers append to them,
            // and SelectDrifters and GetGridCellAtPoint read Objects for picking.
            Objects = new List<object>();
            ParticleCount = 0;

            int i;
            // Anchor point for SetScale. It is declared outside the group loop, so a group that
            // does not set it keeps the previous group's anchor, starting from the default point.
            Point3D grdP = new Point3D();
            SymbolObject symbIC;
            List<DrifterPosition> tmpDrifters;
            // A scratch group object. The seed pass fills it from each stored group through Get,
            // and the symbol pass later replaces it with the stored group itself.
            EEDrifterGroup EEDrifter = new EEDrifterGroup(Model, 0);

            // Draw Initial IP by each group
            if (ShowIP)
            {
                // Groups are numbered from 1 in DrifterPosition.Group, so group i matches list
                // entry i - 1.
                for (i = 1; i <= m_driftergroup.Count; i++)
                {
                    tmpDrifters = Drifters.Where(s => s.Group == i).ToList();
                    EEDrifter.Get(m_driftergroup[i - 1]);
                    if (!EEDrifter.IsVisible) continue;

                    symbIC = EEDrifter.SymbolIC;
                    // Map-unit symbols drawn as styled glyphs are scaled around the seed position
                    // (slot 0) of the group's first drifter. Pixel-sized symbols and flat points
                    // keep the previous anchor.
                    if (!NoSymStyle && tmpDrifters.Count > 0 && !symbIC.IsPixels) grdP = new Point3D(tmpDrifters[0].X[0], tmpDrifters[0].Y[0], (double)tmpDrifters[0].Z[0]);
                    if (viewer != null) symbIC.SetScale(viewer, _toViewer, grdP, NoSymStyle);

                    // Seeds are drawn only when ShowIP is set. This pass runs before the symbol
                    // pass, so the seeds land beneath the exit and current symbols in the shape
                    // list.
                    BakeDriftersIC(shapes, EEDrifter, tmpDrifters, symbIC);
                }
            }

            // Draw Drifters by each group
            for (i = 1; i <= m_driftergroup.Count; i++)
            {
                tmpDrifters = Drifters.Where(s => s.Group == i).ToList();
                EEDrifter = m_driftergroup[i - 1];
                if (!EEDrifter.IsVisible) continue;

                // A zero-width, custom-dash or transparent trace pen turns the track off. The
                // result is written onto the group, where BakeDrifterSymbols reads it through
                // dgroup.ShowTrack.
                if (EEDrifter.DrifterTrace.Width == 0 || EEDrifter.DrifterTrace.DashStyle == DashStyle.Custom || EEDrifter.DrifterTrace.Color == Color.Transparent) EEDrifter.ShowTrack = false;
                else EEDrifter.ShowTrack = true;

                // Color range per group when coloring by release time
                if (LayerOption == Convert.ToInt32(LPTColorBy.byTime))
                {
                    // In time coloring each group gets its own ramp range. With release time the
                    // range is DayStart..DayEnd; otherwise it is elapsed time from 0. For example,
                    // DayStart 10 and DayEnd 15 give 10..15 or 0..5.
                    if (UseTimeRelease)
                    {
                        m_min = (float)EEDrifter.DayStart;
                        m_max = (float)EEDrifter.DayEnd;
                    }
                    else
                    {
                        m_min = 0;
                        m_max = (float)EEDrifter.DayEnd - (float)EEDrifter.DayStart;
                    }

                    // Turns the float.MaxValue/MinValue sentinels into NaN, the same mapping
                    // SetAutoColorRange applies.
                    if (m_min == float.MaxValue) m_min = float.NaN;
                    if (m_max == float.MinValue) m_max = float.NaN;
                    // Pushes the group's range into the ramp before that group's symbols are
                    // baked, so each group is colored against its own limits.
                    SetAutoColorRange();
                }

                // Exit and current symbols and tracks go after all seed shapes, group by group, in
                // list order.
                BakeDrifterSymbols(shapes, viewer, EEDrifter, tmpDrifters);
            }

            // Replace the shapes only after the bake.
            m_drifterShapes.SetShapes(shapes);
            // The layer is given the finished list only after the whole bake, so it never holds a
            // half-built set.
            return m_drifterShapes;
        }

        private void BakeDriftersIC(List<ShapeSetLayer.Shape> shapes, EEDrifterGroup dgroup, List<DrifterPosition> tmpDrifters, SymbolObject symbIC)
        {
            // Sets the symbol's base fill from the group's release time (time coloring) before any
            // per-drifter coloring, and copies it to the outline unless the symbol is outlined.
            SetColorByGroup(symbIC, TimeIdx, dgroup);
            // A zero or negative size draws no seeds, adds nothing to Objects and leaves
            // ParticleCount unchanged.
            if (symbIC.Size <= 0) return;

            // The group color is captured before the per-drifter SetColorBy calls, so the single
            // flat Marks shape below uses this one color for every seed in the group.
            Color ss = symbIC.FillColor;
            List<Vector3d> flat = new List<Vector3d>();

            foreach (DrifterPosition drf in tmpDrifters)
            {
                // Slot 0 is the seed. In elevation coloring SetColorBy uses the cell's bottom
                // elevation for that slot rather than z.
                SetColorBy(symbIC, drf, 0);

                if (NoSymStyle)
                {
                    flat.Add(ToView(drf.X[0], drf.Y[0]));
                }
                else
                {
                    // Styled symbols are baked one glyph per seed at the seed's plan position;
                    // flat points are only collected here.
                    BakeGlyph(shapes, symbIC, drf.X[0], drf.Y[0]);
                }
                Objects.Add(drf);
            }

            // Assigned rather than added, so after the seed pass the value is the seed count of
            // the last visible group processed.
            ParticleCount = tmpDrifters.Count;

            // Flat stamps as one round Marks shape.
            if (NoSymStyle && flat.Count > 0)
            {
                // All flat seeds of the group become one Marks shape of circles with no per-point
                // colors.
                shapes.Add(new ShapeSetLayer.Marks(flat.ToArray(), new SymbolStyle(ss, symbIC.Size, SymbolShape.Circle), null));
            }
        }

        private void BakeDrifterSymbols(List<ShapeSetLayer.Shape> shapes, Viewer viewer, EEDrifterGroup dgroup, List<DrifterPosition> tmpDrifters)
        {
            // Before the first step only seeds are drawn, unless TimeOption 2 (the whole track) is
            // active.
            if (TimeIdx <= 0 && TimeOption != 2) return;

            // Exit pass: drifters already released whose latest slot is marked as exited get the
            // exit symbol and, when tracks are on, their track.
            if (ShowExit)
            {
                SymbolObject symbEx = dgroup.SymbolExit;

                foreach (DrifterPosition drf in tmpDrifters)
                {
                    // Only drifters whose release day is before the current animation time can
                    // have exited; a TimeIdx past the end of Times skips them all.
                    if (Times != null && TimeIdx < Times.Length && Times[TimeIdx] > drf.DayStart)
                    {
                        // GetDrifterSnapshots picks the slot to draw and sets isExitPos/isCurPos
                        // as a side effect, which the next test reads.
                        int j = GetDrifterSnapshots(drf);
                        // A zero X or Y marks an empty slot throughout the bake, so such a
                        // position is never drawn.
                        if (drf.isExitPos && drf.X[j] != 0 && drf.Y[j] != 0)
                        {
                            if (symbEx.Size > 0) BakeSymbol(shapes, viewer, drf, j, dgroup);
                            // TimeOption 0 draws no tracks. An exited drifter needs at least slot
                            // 1 for a track, while the current pass below requires j > 1.
                            if (TimeOption != 0 && dgroup.ShowTrack && j > 0) BakeTrack(shapes, viewer, drf, j, dgroup);
                        }
                    }
                }
            }

            {
                SymbolObject symb = dgroup.Symbol;
                foreach (DrifterPosition drf in tmpDrifters)
                {
                    // Current pass: with TimeOption 2 every drifter is considered; otherwise only
                    // those whose DayStart..DayEnd window contains the current time.
                    if (Times != null && TimeIdx < Times.Length && (TimeOption == 2 || MathHelpers.IsBetween(Times[TimeIdx], drf.DayStart, drf.DayEnd)))
                    {
                        int j = GetDrifterSnapshots(drf);
                        if (TimeOption != 2)
                        {
                            // Outside TimeOption 2 the slot must also lie in a real cell, with L
                            // between 1 and m_lc, and have a nonzero position.
                            if (drf.L[j] <= 0 || drf.L[j] > m_lc || (drf.X[j] == 0 || drf.Y[j] == 0)) continue;
                        }
                        else
                        {
                            if (TimeOption == 2 && drf.X[j] == 0 || drf.Y[j] == 0) continue;
                        }

                        // Exited drifters were handled by the exit pass, so only drifters still in
                        // the water get the current symbol here.
                        if (drf.isCurPos && !drf.isExitPos)
                        {
                            if (symb.Size > 0) BakeSymbol(shapes, viewer, drf, j, dgroup);
                            // A track needs at least two slots before the current one can form a
                            // line.
                            if (TimeOption != 0 && dgroup.ShowTrack && j > 1) BakeTrack(shapes, viewer, drf, j, dgroup);
                        }
                    }
                }
            }
        }

        private void BakeSymbol(List<ShapeSetLayer.Shape> shapes, Viewer viewer, DrifterPosition drf, int j, EEDrifterGroup dgroup)
        {
            // When the group hides symbols, nothing is drawn and the drifter is neither added to
            // Objects nor counted.
            if (!dgroup.ShowSymbol) return;

            // Coloring is applied to the symbol returned by Clone, not to the group's own symbol
            // object, and the exit symbol is used for exited drifters.
            SymbolObject symb = drf.isExitPos ? dgroup.SymbolExit.Clone() : dgroup.Symbol.Clone();
            // Colors the symbol for slot j, so a track position is colored by its own elevation,
            // depth, layer or time.
            SetColorBy(symb, drf, j);

            if (NoSymStyle)
            {
                // Pixel-sized symbols convert Size pixels to map distance and halve the ratio. For
                // example, 10 px spanning 40 map units gives Scale = 40 / 10 * 0.5 = 2. Map-unit
                // symbols use 0.5. The value is also stored on the layer's public Scale.
                if (viewer != null) { Scale = symb.IsPixels ? (float)viewer.Distance(symb.Size, _toViewer) / symb.Size * 0.5f : 0.5f; symb.Scale = Scale; }
                shapes.Add(new ShapeSetLayer.Marks(new[] { ToView(drf.X[j], drf.Y[j]) },
                    new SymbolStyle(symb.FillColor, symb.Size, SymbolShape.Circle), null));
            }
            else
            {
                BakeGlyph(shapes, symb, drf.X[j], drf.Y[j]);
            }

            // Each drawn symbol adds its drifter to Objects and counts one particle.
            Objects.Add(drf);
            ParticleCount++;
        }

        private void BakeTrack(List<ShapeSetLayer.Shape> shapes, Viewer viewer, DrifterPosition drf, int timelength, EEDrifterGroup dgroup)
        {
            Color clr;
            // The track is colored on a clone of the group's current symbol, slot by slot.
            SymbolObject symb = dgroup.Symbol.Clone();
            Polyline3D pline = new Polyline3D();
            List<Vector3d> pts = new List<Vector3d>();
            List<Color> colors = new List<Color>();

            // Symbol tracks draw a point per slot; line tracks also build a named Polyline3D,
            // "ID_" plus the drifter ID plus one, for hit testing.
            if (UseSymbTrack)
            {
                if (NoSymStyle && viewer != null) { Scale = symb.IsPixels ? (float)viewer.Distance(symb.Size, _toViewer) / symb.Size * 0.5f : 0.5f; symb.Scale = Scale; }
            }
            else if (string.IsNullOrWhiteSpace(pline.Name))
            {
                pline.Name = "ID_" + (drf.ID + 1).ToString();
            }

            // Slots run from 1 to the current slot; slot 0, the seed, is never part of a track.
            for (int j = 1; j <= timelength; j++)
            {
                // Slots beyond the array and empty slots are skipped. With a symbol track this
                // leaves gaps; with a line track the next slot's pair is added regardless.
                if (j >= drf.X.Length || drf.X[j] == 0 || drf.Y[j] == 0) continue;
                // A drifter with neither flag set adds nothing, although the loop still runs over
                // every slot.
                if (!drf.isCurPos && !drf.isExitPos) continue;

                // The alpha below grows with the slot when UseOpacity is on, so older positions
                // fade. For example, timelength 10 gives j 5 → 5 * 255 / 10 = 127 and j 10 → 255.
                SetColorBy(symb, drf, j);

                // Opacity
                int ss = UseOpacity ? j * 255 / timelength : 255;

                // Force Track Colors for Layering Options
                if (LayerOption == Convert.ToInt32(LPTColorBy.None) || LayerOption == Convert.ToInt32(LPTColorBy.byGrp))
                    clr = Color.FromArgb(ss, dgroup.DrifterTrace.Color);
                else
                    clr = Color.FromArgb(ss, symb.FillColor);

                // With no color-by option or with group coloring the track uses the trace pen
                // color; otherwise it uses the per-slot ramp color, in either case with the alpha
                // computed above.
                if (UseSymbTrack)
                {
                    if (NoSymStyle)
                    {
                        pts.Add(ToView(drf.X[j], drf.Y[j]));
                        colors.Add(clr);
                    }
                    else
                    {
                        // The glyph takes the track color, and its outline follows unless the
                        // symbol is outlined.
                        symb.FillColor = clr;
                        if (!symb.IsOutline) symb.Outline.Color = symb.FillColor;
                        BakeGlyph(shapes, symb, drf.X[j], drf.Y[j]);
                    }
                    Objects.Add(drf);
                }
                else
                {
                    // The polyline style is rewritten on every slot, so it ends up with the color
                    // of the last drawn slot.
                    pline.Style = new Pen(clr, LineStyle.Width);
                    pts.Add(ToView(drf.X[j], drf.Y[j]));
                    colors.Add(clr);
                    pline.Add(new Point3D(drf.X[j], drf.Y[j], (double)drf.Z[j]));

                    // The following slot is appended too when it is valid, so the point list holds
                    // each position followed by its successor.
                    if (j + 1 < drf.X.Length && drf.X[j + 1] != 0 && drf.Y[j + 1] != 0)
                    {
                        pts.Add(ToView(drf.X[j + 1], drf.Y[j + 1]));
                        colors.Add(clr);
                    }
                }
            }

            // Flat symbol tracks become one Marks shape whose per-point colors carry the fading
            // alpha.
            if (UseSymbTrack && NoSymStyle && pts.Count > 0)
            {
                shapes.Add(new ShapeSetLayer.Marks(pts.ToArray(), new SymbolStyle(symb.FillColor, symb.Size, SymbolShape.Circle), colors.ToArray()));
            }

            if (!UseSymbTrack)
            {
                // A stroke needs at least two points. The polyline is added to Objects even when
                // no stroke was made.
                if (pts.Count >= 2) shapes.Add(new ShapeSetLayer.Stroke(pts.ToArray(), MapLayerBridge.ToPenStyle(dgroup.DrifterTrace), colors.ToArray()));
                Objects.Add(pline);
            }
        }

        /// <summary>Bake one outline/fill symbol at world-plan (x, y).</summary>
        private void BakeGlyph(List<ShapeSetLayer.Shape> shapes, SymbolObject symb, double x, double y)
        {
            // Created once; its lambda reads _toViewer at each call, so glyphs follow projection
            // changes.
            if (m_glyphTransform == null) m_glyphTransform = new ProjNetTransform2D(() => _toViewer);
            // The glyph is sized as Scale * Size in the symbol's style, with the outline pen and
            // fill color taken from the symbol.
            SymbolShapeBridge.Bake(shapes, symb.Style, x, y,
                symb.Scale * symb.Size, m_glyphTransform, MapLayerBridge.ToPenStyle(symb.Outline), symb.FillColor, 0d);
        }

        /// <summary>Model plan -> viewer coordinates.</summary>
        private Vector3d ToView(double x, double y) { var v = Cartography.Transform(_toViewer, x, y); return new Vector3d(v.Item1, v.Item2, 0); }

        #endregion

        #region Utility 2D rendering

        /// <summary>
        /// Returns true as soon as one group needs styled glyphs: a styled seed symbol while ShowIP
        /// is on, or a shown, styled current symbol after the first step.
        /// </summary>
        protected bool IsRedrawSymbol()
        {
            bool chk = false;
            // When the LPT module reports flat point symbols, no redraw is requested, whatever the
            // groups hold.
            if (m_model.LPTModule.NoSymbolStyle()) return false;

            for (int i = 0; i < m_driftergroup.Count; i++)
            {
                EEDrifterGroup eeDrifter = m_driftergroup[i];
                if (ShowIP && !eeDrifter.SymbolIC.NoStyle)
                {
                    return true;
                }

                if (TimeIdx > 0 && eeDrifter.ShowSymbol && !eeDrifter.Symbol.NoStyle)
                {
                    return true;
                }
            }
            return chk;
        }

        /// <summary>
        /// Scans a drifter's slots from the last down to 1 and returns the slot to draw, setting
        /// isCurPos/isExitPos on the way. Empty slots met first mark the drifter exited and become
        /// the provisional result. The first valid slot then decides. For example, length 4 with
        /// slot 3 empty and slot 2 valid at L 5 on the drifter's own step returns 2 as current.
        /// </summary>
        public int GetDrifterSnapshots(DrifterPosition drf)
        {
            int j = 1, limit;
            limit = drf.X.Length;

            // Slot 0, the seed, is never chosen; if every slot is skipped the result stays at 1.
            for (int i = limit - 1; i > 0; i--)
            {
                if (drf.X[i] != 0 && drf.Y[i] != 0)
                {
                    // drf.TimeIdx is set by PlacePosition to the step at which the last slot was
                    // filled, so equality means the data belongs to the current step.
                    if (TimeIdx == drf.TimeIdx)
                    {
                        j = i;
                        // An L below 1 means the position is in no grid cell, so the drifter
                        // counts as exited at that slot.
                        if (drf.L[i] < 1)
                        {
                            drf.isExitPos = true;
                            drf.isCurPos = false;
                        }
                        else
                        {
                            drf.isCurPos = true;
                            drf.isExitPos = false;
                        }
                        // With TimeOption 2 the scan does not stop here; the checks below decide
                        // whether to return.
                        if (TimeOption != 2) break;
                    }

                    // Past the drifter's last timestep: hold it at its last position as exited
                    else if (TimeIdx > drf.TimeIdx && i > 0)
                    {
                        j = i;
                        drf.isExitPos = true;
                        drf.isCurPos = false;
                        if (TimeOption != 2) break;
                    }

                    // Also reached when the layer is on an earlier step than the drifter: the
                    // highest valid slot is returned with the flags left as they were. With
                    // TimeOption 2 only a current drifter returns here, so an exited one keeps
                    // scanning lower slots.
                    if (TimeOption != 2) return i;
                    else if (drf.isCurPos) return i;
                }
                else if (drf.L[i] < 1 || (drf.X[i] == 0 && drf.Y[i] == 0))
                {
                    // An empty slot with L below 1, or with both coordinates zero, marks the
                    // drifter exited and becomes the provisional result.
                    j = i;
                    drf.isExitPos = true;
                    drf.isCurPos = false;
                }
            }

            return j;
        }
        #endregion

        #region Native 3D rendering

        /// <summary>
        /// The viewer's draw entry: the particles baked into one Sprites shape plus flat marker
        /// and track shapes, rebaked only when the data version or projection changed.
        /// </summary>
        public override bool DrawScene(IRenderContext ctx, in SceneState state, IViewport view)
        {
            // Hidden layers return false, so the viewer draws nothing for them.
            if (!m_visible) return false;          // hidden layers are skipped

            // Uses the viewer kept by Update3D, so the projection matches the last step update.
            UpdateTransformations(m_viewer);
            var layer = SyncSceneShapes();
            // A null layer means no drifters, no groups or no baked shapes.
            if (layer == null) return false;

            SceneLayerBridge.Render(ctx, in state, layer, view);
            return true;
        }

        /// <summary>
        /// Re-bake the particle shapes only when <see cref="m_sceneDataVersion"/> or the
        /// projection changed since the last bake. Returns the baked layer, or null to draw
        /// nothing (no drifters or groups, or nothing baked).
        /// </summary>
        protected ShapeSetLayer SyncSceneShapes()
        {
            // Without drifters or groups there is nothing to bake; the cached layer is left as it
            // is.
            if (Drifters == null || Drifters.Count == 0 || m_driftergroup == null || m_driftergroup.Count == 0)
            {
                return null;
            }

            // Rebake only when the data version or the projection changed.
            (int, object) stamp = (m_sceneDataVersion, _toViewer);
            // The tuple comparison uses the version number and the projection object's Equals, so
            // either a new step or a changed projection forces a rebake.
            if (m_sceneLayer == null || !stamp.Equals(m_sceneStamp))
            {
                if (m_sceneLayer == null) m_sceneLayer = new ShapeSetLayer { Name = "LPT drifters 3D" };
                // Building the shapes also resets and recounts ParticleCount and updates the
                // drifters' current and exit flags.
                m_sceneLayer.SetShapes(BuildSceneShapes());
                m_sceneStamp = stamp;
            }
            // An empty bake yields null, so DrawScene skips rendering.
            return m_sceneLayer.Shapes.Count > 0 ? m_sceneLayer : null;
        }

        /// <summary>
        /// Build the particle scene shapes, group by group. ParticleCount counts the baked points.
        /// </summary>
        private List<ShapeSetLayer.Shape> BuildSceneShapes()
        {
            // In 3D, ParticleCount counts sprite points, including symbol-track points and
            // line-track vertices.
            ParticleCount = 0;
            List<Vector3d> particlePts = new List<Vector3d>();
            List<Color> particleColors = new List<Color>();
            List<ShapeSetLayer.Shape> shapes = new List<ShapeSetLayer.Shape>();

            for (int i = 1; i <= m_driftergroup.Count; i++)
            {
                // Groups are numbered from 1, matching list entry i - 1.
                var tmpDrifters = Drifters.Where(s => s.Group == i).ToList();
                var dgroup = m_driftergroup[i - 1];
                if (!dgroup.IsVisible) continue;

                // A zero-width, custom-dash or transparent drifter trace pen means "no track".
                dgroup.ShowTrack = dgroup.DrifterTrace.Width != 0 && dgroup.DrifterTrace.DashStyle != DashStyle.Custom
                    && dgroup.DrifterTrace.Color != Color.Transparent;
                // Points go into the shared sprite lists, while line tracks are added straight to
                // the shapes list.
                BuildGroupSceneShapes(dgroup, tmpDrifters, particlePts, particleColors, shapes);
            }

            if (particlePts.Count > 0)
            {
                // Sprites first so the particles draw beneath the marker and track shapes.
                shapes.Insert(0, new ShapeSetLayer.Sprites(particlePts.ToArray(), particleColors.ToArray(), 10f));
            }
            // The Sprites shape is at index 0 and the strokes follow in group order.
            return shapes;
        }

        /// <summary>
        /// 3D bake of one drifter group: the initial particles (when shown) and, for TimeIdx &gt; 0
        /// or the entire-track option, the exit and current particles plus their tracks.
        /// </summary>
        private void BuildGroupSceneShapes(EEDrifterGroup dgroup, List<DrifterPosition> tmpDrifters,
            List<Vector3d> particlePts, List<Color> particleColors, List<ShapeSetLayer.Shape> shapes)
        {
            // Before the first step nothing is baked unless TimeOption 2 is on. The seeds are also
            // inside this early return, so in 3D they appear only after step 0 or with the
            // whole-track option.
            if (TimeIdx <= 0 && TimeOption != 2) return;

            // Seeds and exited drifters share one loop, so each drifter adds its seed point before
            // its exit point.
            if (ShowExit || ShowIP)
            {
                SymbolObject symbEx = dgroup.SymbolExit;

                foreach (DrifterPosition drf in tmpDrifters)
                {
                    // Initial (seed) particle at track slot 0.
                    if (dgroup.SymbolIC.Size > 0 && ShowIP) AddParticle(drf, 0, dgroup.SymbolIC, particlePts, particleColors);

                    if (ShowExit && Times != null && TimeIdx < Times.Length && Times[TimeIdx] > drf.DayStart)
                    {
                        int j = GetDrifterSnapshots(drf);
                        if (drf.isExitPos && drf.X[j] != 0 && drf.Y[j] != 0)
                        {
                            // Exit particles use the exit symbol's fill unchanged, because
                            // AddParticle skips ramp coloring for exited slots.
                            if (symbEx.Size > 0) AddParticle(drf, j, symbEx, particlePts, particleColors);
                            if (TimeOption != 0 && dgroup.ShowTrack && j > 0)
                            {
                                // Symbol tracks add colored points to the sprite lists; line
                                // tracks add strokes.
                                if (UseSymbTrack) AddTrackAsSymbol(drf, j, dgroup, particlePts, particleColors);
                                else AddTrackLine(drf, j, dgroup, shapes);
                            }
                        }
                    }
                }
            }

            {
                SymbolObject symb = dgroup.Symbol;
                foreach (DrifterPosition drf in tmpDrifters)
                {
                    if (Times != null && TimeIdx < Times.Length && (TimeOption == 2 || MathHelpers.IsBetween(Times[TimeIdx], drf.DayStart, drf.DayEnd)))
                    {
                        int j = GetDrifterSnapshots(drf);
                        if (TimeOption != 2)
                        {
                            // Outside TimeOption 2 the slot must lie in a cell numbered 1..m_lc
                            // and have a nonzero position.
                            if (drf.L[j] <= 0 || drf.L[j] > m_lc || (drf.X[j] == 0 || drf.Y[j] == 0)) continue;
                        }
                        else
                        {
                            if (drf.X[j] == 0 || drf.Y[j] == 0) continue;
                        }

                        if (drf.isCurPos && !drf.isExitPos)
                        {
                            // Current particles are ramp-colored for their slot through
                            // SetColorBy3D.
                            if (symb.Size > 0) AddParticle(drf, j, symb, particlePts, particleColors);
                            // Current tracks need at least two slots, as in the 2D bake.
                            if (TimeOption != 0 && dgroup.ShowTrack && j > 1)
                            {
                                if (UseSymbTrack) AddTrackAsSymbol(drf, j, dgroup, particlePts, particleColors);
                                else AddTrackLine(drf, j, dgroup, shapes);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one sprite point at the drifter's plan position and its own z. The seed slot and
        /// exited slots keep the symbol's fill color; other slots are ramp-colored. Alpha is always
        /// forced to 255.
        /// </summary>
        private void AddParticle(DrifterPosition drf, int j, SymbolObject symb, List<Vector3d> pts, List<Color> colors)
        {
            pts.Add(ToView3D(drf.X[j], drf.Y[j], drf.Z[j]));
            Color col = (drf.isExitPos && j > 0) || j == 0 ? symb.FillColor : SetColorBy3D(symb, drf, j);
            colors.Add(Color.FromArgb(255, col));
            ParticleCount++;
        }

        // Symbol track: one colored point per track position.
        private void AddTrackAsSymbol(DrifterPosition drf, int timelength, EEDrifterGroup dgroup, List<Vector3d> pts, List<Color> colors)
        {
            // Colored on a clone of the group symbol, one point per valid slot from 1 to
            // timelength, with empty slots skipped.
            SymbolObject symb = dgroup.Symbol.Clone();
            for (int j = 1; j <= timelength; j++)
            {
                if (j >= drf.X.Length || drf.X[j] == 0 || drf.Y[j] == 0) continue;

                Color baseCol = SetColorBy3D(symb, drf, j);
                // With UseOpacity the alpha rises with the slot. For example, timelength 4 gives
                // alphas 63, 127, 191 and 255 for slots 1 to 4.
                int ss = UseOpacity ? j * 255 / timelength : 255;
                // With no color-by option or with group coloring, the trace pen color replaces the
                // ramp color but keeps the computed alpha.
                if (LayerOption == Convert.ToInt32(LPTColorBy.None) || LayerOption == Convert.ToInt32(LPTColorBy.byGrp)) baseCol = dgroup.DrifterTrace.Color;

                pts.Add(ToView3D(drf.X[j], drf.Y[j], drf.Z[j]));
                colors.Add(Color.FromArgb(ss, baseCol));
                ParticleCount++;
            }
        }

        // Line track: one per-vertex-colored stroke per run of valid track points.
        private void AddTrackLine(DrifterPosition drf, int timelength, EEDrifterGroup dgroup, List<ShapeSetLayer.Shape> shapes)
        {
            // Splits the track into separate strokes at empty slots. For example, slots 1–2 valid,
            // 3 empty and 4–5 valid give two strokes.
            SymbolObject symb = dgroup.Symbol.Clone();
            List<Vector3d> pts = new List<Vector3d>();
            List<Color> colors = new List<Color>();
            // Emits the pending run as a stroke only when it has at least two points, so a single
            // isolated position draws nothing.
            void Flush()
            {
                if (pts.Count >= 2)
                {
                    shapes.Add(new ShapeSetLayer.Stroke(pts.ToArray(), MapLayerBridge.ToPenStyle(dgroup.DrifterTrace), colors.ToArray()));
                }
                pts.Clear();                        // the next valid point starts a fresh segment
                colors.Clear();
            }
            for (int j = 1; j <= timelength; j++)
            {
                // A slot beyond the array or an empty slot ends the current run before moving on.
                if (j >= drf.X.Length || drf.X[j] == 0 || drf.Y[j] == 0) { Flush(); continue; }

                Color baseCol = SetColorBy3D(symb, drf, j);
                // Alpha grows from slot to slot as in AddTrackAsSymbol.
                int ss = UseOpacity ? j * 255 / timelength : 255;
                Color col = LayerOption == Convert.ToInt32(LPTColorBy.None) || LayerOption == Convert.ToInt32(LPTColorBy.byGrp)
                    ? Color.FromArgb(ss, dgroup.DrifterTrace.Color)
                    : Color.FromArgb(ss, baseCol);

                pts.Add(ToView3D(drf.X[j], drf.Y[j], drf.Z[j]));
                colors.Add(col);
                // Each line vertex adds to ParticleCount as well.
                ParticleCount++;
            }
            // Emits the final run, which no empty slot has ended.
            Flush();
        }

        // Model plan -> viewer coordinates, keeping z.
        private Vector3d ToView3D(double x, double y, float z)
        {
            // Only x and y are projected; z is passed through unchanged as the vertical
            // coordinate.
            var v = EVRALIX.Common.Mapping.Cartography.Transform(_toViewer, x, y);
            return new Vector3d(v.Item1, v.Item2, z);
        }

        /// <summary>
        /// Recolors the symbol for slot tIdx of a drifter according to LayerOption, using the ramp
        /// opacity as alpha. With no color-by option or with group coloring the fill is left as it
        /// was. The outline follows the fill unless the symbol is outlined.
        /// </summary>
        private void SetColorBy(SymbolObject symb, DrifterPosition drf, int tIdx)
        {
            int k;
            float value = 0;
            Color newColor = symb.FillColor;

            if (LayerOption == Convert.ToInt32(LPTColorBy.byElev))
            {
                // The cell comes from the slot's L index; in the elevation and depth branches, no
                // cell means no recoloring.
                Cell c = m_model.Grid.Cell(drf.L[tIdx]);
                if (c != null)
                {
                    if (tIdx == 0)
                    {
                        // The seed slot is colored by the cell's bottom elevation; later slots use
                        // the particle's z when the slot exists, else value stays 0.
                        value = c.BELV;
                    }
                    else if (tIdx < drf.Z.Length)
                    {
                        value = (float)drf.Z[tIdx];
                    }

                    newColor = m_colorramp.Interpolate(value, false);
                    symb.FillColor = Color.FromArgb((int)m_colorramp.Opacity, newColor);
                }
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byDepth))
            {
                Cell c = m_model.Grid.Cell(drf.L[tIdx]);
                if (c != null)
                {
                    // Depth below the surface is bottom elevation + water depth − z, taken from
                    // the per-step arrays for this index when present, else from the cell's static
                    // values. For example, BELV −5, depth 8 and z 1 give 2. Cell IDs are 1-based,
                    // hence c.ID − 1.
                    if (MathHelpers.IsBetween((double)tIdx, 0d, (double)(BotElv.Length - 1)) && BotElv[tIdx] != null && Depth[tIdx] != null)
                        value = (float)BotElv[tIdx][c.ID - 1] + Depth[tIdx][c.ID - 1] - (float)drf.Z[tIdx];
                    else
                        value = c.BELV + c.Depth - (float)drf.Z[tIdx];

                    newColor = m_colorramp.Interpolate(value, false);
                    symb.FillColor = Color.FromArgb((int)m_colorramp.Opacity, newColor);
                }
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byLayer))
            {
                // Starts at layer 1, which is also the color used when the cell is not found.
                k = 1;
                Cell c = m_model.Grid.Cell(drf.L[tIdx]);
                if (c != null)
                {
                    // Notes!!: Need to add logic to calculate layer for sigma-model
                    float depth = 0f;
                    float belv = 0f;

                    if (MathHelpers.IsBetween((double)tIdx, 0d, (double)(BotElv.Length - 1)) && BotElv[tIdx] != null && Depth[tIdx] != null)
                    {
                        depth = Depth[tIdx][c.ID - 1];
                        belv = BotElv[tIdx][c.ID - 1];
                    }
                    else
                    {
                        depth = c.Depth;
                        belv = c.BELV;
                    }

                    // A water depth of at most 0.001 puts the particle in the top layer m_kc.
                    if (depth <= 0.001)
                    {
                        k = m_kc;
                    }
                    else
                    {
                        // hc is the height above the bed as a fraction of the water depth. DZCK
                        // values are then summed from layer KL − 1 upward until the sum reaches
                        // hc, and k++ turns the stopping index into a layer number clamped to
                        // m_kc. For example, BELV −5, depth 8 and z −1 give hc 0.5; with KL 1 and
                        // DZCK 0.25 per layer the loop stops at k 1, giving layer 2.
                        float hc = (float)(drf.Z[tIdx] - belv);
                        hc /= depth; //depth of current position from lower bound
                        float sumee = 0;

                        k = c.KL - 1;
                        for (; k < m_kc; k++)
                        {
                            sumee = sumee + m_model.Grid.DZCK(c.ID, k, 1.0f);
                            if (hc <= sumee) break;

                        }
                        k++;
                        if (k > m_kc) k = m_kc;
                    }
                }

                // The ramp is sampled at the layer number itself.
                newColor = m_colorramp.Interpolate(k, false);
                symb.FillColor = Color.FromArgb((int)m_colorramp.Opacity, newColor);
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byTime))
            {
                // Release-time coloring uses the drifter's release day; elapsed coloring uses
                // current time minus release day, and only when TimeIdx is inside Times.
                if (UseTimeRelease)
                {
                    newColor = m_colorramp.Interpolate((float)drf.DayStart, false);
                }
                else
                {
                    if (m_model.LPTModule.Times != null && MathHelpers.IsBetween((double)TimeIdx, 0d, (double)(m_model.LPTModule.Times.Length - 1)))
                    {
                        newColor = m_colorramp.Interpolate((float)m_model.LPTModule.Times[TimeIdx] - (float)drf.DayStart, false);
                    }
                }
                // If elapsed time cannot be computed, newColor keeps the previous fill and only
                // the alpha is reset to the ramp opacity.
                symb.FillColor = Color.FromArgb((int)m_colorramp.Opacity, newColor);
            }

            if (!symb.IsOutline) symb.Outline.Color = symb.FillColor;
        }

        /// <summary>
        /// Sets the group-level base fill for time coloring from the group's DayStart, either
        /// directly or as elapsed time at the current step. Other options leave the fill as it was,
        /// and the outline follows unless outlined.
        /// </summary>
        private void SetColorByGroup(SymbolObject symb, int timeIdx, EEDrifterGroup dgroup)
        {
            if (LayerOption == Convert.ToInt32(LPTColorBy.byTime))
            {
                if (UseTimeRelease)
                    symb.FillColor = m_colorramp.Interpolate((float)dgroup.DayStart, false);
                else if (m_model.LPTModule.Times != null)
                    symb.FillColor = m_colorramp.Interpolate((float)m_model.LPTModule.Times[TimeIdx] - (float)dgroup.DayStart, false);
            }
            if (!symb.IsOutline)
                symb.Outline.Color = symb.FillColor;
        }

        /// <summary>
        /// The 3D counterpart of SetColorBy. It samples the ramp through the one-argument
        /// Interpolate and returns the new fill. Per-step arrays are read at timeIdx − 1 because
        /// PlacePosition writes snapshot t into slot t + 1.
        /// </summary>
        private Color SetColorBy3D(SymbolObject symb, DrifterPosition drf, int timeIdx)
        {
            int k;
            float value = 0;
            Color newColor = symb.FillColor;

            if (LayerOption == Convert.ToInt32(LPTColorBy.byElev))
            {
                Cell c = m_model.Grid.Cell(drf.L[timeIdx]);
                if (c != null)
                {
                    // The seed slot uses the cell's bottom elevation; other slots use their z.
                    if (timeIdx == 0)
                        value = c.BELV;
                    else if (timeIdx - 1 < drf.Z.Length)
                        value = (float)drf.Z[timeIdx];

                    newColor = m_colorramp.Interpolate(value);
                    symb.FillColor = Color.FromArgb((int)m_colorramp.Opacity, newColor);
                    if (!symb.IsOutline) symb.Outline.Color = symb.FillColor;
                }
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byDepth))
            {
                Cell c = m_model.Grid.Cell(drf.L[timeIdx]);
                if (c != null)
                {
                    // The seed slot uses the cell's static bottom and depth. A later slot uses the
                    // step arrays when they exist for it; otherwise value stays 0.
                    if (timeIdx == 0)
                        value = c.BELV + c.Depth - (float)drf.Z[timeIdx];
                    else if (MathHelpers.IsBetween((double)timeIdx, 0d, (double)(BotElv.Length)) && BotElv[timeIdx - 1] != null && Depth[timeIdx - 1] != null)
                        value = (float)BotElv[timeIdx - 1][c.ID - 1] + Depth[timeIdx - 1][c.ID - 1] - (float)drf.Z[timeIdx];

                    newColor = m_colorramp.Interpolate(value);
                    symb.FillColor = Color.FromArgb((int)m_colorramp.Opacity, newColor);
                    if (!symb.IsOutline) symb.Outline.Color = symb.FillColor;
                }
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byLayer))
            {
                k = 1;
                Cell c = m_model.Grid.Cell(drf.L[timeIdx]);
                if (c != null)
                {
                    // Notes!!: Need to add logic to calculate layer for sigma-model
                    float depth = 0f;
                    float belv = 0f;

                    // As in the depth branch, slot 0 uses the static cell values. A later slot
                    // with no step arrays leaves depth at 0, which selects the top layer m_kc.
                    if (timeIdx == 0)
                    {
                        depth = c.Depth;
                        belv = c.BELV;
                    }
                    else if (MathHelpers.IsBetween((double)timeIdx, 0d, (double)(BotElv.Length)) && BotElv[timeIdx - 1] != null && Depth[timeIdx - 1] != null)
                    {
                        depth = Depth[timeIdx - 1][c.ID - 1];
                        belv = BotElv[timeIdx - 1][c.ID - 1];
                    }

                    if (depth <= 0.001)
                    {
                        k = m_kc;
                    }
                    else
                    {
                        // The same bed-relative fraction and layer walk as in SetColorBy, applied
                        // to the 3D slot.
                        float hc = (float)(drf.Z[timeIdx] - belv);
                        hc /= depth; //depth of current position from lower bound
                        float sumee = 0;

                        k = c.KL - 1;
                        for (; k < m_kc; k++)
                        {
                            sumee = sumee + m_model.Grid.DZCK(c.ID, k, 1.0f);
                            if (hc <= sumee) break;

                        }
                        k++;
                        if (k > m_kc) k = m_kc;
                    }
                }

                // Layer coloring always recolors, using layer 1 when the cell is not found.
                newColor = m_colorramp.Interpolate(k);
                symb.FillColor = Color.FromArgb((int)m_colorramp.Opacity, newColor);
                if (!symb.IsOutline) symb.Outline.Color = symb.FillColor;
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byTime))
            {
                if (UseTimeRelease)
                {
                    newColor = m_colorramp.Interpolate((float)drf.DayStart);
                }
                else
                {
                    if (m_model.LPTModule.Times != null && MathHelpers.IsBetween((double)TimeIdx, 0d, (double)(m_model.LPTModule.Times.Length - 1)))
                    {
                        newColor = m_colorramp.Interpolate((float)m_model.LPTModule.Times[TimeIdx] - (float)drf.DayStart);
                    }
                }
                symb.FillColor = Color.FromArgb((int)m_colorramp.Opacity, newColor);
            }

            return symb.FillColor;
        }

        #endregion

        #region Write Configurations

        /// <summary>
        /// The base settings are written first, then this layer's keys and one section per drifter
        /// group.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, String Section)
        {
            base.WriteIniFile(fo, Section);
            WriteRenderIniFile(fo);
        }

        /// <summary>
        /// Writes flat Key=Value lines and then a [Drifter_n] section for each group, numbered from
        /// 1 in list order, which ReadRenderIniFileBeforeBase reads back by the same numbering.
        /// </summary>
        public void WriteRenderIniFile(StreamWriter fo)
        {
            fo.WriteLine("Min={0}", m_min);
            fo.WriteLine("Max={0}", m_max);
            // The keys ShowExist, ShowIC and Use_OpenGL_Point store ShowExit, ShowIP and
            // NoSymStyle, and the reader uses the same keys.
            fo.WriteLine("ShowExist={0}", ShowExit);
            fo.WriteLine("ShowIC={0}", ShowIP);
            fo.WriteLine("UseSymbTrack={0}", UseSymbTrack);
            fo.WriteLine("UseOpacity={0}", UseOpacity);
            fo.WriteLine("Use_OpenGL_Point={0}", NoSymStyle);
            fo.WriteLine("TimeOption={0}", TimeOption);
            fo.WriteLine("UseTimeRelease={0}", UseTimeRelease);
            fo.WriteLine("ToleraceWid={0}", ToleraceWid);
            fo.WriteLine("UseTolerance={0}", UseTolerance);
            fo.WriteLine("LayerOption={0}", LayerOption);
            fo.WriteLine("UseTimeRelease={0}", UseTimeRelease);
            fo.WriteLine("Outline_Domain={0}", IsDomain_Outline);
            // The background color goes through WriteColor; the reader falls back to a fixed hex
            // default.
            fo.WriteColor("BGColor={0}", BGColor);

            int i = 0;
            foreach (EEDrifterGroup eeDrifter in m_driftergroup)
            {
                i = i + 1;
                string cHeader = string.Format("[Drifter_{0}]", i);
                fo.WriteLine(cHeader);
                eeDrifter.WriteEEFile(fo);
            }
        }

        /// <summary>
        /// The IniFile overload writes only the color range and the interpolation flag before
        /// deferring to the base writer.
        /// </summary>
        public override void WriteIniFile(IniFile fi, String Section)
        {
            fi.WriteDouble(Section, "Min", m_min);
            fi.WriteDouble(Section, "Max", m_max);
            fi.WriteBoolean(Section, "Interp", m_interp);
            base.WriteIniFile(fi, Section);
        }

        #endregion

        #region Read Configurations

        /// <summary>
        /// The layer's keys and groups are read first. If the model has no LPT module, the base
        /// read and LayerOption are skipped altogether.
        /// </summary>
        public override void ReadIniFile(IniFile fi, String Section)
        {
            if (!ReadRenderIniFileBeforeBase(fi, Section)) return;
            base.ReadIniFile(fi, Section);
            ReadRenderIniFileAfterBase(fi, Section);
        }

        public bool ReadRenderIniFileBeforeBase(IniFile fi, String Section)
        {
            // Missing keys fall back to zero or false, except Outline_Domain, which keeps the
            // current value.
            m_min = (float)fi.ReadDouble(Section, "Min", 0.0f);
            m_max = (float)fi.ReadDouble(Section, "Max", 0.0f);
            ShowExit = fi.ReadBoolean(Section, "ShowExist", false);
            ShowIP = fi.ReadBoolean(Section, "ShowIC", false);
            UseSymbTrack = fi.ReadBoolean(Section, "UseSymbTrack", false);
            UseOpacity = fi.ReadBoolean(Section, "UseOpacity", false);
            NoSymStyle = fi.ReadBoolean(Section, "Use_OpenGL_Point", false);
            m_interp = fi.ReadBoolean(Section, "Interp", false);
            TimeOption = fi.ReadInteger(Section, "TimeOption", 0);
            UseTimeRelease = fi.ReadBoolean(Section, "UseTimeRelease", false);
            ToleraceWid = fi.ReadInteger(Section, "ToleraceWid", 0);
            UseTolerance = fi.ReadBoolean(Section, "UseTolerance", false);
            IsDomain_Outline = fi.ReadBoolean(Section, "Outline_Domain", IsDomain_Outline);
            BGColor = fi.ReadColor(Section, "BGColor", "ffffe0");

            // Returning false here stops ReadIniFile before the base read and before LayerOption
            // is taken.
            if (m_model.LPTModule == null) return false;

            int i = 0;
            foreach (EEDrifterGroup eeDrifter in m_driftergroup)
            {
                i = i + 1;
                // Group sections are looked up as Drifter_1, Drifter_2 and so on, in the order of
                // m_driftergroup, so reordering the groups shifts which settings each one gets.
                eeDrifter.ReadIniFile(fi, string.Format("Drifter_{0}", i), true);
            }
            return true;
        }

        public void ReadRenderIniFileAfterBase(IniFile fi, String Section)
        {
            // LayerOption is read after the base settings and is followed by a redraw, so the
            // coloring option is applied last.
            LayerOption = fi.ReadInteger(Section, "LayerOption", 0);
            ReDraw();
        }

        #endregion
    }
}
