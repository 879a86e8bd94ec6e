using System;
using System.Collections.Generic;
using System.Drawing;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.Common.ViewLayers;

/// <summary>Bakes curvilinear grid geometry into meshes and shapes for the rendering layers:
/// filled cell meshes (coloured per node or per cell) and closed cell outlines.</summary>
public static class CurvilinearGridShapeBaker
{
    /// <summary>Projects one position through the viewer transform.</summary>
    public static Vector3d ToView(ICoordinateTransformation toViewer, double x, double y)
        => PolylineShapeBridge.ToView(toViewer, x, y);

    /// <summary>Cell mesh coloured per node. Returns <c>null</c> if no cell produces triangles.</summary>
    public static MeshData BuildGouraudCellMesh(Vector3d?[,] nodes, bool[,] cellActive,
        double[,] nodeValues, Func<float, Color> ramp)
        => BuildCellMesh(nodes, cellActive, nodeValues, ramp, gouraud: true);

    /// <summary>Cell mesh coloured by each cell's own value. Returns <c>null</c> if no cell
    /// produces triangles.</summary>
    public static MeshData BuildFlatCellMesh(Vector3d?[,] nodes, bool[,] cellActive,
        double[,] cellValues, Func<float, Color> ramp)
        => BuildCellMesh(nodes, cellActive, cellValues, ramp, gouraud: false);

    // Node offsets (i, j) of a cell's four corners, walked around the cell.
    private static readonly int[] s_ii = { 0, 1, 1, 0 }, s_jj = { 0, 0, 1, 1 };

    /// <summary>Shared cell mesh core. Every active cell whose four nodes are present becomes a
    /// quad of two triangles with its own four vertices. <paramref name="gouraud"/> = colour per
    /// node (true) vs the cell's value for all corners (false). With per-node colouring the quad
    /// is split along the 1-3 diagonal when the 0-2 value difference is not smaller than the
    /// 1-3 one, otherwise along 0-2.</summary>
    private static MeshData BuildCellMesh(Vector3d?[,] nodes, bool[,] cellActive, double[,] values,
        Func<float, Color> ramp, bool gouraud)
    {
        if (nodes == null || cellActive == null || values == null || ramp == null) return null;
        // A cell needs nodes at i+1 and j+1, so there is one fewer cell than nodes along each
        // axis. If the arrays disagree in size, the smaller extent wins.
        int cols = Math.Min(nodes.GetLength(0) - 1, cellActive.GetLength(0));
        int rows = Math.Min(nodes.GetLength(1) - 1, cellActive.GetLength(1));
        if (cols <= 0 || rows <= 0) return null;

        var verts = new List<Vector3d>();
        var cols2 = new List<Color>();
        var idx = new List<int>();
        var c4 = new Vector3d[4];
        var z4 = new double[4];

        for (int i = 0; i < cols; i++) for (int j = 0; j < rows; j++)
        {
            if (!cellActive[i, j]) continue;
            bool ok = true;
            for (int c = 0; c < 4 && ok; c++)
            {
                Vector3d? p = nodes[i + s_ii[c], j + s_jj[c]];
                ok = p.HasValue;
                // With per-node colouring, values must be node-sized (indexed like nodes). With
                // per-cell colouring it is read at [i, j], so a cell-sized array is enough.
                if (ok) { c4[c] = p.Value; z4[c] = gouraud ? values[i + s_ii[c], j + s_jj[c]] : values[i, j]; }
            }
            if (!ok) continue;

            // Splits along the diagonal whose corner values are closer. Example: values 0, 0, 5, 1
            // give |5-0| = 5, which is not smaller than |1-0| = 1, so start = 1 and the quad
            // splits along corners 1-3. A NaN makes the comparison false, which also gives 1-3.
            // Per-cell colouring always uses 0-2.
            int start = gouraud && !(Math.Abs(z4[2] - z4[0]) < Math.Abs(z4[3] - z4[1])) ? 1 : 0;
            // Each cell gets four vertices of its own, so a per-cell colour does not spread into
            // neighbouring cells.
            int baseVertex = verts.Count;
            for (int k = 0; k < 4; k++)
            {
                int c = (k + start) % 4;                         // order: corner start,start+1,start+2,start+3
                verts.Add(c4[c]);
                Color bgr = ramp((float)z4[c]);
                // The ramp's alpha is dropped, so every vertex is opaque.
                cols2.Add(Color.FromArgb(255, bgr.R, bgr.G, bgr.B));
            }
            idx.Add(baseVertex); idx.Add(baseVertex + 1); idx.Add(baseVertex + 2);
            // Triangles (0,1,2) and (2,3,0) in the rotated order share the chosen diagonal and
            // keep the walk's winding for either start.
            idx.Add(baseVertex + 2); idx.Add(baseVertex + 3); idx.Add(baseVertex + 0);
        }

        // Only positions, indices and colours are set. There are no normals or texture.
        return idx.Count == 0 ? null : new MeshData(verts.ToArray(), idx.ToArray(), cols2.ToArray(), null, null, null);
    }

