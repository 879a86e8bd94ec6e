using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;

namespace GridPlus
{
    /// <summary>
    /// Puts the cell-centered Map window's model onto four vector layers: grid lines,
    /// cell fills, cell outlines and the identified cell.
    ///
    /// The map layers are rebaked only when the model state differs from the last
    /// bake; the identified cell only when the cell or the map bake changes.
    /// </summary>
    public sealed class CellMapSceneBridge
    {
        /// <summary>The grid lines.</summary>
        public ShapeSetLayer GridLines { get; } = new() { Name = "Cell map grid lines" };
        /// <summary>The cell fills.</summary>
        public ShapeSetLayer Fills { get; } = new() { Name = "Cell map fills" };
        /// <summary>The cell outlines and the domain boundary.</summary>
        public ShapeSetLayer Outlines { get; } = new() { Name = "Cell map cell outlines" };
        /// <summary>The identified-cell highlight.</summary>
        public ShapeSetLayer Selection { get; } = new() { Name = "Cell map cell" };

        /// <summary>Times the map layers were rebaked.</summary>
        public int MapBakes { get; private set; }

        /// <summary>Times the identified cell was rebaked; selection changes no other layer.</summary>
        public int SelectionBakes { get; private set; }

        /// <summary>Rebakes the grid lines, fills and outlines, unless the state would bake
        /// the same as the last one.</summary>
        public void SyncMap(in MapState state)
        {
            // The flag forces the first call to bake. Without it, a state whose members are all
            // default would match the unset stamp and be skipped.
            if (m_mapStamped && m_mapStamp.SameBake(state)) return;
            m_mapStamp = state;
            m_mapStamped = true;
            MapBakes++;

            // Hidden grid lines still rebake, to an empty list, so showing them again always
            // triggers a rebake.
            GridLines.Visible = state.ShowGridLines;

            // Each layer's shapes are replaced whole, so an empty bake clears whatever the layer
            // held before.
            GridLines.SetShapes(BakeGridLines(state));
            Fills.SetShapes(BakeFills(state));
            Outlines.SetShapes(BakeOutlines(state));
        }

        /// <summary>
        /// A line per grid row and column, from one edge of the grid to the other,
        /// along the cell edges.
        /// </summary>
        private static List<ShapeSetLayer.Shape> BakeGridLines(in MapState state)
        {
            var shapes = new List<ShapeSetLayer.Shape>();
            // A hidden, zero-width or transparent line yields no shapes at all, not invisible
            // ones.
            if (!state.ShowGridLines || state.LineWidth <= 0 || state.LineColor == Color.Transparent)
                return shapes;

            var pen = new PenStyle(state.LineColor, state.LineWidth);
            // NX lines sit at i - 0.5 and span NX - 1 cells. For NX = 4, the vertical lines fall
            // at -0.5, 0.5, 1.5 and 2.5, each running the full height.
            double left = -0.5, right = state.NX - 1.5;
            double bottom = -0.5, top = state.NY - 1.5;

            for (var i = 0; i < state.NX; i++)
                shapes.Add(new ShapeSetLayer.Stroke(
                    [ToView(state.ToViewer, i - 0.5, bottom), ToView(state.ToViewer, i - 0.5, top)], pen));
            for (var j = 0; j < state.NY; j++)
                shapes.Add(new ShapeSetLayer.Stroke(
                    [ToView(state.ToViewer, left, j - 0.5), ToView(state.ToViewer, right, j - 0.5)], pen));

            return shapes;
        }

        /// <summary>Outlines the identified cell in red, separately rebaked so moving it does not rebake the grid.</summary>
        public void SyncSelection(in MapState state, GridNode node)
        {
            // Hiding keeps the old shapes and node, so reselecting the same node before a map
            // rebake shows it again without baking.
            Selection.Visible = node != null;
            if (node == null) return;
            //  Same cell since the same map bake: the shapes are already current.
            if (ReferenceEquals(node, m_selectedNode) && m_selectionGeneration == MapBakes) return;

            m_selectedNode = node;
            // The stamp starts at -1, so the first selection always bakes. Any later map rebake
            // also forces a selection rebake.
            m_selectionGeneration = MapBakes;
            SelectionBakes++;
            Selection.SetShapes(
            [
                new ShapeSetLayer.Stroke(CellCorners(state, node.I, node.J, true), s_selectedPen)
            ]);
        }

        /// <summary>A light yellow fill for every active cell.</summary>
        private static List<ShapeSetLayer.Shape> BakeFills(in MapState state)
        {
            var shapes = new List<ShapeSetLayer.Shape>();
            // NX and NY count grid lines, so cells run 0..NX-2 and 0..NY-2.
            for (var j = 0; j < state.NY - 1; j++)
            for (var i = 0; i < state.NX - 1; i++)
                if (state.Grid.CellActive(i, j))
                    shapes.Add(new ShapeSetLayer.Fill(CellCorners(state, i, j, false), s_cellFill));
            return shapes;
        }

