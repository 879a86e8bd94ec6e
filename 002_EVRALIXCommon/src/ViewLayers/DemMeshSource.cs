/*
 * Builds a flat, decimated grid mesh and a matching per-vertex scalar array from a float grid
 * indexed [row, column]. BuildGeometry keeps every stepX-th column and stepY-th row, places those
 * nodes through the world transform at z = 0, and triangulates them with BuildIndices.
 * SampleScalar reads the same nodes in the same row-major order, so value k belongs to vertex k.
 */
using System.Collections.Generic;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Common.ViewLayers;

/// <summary>
/// Flat triangulated grid-map mesh: every sampled grid node is placed through the given
/// world transform at zero height, and each grid cell is split into two triangles along the
/// diagonal chosen from the data values; the winding depends on whether the rows are flipped.
/// </summary>
internal sealed class DemMeshSource : IMeshSource
{
    private readonly float[,] _data, _sink;
    private readonly bool _useSink;
    private readonly int _nx, _ny, _stepX, _stepY;
    private readonly bool _flipY;
    private readonly double _xmin, _ymin, _dx, _dy;

    public DemMeshSource(float[,] data, float[,] sink, bool useSink, int nx, int ny, int stepX, int stepY,
        bool flipY, double xmin, double ymin, double dx, double dy)
    {
        _data = data; _sink = sink; _useSink = useSink;
        _nx = nx; _ny = ny; _stepX = stepX; _stepY = stepY;
        _flipY = flipY; _xmin = xmin; _ymin = ymin; _dx = dx; _dy = dy;
    }

    public MeshData BuildGeometry(ICoordinateTransform2D toWorld)
    {
        // Integer division drops a partial last step: nx = 10 and stepX = 3 give mx = 3, which
        // keeps columns 0, 3 and 6 but not 9.
        int mx = _nx / _stepX, my = _ny / _stepY;
        var verts = new Vector3d[mx * my];

        for (int j = 0; j < my; j++)
        {
            // Y grows with the row index whatever _flipY is; the flip only reverses triangle
            // winding in BuildIndices.
            double y = _ymin + j * _stepY * _dy;
            for (int i = 0; i < mx; i++)
            {
                double x = _xmin + i * _stepX * _dx;
                toWorld.Transform(x, y, out double wx, out double wy);
                verts[j * mx + i] = new Vector3d(wx, wy, 0d);
            }
        }

        return new MeshData(verts, BuildIndices(mx, my));
    }

    public float[] SampleScalar()
    {
        int mx = _nx / _stepX, my = _ny / _stepY;
        var result = new float[mx * my];
        // A sink value replaces the data value only when sink use is on, the sink grid exists and
        // that node's sink value is not NaN.
        for (int j = 0; j < my; j++)
            for (int i = 0; i < mx; i++)
                result[j * mx + i] = _useSink && _sink != null && !float.IsNaN(_sink[j * _stepY, i * _stepX])
                    ? _sink[j * _stepY, i * _stepX]
                    : _data[j * _stepY, i * _stepX];
        return result;
    }

    private int[] BuildIndices(int mx, int my)
    {
        var indices = new List<int>((mx - 1) * (my - 1) * 6);
        for (int j = 0; j < my - 1; j++)
            for (int i = 0; i < mx - 1; i++)
            {
                // Each cell is split along the diagonal whose end values differ least, and ties
                // use the (j,i)-(j+1,i+1) diagonal. Example: corners (j,i) = 1, (j+1,i+1) = 5,
                // (j+1,i) = 2 and (j,i+1) = 3 give 4 > 1, so both triangles share the
                // (j+1,i)-(j,i+1) edge.
                bool useDiag1 = System.Math.Abs(_data[(j + 1) * _stepY, (i + 1) * _stepX] - _data[j * _stepY, i * _stepX])
                    > System.Math.Abs(_data[(j + 1) * _stepY, i * _stepX] - _data[j * _stepY, (i + 1) * _stepX]);
                if (useDiag1)
                {
                    // The unflipped branches list the same two triangles with their vertex order
                    // reversed, so only the winding changes.
                    if (_flipY)
                    {
                        AddFace(indices, mx, j, i, j+1, i,   j,   i+1);
                        AddFace(indices, mx, j, i+1, j+1, i, j+1, i+1);
                    }
                    else
                    {
                        AddFace(indices, mx, j, i+1, j+1, i, j,   i);
                        AddFace(indices, mx, j+1, i+1, j+1, i, j,   i+1);
                    }
                }
                else
                {
                    if (_flipY)
                    {
                        AddFace(indices, mx, j, i,   j+1, i,   j+1, i+1);
                        AddFace(indices, mx, j,   i+1, j,   i,   j+1, i+1);
                    }
                    else
                    {
                        AddFace(indices, mx, j+1, i+1, j+1, i, j,   i);
                        AddFace(indices, mx, j+1, i+1, j, i,   j,   i+1);
                    }
                }
            }
        return indices.ToArray();
    }

    private static void AddFace(System.Collections.Generic.List<int> indices, int mx, int i1, int j1, int i2, int j2, int i3, int j3)
    {
        // The arguments are (row, column) pairs despite their names, so the index row * mx +
        // column matches the vertex layout.
        indices.Add(i1 * mx + j1); indices.Add(i2 * mx + j2); indices.Add(i3 * mx + j3);
    }
}