    /// <summary>A closed outline per active cell, built from the cell's present corner nodes.</summary>
    public static List<ShapeSetLayer.Shape> BuildCellOutlineShapes(Vector3d?[,] nodes, bool[,] cellActive, PenStyle pen)
    {
        var shapes = new List<ShapeSetLayer.Shape>();
        if (nodes == null || cellActive == null) return shapes;
        int cols = Math.Min(nodes.GetLength(0) - 1, cellActive.GetLength(0));
        int rows = Math.Min(nodes.GetLength(1) - 1, cellActive.GetLength(1));
        // Reusing the ring across cells works because BakeRing copies the present points into a
        // new list.
        var ring = new Vector3d?[4];
        for (int i = 0; i < cols; i++) for (int j = 0; j < rows; j++)
        {
            if (!cellActive[i, j]) continue;
            // Missing corners are skipped. Three present corners give a triangle outline, and two
            // give a segment drawn there and back.
            for (int c = 0; c < 4; c++) ring[c] = nodes[i + s_ii[c], j + s_jj[c]];
            BakeRing(shapes, ring, pen);
        }
        return shapes;
    }

    /// <summary>Adds a closed stroke through the present points (the first point repeated at
    /// the end). Fewer than two present points produce no geometry.</summary>
    public static void BakeRing(List<ShapeSetLayer.Shape> shapes, IReadOnlyList<Vector3d?> points, PenStyle pen)
    {
        if (shapes == null || points == null) return;
        var line = new List<Vector3d>(points.Count + 1);
        foreach (Vector3d? p in points) if (p != null) line.Add(p.Value);
        if (line.Count < 2) return;
        // Closing the ring repeats the first point. With two points the stroke is a-b-a.
        line.Add(line[0]);
        shapes.Add(new ShapeSetLayer.Stroke(line.ToArray(), pen));
    }

    /// <summary>Adds one stroke per run of consecutive present points; a missing point breaks
    /// the run, and runs shorter than two points are dropped.</summary>
    public static void BakeStrip(List<ShapeSetLayer.Shape> shapes, IReadOnlyList<Vector3d?> points, PenStyle pen)
    {
        if (shapes == null || points == null) return;
        var run = new List<Vector3d>();
        // ToArray copies the run before Clear, so each stroke keeps its own points. Single-point
        // runs are discarded.
        void Flush() { if (run.Count > 1) shapes.Add(new ShapeSetLayer.Stroke(run.ToArray(), pen)); run.Clear(); }
        foreach (Vector3d? p in points)
        {
            if (p.HasValue) run.Add(p.Value); else Flush();
        }
        // Emits the trailing run, which has no missing point after it.
        Flush();
    }
}