        /// <summary>Each active cell's edges, when outlines are on, and the domain boundary.</summary>
        private static List<ShapeSetLayer.Shape> BakeOutlines(in MapState state)
        {
            //  The corner signs of the domain boundary, counter-clockwise from the lower left.
            int[] sign_sx = { -1, 1, 1, -1 };
            int[] sign_sy = { -1, -1, 1, 1 };
            // Irregular grids scale the half offset by the cell size. For DX = 2, halfDx is 0.25.
            const float delta = 0.5f;  //  the ±0.5 corner offsets

            //  The half-line offsets do not depend on position while DX / DY are
            //  uniform; recompute only for irregular grids.
            var halfDx = delta;
            var halfDy = delta;
            if (!state.Regular)
            {
                halfDx = delta / state.DX;
                halfDy = delta / state.DY;
            }

            var shapes = new List<ShapeSetLayer.Shape>();
            // Outlines follow the same skip rule as grid lines. The domain boundary below is added
            // regardless.
            if (state.CellOutline && state.LineWidth > 0 && state.LineColor != Color.Transparent)
            {
                //  Outlines are black, whatever the grid-line colour.
                var pen = new PenStyle(Color.Black, state.LineWidth);
                for (var j = 0; j < state.NY - 1; j++)
                for (var i = 0; i < state.NX - 1; i++)
                    if (state.Grid.CellActive(i, j))
                        shapes.Add(new ShapeSetLayer.Stroke(CellCorners(state, i, j, true), pen));
            }

            //  The domain boundary, closed back onto its first corner.
            shapes.Add(new ShapeSetLayer.Stroke(
            [
                ToView(state.ToViewer, sign_sx[0] * halfDx,                 sign_sy[0] * halfDy                ),
                ToView(state.ToViewer, sign_sx[1] * halfDx + state.IC - 2,  sign_sy[1] * halfDy                ),
                ToView(state.ToViewer, sign_sx[2] * halfDx + state.IC - 2,  sign_sy[2] * halfDy + state.JC - 2 ),
                ToView(state.ToViewer, sign_sx[3] * halfDx,                 sign_sy[3] * halfDy + state.JC - 2 ),
                ToView(state.ToViewer, sign_sx[0] * halfDx,                 sign_sy[0] * halfDy                ),
            ], s_domainPen));

            // The boundary runs from (-halfDx, -halfDy) to (IC - 2 + halfDx, JC - 2 + halfDy). For
            // a regular grid with IC = 5, x spans -0.5 to 3.5. The fifth point repeats the first
            // to close the outline.
            return shapes;
        }

        /// <summary>
        /// The corners of cell (<paramref name="i"/>, <paramref name="j"/>) as view points,
        /// optionally closed, from the shared quad geometry.
        /// </summary>
        public static Vector3d[] CellCorners(in MapState state, int i, int j, bool closed) =>
            CellQuadGeometry.Corners(
                i, j,
                (float)state.CellDx[i, j], (float)state.CellDy[i, j],
                state.DX, state.DY,
                state.Regular,
                closed,
                state.ToViewer);

        /// <summary>
        /// Reprojects one point from the grid coordinates to the viewer projection.
        /// </summary>
        private static Vector3d ToView(ICoordinateTransformation toViewer, double x, double y)
        {
            (x, y) = Cartography.Transform(toViewer, x, y);
            // Map shapes are flat, so z is always 0.
            return new(x, y, 0);
        }

        /// <summary>
        /// The scalars one cell map bake reads, copied out of the model.
        ///
        /// A record struct: equality compares the members, so a changed setting
        /// shows even when the grid and projection are the same objects.
        /// </summary>
        public readonly record struct MapState(CurvilinearGrid Grid, int NX, int NY, int Revision, int IC, int JC,
            float DX, float DY, bool Regular, bool ShowGridLines, bool CellOutline,
            float LineWidth, Color LineColor, double[,] CellDx, double[,] CellDy,
            ICoordinateTransformation ToViewer)
        {
            /// <summary>True when the cell and grid bake would be redone identically.</summary>
            public bool SameBake(in MapState other) =>
                ReferenceEquals(Grid, other.Grid) && NX == other.NX && NY == other.NY && Revision == other.Revision &&
                IC == other.IC && JC == other.JC && DX.Equals(other.DX) && DY.Equals(other.DY) &&
                Regular == other.Regular && ShowGridLines == other.ShowGridLines &&
                CellOutline == other.CellOutline && LineWidth.Equals(other.LineWidth) &&
                LineColor == other.LineColor && CellDx == other.CellDx && CellDy == other.CellDy &&
                ReferenceEquals(ToViewer, other.ToViewer);
        }

        /// <summary>The last map bake's key; see <see cref="SyncMap"/>.</summary>
        private MapState m_mapStamp;
        /// <summary>
        /// CellDx and CellDy compare by reference in SameBake. Changing values inside the same
        /// arrays rebakes only if another member, such as Revision, also changes.
        /// </summary>
        private bool m_mapStamped;

        /// <summary>The pens and fill the bakes draw with.</summary>
        private static readonly PenStyle s_domainPen = new(Color.Magenta);
        /// <summary>
        /// These styles are static, so every bridge instance draws with the same pen and fill
        /// objects.
        /// </summary>
        private static readonly PenStyle s_selectedPen = new(Color.Red, 2);
        private static readonly FillStyle s_cellFill = new(Color.LightYellow);

        /// <summary>
        /// The cell last baked into the selection layer.
        /// </summary>
        private GridNode m_selectedNode;

        /// <summary>The map bake count at the last selection bake, so a map rebake also
        /// rebakes the selected cell.</summary>
        private int m_selectionGeneration = -1;
    }
}
