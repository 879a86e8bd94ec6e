/*
 * Builds a full-resolution height-field mesh from a float grid indexed [row, column], where sink
 * values can override the heights. BuildGeometry places each node through the world transform,
 * derives its height, triangulates the grid with BuildIndices and computes normals from the
 * result. SampleScalar returns the values in the same row-major vertex order. Row flipping changes
 * each row's y position and the triangle winding, but the data is always read unflipped.
 */
using System.Collections.Generic;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Common.ViewLayers;

/// <summary>
/// Grid-map surface mesh: vertices placed through the given world transform with heights
/// scaled and offset from the data (or from the sink values where those are used), per-vertex
/// normals, and optional texture coordinates with a texture. Each grid cell is split into two
/// triangles along the diagonal chosen from the data values.
/// </summary>
internal sealed class DemSceneMeshSource : IMeshSource
{
    private readonly float[,] _data, _sink;
    private readonly bool _useSink;
    private readonly int _nx, _ny;
    private readonly bool _flipY;
    private readonly double _xmin, _ymin, _deltaX, _deltaY;
    private readonly float _zFactor, _datum, _sinkScale, _sinkShift, _nodata;
    private readonly Vector2[] _texCoords;
    private readonly ImageBuffer _texture;

    public DemSceneMeshSource(float[,] data, float[,] sink, bool useSink, int nx, int ny, bool flipY,
        double xmin, double xmax, double ymin, double ymax, float zFactor, float datum,
        float sinkScale, float sinkShift, float nodata, Vector2[] texCoords, ImageBuffer texture)
    {
        _data = data; _sink = sink; _useSink = useSink;
        _nx = nx; _ny = ny; _flipY = flipY;
        _xmin = xmin; _ymin = ymin;
        // Nodes sit at xmin + j * deltaX, so the last node falls one spacing short of xmax: xmin =
        // 0, xmax = 100 and nx = 10 give nodes at 0 to 90.
        _deltaX = (xmax - xmin) / nx;
        _deltaY = (ymax - ymin) / ny;
        _zFactor = zFactor; _datum = datum;
        _sinkScale = sinkScale; _sinkShift = sinkShift; _nodata = nodata;
        _texCoords = texCoords; _texture = texture;
    }

    public MeshData BuildGeometry(ICoordinateTransform2D toWorld)
    {
        int mx = _nx, my = _ny;
        int count = mx * my;
        var verts = new Vector3d[count];

        for (int i = 0; i < my; i++)
        {
            int rowIdx = _flipY ? my - 1 - i : i;    // _flipY => top row = ymax;!_flipY => top row = ymin.
            // Only the y position is flipped; heights and vertex slots still use the unflipped row
            // i, so with _flipY data row 0 sits at the largest y.
            double y = _ymin + rowIdx * _deltaY;

            for (int j = 0; j < mx; j++)
            {
                double x = _xmin + j * _deltaX;
                double z;
                // A missing value falls back to the offset alone: a sink nodata gives _sinkShift,
                // and a data nodata or NaN gives _datum. Example: _zFactor = 2, _datum = 100 and v
                // = 5 give z = 110.
                if (UsesSink(i, j))
                {
                    float s = _sink[i, j];
                    z = s == _nodata || float.IsNaN(s) ? _sinkShift
                        : _sinkScale * s + _sinkShift;
                }
                else
                {
                    float v = _data[i, j];
                    z = v == _nodata || float.IsNaN(v) ? _datum
                        : _zFactor * v + _datum;
                }
                toWorld.Transform(x, y, out double wx, out double wy);
                verts[i * mx + j] = new Vector3d(wx, wy, z);
            }
        }

        int[] indices = BuildIndices(mx, my);
        // Normals come from the finished vertices and triangles, so they must be built after the
        // heights and indices.
        Vector3d[] normals = Layer.BuildVertexNormals(verts, indices);

        if (_texCoords == null)
            return new MeshData(verts, indices, null, normals);

        // _texCoords is read by vertex index, so it needs at least one entry per node in the same
        // row-major order; each pair is widened to double.
        var texVec2d = new Vector2d[count];
        for (int ti = 0; ti < count; ti++) texVec2d[ti] = new Vector2d(_texCoords[ti].X, _texCoords[ti].Y);
        return new MeshData(verts, indices, null, normals, texVec2d, _texture);
    }

    public float[] SampleScalar()
    {
        int mx = _nx, my = _ny;
        var result = new float[mx * my];
        // Unlike the heights, nodata values are returned unchanged.
        for (int i = 0; i < my; i++)
            for (int j = 0; j < mx; j++)
                result[i * mx + j] = UsesSink(i, j) ? _sink[i, j] : _data[i, j];
        return result;
    }

    /// <summary>
    /// A NaN in the sink marks a node that keeps its data value.
    /// </summary>
    private bool UsesSink(int i, int j) => _useSink && _sink != null && !float.IsNaN(_sink[i, j]);

    private int[] BuildIndices(int nx, int ny)
    {
        var indices = new List<int>((nx - 1) * (ny - 1) * 6);

        for (int i = 0; i < ny - 1; i++)
            for (int j = 0; j < nx - 1; j++)
            {
                // Diagonal
                bool useDiag1 = System.Math.Abs(_data[i + 1, j + 1] - _data[i, j])
                    > System.Math.Abs(_data[i + 1, j] - _data[i, j + 1]);
                // When |d(i+1,j+1) - d(i,j)| is larger, both triangles share the (i+1,j)-(i,j+1)
                // edge; otherwise, ties included, they share the (i,j)-(i+1,j+1) edge.
                if (useDiag1)
                {
                    // The unflipped branches list the same triangles with their vertex order
                    // reversed.
                    if (_flipY)
                    {
                        AddFace(indices, nx, i, j, i+1, j, i,   j+1);
                        AddFace(indices, nx, i, j+1,  i+1, j, i+1, j+1);
                    }
                    else
                    {
                        AddFace(indices, nx, i, j+1, i+1, j, i,   j);
                        AddFace(indices, nx, i+1, j+1, i+1, j, i,   j+1);
                    }
                }
                else
                {
                    if (_flipY)
                    {
                        AddFace(indices, nx, i,   j, i+1, j, i+1, j+1);
                        AddFace(indices, nx, i,   j+1, i,   j, i+1, j+1);
                    }
                    else
                    {
                        AddFace(indices, nx, i+1, j+1, i+1, j,   i,   j);
                        AddFace(indices, nx, i+1, j+1, i,   j,   i,   j+1);
                    }
                }
            }

        return indices.ToArray();
    }

    private static void AddFace(List<int> indices, int nx,
        int i1, int j1, int i2, int j2, int i3, int j3)
    {
        // The arguments are (row, column) pairs, so row * nx + column matches the vertex slot
        // written in BuildGeometry.
        indices.Add(i1 * nx + j1); indices.Add(i2 * nx + j2); indices.Add(i3 * nx + j3);
    }
}
