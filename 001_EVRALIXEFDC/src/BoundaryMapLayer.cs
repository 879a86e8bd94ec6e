/*
 * Draws each boundary condition group of a model as map symbols and connecting lines, taking the
 * model, visibility and styling from the wrapped BoundaryLayer. Render builds one Frame with the
 * grid, the bridge placement and a geographic flag, then calls one renderer for each boundary type
 * whose flag is set in VisibleBcTypes. Each renderer resolves a GroupStyle for every group by its
 * list index and skips hidden groups. It then passes cell-position selectors to the generic
 * DrawSymbols and DrawLines. Every coordinate goes through the optional LayerToView transform
 * before it reaches the render context.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using Common=EVRALIX.Common;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using SymbolStyle = EVRALIX.Common.Geometry.SymbolStyle;

namespace EVRALIX.EFDC {
    
    /// <summary>
    /// Draws the boundary condition groups of the model on the map.
    /// </summary>
    public sealed class BoundaryMapLayer : MapLayer {

        //-----------------------------------------------------------------------------------------

        private readonly BoundaryLayer m_layer;
        //-----------------------------------------------------------------------------------------
        public BoundaryMapLayer(BoundaryLayer layer) {
            // A null layer throws at once, so every later member can use m_layer without a check.
            // The layer is also marked unselectable, so it only draws.
            m_layer = layer ?? throw new ArgumentNullException(nameof(layer));
            Name = "Boundary Conditions";
            IsSelectable = false;
        }
        
        //-----------------------------------------------------------------------------------------
        public ICoordinateTransform2D LayerToView { get; set; }

        /// <summary>
        /// Resolve what a group should draw — visibility, its own line style, and
        /// the symbol pen/scale. All presentation is owned by <see cref="BoundaryLayer"/>.
        /// </summary>
        private GroupStyle Resolve(BcLayerType type, int ordinal) {
            // The display settings are looked up by boundary type and by the group's index in its
            // repository list. Reordering a list therefore changes which settings a group
            // receives.
            var d = m_layer.GetGroupDisplay(type, ordinal);
            if (!d.Visible) {
                // A hidden group returns Draw false, and every renderer skips such a group before
                // touching its cells. The other values are placeholders.
                return new GroupStyle(Draw: false, default, default, false, 1f);
            }

            // The group's pen is resolved against the layer-wide LineStyle and then converted to
            // the map's PenStyle.
            var gp = d.ResolvePen(m_layer.LineStyle);
            var line = Common.ViewLayers.MapLayerBridge.ToPenStyle(gp);

            // Symbols are hidden when the group turns them off or when the resolved colour is
            // transparent. Lines still use LinePen in either case.
            return new GroupStyle(
                Draw: true,
                SymbolPen: Solid(line),
                LinePen: line,
                SymbolsVisible: d.ShowSymbol && gp.Color != System.Drawing.Color.Transparent,
                Scale: d.SymbolScale);
        }

        /// <summary>
        /// The symbol pen copies the line pen but forces a solid dash, so symbol outlines stay
        /// unbroken when the group's line is dashed.
        /// </summary>
        private static PenStyle Solid(PenStyle pen) { var s = pen with { Dash = LineDash.Solid }; return s; }
        
        /// <summary>Geometry + grid-vs-geographic context shared by every group renderer.</summary>
        private readonly record struct Frame(Grid Grid, bool IsBottom, float Offset, bool Geographic);

        /// <summary>Resolved per-group presentation: visibility, pens, symbol visibility/scale.</summary>
        private readonly record struct GroupStyle(bool Draw, PenStyle SymbolPen, PenStyle LinePen, bool SymbolsVisible, float Scale);

        /// <summary>
        /// Nothing is drawn when there is no model or no boundary condition repository.
        /// </summary>
        public override void Render(IRenderContext ctx, IViewport view) {
            var model = m_layer.Model;
            var bcRepo = model?.BoundaryConditionRepository;
            if (bcRepo == null) return;

            // Geographic is true only when JSON input data exists and its horizontal coordinate
            // option is Geographic. DrawSymbols uses this flag to convert symbol radii.
            var frame = new Frame(model.Grid, m_layer.BridgeIsBottom, m_layer.BridgeOffset,
                model.JsonInputData != null && model.JsonInputData.CoordinateSystems.Horizontal.Option == Common.Mapping.CoordSysOpt.Geographic);

            // The types are tested one flag at a time, so any combination can be on. Later types
            // draw over earlier ones.
            var vis = m_layer.VisibleBcTypes;
            if (vis.HasFlag(BcLayerType.OpenBC))         RenderOpenBc(ctx, frame, bcRepo.BcGroupLevel);
            if (vis.HasFlag(BcLayerType.PointSource))    RenderPointSources(ctx, frame, bcRepo.BcGroupPointSource);
            if (vis.HasFlag(BcLayerType.WithdrawalReturn)) RenderWithdrawalReturns(ctx, frame, bcRepo.BcGroupWR);
            if (vis.HasFlag(BcLayerType.Structure))      RenderStructures(ctx, frame, bcRepo.BcGroupStruct);
            if (vis.HasFlag(BcLayerType.JetPlume))       RenderJetPlumes(ctx, frame, bcRepo.BcGroupJet);
        }

        private void RenderOpenBc(IRenderContext ctx, in Frame frame, List<OpenBcGroup> groups) {
            if (groups == null) return;
            for (int i = 0; i < groups.Count; i++) {
                var gs = Resolve(BcLayerType.OpenBC, i);
                if (!gs.Draw) continue;
                var g = groups[i];
                // The triangle points according to the face: NORTH gives an inverted triangle,
                // SOUTH a triangle, EAST and WEST their own shapes, and any other face a circle.
                var symbol = g.Options.Face == Common.Enums.FaceType.NORTH ? SymbolStyle.InvertedTriangle
                           : g.Options.Face == Common.Enums.FaceType.SOUTH ? SymbolStyle.Triangle
                           : g.Options.Face == Common.Enums.FaceType.EAST  ? SymbolStyle.East
                           : g.Options.Face == Common.Enums.FaceType.WEST  ? SymbolStyle.West
                           : SymbolStyle.Circle;
                // The tuple from the lambda is lifted to a nullable value, so only the grid lookup
                // can skip a cell here.
                DrawSymbols(ctx, frame, g.Cells, symbol,
                    (BcLevelCell cell) => (cell.Options.column_idx, cell.Options.row_idx), gs);
            }
        }

        private void RenderPointSources(IRenderContext ctx, in Frame frame, List<PointSourceBcGroup> groups) {
            if (groups == null) return;
            for (int i = 0; i < groups.Count; i++) {
                var gs = Resolve(BcLayerType.PointSource, i);
                if (!gs.Draw) continue;
                // Point sources get only square symbols and no lines.
                DrawSymbols(ctx, frame, groups[i].Cells, SymbolStyle.Square,
                    (BcPtSrcCell cell) => (cell.Options.column_idx, cell.Options.row_idx), gs);
            }
        }

        private void RenderWithdrawalReturns(IRenderContext ctx, in Frame frame, List<WithdrawalReturnBcGroup> groups) {
            if (groups == null) return;
            for (int i = 0; i < groups.Count; i++) {
                var gs = Resolve(BcLayerType.WithdrawalReturn, i);
                if (!gs.Draw) continue;
                var g = groups[i];
                // Each withdrawal/return pair draws two trapezoid symbols, one at the withdrawal
                // cell and one at the return cell.
                DrawSymbols(ctx, frame, g.Cells, SymbolStyle.Trapezoidal,
                    (BcWRPair cell) => (cell.Options.Withdrawal.column_idx, cell.Options.Withdrawal.row_idx), gs);
                DrawSymbols(ctx, frame, g.Cells, SymbolStyle.Trapezoidal,
                    (BcWRPair cell) => (cell.Options.Return.column_idx, cell.Options.Return.row_idx), gs);
                // A line then joins the withdrawal cell to the return cell of each pair.
                DrawLines(ctx, frame, g.Cells,
                    (BcWRPair cell) => (cell.Options.Withdrawal.column_idx, cell.Options.Withdrawal.row_idx),
                    (BcWRPair cell) => (cell.Options.Return.column_idx, cell.Options.Return.row_idx), gs);
            }
        }

        private void RenderStructures(IRenderContext ctx, in Frame frame, List<StructureBcGroup> groups) {
            if (groups == null) return;
            for (int i = 0; i < groups.Count; i++) {
                var gs = Resolve(BcLayerType.Structure, i);
                if (!gs.Draw) continue;
                var g = groups[i];
                DrawSymbols(ctx, frame, g.Cells, SymbolStyle.RotatedSquare,
                    (BcStructCell cell) => (cell.Options.column_idx, cell.Options.row_idx), gs);
                // Each structure cell gets a line from its own cell to its downstream cell.
                DrawLines(ctx, frame, g.Cells,
                    (BcStructCell cell) => (cell.Options.column_idx, cell.Options.row_idx),
                    (BcStructCell cell) => (cell.Options.Downstream.Column, cell.Options.Downstream.Row), gs);
            }
        }

        private void RenderJetPlumes(IRenderContext ctx, in Frame frame, List<JetPlumeBcGroup> groups) {
            if (groups == null) return;
            for (int i = 0; i < groups.Count; i++) {
                var gs = Resolve(BcLayerType.JetPlume, i);
                if (!gs.Draw) continue;
                var g = groups[i];
                DrawSymbols(ctx, frame, g.Cells, SymbolStyle.Square,
                    (BcJetPlumeCell cell) => (cell.Options.column_idx, cell.Options.row_idx), gs);
                // The jet plume line runs from the withdrawal cell to the plume's own cell, the
                // reverse order of the structure line.
                DrawLines(ctx, frame, g.Cells,
                    (BcJetPlumeCell cell) => (cell.Options.Withdrawal.Column, cell.Options.Withdrawal.Row),
                    (BcJetPlumeCell cell) => (cell.Options.column_idx, cell.Options.row_idx), gs);
            }
        }
        
        
        /// <summary>
        /// Places one symbol at the centre of each resolved grid cell, using the group's solid
        /// SymbolPen and symbol scale.
        /// </summary>
        private void DrawSymbols<TCell>(IRenderContext ctx, in Frame frame, List<TCell> cells, SymbolStyle style, Func<TCell, (int column, int row)?> getCellPosition, in GroupStyle gs) {
            // Symbols can be turned off for a whole group.
            if (!gs.SymbolsVisible) return;

            foreach (var cell in cells) {
                var pos = getCellPosition(cell);
                if (pos == null) continue;
                // Cells that the grid does not resolve are skipped, not drawn at a default
                // position.
                var bcCell = frame.Grid.Cell(pos.Value.column, pos.Value.row);
                if (bcCell == null) continue;
                // The centre depends on the bridge settings carried in the frame, IsBottom and
                // Offset.
                var center = bcCell.Center(frame.IsBottom, frame.Offset);
                // The screen radius is half the cell's Radius value. A Radius of 10 gives 5.
                float screenRadius = 0.5f * (float)bcCell.Radius(null);
                // For geographic models the half-radius is converted by Cartography.Radius at the
                // cell centre. Otherwise it is used unchanged.
                double radius = frame.Geographic ? Common.Mapping.Cartography.Radius(new Point3D(center.X, center.Y, 0.0), screenRadius, geographic: true) : screenRadius;
                // Another half and the group scale are applied. With the 5 above and a scale of 2,
                // the symbol radius is 2 * 0.5 * 5 = 5.
                DrawSymbol(ctx, style, center.X, center.Y, gs.Scale * 0.5f * (float)radius, LayerToView, gs.SymbolPen);
            }
        }

        /// <summary>
        /// Builds the symbol's size in view space by transforming the centre and a point one radius
        /// to its east. The difference in x is the view-space size.
        /// </summary>
        public static void DrawSymbol(IRenderContext ctx, SymbolStyle style, 
            double x, double y, float radius, ICoordinateTransform2D transform, PenStyle pen) {
            double x0 = x;
            double y0 = y;
            double x1 = x + radius;
            double y1 = y;
            if (transform != null) { transform.Transform(x0, y0, out x0, out y0); }
            if (transform != null) { transform.Transform(x1, y1, out x1, out y1); }
            // The distance x1 - x0 becomes the shape size. It can shrink or grow with the
            // transform's horizontal scale.
            var path = Common.Geometry.SymbolShape.Shape(style, (float)x0, (float)y0, (float)(x1 - x0));

            // A missing path, or one with fewer than two points, can't form a polyline, so nothing
            // is drawn.
            if (path == null || path.Length < 2) { return; }
            
            // Pre-allocate a Vector3d array for the rendering context
            var vertices = new Vector3d[path.Length];
            for (int i = 0; i < path.Length; i++) {
                vertices[i] = new Vector3d(path[i].X, path[i].Y, 0);
            }

            ctx.DrawPolyline(vertices, pen);
        }
        
        /// <summary>
        /// Draws one straight segment from the "from" cell centre to the "to" cell centre for each
        /// cell, using the group's LinePen.
        /// </summary>
        private void DrawLines<TCell>(IRenderContext ctx, in Frame frame, 
            List<TCell> cells, 
            Func<TCell, (int column, int row)?> getFromCell, 
            Func<TCell, (int column, int row)?> getToCell, in GroupStyle gs) {
            // One two-point stack buffer is overwritten for every segment, so no array is
            // allocated per line.
            Span<Vector3d> points = stackalloc Vector3d[2];

            foreach (var cell in cells) {
                var fromPosition = getFromCell(cell);
                var toPosition = getToCell(cell);
                // A segment is drawn only when both ends have a position and both resolve to grid
                // cells. Otherwise the cell is skipped.
                if (fromPosition == null || toPosition == null) { continue; }
                var fromCell = frame.Grid.Cell(fromPosition.Value.column, fromPosition.Value.row);
                var toCell = frame.Grid.Cell(toPosition.Value.column, toPosition.Value.row);
                if (fromCell == null || toCell == null) { continue; }
                // Lines use the cell centres Xc and Yc, not the bridge-adjusted centre that the
                // symbols use.
                points[0] = ToView(fromCell.Xc, fromCell.Yc);
                points[1] = ToView(toCell.Xc, toCell.Yc);
                ctx.DrawPolyline(points, gs.LinePen);
            }
        }
        
        /// <summary>
        /// Without a LayerToView transform, layer coordinates pass through unchanged with z set to
        /// 0.
        /// </summary>
        private Vector3d ToView(double x, double y) {
            LayerToView?.Transform(x, y, out x, out y);
            return new Vector3d(x, y, 0.0);
        }
    }
}
