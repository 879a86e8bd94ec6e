/*
 * Turns a grid of cells into triangle meshes and per-vertex scalars for rendering, in one of two
 * modes. In per-cell fan mode, RefreshEmittedCells decides which cells emit a polygon and caches
 * their flags and vertex and index counts; BuildPerCellFanGeometry then fills arrays of exactly
 * those sizes and records _vertexMap and _vertexBlocks, which SamplePerCellFanScalar reads later.
 * In per-cell fan mode, scalars therefore come back empty until geometry has been built. In
 * shared-node mode, both geometry and sampling go through a Mesh2D built from the grid.
 * GeometryVersion rises whenever the set of emitted cells or their node coordinates change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using OpenTK.Mathematics;
using EVRALIX.Common.Graphics;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.EFDC
{
    public sealed class EfdcGridMeshSource : IMeshSource
    {
        public enum MeshTriangulation
        {
            PerCellFan = 0,
            SharedNodeMesh2D = 1,
        }

        /// <summary>
        /// Each ring lists indices into a cell's four nodes; the quad uses all corners and each
        /// triangle ring leaves out exactly one corner.
        /// </summary>
        static readonly int[] RingQuad = { 0, 1, 2, 3 };
        static readonly int[] RingSW = { 1, 2, 3 };
        static readonly int[] RingNW = { 2, 3, 0 };
        static readonly int[] RingNE = { 0, 1, 3 };
        static readonly int[] RingSE = { 0, 1, 2 };
        static readonly int[][] Rings = { RingQuad, RingSW, RingNW, RingNE, RingSE };

        readonly Grid _grid;
        float[] _data;
        float[][] _values;
        readonly bool _interp;
        readonly MeshTriangulation _mode;
        readonly float _hoff;
        (int Cell, int Vertex)[] _vertexMap;
        (int Start, int Count)[] _vertexBlocks;
        // --- emittance cache (see RefreshEmittedCells) ---
        byte[] _emit;                                 // cell index -> 0 (not emitted) or 1 + index into Rings
        byte[] _emitScratch;                          // retired byte[] replaced by a grow, recycled as the next pass's swap target
        ulong _emitNodeHash;                          // FNV-1a hash of node coords of emitted cells
        Func<float, Color> _emitCull;                 // cull transform the flags were decided with
        int _emitCells, _emitVertices, _emitIndices;  // counts of emitted cells and the ring geometry they generate
        /// <summary>
        /// Incremented only by RefreshEmittedCells, when the emitted flags, the cell count or the
        /// node hash differ from the previous pass.
        /// </summary>
        int _geometryVersion;

        public EfdcGridMeshSource(Grid grid, float[] data, float[][] values, bool interp,
                                  MeshTriangulation mode = MeshTriangulation.PerCellFan, float hoff = 0f)
        {
            _grid = grid ?? throw new ArgumentNullException(nameof(grid));
            _data = data;
            _values = values;
            _interp = interp;
            _mode = mode;
            _hoff = hoff;
        }

        /// <summary>
        /// Each entry is the first vertex and the vertex count (3 or 4) of one emitted cell, in
        /// cell index order; empty before the first per-cell build.
        /// </summary>
        public IReadOnlyList<(int Start, int Count)> VertexBlocks => _vertexBlocks ?? (IReadOnlyList<(int, int)>)Array.Empty<(int, int)>();

        /// <summary>
        /// Passes force so the flags are recomputed even with the same cull delegate, since new
        /// values can change which corners map to transparent; a null colorMap disables culling.
        /// </summary>
        public void SetData(float[] data, float[][] values, Func<float, Color> colorMap = null)
        {
            _data = data;
            _values = values;
            RefreshEmittedCells(CullMap(colorMap), force: true);
        }

        public int GeometryVersion => _geometryVersion;

        public MeshData BuildGeometry(ICoordinateTransform2D toWorld)
        {
            return BuildGeometry(toWorld, null);
        }

        public MeshData BuildGeometry(ICoordinateTransform2D toWorld, Func<float, Color> colorMap)
        {
            return _mode == MeshTriangulation.SharedNodeMesh2D
                ? BuildSharedNodeGeometry(toWorld)
                : BuildPerCellFanGeometry(toWorld, colorMap);
        }

        /// <summary>
        /// Only in this case does the color map feed into the cull, and so into which cells emit
        /// vertices.
        /// </summary>
        public bool GeometryDependsOnColor => _mode == MeshTriangulation.PerCellFan && _interp;

        public float[] SampleScalar()
        {
            return _mode == MeshTriangulation.SharedNodeMesh2D ? SampleSharedNodeScalar() : SamplePerCellFanScalar();
        }

        public static Func<float, Color> CreateColorMap(ColorRamp ramp, Color noData)
        {
            if (ramp == null) throw new ArgumentNullException(nameof(ramp));
            return v =>
            {
                if (float.IsNaN(v)) return noData;
                var color = ramp.Interpolate(v);
                // Opacity is applied to every color except an under or over color whose ARGB
                // equals transparent, so the ramp's transparent out-of-range colors stay
                // invisible.
                if (!(color == ramp.UnderColor || color == ramp.OverColor) || color.ToArgb() != Color.Transparent.ToArgb())
                    color = Color.FromArgb((int)ramp.Opacity, color);
                return color;
            };
        }

        static bool IsTransparent(Color c)
        {
            // The ARGB comparison also catches colors that equal transparent in value but not by
            // name.
            return c == Color.Empty || c == Color.Transparent || c.ToArgb() == Color.Transparent.ToArgb();
        }

        /// <summary>True when any of the cell's four corner values maps to a transparent color</summary>
        bool IsTransparentCell(int k, Func<float, Color> map)
        {
            // A cell with NaN data is tested as four NaN corners, so the no-data color alone
            // decides, and its corner values are never read.
            bool dry = float.IsNaN(_data[k]);
            for (int i = 0; i < 4; i++)
            {
                var v = dry ? float.NaN : _values[k][i];
                if (IsTransparent(map(v))) return true;
            }
            return false;
        }

        MeshData BuildPerCellFanGeometry(ICoordinateTransform2D toWorld, Func<float, Color> colorMap)
        {
            var cull = CullMap(colorMap);
            RefreshEmittedCells(cull);
            // Sized from the counts cached by the refresh just above, so the fill loop below must
            // emit exactly the same cells and ring lengths.
            var vertices = new Vector3d[_emitVertices];
            var indices = new int[_emitIndices];
            _vertexMap = new (int, int)[_emitVertices];
            _vertexBlocks = new (int, int)[_emitCells];
            if (_emitVertices == 0)
                return new MeshData(vertices, indices);

            var cells = _grid.Cells;
            int vertexCursor = 0, indicesCursor = 0, blockCount = 0;
            for (int i = 0; i < _emit.Length; i++)
            {
                int code = _emit[i];
                if (code == 0) continue;
                var ring = Rings[code - 1];
                int rc = ring.Length;
                var nodes = cells[i].Nodes;
                int s = vertexCursor;
                for (int j = 0; j < rc; j++)
                {
                    int n = ring[j];
                    toWorld.Transform(nodes[n].Item1, nodes[n].Item2, out double x, out double y);
                    vertices[vertexCursor] = new Vector3d(x, y, 0);
                    // A vertex of -1 tells SamplePerCellFanScalar to use the cell's single data
                    // value instead of a corner value.
                    _vertexMap[vertexCursor] = (i, _interp ? n : -1);
                    vertexCursor++;
                }
                // Fan triangulation from the ring's first vertex: a quad starting at s = 8 yields
                // triangles 8,9,10 and 8,10,11.
                indices[indicesCursor++] = s;
                indices[indicesCursor++] = s + 1;
                indices[indicesCursor++] = s + 2;
                if (rc == 4)
                {
                    indices[indicesCursor++] = s;
                    indices[indicesCursor++] = s + 2;
                    indices[indicesCursor++] = s + 3;
                }
                _vertexBlocks[blockCount++] = (s, rc);
            }
            return new MeshData(vertices, indices);
        }

        /// <summary>Retains the cull map (hidden cells disappear from the ring instead of emitting a transparent polygon) only when
        /// per-vertex scalar sampling still re-reads it; constant-color geometry has no use for it</summary>
        Func<float, Color> CullMap(Func<float, Color> colorMap)
        {
            return _interp ? colorMap : null;
        }

        void RefreshEmittedCells(Func<float, Color> cull, bool force = false)
        {
            if (_mode != MeshTriangulation.PerCellFan) return;
            // Uses reference equality on the delegate, so passing a freshly created lambda with
            // identical behavior still triggers a full recompute.
            if (!force && _emit != null && ReferenceEquals(cull, _emitCull)) return;

            var cells = _grid?.Cells;
            // With no data array nothing is emitted, giving zero counts and an empty flag array.
            int n = _data == null ? 0 : cells?.Count ?? 0;
            // Reuses the retired array only when its length matches; otherwise a new one is
            // allocated and the old one is dropped.
            var flags = _emitScratch != null && _emitScratch.Length == n ? _emitScratch : new byte[n];
            int cellCount = 0, vertexCount = 0, indexCount = 0;
            ulong hash = FnvBasis;
            for (int i = 0; i < n; i++)
            {
                byte code = 0;
                var cell = cells[i];
                // A cell is skipped if it is null, not plotted, beyond the data array, or, when
                // interpolating, beyond the corner value array.
                if (cell != null && cell.IsPlotted && i < _data.Length && (!_interp || (_values != null && i < _values.Length)))
                {
                    if (cull == null || !IsTransparentCell(i, cull))
                    {
                        int ring = RingId(cell.Code);
                        if (Rings[ring].Length >= 3)
                            code = (byte)(ring + 1);
                    }
                }
                flags[i] = code;
                if (code != 0)
                {
                    int rc = Rings[code - 1].Length;
                    cellCount++;
                    vertexCount += rc;
                    indexCount += rc == 4 ? 6 : 3;
                    var nodes = cell.Nodes;
                    for (int j = 0; j < 4; j++)
                    {
                        // 64-bit FNV-1a over the raw bits of all four node coordinates of each
                        // emitted cell, even when its ring drops a corner, so moving any node
                        // bumps the version.
                        hash = (hash ^ (ulong)BitConverter.DoubleToInt64Bits(nodes[j].Item1)) * FnvPrime;
                        hash = (hash ^ (ulong)BitConverter.DoubleToInt64Bits(nodes[j].Item2)) * FnvPrime;
                    }
                }
            }
            // Swaps buffers: the flags just written become current and the old current array
            // becomes next pass's scratch.
            var previous = _emit;
            _emit = flags;
            _emitScratch = previous;
            _emitCull = cull;
            _emitCells = cellCount;
            _emitVertices = vertexCount;
            _emitIndices = indexCount;
            if (previous == null || previous.Length != n || hash != _emitNodeHash
                || !previous.AsSpan().SequenceEqual(flags.AsSpan()))
                _geometryVersion++;
            _emitNodeHash = hash;
        }

        /// <summary>
        /// Reads the current data through the vertex map of the last build; if a build has not
        /// happened yet, it returns an empty array.
        /// </summary>
        float[] SamplePerCellFanScalar()
        {
            if (_vertexMap == null) return Array.Empty<float>();
            var result = new float[_vertexMap.Length];
            for (int i = 0; i < result.Length; i++)
            {
                var (cell, vertex) = _vertexMap[i];
                if (vertex < 0)
                    result[i] = _data[cell];
                else
                    result[i] = float.IsNaN(_data[cell]) ? float.NaN : _values[cell][vertex];
            }
            return result;
        }

        /// <summary>
        /// Cell codes 1 to 4 select a triangle ring; any other code selects the full quad.
        /// </summary>
        static int RingId(int code) => code switch
        {
            3 => 1,
            4 => 2,
            1 => 3,
            2 => 4,
            _ => 0,
        };

        /// <summary>
        /// Rebuilds the Mesh2D on every call and asks for triangles over the full index range; only
        /// the first count entries of its index buffer are copied. Vertices get z = 0 whatever
        /// elevations were computed.
        /// </summary>
        MeshData BuildSharedNodeGeometry(ICoordinateTransform2D toWorld)
        {
            _mesh2D = Mesh2D.Build(_grid);
            _mesh2D.ComputeNodeElevations(null, null, _hoff);
            int count = _mesh2D.BuildTriangleIndices(0, int.MaxValue, 0, int.MaxValue);
            var nodes = _mesh2D.Nodes;
            var vertices = new Vector3d[nodes.Length];
            for (int i = 0; i < nodes.Length; i++)
            {
                toWorld.Transform(nodes[i].X, nodes[i].Y, out double x, out double y);
                vertices[i] = new Vector3d(x, y, 0);
            }
            var indices = new int[count];
            Array.Copy(_mesh2D.TriangleIndices, indices, count);
            return new MeshData(vertices, indices);
        }

        float[] SampleSharedNodeScalar()
        {
            // Builds the mesh in grid coordinates when no geometry exists yet, since only node
            // topology matters for interpolation.
            if (_mesh2D == null)
                BuildSharedNodeGeometry(Identity.Instance);
            return _mesh2D.InterpolateCellDataToNodes(_data ?? Array.Empty<float>());
        }

        Mesh2D _mesh2D;

        /// <summary>
        /// Passes coordinates through unchanged.
        /// </summary>
        sealed class Identity : ICoordinateTransform2D
        {
            public static readonly Identity Instance = new Identity();
            public void Transform(double x, double y, out double xOut, out double yOut) { xOut = x; yOut = y; }
        }

        /// <summary>
        /// Standard 64-bit FNV offset basis and prime used by the node hash.
        /// </summary>
        const ulong FnvBasis = 14695981039346656037UL;
        const ulong FnvPrime = 1099511628211UL;
    }
}
